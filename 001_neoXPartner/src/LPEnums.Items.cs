using System;

namespace neoXPartner
{
    /// <summary>
    /// 切刀方式(條碼機)
    /// </summary>
    public enum CutMode : byte
    {
        /// <summary>
        /// 打出來就出紙切刀
        /// </summary>
        Cut_1,

        /// <summary>
        /// 整批印完再切刀
        /// </summary>
        Cut_Last,

        /// <summary>
        /// 不切刀
        /// </summary>
        Cut_None
    }


    /// <summary>
    /// 條碼粗細比例
    /// </summary>
    public enum BarRatio : byte
    {
        /// <summary>
        /// Names read as wide-to-narrow bar ratio, e.g. Ratio_5_2 means 5:2 = 2.5. Values are
        /// implicit from 0 in declaration order, so inserting or reordering members changes stored
        /// numbers.
        /// </summary>
        Ratio_2_1,

        Ratio_5_2,

        Ratio_3_1,

        Ratio_7_3,

        Ratio_8_3,

        Ratio_9_4,

        Ratio_11_4,

        Ratio_11_5,

        Ratio_12_5,

        Ratio_13_5,

        Ratio_14_5,

        Ratio_13_6,

        Ratio_17_6,

        Ratio_15_7,

        Ratio_16_7,

        Ratio_17_7,

        Ratio_18_7,

        Ratio_19_7,

        Ratio_20_7,

        Ratio_17_8,

        Ratio_19_8,

        Ratio_21_8,

        Ratio_23_8,

        // 同じ 23 個の値の、新しい版の名前（GetRatioString が分母で選ぶ順：2:1 と 3:1、5:2、7:3 …）
        Ratio1_0 = Ratio_2_1,
        Ratio0_1 = Ratio_3_1,
        Ratio1_1 = Ratio_5_2,
        Ratio2_1 = Ratio_7_3,
        Ratio1_2 = Ratio_8_3,
        Ratio3_1 = Ratio_9_4,
        Ratio1_3 = Ratio_11_4,
        Ratio3_2 = Ratio_11_5,
        Ratio2_3 = Ratio_12_5,
        Ratio4_1 = Ratio_13_5,
        Ratio1_4 = Ratio_14_5,
        Ratio5_1 = Ratio_13_6,
        Ratio1_5 = Ratio_17_6,
        Ratio4_3 = Ratio_15_7,
        Ratio3_4 = Ratio_16_7,
        Ratio5_2 = Ratio_17_7,
        Ratio2_5 = Ratio_18_7,
        Ratio6_1 = Ratio_19_7,
        Ratio1_6 = Ratio_20_7,
        Ratio7_1 = Ratio_17_8,
        Ratio1_7 = Ratio_19_8,
        Ratio5_3 = Ratio_21_8,
        Ratio3_5 = Ratio_23_8,
    }

    /// <summary>
    /// Linear codes number from 0 and 2-D codes restart at 200, so a value of 200 or more separates
    /// the two groups; RSS, PDF417 and GS1QR follow as 201, 202, 203.
    /// </summary>
    public enum BarcodeType
    {
        /// <summary>
        /// 13碼標準商品條碼(EAN13)
        /// </summary>
        EAN13 = 0,

        /// <summary>
        /// 8碼商品條碼(EAN8)
        /// </summary>
        EAN8,

        /// <summary>
        /// 12碼標準商品條碼(UPCA)
        /// </summary>
        UPCA,

        /// <summary>
        /// 12碼標準商品條碼(UPCE)
        /// </summary>
        UPCE,

        /// <summary>
        /// 數字條碼(ITF)
        /// </summary>
        ITF,

        /// <summary>
        /// 數字條碼(CODEBAR)
        /// </summary>
        CODEBAR,

        /// <summary>
        /// 英數字條碼(CODE39)
        /// </summary>
        CODE39,

        /// <summary>
        /// 高密度英數字條碼(CODE128)
        /// </summary>
        CODE128,

        /// <summary>
        /// 條碼021(EAN128)
        /// </summary>
        EAN128,

        /// <summary>
        /// QRCode
        /// </summary>
        QR = 200,

        /// <summary>
        /// RSS-14
        /// </summary>
        RSS,

        PDF417,

        GS1QR,

        /// <summary>
        /// EAN8 の別名(JAN8)
        /// </summary>
        JAN8 = EAN8
    }

    /// <summary>
    /// 檢查碼處理方式
    /// </summary>
    public enum CDWay : byte
    {
        /// <summary>
        /// 檢查檢查碼
        /// </summary>
        Check = 0,

        /// <summary>
        /// 加入檢查碼
        /// </summary>
        Add = 1
    }

    /// <summary>
    /// 條碼機密標籤錯誤代碼(錯誤代碼為0為success，負值為false)
    /// </summary>
    public enum BarcodeResult
    {
        /// <summary>
        /// Zero means success and every failure is negative, so callers can test result &lt; 0.
        /// </summary>
        Success = 0,

        CDError = -1,

        ArgError = -2,

        DataErrorOrDataLengthOutOfRange = -3,

        LessMemory = -4,

        BarcodeImageSizeOverflow = -5,
    }

    /// <summary>
    /// 印表機(如條碼機)是正規、SWITCH、eslynx、混合
    /// </summary>
    [Flags]
    public enum DataSystemEnum
    {
        /// <summary>
        /// 無(單機版)
        /// </summary>
        None,

        /// <summary>
        /// 正規資料系統
        /// </summary>
        Std,

        /// <summary>
        /// SWITCH資料系統
        /// </summary>
        Teltavik
    }

    /// <summary>
    /// 對單機版或eslynx印表機，從印表機直接匯入資料類型
    /// </summary>
    public enum DataSystemImportDataType : byte
    {
        /// <summary>
        /// 匯入資料為ID
        /// </summary>
        ID = 1,

        /// <summary>
        /// 匯入資料為所有參數
        /// </summary>
        All = 2,

        /// <summary>
        /// 匯入資料為某個欄位
        /// </summary>
        Field = 3
    }

    /// <summary>
    /// Values are stored as bytes; keep 0 and 1 stable.
    /// </summary>
    public enum DataSystemInputPri : byte
    {
        /// <summary>
        /// 不允許進入印列輸入面板
        /// </summary>
        NO = 0,

        /// <summary>
        /// 顯示輸入面板，但不允許修改
        /// </summary>
        View = 1
    }

    /// <summary>
    /// 談開資料系統種類，分為標籤檔和資料檔
    /// </summary>
    public enum DataSystemType : byte
    {
        /// <summary>
        /// 標籤檔
        /// </summary>
        Layout,

        /// <summary>
        /// 資料檔
        /// </summary>
        Data
    }


    /// <summary>
    /// 小數進位處理方法
    /// </summary>
    public enum DecimalTreament : byte
    {
        /// <summary>
        /// 四捨五入
        /// </summary>
        Round = 0,

        /// <summary>
        /// 無條件進位
        /// </summary>
        Carry,

        /// <summary>
        /// 無條件捨去
        /// </summary>
        Strip
    }



    /// <summary>
    /// 連結類型(服保密標籤功能)
    /// </summary>
    public enum BeefType : byte
    {
        /// <summary>
        /// 單組ID
        /// </summary>
        SingleId = 1,

        /// <summary>
        /// 多組ID
        /// </summary>
        MultiId,

        /// <summary>
        /// 多組Maker
        /// </summary>
        MultiMaker
    }

    /// <summary>
    /// 輸入方式(服保密標籤功能)
    /// </summary>
    public enum BeefInputType : byte
    {
        /// <summary>
        /// 單一條碼輸入
        /// </summary>
        SingleBarcode = 0x01,

        /// <summary>
        /// 可選主條碼及小條碼，多選一輸入
        /// </summary>
        PriBarAndMinBar = 0x02,

        /// <summary>
        /// Same pair as PriBarAndMinBar in the opposite order; the value stays 0x03.
        /// </summary>
        MinBarAndPriBar = 0x03
    }


    /// <summary>
    /// 折扣種類
    /// </summary>
    [Flags]
    public enum DiscountGroupsEnum : byte
    {
        /// <summary>
        /// Each group is a distinct bit so several can be combined; NONE (0) means no bit is set.
        /// The six bits fill 0x01 to 0x20, leaving two bits free in the byte.
        /// </summary>
        DISCOUNT_GROUP_NONE = 0,

        DISCOUNT_GROUP_PERCENT = 0x01,

        DISCOUNT_GROUP_PRICE = 0x02,

        DISCOUNT_GROUP_NEW = 0x04,

        DISCOUNT_GROUP_PERCENT_NO_OLD_PRICE = 0x08,

        DISCOUNT_GROUP_PRICE_NO_OLD_PRICE = 0x10,

        DISCOUNT_GROUP_NEW_NO_OLD_PRICE = 0x20
    }

    /// <summary>
    /// 打印模式下的折扣種類
    /// </summary>
    public enum DiscountItemType : byte
    {
        /// <summary>
        /// 原價
        /// </summary>
        OldPrice,

        /// <summary>
        /// 折後價
        /// </summary>
        NewPrice,

        /// <summary>
        /// 元折扣
        /// </summary>
        PriceDisc,

        /// <summary>
        /// 百分比折扣
        /// </summary>
        PercentDisc,

        /// <summary>
        /// 條碼
        /// </summary>
        Barcode,

        /// <summary>
        /// 店號
        /// </summary>
        UserNo,

        /// <summary>
        /// 手動輸入
        /// </summary>
        Input,

        /// <summary>
        /// 沒有被選為折扣數的印列
        /// </summary>
        None = 0xFF
    }

    /// <summary>
    /// 折扣比例步長(折扣比率現在以此為單位，而不是1%)
    /// </summary>
    public enum DiscountRateStepEnum : byte
    {
        /// <summary>
        /// A rate is counted in steps of this size, so with Five a stored 3 stands for 15%; Zero
        /// gives no step size.
        /// </summary>
        Zero = 0,

        Five = 5,

        Ten = 10
    }

    /// <summary>
    /// 新SWITCH特有的條碼折扣格式
    /// </summary>
    public enum DiscountBarcodeType : byte
    {
        /// <summary>
        /// Values 1 to 5 are skipped; the numbers are explicit, so keep them as written.
        /// </summary>
        Code128 = 0,
        Jan2First = 6,
        Jan2Second = 7
    }

    /// <summary>
    /// COM通訊時指令類型
    /// </summary>
    public enum ComNumberRingType : uint
    {
        /// <summary>
        /// The underlying type is uint and numbering starts at 1, so zero is not a valid command
        /// type.
        /// </summary>
        All = 1,

        Layout = 2,

        PresetGroup = 3,

        PrintLayout = 4,

        LayoutType = 5
    }

    /// <summary>
    /// 用來儲存條碼機密標籤的Bar style
    /// </summary>
    public enum AddItemBarStyle
    {
        /// <summary>
        /// Values are explicit because they are stored with the barcode settings.
        /// </summary>
        Normal = 0,

        Discount = 1,

        Teltavik = 2,

        FreeSizeOrFreeBarcode = 3,
    }

    /// <summary>
    /// 組合字串補位模式
    /// </summary>
    public enum CompositeFillMode : sbyte
    {
        /// <summary>
        /// sbyte underlying type; only 0, 1 and 2 are defined.
        /// </summary>
        FillNone = 0,

        FillLeft = 1,

        FillRight = 2
    }

    /// <summary>
    /// 字體模式
    /// </summary>
    public enum CreateFontType
    {
        /// <summary>
        /// 一般文字
        /// </summary>
        Text,

        /// <summary>
        /// 日期字體
        /// </summary>
        DateTime,

        /// <summary>
        /// 英數字體
        /// </summary>
        Ascii,

        /// <summary>
        /// 價格字體
        /// </summary>
        Price,

        /// <summary>
        /// 折扣字體
        /// </summary>
        DiscountMethod,

        /// <summary>
        /// 固定字體
        /// </summary>
        Fix,

        /// <summary>
        /// 切換日期字體
        /// </summary>
        SwitchDate,

        /// <summary>
        /// 計數器字體
        /// </summary>
        Counter
    }
}

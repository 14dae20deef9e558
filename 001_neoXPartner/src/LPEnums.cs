using System;

namespace neoXPartner
{
    /// <summary>
    /// 印列檢查項目
    /// </summary>
    public enum CheckItemPreset
    {
        /// <summary>
        /// 檢查是否有超出印字範圍
        /// </summary>
        CheckPrintWidth,

        /// <summary>
        /// 在顯示效果下是否有超出標籤範圍
        /// </summary>
        CheckTableDataPrintWidth,

        /// <summary>
        /// 印列是否為重複值資料
        /// </summary>
        CheckPresetSameData,

        /// <summary>
        /// 是否設定了標籤編號為0的條碼
        /// </summary>
        SetBarcodeCD,

        /// <summary>
        /// 錯誤的密封標籤項目
        /// </summary>
        CheckPresetError
    }

    /// <summary>
    /// 印列位置
    /// </summary>
    public enum AddPresetRowPosition
    {
        /// <summary>
        /// 在上方增加印列
        /// </summary>
        Head,

        /// <summary>
        /// 在下方增加印列
        /// </summary>
        Tail,

        /// <summary>
        /// 在目前印列增加印列
        /// </summary>
        Current
    }

    /// <summary>
    /// 切換子標籤資料來源
    /// </summary>
    public enum ChildLayoutType : byte
    {
        /// <summary>
        /// 依循公式切換
        /// </summary>
        Formula = 0, //公式

        /// <summary>
        /// 手動切換
        /// </summary>
        Select = 1, //手動

        /// <summary>
        /// 連印符合子標籤名稱
        /// </summary>
        AllPrint = 2
    }

    /// <summary>
    /// 資料來源
    /// </summary>
    [Flags]
    public enum DataSource
    {
        /// <summary>
        /// 無輸入
        /// </summary>
        None = 0,

        /// <summary>
        /// 輸入
        /// </summary>
        Input = 1,

        /// <summary>
        /// 資料表
        /// </summary>
        Table = 2,

        /// <summary>
        /// 固定
        /// </summary>
        Fix = 4,

        /// <summary>
        /// 組合資料
        /// </summary>
        Composite = 8,

        /// <summary>
        /// 連結
        /// </summary>
        Link = 16,

        /// <summary>
        /// 公式設定
        /// </summary>
        Math = 32,

        /// <summary>
        /// 公式陣列
        /// </summary>
        Formula = 64,

        /// <summary>
        /// 連線印表機
        /// </summary>
        FromPrinter = 128
    }

    /// <summary>
    /// 切換周期單位
    /// </summary>
    public enum AdjustUnit : byte
    {
        /// <summary>
        /// 天
        /// </summary>
        Day = 0,

        /// <summary>
        /// 月
        /// </summary>
        Month = 1,

        /// <summary>
        /// 年
        /// </summary>
        Year = 2,
    }

    /// <summary>
    /// 計數器種類列舉
    /// </summary>
    public enum CounterType : byte
    {
        /// <summary>
        /// 已列印頁數
        /// </summary>
        PrintedPage = 0,

        /// <summary>
        /// 未列印頁數
        /// </summary>
        NotPrintedPage = 1,

        /// <summary>
        /// 總頁數
        /// </summary>
        TotalPages = 2
    }
}

/*
 * Holds one discount configuration record: limits, manager-number and scan options, barcode-type
 * flags, three six-entry discount lists and terminal-number settings. The record can be copied,
 * compared and moved through a PartnerBuffer. Copy builds a fresh instance and fills it through
 * CopyTo, and Equals checks the same field set in the same order. Write packs every field into a
 * scratch buffer sized by size and then appends that buffer to the caller's buffer. Read takes the
 * fields back in exactly the same order and widths. A new field therefore has to be added to
 * CopyTo, Equals, Write and Read together, at matching positions in Write and Read.
 */
using System;
using System.Collections.Generic;

namespace neoXPartner
{
    /// <summary>
    /// Settings->Other Option-> Plu Entry -> Consignment -> use Configuration at Consignment Plu
    /// </summary>
    public class neo7LayoutDiscount
    {
        /// <summary>
        /// Record size given to PartnerBuffer.MakeAPartnerBuffer in both Write and Read, so both
        /// directions work on a block of the same length; all fields serialized in Write must fit
        /// inside it.
        /// </summary>
        public const int size = 512;
        /// <summary>
        /// 割引フィールドの長さ
        /// </summary>
        public byte discountPriceLen;

        /// <summary>
        /// 最大割引率
        /// </summary>
        public byte maxDiscountRate;

        /// <summary>
        /// 割引ステップ
        /// </summary>
        public byte rateStep;

        /// <summary>
        /// リミット値を超えている場合はManager No必須とするか
        /// </summary>
        public bool isOldPriceNecessary;

        /// <summary>
        /// 管理者番号入力要求タイプ
        /// </summary>
        public NeedManagerNOEnum needManagerNO;

        /// <summary>
        /// ユーザーNo EAN変換
        /// </summary>
        public bool isInsertZerosToUserNO;

        /// <summary>
        /// ユーザーNo チェックディジット有/無
        /// </summary>
        public bool isDiscUserNoScan;

        /// <summary>
        /// 管理者No チェックディジット有/無
        /// </summary>
        public bool isDiscMngerNoScan;

        /// <summary>
        /// UPCE->UPCA 拡張
        /// </summary>
        public bool isExpandUPCEToUPCA;

        /// <summary>
        /// UPCE ゼロ圧縮の場合も保存する
        /// </summary>
        public bool isReserveCDOfUPCEWhenZeroAlign;

        /// <summary>
        /// 割引グループの範囲指定
        /// </summary>
        public DiscountGroupsEnum orDiscountGroups;

        /// <summary>
        /// パーセント引きモード フラグ
        /// </summary>
        public byte percentOffFlag;

        /// <summary>
        /// 値引きモード フラグ
        /// </summary>
        public byte priceOffFlag;

        /// <summary>
        /// 新価格モード フラグ
        /// </summary>
        public byte newPriceFlag;

        /// <summary>
        /// JAN_13 フラグ
        /// </summary>
        public byte jan13Flag;

        /// <summary>
        /// JAN_8 フラグ
        /// </summary>
        public byte jan8Flag;

        /// <summary>
        /// UPC_A フラグ
        /// </summary>
        public byte upcaFlag;

        /// <summary>
        /// UPC_E フラグ
        /// </summary>
        public byte upceFlag;

        /// <summary>
        /// パーセント引き後の商品割引金額の処理方法
        /// </summary>
        public DecimalTreament digitProcessWhenPercentOff;

        /// <summary>
        /// 割引金額の桁ビット数
        /// </summary>
        public byte discountDigitBit;

        /// <summary>
        /// 割引で金額の設定モード
        /// </summary>
        public bool isDigitPriceOff;

        /// <summary>
        /// 値引き・新価格入力の情報部分の金額小数桁数
        /// </summary>
        public byte priceDecimalBits;

        /// <summary>
        /// Manager選択した名前表示有無
        /// </summary>
        public bool isShowOldPriceInputMenu;

        /// <summary>
        /// Manager入力値はプライスバッグに表示する金額
        /// falseの場合、プライスバッグに表示する金額は入力可能な金額入力
        /// trueの場合、プライスバッグに表示する金額はManager設定値
        /// </summary>
        public bool isDiscOldPriceNotNew;

        /// <summary>
        /// JAN-2
        /// </summary>
        public bool isJan2;

        /// <summary>
        /// JAN-2 フラグファースト
        /// </summary>
        public ushort jan2FirstFlag;

        /// <summary>
        /// JAN-2 フラグセカンド
        /// </summary>
        public ushort jan2SecondFlag;

        /// <summary>
        /// 割引リストのパーセント
        /// </summary>
        public byte[] discPercent = new byte[6];

        /// <summary>
        /// 割引リストの割引値
        /// </summary>
        public uint[] discPrice = new uint[6];

        /// <summary>
        /// 割引リストの新価格値
        /// </summary>
        public uint[] newPrice = new uint[6];

        /// <summary>
        /// ターミナルフィールドの長さ
        /// </summary>
        public byte term;

        /// <summary>
        /// ターミナル番号フォーマット
        /// </summary>
        public string termFormat = "";

        /// <summary>
        /// ターミナル番号データ部分
        /// </summary>
        public string termData = "";

        /// <summary>
        /// ターミナル番号全入力フラグ
        /// </summary>
        public byte termAllFlag;
         
        /// <summary>
        /// 日付入力指定
        /// </summary>
        public byte termMDFlag;

        /// <summary>
        /// ターミナル番号無しフラグ
        /// </summary>
        public byte termNoFlag;

        /// <summary>
        /// スキャナー指定
        /// </summary>
        public byte termNoscan;

        /// <summary>
        /// 365日フラグ比較
        /// </summary>
        public byte termNoFlagCompare;

        /// <summary>
        /// プリンターターミナルNo.対応
        /// true 対応
        /// </summary>
        public bool isTermPrinterCheck;

        /// <summary>
        /// ターミナル番号チェック採番
        /// </summary>
        public string termNoCheck = "";

        /// <summary>
        /// 固定データ処理の有無
        /// </summary>
        public bool isTermNeo7FixData;

        /// <summary>
        /// true 割引リミット割引率 割合選択のリップ
        /// falseの場合は、フルキー入力
        /// </summary>
        public bool isSelectRateStep;

        /// <summary>
        /// 割引率ステップ
        /// </summary>
        public byte discountRateStep;

        /// <summary>
        /// 変換可能は非JAN以外を使用可かどうか
        /// </summary>
        public bool isNonpluScanner;

        /// <summary>
        /// コピー
        /// </summary>
        /// <returns></returns>
        public neo7LayoutDiscount Copy()
        {
            // A new instance already owns its own six-element arrays, so CopyTo only fills them
            // and the copy never shares array storage with this instance.
            neo7LayoutDiscount r = new neo7LayoutDiscount();
            CopyTo(r);
            return r;
        }

        /// <summary>
        /// 値コピー
        /// </summary>
        /// <param name="disc"></param>
        public void CopyTo(neo7LayoutDiscount disc)
        {
            // Scalar and enum fields are copied by plain assignment, in the same order that Equals
            // compares them and Write serializes them, which makes a missed field easier to spot.
            disc.discountPriceLen = this.discountPriceLen;
            disc.maxDiscountRate = this.maxDiscountRate;
            disc.rateStep = this.rateStep;
            disc.isOldPriceNecessary = this.isOldPriceNecessary;
            disc.needManagerNO = this.needManagerNO;
            disc.isInsertZerosToUserNO = this.isInsertZerosToUserNO;
            disc.isDiscUserNoScan = this.isDiscUserNoScan;
            disc.isDiscMngerNoScan = this.isDiscMngerNoScan;
            disc.isExpandUPCEToUPCA = this.isExpandUPCEToUPCA;
            disc.isReserveCDOfUPCEWhenZeroAlign = this.isReserveCDOfUPCEWhenZeroAlign;
            disc.orDiscountGroups = this.orDiscountGroups;
            disc.percentOffFlag = this.percentOffFlag;
            disc.priceOffFlag = this.priceOffFlag;
            disc.newPriceFlag = this.newPriceFlag;
            disc.jan13Flag = this.jan13Flag;
            disc.jan8Flag = this.jan8Flag;
            disc.upcaFlag = this.upcaFlag;
            disc.upceFlag = this.upceFlag;
            disc.digitProcessWhenPercentOff = this.digitProcessWhenPercentOff;
            disc.discountDigitBit = this.discountDigitBit;
            disc.isDigitPriceOff = this.isDigitPriceOff;
            disc.priceDecimalBits = this.priceDecimalBits;
            disc.isShowOldPriceInputMenu = this.isShowOldPriceInputMenu;
            disc.isDiscOldPriceNotNew = this.isDiscOldPriceNotNew;
            disc.isJan2 = this.isJan2;
            disc.jan2FirstFlag = this.jan2FirstFlag;
            disc.jan2SecondFlag = this.jan2SecondFlag;
            // Array.CopyTo copies element values into the destination's existing arrays from index
            // 0, so each instance keeps separate arrays; a destination array shorter than the
            // source makes Array.CopyTo throw.
            this.discPercent.CopyTo(disc.discPercent, 0);
            this.discPrice.CopyTo(disc.discPrice, 0);
            this.newPrice.CopyTo(disc.newPrice, 0);
            disc.term = this.term;
            // Strings are assigned by reference, which is enough because strings are immutable: a
            // later assignment on either instance replaces its reference and leaves the other
            // unchanged.
            disc.termFormat = this.termFormat;
            disc.termData = this.termData;
            disc.termAllFlag = this.termAllFlag;
            disc.termMDFlag = this.termMDFlag;
            disc.termNoFlag = this.termNoFlag;
            disc.termNoscan = this.termNoscan;
            disc.termNoFlagCompare = this.termNoFlagCompare;
            disc.isTermPrinterCheck = this.isTermPrinterCheck;
            disc.termNoCheck = this.termNoCheck;
            disc.isTermNeo7FixData = this.isTermNeo7FixData;
            disc.isSelectRateStep = this.isSelectRateStep;
            disc.discountRateStep = this.discountRateStep;
            disc.isNonpluScanner = this.isNonpluScanner;
        }

        /// <summary>
        /// Equalsの実装
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // The base object.Equals is reference equality here, so comparing an instance with
            // itself returns true before any field is read.
            if (base.Equals(obj))
                return true;
            // The as cast yields null both for a null argument and for an object of another type,
            // and either case returns false.
            neo7LayoutDiscount disc = obj as neo7LayoutDiscount;
            if (disc == null)
                return false;
            // Each field is checked in turn and the first difference returns false, so the order
            // only affects speed, not the result.
            if (disc.discountPriceLen != this.discountPriceLen)
                return false;
            if (disc.maxDiscountRate != this.maxDiscountRate)
                return false;
            if (disc.rateStep != this.rateStep)
                return false;
            if (disc.isOldPriceNecessary != this.isOldPriceNecessary)
                return false;
            if (disc.needManagerNO != this.needManagerNO)
                return false;
            if (disc.isInsertZerosToUserNO != this.isInsertZerosToUserNO)
                return false;
            if (disc.isDiscUserNoScan != this.isDiscUserNoScan)
                return false;
            if (disc.isDiscMngerNoScan != this.isDiscMngerNoScan)
                return false;
            if (disc.isExpandUPCEToUPCA != this.isExpandUPCEToUPCA)
                return false;
            if (disc.isReserveCDOfUPCEWhenZeroAlign != this.isReserveCDOfUPCEWhenZeroAlign)
                return false;
            if (disc.orDiscountGroups != this.orDiscountGroups)
                return false;
            if (disc.percentOffFlag != this.percentOffFlag)
                return false;
            if (disc.priceOffFlag != this.priceOffFlag)
                return false;
            if (disc.newPriceFlag != this.newPriceFlag)
                return false;
            if (disc.jan13Flag != this.jan13Flag)
                return false;
            if (disc.jan8Flag != this.jan8Flag)
                return false;
            if (disc.upcaFlag != this.upcaFlag)
                return false;
            if (disc.upceFlag != this.upceFlag)
                return false;
            if (disc.digitProcessWhenPercentOff != this.digitProcessWhenPercentOff)
                return false;
            if (disc.discountDigitBit != this.discountDigitBit)
                return false;
            if (disc.isDigitPriceOff != this.isDigitPriceOff)
                return false;
            if (disc.priceDecimalBits != this.priceDecimalBits)
                return false;
            if (disc.isShowOldPriceInputMenu != this.isShowOldPriceInputMenu)
                return false;
            if (disc.isDiscOldPriceNotNew != this.isDiscOldPriceNotNew)
                return false;
            if (disc.isJan2 != this.isJan2)
                return false;
            if (disc.jan2FirstFlag != this.jan2FirstFlag)
                return false;
            if (disc.jan2SecondFlag != this.jan2SecondFlag)
                return false;
            // The arrays are compared element by element rather than by reference, so two
            // instances holding separately allocated arrays with the same values count as equal;
            // each loop runs over this instance's array length.
            for (int i = 0; i < this.discPercent.Length; ++i)
            {
                if (disc.discPercent[i] != this.discPercent[i])
                    return false;
            }
            for (int i = 0; i < this.discPrice.Length; ++i)
            {
                if (disc.discPrice[i] != this.discPrice[i])
                    return false;
            }
            for (int i = 0; i < this.newPrice.Length; ++i)
            {
                if (disc.newPrice[i] != this.newPrice[i])
                    return false;
            }
            if (disc.term != this.term)
                return false;
            // The string != operator compares text, not references, so a value produced by Read
            // matches an equal value assigned in code.
            if (disc.termFormat != this.termFormat)
                return false;
            if (disc.termData != this.termData)
                return false;
            if (disc.termAllFlag != this.termAllFlag)
                return false;
            if (disc.termMDFlag != this.termMDFlag)
                return false;
            if (disc.termNoFlag != this.termNoFlag)
                return false;
            if (disc.termNoscan != this.termNoscan)
                return false;
            if (disc.termNoFlagCompare != this.termNoFlagCompare)
                return false;
            if (disc.isTermPrinterCheck != this.isTermPrinterCheck)
                return false;
            if (disc.termNoCheck != this.termNoCheck)
                return false;
            if (disc.isTermNeo7FixData != this.isTermNeo7FixData)
                return false;
            if (disc.isSelectRateStep != this.isSelectRateStep)
                return false;
            if (disc.discountRateStep != this.discountRateStep)
                return false;
            if (disc.isNonpluScanner != this.isNonpluScanner)
                return false;

            // Reached only when every scalar, every array element and every string has matched.
            return true;
        }

        /// <summary>
        /// GetHashCode
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// ToString;
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return base.ToString();
        }

        /// <summary>
        /// PartnerBufferへ出力
        /// </summary>
        /// <param name="write"></param>
        /// <param name="et"></param>
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            // The fields are written into a separate buffer created with size instead of directly
            // into write, and that buffer is appended to write in one call at the end.
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(size);
            // Leading uint version marker with value 2; Read consumes it and does not check it, so
            // the layout below is the only one Read understands.
            buf.WriteUint(2); // version
            buf.WriteByte(this.discountPriceLen);
            buf.WriteByte(this.maxDiscountRate);
            buf.WriteByte(this.rateStep);
            buf.WriteBool(this.isOldPriceNecessary);
            // Enum fields are narrowed to one byte, and Read casts the byte back, so only enum
            // values from 0 to 255 survive a round trip unchanged.
            buf.WriteByte((byte)this.needManagerNO);
            buf.WriteBool(this.isInsertZerosToUserNO);
            buf.WriteBool(this.isDiscUserNoScan);
            buf.WriteBool(this.isDiscMngerNoScan);
            buf.WriteBool(this.isExpandUPCEToUPCA);
            buf.WriteBool(this.isReserveCDOfUPCEWhenZeroAlign);
            buf.WriteByte((byte)this.orDiscountGroups);
            buf.WriteByte(this.percentOffFlag);
            buf.WriteByte(this.priceOffFlag);
            buf.WriteByte(this.newPriceFlag);
            buf.WriteByte(this.jan13Flag);
            buf.WriteByte(this.jan8Flag);
            buf.WriteByte(this.upcaFlag);
            buf.WriteByte(this.upceFlag);
            buf.WriteByte((byte)this.digitProcessWhenPercentOff);
            buf.WriteByte(this.discountDigitBit);
            buf.WriteBool(this.isDigitPriceOff);
            buf.WriteByte(this.priceDecimalBits);
            buf.WriteBool(this.isShowOldPriceInputMenu);
            buf.WriteBool(this.isDiscOldPriceNotNew);
            buf.WriteBool(this.isJan2);
            // The two JAN-2 flags are stored as two ASCII digits via the "00" format, for example
            // 7 becomes "07" and 42 stays "42"; Read turns them back with ushort.Parse.
            buf.WriteAsciiString(this.jan2FirstFlag.ToString("00"), 2);
            buf.WriteAsciiString(this.jan2SecondFlag.ToString("00"), 2);
            // The six percent entries go out as raw bytes, and Read uses the same length and the
            // same false argument to take them back.
            buf.WriteByteArray(this.discPercent, false);
            // Six discPrice values and then six newPrice values, each written as one uint, in the
            // order that Read's two loops expect.
            foreach (uint v in this.discPrice)
            {
                buf.WriteUint(v);
            }
            foreach (uint v in this.newPrice)
            {
                buf.WriteUint(v);
            }
            buf.WriteByte(this.term);
            // The terminal strings go through the EncodeTransfer in fixed widths 14, 14 and then
            // 2; Read uses the same widths, so the caller should pass the same et on both sides.
            buf.WriteString(this.termFormat, et, 14);
            buf.WriteString(this.termData, et, 14);
            buf.WriteByte(this.termAllFlag);
            buf.WriteByte(this.termMDFlag);
            buf.WriteByte(this.termNoFlag);
            buf.WriteByte(this.termNoscan);
            buf.WriteByte(this.termNoFlagCompare);
            buf.WriteBool(this.isTermPrinterCheck);
            buf.WriteString(this.termNoCheck, et, 2);
            buf.WriteBool(this.isTermNeo7FixData);
            buf.WriteBool(this.isSelectRateStep);
            buf.WriteByte(this.discountRateStep);
            buf.WriteBool(this.isNonpluScanner);

            // The finished scratch buffer is appended to the caller's buffer before it is
            // disposed, so the dispose comes strictly after the copy into write.
            write.WritePartnerBuffer(buf);
            buf.Dispose();
        }

        /// <summary>
        /// PartnerBufferから読み取り
        /// </summary>
        /// <param name="read"></param>
        /// <param name="et"></param>
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            // A buffer of the same size constant is made from read, and the fields below are read
            // in exactly the order Write produced them; moving or resizing any field on one side
            // only would misalign every field after it.
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(read, size, false);
            // The version uint is read only to advance past it; its value is neither checked nor
            // used to choose a layout.
            buf.ReadUint();  // ver 2;
            this.discountPriceLen = buf.ReadByte();
            this.maxDiscountRate = buf.ReadByte();
            this.rateStep = buf.ReadByte();
            this.isOldPriceNecessary = buf.ReadBool();
            // The byte is cast to the enum without a range check, so a number that names no member
            // is stored as it is.
            this.needManagerNO = (NeedManagerNOEnum)buf.ReadByte();
            this.isInsertZerosToUserNO = buf.ReadBool();
            this.isDiscUserNoScan = buf.ReadBool();
            this.isDiscMngerNoScan = buf.ReadBool();
            this.isExpandUPCEToUPCA = buf.ReadBool();
            this.isReserveCDOfUPCEWhenZeroAlign = buf.ReadBool();
            this.orDiscountGroups = (DiscountGroupsEnum)buf.ReadByte();
            this.percentOffFlag = buf.ReadByte();
            this.priceOffFlag = buf.ReadByte();
            this.newPriceFlag = buf.ReadByte();
            this.jan13Flag = buf.ReadByte();
            this.jan8Flag = buf.ReadByte();
            this.upcaFlag = buf.ReadByte();
            this.upceFlag = buf.ReadByte();
            this.digitProcessWhenPercentOff = (DecimalTreament)buf.ReadByte();
            this.discountDigitBit = buf.ReadByte();
            this.isDigitPriceOff = buf.ReadBool();
            this.priceDecimalBits = buf.ReadByte();
            this.isShowOldPriceInputMenu = buf.ReadBool();
            this.isDiscOldPriceNotNew = buf.ReadBool();
            this.isJan2 = buf.ReadBool();
            // Two ASCII characters are turned back into a flag: an empty string gives 0 and "07"
            // gives 7, while text that is not a number makes ushort.Parse throw a FormatException
            // and stops the read.
            string parseData = buf.ReadAsciiString(2);
            this.jan2FirstFlag = parseData == "" ? (ushort)0 : ushort.Parse(parseData);
            parseData = buf.ReadAsciiString(2);
            this.jan2SecondFlag = parseData == "" ? (ushort)0 : ushort.Parse(parseData);
            // ReadByteArray returns an array that replaces the discPercent reference, whereas
            // discPrice and newPrice below are filled in place inside their existing six-element
            // arrays.
            this.discPercent = buf.ReadByteArray(this.discPercent.Length, false);
            // One uint is read for each slot, six per list, which matches the two foreach loops in
            // Write.
            for (int i = 0; i < this.discPrice.Length; ++i)
            {
                this.discPrice[i] = buf.ReadUint();
            }
            for (int i = 0; i < this.newPrice.Length; ++i)
            {
                this.newPrice[i] = buf.ReadUint();
            }
            this.term = buf.ReadByte();
            // The same EncodeTransfer and widths 14, 14 and 2 as in Write keep the remaining
            // fields aligned.
            this.termFormat = buf.ReadString(et, 14);
            this.termData = buf.ReadString(et, 14);
            this.termAllFlag = buf.ReadByte();
            this.termMDFlag = buf.ReadByte();
            this.termNoFlag = buf.ReadByte();
            this.termNoscan = buf.ReadByte();
            this.termNoFlagCompare = buf.ReadByte();
            this.isTermPrinterCheck = buf.ReadBool();
            this.termNoCheck = buf.ReadString(et, 2);
            this.isTermNeo7FixData = buf.ReadBool();
            this.isSelectRateStep = buf.ReadBool();
            this.discountRateStep = buf.ReadByte();
            this.isNonpluScanner = buf.ReadBool();
            // The buffer is disposed only after the last field has been read.
            buf.Dispose();
        }
    }
}

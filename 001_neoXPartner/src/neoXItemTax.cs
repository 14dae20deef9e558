/*
 * Holds the invoice tax settings of a label item: a price type, a four-character id of a linked
 * price input field, a decimal rounding rule and three extra settings. These are serialized into a
 * fixed 16-byte record. Write and Read use the order type, id, rounding rule, isNotTreaTax,
 * priceDigitBit, isInputOtherPrice, which differs from the order of the field declarations, so a
 * maintainer must follow the methods, not the declarations. Equals, CopyTo and the Neo 7
 * conversions all cover the same six fields.
 */
using System;
using System.Linq;

namespace neoXPartner
{
    /// <summary>
    /// 标签单品,统一发票设定
    /// </summary>
    public class neoXItemTax
    {
        /// <summary>
        /// 结構字元長度
        /// </summary>
        public const int size = 16;
        /// <summary>
        /// 税额类型
        /// </summary>
        public PriceType type;

        /// <summary>
        /// 连结価格输入字段ID，长度为4
        /// </summary>
        public string inputPriceId;

        /// <summary>
        /// 小数点处理方式
        /// <para>Strip   直接去掉不取四舍五入</para>
        /// <para>Round 四舍五入</para>
        /// </summary>
        public DecimalTreament digitProcess;
        /// <summary>
        /// The constructor does not set this, so it stays 0 unless it is read, copied or imported.
        /// </summary>
        public byte priceDigitBit = 0;
        /// <summary>
        /// Defaults to false through its initializer; the constructor leaves it unchanged.
        /// </summary>
        public bool isNotTreaTax = false;
        /// <summary>
        /// Also false by default, and it is the last value in the record.
        /// </summary>
        public bool isInputOtherPrice = false;

        /// <summary>
        /// Sets only type, inputPriceId and digitProcess; the other three settings keep their
        /// initializers.
        /// </summary>
        public neoXItemTax()
        {
            //税额类型
            this.type = PriceType.None;
            //连结价格输入字段ID
            this.inputPriceId = "";
            //小数点处理方式
            this.digitProcess = DecimalTreament.Strip;
        }

        #region IObject Members

        /// <summary>
        /// 寫入動作
        /// </summary>
        /// <param name="write"></param>
        public void Write(PartnerBuffer write)
        {
            // The record is assembled in its own 16-byte buffer before being appended to the
            // caller's buffer.
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer(neoXItemTax.size);
            pb.WriteByte((byte)this.type);
            // The id is written as ASCII with a fixed width of 4, matching ReadAsciiString(4) in
            // Read.
            pb.WriteAsciiString(this.inputPriceId, 4);
            pb.WriteByte((byte)this.digitProcess);
            // isNotTreaTax comes before priceDigitBit in the record, although it is declared after
            // it.
            pb.WriteBool(isNotTreaTax);
            pb.WriteByte(priceDigitBit);
            pb.WriteBool(isInputOtherPrice);
            write.WritePartnerBuffer(pb);
            pb.Dispose();
        }

        /// <summary>
        /// 讀出動作
        /// </summary>
        /// <param name="read"></param>
        public void Read(PartnerBuffer read)
        {
            // The fields must be read back in the order Write emits them.
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer(read, neoXItemTax.size, false);
            this.type = (PriceType)pb.ReadByte();
            // Always reads a 4-character ASCII string, whatever length was assigned before
            // writing.
            this.inputPriceId = pb.ReadAsciiString(4);
            this.digitProcess = (DecimalTreament)pb.ReadByte();
            this.isNotTreaTax = pb.ReadBool();
            this.priceDigitBit = pb.ReadByte();
            this.isInputOtherPrice = pb.ReadBool();
            pb.Dispose();
        }

        #endregion

        #region  overrides from System.Object

        /// <summary>
        /// 判斷兩個 <see cref="T:System.Object"></see> 實例是否相同。
        /// </summary>
        /// <param name="obj"> 要與目前 <see cref="T:System.Object"></see> 進行比較的 <see cref="T:System.Object"></see>。</param>
        /// <returns>如果指定的 <see cref="T:System.Object"></see> 等於目前的 <see cref="T:System.Object"></see>，則為 true；否則為 false。</returns>
        public override bool Equals(object obj)
        {
            // The same instance is equal without comparing any fields.
            if (base.Equals(obj))
            {
                return true;
            }
            neoXItemTax _value = obj as neoXItemTax;
            if (_value == null) return false;
            if (!(_value.type == this.type)) return false;
            // String inequality compares by value, so a null id and an empty id count as
            // different.
            if (_value.inputPriceId != this.inputPriceId) return false;
            if (!(_value.digitProcess == this.digitProcess)) return false;
            if (!(_value.isNotTreaTax == this.isNotTreaTax)) return false;
            if (!(_value.isInputOtherPrice == this.isInputOtherPrice)) return false;
            if (!(_value.priceDigitBit == this.priceDigitBit)) return false;

            return true;
        }


        /// <summary>
        /// 做為目前 <see cref="T:System.Object"></see> 傳回雜湊程式碼 一個 32 位有正負號的整數。雜湊程式碼會用來分類資料以進行演算法設計，例如，使用雜湊表。
        /// </summary>
        /// <returns>目前 <see cref="T:System.Object"></see> 的雜湊程式碼。</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region Functions
        /// <summary>
        /// 複製結構內容
        /// </summary>
        /// <param name="tax">要被複製的對象</param>
        public void CopyTo(neoXItemTax tax)
        {
            // Copies all six fields; the string is shared, which does not matter because strings
            // cannot be changed.
            tax.type = this.type;
            tax.inputPriceId = this.inputPriceId;
            tax.digitProcess = this.digitProcess;
            tax.isInputOtherPrice = this.isInputOtherPrice;
            tax.priceDigitBit = this.priceDigitBit;
            tax.isNotTreaTax = this.isNotTreaTax;
        }


        /// <summary>
        /// 回傳結構的複製值
        /// </summary>
        public neoXItemTax Copy()
        {
            // The new instance starts from constructor defaults, and all of them are then
            // overwritten.
            neoXItemTax tax = new neoXItemTax();
            CopyTo(tax);
            return tax;
        }
        #endregion

        /// <summary>
        /// 自 Neo 7 結構匯入
        /// </summary>
        /// <param name="tax">Neo 7 結構</param>
        public void FromNeo7ItemTax(neo7ItemTax tax)
        {
            // Unlike the QR and property types, the import carries every field of this structure.
            this.type = tax.type;
            this.inputPriceId = tax.inputPriceId;
            this.digitProcess = tax.digitProcess;
            this.isInputOtherPrice = tax.isInputOtherPrice;
            this.priceDigitBit = tax.priceDigitBit;
            this.isNotTreaTax = tax.isNotTreaTax;
        }

        /// <summary>
        /// 匯出至 Neo 7 結構
        /// </summary>
        /// <returns>Neo 7 結構</returns>
        public neo7ItemTax ToNeo7ItemTax()
        {
            // Export sets the same six fields that import reads, so a round trip keeps every
            // value.
            neo7ItemTax tax = new neo7ItemTax();
            tax.type = this.type;
            //連結價格輸入字段ID
            tax.inputPriceId = this.inputPriceId;
            //小數點處理方式
            tax.digitProcess = this.digitProcess;
            tax.isInputOtherPrice = this.isInputOtherPrice;
            tax.priceDigitBit = this.priceDigitBit;
            tax.isNotTreaTax = this.isNotTreaTax;
            return tax;
        }
    }
}

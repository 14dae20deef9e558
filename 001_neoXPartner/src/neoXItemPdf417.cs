/*
 * Holds PDF417 settings: type, two module widths, row and column counts, error correction level
 * and percentage, and a ratio, stored as a 48-byte scratch block. Write and Read share one field
 * order, and Copy, Equals and both neo7ItemPdf417 conversions each cover all eight fields. The
 * percentage moves between a short here and an unsigned value in the neo7 form.
 */
using System.Collections.Generic;

namespace neoXPartner
{
    /// <summary>
    /// PDF417用の属性です。
    /// </summary>
    public class neoXItemPdf417
    {
        /// <summary>
        /// Twelve 4-byte slots, 48 in all; Write and Read both size their block from this value.
        /// </summary>
        public const int size = 4 + 4 + 4 + 4 + 4 + 4 + 4 + 4 + 4 + 4 + 4 + 4;
        public Pdf417Type type;
        public byte moduleWidthX;
        public byte moduleWidthY;
        public byte row;
        public byte column;
        public sbyte ecLevel;
        public short ecPersentage;
        public float ratio;

        public neoXItemPdf417()
        {
            this.type = Pdf417Type.Standard;
            this.moduleWidthX = 2;
            this.moduleWidthY = 6;
            this.row = 0;
            this.column = 0;
            this.ecLevel = 0;
            this.ecPersentage = 0;
            this.ratio = 0.5f;
        }

        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;

            neoXItemPdf417 item = obj as neoXItemPdf417;

            if (item == null) return false;
            if (item.type != this.type) return false;
            if (item.moduleWidthX != this.moduleWidthX) return false;
            if (item.moduleWidthY != this.moduleWidthY) return false;
            if (item.row != this.row) return false;
            if (item.column != this.column) return false;
            if (item.ecLevel != this.ecLevel) return false;
            if (item.ecPersentage != this.ecPersentage) return false;
            // Floats compare exactly, so an instance whose ratio is NaN matches only itself, by
            // reference.
            if (item.ratio != this.ratio) return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public void CopyTo(neoXItemPdf417 pdf)
        {
            pdf.type = this.type;
            pdf.moduleWidthX = this.moduleWidthX;
            pdf.moduleWidthY = this.moduleWidthY;
            pdf.row = this.row;
            pdf.column = this.column;
            pdf.ecLevel = this.ecLevel;
            pdf.ecPersentage = this.ecPersentage;
            pdf.ratio = this.ratio;
        }

        public neoXItemPdf417 Copy()
        {
            neoXItemPdf417 item = new neoXItemPdf417();
            this.CopyTo(item);
            return item;
        }

        public void Write(PartnerBuffer write)
        {
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(size);

            // Five bytes, one sbyte, then the percentage as a short and the ratio as a float; Read
            // must follow the same order.
            buf.WriteByte((byte)this.type);
            buf.WriteByte(this.moduleWidthX);
            buf.WriteByte(this.moduleWidthY);
            buf.WriteByte(this.row);
            buf.WriteByte(this.column);
            buf.WriteSbyte(this.ecLevel);
            buf.WriteShort(this.ecPersentage);
            buf.WriteFloat(this.ratio);

            write.WritePartnerBuffer(buf);
            buf.Dispose();
        }

        public void Read(PartnerBuffer read)
        {
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(read, size, false);

            this.type = (Pdf417Type)buf.ReadByte();
            this.moduleWidthX = buf.ReadByte();
            this.moduleWidthY = buf.ReadByte();
            this.row = buf.ReadByte();
            this.column = buf.ReadByte();
            this.ecLevel = buf.ReadSbyte();
            this.ecPersentage = buf.ReadShort();
            this.ratio = buf.ReadFloat();

            buf.Dispose();
        }

        /// <summary>
        /// NEO7フォーマットの値からインスタンスを更新します。
        /// </summary>
        /// <param name="pdf"></param>
        public void FromNeo7ItemPdf417(neo7ItemPdf417 pdf)
        {
            this.type = pdf.type;
            this.moduleWidthX = pdf.moduleWidthX;
            this.moduleWidthY = pdf.moduleWidthY;
            this.row = pdf.row;
            this.column = pdf.column;
            this.ecLevel = pdf.ecLevel;
            // The unchecked cast keeps the bit pattern: a neo7 value of 40000 becomes -25536 here
            // and 40000 again in ToNeo7ItemPdf417.
            this.ecPersentage = (short)pdf.ecPersentage;
            this.ratio = pdf.ratio;
        }

        /// <summary>
        /// NEO7フォーマットの値へ変換します。
        /// </summary>
        /// <returns></returns>
        public neo7ItemPdf417 ToNeo7ItemPdf417()
        {
            neo7ItemPdf417 item = new neo7ItemPdf417();
            item.type = this.type;
            item.moduleWidthX = this.moduleWidthX;
            item.moduleWidthY = this.moduleWidthY;
            item.row = this.row;
            item.column = this.column;
            item.ecLevel = this.ecLevel;
            item.ecPersentage = (ushort)this.ecPersentage;
            item.ratio = this.ratio;
            return item;
        }
    }
}

/*
 * Holds a text item's font number, scale, spacing, style and two flags, with value equality,
 * copying and a binary record. Write and Read go in one order: font number, width, height, the
 * signed interval, the style byte, the two flags, then six reserved bytes.
 */
namespace neoXPartner
{
    public class neo7ItemFont
    {
        public ushort fontNo;
        //复合字体用  非复合字体不用看
        public bool isReverseFull = false;
        public ushort width;
        public ushort height;
        /// <summary>
        /// Signed, so the spacing can be negative, within -128 to 127.
        /// </summary>
        public sbyte interval;
        public FontPartnerStyle style;
        public bool isCompressComma;

        /// <summary>
        /// Defaults: font 1105 at width and height 1, zero interval, no style, comma compression
        /// off; isReverseFull comes from its initializer, not from here.
        /// </summary>
        public neo7ItemFont()
        {
            fontNo = 1105;
            width = 1;
            height = 1;
            interval = 0;
            style = FontPartnerStyle.None;
            isCompressComma = false;
        }

        public override bool Equals(object obj)
        {
            // The same instance matches at once; otherwise all seven fields are compared.
            if (base.Equals(obj))
                return true;

            neo7ItemFont x = obj as neo7ItemFont;

            if (x == null)
                return false;

            if (x.fontNo != fontNo)
                return false;
            if (x.width != width)
                return false;
            if (x.height != height)
                return false;
            if (x.interval != interval)
                return false;
            if (x.style != style)
                return false;
            if (x.isCompressComma != isCompressComma)
                return false;
            if (x.isReverseFull != isReverseFull)
                return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public neo7ItemFont Copy()
        {
            neo7ItemFont nif = new neo7ItemFont();

            CopyTo(nif);

            return nif;
        }

        public void CopyTo(neo7ItemFont nif)
        {
            nif.fontNo = fontNo;
            nif.width = width;
            nif.height = height;
            nif.interval = interval;
            nif.style = style;
            nif.isCompressComma = isCompressComma;
            nif.isReverseFull = isReverseFull;
        }

        public void Write(PartnerBuffer buffer)
        {
            //file format: variable 99
            buffer.WriteUshort(fontNo);
            buffer.WriteUshort(width);
            buffer.WriteUshort(height);
            buffer.WriteSbyte(interval);
            // The style is stored in one byte and cast back by Read with no range check.
            buffer.WriteByte((byte)style);
            buffer.WriteBool(isCompressComma);
            buffer.WriteBool(isReverseFull);
            // Reserved space; Read skips the same six bytes.
            buffer.WriteReverse(6);
        }
        public void Read(PartnerBuffer buffer)
        {
            //file format: variable 99
            fontNo = buffer.ReadUshort();
            width = buffer.ReadUshort();
            height = buffer.ReadUshort();
            interval = buffer.ReadSbyte();
            style = (FontPartnerStyle)buffer.ReadByte();
            isCompressComma = buffer.ReadBool();
            isReverseFull = buffer.ReadBool();
            buffer.ReadByteArray(6);
        }
    }

}

/*
 * Models a line item: a pair of short coordinates plus a line style, with value equality, deep
 * copy and a binary record. Write and Read handle the fields in the same order: the coordinates,
 * then the style's own record (type, width and six padding bytes), then 68 padding bytes. The two
 * sides stay aligned only while both methods change together.
 */
namespace neoXPartner
{
    public class neo7ItemLine
    {
        public short x = 0;               //線左上角座標
        public short y = 0;               //線右下角座標
        public neo7ItemLineProperty line = new neo7ItemLineProperty();

        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;

            // The local named x shadows the field x, so this.x is used below to mean the field.
            neo7ItemLine x = obj as neo7ItemLine;

            if (x == null)
                return false;

            if (x.x != this.x)
                return false;
            if (x.y != this.y)
                return false;
            // Line styles compare by value through neo7ItemLineProperty.Equals, not by reference.
            if (x.line.Equals(line) == false)
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public void CopyTo(neo7ItemLine line)
        {
            line.x = x;
            line.y = y;
            // The parameter is also named line, so this.line is the source's style; it is copied
            // so that the two items do not share one style object.
            line.line = this.line.Copy();
        }

        public neo7ItemLine Copy()
        {
            neo7ItemLine nl = new neo7ItemLine();
            CopyTo(nl);
            return nl;
        }

        public void Write(PartnerBuffer buffer)
        {
            buffer.WriteShort(x);
            buffer.WriteShort(y);
            line.Write(buffer);
            // Reserved space; Read skips the same 68 bytes, so the two counts must match.
            buffer.WriteReverse(68);
        }
        public void Read(PartnerBuffer buffer)
        {
            x = buffer.ReadShort();
            y = buffer.ReadShort();
            line.Read(buffer);
            buffer.ReadByteArray(68);
        }
    }

    public class neo7ItemLineProperty
    {
        public LineType lineType;   //線 種類
        public byte lineWidth;              //線 寬度(dot)

        /// <summary>
        /// New styles default to Normal with a width of 3 dots.
        /// </summary>
        public neo7ItemLineProperty()
        {
            lineType = LineType.Normal;
            lineWidth = 3;
        }

        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;

            neo7ItemLineProperty x = obj as neo7ItemLineProperty;

            if (x == null)
                return false;

            if (x.lineWidth != lineWidth)
                return false;
            if (x.lineType != lineType)
                return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public void CopyTo(neo7ItemLineProperty line)
        {
            line.lineType = lineType;
            line.lineWidth = lineWidth;
        }

        public neo7ItemLineProperty Copy()
        {
            neo7ItemLineProperty nilp = new neo7ItemLineProperty();

            CopyTo(nilp);

            return nilp;
        }

        public void Write(PartnerBuffer buffer)
        {
            buffer.WriteByte((byte)lineType);
            buffer.WriteByte(lineWidth);
            // Padding for the style record; Read skips the same six bytes.
            buffer.WriteReverse(6);
        }
        public void Read(PartnerBuffer buffer)
        {
            // The enum cast has no range check, so unknown type bytes are kept as is.
            lineType = (LineType)buffer.ReadByte();
            lineWidth = buffer.ReadByte();
            buffer.ReadByteArray(6);
        }
    }

}

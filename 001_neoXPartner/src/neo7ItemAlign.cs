/*
 * Holds an item's width and horizontal alignment, with value equality, copying and a binary
 * record. The record is the width as a ushort, the alignment as one byte, then five reserved bytes
 * that Read skips.
 */
namespace neoXPartner
{
    public class neo7ItemAlign
    {
        public ushort width = 0;             //靠左 靠右 width才有效
        public HorAlign align = HorAlign.Left;

        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;

            // The local named align shadows the field, so this.align is the field in the
            // comparison below.
            neo7ItemAlign align = obj as neo7ItemAlign;

            if (align == null)
                return false;

            if (align.width != width)
                return false;

            if (align.align != this.align)
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public neo7ItemAlign Copy()
        {
            neo7ItemAlign nalign = new neo7ItemAlign();

            CopyTo(nalign);
            return nalign;
        }

        public void CopyTo(neo7ItemAlign nalign)
        {
            nalign.width = width;
            nalign.align = align;
        }

        public void Write(PartnerBuffer buffer)
        {
            //file format: variable 95
            buffer.WriteUshort(width);
            // The alignment goes out as a single byte, and Read casts it back without checking
            // that the value is defined.
            buffer.WriteByte((byte)align);
            buffer.WriteReverse(5);
        }
        public void Read(PartnerBuffer buffer)
        {
            //file format: variable 95
            width = buffer.ReadUshort();
            align = (HorAlign)buffer.ReadByte();
            buffer.ReadByteArray(5);
        }
    }
}

/*
 * Links an item to a parent item key at a ushort offset, with value equality, copying and a packed
 * record of a four-character ASCII key followed by the offset, with no padding.
 */
namespace neoXPartner
{
    public class neo7ItemLink
    {
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;

            neo7ItemLink link = obj as neo7ItemLink;

            if (link == null)
                return false;

            if (link.parentItemKey != parentItemKey)
                return false;
            if (link.offset != offset)
                return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public void CopyTo(neo7ItemLink link)
        {
            link.parentItemKey = parentItemKey;
            link.offset = offset;
        }

        public neo7ItemLink Copy()
        {
            neo7ItemLink nl = new neo7ItemLink();

            CopyTo(nl);

            return nl;
        }

        public void Write(PartnerBuffer buffer)
        {
            // The key has a four-character slot, the same width Read uses.
            buffer.WriteAsciiString(parentItemKey, 4);
            buffer.WriteUshort(offset);
        }
        public void Read(PartnerBuffer buffer)
        {
            parentItemKey = buffer.ReadAsciiString(4);
            offset = buffer.ReadUshort();
        }

        /// <summary>
        /// Declared after the methods but initialized like any other field: an empty key and offset
        /// 0 until set.
        /// </summary>
        public string parentItemKey = "";
        public ushort offset = 0;
    }

}

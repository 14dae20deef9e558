/*
 * Holds one input's id, caption and data length, and prints them as caption(id) - length.
 */
namespace neoXPartner
{
    public struct LayoutInputStruct
    {
        public string id;
        public string caption;
        public int dataLen;
        public override string ToString()
        {
            // Caption "Name", id "7" and dataLen 20 give "Name(7) - 20".
            return string.Format("{0}({1}) - {2}", caption, id, dataLen);
        }
    }
}

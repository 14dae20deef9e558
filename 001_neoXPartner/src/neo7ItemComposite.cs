/*
 * Joins two item keys with a time mode, a fill mode and a fill character. They are stored as a
 * packed record with no padding: a four-character ASCII key, two mode bytes, the signed fill
 * character, then the second four-character key. Unlike the other item classes here, its hash code
 * is built from the same fields Equals compares, so equal instances hash alike.
 */
namespace neoXPartner
{
    public class neo7ItemComposite
    {
        public string firstItemKey;    //第一個itemKey
        public string nextItemKey;    //第二個itemKey, 與前面design做結合
        public TimeCompositeMode timeCompositeMode; //變動或固定長度
        public CompositeFillMode fillMode;  //填補的模式
        public sbyte fillChar;    //填補的字元

        /// <summary>
        /// Keys start as empty strings, not null, and the fill character defaults to 32.
        /// </summary>
        public neo7ItemComposite()
        {
            firstItemKey = "";
            timeCompositeMode = TimeCompositeMode.FixLength;
            nextItemKey = "";
            fillMode = CompositeFillMode.FillNone;
            fillChar = 32;
        }

        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;

            neo7ItemComposite x = obj as neo7ItemComposite;

            if (x == null)
                return false;

            if (x.firstItemKey != firstItemKey)
                return false;
            if (x.nextItemKey != nextItemKey)
                return false;
            if (x.fillMode != fillMode)
                return false;
            if (x.fillChar != fillChar)
                return false;
            if (x.timeCompositeMode != timeCompositeMode)
                return false;
            return true;
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply-add wrap on overflow instead of throwing when overflow
            // checking is on.
            unchecked
            {
                // Each step multiplies by 31 and adds the next field. With both keys null they add
                // 0: 17 becomes 17*31 = 527, then 527*31 = 16337, before the mode and fill values
                // are mixed in.
                int hash = 17;
                hash = hash * 31 + (firstItemKey == null ? 0 : firstItemKey.GetHashCode());
                hash = hash * 31 + (nextItemKey == null ? 0 : nextItemKey.GetHashCode());
                hash = hash * 31 + fillMode.GetHashCode();
                hash = hash * 31 + fillChar.GetHashCode();
                hash = hash * 31 + timeCompositeMode.GetHashCode();
                return hash;
            }
        }

        public neo7ItemComposite Copy()
        {
            neo7ItemComposite nic = new neo7ItemComposite();

            CopyTo(nic);

            return nic;
        }

        public void CopyTo(neo7ItemComposite nic)
        {
            nic.fillChar = fillChar;
            nic.timeCompositeMode = timeCompositeMode;
            nic.firstItemKey = firstItemKey;
            nic.nextItemKey = nextItemKey;
            nic.fillMode = fillMode;
        }

        public void Write(PartnerBuffer buffer)
        {
            //file format: variable 97
            buffer.WriteAsciiString(firstItemKey, 4);
            // The two modes go out as single bytes and are cast back by Read with no range check.
            buffer.WriteByte((byte)timeCompositeMode);
            buffer.WriteByte((byte)fillMode);
            buffer.WriteSbyte(fillChar);
            // No reserved bytes follow, so the record ends right after the second key.
            buffer.WriteAsciiString(nextItemKey, 4);
        }
        public void Read(PartnerBuffer buffer)
        {
            //file format: variable 97
            firstItemKey = buffer.ReadAsciiString(4);
            timeCompositeMode = (TimeCompositeMode)buffer.ReadByte();
            fillMode = (CompositeFillMode)buffer.ReadByte();
            fillChar = buffer.ReadSbyte();
            nextItemKey = buffer.ReadAsciiString(4);
        }
    }
}

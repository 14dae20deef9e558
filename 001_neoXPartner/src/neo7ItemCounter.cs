/*
 * Holds a counter item's type, its zero-align flag and the text placed before and after the
 * counter, with value equality, copying and a binary record. The two text fields go through the
 * EncodeTransfer with a size of 2 each and are followed by 18 reserved bytes, in the same order in
 * Write and Read.
 */
namespace neoXPartner
{

    public class neo7ItemCounter
    {
        public CounterType type;  //計數器種類
        /// <summary>
        /// Head and tail text start as empty strings rather than null.
        /// </summary>
        public string headChar = "";  //要放在計數器前的字元
        public string tailChar = "";  //要放在計數器後的字元
        public bool isZeroAlign;     //靠齊 有同樣功能的新版屬性補進 2012.09.14

        /// <summary>
        /// Defaults to the PrintedPage counter with zero alignment off.
        /// </summary>
        public neo7ItemCounter()
        {
            type = CounterType.PrintedPage;
            isZeroAlign = false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;

            neo7ItemCounter ic = obj as neo7ItemCounter;

            if (ic == null)
                return false;

            if (ic.type != type)
                return false;
            if (ic.isZeroAlign != isZeroAlign)
                return false;
            if (ic.headChar != headChar)
                return false;
            if (ic.tailChar != tailChar)
                return false;
            return true;
        }

        public void CopyTo(neo7ItemCounter nic)
        {
            nic.type = type;
            nic.headChar = headChar;
            nic.tailChar = tailChar;
            nic.isZeroAlign = isZeroAlign;
        }

        public neo7ItemCounter Copy()
        {
            neo7ItemCounter nic = new neo7ItemCounter();

            CopyTo(nic);

            return nic;
        }

        public void Write(PartnerBuffer buffer, EncodeTransfer et)
        {
            buffer.WriteByte((byte)type);
            buffer.WriteBool(isZeroAlign);
            // Text is written through et, so Read needs a matching EncodeTransfer to get the same
            // strings back.
            buffer.WriteString(headChar, et, 2);
            buffer.WriteString(tailChar, et, 2);
            // Reserved space matching the 18 bytes skipped in Read.
            buffer.WriteReverse(18);
        }
        public void Read(PartnerBuffer buffer, EncodeTransfer et)
        {
            type = (CounterType)buffer.ReadByte();
            isZeroAlign = buffer.ReadBool();
            headChar = buffer.ReadString(et, 2);
            tailChar = buffer.ReadString(et, 2);
            // Skip the 18 reserved bytes that follow the two text fields.
            buffer.ReadByteArray(18);
        }
    }

}

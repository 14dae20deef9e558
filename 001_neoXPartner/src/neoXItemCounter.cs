/*
 * Keeps a counter item's type, zero-align switch and the texts placed before and after it, and
 * serializes them as one block. Write fills a scratch buffer made with size, hands it to the outer
 * buffer and disposes it, while Read carves a block of the same size from the source, so both must
 * keep the same field order. The two texts go through the EncodeTransfer passed in, so Write and
 * Read need matching encoders.
 */
using System.Collections.Generic;

namespace neoXPartner
{
    /// <summary>
    /// カウンター用の属性です。
    /// </summary>
    public class neoXItemCounter
    {
        /// <summary>
        /// Six 4-byte slots, 24 in all; Write and Read both size their block from this value.
        /// </summary>
        public const int size = 4 + 4 + 4 + 4 + 4 + 4;
        public CounterType type;
        public bool isZeroAlign;
        public string headChar = "";
        public string tailChar = "";


        /// <summary>
        /// 初期化します。
        /// </summary>
        public neoXItemCounter()
        {
            this.type = CounterType.PrintedPage;
            this.isZeroAlign = false;
        }

        /// <summary>
        /// ハッシュ値を取得。
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;

            neoXItemCounter item = obj as neoXItemCounter;

            if (item == null) return false;
            if (item.type != this.type) return false;
            if (item.isZeroAlign != this.isZeroAlign) return false;
            if (item.headChar != this.headChar) return false;
            if (item.tailChar != this.tailChar) return false;

            return true;
        }

        public void CopyTo(neoXItemCounter nic)
        {
            nic.type = this.type;
            nic.headChar = this.headChar;
            nic.tailChar = this.tailChar;
            nic.isZeroAlign = this.isZeroAlign;
        }


        public neoXItemCounter Copy()
        {
            neoXItemCounter counter = new neoXItemCounter();
            this.CopyTo(counter);
            return counter;
        }

        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(size);
            buf.WriteByte((byte)this.type);
            buf.WriteBool(this.isZeroAlign);
            // Each text is written with width 2 through et; Read decodes them with ReadString and
            // the same width, so the encoder given to Read must match the one used here.
            buf.WriteString(this.headChar, et, 2);
            buf.WriteString(this.tailChar, et, 2);

            write.WritePartnerBuffer(buf);
            buf.Dispose();
        }

        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            // The false argument is passed through as is; what matters for the layout is that the
            // block size equals the one Write used.
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(read, size, false);
            this.type = (CounterType)buf.ReadByte();
            this.isZeroAlign = buf.ReadBool();
            this.headChar = buf.ReadString(et, 2);
            this.tailChar = buf.ReadString(et, 2);

            buf.Dispose();
        }

        public void FromNeo7ItemCounter(neo7ItemCounter nic)
        {
            this.type = nic.type;
            this.headChar = nic.headChar;
            this.tailChar = nic.tailChar;
            this.isZeroAlign = nic.isZeroAlign;
        }

        public neo7ItemCounter ToNeo7ItemCounter()
        {
            neo7ItemCounter nic = new neo7ItemCounter();
            nic.type = this.type;
            nic.headChar = this.headChar;
            nic.tailChar = this.tailChar;
            nic.isZeroAlign = this.isZeroAlign;

            return nic;
        }

    }
}

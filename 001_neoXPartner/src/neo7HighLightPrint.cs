/*
 * Holds one highlight-print definition: an id, a caption, a style byte and two ordered string
 * lists. It is stored as a 64-byte header followed by the item strings and then the interval
 * strings. Write builds the string blocks first so their lengths can go into the header. Read
 * takes the header, then reads both lists from one following block using the counts from the
 * header. CopyTo and Equals handle the lists element by element and in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace neoXPartner
{
    //重点印字管理
    public class neo7HighLightPrint
    {
        /// <summary>
        /// The strings start right after these bytes. saveSize counts them, and Read subtracts them
        /// again.
        /// </summary>
        public const int headerSize = 64;
        //メンバ変数
        public ushort id = 0;
        public string caption = "";
        public byte style = 0;

        public List<string> highLightItems = new List<string>();
        public List<string> intervals = new List<string>();

        /// <summary>
        /// Both target lists are cleared before filling, so ap ends up with exactly this object's
        /// strings. The string elements are shared because strings are immutable.
        /// </summary>
        public void CopyTo(neo7HighLightPrint ap)
        {
            ap.id = this.id;
            ap.caption = this.caption;
            ap.style = this.style;
            ap.highLightItems.Clear();
            foreach (string itemName in this.highLightItems)
            {
                ap.highLightItems.Add(itemName);
            }
            ap.intervals.Clear();
            foreach (string interval in this.intervals)
            {
                ap.intervals.Add(interval);
            }
        }

        public neo7HighLightPrint Copy()
        {
            var ap = new neo7HighLightPrint();
            CopyTo(ap);
            return ap;
        }

        public override bool Equals(object obj)
        {
            // base.Equals is object's reference check, so an instance equals itself without its
            // fields being compared.
            if (base.Equals(obj)) return true;
            neo7HighLightPrint i = obj as neo7HighLightPrint;
            if (i == null) return false;
            if (i.id != this.id) return false;
            if (i.caption != this.caption) return false;
            if (i.style != this.style) return false;
            // Lists must match in count and in order, so the same names in a different order are
            // not equal.
            if (i.highLightItems.Count != this.highLightItems.Count) return false;
            for (int p = 0; p < highLightItems.Count; p++)
            {
                if (i.highLightItems[p] != this.highLightItems[p]) return false;
            }
            if (i.intervals.Count != this.intervals.Count) return false;
            for (int p = 0; p < intervals.Count; p++)
            {
                if (i.intervals[p] != this.intervals[p]) return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // For example, caption "Front", id 3 and two items give "Front(3) - itemCount: 2".
            return string.Format("{0}({1}) - itemCount: {2}", this.caption, this.id, this.highLightItems.Count);
        }

        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            // allBuf collects the header, items and intervals so they reach the caller's buffer in
            // one WritePartnerBuffer call.
            PartnerBuffer allBuf = PartnerBuffer.MakeAPartnerBuffer();
            PartnerBuffer hlpBuf = PartnerBuffer.MakeAPartnerBuffer();
            // highLightItemStrs
            foreach (string name in this.highLightItems)
            {
                // Strings are written without a length limit, and Read gets them back with
                // ReadString(et) in the same order.
                hlpBuf.WriteString(name, et);
            }
            // intervalStrs
            PartnerBuffer intervalBuf = PartnerBuffer.MakeAPartnerBuffer();
            foreach (string interval in this.intervals)
            {
                intervalBuf.WriteString(interval, et);
            }
            // header
            PartnerBuffer headerBuf = PartnerBuffer.MakeAPartnerBuffer(headerSize);
            // saveSize covers the header plus both string blocks. If the item strings take 16
            // bytes and the interval strings 4, it is 64 + 16 + 4 = 84, and Read then opens 84 −
            // 64 = 20 bytes for the strings.
            headerBuf.WriteUint((uint)(headerSize + hlpBuf.Length + intervalBuf.Length)); // saveSize
            headerBuf.WriteUshort(this.id);
            headerBuf.WriteString(this.caption, et, neo7Const.data_captionLengthMax);
            // Counts are stored as ushort, so the stored form holds 0..65535 entries per list.
            headerBuf.WriteUshort((ushort)this.highLightItems.Count);
            headerBuf.WriteByte(this.style);
            // One reserved byte follows style, and Read skips it with ReadByte.
            headerBuf.WriteReverse(1);
            headerBuf.WriteUshort((ushort)this.intervals.Count);
            // allSize is dataSection_headerLength (64, equal to headerSize) plus the item block,
            // which is the offset where the interval strings begin: 64 + 16 = 80 in the example
            // above. Read stops after intervalCount and never reads this value.
            headerBuf.WriteUint((uint)(neo7Const.dataSection_headerLength + hlpBuf.Length)); // allSize
            allBuf.WritePartnerBuffer(headerBuf);
            headerBuf.Dispose();
            // 作ったHighLightPrintを書く
            allBuf.WritePartnerBuffer(hlpBuf);
            hlpBuf.Dispose();
            // 作ったintervalStrsを書く
            allBuf.WritePartnerBuffer(intervalBuf);
            intervalBuf.Dispose();
            write.WritePartnerBuffer(allBuf);
            allBuf.Dispose();
        }

        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            // The header is read as a fixed 64-byte view, with its fields taken in Write's order.
            PartnerBuffer headerBuf = PartnerBuffer.MakeAPartnerBuffer(read, headerSize, false);
            uint saveSize = headerBuf.ReadUint();
            this.id = headerBuf.ReadUshort();
            this.caption = headerBuf.ReadString(et, neo7Const.data_captionLengthMax);
            ushort itemCount = headerBuf.ReadUshort();
            this.style = headerBuf.ReadByte();
            headerBuf.ReadByte();
            ushort intervalCount = headerBuf.ReadUshort();
            headerBuf.Dispose();
            // Items and intervals come from one block of saveSize − headerSize bytes, items first.
            // This relies on each ReadString consuming exactly one stored string.
            PartnerBuffer hlpBuf = PartnerBuffer.MakeAPartnerBuffer(read, saveSize - headerSize, false);
            this.highLightItems.Clear();
            for (int i = 0; i < itemCount; i++)
            {
                string name = hlpBuf.ReadString(et);
                this.highLightItems.Add(name);
            }
            this.intervals.Clear();
            // An intervalCount of 0 leaves the interval list empty.
            for (int i = 0; i < intervalCount; i++)
            {
                string interval = hlpBuf.ReadString(et);
                this.intervals.Add(interval);
            }
            hlpBuf.Dispose();
        }
    }
}

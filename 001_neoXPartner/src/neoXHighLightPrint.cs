/*
 * Describes one highlight print entry, a caption and style with two ordered string lists. It
 * converts the entry between a value copy, a binary record and the neo7HighLightPrint model. The
 * binary record is a 64-byte header followed by the highlight item strings and then the interval
 * strings. Write has to serialize both lists before it builds the header, because the header
 * stores the total length and the offset of the intervals. Read relies on the counts and on the
 * intervals coming directly after the items.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace neoXPartner
{
    public class neoXHighLightPrint
    {
        public const int headerSize = 64;

		public short id = 0;
		public string caption = "";
		public byte style = 0;					// reverse 1
		/// <summary>
		/// Both lists are order-sensitive in Equals, and Write stores their counts as 16-bit values
		/// in the header.
		/// </summary>
		public List<string> highLightItems = new List<string>();
		public List<string> intervals = new List<string>();

        /// <summary>
        /// Refills the target's own lists with this object's strings rather than handing over the
        /// list objects, so later edits to either list stay separate.
        /// </summary>
        public void CopyTo(neoXHighLightPrint ap)
        {
            ap.id = id;
            ap.caption = caption;
            ap.style = style;
            ap.highLightItems.Clear();
            foreach (string hli in highLightItems) ap.highLightItems.Add(hli);
            ap.intervals.Clear();
            foreach (string i in intervals) ap.intervals.Add(i);
        }

        public neoXHighLightPrint Copy()
        {
            neoXHighLightPrint rt = new neoXHighLightPrint();
            CopyTo(rt);
            return rt;
        }

        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;

            neoXHighLightPrint ap = obj as neoXHighLightPrint;
            if (ap == null) return false;

            if (ap.id != id) return false;
            if (ap.caption != caption) return false;
            if (ap.style != style) return false;

            // After the scalar fields, each list is compared element by element in order, with a
            // length check first.
            if (ap.highLightItems.Count != highLightItems.Count) return false;
            for (int v = 0; v < highLightItems.Count; v++)
            {
                if (ap.highLightItems[v] != highLightItems[v]) return false;
            }

            if (ap.intervals.Count != intervals.Count) return false;
            for (int v = 0; v < intervals.Count; v++)
            {
                if (ap.intervals[v] != intervals[v]) return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("{0}({1}) - itemCount: {2}", caption, id, highLightItems.Count);
        }

        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer body = PartnerBuffer.MakeAPartnerBuffer();

            // Each list goes into its own buffer first, so that its byte length is known when the
            // header is built.
            PartnerBuffer high = PartnerBuffer.MakeAPartnerBuffer();
            foreach (string hli in highLightItems)
            {
                high.WriteString(hli, et);
            }

            PartnerBuffer interval = PartnerBuffer.MakeAPartnerBuffer();
            foreach(string i in intervals)
            {
                interval.WriteString(i, et);
            }

            PartnerBuffer header = PartnerBuffer.MakeAPartnerBuffer(headerSize);
            // Total record length. For example, with items taking 20 bytes and intervals 10, this
            // is 64 + 20 + 10 = 94.
            header.WriteInt((int)(headerSize + high.Length + interval.Length));
            header.WriteShort(id);
            header.WriteString(caption, et, 32);
            // Item and interval counts are cast to short, so this format holds at most 32767
            // entries per list.
            header.WriteShort((short)highLightItems.Count);
            header.WriteByte(style);
            // One filler byte after the style. Read skips it with a single ReadByte.
            header.WriteReverse(1);
            header.WriteShort((short)intervals.Count);
            // Offset of the interval strings from the record start, which is 64 + 20 = 84 with the
            // numbers above. Read never uses this value.
            header.WriteInt((int)(headerSize + high.Length));

            body.WritePartnerBuffer(header);
            header.Dispose();

            body.WritePartnerBuffer(high);
            high.Dispose();

            body.WritePartnerBuffer(interval);
            interval.Dispose();

            write.WritePartnerBuffer(body);
            body.Dispose();
        }

        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            // Takes the fields from the first headerSize bytes, and the interval offset at the end
            // of the header is left unread.
            PartnerBuffer area = PartnerBuffer.MakeAPartnerBuffer(read, headerSize, false);
            int allLen = area.ReadInt();
            id = area.ReadShort();
            caption = area.ReadString(et, 32);
            short highCount = area.ReadShort();
            style = area.ReadByte();
            area.ReadByte();          // reverse
            short intervalCount = area.ReadShort();
            area.Dispose();

            // The remaining allLen - headerSize bytes (30 in the Write example) form one view that
            // holds both lists. The intervals are read straight after the highlight items rather
            // than through the stored offset.
            PartnerBuffer high = PartnerBuffer.MakeAPartnerBuffer(read, allLen - headerSize, false);
            highLightItems.Clear();
            for(int v = 0; v < highCount; v++)
            {
                string hli = high.ReadString(et);
                highLightItems.Add(hli);
            }
            intervals.Clear();
            for (int v = 0; v < intervalCount; v++)
            {
                string i = high.ReadString(et);
                intervals.Add(i);
            }
            high.Dispose();
        }

        /// <summary>
        /// Copies a neo7 entry into this object, clearing and refilling its own lists. The neo7 id
        /// is cast to short.
        /// </summary>
        public void FromNeo7HighLightPrint(neo7HighLightPrint ap)
        {
            id = (short)ap.id;
            caption = ap.caption;
            style = ap.style;

            highLightItems.Clear();
            foreach (string hli in ap.highLightItems) highLightItems.Add(hli);
            intervals.Clear();
            foreach (string i in ap.intervals) intervals.Add(i);
        }

        /// <summary>
        /// Reverse conversion: the short id is cast to neo7's unsigned ushort, and both lists are
        /// copied string by string into the new object.
        /// </summary>
        public neo7HighLightPrint ToNeo7HighLightPrint()
        {
            neo7HighLightPrint ap = new neo7HighLightPrint();
            ap.id = (ushort)id;
            ap.caption = caption;
            ap.style = style;

            ap.highLightItems.Clear();
            foreach (string hli in highLightItems) ap.highLightItems.Add(hli);
            ap.intervals.Clear();
            foreach (string i in intervals) ap.intervals.Add(i);

            return ap;
        }

    }
}

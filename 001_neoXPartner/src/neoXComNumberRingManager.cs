/*
 * Keeps the ordered list of number rings and saves or loads them as one length-prefixed block.
 * Write builds a body from a header (data version 1 and ring count) followed by each ring's own
 * record, then writes the body length ahead of it. Read takes that length, carves out the block,
 * reads the header, then reads that many rings in order. Copy and both neo7 conversions rebuild
 * the list ring by ring, so the result never shares ring objects with the source.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace neoXPartner
{
    /// <summary>
    /// Neo12BC、ComNumberRingManager.cs
    /// </summary>
    public class neoXComNumberRingManager
    {
        /// <summary>
        /// Bytes set aside for the block header. Write fills only the version and count ints within
        /// it.
        /// </summary>
        public const int headerSize = 64;

        public List<neoXComNumberRing> neoXComNumberRings = new List<neoXComNumberRing>();

        /// <summary>
        /// The block is worth writing only when at least one ring exists. Write itself would still
        /// emit a header with count 0 for an empty list.
        /// </summary>
        public bool IsWriteFile()
        {
            return neoXComNumberRings.Count > 0;
        }

        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;

            neoXComNumberRingManager rm = obj as neoXComNumberRingManager;
            if (rm == null) return false;

            // Rings are matched index by index. Lists that hold the same rings in a different
            // order therefore compare unequal.
            if (rm.neoXComNumberRings.Count != neoXComNumberRings.Count) return false;
            for (int v = 0; v < neoXComNumberRings.Count; v++)
            {
                if (!neoXComNumberRings[v].Equals(rm.neoXComNumberRings[v])) return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public void CopyTo(neoXComNumberRingManager rm)
        {
            // Clears the target first so that its old rings do not remain alongside the copies.
            rm.neoXComNumberRings.Clear();
            foreach (neoXComNumberRing ringData in neoXComNumberRings)
            {
                rm.neoXComNumberRings.Add(ringData.Copy());
            }
        }

        public neoXComNumberRingManager Copy()
        {
            neoXComNumberRingManager rm = new neoXComNumberRingManager();
            CopyTo(rm);
            return rm;
        }

        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer body = PartnerBuffer.MakeAPartnerBuffer();

            PartnerBuffer header = PartnerBuffer.MakeAPartnerBuffer(headerSize);
            header.WriteInt(1);
            header.WriteInt(neoXComNumberRings.Count);
            body.WritePartnerBuffer(header);
            header.Dispose();

            foreach (neoXComNumberRing ringData in neoXComNumberRings)
            {
                ringData.Write(body, et);
            }

            // The body length is known only after every ring is written, and it goes in front so
            // that Read can frame the whole block before parsing it.
            write.WriteInt((int)body.Length);
            write.WritePartnerBuffer(body);
            body.Dispose();
        }

        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            int allLen = read.ReadInt();
            PartnerBuffer area = PartnerBuffer.MakeAPartnerBuffer(read, allLen, false);

            // The header is taken from the front of the block, and the rings follow it. The
            // version is read and discarded, so every version loads the same way.
            PartnerBuffer header = PartnerBuffer.MakeAPartnerBuffer(area, headerSize, false);
            header.ReadInt();                                                 //dataVersion
            int ringCount = header.ReadInt();
            header.Dispose();

            // Existing rings are dropped first, so Read replaces the list rather than appending to
            // it.
            neoXComNumberRings.Clear();
            // Rings are read one after another from the block. For example, a count of 3 reads
            // three records back to back and appends them in file order.
            for (int v = 0; v < ringCount; v++)
            {
                neoXComNumberRing ringData = new neoXComNumberRing();
                ringData.Read(area, et);
                neoXComNumberRings.Add(ringData);
            }

            area.Dispose();
        }

        /// <summary>
        /// Replaces the current list with converted neo7 rings, keeping their order.
        /// </summary>
        public void FromNeo7ComNumberRingManager(neo7ComNumberRingManager rm)
        {
            neoXComNumberRings.Clear();
            foreach (neo7ComNumberRing r in rm.neo7ComNumberRings)
            {
                neoXComNumberRing ringData = new neoXComNumberRing();
                ringData.FromNeo7ComNumberRing(r);
                neoXComNumberRings.Add(ringData);
            }
        }

        /// <summary>
        /// Builds a new neo7 manager and fills it with converted rings in list order.
        /// </summary>
        public neo7ComNumberRingManager ToNeo7ComNumberRingManager()
        {
            neo7ComNumberRingManager rm = new neo7ComNumberRingManager();
            foreach (neoXComNumberRing ringData in neoXComNumberRings)
            {
                rm.neo7ComNumberRings.Add(ringData.ToNeo7ComNumberRing());
            }
            return rm;
        }

    }
}

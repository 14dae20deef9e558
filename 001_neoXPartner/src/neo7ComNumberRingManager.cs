/*
 * Keeps an ordered list of shared number rings and stores it as one length-prefixed section. The
 * section is a uint byte count, then a 64-byte header with a format version and the ring count,
 * then one record per ring written by neo7ComNumberRing.Write. Read undoes this in the same order
 * and replaces the list contents. Equals and CopyTo treat the list element by element, so order
 * matters and copies are deep.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace neoXPartner
{
    //共通数値リング管理
    public class neo7ComNumberRingManager
    {
        /// <summary>
        /// Write fills only two uints into this header, and Read reads back the same two.
        /// </summary>
        public const int headerSize = 64;

        //メンバ変数
        public List<neo7ComNumberRing> neo7ComNumberRings = new List<neo7ComNumberRing>();


        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;
            neo7ComNumberRingManager o = obj as neo7ComNumberRingManager;
            if (o == null) return false;
            if (o.neo7ComNumberRings.Count != this.neo7ComNumberRings.Count) return false;
            for (int i = 0; i < this.neo7ComNumberRings.Count; i++)
            {
                // Compares position by position, so the same rings in another order count as
                // different.
                if (!neo7ComNumberRings[i].Equals(o.neo7ComNumberRings[i])) return false;
            }
            return true;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public void CopyTo(neo7ComNumberRingManager rm)
        {
            // The target list is cleared first, so rm ends up with exactly this list's rings, each
            // a separate copy.
            rm.neo7ComNumberRings.Clear();
            foreach (neo7ComNumberRing r in this.neo7ComNumberRings) 
            {
                rm.neo7ComNumberRings.Add(r.Copy());
            }
        }

        public neo7ComNumberRingManager Copy()
        {
            var rm = new neo7ComNumberRingManager();
            CopyTo(rm);
            return rm;
        }


        //neo7ComNumberRingManagerの、partnerStreamへの書き込み
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            // The whole section is built here first because its total length has to be known
            // before it is written as the saveSize prefix.
            PartnerBuffer comNumRingBuf = PartnerBuffer.MakeAPartnerBuffer();

            //Header
            PartnerBuffer headerBuf = PartnerBuffer.MakeAPartnerBuffer(headerSize);

            // Read reads this version value and discards it without checking it.
            headerBuf.WriteUint((uint)1); // dataFormatVersion
            headerBuf.WriteUint((uint)this.neo7ComNumberRings.Count);   // count
            comNumRingBuf.WritePartnerBuffer(headerBuf);
            headerBuf.Dispose();

            //neo7ComNumberRings
            foreach (neo7ComNumberRing comNumRing in this.neo7ComNumberRings)
            {
                comNumRing.Write(comNumRingBuf, et);
            }

            //neo7ComNumberRingManagerに対応するstreamに必要な情報を含ませて
            write.WriteUint((uint)comNumRingBuf.Length); // saveSize
            //neo7ComNumberRingManagerに対応するstreamを書く
            write.WritePartnerBuffer(comNumRingBuf);
            comNumRingBuf.Dispose();
        }

        //neo7ComNumberRingManagerの、partnerStreamからの読み込み
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            // saveSize bounds the view used for everything below. Each ring is read as a 256-byte
            // block, so three rings need 64 + 3 × 256 = 832 bytes.
            uint saveSize = read.ReadUint();
            PartnerBuffer comNumRingBuf = PartnerBuffer.MakeAPartnerBuffer(read, (long)saveSize, false);

            //Header
            PartnerBuffer headerBuf = PartnerBuffer.MakeAPartnerBuffer(comNumRingBuf, headerSize, false);

            //dataFormatVersion
            headerBuf.ReadUint();
            // numberRingCount is a uint and the int loop index is compared against it. A count of
            // 0 leaves the list empty.
            uint numberRingCount = headerBuf.ReadUint();
            headerBuf.Dispose();

            //neo7ComNumberRingsをClear
            this.neo7ComNumberRings.Clear();

            //neo7ComNumberRings
            for (int i = 0; i < numberRingCount; i++)
            {
                neo7ComNumberRing newRing = new neo7ComNumberRing();
                newRing.Read(comNumRingBuf, et);
                // Rings are appended in stored order, so a saved and reloaded list still compares
                // equal position by position.
                this.neo7ComNumberRings.Add(newRing);
            }

            comNumRingBuf.Dispose();
        }
    }
}

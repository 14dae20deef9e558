/*
 * Serializes one shared number-ring record to and from a fixed block of size (256) bytes inside a
 * PartnerBuffer, and supports value comparison and deep copying of it. Write and Read walk the
 * fields in the same order, including three reserved bytes after the layout type. They hand the
 * nested numberRing and numberRingAdd objects the same block, so that data lands inside it. Copy
 * creates a new instance and fills it through CopyTo.
 */
using System;

namespace neoXPartner
{
    //共通数値リング
    public class neo7ComNumberRing
    {
        //サイズ
        public const int size = 256;
        //メンバ変数
        public uint id = 0;
        public string name = "";
        public ComNumberRingType useType = ComNumberRingType.All;
        public ushort useTypeLayoutNo = 0;
        public ushort useTypePresetGroupId = 0;
        public byte useTypeLayoutType = 0;
        public neo7ItemNumberRing numberRing = new neo7ItemNumberRing();
        public neo7ItemNumberRingAdd numberRingAdd = new neo7ItemNumberRingAdd();
        public string resetFormula = "";

        public override bool Equals(object obj)
        {
            // base.Equals here is object's reference check, so comparing an instance with itself
            // returns true before any field is read.
            if (base.Equals(obj)) return true;
            neo7ComNumberRing t = obj as neo7ComNumberRing;
            if (t == null) return false;
            if (t.id != this.id) return false;
            if (t.name != this.name) return false;
            if (t.useType != this.useType) return false;
            if (t.useTypeLayoutNo != this.useTypeLayoutNo) return false;
            if (t.useTypePresetGroupId != this.useTypePresetGroupId) return false;
            if (t.useTypeLayoutType != this.useTypeLayoutType) return false;
            if (!t.numberRing.Equals(this.numberRing)) return false;
            if (!t.numberRingAdd.Equals(this.numberRingAdd)) return false;
            if (t.resetFormula != this.resetFormula) return false;
            return true;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public void CopyTo(neo7ComNumberRing r)
        {
            r.id = this.id;
            r.name = this.name;
            r.useType = this.useType;
            r.useTypeLayoutNo = this.useTypeLayoutNo;
            r.useTypePresetGroupId = this.useTypePresetGroupId;
            r.useTypeLayoutType = this.useTypeLayoutType;
            // numberRing and numberRingAdd get fresh copies, so changing the copy's rings leaves
            // this instance untouched. The string fields can be shared because strings are
            // immutable.
            r.numberRing = this.numberRing.Copy();
            r.numberRingAdd = this.numberRingAdd.Copy();
            r.resetFormula = this.resetFormula;
        }

        public neo7ComNumberRing Copy()
        {
            var r = new neo7ComNumberRing();
            CopyTo(r);
            return r;
        }

        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            // Read opens the same size bytes, so every field written here has to fit in that block
            // and keep the order Read expects.
            PartnerBuffer comNumRingBuf = PartnerBuffer.MakeAPartnerBuffer(size);

            comNumRingBuf.WriteUint(id);
            // name is bounded by data_captionLengthMax (32) and resetFormula by 60. Read passes
            // the same limits, which keeps the two sides aligned.
            comNumRingBuf.WriteString(name, et, neo7Const.data_captionLengthMax);
            comNumRingBuf.WriteUint((uint)useType);
            comNumRingBuf.WriteUshort(useTypeLayoutNo);
            comNumRingBuf.WriteUshort(useTypePresetGroupId);
            comNumRingBuf.WriteByte(useTypeLayoutType);
            // Three reserved bytes follow the layout type. Read skips them with ReadByteArray(3,
            // false), so adding a field here means changing both sides.
            comNumRingBuf.WriteReverse(3);

            numberRing.Write(comNumRingBuf);
            numberRingAdd.Write(comNumRingBuf);

            comNumRingBuf.WriteString(resetFormula, et, 60);

            // The filled block is appended to the caller's buffer only after every field is
            // written, and then the temporary buffer is released.
            write.WritePartnerBuffer(comNumRingBuf);
            comNumRingBuf.Dispose();
        }

        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            // Works on a size-byte view of the caller's buffer and reads the fields in exactly the
            // order Write produced them.
            PartnerBuffer comNumRingBuf = PartnerBuffer.MakeAPartnerBuffer(read, size, false);

            id = comNumRingBuf.ReadUint();
            name = comNumRingBuf.ReadString(et, neo7Const.data_captionLengthMax);
            // The stored uint is cast back to ComNumberRingType with no range check, so any stored
            // number becomes an enum value even if no named member matches.
            useType = (ComNumberRingType)comNumRingBuf.ReadUint();
            useTypeLayoutNo = comNumRingBuf.ReadUshort();
            useTypePresetGroupId = comNumRingBuf.ReadUshort();
            useTypeLayoutType = comNumRingBuf.ReadByte();
            comNumRingBuf.ReadByteArray(3, false);

            // The existing numberRing and numberRingAdd objects are filled in place rather than
            // replaced.
            numberRing.Read(comNumRingBuf);
            numberRingAdd.Read(comNumRingBuf);

            resetFormula = comNumRingBuf.ReadString(et, 60);

            comNumRingBuf.Dispose();
        }
    }
}

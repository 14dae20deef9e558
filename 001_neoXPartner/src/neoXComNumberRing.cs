/*
 * Holds one common number ring definition and moves it between three forms: a value copy, a binary
 * record in a PartnerBuffer, and the neo7ComNumberRing model. Write and Read walk the same field
 * order, so any field that is added or moved must change in both together. The neo7 conversions
 * split the nested ring across that type's numberRing and numberRingAdd parts. They also switch
 * between signed and unsigned integer types on the way.
 */
using System;

namespace neoXPartner
{
    /// <summary>
    /// Neo12BC、ComNumberRing.cs
    /// </summary>
    public class neoXComNumberRing
    {
        /// <summary>
        /// Record length passed to both Write and Read when they build their sub-buffer (64 * 4 =
        /// 256), so each ring is framed by the same size on both sides.
        /// </summary>
        public const int size = 64 * 4;

        public int id = 0;
        public string name = "";
        public ComNumberRingType useType = ComNumberRingType.All;
        public int useTypeLayoutNo = 0;
        public short useTypePresetGroupId = 0;
        public byte useTypeLayoutType = 0;                                         //reserv 3
        public neoXItemNumberRing numberRing = new neoXItemNumberRing();
        public string resetFormula = "";

        public override bool Equals(object obj)
        {
            // A same-reference match returns true at once. Otherwise every field is compared,
            // including the nested ring through its own Equals.
            if (base.Equals(obj)) return true;

            neoXComNumberRing ringData = obj as neoXComNumberRing;
            if (ringData == null) return false;

            if (ringData.id != id) return false;
            if (ringData.name != name) return false;
            if (ringData.useType != useType) return false;
            if (ringData.useTypeLayoutNo != useTypeLayoutNo) return false;
            if (ringData.useTypePresetGroupId != useTypePresetGroupId) return false;
            if (ringData.useTypeLayoutType != useTypeLayoutType) return false;
            if (!ringData.numberRing.Equals(numberRing)) return false;
            if (ringData.resetFormula != resetFormula) return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Copies each field into an existing instance. The nested number ring is duplicated with
        /// Copy so the two objects do not share it, while the strings can be shared because they
        /// are immutable.
        /// </summary>
        public void CopyTo(neoXComNumberRing r)
        {
            r.id = id;
            r.name = name;
            r.useType = useType;
            r.useTypeLayoutNo = useTypeLayoutNo;
            r.useTypePresetGroupId = useTypePresetGroupId;
            r.useTypeLayoutType = useTypeLayoutType;
            r.numberRing = numberRing.Copy();
            r.resetFormula = resetFormula;
        }

        public neoXComNumberRing Copy()
        {
            neoXComNumberRing r = new neoXComNumberRing();
            CopyTo(r);
            return r;
        }

        /// <summary>
        /// Serializes into a sub-buffer of size bytes first and then appends it to the caller's
        /// buffer. The widths used before the ring add up to 50 bytes: id 4, name 32, use type 4,
        /// layout number 4, group id 2, layout type 1 and 3 reserved.
        /// </summary>
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer part = PartnerBuffer.MakeAPartnerBuffer(size);

            part.WriteInt(id);
            part.WriteString(name, et, 32);
            part.WriteInt((int)useType);
            part.WriteInt(useTypeLayoutNo);
            part.WriteShort(useTypePresetGroupId);
            part.WriteByte(useTypeLayoutType);
            // Three filler bytes after the one-byte layout type. Read skips the same three with
            // ReadByteArray(3), which keeps the two methods aligned.
            part.WriteReverse(3);
            numberRing.Write(part);
            part.WriteString(resetFormula, et, 64);

            write.WritePartnerBuffer(part);
            part.Dispose();
        }

        /// <summary>
        /// Reads the fields in exactly the order Write emits them, from a size-byte view of the
        /// source buffer. The nested ring reads itself from the same view before the reset formula
        /// is read.
        /// </summary>
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            PartnerBuffer part = PartnerBuffer.MakeAPartnerBuffer(read, size, false);

            id = part.ReadInt();
            name = part.ReadString(et, 32);
            useType = (ComNumberRingType)part.ReadInt();
            useTypeLayoutNo = part.ReadInt();
            useTypePresetGroupId = part.ReadShort();
            useTypeLayoutType = part.ReadByte();
            part.ReadByteArray(3, false);
            numberRing.Read(part);
            resetFormula = part.ReadString(et, 64);

            part.Dispose();
        }

        /// <summary>
        /// Builds this ring from a neo7ComNumberRing and replaces the nested ring with a fresh
        /// instance instead of editing the existing one. The unsigned id and group id are cast to
        /// signed int and short.
        /// </summary>
        public void FromNeo7ComNumberRing(neo7ComNumberRing r)
        {
            id = (int)r.id;
            name = r.name;
            useType = r.useType;
            useTypeLayoutNo = r.useTypeLayoutNo;
            useTypePresetGroupId = (short)r.useTypePresetGroupId;
            useTypeLayoutType = r.useTypeLayoutType;

            numberRing = new neoXItemNumberRing();
            numberRing.comNumberRingId = r.numberRing.comNumberRingId;
            numberRing.startNumber = r.numberRing.startNumber;
            // The end number and the formula number live in neo7's numberRingAdd part, not in
            // numberRing, so they are taken from there.
            numberRing.endNumber = r.numberRingAdd.endNumber;
            numberRing.numberRingFormulaNo = (short)r.numberRingAdd.numberRingFormulaNo;
            // Only the Save flag of the neo7 property survives. isSave is true when that bit is
            // set, whatever the other bits hold.
            numberRing.isSave = ((byte)r.numberRing.property & (byte)NumberRingProperty.Save) > 0;
            numberRing.length = r.numberRing.length;
            numberRing.pages = r.numberRing.pages;
            numberRing.scroll = r.numberRing.scroll;
            numberRing.start = r.numberRing.start;
            numberRing.step = r.numberRing.step;
            numberRing.type = r.numberRing.type;

            resetFormula = r.resetFormula;
        }

        /// <summary>
        /// Reverse of FromNeo7ComNumberRing. Ids and layout numbers are cast to neo7's unsigned
        /// types, and the nested ring is spread back over numberRing and numberRingAdd.
        /// </summary>
        public neo7ComNumberRing ToNeo7ComNumberRing()
        {
            neo7ComNumberRing r = new neo7ComNumberRing();
            r.id = (uint)id;
            r.name = name;
            r.useType = useType;
            r.useTypeLayoutNo = (ushort)useTypeLayoutNo;
            r.useTypePresetGroupId = (ushort)useTypePresetGroupId;
            r.useTypeLayoutType = useTypeLayoutType;

            r.numberRing.comNumberRingId = numberRing.comNumberRingId;
            r.numberRing.length = numberRing.length;
            r.numberRing.pages = numberRing.pages;
            // ORs the Save flag into the property of the newly created neo7 ring, so any bits it
            // starts with are kept. When isSave is false, NumberRingProperty.None is added.
            r.numberRing.property |= numberRing.isSave ? NumberRingProperty.Save : NumberRingProperty.None;
            r.numberRing.scroll = numberRing.scroll;
            r.numberRing.start = numberRing.start;
            r.numberRing.startNumber = numberRing.startNumber;
            r.numberRing.step = numberRing.step;
            r.numberRing.type = numberRing.type;

            r.numberRingAdd.endNumber = numberRing.endNumber;
            r.numberRingAdd.numberRingFormulaNo = (ushort)numberRing.numberRingFormulaNo;
            // The child layout index has no counterpart in this class and is always written as
            // zero.
            r.numberRingAdd.childLayoutIndex = 0;

            r.resetFormula = resetFormula;

            return r;
        }

    }
}

/*
 * Stores a number ring's type, length, pages, save switch, scroll, start and step, plus its start
 * and end numbers, a user-file ID and a formula number. Write packs them into a 32-byte scratch
 * block in an order that differs from the declaration order, and Read unpacks the same order from
 * a block of that size. The neo7 form splits these values across neo7ItemNumberRing and
 * neo7ItemNumberRingAdd, so both conversions work on a pair, with endNumber and the formula number
 * on the Add side. Equals and CopyTo cover all eleven fields.
 */
using System.Collections.Generic;


namespace neoXPartner
{
    /// <summary>
    /// 値リング用の属性です。
    /// </summary>
    public class neoXItemNumberRing
    {
        public const int size = 32;
        public NumberRingType type;
        public byte length;
        public byte pages;
        /// <summary>
        /// Starts true from its initializer; the constructor does not touch it.
        /// </summary>
        public bool isSave = true;
        public byte scroll;
        public byte start;
        public byte step;


        public string startNumber = "";
        public byte comNumberRingId = 0; // ユーザーファイル内のID

        public string endNumber = "";
        public short numberRingFormulaNo = 0; // 値リング出力元計算式 

        public neoXItemNumberRing()
        {
            this.length = 1;
            this.pages = 1;
            this.scroll = 10;
            this.start = 0;
            this.step = 1;
            this.type = NumberRingType.None;
        }

        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;

            neoXItemNumberRing item = obj as neoXItemNumberRing;

            if (item == null) return false;

            if (item.type != this.type) return false;
            if (item.length != this.length) return false;
            if (item.pages != this.pages) return false;
            if (item.isSave != this.isSave) return false;
            if (item.scroll != this.scroll) return false;
            if (item.start != this.start) return false;
            if (item.step != this.step) return false;
            if (item.startNumber != this.startNumber) return false;
            if (item.comNumberRingId != this.comNumberRingId) return false;
            if (item.endNumber != this.endNumber) return false;
            if (item.numberRingFormulaNo != this.numberRingFormulaNo) return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public void CopyTo(neoXItemNumberRing nr)
        {
            nr.type = this.type;
            nr.length = this.length;
            nr.pages = this.pages;
            nr.isSave = this.isSave;
            nr.scroll = this.scroll;
            nr.start = this.start;
            nr.step = this.step;

            nr.startNumber = this.startNumber;
            nr.comNumberRingId = this.comNumberRingId;
            nr.endNumber = this.endNumber;
            nr.numberRingFormulaNo = this.numberRingFormulaNo;

        }

        public neoXItemNumberRing Copy()
        {
            neoXItemNumberRing number = new neoXItemNumberRing();
            this.CopyTo(number);
            return number;
        }

        public void Write(PartnerBuffer write)
        {
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(size);
            // Bytes for type, step, start, length, pages and scroll come first, then the save
            // flag, startNumber at width 6, the ID byte, endNumber at width 6 and the formula
            // short.
            buf.WriteByte((byte)this.type);
            buf.WriteByte(this.step);
            buf.WriteByte(this.start);
            buf.WriteByte(this.length);
            buf.WriteByte(this.pages);
            buf.WriteByte(this.scroll);
            buf.WriteBool(this.isSave);
            buf.WriteAsciiString(this.startNumber, 6);
            buf.WriteByte(this.comNumberRingId);
            buf.WriteAsciiString(this.endNumber, 6);
            buf.WriteShort(this.numberRingFormulaNo);

            write.WritePartnerBuffer(buf);
            buf.Dispose();
        }

        public void Read(PartnerBuffer read)
        {
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(read, size, false);
            this.type = (NumberRingType)buf.ReadByte();
            this.step = buf.ReadByte();
            this.start = buf.ReadByte();
            this.length = buf.ReadByte();
            this.pages = buf.ReadByte();
            this.scroll = buf.ReadByte();
            this.isSave = buf.ReadBool();

            // The strings and ID follow the six bytes and the flag exactly as Write placed them.
            this.startNumber = buf.ReadAsciiString(6);
            this.comNumberRingId = buf.ReadByte();
            this.endNumber = buf.ReadAsciiString(6);
            this.numberRingFormulaNo = buf.ReadShort();
            buf.Dispose();
        }

        /// <summary>
        /// NEO7フォーマットの値からインスタンスを更新します。
        /// </summary>
        /// <param name="r"></param>
        /// <param name="ra"></param>
        public void FromNeo7ItemNumberRing(neo7ItemNumberRing r, neo7ItemNumberRingAdd ra)
        {
            this.type = r.type;
            this.length = r.length;
            this.pages = r.pages;
            // Only bit 0x80 of the neo7 property counts: 0x81 gives true, 0x01 gives false, and
            // the other bits are not kept.
            this.isSave = (((byte)r.property & 0x80) > 0);
            this.scroll = r.scroll;
            this.start = r.start;
            this.step = r.step;

            this.startNumber = r.startNumber;
            this.comNumberRingId = r.comNumberRingId;
            this.endNumber = ra.endNumber;
            // An unsigned neo7 value above 32767 turns negative in this cast, and
            // ToNeo7ItemNumberRing casts back to the same bits.
            this.numberRingFormulaNo = (short)ra.numberRingFormulaNo;
        }


        /// <summary>
        /// NEO7フォーマットの値に変換します。
        /// </summary>
        /// <param name="r"></param>
        /// <param name="ra"></param>
        public void ToNeo7ItemNumberRing(out neo7ItemNumberRing r, out neo7ItemNumberRingAdd ra)
        {
            // Both out parameters receive new objects before any field is filled in.
            r = new neo7ItemNumberRing();
            ra = new neo7ItemNumberRingAdd();

            r.type = this.type;
            r.length = this.length;
            r.pages = this.pages;
            // r is freshly built, so the OR starts from its default property and adds Save when
            // isSave is set, or None when it is not.
            r.property = r.property | (this.isSave ? NumberRingProperty.Save : NumberRingProperty.None);
            r.scroll = this.scroll;
            r.start = this.start;
            r.step = this.step;

            r.startNumber = this.startNumber;
            r.comNumberRingId = this.comNumberRingId;
            ra.endNumber = this.endNumber;
            ra.numberRingFormulaNo = (ushort)this.numberRingFormulaNo;

        }
    }
}

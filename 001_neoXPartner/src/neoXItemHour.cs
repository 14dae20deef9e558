/*
 * Holds a time item's output format, expected input format, time system, delimiter and adjustment
 * unit, and writes them as a 64-byte block through a scratch buffer. Read must consume the same
 * fields in the same order from a block of the same size. CopyTo and the neo7ItemHour conversions
 * carry all five fields, so copies and conversions compare equal under Equals.
 */
using System.Collections.Generic;

namespace neoXPartner
{
    /// <summary>
    /// 時刻用の属性です。
    /// </summary>
    public class neoXItemHour
    {
        public const int size = 64;

        /// <summary>
        /// format and timeSystem get their starting values in the constructor, inputFormat and
        /// adjustUnit in their initializers.
        /// </summary>
        public string format;
        public string inputFormat = "hh";
        public TimeSystem timeSystem;
        public sbyte delimiter;
        public TimeAdjustUnit adjustUnit = TimeAdjustUnit.Hour;

        public neoXItemHour()
        {
            this.timeSystem = TimeSystem.System24;
            this.format = "hh";
            this.delimiter = 0x01;
        }

        public override bool Equals(object obj)
        {
            // Reference-equal objects match at once; null or another type is unequal, and strings
            // compare by value and case-sensitively.
            if (base.Equals(obj)) return true;

            neoXItemHour item = obj as neoXItemHour;

            if (item == null) return false;

            if (item.format != this.format) return false;
            if (item.inputFormat != this.inputFormat) return false;
            if (item.timeSystem != this.timeSystem) return false;
            if (item.delimiter != this.delimiter) return false;
            if (item.adjustUnit != this.adjustUnit) return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public void CopyTo(neoXItemHour hr)
        {
            hr.format = this.format;
            hr.inputFormat = this.inputFormat;
            hr.timeSystem = this.timeSystem;
            hr.delimiter = this.delimiter;
            hr.adjustUnit = this.adjustUnit;
        }

        public neoXItemHour Copy()
        {
            neoXItemHour xitem = new neoXItemHour();
            this.CopyTo(xitem);
            return xitem;
        }

        public void Write(PartnerBuffer write)
        {
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(size);
            // Output format gets width 8 and inputFormat width 6, both as ASCII; Read uses the
            // same widths in the same order.
            buf.WriteAsciiString(this.format, 8);
            buf.WriteByte((byte)this.timeSystem);
            buf.WriteSbyte(this.delimiter);
            buf.WriteByte((byte)this.adjustUnit);
            // Lowercased on write only, so an inputFormat of HH reads back as hh.
            buf.WriteAsciiString(this.inputFormat.ToLower(), 6);

            write.WritePartnerBuffer(buf);
            buf.Dispose();
        }


        public void Read(PartnerBuffer read)
        {
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(read, size, false);
            this.format = buf.ReadAsciiString(8);
            this.timeSystem = (TimeSystem)buf.ReadByte();
            this.delimiter = buf.ReadSbyte();
            this.adjustUnit = (TimeAdjustUnit)buf.ReadByte();
            this.inputFormat = buf.ReadAsciiString(6);
            buf.Dispose();
        }

        /// <summary>
        /// NEO7フォーマットの値からインスタンスを更新します。
        /// </summary>
        /// <param name="hr"></param>
        public void FromNeo7ItemHour(neo7ItemHour hr)
        {
            this.format = hr.format;
            this.inputFormat = hr.inputFormat;
            this.timeSystem = hr.timeSystem;
            this.delimiter = hr.delimiter;
            this.adjustUnit = hr.adjustUnit;
        }

        /// <summary>
        /// NEO7フォーマットの値に変換します。
        /// </summary>
        /// <returns></returns>
        public neo7ItemHour ToNeo7ItemHour()
        {
            neo7ItemHour hr = new neo7ItemHour();
            hr.format = this.format;
            hr.inputFormat = this.inputFormat;
            hr.timeSystem = this.timeSystem;
            hr.delimiter = this.delimiter;
            hr.adjustUnit = this.adjustUnit;

            return hr;
        }
    }
}

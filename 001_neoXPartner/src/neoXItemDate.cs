/*
 * Carries a date item's output format, expected input format, delimiter, weekday display, calendar
 * switches and adjustment settings, and stores them as a 64-byte block. Write copies the fields
 * into a scratch buffer in an order that differs from the declaration order, and Read must pull
 * them back in that same order from a block of the same size. Equals, CopyTo, Write, Read and both
 * neo7ItemDate conversions each cover all eleven fields, so a new field has to be added to each of
 * them to keep copies and round trips equal.
 */
using System.Collections.Generic;

namespace neoXPartner
{
    /// <summary>
    /// 日付用の属性です。
    /// </summary>
    public class neoXItemDate
    {
        public const int size = 64;
        /// <summary>
        /// The empty initializer is replaced by the constructor with yyyy.mm.dd, while inputFormat
        /// keeps its initializer because the constructor never sets it.
        /// </summary>
        public string format = "";
        public string inputFormat = "yyyymmdd";
        public sbyte delimiter;
        public WeekFormat weekFormat;
        public bool isWeekBracket;
        public bool isUseJpnCalender;
        public bool isPrintJpnName;
        public bool isAdjustTodayWhenOneDay;
        public AdjustUnit adjustUnit;
        /// <summary>
        /// Written as ASCII with width 4; the constructor leaves it empty.
        /// </summary>
        public string hourItem = "";
        /// <summary>
        /// Copied and serialized as a single byte, so only 0 to 255 can be stored.
        /// </summary>
        public byte daysForSwitchDayName;

        public neoXItemDate()
        {
            this.isPrintJpnName = false;
            this.format = "yyyy.mm.dd";
            this.delimiter = 0x002E;// 半角ピリオド
            this.weekFormat = WeekFormat.None;
            this.isWeekBracket = false;
            this.isUseJpnCalender = false;
            this.isAdjustTodayWhenOneDay = false;
            this.adjustUnit = AdjustUnit.Day;
            this.hourItem = "";
            this.daysForSwitchDayName = 4;
        }

        public override bool Equals(object obj)
        {
            // Reference-equal objects match at once; otherwise strings are compared by value and
            // case-sensitively, so an inputFormat of YYYYMMDD does not equal yyyymmdd.
            if (base.Equals(obj)) return true;

            neoXItemDate item = obj as neoXItemDate;

            if (item == null) return false;

            if (item.format != this.format) return false;
            if (item.inputFormat != this.inputFormat) return false;
            if (item.delimiter != this.delimiter) return false;
            if (item.weekFormat != this.weekFormat) return false;
            if (item.isWeekBracket != this.isWeekBracket) return false;
            if (item.isUseJpnCalender != this.isUseJpnCalender) return false;
            if (item.isPrintJpnName != this.isPrintJpnName) return false;
            if (item.isAdjustTodayWhenOneDay != this.isAdjustTodayWhenOneDay) return false;
            if (item.adjustUnit != this.adjustUnit) return false;
            if (item.hourItem != this.hourItem) return false;
            if (item.daysForSwitchDayName != this.daysForSwitchDayName) return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public void CopyTo(neoXItemDate dt)
        {
            dt.format = this.format;
            dt.inputFormat = this.inputFormat;
            dt.delimiter = this.delimiter;
            dt.weekFormat = this.weekFormat;
            dt.isWeekBracket = this.isWeekBracket;
            dt.isUseJpnCalender = this.isUseJpnCalender;
            dt.isPrintJpnName = this.isPrintJpnName;
            dt.isAdjustTodayWhenOneDay = this.isAdjustTodayWhenOneDay;
            dt.adjustUnit = this.adjustUnit;
            dt.hourItem = this.hourItem;
            dt.daysForSwitchDayName = this.daysForSwitchDayName;
        }

        public neoXItemDate Copy()
        {
            neoXItemDate xitem = new neoXItemDate();
            this.CopyTo(xitem);
            return xitem;
        }

        public void Write(PartnerBuffer write)
        {
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(size);
            // The format gets width 10 here; the default yyyy.mm.dd is exactly 10 characters long.
            buf.WriteAsciiString(this.format, 10);
            buf.WriteSbyte(this.delimiter);
            buf.WriteByte((byte)this.weekFormat);
            buf.WriteBool(this.isWeekBracket);
            buf.WriteBool(this.isUseJpnCalender);
            buf.WriteBool(this.isAdjustTodayWhenOneDay);
            buf.WriteByte((byte)this.adjustUnit);
            buf.WriteAsciiString(this.hourItem, 4);
            buf.WriteByte(this.daysForSwitchDayName);
            buf.WriteBool(this.isPrintJpnName);
            // inputFormat is lowercased only on the way out and Read keeps the case it finds, so
            // an instance holding YYYYMMDD reads back as yyyymmdd.
            buf.WriteAsciiString(this.inputFormat.ToLower(), 8);

            write.WritePartnerBuffer(buf);
            buf.Dispose();
        }

        public void Read(PartnerBuffer read)
        {
            // Fields are read in exactly the order Write emits them, from a block sized by the
            // same constant.
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(read, size, false);
            this.format = buf.ReadAsciiString(10);
            this.delimiter = buf.ReadSbyte();
            this.weekFormat = (WeekFormat)buf.ReadByte();
            this.isWeekBracket = buf.ReadBool();
            this.isUseJpnCalender = buf.ReadBool();
            this.isAdjustTodayWhenOneDay = buf.ReadBool();
            this.adjustUnit = (AdjustUnit)buf.ReadByte();
            this.hourItem = buf.ReadAsciiString(4);
            this.daysForSwitchDayName = buf.ReadByte();
            this.isPrintJpnName = buf.ReadBool();
            this.inputFormat = buf.ReadAsciiString(8);
            buf.Dispose();
        }

        /// <summary>
        /// NEO7フォーマットの値からインスタンスを更新します。
        /// </summary>
        /// <param name="dt"></param>
        public void FromNeo7ItemDate(neo7ItemDate dt)
        {
            this.format = dt.format;
            this.inputFormat = dt.inputFormat;
            this.delimiter = dt.delimiter;
            this.weekFormat = dt.weekFormat;
            this.isWeekBracket = dt.isWeekBracket;
            this.isUseJpnCalender = dt.isUseJpnCalender;
            this.isPrintJpnName = dt.isPrintJpnName;
            this.isAdjustTodayWhenOneDay = dt.isAdjustTodayWhenOneDay;
            this.adjustUnit = dt.adjustUnit;
            this.hourItem = dt.hourItem;
            this.daysForSwitchDayName = dt.daysForSwitchDayName;
        }


        public neo7ItemDate ToNeo7ItemDate()
        {
            neo7ItemDate dt = new neo7ItemDate();
            dt.format = this.format;
            dt.inputFormat = this.inputFormat;
            dt.delimiter = this.delimiter;
            dt.weekFormat = this.weekFormat;
            dt.isWeekBracket = this.isWeekBracket;
            dt.isUseJpnCalender = this.isUseJpnCalender;
            dt.isPrintJpnName = this.isPrintJpnName;
            dt.isAdjustTodayWhenOneDay = this.isAdjustTodayWhenOneDay;
            dt.adjustUnit = this.adjustUnit;
            dt.hourItem = this.hourItem;
            dt.daysForSwitchDayName = this.daysForSwitchDayName;

            return dt;
        }

    }
}

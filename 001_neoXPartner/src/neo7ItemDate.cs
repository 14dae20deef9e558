/*
 * Holds the settings for a date item, with defaults, value equality, copying and a binary record.
 * Write and Read use one fixed order that differs from the field declarations: format, delimiter,
 * week settings, calendar and adjust flags, the hour item key, the day-name count, the era-name
 * flag, the input format, then 34 reserved bytes. The text fields are ASCII with fixed widths of
 * 10, 4 and 8 characters.
 */
namespace neoXPartner
{
    public class neo7ItemDate
    {
        public string format;  //date 格式
        public sbyte delimiter;          //date 的分隔字元
        public WeekFormat weekFormat;  //星期格式
        public bool isWeekBracket;      //星期加括號
        public bool isUseJpnCalender;   //date 使用日本日曆
        public bool isPrintJpnName;     //印出平成年號name
        /// <summary>
        /// The only field given an initializer; the constructor leaves it at yyyymmdd.
        /// </summary>
        public string inputFormat = "yyyymmdd";  //套印格式
        public bool isAdjustTodayWhenOneDay;    //隨日調整
        public AdjustUnit adjustUnit;      //調整單位(時,分,秒,一天)
        public string hourItem = "";                  //hour item key, 與hour 合併設定
        public byte daysForSwitchDayName;    //強制列印昨日,今今日,明日


        /// <summary>
        /// Defaults: format yyyy.mm.dd with delimiter 46, no weekday, no Japanese calendar or era
        /// name, adjustment off with unit Day, no hour item, and daysForSwitchDayName 4.
        /// </summary>
        public neo7ItemDate()
        {
            isPrintJpnName = false;
            format = "yyyy.mm.dd";
            delimiter = 46;
            weekFormat = WeekFormat.None;
            isWeekBracket = false;
            isUseJpnCalender = false;
            isAdjustTodayWhenOneDay = false;
            adjustUnit = AdjustUnit.Day;
            hourItem = "";
            daysForSwitchDayName = 4;
        }

        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;

            neo7ItemDate x = obj as neo7ItemDate;

            if (x == null)
                return false;

            // Strings compare by value and with case, so yyyymmdd and YYYYMMDD differ.
            if (x.format != format)
                return false;
            if (x.inputFormat != inputFormat)
                return false;
            if (x.delimiter != delimiter)
                return false;
            if (x.weekFormat != weekFormat)
                return false;
            if (x.isWeekBracket != isWeekBracket)
                return false;
            if (x.isUseJpnCalender != isUseJpnCalender)
                return false;
            if (x.isPrintJpnName != isPrintJpnName)
                return false;
            if (x.isAdjustTodayWhenOneDay != isAdjustTodayWhenOneDay)
                return false;
            if (x.adjustUnit != adjustUnit)
                return false;
            if (x.hourItem != hourItem)
                return false;
            if (x.daysForSwitchDayName != daysForSwitchDayName)
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public void CopyTo(neo7ItemDate dt)
        {
            dt.format = format;
            dt.inputFormat = inputFormat;
            dt.delimiter = delimiter;
            dt.weekFormat = weekFormat;
            dt.isWeekBracket = isWeekBracket;
            dt.isUseJpnCalender = isUseJpnCalender;
            dt.isPrintJpnName = isPrintJpnName;
            dt.isAdjustTodayWhenOneDay = isAdjustTodayWhenOneDay;
            dt.adjustUnit = adjustUnit;
            dt.hourItem = hourItem;
            dt.daysForSwitchDayName = daysForSwitchDayName;
        }

        public neo7ItemDate Copy()
        {
            neo7ItemDate dt = new neo7ItemDate();

            CopyTo(dt);

            return dt;
        }

        public void Write(PartnerBuffer buffer)
        {
            //file format: variable 98
            buffer.WriteAsciiString(format, 10);
            buffer.WriteSbyte(delimiter);
            buffer.WriteByte((byte)weekFormat);
            buffer.WriteBool(isWeekBracket);
            buffer.WriteBool(isUseJpnCalender);
            buffer.WriteBool(isAdjustTodayWhenOneDay);
            buffer.WriteByte((byte)adjustUnit);
            buffer.WriteAsciiString(hourItem, 4);
            buffer.WriteByte(daysForSwitchDayName);
            // isPrintJpnName sits after daysForSwitchDayName in the record even though it is
            // declared earlier; Read follows this same order.
            buffer.WriteBool(isPrintJpnName);
            // The input format is lowercased on write but read back as stored, so an object
            // holding YYYYMMDD reads back as yyyymmdd and no longer Equals the original.
            // inputFormat must not be null here, because ToLower is called on it.
            buffer.WriteAsciiString(inputFormat.ToLower(), 8);
            // Reserved space; Read skips the same 34 bytes.
            buffer.WriteReverse(34);
        }
        public void Read(PartnerBuffer buffer)
        {
            //file format: variable 98
            format = buffer.ReadAsciiString(10);
            delimiter = buffer.ReadSbyte();
            weekFormat = (WeekFormat)buffer.ReadByte();
            isWeekBracket = buffer.ReadBool();
            isUseJpnCalender = buffer.ReadBool();
            isAdjustTodayWhenOneDay = buffer.ReadBool();
            adjustUnit = (AdjustUnit)buffer.ReadByte();
            hourItem = buffer.ReadAsciiString(4);
            daysForSwitchDayName = buffer.ReadByte();
            isPrintJpnName = buffer.ReadBool();
            // No lowercasing happens on read; the value is whatever the record holds.
            inputFormat = buffer.ReadAsciiString(8);
            buffer.ReadByteArray(34);
        }
    }

}

/*
 * Turns an input string into the printed text and bitmap of a date or time layout item. The input,
 * or the default text when the input is empty, is resolved into year/month/day or
 * hour/minute/second according to the data source: a fixed offset or literal, a Math offset, an
 * adjust offset, or digits parsed against an input format. The result is then laid out through a
 * format string with delimiters, 12-hour labels, a weekday, an era name and full-width conversion.
 * Make and MakeItemString share this path through MakeDateItem or MakeTimeItem, which also write
 * printText, printDateTime and, on the time side, hoursAdjust; the date side adds hoursAdjust to
 * the day. Paint builds the bitmap on demand and draws a rotated, scaled copy, while Resize
 * previews a new box and EndResize commits the font size and rebuilds. GetFixLengthData gives a
 * delimiter-free variant, and the Check and Get input methods validate and split digit input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;


namespace neoXPartner
{
	#region 日時項目クラス

	/// <summary>
	/// Layout item for one date or time field; item holds its persisted settings and itemBase
	/// points at the same object, so members inherited from LayoutItemBase see them. IMyFont is met
	/// through the myFont property, which forwards to item.myFont.
	/// </summary>
	public class DateTimeItem : LayoutItemBase, IMyFont
	{
        /// <summary>
        /// Values of the byte-sized delimiter setting that are not separator characters:
        /// DelimiterNone joins parts with nothing, and DelimiterChar uses the localized unit words
        /// from PartnerRes. The other accepted values are the character codes of ':' or '.', '/'
        /// and '-'.
        /// </summary>
        private const byte DelimiterNone = 0;
        private const byte DelimiterChar = 1;

        /// <summary>
        /// Cached rendering of the current text. Make disposes it and builds a new one, Paint
        /// builds it when it is null or zero-sized, and MakeSize takes the item's width and height
        /// from it.
        /// </summary>
        public PartnerItemBitmap itemBmp = null;

		/// <summary>
		/// 日付時刻の項目
		/// </summary>
		public neoXDateTimeItem item = null;
        /// <summary>
        /// Hour offset that the date path adds after any year, month or day offset. The time path
        /// sets it from its own offset. With minutes as the unit it holds the clock-hour difference
        /// wrapped into 0..23: at 23:30 with +90 minutes the time is 01:00, and 1 &lt; 23 gives 1 -
        /// 23 + 24 = 2. With hours as the unit it holds the raw offset, for example 30.
        /// </summary>
        public int hoursAdjust = 0;
        /// <summary>
        /// Used only on the time path for the Math data source in input-data mode, where it is
        /// copied into hoursAdjust. Only CopyTo and UndoRead assign it in this class.
        /// </summary>
        public int fromMathHoursAdjust = 0;
        public System.Drawing.Color textColor = Color.Black;

        /// <summary>
        /// Gregorian year of the last date that MakeDateItem resolved, stored before any era
        /// conversion. Equals compares it and the undo buffer saves it.
        /// </summary>
        private int year = 0;

        /// <summary>
        /// プリントする日時
        /// </summary>
        public DateTime printDateTime = DateTime.Now;

        /// <summary>
        /// When true, Resize checks only the width bounds, and EndResize sets only width and leaves
        /// the font width, interval and height alone. EndResize clears it again.
        /// </summary>
        public bool isResizeAlignWidth = false;

        /// <summary>
        /// Sets up a date item with no adjust input and a default font number, then records its
        /// print length from the text that the settings chosen so far produce.
        /// </summary>
        public DateTimeItem()
        {
			item = new neoXDateTimeItem();
            // The base class reads its settings through itemBase, so it has to point at the same
            // object as item. CopyTo relinks it the same way.
            itemBase = item;
            item.timeType = TimeType.Date;
            item.isAdjust = false;
            EncodeTransfer et = DataCenter.GetET();
            item.dataLen = 0;
            // MakeItemString reads timeType and isAdjust, so these must be set first. The length
            // therefore reflects today's date in the default layout.
            item.printLen = et.GetLength(MakeItemString(et));
            hoursAdjust = 0;
            item.isNumberFull = false;
            item.myFont.fontNo = 1105;
            item.adjustLength = 4;
        }
        /// <summary>
        /// IMyFont access to the item's font. Reads and writes go straight to item.myFont, so font
        /// changes are stored in item and travel with item.Copy.
        /// </summary>
        public neoXItemFont myFont
        {
            get { return item.myFont; }
            set { item.myFont = value; }
        }

        /// <summary>
        /// Rebuilds itemBmp from the current data. Every exception is swallowed, so after a failure
        /// itemBmp can be null; Paint then calls Make again, and MakeSize keeps its previous size.
        /// </summary>
        public override void Make(EncodeTransfer et)
        {
            try
            {
                // The old bitmap is released first, so an early return below leaves itemBmp null
                // and Paint draws nothing.
                if (itemBmp != null)
                {
                    itemBmp.Dispose();
                    itemBmp = null;
                }
                // Empty or null input falls back to the item's default text.
                string data = inputData;
                if (data == null || data == "")
                {
                    data = defaultText;
                }
                // Turning empty data into "0" makes an offset mode treat missing data as a zero
                // offset. This is skipped when the no-print flag is set, so that IsPaintAdjust
                // still sees the empty string. It is also skipped for date items in input-data
                // mode, where an empty string keeps MakeDateItem on its current-date branch.
                if (!item.isNoPrintDateTimeWithoutAdjustData &&
                    (item.timeType != TimeType.Date ||
                    !item.isInputDateTimeData))
                {
                    if (data == "")
                    {
                        data = "0";
                    }
                }
                // With the no-print flag set and no data in adjust or input-data mode, nothing is
                // built and the item stays blank.
                if (!IsPaintAdjust(data)) return;
                if (item.timeType == TimeType.Date)
                {
                    MakeDateItem(data, true, et, true);
                }
                else
                {
                    MakeTimeItem(data, true, et);
                }

                // An item flagged isNull is drawn grey on a transparent background instead of in
                // its normal appearance.
                if (isNull)
                {
                    itemBmp.MakeTransparentWhite();
                    itemBmp.ConvertGray();
                }
            }
            catch { }
        }

        /// <summary>
        /// Produces the same text as Make without building a bitmap, or "" when IsPaintAdjust
        /// rejects the data. It still sets printText, printDateTime, year and, for time items,
        /// hoursAdjust. Passing isUseJpYear false keeps the Gregorian year; GetChildPrintLen does
        /// this.
        /// </summary>
        public string MakeItemString(EncodeTransfer et, bool isUseJpYear = true)
        {
            string data = inputData;
            if (data == null || data == "")
            {
                data = defaultText;
            }
            if (!item.isNoPrintDateTimeWithoutAdjustData &&
                (item.timeType != TimeType.Date ||
                !item.isInputDateTimeData))
            {
                if (data == "")
                {
                    data = "0";
                }
            }
            if (!IsPaintAdjust(data)) return "";
            if (item.timeType == TimeType.Date)
            {
                return MakeDateItem(data, false, et, isUseJpYear);
            }
            else
            {
                return MakeTimeItem(data, false, et);
            }
        }

        /// <summary>
        /// 時間を作る
        /// </summary>
        /// <param name="data"></param>
        /// <param name="makeImage"></param>
        /// <returns></returns>
        private string MakeTimeItem(string data, bool makeImage, EncodeTransfer et)
        {
            // Resolves hour, minute and second from the clock and the data according to the data
            // source, then lays them out through item.hour.format. Besides returning the text it
            // sets printDateTime, printText and, on the offset branches, hoursAdjust, and builds
            // itemBmp when makeImage is true.
            DateTime now = System.DateTime.Now;
            DateTime time = now;
            int hour = time.Hour;
            int min = time.Minute;
            int sec = time.Second;

            // For the Fix source, numeric data is an offset in hours or minutes, depending on
            // item.hour.adjustUnit, and any other data is read as a literal "h:m:s".
            if (IsDataSource(DataSource.Fix))
            {
                int minute;
                if (int.TryParse(data, out minute))
                {
                    if (item.hour.adjustUnit == TimeAdjustUnit.Hour)
                    {
                        // Only the hour is taken from the shifted time; minute and second stay at
                        // the clock. For example, 22:10 with +5 gives hour 3, while hoursAdjust
                        // keeps the raw 5.
                        time = now.AddHours(minute);
                        hour = time.Hour;
                        hoursAdjust = minute;
                    }
                    else
                    {
                        // Minute offsets shift both hour and minute. Shifts that go backwards also
                        // wrap: at 00:20 with -30 minutes the hour is 23, which is at least 0, so
                        // hoursAdjust becomes 23.
                        time = now.AddMinutes(minute);
                        hour = time.Hour;
                        min = time.Minute;
                        if (hour >= now.Hour)
                        {
                            hoursAdjust = hour - now.Hour;
                        }
                        else
                        {
                            hoursAdjust = hour - now.Hour + 24;
                        }
                    }
                }
                else
                {
                    hoursAdjust = 0;
                    // A literal with fewer than three parts uses the clock for all fields, and
                    // extra parts beyond three are ignored.
                    string[] ss = data.Split(':');
                    if (ss.Length < 3)
                    {
                        hour = now.Hour;
                        min = now.Minute;
                        sec = now.Second;
                    }
                    else
                    {
                        int thour;
                        if (!int.TryParse(ss[0], out thour))
                        {
                            hour = now.Hour;
                        }
                        else
                        {
                            try
                            {
                                // The DateTime is built only to test that thour is 0..23; the
                                // exception branch keeps the clock hour instead.
                                DateTime tin = new DateTime(now.Year, now.Month, now.Day, thour, now.Minute, now.Second);
                                hour = thour;
                            }
                            catch
                            {
                                hour = now.Hour;
                            }
                        }

                        int tmin;
                        if (!int.TryParse(ss[1], out tmin))
                        {
                            min = now.Minute;
                        }
                        else
                        {
                            try
                            {
                                // The minute is tested against the hour already chosen, so a value
                                // of 60 or more, or a negative one, falls back to the clock
                                // minute.
                                DateTime tin = new DateTime(now.Year, now.Month, now.Day, hour, tmin, now.Second);
                                min = tmin;
                            }
                            catch
                            {
                                min = now.Minute;
                            }
                        }


                        int tsec;
                        if (!int.TryParse(ss[2], out tsec))
                        {
                            sec = now.Second;
                        }
                        else
                        {
                            try
                            {
                                // Same kind of check for seconds: a value outside 0..59 throws and
                                // the clock second is kept.
                                DateTime tin = new DateTime(now.Year, now.Month, now.Day, hour, now.Minute, tsec);
                                sec = tsec;
                            }
                            catch
                            {
                                sec = now.Second;
                            }
                        }


                    }
                }
            }
            // In Math mode the data is used only in input-data mode. Otherwise hour, minute and
            // second stay at the clock and hoursAdjust keeps its last value.
            if (IsDataSource(DataSource.Math))
            {
                if (item.isInputDateTimeData)
                {
                    // The data is cut to the length that CheckTimeInputFormat reports, which is 0
                    // for an invalid input format. Parsing uses isNormalInput true, so
                    // GetTimeInputData does not shorten the input any further.
                    data = et.SubString(data, CheckTimeInputFormat());
                    if (GetTimeInputData(data, true, out hour, out min, out sec))
                    {
                    }
                    else
                    {
                        hour = System.DateTime.Now.Hour;
                        min = System.DateTime.Now.Minute;
                        sec = System.DateTime.Now.Second;
                    }
                    // The offset for a Math-driven time comes from fromMathHoursAdjust, not from
                    // the data itself.
                    hoursAdjust = fromMathHoursAdjust;
                }
            }
            else if (!IsDataSource(DataSource.None))
            {
                // For the other non-None sources, input-data mode parses absolute digits, with
                // truncation only when the source is not Input. Otherwise the leading adjustLength
                // characters are read as an offset.
                if (item.isInputDateTimeData)
                {
                    data = et.SubString(data, CheckTimeInputFormat());
                    if (GetTimeInputData(data, IsDataSource(DataSource.Input), out hour, out min, out sec))
                    {
                    }
                    else
                    {
                        hour = System.DateTime.Now.Hour;
                        min = System.DateTime.Now.Minute;
                        sec = System.DateTime.Now.Second;
                    }
                    // An absolute time carries no offset, so a date item reading hoursAdjust gets
                    // zero.
                    hoursAdjust = 0;
                }
                else
                {
                    // If the taken text does not parse as an integer, the clock time stands and
                    // hoursAdjust keeps its previous value.
                    string hourAdjust = et.SubString(data, item.adjustLength);
                    int adjust;
                    if (int.TryParse(hourAdjust, out adjust))
                    {
                        if (item.hour.adjustUnit == TimeAdjustUnit.Hour)
                        {
                            time = now.AddHours(adjust);
                            hour = time.Hour;
                            hoursAdjust = adjust;
                        }
                        else
                        {
                            time = now.AddMinutes(adjust);
                            hour = time.Hour;
                            min = time.Minute;
                            if (hour >= now.Hour)
                            {
                                hoursAdjust = hour - now.Hour;
                            }
                            else
                            {
                                hoursAdjust = hour - now.Hour + 24;
                            }
                        }
                    }
                }
            }

            // Built before the 12-hour conversion below, so printDateTime always keeps the 24-hour
            // value.
            printDateTime = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day,
                hour, min, sec);

            string SorP = "";
            // AM/PM mode: 13..23 become 1..11 PM, 12 stays 12 PM, and 0..11 are AM, with 0 printed
            // as 0. For example, 18:05 becomes "PM 6:05" with the "h:mm" format.
            if (item.hour.timeSystem == TimeSystem.SystemAmPm)
            {
                if (hour > 12)
                {
                    hour = hour - 12;
                    SorP = "PM";
                }
                else if (hour == 12)
                {
                    SorP = "PM";
                }
                else
                {
                    SorP = "AM";
                }
            }
            // Noon mode subtracts 12 from 12 and above, so 12:30 prints as hour 0 with the
            // after-noon label. Hours 0..11 get the before-noon label.
            if (item.hour.timeSystem == TimeSystem.SystemNoon)
            {
                if (hour >= 12)
                {
                    hour = hour - 12;
                    SorP = PartnerRes.TimeAfterNoon;
                }
                else
                {
                    SorP = PartnerRes.TimeBeforeNoon;
                }
            }
            // Twelve-hour mode without a label: 13..23 become 1..11, while 12 and 0 keep their
            // values.
            if (item.hour.timeSystem == TimeSystem.System12)
            {
                if (hour > 12)
                {
                    hour = hour - 12;
                    SorP = "";
                }
                else if (hour == 12)
                {
                    SorP = "";
                }
                else
                {
                    SorP = "";
                }
            }

            //delimmiter
            string[] delimitor = new string[3];
            // Maps the delimiter setting to one separator per field. The character codes repeat
            // that character, DelimiterChar uses the localized hour, minute and second words, and
            // DelimiterNone uses empty strings.
            switch ((byte)item.hour.delimiter)
            {
                case (byte)':':
                    delimitor[0] = ":";
                    delimitor[1] = ":";
                    delimitor[2] = ":";
                    break;
                case DelimiterChar:
                    delimitor[0] = PartnerRes.TimeHour;
                    delimitor[1] = PartnerRes.TimeMinute;
                    delimitor[2] = PartnerRes.TimeSecond;
                    break;
                case (byte)'/':
                    delimitor[0] = "/";
                    delimitor[1] = "/";
                    delimitor[2] = "/";
                    break;
                case (byte)'-':
                    delimitor[0] = "-";
                    delimitor[1] = "-";
                    delimitor[2] = "-";
                    break;
                case DelimiterNone:
                    delimitor[0] = "";
                    delimitor[1] = "";
                    delimitor[2] = "";
                    break;
            }

            //布置
            string[] strArr = item.hour.format.Split(':');
            // Each piece of the ':'-separated format adds one field followed by its separator. A
            // single letter prints unpadded, "hh" pads with a zero, " h" pads with a leading space
            // and "h " with a trailing one; letters other than h, m and s add nothing. For
            // example, "hh:mm" at 9:05 with ':' builds "09:05:".
            string str = "";
            for (int i = 0; i < strArr.Length; i++)
            {
                switch (strArr[i].Length)
                {
                    case 0:
                        break;
                    case 1:

                        switch (strArr[i][0])
                        {
                            case 'h':
                                str += hour.ToString() + delimitor[0];
                                break;
                            case 'm':
                                str += min.ToString() + delimitor[1];
                                break;
                            case 's':
                                //只有h m s
                                str += sec.ToString() + delimitor[2];
                                break;
                        }
                        break;
                    // A two-character piece is matched by where its space sits. A piece of two
                    // spaces, or of length three or more, adds nothing.
                    case 2:
                        if (strArr[i][0] != ' ' && strArr[i][1] != ' ')
                        {
                            switch (strArr[i][0])
                            {
                                case 'h':
                                    str += (hour.ToString().Length < 2 ? "0" + hour.ToString() : hour.ToString()) + delimitor[0];
                                    break;
                                case 'm':
                                    str += (min.ToString().Length < 2 ? "0" + min.ToString() : min.ToString()) + delimitor[1];
                                    break;
                                case 's':
                                    //只有h m s
                                    str += (sec.ToString().Length < 2 ? "0" + sec.ToString() : sec.ToString()) + delimitor[2];
                                    break;
                            }
                        }
                        else if (strArr[i][0] == ' ' && strArr[i][1] != ' ')
                        {
                            switch (strArr[i][1])
                            {
                                case 'h':
                                    str += (hour.ToString().Length < 2 ? " " + hour.ToString() : hour.ToString()) + delimitor[0];
                                    break;
                                case 'm':
                                    str += (min.ToString().Length < 2 ? " " + min.ToString() : min.ToString()) + delimitor[1];
                                    break;
                                case 's':
                                    //只有h m s
                                    str += (sec.ToString().Length < 2 ? " " + sec.ToString() : sec.ToString()) + delimitor[2];
                                    break;
                            }
                        }
                        else if (strArr[i][0] != ' ' && strArr[i][1] == ' ')
                        {
                            switch (strArr[i][0])
                            {
                                case 'h':
                                    str += (hour.ToString().Length < 2 ? hour.ToString() + " " : hour.ToString()) + delimitor[0];
                                    break;
                                case 'm':
                                    str += (min.ToString().Length < 2 ? min.ToString() + " " : min.ToString()) + delimitor[1];
                                    break;
                                case 's':
                                    //只有h m s
                                    str += (sec.ToString().Length < 2 ? sec.ToString() + " " : sec.ToString()) + delimitor[2];
                                    break;
                            }
                        }
                        break;
                }
            }
            // Single-character separators are followed by one surplus character at the end, which
            // is cut here: "09:05:" becomes "09:05". Unit words and the empty delimiter stay as
            // built.
            if (item.hour.delimiter != DelimiterNone && item.hour.delimiter != DelimiterChar
                && str.Length > 0)
            {
                str = str.Substring(0, str.Length - 1);
            }
            // The 12-hour label goes in front, separated by a space. Twelve-hour mode without a
            // label adds nothing.
            if (item.hour.timeSystem == TimeSystem.SystemAmPm)
            {
                str = SorP + " " + str;
            }
            else if (item.hour.timeSystem == TimeSystem.SystemNoon)
            {
                str = SorP + " " + str;
            }
            data = str;

            // Full-width conversion is applied last, after the label and separators have been
            // added.
            if (item.isNumberFull)
            {
                data = et.ConvertToWide(data);
            }
            // printText is updated on every call, including text-only calls from MakeItemString.
            printText = data;
            if (makeImage) 
            {
                // The bitmap is rendered from the final text with the item's font and kept in
                // itemBmp.
                Bitmap bmp = DalvenexFontAndBarcodeAPI.MakeText(myFont, data, et);
                this.itemBmp = new PartnerItemBitmap(bmp);
            }
            return data;
        }
        /// <summary>
        /// 日付を作る
        /// </summary>
        /// <param name="data"></param>
        /// <param name="makeImage"></param>
        /// <returns></returns>
        private string MakeDateItem(string data, bool makeImage, EncodeTransfer et, bool isUseJpYear = true)
        {
            // Resolves year, month and day from the clock and the data according to the data
            // source, converts the year to an era year when configured, lays the fields out
            // through item.date.format with separators, a weekday and an era name, and sets
            // printDateTime, year, printText and, when makeImage is true, itemBmp.
            DateTime now = DateTime.Now;
            int yearIn = now.Year;
            int monthIn = now.Month;
            int dayIn = now.Day;

            // Empty data means today shifted by hoursAdjust. For example, at 20:00 with
            // hoursAdjust 6 the date becomes tomorrow.
            if (data == "")
            {
                now = now.AddHours(hoursAdjust);
                yearIn = now.Year;
                monthIn = now.Month;
                dayIn = now.Day;
            }
            else
            {
                // For the Fix source, numeric data is an offset in years, months or days,
                // following item.date.adjustUnit, and any other data is read as a literal "y.m.d".
                if (IsDataSource(DataSource.Fix))
                {
                    int daysAdjust;
                    if (int.TryParse(data, out daysAdjust))
                    {
                        switch (item.date.adjustUnit)
                        {
                            case AdjustUnit.Year:
                                now = now.AddYears(daysAdjust);
                                break;
                            case AdjustUnit.Month:
                                now = now.AddMonths(daysAdjust);
                                break;
                            case AdjustUnit.Day:
                                // With this flag, positive day offsets count today as day 1: "1"
                                // gives today and "3" gives the day after tomorrow. Zero and
                                // negative offsets are used as they are.
                                if (item.date.isAdjustTodayWhenOneDay)
                                {
                                    if (daysAdjust > 0)
                                    {
                                        daysAdjust--;
                                    }
                                }
                                now = now.AddDays(daysAdjust);
                                break;
                        }
                        // hoursAdjust is applied after the unit offset, so a time offset that
                        // crosses midnight moves the date by one more day.
                        now = now.AddHours(hoursAdjust);
                        yearIn = now.Year;
                        monthIn = now.Month;
                        dayIn = now.Day;
                    }
                    else
                    {
                        // Fewer than three '.'-separated parts mean today. Each part that does not
                        // parse falls back to today's value for that field.
                        string[] ss = data.Split('.');
                        if (ss.Length < 3)
                        {
                            yearIn = now.Year;
                            monthIn = now.Month;
                            dayIn = now.Day;
                        }
                        else
                        {
                            // No range check is made on the year here; a year outside 1..9999
                            // makes the DateTime constructor below throw. Make swallows that
                            // exception, but MakeItemString passes it to its caller.
                            if (!int.TryParse(ss[0], out yearIn))
                            {
                                yearIn = now.Year;
                            }

                            if (!int.TryParse(ss[1], out monthIn))
                            {
                                monthIn = now.Month;
                            }
                            else
                            {
                                try
                                {
                                    // The month is checked for 1..12 by building the first day of
                                    // that month in the current year.
                                    DateTime tmp = new DateTime(now.Year, monthIn, 1);
                                }
                                catch
                                {
                                    monthIn = now.Month;
                                }
                            }

                            if (!int.TryParse(ss[2], out dayIn))
                            {
                                dayIn = now.Day;
                            }
                            else
                            {
                                try
                                {
                                    // The day is checked against the given year, or against the
                                    // current year when the year is negative. For "2023.2.29" the
                                    // check fails and today's day number is used instead.
                                    if (yearIn < 0)
                                    {
                                        DateTime tmp = new DateTime(now.Year, monthIn, dayIn);
                                    }
                                    else
                                    {
                                        DateTime tmp = new DateTime(yearIn, monthIn, dayIn);
                                    }
                                }
                                catch
                                {
                                    dayIn = now.Day;
                                }
                            }

                            // The current clock time is attached so that hoursAdjust can carry the
                            // literal date into the next day.
                            now = new DateTime(yearIn, monthIn, dayIn, System.DateTime.Now.Hour,
                               System.DateTime.Now.Minute, System.DateTime.Now.Second);
                            now = now.AddHours(hoursAdjust);
                            yearIn = now.Year;
                            monthIn = now.Month;
                            dayIn = now.Day;
                        }
                    }
                }
                else if (!IsDataSource(DataSource.None))
                {
                    // Input-data mode: the digits are split by the input format. On failure
                    // today's date is used; the clock time is kept so hoursAdjust can still roll
                    // the day.
                    if (item.isInputDateTimeData)
                    {
                        data = et.SubString(data, CheckDateInputFormat());
                        if (GetDateInputData(data, IsDataSource(DataSource.Input), out yearIn, out monthIn, out dayIn))
                        {
                        }
                        else
                        {
                            yearIn = System.DateTime.Now.Year;
                            monthIn = System.DateTime.Now.Month;
                            dayIn = System.DateTime.Now.Day;
                        }
                        now = new DateTime(yearIn, monthIn, dayIn, now.Hour, now.Minute, now.Second);
                    }
                    else
                    {
                        // Adjust mode reads the leading adjustLength characters as an offset. If
                        // they do not parse, no offset is applied.
                        string dayAdjust = et.SubString(data, item.adjustLength);
                        int adjust;
                        if (int.TryParse(dayAdjust, out adjust))
                        {
                            switch (item.date.adjustUnit)
                            {
                                case AdjustUnit.Year:
                                    now = now.AddYears(adjust);
                                    break;
                                case AdjustUnit.Month:
                                    now = now.AddMonths(adjust);
                                    break;
                                case AdjustUnit.Day:
                                    // Same rule as the Fix branch: a positive day count includes
                                    // today, so "1" means today.
                                    if (item.date.isAdjustTodayWhenOneDay)
                                    {
                                        if (adjust > 0)
                                        {
                                            adjust--;
                                        }
                                    }
                                    now = now.AddDays(adjust);
                                    break;
                            }
                        }
                    }
                    // Runs for input data and for offsets alike, so every non-Fix, non-None source
                    // is shifted by hoursAdjust.
                    now = now.AddHours(hoursAdjust);
                    yearIn = now.Year;
                    monthIn = now.Month;
                    dayIn = now.Day;
                }
                else
                {
                    // The None source ignores the data and uses today shifted by hoursAdjust.
                    now = now.AddHours(hoursAdjust);
                    yearIn = now.Year;
                    monthIn = now.Month;
                    dayIn = now.Day;
                }
            }

            // Stored at midnight and before era conversion, so printDateTime stays Gregorian.
            printDateTime = new DateTime(yearIn, monthIn, dayIn);

            // yearOut keeps the Gregorian year for the weekday lookup, because yearIn may be
            // replaced by an era year below.
            year = yearIn;
            int yearOut = yearIn;

            // The era year is the Gregorian year minus commData.jpnFirstYear plus one, read
            // through the owner chain. If the chain throws, for example when owner is null, the
            // constant-based value on the line above is kept. For example, with first year F, the
            // year F+5 prints as 6.
            if (isUseJpYear)
            {
                if (item.date.isUseJpnCalender)
                {
                    int jpnTmp = yearIn;
                    yearIn = jpnTmp - 2019 + 1;
                    try
                    {
                        yearIn = jpnTmp - owner.owner.owner.owner.commData.jpnFirstYear + 1;
                    }
                    catch { }
                }
            }

            // Years before the era's first year come out negative here and print as 0.
            if (yearIn < 0)
            {
                yearIn = 0;
            }

            string str = "";

            //delimmiter
            string[] delimitor = new string[3];
            // Maps the date delimiter to a separator per field. '.', '/' and '-' repeat that
            // character, DelimiterChar uses the localized year, month and day words, and
            // DelimiterNone uses empty strings.
            switch ((byte)item.date.delimiter)
            {
                case (byte)'.':
                    delimitor[0] = ".";
                    delimitor[1] = ".";
                    delimitor[2] = ".";
                    break;
                case DelimiterChar:
                    delimitor[0] = PartnerRes.DateYear;
                    delimitor[1] = PartnerRes.DateMonth;
                    delimitor[2] = PartnerRes.DateDay;
                    break;
                case (byte)'/':
                    delimitor[0] = "/";
                    delimitor[1] = "/";
                    delimitor[2] = "/";
                    break;
                case (byte)'-':
                    delimitor[0] = "-";
                    delimitor[1] = "-";
                    delimitor[2] = "-";
                    break;
                case DelimiterNone:
                    delimitor[0] = "";
                    delimitor[1] = "";
                    delimitor[2] = "";
                    break;
            }

            string yearInStr = yearIn.ToString();

            // Era years get special handling: year 1 with unit words prints as the resource text
            // JpnCanlendorFirst. Otherwise a format containing "0y" zero-pads a single-digit year,
            // so 3 becomes "03".
            if (item.date.isUseJpnCalender)
            {
                if (yearIn == 1)
                {
                    if (item.date.delimiter == DelimiterChar)
                    {
                        yearInStr = PartnerRes.JpnCanlendorFirst;
                    }
                    else
                    {
                        if (item.date.format.IndexOf("0y") >= 0)
                        {
                            if (yearIn < 10)
                            {
                                yearInStr = string.Format("0{0}", yearIn);
                            }
                        }
                    }
                }
                else
                {
                    if (item.date.format.IndexOf("0y") >= 0)
                    {
                        if (yearIn < 10)
                        {
                            yearInStr = string.Format("0{0}", yearIn);
                        }
                    }
                }
            }

            // The padding decision has already been made, so every '0' in the format is now read
            // as 'y'. "0y" then lays out like "yy".
            string format = item.date.format.Replace("0", "y");

            // Piece length decides the year width. One letter gives the last digit, two give the
            // last two, three drop the first character (2024 becomes "024"), and four print the
            // whole year string. With format "yyyy.mm.dd" and '/', the result is "2024/03/07/"
            // before the trim below.
            string[] strArr = format.Split('.');
            for (int i = 0; i < strArr.Length; i++)
            {
                switch (strArr[i].Length)
                {
                    case 0:
                        break;
                    case 1:

                        switch (strArr[i][0])
                        {
                            case 'y':
                                if (yearInStr.Length > 1)
                                {
                                    str += yearInStr.Substring(yearInStr.Length - 1, 1) + delimitor[0];
                                }
                                else
                                {
                                    str += yearInStr + delimitor[0];
                                }
                                break;
                            case 'm':
                                str += monthIn.ToString() + delimitor[1];
                                break;
                            case 'd':
                                str += dayIn.ToString() + delimitor[2];
                                break;
                        }
                        break;
                    // Two-character pieces follow the same rules as in the time layout: "mm" pads
                    // with a zero, " m" with a leading space and "m " with a trailing one. Year
                    // pieces take the last two digits in every variant.
                    case 2:
                        if (strArr[i][0] != ' ' && strArr[i][1] != ' ')
                        {
                            switch (strArr[i][0])
                            {
                                case 'y':
                                    if (yearInStr.Length > 2)
                                    {
                                        str += yearInStr.Substring(yearInStr.Length - 2, 2) + delimitor[0];
                                    }
                                    else
                                    {
                                        str += yearInStr + delimitor[0];
                                    }
                                    break;
                                case 'm':
                                    str += (monthIn.ToString().Length < 2 ? "0" + monthIn.ToString() : monthIn.ToString()) + delimitor[1];
                                    break;
                                case 'd':
                                    str += (dayIn.ToString().Length < 2 ? "0" + dayIn.ToString() : dayIn.ToString()) + delimitor[2];
                                    break;
                            }
                        }
                        else if (strArr[i][0] == ' ' && strArr[i][1] != ' ')
                        {
                            switch (strArr[i][1])
                            {
                                case 'y':
                                    if (yearInStr.Length > 2)
                                    {
                                        str += yearInStr.Substring(yearInStr.Length - 2, 2) + delimitor[0];
                                    }
                                    else
                                    {
                                        str += yearInStr + delimitor[0];
                                    }
                                    break;
                                case 'm':
                                    str += (monthIn.ToString().Length < 2 ? " " + monthIn.ToString() : monthIn.ToString()) + delimitor[1];
                                    break;
                                case 'd':
                                    str += (dayIn.ToString().Length < 2 ? " " + dayIn.ToString() : dayIn.ToString()) + delimitor[2];
                                    break;
                            }
                        }
                        else if (strArr[i][0] != ' ' && strArr[i][1] == ' ')
                        {
                            switch (strArr[i][0])
                            {
                                case 'y':
                                    if (yearInStr.Length > 2)
                                    {
                                        str += yearInStr.Substring(yearInStr.Length - 2, 2) + delimitor[0];
                                    }
                                    else
                                    {
                                        str += yearInStr + delimitor[0];
                                    }
                                    break;
                                case 'm':
                                    str += (monthIn.ToString().Length < 2 ? monthIn.ToString() + " " : monthIn.ToString()) + delimitor[1];
                                    break;
                                case 'd':
                                    str += (dayIn.ToString().Length < 2 ? dayIn.ToString() + " " : dayIn.ToString()) + delimitor[2];
                                    break;
                            }
                        }
                        break;
                    case 3:
                        if (yearInStr.Length > 3)
                        {
                            str += yearInStr.Substring(1, 3) + delimitor[0];
                        }
                        else
                        {
                            str += yearInStr + delimitor[0];
                        }
                        break;
                    case 4:
                        str += yearInStr + delimitor[0];
                        break;
                }
            }
            // The trailing separator that every field adds is cut off, but only for
            // single-character delimiters.
            if (item.date.delimiter != DelimiterChar && item.date.delimiter != DelimiterNone)
            {
                str = str.Substring(0, str.Length - 1); //末尾の区切り文字を除去する
            }
            // The weekday comes from the Gregorian yearOut. DayOfWeek (0 is Sunday) indexes one
            // character of PartnerRes.DateWeekDay, which sits in brackets or after a space; the
            // Full format appends PartnerRes.WeekAddition.
            if (item.date.weekFormat != WeekFormat.None)
            {
                DateTime now1 = new DateTime(yearOut, monthIn, dayIn);
                int ww = (int)now1.DayOfWeek;
                string weekDayRes = PartnerRes.DateWeekDay;
                string weekStr;
                if (item.date.isWeekBracket)
                {
                    weekStr = "(";
                }
                else
                {
                    weekStr = " ";
                }
                switch (item.date.weekFormat)
                {
                    case WeekFormat.Single:
                        weekStr += weekDayRes[ww];
                        break;
                    case WeekFormat.Full:
                        weekStr = weekStr + weekDayRes[ww] + PartnerRes.WeekAddition;
                        break;
                }
                if (item.date.isWeekBracket)
                {
                    weekStr += ")";
                }
                str += weekStr;
            }
            // The era name is read through the owner chain and prefixed; with a null owner no
            // prefix is added.
            if (item.date.isUseJpnCalender)
            {
                if (item.date.isPrintJpnName)
                {
                    string oyaJpnName = owner == null ? "" : owner.owner.owner.owner.commData.jpnYearName;
                    str = oyaJpnName + str;
                }
            }
            data = str;

            // Full-width conversion covers the whole text, including the weekday and era name.
            if (item.isNumberFull)
            {
                data = et.ConvertToWide(data);
            }
            printText = data;
            // The rendered text is kept in itemBmp wrapped as a PartnerItemBitmap, and the
            // intermediate Bitmap is disposed.
            if (makeImage)
            {
                Bitmap bmp = DalvenexFontAndBarcodeAPI.MakeText(myFont, data, et);
                itemBmp = new PartnerItemBitmap(bmp);
                bmp.Dispose();
            }
            return data;
        }
        /// <summary>
        /// Returns false only when the item is in adjust or input-data mode, the no-print flag is
        /// set and the given data is empty. Make and MakeItemString pass the data after the
        /// default-text fallback, so a non-empty default text is still built.
        /// </summary>
        public bool IsPaintAdjust(string data)
        {
            if ((item.isAdjust || item.isInputDateTimeData) && item.isNoPrintDateTimeWithoutAdjustData && data == "")
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Measures the item. The no-print flag is cleared around Make so that a bitmap exists even
        /// when the data is empty, then restored. Make catches its own exceptions, so the restore
        /// always runs. Height never goes below 16; width and height keep their old values when no
        /// bitmap was built.
        /// </summary>
        public override void MakeSize(EncodeTransfer et)
        {
            try
            {
                bool wasNoCheck = item.isNoPrintDateTimeWithoutAdjustData;
                item.isNoPrintDateTimeWithoutAdjustData = false;
                Make(et);
                item.isNoPrintDateTimeWithoutAdjustData = wasNoCheck;
                if (this.itemBmp != null && !this.itemBmp.IsZero())
                {
                    this.width = this.itemBmp.bmp.Width;
                    this.height = this.itemBmp.bmp.Height;
                }
                if (height < 16)
                {
                    height = 16;
                }
                
            }
            catch { }
        }
		
        /// <summary>
        /// Builds the bitmap if needed, then draws a rotated copy at the item's position scaled by
        /// scalePercent. base.Paint is called whether or not anything was drawn.
        /// </summary>
        public override void Paint(Graphics g, float scalePercent, EncodeTransfer et)
        {
            if (itemBmp == null || itemBmp.IsZero())
            {
                Make(et);
            }
            if (itemBmp != null && !itemBmp.IsZero())
            {
                // Transparency is applied to the cached bitmap itself, so it stays in effect for
                // later paints.
                if (item.printProperty.isTransparent)
                {
                    itemBmp.MakeTransparentWhite();
                }
                float x = item.x;
                float y = item.y;

                float w = itemBmp.bmp.Width;
                float h = itemBmp.bmp.Height;
                // Rotation and colour changes are made on a copy, so the cached bitmap stays
                // upright and unchanged; the copy is disposed after drawing.
                PartnerItemBitmap rotateBmp = itemBmp.Copy();
                if (owner != null)
                {
                    // Coloured text is used only when drawing the view and not the preview, and
                    // only when the owner enables it.
                    if (owner.owner.isColorfulDateTimeText)
                    {
                        if (isDrawView && !isDrawInPreview)
                        {
                            rotateBmp.bmp = ImageTransfer.ConvertImage(rotateBmp.bmp, textColor);
                        }
                    }
                }
                switch (item.printProperty.rotate)
                {
                    case ItemRotate.Rotate0:
                        break;
                    case ItemRotate.Rotate90:
                        // Each rotation moves the anchor so that the turned image extends up, left
                        // or both from (x, y). Rotate270FlipNone turns the image a quarter turn
                        // counter-clockwise and lifts it by its new height; 180 lifts and shifts;
                        // 270 shifts left.
                        rotateBmp.bmp.RotateFlip(RotateFlipType.Rotate270FlipNone);
                        y -= rotateBmp.bmp.Height;
                        break;
                    case ItemRotate.Rotate180:
                        rotateBmp.bmp.RotateFlip(RotateFlipType.Rotate180FlipNone);
                        y -= rotateBmp.bmp.Height;
                        x -= rotateBmp.bmp.Width;
                        break;
                    case ItemRotate.Rotate270:
                        rotateBmp.bmp.RotateFlip(RotateFlipType.Rotate90FlipNone);
                        x -= rotateBmp.bmp.Width;
                        break;
                }

                // Drawing happens only for the print-out modes and only when the raw input passes
                // IsPaintAdjust(); otherwise nothing is drawn, even though a bitmap exists.
                ItemPrintOutEnum printOutFor = GetPrintOutEnum();
                if ((printOutFor == ItemPrintOutEnum.PrintOut || printOutFor == ItemPrintOutEnum.FormulaPrintOut)
                    && IsPaintAdjust())
                {
                    // Position and size are scaled by the same factor: at 200 percent, x = 50 is
                    // drawn at 100 and the width is doubled.
                    g.DrawImage(rotateBmp.bmp, new RectangleF(x * scalePercent / 100, y * scalePercent / 100,
                        rotateBmp.bmp.Width * scalePercent / 100, rotateBmp.bmp.Height * scalePercent / 100),
                        new RectangleF(0, 0, rotateBmp.bmp.Width, rotateBmp.bmp.Height), GraphicsUnit.Pixel);
                }
                rotateBmp.Dispose();
            }
            base.Paint(g, scalePercent, et);
        }


        /// <summary>
        /// リソースを破棄する
        /// </summary>
        public override void Dispose()
        {
            if (vr) return;
            vr = true;
            // Releases the cached bitmap when the item is disposed.
            if (itemBmp != null)
            {
                itemBmp.Dispose();
            }
        }

        /// <summary>
        /// Validates item.date.inputFormat and returns its length, or 0 when it is invalid. After
        /// lowercasing it may contain only y, m and d, each in one unbroken run: a year run of 2 or
        /// 4, month and day runs of 2. Any letter used by the display format must appear in it. For
        /// example, "yyyymmdd" gives 8, "yymd" gives 0 and "yymmy" gives 0.
        /// </summary>
        public ushort CheckDateInputFormat()
        {
            string format = item.date.inputFormat.ToLower();
            char y = 'y';
            char m = 'm';
            char d = 'd';
            int len = 0;

            string myYear = "";
            string myMonth = "";
            string myDay = "";
            char last = ' ';
            foreach (char t in format)
            {
                if (t != y && t != m && t != d)
                {
                    return 0;
                }
                if (t == y)
                {
                    // A letter that already has a run and comes after a different letter starts a
                    // second run, which is rejected.
                    if (myYear != "" && last != t)
                    {
                        return 0;
                    }
                    myYear += t.ToString();
                }

                if (t == m)
                {
                    if (myMonth != "" && last != t)
                    {
                        return 0;
                    }
                    myMonth += t.ToString();
                }

                if (t == d)
                {
                    if (myDay != "" && last != t)
                    {
                        return 0;
                    }
                    myDay += t.ToString();
                }

                last = t;
                len++;
            }

            if (myYear.Length != 0 && myYear.Length != 2 && myYear.Length != 4)
            {
                return 0;
            }

            if (myMonth.Length != 0 && myMonth.Length != 2)
            {
                return 0;
            }

            if (myDay.Length != 0 && myDay.Length != 2)
            {
                return 0;
            }

            // These checks search the original inputFormat and format without lowercasing, so only
            // lower-case letters count here.
            if (item.date.inputFormat.IndexOf(y) < 0 && item.date.format.IndexOf(y) >= 0)
            {
                return 0;
            }
            if (item.date.inputFormat.IndexOf(m) < 0 && item.date.format.IndexOf(m) >= 0)
            {
                return 0;
            }
            if (item.date.inputFormat.IndexOf(d) < 0 && item.date.format.IndexOf(d) >= 0)
            {
                return 0;
            }

            // Every accepted character adds to len, so a valid format returns its full length.
            return (ushort)len;
        }

        /// <summary>
        /// Splits a string of digits into year, month and day by item.date.inputFormat and returns
        /// whether they form a real date. For example, format "yymmdd" with "240307" gives 2024, 3
        /// and 7.
        /// </summary>
        public bool GetDateInputData(string input, bool isNormalInput, out int year, out int month, out int day)
        {
            year = System.DateTime.Now.Year;
            month = System.DateTime.Now.Month;
            day = System.DateTime.Now.Day;
            try
            {
                // These values are returned for an all-zero input, and they stay in place for any
                // part that the input format does not contain.
                year = 2020;
                month = 12;
                day = 1;

                string format = item.date.inputFormat.ToLower();
                char y = 'y';
                char m = 'm';
                char d = 'd';

                int tmpInt;
                // Anything that is not an int, including 10 or more digits beyond int range, fails
                // at once.
                if (!int.TryParse(input, out tmpInt))
                {
                    return false;
                }

                // For non-Input sources an over-long value is cut to the format length before the
                // length test.
                if (!isNormalInput)
                {
                    if (input.Length > format.Length)
                    {
                        input = input.Substring(0, format.Length);
                    }
                }

                // Apart from zero, the digit count must match the format exactly, so "2437" fails
                // against "yymmdd". A zero of any length, such as "0", passes here and returns
                // true just below.
                if (input.Length != format.Length && tmpInt != 0)
                {
                    return false;
                }

                if (tmpInt == 0)
                {
                    return true;
                }

                if (tmpInt < 0)
                {
                    return false;
                }


                for (int i = 0; i < format.Length;)
                {
                    char c = format[i];
                    if (c == y)
                    {
                        // Exactly four y letters read a four-digit year. Any other count reads two
                        // digits and adds 2000, so "24" becomes 2024.
                        if (format.Length - format.Replace("y", "").Length == 4)
                        {
                            string tmp = input.Substring(0, 4);
                            year = int.Parse(tmp);
                            input = input.Substring(4);
                            i += 4;
                        }
                        else
                        {
                            string tmp = input.Substring(0, 2);
                            year = 2000 + int.Parse(tmp);
                            input = input.Substring(2);
                            i += 2;
                        }
                    }
                    else if (c == m)
                    {
                        // Month and day always take two digits. A Substring that runs past the
                        // input throws and is returned as false by the catch below.
                        string tmp = input.Substring(0, 2);
                        month = int.Parse(tmp);
                        input = input.Substring(2);
                        i += 2;
                    }
                    else if (c == d)
                    {
                        string tmp = input.Substring(0, 2);
                        day = int.Parse(tmp);
                        input = input.Substring(2);
                        i += 2;
                    }
                    else i++;
                }

            }
            catch
            {
                return false;
            }
            try
            {
                // The parsed fields must form a real date; if not, they are reset to today and
                // false is returned.
                DateTime ttt = new DateTime(year, month, day);
            }
            catch
            {
                year = System.DateTime.Now.Year;
                month = System.DateTime.Now.Month;
                day = System.DateTime.Now.Day;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Same validation as CheckDateInputFormat for item.hour.inputFormat with h, m and s, where
        /// each letter has a run of 0 or 2. For example, "hhmm" gives 4 and "hmm" gives 0.
        /// </summary>
        public ushort CheckTimeInputFormat()
        {
            string format = item.hour.inputFormat.ToLower();
            char h = 'h';
            char m = 'm';
            char s = 's';
            int len = 0;

            string myHour = "";
            string myMinute = "";
            string mySecond = "";
            char last = ' ';
            foreach (char t in format)
            {
                if (t != h && t != m && t != s)
                {
                    return 0;
                }
                if (t == h)
                {
                    if (myHour != "" && last != t)
                    {
                        return 0;
                    }
                    myHour += t.ToString();
                }
                if (t == m)
                {
                    if (myMinute != "" && last != t)
                    {
                        return 0;
                    }
                    myMinute += t.ToString();
                }
                if (t == s)
                {
                    if (mySecond != "" && last != t)
                    {
                        return 0;
                    }
                    mySecond += t.ToString();
                }
                last = t;
                len++;
            }

            if (myHour.Length != 0 && myHour.Length != 2)
            {
                return 0;
            }

            if (myMinute.Length != 0 && myMinute.Length != 2)
            {
                return 0;
            }

            if (mySecond.Length != 0 && mySecond.Length != 2)
            {
                return 0;
            }
            if (item.hour.inputFormat.IndexOf(h) < 0 && item.hour.format.IndexOf(h) >= 0)
            {
                return 0;
            }
            if (item.hour.inputFormat.IndexOf(m) < 0 && item.hour.format.IndexOf(m) >= 0)
            {
                return 0;
            }
            if (item.hour.inputFormat.IndexOf(s) < 0 && item.hour.format.IndexOf(s) >= 0)
            {
                return 0;
            }
            return (ushort)len;
        }

        /// <summary>
        /// Splits a string of digits into hour, minute and second by item.hour.inputFormat. Fields
        /// missing from the format keep the clock value. For example, format "hhmm" with "0930"
        /// gives 9 and 30 with the clock second.
        /// </summary>
        public bool GetTimeInputData(string input, bool isNormalInput, out int hour, out int minute, out int second)
        {
            hour = System.DateTime.Now.Hour;
            minute = System.DateTime.Now.Minute;
            second = System.DateTime.Now.Second;
            try
            {
                char h = 'h';
                char m = 'm';
                char s = 's';
                string format = item.hour.inputFormat.ToLower();

                int tmpInt;
                if (!int.TryParse(input, out tmpInt))
                {
                    return false;
                }

                // As for dates, non-Input sources cut over-long input to the format length before
                // the exact-length test.
                if (!isNormalInput)
                {
                    if (input.Length > format.Length)
                    {
                        input = input.Substring(0, format.Length);
                    }
                }

                // Zero is exempt from the length test but is not returned early as on the date
                // side. "0" against "hhmm" then fails when Substring runs past the input, while
                // "0000" parses as 0:00.
                if (input.Length != format.Length && tmpInt != 0)
                {
                    return false;
                }
                if (tmpInt < 0)
                {
                    return false;
                }

                // The format is read at every second position, so this loop depends on the
                // two-letter runs that CheckTimeInputFormat enforces.
                for (int i = 0; i < format.Length; )
                {
                    char c = format[i];
                    if (c == h)
                    {
                        string tmp = input.Substring(0, 2);
                        hour = int.Parse(tmp);
                        // Each field is range-checked as it is read. An out-of-range value resets
                        // that field to the clock and returns false; fields read before it keep
                        // their parsed values.
                        if (hour < 0 || hour > 23)
                        {
                            hour = System.DateTime.Now.Hour;
                            return false;
                        }
                        input = input.Substring(2);
                    }
                    if (c == m)
                    {
                        string tmp = input.Substring(0, 2);
                        minute = int.Parse(tmp);
                        if (minute < 0 || minute > 59)
                        {
                            minute = System.DateTime.Now.Minute;
                            return false;
                        }
                        input = input.Substring(2);
                    }
                    if (c == s)
                    {
                        string tmp = input.Substring(0, 2);
                        second = int.Parse(tmp);
                        if (second < 0 || second > 59)
                        {
                            second = System.DateTime.Now.Second;
                            return false;
                        }
                        input = input.Substring(2);
                    }
                    i += 2;
                }

            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Creates a fresh item, whose constructor sets default settings, and overwrites them
        /// through CopyTo.
        /// </summary>
        public override LayoutItemBase Copy()
        {
            DateTimeItem ret = new DateTimeItem();
            CopyTo(ret);
            return ret;
        }

        /// <summary>
        /// コピーメソッド
        /// </summary>
        /// <param name="dt">コピー先</param>
        public void CopyTo(DateTimeItem dt)
        {
            // The base part is copied first, then item is replaced by its own Copy and relinked to
            // itemBase. The target's bitmap is dropped so that it is rebuilt on its next Paint.
            // printDateTime and isResizeAlignWidth are not copied.
            base.CopyTo(dt);

			dt.item = item.Copy();
            dt.itemBase = dt.item;
            if (dt.itemBmp != null)
            {
                dt.itemBmp.Dispose();
                dt.itemBmp = null;
            }
            dt.hoursAdjust = hoursAdjust;
            dt.fromMathHoursAdjust = fromMathHoursAdjust;
            dt.textColor = textColor;
            
            dt.year = year;
        }

        public override bool Equals(object obj)
        {
            // Base equality must hold first. Beyond that, only the two offsets, the red, green and
            // blue parts of textColor, and year are compared, so alpha does not matter.
            if (!base.Equals(obj))
            {
                return false;
            }
            DateTimeItem dt = obj as DateTimeItem;
            if (dt == null)
            {
                return false;
            }
            if (dt.hoursAdjust != hoursAdjust)
            {
                return false;
            }
            if (dt.fromMathHoursAdjust != fromMathHoursAdjust)
            {
                return false;
            }
            if (dt.textColor.R != textColor.R)
            {
                return false;
            }
            if (dt.textColor.G != textColor.G)
            {
                return false;
            }
            if (dt.textColor.B != textColor.B)
            {
                return false;
            }
            if (dt.year != year)
            {
                return false;
            }
            return true;
        }

        public override int GetHashCode()
        {

            // The hash comes from the base alone; the extra fields that Equals compares do not
            // change it.
            return base.GetHashCode();
        }

        /// <summary>
        /// Writes the base state and this item's fields into a temporary buffer, then writes the
        /// buffer's length followed by the buffer. UndoRead must read the same fields in the same
        /// order: hoursAdjust, fromMathHoursAdjust, year, then red, green, blue and one padding
        /// byte.
        /// </summary>
        public override void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer();
            base.UndoWrite(buffer, et);

            buffer.WriteInt(hoursAdjust);
            buffer.WriteInt(fromMathHoursAdjust);
            buffer.WriteInt(year);

            buffer.WriteByte(textColor.R);
            buffer.WriteByte(textColor.G);
            buffer.WriteByte(textColor.B);
            buffer.WriteByte(0);

            write.WriteInt((int)buffer.Length);
            write.WritePartnerBuffer(buffer);
            buffer.Dispose();
        }

        /// <summary>
        /// Reads the length prefix and a buffer made from the next leng bytes, then restores the
        /// fields in the order UndoWrite wrote them. The fourth colour byte is skipped, so the
        /// colour comes back fully opaque. The bitmap is dropped so that the next Paint redraws
        /// with the restored state.
        /// </summary>
        public override void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            int leng = read.ReadInt();
            PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer(read, leng, false);
            base.UndoRead(buffer, et);

            hoursAdjust = buffer.ReadInt();
            fromMathHoursAdjust = buffer.ReadInt();
            year = buffer.ReadInt();

            byte r = buffer.ReadByte();
            byte g = buffer.ReadByte();
            byte b = buffer.ReadByte();
            buffer.ReadByte();

            textColor = Color.FromArgb((int)r, (int)g, (int)b);
            if (itemBmp != null)
            {
                itemBmp.Dispose();
                itemBmp = null;
            }
            buffer.Dispose();
        }
        /// <summary>
        /// Computes the preview box while a handle is dragged to (xResize, yResize), without
        /// touching the font. The start size wModifiedTmp by hModifiedTmp is swapped for 90 and 270
        /// degree rotation. If any size bound fails, the method returns and the last accepted
        /// preview is kept.
        /// </summary>
        public override void Resize(int xResize, int yResize, ref int resizeTo, EncodeTransfer et)
        {
            int oriX, oriY;
            GetShowCoordinate(out oriX, out oriY);

            int tmpWidth = wModifiedTmp;
            int tmpHeight = hModifiedTmp;

            switch (item.printProperty.rotate)
            {
                case ItemRotate.Rotate90:
                    tmpHeight = wModifiedTmp;
                    tmpWidth = hModifiedTmp;
                    break;
                case ItemRotate.Rotate270:
                    tmpHeight = wModifiedTmp;
                    tmpWidth = hModifiedTmp;
                    break;
            }
            // Handle codes: 1 moves both origin edges, 2 both far edges, 3 the origin x and far y,
            // 4 the origin y and far x, 5 the origin x only, 6 the far x only, 8 the origin y only
            // and 7 the far y only. Moving an origin edge shrinks the size by the distance moved
            // and shifts the origin with it.
            switch (resizeTo)
            {
                case 1:
                    tmpWidth = tmpWidth - (xResize - oriX);
                    tmpHeight = tmpHeight - (yResize - oriY);
                    oriX = xResize;
                    oriY = yResize;
                    break;
                case 2:
                    tmpWidth = xResize - oriX;
                    tmpHeight = yResize - oriY;
                    break;
                case 3:
                    tmpWidth = tmpWidth - (xResize - oriX);
                    oriX = xResize;
                    tmpHeight = yResize - oriY;
                    break;
                case 4:
                    tmpHeight = tmpHeight - (yResize - oriY);
                    oriY = yResize;
                    tmpWidth = xResize - oriX;
                    break;
                case 5:
                    tmpWidth = tmpWidth - (xResize - oriX);
                    oriX = xResize;
                    break;
                case 6:
                    tmpWidth = xResize - oriX;
                    break;
                case 8:
                    tmpHeight = tmpHeight - (yResize - oriY);
                    oriY = yResize;
                    break;
                case 7:
                    tmpHeight = yResize - oriY;
                    break;
            }

            // The scale factor is the new width over the start width; for rotated items it is the
            // new on-screen height instead. For example, a width from 200 to 300 gives 1.5, so a
            // font width of 24 becomes 36.
            float percent = (float)tmpWidth / wModifiedTmp;
            int tmpWidth1 = tmpWidth;
            switch (item.printProperty.rotate)
            {
                case ItemRotate.Rotate0:
                case ItemRotate.Rotate180:
                    break;
                case ItemRotate.Rotate90:
                case ItemRotate.Rotate270:
                    percent = (float)tmpHeight / wModifiedTmp;
                    tmpWidth1 = tmpHeight;
                    break;
            }
            int newLen = Convert.ToInt32(percent * myFont.width);
            int newHei = (item.printProperty.rotate == ItemRotate.Rotate90 || item.printProperty.rotate == ItemRotate.Rotate270) ? tmpWidth : tmpHeight;
            int newInterval = Convert.ToInt32(percent * myFont.interval);
            // Normal resizing accepts a glyph height and width of 16..900 and an interval that
            // fits a signed byte, -128..127. Width-align mode checks only that the width is
            // between 16 and text_TextBoxWidthMax.
            if (!isResizeAlignWidth)
            {
                if (newHei < 16 || newHei > 900)
                {
                    return;
                }
                if (newLen < 16 || newLen > 900)
                {
                    return;
                }
                if (newInterval < sbyte.MinValue || newInterval > sbyte.MaxValue)
                {
                    return;
                }
            }
            else
            {
                if (tmpWidth1 < 16 || tmpWidth1 > neoXConst.text_TextBoxWidthMax)
                {
                    return;
                }
            }
            int x, y;
            // The accepted preview is stored in display orientation, so width and height are
            // swapped back for 90 and 270 degrees.
            if (item.printProperty.rotate == ItemRotate.Rotate0 || item.printProperty.rotate == ItemRotate.Rotate180)
            {
                SetShowCoordinate(oriX, oriY, out x, out y, tmpWidth, tmpHeight);
                xModify = x;
                yModify = y;
                widthModify = tmpWidth;
                heightModify = tmpHeight;
            }
            else
            {
                SetShowCoordinate(oriX, oriY, out x, out y, tmpHeight, tmpWidth);
                xModify = x;
                yModify = y;
                widthModify = tmpHeight;
                heightModify = tmpWidth;
            }
        }
        /// <summary>
        /// Commits the previewed size. The item width becomes widthModify, and unless in
        /// width-align mode the font width and interval are scaled by widthModify over wModifiedTmp
        /// and the font height is clamped to 16..900. The item is then remeasured and rebuilt
        /// before the base class finishes the resize.
        /// </summary>
        public override void EndResize(EncodeTransfer et)
        {
            int oriX, oriY;
            GetShowCoordinate(out oriX, out oriY);

            int tmpWidth = wModifiedTmp;
            int tmpHeight = hModifiedTmp;

            switch (itemBase.printProperty.rotate)
            {
                case ItemRotate.Rotate90:
                    tmpHeight = wModifiedTmp;
                    tmpWidth = hModifiedTmp;
                    break;
                case ItemRotate.Rotate270:
                    tmpHeight = wModifiedTmp;
                    tmpWidth = hModifiedTmp;
                    break;
            }

            float percent = (float)widthModify / wModifiedTmp;
            int newLen = widthModify;
            int newWidth = Convert.ToInt32(percent * myFont.width);
            int newHei = heightModify;
            int newInterval = Convert.ToInt32(percent * myFont.interval);

            width = (short)newLen;
            if (!isResizeAlignWidth)
            {
                myFont.width = (short)newWidth;
                myFont.interval = (sbyte)newInterval;

                // The height is clamped rather than rejected, so 1000 becomes 900 and 10 becomes
                // 16.
                if (newHei >= 16 && newHei <= 900)
                {
                    myFont.height = (short)newHei;
                }
                else if (newHei > 900)
                {
                    myFont.height = 900;
                }
                else
                {
                    myFont.height = 16;
                }
            }
            // After SetModified(false) the align flag is cleared, then the item is remeasured and
            // rebuilt before base.EndResize runs.
            SetModified(false);

            isResizeAlignWidth = false;

            MakeSize(et);
            Make(et);
            base.EndResize(et);
        }
        /// <summary>
        /// 固定長文字列を取得する
        /// </summary>
        /// <returns>固定長文字列</returns>
        public string GetFixLengthData(EncodeTransfer et)
        {
            // Picks the date or time variant by timeType from the raw inputData. Any other time
            // type gives an empty string.
            string data = "";
            switch (item.timeType)
            {
                case TimeType.Date:
                    data = MakeDateFixLenData(inputData, et);
                    break;
                case TimeType.Hour:
                    data = MakeTimeFixLenData(inputData, et);
                    break;
            }
            return data;
        }

        /// <summary>
        /// Date text with no delimiters, era year, weekday or full-width conversion, so every field
        /// has a fixed width. Unlike MakeDateItem, the Fix branches do not add hoursAdjust, a
        /// literal with fewer than three parts returns "", and the None source gives today without
        /// hoursAdjust.
        /// </summary>
        private string MakeDateFixLenData(string data, EncodeTransfer et)
        {
            //今日
            DateTime now = DateTime.Now;
            int yearIn = now.Year;
            int monthIn = now.Month;
            int dayIn = now.Day;

            if (data == "")
            {
                now = now.AddHours(hoursAdjust);
                yearIn = now.Year;
                monthIn = now.Month;
                dayIn = now.Day;
            }
            else
            {
                if (IsDataSource(DataSource.Fix))
                {
                    int daysAdjust;
                    if (int.TryParse(data, out daysAdjust))
                    {
                        switch (item.date.adjustUnit)
                        {
                            case AdjustUnit.Year:
                                now = now.AddYears(daysAdjust);
                                break;
                            case AdjustUnit.Month:
                                now = now.AddMonths(daysAdjust);
                                break;
                            case AdjustUnit.Day:
                                if (item.date.isAdjustTodayWhenOneDay)
                                {
                                    if (daysAdjust > 0)
                                    {
                                        daysAdjust--;
                                    }
                                }
                                now = now.AddDays(daysAdjust);
                                break;
                        }
                        yearIn = now.Year;
                        monthIn = now.Month;
                        dayIn = now.Day;
                    }
                    else
                    {
                        string[] ss = data.Split('.');

                        if (ss.Length < 3)
                        {
                            return "";
                        }
                        if (!int.TryParse(ss[0], out yearIn))
                        {
                            yearIn = now.Year;
                        }

                        if (!int.TryParse(ss[1], out monthIn))
                        {
                            monthIn = now.Month;
                        }
                        else
                        {
                            try
                            {
                                DateTime tmp = new DateTime(now.Year, monthIn, 1);
                            }
                            catch
                            {
                                monthIn = now.Month;
                            }
                        }

                        if (!int.TryParse(ss[2], out dayIn))
                        {
                            dayIn = now.Day;
                        }
                        else
                        {
                            try
                            {
                                if (yearIn < 0)
                                {
                                    DateTime tmp = new DateTime(now.Year, monthIn, dayIn);
                                }
                                else
                                {
                                    DateTime tmp = new DateTime(yearIn, monthIn, dayIn);
                                }

                            }
                            catch
                            {
                                dayIn = now.Day;
                            }
                        }

                    }
                }
                else if (!IsDataSource(DataSource.None))
                {
                    if (item.isInputDateTimeData)
                    {
                        data = et.SubString(data, CheckDateInputFormat());
                        if (GetDateInputData(data, IsDataSource(DataSource.Input), out yearIn, out monthIn, out dayIn))
                        {
                        }
                        else
                        {
                            yearIn = System.DateTime.Now.Year;
                            monthIn = System.DateTime.Now.Month;
                            dayIn = System.DateTime.Now.Day;
                        }
                        // The input-data date is built at midnight; hoursAdjust below can still
                        // move it to another day.
                        now = new DateTime(yearIn, monthIn, dayIn);
                    }
                    else
                    {
                        string dayAdjust = et.SubString(data, item.adjustLength);
                        int adjust;
                        if (int.TryParse(dayAdjust, out adjust))
                        {
                            switch (item.date.adjustUnit)
                            {
                                case AdjustUnit.Year:
                                    now = now.AddYears(adjust);
                                    break;
                                case AdjustUnit.Month:
                                    now = now.AddMonths(adjust);
                                    break;
                                case AdjustUnit.Day:
                                    if (item.date.isAdjustTodayWhenOneDay)
                                    {
                                        if (adjust > 0)
                                        {
                                            adjust--;
                                        }
                                    }
                                    now = now.AddDays(adjust);
                                    break;
                            }
                        }
                    }
                    now = now.AddHours(hoursAdjust);
                    yearIn = now.Year;
                    monthIn = now.Month;
                    dayIn = now.Day;
                }
            }

            printDateTime = new DateTime(yearIn, monthIn, dayIn);

            // A negative year prints as 0, the same as in MakeDateItem.
            if (yearIn < 0)
            {
                yearIn = 0;
            }

            string str = "";

            //delimmiter
            string[] delimitor = new string[3];
            delimitor[0] = "";
            delimitor[1] = "";
            delimitor[2] = "";

            string yearInStr = yearIn.ToString();

            string[] strArr = item.date.format.Split('.');

            for (int i = 0; i < strArr.Length; i++)
            {
                // Trimming removes the padding spaces and a single letter is doubled, so "m" and "
                // m" both become "mm". Each part therefore prints two zero-padded digits. For
                // example, "yyyy.m.d" gives "20240307".
                string s = strArr[i].Trim();
                if (s.Length == 1)
                {
                    s += s;
                }
                strArr[i] = s;
            }


            for (int i = 0; i < strArr.Length; i++)
            {
                switch (strArr[i].Length)
                {
                    case 0:
                        break;
                    case 1:
                    case 2:
                        if (strArr[i][0] != ' ' && strArr[i][1] != ' ')
                        {
                            switch (strArr[i][0])
                            {
                                case 'y':
                                    if (yearInStr.Length > 2)
                                    {
                                        str += yearInStr.Substring(yearInStr.Length - 2, 2) + delimitor[0];
                                    }
                                    else
                                    {
                                        str += yearInStr + delimitor[0];
                                    }
                                    break;
                                case 'm':
                                    str += (monthIn.ToString().Length < 2 ? "0" + monthIn.ToString() : monthIn.ToString()) + delimitor[1];
                                    break;
                                case 'd':
                                    str += (dayIn.ToString().Length < 2 ? "0" + dayIn.ToString() : dayIn.ToString()) + delimitor[2];
                                    break;
                            }
                        }
                        else if (strArr[i][0] == ' ' && strArr[i][1] != ' ')
                        {
                            switch (strArr[i][1])
                            {
                                case 'y':
                                    if (yearInStr.Length > 2)
                                    {
                                        str += yearInStr.Substring(yearInStr.Length - 2, 2) + delimitor[0];
                                    }
                                    else
                                    {
                                        str += yearInStr + delimitor[0];
                                    }
                                    break;
                                case 'm':
                                    str += (monthIn.ToString().Length < 2 ? " " + monthIn.ToString() : monthIn.ToString()) + delimitor[1];
                                    break;
                                case 'd':
                                    str += (dayIn.ToString().Length < 2 ? " " + dayIn.ToString() : dayIn.ToString()) + delimitor[2];
                                    break;
                            }
                        }
                        else if (strArr[i][0] != ' ' && strArr[i][1] == ' ')
                        {
                            switch (strArr[i][0])
                            {
                                case 'y':
                                    if (yearInStr.Length > 2)
                                    {
                                        str += yearInStr.Substring(yearInStr.Length - 2, 2) + delimitor[0];
                                    }
                                    else
                                    {
                                        str += yearInStr + delimitor[0];
                                    }
                                    break;
                                case 'm':
                                    str += (monthIn.ToString().Length < 2 ? monthIn.ToString() + " " : monthIn.ToString()) + delimitor[1];
                                    break;
                                case 'd':
                                    str += (dayIn.ToString().Length < 2 ? dayIn.ToString() + " " : dayIn.ToString()) + delimitor[2];
                                    break;
                            }
                        }
                        break;
                    // Three- and four-letter year pieces both print the whole year string, unlike
                    // MakeDateItem, which drops the first digit for three letters.
                    case 3:
                    case 4:
                        str += yearInStr + delimitor[0];
                        break;
                }
            }

            data = str;
            return data;
        }

        /// <summary>
        /// Time text with no delimiters or 12-hour labels. Every part is trimmed and doubled, so
        /// each field prints two zero-padded digits: "h:mm" at 9:05 gives "0905". The Math source
        /// has no branch of its own and goes through the general input or adjust branch below.
        /// </summary>
        private string MakeTimeFixLenData(string data, EncodeTransfer et)
        {
            DateTime now = DateTime.Now;
            DateTime time = now;
            int hour = time.Hour;
            int min = time.Minute;
            int sec = time.Second;

            if (IsDataSource(DataSource.Fix))
            {
                int minute;
                if (int.TryParse(data, out minute))
                {
                    if (item.hour.adjustUnit == TimeAdjustUnit.Hour)
                    {
                        time = now.AddHours(minute);
                        hour = time.Hour;
                        hoursAdjust = minute;
                    }
                    else
                    {
                        time = now.AddMinutes(minute);
                        hour = time.Hour;
                        min = time.Minute;
                        if (hour >= now.Hour)
                        {
                            hoursAdjust = hour - now.Hour;
                        }
                        else
                        {
                            hoursAdjust = hour - now.Hour + 24;
                        }
                    }
                }
                else
                {
                    // This path reads "h:m:s" with three parts. Each part falls back to the
                    // clock when it does not parse, and fewer parts use the clock for all.
                    string[] ss = data.Split(':');
                    if (ss.Length < 3)
                    {
                        // The three empty slots are null, and int.TryParse returns false for null,
                        // so every field falls back to the clock.
                        ss = new string[3];
                    }
                    
                    //hour
                    int thour;
                    if (!int.TryParse(ss[0], out thour))
                    {
                        hour = now.Hour;
                    }
                    else
                    {
                        try
                        {
                            DateTime tin = new DateTime(now.Year, now.Month, now.Day, thour, now.Minute, now.Second);
                            hour = thour;
                        }
                        catch
                        {
                            hour = now.Hour;
                        }
                    }

                    //minute
                    int tmin;
                    if (!int.TryParse(ss[1], out tmin))
                    {
                        min = now.Minute;
                    }
                    else
                    {
                        try
                        {
                            DateTime tin = new DateTime(now.Year, now.Month, now.Day, hour, tmin, now.Second);
                            min = tmin;
                        }
                        catch
                        {
                            min = now.Minute;
                        }
                    }


                    //sec
                    int tsec;
                    if (!int.TryParse(ss[2], out tsec))
                    {
                        sec = now.Second;
                    }
                    else
                    {
                        try
                        {
                            DateTime tin = new DateTime(now.Year, now.Month, now.Day, hour, now.Minute, tsec);
                            sec = tsec;
                        }
                        catch
                        {
                            sec = now.Second;
                        }
                    }
                }
            }
            else if (!IsDataSource(DataSource.None))
            {
                if (item.isInputDateTimeData)
                {
                    data = et.SubString(data, CheckTimeInputFormat());
                    if (GetTimeInputData(data, IsDataSource(DataSource.Input), out hour, out min, out sec))
                    {
                    }
                    else
                    {
                        hour = System.DateTime.Now.Hour;
                        min = System.DateTime.Now.Minute;
                        sec = System.DateTime.Now.Second;
                    }
                    hoursAdjust = 0;
                }
                else
                {
                    string hourAdjust = et.SubString(data, item.adjustLength);
                    int adjust;
                    if (int.TryParse(hourAdjust, out adjust))
                    {
                        if (item.hour.adjustUnit == TimeAdjustUnit.Hour)
                        {
                            time = now.AddHours(adjust);
                            hour = time.Hour;
                            hoursAdjust = adjust;
                        }
                        else
                        {
                            time = now.AddMinutes(adjust);
                            hour = time.Hour;
                            min = time.Minute;
                            if (hour >= now.Hour)
                            {
                                hoursAdjust = hour - now.Hour;
                            }
                            else
                            {
                                hoursAdjust = hour - now.Hour + 24;
                            }
                        }
                    }
                }
            }

            // The time is stored in 24-hour form, because this variant never converts to 12-hour.
            printDateTime = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day,
                hour, min, sec);

            //delimmiter
            string[] delimitor = new string[3];
            delimitor[0] = "";
            delimitor[1] = "";
            delimitor[2] = "";
            string[] strArr = item.hour.format.Split(':');
            for (int i = 0; i < strArr.Length; i++)
            {
                string s = strArr[i].Trim();
                if (s.Length == 1)
                {
                    s += s;
                }
                strArr[i] = s;
            }
            string str = "";
            for (int i = 0; i < strArr.Length; i++)
            {
                switch (strArr[i].Length)
                {
                    case 0:
                        break;
                    case 1:
                    case 2:
                        if (strArr[i][0] != ' ' && strArr[i][1] != ' ')
                        {
                            switch (strArr[i][0])
                            {
                                case 'h':
                                    str += (hour.ToString().Length < 2 ? "0" + hour.ToString() : hour.ToString()) + delimitor[0];
                                    break;
                                case 'm':
                                    str += (min.ToString().Length < 2 ? "0" + min.ToString() : min.ToString()) + delimitor[1];
                                    break;
                                case 's':
                                    //只有h m s
                                    str += (sec.ToString().Length < 2 ? "0" + sec.ToString() : sec.ToString()) + delimitor[2];
                                    break;
                            }
                        }
                        else if (strArr[i][0] == ' ' && strArr[i][1] != ' ')
                        {
                            switch (strArr[i][1])
                            {
                                case 'h':
                                    str += (hour.ToString().Length < 2 ? " " + hour.ToString() : hour.ToString()) + delimitor[0];
                                    break;
                                case 'm':
                                    str += (min.ToString().Length < 2 ? " " + min.ToString() : min.ToString()) + delimitor[1];
                                    break;
                                case 's':
                                    //只有h m s
                                    str += (sec.ToString().Length < 2 ? " " + sec.ToString() : sec.ToString()) + delimitor[2];
                                    break;
                            }
                        }
                        else if (strArr[i][0] != ' ' && strArr[i][1] == ' ')
                        {
                            switch (strArr[i][0])
                            {
                                case 'h':
                                    str += (hour.ToString().Length < 2 ? hour.ToString() + " " : hour.ToString()) + delimitor[0];
                                    break;
                                case 'm':
                                    str += (min.ToString().Length < 2 ? min.ToString() + " " : min.ToString()) + delimitor[1];
                                    break;
                                case 's':
                                    //只有h m s
                                    str += (sec.ToString().Length < 2 ? sec.ToString() + " " : sec.ToString()) + delimitor[2];
                                    break;
                            }
                        }
                        break;
                }
            }

            data = str;
            return data;
        }

        /// <summary>
        /// Validates data before it is accepted, returning an error message in ret. Empty data is
        /// always accepted. In input-data mode it must parse by the input format and, for dates,
        /// have a year of at most 2099 and not before jpnFirstYear when era years are used and an
        /// owner is set. Otherwise it must be an integer within the allowed range.
        /// </summary>
        public override bool CheckData(string data, out string ret, EncodeTransfer et)
        {
            ret = "";
            if (data == "")
            {
                return true;
            }
            if (item.isInputDateTimeData)
            {
                if (item.timeType == TimeType.Date)
                {
                    int tmpY, tmpM, tmpD;
                    if (!GetDateInputData(data, IsDataSource(DataSource.Input), out tmpY, out tmpM, out tmpD) || tmpY > 2099)
                    {
                        ret = MessageRes.CheckItemDataFormatError;
                        return false;
                    }
                    if (item.date.isUseJpnCalender)
                    {
                        if (owner != null)
                        {
                            if (tmpY < owner.owner.owner.owner.commData.jpnFirstYear)
                            {
                                ret = MessageRes.CheckItemDataFormatError;
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    int tmpHH, tmpMM, tmpSS;
                    if (!GetTimeInputData(data, IsDataSource(DataSource.Input), out tmpHH, out tmpMM, out tmpSS))
                    {
                        ret = MessageRes.CheckItemDataFormatError;
                        return false;
                    }
                }
            }
            else
            {
                int tmpInt;
                if (!int.TryParse(data, out tmpInt))
                {
                    ret = string.Format(MessageRes.CheckItemDataNumberRangError, 0, Math.Pow(10, item.dataLen) - 1);
                    return false;
                }
                // Non-Input sources accept 0..999. The Input source accepts 0 to 10^dataLen - 1,
                // so a dataLen of 2 gives 0..99.
                if (!IsDataSource(DataSource.Input))
                {
                    if (tmpInt < 0 || tmpInt > 999)
                    {
                        ret = string.Format(MessageRes.CheckItemDataNumberRangError, 0, Math.Pow(10, item.dataLen) - 1);
                        return false;
                    }

                }
                else
                {
                    if (tmpInt < 0 || tmpInt > Math.Pow(10, item.dataLen) - 1)
                    {
                        ret = string.Format(MessageRes.CheckItemDataNumberRangError, 0, Math.Pow(10, item.dataLen) - 1);
                        return false;
                    }
                }

            }
            return true;
        }
        /// <summary>
        /// Counts how many days the current hour plus hoursAdjust runs past. 20 + 6 = 26 gives 1,
        /// while 5 - 8 = -3 gives 0, because integer division truncates toward zero.
        /// </summary>
        public int GetAdjustHourDays()
        {
            DateTime now = DateTime.Now;
            int hour = now.Hour;
            hour += hoursAdjust;
            return hour / 24;
        }

        /// <summary>
        /// Only applies when the date offset unit is months; otherwise it returns 0. It returns the
        /// TotalDays of the gap between now and now shifted by the given months, cast to int.
        /// </summary>
        public int GetAdjustMonthDays(int months)
        {
            if (item.date.adjustUnit != AdjustUnit.Month)
            {
                return 0;
            }
            DateTime now = DateTime.Now;
            now = now.AddMonths(months);
            TimeSpan span = now - DateTime.Now;
            return (int)span.TotalDays;
        }

        /// <summary>
        /// Returns the length of one of three texts, depending on the mode: the fixed-length text,
        /// the printed text with the Gregorian year, or the raw source. For the raw source the
        /// input-format length is used, or adjustLength when isAdjust is set, and 0 when neither
        /// mode is on.
        /// </summary>
        public override int GetChildPrintLen(bool isGetPrintData,
            TimeCompositeMode m, EncodeTransfer et)
        {
            int result = 0;
            switch (m)
            {
                case TimeCompositeMode.FixLength:
                    result = (ushort)et.GetLength(GetFixLengthData(et));
                    break;
                case TimeCompositeMode.PrintData:
                    result = (ushort)et.GetLength(MakeItemString(et, false));
                    break;
                case TimeCompositeMode.SourceData:
                    if (item.isInputDateTimeData)
                    {
                        result = this.GetInputDataLen();
                    }
                    if (item.isAdjust)
                    {
                        result = item.adjustLength;
                    }
                    break;
            }
            return result;
        }
        /// <summary>
        /// Expected length of the digit input for the current item type; 0 means the input format
        /// is invalid.
        /// </summary>
        public int GetInputDataLen()
        {
            if (item.timeType == TimeType.Date)
            {
                return CheckDateInputFormat();
            }
            else
            {
                return CheckTimeInputFormat();
            }
        }
        
        /// <summary>
        /// True only for a real calendar date whose year is at most 2099. An impossible date throws
        /// in the constructor before the year test is reached.
        /// </summary>
        public bool CheckDate(int year, int month, int day)
        {
            try
            {
                DateTime tmp = new DateTime(year, month, day);
                if (year > 2099)
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        public bool CheckTime(int hour, int minute, int second)
        {
            try
            {
                // The fixed date only serves to run the constructor's range checks: hour 0..23,
                // minute and second 0..59.
                DateTime tmp = new DateTime(2009, 10, 10, hour, minute, second);
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Gregorian leap-year rule: 2000 and 2024 are leap years, 1900 is not.
        /// </summary>
        static public bool IsLeapYear(int year)
        {
            if (year % 400 == 0)
            {
                return true;
            }
            else if (year % 100 != 0 && year % 4 == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when the display format names year, month and day, checked without regard to case.
        /// The overload below applies the same test to a given string.
        /// </summary>
        public bool CheckFormatYMD()
        {
            if (item.date.format.ToLower().Contains("y")
                && item.date.format.ToLower().Contains("m")
                && item.date.format.ToLower().Contains("d"))
            {
                return true;
            }
            return false;
        }
        public bool CheckFormatYMD(string format)
        {
            if (format.ToLower().Contains("y")
                && format.ToLower().Contains("m")
                && format.ToLower().Contains("d"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same test as IsPaintAdjust(string), but on the raw inputData rather than on the
        /// default-text fallback. Paint uses this one, so an item that shows only its default text
        /// while flagged no-print gets a bitmap from Make but is not drawn.
        /// </summary>
        public bool IsPaintAdjust()
        {
            if ((item.isAdjust || item.isInputDateTimeData) && item.isNoPrintDateTimeWithoutAdjustData
                && inputData == "")
            {
                return false;
            }
            return true;
        }

        public override CreateFontType GetItemCreateFontType()
        {
 	        // Marks this item for the date-time font creation path.
 	        return CreateFontType.DateTime;
        }
        
        public override void ClearVoice()
        {
            // Besides clearing the base voice settings, this turns off voice input on the item.
            base.ClearVoice();
            item.voiceInput = VoiceInput.DontExecute;
        }
	}

	#endregion
}

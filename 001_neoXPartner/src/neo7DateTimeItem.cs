/*
 * Describes a date or time field on a layout as the shared item header, a few flags, a font and
 * either a date or an hour format block. timeType decides which format block goes on the wire and
 * which one Equals compares. The date and hour objects are both kept in memory, so switching
 * timeType does not lose the other block's settings. adjustLength is compared and copied but is
 * never written or read, so it exists only in memory.
 */
using System;
using System.Collections.Generic;

namespace neoXPartner
{
    /// <summary>
    /// 日期时间数据项
    /// </summary>
    public class neo7DateTimeItem : neo7ItemBase
    {
        public TimeType timeType;
        public bool isAdjust;
        public bool isNumberFull;//前补0 ...
        public neo7ItemFont myFont = new neo7ItemFont();
        public neo7ItemDate date = new neo7ItemDate();
        public neo7ItemHour hour = new neo7ItemHour();
        public bool isInputDateTimeData = false;
        public bool isNoPrintDateTimeWithoutAdjustData = false;

        //打印调整数据后的长度，即，发票上实际输出内容的长度
        public int adjustLength = 0;

        /// <summary>
        /// The layout is: header, a timeType byte, three bools, font, one format block,
        /// isInputDateTimeData, then 27 tail bytes. The bools are written as isAdjust,
        /// isNumberFull, then isNoPrintDateTimeWithoutAdjustData, which is not their declaration
        /// order. Read must follow this exact sequence.
        /// </summary>
        public override void Write(PartnerBuffer buffer, EncodeTransfer et)
        {
            base.Write(buffer, et);
            buffer.WriteByte((byte)timeType);
            buffer.WriteBool(isAdjust);
            buffer.WriteBool(isNumberFull);
            buffer.WriteBool(isNoPrintDateTimeWithoutAdjustData);
            myFont.Write(buffer);
            // Only one format block is emitted. For example, with timeType Date the hour settings
            // are not in the stream at all.
            if (timeType == TimeType.Date)
            {
                date.Write(buffer);
            }
            else
            {
                hour.Write(buffer);
            }
            buffer.WriteBool(isInputDateTimeData);
            buffer.WriteReverse(27);
        }

        /// <summary>
        /// Read picks the format block by timeType, which was just read from the stream. A timeType
        /// that is neither Date nor Hour reads no block, so isInputDateTimeData is taken from the
        /// byte right after the font.
        /// </summary>
        public override void Read(PartnerBuffer buffer, EncodeTransfer et)
        {
            base.Read(buffer, et);
            timeType = (TimeType)buffer.ReadByte();
            isAdjust = buffer.ReadBool();
            isNumberFull = buffer.ReadBool();
            isNoPrintDateTimeWithoutAdjustData = buffer.ReadBool();
            myFont.Read(buffer);
            switch (timeType)
            {
                case TimeType.Date:
                    date.Read(buffer);
                    break;

                case TimeType.Hour:
                    hour.Read(buffer);
                    break;
            }
            isInputDateTimeData = buffer.ReadBool();
            buffer.ReadByteArray(27);
        }

        /// <summary>
        /// Only the active format block is compared. Two Date items that differ only in their hour
        /// settings count as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!base.Equals(obj)) return false;
            neo7DateTimeItem item = obj as neo7DateTimeItem;
            if (item == null) return false;

            if (item.timeType != timeType) return false;
            if (item.isAdjust != isAdjust) return false;
            if (item.isNumberFull != isNumberFull) return false;
            if (item.isNoPrintDateTimeWithoutAdjustData != this.isNoPrintDateTimeWithoutAdjustData) return false;
            if (item.isInputDateTimeData != this.isInputDateTimeData) return false;

            if (!item.myFont.Equals(myFont)) return false;
            switch (timeType)
            {
                case TimeType.Date:
                    if (!date.Equals(item.date)) return false;
                    break;

                case TimeType.Hour:
                    if (!hour.Equals(item.hour)) return false;
                    break;
            }
            // adjustLength takes part in equality even though it is not serialized. Two items read
            // from identical bytes can therefore still differ here if one has had this value set.
            if (item.adjustLength != this.adjustLength) return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Both format blocks are deep-copied whatever timeType is, so the copy keeps the inactive
        /// settings as well.
        /// </summary>
        public void CopyTo(neo7DateTimeItem time)
        {
            base.CopyTo(time);
            time.timeType = timeType;
            time.isAdjust = isAdjust;
            time.isNumberFull = isNumberFull;
            time.isNoPrintDateTimeWithoutAdjustData = isNoPrintDateTimeWithoutAdjustData;
            time.isInputDateTimeData = isInputDateTimeData;
            time.myFont = myFont.Copy();
            time.date = date.Copy();
            time.hour = hour.Copy();
            time.adjustLength = adjustLength;
        }

        public override neo7ItemBase Copy()
        {
            neo7DateTimeItem re = new neo7DateTimeItem();
            this.CopyTo(re);
            return re;
        }

    }
}

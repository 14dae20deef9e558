/*
 * Describes a preset date/time item and converts it between the binary record, the neo7 item type
 * and deep copies. Write and Read handle the common item fields through neoXItemBase first. A
 * 256-size block follows with the time type, adjustment flags, font, both date and hour settings,
 * then the input flag, composite mode, adjust length and voice number, in a fixed order both sides
 * must share. Equality looks only at the date or hour settings that the time type selects.
 */
namespace neoXPartner
{
    /// <summary>
    /// 预置日时条目
    /// </summary>
    public class neoXDateTimeItem : neoXItemBase
    {
        /// <summary>
        /// 预置日时类型
        /// </summary>
        public TimeType timeType;
        /// <summary>
        /// 采用修正时间功能
        /// </summary>
        public bool isAdjust;
        /// <summary>
        /// 数值显示 TRUE:连续式 FALSE:独立口式
        /// </summary>
        public bool isNumberFull;//From NeoTime7 for numberdisplay
        /// <summary>
        /// 当设置修正时无数据不打印
        /// </summary>
        public bool isNoPrintDateTimeWithoutAdjustData = false;
        /// <summary>
        /// 字体配置
        /// </summary>
        public neoXItemFont myFont = new neoXItemFont();
        /// <summary>
        /// 日期配置
        /// </summary>
        public neoXItemDate date = new neoXItemDate();
        /// <summary>
        /// 时间配置（时分秒）
        /// </summary>
        public neoXItemHour hour = new neoXItemHour();
        /// <summary>
        /// 当设置修正时无数时 是否还输入条目数据
        /// 此时 commmon项的isForceInputData 应为false 注意
        /// V1090201新增
        /// 目前neo1000 neo800未使用
        /// </summary>
        public bool isInputDateTimeData = false;
        /// <summary>
        /// 合成模式0固定长度 1可变长度 默认为0
        /// V100日新增
        /// </summary>
        public TimeCompositeMode compositeMode = TimeCompositeMode.FixLength;
        /// <summary>
        /// 固定长度 离散日期添加80 连续日期添加84 
        /// 根据此参数添加修正小时的偏移数值，在入力区段同决定
        /// V100日新增
        /// </summary>
        public int adjustLength = 0;
        /// <summary>
        /// 强制提问前保存的录音编号
        /// V109时新增
        /// </summary>
        public short voiceInput = 0;//0 表示未设置

        /// <summary>
        /// Only the item type is set; the font, date and hour objects come from field initializers,
        /// and timeType starts at default(TimeType).
        /// </summary>
        public neoXDateTimeItem()
        {
            type = ItemType.Time;
        }

        /// <summary>
        /// Value fields are assigned and the font, date and hour settings are copied with their own
        /// Copy, so nothing mutable is shared.
        /// </summary>
        public void CopyTo(neoXDateTimeItem time)
        {
            base.CopyTo(time);
            time.timeType = this.timeType;
            time.isAdjust = this.isAdjust;
            time.isNumberFull = this.isNumberFull;
            time.isNoPrintDateTimeWithoutAdjustData = this.isNoPrintDateTimeWithoutAdjustData;
            time.isInputDateTimeData = this.isInputDateTimeData;
            time.myFont = this.myFont.Copy();
            time.date = this.date.Copy();
            time.hour = this.hour.Copy();
            time.compositeMode = this.compositeMode;
            time.adjustLength = this.adjustLength;
            time.voiceInput = this.voiceInput;
        }

        public neoXDateTimeItem Copy()
        {
            neoXDateTimeItem r = new neoXDateTimeItem();
            this.CopyTo(r);
            return r;
        }

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj)) return false;
            neoXDateTimeItem time = obj as neoXDateTimeItem;
            if (time == null) return false;
            if (time.timeType != timeType) return false;
            if (time.isAdjust != isAdjust) return false;
            if (time.isNumberFull != isNumberFull) return false;
            if (time.isNoPrintDateTimeWithoutAdjustData != isNoPrintDateTimeWithoutAdjustData) return false;
            if (time.isInputDateTimeData != isInputDateTimeData) return false;
            if (!time.myFont.Equals(this.myFont)) return false;
            // Date settings count only for Date items and hour settings only for Hour items; for
            // any other time type neither is compared, so two such items can be equal with
            // different date and hour settings.
            switch (timeType)
            {
                case TimeType.Date:
                    if (!this.date.Equals(time.date)) return false;
                    break;
                case TimeType.Hour:
                    if (!this.hour.Equals(time.hour)) return false;
                    break;
            }
            if (time.compositeMode != compositeMode) return false;
            if (time.adjustLength != adjustLength) return false;
            if (time.voiceInput != voiceInput) return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return base.ToString();
        }

        public override void Write(PartnerBuffer write, EncodeTransfer et)
        {
            base.Write(write, et);
            PartnerBuffer t = PartnerBuffer.MakeAPartnerBuffer(256);
            // The time type is narrowed to one byte and written with the three flags before the
            // nested settings.
            t.WriteByte((byte)this.timeType);
            t.WriteBool(this.isAdjust);
            t.WriteBool(this.isNumberFull);
            t.WriteBool(this.isNoPrintDateTimeWithoutAdjustData);

            myFont.Write(t);
            // Date and hour settings are both written whatever the time type, so the record layout
            // is the same for every type.
            date.Write(t);
            hour.Write(t);

            // The remaining fields follow in the order Read expects: a bool, composite mode as one
            // byte, adjustLength as an int, then voiceInput as a short.
            t.WriteBool(this.isInputDateTimeData);
            t.WriteByte((byte)compositeMode);
            t.WriteInt(adjustLength);

            t.WriteShort(this.voiceInput);

            write.WritePartnerBuffer(t);
            t.Dispose();
        }

        public override void Read(PartnerBuffer read, EncodeTransfer et)
        {
            base.Read(read, et);
            // Reads the 256-size block field by field in Write's order; enum values are read back
            // from single bytes.
            PartnerBuffer t = PartnerBuffer.MakeAPartnerBuffer(read, 256, false);

            this.timeType = (TimeType)t.ReadByte();
            this.isAdjust = t.ReadBool();
            this.isNumberFull = t.ReadBool();
            this.isNoPrintDateTimeWithoutAdjustData = t.ReadBool();

            myFont.Read(t);
            date.Read(t);
            hour.Read(t);

            this.isInputDateTimeData = t.ReadBool();
            compositeMode = (TimeCompositeMode)t.ReadByte();
            adjustLength = t.ReadInt();

            this.voiceInput = t.ReadShort();

            t.Dispose();
        }

        /// <summary>
        /// Copies base fields, flags, adjustLength and the nested settings from the neo7 item;
        /// compositeMode and voiceInput are not touched and keep their current values.
        /// </summary>
        public void FromNeo7Item(neo7DateTimeItem time)
        {
            base.FromNeo7Item(time);
            this.timeType = time.timeType;
            this.isAdjust = time.isAdjust;
            this.isNumberFull = time.isNumberFull;
            isNoPrintDateTimeWithoutAdjustData = time.isNoPrintDateTimeWithoutAdjustData;
            this.isInputDateTimeData = time.isInputDateTimeData;
            myFont.FromNeo7ItemFont(time.myFont);
            date.FromNeo7ItemDate(time.date);
            hour.FromNeo7ItemHour(time.hour);
            adjustLength = time.adjustLength;
        }

        /// <summary>
        /// Builds a new neo7 item: base fields come from the ToNeo7Item(r) overload, then the same
        /// fields FromNeo7Item reads, with nested settings converted by their own methods.
        /// </summary>
        public neo7DateTimeItem ToNeo7Item()
        {
            neo7DateTimeItem r = new neo7DateTimeItem();
            this.ToNeo7Item(r);
            r.timeType = this.timeType;
            r.isAdjust = this.isAdjust;
            r.isNumberFull = this.isNumberFull;
            r.isNoPrintDateTimeWithoutAdjustData = this.isNoPrintDateTimeWithoutAdjustData;
            r.isInputDateTimeData = this.isInputDateTimeData;
            r.myFont = this.myFont.ToNeo7ItemFont();
            r.date = this.date.ToNeo7ItemDate();
            r.hour = this.hour.ToNeo7ItemHour();
            r.adjustLength = this.adjustLength;
            return r;
        }
    }
}

/*
 * Describes a preset-channel field as the shared item header plus alignment, font and three bools
 * for wide printing and zero padding. On the wire, the header is followed by align, font, the
 * three bools and an 85-byte tail. Equals and CopyTo cover the same five parts.
 */
using System;
using System.Collections.Generic;

namespace neoXPartner
{
    /// <summary>
    /// 预设通道数据项
    /// </summary>
    public class neo7PresetNoItem : neo7ItemBase
    {
        public bool isFullZero = false;//前补0还是后补0
        public neo7ItemFont myFont = new neo7ItemFont();
        public neo7ItemAlign align = new neo7ItemAlign();
        public bool isPrintWide = false;
        public bool isCancelFullZeroPrint = false;


        /// <summary>
        /// The bools go out as isPrintWide, isFullZero, then isCancelFullZeroPrint. That is not
        /// their declaration order, and Read depends on exactly this sequence.
        /// </summary>
        public override void Write(PartnerBuffer buffer, EncodeTransfer et)
        {
            base.Write(buffer, et);
            align.Write(buffer);
            myFont.Write(buffer);
            //预设通道补充属性
            buffer.WriteBool(isPrintWide);
            buffer.WriteBool(isFullZero);
            buffer.WriteBool(isCancelFullZeroPrint);

            // The tail size must match the 85 bytes Read skips. Otherwise the next item in the
            // stream starts at the wrong offset.
            buffer.WriteReverse(85);
        }

        /// <summary>
        /// This mirrors Write step by step. A bool read out of order would silently pick up another
        /// bool's value.
        /// </summary>
        public override void Read(PartnerBuffer buffer, EncodeTransfer et)
        {
            base.Read(buffer, et);
            align.Read(buffer);
            myFont.Read(buffer);
            isPrintWide = buffer.ReadBool();
            isFullZero = buffer.ReadBool();
            isCancelFullZeroPrint = buffer.ReadBool();

            buffer.ReadByteArray(85);
        }

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj)) return false;
            neo7PresetNoItem item = obj as neo7PresetNoItem;
            if (item == null) return false;
            if (item.isFullZero != this.isFullZero) return false;
            if (item.isCancelFullZeroPrint != this.isCancelFullZeroPrint) return false;
            if (item.isPrintWide != this.isPrintWide) return false;
            if (!item.align.Equals(align)) return false;
            if (!item.myFont.Equals(myFont)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// align and myFont are deep-copied, so the copy can be restyled without affecting this
        /// item.
        /// </summary>
        public void CopyTo(neo7PresetNoItem po)
        {
            base.CopyTo(po);
            po.isFullZero = isFullZero;
            po.isCancelFullZeroPrint = this.isCancelFullZeroPrint;
            po.isPrintWide = this.isPrintWide;
            po.align = this.align.Copy();
            po.myFont = myFont.Copy();
        }

        public override neo7ItemBase Copy()
        {
            neo7PresetNoItem re = new neo7PresetNoItem();
            this.CopyTo(re);
            return re;
        }

    }
}

/*
 * Describes a counter field on a layout as the shared item header plus alignment, font and counter
 * settings. It supports binary serialization, field-by-field comparison and deep copying. Write
 * and Read handle the parts in the same order: the base header, align, myFont, coutner and then a
 * 64-byte tail. Changing the order or the tail size on one side alone shifts every later byte in
 * the stream.
 */
using System;
using System.Collections.Generic;

namespace neoXPartner
{
    /// <summary>
    /// 计数器数据项
    /// </summary>
    public class neo7CounterItem : neo7ItemBase
    {
        public neo7ItemAlign align = new neo7ItemAlign();
        public neo7ItemFont myFont = new neo7ItemFont();
        public neo7ItemCounter coutner = new neo7ItemCounter();

        /// <summary>
        /// The base header goes first so a reader sees the same 144-byte common block before any
        /// type-specific data. The counter part is the only sub-part here that needs the text
        /// encoder et.
        /// </summary>
        public override void Write(PartnerBuffer buffer, EncodeTransfer et)
        {
            base.Write(buffer, et);
            align.Write(buffer);
            myFont.Write(buffer);
            coutner.Write(buffer, et);
            buffer.WriteReverse(64);
        }

        public override void Read(PartnerBuffer buffer, EncodeTransfer et)
        {
            base.Read(buffer, et);
            align.Read(buffer);
            myFont.Read(buffer);
            coutner.Read(buffer, et);
            buffer.ReadByteArray(64);
        }

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj)) return false;
            neo7CounterItem item = obj as neo7CounterItem;
            if (item == null) return false;
            if (!align.Equals(item.align)) return false;
            if (!myFont.Equals(item.myFont)) return false;
            if (!coutner.Equals(item.coutner)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Each sub-object is replaced by its own Copy(), so the target does not share align, font
        /// or counter instances with this item. Editing the copy therefore leaves the source
        /// untouched.
        /// </summary>
        public void CopyTo(neo7CounterItem cc)
        {
            base.CopyTo(cc);
            cc.align = align.Copy();
            cc.myFont = myFont.Copy();
            cc.coutner = coutner.Copy();
        }

        /// <summary>
        /// The new instance gets its values through CopyTo, so this method and CopyTo both need
        /// updating when a field is added.
        /// </summary>
        public override neo7ItemBase Copy()
        {
            neo7CounterItem re = new neo7CounterItem();
            this.CopyTo(re);
            return re;
        }
    }
}

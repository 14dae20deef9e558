/*
 * Describes a special-purpose field as the shared item header plus a specialType. When specialType
 * is Tax, it also carries tax-rate formatting. After the header comes a 112-byte block that starts
 * with the type as a uint. The type's own payload follows, and currently only Tax has one. The tax
 * object is always kept and copied, but it is serialized and compared only for the Tax type.
 */
using System;
using System.Collections.Generic;

namespace neoXPartner
{
    /// <summary>
    /// 专用数据项
    /// </summary>
    public class neo7SpecialItem : neo7ItemBase
    {
        public SpecialItemTypeEnum specialType = SpecialItemTypeEnum.None;
        public neo7TaxItem tax = new neo7TaxItem();//当专用数据项为税率时

        /// <summary>
        /// Everything type-specific goes into a fixed 112-byte block. For Tax, that is 4 bytes of
        /// type plus the 88-byte tax block. Other types write just the 4-byte type, and the block
        /// size still stays 112.
        /// </summary>
        public override void Write(PartnerBuffer buffer, EncodeTransfer et)
        {
            base.Write(buffer, et);
            PartnerBuffer p = PartnerBuffer.MakeAPartnerBuffer(112);

            p.WriteUint((uint)specialType);
            switch (specialType)
            {
                case SpecialItemTypeEnum.Tax:
                    tax.Write(p, et);
                    break;
            }

            buffer.WritePartnerBuffer(p);
            p.Dispose();
        }

        public override void Read(PartnerBuffer buffer, EncodeTransfer et)
        {
            base.Read(buffer, et);
            // Because the whole 112-byte block is taken at once, the stream ends up at the same
            // place whichever type was read.
            PartnerBuffer p = buffer.ReadPartnerBuffer(112);

            specialType = (SpecialItemTypeEnum)p.ReadUint();
            switch (specialType)
            {
                case SpecialItemTypeEnum.Tax:
                    tax.Read(p, et);
                    break;
            }

            p.Dispose();
        }

        /// <summary>
        /// For types other than Tax, only specialType and the shared header decide equality. Any
        /// differences in the tax settings are ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!base.Equals(obj)) return false;
            neo7SpecialItem item = obj as neo7SpecialItem;
            if (item == null) return false;
            if (item.specialType != specialType) return false;

            switch (specialType)
            {
                case SpecialItemTypeEnum.Tax:
                    if (!item.tax.Equals(tax)) return false;
                    break;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// tax is copied whatever specialType is, so switching the copy to Tax later keeps the
        /// source's tax formatting.
        /// </summary>
        public void CopyTo(neo7SpecialItem sp)
        {
            base.CopyTo(sp);
            sp.specialType = this.specialType;
            sp.tax = this.tax.Copy();
        }

        public override neo7ItemBase Copy()
        {
            neo7SpecialItem re = new neo7SpecialItem();
            this.CopyTo(re);
            return re;
        }
    }
}

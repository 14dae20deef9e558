/*
 * Holds alignment and font settings for a tax-rate field. It is not a layout item itself, and a
 * special item embeds it. It serializes to a fixed 88-byte block made of 8 leading spacer bytes,
 * then alignment, then font. The other methods compare and deep-copy these two parts.
 */
using System;
using System.Collections.Generic;

namespace neoXPartner
{
    /// <summary>
    /// 税率
    /// </summary>
    public class neo7TaxItem
    {
        public neo7ItemAlign align = new neo7ItemAlign();
        public neo7ItemFont myFont = new neo7ItemFont();

        /// <summary>
        /// The 8 leading bytes are skipped on read, so alignment always begins at offset 8 inside
        /// the 88-byte block.
        /// </summary>
        public void Write(PartnerBuffer buffer, EncodeTransfer et)
        {
            PartnerBuffer p = PartnerBuffer.MakeAPartnerBuffer(88);
            p.WriteReverse(8);
            align.Write(p);
            myFont.Write(p);
            buffer.WritePartnerBuffer(p);
            p.Dispose();
        }

        public void Read(PartnerBuffer buffer, EncodeTransfer et)
        {
            PartnerBuffer p = buffer.ReadPartnerBuffer(88);
            p.ReadByteArray(8);
            align.Read(p);
            myFont.Read(p);
            p.Dispose();
        }

        /// <summary>
        /// Here base.Equals is object's reference check, so the same instance is equal at once.
        /// Otherwise alignment and font are compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;
            neo7TaxItem item = obj as neo7TaxItem;
            if (item == null) return false;
            if (!item.align.Equals(align)) return false;
            if (!item.myFont.Equals(myFont)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Both parts are replaced with fresh copies, so the target shares no instances with this
        /// object.
        /// </summary>
        public void CopyTo(neo7TaxItem tax)
        {
            tax.align = align.Copy();
            tax.myFont = myFont.Copy();
        }

        public neo7TaxItem Copy()
        {
            neo7TaxItem re = new neo7TaxItem();
            this.CopyTo(re);
            return re;
        }


    }
}

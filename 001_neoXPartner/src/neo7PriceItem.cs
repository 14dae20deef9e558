/*
 * Describes a unit-price field as the shared item header plus alignment, font, tax and price
 * settings. On the wire, the header is followed by the four parts in the order align, font, tax,
 * price. Unlike the other item types shown here, this one has no reserved tail. Equals and CopyTo
 * cover the same four parts.
 */
using System;
using System.Collections.Generic;

namespace neoXPartner
{
    /// <summary>
    /// 单价数据项
    /// </summary>
    public class neo7PriceItem : neo7ItemBase
    {
        public neo7ItemAlign align = new neo7ItemAlign();
        public neo7ItemFont myFont = new neo7ItemFont();
        public neo7ItemTax tax = new neo7ItemTax();
        public neo7ItemPrice pricePro = new neo7ItemPrice();

        /// <summary>
        /// Only the price part receives the encoder et. Because there is no tail padding, the next
        /// item begins right after pricePro's bytes.
        /// </summary>
        public override void Write(PartnerBuffer buffer, EncodeTransfer et)
        {
            base.Write(buffer, et);
            align.Write(buffer);
            myFont.Write(buffer);
            tax.Write(buffer);
            pricePro.Write(buffer, et);
        }

        public override void Read(PartnerBuffer buffer, EncodeTransfer et)
        {
            base.Read(buffer, et);
            align.Read(buffer);
            myFont.Read(buffer);
            tax.Read(buffer);
            pricePro.Read(buffer, et);
        }

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj)) return false;
            neo7PriceItem item = obj as neo7PriceItem;
            if (item == null) return false;
            if (!item.align.Equals(align)) return false;
            if (!item.myFont.Equals(myFont)) return false;
            if (!item.tax.Equals(tax)) return false;
            if (!item.pricePro.Equals(pricePro)) return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// All four sub-objects are replaced by their own copies, so price and tax settings are not
        /// shared between the two items.
        /// </summary>
        public void CopyTo(neo7PriceItem price)
        {
            base.CopyTo(price);
            price.align = align.Copy();
            price.myFont = myFont.Copy();
            price.tax = tax.Copy();
            price.pricePro = pricePro.Copy();
        }

        public override neo7ItemBase Copy()
        {
            neo7PriceItem re = new neo7PriceItem();
            this.CopyTo(re);
            return re;
        }
    }
}

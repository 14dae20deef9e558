/*
 * Holds the price-mark settings of a label item: a mark string, an alignment, a mark interval and
 * a mark font. It moves them between memory, a fixed 28-byte binary record and the Neo 7 price
 * structure. Write fills a scratch buffer of that size and appends it to the caller's buffer. Read
 * takes the same record from the caller's buffer and reads the fields in the same order, so the
 * two methods must always change together. Copy and CopyTo give an independent copy that includes
 * a separate font instance.
 */
using System;

namespace neoXPartner
{
    /// <summary>
    /// 標籤單品,售價結構
    /// </summary>
    public class neoXItemPrice
    {
        /// <summary>
        /// 結構字元長度 -- 28
        /// </summary>
        public const int size = 28;
        /// <summary>
        /// Cast to a single byte when serialized, so only enum values 0–255 round-trip.
        /// </summary>
        public PriceAlign align ;
        /// <summary>
        /// Signed byte, so the interval is limited to -128..127; the constructor's 0 is its
        /// default.
        /// </summary>
        public SByte priceMarkInterval ;
        
        /// <summary>
        /// Serialized with WriteString using the caller's encoding and a length argument of 2.
        /// </summary>
        public string markCode = "";
        public neoXItemFont markFont = new neoXItemFont();

        /// <summary>
        /// Sets the defaults: a backslash mark, bottom alignment, interval 0 and a fresh font.
        /// </summary>
        public neoXItemPrice()
        {
            //標記符號
            markCode = @"\";
            // 售價對齊方式,預設為下方
            align = PriceAlign.Bottom;
            // 打印X位後間隔加標記符號,預設為 0
            priceMarkInterval = 0;
            markFont = new neoXItemFont();
        }

        public override bool Equals(object obj)
        {
            // base.Equals is reference equality here, so comparing an instance with itself returns
            // true before any field is checked.
            if (base.Equals(obj))
            {
                return true;
            }
            neoXItemPrice _value = obj as neoXItemPrice;
            if (_value == null) return false;
            if (_value.markCode != markCode) return false;
            if (!(_value.align == align)) return false;
            if (!(_value.priceMarkInterval == priceMarkInterval)) return false;
            // Font equality is left to neoXItemFont.Equals.
            if (!_value.markFont.Equals(this.markFont)) return false;
            return true;
        }


        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public void CopyTo(neoXItemPrice price)
        {
            price.markCode = this.markCode;
            price.align = this.align;
            price.priceMarkInterval = this.priceMarkInterval;
            // The font is copied instead of assigned, so later font edits on the target leave this
            // instance untouched.
            price.markFont = this.markFont.Copy();
        }

        public neoXItemPrice Copy()
        {
            neoXItemPrice price = new neoXItemPrice();
            CopyTo(price);
            return price;
        }

        #region IObject Members

        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            // The record is built in its own 28-byte buffer, so the writes below define the layout
            // that Read expects.
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer(neoXItemPrice.size);
            pb.WriteString(this.markCode, et, 2);
            pb.WriteByte((byte)this.align);
            pb.WriteSbyte(this.priceMarkInterval);
            this.markFont.Write(pb);
            write.WritePartnerBuffer(pb);
            pb.Dispose();
        }

        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            // The buffer is created from the caller's buffer with the same record size that Write
            // uses, and the fields are read in the order Write emits them.
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer(read, neoXItemPrice.size, false);
            this.markCode = pb.ReadString(et, 2);
            this.align = (PriceAlign)pb.ReadByte();
            this.priceMarkInterval = pb.ReadSbyte();
            this.markFont.Read(pb);
            pb.Dispose();
        }

        #endregion

        /// <summary>
        /// 自「Neo 7 標籤單品格式」匯入
        /// </summary>
        /// <param name="price">「Neo 7 標籤單品格式」售價設定</param>
        public void FromNeo7ItemPrice(neo7ItemPrice price)
        {
            // In the Neo 7 structure these settings are nested under priceMark.
            this.markCode = price.priceMark.markCode;
            this.align = price.priceMark.align;
            this.priceMarkInterval = price.priceMark.priceMarkInterval;
            this.markFont.FromNeo7ItemFont(price.priceMark.markFont);        
        }

        /// <summary>
        /// 匯出到「Neo 7 標籤單品格式」 
        /// </summary>
        /// <returns>「Neo 7 標籤單品格式」售價設定</returns>
        public neo7ItemPrice ToNeo7ItemPrice()
        {
            neo7ItemPrice colPrice = new neo7ItemPrice();
            colPrice.priceMark.markCode = this.markCode;
            colPrice.priceMark.align = this.align;
            colPrice.priceMark.priceMarkInterval = this.priceMarkInterval;
            // The font is converted through ToNeo7ItemFont, so the exported structure gets its own
            // font object.
            colPrice.priceMark.markFont = this.markFont.ToNeo7ItemFont();
            return colPrice;    
        }
    }
}

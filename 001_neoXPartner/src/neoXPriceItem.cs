/*
 * Holds the price item's formatting, limit, tax and decimal settings on top of the shared item
 * fields. Copy, Equals, Write and Read run the base version first and then these fields. Write
 * places the fields in a childSize block after the base block. On the neo7 side most of these
 * values live inside the pricePro object. FromNeo7Item therefore reads the flat fields from
 * price.pricePro, and ToNeo7Item writes them back there after building pricePro itself.
 */
using System;

namespace neoXPartner
{
    public class neoXPriceItem : neoXItemBase
    {
        public bool isInsertComma;
        public bool isPrintZeroPrice;
        public bool isMarkBeforePrice;
        public int priceMin;
        public int priceMax;
        public neoXItemAlign align = new neoXItemAlign();
        public neoXItemFont myFont = new neoXItemFont();
        public neoXItemTax tax = new neoXItemTax();
        public neoXItemPrice pricePro = new neoXItemPrice();
        public byte decimalBit = 0;
        public PriceDecimalBitsMethod decimalNotFullPrint = PriceDecimalBitsMethod.Full;
        public bool decimalPrivateFont = false;
        public neoXItemFont decimalFont = new neoXItemFont();
        public byte decimalAlign = 1;
        public sbyte decimalInterval = 0;
        public byte checkLength = 0;
        public PriceComMode comMode = PriceComMode.IncludeCamma;
        public short splTaxVoice = 0;
        public short stdTaxVoice = 0;
        public short voiceInput = 0;
        /// <summary>
        /// Sets the limits to the widest int range and marks the item type as Price. Read later
        /// overwrites type from the stream.
        /// </summary>
        public neoXPriceItem()
        {
            this.isInsertComma = false;
            this.isPrintZeroPrice = false;
            this.isMarkBeforePrice = false;
            this.priceMax = int.MaxValue;
            this.priceMin = int.MinValue;
            this.type = ItemType.Price;
        }

        /// <summary>
        /// Each nested object (alignment, font, tax, price properties and decimal font) is
        /// duplicated with Copy. The remaining fields are plain value assignments.
        /// </summary>
        public void CopyTo(neoXPriceItem price)
        {
            base.CopyTo(price);
            price.align = this.align.Copy();
            price.myFont = this.myFont.Copy();
            price.tax = this.tax.Copy();
            price.pricePro = this.pricePro.Copy();
            price.isInsertComma = this.isInsertComma;
            price.isPrintZeroPrice = this.isPrintZeroPrice;
            price.isMarkBeforePrice = this.isMarkBeforePrice;
            price.priceMin = this.priceMin;
            price.priceMax = this.priceMax;
            price.decimalBit = this.decimalBit;
            price.decimalNotFullPrint = this.decimalNotFullPrint;
            price.decimalPrivateFont = this.decimalPrivateFont;
            price.decimalAlign = this.decimalAlign;
            price.decimalInterval = this.decimalInterval;
            price.checkLength = this.checkLength;
            price.decimalFont = this.decimalFont.Copy();
            price.comMode = this.comMode;
            price.splTaxVoice = this.splTaxVoice;
            price.stdTaxVoice = this.stdTaxVoice;
            price.voiceInput = this.voiceInput;
        }

        public neoXPriceItem Copy()
        {
            neoXPriceItem price = new neoXPriceItem();
            this.CopyTo(price);
            return price;
        }

        /// <summary>
        /// The shared fields are checked first. A plain neoXItemBase that matches them still fails
        /// the cast below.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
                return false;

            neoXPriceItem price = obj as neoXPriceItem;
            if (price == null)
                return false;
            if (!price.align.Equals(this.align))
                return false;
            if (!price.myFont.Equals(this.myFont))
                return false;
            if (!price.tax.Equals(this.tax))
                return false;
            if (!price.pricePro.Equals(this.pricePro))
                return false;
            if (price.isInsertComma != this.isInsertComma)
                return false;
            if (price.isPrintZeroPrice != this.isPrintZeroPrice)
                return false;
            if (price.isMarkBeforePrice != this.isMarkBeforePrice)
                return false;
            if (price.priceMin != this.priceMin)
                return false;
            if (price.priceMax != this.priceMax)
                return false;
            if (price.decimalBit != this.decimalBit)
                return false;
            if (price.decimalNotFullPrint != this.decimalNotFullPrint)
                return false;
            if (price.decimalPrivateFont != this.decimalPrivateFont)
                return false;
            if (!price.decimalFont.Equals(this.decimalFont))
                return false;
            if (price.decimalAlign != this.decimalAlign)
                return false;
            if (price.decimalInterval != this.decimalInterval)
                return false;
            if (price.checkLength != this.checkLength)
                return false;
            if (price.comMode != this.comMode)
                return false;
            if (price.splTaxVoice != this.splTaxVoice)
                return false;
            if (price.stdTaxVoice != this.stdTaxVoice)
                return false;
            if (price.voiceInput != this.voiceInput)
                return false;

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

        /// <summary>
        /// pricePro is the only nested property given the EncodeTransfer. decimalFont is written
        /// between decimalPrivateFont and decimalAlign, and Read must read it at that same
        /// position.
        /// </summary>
        public override void Write(PartnerBuffer write, EncodeTransfer et)
        {
            base.Write(write, et);

            PartnerBuffer bw = PartnerBuffer.MakeAPartnerBuffer(neoXItemBase.childSize);
            this.align.Write(bw);
            this.myFont.Write(bw);
            this.tax.Write(bw);
            this.pricePro.Write(bw, et);
            bw.WriteBool(this.isInsertComma);
            bw.WriteBool(this.isPrintZeroPrice);
            bw.WriteBool(this.isMarkBeforePrice);
            bw.WriteInt(this.priceMin);
            bw.WriteInt(this.priceMax);
            bw.WriteByte(this.decimalBit);
            bw.WriteByte((byte)this.decimalNotFullPrint);
            bw.WriteBool(this.decimalPrivateFont);
            this.decimalFont.Write(bw);
            bw.WriteByte(this.decimalAlign);
            bw.WriteSbyte(this.decimalInterval);
            bw.WriteByte(this.checkLength);
            bw.WriteByte((byte)this.comMode);
            bw.WriteShort(this.splTaxVoice);
            bw.WriteShort(this.stdTaxVoice);
            bw.WriteShort(this.voiceInput);

            write.WritePartnerBuffer(bw);
            bw.Dispose();
        }

        /// <summary>
        /// Reads the base block, then a childSize block in the exact order Write used.
        /// </summary>
        public override void Read(PartnerBuffer read, EncodeTransfer et)
        {
            base.Read(read, et);

            PartnerBuffer bw = PartnerBuffer.MakeAPartnerBuffer(read, neoXItemBase.childSize, false);
            this.align.Read(bw);
            this.myFont.Read(bw);
            this.tax.Read(bw);
            this.pricePro.Read(bw, et);
            this.isInsertComma = bw.ReadBool();
            this.isPrintZeroPrice = bw.ReadBool();
            this.isMarkBeforePrice = bw.ReadBool();
            this.priceMin = bw.ReadInt();
            this.priceMax = bw.ReadInt();
            this.decimalBit = bw.ReadByte();
            this.decimalNotFullPrint = (PriceDecimalBitsMethod)bw.ReadByte();
            this.decimalPrivateFont = bw.ReadBool();
            this.decimalFont.Read(bw);
            this.decimalAlign = bw.ReadByte();
            this.decimalInterval = bw.ReadSbyte();
            this.checkLength = bw.ReadByte();
            this.comMode = (PriceComMode)bw.ReadByte();
            this.splTaxVoice = bw.ReadShort();
            this.stdTaxVoice = bw.ReadShort();
            this.voiceInput = bw.ReadShort();

            bw.Dispose();
        }

        /// <summary>
        /// The scalar settings come from price.pricePro rather than from top-level fields of
        /// neo7PriceItem. comMode, splTaxVoice, stdTaxVoice and voiceInput are not assigned and
        /// keep their current values.
        /// </summary>
        public void FromNeo7Item(neo7PriceItem price)
        {
            base.FromNeo7Item(price);

            this.align.FromNeo7ItemAlign(price.align);
            this.myFont.FromNeo7ItemFont(price.myFont);
            this.tax.FromNeo7ItemTax(price.tax);
            this.pricePro.FromNeo7ItemPrice(price.pricePro);
            this.isInsertComma = price.pricePro.isInsertComma;
            this.isPrintZeroPrice = price.pricePro.isPrintZeroPrice;
            this.isMarkBeforePrice = price.pricePro.isMarkBeforePrice;
            // ToNeo7Item never emits a negative minimum, so after a round trip priceMin is at
            // least 0. A new item's int.MinValue goes out as 0 and comes back as 0.
            this.priceMin = (int)price.pricePro.priceMin;
            this.priceMax = (int)price.pricePro.priceMax;
            this.decimalBit = price.pricePro.decimalBit;
            this.decimalNotFullPrint = price.pricePro.decimalNotFullPrint;
            this.decimalPrivateFont = price.pricePro.decimalPrivateFont;
            this.decimalAlign = price.pricePro.decimalAlign;
            this.decimalInterval = price.pricePro.decimalInterval;
            this.checkLength = price.pricePro.checkLength;
            this.decimalFont.FromNeo7ItemFont(price.pricePro.decimalFont);
        }

        /// <summary>
        /// Builds pricePro from this.pricePro first, then overwrites its flat fields with this
        /// item's values. When both hold a value for the same setting, the top-level field here
        /// wins.
        /// </summary>
        public neo7PriceItem ToNeo7Item()
        {
            neo7PriceItem price = new neo7PriceItem();
            base.ToNeo7Item(price);

            price.align = this.align.ToNeo7ItemAlign();
            price.myFont = this.myFont.ToNeo7ItemFont();
            price.tax = this.tax.ToNeo7ItemTax();
            price.pricePro = this.pricePro.ToNeo7ItemPrice();
            price.pricePro.isInsertComma = this.isInsertComma;
            price.pricePro.isPrintZeroPrice = this.isPrintZeroPrice;
            price.pricePro.isMarkBeforePrice = this.isMarkBeforePrice;
            // A negative priceMin, including the default int.MinValue, becomes 0 as a uint.
            price.pricePro.priceMin = this.priceMin < 0 ? 0u : (uint)this.priceMin;
            // priceMax is cast without clamping. int.MaxValue stays 2147483647, while a negative
            // value such as -1 becomes 4294967295.
            price.pricePro.priceMax = (uint)this.priceMax;
            price.pricePro.decimalBit = this.decimalBit;
            price.pricePro.decimalNotFullPrint = this.decimalNotFullPrint;
            price.pricePro.decimalPrivateFont = this.decimalPrivateFont;
            price.pricePro.decimalAlign = this.decimalAlign;
            price.pricePro.decimalInterval = this.decimalInterval;
            price.pricePro.checkLength = this.checkLength;
            price.pricePro.decimalFont = this.decimalFont.ToNeo7ItemFont();

            return price;
        }
    }
}

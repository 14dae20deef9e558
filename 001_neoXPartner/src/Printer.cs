/*
 * Defines settings blocks for printed parts: an additional number-ring entry, the number ring
 * itself, QR, RSS and PDF417 symbol settings, and price formatting with its mark. Every class
 * follows one pattern: defaults from the constructor or initializers, field-by-field Equals,
 * CopyTo and Copy for duplication, and a Write/Read pair over a PartnerBuffer in a fixed order
 * that usually ends with reserved bytes. The price classes also take an EncodeTransfer because the
 * mark text is written through the encoded string writer. They nest font and mark blocks inline,
 * so those inner layouts become part of the outer one.
 */
using System;
using System.Collections.Generic;
using SkiaSharp;

namespace neoXPartner
{
    #region 印字系部品

    //付属連番設定(複数連番を扱うので、バイト配列の状態で連番部品に包有)
    public class neo7ItemNumberRingAdd
    {
        public string endNumber = "";
        public ushort numberRingFormulaNo = 0;
        public byte childLayoutIndex = 0;

        /// <summary>
        /// After the same-reference shortcut, the end number (by string value), the formula number
        /// and the child layout index must all match.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
            {
                return true;
            }
            else if (!(obj is neo7ItemNumberRingAdd nra))
            {
                return false;
            }
            else if (nra.endNumber != this.endNumber)
            {
                return false;
            }
            else if (nra.numberRingFormulaNo != this.numberRingFormulaNo)
            {
                return false;
            }
            else if (nra.childLayoutIndex != this.childLayoutIndex)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// The fields are an immutable string and two numbers, so the target shares no mutable
        /// state with this entry.
        /// </summary>
        public void CopyTo(neo7ItemNumberRingAdd nra)
        {
            nra.endNumber = this.endNumber;
            nra.numberRingFormulaNo = this.numberRingFormulaNo;
            nra.childLayoutIndex = this.childLayoutIndex;
        }

        public neo7ItemNumberRingAdd Copy()
        {
            neo7ItemNumberRingAdd nra = new neo7ItemNumberRingAdd();
            this.CopyTo(nra);

            return nra;
        }

        /// <summary>
        /// Layout: a 6-character ASCII end number, the formula number, the child layout index, then
        /// 7 reserved bytes that Read skips again.
        /// </summary>
        public void Write(PartnerBuffer buffer)
        {
            buffer.WriteAsciiString(this.endNumber, 6);
            buffer.WriteUshort(this.numberRingFormulaNo);
            buffer.WriteByte(this.childLayoutIndex);
            buffer.WriteReverse(7);
        }
        public void Read(PartnerBuffer buffer)
        {
            this.endNumber = buffer.ReadAsciiString(6);
            this.numberRingFormulaNo = buffer.ReadUshort();
            this.childLayoutIndex = buffer.ReadByte();
            buffer.ReadByteArray(7, false); //余白
        }
    }
    //連番部品
    public class neo7ItemNumberRing
    {
        /// <summary>
        /// Written as a 6-character ASCII field, the same width as the end number in
        /// neo7ItemNumberRingAdd.
        /// </summary>
        public string startNumber = "";
        public NumberRingType type;
        public byte step;
        public byte start;
        public byte length;
        public byte pages;
        public byte scroll;
        /// <summary>
        /// A flags value that Write casts to a byte, so only flags within the low eight bits are
        /// kept.
        /// </summary>
        public NumberRingProperty property;
        public byte comNumberRingId = 0;
        /// <summary>
        /// Defaults: step 1 from start 0, length and pages 1, scroll 10, and Save and AutoScroll
        /// combined with type None. startNumber and comNumberRingId keep their initializers.
        /// </summary>
        public neo7ItemNumberRing()
        {
            this.length = 1;
            this.pages = 1;
            this.property = NumberRingProperty.Save | NumberRingProperty.AutoScroll;
            this.scroll = 10;
            this.start = 0;
            this.step = 1;
            this.type = NumberRingType.None;
        }
        /// <summary>
        /// After the same-reference shortcut, all nine fields must match, with startNumber compared
        /// by string value.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
            {
                return true;
            }
            else if (!(obj is neo7ItemNumberRing nr))
            {
                return false;
            }
            else if (nr.type != this.type)
            {
                return false;
            }
            else if (nr.length != this.length)
            {
                return false;
            }
            else if (nr.pages != this.pages)
            {
                return false;
            }
            else if (nr.property != this.property)
            {
                return false;
            }
            else if (nr.scroll != this.scroll)
            {
                return false;
            }
            else if (nr.start != this.start)
            {
                return false;
            }
            else if (nr.step != this.step)
            {
                return false;
            }
            else if (nr.startNumber != this.startNumber)
            {
                return false;
            }
            else if (nr.comNumberRingId != this.comNumberRingId)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        /// <summary>
        /// Every field is a value type or an immutable string, so the copy is independent.
        /// </summary>
        public void CopyTo(neo7ItemNumberRing nr)
        {
            nr.type = this.type;
            nr.length = this.length;
            nr.pages = this.pages;
            nr.property = this.property;
            nr.scroll = this.scroll;
            nr.start = this.start;
            nr.step = this.step;
            nr.startNumber = this.startNumber;
            nr.comNumberRingId = this.comNumberRingId;
        }
        public neo7ItemNumberRing Copy()
        {
            neo7ItemNumberRing nr = new neo7ItemNumberRing();
            this.CopyTo(nr);

            return nr;
        }

        /// <summary>
        /// Writes seven single-byte settings, the 6-character start number and the shared id byte,
        /// then 2 reserved bytes; Read consumes them in the same order.
        /// </summary>
        public void Write(PartnerBuffer buffer)
        {
            buffer.WriteByte((byte)this.type);
            buffer.WriteByte(this.step);
            buffer.WriteByte(this.start);
            buffer.WriteByte(this.length);
            buffer.WriteByte(this.pages);
            buffer.WriteByte(this.scroll);
            buffer.WriteByte((byte)this.property);
            buffer.WriteAsciiString(this.startNumber, 6);
            buffer.WriteByte(this.comNumberRingId);
            buffer.WriteReverse(2);
        }
        public void Read(PartnerBuffer buffer)
        {
            this.type = (NumberRingType)buffer.ReadByte();
            this.step = buffer.ReadByte();
            this.start = buffer.ReadByte();
            this.length = buffer.ReadByte();
            this.pages = buffer.ReadByte();
            this.scroll = buffer.ReadByte();
            this.property = (NumberRingProperty)buffer.ReadByte();
            this.startNumber = buffer.ReadAsciiString(6);
            this.comNumberRingId = buffer.ReadByte();
            buffer.ReadByteArray(2, false); //余白
        }
    }
    /// <summary>
    /// QR symbol settings; a barcode item serializes this block for both its QR and GS1QR types.
    /// </summary>
    public class neo7ItemQR
    {
        public QrType type;
        public byte cellSize;
        public byte maskNo;
        public byte ecLevel;

        public neo7ItemQR()
        {
            this.type = QrType.Module2;
            this.cellSize = 4;
            this.maskNo = 9;
            this.ecLevel = 0;
        }
        /// <summary>
        /// After the same-reference shortcut, type, cell size, mask number and error-correction
        /// level must all match.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
            {
                return true;
            }
            else if (!(obj is neo7ItemQR qr))
            {
                return false;
            }
            else if (qr.type != this.type)
            {
                return false;
            }
            else if (qr.cellSize != this.cellSize)
            {
                return false;
            }
            else if (qr.maskNo != this.maskNo)
            {
                return false;
            }
            else if (qr.ecLevel != this.ecLevel)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        public void CopyTo(neo7ItemQR qr)
        {
            qr.type = this.type;
            qr.cellSize = this.cellSize;
            qr.maskNo = this.maskNo;
            qr.ecLevel = this.ecLevel;
        }
        public neo7ItemQR Copy()
        {
            neo7ItemQR qr = new neo7ItemQR();
            this.CopyTo(qr);

            return qr;
        }

        /// <summary>
        /// Four settings bytes followed by 44 reserved bytes, which Read skips with the same count.
        /// </summary>
        public void Write(PartnerBuffer buffer)
        {
            buffer.WriteByte((byte)this.type);
            buffer.WriteByte(this.cellSize);
            buffer.WriteByte(this.maskNo);
            buffer.WriteByte(this.ecLevel);
            buffer.WriteReverse(44);
        }
        public void Read(PartnerBuffer buffer)
        {
            this.type = (QrType)buffer.ReadByte();
            this.cellSize = buffer.ReadByte();
            this.maskNo = buffer.ReadByte();
            this.ecLevel = buffer.ReadByte();
            buffer.ReadByteArray(44, false);
        }
    }
    /// <summary>
    /// RSS symbol settings, serialized by a barcode item only when its type is RSS.
    /// </summary>
    public class neo7ItemRSS
    {
        public RssType type;        // RSSの規格
        public byte moduleWidth;    // モジュール幅（１ベース）
        public ushort height;       // 高さ（１ベース）
        public CDWay cd;            // 校正柄付加方式
        public byte symbolsX;       // 高さ（モジュール数）
        public HriLocation hriLoc;  // 印字位置
        public HorAlign hriAlign;   // 印字文字の配置
        public neo7ItemRSS()
        {
            type = RssType.Rss14Standard;
            moduleWidth = 3;
            height = 80;
            cd = CDWay.Add;
            symbolsX = 6;
            hriLoc = HriLocation.Bottom;
            hriAlign = HorAlign.Equal;
        }
        /// <summary>
        /// Height goes through WriteUshort and the other six settings through byte writers; 40
        /// reserved bytes follow and are skipped by Read.
        /// </summary>
        public void Write(PartnerBuffer buffer)
        {
            buffer.WriteByte((byte)this.type);          // RSSの規格
            buffer.WriteByte(this.moduleWidth);         // モジュール幅（１ベース）
            buffer.WriteUshort(this.height);            // 高さ（１ベース）
            buffer.WriteByte((byte)this.cd);            // 校正柄付加方式
            buffer.WriteByte(this.symbolsX);            // 高さ（モジュール数）
            buffer.WriteByte((byte)this.hriLoc);        // 印字位置
            buffer.WriteByte((byte)this.hriAlign);      // 印字文字の配置
            buffer.WriteReverse(40);
        }
        public void Read(PartnerBuffer buffer)
        {
            this.type = (RssType)buffer.ReadByte();         // RSSの規格
            this.moduleWidth = buffer.ReadByte();           // モジュール幅（１ベース）
            this.height = buffer.ReadUshort();              // 高さ（１ベース）
            this.cd = (CDWay)buffer.ReadByte();             // 校正柄付加方式
            this.symbolsX = buffer.ReadByte();              // 高さ（モジュール数）
            this.hriLoc = (HriLocation)buffer.ReadByte();   // 印字位置
            this.hriAlign = (HorAlign)buffer.ReadByte();    // 印字文字の配置
            buffer.ReadByteArray(40, false);
        }
        /// <summary>
        /// After the same-reference shortcut, all seven settings must match.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
            {
                return true;
            }
            else if (!(obj is neo7ItemRSS rss))
            {
                return false;
            }
            else if (rss.type != this.type)
            {
                return false;
            }
            else if (rss.moduleWidth != this.moduleWidth)
            {
                return false;
            }
            else if (rss.height != this.height)
            {
                return false;
            }
            else if (rss.cd != this.cd)
            {
                return false;
            }
            else if (rss.symbolsX != this.symbolsX)
            {
                return false;
            }
            else if (rss.hriLoc != this.hriLoc)
            {
                return false;
            }
            else if (rss.hriAlign != this.hriAlign)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        public void CopyTo(neo7ItemRSS rss)
        {
            rss.type = this.type;
            rss.moduleWidth = this.moduleWidth;
            rss.height = this.height;
            rss.cd = this.cd;
            rss.symbolsX = this.symbolsX;
            rss.hriLoc = this.hriLoc;
            rss.hriAlign = this.hriAlign;
        }
        public neo7ItemRSS Copy()
        {
            neo7ItemRSS rss = new neo7ItemRSS();
            this.CopyTo(rss);

            return rss;
        }
    }
    /// <summary>
    /// PDF417 symbol settings, serialized by a barcode item only when its type is PDF417.
    /// </summary>
    public class neo7ItemPdf417
    {
        public Pdf417Type type;
        public byte moduleWidthX;
        public byte moduleWidthY;
        public byte row;
        public byte column;
        public sbyte ecLevel;
        public ushort ecPersentage;
        /// <summary>
        /// Equals compares this with exact float inequality, so only identical values match, such
        /// as after Copy.
        /// </summary>
        public float ratio;

        public neo7ItemPdf417()
        {
            this.type = Pdf417Type.Standard;
            this.moduleWidthX = 2;
            this.moduleWidthY = 6;
            this.row = 0;
            this.column = 0;
            this.ecLevel = 0;
            this.ecPersentage = 0;
            this.ratio = 0.5f;
        }
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
            {
                return true;
            }
            else if (!(obj is neo7ItemPdf417 pdf))
            {
                return false;
            }
            else if (pdf.type != this.type)
            {
                return false;
            }
            else if (pdf.moduleWidthX != this.moduleWidthX)
            {
                return false;
            }
            else if (pdf.moduleWidthY != this.moduleWidthY)
            {
                return false;
            }
            else if (pdf.row != this.row)
            {
                return false;
            }
            else if (pdf.column != this.column)
            {
                return false;
            }
            else if (pdf.ecLevel != this.ecLevel)
            {
                return false;
            }
            else if (pdf.ecPersentage != this.ecPersentage)
            {
                return false;
            }
            else if (pdf.ratio != this.ratio)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        public void CopyTo(neo7ItemPdf417 pdf)
        {
            pdf.type = this.type;
            pdf.moduleWidthX = this.moduleWidthX;
            pdf.moduleWidthY = this.moduleWidthY;
            pdf.row = this.row;
            pdf.column = this.column;
            pdf.ecLevel = this.ecLevel;
            pdf.ecPersentage = this.ecPersentage;
            pdf.ratio = this.ratio;
        }
        public neo7ItemPdf417 Copy()
        {
            neo7ItemPdf417 pdf = new neo7ItemPdf417();
            this.CopyTo(pdf);

            return pdf;
        }

        /// <summary>
        /// Order: type, both module widths, row and column as bytes, the signed level, the ushort
        /// percentage and the float ratio, then 36 reserved bytes that Read skips.
        /// </summary>
        public void Write(PartnerBuffer buffer)
        {
            buffer.WriteByte((byte)this.type);
            buffer.WriteByte(this.moduleWidthX);
            buffer.WriteByte(this.moduleWidthY);
            buffer.WriteByte(this.row);
            buffer.WriteByte(this.column);
            buffer.WriteSbyte(this.ecLevel);
            buffer.WriteUshort(this.ecPersentage);
            buffer.WriteFloat(this.ratio);
            buffer.WriteReverse(36);
        }
        public void Read(PartnerBuffer buffer)
        {
            this.type = (Pdf417Type)buffer.ReadByte();
            this.moduleWidthX = buffer.ReadByte();
            this.moduleWidthY = buffer.ReadByte();
            this.row = buffer.ReadByte();
            this.column = buffer.ReadByte();
            this.ecLevel = buffer.ReadSbyte();
            this.ecPersentage = buffer.ReadUshort();
            this.ratio = buffer.ReadFloat();
            buffer.ReadByteArray(36, false);
        }
    }
    //価格設定
    public class neo7ItemPrice
    {
        /// <summary>
        /// Nested mark block, written inline at the very start of the price block.
        /// </summary>
        public neo7ItemPriceMark priceMark;
        public bool isInsertComma;
        public bool isPrintZeroPrice;
        public bool isMarkBeforePrice;
        /// <summary>
        /// priceMin and priceMax default to 0 and uint.MaxValue, covering the whole uint range;
        /// this class only stores, copies and compares them.
        /// </summary>
        public uint priceMin;
        public uint priceMax;
        public byte decimalBit = 0;
        public PriceDecimalBitsMethod decimalNotFullPrint = PriceDecimalBitsMethod.Full;
        public bool decimalPrivateFont = false;
        /// <summary>
        /// Created by the initializer and replaced with a fresh copy in CopyTo, so each price owns
        /// its own decimal font.
        /// </summary>
        public neo7ItemFont decimalFont = new neo7ItemFont();
        public byte decimalAlign = 1;
        public sbyte decimalInterval = 0;
        public byte checkLength = 0;

        public neo7ItemPrice()
        {
            priceMark = new neo7ItemPriceMark();
            this.isInsertComma = false;
            this.isPrintZeroPrice = false;
            this.isMarkBeforePrice = false;
            this.priceMax = uint.MaxValue;
            this.priceMin = 0;
        }
        /// <summary>
        /// After the same-reference shortcut, checks 13 settings, leaving the mark and the decimal
        /// font to their own Equals; the first mismatch returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
            {
                return true;
            }
            else if (!(obj is neo7ItemPrice price))
            {
                return false;
            }
            else if (!price.priceMark.Equals(this.priceMark))
            {
                return false;
            }
            else if (price.isInsertComma != this.isInsertComma)
            {
                return false;
            }
            else if (price.isPrintZeroPrice != this.isPrintZeroPrice)
            {
                return false;
            }
            else if (price.isMarkBeforePrice != this.isMarkBeforePrice)
            {
                return false;
            }
            else if (price.priceMin != this.priceMin)
            {
                return false;
            }
            else if (price.priceMax != this.priceMax)
            {
                return false;
            }
            else if (price.decimalBit != this.decimalBit)
            {
                return false;
            }
            else if (price.decimalNotFullPrint != this.decimalNotFullPrint)
            {
                return false;
            }
            else if (price.decimalPrivateFont != this.decimalPrivateFont)
            {
                return false;
            }
            else if (!price.decimalFont.Equals(this.decimalFont))
            {
                return false;
            }
            else if (price.decimalAlign != this.decimalAlign)
            {
                return false;
            }
            else if (price.decimalInterval != this.decimalInterval)
            {
                return false;
            }
            else if (price.checkLength != this.checkLength)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        /// <summary>
        /// Deep copy: the mark and the decimal font are cloned through their Copy methods, and the
        /// remaining fields are value types.
        /// </summary>
        public void CopyTo(neo7ItemPrice price)
        {
            price.priceMark = this.priceMark.Copy();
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
        }
        public neo7ItemPrice Copy()
        {
            neo7ItemPrice price = new neo7ItemPrice();
            this.CopyTo(price);

            return price;
        }

        /// <summary>
        /// Order: the mark block (encoded with et), three flags, min and max, and the decimal
        /// settings with the decimal font block in the middle. Check length and 11 reserved bytes
        /// follow. The nested blocks' own layouts are part of this one, so changing how
        /// neo7ItemPriceMark or neo7ItemFont serialize shifts everything written after them.
        /// </summary>
        public void Write(PartnerBuffer buffer, EncodeTransfer et)
        {
            this.priceMark.Write(buffer, et);
            buffer.WriteBool(this.isInsertComma);
            buffer.WriteBool(this.isPrintZeroPrice);
            buffer.WriteBool(this.isMarkBeforePrice);
            buffer.WriteUint(this.priceMin);
            buffer.WriteUint(this.priceMax);
            buffer.WriteByte(this.decimalBit);
            buffer.WriteByte((byte)this.decimalNotFullPrint);
            buffer.WriteBool(this.decimalPrivateFont);
            this.decimalFont.Write(buffer);
            buffer.WriteByte(this.decimalAlign);
            buffer.WriteSbyte(this.decimalInterval);
            buffer.WriteByte(this.checkLength);
            buffer.WriteReverse(11);
        }
        /// <summary>
        /// Passes et to the mark block to decode its text, then reads the remaining fields in
        /// Write's order and skips the 11 reserved bytes.
        /// </summary>
        public void Read(PartnerBuffer buffer, EncodeTransfer et)
        {
            this.priceMark.Read(buffer, et);
            this.isInsertComma = buffer.ReadBool();
            this.isPrintZeroPrice = buffer.ReadBool();
            this.isMarkBeforePrice = buffer.ReadBool();
            this.priceMin = buffer.ReadUint();
            this.priceMax = buffer.ReadUint();
            this.decimalBit = buffer.ReadByte();
            this.decimalNotFullPrint = (PriceDecimalBitsMethod)buffer.ReadByte();
            this.decimalPrivateFont = buffer.ReadBool();
            this.decimalFont.Read(buffer);
            this.decimalAlign = buffer.ReadByte();
            this.decimalInterval = buffer.ReadSbyte();
            this.checkLength = buffer.ReadByte();
            buffer.ReadByteArray(11, false); //余白
        }
    }
    /// <summary>
    /// Price mark text with its placement, spacing and font, stored inline at the start of
    /// neo7ItemPrice.
    /// </summary>
    public class neo7ItemPriceMark
    {
        public string markCode;
        public PriceAlign align;
        public sbyte priceMarkInterval;
        public neo7ItemFont markFont;
        public neo7ItemPriceMark()
        {
            // The default mark is a single backslash character.
            this.markCode = "\\";
            this.align = PriceAlign.Bottom;
            this.priceMarkInterval = 0;
            this.markFont = new neo7ItemFont();
        }
        /// <summary>
        /// After the same-reference shortcut, the mark text (by value), alignment, interval and
        /// font must match, with the font compared through its own Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
            {
                return true;
            }
            else if (!(obj is neo7ItemPriceMark mark))
            {
                return false;
            }
            else if (mark.markCode != this.markCode)
            {
                return false;
            }
            else if (mark.align != this.align)
            {
                return false;
            }
            else if (mark.priceMarkInterval != this.priceMarkInterval)
            {
                return false;
            }
            else if (!mark.markFont.Equals(this.markFont))
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        /// <summary>
        /// Clones the font so the copy's font can be edited without touching this mark's font.
        /// </summary>
        public void CopyTo(neo7ItemPriceMark mark)
        {
            mark.markCode = this.markCode;
            mark.align = this.align;
            mark.priceMarkInterval = this.priceMarkInterval;
            mark.markFont = this.markFont.Copy();
        }
        public neo7ItemPriceMark Copy()
        {
            neo7ItemPriceMark mark = new neo7ItemPriceMark();
            this.CopyTo(mark);

            return mark;
        }

        /// <summary>
        /// The mark text goes through WriteString with the encoder and a size argument of 2, unlike
        /// the ASCII writers used elsewhere; the font block and 8 reserved bytes follow.
        /// </summary>
        public void Write(PartnerBuffer buffer, EncodeTransfer et)
        {
            buffer.WriteString(this.markCode, et, 2);
            buffer.WriteByte((byte)this.align);
            buffer.WriteSbyte(this.priceMarkInterval);
            this.markFont.Write(buffer);
            buffer.WriteReverse(8);
        }
        /// <summary>
        /// Needs an EncodeTransfer compatible with the one used by Write so ReadString returns the
        /// same mark text.
        /// </summary>
        public void Read(PartnerBuffer buffer, EncodeTransfer et)
        {
            this.markCode = buffer.ReadString(et, 2);
            this.align = (PriceAlign)buffer.ReadByte();
            this.priceMarkInterval = buffer.ReadSbyte();
            this.markFont.Read(buffer);
            buffer.ReadByteArray(8, false); //余白
        }
    }
    #endregion
}

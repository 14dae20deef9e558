/*
 * Defines per-item settings blocks for a layout: common frame and print flags, a rectangle group,
 * a text box and a tax setting. Each class sets defaults in its constructor or field initializers.
 * Equals compares the settings field by field, and CopyTo and Copy duplicate them. Write
 * serializes the settings to a PartnerBuffer and Read loads them back. Read must consume fields in
 * exactly the order and widths Write produced them, including the trailing reserved bytes, or
 * every later field in the buffer is misaligned.
 */
using System;
using System.Collections.Generic;

namespace neoXPartner
{
    /// <summary>
    /// 共通情報
    /// </summary>
    public class neo7ItemProperty
    {
        /// <summary>
        /// Packed into bits 24-27 of the word built by Write, so only values 0 to 15 survive a
        /// Write/Read round trip.
        /// </summary>
        public uint frameInterval;                  // 枠線線間
        /// <summary>
        /// Packed into the top four bits (28-31); the shift drops anything above bit 31, so values
        /// over 15 lose their upper bits on Write.
        /// </summary>
        public uint frameLineWidth;                 // 枠線線太さ
        /// <summary>
        /// Occupies two bits (22-23) when packed; an enum value above 3 would spill into the
        /// interval bits.
        /// </summary>
        public LineType frameLineType;              // 枠線種類
        public bool isPrintCross;                   // クロス印字
        public bool isHidden;                       // 非表示設定
        public bool isTransparent;                  // 印字後以外の計算に反映(透明)
        public bool isPrintOut;                     // 印字出力/非印字出力
        /// <summary>
        /// Packed into bits 20-21, directly below the line type, so it must also fit in two bits.
        /// </summary>
        public ItemRotate rotate;                   // 時計回りに回転

        public neo7ItemProperty()
        {
            this.frameLineWidth = 2;                // 枠線の線幅
            this.frameInterval = 4;                 // 枠線の空間
            this.isHidden = false;
            this.isTransparent = true;
            this.isPrintOut = true;                 // 印字出力
            this.isPrintCross = false;              // クロス印字
            this.rotate = ItemRotate.Rotate0;
            this.frameLineType = LineType.Normal;
        }

        /// <summary>
        /// Returns true at once for the same reference, since the inherited Equals is object
        /// equality here. Otherwise it requires a neo7ItemProperty whose eight fields all match;
        /// null or any other type gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
            {
                return true;
            }
            else if (!(obj is neo7ItemProperty ipr))
            {
                return false;
            }
            else if (ipr.frameInterval != this.frameInterval)
            {
                return false;
            }
            else if (ipr.frameLineWidth != this.frameLineWidth)
            {
                return false;
            }
            else if (ipr.frameLineType != this.frameLineType)
            {
                return false;
            }
            else if (ipr.isPrintCross != this.isPrintCross)
            {
                return false;
            }
            else if (ipr.isHidden != this.isHidden)
            {
                return false;
            }
            else if (ipr.isTransparent != this.isTransparent)
            {
                return false;
            }
            else if (ipr.isPrintOut != this.isPrintOut)
            {
                return false;
            }
            else if (ipr.rotate != this.rotate)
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
        /// Overwrites every field of the given instance with this one's values. All fields are
        /// value types, so the target shares nothing with the source afterwards; a null target
        /// throws on the first assignment.
        /// </summary>
        public void CopyTo(neo7ItemProperty ipr)
        {
            ipr.frameInterval = this.frameInterval;
            ipr.frameLineWidth = this.frameLineWidth;
            ipr.frameLineType = this.frameLineType;
            ipr.isHidden = this.isHidden;
            ipr.isTransparent = this.isTransparent;
            ipr.isPrintCross = this.isPrintCross;
            ipr.isPrintOut = this.isPrintOut;
            ipr.rotate = this.rotate;
        }

        /// <summary>
        /// Builds a default instance and overwrites it through CopyTo, so the result equals this
        /// one but is a separate object.
        /// </summary>
        public neo7ItemProperty Copy()
        {
            neo7ItemProperty ipr = new neo7ItemProperty();
            this.CopyTo(ipr);
            return ipr;
        }

        /// <summary>
        /// Packs every setting into one uint and writes it with a single WriteUint. The layout is
        /// width in bits 28-31, interval 24-27, line type 22-23 and rotation 20-21, then the
        /// print-out, cross, transparent and hidden flags in bits 19 down to 16. Bits 0-15 stay
        /// zero. With the defaults, width 2 gives 0x20000000, interval 4 adds 0x04000000, print-out
        /// adds 0x00080000 and transparent adds 0x00020000. That gives 0x240A0000 plus whatever the
        /// line type and rotation values contribute.
        /// </summary>
        public void Write(PartnerBuffer buffer)
        {
            uint bitData = 0;
            bitData |= this.frameLineWidth << 28;
            bitData |= this.frameInterval << 24;
            bitData |= (uint)this.frameLineType << 22;
            bitData |= (uint)this.rotate << 20;
            bitData |= (this.isPrintOut) ? (uint)0b1 << 19 : 0;
            bitData |= (this.isPrintCross) ? (uint)0b1 << 18 : 0;
            bitData |= (this.isTransparent) ? (uint)0b1 << 17 : 0;
            bitData |= (this.isHidden) ? (uint)0b1 << 16 : 0;
            buffer.WriteUint(bitData);
        }

        /// <summary>
        /// Reverses Write. Each step takes the field now at the top of the word, then shifts left
        /// by that field's width so the next field moves to the top. Tracing 0x240A0000 yields
        /// width 2, interval 4, print-out true, cross false, transparent true and hidden false.
        /// </summary>
        public void Read(PartnerBuffer buffer)
        {
            uint bitData = buffer.ReadUint();
            this.frameLineWidth = bitData >> 28; bitData = bitData << 4;
            this.frameInterval = bitData >> 28; bitData = bitData << 4;
            // After two 4-bit shifts the original bits 22-23 sit at the top, so >> 30 isolates
            // exactly the two line-type bits.
            this.frameLineType = (LineType)(bitData >> 30); bitData = bitData << 2;
            //2bit余白
            this.rotate = (ItemRotate)(bitData >> 30); bitData = bitData << 2;
            // Each flag is the single top bit after the previous shift, so it reads original bits
            // 19, 18, 17 and 16 in turn.
            this.isPrintOut = (bitData >> 31) == 0b1; bitData = bitData << 1;
            this.isPrintCross = (bitData >> 31) == 0b1; bitData = bitData << 1;
            this.isTransparent = (bitData >> 31) == 0b1; bitData = bitData << 1;
            this.isHidden = (bitData >> 31) == 0b1; bitData = bitData << 1;
            //16bit余白
        }
    }



    //部品グループ
    public class neo7ItemRectangle
    {
        public short x;
        public short y;
        public neo7ItemLineProperty line;
        public FillType fillType;
        /// <summary>
        /// Initialized only here, not in the constructor; it still travels through Equals, CopyTo,
        /// Write and Read like the other fields.
        /// </summary>
        public bool isNotPrintOutBorder = false;
        public neo7ItemRectangle()
        {
            this.x = 0;
            this.y = 0;
            this.line = new neo7ItemLineProperty();
            this.fillType = FillType.White;
        }
        /// <summary>
        /// After the same-reference shortcut, the x and y positions, the nested line (through its
        /// own Equals), the fill type and the border flag must all match.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
            {
                return true;
            }
            else if (!(obj is neo7ItemRectangle rec))
            {
                return false;
            }
            else if (rec.x != this.x)
            {
                return false;
            }
            else if (rec.y != this.y)
            {
                return false;
            }
            else if (!rec.line.Equals(this.line))
            {
                return false;
            }
            else if (rec.fillType != this.fillType)
            {
                return false;
            }
            else if (rec.isNotPrintOutBorder != this.isNotPrintOutBorder)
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
        /// Copies the value fields and gives the target its own line object through Copy, so later
        /// edits to one rectangle's line do not reach the other.
        /// </summary>
        public void CopyTo(neo7ItemRectangle rec)
        {
            rec.x = this.x;
            rec.y = this.y;
            rec.line = this.line.Copy();
            rec.fillType = this.fillType;
            rec.isNotPrintOutBorder = this.isNotPrintOutBorder;
        }
        public neo7ItemRectangle Copy()
        {
            neo7ItemRectangle rec = new neo7ItemRectangle();
            this.CopyTo(rec);

            return rec;
        }
        /// <summary>
        /// Writes position, the nested line block, fill type and border flag, then 66 reserved
        /// bytes. Read skips the same 66, so changing either count alone shifts every field that
        /// follows in the buffer.
        /// </summary>
        public void Write(PartnerBuffer buffer)
        {
            buffer.WriteShort(this.x);
            buffer.WriteShort(this.y);
            this.line.Write(buffer);
            buffer.WriteByte((byte)this.fillType);
            buffer.WriteBool(this.isNotPrintOutBorder);
            buffer.WriteReverse(66); //93-LineLeng
        }
        /// <summary>
        /// Reads in Write's order; the nested line block is read in place, so its layout is part of
        /// this one.
        /// </summary>
        public void Read(PartnerBuffer buffer)
        {
            this.x = buffer.ReadShort();
            this.y = buffer.ReadShort();
            this.line.Read(buffer);
            this.fillType = (FillType)buffer.ReadByte();
            this.isNotPrintOutBorder = buffer.ReadBool();
            buffer.ReadByteArray(66, false);
        }
    }
    //文字テキストBOX
    public class neo7ItemTextBox
    {
        public ushort width;
        public ushort height;
        public sbyte lineInterval;
        public HorAlign horAlign;
        public VerAlign verAlign;
        /// <summary>
        /// Defaults to a 300 by 300 box with line interval 4 and top-left alignment.
        /// </summary>
        public neo7ItemTextBox()
        {
            this.width = 300;
            this.height = 300;
            this.lineInterval = 4;
            this.horAlign = HorAlign.Left;
            this.verAlign = VerAlign.Top;
        }
        /// <summary>
        /// Fixed layout: width, height, the signed line interval, then the horizontal and vertical
        /// alignment as one byte each, followed by 9 reserved bytes that Read skips.
        /// </summary>
        public void Write(PartnerBuffer buffer)
        {
            buffer.WriteUshort(this.width);
            buffer.WriteUshort(this.height);
            buffer.WriteSbyte(this.lineInterval);
            buffer.WriteByte((byte)this.horAlign);
            buffer.WriteByte((byte)this.verAlign);
            buffer.WriteReverse(9);
        }
        public void Read(PartnerBuffer buffer)
        {
            this.width = buffer.ReadUshort();
            this.height = buffer.ReadUshort();
            this.lineInterval = buffer.ReadSbyte();
            this.horAlign = (HorAlign)buffer.ReadByte();
            this.verAlign = (VerAlign)buffer.ReadByte();
            buffer.ReadByteArray(9, false);
        }
        /// <summary>
        /// After the same-reference shortcut, compares size, both alignments and line interval; any
        /// difference returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
            {
                return true;
            }
            else if (!(obj is neo7ItemTextBox box))
            {
                return false;
            }
            else if (box.width != this.width || box.height != this.height)
            {
                return false;
            }
            else if (box.horAlign != this.horAlign || box.verAlign != this.verAlign)
            {
                return false;
            }
            else if (box.lineInterval != this.lineInterval)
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
        /// All five fields are value types, so the target becomes fully independent of this box.
        /// </summary>
        public void CopyTo(neo7ItemTextBox box)
        {
            box.width = width;
            box.height = height;
            box.lineInterval = lineInterval;
            box.horAlign = horAlign;
            box.verAlign = verAlign;
        }
        public neo7ItemTextBox Copy()
        {
            neo7ItemTextBox box = new neo7ItemTextBox();
            CopyTo(box);

            return box;
        }
    }
    //消費税設定
    public class neo7ItemTax
    {
        public PriceType type;
        public string inputPriceId;
        public DecimalTreament digitProcess;
        public byte priceDigitBit = 0;
        public bool isNotTreaTax = false;
        public bool isInputOtherPrice = false;
        public neo7ItemTax()
        {
            type = PriceType.None;
            inputPriceId = "";         // 見つからない場合は対象外
            digitProcess = DecimalTreament.Strip;
        }
        /// <summary>
        /// Writes type, the price item id as a 4-character ASCII field, the decimal treatment, the
        /// not-tax flag, the digit bits and the other-price flag, then 7 reserved bytes. This order
        /// differs from the field declarations, and Read follows the Write order, not the
        /// declarations.
        /// </summary>
        public void Write(PartnerBuffer buffer)
        {
            buffer.WriteByte((byte)type);
            buffer.WriteAsciiString(inputPriceId, 4);
            buffer.WriteByte((byte)digitProcess);
            buffer.WriteBool(isNotTreaTax);
            buffer.WriteByte(priceDigitBit);
            buffer.WriteBool(isInputOtherPrice);
            buffer.WriteReverse(7);//余白
        }
        public void Read(PartnerBuffer buffer)
        {
            type = (PriceType)buffer.ReadByte();
            inputPriceId = buffer.ReadAsciiString(4);
            digitProcess = (DecimalTreament)buffer.ReadByte();
            isNotTreaTax = buffer.ReadBool();
            priceDigitBit = buffer.ReadByte();
            isInputOtherPrice = buffer.ReadBool();
            buffer.ReadByteArray(7, false);
        }
        /// <summary>
        /// The id is compared by string value with !=, so an id read back with the same text
        /// matches even as a different string instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
            {
                return true;
            }
            else if (!(obj is neo7ItemTax tax))
            {
                return false;
            }
            else if (tax.type != this.type)
            {
                return false;
            }
            else if (tax.inputPriceId != this.inputPriceId)
            {
                return false;
            }
            else if (tax.digitProcess != this.digitProcess)
            {
                return false;
            }
            else if (tax.isNotTreaTax != this.isNotTreaTax)
            {
                return false;
            }
            else if (tax.isInputOtherPrice != this.isInputOtherPrice)
            {
                return false;
            }
            else if (tax.priceDigitBit != this.priceDigitBit)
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
        /// Strings are immutable, so sharing inputPriceId still leaves the copy independent of this
        /// setting.
        /// </summary>
        public void CopyTo(neo7ItemTax tax)
        {
            tax.type = type;
            tax.inputPriceId = inputPriceId;
            tax.digitProcess = digitProcess;
            tax.isInputOtherPrice = isInputOtherPrice;
            tax.priceDigitBit = priceDigitBit;
            tax.isNotTreaTax = isNotTreaTax;
        }
        public neo7ItemTax Copy()
        {
            neo7ItemTax tax = new neo7ItemTax();
            CopyTo(tax);

            return tax;
        }
    }
}

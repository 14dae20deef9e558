/*
 * Holds the settings of a discount item in one of the six types its switches handle: OldPrice,
 * NewPrice, PercentDisc, PriceDisc, Barcode and UserNo. Four nested block classes carry the
 * per-type settings. DiscPrice serves both old and new price, and DiscSub serves both percent and
 * price discount. Each block offers deep Copy/CopyTo, field-by-field Equals and a Write/Read pair
 * over a block of fixed size. The item's Write and Read handle the base item, then one type byte,
 * then only the block chosen by type, while Copy and Equals cover all six blocks.
 */
using neoXPartner;

namespace neoXPartner
{
    // 値引情報の管理
    public class neo7DiscountItem : neo7ItemBase
    {
        // 値引き価格データ
        public class DiscPrice
        {
            /// <summary>
            /// Byte length given to MakeAPartnerBuffer in both Write and Read: 0x58 = 88. Every
            /// nested block here declares this same value.
            /// </summary>
            public const int size = 0x58;

            public neo7ItemAlign align = new neo7ItemAlign();
            public neo7ItemFont font = new neo7ItemFont();
            public neo7ItemPriceMark price = new neo7ItemPriceMark();
            public bool isInsertComma = false;
            public bool isMarkBeforePrice = true;
            public neo7ItemDiscountAutoFont selectFont = new neo7ItemDiscountAutoFont();

            /// <summary>
            /// Returns a new instance filled by CopyTo, so the result shares none of the nested
            /// setting objects with this one.
            /// </summary>
            public DiscPrice Copy()
            {
                DiscPrice disc = new DiscPrice();
                CopyTo(disc);
                return disc;
            }
            /// <summary>
            /// Overwrites every field of the target. Nested objects are replaced by their own
            /// Copy() results instead of being shared, so later edits on either side do not reach
            /// the other.
            /// </summary>
            public void CopyTo(DiscPrice disc)
            {
                disc.align = align.Copy();
                disc.font = font.Copy();
                disc.price = price.Copy();
                disc.isInsertComma = isInsertComma;
                disc.isMarkBeforePrice = isMarkBeforePrice;
                disc.selectFont = selectFont.Copy();
            }
            public override bool Equals(object obj)
            {
                // 参照
                if (base.Equals(obj)) return true;

                // The check above succeeds only for the very same reference. Past it, a null or
                // non-DiscPrice argument fails the cast and compares unequal, and anything else is
                // compared field by field.
                DiscPrice disc = obj as DiscPrice;
                if (disc == null) return false;

                if (disc.align.Equals(align) == false) return false;
                if (disc.font.Equals(font) == false) return false;
                if (disc.price.Equals(price) == false) return false;
                if (disc.isInsertComma != isInsertComma) return false;
                if (disc.isMarkBeforePrice != isMarkBeforePrice) return false;

                if (disc.selectFont.Equals(selectFont) == false) return false;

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
            /// Fills a private buffer of size bytes, appends it to write and disposes it. Read
            /// takes the fields back in exactly this order, so adding or moving a field means
            /// changing both methods.
            /// </summary>
            public void Write(PartnerBuffer write, EncodeTransfer et)
            {
                PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer(size);

                align.Write(buffer);
                font.Write(buffer);
                price.Write(buffer, et);
                buffer.WriteBool(isInsertComma);
                buffer.WriteBool(isMarkBeforePrice);
                selectFont.Write(buffer, et);


                // Appending must come before Dispose, since the block's contents are still needed
                // at this point.
                write.WritePartnerBuffer(buffer);
                buffer.Dispose();
            }
            public void Read(PartnerBuffer read, EncodeTransfer et)
            {
                // Parses a block of size bytes made from read, field by field in the order Write
                // produced them.
                PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer(read, size, false);

                align.Read(buffer);
                font.Read(buffer);
                price.Read(buffer, et);
                isInsertComma = buffer.ReadBool();
                isMarkBeforePrice = buffer.ReadBool();
                selectFont.Read(buffer, et);

                buffer.Dispose();
            }
        }

        // 値引き頁割データ
        public class DiscSub
        {
            public const int size = 0x58;

            public neo7ItemAlign align = new neo7ItemAlign();
            public neo7ItemFont numberFont = new neo7ItemFont();
            public neo7ItemFont unitFont = new neo7ItemFont();
            public neo7ItemDiscountAutoFont selectFont = new neo7ItemDiscountAutoFont();
            /// <summary>
            /// Written as one byte. Read casts any byte back to PriceAlign, including values the
            /// enum does not name.
            /// </summary>
            public PriceAlign priceAlign = PriceAlign.Bottom;
            /// <summary>
            /// Signed single byte, so the range is -128 to 127.
            /// </summary>
            public sbyte priceInterval = 0;
            public bool isInsertComma = false;
            public bool isPrintHalfWhenFiftyPercent = false;
            public bool isPrintKanjiPercent = false;
            /// <summary>
            /// Written through et with a length argument of 2. It starts as an empty string so
            /// Write and Equals have a value on a fresh instance.
            /// </summary>
            public string tail = "";
            public bool isNotPrintMark = false;

            public DiscSub Copy()
            {
                DiscSub disc = new DiscSub();
                CopyTo(disc);
                return disc;
            }
            public void CopyTo(DiscSub disc)
            {
                disc.align = align.Copy();
                disc.numberFont = numberFont.Copy();
                disc.unitFont = unitFont.Copy();
                disc.selectFont = selectFont.Copy();
                disc.priceAlign = priceAlign;
                disc.priceInterval = priceInterval;
                disc.isInsertComma = isInsertComma;
                disc.isPrintHalfWhenFiftyPercent = isPrintHalfWhenFiftyPercent;
                disc.isPrintKanjiPercent = isPrintKanjiPercent;
                // Strings are immutable, so sharing the reference here is as good as a copy.
                disc.tail = tail;
                disc.isNotPrintMark = isNotPrintMark;
            }
            public override bool Equals(object obj)
            {
                // 参照
                if (base.Equals(obj)) return true;

                DiscSub disc = obj as DiscSub;
                if (disc == null) return false;

                if (disc.align.Equals(align) == false) return false;
                if (disc.numberFont.Equals(numberFont) == false) return false;
                if (disc.unitFont.Equals(unitFont) == false) return false;
                if (disc.selectFont.Equals(selectFont) == false) return false;

                if (disc.priceAlign != priceAlign) return false;
                if (disc.priceInterval != priceInterval) return false;
                if (disc.isInsertComma != isInsertComma) return false;
                if (disc.isPrintHalfWhenFiftyPercent != isPrintHalfWhenFiftyPercent) return false;
                if (disc.isPrintKanjiPercent != isPrintKanjiPercent) return false;
                // The == operator compares string contents ordinally; null and the empty string
                // are unequal.
                if (disc.tail != tail) return false;
                if (disc.isNotPrintMark != isNotPrintMark) return false;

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
            /// isNotPrintMark is written after tail, so tail's length argument of 2 must match the
            /// one in Read for isNotPrintMark to be read back from the right place.
            /// </summary>
            public void Write(PartnerBuffer write, EncodeTransfer et)
            {
                PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer(size);

                align.Write(buffer);
                numberFont.Write(buffer);
                unitFont.Write(buffer);
                selectFont.Write(buffer, et);
                buffer.WriteByte((byte)priceAlign);
                buffer.WriteSbyte(priceInterval);
                buffer.WriteBool(isInsertComma);
                buffer.WriteBool(isPrintHalfWhenFiftyPercent);
                buffer.WriteBool(isPrintKanjiPercent);
                buffer.WriteString(tail, et, 2);
                buffer.WriteBool(isNotPrintMark);


                write.WritePartnerBuffer(buffer);
                buffer.Dispose();
            }
            public void Read(PartnerBuffer read, EncodeTransfer et)
            {
                PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer(read, size, false);

                align.Read(buffer);
                numberFont.Read(buffer);
                unitFont.Read(buffer);
                selectFont.Read(buffer, et);
                priceAlign = (PriceAlign)buffer.ReadByte();
                priceInterval = buffer.ReadSbyte();
                isInsertComma = buffer.ReadBool();
                isPrintHalfWhenFiftyPercent = buffer.ReadBool();
                isPrintKanjiPercent = buffer.ReadBool();
                tail = buffer.ReadString(et, 2);
                isNotPrintMark = buffer.ReadBool();

                buffer.Dispose();
            }
        }

        // 値引きバーコードデータ
        public class DiscBarcode
        {
            public const int size = 0x58;

            /// <summary>
            /// Defaults to Code128 and is stored as one byte.
            /// </summary>
            public DiscountBarcodeType barType = DiscountBarcodeType.Code128;
            public byte moduleWidth = 0;
            /// <summary>
            /// Unsigned 16-bit height, 0 to 65535, written with WriteUshort.
            /// </summary>
            public ushort barHeight = 0;
            public bool isSpaceReserve = false;
            public bool isAddCd = false;
            public HriLocation hriLoc = HriLocation.Bottom;
            public HorAlign hriAlign = HorAlign.Center;
            public neo7ItemFont font = new neo7ItemFont();
            /// <summary>
            /// Holds eight entries from construction. CopyTo and Read fill this existing array
            /// instead of replacing it.
            /// </summary>
            public string[] children = new string[8];
            public bool isPriceCheck = false;
            public string inheritID1 = "";
            public string inheritID2 = "";

            /// <summary>
            /// Replaces the array's default null entries with empty strings, so a fresh instance
            /// compares and writes without null children.
            /// </summary>
            public DiscBarcode()
            {
                for (int i = 0; i < children.Length; i++)
                {
                    children[i] = "";
                }
            }
            public DiscBarcode Copy()
            {
                DiscBarcode disc = new DiscBarcode();
                CopyTo(disc);
                return disc;
            }
            public void CopyTo(DiscBarcode disc)
            {
                disc.barType = barType;
                disc.moduleWidth = moduleWidth;
                disc.barHeight = barHeight;
                disc.isSpaceReserve = isSpaceReserve;
                disc.isAddCd = isAddCd;
                disc.hriLoc = hriLoc;
                disc.hriAlign = hriAlign;
                disc.font = font.Copy();
                // Array.CopyTo writes element by element into the target's own array, which must
                // hold at least as many entries as this one or the call throws.
                children.CopyTo(disc.children, 0);
                disc.isPriceCheck = isPriceCheck;
                disc.inheritID1 = inheritID1;
                disc.inheritID2 = inheritID2;
            }
            public override bool Equals(object obj)
            {
                // 参照
                if (base.Equals(obj)) return true;

                DiscBarcode disc = obj as DiscBarcode;
                if (disc == null) return false;

                if (disc.barType != barType) return false;
                if (disc.moduleWidth != moduleWidth) return false;
                if (disc.barHeight != barHeight) return false;
                if (disc.isSpaceReserve != isSpaceReserve) return false;
                if (disc.isAddCd != isAddCd) return false;
                if (disc.hriLoc != hriLoc) return false;
                if (disc.hriAlign != hriAlign) return false;
                if (disc.font.Equals(font) == false) return false;
                // The loop is bounded by this instance's array length and reads the other array at
                // the same indexes.
                for (int i = 0; i < children.Length; i++)
                {
                    if (children[i] != disc.children[i]) return false;
                }
                if (disc.isPriceCheck != isPriceCheck) return false;
                if (disc.inheritID1 != inheritID1) return false;
                if (disc.inheritID2 != inheritID2) return false;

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
            /// barType, moduleWidth, hriLoc and hriAlign go out as single bytes. Read casts them
            /// back without checking their range.
            /// </summary>
            public void Write(PartnerBuffer write, EncodeTransfer et)
            {
                PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer(size);
                buffer.WriteByte((byte)barType);
                buffer.WriteByte(moduleWidth);
                buffer.WriteUshort(barHeight);
                buffer.WriteBool(isSpaceReserve);
                buffer.WriteBool(isAddCd);
                buffer.WriteByte((byte)hriLoc);
                buffer.WriteByte((byte)hriAlign);
                font.Write(buffer);
                // Each child string is written as ASCII with a length argument of 4, in array
                // order; Read fills children in the same order.
                foreach (var c in children)
                {
                    buffer.WriteAsciiString(c, 4);
                }
                buffer.WriteBool(isPriceCheck);
                // Paired with ReadByteArray(3, false) in Read, whose result is discarded. Both
                // must stay in place for inheritID1 and inheritID2 to line up.
                buffer.WriteReverse(3);
                buffer.WriteAsciiString(inheritID1, 4);
                buffer.WriteAsciiString(inheritID2, 4);

                write.WritePartnerBuffer(buffer);
                buffer.Dispose();
            }
            public void Read(PartnerBuffer read, EncodeTransfer et)
            {
                PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer(read, size, false);

                barType = (DiscountBarcodeType)buffer.ReadByte();
                moduleWidth = buffer.ReadByte();
                barHeight = buffer.ReadUshort();
                isSpaceReserve = buffer.ReadBool();
                isAddCd = buffer.ReadBool();
                hriLoc = (HriLocation)buffer.ReadByte();
                hriAlign = (HorAlign)buffer.ReadByte();
                font.Read(buffer);
                for (int i = 0; i < children.Length; i++)
                {
                    children[i] = buffer.ReadAsciiString(4);
                }
                isPriceCheck = buffer.ReadBool();
                buffer.ReadByteArray(3, false);
                inheritID1 = buffer.ReadAsciiString(4);
                inheritID2 = buffer.ReadAsciiString(4);

                buffer.Dispose();
            }
        }

        // 値引き度　専用データ
        public class DiscUser
        {
            /// <summary>
            /// Written as 0x0058, the same 88 as the other blocks.
            /// </summary>
            public const int size = 0x0058;

            public neo7ItemFont font = new neo7ItemFont();
            public neo7ItemAlign align = new neo7ItemAlign();
            public bool isShiftHalfToFull = false;
            public bool isManager = false;
            public bool isFullZero = false;
            public bool isCancelFullZeroPrint = false;

            public DiscUser Copy()
            {
                DiscUser disc = new DiscUser();
                CopyTo(disc);
                return disc;
            }
            public void CopyTo(DiscUser disc)
            {
                disc.font = font.Copy();
                disc.align = align.Copy();
                disc.isShiftHalfToFull = isShiftHalfToFull;
                disc.isManager = isManager;
                disc.isFullZero = isFullZero;
                disc.isCancelFullZeroPrint = isCancelFullZeroPrint;
            }
            public override bool Equals(object obj)
            {
                // 参照
                if (base.Equals(obj)) return true;

                DiscUser disc = obj as DiscUser;
                if (disc == null) return false;

                if (disc.font.Equals(font) == false) return false;
                if (disc.align.Equals(align) == false) return false;
                if (disc.isShiftHalfToFull != isShiftHalfToFull) return false;
                if (disc.isManager != isManager) return false;
                if (disc.isFullZero != isFullZero) return false;
                if (disc.isCancelFullZeroPrint != isCancelFullZeroPrint) return false;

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
            public void Write(PartnerBuffer write, EncodeTransfer et)
            {
                PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer(size);
                // isManager goes first in the stream although it is declared after font and align.
                // Only the order in Write and Read counts, and Read starts with it too.
                buffer.WriteBool(isManager);
                font.Write(buffer);
                align.Write(buffer);
                buffer.WriteBool(isShiftHalfToFull);
                buffer.WriteBool(isFullZero);
                buffer.WriteBool(isCancelFullZeroPrint);

                write.WritePartnerBuffer(buffer);
                buffer.Dispose();
            }
            public void Read(PartnerBuffer read, EncodeTransfer et)
            {
                PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer(read, size, false);

                isManager = buffer.ReadBool();
                font.Read(buffer);
                align.Read(buffer);
                isShiftHalfToFull = buffer.ReadBool();
                isFullZero = buffer.ReadBool();
                isCancelFullZeroPrint = buffer.ReadBool();

                buffer.Dispose();
            }
            
        }

        /// <summary>
        /// Selects the block that Write and Read serialize. With the default OldPrice, a new item
        /// writes oldPrice.
        /// </summary>
        public DiscountItemType type = DiscountItemType.OldPrice;
        /// <summary>
        /// All six blocks live as long as the item whatever its type, so changing type keeps the
        /// other blocks' settings.
        /// </summary>
        public DiscPrice oldPrice = new DiscPrice();
        public DiscPrice newPrice = new DiscPrice();
        public DiscSub priceSub = new DiscSub();
        public DiscSub percentSub = new DiscSub();
        public DiscBarcode barcode = new DiscBarcode();
        public DiscUser user = new DiscUser();

        public override neo7ItemBase Copy()
        {
            neo7DiscountItem discItem = new neo7DiscountItem();
            CopyTo(discItem);
            return discItem;
        }
        public void CopyTo(neo7DiscountItem disc)
        {
            // Base fields are copied first. Then all six blocks are copied, not only the one
            // chosen by type.
            base.CopyTo(disc);

            disc.type = type;
            disc.oldPrice = oldPrice.Copy();
            disc.newPrice = newPrice.Copy();
            disc.priceSub = priceSub.Copy();
            disc.percentSub = percentSub.Copy();
            disc.barcode = barcode.Copy();
            disc.user = user.Copy();
        }
        public override bool Equals(object obj)
        {
            // The base item's comparison must succeed before any discount field is examined; a
            // false result from it returns false at once.
            if (!base.Equals(obj)) return false;

            neo7DiscountItem disc = obj as neo7DiscountItem;
            if (disc == null) return false;

            // Every block is compared although only the one chosen by type is serialized, so two
            // items that write identical bytes can still compare unequal.
            if (disc.type != type) return false;
            if (disc.oldPrice.Equals(oldPrice) == false) return false;
            if (disc.newPrice.Equals(newPrice) == false) return false;
            if (disc.priceSub.Equals(priceSub) == false) return false;
            if (disc.percentSub.Equals(percentSub) == false) return false;
            if (disc.barcode.Equals(barcode) == false) return false;
            if (disc.user.Equals(user) == false) return false;

            return true;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        public override string ToString()
        {
            // Appends the type, e.g. the base text followed by "(DiscType: PriceDisc)".
            return base.ToString() + $"(DiscType: {type})";
        }
        /// <summary>
        /// Reads in Write's order: base fields, one type byte, then the block for that type.
        /// </summary>
        public override void Read(PartnerBuffer read, EncodeTransfer et)
        {
            base.Read(read, et);

            type = (DiscountItemType)read.ReadByte();
            // Only the chosen block is refreshed and the others keep what they held. A type
            // outside these six cases reads nothing after the type byte.
            switch (type)
            {
                case DiscountItemType.OldPrice: oldPrice.Read(read, et); break;
                case DiscountItemType.NewPrice: newPrice.Read(read, et); break;
                case DiscountItemType.PercentDisc: percentSub.Read(read, et); break;
                case DiscountItemType.PriceDisc: priceSub.Read(read, et); break;
                case DiscountItemType.Barcode: barcode.Read(read, et); break;
                case DiscountItemType.UserNo: user.Read(read, et); break;
            }
        }
        public override void Write(PartnerBuffer write, EncodeTransfer et)
        {
            base.Write(write, et);

            // Written before the block so Read knows which block follows.
            write.WriteByte((byte)type);
            // A type outside these six cases writes nothing after the type byte.
            switch (type)
            {
                case DiscountItemType.OldPrice: oldPrice.Write(write, et); break;
                case DiscountItemType.NewPrice: newPrice.Write(write, et); break;
                case DiscountItemType.PercentDisc: percentSub.Write(write, et); break;
                case DiscountItemType.PriceDisc: priceSub.Write(write, et); break;
                case DiscountItemType.Barcode: barcode.Write(write, et); break;
                case DiscountItemType.UserNo: user.Write(write, et); break;
            }
        }
    }
}

/*
 * Models one discount element that has a kind selector and one settings block per discount kind,
 * and it moves only the selected block to and from the binary stream. Read and Write first handle
 * the base item part. They then handle a 256-byte region: a 64-byte header holding the kind byte,
 * followed by the selected block. Each nested block reserves 192 bytes, so any kind fits the
 * region. Copy and CopyTo deep-clone the nested blocks through their own Copy methods, and Equals
 * compares them field by field. FromNeo7Item and ToNeo7Item map every block to and from
 * neo7DiscountItem, whatever the selected kind.
 */
using System;
using System.Collections.Generic;

namespace neoXPartner
{
    // 割引商品クラスを表します。
    public class neoXDiscountItem : neoXItemBase
    {
        /// <summary>
        /// Bytes reserved ahead of the selected settings block. Read and Write add it to
        /// DiscSub.size, so the region is 64 + 192 = 256 bytes.
        /// </summary>
        public const int headerSize = 64;

        // 割引タイプ
        public DiscountItemType type = DiscountItemType.OldPrice;

        // 旧価格割引プロパティです。
        public DiscPrice oldPrice = new DiscPrice();

        // 新価格割引プロパティです。
        public DiscPrice newPrice = new DiscPrice();

        // 値段割引プロパティです。
        public DiscSub priceSub = new DiscSub();

        // 割引率プロパティです。
        public DiscSub percentSub = new DiscSub();

        // バーコード値引きです。
        public DiscBarcode barcode = new DiscBarcode();

        // 担当者割引です。
        public DiscUser user = new DiscUser();

        /// <summary>
        /// Settings for the Input kind. DiscInput holds no fields, and its Read and Write only
        /// reserve space, so CopyTo and Equals have nothing to carry for it.
        /// </summary>
        public DiscInput input = new DiscInput();

        // コンストラクタです。
        public neoXDiscountItem()
        {
            // The base qualifier is needed because this class's own type field, a
            // DiscountItemType, hides the base item-kind field of the same name.
            base.type = ItemType.Discount;
        }

        /// <summary>
        /// Creates a fresh item and fills it through CopyTo, so the result shares no nested block
        /// objects with this one.
        /// </summary>
        public neoXDiscountItem Copy()
        {
            neoXDiscountItem ret = new neoXDiscountItem();
            CopyTo(ret);
            return ret;
        }

        /// <summary>
        /// Copies the base fields first. Each nested block is then replaced by its own Copy, so
        /// editing the target's blocks later leaves the source untouched.
        /// </summary>
        public void CopyTo(neoXDiscountItem disc)
        {
            base.CopyTo(disc);
            disc.type = this.type;
            disc.oldPrice = this.oldPrice.Copy();
            disc.newPrice = this.newPrice.Copy();
            disc.priceSub = this.priceSub.Copy();
            disc.percentSub = this.percentSub.Copy();
            disc.barcode = this.barcode.Copy();
            disc.user = this.user.Copy();
        }

        /// <summary>
        /// Requires the base part to match, then the kind, then each of the six data blocks, and
        /// returns false at the first difference.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj) == false) return false;

            neoXDiscountItem disc = obj as neoXDiscountItem;
            if (disc == null) return false;

            if (disc.type != this.type) return false;
            if (disc.oldPrice.Equals(this.oldPrice) == false) return false;
            if (disc.newPrice.Equals(this.newPrice) == false) return false;
            if (disc.priceSub.Equals(this.priceSub) == false) return false;
            if (disc.percentSub.Equals(this.percentSub) == false) return false;
            if (disc.barcode.Equals(this.barcode) == false) return false;
            if (disc.user.Equals(this.user) == false) return false;
            return true;
        }

        /// <summary>
        /// Uses only the base hash, so items that differ only in discount settings get the same
        /// hash.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Appends the kind to the base text, for example "(DiscType: PriceDisc)".
        /// </summary>
        public override string ToString()
        {
            return base.ToString() + string.Format("(DiscType: {0})", this.type);
        }

        /// <summary>
        /// Reads the base part first, because it comes before the discount region in the stream.
        /// </summary>
        public override void Read(PartnerBuffer read, EncodeTransfer et)
        {
            base.Read(read, et);
            // Carves the 256-byte discount region (64 + 192) out of the incoming buffer.
            PartnerBuffer allSub = PartnerBuffer.MakeAPartnerBuffer(read, DiscSub.size + headerSize, false);
            // The header is the first 64 bytes of that region. Only its first byte, the kind, is
            // read from it.
            PartnerBuffer head = PartnerBuffer.MakeAPartnerBuffer(allSub, headerSize, false);
            // A byte that matches no case falls to the default branch, which leaves every block as
            // it was.
            this.type = (DiscountItemType)head.ReadByte();
            head.Dispose();
            // Only the block for the chosen kind is filled from the rest of the region.
            switch (this.type)
            {
                case DiscountItemType.OldPrice:
                    this.oldPrice.Read(allSub, et);
                    break;
                case DiscountItemType.NewPrice:
                    this.newPrice.Read(allSub, et);
                    break;
                case DiscountItemType.PercentDisc:
				    this.percentSub.Read(allSub, et);
                    break;
                case DiscountItemType.PriceDisc:
				    this.priceSub.Read(allSub, et);
                    break;
                case DiscountItemType.Barcode:
                    this.barcode.Read(allSub, et);
                    break;
                case DiscountItemType.UserNo:
                    this.user.Read(allSub, et);
                    break;
                case DiscountItemType.Input:
                    this.input.Read(allSub, et);
                    break;
                default:
                    break;
            }
            // Releases the region buffer once the chosen block has been read.
            allSub.Dispose();
        }

        /// <summary>
        /// Writes the base part, then builds the 256-byte region in the same layout that Read
        /// expects.
        /// </summary>
        public override void Write(PartnerBuffer write, EncodeTransfer et)
        {
            base.Write(write, et);
            // Fresh region sized for the header plus one 192-byte block.
            PartnerBuffer allSub = PartnerBuffer.MakeAPartnerBuffer(DiscSub.size + headerSize);
            PartnerBuffer head = PartnerBuffer.MakeAPartnerBuffer(headerSize);
            // Only one byte goes into the 64-byte header.
            head.WriteByte((byte)this.type);
            // The header is placed in the region before the block, so Read finds the kind first.
            allSub.WritePartnerBuffer(head);
            head.Dispose();

            switch (this.type)
            {
                case DiscountItemType.OldPrice:
                    this.oldPrice.Write(allSub, et);
                    break;
                case DiscountItemType.NewPrice:
                    this.newPrice.Write(allSub, et);
                    break;
                case DiscountItemType.PercentDisc:
				    this.percentSub.Write(allSub, et);
                    break;
                case DiscountItemType.PriceDisc:
				    this.priceSub.Write(allSub, et);
                    break;
                case DiscountItemType.Barcode:
                    this.barcode.Write(allSub,et);
                    break;
                case DiscountItemType.UserNo:
                    this.user.Write(allSub, et);
                    break;
                case DiscountItemType.Input:
                    // For this kind, an item whose id is "%009" writes the barcode block and any
                    // other id writes the empty input block. Both are 192 bytes, so the region
                    // keeps the same size either way.
                    if (this.id == "%009")
                    {
                        this.barcode.Write(allSub, et);
                    }
                    else
                    {
                        this.input.Write(allSub, et);
                    }
                    break;
                default:
                    break;
            }
            // Appends the finished region after the base part.
            write.WritePartnerBuffer(allSub);
            allSub.Dispose();
        }

        /// <summary>
        /// The cast to neo7ItemBase selects the base-class overload. Without it, overload
        /// resolution would pick this method again and recurse.
        /// </summary>
        public void FromNeo7Item(neo7DiscountItem item)
        {
            this.FromNeo7Item((neo7ItemBase)item);

            // Every block is converted, not just the one for the selected kind, so switching kinds
            // later keeps converted settings.
            this.type = item.type;
            this.oldPrice.FromNeo7DiscBarcodeDiscPrice(item.oldPrice);
            this.newPrice.FromNeo7DiscBarcodeDiscPrice(item.newPrice);
            this.percentSub.FromNeo7DiscBarcodeDiscSub(item.percentSub);
            this.priceSub.FromNeo7DiscBarcodeDiscSub(item.priceSub);
            this.barcode.FromNeo7DiscBarcodeDiscBarcode(item.barcode);
            this.user.FromNeo7DiscBarcodeDiscUser(item.user);
        }

        /// <summary>
        /// ToNeo7Item(ret) fills the base fields of the new neo7 item, and this method then copies
        /// the kind and the six blocks.
        /// </summary>
        public neo7DiscountItem ToNeo7Item()
        {
            neo7DiscountItem ret = new neo7DiscountItem();
            this.ToNeo7Item(ret);
            
            ret.type = this.type;
            ret.oldPrice = this.oldPrice.ToNeo7DiscBarcodeDiscPrice();
            ret.newPrice = this.newPrice.ToNeo7DiscBarcodeDiscPrice();
            ret.percentSub = this.percentSub.ToNeo7DiscBarcodeDiscSub();
            ret.priceSub = this.priceSub.ToNeo7DiscBarcodeDiscSub();
            ret.barcode = this.barcode.ToNeo7DiscBarcodeDiscBarcode();
            ret.user = this.user.ToNeo7DiscBarcodeDiscUser();
            return ret;
        }
        #region DiscPrice
        /// <summary>
        /// Display settings for the old-price and new-price kinds. Its serialized form is a
        /// 192-byte block.
        /// </summary>
        public class DiscPrice
        {
            /// <summary>
            /// 64 * 3 = 192 bytes, the same reservation every block uses, so the outer region can
            /// hold any kind.
            /// </summary>
            public const int size = 64 * 3;

            public neoXItemAlign align = new neoXItemAlign();
            public neoXItemFont font = new neoXItemFont();
            public neoXItemPrice price = new neoXItemPrice();
            public bool isInsertComma = false;
            public bool isMarkBeforePrice = true;
            public neoXItemDiscountAutoFont selectFont = new neoXItemDiscountAutoFont();

            public DiscPrice Copy()
            {
                DiscPrice ret = new DiscPrice();
                CopyTo(ret);
                return ret;
            }

            /// <summary>
            /// Clones the object-typed fields through their Copy methods and assigns the two flags
            /// directly.
            /// </summary>
            public void CopyTo(DiscPrice disc)
            {
                disc.align = this.align.Copy();
                disc.font = this.font.Copy();
                disc.price = this.price.Copy();
                disc.isInsertComma = this.isInsertComma;
                disc.isMarkBeforePrice = this.isMarkBeforePrice;
                disc.selectFont = this.selectFont.Copy();
            }

            /// <summary>
            /// A reference-equal argument returns true at once. Otherwise each field is compared in
            /// turn.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (base.Equals(obj)) return true;

                DiscPrice disc = obj as DiscPrice;
                if (disc == null) return false;

                if (disc.align.Equals(this.align) == false) return false;
                if (disc.font.Equals(this.font) == false) return false;
                if (disc.price.Equals(this.price) == false) return false;
                if (disc.isInsertComma != this.isInsertComma) return false;
                if (disc.isMarkBeforePrice != this.isMarkBeforePrice) return false;
                if (disc.selectFont.Equals(this.selectFont) == false) return false;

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
            /// Writes the fields into a fresh 192-byte buffer in a fixed order that Read must
            /// follow exactly.
            /// </summary>
            public void Write(PartnerBuffer write, EncodeTransfer et)
            {
                PartnerBuffer data = PartnerBuffer.MakeAPartnerBuffer(size);

                this.align.Write(data);
                this.font.Write(data);
				this.price.Write(data, et);
                data.WriteBool(this.isInsertComma);
                data.WriteBool(this.isMarkBeforePrice);
                this.selectFont.Write(data, et);

                // The whole block is appended to the caller's buffer in one step.
                write.WritePartnerBuffer(data);
                data.Dispose();
            }
            /// <summary>
            /// Reads a 192-byte sub-buffer in the same field order that Write uses.
            /// </summary>
            public void Read(PartnerBuffer read, EncodeTransfer et)
            {
                PartnerBuffer data = PartnerBuffer.MakeAPartnerBuffer(read, size, false);
                this.align.Read(data);
                this.font.Read(data);
				this.price.Read(data, et);
                this.isInsertComma = data.ReadBool();
                this.isMarkBeforePrice = data.ReadBool();
                this.selectFont.Read(data, et);
                data.Dispose();
            }

            /// <summary>
            /// The neo7 block keeps only the price mark. It is wrapped in a temporary neo7ItemPrice
            /// so the existing FromNeo7ItemPrice conversion can be reused.
            /// </summary>
            public void FromNeo7DiscBarcodeDiscPrice(neo7DiscountItem.DiscPrice dp)
            {
                this.align.FromNeo7ItemAlign(dp.align);
                this.font.FromNeo7ItemFont(dp.font);
                neo7ItemPrice dummyNeo7ItemPrice = new neo7ItemPrice();
                // The mark is copied, so the temporary wrapper does not share it with the source.
                dummyNeo7ItemPrice.priceMark = dp.price.Copy();
                this.price.FromNeo7ItemPrice(dummyNeo7ItemPrice);
                this.isInsertComma = dp.isInsertComma;
                this.isMarkBeforePrice = dp.isMarkBeforePrice;
                // Narrows an unsigned 16-bit size to short. In the default unchecked context,
                // 40000 becomes -25536.
                this.selectFont.autoSelectFontSize = (short)dp.selectFont.autoSelectFontSize;
                this.selectFont.isAutoSelectFont = dp.selectFont.isAutoSelectFont;
                this.selectFont.percentHeight = dp.selectFont.percentHeight;
            }

            public neo7DiscountItem.DiscPrice ToNeo7DiscBarcodeDiscPrice()
            {
                neo7DiscountItem.DiscPrice ret = new neo7DiscountItem.DiscPrice();
                ret.align = this.align.ToNeo7ItemAlign();
                ret.font = this.font.ToNeo7ItemFont();
                // Converts the whole price and then keeps only a copy of its mark, which is all
                // the neo7 block stores.
                ret.price = this.price.ToNeo7ItemPrice().priceMark.Copy();
                ret.isInsertComma = this.isInsertComma;
                ret.isMarkBeforePrice = this.isMarkBeforePrice;
                // Widens back to ushort. A stored -25536 returns to 40000, and -1 becomes 65535.
                ret.selectFont.autoSelectFontSize = (ushort)this.selectFont.autoSelectFontSize;
                ret.selectFont.isAutoSelectFont = this.selectFont.isAutoSelectFont;
                ret.selectFont.percentHeight = this.selectFont.percentHeight;
                return ret;
            }
        }
        #endregion

        #region DiscSub
        /// <summary>
        /// Display settings shared by the percent-off and amount-off kinds. Its serialized form is
        /// a 192-byte block.
        /// </summary>
        public class DiscSub
        {
            public const int size = 64 * 3;

            public neoXItemAlign align = new neoXItemAlign();
            public neoXItemFont numberFont = new neoXItemFont();
            public neoXItemFont unitFont = new neoXItemFont();
            public neoXItemDiscountAutoFont selectFont = new neoXItemDiscountAutoFont();
            public PriceAlign priceAlign = PriceAlign.Bottom;
            public sbyte priceInterval = 0;
            public bool isInsertComma = false;
            public bool isPrintHalfWhenFiftyPercent = false;
            public bool isPrintKanjiPercent = false;
            public string tail = "";
            public bool isNotPrintMark = false;

            public DiscSub Copy()
            {
                DiscSub ret = new DiscSub();
                CopyTo(ret);
                return ret;
            }

            /// <summary>
            /// Fonts, alignment and auto-font settings are cloned. The enum, number, flag and
            /// string fields are assigned directly.
            /// </summary>
            public void CopyTo(DiscSub disc)
            {
                disc.align = this.align.Copy();
                disc.numberFont = this.numberFont.Copy();
                disc.unitFont = this.unitFont.Copy();
                disc.selectFont = this.selectFont.Copy();
                disc.priceAlign = this.priceAlign;
                disc.priceInterval = this.priceInterval;
                disc.isInsertComma = this.isInsertComma;
                disc.isPrintHalfWhenFiftyPercent = this.isPrintHalfWhenFiftyPercent;
                disc.isPrintKanjiPercent = this.isPrintKanjiPercent;
                disc.tail = this.tail;
                disc.isNotPrintMark = this.isNotPrintMark;
            }

            /// <summary>
            /// A reference-equal argument returns true at once. Otherwise all eleven fields are
            /// compared, and tail is compared by string value.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (base.Equals(obj)) return true;

                DiscSub disc = obj as DiscSub;
                if (disc == null) return false;

                if (disc.align.Equals(this.align) == false) return false;
                if (disc.numberFont.Equals(this.numberFont) == false) return false;
                if (disc.unitFont.Equals(this.unitFont) == false) return false;
                if (disc.selectFont.Equals(this.selectFont) == false) return false;
                if (disc.priceAlign != this.priceAlign) return false;
                if (disc.priceInterval != this.priceInterval) return false;
                if (disc.isInsertComma != this.isInsertComma) return false;
                if (disc.isPrintHalfWhenFiftyPercent != this.isPrintHalfWhenFiftyPercent) return false;
                if (disc.isPrintKanjiPercent != this.isPrintKanjiPercent) return false;
                if (disc.tail != this.tail) return false;
                if (disc.isNotPrintMark != this.isNotPrintMark) return false;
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
            /// Field order here defines the 192-byte layout that Read consumes.
            /// </summary>
            public void Write(PartnerBuffer write, EncodeTransfer et)
            {
                PartnerBuffer data = PartnerBuffer.MakeAPartnerBuffer(size);
                this.align.Write(data);
                this.numberFont.Write(data);
                this.unitFont.Write(data);
                this.selectFont.Write(data, et);
                data.WriteByte((byte)this.priceAlign);
                data.WriteSbyte(this.priceInterval);
                data.WriteBool(this.isInsertComma);
                data.WriteBool(this.isPrintHalfWhenFiftyPercent);
                data.WriteBool(this.isPrintKanjiPercent);
				// The tail text goes through the encoding helper with the argument 2, and Read
				// passes the same argument back.
				data.WriteString(this.tail, et, 2);
                data.WriteBool(this.isNotPrintMark);

                write.WritePartnerBuffer(data);
                data.Dispose();
            }

            /// <summary>
            /// Mirrors Write field for field. Changing the order in one without the other shifts
            /// every later field.
            /// </summary>
            public void Read(PartnerBuffer read, EncodeTransfer et)
            {
                PartnerBuffer data = PartnerBuffer.MakeAPartnerBuffer(read, size, false);
                this.align.Read(data);
                this.numberFont.Read(data);
                this.unitFont.Read(data);
                this.selectFont.Read(data, et);
                this.priceAlign = (PriceAlign)data.ReadByte();
                this.priceInterval = data.ReadSbyte();
                this.isInsertComma = data.ReadBool();
                this.isPrintHalfWhenFiftyPercent = data.ReadBool();
                this.isPrintKanjiPercent = data.ReadBool();
				this.tail = data.ReadString(et, 2);
                this.isNotPrintMark = data.ReadBool();

                data.Dispose();
            }

            /// <summary>
            /// Copies the neo7 block field by field. Fonts and alignment go through their own
            /// converters.
            /// </summary>
            public void FromNeo7DiscBarcodeDiscSub(neo7DiscountItem.DiscSub dp)
            {
                this.align.FromNeo7ItemAlign(dp.align);
                this.numberFont.FromNeo7ItemFont(dp.numberFont);
                this.unitFont.FromNeo7ItemFont(dp.unitFont);
                this.selectFont.isAutoSelectFont = dp.selectFont.isAutoSelectFont;
                // Same unchecked ushort-to-short narrowing as in DiscPrice. For example, 50000
                // becomes -15536.
                this.selectFont.autoSelectFontSize = (short)dp.selectFont.autoSelectFontSize;
                this.selectFont.percentHeight = dp.selectFont.percentHeight;
                this.priceAlign = dp.priceAlign;
                this.priceInterval = dp.priceInterval;
                this.isInsertComma = dp.isInsertComma;
                this.isPrintHalfWhenFiftyPercent = dp.isPrintHalfWhenFiftyPercent;
                this.isPrintKanjiPercent = dp.isPrintKanjiPercent;
                this.tail = dp.tail;
                this.isNotPrintMark = dp.isNotPrintMark;
            }

            public neo7DiscountItem.DiscSub ToNeo7DiscBarcodeDiscSub()
            {
                neo7DiscountItem.DiscSub ret = new neo7DiscountItem.DiscSub();
                ret.align = this.align.ToNeo7ItemAlign();
                ret.numberFont = this.numberFont.ToNeo7ItemFont();
                ret.unitFont = this.unitFont.ToNeo7ItemFont();
                ret.selectFont.isAutoSelectFont = this.selectFont.isAutoSelectFont;
                // Widens back to ushort, which restores the value a negative short came from.
                ret.selectFont.autoSelectFontSize = (ushort)this.selectFont.autoSelectFontSize;
                ret.selectFont.percentHeight = this.selectFont.percentHeight;
                ret.priceAlign = this.priceAlign;
                ret.priceInterval = this.priceInterval;
                ret.isInsertComma = this.isInsertComma;
                ret.isPrintHalfWhenFiftyPercent = this.isPrintHalfWhenFiftyPercent;
                ret.isPrintKanjiPercent = this.isPrintKanjiPercent;
                ret.tail = this.tail;
                ret.isNotPrintMark = this.isNotPrintMark;
                return ret;
            }
        }
        #endregion

        #region DiscBarcode
        /// <summary>
        /// Barcode settings for the barcode kind, with a fixed table of 32 text entries. Its
        /// serialized form is a 192-byte block.
        /// </summary>
        public class DiscBarcode
        {
            public const int size = 64 * 3;
            public DiscountBarcodeType barType = DiscountBarcodeType.Code128;
            public byte moduleWidth = 0;
            public short barHeight = 0;
            public bool isSpaceReserve = false;
            public bool isAddCd = false;
            public HriLocation hriLoc = HriLocation.Bottom;
            public HorAlign hriAlign = HorAlign.Center;
            public neoXItemFont font = new neoXItemFont();
            /// <summary>
            /// Fixed table of 32 entries. CopyTo, Equals, Read and Write all depend on this length.
            /// </summary>
            public string[] children = new string[32];
            public bool isPriceCheck = false;
            public string inheritID1 = "";
            public string inheritID2 = "";

            public DiscBarcode()
            {
                // Starts every entry as an empty string, not null.
                for (int i = 0; i < children.Length; i++)
                {
                    this.children[i] = "";
                }
            }

            public DiscBarcode Copy()
            {
                DiscBarcode ret = new DiscBarcode();
                CopyTo(ret);
                return ret;
            }

            /// <summary>
            /// Copies the table element by element into the target's existing array, which has the
            /// same 32 entries because every instance builds one.
            /// </summary>
            public void CopyTo(DiscBarcode disc)
            {
                disc.barType = this.barType;
                disc.moduleWidth = this.moduleWidth;
                disc.barHeight = this.barHeight;
                disc.isSpaceReserve = this.isSpaceReserve;
                disc.isAddCd = this.isAddCd;
                disc.hriLoc = this.hriLoc;
                disc.hriAlign = this.hriAlign;
                disc.font = this.font.Copy();
                this.children.CopyTo(disc.children, 0);
                disc.isPriceCheck = this.isPriceCheck;
                disc.inheritID1 = this.inheritID1;
                disc.inheritID2 = this.inheritID2;
            }

            public override bool Equals(object obj)
            {
                if (base.Equals(obj)) return true;

                DiscBarcode disc = obj as DiscBarcode;
                if (disc == null) return false;

                if (disc.barType != this.barType) return false;
                if (disc.moduleWidth != this.moduleWidth) return false;
                if (disc.barHeight != this.barHeight) return false;
                if (disc.isSpaceReserve != this.isSpaceReserve) return false;
                if (disc.isAddCd != this.isAddCd) return false;
                if (disc.hriLoc != this.hriLoc) return false;
                if (disc.hriAlign != this.hriAlign) return false;
                if (disc.font.Equals(this.font) == false) return false;
                // Compares the entries by position, up to this table's length.
                for (int i = 0; i < this.children.Length; i++)
                {
                    if (this.children[i] != disc.children[i]) return false;
                }
                if (disc.isPriceCheck != this.isPriceCheck) return false;
                if (disc.inheritID1 != this.inheritID1) return false;
                if (disc.inheritID2 != this.inheritID2) return false;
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
            /// inheritID1 and inheritID2 are not part of this binary layout. They travel only
            /// through Copy, Equals and the neo7 conversion.
            /// </summary>
            public void Write(PartnerBuffer write, EncodeTransfer et)
            {
                PartnerBuffer data = PartnerBuffer.MakeAPartnerBuffer(size);
                data.WriteByte((byte)this.barType);
                data.WriteByte(this.moduleWidth);
                data.WriteShort(this.barHeight);
                data.WriteBool(this.isSpaceReserve);
                data.WriteBool(this.isAddCd);
                data.WriteByte((byte)this.hriLoc);
                data.WriteByte((byte)this.hriAlign);
                this.font.Write(data);
                // Each of the 32 entries is written with the argument 4, and Read uses the same
                // argument for every entry.
                foreach (string s in this.children)
                {
                    data.WriteAsciiString(s, 4);
                }
                data.WriteBool(this.isPriceCheck);

                write.WritePartnerBuffer(data);
                data.Dispose();
            }
            /// <summary>
            /// Reads the fields in Write's order. The two inherit IDs keep whatever values they
            /// already had.
            /// </summary>
            public void Read(PartnerBuffer read, EncodeTransfer et)
            {
                PartnerBuffer data = PartnerBuffer.MakeAPartnerBuffer(read, size, false);
                this.barType = (DiscountBarcodeType)data.ReadByte();
                this.moduleWidth = data.ReadByte();
                this.barHeight = data.ReadShort();
                this.isSpaceReserve = data.ReadBool();
                this.isAddCd = data.ReadBool();
                this.hriLoc = (HriLocation)data.ReadByte();
                this.hriAlign = (HorAlign)data.ReadByte();
                this.font.Read(data);
                for (int i = 0; i < this.children.Length; i++)
                {
                    this.children[i] = data.ReadAsciiString(4);
                }
                this.isPriceCheck = data.ReadBool();

                data.Dispose();
            }

            public void FromNeo7DiscBarcodeDiscBarcode(neo7DiscountItem.DiscBarcode dp)
            {
                this.barType = dp.barType;
                this.moduleWidth = dp.moduleWidth;
                // Narrows the neo7 height to short. Under unchecked conversion, a value above
                // 32767 turns negative.
                this.barHeight = (short)dp.barHeight;
                this.isSpaceReserve = dp.isSpaceReserve;
                this.isAddCd = dp.isAddCd;
                this.hriLoc = dp.hriLoc;
                this.hriAlign = dp.hriAlign;
                this.font.FromNeo7ItemFont(dp.font);
                // Copies entries position by position until either table runs out.
                for (int i = 0; i < this.children.Length; i++)
                {
                    if (i >= dp.children.Length)
                    {
                        break;
                    }
                    this.children[i] = dp.children[i];
                }
                dp.children.CopyTo(this.children, 0);
                this.isPriceCheck = dp.isPriceCheck;
                this.inheritID1 = dp.inheritID1;
                this.inheritID2 = dp.inheritID2;
            }

            public neo7DiscountItem.DiscBarcode ToNeo7DiscBarcodeDiscBarcode()
            {
                neo7DiscountItem.DiscBarcode ret = new neo7DiscountItem.DiscBarcode();
                ret.barType = this.barType;
                ret.moduleWidth = this.moduleWidth;
                // Widens the height back to ushort, so a negative short maps to the value it came
                // from.
                ret.barHeight = (ushort)this.barHeight;
                ret.isSpaceReserve = this.isSpaceReserve;
                ret.isAddCd = this.isAddCd;
                ret.hriLoc = this.hriLoc;
                ret.hriAlign = this.hriAlign;
                ret.font = this.font.ToNeo7ItemFont();
                for (int i = 0; i < ret.children.Length; i++)
                {
                    ret.children[i] = this.children[i];
                }
                ret.isPriceCheck = this.isPriceCheck;
                ret.inheritID1 = this.inheritID1;
                ret.inheritID2 = this.inheritID2;
                return ret;
            }
        }
        #endregion

        #region DiscUser
        /// <summary>
        /// Settings for the staff-number discount kind. Its serialized form is a 192-byte block.
        /// </summary>
        public class DiscUser
        {
            public const int size = 64 * 3;
            public neoXItemFont font = new neoXItemFont();
            public neoXItemAlign align = new neoXItemAlign();
            public bool isShiftHalfToFull = false;
            public bool isManager = false;
            public bool isFullZero = false;
            public bool isCancelFullZeroPrint = false;

            public DiscUser Copy()
            {
                DiscUser ret = new DiscUser();
                CopyTo(ret);
                return ret;
            }

            public void CopyTo(DiscUser disc)
            {
                disc.font = this.font.Copy();
                disc.align = this.align.Copy();
                disc.isShiftHalfToFull = this.isShiftHalfToFull;
                disc.isManager = this.isManager;
                disc.isFullZero = this.isFullZero;
                disc.isCancelFullZeroPrint = this.isCancelFullZeroPrint;
            }

            public override bool Equals(object obj)
            {
                // A reference-equal argument returns true at once. Otherwise the two objects and
                // the four flags are compared.
                if (base.Equals(obj)) return true;

                DiscUser disc = obj as DiscUser;
                if (disc == null) return false;

                if (disc.font.Equals(this.font) == false) return false;
                if (disc.align.Equals(this.align) == false) return false;
                if (disc.isShiftHalfToFull != this.isShiftHalfToFull) return false;
                if (disc.isManager != this.isManager) return false;
                if (disc.isFullZero != this.isFullZero) return false;
                if (disc.isCancelFullZeroPrint != this.isCancelFullZeroPrint) return false;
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
            /// isManager is written first, ahead of font and alignment, and Read keeps that same
            /// order.
            /// </summary>
            public void Write(PartnerBuffer write, EncodeTransfer et)
            {
                PartnerBuffer data = PartnerBuffer.MakeAPartnerBuffer(size);
                data.WriteBool(this.isManager);
                this.font.Write(data);
                this.align.Write(data);
                data.WriteBool(this.isShiftHalfToFull);
                data.WriteBool(this.isFullZero);
                data.WriteBool(this.isCancelFullZeroPrint);

                write.WritePartnerBuffer(data);
                data.Dispose();
            }
            /// <summary>
            /// Field order must match Write. isManager comes first, then font, alignment and the
            /// remaining flags.
            /// </summary>
            public void Read(PartnerBuffer read, EncodeTransfer et)
            {
                PartnerBuffer data = PartnerBuffer.MakeAPartnerBuffer(read, size, false);
                this.isManager = data.ReadBool();
                this.font.Read(data);
                this.align.Read(data);
                this.isShiftHalfToFull = data.ReadBool();
                this.isFullZero = data.ReadBool();
                this.isCancelFullZeroPrint = data.ReadBool();
                data.Dispose();
            }

            /// <summary>
            /// Field-by-field copy from the neo7 block. Font and alignment use their own
            /// converters.
            /// </summary>
            public void FromNeo7DiscBarcodeDiscUser(neo7DiscountItem.DiscUser dp)
            {
                this.isManager = dp.isManager;
                this.font.FromNeo7ItemFont(dp.font);
                this.align.FromNeo7ItemAlign(dp.align);
                this.isShiftHalfToFull = dp.isShiftHalfToFull;
                this.isFullZero = dp.isFullZero;
                this.isCancelFullZeroPrint = dp.isCancelFullZeroPrint;
            }

            public neo7DiscountItem.DiscUser ToNeo7DiscBarcodeDiscUser()
            {
                neo7DiscountItem.DiscUser ret = new neo7DiscountItem.DiscUser();
                ret.isManager = this.isManager;
                ret.font = this.font.ToNeo7ItemFont();
                ret.align = this.align.ToNeo7ItemAlign();
                ret.isShiftHalfToFull = this.isShiftHalfToFull;
                ret.isFullZero = this.isFullZero;
                ret.isCancelFullZeroPrint = this.isCancelFullZeroPrint;
                return ret;
            }
        }
        #endregion

        // 入力値引き
        #region DiscInput
        public class DiscInput
        {
            /// <summary>
            /// Same 192-byte reservation as the other blocks, so the Input kind keeps the outer
            /// region's size.
            /// </summary>
            public const int size = 64 * 3;

            /// <summary>
            /// Writes an empty 192-byte block, which keeps the region layout the same as for the
            /// other kinds.
            /// </summary>
            public void Write(PartnerBuffer write, EncodeTransfer et)
            {
                PartnerBuffer data = PartnerBuffer.MakeAPartnerBuffer(size);

                write.WritePartnerBuffer(data);
                data.Dispose();
            }
            /// <summary>
            /// Takes a 192-byte sub-buffer from the caller and disposes it without reading any
            /// fields.
            /// </summary>
            public void Read(PartnerBuffer read, EncodeTransfer et)
            {
                PartnerBuffer data = PartnerBuffer.MakeAPartnerBuffer(read, size, false);

                data.Dispose();
            }
        }
        #endregion
    }
}

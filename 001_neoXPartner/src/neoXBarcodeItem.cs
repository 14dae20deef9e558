/*
 * Describes a barcode item on a label and moves it between the binary record in a PartnerBuffer,
 * the neo7 item type, and deep copies. Common item fields go through neoXItemBase first. A
 * 256-size block follows, holding the barcode type, number ring, font and only the one symbology
 * configuration that matches barType, then a pad byte and the voice number. Read must take fields
 * in exactly Write's order, because a switch on the barType just read decides which configuration
 * comes next. Converting from neo7 also derives from the barcode type which character sets the
 * item accepts.
 */
namespace neoXPartner
{
    /// <summary>
    /// 基础条码条目
    /// </summary>
    public class neoXBarcodeItem:neoXItemBase
    {
        /// <summary>
        /// 条形码类型
        /// </summary>
        public BarcodeType barType;
        /// <summary>
        /// 数字环
        /// </summary>
        public neoXItemNumberRing numberRing;
        /// <summary>
        /// 字体
        /// </summary>
        public neoXItemFont myFont;
        /// <summary>
        /// 条码配置
        /// </summary>
        public neoXItemBarcode barcode;
        /// <summary>
        /// RSS配置
        /// </summary>
        public neoXItemRSS rss;
        /// <summary>
        /// 二维码配置
        /// </summary>
        public neoXItemQR qr;
        /// <summary>
        /// Pdf417配置
        /// </summary>
        public neoXItemPdf417 pdf;
        /// <summary>
        /// 从键盘输入时是否只允许输入数字
        /// V109时新增
        /// </summary>
        public bool isInputNumberOnly = false;
        /// <summary>
        /// 强制提问前保存的录音编号
        /// V109时新增
        /// </summary>
        public short voiceInput = 0;//0 表示未设置

        /// <summary>
        /// Defaults to an EAN13 code with 13 input digits, printLen equal to dataLen, keyboard
        /// input as the source and font number 3. Every configuration object is created here, so
        /// later Copy, Equals and Write calls find none of them null.
        /// </summary>
        public neoXBarcodeItem()
        {
            this.barType = BarcodeType.EAN13;
            this.dataLen = 13;
            this.printLen = this.dataLen;
            this.dataSource = DataSource.Input;

            numberRing = new neoXItemNumberRing();
            myFont = new neoXItemFont();
            barcode = new neoXItemBarcode();
            rss = new neoXItemRSS();
            qr = new neoXItemQR();
            pdf = new neoXItemPdf417();

            this.type = ItemType.Barcode;
            this.myFont.fontNo = 3; ;
            this.caption = "barcode";
        }

        /// <summary>
        /// Each nested configuration is copied with its own Copy, so the target shares no mutable
        /// object with this item.
        /// </summary>
        public void CopyTo(neoXBarcodeItem bar)
        {
            base.CopyTo(bar);
            bar.barType = this.barType;
            bar.numberRing = this.numberRing.Copy();
            bar.myFont = this.myFont.Copy();
            bar.qr = this.qr.Copy();
            bar.rss = this.rss.Copy();
            bar.pdf = this.pdf.Copy();
            bar.barcode = this.barcode.Copy();
            bar.isInputNumberOnly = this.isInputNumberOnly;
            bar.voiceInput = this.voiceInput;
        }

        public neoXBarcodeItem Copy()
        {
            neoXBarcodeItem r = new neoXBarcodeItem();
            this.CopyTo(r);
            return r;
        }

        /// <summary>
        /// Returns false early if the base comparison fails. The number ring is compared only when
        /// at least one side uses one, so two items without a ring match even if their ring
        /// settings differ. All four symbology configurations are compared, though only one is
        /// written.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!base.Equals(obj)) return false;
            neoXBarcodeItem barcode = obj as neoXBarcodeItem;
            if (barcode == null) return false;
            if (barcode.barType != this.barType) return false;
            if ((barcode.numberRing.type != NumberRingType.None || this.numberRing.type != NumberRingType.None) && (!barcode.numberRing.Equals(this.numberRing))) return false;
            if (!barcode.barcode.Equals(this.barcode)) return false;
            if (!barcode.qr.Equals(this.qr)) return false;
            if (!barcode.rss.Equals(this.rss)) return false;
            if (!barcode.pdf.Equals(this.pdf)) return false;
            if (!barcode.myFont.Equals(this.myFont)) return false;
            if (barcode.isInputNumberOnly != isInputNumberOnly) return false;
            if (barcode.voiceInput != voiceInput) return false;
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

        public override void Write(PartnerBuffer write, EncodeTransfer et)
        {
            base.Write(write, et);
            // Item-specific fields go into a separate buffer of size 256, which is appended to
            // write as one block after the base fields.
            PartnerBuffer t = PartnerBuffer.MakeAPartnerBuffer(256);
            t.WriteInt((int)barType);

            numberRing.Write(t);
            myFont.Write(t);

            // Only the configuration for the current type is written: QR and GS1QR share qr, RSS
            // uses rss, PDF417 uses pdf, and every other type, EAN13 included, uses barcode. Read
            // applies the same switch, so the two must be changed together.
            switch (barType)
            {
                case BarcodeType.QR:
                case BarcodeType.GS1QR:
                    qr.Write(t);
                    break;
                case BarcodeType.RSS:
                    rss.Write(t);
                    break;
                case BarcodeType.PDF417:
                    pdf.Write(t);
                    break;
                default:
                    barcode.Write(t);
                    break;
            }
            t.WriteByte(0); //1个字节空格
            t.WriteShort(voiceInput); //2个字节录音编号
            write.WritePartnerBuffer(t);
            t.Dispose();
        }

        public override void Read(PartnerBuffer read, EncodeTransfer et)
        {
            base.Read(read, et);
            // Reads a 256-size block made from read, mirroring Write field for field; barType must
            // be read first because it selects the configuration that follows.
            PartnerBuffer t = PartnerBuffer.MakeAPartnerBuffer(read, 256, false);
            this.barType = (BarcodeType)t.ReadInt();

            numberRing.Read(t);
            myFont.Read(t);

            switch (barType)
            {
                case BarcodeType.QR:
                case BarcodeType.GS1QR:
                    qr.Read(t);
                    break;
                case BarcodeType.RSS:
                    rss.Read(t);
                    break;
                case BarcodeType.PDF417:
                    pdf.Read(t);
                    break;
                default:
                    barcode.Read(t);
                    break;
            }
            t.ReadByte();//place 1 byte
            this.voiceInput = t.ReadShort();//place 2 bytes
            t.Dispose();


            // A record with no character set is treated as digits-only, the same as the default
            // case in FromNeo7Item.
            if (this.dataSet == ItemDataSet.None)
            {
                this.dataSet = ItemDataSet.Number;
            }
        }

        /// <summary>
        /// All four symbology configurations are imported whatever the type; dataSet is then
        /// derived from barType.
        /// </summary>
        public void FromNeo7Item(neo7BarcodeItem bar)
        {
            base.FromNeo7Item(bar);
            this.barType = bar.barType;

            numberRing.FromNeo7ItemNumberRing(bar.numberRing, bar.numberRingAdd);
            myFont.FromNeo7ItemFont(bar.myFont);

            qr.FromNeo7ItemQR(bar.qr);
            rss.FromNeo7ItemRss(bar.rss);
            pdf.FromNeo7ItemPdf417(bar.pdf);
            barcode.FromNeo7ItemBarcode(bar.barcode);

            // Code128, Code39, Codabar, PDF417 and the two expanded RSS variants accept digits,
            // marks and letters; QR and GS1QR accept everything; any other type, including other
            // RSS kinds, is digits-only. For example, RSS of type RssExpandedStandard gets Number
            // | Mark | Letter, while EAN13 gets Number.
            if (barType == BarcodeType.CODE128 ||
                barType == BarcodeType.CODE39 ||
                barType == BarcodeType.CODEBAR ||
                barType == BarcodeType.PDF417 ||
                (barType == BarcodeType.RSS && (this.rss.type == RssType.RssExpandedStacked || this.rss.type == RssType.RssExpandedStandard)))
            {
                this.dataSet = ItemDataSet.Number | ItemDataSet.Mark | ItemDataSet.Letter;
            }
            else if (barType == BarcodeType.GS1QR || barType == BarcodeType.QR)
            {
                this.dataSet = ItemDataSet.All;
            }
            else
            {
                this.dataSet = ItemDataSet.Number;
            }
        }

        /// <summary>
        /// Base fields are filled first by the ToNeo7Item(r) overload. The number ring is then
        /// split into the two neo7 objects returned through out parameters, the reverse of
        /// FromNeo7ItemNumberRing, which takes numberRing and numberRingAdd.
        /// </summary>
        public neo7BarcodeItem ToNeo7Item()
        {
            neo7BarcodeItem r = new neo7BarcodeItem();
            this.ToNeo7Item(r);

            neo7ItemNumberRing nr;
            neo7ItemNumberRingAdd nra;
            this.numberRing.ToNeo7ItemNumberRing(out nr, out nra);

            r.barType = this.barType;
            r.numberRing = nr;
            r.numberRingAdd = nra;
            r.myFont = this.myFont.ToNeo7ItemFont();
            r.qr = this.qr.ToNeo7ItemQR();
            r.rss = this.rss.ToNeo7ItemRss();
            r.pdf = this.pdf.ToNeo7ItemPdf417();
            r.barcode = this.barcode.ToNeo7ItemBarcode();
            return r;
        }
    }
}

/*
 * Renders, measures and interactively resizes one barcode item on a label layout, with its
 * settings held in the neoXBarcodeItem that `item` and the base `itemBase` both point to. Make
 * builds the text to encode from inputData, or from a placeholder made by MakeDefaultText,
 * normalizes it through the barcode API's HRI call according to the symbology, and caches the
 * rendered result in itemBmp. Paint draws that cache, rebuilding it first when it is missing.
 * MakeSize and MakeSizeEx only measure, writing the inherited width and height. Resize runs during
 * a handle drag and steps module width, QR cell size, PDF417 module sizes or bar height until the
 * measured size meets the dragged box, keeping the opposite edge still through the xd/yd anchors
 * that EndResize clears. UndoWrite and UndoRead store the base state plus nonpluPriceLength as one
 * length-prefixed block.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace neoXPartner
{
    public class BarcodeItem : LayoutItemBase, IMyFont, INumberRing
    {
        /// <summary>
        /// Cached rendering of the barcode. Null or a zero bitmap means it must be rebuilt; Paint
        /// then calls Make. Make, CopyTo (on the target) and UndoRead drop it so the next Paint
        /// renders from current settings.
        /// </summary>
        public PartnerItemBitmap itemBmp;
       
        //网络NeoX,存储与显示需要的属性
        public neoXBarcodeItem item;


        /// <summary>
        /// Passed to GetJ13Pc as the price length. Only 4, 5 or 6 produce a result there. It is
        /// also copied by CopyTo, compared by Equals and saved in the undo block.
        /// </summary>
        public int nonpluPriceLength = 0;//ＥＡＮ１３专用价格字段长度

        /// <summary>
        /// Anchor of the edge that must stay fixed during a resize drag. -100000 marks it as unset.
        /// Resize tests for values below -99999 so it captures the anchor once on the first call of
        /// a drag, and EndResize puts the sentinel back.
        /// </summary>
        private int yd = -100000;
        private int xd = -100000;

        /// <summary>
        /// itemBase is aliased to the same object as item, so base-class code and this class read
        /// and write one set of properties. CopyTo repeats this aliasing after replacing item. The
        /// default data set is digits only.
        /// </summary>
        public BarcodeItem()
        {
            item = new neoXBarcodeItem();
            itemBase = item;
            item.dataSet = ItemDataSet.Number;
        }

        /// <summary>
        /// IMyFont is implemented by forwarding to item.myFont, so font changes land in the stored
        /// item.
        /// </summary>
        public neoXItemFont myFont
        {
            get
            {
                return item.myFont;
            }
            set
            {
                item.myFont = value;
            }
        }

        /// <summary>
        /// INumberRing is forwarded to item.numberRing in the same way.
        /// </summary>
        public neoXItemNumberRing numberRing
        {
            get
            {
                return item.numberRing;
            }
            set
            {
                item.numberRing = value;
            }
        }

        /// <summary>
        /// Draws the cached barcode at item.x/item.y, scaled by scalePercent. For example, at 150
        /// percent an item at x=20 is drawn at 30, and a 100-pixel-wide bitmap becomes 150 wide.
        /// base.Paint runs afterwards whether or not a bitmap could be made.
        /// </summary>
        public override void Paint(Graphics g, float scalePercent, EncodeTransfer et)
        {
            // The cache is built lazily here. After this call it can still be null if rendering
            // produced nothing, which the next check guards against.
            if (itemBmp == null || itemBmp.IsZero())
            {
                Make(et);
            }

            if (itemBmp != null && !itemBmp.IsZero())
            {
                // The transparency change is applied to the cached bitmap itself on every paint,
                // not to the copy below.
                if (item.printProperty.isTransparent)
                {
                    itemBmp.MakeTransparentWhite();
                }

                Bitmap b = itemBmp.bmp;
                float x = item.x;
                float y = item.y;
                float w = b.Width;
                float h = b.Height;

                // RotateFlip changes the bitmap it is called on, so rotation works on a clone and
                // the cache stays unrotated for later paints and size logic.
                Bitmap b1 = (Bitmap)b.Clone();
                // After rotation the drawing origin is shifted so item.x/item.y stays at a fixed
                // corner. For example, a 100x40 bitmap at y=500 with Rotate90 becomes 40x100 and
                // is drawn from y=400 to y=500. Rotate180 shifts both axes, and Rotate270 shifts
                // only x.
                switch (item.printProperty.rotate)
                {
                    case ItemRotate.Rotate0:
                        break;
                    case ItemRotate.Rotate90:
                        b1.RotateFlip(RotateFlipType.Rotate270FlipNone);
                        y -= b1.Height;
                        break;
                    case ItemRotate.Rotate180:
                        b1.RotateFlip(RotateFlipType.Rotate180FlipNone);
                        y -= b1.Height;
                        x -= b1.Width;
                        break;
                    case ItemRotate.Rotate270:
                        b1.RotateFlip(RotateFlipType.Rotate90FlipNone);
                        x -= b1.Width;
                        break;
                }

                // The item is drawn only for the print-out states PrintOut and FormulaPrintOut;
                // any other state leaves only what base.Paint draws.
                ItemPrintOutEnum printOut = GetPrintOutEnum();

                if (printOut == ItemPrintOutEnum.PrintOut || printOut == ItemPrintOutEnum.FormulaPrintOut)
                {
                    g.DrawImage(b1,
                            new RectangleF(x * scalePercent / 100, y * scalePercent / 100, b1.Width * scalePercent / 100, b1.Height * scalePercent / 100),
                            new RectangleF(0, 0, b1.Width, b1.Height),
                            GraphicsUnit.Pixel);
                }

                // The rotated clone exists only for this paint call and is released here.
                b1.Dispose();
            }
            base.Paint(g, scalePercent, et);
        }

        /// <summary>
        /// Rebuilds itemBmp. The text is the user input when it is present, otherwise defaultText.
        /// If the API rejects the text, the placeholder is rendered instead and the item may be
        /// marked isNull so it shows greyed. printText records which text was actually used.
        /// </summary>
        public override void Make(EncodeTransfer et)
        {

            // The old cache is released before anything else, so a failure below leaves itemBmp
            // null rather than stale.
            if (itemBmp != null)
            {
                itemBmp.Dispose();
                itemBmp = null;
            }
            // defaultText is recomputed first because it is the fallback both for empty input and
            // for input the API rejects further down.
            defaultText = MakeDefaultText(et);
            string hri = "";
            string m_data = inputData;

            if (m_data == "" || m_data == null)
            {
                m_data = defaultText;
            }
            else
            {
                // Input longer than printLen is cut to printLen, as measured by et, before any
                // check digit is handled.
                m_data = et.SubString(m_data, item.printLen);
                // For EAN13 non-PLU codes with price check enabled, GetJ13Pc inserts a check digit
                // in front of the last nonpluPriceLength digits.
                if (item.barcode.isNonplu)
                {
                    if (item.barType == BarcodeType.EAN13)
                    {
                        if (item.barcode.isPriceCheck)
                        {
                            m_data = GetJ13Pc(m_data, nonpluPriceLength);
                        }
                    }
                }

                // The fixed-length EAN/UPC types are always passed through the HRI call, which
                // gives the human-readable form the renderer is fed.
                if (item.barType == BarcodeType.UPCA || item.barType == BarcodeType.UPCE || item.barType == BarcodeType.EAN8 || item.barType == BarcodeType.EAN13)
                {
                    DalvenexFontAndBarcodeAPI.GetBarcodeHRI(this, m_data, out hri, et);
                    m_data = hri;
                }
                // Variable-length types (CODE128, CODE39, ITF, CODEBAR, EAN128) are normalized
                // only when the check digit is set to be added.
                if (IsBarcodeNotFixLength())
                {
                    if (item.barcode.cd == CDWay.Add)
                    {
                        DalvenexFontAndBarcodeAPI.GetBarcodeHRI(this, m_data, out hri, et);
                        m_data = hri;
                    }
                }

                // RSS Expanded types are normalized only when their own rss.cd asks for a check
                // digit. All other RSS types are always normalized.
                if (item.barType == BarcodeType.RSS)
                {
                    if (item.rss.type == RssType.RssExpandedStacked || item.rss.type == RssType.RssExpandedStandard)
                    {
                        if (item.rss.cd == CDWay.Add)
                        {
                            DalvenexFontAndBarcodeAPI.GetBarcodeHRI(this, m_data, out hri, et);
                            m_data = hri;
                        }
                    }
                    else
                    {
                        DalvenexFontAndBarcodeAPI.GetBarcodeHRI(this, m_data, out hri, et);
                        m_data = hri;
                    }
                }
            }
            printText = m_data;
            Bitmap bmp;
            // The rendered bitmap comes back through bmp. The HRI output here is not used further.
            BarcodeResult barcodeResult = DalvenexFontAndBarcodeAPI.MakeBarcode(this, m_data, out bmp, et, out hri);

            printText = m_data;

            // On failure the placeholder text is rendered instead, so the item never ends up
            // without an image when defaultText itself can be encoded.
            if ((bmp == null) || barcodeResult != BarcodeResult.Success)
            {
                DalvenexFontAndBarcodeAPI.MakeBarcode(this, defaultText, out bmp, et, out hri);

                printText = defaultText;
                if (owner != null)
                {
                    if ((owner.header.isFreeBarcode && owner.freeBarcode.isEdit) || (owner.header.isFreeSize && owner.freeSize.isEdit))
                    {
                        //当条码是自由条码或者自由大小的时候，不需要灰色显示
                    }
                    else
                    {
                        isNull = true;
                    }
                }
            }

            itemBmp = new PartnerItemBitmap(bmp);
            // An item flagged isNull, whether here or earlier, is shown with white made
            // transparent and then converted to grey.
            if (isNull)
            {
                itemBmp.MakeTransparentWhite();
                itemBmp.ConvertGray();
            }

            // The bitmap returned by the API is released once it has been passed to
            // PartnerItemBitmap.
            if (bmp != null)
            {
                bmp.Dispose();
            }
        }

        /// <summary>
        /// 计算大小
        /// </summary>
        public override void MakeSize(EncodeTransfer et)
        {
            // Sets width and height from the API's size for the current text without rendering. It
            // follows the same choice of text and normalization steps as Make, except that it does
            // not truncate to printLen.
            string str = this.MakeDefaultText(et);

            defaultText = str;
            string inputDataTmp = inputData;
            string hriTmp = "";
            if (inputDataTmp == null || inputDataTmp == "")
            {
                inputDataTmp = defaultText;
            }
            else
            {
                if (item.barcode.isNonplu)
                {
                    if (item.barType == BarcodeType.EAN13)
                    {
                        if (item.barcode.isPriceCheck)
                        {
                            printText = GetJ13Pc(inputDataTmp, nonpluPriceLength);
                        }
                    }
                }
                if (item.barType == BarcodeType.UPCA || item.barType == BarcodeType.UPCE || item.barType == BarcodeType.EAN8 || item.barType == BarcodeType.EAN13)
                {
                    DalvenexFontAndBarcodeAPI.GetBarcodeHRI(this, inputDataTmp, out hriTmp, et);
                    inputDataTmp = hriTmp;
                }
                if (IsBarcodeNotFixLength())
                {
                    if (item.barcode.cd == CDWay.Add)
                    {
                        DalvenexFontAndBarcodeAPI.GetBarcodeHRI(this, inputDataTmp, out hriTmp, et);
                        inputDataTmp = hriTmp;
                    }
                }

                if (item.barType == BarcodeType.RSS)
                {
                    if (item.rss.type == RssType.RssExpandedStacked || item.rss.type == RssType.RssExpandedStandard)
                    {
                        if (item.rss.cd == CDWay.Add)
                        {
                            DalvenexFontAndBarcodeAPI.GetBarcodeHRI(this, inputDataTmp, out hriTmp, et);
                            inputDataTmp = hriTmp;
                        }
                    }
                    else
                    {
                        DalvenexFontAndBarcodeAPI.GetBarcodeHRI(this, inputDataTmp, out hriTmp, et);
                        inputDataTmp = hriTmp;
                    }
                }
            }


            // A copy of the font is taken before measuring and written back at the end, so
            // item.myFont is left as it was even if a size call changes it.
            neoXItemFont ft = item.myFont.Copy();
            
            int w, h;
            // If the input cannot be measured, the placeholder is measured. If that also fails, a
            // fixed size of 200 by 200 is used so the item still has a box on screen.
            BarcodeResult barcodeResult = DalvenexFontAndBarcodeAPI.GetBarcodeSize(this, inputDataTmp, et, out hriTmp, out w, out h);

            if (barcodeResult != BarcodeResult.Success)
            {
                barcodeResult = DalvenexFontAndBarcodeAPI.GetBarcodeSize(this, defaultText, et, out hriTmp, out w, out h);
            }

            if (barcodeResult == BarcodeResult.Success)
            {
                width = w;
                height = h;
            }
            else
            {
                width = 200;
                height = 200;
            }

            //恢复
            ft.CopyTo(item.myFont);
        }

        /// <summary>
        /// Builds a placeholder text for the current symbology, then runs it through the HRI call.
        /// For types the switch does not handle, it starts from inputData. In a copied layout, a
        /// defaultText of "0000" is kept when userDefineValue matches the type (1 for CODE128, 2
        /// for QR, 3 for PDF417).
        /// </summary>
        public string MakeDefaultText(EncodeTransfer et)
        {
            string m_data = inputData;
            string hriTmp;
            BarcodeResult result;
            switch (item.barType)
            {
                case BarcodeType.CODE128:
                    if (owner != null && owner.owner.IsCopyLayout() && item.userDefineValue == 1 && defaultText == "0000")
                    {
                        m_data = defaultText;
                    }
                    else
                    {
                        m_data = "CODE128";
                    }
                    // With an added check digit the last character is dropped, so the HRI call at
                    // the end can append the computed digit and bring the text back to its full
                    // length.
                    if (item.barcode.cd == CDWay.Add)
                    {
                        m_data = m_data.Substring(0, m_data.Length - 1);
                    }
                    break;
                case BarcodeType.CODE39:
                    m_data = "CODE39";
                    break;
                case BarcodeType.CODEBAR:
                    m_data = "123456";
                    break;
                case BarcodeType.EAN128:
                    // The longest sample that fits printLen is chosen. For example, printLen 9
                    // picks "11090909" (8 characters), and printLen 3 gives "000". With a check
                    // digit added these become "1109090" and "00".
                    if (item.printLen >= "2143658709".Length)
                    {
                        m_data = "2143658709";
                    }
                    else if (item.printLen >= "11090909".Length)
                    {
                        m_data = "11090909";
                    }
                    else if (item.printLen >= "2012".Length)
                    {
                        m_data = "2012";
                    }
                    else
                    {
                        m_data = "";
                        for (int i = 0; i < item.printLen; i++)
                        {
                            m_data += "0";
                        }
                    }

                    if (item.barcode.cd == CDWay.Add)
                    {
                        m_data = m_data.Substring(0, m_data.Length - 1);
                    }
                    break;
                case BarcodeType.EAN13:
                    m_data = "4901234567894";
                    break;
                case BarcodeType.EAN8:
                    m_data = "65378823";
                    break;
                case BarcodeType.ITF:
                    m_data = "1234567890";
                    break;
                case BarcodeType.PDF417:
                    switch (item.pdf.type)
                    {
                        case Pdf417Type.MicroPdf147Standard:
                            if (owner != null && owner.owner.IsCopyLayout() && item.userDefineValue == 3 && defaultText == "0000")
                            {
                                m_data = defaultText;
                            }
                            else
                            {
                                m_data = "Micro PDF417 code:";
                            }
                            break;
                        case Pdf417Type.Standard:
                            if (owner != null && owner.owner.IsCopyLayout() && item.userDefineValue == 3 && defaultText == "0000")
                            {
                                m_data = defaultText;
                            }
                            else
                            {
                                m_data = "PDF417 code:";
                            }
                            break;
                        case Pdf417Type.Truncated:
                            if (owner != null && owner.owner.IsCopyLayout() && item.userDefineValue == 3 && defaultText == "0000")
                            {
                                m_data = defaultText;
                            }
                            else
                            {
                                m_data = "PDF417 Truncated code:";
                            }
                            break;
                    }
                    break;
                case BarcodeType.QR:
                case BarcodeType.GS1QR:
                    switch (item.qr.type)
                    {
                        case QrType.Module1:
                        case QrType.Module2:
                            if (owner != null && owner.owner.IsCopyLayout() && item.userDefineValue == 2 && defaultText == "0000")
                            {
                                m_data = defaultText;
                            }
                            else
                            {
                                m_data = "QR code:";
                            }
                            break;
                        case QrType.ModuleMicro:
                            if (owner != null && owner.owner.IsCopyLayout() && item.userDefineValue == 2 && defaultText == "0000")
                            {
                                m_data = defaultText;
                            }
                            else
                            {
                                m_data = "MicroQR:";
                            }

                            break;
                    }
                    break;
                case BarcodeType.RSS:
                    switch (item.rss.type)
                    {
                        case RssType.Rss14Standard:
                        case RssType.Rss14Truncated:
                        case RssType.Rss14Stacked:
                        case RssType.Rss14StackedOmni:
                            m_data = "20012345678909";
                            break;
                        case RssType.Rss14Limited:
                            m_data = "15012345678907";
                            break;
                        case RssType.RssExpandedStandard:
                        case RssType.RssExpandedStacked:
                            // The two sample sets differ by one character between the check-digit
                            // and no-check-digit cases. For example, printLen 20 with rss.cd Add
                            // picks the 15-character sample. Anything shorter than both samples
                            // falls back to printLen zeros.
                            if (item.rss.cd == CDWay.Add)
                            {
                                if (item.printLen >= "0190614141000013202000150".Length)
                                {
                                    m_data = "0190614141000013202000150";
                                }
                                else if (item.printLen >= "019061414100001".Length)
                                {
                                    m_data = "019061414100001";
                                }
                                else
                                {
                                    m_data = "";
                                    for (int i = 0; i < item.printLen; i++)
                                    {
                                        m_data += "0";
                                    }
                                }
                            }
                            else
                            {
                                if (item.printLen >= "01906141410000153202000150".Length)
                                {
                                    m_data = "01906141410000153202000150";
                                }
                                else if (item.printLen >= "0190614141000015".Length)
                                {
                                    m_data = "0190614141000015";
                                }
                                else
                                {
                                    m_data = "";
                                    for (int i = 0; i < item.printLen; i++)
                                    {
                                        m_data += "0";
                                    }
                                }
                            }

                            break;
                    }

                    break;
                case BarcodeType.UPCA:
                    m_data = "071589812308";
                    break;
                case BarcodeType.UPCE:
                    m_data = "1234565";
                    break;

            }

            // The final normalization is applied only on success; otherwise the raw placeholder is
            // returned.
            result = DalvenexFontAndBarcodeAPI.GetBarcodeHRI(this, m_data, out hriTmp, et);

            if (result == BarcodeResult.Success)
            {
                m_data = hriTmp;
            }
            return m_data;
        }

        /// <summary>
        /// vr guards against running twice, so repeated Dispose calls release the cached bitmap
        /// only once.
        /// </summary>
        public override void Dispose()
        {
            if (vr)
                return;
            vr = true;

            if (itemBmp != null)
            {
                itemBmp.Dispose();
            }
        }

        /// <summary>
        /// Makes a new item with the same settings but without a cached bitmap; the bitmap is
        /// rebuilt on its first Paint.
        /// </summary>
        public override LayoutItemBase Copy()
        {
            BarcodeItem bar = new BarcodeItem();
            this.CopyTo(bar);
            return bar;
        }

        /// <summary>
        /// Base state is copied first, then item is replaced by its own Copy and itemBase is
        /// re-pointed to it, so the two items do not share settings. Any cache on the target is
        /// dropped because it would no longer match those settings.
        /// </summary>
        public void CopyTo(BarcodeItem bar)
        {
            base.CopyTo(bar);
            bar.item = item.Copy();
            bar.itemBase = bar.item;
            bar.nonpluPriceLength = nonpluPriceLength;

            if (bar.itemBmp != null)
            {
                bar.itemBmp.Dispose();
                bar.itemBmp = null;
            }
        }

        /// <summary>
        /// Equality is the base comparison plus nonpluPriceLength. GetHashCode uses only the base
        /// hash, which stays consistent with this because equal items also pass base.Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
                return false;

            BarcodeItem bar1 = obj as BarcodeItem;
            if (bar1 == null)
                return false;
            if (bar1.nonpluPriceLength != nonpluPriceLength)
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// The base state and nonpluPriceLength go into a temporary buffer. Its length is written
        /// first, then its bytes, so UndoRead can carve out exactly this block. The order of fields
        /// must match UndoRead.
        /// </summary>
        public override void UndoWrite(PartnerBuffer write, EncodeTransfer et)//将属性写入到缓冲
        {
            PartnerBuffer it = PartnerBuffer.MakeAPartnerBuffer();
            base.UndoWrite(it, et);

            it.WriteInt(nonpluPriceLength);
            write.WriteInt((int)it.Length);
            write.WritePartnerBuffer(it);
            it.Dispose();
        }

        public override void UndoRead(PartnerBuffer read, EncodeTransfer et)//从缓冲读取属性
        {
            // Reads the length prefix, wraps that many bytes as a sub-buffer, and restores the
            // base state then nonpluPriceLength in the order UndoWrite wrote them. The cached
            // bitmap is then dropped so the restored settings are re-rendered.
            int size = read.ReadInt();
            PartnerBuffer it = PartnerBuffer.MakeAPartnerBuffer(read, size, false);
            base.UndoRead(it, et);
            nonpluPriceLength = it.ReadInt();
            if (itemBmp != null)
            {
                itemBmp.Dispose();
                itemBmp = null;
            }
            it.Dispose();
        }

        /// <summary>
        /// One candidate combination of module width and bar ratio for CODE39, CODEBAR and ITF
        /// resizing. width holds its measured barcode width, and 0 means it has not been measured
        /// yet.
        /// </summary>
        private struct ResizeModule
        {
            public byte moduleWidth;//模块宽度
            public BarRatio ratio;//一维条码专用
            public int width;//计算后的条码宽度

        }

        /// <summary>
        /// Candidate list kept for the length of one drag so each combination is measured once.
        /// EndResize sets it back to null.
        /// </summary>
        private List<ResizeModule> resizeM = null;

        private void AddResizeModule(List<ResizeModule> list, byte moduleWidth, BarRatio ratio)
        {
            ResizeModule rm = new ResizeModule();
            rm.moduleWidth = moduleWidth;
            rm.ratio = ratio;
            list.Add(rm);
        }

        /// <summary>
        /// Called repeatedly while a resize handle is dragged. It steps the symbology's size
        /// parameter until the measured barcode meets the dragged box, then moves item.x/item.y so
        /// the edge opposite the handle stays at its anchor. From the arithmetic, resizeTo 1 moves
        /// both the left and top edges, 2 moves the right and bottom edges, 3 the left and bottom,
        /// 4 the right and top, 5 the left, 6 the right, 7 the bottom, and 8 the top.
        /// </summary>
        public override void Resize(int xResize, int yResize, ref int resizeTo, EncodeTransfer et)
        {

            // The data used for measuring is the input when it is non-empty and passes CheckData,
            // and the placeholder otherwise.
            string m_data = inputData;
            string hriTmp;
            if (m_data == "" || !CheckData(m_data, out hriTmp, et))
            {
                m_data = defaultText;
            }

            int drawX, drawY;
            GetShowCoordinate(out drawX, out drawY, (int)item.x, (int)item.y, widthModify, heightModify);

            int drawX1 = drawX;
            int drawY1 = drawY;

            // xModified and yModified are true when widthModify/heightModify shrank since the
            // previous call. They choose between shrink and grow for RSS and PDF417. The current
            // values are then stored for the next call.
            bool xModified = widthModify < wModifiedTmp;
            bool yModified = heightModify < hModifiedTmp;

            wModifiedTmp = widthModify;
            hModifiedTmp = heightModify;

            int wm = wModifiedTmp;
            int hm = hModifiedTmp;

            // For 90 and 270 degrees the stored box is swapped, because the barcode's own width
            // then runs along the screen's height.
            switch (itemBase.printProperty.rotate)
            {
                case ItemRotate.Rotate90:
                    hm = wModifiedTmp;
                    wm = hModifiedTmp;
                    break;
                case ItemRotate.Rotate270:
                    hm = wModifiedTmp;
                    wm = hModifiedTmp;
                    break;
            }

            // On the first call of a drag, the coordinate of the edge that must not move is
            // recorded. With no rotation that is the right edge (drawX+width) and the bottom edge
            // (drawY+height); other rotations pick the matching screen edges.
            switch (item.printProperty.rotate)
            {
                case ItemRotate.Rotate0:
                    if (yd < -99999)
                    {
                        yd = drawY + height;//使y坐标固定
                    }
                    if (xd < -99999)
                    {
                        xd = drawX + width;//使x坐标固定
                    }
                    break;
                case ItemRotate.Rotate180:
                    if (yd < -99999)
                    {
                        yd = drawY;//使y坐标固定
                    }
                    if (xd < -99999)
                    {
                        xd = drawX;//使x坐标固定
                    }
                    break;
                case ItemRotate.Rotate90:
                    if (yd < -99999)
                    {
                        yd = drawY;//使y坐标固定
                    }
                    if (xd < -99999)
                    {
                        xd = drawX + height;//使x坐标固定
                    }
                    break;
                case ItemRotate.Rotate270:
                    if (yd < -99999)
                    {
                        yd = drawY + width;//使y坐标固定
                    }
                    if (xd < -99999)
                    {
                        xd = drawX;//使x坐标固定
                    }
                    break;
            }


            // The handle decides which sides follow the mouse. A moved left or top edge shrinks
            // the size by the distance it moved and takes the mouse position as the new origin. A
            // moved right or bottom edge makes the size the distance from the origin to the mouse.
            switch (resizeTo)
            {
                case 1:
                    wm -= xResize - drawX;
                    hm -= yResize - drawY;
                    drawX = xResize;
                    drawY = yResize;
                    break;
                case 2:
                    wm = xResize - drawX;
                    hm = yResize - drawY;
                    break;
                case 3:
                    wm -= xResize - drawX;
                    drawX = xResize;
                    hm = yResize - drawY;
                    break;
                case 4:
                    hm -= yResize - drawY;
                    drawY = yResize;
                    wm = xResize - drawX;
                    break;
                case 5:
                    wm -= xResize - drawX;
                    drawX = xResize;
                    break;
                case 6:
                    wm = xResize - drawX;
                    break;
                case 8:
                    hm -= yResize - drawY;
                    drawY = yResize;
                    break;
                case 7:
                    hm = yResize - drawY;
                    break;
            }

            int wByRotate = 0;
            int hByRotate = 0;

            int deltaWByZoom = 0;
            int deltaHByZoom = 0;
            int xResizeMax = 0;
            int yResizeMax = 0;

            int rotate = 0;
            switch (item.printProperty.rotate)
            {
                case ItemRotate.Rotate0:
                    rotate = 0;
                    break;

                case ItemRotate.Rotate180:
                    rotate = 180;
                    break;
                case ItemRotate.Rotate270:
                    rotate = 270;
                    break;
                case ItemRotate.Rotate90:
                    rotate = 90;
                    break;
            }

            // The adjusted size is swapped back for 90 and 270 degrees before being compared with
            // the current box.
            switch (rotate)
            {
                case 0:
                case 180:
                    wByRotate = wm;
                    hByRotate = hm;
                    break;
                case 90:
                case 270:
                    wByRotate = hm;
                    hByRotate = wm;
                    break;
            }

            // The comparisons below use these values. A parameter shrinks when the new size is
            // below the box and the measured width (or height) is at least the box. It grows when
            // the new size is above the box and the measured value is at most the box.
            deltaWByZoom = widthModify;
            deltaHByZoom = heightModify;
            xResizeMax = width;
            yResizeMax = height;

            // QR resizing changes cell size. Corner handles follow whichever of width or height
            // has the larger current box; edge handles try width and then height.
            if (IsQR())
            {
                if (resizeTo >= 1 && resizeTo <= 4)
                {
                    if (deltaWByZoom >= deltaHByZoom)
                    {
                        if (wByRotate < deltaWByZoom)
                        {
                            if (xResizeMax >= deltaWByZoom)
                            {
                                // Steps cellSize down and re-measures until the width drops below
                                // the box. At cellSize 1 the item is rendered and Resize returns
                                // early, skipping the position update at the end.
                                while (item.qr.cellSize > 1)
                                {
                                    item.qr.cellSize--;
                                    MakeSizeEx(m_data, et);
                                    int w = width;
                                    if (w < deltaWByZoom)
                                    {
                                        break;
                                    }
                                }
                                if (item.qr.cellSize <= 1)
                                {
                                    Make(et);
                                    return;
                                }
                                Make(et);
                            }
                        }
                        if (wByRotate > deltaWByZoom)
                        {
                            if (xResizeMax <= deltaWByZoom)
                            {
                                // Steps cellSize up until the width exceeds the box, then backs
                                // off one so the result fits. Because the loop allows up to 64
                                // before incrementing, it can reach 65 and then back off to 64.
                                while (item.qr.cellSize <= 64)
                                {
                                    item.qr.cellSize++;
                                    MakeSizeEx(m_data, et);
                                    int w = width;
                                    if (w > deltaWByZoom)
                                    {
                                        break;
                                    }
                                }
                                item.qr.cellSize--;
                                MakeSize(et);
                                Make(et);
                            }
                        }
                    }
                    else
                    {

                        if (hByRotate < deltaHByZoom)
                        {
                            if (yResizeMax >= deltaHByZoom)
                            {
                                while (item.qr.cellSize > 1)
                                {
                                    item.qr.cellSize--;
                                    MakeSizeEx(m_data, et);
                                    int h = height;
                                    if (h < deltaHByZoom)
                                    {
                                        break;
                                    }
                                }
                                if (item.qr.cellSize <= 1)
                                {
                                    Make(et);
                                    return;
                                }
                                Make(et);
                            }
                        }

                        if (hByRotate > deltaHByZoom)
                        {
                            if (yResizeMax <= deltaHByZoom)
                            {
                                while (item.qr.cellSize <= 64)
                                {
                                    item.qr.cellSize++;
                                    MakeSizeEx(m_data, et);
                                    int h = height;
                                    if (h > deltaHByZoom)
                                    {
                                        break;
                                    }
                                }
                                item.qr.cellSize--;
                                MakeSize(et);
                                Make(et);
                            }
                        }
                    }
                }
                else
                {
                    if (wByRotate < deltaWByZoom)
                    {
                        if (xResizeMax >= deltaWByZoom)
                        {
                            while (item.qr.cellSize > 1)
                            {
                                item.qr.cellSize--;
                                MakeSizeEx(m_data, et);
                                int w = width;
                                if (w < deltaWByZoom)
                                {
                                    break;
                                }
                            }
                            if (item.qr.cellSize <= 1)
                            {
                                Make(et);
                                return;
                            }
                            Make(et);
                        }
                    }
                    if (wByRotate > deltaWByZoom)
                    {
                        if (xResizeMax <= deltaWByZoom)
                        {
                            while (item.qr.cellSize <= 64)
                            {
                                item.qr.cellSize++;
                                MakeSizeEx(m_data, et);
                                int w = width;
                                if (w > deltaWByZoom)
                                {
                                    break;
                                }
                            }
                            item.qr.cellSize--;
                            MakeSize(et);
                            Make(et);
                        }
                    }

                    if (hByRotate < deltaHByZoom)
                    {
                        if (yResizeMax >= deltaHByZoom)
                        {
                            while (item.qr.cellSize > 1)
                            {
                                item.qr.cellSize--;
                                MakeSizeEx(m_data, et);
                                int h = height;
                                if (h < deltaHByZoom)
                                {
                                    break;
                                }
                            }
                            if (item.qr.cellSize <= 1)
                            {
                                Make(et);
                                return;
                            }
                            Make(et);
                        }
                    }

                    if (hByRotate > deltaHByZoom)
                    {
                        if (yResizeMax <= deltaHByZoom)
                        {
                            while (item.qr.cellSize <= 64)
                            {
                                item.qr.cellSize++;
                                MakeSizeEx(m_data, et);
                                int h = height;
                                if (h > deltaHByZoom)
                                {
                                    break;
                                }
                            }
                            item.qr.cellSize--;
                            MakeSize(et);
                            Make(et);
                        }
                    }
                }
            }
            else if (item.barType == BarcodeType.RSS)
            {
                // RSS resizing changes module width, bounded at 1 on shrinking and at 31 on the
                // way up (30 after the back-off). Font 3 is switched to font 2 at a module width
                // of 2 or less, and back above 2.
                if (xModified)
                {
                    if (wByRotate < deltaWByZoom)
                    {
                        if (xResizeMax >= deltaWByZoom)
                        {
                            while (item.rss.moduleWidth > 1)
                            {
                                item.rss.moduleWidth--;
                                MakeSizeEx(m_data, et);
                                int w = width;
                                if (w < deltaWByZoom)
                                {
                                    break;
                                }
                            }
                            if (item.rss.moduleWidth <= 2)
                            {
                                if (myFont.fontNo == 3)
                                {
                                    myFont.fontNo = 2;
                                }
                            }

                            Make(et);
                            //对rss stacked omni特别处理
                            if (item.rss.type == RssType.Rss14StackedOmni)
                            {
                                // Stacked omni height is tied to module width: 33 times the module
                                // width, e.g. 99 for module 3.
                                item.rss.height = (short)(33 * item.rss.moduleWidth);
                            }
                            if (item.rss.moduleWidth <= 1)
                            {
                                return;
                            }
                        }
                    }
                }
                else
                {
                    if (wByRotate > deltaWByZoom)
                    {
                        if (xResizeMax <= deltaWByZoom)
                        {
                            while (item.rss.moduleWidth <= 30)
                            {
                                item.rss.moduleWidth++;
                                MakeSizeEx(m_data, et);
                                int w = width;
                                if (w > deltaWByZoom)
                                {
                                    break;
                                }
                            }
                            item.rss.moduleWidth--;
                            if (item.rss.moduleWidth > 2)
                            {
                                if (myFont.fontNo == 2)
                                {
                                    myFont.fontNo = 3;
                                }
                            }
                            MakeSize(et);
                            Make(et);
                            // After growing, the height is raised to at least the minimum for the
                            // new module width. For example, module 3 on Rss14Limited needs at
                            // least 30.
                            int hMin = GetRssHeightMin(item.rss.moduleWidth);
                            if (hMin > item.rss.height)
                            {
                                item.rss.height = (short)hMin;
                            }
                            //对rss stacked omni特别处理
                            if (item.rss.type == RssType.Rss14StackedOmni)
                            {
                                item.rss.height = (short)(33 * item.rss.moduleWidth);
                            }
                        }
                    }
                }

                if (yModified)
                {
                    if (hByRotate < deltaHByZoom)
                    {
                        // Height is changed only for RSS 14 Standard, Truncated, Limited and
                        // Expanded Standard. Omni height follows the module width, and Stacked and
                        // Expanded Stacked heights are left alone.
                        if (yResizeMax >= deltaHByZoom)
                        {
                            //首先计算默认高度
                            int hAutoRound = GetRssHeightMin(item.rss.moduleWidth);
                            int hTmp = item.rss.height;
                            //对rss stacked omni和expand stacked特别处理
                            if ((item.rss.type == RssType.Rss14StackedOmni))
                            {
                                item.rss.height = (short)(33 * item.rss.moduleWidth);
                            }
                            else if (item.rss.type == RssType.Rss14Stacked || item.rss.type == RssType.RssExpandedStacked)
                            {

                            }
                            else
                            {
                                // If the reduction would take the height to zero or below, Resize
                                // returns without changing it. Otherwise the height is clamped up
                                // to the per-type minimum.
                                if (item.rss.height - (deltaHByZoom - hByRotate) <= 0)
                                    return;
                                item.rss.height -= (short)(deltaHByZoom - hByRotate);
                                if (item.rss.height <= hAutoRound)
                                {
                                    item.rss.height = (short)hAutoRound;
                                }

                                MakeSizeEx(m_data, et);
                            }
                            Make(et);
                        }
                    }
                }
                else
                {
                    if (hByRotate > deltaHByZoom)
                    {
                        if (yResizeMax <= deltaHByZoom)
                        {
                            int hAutoRound = GetRssHeightMin(item.rss.moduleWidth);

                            if ((item.rss.type == RssType.Rss14StackedOmni))
                            {
                                item.rss.height = (short)(33 * item.rss.moduleWidth);
                            }
                            else if (item.rss.type == RssType.Rss14Stacked || item.rss.type == RssType.RssExpandedStacked)
                            {

                            }
                            else
                            {
                                // Growing adds the excess of the new size over the box to
                                // rss.height, then clamps it to at least the per-type minimum.
                                item.rss.height += (short)(hByRotate - deltaHByZoom);
                                if (item.rss.height <= hAutoRound)
                                {
                                    item.rss.height = (short)hAutoRound;
                                }

                                MakeSizeEx(m_data, et);
                            }
                            MakeSize(et);
                            Make(et);

                        }
                    }
                }
            }
            else if (item.barType == BarcodeType.PDF417)
            {
                // PDF417 width is controlled by moduleWidthX, kept between 1 and 30 by the loops.
                if (xModified)
                {
                    if (wByRotate < deltaWByZoom)
                    {
                        if (xResizeMax >= deltaWByZoom)
                        {
                            while (item.pdf.moduleWidthX > 1)
                            {
                                item.pdf.moduleWidthX--;
                                MakeSizeEx(m_data, et);

                                int w = width;
                                if (w < deltaWByZoom)
                                {
                                    break;
                                }
                            }

                            MakeSize(et);
                            Make(et);
                            if (item.pdf.moduleWidthX <= 1)
                            {
                                return;
                            }
                        }
                    }
                }
                else
                {
                    if (wByRotate > deltaWByZoom)
                    {
                        if (xResizeMax <= deltaWByZoom)
                        {
                            // If no step makes the width exceed the box, the loop stops at 30 and
                            // the back-off leaves 29.
                            while (item.pdf.moduleWidthX < 30)
                            {
                                item.pdf.moduleWidthX++;
                                MakeSizeEx(m_data, et);
                                int w = width;
                                if (w > deltaWByZoom)
                                {
                                    break;
                                }
                            }

                            item.pdf.moduleWidthX--;
                            // moduleWidthY is kept at least three times moduleWidthX. For example,
                            // X=5 raises a Y below 15 to 15.
                            int w1 = item.pdf.moduleWidthX * 3;
                            if (w1 > item.pdf.moduleWidthY)
                            {
                                item.pdf.moduleWidthY = (byte)w1;
                            }
                            MakeSize(et);

                            Make(et);
                        }
                    }
                }


                if (yModified)
                {
                    if (hByRotate < deltaHByZoom)
                    {
                        if (yResizeMax >= deltaHByZoom)
                        {
                            // Shrinking height lowers moduleWidthY one step at a time, but not
                            // below three times moduleWidthX. It stops early once the measured
                            // height falls below the box.
                            int h = item.pdf.moduleWidthX * 3;

                            while (item.pdf.moduleWidthY > h)
                            {
                                item.pdf.moduleWidthY--;

                                if (item.pdf.moduleWidthY <= h)
                                {
                                    item.pdf.moduleWidthY = (byte)h;
                                    break;
                                }
                                MakeSizeEx(m_data, et);
                                int h1 = height;
                                if (h1 < deltaHByZoom)
                                {
                                    break;
                                }
                            }

                            MakeSize(et);
                            Make(et);

                        }
                    }
                }
                else
                {
                    if (hByRotate > deltaHByZoom)
                    {
                        if (yResizeMax <= deltaHByZoom)
                        {
                            // moduleWidthY is a byte, so the loop ends when the measured height
                            // exceeds the target or when moduleWidthY reaches 255.
                            while (item.pdf.moduleWidthY < 255)
                            {
                                item.pdf.moduleWidthY++;
                                MakeSizeEx(m_data, et);
                                int h2 = height;
                                if (h2 > deltaHByZoom)
                                {
                                    break;
                                }
                            }
                            // The step back undoes the increment that made the height exceed the
                            // box, so the result fits.
                            item.pdf.moduleWidthY--;

                            MakeSize(et);
                            Make(et);
                        }
                    }
                }

            }
            else
            {
                // For CODE39, CODEBAR and ITF with a module width up to 8, width is chosen from a
                // table of module width and ratio pairs instead of module width alone. The current
                // module width decides which groups are available.
                if ((item.barType == BarcodeType.ITF || item.barType == BarcodeType.CODEBAR || item.barType == BarcodeType.CODE39) && item.barcode.moduleWidth <= 8)
                {
                    if (resizeM == null)
                    {
                        resizeM = new List<ResizeModule>();
                    }
                    // Each group is added only while the list is no longer than its size before
                    // that group was added. Because groups unlock in order, a later call cannot
                    // append a group twice. For example, module width 6 on the first call builds
                    // all 42 entries.
                    if (resizeM.Count <= 0)
                    {
                        if (item.barcode.moduleWidth >= 1)
                        {
                            AddResizeModule(resizeM, 2, BarRatio.Ratio_2_1);
                            AddResizeModule(resizeM, 2, BarRatio.Ratio_3_1);
                            AddResizeModule(resizeM, 2, BarRatio.Ratio_5_2);
                        }
                    }
                    if (resizeM.Count <= 5)
                    {
                        if (item.barcode.moduleWidth >= 2)
                        {

                            AddResizeModule(resizeM, 3, BarRatio.Ratio_2_1);
                            AddResizeModule(resizeM, 3, BarRatio.Ratio_3_1);
                            AddResizeModule(resizeM, 3, BarRatio.Ratio_7_3);
                            AddResizeModule(resizeM, 3, BarRatio.Ratio_8_3);

                            AddResizeModule(resizeM, 4, BarRatio.Ratio_2_1);
                            AddResizeModule(resizeM, 4, BarRatio.Ratio_3_1);
                            AddResizeModule(resizeM, 4, BarRatio.Ratio_5_2);
                            AddResizeModule(resizeM, 4, BarRatio.Ratio_9_4);
                            AddResizeModule(resizeM, 4, BarRatio.Ratio_11_4);
                        }
                    }
                    if (resizeM.Count <= 14)
                    {
                        if (item.barcode.moduleWidth >= 3)
                        {
                            AddResizeModule(resizeM, 5, BarRatio.Ratio_2_1);
                            AddResizeModule(resizeM, 5, BarRatio.Ratio_3_1);
                            AddResizeModule(resizeM, 5, BarRatio.Ratio_11_5);
                            AddResizeModule(resizeM, 5, BarRatio.Ratio_12_5);
                            AddResizeModule(resizeM, 5, BarRatio.Ratio_13_5);
                            AddResizeModule(resizeM, 5, BarRatio.Ratio_14_5);

                            AddResizeModule(resizeM, 6, BarRatio.Ratio_2_1);
                            AddResizeModule(resizeM, 6, BarRatio.Ratio_3_1);
                            AddResizeModule(resizeM, 6, BarRatio.Ratio_5_2);
                            AddResizeModule(resizeM, 6, BarRatio.Ratio_13_6);
                            AddResizeModule(resizeM, 6, BarRatio.Ratio_17_6);
                            AddResizeModule(resizeM, 6, BarRatio.Ratio_7_3);
                            AddResizeModule(resizeM, 6, BarRatio.Ratio_8_3);
                        }
                    }
                    if (resizeM.Count <= 27)
                    {
                        if (item.barcode.moduleWidth >= 5)
                        {
                            AddResizeModule(resizeM, 7, BarRatio.Ratio_2_1);
                            AddResizeModule(resizeM, 7, BarRatio.Ratio_3_1);
                            AddResizeModule(resizeM, 7, BarRatio.Ratio_15_7);
                            AddResizeModule(resizeM, 7, BarRatio.Ratio_16_7);
                            AddResizeModule(resizeM, 7, BarRatio.Ratio_17_7);
                            AddResizeModule(resizeM, 7, BarRatio.Ratio_18_7);
                            AddResizeModule(resizeM, 7, BarRatio.Ratio_19_7);
                            AddResizeModule(resizeM, 7, BarRatio.Ratio_20_7);
                        }
                    }
                    if (resizeM.Count <= 35)
                    {
                        if (item.barcode.moduleWidth >= 6)
                        {
                            AddResizeModule(resizeM, 8, BarRatio.Ratio_2_1);
                            AddResizeModule(resizeM, 8, BarRatio.Ratio_3_1);
                            AddResizeModule(resizeM, 8, BarRatio.Ratio_5_2);
                            AddResizeModule(resizeM, 8, BarRatio.Ratio_9_4);
                            AddResizeModule(resizeM, 8, BarRatio.Ratio_11_4);
                            AddResizeModule(resizeM, 8, BarRatio.Ratio_17_8);
                            AddResizeModule(resizeM, 8, BarRatio.Ratio_19_8);
                            AddResizeModule(resizeM, 8, BarRatio.Ratio_21_8);
                            AddResizeModule(resizeM, 8, BarRatio.Ratio_23_8);
                        }
                    }

                    // Each unmeasured candidate is applied briefly and measured with the same font
                    // switch that selecting it would cause. The original module width and ratio
                    // are restored after the loop.
                    byte modulebak = item.barcode.moduleWidth;
                    BarRatio ratiobak = item.barcode.ratio;
                    for (int i = 0; i < resizeM.Count; i++)
                    {
                        ResizeModule rm = resizeM[i];
                        if (rm.width <= 0)
                        {
                            item.barcode.moduleWidth = rm.moduleWidth;
                            item.barcode.ratio = rm.ratio;

                            if (item.barcode.moduleWidth <= 2)
                            {
                                if (myFont.fontNo == 3)
                                {
                                    myFont.fontNo = 2;
                                }
                            }

                            if (item.barcode.moduleWidth > 2)
                            {
                                if (myFont.fontNo == 2)
                                {
                                    myFont.fontNo = 3;
                                }
                            }
                            MakeSizeEx(m_data, et);
                            rm.width = width;
                            resizeM[i] = rm;
                        }
                    }
                    item.barcode.moduleWidth = modulebak;
                    item.barcode.ratio = ratiobak;

                    // Sorts the candidates by measured width, smallest first, by swapping each
                    // entry with any narrower later entry.
                    for (int i = 0; i < resizeM.Count; i++)
                    {
                        for (int j = i; j < resizeM.Count; j++)
                        {
                            if (resizeM[i].width > resizeM[j].width)
                            {
                                ResizeModule rmtmp = resizeM[i];
                                resizeM[i] = resizeM[j];
                                resizeM[j] = rmtmp;
                            }
                        }
                    }
                    if (wByRotate < deltaWByZoom)
                    {
                        if (xResizeMax >= deltaWByZoom)
                        {
                            bool resizeTmp = false;

                            // Shrinking picks the widest candidate narrower than the new size. If
                            // none is narrower, it takes the narrowest one. Reaching module width
                            // 2 or less ends Resize before the position update.
                            for (int i = resizeM.Count - 1; i >= 0; i--)
                            {
                                ResizeModule rm = resizeM[i];
                                if (rm.width < wByRotate)
                                {
                                    item.barcode.moduleWidth = rm.moduleWidth;
                                    item.barcode.ratio = rm.ratio;
                                    resizeTmp = true;
                                    break;
                                }
                            }
                            if (!resizeTmp)
                            {
                                item.barcode.moduleWidth = resizeM[0].moduleWidth;
                                item.barcode.ratio = resizeM[0].ratio;
                            }

                            if (item.barcode.moduleWidth <= 2)
                            {
                                if (myFont.fontNo == 3)
                                {
                                    myFont.fontNo = 2;
                                }
                            }

                            if (item.barcode.moduleWidth > 2)
                            {
                                if (myFont.fontNo == 2)
                                {
                                    myFont.fontNo = 3;
                                }
                            }
                            MakeSizeEx(m_data, et);
                            Make(et);

                            if (item.barcode.moduleWidth <= 2)
                            {
                                return;
                            }
                        }
                    }
                    else
                    {
                        if (wByRotate > deltaWByZoom)
                        {
                            if (xResizeMax <= deltaWByZoom)
                            {
                                int resizeTmp = 0;
                                // Growing picks the candidate just before the first one wider than
                                // the new size, or the first candidate if that one is already
                                // wider. If no candidate is wider, the settings stay unchanged.
                                for (int i = 0; i < resizeM.Count; i++)
                                {
                                    ResizeModule rm = resizeM[i];
                                    if (rm.width > wByRotate)
                                    {
                                        resizeTmp = i - 1;
                                        if (resizeTmp < 0)
                                            resizeTmp = 0;

                                        item.barcode.ratio = resizeM[resizeTmp].ratio;
                                        item.barcode.moduleWidth = resizeM[resizeTmp].moduleWidth;
                                        break;
                                    }
                                }

                                if (item.barcode.moduleWidth <= 2)
                                {
                                    if (myFont.fontNo == 3)
                                    {
                                        myFont.fontNo = 2;
                                    }
                                }

                                if (item.barcode.moduleWidth > 2)
                                {
                                    if (myFont.fontNo == 2)
                                    {
                                        myFont.fontNo = 3;
                                    }
                                }
                                MakeSize(et);
                                Make(et);
                            }
                        }
                    }
                }
                else
                {
                    // Other one-dimensional types step moduleWidth directly: down to no less than
                    // 2, or up until the width exceeds the box and then back one step. Resize
                    // returns early once the module width reaches 2.
                    if (wByRotate < deltaWByZoom)
                    {
                        if (xResizeMax >= deltaWByZoom)
                        {
                            while (item.barcode.moduleWidth > 2)
                            {
                                item.barcode.moduleWidth--;
                                MakeSizeEx(m_data, et);
                                int w = width;
                                if (w < deltaWByZoom)
                                {
                                    break;
                                }
                            }

                            if (item.barcode.moduleWidth <= 2)
                            {
                                if (myFont.fontNo == 3)
                                {
                                    myFont.fontNo = 2;
                                }
                            }

                            if (item.barcode.moduleWidth > 2)
                            {
                                if (myFont.fontNo == 2)
                                {
                                    myFont.fontNo = 3;
                                }
                            }
                            Make(et);

                            if (item.barcode.moduleWidth <= 2)
                            {
                                return;
                            }
                        }
                    }
                    if (wByRotate > deltaWByZoom)
                    {
                        if (xResizeMax <= deltaWByZoom)
                        {
                            while (item.barcode.moduleWidth <= 30)
                            {
                                item.barcode.moduleWidth++;
                                MakeSizeEx(m_data, et);
                                int w = width;
                                if (w > deltaWByZoom)
                                {
                                    break;
                                }
                            }
                            item.barcode.moduleWidth--;

                            if (item.barcode.moduleWidth <= 2)
                            {
                                if (myFont.fontNo == 3)
                                {
                                    myFont.fontNo = 2;
                                }
                            }

                            if (item.barcode.moduleWidth > 2)
                            {
                                if (myFont.fontNo == 2)
                                {
                                    myFont.fontNo = 3;
                                }
                            }
                            MakeSize(et);
                            Make(et);
                        }
                    }
                }

                // Bar height changes by the difference between the new size and the box, with a
                // floor of 12. Reaching the floor, or a result at or below zero, returns before
                // the position update.
                if (hByRotate < deltaHByZoom)
                {
                    if (yResizeMax >= deltaHByZoom)
                    {
                        if (item.barcode.height - (deltaHByZoom - hByRotate) <= 0)
                            return;
                        item.barcode.height -= (short)(deltaHByZoom - hByRotate);
                        if (item.barcode.height <= 12)
                        {
                            item.barcode.height = 12;
                            return;
                        }
                        MakeSizeEx(m_data, et);
                        Make(et);

                    }
                }
                else
                {
                    if (hByRotate > deltaHByZoom)
                    {
                        if (yResizeMax <= deltaHByZoom)
                        {
                            item.barcode.height += (short)(hByRotate - deltaHByZoom);
                            if (item.barcode.height <= 12)
                            {
                                item.barcode.height = 12;
                                return;
                            }
                            MakeSizeEx(m_data, et);
                            MakeSize(et);
                            Make(et);
                        }
                    }
                }
            }

            // Stores the new box size and, for handles that move the anchored edge, re-places the
            // item from the anchor. For example, with no rotation and handle 5, an anchor of
            // 300+120=420 and a new width of 100 give item.x=320, so the right edge stays at 420.
            switch (item.printProperty.rotate)
            {
                case ItemRotate.Rotate0:
                    widthModify = wm;
                    heightModify = hm;

                    if (resizeTo == 8 || (resizeTo == 1) || resizeTo == 4)
                    {
                        item.y = (short)(yd - height);//使y坐标固定
                        yModify = yResize;
                        heightModify = yd - yModify;
                    }
                    if (resizeTo == 5 || (resizeTo == 1) || resizeTo == 3)//移动
                    {
                        item.x = (short)(xd - width);//使x坐标固定
                        xModify = xResize;
                        widthModify = xd - xModify;
                    }
                    break;

                case ItemRotate.Rotate180:
                    widthModify = wm;
                    heightModify = hm;

                    if (resizeTo == 3 || resizeTo == 7 || resizeTo == 2)
                    {
                        item.y = (short)(yd + height);//使y坐标固定
                        yModify = yResize;
                        heightModify = yModify - yd;
                    }
                    if (resizeTo == 4 || resizeTo == 6 || resizeTo == 2)//移动
                    {
                        item.x = (short)(xd + width);//使x坐标固定
                        xModify = xResize;
                        widthModify = xModify - xd;
                    }
                    break;

                case ItemRotate.Rotate90:
                    heightModify = wm;
                    widthModify = hm;
                    if (resizeTo == 3 || resizeTo == 1 || resizeTo == 5)
                    {
                        item.x = (short)(xd - height);//使x坐标固定
                        xModify = xResize;
                        heightModify = xd - xModify;
                    }
                    if (resizeTo == 3 || resizeTo == 7 || resizeTo == 2)//移动
                    {
                        item.y = (short)(yd + width);//使y坐标固定
                        yModify = yResize;
                        widthModify = yModify - yd;
                    }
                    break;

                case ItemRotate.Rotate270:
                    heightModify = wm;
                    widthModify = hm;
                    if (resizeTo == 8 || (resizeTo == 1) || resizeTo == 4)
                    {
                        item.y = (short)(yd - width);//使y坐标固定
                        yModify = yResize;
                        widthModify = yd - yModify;
                    }
                    if (resizeTo == 4 || resizeTo == 6 || resizeTo == 2)//移动
                    {
                        item.x = (short)(xd + height);//使x坐标固定
                        xModify = xResize;
                        heightModify = xModify - xd;
                    }
                    break;
            }
        }

        /// <summary>
        /// Ends a drag: both anchors get the unset sentinel back, the item is marked modified, and
        /// the candidate cache is dropped so the next drag measures again.
        /// </summary>
        public override void EndResize(EncodeTransfer et)
        {
            yd = -100000;
            xd = -100000;
            SetModified(true);
            base.EndResize(et);
            resizeM = null;
        }

        /// <summary>
        /// Minimum RSS height as module width times a per-type factor. For example, module 2 gives
        /// 66 for Rss14Standard, 26 for Truncated and Stacked, 20 for Limited and 68 for the
        /// Expanded types. Any other type gives 0.
        /// </summary>
        private int GetRssHeightMin(int moduleWidth)
        {
            int hAutoRound = 0;
            switch (item.rss.type)
            {
                case RssType.Rss14Standard:
                    hAutoRound = moduleWidth * 33;
                    break;
                case RssType.Rss14Truncated:
                    hAutoRound = moduleWidth * 13;
                    break;
                case RssType.Rss14Stacked:
                    hAutoRound = moduleWidth * 13;
                    break;
                case RssType.Rss14StackedOmni:
                    hAutoRound = moduleWidth * 33;
                    break;
                case RssType.Rss14Limited:
                    hAutoRound = moduleWidth * 10;
                    break;
                case RssType.RssExpandedStandard:
                    hAutoRound = moduleWidth * 34;
                    break;
                case RssType.RssExpandedStacked:
                    hAutoRound = moduleWidth * 34;
                    break;
            }
            return hAutoRound;
        }
        /// <summary>
        /// 检查数据是否被条码支持
        /// </summary>
        /// <param name="data"></param>
        /// <param name="ret"></param>
        /// <param name="et"></param>
        /// <returns></returns>
        public override bool CheckData(string data, out string ret, EncodeTransfer et)
        {
            // The empty string is accepted as valid, and callers such as Resize treat it as "use
            // the placeholder".
            ret = "";
            if (data == "")
                return true;

            // Length is measured through et, the same measure Make uses when truncating input.
            if (et.GetLength(data) > item.printLen)
            {
                ret = MessageRes.CheckItemDataLength;
                return false;
            }

            if (item.barType == BarcodeType.EAN128 || item.barType== BarcodeType.CODE128)
            {
                // With an added check digit, CODE128 and EAN128 accept exactly printLen or
                // printLen-1 characters. For example, printLen 10 accepts 9 or 10 and rejects 8.
                if (item.barcode.cd == CDWay.Add)
                {
                    int len= et.GetLength(data);
                    if (len != item.printLen && len != (item.printLen-1))
                    {
                        ret = MessageRes.CheckItemDataFormatError;
                        return false;
                    }
                }
            }

            BarcodeResult r = DalvenexFontAndBarcodeAPI.CheckBarcodeData(this, data, et);

            if (r != BarcodeResult.Success)
            {
                ret = MessageRes.CheckItemDataFormatError;
                return false;
            }

            // For RSS Expanded, passing the API data check is not enough; the data must also be
            // measurable, or it is reported as a format error.
            if (item.barType == BarcodeType.RSS)
            {
                if (item.rss.type == RssType.RssExpandedStacked || item.rss.type == RssType.RssExpandedStandard)
                {
                    string temp;
                    int w, h;
                    r = DalvenexFontAndBarcodeAPI.GetBarcodeSize(this, data, et, out temp, out w, out h);
                    if (r != BarcodeResult.Success)
                    {
                        ret = MessageRes.CheckItemDataFormatError;
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 将输入的数据变为正确的数据
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public void SetRightData(string p, out string data, EncodeTransfer et)
        {
            // data starts as the input and is replaced only when the check-digit rewrite applies.
            // The rewrite needs the symbology to take a check digit and barcode.cd to be Add,
            // including for the EAN/UPC and RSS types.
            data = p;
            #region
            bool isCdAble = false;
            if (item.barType == BarcodeType.EAN13 || item.barType == BarcodeType.EAN8 || item.barType == BarcodeType.UPCA || item.barType == BarcodeType.UPCE
                || (item.barType == BarcodeType.EAN128 || item.barType == BarcodeType.CODE128) && item.barcode.cd == CDWay.Add)
            {
                isCdAble = true;
            }

            if (item.barType == BarcodeType.RSS)
            {
                if (item.rss.type != RssType.RssExpandedStacked && item.rss.type != RssType.RssExpandedStandard)
                {
                    isCdAble = true;
                }
            }

            if(isCdAble)
            {
                if (item.barcode.cd == CDWay.Add)
                {
                    data = GetRightData(data, et);
                }
            }
            #endregion
        }

        /// <summary>
        /// 特殊条码类型输入值检测
        /// </summary>
        /// <param name="data"></param>
        /// <param name="msg"></param>
        /// <param name="et"></param>
        /// <returns></returns>
        public bool SetBarcodeCd(string data, out string msg, EncodeTransfer et)
        {
            // Returns true when the input is already in its normalized form. For types that take a
            // check digit, an input of printLen or printLen-1 characters is rewritten by
            // GetRightData, and an empty rewrite falls back to the input. msg returns the
            // rewritten text.
            bool isAble = false;
            msg = data;
            #region
            if (item.barType == BarcodeType.EAN13 || item.barType == BarcodeType.EAN8 || item.barType == BarcodeType.UPCA || item.barType == BarcodeType.UPCE
                || (item.barType == BarcodeType.EAN128 || item.barType == BarcodeType.CODE128) && item.barcode.cd == CDWay.Add)
            {
                isAble = true;
            }

            if (item.barType == BarcodeType.RSS)
            {
                if (item.rss.type != RssType.RssExpandedStacked && item.rss.type != RssType.RssExpandedStandard)
                {
                    isAble = true;
                }
            }

            if (isAble)
            {
                if (msg.Length == item.printLen || (msg.Length == item.printLen - 1))
                {
                    msg = GetRightData(data, et);
                    if (msg == "")
                    {
                        msg = data;
                    }
                }
            }
            #endregion
            return data == msg;
        }

        /// <summary>
        /// 检测此条码是否固定长度
        /// </summary>
        /// <returns></returns>
        public bool IsFixLengthBarcode()
        {
            // The EAN/UPC types and every RSS type except the two Expanded ones count as
            // fixed-length.
            if (item.barType == BarcodeType.EAN13 || item.barType == BarcodeType.EAN8 || item.barType == BarcodeType.UPCA || item.barType == BarcodeType.UPCE)
                return true;

            if (item.barType == BarcodeType.RSS)
            {
                if (item.rss.type != RssType.RssExpandedStacked && item.rss.type != RssType.RssExpandedStandard)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 检测是不是非分段式rss
        /// </summary>
        /// <returns></returns>
        public bool IsRssNotFixLength()
        {
            // Only RSS Expanded Standard and Expanded Stacked are RSS types of variable length.
            if (item.barType == BarcodeType.RSS)
            {
                if (item.rss.type == RssType.RssExpandedStacked || item.rss.type == RssType.RssExpandedStandard)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 检测条码不固定长度,且支持检查位
        /// </summary>
        /// <returns></returns>
        public bool IsBarcodeNotFixLength()
        {
            // These five symbologies carry an optional check digit governed by barcode.cd, which
            // Make, MakeSize and MakeSizeEx check before normalizing.
            if (item.barType == BarcodeType.CODE128 || item.barType == BarcodeType.CODE39 || item.barType == BarcodeType.ITF || item.barType == BarcodeType.CODEBAR
                || item.barType == BarcodeType.EAN128)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// 获得对的数据
        /// </summary>
        /// <param name="data">输入数据</param>
        /// <returns></returns>
        public string GetRightData(string data, EncodeTransfer et)
        {
            // With an added check digit, an input already at printLen has its last character
            // removed before the HRI call, so the computed digit replaces a typed one. For
            // example, with printLen 8, "12345678" is sent as "1234567".
            if (item.barType == BarcodeType.CODE128 || item.barType == BarcodeType.CODE39 || item.barType == BarcodeType.ITF
                || item.barType == BarcodeType.CODEBAR || item.barType == BarcodeType.EAN128)
            {
                if (item.barcode.cd == CDWay.Add)
                {
                    if (et.GetLength(data) >= item.printLen)
                    {
                        data = data.Substring(0, data.Length - 1);
                    }
                }
            }

            string hri;
            // If the HRI call fails, the text is returned as prepared above.
            BarcodeResult r = DalvenexFontAndBarcodeAPI.GetBarcodeHRI(this, data, out hri, et);
            if (r == BarcodeResult.Success)
            {
                data = hri;
            }
            return data;
        }

        /// <summary>
        /// 计算条码宽度
        /// </summary>
        /// <param name="data"></param>
        public void MakeSizeEx(string data, EncodeTransfer et)
        {
            // Measures the given data rather than inputData, applying the same normalization as
            // MakeSize, and sets width and height. The resize loops call it after each parameter
            // change. An exception leaves width and height at their previous values.
            try
            {
                string hriTmp = "";
                if (item.barType == BarcodeType.UPCA || item.barType == BarcodeType.UPCE || item.barType == BarcodeType.EAN8 || item.barType == BarcodeType.EAN13)
                {
                    DalvenexFontAndBarcodeAPI.GetBarcodeHRI(this, data, out hriTmp, et);
                    data = hriTmp;
                }
                // defaultText has already been through the HRI call in MakeDefaultText, so it
                // skips the check-digit normalization.
                if (data != defaultText && IsBarcodeNotFixLength())
                {
                    if (item.barcode.cd == CDWay.Add)
                    {
                        DalvenexFontAndBarcodeAPI.GetBarcodeHRI(this, data, out hriTmp, et);
                        data = hriTmp;
                    }
                }

                if (item.barType == BarcodeType.RSS)
                {
                    if (item.rss.type == RssType.RssExpandedStacked || item.rss.type == RssType.RssExpandedStandard)
                    {
                        if (item.rss.cd == CDWay.Add)
                        {
                            DalvenexFontAndBarcodeAPI.GetBarcodeHRI(this, data, out hriTmp, et);
                            data = hriTmp;
                        }
                    }
                    else
                    {
                        DalvenexFontAndBarcodeAPI.GetBarcodeHRI(this, data, out hriTmp, et);
                        data = hriTmp;
                    }
                }

                int w, h;
                BarcodeResult barcodeResult = DalvenexFontAndBarcodeAPI.GetBarcodeSize(this, data, et, out hriTmp, out w, out h);

                // The fallback to 200 by 200 depends only on whether the first size call
                // succeeded.
                if (barcodeResult != BarcodeResult.Success)
                {
                    DalvenexFontAndBarcodeAPI.GetBarcodeSize(this, hriTmp, et, out hriTmp, out w, out h);
                }

                if (barcodeResult == BarcodeResult.Success)
                {
                    width = w;
                    height = h;
                }
                else
                {
                    width = 200;
                    height = 200;
                }
            }
            catch
            { }
        }

        /// <summary>
        /// 根据hri获得数据
        /// </summary>
        /// <param name="hri"></param>
        /// <returns></returns>
        public string GetHriData(string hri, EncodeTransfer et)
        {

            // Runs the same preparation as Make on the given text. Each normalization call writes
            // its output back into the hri parameter, so the reverse lookup below receives the
            // last normalized text. When no normalization branch runs, it receives the original
            // argument.
            string m_data = hri;
            if (m_data == "" || m_data == null)
            {
                m_data = defaultText;
            }
            else
            {
                m_data = et.SubString(m_data, item.printLen);
                if (item.barcode.isNonplu)
                {
                    if (item.barType == BarcodeType.EAN13)
                    {
                        if (item.barcode.isPriceCheck)
                        {
                            m_data = GetJ13Pc(m_data, nonpluPriceLength);
                        }
                    }
                }

                if (item.barType == BarcodeType.UPCA || item.barType == BarcodeType.UPCE || item.barType == BarcodeType.EAN8 || item.barType == BarcodeType.EAN13)
                {
                    DalvenexFontAndBarcodeAPI.GetBarcodeHRI(this, m_data, out hri, et);
                    m_data = hri;
                }
                if (IsBarcodeNotFixLength())
                {
                    if (item.barcode.cd == CDWay.Add)
                    {
                        DalvenexFontAndBarcodeAPI.GetBarcodeHRI(this, m_data, out hri, et);
                        m_data = hri;
                    }
                }

                if (item.barType == BarcodeType.RSS)
                {
                    if (item.rss.type == RssType.RssExpandedStacked || item.rss.type == RssType.RssExpandedStandard)
                    {
                        if (item.rss.cd == CDWay.Add)
                        {
                            DalvenexFontAndBarcodeAPI.GetBarcodeHRI(this, m_data, out hri, et);
                            m_data = hri;
                        }
                    }
                    else
                    {
                        DalvenexFontAndBarcodeAPI.GetBarcodeHRI(this, m_data, out hri, et);
                        m_data = hri;
                    }
                }
            }

            string d;
            BarcodeResult result = DalvenexFontAndBarcodeAPI.GetBarcodeHRIEx(this, hri, out d, et);
            // If the reverse lookup fails or returns nothing, the text it was given is returned
            // unchanged.
            if (result != BarcodeResult.Success || string.IsNullOrEmpty(d))
            {
                d = hri;
            }
            return d;
        }

        //通过修饰值来判断JANS码数值
        public bool IsJan2()
        {
            // Walks the owner's linked list of items, starting at comProperty.firstItemKey and
            // following each item's nextItemKey until the lookup yields null. It returns true when
            // any caption longer than two characters starts with "~~".
            if (owner == null)
                return false;
            LayoutItemBase l = owner.items[item.comProperty.firstItemKey];
            while (l != null)
            {
                if (l.itemBase.caption.Length > 2)
                {
                    if (l.itemBase.caption.Substring(0, 2) == "~~")
                    {
                        return true;
                    }
                }
                l = owner.items[l.itemBase.comProperty.nextItemKey];
            }
            return false;
        }

        public bool HasNumberRingFormula()
        {
            // True only for an item with no common number ring id, a number ring type other than
            // None, and a positive formula number.
            if (item.numberRing.comNumberRingId <= 0)
            {
                if (item.numberRing.type != NumberRingType.None)
                {
                    if (item.numberRing.numberRingFormulaNo > 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }



        /// <summary>
        /// Inserts one check digit in front of the last priceLength digits. data must have 1 to 11
        /// characters and priceLength must be 4 to 6, otherwise null is returned. The price part
        /// must be all digits and data must hold at least priceLength characters, or Substring or
        /// int.Parse throws. For example, "1234567890" with priceLength 4 gives a digit inserted at
        /// index 6, before "7890", so the result is 11 characters long.
        /// </summary>
        public static string GetJ13Pc(string data, int priceLength)
        {
            //检测合法数据
            if (data.Length > 11)
                return null;
            if (data.Length <= 0)
                return null;
            //计数器
            int c;
            string ret = data;
            //计算检查位偏移数据
            int[] offset1 = new int[]{
                    0,2,4,6,8,9,1,3,5,7,
                    0,2,4,6,8,9,1,3,5,7,
                    0,3,6,9,2,5,8,1,4,7,
                    0,5,9,4,8,3,7,2,6,1
                };
            int[] offset2 = new int[]{
                    0,5,1,6,2,7,3,8,4,9,
                    0,2,4,6,8,9,1,3,5,7,
                    0,5,9,4,8,3,7,2,6,1,
                    0,5,1,6,2,7,3,8,4,9,
                    0,2,4,6,8,9,1,3,5,7
                };
            int[] offset3 = new int[]{
                    0,2,4,6,8,9,1,3,5,7,
                    0,2,4,6,8,9,1,3,5,7,
                    0,2,4,6,8,9,1,3,5,7,
                    0,2,4,6,8,9,1,3,5,7,
                    0,3,6,9,2,5,8,1,4,7,
                    0,5,9,4,8,3,7,2,6,1
                };


            // Each table row holds ten entries, one per digit value, and the rows are read in
            // order for the price digits, so the chosen table must have at least priceLength rows.
            if (priceLength < 4 || priceLength > 6)
            {
                return null;
            }

            c = 0;

            int[] offset;//偏移量数值
            if (priceLength == 4)
            {
                offset = offset1;
            }
            else if (priceLength == 5)
            {
                offset = offset2;
            }
            else
            {
                offset = offset3;
            }

            string pc = data.Substring(data.Length - priceLength, priceLength);
            for (int i = 0; i < pc.Length; i++)
            {
                // Each price digit selects an entry from the row for its position (i*10 plus the
                // digit), and the entries are summed into c.
                c += offset[i * 10 + int.Parse(pc[i].ToString())];
            }
            //插入检查位
            if (priceLength == 5)
            {
                // For a 5-digit price the sum is reduced mod 10 and complemented to 10, with 0
                // kept as 0. The inserted digit is then the position k in offset2's third row
                // whose entry equals that value.
                c %= 10;
                if (c != 0)
                {
                    c = 10 - c;
                }
                //请求放入检查位的数值
                int k = 0;
                for (k = 0; k < 10; k++)
                {
                    if (c == offset2[20 + k])
                    {
                        break;
                    }
                }
                ret = ret.Insert(data.Length - priceLength, k.ToString());
            }
            else
            {
                // For 4- and 6-digit prices the inserted digit is the sum times 3, mod 10.
                c *= 3;
                c %= 10;
                ret = ret.Insert(data.Length - priceLength, c.ToString());
            }

            return ret;
        }

        /// <summary>
        /// //检测元素是否更改
        /// </summary>
        /// <returns></returns>
        public bool ModifyCompsiteChildren()
        {
            // Applies only to items whose data source is Composite. It compares the owner's
            // current composite children with the snapshot in comList taken by
            // ReadCompsiteChildren, matched by id, and returns true on the first pair that Equals
            // reports as different.
            if (!IsDataSource(DataSource.Composite))
                return false;

            if (owner != null)
            {
                List<LayoutItemBase> l = owner.GetComChildrenList(this);
                foreach (LayoutItemBase a in l)
                {
                    foreach (LayoutItemBase b in comList)
                    {
                        if (a.itemBase.id == b.itemBase.id)
                        {
                            if (!a.Equals(b))
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 读取组合子元素
        /// </summary>
        /// <returns></returns>
        public void ReadCompsiteChildren()
        {
            // The snapshot is emptied first, so items without a Composite source or without an
            // owner end with an empty list.
            comList.Clear();
            if (IsDataSource(DataSource.Composite))
            {
                if (owner != null)
                {
                    comList = owner.GetComChildrenList(this);
                }
            }
        }

        /// <summary>
        /// Snapshot of composite children, compared later by ModifyCompsiteChildren.
        /// </summary>
        public List<LayoutItemBase> comList = new List<LayoutItemBase>();

        public override CreateFontType GetItemCreateFontType()
        {
            // Barcode text is reported as needing only the Ascii font type.
            return CreateFontType.Ascii;
        }

        public override void ClearFormula()
        {
            base.ClearFormula();
            // Besides the base formula state, an active number ring loses its formula number and
            // formula text.
            if (item.numberRing.type != NumberRingType.None)
            {
                item.numberRing.numberRingFormulaNo = 0;
                formulaNumberRingString = "";
            }
        }

        public bool IsQR()
        {
            // QR and GS1 QR share the cell-size resize path and the QR placeholder texts.
            return item.barType == BarcodeType.QR || item.barType == BarcodeType.GS1QR;
        }

        public static ItemDataSet GetDefaultDataSet(BarcodeType barType, RssType rssType)
        {
            // CODE128, CODE39, CODEBAR, PDF417 and the RSS Expanded types allow digits, marks and
            // letters. QR types allow everything. Every other type, including other RSS types, is
            // digits only.
            ItemDataSet ret = ItemDataSet.None;
            bool isAble = false;
            switch (barType)
            {
                case BarcodeType.CODE128:
                case BarcodeType.CODE39:
                case BarcodeType.CODEBAR:
                case BarcodeType.PDF417:
                    isAble = true;
                    break;
                case BarcodeType.RSS:
                    if ((rssType == RssType.RssExpandedStacked || rssType == RssType.RssExpandedStandard))
                    {
                        isAble = true;
                    }
                    break;
            }

            if (isAble)
            {
                ret = ItemDataSet.Number | ItemDataSet.Mark | ItemDataSet.Letter;
            }
            else if (barType == BarcodeType.GS1QR || barType == BarcodeType.QR)
            {
                ret = ItemDataSet.All;
            }
            else
            {
                ret = ItemDataSet.Number;
            }
            return ret;
        }

        public override void ClearVoice()
        {
            // Besides the base voice state, the item's voiceInput is reset to 0.
            base.ClearVoice();
            item.voiceInput = 0;
        }
    }
}

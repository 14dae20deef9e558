/*
 * Builds, measures and paints a layout item that shows a price: digit text, optional thousands
 * commas, a decimal part that may use its own font, and an optional price mark placed before or
 * after the number. Make turns the input, or a string of nines when the input is empty, into
 * formatted text. It renders each piece through DalvenexFontAndBarcodeAPI, composes them into one
 * bitmap cached in itemBmp, and Paint draws that cache rotated and scaled, calling Make first when
 * the cache is missing. Resize proposes a new box during a drag and EndResize applies it to the
 * fonts, re-measures and re-renders. Other methods create linked tax price items, keep their digit
 * counts in step, and convert the mark between code strings, letter codes and symbol text
 * depending on whether the chosen font has the Price attribute.
 */
using System;

namespace neoXPartner
{
    /// <summary>
    /// The item's settings live in item, a neoXPriceItem that is also stored in itemBase, so
    /// base-class code sees the same object. Every property here reads or writes through item, and
    /// CopyTo sets up that shared reference again for copies.
    /// </summary>
    public class PriceItem : LayoutItemBase,IMyFont,IAlign
    {
        /// <summary>
        /// Cached result of the last successful Make. Make disposes and rebuilds it on each call,
        /// and the zero-suppression path and UndoRead discard it. Paint rebuilds it when it is null
        /// or reports IsZero.
        /// </summary>
        public PartnerItemBitmap itemBmp;

        public neoXPriceItem item;

        /// <summary>
        /// Make resets this to true before checking the value, and sets it to false only when the
        /// text parses to zero and item.isPrintZeroPrice is off. CopyTo copies it, Equals compares
        /// it and UndoWrite saves it.
        /// </summary>
        public bool isShowZero = true;

        /// <summary>
        /// Snapshot of the composite children taken by ReadCompsiteChildren, which
        /// ModifyCompsiteChildren later compares against the owner's current list.
        /// </summary>
        private System.Collections.Generic.List<LayoutItemBase> comList = new System.Collections.Generic.List<LayoutItemBase>();

        /// <summary>
        /// Set by Resize when a side handle along the text direction is dragged. It means only the
        /// alignment width changes and the fonts keep their size. EndResize and EndResizeDecimal
        /// read it, and EndResize clears it.
        /// </summary>
        public bool isResizeAlignWidth = false;

        /// <summary>
        /// When true and a mark code exists, Resize and EndResize scale the mark font and the mark
        /// interval along with the price. EndResize sets it back to false at its end.
        /// </summary>
        public bool isMarkResize = false;

        /// <summary>
        /// Sets defaults: input data source, four digits both stored and printed, right alignment
        /// with an alignment width of 177, and the mark placed before the price. If current partner
        /// data exists, the font manager entry matching the main font decides the mark. A
        /// Price-attribute font gives the mark a copy of the main font and the letter code "Y". Any
        /// other font gives the mark a separate font 1000 showing PriceSymbol1.
        /// </summary>
        public PriceItem()
            : base()
        {
            this.item = new neoXPriceItem();
            this.itemBase = ((neoXItemBase)(this.item));
            this.item.align = new neoXItemAlign();
            this.item.myFont = new neoXItemFont();
            this.item.tax = new neoXItemTax();
            this.item.type = ItemType.Price;
            this.item.dataSource = DataSource.Input;
            this.item.dataLen = 4;
            this.item.printLen = this.item.dataLen;
            this.item.pricePro = new neoXItemPrice();
            this.item.isMarkBeforePrice = true;
            this.item.align.width = 177;
            this.width = this.item.align.width;
            this.item.myFont.fontNo = 133;
            this.item.pricePro.markFont.fontNo = 1000;
            // With no partner data, the mark keeps font 1000 and whatever code neoXItemPrice
            // starts with; only the style and alignment below are applied.
            PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
            if (data != null)
            {
                foreach (NeoFont i in data.fontManager.fonts)
                {
                    if (i.id == this.myFont.fontNo)
                    {
                        if (i.attribute == FontAttribute.Price)
                        {
                            this.item.pricePro.markFont = this.myFont.Copy();
                            this.item.pricePro.markCode = "Y";
                        }
                        else
                        {
                            this.item.pricePro.markFont = new neoXItemFont();
                            this.item.pricePro.markFont.fontNo = 1000;
                            this.item.pricePro.markCode = PartnerRes.PriceSymbol1;
                            // Outline fonts size the mark from the main font's width and height.
                            // Other fonts take fontWidth and fontHeight from the font table entry
                            // instead.
                            if (i.isOutLine)
                            {
                                this.item.pricePro.markFont.width = this.myFont.width;
                                this.item.pricePro.markFont.height = (short)((float)this.myFont.height * 1f);
                            }
                            else
                            {
                                this.item.pricePro.markFont.width = (short)i.fontWidth;
                                this.item.pricePro.markFont.height = (short)((float)i.fontHeight * 1f);
                            }
                        }
                    }
                }
            }
            // This runs after the loop because the else branch replaces markFont with a fresh
            // neoXItemFont, which would otherwise not carry the main font's style.
            this.item.pricePro.markFont.style = this.item.myFont.style;
            this.item.align.align = HorAlign.Right;
        }

        /// <summary>
        /// Returns the alignment object stored in item itself, so changes made through it stay in
        /// the item's settings.
        /// </summary>
        public neoXItemAlign align
        {
            get
            {
                return item.align;
            }
            set
            {
                item.align = value;
            }
        }

        /// <summary>
        /// Same pattern as align: the font object returned is the one held by item, so callers edit
        /// the stored font directly.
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
        /// Renders the price into itemBmp. The text first goes through the same steps as
        /// MakeItemString, plus zero suppression. Then one of two layouts is used. With a mark, the
        /// price is rendered into the alignment width minus the mark, and the mark is drawn beside
        /// it, lined up vertically by glyph margins. Without a mark, the text fills the whole
        /// alignment width. A Reverse style is applied as a pixel inversion over the text span. Any
        /// exception is caught and ignored, which leaves itemBmp null if it happens before the
        /// final bitmap exists.
        /// </summary>
        override public void Make(EncodeTransfer et)
        {
            try
            {
                // width follows the alignment width on every call, so the mark clipping tests
                // below compare against the current setting.
                this.width = this.item.align.width;
                // The previous bitmap is released first, so an early return or a later exception
                // never leaves a stale image for Paint.
                if (this.itemBmp != null)
                {
                    this.itemBmp.Dispose();
                    this.itemBmp = null;
                }
                // Empty input falls back to the default nines, plus nines in every decimal place.
                // For example, printLen 4 and decimalBit 2 give "9999.99".
                this.defaultText = this.MakeDefaultText();
                string printText = this.inputData;
                if (printText == null || printText == "")
                {
                    printText = this.defaultText;
                    if (item.decimalBit > 0)
                    {
                        printText = printText + "." + new System.String('9', (int)item.decimalBit);
                    }
                }
                // Without a private decimal font, the decimal part is drawn with a fresh copy of
                // the main font, so later style changes on one do not reach the other.
                if (!item.decimalPrivateFont)
                {
                    item.decimalFont = this.myFont.Copy();
                }
                // Strips leading zeros and commas, stopping when the next character is a dot or
                // only one character is left. "007" becomes "7", "00.5" becomes "0.5" and ",123"
                // becomes "123", while "0.50" is kept.
                if (printText.Length > 1)
                {
                    char firstChar = printText[0];
                    while (firstChar == '0' || firstChar == ',')
                    {
                        if (printText.Length > 2 && printText[1] == '.') break;
                        printText = printText.Substring(1);
                        if (!(printText.Length > 1)) break;
                        firstChar = printText[0];
                    }
                }
                // decimal.TryParse uses the current culture. A zero value with zero printing
                // turned off empties the item and returns with isShowZero false, so Paint finds no
                // bitmap and draws nothing.
                isShowZero = true;
                decimal dataNum;
                if (decimal.TryParse(printText, out dataNum))
                {
                    if (dataNum == decimal.Zero && !item.isPrintZeroPrice)
                    {
                        if (itemBmp != null)
                        {
                            itemBmp.Dispose();
                            itemBmp = null;
                        }
                        isShowZero = false;
                        return;
                    }
                }
                // NotFull and FullOrNothing trim trailing zeros after a dot, and the dot itself
                // once nothing is left behind it. "12.500" becomes "12.5" and "12.00" becomes
                // "12". Text without a dot is not touched, so integer zeros survive.
                if (item.decimalNotFullPrint == PriceDecimalBitsMethod.NotFull || item.decimalNotFullPrint == PriceDecimalBitsMethod.FullOrNothing)
                {
                    int dotIndex = printText.IndexOf('.');
                    if (dotIndex >= 0)
                    {
                        char lastChar = printText[printText.Length - 1];
                        while (printText.Length > 0 && (lastChar == '0' || lastChar == '.'))
                        {
                            printText = printText.Substring(0, printText.Length - 1);
                            if (lastChar == '.') break;
                            lastChar = printText[printText.Length - 1];
                        }
                    }
                }
                // Commas go in only when the text has none yet. Walking left from the last dot, or
                // from the end, a comma is inserted after every third digit. Each insertion lands
                // to the right of the positions still to be visited, so they stay valid. "1234567"
                // becomes "1234,567" at index 4, then "1,234,567" at index 1.
                if (item.isInsertComma && printText.IndexOf(",") < 0)
                {
                    int dotLastIndex = printText.LastIndexOf('.');
                    if (dotLastIndex < 0)
                    {
                        dotLastIndex = printText.Length;
                    }
                    int step = 0;
                    for (int i = dotLastIndex; i > 0; i--)
                    {
                        if (step == 3)
                        {
                            step = 1;
                            printText = printText.Insert(i, ",");
                        }
                        else
                        {
                            step++;
                        }
                    }
                }
                // Working copy of the mark interval. It is clamped below so that a negative
                // interval never pulls the price over more than the mark's width.
                int markIntervalTemp = item.pricePro.priceMarkInterval;
                // Splits at the last dot into the integer part and the decimal part with its dot.
                // With "1,234.5" and decimalBit 2, priceString is "1,234" and decimalString ".5".
                // That is padded to ".50" when decimalNotFullPrint is 0 or FullOrNothing.
                int dotIndex1 = printText.LastIndexOf('.');
                string priceString = printText;
                string decimalString = "";
                if (dotIndex1 >= 0 && item.decimalBit > 0)
                {
                    priceString = printText.Substring(0, dotIndex1);
                    decimalString = printText.Substring(dotIndex1);
                    if ((item.decimalNotFullPrint == 0 || item.decimalNotFullPrint == PriceDecimalBitsMethod.FullOrNothing) && decimalString.Length < item.decimalBit + 1)
                    {
                        int addZero = item.decimalBit + 1 - decimalString.Length;
                        for (int i = 0; i < addZero; i++)
                        {
                            decimalString += "0";
                        }
                    }
                }
                else
                {
                    // With no dot, mode 0 still gets a dot plus decimalBit zeros, so "12" with
                    // decimalBit 2 gets ".00". When there are no decimal places, a dot and
                    // everything after it are dropped from printText.
                    if (item.decimalNotFullPrint == 0 && item.decimalBit > 0)
                    {
                        decimalString = "." + new System.String('0', (int)item.decimalBit);
                    }
                    if (item.decimalBit <= 0 && dotIndex1 >= 0)
                    {
                        printText = printText.Substring(0, dotIndex1);
                    }
                }
                // Caps the decimal part at decimalBit digits plus the dot, so ".567" with
                // decimalBit 2 becomes ".56".
                if (decimalString.Length > item.decimalBit + 1)
                {
                    decimalString = decimalString.Substring(0, item.decimalBit + 1);
                }
                // A decimal part that is only the dot is dropped, and every dot is removed from
                // printText along with it.
                if (decimalString == ".")
                {
                    decimalString = "";
                    printText = printText.Replace(".", "");
                }
                System.Drawing.Bitmap noCommaBmp = null;
                System.Drawing.Bitmap defaultBmp = null;
                int h = 0;
                // In Full mode, text that had no dot gets decimalString appended, so the stored
                // text, the width measurements and the mark-less rendering all include it.
                if (item.decimalBit > 0 && printText.IndexOf('.') < 0)
                {
                    if (item.decimalNotFullPrint == PriceDecimalBitsMethod.Full)
                    {
                        printText += decimalString;
                    }
                }
                // Stored before any drawing, so printText holds the formatted text even if
                // rendering later fails.
                this.printText = printText;
                bool isReverse = false;
                int reverseStart = 0;
                int reverseWidth = 0;
                // Reverse is drawn by hand. The three fonts' style values are reduced by 8 before
                // rendering. After composition, ReverseBmp inverts the text span and the Reverse
                // flag is ORed back onto all three styles. Skipping that restore would leave the
                // saved settings without Reverse.
                if (this.MyFontIsStyle(item.myFont, FontPartnerStyle.Reverse))
                {
                    isReverse = true;
                    this.item.myFont.style = (FontPartnerStyle)((byte)item.myFont.style - (byte)8);
                    this.item.pricePro.markFont.style = (FontPartnerStyle)((byte)item.pricePro.markFont.style - (byte)8);
                    this.item.decimalFont.style = (FontPartnerStyle)((byte)item.decimalFont.style - (byte)8);
                }
                // ResetPriceMarkCodeEx first resolves the mark code: a code string becomes a
                // letter or a symbol, and the mark font is resized. The stored code is restored
                // from markCodeTemp at the end, so the saved item keeps its code string while
                // drawing uses the resolved form.
                if (this.item.pricePro.markCode.Length > 0)
                {
                    string markCodeTemp = this.item.pricePro.markCode;
                    ResetPriceMarkCodeEx(this);
                    System.Drawing.Bitmap bmpCode = DalvenexFontAndBarcodeAPI.MakeText(this.item.pricePro.markFont, this.item.pricePro.markCode, et);
                    bmpCode.MakeTransparent(System.Drawing.Color.White);
                    // If the interval is more negative than the mark is wide, it is raised to
                    // minus the mark width, so mark width plus interval is never negative.
                    if (bmpCode.Width + markIntervalTemp < 0)
                    {
                        markIntervalTemp = -bmpCode.Width;
                    }
                    // Width left for the price once the mark and the gap are taken out, kept at 1
                    // or more. For example, alignment width 177, a mark 30 wide and interval 2
                    // leave 145.
                    int priceAlignWidth = item.align.width - bmpCode.Width - markIntervalTemp;
                    if (priceAlignWidth < 1)
                    {
                        priceAlignWidth = 1;
                    }
                    defaultBmp = DalvenexFontAndBarcodeAPI.MakeText(this.myFont, printText, et, item.align.align, priceAlignWidth);
                    defaultBmp.MakeTransparent(System.Drawing.Color.White);
                    // When there is a decimal part, AppendDecimal replaces the plain rendering
                    // with the integer and the decimal drawn in their own fonts. It returns the
                    // comma-free integer bitmap through noCommaBmp and the combined text width
                    // through h.
                    System.Drawing.Bitmap dotBmp = this.AppendDecimal(priceString, decimalString, priceAlignWidth, out noCommaBmp, out h, et);
                    if (dotBmp != null)
                    {
                        defaultBmp.Dispose();
                        defaultBmp = dotBmp;
                    }
                    // A comma-free rendering of the text serves as the vertical reference for the
                    // mark. When AppendDecimal produced one, that bitmap replaces the temporary.
                    // Either way the reference is disposed once its margins have been read.
                    string noCommaString = printText.Replace(",", "");
                    System.Drawing.Bitmap noCommaTmp = DalvenexFontAndBarcodeAPI.MakeText(this.myFont, noCommaString, et);
                    noCommaTmp.MakeTransparent(System.Drawing.Color.White);
                    if (noCommaBmp != null)
                    {
                        noCommaTmp.Dispose();
                        noCommaTmp = noCommaBmp;
                    }
                    // The canvas is as wide as price plus mark plus gap. If a negative interval
                    // would make either sum negative, it is only as wide as the wider bitmap. Its
                    // height is that of the taller one.
                    int makeWidth = defaultBmp.Width + bmpCode.Width + markIntervalTemp;
                    if (defaultBmp.Width + markIntervalTemp < 0 || bmpCode.Width + markIntervalTemp < 0)
                    {
                        makeWidth = bmpCode.Width > defaultBmp.Width ? bmpCode.Width : defaultBmp.Width;
                    }
                    // GetImageSize gives two values per bitmap, used here as top and bottom
                    // margins. noCommaMarginVal is defaultBmp's height minus the comma-free
                    // margins, and marginVal is the mark's height minus its margins. The
                    // bottom-aligned branches use both to line up the lower edges.
                    int noCommaBmpMarginTop, noCommaBmpMarginBottom;
                    ImageTransfer.GetImageSize(noCommaTmp, out noCommaBmpMarginTop, out noCommaBmpMarginBottom);
                    int noCommaMarginVal = defaultBmp.Height - noCommaBmpMarginTop - noCommaBmpMarginBottom;
                    noCommaTmp.Dispose();
                    int bmpRealyTop, bmpRealyBottom;
                    ImageTransfer.GetImageSize(bmpCode,out bmpRealyTop, out bmpRealyBottom);
                    int marginVal = bmpCode.Height - bmpRealyTop - bmpRealyBottom;
                    System.Drawing.Bitmap makeBmp = new System.Drawing.Bitmap(makeWidth, defaultBmp.Height > bmpCode.Height ? defaultBmp.Height : bmpCode.Height);
                    System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(makeBmp);
                    // The canvas is filled white, so any area not covered by the mark or the price
                    // stays white.
                    g.FillRectangle(System.Drawing.Brushes.White, new System.Drawing.Rectangle(0, 0, makeBmp.Width, makeBmp.Height));
                    // Mark before the price: left is where the text starts inside defaultBmp. That
                    // is 0 for Left, half the spare width for Center and all of it for Right,
                    // never negative. The mark is drawn at left, and defaultBmp is shifted right
                    // by mark width plus interval. Example: defaultBmp 145 wide, text 60, Right
                    // alignment gives left 85. The mark covers 85 to 115, the text lands at 117 to
                    // 177, and the reverse span is 85 to 177.
                    if (item.isMarkBeforePrice)
                    {
                        int left = 0;
                        // The text width comes from AppendDecimal's h when it drew a decimal part;
                        // otherwise GetTextWidth measures printText.
                        int priceWidth = h <= 0 ? DalvenexFontAndBarcodeAPI.GetTextWidth(this.myFont, printText, et) : h;
                        int priceWidthTemp = priceWidth;
                        switch (item.align.align)
                        {
                            case HorAlign.Center:
                                priceWidth = (defaultBmp.Width - priceWidth) / 2;
                                left = priceWidth;
                                if (priceWidth < 0) left = 0;
                                break;
                            case HorAlign.Right:
                                priceWidth = defaultBmp.Width - priceWidth;
                                left = priceWidth;
                                if (priceWidth < 0) left = 0;
                                break;
                        }
                        makeWidth = bmpCode.Width + markIntervalTemp;
                        if (makeWidth < 0)
                        {
                            makeWidth = 0;
                        }
                        // When the price is at least as tall as the mark, the price stays at y 0
                        // and the mark moves. Top puts the mark's first marked row level with the
                        // price's by noCommaBmpMarginTop minus bmpRealyTop. The other setting
                        // lines up the lower edges using the margin heights.
                        if (defaultBmp.Height >= bmpCode.Height)
                        {
                            if (item.pricePro.align == PriceAlign.Top)
                            {
                                int noCommaMarginTopVal = noCommaBmpMarginTop - bmpRealyTop;
                                // A mark wider than width is clipped to its first width columns
                                // and drawn from x 0. The reverse span then covers just that
                                // width.
                                if (bmpCode.Width <= width)
                                {
                                    g.DrawImage(bmpCode, left, noCommaMarginTopVal);
                                    reverseStart = left;
                                    reverseWidth = left + bmpCode.Width + markIntervalTemp + priceWidthTemp;
                                }
                                else
                                {
                                    g.DrawImage(bmpCode, new System.Drawing.Rectangle(0, noCommaMarginTopVal, width, makeBmp.Height), new System.Drawing.Rectangle(0, 0, width, bmpCode.Height), System.Drawing.GraphicsUnit.Pixel);
                                    reverseWidth = width;
                                }
                                g.DrawImage(defaultBmp, makeWidth, 0);
                            }
                            else
                            {
                                int noCommaMarginBottomVal = noCommaBmpMarginTop + noCommaMarginVal - marginVal - bmpRealyTop;
                                if (bmpCode.Width <= width)
                                {
                                    g.DrawImage(bmpCode, left, noCommaMarginBottomVal);
                                    reverseStart = left;
                                    reverseWidth = left + bmpCode.Width + markIntervalTemp + priceWidthTemp;
                                }
                                else
                                {
                                    g.DrawImage(bmpCode, new System.Drawing.Rectangle(0, noCommaMarginBottomVal, width, makeBmp.Height), new System.Drawing.Rectangle(0, 0, width, bmpCode.Height), System.Drawing.GraphicsUnit.Pixel);
                                    reverseWidth = width;
                                }
                                g.DrawImage(defaultBmp, makeWidth, 0);
                            }
                        }
                        else
                        {
                            // When the mark is the taller bitmap, it stays at y 0 and the price
                            // bitmap is shifted instead, by the opposite margin difference.
                            if (item.pricePro.align == PriceAlign.Top)
                            {
                                int codeMarginTopVal = bmpRealyTop - noCommaBmpMarginTop;
                                if (bmpCode.Width <= width)
                                {
                                    g.DrawImage(bmpCode, left, 0);
                                    reverseStart = left;
                                    reverseWidth = left + bmpCode.Width + markIntervalTemp + priceWidthTemp;
                                }
                                else
                                {
                                    g.DrawImage(bmpCode, new System.Drawing.Rectangle(0, 0, width, makeBmp.Height), new System.Drawing.Rectangle(0, 0, width, bmpCode.Height), System.Drawing.GraphicsUnit.Pixel);
                                    reverseWidth = width;
                                }
                                g.DrawImage(defaultBmp, makeWidth, codeMarginTopVal);
                            }
                            else
                            {
                                int codeMarginBottomVal = bmpRealyTop + marginVal - noCommaMarginVal - noCommaBmpMarginTop;
                                if (bmpCode.Width <= width)
                                {
                                    g.DrawImage(bmpCode, left, 0);
                                    reverseStart = left;
                                    reverseWidth = left + bmpCode.Width + markIntervalTemp + priceWidthTemp;
                                }
                                else
                                {
                                    g.DrawImage(bmpCode, new System.Drawing.Rectangle(0, 0, width, makeBmp.Height), new System.Drawing.Rectangle(0, 0, width, bmpCode.Height), System.Drawing.GraphicsUnit.Pixel);
                                    reverseWidth = width;
                                }
                                g.DrawImage(defaultBmp, makeWidth, codeMarginBottomVal);
                            }
                        }
                    }
                    else
                    {
                        // Mark after the price: left is where the text ends inside defaultBmp.
                        // That is the full width for Right, the text width capped at the bitmap
                        // width for Left, and the centred end for Center. The price bitmap is
                        // drawn at x 0 and the reverse span runs from the text start to the mark's
                        // right edge. Example: 145 wide, text 60, Left, interval 2 and a 30-wide
                        // mark put the mark at 62 and reverse 0 to 92.
                        int left = defaultBmp.Width;
                        int priceWidth = DalvenexFontAndBarcodeAPI.GetTextWidth(this.myFont, printText, et);
                        int priceWidthTemp = priceWidth;
                        switch (item.align.align)
                        {
                            case HorAlign.Left:
                                if (priceWidth > defaultBmp.Width)
                                {
                                    priceWidth = defaultBmp.Width;
                                }
                                left = priceWidth;
                                break;
                            case HorAlign.Center:
                                priceWidth = (defaultBmp.Width - priceWidth) / 2 + priceWidth;
                                if (priceWidth > defaultBmp.Width)
                                    priceWidth = defaultBmp.Width;
                                left = priceWidth;
                                break;
                        }
                        // This branch adds item.pricePro.priceMarkInterval directly rather than
                        // the clamped markIntervalTemp, and floors the result at 0.
                        makeWidth = left + item.pricePro.priceMarkInterval;
                        if (makeWidth < 0)
                        {
                            makeWidth = 0;
                        }
                        if (defaultBmp.Height >= bmpCode.Height)
                        {
                            if (item.pricePro.align == PriceAlign.Top)
                            {
                                int noCommaMarginTopVal = noCommaBmpMarginTop - bmpRealyTop;
                                g.DrawImage(defaultBmp, 0, 0);
                                reverseStart = left - priceWidthTemp;
                                if (bmpCode.Width <= width)
                                {
                                    g.DrawImage(bmpCode, makeWidth, noCommaMarginTopVal);
                                    reverseWidth = makeWidth + bmpCode.Width;
                                }
                                else
                                {
                                    // A mark wider than width is clipped to width columns as in
                                    // the before-price branch, but placed at makeWidth.
                                    g.DrawImage(bmpCode, new System.Drawing.Rectangle(makeWidth, noCommaMarginTopVal, width, makeBmp.Height), new System.Drawing.Rectangle(0, 0, width, bmpCode.Height), System.Drawing.GraphicsUnit.Pixel);
                                    reverseWidth = makeWidth + width;
                                }
                            }
                            else
                            {
                                int noCommaMarginBottomVal = noCommaBmpMarginTop + noCommaMarginVal - marginVal - bmpRealyTop;
                                g.DrawImage(defaultBmp, 0, 0);
                                reverseStart = left - priceWidthTemp;
                                if (bmpCode.Width <= width)
                                {
                                    g.DrawImage(bmpCode, makeWidth, noCommaMarginBottomVal);
                                    reverseWidth = makeWidth + bmpCode.Width;
                                }
                                else
                                {
                                    g.DrawImage(bmpCode, new System.Drawing.Rectangle(makeWidth, noCommaMarginBottomVal, width, makeBmp.Height), new System.Drawing.Rectangle(0, 0, width, bmpCode.Height), System.Drawing.GraphicsUnit.Pixel);
                                    reverseWidth = makeWidth + width;
                                }
                            }
                        }
                        else
                        {
                            if (item.pricePro.align == PriceAlign.Top)
                            {
                                int codeMarginTopVal = bmpRealyTop - noCommaBmpMarginTop;
                                g.DrawImage(defaultBmp, 0, codeMarginTopVal);
                                reverseStart = left - priceWidthTemp;
                                if (bmpCode.Width <= width)
                                {
                                    g.DrawImage(bmpCode, makeWidth, 0);
                                    reverseWidth = makeWidth + bmpCode.Width;
                                }
                                else
                                {
                                    g.DrawImage(bmpCode, new System.Drawing.Rectangle(makeWidth, 0, width, makeBmp.Height), new System.Drawing.Rectangle(0, 0, width, bmpCode.Height), System.Drawing.GraphicsUnit.Pixel);
                                    reverseWidth = makeWidth + width;
                                }
                            }
                            else
                            {
                                int codeMarginBottomVal = bmpRealyTop + marginVal - noCommaMarginVal - noCommaBmpMarginTop;
                                g.DrawImage(defaultBmp, 0, codeMarginBottomVal);
                                reverseStart = left - priceWidthTemp;
                                if (bmpCode.Width <= width)
                                {
                                    g.DrawImage(bmpCode, makeWidth, 0);
                                    reverseWidth = makeWidth + bmpCode.Width;
                                }
                                else
                                {
                                    g.DrawImage(bmpCode, new System.Drawing.Rectangle(makeWidth, 0, width, makeBmp.Height), new System.Drawing.Rectangle(0, 0, width, bmpCode.Height), System.Drawing.GraphicsUnit.Pixel);
                                    reverseWidth = makeWidth + width;
                                }
                            }
                        }
                    }
                    // The composed canvas replaces defaultBmp and the mark bitmap is released. The
                    // stored code goes back to what it was before ResetPriceMarkCodeEx changed it.
                    defaultBmp.Dispose();
                    defaultBmp = makeBmp;
                    bmpCode.Dispose();
                    item.pricePro.markCode = markCodeTemp;
                }
                else
                {
                    // Without a mark, the text fills the full alignment width; AppendDecimal
                    // receives 0, which also makes it use item.align.width. The reverse span is
                    // the text's extent for Left, Center and Right, and any other alignment leaves
                    // reverseStart at 0. Example: 177 wide with text 60 and Center gives 58 to
                    // 118.
                    defaultBmp = DalvenexFontAndBarcodeAPI.MakeText(this.myFont, printText, et, item.align.align, this.item.align.width);
                    System.Drawing.Bitmap dotBmp = this.AppendDecimal(priceString, decimalString, 0, out noCommaBmp, out h, et);
                    if (dotBmp != null)
                    {
                        defaultBmp.Dispose();
                        defaultBmp = dotBmp;
                    }
                    int priceWidth = h <= 0 ? DalvenexFontAndBarcodeAPI.GetTextWidth(this.myFont, printText, et) : h;
                    switch (item.align.align)
                    {
                        case HorAlign.Left:
                            reverseStart = 0;
                            break;
                        case HorAlign.Center:
                            reverseStart = (defaultBmp.Width - priceWidth) / 2;
                            break;
                        case HorAlign.Right:
                            reverseStart = defaultBmp.Width - priceWidth;
                            break;
                    }
                    reverseWidth = reverseStart + priceWidth;
                    // Only the mark layout needs the comma-free bitmap, so here it is released at
                    // once.
                    if (noCommaBmp != null) noCommaBmp.Dispose(); noCommaBmp = null;
                }
                if (isReverse)
                {
                    // ReverseBmp disposes the bitmap it receives and returns a new one, so
                    // defaultBmp is simply replaced. The three styles then get the Reverse flag
                    // back.
                    defaultBmp = this.ReverseBmp(defaultBmp, reverseStart, reverseWidth);
                    this.myFont.style |= FontPartnerStyle.Reverse;
                    this.item.decimalFont.style |= FontPartnerStyle.Reverse;
                    this.item.pricePro.markFont.style |= FontPartnerStyle.Reverse;
                }
                // When isNull is set, the finished image is made transparent on white and
                // converted to gray. The local bitmap is disposed after PartnerItemBitmap has been
                // built from it.
                if (defaultBmp != null)
                {
                    this.itemBmp = new PartnerItemBitmap(defaultBmp);
                    if (this.isNull)
                    {
                        this.itemBmp.MakeTransparentWhite();
                        this.itemBmp.ConvertGray();
                    }
                    defaultBmp.Dispose();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns a new bitmap of the same size in which only columns reverseStart through
        /// reverseWidth are written. The range is inclusive and stops at the bitmap edge. Pixels
        /// with any colour channel above 128 become black and darker ones white. With decimal
        /// places, pixels with alpha below 128 also turn black. With no mark but decimal places,
        /// only those low-alpha pixels turn black. Everything else stays white and is made
        /// transparent. The input bitmap is disposed.
        /// </summary>
        private System.Drawing.Bitmap ReverseBmp(System.Drawing.Bitmap bmp, int reverseStart, int reverseWidth)
        {
            System.Drawing.Bitmap resBmp = new System.Drawing.Bitmap(bmp.Width, bmp.Height);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(resBmp);
            g.FillRectangle(System.Drawing.Brushes.White, new System.Drawing.Rectangle(0, 0, resBmp.Width, resBmp.Height));
            if (reverseStart < 0) reverseStart = 0;
            // Equal alignment without decimal places inverts the whole width instead of the text
            // span passed in.
            if (item.align.align == HorAlign.Equal && !(item.decimalBit > 0))
            {
                reverseStart = 0;
                reverseWidth = bmp.Width;
            }
            for (int y = 0; y < bmp.Height; y++)
            {
                for (int x = reverseStart; x <= reverseWidth; x++)
                {
                    if (x >= bmp.Width) break;
                    System.Drawing.Color c = bmp.GetPixel(x, y);
                    if (!((c.B <= 128 && c.G <= 128 && c.R <= 128) || (item.pricePro.markCode.Length <= 0 && item.decimalBit > 0)) || (c.A < 128 && item.decimalBit > 0))
                    {
                        resBmp.SetPixel(x, y, System.Drawing.Color.Black);
                    }
                    else
                    {
                        resBmp.SetPixel(x, y, System.Drawing.Color.White);
                    }
                }
            }
            resBmp.MakeTransparent(System.Drawing.Color.White);
            g.Dispose();
            bmp.Dispose();
            return resBmp;
        }

        /// <summary>
        /// Returns null when there is no decimal part. Otherwise it draws the integer text with the
        /// main font and the decimal text with decimalFont onto a white canvas alignWidth wide,
        /// placed by the alignment. item.align.width is used when alignWidth is not positive. It
        /// also hands out the comma-free integer bitmap, which the caller disposes, and the
        /// combined width. Example: alignWidth 145, integer 50, decimal 20 and interval 2 with
        /// Right alignment give defaultX 73 and width 72.
        /// </summary>
        private System.Drawing.Bitmap AppendDecimal(string price, string decimalText, int alignWidth, out System.Drawing.Bitmap noCommanPriceBMP, out int width, EncodeTransfer et)
        {
            System.Drawing.Bitmap append = null;
            noCommanPriceBMP = null;
            width = 0;
            if (!(alignWidth > 0)) alignWidth = item.align.width;
            if (decimalText.Length > 0)
            {
                System.Drawing.Bitmap decimalBmp = DalvenexFontAndBarcodeAPI.MakeText(this.item.decimalFont, decimalText, et);
                System.Drawing.Bitmap tmp = (System.Drawing.Bitmap)decimalBmp.Clone();
                decimalBmp.Dispose();
                decimalBmp = tmp;
                decimalBmp.MakeTransparent(System.Drawing.Color.White);
                append = DalvenexFontAndBarcodeAPI.MakeText(this.myFont, price, et);
                System.Drawing.Bitmap noCommaBmp = DalvenexFontAndBarcodeAPI.MakeText(myFont, price.Replace(",", ""), et);
                noCommanPriceBMP = noCommaBmp;
                noCommaBmp.MakeTransparent(System.Drawing.Color.White);
                int decimalHeight = System.Math.Max(decimalBmp.Height, append.Height);
                System.Drawing.Bitmap decimalMakeBmp = new System.Drawing.Bitmap(alignWidth, decimalHeight);
                System.Drawing.Graphics decimalGraphic = System.Drawing.Graphics.FromImage(decimalMakeBmp);
                decimalGraphic.FillRectangle(System.Drawing.Brushes.White, new System.Drawing.Rectangle(0, 0, decimalMakeBmp.Width, decimalMakeBmp.Height));
                // A negative decimal gap may not pull the decimal part back further than the
                // decimal font is wide. For outline fonts that is the font's width; otherwise it
                // is width times fontWidth; and never below -128. Example: fontWidth 12 and width
                // 2 cap the overlap at 24, so -30 becomes -24.
                int decimalInterval = item.decimalInterval;
                if (decimalInterval < 0)
                {
                    // This lookup climbs four owner levels to the font manager, so it needs the
                    // item placed in a full layout. Otherwise the exception ends in Make's catch.
                    NeoFont comFont = owner.owner.owner.owner.fontManager.GetFont(item.decimalFont.fontNo);
                    if (comFont.isOutLine)
                    {
                        if (decimalInterval + item.decimalFont.width < 0)
                            decimalInterval = -item.decimalFont.width;
                    }
                    else
                    {
                        if (decimalInterval + item.decimalFont.width * comFont.fontWidth < 0)
                            decimalInterval = -(item.decimalFont.width * comFont.fontWidth);
                    }
                    if (decimalInterval < -128) decimalInterval = -128;
                }
                int defaultX = 0;
                if (item.align.align == HorAlign.Center)
                {
                    defaultX = (alignWidth - append.Width - decimalBmp.Width - decimalInterval) / 2;
                }
                if (item.align.align == HorAlign.Right)
                {
                    defaultX = alignWidth - append.Width - decimalBmp.Width - decimalInterval;
                }
                width = append.Width + decimalBmp.Width + decimalInterval;
                int noCommaBmpMarginTop, noCommaBmpMarginBottom;
                ImageTransfer.GetImageSize(noCommaBmp, out noCommaBmpMarginTop, out noCommaBmpMarginBottom);
                int decimalBmpMarginTop, decimalBmpMarginBottom;
                ImageTransfer.GetImageSize(decimalBmp, out decimalBmpMarginTop, out decimalBmpMarginBottom);
                append.MakeTransparent(System.Drawing.Color.White);
                decimalBmp.MakeTransparent(System.Drawing.Color.White);
                // decimalAlign 0 lines up the decimal's top margin with the comma-free integer's
                // top margin. Any other value moves the decimal toward the bottom of the canvas
                // using its own margins.
                if (this.item.decimalAlign == 0)
                {
                    decimalGraphic.DrawImage(append, defaultX, 0);
                    decimalGraphic.DrawImage(decimalBmp, defaultX + append.Width + decimalInterval, noCommaBmpMarginTop - decimalBmpMarginTop);
                }
                else
                {
                    decimalGraphic.DrawImage(append, defaultX, 0);
                    decimalGraphic.DrawImage(decimalBmp, defaultX + append.Width + decimalInterval, decimalMakeBmp.Height - (decimalBmpMarginBottom - decimalBmpMarginTop) - decimalBmp.Height);
                }
                decimalGraphic.Dispose();
                append.Dispose();
                decimalBmp.Dispose();
                // The composed canvas becomes the return value and the intermediate bitmaps are
                // disposed. The comma-free bitmap is kept because the caller owns it.
                append = decimalMakeBmp;
                append.MakeTransparent(System.Drawing.Color.White);
            }
            return append;
        }

        /// <summary>
        /// Measures without touching the width; only the height is updated.
        /// </summary>
        override public void MakeSize(EncodeTransfer et)
        {
            MakeSize(false, et);
        }

        /// <summary>
        /// Sizes the item from the default nines with commas and the mark, not from the input data
        /// or the decimal part. Mark and price are stacked on one canvas with the same width rules
        /// as Make, and only that canvas's width and height are read afterwards. With resetWidth,
        /// the measured width is also written to width and the alignment width. Height is at least
        /// 16, and exceptions are caught and ignored.
        /// </summary>
        public void MakeSize(bool resetWidth, EncodeTransfer et)
        {
            try
            {
                this.defaultText = this.MakeDefaultText();
                string makeString = this.defaultText;
                // Same comma walk as in Make, so printLen 7 gives "9,999,999".
                if (item.isInsertComma)
                {
                    int dotind = makeString.LastIndexOf('.');
                    if (dotind < 0) dotind = makeString.Length;
                    int step = 0;
                    for (int i = dotind; i > 0; i--)
                    {
                        if (step == 3)
                        {
                            step = 1;
                            makeString = makeString.Insert(i, ",");
                        }
                        else
                        {
                            step++;
                        }
                    }
                }
                System.Drawing.Bitmap priceDefaultBmp = DalvenexFontAndBarcodeAPI.MakeText(this.myFont, makeString, et);
                if (this.item.pricePro.markCode.Length > 0)
                {
                    System.Drawing.Bitmap bmpCode = DalvenexFontAndBarcodeAPI.MakeText(this.item.pricePro.markFont, this.item.pricePro.markCode, et);
                    int makeWidth = priceDefaultBmp.Width + bmpCode.Width + item.pricePro.priceMarkInterval;
                    if (priceDefaultBmp.Width + item.pricePro.priceMarkInterval < 0 || bmpCode.Width + item.pricePro.priceMarkInterval < 0)
                    {
                        makeWidth = bmpCode.Width > priceDefaultBmp.Width ? bmpCode.Width : priceDefaultBmp.Width;
                    }
                    System.Drawing.Bitmap makeBmp = new System.Drawing.Bitmap(makeWidth, priceDefaultBmp.Height > bmpCode.Height ? priceDefaultBmp.Height : bmpCode.Height);
                    System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(makeBmp);
                    if (item.isMarkBeforePrice)
                    {
                        makeWidth = bmpCode.Width + item.pricePro.priceMarkInterval;
                        if (makeWidth < 0)
                        {
                            makeWidth = 0;
                        }
                        if (priceDefaultBmp.Height >= bmpCode.Height)
                        {

                            g.DrawImage(bmpCode, 0, priceDefaultBmp.Height - bmpCode.Height);
                            g.DrawImage(priceDefaultBmp, makeWidth, 0);
                        }
                        else
                        {
                            g.DrawImage(bmpCode, 0, 0);
                            g.DrawImage(priceDefaultBmp, makeWidth, bmpCode.Height - priceDefaultBmp.Height);
                        }
                    }
                    else
                    {
                        makeWidth = priceDefaultBmp.Width + item.pricePro.priceMarkInterval;
                        if (makeWidth < 0)
                        {
                            makeWidth = 0;
                        }
                        if (priceDefaultBmp.Height >= bmpCode.Height)
                        {
                            g.DrawImage(priceDefaultBmp, 0, 0);
                            g.DrawImage(bmpCode, makeWidth, priceDefaultBmp.Height - bmpCode.Height);
                        }
                        else
                        {
                            g.DrawImage(priceDefaultBmp, 0, bmpCode.Height - priceDefaultBmp.Height);
                            g.DrawImage(bmpCode, makeWidth, 0);
                        }
                    }
                    priceDefaultBmp.Dispose();
                    priceDefaultBmp = makeBmp;
                    bmpCode.Dispose();
                }
                if (resetWidth)
                {
                    this.width = priceDefaultBmp.Width;
                    this.item.align.width = (short)width;
                }
                this.height = priceDefaultBmp.Height;
                if (this.height < 16) this.height = 16;
                priceDefaultBmp.Dispose();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds printLen nines, or three fewer when IsPrintLenAddR holds. For example, printLen 7
        /// with decimal places and a Formula source gives "9999". A printLen of 3 or less in that
        /// case gives an empty string.
        /// </summary>
        private string MakeDefaultText()
        {
            string makeString = "";
            int intLen = IsPrintLenAddR() ? (item.printLen - 3) : item.printLen;
            for (int i = 0; i < intLen; i++)
            {
                makeString += "9";
            }
            return makeString;
        }

        /// <summary>
        /// True when there are decimal places and the data source is Formula, Link or Composite;
        /// MakeDefaultText then leaves out three nines.
        /// </summary>
        public bool IsPrintLenAddR()
        {
            return item.decimalBit > 0 && (IsDataSource(DataSource.Formula) || IsDataSource(DataSource.Link) || IsDataSource(DataSource.Composite));
        }

        /// <summary>
        /// Takes three positions off printLen only when at least three are there, so this call
        /// never makes it negative.
        /// </summary>
        public void PrintLenSubR()
        {
            if (item.printLen >= 3)
                item.printLen -= 3;
        }

        /// <summary>
        /// Renders on demand, then draws a rotated copy, so the cached bitmap keeps its unrotated
        /// form for later calls. Rotation shifts the drawing point: up by the rotated height for
        /// 90, up and left for 180, and left for 270. Position and size are scaled by
        /// scalePercent/100, so 150 turns x 40 into 60. The image is drawn only for PrintOut and
        /// FormulaPrintOut, while base.Paint always runs.
        /// </summary>
        override public void Paint(System.Drawing.Graphics g, float scalePercent, EncodeTransfer et)
        {
            if (this.itemBmp == null || this.itemBmp.IsZero())
            {
                this.Make(et);
            }
            if (this.itemBmp != null && !this.itemBmp.IsZero())
            {
                // Transparency is applied to the cached bitmap itself, so it carries over to later
                // paints.
                if (this.item.printProperty.isTransparent)
                {
                    this.itemBmp.MakeTransparentWhite();
                }
                float x = this.item.x;
                float y = this.item.y;
                float w = this.itemBmp.bmp.Width;
                float h = this.itemBmp.bmp.Height;
                PartnerItemBitmap tmp = this.itemBmp.Copy();
                switch (this.item.printProperty.rotate)
                {
                    case ItemRotate.Rotate0:
                        break;
                    case ItemRotate.Rotate90:
                        tmp.bmp.RotateFlip(System.Drawing.RotateFlipType.Rotate270FlipNone);
                        y -= tmp.bmp.Height;
                        break;
                    case ItemRotate.Rotate180:
                        tmp.bmp.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone);
                        y -= tmp.bmp.Height;
                        x -= tmp.bmp.Width;
                        break;
                    case ItemRotate.Rotate270:
                        tmp.bmp.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                        x -= tmp.bmp.Width;
                        break;
                }
                ItemPrintOutEnum priOut = this.GetPrintOutEnum();
                if (priOut == ItemPrintOutEnum.PrintOut || priOut == ItemPrintOutEnum.FormulaPrintOut)
                {
                    g.DrawImage(tmp.bmp, new System.Drawing.RectangleF(x * scalePercent / 100.0F, y * scalePercent / 100.0F, tmp.bmp.Width * scalePercent / 100.0F, tmp.bmp.Height * scalePercent / 100.0F), new System.Drawing.RectangleF(0, 0, tmp.bmp.Width, tmp.bmp.Height), System.Drawing.GraphicsUnit.Pixel);
                }
                tmp.Dispose();
            }
            base.Paint(g, scalePercent, et);
        }

        override public void Dispose()
        {
            if (vr) return;
            vr = true;
            if (this.itemBmp != null)
            {
                this.itemBmp.Dispose();
            }
        }

        /// <summary>
        /// Builds a fresh PriceItem with the constructor's defaults and overwrites it through
        /// CopyTo. The copy starts without a cached bitmap and renders its own on first Make or
        /// Paint.
        /// </summary>
        override public LayoutItemBase Copy()
        {
            PriceItem price = new PriceItem();
            this.CopyTo(price);
            return price;
        }

        /// <summary>
        /// ResetPriceMarkCodeEx runs on this item first, so a mark code string in the source is
        /// resolved before copying, and the source keeps that change. item is duplicated with
        /// item.Copy and itemBase is pointed at the duplicate, keeping the same single-object
        /// arrangement the constructor sets up.
        /// </summary>
        public void CopyTo(PriceItem price)
        {
            ResetPriceMarkCodeEx(this);
            base.CopyTo(price);
            price.item = this.item.Copy();
            price.itemBase = price.item;
            price.isShowZero = this.isShowZero;
        }

        /// <summary>
        /// Equal only when base.Equals holds, obj is a PriceItem and isShowZero matches.
        /// GetHashCode uses the base hash alone, which stays consistent as long as the base hash
        /// agrees with base.Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
            {
                PriceItem p = (obj as PriceItem);
                if (p != null)
                {
                    if (p.isShowZero == this.isShowZero)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            int hash = base.GetHashCode();
            return hash;
        }

        /// <summary>
        /// Builds a block of linked tax items around this price. A label t0 is placed at the
        /// price's spot and this price moves right by the label width. A copy p1 with the opposite
        /// tax type goes one row below with its label t1, and when isIncludeTax is set, a tax
        /// amount p2 goes below p1 with label t2. p1 and p2 point back here through
        /// tax.inputPriceId, and labels point to their price through taxId. Without an owner, every
        /// output stays null and nothing changes.
        /// </summary>
        public void MakePriceTax(PriceType pt, out TextItem t0, out PriceItem p1, out TextItem t1, out PriceItem p2, out TextItem t2, EncodeTransfer et, bool isIncludeTax = true)
        {
            t0 = null;
            t1 = null;
            t2 = null;
            p1 = null;
            p2 = null;
            if (owner == null) return;
            string allSuffixText = "";
            // allSuffixText picks the resource text for the given tax type. For any other
            // PriceType it stays empty, so the captions and fixed label text carry no suffix.
            if (pt == PriceType.IncludeTax)
            {
                allSuffixText = PartnerRes.PriceIncludeTax;
            }
            if (pt == PriceType.WithoutTax)
            {
                allSuffixText = PartnerRes.PriceWithoutTax;
            }
            this.item.caption = owner.GetCaption(ItemType.Price, allSuffixText, DiscountItemType.None);
            this.item.tax.type = pt;
            // The label's text is fixed data registered through owner.AddAFixData, and its print
            // length is measured with et.GetLength. After MakeSize, its width is forced to 90 and
            // copied into the alignment and text-box widths.
            t0 = new TextItem();
            t0.item.taxId = this.item.id;
            t0.item.id = owner.keys.GetItemKey(ItemType.Text, null);
            t0.item.caption = owner.GetCaption(ItemType.Text, allSuffixText + "(文)", DiscountItemType.None);
            t0.item.dataLen = 0;
            t0.item.printLen = et.GetLength(allSuffixText);
            t0.item.dataSource = DataSource.Fix;
            t0.item.fixDataNo = owner.AddAFixData(allSuffixText);
            t0.item.myFont.fontNo = 1101;
            t0.item.x = this.item.x;
            t0.item.y = this.item.y;
            t0.item.align.align = HorAlign.Equal;
            t0.item.discountGroup = this.item.discountGroup;
            owner.AddItem(t0, false);
            t0.MakeSize(et);
            t0.width = 90;
            t0.item.align.width = (short)t0.width;
            t0.item.isTextBox = true;
            t0.item.textBox.width = (short)t0.width;
            t0.item.textBox.height = (short)t0.height;
            t0.Make(et);
            // Labels keep the original x while the prices use the shifted one, so the block forms
            // a label column and a price column.
            this.item.x += (short)t0.width;
            // p1 starts as a full copy of this price, including font, mark and decimal settings.
            // Its tax type is flipped between include and without, its data source is set to None
            // with no stored data, and it sits one item height below.
            p1 = (PriceItem)this.Copy();
            if (pt == PriceType.IncludeTax)
            {
                p1.item.tax.type = PriceType.WithoutTax;
                allSuffixText = PartnerRes.PriceWithoutTax;
            }
            if (pt == PriceType.WithoutTax)
            {
                p1.item.tax.type = PriceType.IncludeTax;
                allSuffixText = PartnerRes.PriceIncludeTax;
            }
            p1.item.tax.inputPriceId = this.item.id;
            p1.item.id = this.owner.keys.GetItemKey(ItemType.Price, null);
            p1.item.caption = owner.GetCaption(ItemType.Price, allSuffixText, DiscountItemType.None);
            p1.item.x = this.item.x;
            p1.item.y = (short)(this.item.y + this.height);
            p1.item.dataSource = DataSource.None;
            p1.item.dataLen = 0;
            p1.item.discountGroup = this.item.discountGroup;
            p1.MakeSize(et);
            p1.Make(et);
            owner.AddItem(p1, false);
            // t1 is copied from t0, so it keeps t0's font and x. Its width comes from MakeSize
            // rather than being forced to 90.
            t1 = (TextItem)t0.Copy();
            t1.item.taxId = p1.item.id;
            t1.item.id = owner.keys.GetItemKey(ItemType.Text, null);
            t1.item.caption = owner.GetCaption(ItemType.Text, allSuffixText + "(文)", DiscountItemType.None);
            t1.item.printLen = et.GetLength(allSuffixText);
            t1.item.fixDataNo = owner.AddAFixData(allSuffixText);
            t1.item.align.align = HorAlign.Equal;
            t1.item.y = p1.item.y;
            t1.item.discountGroup = this.item.discountGroup;
            owner.AddItem(t1, false);
            t1.MakeSize(et);
            t1.item.align.width = (short)t1.width;
            t1.item.isTextBox = true;
            t1.item.textBox.width = (short)t1.width;
            t1.item.textBox.height = (short)t1.height;
            t1.Make(et);
            if (isIncludeTax)
            {
                // p2 is copied from p1 but refers back to this price, not to p1, through
                // inputPriceId; its tax type is Tax.
                p2 = (PriceItem)p1.Copy();
                p2.item.tax.type = PriceType.Tax;
                p2.item.tax.inputPriceId = this.item.id;
                p2.item.id = owner.keys.GetItemKey(ItemType.Price, null);
                p2.item.caption = owner.GetCaption(ItemType.Price, PartnerRes.PriceTax, DiscountItemType.None);
                p2.item.x = this.item.x;
                p2.item.y = (short)(p1.item.y + p1.height);
                p2.MakeSize(et);
                p2.Make(et);
                p2.item.discountGroup = this.item.discountGroup;
                owner.AddItem(p2, false);
                t2 = (TextItem)t1.Copy();
                t2.item.taxId = p2.item.id;
                t2.item.id = owner.keys.GetItemKey(ItemType.Text, null);
                t2.item.caption = owner.GetCaption(ItemType.Text, PartnerRes.PriceTax + "(文)", DiscountItemType.None);
                t2.item.printLen = et.GetLength(PartnerRes.PriceTax);
                t2.item.fixDataNo = owner.AddAFixData(PartnerRes.PriceTax);
                t2.item.align.align = HorAlign.Equal;
                t2.item.discountGroup = this.item.discountGroup;
                t2.item.y = p2.item.y;
                owner.AddItem(t2, false);
                t2.MakeSize(et);
                t2.item.align.width = (short)t2.width;
                t2.item.isTextBox = true;
                t2.item.textBox.width = (short)t2.width;
                t2.item.textBox.height = (short)t2.height;
                t2.Make(et);
            }
            // The owner's groups are resized once, after every new item has been added.
            this.owner.ResizeAllItemGroup();
        }

        /// <summary>
        /// Writes a length-prefixed block holding the base state followed by isShowZero. UndoRead
        /// must read the same fields in the same order, so a change to one method needs the
        /// matching change in the other.
        /// </summary>
        override public void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer tmp = PartnerBuffer.MakeAPartnerBuffer();
            base.UndoWrite(tmp, et);
            tmp.WriteBool(this.isShowZero);
            write.WriteInt((int)tmp.Length);
            write.WritePartnerBuffer(tmp);
            tmp.Dispose();
        }

        /// <summary>
        /// Reads the length, then the base state and the flag from that block. It drops the cached
        /// bitmap so the restored settings are rendered fresh on the next Paint.
        /// </summary>
        override public void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            int length = read.ReadInt();
            PartnerBuffer tmp = PartnerBuffer.MakeAPartnerBuffer(read, length, false);
            base.UndoRead(tmp, et);
            this.isShowZero = tmp.ReadBool();
            if (this.itemBmp != null)
            {
                this.itemBmp.Dispose();
                this.itemBmp = null;
            }
            tmp.Dispose();
        }

        /// <summary>
        /// Called during a drag with the pointer position and the handle code. It proposes a new
        /// box, with width and height swapped for 90 and 270, and stores it in xModify, yModify,
        /// widthModify and heightModify. It returns without storing when the implied font sizes
        /// fall outside 16 to 900 or the interval outside -128 to 127. For alignment-width drags,
        /// it also returns when the width moves further past 16 or text_TextBoxWidthMax. Fonts
        /// change only in EndResize.
        /// </summary>
        override public void Resize(int xResize, int yResize, ref int resizeTo, EncodeTransfer et)
        {
            int cWModified = this.wModifiedTmp;
            int cHModified = this.hModifiedTmp;
            int cXShow, cYShow;
            this.GetShowCoordinate(out cXShow, out cYShow);
            switch (this.item.printProperty.rotate)
            {
                case ItemRotate.Rotate90:
                    cHModified = this.wModifiedTmp;
                    cWModified = this.hModifiedTmp;
                    break;
                case ItemRotate.Rotate270:
                    cHModified = this.wModifiedTmp;
                    cWModified = this.hModifiedTmp;
                    break;
            }
            // Handles that move the left or top edge put the shown position at the pointer and
            // shrink the size by the distance moved. Right and bottom handles set the size to
            // pointer minus position. Example: shown at x 100 with width 177, a left drag to 90
            // gives x 90 and width 187.
            switch (resizeTo)
            {
                case 1://左上
                    cWModified -= xResize - cXShow;
                    cHModified -= yResize - cYShow;
                    cXShow = xResize;
                    cYShow = yResize;
                    break;
                case 2://右下
                    cWModified = xResize - cXShow;
                    cHModified = yResize - cYShow;
                    break;
                case 3://右上
                    cWModified -= xResize - cXShow;
                    cXShow = xResize;
                    cHModified = yResize - cYShow;
                    break;
                case 4://左下
                    cHModified -= yResize - cYShow;
                    cYShow = yResize;
                    cWModified = xResize - cXShow;
                    break;
                case 5://左
                    cWModified -= xResize - cXShow;
                    cXShow = xResize;
                    break;
                case 6://右
                    cWModified = xResize - cXShow;
                    break;
                case 8://上
                    cHModified -= yResize - cYShow;
                    cYShow = yResize;
                    break;
                case 7://下
                    cHModified = yResize - cYShow;
                    break;
            }
            // s1 scales widths by the new width over wModifiedTmp, and s2 scales heights by the
            // new height over height. alignDefaultResize moves the alignment width by the same
            // amount as the box, so a box going from 177 to 200 with alignment 177 gives 200. For
            // rotated items the two sizes swap roles.
            float s1 = (float)cWModified / (float)this.wModifiedTmp;
            float s2 = (float)cHModified / (float)this.height;
            int alignDefaultResize = cWModified - this.wModifiedTmp + align.width;
            switch (this.item.printProperty.rotate)
            {
                case ItemRotate.Rotate0:
                case ItemRotate.Rotate180:
                    // Side handles along the text direction switch to alignment-width resizing: 5
                    // and 6 unrotated, 7 and 8 when rotated. The flag stays set until EndResize
                    // clears it.
                    if(resizeTo==5||resizeTo==6)
                    {
                        isResizeAlignWidth = true;
                    }
                    break;
                case ItemRotate.Rotate90:
                case ItemRotate.Rotate270:
                    s1 = (float)cHModified / (float)this.wModifiedTmp;
                    s2 = (float)cWModified / (float)this.height;
                    alignDefaultResize = cHModified - this.wModifiedTmp + align.width;
                    if (resizeTo == 7 || resizeTo == 8)
                    {
                        isResizeAlignWidth = true;
                    }
                    break;
            }
            // Room for the mark and its interval comes out of the proposed alignment width, so 200
            // minus a 30-wide mark and interval 2 gives 168.
            if (this.item.pricePro.markCode.Length > 0)
            {
                System.Drawing.Bitmap bmpCode = DalvenexFontAndBarcodeAPI.MakeText(this.item.pricePro.markFont, this.item.pricePro.markCode, et);
                alignDefaultResize = alignDefaultResize - bmpCode.Width - this.item.pricePro.priceMarkInterval;
                bmpCode.Dispose();
            }
            int makeFWidth = System.Convert.ToInt32(s1 * this.myFont.width);
            int makeFHeight = System.Convert.ToInt32(s2 * this.myFont.height);
            int makeFInterval = System.Convert.ToInt32(s1 * this.myFont.interval);
            // With mark resizing, the alignment width is recomputed from the whole new size minus
            // the scaled mark width and interval. The scaled mark font must also stay within 16 to
            // 900 and its interval within -128 to 127.
            if (this.item.pricePro.markCode.Length > 0 && isMarkResize && !isResizeAlignWidth)
            {
                int resizeTemp = (int)this.item.printProperty.rotate == 0 || this.item.printProperty.rotate == ItemRotate.Rotate180 ? cWModified : cHModified;
                int markFontWidth = System.Convert.ToInt32(s1 * this.item.pricePro.markFont.width);
                int markInterval = System.Convert.ToInt32(s1 * this.item.pricePro.priceMarkInterval);
                int markFontHeight = System.Convert.ToInt32(s2 * this.item.pricePro.markFont.height);
                alignDefaultResize = System.Convert.ToInt32(resizeTemp - markFontWidth - markInterval);
                if (!isResizeAlignWidth)
                {
                    if (markFontWidth < 16 || markFontWidth > 900) return;
                    if (markInterval < -128 || markInterval > 127) return;
                    if (markFontHeight < 16 || markFontHeight > 900) return;
                }
            }
            // Each bound blocks only movement further out of range. Below 16 is refused only while
            // the size shrinks under width, and above text_TextBoxWidthMax only while it grows
            // past width, so a box already out of range can still be dragged back.
            if (isResizeAlignWidth)
            {
                int resizeTemp = (int)this.item.printProperty.rotate == 0 || this.item.printProperty.rotate == ItemRotate.Rotate180 ? cWModified : cHModified;
                if (alignDefaultResize < 16 && resizeTemp < this.width) return;
                if (alignDefaultResize > neoXConst.text_TextBoxWidthMax && resizeTemp > this.width) return;
            }
            else
            {
                // An early return keeps the previous proposed box, so the drag outline stops at
                // the last size that passed.
                if (makeFHeight < 16 || makeFHeight > 900)
                {
                    return;
                }
                if (makeFWidth < 16 || makeFWidth > 900)
                {
                    return;
                }
                if (makeFInterval < -128 || makeFInterval > 127)
                {
                    return;
                }
            }
            // The sizes are swapped back for rotated items, so widthModify and heightModify are in
            // the item's own unrotated terms, matching wModifiedTmp.
            int xSaveModify, ySaveModify;
            if ((int)this.item.printProperty.rotate == 0 || this.item.printProperty.rotate == ItemRotate.Rotate180)
            {
                this.SetShowCoordinate(cXShow, cYShow, out xSaveModify, out ySaveModify, cWModified, cHModified);
                this.xModify = xSaveModify;
                this.yModify = ySaveModify;
                this.widthModify = cWModified;
                this.heightModify = cHModified;
            }
            else
            {
                this.SetShowCoordinate(cXShow, cYShow, out xSaveModify, out ySaveModify, cHModified, cWModified);
                this.xModify = xSaveModify;
                this.yModify = ySaveModify;
                this.widthModify = cHModified;
                this.heightModify = cWModified;
            }
        }

        /// <summary>
        /// Applies the size left by Resize, with s1 as widthModify over width and s2 as
        /// heightModify over height. They scale the main font unless only the alignment width was
        /// dragged. They scale the mark font and interval when isMarkResize is set and a mark
        /// exists, and always the decimal font. The alignment width is either scaled with the mark,
        /// with a floor of 16, or moved by the width change, so width 177 to 200 with alignment 177
        /// gives 200. Flags are then reset and the item re-measured and re-rendered.
        /// </summary>
        public override void EndResize(EncodeTransfer et)
        {
            int cWModified = this.wModifiedTmp;
            int cHModified = this.hModifiedTmp;
            int cXShow, cYShow;
            this.GetShowCoordinate(out cXShow, out cYShow);
            switch (itemBase.printProperty.rotate)
            {
                case ItemRotate.Rotate90:
                    cHModified = this.wModifiedTmp;
                    cWModified = this.hModifiedTmp;
                    break;
                case ItemRotate.Rotate270:
                    cHModified = this.wModifiedTmp;
                    cWModified = this.hModifiedTmp;
                    break;
            }
            float s1 = (float)widthModify / (float)width;
            float s2 = (float)heightModify / (float)height;
            int makeFWidth = Convert.ToInt32(s1 * this.myFont.width);
            int makeFHeight = Convert.ToInt32(s2 * this.myFont.height);
            int makeFInterval = Convert.ToInt32(s1 * this.myFont.interval);
            if (this.item.pricePro.markCode.Length > 0 && isMarkResize)
            {
                int markFontWidth = Convert.ToInt32(s1 * this.item.pricePro.markFont.width);
                int markInterval = Convert.ToInt32(s1 * this.item.pricePro.priceMarkInterval);
                int markFontHeight = Convert.ToInt32(s2 * this.item.pricePro.markFont.height);
                // The mark height is scaled in both modes; the mark width and interval are scaled
                // only when fonts are being scaled too.
                item.pricePro.markFont.height = (short)markFontHeight;
                if (!isResizeAlignWidth)
                {
                    item.pricePro.priceMarkInterval = (sbyte)markInterval;
                    item.pricePro.markFont.width = (short)markFontWidth;
                    align.width = Convert.ToInt16(s1 * align.width);
                    if (align.width < 16)
                    {
                        align.width = 16;
                    }
                }
                else
                {
                    int alignDefaultResize = widthModify - width + align.width;
                    align.width = (short)alignDefaultResize;
                }
            }
            else
            {
                int alignDefaultResize = widthModify - width + align.width;
                align.width = (short)alignDefaultResize;
            }
            if (!isResizeAlignWidth)
            {
                this.myFont.height = (short)makeFHeight;
                this.myFont.width = (short)makeFWidth;
                this.myFont.interval = (sbyte)makeFInterval;
            }
            // EndResizeDecimal reads isResizeAlignWidth, so it has to run before the flag is
            // cleared on the next lines.
            EndResizeDecimal(s1, s2);
            SetModified(false);
            isResizeAlignWidth = false;
            MakeSize(et);
            this.width = this.widthModify;
            Make(et);
            base.EndResize(et);
            this.isMarkResize = false;
        }

        /// <summary>
        /// A private decimal font is scaled like the main font, with width and height floored at 16
        /// and its interval scaled too, but only when fonts are being scaled. Without a private
        /// font, the decimal font simply becomes a copy of the main font.
        /// </summary>
        private void EndResizeDecimal(float s1, float s2)
        {
            if (item.decimalPrivateFont)
            {
                int makeFWidth = System.Convert.ToInt32(s1 * this.item.decimalFont.width);
                int makeFHeight = System.Convert.ToInt32(s2 * this.item.decimalFont.height);
                int makeFInterval = System.Convert.ToInt32(s1 * this.item.decimalInterval);
                if (!isResizeAlignWidth)
                {
                    this.item.decimalFont.height = (short)makeFHeight;
                    if (this.item.decimalFont.height < 16)
                    {
                        this.item.decimalFont.height = 16;
                    }
                    this.item.decimalFont.width = (short)makeFWidth;
                    if (this.item.decimalFont.width < 16)
                    {
                        this.item.decimalFont.width = 16;
                    }
                    this.item.decimalInterval = (sbyte)makeFInterval;
                }
            }
            else
            {
                this.item.decimalFont = this.myFont.Copy();
            }
        }

        /// <summary>
        /// Produces the same final text as Make's formatting steps and stores it in printText,
        /// without rendering and without zero suppression, so a zero price still yields text here.
        /// Because the steps are written out twice, a change here must be made in Make as well to
        /// keep both results in agreement. Example: NotFull, decimalBit 2 and input "0012.5" give
        /// "12.5".
        /// </summary>
        public string MakeItemString(EncodeTransfer et)
        {
            this.defaultText = this.MakeDefaultText();
            string printText = this.inputData;
            if (printText == null || printText == "")
            {
                printText = this.defaultText;
                if (item.decimalBit > 0)
                {
                    printText = printText + "." + new System.String('9', (int)item.decimalBit);
                }
            }
            if (printText.Length > 1)
            {
                char firstChar = printText[0];
                while (firstChar == '0' || firstChar == ',')
                {
                    if (printText.Length > 2 && printText[1] == '.') break;
                    printText = printText.Substring(1);
                    if (!(printText.Length > 1)) break;
                    firstChar = printText[0];
                }
            }
            if (item.decimalNotFullPrint == PriceDecimalBitsMethod.NotFull || item.decimalNotFullPrint == PriceDecimalBitsMethod.FullOrNothing)
            {
                int dotIndex = printText.IndexOf('.');
                if (dotIndex >= 0)
                {
                    char lastChar = printText[printText.Length - 1];
                    while (printText.Length > 0 && (lastChar == '0' || lastChar == '.'))
                    {
                        printText = printText.Substring(0, printText.Length - 1);
                        if (lastChar == '.') break;
                        lastChar = printText[printText.Length - 1];
                    }
                }
            }
            if (item.isInsertComma && printText.IndexOf(",") < 0)
            {
                int dotLastIndex = printText.LastIndexOf('.');
                if (dotLastIndex < 0)
                {
                    dotLastIndex = printText.Length;
                }
                int step = 0;
                for (int i = dotLastIndex; i > 0; i--)
                {
                    if (step == 3)
                    {
                        step = 1;
                        printText = printText.Insert(i, ",");
                    }
                    else
                    {
                        step++;
                    }
                }
            }
            int dotIndex1 = printText.LastIndexOf('.');
            string priceString = printText;
            string decimalString = "";
            if (dotIndex1 >= 0 && item.decimalBit > 0)
            {
                priceString = printText.Substring(0, dotIndex1);
                decimalString = printText.Substring(dotIndex1);
                if ((item.decimalNotFullPrint == 0 || item.decimalNotFullPrint == PriceDecimalBitsMethod.FullOrNothing) && decimalString.Length < item.decimalBit + 1)
                {
                    int addZero = item.decimalBit + 1 - decimalString.Length;
                    for (int i = 0; i < addZero; i++)
                    {
                        decimalString += "0";
                    }
                }
            }
            else
            {
                if (item.decimalNotFullPrint == 0 && item.decimalBit > 0)
                {
                    decimalString = "." + new System.String('0', (int)item.decimalBit);
                }
                if (item.decimalBit <= 0 && dotIndex1 >= 0)
                {
                    printText = printText.Substring(0, dotIndex1);
                }
            }
            if (decimalString.Length > item.decimalBit + 1)
            {
                decimalString = decimalString.Substring(0, item.decimalBit + 1);
            }
            if (decimalString == ".")
            {
                decimalString = "";
                printText = printText.Replace(".", "");
            }
            if (item.decimalBit > 0 && printText.IndexOf('.') < 0)
            {
                if (item.decimalNotFullPrint == PriceDecimalBitsMethod.Full)
                {
                    printText += decimalString;
                }
            }
            this.printText = printText;
            return printText;
        }

        /// <summary>
        /// Returns false only in one case: this price has a tax type other than Tax or None, has an
        /// owner, and some price item with a tax type refers to it through inputPriceId but has a
        /// different printLen. Every other case returns true. For example, a without-tax price with
        /// printLen 5 and a linked include-tax price with printLen 6 give false.
        /// </summary>
        public bool GetTaxSameBit()
        {
            if (this.item.tax.type == PriceType.Tax || this.item.tax.type == PriceType.None) return true;
            if (this.owner == null) return true;
            LayoutItemBaseCollection items = this.owner.items;
            foreach (LayoutItemBase i in items)
            {
                PriceItem p = i as PriceItem;
                if (p != null)
                {
                    if (p.item.tax.type != PriceType.None)
                    {
                        if (p.item.tax.inputPriceId == item.id)
                        {
                            if (p.item.printLen != this.item.printLen)
                            {
                                // 同じ仕入れ額を参照している内税、外税の桁数が違う
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Copies this price's printLen to every price item whose inputPriceId is this item's id,
        /// then re-renders each one. An include-tax dependent of a without-tax price gets one more
        /// digit when sameBit is false and it is below 8, so 5 becomes 6. Re-measuring, when
        /// owner.IsNonpluChild(this) or resize holds, never shrinks an alignment width: a larger
        /// old width is put back. Without an owner, nothing happens.
        /// </summary>
        public void SetTaxsPrintLen(bool sameBit, EncodeTransfer et, bool resize = false)
        {
            if (this.owner != null)
            {
                LayoutItemBaseCollection items = this.owner.items;
                foreach (LayoutItemBase i in items)
                {
                    if (i is PriceItem)
                    {
                        PriceItem price = (PriceItem)i;
                        if (price.item.tax.inputPriceId == itemBase.id)
                        {
                            price.itemBase.printLen = itemBase.printLen;
                            if ((this.item.tax.type == PriceType.WithoutTax) && (price.item.tax.type == PriceType.IncludeTax))
                            {
                                if (price.itemBase.printLen < 8)
                                {
                                    if (!sameBit) price.itemBase.printLen += 1;
                                    if (owner.IsNonpluChild(this))
                                    {
                                        short oldAlign = price.align.width;
                                        price.MakeSize(et);
                                        if (oldAlign > price.align.width)
                                        {
                                            price.align.width = oldAlign;
                                            price.width = oldAlign;
                                        }
                                    }
                                }
                            }
                            if (resize)
                            {
                                short oldAlign = price.align.width;
                                price.MakeSize(et);
                                if (oldAlign > price.align.width)
                                {
                                    price.align.width = oldAlign;
                                    price.width = oldAlign;
                                }
                            }
                            price.Make(et);
                        }
                    }
                }
                if (resize)
                {
                    short oldAlign = align.width;
                    this.MakeSize(et);
                    if (oldAlign > align.width)
                    {
                        align.width = oldAlign;
                        this.width = oldAlign;
                    }
                }
                owner.ResizeAllItemGroup();
            }
        }


        /// <summary>
        /// Clears the snapshot, then for a composite source with an owner takes the owner's current
        /// list of children; other items end with an empty snapshot.
        /// </summary>
        public void ReadCompsiteChildren()
        {
            comList.Clear();
            if (this.IsDataSource(DataSource.Composite))
            {
                if (this.owner != null)
                {
                    this.comList = this.owner.GetComChildrenList(this);
                }
            }
        }

        /// <summary>
        /// True when some current child has the same id as a snapshot child but is not Equals to
        /// it. Only ids present in both lists are compared, so a child found in just one list does
        /// not make the result true. Non-composite items and items without an owner return false.
        /// </summary>
        public bool ModifyCompsiteChildren()
        {
            if (!this.IsDataSource(DataSource.Composite)) return false;
            if (this.owner != null)
            {
                System.Collections.Generic.List<LayoutItemBase> nowList = this.owner.GetComChildrenList(this);
                foreach (LayoutItemBase li1 in nowList)
                {
                    foreach (LayoutItemBase li2 in this.comList)
                    {
                        if (li1.itemBase.id == li2.itemBase.id)
                        {
                            if (!li1.Equals(li2))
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
        /// Validates typed input. Empty input is accepted. The encoded length may not exceed
        /// dataLen, or printLen when dataLen is 0 or less. Any non-digit is refused, and so is a
        /// leading zero unless the input is one character. "0123" gives PriceZeroError, "12.5"
        /// gives CheckItemDataNumberOnly, and "0" passes; ret holds the message for the first rule
        /// that fails.
        /// </summary>
        public override bool CheckData(string data, out string ret, EncodeTransfer et)
        {
            ret = "";
            if (data == "") return true;
            int dataLen = item.dataLen <= 0 ? item.printLen : item.dataLen;
            if (et.GetLength(data) > dataLen)
            {
                ret = MessageRes.CheckItemDataLength;
                return false;
            }
            System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(@"[^\d]+");
            if (r.IsMatch(data))
            {
                ret = MessageRes.CheckItemDataNumberOnly;
                return false;
            }
            if (data.Length > 1)
            {
                if (data[0] == '0')
                {
                    ret = MessageRes.PriceZeroError;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Measures the printed width of the data, with commas inserted as in Make, using the font
        /// manager four owner levels up. With decimal places, the width is measured again by
        /// GetDecimalPrintSize on the comma text. Null or empty data, or any exception, gives 0.
        /// </summary>
        public int GetPrintSize(string data, EncodeTransfer et)
        {
            try
            {
                if (data == null || data == "")
                {
                    return 0;
                }
                if (item.isInsertComma && data.IndexOf(",") < 0)
                {
                    int dotind = data.LastIndexOf('.');
                    if (dotind < 0) dotind = data.Length;
                    int step = 0;
                    for (int i = dotind; i > 0; i--)
                    {
                        if (step == 3)
                        {
                            step = 1;
                            data = data.Insert(i, ",");
                        }
                        else
                        {
                            step++;
                        }
                    }
                }
                int w = 0;
                w = DalvenexFontAndBarcodeAPI.GetTextSize(this.myFont, data, et, this.owner.owner.owner.owner.fontManager).Width;
                if (item.decimalBit > 0)
                {
                    w = this.GetDecimalPrintSize(data, et);
                }
                return w;
            }
            catch
            {
            }
            return 0;
        }

        /// <summary>
        /// Calls GetPrintSize with decimalBit set to 0 so the inner call takes the plain path and
        /// does not recurse further, then restores decimalBit. GetPrintSize catches its own
        /// exceptions, so the restore line is always reached.
        /// </summary>
        private int GetDecimalPrintSize(string data, EncodeTransfer et)
        {
            byte decimalBitTemp = item.decimalBit;
            item.decimalBit = 0;
            int w = GetPrintSize(data, et);
            item.decimalBit = decimalBitTemp;
            return w;
        }

        /// <summary>
        /// Rebuilds the mark font from the main font's entry in the font manager, with sfMark as
        /// the mark-to-price size ratio when the code does not imply one. A Price-attribute font
        /// gets a copy of the main font, and a non-letter code becomes a letter by ratio. Above
        /// 0.85 it becomes "Y" for PriceSymbol1 and "E" otherwise, between 0.65 and 0.85 "y" or
        /// "e", and else "d"; exactly 0.85 also gives "d". Nothing happens without a mark code.
        /// </summary>
        public void SetMarkFont(float sfMark)
        {
            if (this.item.pricePro.markCode.Length > 0)
            {
                foreach (NeoFont font in this.owner.owner.owner.owner.fontManager.fonts)
                {
                    if (font.id == this.myFont.fontNo)
                    {
                        if (font.attribute == FontAttribute.Price)
                        {
                            this.item.pricePro.markFont = this.myFont.Copy();
                            if (this.item.pricePro.markCode != "Y" && this.item.pricePro.markCode != "y"
                                && this.item.pricePro.markCode != "E" && this.item.pricePro.markCode != "e"
                                && this.item.pricePro.markCode != "d")
                            {
                                float s = sfMark;
                                if (s > 0.85)
                                {
                                    if (this.item.pricePro.markCode == PartnerRes.PriceSymbol1)
                                    {
                                        this.item.pricePro.markCode = "Y";
                                    }
                                    else
                                    {
                                        this.item.pricePro.markCode = "E";
                                    }
                                }
                                else if (s > 0.65 && s < 0.85)
                                {
                                    if (this.item.pricePro.markCode == PartnerRes.PriceSymbol1)
                                    {
                                        this.item.pricePro.markCode = "y";
                                    }
                                    else
                                    {
                                        this.item.pricePro.markCode = "e";
                                    }
                                }
                                else
                                {
                                    this.item.pricePro.markCode = "d";
                                }
                            }
                        }
                        else
                        {
                            this.item.pricePro.markFont = new neoXItemFont();
                            this.item.pricePro.markFont.fontNo = 1000;
                            // For other fonts, the letters become PriceSymbol1 for Y and y, or
                            // PriceSymbol2 for the rest, at 1, 0.75 or 0.5 of the main size. Any
                            // other code keeps its text and is sized by sfMark.
                            float s = 0;
                            if (this.item.pricePro.markCode == "Y"
                                || this.item.pricePro.markCode == "E")
                            {
                                s = 1;
                            }
                            else if (this.item.pricePro.markCode == "y"
                                || this.item.pricePro.markCode == "e")
                            {
                                s = 0.75f;
                            }
                            else if (this.item.pricePro.markCode == "d")
                            {
                                s = 0.5f;
                            }
                            if (s > 0)
                            {
                                if (this.item.pricePro.markCode == "Y" || this.item.pricePro.markCode == "y")
                                {
                                    this.item.pricePro.markCode = PartnerRes.PriceSymbol1;
                                }
                                else
                                {
                                    this.item.pricePro.markCode = PartnerRes.PriceSymbol2;
                                }
                                // Outline fonts scale the main font's width and height by s. Other
                                // fonts also multiply by the table's fontWidth and fontHeight, so
                                // fontWidth 12, main width 2 and code "y" give 12 × 2 × 0.75 = 18.
                                if (font.isOutLine)
                                {
                                    this.item.pricePro.markFont.width = (short)((float)this.myFont.width * s);
                                    this.item.pricePro.markFont.height = (short)((float)this.myFont.height * s);
                                }
                                else
                                {
                                    this.item.pricePro.markFont.width = (short)((float)font.fontWidth * (float)this.myFont.width * s);
                                    this.item.pricePro.markFont.height = (short)((float)font.fontHeight * (float)this.myFont.height * s);
                                }
                            }
                            else
                            {
                                s = sfMark;
                                if (font.isOutLine)
                                {
                                    this.item.pricePro.markFont.width = (short)((float)this.myFont.width * s);
                                    this.item.pricePro.markFont.height = (short)((float)this.myFont.height * s);
                                }
                                else
                                {
                                    this.item.pricePro.markFont.width = (short)((float)font.fontWidth * (float)this.myFont.width * s);
                                    this.item.pricePro.markFont.height = (short)((float)font.fontHeight * (float)this.myFont.height * s);
                                }
                            }
                            // PriceSymbol2 marks get half the computed width, so 18 becomes 9.
                            if (this.item.pricePro.markCode == PartnerRes.PriceSymbol2)
                            {
                                this.item.pricePro.markFont.width = (short)(((float)this.item.pricePro.markFont.width) / 2);
                            }
                        }
                        this.item.pricePro.markFont.style = this.myFont.style;
                    }
                }
            }
        }

        /// <summary>
        /// Resolves one of the five PriceCodeString values into a drawable mark. Any other code, or
        /// a missing level in the four-level owner chain, leaves the item as it is. A
        /// Price-attribute font gets a copy of the main font and the letter Y, y, E, e or d. Other
        /// fonts get font 1000 sized to the main font, with PriceSymbol1 or PriceSymbol2. String 2
        /// gets 0.75 of the height, string 3 half the width, string 4 both, and string 5 half of
        /// each.
        /// </summary>
        public static void ResetPriceMarkCodeEx(PriceItem price)
        {
            if (price.owner == null) return;
            if (price.owner.owner == null) return;
            if (price.owner.owner.owner == null) return;
            if (price.owner.owner.owner.owner == null) return;
            if ((price.item.pricePro.markCode != PartnerRes.PriceCodeString1
                && price.item.pricePro.markCode != PartnerRes.PriceCodeString2
                && price.item.pricePro.markCode != PartnerRes.PriceCodeString3
                && price.item.pricePro.markCode != PartnerRes.PriceCodeString4
                && price.item.pricePro.markCode != PartnerRes.PriceCodeString5))
                return;
            foreach (NeoFont font in price.owner.owner.owner.owner.fontManager.fonts)
            {
                if (font.id == price.myFont.fontNo)
                {
                    if (!(font.attribute == FontAttribute.Price))
                    {
                        price.item.pricePro.markFont = new neoXItemFont();
                        price.item.pricePro.markFont.fontNo = 1000;
                        if (font.isOutLine)
                        {
                            price.item.pricePro.markFont.width = price.myFont.width;
                            price.item.pricePro.markFont.height = price.myFont.height;
                        }
                        else
                        {
                            // Example for a non-outline font: fontWidth 12, fontHeight 24 and a
                            // main font 2 by 2 give a 24 by 48 mark, which string 4 turns into 12
                            // by 36.
                            price.item.pricePro.markFont.width = (short)((float)font.fontWidth * (float)price.myFont.width);
                            price.item.pricePro.markFont.height = (short)((float)font.fontHeight * (float)price.myFont.height);
                        }
                        if (price.item.pricePro.markCode == PartnerRes.PriceCodeString1)
                        {
                            price.item.pricePro.markCode = PartnerRes.PriceSymbol1;
                        }
                        else if (price.item.pricePro.markCode == PartnerRes.PriceCodeString2)
                        {
                            price.item.pricePro.markCode = PartnerRes.PriceSymbol1;
                            price.item.pricePro.markFont.height = (short)((float)price.item.pricePro.markFont.height * 0.75);
                        }
                        else if (price.item.pricePro.markCode == PartnerRes.PriceCodeString3)
                        {
                            price.item.pricePro.markCode = PartnerRes.PriceSymbol2;
                            price.item.pricePro.markFont.width = (short)(((float)price.item.pricePro.markFont.width) / 2);
                        }
                        else if (price.item.pricePro.markCode == PartnerRes.PriceCodeString4)
                        {
                            price.item.pricePro.markCode = PartnerRes.PriceSymbol2;
                            price.item.pricePro.markFont.height = (short)((float)price.item.pricePro.markFont.height * 0.75);
                            price.item.pricePro.markFont.width = (short)(((float)price.item.pricePro.markFont.width) / 2);
                        }
                        else if (price.item.pricePro.markCode == PartnerRes.PriceCodeString5)
                        {
                            price.item.pricePro.markCode = PartnerRes.PriceSymbol2;
                            price.item.pricePro.markFont.height = (short)((float)price.item.pricePro.markFont.height * 0.5);
                            price.item.pricePro.markFont.width = (short)(((float)price.item.pricePro.markFont.width) / 2);
                        }
                    }
                    else
                    {
                        price.item.pricePro.markFont = price.myFont.Copy();
                        if (price.item.pricePro.markCode == PartnerRes.PriceCodeString1)
                        {
                            price.item.pricePro.markCode = "Y";
                        }
                        else if (price.item.pricePro.markCode == PartnerRes.PriceCodeString2)
                        {
                            price.item.pricePro.markCode = "y";
                        }
                        else if (price.item.pricePro.markCode == PartnerRes.PriceCodeString3)
                        {
                            price.item.pricePro.markCode = "E";
                        }
                        else if (price.item.pricePro.markCode == PartnerRes.PriceCodeString4)
                        {
                            price.item.pricePro.markCode = "e";
                        }
                        else if (price.item.pricePro.markCode == PartnerRes.PriceCodeString5)
                        {
                            price.item.pricePro.markCode = "d";
                        }
                    }
                    price.item.pricePro.markFont.style = price.myFont.style;
                }
            }
        }

        /// <summary>
        /// Maps in the other direction, from a resolved mark back to a PriceCodeString. For
        /// Price-attribute fonts the five letters map one to one, and other codes stay as they are.
        /// For other fonts, s is the mark height over the main font's effective height, multiplied
        /// by fontHeight for non-outline fonts. Above 0.85 gives string 1 or 3, and between 0.65
        /// and 0.85 gives 2 or 4, depending on whether the code contains PriceSymbol1. Anything
        /// else gives 5. Main height 2, fontHeight 24 and mark height 36 give 0.75.
        /// </summary>
        public static void ResetPriceMarkCode(PriceItem price)
        {
            if (price.owner == null) return;
            if (price.owner.owner == null) return;
            if (price.owner.owner.owner == null) return;
            if (price.owner.owner.owner.owner == null) return;
            foreach (NeoFont font in price.owner.owner.owner.owner.fontManager.fonts)
            {
                if (font.id == price.myFont.fontNo)
                {
                    if (font.attribute == FontAttribute.Price)
                    {
                        if (price.item.pricePro.markCode == "Y")
                        {
                            price.item.pricePro.markCode = PartnerRes.PriceCodeString1;
                        }
                        else if (price.item.pricePro.markCode == "y")
                        {
                            price.item.pricePro.markCode = PartnerRes.PriceCodeString2;
                        }
                        else if (price.item.pricePro.markCode == "E")
                        {
                            price.item.pricePro.markCode = PartnerRes.PriceCodeString3;
                        }
                        else if (price.item.pricePro.markCode == "e")
                        {
                            price.item.pricePro.markCode = PartnerRes.PriceCodeString4;
                        }
                        else if (price.item.pricePro.markCode == "d")
                        {
                            price.item.pricePro.markCode = PartnerRes.PriceCodeString5;
                        }
                    }
                    else
                    {
                        float s = 1.0f;
                        if (font.isOutLine)
                        {
                            s = (float)price.item.pricePro.markFont.height / (float)price.myFont.height;
                        }
                        else
                        {
                            s = (float)price.item.pricePro.markFont.height / (float)(price.myFont.height * font.fontHeight);
                        }
                        if (s > 0.85)
                        {
                            if (price.item.pricePro.markCode.IndexOf(PartnerRes.PriceSymbol1) >= 0)
                            {
                                price.item.pricePro.markCode = PartnerRes.PriceCodeString1;
                            }
                            else
                            {
                                price.item.pricePro.markCode = PartnerRes.PriceCodeString3;
                            }
                        }
                        else if (s > 0.65 && s < 0.85)
                        {
                            if (price.item.pricePro.markCode.IndexOf(PartnerRes.PriceSymbol1) >= 0)
                            {
                                price.item.pricePro.markCode = PartnerRes.PriceCodeString2;
                            }
                            else
                            {
                                price.item.pricePro.markCode = PartnerRes.PriceCodeString4;
                            }
                        }
                        else
                        {
                            price.item.pricePro.markCode = PartnerRes.PriceCodeString5;
                        }
                    }
                }
            }
        }

        public override CreateFontType GetItemCreateFontType()
        {
            return CreateFontType.Price;
        }

        /// <summary>
        /// Gives the mark's size as a fraction of the price font. For a Price-attribute font it
        /// goes by letter: 1 for Y and E, 0.75 for y and e, 0.5 for any other code. Otherwise it is
        /// the ratio of effective heights, each multiplied by fontHeight unless that font is
        /// outline. An outline mark 36 high against a main font 2 high with fontHeight 24 gives
        /// 0.75. Both fonts come from GetFont, so the owner chain must be complete.
        /// </summary>
        public float GetMarkNumberFontScale()
        {
            float sm = 1;
            NeoFont font = this.owner.owner.owner.owner.fontManager.GetFont(this.myFont.fontNo);
            NeoFont markFont = this.owner.owner.owner.owner.fontManager.GetFont(this.item.pricePro.markFont.fontNo);
            if (font.attribute == FontAttribute.Price)
            {
                switch (this.item.pricePro.markCode)
                {
                    case "Y":
                    case "E":
                        sm = 1;
                        break;
                    case "y":
                    case "e":
                        sm = 0.75f;
                        break;
                    default:
                        sm = 0.5f;
                        break;
                }
            }
            else
            {
                sm = (float)(markFont.isOutLine ? this.item.pricePro.markFont.height : this.item.pricePro.markFont.height * markFont.fontHeight) /
                    (float)(font.isOutLine ? this.myFont.height : this.myFont.height * font.fontHeight);
            }
            return sm;
        }

        /// <summary>
        /// After the base clears its part, the three voice settings stored on item are set to 0.
        /// </summary>
        public override void ClearVoice()
        {
            base.ClearVoice();
            this.item.voiceInput = 0;
            this.item.splTaxVoice = 0;
            this.item.stdTaxVoice = 0;
        }
    }
}

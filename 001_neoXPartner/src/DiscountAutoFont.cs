/*
 * Works out the fonts used to draw an automatically sized discount label, meaning a price or
 * percentage string plus an optional mark string, within a given item width. The constructor does
 * all the work. It first picks a base font through GetAutoFont and adjusts the usable width for
 * bold or italic styles. It then divides the width by a character count chosen from the kind of
 * label, and scales that width by the font's margin ratio or by 2. The results are left in
 * priceFont, markFont and priceMarkInterval, and markData may be rewritten. The static helpers
 * look fonts up in FontManager.fonts and map mark letters.
 */
namespace neoXPartner
{
    using System;
    using System.Drawing;

    internal class DiscountAutoFont
    {
        public neoXItemFont priceFont;
        public neoXItemFont markFont;
        public PriceAlign priceAlign;
        /// <summary>
        /// Spacing between price and mark, derived from priceInterval in the 0x3e8 font case and
        /// reduced further for italic.
        /// </summary>
        public sbyte priceMarkInterval;
        /// <summary>
        /// May be replaced in the constructor by ConvertNewPriceMark, so callers should read it
        /// back afterwards.
        /// </summary>
        public string markData;
        private neoXItemFont SrcFont;
        private neoXItemDiscountAutoFont selectFont;
        private int itemWidth;
        private string priceData;
        private EncodeTransfer et;

        public DiscountAutoFont(neoXItemFont itf, neoXItemDiscountAutoFont asf, int w, string number, string mark, EncodeTransfer et, FontManager fontMng)
        {
            this.et = et;
            this.SrcFont = itf;
            this.selectFont = asf;
            this.itemWidth = w;
            this.priceData = number;
            this.markData = mark;
            int marginRatio = 20;
            ushort width = 0;
            ushort height = 0;
            ushort markWidth = 0;
            ushort markHeight = 0;
            sbyte priceInterval = 0;
            sbyte markInterval = 0;
            int charCount = 0;
            int work = 0;
            // GetAutoFont swaps any font that is not a known outline font for 0x3e8 and adds Bold,
            // so the bold width cut below then applies to it as well.
            neoXItemFont srcFont = GetAutoFont(this.SrcFont, fontMng);
            if (LayoutItemBase.FontIsStyle(srcFont, FontPartnerStyle.Bold))
            {
                // Bold shrinks the usable width to 10/11 of its value, for example 110 becomes
                // 100.
                this.itemWidth = (this.itemWidth * 10) / 11;
            }
            if (LayoutItemBase.FontIsStyle(srcFont, FontPartnerStyle.Italic))
            {
                // Italic subtracts 30% of the selected font size, for example size 40 removes 12.
                this.itemWidth -= (this.selectFont.autoSelectFontSize * 3) / 10;
            }
            marginRatio = GetOutlineFontNumberMarginRatio(srcFont.fontNo, et, fontMng);
            height = (ushort) this.selectFont.autoSelectFontSize;
            // The mark height is a percentage of the font height, for example 40 × 50 / 100 = 20.
            markHeight = (ushort) ((height * this.selectFont.percentHeight) / 100);
            if (this.priceData == PartnerRes.DiscPercentHalf)
            {
                charCount = 2;
                // A half-percent label counts as two characters. With itemWidth 100 and height 40,
                // width is 50, which exceeds 40, so it is clamped to 40 and the leftover 20 is
                // spread over 3 gaps, giving an interval of 6.
                width = (ushort) (this.itemWidth / charCount);
                if (width > height)
                {
                    width = height;
                    priceInterval = (sbyte) ((this.itemWidth - (width * charCount)) / (charCount + 1));
                }
                markWidth = markHeight;
            }
            else if (((this.markData == (PartnerRes.DiscPercentPer + PartnerRes.DiscPercentMark)) || (this.markData == (PartnerRes.DiscPercentKanji + PartnerRes.DiscPercentMark))) || (this.markData == (PartnerRes.DiscPercentPri + PartnerRes.DiscPercentMark)))
            {
                // For the listed percent marks, price and mark characters share the width equally.
                // Each width is then capped at its own height.
                charCount = this.priceData.Length + this.markData.Length;
                markWidth = width = (ushort) (this.itemWidth / charCount);
                width = Math.Min(width, height);
                markWidth = Math.Min(markWidth, markHeight);
            }
            else
            {
                // The mark counts as one extra character, however long it is.
                charCount = this.priceData.Length;
                if (this.markData.Length > 0)
                {
                    charCount++;
                }
                markWidth = width = (ushort) (this.itemWidth / charCount);
                width = Math.Min(width, height);
                markWidth = Math.Min(markWidth, markHeight);
                // A price font with one of the letter marks draws the mark at full price size. Any
                // other combination has its mark letter converted by ConvertNewPriceMark.
                if (IsPriceFont(srcFont.fontNo, fontMng) && IsSpecialPriceMark(this.markData))
                {
                    markWidth = width;
                    markHeight = height;
                }
                else
                {
                    string newPrice = "";
                    ConvertNewPriceMark(this.markData, out newPrice, et);
                    this.markData = newPrice;
                }
            }
            if (this.priceData != PartnerRes.DiscPercentHalf)
            {
                // Font 0x3e8 and price fonts get doubled width. Other fonts are widened by
                // 100/(100 − marginRatio), for example 40 with ratio 20 gives 50.
                if ((srcFont.fontNo == 0x3e8) || IsPriceFont(srcFont.fontNo, fontMng))
                {
                    width = (ushort) (width * 2);
                }
                else
                {
                    width = (ushort) ((width * 100) / (100 - marginRatio));
                }
                if (srcFont.fontNo == 0x3e8)
                {
                    // Worked case, ratio 20, three price characters, a mark present, width 80
                    // after doubling: work = 24000, so width = 24000 / (240 + 10) = 96. Then work
                    // = 1920, priceInterval = −9 − 1 = −10, and markInterval = −5 − 1 = −6.
                    charCount = this.priceData.Length;
                    work = (charCount * width) * 100;
                    if (this.markData.Length > 0)
                    {
                        width = (ushort) (work / ((charCount * (100 - marginRatio)) + (marginRatio / 2)));
                    }
                    else
                    {
                        width = (ushort) (work / ((charCount * (100 - marginRatio)) + marginRatio));
                    }
                    work = width * marginRatio;
                    priceInterval = (sbyte) ((-work / 200) - 1);
                    markInterval = (sbyte) ((priceInterval / 2) - 1);
                }
                // The mark width is doubled for a price font with a letter mark, or for font 0x3e8
                // when et.GetLength reports a mark length of 1.
                if (IsPriceFont(srcFont.fontNo, fontMng) && IsSpecialPriceMark(this.markData))
                {
                    markWidth = (ushort) (markWidth * 2);
                }
                else if (et.GetLength(this.markData) == 1)
                {
                    if (srcFont.fontNo == 0x3e8)
                    {
                        markWidth = (ushort) (markWidth * 2);
                    }
                }
            }
            if (LayoutItemBase.FontIsStyle(srcFont, FontPartnerStyle.Italic))
            {
                // Italic pulls the mark 30% of the font size closer to the price.
                markInterval = (sbyte) (markInterval - ((sbyte) ((this.selectFont.autoSelectFontSize * 3) / 10)));
            }
            this.priceFont = new neoXItemFont();
            this.priceFont.fontNo = srcFont.fontNo;
            this.priceFont.height = (short) height;
            this.priceFont.width = (short) width;
            this.priceFont.interval = priceInterval;
            this.priceFont.isCompressComma = false;
            this.priceFont.style = srcFont.style;
            this.priceAlign = PriceAlign.Bottom;
            this.priceMarkInterval = markInterval;
            this.markFont = new neoXItemFont();
            // The mark keeps the price font only for a price font with a letter mark. Every other
            // case draws it in 0x3e8.
            if (IsPriceFont(srcFont.fontNo, fontMng) && IsSpecialPriceMark(this.markData))
            {
                this.markFont.fontNo = srcFont.fontNo;
            }
            else
            {
                this.markFont.fontNo = 0x3e8;
            }
            this.markFont.width = (short) markWidth;
            this.markFont.height = (short) markHeight;
            this.markFont.style = srcFont.style;
        }

        /// <summary>
        /// Works on a copy, so the caller's font is not changed. The font number is kept only if
        /// fontMng lists it as an outline font.
        /// </summary>
        private static neoXItemFont GetAutoFont(neoXItemFont SrcFont, FontManager fontMng)
        {
            neoXItemFont font = SrcFont.Copy();
            bool flag = false;
            foreach (NeoFont neoFont in fontMng.fonts)
            {
                if (neoFont.id == SrcFont.fontNo && neoFont.isOutLine)
                {
                    flag = true;
                    break;
                }
            }
            if (!flag)
            {
                font.fontNo = 0x3e8;
                font.style |= FontPartnerStyle.Bold;
            }
            return font;
        }

        /// <summary>
        /// Font 0x3e8 gets 20, or 0 under Gb2312, and price fonts get 0. For any other font, "3" is
        /// rendered in a 100×100 cell, and a bitmap 60 wide gives 100 − 65 = 35. The result is
        /// floored at 0, and a failed render also gives 0.
        /// </summary>
        private static int GetOutlineFontNumberMarginRatio(short p, EncodeTransfer et, FontManager fontMng)
        {
            if (p == 0x3e8)
            {
                if (et.EnType == EncodeType.Gb2312)
                {
                    return 0;
                }
                return 20;
            }
            if (IsPriceFont(p, fontMng))
            {
                return 0;
            }
            neoXItemFont itfont = new neoXItemFont();
            itfont.fontNo = p;
            itfont.width = 100;
            itfont.height = 100;
            itfont.interval = 0;
            itfont.style = FontPartnerStyle.None;
            itfont.isCompressComma = false;
            Bitmap map = DalvenexFontAndBarcodeAPI.MakeText(itfont, "3", et);
            if (map == null)
            {
                return 0;
            }
            return Math.Max(0, 100 - (map.Width + 5));
        }

        /// <summary>
        /// Returns isOutLine of the first font with a matching id, or false if none matches.
        /// </summary>
        private static bool IsOutlineFont(short p, FontManager fontMng)
        {
            foreach (NeoFont font in fontMng.fonts)
            {
                if (font.id == p)
                {
                    return font.isOutLine;
                }
            }
            return false;
        }

        /// <summary>
        /// True when any font with this id has the Price attribute.
        /// </summary>
        private static bool IsPriceFont(short p, FontManager fontMng)
        {
            foreach (NeoFont font in fontMng.fonts)
            {
                if (font.id == p)
                {
                    if (font.attribute == FontAttribute.Price)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Exact, case-sensitive match against the single letters Y, y, E, e and d.
        /// </summary>
        private static bool IsSpecialPriceMark(string markData)
        {
            return (((markData == "Y") || (markData == "y")) || ((markData == "E") || (markData == "e"))) || (markData == "d");
        }

        private static void ConvertNewPriceMark(string markData, out string newPrice, EncodeTransfer et)
        {
            newPrice = markData;
            if ((markData == "Y") || (markData == "y"))
            {
                // Y or y becomes a backslash, except under Gb2312, where PartnerRes.FullChar1 is
                // used instead. E, e and d map to DiscPercentPri. Any other mark is returned
                // unchanged.
                newPrice = (et.EnType != EncodeType.Gb2312) ? "\\" : PartnerRes.FullChar1;
            }
            else if (((markData == "E") || (markData == "e")) || (markData == "d"))
            {
                newPrice = PartnerRes.DiscPercentPri;
            }
        }
    }
}

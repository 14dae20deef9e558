/*
 * Builds, measures and resizes the printed image of a discount field, which shows either a
 * percentage or a price reduction as a number bitmap with a separate mark bitmap placed beside it.
 * The settings live in `sub`, while the font, frame width, alignment box, input text and finished
 * bitmap live on `owner`, and the font manager is reached through five chained `owner` links.
 * MakeSize fills the default text with nines and sets the height, and Make renders
 * `owner.itemBmp`; Paint calls Make whenever that bitmap is missing or zero, then draws a rotated,
 * scaled copy. During a drag, Resize only writes a preview frame into the owner's modify fields
 * and sets the private `resizeAlignWidth` flag. EndResize then commits the scaled font, mark and
 * alignment values, clears the flag and calls MakeSize and Make, in that order.
 */
using System;
using Drawing = System.Drawing;
using Newtonsoft.Json;


namespace neoXPartner
{
    /// <summary>
    /// 印字項目クラス
    /// </summary>
    public class DiscountItemSub : DiscountItemBase
    {
        /// <summary>
        /// 値引印字項目
        /// </summary>
        public DiscountItem owner = null;

        /// <summary>
        /// 値引印字の設定
        /// </summary>
        public neoXDiscountItem.DiscSub sub = new neoXDiscountItem.DiscSub();

        /// <summary>
        /// 印字のバイト数を計算
        /// </summary>
        /// <param name="et">文字コード変換クラス</param>
        /// <returns>印字のバイト数</returns>
        public int GetPrintSize(int w, EncodeTransfer et)
        {
            // A suppressed mark takes no room, so its width w must not count against the frame and
            // only the digits are measured.
            if (this.sub.isNotPrintMark)
            {
                // （ / ％）を印字しない場合は、（ / ％）分は印字しない
                w = 0;
            }
            string text = "";
            // Grows a string of zeros one digit at a time and measures it with commas inserted,
            // returning the first count that no longer fits. Example: owner.width 177, w 40 and
            // each digit 20 wide: seven zeros give 140 + 40 = 180 > 177, so the loop returns 6 at
            // i = 6.
            for (int i = 0; i < this.owner.item.printLen; i++)
            {
                text = text + "0";
                int printSize = this.GetPrintSize(text, et);
                if (printSize + w > this.owner.width)
                {
                    return i;
                }
            }
            // Every length up to printLen fits, so the configured maximum is returned; with
            // printLen 0 the loop does not run and 0 comes back.
            return this.owner.item.printLen;
        }

        /// <summary>
        /// 印字のバイト数を計算
        /// </summary>
        /// <param name="data">印字の文字列</param>
        /// <param name="et">文字コード変換クラス</param>
        /// <returns>印字のバイト数</returns>
        public int GetPrintSize(string data, EncodeTransfer et)
        {
            int ret;
            try
            {
                // Empty or null text measures as zero without calling the font API.
                if (data == null || data == "")
                {
                    ret = 0;
                }
                else
                {
                    // The grouping counts leftward from the decimal point, or from the end when
                    // there is none, so digits after the point stay ungrouped.
                    if (this.sub.isInsertComma == true)
                    {
                        // 1000単位で区切る
                        int len = data.LastIndexOf('.');
                        if (len < 0)
                        {
                            len = data.Length;
                        }
                        int digit = 0;
                        // At each step i stands for the character at i - 1. Once three have been
                        // counted, a comma goes in at i and that character starts the next count
                        // at 1. Example "1234567": i = 7, 6, 5 count to 3, i = 4 gives "1234,567",
                        // i = 3 and 2 count to 3, and i = 1 gives "1,234,567". With "123" the loop
                        // ends before any insert.
                        for (var i = len; i > 0; i--)
                        {
                            if (digit == 3)
                            {
                                digit = 1;
                                data = data.Insert(i, ",");
                            }
                            else
                            {
                                digit++;
                            }
                        }
                    }

                    int width = 0;
                    // Measures in the owner's font with the font manager at the end of the owner
                    // chain. Any exception here, including one from a null link in that chain, is
                    // caught below and yields 0.
                    width = DalvenexFontAndBarcodeAPI.GetTextSize(this.owner.myFont, data, et, this.owner.owner.owner.owner.owner.fontManager).Width;
                    ret = width;
                }
            }
            catch
            {
                ret = 0;
            }
            return ret;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public override void Init()
        {
            // The owner gets a fresh alignment box 354 wide with a matching frame width; both are
            // set to 177 at the end, so 354 only stands if the method returns early.
            this.owner.align = new neoXItemAlign();
            this.owner.align.width = 354;
            this.owner.width = this.owner.align.width;
            // Number and unit fonts are replaced with new objects, and the unit font number is set
            // to 1000.
            this.sub.numberFont = new neoXItemFont();
            this.sub.unitFont = new neoXItemFont();
            this.sub.unitFont.fontNo = 1000;

            // If no font in the manager matches numberFont.fontNo, w and h stay 0 and the unit
            // font ends up with size 0.
            float w = 0.0f;
            float h = 0.0f;
            //フォントマネージャから数字に指定されたフォントを探す
            if (this.owner == null
                || this.owner.owner == null
                || this.owner.owner.owner == null
                || this.owner.owner.owner.owner == null
                || this.owner.owner.owner.owner.owner == null)
            {
                // Without the full owner chain there is no font manager, so the method returns
                // before the unit size, price alignment, print length, caption and final 177 width
                // are applied.
                return;

            }
            FontManager fm = this.owner.owner.owner.owner.owner.fontManager;
            // Every font with a matching id overwrites w and h, so the last match in the list
            // wins.
            foreach (NeoFont font in fm.fonts)
            {
                if (font.id == this.sub.numberFont.fontNo)
                {
                    //フォント決定
                    if (font.isOutLine == true)
                    {
                        //アウトラインフォントは指定サイズ
                        w = this.sub.numberFont.width;
                        h = this.sub.numberFont.height;
                    }
                    else
                    {
                        //ビットマップフォントは数字のフォント倍率
                        w = (this.sub.numberFont.width * font.fontWidth);
                        // A bitmap font's size is a multiplier on its cell. Example:
                        // numberFont.width 2 on a font with fontWidth 12 gives w = 24.
                        h = (this.sub.numberFont.height * font.fontHeight);
                    }
                }
            }
            //単位は計算式で対応した桁数格納
            this.sub.unitFont.width = (short)w;
            this.sub.unitFont.height = (short)h;
            this.sub.priceAlign = PriceAlign.Bottom;
            this.sub.priceInterval = 0;
            this.sub.isPrintHalfWhenFiftyPercent = false;

            // No stored data length and a 12-digit print length; MakeSize later turns printLen
            // into twelve nines of default text.
            this.owner.item.dataLen = 0;
            this.owner.item.printLen = 12;
            this.owner.item.caption = PartnerRes.DiscountMethodItem;
            this.owner.align.width = 177;

            // The frame width follows the alignment box, so both start at 177.
            this.owner.width = this.owner.align.width;
        }

        /// <summary>
        /// 入力された印字データをチェック
        /// </summary>
        /// <param name="data">印字データ</param>
        /// <param name="ret">チェック結果の文字列</param>
        /// <param name="et">文字コード変換クラス</param>
        /// <returns>印字可能ならtrue,印字不可ならfalse</returns>
        public override bool CheckData(string data, out string ret, EncodeTransfer et)
        {
            // Adds no checks of its own; acceptance and the returned message come entirely from
            // the base class.
            return base.CheckData(data, out ret, et);
        }

        /// <summary>
        /// 値引印字のイメージを作成
        /// </summary>
        /// <param name="et">文字コード変換クラス</param>
        public override void Make(EncodeTransfer et)
        {
            // The whole rendering sits in a try with an empty catch. A failure after the old
            // bitmap is released leaves owner.itemBmp null, and Paint then calls Make again on its
            // next pass.
            try
            {
                //フォントマネージャからフォントを探す
                if (this.owner == null
                    || this.owner.owner == null
                    || this.owner.owner.owner == null
                    || this.owner.owner.owner.owner == null
                    || this.owner.owner.owner.owner.owner == null)
                {
                    return;

                }
                FontManager fm = this.owner.owner.owner.owner.owner.fontManager;
                Drawing.Bitmap itembmp = null;

                // The previous image is released before any early return, so a zero value also
                // leaves the item with no bitmap.
                if (this.owner.itemBmp != null)
                {
                    this.owner.itemBmp.Dispose();
                    this.owner.itemBmp = null;
                }

                string data = this.owner.inputData;
                // Empty input falls back to defaultText, which MakeSize fills with nines.
                if (this.owner.inputData == "")
                {
                    data = this.owner.defaultText;
                }

                long l;
                // TryParse leaves l at 0 when parsing fails, and l is reused below as the percent
                // value.
                if (long.TryParse(data, out l) == true
                    && l == 0)
                {
                    //0円の時は、何も描画せず返す
                    itembmp = null;
                    // A value of exactly 0 draws nothing and keeps owner.itemBmp null.
                    return;
                }


                // Same grouping as in GetPrintSize, skipped when data already holds a comma. The
                // grouped data feeds the text measurements below, while the percent number bitmap
                // is drawn from l.
                if (this.sub.isInsertComma == true && data.IndexOf(",") < 0)
                {
                    // 1000単位で区切る
                    int len = data.LastIndexOf('.');
                    if (len < 0)
                    {
                        len = data.Length;
                    }
                    int digit = 0;
                    for (var i = len; i > 0; i--)
                    {
                        if (digit == 3)
                        {
                            digit = 1;
                            data = data.Insert(i, ",");
                        }
                        else
                        {
                            digit++;
                        }
                    }
                }

                //割引方法でイメージを作る
                bool invert = false;
                // These track the blank strip left of the number text and the x where the mark
                // ends, for the reverse step at the end.
                int preImageMarkWidth = 0;
                int preImageMarkX = 0;
                int image_mark_X = 0;
                // The percent branch has two forms: the half text alone, or a number plus a mark.
                if (this.owner.item.type == DiscountItemType.PercentDisc)
                {
                    //割引
                    if (this.sub.isPrintHalfWhenFiftyPercent == true
                        && l == 50 || data == PartnerRes.DiscPercentHalf)
                    {
                        //50％のとき
                        data = PartnerRes.DiscPercentHalf;
                        //値引印字のイメージを取得 
                        if (this.sub.selectFont.isAutoSelectFont == true)
                        {
                            //自動選択
                            DiscountAutoFont AS = new DiscountAutoFont(this.owner.myFont, this.sub.selectFont, this.owner.width, data, "", et, fm);
                            // Auto selection replaces the price font, unit font, price alignment,
                            // mark text and price-to-mark interval with values DiscountAutoFont
                            // fits to owner.width.
                            this.owner.myFont = AS.priceFont.Copy();
                            this.sub.unitFont = AS.markFont.Copy();
                            this.sub.priceAlign = AS.priceAlign;
                            this.owner.markCode = AS.markData;
                            this.sub.priceInterval = AS.priceMarkInterval;
                        }
                        // The half text is drawn alone with no mark bitmap. invert stays false on
                        // this path, so a Reverse style is not removed and restored here.
                        itembmp = DalvenexFontAndBarcodeAPI.MakeText(this.owner.myFont, data, et, this.owner.align.align, this.owner.align.width);
                    }
                    else
                    {
                        //5～95の時
                        if (LayoutItemBase.FontIsStyle(this.owner.myFont, FontPartnerStyle.Reverse) == true)
                        {
                            // The bitmaps are rendered without Reverse, and invert makes the final
                            // step restore the style and reverse the composed image once.
                            // Subtracting the bit is valid because FontIsStyle has just confirmed
                            // it is set.
                            invert = true;
                            //インバースは、いったん消しておく
                            this.owner.myFont.style = (FontPartnerStyle)((byte)this.owner.myFont.style - (byte)FontPartnerStyle.Reverse);
                            this.sub.unitFont.style &= ~FontPartnerStyle.Reverse;
                        }
                        // /であらわす場合は、(％)
                        string unitText = PartnerRes.DiscPercentPer + PartnerRes.DiscPercentMark;
                        // The number comes from l, so commas or decimals in data never reach the
                        // number bitmap.
                        string numText = l.ToString();
                        // Example: l = 30 prints "3" with the kanji unit, while l = 25 keeps "25"
                        // with the per-sign unit.
                        if (this.sub.isPrintKanjiPercent == true && l % 10 == 0)
                        {
                            // 10の倍数かつ漢字の(％)が有効な場合は漢字であらわす(一割、二割、・・・)
                            numText = Convert.ToInt32(l / 10).ToString();
                            unitText = PartnerRes.DiscPercentKanji + PartnerRes.DiscPercentMark;
                        }
                        if (this.sub.isNotPrintMark == true)
                        {
                            //さらに、（ / ％）が印字しない場合は、（ / ％）分は印字しない
                            unitText = "";
                        }

                        //値引印字のイメージを取得 
                        this.owner.markCode = unitText;
                        // Here the mark text is passed to the auto fit, unlike in the half case.
                        if (this.sub.selectFont.isAutoSelectFont == true)
                        {
                            //自動選択
                            DiscountAutoFont AS = new DiscountAutoFont(this.owner.myFont, this.sub.selectFont, this.owner.width, data, this.owner.markCode, et, fm);
                            this.owner.myFont = AS.priceFont.Copy();
                            this.sub.unitFont = AS.markFont.Copy();
                            this.sub.priceAlign = AS.priceAlign;
                            this.owner.markCode = AS.markData;
                            this.sub.priceInterval = AS.priceMarkInterval;
                        }
                        //割引印字のマークのビットマップ
                        Drawing.Bitmap markbmp = DalvenexFontAndBarcodeAPI.MakeText(this.sub.unitFont, this.owner.markCode, et);
                        // An empty mark may yield no bitmap. A 1×1 white placeholder keeps the
                        // width arithmetic below valid, and it turns transparent on the next line.
                        if (markbmp == null)
                        {
                            markbmp = new Drawing.Bitmap(1, 1);
                            markbmp.SetPixel(0, 0, Drawing.Color.White);
                        }
                        markbmp.MakeTransparent(Drawing.Color.White);

                        //割引印字のデータのビットマップ幅。ビットマップ幅＝印字フォント幅＋マーク画像幅＋フォントとマークの間の幅
                        //設定の配置する目安幅=テキストEXのAlignで指定された枠の幅　ー　（マーク画像幅＋フォントとマークの間の幅）
                        int align_minimumWidth = this.owner.align.width - markbmp.Width - this.sub.priceInterval;
                        if (itembmp != null)
                        {
                            itembmp.Dispose();
                        }
                        //描画した時の右にマークがくるからここで、１６の倍数にはしない。ここで１６の倍数にしたらマークとの間の幅が出来る
                        int num_image_X = align_minimumWidth;

                        // When the mark and interval fill the box, the number is rendered at the
                        // full frame width. num_image_X then drops to 0, so the number is not
                        // drawn, and the mark lands at the interval offset, clamped to 0.
                        if (align_minimumWidth <= 0)
                        {
                            num_image_X = this.owner.width;
                        }
                        // The number is laid out in a box num_image_X wide using the item's
                        // horizontal alignment, and the actual bitmap width is read back.
                        itembmp = DalvenexFontAndBarcodeAPI.MakeText(this.owner.myFont, numText, et, this.owner.align.align, num_image_X);

                        num_image_X = itembmp.Width;
                        if (align_minimumWidth <= 0)
                        {
                            num_image_X = 0;
                        }
                        itembmp.MakeTransparent(Drawing.Color.White);

                        //割引印字のデータ「マーク」のビットマップ
                        string unitTextFontSize = data.Replace(",", "");
                        // This bitmap of the whole data in the number font is used only for the
                        // vertical measures below, then disposed.
                        Drawing.Bitmap unitbmp = DalvenexFontAndBarcodeAPI.MakeText(this.owner.myFont, unitTextFontSize, et);
                        unitbmp.MakeTransparent(Drawing.Color.White);

                        //２つのビットマップを接続
                        //余裕の幅。少数桁や、％等を印字中の幅を見れるように、余裕を計算した幅
                        image_mark_X = num_image_X + markbmp.Width + this.sub.priceInterval;
                        if ((num_image_X + this.sub.priceInterval) < 0 || (markbmp.Width + this.sub.priceInterval) < 0)
                        {
                            //マイナスだったら、重複しないように新規に幅を取る
                            image_mark_X = markbmp.Width > num_image_X ? markbmp.Width : num_image_X;
                        }

                        int xMark;
                        int yMark;
                        // The two measures GetImageSize returns for each bitmap are subtracted
                        // from its height. The remainders and the measures together set the
                        // vertical offset between number and mark below.
                        ImageTransfer.GetImageSize(unitbmp, out xMark, out yMark);
                        int yUnitResize = itembmp.Height - xMark - yMark;
                        unitbmp.Dispose();

                        int yMarkSpace;
                        int yMarkResize;
                        ImageTransfer.GetImageSize(markbmp, out yMarkSpace, out yMarkResize);
                        int yMarkStocks = markbmp.Height - yMarkSpace - yMarkResize;

                        //端数用に色々合成
                        int rangeX = image_mark_X > this.owner.width ? this.owner.width : image_mark_X;
                        Drawing.Bitmap preItembmp = new Drawing.Bitmap(rangeX, itembmp.Height > markbmp.Height ? itembmp.Height : markbmp.Height);
                        Drawing.Graphics g = Drawing.Graphics.FromImage(preItembmp);
                        //背景を白で塗る
                        g.FillRectangle(Drawing.Brushes.White, new Drawing.Rectangle(0, 0, preItembmp.Width, preItembmp.Height));
                        int dicsPosValueWidth = num_image_X;
                        // selectPosWidth keeps the plain text width of data, including commas,
                        // before alignment changes it.
                        int preSelectPosWidth = DalvenexFontAndBarcodeAPI.GetTextWidth(this.owner.myFont, data, et);

                        int selectPosWidth = preSelectPosWidth;
                        
                        //項目設定の位置合わせで補正
                        switch (this.owner.align.align)
                        {
                            case HorAlign.Left:
                                //左詰
                                if (preSelectPosWidth > num_image_X)
                                {
                                    preSelectPosWidth = num_image_X;
                                }
                                dicsPosValueWidth = preSelectPosWidth;
                                break;
                            case HorAlign.Center:
                                //中央揃え
                                preSelectPosWidth = (num_image_X - preSelectPosWidth) / 2 + preSelectPosWidth;
                                if (preSelectPosWidth > num_image_X)
                                {
                                    preSelectPosWidth = num_image_X;
                                }
                                dicsPosValueWidth = preSelectPosWidth;
                                break;
                        }
                        // preImageMarkWidth is the blank area left of the text: 96 - 60 = 36 in
                        // the Center example, or 133 - 60 = 73 with right alignment.
                        preImageMarkWidth = dicsPosValueWidth - selectPosWidth;
                        // The mark starts just after the text edge plus the interval, never left
                        // of 0, and preImageMarkX is where the mark ends.
                        image_mark_X = dicsPosValueWidth + this.sub.priceInterval;
                        if (image_mark_X < 0)
                        {
                            image_mark_X = 0;
                        }
                        preImageMarkX = image_mark_X + markbmp.Width;

                        // The taller bitmap is drawn at y = 0 and the other is shifted by
                        // markValue. PriceAlign Top or Bottom picks which measures make up the
                        // shift, and the number is only drawn when it kept a width.
                        if (itembmp.Height >= markbmp.Height)
                        {
                            if (this.sub.priceAlign == PriceAlign.Top)
                            {
                                int markValue = xMark - yMarkSpace;
                                if (num_image_X > 0)
                                {
                                    g.DrawImage(itembmp, 0, 0);
                                }
                                g.DrawImage(markbmp, image_mark_X, markValue);
                            }
                            else
                            {
                                int markValue = xMark + yUnitResize - yMarkStocks - yMarkSpace;
                                if (num_image_X > 0)
                                {
                                    g.DrawImage(itembmp, 0, 0);
                                }
                                g.DrawImage(markbmp, image_mark_X, markValue);
                            }
                        }
                        else
                        {
                            if (this.sub.priceAlign == PriceAlign.Top)
                            {
                                int markValue = yMarkSpace - xMark;
                                if (num_image_X > 0)
                                {
                                    g.DrawImage(itembmp, 0, markValue);
                                }
                                g.DrawImage(markbmp, image_mark_X, 0);
                            }
                            else
                            {
                                int markValue = yMarkSpace + yMarkStocks - yUnitResize - xMark;
                                if (num_image_X > 0)
                                {
                                    g.DrawImage(itembmp, 0, markValue);
                                }
                                g.DrawImage(markbmp, image_mark_X, 0);
                            }
                        }

                        // The composed canvas replaces the number bitmap, and the mark bitmap is
                        // released.
                        itembmp.Dispose();
                        itembmp = preItembmp;

                        markbmp.Dispose();
                    }
                }
                else if (this.owner.item.type == DiscountItemType.PriceDisc)
                {
                    //値引価格印字のイメージを取得 
                    if (LayoutItemBase.FontIsStyle(this.owner.myFont, FontPartnerStyle.Reverse) == true)
                    {
                        // The price branch strips Reverse the same way as the percent branch, so
                        // the final step can restore it and reverse the result once.
                        invert = true;
                        this.owner.myFont.style = (FontPartnerStyle)((byte)this.owner.myFont.style - (byte)FontPartnerStyle.Reverse);
                        this.sub.unitFont.style &= ~FontPartnerStyle.Reverse;
                    }
                    string offText = PartnerRes.DiscPercentPri + PartnerRes.DiscPercentMark;
                    if (this.sub.isNotPrintMark == true)
                    {
                        //「（ / ％）を印字しない」が有効なら印字しない
                        offText = "";
                    }
                    // The mark text is stored before auto selection, which may replace it with its
                    // own fitted mark.
                    this.owner.markCode = offText;
                    if (this.sub.selectFont.isAutoSelectFont == true)
                    {
                        //自動選択
                        DiscountAutoFont AS = new DiscountAutoFont(this.owner.myFont, this.sub.selectFont, this.owner.width, data, this.owner.markCode, et, fm);
                        this.owner.myFont = AS.priceFont.Copy();
                        this.sub.unitFont = AS.markFont.Copy();
                        this.sub.priceAlign = AS.priceAlign;
                        this.owner.markCode = AS.markData;
                        this.sub.priceInterval = AS.priceMarkInterval;
                    }
                    //割引印字のマークのビットマップ
                    Drawing.Bitmap markbmp = DalvenexFontAndBarcodeAPI.MakeText(this.sub.unitFont, this.owner.markCode, et);
                    if (markbmp == null)
                    {
                        markbmp = new Drawing.Bitmap(1, 1);
                        // Same 1×1 white placeholder as the percent branch, for a mark that
                        // renders to nothing.
                        markbmp.SetPixel(0, 0, Drawing.Color.White);
                    }
                    markbmp.MakeTransparent(Drawing.Color.White);

                    //割引印字のデータのビットマップ幅。ビットマップ幅＝印字フォント幅＋マーク画像幅＋フォントとマークの間の幅
                    //設定の配置する目安幅=テキストEXのAlignで指定された枠の幅　ー　（マーク画像幅＋フォントとマークの間の幅）
                    int align_minimumWidth = this.owner.align.width - markbmp.Width - this.sub.priceInterval;

                    //描画した時の右にマークがくるからここで、１６の倍数にはしない。ここで１６の倍数にしたらマークとの間の幅が出来る
                    int num_image_X = align_minimumWidth;

                    if (align_minimumWidth <= 0)
                    {
                        num_image_X = this.owner.width;
                    }
                    // With align_minimumWidth at 0 or below, the price is rendered at frame width,
                    // and num_image_X is then reset to 0 so only the mark is drawn.
                    itembmp = DalvenexFontAndBarcodeAPI.MakeText(this.owner.myFont, data, et, this.owner.align.align, num_image_X);

                    num_image_X = itembmp.Width;
                    if (align_minimumWidth <= 0)
                    {
                        num_image_X = 0;
                    }
                    itembmp.MakeTransparent(Drawing.Color.White);

                    //割引印字のデータ「マーク」のビットマップ
                    string unitTextFontSize = data.Replace(",", "");
                    Drawing.Bitmap unitbmp = DalvenexFontAndBarcodeAPI.MakeText(this.owner.myFont, unitTextFontSize, et);
                    unitbmp.MakeTransparent(Drawing.Color.White);

                    //２つのビットマップを接続
                    //余裕の幅。少数桁や、％等を印字中の幅を見れるように、余裕を計算した幅
                    image_mark_X = num_image_X + markbmp.Width + this.sub.priceInterval;
                    if ((num_image_X + this.sub.priceInterval) < 0 || (markbmp.Width + this.sub.priceInterval) < 0)
                    {
                        //マイナスだったら、重複しないように新規に幅を取る
                        image_mark_X = markbmp.Width > num_image_X ? markbmp.Width : num_image_X;
                    }

                    int xMark;
                    int yMark;
                    ImageTransfer.GetImageSize(unitbmp, out xMark, out yMark);
                    int yResize = itembmp.Height - xMark - yMark;
                    unitbmp.Dispose();

                    int yMarkSpace;
                    int yMarkResize;
                    ImageTransfer.GetImageSize(markbmp, out yMarkSpace, out yMarkResize);
                    int yMarkStocks = markbmp.Height - yMarkSpace - yMarkResize;

                    //端数用に色々合成
                    int rangeX = image_mark_X > this.owner.width ? this.owner.width : image_mark_X;

                    Drawing.Bitmap preItembmp = new Drawing.Bitmap(rangeX, itembmp.Height > markbmp.Height ? itembmp.Height : markbmp.Height);
                    Drawing.Graphics g = Drawing.Graphics.FromImage(preItembmp);
                    //背景を白で塗る
                    g.FillRectangle(Drawing.Brushes.White, new Drawing.Rectangle(0, 0, preItembmp.Width, preItembmp.Height));

                    int dicsPosValueWidth = num_image_X;
                    int preSelectPosWidth = DalvenexFontAndBarcodeAPI.GetTextWidth(this.owner.myFont, data, et);

                    int selectPosWidth = preSelectPosWidth;
                    // Same right-edge calculation as the percent branch: Left caps at the text
                    // width, Center adds half the spare room, and other alignments keep the box
                    // width.
                    switch (this.owner.align.align)
                    {
                        case HorAlign.Left:
                            //左詰
                            if (preSelectPosWidth > num_image_X)
                            {
                                preSelectPosWidth = num_image_X;
                            }
                            dicsPosValueWidth = preSelectPosWidth;
                            break;
                        case HorAlign.Center:
                            //中央揃え
                            preSelectPosWidth = (num_image_X - preSelectPosWidth) / 2 + preSelectPosWidth;
                            if (preSelectPosWidth > num_image_X)
                            {
                                preSelectPosWidth = num_image_X;
                            }
                            dicsPosValueWidth = preSelectPosWidth;
                            break;
                    }
                    // These feed the reverse step: the blank strip before the price text and the x
                    // where the mark ends.
                    preImageMarkWidth = dicsPosValueWidth - selectPosWidth;
                    image_mark_X = dicsPosValueWidth + this.sub.priceInterval;
                    if (image_mark_X < 0)
                    {
                        image_mark_X = 0;
                    }
                    preImageMarkX = image_mark_X + markbmp.Width;

                    // Vertical stacking works as in the percent branch: the taller bitmap sits at
                    // y = 0 and the shorter one is offset.
                    if (itembmp.Height >= markbmp.Height)
                    {
                        if (this.sub.priceAlign == PriceAlign.Top)
                        {
                            int markValue = xMark - yMarkSpace;
                            if (num_image_X > 0)
                            {
                                g.DrawImage(itembmp, 0, 0);
                            }
                            g.DrawImage(markbmp, image_mark_X, markValue);
                        }
                        else
                        {
                            int markValue = xMark + yResize - yMarkStocks - yMarkSpace;
                            if (num_image_X > 0)
                            {
                                g.DrawImage(itembmp, 0, 0);
                            }
                            g.DrawImage(markbmp, image_mark_X, markValue);
                        }
                    }
                    else
                    {
                        if (this.sub.priceAlign == PriceAlign.Top)
                        {
                            int markValue = yMarkSpace - xMark;
                            if (num_image_X > 0)
                            {
                                g.DrawImage(itembmp, 0, markValue);
                            }
                            g.DrawImage(markbmp, image_mark_X, 0);
                        }
                        else
                        {
                            int markValue = yMarkSpace + yMarkStocks - yResize - xMark;
                            if (num_image_X > 0)
                            {
                                g.DrawImage(itembmp, 0, markValue);
                            }
                            g.DrawImage(markbmp, image_mark_X, 0);
                        }
                    }

                    // The composed canvas becomes the item image, and the separate bitmaps are
                    // released.
                    itembmp.Dispose();
                    itembmp = preItembmp;

                    markbmp.Dispose();
                }

                //印字をインバースする場合は、フォントにインバースを戻して印字する
                if (invert == true)
                {
                    // Reverse is put back on both fonts so the stored style still carries it after
                    // drawing.
                    this.owner.myFont.style |= FontPartnerStyle.Reverse;
                    this.sub.unitFont.style |= FontPartnerStyle.Reverse;
                    //枠を超えた分は、半透明で白くして印字されないようにする為、白をかける
                    //初期化
                    if (this.owner.align.align == HorAlign.Equal)
                    {
                        // Equal alignment gets no left strip filled.
                        preImageMarkWidth = 0;
                    }
                    Drawing.Graphics g = Drawing.Graphics.FromImage(itembmp);
                    // The strip left of the text and the area right of the mark end are filled
                    // black before the byte-level reverse.
                    if (preImageMarkWidth > 0)
                    {
                        g.FillRectangle(Drawing.Brushes.Black, new Drawing.RectangleF(0, 0, preImageMarkWidth, itembmp.Height));
                    }
                    if (preImageMarkX < itembmp.Width)
                    {
                        g.FillRectangle(Drawing.Brushes.Black, new Drawing.RectangleF(preImageMarkX, 0, itembmp.Width - preImageMarkX, itembmp.Height));
                    }
                    g.Dispose();

                    // If neither branch ran, itembmp is null here, so this step throws and the
                    // catch leaves owner.itemBmp null.
                    itembmp = ImageTransfer.GetReverse(ImageTransfer.GetBytes(itembmp), itembmp.Width, itembmp.Height);
                }

                // When the type is neither percent nor price and no reverse was applied, the
                // wrapper receives a null bitmap.
                this.owner.itemBmp = new PartnerItemBitmap(itembmp);
                if (itembmp != null)
                {
                    itembmp.Dispose();
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// フォント情報をもとに、サイズを計算する
        /// </summary>
        public override void MakeSize(EncodeTransfer et)
        {
            try
            {
                // Default text is printLen nines. Example: 12 with grouping on gives
                // "999,999,999,999" for the height measurement.
                this.owner.defaultText = "";
                for (var i = 0; i < this.owner.item.printLen; i++)
                {
                    this.owner.defaultText += '9';
                }

                string data = this.owner.defaultText;
                if (this.sub.isInsertComma == true)
                {
                    // 1000単位で区切る
                    int len = data.LastIndexOf('.');
                    if (len < 0)
                    {
                        len = data.Length;
                    }
                    int digit = 0;
                    for (var i = len; i > 0; i--)
                    {
                        if (digit == 3)
                        {
                            digit = 1;
                            data = data.Insert(i, ",");
                        }
                        else
                        {
                            digit++;
                        }
                    }
                }
                // Every mark and unit resource is appended, so the measured height covers
                // whichever of them or the digits is tallest.
                data = data + PartnerRes.DiscPercentHalf + PartnerRes.DiscPercentKanji + PartnerRes.DiscPercentMark + PartnerRes.DiscPercentPer + PartnerRes.DiscPercentPri;

                Drawing.Bitmap bm = DalvenexFontAndBarcodeAPI.MakeText(this.owner.myFont, data, et);

                // Height never goes below 16, and the frame width is reset to the alignment box
                // width.
                this.owner.height = bm.Height;
                if (this.owner.height < 16)
                {
                    this.owner.height = 16;
                }
                bm.Dispose();

                this.owner.width = this.owner.align.width;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Set by Resize when the drag runs along the text direction, so EndResize only changes the
        /// alignment box; it is cleared only in EndResize.
        /// </summary>
        private bool resizeAlignWidth = false;
        /// <summary>
        /// Set from outside through MarkResize. It decides whether EndResize also scales the mark
        /// font and the price-to-mark interval, and EndResize clears it.
        /// </summary>
        private bool markResize = false;
        public bool MarkResize
        {
            get { return this.markResize; }
            set { this.markResize = value; }
        }

        /// <summary>
        /// 印字項目をリサイズ(指定されたサイズにする）
        /// </summary>
        /// <param name="xResize">マウスの位置</param>
        /// <param name="yResize">マウスの位置</param>
        /// <param name="resizeTo">リサイズする方向</param>
        /// <param name="et">文字コード変換クラス</param>
        public override void Resize(int xResize, int yResize, ref int resizeTo, EncodeTransfer et)
        {
            // The starting size comes from the values held at drag start. For 90 and 270 degree
            // rotation w and h are swapped, so they follow the screen axes.
            int xPrint;
            int yPrint;
            this.owner.GetShowCoordinate(out xPrint, out yPrint);

            int w = this.owner.wModifiedTmp;
            int h = this.owner.hModifiedTmp;
            switch (this.owner.item.printProperty.rotate)
            {
                case ItemRotate.Rotate90:
                case ItemRotate.Rotate270:
                    h = this.owner.wModifiedTmp;
                    w = this.owner.hModifiedTmp;
                    break;
            }

            // resizeTo names the dragged handle: 1 top-left, 2 bottom-right, 3 bottom-left, 4
            // top-right, 5 left, 6 right, 7 bottom, 8 top. Left or top handles move the origin and
            // shrink by the same amount, e.g. xPrint 100 and mouse at 300 with handle 6 give w =
            // 200. Other values leave the size unchanged.
            switch (resizeTo)
            {
                case 1:
                    w -= xResize - xPrint;
                    h -= yResize - yPrint;
                    xPrint = xResize;
                    yPrint = yResize;
                    break;
                case 2:
                    w = xResize - xPrint;
                    h = yResize - yPrint;
                    break;
                case 3:
                    w -= xResize - xPrint;
                    xPrint = xResize;
                    h = yResize - yPrint;
                    break;
                case 4:
                    h -= yResize - yPrint;
                    yPrint = yResize;
                    w = xResize - xPrint;
                    break;
                case 5:
                    w -= xResize - xPrint;
                    xPrint = xResize;
                    break;
                case 6:
                    w = xResize - xPrint;
                    break;
                case 8:
                    h -= yResize - yPrint;
                    yPrint = yResize;
                    break;
                case 7:
                    h = yResize - yPrint;
                    break;
            }

            //横幅
            float wScale = ((float)w) / this.owner.wModifiedTmp;
            //高さ
            float hScale = ((float)h) / this.owner.height;
            //金額欄の横のサイズ変更
            int wAlign = w - this.owner.wModifiedTmp + this.owner.align.width;

            // At 0 and 180 degrees the left and right handles resize only the alignment box. At 90
            // and 270 degrees the top and bottom handles do, and w and h swap roles in the scales.
            switch (this.owner.item.printProperty.rotate)
            {
                case ItemRotate.Rotate0:
                case ItemRotate.Rotate180:
                    if (resizeTo == 5 || resizeTo == 6)
                    {
                        this.resizeAlignWidth = true;
                    }
                    break;
                case ItemRotate.Rotate90:
                case ItemRotate.Rotate270:
                    //横幅
                    wScale = ((float)h) / this.owner.wModifiedTmp;
                    //高さ
                    hScale = ((float)w) / this.owner.height;
                    //金額欄の横のサイズ変更
                    wAlign = h - this.owner.wModifiedTmp + this.owner.align.width;

                    if (resizeTo == 7 || resizeTo == 8)
                    {
                        this.resizeAlignWidth = true;
                    }
                    break;
            }

            int newFontW = System.Convert.ToInt32(wScale * this.owner.myFont.width);
            int newFontH = System.Convert.ToInt32(hScale * this.owner.myFont.height);
            int newFontI = System.Convert.ToInt32(wScale * this.owner.myFont.interval);
            int newMarkW = System.Convert.ToInt32(wScale * this.sub.unitFont.width);
            int newPriceI = System.Convert.ToInt32(wScale * this.sub.priceInterval);
            int newMarkH = System.Convert.ToInt32(hScale * this.sub.unitFont.height);
            // Replaces the earlier wAlign with the scaled box minus the scaled mark and interval.
            wAlign = System.Convert.ToInt32(wScale * this.owner.align.width - newMarkW - newPriceI);

            // When the text itself is scaled, the mark size must stay within 16..900 and the
            // interval within -128..127, which also fits the sbyte cast in EndResize. Any miss
            // returns without touching the modify fields, so the preview keeps its last accepted
            // frame.
            if (!this.resizeAlignWidth)
            {
                if (newMarkW < 16
                    || newMarkW > 900)
                {
                    return;
                }
                if (newPriceI < -128
                    || newPriceI > 127)
                {
                    return;
                }
                if (newMarkH < 16
                    || newMarkH > 900)
                {
                    return;
                }

            }

            if (this.resizeAlignWidth)
            {
                // wCheck is the dragged extent along the text, used only to tell shrinking from
                // growing.
                int wCheck = this.owner.item.printProperty.rotate == ItemRotate.Rotate0 || this.owner.item.printProperty.rotate == ItemRotate.Rotate180
                    ? w : h;
                // The alignment box cannot shrink below 16 or grow past text_TextBoxWidthMax; each
                // limit applies only when the drag moves toward it.
                if (wAlign < 16
                    && wCheck < this.owner.width)
                {
                    return;
                }
                if (wAlign > neoXConst.text_TextBoxWidthMax
                    && wCheck > this.owner.width)
                {
                    return;
                }
            }
            else
            {
                // Scaled font height and width must stay within 16..900, and the character
                // interval within -128..127.
                if (newFontH < 16
                    || newFontH > 900)
                {
                    return;
                }
                if (newFontW < 16
                    || newFontW > 900)
                {
                    return;
                }
                if (newFontI < -128
                    || newFontI > 127)
                {
                    return;
                }
            }

            int xWork = 0;
            int yWork = 0;
            // At 90 and 270 degrees w and h are swapped back before they are stored as the item's
            // frame.
            if (this.owner.item.printProperty.rotate == ItemRotate.Rotate0 || this.owner.item.printProperty.rotate == ItemRotate.Rotate180)
            {
                this.owner.SetShowCoordinate(xPrint, yPrint, out xWork, out yWork, w, h);
                this.owner.xModify = xWork;
                this.owner.yModify = yWork;
                this.owner.widthModify = w;
                this.owner.heightModify = h;
            }
            else
            {
                this.owner.SetShowCoordinate(xPrint, yPrint, out xWork, out yWork, h, w);
                this.owner.xModify = xWork;
                this.owner.yModify = yWork;
                this.owner.widthModify = h;
                this.owner.heightModify = w;
            }
        }


        /// <summary>
        /// 印字項目リサイズ終了
        /// </summary>
        /// <param name="et">文字コード変換クラス</param>
        public override void EndResize(EncodeTransfer et)
        {
            int xPrint;
            int yPrint;
            this.owner.GetShowCoordinate(out xPrint, out yPrint);

            int w = this.owner.wModifiedTmp;
            int h = this.owner.hModifiedTmp;
            switch (this.owner.item.printProperty.rotate)
            {
                case ItemRotate.Rotate90:
                case ItemRotate.Rotate270:
                    h = this.owner.wModifiedTmp;
                    w = this.owner.hModifiedTmp;
                    break;
            }

            // Final scale is the previewed frame over the current frame. Example: widthModify 200
            // over width 177 gives about 1.13.
            float wScale = ((float)this.owner.widthModify) / this.owner.width;
            float hScale = ((float)this.owner.heightModify) / this.owner.height;

            int newFontW = System.Convert.ToInt32(wScale * this.owner.myFont.width);
            int newFontH = System.Convert.ToInt32(hScale * this.owner.myFont.height);
            int newFontI = System.Convert.ToInt32(wScale * this.owner.myFont.interval);

            if (this.markResize == true)
            {
                //インターバル時のサイズ変更
                int newMarkW = System.Convert.ToInt32(wScale * this.sub.unitFont.width);
                int newPriceI = System.Convert.ToInt32(wScale * this.sub.priceInterval);
                int newMarkH = System.Convert.ToInt32(hScale * this.sub.unitFont.height);
                // This first store of the mark height applies in both sub-branches.
                this.sub.unitFont.height = (short)newMarkH;

                if (this.resizeAlignWidth == false)
                {
                    // Mark width, interval and alignment box are scaled together, with the box
                    // never below 16. The casts rely on Resize's range checks.
                    this.sub.priceInterval = (sbyte)newPriceI;
                    this.sub.unitFont.width = (short)newMarkW;
                    this.owner.align.width = System.Convert.ToInt16(wScale * this.owner.align.width);
                    if (this.owner.align.width < 16)
                    {
                        this.owner.align.width = 16;
                    }
                    this.sub.unitFont.height = (short)newMarkH;
                }
                else
                {
                    // Only the alignment box changes, and it grows by the frame's change. Example:
                    // widthModify 200, width 177 and box 177 give a box of 200.
                    int width = this.owner.widthModify - this.owner.width + this.owner.align.width;
                    this.owner.align.width = (short)width;
                }

            }
            else
            {
                // Without markResize, the box grows by the frame's change and the mark is not
                // rescaled.
                int width = this.owner.widthModify - this.owner.width + this.owner.align.width;
                this.owner.align.width = (short)width;
            }

            //インターバル時とＸ倍角・Ｙ倍角時のサイズ変更
            if (resizeAlignWidth == false)
            {
                // Font size and interval are only rescaled when the drag changed more than the
                // alignment box.
                this.owner.myFont.height = (short)newFontH;
                this.owner.myFont.width = (short)newFontW;
                this.owner.myFont.interval = (sbyte)newFontI;
            }

            // MakeSize resets width to the box width and recomputes height, so the previewed width
            // is applied after it. The auto-select size is synced to the new font height before
            // Make redraws.
            this.owner.SetModified(false);
            this.resizeAlignWidth = false;
            this.MakeSize(et);
            this.owner.width = this.owner.widthModify;

            this.sub.selectFont.autoSelectFontSize = this.owner.myFont.height;
            this.Make(et);
            this.markResize = false;
        }


        /// <summary>
        /// 登録済の単位等の文字の大きさを計算
        /// </summary>  
        public void SetUnitFont(float sfMark)
        {
            //フォントマネージャから数字に指定されたフォントを探す
            if (this.owner == null
                    || this.owner.owner == null
                    || this.owner.owner.owner == null
                    || this.owner.owner.owner.owner == null
                    || this.owner.owner.owner.owner.owner == null)
            {
                return;

            }
            // sfMark is the unit-to-number height ratio. An outline font gets the number height ×
            // ratio and the same width, e.g. 40 × 0.5 = 20. A bitmap font also multiplies by its
            // cell size.
            FontManager fm = this.owner.owner.owner.owner.owner.fontManager;
            foreach (NeoFont font in fm.fonts)
            {
                // Each font with a matching id overwrites the unit size, so the last match wins.
                if (font.id == this.owner.myFont.fontNo)
                {
                    //フォント決定
                    float p_x = sfMark;

                    if (font.isOutLine == true)
                    {
                        //アウトラインフォントは指定サイズ
                        //単位などは倍角でも小さくしておく
                        this.sub.unitFont.height = (short)(this.owner.myFont.height * p_x);
                        this.sub.unitFont.width = this.owner.myFont.width;
                    }
                    else
                    {
                        //ビットマップフォントは数字のフォント倍率
                        //単位などは倍角でも小さくしておく
                        this.sub.unitFont.height = (short)(font.fontHeight * this.owner.myFont.height * p_x);
                        // The width is not reduced by the ratio, only the height.
                        this.sub.unitFont.width = (short)(font.fontWidth * this.owner.myFont.width);
                    }
                }
            }
            //反転はダイレクト対応

            this.sub.unitFont.style = this.sub.numberFont.style;
        }

        /// <summary>
        /// 印字画面の描画
        /// </summary>
        /// <param name="g">描画する図形（コピー先）</param>
        /// <param name="scalePercent">印字画面の拡大縮小率</param>
        public override void Paint(Drawing.Graphics g, float scalePercent, EncodeTransfer et)
        {
            // The image is built on demand when missing or empty.
            if (this.owner.itemBmp == null
                || this.owner.itemBmp.IsZero() == true)
            {
                this.Make(et);
            }

            if (this.owner.itemBmp != null
                && this.owner.itemBmp.IsZero() == false)
            {
                if (this.owner.item.printProperty.isTransparent == true)
                {
                    //75％閾値以上で無色化
                    this.owner.itemBmp.MakeTransparentWhite();
                }
                // item.x and item.y are the anchor. Rotation works on a clone, so the stored
                // bitmap keeps its unrotated form.
                Drawing.Bitmap bmp = this.owner.itemBmp.bmp;
                float xShow = this.owner.item.x;
                float yShow = this.owner.item.y;
                float w = bmp.Width;
                float h = bmp.Height;
                Drawing.Bitmap rotateBmp = (Drawing.Bitmap)bmp.Clone();
                switch (this.owner.item.printProperty.rotate)
                {
                    case ItemRotate.Rotate0:
                        //特に回転は不要
                        break;
                    case ItemRotate.Rotate90:
                        // A 90 degree item is a 270 degree bitmap rotation moved up by its height;
                        // 180 degrees moves it up and left, and 270 degrees moves it left.
                        rotateBmp.RotateFlip(Drawing.RotateFlipType.Rotate270FlipNone);
                        yShow -= rotateBmp.Height;
                        break;
                    case ItemRotate.Rotate180:
                        rotateBmp.RotateFlip(Drawing.RotateFlipType.Rotate180FlipNone);
                        yShow -= rotateBmp.Height;
                        xShow -= rotateBmp.Width;
                        break;
                    case ItemRotate.Rotate270:
                        rotateBmp.RotateFlip(Drawing.RotateFlipType.Rotate90FlipNone);
                        xShow -= rotateBmp.Width;
                        break;
                }
                ItemPrintOutEnum printOutEnum = this.owner.GetPrintOutEnum();
                // Only the two print-out states draw. Position and size scale by scalePercent /
                // 100, e.g. x 50 at 200 becomes 100.
                if (printOutEnum == ItemPrintOutEnum.PrintOut
                    || printOutEnum == ItemPrintOutEnum.FormulaPrintOut)
                {
                    g.DrawImage(rotateBmp,
                        new Drawing.RectangleF(xShow * scalePercent / 100.0f, yShow * scalePercent / 100.0f, rotateBmp.Width * scalePercent / 100.0f, rotateBmp.Height * scalePercent / 100.0f),
                        new Drawing.RectangleF(0, 0, rotateBmp.Width, rotateBmp.Height),
                        Drawing.GraphicsUnit.Pixel);
                }
                // Only the rotated clone is released; the owner keeps its bitmap for the next
                // paint.
                rotateBmp.Dispose();
            }
        }


        /// <summary>
        /// Dispose only sets this flag and frees nothing; repeat calls return at once.
        /// </summary>
        bool isDisposed = false;
        /// <summary>
        /// このクラスが確保している資源を破棄する。
        /// </summary>
        public override void Dispose()
        {
            //既に解放済みの場合は終了する
            if (this.isDisposed)
            {
                return;
            }

            isDisposed = true;
        }


        public override string ToString()
        {
            return base.ToString();
        }

        /// <summary>
        /// 数字と単位の文字の比率を出す
        /// </summary>
        /// <returns></returns>
        public float GetUnitNumberFontScale()
        {
            float zoom = 1.0f;
            NeoFont ff_num = this.owner.owner.owner.owner.owner.fontManager.GetFont(this.owner.myFont.fontNo);
            NeoFont ff_unit = this.owner.owner.owner.owner.owner.fontManager.GetFont(this.sub.unitFont.fontNo);

            // Effective heights are the height itself for an outline font, or height × fontHeight
            // for a bitmap font. Example: unit outline 20 and number bitmap 2 × 24 = 48 give about
            // 0.42. Float division with a zero number height returns infinity or NaN instead of
            // throwing.
            float unitHeight = ff_unit.isOutLine ? this.sub.unitFont.height : this.sub.unitFont.height * ff_unit.fontHeight;
            float numHeight = ff_num.isOutLine ? this.owner.myFont.height : this.owner.myFont.height * ff_num.fontHeight;
            zoom = unitHeight / numHeight;
            return zoom; 
        }
    }
}

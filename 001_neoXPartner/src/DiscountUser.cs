/*
 * Renders a price tag's user/planning number as a text bitmap for the owning DiscountItem through
 * DalvenexFontAndBarcodeAPI.MakeText. CheckData accepts empty or alphanumeric input. Make can
 * zero-pad digit-only input to printLen and convert it to full width, then draws it inside the
 * owner's align width. During a drag, Resize validates the new size and stages it in the owner's
 * *Modify fields, choosing between scaling the font and widening only the text box. EndResize
 * applies the staged values to the font and align width, then measures and remakes. Paint draws a
 * rotated, scaled copy.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using static neoXPartner.neoXDiscountItem;

namespace neoXPartner
{
  /// <summary>
    /// 値札出力 企画用NoクラスClass
    /// この値札出力・企画用番号の情報を収める。
    /// </summary>
    public class DiscountUser : DiscountItemBase
    {

        #region 外部から参照

        /// <summary>
        /// 親オブジェクト(DiscountItemの参照)
        /// </summary>
        public DiscountItem owner = null;

        /// <summary>
        /// ユーザー情報
        /// </summary>
        public DiscUser user = new DiscUser();
        #endregion

        #region PRIVATE

        /// <summary>
        /// リサイズ時に文字サイズ自動調整を行うか？
        /// </summary>
        private bool resizeAlignWidth = false;
        /// <summary>
        /// Set by Resize once a size has been staged, and cleared by EndResize.
        /// </summary>
        private bool resizing = false;

        /// <summary>
        /// オブジェクト削除済みか(重複コール防止)
        /// </summary>
        private bool isDisposed = false;
        #endregion

        #region virtual Functions

        /// <summary>
        /// 値札出力・企画用番号画面情報初期化
        /// </summary>
        public override void Init()
        {
            owner.width *= 2;
            owner.myFont = new neoXItemFont();

            owner.item.dataLen = 0;
            owner.item.printLen = 12; //初期化！！
            owner.item.caption = PartnerRes.DiscountUserNo;
            // The text box width starts at 236 and the item width follows it; MakeSize and
            // EndResize keep owner.width equal to align.width.
            owner.align.width = 236;
            owner.width = owner.align.width;
        }

        /// <summary>
        /// 値札出力・企画用番号チェック
        /// </summary>
        /// <param name="data">データ</param>
        /// <param name="ret">エラーメッセージ</param>
        /// <param name="et">固有文字変換</param>
        /// <returns>True = 正常 / False = 異常</returns>
        public override bool CheckData(string data, out string ret, EncodeTransfer et)
        {
            ret = "";
            // Empty input is valid; otherwise any character that is not a letter or digit fails,
            // e.g. "AB-12" fails on "-". \d follows .NET's Unicode digit class.
            if (data == "")
            {
                return true;
            }

            if (System.Text.RegularExpressions.Regex.IsMatch(data, @"[^\da-zA-Z]+"))
            {   //0-9,a-z,A-Z,以外の文字がdataにあったら.
                ret = MessageRes.DiscUserNoError;
                return false;
            }
            return true;
        }

        /// <summary>
        /// 値札出力・企画用番号 MAKE
        /// </summary>
        /// <param name="et">固有文字変換</param>
        public override void Make(EncodeTransfer et)
        {
            // Any exception is swallowed. If it comes after the old bitmap was released, itemBmp
            // stays null, and Paint calls Make again.
            try
            {
                if (owner.itemBmp != null)
                {
                    owner.itemBmp.Dispose();
                    owner.itemBmp = null;
                }

                // Empty input is replaced by defaultText, which MakeSize fills with sample digits.
                if (owner.inputData == "")
                {
                    owner.inputData = owner.defaultText;
                }

                string fomatedVal = owner.inputData;
                Bitmap bm;

                // Padding applies only when every character is a digit. It prepends printLen minus
                // the et.GetLength result zeros; e.g. printLen 12 and "345" get 9 zeros.
                if (user.isFullZero)
                {
                    if (!System.Text.RegularExpressions.Regex.IsMatch(fomatedVal, @"[^\d]+"))
                    {   //data中が0-9の数字のみなら
                        int fomatLen = et.GetLength(fomatedVal);
                        for (int i = 0; i < owner.item.printLen - fomatLen; i++)
                        {
                            fomatedVal = "0" + fomatedVal;
                        }
                    }
                }

                //半角全角変換処理
                if (user.isShiftHalfToFull)   //半角全角変換を行う。
                {
                    // After the full-width conversion, any remaining "\\" is replaced with
                    // PartnerRes.FullChar1.
                    fomatedVal = et.ConvertToWide(fomatedVal);
                    fomatedVal = fomatedVal.Replace("\\", PartnerRes.FullChar1); //"＼");
                }

                // The text is drawn within owner.align.width using owner.align.align.
                bm = DalvenexFontAndBarcodeAPI.MakeText(owner.myFont, fomatedVal, et, owner.align.align, owner.align.width);

                owner.itemBmp = new PartnerItemBitmap(bm);

                if (bm != null)
                {
                    bm.Dispose();
                }
            }
            catch
            {   //値札計測で、空欄やエラーが入る。
            }
        }

        /// <summary>
        /// 値札出力・企画用番号サイズ計測
        /// </summary>
        /// <param name="et">固有文字変換</param>
        public override void MakeSize(EncodeTransfer et)
        {
            try
            {
                // Builds sample text by joining the numbers 1 to printLen; e.g. printLen 12 gives
                // "123456789101112", 15 characters. Its bitmap sets the height, the width is
                // forced to align.width, and the height is at least 16.
                owner.defaultText = "";
                for (int i = 0; i < owner.item.printLen; i++)
                {
                    owner.defaultText += (i + 1).ToString();
                }
                Bitmap bm;
                string tmpDataStr = owner.defaultText;
                if (user.isShiftHalfToFull)   //半角全角変換を行う。
                {
                    tmpDataStr = et.ConvertToWide(tmpDataStr);
                    tmpDataStr = tmpDataStr.Replace("\\", PartnerRes.FullChar1); //"＼");
                }

                bm = DalvenexFontAndBarcodeAPI.MakeText(owner.myFont, tmpDataStr, et);
                owner.width = owner.align.width;
                owner.height = bm.Height;
                if (owner.height < 16)
                {
                    owner.height = 16;
                }

                bm.Dispose();
            }
            catch
            {   //値札計測で、空欄やエラーが入る。
            }
        }

        /// <summary>
        /// 値札出力・企画用番号リサイズ
        /// </summary>
        /// <param name="xResize">配置位置X座標</param>
        /// <param name="yResize">配置位置Y座標</param>
        /// <param name="resizeTo">移動先</param>
        /// <param name="et">固有文字変換</param>
        public override void Resize(int xResize, int yResize, ref int resizeTo, EncodeTransfer et)
        {
            //１）現在位置を求める
            int resTop, resLeft;
            // Works from owner.wModifiedTmp/hModifiedTmp, swapped for 90 and 270 degrees so
            // wid/hid are the on-screen width and height.
            owner.GetShowCoordinate(out resLeft, out resTop);
            int wid = owner.wModifiedTmp;
            int hid = owner.hModifiedTmp;
            switch (owner.item.printProperty.rotate)
            {
                case ItemRotate.Rotate90:
                    hid = owner.wModifiedTmp;
                    wid = owner.hModifiedTmp;
                    break;
                case ItemRotate.Rotate270:
                    hid = owner.wModifiedTmp;
                    wid = owner.hModifiedTmp;
                    break;
            }
            //リサイズ^を判定して、現位置末尾を移動先にしてしまう。
            switch (resizeTo)
            {
                // Same handle arithmetic as the barcode item: handles on the left or top edge
                // shrink the size by their movement and shift the origin, and the others set the
                // size from the fixed left/top.
                case 1:     //左上
                    wid -= xResize - resLeft;
                    hid -= yResize - resTop;

                    resLeft = xResize;
                    resTop = yResize;
                    break;
                case 2:     //左下
                    wid = xResize - resLeft;
                    hid = yResize - resTop;
                    break;
                case 3:     //右上
                    wid -= xResize - resLeft;
                    resLeft = xResize;

                    hid = yResize - resTop;
                    break;
                case 4:     //右下
                    hid -= yResize - resTop;
                    resTop = yResize;
                    wid = xResize - resLeft;
                    break;
                case 5:     //左中
                    wid -= xResize - resLeft;
                    resLeft = xResize;
                    break;
                case 6:     //右中
                    wid = xResize - resLeft;
                    break;
                case 8:     //上中
                    hid -= yResize - resTop;
                    resTop = yResize;
                    break;
                case 7:     //下中
                    hid = yResize - resTop;
                    break;
            }
            // The width ratio scales the font; e.g. wModifiedTmp 200 and wid 300 give 1.5, so a
            // font width of 24 becomes 36.
            float reWidth = (float)wid / (float)owner.wModifiedTmp;

            int tmpW = wid;
            switch (owner.item.printProperty.rotate)
            {
                case ItemRotate.Rotate0:
                case ItemRotate.Rotate180:
                    // Side handles (5/6 unrotated or at 180, 7/8 at 90/270) switch to align mode,
                    // which changes only the text box width and leaves the font as is. The flag
                    // stays set until EndResize.
                    if (((resizeTo == 5) || (resizeTo == 6)))
                    {
                        resizeAlignWidth = true;
                    }
                    break;
                case ItemRotate.Rotate90:
                case ItemRotate.Rotate270:
                    reWidth = (float)hid / (float)owner.wModifiedTmp;
                    tmpW = hid;
                    if (((resizeTo == 7) || (resizeTo == 8)))
                    {
                        resizeAlignWidth = true;
                    }
                    break;
            }

            //リサイズの幅を元に変更ビットマップから表示間隔と表示幅を計算して求める
            int reWidthPx = System.Convert.ToInt32(reWidth * owner.myFont.width);

            //文字間隔
            int reinterval = System.Convert.ToInt32(reWidth * owner.myFont.interval);

            // Height in the item's own orientation, taken from the swapped value at 90 and 270
            // degrees.
            int reHeightPx = ((owner.item.printProperty.rotate == ItemRotate.Rotate90) || (owner.item.printProperty.rotate == ItemRotate.Rotate270)) ? wid : hid;

            //高さが１６～９００の範囲外だったらダメー。
            if (reHeightPx < 16 || reHeightPx > 900)
            {
                return;
            }

            if (!resizeAlignWidth)
            {
                //文字の大きさの場合
                if (reWidthPx < 16 || reWidthPx > 900)
                {
                    return;
                }
                // The interval must fit the sbyte range, since EndResize casts it to sbyte.
                if (reinterval < -128 || reinterval > 127)
                {
                    return;
                }
            }
            else
            {
                //文字寄せの場合
                if (tmpW < 16 || tmpW > neoXConst.text_TextBoxWidthMax)
                {
                    return;
                }
            }

            int showX, showY;
            // SetShowCoordinate turns the shown corner into the stored position. For 90 and 270
            // degrees the width and height are passed and stored swapped back.
            if ((owner.item.printProperty.rotate == ItemRotate.Rotate0) || (owner.item.printProperty.rotate == ItemRotate.Rotate180))
            {
                //下方向確定
                owner.SetShowCoordinate(resLeft, resTop, out showX, out showY, wid, hid);
                owner.xModify = showX;  //修正準備:正式な表示位置
                owner.yModify = showY;
                owner.widthModify = wid;
                owner.heightModify = hid;
            }
            else
            {
                //右方向確定
                owner.SetShowCoordinate(resLeft, resTop, out showX, out showY, hid, wid);
                owner.xModify = showX;  //修正準備:正式な表示位置
                owner.yModify = showY;
                owner.widthModify = hid;
                owner.heightModify = wid;
            }
            resizing = true;
        }

        /// <summary>
        /// 値札出力・企画用番号リサイズ後再計測
        /// </summary>
        /// <param name="et">固有文字変換</param>
        public override void EndResize(EncodeTransfer et)
        {
            resizing = false;

            //１）現在位置を求める
            int resTop, resLeft;
            owner.GetShowCoordinate(out resLeft, out resTop);
            int wid = owner.wModifiedTmp;
            int hid = owner.hModifiedTmp;
            switch (owner.item.printProperty.rotate)
            {
                case ItemRotate.Rotate90:
                    hid = owner.wModifiedTmp;
                    wid = owner.hModifiedTmp;
                    break;
                case ItemRotate.Rotate270:
                    hid = owner.wModifiedTmp;
                    wid = owner.hModifiedTmp;
                    break;
            }

            //リサイズの幅を元に変更ビットマップから表示間隔と表示幅を計算して求める
            float reWidth = (float)owner.widthModify / (float)owner.wModifiedTmp;
            // The staged width becomes the new text box width directly; its ratio to wModifiedTmp
            // scales the font width and interval.
            int reWidthPx = owner.widthModify;

            //リサイズの幅を元に変更ビットマップから表示間隔と表示幅を計算して求める
            int reWidthChg = System.Convert.ToInt32(reWidth * owner.myFont.width);

            //文字間隔
            int reinterval = System.Convert.ToInt32(reWidth * owner.myFont.interval);

            //高さ方向
            int reHeightPx = owner.heightModify;

            owner.align.width = (short)reWidthPx;
            // In align mode the font keeps its height, width and interval; only the text box width
            // changes.
            if (!resizeAlignWidth)
            {
                owner.myFont.height = (short)reHeightPx;
                owner.myFont.width = (short)reWidthChg;
                owner.myFont.interval = (sbyte)reinterval;
            }
            //★サイズを求めて後片付け
            owner.SetModified(false);
            resizeAlignWidth = false;
            MakeSize(et);
            owner.width = owner.align.width;
            Make(et);
        }

        /// <summary>
        /// 帳票描画 描画倍率
        /// </summary>
        /// <param name="g">描画オブジェクト</param>
        /// <param name="scalePercent">描画倍率</param>
        /// <param name="et">固有文字変換</param>
        public override void Paint(Graphics g, float scalePercent, EncodeTransfer et)
        {
            //●================================================
            if (owner.itemBmp == null || owner.itemBmp.IsZero())
            {
                // A missing or empty bitmap is rebuilt before drawing.
                Make(et);
            }
            //●================================================


            if ((owner.itemBmp != null) && (!owner.itemBmp.IsZero()))
            {
                if (owner.item.printProperty.isTransparent)
                {
                    owner.itemBmp.MakeTransparentWhite();
                }
                Bitmap orgBm = owner.itemBmp.bmp;
                float showX = owner.item.x;
                float showY = owner.item.y;

                // The stored bitmap is not rotated; a clone is rotated, drawn and disposed.
                Bitmap bm = (Bitmap)orgBm.Clone();

                switch (owner.item.printProperty.rotate)
                {
                    case ItemRotate.Rotate0:
                        //--NOP---
                        break;
                    case ItemRotate.Rotate90:
                        bm.RotateFlip(RotateFlipType.Rotate270FlipNone);
                        //交換 回転後の大きさで補正する
                        showY -= bm.Height;
                        break;
                    case ItemRotate.Rotate180:
                        bm.RotateFlip(RotateFlipType.Rotate180FlipNone);
                        //交換
                        showY -= bm.Height;
                        showX -= bm.Width;
                        //交換終わり
                        break;
                    case ItemRotate.Rotate270:
                        bm.RotateFlip(RotateFlipType.Rotate90FlipNone);
                        //交換 回転後の大きさで補正する
                        showX -= bm.Width;
                        break;
                }

                ItemPrintOutEnum allowPrint = owner.GetPrintOutEnum();
                // The bitmap is prepared for every item, but it is drawn only when the print
                // setting is PrintOut or FormulaPrintOut; position and size scale by scalePercent.
                if ((allowPrint == ItemPrintOutEnum.PrintOut) || (allowPrint == ItemPrintOutEnum.FormulaPrintOut))
                {
                    g.DrawImage(bm,
                                        new RectangleF(showX * scalePercent / 100, showY * scalePercent / 100,
                                                       bm.Width * scalePercent / 100, bm.Height * scalePercent / 100),
                                        new RectangleF(0, 0, bm.Width, bm.Height), GraphicsUnit.Pixel);
                }

                bm.Dispose();
                //--------------
            }
        }

        /// <summary>
        /// 値札出力・企画用番号破棄
        /// </summary>
        public override void Dispose()
        {
            // Only sets the flag; a second call returns at once.
            if (isDisposed) return;
            isDisposed = true;
        }

        /// <summary>
        /// 文字列化
        /// </summary>
        /// <returns>値札出力・企画用番号情報の文字列</returns>
        public override string ToString()
        {
            return base.ToString();
        }
        #endregion
    }
}

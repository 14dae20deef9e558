/*
 * Renders the price tag's output barcode by driving an inner BarcodeItem on behalf of the owning
 * DiscountItem. Init writes Code128 defaults into outBarcode. SetMakeBarcodeOption then copies
 * those settings onto the inner barcode at the start of CheckData, Make, MakeSize and MakeSizeEx,
 * so the inner item matches the current settings each time. Make renders the bitmap and passes it
 * and its size to the owner. Resize steps the module width and bar height toward a dragged size,
 * anchored by xd/yd, which EndResize clears. Paint makes the bitmap if none exists, then draws a
 * rotated, scaled copy.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using static neoXPartner.neoXDiscountItem;

namespace neoXPartner
{
    /// <summary>
    /// 値札出力 値札出力バーコード部クラス
    /// </summary>
    public class DiscountOutBarcode : DiscountItemBase
    {
        #region 外部から参照
        /// <summary>
        /// 親オブジェクト(DiscountItemの参照)
        /// </summary>
        public DiscountItem owner = null;

        /// <summary>
        /// 値札出力バーコード部情報
        /// </summary>
        public DiscBarcode outBarcode = new DiscBarcode();

        /// <summary>
        /// Inner generator that does the actual encoding and measuring; its type, sizes and input
        /// are overwritten by SetMakeBarcodeOption before each use.
        /// </summary>
        private BarcodeItem barcode = new BarcodeItem();

        /// <summary>
        /// 継承１データ長
        /// </summary>
        public int inherit1Datalen = 0;

        /// <summary>
        /// 継承２データ長
        /// </summary>
        public int inherit2Datalen = 0;
        #endregion

        #region PRIVATE
        /// <summary>
        /// -100000 marks the anchor as not yet captured; Resize tests for values below -99999,
        /// fills yd/xd once per drag with the item's fixed edge, and EndResize puts the marker
        /// back.
        /// </summary>
        private int yd = -100000;
        private int xd = -100000;

        /// <summary>
        /// オブジェクト削除済みか(重複コール防止)
        /// </summary>
        private bool isDisposed = false;
        #endregion

        #region 固有関数

        /// <summary>
        /// 有効な配置文字の長さを得る
        /// </summary>
        /// <returns>(int)指定長</returns>
        public int GetTermDataLen()
        {
            int ret = 0;//文字長

            // Returns the owner chain's termFormat length as soon as any child slot equals "Z007",
            // otherwise 0; empty slots never match.
            foreach (string str in outBarcode.children)
            {
                if (str == "Z007")
                {
                    return owner.owner.owner.discount.termFormat.Length;
                }
            }

            return ret;
        }

        /// <summary>
        /// 有効な配置文字のテレ数フラグの長さを得る
        /// </summary>
        /// <returns>(int)指定長</returns>
        public int GetTermFlagDataLen()
        {
            int ret = 0;//文字長

            foreach (string str in outBarcode.children)
            {
                // Any "Z008" slot makes the flag take one character; without one the length is 0.
                if (str == "Z008")
                {
                    return 1;
                }
            }

            return ret;
        }

        /// <summary>
        /// 有効な継承１文字の長さを得る
        /// </summary>
        /// <returns>(int)指定長</returns>
        public int GetInherit1DataLen()
        {
            int ret = 0;//文字長

            foreach (string str in outBarcode.children)
            {
                // Only the presence of a "Z009" slot matters here; the first one found yields
                // inherit1Datalen.
                if (str == "Z009")
                {
                    return inherit1Datalen;
                }
            }

            return ret;
        }

        /// <summary>
        /// 有効な継承２文字の長さを得る
        /// </summary>
        /// <returns>(int)指定長</returns>
        public int GetInherit2DataLen()
        {
            int ret = 0;//文字長
            bool wFlg = false;

            // The second "Z009" slot is the one that stands for inheritance 2; e.g. children
            // {"Z009", "", "Z009"} returns inherit2Datalen, while a single "Z009" returns 0.
            foreach (string str in outBarcode.children)
            {
                if (str == "Z009")
                {   //バーコードの子供が値札継承文字だったら・・・

                    if (wFlg == false)
                    {   //まだ、継承１のみ 
                        //今度は、継承２の継承文字が来るはずだから、何もしない
                        wFlg = true;
                    }
                    else
                    {   //今度は、継承２の継承文字だったので、変数を抜けて、結果を返す。
                        return inherit2Datalen;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// 値札出力バーコードのHRIを作る
        /// </summary>
        /// <param name="hri">(string)HRIデータ長</param>
        /// <param name="et">固有文字変換</param>
        /// <returns>HRIのデータ</returns>
        public string GetHriData(string hri, EncodeTransfer et)
        {
            // The HRI text is returned as given; no check digit or character conversion is
            // applied.
            string ret = hri;

            return ret;
        }
        #endregion
        #region virtual Functions
        /// <summary>
        /// 値札出力バーコード部初期化
        /// </summary>
        public override void Init()
        {
            //初期化
            owner.width *= 2;

            // These are the values SetMakeBarcodeOption later copies to the inner barcode; with
            // Code128 the inner type stays CODE128 until barType becomes Jan2First or Jan2Second.
            outBarcode.barType = DiscountBarcodeType.Code128;
            outBarcode.moduleWidth = 3;
            outBarcode.barHeight = 1;
            outBarcode.isSpaceReserve = true;
            outBarcode.isAddCd = true;
            outBarcode.hriLoc = HriLocation.Bottom;
            outBarcode.hriAlign = HorAlign.Equal;
            owner.myFont = new neoXItemFont();
            // Init fills all 32 slots with empty strings, so the Get*DataLen scans compare real
            // strings rather than nulls.
            outBarcode.children = new string[32];
            for (int i = 0; i < outBarcode.children.Length; i++)
            {
                outBarcode.children[i] = "";
            }

            owner.item.dataLen = 0;
            // Code128 output copies this printLen to the inner barcode, while the EAN13 path fixes
            // it at 13.
            owner.item.printLen = 15;//初期化！！
            owner.item.caption = PartnerRes.DiscountOutBarcodeItem;
            // The inner barcode is given the same parent as the owner item.
            barcode.owner = owner.owner;
            barcode.item.barType = BarcodeType.CODE128;
            // Used as substitute data when MakeSizeEx gets empty input and when Resize finds the
            // input invalid.
            owner.defaultText = "CODE128";

        }

        /// <summary>
        /// 値札出力バーコード部チェック
        /// </summary>
        /// <param name="data">データ</param>
        /// <param name="ret">エラーメッセージ</param>
        /// <param name="et">固有文字変換</param>
        /// <returns>True = 正常 / False = 異常</returns>
        public override bool CheckData(string data, out string ret, EncodeTransfer et)
        {
            // Options must be applied first so the inner barcode validates against the current
            // type: EAN13 for the Jan2 types, CODE128 otherwise.
            SetMakeBarcodeOption(et);
            return barcode.CheckData(data, out ret, et);
        }
        /// <summary>
        /// 値札出力バーコード部 MAKE
        /// </summary>
        /// <param name="et">固有文字変換</param>
        public override void Make(EncodeTransfer et)
        {
            // The old bitmap is released before a new one is made, so the owner never holds two.
            if (owner.itemBmp != null)
            {
                owner.itemBmp.Dispose();
                owner.itemBmp = null;
            }

            //バーコードプロパティにデータをセット、BMP作成)
            SetMakeBarcodeOption(et);

            //PC検査用にデータをセット
            string str = GetDiscountCd(owner.inputData);
            // For the Jan2 types the digit appended by GetDiscountCd is dropped and the raw input
            // is used, because the EAN13 branch below has the inner barcode build its own data
            // through GetHriData.
            if (outBarcode.barType == DiscountBarcodeType.Jan2First
                || outBarcode.barType == DiscountBarcodeType.Jan2Second)
            {
                str = owner.inputData;
            }

            // This replaces the input SetMakeBarcodeOption set, so Code128 output encodes the data
            // with its appended check digit.
            barcode.inputData = str;

            //EAN13の為にチェックデータを付ける
            if (barcode.item.barType == BarcodeType.EAN13)
            {
                barcode.inputData = barcode.GetHriData(str, et);
            }

            barcode.Make(et);

            //ビットマップ取得
            Bitmap bm;
            bm = barcode.itemBmp.bmp;

            // If the inner barcode produced no bitmap, the owner keeps its previous width and
            // height.
            if (bm != null)
            {
                owner.width = bm.Width;
                owner.height = bm.Height;
            }
            
            // The owner receives a wrapper even when bm is null; Paint treats a null or zero
            // bitmap as a reason to call Make again.
            owner.itemBmp = new PartnerItemBitmap(bm);
        }


        /// <summary>
        /// 値札の値段指定バーコードの検査デジットをデータの末尾に付ける
        /// </summary>
        /// <param name="Text">データ</param>
        /// <returns>検査デジットを付けた文字列を返す。</returns>
        public string GetDiscountCd(string Text)
        {
            // Mod-10 check digit: digits at odd positions from the right (last, third from last,
            // ...) are summed and tripled, then the other digits are added. E.g. "12345":
            // (5+3+1)*3 = 27, plus 4+2 = 33, 33 % 10 = 3, digit 10-3 = 7, result "123457".
            // Characters are not validated; each counts as its code minus 0x30.
            int len = Text.Length; //データ長
            int result = 0;

            // Empty input gives an empty string, not a lone check digit.
            if (len <= 0)
            {
                return "";
            }

            //値札の値段指定バーコードの検査デジット
            for (int i = len - 1; i >= 0; i -= 2)
            {
                result += System.Convert.ToInt32(Text[i] - 0x30);
            }
            result *= 3;
            for (int i = len - 2; i >= 0; i -= 2)
            {
                result += System.Convert.ToInt32(Text[i] - 0x30);
            }
            // A remainder of 0 must give "0", since 10 - 0 would append "10".
            if (result % 10 == 0)
            {
                return Text + "0";
            }
            else
            {
                int pc = 10 - result % 10;
                return Text + pc.ToString();
            }
        }

        /// <summary>
        /// メイク、サイズ計測情報セット
        /// </summary>
        /// <param name="et">固有文字変換</param>
        private void SetMakeBarcodeOption(EncodeTransfer et)
        {
            // The type is reset on every call, so leaving a Jan2 type brings Code128 back.
            barcode.item.barType = BarcodeType.CODE128;

            //データオプション情報
            if (outBarcode.barType == DiscountBarcodeType.Jan2First
                || outBarcode.barType == DiscountBarcodeType.Jan2Second)
            {
                // EAN13 ignores dataLen and prints exactly 13 characters.
                barcode.item.barType = BarcodeType.EAN13;
                barcode.item.dataLen = 0;
                barcode.item.printLen = 13;
            }

            barcode.item.barcode.moduleWidth = outBarcode.moduleWidth;
            barcode.item.barcode.height = outBarcode.barHeight;
            barcode.item.barcode.isSpaceReserve = outBarcode.isSpaceReserve;
            // Code128 uses CDWay.Check; EAN13 switches to CDWay.Add and feeds the inner barcode
            // the output of GetHriData.
            barcode.item.barcode.cd = CDWay.Check;
            barcode.inputData = owner.inputData;
            if (barcode.item.barType == BarcodeType.EAN13)
            {
                barcode.item.barcode.cd = CDWay.Add;
                barcode.inputData = barcode.GetHriData(owner.inputData, et);
            }

            barcode.item.barcode.hriLoc = outBarcode.hriLoc;
            // Attribute placement is not rendered by the inner barcode, so it is told to draw no
            // HRI.
            if (outBarcode.hriLoc == HriLocation.Attribute)
            {
                barcode.item.barcode.hriLoc = HriLocation.None;
            }
            barcode.item.barcode.hriAlign = outBarcode.hriAlign;

            // The inner barcode gets the owner's font through Copy on each call, so font changes
            // made by Resize take effect on the next make or measure.
            barcode.item.myFont = owner.myFont.Copy();
            if (barcode.item.barType != BarcodeType.EAN13)
            {
                barcode.item.printLen = owner.item.printLen;
            }
        }
        /// <summary>
        /// 値札出力バーコード部サイズ計測
        /// </summary>
        /// <param name="et">固有文字変換</param>
        public override void MakeSize(EncodeTransfer et)
        {
            // Measures with owner.inputData as set by SetMakeBarcodeOption; the owner's size then
            // follows the inner barcode's measurement.
            SetMakeBarcodeOption(et);
            barcode.MakeSize(et);

            owner.width = barcode.width;
            owner.height = barcode.height;
        }

        /// <summary>
        /// Measures with explicit data instead of owner.inputData; null or empty data falls back to
        /// defaultText ("CODE128" after Init). Resize uses this inside its step loops.
        /// </summary>
        public void MakeSizeEx(string data, EncodeTransfer et)
        {
            if (data == null || data == "")
            {
                data = owner.defaultText;
            }
            SetMakeBarcodeOption(et);
            barcode.MakeSizeEx(data, et);

            owner.width = barcode.width;
            owner.height = barcode.height;

        }

        /// <summary>
        /// 値札出力バーコード部リサイズ
        /// </summary>
        /// <param name="xResize">配置位置X座標</param>
        /// <param name="yResize">配置位置Y座標</param>
        /// <param name="resizeTo">移動先</param>
        /// <param name="et">固有文字変換</param>
        public override void Resize(int xResize, int yResize, ref int resizeTo, EncodeTransfer et)
        {
            //-------------------------------------------------------------------
            //１）バーコードの大きさを取得(この時点では、正しくない可能性がある)
            string data = owner.inputData;
            //データチェック
            string ret;
            // Invalid input cannot be measured, so the remaining sizing steps use defaultText.
            if (!CheckData(data, out ret, et))
            {
                data = owner.defaultText;
            }
            //-------------------------------------------------------------------
            //２）リサイズ後位置を判定

            //現在位置を求める
            int resTop, resLeft;
            // Takes the current shown position and records the pre-drag size in
            // wModifiedTmp/hModifiedTmp before any size is changed.
            owner.GetShowCoordinate(out resLeft, out resTop, owner.item.x, owner.item.y, owner.widthModify, owner.heightModify);

            //リサイズ前サイズをwModify/hModifyにセット
            owner.wModifiedTmp = owner.widthModify;
            owner.hModifiedTmp = owner.heightModify;

            //現在の幅と高さを求める
            int wid = owner.wModifiedTmp;
            int hid = owner.hModifiedTmp;
            // For 90 and 270 degrees the stored width and height are swapped, so wid/hid are the
            // on-screen width and height.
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

            // On the first call of a drag, records the edge that must stay fixed for this
            // rotation. For Rotate0 that is the bottom-right (resTop + height, resLeft + width);
            // for Rotate180 it is the top-left. The final switch positions the item from this
            // anchor.
            switch (owner.item.printProperty.rotate)
            {
                case ItemRotate.Rotate0:
                    if (yd < -99999)
                    {
                        yd = resTop + owner.height;
                    }
                    if (xd < -99999)
                    {
                        xd = resLeft + owner.width;
                    }
                    break;
                case ItemRotate.Rotate180:
                    if (yd < -99999)
                    {
                        yd = resTop;
                    }
                    if (xd < -99999)
                    {
                        xd = resLeft;
                    }
                    break;
                case ItemRotate.Rotate90:
                    if (yd < -99999)
                    {
                        yd = resTop;
                    }
                    if (xd < -99999)
                    {
                        xd = resLeft + owner.height;
                    }
                    break;
                case ItemRotate.Rotate270:
                    if (yd < -99999)
                    {
                        yd = resTop + owner.width;
                    }
                    if (xd < -99999)
                    {
                        xd = resLeft;
                    }
                    break;
            }

            //リサイズ^を判定して、現位置末尾を移動先にしてしまう。
            switch (resizeTo)
            {
                // Handles that move the left or top edge shrink the size by how far they moved and
                // shift resLeft/resTop; the others set the size from the fixed left/top to the
                // handle. E.g. case 6 with resLeft 100 and xResize 250 gives wid 150. Codes
                // outside 1–8 leave the size unchanged.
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

            //リサイズ後の大きさと現在の大きさを比べて、バーコードの大きさを変更する。
            int at = 0;
            int al = 0;
            int bt = 0;
            int bl = 0;
            int br = 0;
            int bb = 0;
            int degree = 0;
            // Maps the rotation to degrees so the axes can be swapped back below.
            switch (owner.item.printProperty.rotate)
            {
                case ItemRotate.Rotate0:
                    degree = 0;
                    break;
                case ItemRotate.Rotate180:
                    degree = 180;
                    break;
                case ItemRotate.Rotate270:
                    degree = 270;
                    break;
                case ItemRotate.Rotate90:
                    degree = 90;
                    break;
            }
            // Swapping back makes at the requested size along the bar's own width and al the size
            // along its own height, so they compare directly with widthModify and heightModify.
            switch (degree)
            {
                case 0:
                case 180:
                    at = wid;
                    al = hid;
                    break;
                case 90:
                case 270:
                    at = hid;
                    al = wid;
                    break;
            }
            // bt/bl are the pre-drag item-local width and height; br/bb are the last measured
            // bitmap size.
            bt = owner.widthModify;
            bl = owner.heightModify;
            br = owner.width;
            bb = owner.height;

            //縮小の場合
            if (at < bt)
            {
                if (br >= bt)
                {
                    while (barcode.item.barcode.moduleWidth > 2)
                    {
                        barcode.item.barcode.moduleWidth -= 1;
                        outBarcode.moduleWidth = barcode.item.barcode.moduleWidth;
                        MakeSizeEx(data, et);
                        int cw = owner.width;
                        if (cw < bt)
                        {
                            break;
                        }
                    }

                    // The font number follows the module width: 2 at module width 2 or less, 3
                    // above it. Other font numbers are left alone.
                    if (!(barcode.item.barcode.moduleWidth > 2))
                    {
                        if (owner.myFont.fontNo == 3)
                        {
                            owner.myFont.fontNo = 2;
                        }
                    }
                    if (barcode.item.barcode.moduleWidth > 2)
                    {
                        if (owner.myFont.fontNo == 2)
                        {
                            owner.myFont.fontNo = 3;
                        }
                    }
                    outBarcode.moduleWidth = barcode.item.barcode.moduleWidth;

                    Make(et);
                    // At module width 2 or less the method returns here, so height handling and
                    // repositioning are skipped.
                    if (barcode.item.barcode.moduleWidth <= 2)
                    {
                        return;
                    }
                }
            }
            //拡大の場合
            if (at > bt)
            {
                if (br <= bt)
                {
                    while (barcode.item.barcode.moduleWidth <= 30)
                    {
                        barcode.item.barcode.moduleWidth += 1;
                        outBarcode.moduleWidth = barcode.item.barcode.moduleWidth;
                        MakeSizeEx(data, et);

                        int dw = owner.width;
                        if (dw > bt)
                        {
                            break;
                        }

                    }
                    barcode.item.barcode.moduleWidth -= 1;
                    if (!(barcode.item.barcode.moduleWidth > 2))
                    {
                        if (owner.myFont.fontNo == 3)
                        {
                            owner.myFont.fontNo = 2;
                        }
                    }
                    if (barcode.item.barcode.moduleWidth > 2)
                    {
                        if (owner.myFont.fontNo == 2)
                        {
                            owner.myFont.fontNo = 3;
                        }
                    }

                    outBarcode.moduleWidth = barcode.item.barcode.moduleWidth;

                    MakeSize(et);
                    Make(et);
                }
            }



            //高さ縮小の場合
            if (al < bl)
            {
                // The bar height drops by the height difference; e.g. height 40, bl 60, al 50
                // gives 30. A result of 0 or less returns with nothing changed.
                if (bb >= bl)
                {
                    //バーの高さを縮小
                    if (barcode.item.barcode.height - (bl - al) > 0)
                    {
                        barcode.item.barcode.height -= (Int16)(bl - al);
                    }
                    else
                    {
                        return;
                    }

                    // Below 12 the height is clamped to 12 and the method returns without updating
                    // outBarcode.barHeight, remaking or repositioning.
                    if (barcode.item.barcode.height <= 12)
                    {
                        barcode.item.barcode.height = 12; //最低１２はつけようね！
                        return;
                    }

                    //サイズ計測と表示部分生成
                    outBarcode.barHeight = barcode.item.barcode.height;
                    MakeSizeEx(data, et);
                    Make(et);
                }
            }
            //高さ拡大の場合
            if (al > bl)
            {
                // The bar height grows by the height difference, with the same 12-pixel floor as
                // the shrink path.
                if (bb <= bl)
                {
                    barcode.item.barcode.height += (Int16)(al - bl);

                    if (barcode.item.barcode.height <= 12)
                    {
                        barcode.item.barcode.height = 12; //最低１２はつけようね！
                        return;
                    }

                    //サイズ計測と表示部分生成
                    outBarcode.barHeight = barcode.item.barcode.height;
                    MakeSizeEx(data, et);
                    MakeSize(et);
                    Make(et);
                }
            }

            // Stores the new size and, for handles that moved the anchored side, moves the item so
            // the opposite edge stays at xd/yd. E.g. Rotate0 handle 1 sets item.y = yd - height,
            // keeping the bottom edge fixed. Positions are cast to Int16.
            switch (owner.item.printProperty.rotate)
            {
                case ItemRotate.Rotate0:
                    owner.widthModify = wid;
                    owner.heightModify = hid;
                    if (((resizeTo == 8) || (resizeTo == 1))
                        || ((resizeTo == 4)))
                    {
                        owner.item.y = (Int16)(yd - owner.height);
                        owner.yModify = yResize;
                        owner.heightModify = yd - yResize;
                    }
                    if (((resizeTo == 5) || (resizeTo == 1))
                        || ((resizeTo == 3)))
                    {
                        owner.item.x = (Int16)(xd - owner.width);
                        owner.xModify = xResize;
                        owner.widthModify = xd - xResize;
                    }
                    break;
                case ItemRotate.Rotate180:
                    owner.widthModify = wid;
                    owner.heightModify = hid;
                    if (((resizeTo == 3) || (resizeTo == 7))
                        || ((resizeTo == 2)))
                    {
                        owner.item.y = (Int16)(yd + owner.height);
                        owner.yModify = yResize;
                        owner.heightModify = yResize - yd;
                    }
                    if (((resizeTo == 4) || (resizeTo == 6))
                        || ((resizeTo == 2)))
                    {
                        owner.item.x = (Int16)(xd + owner.width);
                        owner.xModify = xResize;
                        owner.widthModify = xResize - xd;
                    }
                    break;
                case ItemRotate.Rotate90:
                    owner.heightModify = wid;
                    owner.widthModify = hid;
                    if (((resizeTo == 3) || (resizeTo == 1))
                        || ((resizeTo == 5)))
                    {
                        owner.item.x = (Int16)(xd - owner.height);
                        owner.xModify = xResize;
                        owner.heightModify = xd - xResize;
                    }
                    if (((resizeTo == 3) || (resizeTo == 7))
                        || ((resizeTo == 2)))
                    {
                        owner.item.y = (Int16)(yd + owner.width);
                        owner.yModify = yResize;
                        owner.widthModify = yResize - yd;
                    }
                    break;
                case ItemRotate.Rotate270:
                    owner.heightModify = wid;
                    owner.widthModify = hid;
                    if (((resizeTo == 8) || (resizeTo == 1))
                        || ((resizeTo == 4)))
                    {
                        owner.item.y = (Int16)(yd - owner.width);
                        owner.yModify = yResize;
                        owner.widthModify = yd - yResize;
                    }
                    if (((resizeTo == 4) || (resizeTo == 6))
                        || ((resizeTo == 2)))
                    {
                        owner.item.x = (Int16)(xd + owner.height);
                        owner.xModify = xResize;
                        owner.heightModify = xResize - xd;
                    }
                    break;
            }
        }

        /// <summary>
        /// 値札出力バーコード部リサイズ後再計測
        /// </summary>
        /// <param name="et">固有文字変換</param>
        public override void EndResize(EncodeTransfer et)
        {
            // Clearing the anchors makes the next drag capture a fresh fixed edge.
            yd = -100000;
            xd = -100000;
            owner.SetModified(true);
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
                        // After rotation the drawing origin is moved up and/or left by the rotated
                        // bitmap's size, with the offset depending on the rotation.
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
                // setting is PrintOut or FormulaPrintOut.
                if ((allowPrint == ItemPrintOutEnum.PrintOut) || (allowPrint == ItemPrintOutEnum.FormulaPrintOut))
                {
                    // Position and size are scaled by percent; e.g. scalePercent 50 draws at half
                    // position and half size.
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
        /// 値札出力バーコード部破棄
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
        /// <returns>値札出力バーコード部情報の文字列</returns>
        public override string ToString()
        {
            return base.ToString();
        }
        #endregion
        #region PC検査
        /// <summary>
        /// PC検査
        /// </summary>
        /// <param name="data">データ</param>
        /// <param name="priceLength">値段長</param>
        /// <returns>PC検査結果</returns>
        public static string GetPc(string data, int priceLength)
        {
            // Returns one check character for a digit string, or null when priceLength is outside
            // 4–6. The table is chosen by price length, and each digit adds table[i*10 + digit],
            // one row of 10 per position. Data longer than the table's rows (4, 5 or 6) throws
            // IndexOutOfRangeException, and a non-digit character makes int.Parse throw.
            int work;
            string sPC = "0";
            int[] table;
            int[] rbl10 ={
                              0, 2, 4, 6, 8, 9, 1, 3, 5, 7,
                              0, 2, 4, 6, 8, 9, 1, 3, 5, 7,
                              0, 3, 6, 9, 2, 5, 8, 1, 4, 7,
                              0, 5, 9, 4, 8, 3, 7, 2, 6, 1,
                          };
            int[] rbl5 ={
                             0, 5, 1, 6, 2, 7, 3, 8, 4, 9,
                             0, 2, 4, 6, 8, 9, 1, 3, 5, 7,
                             0, 5, 9, 4, 8, 3, 7, 2, 6, 1,
                             0, 5, 1, 6, 2, 7, 3, 8, 4, 9,
                             0, 2, 4, 6, 8, 9, 1, 3, 5, 7,
                         };
            int[] rbl4 ={
                             0, 2, 4, 6, 8, 9, 1, 3, 5, 7,
                             0, 2, 4, 6, 8, 9, 1, 3, 5, 7,
                             0, 2, 4, 6, 8, 9, 1, 3, 5, 7,
                             0, 2, 4, 6, 8, 9, 1, 3, 5, 7,
                             0, 3, 6, 9, 2, 5, 8, 1, 4, 7,
                             0, 5, 9, 4, 8, 3, 7, 2, 6, 1,
                         };

            if ((priceLength < 4) || (priceLength > 6))
            {
                return null;
            }

            work = 0;

            if (priceLength == 4)
            {
                table = rbl10;
            }
            else if (priceLength == 5)
            {
                table = rbl5;
            }
            else
            {
                table = rbl4;
            }

            for (int i = 0; i < data.Length; i++)
            {
                work += table[(i * 10) + int.Parse(data[i].ToString())];
            }
            // For length 5 the sum is complemented mod 10, and the result is the index of that
            // value in row 2 of rbl5.
            if (priceLength == 5)
            {
                work %= 10;
                if (work != 0)
                {
                    work = 10 - work;
                }
                int i = 0;
                for (; i < 10; i++)
                {
                    if (work == rbl5[(2 * 10) + i])
                    {
                        break;
                    }
                }
                sPC = i.ToString();
            }
            else
            {
                // For lengths 4 and 6 the sum is tripled and taken mod 10; e.g. a sum of 17 gives
                // 51, so "1".
                work *= 3;
                work %= 10;
                sPC = work.ToString();
            }

            return sPC;
        }

        #endregion
    }
}

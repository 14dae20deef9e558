/*
 * SpecialItem is a layout item that draws a special field, currently only the tax type, as a
 * rendered text bitmap. Its font and alignment are read from and written to the item's tax
 * settings, and only while its type is Tax. Make renders the input text, or the default text, into
 * the cached itemBmp, and Paint rebuilds that cache when needed and draws a rotated, scaled copy.
 * Resize works out provisional geometry while a handle is dragged, and EndResize writes it into
 * the font and alignment and then re-renders. The undo methods wrap the base class data in a
 * length-prefixed buffer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Security.Cryptography;
using System.IO.Compression;

namespace neoXPartner
{
    /// <summary>
    /// 特殊項目クラス　消費
    /// </summary>
    public class SpecialItem: LayoutItemBase,IMyFont,IAlign
    {
        /// <summary>
        /// This is the cached rendering. Make, CopyTo and UndoRead dispose it and set it to null so
        /// that it is rebuilt from current data.
        /// </summary>
        public PartnerItemBitmap itemBmp;
        /// <summary>
        /// The constructors also assign this to itemBase, so the base class works on the same data
        /// object.
        /// </summary>
        public neoXSpecialItem item;

        #region IMyFont メンバ

        public neoXItemFont myFont
        {
            // For any type other than Tax this returns null, and the setter ignores the value.
            get
            {
                if (item.specialType == SpecialItemTypeEnum.Tax)
                {
                    return item.tax.myFont;
                }
                else return null;
            }
            set
            {
                if (item.specialType == SpecialItemTypeEnum.Tax)
                {
                    item.tax.myFont = value;
                }
            }
        }

        #endregion

        #region IAlign メンバ

        public neoXItemAlign align
        {
            // This works like myFont: it gives null for types other than Tax, and the setter is
            // ignored.
            get
            {
                if (item.specialType == SpecialItemTypeEnum.Tax)
                {
                    return item.tax.align;
                }
                else return null;
            }
            set
            {
                if (item.specialType == SpecialItemTypeEnum.Tax)
                {
                    item.tax.align = value;
                }
            }
        }

        #endregion

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public SpecialItem()
        {
            item = new neoXSpecialItem();
            // The default type is whatever neoXSpecialItem starts with; the 188 width below is
            // applied only if that is Tax.
            itemBase = item;
            defaultText = PartnerRes.ItemDefaultText_Tax;
            if (item.specialType == SpecialItemTypeEnum.Tax)
            {
                item.tax.align.width = 188;
                width = item.tax.align.width;
            }
        }
        /// <summary>
        /// 種別を指定するコンストラクタ。
        /// </summary>
        /// <param name="t"></param>
        public SpecialItem(SpecialItemTypeEnum t)
        {
            item = new neoXSpecialItem();
            itemBase = item;
            // The type is set before the check below so that a Tax item gets the initial 188
            // text-box width.
            item.specialType = t;
            defaultText = PartnerRes.ItemDefaultText_Tax;
            if (t == SpecialItemTypeEnum.Tax)
            {
                item.tax.align.width = 188;
                width = item.tax.align.width;
            }
        }

        public override void Make(EncodeTransfer et)
        {
            try
            {
                // The old bitmap is released first, so if rendering throws, itemBmp stays null and
                // Paint will try again.
                if (itemBmp != null)
                {
                    itemBmp.Dispose();
                    itemBmp = null;
                }
                string s = inputData;
                // Both null and empty input fall back to the default text.
                if (s == null || s == "")
                {
                    s = defaultText;
                }
                Bitmap b = null;
                switch (item.specialType)
                {
                    case SpecialItemTypeEnum.Tax:
                        printText = s;
                        // The text is rendered with the tax font, laid out in a box of align.width
                        // using the alignment mode.
                        b = DalvenexFontAndBarcodeAPI.MakeText(item.tax.myFont, s, et, item.tax.align.align, (int)item.tax.align.width);
                        break;
                }
                itemBmp = new PartnerItemBitmap(b);
               
                // When isNull is set, white is made transparent and the rendering is grayed.
                if (isNull)
                {
                    itemBmp.MakeTransparentWhite();
                    itemBmp.ConvertGray();
                }
                b.Dispose();
            }
            catch
            {
            }
        }

        /// <summary>
        /// The height is measured by rendering the single character "8" with the tax font, with a
        /// minimum of 16; the width comes from align.width.
        /// </summary>
        public override void MakeSize(EncodeTransfer et)
        {
            try
            {
                string s = item.caption;
                Bitmap b = DalvenexFontAndBarcodeAPI.MakeText(item.tax.myFont, "8", et);
                height = b.Height;
                if (height < 16)
                {
                    height = 16;
                }
                b.Dispose();
                width = item.tax.align.width;
            }
            catch {
            }
        }

        public override void Paint(Graphics g, float scalePercent, EncodeTransfer et)
        {
            // A missing or zero-sized bitmap triggers Make, so the first Paint after any reset
            // renders the item.
            if (itemBmp == null || itemBmp.IsZero())
            {
                Make(et);
            }
            if (itemBmp != null && itemBmp.IsZero() != true)
            {
                if (item.printProperty.isTransparent == true)
                {
                    this.itemBmp.MakeTransparentWhite();
                }
                float x = this.item.x;
                float y = this.item.y;
                float wTmp = itemBmp.bmp.Width;
                float hTmp = itemBmp.bmp.Height;
                // RotateFlip changes a bitmap in place, so the rotation is done on a copy to keep
                // the cached unrotated image.
                PartnerItemBitmap ib = this.itemBmp.Copy();
                switch (this.item.printProperty.rotate)
                {
                    case ItemRotate.Rotate0:
                        break;
                    // The anchor stays at item.x/item.y. Rotate90 moves the image up by its
                    // rotated height, Rotate180 moves it up and left, and Rotate270 moves it left.
                    case ItemRotate.Rotate90:
                        ib.bmp.RotateFlip(RotateFlipType.Rotate270FlipNone);
                        y -= ib.bmp.Height;
                        break;
                    case ItemRotate.Rotate180:
                        ib.bmp.RotateFlip(RotateFlipType.Rotate180FlipNone);
                        y -= ib.bmp.Height;
                        x -= ib.bmp.Width;
                        break;
                    case ItemRotate.Rotate270:
                        ib.bmp.RotateFlip(RotateFlipType.Rotate90FlipNone);
                        x -= ib.bmp.Width;
                        break;
                }

                ItemPrintOutEnum ipoe = GetPrintOutEnum();

                if (ipoe == ItemPrintOutEnum.PrintOut || ipoe == ItemPrintOutEnum.FormulaPrintOut)
                {
                    // Position and size are scaled by percent: at 150, an item at x=100 that is
                    // 188 wide is drawn at 150 and 282 wide.
                    g.DrawImage(ib.bmp, new RectangleF(x * scalePercent / 100, y * scalePercent / 100, ib.bmp.Width * scalePercent / 100, ib.bmp.Height * scalePercent / 100),
                        new RectangleF(0, 0, ib.bmp.Width, ib.bmp.Height), GraphicsUnit.Pixel);
                }
                ib.Dispose();
            }
            // The base Paint runs whether or not the bitmap was drawn.
            base.Paint(g, scalePercent, et);
        }

        /// <summary>
        /// 特殊項目なのでtrueを返す。
        /// </summary>
        /// <returns></returns>
        public override bool IsSpecialItem()
        {
            return true;
        }
        public override void Dispose()
        {
            // The vr flag makes repeated Dispose calls do nothing.
            if (vr == true) return;
            vr = true;

            if (itemBmp != null)
            {
                itemBmp.Dispose();
            }
        }
        public override LayoutItemBase Copy()
        {
            SpecialItem s = new SpecialItem();
            CopyTo(s);
            return s;
        }
        public void CopyTo(SpecialItem sp)
        {
            base.CopyTo(sp);
            // The copy gets its own item from item.Copy(), and itemBase is pointed at it so both
            // refer to the same object.
            sp.item = item.Copy();
            sp.itemBase = sp.item;
            // The copy keeps no bitmap and renders itself on its first Paint.
            if (sp.itemBmp != null)
            {
                sp.itemBmp.Dispose();
                sp.itemBmp = null;
            }
        }
        public override bool Equals(object obj)
        {
            // On top of base equality, this only requires obj to be a SpecialItem.
            if (!base.Equals(obj)) return false;
            SpecialItem si = obj as SpecialItem;
            if (si == null) return false;
            return true;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        public override void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {
            // The base data goes into a temporary buffer, and its length is written first.
            // UndoRead reads that length to take exactly this block, so the two must stay in the
            // same order.
            PartnerBuffer tmp = PartnerBuffer.MakeAPartnerBuffer();
            base.UndoWrite(tmp, et);
            write.WriteInt((int)tmp.Length);
            write.WritePartnerBuffer(tmp);
            tmp.Dispose();
        }
        public override void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            int size = read.ReadInt();
            PartnerBuffer tmp = PartnerBuffer.MakeAPartnerBuffer(read, size, false);
            base.UndoRead(tmp, et);
            // After restoring, the cached bitmap is dropped so the restored state is redrawn.
            if (itemBmp != null)
            {
                itemBmp.Dispose();
                itemBmp = null;
            }
            tmp.Dispose();
        }
        /// <summary>
        /// This is set during Resize when only the edge along the text direction is dragged:
        /// handles 5/6 when the item is unrotated or at 180, and handles 7/8 at 90/270. In that
        /// mode only the box width changes, not the font. EndResize clears it.
        /// </summary>
        public bool isResizeAlignWidth = false;
        /// <summary>
        /// This computes provisional geometry from the drag point for handles 1 to 8. Handles that
        /// move the left or top edge shift x or y and shrink the size by the same amount; the
        /// others set the size from the drag point minus the origin. At 90/270 the stored width and
        /// height are swapped first.
        /// </summary>
        public override void Resize(int xResize, int yResize, ref int resizeTo, EncodeTransfer et)
        {
            int x, y;
            GetShowCoordinate(out x, out y);
            int wMod = this.wModifiedTmp;
            int hMod = this.hModifiedTmp;
            switch (this.item.printProperty.rotate)
            {
                case ItemRotate.Rotate90:
                    hMod = wModifiedTmp;
                    wMod = hModifiedTmp;
                    break;
                case ItemRotate.Rotate270:
                    hMod = wModifiedTmp;
                    wMod = hModifiedTmp;
                    break;
            }
            switch (resizeTo)
            {
                case 1:
                    wMod -= (xResize - x);
                    hMod -= (yResize - y);
                    x = xResize;
                    y = yResize;
                    break;
                case 2:
                    wMod = xResize - x;
                    hMod = yResize - y;
                    break;
                case 3:
                    wMod -= (xResize - x);
                    x = xResize;
                    hMod = yResize - y;
                    break;
                case 4:
                    hMod -= (yResize - y);
                    y = yResize;
                    wMod = xResize - x;
                    break;
                //横長
                case 5:
                    wMod -= (xResize - x);
                    x = xResize;
                    break;
                case 6:
                    wMod = xResize - x;
                    break;
                case 8:
                    hMod -= (yResize - y);
                    y = yResize;
                    break;
                case 7:
                    hMod = yResize - y;
                    break;
            }
            // The scale is taken against the stored width. For example, with wModifiedTmp 200 and
            // wMod 300 the scale is 1.5, so a font width of 24 becomes 36.
            float scale = (float)wMod / (float)wModifiedTmp;
            var scaleTmp = wMod;

            switch (this.item.printProperty.rotate)
            {
                case ItemRotate.Rotate0:
                case ItemRotate.Rotate180:
                    if(resizeTo == 5 || resizeTo == 6)
                    {
                        this.isResizeAlignWidth = true;
                    }
                    break;
                case ItemRotate.Rotate90:
                case ItemRotate.Rotate270:
                    // When rotated, the on-screen height runs along the text, so hMod supplies the
                    // scale.
                    scale = (float)hMod / (float)wModifiedTmp;
                    scaleTmp = hMod;
                    if (resizeTo == 7 || resizeTo == 8)
                    {
                        this.isResizeAlignWidth = true;
                    }
                    break;
            }
            int wInt = Convert.ToInt32(scale * this.myFont.width);
            int hInt = (this.item.printProperty.rotate == ItemRotate.Rotate90 || this.item.printProperty.rotate == ItemRotate.Rotate270) ? wMod : hMod;
            int intervalInt = Convert.ToInt32(scale * this.myFont.interval);
            // A drag that would take the font width or height outside 16..900, or the interval
            // outside the signed-byte range −128..127, is ignored, and the previous provisional
            // values are kept.
            if (this.isResizeAlignWidth == false)
            {
                if (hInt < 16 || hInt > 900)
                {
                    return;
                }
                if (wInt < 16 || wInt > 900)
                {
                    return;
                }
                if (intervalInt < -128 || intervalInt > 127)
                {
                    return;
                }
            }
            else
            {
                // In width-only mode, only the new box length is checked, against
                // 16..text_TextBoxWidthMax.
                if (scaleTmp < 16 || scaleTmp > neoXConst.text_TextBoxWidthMax)
                {
                    return;
                }
            }
            int xReserved, yReserved;
            // The results are stored only as provisional xModify/yModify/widthModify/heightModify
            // values. At 90/270 width and height are swapped back to the unrotated item's terms.
            if ((int)this.item.printProperty.rotate == 0 || this.item.printProperty.rotate == ItemRotate.Rotate180)
            {
                SetShowCoordinate(x, y, out xReserved, out yReserved, wMod, hMod);
                xModify = xReserved;
                yModify = yReserved;
                widthModify = wMod;
                heightModify = hMod;
            }
            else//90,270
            {
                SetShowCoordinate(x, y, out xReserved, out yReserved, hMod, wMod);
                xModify = xReserved;
                yModify = yReserved;
                widthModify = hMod;
                heightModify = wMod;
            }
        }
        public override void EndResize(EncodeTransfer et)
        {
            int x, y;
            GetShowCoordinate(out x, out y);
            int wMod = this.wModifiedTmp;
            int hMod = this.hModifiedTmp;
            //回転時はひっくり返るので。
            switch (itemBase.printProperty.rotate)
            {
                case ItemRotate.Rotate90:
                    hMod = wModifiedTmp;
                    wMod = hModifiedTmp;
                    break;
                case ItemRotate.Rotate270:
                    hMod = wModifiedTmp;
                    wMod = hModifiedTmp;
                    break;
            }
            // The committed scale is the provisional width over the original, and align.width
            // always takes the new width.
            float scale = (float)this.widthModify / (float)this.wModifiedTmp;
            int scaleWidthInt = this.widthModify;
            int wInt = Convert.ToInt32(scale * this.myFont.width);
            int hInt = this.heightModify;
            int intervalInt = Convert.ToInt32(scale * this.myFont.interval);
            align.width = (short)scaleWidthInt;
            if (isResizeAlignWidth == false)
            {
                myFont.width = (short)wInt;
                myFont.interval = (sbyte)intervalInt;
                // The height is clamped to 16..900: for example 950 becomes 900 and 10 becomes 16.
                if (hInt >= 16 && hInt <= 900)
                {
                    myFont.height = (short)hInt;
                }
                else if (hInt > 900)
                {
                    myFont.height = 900;
                }
                else
                {
                    myFont.height = 16;
                }
            }
            // The order matters. The flag is cleared, MakeSize measures with the new font, width
            // is reset from align.width, and Make re-renders before the base class ends the
            // resize.
            SetModified(false);
            isResizeAlignWidth = false;
            MakeSize(et);
            this.width = this.align.width;
            Make(et);
            base.EndResize(et);
        }

        public override CreateFontType GetItemCreateFontType()
        {
            // Tax items ask for the Price font type, and everything else asks for Text.
            if (item.specialType == SpecialItemTypeEnum.Tax)
            {
                return CreateFontType.Price;
            }
            else return CreateFontType.Text;
        }

    }
}

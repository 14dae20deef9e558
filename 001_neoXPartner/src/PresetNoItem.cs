/*
 * Renders a preset number as a text bitmap inside a layout and lets the user resize it. The
 * constructor sets the font and print length, and derives a box width from that length. MakeSize
 * measures a placeholder string to set the height. Make turns the input or default text into the
 * cached itemBmp, which Paint rebuilds whenever it is empty, then rotates a copy and draws it
 * scaled. Resize stores a proposed geometry in the modify fields while dragging, and EndResize
 * writes it into the font and align width and rebuilds the bitmap. CopyTo, UndoRead and Dispose
 * each discard itemBmp.
 */
using System;
using System.Drawing;

namespace neoXPartner
{
    public class PresetNoItem : LayoutItemBase, IMyFont, IAlign
    {
        /// <summary>
        /// Cached rendering of the current text. When it is null or IsZero reports true, Paint
        /// calls Make to rebuild it.
        /// </summary>
        public PartnerItemBitmap itemBmp;
        public neoXPresetNoItem item;
        /// <summary>
        /// Set by Resize when a drag edge runs along the text direction. EndResize then changes
        /// only the align width, not the font size, and clears the flag again.
        /// </summary>
        public bool isResizeAlignWidth = false;
        public PresetNoItem()
            : base()
        {
            item = new neoXPresetNoItem();
            this.itemBase = item;
            this.item.dataLen = 0;
            this.item.printLen = 5;
            this.item.myFont.fontNo = 100;
            this.item.myFont.width = 30;
            this.item.myFont.height = 40;
            // The preset length is read from the fourth owner up, so each link is checked first.
            // If any link is missing, printLen stays at 5.
            if (owner != null)
            {
                if (owner.owner != null)
                {
                    if (owner.owner.owner != null)
                    {
                        if (owner.owner.owner.owner != null)
                        {
                            this.item.printLen = owner.owner.owner.owner.GetCurrentPresetNoLength();
                        }
                    }
                }
            }
            // Example with printLen 5: the divisor is 2.0, so the width is (24/2)*11.8 = 141.6,
            // which the cast truncates to 141. With printLen 7 the divisor is 1.5, giving 16*11.8
            // = 188.8, so 188.
            float _tumeCount = 2.0f;
            if (this.item.printLen > 6) _tumeCount = 1.5f; 
            this.item.align.width = (short)((24.0f / _tumeCount) * 11.8f);// 24（つめ）→11.8(mm）
            this.width = item.align.width;

        }
        public neoXItemAlign align
        {
            get { return item.align; }
            set { item.align = value; }
        }
        public neoXItemFont myFont
        {
            get { return item.myFont; }
            set { item.myFont = value; }
        }
        public override void Make(EncodeTransfer et)
        {
            try
            {
                if (this.itemBmp != null)
                {
                    this.itemBmp.Dispose();
                    this.itemBmp = null;
                }
                String _str = inputData;
                // Empty input falls back to defaultText, which MakeSize fills with a run of '6'
                // characters.
                if (_str == null || _str == "") _str = this.defaultText;
                System.Drawing.Bitmap _bmp;
                // Zero padding only lengthens the text and never cuts it. With printLen 5, "42"
                // becomes "00042", while "1234567" is left as it is.
                if (item.isFullZero)
                {
                    if (_str.Length < item.printLen)
                    {
                        int _miss = item.printLen - _str.Length;
                        for (int i = 0; i < _miss; i++)
                        {
                            _str = "0" + _str;
                        }
                    }
                }
                printText = _str;
                // The align mode and box width are passed in, so the text is placed within
                // item.align.width.
                _bmp = DalvenexFontAndBarcodeAPI.MakeText(myFont, _str, et, item.align.align, (int)item.align.width);
                if (_bmp != null)
                {
                    // The source bitmap is disposed right after it is wrapped. If anything throws,
                    // the catch leaves itemBmp null, so the next Paint tries again.
                    this.itemBmp = new PartnerItemBitmap(_bmp);
                    _bmp.Dispose();
                }
            }
            catch
            {
            }
        }
        public override void MakeSize(EncodeTransfer et)
        {
            try
            {
                // The height comes from a placeholder of printLen '6' characters, for example
                // "66666" for length 5. This call does not pass the align width, so only its
                // height is used. The width is taken from item.align.width, not from the measured
                // text.
                defaultText = "";
                for (int i = 0; i < item.printLen; i++)
                {
                    defaultText += "6";
                }
                System.Drawing.Bitmap _bmp;
                _bmp = DalvenexFontAndBarcodeAPI.MakeText(myFont, defaultText, et);
                height = _bmp.Height;
                // The height never goes below 16.
                if (height < 16)
                {
                    height = 16;
                }
                _bmp.Dispose();
                width = item.align.width;
            }
            catch
            {
            }
        }
        public override void Paint(System.Drawing.Graphics g, float scalePercent, EncodeTransfer et)
        {
            if (itemBmp == null || itemBmp.IsZero())
            {
                Make(et);
            }
            if (itemBmp != null && !itemBmp.IsZero())
            {
                if (item.printProperty.isTransparent)
                {
                    // Transparency is applied to the cached bitmap itself, before the copy is
                    // made.
                    itemBmp.MakeTransparentWhite();
                }
                float _posX = item.x;
                float _posY = item.y;
                float _actualWidth = itemBmp.bmp.Width;
                float _actualHeight = itemBmp.bmp.Height;
                // Rotation works on a copy, so the cached bitmap stays upright for later paints.
                PartnerItemBitmap _tmpItemBmp = this.itemBmp.Copy();
                // (x, y) is an anchor that the rotated image grows away from. A 141x40 bitmap
                // under Rotate90 becomes 40x141 and is drawn starting at y-141.
                switch (item.printProperty.rotate)
                {
                    case ItemRotate.Rotate0:
                        break;
                    case ItemRotate.Rotate90:
                        _tmpItemBmp.bmp.RotateFlip(System.Drawing.RotateFlipType.Rotate270FlipNone);
                        _posY -= _tmpItemBmp.bmp.Height;
                        break;
                    case ItemRotate.Rotate180:
                        _tmpItemBmp.bmp.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone);
                        _posY -= _tmpItemBmp.bmp.Height;
                        _posX -= _tmpItemBmp.bmp.Width;
                        break;
                    case ItemRotate.Rotate270:
                        _tmpItemBmp.bmp.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                        _posX -= _tmpItemBmp.bmp.Width;
                        break;
                }
                // Other print types skip drawing, but base.Paint still runs below.
                ItemPrintOutEnum _printType = GetPrintOutEnum();
                if (_printType == ItemPrintOutEnum.PrintOut || _printType == ItemPrintOutEnum.FormulaPrintOut)
                {
                    // A scalePercent of 100 draws 1:1. With 50, both the position and the size are
                    // halved.
                    g.DrawImage(_tmpItemBmp.bmp, new RectangleF(_posX * scalePercent / 100.0f, _posY * scalePercent / 100.0f, _tmpItemBmp.bmp.Width * scalePercent / 100.0f, _tmpItemBmp.bmp.Height * scalePercent / 100.0f), new RectangleF(0, 0, _tmpItemBmp.bmp.Width, _tmpItemBmp.bmp.Height), GraphicsUnit.Pixel);
                }
                _tmpItemBmp.Dispose();
            }

            base.Paint(g, scalePercent, et);
        }
        public override void Dispose()
        {
            // The vr flag makes a second Dispose call do nothing.
            if (vr)
                return;
            vr = true;

            if (itemBmp != null)
            {
                itemBmp.Dispose();
            }
        }
        public override LayoutItemBase Copy()
        {
            // The new instance first gets constructor defaults, which CopyTo then overwrites.
            PresetNoItem _pstNo = new PresetNoItem();
            CopyTo(_pstNo);
            return _pstNo;
        }
        public void CopyTo(PresetNoItem pstNo)
        {
            base.CopyTo(pstNo);
            // itemBase is repointed so the base class and this class share the copied item rather
            // than the new instance's default item.
            pstNo.item = item.Copy();
            pstNo.itemBase = pstNo.item;
            // The target's bitmap is dropped so that it is rebuilt from the copied settings on its
            // next Paint.
            if (pstNo.itemBmp != null)
            {
                pstNo.itemBmp.Dispose();
                pstNo.itemBmp = null;
            }
        }
        /// <summary>
        /// Beyond base.Equals, only the runtime type is checked.
        /// </summary>
        public override bool Equals(Object obj)
        {
            if (!base.Equals(obj))
            {
                return false;
            }
            PresetNoItem _otb = obj as PresetNoItem;
            if (_otb == null)
            {
                return false;
            }
            return (true);
        }
        public override int GetHashCode()
        {
            return (base.GetHashCode());
        }

        /// <summary>
        /// A length prefix is written first, then the base state as a block. UndoRead must read in
        /// the same order.
        /// </summary>
        public override void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer _tmp = PartnerBuffer.MakeAPartnerBuffer();
            base.UndoWrite(_tmp, et);
            write.WriteInt((int)_tmp.Length);
            write.WritePartnerBuffer(_tmp);
            _tmp.Dispose();
        }

        public override void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            int _lengthTmp = read.ReadInt();
            // The base state is read from a sub-buffer of exactly the prefixed length.
            PartnerBuffer _tmp = PartnerBuffer.MakeAPartnerBuffer(read, _lengthTmp, false);
            base.UndoRead(_tmp, et);
            // The cache is cleared so the repaint shows the restored state.
            if (itemBmp != null)
            {
                itemBmp.Dispose();
                itemBmp = null;
            }
            _tmp.Dispose();
        }

        /// <summary>
        /// Computes a proposed geometry during a drag and stores it only in the modify fields.
        /// EndResize commits it. For 90 and 270 degrees, the stored sizes are swapped so they match
        /// the displayed orientation.
        /// </summary>
        public override void Resize(int xResize, int yResize, ref int resizeTo, EncodeTransfer et)
        {
            int _x;
            int _y;
            GetShowCoordinate(out _x, out _y);
            int _wResize = wModifiedTmp;
            int _hResize = hModifiedTmp;
            switch (item.printProperty.rotate)
            {
                case ItemRotate.Rotate90:
                    _hResize = wModifiedTmp;
                    _wResize = hModifiedTmp;
                    break;
                case ItemRotate.Rotate270:
                    _hResize = wModifiedTmp;
                    _wResize = hModifiedTmp;
                    break;
            }
            // Handles 1, 3 and 5 move the x edge, and 1, 4 and 8 move the y edge. The other
            // handles set the size from the pointer. Example for handle 1: with x=100 and
            // xResize=90, the width grows by 10 and x becomes 90. Any unlisted code leaves the
            // size unchanged.
            switch (resizeTo)
            {
                case 1:
                    _wResize -= xResize - _x;
                    _hResize -= yResize - _y;
                    _x = xResize;
                    _y = yResize;
                    break;
                case 2:
                    _wResize = xResize - _x;
                    _hResize = yResize - _y;
                    break;
                case 3:
                    _wResize -= xResize - _x;
                    _x = xResize;
                    _hResize = yResize - _y;
                    break;
                case 4:
                    _hResize -= yResize - _y;
                    _y = yResize;
                    _wResize = xResize - _x;
                    break;
                case 5:
                    _wResize -= xResize - _x;
                    _x = xResize;
                    break;
                case 6:
                    _wResize = xResize - _x;
                    break;
                case 8:
                    _hResize -= yResize - _y;
                    _y = yResize;
                    break;
                case 7:
                    _hResize = yResize - _y;
                    break;
            }
            // The zoom is the new text-direction length over the original one. For example, 141 to
            // 282 gives 2.0, so a font width of 30 becomes 60.
            float _zoomPercent = (float)_wResize / (float)this.wModifiedTmp;
            int _resetResize = _wResize;
            switch (item.printProperty.rotate)
            {
                case ItemRotate.Rotate0:
                case ItemRotate.Rotate180:
                    if (resizeTo == 5 || resizeTo == 6)
                    {
                        isResizeAlignWidth = true;
                    }
                    break;
                // When rotated, the text runs along the screen height, so _hResize drives the
                // zoom, and handles 7 and 8 trigger the align-width mode.
                case ItemRotate.Rotate90:
                case ItemRotate.Rotate270:
                    _zoomPercent = (float)_hResize / (float)this.wModifiedTmp;
                    _resetResize = _hResize;
                    if (resizeTo == 7 || resizeTo == 8)
                    {
                        isResizeAlignWidth = true;
                    }
                    break;
            }
            int _wText = Convert.ToInt32(_zoomPercent * myFont.width);
            // The dimension across the text becomes the new font height.
            int _hText = (item.printProperty.rotate == ItemRotate.Rotate90 || item.printProperty.rotate == ItemRotate.Rotate270) ? _wResize : _hResize;
            int _tInterval = Convert.ToInt32(_zoomPercent * myFont.interval);
            // An out-of-range result returns without touching the modify fields, so the last valid
            // proposal stays in place. Font width and height must be between 16 and 900, and the
            // interval must fit in an sbyte.
            if (!isResizeAlignWidth)
            {
                if (_hText < 16 || _hText > 900)
                {
                    return;
                }
                if (_wText < 16 || _wText > 900)
                {
                    return;
                }
                if (_tInterval < sbyte.MinValue || _tInterval > sbyte.MaxValue)
                {
                    return;
                }
            }
            else
            {
                // In align-width mode, only the new box width is limited, to between 16 and
                // neoXConst.text_TextBoxWidthMax.
                if (_resetResize < 16 || _resetResize > neoXConst.text_TextBoxWidthMax)
                {
                    return;
                }
            }
            int _resetX, _resetY;
            if (((int)item.printProperty.rotate == (int)ItemRotate.Rotate0) || item.printProperty.rotate == ItemRotate.Rotate180)
            {
                SetShowCoordinate(_x, _y, out _resetX, out _resetY, _wResize, _hResize);
                this.xModify = _resetX;
                this.yModify = _resetY;
                this.widthModify = _wResize;
                this.heightModify = _hResize;
            }
            else
            {
                // For rotated items, the sizes are swapped back before they are stored.
                SetShowCoordinate(_x, _y, out _resetX, out _resetY, _hResize, _wResize);
                this.xModify = _resetX;
                this.yModify = _resetY;
                this.widthModify = _hResize;
                this.heightModify = _wResize;
            }
        }
        public override void EndResize(EncodeTransfer et)
        {
            int _x;
            int _y;
            GetShowCoordinate(out _x, out _y);
            int _wResize = wModifiedTmp;
            int _hResize = hModifiedTmp;
            switch (itemBase.printProperty.rotate)
            {
                case ItemRotate.Rotate90:
                    _hResize = wModifiedTmp;
                    _wResize = hModifiedTmp;
                    break;
                case ItemRotate.Rotate270:
                    _hResize = wModifiedTmp;
                    _wResize = hModifiedTmp;
                    break;
            }
            // The zoom is recomputed from the committed widthModify against the size before the
            // drag.
            float _zoomPercent = (float)widthModify / (float)this.wModifiedTmp;
            int _resetW = widthModify;
            int _resetWText = Convert.ToInt32(_zoomPercent * myFont.width);
            int _resetH= heightModify;
            int _resetInterval = Convert.ToInt32(_zoomPercent * myFont.interval);
            // The align width is always updated. The font changes only when the drag was not in
            // align-width mode, and its height is clamped to between 16 and 900.
            align.width = (short)_resetW;
            if (!isResizeAlignWidth)
            {
                myFont.width = (short)_resetWText;
                myFont.interval = (sbyte)_resetInterval;
                if (_resetH < 16)
                {
                    myFont.height = 16;
                }
                else if (_resetH > 900)
                {
                    myFont.height = 900;
                }
                else
                {
                    myFont.height = (short)_resetH;
                }
            }
            // The order matters here. MakeSize refreshes defaultText and the height, the width is
            // reset from the new align width, and then Make rebuilds the bitmap with the new font.
            SetModified(false);
            isResizeAlignWidth = false;
            MakeSize(et);
            width = item.align.width;
            Make(et);
            base.EndResize(et);
        }
        /// <summary>
        /// Returns the pixel width of data after the same zero padding that Make applies. It
        /// returns 0 for null or empty data and for any exception raised while measuring, including
        /// one from the owner chain.
        /// </summary>
        public int GetPrintSize(string data, EncodeTransfer et)
        {
            try
            {
                if (data == null || data == "")
                {
                    return (0);
                }
                int _width = 0;
                if (item.isFullZero)
                {
                    if (data.Length < item.printLen)
                    {
                        int _miss = item.printLen - data.Length;
                        for (int i = 0; i < _miss; i++)
                        {
                            data = "0" + data;
                        }
                    }
                }
                _width = DalvenexFontAndBarcodeAPI.GetTextSize(myFont, data, et, owner.owner.owner.owner.fontManager).Width;
                return (_width);
            }
            catch
            {
            }
            return (0);
        }
        /// <summary>
        /// Always reports CreateFontType.Price for this item.
        /// </summary>
        public override CreateFontType GetItemCreateFontType()
        {
            return CreateFontType.Price;
        }

    }
}

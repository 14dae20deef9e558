/*
 * Builds and measures a single text item of a layout. The item wraps a neoXTextItem in item, which
 * is also stored as itemBase so base-class code sees the same object, and its data is turned into
 * a bitmap through DalvenexFontAndBarcodeAPI. Paint calls Make on demand to build itemBmp and
 * draws a rotated copy of it. MakeSize, MakeSingleLineHeight and MakeHRISize size the item's box
 * from measured text. Resize tracks a drag in the modified fields, and EndResize commits it to the
 * font, the align width or the text box, may recompute the data length from GetPrintCharCount, and
 * then calls MakeSize and Make. The measuring calls set static DalvenexFontAndBarcodeAPI flags
 * first and put them back afterwards, so they share that global state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace neoXPartner {
	/// <summary>
	/// 「文字項目」クラスです。
	/// </summary>
	public class TextItem : LayoutItemBase , IMyFont, IAlign, INumberRing {

		/// <summary>項目のビットマップ</summary>
		public PartnerItemBitmap itemBmp;

		/// <summary>neo10パートナー文字項目</summary>
		public neoXTextItem item;

		#region 文字項目プロパティ

		/// <summary>IMyFont.MyFont</summary>
		public neoXItemFont myFont {
			// These properties read and write straight through to item, so they follow whichever
			// neoXTextItem item holds; the constructor and CopyTo replace that object.
			get { return item.myFont; }
			set { item.myFont = value; }
		}

		/// <summary>IAlign.Align</summary>
		public neoXItemAlign align {
			get { return item.align; }
			set { item.align = value; }
		}
		
		/// <summary>INumberRing.NumberRing</summary>
		public neoXItemNumberRing numberRing {
			get { return item.numberRing; }
			set { item.numberRing = value; }
		}

		#endregion

		/// <summary>コンストラクタ</summary>
		public TextItem () {

			// item and itemBase must refer to the same object so that base-class code reading
			// itemBase sees this item's settings; CopyTo re-links the pair the same way.
			item = new neoXTextItem();
			itemBase = item;
			//デフォルトフォント設定
			myFont.fontNo = 1105;
			// The layout width starts equal to the align width; MakeSize later overwrites width
			// and height from the real text.
			item.align.width = 289;
            width = item.align.width;
			height = 36;
			item.dataSet = ItemDataSet.All;
		}

		/// <summary>文字項目の描画</summary>
		public override void Paint(Graphics g, float scalePercent, EncodeTransfer et) {

			// The image is built on demand. A missing or empty bitmap triggers Make, and the check
			// is repeated because Make can return before any image is rendered, for example when a
			// linked date item stops it.
			if (itemBmp == null || itemBmp.IsZero()) {

				this.Make(et);
			}

			if (itemBmp != null && !itemBmp.IsZero()) {

				// This is applied to the stored itemBmp, not to the copy below, so it stays in
				// effect for later paints.
				if (item.printProperty.isTransparent) {

					itemBmp.MakeTransparentWhite();
				}
				//LayoutView基準座標設定
				float x = item.x;
				float y = item.y;

				// Rotation works on a copy so that the stored, unrotated bitmap stays the base for
				// every paint; the copy is disposed after drawing.
				PartnerItemBitmap itemTurnBmp = itemBmp.Copy();

				//回転
				switch (item.printProperty.rotate) {
					// RotateFlip turns clockwise, so the 90 setting uses Rotate270. After the turn
					// the image must extend left or up from the item's anchor, so the origin is
					// pulled back by the rotated height or width. Example: a 100x30 image at
					// (50,200) rotated 90 becomes 30x100 and is drawn from (50,100).
					case ItemRotate.Rotate0:
						break;
					case ItemRotate.Rotate90:
						itemTurnBmp.bmp.RotateFlip(RotateFlipType.Rotate270FlipNone);
						y = y - itemTurnBmp.bmp.Height;
						break;
					case ItemRotate.Rotate180:
						itemTurnBmp.bmp.RotateFlip(RotateFlipType.Rotate180FlipNone);
						y = y - itemTurnBmp.bmp.Height;
						x = x - itemTurnBmp.bmp.Width;
						break;
					case ItemRotate.Rotate270:
						itemTurnBmp.bmp.RotateFlip(RotateFlipType.Rotate90FlipNone);
						x = x - itemTurnBmp.bmp.Width;
						break;
				}
                // The image is drawn only when isShowTaxText is set and the print-out state is
                // PrintOut or FormulaPrintOut. Position and size are scaled by scalePercent/100,
                // so at 150 an image 100 wide at x=40 is drawn 150 wide at x=60.
                if (isShowTaxText)
                {
                    ItemPrintOutEnum outEnum = GetPrintOutEnum();
                    if (outEnum == ItemPrintOutEnum.PrintOut || outEnum == ItemPrintOutEnum.FormulaPrintOut)
                    {
                        g.DrawImage(itemTurnBmp.bmp, new RectangleF(x * scalePercent / 100, y * scalePercent / 100,
                        itemTurnBmp.bmp.Width * scalePercent / 100, itemTurnBmp.bmp.Height * scalePercent / 100),
                        new RectangleF(0, 0, itemTurnBmp.bmp.Width, itemTurnBmp.bmp.Height), GraphicsUnit.Pixel);
                    }
                }
				itemTurnBmp.Dispose();
			}

			// base.Paint runs whether or not the image was drawn.
			base.Paint(g, scalePercent, et);
		}

		/// <summary>文字項目のビットマップ生成</summary>
		public override void Make(EncodeTransfer et) {
			// Each call rebuilds the image from scratch and releases the previous bitmap first, so
			// callers must not hold on to itemBmp.bmp across a Make.
			if (itemBmp != null) {
				itemBmp.Dispose();
				itemBmp = null;
			}
			itemBmp = new PartnerItemBitmap(null);

			// defaultText is filled before the data is chosen, so empty inputData falls back to
			// it.
			MakeDefaultText();

			int deltaY = 0;
			int deltaX = 0;
			bool d = this.item.highLightPrintId > 0;
			string data = inputData;
			if (data == null || data == "") data = defaultText;
			// A text item tied to a date item stops here when that item's IsPaintAdjust is false,
			// leaving the new itemBmp without a rendered image.
			if (item.linkDateId != "") {
				LayoutItemBase cItem = owner.items[item.linkDateId];
				if (cItem != null) {
					DateTimeItem setIsDeleteItem = cItem  as DateTimeItem;
					if (setIsDeleteItem != null) {
						if (!setIsDeleteItem.IsPaintAdjust()) {
							return;
						}
					}
				}
			}
			// Zero padding applies only to data whose length stays the same under ConvertToNarrow
			// and that contains no non-digit. Example: with printLen 6, "123" becomes "000123",
			// while "12a" is left unchanged.
			if (this.item.isZeroAlignWhenNumber) {
				if (et.GetLength(data) == et.GetLength(et.ConvertToNarrow(data))) {
					if (!System.Text.RegularExpressions.Regex.IsMatch(data, @"[^\d]+")) {
						int l = et.GetLength(data);
                        for (int i = 0; i < this.itemBase.printLen - l; i++)
                        {
                            data = "0" + data;
                        }
					}
				}				
			}
			// Wide conversion runs after padding, so the padded zeros become wide as well.
			if (this.item.isHalfToFull) {					
				data = et.ConvertToWide(data);
			}
			// deltaX and deltaY are still 0 here, so only the 12-pixel minimum can change the
			// size. Example: a box 8 wide becomes 12, and deltaX becomes (8-12)/2 = -2.
			int textBoxWidth = item.textBox.width;
			int textBoxHeight = item.textBox.height;
			textBoxWidth -= (deltaX * 2);
			textBoxHeight -= (deltaY * 2);
            if (textBoxWidth < 12)
            {
				textBoxWidth = 12;
				deltaX = (item.textBox.width - textBoxWidth) / 2;
			}
            if (textBoxHeight < 12)
            {
				textBoxHeight = 12;
				deltaY = (item.textBox.height - textBoxHeight) / 2;
			}

			// The clamped size is written back into item.textBox, so after a Make the stored box
			// is never below 12 on either side.
			this.item.textBox.width = (short)textBoxWidth;
			this.item.textBox.height = (short)textBoxHeight;
			if (item.isTextBox) {
				// Line breaks are reduced to a single CR before layout.
				data = data.Replace("\r\n", "\r");
				// The data is cut to printLen, or to printLen*2 when isHalfToFull is set. The cut
				// is skipped only when the owner chain exists, IsBeefLayout is true and the data
				// equals the caption.
				if (!(owner == null || owner.owner == null || owner.owner.IsBeefLayout()) || data != item.caption) {
					data = et.SubString(data, 0, this.item.isHalfToFull ? this.item.printLen * 2 : this.item.printLen);
				}
				this.item.textBox.horAlign = this.item.align.align;
                int nextX;
				// The API flags are static, so their current values are saved and restored after
				// rendering; UserDefine is set back to 0 instead of to its earlier value.
				bool useTextFontControl = DalvenexFontAndBarcodeAPI.IsUseTextFontControl;
				DalvenexFontAndBarcodeAPI.IsUseTextFontControl = this.item.isUseTextFontControl;
				bool useHighLight = DalvenexFontAndBarcodeAPI.IsFCAC;
				DalvenexFontAndBarcodeAPI.IsFCAC = d;
				DalvenexFontAndBarcodeAPI.UserDefine = this.item.userDefineValue;
				// Vertical text is laid out in a box with width and height swapped. The result is
				// redrawn into a new bitmap and turned 90 degrees clockwise.
				if (isVerText) {
					neoXItemTextBox textBox = new neoXItemTextBox();
					textBox.horAlign = item.textBox.horAlign;
					textBox.verAlign = item.textBox.verAlign;
					textBox.height = item.textBox.width;
					textBox.width = item.textBox.height;
					textBox.lineInterval = item.textBox.lineInterval;
                    Bitmap vertTxtBmp = DalvenexFontAndBarcodeAPI.MakeTextBox(myFont, data, textBox, et, out nextX, ref this.lines);
                    // A null result from the API becomes a 1x1 bitmap and printText is emptied, so
                    // later code always has an image and printText holds only text that was
                    // rendered.
                    if (vertTxtBmp == null)
                    {
						itemBmp.bmp = new Bitmap(1, 1);
                        this.printText = "";
					} else {
						Bitmap bmp = new Bitmap(vertTxtBmp.Width, vertTxtBmp.Height);
						Graphics g = Graphics.FromImage(bmp);
						g.DrawImage(vertTxtBmp, 0, 0);
						bmp.RotateFlip(RotateFlipType.Rotate90FlipNone);
						g.Dispose();
						vertTxtBmp.Dispose();
						vertTxtBmp = bmp;
						itemBmp.bmp = vertTxtBmp;
						this.printText = data;
					}
				} else {
					itemBmp.bmp = DalvenexFontAndBarcodeAPI.MakeTextBox(this.item.myFont, data, this.item.textBox, et, out nextX, ref this.lines);
					this.printText = data;
					if (itemBmp.bmp == null) {
						itemBmp.bmp = new Bitmap(1, 1);
				        this.printText = "";
					}
				}
				DalvenexFontAndBarcodeAPI.IsUseTextFontControl = useTextFontControl;
				DalvenexFontAndBarcodeAPI.IsFCAC = useHighLight;
				DalvenexFontAndBarcodeAPI.UserDefine = 0;
				// A non-zero delta redraws the image at offset (deltaX, deltaY) on a canvas that
				// differs by 2*delta on each axis. Example: a 12-wide render with deltaX -2 goes
				// onto an 8-wide canvas at x=-2.
				if (deltaY != 0 || deltaX != 0) {
					Bitmap bitmap2 = new Bitmap(itemBmp.bmp.Width + (deltaX * 2), itemBmp.bmp.Height + (deltaY * 2));
					Graphics graphics = Graphics.FromImage(bitmap2);
					graphics.DrawImage(itemBmp.bmp, deltaX, deltaY);
					itemBmp.Dispose();
					itemBmp = new PartnerItemBitmap(bitmap2);
					graphics.Dispose();
					bitmap2.Dispose();
				}
			}
			// Items flagged isNull are shown with transparent white and converted to grey.
			if (isNull) {
				itemBmp.MakeTransparentWhite();
				itemBmp.ConvertGray();
			}
		}

		/// <summary>
		/// 初期印字内容設定
		/// </summary>
		private void MakeDefaultText() {

			// Precedence: a FixPrt bit wins, then a data set exactly equal to Number, then an
			// Ascii bit; any other set keeps the previous defaultText. A Beef layout replaces all
			// of these with the caption.
			if ((item.dataSet & ItemDataSet.FixPrt) > 0) {
				defaultText = item.caption;
			} else if (item.dataSet == ItemDataSet.Number) {
				// When numbering is in use the default is printLen zeros, e.g. printLen 4 gives
				// "0000".
				if (item.numberRing.comNumberRingId > 0 || item.numberRing.type != NumberRingType.None) {
					defaultText = new string('0', item.printLen);
				} else {
					defaultText = PartnerRes.ItemDefaultText_number;
				}
			} else if ((item.dataSet & ItemDataSet.Ascii) > 0) {
				defaultText = PartnerRes.ItemDefaultText_ascii;
			}
			if (owner.owner.IsBeefLayout()) {
				defaultText = item.caption;
			}
		}

		/// <summary>
		/// アイテムサイズを設定します。
		/// </summary>
		/// <param name="et"></param>
		public override void MakeSize(EncodeTransfer et)
		{
			// Text box items take their size from the stored box. Other items render one line to
			// get the height, using the single character 文 when there is no data, and take the
			// width from align.width. The text box is then set to match.
			if ( item.isTextBox ) {
				width = item.textBox.width;
				height = item.textBox.height;
			} else {
				string data = string.IsNullOrEmpty(inputData) ? defaultText : inputData;
				if (string.IsNullOrEmpty(data)) {
					data = "文";
				}
				Bitmap bmp = DalvenexFontAndBarcodeAPI.MakeText(myFont, data, et ,false);
				height = bmp.Height;
				bmp.Dispose();

				width = align.width;
				item.textBox.width = (short)width;
				item.textBox.height = (short)height;
			}
		}

		/// <summary>
		/// オブジェクトの使用を終了し、参照先を開放します。
		/// </summary>
		public override void Dispose() {

			// vr makes a second Dispose a no-op. Setting t to null makes PaintCharCount return at
			// once afterwards.
			if (vr) return;
			vr = true;

			if (itemBmp != null) itemBmp.Dispose();
			if (t != null) {
				this.t.Dispose();
				this.t = null;
			}
		}

		/// <summary>
		/// このテープ項目をコピーします。
		/// </summary>
		/// <returns>コピーされたテープ項目</returns>
		public override LayoutItemBase Copy() {

			// The copy gets its own neoXTextItem through CopyTo, so later edits to either item do
			// not reach the other.
			TextItem o = new TextItem();
			CopyTo(o);
			return o;
		}

		/// <summary>
		/// テープ項目をコピーします。
		/// </summary>
		/// <param name="txt">対象テープ項目</param>
		public void CopyTo(TextItem txt) {

			// item is copied through item.Copy and itemBase is re-linked to the copy. The target's
			// bitmap is dropped so that its next Paint rebuilds it from the copied settings.
			base.CopyTo(txt);
			txt.item = this.item.Copy();
			txt.itemBase = txt.item;

			if (txt.itemBmp != null) {

				txt.itemBmp.Dispose();
				txt.itemBmp = null;
			}

			// lines is copied element by element, so the two lists stay independent.
			txt.lines.Clear();
			foreach (string s in this.lines) {
				txt.lines.Add(s);
			}
			txt.isVerText = this.isVerText;
			txt.isnumberFont = this.isnumberFont;
			txt.isShowTaxText = this.isShowTaxText;
			txt.isPriceFont = this.isPriceFont;
		}

		/// <summary>
		/// 指定された Object が現在の Object と等価であるかどうかを確認します。
		/// </summary>
		/// <param name="obj">Object</param>
		/// <returns>指定された Object が現在の Object と等価である場合は true、それ以外の場合は false</returns>
		public override bool Equals(object obj) {
			// Equality adds the four display flags to the base comparison. GetHashCode returns the
			// base value, which stays consistent because equal objects still match on the base
			// part.
			if (!base.Equals(obj)) return false;
			TextItem txt = (obj as TextItem);
			if (txt == null) return false;
			if (txt.isVerText != this.isVerText) return false;
			if (txt.isnumberFont != this.isnumberFont) return false;
			if (txt.isShowTaxText != this.isShowTaxText) return false;
			if (txt.isPriceFont != this.isPriceFont) return false;
			return true;
		}

		/// <summary>
		/// このオブジェクトは、特定の <see cref="System.Type"/> への突き合わせに使用されます。
		/// </summary>
		/// <returns>指定された <see cref="System.Type"/> のハッシュ コード。</returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// 元に戻すコマンドのデータをファイル書込
		/// </summary>
		/// <param name="write">書込バッファ</param>
		public override void UndoWrite(PartnerBuffer write, EncodeTransfer et) {

			// This item's data goes into a separate buffer that is written after its length, so
			// UndoRead can slice out exactly this block. The four bools must keep the same order
			// as in UndoRead.
			PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer();
			base.UndoWrite(buf, et);
			//独自情報追加
			buf.WriteBool(isVerText);
			buf.WriteBool(isnumberFont);
			buf.WriteBool(isShowTaxText);
			buf.WriteBool(isPriceFont);

			write.WriteInt((int)buf.Length);
			write.WritePartnerBuffer(buf);
			buf.Dispose();
		}

		/// <summary>
		/// 元へもどす、やり直しのデータを読み込む
		/// </summary>
		/// <param name="read">読込バッファ</param>
		public override void UndoRead(PartnerBuffer read, EncodeTransfer et) {
			
			// Reads the length prefix written by UndoWrite and parses only a sub-buffer of that
			// size.
			int size = read.ReadInt();
			PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(read, size, false);
			base.UndoRead(buf, et);
			//独自情報追加
			isVerText = buf.ReadBool();
			isnumberFont = buf.ReadBool();
			isShowTaxText = buf.ReadBool();
			isPriceFont = buf.ReadBool();

			//印字イメージのクリア
			if (itemBmp != null) {
				// The cached image is dropped so that the next Paint rebuilds it from the restored
				// state.
				itemBmp.Dispose();
				itemBmp = null;
			}
			buf.Dispose();
		}

		/// <summary>
		/// Does nothing without a control or tooltip, and swallows any exception from hiding.
		/// </summary>
		public void HideTip()
		{
			try
			{
				if (this.cc != null && this.t != null)
					this.t.Hide(this.cc);
			}
			catch { }
		}

        #region 入力データの文字数サイズ情報

        /// <summary>
        /// 入力データの文字数サイズ情報 描画
        /// </summary>
        /// <param name="g">描画先</param>
        public void PaintCharCount(Graphics g, float scalePercent, Control c, EncodeTransfer et)
		{
			// After Dispose, t is null and this returns at once. The control is kept in cc so that
			// HideTip and later calls can hide the tip on it.
			if (this.t == null) return;
            cc = c;
			if (this.isResizing || this.isShowCount) {

				// hasRelative is true when any item in the layout uses this one as its link parent
				// or as its first or next composite item.
				bool hasRelative = false;
				foreach (LayoutItemBase li in owner.items) {
					if (li.itemBase.link.parentItemKey == this.item.id || 
						li.itemBase.comProperty.firstItemKey == this.item.id ||
						li.itemBase.comProperty.nextItemKey == this.item.id) {

						hasRelative = true;
						break;
					}
				}
				// cnt is the estimated number of characters that fit, taken from the dragged size
				// while resizing. Free items on a free-barcode or free-size layout show printLen
				// instead.
				int cnt = GetPrintCharCount(et, isResizing);
				if (this.isFreeItem) {
					if (this.owner != null) {
						if (this.owner.header.isFreeBarcode || this.owner.header.isFreeSize) {
							cnt = this.item.printLen;	
						}
					}
				}

				// Input or Math data with no table, relations or numbering shows the count that
				// fits, formatted with cnt/2 and cnt. With a fixed data length the count is capped
				// at printLen and the message adds printLen/2 and printLen. Example: cnt 30 and
				// printLen 20 give 10, 20, 10, 20.
				if ((IsDataSource(DataSource.Input) || IsDataSource(DataSource.Math)) &&
					!IsDataSource(DataSource.Table) && !hasRelative && this.item.numberRing.type == NumberRingType.None) {
					string text = string.Format(PartnerRes.TextPrintCharCount, cnt / 2, cnt);
					if (this.isFixDataLength) {
						if (cnt > this.item.printLen) {
							cnt = this.item.printLen;
						}
						text = string.Format(PartnerRes.TextFixLenTooltip, cnt / 2, cnt, this.item.printLen / 2, this.item.printLen);
					}
					if (this.cc != null) {
                        this.t.Show(text, this.cc, rx + 15, ry + 5);
					}
					hide = false;
				} else if (IsDataSource(DataSource.Input)) {
					if (cnt > this.item.printLen) {
						cnt = this.item.printLen;
					}
					var text = String.Format(PartnerRes.TextFixLenTooltip, cnt / 2, cnt, this.item.printLen / 2, this.item.printLen);
					if (this.cc != null) {
                        this.t.Show(text, this.cc, rx + 15, ry + 5);
					}
					hide = false;
				}
				// This check is separate from the ones above, so an item that is also Link,
				// Composite, Fix or Table shows this message in place of the earlier one.
				if ((IsDataSource(DataSource.Link) || IsDataSource(DataSource.Composite) || IsDataSource(DataSource.Fix)) || IsDataSource(DataSource.Table)) {
					if (cnt > this.item.printLen) {
						cnt = this.item.printLen;
					}
                    var text = String.Format(PartnerRes.TextFixLenTooltip, cnt / 2, cnt, this.item.printLen / 2, this.item.printLen);
					if (this.cc != null) {
                        this.t.Show(text, this.cc, rx + 15, ry + 5);
					}
					hide = false;
				}
			}
			else {				
				// When the item is neither resizing nor showing counts, an active tip is hidden
				// and exceptions are ignored.
				if (this.t.Active && this.cc != null) {
					
					try {
						if (this.cc != null) {
							this.t.Hide(this.cc);
						}
					} catch { }
				}
			}
        }
        #endregion

        public bool IsFA4TextFontControl() {
			// True only when the layout chain exists, its data system is Teltavik, and the item
			// has text font control turned on.
			return this.owner != null && this.owner.owner != null && this.owner.owner.header.dataSystem == DataSystemEnum.Teltavik && item.isUseTextFontControl;
        }
		/// <summary>
		/// 幅情報の出力
		/// </summary>
		/// <returns>出力する桁数</returns>
		public int GetPrintCharCount(EncodeTransfer et, bool resize = false)
		{
			// Estimates how many half-width characters fit in the item, capped at 2000. The result
			// is also 2000 when the character pitch or line pitch is zero or negative, and 0 when
			// the font is not found.
			int ret = 0;
			TextItem oldItem = null;

			// As in Make, the deltas are 0, so only the 12-pixel minimum can change the box, and
			// that clamp is written back into item.textBox.
			int deltaY = 0;
			int deltaX = 0;
			int textBoxWidth = item.textBox.width;
			int textBoxHeight = item.textBox.height;
			textBoxWidth -= (deltaX * 2);
			textBoxHeight -= (deltaY * 2);
			if (textBoxWidth < 12) {
				textBoxWidth = 12;
				deltaX = (item.textBox.width - textBoxWidth) / 2;
			}
			if (textBoxHeight < 12) {
				textBoxHeight = 12;
				deltaY = (item.textBox.height - textBoxHeight) / 2;
			}

			item.textBox.width = (short)textBoxWidth;
			item.textBox.height = (short)textBoxHeight;
			neoXItemFont font = item.myFont;
			NeoFont fontData = null;
			foreach (NeoFont f in this.owner.owner.owner.owner.fontManager.fonts)
			{
				if (f.id == font.fontNo) {

					fontData = f;
					break;
				}
			}

			if (fontData == null) {
				if (oldItem != null) {

					oldItem.CopyTo(this);
				}
				return 0;
			}

			// During a resize, widthModify and heightModify are used when they are positive;
			// otherwise the committed width and height are used.
			int w = widthModify;
			if (widthModify <= 0 || !resize) w = width;//枠上のWidth
			int h = heightModify;
			if (heightModify <= 0 || !resize) h = height;

			int cw = 0;

			sbyte interval = item.myFont.interval;

			// Equal alignment spreads the characters itself, so character spacing is not counted.
			// Line spacing is likewise ignored for Equal and BothSides vertical alignment.
			if (!item.isTextBox) {
				if (item.align.align == HorAlign.Equal) {
					interval = 0;
				}
			} else {
				if (item.textBox.horAlign == HorAlign.Equal) {

					interval = 0;
				}
			}
			sbyte lineInterval = item.textBox.lineInterval;
			if (item.textBox.verAlign == VerAlign.Equal || item.textBox.verAlign == VerAlign.BothSides) {
				lineInterval = 0;
			}

			// Outline fonts give the width directly. Other fonts multiply it by the font's
			// fontWidth, e.g. width 2 on a font with fontWidth 12 gives 24.
			int fontWidth;
			if (fontData.isOutLine) {
				fontWidth = font.width;
			} else {
				fontWidth = font.width * fontData.fontWidth;
			}

			//事前にかえておく
			foreach (NeoFont f in this.owner.owner.owner.owner.fontManager.fonts)
			{
				if (f.id == item.myFont.fontNo) {
					if (f.isAsciiFont == null) {
						{
							neoXItemFont textFont = this.myFont.Copy();
							if (!f.isOutLine) {
								textFont.height = 1;
							}
							textFont.style = FontPartnerStyle.None;
							DalvenexFontAndBarcodeAPI.InitCheckFontData(owner.owner.owner.owner.fontManager, (uint)item.myFont.fontNo);
							Size timeHourSize = DalvenexFontAndBarcodeAPI.GetTextSize(textFont, PartnerRes.TimeHour, et, owner.owner.owner.owner.fontManager);
							DalvenexFontAndBarcodeAPI.EndCheckFontData();
							DalvenexFontAndBarcodeAPI.InitCheckFontData(owner.owner.owner.owner.fontManager, (uint)item.myFont.fontNo);
							Size ZeroSize = DalvenexFontAndBarcodeAPI.GetTextSize(textFont, "0", et, owner.owner.owner.owner.fontManager);
							DalvenexFontAndBarcodeAPI.EndCheckFontData();
							if (timeHourSize.Width > (fontWidth * 3 / 2f)) {
								f.isAsciiFont = true;
								this.isnumberFont = true;
							} else {
								f.isAsciiFont = false;
								this.isnumberFont = false;
							}
							if (ZeroSize.Width == timeHourSize.Width) {
								isPriceFont = true;
							} else {
								isPriceFont = false;
							}
						}
					}
					else {
						if (f.isAsciiFont.GetValueOrDefault()) {
							this.isnumberFont = true;
						} else {
							this.isnumberFont = false;
						}
					}
					break;
				}
			}

			// Each branch derives a per-character pitch ww. With negative spacing a number font's
			// width is doubled; otherwise a non-number font's width is halved. Bold adds 10%, and
			// italic removes 30% of the font height from the available width. The count is (w +
			// interval) / (ww + interval), because n characters need n widths but only n-1 gaps.
			// Example: outline width 24, not a number font, interval 2, w 289: ww is 12 and
			// (291)/(14) gives 20.
			if (item.isTextBox) {

				if (fontData.isOutLine) {
					//プロポーショナルフォントの検討
					int ww = fontWidth;
					if (interval < 0) {
						if (this.isnumberFont) {
							ww *= 2;
						}
					} else {
						if (!this.isnumberFont) {
							ww /= 2;
						}
					}
					if (FontIsStyle(font, FontPartnerStyle.Bold)) {
						ww += (int)(ww * 0.1);
					}
					if (FontIsStyle(font, FontPartnerStyle.Italic)) {
						//斜体　横＝高さの30%を差し引く
						w = w - (int)(font.height * 0.3);
					}

					if (ww + interval <= 0) {
						if (oldItem != null) {

							oldItem.CopyTo(this);
						}
						return 2000;
					}
					int aH = interval;
					cw = (int)((float)(w + aH) / (ww + interval));
					//プロポーショナルフオントの検討
					int hh = font.height;
					// Text boxes multiply the count by the number of lines that fit, found the
					// same way from the line height (plus 4 for underline) and the line spacing.
					// The line count is truncated first, so a box 36 high with 24-high lines holds
					// 1 line, and a box lower than one line gives 0.
					if (FontIsStyle(font, FontPartnerStyle.Underline)) {
						hh += 4;
					}
					if (hh + lineInterval <= 0) {
						return 2000;
					}
					int aV = lineInterval;
					cw *= (int)((float)(h + aV) / (hh + lineInterval));
				} else {
					//プロポーショナルフォントの検討
					int ww = fontWidth;
					// The same computation for non-outline fonts, with heights scaled by the
					// font's fontHeight.
					if (interval < 0) {
						if (this.isnumberFont) {
							ww *= 2;
						}
					} else {
						if (!this.isnumberFont) {
							ww /= 2;
						}
					}
					if (FontIsStyle(font, FontPartnerStyle.Bold)) {
						ww += (int)(ww * 0.1);
					}
					if (FontIsStyle(font, FontPartnerStyle.Italic)) {
						//斜体　横＝高さの30%を差し引く
						w = w - (int)(font.height * fontData.fontHeight * 0.3);
					}

					if (ww + interval <= 0) {
						return 2000;
					}
					int aH = interval;
					cw = (int)((float)(w + aH) / (ww + interval));
					//プロポーショナルフォントの検討
					int hh = font.height * fontData.fontHeight;
					if (FontIsStyle(font, FontPartnerStyle.Underline)) {
						hh += 4;
					}
					if (hh + lineInterval <= 0) {
						return 2000;
					}
					int aV = lineInterval;
					cw *= (int)((float)(h + aV) / (hh + lineInterval));
				}
			} else {

				// Single-line items stop after the width division.
				if (fontData.isOutLine) {
					//プロポーショナルフォントの検討
					int ww = fontWidth;
					if (interval < 0) {
						if (this.isnumberFont) {
							ww *= 2;
						}
					} else {
						if (!this.isnumberFont) {
							ww /= 2;
						}
					}
					if (FontIsStyle(font, FontPartnerStyle.Bold)) {
						ww += (int)(ww * 0.1);
					}
					if (FontIsStyle(font, FontPartnerStyle.Italic)) {
						//斜体　横＝高さの30%を差し引く
						w = w - (int)(font.height * 0.3);
					}
	
					if (ww + interval <= 0) {
						return 2000;
					}
					int aH = interval;
					cw = (int)((float)(w + aH) / (ww + interval));
				} else {
					//プロポーショナルフォントの検討
					int ww = fontWidth;
					if (interval < 0) {
						if (this.isnumberFont) {
							ww *= 2;
						}
					} else {
						if (!this.isnumberFont) {
							ww /= 2;
						}
					}
					if (FontIsStyle(font, FontPartnerStyle.Bold)) {
						ww += (int)(ww * 0.1);
					}
					if (FontIsStyle(font, FontPartnerStyle.Italic)) {
						//斜体　横＝高さの30%を差し引く
						w = w - (int)(font.height * fontData.fontHeight * 0.3);
					}

					if (ww + interval <= 0) {
						return 2000;
					}
					int aH = interval;
					cw = (int)((float)(w + aH) / (ww + interval));
				}
			}
			// With negative spacing the count is doubled, and then capped at 2000.
			if (interval < 0) {
				cw *= 2;
			}
			if (cw > 2000) {
				cw = 2000;
			}
			if (oldItem != null) {

				oldItem.CopyTo(this);
			}
			ret = ret > cw ? ret : cw;
			return ret;
		}

		/// <summary>
		/// NO 連続を解除します。
		/// </summary>
		public void ClearComNumberRing()
		{
			// Resets numbering to none with start 0 and length 1, and drops any common numbering
			// link and numbering formula.
			this.item.numberRing.type = NumberRingType.None;
			this.item.numberRing.start = 0;
			this.item.numberRing.length = 1;
			this.item.numberRing.comNumberRingId = 0;
			this.item.numberRing.numberRingFormulaNo = 0;
		}

		/// <summary>
		/// アイテムのリサイズを行います。
		/// </summary>
		/// <param name="xResize">X リサイズ座標</param>
		/// <param name="yResize">Y リサイズ座標</param>
		/// <param name="resizeTo">リサイズ方向</param>
		public override void Resize(int xResize, int yResize, ref int resizeTo, EncodeTransfer et) {
            // Holding Shift at any point during the drag marks it as a font resize for EndResize.
            if (System.Windows.Forms.Control.ModifierKeys == Keys.Shift) {
                isResizeFont = true;
            }
			// rx and ry keep the pointer position used to place the count tooltip.
			this.rx = xResize;
			this.ry = yResize;

			int old_x, old_y;
			GetShowCoordinate(out old_x, out old_y);

			int inputTmp_w;
			int inputTmp_h;
			//直ったWInputTmp　直っていない場合回転で計算を間違えることがある
			inputTmp_w = wModifiedTmp;
			inputTmp_h = hModifiedTmp;

			//回転していたら逆に計算
			switch (item.printProperty.rotate) {
			case ItemRotate.Rotate90:
				inputTmp_h = wModifiedTmp;
				inputTmp_w = hModifiedTmp;
				break;
			case ItemRotate.Rotate270:
				inputTmp_h = wModifiedTmp;
				inputTmp_w = hModifiedTmp;
				break;
			}

			//リサイズ処理
            switch (resizeTo)
            {
                // Handles that move the left or top edge subtract the pointer's travel from the
                // size and move the origin to the pointer; the others measure from the unchanged
                // origin to the pointer. Example: origin x 100, width 80, pointer at 120 on handle
                // 5 gives width 60 and origin 120.
                case 1:
					//左上
					inputTmp_w = inputTmp_w - (xResize - old_x);
					inputTmp_h = inputTmp_h - (yResize - old_y);
					old_x = xResize;
					old_y = yResize;
                    break;
                case 2:
					//右下
					inputTmp_w = xResize - old_x;
					inputTmp_h = yResize - old_y;
                    break;
                case 3:
					//右上
					inputTmp_w = inputTmp_w - (xResize - old_x);
					old_x = xResize;
					inputTmp_h = yResize - old_y;
                    break;
                case 4:
					//左下
					inputTmp_h = inputTmp_h - (yResize - old_y);
					old_y = yResize;
					inputTmp_w = xResize - old_x;
                    break;
                case 5:
					//左
					inputTmp_w = inputTmp_w - (xResize - old_x);
					old_x = xResize;
                    break;
                case 6:
					//右
					inputTmp_w = xResize - old_x;
                    break;
                case 8:
					//下
					inputTmp_h = inputTmp_h - (yResize - old_y);
					old_y = yResize;
                    break;
                case 7:
					//上
					inputTmp_h = yResize - old_y;
                    break;
            }

			//リサイズ後の設定の反映
			if (!item.isTextBox) {
				//フォント情報指定
				float sizeV = (float)inputTmp_w / (float)wModifiedTmp;
				// For a single-line item the ratio of new to old width scales the font; with 90 or
				// 270 rotation the dragged height is the text width. Handles 5 and 6 (or 7 and 8
				// when rotated) set resizeAlignWidth so that only the align width changes.
				// Example: old width 100, new 150: font width 24 would become 36 and spacing 2
				// would become 3.
				int intW = inputTmp_w;
				int intH = inputTmp_h;

				switch (item.printProperty.rotate) {
					case ItemRotate.Rotate0:
					case ItemRotate.Rotate180:						
						if (resizeTo == 5 || resizeTo == 6) {
							this.resizeAlignWidth = true;
						}
						break;
					case ItemRotate.Rotate90:
					case ItemRotate.Rotate270:
						sizeV = (float)inputTmp_h / (float)wModifiedTmp;
						intW = inputTmp_h;
						if (resizeTo == 7 || resizeTo == 8) {
							this.resizeAlignWidth = true;
						}
						intH = inputTmp_w;
						break;
				}

				int intFaceW = Convert.ToInt32((float)(sizeV * myFont.width));
				int intInterval = Convert.ToInt32((float)(sizeV * myFont.interval));
				// Out-of-range results cancel this step and leave the previous modified size in
				// place. The limits are height 16 to 900, plus either font width 16 to 900 and
				// spacing within the sbyte range, or align width 16 to text_TextBoxWidthMax.
				if (intH < 16 || intH > 900) {
					return;
				}
				if (!resizeAlignWidth) {
					if (intFaceW < 16 || intFaceW > 900) {
						return;
					}
					if (intInterval < -128 || intInterval > 127) {
						return;
					}
				} else {
					if (intW < 16 || intW > neoXConst.text_TextBoxWidthMax) {
						return;
					}
				}
				
				int wwww, hhhh;
				// For 0 and 180 the dragged size is stored as is; otherwise width and height are
				// swapped back before they go into the modified fields.
				if ((int)item.printProperty.rotate == 0 || item.printProperty.rotate == ItemRotate.Rotate180) {
					SetShowCoordinate(old_x, old_y, out wwww, out hhhh, inputTmp_w, inputTmp_h);
					xModify = wwww;
					yModify = hhhh;
					widthModify = inputTmp_w;
					heightModify = inputTmp_h;
				} else {
					//回転要素が入っている場合
					SetShowCoordinate(old_x, old_y, out wwww, out hhhh, (short)inputTmp_h, (short)inputTmp_w);
					xModify = wwww;
					yModify = hhhh;
					widthModify = inputTmp_h;
					heightModify = inputTmp_w;
				}

			} else {
				// Text box drags are refused unless both sides are strictly between 12 and
				// text_TextBoxHeightMax.
				if (inputTmp_w <= 12 || inputTmp_w >= neoXConst.text_TextBoxHeightMax) {
					return;
				}
			if (inputTmp_h <= 12 || inputTmp_h >= neoXConst.text_TextBoxHeightMax) {
					return;
				}
				// insu is the side that runs across the lines. Without Shift, a shrink that brings
				// it to one font line height or less is refused; for non-outline fonts that height
				// is the font height times fontHeight.
				int insu = ((int)item.printProperty.rotate == 0 || item.printProperty.rotate == ItemRotate.Rotate180) ? inputTmp_h : inputTmp_w;
				if (!(Control.ModifierKeys == Keys.Shift)) 
				{
                    //倍角かつフォント小さくした場合調整する
                    NeoFont fontData = this.owner.owner.owner.owner.fontManager.GetFont(myFont.fontNo);
					if (fontData != null) {
						if (fontData.isOutLine) {
							if (insu <= this.myFont.height && insu < this.height) {
								return;
							}
						} else {
							if (insu <= fontData.fontHeight * this.myFont.height && insu < this.height) {
								return;
							}
						}
					}
				}
				int wwww, hhhh;
				if ((int)item.printProperty.rotate == 0 || item.printProperty.rotate == ItemRotate.Rotate180) {
					SetShowCoordinate(old_x, old_y, out wwww, out hhhh, inputTmp_w, inputTmp_h);
					xModify = wwww;
					yModify = hhhh;
					widthModify = inputTmp_w;
					heightModify = inputTmp_h;
				} else {
					//回転要素が入っている場合
					SetShowCoordinate(old_x, old_y, out wwww, out hhhh, (short)inputTmp_h, (short)inputTmp_w);
					xModify = wwww;
					yModify = hhhh;
					widthModify = inputTmp_h;
					heightModify = inputTmp_w;
				}
			}	
			// isResizing is set only when the step was accepted, and PaintCharCount then reports
			// counts for the dragged size.
			this.isResizing = true;
		}

		/// <summary>
		/// アイテムのリサイズを終了します。
		/// </summary>
		public override void EndResize(EncodeTransfer et) {

			// Clears the resize state and commits the last accepted drag.
			this.isResizing = false;

			//表示位置はそのまま移動のみ
			int old_x, old_y;
			GetShowCoordinate(out old_x, out old_y);

			//直ったWInputTmp　直っていない場合回転で計算を間違えることがある
			int inputTmp_w = wModifiedTmp;
			int inputTmp_h = hModifiedTmp;

			//回転していたら逆に計算
			switch (this.itemBase.printProperty.rotate) {
				case ItemRotate.Rotate90:
					inputTmp_h = wModifiedTmp;
					inputTmp_w = hModifiedTmp;
					break;
				case ItemRotate.Rotate270:
					inputTmp_h = wModifiedTmp;
					inputTmp_w = hModifiedTmp;
					break;
			}

			// Single-line items take the dragged width as their align width. Unless only the align
			// width was dragged, they also scale font width and spacing by the same ratio Resize
			// checked and take the dragged height as the font height. resizeAlignWidth is then
			// cleared for the next drag.
			if (!item.isTextBox) {

				//比率を指定する
				float size = (float)this.widthModify / (float)wModifiedTmp;
				int intW = this.widthModify;
				int faceW = Convert.ToInt32(size * myFont.width);
				int intH = this.heightModify;
				int Interv = Convert.ToInt32(size * myFont.interval);
				
				this.align.width = (short)intW;

				//調整ではないときのみ
				if (!this.resizeAlignWidth) {
					this.myFont.height = (short)intH;
					this.myFont.width = (short)faceW;
					this.myFont.interval = (sbyte)Interv;
				}
                this.SetModified(false);

				this.resizeAlignWidth = false;
				
			} else {

                // Text boxes store the committed width. The height is stored only for non-free
                // items or when isUseTextBoxExFree is set.
                this.SetModified(false);
				this.item.textBox.width = (short)this.width;
                if (!isFreeItem || isUseTextBoxExFree) {
                    this.item.textBox.height = (short)this.height;
                }
				//書体見直し
				if (Control.ModifierKeys == Keys.Shift || isResizeFont) {
					//縦
					if (this.owner.owner.owner.owner.fontManager.GetFont(this.myFont.fontNo).isOutLine) {
						// With Shift (now or during the drag) and an outline font, the font scales
						// with the box. Width and spacing follow the width ratio and height
						// follows the height ratio, clamped to 16 to 900 and to the sbyte range.
						// Example: a box going from 200 to 300 wide turns font width 24 into 36.
						// isResizeFont is cleared only in this outline branch.
						isResizeFont = false;
						float wSizeW = (float)widthModify / (float)wModifiedTmp;
						float wSizeH = (float)heightModify / (float)hModifiedTmp;

						int faceW = (int)((float)myFont.width * wSizeW);
						if (faceW < 16) faceW = 16;
						if (faceW > 900) faceW = 900;
						this.myFont.width = (short)faceW;

						int faceH = (int)((float)myFont.height * wSizeH);
						if (faceH < 16) faceH = 16;
						if (faceH > 900) faceH = 900;
						this.myFont.height = (short)faceH;

						int Interv = (int)((float)myFont.interval * wSizeW);
						if (Interv < -128) Interv = -128;
						if (Interv > 127) Interv = 127;
						this.myFont.interval = (sbyte)Interv;
					}
				}
			}
			//項目を変更した場合常にデータ範囲の調整を可能とする
			if (owner != null) {
				// The data length is recalculated only on a layout without multiple child layouts,
				// for an input item that is not table-based, locked, numbered, fixed-length or
				// free. It is also skipped when another item links to this one, uses it in
				// composite or math, or names it in a formula. dataLen and printLen become the
				// estimated fit when it is positive, and isResetDatalen is set either way.
				if (!owner.owner.HasMultiChildLayout()) {
					if (IsDataSource(DataSource.Input) && !IsDataSource(DataSource.Table)
						&& !isLockResizeDatalen && item.numberRing.type == NumberRingType.None
						&& !isFixDataLength) {
						if (owner != null) {
							bool isLink = false;
							foreach (LayoutItemBase li in owner.items) {
								if (li.itemBase.link.parentItemKey == this.item.id || 
									li.itemBase.comProperty.firstItemKey == this.item.id || 
									li.itemBase.comProperty.nextItemKey == this.item.id ||
									li.itemBase.mathPro.firstItemKey == this.item.id ||
									li.itemBase.mathPro.secondItemKey == this.item.id) {
									isLink = true;
									break;
								}
								if (li.IsDataSource(DataSource.Formula)) {	
									if (owner.formulas.ContainsKey(li.itemBase.formulaNo)) { 
										List<LayoutItemBase> useItems;
										List<LayoutItemBase> tmpUseItems = owner.GetItemFromFormula(
											owner.formulas[li.itemBase.formulaNo],
											out useItems, 
											null);
										foreach (LayoutItemBase itemUse in useItems) {
											if (itemUse.itemBase.id == this.itemBase.id) {
												isLink = true;
												break;
											}
										}
									}
								}
							}
							if (!isLink && !isFixDataLength && !isFreeItem && numberRing.comNumberRingId <= 0) {
								int CharLength = GetPrintCharCount(et, true);
                                if (CharLength > 0) {
                                    item.dataLen = CharLength;
                                    item.printLen = item.dataLen;
                                }
                                isResetDatalen = true;
							}
						}
					}
				}
			}
			//描画前にMakeを行っておく
			this.MakeSize(et);
			// MakeSize has just refreshed the box. Single-line items then take their width from
			// the new align width, and Make rebuilds the image before the base class finishes.
			if (!item.isTextBox) {

				this.width = this.align.width;
			}
			this.Make(et);
			base.EndResize(et);
		}
		/// <summary>
		/// HRI用サイズ情報設定
		/// </summary>
		/// <param name="data"></param>
		/// <param name="et"></param>
		public void MakeHRISize(string data, EncodeTransfer et) {
			// Measures the text as one rendered line, then turns the item into a text box exactly
			// that size. Empty data is replaced by printLen spaces so the box fits the full data
			// length. Any exception resets the static API flags to off and 0 rather than to their
			// saved values.
			try {
				bool d = this.item.highLightPrintId > 0;
				//文字用
				//印字内容の取得
				if (data == "") {
					//サイズ見積もり用
					for (int i = 0; i < this.item.printLen; i++) {
						data += " ";
					}
				}
				if (this.item.isHalfToFull) {
					data = et.ConvertToWide(data);
					// After wide conversion, backslashes are replaced with the FullChar1 resource
					// text.
					data = data.Replace("\\", PartnerRes.FullChar1);
				}

				bool useTextFontControl = DalvenexFontAndBarcodeAPI.IsUseTextFontControl;
				DalvenexFontAndBarcodeAPI.IsUseTextFontControl = this.item.isUseTextFontControl;
				bool useHighLight = DalvenexFontAndBarcodeAPI.IsFCAC;
				DalvenexFontAndBarcodeAPI.IsFCAC = d;
				DalvenexFontAndBarcodeAPI.UserDefine = this.item.userDefineValue;
				Bitmap bmp = DalvenexFontAndBarcodeAPI.MakeText(myFont, data, et, false);
				DalvenexFontAndBarcodeAPI.IsUseTextFontControl = useTextFontControl;
				DalvenexFontAndBarcodeAPI.IsFCAC = useHighLight;
				DalvenexFontAndBarcodeAPI.UserDefine = 0;
				width = align.width;
				// The width ends up as the bitmap width, and align.width and the text box follow
				// it.
				width = bmp.Width;
				height = bmp.Height;
				align.width = (short)width;
				this.item.isTextBox = true;
				this.item.textBox.width = (short)width;
				this.item.textBox.height = (short)height;
				bmp.Dispose();
				MakeSize(et);
			} catch {
				DalvenexFontAndBarcodeAPI.IsUseTextFontControl = false;
				DalvenexFontAndBarcodeAPI.IsFCAC = false;
				DalvenexFontAndBarcodeAPI.UserDefine = 0;
			}
		}
		/// <summary>
		/// Same result as the full overload with no auto font; the measured box height is
		/// discarded.
		/// </summary>
		public int GetPrintSize(string data, EncodeTransfer et) {
			int textBoxHeight;
			return this.GetPrintSize(data, out textBoxHeight, et, null);
		}
		/// <summary>
		/// Returns 0 for empty data. A text box returns -1 when the laid-out height exceeds the box
		/// and 0 otherwise, with the needed height in textBoxHeight. A single-line item returns the
		/// rendered width. When an auto font is used, the item is first copied into oldItem and
		/// restored before returning, so the trial font, alignment and margins do not stick.
		/// </summary>
		public int GetPrintSize(string data, out int textBoxHeight, EncodeTransfer et, neoXAutoFont afont = null) {
			textBoxHeight = 0;
			int ret = 0;
			try {
				//印字内容の取得
				if (data == null || data == "") {
					return 0;
				}
				// Same zero padding rule as in Make.
				if (this.item.isZeroAlignWhenNumber) {
					if (et.GetLength(data) == et.GetLength(et.ConvertToNarrow(data))) {
						if (!System.Text.RegularExpressions.Regex.IsMatch(data, @"[^\d]+")) {
							int l = this.item.printLen - et.GetLength(data);
							StringBuilder sb = new StringBuilder(data);
							for (int i = 0; i < l; i++) {
								sb.Insert(0, "0");
							}
							data = sb.ToString();
						}
					}				
				}
				if (this.item.isHalfToFull) {					
					data = et.ConvertToWide(data);
				}

				TextItem oldItem = null;
				int deltaY = 0;
				int deltaX = 0;
				// With no explicit candidate and an autoFontId set, GetTextAutoFont picks a
				// setting by calling back into this method once per candidate. Those inner calls
				// pass afont, so they do not recurse further.
				if (afont == null) {
					if (this.item.autoFontId > 0) {
						oldItem = new TextItem();
						this.CopyTo(oldItem);
						neoXAutoFontSetting afs= this.owner.owner.owner.owner.autoFontManager.GetAutoFontSetting(this.item.autoFontId);
						if (afs != null) {
							neoXAutoFont af = this.GetTextAutoFont(afs, data, et);
							this.item.textBox.lineInterval = af.textBox.lineInterval;
							this.item.textBox.horAlign = af.textBox.horAlign;
							this.item.textBox.verAlign = af.textBox.verAlign;
							this.align.align = this.item.textBox.horAlign;
							deltaY = af.topBottomMargin;
							deltaX = af.leftRightMargin;
							this.item.highLightPrintId = af.highLightPrintId;
							this.myFont = af.font.Copy();
							DalvenexFontAndBarcodeAPI.InitCheckFontData(owner.owner.owner.owner.fontManager, (uint)myFont.fontNo);
						}
					}
				} else {
					oldItem = new TextItem();
					this.CopyTo(oldItem);
					this.item.textBox.lineInterval = afont.textBox.lineInterval;
					this.item.textBox.horAlign = afont.textBox.horAlign;
					this.item.textBox.verAlign = afont.textBox.verAlign;
					this.align.align = this.item.textBox.horAlign;
					deltaY = afont.topBottomMargin;
					deltaX = afont.leftRightMargin;
					this.item.highLightPrintId = afont.highLightPrintId;
					this.myFont = afont.font.Copy();
					DalvenexFontAndBarcodeAPI.InitCheckFontData(owner.owner.owner.owner.fontManager, (uint)myFont.fontNo);
				}

				var d = this.item.highLightPrintId > 0;
				int textBoxWidth = this.item.textBox.width;
				int boxHeight = this.item.textBox.height;
				// Margins shrink the usable box by twice their value, with 12 as the minimum.
				// Example: width 200 with leftRightMargin 10 gives 180.
				textBoxWidth -= deltaX * 2;
				boxHeight -= deltaY * 2;
				if (textBoxWidth < 12) {
					textBoxWidth = 12;
					deltaX = (this.item.textBox.width - textBoxWidth) / 2;
				}
				if (boxHeight < 12) {
					boxHeight = 12;
					deltaY = (this.item.textBox.height - boxHeight) / 2;
				}
				// These clamped values remain on the item when there is no oldItem to restore
				// from.
				this.item.textBox.width = (short)textBoxWidth;
				this.item.textBox.height = (short)boxHeight;
				if (this.item.isTextBox) {
					data = data.Replace("\r\n", "\r");
					var useTextFontControl = DalvenexFontAndBarcodeAPI.IsUseTextFontControl;
					DalvenexFontAndBarcodeAPI.IsUseTextFontControl = this.item.isUseTextFontControl;
					var useHighLight = DalvenexFontAndBarcodeAPI.IsFCAC;
					DalvenexFontAndBarcodeAPI.IsFCAC = d;
					DalvenexFontAndBarcodeAPI.UserDefine = this.item.userDefineValue;
					// With highlight printing, the data is replaced by the styled string from
					// highLightPrintManager before measuring.
					if (this.item.highLightPrintId > 0) {
						data = this.owner.owner.owner.owner.highLightPrintManager.GetStyleString(this.item.highLightPrintId, data, myFont.style);
					}
					int txtH = this.item.textBox.height;
					int txtW = this.item.textBox.width;
					// Vertical text is measured in a box with width and height swapped, as in
					// Make.
					if (this.isVerText) {
						txtH = this.item.textBox.width;
						txtW = this.item.textBox.height;
					}
					neoXItemFont f = this.myFont.Copy();
					// Equal alignment is measured on a font copy with zero spacing, leaving the
					// item's own font untouched.
					if (this.item.textBox.horAlign == HorAlign.Equal) {
						f.interval = 0;
					}

					var size = DalvenexFontAndBarcodeAPI.GetTextBoxSize(f, data, et, txtW, txtH, this.item.textBox.lineInterval, this.owner.owner.owner.owner.fontManager);
					DalvenexFontAndBarcodeAPI.IsUseTextFontControl = useTextFontControl;
					DalvenexFontAndBarcodeAPI.IsFCAC = useHighLight;
					DalvenexFontAndBarcodeAPI.UserDefine = 0;
					textBoxHeight = size.Height;
					// Only the needed height decides the result; the width limit is applied by the
					// layout call itself.
					if (size.Height > txtH) {
						if (oldItem != null) {
							oldItem.CopyTo(this);
						}
						return -1;
					} else {
						if (oldItem != null) {
							oldItem.CopyTo(this);
						}
						return 0;
					}
				} else {
					int size = 0;
					DalvenexFontAndBarcodeAPI.InitCheckFontData(owner.owner.owner.owner.fontManager, (uint)myFont.fontNo);
					var useTextFontControl = DalvenexFontAndBarcodeAPI.IsUseTextFontControl;
					DalvenexFontAndBarcodeAPI.IsUseTextFontControl = this.item.isUseTextFontControl;
					var useHighLight = DalvenexFontAndBarcodeAPI.IsFCAC;
					DalvenexFontAndBarcodeAPI.IsFCAC = d;
					DalvenexFontAndBarcodeAPI.UserDefine = this.item.userDefineValue;
					if (this.item.highLightPrintId > 0) {
						data = this.owner.owner.owner.owner.highLightPrintManager.GetStyleString(this.item.highLightPrintId, data, myFont.style);
					}
					size = DalvenexFontAndBarcodeAPI.GetTextSize(myFont, data, et, owner.owner.owner.owner.fontManager).Width;
					DalvenexFontAndBarcodeAPI.IsUseTextFontControl = useTextFontControl;
					DalvenexFontAndBarcodeAPI.IsFCAC = useHighLight;
					DalvenexFontAndBarcodeAPI.UserDefine = 0;
					if (oldItem != null) {
						oldItem.CopyTo(this);
					}
					return size;
				}
			}
			catch (System.Exception ex) {
				// Errors are shown to the user, the static flags are reset to off and 0, and 0 is
				// returned, which GetTextAutoFont treats as a fit.
				MessageBox.Show(ex.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
				DalvenexFontAndBarcodeAPI.IsUseTextFontControl = false;
				DalvenexFontAndBarcodeAPI.IsFCAC = false;
				DalvenexFontAndBarcodeAPI.UserDefine = 0;
				ret = 0;
			}
			return ret;
		}

		/// <summary>文字に関するAutoFontの情報取得</summary>
		/// <param name="data"></param>
		/// <param name="et"></param>
		/// <returns></returns>
		private neoXAutoFont GetTextAutoFont(neoXAutoFontSetting afs, string data, EncodeTransfer et) {
			// Returns a copy of the first setting, in list order, whose layout does not give -1.
			// For single-line items the result is a width and never -1, so the first setting is
			// taken. When none fits, the setting with the smallest needed height is used.
			foreach (neoXAutoFont d in afs.settings) {
				int h;
				int len = this.GetPrintSize(data, out h, et, d);
				if (len >= 0) {
					return d.Copy();
				}
			}
			return GetTextAutoMinFont(afs, et);
		}

		private neoXAutoFont GetTextAutoMinFont(neoXAutoFontSetting afs, EncodeTransfer et) {
			// Measures printText, not the new data, with each setting. With <= the later of equal
			// heights wins, and the last setting is the fallback when none was picked.
			int min = int.MaxValue;
			neoXAutoFont ret = null;
			foreach (neoXAutoFont d in afs.settings) {
				int textBoxHeight;
				int len = this.GetPrintSize(this.printText, out textBoxHeight, et, d);
				if (textBoxHeight <= min) {
					min = textBoxHeight;
					ret = d.Copy();
				}
			}
			if (ret != null) {
				return ret;
			}
			return afs.settings[afs.settings.Count - 1].Copy();
		}
		/// <summary>データ情報確認</summary>
		public override bool CheckData(string data, out string ret, EncodeTransfer et) {
			// Empty data passes; otherwise its et.GetLength must not exceed printLen.
			ret = "";
			if (data == "") return true;
			if (et.GetLength(data) > this.item.printLen) {
				ret = MessageRes.CheckItemDataLength;
				return false;
			}
			return true;
		}
		public void MakeSingleLineHeight(EncodeTransfer et, bool autoMultiLine = true) {
			// Grows the text box height to at least one line of the current font; vertical text is
			// skipped. The sample 半角 is measured as a single line to get a width, then laid out in
			// a box that wide with no line spacing to get the height of one line. For non-outline
			// fonts that height is measured at font height 1 and multiplied back, e.g. 12 times
			// height 2 gives 24.
			if (this.isVerText) return;
			//最小フォントの値を出すための方法
			this.item.isTextBox = false;
			string tmp_data = "半角";
			//非表示で確認する
			DalvenexFontAndBarcodeAPI.InitCheckFontData(owner.owner.owner.owner.fontManager, (uint)myFont.fontNo);
			short tmp_textBoxWidth =(short) this.GetPrintSize(tmp_data, et);
			ushort width = (ushort)this.GetPrintSize(this.printText, et);
			short old_textBoxWidth = this.item.textBox.width;
			sbyte old_lineInterval = this.item.textBox.lineInterval;

			this.item.isTextBox = true;
			this.item.textBox.width = tmp_textBoxWidth;
			this.item.textBox.lineInterval = 0;
			short old_fontHeight = this.myFont.height;
			NeoFont f = this.owner.owner.owner.owner.fontManager.GetFont(this.myFont.fontNo);
			if (f == null) return;
			if (!f.isOutLine) {
				this.myFont.height = 1;
			}
			HorAlign align = this.item.textBox.horAlign;
			
			//均等のときは印刷面から取得できないので左寄せ上下指定
			if (align == HorAlign.Equal || align == HorAlign.BothSides) {
				// Equal and BothSides are measured as left-aligned, and the alignment is restored
				// right after.
				this.item.textBox.horAlign = HorAlign.Left;
			}
			int tmp_textBoxHeight;
			int no = this.GetPrintSize(tmp_data, out tmp_textBoxHeight, et);
			//戻す
			this.item.textBox.horAlign = align;
			//フォント調整
			if (!f.isOutLine) {
				tmp_textBoxHeight = tmp_textBoxHeight * old_fontHeight;
				this.myFont.height = old_fontHeight;
			}

			bool checkOneLine = true;
			var printTxt = this.printText.Replace("\r\n", "\r");
			if (printTxt.IndexOf("\r") >= 0) {
				checkOneLine = false;
			} else {
				if (width > old_textBoxWidth && autoMultiLine) {
					//入力枠より大きければ印字結構がおかしいので改行いがいならOK
					checkOneLine = false;
				}
			}
			DalvenexFontAndBarcodeAPI.EndCheckFontData();
			// If the layout gave no height, the font height is used, scaled by fontHeight for
			// non-outline fonts.
			if (tmp_textBoxHeight <= 0) {
				NeoFont viewFont = this.owner.owner.owner.owner.fontManager.GetFont(this.myFont.fontNo);
				if (viewFont.isOutLine) {
					tmp_textBoxHeight = this.myFont.height;
				} else {
					tmp_textBoxHeight = this.myFont.height * viewFont.fontHeight;
				}
			} 
			// UD fonts get 20% extra, rounded up, so 30 becomes 36.
			if (UDFontManager.IsUDFont(myFont.fontNo)) {
				tmp_textBoxHeight = (int)Math.Ceiling((double)(tmp_textBoxHeight * 1.2f));
			}
			// The box only ever grows here. Width and line spacing are then restored and the image
			// is rebuilt.
			if (tmp_textBoxHeight > this.item.textBox.height) {
				this.item.textBox.height = (short)tmp_textBoxHeight;
				this.height = this.item.textBox.height;
			}

			this.item.textBox.width = old_textBoxWidth;
			this.item.textBox.lineInterval = old_lineInterval;
			this.Make(et);
		}

		public override CreateFontType GetItemCreateFontType() {
			// A linked date id gives SwitchDate. Otherwise a data set without the Kana bit gives
			// Ascii, a fixed data source gives Fix, and anything else gives Text.
			CreateFontType ret = CreateFontType.Text;
			if (!string.IsNullOrEmpty(this.item.linkDateId)) {
				ret = CreateFontType.SwitchDate;
			} else {
				if ((this.item.dataSet & ItemDataSet.Kana) == 0) {
					ret = CreateFontType.Ascii;
				} else if (this.IsDataSourceFix()) {
					ret = CreateFontType.Fix;
				}
			}
			return ret;
		}

		/// <summary>数式を解除します。</summary>
		public override void ClearFormula() {

			// The numbering formula is cleared together with the base formula, but only while
			// numbering is active.
			base.ClearFormula();

			//設定していたら数式は両方解除させる
			if (this.item.numberRing.type != NumberRingType.None) {

				this.item.numberRing.numberRingFormulaNo = 0;
				this.formulaNumberRingString = "";
			}
		}
		
		/// <summary>音声データを削除します。</summary>
		public override void ClearVoice() {

			base.ClearVoice();
			this.item.voiceInput = 0;
		}

		/// <summary>
		/// 入力データの文字数サイズ 表示用独自ツールチップクラス
		/// </summary>
		private class TextCountToolTip : ToolTip{
			/// <summary>
			/// 文字数表示を隠す
			/// </summary>
			/// <param name="win"></param>
			public new void Hide(IWin32Window win) {
				// A null window disposes the tooltip instead of hiding it, and all exceptions are
				// ignored.
				try {
					if (win != null) {
						base.Hide(win);
					} else {
						base.Dispose();
					}
				} catch { }
			}
		}
		
		/// <summary>表示用ツールチップ</summary>
		private TextCountToolTip t = new TextCountToolTip();
		/// <summary>文字数表示隠す判定条件</summary>
		private bool hide = true;
		/// <summary>制御オブジェクト</summary>
		private System.Windows.Forms.Control cc = null;
		/// <summary>変数相互管理ができていないため暫定処置用　数値　テーブル指定の場合は形式チェック前なので警告が出てしまう等</summary>
		private bool isnumberFont = false;
		/// <summary>変数相互管理ができていないため暫定処置用　価格テンプレの場合は形式チェック前なので警告が出てしまう等</summary>
		private bool isPriceFont = false;
		/// <summary>
		/// Lets PaintCharCount show the count even when no resize is in progress.
		/// </summary>
		public bool isShowCount = false;
		/// <summary>マウスの座標の位置 右X</summary>
		public int rx = 0; //rx = rightX
		/// <summary>
		/// Used with rx to place the tooltip 15 and 5 pixels from the pointer.
		/// </summary>
		public int ry = 0;
		
		/// <summary>
		/// Paint draws the image only when this is true. It is copied, compared and saved for undo
		/// together with the other three flags.
		/// </summary>
		public bool isShowTaxText = false;
		/// <summary>
		/// Sends Make and GetPrintSize down the swapped-box path, and makes MakeSingleLineHeight
		/// return without changes.
		/// </summary>
		public bool isVerText = false;
		/// <summary>
		/// Filled by MakeTextBox through ref and copied by CopyTo.
		/// </summary>
		private List<string> lines = new List<string>();
		/// <summary>文字項目のResizeでSHIFT制御によるサイズデータの変更を行わない場合にTrue</summary>
		public bool isLockResizeDatalen = false;
		/// <summary>
		/// Set by Shift during Resize so that EndResize rescales an outline font together with the
		/// text box.
		/// </summary>
		public bool isResizeFont = false;
		/// <summary>
		/// True while a drag changes only the align width of a single-line item; EndResize clears
		/// it.
		/// </summary>
		public bool resizeAlignWidth = false;
		/// <summary>
		/// Set whenever EndResize reaches the data-length recalculation.
		/// </summary>
		public bool isResetDatalen = false;
	}
}

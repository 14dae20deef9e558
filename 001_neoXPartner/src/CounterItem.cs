/*
 * Renders a numeric counter as a bitmap for a label layout. MakeSize fills defaultText with
 * printLen copies of "6" and measures the height. Make turns inputData, or that default, into
 * checked digits, zero-pads them, wraps them in head and tail characters and renders the result
 * into itemBmp. Paint rebuilds itemBmp when it is missing and draws a rotated, scaled copy of it.
 * During a drag, Resize only records the proposed bounds in the modify fields; EndResize then
 * applies them to the font or to the align width and calls MakeSize before Make.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
namespace neoXPartner
{
	/// <summary>
	/// カウンタ印字項目
	/// </summary>
	public class CounterItem :LayoutItemBase ,IMyFont ,IAlign
	{
		/// <summary>
		/// Cached render from Make. Make replaces it, and Dispose, UndoRead and a CopyTo target
		/// release it.
		/// </summary>
		public PartnerItemBitmap itemBmp;
		/// <summary>
		/// Counter settings. The constructor and CopyTo also store this object in itemBase, so the
		/// base class reads and writes the same settings.
		/// </summary>
		public neoXCounterItem item;
		/// <summary>
		/// Resize sets this for handles 5 or 6 when unrotated, or 7 or 8 when rotated 90 or 270.
		/// EndResize then changes only the align width instead of the font size, and clears the
		/// flag.
		/// </summary>
		public bool isResizeAlignWidth = false;
		public CounterItem()
		{
			item = new neoXCounterItem();
			itemBase = item;
			// Alignment must be set before GetCoutnerInitWidth runs, because that method reads
			// item.align.align.
			item.align.align = HorAlign.Right;
			item.printLen = 4;
			item.align.width = GetCoutnerInitWidth();
			width = item.align.width;
		}
		/// <summary>
		/// Measures four "6" digits plus the head and tail characters with the current font. For
		/// Right or Equal alignment an empty side borrows the other side's text, so head "No." with
		/// an empty tail measures "No.6666No.". The count is fixed at four and does not follow
		/// printLen.
		/// </summary>
		private short GetCoutnerInitWidth()
		{
			string wTxt="";
			for (int i = 0; i < 4; i++)
			{
				wTxt+="6";
			}
			string headChar=item.coutner.headChar;
			string tailChar = item.coutner.tailChar;
			if (item.align.align == HorAlign.Right)
			{
				if (headChar == "")
				{
					headChar=item.coutner.tailChar;
				}
				if (tailChar == "")
				{
					tailChar=item.coutner.headChar;
				}
			}
			if (item.align.align == HorAlign.Equal)
			{
				if (headChar == "")
				{
					headChar=item.coutner.tailChar;
				}
				if (tailChar == "")
				{
					tailChar=item.coutner.headChar;
				}
			}
			wTxt=headChar+wTxt+tailChar;
			// The bitmap is rendered only to read its width and is disposed right after.
			Bitmap btmp = DalvenexFontAndBarcodeAPI.MakeText(myFont, wTxt,DataCenter.GetET());
			int wInitWidth=btmp.Width;
			btmp.Dispose();
			return (short)wInitWidth;
		}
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
		/// Example: printLen 4, zero padding on, input "7" and head "#" give "#0007". Input that
		/// fails CheckData, such as "12a", prints as "0". Any exception is swallowed and can leave
		/// itemBmp null, so Paint tries again on its next call. Needs MakeSize to have set
		/// defaultText first.
		/// </summary>
		public override void Make(EncodeTransfer et)
		{
			try
			{
				if (itemBmp != null)
				{
					itemBmp.Dispose();
					itemBmp = null;
				}
				string data = inputData;
				if (data == null || data == "")
				{
					data = defaultText;
				}
				string ret;
				if (CheckData(data, out ret,et)==false)
				{
					data="0";
				}

				// For a fixed data source, text equal to the placeholder defaultText, such as
				// "6666", prints as "0".
				if (item.dataSource == DataSource.Fix && data == defaultText)
				{
					data = "0";
				}

				if (item.coutner.isZeroAlign == true)
				{
					if (data.Length < item.printLen)
					{
						int len=item.printLen-data.Length;
						for (int i = 0; i < len;i++ )
						{
							data = "0"+data;
						}
					}
				}
				data = item.coutner.headChar+data+item.coutner.tailChar;
				printText = data;
				// Rendering uses the align mode and align.width, so the text is laid out inside
				// the item's box width and not at its natural width.
				Bitmap bmp = DalvenexFontAndBarcodeAPI.MakeText(myFont, data,et,item.align.align, item.align.width);
				itemBmp = new PartnerItemBitmap(bmp);
				if (isNull)
				{
					itemBmp.MakeTransparentWhite();
					itemBmp.ConvertGray();
				}
				bmp.Dispose();
			}
			catch
			{
			}
		}
		/// <summary>
		/// 入力データのチェック
		/// </summary>
		/// <param name="data">入力データ</param>
		/// <param name="ret">エラー内容</param>
		/// <returns>正しければtrue</returns>
		public override bool CheckData(string data, out string ret, EncodeTransfer et)
		{
			// Empty text passes. The limit is dataLen when positive, otherwise printLen, measured
			// with et.GetLength. Any non-digit fails. With dataLen 0 and printLen 4, "0123" passes
			// and "12345" fails.
			ret = "";
			if (data == "")
			{
				return true;
			}
			int maxLen = item.dataLen <= 0 ? item.printLen : item.dataLen;
			if (et.GetLength(data) > maxLen)
			{
				return false;
			}
			if (System.Text.RegularExpressions.Regex.IsMatch(data, "[^\\d]+"))
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// カウンタ項目の表示サイズを取得
		/// </summary>
		/// <returns></returns>
		public override void MakeSize(EncodeTransfer et)
		{
			try
			{
				// defaultText is built here, so Make and MakeItemString have no placeholder until
				// MakeSize has run.
				defaultText = "";
				for (int i = 0; i < item.printLen; i++)
				{
					defaultText += "6";
				}
				string data = item.coutner.headChar + defaultText + item.coutner.tailChar;
				Bitmap bmp = DalvenexFontAndBarcodeAPI.MakeText(myFont, data,et);
				height = bmp.Height;
				//JBIG2ビットマップ化の都合、高さ16未満はありえない
				if (height < 16)
				{
					height = 16;
				}
				bmp.Dispose();
				// Width comes from align.width and not from the measured bitmap, so the box width
				// stays what the user set.
				width = item.align.width;
			}
			catch
			{
			}
		}
		/// <summary>
		/// 描画
		/// </summary>
		/// <returns></returns>
		public override void Paint(Graphics g,float scalePercent,EncodeTransfer et)
		{
			// Rotation is applied to a copy, so the cached itemBmp stays unrotated. The offsets
			// move the copy up for 90, up and left for 180, and left for 270, relative to the
			// stored point.
			if (itemBmp == null || itemBmp.IsZero())
			{
				Make(et);
			}
			if (itemBmp != null && itemBmp.IsZero() == false)
			{
				if (item.printProperty.isTransparent == true)
				{
					// This changes itemBmp itself, not only the copy.
					itemBmp.MakeTransparentWhite();
				}
				float x = (float)item.x;
				float y = (float)item.y;
				float width=itemBmp.bmp.Width;
				float height = itemBmp.bmp.Height;
				PartnerItemBitmap tmp = itemBmp.Copy();
				switch (item.printProperty.rotate)
				{
					case ItemRotate.Rotate0:
						break;
					case ItemRotate.Rotate90:
						tmp.bmp.RotateFlip(RotateFlipType.Rotate270FlipNone);
						y -= (float)tmp.bmp.Height;
						break;
					case ItemRotate.Rotate180:
						tmp.bmp.RotateFlip(RotateFlipType.Rotate180FlipNone);
						y -= (float)tmp.bmp.Height;
						x -= (float)tmp.bmp.Width;
						break;
					case ItemRotate.Rotate270:
						tmp.bmp.RotateFlip(RotateFlipType.Rotate90FlipNone);
						x -= (float)tmp.bmp.Width;
						break;
				}
				ItemPrintOutEnum ipo=GetPrintOutEnum();
				// Only PrintOut and FormulaPrintOut kinds are drawn; base.Paint runs in every
				// case. At 50 percent, an 80x20 bitmap at (200,100) lands at (100,50) with size
				// 40x10.
				if (ipo==ItemPrintOutEnum.PrintOut||ipo==ItemPrintOutEnum.FormulaPrintOut)
				{
					g.DrawImage(tmp.bmp, new RectangleF(x * scalePercent / 100, y * scalePercent / 100, tmp.bmp.Width * scalePercent / 100, tmp.bmp.Height * scalePercent / 100), new RectangleF(0, 0, tmp.bmp.Width, tmp.bmp.Height), GraphicsUnit.Pixel);
				}
				tmp.Dispose();
				tmp = null;
			}
			base.Paint(g, scalePercent, et);
		}
		/// <summary>
		/// 総ページ数のカウンタ＋テキストボックスを出力
		/// </summary>
		/// <param name="link">リンクしているカウンタ項目</param>
		/// <param name="txt">テキストボックス項目</param>
		public void MakeLinkCoutner(out CounterItem link,out TextItem txt)
		{
			// Places a 36-wide fixed text box right after this counter and a total-pages copy
			// after that. Example: a counter at x 10 with width 50 puts the text at 60 and the
			// link at 96. The link keeps this counter's head, tail, zero padding and widths.
			link = null;
			txt = null;
			txt = new TextItem();
			txt.item.myFont = myFont.Copy();
			txt.item.dataSource = DataSource.Fix;
			txt.item.dataLen = 0;
			txt.item.printLen = 1;
			txt.item.align.width = 36;
			txt.width = txt.item.align.width;
			txt.item.isTextBox = true;
			txt.item.textBox.height = (short)txt.height;
			txt.item.textBox.width = (short)txt.width;
			link = (CounterItem)this.Copy();
			link.item.coutner.type = CounterType.TotalPages;
			link.item.coutner.tailChar = item.coutner.tailChar;
			link.item.coutner.headChar = item.coutner.headChar;
			link.item.coutner.isZeroAlign = item.coutner.isZeroAlign;
			link.width = width;
			link.item.align.width = item.align.width;
			txt.item.x = (short)(item.x + width);
			txt.item.y = item.y;
			link.item.x = (short)(txt.item.x + txt.width);
			link.item.y = txt.item.y;
		}
		public override void Dispose()
		{
			// The vr flag makes repeated calls do nothing after the first.
			if (vr == true) return;
			vr = true;
			if (itemBmp != null)
			{
				itemBmp.Dispose();
			}
		}
		public override LayoutItemBase Copy()
		{
			CounterItem cu = new CounterItem();
			CopyTo(cu);
			return cu;
		}
		/// <summary>
		/// このインスタンスの複製
		/// </summary>
		/// <param name="c">先のインスタンス</param>
		public void CopyTo(CounterItem c)
		{
			// item.Copy gives the target its own settings object, and itemBase is rebound to it.
			// The target's bitmap is dropped so it is rendered from those settings.
			base.CopyTo(c);
			c.item = item.Copy();
			c.itemBase = c.item;
			if (c.itemBmp != null)
			{
				c.itemBmp.Dispose();
				c.itemBmp = null;
			}
		}
		/// <summary>
		/// Adds only a type check. Counter settings are not compared beyond what base.Equals
		/// checks.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (base.Equals(obj) == false) return false;
			CounterItem s = obj as CounterItem;
			if (s == null) return false;
			return true;
		}
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		/// <summary>
		/// The base state goes into a scratch buffer that is prefixed with its byte length, so
		/// UndoRead can take exactly that many bytes.
		/// </summary>
		public override void UndoWrite(PartnerBuffer write,EncodeTransfer et)
		{
			PartnerBuffer cb = PartnerBuffer.MakeAPartnerBuffer();
			base.UndoWrite(cb, et);
			write.WriteInt((int)cb.Length);
			write.WritePartnerBuffer(cb);
			cb.Dispose();
		}
		/// <summary>
		/// Undo読み取り
		/// </summary>
		/// <param name="read"></param>
		public override void UndoRead(PartnerBuffer read,EncodeTransfer et)
		{
			int len = read.ReadInt();
			PartnerBuffer cb = PartnerBuffer.MakeAPartnerBuffer(read, len, false);
			base.UndoRead(cb, et);
			//プレビューすると画像化された////
			if (itemBmp != null)
			{
				itemBmp.Dispose();
				itemBmp = null;
			}
			//プレビューすると画像化ここまで////
			cb.Dispose();
		}
		/// <summary>
		/// リサイズ
		/// </summary>
		/// <param name="xResize"></param>
		/// <param name="yResize"></param>
		public override void Resize(int xResize, int yResize, ref int resizeTo, EncodeTransfer et)
		{
			// Handles follow the shown frame: 1 top-left, 2 bottom-right, 3 bottom-left, 4
			// top-right, 5 left, 6 right, 7 bottom, 8 top. Moving the left or top edge also moves
			// the origin.
			int xx, yy;
			GetShowCoordinate(out xx, out yy);
			int wTemp = wModifiedTmp;
			int hTemp = hModifiedTmp;
			// For 90 and 270 rotation the stored width and height are swapped to match the
			// on-screen orientation.
			switch (item.printProperty.rotate)
			{
				case ItemRotate.Rotate0:
				case ItemRotate.Rotate180:
					break;
				case ItemRotate.Rotate90:
				case ItemRotate.Rotate270:
					hTemp = wModifiedTmp;
					wTemp = hModifiedTmp;
					break;
			}
			switch (resizeTo)
			{
				case 1:
					wTemp -= (int)(xResize - xx);
					hTemp -= (int)(yResize - yy);
					xx = xResize;
					yy = yResize;
					break;
				case 2:
					wTemp = (int)(xResize - xx);
					hTemp = (int)(yResize - yy);
					break;
				case 3:
					wTemp -= (int)(xResize - xx);
					xx = xResize;
					hTemp = (int)(yResize - yy);
					break;
				case 4:
					hTemp -= (int)(yResize - yy);
					yy = yResize;
					wTemp = (int)(xResize - xx);
					break;
				case 5:
					wTemp -= (int)(xResize - xx);
					xx = xResize;
					break;
				case 6:
					wTemp = (int)(xResize - xx);
					break;
				case 8:
					hTemp -= (int)(yResize - yy);
					yy = yResize;
					break;
				case 7:
					hTemp = (int)(yResize - yy);
					break;
			}
			// Scale factor for font width and interval. Dragging 100 to 150 gives 1.5, so font
			// width 24 becomes 36 and interval 2 becomes 3.
			float wChange = (float)wTemp / (float)wModifiedTmp;
			int wAlign=wTemp;
			switch (item.printProperty.rotate)
			{
				case ItemRotate.Rotate0:
				case ItemRotate.Rotate180:
					if (resizeTo == 5 || resizeTo == 6)
					{
						isResizeAlignWidth = true;
					}
					break;
				case ItemRotate.Rotate90:
				case ItemRotate.Rotate270:
					wChange = (float)hTemp / (float)wModifiedTmp;
					wAlign = hTemp;
					if (resizeTo == 7 || resizeTo == 8)
					{
						isResizeAlignWidth = true;
					}
					break;
			}
			int wWidth = Convert.ToInt32(wChange * myFont.width);
			int wHeight = (item.printProperty.rotate == ItemRotate.Rotate90 || item.printProperty.rotate == ItemRotate.Rotate270) ? wTemp : hTemp;
			int wInterval = Convert.ToInt32(wChange * myFont.interval);
			// Out-of-range sizes return early and leave the previous modify values in place. Font
			// sizes must stay within 16 to 900, and the interval must fit a signed byte.
			if (isResizeAlignWidth == false)
			{
				if (wHeight < 16 ||wHeight > 900)
				{
					return;
				}
				else if (wWidth < 16 || wWidth > 900)
				{
					return;
				}
				else if (wInterval < -128 || wInterval > 127)
				{
					return;
				}
			}
			else
			{
				if (wAlign < 16 || wAlign > neoXConst.text_TextBoxWidthMax)
				{
					return;
				}
			}
			int xModify, yModify;
			// Modify values are stored in the item's own orientation, so rotated sizes are swapped
			// back.
			if ((item.printProperty.rotate == ItemRotate.Rotate0) || item.printProperty.rotate == ItemRotate.Rotate180)
			{
				SetShowCoordinate(xx, yy, out xModify, out yModify, wTemp, hTemp);
				this.xModify = xModify;
				this.yModify = yModify;
				widthModify = wTemp;
				heightModify = hTemp;
			}
			else
			{
				SetShowCoordinate(xx, yy, out xModify, out yModify, hTemp, wTemp);
				this.xModify = xModify;
				this.yModify = yModify;
				widthModify = hTemp;
				heightModify = wTemp;
			}
		}
		public override void EndResize(EncodeTransfer et)
		{
			int xx, yy;
			GetShowCoordinate(out xx, out yy);
			int wTemp = wModifiedTmp;
			int hTemp = hModifiedTmp;
			switch (itemBase.printProperty.rotate)
			{
				case ItemRotate.Rotate0:
				case ItemRotate.Rotate180:
					break;
				case ItemRotate.Rotate90:
				case ItemRotate.Rotate270:
					hTemp = wModifiedTmp;
					wTemp = hModifiedTmp;
					break;
			}
			// Scales against the size at the start of the drag using the width recorded by Resize.
			float wChange = (float)widthModify / (float)wModifiedTmp;
			int wAlign = widthModify;
			int wWidth = Convert.ToInt32(wChange * myFont.width);
			int wHeight = heightModify;
			int wInterval = Convert.ToInt32(wChange * myFont.interval);
			// align.width is always updated, even when the font is resized as well.
			align.width = (short)wAlign;
			if (isResizeAlignWidth == false)
			{
				myFont.width = (short)wWidth;
				myFont.interval = (sbyte)wInterval;
				// Height is clamped to 16 to 900 instead of rejected.
				if (wHeight >= 16 && wHeight <= 900)
				{
					myFont.height = (short)wHeight;
				}
				else if (wHeight > 900)
				{
					myFont.height = 900;
				}
				else
				{
					myFont.height = 16;
				}
			}
			SetModified(false);
			isResizeAlignWidth = false;

			// MakeSize resets height and defaultText before Make renders with the new font and
			// width.
			MakeSize(et);
			width = align.width;
			Make(et);
			base.EndResize(et);
		}
		/// <summary>
		/// 印字文字列を作成
		/// </summary>
		/// <returns>出力文字列</returns>
		public string MakeItemString(EncodeTransfer et)
		{
			string data = inputData;
			if (data == null || data == "")
			{
				data = defaultText;
			}
			string ret;
			if (CheckData(data, out ret, et) == false)
			{
				data = "0";
			}
			if (item.dataSource == DataSource.Fix && data == defaultText)
			{
				data = "0";
			}

			if (item.coutner.isZeroAlign == true)
			{
				if (data.Length < item.printLen)
				{
					int len = item.printLen - data.Length;
					for (int i = 0; i < len; i++)
					{
						data = "0" + data;
					}
				}
			}
			data = item.coutner.headChar + data + item.coutner.tailChar;
			printText = data;
			return printText;
		}
		/// <summary>
		/// 表示文字の幅を取得
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public int GetPrintSize(string data, EncodeTransfer et)
		{
			// Returns 0 for null or empty text and when measuring throws. The font manager is
			// reached through four owner levels.
			try
			{
				if (data == null || data == "")
				{
					return 0;
				}
				int wPrintSize = 0;

				wPrintSize = DalvenexFontAndBarcodeAPI.GetTextSize(myFont, data,et,owner.owner.owner.owner.fontManager).Width;
				return wPrintSize;
			}
			catch
			{
			}
			return 0;
		}

		public override CreateFontType GetItemCreateFontType()
		{
			return CreateFontType.Counter;
		}
	}
}

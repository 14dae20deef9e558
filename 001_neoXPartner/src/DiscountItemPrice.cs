/*
 * Builds and lays out the price part of a discount field: a number, optionally grouped with
 * commas, plus a currency mark drawn before or after it. Init sets the field defaults and picks
 * the mark font. MakeSize measures a placeholder of all nines to fix the item height. Make renders
 * the real input into owner.itemBmp, and Paint draws that bitmap rotated and scaled. During an
 * interactive resize, Resize validates a preview rectangle on each drag step, and EndResize
 * commits the new sizes and rebuilds the image. Every method reaches the font manager through a
 * five-level owner chain.
 */
using midaTra;
using System;
using System.Drawing;

namespace neoXPartner
{
	//割引欄アイテムの値段部詳細情報
	public class DiscountItemPrice : DiscountItemBase
	{
		/// <summary>
		/// The field this price part belongs to. The font manager sits on
		/// owner.owner.owner.owner.owner, so most methods check each link for null and return
		/// quietly if any link is missing.
		/// </summary>
		public DiscountItem owner = null;
		/// <summary>
		/// Holds the comma flag, the mark code, font, placement and vertical alignment, the gap
		/// between price and mark, and the automatic font selection settings used by Make.
		/// </summary>
		public neoXDiscountItem.DiscPrice price = new neoXDiscountItem.DiscPrice();

		//印字幅取得
		public Int32 GetPrintSize(Int32 w, EncodeTransfer et)
		{
			// Adds one "0" per pass and measures it together with w. It returns how many digits
			// fit. For example, with printLen 4, owner.width 100, w 40 and 20 px per zero, the
			// widths are 60, 80, 100 and 120, so it returns 3. If every digit fits, it returns
			// printLen.
			string tmpData = "";
			for ( Int32 i = 0; i < this.owner.item.printLen; i++)
			{
				tmpData += "0";

				int s = GetPrintSize(tmpData, et);
				if(s + w > this.owner.width)
				{
					return i;
				}
			}
			return this.owner.item.printLen;
		}
		//印字幅取得
		public Int32 GetPrintSize(string data, EncodeTransfer et)
		{
			try
			{
				// Empty or null text measures as 0 without touching the font API. The catch below
				// also turns any failure into 0.
				if (data == null || data == "")
				{
					return 0;
				}

				//桁区切りが指定してあるか
				if (this.price.isInsertComma)
				{
					//区切り変換
					int n = data.LastIndexOf('.');
					// Grouping starts from the decimal point, or from the end of the string if
					// there is none, so digits after a '.' are never grouped.
					if (n < 0)
					{
						n = data.Length;
					}
					// Walks left from the split point and inserts a comma each time three digits
					// have been passed. For "1234567" the commas go in at index 4, then at 1,
					// giving "1,234,567". For "1234.5" the result is "1,234.5". A string of 3
					// digits or fewer gets no comma.
					int count = 0;
					for (int i = n; i > 0; i--)
					{
						//0までループ
						if (3 != count)
						{
							count++;
							continue;
						}
						count = 1;
						data = data.Insert(i, ",");
					}
				}

				// Only the number, with commas, is measured here; the mark is not included.
				Size wh = DalvenexFontAndBarcodeAPI.GetTextSize(this.owner.myFont, data, et, this.owner.owner.owner.owner.owner.fontManager);
				return wh.Width;
			}
			catch
			{
				return 0;
			}
		}
		//値段マーク文字列取得
		public override void Init()
		{
			//縦倍角設定（高さデータに幅を適用し常時倍角指定＝幅４９）
			this.owner.width *= 2;
			//表示桁数（ <= ８）
			this.owner.item.printLen = 4;
			// A fresh price field shows 4 digits and takes no input data of its own.
			this.owner.item.dataLen = 0;

			//表示先頭位置
			this.owner.align.width = 177;
			// The layout width is fixed at 177 and the field width follows it.
			this.owner.width = this.owner.align.width;

			//アイテム名称
			this.owner.item.caption = PartnerRes.DiscountOldPriceItem;

			//値段記号フォント
			this.price.price.markFont.fontNo = 1000;

			// Without the full owner chain there is no font manager, so the mark font keeps the
			// fontNo 1000 default set above.
			if(this.owner==null)
			{
				return;
			}
			if(this.owner.owner == null)
			{
				return;
			}
			if (this.owner.owner.owner == null)
			{
				return;
			}
			if (this.owner.owner.owner.owner == null)
			{
				return;
			}
			if (this.owner.owner.owner.owner.owner == null)
			{
				return;
			}

			FontManager fontManager = this.owner.owner.owner.owner.owner.fontManager;
			// Only fonts whose id matches the main font's number take part. If none match, the
			// mark code stays as it was.
			foreach(NeoFont xFont in fontManager.fonts)
			{
				if(xFont.id != this.owner.myFont.fontNo)
				{
					continue;
				}
				// A main font with the Price attribute renders the mark itself, so the mark font
				// becomes a copy of the main font.
				if(xFont.attribute == FontAttribute.Price)
				{
					//値段フォントなら文字を使う
					this.price.price.markFont = this.owner.myFont.Copy();
					this.price.price.markCode = "e";//半角価格　小
				}
				else
				{
					//半角値段記号　円を使う
					this.price.price.markFont = new neoXPartner.neoXItemFont();
					this.price.price.markFont.fontNo = 1000;
					this.price.price.markCode = PartnerRes.PriceSymbol2;//円

					// Outline fonts take the mark size from the item's font settings, while bitmap
					// fonts take it from the font's own pixel size. In both cases the height is
					// scaled to 0.75, so a height of 24 becomes 18.
					if(xFont.isOutLine)
					{
						this.price.price.markFont.width = this.owner.myFont.width;
						this.price.price.markFont.height = (short)((float)this.owner.myFont.height * 0.75f);
					}
					else
					{
						this.price.price.markFont.width = (short)xFont.fontWidth;
						this.price.price.markFont.height = (short)((float)xFont.fontHeight * 0.75f);
					}
					// With a non-price font, the symbol always goes after the number.
					this.price.isMarkBeforePrice = false;
				}
			}
			// The mark inherits the main font's style flags, including Reverse, so that Make can
			// strip and reapply them together.
			this.price.price.markFont.style = this.owner.myFont.style;
		}
		//割引欄プロパティに設定されているマーク文字をプリンタ用文字列に変換
		private void ConvertNewPriceMark(string markData, out string newPrice)
		{
			// "Y" and "y" become a backslash, and "E", "e" and "d" become the DiscPercentPri
			// resource. Any other text passes through unchanged.
			newPrice = markData;

			if (markData == "Y" || markData == "y")
			{
				newPrice = "\\";
			}
			else if (markData == "E" || markData == "e" || markData == "d")
			{
				newPrice = PartnerRes.DiscPercentPri;
			}
		}
		//入力データチェック
		public override bool CheckData(string data, out string ret, EncodeTransfer et)
		{
			return base.CheckData(data, out ret, et);
		}
		/// <summary>
		/// Swaps the five PriceCodeString placeholders for codes the current font can render. It
		/// matches against price.price.font rather than owner.myFont.
		/// </summary>
		public static void ResetPriceMarkCodeEx(DiscountItemPrice price)
		{
			if (price.owner == null)
			{
				return;
			}
			if (price.owner.owner == null)
			{
				return;
			}
			if (price.owner.owner.owner == null)
			{
				return;
			}
			if (price.owner.owner.owner.owner == null)
			{
				return;
			}
			if (price.owner.owner.owner.owner.owner == null)
			{
				return;
			}

			//値段記号のリセット
			if (price.price.price.markCode != PartnerRes.PriceCodeString1  &&
				price.price.price.markCode != PartnerRes.PriceCodeString2  &&
				price.price.price.markCode != PartnerRes.PriceCodeString3  &&
				price.price.price.markCode != PartnerRes.PriceCodeString4  &&
				price.price.price.markCode != PartnerRes.PriceCodeString5
				)
			{
				// Codes that are not placeholders are left alone, so calling this again after a
				// swap does nothing.
				return;
			}

			FontManager fontManager = price.owner.owner.owner.owner.owner.fontManager;
			foreach(NeoFont xFont in fontManager.fonts)
			{
				// Only the font whose id matches the price font number decides the swap.
				if(xFont.id != price.price.font.fontNo)
				{
					continue;
				}
				// For non-price fonts, placeholders 1 and 2 become PriceSymbol1, and placeholders
				// 3 to 5 become PriceSymbol2.
				if (xFont.attribute != FontAttribute.Price)
				{
					//半角値段記号の文字列 小を外字に変換（カタカナから）
					if (price.price.price.markCode == PartnerRes.PriceCodeString1)
					{
						price.price.price.markCode = PartnerRes.PriceSymbol1;
					}
					else if (price.price.price.markCode == PartnerRes.PriceCodeString2)
					{
						price.price.price.markCode = PartnerRes.PriceSymbol1;
					}
					else if (price.price.price.markCode == PartnerRes.PriceCodeString3)
					{
						price.price.price.markCode = PartnerRes.PriceSymbol2;
					}
					else if (price.price.price.markCode == PartnerRes.PriceCodeString4)
					{
						price.price.price.markCode = PartnerRes.PriceSymbol2;
					}
					else if (price.price.price.markCode == PartnerRes.PriceCodeString5)
					{
						price.price.price.markCode = PartnerRes.PriceSymbol2;
					}
				}
				else
				{
					//値段フォントなら文字を使う
					price.price.price.markFont = price.price.font.Copy();

					// For a price font, the five placeholders map in order to "Y", "y", "E", "e"
					// and "d", the same letter codes that SetMarkFont and GetMarkNumberFontScale
					// recognise.
					if (price.price.price.markCode == PartnerRes.PriceCodeString1)
					{
						price.price.price.markCode = "Y";
					}
					else if (price.price.price.markCode == PartnerRes.PriceCodeString2)
					{
						price.price.price.markCode = "y";
					}
					else if (price.price.price.markCode == PartnerRes.PriceCodeString3)
					{
						price.price.price.markCode = "E";
					}
					else if (price.price.price.markCode == PartnerRes.PriceCodeString4)
					{
						price.price.price.markCode = "e";
					}
					else if (price.price.price.markCode == PartnerRes.PriceCodeString5)
					{
						price.price.price.markCode = "d";
					}
				}
			}
		}
		//値段文字→イメージ
		public override void Make(EncodeTransfer et)
		{
			// Without the owner chain, Make returns with the old bitmap left as it was.
			if(this.owner==null)
			{
				return;
			}
			if (this.owner.owner == null)
			{
				return;
			}
			if (this.owner.owner.owner == null)
			{
				return;
			}
			if (this.owner.owner.owner.owner == null)
			{
				return;
			}
			if (this.owner.owner.owner.owner.owner == null)
			{
				return;
			}

			FontManager fontManager = this.owner.owner.owner.owner.owner.fontManager;

			// showData is what gets written back to owner.inputData in the finally block. When the
			// input is empty, inputData therefore ends up holding defaultText.
			string showData = this.owner.inputData;
			try
			{
				// The previous image is released first. If an exception follows, itemBmp stays
				// null, and the next Paint calls Make again.
				if (this.owner.itemBmp != null)
				{
					this.owner.itemBmp.Dispose();
					this.owner.itemBmp = null;
				}

				string tmpData = this.owner.inputData;
				if (this.owner.inputData == "")
				{
					tmpData = this.owner.defaultText;
				}
				showData = tmpData;

				//１桁目の０と区切り文字は非表示
				if (tmpData.Length > 0)
				{
					char c = tmpData[0];
					// Strips leading zeros and commas but keeps one character, and keeps a zero
					// that sits before '.'. For example, "0,012" becomes "12", "0.5" stays "0.5",
					// and "0" stays "0".
					while ((c == '0' || c == ',') && tmpData.Length > 1 && tmpData[1] != '.')
					{
						tmpData = tmpData.Substring(1);
						c = tmpData[0];
					}
				}

				//桁区切りが指定してあるか
				if (this.price.isInsertComma && tmpData.IndexOf(",") < 0)
				{
					//区切り変換
					int n = tmpData.LastIndexOf('.');
					// Same grouping as GetPrintSize, but skipped when the text already contains a
					// comma so that commas are not doubled.
					if (n < 0)
					{
						n = tmpData.Length;
					}
					int count = 0;
					for (int i = n; i > 0; i--)
					{
						//0までループ
						if (3 != count)
						{
							count++;
							continue;
						}
						count = 1;
						tmpData = tmpData.Insert(i, ",");
					}
				}

				//記号格納
				string markCode = this.price.price.markCode;

				//外字などは元の文字に変更
				ResetPriceMarkCodeEx(this);

				// Automatic selection replaces the main font, the mark font, the mark code, the
				// vertical alignment and the gap with values that DiscountAutoFont computes for
				// owner.width. The mark code it returns is replaced again by the saved code near
				// the end of the mark branch.
				if (this.price.selectFont.isAutoSelectFont)
				{
					DiscountAutoFont discountFont = new DiscountAutoFont(
						this.owner.myFont,
						this.price.selectFont,
						this.owner.width,
						tmpData,
						this.price.price.markCode,
						et,
						fontManager);

					//フォント反映
					this.owner.myFont = discountFont.priceFont.Copy();
					this.price.price.markFont = discountFont.markFont.Copy();
					this.price.price.align = discountFont.priceAlign;
					this.price.price.markCode = discountFont.markData;
					this.price.price.priceMarkInterval = discountFont.priceMarkInterval;
				}

				// center and right mark the start and end of the inked span along x. When Reverse
				// is on, the area outside that span is filled before inverting.
				bool isDrawReverce = false;
				int center = 0;
				int right = 0;
				Bitmap markImg = null;

				// An empty mark code skips all compositing and renders only the number.
				if (this.price.price.markCode.Length > 0)
				{
					//記号が含まれているか
					if (LayoutItemBase.FontIsStyle(this.owner.myFont, FontPartnerStyle.Reverse))
					{
						//リバースなら記号を作ってからリバースをかける
						isDrawReverce = true;
						// Reverse is removed before drawing so the mark and the price can be
						// composited on white, and it is added back after compositing.
						this.owner.myFont.style -= (Byte)FontPartnerStyle.Reverse;
						this.price.price.markFont.style -= (Byte)FontPartnerStyle.Reverse;
					}

					//記号部
					Bitmap markImgTmp = DalvenexFontAndBarcodeAPI.MakeText(this.price.price.markFont, this.price.price.markCode, et);
					// White is made transparent so the mark's blank pixels do not cover the price
					// where the two images overlap.
					markImgTmp.MakeTransparent(Color.White);

					// Space left for the number is the layout width minus the mark and the gap.
					// For example, 177 − 40 − 5 leaves 132. A negative value means no room, so the
					// text is rendered at owner.width instead.
					int priceWidth = this.owner.align.width - markImgTmp.Width - this.price.price.priceMarkInterval;
					int priceWidthTmp = priceWidth;
					if (priceWidth < 0)
					{
						priceWidthTmp = this.owner.width;
					}

					//値段部
					markImg = DalvenexFontAndBarcodeAPI.MakeText(this.owner.myFont, tmpData, et, this.owner.align.align, priceWidthTmp);
					markImg.MakeTransparent(Color.White);
					// When there was no room, priceWidthTmp becomes 0. Every later DrawImage of
					// the price checks for this, so only the mark is drawn.
					priceWidthTmp = priceWidth < 0 ? 0 : markImg.Width;

					//値段処理用
					string priceData = tmpData.Replace(",", "");
					// Measured without commas so that the top and bottom blank rows reflect the
					// digits only.
					Bitmap priceImgTmp = DalvenexFontAndBarcodeAPI.MakeText(this.owner.myFont, priceData, et);
					priceImgTmp.MakeTransparent(Color.White);
					int sizeTmp = priceWidthTmp + markImgTmp.Width + this.price.price.priceMarkInterval;

					//オーバーフロー
					if (priceWidthTmp + this.price.price.priceMarkInterval < 0 || markImgTmp.Width + this.price.price.priceMarkInterval < 0)
					{
						sizeTmp = markImgTmp.Width > priceWidthTmp ? markImgTmp.Width : priceWidthTmp;
					}

					//チェック用ビットマップデータ
					Int32 topSpace, underSpace;
					// topSpace and underSpace are the blank rows above and below the digits.
					// resultHeight is the inked height that remains.
					ImageTransfer.GetImageSize(priceImgTmp, out topSpace, out underSpace);
					int resultHeight = markImg.Height - topSpace - underSpace;
					priceImgTmp.Dispose();

					Int32 topSpaceM, underSpaceM;
					ImageTransfer.GetImageSize(markImgTmp, out topSpaceM, out underSpaceM);
					int markHeight = markImgTmp.Height - topSpaceM - underSpaceM;

					//記号、値段結合部

					//範囲外の処理
					int maxWidth = sizeTmp > this.owner.width ? this.owner.width : sizeTmp;
					// The canvas is clipped to owner.width and is as tall as the taller image, on
					// a white background.
					Bitmap combiImg = new Bitmap(maxWidth, markImg.Height > markImgTmp.Height ? markImg.Height : markImgTmp.Height);
					Graphics combiGra = Graphics.FromImage(combiImg);
					combiGra.FillRectangle(Brushes.White, new Rectangle(0, 0, combiImg.Width, combiImg.Height));

					// Mark first: the mark is placed where the aligned number text begins inside
					// its image. The price image is drawn shifted right by the mark width plus the
					// gap.
					if (this.price.isMarkBeforePrice)
					{
						//値段記号が前
						//記号の書き出し幅計算
						int leftX = 0;
						int priceDrawWidth = DalvenexFontAndBarcodeAPI.GetTextWidth(this.owner.myFont, tmpData, et);
						int capturePriceWidth = priceDrawWidth;

						// Only Center and Right shift the text. Left and any other alignment keep
						// leftX 0, and a negative offset is also clamped to 0.
						switch (this.owner.align.align)
						{
							case HorAlign.Center:
							{
								priceDrawWidth = (priceWidthTmp - priceDrawWidth) / 2;
								leftX = priceDrawWidth;

								if(priceDrawWidth < 0)
								{
									leftX = 0;
								}
							}
							break;
							case HorAlign.Right:
							{
								priceDrawWidth = priceWidthTmp - priceDrawWidth;
								leftX = priceDrawWidth;

								if (priceDrawWidth < 0)
								{
									leftX = 0;
								}
							}
							break;
						}

						//リバース用
						center = leftX;
						// From here on, sizeTmp is the x position of the price image, no longer
						// the canvas width.
						sizeTmp = markImgTmp.Width + this.price.price.priceMarkInterval;
						if (sizeTmp < 0)
						{
							sizeTmp = 0;
						}
						// The inked span ends after the mark offset, the price text width and
						// leftX.
						right = sizeTmp + capturePriceWidth + leftX;

						// When the price is taller, the mark moves inside the canvas. Top
						// alignment lines up the first inked rows. Otherwise the last inked rows
						// line up. For example, with topSpace 4, resultHeight 20, markHeight 10
						// and topSpaceM 2, y is 12, so the mark's ink covers rows 14–24, the same
						// bottom as the digits.
						if(markImg.Height >= markImgTmp.Height)
						{
							if(this.price.price.align == PriceAlign.Top)
							{
								int y = topSpace - topSpaceM;
								combiGra.DrawImage(markImgTmp, leftX, y);
								if (priceWidthTmp > 0)
								{ 
									combiGra.DrawImage(markImg, sizeTmp, 0);
								}
							}
							else
							{
								//underSpace
								int y = topSpace + resultHeight - markHeight - topSpaceM;
								combiGra.DrawImage(markImgTmp, leftX, y);
								if (priceWidthTmp > 0)
								{ 
									combiGra.DrawImage(markImg, sizeTmp, 0);
								}
							}
						}
						else
						{
							//値段記号のほうがでかい
							if (this.price.price.align == PriceAlign.Top)
							{
								// When the mark is taller, the mark stays at y 0 and the price
								// image is shifted down by the matching offset instead.
								int y = topSpaceM - topSpace;
								combiGra.DrawImage(markImgTmp, leftX, 0);
								if (priceWidthTmp > 0)
								{ 
									combiGra.DrawImage(markImg, sizeTmp, y);
								}
							}
							else
							{
								int y = topSpaceM + markHeight - resultHeight - topSpace;
								combiGra.DrawImage(markImgTmp, leftX, 0);
								if (priceWidthTmp > 0)
								{ 
									combiGra.DrawImage(markImg, sizeTmp, y);
								}
							}
						}
					}
					else
					{
						//値段記号処理が後
						//リバース用
						int modLeftX = markImg.Width;
						// Mark after: leftX becomes the x where the number text ends inside its
						// image, and the mark follows it after the gap.
						int capturePrice = DalvenexFontAndBarcodeAPI.GetTextWidth(this.owner.myFont, tmpData, et);
						int leftX = capturePrice;
						// Left caps the text end at the price area. Center adds half the spare
						// width. Right and other alignments use the full price image width.
						switch(this.owner.align.align)
						{
							case HorAlign.Left:
							{
								//左詰め
								if (leftX > priceWidthTmp)
								{
									leftX = priceWidthTmp;
								}
								modLeftX = leftX;
							}
							break;
							case HorAlign.Center:
							{
								//中央寄せ
								leftX = ((priceWidthTmp - leftX) / 2) + leftX;
								if (leftX > priceWidthTmp)
								{
									leftX = priceWidthTmp;
								}
								modLeftX = leftX;
							}
							break;
						}

						//リバース用
						center = modLeftX - capturePrice;
						// The mark's x position. A negative gap that would push it below 0 is
						// clamped.
						sizeTmp = modLeftX + this.price.price.priceMarkInterval;
						if(sizeTmp < 0)
						{
							sizeTmp = 0;
						}
						right = sizeTmp + markImgTmp.Width;

						if(markImg.Height >= markImgTmp.Height)
						{
							if(this.price.price.align == PriceAlign.Top)
							{
								int y = topSpace - topSpaceM;
								if (priceWidthTmp > 0)
								{ 
									combiGra.DrawImage(markImg, 0, 0);
								}
								combiGra.DrawImage(markImgTmp, sizeTmp, y);
							}
							else
							{
								//underSpace
								int y = topSpace + resultHeight - markHeight - topSpaceM;
								if (priceWidthTmp > 0)
								{ 
									combiGra.DrawImage(markImg, 0, 0);
								}
								combiGra.DrawImage(markImgTmp, sizeTmp, y);
							}
						}
						else
						{
							//値段記号のほうがでかい
							if (this.price.price.align == PriceAlign.Top)
							{
								int y = topSpaceM - topSpace;
								if (priceWidthTmp > 0)
								{ 
									combiGra.DrawImage(markImg, 0, y);
								}
								combiGra.DrawImage(markImgTmp, sizeTmp, 0);

							}
							else
							{
								int y = topSpaceM + markHeight - resultHeight - topSpace;
								if (priceWidthTmp > 0)
								{ 
									combiGra.DrawImage(markImg, 0, y);
								}
								combiGra.DrawImage(markImgTmp, sizeTmp, 0);
							}
						}
					}

					// The composite replaces the rendered price bitmap, and both source images are
					// released.
					markImg.Dispose();
					markImg = combiImg;
					markImgTmp.Dispose();

					// The code saved before ResetPriceMarkCodeEx and auto selection is put back,
					// so placeholder codes survive each call to Make.
					this.price.price.markCode = markCode;
				}
				else
				{
					// With no mark, the number is aligned within the full layout width.
					markImg = DalvenexFontAndBarcodeAPI.MakeText(this.owner.myFont, tmpData, et, this.owner.align.align, this.owner.align.width);
				}

				if (isDrawReverce)
				{
					//リバース設定
					this.owner.myFont.style |= FontPartnerStyle.Reverse;
					this.price.price.markFont.style |= FontPartnerStyle.Reverse;

					// Equal alignment treats the whole image as inked, so no margin is filled.
					if(this.owner.align.align == HorAlign.Equal)
					{
						center = 0;
						right = markImg.Width;
					}

					Graphics g = Graphics.FromImage(markImg);
					// Margins left of center and right of right are painted black before the image
					// goes through ImageTransfer.GetReverse.
					if(center > 0)
					{
						g.FillRectangle(Brushes.Black, new RectangleF(0, 0, center, markImg.Height));
					}
					if(right < markImg.Width)
					{
						g.FillRectangle(Brushes.Black, new RectangleF(right, 0, markImg.Width - right, markImg.Height));
					}
					g.Dispose();

					markImg = ImageTransfer.GetReverse(ImageTransfer.GetBytes(markImg), markImg.Width, markImg.Height);
				}

				// PartnerItemBitmap is built from markImg, and markImg is released right
				// afterwards.
				this.owner.itemBmp = new PartnerItemBitmap(markImg);
				if (markImg != null)
				{
					markImg.Dispose();
				}
			}
			catch
			{
				//エラーが発生した場合は、文字列の描画を行わない。
			}
			finally
			{
				this.owner.inputData = showData;
			}
		}
		//値段アイテムのサイズ確定
		public override void MakeSize(EncodeTransfer et)
		{
			try
			{
				// The placeholder for sizing is printLen nines. For example, printLen 4 gives
				// "9999", or "9,999" when commas are on.
				this.owner.defaultText = "";
				for (Int32 i = 0; i < this.owner.item.printLen; i++)
				{
					this.owner.defaultText += "9";
				}

				string strPrice = this.owner.defaultText;

				//桁区切りが指定してあるか
				if (this.price.isInsertComma)
				{
					//区切り変換
					int n = strPrice.LastIndexOf('.');
					if (n < 0)
					{
						n = strPrice.Length;
					}
					int count = 0;
					for (int i = n; i > 0; i--)
					{
						//0までループ
						if (3 != count)
						{
							count++;
							continue;
						}
						count = 1;
						strPrice = strPrice.Insert(i, ",");
					}
				}

				// Only the combined height is kept. The width is reset to align.width at the end,
				// whatever was measured.
				Bitmap priceImg = DalvenexFontAndBarcodeAPI.MakeText(this.owner.myFont, strPrice, et);

				if (this.price.price.markCode.Length > 0)
				{
					//値段記号が不要の場合は合成られない
					Bitmap markImg = DalvenexFontAndBarcodeAPI.MakeText(this.price.price.markFont, this.price.price.markCode, et);
					// The canvas width is price + mark + gap, with the same fallback to the wider
					// image when the gap makes a sum negative.
					int margeWidth = priceImg.Width + markImg.Width + this.price.price.priceMarkInterval;
					//オーバーフロー対策
					if (priceImg.Width + this.price.price.priceMarkInterval < 0 || markImg.Width + this.price.price.priceMarkInterval < 0)
					{
						margeWidth = markImg.Width > priceImg.Width ? markImg.Width : priceImg.Width;
					}
					Bitmap newImg = new Bitmap(margeWidth, priceImg.Height > markImg.Height ? priceImg.Height : markImg.Height);
					Graphics g = Graphics.FromImage(newImg);

					// The shorter image is bottom-aligned to the taller one. Make's top/bottom ink
					// alignment does not apply here.
					if(this.price.isMarkBeforePrice)
					{
						margeWidth = markImg.Width + this.price.price.priceMarkInterval;
						//オーバーフロー対策
						if (margeWidth < 0)
						{
							margeWidth = 0;
						}

						if (priceImg.Height >= markImg.Height)
						{
							//値段より低い文字　下詰め
							g.DrawImage(markImg, 0, priceImg.Height - markImg.Height);
							g.DrawImage(priceImg, margeWidth, 0);
						}
						else
						{
							//値段より高い文字
							g.DrawImage(markImg, 0, 0);
							g.DrawImage(priceImg, margeWidth, markImg.Height - priceImg.Height);
						}
					}
					else
					{
						margeWidth = priceImg.Width + this.price.price.priceMarkInterval;
						//オーバーフロー対策
						if (margeWidth < 0)
						{
							margeWidth = 0;
						}
						if (priceImg.Height >= markImg.Height)
						{
							//値段より低い文字　下詰め
							g.DrawImage(priceImg, 0, 0);
							g.DrawImage(markImg, margeWidth, priceImg.Height - markImg.Height);
						}
						else
						{
							//値段より高い文字
							g.DrawImage(priceImg, 0, markImg.Height - priceImg.Height);
							g.DrawImage(markImg, margeWidth, 0);
						}
					}

					priceImg.Dispose();
					priceImg = newImg;

					markImg.Dispose();
				}

				// The height never goes below 16.
				this.owner.height = priceImg.Height;
				if (this.owner.height < 16)
				{
					this.owner.height = 16;
				}
				priceImg.Dispose();

				this.owner.width = this.owner.align.width;

			}
			catch
			{
			}
		}
		/// <summary>
		/// Rebuilds the mark font and code from a size ratio sfMark, such as the value
		/// GetMarkNumberFontScale returns. It does nothing when there is no mark code or no owner
		/// chain.
		/// </summary>
		internal void SetMarkFont(float sfMark)
		{
			if(this.owner == null)
			{
				return;
			}
			if (this.owner.owner == null)
			{
				return;
			}
			if (this.owner.owner.owner == null)
			{
				return;
			}
			if (this.owner.owner.owner.owner == null)
			{
				return;
			}
			if (this.owner.owner.owner.owner.owner == null)
			{
				return;
			}

			FontManager fontManager = this.owner.owner.owner.owner.owner.fontManager;
			//値段記号部の文字がある
			if (this.price.price.markCode.Length > 0)
			{
				foreach(NeoFont xFont in fontManager.fonts)
				{
					//同じフォントから
					if (xFont.id != this.owner.myFont.fontNo)
					{
						continue;
					}

					//値段フォントの場合変更
					if (xFont.attribute == FontAttribute.Price)
					{
						//値段フォントなら文字を使う
						this.price.price.markFont = this.owner.myFont.Copy();
						// With a price font, letter codes are kept. Any other code is mapped by
						// ratio: above 0.85 gives "Y" for PriceSymbol1 and "E" otherwise, and
						// between 0.65 and 0.85 gives "y" or "e". Any other value, including
						// exactly 0.85, gives "d".
						if (this.price.price.markCode != "Y" && 
							this.price.price.markCode != "y" && 
							this.price.price.markCode != "E" && 
							this.price.price.markCode != "e" && 
							this.price.price.markCode != "d")
						{
							//マーク文字も変更
							float sf = sfMark;
							if (sf > 0.85)
							{
								if (this.price.price.markCode == PartnerRes.PriceSymbol1)
								{
									this.price.price.markCode = "Y";
								}
								else
								{
									this.price.price.markCode = "E";
								}
							}
							else if (sf > 0.65 && sf < 0.85)
							{
								if (this.price.price.markCode == PartnerRes.PriceSymbol1)
								{
									this.price.price.markCode = "y";
								}
								else
								{
									this.price.price.markCode = "e";
								}
							}
							else
							{
								//なにもわからん場合はけぇ。
								this.price.price.markCode = "d";
							}
						}
					}
					else
					{
						float fontScale = this.price.price.markFont.height;
						//半角値段記号　円を使う
						this.price.price.markFont = new neoXPartner.neoXItemFont();
						this.price.price.markFont.fontNo = 1000;

						//マーク強制
						float markScale = 0;
						// With a non-price font, a letter code fixes the scale: 1 for Y/E, 0.75
						// for y/e and 0.5 for d. Any other code keeps 0 and falls back to sfMark.
						if (this.price.price.markCode == "Y" || this.price.price.markCode == "E")
						{
							markScale = 1;
						}
						else if (this.price.price.markCode == "y" || this.price.price.markCode == "e")
						{
							markScale = 0.75f;
						}
						else if (this.price.price.markCode == "d")
						{
							markScale = 0.5f;
						}

						// Y and y become PriceSymbol1, and every other code becomes PriceSymbol2.
						if (markScale > 0)
						{
							//大中小変更
							if (this.price.price.markCode == "Y" || this.price.price.markCode== "y")
							{
								this.price.price.markCode = PartnerRes.PriceSymbol1;
							}
							else
							{
								this.price.price.markCode = PartnerRes.PriceSymbol2;
							}

							// Outline fonts scale the item font size. Bitmap fonts multiply the
							// font's native pixel size by the item size multiplier, then by the
							// scale.
							if (xFont.isOutLine)
							{
								this.price.price.markFont.width = (short)((float)this.owner.myFont.width * markScale);
								this.price.price.markFont.height = (short)((float)this.owner.myFont.height * markScale);
							}
							else
							{
								this.price.price.markFont.width = (short)((float)xFont.fontWidth * this.owner.myFont.width * markScale);
								this.price.price.markFont.height = (short)((float)xFont.fontHeight * this.owner.myFont.height * markScale);
							}
						}
						else
						{
							//大中小を文字に合わせて変更
							markScale = sfMark;
							// Same size rule as above, but using the caller's ratio.
							if (xFont.isOutLine)
							{
								//固定スケール値だとオーバーフローが発生するかも。。
								this.price.price.markFont.width = (short)((float)this.owner.myFont.width * markScale);
								this.price.price.markFont.height = (short)((float)this.owner.myFont.height * markScale);
							}
							else
							{
								this.price.price.markFont.width = (short)((float)xFont.fontWidth * this.owner.myFont.width * markScale);
								this.price.price.markFont.height = (short)((float)xFont.fontHeight * this.owner.myFont.height * markScale);
							}
						}

						// PriceSymbol2 is given half the computed width.
						if (this.price.price.markCode == PartnerRes.PriceSymbol2)
						{
							this.price.price.markFont.width = (short)((float)this.price.price.markFont.width / 2f);
						}
					}
					this.price.price.markFont.style = this.owner.myFont.style;
				}
			}
		}
		/// <summary>
		/// Set by Resize when the drag runs along the text direction, in which case only the layout
		/// width changes and the font is not scaled. It stays true until EndResize clears it.
		/// </summary>
		private bool resizeAlignWidth = false;
		/// <summary>
		/// When true, Resize and EndResize also scale the mark font and gap; otherwise only the
		/// number changes. EndResize sets it back to false.
		/// </summary>
		public bool MarkResize
		{
			get { return markResize; }
			set { markResize = value; }
		}
		private bool markResize = false;
		//値段文字列のリサイズ
		public override void Resize(int xResize, int yResize, ref int resizeTo, EncodeTransfer et)
		{
			//生値形式で来る！
			Int32 x, y;
			// Starts from the item's current on-screen rectangle. Width and height are swapped for
			// 90° and 270° so the cases below work in screen axes.
			this.owner.GetShowCoordinate(out x, out y);
			int width = this.owner.wModifiedTmp;
			int height = this.owner.hModifiedTmp;
			switch(this.owner.item.printProperty.rotate)
			{
				case ItemRotate.Rotate90:
				case ItemRotate.Rotate270:
				{
					height = this.owner.wModifiedTmp;
					width = this.owner.hModifiedTmp;
				}
				break;
			}

			// Each resizeTo code sets which edges follow the point. Code 1 moves x and y and
			// shrinks by the distance moved. Code 2 sets both sizes from x and y. Code 3 moves x
			// and sets the height. Code 4 moves y and sets the width. Codes 5 and 6 move x or set
			// the width. Codes 8 and 7 do the same for y.
			switch (resizeTo)
			{
				case 1:
				{
					width -= (xResize - x);
					height -= (yResize - y);
					x = xResize;
					y = yResize;
				}
				break;
				case 2:
				{
					width = (xResize - x);
					height = (yResize - y);
				}
				break;
				case 3:
				{
					width -= (xResize - x);
					x = xResize;
					height = (yResize - y);
				}
				break;
				case 4:
				{
					height -= (yResize - y);
					y = yResize;
					width = (xResize - x);
				}
				break;
				case 5:
				{
					width -= (xResize - x);
					x = xResize;
				}
				break;
				case 6:
				{
					width = (xResize - x);
				}
				break;
				case 8:
				{
					height -= (yResize - y);
					y = yResize;
				}
				break;
				case 7:
				{
					height = (yResize - y);
				}
				break;
			}
			//この式はプロに一致
			float sfWidth = (float)width / (float)this.owner.wModifiedTmp;
			// The width scale is relative to wModifiedTmp, while the height scale is relative to
			// owner.height.
			float sfHeight = (float)height / (float)this.owner.height;

			// The layout width grows by the same amount as the rectangle. For example, dragging
			// from 200 to 250 turns 177 into 227, before the mark width and gap are subtracted.
			int newAlignWidth = width - this.owner.wModifiedTmp + this.owner.align.width;

			// Edges 5 and 6 run along the text when unrotated, and edges 7 and 8 do so after a 90°
			// or 270° turn. Those drags only change the layout width.
			switch(this.owner.item.printProperty.rotate)
			{
				case ItemRotate.Rotate0:
				case ItemRotate.Rotate180:
				{
					//回転0の場合はいいよ
					if (resizeTo == 5 || resizeTo == 6)
					{
						resizeAlignWidth = true;
					}
				}
				break;
				case ItemRotate.Rotate90:
				case ItemRotate.Rotate270:
				{
					//回転90の場合は変更
					sfWidth = (float)height / (float)this.owner.wModifiedTmp;
					sfHeight = (float)width / (float)this.owner.height;

					newAlignWidth = height - this.owner.wModifiedTmp + this.owner.align.width;
					if (resizeTo == 7 || resizeTo == 8)
					{
						resizeAlignWidth = true;
					}
				}
				break;
			}

			//マーク文字による配置幅移動
			if (this.price.price.markCode.Length > 0)
			{
				// A temporary rendering of the mark gives its width, which is removed from the new
				// layout width together with the gap.
				Bitmap mark = DalvenexFontAndBarcodeAPI.MakeText(this.price.price.markFont, this.price.price.markCode, et);
				newAlignWidth -= (mark.Width + this.price.price.priceMarkInterval);
				mark.Dispose();
			}

			// newFontHeight scales myFont.width and newFontWidth scales myFont.height. EndResize
			// writes them back crosswise, so each value returns to the field it came from.
			int newFontHeight = Convert.ToInt32(sfWidth * this.owner.myFont.width);
			int newFontWidth = Convert.ToInt32(sfHeight * this.owner.myFont.height);
			int newFontInterval = Convert.ToInt32(sfWidth * this.owner.myFont.interval);
			//値段記号
			if (this.price.price.markCode.Length > 0 && markResize)
			{
				//記号のリサイズが有効
				//オーバーフロー対策
				int newMarkWidth = Convert.ToInt32(sfWidth * this.price.price.markFont.width);
				int newMarkInterval = Convert.ToInt32(sfWidth * this.price.price.priceMarkInterval);
				int newMarkHeight = Convert.ToInt32(sfHeight * this.price.price.markFont.height);

				//配置幅計算方法が変わる
				newAlignWidth = Convert.ToInt32(sfWidth * this.owner.align.width - newMarkWidth - newMarkInterval);

				// For a font-scaling drag, the mark must stay within 16–900 and its gap within the
				// sbyte range. Otherwise the step is dropped and the previous preview remains.
				if (!resizeAlignWidth)
				{
					if (newMarkHeight < 16 || newMarkHeight > 900)
					{
						return;
					}
					if (newMarkInterval < -128 || newMarkInterval > 127)
					{
						return;
					}
					if (newMarkWidth < 16 || newMarkWidth > 900)
					{
						return;
					}
				}
			}

			if (resizeAlignWidth)
			{
				//オーバーフロー対策
				int cWidth = (this.owner.item.printProperty.rotate == ItemRotate.Rotate0 || this.owner.item.printProperty.rotate == ItemRotate.Rotate180) ? width : height;
				// A layout-width drag is refused only when it would fall below 16 while shrinking,
				// or exceed text_TextBoxWidthMax while growing.
				if (newAlignWidth < 16 && cWidth < this.owner.width)
				{
					return;
				}
				if (newAlignWidth > neoXConst.text_TextBoxWidthMax && cWidth > this.owner.width)
				{
					return;
				}
			}
			else
			{
				//この数字だと1Mを越え、異常なくらいに移動してしまう
				//このへんは前段階でチェック下方が良いと思う・・
				//オーバーフロー対策
				if (newFontHeight < 16 || newFontHeight > 900)
				{
					// Font-scaling drags need both sizes within 16–900 and the spacing within the
					// sbyte range. Otherwise nothing is stored.
					return;
				}
				if (newFontWidth < 16 || newFontWidth > 900)
				{
					return;
				}
				if (newFontInterval < -128 || newFontInterval > 127)
				{
					return;
				}
			}

			// The accepted rectangle is stored in the modify fields, in item axes, with width and
			// height swapped back for rotated items.
			if (this.owner.item.printProperty.rotate == ItemRotate.Rotate0 || this.owner.item.printProperty.rotate == ItemRotate.Rotate180)
			{
				this.owner.SetShowCoordinate(x, y, out int xm, out int ym, width, height);
				this.owner.xModify = xm;
				this.owner.yModify = ym;
				this.owner.widthModify = width;
				this.owner.heightModify = height;
			}
			else
			{
				this.owner.SetShowCoordinate(x, y, out int xm, out int ym, height, width);
				this.owner.xModify = xm;
				this.owner.yModify = ym;
				this.owner.widthModify = height;
				this.owner.heightModify = width;
			}

		}
		//値段表示文字修正完了
		public override void EndResize(EncodeTransfer et)
		{
			//生値形式で来る
			Int32 x, y;
			this.owner.GetShowCoordinate(out x, out y);
			int width = this.owner.wModifiedTmp;
			int height = this.owner.hModifiedTmp;
			switch(this.owner.item.printProperty.rotate)
			{
				case ItemRotate.Rotate90:
				case ItemRotate.Rotate270:
				{
					height = this.owner.wModifiedTmp;
					width = this.owner.hModifiedTmp;
				}
				break;
			}

			//記号込みの仕様体の高さ取得
			float sfWidth = (float)this.owner.widthModify / (float)this.owner.width;
			float sfHeight = (float)this.owner.heightModify / (float)this.owner.height;

			int newFontHeight = Convert.ToInt32(sfWidth * this.owner.myFont.width);
			int newFontWidth = Convert.ToInt32(sfHeight * this.owner.myFont.height);
			int newFontInterval = Convert.ToInt32(sfWidth * this.owner.myFont.interval);
			//値段記号
			if (this.price.price.markCode.Length > 0 && markResize)
			{
				//記号のリサイズが有効
				//オーバーフロー対策
				int newMarkWidth = Convert.ToInt32(sfWidth * this.price.price.markFont.width);
				int newMarkInterval = Convert.ToInt32(sfWidth * this.price.price.priceMarkInterval);
				int newMarkHeight = Convert.ToInt32(sfHeight * this.price.price.markFont.height);
				// The mark height is always scaled here. Its width and gap are scaled only when
				// the font itself is being resized.
				this.price.price.markFont.height = (short)newMarkHeight;

				if (!resizeAlignWidth)
				{
					this.price.price.priceMarkInterval = (SByte)newMarkInterval;
					this.price.price.markFont.width = (short)newMarkWidth;
					this.owner.align.width = Convert.ToInt16(sfWidth * this.owner.align.width);
					if (this.owner.align.width < 16)
					{
						this.owner.align.width = 16;
					}
				}
				else
				{
					// A layout-width drag adds the width change to align.width without scaling
					// anything.
					int newAlignWidth = 
						this.owner.widthModify - this.owner.width + this.owner.align.width;
					this.owner.align.width = (Int16)newAlignWidth;
				}
			}
			else
			{
				int newAlignWidth = 
					this.owner.widthModify - this.owner.width + this.owner.align.width;
				this.owner.align.width = (Int16)newAlignWidth;
			}

			// The font is rescaled only for drags that were not along the text direction.
			if (!resizeAlignWidth)
			{
				this.owner.myFont.height = (Int16)newFontWidth;
				this.owner.myFont.width = (Int16)newFontHeight;
				this.owner.myFont.interval = (SByte)newFontInterval;
			}
			//幅をリセット
			this.owner.SetModified(false);
			// Sizes are committed first, then MakeSize recomputes the height. The order matters
			// because MakeSize resets owner.width to align.width, which the next line then
			// overrides with the dragged width.
			resizeAlignWidth = false;

			MakeSize(et);

			// Auto font selection starts again from the new font height, and Make then renders
			// with the updated settings.
			this.owner.width = this.owner.widthModify;

			//フォント設定を自動にリセット
			this.price.selectFont.autoSelectFontSize = this.owner.myFont.height;

			//値段を作成
			Make(et);

			markResize = false;
		}
		//表示の描画
		public override void Paint(Graphics g, float scalePercent, EncodeTransfer et)
		{
			// Builds the image lazily when none exists or when it is empty.
			if (this.owner.itemBmp == null || this.owner.itemBmp.IsZero())
			{
				//値段を作成
				Make(et);
			}

			if (this.owner.itemBmp != null && !this.owner.itemBmp.IsZero())
			{
				if (this.owner.item.printProperty.isTransparent)
				{
					this.owner.itemBmp.MakeTransparentWhite();
				}

				Bitmap bmp = this.owner.itemBmp.bmp;

				//フォント開始位置
				float ofsX = this.owner.item.x;
				float ofsY = this.owner.item.y;

				//フォントサイズ
				float w = bmp.Width;
				float h = bmp.Height;

				//回転した画像を作成
				Bitmap ItemImg = (Bitmap)bmp.Clone();
				// Works on a clone so the cached bitmap stays unrotated. Each case shifts the
				// offset by the rotated size so that item.x and item.y stay the anchor after the
				// turn.
				switch(this.owner.item.printProperty.rotate)
				{
					//0度
					case ItemRotate.Rotate0:
						break;
					//90度
					case ItemRotate.Rotate90:
						ItemImg.RotateFlip(RotateFlipType.Rotate270FlipNone);
						//X、Y座標調整
						ofsY -= ItemImg.Height;
						break;
					//180度
					case ItemRotate.Rotate180:
						ItemImg.RotateFlip(RotateFlipType.Rotate180FlipNone);
						//X、Y座標調整
						ofsY -= ItemImg.Height;
						ofsX -= ItemImg.Width;
						break;
					//270度
					case ItemRotate.Rotate270:
						ItemImg.RotateFlip(RotateFlipType.Rotate90FlipNone);
						//X、Y座標調整
						ofsX -= ItemImg.Width;
						break;
				}

				// Only items that print, or print by formula, are drawn. Both position and size
				// are scaled by scalePercent/100, so at 50 an item at x 100 appears at 50.
				ItemPrintOutEnum printOutEnum = this.owner.GetPrintOutEnum();

				if (printOutEnum == ItemPrintOutEnum.PrintOut || printOutEnum == ItemPrintOutEnum.FormulaPrintOut)
				{
					//印字物ならば印刷する。
					g.DrawImage(
						ItemImg,
						new RectangleF(ofsX * scalePercent / 100, ofsY * scalePercent / 100, ItemImg.Width * scalePercent / 100, ItemImg.Height * scalePercent / 100),
						new RectangleF(0, 0, ItemImg.Width, ItemImg.Height),
						GraphicsUnit.Pixel);
				}

				ItemImg.Dispose();
			}
		}
		private bool isDisposed = false;
		/// <summary>
		/// Only records that disposal happened. owner.itemBmp is not released here.
		/// </summary>
		public override void Dispose()
		{
            if (this.isDisposed)
            {
                return;
            }
			this.isDisposed = true;
			return;
		}

		public override string ToString()
		{
			return base.ToString();
		}

		/// <summary>
		/// 価格表示の数字の部分のフォント倍率を取得します。
		/// </summary>
		/// <returns></returns>
		public float GetMarkNumberFontScale()
		{
			float ret = 1;
			NeoFont mNFont = this.owner.owner.owner.owner.owner.fontManager.GetFont((Int32)this.owner.myFont.fontNo);
			NeoFont priceNFont = this.owner.owner.owner.owner.owner.fontManager.GetFont((Int32)this.price.price.markFont.fontNo);

			// With a price main font, the ratio comes from the letter code: 1 for Y/E, 0.75 for
			// y/e, and 0.5 for anything else.
			if (mNFont.attribute == FontAttribute.Price)
			{
				//メイン印字が価格字体
				switch (this.price.price.markCode)
				{
					case "Y":
					case "E":
						ret = 1;
						break;
					case "y":
					case "e":
						ret = 0.75f;
						break;
					default:
						ret = 0.5f;
						break;
				}
			}
			else
			{
				//メイン印字が普通のフォント
				float markSize = priceNFont.isOutLine ? this.price.price.markFont.height : this.price.price.markFont.height * priceNFont.fontHeight;
				// Otherwise both heights are turned into pixels. Outline fonts use the height as
				// given, and bitmap fonts multiply it by the native height. The result is mark
				// over main, so a 24 mark against a 32 main gives 0.75.
				float mainSize = mNFont.isOutLine ? this.owner.myFont.height : this.owner.myFont.height * mNFont.fontHeight;
				ret = markSize / mainSize;
			}

			return ret;
		}
	}
}

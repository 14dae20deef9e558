/*
 * Handles a mouse press on the label layout canvas, either placing a new item chosen in the
 * add-item bar or selecting, moving and resizing items already on the layout. The press point is
 * turned from screen pixels into layout units by removing the ruler offset and dividing by the
 * zoom scale, and both branches work from that converted point. When
 * AddItemBar.addItem.addItemString is non-empty, an item of the matching kind is built and
 * registered with the child layout. Input-sourced items outside print layouts also get a preset
 * column, the created items are kept in AddItemBar.addItem.newItems, and adding is set. Otherwise
 * the handler hit-tests groups, updates the active selection, arms moving or resizing state, and
 * redraws through RefreshView.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Infragistics.Win.UltraWinEditors;
using neoXPartner;

namespace neoXPartner
{
    /// <summary>
    /// レイアウト編集画面を保持するユーザーコントロールクラス
    /// </summary>
    public partial class LayoutLabelView : ItemView, ILayoutCheckView, IUIAppColorSet
    {
        /// <summary>
        /// Every path that does not return early ends in RefreshView. The early returns skip that
        /// redraw: disabled press, cancelled add, item-count limit, free-size right press, cutline
        /// drag and resize start.
        /// </summary>
        private void LabelPic_MouseDown(object sender, MouseEventArgs e)
		{
			// SelfControl is the canvas picture box; cursor changes below are applied to it and
			// then mirrored to this control or to the cursor field.
			PartnerPictureBox SelfControl = labelPic;

			//権限により、マウスダウンを有効にするかどうか。
			if (this.isEnableMouseDown == false)
			{
				// isEnableMouseDown gates the whole handler; when it is false nothing happens, not
				// even focus or a redraw.
				return;
			}

			// isEnableEdit is true when IsEnableEditAll returns false. Where it is true, a pending
			// add is cancelled and moving, resizing and cutline dragging are not armed, though a
			// click still changes the selection.
			bool isEnableEdit = !DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditAll();

			// If a free-size or free-barcode layout is not yet in edit state, it is switched into
			// it and the current layout view is redrawn at once, before any item is touched.
			if (ownerChildLayout.header.isFreeSize && !ownerChildLayout.freeSize.isEdit)
			{
				ownerChildLayout.freeSize.SetEditting(true);
				// 編集状態を描画へ反映する為、RefreshView
				MainFormNeoX.GetForm().PresetRefreshCurrentLayoutView(false);
			}
			if (ownerChildLayout.header.isFreeBarcode && !ownerChildLayout.freeBarcode.isEdit)
			{
				ownerChildLayout.freeBarcode.SetEditting(true);
				// 編集状態を描画へ反映する為、RefreshView
				MainFormNeoX.GetForm().PresetRefreshCurrentLayoutView(false);
			}

			// The preset is looked up by the parent layout's header id; new input-sourced items
			// add their columns to it further down.
			Preset preset = ownerChildLayout.owner.owner.owner.presetManager.GetPreset(ownerChildLayout.owner.header.id);

			// et is refreshed from the top-level owner on each press; every Make, MakeSize,
			// MakeSingleLineHeight and GetLength call below measures with it.
			et = ownerChildLayout.owner.owner.owner.et;

			SelfControl.Focus();

			// clickFixTextGroup is cleared here and refilled only in the selection branch, so the
			// comparison near the end sees only a group captured during this press.
			this.clickFixTextGroup = null;

			// Gesture bookkeeping is reset at press time: the press timestamp, timer, the gotoLine
			// flag and the link point in raw pixels.
			this.mouseDownTime = DateTime.Now;

			timer = 0;

			gotoLine = false;

			this.linkPointM = new Point(e.X, e.Y);

			var items = ownerChildLayout.items;

			// Counts are hidden on every text item before anything else; items of other kinds fail
			// the as-cast and are skipped.
			foreach (var item in items)
			{
				var tItem = item as TextItem;
				if (tItem != null)
				{
					tItem.isShowCount = false;
				}
			}

			//自由配置項目
			if (this.ownerChildLayout.header.isFreeSize)
			{
				// In a free-size layout whose freeSize.isEdit is still false, a right press only
				// records the point in layout units as rightMouseX and rightMouseY, focuses the
				// canvas and returns without a redraw.
				if (!this.ownerChildLayout.freeSize.isEdit)
				{
					if (e.Button == MouseButtons.Right)
					{
						// Worked conversion: with e.X 250, rulerZeroX 0, a ruler size of 50 and
						// scalePercent 200, (250 - 0 - 50) / 2.0 gives 100. The Int32 cast
						// truncates toward zero, so a result of 50.5 becomes 50.
						this.ownerChildLayout.freeSize.rightMouseX = (Int32)((e.X - this.rulerZeroX - this.GetRulerSize()) / (this.ownerChildLayout.vop.scalePercent / 100F));
						this.ownerChildLayout.freeSize.rightMouseY = (Int32)((e.Y - this.rulerZeroY - this.GetRulerSize()) / (this.ownerChildLayout.vop.scalePercent / 100F));
						this.labelPic.Focus();
						return;
					}
				}
			}

			// showCurror is cleared on every press that gets this far.
			this.showCurror = false;

			#region Focus

			SelfControl.Focus();

			#endregion

			#region リンク座標

			// p1 and p2 both start at the raw press point; p1 feeds the add branch's coordinate
			// conversion and p2 the selection branch's.
			this.p1.X = e.X;
			this.p1.Y = e.Y;

			this.p2.X = e.X;
			this.p2.Y = e.Y;

			// xmoveGrid and ymoveGrid also hold the raw pixel press point, not the converted
			// layout point.
			this.xmoveGrid = e.X;
			this.ymoveGrid = e.Y;
			#endregion

			#region 右をクリック

			// A right press sets rightUp and, in free-size layouts, stores the converted point
			// again. It does not return here, so it still reaches the add or select logic below.
			if (e.Button == MouseButtons.Right)
			{
				this.rightUp = true;

				#region 自由
				if (this.ownerChildLayout.header.isFreeSize)
				{
					this.ownerChildLayout.freeSize.rightMouseX = (Int32)((e.X - this.rulerZeroX - this.GetRulerSize()) / (this.ownerChildLayout.vop.scalePercent / 100F));
					this.ownerChildLayout.freeSize.rightMouseY = (Int32)((e.Y - this.rulerZeroY - this.GetRulerSize()) / (this.ownerChildLayout.vop.scalePercent / 100F));
				}

				#endregion

			}
			#endregion

			#region 項目を追加

			// A non-empty addItemString means an add mode is armed from the add-item bar. Each
			// branch below is a separate if comparing the string with one AddItemStatus value, so
			// every branch whose value equals the string runs.
			if (AddItemBar.addItem.addItemString != "")
			{
				// isModifyImageMng starts false for each add; only the image branches set it
				// again.
				isModifyImageMng = false;

				// A right press, or a press while isEnableEdit is true, cancels the add mode: the
				// add string, pending items, new image and cursor bitmap are cleared and the arrow
				// cursor is restored before returning.
				if (e.Button == MouseButtons.Right | isEnableEdit)
				{
					AddItemBar.addItem.addItemString = "";

					AddItemBar.addItem.newItems.Clear();
					AddItemBar.addItem.newImage = null;

					AddItemBar.addItem.curseBmp = null;

					cursor = Cursors.Arrow;
					SelfControl.Cursor = Cursors.Arrow;
					return;
				}

				// The drop position is p1 converted the same way as the right-press point; new
				// items get their origin there.
				Int32 x = (Int32)((this.p1.X - this.rulerZeroX - this.GetRulerSize()) / (this.ownerChildLayout.vop.scalePercent / 100F));
				Int32 y = (Int32)((this.p1.Y - this.rulerZeroY - this.GetRulerSize()) / (this.ownerChildLayout.vop.scalePercent / 100F));

				//項目の追加処理を行う前に項目数制限チェック。
				if (this.ownerChildLayout.IsMaxItemCount(1) && AddItemBar.addItem.addItemString != AddItemStatus.AddPrintCopy)
				{
					// The limit check is skipped for AddPrintCopy, whose branch only claims a
					// print area and adds no layout item. On failure an error box is shown and the
					// add mode stays armed, since addItemString is not cleared.
					MessageBox.Show(MessageRes.MaxItemCountNotNew, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}

				#region 項目の追加

				// isFixMake is true for table, copy, beef, multi-child and disc layouts. In those
				// layouts text, barcode and price items take their print data from a fixed-data
				// entry, and plain images get no data source.
				Boolean isFixMake = (this.ownerChildLayout.owner.IsTableLayout() || this.ownerChildLayout.owner.IsCopyLayout()
					|| this.ownerChildLayout.owner.IsBeefLayout() || this.ownerChildLayout.owner.HasMultiChildLayout()) || this.ownerChildLayout.owner.IsDiscLayout();

				#region 追加
				// newItems is cleared before any branch fills it, so after the press it holds only
				// the items created by this press.
				AddItemBar.addItem.newItems.Clear();
				if (AddItemBar.addItem.addItemString == AddItemStatus.AddText || AddItemBar.addItem.addItemString == AddItemStatus.AddTextNumber
					|| AddItemBar.addItem.addItemString == AddItemStatus.AddTextAscii)
				{
					// The three text variants share construction: plain text uses its default
					// caption as text, number text allows 6 digits, and ASCII text allows 8
					// characters drawn from digits, marks and letters.
					TextItem textItem = new TextItem();
					AddItemBar.addItem.newItems.Add(textItem);
					textItem.itemBase.x = (Int16)x;
					textItem.itemBase.y = (Int16)y;

					textItem.itemBase.id = this.ownerChildLayout.keys.GetItemKey(ItemType.Text, null);

					//項目作成
					if (AddItemBar.addItem.addItemString == AddItemStatus.AddText)
					{
						textItem.itemBase.caption = this.ownerChildLayout.GetCaption(ItemType.Text, PartnerRes.DefaultCaption_text, DiscountItemType.None);
						textItem.defaultText = textItem.itemBase.caption;
					}
					if (AddItemBar.addItem.addItemString == AddItemStatus.AddTextNumber)
					{
						textItem.itemBase.caption = this.ownerChildLayout.GetCaption(ItemType.Text, PartnerRes.DefaultCaption_number, DiscountItemType.None);
						textItem.defaultText = PartnerRes.ItemDefaultText_number;
						textItem.itemBase.dataLen = 6;
						textItem.itemBase.printLen = 6;
						textItem.itemBase.dataSet = ItemDataSet.Number;
					}
					if (AddItemBar.addItem.addItemString == AddItemStatus.AddTextAscii)
					{
						textItem.itemBase.caption = this.ownerChildLayout.GetCaption(ItemType.Text, PartnerRes.DefaultCaption_ascii, DiscountItemType.None);
						textItem.defaultText = PartnerRes.ItemDefaultText_ascii;
						textItem.itemBase.dataLen = 8;
						textItem.itemBase.printLen = 8;
						textItem.itemBase.dataSet = ItemDataSet.Number | ItemDataSet.Mark | ItemDataSet.Letter;
					}

					// In fixed layouts MakeSize runs first, then the default text is stored as
					// fixed data. The returned index goes in fixDataNo, printLen becomes the text
					// length measured by et, and dataLen 0 records that no input is expected.
					if (isFixMake)
					{
						textItem.itemBase.dataSource = DataSource.Fix;
						textItem.MakeSize(et);
						string printData = textItem.defaultText;
						textItem.itemBase.fixDataNo = this.ownerChildLayout.AddAFixData(printData);
						textItem.itemBase.printLen = (UInt16)et.GetLength(printData);
						textItem.itemBase.dataLen = 0;
					}

					// isNew is held true while the item is added and built, then cleared.
					// Afterwards the measured width and height become the alignment width and the
					// text-box size, and the item is switched into text-box mode.
					textItem.isNew = true;
					this.ownerChildLayout.AddItem(textItem, false);
					textItem.Make(et);
					textItem.MakeSize(et);
					textItem.MakeSingleLineHeight(et, true);
					textItem.isNew = false;
					textItem.item.align.width = (Int16)textItem.width;
					textItem.item.isTextBox = true;
					textItem.item.textBox.width = (Int16)textItem.width;
					textItem.item.textBox.height = (Int16)textItem.height;

					// Only input-sourced items outside print layouts get a preset column, added
					// under the item id and caption, after which the preset control sets that
					// column's properties.
					if (textItem.IsDataSource(DataSource.Input) && !this.ownerChildLayout.owner.IsPrintLayout())
					{
						preset.AddColumn(textItem.itemBase.id, textItem.itemBase.caption);
						var presetUnit = MainFormNeoX.GetForm().GetPresetControl();
						presetUnit.SetColumnAddProperty(new List<LayoutItemBase> { textItem });
					}

					// For plain text the print length is recounted from the built item. A count of
					// zero or less is raised to 1, so an empty default still keeps one character.
					// Input items then take that count as their data length and others get 0.
					if (AddItemBar.addItem.addItemString == AddItemStatus.AddText)
					{
						// 1行表示の場合、desiredHeight の高さに依存する 1行切り出しが実装出来ない為
						// 1行分の項目高さも切り出さない状態にしておく。

						Int32 len = textItem.GetPrintCharCount(et, false);
						// 0文字列対応
						if (len <= 0)
							len = 1;

						textItem.item.printLen = len;

						if (textItem.IsDataSourceInput())
							textItem.itemBase.dataLen = textItem.item.printLen;
						else
							textItem.item.dataLen = 0;

					}


					// Like most branches, this one ends by restoring the arrow cursor, dropping
					// the add cursor bitmap and setting adding.
					SelfControl.Cursor = Cursors.Arrow;
					this.Cursor = SelfControl.Cursor;
					AddItemBar.addItem.curseBmp = null;
					this.adding = true;
				}

				// Eight barcode kinds share one branch. JAN13 gets 13 data characters and JAN8
				// gets 8; Code128, Code39, EAN128, ITF, NW7 and QR all start at 24. Print length
				// always copies the data length.
				if (AddItemBar.addItem.addItemString == AddItemStatus.AddBarcodeJan13 || AddItemBar.addItem.addItemString == AddItemStatus.AddBarcodeCode128
					|| AddItemBar.addItem.addItemString == AddItemStatus.AddBarcodeCode39 || AddItemBar.addItem.addItemString == AddItemStatus.AddBarcodeEan128
					|| AddItemBar.addItem.addItemString == AddItemStatus.AddBarcodeItf || AddItemBar.addItem.addItemString == AddItemStatus.AddBarcodeJan8
					|| AddItemBar.addItem.addItemString == AddItemStatus.AddBarcodeNw7 || AddItemBar.addItem.addItemString == AddItemStatus.AddBarcodeQr)
				{
					BarcodeItem barcodeItem = new BarcodeItem();
					AddItemBar.addItem.newItems.Add(barcodeItem);
					barcodeItem.item.x = (Int16)x;
					barcodeItem.item.y = (Int16)y;

					barcodeItem.item.id = this.ownerChildLayout.keys.GetItemKey(ItemType.Barcode, null);

					//項目作成
					if (AddItemBar.addItem.addItemString == AddItemStatus.AddBarcodeJan13)
					{
						barcodeItem.item.caption = this.ownerChildLayout.GetCaption(ItemType.Barcode, PartnerRes.DefaultCaption_barcode, DiscountItemType.None);
						barcodeItem.item.dataLen = 13;
						barcodeItem.item.printLen = barcodeItem.item.dataLen;
						barcodeItem.item.barType = BarcodeType.EAN13;
					}
					if (AddItemBar.addItem.addItemString == AddItemStatus.AddBarcodeCode128)
					{
						barcodeItem.item.caption = this.ownerChildLayout.GetCaption(ItemType.Barcode, PartnerRes.DefaultCaption_code128, DiscountItemType.None);
						barcodeItem.item.dataLen = 24;
						barcodeItem.item.printLen = barcodeItem.item.dataLen;
						barcodeItem.item.barType = BarcodeType.CODE128;
					}
					if (AddItemBar.addItem.addItemString == AddItemStatus.AddBarcodeCode39)
					{
						barcodeItem.item.caption = this.ownerChildLayout.GetCaption(ItemType.Barcode, PartnerRes.DefaultCaption_code39, DiscountItemType.None);
						barcodeItem.item.dataLen = 24;
						barcodeItem.item.printLen = barcodeItem.item.dataLen;
						barcodeItem.item.barType = BarcodeType.CODE39;
					}
					if (AddItemBar.addItem.addItemString == AddItemStatus.AddBarcodeEan128)
					{
						barcodeItem.item.caption = this.ownerChildLayout.GetCaption(ItemType.Barcode, PartnerRes.DefaultCaption_ean128, DiscountItemType.None);
						barcodeItem.item.dataLen = 24;
						barcodeItem.item.printLen = barcodeItem.item.dataLen;
						barcodeItem.item.barType = BarcodeType.EAN128;
					}
					if (AddItemBar.addItem.addItemString == AddItemStatus.AddBarcodeItf)
					{
						barcodeItem.item.caption = this.ownerChildLayout.GetCaption(ItemType.Barcode, PartnerRes.DefaultCaption_itf, DiscountItemType.None);
						barcodeItem.item.dataLen = 24;
						barcodeItem.item.printLen = barcodeItem.item.dataLen;
						barcodeItem.item.barType = BarcodeType.ITF;
					}
					if (AddItemBar.addItem.addItemString == AddItemStatus.AddBarcodeJan8)
					{
						barcodeItem.item.caption = this.ownerChildLayout.GetCaption(ItemType.Barcode, PartnerRes.DefaultCaption_jan8, DiscountItemType.None);
						barcodeItem.item.dataLen = 8;
						barcodeItem.item.printLen = barcodeItem.item.dataLen;
						barcodeItem.item.barType = BarcodeType.EAN8;
					}
					if (AddItemBar.addItem.addItemString == AddItemStatus.AddBarcodeNw7)
					{
						barcodeItem.item.caption = this.ownerChildLayout.GetCaption(ItemType.Barcode, PartnerRes.DefaultCaption_nw7, DiscountItemType.None);
						barcodeItem.item.dataLen = 24;
						barcodeItem.item.printLen = barcodeItem.item.dataLen;
						barcodeItem.item.barType = BarcodeType.CODEBAR;
					}
					if (AddItemBar.addItem.addItemString == AddItemStatus.AddBarcodeQr)
					{
						barcodeItem.item.caption = this.ownerChildLayout.GetCaption(ItemType.Barcode, PartnerRes.DefaultCaption_qr, DiscountItemType.None);
						barcodeItem.item.dataLen = 24;
						barcodeItem.item.printLen = barcodeItem.item.dataLen;
						barcodeItem.item.barType = BarcodeType.GS1QR;
					}

					// The allowed character set is derived from the bar type chosen above together
					// with the item's rss type, so it must come after the type switch.
					barcodeItem.item.dataSet = BarcodeItem.GetDefaultDataSet(barcodeItem.item.barType, barcodeItem.item.rss.type);


					// Fixed layouts store the barcode's default text exactly as the text branch
					// does, overriding the lengths set above.
					if (isFixMake)
					{
						//固定表示
						barcodeItem.itemBase.dataSource = DataSource.Fix;
						barcodeItem.MakeSize(et);
						string printData = barcodeItem.defaultText;
						barcodeItem.itemBase.fixDataNo = this.ownerChildLayout.AddAFixData(printData);
						barcodeItem.itemBase.printLen = (UInt16)et.GetLength(printData);
						barcodeItem.itemBase.dataLen = 0;
					}

					// Barcodes are sized and built before AddItem, the reverse of the text
					// branch's order.
					barcodeItem.isNew = true;
					barcodeItem.MakeSize(et);
					barcodeItem.Make(et);
					this.ownerChildLayout.AddItem(barcodeItem, false);
					barcodeItem.isNew = false;

					if (barcodeItem.IsDataSource(DataSource.Input) && !this.ownerChildLayout.owner.IsPrintLayout())
					{
						preset.AddColumn(barcodeItem.itemBase.id, barcodeItem.itemBase.caption);
						var presetUnit = MainFormNeoX.GetForm().GetPresetControl();
						presetUnit.SetColumnAddProperty(new List<LayoutItemBase> { barcodeItem });
					}

					SelfControl.Cursor = Cursors.Arrow;
					this.Cursor = SelfControl.Cursor;
					AddItemBar.addItem.curseBmp = null;
					this.adding = true;
				}

				// A plain price starts with 4 data characters; in fixed layouts it becomes fixed
				// data, which replaces printLen and dataLen.
				if (AddItemBar.addItem.addItemString == AddItemStatus.AddPrice)
				{
					PriceItem priceItem = new PriceItem();
					AddItemBar.addItem.newItems.Add(priceItem);
					priceItem.itemBase.x = (Int16)x;
					priceItem.itemBase.y = (Int16)y;

					priceItem.itemBase.id = this.ownerChildLayout.keys.GetItemKey(ItemType.Price, null);

					//項目作成
					priceItem.itemBase.caption = this.ownerChildLayout.GetCaption(ItemType.Price, PartnerRes.DefaultCaption_price, DiscountItemType.None);
					priceItem.item.dataLen = 4;
					priceItem.item.printLen = priceItem.item.dataLen;

					//固定表示
					if (isFixMake)
					{
						priceItem.itemBase.dataSource = DataSource.Fix;
						priceItem.MakeSize(et);
						string printData = priceItem.defaultText;
						priceItem.itemBase.fixDataNo = this.ownerChildLayout.AddAFixData(printData);
						priceItem.itemBase.printLen = (UInt16)et.GetLength(printData);
						priceItem.itemBase.dataLen = 0;
					}

					// Tax rounding settings come from the top-level owner's setting. They are
					// applied only when decimal treatment is enabled, and in this branch before
					// the item is sized and built.
					Boolean isEnabledDecimalTreament;
					DecimalTreament decimalTreament;
					Byte decInt;
					Boolean isNotTreaTax;
					this.ownerChildLayout.owner.owner.owner.setting.GetTaxDecimalTreament(out isEnabledDecimalTreament, out decimalTreament, out decInt,out isNotTreaTax);
					if (isEnabledDecimalTreament)
					{
						priceItem.item.tax.digitProcess = decimalTreament;
						priceItem.item.tax.isNotTreaTax = isNotTreaTax;
						priceItem.item.tax.priceDigitBit = decInt;
					}

					priceItem.isNew = true;
					priceItem.MakeSize(et);
					this.ownerChildLayout.AddItem(priceItem, false);
					priceItem.Make(et);
					priceItem.isNew = false;
					priceItem.item.align.width = (Int16)priceItem.width;

					if (priceItem.IsDataSource(DataSource.Input) && !this.ownerChildLayout.owner.IsPrintLayout())
					{
						preset.AddColumn(priceItem.itemBase.id, priceItem.itemBase.caption);
						var presetUnit = MainFormNeoX.GetForm().GetPresetControl();
						presetUnit.SetColumnAddProperty(new List<LayoutItemBase> { priceItem });
					}

					SelfControl.Cursor = Cursors.Arrow;
					this.Cursor = SelfControl.Cursor;
					AddItemBar.addItem.curseBmp = null;
					this.adding = true;
				}

				// Price with tax builds the same price item, but the tax settings are applied
				// after Make. MakePriceTax in without-tax mode, with its last argument true, then
				// returns five companion items.
				if (AddItemBar.addItem.addItemString == AddItemStatus.AddPriceTax)
				{
					PriceItem priceItem = new PriceItem();
					AddItemBar.addItem.newItems.Add(priceItem);
					priceItem.itemBase.x = (Int16)x;
					priceItem.itemBase.y = (Int16)y;

					priceItem.itemBase.id = this.ownerChildLayout.keys.GetItemKey(ItemType.Price, null);

					//項目作成
					priceItem.itemBase.caption = this.ownerChildLayout.GetCaption(ItemType.Price, PartnerRes.DefaultCaption_price, DiscountItemType.None);
					priceItem.item.dataLen = 4;
					priceItem.item.printLen = priceItem.item.dataLen;

					//固定表示
					if (isFixMake)
					{
						priceItem.itemBase.dataSource = DataSource.Fix;
						priceItem.MakeSize(et);
						string printData = priceItem.defaultText;
						priceItem.itemBase.fixDataNo = this.ownerChildLayout.AddAFixData(printData);
						priceItem.itemBase.printLen = (UInt16)et.GetLength(printData);
						priceItem.itemBase.dataLen = 0;
					}

					priceItem.isNew = true;
					priceItem.MakeSize(et);
					this.ownerChildLayout.AddItem(priceItem, false);
					priceItem.Make(et);
					priceItem.isNew = false;
					priceItem.item.align.width = (Int16)priceItem.width;

					Boolean isEnabledDecimalTreament;
					DecimalTreament decimalTreament;
					Byte decInt;
					Boolean isNotTreaTax;
					this.ownerChildLayout.owner.owner.owner.setting.GetTaxDecimalTreament(out isEnabledDecimalTreament, out decimalTreament, out decInt, out isNotTreaTax);
					if (isEnabledDecimalTreament)
					{
						priceItem.item.tax.digitProcess = decimalTreament;
						priceItem.item.tax.isNotTreaTax = isNotTreaTax;
						priceItem.item.tax.priceDigitBit = decInt;
					}

					if (priceItem.IsDataSource(DataSource.Input) && !this.ownerChildLayout.owner.IsPrintLayout())
					{
						preset.AddColumn(priceItem.itemBase.id, priceItem.itemBase.caption);
						var presetUnit = MainFormNeoX.GetForm().GetPresetControl();
						presetUnit.SetColumnAddProperty(new List<LayoutItemBase> { priceItem });
					}

					TextItem taxItem;
					PriceItem taxPriceItem;
					TextItem textItem;
					PriceItem priceText;
					TextItem lineFeed;
					priceItem.MakePriceTax(PriceType.WithoutTax, out taxItem, out taxPriceItem, out textItem, out priceText, out lineFeed, et, true);

					// All five companions join newItems after the price item, so newItems ends
					// with six entries for this press.
					AddItemBar.addItem.newItems.Add(taxItem);
					AddItemBar.addItem.newItems.Add(textItem);
					AddItemBar.addItem.newItems.Add(lineFeed);
					AddItemBar.addItem.newItems.Add(taxPriceItem);
					AddItemBar.addItem.newItems.Add(priceText);
					SelfControl.Cursor = Cursors.Arrow;
					this.Cursor = SelfControl.Cursor;
					AddItemBar.addItem.curseBmp = null;
					this.adding = true;
				}

				//消費税を追加する
				if (AddItemBar.addItem.addItemString == AddItemStatus.AddPriceTax1)
				{
					// This consumption-tax variant matches the branch above except that
					// MakePriceTax gets false, and only three companions are queued: the tax text,
					// the text and the tax price. priceText and lineFeed are not added to
					// newItems.
					PriceItem priceItem = new PriceItem();
					AddItemBar.addItem.newItems.Add(priceItem);
					priceItem.itemBase.x = (Int16)x;
					priceItem.itemBase.y = (Int16)y;

					priceItem.itemBase.id = this.ownerChildLayout.keys.GetItemKey(ItemType.Price, null);

					//項目作成
					priceItem.itemBase.caption = this.ownerChildLayout.GetCaption(ItemType.Price, PartnerRes.DefaultCaption_price, DiscountItemType.None);
					priceItem.item.dataLen = 4;
					priceItem.item.printLen = priceItem.item.dataLen;
					//固定表示
					if (isFixMake)
					{
						priceItem.itemBase.dataSource = DataSource.Fix;
						priceItem.MakeSize(et);
						string printData = priceItem.defaultText;
						priceItem.itemBase.fixDataNo = this.ownerChildLayout.AddAFixData(printData);
						priceItem.itemBase.printLen = (UInt16)et.GetLength(printData);
						priceItem.itemBase.dataLen = 0;
					}

					priceItem.isNew = true;
					priceItem.MakeSize(et);
					this.ownerChildLayout.AddItem(priceItem, false);
					priceItem.Make(et);
					priceItem.isNew = false;
					priceItem.item.align.width = (Int16)priceItem.width;

					Boolean isEnabledDecimalTreament;
					DecimalTreament decimalTreament;
					Byte decInt;
					Boolean isNotTreaTax;
					this.ownerChildLayout.owner.owner.owner.setting.GetTaxDecimalTreament(out isEnabledDecimalTreament, out decimalTreament, out decInt, out isNotTreaTax);
					if (isEnabledDecimalTreament)
					{
						priceItem.item.tax.digitProcess = decimalTreament;
						priceItem.item.tax.isNotTreaTax = isNotTreaTax;
						priceItem.item.tax.priceDigitBit = decInt;
					}

					if (priceItem.IsDataSource(DataSource.Input) && !this.ownerChildLayout.owner.IsPrintLayout())
					{
						preset.AddColumn(priceItem.itemBase.id, priceItem.itemBase.caption);
						var presetUnit = MainFormNeoX.GetForm().GetPresetControl();
						presetUnit.SetColumnAddProperty(new List<LayoutItemBase> { priceItem });
					}

					TextItem taxItem;
					PriceItem taxPriceItem;
					TextItem textItem;
					PriceItem priceText;
					TextItem lineFeed;
					priceItem.MakePriceTax(PriceType.WithoutTax, out taxItem, out taxPriceItem, out textItem, out priceText, out lineFeed, et, false);

					AddItemBar.addItem.newItems.Add(taxItem);
					AddItemBar.addItem.newItems.Add(textItem);
					AddItemBar.addItem.newItems.Add(taxPriceItem);
					SelfControl.Cursor = Cursors.Arrow;
					this.Cursor = SelfControl.Cursor;
					AddItemBar.addItem.curseBmp = null;
					this.adding = true;
				}

				// Date-and-time creates two items side by side: the date item at the press point,
				// then a time item of type Hour at x plus the date item's measured width. For
				// example, a date item 120 wide dropped at x 40 puts the time item at x 160.
				if (AddItemBar.addItem.addItemString == AddItemStatus.AddDateTime)
				{
					DateTimeItem hourItem = new DateTimeItem();
					AddItemBar.addItem.newItems.Add(hourItem);
					hourItem.itemBase.x = (Int16)x;
					hourItem.itemBase.y = (Int16)y;

					hourItem.itemBase.id = this.ownerChildLayout.keys.GetItemKey(ItemType.Time, null);

					//項目作成
					hourItem.itemBase.caption = this.ownerChildLayout.GetCaption(ItemType.Time, PartnerRes.DefaultCaption_date, DiscountItemType.None);

					hourItem.isNew = true;
					hourItem.MakeSize(et);
					this.ownerChildLayout.AddItem(hourItem, false);
					hourItem.Make(et);
					hourItem.isNew = false;

					DateTimeItem timeItem = new DateTimeItem();
					AddItemBar.addItem.newItems.Add(timeItem);
					timeItem.itemBase.x = (Int16)(x + hourItem.width);
					timeItem.itemBase.y = (Int16)y;
					timeItem.itemBase.id = this.ownerChildLayout.keys.GetItemKey(ItemType.Time, null);
					timeItem.itemBase.caption = this.ownerChildLayout.GetCaption(ItemType.Time, PartnerRes.DefaultCaption_time, DiscountItemType.None);
					timeItem.item.timeType = TimeType.Hour;
					timeItem.isNew = true;
					timeItem.MakeSize(et);
					this.ownerChildLayout.AddItem(timeItem, false);
					timeItem.Make(et);
					timeItem.isNew = false;

					// The date item records the time item's id in date.hourItem, and both items
					// take the same colour returned by GetDateTimeColor for the pair of ids.
					hourItem.item.date.hourItem = timeItem.item.id;
					hourItem.textColor = this.ownerChildLayout.GetDateTimeColor(hourItem.item.id, timeItem.item.id);
					timeItem.textColor = hourItem.textColor;

					this.adding = true;
					AddItemBar.addItem.curseBmp = null;
				}

				// A date item keeps its default time type; the time branch below differs only by
				// its caption and by timeType Hour.
				if (AddItemBar.addItem.addItemString == AddItemStatus.AddDate)
				{
					DateTimeItem dateTimeItem = new DateTimeItem();
					AddItemBar.addItem.newItems.Add(dateTimeItem);
					dateTimeItem.itemBase.x = (Int16)x;
					dateTimeItem.itemBase.y = (Int16)y;

					dateTimeItem.itemBase.id = this.ownerChildLayout.keys.GetItemKey(ItemType.Time, null);

					//項目作成
					dateTimeItem.itemBase.caption = this.ownerChildLayout.GetCaption(ItemType.Time, PartnerRes.DefaultCaption_date, DiscountItemType.None);

					dateTimeItem.isNew = true;
					dateTimeItem.MakeSize(et);
					this.ownerChildLayout.AddItem(dateTimeItem, false);
					dateTimeItem.Make(et);
					dateTimeItem.isNew = false;

					SelfControl.Cursor = Cursors.Arrow;
					this.Cursor = SelfControl.Cursor;
					AddItemBar.addItem.curseBmp = null;
					this.adding = true;
				}

				if (AddItemBar.addItem.addItemString == AddItemStatus.AddTime)
				{
					DateTimeItem dateTimeItem = new DateTimeItem();
					AddItemBar.addItem.newItems.Add(dateTimeItem);
					dateTimeItem.itemBase.x = (Int16)x;
					dateTimeItem.itemBase.y = (Int16)y;

					dateTimeItem.itemBase.id = this.ownerChildLayout.keys.GetItemKey(ItemType.Time, null);

					//項目作成
					dateTimeItem.itemBase.caption = this.ownerChildLayout.GetCaption(ItemType.Time, PartnerRes.DefaultCaption_time, DiscountItemType.None);
					dateTimeItem.item.timeType = TimeType.Hour;
					dateTimeItem.isNew = true;
					dateTimeItem.MakeSize(et);
					this.ownerChildLayout.AddItem(dateTimeItem, false);
					dateTimeItem.Make(et);
					dateTimeItem.isNew = false;

					SelfControl.Cursor = Cursors.Arrow;
					this.Cursor = SelfControl.Cursor;
					AddItemBar.addItem.curseBmp = null;
					this.adding = true;
				}

				// Lines and rectangles start with both endpoints at the press point, so they have
				// zero length when added. AddLine2 differs only by isOpliqe true and its caption,
				// and AddRec sets the Rectangle type; none of these call Make or MakeSize here.
				if (AddItemBar.addItem.addItemString == AddItemStatus.AddLine)
				{
					LineItem newItem = new LineItem();
					AddItemBar.addItem.newItems.Add(newItem);
					newItem.isOpliqe = false;
					newItem.item.x = (Int16)x;
					newItem.item.y = (Int16)y;
					newItem.item.endX = (Int16)x;
					newItem.item.endY = (Int16)y;

					newItem.item.id = this.ownerChildLayout.keys.GetItemKey(ItemType.Line,null);

					//項目作成
					newItem.item.caption = this.ownerChildLayout.GetCaption(ItemType.Line, PartnerRes.DefaultCaption_line, DiscountItemType.None);
					newItem.item.lineItemType = LineItemType.Line;

					this.ownerChildLayout.AddItem(newItem, false);

					this.adding = true;
					AddItemBar.addItem.curseBmp = null;
				}

				if (AddItemBar.addItem.addItemString == AddItemStatus.AddLine2)
				{
					LineItem newItem = new LineItem();
					AddItemBar.addItem.newItems.Add(newItem);

					newItem.isOpliqe = true;
					newItem.item.x = (Int16)x;
					newItem.item.y = (Int16)y;
					newItem.item.endX = (Int16)x;
					newItem.item.endY = (Int16)y;
					

					newItem.item.id = this.ownerChildLayout.keys.GetItemKey(ItemType.Line, null);

					//項目作成
					newItem.item.caption = this.ownerChildLayout.GetCaption(ItemType.Line, PartnerRes.DefaultCaption_obliLine, DiscountItemType.None);
					newItem.item.lineItemType = LineItemType.Line;

					this.ownerChildLayout.AddItem(newItem, false);

					this.adding = true;
					AddItemBar.addItem.curseBmp = null;
				}

				if (AddItemBar.addItem.addItemString == AddItemStatus.AddRec)
				{
					LineItem newItem = new LineItem();
					AddItemBar.addItem.newItems.Add(newItem);

					newItem.item.lineItemType = LineItemType.Rectangle;
					newItem.item.x = (Int16)x;
					newItem.item.y = (Int16)y;
					newItem.item.endX = (Int16)x;
					newItem.item.endY = (Int16)y;

					newItem.item.id = this.ownerChildLayout.keys.GetItemKey(ItemType.Line, null);

					//項目作成
					newItem.item.caption = this.ownerChildLayout.GetCaption(ItemType.Line, PartnerRes.DefaultCaption_rectangle, DiscountItemType.None);

					this.ownerChildLayout.AddItem(newItem, false);

					this.adding = true;
					AddItemBar.addItem.curseBmp = null;
				}

				// The image branch has two modes. With isFastAddImage, the picked image's caption
				// and id are used: the id string becomes fixed data with print length 5. Otherwise
				// the item is an empty placeholder in fixed layouts or a 5-character input item.
				if (AddItemBar.addItem.addItemString == AddItemStatus.AddImage)
				{
					ImageItem imageItem = new ImageItem();
					AddItemBar.addItem.newItems.Add(imageItem);
					imageItem.item.x = (Int16)x;
					imageItem.item.y = (Int16)y;

					imageItem.item.id = this.ownerChildLayout.keys.GetItemKey(ItemType.Image, null);

					//項目作成
					imageItem.item.caption = this.ownerChildLayout.GetCaption(ItemType.Image, PartnerRes.DefaultCaption_image, DiscountItemType.None);

					if (AddItemBar.addItem.isFastAddImage)
					{
						// 即追加時はキャプション名は項目名で
						imageItem.item.caption = AddItemBar.addItem.newImage.img.caption;

						imageItem.item.dataSource = DataSource.Fix;
						imageItem.item.dataLen = 0;
						imageItem.item.printLen = 5;
                        imageItem.inputData = AddItemBar.addItem.newImage.img.id.ToString();
                       imageItem.item.fixDataNo = this.ownerChildLayout.AddAFixData(imageItem.inputData);

						// Each owner level is null-checked before reaching the image manager; if
						// any is null the image is not registered and isModifyImageMng stays
						// false, yet the item is still added below.
						if (this.ownerChildLayout.owner != null)
						{
							if (this.ownerChildLayout.owner.owner != null)
							{
								if (this.ownerChildLayout.owner.owner.owner != null)
								{
									ImageManager mng = this.ownerChildLayout.owner.owner.owner.imageManager;
									mng.AddImage(AddItemBar.addItem.newImage);
									this.isModifyImageMng = true;
								}
							}
						}
					}
					else
					{
						if (isFixMake)
						{
							imageItem.item.dataSource = DataSource.None;
							imageItem.item.dataLen = 0;
							imageItem.item.printLen = imageItem.item.dataLen;
						}
						else
						{
							imageItem.item.dataSource = DataSource.Input;
							imageItem.item.dataLen = 5;
							imageItem.item.printLen = imageItem.item.dataLen;
						}
					}
					
					// newImage is cleared only after the fast path has read its caption and id,
					// and drawImage is turned off before the item is added.
					drawImage = false;
					AddItemBar.addItem.newImage = null;
					this.ownerChildLayout.AddItem(imageItem, false);

					if (imageItem.IsDataSource(DataSource.Input) && !this.ownerChildLayout.owner.IsPrintLayout())
					{
						preset.AddColumn(imageItem.itemBase.id, imageItem.itemBase.caption);
						var presetUnit = MainFormNeoX.GetForm().GetPresetControl();
						presetUnit.SetColumnAddProperty(new List<LayoutItemBase> { imageItem });
					}

					// The layout view is refreshed before SetXS runs on the newly added image
					// item.
					MainFormNeoX.GetForm().PresetRefreshCurrentLayoutView(false);

					imageItem.SetXS();

					SelfControl.Cursor = Cursors.Arrow;
					this.Cursor = SelfControl.Cursor;
					this.adding = true;
				}

				// Mark images call InitMark on the current partner data's image manager and keep
				// its result in isModifyImageMng. The item gets imageType 1.
				if (AddItemBar.addItem.addItemString == AddItemStatus.AddImageMark)
				{
					PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
					isModifyImageMng = data.imageManager.InitMark();

					ImageItem imageItem = new ImageItem();
					AddItemBar.addItem.newItems.Add(imageItem);
					imageItem.item.x = (Int16)x;
					imageItem.item.y = (Int16)y;

					imageItem.item.id = this.ownerChildLayout.keys.GetItemKey(ItemType.Image, null);

					imageItem.item.imageType = (byte)1;

					//項目作成
					imageItem.item.caption = this.ownerChildLayout.GetCaption(ItemType.Image, PartnerRes.DefaultCaption_mark, DiscountItemType.None);


					// In fixed layouts the first image for which IsMark is true supplies its id as
					// fixed data; if none is found the fixed data is an empty string. Otherwise
					// the item is input-sourced with length 5 and gets a preset column without the
					// print-layout test the other branches apply.
					if (isFixMake)
					{
						imageItem.item.dataSource = DataSource.Fix;
						string ng = "";
						foreach (PartnerImage img in data.imageManager.images)
						{
							if (img.IsMark())
							{
								ng = img.img.id.ToString(); ;
								break;
							}
						}
						imageItem.inputData = ng;
						imageItem.item.fixDataNo = this.ownerChildLayout.AddAFixData(ng);
						imageItem.item.printLen = 5;
						imageItem.item.dataLen = 0;
					}
					else
					{
						imageItem.item.dataSource = DataSource.Input;
						preset.AddColumn(imageItem.itemBase.id, imageItem.itemBase.caption);
						imageItem.item.printLen = 5;
						imageItem.item.dataLen = imageItem.item.printLen;
						var presetUnit = MainFormNeoX.GetForm().GetPresetControl();
						presetUnit.SetColumnAddProperty(new List<LayoutItemBase> { imageItem });
					}

					imageItem.MakeSize(et);
					imageItem.Make(et);
					this.ownerChildLayout.AddItem(imageItem, false);

					SelfControl.Cursor = Cursors.Arrow;
					this.Cursor = SelfControl.Cursor;
					AddItemBar.addItem.curseBmp = null;
					this.adding = true;
				}

				// This image kind follows the plain image path, except that the fast path neither
				// sets isModifyImageMng nor fills inputData, no view refresh is made, and the item
				// is sized and built after AddItem.
				if (AddItemBar.addItem.addItemString == AddItemStatus.AddImageDalvenexImage)
				{
					ImageItem imageItem = new ImageItem();
					AddItemBar.addItem.newItems.Add(imageItem);
					imageItem.item.x = (Int16)x;
					imageItem.item.y = (Int16)y;

					imageItem.item.id = this.ownerChildLayout.keys.GetItemKey(ItemType.Image, null);

					//項目作成
					imageItem.item.caption = this.ownerChildLayout.GetCaption(ItemType.Image, PartnerRes.DefaultCaption_image, DiscountItemType.None);

					if (AddItemBar.addItem.isFastAddImage)
					{
						// 即追加時はキャプション名は項目名で
						imageItem.item.caption = AddItemBar.addItem.newImage.img.caption;

						imageItem.item.dataSource = DataSource.Fix;
						imageItem.item.dataLen = 0;
						imageItem.item.printLen = 5;
						imageItem.item.fixDataNo = this.ownerChildLayout.AddAFixData(AddItemBar.addItem.newImage.img.id.ToString());

						if (this.ownerChildLayout.owner != null)
						{
							if (this.ownerChildLayout.owner.owner != null)
							{
								if (this.ownerChildLayout.owner.owner.owner != null)
								{
									ImageManager mng = this.ownerChildLayout.owner.owner.owner.imageManager;
									mng.AddImage(AddItemBar.addItem.newImage);
								}
							}
						}
					}
					else
					{
						if (isFixMake)
						{
							imageItem.item.dataSource = DataSource.None;
							imageItem.item.dataLen = 0;
							imageItem.item.printLen = imageItem.item.dataLen;
						}
						else
						{
							imageItem.item.dataSource = DataSource.Input;
							imageItem.item.dataLen = 5;
							imageItem.item.printLen = imageItem.item.dataLen;
						}
					}

					drawImage = false;
					AddItemBar.addItem.newImage = null;
					this.ownerChildLayout.AddItem(imageItem, false);
					imageItem.MakeSize(et);
					imageItem.Make(et);

					if (imageItem.IsDataSource(DataSource.Input) && !this.ownerChildLayout.owner.IsPrintLayout())
					{
						preset.AddColumn(imageItem.itemBase.id, imageItem.itemBase.caption);
						var presetUnit = MainFormNeoX.GetForm().GetPresetControl();
						presetUnit.SetColumnAddProperty(new List<LayoutItemBase> { imageItem });
					}

					imageItem.SetXS();

					SelfControl.Cursor = Cursors.Arrow;
					this.Cursor = SelfControl.Cursor;
					this.adding = true;
				}

				// Preset number items take their print length from the top-level owner's current
				// preset number length, and their alignment width is set from the measured width.
				if (AddItemBar.addItem.addItemString == AddItemStatus.AddPresetNo)
				{
					PresetNoItem presetNoItem = new PresetNoItem();
					AddItemBar.addItem.newItems.Add(presetNoItem);
					presetNoItem.item.x = (Int16)x;
					presetNoItem.item.y = (Int16)y;

					presetNoItem.item.id = this.ownerChildLayout.keys.GetItemKey(ItemType.PresetNo, null);

					//項目作成
					presetNoItem.item.caption = this.ownerChildLayout.GetCaption(ItemType.PresetNo, PartnerRes.DefaultCaption_presetNo, DiscountItemType.None);
					presetNoItem.item.printLen = this.ownerChildLayout.owner.owner.owner.GetCurrentPresetNoLength();

					presetNoItem.MakeSize(et);
					presetNoItem.Make(et);
					presetNoItem.item.align.width = (Int16)presetNoItem.width;
					this.ownerChildLayout.AddItem(presetNoItem, false);
					SelfControl.Cursor = Cursors.Arrow;
					this.Cursor = SelfControl.Cursor;
					AddItemBar.addItem.curseBmp = null;
					this.adding = true;
				}

				// A counter press makes three items: the first counter, a text item with fixed
				// data "/", and a second counter, the last two from MakeLinkCoutner. The text item
				// is attached to this child layout, and each of the three gets its own caption,
				// key, size and build before AddItem.
				if (AddItemBar.addItem.addItemString == AddItemStatus.AddCounter)
				{
					CounterItem counterItem = new CounterItem();
					AddItemBar.addItem.newItems.Add(counterItem);
					counterItem.item.x = (Int16)x;
					counterItem.item.y = (Int16)y;

					counterItem.item.id = this.ownerChildLayout.keys.GetItemKey(ItemType.Counter, null);

					//項目作成
					counterItem.item.caption = this.ownerChildLayout.GetCaption(ItemType.PresetNo, PartnerRes.DefaultCaption_counter, DiscountItemType.None);
					counterItem.MakeSize(et);
					counterItem.Make(et);
					this.ownerChildLayout.AddItem(counterItem, false);

					CounterItem counterItem1;
					TextItem textItem;
					counterItem.MakeLinkCoutner(out counterItem1, out textItem);

					AddItemBar.addItem.newItems.Add(counterItem1);
					AddItemBar.addItem.newItems.Add(textItem);

					textItem.owner = this.ownerChildLayout;

					textItem.item.caption = this.ownerChildLayout.GetCaption(ItemType.Text, PartnerRes.DefaultCaption_counter_text, DiscountItemType.None);
					textItem.item.id = this.ownerChildLayout.keys.GetItemKey(ItemType.Text, null);
					textItem.item.fixDataNo = this.ownerChildLayout.AddAFixData("/");
					textItem.inputData = "/";
					textItem.MakeSize(et);
					textItem.Make(et);
					this.ownerChildLayout.AddItem(textItem, false);

					counterItem1.item.caption = this.ownerChildLayout.GetCaption(ItemType.PresetNo, PartnerRes.DefaultCaption_counter1, DiscountItemType.None);
					counterItem1.item.id = this.ownerChildLayout.keys.GetItemKey(ItemType.Counter, null);
					counterItem1.MakeSize(et);
					counterItem1.Make(et);
					this.ownerChildLayout.AddItem(counterItem1, false);

					// Outside free-size and free-barcode layouts, the groups of the three items
					// are collected in order and passed together to SetItemGroup.
					if ((!this.ownerChildLayout.header.isFreeSize)&&(!this.ownerChildLayout.header.isFreeBarcode))
					{
						List<ItemGroup> groups = new List<ItemGroup>();

						ItemGroup group1 = this.ownerChildLayout.GetItemGroup(counterItem);
						ItemGroup group2 = this.ownerChildLayout.GetItemGroup(textItem);
						ItemGroup group3 = this.ownerChildLayout.GetItemGroup(counterItem1);

						groups.Add(group1);
						groups.Add(group2);
						groups.Add(group3);

						this.ownerChildLayout.SetItemGroup(groups);
					}

					SelfControl.Cursor = Cursors.Arrow;
					this.Cursor = SelfControl.Cursor;
					AddItemBar.addItem.curseBmp = null;
					this.adding = true;
				}

				// The tax special item is always input-sourced with 4 characters. MakeSize runs
				// before the tax alignment width is copied from it, then Make. When it gets a
				// preset column it is also copied to the child layout with CopyItemToChildLayout.
				if (AddItemBar.addItem.addItemString == AddItemStatus.AddTax)
				{
					SpecialItem specialItem = new SpecialItem(SpecialItemTypeEnum.Tax);
					AddItemBar.addItem.newItems.Add(specialItem);
					specialItem.item.x = (Int16)x;
					specialItem.item.y = (Int16)y;

					specialItem.item.id = this.ownerChildLayout.keys.GetItemKey(ItemType.SpecialItem, null);

					//項目作成
					specialItem.item.caption = this.ownerChildLayout.GetCaption(ItemType.SpecialItem, PartnerRes.DefaultCaption_special_tax, DiscountItemType.None);
					specialItem.item.dataSource = DataSource.Input;
					specialItem.item.dataLen = 4;
					specialItem.item.printLen = specialItem.item.dataLen;

					specialItem.isNew = true;

					specialItem.MakeSize(et);
					specialItem.item.tax.align.width = (Int16)specialItem.width;
					specialItem.Make(et);
					this.ownerChildLayout.AddItem(specialItem, false);
					specialItem.isNew = false;

					if (specialItem.IsDataSource(DataSource.Input) && !this.ownerChildLayout.owner.IsPrintLayout())
					{
						preset.AddColumn(specialItem.itemBase.id, specialItem.itemBase.caption);
						this.ownerChildLayout.CopyItemToChildLayout(specialItem);
						var presetUnit = MainFormNeoX.GetForm().GetPresetControl();
						presetUnit.SetColumnAddProperty(new List<LayoutItemBase> { specialItem });
					}

					SelfControl.Cursor = Cursors.Arrow;
					this.Cursor = SelfControl.Cursor;
					AddItemBar.addItem.curseBmp = null;
					this.adding = true;
				}

				// A print copy area is claimed rather than an item: area1 if unused, otherwise
				// area2. Its start, end and print corners all collapse to the press point with no
				// rotation. If both areas are already used nothing is claimed and adding is left
				// untouched.
				if (AddItemBar.addItem.addItemString == AddItemStatus.AddPrintCopy)
				{
					PrintAreaCopy area = null;
					if (!(this.ownerChildLayout.area1.area.isUsed))
					{
						area = this.ownerChildLayout.area1;
					}
					else if (!(this.ownerChildLayout.area2.area.isUsed))
					{
						area = this.ownerChildLayout.area2;
					}

					if (area != null)
					{
						area.area.rot = ItemRotate.Rotate0;
						area.area.xStart = (short)x;
						area.area.yStart = (short)y;
						area.area.xEnd = (short)x;
						area.area.yEnd = (short)y;
						area.area.xPrint = (short)x;
						area.area.yPrint = (short)y;

						area.isAdding = true;

						area.area.isUsed = true;
						this.adding = true;
					}
				}

				//割引項目の追加
				if (AddItemBar.addItem.addItemString == AddItemStatus.AddNewPriceItem)
				{
					// Four discount kinds share this pattern: no data, print length from the
					// layout's discountPriceLen, Make and MakeSize, then the width halved and the
					// height doubled. For example a measured 200 by 40 becomes 100 by 80, and 80
					// becomes the auto-select font size. New and old price use 75 as
					// percentHeight.
					DiscountItem discItem = new DiscountItem();
					discItem.item.type = DiscountItemType.NewPrice;
					discItem.Init();
					AddItemBar.addItem.newItems.Add(discItem);
					discItem.item.x = (Int16)x;
					discItem.item.y = (Int16)y;

					discItem.item.id = this.ownerChildLayout.keys.GetItemKey(ItemType.Discount, null);

					//項目作成
					discItem.item.caption = this.ownerChildLayout.GetCaption(ItemType.Discount, "", DiscountItemType.NewPrice);
					discItem.item.printProperty.isPrintOut = true;
					discItem.item.printProperty.rotate = ItemRotate.Rotate0;
					discItem.item.dataLen = 0;
					discItem.item.printLen = this.ownerChildLayout.owner.discount.discountPriceLen;

					discItem.isNew = true;
					discItem.Make(et);
					discItem.MakeSize(et);
					discItem.width = discItem.width / 2;
					discItem.height = discItem.height * 2;
					discItem.align.width = (Int16)discItem.width;
					discItem.newPrice.price.selectFont.isAutoSelectFont = true;
					discItem.newPrice.price.selectFont.autoSelectFontSize = (Int16)discItem.height;
					discItem.newPrice.price.selectFont.percentHeight = 75;
					discItem.align.align = HorAlign.Center;
					discItem.myFont.isCompressComma = true;

					this.ownerChildLayout.AddItem(discItem, false);
					discItem.isNew = false;

					SelfControl.Cursor = Cursors.Arrow;
					this.Cursor = SelfControl.Cursor;
					AddItemBar.addItem.curseBmp = null;
					this.adding = true;
				}

				//割引項目の追加
				if (AddItemBar.addItem.addItemString == AddItemStatus.AddOldPriceItem)
				{
					DiscountItem discItem = new DiscountItem();
					discItem.item.type = DiscountItemType.OldPrice;
					discItem.Init();
					AddItemBar.addItem.newItems.Add(discItem);
					discItem.item.x = (Int16)x;
					discItem.item.y = (Int16)y;

					discItem.item.id = this.ownerChildLayout.keys.GetItemKey(ItemType.Discount, null);

					//項目作成
					discItem.item.caption = this.ownerChildLayout.GetCaption(ItemType.Discount, "", DiscountItemType.OldPrice);
					discItem.item.printProperty.isPrintOut = true;
					discItem.item.printProperty.rotate = ItemRotate.Rotate0;
					discItem.item.dataLen = 0;
					discItem.item.printLen = this.ownerChildLayout.owner.discount.discountPriceLen;

					discItem.isNew = true;
					discItem.Make(et);
					discItem.MakeSize(et);
					discItem.width = discItem.width / 2;
					discItem.height = discItem.height * 2;
					discItem.align.width = (Int16)discItem.width;
					discItem.oldPrice.price.selectFont.isAutoSelectFont = true;
					discItem.oldPrice.price.selectFont.autoSelectFontSize = (Int16)discItem.height;
					discItem.oldPrice.price.selectFont.percentHeight = 75;
					discItem.align.align = HorAlign.Center;
					discItem.myFont.isCompressComma = true;

					this.ownerChildLayout.AddItem(discItem, false);
					discItem.isNew = false;

					SelfControl.Cursor = Cursors.Arrow;
					this.Cursor = SelfControl.Cursor;
					AddItemBar.addItem.curseBmp = null;
					this.adding = true;
				}

				//割引項目の追加
				if (AddItemBar.addItem.addItemString == AddItemStatus.AddPercentDiscItem)
				{
					// The percent and price discount kinds set percentHeight to 100, written as 65
					// + 35, on their sub part instead of a price part.
					DiscountItem discItem = new DiscountItem();
					discItem.item.type = DiscountItemType.PercentDisc;
					discItem.Init();
					AddItemBar.addItem.newItems.Add(discItem);
					discItem.item.x = (Int16)x;
					discItem.item.y = (Int16)y;

					discItem.item.id = this.ownerChildLayout.keys.GetItemKey(ItemType.Discount, null);

					//項目作成
					discItem.item.caption = this.ownerChildLayout.GetCaption(ItemType.Discount, "", DiscountItemType.PercentDisc);
					discItem.item.printProperty.isPrintOut = true;
					discItem.item.printProperty.rotate = ItemRotate.Rotate0;
					discItem.item.dataLen = 0;
					discItem.item.printLen = this.ownerChildLayout.owner.discount.discountPriceLen;

					discItem.isNew = true;
					discItem.Make(et);
					discItem.MakeSize(et);
					discItem.width = discItem.width / 2;
					discItem.height = discItem.height * 2;
					discItem.align.width = (Int16)discItem.width;
					discItem.percentSub.sub.selectFont.isAutoSelectFont = true;
					discItem.percentSub.sub.selectFont.autoSelectFontSize = (Int16)discItem.height;
					discItem.percentSub.sub.selectFont.percentHeight = (65 + 35);
					discItem.align.align = HorAlign.Center;
					discItem.myFont.isCompressComma = true;

					this.ownerChildLayout.AddItem(discItem, false);
					discItem.isNew = false;

					SelfControl.Cursor = Cursors.Arrow;
					this.Cursor = SelfControl.Cursor;
					AddItemBar.addItem.curseBmp = null;
					this.adding = true;
				}

				//割引項目の追加
				if (AddItemBar.addItem.addItemString == AddItemStatus.AddPriceDiscItem)
				{
					DiscountItem discItem = new DiscountItem();
					discItem.item.type = DiscountItemType.PriceDisc;
					discItem.Init();
					AddItemBar.addItem.newItems.Add(discItem);
					discItem.item.x = (Int16)x;
					discItem.item.y = (Int16)y;

					discItem.item.id = this.ownerChildLayout.keys.GetItemKey(ItemType.Discount, null);

					//項目作成
					discItem.item.caption = this.ownerChildLayout.GetCaption(ItemType.Discount, "", DiscountItemType.PriceDisc);
					discItem.item.printProperty.isPrintOut = true;
					discItem.item.printProperty.rotate = ItemRotate.Rotate0;
					discItem.item.dataLen = 0;
					discItem.item.printLen = this.ownerChildLayout.owner.discount.discountPriceLen;

					discItem.isNew = true;
					discItem.Make(et);
					discItem.MakeSize(et);
					discItem.width = discItem.width / 2;
					discItem.height = discItem.height * 2;
					discItem.align.width = (Int16)discItem.width;
					discItem.priceSub.sub.selectFont.isAutoSelectFont = true;
					discItem.priceSub.sub.selectFont.autoSelectFontSize = (Int16)discItem.height;
					discItem.priceSub.sub.selectFont.percentHeight = (65 + 35);
					discItem.align.align = HorAlign.Center;
					discItem.myFont.isCompressComma = true;

					this.ownerChildLayout.AddItem(discItem, false);
					discItem.isNew = false;

					SelfControl.Cursor = Cursors.Arrow;
					this.Cursor = SelfControl.Cursor;
					AddItemBar.addItem.curseBmp = null;
					this.adding = true;
				}
				#endregion
				#endregion
			}
			else
			{
				// Selection branch: x and y come from p2 converted to layout units, and isItem
				// records whether the press hit anything selectable.
				Boolean isItem = false;

				Int32 x = (Int32)((this.p2.X - this.rulerZeroX - this.GetRulerSize()) / (this.ownerChildLayout.vop.scalePercent / 100F));
				Int32 y = (Int32)((this.p2.Y - this.rulerZeroY - this.GetRulerSize()) / (this.ownerChildLayout.vop.scalePercent / 100F));

				#region 項目の選択
				// Cutline dragging, resizing and remembering the already-active group are armed
				// only while isEnableEdit is false.
				if (!isEnableEdit)
				{
					#region 配置線に当たった場合
					// If the free-size cutline is under the cursor, as flagged by resizeCutline,
					// the press starts a cutline drag and returns without changing the selection.
					if (this.ownerChildLayout.header.isFreeSize)
					{
						if (this.ownerChildLayout.freeSize.resizeCutline)
						{
							this.ownerChildLayout.freeSize.resizingCutline = true;

							return;
						}
					}
					#endregion

					#region リサイズ
					//リサイズ
					if (this.rsztoward != 0 && !this.resizing && this.cursor != Cursors.SizeAll)
					{
						// A nonzero rsztoward starts a resize unless one is running or the cursor
						// is the move cursor. The image manager is copied into oldImgMng after
						// disposing any earlier copy. Each active printable group with an item
						// saves its width and height in wModifiedTmp and hModifiedTmp and is
						// marked modified; the handler then returns, skipping selection.
						this.resizing = true;

						isItemResized = false;

						if (this.oldImgMng != null)
						{
							this.oldImgMng.Dispose();
						}
						this.oldImgMng = this.ownerChildLayout.owner.owner.owner.imageManager.Copy();

						foreach (var group in this.ownerChildLayout.groups)
						{
							if (group.isActived && group.item != null && group.IsPrintOut())
							{
								group.item.wModifiedTmp = group.item.width;
								group.item.hModifiedTmp = group.item.height;
								group.item.SetModified(true);
							}
						}

						return;
					}
					#endregion

					//選択がActiveなら、位置を保持
					if (this.ownerChildLayout.GetActivedGroupCount() == 1)
					{
						// With exactly one active group, that group is remembered in
						// clickFixTextGroup before the hit test, so a repeat click on it can be
						// recognised at the end.
						foreach (var group in this.ownerChildLayout.groups)
						{
							if (group.isActived && group.IsPrintOut())
							{
								this.clickFixTextGroup = group;
								break;
							}
						}
					}
				}

				// Hit testing walks groups from last to first and stops at the first printable
				// group containing the point, so where groups overlap the one later in the list
				// wins.
				Boolean isSelected = false;
					for (Int32 i = ownerChildLayout.groups.Count - 1; i >= 0; i--)
					{
						if (this.ownerChildLayout.groups[i].IncludePoint(x, y) && this.ownerChildLayout.groups[i].IsPrintOut())
						{
							//クリックした項目をアクティブにする
							List<ItemGroup> activeGroups = new List<ItemGroup>();
							activeGroups.Add(this.ownerChildLayout.groups[i]);

							// Only Ctrl alone counts, because Ctrl with Shift or Alt compares
							// unequal to Keys.Control. Ctrl adds to the selection; otherwise an
							// inactive group replaces it. In both cases a group holding a single
							// item also selects that item in the item tree and its preset column.
							if (Control.ModifierKeys == Keys.Control)
							{
								this.ownerChildLayout.AddActived(activeGroups);
								if (activeGroups.Count == 1)
								{
									var allItems = activeGroups[0].GetAllItems();
									if (allItems.Count == 1)
									{
										this.owner.owner.SelectItemTree(allItems[0]);

										MainFormNeoX.GetForm().GetPresetControl().SelectColumn(allItems[0].itemBase.id);
									}
								}
							}
							else
							{
								if (!this.ownerChildLayout.groups[i].isActived)
								{
									this.ownerChildLayout.SetActived(activeGroups);
									if (activeGroups.Count == 1)
									{
										var allItems = activeGroups[0].GetAllItems();
										if (allItems.Count == 1)
										{
											this.owner.owner.SelectItemTree(allItems[0]);

											MainFormNeoX.GetForm().GetPresetControl().SelectColumn(allItems[0].itemBase.id);
										}
									}
								}
								else
								{
									// Clicking a group that is already active keeps the selection
									// and instead re-picks its second-level active part at the
									// point.
									this.ownerChildLayout.groups[i].ClearSecondActived();
									this.ownerChildLayout.groups[i].SearchSecondActived(x, y);
								}
							}

							isItem = true;

							// The raw pixel press point becomes the move origin and isItemMoved is
							// reset. Moving and the move cursor are armed only when isEnableEdit
							// is false.
							this.isItemMoved = false;
							this.xmove = e.X;
							this.ymove = e.Y;

							if (!isEnableEdit)
							{
								this.moving = true;
								SelfControl.Cursor = Cursors.SizeAll;
								this.cursor = SelfControl.Cursor;
							}

							isSelected = true;
							// isItem was set just above, so this always leaves the loop after the
							// first hit.
							if (isItem)
							{
								break;
							}
						}
					}

				#region 自由配置領域移動

				// Free-size row selection runs when the press hit nothing and the active count is
				// not 1. The first group whose vertical span contains y is examined; its first
				// item's free entry needs a non-empty groupId, and GetGroupItem gives the entry
				// whose id its members carry as groupId. Any failed check ends the search with
				// nothing selected.
				if (this.ownerChildLayout.header.isFreeSize)
				{
					Int32 rowCount = this.ownerChildLayout.GetActivedGroupCount();
					if (rowCount != 1 && !isSelected)
					{
						foreach (var group in this.ownerChildLayout.groups)
						{
							// Bounds are inclusive: a group at y 100 with height 20 matches y from
							// 100 through 120.
							if (y >= group.y && y <= group.y + group.height)
							{
								//選択自由アイテムを１つ獲得する
								var groupitems = group.GetAllItems();
								var itemID = groupitems[0].itemBase.id;
								var freeItem = this.ownerChildLayout.freeSize.GetItem(itemID);
								if (freeItem == null || freeItem.groupId == "")
								{
									break;
								}

								//該当するグループ項目を自由アイテムに反映
								freeItem = this.ownerChildLayout.freeSize.GetGroupItem(itemID);
								if (freeItem == null)
								{
									break;
								}

								//---------------------------------------------自由アイテムの位置を再度取得
								List<neoXLayoutFreeSizeItem> freeItems = new List<neoXLayoutFreeSizeItem>();
								foreach (var item in this.ownerChildLayout.freeSize.freeSize.items)
								{
									if (item.groupId == freeItem.id)
									{
										//addItemsに追加
										freeItems.Add(item);
									}
								}
								//---------------------------------------------
								var groups = this.ownerChildLayout.GetAllGroup();

								//自由アイテムの項目位置で判定(線アイテムは2次元対応)
								var findGroup = false;
								foreach (var item in freeItems)
								{
									// Free entries point at layout items by itemId, and the item's
									// group is found by matching item ids over all groups; members
									// with no matching group are skipped. A line matches on its
									// min to max x, others on the group's x to x plus width.
									var layoutitem = this.ownerChildLayout.items[item.itemId];
									ItemGroup findLayoutItem = null;
									foreach (var groupItem in groups)
									{
										if (groupItem.item == null)
										{
											continue;
										}

										if (groupItem.item.itemBase.id == layoutitem.itemBase.id)
										{
											findLayoutItem = groupItem;
											break;
										}
									}

									if (findLayoutItem == null)
									{
										continue;
									}

									if (layoutitem is LineItem)
									{
										//線
										LineItem line = layoutitem as LineItem;
										Int32 minx = Math.Min(line.item.x, line.item.endX);
										Int32 maxx = Math.Max(line.item.x, line.item.endX);
										if (x >= minx && x <= maxx)
										{
											findGroup = true;
											break;
										}
									}
									else
									{
										//対象アイテム
										if (x >= findLayoutItem.x && x <= findLayoutItem.x + findLayoutItem.width)
										{
											findGroup = true;
											break;
										}
									}
								}
								
								if (!findGroup)
								{
									break;
								}

								//Clear
								this.ownerChildLayout.ClearActived();
								this.owner.owner.ClearItemTreeSelected();

								// On a horizontal match the selection and item tree are cleared
								// and every member of the free group is activated, with the move
								// origin set to the raw press point.
								foreach (var item in freeItems)
								{
									this.ownerChildLayout.AddActived(new LayoutItemBase[] { this.ownerChildLayout.items[item.itemId] });
									isItem = true;

									if (!isEnableEdit)
									{
										this.moving = true;
										SelfControl.Cursor = Cursors.SizeAll;
									}

									this.xmove = e.X;
									this.ymove = e.Y;
								}
								
								break;
							}
						}
					}
				}

				#endregion

				#region バーコード自由配置処理

				// Free-barcode layouts repeat the free-size row selection using the free-barcode
				// entries and lists.
				if (this.ownerChildLayout.header.isFreeBarcode)
				{
					Int32 rowCount = this.ownerChildLayout.GetActivedGroupCount();
					if (rowCount != 1 && !isSelected)
					{
						foreach (var group in this.ownerChildLayout.groups)
						{
							if (y >= group.y && y <= group.y + group.height)
							{
								//選択自由アイテムを１つ獲得する
								var groupitems = group.GetAllItems();
								var itemID = groupitems[0].itemBase.id;
								var freeItem = this.ownerChildLayout.freeBarcode.GetItem(itemID);
								if (freeItem == null || freeItem.groupId == "")
								{
									break;
								}

								//該当するグループ項目を自由アイテムに反映
								freeItem = this.ownerChildLayout.freeBarcode.GetGroupItem(itemID);
								if (freeItem == null)
								{
									break;
								}

								//---------------------------------------------自由アイテムの位置を再度取得
								List<neoXLayoutFreeBarcodeItem> freeItems = new List<neoXLayoutFreeBarcodeItem>();
								foreach (var item in this.ownerChildLayout.freeBarcode.freeBarcode.items)
								{
									if (item.groupId == freeItem.id)
									{
										//addItemsに追加
										freeItems.Add(item);
									}
								}
								//---------------------------------------------
								var groups = this.ownerChildLayout.GetAllGroup();

								//自由アイテムの項目位置で判定(線アイテムは2次元対応)
								var findGroup = false;
								foreach (var item in freeItems)
								{
									var layoutitem = this.ownerChildLayout.items[item.itemId];
									ItemGroup findLayoutItem = null;
									foreach (var groupItem in groups)
									{
										if (groupItem.item == null)
										{
											continue;
										}

										if (groupItem.item.itemBase.id == layoutitem.itemBase.id)
										{
											findLayoutItem = groupItem;
											break;
										}
									}

									if (findLayoutItem == null)
									{
										continue;
									}

									if (layoutitem is LineItem)
									{
										//線
										LineItem line = layoutitem as LineItem;
										Int32 minx = Math.Min(line.item.x, line.item.endX);
										Int32 maxx = Math.Max(line.item.x, line.item.endX);
										if (x >= minx && x <= maxx)
										{
											findGroup = true;
											break;
										}
									}
									else
									{
										//対象アイテム
										if (x >= findLayoutItem.x && x <= findLayoutItem.x + findLayoutItem.width)
										{
											findGroup = true;
											break;
										}
									}
								}

								if (!findGroup)
								{
									break;
								}

								//Clear
								this.ownerChildLayout.ClearActived();
								this.owner.owner.ClearItemTreeSelected();

								foreach (var item in freeItems)
								{
									this.ownerChildLayout.AddActived(new LayoutItemBase[] { this.ownerChildLayout.items[item.itemId] });
									isItem = true;

									if (!isEnableEdit)
									{
										this.moving = true;
										SelfControl.Cursor = Cursors.SizeAll;
									}

									this.xmove = e.X;
									this.ymove = e.Y;
								}

								break;
							}
						}
					}
				}

				#endregion

				// itemSel is true when the active count is not 1. With one active group it is
				// false only when that group equals the one remembered before the hit test, that
				// is, a repeat click on the selected group; otherwise the group is remembered and
				// itemSel is true.
				if (this.ownerChildLayout.GetActivedGroupCount() != 1)
				{
					this.itemSel = true;
				}
				else
				{
					foreach (var group in this.ownerChildLayout.groups)
					{
						if (group.isActived && group.IsPrintOut())
						{
							if (this.clickFixTextGroup == null)
							{
								this.itemSel = true;
								this.clickFixTextGroup = group;
							}
							else
							{
								if (this.clickFixTextGroup.id == group.id)
								{
									this.itemSel = false;
								}
								else
								{
									this.itemSel = true;
									this.clickFixTextGroup = group;
								}
							}
						}
					}
				}

				// With no group active, the copy print areas are hit-tested at the point, and a
				// used, active area becomes the move target with its isMoving reset. When groups
				// are active, both areas are deactivated instead.
				if (this.ownerChildLayout.GetActivedGroupCount() <= 0)
				{
					ownerChildLayout.SetPrintAreaCopyActived(x, y);
					if (this.ownerChildLayout.area1.area.isUsed && this.ownerChildLayout.area1.IsActived())
					{
						this.isItemMoved = false;

						this.xmove = e.X;
						this.ymove = e.Y;
						isItem = true;
						this.ownerChildLayout.area1.isMoving = false;
						if (!isEnableEdit)
						{
							this.moving = true;
							SelfControl.Cursor = Cursors.SizeAll;
							this.cursor = SelfControl.Cursor;
						}
					}

					if (this.ownerChildLayout.area2.area.isUsed && this.ownerChildLayout.area2.IsActived())
					{
						this.isItemMoved = false;
						this.xmove = e.X;
						this.ymove = e.Y;
						isItem = true;
						this.ownerChildLayout.area2.isMoving = false;
						if (!isEnableEdit)
						{
							this.moving = true;
							SelfControl.Cursor = Cursors.SizeAll;
							this.cursor = SelfControl.Cursor;
						}
					}

				}
				else
				{
					this.ownerChildLayout.area1.ClearActived();
					this.ownerChildLayout.area2.ClearActived();
				}

				// When moving, each active printable group's start x and y are stored under its id
				// in moveGridX and moveGridY. If none were stored, the active copy area adds its
				// start corner under "cp1" and its print corner under "cpp1", depending on which
				// part is active; area1 is checked before area2.
				if (!isEnableEdit && this.moving)
				{
					this.moveGridX.Clear();
					this.moveGridY.Clear();

					foreach (ItemGroup group in ownerChildLayout.groups)
					{
						if (group.isActived && group.IsPrintOut())
						{
							this.moveGridX[group.id] = group.x;
							this.moveGridY[group.id] = group.y;
						}
					}

					if (this.moveGridX.Count <= 0 & this.moveGridY.Count <= 0)
					{
						PrintAreaCopy area = null;
						if (this.ownerChildLayout.area1.area.isUsed && this.ownerChildLayout.area1.IsActived())
						{
							area = this.ownerChildLayout.area1;
						}
						if (area == null)
						{
							if (this.ownerChildLayout.area2.area.isUsed && this.ownerChildLayout.area2.IsActived())
							{
								area = this.ownerChildLayout.area2;
							}
						}
						if (area != null)
						{
							if (area.isActivedArea)
							{
								this.moveGridX["cp1"] = (Int32)area.area.xStart;
								this.moveGridY["cp1"] = (Int32)area.area.yStart;
							}

							if (area.isActivedAreaPaste)
							{
								this.moveGridX["cpp1"] = (Int32)area.area.xPrint;
								this.moveGridY["cpp1"] = (Int32)area.area.yPrint;
							}
						}
					}
				}

				// A press on empty space sets choicing and, unless Ctrl alone is held, clears the
				// selection in both the layout and the item tree.
				if (!isItem)
				{
					this.choicing = true;

					if (Control.ModifierKeys != Keys.Control)
					{
						this.ownerChildLayout.ClearActived();
						this.owner.owner.ClearItemTreeSelected();
					}
				}
				#endregion
			}

			// Both the add and the selection branches reach this redraw unless they returned
			// early.
			this.RefreshView();
			#endregion
		}
    }
}

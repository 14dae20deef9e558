/*
 * Answers queries over the layout's items and rewrites references when a shared resource changes,
 * working on the items collection, the formulas and fixDatas tables and the input chain kept in
 * each item's prevItemId/nextItemId and header.firstItem. The usage checks (voice ids, fixed
 * tables, images, marks, repeat counters) and the matching Replace methods read and write the same
 * fields, so a field added to one must be added to its partner. When a replacement id is zero or
 * less, several Replace methods turn the affected item into an input item, append it to the end of
 * the input chain and add a preset column for it. WriteTail and ReadTail store the layout's
 * trailing section as a length-prefixed block. ReadTail needs the items already loaded, because
 * groups link back to items by id. InitCopyLayout builds a scanning label from scratch.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using Infragistics.Win.UltraWinTree;
using System.Drawing.Drawing2D;

namespace neoXPartner {
	public partial class ChildLayout :IDisposable,IUndoWrite,IWriteTail{

		#region GetParentItem(LayoutItemBase item) 算出項目が依存している親アイテムを取得
		/// <summary>
		/// 算出項目が依存している親アイテムを取得
		/// </summary>
		/// <param name="item">算出項目</param>
		public List<LayoutItemBase> GetParentItem(LayoutItemBase item) {
            // Collects every item the given item takes its value from, one source kind at a time;
            // an item with several source kinds gets parents from each, in the order below, and
            // duplicates are kept.
            List<LayoutItemBase> rst = new List<LayoutItemBase>();

            // A composite item lists its parts as a chain: start at firstItemKey and follow each
            // part's nextItemKey until the lookup yields null.
            if (item.IsDataSourceCom()) {
                LayoutItemBase its = items[item.itemBase.comProperty.firstItemKey];
                while (its != null) {
                    rst.Add(its);
                    its = items[its.itemBase.comProperty.nextItemKey];
                }
            }

            // A linked item has exactly one parent, the item it copies from.
            if (item.IsDataSourceLink()) {
                rst.Add(items[item.itemBase.link.parentItemKey]);
            }
			// A math item always contributes both operands, first then second.
			if(item.IsDataSourceMath()) {
				rst.Add(items[item.itemBase.mathPro.firstItemKey]);
                rst.Add(items[item.itemBase.mathPro.secondItemKey]);
			}
			// With a multi-table source the key item is added only when its id resolves to an
			// item.
			if(item.IsDataSourceTable()) {
				LayoutItemBase it = items[item.itemBase.keyItemIdWhenUseMultiTable];
				if(it != null) {
					rst.Add(it);
				}
			}

			// Formula parents are found by parsing the formula text; formulaNo 0 or below, or a
			// number missing from the formulas table, adds nothing.
			if(item.IsDataSourceFormula()) {
				if(item.itemBase.formulaNo > 0) {
					if(formulas.ContainsKey(item.itemBase.formulaNo)) {
						string formula = formulas[item.itemBase.formulaNo];
						List<LayoutItemBase> list = GetItemFromFormula(formula);
						rst.AddRange(list);
					}
				}
			}

            return rst;
		}
		#endregion

        #region WriteTail(PartnerBuffer write, EncodeTransfer et)　ファイル出力
        /// <summary>
        /// ファイル出力
        /// </summary>
        public void WriteTail(PartnerBuffer write, EncodeTransfer et) {

			// The section is built in its own buffer first so its total byte length can be written
			// ahead of it, which lets ReadTail take exactly that many bytes.
			PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer();
			buf.WriteBool(this.isPreview);
			// The discount group is narrowed to a byte before being written as an int, so only its
			// low byte survives a round trip.
			buf.WriteInt((byte)currentDiscount);

            // Field order here must match ReadTail exactly: preview flag, discount, group count
            // and groups, the three view option blocks, then item count and items.
            buf.WriteInt(this.groups.Count);
            foreach (ItemGroup g in this.groups) {
                g.UndoWrite(buf, et);
            }
            this.itemsViewOp.UndoWrite(buf, et);
			this.pviewOp.UndoWrite(buf, et);
			this.vop.UndoWrite(buf, et);

            // Each item record is its 4-character id followed by the item's own tail; ReadTail's
            // skip branch expects that tail to begin with an int byte count.
            buf.WriteInt(this.items.Count);
            this.items.ForEach(item => {
                buf.WriteAsciiString(item.itemBase.id, 4);
                item.WriteTail(buf, et);
            });

            write.WriteInt((int)buf.Length);
            write.WritePartnerBuffer(buf);
            buf.Dispose();
        }
        #endregion

        #region ReadTail(PartnerBuffer read, EncodeTransfer et)　ファイル入力
        /// <summary>
        /// ファイル入力
        /// </summary>
        public void ReadTail(PartnerBuffer read, EncodeTransfer et) {

            // The length written by WriteTail bounds the sub-buffer, so a reader never runs past
            // this section.
            int length = read.ReadInt();
			PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(read, length, false);

			this.isPreview = buf.ReadBool();
            // Mirrors the write side: the int is cut to a byte before becoming the enum.
            this.currentDiscount = (DiscountGroupsEnum)(byte)buf.ReadInt();

            // Existing groups are disposed and cleared so the loaded groups replace, rather than
            // add to, the current ones.
            foreach (ItemGroup g in groups) {
                g.Dispose();
            }
            groups.Clear();

            int n = buf.ReadInt();
            for (int i = 0; i < n; i++) {
                ItemGroup g = new ItemGroup();
                g.owner = this;
                g.UndoRead(buf, et);

                groups.Add(g);
                // Groups are stored with item ids; each group in the tree that names an existing
                // item is linked to it and its id is cleared, while an id with no matching item is
                // left in place.
                List<ItemGroup> gs = g.GetAllGroups();
                gs.ForEach(gg => {
                    if (items[gg.undoItemId] != null) {
                        gg.item = items[gg.undoItemId];
                        gg.undoItemId = "";
                    }
                });
            }
            this.itemsViewOp.UndoRead(buf, et);
			this.pviewOp.UndoRead(buf, et);
			this.vop.UndoRead(buf, et);

            // The item section is optional: data that ends after the view option blocks is still
            // accepted and items keep their current tails.
            if (buf.Position < buf.Length) {
			    n = buf.ReadInt();
			    for (int i = 0; i < n; i++) {
				    string key = buf.ReadAsciiString(4);
				    // A record whose id is not in the layout is skipped by its length prefix, so the
				    // records after it are still read from the right position.
				    if(items.Contains(key)) {
					    items[key].ReadTail(buf, et);
				    } else {
					    int itemLength = buf.ReadInt();
					    buf.Position += itemLength;
				    }
			    }
            }

            buf.Dispose();
        }
        #endregion

        #region InitCopyLayout(int height) スキャニング用ラベルの場合初期化
        /// <summary>
        /// スキャニング用ラベルの場合初期化
        /// </summary>
        /// <param name="height">高さ</param>
        public void InitCopyLayout(int height) {
			// A height of zero or less falls back to 118 for free-size labels, otherwise to the
			// layout height.
			if(height <= 0) {
				if(this.header.isFreeSize) {
					height = 118;
				}else {
					height = (int)GetHeightD();
				}
			}
			PartnerLabel pl = GetLabel();

			// A hidden input field holds the scanned text: up to 2000 characters, not printed,
			// scanner-enabled, and placed one dot inside the top-left margins.
			TextItem txt = new TextItem();
			txt.item.dataSource	= DataSource.Input;
			txt.item.dataLen	= 2000;
			txt.item.printLen	= txt.item.dataLen;
            txt.item.printProperty.isPrintOut = false;
            txt.item.inputProperty = (InputProperty.ScannerEnable | InputProperty.ModifyWhenCall);
			txt.owner = this;
            txt.item.userDefineValue =  1;
            txt.item.id = this.keys.GetItemKey(ItemType.Text, null);
            txt.item.caption = "スキャニング";
            txt.isFixDataLength = true;
            txt.item.x = (short)(pl.leftMarginD + 1);
			txt.item.y = (short)(pl.topMarginD + 1);
            AddItem(txt, false);

            // Only the first of the three barcodes, CODE128, is printed; userDefineValue 1, 2 and
            // 3 tell the three barcodes apart, and all of them copy the scanned text by link.
            BarcodeItem bc = new BarcodeItem();
            bc.item.barType = BarcodeType.CODE128;
            bc.item.userDefineValue = 1;
            bc.item.barcode.cd = CDWay.Check;
            bc.item.barcode.moduleWidth = 3;
			bc.defaultText = "0000";
			bc.owner = this;
			// The barcode height is three fifths of the label height in integer maths, e.g. 118 *
			// 3 / 5 = 70.
			bc.item.barcode.height = (short)(height * 3 / 5);
            bc.item.id = this.keys.GetItemKey(ItemType.Barcode, null);
            bc.item.caption = "スキャニング";
			bc.item.dataSource = DataSource.Link;
            bc.item.dataLen = 0;
			bc.item.printLen = 2000;
            bc.item.link.parentItemKey = txt.item.id;
            bc.item.link.offset = 0;
            bc.item.inputProperty = (InputProperty.ScannerEnable);        
            bc.item.comProperty.firstItemKey = "";
			AddItem(bc, false);

			// MakeSize must run before centering, because the position uses the computed width and
			// height; e.g. label width 400 and barcode width 200 give x = 100.
			bc.MakeSize(DataCenter.GetET());
			bc.item.x = (short)((pl.widthD - bc.width) / 2);
			bc.item.y = (short)((height - bc.height) / 2);

            // The CODE128 barcode is kept so the price field can be placed under it once bc is
            // reused.
            BarcodeItem bc1 = bc;

            // QR variant with the same link and centering as the first barcode, but not printed.
            bc = new BarcodeItem();
			bc.item.barType = BarcodeType.GS1QR;
			bc.item.userDefineValue = 2;
			bc.defaultText = "0000";
			bc.owner = this;
            bc.item.id = this.keys.GetItemKey(ItemType.Barcode, null);
            bc.item.caption = "スキャニング";
			bc.item.dataSource = DataSource.Link;
            bc.item.dataLen = 0;
			bc.item.printLen = 2000;
            bc.item.link.parentItemKey = txt.item.id;
            bc.item.link.offset = 0;
            bc.item.inputProperty = (InputProperty.ScannerEnable);        
            bc.item.comProperty.firstItemKey = "";
            bc.item.printProperty.isPrintOut = false;
            AddItem(bc, false);

			bc.MakeSize(DataCenter.GetET());
			bc.item.x = (short)((pl.widthD - bc.width) / 2);
			bc.item.y = (short)((height - bc.height) / 2);

            // PDF417 variant, also linked to the input field and not printed.
            bc = new BarcodeItem();
			bc.item.barType = BarcodeType.PDF417;
			bc.item.userDefineValue = 3;
			bc.defaultText = "0000";
			bc.owner = this;
            bc.item.id = this.keys.GetItemKey(ItemType.Barcode, null);
            bc.item.caption = "スキャニング";
			bc.item.dataSource = DataSource.Link;
            bc.item.dataLen = 0;
			bc.item.printLen = 2000;
            bc.item.link.parentItemKey = txt.item.id;
            bc.item.link.offset = 0;
            bc.item.inputProperty = (InputProperty.ScannerEnable);        
            bc.item.comProperty.firstItemKey = "";
            bc.item.printProperty.isPrintOut = false;
            AddItem(bc, false);
			
			bc.MakeSize(DataCenter.GetET());
			bc.item.x = (short)((pl.widthD - bc.width) / 2);
			bc.item.y = (short)((height - bc.height) / 2);


			// The input chain is reset here and then rebuilt with the scanning field first and the
			// price field second.
			txt.item.nextItemId = "";//最後の入力項目なので
			txt.item.prevItemId = "";
			header.firstItem = txt.item.id;

			// A six-digit price input is placed at the CODE128 barcode's left edge, directly below
			// it.
			PriceItem pi = new PriceItem();
			pi.item.id = this.keys.GetItemKey(ItemType.Price, null);
			pi.item.caption = GetCaption(ItemType.Price, "", DiscountItemType.None);
			pi.item.dataSource = DataSource.Input;
			pi.item.dataLen = 6;
			pi.item.printLen = pi.item.dataLen;
			pi.item.tag = 3;
			pi.owner = this;
			pi.item.x = bc1.item.x;
			pi.item.y = (short)(bc1.item.y + bc1.height);
			AddItem(pi,false);

			txt.item.nextItemId = pi.item.id;
			pi.item.prevItemId = txt.item.id;//最後の入力項目なので

            // Items were positioned directly, so group bounds are recalculated afterwards.
            ResizeAllItemGroup();
		}
        #endregion

        #region EnableUngroup() グループ解除が可能か
        /// <summary>
        /// True when at least one active group contains child groups; no active groups gives false.
        /// </summary>
        public bool EnableUngroup() {
            List<ItemGroup> gs = GetActivedGroups();
            bool hasC = false;
            gs.ForEach(g => {
                if (g.groups.Count > 0) {
                    hasC = true;
                }
            });
            return hasC;

        }
        #endregion
       
        #region SetCommTaxDecimal(DecimalTreament digitProcess, byte priceDigitBit, bool isNotTreaTax)　複合項目の内消費税項目の小数点設定を全て更新
        /// <summary>
        /// 複合項目の内消費税項目の小数点設定を全て更新
        /// </summary>
        public bool SetCommTaxDecimal(DecimalTreament digitProcess, byte priceDigitBit, bool isNotTreaTax) {
            // Applies to price items taxed as including or excluding tax whose inputPriceId does
            // not resolve to an item; all three settings are written to each such item, and the
            // result tells whether any value actually changed.
            bool rst = false;
            items.ForEach(item => {
                if(item is PriceItem) {
                    var pri = (PriceItem)item;
                    if(pri.item.tax.type == PriceType.IncludeTax || pri.item.tax.type == PriceType.WithoutTax) {
                        if(items[pri.item.tax.inputPriceId] == null) {
                            if(pri.item.tax.digitProcess != digitProcess || pri.item.tax.priceDigitBit !=priceDigitBit ||
                                pri.item.tax.isNotTreaTax != isNotTreaTax) {
                                rst = true;
                            }
                            pri.item.tax.digitProcess = digitProcess;
                            pri.item.tax.priceDigitBit = priceDigitBit;
                            pri.item.tax.isNotTreaTax = isNotTreaTax;
                        }
                    }
                }
            });
            return rst;
        }
        #endregion

        #region GetFormulaPrinterSettingAndInfo(EncodeTransfer et)　すべての計算式からプリンター情報、プリンター設定情報の郵送先仕分けを取得
        /// <summary>
        /// すべての計算式からプリンター情報、プリンター設定情報の郵送先仕分けを取得
        /// </summary>
        public List<string> GetFormulaPrinterSettingAndInfo(EncodeTransfer et) {
            // Merges the printer references of every item formula into one sorted list with
            // duplicates removed.
            List<string> rst = new List<string>();
            foreach(var par in formulas) {
                rst.AddRange(GetFormulaPrinterSettingAndInfo(par.Value, et));
            }
            rst.Sort();

            //ダブリを除く
            for(int i = rst.Count - 1; i > 0; i--) {
               if(rst[i] == rst[i - 1]) {
                    rst.RemoveAt(i);
                }
            }

            return rst;
        }
        #endregion

        #region GetFormulaPrinterSettingAndInfo(string formula, EncodeTransfer et)　計算式からプリンター情報、プリンター設定情報の郵送先仕分けを取得
        /// <summary>
        /// 計算式からプリンター情報、プリンター設定情報の郵送先仕分けを取得
        /// </summary>
        private List<string> GetFormulaPrinterSettingAndInfo(string formula, EncodeTransfer et) {

            // Printer settings are keyed by leftValueEx joined with leftValue; printer info
            // entries get an "H" prefix, both as conditions and as true or false results. A
            // formula that does not parse yields an empty list.
            List<string> list = new List<string>();
            Formula f = Formula.FromFormulaString(formula, owner.owner.owner.presetGroupManager, owner.owner.owner.comNumberRingManager, this);
            if(f != null) {
                f.items.ForEach(it => {
                    if(it.leftType == FormulaItemLeftTypeEnum.PrinterSetting) {
                        list.Add(it.leftValueEx + it.leftValue);
                    }
                    if(it.leftType == FormulaItemLeftTypeEnum.PrinterInfo) {
                        list.Add("H" + it.leftValue);
                    }
                });


                var rst = f.rstTrue;
                if(rst != null) {
                    if(rst.type == FormulaResultTypeEnum.PrinterInfo) {
                        list.Add("H" + rst.value);
                    }
                }
                rst = f.rstFalse;
                if(rst != null) {
                    if(rst.type == FormulaResultTypeEnum.PrinterInfo) {
                        list.Add("H" + rst.value);
                    }
                }
            }
            return list;
        }
        #endregion

        #region CheckItemOutLabelWarning(out string itemId)　 ラベルのはみ出しチェック
        /// <summary>
        /// ラベルのはみ出しチェック
        /// </summary>
        public bool CheckItemOutLabelWarning(out string itemId) {
            // itemId stays empty unless a check fails, and the method returns false on the first
            // failing group.
            itemId = "";
            PartnerLabel pl = GetLabel();
            pl.GetLabelDot(0);
            int width = (int)pl.widthD;
            int height = (int)GetHeightD();

            // For 90 and 270 degree rotation the label's width and height trade places before the
            // printable rectangle is built.
            if(rotation == LabelRotation.R90 || rotation == LabelRotation.R270) {
                width = (int)this.GetHeightD();
                height = (int)pl.widthD;
            }
            Rectangle r = new Rectangle((int)pl.leftMarginD, (int)pl.topMarginD, width - (int)pl.rightMarginD, height - (int)pl.bottomMarginD);
            // Printing at 180 degrees swaps which margin is used at the top and which at the
            // bottom.
            if(printSetting.pageDir == PageDir.Dir180) {
                r = new Rectangle((int)pl.leftMarginD, (int)pl.bottomMarginD, width - (int)pl.rightMarginD, height - (int)pl.topMarginD);
            }
            // Rotated and turned 180 degrees, the left and right margins trade places instead.
            if(rotation == LabelRotation.R90  || rotation == LabelRotation.R270) {
                if(printSetting.pageDir == PageDir.Dir180) {
                    r = new Rectangle((int)pl.rightMarginD, (int)pl.topMarginD, width - (int)pl.leftMarginD, height - (int)pl.bottomMarginD);
                }
            }

            // A group fails when it extends past the printable rectangle and the item doing so is
            // also the one touching its border.
            foreach (ItemGroup g in groups) {
                //はみ出しがあるか
                if (g.IsOutLabel(r, out string itexist) 
                    && g.IsOnLabelBorder(r, out string itt) //少しでも枠に掛かってたらNG
                    && itexist == itt)
                {
                    itemId = itexist;
                    return false;
                }

                //自由に入っているのにはみ出しがないか
                if (header.isFreeSize) {
                    if (g.item != null) {//項目グループで
                        if (freeSize.CheckPaintOutLabel(g)) {
                            if (!g.IsOutLabel(r, out string itException)) {
                                //フリーサイズで範囲に入っていない
                                itemId = g.item.itemBase.id;
                                return false;
                            }
                        }
                    }


                }//if (this.header.isFreeSize) {
            }
            return true;
        }
        #endregion
             
        #region GetItemList<T> where T : LayoutItemBase レイアウト項目一覧を型Tで取得
        /// <summary>
        /// レイアウト項目一覧を型Tで取得
        /// </summary>
        public List<T> GetItemList<T>() where T : LayoutItemBase {
            // Uses a type test, so subclasses of T are included, in the order of the items
            // collection.
            List<T> rst = new List<T>();
			foreach(var item in items) {
				T ret = item as T;
				if(ret != null) {
					rst.Add(ret);				
				}
			}
			return rst;
        }
        #endregion

        #region IsUsedJsFile(int id) 指定の音声合成ID(js_file.ini)が使用されているか
        /// <summary>
        /// 指定の音声合成ID(js_file.ini)が使用されているか
        /// </summary>
        public bool IsUsedJsFile(int id) {
            // Checks the voice ids every item has, then the voice fields only certain item types
            // carry; ReplaceJsFileId must cover these same fields.
            foreach (var item in items) {
                if (item.itemBase.voiceInId == id) return true;
                if (item.itemBase.voiceOutId == id) return true;

                var p = item as PriceItem;
                if (p != null) {
                    if (p.item.splTaxVoice == id) return true;
                    if (p.item.stdTaxVoice == id) return true;
                    if (p.item.voiceInput == id) return true;
                }

                var p1 = item as TextItem;
                if (p1 != null) {
                    if (p1.item.voiceInput == id) return true;
                }
                var p2 = item as BarcodeItem;
                if (p2 != null) {
                    if (p2.item.voiceInput == id) return true;
                }
                var p3 = item as DateTimeItem;
                if (p3 != null) {
                    if (p3.item.voiceInput == id) return true;
                }
            }

            return false;
        }
        #endregion
     
        #region IsUseTable(int id) 指定の固定マスタが使用されているか
        /// <summary>
        /// 指定の固定マスタが使用されているか
        /// </summary>
        public bool IsUseTable(int id) {
            // A table id counts only while the item actually uses a table source; a stale tableId
            // on an item with another source is ignored.
            foreach (var item in items) {
                if (item.IsDataSourceTable() && item.itemBase.tableId == id) return true;
                if (item.IsExtendDataSourceTable() && item.itemBase.extendTableId == id) return true;
            }
            return false;
        }
        #endregion

        #region IsUseMark() マーク画像があるか
        /// <summary>
        /// マーク画像があるか
        /// </summary>
        public bool IsUseMark() {
            foreach (var item in items) {
                ImageItem p = item as ImageItem;
                if (p != null && p.IsMark()) return true;
            }
            return false;
        }
        #endregion

        #region IsUseImage(int id)　指定の画像が使用されているか
        /// <summary>
        /// 指定の画像が使用されているか
        /// </summary>
        public bool IsUseImage(int id) {
            // Only image items with a fixed data source count, and their fixed text must parse as
            // an integer equal to id; non-numeric text never matches.
            foreach (var item in items) {
                ImageItem p = item as ImageItem;
                if (p != null && p.IsImage()) {
                    if (item.IsDataSourceFix() && fixDatas.ContainsKey(item.itemBase.fixDataNo)) {
                        string i = fixDatas[item.itemBase.fixDataNo];
                        if(int.TryParse(i, out int v)) {
                            if (v == id) return true;
                        }
                    }
                }
            }
            return false;
        }
        #endregion

        #region ReplaceImageId(int oldId, int newId) 指定の画像を別の画像に置換
        ///<summary>
        ///指定の画像を別の画像に置換
        ///</summary>
        public void ReplaceImageId(int oldId, int newId) {
            // The input order and the preset are read once up front; the order is refreshed after
            // each conversion below.
            List<LayoutInputStruct> ins = GetInputOrder();
            Preset pst = owner.owner.owner.GetPreset(owner.header.id);

            foreach (var item in items) {
                var p = item as ImageItem;
                if (p != null && item.IsDataSourceFix()) {
                    if (fixDatas.ContainsKey(item.itemBase.fixDataNo)) {
                        string i = fixDatas[item.itemBase.fixDataNo];
                        if (int.TryParse(i, out int v)) {
                            if (v == oldId) {

                                // A positive new id only rewrites the fixed text; otherwise the
                                // item loses its fixed value and becomes a 5-character input item.
                                if (newId > 0) {
                                    fixDatas[item.itemBase.fixDataNo] = newId.ToString();
                                } else {
                                    fixDatas.Remove(item.itemBase.fixDataNo);
                                    item.itemBase.fixDataNo = 0;
                                    item.itemBase.dataSource = DataSource.Input;
                                    item.itemBase.dataLen = 5;
                                    item.itemBase.printLen = item.itemBase.dataLen;
                                    
                                    // The converted item is appended after the last item in the
                                    // input order, or becomes the first input item when there are
                                    // none.
                                    if (ins.Count <= 0) {
                                        header.firstItem = item.itemBase.id;
                                    } else {
                                        LayoutInputStruct t = ins[ins.Count - 1];
                                        items[t.id].itemBase.nextItemId = item.itemBase.id;
                                        item.itemBase.prevItemId = t.id;
                                    }
                                    // Refreshed so that a second matching image in the same call
                                    // sees the updated order.
                                    ins = GetInputOrder();

                                    // The preset needs a column for the new input item; an
                                    // existing column is left alone.
                                    if(pst != null && !pst.ContainsColumn(item.itemBase.id)) {
                                        pst.AddColumn(item.itemBase.id, item.itemBase.caption);
                                    }

                                }
                            }//if (v == oldId) {

                        }
                    }
                }//if (p != null && item.IsDataSourceFix()) {
            }
        }
        #endregion

        #region IsEmptyItems() レイアウトにアイテムがないか
        /// <summary>
        /// レイアウトにアイテムがないか
        /// </summary>
        public bool IsEmptyItems() {
            // Zero items counts as empty.
            return items.Count <= 0;
        }
        #endregion

        #region ReplaceJsFileId(int oldId, int newId) js_file.iniのIDを変更する
        /// <summary>
        /// js_file.iniのIDを変更する
        /// </summary>
        public void ReplaceJsFileId(int oldId, int newId) {
            // Rewrites the same voice fields IsUsedJsFile checks.
            items.ForEach(item => {
                if (item.itemBase.voiceInId == oldId) {
                    // Voice ids are stored as short; the new id is cast without a range check.
                    item.itemBase.voiceInId = (short)newId;
                }
                if (item.itemBase.voiceOutId == oldId) {
                    item.itemBase.voiceOutId = (short)newId;
                }

                var p = item as PriceItem;
                if (p != null) {
                    if (p.item.splTaxVoice == oldId) {
                        p.item.splTaxVoice = (short)newId;
                    }
                    if (p.item.stdTaxVoice == oldId) {
                        p.item.stdTaxVoice = (short)newId;
                    }
                    if (p.item.voiceInput == oldId) {
                        p.item.voiceInput = (short)newId;
                    }
                }

                var p1 = item as TextItem;
                if (p1 != null && p1.item.voiceInput == oldId) {
                    p1.item.voiceInput = (short)newId;
                }
                var p2 = item as BarcodeItem;
                if (p2 != null && p2.item.voiceInput == oldId) {
                    p2.item.voiceInput = (short)newId;
                }
                var p3 = item as DateTimeItem;
                if (p3 != null && p3.item.voiceInput == oldId) {
                    p3.item.voiceInput = (short)newId;
                }
            });
        }
        #endregion

        #region IsUseComNumberRing(int id)　指定の複計数リピートが使用されているか
        /// <summary>
        /// 指定の複計数リピートが使用されているか
        /// </summary>
        public bool IsUseComNumberRing(int id) {
            //レイアウト計算式
            if (!string.IsNullOrEmpty(header.printFormula)) {
                // Parses the layout print formula, the counter settings of text items, and every
                // item formula, and stops at the first use found.
                Formula f = Formula.FromFormulaString(header.printFormula, owner.owner.owner.presetGroupManager, owner.owner.owner.comNumberRingManager, this);
                if (f != null) {
                    if (f.IsUsedComNumberRing(id)) return true;
                }
            }

            foreach (var item in items) {
                var i = item as TextItem;
                if (i != null) {
                    if(i.numberRing.comNumberRingId == id) return true;
                }
            }            

            //項目計算式
            foreach(var par in formulas) {
                string formula = par.Value;
                Formula f = Formula.FromFormulaString(formula, owner.owner.owner.presetGroupManager, owner.owner.owner.comNumberRingManager, this);
                if (f != null) {
                    if (f.IsUsedComNumberRing(id)) return true;
                }
            }

            return false;
        }
        #endregion

        #region ReplaceComNumberRingId(int oldId, int newId) 指定の複計数リピートのIDを変更する
        /// <summary>
        /// 指定の複計数リピートのIDを変更する
        /// </summary>
        public void ReplaceComNumberRingId(int oldId, int newId) {
            //レイアウト計算式
            if (!string.IsNullOrEmpty(header.printFormula)) {
                // The print formula is parsed, renumbered and written back as text; one that does
                // not parse is left unchanged.
                Formula f = Formula.FromFormulaString(header.printFormula, owner.owner.owner.presetGroupManager, owner.owner.owner.comNumberRingManager, this);
                if (f != null) {
                    f.ReplaceComNumberRingId(oldId, newId);
                    header.printFormula = f.ToFormulaString();
                }
            }

            // Text items using the old counter take the new id, narrowed to a byte.
            var pst = owner.owner.owner.GetPreset(owner.header.id);
            foreach (var item in items) {
                var i = item as TextItem;
                if (i != null) {
                    if(i.numberRing.comNumberRingId == oldId) {
                        i.numberRing.comNumberRingId = (byte)newId;

                        //IDをなくした場合
                        if (newId <= 0) {
                            // Without a preset, the counter id is still cleared but the item keeps
                            // its data source.
                            if(pst != null) {
                                i.item.dataSource = DataSource.Input;
                                i.item.dataLen = i.item.printLen;
                                // Same chain append as in ReplaceImageId: after the last input
                                // item, or as the first input item.
                                LayoutItemBase it = GetLastInputItem();
                                if (it == null) {
                                    header.firstItem = i.item.id;
                                } else {
                                    it.itemBase.nextItemId = i.item.id;
                                    i.item.prevItemId = it.itemBase.id;
                                }
                                if (!pst.ContainsColumn(i.item.id)) {
                                    pst.AddColumn(i.item.id, i.item.caption);
                                }
                            }
                        }
                    }
                }
            }


            //項目計算式
            Dictionary<Int16, string> tmp = new Dictionary<short, string>();
            foreach (var par in formulas) {
                string formula = par.Value;
                Formula f = Formula.FromFormulaString(formula, owner.owner.owner.presetGroupManager, owner.owner.owner.comNumberRingManager, this);
                if (f != null) {
                    f.ReplaceComNumberRingId(oldId, newId);
                    tmp[par.Key] = f.ToFormulaString();
                }
            }

            foreach(var par in tmp) {
                formulas[par.Key] = par.Value;
            }
        }
        #endregion

        #region ReplaceFontNo(int oldId,int newId=0)　指定のフォント定義IDを変更する
        /// <summary>
        /// 指定のフォント定義IDを変更する
        /// </summary>
        public void ReplaceFontNo(int oldId,int newId=0) {
            // A zero or negative newId means the font was removed, so each item type falls back to
            // its own default font number instead of taking the new id.
            items.ForEach(item => {
                var p = item as TextItem;
                if (p != null) {
                    if (p.myFont.fontNo == oldId) {
                        if (newId <= 0) {
                            p.myFont.fontNo = 1105; //基本固定を設定
                        } else {
                            p.myFont.fontNo = (Int16)newId;
                        }
                    }
                }

                var p2 = item as BarcodeItem;//フォント番号がなくなるからデフォルトの3
                if (p2 != null) {
                    if (p2.myFont.fontNo == oldId) {
                        if (newId <= 0) {
                            p2.myFont.fontNo = 3; //基本固定を設定
                        } else {
                            p2.myFont.fontNo = (Int16)newId;
                        }
                    }
                }

                //日時対応
                var p3 = item as DateTimeItem;
                if (p3 != null) {
                    if (p3.myFont.fontNo == oldId) {
                        if (newId <= 0) {
                            p3.myFont.fontNo = 1105; //基本固定を設定
                        } else {
                            p3.myFont.fontNo = (Int16)newId;
                        }
                    }
                }

                // When the price font is reset, the currency mark is reset with it to a 1x1 "Y"
                // placed before the price.
                var p4 = item as PriceItem;
                if (p4 != null) {
                    if (p4.myFont.fontNo == oldId) {
                        if (newId <= 0) {
                            p4.myFont.fontNo = 133; //基本固定を設定
                            p4.item.pricePro.markFont.fontNo = 133;
                            p4.item.pricePro.markFont.width = 1;
                            p4.item.pricePro.markFont.height = 1;
                            p4.item.pricePro.markCode = "Y";
                            p4.item.isMarkBeforePrice = true;
                        } else {
                            p4.myFont.fontNo = (Int16)newId;
                        }
                    }

                    //通貨記号のフォント
                    if (p4.item.pricePro.markFont.fontNo == oldId) {
                        if (newId <= 0) {
                            p4.item.pricePro.markFont.fontNo = 133;
                            p4.item.pricePro.markFont.width = 1;
                            p4.item.pricePro.markFont.height = 1;
                            p4.item.pricePro.markCode = "Y";
                            p4.item.isMarkBeforePrice = true;
                        } else {
                            p4.item.pricePro.markFont.fontNo = (Int16)newId;
                        }
                    }

                    //小数点以下のフォント
                    if (p4.item.decimalFont.fontNo == oldId) {
                        if (newId <= 0) {
                            p4.item.decimalPrivateFont = false;//標準の
                            p4.item.decimalFont = p4.item.myFont.Copy();
                        } else {
                            p4.item.decimalFont.fontNo = (Int16)newId;
                        }
                    }

                }//if(p4 != null) {

                // The preset-number item resets to font 100 at 30 by 40.
                var p5 = item as PresetNoItem;
                if (p5 != null) {
                    if (p5.myFont.fontNo == oldId) {
                        if (newId <= 0) {
                            p5.myFont.fontNo = 100; //基本固定を設定 号機表示の基本フォント
                            p5.myFont.width = 30;
                            p5.myFont.height = 40;
                        } else {
                            p5.myFont.fontNo = (Int16)newId;
                        }
                    }
                }
                var p6 = item as CounterItem;
                if (p6 != null) {
                    if (p6.myFont.fontNo == oldId) {
                        if (newId <= 0) {
                            p6.myFont.fontNo = 1105; //基本固定を設定
                        }else {
                            p6.myFont.fontNo = (Int16)newId;
                        }
                    }
                }

                var p7 = item as SpecialItem;
                if(p7 != null) {
                    if(p7.item.specialType == SpecialItemTypeEnum.Tax) {
                        if(p7.item.tax.myFont.fontNo == oldId) {
                            if (newId <= 0) {
                                p7.item.tax.myFont.fontNo = 1105; //基本固定を設定
                            } else {
                                p7.item.tax.myFont.fontNo = (Int16)newId;
                            }
                        }
                    }
                }

                // For discount items only the part matching the discount type is checked; on
                // removal both fonts of that part reset to 1000 with automatic font selection at
                // 75 percent, even when only one of them used the removed font.
                var p8 = item as DiscountItem;
                if(p8 != null) {
                    if(p8.item.type == DiscountItemType.OldPrice) {
                        if (p8.item.oldPrice.font.fontNo == oldId ||p8.item.oldPrice.price.markFont.fontNo == oldId) {
                            if (newId <= 0) {
                                p8.item.oldPrice.font.fontNo = 1000; //基本固定を設定
                                p8.item.oldPrice.price.markFont.fontNo = 1000; //基本固定を設定
                                p8.item.oldPrice.selectFont.isAutoSelectFont = true;
                                p8.item.oldPrice.selectFont.percentHeight = 75;
                            } else {
                                if(p8.item.oldPrice.font.fontNo == oldId) {
                                    p8.item.oldPrice.font.fontNo = (Int16)newId;
                                }
                                if (p8.item.oldPrice.price.markFont.fontNo == oldId) {
                                    p8.item.oldPrice.price.markFont.fontNo = (Int16)newId;
                                }
                            }
                        }
                    }

                    if (p8.item.type == DiscountItemType.NewPrice) {
                        if (p8.item.newPrice.font.fontNo == oldId || p8.item.newPrice.price.markFont.fontNo == oldId) {
                            if (newId <= 0) {
                                p8.item.newPrice.font.fontNo = 1000; //基本固定を設定
                                p8.item.newPrice.price.markFont.fontNo = 1000; //基本固定を設定
                                p8.item.newPrice.selectFont.isAutoSelectFont = true;
                                p8.item.newPrice.selectFont.percentHeight = 75;
                            } else {
                                if (p8.item.newPrice.font.fontNo == oldId) {
                                    p8.item.newPrice.font.fontNo = (Int16)newId;
                                }
                                if (p8.item.newPrice.price.markFont.fontNo == oldId) {
                                    p8.item.newPrice.price.markFont.fontNo = (Int16)newId;
                                }
                            }
                        }
                    }


                    if (p8.item.type == DiscountItemType.PriceDisc) {
                        if (p8.item.priceSub.numberFont.fontNo == oldId || p8.item.priceSub.unitFont.fontNo == oldId) {
                            if (newId <= 0) {
                                p8.item.priceSub.numberFont.fontNo = 1000; //基本固定を設定
                                p8.item.priceSub.unitFont.fontNo = 1000; //基本固定を設定
                                p8.item.priceSub.selectFont.isAutoSelectFont = true;
                                p8.item.priceSub.selectFont.percentHeight = 75;
                            } else {
                                if (p8.item.priceSub.unitFont.fontNo == oldId) {
                                    p8.item.priceSub.unitFont.fontNo = (Int16)newId;
                                }
                                if (p8.item.priceSub.numberFont.fontNo == oldId) {
                                    p8.item.priceSub.numberFont.fontNo = (Int16)newId;
                                }
                            }
                        }
                    }
                    if (p8.item.type == DiscountItemType.PercentDisc) {
                        if (p8.item.percentSub.numberFont.fontNo == oldId || p8.item.percentSub.unitFont.fontNo == oldId) {
                            if (newId <= 0) {
                                p8.item.percentSub.numberFont.fontNo = 1000; //基本固定を設定
                                p8.item.percentSub.unitFont.fontNo = 1000; //基本固定を設定
                                p8.item.percentSub.selectFont.isAutoSelectFont = true;
                                p8.item.percentSub.selectFont.percentHeight = 75;
                            } else {
                                if (p8.item.percentSub.unitFont.fontNo == oldId) {
                                    p8.item.percentSub.unitFont.fontNo = (Int16)newId;
                                }
                                if (p8.item.percentSub.numberFont.fontNo == oldId) {
                                    p8.item.percentSub.numberFont.fontNo = (Int16)newId;
                                }
                            }
                        }
                    }

                    if (p8.item.type == DiscountItemType.Barcode) {
                        if (p8.item.barcode.font.fontNo == oldId) {
                            if (newId <= 0) {
                                p8.item.barcode.font.fontNo = 3; //基本固定を設定
                            } else {
                                p8.item.barcode.font.fontNo = (Int16)newId;
                            }
                        }
                    }

                    if(p8.item.type == DiscountItemType.UserNo) {
						if(p8.item.user.font.fontNo == oldId) {
							if(newId <= 0) {
								p8.item.user.font.fontNo =1105;//基本固定を設定
							}else {
								p8.item.user.font.fontNo = (Int16)newId;
							}
						}
					}
                }
            });
        }
        #endregion

        #region ReplaceTalbeId(int oldId, int newId = 0) 指定の固定マスタIDを変更する
        /// <summary>
        /// 指定の固定マスタIDを変更する
        /// </summary>
        public void ReplaceTalbeId(int oldId, int newId = 0) {
            // Items whose table is removed become input items, much as in ReplaceComNumberRingId.
            Preset pst = owner.owner.owner.GetPreset(owner.header.id);
            items.ForEach(item => {
                if (item.IsDataSourceTable()) {
                    if(item.itemBase.tableId == oldId) {     
                        item.itemBase.tableId = (short)newId;

                        //IDをなくした場合
                        if (newId <= 0) {
                            // The table field number is cleared with the table id.
                            item.itemBase.tableFieldNo = 0;
                            //入力以外の場合入力へ
                            if (!item.IsDataSourceInput()) {
                                // Only items not already input get a preset column and a place in
                                // the input chain, and only when the preset exists and lacks that
                                // column.
                                item.itemBase.dataLen = item.itemBase.printLen;
                                if (pst != null) {
                                    if (!pst.ContainsColumn(item.itemBase.id)) {
                                        pst.AddColumn(item.itemBase.id, item.itemBase.caption);
                                        // The item becomes the first input item when
                                        // header.firstItem does not resolve; otherwise it goes
                                        // after the last input item.
                                        if (items[header.firstItem] == null) {
                                            header.firstItem = item.itemBase.id;
                                        } else {
                                            LayoutItemBase p = GetLastInputItem();
                                            p.itemBase.nextItemId = item.itemBase.id;
                                            item.itemBase.prevItemId = p.itemBase.id;
                                        }
                                    }
                                }
                            }
                            // The data source becomes Input even when the preset was missing.
                            item.itemBase.dataSource = DataSource.Input;
                        }
                    }
                }

                if (item.IsExtendDataSourceTable()) {
                    if (item.itemBase.extendTableId == oldId) {
                        // An extended table reference is cleared together with its field and text
                        // decoration flag, but the item's main data source is left as it is.
                        item.itemBase.extendTableId = (short)newId;

                        //IDをなくした場合
                        if (newId <= 0) {
                            item.itemBase.extendTableField = 0;
							item.itemBase.extendFlag = 0;//文字装飾を元に戻す
						}
                    }
                }
            });
        }
        #endregion

        #region ResetMarkDataZero() CSVのマークが0だった場合に初期化
        /// <summary>
        /// CSVのマークが0だった場合に初期化
        /// </summary>
        public void ResetMarkDataZero() {
            // Without a preset there is no data to fix, so nothing is done.
            var pst = owner.owner.owner.GetPreset(owner.header.id);
            if (pst == null) return;
            // Only mark images that already have a preset column are fixed; their ids are gathered
            // first.
            List < LayoutItemBase > ts = items.ToList();
            List<string> ids = new List<string>();
            ts.ForEach(a => {
                ImageItem p = a as ImageItem;
                if (p != null) {
                    if (p.IsMark()) {
                        if (pst.ContainsColumn(a.itemBase.id)) {
                            ids.Add(a.itemBase.id);
                        }
                    }
                }
            });

            foreach (DataRow dr in pst.data.Rows) {
                foreach(var cl in ids) {
                    // A null cell or a cell reading "0" is replaced by a single space; every other
                    // value is kept.
                    if(dr[cl] == null || dr[cl].ToString() == "0") {
                        dr[cl] = " ";
                    }
                }
            }
        }
        #endregion

        #region GetImageColumnList() イメージ項目一覧(マーク以外)の取得
        /// <summary>
        /// イメージ項目一覧(マーク以外)の取得
        /// </summary>
        public List<string> GetImageColumnList() {
            // Returns the ids of image items that are not marks, in item order.
            List<string> rst = new List<string>();
            List<LayoutItemBase> ts = items.ToList();
            foreach(var item in ts) {
                ImageItem p = item as ImageItem;
                if(p != null) {
                    if (!p.IsMark()) {
                        rst.Add(p.item.id);
                    }
                }
            }
            return rst;
        }
        #endregion//GetImageColumnList() イメージ項目一覧(マーク以外)の取得
        
        #region MoveAllItems(int x,int y) 全アイテムを移動
		/// <summary>
		/// 全アイテムを移動
		/// </summary>
		public void MoveAllItems(int x,int y) {
			// The same x and y are passed to every top-level group and to each area in use; an
			// area whose isUsed flag is off is not moved.
			groups.ForEach(g => {
				g.Move(x, y, false);
			});

			if(area1.area.isUsed) {
				area1.Move(x, y, false, false);
			}
			if(area2.area.isUsed) {
				area2.Move(x, y, false, false);
			}
		}
		#endregion//MoveAllItems(int x,int y) 全アイテムを移動
    }//public partial class ChildLayout :IDisposable,IUndoWrite,IWriteTail {

}//namespace neoXPartner {

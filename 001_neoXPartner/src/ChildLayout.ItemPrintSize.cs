/*
 * Checks whether a layout item's printed text fits its allotted width, and keeps the item chains
 * that define input order and show order. The width check skips items that need no measuring and
 * builds the item's text with GetItemData. For formula-driven items it may swap in the longer text
 * from GetFormulaDataInCheckPrintSize. It then loads font metrics through
 * DalvenexFontAndBarcodeAPI between InitCheckFontData and EndCheckFontData, measures the text and
 * compares the result with align.width. Formula measuring shares two pieces of state: the
 * recursion guard formulaCheckItemIds and the per-index text cache checkDic. The orders are chains
 * of ids (header.firstItem with nextItemId/prevItemId, header.firstShowItem with nextShowItem),
 * and every walk ends where this.items[id] gives null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;


namespace neoXPartner{
    public partial class ChildLayout : IDisposable,IUndoWrite,IWriteTail{

        /// <summary>
        /// Measures against one preset row, whose values pst.GetRowData returns as a column-to-text
        /// dictionary. Returns false only when the measured text is wider than the item allows;
        /// every early exit returns true. Unlike the public overload, it makes the free-size and
        /// free-barcode checks before building any text, and it never touches isCheckPrintWidth.
        /// </summary>
        private bool CheckItemPrintSize(LayoutItemBase item, int rowIndex, Preset pst, EncodeTransfer et) {
            // Items of the master layout are never width-checked.
            if (this.owner.IsMasterLayout()) return true;
            if (NotCheckText(item)) return true;
            PartnerData dt = this.owner.owner.owner;
            int maxLength = 0;
            // Null items, items hidden in the layout and items set to HideAndInputBeforePrint all
            // count as fitting.
            if (item == null) return true;
            if (item.IsHideInLayout()) return true;
            ItemPrintOutEnum pto = item.GetPrintOutEnum();
            if (pto == ItemPrintOutEnum.HideAndInputBeforePrint) return true;
            DateTime b = DateTime.Now;
            bool isInitCheckFont = false;
            // A TextItem falls through whatever its alignment; any other aligned item with Equal
            // alignment passes without being measured.
            if (item is IAlign) {
                if (item is TextItem) {
                } else {
                    if (((IAlign)item).align.align == HorAlign.Equal) {//中央揃え
                        return true;
                    }
                }
            }
            // On free-size layouts, a text item that the freeSize table classifies as a free-size
            // item passes unmeasured.
            if (header.isFreeSize) {
                if (item is TextItem) {
                    TextItem ti = item as TextItem;
                    if (this.freeSize.GetItemType(ti.item.id) == FreeSizeItemType.FreeSizeItem) {
                        return true;
                    }
                }
            }
            // The same rule applies on free-barcode layouts to text items that freeBarcode
            // classifies as free items.
            if (header.isFreeBarcode) {
                if (item is TextItem) {
                    TextItem ti = item as TextItem;
                    if (this.freeBarcode.GetItemType(ti.item.id) == FreeBarcodeItemType.FreeItem) {
                        return true;
                    }
                }
            }
            PresetRowExt rowExt;
            Dictionary<string, string> dic = pst.GetRowData(rowIndex, out rowExt);
            // This is the text the item would print for the row; the formula branch below may
            // replace it.
            string data = GetItemData(item, dic, dt.tableManager, et, true, false,null,false);

            // For formula-driven text and price items, both branches of the formula are evaluated
            // and the longer text, by et.GetLength, is measured. For example, item data "12"
            // (length 2) against formula text "ABCDE" (length 5) measures "ABCDE".
            if (item is TextItem || item is PriceItem) {
                if (item.IsDataSource(DataSource.Formula)) {
                    string formulaData = this.GetFormulaDataInCheckPrintSize(item, dic, dt.tableManager, et);
                    if (et.GetLength(formulaData) > et.GetLength(data)) {
                        data = formulaData;
                    }
                }
            }

            // Empty text passes before any font data is loaded, so EndCheckFontData is not needed
            // on this path.
            if (data == "") return true;
            if (item is TextItem) {
                // Each measured type loads its own font before GetPrintSize. isInitCheckFont
                // records that a load happened, so that EndCheckFontData is called exactly once
                // afterwards.
                DalvenexFontAndBarcodeAPI.InitCheckFontData(dt.fontManager, (uint)((TextItem)item).myFont.fontNo);
                isInitCheckFont = true;
            }
            if (item is PresetNoItem) {
                DalvenexFontAndBarcodeAPI.InitCheckFontData(dt.fontManager, (uint)((PresetNoItem)item).myFont.fontNo);
                isInitCheckFont = true;
            }
            if (item is CounterItem) {
                DalvenexFontAndBarcodeAPI.InitCheckFontData(dt.fontManager, (uint)((CounterItem)item).myFont.fontNo);
                isInitCheckFont = true;
            }
            int signWidth = 0;
            // A price item uses two fonts. The mark font is loaded first to get the mark glyph's
            // width, then the price font is loaded so that GetPrintSize below measures the digits
            // in the right font; swapping these two loads would measure the digits in the mark
            // font.
            if (item is PriceItem) {
                PriceItem pi = (PriceItem)item;
                DalvenexFontAndBarcodeAPI.InitCheckFontData(dt.fontManager, (uint)pi.item.pricePro.markFont.fontNo);
                signWidth = DalvenexFontAndBarcodeAPI.GetTextSize(pi.item.pricePro.markFont, pi.item.pricePro.markCode, et, dt.fontManager).Width;
                DalvenexFontAndBarcodeAPI.InitCheckFontData(dt.fontManager, (uint)pi.myFont.fontNo);
                isInitCheckFont = true;
            }
            if (item is TextItem) {
                // A positive size is kept and zero leaves maxLength at 0. A negative size is
                // stored as it is, because for text-box items a negative value is the only thing
                // that marks overflow below.
                int i = ((TextItem)item).GetPrintSize(data, et);
                if (i > 0) {
                    if (i > maxLength) {
                        maxLength = i;
                    }
                } else if (i < 0) {
                    maxLength = i;
                }
            }
            if (item is PresetNoItem) {
                int i = ((PresetNoItem)item).GetPrintSize(data, et);
                if (i > maxLength) {
                    maxLength = i;
                }
            }
            if (item is CounterItem) {
                int i = ((CounterItem)item).GetPrintSize(data, et);
                if (i > maxLength) {
                    maxLength = i;
                }
            }
            if (item is PriceItem) {
                PriceItem pi = (PriceItem)item;
                int i = ((PriceItem)item).GetPrintSize(data, et);
                // The printed width of a price is the mark interval plus the mark width plus the
                // digits. For example, interval 2, mark 10 and digits 40 give 52, which overflows
                // an align.width of 50.
                i = pi.item.pricePro.priceMarkInterval + signWidth + i;
                if (i > maxLength) {
                    maxLength = i;
                }
            }
            // Closes the font-check session opened by any of the InitCheckFontData calls above.
            if (isInitCheckFont) {
                DalvenexFontAndBarcodeAPI.EndCheckFontData();
            }
            DateTime c = DateTime.Now;
            TimeSpan len = c - b;
            bool isOver = false;
            // Text boxes are judged only by a negative size from GetPrintSize; all other measured
            // items compare maxLength with their own align.width.
            if (item is TextItem && ((TextItem)item).item.isTextBox) {
                if (maxLength < 0) {
                    isOver = true;
                }
            } else {
                if (item is TextItem) {
                    if (maxLength > ((TextItem)item).align.width) {
                        isOver = true;
                    }
                }
                if (item is PriceItem) {
                    if (maxLength > ((PriceItem)item).align.width) {
                        isOver = true;
                    }
                }
                if (item is PresetNoItem) {
                    if (maxLength > ((PresetNoItem)item).align.width) {
                        isOver = true;
                    }
                }
                if (item is CounterItem) {
                    if (maxLength > ((CounterItem)item).align.width) {
                        isOver = true;
                    }
                }
            }
            // On overflow, isFormulaInput takes the value that GetFormulaDataInCheckPrintSize last
            // left in isFormulaInputTmp: true when the formula's true branch gave the longer text.
            // The temporary is then cleared. When the text fits, neither field is touched.
            if (isOver) {
                item.isFormulaInput = item.isFormulaInputTmp;
                item.isFormulaInputTmp = null;
                return false;
            } else {
                return true;
            }
        }

        /// <summary>
        /// Same check as the row-based overload, but against a dictionary of item data the caller
        /// has already prepared. Here the formula text is built before the free-size and
        /// free-barcode checks, and those checks read the id from itemBase rather than item.
        /// </summary>
        public bool CheckItemPrintSize(LayoutItemBase item, Dictionary<string,string> data, EncodeTransfer et) {
            if (this.owner.IsMasterLayout()) return true;
            if (NotCheckText(item)) return true;

            PartnerData dt = this.owner.owner.owner;
            int maxLength = 0;
            if (item == null) return true;
            if (item.IsHideInLayout()) return true;
            ItemPrintOutEnum pto = item.GetPrintOutEnum();
            if (pto == ItemPrintOutEnum.HideAndInputBeforePrint) return true;
            DateTime b = DateTime.Now;
            bool isInitCheckFont = false;
            if (item is IAlign) {
                if (item is TextItem) {
                } else {
                    if (((IAlign)item).align.align == HorAlign.Equal) {//中央揃え
                        return true;
                    }
                }
            }

            // The flag is raised before GetItemData and tested again after it, so anything that
            // clears it during GetItemData lets the item pass without being measured.
            item.isCheckPrintWidth = true;
            string itemData = GetItemData(item, data, dt.tableManager, et, true, false,null,false);

            // As in the row-based overload, the longer of the item's text and its formula text is
            // kept.
            if (item is TextItem || item is PriceItem) {
                if (item.IsDataSource(DataSource.Formula)) {
                    string formulaData = this.GetFormulaDataInCheckPrintSize(item, data, dt.tableManager, et);
                    if (et.GetLength(formulaData) > et.GetLength(itemData)) {
                        itemData = formulaData;
                    }
                }
            }

            if (header.isFreeSize) {
                if (item is TextItem) {
                    TextItem ti = item as TextItem;
                    if (this.freeSize.GetItemType(ti.itemBase.id) == FreeSizeItemType.FreeSizeItem) {
                        return true;
                    }
                }
            }
            if (header.isFreeBarcode) {
                if (item is TextItem) {
                    TextItem ti = item as TextItem;
                    if (this.freeBarcode.GetItemType(ti.itemBase.id) == FreeBarcodeItemType.FreeItem) {
                        return true;
                    }
                }
            }
            // Empty text passes before any font is loaded.
            if (itemData == "") return true;

            if (!item.isCheckPrintWidth) return true;
            if (item is TextItem) {
                DalvenexFontAndBarcodeAPI.InitCheckFontData(dt.fontManager, (uint)((TextItem)item).myFont.fontNo);
                isInitCheckFont = true;
            }
            if (item is PresetNoItem) {
                DalvenexFontAndBarcodeAPI.InitCheckFontData(dt.fontManager, (uint)((PresetNoItem)item).myFont.fontNo);
                isInitCheckFont = true;
            }
            if (item is CounterItem) {
                DalvenexFontAndBarcodeAPI.InitCheckFontData(dt.fontManager, (uint)((CounterItem)item).myFont.fontNo);
                isInitCheckFont = true;
            }
            int signWidth = 0;
            // The mark font is measured first and the price font is reloaded afterwards, as in the
            // row-based overload.
            if (item is PriceItem) {
                PriceItem pi = (PriceItem)item;
                DalvenexFontAndBarcodeAPI.InitCheckFontData(dt.fontManager, (uint)pi.item.pricePro.markFont.fontNo);
                signWidth = DalvenexFontAndBarcodeAPI.GetTextSize(pi.item.pricePro.markFont, pi.item.pricePro.markCode, et, dt.fontManager).Width;
                DalvenexFontAndBarcodeAPI.InitCheckFontData(dt.fontManager, (uint)pi.myFont.fontNo);
                isInitCheckFont = true;
            }
            // Negative sizes from a TextItem are kept so that text boxes can be judged below.
            if (item is TextItem) {
                int i = ((TextItem)item).GetPrintSize(itemData, et);
                if (i > 0) {
                    if (i > maxLength) {
                        maxLength = i;
                    }
                } else if (i < 0) {
                    maxLength = i;
                }
            }
            if (item is PresetNoItem) {
                int i = ((PresetNoItem)item).GetPrintSize(itemData, et);
                if (i > maxLength) {
                    maxLength = i;
                }
            }
            if (item is CounterItem) {
                int i = ((CounterItem)item).GetPrintSize(itemData, et);
                if (i > maxLength) {
                    maxLength = i;
                }
            }
            if (item is PriceItem) {
                PriceItem pi = (PriceItem)item;
                int i = ((PriceItem)item).GetPrintSize(itemData, et);
                // Adds the mark interval and mark width to the width of the digits.
                i = pi.item.pricePro.priceMarkInterval + signWidth + i;
                if (i > maxLength) {
                    maxLength = i;
                }
            }
            if (isInitCheckFont) {
                DalvenexFontAndBarcodeAPI.EndCheckFontData();
            }
            DateTime c = DateTime.Now;
            TimeSpan len = c - b;
            bool isOver = false;
            // Text boxes overflow only on a negative size; every other measured item is compared
            // with its align.width.
            if (item is TextItem && ((TextItem)item).item.isTextBox) {
                if (maxLength < 0) {
                    isOver = true;
                }
            } else {
                if (item is TextItem) {
                    if (maxLength > ((TextItem)item).align.width) {
                        isOver = true;
                    }
                }
                if (item is PriceItem) {
                    if (maxLength > ((PriceItem)item).align.width) {
                        isOver = true;
                    }
                }
                if (item is PresetNoItem) {
                    if (maxLength > ((PresetNoItem)item).align.width) {
                        isOver = true;
                    }
                }
                if (item is CounterItem) {
                    if (maxLength > ((CounterItem)item).align.width) {
                        isOver = true;
                    }
                }
            }

            // Copies the branch choice from isFormulaInputTmp into isFormulaInput and clears the
            // temporary, exactly as the row-based overload does.
            if (isOver) {
                item.isFormulaInput = item.isFormulaInputTmp;
                item.isFormulaInputTmp = null;
                return false;
            } else {
                return true;
            }
        }

        /// <summary>
        /// Ids of the items whose formulas are being evaluated on the current call chain. A formula
        /// that reaches an item already in this set gets "" back instead of recursing.
        /// </summary>
        private HashSet<string> formulaCheckItemIds = new HashSet<string>();

        /// <summary>
        /// 数式印字は印字幅計測用なので、印字文字列を空ではなくダミー文字列で返す場合がある
        /// 数式印字項目の選択中印字で文字列を返すのは、選択中印字で改行が扱えないため
        /// （入力中の印字の場合は数式印字項目もヌケを返す）
        /// </summary>
        private string GetFormulaDataInCheckPrintSize(LayoutItemBase item, Dictionary<string, string> data, TableManager tmg, EncodeTransfer et) {
            // Looks up the item's formula by formulaNo and parses it. It evaluates rstTrue into
            // data1 and rstFalse into retData, then returns the longer of the two and records in
            // isFormulaInputTmp whether the true branch won. For example, "YES" against "NO"
            // returns "YES" with the flag true; on a tie the false branch's text is returned with
            // the flag false. Any exception is swallowed, and whatever retData held at that moment
            // is returned.
            string retData = "";
            bool isAddedCheckId = false;
            try {
                if (!item.IsDataSource(DataSource.Formula)) return retData;
                // HashSet.Add returns false when the id is already present, which is what stops
                // formulas that refer to each other. isAddedCheckId ensures that only the call
                // that added the id removes it in finally.
                isAddedCheckId = this.formulaCheckItemIds.Add(item.itemBase.id);
                if (!isAddedCheckId) return retData;
                // Saves the current flag first, so an evaluation that stops early leaves the
                // original value in the temporary.
                item.isFormulaInputTmp = item.isFormulaInput;
                string formula = this.formulas[item.itemBase.formulaNo];
                // A null parse result skips both branches, so the method returns "" and the
                // temporary still holds the saved flag.
                Formula fo = Formula.FromFormulaString(formula, this.owner.owner.owner.presetGroupManager, this.owner.owner.owner.comNumberRingManager, this);
                if (fo != null) {
                    FormulaResult result = null;
                    result = fo.rstTrue;
                    if (result != null) {
                        // ItemInputData takes the referenced item's text from GetItemData with the
                        // sixth argument true; the ItemPrintData case passes false there.
                        // Otherwise both cases share the same cache and recursion steps.
                        if (result.type == FormulaResultTypeEnum.ItemInputData) {
                            LayoutItemBase tmpItem = this.items[result.value];
                            if (tmpItem != null) {
                                string cacheData = null;
                                // checkDic, when present, caches each referenced item's text by id
                                // under the current checkDicIndex. One item referenced by both
                                // branches, or by nested formulas, is then built only once.
                                if (this.checkDic != null) {
                                    if (this.checkDic[this.checkDicIndex].ContainsKey(tmpItem.itemBase.id)) {
                                        cacheData = this.checkDic[this.checkDicIndex][tmpItem.itemBase.id];
                                    }
                                }
                                if (cacheData == null) {
                                    cacheData = GetItemData(tmpItem, data, tmg, et, true, true, null, false);
                                    if (this.checkDic != null) {
                                        this.checkDic[this.checkDicIndex][tmpItem.itemBase.id] = cacheData;
                                    }
                                }
                                retData = cacheData;
                                // A referenced item that is itself formula-driven is measured by
                                // recursing into its own formula, and again the longer text is
                                // kept. An item already being measured further up the chain gives
                                // "", so formulas that refer to each other stop recursing.
                                if (tmpItem is PriceItem || tmpItem is TextItem) {
                                    if (tmpItem.IsDataSource(DataSource.Formula)) {
                                        string formulaData = this.GetFormulaDataInCheckPrintSize(tmpItem, data, tmg, et);
                                        if (et.GetLength(formulaData) > et.GetLength(retData)) {
                                            retData = formulaData;
                                        }
                                    }
                                }
                                // A tax-included or tax-excluded price that takes its input from
                                // another price item is replaced by inputTaxString when that other
                                // item is not in this layout.
                                if (tmpItem is PriceItem) {
                                    PriceItem priceTmpItem = tmpItem as PriceItem;
                                    if (priceTmpItem.item.tax.type == PriceType.IncludeTax || priceTmpItem.item.tax.type == PriceType.WithoutTax) {
                                        if (this.items[priceTmpItem.item.tax.inputPriceId] == null && priceTmpItem.item.tax.isInputOtherPrice) {
                                            retData = this.inputTaxString;
                                        }
                                    }
                                }
                            }
                        }
                        if (result.type == FormulaResultTypeEnum.ItemPrintData) {
                            LayoutItemBase tmpItem = this.items[result.value];
                            if (tmpItem != null) {
                                string cacheData = null;
                                if (this.checkDic != null) {
                                    if (this.checkDic[this.checkDicIndex].ContainsKey(tmpItem.itemBase.id)) {
                                        cacheData = this.checkDic[this.checkDicIndex][tmpItem.itemBase.id];
                                    }
                                }
                                if (cacheData == null) {
                                    cacheData = GetItemData(tmpItem, data, tmg, et, true, false, null, false);
                                    if (this.checkDic != null) {
                                        this.checkDic[this.checkDicIndex][tmpItem.itemBase.id] = cacheData;
                                    }
                                }
                                retData = cacheData;
                                if (tmpItem is PriceItem || tmpItem is TextItem) {
                                    if (tmpItem.IsDataSource(DataSource.Formula)) {
                                        string formulaData = this.GetFormulaDataInCheckPrintSize(tmpItem, data, tmg, et);
                                        if (et.GetLength(formulaData) > et.GetLength(retData)) {
                                            retData = formulaData;
                                        }
                                    }
                                }
                                // A referenced date-time item is formatted through MakeItemString
                                // after its raw text is written into that item's own inputData.
                                if (tmpItem is DateTimeItem) {
                                    tmpItem.inputData = retData;
                                    retData = ((DateTimeItem)tmpItem).MakeItemString(et, true);
                                }
                                // When the item being measured is itself a counter or a price, the
                                // referenced text is passed through that item's own formatting.
                                // This overwrites the measured item's inputData.
                                CounterItem tmpCounter = item as CounterItem;
                                if (tmpCounter != null) {
                                    item.inputData = retData;
                                    retData = tmpCounter.MakeItemString(et);
                                }
                                if (item is PriceItem) {
                                    item.inputData = retData;
                                    retData = ((PriceItem)item).MakeItemString(et);
                                }
                            }
                        }
                        if (result.type == FormulaResultTypeEnum.DateTime) {
                            // The formula's pattern is turned into a .NET format string: Y becomes
                            // y, D becomes d and h becomes H. For example, "YYYY/MM/DD hh:mm"
                            // becomes "yyyy/MM/dd HH:mm", formatted with the current time.
                            retData = DateTime.Now.ToString(result.value.Replace("Y", "y").Replace("D", "d").Replace("h", "H"));
                        }
                        if (result.type == FormulaResultTypeEnum.Custom) {
                            retData = result.value;
                        }
                        if (result.type == FormulaResultTypeEnum.PrinterInfo) {
                            // Printer-info codes are matched as strings. Codes outside the three
                            // handled here are looked up as options with an "H" prefix, and an
                            // option that is not found leaves retData unchanged.
                            if (result.value == "007") {
                                //改装店フラグ
                                retData = "0";
                            } else if (result.value == "003") {
                                //プリンター登録名
                                retData = this.owner.header.caption;
                            } else if (result.value == "011") {
                                // The preset group id comes from a reserved key in the data
                                // dictionary and is left-padded with zeros to three characters.
                                // For example, "7" becomes "007", while "1234" stays as it is;
                                // without the key retData is unchanged.
                                if (data.ContainsKey("____PresetGroupId____")) {
                                    retData = data["____PresetGroupId____"];
                                    if (retData.Length < 3) {
                                        retData = new string('0', 3 - retData.Length) + retData;
                                    }
                                }
                            } else {
                                FormulaOption fo1 = this.owner.owner.owner.setting.formulaOpManager.GetOption("H" + result.value, true);
                                if (fo1 != null) {
                                    retData = fo1.value;
                                }
                            }
                        }

                    }
                    // retData is not reset here. If rstFalse is null or matches no type, retData
                    // still holds the true-branch text, the lengths tie, and that text is returned
                    // with the flag false.
                    string data1 = retData;
                    result = fo.rstFalse;
                    if (result != null) {
                        // The false branch repeats every case of the true branch, writing over
                        // retData, with data1 kept aside for the final comparison.
                        if (result.type == FormulaResultTypeEnum.ItemInputData) {
                            LayoutItemBase tmpItem = this.items[result.value];
                            if (tmpItem != null) {
                                string cacheData = null;
                                if (this.checkDic != null) {
                                    if (this.checkDic[this.checkDicIndex].ContainsKey(tmpItem.itemBase.id)) {
                                        cacheData = this.checkDic[this.checkDicIndex][tmpItem.itemBase.id];
                                    }
                                }
                                if (cacheData == null) {
                                    cacheData = GetItemData(tmpItem, data, tmg, et, true, true, null, false);
                                    if (this.checkDic != null) {
                                        this.checkDic[this.checkDicIndex][tmpItem.itemBase.id] = cacheData;
                                    }
                                }
                                retData = cacheData;
                                if (tmpItem is PriceItem || tmpItem is TextItem) {
                                    if (tmpItem.IsDataSource(DataSource.Formula)) {
                                        string formulaData = this.GetFormulaDataInCheckPrintSize(tmpItem, data, tmg, et);
                                        if (et.GetLength(formulaData) > et.GetLength(retData)) {
                                            retData = formulaData;
                                        }
                                    }
                                }
                                if (tmpItem is PriceItem) {
                                    PriceItem priceTmpItem = tmpItem as PriceItem;
                                    if (priceTmpItem.item.tax.type == PriceType.IncludeTax || priceTmpItem.item.tax.type == PriceType.WithoutTax) {
                                        if (this.items[priceTmpItem.item.tax.inputPriceId] == null && priceTmpItem.item.tax.isInputOtherPrice) {
                                            retData = this.inputTaxString;
                                        }
                                    }
                                }
                            }
                        }
                        if (result.type == FormulaResultTypeEnum.ItemPrintData) {
                            LayoutItemBase tmpItem = this.items[result.value];
                            if (tmpItem != null) {
                                string cacheData = null;
                                if (this.checkDic != null) {
                                    if (this.checkDic[this.checkDicIndex].ContainsKey(tmpItem.itemBase.id)) {
                                        cacheData = this.checkDic[this.checkDicIndex][tmpItem.itemBase.id];
                                    }
                                }
                                if (cacheData == null) {
                                    cacheData = GetItemData(tmpItem, data, tmg, et, true, false, null, false);
                                    if (this.checkDic != null) {
                                        this.checkDic[this.checkDicIndex][tmpItem.itemBase.id] = cacheData;
                                    }
                                }
                                retData = cacheData;
                                if (tmpItem is PriceItem || tmpItem is TextItem) {
                                    if (tmpItem.IsDataSource(DataSource.Formula)) {
                                        string formulaData = this.GetFormulaDataInCheckPrintSize(tmpItem, data, tmg, et);
                                        if (et.GetLength(formulaData) > et.GetLength(retData)) {
                                            retData = formulaData;
                                        }
                                    }
                                }
                                if (tmpItem is DateTimeItem) {
                                    tmpItem.inputData = retData;
                                    retData = ((DateTimeItem)tmpItem).MakeItemString(et, true);
                                }
                                CounterItem tmpCounter = item as CounterItem;
                                if (tmpCounter != null) {
                                    item.inputData = retData;
                                    retData = tmpCounter.MakeItemString(et);
                                }
                                if (item is PriceItem) {
                                    item.inputData = retData;
                                    retData = ((PriceItem)item).MakeItemString(et);
                                }
                            }
                        }
                        if (result.type == FormulaResultTypeEnum.DateTime) {
                            retData = DateTime.Now.ToString(result.value.Replace("Y", "y").Replace("D", "d").Replace("h", "H"));
                        }
                        if (result.type == FormulaResultTypeEnum.Custom) {
                            retData = result.value;
                        }
                        if (result.type == FormulaResultTypeEnum.PrinterInfo) {
                            if (result.value == "007") {
                                //改装店フラグ
                                retData = "0";
                            } else if (result.value == "003") {
                                //プリンター登録名
                                retData = this.owner.header.caption;
                            } else if (result.value == "011") {
                                if (data.ContainsKey("____PresetGroupId____")) {
                                    retData = data["____PresetGroupId____"];
                                    if (retData.Length < 3) {
                                        retData = new string('0', 3 - retData.Length) + retData;
                                    }
                                }
                            } else {
                                FormulaOption fo1 = this.owner.owner.owner.setting.formulaOpManager.GetOption("H" + result.value, true);
                                if (fo1 != null) {
                                    retData = fo1.value;
                                }
                            }
                        }
                    }
                    // The true branch wins only when it is strictly longer by et.GetLength.
                    if (et.GetLength(data1) > et.GetLength(retData)) {
                        item.isFormulaInputTmp = true;
                        retData = data1;
                    } else {
                        item.isFormulaInputTmp = false;
                    }
                }
            } catch {
            } finally {
                // The id leaves the guard set even when evaluation threw, so the next measurement
                // of this item recurses normally.
                if (isAddedCheckId) this.formulaCheckItemIds.Remove(item.itemBase.id);
            }
            return retData;
        }

        /// <summary>
        /// Only beef layouts have beef items, and tag 0 never counts. Tags 20000 to 20003 and 3101
        /// always count; any other tag counts when, cast to short, it appears in one of the four
        /// lists ai1, ai2, aiex1 or aiex2.
        /// </summary>
        public bool IsBeefItem(LayoutItemBase item) {
            if (!this.owner.IsBeefLayout()) return false;
            if (item.itemBase.tag == 0) return false;

            if (item.itemBase.tag >= 20000 && item.itemBase.tag <= 20003) return true;
            if (item.itemBase.tag == 3101) return true;

            List<short> stlist = new List<short>();
            stlist.AddRange(this.owner.beef.ai1);
            stlist.AddRange(this.owner.beef.ai2);
            stlist.AddRange(this.owner.beef.aiex1);
            stlist.AddRange(this.owner.beef.aiex2);
            if (stlist.Contains((short)item.itemBase.tag)) return true;

            return false;
        }

        /// <summary>
        /// Replaces the whole input order. Every id currently in the order is first removed, last
        /// to first, and the chain is then rebuilt from ids, with ids that are not in the layout
        /// skipped.
        /// </summary>
        public void SetInputOrder(List<string> ids) {
            List<LayoutInputStruct> liss = this.GetInputOrder();
            List<string> tmpIds = new List<string>();
            for (int i = liss.Count - 1; i >= 0; i--) {
                tmpIds.Add(liss[i].id);
            }
            this.RemoveItemInputOrder(tmpIds);
            // On beef layouts the order is regrouped: non-beef items come first, then beef items,
            // each group keeping its relative order. Ids with no matching item are dropped at this
            // step.
            if (this.owner.IsBeefLayout()) {
                List<string> fixedItems = new List<string>();
                List<string> beefItems = new List<string>();
                ids.ForEach(delegate(string id) {
                    LayoutItemBase tmpItem = this.items[id];
                    if (tmpItem != null) {
                        if (this.IsBeefItem(tmpItem)) {
                            beefItems.Add(id);
                        } else {
                            fixedItems.Add(id);
                        }
                    }
                });
                fixedItems.AddRange(beefItems);
                ids = fixedItems;
            }
            // An empty list returns here, after the old order was removed and before firstItem is
            // rewritten.
            if (ids.Count <= 0) return;
            // An empty firstItem stands for "no head yet" while the loop runs. If no id resolves
            // to an item, it stays empty.
            this.header.firstItem = "";
            LayoutItemBase tmpItem2 = null;
            // Links each pair both ways as it goes. For example, [A, B, C] gives firstItem A, A→B,
            // B→C with prev links B→A and C→B, and C's next is cleared after the loop.
            foreach (string tmpId in ids) {
                if (tmpId == "PresetNo") continue;//プリセット番号更改はやる場合は集計出力順番にやる
                LayoutItemBase tmpItem = this.items[tmpId];
                if (tmpItem != null) {
                    if (this.header.firstItem == "") {
                        this.header.firstItem = tmpItem.itemBase.id;
                        tmpItem2 = tmpItem;
                    } else {
                        tmpItem2.itemBase.nextItemId = tmpItem.itemBase.id;
                        tmpItem.itemBase.prevItemId = tmpItem2.itemBase.id;
                        tmpItem2 = tmpItem;
                    }
                }
            }
            if (tmpItem2 != null) {
                tmpItem2.itemBase.nextItemId = "";
            }
        }

        /// <summary>
        /// When two items share an id, the first one in the collection is kept.
        /// </summary>
        public Dictionary<string, LayoutItemBase> GetItemId_ItemDic() {
            Dictionary<string, LayoutItemBase> dic = new Dictionary<string, LayoutItemBase>();
            LayoutItemBaseCollection items = this.items;
            foreach (LayoutItemBase tmpItem in items) {
                if (!dic.ContainsKey(tmpItem.itemBase.id)) {
                    dic.Add(tmpItem.itemBase.id, tmpItem);
                }
            }
            return dic;
        }

        /// <summary>
        /// Builds the data dictionary from one preset row, with DBNull values turned into "". An
        /// index outside the table's rows gives an empty dictionary rather than an error.
        /// </summary>
        public string GetItemPrintData(LayoutItemBase item, int presetRowIndex, Preset pst, TableManager tmg, EncodeTransfer et) {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            if (presetRowIndex >= 0 && presetRowIndex < pst.data.Rows.Count) {
                DataRow dr = pst.data.Rows[presetRowIndex];
                foreach (DataColumn dc in pst.data.Columns) {
                    if (dr[dc] == null || dr[dc] == DBNull.Value) {
                        dic[dc.ColumnName] = "";
                    } else {
                        dic[dc.ColumnName] = dr[dc].ToString();
                    }
                }
            }
            string ret = GetItemData(item, dic, tmg, et, true, false, null, false);
            // A date-time item is formatted from the raw text, and its printText is returned. The
            // raw text is returned only when the item takes entered date-time data and that text
            // is blank.
            if (item is DateTimeItem) {
                item.inputData = ret;
                ((DateTimeItem)item).MakeItemString(et, true);
                if (((DateTimeItem)item).item.isInputDateTimeData && ret.Trim() == "") return ret;
                return ((DateTimeItem)item).printText;
            } else {
                return ret;
            }
        }

        /// <summary>
        /// For every non-PLU barcode, walks the barcode's composite children through firstItemKey
        /// and nextItemKey. The first PriceItem found gives its printLen to nonpluPriceLength; if
        /// none is found, the barcode's value is unchanged.
        /// </summary>
        public void SetBarcodeNonpluPriceLength() {
            LayoutItemBaseCollection items = this.items;
            foreach (LayoutItemBase item in items) {
                BarcodeItem bi = item as BarcodeItem;
                if (bi != null) {
                    if (bi.item.barcode.isNonplu) {
                        string reflectItemId = bi.item.comProperty.firstItemKey;
                        LayoutItemBase dataItem = this.items[reflectItemId];
                        while (dataItem != null) {
                            if (dataItem is PriceItem) {
                                bi.nonpluPriceLength = dataItem.itemBase.printLen;
                                break;
                            }
                            dataItem = this.items[dataItem.itemBase.comProperty.nextItemKey];
                        }
                    }
                }
            }
        }

        //項目数が多いと重くなる
        public void AddItemShowOrder(LayoutItemBase item) {
            // Only items editable by key, editable on call, or checked before print belong in the
            // show order; other items are ignored here.
            if (!item.IsInputProperty(InputProperty.ModifyByKey) && !item.IsInputProperty(InputProperty.ModifyWhenCall) && !item.itemBase.isCheckBeforePrint) return;

            // The duplicate check walks the whole show chain, and so does the search for the tail
            // below, so each call costs time in proportion to the chain's length.
            List<LayoutItemBase> items = this.GetItemShowOrder();
            bool exist = false;
            items.ForEach(delegate(LayoutItemBase it) {
                if (it.itemBase.id == item.itemBase.id) exist = true;
            });
            if (exist) return;//重複はできない

            // The new item becomes the tail, so its own link is cleared before it is attached.
            item.itemBase.nextShowItem = "";
            // When the head id does not resolve to an item, the new item becomes the head and
            // whatever chain followed the old head is no longer reached.
            if (this.items[this.header.firstShowItem] == null) {
                //先頭項目
                this.header.firstShowItem = item.itemBase.id;
            } else {
                //最後の項目を探してそこにくっ付ける
                LayoutItemBase tmpItem = this.items[this.header.firstShowItem];
                while (tmpItem != null) {
                    LayoutItemBase tmpItem1 = this.items[tmpItem.itemBase.nextShowItem];
                    if (tmpItem1 == null) {
                        tmpItem.itemBase.nextShowItem = item.itemBase.id;
                        break;
                    }
                    tmpItem = tmpItem1;
                }
            }
        }

        /// <summary>
        /// Clears the head and every item's show link, leaving an empty show order.
        /// </summary>
        public void ClearItemShowOrder() {
            this.header.firstShowItem = "";
            this.items.ForEach(delegate(LayoutItemBase item) {
                item.itemBase.nextShowItem = "";
            });
        }

        /// <summary>
        /// Appends the items in list order, each filtered by AddItemShowOrder's rules, after
        /// whatever is already in the chain.
        /// </summary>
        public void SetItemShowOrder(List<LayoutItemBase> items) {
            items.ForEach(delegate(LayoutItemBase item) {
                this.AddItemShowOrder(item);
            });
        }

        /// <summary>
        /// Unlinks the item from the show chain. When it is the head, its successor becomes the
        /// head, or the chain becomes empty. Otherwise the chain is walked to the predecessor,
        /// which is linked past the item. An item that is not in the chain leaves the chain
        /// unchanged.
        /// </summary>
        public void RemoveItemShowOrder(LayoutItemBase item) {
            //先頭のアイテムが削除項目の場合
            if (this.header.firstShowItem == item.itemBase.id) {
                if (this.items[item.itemBase.nextShowItem] != null) {
                    this.header.firstShowItem = item.itemBase.nextShowItem;
                } else {
                    this.header.firstShowItem = "";
                }
            } else {
                LayoutItemBase tmpItem = this.items[this.header.firstShowItem];
                while (tmpItem != null) {
                    // The successor is looked up before the comparison, so the walk can move on
                    // when this item is not the predecessor.
                    LayoutItemBase tmpItem1 = this.items[tmpItem.itemBase.nextShowItem];
                    if (tmpItem.itemBase.nextShowItem != item.itemBase.id) {
                        tmpItem = tmpItem1;
                        continue;
                    }
                    if (this.items[item.itemBase.nextShowItem] != null) {
                        tmpItem.itemBase.nextShowItem = item.itemBase.nextShowItem;
                    } else {
                        tmpItem.itemBase.nextShowItem = "";
                    }
                    break;//検索終了
                }
            }
            // The removed item's own link is cleared in every case, so it no longer points into
            // the chain.
            item.itemBase.nextShowItem = "";
        }
        public void RemoveItemShowOrder(List<LayoutItemBase> items) {
            foreach (LayoutItemBase item in items) {
                this.RemoveItemShowOrder(item);
            }
        }

        /// <summary>
        /// Ids that do not resolve to an item are skipped before removal.
        /// </summary>
        public void RemoveItemShowOrder(List<string> ids) {
            List<LayoutItemBase> list = new List<LayoutItemBase>();
            ids.ForEach(delegate(string id) {
                if (this.items[id] != null) {
                    list.Add(this.items[id]);
                }
            });
            this.RemoveItemShowOrder(list);
        }

        /// <summary>
        /// Follows nextShowItem from the head until an id resolves to no item. The chain must end
        /// that way, since nothing here stops a loop of links.
        /// </summary>
        public List<LayoutItemBase> GetItemShowOrder() {
            List<LayoutItemBase> items = new List<LayoutItemBase>();
            LayoutItemBase tmpItem = this.items[this.header.firstShowItem];
            while (tmpItem != null) {
                items.Add(tmpItem);
                tmpItem = this.items[tmpItem.itemBase.nextShowItem];
            }
            return items;
        }

        //数量を実行した時に、入力順通りの印字を防止する為にコンポジット項目を接続しない様に考慮
        //卸シールではコンポジットを接続したい様だけれども……
        public List<LayoutItemBase> GetComChildrenListEx(LayoutItemBase item) {
            // Flattens a composite item's children depth first: each child is followed at once by
            // its own descendants. For example, composite A with children B (itself holding D) and
            // C gives [B, D, C]. A null or non-composite item gives an empty list, and the list
            // holds what Copy returns for each child.
            List<LayoutItemBase> ret = new List<LayoutItemBase>();
            if (item == null) return ret;
            if (!item.IsDataSource(DataSource.Composite)) return ret;
            LayoutItemBase tmpItem = this.items[item.itemBase.comProperty.firstItemKey];
            if (tmpItem == null) return ret;
            while (tmpItem != null) {
                ret.Add(tmpItem.Copy());
                ret.AddRange(GetComChildrenListEx(tmpItem));
                tmpItem = this.items[tmpItem.itemBase.comProperty.nextItemKey];
            }
            return ret;
        }

        /// <summary>
        /// Applies the same filter as AddItemShowOrder, so an item that qualifies is appended, or
        /// left alone if already present, and one that no longer qualifies is unlinked.
        /// </summary>
        public void ResetItemShowOrder(LayoutItemBase item) {
            //自己入力データを持つか、運転ラベルに表示されるかを考慮
            if ((item.IsInputProperty(InputProperty.ModifyByKey) || item.IsInputProperty(InputProperty.ModifyWhenCall)) || item.itemBase.isCheckBeforePrint) {
                //項目を再登録する
                this.AddItemShowOrder(item);
            } else {
                //項目を削除する
                this.RemoveItemShowOrder(item);
            }
        }

        /// <summary>
        /// Only for discount layouts, and only while currentDiscount is 0. The first group enabled
        /// in orDiscountGroups is taken, in the order PERCENT, PERCENT_NO_OLD_PRICE, PRICE,
        /// PRICE_NO_OLD_PRICE, NEW, NEW_NO_OLD_PRICE. For example, with PRICE and NEW both enabled,
        /// PRICE is chosen, and a non-zero currentDiscount is never changed.
        /// </summary>
        public void SetDiscountGroup() {
            if (!this.owner.IsDiscLayout()) return;
            if (this.currentDiscount == 0 && (this.owner.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT) != 0) {
                this.currentDiscount = DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT;
            }
            if (this.currentDiscount == 0 && (this.owner.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT_NO_OLD_PRICE) != 0) {
                this.currentDiscount = DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT_NO_OLD_PRICE;
            }
            if (this.currentDiscount == 0 && (this.owner.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_PRICE) != 0) {
                this.currentDiscount = DiscountGroupsEnum.DISCOUNT_GROUP_PRICE;
            }
            if (this.currentDiscount == 0 && (this.owner.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_PRICE_NO_OLD_PRICE) != 0) {
                this.currentDiscount = DiscountGroupsEnum.DISCOUNT_GROUP_PRICE_NO_OLD_PRICE;
            }
            if (this.currentDiscount == 0 && (this.owner.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_NEW) != 0) {
                this.currentDiscount = DiscountGroupsEnum.DISCOUNT_GROUP_NEW;
            }
            if (this.currentDiscount == 0 && (this.owner.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_NEW_NO_OLD_PRICE) != 0) {
                this.currentDiscount = DiscountGroupsEnum.DISCOUNT_GROUP_NEW_NO_OLD_PRICE;
            }
        }
    }
}

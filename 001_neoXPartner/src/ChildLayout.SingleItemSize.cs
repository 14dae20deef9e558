/*
 * Checks whether layout items' printed values fit their print area, row by row over preset data or
 * table data, and trims blank and control characters from barcode input values. The public
 * CheckSingleItemSize overloads drop null items and out-of-range rows and then delegate to
 * CheckItemPrintSize. CheckItemPrintSize skips item kinds and settings that are not measured,
 * opens font measuring data, keeps the widest printed size and the row that produced it, closes
 * the font data, and compares that size with the item's width or text box bound. Values that must
 * be computed are cached per row and item id in checkDic. checkDicIndex holds the row being
 * computed, and ItemCheckPrintSizeRow is raised per row when doEvent is true. GetInputOrder
 * follows the items' linked order from header.firstItem.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace neoXPartner
{
    /// <summary>
    /// 子階層（印字データ及び印字に関する情報）
    /// </summary>
    public partial class ChildLayout : IDisposable, IUndoWrite, IWriteTail
    {
        /// <summary>印字サイズチェック</summary>
        public event EventHandler ItemCheckPrintSize;

        /// <summary>印字サイズチェック（行単位）</summary>
        public event EventHandler ItemCheckPrintSizeRow;

        /// <summary>大きさチェック中のアイテムID</summary>
        public string CheckItemId
        {
            get
            {
                return checkItemId;
            }
            set
            {
                checkItemId = value;
            }
        }


        /// <summary>入力順取得</summary>
        public List<LayoutInputStruct> GetInputOrder()
        {
            List<LayoutInputStruct> ret = new List<LayoutInputStruct>();
            string id = header.firstItem;
            // The loop follows each item's nextItemId, starting at header.firstItem. It stops only
            // when the lookup for an id yields null, which is how the end of the chain is
            // detected. The list therefore has the layout's linked order, not the collection's
            // order.
            while (true)
            {
                var item = items[id];
                if (item == null)
                {
                    break;
                }
                // The struct starts as default and only id, caption and dataLen are copied; any
                // other fields of LayoutInputStruct keep their default values.
                LayoutInputStruct c = default(LayoutInputStruct);
                c.id = item.itemBase.id;
                c.caption = item.itemBase.caption;
                c.dataLen = item.itemBase.dataLen;

                //割引項目の非表示項目は入力チェックリストから除外
                if(!item.IsDiscountHideInputItem())
                {
                    ret.Add(c);
                }

                // The next id is taken even when the item was excluded above, so a hidden discount
                // item does not cut off the rest of the chain.
                id = item.itemBase.nextItemId;
            }
            return ret;
        }

        /// <summary>
        /// バーコードデータの全角スペースを半角スペースに変換
        /// </summary>
        public void RemoveBarcodeDataBlank()
        {
            // The preset is looked up by the id of the owner's header, through the owner chain up
            // to the preset manager. A layout with no preset has no data to clean, so the method
            // returns at once.
            Preset pst = owner.owner.owner.presetManager.GetPreset(owner.header.id);
            if (pst == null) return;
            foreach (var item in this.items)
            {
                // Only barcode items are processed. They must also take their data from input, and
                // their item id must be a preset column, because that id is used as the column
                // name when rows are read and written below.
                if (!(item is BarcodeItem)) continue;

                var b = item as BarcodeItem;
                if (!b.IsDataSource(DataSource.Input)) continue;
                if (!pst.ContainsColumn(b.item.id)) continue;

                // && binds tighter than ||, so the test is true in two cases. One is when barType
                // is 0 or is EAN8, EAN128, ITF, CODEBAR, UPCA or UPCE. The other is when barType
                // is RSS and the RSS type is neither RssExpandedStacked nor RssExpandedStandard.
                // Any other barcode keeps its data untouched; for example, an RSS Expanded
                // Standard column is skipped.
                if (!((int)b.item.barType != 0 && b.item.barType != BarcodeType.EAN8 && b.item.barType != BarcodeType.EAN128 && b.item.barType != BarcodeType.ITF 
                    && b.item.barType != BarcodeType.CODEBAR && b.item.barType != BarcodeType.UPCA && b.item.barType != BarcodeType.UPCE) 
                    || b.item.barType == BarcodeType.RSS && b.item.rss.type != RssType.RssExpandedStacked && !(b.item.rss.type == RssType.RssExpandedStandard))
                {
                    // Each preset row is rewritten in place, so the cleaning changes the preset's
                    // own DataTable and not a copy.
                    foreach (System.Data.DataRow dr in pst.data.Rows)
                    {
                        // A DataRow cell holding DBNull is not null here, so it passes on; its
                        // ToString is empty, and the cell is written back as an empty string.
                        if (dr[b.item.id] == null)
                        {
                            continue;
                        }
                        else
                        {
                            // Trim removes these characters only at both ends; spaces inside the
                            // value are kept. For example, a value made of a full-width space, "12
                            // 3", then "\r\n" becomes "12 3".
                            string rs = dr[b.item.id].ToString();
                            //全角も含めた全角スペース,制御コードをスペースに見立てて削除する(制御コードをスペースに見立てないと半角スペースに変換できないため) 
                            rs = rs.Trim(new char[] { ' ', '　', '\r', '\n', '\t', '\b' });
                            dr[b.item.id] = rs;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// バーコードデータの全角スペースを半角スペースに変換(単品)
        /// </summary>
        public string RemoveBarcodeDataBlank(string itemId, string data)
        {
            // Single-value form of the batch method, for one item id and one value. An unknown id
            // or a non-barcode item returns the value unchanged.
            LayoutItemBase item = items[itemId];
            if (item == null) return data;

            var b = item as BarcodeItem;
            if (b == null) return data;

            // The barcode-type rule is the same as in the batch method. Unlike the batch method,
            // this form does not check the data source or whether the preset has a column for the
            // item.
            if (!((int)b.item.barType != 0 && b.item.barType != BarcodeType.EAN8 && b.item.barType != BarcodeType.EAN128 && b.item.barType != BarcodeType.ITF 
                && b.item.barType != BarcodeType.CODEBAR && b.item.barType != BarcodeType.UPCA && b.item.barType != BarcodeType.UPCE) 
                || b.item.barType == BarcodeType.RSS && b.item.rss.type != RssType.RssExpandedStacked && !(b.item.rss.type == RssType.RssExpandedStandard))
            {
                string rs = data;
                //全角も含めた全角スペース,制御コードをスペースに見立てて削除する(制御コードをスペースに見立てないと半角スペースに変換できないため) 
                rs = rs.Trim(new char[] { ' ', '　', '\r', '\n', '\t', '\b' });
                return rs;
            }
            else
            {
                return data;
            }
        }

        /// <summary>
        /// アイテムの大きさチェック
        /// </summary>
        /// <param name="item"></param>
        /// <param name="rowIndex"></param>
        /// <param name="msg"></param>
        /// <param name="pst"></param>
        /// <param name="et"></param>
        /// <returns></returns>
        public bool CheckSingleItemSize(LayoutItemBase item, out int rowIndex, out string msg, Preset pst, EncodeTransfer et)
        {
            // The out values are set before anything else, so a null item returns true with an
            // empty message and row 0.
            msg = "";
            rowIndex = 0;

            int len = 0;
            if (item == null)
            {
                return true;
            }

            // doEvent is false, so no per-row progress events are raised. The measured length is
            // discarded. On failure, rowIndex holds the row whose value printed widest, and msg
            // holds a message only when a discount item failed its own check.
            if (!CheckItemPrintSize(item, out len, out rowIndex, false, out msg, pst, et))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// アイテムの大きさチェック
        /// </summary>
        /// <param name="item"></param>
        /// <param name="len"></param>
        /// <param name="rowIndex"></param>
        /// <param name="msg"></param>
        /// <param name="pst"></param>
        /// <param name="et"></param>
        /// <returns>FALSE=印字サイズオーバー、TRUE=印字サイズOKまたはプリセットに該当項目が無い。</returns>
        public bool CheckSingleItemSize(LayoutItemBase item, int rowIndex, Preset pst, EncodeTransfer et)
        {
            // pst is read before item is tested, so pst must be non-null. A row index outside
            // 0..Rows.Count-1 counts as a pass, like a null item.
            if (!(rowIndex >= 0 && rowIndex < pst.data.Rows.Count) || item == null)
            {
                return true;
            }

            // Delegates to the per-row CheckItemPrintSize overload, which takes a row index
            // instead of scanning every preset row.
            if (!CheckItemPrintSize(item, rowIndex, pst, et))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Measures an item's values taken from a table field rather than from preset rows. The
        /// early exits match CheckItemPrintSize, except that exact CounterItem instances are
        /// accepted here as well. tableNo, tableCaption, fieldNo and rowIndex identify the widest
        /// cell. tableNo stays -1 and the result is true when no matching table is found.
        /// </summary>
        bool CheckItemTableDataPrintSize(LayoutItemBase item, TableManager tmg, out int tableNo, out string tableCaption, out int rowIndex, out int fieldNo, EncodeTransfer et)
        {
            tableNo = -1;
            tableCaption = "";
            rowIndex = 0;
            int len = 0;
            int minLen = 0;
            fieldNo = 0;

            // Each of these exits returns before any font data is opened, so none of them needs
            // the EndCheckFontData call made later.
            if (owner.IsMasterLayout()) { return true; }

            if (NotCheckText(item)) return true;

            if (item == null) return true;
            if (item.IsHideInLayout()) return true;

            ItemPrintOutEnum pint = item.GetPrintOutEnum();
            if (pint == ItemPrintOutEnum.HideAndInputBeforePrint) return true;

            // GetType is compared with exact types, so instances of classes derived from these
            // four are not measured.
            if (item.GetType() != typeof(CounterItem)
                && item.GetType() != typeof(TextItem)
                && item.GetType() != typeof(PriceItem)
                && item.GetType() != typeof(PresetNoItem)) { return true; }
            if (!item.IsDataSource(DataSource.Table)) return true;

            // Text items that are free-size items, or free items of a free barcode, are not
            // measured by this check.
            if (this.header.isFreeSize)
            {
                if (item is TextItem)
                {
                    TextItem tte = item as TextItem;
                    if (this.freeSize.GetItemType(tte.item.id) == FreeSizeItemType.FreeSizeItem)
                    {
                        return true;
                    }
                }
            }

            if (this.header.isFreeBarcode)
            {
                if (item is TextItem)
                {
                    TextItem ttb = item as TextItem;
                    if (this.freeBarcode.GetItemType(ttb.item.id) == FreeBarcodeItemType.FreeItem)
                    {
                        return true;
                    }
                }
            }

            // Items whose horizontal alignment is Equal are not measured here.
            if (item is IAlign)
            {
                if (((IAlign)item).align.align == HorAlign.Equal)
                {
                    return true;
                }
            }

            // ff records that InitCheckFontData was called, so that EndCheckFontData runs exactly
            // once after the rows have been measured.
            bool ff = false;
            if (item is TextItem)
            {
                DalvenexFontAndBarcodeAPI.InitCheckFontData(owner.owner.owner.fontManager, (uint)((TextItem)item).myFont.fontNo);
                ff = true;
            }
            if (item is PresetNoItem)
            {
                DalvenexFontAndBarcodeAPI.InitCheckFontData(owner.owner.owner.fontManager, (uint)((PresetNoItem)item).myFont.fontNo);
                ff = true;
            }
            if (item is CounterItem)
            {
                DalvenexFontAndBarcodeAPI.InitCheckFontData(owner.owner.owner.fontManager, (uint)((CounterItem)item).myFont.fontNo);
                ff = true;
            }
            float prToLen4 = 0.0f;
            // For a price item, the width of its mark code is measured first in the mark font.
            // Font data is then reopened with the item's own font for the row values. prToLen4 is
            // truncated to int and added to every row's width: a mark width of 12.6, an interval
            // of 3 and a text width of 40 give 55.
            if (item is PriceItem)
            {
                PriceItem pr = (PriceItem)item;
                DalvenexFontAndBarcodeAPI.InitCheckFontData(owner.owner.owner.fontManager, (uint)pr.item.pricePro.markFont.fontNo);
                prToLen4 = DalvenexFontAndBarcodeAPI.GetTextSize(pr.item.pricePro.markFont, pr.item.pricePro.markCode, et, owner.owner.owner.fontManager).Width;
                DalvenexFontAndBarcodeAPI.InitCheckFontData(owner.owner.owner.fontManager, (uint)pr.myFont.fontNo);
                ff = true;
            }

            DateTime now = DateTime.Now;
            string beforeText = "";

            Table table = null;
            // The item's tableId is matched against each table header id. The first match supplies
            // the caption and number reported to the caller.
            foreach (var c in tmg.tables)
            {
                if (c.header.id == item.itemBase.tableId)
                {
                    table = c;
                    tableCaption = table.header.caption;
                    tableNo = table.header.id;
                    break;
                }
            }
            if (table == null) return true;

            // tableFieldNo is 1-based, so 0, negative values or values above the field count skip
            // the check. Row cells are read at tableFieldNo - 1.
            if(item.itemBase.tableFieldNo <= 0 || item.itemBase.tableFieldNo > table.fields.Count) return true;

            fieldNo = item.itemBase.tableFieldNo;
            for (int i = 0; i < table.table.Rows.Count; i++)
            {
                var row = table.table.Rows[i];
                string data = row[item.itemBase.tableFieldNo - 1].ToString();
                // Code-type tables always read column 1, whatever field number the item names.
                if (table.header.type == NeoXTableType.Code)
                {
                    data = row[1].ToString();
                }

                // Setting isCheckPrintWidth on the item is shared state. CheckItemPrintSize later
                // blanks computed values for items whose flag is false.
                item.isCheckPrintWidth = true;

                // A value equal to the previous row's value is not measured again, and an empty
                // value is never measured because beforeText starts as "". Only adjacent repeats
                // are skipped: rows "A", "A", "B" measure rows 0 and 2, while "A", "B", "A"
                // measure all three.
                string id = data;
                if (data != beforeText)
                {
                    beforeText = data;
                }
                else
                {
                    id = "";
                }

                if (id != "")
                {
                    if (item is TextItem)
                    {
                        // Text boxes use the overload that returns the size through the out
                        // parameter; its return value is not used here.
                        if (((TextItem)item).item.isTextBox)
                        {
                            int xlen;
                            ((TextItem)item).GetPrintSize(data, out xlen, et);
                            // The comparison is strictly greater, so when two rows tie, rowIndex
                            // keeps the earlier one.
                            if (xlen > len)
                            {
                                len = xlen;
                                rowIndex = i;
                            }
                        }
                        else
                        {
                            int xlen = ((TextItem)item).GetPrintSize(data, et);
                            if (xlen > len)
                            {
                                len = xlen;
                                rowIndex = i;
                            }
                        }
                    }
                    if (item is PresetNoItem)
                    {
                        int xlen = ((PresetNoItem)item).GetPrintSize(data, et);
                        if (xlen > len)
                        {
                            len = xlen;
                            rowIndex = i;
                        }
                    }
                    if (item is CounterItem)
                    {
                        int xlen = ((CounterItem)item).GetPrintSize(data, et);
                        if (xlen > len)
                        {
                            len = xlen;
                            rowIndex = i;
                        }
                    }
                }

                // Price items are measured outside the repeat filter, so every row is measured,
                // including repeated and empty values.
                if (item is PriceItem)
                {
                    PriceItem ip = (PriceItem)item;
                    int xlen = ((PriceItem)item).GetPrintSize(data, et);
                    xlen = ip.item.pricePro.priceMarkInterval + (int)prToLen4 + xlen;
                    if (xlen > len)
                    {
                        len = xlen;
                        rowIndex = i;
                    }
                }
            }

            //最大サイズの表示
            if (ItemCheckPrintSizeRow != null)
            {
                // Here the event is raised once, after all rows, rather than once per row.
                ItemCheckPrintSizeRow(this, new EventArgs());
            }

            if (ff) DalvenexFontAndBarcodeAPI.EndCheckFontData();

            // A text box is compared on one axis: vertical text against the box width, other text
            // against the box height, and a negative size also fails. Other items are compared
            // with align.width. For example, a widest size of 120 against a width of 100 returns
            // false, with rowIndex pointing at the row that measured 120.
            bool minFlag = false;
            var tItem =  item as TextItem;
            if (tItem != null && ((TextItem)item).item.isTextBox)
            {
                if(tItem.isVerText)
                {
                    if (len > ((TextItem)item).item.textBox.width || len < 0)
                    {
                        minFlag = true;
                    }
                }
                else
                {
                    if (len > ((TextItem)item).item.textBox.height || len < 0)
                    {
                        minFlag = true;
                    }
                }
            }
            else
            {
                if (item is TextItem)
                {
                    if (len > ((TextItem)item).align.width)
                    {
                        minFlag = true;
                    }
                }
                if (item is PriceItem)
                {
                    if (len > ((PriceItem)item).align.width)
                    {
                        minFlag = true;
                    }
                }
                if (item is PresetNoItem)
                {
                    if (len > ((PresetNoItem)item).align.width)
                    {
                        minFlag = true;
                    }
                }
                if (item is CounterItem)
                {
                    if (len > ((CounterItem)item).align.width)
                    {
                        minFlag = true;
                    }
                }
            }

            if (minFlag)
            {
                minLen = len;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Main size check for an item over every preset row, or over a fixed value or a discount
        /// value. len is set only when the check fails. rowIndex is the row with the widest value,
        /// and msgq holds a message only for discount failures. Rows whose index is in emptyRow are
        /// treated as having no data. doEvent raises ItemCheckPrintSizeRow as rows are processed.
        /// </summary>
        bool CheckItemPrintSize(LayoutItemBase item, out int len, out int rowIndex, bool doEvent, out string msgq, Preset pst, EncodeTransfer et, List<int> emptyRow = null)
        {
            PartnerData parent = owner.owner.owner;

            // A null emptyRow is replaced with an empty list, so the Contains calls below need no
            // null handling.
            if (emptyRow == null)
            {
                emptyRow = new List<int>();
            }

            int minLen = 0;
            len = 0;
            rowIndex = 0;
            msgq = "";

            if (owner.IsMasterLayout()) { return true; }

            if (NotCheckText(item)) return true;

            if (item == null) return true;

            if (item.IsHideInLayout()) return true;

            ItemPrintOutEnum pint = item.GetPrintOutEnum();
            if (pint == ItemPrintOutEnum.HideAndInputBeforePrint) return true;

            // The items measured are exact TextItem, PriceItem and PresetNoItem instances, and
            // DiscountItems whose type is OldPrice, NewPrice, PriceDisc or PercentDisc. Every
            // other item passes at once.
            if (item.GetType() != typeof(TextItem)
                && item.GetType() != typeof(PriceItem)
                && item.GetType() != typeof(PresetNoItem)
                && !(item is DiscountItem
                && (((DiscountItem)item).item.type == DiscountItemType.OldPrice
                || ((DiscountItem)item).item.type == DiscountItemType.NewPrice
                || ((DiscountItem)item).item.type == DiscountItemType.PriceDisc
                || ((DiscountItem)item).item.type == DiscountItemType.PercentDisc)))
            {
                return true;
            }

            if (item is IAlign)
            {
                // Text items are measured even when their alignment is Equal; other aligned items
                // with Equal alignment are skipped.
                if (item is TextItem) 
                { 
                }
                else
                {
                    if (((IAlign)item).align.align == HorAlign.Equal)
                    {
                        return true;
                    }
                }
            }

            if (this.header.isFreeSize)
            {
                if (item is TextItem)
                {
                    TextItem tte = item as TextItem;
                    if (this.freeSize.GetItemType(tte.item.id) == FreeSizeItemType.FreeSizeItem)
                    {
                        return true;
                    }
                }
            }

            if (this.header.isFreeBarcode)
            {
                if (item is TextItem)
                {
                    TextItem ttb = item as TextItem;
                    if (this.freeBarcode.GetItemType(ttb.item.id) == FreeBarcodeItemType.FreeItem)
                    {
                        return true;
                    }
                }
            }

            bool ff = false;
            if (item is TextItem)
            {
                DalvenexFontAndBarcodeAPI.InitCheckFontData(owner.owner.owner.fontManager, (uint)((TextItem)item).myFont.fontNo);
                ff = true;
            }
            if (item is PresetNoItem)
            {
                DalvenexFontAndBarcodeAPI.InitCheckFontData(owner.owner.owner.fontManager, (uint)((PresetNoItem)item).myFont.fontNo);
                ff = true;
            }
            if (item is CounterItem)
            {
                DalvenexFontAndBarcodeAPI.InitCheckFontData(owner.owner.owner.fontManager, (uint)((CounterItem)item).myFont.fontNo);
                ff = true;
            }
            float prToLen4 = 0.0f;
            if (item is PriceItem)
            {
                PriceItem pr = (PriceItem)item;
                DalvenexFontAndBarcodeAPI.InitCheckFontData(owner.owner.owner.fontManager, (uint)pr.item.pricePro.markFont.fontNo);
                prToLen4 = DalvenexFontAndBarcodeAPI.GetTextSize(pr.item.pricePro.markFont, pr.item.pricePro.markCode, et, owner.owner.owner.fontManager).Width;
                DalvenexFontAndBarcodeAPI.InitCheckFontData(owner.owner.owner.fontManager, (uint)pr.myFont.fontNo);
                ff = true;
            }
            // prToLen1 holds the mark width for old and new price discounts. prToLen2 holds the
            // unit mark width for price and percent discounts. Each is added to the interval
            // passed to the discount's GetPrintSize below.
            float prToLen1 = 0.0f;
            DiscountItem discountItem = item as DiscountItem;
            if (discountItem != null && discountItem.item.type == DiscountItemType.OldPrice)
            {
                DiscountItem pr = discountItem;
                // A discount value whose font is chosen automatically is not checked, and the
                // method returns before this block opens any font data.
                if (pr.item.oldPrice.selectFont.isAutoSelectFont) return true;
                //他条件の場合は、値段表示しないためチェックしない。
                if ((byte)pr.item.discountGroup != 0 && (pr.item.discountGroup & this.currentDiscount) == 0) return true;

                DalvenexFontAndBarcodeAPI.InitCheckFontData(owner.owner.owner.fontManager, (uint)pr.item.oldPrice.price.markFont.fontNo);
                prToLen1 = DalvenexFontAndBarcodeAPI.GetTextSize(pr.item.oldPrice.price.markFont, pr.item.oldPrice.price.markCode, et, owner.owner.owner.fontManager).Width;
                DalvenexFontAndBarcodeAPI.InitCheckFontData(owner.owner.owner.fontManager, (uint)pr.myFont.fontNo);
                ff = true;
            }
            DiscountItem item1 = item as DiscountItem;
            if (item1 != null && item1.item.type == DiscountItemType.NewPrice)
            {
                DiscountItem pr = item1;
                if (pr.item.newPrice.selectFont.isAutoSelectFont) return true;
                //他条件の場合は、値段表示しないためチェックしない。
                if ((byte)pr.item.discountGroup != 0 && (pr.item.discountGroup & this.currentDiscount) == 0) return true;

                DalvenexFontAndBarcodeAPI.InitCheckFontData(owner.owner.owner.fontManager, (uint)pr.item.newPrice.price.markFont.fontNo);
                prToLen1 = DalvenexFontAndBarcodeAPI.GetTextSize(pr.item.newPrice.price.markFont, pr.item.newPrice.price.markCode, et, owner.owner.owner.fontManager).Width;
                DalvenexFontAndBarcodeAPI.InitCheckFontData(owner.owner.owner.fontManager, (uint)pr.myFont.fontNo);
                ff = true;
            }
            float prToLen2 = 0.0f;
            DiscountItem discountItem1 = item as DiscountItem;
            if (discountItem1 != null && discountItem1.item.type == DiscountItemType.PriceDisc)
            {
                DiscountItem pr = discountItem1;
                if (pr.item.priceSub.selectFont.isAutoSelectFont) return true;
                //他条件の場合は、値段表示しないためチェックしない。
                if ((byte)pr.item.discountGroup != 0 && (pr.item.discountGroup & this.currentDiscount) == 0) return true;

                DalvenexFontAndBarcodeAPI.InitCheckFontData(owner.owner.owner.fontManager, (uint)pr.item.priceSub.unitFont.fontNo);
                prToLen2 = DalvenexFontAndBarcodeAPI.GetTextSize(pr.item.priceSub.unitFont, pr.markCode, et, owner.owner.owner.fontManager).Width;
                DalvenexFontAndBarcodeAPI.InitCheckFontData(owner.owner.owner.fontManager, (uint)pr.myFont.fontNo);
                ff = true;
            }
            DiscountItem discountItem2 = item as DiscountItem;
            if (discountItem2 != null && discountItem2.item.type == DiscountItemType.PercentDisc)
            {
                DiscountItem pr = discountItem2;
                if (pr.item.percentSub.selectFont.isAutoSelectFont) return true;
                //他条件の場合は、値段表示しないためチェックしない。
                if ((byte)pr.item.discountGroup != 0 && (pr.item.discountGroup & this.currentDiscount) == 0) return true;

                DalvenexFontAndBarcodeAPI.InitCheckFontData(owner.owner.owner.fontManager, (uint)pr.item.percentSub.unitFont.fontNo);
                prToLen2 = DalvenexFontAndBarcodeAPI.GetTextSize(pr.item.percentSub.unitFont, pr.markCode, et, owner.owner.owner.fontManager).Width;
                DalvenexFontAndBarcodeAPI.InitCheckFontData(owner.owner.owner.fontManager, (uint)pr.myFont.fontNo);
                ff = true;
            }

            // When the preset has no column named by the item id, the value must be computed from
            // the whole row through GetItemData and the checkDic cache. PresetNoItem is always
            // read through GetRowData, even without such a column.
            bool isNotDuplicate = true;
            if (!pst.ContainsColumn(item.itemBase.id) && item.GetType() != typeof(PresetNoItem))
            {
                isNotDuplicate = false;
            }

            // A fixed-data item has one value, looked up by fixDataNo. A missing key passes the
            // check, and rowIndex stays 0 in this branch.
            if (item.IsDataSource(DataSource.Fix))
            {
                if (fixDatas.ContainsKey(item.itemBase.fixDataNo))
                {
                    string data = fixDatas[item.itemBase.fixDataNo];

                    if (item is TextItem)
                    {
                        // A negative size, meaning the measurement failed, replaces minLen. The
                        // final comparison then fails a text box, because minLen < 0, but passes
                        // other text, because a negative size is never above align.width.
                        int xlen = ((TextItem)item).GetPrintSize(data, et);
                        if (xlen > 0)
                        {
                            if (xlen > minLen)
                            {
                                minLen = xlen;
                            }
                        }
                        else if (xlen < 0)
                        {
                            //取得失敗の場合はチェックしない。
                            minLen = xlen;
                        }

                    }

                    if (item is PresetNoItem)
                    {
                        int xlen = ((PresetNoItem)item).GetPrintSize(data, et);
                        if (xlen > minLen)
                        {
                            minLen = xlen;
                        }
                    }

                    if (item is CounterItem)
                    {
                        int xlen = ((CounterItem)item).GetPrintSize(data, et);
                        if (xlen > minLen)
                        {
                            minLen = xlen;
                        }
                    }

                    if (item is PriceItem)
                    {
                        PriceItem ip = (PriceItem)item;
                        int xlen = ((PriceItem)item).GetPrintSize(data, et);
                        // Same price width rule as for table data: the mark interval plus the
                        // truncated mark width plus the value width.
                        xlen = ip.item.pricePro.priceMarkInterval + (int)prToLen4 + xlen;
                        if (xlen > minLen)
                        {
                            minLen = xlen;
                        }
                    }
                }
                else
                {
                    return true;
                }
            }
            else
            {
                if (item is DiscountItem)
                {
                    //サイズチェック
                    if (item as DiscountItem != null)
                    {
                        if (((DiscountItem)item).item.type == DiscountItemType.OldPrice)
                        {
                            DiscountItem pResult = (DiscountItem)item;
                            // Each discount type is checked on its own rule. The value from
                            // GetPrintSize, called with the mark width plus the interval, must not
                            // be below the required length, which is the item's printLen, or 2 for
                            // percent discounts. On failure the message is formatted with the
                            // caption, the required length and the measured value, and the method
                            // returns false at once.
                            int printLen = pResult.oldPrice.GetPrintSize((int)prToLen1 + pResult.oldPrice.price.price.priceMarkInterval, et);
                            if (printLen < pResult.item.printLen)
                            {
                                string aa = string.Format(MessageRes.DiscCheckPricePrintSize, item.itemBase.caption, item.itemBase.printLen, printLen);
                                msgq = aa;
                                return false;
                            }
                        }

                        if (((DiscountItem)item).item.type == DiscountItemType.NewPrice)
                        {
                            DiscountItem pResult = (DiscountItem)item;
                            int printLen = pResult.newPrice.GetPrintSize((int)prToLen1 + pResult.newPrice.price.price.priceMarkInterval, et);
                            if (printLen < pResult.item.printLen)
                            {
                                string aa = string.Format(MessageRes.DiscCheckPricePrintSize, item.itemBase.caption, item.itemBase.printLen, printLen);
                                msgq = aa;
                                return false;
                            }
                        }

                        if (((DiscountItem)item).item.type == DiscountItemType.PriceDisc)
                        {
                            DiscountItem pResult = (DiscountItem)item;
                            int printLen = pResult.priceSub.GetPrintSize((int)prToLen2 + pResult.priceSub.sub.priceInterval, et);
                            int itemLen = pResult.item.printLen;
                            if (printLen < itemLen)
                            {
                                string aa = string.Format(MessageRes.DiscCheckPercentPrintSize, item.itemBase.caption, itemLen, printLen);
                                msgq = aa;
                                return false;
                            }
                        }

                        if (((DiscountItem)item).item.type == DiscountItemType.PercentDisc)
                        {
                            DiscountItem pResult = (DiscountItem)item;
                            int printLen = pResult.percentSub.GetPrintSize((int)prToLen2 + pResult.percentSub.sub.priceInterval, et);
                            int itemLen = 2;
                            if (printLen < itemLen)
                            {
                                string aa = string.Format(MessageRes.DiscCheckPercentPrintSize, item.itemBase.caption, itemLen, printLen);
                                msgq = aa;
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    // Preset rows are scanned from 0 upward. Each row produces a value, filtered
                    // for adjacent repeats, that may raise the widest size.
                    DateTime now = DateTime.Now;
                    string beforeText = "";

                    int maxCheckLen = 0;

                    for (int i = 0; i < pst.data.Rows.Count; i++)
                    {
                        try
                        {

                            // checkDic gets one dictionary per row. Because i starts at 0 and at
                            // most one entry is added per row, checkDic[i] exists before it is
                            // read or written below.
                            if (checkDic != null)
                            {
                                if (i >= checkDic.Count)
                                {
                                    Dictionary<string, string> datacc = new Dictionary<string, string>();
                                    checkDic.Add(datacc);
                                }
                            }

                            string data = "";
                            if (isNotDuplicate)
                            {
                                // Rows listed in emptyRow read as "", which the repeat filter then
                                // leaves unmeasured.
                                if (emptyRow.Contains(i))
                                {
                                    data = "";
                                }
                                else
                                {
                                    data = pst.GetRowData(i, item);
                                }
                            }
                            else
                            {
                                data = null;
                                if (checkDic != null)
                                {
                                    // A value cached for this row and item id is reused; otherwise
                                    // data stays null and the value is computed.
                                    if (checkDic[i].ContainsKey(item.itemBase.id))
                                    {
                                        data = checkDic[i][item.itemBase.id];
                                    }

                                }
                                if (data == null)
                                {
                                    // The row being computed is stored in the shared checkDicIndex
                                    // field before the row data and GetItemData are read.
                                    checkDicIndex = i;

                                    // Empty rows are skipped without measuring or caching, but
                                    // still raise the progress event when doEvent is true, so
                                    // every row is reported.
                                    if (emptyRow != null && emptyRow.Contains(i))
                                    {
                                        if (doEvent)
                                        {
                                            //最大サイズの表示
                                            if (ItemCheckPrintSizeRow != null)
                                            {
                                                ItemCheckPrintSizeRow(this, new EventArgs());
                                            }
                                        }
                                        continue;
                                    }

                                    PresetRowExt info;
                                    Dictionary<string, string> rows = pst.GetRowData(i, out info);

                                    // A row with no real values is skipped and is not cached, so
                                    // it is evaluated again on the next call.
                                    if (IsPresetRowEmpty(rows))
                                    {
                                        if (doEvent)
                                        {
                                            //最大サイズの表示
                                            if (ItemCheckPrintSizeRow != null)
                                            {
                                                ItemCheckPrintSizeRow(this, new EventArgs());
                                            }
                                        }
                                        continue;
                                    }

                                    data = GetItemData(item, rows, parent.tableManager, et, true, false, null, false);

                                    //集計用項目の場合、数式の方が表示長さが大きい場合は、数式を使用する。
                                    if (item is TextItem || item is PriceItem)
                                    {
                                        if (item.IsDataSource(DataSource.Formula))
                                        {
                                            // For formula-sourced text and price items, the
                                            // formula value replaces the data when et.GetLength
                                            // gives it more length. For example, data "1200" of
                                            // length 4 is replaced by a formula value of length 9.
                                            var fValue = GetFormulaDataInCheckPrintSize(item, rows, parent.tableManager, et);
                                            if (et.GetLength(fValue) > et.GetLength(data))
                                            {
                                                data = fValue;
                                            }
                                        }
                                    }

                                    if (checkDic != null)
                                    {
                                        // The value stored in the cache is the one chosen above,
                                        // so later calls for this row and item reuse the same
                                        // choice.
                                        checkDic[i][item.itemBase.id] = data;
                                    }

                                }

                                // This applies to cached values as well as to newly computed ones.
                                // An item whose isCheckPrintWidth is false has every computed
                                // value blanked, and so it is never measured in this path.
                                if (!item.isCheckPrintWidth) data = "";

                            }

                            // Same adjacent-repeat filter as for table data: a value equal to the
                            // previous row's, or an empty value, is not measured.
                            string id = data;
                            if (data != beforeText)
                            {
                                beforeText = data;
                            }
                            else
                            {
                                id = "";
                            }

                            if (id != "")
                            {
                                maxCheckLen++;

                                if (item is TextItem)
                                {
                                    if (((TextItem)item).item.isTextBox)
                                    {
                                        int xlen;
                                        ((TextItem)item).GetPrintSize(data, out xlen, et);
                                        if (xlen > minLen)
                                        {
                                            minLen = xlen;
                                            rowIndex = i;
                                        }
                                    }
                                    else
                                    {
                                        int xlen = ((TextItem)item).GetPrintSize(data, et);
                                        if (xlen > minLen)
                                        {
                                            minLen = xlen;
                                            rowIndex = i;
                                        }
                                    }
                                }

                                if (item is PresetNoItem)
                                {
                                    int xlen = ((PresetNoItem)item).GetPrintSize(data, et);
                                    if (xlen > minLen)
                                    {
                                        minLen = xlen;
                                        rowIndex = i;
                                    }
                                }

                                if (item is CounterItem)
                                {
                                    int xlen = ((CounterItem)item).GetPrintSize(data, et);
                                    if (xlen > minLen)
                                    {
                                        minLen = xlen;
                                        rowIndex = i;
                                    }
                                }
                            }

                            // Price items are measured on every row, outside the repeat filter,
                            // with the mark interval and truncated mark width added.
                            if (item is PriceItem)
                            {
                                PriceItem ip = (PriceItem)item;
                                int xlen = ((PriceItem)item).GetPrintSize(data, et);
                                xlen = ip.item.pricePro.priceMarkInterval + (int)prToLen4 + xlen;
                                if (xlen > minLen)
                                {
                                    minLen = xlen;
                                    rowIndex = i;
                                }
                            }

                            // With doEvent true, the event is raised once for each row that
                            // reaches this point, after that row has been measured.
                            if (doEvent)
                            {
                                if (ItemCheckPrintSizeRow != null)
                                {
                                    ItemCheckPrintSizeRow(this, new EventArgs());
                                }
                            }

                        }
                        catch (Exception e)
                        {

                            throw e;
                        }
                    }

                }
            }

            // Closes the font data opened above; it is called only when a font was opened.
            if (ff) DalvenexFontAndBarcodeAPI.EndCheckFontData();

            // Same pass rule as for table data. A text box is compared with its width for vertical
            // text and with its height otherwise, and a negative size fails. Other items are
            // compared with align.width.
            bool minFlag = false;
            var tItem = item as TextItem;
            if (tItem != null && ((TextItem)item).item.isTextBox)
            {
                if (tItem.isVerText)
                {
                    if (minLen > ((TextItem)item).item.textBox.width || minLen < 0)
                    {
                        minFlag = true;
                    }
                }
                else
                {
                    if (minLen > ((TextItem)item).item.textBox.height || minLen < 0)
                    {
                        minFlag = true;
                    }
                }
            }
            else
            {
                if (item is TextItem)
                {
                    if (minLen > ((TextItem)item).align.width)
                    {
                        minFlag = true;
                    }
                }
                if (item is PriceItem)
                {
                    if (minLen > ((PriceItem)item).align.width)
                    {
                        minFlag = true;
                    }
                }
                if (item is PresetNoItem)
                {
                    if (minLen > ((PresetNoItem)item).align.width)
                    {
                        minFlag = true;
                    }
                }
                if (item is CounterItem)
                {
                    if (minLen > ((CounterItem)item).align.width)
                    {
                        minFlag = true;
                    }
                }
            }

            if (minFlag)
            {
                // On failure, len reports the widest size. isFormulaInput takes the value held in
                // isFormulaInputTmp, and the temporary value is cleared.
                len = minLen;
                item.isFormulaInput = item.isFormulaInputTmp;
                item.isFormulaInputTmp = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Text items flagged isNotCheckPrintSizeInPrinter are left out of both the preset-row
        /// check and the table-data check.
        /// </summary>
        bool NotCheckText(LayoutItemBase item)
        {
            if (item is TextItem)
            {
                if (((TextItem)item).item.isNotCheckPrintSizeInPrinter) return true;
            }

            return false;
        }

        /// <summary>
        /// Keys that contain "__" and the "Preset_Row_Flag" key are ignored. The row counts as
        /// empty when every other value is null or "". For example, {"A": "", "B": null, "x__y":
        /// "5"} is empty, and so is a dictionary with no entries.
        /// </summary>
        bool IsPresetRowEmpty(Dictionary<string, string> data)
        {
            foreach (var row in data)
            {
                if (row.Key.Contains("__"))
                {
                    continue;
                }
                else if (row.Key == "Preset_Row_Flag")
                {
                    continue;
                }
                else
                {
                    if (row.Value == null)
                    {
                        continue;

                    }
                    else if (row.Value != "")
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}

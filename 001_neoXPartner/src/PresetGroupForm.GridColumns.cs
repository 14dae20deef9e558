/*
 * Sets up the preset grid's columns for the current child layout and handles edits to the grid.
 * Table-driven inputs become combo boxes, image and mark inputs get caption lists, and kept-input
 * items become read-only. The handlers also render a preview bitmap of one preset row, and they
 * handle paste, delete and cell-edit events. Grid column i + 1 + headerColumnCount holds the
 * layout's i-th input item, and column headerColumnCount holds PresetNo. Paste and delete edit a
 * copy of preset.data and swap it in, then recheck PresetNo values and record undo on a background
 * task. They then rebind the grid, restore selection and scroll by row flag, and dispose the old
 * table in the background.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace neoXPartner
{
    public partial class PresetGroupForm : CommonDialog, IUIAppColorSet, IFindAndReplaceForm
    {
        #region プリセット表の設定
        /// <summary>
        /// プリセットの列を取得して、テーブルや画像アイテムのコンボボックスや、読み取り専用を設定する
        /// </summary>
        /// <param name="lyt"></param>
        private void ResetTableColumn(Layout lyt)
        {
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            // Gathers the indices of preset rows whose LayoutId cell, compared as text, equals
            // this layout's header id.
            List<int> indexs = new List<int>();

            string id = lyt.header.id.ToString();
            for (int i = 0; i < preset.data.Rows.Count; i++)
            {
                DataRow row = preset.data.Rows[i];
                if (row[LayoutId] != null && row[LayoutId].ToString() == id)
                {
                    indexs.Add(i);
                }
            }

            ChildLayout clyt = lyt.GetCurrentChildLayout();
            List<LayoutInputStruct> inputOrder = clyt.GetInputOrder();

            // Input order i maps to grid column i + 1 + headerColumnCount; the extra 1 skips the
            // PresetNo column. For example, with headerColumnCount 3 the first input item (i = 0)
            // is column 4.
            for (int i = 0; i < inputOrder.Count; i++)
            {
                LayoutItemBase item = clyt.items[inputOrder[i].id];
                string columnName = preset.data.Columns[i + 1 + headerColumnCount].ColumnName;

                #region テーブルから入力するアイテムは、コンボボックカラムにして項目値を設定する
                // Image items are left alone here; SetImagePresetColumn gives them their combo
                // lists.
                if (item is ImageItem) continue;
                // A combo is built only for an item that reads from a table with a positive
                // tableId and also takes input. Such an item then hits the continue below, so it
                // skips the text-box reset and the read-only step.
                if (item.IsDataSource(DataSource.Table) && item.itemBase.tableId > 0)
                {
                    if (item.IsDataSource(DataSource.Input))
                    {
                        int tableId = item.itemBase.tableId;

                        int columnIndex = item.itemBase.tableFieldNo;

                        List<string> keys = new List<string>();
                        List<string> values = new List<string>();

                        Table table = pdata.tableManager.GetTable(tableId);
                        if (table != null)
                        {
                            // Code tables use column 0 as the key and column 1 as the display
                            // text. Rows with an empty key are dropped, and an empty display text
                            // becomes a single space, so the value list never holds an empty
                            // string.
                            if (table.header.type == NeoXTableType.Code)
                            {
                                foreach (DataRow row in table.table.Rows)
                                {
                                    if (row[0].ToString() != "")
                                    {
                                        keys.Add(row[0].ToString());
                                        string temp = row[1].ToString();
                                        if (temp == "") temp = " ";
                                        values.Add(temp);
                                    }
                                }
                                presetPartnerGrid.ResetComboBoxColumnItems(columnName, keys, values);
                            }

                            // A table of any other type gets no combo at all, yet the continue
                            // below still skips the reset and read-only step for it.
                            if (table.header.type == NeoXTableType.Multi || table.header.type == NeoXTableType.Store || table.header.type == NeoXTableType.Tax)
                            {
                                //全てのテーブルタイプでマークのコンボボックスを表示するようにした

                                if (table.header.displayFieldIndex > 0 && table.header.displayFieldIndex != table.header.keyFieldIndex)
                                {
                                    neoXTableField displayField = table.fields[table.header.displayFieldIndex - 1];
                                    bool isMark = displayField.type == TableFieldType.Mark;

                                    //画像の表示
                                    bool isImage = displayField.type == TableFieldType.Image;

                                    //2015/09/24 リンクされたテーブルの表示
                                    Table linkTable = null;
                                    List<KeyValuePair<ulong, string>> linkTableData = new List<KeyValuePair<ulong, string>>();
                                    // A display field that links to another table is resolved
                                    // through that table's key/value pairs. If the linked table is
                                    // not found, linkTable stays null and values are not
                                    // translated.
                                    if (displayField.linkTableNo > 0)
                                    {
                                        linkTable = pdata.tableManager.GetTable(displayField.linkTableNo);
                                        if (linkTable != null)
                                        {
                                            linkTableData = pdata.tableManager.GetLinkTableKeyValues(linkTable.header.id);
                                        }
                                    }

                                    foreach (DataRow row in table.table.Rows)
                                    {
                                        // Rows whose key cell is empty are skipped, so keys and
                                        // values stay the same length.
                                        if (row[table.header.keyFieldIndex - 1].ToString() != "")
                                        {
                                            keys.Add(row[table.header.keyFieldIndex - 1].ToString());
                                            string value = row[table.header.displayFieldIndex - 1].ToString();

                                            //マークの表示の場合には、値毎にキャプションに変換する
                                            if (isMark)
                                            {
                                                foreach (PartnerImage accm in pdata.imageManager.images)
                                                {
                                                    if (accm.IsMark())
                                                    {
                                                        if (accm.img.id.ToString() == value.Trim())
                                                        {
                                                            value = accm.img.caption;
                                                            break;
                                                        }
                                                    }
                                                }
                                                if (value.Trim() == "0") value = "なし";
                                            }

                                            //画像の表示の場合には、値毎にキャプションに変換する
                                            if (isImage)
                                            {
                                                foreach (PartnerImage accm in pdata.imageManager.images)
                                                {
                                                    if (accm.IsImage())
                                                    {
                                                        if (accm.img.id.ToString() == value.Trim())
                                                        {
                                                            value = accm.img.caption;
                                                            break;
                                                        }
                                                    }
                                                }
                                                if (value.Trim() == "0") value = "なし";
                                            }

                                            // The link lookup runs after any mark or image
                                            // conversion. It applies only when the value parses as
                                            // ulong, and the first pair with an equal key wins. A
                                            // non-numeric value passes through unchanged.
                                            if (linkTable != null)
                                            {
                                                ulong linkKey;
                                                if (ulong.TryParse(value, out linkKey))
                                                {
                                                    foreach (KeyValuePair<ulong, string> lkvp in linkTableData)
                                                    {
                                                        if (lkvp.Key == linkKey)
                                                        {
                                                            value = lkvp.Value;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }

                                            // Display texts are padded with spaces until unique
                                            // while the keys stay as read. For example, three rows
                                            // displaying "A" give "A", "A " and "A  ".
                                            if (value == "") value = " ";
                                            //2015/09/24 キー値が重複したらスペースで埋める
                                            while (values.Contains(value))
                                            {
                                                value += " ";
                                            }
                                            values.Add(value);
                                        }
                                    }
                                }
                                else
                                {
                                    foreach (DataRow row in table.table.Rows)
                                    {
                                        if (row[table.header.keyFieldIndex - 1].ToString() != "")
                                        {
                                            keys.Add(row[table.header.keyFieldIndex - 1].ToString());
                                            values.Add(row[table.header.keyFieldIndex - 1].ToString());
                                        }
                                    }
                                }
                                presetPartnerGrid.ResetComboBoxColumnItems(columnName, keys, values);
                            }
                        }
                        continue;
                    }
                }
                #endregion

                #region 列をリセットして、拡張アイテムであれば、読み込み専用

                // Items that are not table-driven combos have any drop-down style on their column
                // turned back into a plain text box.
                if (presetPartnerGrid.IsColumnDropDown(columnName))
                {
                    presetPartnerGrid.ResetTextBoxColumn(columnName);
                }
                // Items with a keepInputId are made read-only. This method never sets a column
                // back to writable.
                if (item.itemBase.keepInputId > 0)
                {
                    presetPartnerGrid.SetColumnReadOnly(columnName, true);
                }
                #endregion
            }
        }

        /// <summary>
        /// 表の画像、マークのコンボの設定
        /// </summary>
        public void SetImagePresetColumn(Layout lyt)
        {
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            List<string> columnNames = new List<string>();
            List<bool> isMarks = new List<bool>();
            // These dictionaries are keyed by image type 0 to 4. Here dkeys holds captions and
            // dvalues holds image ids as text. Types 0, 2, 3 and 4 start with a "なし"/" " entry,
            // but type 1 does not.
            Dictionary<int, List<string>> dkeys = new Dictionary<int, List<string>>();
            Dictionary<int, List<string>> dvalues = new Dictionary<int, List<string>>();
            dvalues[1] = new List<string>();
            dkeys[1] = new List<string>();

            dvalues[0] = new List<string>();
            dkeys[0] = new List<string>();
            dkeys[0].Add("なし");
            dvalues[0].Add(" ");

            dvalues[2] = new List<string>();
            dkeys[2] = new List<string>();
            dkeys[2].Add("なし");
            dvalues[2].Add(" ");

            dvalues[3] = new List<string>();
            dkeys[3] = new List<string>();
            dkeys[3].Add("なし");
            dvalues[3].Add(" ");

            dvalues[4] = new List<string>();
            dkeys[4] = new List<string>();
            dkeys[4].Add("なし");
            dvalues[4].Add(" ");

            // The mark lists are built once and passed unchanged to every image column.
            List<string> markKeys = new List<string>();
            List<string> markValues = new List<string>();
            markKeys.Add("なし");
            markValues.Add(" ");
            foreach (PartnerImage partImg in pdata.imageManager.images)
            {
                if (partImg.IsMark())
                {
                    markKeys.Add(partImg.img.caption);
                    markValues.Add(partImg.img.id.ToString());
                }
                else if (partImg.IsImage())
                {
                    // img.type must be 0 to 4; the dictionary indexer throws KeyNotFoundException
                    // for any other key.
                    int index = partImg.img.type;
                    dkeys[index].Add(partImg.img.caption);
                    dvalues[index].Add(partImg.img.id.ToString());

                }
            }


            ChildLayout clyt = lyt.GetCurrentChildLayout();
            List<LayoutInputStruct> inputOrder = clyt.GetInputOrder();

            // The columns are walked in input order. The lists are cleared on each pass, so each
            // SetImageColumn call carries exactly one column.
            for (int i = 0; i < inputOrder.Count; i++)
            {
                #region 画像の入力を取得する
                //入力順に項目を取得して
                columnNames.Clear();
                isMarks.Clear();

                LayoutItemBase item = clyt.items[inputOrder[i].id];

                //画像項目であれば、それを取得して
                ImageItem iitem = item as ImageItem;

                if (iitem != null)
                {
                    if (iitem.IsDataSource(DataSource.Input))
                    {
                        columnNames.Add(preset.data.Columns[i + 1 + headerColumnCount].ColumnName);
                        isMarks.Add(iitem.IsMark());

                        // The item's imageType chooses which of the five caption/id lists is
                        // passed, so it has the same 0 to 4 range as img.type above.
                        presetPartnerGrid.SetImageColumn(columnNames, isMarks, dkeys[iitem.item.imageType], dvalues[iitem.item.imageType], markKeys, markValues);
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// プレビューの表示
        /// </summary>
        /// <param name="lyt"></param>
        /// <param name="p"></param>
        private void RefreshRow(Layout lyt, int p)
        {
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            // drow maps PresetNo and each input item id to the text in row p. It is empty when p
            // is out of range.
            Dictionary<string, string> drow = GetLayoutPresetRow(lyt, p);

            ChildLayout clyt = lyt.GetCurrentChildLayout();
            // The child layout is filled with the row's values before GetBmp renders it, so the
            // bitmap reflects row p.
            clyt.RefreshData(drow, pdata.tableManager, DataCenter.GetET());
            Bitmap layoutBmp = clyt.GetBmp(true, DiscountGroupsEnum.DISCOUNT_GROUP_NONE);
            // For two-page layouts a black line is drawn across the middle of the bitmap to mark
            // the page split.
            if (clyt.header.isTowPages)
            {
                Graphics g = Graphics.FromImage(layoutBmp);
                g.DrawLine(Pens.Black, 0, layoutBmp.Height / 2, layoutBmp.Width, layoutBmp.Height / 2);
                g.Dispose();
            }
            if (clyt.header.isFreeSize)
            {
                Graphics g = Graphics.FromImage(layoutBmp);
                // A cut line is drawn at every cutLineLoc except the last. For example, locations
                // {100, 200, 300} draw lines at 100 and 200 only.
                for (int i = 0; i < clyt.freeSize.cutLineLoc.Count - 1; i++)
                {
                    g.DrawLine(Pens.Black, 0, clyt.freeSize.cutLineLoc[i], layoutBmp.Width, clyt.freeSize.cutLineLoc[i]);
                }
                g.Dispose();
            }

            layoutPreview1.SetLayoutImage(layoutBmp);
        }

        /// <summary>
        /// プリセットから、表示されているデータをレイアウト別に取得する
        /// </summary>
        /// <param name="lyt"></param>
        /// <param name="p"></param>
        /// <returns></returns>
        private Dictionary<string, string> GetLayoutPresetRow(Layout lyt, int p)
        {
            Dictionary<string, string> rdic = new Dictionary<string, string>();

            // An out-of-range p returns an empty dictionary, so RefreshData gets no values.
            if (p < 0 || p >= preset.data.Rows.Count) return rdic;

            DataRow row = preset.data.Rows[p];

            ChildLayout selectLayout = lyt.GetCurrentChildLayout();
            List<LayoutInputStruct> inputOrder = selectLayout.GetInputOrder();
            rdic["PresetNo"] = row["PresetNo"].ToString();
            for (int i = 0; i < inputOrder.Count; i++)
            {
                // Item values are read by column position and PresetNo by column name, matching
                // the column mapping used in ResetTableColumn.
                rdic[inputOrder[i].id] = row[i + 1 + headerColumnCount].ToString();
            }
            return rdic;
        }
        #endregion

        #region プリセット表のイベント

        private void PresetPartnerGrid_DataPasted(object sender, PartnerUltraGrid.PasteDataEventArgs e)
        {
            //データをペーストしたら
            if (e.edittingCell != null)
            {
                return;
            }
            EncodeTransfer et = DataCenter.GetET();

            string tdata = "";

            //クリップボードの文字列を取得する
            try
            {
                // Any exception reading the clipboard ends the handler silently, with no message.
                tdata = Clipboard.GetText();
            }
            catch
            {
                return;
            }

            if (string.IsNullOrEmpty(tdata)) return;

            //いつまでも改行が延々と増殖していた時があるので、一旦改行は除去する

            if (tdata.Length >= 2)
            {
                string lst2 = tdata.Substring(tdata.Length - 2, 2);
                string tmp = tdata.Substring(0, tdata.Length - 2);
                if (lst2 == "\r\n")
                {
                    if (tmp.Length >= 2)
                    {
                        lst2 = tmp.Substring(tmp.Length - 2, 2);
                        if (lst2 != "\r\n")
                        {
                            tdata = tdata.Substring(0, tdata.Length - 2);
                        }
                    }
                }
            }

            this.Cursor = Cursors.WaitCursor;
            try
            {
                // Lines are split by the grid's own parser. tdata is then cleared, as only the
                // lines are needed from here.
                string[] txtOnly = presetPartnerGrid.GetCellsLinesFromPasteText(tdata);

                tdata = null;

                // AcceptChanges runs before Copy so the copy carries no pending row states. All
                // edits go to the copy, and preset.data is replaced only after the cell loop. An
                // exception inside the loop therefore leaves the shown data unchanged.
                preset.data.AcceptChanges();
                DataTable copyedDt = preset.data.Copy();

                // When PasteNewRow is set, rows are added so that every pasted line has a row. For
                // example, 10 rows, rowIndex 8 and 5 lines need 13 rows, so 3 are added. Without
                // it no rows are added, so lines past the end make Rows[index] throw, and the
                // catch shows the message.
                if (presetPartnerGrid.PasteNewRow)
                {
                    int pastelen = txtOnly.Length + e.rowIndex;
                    if (pastelen > copyedDt.Rows.Count)
                    {
                        Layout lyt = null;
                        if (copyedDt.Rows.Count > 0)
                        {
                            // New rows take the layout of the last existing row. They fall back to
                            // the last layout when the table is empty or that row has no owner.
                            lyt = GetRowLayout(copyedDt.Rows.Count - 1).owner;
                        }
                        if (lyt == null)
                        {
                            lyt = layouts[layouts.Count - 1];
                        }

                        pastelen = pastelen - copyedDt.Rows.Count;
                        for (int i = 0; i < pastelen; i++)
                        {
                            DataRow addrow = copyedDt.NewRow();
                            // Each new row gets a fresh Preset_Row_Flag, and its extension is
                            // stored in rowExtsDic under that flag. This happens before the copy
                            // is swapped in.
                            long flag = neoXPartner.Preset.GetRowFlag();
                            addrow["Preset_Row_Flag"] = flag;
                            copyedDt.Rows.Add(addrow);
                            PresetRowExt rowext = new PresetRowExt();
                            lyt.MakeAPresetRowExt(rowext);
                            preset.rowExtsDic[flag] = rowext;
                        }
                    }

                }

                //列順序、アイテムではない削除不可の列名　の連想配列を作る アイテム値をコードに変換、拡張アイテムを保持するために使います
                Dictionary<int, Dictionary<string, string>> layoutColItem = new Dictionary<int, Dictionary<string, string>>();
                // For each layout id this builds a map from column name to item id. Column
                // headerColumnCount maps to PresetNo, and the following columns map to the input
                // items in order. Columns beyond a layout's item count get no entry.
                foreach (Layout lyt in layouts)
                {
                    ChildLayout cly = lyt.GetCurrentChildLayout();
                    List<LayoutInputStruct> inputitems = cly.GetInputOrder();
                    List<string> items = new List<string>();
                    items.Add("PresetNo");
                    inputitems.ForEach(o => items.Add(o.id));
                    Dictionary<string, string> colitem = new Dictionary<string, string>();
                    for (int l = headerColumnCount; l < preset.data.Columns.Count; l++)
                    {
                        if (l - headerColumnCount >= items.Count) break;
                        colitem[preset.data.Columns[l].ColumnName] = items[l - headerColumnCount];
                    }
                    layoutColItem[lyt.header.id] = colitem;
                }

                for (int i = 0; i < txtOnly.Length; i++)
                {
                    //コピーエリアのカレントセルから、指定セルの文字列を取得する
                    string cur = txtOnly[i];
                    string[] val = presetPartnerGrid.GetCellsFromLineString(cur);

                    //一行分のテープ値を取得して入力する
                    int index = e.rowIndex + i;
                    ChildLayout lay = GetRowLayout(index);
                    DataRow row = copyedDt.Rows[index];
                    // e.columns lists the pasted column names in paste order. Cells past the
                    // line's value count are skipped, and the LayoutName column is never written.
                    for (int j = 0; j < e.columns.Count; j++)
                    {
                        if (j >= val.Length) break;
                        string citem = e.columns[j];
                        if (citem == LayoutName) continue;
                    
                        // The column must be in the row's layout map. A missing name throws
                        // KeyNotFoundException, which aborts the whole paste in the catch.
                        string itemid = layoutColItem[lay.owner.header.id][citem];
                        string inputv = val[j];

                        //入力が改行は不完全な状態の場合には落ちる 連続スペースを保持する場合は改行表現を削除しない
                        if (!IsTextBoxOrQrItem(lay, itemid))
                        {
                            inputv = inputv.Replace("\r", "").Replace("\n", "");
                        }

                        //半角カタカナがアンチエイリアスで変形するので、半角カタカナを含んでいれば、実際の
                        //半角、元の文字列から取得する
                        if (NotOnlinePrintItem(lay, itemid))
                        {
                            // When et.GetLength reports a length greater than the character count,
                            // the text is passed through ConvertToNarrow.
                            if (inputv.Length < et.GetLength(inputv))
                            {
                                inputv = et.ConvertToNarrow(inputv);
                            }
                        }


                        // Only a non-empty value that fails the item's CheckData is flagged, so
                        // empty values are never errors here. PresetNo is not checked here;
                        // CheckPresetNoList checks it after the swap.
                        bool isError = false;
                        //バーコード関連なら、バーコードデータ部の空白を削除する
                        if (itemid != "PresetNo")
                        {
                            LayoutItemBase iitem = lay.items[itemid];

                            BarcodeItem bitem = iitem as BarcodeItem;
                            if (bitem != null)
                            {
                                inputv = lay.RemoveBarcodeDataBlank(itemid, inputv);
                            }
                            //チェックする
                            if (!string.IsNullOrEmpty(inputv))
                            {
                                string err;

                                if (!iitem.CheckData(inputv, out err, et))
                                {
                                    isError = true;
                                }
                            }
                        }

                        // The error flag is keyed by the row's Preset_Row_Flag and the column
                        // name, and it is set for every pasted cell, clearing earlier errors when
                        // the value passes.
                        preset.SetCellError((long)row["Preset_Row_Flag"], citem, isError);
                        row[citem] = inputv;
                    }
                }

                Task asy;

                // The old table is kept in tmpdt so it can be disposed after the grid has been
                // rebound to the copy.
                DataTable tmpdt = preset.data;
                preset.data = copyedDt;

                SetPresetNoList();
                CheckPresetNoList();

                // The undo snapshot and button update run on a worker task, which is waited on
                // before the GC task starts.
                asy = Task.Run(() =>
                {
                    undo.ModifyPreset();
                    ResetUndoRedoButton();
                });

                //最後のセルの位置を入力値を表示したあとで、
                //もともと保持されていたカレントセルの位置まで戻してあげる
                int lastrow, lastcol;
                // Scroll position and the selection (by row flag) are captured before
                // SetPresetToGridEx rebinds the grid, then restored afterwards relative to
                // e.rowIndex.
                presetPartnerGrid.GetScrollPosition(out lastcol, out lastrow);

                List<long> cols = null;
                List<string> rows = null;
                List<Tuple<long, string>> cells = null;

                presetPartnerGrid.GetSelectRowColumnCells_RowFlag(out cols, out rows, out cells);

                SetPresetToGridEx(true);

                //新しく入力状態に戻してあげるようにする
                presetPartnerGrid.SetSelectRowColumnCells_RowFlag(cols, rows, cells, e.rowIndex);

                presetPartnerGrid.SetScrollPosition(lastcol, lastrow);

                // Disposing the old table and the GC pass below run in the background and are not
                // awaited.
                Task asy2 = Task.Run(() =>
                {
                    tmpdt.Dispose();
                });
                InitAllCellEx();

                asy.Wait();

                asy = Task.Run(() =>
                {
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    GC.Collect();
                });
            }
            catch (Exception ex)
            {
                MessageBox.Show(MainFormNeoX.GetForm(), ex.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // The cursor is reset after the catch as well, because the catch swallows the
            // exception.
            this.Cursor = Cursors.Default;
        }



        private void PresetPartnerGrid_DataDeleted(object sender, PartnerUltraGrid.DeleteDataEventArgs e)
        {
            if (e.edittingCell != null)
            {
                return;
            }

            EncodeTransfer et = DataCenter.GetET();

            this.Cursor = Cursors.WaitCursor;
            try
            {
                preset.data.AcceptChanges();
                DataTable copyedDt = preset.data.Copy();

                foreach (Tuple<int, string> tri in e.delCellList)
                {
                    int index = tri.Item1;
                    string columnName = tri.Item2;
                    // Layout name, layout id and row-flag columns are never cleared, even when
                    // they are in the selection.
                    if (columnName == LayoutName || columnName == LayoutId || columnName == "Preset_Row_Flag") continue;
                    DataRow temprow = (DataRow)copyedDt.Rows[index];
                    long flag = (long)temprow["Preset_Row_Flag"];
                    // Deleted cells become empty strings and lose any error flag, since empty
                    // values are not flagged on paste either.
                    temprow[columnName] = "";
                    preset.SetCellError(flag, columnName, false);
                }
                Task asy;

                DataTable tmpdt = preset.data;
                preset.data = copyedDt;

                SetPresetNoList();
                CheckPresetNoList();

                asy = Task.Run(() => 
                {
                    undo.ModifyPreset();
                    ResetUndoRedoButton();
                });

                // The current cell must exist here. Its row index is used to restore the selection
                // after the rebind.
                int rowindex = presetPartnerGrid.GetCurrentCell().Row.Index;
                int lastrow, lastcol;
                presetPartnerGrid.GetScrollPosition(out lastcol, out lastrow);

                List<long> fls;
                List<string> clmns;
                List<Tuple<long, string>> curs;

                presetPartnerGrid.GetSelectRowColumnCells_RowFlag(out fls, out clmns, out curs);

                // The same rebind, restore and background cleanup sequence as after a paste
                // follows.
                SetPresetToGridEx(true);

                presetPartnerGrid.SetSelectRowColumnCells_RowFlag(fls, clmns, curs, rowindex);
                presetPartnerGrid.SetScrollPosition(lastcol, lastrow);

                Task asy2 = Task.Run(() =>
                {
                    tmpdt.Dispose();
                });
                InitAllCellEx();

                asy.Wait();

                asy = Task.Run(() =>
                {
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    GC.Collect();
                });
            }
            catch (Exception ex)
            {
                MessageBox.Show(MainFormNeoX.GetForm(), ex.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// すべてのOK/NGをチェック。
        /// </summary>
        private void CheckPresetNoList()
        {
            // Rows are checked by index, and the error flag is addressed through the row flag at
            // that index.
            for (int i = 0; i < preset.data.Rows.Count; i++)
            {
                DataRow row = (DataRow)preset.data.Rows[i];
                if (row["PresetNo"] != null)
                {
                    string val = row["PresetNo"].ToString();

                    // A DBNull PresetNo reads as "", so the flag of an empty PresetNo is left as
                    // it was. Only a null value reaches the else branch below and is cleared.
                    if (!string.IsNullOrEmpty(val))
                    {
                        string ex;
                        long pno;
                        if (long.TryParse(val, out pno))
                        {
                            if (CheckPresetNo(pno, out ex))
                            {
                                preset.SetCellError(preset.GetRowFlagFromRowIndex(i), "PresetNo", false);
                            }
                            else
                            {
                                preset.SetCellError(preset.GetRowFlagFromRowIndex(i), "PresetNo", true);
                            }
                        }
                        else
                        {
                            // Text that does not parse as long is an error; for example, "12a" is
                            // flagged without calling CheckPresetNo.
                            preset.SetCellError(preset.GetRowFlagFromRowIndex(i), "PresetNo", true);
                        }
                    }
                }
                else
                {
                    preset.SetCellError(preset.GetRowFlagFromRowIndex(i), "PresetNo", false);
                }
            }
        }

        private void presetPartnerGrid_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            // The caret position is saved only for text-style editors, because drop-down and
            // drop-down-list columns skip this.
            int selStart = -1;
            int selLength = -1;
            UltraGridCell editCell = presetPartnerGrid.GetEdittingCell();
            if (editCell != null && editCell.Column.Style != Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList && editCell.Column.Style != Infragistics.Win.UltraWinGrid.ColumnStyle.DropDown)
            {
                selStart = editCell.EditorResolved.SelectionStart;
                selLength = editCell.EditorResolved.SelectionLength;
            }

            string itemId = GetColumnKey(e.Cell.ColumnName);
            Layout lyt = curLyt;
            ChildLayout clyt = lyt.GetCurrentChildLayout();
            LayoutItemBase item = clyt.items[itemId];

            //FA4のフォント制御文字であれば、入力値を元に戻す
            TextItem titem = item as TextItem;
            // For an FA4 font-control text item the typed value is discarded and the new value
            // reset to the cell's current value.
            bool isFontControl = titem != null && titem.IsFA4TextFontControl();
            if (isFontControl)
            {
                e.NewValue = e.Cell.Value;
            }

            if (itemId == "PresetNo")
            {
                // PresetNo is narrowed, and the status bar compares the new value's length with
                // the partner's preset number length.
                e.Cell.Value = presetPartnerGrid.ConvertToNarrow(e.Cell.RowIndex, "PresetNo", false, false, e.Cell.Value);
                int presetNoLength = pdata.GetCurrentPresetNoLength();
                SetInputLengthStatusBarLabel(e.NewValue.Length, presetNoLength, false);
            }
            else
            {
                // The row's layout is selected first, so curLyt and the preview follow the edited
                // row.
                SelectLayout(GetLayoutFromId(lyt.header.id), e.Cell.RowIndex, false);
                e.Cell.Value = e.NewValue;
                if (item is PriceItem || item is DateTimeItem)
                {
                    e.Cell.Value = presetPartnerGrid.ConvertToNarrow(e.Cell.RowIndex, e.Cell.ColumnName, false, false, e.NewValue);
                }
                if (item is TextItem)
                {
                    string newValue = e.NewValue;
                    if (item.itemBase.dataSet != ItemDataSet.All)
                    {
                        e.Cell.Value = presetPartnerGrid.ConvertToNarrow(e.Cell.RowIndex, e.Cell.ColumnName, true, false, e.NewValue);
                    }
                    e.NewValue = newValue;
                    // editCell is checked for null here, as at the top of the handler.
                    if (editCell != null && editCell.Column.Style != Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList && editCell.Column.Style != Infragistics.Win.UltraWinGrid.ColumnStyle.DropDown)
                    {
                        editCell.EditorResolved.SelectionStart = selStart;
                    }
                    e.Cell.Value = newValue;
                }
                if (item is BarcodeItem)
                {
                    BarcodeItem bitem = (BarcodeItem)item;
                    // Barcodes other than QR and PDF417 are narrowed; QR and PDF417 values are
                    // kept as typed.
                    if (!bitem.IsQR() && bitem.item.barType != BarcodeType.PDF417)
                    {
                        e.Cell.Value = presetPartnerGrid.ConvertToNarrow(e.Cell.RowIndex, e.Cell.ColumnName, true, false, e.NewValue);
                    }
                }

                if (item != null)
                {
                    // Length is measured with et.GetLength and compared with the item's dataLen
                    // for text-box columns.
                    int length = et.GetLength(e.Cell.Value);
                    if (!presetPartnerGrid.IsColumnDropDown(e.Cell.ColumnName))
                    {
                        int dataLen = item.itemBase.dataLen;
                        SetInputLengthStatusBarLabel(length, dataLen, item is TextItem);
                    }
                    else
                    {
                        //ドロップダウンの場合には、テーブルの値と照合する
                        string dropValue = null;
                        toolStripStatusLabel1.Text = "  ";
                        // A drop-down value is handled when the item skips the no-input check, or
                        // when CheckDropDownCellText matches the text and returns dropValue. Text
                        // that matches a single list row is resolved by SetDropListCellValue, and
                        // clearing dropValue then skips the second branch. Otherwise a non-empty
                        // dropValue is written. Either path refreshes the preview.
                        if (!pdata.tableManager.IsCheckNoInputError(item) || presetPartnerGrid.CheckDropDownCellText(e.Cell.Value, e.Cell.ColumnName, out dropValue, PresetControl.IsCheckZeroInTable(item.itemBase.id, clyt, pdata.tableManager)))
                        {
                            if (!presetPartnerGrid.CheckDropListMultiRow(e.Cell.Value, e.Cell.ColumnName))
                            {
                                string cellValue = e.Cell.Value;
                                presetPartnerGrid.SetDropListCellValue(e.Cell.ColumnName, e.Cell.RowIndex, ref cellValue);
                                e.Cell.Value = cellValue;
                                e.NewValue = e.Cell.Value;
                                RefreshCurrentRowData();
                                dropValue = null;
                            }
                            if (!string.IsNullOrEmpty(dropValue))
                            {
                                presetPartnerGrid.SetCellValue(e.Cell.ColumnName, e.Cell.RowIndex, dropValue);
                                e.Cell.Value = dropValue;
                                e.NewValue = e.Cell.Value;
                                RefreshCurrentRowData();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This is a linear search over layouts; it returns null when no layout has the id.
        /// </summary>
        private Layout GetLayoutFromId(int id)
        {
            foreach (Layout lyt in layouts)
            {
                if (lyt.header.id == id) return lyt;
            }
            return null;
        }

        private void RefreshCurrentRowData()
        {
            UltraGridCell cell = presetPartnerGrid.GetCurrentCell();
            if (cell != null)
            {
                // The preview is redrawn with curLyt for the current cell's row, and nothing is
                // drawn when no cell is current.
                RefreshRow(curLyt, cell.Row.Index);
            }
        }

        private void presetPartnerGrid_CellUpdate(object sender, CellEditEventArgs e)
        {
            int selStart = -1;
            int selLength = -1;
            UltraGridCell editCell = presetPartnerGrid.GetEdittingCell();
            if (editCell != null && editCell.Column.Style != Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList && editCell.Column.Style != Infragistics.Win.UltraWinGrid.ColumnStyle.DropDown)
            {
                selStart = editCell.EditorResolved.SelectionStart;
                selLength = editCell.EditorResolved.SelectionLength;
            }

            SelectLayout(GetLayoutFromId(curLyt.header.id), e.Cell.RowIndex, false);
            Layout lyt = curLyt;
            ChildLayout clyt = lyt.GetCurrentChildLayout();
            LayoutItemBase item = clyt.items[GetColumnKey(e.Cell.ColumnName)];

            //バーコードデータ部の空白を削除する
            e.Cell.Value = clyt.RemoveBarcodeDataBlank(e.Cell.ColumnName, e.Cell.Value);
            if (item != null)
            {
                if (item is PriceItem || item is DateTimeItem)
                {
                    e.Cell.Value = presetPartnerGrid.ConvertToNarrow(e.Cell.RowIndex, e.Cell.ColumnName, false, false, e.Cell.Value);
                }
                // For text items, e.Cell.Value ends as the text read before the branch. When
                // dataSet is All, that text is also written through SetCellValue.
                if (item is TextItem)
                {
                    string text = e.Cell.Value;
                    if (item.itemBase.dataSet != ItemDataSet.All)
                    {
                        e.Cell.Value = presetPartnerGrid.ConvertToNarrow(e.Cell.RowIndex, e.Cell.ColumnName, true, false, e.Cell.Value);
                    }
                    else
                    {
                        presetPartnerGrid.SetCellValue(e.Cell.ColumnName, e.Cell.RowIndex, text);
                    }
                    e.Cell.Value = text;
                }
                if (item is BarcodeItem)
                {
                    BarcodeItem bitem = (BarcodeItem)item;
                    if (!bitem.IsQR() && bitem.item.barType != BarcodeType.PDF417)
                    {
                        e.Cell.Value = presetPartnerGrid.ConvertToNarrow(e.Cell.RowIndex, e.Cell.ColumnName, true, false, e.Cell.Value);
                    }
                }
            }
            // The edited cell is validated against the child layout before the preview is
            // refreshed.
            ValidateEditedCell(e, clyt);
            RefreshCurrentRowData();
        }

        /// <summary>
        /// This handler has an empty body.
        /// </summary>
        private void presetPartnerGrid_CellSelected(object sender, CellSelectedEventArgs e)
        {
        }
        #endregion
    }
}

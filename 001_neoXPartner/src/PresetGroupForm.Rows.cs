/*
 * Handles the row-level editing of the preset grid in this dialog: it checks and normalizes a cell
 * when its edit ends, shows the remaining input length while a cell is edited, and runs the
 * commands that insert, delete and sort rows. CellBeginEdit and CellEndEdit work as a pair through
 * shared fields. The begin handler stores oldCellValue and raises
 * presetPartnerGrid.CellDropDownOpen, and the end handler compares against that value and clears
 * the flag again. presetNoDic must be rebuilt by SetPresetNoList before CheckPresetNo reads it.
 * Each row command changes preset.data, takes an undo snapshot on a background task, rebuilds the
 * grid with SetPresetToGridEx, restores the selection, reapplies read-only cells and then waits
 * for the snapshot task.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;

namespace neoXPartner
{
    /// <summary>
    /// Presetタブの表示されている発行グループを編集するダイアログ
    /// </summary>
    public partial class PresetGroupForm : CommonDialog, IUIAppColorSet, IFindAndReplaceForm
    {
        /// <summary>
        /// Gridのセルの編集を完了したときの処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void presetPartnerGrid_CellEndEdit(object sender, CellEditEventArgs e)
        {
            // Runs in this order: convert the new value to its narrow form by item type, check it
            // against the layout item or the preset-number and page rules, and then record the
            // error flag and an undo step if the value changed.
            PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
            toolStripStatusLabel1.Text = "";
            Layout lyt = this.curLyt;
            ChildLayout cl = lyt.GetCurrentChildLayout();
            // The grid column name is mapped to a layout item key. When no item is found, item is
            // null and only the preset number and page columns are checked further down.
            string columnKey = this.GetColumnKey(e.Cell.ColumnName);
            LayoutItemBase item = cl.items[columnKey];
            int selectionStart = -1;
            int selectionLength = -1;
            var editingCell = presetPartnerGrid.GetEdittingCell();

            // The caret position is read only from an active editor that is not a button-style
            // column. Otherwise both values stay at -1.
            if (editingCell != null && editingCell.Column.Style != ColumnStyle.EditButton && editingCell.Column.Style != ColumnStyle.DropDownButton)
            {
                selectionStart = editingCell.EditorResolved.SelectionStart;
                selectionLength = editingCell.EditorResolved.SelectionLength;
            }

            string RemoveWhiteSpaceSequenceAndTrimValue = e.Cell.Value;
            // Preset numbers and page counts are converted with the same flags as price and date
            // items. Text and barcode items pass true as the third argument.
            if (e.Cell.ColumnName == "PresetNo" || e.Cell.ColumnName == PagesColumnName)
            {
                e.Cell.Value = presetPartnerGrid.ConvertToNarrow(e.Cell.RowIndex, e.Cell.ColumnName
                    , false, true, e.Cell.Value);
            }
            if (item is PriceItem || item is DateTimeItem)
            {
                e.Cell.Value = presetPartnerGrid.ConvertToNarrow(e.Cell.RowIndex, e.Cell.ColumnName
                    , false, true, e.Cell.Value);
            }
            if (item is TextItem)
            {
                var beforeValue = e.Cell.Value;
                // Text items whose data set is not All are converted. Items with data set All keep
                // their raw value, which is written back to the grid unchanged.
                if (item.itemBase.dataSet != ItemDataSet.All)
                {
                    e.Cell.Value = presetPartnerGrid.ConvertToNarrow(e.Cell.RowIndex, e.Cell.ColumnName
                        , true, true, beforeValue);
                }
                else
                {
                    presetPartnerGrid.SetCellValue(e.Cell.ColumnName, e.Cell.RowIndex, beforeValue);
                }
            }

            if (item is BarcodeItem)
            {
                BarcodeItem barItem = (BarcodeItem)item;
                // QR and PDF417 barcodes keep their input as typed. Every other barcode type is
                // converted to narrow characters.
                if (!barItem.IsQR() && barItem.item.barType != BarcodeType.PDF417)
                {
                    e.Cell.Value = presetPartnerGrid.ConvertToNarrow(e.Cell.RowIndex, e.Cell.ColumnName
                        , true, true, e.Cell.Value);
                }
            }
            isEndEdit = true;

            bool isError = false;
            if (item != null)
            {
                string error;
                string ret = e.Cell.Value;
                if (item is BarcodeItem)
                {
                    BarcodeItem bi = (BarcodeItem)item;
                    // Blanks are removed from the barcode data before any length check, so the
                    // lengths below are measured without them.
                    ret = cl.RemoveBarcodeDataBlank(bi.item.id, ret);
                    bool flg = false;
                    // For the fixed-length types EAN8, EAN13, UPCA and UPCE, data longer than
                    // dataLen sets flg, which skips the normalization step. Shorter data is not
                    // flagged here.
                    if (bi.item.barType == BarcodeType.EAN8)
                    {
                        if (et.GetLength(ret) > bi.item.dataLen)
                        {
                            flg = true;
                        }
                    }
                    if (bi.item.barType == BarcodeType.EAN13)
                    {
                        if (et.GetLength(ret) > bi.item.dataLen)
                        {
                            flg = true;
                        }
                    }
                    if (bi.item.barType == BarcodeType.UPCA)
                    {
                        if (et.GetLength(ret) > bi.item.dataLen)
                        {
                            flg = true;
                        }
                    }
                    if (bi.item.barType == BarcodeType.UPCE)
                    {
                        if (et.GetLength(ret) > bi.item.dataLen)
                        {
                            flg = true;
                        }
                    }
                    if (bi.item.barType == BarcodeType.RSS)
                    {
                        // The same over-length rule applies to RSS, except the two expanded RSS
                        // variants, which are never length-flagged.
                        if (bi.item.rss.type != RssType.RssExpandedStacked
                            && bi.item.rss.type != RssType.RssExpandedStandard)
                        {
                            if (et.GetLength(ret) > bi.item.dataLen)
                            {
                                flg = true;
                            }
                        }
                    }
                    // When the check digit is added, EAN128 and CODE128 accept only dataLen or
                    // dataLen - 1 characters. With dataLen 13, for example, lengths 12 and 13 pass
                    // and 11 or 14 set flg.
                    if (bi.item.barType == BarcodeType.EAN128 || bi.item.barType == BarcodeType.CODE128)
                    {
                        if (bi.item.barcode.cd == CDWay.Add)
                        {
                            if (et.GetLength(ret) != bi.item.dataLen && et.GetLength(ret) != bi.item.dataLen - 1)
                            {
                                flg = true;
                            }
                        }
                    }
                    // SetRightData rewrites ret into the item's expected form only when no length
                    // problem was found. Flagged data goes on to validation as it stands.
                    if (!flg)
                    {
                        ((BarcodeItem)item).SetRightData(ret, out ret, DataCenter.GetET());
                        if (bi.item.barType == BarcodeType.RSS)
                        {
                            if (bi.item.rss.type != RssType.RssExpandedStacked
                                && bi.item.rss.type != RssType.RssExpandedStandard)
                            {
                                // For non-expanded RSS with the check digit added, input shorter
                                // than dataLen - 1 discards the normalized result and keeps the
                                // cell text. With dataLen 14, a 10-character entry is kept as
                                // typed.
                                if (e.Cell.Value.Length < bi.item.dataLen - 1)
                                {
                                    if (bi.item.rss.cd == CDWay.Add)
                                    {
                                        ret = e.Cell.Value;
                                    }
                                }
                            }
                        }
                    }
                    // An empty result from normalization falls back to the cell's own value, so
                    // the grid cell is never blanked by this step.
                    if (ret == "")
                    {
                        ret = e.Cell.Value;
                    }
                    this.presetPartnerGrid.SetCellValue(e.Cell.ColumnName, e.Cell.RowIndex, ret);
                }
                string presetText = null;

                // For items that take part in the no-input check, the text must match the column's
                // drop-down content. A mismatch always marks the cell as an error, but the message
                // box appears only when showMsg is set.
                if (pd.tableManager.IsCheckNoInputError(item)
                    && !presetPartnerGrid.CheckDropDownCellText(ret, e.Cell.ColumnName, out presetText, PresetControl.IsCheckZeroInTable(item.itemBase.id, cl, pd.tableManager)))
                {
                    if (showMsg)
                    {
                        MessageBox.Show(MessageRes.CheckItemDataFormatError, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }

                    isError = true;
                }
                else
                {
                    // A non-empty presetText from the drop-down check replaces the cell value in
                    // both the grid and the event cell. The current row data is then refreshed to
                    // match.
                    if (!string.IsNullOrEmpty(presetText))
                    {
                        presetPartnerGrid.SetCellValue(e.Cell.ColumnName, e.Cell.RowIndex, presetText);
                        e.Cell.Value = presetText;
                        RefreshCurrentRowData();
                    }

                    // A CheckData failure is recorded as an error only while CellDropDownOpen is
                    // still true. CellBeginEdit raises that flag for columns that are not
                    // drop-down lists.
                    if (!item.CheckData(ret, out error, DataCenter.GetET()))
                    {
                        if (presetPartnerGrid.CellDropDownOpen)
                        {
                            if (showMsg)
                            {
                                MessageBox.Show(error, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }

                            isError = true;
                        }
                    }
                    else
                    {
                        // The print-size check needs the whole row, keyed by item id. PresetNo is
                        // read from column headerColumnCount, and the input-order items from the
                        // columns after it, in input order.
                        DataRow Row = preset.data.Rows[e.Cell.RowIndex];
                        List<LayoutInputStruct> InputOrder = cl.GetInputOrder();
                        Dictionary<string, string> AllData = new Dictionary<string, string>();
                        AllData["PresetNo"] = Row[headerColumnCount].ToString();
                        for (int j = 0; j < InputOrder.Count; j++)
                        {
                            AllData[InputOrder[j].id] = Row[1 + headerColumnCount + j].ToString();
                        }
                        // An item that does not fit its print area produces a warning and marks an
                        // error, again only while CellDropDownOpen is true.
                        if (!cl.CheckItemPrintSize(item, AllData, DataCenter.GetET()))
                        {
                            if (presetPartnerGrid.CellDropDownOpen)
                            {
                                if (showMsg)
                                {
                                    string msg = string.Format(MessageRes.ItemPrintSizeBeyongTextBox, item.itemBase.caption);
                                    MessageBox.Show(this, msg, PartnerRes.MessageBoxWarn, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                                isError = true;
                            }
                        }
                    }
                }
            }
            else
            {
                // The preset-number map is rebuilt from every row first, so the duplicate test in
                // CheckPresetNo sees the value just typed.
                if (e.Cell.ColumnName == "PresetNo")
                {
                    SetPresetNoList();
                    string errorMessage;
                    int currentValue;

                    // An empty preset number is accepted and leaves isError false.
                    if (e.Cell.Value != "")
                    {
                        if (int.TryParse(e.Cell.Value, out currentValue))
                        {
                            if (!CheckPresetNo(currentValue, out errorMessage))
                            {
                                if (presetPartnerGrid.CellDropDownOpen)
                                {
                                    if (showMsg)
                                    {
                                        MessageBox.Show(this, errorMessage, PartnerRes.MessageBoxWarn, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    }
                                    isError = true;
                                }
                            }
                        }
                        else
                        {
                            if (presetPartnerGrid.CellDropDownOpen)
                            {
                                if (showMsg)
                                {
                                    // A non-numeric entry reports a range from 1 to 10 to the
                                    // power (preset number length - 1). With a length of 4, for
                                    // example, the message shows 1 and 1000.
                                    string msg = string.Format(MessageRes.CheckPresetNo, 1, (int)Math.Pow(10, pd.GetCurrentPresetNoLength() - 1));
                                    MessageBox.Show(this, msg, PartnerRes.MessageBoxWarn, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                }

                                isError = true;
                            }
                        }
                    }
                }
                else if (e.Cell.ColumnName == PagesColumnName)
                {
                    // isPageError becomes true when the value is an integer from 1 to maxPages, or
                    // when the cell is empty. The range message appears when it stays false.
                    int n;
                    bool isPageError = false;
                    if (e.Cell.Value != "")
                    {
                        if (int.TryParse(e.Cell.Value, out n))
                        {
                            if (1 <= n && n <= maxPages)
                            {
                                isPageError = true;
                            }
                        }
                    }
                    else
                    {
                        isPageError = true;
                    }

                    if (!isPageError)
                    {
                        string message = string.Format("発行枚数の有効範囲：{0}～{1}。", 1, maxPages);
                        // The page message is shown whatever showMsg and CellDropDownOpen are.
                        MessageBox.Show(this, message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        isError = true;
                    }
                }
            }
            // The error flag, the undo step and the button refresh happen only when the value
            // differs from the one stored at edit start. An edit that leaves the text unchanged
            // records nothing.
            if (this.oldCellValue != e.Cell.Value)
            {
                this.oldCellValue = e.Cell.Value;
                // The error is stored against the row flag, not the row index, through
                // preset.SetCellError.
                this.preset.SetCellError(preset.GetRowFlagFromRowIndex(e.Cell.RowIndex), e.Cell.ColumnName, isError);
                this.undo.ModifyPreset();
                this.ResetUndoRedoButton();
            }
            // Clearing the flag here means a later validation only reports errors if another
            // CellBeginEdit raises it again.
            presetPartnerGrid.CellDropDownOpen = false;
        }
        /// <summary>
        /// The number must lie from 1 to 10 to the power of the preset number length, minus 1. It
        /// must also not be held by more than one row in presetNoDic, which SetPresetNoList has to
        /// fill first.
        /// </summary>
        private bool CheckPresetNo(long data, out string ret)
        {
            ret = "";
            double presetNoLength = DataCenter.GetData().GetCurrentPartnerData().GetCurrentPresetNoLength();
            // With a preset number length of 3, the upper bound is 999, so 0 and 1000 both fail.
            presetNoLength = Math.Pow(10, presetNoLength) - 1;
            if (data < 1 || data > presetNoLength)
            {
                ret = string.Format(MessageRes.CheckPresetNo, 1, presetNoLength);
                return false;
            }

            // The edited row is already in the map, so a count above 1 means at least one other
            // row flag uses the same number.
            if (presetNoDic.ContainsKey(data) && presetNoDic[data].Count > 1)
            {
                ret = MessageRes.CheckPresetAlreadExist;
                return false;
            }
            return true;
        }
        private void SetPresetNoList()
        {
            // The map is rebuilt from scratch. Each preset number holds the set of row flags that
            // use it, and rows with an empty or non-numeric PresetNo are left out.
            presetNoDic.Clear();
            foreach (DataRow dr in preset.data.Rows)
            {
                string key = dr["PresetNo"].ToString();
                if(key=="")
                {
                    continue;
                }
                long val;
                if (!long.TryParse(key, out val))
                {
                    continue;
                }
                if (!presetNoDic.ContainsKey(val))
                {
                    presetNoDic[val] = new Dictionary<long, bool>();
                }
                // The inner dictionary is keyed by row flag, so a row is counted once even if it
                // is seen again.
                presetNoDic[val][(long)dr["Preset_Row_Flag"]] = true;
            }
        }
        private string GetColumnKey(string columnName)
        {
            // Resolves the column key against the layout currently shown in the dialog.
            return this.GetColumnKey(this.curLyt, columnName);
        }

        /// <summary>
        /// Gridのセルの編集を開始したときの処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void presetPartnerGrid_CellBeginEdit(object sender, CellEditEventArgs e)
        {
            // Prepares the state that CellEndEdit relies on: the drop-down flag, the value at edit
            // start and the length hint in the status bar.
            PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
            bool ipWidth = false;
            if (!presetPartnerGrid.IsColumnDropDownList(e.Cell.ColumnName))
            {
                // Drop-down list columns leave CellDropDownOpen as it was. All other columns raise
                // it, which enables error reporting in CellEndEdit.
                presetPartnerGrid.CellDropDownOpen = true;
            }
            Layout lyt = this.curLyt;
            ChildLayout cl = lyt.GetCurrentChildLayout();
            // This value is compared in CellEndEdit to decide whether an error flag and undo step
            // are recorded.
            oldCellValue = e.Cell.Value;
            toolStripStatusLabel1.Visible = true;
            string columnName = e.Cell.ColumnName;
            if (columnName == "PresetNo")
            {
                // For the preset number, the hint compares the character count with the configured
                // preset number length.
                int length = pd.GetCurrentPresetNoLength();
                SetInputLengthStatusBarLabel(e.Cell.Value.ToString().Length, length, false);
            }
            else
            {
                LayoutItemBase item = cl.items[this.GetColumnKey(columnName)];
                if (item != null)
                {
                    // For layout items, the length comes from et.GetLength and is compared with
                    // the item's dataLen. Text items also show a second figure.
                    int length = et.GetLength(e.Cell.Value.ToString());
                    if (!presetPartnerGrid.IsColumnDropDown(e.Cell.ColumnName))
                    {
                        int maxLength = item.itemBase.dataLen;
                        SetInputLengthStatusBarLabel(length, maxLength, item is TextItem);
                    }
                    else
                    {
                        // Drop-down columns show only blanks instead of a length hint.
                        toolStripStatusLabel1.Text = "  ";
                    }
                    if ((item as TextItem)?.IsFA4TextFontControl() == true && item.IsDataSource(DataSource.Table) == false)
                    {
                        ipWidth = true;
                    }
                }
            }
        }

        private void SetInputLengthStatusBarLabel(int length, int maxLength, bool textItem)
        {
            string ss = "";
            // Input over the limit shows the error text in red. Otherwise the remaining amount is
            // shown in black.
            if (length > maxLength)
            {
                ss = PartnerRes.StatusInputLengthError;
            }
            else
            {
                // With maxLength 20 and length 6, restOfLength is 14. A text item then shows 14
                // and 14 / 2 = 7.
                int restOfLength = maxLength - length;
                if (textItem)
                {
                    // 残りの入力文字数の表示：　TextItemの場合はバイト数と文字数
                    ss = string.Format(PartnerRes.StatusInputTextLength, restOfLength, restOfLength / 2);
                }
                else
                {
                    // 残りの入力文字数の表示：　Text以外のItemの場合はバイト数だけ
                    ss = string.Format(PartnerRes.StatusInputLength, restOfLength);
                }
            }

            toolStripStatusLabel1.Text = ss;
            if (length > maxLength)
            {
                toolStripStatusLabel1.ForeColor = Color.Red;
            }
            else
            {
                toolStripStatusLabel1.ForeColor = Color.Black;
            }

        }
        /// <summary>
        /// 1行の出力ルールを取得する
        /// </summary>
        /// <param name="p">行index</param>
        /// <returns>発行ルール</returns>
        ChildLayout GetRowLayout(int p)
        {
            // Returns null for an index outside the table, a row whose LayoutId matches no layout
            // header id, or any exception while the child layout is built.
            if (p < 0 || p >= preset.data.Rows.Count)
                return null;
            try
            {
                // The ids are compared as strings, so the row's LayoutId must match the header
                // id's ToString form exactly.
                string lytId = preset.data.Rows[p][LayoutId].ToString();
                foreach (Layout lyt in layouts)
                {
                    if (lyt.header.id.ToString() == lytId)
                    {
                        Dictionary<string, string> layoutPresetRow = GetLayoutPresetRow(lyt, p);
                        // The child layout is chosen from the row's own values, which
                        // GetLayoutPresetRow collects for that layout.
                        return lyt.GetChildLayoutFromData(layoutPresetRow);
                    }
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// 指定した列名の複数のセルを取得する
        /// </summary>
        /// <param name="columnName">列名</param>
        /// <returns>選択中のセルリスト</returns>
        List<PartnerGridCell> GetCells(string columnName)
        {
            // Builds one cell per table row for the named column, with its value as a string. A
            // column name not in the table gives an empty list.
            List<PartnerGridCell> ret = new List<PartnerGridCell>();
            for (int index = 0; index < preset.data.Rows.Count; index++)
            {
                var row = preset.data.Rows[index];
                foreach (DataColumn col in this.preset.data.Columns)
                {
                    if (col.ColumnName == columnName)
                    {
                        var temp = new PartnerGridCell();
                        temp.RowIndex = index;
                        temp.ColumnName = col.ColumnName;
                        temp.Value = row[col].ToString();
                        ret.Add(temp);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// 編集メニューの「複写(ｶｯﾌﾟ)」が呼ばれた時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void copyPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The copy, cut, delete and paste commands are carried out entirely by the grid
            // control.
            this.presetPartnerGrid.CopyData();
        }

        /// <summary>
        /// 編集メニューの「切取(ｶｯﾄ)」が呼ばれた時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cutPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.presetPartnerGrid.CutData();
        }

        /// <summary>
        /// 編集メニューの「削除」が呼ばれた時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void deletePToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.presetPartnerGrid.DeleteData();
        }

        /// <summary>
        /// 編集メニューの「貼込(ﾍﾟｰｽﾄ)」が呼ばれた時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pastePToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.presetPartnerGrid.PasteData();
        }
        /// <summary>
        /// 差込行メニューの「指定行の前」が呼ばれた時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void insertRowPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The row menu items only forward to InsertRow and DeleteRow, which work on the grid's
            // selected rows.
            this.InsertRow();
        }

        /// <summary>
        /// 差込行メニューの「指定行」が呼ばれた時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void deleteRowPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.DeleteRow();
        }
        /// <summary>
        ///  差込行メニューの「表ヘッダー最前行へ」が呼ばれた時の処理
        /// </summary>
        public void AddRowsInHead()
        {
            // Inserts the number of rows chosen in the dialog at index 0, using the first row's
            // layout. If the table is empty, the first configured layout is used instead.
            AllPresetDataTable curPrst = this.preset;
            // GetRowLayout can return null, and .owner is read from its result directly.
            Layout lyt = curPrst.data.Rows.Count > 0 ? this.GetRowLayout(0).owner : this.layouts[0];
            using AddPresetRowForm form = new AddPresetRowForm();
            form.Position = AddPresetRowPosition.Head;
            DialogResult ret = form.ShowDialog();
            if (ret == DialogResult.OK)
            {
                DataTable tt;
                this.Cursor = Cursors.WaitCursor;
                int insertNum = form.InsertCount;

                // InsertRows returns the index of the row to focus after the rebuild. tt receives
                // a table that is disposed in the background further down.
                int ForcusRowIndex = curPrst.InsertRows(0, insertNum, out tt, lyt);
                // The undo snapshot runs on a worker task while the grid is rebuilt. It is waited
                // for only just before the cursor is reset.
                var Task = System.Threading.Tasks.Task.Run(() =>
                {
                    this.undo.ModifyPreset();
                    this.ResetUndoRedoButton();
                });
                int firstRow;
                int cellIndex;
                presetPartnerGrid.GetScrollPosition(out cellIndex, out firstRow);
                // Visibility of the focus row and the scroll position are read before the rebuild,
                // because SetPresetToGridEx replaces the grid contents.
                bool IsRowDisplay = presetPartnerGrid.RowIsDisplay(ForcusRowIndex);

                List<long> RowFlags;
                List<string> Columns;
                List<Tuple<long, string>> Cells;

                // The selection is saved by row flag rather than index, since the insertion shifts
                // row indexes.
                presetPartnerGrid.GetSelectRowColumnCells_RowFlag(out RowFlags, out Columns, out Cells);
                this.SetPresetToGridEx(true);
                if (IsRowDisplay)
                {
                    presetPartnerGrid.SetScrollPosition(cellIndex, firstRow);
                    presetPartnerGrid.SetSelectRowColumnCells_RowFlag(RowFlags, Columns, Cells, ForcusRowIndex);
                }
                else
                {
                    presetPartnerGrid.SetSelectRowColumnCells_RowFlag(RowFlags, Columns, Cells, ForcusRowIndex);
                }
                // Read-only cells are reapplied after each rebuild, because the per-row editable
                // column count depends on each row's layout.
                this.ResetCellReadonly();

                System.Threading.Tasks.Task.Run(() =>
                {
                    tt.Dispose();
                });
                presetPartnerGrid.RefreshData();
                this.presetPartnerGrid.SetRowHeaderDefaultFont();
                this.SetPresetGroupColor();
                this.InitAllCellEx();
                // The undo task must finish before the method returns and the wait cursor is
                // cleared.
                Task.Wait();
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        ///  差込行メニューの「表ヘッダー最終行へ」が呼ばれた時の処理
        /// </summary>
        public void AddRowsInTail()
        {
            AllPresetDataTable curPrst = this.preset;
            // Appends rows at the end using the last row's layout, or the last configured layout
            // when the table is empty.
            Layout lyt = curPrst.data.Rows.Count > 0 ? this.GetRowLayout(curPrst.data.Rows.Count - 1).owner : this.layouts[this.layouts.Count - 1];
            using AddPresetRowForm form = new AddPresetRowForm();
            form.Position = AddPresetRowPosition.Tail;
            if (form.ShowDialog() == DialogResult.OK)
            {
                DataTable tt;
                this.Cursor = Cursors.WaitCursor;
                int insertNum = form.InsertCount;
                // The old row count is the index of the first appended row, so it becomes the
                // focus row. With 10 rows, index 10 is focused.
                int ForcusRowIndex = curPrst.data.Rows.Count;
                curPrst.AddRows(insertNum, out tt, lyt, true);
                var Task = System.Threading.Tasks.Task.Run(() =>
                {
                    this.undo.ModifyPreset();
                    this.ResetUndoRedoButton();
                });
                int firstRow;
                int cellIndex;
                presetPartnerGrid.GetScrollPosition(out cellIndex, out firstRow);
                bool IsRowDisplay = presetPartnerGrid.RowIsDisplay(ForcusRowIndex);

                List<long> RowFlags;
                List<string> Columns;
                List<Tuple<long, string>> Cells;

                presetPartnerGrid.GetSelectRowColumnCells_RowFlag(out RowFlags, out Columns, out Cells);
                this.SetPresetToGridEx(true);
                if (IsRowDisplay)
                {
                    presetPartnerGrid.SetScrollPosition(cellIndex, firstRow);
                    presetPartnerGrid.SetSelectRowColumnCells_RowFlag(RowFlags, Columns, Cells, ForcusRowIndex);
                }
                else
                {
                    presetPartnerGrid.SetSelectRowColumnCells_RowFlag(RowFlags, Columns, Cells, ForcusRowIndex);
                }
                this.ResetCellReadonly();

                System.Threading.Tasks.Task.Run(() =>
                {
                    tt.Dispose();
                });
                presetPartnerGrid.RefreshData();
                this.presetPartnerGrid.SetRowHeaderDefaultFont();
                this.SetPresetGroupColor();
                this.InitAllCellEx();
                Task.Wait();
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// 追加行へ
        /// </summary>
        public void AddRows()
        {
            // Needs a selection and returns before showing the dialog when no row is selected.
            AllPresetDataTable curPrst = this.preset;
            List<PartnerGridCell> selCells = this.presetPartnerGrid.GetSelectedRowCells();
            if (selCells.Count <= 0)
                return;
            using AddPresetRowForm form = new AddPresetRowForm();
            form.Position = AddPresetRowPosition.Current;
            if (form.ShowDialog() == DialogResult.OK)
            {
                DataTable tt;
                this.Cursor = Cursors.WaitCursor;
                int insertNum = form.InsertCount;
                // The insert position is the lowest selected row index, and that row's layout is
                // used for the new rows.
                PartnerGridCell FirstSelectedCell = selCells[0];
                foreach (var cell in selCells)
                {
                    if (FirstSelectedCell.RowIndex > cell.RowIndex)
                    {
                        FirstSelectedCell = cell;
                    }
                }
                curPrst.InsertRows(FirstSelectedCell.RowIndex, insertNum, out tt, GetRowLayout(FirstSelectedCell.RowIndex).owner);
                var Task = System.Threading.Tasks.Task.Run(() =>
                {
                    this.undo.ModifyPreset();
                    this.ResetUndoRedoButton();
                });
                int firstRow;
                int cellIndex;
                // The focus row is taken from the grid's current cell after the insert and used
                // when the selection is restored.
                int rowID = presetPartnerGrid.GetCurrentCell().Row.Index;
                presetPartnerGrid.GetScrollPosition(out cellIndex, out firstRow);

                List<long> RowFlags;
                List<string> Columns;
                List<Tuple<long, string>> Cells;

                presetPartnerGrid.GetSelectRowColumnCells_RowFlag(out RowFlags, out Columns, out Cells);

                this.SetPresetToGridEx(true);
                // Unlike the head and tail commands, the scroll position is restored every time,
                // after the selection.
                presetPartnerGrid.SetSelectRowColumnCells_RowFlag(RowFlags, Columns, Cells, rowID);

                presetPartnerGrid.SetScrollPosition(cellIndex, firstRow);
                this.ResetCellReadonly();

                System.Threading.Tasks.Task.Run(() =>
                {
                    tt.Dispose();
                });
                presetPartnerGrid.RefreshData();
                this.presetPartnerGrid.SetRowHeaderDefaultFont();
                this.SetPresetGroupColor();
                this.InitAllCellEx();
                Task.Wait();
                this.Cursor = Cursors.Default;
            }
        }


        /// <summary>
        /// 差込行メニューの「指定行の前」が呼ばれた時の処理
        /// </summary>
        public void InsertRow()
        {
            DataTable tt;
            AllPresetDataTable curPrst = this.preset;
            this.Cursor = Cursors.WaitCursor;
            // Inserts one new row for each distinct selected row, using that row's layout.
            var selCells = this.presetPartnerGrid.GetSelectedRowCells();
            List<int> IndexList = new List<int>();
            int columnIndex = -1;
            string columnNmae = "";
            // The dictionary removes duplicate row indexes, since a selection can hold several
            // cells in the same row.
            Dictionary<int, int> dics = new Dictionary<int, int>();
            selCells.ForEach((pc) =>
            {
                dics[pc.RowIndex] = 1;
            });
            foreach (var d in dics)
            {
                IndexList.Add(d.Key);
            }
            if (IndexList.Count <= 0)
            {
                this.Cursor = Cursors.Default;
                return;
            }
            IndexList.Sort();

            bool arrange = true;
            // arrange stays true only when the sorted indexes form one unbroken run, such as 3, 4,
            // 5.
            for (int i = 0; i < IndexList.Count - 1; i++)
            {
                if (IndexList[i] + 1 != IndexList[i + 1])
                {
                    arrange = false;
                    break;
                }
            }
            tt = new DataTable();
            int firstRow;
            int cellIndex;
            if (arrange)
            {
                // A continuous run needs a single insert of IndexList.Count rows at its first
                // index. For rows 3, 4 and 5, three rows are inserted at 3.
                curPrst.InsertRows(IndexList[0], IndexList.Count, out tt, GetRowLayout(IndexList[0]).owner);
            }
            else
            {
                // Scattered rows are handled from the highest index down, so each insert leaves
                // the lower indexes unchanged. For rows 1 and 4, row 4 is done first, then row 1.
                for (int index = IndexList.Count - 1; index >= 0; index--)
                {
                    curPrst.InsertRows(IndexList[index], 1, out tt, GetRowLayout(IndexList[index]).owner);
                }
            }

            // The undo snapshot is started only after all inserts, so the whole command is one
            // undo step.
            var Task = System.Threading.Tasks.Task.Run(() =>
            {
                this.undo.ModifyPreset();
                this.ResetUndoRedoButton();
            });
            int rowID = presetPartnerGrid.GetCurrentCell().Row.Index;

            presetPartnerGrid.GetScrollPosition(out cellIndex, out firstRow);
            List<long> RowFlags;
            List<string> Columns;
            List<Tuple<long, string>> Cells;
            presetPartnerGrid.GetSelectRowColumnCells_RowFlag(out RowFlags, out Columns, out Cells);

            this.SetPresetToGridEx(true);

            presetPartnerGrid.SetSelectRowColumnCells_RowFlag(RowFlags, Columns, Cells, rowID);
            presetPartnerGrid.SetScrollPosition(cellIndex, firstRow);
            this.ResetCellReadonly();

            System.Threading.Tasks.Task.Run(() =>
            {
                tt.Dispose();
            });

            presetPartnerGrid.RefreshData();
            presetPartnerGrid.SetRowHeaderDefaultFont();
            // The preset-number map is rebuilt because the inserts changed the rows.
            this.SetPresetNoList();
            this.InitAllCellEx();
            this.SetPresetGroupColor();
            presetPartnerGrid.SetRowHeaderDefaultFont();
            Task.Wait();
            this.Cursor = Cursors.Default;
        }
        /// <summary>
        /// 差込行メニューの「指定行」が呼ばれた時の処理
        /// </summary>
        public void DeleteRow()
        {
            DataTable tt;
            DataTable tmp;
            AllPresetDataTable curPrst = this.preset;
            // Removes every distinct selected row and then moves the current cell to the row now
            // at the deleted block's position, or to the last row.
            List<PartnerGridCell> selCells = this.presetPartnerGrid.GetSelectedRowCells();
            this.Cursor = Cursors.WaitCursor;
            List<int> IndexList = new List<int>();
            int newIndex = -1;
            string newColumnName = "";
            Dictionary<int, int> dics = new Dictionary<int, int>();
            selCells.ForEach((pc) =>
            {
                dics[pc.RowIndex] = 1;
            });
            foreach (var d in dics)
            {
                IndexList.Add(d.Key);
            }
            if (IndexList.Count <= 0)
            {
                this.Cursor = Cursors.Default;
                return;
            }
            IndexList.Sort();

            newIndex = IndexList[0];
            newColumnName = selCells[0].ColumnName;
            // If the last selected row is not the table's last row, the focus index is last
            // selected minus the count plus 1. Deleting rows 2 and 3 of 10 gives 2, the row that
            // followed them. Otherwise newIndex is -1 and the last remaining row is focused.
            if (IndexList[IndexList.Count - 1] < curPrst.data.Rows.Count - 1)
            {
                newIndex = IndexList[IndexList.Count - 1] - IndexList.Count + 1;
            }
            else
            {
                newIndex = -1;
            }
            // The rows are removed from a copy that replaces preset.data. The previous table
            // object is disposed in the background once the grid is rebuilt.
            tmp = this.preset.data;
            this.preset.data = tmp.Copy();
            tt = new DataTable();
            DataTable tmp2 = new DataTable();
            // Rows are removed from the highest index down, so the remaining indexes in IndexList
            // still point to the intended rows.
            for (int i = IndexList.Count - 1; i >= 0; i--)
            {
                this.preset.RemoveRows(IndexList[i], IndexList[i], out tt, false);
            }

            // If every row was deleted, one row with the first configured layout is added, so the
            // table is never left empty.
            if (this.preset.data.Rows.Count <= 0)
            {
                this.preset.AddRows(1, out tmp2, this.layouts[0], true);
            }

            // The preset-number map is rebuilt and checked again, since removing a row can clear a
            // duplicate.
            this.SetPresetNoList();
            this.CheckPresetNoList();

            var task = System.Threading.Tasks.Task.Run(() =>
            {
                this.undo.ModifyPreset();
                this.ResetUndoRedoButton();
            });
            int cellIndex, firstRow;
            // The two scroll values are read and written back in the same order, so the position
            // is kept across the rebuild.
            this.presetPartnerGrid.GetScrollPosition(out firstRow, out cellIndex);
            SetPresetToGridEx(true);
            presetPartnerGrid.SetScrollPosition(firstRow, cellIndex);
            this.ResetCellReadonly();

            System.Threading.Tasks.Task.Run(() =>
            {
                tt.Dispose();
                tmp.Dispose();
            });

            // The current cell is set in the column of the first selected cell.
            if (newIndex >= 0)
            {
                presetPartnerGrid.SetCurrentCell(newIndex, newColumnName);
            }
            else if (this.preset.data.Rows.Count > 0)
            {
                presetPartnerGrid.SetCurrentCell(this.preset.data.Rows.Count - 1, newColumnName);
            }

            presetPartnerGrid.RefreshData();
            ShowPresetNoCell(false);
            this.InitAllCellEx();
            this.SetPresetGroupColor();
            presetPartnerGrid.SetRowHeaderDefaultFont();
            task.Wait();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// 差込行メニューの「表ヘッダー最前行へ」が呼ばれた時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void insertInTableHeadPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddRowsInHead();
        }

        /// <summary>
        ///  差込行メニューの「表ヘッダー最終行へ」が呼ばれた時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void insertInTableTailPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddRowsInTail();
        }

        /// <summary>
        /// 差込行メニューの「指定行の後ろ」が呼ばれた時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void insertInCurrencyPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddRows();
        }

        /// <summary>
        /// セルの入力規制を設定する
        /// </summary>
        private void ResetCellReadonly()
        {
            // Makes the cells of each row beyond its layout's input items read-only. The editable
            // width differs per row because rows can use different layouts.
            List<int> layoutPresetList = new List<int>();

            Dictionary<int, int> layoutPresetNoDic = new Dictionary<int, int>();
            foreach (Layout lyt in this.layouts)
            {
                // Only layouts for which IsNoneLayout or IsPrintLayout is true are counted, and
                // the first entry for a header id is kept.
                if (!lyt.IsNoneLayout() && !lyt.IsPrintLayout())
                {
                    continue;
                }
                var cl = lyt.GetCurrentChildLayout();
                    var inputOrder = cl.GetInputOrder();
                    if (!layoutPresetNoDic.ContainsKey(lyt.header.id))
                    {
                        layoutPresetNoDic[lyt.header.id] = inputOrder.Count;
                    }
            }

            // Each row whose LayoutId parses to a known id adds that layout's input item count to
            // layoutPresetList, in row order.
            for (int i = 0; i < preset.data.Rows.Count; i++)
            {
                DataRow dr = preset.data.Rows[i];
                if (null != dr[LayoutId])
                {
                    string str = dr[LayoutId].ToString();
                    int id;
                    if (int.TryParse(str, out id))
                    {
                        if (layoutPresetNoDic.ContainsKey(id))
                        {
                            layoutPresetList.Add(layoutPresetNoDic[id]);
                        }
                    }
                }
            }

            bool readOnly = DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditPreset() == false;

            // Column 0 is never touched. Columns up to headerColumnCount plus the row's item count
            // stay editable.
            for (int i = 0; i < preset.data.Rows.Count; i++)
            {
                for (int j = 1; j < preset.data.Columns.Count; j++)
                {
                    // With headerColumnCount 2 and a layout of 5 input items, columns 1 to 7 are
                    // skipped and column 8 onward is set read-only.
                    if (j < 1 + headerColumnCount + layoutPresetList[i])
                        continue;
                    presetPartnerGrid.SetCellReadOnly(i, j);
                }
            }
        }
        
        private void enterRightToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // isEnterRight is set to the state the menu item will have after it is toggled below.
            // The setting is written before the check mark changes.
            if (this.enterRightToolStripMenuItem.Checked)
            {
                MainSetting.isEnterRight = false;
            }
            else
            {
                MainSetting.isEnterRight = true;
            }
            MainSetting.Write();
            this.enterRightToolStripMenuItem.Checked = !this.enterRightToolStripMenuItem.Checked;
        }

        private void enterDownToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // This item works the other way round: when it becomes checked, isEnterRight becomes
            // false.
            if (!this.enterDownToolStripMenuItem.Checked)
            {
                MainSetting.isEnterRight = false;
            }
            else
            {
                MainSetting.isEnterRight = true;
            }
            MainSetting.Write();
            this.enterDownToolStripMenuItem.Checked = !this.enterDownToolStripMenuItem.Checked;
        }

        private void ascTextToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Sorts by text and only when exactly one column is selected. Any other selection does
            // nothing.
            var cells = this.presetPartnerGrid.GetSelectedColumnKeys();
            if (cells.Count != 1)
                return;
            PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
            string columnName = cells[0];
            bool bak = MainSetting.isPresetSortNumber;

            Preset tmp = new Preset();
            tmp.owner = pd.presetManager;

            // Pending changes are accepted before the table is copied, so the sorted copy starts
            // from the current values.
            this.preset.data.AcceptChanges();

            tmp.data = this.preset.data.Copy();
            // The global isPresetSortNumber setting chooses text comparison in Preset.Sort. Its
            // earlier value is kept in bak and restored at the end.
            MainSetting.isPresetSortNumber = false;
            tmp.Sort(columnName, true,false);
            // The sorted copy replaces preset.data, and the old table is disposed on a background
            // task.
            DataTable tmpD = this.preset.data;
            this.preset.data = tmp.data;
            System.Threading.Tasks.Task.Run(() =>
            {
                tmpD.Dispose();
            });

            var Task = System.Threading.Tasks.Task.Run(() =>
            {
                this.undo.ModifyPreset();
                this.ResetUndoRedoButton();
            });
            // The undo snapshot is waited for before the grid is rebuilt from the table, so the
            // two never use the table at once.
            Task.Wait();

            this.SetPresetToGridEx(true);
            this.InitAllCellEx();
            // The setting is restored only after the grid has been rebuilt and reinitialized.
            MainSetting.isPresetSortNumber = bak;
        }

        private void ascNumberToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Works like the text sort, except that isPresetSortNumber is set to true for the
            // sort.
            var cells = this.presetPartnerGrid.GetSelectedColumnKeys();
            if (cells.Count != 1)
                return;
            PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
            string columnName = cells[0];
            bool bak = MainSetting.isPresetSortNumber;

            Preset tmp = new Preset();
            tmp.owner = pd.presetManager;

            this.preset.data.AcceptChanges();

            tmp.data = this.preset.data.Copy();
            MainSetting.isPresetSortNumber = true;
            tmp.Sort(columnName, true,false);
            DataTable tmpD = this.preset.data;
            this.preset.data = tmp.data;
            System.Threading.Tasks.Task.Run(() =>
            {
                tmpD.Dispose();
            });
            var Task = System.Threading.Tasks.Task.Run(() =>
            {
                this.undo.ModifyPreset();
                this.ResetUndoRedoButton();
            });
            // The undo snapshot is waited for before the grid is rebuilt from the table, so the
            // two never use the table at once.
            Task.Wait();

            this.SetPresetToGridEx(true);
            this.InitAllCellEx();
            MainSetting.isPresetSortNumber = bak;
        }
    }
}

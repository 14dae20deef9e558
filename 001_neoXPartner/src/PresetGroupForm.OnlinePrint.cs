/*
 * Checks the preset grid's page and call-number cells, turns chosen grid rows into ordered print
 * jobs, runs the online print dialog, applies appearance settings and searches the grid for text.
 * A print starts from a button handler that calls OnlinePrint. GetPrintRowIndexs then picks and
 * filters row indexes and CheckOnlineDataByPreset checks their page counts. SortOnlinePrintData
 * builds and orders OnlineRow objects, CheckTaxItem checks tax-rate values, and the rows go to
 * OnlinePrintingForm, whose onlinePrintRow event moves the grid to each reported row. Search
 * enters at SearchFromLayout, and both walkers share the find form's Searched flag and stored stop
 * cell through EndSearch and ShowEndSearchMsg. Row indexes of preset.data are passed straight to
 * presetPartnerGrid throughout.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using System.Collections.Generic;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win;

using Newtonsoft.Json;
using System.Data.Common;
using System.Data;
using System.Linq;


#endregion

namespace neoXPartner
{
    #region プリセット印刷

    public partial class PresetGroupForm : CommonDialog, IUIAppColorSet, IFindAndReplaceForm
    {
        #region 印刷前のデータチェック

        /// <summary>
        /// Validates each row's pages and call-number cells for an online preset. It returns false
        /// only when the user answers No, after selecting the first tree node and focusing the
        /// offending cell. A Yes stops the row scan at that row but the method still returns true,
        /// so later rows are not examined.
        /// </summary>
        bool CheckPresetNoAndPages()
        {
            // Non-online presets skip every check and count as valid.
            if (! isOnlinePreset) return true;

            PartnerData pData = DataCenter.GetData().GetCurrentPartnerData();

            // Call numbers read so far, kept for the duplicate check after the loop; empty
            // call-number cells are not added.
            List<int> presetNoList = new List<int>();
            for (int i = 0; i < preset.data.Rows.Count; i++)
            {
                DataRow row = preset.data.Rows[i];

                bool isCheckPages = false;
                string pageText = row[PresetGroupForm.PagesColumnName].ToString();
                // An empty pages cell is allowed; otherwise it must parse as an int in
                // 1..maxPages, e.g. if maxPages were 100 then "0", "101" and "abc" all fail while
                // "100" passes.
                if (pageText == "")
                {
                    isCheckPages = true;
                }
                else
                {
                    int pages;
                    if (int.TryParse(pageText, out pages))
                    {
                        if (pages > 0 && pages <= maxPages)
                        {
                            isCheckPages = true;
                        }
                    }
                }
                if (!isCheckPages)
                {
                    DialogResult result = MessageBox.Show("発行枚数設定に問題があります。関連する印字内容は保存しません。継続しますか？", PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    // No: go back to the first group node and put the cursor on this row's pages
                    // cell so it can be corrected.
                    if (result == DialogResult.No)
                    {
                        presetGroup.SelectedNodes.Clear();
                        presetGroup.Nodes[0].Selected = true;

                        presetPartnerGrid.SetCurrentCell(i, PagesColumnName);
                        return false;
                    }
                    // Yes: leave the loop; rows after this one are neither checked nor added to
                    // presetNoList.
                    break;
                }

                bool isPresetNo = true;
                int pNo = 0;
                // A null cell reads as empty, and an empty call number is accepted and not
                // collected.
                string pNoText = (row["PresetNo"] == null) ? "" : row["PresetNo"].ToString();
                if (pNoText != "" )
                {
                    if (int.TryParse(pNoText, out pNo))
                    {
                        
                        ChildLayout curChildLayout = GetRowLayout(i);
                        int PresetNoLength = pData.GetCurrentPresetNoLength();
                        // Valid range is 0 to 10^length − 1: with a call-number length of 3,
                        // 0..999 pass and 1000 fails. Math.Pow returns a double, so the comparison
                        // runs in floating point.
                        if (pNo < 0 || pNo > Math.Pow(10, PresetNoLength) - 1)
                        {
                            isPresetNo = false;
                        }
                        
                    }
                    else
                    {
                        isPresetNo = false;
                    }
                }
                // A call number that is out of range or not an integer reaches this prompt.
                if (!isPresetNo)
                {
                    DialogResult result = MessageBox.Show("存在しない呼出番号が指定されています。存在しない番号の印字内容は保存しません。継続しますか？", PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (result == DialogResult.No)
                    {
                        presetGroup.SelectedNodes.Clear();
                        presetGroup.Nodes[0].Selected = true;

                        presetPartnerGrid.SetCurrentCell(i, "PresetNo");
                        return false;
                    }
                    // Yes: clearing the list leaves the duplicate check below nothing to compare,
                    // so the method returns true.
                    presetNoList.Clear();
                    break;
                }
                if (pNoText != "")
                {
                    presetNoList.Add(pNo);
                }
            }

            // Pairwise scan for the first repeated call number, e.g. [3, 5, 3] matches at i=0,
            // j=2. It reuses the same prompt as an invalid number; Yes returns true at once
            // without checking further pairs.
            for (int i = 0; i < presetNoList.Count; i++)
            {
                for (int j = i + 1; j < presetNoList.Count; j++)
                {
                    if (presetNoList[i] == presetNoList[j])
                    {
                        DialogResult result = MessageBox.Show("存在しない呼出番号が指定されています。存在しない番号の印字内容は保存しません。継続しますか？", PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (result == DialogResult.No)
                        {
                            presetGroup.SelectedNodes.Clear();
                            presetGroup.Nodes[0].Selected = true;

                            presetPartnerGrid.SetCurrentCell(i, "PresetNo");
                            return false;
                        }
                        return true;
                    }
                }

            }

            return true;
        }

        #endregion
        #region 全プリセットの印刷

        /// <summary>
        /// 選択した行のみ印刷
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void printSelectButton_Click(object sender, EventArgs e)
        {
            // Prints only rows holding a selected cell; GetPrintRowIndexs gathers, de-duplicates
            // and filters them.
            OnlinePrint(OnlinePrintTypeEnum.Selected);
        }

        private void pbu7Button_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// オンライン印刷設定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void onlinePrintSettingButton_Click(object sender, EventArgs e)
        {
            using OnlinePrintSettingForm frm = new OnlinePrintSettingForm();
            // The using declaration disposes the dialog when the method returns; an OK result
            // triggers no further action here.
            if (frm.ShowDialog() == DialogResult.OK)
            {

            }
        }
        /// <summary>
        /// 印刷を打ち出すメソッド
        /// </summary>
        /// <param name="printType"></param>
        private void OnlinePrint(OnlinePrintTypeEnum printType)
        {
            // Commits any cell still being edited so preset.data holds the typed values before
            // rows are read.
            presetPartnerGrid.EndEdit();
            Cursor = Cursors.WaitCursor;
            // An empty list comes back when the page-count check fails or no row qualifies;
            // CheckTaxItem then passes trivially and the count test below exits.
            List<OnlineRow> rows = MakeOnlinePrintRows(printType);
            // The wait cursor is reset on both the failure path and the normal path, so any later
            // prompt appears with the default cursor.
            if (CheckTaxItem(rows) == false)
            {
                Cursor = Cursors.Default;
                return;
            }
            Cursor = Cursors.Default;
            //印刷するデータがなかった場合に印刷完了になってしまうので、リターンする。
            if (!(rows.Count > 0)) return;
            // A false result from AffirmPrint cancels before the print dialog is created.
            if (AffirmPrint() == false) return;
            using OnlinePrintingForm frm = new OnlinePrintingForm();
            frm.rows = rows;
            // While the modal printing form runs, each onlinePrintRow it raises highlights that
            // row in this grid; the using declaration disposes the form after ShowDialog returns.
            frm.onlinePrintRow += Frm_onlinePrintRow;
            frm.ShowDialog();
        }

        /// <summary>
        /// Checks each row's tax-rate item and stops at the first invalid one, selecting its grid
        /// row and returning false. Rows are skipped when the child layout has no tax-rate item,
        /// when the item takes its value from a fixed source, or when the row data has no value for
        /// its id.
        /// </summary>
        private bool CheckTaxItem(List<OnlineRow> rows)
        {
            foreach (OnlineRow row in rows)
            {
                ChildLayout lyt = row.lyt;
                SpecialItem taxItem = lyt.GetTaxRateItem();
                if (taxItem == null)
                {
                    continue;
                }
                if (taxItem.IsDataSource(DataSource.Fix))
                {
                    continue;
                }
                if (!row.data.ContainsKey(taxItem.item.id))
                {
                    continue;
                }
                string text = row.data[taxItem.item.id];
                string errorMessage = "";
                // errorMessage can be filled either by CheckData or by the empty-value rule below;
                // only a non-empty message counts as failure, so a value CheckData accepts still
                // fails when it is empty.
                if (taxItem.CheckData(text, out errorMessage, DataCenter.GetET()))
                {
                    if (text == "")
                    {
                        errorMessage = "税率項目は入力必須です！";
                    }
                }
                if (errorMessage != "")
                {
                    // Only the failing row is left selected, using the grid index carried in
                    // OnlineRow.rowIndex.
                    MessageBox.Show(errorMessage, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    presetPartnerGrid.ClearSelected();
                    presetPartnerGrid.SelectRow(row.rowIndex);

                    return false;
                }
            }

            return true;
        }
        private void Frm_onlinePrintRow(object sender, OnlinePrintEvent e)
        {
            // Indexes outside preset.data are ignored; otherwise the row's first table column
            // becomes current and the row's state is set to true.
            if (e.RowIndex < 0 || e.RowIndex >= preset.data.Rows.Count) return;
            presetPartnerGrid.SetCurrentCell(e.RowIndex, preset.data.Columns[0].ColumnName);
            presetPartnerGrid.SetRowState(e.RowIndex, true);
            // DoEvents lets this form process pending messages such as repaints while the print
            // dialog holds the UI thread.
            Application.DoEvents(); 
            Application.DoEvents();
        }
        /// <summary>
        /// 印刷を打ち出せるデータを作成して返す。
        /// </summary>
        /// <param name="printType"></param>
        /// <returns></returns>
        private List<OnlineRow> MakeOnlinePrintRows(OnlinePrintTypeEnum printType)
        {
            // Order matters: indexes are chosen and filtered first, page counts are checked on
            // those indexes only, and only then are OnlineRow objects built. A failed check
            // returns the empty list, never null.
            List<OnlineRow> rows = new List<OnlineRow>();
            List<int> rowIndexs = GetPrintRowIndexs(printType);
            if (!CheckOnlineDataByPreset(rowIndexs)) return rows;
            List<OnlineRow> sortedRows = SortOnlinePrintData(rowIndexs);
            rows.AddRange(sortedRows);

            // Forces a full collection, waits for finalizers, then collects again so objects
            // released by those finalizers are reclaimed too; the returned list is unaffected.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            return rows;
        }
        /// <summary>
        /// レイアウト、子レイアウト単位でまとめた後、ラベル単位でまとめる
        /// </summary>
        /// <param name="rows"></param>
        /// <returns></returns>
        private List<OnlineRow> SortOnlinePrintData(List<int> rows)
        {
            // Builds one OnlineRow per in-range index, then orders them in three passes that each
            // keep first-appearance order: group by layout id, split each layout group by
            // child-layout cid, then regroup the whole list by label gid. The label pass decides
            // the final order; the first two only fix order inside each label. Example with
            // (layout, cid, label): A(1,1,x), B(2,1,y), C(1,2,x), D(1,1,y) becomes A,D,C,B after
            // two passes and A,C,D,B after the label pass.
            List<OnlineRow> onlineRows = new List<OnlineRow>();
            foreach (int rowIndex in rows)
            {
                // Out-of-range indexes are dropped without a message.
                if (rowIndex < 0 || rowIndex >= preset.data.Rows.Count)
                {
                    continue;
                }
                    
                DataRow row = preset.data.Rows[rowIndex];
                OnlineRow onlineRow = new OnlineRow();
                // The cell is compared as text with each layout's header id, so a value such as
                // "007" does not match id 7.
                string lytId = (row[LayoutId] == null) ? "" : row[LayoutId].ToString();

                // If no layout id matches the row's LayoutId, the OnlineRow is not added, so
                // later steps never meet a null lyt for that row.
                foreach (Layout lyt in layouts)
                {
                    if (lyt.header.id.ToString() == lytId)
                    {
                        // Values for this layout are read from the row and the child layout is
                        // chosen from those values, so rows of one layout can fall into different
                        // child layouts.
                        Dictionary<string, string> data = GetLayoutPresetRow(lyt, rowIndex);
                        ChildLayout cLyt = lyt.GetChildLayoutFromData(data);
                        onlineRow.lyt = cLyt;
                        onlineRow.data = data;
                        onlineRow.lytId = lyt.header.id;
                        onlineRow.lytCid = cLyt.cid;
                        onlineRow.labelGid = cLyt.GetLabel().label.gid;
                        onlineRow.rowIndex = rowIndex;
                        // The group id is read from the row's extension entry, keyed by the row
                        // flag for this index.
                        onlineRow.groupId = preset.rowExtsDic[preset.GetRowFlagFromRowIndex(rowIndex)].groupId;
                        string pageText = (row[PagesColumnName] == null) ? "" : row[PagesColumnName].ToString();
                        // Pages default to 1 and only a positive integer replaces it: "", "0" or
                        // "x" give 1, "3" gives 3. No upper bound is applied here; for online
                        // presets CheckOnlineDataByPreset has already enforced maxPages.
                        onlineRow.pages = 1;
                        int pages;
                        if (int.TryParse(pageText, out pages))
                        {
                            if (pages > 0)
                            {
                                onlineRow.pages = pages;
                            }
                        }
                        break;
                    }
                }
                if (onlineRow.lyt != null)
                {
                    onlineRows.Add(onlineRow);
                }
            }
            // Pass 1: lytIds[i] and lytIdList[i] are parallel, so a linear search of the keys
            // finds the bucket, and a new id appends a bucket at the end.
            List<int> lytIds = new List<int>();
            List<List<OnlineRow>> lytIdList = new List<List<OnlineRow>>();
            foreach (OnlineRow row in onlineRows)
            {
                bool isData = false;
                for (int i = 0; i < lytIds.Count; i++)
                {
                    if (lytIds[i] == row.lytId)
                    {
                        lytIdList[i].Add(row);
                        isData = true;
                        break;
                    }
                }
                if (!isData)
                {
                    lytIds.Add(row.lytId);
                    List<OnlineRow> datas = new List<OnlineRow>();
                    datas.Add(row);
                    lytIdList.Add(datas);
                }
            }

            // Pass 2: within each layout bucket, split by cid the same way and write the result
            // back into that bucket, so lytIdList keeps its layout order.
            foreach (List<OnlineRow> rowIdData in lytIdList)
            {
                List<int> lytCids = new List<int>();
                List<List<OnlineRow>> lytCidList = new List<List<OnlineRow>>();
                foreach (OnlineRow row in rowIdData)
                {
                    bool isData = false;
                    for (int i = 0; i < lytCids.Count; i++)
                    {
                        if (lytCids[i] == row.lytCid)
                        {
                            lytCidList[i].Add(row);
                            isData = true;
                            break;
                        }
                    }
                    if (!isData)
                    {
                        lytCids.Add(row.lytCid);
                        List<OnlineRow> datas = new List<OnlineRow>();
                        datas.Add(row);
                        lytCidList.Add(datas);
                    }
                }
                // Clearing and refilling rowIdData changes the list held inside lytIdList in
                // place.
                rowIdData.Clear();
                foreach (List<OnlineRow> items in lytCidList)
                {
                    rowIdData.AddRange(items);

                }

            }
            onlineRows.Clear();
            foreach (List<OnlineRow> items in lytIdList)
            {
                onlineRows.AddRange(items);
            }
            List<string> labelGids = new List<string>();

            // Pass 3: lytIdList is reused as the bucket list for label gids, with labelGids as its
            // parallel key list.
            lytIdList.Clear();
            foreach (OnlineRow row in onlineRows)
            {
                bool isData = false;
                for (int i = 0; i < labelGids.Count; i++)
                {
                    if (labelGids[i] == row.labelGid)
                    {
                        lytIdList[i].Add(row);
                        isData = true;
                        break;
                    }
                }
                if (!isData)
                {
                    labelGids.Add(row.labelGid);
                    List<OnlineRow> datas = new List<OnlineRow>();
                    datas.Add(row);
                    lytIdList.Add(datas);
                }
            }
            onlineRows.Clear();
            foreach (List<OnlineRow> items in lytIdList)
            {
                onlineRows.AddRange(items);
            }

            return onlineRows;
        }
        /// <summary>
        /// 印刷対象の行番号を取得する
        /// </summary>
        /// <param name="printType"></param>
        /// <returns></returns>
        private List<int> GetPrintRowIndexs(OnlinePrintTypeEnum printType)
        {
            // Chooses candidate indexes by print type, then removes blank rows and returns the
            // rest in ascending order. A print type that matches no case leaves the list empty.
            List<int> rowIndexs = new List<int>();
            switch (printType)
            {
                case OnlinePrintTypeEnum.All:
                    for (int i = 0; i < preset.data.Rows.Count; i++)
                    {
                        rowIndexs.Add(i);
                    }
                    break;
                // Every selected cell must lie in a single row; no selection, or cells spanning
                // rows, return an empty list before the blank filter. That row's group id then
                // collects every row sharing it, and a group id of 0 or less selects nothing.
                case OnlinePrintTypeEnum.CurrentGroup:
                    List<PartnerGridCell> cGroups = presetPartnerGrid.GetSelectedRowCells();
                    if (cGroups.Count <= 0) return rowIndexs;
                    int curIndex = -1;
                    foreach (PartnerGridCell cell in cGroups)
                    {
                        if (curIndex < 0)
                        {
                            curIndex = cell.RowIndex;
                        }
                        else
                        {
                            //複数の異なる行が指定されていたらリターンする。
                            if (curIndex != cell.RowIndex)
                            {
                                return rowIndexs;
                            }
                        }
                    }

                    DataRow cRow = preset.data.Rows[cGroups[0 ].RowIndex];
                    int gId = preset.rowExtsDic[preset.GetRowFlagFromRowIndex(cGroups[0].RowIndex)].groupId;
                    if (gId > 0)
                    {
                        for (int i = 0; i < preset.data.Rows.Count; i++)
                        {
                            DataRow row = preset.data.Rows[i];
                            if (gId == preset.rowExtsDic[preset.GetRowFlagFromRowIndex(i)].groupId)
                            {
                                rowIndexs.Add(i);
                            }
                        }
                    }
                    break;
                // Row layout ids that are empty or don't parse as uint are skipped; the rest are
                // compared with the current layout's id cast to uint.
                case OnlinePrintTypeEnum.CurrentLayout:
                    uint curLytId = (uint)this.curLyt.header.id;
                    for (int i = 0; i < preset.data.Rows.Count; i++)
                    {
                        DataRow row = preset.data.Rows[i];
                        string id = (row[LayoutId] == null) ? "" : row[LayoutId].ToString();
                        uint rowLytId;
                        if (uint.TryParse(id, out  rowLytId))
                        {
                            if (rowLytId == curLytId)
                            {
                                rowIndexs.Add(i);
                            }
                        }
                    }

                    break;
                // Selected cells can repeat a row; sorting makes duplicates adjacent so comparing
                // with the last added index removes them, e.g. 4,2,4,2 gives 2,4.
                case OnlinePrintTypeEnum.Selected:
                    List<int> selectedIndexs = new List<int>();
                    List<PartnerGridCell> cells = presetPartnerGrid.GetSelectedRowCells();
                    foreach (PartnerGridCell cell in cells)
                    {
                        selectedIndexs.Add(cell.RowIndex);
                    }
                    selectedIndexs.Sort();
                    foreach (int index in selectedIndexs)
                    {
                        if (rowIndexs.Count <= 0)
                        {
                            rowIndexs.Add(index);
                            continue;
                        }
                        if (rowIndexs[rowIndexs.Count - 1] != index)
                        {
                            rowIndexs.Add(index);
                        }
                    }
                    break;

            }

            // Walks from the end so RemoveAt does not shift indexes not yet visited. A row is kept
            // only if its pages cell is filled and some column other than the row flag, pages,
            // layout id and layout name is non-empty; DBNull turns into "" through ToString and so
            // counts as empty.
            for (int i = rowIndexs.Count - 1; i >= 0; i--)
            {

                DataRow row = preset.data.Rows[rowIndexs[i]];
                bool isBlank = true;
                if (row[PagesColumnName] != null && row[PagesColumnName].ToString() != "")
                {
                    foreach (DataColumn col in preset.data.Columns)
                    {
                        if (col.ColumnName == "Preset_Row_Flag") continue;
                        if (col.ColumnName == PagesColumnName) continue;
                        if (col.ColumnName == PresetGroupForm.LayoutId) continue;
                        if (col.ColumnName == PresetGroupForm.LayoutName) continue;

                        if (row[col] != null && row[col].ToString() != "")
                        {
                            isBlank = false;
                            break;
                        }
                    }
                }

                if (isBlank)
                {
                    rowIndexs.RemoveAt(i);
                }
            }
            rowIndexs.Sort();
            return rowIndexs;
        }

        /// <summary>
        /// For online presets, each chosen row's pages cell must be empty or an int in 1..maxPages;
        /// the first violation shows an error, focuses that cell and returns false with no option
        /// to continue. Rows coming from GetPrintRowIndexs already have a filled pages cell.
        /// </summary>
        private bool CheckOnlineDataByPreset(List<int> rowIndexs)
        {
            if (!isOnlinePreset) return true;
            for (int i = 0; i < rowIndexs.Count; i++)
            {
                int index = rowIndexs[i];
                // Indexes outside the table are skipped, not treated as errors.
                if (index < 0 || index >= preset.data.Rows.Count) continue;
                DataRow row = preset.data.Rows[index];
                string pageText = row[PagesColumnName].ToString();
                if (pageText != "")
                {
                    int pages;
                    if (!int.TryParse(pageText, out pages))
                    {
                        MessageBox.Show("指定印字枚数に問題があります、印字しません。", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        presetPartnerGrid.SetCurrentCell(index, PagesColumnName);
                        return false;
                    }
                    if (pages <= 0 || pages > maxPages)
                    {
                        MessageBox.Show("指定印字枚数に問題があります、印字しません。", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        presetPartnerGrid.SetCurrentCell(index, PagesColumnName);
                        return false;
                    }
                }
            }

            return true;
        }

        #endregion

        #region パートナーツール

        /// <summary>
        /// Applies one setting object to the form and status strip colours, the six print-related
        /// buttons, the undo and redo tool buttons, both context menus and the grid, then sets the
        /// font across the form.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;

            this.statusStrip1.BackColor = setting.backColor;

            setting.SetButtonAppearance(onlinePrintSettingButton);
            setting.SetButtonAppearance(pbu7Button);
            setting.SetButtonAppearance(printSelectButton);
            setting.SetButtonAppearance(printGroupAllButton);
            setting.SetButtonAppearance(printCurAllButton);
            setting.SetButtonAppearance(printAllButton);

            setting.SetToolsButtonAppearance(undoButton);
            setting.SetToolsButtonAppearance(redoButton);

            setting.SetContexStripMenu(presetContextMenuStrip);
            setting.SetContexStripMenu(presetGroupMenu);

            presetPartnerGrid.ResetUI(setting);

            setting.SetFont(this);
        }

        /// <summary>
        /// Takes the find form tied to this form and shows it modelessly, owned by this form, only
        /// while it is hidden, so repeated calls don't show it again.
        /// </summary>
        void ShowFindAndReplaceForm()
        {
            FindAndReplaceForm frm = FindAndReplaceForm.GetAllPresetFindForm(this);
            if (!frm.Visible)
            {
                frm.Show(this);
            }
        }

        #endregion

        #region 検索絡みメソッド

        /// <summary>
        /// Public entry that commits the grid's pending edit so searches and replaces see current
        /// cell values.
        /// </summary>
        public void PresetEndEdit()
        {
            presetPartnerGrid.EndEdit();
        }

        /// <summary>
        /// Column names come in the order GetColumnOrderWithFirstColumn(true) returns; a null
        /// result gives an empty list, and then the search walkers compare no cells.
        /// </summary>
        List<string> GetPresetGridColumnNames()
        {
            List<string> columnNames = new List<string>();
            string[] orders = presetPartnerGrid.GetColumnOrderWithFirstColumn(true);
            if (orders != null)
            {
                columnNames.AddRange(orders);
            }
            return columnNames;
        }
        /// <summary>
        /// Both out values start at -1 and stay there when nothing matches. With no current cell,
        /// or one at a negative index, the search starts from cell (0,0); forward true goes to
        /// ForWardSearch, false to ToWardSearch.
        /// </summary>
        bool SearchFromLayout(string data, out int rowIndex, out int columnIndex, bool fullHalf, bool uperLower, bool sameWord, bool forward)
        {
            rowIndex = -1;
            columnIndex = -1;

            UltraGridCell cell = presetPartnerGrid.GetCurrentCell();

            if (cell == null || cell.Row.Index < 0 || cell.Column.Index < 0)
            {
                cell = presetPartnerGrid.GetCell(0, 0);
            }
            if (forward)
            {
                return ForWardSearch(data, ref rowIndex, ref columnIndex, fullHalf, uperLower, sameWord, cell);               
            }
            else
            {
                return ToWardSearch(data, ref rowIndex, ref columnIndex, fullHalf, uperLower, sameWord, cell);
            }
        }

        /// <summary>
        /// Despite its name, this walks backward. It starts in the current row from the columns
        /// before the current one, goes up to row 0, then wraps from the last row down to the
        /// start row. The find form's stored cell marks where the wrap-around ends.
        /// </summary>
        bool ForWardSearch(string data, ref int rowIndex, ref int columnIndex, bool fullHalf, bool uperLower, bool sameWord,  UltraGridCell cell)
        {
            FindAndReplaceForm frm = FindAndReplaceForm.GetAllPresetFindForm(this);
            List<string> columns = GetPresetGridColumnNames();
            bool isExists = false;
            // First leg: start row up to row 0, columns from last to first. Columns for which
            // IsDataColumn is true are skipped in all four loops. In the start row only columns
            // left of the start cell's visible position are tried, so the start cell itself is
            // left to the wrap-around leg.
            for (int i = cell.Row.Index; i >= 0; i--)
            {
                for (int j = columns.Count - 1; j >= 0; j--)
                {
                    UltraGridColumn column = presetPartnerGrid.GetColumn(columns[j]);
                    if (IsDataColumn(column.Index)) { continue; }
                    if (i == cell.Row.Index)
                    {
                        if (column.Header.VisiblePositionWithinBand >= presetPartnerGrid.GetColumn(cell.Column.Index).Header.VisiblePositionWithinBand)
                        { continue; }
                    }
                    string value = presetPartnerGrid.GetCell(i, columns[j]).Value.ToString();
                    isExists = CompareString(data, fullHalf, uperLower, sameWord, value);
                    // On a match the find form is marked as having found something, the outputs
                    // are set and the cell becomes current; if that cell is the stored stop cell,
                    // the end message is shown and Searched is reset for the next round.
                    if (isExists)
                    {
                        frm.Searched = true;
                        rowIndex = i;
                        columnIndex = presetPartnerGrid.GetColumn(columns[j]).Index;
                        presetPartnerGrid.ClearSelected();
                        presetPartnerGrid.SetCurrentCell(i, columns[j]);
                        if (EndSearch(columns, i, j))
                        {
                            ShowEndSearchMsg();
                            frm.Searched = false;
                        }
                        return isExists;

                    }
                    // Reaching the stored stop cell without a match ends the search, and the
                    // message shown depends on whether an earlier call found something.
                    if (EndSearch(columns, i, j))
                    {
                        presetPartnerGrid.SetCurrentCell(i, columns[j]);
                        ShowEndSearchMsg();
                        frm.Searched = false;
                        return isExists;
                    }
                }
            }
            for (int i = presetPartnerGrid.GetRowsCount() - 1; i >= cell.Row.Index; i--)
            {
                for (int j = columns.Count - 1; j >= 0; j--)
                {
                    UltraGridColumn column = presetPartnerGrid.GetColumn(columns[j]);
                    if (IsDataColumn(column.Index)) { continue; }
                    // In the start row this skips columns left of the current one, so the wrap
                    // ends at the start cell.
                    if (i == cell.Row.Index)
                    {
                        if (column.Header.VisiblePositionWithinBand < presetPartnerGrid.GetColumn(cell.Column.Index).Header.VisiblePositionWithinBand)
                        { continue; }
                    }
                    string value = presetPartnerGrid.GetCell(i, columns[j]).Value.ToString();
                    isExists = CompareString(data, fullHalf, uperLower, sameWord, value);
                    if (isExists)
                    {
                        frm.Searched = true;
                        rowIndex = i;
                        columnIndex = presetPartnerGrid.GetColumn(columns[j]).Index;
                        presetPartnerGrid.ClearSelected();
                        presetPartnerGrid.SetCurrentCell(i, columns[j]);
                        if (EndSearch(columns, i, j))
                        {
                            ShowEndSearchMsg();
                            frm.Searched = false;
                        }
                        return isExists;

                    }
                    if (EndSearch(columns, i, j))
                    {
                        presetPartnerGrid.SetCurrentCell(i, columns[j]);
                        ShowEndSearchMsg();
                        frm.Searched = false;
                        return isExists;
                    }
                }
            }
            // Neither a match nor the stop cell was reached: the stored cell is restored when its
            // row index is 0 or more, then the result is reported.
            if (frm.CurCellRowIndex >= 0)
            {
                presetPartnerGrid.SetCurrentCell(frm.CurCellRowIndex, frm.CurCellColumnName);
            }
            ShowEndSearchMsg();
            frm.Searched = false;
            return isExists;
        }

        /// <summary>
        /// The stop cell is the find form's CurCellRowIndex and CurCellColumnName; when (i,
        /// columns[j]) is that cell it becomes current and true is returned. Columns are matched by
        /// name here.
        /// </summary>
        bool EndSearch(List<string> columns, int i, int j)
        {
            FindAndReplaceForm frm = FindAndReplaceForm.GetAllPresetFindForm(this);
            if (frm.CurCellRowIndex == i && frm.CurCellColumnName == columns[j])
            {
                presetPartnerGrid.SetCurrentCell(i, columns[j]);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Searched left set by an earlier match picks MessageRes.SearchEndmsg, otherwise
        /// MessageRes.NotSearchmsg; callers reset Searched right after.
        /// </summary>
        void ShowEndSearchMsg()
        {
            FindAndReplaceForm frm = FindAndReplaceForm.GetAllPresetFindForm(this);
            if (frm.Searched)
            {
                MessageBox.Show(this, MessageRes.SearchEndmsg, PartnerRes.MessageBoxNotice, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                MessageBox.Show(this, MessageRes.NotSearchmsg, PartnerRes.MessageBoxNotice, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Same stop-cell test as the overload above, but the cell is addressed by grid column
        /// index and its Key is compared with the stored column name.
        /// </summary>
        bool EndSearch(int i, int j)
        {
            FindAndReplaceForm frm = FindAndReplaceForm.GetAllPresetFindForm(this);

            UltraGridCell cell = presetPartnerGrid.GetCell(i, j);
            if (frm.CurCellRowIndex == cell.Row.Index && frm.CurCellColumnName == cell.Column.Key)
            {
                presetPartnerGrid.SetCurrentCell(i, presetPartnerGrid.GetColumn(j).Key);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Walks down and to the right: from the start row to the last row, columns first to last,
        /// skipping start-row columns at or left of the start cell. If neither leg finds a match or
        /// meets the stop cell, it returns false without a message or a cell change.
        /// </summary>
        bool ToWardSearch(string data, ref int rowIndex, ref int columnIndex, bool fullHalf, bool uperLower, bool sameWord, UltraGridCell cell)
        {
            FindAndReplaceForm frm = FindAndReplaceForm.GetAllPresetFindForm(this);
            List<string> columns = GetPresetGridColumnNames();
            bool isExists = false;
            for (int i = cell.Row.Index; i < presetPartnerGrid.GetRowsCount(); i++)
            {
                for (int j = 0; j < columns.Count; j++)
                {
                    UltraGridColumn column = presetPartnerGrid.GetColumn(columns[j]);
                    if (IsDataColumn(column.Index)) { continue; }
                    if (i == cell.Row.Index)
                    {
                        if (column.Header.VisiblePositionWithinBand <= presetPartnerGrid.GetColumn(cell.Column.Index).Header.VisiblePositionWithinBand)
                        { continue; }
                    }                    
                    string value = presetPartnerGrid.GetCell(i, columns[j]).Value.ToString();
                    isExists = CompareString(data, fullHalf, uperLower, sameWord, value);
                    if (isExists)
                    {
                        frm.Searched = true;
                        rowIndex = i;
                        columnIndex = presetPartnerGrid.GetColumn(columns[j]).Index;
                        presetPartnerGrid.ClearSelected();
                        presetPartnerGrid.SetCurrentCell(i, columns[j]);
                        if (EndSearch(columns, i, j))
                        {
                            ShowEndSearchMsg();
                            frm.Searched = false;
                        }
                        return isExists;

                    }
                    if (EndSearch(columns, i, j))
                    {
                        presetPartnerGrid.SetCurrentCell(i, columns[j]);
                        ShowEndSearchMsg();
                        frm.Searched = false;
                        return isExists;
                    }
                }
            }
            // Wrap-around leg from row 0 back to the start row, so the start cell is among the
            // last cells checked.
            for (int i = 0; i <= cell.Row.Index; i++)
            {
                for (int j = 0; j < columns.Count; j++)
                {
                    UltraGridColumn column = presetPartnerGrid.GetColumn(columns[j]);
                    if (IsDataColumn(column.Index)) { continue; }
                    if (i == cell.Row.Index)
                    {
                        // In the start row the scan leaves the row at the first column placed
                        // right of the start cell.
                        if (column.Header.VisiblePositionWithinBand > presetPartnerGrid.GetColumn(cell.Column.Index).Header.VisiblePositionWithinBand)
                        { break; }
                    }                    
                    string value = presetPartnerGrid.GetCell(i, columns[j]).Value.ToString();
                    isExists = CompareString(data, fullHalf, uperLower, sameWord, value);
                    if (isExists)
                    {
                        frm.Searched = true;
                        rowIndex = i;
                        columnIndex = presetPartnerGrid.GetColumn(columns[j]).Index;
                        presetPartnerGrid.ClearSelected();
                        presetPartnerGrid.SetCurrentCell(i, columns[j]);
                        if (EndSearch(columns, i, j))
                        {
                            ShowEndSearchMsg();
                            frm.Searched = false;
                        }
                        return isExists;

                    }
                    if (EndSearch(columns, i, j))
                    {
                        presetPartnerGrid.SetCurrentCell(i, columns[j]);
                        ShowEndSearchMsg();
                        frm.Searched = false;
                        return isExists;
                    }
                }
            }

            return isExists;
        }

        /// <summary>
        /// fullHalf false runs both strings through ConvertToNarrow and uperLower false through
        /// ConvertToUppercase before comparing. sameWord requires the whole cell to equal the
        /// search text; otherwise IndexOf does a culture-sensitive substring test, which finds an
        /// empty search text in every cell.
        /// </summary>
        bool CompareString(string data, bool fullHalf, bool uperLower, bool sameWord, string value)
        {
            bool isExits = false;
            if (!fullHalf)
            {
                value = et.ConvertToNarrow(value);
                data = et.ConvertToNarrow(data);
            }
            if (!uperLower)
            {
                value = et.ConvertToUppercase(value);
                data = et.ConvertToUppercase(data);
            }
            if (sameWord)
            {
                isExits = value == data;
            }
            else
            {
                isExits = value.IndexOf(data) >= 0;
            }
            return isExits;
        }

        #endregion
    }

    #endregion
}

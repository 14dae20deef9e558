/*
 * Handles the context-menu and toolbar actions of the preset grid: sorting rows by one selected
 * column or by group, setting and clearing group membership, auto-numbering presets, undo/redo,
 * printing and the checks made when the form closes. The sort and group-sort actions share one
 * pattern. A new DataTable is built (a sorted copy, or a table rebuilt in group order) and swapped
 * into this.preset.data. undo.ModifyPreset runs on a task that is waited on, then
 * SetPresetToGridEx and InitAllCellEx rebuild the grid, and the replaced table is disposed in the
 * background. Per-row state such as groupId lives in preset.rowExtsDic, keyed by row flag;
 * GetRowFlagFromRowIndex and GetRowIndexFromRowFlag convert between flags and grid row indexes.
 * The shared setting MainSetting.isPresetSortNumber is changed only for the length of a sort and
 * then restored.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Data;

namespace neoXPartner
{
    public partial class PresetGroupForm : CommonDialog, IUIAppColorSet, IFindAndReplaceForm
    {
        /// <summary>
        /// Sorts the rows descending by the one selected column, with isPresetSortNumber set to
        /// false during the sort; the ascending handler passes true as the second Sort argument
        /// where this one passes false. The sort runs on a copy held by a throwaway Preset owned by
        /// the current partner's presetManager, and that copy then becomes this.preset.data.
        /// </summary>
        private void dscTextToolStripMenuItem_Click(object sender, EventArgs e)
        {
            List<string> keys = presetPartnerGrid.GetSelectedColumnKeys();
            // With no column or several columns selected, the handler does nothing; the context
            // menu disables the sort items in the same case.
            if (keys.Count != 1) return;
            PartnerData pData = DataCenter.GetData().GetCurrentPartnerData();
            string columnKey = keys[0];
            bool bkP = MainSetting.isPresetSortNumber;

            Preset preset = new Preset();
            preset.owner = pData.presetManager;

            // AcceptChanges commits pending edits first, so every row in the copy starts in the
            // Unchanged state.
            this.preset.data.AcceptChanges();
            preset.data = this.preset.data.Copy();
            MainSetting.isPresetSortNumber = false;
            preset.Sort(columnKey, false, false);

            // The old table is kept in tmpD and disposed on a background task, so the click does
            // not wait for it; from here on the grid reads only the swapped-in table.
            var tmpD = this.preset.data;
            this.preset.data = preset.data;
            Task.Run(() =>
            {
                tmpD.Dispose();
            });

            // The undo snapshot is waited for before the grid is rebuilt from the table, so the
            // two never use the table at once and the next click cannot see a half-recorded state.
            var task = Task.Run(() =>
            {
                undo.ModifyPreset();
                ResetUndoRedoButton();
            });
            task.Wait();

            SetPresetToGridEx(true);
            InitAllCellEx();

            // Puts the shared flag back to the value it had before the click, so other sorts see
            // it unchanged.
            MainSetting.isPresetSortNumber = bkP;
        }
        /// <summary>
        /// Same steps as the descending text sort, except that isPresetSortNumber is true while
        /// Sort runs.
        /// </summary>
        private void dscNumberToolStripMenuItem_Click(object sender, EventArgs e)
        {
            List<string> keys = presetPartnerGrid.GetSelectedColumnKeys();
            if (keys.Count != 1) return;
            PartnerData pData = DataCenter.GetData().GetCurrentPartnerData();
            string columnKey = keys[0];
            bool bkP = MainSetting.isPresetSortNumber;

            Preset preset = new Preset();
            preset.owner = pData.presetManager;

            this.preset.data.AcceptChanges();
            preset.data = this.preset.data.Copy();
            MainSetting.isPresetSortNumber = true;
            preset.Sort(columnKey, false, false);

            var tmpD = this.preset.data;
            this.preset.data = preset.data;
            Task.Run(() =>
            {
                tmpD.Dispose();
            });

            var task = Task.Run(() =>
            {
                undo.ModifyPreset();
                ResetUndoRedoButton();
            });
            task.Wait();

            SetPresetToGridEx(true);
            InitAllCellEx();

            MainSetting.isPresetSortNumber = bkP;

        }
        /// <summary>
        /// Ascending sort for the layout-name and PresetNo columns: LayoutName sorts with
        /// isPresetSortNumber false, PresetNo with it true. For any other column no Sort call is
        /// made, but the unsorted copy still replaces the table and an undo step is recorded.
        /// </summary>
        private void ascSortPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            List<string> keys = presetPartnerGrid.GetSelectedColumnKeys();
            if (keys.Count != 1) return;
            PartnerData pData = DataCenter.GetData().GetCurrentPartnerData();
            string columnKey = keys[0];
            bool bkP = MainSetting.isPresetSortNumber;

            Preset preset = new Preset();
            preset.owner = pData.presetManager;

            this.preset.data.AcceptChanges();
            preset.data = this.preset.data.Copy();
            if (columnKey == LayoutName)
            {
                MainSetting.isPresetSortNumber = false;
                preset.Sort(columnKey, true, false);
            }
            if (columnKey == "PresetNo")
            {
                MainSetting.isPresetSortNumber = true;
                preset.Sort(columnKey, true, false);
            }

            var tmpD = this.preset.data;
            this.preset.data = preset.data;
            Task.Run(() =>
            {
                tmpD.Dispose();
            });

            var task = Task.Run(() =>
            {
                undo.ModifyPreset();
                ResetUndoRedoButton();
            });
            task.Wait();

            SetPresetToGridEx(true);
            InitAllCellEx();

            MainSetting.isPresetSortNumber = bkP;
        }
        /// <summary>
        /// Descending counterpart of the ascending handler; the same two columns are sorted, with
        /// false passed as the second Sort argument.
        /// </summary>
        private void decSortPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            List<string> keys = presetPartnerGrid.GetSelectedColumnKeys();
            if (keys.Count != 1) return;
            PartnerData pData = DataCenter.GetData().GetCurrentPartnerData();
            string columnKey = keys[0];
            bool bkP = MainSetting.isPresetSortNumber;

            Preset preset = new Preset();
            preset.owner = pData.presetManager;

            this.preset.data.AcceptChanges();
            preset.data = this.preset.data.Copy();
            if (columnKey == LayoutName)
            {
                MainSetting.isPresetSortNumber = false;
                preset.Sort(columnKey, false, false);
            }
            if (columnKey == "PresetNo")
            {
                MainSetting.isPresetSortNumber = true;
                preset.Sort(columnKey, false, false);
            }

            var tmpD = this.preset.data;
            this.preset.data = preset.data;
            Task.Run(() =>
            {
                tmpD.Dispose();
            });

            var task = Task.Run(() =>
            {
                undo.ModifyPreset();
                ResetUndoRedoButton();
            });
            task.Wait();

            SetPresetToGridEx(true);
            InitAllCellEx();

            MainSetting.isPresetSortNumber = bkP;
        }
        private void custSortPresetPToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }
        private void setSortToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SortByGroup();
        }
        /// <summary>
        /// Rebuilds the table so that grouped rows come first in ascending groupId and ungrouped
        /// rows (groupId 0 or less) follow in their original order. Rows of the same group keep
        /// their relative order. Scroll position is kept across the grid rebuild.
        /// </summary>
        private void SortByGroup()
        {

            PartnerData pData = DataCenter.GetData().GetCurrentPartnerData();
            AllPresetDataTable preset = this.preset;
            // With no groups defined, the method returns before the wait cursor is set, so the
            // cursor needs no reset.
            if (pData.presetGroupManager.groups.Count <= 0) return;

            Cursor = Cursors.WaitCursor;

            DataTable dataTable = preset.data.Clone();
            dataTable.Rows.Clear();
            List<PresetRowExt> rowExts = new List<PresetRowExt>();
            Dictionary<long, int> oldHeightsDic = new Dictionary<long, int>();

            int vScrollPos;
            int hScrollPos;

            {
                List<Tuple<int, PresetRowExt>> list1 = new List<Tuple<int, PresetRowExt>>();
                for (int i = 0; i < preset.data.Rows.Count; i++)
                {
                    // Pairs each row's original index with its PresetRowExt, so the values can be
                    // copied from the old table after reordering.
                    list1.Add(new Tuple<int, PresetRowExt>(i, preset.rowExtsDic[preset.GetRowFlagFromRowIndex(i)]));
                }

                List<Tuple<int, PresetRowExt>> nlist = new List<Tuple<int, PresetRowExt>>();
                // Insertion pass: an ungrouped row is appended, and a grouped row is placed before
                // the first entry that is ungrouped or has a larger groupId. Trace for groupIds
                // [0a, 2b, 1c, 0d, 2e]: [0a], then [2b,0a], then [1c,2b,0a], then [1c,2b,0a,0d],
                // then [1c,2b,2e,0a,0d].
                list1.ForEach(t =>
                {
                    if (t.Item2.groupId <= 0 || nlist.Count <= 0)
                    {
                        nlist.Add(t);
                    }
                    else
                    {
                        for (int i = 0; i < nlist.Count; i++)
                        {
                            if (nlist[i].Item2.groupId <= 0 || nlist[i].Item2.groupId > t.Item2.groupId)
                            {
                                nlist.Insert(i, t);
                                break;
                            }
                            // Reaching the last entry without finding an insert point means every
                            // entry belongs to a group of the same or smaller id, so the row goes
                            // to the end.
                            if (i == nlist.Count - 1)
                            {
                                nlist.Add(t);
                                break;
                            }
                        }
                    }

                });

                foreach (var t in nlist)
                {
                    DataRow r = dataTable.NewRow();
                    for (int ri = 0; ri < dataTable.Columns.Count; ri++)
                    {
                        // Each cell is copied as its ToString text; a DBNull value gives an empty
                        // string.
                        r[ri] = preset.data.Rows[t.Item1][ri].ToString();
                    }
                    dataTable.Rows.Add(r);
                    rowExts.Add(t.Item2);
                }

                // The old table is kept in tmpdt until the background task below disposes it,
                // after the grid has been rebuilt from the new one.
                DataTable tmpdt = preset.data;
                preset.data = dataTable;

                var task = Task.Run(() =>
                {
                    undo.ModifyPreset();
                    ResetUndoRedoButton();
                });
                task.Wait();

                // The scroll position is read before SetPresetToGridEx and applied after it, so
                // the view stays where the user left it.
                presetPartnerGrid.GetScrollPosition(out hScrollPos, out vScrollPos);

                SetPresetToGridEx(true);

                presetPartnerGrid.SetScrollPosition(hScrollPos, vScrollPos);

                InitAllCellEx();

                Task.Run(() =>
                {
                    tmpdt.Dispose();
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    GC.Collect();
                });
            }

            Cursor = Cursors.Default;
        }
        private void hideColumnToolStripMenuItem_Click(object sender, EventArgs e)
        {
            presetPartnerGrid.HideColumn();
        }
        private void showColumnToolStripMenuItem_Click(object sender, EventArgs e)
        {
            presetPartnerGrid.RestoreColumn();
        }
        private void previewPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OnlinePrintSingle();
        }
        /// <summary>
        /// Clears group membership for every row that has a selected cell. Setting groupId to 0
        /// marks a row as ungrouped, which SortByGroup treats as 0 or less.
        /// </summary>
        private void removeGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            List<PartnerGridCell> cells = presetPartnerGrid.GetSelectedRowCells();
            if (cells.Count <= 0) return;

            // Using row indexes as dictionary keys collapses several selected cells of one row
            // into a single entry.
            var bdic = new Dictionary<int, bool>();
            cells.ForEach(c =>
            {
                bdic[c.RowIndex] = true;
            });

            bdic.ToList().ForEach(k =>
            {
                preset.rowExtsDic[preset.GetRowFlagFromRowIndex(k.Key)].groupId = 0;
            });

            SetPresetGroupColor();

            undo.ModifyPreset();
            ResetUndoRedoButton();
        }
        /// <summary>
        /// Opens the auto-numbering dialog with the selected rows prefilled, and passes the dialog
        /// and the total row count to ApplyAutoPresetIds on OK. The using declaration disposes the
        /// dialog when the method returns.
        /// </summary>
        private void autoMakePresetNoPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using var frm = new AutoGetPresetIdForm();
            frm.startId = 1;

            int presetCount;
            List<int> lines = new List<int>();
            var cells = presetPartnerGrid.GetSelectedRowCells();
            // Collects each selected row index once, however many of its cells are selected.
            foreach (var item in cells)
            {
                if (!lines.Contains(item.RowIndex))
                {
                    lines.Add(item.RowIndex);
                }
            }
            // The rows are sorted so that lines[0] is the topmost selected row, which the dialog
            // shows as its 1-based start line. With nothing selected there is nothing to number.
            lines.Sort();
            if (lines.Count <= 0) return;


            // The grid's row count bounds the line range in the dialog to 1..presetCount.
            presetCount = presetPartnerGrid.GetRowsCount();

            frm.minLine = 1;
            frm.maxLine = presetCount;

            // Example: selected zero-based rows 4, 5 and 7 give startLine 5 and endId min(3, the
            // current preset number maximum).
            frm.startLine = lines[0] + 1;
            frm.startId = 1;
            // By default, preset numbers 1..N are proposed for the N distinct selected rows, up to
            // the largest preset number.
            frm.endId = Math.Min(lines.Count, DataCenter.GetData().GetCurrentPartnerData().GetCurrentPresetNoMax());


            if (frm.ShowDialog() == DialogResult.OK)
            {
                ApplyAutoPresetIds(frm, presetCount);
            }
        }

        /// <summary>
        /// Recolours the PresetNo cells listed in errCellDics["PresetNo"], which maps a row flag to
        /// a bool. A true entry gets errorCellColor. A false entry gets the empty-cell colour and
        /// is then removed from the map.
        /// </summary>
        public void ShowPresetNoCell(bool isResetEmptyCellColor = true)
        {

            var pData = DataCenter.GetData().GetCurrentPartnerData();
            AllPresetDataTable preset = this.preset;
            EncodeTransfer encode = DataCenter.GetET();


            Dictionary<long, bool> presetnoerrs = preset.errCellDics["PresetNo"];
            List<int> indexs = new List<int>();
            List<long> keys = new List<long>();


            // When isResetEmptyCellColor is false, the false entries are dropped first without
            // recolouring, so only the true entries are painted below.
            if (!isResetEmptyCellColor)
            {
                // Keys are copied into a list before entries are removed, because removing from a
                // Dictionary while enumerating it throws.
                foreach (var kv in presetnoerrs)
                {
                    keys.Add(kv.Key);
                }
                foreach (var kf in keys)
                {
                    if (!presetnoerrs[kf])
                    {
                        presetnoerrs.Remove(kf);
                    }
                }
                keys.Clear();
            }

            foreach (var kv in presetnoerrs)
            {
                keys.Add(kv.Key);
                // The grid's SetCellBackColor takes a row index, so each stored row flag is
                // converted here in step with its key.
                indexs.Add(preset.GetRowIndexFromRowFlag(kv.Key));
            }

            for (int i = 0; i < keys.Count; i++)
            {
                if (presetnoerrs[keys[i]])
                {
                    //存在する空白セル
                    presetPartnerGrid.SetCellBackColor("PresetNo", indexs[i], presetPartnerGrid.errorCellColor);
                }
                else
                {
                    presetPartnerGrid.SetCellBackColor("PresetNo", indexs[i], presetPartnerGrid.GetEmptyCellBackColor());
                    presetnoerrs.Remove(keys[i]);
                }
            }

            Task.Run(() =>
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            });
        }

        /// <summary>
        /// Sets the enabled, checked and visible state of the context-menu items each time the menu
        /// opens, and rebuilds the group submenu. isEnableEdit holds the negation of
        /// IsEnableEditPreset(), so editing items are enabled only when it is false.
        /// </summary>
        private void presetContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            var pData = DataCenter.GetData().GetCurrentPartnerData();
            bool isEnableEdit = !pData.passwordManager.IsEnableEditPreset();

            //クリップボードの内容
            string clipboardString = "";
            // Reading the clipboard can throw, for example when another process holds it open; the
            // catch leaves null, which disables Paste.
            try
            {
                clipboardString = Clipboard.GetText();
            }
            catch
            {
                clipboardString = null;
            }
            pastePToolStripMenuItem.Enabled = !isEnableEdit && !string.IsNullOrEmpty(clipboardString) ? true : false;

            //右移動にCheck,下移動のCheckを外す
            enterRightToolStripMenuItem.Checked = MainSetting.isEnterRight;
            enterDownToolStripMenuItem.Checked = !MainSetting.isEnterRight;

            copyPToolStripMenuItem.Enabled = !isEnableEdit;
            cutPToolStripMenuItem.Enabled = !isEnableEdit;
            deletePToolStripMenuItem.Enabled = !isEnableEdit;
            newPresetRowsPToolStripMenuItem.Enabled = !isEnableEdit;
            deleteRowPToolStripMenuItem.Enabled = !isEnableEdit;
            insertRowPToolStripMenuItem.Enabled = !isEnableEdit;
            enterChangeToolStripMenuItem.Enabled = !isEnableEdit;
            custSortPresetPToolStripMenuItem.Enabled = !isEnableEdit;
            autoMakePresetNoPToolStripMenuItem.Enabled = !isEnableEdit;
            setGroupToolStripMenuItem.Enabled = !isEnableEdit;
            removeGroupToolStripMenuItem.Enabled = !isEnableEdit;


            List<string> keys = presetPartnerGrid.GetSelectedColumnKeys();
            // Sorting needs exactly one selected column, so with none or several selected the
            // sort items are disabled (the else branch reads keys[0]).
            if (keys.Count != 1)
            {
                ascSortPToolStripMenuItem.Enabled = false;
                decSortPToolStripMenuItem.Enabled = false;
            }
            else
            {
                ascSortPToolStripMenuItem.Enabled = !isEnableEdit;
                decSortPToolStripMenuItem.Enabled = !isEnableEdit;

                bool visible = true;
                // The number and text sort sub-items are hidden for the PresetNo, layout-name and
                // pages columns; for the first two, the ascending and descending handlers choose
                // the sort mode themselves.
                if (keys[0] == "PresetNo" || keys[0] == LayoutName || keys[0] == PagesColumnName)
                {
                    visible = false;
                }

                ascNumberToolStripMenuItem.Visible = visible;
                ascTextToolStripMenuItem.Visible = visible;
                dscNumberToolStripMenuItem.Visible = visible;
                dscTextToolStripMenuItem.Visible = visible;
            }

            // The group submenu is rebuilt from pgMng.groups on every opening. Each item's Text is
            // the group caption, which itemmenu_Click matches to find the group again.
            setGroupToolStripMenuItem.DropDownItems.Clear();
            foreach (var item in pgMng.groups)
            {
                ToolStripMenuItem toolMenu = new ToolStripMenuItem();
                toolMenu.Text = item.group.caption;


                setGroupToolStripMenuItem.DropDownItems.Add(toolMenu);
                toolMenu.Click += new EventHandler(itemmenu_Click);

            }


            setSortToolStripMenuItem.Enabled = !isEnableEdit && pgMng.groups.Count > 0;


        }
        /// <summary>
        /// Assigns the clicked group to every row that has a selected cell and colours those row
        /// headers with the group colour. The group is found by comparing captions, so with
        /// duplicate captions the first group in pgMng.groups wins.
        /// </summary>
        private void itemmenu_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem menu = sender as ToolStripMenuItem;
            if (menu == null) return;

            List<PartnerGridCell> cells = presetPartnerGrid.GetSelectedRowCells();
            if (cells.Count <= 0) return;

            var dic = new Dictionary<int, bool>();
            cells.ForEach(pc => {
                dic[pc.RowIndex] = true;               
            });

            short id = 0;
            string caption_ = "";
            Color cc = Color.AliceBlue;
            foreach (var item in pgMng.groups)
            {
                if (item.group.caption == menu.Text)
                {
                    id = (short)item.group.id;
                    caption_ = item.group.caption;
                    cc = item.group.groupColor;
                    break;
                }

            }
            // id stays 0 when no caption matches; since 0 means ungrouped, nothing is assigned in
            // that case.
            if (id == 0) return;

            dic.ToList().ForEach(k => {
                preset.rowExtsDic[preset.GetRowFlagFromRowIndex(k.Key)].groupId = id;
                presetPartnerGrid.SetRowHeaderColor(k.Key, cc, false);
            });

            undo.ModifyPreset();
            ResetUndoRedoButton();

            UltraGridCell cell = this.presetPartnerGrid.GetCurrentCell();
            int currentRow = cell == null ? 0 : cell.Row.Index;
        }
        /// <summary>
        /// Checks the submenu item of the group of the selected rows. gid takes the first positive
        /// groupId met while visiting the rows; if no visited row has one, gid is left at the last
        /// row's value. The items stay unchecked then, as the Opening handler has just rebuilt
        /// them.
        /// </summary>
        private void setGroupToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            List<PartnerGridCell> cells = presetPartnerGrid.GetSelectedRowCells();
            if (cells.Count <= 0) return;
            var rowIds = new Dictionary<int, bool>();
            cells.ForEach(r => {
                rowIds[r.RowIndex] = true;
            });

            int gid = -1;
            rowIds.ToList().ForEach(k => {
                if (gid > 0) return;
                gid = preset.rowExtsDic[preset.GetRowFlagFromRowIndex(k.Key)].groupId;
            });

            if (gid <= 0)
            {
            }
            else if (gid > 0)
            {
                string caption_ = "";
                foreach (var item in pgMng.groups)
                {
                    if (item.group.id == gid)
                    {
                        caption_ = item.group.caption;
                        break;
                    }

                }
                foreach (ToolStripMenuItem item in setGroupToolStripMenuItem.DropDownItems)
                {
                    if (item.Text == caption_)
                    {
                        item.Checked = true;
                    }
                    else
                    {
                        item.Checked = false;
                    }
                }
            }
        }

        /// <summary>
        /// Builds, for each Code, Multi, Store or Tax table, the list of its non-empty key strings
        /// and, in ikdic, the keys that parse as int. Code tables take the key from column 0. The
        /// other three types use keyFieldIndex - 1, as keyFieldIndex counts from 1.
        /// </summary>
        private Dictionary<Table, List<string>> GetTableKeys(out Dictionary<Table, List<int>> ikdic)
        {
            ikdic = new Dictionary<Table, List<int>>();
            var pData = DataCenter.GetData().GetCurrentPartnerData();
            int key_;

            Dictionary<Table, List<string>> tableKeys = new Dictionary<Table, List<string>>();

            foreach (Table t in pData.tableManager.tables)
            {

                List<string> keys = new List<string>();
                List<int> ikeys = new List<int>();

                if (t.header.type == NeoXTableType.Code)
                {
                    tableKeys[t] = keys;
                    ikdic[t] = ikeys;
                    foreach (DataRow dr in t.table.Rows)
                    {
                        // A DataRow indexer returns DBNull rather than null for an empty field.
                        // DBNull's text is empty, so such rows are dropped by the empty-string
                        // check.
                        if (dr[0] != null)
                        {
                            string key = dr[0].ToString();

                            if (key != "")
                            {
                                keys.Add(key);
                                if (int.TryParse(key, out key_))
                                {
                                    ikeys.Add(key_);
                                }
                            }
                        }
                    }
                }
                else if (t.header.type == NeoXTableType.Multi || t.header.type == NeoXTableType.Store || t.header.type == NeoXTableType.Tax)
                {
                    tableKeys[t] = keys;
                    ikdic[t] = ikeys;
                    foreach (DataRow dr in t.table.Rows)
                    {
                        if (dr[t.header.keyFieldIndex - 1] != null)
                        {
                            string key = dr[t.header.keyFieldIndex - 1].ToString();

                            if (key != "")
                            {
                                keys.Add(key);
                                if (int.TryParse(key, out key_))
                                {
                                    ikeys.Add(key_);
                                }
                            }
                        }
                    }
                }
                // "0" and 0 are placed at the front when zero keys are not normal data or error
                // numbers are allowed. For table types not listed above, the lists were never
                // stored, so the insert has no effect for them.
                if (!t.header.isZeroKeyToNormalData || t.header.isAllowErrorNo)
                {
                    keys.Insert(0, "0");
                    ikeys.Insert(0, 0);
                }
            }

            return tableKeys;
        }

        /// <summary>
        /// Maps a grid column name to a key. Column 0 and the headerColumnCount columns after it
        /// return their own name. A later column returns the id of the matching input in the
        /// layout's order, and an unknown name is returned unchanged. Example: with
        /// headerColumnCount 3, column 5 gives num 5-1-3 = 1, so layoutOrder[1].id.
        /// </summary>
        private string GetColumnKey(Layout lyt, string columnName)
        {
            if (lyt == null) return "";
            ChildLayout clyt = lyt.GetCurrentChildLayout();
            List<LayoutInputStruct> layoutOrder = clyt.GetInputOrder();
            for (int i = 0; i < layoutOrder.Count + 1 + this.headerColumnCount; i++)
            {
                if (this.preset.data.Columns[i].ColumnName == columnName)
                {
                    if (i < 1 + this.headerColumnCount) return columnName;
                    //IDを返す
                    int num = i - 1 - this.headerColumnCount;
                    return layoutOrder[num].id;
                }
            }
            return columnName;
        }
        /// <param name="list2">入力行番号</param>
        private List<PartnerGridCell> GetCells(List<int> list2)
        {
            List<int> editCounts = GetEditCellCountList(true);
            List<PartnerGridCell> cells = new List<PartnerGridCell>();
            for (int i = 0; i < list2.Count; i++)
            {
                DataRow dr = this.preset.data.Rows[list2[i]];

                for (int j = 0; j < editCounts[list2[i]]; j++)
                {

                    PartnerGridCell cell = new PartnerGridCell();
                    cell.RowIndex = list2[i];
                    cell.ColumnName = this.preset.data.Columns[j].ColumnName;
                    cell.Value = dr[j].ToString();

                    cells.Add(cell);
                }
            }
            return cells;
        }

        /// <summary>
        /// Returns, for each row, the number of leading columns its layout uses: 1 +
        /// headerColumnCount + the layout's input count. Example: 4 header columns and 10 inputs
        /// give 15. With all set and backUpData present, the rows are read from the backup table.
        /// Each row's LayoutId must parse as an int and name a layout in layouts.
        /// </summary>
        public List<int> GetEditCellCountList(bool all)
        {
            List<int> editCounts = new List<int>();
            Dictionary<int, int> layoutCounts = new Dictionary<int, int>();
            DataTable dt;

            foreach (Layout lyt in layouts)
            {
                List<LayoutInputStruct> layoutOrder = lyt.GetCurrentChildLayout().GetInputOrder();
                layoutCounts[lyt.header.id] = 1 + this.headerColumnCount + layoutOrder.Count;
            }

            dt = this.preset.data;
            if (all)
            {
                if (backUpData != null)
                {
                    dt = backUpData.data;
                }
            }

            foreach (DataRow dr in dt.Rows)
            {
                if (dr[LayoutId] != null)
                {
                    editCounts.Add(layoutCounts[int.Parse(dr[LayoutId].ToString())]);
                }
            }
            return editCounts;
        }

        /// <summary>
        /// Applies saved sizes to the grid. Row heights are stored by row flag, so each flag is
        /// turned into a row index, and flags that no longer map to a row (index below 0) are
        /// skipped.
        /// </summary>
        private void GetGridSizeFromLayout()
        {
            Dictionary<int, int> hs = new Dictionary<int, int>();
            preset.rowHeights.ToList().ForEach(p =>
            {
                int rowIndex = preset.GetRowIndexFromRowFlag(p.Key);
                if (rowIndex >= 0)
                {
                    hs[rowIndex] = p.Value;
                }
            });
            presetPartnerGrid.SetRowHeight(hs);
            presetPartnerGrid.SetColumnWidth(preset.columnWidths);
        }

        /// <summary>
        /// Reverts the last step through undo.Undo, which reports the kind of step. A preset-table
        /// step rebuilds the grid and restores the selection and scroll position saved beforehand.
        /// A group step reloads the groups and their colours.
        /// </summary>
        private void DoUndo()
        {
            int vScrollPos;
            int hScrollPos;
            // With no current cell no row is made active again (-1). The selection is saved by row
            // flag, so it still lands on the same rows after undo reorders them.
            int currentRow = presetPartnerGrid.GetCurrentCell()?.Row.Index ?? -1;
            presetPartnerGrid.GetScrollPosition(out hScrollPos, out vScrollPos);

            List<long> rowFlags;
            List<string> columnKeys;
            List<Tuple<long, string>> selCells;
            presetPartnerGrid.GetSelectRowColumnCells_RowFlag(out rowFlags, out columnKeys, out selCells);

            MainUndoOperationEnum op = undo.Undo();
            if (op == MainUndoOperationEnum.AllPreset_ModifyPreset)
            {
                SetPresetToGridEx(true);
                InitAllCellEx();
                presetPartnerGrid.SetSelectRowColumnCells_RowFlag(rowFlags, columnKeys, selCells, currentRow);
                presetPartnerGrid.SetScrollPosition(hScrollPos, vScrollPos);
            }
            if (op == MainUndoOperationEnum.AllPreset_ModifyPresetGroup)
            {
                SetPresetGroupToForm();
                SetPresetGroupColor();
            }

            Task.Run(() =>
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            });

            ResetUndoRedoButton();
        }

        /// <summary>
        /// Reapplies the last undone step. The same state is saved and restored as in DoUndo, with
        /// undo.Redo used in place of undo.Undo.
        /// </summary>
        private void DoRedo()
        {
            int vScrollPos;
            int hScrollPos;
            int currentRow = presetPartnerGrid.GetCurrentCell()?.Row.Index ?? -1;
            presetPartnerGrid.GetScrollPosition(out hScrollPos, out vScrollPos);

            List<long> rowFlags;
            List<string> columnKeys;
            List<Tuple<long, string>> selCells;
            presetPartnerGrid.GetSelectRowColumnCells_RowFlag(out rowFlags, out columnKeys, out selCells);

            MainUndoOperationEnum op = undo.Redo();
            if (op == MainUndoOperationEnum.AllPreset_ModifyPreset)
            {
                SetPresetToGridEx(true);
                InitAllCellEx();
                presetPartnerGrid.SetSelectRowColumnCells_RowFlag(rowFlags, columnKeys, selCells, currentRow);
                presetPartnerGrid.SetScrollPosition(hScrollPos, vScrollPos);
            }
            if (op == MainUndoOperationEnum.AllPreset_ModifyPresetGroup)
            {
                SetPresetGroupToForm();
                SetPresetGroupColor();
            }

            Task.Run(() =>
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            });

            ResetUndoRedoButton();
        }

        private void undoButton_Click(object sender, EventArgs e)
        {
            DoUndo();
        }

        private void redoButton_Click(object sender, EventArgs e)
        {
            DoRedo();
        }

        private void printToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PrintPreset(false);
        }

        /// <summary>
        /// The print dialog gets its own copy of the table, taken after AcceptChanges, so it does
        /// not share this.preset.data with the grid.
        /// </summary>
        private void PrintPreset(bool isPrintGroup)
        {
            using PrintPresetForm frm = new PrintPresetForm();
            frm.IsAllPreset = true;
            this.preset.data.AcceptChanges();
            frm.PresetData = this.preset.data.Copy();
            frm.Lyts = layouts;
            frm.IsPrintGroup = isPrintGroup;
            frm.ShowDialog();
        }

        private void printCurAllButton_Click(object sender, EventArgs e)
        {
            OnlinePrint(OnlinePrintTypeEnum.CurrentLayout);
        }

        private void printAllButton_Click(object sender, EventArgs e)
        {
            OnlinePrint(OnlinePrintTypeEnum.All);
        }

        private bool AffirmPrint()
        {
            return true;
        }

        /// <summary>
        /// Checks the Pages column before online printing; when the preset is not online, every
        /// print passes. For each row, the layout with the same id in lytList is found. A row with
        /// no such layout, or with a different group when groupId &gt; 0, is skipped. A non-empty
        /// Pages value must be an int from 1 to maxPages. Otherwise a message is shown, the cell is
        /// focused and false is returned. Example with maxPages 99: "" passes, while "0" and "abc"
        /// fail.
        /// </summary>
        private bool CheckOnlineData(List<Layout> lytList, int groupId)
        {
            if (!isOnlinePreset) return true;

            for (int i = 0; i < this.preset.data.Rows.Count; i++)
            {
                DataRow dr = this.preset.data.Rows[i];
                string layoutId = dr[LayoutId].ToString();
                foreach (Layout lyt in lytList)
                {
                    string id = lyt.header.id.ToString();
                    if (id == layoutId)
                    {
                        int rowGroupId = this.preset.rowExtsDic[this.preset.GetRowFlagFromRowIndex(i)].groupId;
                        if (groupId > 0)
                        {
                            if (rowGroupId != groupId)
                            {
                                break;
                            }
                        }

                        string pagesText = dr[PagesColumnName].ToString();
                        if (pagesText != "")
                        {
                            int pages;
                            if (int.TryParse(pagesText, out pages))
                            {
                                if (pages <= 0 || pages > maxPages)
                                {
                                    MessageBox.Show("指定印字枚数に問題があります、印字しません。", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    presetPartnerGrid.SetCurrentCell(i, PagesColumnName);
                                    return false;
                                }
                            }
                            else
                            {
                                MessageBox.Show("指定印字枚数に問題があります、印字しません。", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                presetPartnerGrid.SetCurrentCell(i, PagesColumnName);
                                return false;
                            }
                        }
                        break;
                    }
                }
            }
            return true;
        }

        private void printGroupAllButton_Click(object sender, EventArgs e)
        {
            OnlinePrint(OnlinePrintTypeEnum.CurrentGroup);
        }

        /// <summary>
        /// SetSelAndPagesToAllData runs first. If a backup table exists, the working preset is
        /// disposed and the backup becomes this.preset before the online checks and the page
        /// collection read it. A failed preset-number or pages check cancels the close.
        /// </summary>
        private void PresetGroupForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            SetSelAndPagesToAllData();

            if (backUpData != null)
            {
                preset.Dispose();
                preset = backUpData;
                backUpData = null;
            }

            if (isOnlinePreset)
            {
                if (!CheckPresetNoAndPages())
                {
                    e.Cancel = true;
                    return;
                }
                GetOnlinePages();
            }

            // The modified flags are only ever set to true here, never cleared.
            if (undo.IsModifyPreset())
            {
                presetModified = true;
            }
            if (undo.IsModifyPresetGroup())
            {
                presetGroupModified = true;
            }
        }

        /// <summary>
        /// Builds the map from preset number to page count that replaces
        /// onlinePrintData.onlinePages. Only preset numbers from 1 to 999,999,999 are kept. An
        /// empty, non-numeric or out-of-range page value stores 0. Example with maxPages 10:
        /// PresetNo "12" with Pages "3" gives 12 -&gt; 3, and Pages "" gives 12 -&gt; 0. When two
        /// rows share a preset number, the later row wins.
        /// </summary>
        private void GetOnlinePages()
        {
            if (!isOnlinePreset) return;

            Dictionary<int, int> onlinePages = new Dictionary<int, int>();
            foreach (DataRow dr in this.preset.data.Rows)
            {
                string presetNoText = dr["PresetNo"] == null ? "" : dr["PresetNo"].ToString();
                int presetNo;
                if (int.TryParse(presetNoText, out presetNo))
                {
                    if (presetNo > 0 && presetNo < Math.Pow(10d, 9d))
                    {
                        string pagesText = dr[PagesColumnName] == null ? "0" : dr[PagesColumnName].ToString();
                        if (pagesText == "")
                        {
                            onlinePages[presetNo] = 0;
                        }
                        else
                        {
                            int pages;
                            if (int.TryParse(pagesText, out pages))
                            {
                                if (pages > 0 && pages <= maxPages)
                                {
                                    onlinePages[presetNo] = pages;
                                }
                                else
                                {
                                    onlinePages[presetNo] = 0;
                                }
                            }
                            else
                            {
                                onlinePages[presetNo] = 0;
                            }
                        }
                    }
                }
            }
            DataCenter.GetData().GetCurrentPartnerData().onlinePrintData.onlinePages = onlinePages;
        }
    }
}

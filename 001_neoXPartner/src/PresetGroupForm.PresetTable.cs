/*
 * Builds and drives the all-presets screen. On load it gathers every blank or print layout that
 * has a preset and merges their rows into one table keyed by row flag, with one input column for
 * each position up to the widest layout. It then shows that table in the grid and colors cells
 * from each row's layout and input errors. Picking a node in the group tree swaps the shown table:
 * `preset` becomes a filtered copy and `backUpData` holds the full table until the "all" node is
 * chosen again. Group edits follow a fixed order: reorder `pgMng.groups`, rebuild the tree,
 * reselect the node, then record undo.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;

namespace neoXPartner
{
    /// <summary>
    /// 全プリセット画面：表の作成と表示、プリセットグループ（分類）ツリー、画面の状態
    /// </summary>
    public partial class PresetGroupForm : CommonDialog, IUIAppColorSet, IFindAndReplaceForm
    {
        /// <summary>
        /// Text prefix that marks dragged grid data as preset rows. The tree only accepts drops
        /// whose text starts with it.
        /// </summary>
        private const string dragPresetRowsMark = "DragPresetRows 56bfaeec-8516-4586-b951-b2fce58a4ad7";
        private const string PagesCaption = "発行枚数";

        /// <summary>プリセットデータを編集したか（閉じた時点で確定）</summary>
        public bool PresetModified { get { return presetModified; } }
        /// <summary>プリセットグループを編集したか（閉じた時点で確定）</summary>
        public bool PresetGroupModified { get { return presetGroupModified; } }

        #region 画面

        /// <summary>
        /// Undo is set up only after the merged table exists, so the first undo record captures the
        /// loaded rows. After that, the grid selects the first row of the current layout, or of the
        /// first listed layout when the current one is not included.
        /// </summary>
        private void PresetGroupForm_Load(object sender, EventArgs e)
        {
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            this.Cursor = Cursors.WaitCursor;

            // 対象は、プリセットを持つ空欄レイアウトと印字レイアウト（閉じた後に書き戻す対象と同じ）
            layouts.Clear();
            foreach (Layout l in pdata.GetLayoutList().layouts)
            {
                if ((l.IsNoneLayout() || l.IsPrintLayout()) && pdata.GetPreset(l.header.id) != null)
                {
                    layouts.Add(l);
                }
            }
            // Online mode sets the column offset to 4 before the table is built. The extra pages
            // column sits ahead of PresetNo, and later index arithmetic depends on this offset.
            if (isOnlinePreset)
            {
                headerColumnCount = 4;
                InitOnlineMenu();
            }
            MakePresetTable(pdata);
            SetPresetNoList();
            CheckPresetNoList();

            undo = new AllPresetFormUndoMethod(this);
            undo.InitUndo();

            SetPresetGroupToForm();

            Layout cur = pdata.layoutManager.GetCurrentLayout();
            curLyt = layouts.Contains(cur) ? cur : (layouts.Count > 0 ? layouts[0] : null);
            curLayoutIndex = layouts.IndexOf(curLyt);

            SetPresetToGridEx(true);
            InitAllCellEx();
            if (curLyt != null)
            {
                // The scan stops at the first row whose layout ID matches, so the cursor lands on
                // that layout's topmost row.
                for (int i = 0; i < preset.data.Rows.Count; i++)
                {
                    if (preset.data.Rows[i][LayoutId].ToString() == curLyt.header.id.ToString())
                    {
                        presetPartnerGrid.SetCurrentCell(i, "PresetNo");
                        SelectLayout(curLyt, i, true);
                        break;
                    }
                }
            }
            ResetUndoRedoButton();
            ResetUI(UIAPPSettingManager.Setting);
            this.Cursor = Cursors.Default;
        }

        private void PresetGroupForm_Shown(object sender, EventArgs e)
        {
            presetPartnerGrid.Focus();
        }

        private void PresetGroupForm_SizeChanged(object sender, EventArgs e)
        {
            // Position and size are saved only for a visible, normal-state window, and not while
            // `auto` is set. This keeps minimized or maximized bounds out of the settings.
            if (auto || WindowState != FormWindowState.Normal || !Visible) return;
            AllPresetFormSetting.formX = Left;
            AllPresetFormSetting.formY = Top;
            AllPresetFormSetting.formWidth = Width;
            AllPresetFormSetting.formHeight = Height;
            AllPresetFormSetting.Write();
        }

        private void splitContainer1_Panel2_Resize(object sender, EventArgs e)
        {
            gridPanel.Refresh();
        }

        private void splitContainer1_SplitterMoving(object sender, SplitterCancelEventArgs e)
        {
            // Ends any in-progress cell edit before the panels resize, so the edit commits to the
            // table.
            presetPartnerGrid.EndEdit();
        }

        private void splitContainer1_SplitterMoved(object sender, SplitterEventArgs e)
        {
            if (auto) return;
            AllPresetFormSetting.presetSplitterDistance = splitContainer1.SplitterDistance;
            AllPresetFormSetting.Write();
        }

        /// <summary>
        /// オンライン画面の表のメニュー（複写・切取・貼付・発行枚数）を作る
        /// </summary>
        private void InitOnlineMenu()
        {
            // Builds the grid's context menu for online mode. The pages submenu offers fixed
            // counts 1 to 5, plus an entry for other values.
            copy = new ToolStripMenuItem("コピー", null, copy_Click);
            cut = new ToolStripMenuItem("切り取り", null, cut_Click);
            paste = new ToolStripMenuItem("貼り付け", null, paste_Click);
            page = new ToolStripMenuItem(PagesCaption);
            for (int i = 1; i <= 5; i++)
            {
                page.DropDownItems.Add(i.ToString(), null, page1_Click);
            }
            page.DropDownItems.Add("その他...", null, page2_Click);
            onlineMenu.Items.AddRange(new ToolStripItem[] { copy, cut, paste, page });
            onlineMenu.Opening += new CancelEventHandler(onlineMenu_Opening);
        }

        private void ResetUndoRedoButton()
        {
            // 元に戻す記録は別スレッドからも呼ばれるので、画面のスレッドで更新する
            if (InvokeRequired)
            {
                BeginInvoke(new Action(ResetUndoRedoButton));
                return;
            }
            // Both buttons stay disabled while `backUpData` is set. Example: with a group
            // selected, undo is off even when history exists.
            MainUndo mu = MainUndo.GetAllPresetUndo();
            // グループで絞り込んでいる間は元に戻さない（絞り込んだ表が記録されるため）
            undoButton.Enabled = backUpData == null && mu.IsEnableUndo();
            redoButton.Enabled = backUpData == null && mu.IsEnableRedo();
        }

        #endregion

        #region 表の作成と表示

        /// <summary>
        /// 対象レイアウトのプリセットを１つの表にまとめる。列は 行フラグ・レイアウトID・レイアウト名・(発行枚数)・PresetNo・入力項目
        /// </summary>
        private void MakePresetTable(PartnerData pdata)
        {
            // Takes the largest input count across the layouts, so the table has enough Item
            // columns for the widest layout. Rows of narrower layouts leave the extra cells empty.
            int inputCount = 0;
            foreach (Layout l in layouts)
            {
                inputCount = Math.Max(inputCount, l.GetCurrentChildLayout().GetInputOrder().Count);
            }

            AllPresetDataTable t = new AllPresetDataTable();
            t.data.Columns.Add(new DataColumn("Preset_Row_Flag", typeof(long)));
            t.data.Columns.Add(new DataColumn(LayoutId) { Caption = LayoutId });
            t.data.Columns.Add(new DataColumn(LayoutName) { Caption = LayoutCaption });
            if (isOnlinePreset)
            {
                t.data.Columns.Add(new DataColumn(PagesColumnName) { Caption = PagesCaption });
            }
            t.data.Columns.Add(new DataColumn("PresetNo") { Caption = PartnerRes.PresetNoColumnKey });
            for (int i = 0; i < inputCount; i++)
            {
                t.data.Columns.Add(new DataColumn(GetInputColumnName(i)) { Caption = (i + 1).ToString() });
            }
            // Each column gets its own error map (row flag to flag value), which `SetCellError`
            // and `InitAllCellEx` later read and update.
            foreach (DataColumn col in t.data.Columns)
            {
                t.errCellDics[col.ColumnName] = new Dictionary<long, bool>();
            }

            Dictionary<int, int> onlinePages = pdata.onlinePrintData.onlinePages;
            EncodeTransfer et = DataCenter.GetET();
            foreach (Layout l in layouts)
            {
                Preset pst = pdata.GetPreset(l.header.id);
                // プリセット画面でグループ表示中なら、全行を持つ控えから読む
                DataTable src = pst.backupPresetData ?? pst.data;
                Dictionary<long, PresetRowExt> exts = pst.backupPresetData != null ? pst.backupPresetExt : pst.rowExtsDic;
                ChildLayout clyt = l.GetCurrentChildLayout();
                List<LayoutInputStruct> inputs = clyt.GetInputOrder();
                int added = 0;
                foreach (DataRow sr in src.Rows)
                {
                    long flag = (long)sr["Preset_Row_Flag"];
                    PresetRowExt ext = exts.ContainsKey(flag) ? exts[flag] : null;
                    bool hasData = sr["PresetNo"].ToString() != "" || (ext != null && ext.groupId > 0);
                    foreach (LayoutInputStruct ip in inputs)
                    {
                        if (src.Columns.Contains(ip.id) && sr[ip.id].ToString() != "") hasData = true;
                    }
                    // 空行は読み込まない（レイアウトごとに最低１行は残す）
                    if (!hasData && (added > 0 || sr != src.Rows[src.Rows.Count - 1])) continue;

                    DataRow r = t.data.NewRow();
                    r["Preset_Row_Flag"] = flag;
                    r[LayoutId] = l.header.id.ToString();
                    r[LayoutName] = l.header.caption;
                    r["PresetNo"] = sr["PresetNo"].ToString();
                    if (isOnlinePreset)
                    {
                        int no, pages;
                        // The page count is looked up by PresetNo as an integer. Example: PresetNo
                        // "12" with `onlinePages[12] = 3` gives "3". A non-numeric PresetNo, a
                        // missing entry or a count of 0 gives "".
                        r[PagesColumnName] = int.TryParse(r["PresetNo"].ToString(), out no) && onlinePages.TryGetValue(no, out pages) && pages > 0 ? pages.ToString() : "";
                    }
                    for (int i = 0; i < inputs.Count; i++)
                    {
                        string v = src.Columns.Contains(inputs[i].id) ? sr[inputs[i].id].ToString() : "";
                        r[GetInputColumnName(i)] = v;
                        LayoutItemBase item = clyt.items[inputs[i].id];
                        string err;
                        // Non-empty values are checked against the layout item. A failure marks
                        // that row flag and column as an error cell, which `InitAllCellEx` later
                        // paints.
                        if (v != "" && item != null && !item.CheckData(v, out err, et))
                        {
                            t.SetCellError(flag, GetInputColumnName(i), true);
                        }
                    }
                    t.data.Rows.Add(r);
                    // Rows without an extension get a fresh one from the layout. The table stores
                    // a copy, so edits here do not change the preset's own dictionary.
                    if (ext == null)
                    {
                        ext = new PresetRowExt();
                        l.MakeAPresetRowExt(ext);
                    }
                    t.rowExtsDic[flag] = ext.Copy();
                    if (pst.preset_rowHeights.ContainsKey(flag))
                    {
                        t.rowHeights[flag] = pst.preset_rowHeights[flag];
                    }
                    added++;
                }
            }
            // Accepting changes leaves every loaded row Unchanged. The previous table is disposed
            // only after the new one is fully built.
            t.data.AcceptChanges();
            if (preset != null)
            {
                preset.Dispose();
            }
            preset = t;
        }

        private static string GetInputColumnName(int index)
        {
            // Maps a zero-based input position to a column name, for example 0 to "Item1".
            return "Item" + (index + 1).ToString();
        }

        /// <summary>
        /// 表をグリッドに表示する
        /// </summary>
        private void SetPresetToGridEx(bool setGridSize)
        {
            // Rebinds the grid to the current `preset` table, which may be the full table or a
            // group-filtered copy. It then hides the row-flag and layout-ID columns and reapplies
            // captions, colors and read-only state.
            presetPartnerGrid.Table = preset.data;
            presetPartnerGrid.RefreshData();
            presetPartnerGrid.SetColumnVisible("Preset_Row_Flag", false);
            presetPartnerGrid.SetColumnVisible(LayoutId, false);
            presetPartnerGrid.SetColumnReadOnly(LayoutName, true);
            presetPartnerGrid.EnableAddRow = false;
            presetPartnerGrid.PasteNewRow = true;

            if (curLyt != null)
            {
                ResetColumnCaptions(curLyt);
                ResetTableColumn(curLyt);
                SetImagePresetColumn(curLyt);
            }
            ResetCellReadonly();
            if (setGridSize)
            {
                GetGridSizeFromLayout();
                presetPartnerGrid.InitGridSize();
            }
            SetPresetGroupColor();
            ResetGridReadOnly();
        }

        /// <summary>
        /// 入力項目の列見出しを、指定レイアウトの入力項目名にする
        /// </summary>
        private void ResetColumnCaptions(Layout lyt)
        {
            List<LayoutInputStruct> inputs = lyt.GetCurrentChildLayout().GetInputOrder();
            // Input columns start right after the header columns: flag, ID, name, the optional
            // pages column, and PresetNo. With the online offset of 4, column 5 maps to input 0.
            // Columns beyond this layout's inputs get an empty caption.
            for (int i = 1 + headerColumnCount; i < preset.data.Columns.Count; i++)
            {
                int n = i - 1 - headerColumnCount;
                preset.data.Columns[i].Caption = n < inputs.Count ? inputs[n].caption : "";
                presetPartnerGrid.RenameColumn(preset.data.Columns[i].ColumnName, preset.data.Columns[i].Caption);
            }
            presetPartnerGrid.UpdateData();
        }

        /// <summary>
        /// 編集できるかどうかをグリッドに設定する。グループで絞り込んだ表は発行枚数だけ編集できる
        /// </summary>
        private void ResetGridReadOnly()
        {
            bool canEdit = DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditPreset();
            // There are three cases. On the full table, editing follows the edit permission. On a
            // filtered online table, only the pages column is editable. On a filtered non-online
            // table, the grid is read-only and shows the other menu.
            if (backUpData == null)
            {
                presetPartnerGrid.ReadOnly = !canEdit;
                if (isOnlinePreset)
                {
                    foreach (DataColumn col in preset.data.Columns)
                    {
                        // On the full online table, only the layout name column stays read-only.
                        presetPartnerGrid.SetColumnReadOnly(col.ColumnName, col.ColumnName == LayoutName);
                    }
                }
                presetPartnerGrid.ContextMenuStrip = isOnlinePreset ? onlineMenu : presetContextMenuStrip;
            }
            else if (isOnlinePreset)
            {
                presetPartnerGrid.ReadOnly = !canEdit;
                foreach (DataColumn col in preset.data.Columns)
                {
                    presetPartnerGrid.SetColumnReadOnly(col.ColumnName, col.ColumnName != PagesColumnName);
                }
                presetPartnerGrid.ContextMenuStrip = onlineMenu;
            }
            else
            {
                presetPartnerGrid.ReadOnly = true;
                presetPartnerGrid.ContextMenuStrip = onlinePrint;
            }
        }

        /// <summary>
        /// 入力エラーのセルと、行のレイアウトに無い列のセルの背景色を付ける
        /// </summary>
        private void InitAllCellEx()
        {
            // Builds a map from layout ID to input count, then shades each row's cells past its
            // own layout's inputs. Example with the online offset of 4: a layout with 2 inputs
            // shades from column 7 (Item3) onward.
            ShowPresetNoCell(false);
            Dictionary<int, int> inputCounts = new Dictionary<int, int>();
            foreach (Layout l in layouts)
            {
                inputCounts[l.header.id] = l.GetCurrentChildLayout().GetInputOrder().Count;
            }
            for (int i = 0; i < preset.data.Rows.Count; i++)
            {
                int id, count;
                if (!int.TryParse(preset.data.Rows[i][LayoutId].ToString(), out id) || !inputCounts.TryGetValue(id, out count)) continue;
                for (int j = 1 + headerColumnCount + count; j < preset.data.Columns.Count; j++)
                {
                    presetPartnerGrid.SetCellBackColor(preset.data.Columns[j].ColumnName, i, lytEmpytCellColor);
                }
            }
            // Error entries are applied by row flag. An entry set to true paints the error color.
            // An entry set to false resets the cell to the empty color and is removed. Iterating a
            // `ToList` copy lets entries be removed during the loop. PresetNo is skipped here
            // because `ShowPresetNoCell` handles it.
            foreach (KeyValuePair<string, Dictionary<long, bool>> kv in preset.errCellDics)
            {
                if (kv.Key == "PresetNo" || !preset.data.Columns.Contains(kv.Key)) continue;
                foreach (long flag in kv.Value.Keys.ToList())
                {
                    int index = preset.GetRowIndexFromRowFlag(flag);
                    if (index < 0) continue;
                    if (kv.Value[flag])
                    {
                        presetPartnerGrid.SetCellBackColor(kv.Key, index, presetPartnerGrid.errorCellColor);
                    }
                    else
                    {
                        presetPartnerGrid.SetCellBackColor(kv.Key, index, presetPartnerGrid.GetEmptyCellBackColor());
                        kv.Value.Remove(flag);
                    }
                }
            }
        }

        /// <summary>
        /// 検索・置換の対象にしない列（行フラグ・レイアウトID・レイアウト名）
        /// </summary>
        private bool IsDataColumn(int columnIndex)
        {
            // Returns true both for out-of-range indexes and for the flag, ID and name columns, so
            // callers treat all of these as columns to skip.
            if (columnIndex < 0 || columnIndex >= preset.data.Columns.Count) return true;
            string name = preset.data.Columns[columnIndex].ColumnName;
            return name == "Preset_Row_Flag" || name == LayoutId || name == LayoutName;
        }

        /// <summary>
        /// 行 rowIndex のレイアウトを現在のレイアウトにしてプレビューを更新する。
        /// isResetColumn が true なら、列見出しと選択肢もそのレイアウトに合わせる
        /// </summary>
        private void SelectLayout(Layout lyt, int rowIndex, bool isResetColumn)
        {
            // The row's own layout ID takes priority over `lyt`. `lyt` is used only when the row
            // index is out of range, the ID does not parse, or no layout has that ID.
            Layout rowLyt = lyt;
            int id;
            if (rowIndex >= 0 && rowIndex < preset.data.Rows.Count && int.TryParse(preset.data.Rows[rowIndex][LayoutId].ToString(), out id))
            {
                rowLyt = GetLayoutFromId(id) ?? lyt;
            }
            if (rowLyt == null) return;
            bool changed = curLyt != rowLyt;
            curLyt = rowLyt;
            curLayoutIndex = layouts.IndexOf(rowLyt);
            // Captions, columns and the image column are rebuilt only when the layout actually
            // changes, so moving between rows of the same layout refreshes just the row.
            if (changed && isResetColumn)
            {
                ResetColumnCaptions(rowLyt);
                ResetTableColumn(rowLyt);
                SetImagePresetColumn(rowLyt);
            }
            RefreshRow(rowLyt, rowIndex);
        }

        /// <summary>
        /// グループで絞り込んだ表で変えた発行枚数を、全データの表に戻す
        /// </summary>
        private void SetSelAndPagesToAllData()
        {
            // Rows are matched by row flag rather than by index, because filtering removes rows
            // and shifts indexes. Filtered rows whose flag is missing from the full table are
            // skipped.
            if (backUpData == null || !isOnlinePreset) return;
            for (int i = 0; i < preset.data.Rows.Count; i++)
            {
                int index = backUpData.GetRowIndexFromRowFlag(preset.GetRowFlagFromRowIndex(i));
                if (index >= 0)
                {
                    backUpData.data.Rows[index][PagesColumnName] = preset.data.Rows[i][PagesColumnName];
                }
            }
        }

        #endregion

        #region プリセットグリッドのイベント

        private void presetPartnerGrid_RowSelected(object sender, RowSelectedEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= preset.data.Rows.Count) return;
            SelectLayout(curLyt, e.RowIndex, true);
        }

        private void presetPartnerGrid_RowHeightChanged(object sender, RowEventArgs e)
        {
            // Row heights are recorded only on the full table. A height equal to the default
            // removes the entry, so the map holds only custom heights.
            if (backUpData != null) return;
            long flag = (long)e.Row.Cells["Preset_Row_Flag"].Value;
            if (e.Row.Height == PartnerGrid.GetRowHeightDefault())
            {
                preset.rowHeights.Remove(flag);
            }
            else
            {
                preset.rowHeights[flag] = e.Row.Height;
            }
            undo.ModifyPreset();
            ResetUndoRedoButton();
        }

        private void presetPartnerGrid_ColumnWidthChanged(object sender, EventArgs e)
        {
            // Column widths are recorded only on the full table, as one snapshot of all widths.
            if (backUpData != null) return;
            preset.columnWidths = presetPartnerGrid.GetColumnWidth();
            undo.ModifyPreset();
            ResetUndoRedoButton();
        }

        private void presetPartnerGrid_NewRowAdd(object sender, PartnerGrid.NewRowEventArgs e)
        {
            // A new row takes the current layout, or else the last listed layout. Rows with a flag
            // of 0 or less are ignored. The row then gets a fresh extension plus the layout's ID
            // and name.
            Layout lyt = curLyt ?? (layouts.Count > 0 ? layouts[layouts.Count - 1] : null);
            if (lyt == null || e.flag <= 0) return;
            PresetRowExt rowExt = new PresetRowExt();
            lyt.MakeAPresetRowExt(rowExt);
            preset.rowExtsDic[e.flag] = rowExt;
            int index = preset.GetRowIndexFromRowFlag(e.flag);
            if (index >= 0)
            {
                preset.data.Rows[index][LayoutId] = lyt.header.id.ToString();
                preset.data.Rows[index][LayoutName] = lyt.header.caption;
            }
            undo.ModifyPreset();
            ResetUndoRedoButton();
        }

        private void presetPartnerGrid_FindAndReplace(object sender, EventArgs e)
        {
            ShowFindAndReplaceForm();
        }

        /// <summary>
        /// 絞り込み中に読み取り専用のセルをダブルクリックしたら、全データ表示に戻してそのセルを編集する
        /// </summary>
        private void presetPartnerGrid_ReadOnlyDoubleClick(object sender, CellEditEventArgs e)
        {
            if (!DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditPreset()) return;
            if (e.Cell == null || e.Cell.RowIndex < 0 || backUpData == null) return;
            long flag = preset.GetRowFlagFromRowIndex(e.Cell.RowIndex);
            string fieldName = e.Cell.ColumnName;

            // Selecting the "all" node runs `presetGroup_AfterSelect`, which replaces `preset`
            // with the full table. The row index is therefore looked up again by flag before the
            // cell is activated.
            presetGroup.ActiveNode = null;
            presetGroup.Nodes[0].Selected = true;

            int rowIndex = preset.GetRowIndexFromRowFlag(flag);
            if (rowIndex < 0) return;
            presetPartnerGrid.ClearSelected();
            presetPartnerGrid.SetCellState(fieldName, rowIndex, true);
            presetPartnerGrid.SetActiveCell(rowIndex, fieldName);
            presetPartnerGrid.BeginEdit();
        }

        #endregion

        #region プリセットグループ

        /// <summary>
        /// グループの一覧をツリーに表示する（先頭の「全て」と最後の「未分類」は残す）
        /// </summary>
        private void SetPresetGroupToForm()
        {
            PartnerData p = DataCenter.GetData().GetCurrentPartnerData();
            // The flag stops `presetGroup_AfterSelect` from filtering while nodes are removed and
            // inserted.
            autoSelectPresetGroup = true;
            // Removes every node between the first ("all") and the last ("unclassified"), going
            // backwards so the indexes stay valid.
            for (int i = presetGroup.Nodes.Count - 2; i >= 1; i--)
            {
                presetGroup.Nodes.RemoveAt(i);
            }
            foreach (PresetGroup g in pgMng.groups)
            {
                // Groups tied to a different system are skipped. A child is added only if its
                // owner's node already exists, so `pgMng.groups` must list owners before their
                // children, as `SortGroupsByOwner` arranges.
                if (g.group.system != DataSystemEnum.None && g.group.system != p.currentSystemId) continue;
                UltraTreeNode owner = g.group.ownerId > 0 ? presetGroup.GetNodeByKey(g.group.ownerId.ToString()) : null;
                if (g.group.ownerId > 0 && owner == null) continue;
                // The caption shows `csvId` when it is nonzero, and the group ID otherwise.
                // Example: id 7 with csvId 0 gives "[ID: 7]".
                int grpId = (g.group.csvId == 0) ? g.group.id : g.group.csvId;
                UltraTreeNode node = new UltraTreeNode(g.group.id.ToString(), g.group.caption + $"[ID: {grpId}]");
                if (owner == null)
                {
                    // Inserting before the last node keeps "unclassified" at the end.
                    presetGroup.Nodes.Insert(presetGroup.Nodes.Count - 1, node);
                }
                else
                {
                    owner.Nodes.Insert(owner.Nodes.Count, node);
                }
                node.Override.NodeAppearance.Image = presetGroupColors.GetImage(g.group.groupColor);
            }
            presetGroup.Nodes[0].ExpandAll();
            autoSelectPresetGroup = false;
        }

        /// <summary>
        /// 行見出しをグループの色にする
        /// </summary>
        private void SetPresetGroupColor()
        {
            Dictionary<int, Color> groupColors = new Dictionary<int, Color>();
            foreach (PresetGroup g in pgMng.groups)
            {
                groupColors[g.group.id] = g.group.groupColor;
            }
            // All row headers are first reset to AliceBlue. Rows whose group ID is positive and
            // known then get that group's color, so rows of deleted or unknown groups stay at the
            // default.
            presetPartnerGrid.SetRowHeaderColor(Color.AliceBlue, true);
            for (int i = 0; i < preset.data.Rows.Count; i++)
            {
                long flag = preset.GetRowFlagFromRowIndex(i);
                int groupId = preset.rowExtsDic.ContainsKey(flag) ? preset.rowExtsDic[flag].groupId : 0;
                Color c;
                if (groupId > 0 && groupColors.TryGetValue(groupId, out c))
                {
                    presetPartnerGrid.SetRowHeaderColor(i, c, false);
                }
            }
        }

        /// <summary>
        /// ノードに当たるグループID（配下を含む）。「未分類」は 0 以下を表す空のリスト
        /// </summary>
        private List<int> GetNodeGroupIds(UltraTreeNode node)
        {
            List<int> ids = new List<int>();
            int id;
            // Node keys are group IDs as text. A key that does not parse, or an unknown group,
            // gives an empty list; the "unclassified" case is handled separately by the caller. A
            // known group yields its own ID plus every descendant from `GetAllLeafs`.
            if (int.TryParse(node.Key, out id))
            {
                PresetGroup g = pgMng.GetGroup(id);
                if (g != null)
                {
                    ids.Add(id);
                    foreach (PresetGroup leaf in pgMng.GetAllLeafs(g))
                    {
                        ids.Add(leaf.group.id);
                    }
                }
            }
            return ids;
        }

        /// <summary>
        /// 選んだグループの行だけを表示する（「全て」なら全行）
        /// </summary>
        private void presetGroup_AfterSelect(object sender, SelectEventArgs e)
        {
            if (autoSelectPresetGroup) return;
            if (presetGroup.SelectedNodes.Count != 1) return;
            UltraTreeNode node = presetGroup.SelectedNodes[0];
            presetPartnerGrid.EndEdit();

            // Pages edited in the filtered view are copied back first, and the full table is
            // restored before any new filter. This way filtering always starts from the full
            // table, never from an earlier filtered one.
            SetSelAndPagesToAllData();
            if (backUpData != null)
            {
                preset.Dispose();
                preset = backUpData;
                backUpData = null;
            }
            if (node != presetGroup.Nodes[0])
            {
                // The last node keeps only rows with a group ID of 0 or less. Any other node keeps
                // rows whose group ID is in the node's subtree. The loop runs backwards because
                // rows are removed by index.
                bool isNotGroup = node == presetGroup.Nodes[presetGroup.Nodes.Count - 1];
                List<int> ids = GetNodeGroupIds(node);
                AllPresetDataTable filtered = preset.Copy();
                for (int i = filtered.data.Rows.Count - 1; i >= 0; i--)
                {
                    long flag = filtered.GetRowFlagFromRowIndex(i);
                    int groupId = filtered.rowExtsDic.ContainsKey(flag) ? filtered.rowExtsDic[flag].groupId : 0;
                    if (isNotGroup ? groupId > 0 : !ids.Contains(groupId))
                    {
                        filtered.data.Rows.RemoveAt(i);
                    }
                }
                filtered.data.AcceptChanges();
                // The full table moves to `backUpData` and the filtered copy becomes `preset`.
                // This pair is what disables undo and row-height or width recording until "all" is
                // selected again.
                backUpData = preset;
                preset = filtered;
            }
            SetPresetToGridEx(true);
            InitAllCellEx();
            ResetUndoRedoButton();
            oldNode = node;
        }

        private void presetGroup_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (isOnlinePreset || presetGroup.SelectedNodes.Count != 1) return;
            if (!DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditAll()) return;
            RenameGroup();
        }

        private bool IsPresetRowsDrag(DragEventArgs e)
        {
            // Row drags onto groups are refused in online mode and without preset edit permission.
            if (isOnlinePreset) return false;
            if (!DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditPreset()) return false;
            if (!e.Data.GetDataPresent(DataFormats.Text)) return false;
            string data = e.Data.GetData(DataFormats.Text) as string;
            return data != null && data.StartsWith(dragPresetRowsMark);
        }

        private void presetGroup_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = IsPresetRowsDrag(e) ? DragDropEffects.Move : DragDropEffects.None;
        }

        private void presetGroup_DragOver(object sender, DragEventArgs e)
        {
            if (!IsPresetRowsDrag(e))
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            UltraTreeNode node = presetGroup.GetNodeFromPoint(presetGroup.PointToClient(new Point(e.X, e.Y)));
            // Dropping is allowed on any node except the first ("all") and empty space.
            e.Effect = (node == null || node == presetGroup.Nodes[0]) ? DragDropEffects.None : DragDropEffects.Move;
        }

        /// <summary>
        /// ドラッグした行を、落とした先のグループに登録する（「未分類」なら登録を外す）
        /// </summary>
        private void presetGroup_DragDrop(object sender, DragEventArgs e)
        {
            if (!IsPresetRowsDrag(e)) return;
            // After the prefix comes a tab-separated list of grid row indexes. Example: the prefix
            // followed by "0\t3" moves rows 0 and 3. Entries that do not parse or are out of range
            // are skipped.
            string data = (e.Data.GetData(DataFormats.Text) as string).Replace(dragPresetRowsMark, "");
            UltraTreeNode dest = presetGroup.GetNodeFromPoint(presetGroup.PointToClient(new Point(e.X, e.Y)));
            if (dest == null || dest == presetGroup.Nodes[0]) return;
            short groupId = 0;
            int id;
            // Dropping on the last node sets the group ID to 0 (unclassified). Otherwise the node
            // key is parsed as the group ID and stored as a short.
            if (dest != presetGroup.Nodes[presetGroup.Nodes.Count - 1])
            {
                if (!int.TryParse(dest.Key, out id)) return;
                groupId = (short)id;
            }
            bool modify = false;
            foreach (string s in data.Split(new[] { '\t' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int row;
                if (!int.TryParse(s, out row) || row < 0 || row >= preset.data.Rows.Count) continue;
                long flag = preset.GetRowFlagFromRowIndex(row);
                // Only rows whose group actually changes count. With no change, no undo record is
                // made and colors are not refreshed.
                if (preset.rowExtsDic.ContainsKey(flag) && preset.rowExtsDic[flag].groupId != groupId)
                {
                    preset.rowExtsDic[flag].groupId = groupId;
                    modify = true;
                }
            }
            presetPartnerGrid.Drag = false;
            if (!modify) return;
            SetPresetGroupColor();
            undo.ModifyPreset();
            ResetUndoRedoButton();
        }

        /// <summary>
        /// グループメニュー（0:新規 1:削除 2:変更 3:上へ 4:下へ 5:移動先）の使用可否
        /// </summary>
        private void presetGroupMenu_Opening(object sender, CancelEventArgs e)
        {
            bool edit = DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditAll();
            UltraTreeNode node = presetGroup.SelectedNodes.Count == 1 ? presetGroup.SelectedNodes[0] : null;
            bool isGroup = node != null && node != presetGroup.Nodes[0] && node != presetGroup.Nodes[presetGroup.Nodes.Count - 1];
            PresetGroup g = isGroup ? pgMng.GetGroup(int.Parse(node.Key)) : null;

            // A group can be added when there are fewer than 100 groups and the target is "all",
            // nothing selected, or a group with fewer than 4 owners above it.
            bool canAdd = edit && pgMng.groups.Count < 100 && (node == null || node == presetGroup.Nodes[0] || (g != null && pgMng.GetOwners(g).Count < 4));
            presetGroupMenu.Items[0].Enabled = canAdd;
            presetGroupMenu.Items[1].Enabled = edit && g != null;
            presetGroupMenu.Items[2].Enabled = edit && g != null;

            bool canUp = false, canDown = false;
            if (edit && g != null)
            {
                // At the top level, the first and last nodes are fixed. Example with [all, A, B,
                // unclassified] and count 4: A at index 1 can only move down (1 ≤ 1), and B at
                // index 2 can only move up (2 ≥ 2). Children may move anywhere among their
                // siblings.
                TreeNodesIndex(node, out int index, out int count);
                if (node.Parent == null)
                {
                    canUp = index >= 2;
                    canDown = index <= count - 3;
                }
                else
                {
                    canUp = index > 0;
                    canDown = index < count - 1;
                }
            }
            presetGroupMenu.Items[3].Enabled = canUp;
            presetGroupMenu.Items[4].Enabled = canDown;

            ToolStripMenuItem moveMenu = (ToolStripMenuItem)presetGroupMenu.Items[5];
            moveMenu.DropDownItems.Clear();
            if (edit && g != null)
            {
                // A nested group gets a "top level" target with tag 0, then one entry per group
                // that `GetEnableLinkTo` allows. The tag carries the target owner ID.
                if (g.group.ownerId != 0)
                {
                    moveMenu.DropDownItems.Add(PartnerRes.PresetGroupAll, null, moveGroup_Click).Tag = 0;
                }
                foreach (PresetGroup to in pgMng.GetEnableLinkTo(g))
                {
                    moveMenu.DropDownItems.Add(to.group.caption, null, moveGroup_Click).Tag = to.group.id;
                }
            }
            moveMenu.Enabled = moveMenu.DropDownItems.Count > 0;
        }

        private void TreeNodesIndex(UltraTreeNode node, out int index, out int count)
        {
            // Finds the node's position among its siblings by key, using the tree's root
            // collection for top-level nodes. Returns -1 if no sibling matches.
            index = -1;
            count = node.Parent == null ? presetGroup.Nodes.Count : node.Parent.Nodes.Count;
            for (int i = 0; i < count; i++)
            {
                UltraTreeNode n = node.Parent == null ? presetGroup.Nodes[i] : node.Parent.Nodes[i];
                if (n.Key == node.Key)
                {
                    index = i;
                    break;
                }
            }
        }

        /// <summary>
        /// グループを指定グループの配下（Tag が 0 なら最上位）へ付け替える
        /// </summary>
        private void moveGroup_Click(object sender, EventArgs e)
        {
            ToolStripItem m = sender as ToolStripItem;
            if (m == null || presetGroup.SelectedNodes.Count != 1) return;
            int id;
            if (!int.TryParse(presetGroup.SelectedNodes[0].Key, out id)) return;
            PresetGroup g = pgMng.GetGroup(id);
            if (g == null) return;
            // Changing the owner ID alone does not move the node. The group list is reordered, the
            // tree rebuilt and the node reselected before undo is recorded.
            g.group.ownerId = (int)m.Tag;
            SortGroupsByOwner();
            SetPresetGroupToForm();
            SelectGroupNode(id);
            undo.ModifyPresetGroup();
            ResetUndoRedoButton();
        }

        /// <summary>
        /// グループの並びを、親の後にその配下が続く順に直す
        /// </summary>
        private void SortGroupsByOwner()
        {
            // Each group with no existing owner is added first, followed by all its descendants in
            // `GetAllLeafs` order, so parents precede children. This is the order the tree rebuild
            // needs.
            List<PresetGroup> ordered = new List<PresetGroup>();
            foreach (PresetGroup g in pgMng.groups)
            {
                if (g.group.ownerId > 0 && pgMng.GetGroup(g.group.ownerId) != null) continue;
                ordered.Add(g);
                ordered.AddRange(pgMng.GetAllLeafs(g));
            }
            pgMng.groups = ordered;
        }

        private void SelectGroupNode(int id)
        {
            UltraTreeNode node = presetGroup.GetNodeByKey(id.ToString());
            if (node == null) return;
            // Selects the node without triggering filtering, so the grid keeps its current table.
            autoSelectPresetGroup = true;
            presetGroup.ActiveNode = null;
            node.Selected = true;
            autoSelectPresetGroup = false;
        }

        private void menuNewGroup_Click(object sender, EventArgs e)
        {
            PartnerData p = DataCenter.GetData().GetCurrentPartnerData();
            UltraTreeNode node = presetGroup.SelectedNodes.Count == 1 ? presetGroup.SelectedNodes[0] : null;
            int ownerId = 0;
            // The selected node becomes the new group's owner unless it is "all" or nothing is
            // selected. A key that does not parse leaves the owner at 0.
            if (node != null && node != presetGroup.Nodes[0])
            {
                int.TryParse(node.Key, out ownerId);
            }
            PresetGroup g = new PresetGroup();
            g.group.id = pgMng.GetAId();
            // A non-positive ID from `GetAId` aborts creation before the dialog opens.
            if (g.group.id <= 0) return;
            g.group.caption = pgMng.GetAName();
            g.group.system = p.currentSystemId;
            g.group.ownerId = ownerId;

            using SetPresetGroupForm form = new SetPresetGroupForm();
            form.Pgroup = g;
            // The dialog receives every existing caption and CSV ID, which it can use for
            // duplicate checks.
            foreach (PresetGroup pg in pgMng.groups)
            {
                form.ExistId.Add(pg.group.caption);
                form.CsvIds.Add(pg.group.csvId);
            }
            if (form.ShowDialog() != DialogResult.OK) return;

            // The group is added only after the dialog returns OK. It is then placed under its
            // owner, the tree is rebuilt and the new node is selected.
            pgMng.groups.Add(g);
            SortGroupsByOwner();
            SetPresetGroupToForm();
            SelectGroupNode(g.group.id);
            undo.ModifyPresetGroup();
            ResetUndoRedoButton();
        }

        private void menuDeleteGroup_Click(object sender, EventArgs e)
        {
            if (presetGroup.SelectedNodes.Count != 1) return;
            int id;
            if (!int.TryParse(presetGroup.SelectedNodes[0].Key, out id)) return;
            PresetGroup g = pgMng.GetGroup(id);
            if (g == null) return;
            // The ID list includes all descendants, so deleting a group also deletes its
            // subgroups. The confirmation dialog defaults to No.
            List<int> ids = GetNodeGroupIds(presetGroup.SelectedNodes[0]);
            if (MessageBox.Show(this, g.group.caption, PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNo,
                MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes) return;

            // 全データ表示に戻してから、削除するグループの行を未分類にする
            presetGroup.ActiveNode = null;
            // Selecting the "all" node first puts the full table back in `preset`, so clearing
            // group IDs reaches every row, not only the filtered ones.
            presetGroup.Nodes[0].Selected = true;
            bool rowModify = false;
            foreach (PresetRowExt ext in preset.rowExtsDic.Values)
            {
                if (ids.Contains(ext.groupId))
                {
                    ext.groupId = 0;
                    rowModify = true;
                }
            }
            pgMng.groups.RemoveAll(a => ids.Contains(a.group.id));
            SetPresetGroupToForm();
            SetPresetGroupColor();
            undo.ModifyPresetGroup();
            // A separate preset undo record is made only when some row actually lost its group.
            if (rowModify)
            {
                undo.ModifyPreset();
            }
            ResetUndoRedoButton();
        }

        #endregion
    }
}

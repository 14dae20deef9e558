/*
 * Keeps the preset grid and its group side tree in step. Dropping grid rows on a tree node
 * rewrites their group id. Selecting a node reloads the grid with that node's group data and
 * reselects the row that was current before. LoadPresetGroup rebuilds the tree from the group
 * manager: the first and last nodes are fixed and survive every reload, and group nodes keyed by
 * their id text sit between them or under their owner's node. The oldNode field, set on selection,
 * tells the drop handler whether to record an undo step; the rest applies theme settings, tracks
 * duplicate-value cells and syncs read-only state.
 */
using Infragistics.Win.UltraWinTree;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    public partial class PresetControl : CheckControl, IUIAppColorSet
    {
        /// <summary>
        /// Moves the dropped preset rows into the group of the node they are dropped on.
        /// </summary>
        private void GroupTree_DragDrop(object sender, DragEventArgs e)
        {
            PartnerData p = DataCenter.GetData().GetCurrentPartnerData();
            // When preset editing is not enabled, the drop is ignored before any data is read.
            if (!p.passwordManager.IsEnableEditPreset()) return;

            PresetGroupManager manager = p.presetGroupManager;
            MainFormNeoX form = MainFormNeoX.GetForm();
            LayoutControl control = form.GetLayoutControl();
            Layout currLayout = p.layoutManager.GetCurrentLayout();
            ChildLayout currChildLayout = currLayout.GetCurrentChildLayout();
            Preset currPreset = p.GetPreset(currLayout.header.id);
            // Without a preset for the current layout there are no rows to regroup, so the drop
            // does nothing.
            if (currPreset == null) return;

            // The empty catch makes any exception end the handler quietly, with no tree text
            // refresh and no undo step.
            try
            {
                //读取拖拽过来的数据
                string data = e.Data.GetData(DataFormats.Text).ToString();
                if (data == null) return;
                // Only text that begins with this fixed marker is treated as dragged preset rows;
                // text dragged from anywhere else is ignored.
                if (!data.StartsWith("DragPresetRows 56bfaeec-8516-4586-b951-b2fce58a4ad7")) return;
                // Removing the marker leaves tab-separated row indices: marker plus "\t3\t1"
                // splits into "3" and "1".
                data = data.Replace("DragPresetRows 56bfaeec-8516-4586-b951-b2fce58a4ad7", "");
                string[] rows = data.Split(new[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);

                List<int> indexs = new List<int>();
                foreach (string s in rows)
                {
                    int value;
                    // Entries that are not integers are skipped rather than failing the drop.
                    if (int.TryParse(s, out value))
                    {
                        indexs.Add(value);
                    }
                }
                // Sorting gives ascending order, so "3" and "1" are handled as rows 1 then 3.
                indexs.Sort();

                // Grid indices are turned into row flags, which are the keys of both rowExtsDic
                // and backupPresetExt.
                List<long> rowFlags = new List<long>();
                foreach (int row in indexs)
                {
                    long rowFlag = currPreset.GetRowFlagFromRowIndex(row);
                    rowFlags.Add(rowFlag);
                }

                // The drag event gives screen coordinates; the tree needs client coordinates to
                // find the node under the cursor.
                Point p1 = groupTree.PointToClient(new Point(e.X, e.Y));
                UltraTreeNode destinationNode = groupTree.GetNodeFromPoint(p1);

                //移动到 无分类
                if (destinationNode == groupTree.Nodes[0])
                {

                }
                //移动到 释放状态
                else if (destinationNode == groupTree.Nodes[groupTree.Nodes.Count - 1])
                {
                    // While one group's rows are shown (backupPresetData), the group id goes to
                    // backupPresetExt instead of rowExtsDic. Dropping on the last node sets the
                    // group to 0.
                    if (currPreset.backupPresetData == null)
                    {
                        foreach (long rowFlag in rowFlags)
                        {
                            currPreset.rowExtsDic[rowFlag].groupId = 0;
                        }
                    }
                    else
                    {
                        foreach (long rowFlag in rowFlags)
                        {
                            currPreset.backupPresetExt[rowFlag].groupId = 0;
                        }
                    }
                }
                //移动到 某个一系统分类
                else
                {
                    int groupId;
                    // A node key that is not an integer leaves every row's group unchanged; a
                    // parsed id is stored as a short.
                    if (int.TryParse(destinationNode.Key, out groupId))
                    {
                        if (currPreset.backupPresetData == null)
                        {
                            foreach (long rowFlag in rowFlags)
                            {
                                currPreset.rowExtsDic[rowFlag].groupId = (short)groupId;
                            }
                        }
                        else
                        {
                            foreach (long rowFlag in rowFlags)
                            {
                                currPreset.backupPresetExt[rowFlag].groupId = (short)groupId;
                            }
                        }
                    }
                }

                // Only top-level nodes between the fixed first and last ones get their text
                // refreshed; nested nodes are left as they are.
                for (int i = 1; i < groupTree.Nodes.Count - 1; ++i)
                {
                    UltraTreeNode node = groupTree.Nodes[i];
                    SetPresetGroupTreeNodeText(node);
                }
                presetPartnerGrid.Drag = false;

                //同一个节点不增加undo
                if (oldNode == null || oldNode.Key != destinationNode.Key)
                {
                    form.method.undo.ModifyCurrentPreset();
                }
                // Clearing and then setting Selected applies the selection again even when the
                // target was already selected.
                destinationNode.Selected = false;
                destinationNode.Selected = true;
            }
            catch
            {
            }
        }

        private void GroupTree_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A double click anywhere in the tree starts renaming a group.
            RenamePresetGroup();
        }

        private void GroupTree_AfterSelect(object sender, SelectEventArgs e)
        {
            // While autoSelectPresetGroup is set, selection changes neither rebuild the grid nor
            // update oldNode.
            if (autoSelectPresetGroup) return;
            // An empty selection or a selection of several nodes is ignored.
            if (groupTree.SelectedNodes.Count != 1) return;
            RefreshPresetRowGroup();
            // oldNode is recorded only after the refresh finishes, and GroupTree_DragDrop reads it
            // later.
            oldNode = groupTree.SelectedNodes[0];
        }

        /// <summary>
        /// Chooses one of three paths by the selected node: the first node loads group 0 with
        /// editing allowed; the last node loads group -1 read-only; any other node loads that
        /// group's data read-only. Each path then tries to reselect the previously current row.
        /// </summary>
        private void RefreshPresetRowGroup()
        {
            PartnerData p = DataCenter.GetData().GetCurrentPartnerData();
            PresetGroupManager manager = p.presetGroupManager;
            MainFormNeoX form = MainFormNeoX.GetForm();
            LayoutControl control = form.GetLayoutControl();
            Layout currLayout = p.layoutManager.GetCurrentLayout();
            ChildLayout currChildLayout = currLayout.GetCurrentChildLayout();
            Preset currPreset = p.GetPreset(currLayout.header.id);
            if (currPreset == null) return;

            //取当前预设行，用来查找点击分类后，还处于相等状态的预设行
            PresetRowExt pre = null;
            // The current row's cell values are captured before the grid is cleared, so
            // ResetPresetGroupRow can find the same row after the data is regrouped.
            Dictionary<string, string> curdatas = currPreset.GetRowData(currPreset.curRowIndex, out pre);
            //移除当前视图的选择
            ClearGridTable();

            //默认分类
            if (groupTree.Nodes[0].Selected)
            {
                SetAllPresetGroup(currLayout, curdatas, pre);
                // Only this path makes the grid editable again, and only when the password manager
                // allows preset editing.
                presetPartnerGrid.ReadOnly = !p.passwordManager.IsEnableEditPreset();

                SetPresetToGrid(setGridSize);
                // The rebuilt grid colours the bad cells again, as the insert and delete paths do.
                InitAllCell(false, false);

                // When readOnlyPresetCellDC is set, the current cell is left as the rebuilt grid
                // has it.
                if (!readOnlyPresetCellDC)
                {
                    presetPartnerGrid.ClearSelected();
                    presetPartnerGrid.SetCurrentCell(currPreset.curRowIndex, "PresetNo");
                }
            }
            //系统分类
            else if (groupTree.Nodes[groupTree.Nodes.Count - 1].Selected)
            {
                // On this path the layout view stops taking mouse input, its active items and item
                // tree selection are cleared, and the online print menu replaces the preset menu.
                currPreset.SetPresetGroupData(-1);
                currChildLayout.ClearActived();
                control.ClearItemTreeSelected();
                control.GetLayoutView(currLayout.header.id, currChildLayout.cid).SetMouseEnable(false);
                presetPartnerGrid.ContextMenuStrip = onlinePrintContextMenuStrip;
                presetPartnerGrid.ReadOnly = true;

                SetPresetToGrid(setGridSize);
                InitAllCell(false, false);
                ReleasePresetGroupColor();
                //尝试选中之前选中的行
                ResetPresetGroupRow(curdatas, pre);

                form.PresetRefreshCurrentLayoutView(false);
            }
            //特殊分类
            else
            {
                // This branch covers every node between the fixed ones, including nested child
                // groups.
                string groupKey = groupTree.SelectedNodes[0].Key;

                int groupId;
                if (int.TryParse(groupKey, out groupId))
                {
                    PresetGroup group = manager.GetGroup(groupId);

                    if (group != null)
                    {
                        bool usePreset = false;

                        // The selected group comes first and its leaves from GetAllLeafs follow,
                        // giving the id list that IsUseGroup checks.
                        List<PresetGroup> allgroups = new List<PresetGroup>(manager.GetAllLeafs(group));
                        allgroups.Insert(0, group); //添加当前节点
                        List<int> groupIds = new List<int>();
                        foreach (PresetGroup g in allgroups)
                        {
                            groupIds.Add(g.group.id);
                        }

                        // When the preset uses these groups, the whole id list is loaded and
                        // coloured; otherwise only the selected group's own id is.
                        usePreset = currPreset.IsUseGroup(groupIds);

                        //两者分开，必须分开，分组之前是一维数据
                        if (usePreset)
                        {
                            currPreset.SetPresetGroupData(groupIds);
                            currChildLayout.ClearActived();
                            control.ClearItemTreeSelected();
                            control.GetLayoutView(currLayout.header.id, currChildLayout.cid).SetMouseEnable(false);
                            presetPartnerGrid.ContextMenuStrip = onlinePrintContextMenuStrip;
                            presetPartnerGrid.ReadOnly = true;
                            SetPresetToGrid(setGridSize);
                            InitAllCell(false, false);
                            SetPresetGroupColor();
                        }
                        else
                        {
                            currPreset.SetPresetGroupData(group.group.id);
                            currChildLayout.ClearActived();
                            control.ClearItemTreeSelected();
                            control.GetLayoutView(currLayout.header.id, currChildLayout.cid).SetMouseEnable(false);
                            presetPartnerGrid.ContextMenuStrip = onlinePrintContextMenuStrip;
                            presetPartnerGrid.ReadOnly = true;
                            SetPresetToGrid(setGridSize);
                            InitAllCell(false, false);
                            if (group != null)
                            {
                                SetPresetGroupColor(group.group.id);
                            }
                        }

                        //尝试选中之前选中的行
                        ResetPresetGroupRow(curdatas, pre);

                        form.PresetRefreshCurrentLayoutView(false);
                    }
                }
            }

            // The ribbon toolbar is reset on every path, even when the node key is not a number or
            // the group is not found.
            form.ResetRibbonToolBarButton();
        }

        /// <summary>
        /// Picks the grid row to make current after a regroup by looking for a row whose values
        /// equal those captured earlier. Row 0 is used when nothing was captured, when every
        /// captured value is blank, or when no row matches.
        /// </summary>
        private void ResetPresetGroupRow(Dictionary<string, string> curdatas, PresetRowExt pre)
        {
            PartnerData p = DataCenter.GetData().GetCurrentPartnerData();
            PresetGroupManager manager = p.presetGroupManager;
            MainFormNeoX form = MainFormNeoX.GetForm();
            LayoutControl control = form.GetLayoutControl();
            Layout currLayout = p.layoutManager.GetCurrentLayout();
            ChildLayout currChildLayout = currLayout.GetCurrentChildLayout();
            Preset currPreset = p.GetPreset(currLayout.header.id);
            if (currPreset == null) return;

            if (curdatas == null)
            {
                currPreset.curRowIndex = 0;
                presetPartnerGrid.ClearSelected();
                presetPartnerGrid.SetCurrentCell(0, "PresetNo");
            }
            else
            {
                // hasData stays true only when every captured value is null or whitespace, and in
                // that case row 0 is selected.
                bool hasData = true;
                foreach (KeyValuePair<string, string> pair in curdatas)
                {
                    if (pair.Value != null && pair.Value.Trim() != "")
                    {
                        hasData = false;
                        break;
                    }
                }

                if (hasData)
                {
                    currPreset.curRowIndex = 0;
                    presetPartnerGrid.ClearSelected();
                    presetPartnerGrid.SetCurrentCell(0, "PresetNo");
                }
                else
                {
                    // Row 0 stays the current row unless the scan below finds a match.
                    currPreset.curRowIndex = 0;
                    for (int i = 0; i < currPreset.data.Rows.Count; ++i)
                    {
                        PresetRowExt row;
                        Dictionary<string, string> datas = currPreset.GetRowData(i, out row);

                        // The first row whose column count differs from the captured one ends the
                        // whole search, leaving row 0.
                        if (datas.Count != curdatas.Count)
                        {
                            break;
                        }

                        // Only keys present in both dictionaries are compared, so a captured key
                        // the row lacks does not stop a match.
                        bool find = true;
                        foreach (KeyValuePair<string, string> pair in curdatas)
                        {
                            if (datas.ContainsKey(pair.Key))
                            {
                                if (datas[pair.Key] != pair.Value)
                                {
                                    find = false;
                                    break;
                                }
                            }
                        }
                        // The first matching row wins: if rows 2 and 5 both equal the captured
                        // values, row 2 becomes current.
                        if (find)
                        {
                            currPreset.curRowIndex = i;
                            break;
                        }
                    }
                    presetPartnerGrid.ClearSelected();
                    presetPartnerGrid.SetCurrentCell(currPreset.curRowIndex, "PresetNo");
                }
            }
        }

        /// <summary>
        /// Loads the preset's group 0 data and turns layout interaction back on. Passing refresh as
        /// false, or having readOnlyPresetCellDC set, skips row restore and the layout view
        /// refresh.
        /// </summary>
        private void SetAllPresetGroup(Layout lyt, Dictionary<string, string> curdatas, PresetRowExt pre, bool refresh = true)
        {
            PartnerData p = DataCenter.GetData().GetCurrentPartnerData();
            PresetGroupManager manager = p.presetGroupManager;
            MainFormNeoX form = MainFormNeoX.GetForm();
            LayoutControl control = form.GetLayoutControl();
            ChildLayout currChildLayout = lyt.GetCurrentChildLayout();
            Preset currPreset = p.GetPreset(lyt.header.id);
            if (currPreset == null) return;

            currPreset.SetPresetGroupData(0);
            LayoutView view = control.GetLayoutView(lyt.header.id, currChildLayout.cid);
            // The layout view for the current child layout may be missing, so mouse input is
            // re-enabled only when it exists.
            if (view != null)
            {
                view.SetMouseEnable(true);
            }
            control.SetItemTreeEnable(true);
            if (refresh && !readOnlyPresetCellDC)
            {
                ResetPresetGroupRow(curdatas, pre);
                form.PresetRefreshCurrentLayoutView(false);
            }
            // Editability and the normal preset menu are restored whatever the refresh flag is.
            presetPartnerGrid.ReadOnly = !p.passwordManager.IsEnableEditPreset();
            presetPartnerGrid.ContextMenuStrip = presetContextMenuStrip;
        }

        /// <summary>
        /// 加载分组
        /// </summary>
        public void LoadPresetGroup()
        {
            // Nothing happens before the tree control exists.
            if (groupTree == null) return;

            PartnerData p = DataCenter.GetData().GetCurrentPartnerData();
            PresetGroupManager manager = p.presetGroupManager;

            //移除所有历史分组
            for (int i = groupTree.Nodes.Count - 1; i >= 0; --i)
            {
                //不移除索引0 和 倒数第1的默认分类
                if (i == groupTree.Nodes.Count - 1 || i == 0)
                {
                    continue;
                }
                // Removing from the highest index down keeps lower indices valid, and the first
                // and last nodes are never removed.
                groupTree.Nodes.RemoveAt(i);
            }

            // The group panel is hidden only when there are no groups and the show-preset-group
            // setting is off.
            if (manager.groups.Count <= 0 && !MainUISetting.isShowPresetGroup)
            {
                groupPanel.Visible = false;
                splitter1.Enabled = false;
            }
            else
            {
                bool old = groupPanel.Visible;
                groupPanel.Visible = true;
                splitter1.Enabled = true;

                // old holds the panel's visibility from before this call, so the splitter width is
                // set only when the panel turns visible: 800 pixels wide gives 200.
                if (!old)
                {
                    //左侧不可见 -> 左侧可见,初始化默认为1/4
                    this.splitter1.SplitPosition = this.Width / 4;
                }
            }

            // Groups are added in list order; a child whose owner node is not yet in the tree, or
            // belongs to another system, is not added.
            foreach (PresetGroup g in manager.groups)
            {
                //更新之前没有标注为系统的bug，默认都选是本系统，如果要分时请在侧边栏编辑
                if (g.group.system == DataSystemEnum.None)
                {
                    // Groups with no system are changed in place to the current system, so they
                    // are kept in the tree from now on.
                    g.group.system = p.currentSystemId;
                }

                //如果不是当前系统的分类，则不加载
                if (g.group.system != p.currentSystemId)
                {
                    continue;
                }

                if (g.group.ownerId <= 0)
                {
                    // Top-level groups go just before the fixed last node, so after the insert the
                    // new node sits at Count - 2.
                    groupTree.Nodes.Insert(groupTree.Nodes.Count - 1, g.group.id.ToString(), GetGroupText(g));
                    groupTree.Nodes[groupTree.Nodes.Count - 2].Override.NodeAppearance.Image = presetGroupColors.GetImage(g.group.groupColor);
                }
                else
                {
                    // The owner node is found by key, which is the owner's group id as text,
                    // searched through the tree.
                    UltraTreeNode owner = groupTree.GetNodeByKey(g.group.ownerId.ToString());
                    if (owner != null)
                    {
                        owner.Nodes.Insert(owner.Nodes.Count, g.group.id.ToString(), GetGroupText(g));
                        owner.Nodes[owner.Nodes.Count - 1].Override.NodeAppearance.Image = presetGroupColors.GetImage(g.group.groupColor);
                    }
                }
            }
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            try
            {
                // The empty catch means a failure partway through leaves the theme partly applied
                // with no error shown.
                this.BackColor = setting.backColor;
                this.ForeColor = setting.foreColor;

                setting.SetContexStripMenu(this.presetContextMenuStrip);
                setting.SetContexStripMenu(this.presetGroupMenu);
                setting.SetToolsButtonAppearance(this.markButton);
                setting.SetToolsButtonAppearance(this.prevMarkButton);
                setting.SetToolsButtonAppearance(this.nextMarkbutton);
                setting.SetToolsButtonAppearance(this.deleteMarkButton);
                setting.SetToolsButtonAppearance(this.nextButton);
                setting.SetToolsButtonAppearance(this.prevButton);
                setting.SetToolsButtonAppearance(this.findButton);
                setting.SetTextBox(this.findTextBox);

                if (presetPartnerGrid != null)
                {
                    presetPartnerGrid.ResetUI(setting);
                }

                setting.SetFont(this);
            }
            catch
            {
            }
        }

        public List<string> GetSelectedColumnKeys()
        {
            return this.presetPartnerGrid.GetSelectedColumnKeys();
        }

        public void SetPresetSameDataRow(string id, int rowIndex, int sameIndex)
        {
            // sameId, sameIndex1 and sameIndex2 are parallel lists; each call adds one entry to
            // each, keeping them aligned by position.
            this.sameId.Add(id);
            this.sameIndex1.Add(rowIndex);
            this.sameIndex2.Add(sameIndex);
            // Both cells of the pair, the row and its duplicate, are painted with the grid's error
            // colour.
            this.presetPartnerGrid.SetCellBackColor(id, rowIndex, presetPartnerGrid.errorCellColor);
            this.presetPartnerGrid.SetCellBackColor(id, sameIndex, presetPartnerGrid.errorCellColor);
        }

        public void ClearSameDataRow(bool initOld = false)
        {
            // With initOld set, the saved old entries are discarded; otherwise the current entries
            // are appended to them, so old lists grow across calls until a reset.
            if (initOld)
            {
                old_sameId.Clear();
                old_sameIndex1.Clear();
                old_sameIndex2.Clear();
            }
            else
            {
                old_sameId.AddRange(sameId);
                old_sameIndex1.AddRange(sameIndex1);
                old_sameIndex2.AddRange(sameIndex2);
            }
            // The current lists end up empty on both paths.
            this.sameId.Clear();
            this.sameIndex1.Clear();
            this.sameIndex2.Clear();
        }

        public void SetReadOnlyUI()
        {
            PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
            // ReadOnly equal to the edit permission means the two disagree, so ReadOnly is set to
            // the opposite of the permission; when they already agree nothing changes.
            if (this.presetPartnerGrid.ReadOnly == data.passwordManager.IsEnableEditPreset())
            {
                this.presetPartnerGrid.ReadOnly = !data.passwordManager.IsEnableEditPreset();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose, before the base class
            // cleans up.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

/*
 * Runs the preset group tree of PresetControl. It reads the single selected group, writes node
 * captions with row counts, and handles the menu commands: add, delete, rename, move up or down,
 * move under another group, and jump to a layout that uses the group. It also checks drags of
 * preset rows over the tree. Nodes[0] is the all node, the last top-level node is kept in place,
 * and group nodes are keyed by group id as text. Commands that change groups update pgm.groups and
 * then record an undo step through the main form.
 */
using Infragistics.Win.UltraWinTree;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// プリセットグループ（分類）ツリーの操作
    /// </summary>
    public partial class PresetControl : CheckControl, IUIAppColorSet
    {
        /// <summary>行の既定の高さ（未設定は -1）</summary>
        private int presetRowDefaultHeight = -1;

        /// <summary>
        /// A text drag payload must start with this prefix to count as a drag of preset rows;
        /// IsPresetRowsDrag tests it with StartsWith.
        /// </summary>
        private const string dragPresetRowsMark = "DragPresetRows 56bfaeec-8516-4586-b951-b2fce58a4ad7";

        /// <summary>
        /// 「すべて」のノードを選択する（グループ表示を解除する）
        /// </summary>
        public void SelectPresetGroupAllNode()
        {
            if (groupTree == null || groupTree.Nodes.Count == 0) return;
            // When the all node is already the only selection, nothing is changed.
            if (groupTree.Nodes[0].Selected && groupTree.SelectedNodes.Count == 1) return;
            // ActiveNode is cleared before a node is selected from code, the same order used
            // wherever this file selects a node.
            groupTree.ActiveNode = null;
            groupTree.Nodes[0].Selected = true;
        }

        /// <summary>
        /// ノードの配下のノードをすべて返す（子の後にその配下が続く順）
        /// </summary>
        public static List<UltraTreeNode> GetAllChildUltraTreeNode(UltraTreeNode node)
        {
            // Depth-first, children before grandchildren' siblings: a node with child B (which has
            // child C) and child D gives B, C, D.
            List<UltraTreeNode> list = new List<UltraTreeNode>();
            foreach (UltraTreeNode child in node.Nodes)
            {
                list.Add(child);
                list.AddRange(GetAllChildUltraTreeNode(child));
            }
            return list;
        }

        /// <summary>
        /// 全グループノードの表示文字（名称と現在のプリセットの登録行数）を更新する
        /// </summary>
        public void SetPresetGroupText()
        {
            if (groupTree == null) return;
            // Starts at 1 and stops before Count - 1, skipping the all node and the last top-level
            // node; nested groups are reached through recursion.
            for (int i = 1; i < groupTree.Nodes.Count - 1; i++)
            {
                SetPresetGroupTreeNodeText(groupTree.Nodes[i]);
            }
        }

        private void SetPresetGroupTreeNodeText(UltraTreeNode node)
        {
            int id;
            // A node whose key is not an integer, or whose id has no group, keeps its text, but
            // its children are still visited.
            if (int.TryParse(node.Key, out id))
            {
                PresetGroup g = DataCenter.GetData().GetCurrentPartnerData().presetGroupManager.GetGroup(id);
                if (g != null)
                {
                    node.Text = GetGroupText(g);
                }
            }
            foreach (UltraTreeNode child in node.Nodes)
            {
                SetPresetGroupTreeNodeText(child);
            }
        }

        private string GetGroupText(PresetGroup g)
        {
            PartnerData p = DataCenter.GetData().GetCurrentPartnerData();
            Layout lyt = p.layoutManager.GetCurrentLayout();
            Preset pst = lyt == null ? null : p.GetPreset(lyt.header.id);
            // The count is of rows in the current layout's preset whose groupId is this group or
            // one returned by GetAllLeafs. For example, group 3 with leafs 5 and 7 and rows in
            // groups 3, 5 and 0 gives "caption(2)". With no current layout or no preset the count
            // is 0.
            int count = 0;
            if (pst != null)
            {
                List<int> ids = new List<int>();
                ids.Add(g.group.id);
                foreach (PresetGroup leaf in p.presetGroupManager.GetAllLeafs(g))
                {
                    ids.Add(leaf.group.id);
                }
                // While backupPresetData is set, the rows in backupPresetExt are counted instead
                // of rowExtsDic.
                Dictionary<long, PresetRowExt> dic = pst.backupPresetData != null ? pst.backupPresetExt : pst.rowExtsDic;
                foreach (KeyValuePair<long, PresetRowExt> kv in dic)
                {
                    if (ids.Contains(kv.Value.groupId)) count++;
                }
            }
            return g.group.caption + "(" + count.ToString() + ")";
        }

        private PresetGroup GetSelectedPresetGroup()
        {
            // Returns null unless exactly one node is selected and its key parses to an existing
            // group id. Multiple selections and nodes with non-numeric keys therefore give null.
            if (groupTree == null || groupTree.SelectedNodes.Count != 1) return null;
            int id;
            if (!int.TryParse(groupTree.SelectedNodes[0].Key, out id)) return null;
            return DataCenter.GetData().GetCurrentPartnerData().presetGroupManager.GetGroup(id);
        }

        /// <summary>
        /// グループの並び（親の後にその配下）を作り直し、ツリーを再表示して指定グループを選択する
        /// </summary>
        private void ReloadPresetGroupTree(PresetGroupManager pgm, string selectKey)
        {
            List<PresetGroup> ordered = new List<PresetGroup>();
            // Each group whose owner is not found (owner 0 or an unknown id) is added and followed
            // by what GetAllLeafs returns for it. A group with a found owner is skipped here
            // because it arrives through its ancestor.
            foreach (PresetGroup g in pgm.groups)
            {
                if (g.group.ownerId > 0 && pgm.GetGroup(g.group.ownerId) != null) continue;
                ordered.Add(g);
                ordered.AddRange(pgm.GetAllLeafs(g));
            }
            pgm.groups = ordered;

            // The flag is held true while the tree is reloaded and reselected, and is reset before
            // the rows are refreshed.
            autoSelectPresetGroup = true;
            LoadPresetGroup();
            SetPresetGroupText();
            UltraTreeNode node = groupTree.GetNodeByKey(selectKey);
            if (node != null)
            {
                groupTree.ActiveNode = null;
                node.Selected = true;
            }
            autoSelectPresetGroup = false;
            // Rows are refreshed only if exactly one node ended up selected.
            if (groupTree.SelectedNodes.Count == 1) RefreshPresetRowGroup();
        }

        private void MenuNewGroup_Click(object sender, EventArgs e)
        {
            PartnerData p = DataCenter.GetData().GetCurrentPartnerData();
            PresetGroupManager pgm = p.presetGroupManager;
            PresetGroup owner = GetSelectedPresetGroup();

            PresetGroup g = new PresetGroup();
            g.group.id = pgm.GetAId();
            g.group.caption = pgm.GetAName();
            g.group.system = p.currentSystemId;
            // The new group goes under the selected group, or to the top level (owner 0) when no
            // single group is selected.
            g.group.ownerId = owner == null ? 0 : owner.group.id;
            // Checked after the fields are set: a non-positive id from GetAId ends the command
            // before the dialog opens.
            if (g.group.id <= 0) return;

            using SetPresetGroupForm form = new SetPresetGroupForm();
            form.Pgroup = g;
            // Every existing caption and CSV id is handed to the dialog.
            foreach (PresetGroup pg in pgm.groups)
            {
                form.ExistId.Add(pg.group.caption);
                form.CsvIds.Add(pg.group.csvId);
            }
            if (form.ShowDialog() != DialogResult.OK) return;

            // The key is read before the reload so the same node can be selected again; with no
            // single selection "root1" is used.
            string selectKey = groupTree.SelectedNodes.Count == 1 ? groupTree.SelectedNodes[0].Key : "root1";
            // The group is appended only after OK; ReloadPresetGroupTree then moves it next to its
            // owner's descendants.
            pgm.groups.Add(g);
            ReloadPresetGroupTree(pgm, selectKey);
            MainFormNeoX.GetForm().method.undo.ModifyPresetGroup();
            MainFormNeoX.GetForm().ResetRibbonToolBarButton();
        }

        private void MenuDeleteGroup_Click(object sender, EventArgs e)
        {
            PartnerData p = DataCenter.GetData().GetCurrentPartnerData();
            PresetGroupManager pgm = p.presetGroupManager;
            PresetGroup g = GetSelectedPresetGroup();
            if (g == null) return;

            List<int> ids = new List<int>();
            ids.Add(g.group.id);
            foreach (PresetGroup leaf in pgm.GetAllLeafs(g))
            {
                ids.Add(leaf.group.id);
            }
            // 計算式で参照されているグループは削除しない
            foreach (int id in ids)
            {
                // If the group or any of its descendants is used by a formula, the whole delete
                // stops without a message.
                if (pgm.IsUsedByFormula(id)) return;
            }
            // The default button is No, and the message shows the group caption.
            if (MessageBox.Show(MainFormNeoX.GetForm(), g.group.caption, PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNo,
                MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes) return;

            // The selection moves to the all node before the groups are removed.
            SelectPresetGroupAllNode();

            // 削除するグループに登録した行は未分類に戻す
            List<IUndoData> undoDatas = new List<IUndoData>();
            foreach (Preset pst in p.presetManager.presets)
            {
                bool modify = false;
                // Rows in both dictionaries are reset, so the backup set matches too. Each changed
                // preset is added once to the undo data.
                foreach (Dictionary<long, PresetRowExt> dic in new[] { pst.rowExtsDic, pst.backupPresetExt })
                {
                    foreach (PresetRowExt ext in dic.Values)
                    {
                        if (ids.Contains(ext.groupId))
                        {
                            ext.groupId = 0;
                            modify = true;
                        }
                    }
                }
                if (modify) undoDatas.Add(pst);
            }
            pgm.groups.RemoveAll(a => ids.Contains(a.group.id));

            // After a delete, the tree is reloaded with "root1" as the node to select.
            ReloadPresetGroupTree(pgm, "root1");
            SetPresetGroupColor();
            MainFormNeoX.GetForm().method.undo.ModifyPresetGroup(undoDatas.ToArray());
            MainFormNeoX.GetForm().ResetRibbonToolBarButton();
        }

        private void MenuRename_Click(object sender, EventArgs e)
        {
            RenamePresetGroup();
        }

        /// <summary>
        /// 選択しているグループの名称・CSV ID・色を変更する
        /// </summary>
        private void RenamePresetGroup()
        {
            PartnerData p = DataCenter.GetData().GetCurrentPartnerData();
            // Without full edit permission the command does nothing.
            if (!p.passwordManager.IsEnableEditAll()) return;
            PresetGroupManager pgm = p.presetGroupManager;
            PresetGroup g = GetSelectedPresetGroup();
            if (g == null) return;

            // The old values are kept so that OK with nothing changed records no undo step and
            // leaves the tree alone.
            string preCaption = g.group.caption;
            int preCsvId = g.group.csvId;
            Color preColor = g.group.groupColor;

            using SetPresetGroupForm form = new SetPresetGroupForm();
            form.Pgroup = g;
            foreach (PresetGroup pg in pgm.groups)
            {
                // The group's own caption and CSV id are left out, so the dialog's lists hold only
                // the other groups' values.
                if (pg.group.id == g.group.id) continue;
                form.ExistId.Add(pg.group.caption);
                form.CsvIds.Add(pg.group.csvId);
            }
            if (form.ShowDialog() != DialogResult.OK) return;
            if (preCaption == g.group.caption && preCsvId == g.group.csvId && preColor == g.group.groupColor) return;

            // Only this node's text and colour image are updated; the tree is not reloaded.
            UltraTreeNode node = groupTree.SelectedNodes[0];
            node.Text = GetGroupText(g);
            node.Override.NodeAppearance.Image = presetGroupColors.GetImage(g.group.groupColor);
            SetPresetGroupColor();
            MainFormNeoX.GetForm().method.undo.ModifyPresetGroup();
        }

        private void MenuUp_Click(object sender, EventArgs e)
        {
            MovePresetGroupNode(-1);
        }

        private void MenuDown_Click(object sender, EventArgs e)
        {
            MovePresetGroupNode(1);
        }

        /// <summary>
        /// 選択しているグループを兄弟の中で上(-1)/下(+1)へ移動する。先頭の「すべて」と最後の「未分類」は動かない
        /// </summary>
        private void MovePresetGroupNode(int step)
        {
            PresetGroupManager pgm = DataCenter.GetData().GetCurrentPartnerData().presetGroupManager;
            PresetGroup g = GetSelectedPresetGroup();
            if (g == null) return;

            UltraTreeNode selectNode = groupTree.SelectedNodes[0];
            UltraTreeNode parent = selectNode.Parent;
            int idx = -1;
            // The node's position among its siblings is found by key, at the top level or under
            // its parent.
            int count = parent == null ? groupTree.Nodes.Count : parent.Nodes.Count;
            for (int i = 0; i < count; i++)
            {
                string key = parent == null ? groupTree.Nodes[i].Key : parent.Nodes[i].Key;
                if (key == selectNode.Key)
                {
                    idx = i;
                    break;
                }
            }
            int newIdx = idx + step;
            if (idx < 0) return;
            // At the top level, the new position must stay within 1 to Count - 2. With 5 top
            // nodes, a group at 1 cannot move up and a group at 3 cannot move down.
            if (parent == null && (newIdx < 1 || newIdx > groupTree.Nodes.Count - 2)) return;
            // Nested groups can move anywhere among their siblings, from 0 to Count - 1.
            if (parent != null && (newIdx < 0 || newIdx > parent.Nodes.Count - 1)) return;

            autoSelectPresetGroup = true;
            if (parent == null)
            {
                groupTree.Nodes.Remove(selectNode);
                groupTree.Nodes.Insert(newIdx, selectNode);
            }
            else
            {
                parent.Nodes.Remove(selectNode);
                parent.Nodes.Insert(newIdx, selectNode);
            }

            List<string> keys = new List<string>();
            // Rebuilds the id order from the tree: each top-level group followed by its
            // descendants depth-first, skipping the first and last top-level nodes.
            for (int i = 1; i < groupTree.Nodes.Count - 1; i++)
            {
                keys.Add(groupTree.Nodes[i].Key);
                foreach (UltraTreeNode node in GetAllChildUltraTreeNode(groupTree.Nodes[i]))
                {
                    keys.Add(node.Key);
                }
            }
            // 他のデータシステムのグループは表示していないので、並びの最後に残す
            foreach (PresetGroup pg in pgm.groups)
            {
                if (!keys.Contains(pg.group.id.ToString())) keys.Add(pg.group.id.ToString());
            }
            // The new key order is passed to SortGroup.
            pgm.SortGroup(keys);
            groupTree.ActiveNode = null;
            selectNode.Selected = true;
            autoSelectPresetGroup = false;

            MainFormNeoX.GetForm().method.undo.ModifyPresetGroup();

            // The group menu is opened again, shifted 16 pixels in the direction of the move.
            presetGroupMenu.Show(presetGroupMenu.Left, presetGroupMenu.Top + 16 * step);
        }

        /// <summary>
        /// 移動先メニュー：選択しているグループを指定グループの配下（「すべて」なら最上位）へ付け替える
        /// </summary>
        private void Mt_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem m = sender as ToolStripMenuItem;
            if (m == null) return;
            PresetGroupManager pgm = DataCenter.GetData().GetCurrentPartnerData().presetGroupManager;
            PresetGroup g = GetSelectedPresetGroup();
            if (g == null) return;

            int ownerId = -1;
            // The menu item is matched by its text. The all caption gives owner 0 (top level);
            // otherwise the first group from GetEnableLinkTo with that caption is used.
            if (m.Text == PartnerRes.PresetGroupAll)
            {
                ownerId = 0;
            }
            else
            {
                foreach (PresetGroup a in pgm.GetEnableLinkTo(g))
                {
                    if (a.group.caption == m.Text)
                    {
                        ownerId = a.group.id;
                        break;
                    }
                }
            }
            // -1 means no caption matched. An unchanged owner also ends the command without a
            // reload or undo step.
            if (ownerId < 0 || ownerId == g.group.ownerId) return;

            g.group.ownerId = ownerId;
            ReloadPresetGroupTree(pgm, g.group.id.ToString());
            MainFormNeoX.GetForm().method.undo.ModifyPresetGroup();
        }

        /// <summary>
        /// 選択しているグループの行を持つレイアウトを、現在のレイアウトの次から順に探す
        /// </summary>
        private Layout GetPresetGroupLayout()
        {
            PartnerData p = DataCenter.GetData().GetCurrentPartnerData();
            PresetGroup g = GetSelectedPresetGroup();
            if (g == null) return null;
            List<int> ids = new List<int>();
            ids.Add(g.group.id);
            foreach (PresetGroup leaf in p.presetGroupManager.GetAllLeafs(g))
            {
                ids.Add(leaf.group.id);
            }

            List<Layout> layouts = p.GetLayoutList().layouts;
            int cur = layouts.IndexOf(p.layoutManager.GetCurrentLayout());
            // Checks every other layout once, starting just after the current one and wrapping:
            // with 4 layouts and the current one at 2, it visits 3, 0, 1. The current layout
            // itself is never returned.
            for (int i = 1; i < layouts.Count; i++)
            {
                Layout lyt = layouts[(cur + i + layouts.Count) % layouts.Count];
                Preset pst = p.GetPreset(lyt.header.id);
                if (pst != null && pst.IsUseGroup(ids)) return lyt;
            }
            return null;
        }

        private void ResetShiftLayoutGroupMenuEnable()
        {
            if (menuShiftLayout == null) return;
            // The menu item is enabled only while some other layout's preset uses the group or one
            // of its descendants.
            menuShiftLayout.Enabled = GetPresetGroupLayout() != null;
        }

        private void MenuShiftLayout_Click(object sender, EventArgs e)
        {
            Layout lyt = GetPresetGroupLayout();
            if (lyt == null) return;
            MainFormNeoX form = MainFormNeoX.GetForm();
            // If CheckLayoutOrItemProperty(true) returns false, the layout is not switched.
            if (!form.CheckLayoutOrItemProperty(true)) return;
            // The node is captured before the switch so the same group can be selected again
            // afterwards.
            UltraTreeNode node = groupTree.SelectedNodes[0];
            form.GetLayoutControl().SelectLayout(lyt.header.id, -1);
            // レイアウト切替でプリセットが読み直されるので、同じグループを選択し直す
            groupTree.ActiveNode = null;
            // Deselecting and then selecting makes the selection change again, even though the
            // node was already selected.
            node.Selected = false;
            node.Selected = true;
            form.method.undo.ShiftLayout();
            form.ResetRibbonToolBarButton();
        }

        private void GroupTree_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = IsPresetRowsDrag(e) ? DragDropEffects.Move : DragDropEffects.None;
        }

        private void GroupTree_DragOver(object sender, DragEventArgs e)
        {
            if (!IsPresetRowsDrag(e))
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            UltraTreeNode node = groupTree.GetNodeFromPoint(groupTree.PointToClient(new Point(e.X, e.Y)));
            // Rows cannot be dropped on empty space or on the all node.
            e.Effect = (node == null || node == groupTree.Nodes[0]) ? DragDropEffects.None : DragDropEffects.Move;
        }

        private bool IsPresetRowsDrag(DragEventArgs e)
        {
            // Without preset edit permission, no drag is accepted.
            if (!DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditPreset()) return false;
            if (!e.Data.GetDataPresent(DataFormats.Text)) return false;
            string data = e.Data.GetData(DataFormats.Text) as string;
            return data != null && data.StartsWith(dragPresetRowsMark);
        }
    }
}

/*
 * Lays out the layout-editing pane and carries out the layout context-menu commands: new, insert,
 * clone, delete, copy to or paste from another data set, rotate, and add or remove child layouts.
 * InitControlSize rebuilds the docking tree from the saved view style and the property-lock flag,
 * and the two splitter handlers write the dragged sizes back into that same style. Each command
 * works on the current partner data from DataCenter, then refreshes this control's tabs, registers
 * an undo step and asks the main form to reset its ribbon buttons or title. The context-menu
 * Opening handlers gate every command on the password manager, the program edition and the current
 * child layout's rotation and size flags.
 */
using System;
using System.Collections.Generic;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using System.Linq;
using Infragistics.Win.UltraWinTabControl;

namespace neoXPartner
{
    public partial class LayoutControl : UserControl, IUIAppColorSet
    {
        /// <summary>
        /// Rebuilds the whole docking tree from scratch, so it can be called again after the preset
        /// style or the property-lock flag changes. Style 0 docks the view panel on the right and
        /// style 1 docks it at the bottom; any other value adds no child controls after the Clear.
        /// It ends by restyling the buttons and showing or hiding the property view.
        /// </summary>
        public void InitControlSize()
        {
            // Clearing first lets the AddRange calls below set a fresh z-order, which WinForms
            // uses to decide docking order.
            Controls.Clear();

            MainViewStyleSetting.LayoutPresetViewStyle prSize = MainViewStyleSetting.GetViewStyle();

            // Style 0 puts the view panel at the right edge with a vertical splitter between it
            // and the edit area.
            if (prSize.layoutPresetStyle == 0)
            {
                viewPanel.Dock = DockStyle.Right;

                if (MainUISetting.isLockProperty)
                {
                    // The width is the 32-pixel button strip, plus the item view, plus the
                    // property panel, plus 3; for example an item view of 200 and a property panel
                    // of 250 give 32 + 200 + 250 + 3 = 485.
                    viewPanel.Width = 32 + prSize.layoutItemViewSize + prSize.layoutPropertySize + 3;
                    splitter1.Dock = DockStyle.Right;
                    splitter1.Width = 4; // Mono's Splitter keeps its old size when re-docked (.NET keeps the thickness)
                    layoutEditPanel.Dock = DockStyle.Fill;
                    // WinForms docks the control with the highest index first, so viewPanel claims
                    // the right edge, splitter1 sits against it and layoutEditPanel, added first,
                    // fills whatever is left.
                    Controls.AddRange(new Control[] { layoutEditPanel, splitter1, viewPanel });

                    // The same docking rule applies inside viewShowPanel: panel6 takes the left
                    // edge, splitter2 sits beside it and panel5 fills the rest, which puts the
                    // property panel to the left of the item view.
                    viewShowPanel.Controls.Clear();
                    panel5.Width = prSize.layoutItemViewSize;
                    panel5.Dock = DockStyle.Fill;
                    panel6.Width = prSize.layoutPropertySize;
                    panel6.Dock = DockStyle.Left;
                    splitter2.Dock = DockStyle.Left;
                    panel6.Visible = true;
                    splitter2.Visible = true;
                    viewShowPanel.Controls.AddRange(new Control[] { panel5, splitter2, panel6 });
                }
                else
                {
                    // With the property panel unlocked, only the button strip, the item view and
                    // the 3-pixel margin count; an item view of 200 gives 32 + 200 + 3 = 235.
                    viewPanel.Width = 32 + prSize.layoutItemViewSize + 3;
                    splitter1.Dock = DockStyle.Right;
                    splitter1.Width = 4;
                    layoutEditPanel.Dock = DockStyle.Fill;
                    Controls.AddRange(new Control[] { layoutEditPanel, splitter1, viewPanel });

                    viewShowPanel.Controls.Clear();
                    panel5.Width = prSize.layoutItemViewSize;
                    panel5.Dock = DockStyle.Fill;
                    // panel6 is still sized and docked while hidden, so it keeps the saved
                    // property width for the next time it is shown.
                    panel6.Width = prSize.layoutPropertySize;
                    panel6.Dock = DockStyle.Left;
                    splitter2.Dock = DockStyle.Left;
                    panel6.Visible = false;
                    splitter2.Visible = false;
                    viewShowPanel.Controls.AddRange(new Control[] { panel5, splitter2, panel6 });
                }

                // viewPanel is emptied here and refilled only in the else branch below, so in the
                // NormalOnlyPreset style it ends up with no children.
                viewPanel.Controls.Clear();
                buttonPanel.Dock = DockStyle.Right;
                // This 32-pixel strip is the 32 term in the width formulas above.
                buttonPanel.Width = 32;
                selectLayoutPanel.Width = 32;

                // In the NormalOnlyPreset style the button strip and the layout selector collapse
                // to zero width and splitter1 is disabled, so the user cannot resize the view
                // panel.
                if (MainViewStyleSetting.style == LayoutPresetStyle.NormalOnlyPreset)
                {
                    buttonPanel.Width = 0;
                    selectLayoutPanel.Width = 0;
                    splitter1.Enabled = false;
                }
                else
                {
                    splitter1.Enabled = true;
                    viewPanel.Controls.AddRange(new Control[] { viewShowPanel, buttonPanel });
                }
            }

            // Style 1 docks the view panel at the bottom, so layoutItemViewSize sets a height
            // instead of a width; an item view of 180 gives 32 + 180 + 3 = 215.
            if (prSize.layoutPresetStyle == 1)
            {
                viewPanel.Dock = DockStyle.Bottom;
                viewPanel.Height = 32 + prSize.layoutItemViewSize + 3;
                splitter1.Dock = DockStyle.Bottom;
                splitter1.Height = 4;
                layoutEditPanel.Dock = DockStyle.Fill;
                // Same docking order as the right-hand style: viewPanel takes the bottom edge
                // first, then splitter1, and layoutEditPanel fills the rest.
                Controls.AddRange(new Control[] { layoutEditPanel, splitter1, viewPanel });

                viewShowPanel.Controls.Clear();
                panel5.Dock = DockStyle.Fill;
                panel6.Dock = DockStyle.Left;
                splitter2.Dock = DockStyle.Left;

                if (MainUISetting.isLockProperty)
                {
                    // The item view gets what is left of the view panel's width after the property
                    // panel and a 3-pixel margin. For example 600 − 250 − 3 = 347, and a width of
                    // 200 gives −53, which is clamped to 0 so the panel width never goes negative.
                    int minw = viewPanel.Width - prSize.layoutPropertySize - 3;
                    if (minw < 0)
                    {
                        minw = 0;
                    }
                    panel5.Width = minw;
                    panel6.Width = prSize.layoutPropertySize;
                    panel6.Visible = true;
                    splitter2.Visible = true;
                }
                else
                {
                    // With the property panel hidden, the item view takes the full width of the
                    // view panel.
                    int minw = viewPanel.Width;
                    if (minw < 0)
                    {
                        minw = 0;
                    }
                    panel5.Width = minw;
                    panel6.Width = prSize.layoutPropertySize;
                    panel6.Visible = false;
                    splitter2.Visible = false;
                }

                viewShowPanel.Controls.AddRange(new Control[] { panel5, splitter2, panel6 });

                viewPanel.Controls.Clear();
                // In the bottom style the button strip becomes a 32-pixel-high bar along the
                // bottom of the view panel, and it is always added, whatever the preset style.
                buttonPanel.Dock = DockStyle.Bottom;
                buttonPanel.Height = 32;
                viewPanel.Controls.AddRange(new Control[] { viewShowPanel, buttonPanel });
            }

            panel3.Height = 35;

            ResetButtonStyle();
            ResetPropertyView(MainUISetting.isShowItemView);
        }

        /// <summary>
        /// Returns the extent that InitControlSize's formulas give the view panel along its docked
        /// axis for the current style, or 0 for a style other than 0 or 1. With an item view of 200
        /// and a property panel of 250, style 0 gives 485 when locked and 232 when unlocked, and
        /// style 1 gives 235.
        /// </summary>
        private int GetViewSize()
        {
            int ret = 0;
            MainViewStyleSetting.LayoutPresetViewStyle prSize = MainViewStyleSetting.GetViewStyle();
            if (prSize.layoutPresetStyle == 0)
            {
                if (MainUISetting.isLockProperty)
                {
                    ret = 32 + prSize.layoutItemViewSize + prSize.layoutPropertySize + 3;
                }
                else
                {
                    ret = 32 + prSize.layoutItemViewSize;
                }
            }
            if (prSize.layoutPresetStyle == 1)
            {
                ret = 32 + prSize.layoutItemViewSize + 3;
            }
            return ret;
        }

        /// <summary>
        /// After the user drags splitter1, the current panel sizes are assigned onto the style
        /// object from GetViewStyle and written out. In the bottom style the item view size comes
        /// from viewShowPanel's height, because that panel is the one resized vertically.
        /// </summary>
        private void splitter1_SplitterMoved(object sender, SplitterEventArgs e)
        {
            MainViewStyleSetting.LayoutPresetViewStyle prSize = MainViewStyleSetting.GetViewStyle();
            if (prSize.layoutPresetStyle == 0)
            {
                prSize.layoutItemViewSize = panel5.Width;
                prSize.layoutPropertySize = panel6.Width;
            }
            if (prSize.layoutPresetStyle == 1)
            {
                prSize.layoutPropertySize = panel6.Width;
                prSize.layoutItemViewSize = viewShowPanel.Height;
            }
            MainViewStyleSetting.Write();
        }

        /// <summary>
        /// Uses the same size capture as splitter1_SplitterMoved, so a drag on either splitter
        /// stores both the item-view size and the property size.
        /// </summary>
        private void splitter2_SplitterMoved(object sender, SplitterEventArgs e)
        {
            MainViewStyleSetting.LayoutPresetViewStyle prSize = MainViewStyleSetting.GetViewStyle();
            if (prSize.layoutPresetStyle == 0)
            {
                prSize.layoutItemViewSize = panel5.Width;
                prSize.layoutPropertySize = panel6.Width;
            }
            if (prSize.layoutPresetStyle == 1)
            {
                prSize.layoutPropertySize = panel6.Width;
                prSize.layoutItemViewSize = viewShowPanel.Height;
            }
            MainViewStyleSetting.Write();
        }

        private void LayoutControl_Resize(object sender, EventArgs e)
        {
        }

        private void newDiscLayoutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MainFormNeoX.GetForm().method.layoutEdit.NewDiscountLayout();
        }

        private void insertDiscountLayoutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MainFormNeoX.GetForm().method.layoutEdit.InsertDiscountLayout();
        }

        private void layoutPropertyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Resets the stored property-form position to the origin and saves it before the
            // property view is shown.
            MainUISetting.propertyFormX = 0;
            MainUISetting.propertyFormY = 0;
            MainUISetting.Write();

            ChildLayout layout = DataCenter.GetData().GetCurrentPartnerData().layoutManager.GetCurrentLayout().GetCurrentChildLayout();
            // Clears the active items in the current child layout and the item-tree selection,
            // then redraws, so the property view opens with nothing selected; passing a null child
            // layout to ShowProperty matches that empty selection.
            layout.ClearActived();
            ClearItemTreeSelected();
            RefreshCurrentLayoutView();
            ShowPropertyView(true);
            ShowProperty((ChildLayout)null, false);
        }

        /// <summary>
        /// The standard data system gets a plain new layout; any other system gets a print layout
        /// for that system id.
        /// </summary>
        private void newLayoutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
            if (data.currentSystemId == DataSystemEnum.Std)
            {
                MainFormNeoX.GetForm().method.layoutEdit.NewLayout();
            }
            else
            {
                MainFormNeoX.GetForm().method.layoutEdit.NewPrintLayout(data.currentSystemId, true);
            }
        }

        /// <summary>
        /// Only the standard data system inserts a layout; for other systems the command does
        /// nothing.
        /// </summary>
        private void insertlayoutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
            if (data.currentSystemId == DataSystemEnum.Std)
            {
                MainFormNeoX.GetForm().method.layoutEdit.InsertLayout();
            }
            else
            {
            }
        }

        private void newCopyLayoutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MainFormNeoX.GetForm().method.layoutEdit.NewCopyLayout();
        }

        private void insertCopyLayoutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MainFormNeoX.GetForm().method.layoutEdit.InsertCopyLayout();
        }

        /// <summary>
        /// Duplicates the current layout and its preset into a new layout. The new layout gets the
        /// next free layout number, a new GUID for itself and its child layouts, and a caption
        /// different from every existing one. It is then added, loaded into the view, selected and
        /// recorded as one undo step.
        /// </summary>
        private void cloneLayoutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EncodeTransfer et = DataCenter.GetET();
            PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
            Layout baseLayout = data.layoutManager.GetCurrentLayout();
            Preset basePreset = data.presetManager.GetPreset(baseLayout.header.id);
            Layout newLayout;
            Preset newPreset;
            // The final false is the only difference from
            // cloneLayoutAndPresetToolStripMenuItem_Click, which passes true.
            ClipboardData.CloneLayout(baseLayout, basePreset, out newLayout, out newPreset, false);
            newLayout.header.id = data.layoutManager.GetAFreeLayoutNo(data.currentSystemId, null, false);
            // The preset is tied to its layout by id, so it must take the new number as soon as
            // the layout gets it.
            newPreset.layoutid = newLayout.header.id;

            // Fresh GUIDs keep the clone from sharing identity with the base layout and its child
            // layouts.
            newLayout.guid = new PartnerGUId();
            newLayout.ResetChildLayoutGuid();
            LayoutList list = data.GetLayoutList();
            // Every existing caption is collected so that GetDifferenceText can produce one that
            // clashes with none of them.
            List<string> caps = new List<string>();
            foreach (Layout layout in list.layouts)
            {
                caps.Add(layout.header.caption);
            }
            newLayout.header.caption = DifferenceText.GetDifferenceText(newLayout.header.caption, caps, et);
            // When there is only one child layout, its caption follows the layout caption so the
            // two stay the same.
            if (newLayout.childLayouts.Count == 1)
            {
                newLayout.GetCurrentChildLayout().header.caption = newLayout.header.caption;
            }
            // The layout is added to the list before LoadLayout and SelectLayout run, so they can
            // find it by id.
            list.AddLayout(newLayout);
            LoadLayout(newLayout, et);
            newPreset.owner = data.presetManager;
            // A layout for which IsNoneLayout is true starts its preset with 200 rows; any other
            // layout starts with 1.
            newPreset.InitRowCount((newLayout.IsNoneLayout() ? 200 : 1));
            data.presetManager.presets.Add(newPreset);
            SelectLayout(newLayout.header.id);
            // The layout and its preset go into one undo entry, so undoing the clone removes both.
            MainFormNeoX.GetForm().method.undo.AddSingleLayout(new IUndoData[] { newLayout, newPreset });
            MainFormNeoX.GetForm().ResetRibbonToolBarButton();
        }

        /// <summary>
        /// Follows the same steps as cloneLayoutToolStripMenuItem_Click but passes true to
        /// ClipboardData.CloneLayout.
        /// </summary>
        private void cloneLayoutAndPresetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EncodeTransfer et = DataCenter.GetET();
            PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
            Layout baseLayout = data.layoutManager.GetCurrentLayout();
            Preset basePreset = data.presetManager.GetPreset(baseLayout.header.id);
            Layout newLayout;
            Preset newPreset;
            ClipboardData.CloneLayout(baseLayout, basePreset, out newLayout, out newPreset, true);
            newLayout.header.id = data.layoutManager.GetAFreeLayoutNo(data.currentSystemId, null, false);
            newPreset.layoutid = newLayout.header.id;

            newLayout.guid = new PartnerGUId();
            newLayout.ResetChildLayoutGuid();
            LayoutList list = data.GetLayoutList();
            List<string> caps = new List<string>();
            foreach (Layout layout in list.layouts)
            {
                caps.Add(layout.header.caption);
            }
            newLayout.header.caption = DifferenceText.GetDifferenceText(newLayout.header.caption, caps, et);
            if (newLayout.childLayouts.Count == 1)
            {
                newLayout.GetCurrentChildLayout().header.caption = newLayout.header.caption;
            }
            list.AddLayout(newLayout);
            LoadLayout(newLayout, et);
            newPreset.owner = data.presetManager;
            newPreset.InitRowCount((newLayout.IsNoneLayout() ? 200 : 1));
            data.presetManager.presets.Add(newPreset);
            SelectLayout(newLayout.header.id);
            MainFormNeoX.GetForm().method.undo.AddSingleLayout(new IUndoData[] { newLayout, newPreset });
            MainFormNeoX.GetForm().ResetRibbonToolBarButton();
        }

        private void deleteLayoutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
            LayoutManager manager = data.layoutManager;
            LayoutList list = data.GetLayoutList();
            // A data set always keeps at least one layout, so the last remaining layout is never
            // deleted.
            if (list.layouts.Count <= 1)
            {
                return;
            }

            Layout layout = manager.GetCurrentLayout();

            // Refuses the delete and shows an error if any numbering ring of the Layout type
            // points at this layout's number.
            foreach (ComNumberRing ring in data.comNumberRingManager.comNumberRings)
            {
                if (ring.ring.useType == ComNumberRingType.Layout && ring.ring.useTypeLayoutNo == layout.header.id)
                {
                    MessageBox.Show("通し番号に参照されています。削除できません。", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
            }

            // Finds the current layout's index so that a neighbour can be selected before it is
            // removed.
            for (int i = 0; i < list.layouts.Count; i++)
            {
                if (list.layouts[i].header.id == manager.currentLayoutId)
                {
                    Layout deletingLayout = list.layouts[i];
                    // The next layout is selected if there is one, otherwise the previous one.
                    // Deleting index 2 of 5 selects index 3, and deleting index 4 of 5 selects
                    // index 3. The earlier count check guarantees that i − 1 exists when the last
                    // layout is removed.
                    if (i < list.layouts.Count - 1)
                    {
                        SelectLayout(list.layouts[i + 1].header.id);
                    }
                    else
                    {
                        SelectLayout(list.layouts[i - 1].header.id);
                    }
                    list.DeleteLayout(deletingLayout.header.id);
                    // The preset is fetched before DeletePreset so it can still be handed to the
                    // undo entry with the disposed layout.
                    Preset pre = data.presetManager.GetPreset(deletingLayout.header.id);
                    data.presetManager.DeletePreset(deletingLayout.header.id);
                    DeleteLayoutView(deletingLayout.header.id);
                    deletingLayout.Dispose();
                    // Deleting a layout can leave user fonts with no references, so they are
                    // pruned at this point.
                    data.fontManager.DeleteNotUsedUserFont();

                    MainFormNeoX.GetForm().method.undo.DeleteSingleLayout(new IUndoData[] { deletingLayout, pre });
                    // The preset grid is fully reinitialised because the layout it showed has
                    // gone.
                    MainFormNeoX.GetForm().GetPresetControl().InitAllCell(true, true);
                    break;
                }
            }
            MainFormNeoX.GetForm().ResetRibbonToolBarButton();
        }

        private void copyToOtherLPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EncodeTransfer et = DataCenter.GetET();
            PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
            Layout editedLayout = data.layoutManager.GetCurrentLayout();
            Preset editedPreset = data.presetManager.GetPreset(editedLayout.header.id);
            // Maps each child layout's cid to its label, so the receiving side can rebuild the
            // label of every child layout.
            Dictionary<int, PartnerLabel> lblDic = new Dictionary<int, PartnerLabel>();
            editedLayout.childLayouts.ForEach((clyt) => {
                PartnerLabel lbl = clyt.GetLabel();
                lblDic[clyt.cid] = lbl;
            });
            ClipboardData.CopyLayoutToAnotherData(editedLayout, editedPreset, lblDic, data.fontManager, et);
            MainFormNeoX.GetForm().ResetRibbonToolBarButton();
        }

        /// <summary>
        /// Adds the layout held on the clipboard as a new layout in the current data set. It gets a
        /// free layout number, new GUIDs, its labels registered, and any user fonts it brought
        /// renumbered into this data set's font manager. The data set's shared tax-decimal setting
        /// is applied, then the layout and preset are loaded, selected and recorded as one undo
        /// step.
        /// </summary>
        private void pasteFromOtherLPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EncodeTransfer et = DataCenter.GetET();
            PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
            Layout newLayout;
            Preset newPreset;
            Dictionary<int, PartnerLabel> lblDic;
            List<CreateFontDataType> newAppendUserFonts;
            ClipboardData.PasteLayoutToAnotherData(out newLayout, out newPreset, out lblDic, out newAppendUserFonts, et);
            newLayout.header.id = data.layoutManager.GetAFreeLayoutNo(data.currentSystemId, null, false);
            newPreset.layoutid = newLayout.header.id;

            data.GetLayoutList().AddLayout(newLayout);
            // The owner is set straight after adding, because the pasted layout comes from outside
            // this layout manager.
            newLayout.owner = data.layoutManager;

            newLayout.guid = new PartnerGUId();
            newLayout.ResetChildLayoutGuid();
            // Each pasted label is linked to its child layout through the label's gid and added to
            // this data set's label manager.
            foreach (var item in lblDic)
            {
                newLayout.GetChildLayout(item.Key).header.labelGid = item.Value.label.gid;
                data.labelManager.labels.Add(item.Value);
            }

            if (newAppendUserFonts.Count > 0)
            {
                // Maps font numbers to the items that use them, so a renumbered font can be pushed
                // back into those items. Each appended font's old number must be a key in this
                // map, because the dictionary indexer below throws for a missing key.
                Dictionary<int, List<neoXItemFont>> allItemFontInfo = newLayout.GetAllItemUserFontInfo();
                FontManager FontMgr = data.fontManager;
                foreach (CreateFontDataType font in newAppendUserFonts)
                {
                    // Every appended user font gets a new file name and a new font id in this data
                    // set before it is written to disk and loaded.
                    string newFileFullName = FontMgr.GetANewFontFileFullName();
                    font.fileName = newFileFullName;
                    int oldFontNo = font.fontNo;
                    int newFontNo = FontMgr.GetANewFontId(FontManager.ExtFontTypeEnum.User, null);
                    font.fontNo = newFontNo;
                    font.WriteToFile();

                    font.undoFontData = null;

                    FontManager.SetFontFileId(newFileFullName, newFontNo);
                    FontMgr.LoadFont(newFileFullName);
                    FontMgr.userFontManager.fonts.Add(font);

                    foreach (neoXItemFont itemFont in allItemFontInfo[oldFontNo])
                    {
                        // Font numbers are stored in items as short, so the new id must fit in
                        // that range.
                        itemFont.fontNo = (short)newFontNo;
                    }
                }
            }

            {
                bool isAllSameDecimal;
                DecimalTreament decimalAllTreament;
                byte decimalAllLen;
                bool isUseMaxLen;
                // When the settings say all tax decimals are the same, that treatment, length and
                // max-length flag are forced onto the pasted layout.
                data.setting.GetTaxDecimalTreament(out isAllSameDecimal, out decimalAllTreament, out decimalAllLen, out isUseMaxLen);
                if (isAllSameDecimal)
                {
                    newLayout.SetCommTaxDecimal(decimalAllTreament, decimalAllLen, isUseMaxLen);
                }
            }


            LoadLayout(newLayout, et);
            newPreset.owner = data.presetManager;
            data.presetManager.presets.Add(newPreset);
            // The preset is added and its row flags reset before the main form loads it.
            newPreset.ResetRowFlag();
            MainFormNeoX.GetForm().LoadPreset(newPreset);
            SelectLayout(newLayout.header.id);
            // Merges the layout's user fonts before pruning unused ones, so that fonts the new
            // layout still needs are not deleted.
            data.fontManager.MergUserFont(newLayout);
            data.fontManager.DeleteNotUsedUserFont();
            MainFormNeoX.GetForm().method.undo.AddSingleLayout(new IUndoData[] { newLayout, newPreset });
            MainFormNeoX.GetForm().ResetRibbonToolBarButton();
        }

        private void labelRotLeftToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MainFormNeoX.GetForm().method.layoutEdit.LabelRotLeft();
        }

        private void labelRotRightToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MainFormNeoX.GetForm().method.layoutEdit.LabelRotRight();
        }

        private void labelRotOrgToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MainFormNeoX.GetForm().method.layoutEdit.LabelRotOrg();
        }

        private void labelAndItemRotLeftToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MainFormNeoX.GetForm().method.layoutEdit.LabelAndItemRotLeft();
        }

        private void labelAndItemRotRightToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MainFormNeoX.GetForm().method.layoutEdit.LabelAndItemRotRight();
        }

        private void labelAndItemRotOrgToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MainFormNeoX.GetForm().method.layoutEdit.LabelAndItemRotOrg();
        }

        private void newChildLayoutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Shares AppendChildLayout with the child-layout menu's add command.
            AppendChildLayout();
        }

        private void newBeefLayoutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MainFormNeoX.GetForm().method.layoutEdit.NewBeefLayout();
        }

        private void insertBeefLayoutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MainFormNeoX.GetForm().method.layoutEdit.InsertBeefLayout();
        }

        /// <summary>
        /// Cancels the menu when CheckLayoutOrItemProperty returns false. Otherwise it enables or
        /// disables each command: without edit-all permission every editing command is off. With
        /// permission, delete needs more than one layout, paste needs clipboard layout data, a new
        /// child layout needs a free slot in neoXConst.layout_cids, and rotation depends on the
        /// child layout's current rotation and its free-size and free-barcode flags.
        /// </summary>
        private void layoutContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!CheckLayoutOrItemProperty())
            {
                e.Cancel = true;
                return;
            }

            PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
            Layout layout = data.layoutManager.GetCurrentLayout();
            ChildLayout child = layout.GetCurrentChildLayout();

            // Outside the Pro or added-Dev editions the child-layout command and its separator are
            // hidden.
            if (!ProgramSetting.IsVerProOrAddVerDev())
            {
                toolStripSeparator3.Visible = false;
                newChildLayoutToolStripMenuItem.Visible = false;
            }

            if (!data.passwordManager.IsEnableEditAll())
            {
                newToolStripMenuItem.Enabled = false;
                insertToolStripMenuItem.Enabled = false;
                cloneLayoutToolStripMenuItem.Enabled = false;
                cloneLayoutAndPresetToolStripMenuItem.Enabled = false;
                deleteLayoutToolStripMenuItem.Enabled = false;
                copyToOtherLPToolStripMenuItem.Enabled = false;
                pasteFromOtherLPToolStripMenuItem.Enabled = false;

                labelRotLeftToolStripMenuItem.Enabled = false;
                labelRotRightToolStripMenuItem.Enabled = false;
                labelRotOrgToolStripMenuItem.Enabled = false;

                labelAndItemRotLeftToolStripMenuItem.Enabled = false;
                labelAndItemRotRightToolStripMenuItem.Enabled = false;
                labelAndItemRotOrgToolStripMenuItem.Enabled = false;

                newChildLayoutToolStripMenuItem.Enabled = false;
            }
            else
            {
                newToolStripMenuItem.Enabled = true;
                insertToolStripMenuItem.Enabled = true;
                cloneLayoutToolStripMenuItem.Enabled = true;
                cloneLayoutAndPresetToolStripMenuItem.Enabled = true;
                copyToOtherLPToolStripMenuItem.Enabled = true;
                // The number of child layouts is capped at the length of neoXConst.layout_cids.
                newChildLayoutToolStripMenuItem.Enabled = (layout.childLayouts.Count < neoXConst.layout_cids.Length);

                LayoutList list = data.GetLayoutList();
                deleteLayoutToolStripMenuItem.Enabled = (list.layouts.Count > 1 ? true : false);
                pasteFromOtherLPToolStripMenuItem.Enabled = ClipboardData.HasLayoutToAnotherData();

                // An unrotated label offers rotate left and right; a label at 90 or 270 offers
                // only the return to the original orientation. The R180 case changes nothing, so
                // the items keep the visibility they were last given.
                switch (child.rotation)
                {
                    case LabelRotation.R0:
                        labelRotLeftToolStripMenuItem.Visible = true;
                        labelRotRightToolStripMenuItem.Visible = true;
                        labelRotOrgToolStripMenuItem.Visible = false;

                        labelAndItemRotLeftToolStripMenuItem.Visible = true;
                        labelAndItemRotRightToolStripMenuItem.Visible = true;
                        labelAndItemRotOrgToolStripMenuItem.Visible = false;

                        break;
                    case LabelRotation.R90:
                        labelRotLeftToolStripMenuItem.Visible = false;
                        labelRotRightToolStripMenuItem.Visible = false;
                        labelRotOrgToolStripMenuItem.Visible = true;

                        labelAndItemRotLeftToolStripMenuItem.Visible = false;
                        labelAndItemRotRightToolStripMenuItem.Visible = false;
                        labelAndItemRotOrgToolStripMenuItem.Visible = true;
                        break;
                    case LabelRotation.R180:
                        break;
                    case LabelRotation.R270:
                        labelRotLeftToolStripMenuItem.Visible = false;
                        labelRotRightToolStripMenuItem.Visible = false;
                        labelRotOrgToolStripMenuItem.Visible = true;

                        labelAndItemRotLeftToolStripMenuItem.Visible = false;
                        labelAndItemRotRightToolStripMenuItem.Visible = false;
                        labelAndItemRotOrgToolStripMenuItem.Visible = true;
                        break;
                }

                // Free-size and free-barcode child layouts cannot be rotated in either form.
                if (child.header.isFreeSize || child.header.isFreeBarcode)
                {
                    labelRotLeftToolStripMenuItem.Enabled = false;
                    labelRotRightToolStripMenuItem.Enabled = false;
                    labelRotOrgToolStripMenuItem.Enabled = false;

                    labelAndItemRotLeftToolStripMenuItem.Enabled = false;
                    labelAndItemRotRightToolStripMenuItem.Enabled = false;
                    labelAndItemRotOrgToolStripMenuItem.Enabled = false;
                }
                else
                {
                    labelRotLeftToolStripMenuItem.Enabled = true;
                    labelRotRightToolStripMenuItem.Enabled = true;
                    labelRotOrgToolStripMenuItem.Enabled = true;

                    labelAndItemRotLeftToolStripMenuItem.Enabled = true;
                    labelAndItemRotRightToolStripMenuItem.Enabled = true;
                    labelAndItemRotOrgToolStripMenuItem.Enabled = true;
                }
            }
        }

        private void addChildLayoutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AppendChildLayout();
        }

        /// <summary>
        /// Adds a child layout to the current layout and shows it. The count is read after
        /// NewChildLayout has added the new child. With more than 2, the outer tab already holds a
        /// nested LayoutTabControl, so only a new inner tab keyed by the cid is added. Going from 1
        /// to 2 reloads the whole layout through LoadLayout instead. For example, adding a third
        /// child adds one tab, and adding the second reloads the layout.
        /// </summary>
        private void AppendChildLayout()
        {
            PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
            Layout layout = data.layoutManager.GetCurrentLayout();
            ChildLayout curLayout = layout.GetCurrentChildLayout();
            ChildLayout newLayout = layout.NewChildLayout();

            if (layout.childLayouts.Count > 2)
            {
                for (var i = 0; i < layoutTabControl.Tabs.Count; i++)
                {
                    var iTab = layoutTabControl.Tabs[i];
                    // Outer tabs are keyed by the layout id as a string, and inner tabs by the
                    // child cid.
                    if (iTab.Key == layout.header.id.ToString())
                    {
                        if (iTab.TabPage.Controls.Count > 0)
                        {
                            // The nested tab control is expected as the first control on the outer
                            // tab page; if it is not there, no tab is added and the new child is
                            // not selected.
                            if (iTab.TabPage.Controls[0] is LayoutTabControl lTab)
                            {
                                lTab.Tabs.Add(newLayout.cid.ToString(), newLayout.header.caption);
                                AddChildLayoutView(layout.GetChildLayout(newLayout.cid), lTab.Tabs[newLayout.cid.ToString()].TabPage);
                                SelectLayout(layout.header.id, newLayout.cid);
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                LoadLayout(layout, DataCenter.GetET());
                SelectLayout(layout.header.id, newLayout.cid);
            }

            // The change is recorded as a modification of the current layout, and the title is
            // reset to reflect it.
            MainFormNeoX.GetForm().method.undo.ModifyCurrentLayout();
            MainFormNeoX.GetForm().ResetTitle();
        }


        /// <summary>
        /// Deletes the current child layout, selects whatever child layout the layout reports as
        /// current afterwards, and removes its view. If 2 or more children remain, only the
        /// matching inner tab is removed. If one remains, the layout is reloaded through
        /// LoadLayout. For example, deleting one of 3 removes a tab, and deleting one of 2 reloads
        /// the layout.
        /// </summary>
        private void deleteChildLayoutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
            Layout layout = data.layoutManager.GetCurrentLayout();
            ChildLayout delLayout = layout.GetCurrentChildLayout();
            layout.DeleteChildLayout(delLayout.cid);
            SelectLayout(layout.header.id, layout.currentChildLayoutCid);
            DeleteLayoutView(layout.header.id, delLayout.cid);
            if (layout.childLayouts.Count >= 2)
            {
                for (var i = 0; i < layoutTabControl.Tabs.Count; i++)
                {
                    var iTab = layoutTabControl.Tabs[i];
                    if (iTab.Key == layout.header.id.ToString())
                    {
                        if (iTab.TabPage.Controls.Count > 0)
                        {
                            if (iTab.TabPage.Controls[0] is LayoutTabControl lTab)
                            {
                                // Searches the inner tabs for the deleted cid's key and stops
                                // after removing the first match.
                                for (var j = lTab.Tabs.Count - 1; j >= 0; j--)
                                {
                                    if (lTab.Tabs[j].Key == delLayout.cid.ToString())
                                    {
                                        lTab.Tabs.RemoveAt(j);
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                LoadLayout(layout, DataCenter.GetET());
            }

            MainFormNeoX.GetForm().method.undo.ModifyCurrentLayout();
            MainFormNeoX.GetForm().ResetTitle();
        }

        /// <summary>
        /// The child-layout menu opens only when the layout or item property check passes and the
        /// edition is Pro or added-Dev. Delete needs at least 2 children and add needs a free cid
        /// slot, and both also need edit-all permission.
        /// </summary>
        private void childLayoutContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!CheckLayoutOrItemProperty())
            {
                e.Cancel = true;
                return;
            }

            PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
            Layout layout = data.layoutManager.GetCurrentLayout();
            if (!ProgramSetting.IsVerProOrAddVerDev())
            {
                e.Cancel = true;
            }
            else
            {
                deleteChildLayoutToolStripMenuItem.Enabled = (layout.childLayouts.Count > 1) && data.passwordManager.IsEnableEditAll();
                addChildLayoutToolStripMenuItem.Enabled = (layout.childLayouts.Count < neoXConst.layout_cids.Length) && data.passwordManager.IsEnableEditAll();
            }
        }


        /// <summary>
        /// Does nothing while imageProperty is null.
        /// </summary>
        public void RefreshImagePropertyImageList()
        {
            if (imageProperty != null)
            {
                imageProperty.RefreshImageList();
            }
        }

        private void itemsViewButton_Click(object sender, EventArgs e)
        {
            // Every panel switch first runs the main form's property check and stays on the
            // current panel if it fails.
            if (MainFormNeoX.GetForm().CheckLayoutOrItemProperty() == false) return;
            ShowItemTree();
        }

        /// <summary>
        /// Shows the item tree and hides the discount and beef panels. The item tree is the only
        /// panel that enables the all and find buttons. Whether or not the panel was already
        /// visible, the same state results; a visible panel is also brought to the front.
        /// </summary>
        private void ShowItemTree()
        {
            if (itemsPanel.Visible)
            {
                itemsPanel.BringToFront();
                discPanel.Visible = false;
                beefPanel.Visible = false;
                itemAllButton.Enabled = true;
                itemFindButton.Enabled = true;
                itemsViewButton.Checked = true;
            }
            else
            {
                itemsPanel.Visible = true;
                discPanel.Visible = false;
                beefPanel.Visible = false;
                itemAllButton.Enabled = true;
                itemFindButton.Enabled = true;
                itemsViewButton.Checked = true;
            }
        }

        private void beefButton_Click(object sender, EventArgs e)
        {
            if (MainFormNeoX.GetForm().CheckLayoutOrItemProperty() == false) return;
            ShowBeefControl();
        }

        /// <summary>
        /// For a beef layout, the beef input is reloaded with layout.beef.Copy() before the panel
        /// is shown; for other layouts it keeps whatever it last held. The all and find buttons are
        /// disabled while this panel is up.
        /// </summary>
        private void ShowBeefControl()
        {
            Layout layout = DataCenter.GetData().GetCurrentPartnerData().layoutManager.GetCurrentLayout();
            if (layout.IsBeefLayout())
            {
                beefInput1.Option.beef = layout.beef.Copy();
                beefInput1.Init();
            }
            if (beefPanel.Visible)
            {
                beefPanel.BringToFront();
                itemsPanel.Visible = false;
                discPanel.Visible = false;
                itemAllButton.Enabled = false;
                itemFindButton.Enabled = false;
                beefButton.Checked = true;
            }
            else
            {
                beefPanel.Visible = true;
                itemsPanel.Visible = false;
                discPanel.Visible = false;
                itemAllButton.Enabled = false;
                itemFindButton.Enabled = false;
                beefButton.Checked = true;
            }
        }

        private void discButton_Click(object sender, EventArgs e)
        {
            if (MainFormNeoX.GetForm().CheckLayoutOrItemProperty() == false) return;
            ShowDiscControl();
        }

        /// <summary>
        /// Shows the discount panel in place of the item tree and the beef panel, and disables the
        /// all and find buttons, as ShowBeefControl does.
        /// </summary>
        private void ShowDiscControl()
        {
            if (discPanel.Visible)
            {
                discPanel.BringToFront();
                itemsPanel.Visible = false;
                beefPanel.Visible = false;
                itemAllButton.Enabled = false;
                itemFindButton.Enabled = false;
                discButton.Checked = true;
            }
            else
            {
                discPanel.Visible = true;
                itemsPanel.Visible = false;
                beefPanel.Visible = false;
                itemAllButton.Enabled = false;
                itemFindButton.Enabled = false;
                discButton.Checked = true;
            }
        }

        /// <summary>
        /// Applies to discount layouts only. The chosen group is ORed into the layout's group set
        /// and made current on the child layout; for example, existing groups 5 (binary 101) with
        /// new group 2 (binary 010) give 7 (binary 111). The tree, the current-group state and the
        /// preset view are then refreshed, and an undo step is recorded.
        /// </summary>
        private void DiscountLayoutControl1_GroupChanged(object sender, EventArgs e)
        {
            PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
            EncodeTransfer et = DataCenter.GetET();
            MainFormNeoX mainForm = MainFormNeoX.GetForm();
            Layout layout = data.layoutManager.GetCurrentLayout();
            if (!layout.IsDiscLayout())
            {
                return;
            }

            layout.discount.orDiscountGroups |= discountLayoutControl1.NewGroup;
            layout.GetCurrentChildLayout().currentDiscount = discountLayoutControl1.NewGroup;
            ShowDiscLayoutTree(layout);
            DiscountCurrentGroupChanged();
            Preset preset = data.GetPreset(layout.header.id);
            mainForm.PresetRefreshCurrentLayoutView(preset);
            MainFormNeoX.GetForm().method.undo.ModifyCurrentLayout();
        }
    }
}

/*
 * Drives the right-click menu for layout items and draws the dashed selection rectangle while
 * dragging. When the menu opens, itemContextMenuStrip_Opening reads the edit permission and the
 * active groups and items of ownerChildLayout, then sets each entry's Enabled, Checked and Visible
 * state. The click handlers rely on that state: the toggle entries pass the inverse of Checked.
 * Most clicks forward to the LayoutEdit object of the main form. The free-size, two-page and
 * print-area-copy commands change ownerChildLayout directly and then finish through EndMenuEdit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 項目の右クリックメニューと範囲選択枠の描画
    /// </summary>
    public partial class LayoutLabelView : ItemView, ILayoutCheckView, IUIAppColorSet
    {
        /// <summary>
        /// The editor is not cached; each access goes back through MainFormNeoX.GetForm(), so
        /// handlers act on whatever editor the main form holds at click time.
        /// </summary>
        private MainFormNeoXMethod.LayoutEdit LayoutEdit
        {
            get { return MainFormNeoX.GetForm().method.layoutEdit; }
        }

        /// <summary>
        /// Applies the color set to this view, then hands the context menu strip and the view
        /// itself to the setting object for menu colors and font.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            this.BackColor = setting.backColor;
            this.ForeColor = setting.foreColor;
            setting.SetContexStripMenu(itemContextMenuStrip);
            setting.SetFont(this);
        }

        /// <summary>
        /// ドラッグ中の範囲選択枠（p1～p2）を点線で描く
        /// </summary>
        private void DrawChoicing(Graphics g)
        {
            // Takes the smaller corner and absolute sizes so that dragging up or left still draws,
            // e.g. p1=(50,40), p2=(10,70) gives x=10, y=40, width 40, height 30.
            int x = Math.Min(p1.X, p2.X);
            int y = Math.Min(p1.Y, p2.Y);
            using (Pen pen = new Pen(Color.Black))
            {
                pen.DashStyle = DashStyle.Dash;
                g.DrawRectangle(pen, x, y, Math.Abs(p1.X - p2.X), Math.Abs(p1.Y - p2.Y));
            }
        }

        private void itemContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // A failed check cancels the opening, so the menu never appears and none of the states
            // below are computed.
            if (!CheckLayoutOrItemProperty())
            {
                e.Cancel = true;
                return;
            }
            PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
            Layout layout = ownerChildLayout.owner;
            bool enableEdit = data.passwordManager.IsEnableEditAll();
            List<ItemGroup> groups = ownerChildLayout.GetActivedGroups();
            List<LayoutItemBase> items = ownerChildLayout.GetActiveItems();
            List<LayoutItemBase> allItems = ownerChildLayout.items.ToList<LayoutItemBase>();
            // sel means at least one active group; one means exactly one active item, and only
            // then is id that item's id, otherwise null, so every key and free-size comparison
            // below is guarded by one.
            bool sel = groups.Count > 0;
            bool one = items.Count == 1;
            string id = one ? items[0].itemBase.id : null;

            copyToolStripMenuItem.Enabled = enableEdit && sel;
            cutToolStripMenuItem.Enabled = enableEdit && sel;
            deleteToolStripMenuItem.Enabled = enableEdit && sel;
            cloneToolStripMenuItem.Enabled = enableEdit && sel;
            cloneItemAndPresetToolStripMenuItem.Enabled = enableEdit && sel;
            pasteToolStripMenuItem.Enabled = enableEdit && ClipboardData.HasItemPasteData();
            selAllToolStripMenuItem.Enabled = ownerChildLayout.groups.Count > 0;
            delAllToolStripMenuItem.Enabled = enableEdit && ownerChildLayout.groups.Count > 0;

            alignToolStripMenuItem.Enabled = enableEdit && sel;
            // Equal spacing needs at least three groups, since two groups leave no middle gap to
            // even out.
            alignHorEqualToolStripMenuItem.Enabled = groups.Count >= 3;
            alignVerEqualToolStripMenuItem.Enabled = groups.Count >= 3;
            rotToolStripMenuItem.Enabled = enableEdit && sel;
            orderToolStripMenuItem.Enabled = enableEdit && sel;
            groupToolStripMenuItem.Enabled = enableEdit && sel;
            // Making a group needs more than one active group.
            makeGroupToolStripMenuItem.Enabled = groups.Count > 1;
            disGroupToolStripMenuItem.Enabled = ownerChildLayout.EnableUngroup();
            disGroupAllToolStripMenuItem.Enabled = ownerChildLayout.EnableUngroup();

            lockToolStripMenuItem.Enabled = enableEdit && sel;
            // Checked only when every selected group is locked, so a mixed selection shows
            // unchecked and a click locks them all; sel is required because TrueForAll returns
            // true on an empty list.
            lockToolStripMenuItem.Checked = sel && groups.TrueForAll(g => g.isLock);
            lockAllToolStripMenuItem.Enabled = enableEdit && ownerChildLayout.groups.Count > 0;

            // Each key entry is checked when the single item's id matches its header field;
            // items[0] is read only after one short-circuits, the key item excludes
            // formula-sourced items and the key barcode requires a BarcodeItem.
            keyToolStripMenuItem.Checked = one && layout.header.keyItem == id;
            keyToolStripMenuItem.Enabled = enableEdit && one && !items[0].IsDataSourceFormula();
            keyTextToolStripMenuItem.Checked = one && layout.header.indexItemId == id;
            keyTextToolStripMenuItem.Enabled = enableEdit && one;
            keyBarcodeToolStripMenuItem.Checked = one && layout.header.keyBarcodeItem == id;
            keyBarcodeToolStripMenuItem.Enabled = enableEdit && one && items[0] is BarcodeItem;
            imageOrgSizeToolStripMenuItem.Enabled = enableEdit && items.Exists(i => i is ImageItem);
            // The two-page shift entry is shown only for two-page layouts.
            shiftTowPageToolStripMenuItem.Visible = ownerChildLayout.header.isTowPages;
            shiftTowPageToolStripMenuItem.Enabled = enableEdit;
            // Enabled only when at least one item of the whole layout, selected or not, is set not
            // to print.
            setAllItemShowtoolStripMenuItem.Enabled = enableEdit && allItems.Exists(i => !i.itemBase.printProperty.isPrintOut);

            // The free-size entries are hidden on fixed-size layouts, and their Enabled and
            // Checked values are only refreshed while visible.
            bool free = ownerChildLayout.header.isFreeSize;
            freeTextToolStripMenuItem.Visible = free;
            addCutLineToolStripMenuItem.Visible = free;
            deleteCutLineToolStripMenuItem.Visible = free;
            if (free)
            {
                freeTextToolStripMenuItem.Enabled = enableEdit && sel;
                freeTextToolStripMenuItem.Checked = one && ownerChildLayout.freeSize.GetItemType(id) == FreeSizeItemType.FreeSizeItem;
                addCutLineToolStripMenuItem.Enabled = enableEdit && ownerChildLayout.freeSize.IsEnableAddCutLine();
                deleteCutLineToolStripMenuItem.Enabled = enableEdit && ownerChildLayout.freeSize.IsOnACutLine();
            }

            // Adding a copy area needs a free slot among area1 and area2; removing needs an area
            // that is both used and active.
            printAreaCopyAddToolStripMenuItem.Enabled = enableEdit && (!ownerChildLayout.area1.area.isUsed || !ownerChildLayout.area2.area.isUsed);
            printAreaCopyRevToolStripMenuItem.Enabled = enableEdit
                && ((ownerChildLayout.area1.area.isUsed && ownerChildLayout.area1.IsActived())
                || (ownerChildLayout.area2.area.isUsed && ownerChildLayout.area2.IsActived()));
            // The preview entry mirrors the current preview visibility, which its click handler
            // inverts.
            previewToolStripMenuItem.Checked = ownerChildLayout.pviewOp.isShow;
        }

        private void itemPropertyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The flag is raised only for the two calls below and reset in finally, so an
            // exception cannot leave it set.
            isClickPropertyMenu = true;
            try
            {
                owner.owner.ShowPropertyView(false);
                owner.owner.ShowProperty(ownerChildLayout, false);
            }
            finally
            {
                isClickPropertyMenu = false;
            }
        }

        private void copyToolStripMenuItem_Click(object sender, EventArgs e) { LayoutEdit.CopyItems(); }
        private void cutToolStripMenuItem_Click(object sender, EventArgs e) { LayoutEdit.CutItems(); }
        private void pasteToolStripMenuItem_Click(object sender, EventArgs e) { LayoutEdit.PasteItems(); }
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e) { LayoutEdit.DeleteItems(); }
        private void cloneToolStripMenuItem_Click(object sender, EventArgs e) { LayoutEdit.CloneItems(); }
        private void cloneItemAndPresetToolStripMenuItem_Click(object sender, EventArgs e) { LayoutEdit.CloneItemsAndPresets(); }
        private void selAllToolStripMenuItem_Click(object sender, EventArgs e) { LayoutEdit.SelectAllItems(); }
        private void delAllToolStripMenuItem_Click(object sender, EventArgs e) { LayoutEdit.DeleteAllItems(); }

        private void alignLeftToolStripMenuItem_Click(object sender, EventArgs e) { LayoutEdit.AlignLeft(); }
        private void alignCenterToolStripMenuItem_Click(object sender, EventArgs e) { LayoutEdit.AlignCenter(); }
        private void alignRightToolStripMenuItem_Click(object sender, EventArgs e) { LayoutEdit.AlignRight(); }
        private void alignTopToolStripMenuItem_Click(object sender, EventArgs e) { LayoutEdit.AlignTop(); }
        private void alignMiddleToolStripMenuItem_Click(object sender, EventArgs e) { LayoutEdit.AlignMiddle(); }
        private void alignBottomToolStripMenuItem_Click(object sender, EventArgs e) { LayoutEdit.AlignBottom(); }
        private void alignHorEqualToolStripMenuItem_Click(object sender, EventArgs e) { LayoutEdit.XEqual(); }
        private void alignVerEqualToolStripMenuItem_Click(object sender, EventArgs e) { LayoutEdit.YEqual(); }

        private void rot0ToolStripMenuItem_Click(object sender, EventArgs e) { LayoutEdit.Rotate(ItemRotate.Rotate0); }
        private void rot90ToolStripMenuItem_Click(object sender, EventArgs e) { LayoutEdit.Rotate(ItemRotate.Rotate90); }
        private void rot180ToolStripMenuItem_Click(object sender, EventArgs e) { LayoutEdit.Rotate(ItemRotate.Rotate180); }
        private void rot270ToolStripMenuItem_Click(object sender, EventArgs e) { LayoutEdit.Rotate(ItemRotate.Rotate270); }

        private void bringToFrontToolStripMenuItem_Click(object sender, EventArgs e) { LayoutEdit.BringToFront(); }
        private void sendToBackToolStripMenuItem_Click(object sender, EventArgs e) { LayoutEdit.SendToBack(); }
        private void bringForwardToolStripMenuItem_Click(object sender, EventArgs e) { LayoutEdit.BringForward(); }
        private void sendTowardToolStripMenuItem_Click(object sender, EventArgs e) { LayoutEdit.SendToward(); }

        private void makeGroupToolStripMenuItem_Click(object sender, EventArgs e) { LayoutEdit.Group(); }
        private void disGroupToolStripMenuItem_Click(object sender, EventArgs e) { LayoutEdit.UnGroup(); }
        private void disGroupAllToolStripMenuItem_Click(object sender, EventArgs e) { LayoutEdit.UnGroupAll(); }

        // Checked は Opening で現在の状態に合わせてあるので、反対の状態にする
        private void lockToolStripMenuItem_Click(object sender, EventArgs e) { LayoutEdit.Lock(!lockToolStripMenuItem.Checked); }
        private void lockAllToolStripMenuItem_Click(object sender, EventArgs e) { LayoutEdit.LockAllItems(); }
        /// <summary>
        /// Like the lock entry, the key entries pass the opposite of the Checked state set in
        /// Opening, so each click toggles.
        /// </summary>
        private void keyToolStripMenuItem_Click(object sender, EventArgs e) { LayoutEdit.SetKey(!keyToolStripMenuItem.Checked); }
        private void keyBarcodeToolStripMenuItem_Click(object sender, EventArgs e) { LayoutEdit.SetKeyBarcode(!keyBarcodeToolStripMenuItem.Checked); }
        private void keyTextToolStripMenuItem_Click(object sender, EventArgs e) { LayoutEdit.SetKeyText(!keyTextToolStripMenuItem.Checked); }
        private void imageOrgSizeToolStripMenuItem_Click(object sender, EventArgs e) { LayoutEdit.SetImageOrgSize(); }

        private void setAllItemShowtoolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Passes every item of the layout, not only the selection, matching the Opening check
            // over allItems.
            LayoutEdit.ShowItems(true, ownerChildLayout.items.ToList<LayoutItemBase>());
        }

        /// <summary>
        /// 編集を記録して再表示する（右クリックメニュー共通の後処理）
        /// </summary>
        private void EndMenuEdit()
        {
            // Redraws the view, clears the property view, records the changed layout for undo and
            // then resets the ribbon buttons.
            RefreshView();
            owner.owner.ShowProperty(null, false);
            MainFormNeoX.GetForm().method.undo.ModifyCurrentLayout();
            MainFormNeoX.GetForm().ResetRibbonToolBarButton();
        }

        private void shiftTowPageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ownerChildLayout.ShiftTwoPageItem();
            EndMenuEdit();
        }

        private void freeTextToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Checked shows whether the single item is currently free-size, so its inverse toggles
            // the setting; the up-links are reset afterwards because the free state changed.
            ownerChildLayout.freeSize.ResetItemFree(!freeTextToolStripMenuItem.Checked);
            ownerChildLayout.freeSize.ResetItemUpLink();
            EndMenuEdit();
        }

        private void addCutLineToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Adds a cut line, which Opening enabled only when the free-size layout allowed it,
            // then records the edit.
            ownerChildLayout.freeSize.AddACutLine();
            EndMenuEdit();
        }

        private void deleteCutLineToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Deletes the cut line that Opening found under the click, then records the edit.
            ownerChildLayout.freeSize.DeleteACutLine();
            EndMenuEdit();
        }

        /// <summary>
        /// 印字複製範囲の追加モードにする（次のドラッグで範囲を指定）
        /// </summary>
        private void printAreaCopyAddToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only switches the add mode; the area itself is set by the next drag, so nothing is
            // recorded here.
            AddItemBar.addItem.addItemString = AddItemStatus.AddPrintCopy;
        }

        private void printAreaCopyRevToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Checks both areas in turn, so a single click can release both if both are used and
            // active.
            foreach (PrintAreaCopy area in new PrintAreaCopy[] { ownerChildLayout.area1, ownerChildLayout.area2 })
            {
                if (area.area.isUsed && area.IsActived())
                {
                    area.area.isUsed = false;
                    area.ClearActived();
                }
            }
            EndMenuEdit();
        }

        private void previewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Toggles the preview from its current state and then redraws it.
            owner.ResetLayoutPreview(!ownerChildLayout.pviewOp.isShow);
            owner.RefreshLayoutPreview();
        }
    }
}

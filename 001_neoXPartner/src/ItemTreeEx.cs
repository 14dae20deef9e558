/*
 * Shows the items of the current child layout as a two-level tree: group nodes named by item kind
 * (GetRoot), each holding one child node per item keyed by the item id. Selecting a child
 * activates that item in the layout view and the preset grid. A second click on the same node
 * after 1.2 s starts a delayed rename on another thread, and AfterLabelEdit checks the new caption
 * and writes it to the item, the preset and the undo history. Nodes are fully owner-drawn, and
 * each node's bottom edge is recorded so MouseMove can place a tooltip under it. Flags mark
 * changes made from code so the tree's events do not write back into the data, and group collapse
 * state is saved to and restored from the child layout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace neoXPartner
{
    public partial class ItemTreeEx : CheckControl, IUIAppColorSet
    {
        /// <summary>
        /// Background of the selected node; ResetUI replaces it with the setting's mouse-down
        /// button color.
        /// </summary>
        Color selectColor = Color.AliceBlue;
        Color mouseOverColor = Color.AliceBlue;

        /// <summary>
        /// True only while SelectItem sets the selection from code, so SelectItemFromTree does not
        /// push that selection back into the layout.
        /// </summary>
        bool isAutoSelItemTreeNode = false;
        /// <summary>
        /// Time of the last selection or click; NodeMouseClick measures the gap from this to decide
        /// whether a second click on the same node starts a rename.
        /// </summary>
        DateTime prevClickTime = DateTime.Now;
        /// <summary>
        /// Key of the last selected or clicked node, compared in NodeMouseClick to tell a click on
        /// the same node from a click on a new one.
        /// </summary>
        string prevClickKey = "";
        /// <summary>
        /// Key of the node whose rename BeginEditThread started; empty when none is in progress,
        /// and cleared again in AfterLabelEdit.
        /// </summary>
        string editNodeKey = "";
        /// <summary>
        /// Set by the double-click handler and read by the delayed edit, so a double click inside
        /// the one-second wait cancels the pending rename.
        /// </summary>
        bool isDClick = false;
        /// <summary>
        /// While true, DrawNode paints nothing; ResetUI sets it around the tree color changes.
        /// </summary>
        bool isNotRefreshTree = false;

        /// <summary>
        /// Item key to the y pixel 5 below that node's last painted bounds, filled in DrawNode and
        /// used by MouseMove as the tooltip position. Entries are only added or overwritten here.
        /// </summary>
        Dictionary<string, int> nodeBottom = new Dictionary<string, int>();
        /// <summary>
        /// True only while DeleteNode removes nodes, so the selection change the TreeView makes
        /// during removal is cleared rather than turned into an item selection.
        /// </summary>
        bool isDeleteSel = false;

        /// <summary>
        /// Key of the node whose tooltip was last shown, so moving within the same node does not
        /// show it again.
        /// </summary>
        string prevShowKey = "";

        public ItemTreeEx()
        {
            InitializeComponent();
            // Repaints this control on resize and paints it through a double buffer; the tree
            // inside is owner-drawn (OwnerDrawAll in the designer).
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>
        /// During a deletion the node the TreeView moves the selection to is deselected instead of
        /// being selected in the layout.
        /// </summary>
        void itemsTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (isDeleteSel)
            {
                itemsTreeView.SelectedNode = null;
            }
            else SelectItemFromTree(e.Node as ItemTreeNode);
        }

        /// <summary>
        /// Pushes a tree selection into the model. It stops without effect when selection comes
        /// from code, when there is no current layout or child layout, or when the key finds no
        /// item; a group node's key is its group text rather than an item id.
        /// </summary>
        void SelectItemFromTree(ItemTreeNode node)
        {
            if (isAutoSelItemTreeNode) return;
            if (node == null) return;

            var data = DataCenter.GetData();
            var partner = data.GetCurrentPartnerData();

            string key = node.key;
            var lyts = partner.layoutManager;
            var lyt = lyts.GetCurrentLayout();
            if (lyt == null) return;
            var clyt = lyt.GetCurrentChildLayout();
            if (clyt == null) return;

            var item = clyt.items[key];
            if (item == null) return;

            // Recording key and time here means a later click on this node counts as the second
            // click and may start a rename.
            prevClickKey = key;
            prevClickTime = DateTime.Now;

            var form = MainFormNeoX.GetForm();
            var layout = form.GetLayoutControl();
            var preset = form.GetPresetControl();

            // Activates the item first, then shows its properties, repaints the layout view of
            // this child layout, selects the matching preset column and refreshes the ribbon
            // buttons.
            clyt.SetActived(item);
            layout.ShowProperty(clyt, false);
            layout.RefreshLayoutView(lyt.header.id, clyt.cid);
            preset.SelectColumn(item.itemBase.id);
            MainFormNeoX.GetForm().ResetRibbonToolBarButton();
        }

        /// <summary>
        /// Decides whether a click starts a rename. Example: a click on node A sets prevClickKey to
        /// A; a second click on A 1500 ms later gives ts = 1500, at least 1200, so the edit thread
        /// starts, while a second click 800 ms later only resets the timer. A right click never
        /// starts editing.
        /// </summary>
        void itemsTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            ItemTreeNode _node = e.Node as ItemTreeNode;
            if (_node == null) return;
            // Reset on every click so only a double click that follows this click can cancel a
            // pending rename.
            isDClick = false;

            string cic = prevClickKey;
            prevClickKey = _node.key;
            // Click on a different node: the timer restarts from now, and no edit is started.
            if (_node.key != cic)
            {
                prevClickTime = DateTime.Now;
                if (e.Button == MouseButtons.Right)
                {
                    // A right click does not move the TreeView selection by itself; selecting here
                    // makes the context menu act on the node under the pointer, and raises
                    // AfterSelect.
                    this.itemsTreeView.SelectedNode = e.Node;
                }
            }
            else
            {
                var isEdit = false;
                DateTime dt = DateTime.Now;
                TimeSpan ts = dt - prevClickTime;
                prevClickTime = dt;
                // Only a left (or other non-right) click at least 1.2 s after the previous click
                // on the same node counts as a rename request.
                if ((ts.TotalMilliseconds >= 1200) && (e.Button != MouseButtons.Right))
                { //日時で
                    isEdit = true;
                }
                if (isEdit)
                {
                    // The wait happens on a separate thread so the UI stays responsive; the edit
                    // itself is marshalled back in BeginEditThread.
                    Thread _th = new Thread(new ThreadStart(this.BeginEditThread));
                    _th.Start();
                }
            }
        }

        /// <summary>
        /// Runs on its own thread so that the one-second wait below does not block the UI; all after
        /// the wait (the double-click flag, the selected node and the edit itself) runs on the
        /// tree's thread (Mono makes the edit box on the thread that calls BeginEdit). It does nothing when full editing is not permitted or when a rename is
        /// already in progress.
        /// </summary>
        void BeginEditThread()
        {
            // Any exception, including one from Invoke when the tree's handle no longer exists, is
            // swallowed so the worker thread ends quietly.
            try
            {
                if (!DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditAll())
                {
                    return;
                }
                // A rename already started through this path blocks a second one until
                // AfterLabelEdit clears the key.
                if (editNodeKey != "")
                {
                    return;
                }

                // The one-second pause is the window in which a double click can set isDClick.
                System.Threading.Thread.Sleep(1000);
                // Invoke blocks this thread until the delegate has run on the tree's thread.
                this.itemsTreeView.Invoke((MethodInvoker)(() =>
                {
                    if (isDClick)
                    {
                        isDClick = false;
                        return;
                    }

                    var _node = this.itemsTreeView.SelectedNode;
                    // The selection is read again after the wait, so the rename applies to
                    // whatever node is selected now; no selection or a group node means no rename.
                    if (_node == null || _node.Level == 0)
                    {
                        return;
                    }

                    var node = _node as ItemTreeNode;
                    // Looks up the item in the current child layout; if it is gone (for example
                    // deleted during the wait) the rename is dropped.
                    var clyt = DataCenter.GetData().GetCurrentPartnerData().layoutManager.GetCurrentLayout().GetCurrentChildLayout();
                    if (clyt.items[node.key] == null)
                    {
                        node = null;
                        return;
                    }
                    // LabelEdit is switched on only for this edit; AfterLabelEdit switches it off
                    // again.
                    this.itemsTreeView.LabelEdit = true;
                    editNodeKey = node.key;
                    node.BeginEdit();
                    // Mouse input on the layout view is disabled for the duration of the edit and
                    // re-enabled in AfterLabelEdit.
                    MainFormNeoX.GetForm().GetLayoutControl().GetLayoutView(clyt.owner.header.id, clyt.cid).SetMouseEnable(false);
                }));
            }
            catch
            {

            }
        }

        /// <summary>
        /// Double click on an item node hides the property panel and clears its contents, and flags
        /// the double click so the delayed rename started by the first click is skipped. Nodes
        /// being edited and group nodes are ignored.
        /// </summary>
        void itemsTreeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Node.IsEditing) return;
            if (e.Node.Level == 0) return;
            this.isDClick = true;
            var form = MainFormNeoX.GetForm();
            var layout = form.GetLayoutControl();
            layout.ShowPropertyView(false);
            layout.ShowProperty(null, false);
            this.itemsTreeView.Focus();
            form.ResetRibbonToolBarButton();
        }

        /// <summary>
        /// Any mouse press in the tree, even on empty space, puts a free-size or free-barcode child
        /// layout into its editing state and refreshes the current layout view.
        /// </summary>
        void itemsTreeView_MouseDown(object sender, MouseEventArgs e)
        {
            var nit = DataCenter.GetET();

            var lyt = DataCenter.GetData().GetCurrentPartnerData().layoutManager.GetCurrentLayout();
            var clyt = lyt.GetCurrentChildLayout();
            if (clyt.header.isFreeSize)
            {
                clyt.freeSize.SetEditting(true);
                MainFormNeoX.GetForm().PresetRefreshCurrentLayoutView(false);
            }
            if (clyt.header.isFreeBarcode)
            {
                clyt.freeBarcode.SetEditting(true);
                MainFormNeoX.GetForm().PresetRefreshCurrentLayoutView(false);
            }
        }

        /// <summary>
        /// Paints each row in full: background, then an expand arrow for groups or a dotted guide
        /// for items, then marker icons and text, or an edit line while the label is being edited.
        /// </summary>
        void itemsTreeView_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            if (isNotRefreshTree) return;

            var data = DataCenter.GetData();
            var partner = data.GetCurrentPartnerData();
            var lyt = partner.layoutManager.GetCurrentLayout();
            System.Drawing.Font font = this.Font;
            Rectangle bounds = e.Bounds;
            Graphics g = e.Graphics;
            string text = ((ItemTreeNode)e.Node).displayText;
            int imageIndex = e.Node.ImageIndex;

            // Example: a node whose bounds end at y = 48 gets tooltip position 53.
            nodeBottom[((ItemTreeNode)e.Node).key] = bounds.Bottom + 5;

            Brush backBrush = null;
            // State tests use equality, not flag checks: a selected node or the exact Focused|Hot
            // state uses selectColor, exactly Hot uses mouseOverColor, and every other state uses
            // the tree's back color.
            if ((e.Node.IsSelected) || (e.State == (TreeNodeStates.Focused | TreeNodeStates.Hot)))
            {
                backBrush = new SolidBrush(this.selectColor);
            }
            else if (e.State == TreeNodeStates.Hot)
            {
                backBrush = new SolidBrush(this.mouseOverColor);
            }
            else
            {
                backBrush = new SolidBrush(this.itemsTreeView.BackColor);
            }
            if (backBrush != null)
            {
                g.FillRectangle(backBrush, bounds);
                backBrush.Dispose();
            }
            // Content starts one indent per level; with Indent 20 a child node starts 20 px right
            // of the row's left edge.
            int x = bounds.Left + e.Node.Level * this.itemsTreeView.Indent;
            int y = bounds.Top;

            // Group rows get a 20x20 arrow (down when expanded, right when collapsed), vertically
            // centered: with ItemHeight 24 it sits 2 px below the row top.
            if (e.Node.Level == 0)
            {
                if (e.Node.IsExpanded)
                {
                    Bitmap img = UIImageRes.symbol_angle_down;
                    g.DrawImage(img, new Rectangle(x, y + (bounds.Height - 20) / 2, 20, 20), new Rectangle(0, 0, img.Width, img.Height), GraphicsUnit.Pixel);
                    x += 20;
                }
                else
                {
                    Bitmap img = UIImageRes.symbol_angle_right;
                    g.DrawImage(img, new Rectangle(x, y + (bounds.Height - 20) / 2, 20, 20), new Rectangle(0, 0, img.Width, img.Height), GraphicsUnit.Pixel);
                    x += 20;
                }
            }
            else
            {
                // Item rows get a dotted vertical guide at half the content start; with the row at
                // x = 0 and Indent 20 the line is at x = 10.
                int hcx = x / 2;
                Pen p = new Pen(ForeColor, 2);
                p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                g.DrawLine(p, hcx, bounds.Top, hcx, bounds.Bottom);
                p.Dispose();
            }

            // Text and icons are drawn only when the node is not being edited, so they do not show
            // through the edit box.
            if (!e.Node.IsEditing)
            {
                // A new font is made for each row and disposed at the end; the key item swaps it
                // for a bold one.
                var f = new Font(font.Name, font.Size);
                if (e.Node.Level > 0)
                {
                    // Up to three 16 px markers are drawn in this order: key item, index item, key
                    // barcode item, each shifting the text 16 px, then 2 px of space. Example: a
                    // node that is both key item and key barcode item has its text start 34 px
                    // after the indent.
                    if (((ItemTreeNode)e.Node).key == lyt.header.keyItem)
                    {
                        g.DrawImage(UIImageRes.ui_key, new Rectangle(x, y + (bounds.Height - 16) / 2, 16, 16), new Rectangle(0, 0, UIImageRes.ui_key.Width, UIImageRes.ui_key.Height), GraphicsUnit.Pixel);
                        x += 16;
                        f.Dispose();
                        f = new Font(font.Name, font.Size, FontStyle.Bold);
                    }
                    if (((ItemTreeNode)e.Node).key == lyt.header.indexItemId)
                    {
                        g.DrawImage(UIImageRes.ui_searchItem_set, new Rectangle(x, y + (bounds.Height - 16) / 2, 16, 16), new Rectangle(0, 0, UIImageRes.ui_searchItem_set.Width, UIImageRes.ui_searchItem_set.Height), GraphicsUnit.Pixel);
                        x += 16;
                    }
                    if (((ItemTreeNode)e.Node).key == lyt.header.keyBarcodeItem)
                    {
                        g.DrawImage(UIImageRes.ui_searchBarcode_set, new Rectangle(x, y + (bounds.Height - 16) / 2, 16, 16), new Rectangle(0, 0, UIImageRes.ui_searchBarcode_set.Width, UIImageRes.ui_searchBarcode_set.Height), GraphicsUnit.Pixel);
                        x += 16;
                    }
                    x += 2;
                }
                Brush tBrush = new SolidBrush(ForeColor);
                // Text is vertically centered by its measured height within the row.
                SizeF dim = g.MeasureString(text, f);
                g.DrawString(text, f, tBrush, x, y + (bounds.Height - dim.Height) / 2);
                tBrush.Dispose();
                f.Dispose();
            }
            else
            {
                // While editing, only a short dotted horizontal line at mid-height, one indent
                // long, is drawn from the content start.
                var hcx = x;
                Pen p = new Pen(ForeColor, 2);
                p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                g.DrawLine(p, hcx, (bounds.Top + bounds.Bottom) / 2, hcx + itemsTreeView.Indent,(bounds.Top + bounds.Bottom)/2);
                p.Dispose();
            }

        }

        /// <summary>
        /// Group nodes cannot be renamed; only item nodes reach AfterLabelEdit with a change.
        /// </summary>
        void itemsTreeView_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (e.Node.Level == 0)
            {
                e.CancelEdit = true;
            }
        }

        /// <summary>
        /// Ends a rename and applies it. Editing state is reset first, so every return below leaves
        /// LabelEdit off and the layout view accepting the mouse. The new caption must measure at
        /// most 32 with nit.GetLength and must not be empty after trimming spaces; on failure an
        /// error is shown and the node is re-synced from the item.
        /// </summary>
        void itemsTreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // nit supplies the length measurement used below and is passed to TextItem.Make.
            var nit = DataCenter.GetET();

            var data = DataCenter.GetData();
            var partner = data.GetCurrentPartnerData();
            var lyt = partner.layoutManager.GetCurrentLayout();
            var clyt = lyt.GetCurrentChildLayout();
            var preset = lyt.owner.owner.GetPreset(lyt.header.id);

            // Undone before anything else, so the layout view gets its mouse back even when the
            // node is not an ItemTreeNode.
            this.itemsTreeView.LabelEdit = false;
            MainFormNeoX.GetForm().GetLayoutControl().GetLayoutView(lyt.header.id, clyt.cid).SetMouseEnable(true);
            ItemTreeNode node = e.Node as ItemTreeNode;
            if (node == null) return;

            string key = node.key;
            var item = clyt.items[key];
            // Clears the rename-in-progress marker so a later delayed rename can start.
            editNodeKey = "";
            // Restarting the timer means a click on this node within 1.2 s of finishing the edit
            // does not start another rename.
            this.prevClickTime = DateTime.Now;

            string newLabel = e.Label;
            // Label is null when the edit was cancelled or the text left unchanged, so nothing is
            // written.
            if (newLabel == null) return;

            // Length is measured by nit.GetLength rather than string length; over 32 is rejected,
            // and the message is formatted with 16 and 32.
            int len = nit.GetLength(newLabel);
            if (len > 32)
            {
                string msg = string.Format(MessageRes.ItemCaptionLengthError, 16, 32);
                MessageBox.Show(msg, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                this.itemsTreeView.Select();
                SetItem(clyt, item);
                this.itemsTreeView.SelectedNode = node;
                MainFormNeoX.GetForm().GetLayoutControl().GetLayoutView(lyt.header.id, clyt.cid).SetMouseEnable(true);
                MainFormNeoX.GetForm().ResetRibbonToolBarButton();
                return;
            }
            else
            {
                // Trims both ASCII spaces and ideographic spaces, so a caption made only of either
                // kind counts as empty.
                len = nit.GetLength(newLabel.Trim(' ', '　'));
                if (len <= 0)
                {
                    MessageBox.Show(MessageRes.ItemCaptionEmptyError, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    this.itemsTreeView.Select();
                    SetItem(clyt, item);
                    this.itemsTreeView.SelectedNode = node;
                    MainFormNeoX.GetForm().GetLayoutControl().GetLayoutView(lyt.header.id, clyt.cid).SetMouseEnable(true);
                    MainFormNeoX.GetForm().ResetRibbonToolBarButton();
                    return;
                }
            }

            try
            {
                var oldLabel = item.itemBase.caption;
                // An identical label writes nothing and adds no undo entry.
                if (oldLabel != newLabel)
                {
                    item.itemBase.caption = newLabel;
                    // Text items are rebuilt with Make after the caption changes.
                    TextItem newItem = item as TextItem;
                    if (newItem != null)
                    {
                        newItem.Make(nit);
                    }

                    //プリセット情報も更新
                    if (preset != null)
                    {
                        // The renamed caption is copied to the preset data and to the preset grid
                        // column with the same item id.
                        preset.RenameColumn(item.itemBase.id, newLabel);
                        MainFormNeoX.GetForm().GetPresetControl().presetPartnerGrid.RenameColumn(item.itemBase.id, newLabel);
                    }
                    
                    //モード
                    SetItem(clyt, item);
                    key = "";
                    // Records the change in the undo history together with the preset, after all
                    // updates above.
                    MainFormNeoX.GetForm().method.undo.ModifyCurrentLayout(preset);
                    MainFormNeoX.GetForm().ResetRibbonToolBarButton();
                }
            }
            catch (Exception ex)
            {
                // Any failure while applying the new caption is reported in a message box instead
                // of being thrown.
                MessageBox.Show(ex.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Delete removes the selected item when full editing is permitted; no selection, a
        /// non-ItemTreeNode or a group node is ignored.
        /// </summary>
        void itemsTreeView_KeyDown(object sender, KeyEventArgs e)
        {
            if (!DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditAll())
            {
                return;
            }
            if (e.KeyCode == Keys.Delete)
            {
                if (itemsTreeView.SelectedNode == null) return;
                //選択されている場合
                ItemTreeNode node = itemsTreeView.SelectedNode as ItemTreeNode;
                if (node == null) return;
                if (node.Level <= 0) return;

                //削除する
                string key = node.key;
                // Deletion runs through the layout editor; the node is removed only if the item is
                // really gone.
                DeleteItemInItemTree(key);
                MainFormNeoX.GetForm().ResetRibbonToolBarButton();
            }
        }

        /// <summary>
        /// Shows the node's display text as a tooltip at the cursor's x and just below the node;
        /// group nodes and nodes not yet painted hide it.
        /// </summary>
        void itemsTreeView_MouseMove(object sender, MouseEventArgs e)
        {
            TreeNode node = itemsTreeView.GetNodeAt(e.X, e.Y);
            if (node == null) return;
            ItemTreeNode node2 = node as ItemTreeNode;
            if (node2 == null) return;
            if (node2.Level == 0 || !nodeBottom.ContainsKey(node2.key))
            {
                toolTip1.Hide(itemsTreeView);
            }
            else
            {
                // Still over the same node as the last shown tooltip: nothing is redone.
                if (prevShowKey == node2.key) return;
                prevShowKey = node2.key;
                toolTip1.Show(node2.displayText, itemsTreeView, e.X, nodeBottom[node2.key]);
            }
        }
        /// <summary>
        /// Hides the tooltip when the pointer leaves the tree.
        /// </summary>
        void itemsTreeView_MouseLeave(object sender, EventArgs e)
        {
            toolTip1.Hide(itemsTreeView);
        }
        /// <summary>
        /// Hides the tooltip when the tree loses focus.
        /// </summary>
        void itemsTreeView_Leave(object sender, EventArgs e)
        {
            toolTip1.Hide(itemsTreeView);
        }

        /// <summary>
        /// Each collapse or expand is saved to the child layout unless it was made from code
        /// (isAutoExpand).
        /// </summary>
        void itemsTreeView_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            WriteItemsExpand();
        }
        /// <summary>
        /// Same save as for collapse, guarded by isAutoExpand in WriteItemsExpand.
        /// </summary>
        void itemsTreeView_AfterExpand(object sender, TreeViewEventArgs e)
        {
            WriteItemsExpand();
        }

        #region 項目設定をツリー表示・削除を包含

        /// <summary>
        /// The item is deleted through layoutEdit.DeleteItems; key is only used afterwards to check
        /// that the item is no longer in the child layout before its node is removed.
        /// </summary>
        void DeleteItemInItemTree(string key)
        {
            MainFormNeoX.GetForm().method.layoutEdit.DeleteItems();

            var data = DataCenter.GetData();
            var partner = data.GetCurrentPartnerData();
            var layouts = partner.layoutManager;
            var layout = layouts.GetCurrentLayout();
            var clyt = layout.GetCurrentChildLayout();
            
            if (!clyt.items.Contains(key))
            {
                DeleteNode(key);
            }
        }

        /// <summary>
        /// Rebuilds the tree from the child layout. isAutoExpand is held true so the Expand in
        /// AddTreeNode does not overwrite the saved collapse list, which RefreshItemsExpand then
        /// applies. Here captions containing "~~" or "__" anywhere are skipped, while SetItem
        /// rejects them only at the start; for example "a~~b" is skipped here but accepted by
        /// SetItem.
        /// </summary>
        public void RefreshItems(ChildLayout clyt)
        {
            this.isAutoExpand = true;
            this.itemsTreeView.Nodes.Clear();

            LayoutItemBaseCollection list = clyt.items;
            list.ForEach(item =>
            {
                //割戻項目(入力)は印字項目以外：割戻モード
                if (item.itemBase.caption.IndexOf("~~") < 0
                  && item.itemBase.caption.IndexOf("__") < 0
                  && !(clyt.owner.IsDiscLayout() && (item as DiscountItem) != null && (item as DiscountItem).IsDiscountHideInputItem()))
                {
                    SetItem(clyt, item);
                }
            });

            this.isAutoExpand = false;
            RefreshItemsExpand();
        }

        /// <summary>
        /// Picks the group name from the item's type. The tests run in sequence and the last match
        /// wins, so an item matching several (for example an image item that is both mark and
        /// image) gets the later group; an item matching none goes under an empty group name.
        /// </summary>
        string GetRoot(LayoutItemBase item)
        {
            string text = "";
            if (item is TextItem)
            {
                text = PartnerRes.ItemRootText;
            }
            if (item is BarcodeItem)
            {
                text = PartnerRes.ItemRootBarcode;
            }
            if (item is PriceItem)
            {
                text = PartnerRes.ItemRootPrice;
            }
            var dateItem = item as DateTimeItem;
            if (dateItem != null)
            {
                if (dateItem.item.timeType == TimeType.Date)
                {
                    text = PartnerRes.ItemRootDate;
                }
                else
                {
                    text = PartnerRes.ItemRootTime;
                }
            }
            var lineItem = item as LineItem;
            if (lineItem != null)
            {
                if (lineItem.item.lineItemType == LineItemType.Line)
                {
                    text = PartnerRes.ItemRootLine;
                }
                else
                {
                    text = PartnerRes.ItemRootRec;
                }
            }

            var imageItem = item as ImageItem;
            if (imageItem != null)
            { 
                if (imageItem.IsMark())
                {
                    text = PartnerRes.ItemRootMark;
                }
                if (imageItem.IsImage())
                {
                    text = PartnerRes.ItemRootImage;
                }
            }

            if (item is PresetNoItem)
            {
                text = PartnerRes.ItemRootPresetNo;
            }
            if (item is CounterItem)
            {
                text = PartnerRes.ItemRootCounter;
            }
            if (item is SpecialItem)
            {
                text = PartnerRes.ItemRootSpecial;
            }
            if (item is DiscountItem)
            {
                text = PartnerRes.DiscountItem;
            }
            return text;
        }

        /// <summary>
        /// Adds an item node, creating its group node first if needed; the group's key, Text and
        /// displayText are all the group name. The child's key is the item id, Text the caption and
        /// displayText the child layout's tree text. The group is expanded after each add.
        /// </summary>
        void AddTreeNode(ChildLayout clyt, LayoutItemBase item)
        {
            // ルート名取得
            string text = GetRoot(item);

            ItemTreeNode rn = GetNode(text);

            // ルートノードが無ければ作る
            if (rn == null)
            {
                ItemTreeNode rootNode = new ItemTreeNode();
                rootNode.key = text;
                rootNode.Text = text;
                rootNode.displayText = text;
                this.itemsTreeView.Nodes.Add(rootNode);
                rn = rootNode;
            }

            // 子ノードを追加
            ItemTreeNode childNode = new ItemTreeNode();
            childNode.key = item.itemBase.id;
            childNode.Text = item.itemBase.caption;
            childNode.displayText = clyt.GetItemTreeText(item);
            childNode.ToolTipText = childNode.displayText;
            rn.Nodes.Add(childNode);

            rn.Expand();
        }

        /// <summary>
        /// Searches the two levels in tree order, each group before its children, and returns the
        /// first node whose key matches, group or item; null when none does.
        /// </summary>
        ItemTreeNode GetNode(string key)
        {
            foreach (TreeNode node in this.itemsTreeView.Nodes)
            {
                ItemTreeNode rootNode = node as ItemTreeNode;
                if (rootNode != null)
                {
                    if (rootNode.key == key) return rootNode;
                }
                foreach (TreeNode child in node.Nodes)
                {
                    ItemTreeNode node2 = child as ItemTreeNode;
                    if (node2 != null)
                    {
                        if (node2.key == key) return node2;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Adds or updates one item's node. Items with a caption starting with "~~" or "__", hidden
        /// discount input items on a discount layout, or items the view options do not show are
        /// left as they are in the tree: neither added nor removed.
        /// </summary>
        public void SetItem(ChildLayout clyt, LayoutItemBase item)
        {
            if (clyt == null || item == null) return;
            if (item.itemBase.caption.IndexOf("~~") == 0) return;
            if (item.itemBase.caption.IndexOf("__") == 0) return;

            //割戻し入力ではない？
            if (clyt.owner.IsDiscLayout() && (item as DiscountItem) != null && (item as DiscountItem).IsDiscountHideInputItem()) return;

            if (!clyt.itemsViewOp.IsItemView(item)) return;

            // 既存のノードにあるか
            ItemTreeNode node = GetNode(item.itemBase.id);

            // 無ければ追加する
            if (node == null)
            {
                AddTreeNode(clyt, item);
            }
            else
            {
                // 更新チェック
                string text = clyt.GetItemTreeText(item);
                // Only a change in the tree text triggers an update; Text is then reset to the
                // caption and the tooltip to the new text.
                if (node.displayText != text)
                {
                    node.Text = item.itemBase.caption;
                    node.displayText = text;
                    node.ToolTipText = text;
                }
            }
        }
#endregion

        /// <summary>
        /// Applies UI colors and fonts. isNotRefreshTree is set around the tree color changes so
        /// DrawNode skips painting raised while they are applied.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            this.BackColor = setting.backColor;
            this.ForeColor = setting.foreColor;
            this.isNotRefreshTree = true;
            this.itemsTreeView.BackColor = setting.backColor;
            this.itemsTreeView.ForeColor = setting.foreColor;
            this.isNotRefreshTree = false;
            this.selectColor = setting.buttonMouseDownColor;
            this.mouseOverColor = setting.buttonMouseOverColor;
            setting.SetFont(this.itemsTreeView);
            setting.SetFont(this);
        }

        /// <summary>
        /// Selects an item from code. The selection is cleared first, so an item with no node
        /// leaves nothing selected; isAutoSelItemTreeNode stops the selection being pushed back to
        /// the layout. Recording key and time makes the next click on this node count as a second
        /// click.
        /// </summary>
        public void SelectItem(LayoutItemBase item)
        {
            this.isAutoSelItemTreeNode = true;
            this.itemsTreeView.SelectedNode = null;
            ItemTreeNode node = this.GetNode(item.itemBase.id);
            if (node != null)
            {
                this.itemsTreeView.SelectedNode = node;
                prevClickKey = node.key;
                prevClickTime = DateTime.Now;
            }
            this.isAutoSelItemTreeNode = false;
        }

        /// <summary>
        /// Returns only second-level (item) nodes, in tree order; group nodes are left out.
        /// </summary>
        public List<ItemTreeNode> GetItemNodes()
        {
            var rt = new List<ItemTreeNode>();
            foreach (TreeNode node in this.itemsTreeView.Nodes)
            {
                foreach (TreeNode node2 in node.Nodes)
                {
                    var node3 = node2 as ItemTreeNode;
                    if (node3 != null)
                    {
                        rt.Add(node3);
                    }
                }
            }
            return rt;
        }

        /// <summary>
        /// Scans groups from last to first, removes the first child with this key in each group,
        /// then removes the group if it is now empty or its own key matches, stopping at the first
        /// group removed. Example: a group whose only child is X; DeleteNode("X") removes X, then
        /// the empty group, and stops. isDeleteSel is held around each removal.
        /// </summary>
        public void DeleteNode(string key)
        {
            for (int i = this.itemsTreeView.Nodes.Count - 1; i >= 0; i--)
            {
                ItemTreeNode node = this.itemsTreeView.Nodes[i] as ItemTreeNode;
                for (int j = node.Nodes.Count - 1; j >= 0; j--)
                {
                    ItemTreeNode childNode = node.Nodes[j] as ItemTreeNode;
                    if (childNode == null) continue;
                    if (childNode.key == key)
                    {
                        this.isDeleteSel = true;
                        node.Nodes.RemoveAt(j);
                        this.isDeleteSel = false;
                        break;
                    }
                }
                if (node.Nodes.Count <= 0 || node.key == key)
                {
                    this.isDeleteSel = true;
                    this.itemsTreeView.Nodes.RemoveAt(i);
                    this.isDeleteSel = false;
                    break;
                }
            }
        }


        #region 編集メニュー

        /// <summary>
        /// Sets menu state before it opens. Without full edit permission only rename, print toggle
        /// and print-condition clear are disabled, and the method returns.
        /// </summary>
        void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            bool isNotEnableEdit = !DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditAll();
            if (isNotEnableEdit)
            {
                renameItemITToolStripMenuItem.Enabled = false;
                hideShowItemToolStripMenuItem.Enabled = false;
                formulaPrintClearToolStripMenuItem.Enabled = false;
                return;
            }
            else
            {
                formulaPrintClearToolStripMenuItem.Enabled = true; 
            }

            // No selection or a node being edited disables rename and the print toggle.
            if (this.itemsTreeView.SelectedNode == null || this.itemsTreeView.SelectedNode.IsEditing)
            {
                renameItemITToolStripMenuItem.Enabled = false;
                hideShowItemToolStripMenuItem.Enabled = false;
            }
            else
            {
                var layout = DataCenter.GetData().GetCurrentPartnerData().layoutManager.GetCurrentLayout();
                var clyt = layout.GetCurrentChildLayout();
                LayoutItemBase item = null;
                bool bo = true;
                ItemTreeNode node = this.itemsTreeView.SelectedNode as ItemTreeNode;
                if (node == null)
                {
                    bo = false;
                }
                else
                {
                    // A group node's key finds no item: the menu falls back to the print toggle
                    // alone, and rename and toggle are disabled.
                    item = clyt.items[node.key];
                    if (item == null)
                    {
                        bo = false;
                        hideShowItemToolStripMenuItem.Visible = true;
                        formulaPrintToolStripMenuItem.Visible = false;
                        formulaInputToolStripMenuItem.Visible = false;
                        formulaPrintClearToolStripMenuItem.Visible = false;
                    }
                    else
                    {
                        // Items with a print condition (formulaPrintOut above 0) get the
                        // print-condition submenu and the clear entry instead of the print toggle;
                        // the check marks mirror the nullable isFormulaPrintOut.
                        if (item.itemBase.formulaPrintOut>0)
                        {
                            hideShowItemToolStripMenuItem.Visible = false;
                            formulaPrintToolStripMenuItem.Visible = true;
                            formulaPrintClearToolStripMenuItem.Visible = true;
                                
                            // For a nullable bool, not true and not false means null, which checks
                            // the first submenu entry.
                            if(item.isFormulaPrintOut != true && item.isFormulaPrintOut != false)
                            {
                                formulaPrintNullToolStripMenuItem.Checked = true;
                                formulaPrintTrueToolStripMenuItem.Checked = false;
                                formulaPrintFalseToolStripMenuItem.Checked = false;
                            }
                            if(item.isFormulaPrintOut == true)
                            {
                                formulaPrintNullToolStripMenuItem.Checked = false;
                                formulaPrintTrueToolStripMenuItem.Checked = true;
                                formulaPrintFalseToolStripMenuItem.Checked = false;
                            }
                            if(item.isFormulaPrintOut == false)
                            {
                                formulaPrintNullToolStripMenuItem.Checked = false;
                                formulaPrintTrueToolStripMenuItem.Checked = false;
                                formulaPrintFalseToolStripMenuItem.Checked = true;
                            }
                        }
                        else
                        {
                            // The toggle's caption follows the item's current isPrintOut value.
                            if (item.itemBase.printProperty.isPrintOut)
                            {
                                hideShowItemToolStripMenuItem.Text = "印字しない";
                            }
                            else
                            {
                                hideShowItemToolStripMenuItem.Text = "印字";
                            }
                            hideShowItemToolStripMenuItem.Visible = true;
                            formulaPrintToolStripMenuItem.Visible = false;
                            formulaPrintClearToolStripMenuItem.Visible = false;
                        }

                        //SQL不可データソースではない
                        if (item.IsDataSourceFormula())
                        {
                            // Items whose data source allows a formula get the input-condition
                            // submenu, checked from the nullable isFormulaInput in the same
                            // three-way way.
                            formulaInputToolStripMenuItem.Visible = true;

                            if(item.isFormulaInput != true && item.isFormulaInput != false)
                            {
                                formulaInputNullToolStripMenuItem.Checked = true;
                                formulaInputTrueToolStripMenuItem.Checked = false;
                                formulaInputFalseToolStripMenuItem.Checked = false;
                            }
                            if (item.isFormulaInput == true)
                            {
                                formulaInputNullToolStripMenuItem.Checked = false;
                                formulaInputTrueToolStripMenuItem.Checked = true;
                                formulaInputFalseToolStripMenuItem.Checked = false;
                            }
                            if (item.isFormulaInput == false)
                            {
                                formulaInputNullToolStripMenuItem.Checked = false;
                                formulaInputTrueToolStripMenuItem.Checked = false;
                                formulaInputFalseToolStripMenuItem.Checked = true;
                            }
                        }
                        else
                        {
                            // Other items hide the input-condition submenu.
                            formulaInputToolStripMenuItem.Visible = false;
                        }
                    }
                }
                //改名
                this.renameItemITToolStripMenuItem.Enabled = bo;
                //印字する印字しない
                this.hideShowItemToolStripMenuItem.Enabled = bo;
            }
        }

        /// <summary>
        /// Starts a rename at once, without the click delay; it pairs LabelEdit and the layout
        /// view's mouse state with AfterLabelEdit as BeginEditThread does, but leaves editNodeKey
        /// unset.
        /// </summary>
        void renameItemITToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.itemsTreeView.SelectedNode == null) return;
                var clyt = DataCenter.GetData().GetCurrentPartnerData().layoutManager.GetCurrentLayout().GetCurrentChildLayout();
                ItemTreeNode node = this.itemsTreeView.SelectedNode as ItemTreeNode;
                if (node == null) return;
                if (node.Level <= 0) return;
                this.itemsTreeView.LabelEdit = true;
                node.BeginEdit();
                MainFormNeoX.GetForm().GetLayoutControl().GetLayoutView(clyt.owner.header.id, clyt.cid).SetMouseEnable(false);
                MainFormNeoX.GetForm().ResetRibbonToolBarButton();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Flips the selected item's print setting through the layout editor, then updates its
        /// node's display text with SetItem.
        /// </summary>
        void hideShowItemToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.itemsTreeView.SelectedNode == null) return;
                var lyt = DataCenter.GetData().GetCurrentPartnerData().layoutManager.GetCurrentLayout();
                var clyt = lyt.GetCurrentChildLayout();

                ItemTreeNode node = this.itemsTreeView.SelectedNode as ItemTreeNode;
                if (node == null) return;
                if (node.Level <= 0) return;
                string key = node.key;

                var item = clyt.items[key];
                if (item == null) return;

                MainFormNeoX.GetForm().method.layoutEdit.ShowItems(!item.itemBase.printProperty.isPrintOut, new List<LayoutItemBase>{ item });
                SetItem(clyt, item);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        #endregion

        #region 項目グループの見出しの折りたたみ、展開状態を保持

        /// <summary>
        /// True while code expands or collapses groups, so AfterExpand and AfterCollapse do not
        /// save that state.
        /// </summary>
        bool isAutoExpand = false;

        /// <summary>
        /// Rebuilds the child layout's collapseRootList from scratch with the keys of all collapsed
        /// group nodes.
        /// </summary>
        public void WriteItemsExpand()
        {
            if (isAutoExpand) return;

            var clyt = DataCenter.GetData().GetCurrentPartnerData().layoutManager.GetCurrentLayout().GetCurrentChildLayout();

            clyt.itemsViewOp.collapseRootList.Clear();
            foreach (ItemTreeNode node in this.itemsTreeView.Nodes)
            {
                if (!node.IsExpanded)
                {
                    clyt.itemsViewOp.collapseRootList.Add(node.key);
                }
            }
        }

        /// <summary>
        /// Collapses groups listed in collapseRootList and expands all others, then writes the list
        /// back, which drops keys of groups no longer in the tree. Example: list {Text, Line} with
        /// only a Text group present becomes {Text}.
        /// </summary>
        public void RefreshItemsExpand()
        {
            this.isAutoExpand = true;
            var clyt = DataCenter.GetData().GetCurrentPartnerData().layoutManager.GetCurrentLayout().GetCurrentChildLayout();
            foreach (ItemTreeNode node in this.itemsTreeView.Nodes)
            {
                if (clyt.itemsViewOp.collapseRootList.Contains(node.key))
                {
                    node.Collapse();
                    continue;
                }
                node.Expand();
            }
            this.isAutoExpand = false;
            WriteItemsExpand();
        }
        #endregion

        #region 項目での条件付き設定

        /// <summary>
        /// Clears the input condition of the selected item (null). It does nothing for no
        /// selection, a node being edited, a group node, a missing item or an item whose data
        /// source allows no formula. After the change it rebuilds the tree, clears the property
        /// panel, refreshes the layout view, records undo and refreshes the ribbon.
        /// </summary>
        void formulaInputNullToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.itemsTreeView.SelectedNode == null || this.itemsTreeView.SelectedNode.IsEditing)
            {
                return;
            }
            var clyt = DataCenter.GetData().GetCurrentPartnerData().layoutManager.GetCurrentLayout().GetCurrentChildLayout();
            ItemTreeNode node = this.itemsTreeView.SelectedNode as ItemTreeNode;
            if (node.Level <= 0) return;
            var item = clyt.items[node.key];
            if (item == null) return;
            if (! item.IsDataSourceFormula()) return;

            item.isFormulaInput = null;

            var layout = MainFormNeoX.GetForm().GetLayoutControl();
            layout.RefreshItemTreeEx(clyt);
            layout.ShowProperty(null, false);
            MainFormNeoX.GetForm().PresetRefreshCurrentLayoutView(false);
            MainFormNeoX.GetForm().method.undo.ModifyCurrentLayout();
            MainFormNeoX.GetForm().ResetRibbonToolBarButton();
        }

        /// <summary>
        /// Same guards and follow-up steps as the null case, setting the input condition to true.
        /// </summary>
        void formulaInputTrueToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.itemsTreeView.SelectedNode == null || this.itemsTreeView.SelectedNode.IsEditing)
            {
                return;
            }
            var clyt = DataCenter.GetData().GetCurrentPartnerData().layoutManager.GetCurrentLayout().GetCurrentChildLayout();
            ItemTreeNode node = this.itemsTreeView.SelectedNode as ItemTreeNode;
            if (node.Level <= 0) return;
            var item = clyt.items[node.key];
            if (item == null) return;
            if (! item.IsDataSourceFormula()) return;

            item.isFormulaInput = true;

            var layout = MainFormNeoX.GetForm().GetLayoutControl();

            layout.RefreshItemTreeEx(clyt);
            layout.ShowProperty(null, false);
            MainFormNeoX.GetForm().PresetRefreshCurrentLayoutView(false);
            MainFormNeoX.GetForm().method.undo.ModifyCurrentLayout();
            MainFormNeoX.GetForm().ResetRibbonToolBarButton();
        }

        /// <summary>
        /// Same guards and follow-up steps as the null case, setting the input condition to false.
        /// </summary>
        void formulaInputFalseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.itemsTreeView.SelectedNode == null || this.itemsTreeView.SelectedNode.IsEditing)
            {
                return;
            }
            var clyt = DataCenter.GetData().GetCurrentPartnerData().layoutManager.GetCurrentLayout().GetCurrentChildLayout();
            ItemTreeNode node = this.itemsTreeView.SelectedNode as ItemTreeNode;
            if (node.Level <= 0) return;
            var item = clyt.items[node.key];
            if (item == null) return;
            if (! item.IsDataSourceFormula()) return;

            item.isFormulaInput = false;

            var layout = MainFormNeoX.GetForm().GetLayoutControl();
            layout.RefreshItemTreeEx(clyt);
            layout.ShowProperty(null, false);
            MainFormNeoX.GetForm().PresetRefreshCurrentLayoutView(false);
            MainFormNeoX.GetForm().method.undo.ModifyCurrentLayout();
            MainFormNeoX.GetForm().ResetRibbonToolBarButton();
        }

        /// <summary>
        /// Clears the print condition of the selected item (null); it applies only to items with
        /// formulaPrintOut above 0, then runs the same refresh, undo and ribbon steps as the input
        /// handlers.
        /// </summary>
        void formulaPrintNullToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.itemsTreeView.SelectedNode == null || this.itemsTreeView.SelectedNode.IsEditing)
            {
                return;
            }
            var clyt = DataCenter.GetData().GetCurrentPartnerData().layoutManager.GetCurrentLayout().GetCurrentChildLayout();
            ItemTreeNode node = this.itemsTreeView.SelectedNode as ItemTreeNode;
            if (node.Level <= 0) return;
            var item = clyt.items[node.key];
            if (item == null) return;
            if (!(item.itemBase.formulaPrintOut>0))  return;

            item.isFormulaPrintOut = null;
            var layout = MainFormNeoX.GetForm().GetLayoutControl();
            layout.RefreshItemTreeEx(clyt);
            layout.ShowProperty(null, false);
            MainFormNeoX.GetForm().PresetRefreshCurrentLayoutView(false);
            MainFormNeoX.GetForm().method.undo.ModifyCurrentLayout();
            MainFormNeoX.GetForm().ResetRibbonToolBarButton();
        }

        /// <summary>
        /// Same as the null case, setting the print condition to true.
        /// </summary>
        void formulaPrintTrueToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.itemsTreeView.SelectedNode == null || this.itemsTreeView.SelectedNode.IsEditing)
            {
                return;
            }
            var clyt = DataCenter.GetData().GetCurrentPartnerData().layoutManager.GetCurrentLayout().GetCurrentChildLayout();
            ItemTreeNode node = this.itemsTreeView.SelectedNode as ItemTreeNode;
            if (node.Level <= 0) return;
            var item = clyt.items[node.key];
            if (item == null) return;
            if (!(item.itemBase.formulaPrintOut > 0)) return;
            item.isFormulaPrintOut = true;
            var layout = MainFormNeoX.GetForm().GetLayoutControl();
            layout.RefreshItemTreeEx(clyt);
            layout.ShowProperty(null, false);
            MainFormNeoX.GetForm().PresetRefreshCurrentLayoutView(false);
            MainFormNeoX.GetForm().method.undo.ModifyCurrentLayout();
            MainFormNeoX.GetForm().ResetRibbonToolBarButton();
        }

        /// <summary>
        /// Same as the null case, setting the print condition to false.
        /// </summary>
        void formulaPrintFalseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.itemsTreeView.SelectedNode == null || this.itemsTreeView.SelectedNode.IsEditing)
            {
                return;
            }
            var clyt = DataCenter.GetData().GetCurrentPartnerData().layoutManager.GetCurrentLayout().GetCurrentChildLayout();
            ItemTreeNode node = this.itemsTreeView.SelectedNode as ItemTreeNode;
            if (node.Level <= 0) return;
            var item = clyt.items[node.key];
            if (item == null) return;
            if (!(item.itemBase.formulaPrintOut > 0)) return;
            item.isFormulaPrintOut = false;
            var layout = MainFormNeoX.GetForm().GetLayoutControl();
            layout.RefreshItemTreeEx(clyt);
            layout.ShowProperty(null, false);
            MainFormNeoX.GetForm().PresetRefreshCurrentLayoutView(false);
            MainFormNeoX.GetForm().method.undo.ModifyCurrentLayout();
            MainFormNeoX.GetForm().ResetRibbonToolBarButton();
        }
        /// <summary>
        /// Removes the print condition entirely: formulaPrintOut becomes 0, the nullable condition
        /// null and the item printable again. The child layout then rechecks its free-layout
        /// formula data, and the node text is updated before the tree refresh, undo and ribbon
        /// steps.
        /// </summary>
        void formulaPrintClearToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.itemsTreeView.SelectedNode == null || this.itemsTreeView.SelectedNode.IsEditing)
            {
                return;
            }
            var clyt = DataCenter.GetData().GetCurrentPartnerData().layoutManager.GetCurrentLayout().GetCurrentChildLayout();
            ItemTreeNode node = this.itemsTreeView.SelectedNode as ItemTreeNode;
            if (node.Level <= 0) return;
            var item = clyt.items[node.key];
            if (item == null) return;

            //印字条件解除
            if (!(item.itemBase.formulaPrintOut > 0)) return;
            item.itemBase.formulaPrintOut = 0;
            item.isFormulaPrintOut = null;
            //項目が印字されてなかった場合印字状態にする
            item.itemBase.printProperty.isPrintOut = true;

            //フリーレイアウトの印字しない項目があるか確認
            clyt.CheckFreeFormulaData();

            SetItem(clyt, item);

            var layout = MainFormNeoX.GetForm().GetLayoutControl();
            layout.RefreshItemTreeEx(clyt);
            layout.ShowProperty(null, false);
            MainFormNeoX.GetForm().PresetRefreshCurrentLayoutView(false);
            MainFormNeoX.GetForm().method.undo.ModifyCurrentLayout();
            MainFormNeoX.GetForm().ResetRibbonToolBarButton();
        }
        #endregion

        /// <summary>
        /// Clears the tree selection from code.
        /// </summary>
        public void ClearSelectedItems()
        {
            this.itemsTreeView.SelectedNode = null;
        }
    }
}

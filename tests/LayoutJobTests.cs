extern alias partner;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using partner::neoXPartner;
using partner::neoXPartner.UI.PartnerControl.Ribbon;
using partner::neoXPartner.UI.PartnerControl.Layout;
using Xunit;

namespace neoXPartner.Tests
{
    // The layout editing jobs in the shared main window, through the ribbon's buttons and
    // the label view's mouse handlers.
    [Collection(PartnerWindow.Name)]
    public class LayoutJobTests : WindowTests
    {
        public LayoutJobTests(PartnerWindow w) : base(w) { }

        internal static ChildLayout Current()
        {
            return DataCenter.GetData().GetCurrentPartnerData().layoutManager.GetCurrentLayout().GetCurrentChildLayout();
        }

        internal static void Mouse(Control c, string on, int x, int y)
        {
            typeof(Control).GetMethod(on, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        // The label view's picture of the current layout.
        static Control LabelPic(PartnerWindow w)
        {
            ChildLayout cl = Current();
            LayoutLabelView view = w.Form.GetLayoutControl().GetLayoutView(cl.owner.header.id, cl.cid).labelView;
            return PartnerWindow.Find<Control>(view, "labelPic");
        }

        List<LayoutItemBase> Place(string kind, int x, int y)
        {
            return Place(w, kind, x, y);
        }

        // An item placed as the add bar leaves it (its pending kind) and a click on the label at (x, y) pixels.
        internal static List<LayoutItemBase> Place(PartnerWindow w, string kind, int x, int y)
        {
            return w.Run(() =>
            {
                List<LayoutItemBase> before = Current().items.ToList();
                AddItemBar.addItem.addItemString = kind;
                Control pic = LabelPic(w);
                Mouse(pic, "OnMouseDown", x, y);
                Mouse(pic, "OnMouseUp", x, y);
                return Current().items.Where(i => !before.Contains(i)).ToList();
            });
        }

        void Click(Control page, string button)
        {
            w.Run(() => PartnerWindow.Click(page, button));
        }

        // The quick bar's zoom buttons step the label view's scale.
        [Fact]
        public void ZoomButtonsStepTheScale()
        {
            w.Fresh();
            float before = w.Run(() => Current().vop.scalePercent);
            Click(Ribbon, "zoomInButton");
            Assert.Equal(before + 3.33333325f, w.Run(() => Current().vop.scalePercent), 3);
            Click(Ribbon, "zoomOutButton");
            Click(Ribbon, "zoomOutButton");
            Assert.Equal(before - 3.33333325f, w.Run(() => Current().vop.scalePercent), 3);
        }

        // An add-bar button picks the kind, a click on the label places it there (with its preset column);
        // a barcode kind places a barcode of that type, a rectangle gets its least size.
        [Fact]
        public void AddBarAndClickPlaceItems()
        {
            w.Fresh();
            w.Run(() => PartnerWindow.Click(PartnerWindow.Find<Control>(w.Form, "addItemBar"), AddItemStatus.AddRec));
            LineItem r = (LineItem)Place(w.Run(() => AddItemBar.addItem.addItemString), 60, 200).Single();
            Assert.Equal(80, r.item.endX - r.item.x);
            LayoutItemBase t = Place(AddItemStatus.AddText, 80, 80).Single();
            Assert.IsType<TextItem>(t);
            BarcodeItem b = (BarcodeItem)Place(AddItemStatus.AddBarcodeQr, 120, 160).Single();
            Assert.Equal(BarcodeType.GS1QR, b.item.barType);
            w.Run(() =>
            {
                Assert.True(t.itemBase.x > 0 && b.itemBase.y > t.itemBase.y);
                Assert.True(CurrentPreset().ContainsColumn(t.itemBase.id));
                // The label shows the preset row's text.
                CurrentPreset().data.Rows[0][t.itemBase.id] = "ABCDEFGH";
                w.Form.PresetRefreshCurrentLayoutView();
                Assert.Equal("ABCDEFGH", t.printText);
                Assert.Equal("", AddItemBar.addItem.addItemString);
            });
        }
    
        // Two text items placed apart, both selected.
        List<LayoutItemBase> TwoTexts()
        {
            w.Fresh();
            List<LayoutItemBase> items = Place(AddItemStatus.AddText, 60, 60).Concat(Place(AddItemStatus.AddText, 160, 140)).ToList();
            Click(Ribbon.layout, "selAllButton");
            return items;
        }

        // The item selected alone, as a click on it selects it (the ribbon's buttons follow the selection).
        void Select(LayoutItemBase item)
        {
            w.Run(() => { Current().ClearActived(); Current().SetActived(item); w.Form.ResetRibbonToolBarButton(); });
        }

        static List<ItemGroup> Tops()
        {
            return Current().groups.Where(g => g.isTopGroup).ToList();
        }

        // The quick bar's undo takes back a placed item, redo puts it back.
        [Fact]
        public void UndoAndRedoButtonsTakeBackAndRedoAPlacement()
        {
            w.Fresh();
            string id = Place(AddItemStatus.AddText, 60, 60).Single().itemBase.id;
            Click(Ribbon, "undoButton");
            Assert.Null(w.Run(() => Current().items[id]));
            Click(Ribbon, "redoButton");
            Assert.NotNull(w.Run(() => Current().items[id]));
        }

        // Clone doubles the selection; copy then paste adds a copy; cut removes it and a paste brings it back.
        // Cut of the first item (its preset column not the last, its cell the active one, an input order set, after an
        // undo and redo): each grid column still shows its own column's values, the others keep their order, and the
        // pasted item (under the freed id) gets the active cell and its place in the input order.
        [Fact]
        public void CloneCopyCutAndPasteItems()
        {
            w.Fresh();
            LayoutItemBase first = Place(AddItemStatus.AddText, 60, 60).Single();
            Click(Ribbon.start, "cloneButton");
            Assert.Equal(2, w.Run(() => Current().items.Count()));
            Click(Ribbon.start, "copyButton");
            Click(Ribbon.start, "pasteButton");
            // Undo and redo of the paste: the grid is bound to the preset table the undo history gives back.
            Click(Ribbon, "undoButton");
            Click(Ribbon, "redoButton");
            Assert.Equal(3, w.Run(() => Current().items.OfType<TextItem>().Count()));
            w.Run(() => { foreach (LayoutItemBase i in Current().items) CurrentPreset().data.Rows[0][i.itemBase.id] = i.itemBase.id; });
            // The last item moved to the top of the input order in its dialog.
            InputOrderDialog(2, "upButton", "upButton", "okButton");
            DataGridView g = w.Run(() => w.Form.GetPresetControl().presetPartnerGrid.Grid);
            List<string> order = ItemColumnsShown();
            Assert.Equal(first.itemBase.id, order[1]);
            w.Run(() => w.Form.GetPresetControl().SelectColumn(first.itemBase.id));
            Select(first);
            Click(Ribbon.start, "cutButton");
            Assert.Equal(2, w.Run(() => Current().items.Count()));
            w.Run(() => Assert.All(g.Columns.Cast<DataGridViewColumn>(), c => Assert.Equal(CurrentPreset().data.Rows[0][c.DataPropertyName], g.Rows[0].Cells[c.Index].Value)));
            Assert.Equal(order.Where(id => id != first.itemBase.id), ItemColumnsShown());
            Click(Ribbon.start, "pasteButton");
            w.Run(() =>
            {
                Assert.Equal(3, Current().items.Count());
                Assert.Equal(first.itemBase.id, g.CurrentCell.OwningColumn.Name);
            });
            Assert.Equal(w.Run(() => Current().GetInputOrder().Select(o => o.id).ToList()), ItemColumnsShown());
        }

        // Align left brings both to the leftmost x, align top to the topmost y; equal width gives the first's width.
        [Fact]
        public void AlignButtonsLineUpTheSelection()
        {
            List<LayoutItemBase> items = TwoTexts();
            int left = w.Run(() => items.Min(i => i.itemBase.x)), top = w.Run(() => items.Min(i => i.itemBase.y));
            Click(Ribbon.start, "alignLeftButton");
            Click(Ribbon.start, "alignTopButton");
            w.Run(() =>
            {
                Assert.All(Tops(), g => Assert.Equal(left, g.x));
                Assert.All(Tops(), g => Assert.Equal(top, g.y));
            });
        }

        // Bring to front puts the first item's group last (drawn on top), send to back first again.
        [Fact]
        public void ZOrderButtonsMoveTheGroup()
        {
            List<LayoutItemBase> items = TwoTexts();
            Select(items[0]);
            Click(Ribbon.start, "bringToFrontButton");
            Assert.Same(items[0], w.Run(() => Tops().Last().item));
            Click(Ribbon.start, "sendToBackButton");
            Assert.Same(items[0], w.Run(() => Tops().First().item));
        }

        // The text align buttons set the selected text's alignment.
        [Fact]
        public void TextAlignButtonsSetTheAlignment()
        {
            w.Fresh();
            Place(AddItemStatus.AddText, 60, 60);
            Click(Ribbon.start, "textAlignRightButton");
            Assert.Equal(HorAlign.Right, w.Run(() => w.Form.method.layoutEdit.GetItemAlign().Single()));
            Click(Ribbon.start, "textAlignCenterButton");
            Assert.Equal(HorAlign.Center, w.Run(() => w.Form.method.layoutEdit.GetItemAlign().Single()));
        }

        // Lock, key, rotate, hide, group and ungroup act on the selection.
        [Fact]
        public void LockKeyRotateHideAndGroupTheSelection()
        {
            List<LayoutItemBase> items = TwoTexts();
            Click(Ribbon.start, "groupButton");
            Assert.Single(w.Run(() => Tops()));
            Click(Ribbon.start, "ungroupButton");
            Assert.Equal(2, w.Run(() => Tops().Count));

            // The first item placed is the key; the second is made the key.
            Assert.Equal(items[0].itemBase.id, w.Run(() => Current().owner.header.keyItem));
            Select(items[1]);
            Click(Ribbon.start, "keyButton");
            Assert.Equal(items[1].itemBase.id, w.Run(() => Current().owner.header.keyItem));
            Select(items[0]);
            Click(Ribbon.start, "lockButton");
            Assert.True(w.Run(() => Tops().Single(g => g.item == items[0]).isLock));
            ItemRotate rot = w.Run(() => items[0].itemBase.printProperty.rotate);
            Click(Ribbon.start, "rotButton");
            Assert.NotEqual(rot, w.Run(() => items[0].itemBase.printProperty.rotate));
            Click(Ribbon.start, "hideButton");
            Assert.False(w.Run(() => items[0].itemBase.printProperty.isPrintOut));
        }

        // The key text and key barcode set from the selection are found again by the find buttons.
        [Fact]
        public void SearchKeysAreSetAndFound()
        {
            w.Fresh();
            LayoutItemBase text = Place(AddItemStatus.AddText, 60, 60).Single();
            Click(Ribbon.layout, "setKeyTextButton");
            LayoutItemBase bar = Place(AddItemStatus.AddBarcodeJan13, 60, 160).Single();
            Click(Ribbon.layout, "setKeyBarcodeButton");
            w.Run(() =>
            {
                Assert.Equal(text.itemBase.id, Current().owner.header.indexItemId);
                Assert.Equal(bar.itemBase.id, Current().owner.header.keyBarcodeItem);
                Current().ClearActived();
            });
            Click(Ribbon.layout, "findKeyTextButton");
            Assert.Equal(new[] { text }, w.Run(() => Current().GetActiveItems()));
            Click(Ribbon.layout, "findKeyBarcodeButton");
            Assert.Equal(new[] { bar }, w.Run(() => Current().GetActiveItems()));
        }

        // Select all, lock all and delete all act on every item of the layout.
        [Fact]
        public void WholeLayoutButtonsSelectLockAndDeleteAll()
        {
            TwoTexts();
            Assert.All(w.Run(() => Tops()), g => Assert.True(g.isActived));
            Click(Ribbon.layout, "lockAllButton");
            Assert.All(w.Run(() => Tops()), g => Assert.True(g.isLock));
            Click(Ribbon.layout, "delAllButton");
            Assert.Empty(w.Run(() => Current().items.ToList()));
        }

        // The label turns (after its question) without its items; label and items turn together; reset turns back.
        [Fact]
        public void RotateLabelAndItemsAndReset()
        {
            w.Fresh();
            LayoutItemBase t = Place(AddItemStatus.AddText, 60, 60).Single();
            w.Modal(() => ((ToolStripMenuItem)PartnerWindow.Find<MenuButton>(Ribbon.layout, "rotLabelMenuButton").menu.Items[1]).PerformClick(),
                f => PartnerWindow.Answer(f, DialogResult.Yes));
            Assert.Equal(LabelRotation.R90, w.Run(() => Current().rotation));
            w.Modal(() => PartnerWindow.Click(Ribbon.layout, "resetRotLabelButton"), f => PartnerWindow.Answer(f, DialogResult.Yes));
            Assert.Equal(LabelRotation.R0, w.Run(() => Current().rotation));

            ItemRotate rot = w.Run(() => t.itemBase.printProperty.rotate);
            w.Run(() => ((ToolStripMenuItem)PartnerWindow.Find<MenuButton>(Ribbon.layout, "rotLabelAndItemsMenuButton").menu.Items[1]).PerformClick());
            w.Run(() =>
            {
                Assert.Equal(LabelRotation.R90, Current().rotation);
                Assert.NotEqual(rot, t.itemBase.printProperty.rotate);
            });
            Click(Ribbon.layout, "resetRotLabelAndItemButton");
            Assert.Equal(rot, w.Run(() => t.itemBase.printProperty.rotate));
        }
    
        // The layout list's new layout adds an empty layout after the current one and makes it current.
        [Fact]
        public void NewLayoutIsAddedAndCurrent()
        {
            w.Fresh();
            LayoutMenu("newLayoutToolStripMenuItem_Click");
            w.Run(() =>
            {
                Assert.Equal(2, Layouts().Count);
                Assert.Same(Layouts().Last(), Current().owner);
                Assert.Empty(Current().items);
            });
        }

        // The layout list's new copy-issue layout adds a copy layout.
        [Fact]
        public void NewCopyLayoutIsAdded()
        {
            w.Fresh();
            LayoutMenu("newCopyLayoutToolStripMenuItem_Click");
            w.Run(() =>
            {
                Assert.Equal(2, Layouts().Count);
                Assert.True(Layouts().Last().IsCopyLayout());
            });
        }

        // Clone with presets adds a copy of the current layout (items, own id and caption); delete removes the
        // source and undo brings it back with its own preset in the grid; redo deletes it again.
        [Fact]
        public void CloneAndDeleteLayout()
        {
            w.Fresh();
            string id = Place(AddItemStatus.AddText, 60, 60).Single().itemBase.id;
            Layout first = w.Run(() => Current().owner);
            LayoutMenu("cloneLayoutAndPresetToolStripMenuItem_Click");
            Layout clone = w.Run(() => Layouts().Last());
            w.Run(() =>
            {
                Assert.Equal(2, Layouts().Count);
                Assert.NotEqual(first.header.id, clone.header.id);
                Assert.NotEqual(first.header.caption, clone.header.caption);
                Assert.Single(clone.GetChildLayout(StockParam.ChildLayoutStockType.Normal).items);
                w.Form.GetLayoutControl().SelectLayout(first.header.id, -1);
            });
            LayoutMenu("deleteLayoutToolStripMenuItem_Click");
            Assert.Equal(new[] { clone }, w.Run(() => Layouts()));
            Click(Ribbon, "undoButton");
            Assert.Equal(2, w.Run(() => Layouts().Count));
            Assert.NotNull(w.Run(() => DataCenter.GetData().GetCurrentPartnerData().GetPreset(first.header.id)));
            Assert.Equal(new[] { id }, ItemColumnsShown());
            Click(Ribbon, "redoButton");
            Assert.Equal(new[] { clone }, w.Run(() => Layouts()));
        }

        // A layout copied for another instance (files in the user's copy-data folder) is pasted back as a
        // new layout with its items.
        [Fact]
        public void LayoutCopiedToAnotherInstanceIsPasted()
        {
            w.Fresh();
            string id = Place(AddItemStatus.AddText, 60, 60).Single().itemBase.id;
            LayoutMenu("copyToOtherLPToolStripMenuItem_Click");
            w.Fresh();
            LayoutMenu("pasteFromOtherLPToolStripMenuItem_Click");
            w.Run(() => Assert.NotNull(Layouts().Last().GetChildLayout(StockParam.ChildLayoutStockType.Normal).items[id]));
        }
    
        // The preset grid's item columns as shown, left to right.
        List<string> ItemColumnsShown()
        {
            return w.Run(() => w.Form.GetPresetControl().presetPartnerGrid.Grid.Columns.Cast<DataGridViewColumn>()
                .Where(c => Current().items[c.Name] != null).OrderBy(c => c.DisplayIndex).Select(c => c.Name).ToList());
        }

        // The ribbon's input order dialog with one row selected, then its buttons clicked in turn; with no OK among
        // them, Enter on the last one (focused, as after a user's click), sent as a key press travels.
        void InputOrderDialog(int row, params string[] buttons)
        {
            w.Modal(() => PartnerWindow.Click(Ribbon.layout, "setInputOrderButton"), f =>
            {
                DataGridView grid = PartnerWindow.Find<DataGridView>(f, "inputDataGridView");
                grid.ClearSelection();
                grid.Rows[row].Selected = true;
                foreach (string button in buttons) PartnerWindow.Click(f, button);
                if (buttons.Contains("okButton")) return;
                Control last = PartnerWindow.Find<Control>(f, buttons.Last());
                last.Focus();
                PartnerWindow.PreProcess(last, PartnerWindow.WM_KEYDOWN, (int)Keys.Enter);
            });
        }

        // In the input order dialog the first item moved down and Enter on the focused ↓ button makes it second
        // in the input order.
        // A cut of the item now first (the other's column left alone, in order) and a paste put it last in the input
        // order, and the grid's item columns follow the input order.
        [Fact]
        public void InputOrderDialogReordersTheItems()
        {
            List<LayoutItemBase> items = TwoTexts();
            Assert.Equal(items.Select(i => i.itemBase.id), w.Run(() => Current().GetInputOrder().Select(o => o.id).ToList()));
            InputOrderDialog(0, "downButton");
            Assert.Equal(items.Select(i => i.itemBase.id).Reverse(), w.Run(() => Current().GetInputOrder().Select(o => o.id).ToList()));
            Select(items[1]);
            Click(Ribbon.start, "cutButton");
            Click(Ribbon.start, "pasteButton");
            List<string> inputOrder = w.Run(() => Current().GetInputOrder().Select(o => o.id).ToList());
            Assert.Equal(items.Select(i => i.itemBase.id), inputOrder);
            Assert.Equal(inputOrder, ItemColumnsShown());
        }
    
        // The settings menu's common tax/decimal dialog, with common use checked, rounding and one
        // decimal, stores them as the file's common treatment.
        [Fact]
        public void SettingsMenuSetsTheCommonTaxDecimal()
        {
            w.Fresh();
            w.Modal(() => ((ToolStripMenuItem)PartnerWindow.Find<MenuButton>(Ribbon.layout, "settingMenuButton").menu.Items[1]).PerformClick(), f =>
            {
                PartnerWindow.Find<CheckBox>(f, "useCommonDecimalCheckBox").Checked = true;
                PartnerWindow.Find<RadioButton>(f, "roundRadioButton").Checked = true;
                PartnerWindow.Find<RadioButton>(f, "digit1RadioButton").Checked = true;
                PartnerWindow.Click(f, "okButton");
            });
            w.Run(() =>
            {
                DataCenter.GetData().GetCurrentPartnerData().setting.GetTaxDecimalTreament(out bool common, out DecimalTreament process, out byte digits, out _);
                Assert.True(common);
                Assert.Equal(DecimalTreament.Round, process);
                Assert.Equal(1, digits);
            });
        }
    
        // The small property window (a click on a selected item) carries LayoutControl's own font panel; closed as
        // the user closes it, it only hides, and a click on another item shows the same window with the same panel.
        [Fact]
        public void SmallPropertyWindowComesBackWithItsPanel()
        {
            w.Fresh();
            Place(AddItemStatus.AddText, 60, 60);
            Place(AddItemStatus.AddText, 160, 140);
            Action<int, int> click = (x, y) => w.Run(() => { Control pic = LabelPic(w); Mouse(pic, "OnMouseDown", x, y); Mouse(pic, "OnMouseUp", x, y); });
            click(62, 62);
            SmallPropertyForm form = w.Run(() => w.Form.GetLayoutControl().smallPropertyForm);
            Assert.NotNull(form);
            Control panel = w.Run(() => form.GetPropertyControl());
            Assert.True(w.Run(() => form.Visible));
            w.Run(() => form.Close());
            Assert.False(w.Run(() => form.Visible));
            click(162, 142);
            w.Run(() =>
            {
                Assert.Same(form, w.Form.GetLayoutControl().smallPropertyForm);
                Assert.True(form.Visible);
                Assert.Same(panel, form.GetPropertyControl());
                Assert.False(panel.IsDisposed);
                form.Close();
            });
        }

        // Style Neo7: the floating property window closed with its × (disposed) keeps LayoutControl's
        // panel alive, so the next double-click on the item in the item tree shows that panel in a new window.
        [Fact]
        public void ClosedPropertyWindowShowsThePanelAgain()
        {
            w.Fresh();
            Place(AddItemStatus.AddBarcodeJan13, 60, 60);
            InNeo7Style(() =>
            {
                DoubleClickFirstItemNode();
                PropertyForm form = w.Run(() => w.Form.GetLayoutControl().propertyForm);
                Control panel = w.Run(() => form.GetPropertyControl());
                Assert.IsType<BarcodeProperty>(panel);
                w.Run(() => form.Close());
                DoubleClickFirstItemNode();
                w.Run(() =>
                {
                    PropertyForm again = w.Form.GetLayoutControl().propertyForm;
                    Assert.True(form.IsDisposed && again.Visible);
                    Assert.False(panel.IsDisposed);
                    Assert.Same(panel, again.GetPropertyControl());
                    again.Close();
                });
            });
        }

        // The floating property window's style set to Neo7 for the steps, then the setting put back.
        void InNeo7Style(Action steps)
        {
            MainUISetting.ItemPropertyStyle style = w.Run(() => MainUISetting.itemPropertyStyle);
            using (new ConfigFiles("MainUI.config"))
                try
                {
                    w.Run(() => MainUISetting.itemPropertyStyle = MainUISetting.ItemPropertyStyle.Neo7);
                    steps();
                }
                finally
                {
                    w.Run(() => MainUISetting.itemPropertyStyle = style);
                }
        }

        // The first item's node in the item tree double-clicked, as a user opens its property window.
        void DoubleClickFirstItemNode()
        {
            w.Run(() =>
            {
                TreeView tree = ItemTree();
                typeof(TreeView).GetMethod("OnNodeMouseDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(tree, new object[] { new TreeNodeMouseClickEventArgs(tree.Nodes[0].Nodes[0], MouseButtons.Left, 2, 0, 0) });
            });
        }

        TreeView ItemTree()
        {
            return PartnerWindow.Find<TreeView>(w.Form.GetLayoutControl(), "itemsTreeView");
        }

        // The item tree's item nodes (under their group headings).
        internal static List<ItemTreeNode> ItemNodes(PartnerWindow w)
        {
            return PartnerWindow.Field<ItemTreeEx>(w.Form.GetLayoutControl(), "itemTree").GetItemNodes();
        }

        TreeNode ItemNode(string id) => ItemNode(w, id);

        // The item tree's node of item id.
        internal static TreeNode ItemNode(PartnerWindow w, string id)
        {
            return ItemNodes(w).Single(n => n.key == id);
        }
    
        // The floating property window (style Neo7) of a placed barcode takes a new name (Enter, sent as a key
        // press travels: the box's PreProcessMessage, then the window's dialog keys) into the item, and the text and
        // then the barcode, picked in the item tree, a rotation. Then the barcode, then the text, picked in the item tree
        // gets a name typed without Enter and the quick bar's undo replaces the items and shows the other's panel: the
        // typed name is not applied to the replaced item (its node and preset column keep its name, redo stays).
        [Fact]
        public void PropertyPanelEditsTheItem()
        {
            w.Fresh();
            LayoutItemBase text = Place(AddItemStatus.AddText, 60, 60).Single();
            BarcodeItem bar = (BarcodeItem)Place(AddItemStatus.AddBarcodeJan13, 60, 160).Single();
            InNeo7Style(() =>
            {
                DoubleClickFirstItemNode();
                try
                {
                    w.Run(() =>
                    {
                        Control panel = w.Form.GetLayoutControl().propertyForm.GetPropertyControl();
                        TextBox caption = PartnerWindow.Find<TextBox>(panel, "captionTextBox");
                        caption.Focus();
                        caption.Text = "商品コード";
                        Assert.True(PartnerWindow.PreProcess(caption, PartnerWindow.WM_KEYDOWN, (int)Keys.Enter));
                        Assert.Equal("商品コード", bar.item.caption);
                        ItemTree().SelectedNode = ItemNode(text.itemBase.id);
                        PartnerWindow.Find<ComboBox>(w.Form.GetLayoutControl().propertyForm.GetPropertyControl(), "rotateComboBox").SelectedIndex = 1;
                        ItemTree().SelectedNode = ItemNode(bar.itemBase.id);
                        PartnerWindow.Find<ComboBox>(panel, "rotateComboBox").SelectedIndex = 1;
                        Assert.NotEqual(ItemRotate.Rotate0, text.itemBase.printProperty.rotate);
                        Assert.NotEqual(ItemRotate.Rotate0, bar.itemBase.printProperty.rotate);
                    });
                    foreach (string id in new[] { bar.itemBase.id, text.itemBase.id })
                    {
                        w.Run(() =>
                        {
                            ItemTree().SelectedNode = ItemNode(id);
                            TextBox caption = PartnerWindow.Find<TextBox>(w.Form.GetLayoutControl().propertyForm.GetPropertyControl(), "captionTextBox");
                            caption.Focus();
                            caption.Text = "品名";
                        });
                        Click(Ribbon, "undoButton");
                        w.Run(() =>
                        {
                            LayoutItemBase now = Current().items[id];
                            Assert.True(PartnerWindow.Find<Control>(Ribbon, "redoButton").Enabled);
                            Assert.Equal(now.itemBase.caption, ItemNode(now.itemBase.id).Text);
                            Assert.Equal(now.itemBase.caption, CurrentPreset().data.Columns[now.itemBase.id].Caption);
                        });
                    }
                }
                finally
                {
                    w.Run(() => w.Form.GetLayoutControl().propertyForm.Close());
                }
            });
        }

        // The save tests' frame: a fresh file saved as name, edit made, then Ctrl+S (its question on the empty data answered OK);
        // the file as read back. The recent-file list is put back after.
        PartnerData SavedAfter(string name, Action edit)
        {
            string file = Path.Combine(dir, name);
            w.Fresh();
            try
            {
                using (new ConfigFiles("recentFileList.config"))
                {
                    w.Modal(() => PartnerWindow.Click(Ribbon, "saveButton"), f => PartnerWindow.ChooseFile(f, file));
                    edit();
                    w.Modal(() => typeof(Control).GetMethod("ProcessCmdKey", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(w.Form, new object[] { new Message(), Keys.Control | Keys.S }), f => PartnerWindow.Answer(f, DialogResult.OK));
                    return PartnerInit.Read(file);
                }
            }
            finally
            {
                w.Run(() => { RecentFileList.Clear(); RecentFileListSetting.Read(); });
            }
        }

        // Saving in a layout with two child layouts: property panel edits of input items (a barcode's bar height, a
        // text's print check box) keep their ids in both children, and Ctrl+S writes the file with those ids.
        [Fact]
        public void PropertyEditsWithTwoChildLayoutsAreSaved()
        {
            string[] ids = null;
            PartnerData saved = SavedAfter("children.lp10", () =>
            {
                ids = new[] { Place(AddItemStatus.AddText, 60, 60).Single().itemBase.id,
                    Place(AddItemStatus.AddBarcodeJan13, 60, 160).Single().itemBase.id };
                LayoutMenu("newChildLayoutToolStripMenuItem_Click");
                Select(w.Run(() => Current().items[ids[1]]));
                w.Run(() =>
                {
                    w.Form.GetLayoutControl().ShowProperty(null);
                    PartnerWindow.Find<NumericUpDown>(CreateItemPropertyControl.GetBarcodeProperty(), "barHeightNumericUpDown").UpButton();
                });
                Select(w.Run(() => Current().items[ids[0]]));
                w.Run(() =>
                {
                    w.Form.GetLayoutControl().ShowProperty(null);
                    PartnerWindow.Find<CheckBox>(CreateItemPropertyControl.GetTextProperty(), "printOutCheckBox").Checked = false;
                });
            });
            List<ChildLayout> children = saved.layoutManager.layouts.Single().childLayouts;
            Assert.Equal(2, children.Count);
            Assert.All(children, c => Assert.Equal(ids.OrderBy(id => id), c.items.Select(i => i.itemBase.id).OrderBy(id => id)));
        }

        // Saving after a data source change: a barcode and a text made fixed in their property panels lose their preset
        // columns when another item is deleted; made input again they get their columns back, and Ctrl+S writes the
        // file with the values typed in them.
        [Fact]
        public void ItemMadeInputAgainGetsItsPresetColumnAndIsSaved()
        {
            LayoutItemBase bar = null, fixedText = null;
            PartnerData saved = SavedAfter("input.lp10", () =>
            {
                bar = Place(AddItemStatus.AddBarcodeJan13, 60, 160).Single();
                fixedText = Place(AddItemStatus.AddText, 160, 60).Single();
                LayoutItemBase text = Place(AddItemStatus.AddText, 60, 60).Single();
                Func<LayoutItemBase, string, RadioButton> radio = (item, name) => PartnerWindow.Find<RadioButton>(item is BarcodeItem
                    ? PartnerWindow.Find<ItemInput>(CreateItemPropertyControl.GetBarcodeProperty(), "itemInput1")
                    : PartnerWindow.Field<ItemInput>(CreateItemPropertyControl.GetTextProperty(), "itemInput"), name);
                foreach (LayoutItemBase item in new[] { bar, fixedText })
                {
                    Select(item);
                    w.Run(() => { w.Form.GetLayoutControl().ShowProperty(null); radio(item, "fixRadioButton").Checked = true; });
                }
                Select(text);
                w.Run(() => w.Form.method.layoutEdit.DeleteItems());
                Assert.False(w.Run(() => CurrentPreset().ContainsColumn(bar.itemBase.id) || CurrentPreset().ContainsColumn(fixedText.itemBase.id)));
                foreach (LayoutItemBase item in new[] { bar, fixedText })
                {
                    Select(item);
                    w.Run(() =>
                    {
                        w.Form.GetLayoutControl().ShowProperty(null);
                        radio(item, "inputRadioButton").Checked = true;
                        CurrentPreset().data.Rows[0][item.itemBase.id] = item == bar ? "4901234567894" : "りんご";
                    });
                }
            });
            System.Data.DataRow row = saved.presetManager.GetPreset(saved.layoutManager.layouts.Single().header.id).data.Rows[0];
            Assert.Equal(new object[] { "4901234567894", "りんご" }, new[] { row[bar.itemBase.id], row[fixedText.itemBase.id] });
        }

        // A text's default value joined from two other texts in its property panel: the first part, given a fill and
        // then taken out of the list, loses its joining settings (the check before the save had moved the chain's
        // head past it, so the save did not reach it).
        [Fact]
        public void PartTakenOutOfAJoinedDefaultLosesItsJoinSettings()
        {
            JoinedDefault((input, text, parts, to) =>
            {
                to.ClearSelection();
                to.Rows[0].Selected = true;
                PartnerWindow.Find<ComboBox>(input, "fullComboBox").SelectedIndex = 1;
                Assert.Equal(CompositeFillMode.FillLeft, parts[0].itemBase.comProperty.fillMode);
                Assert.Equal(parts[0].itemBase.id, text.itemBase.comProperty.firstItemKey);
                to.ClearSelection();
                to.Rows[0].Selected = true;
                PartnerWindow.Click(input, "backButton");
                Assert.Equal(parts[1].itemBase.id, text.itemBase.comProperty.firstItemKey);
                Assert.Equal(new neoXItemComposite().fillMode, parts[0].itemBase.comProperty.fillMode);
            });
        }

        // A text's default value joined from two other texts: the second part selected and ↑ clicked moves it first in
        // the list and in the join (the button was not wired and did nothing).
        [Fact]
        public void UpButtonMovesTheSelectedJoinedPartUp()
        {
            JoinedDefault((input, text, parts, to) =>
            {
                to.ClearSelection();
                to.Rows[1].Selected = true;
                PartnerWindow.Click(input, "upButton");
                Assert.Equal(parts[1].itemBase.caption, to.Rows[0].Cells[0].Value);
                Assert.Equal(parts[1].itemBase.id, text.itemBase.comProperty.firstItemKey);
            });
        }

        // A text whose default value is joined, in its property panel, from two other texts placed after it; then step
        // with the panel, the text, the two parts and the list of joined parts.
        void JoinedDefault(Action<ItemInput, LayoutItemBase, LayoutItemBase[], DataGridView> step)
        {
            w.Fresh();
            LayoutItemBase text = Place(AddItemStatus.AddText, 60, 60).Single();
            LayoutItemBase[] parts = { Place(AddItemStatus.AddText, 160, 60).Single(), Place(AddItemStatus.AddText, 60, 140).Single() };
            Select(text);
            w.Run(() =>
            {
                w.Form.GetLayoutControl().ShowProperty(null);
                ItemInput input = PartnerWindow.Field<ItemInput>(CreateItemPropertyControl.GetTextProperty(), "itemInput");
                PartnerWindow.Find<NumericUpDown>(input, "dataLengthNumericUpDown").Value = 100;
                PartnerWindow.Find<CheckBox>(input, "inputDefaultCheckBox").Checked = true;
                PartnerWindow.Find<RadioButton>(input, "input_defaultComRadioButton").Checked = true;
                ListBox from = PartnerWindow.Find<ListBox>(input, "fromListBox");
                foreach (LayoutItemBase part in parts)
                {
                    from.SelectedItem = from.Items.Cast<ItemKeyProperty>().Single(i => i.Key == part.itemBase.id);
                    PartnerWindow.Click(input, "toButton");
                }
                step(input, text, parts, PartnerWindow.Find<DataGridView>(input, "toDataGridView"));
            });
        }

        // A text taken from a table, made a link, typed in again with a data length of 150 (its input allows up to
        // 2000 after the table), then taken from the table again with extra data linked from another item: the link
        // length takes the 150 (it was set before the link length's range, still 0 to 100 from the first link, and
        // threw).
        [Fact]
        public void TableTextWithExtraLinkTakesItsDataLength()
        {
            TableLinkAndInputAgain((input, radio) =>
            {
                radio("tableRadioButton").Checked = true;
                PartnerWindow.Find<CheckBox>(input, "tableExtendCheckBox").Checked = true;
                radio("table_extendLinkRadioButton").Checked = true;
                Assert.Equal(150, PartnerWindow.Find<NumericUpDown>(input, "linkDataLenNumericUpDown").Value);
            });
        }

        // The same text (table, link, typed in again with 150) given a default value linked from another item: the link
        // length takes the 150 (it was set before the link length's range, still 0 to 100 from the first link, and
        // threw).
        [Fact]
        public void TextWithDefaultLinkTakesItsDataLength()
        {
            TableLinkAndInputAgain((input, radio) =>
            {
                PartnerWindow.Find<CheckBox>(input, "inputDefaultCheckBox").Checked = true;
                radio("input_defaultLinkRadioButton").Checked = true;
                Assert.Equal(150, PartnerWindow.Find<NumericUpDown>(input, "linkDataLenNumericUpDown").Value);
            });
        }

        // The same text (table, link, typed in again with 150) made a link again: the link length takes the 150 held to
        // the link's upper limit (100 when the panel's data length still had its first range of 0 to 100 at the table;
        // the 150 was set before that limit and threw).
        [Fact]
        public void TextLinkedAgainTakesItsDataLengthUpToTheLinkLimit()
        {
            TableLinkAndInputAgain((input, radio) =>
            {
                radio("linkRadioButton").Checked = true;
                NumericUpDown link = PartnerWindow.Find<NumericUpDown>(input, "linkDataLenNumericUpDown");
                Assert.Equal(Math.Min(150, link.Maximum), link.Value);
            });
        }

        // A text taken from a table, made a link, then typed in again with a data length of 150, in its property panel;
        // then step.
        void TableLinkAndInputAgain(Action<ItemInput, Func<string, RadioButton>> step)
        {
            w.Fresh();
            w.CodeTable("産地");
            Place(AddItemStatus.AddText, 160, 60);
            Select(Place(AddItemStatus.AddText, 60, 60).Single());
            w.Run(() =>
            {
                w.Form.GetLayoutControl().ShowProperty(null);
                ItemInput input = PartnerWindow.Field<ItemInput>(CreateItemPropertyControl.GetTextProperty(), "itemInput");
                Func<string, RadioButton> radio = name => PartnerWindow.Find<RadioButton>(input, name);
                radio("tableRadioButton").Checked = true;
                radio("linkRadioButton").Checked = true;
                radio("inputRadioButton").Checked = true;
                PartnerWindow.Find<NumericUpDown>(input, "dataLengthNumericUpDown").Value = 150;
                step(input, radio);
            });
        }

        // Renaming with the clicks and keys a user makes (xdotool, to the test's X display): a text's node in the item tree
        // clicked, then clicked again 1.5 s later, and once the edit box shows, a name typed and Return: the item, its
        // node and its preset column take the name.
        [Fact]
        public void SlowSecondClickRenamesTheItemInTheTree()
        {
            w.Fresh();
            string id = Place(AddItemStatus.AddText, 60, 60).Single().itemBase.id;
            System.Drawing.Point node = w.Run(() =>
            {
                ItemTree().SelectedNode = null;
                ItemTree().SelectedNode = ItemNode(id);
                System.Drawing.Rectangle r = ItemNode(id).Bounds;
                return ItemTree().PointToScreen(new System.Drawing.Point(r.X + r.Width / 2, r.Y + r.Height / 2));
            });
            PartnerWindow.Xdo($"mousemove {node.X} {node.Y} click 1 sleep 1.5 click 1");
            Assert.True(ServerTests.WaitFor(() => w.Run(() => ItemTree().Controls.OfType<TextBox>().Any(b => b.Visible)), 5000));
            PartnerWindow.Xdo("key ctrl+a type Price");
            PartnerWindow.Xdo("key Return");
            ServerTests.WaitFor(() => w.Run(() => Current().items[id].itemBase.caption) == "Price", 3000);
            w.Run(() =>
            {
                Assert.Equal("Price", Current().items[id].itemBase.caption);
                Assert.Equal("Price", ItemNode(id).Text);
                Assert.Equal("Price", CurrentPreset().data.Columns[id].Caption);
            });
        }

        // A text that another text's print formula compares, given a new id (as a non-PLU member made input or a discount
        // layout's reserved field is): the formula follows the text to its new id; the text's own formula, naming an item
        // no longer on the label, is kept as it was.
        [Fact]
        public void FormulaFollowsTheItemToItsNewId()
        {
            w.Fresh();
            LayoutItemBase a = Place(AddItemStatus.AddText, 60, 60).Single(), b = Place(AddItemStatus.AddText, 160, 140).Single();
            w.Run(() =>
            {
                ChildLayout cl = Current();
                // "If the text's input is 1, X, else Y."
                Func<string, string> formula = id => "I" + id + "\x1f==\"1\"\x1d\"X\"\x1d\"Y\"";
                string old = a.itemBase.id, key = cl.owner.GetAEmptyKey(a.itemBase.type);
                b.itemBase.formulaPrintOut = cl.AddAFormula(formula(old));
                a.itemBase.formulaPrintOut = cl.AddAFormula(formula("T999"));
                cl.ChangeItemId(old, key);
                Assert.Equal(formula(key), cl.formulas[b.itemBase.formulaPrintOut]);
                Assert.Equal(formula("T999"), cl.formulas[a.itemBase.formulaPrintOut]);
            });
        }

        // A placed time item whose fixed value gives only hour and minute ("12:30") still gives its
        // fixed-length text, as a composite with it asks.
        [Fact]
        public void FixedTimeOfHourAndMinuteGivesItsFixedLengthText()
        {
            w.Fresh();
            DateTimeItem t = (DateTimeItem)Place(AddItemStatus.AddTime, 80, 80).Single();
            w.Run(() =>
            {
                Assert.Equal(TimeType.Hour, t.item.timeType);
                t.itemBase.dataSource = DataSource.Fix;
                t.inputData = "12:30";
                Assert.NotEqual("", t.GetFixLengthData(DataCenter.GetET()));
            });
        }

        // A group holding a group (two texts grouped, then grouped with a third) turns as a whole: the rotate
        // button gives the inner group the top group's new rotation.
        [Fact]
        public void RotateTurnsTheGroupInsideAGroup()
        {
            TwoTexts();
            Click(Ribbon.start, "groupButton");
            Place(AddItemStatus.AddText, 100, 220);
            Click(Ribbon.layout, "selAllButton");
            Click(Ribbon.start, "groupButton");
            Click(Ribbon.start, "rotButton");
            w.Run(() =>
            {
                ItemGroup top = Tops().Single();
                ItemGroup inner = top.groups.Single(g => g.item == null);
                Assert.NotEqual(ItemRotate.Rotate0, top.rotate);
                Assert.Equal(top.rotate, inner.rotate);
            });
        }
    }
}

/*
 * Builds the layout-editing ribbon strip: a row of 36-pixel buttons and menu buttons, plus a
 * context menu that offers the same commands. Every click is routed to the main form's
 * layout-edit, data-edit and undo methods. The constructor runs the designer setup first; Init
 * then creates the buttons, fills the menus, positions everything with ResetLoc and applies colors
 * with ResetUI. ResetRibbonButton and the context menu's Opening handler each recompute enabled,
 * checked and visible states from the current child layout, its selected items and the password
 * manager's edit permission. Ribbon buttons and menu entries share the same click handlers, and
 * the context menu depends on the fixed entry order that InitMenu creates.
 */
using Infragistics.Win.UltraWinGrid;
using neoXPartner.UI.PartnerControl;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace neoXPartner.UI.PartnerControl.Ribbon
{
    /// <summary>
    /// Besides ResetRibbonButton, the public entry points are ResetUI, which takes the app setting
    /// used for colors and appearance, and GetMenu, which hands out the context menu.
    /// </summary>
    public class layout : UserControl,IUIAppColorSet,IShowMenuRibbonButton
    {
        //各トレイのボタン初期化
        //トレイ毎の処理
        private PartnerToolsButton findkeyButton = null;
        /// <summary>
        /// Init creates these tool buttons through AddButton and never replaces them, so once the
        /// constructor has finished, the handlers and ResetRibbonButton use them without null
        /// checks.
        /// </summary>
        private PartnerToolsButton findKeyBarcodeButton = null;
        private PartnerToolsButton findKeyTextButton = null;
        private PartnerToolsButton selAllButton = null;
        private PartnerToolsButton lockAllButton = null;
        private PartnerToolsButton delAllButton = null;
        private PartnerToolsButton imageRealSizeButton = null;
        private PartnerToolsButton setInputOrderButton = null;
        /// <summary>
        /// The two check buttons show whether the single selected item is the layout's index item
        /// or key barcode. ResetRibbonButton sets Checked, and the click handlers pass that Checked
        /// value on to SetKeyText or SetKeyBarcode.
        /// </summary>
        private PartnerCheckButton setKeyBarcodeButton = null;
        private PartnerCheckButton setKeyTextButton = null;
        /// <summary>
        /// The reset-rotation buttons share screen slots with the two rotation menu buttons, and
        /// ResetRibbonButton shows only one of each pair depending on the current rotation.
        /// </summary>
        private PartnerToolsButton resetRotLabelButton = null;
        private PartnerToolsButton resetRotLabelAndItemButton = null;

        public layout()
        {
            //ダブルバッファ
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // InitializeComponent must run before Init, because Init configures settingMenuButton,
            // rotLabelMenuButton, rotLabelAndItemsMenuButton and contextMenuStrip1, which exist
            // only after the designer code creates them.
            InitializeComponent();
            // Init ends by applying UIAPPSettingManager.Setting through ResetUI, so the control is
            // registered with the manager only after all its buttons exist and are styled.
            Init();
            //コントロールを登録
            UIAPPSettingManager.AddControl(this);
        }

        /// <summary>
        /// Creates a 36 by 36 tool button with the given tooltip and adds it to this control's
        /// Controls. Its position is left at the default and is assigned later by ResetLoc.
        /// </summary>
        private PartnerToolsButton AddButton(string toolTipText)
        {
            PartnerToolsButton button = new PartnerToolsButton();
            button.Width = 36;
            button.Height = 36;
            button.toolTipText = toolTipText;
            this.Controls.Add(button);
            return button;
        }
        /// <summary>
        /// Same as AddButton but for a check button, and it also centers the image inside the
        /// button.
        /// </summary>
        private PartnerCheckButton AddCheckButton(string toolTipText)
        {
            PartnerCheckButton button = new PartnerCheckButton();
            button.Width = 36;
            button.Height = 36;
            button.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            button.toolTipText = toolTipText;
            this.Controls.Add(button);
            return button;
        }

        //初期化
        private void Init()
        {

            // Each button gets one image for both Image and enableImage plus a separate disabled
            // image. The Click handlers registered here are reused as-is by the context menu
            // entries built in InitMenu.
            findkeyButton = AddButton(RibbonRes.layout_find_key);
            findkeyButton.Image = UIImageRes.ui_key_view2;
            findkeyButton.enableImage = UIImageRes.ui_key_view2;
            findkeyButton.disableImage = UIImageRes.ui_key_view2_dis;
            findkeyButton.Click += FindkeyButton_Click;

            findKeyBarcodeButton = AddButton(RibbonRes.layout_find_barcode);
            findKeyBarcodeButton.Image = UIImageRes.ui_searchBarcode;
            findKeyBarcodeButton.enableImage = UIImageRes.ui_searchBarcode;
            findKeyBarcodeButton.disableImage = UIImageRes.ui_searchBarcode_dis;
            findKeyBarcodeButton.Click += FindKeyBarcodeButton_Click;

            findKeyTextButton = AddButton(RibbonRes.layout_find_indexItem);
            findKeyTextButton.Image = UIImageRes.ui_searchItem;
            findKeyTextButton.enableImage = UIImageRes.ui_searchItem;
            findKeyTextButton.disableImage = UIImageRes.ui_searchItem_dis;
            findKeyTextButton.Click += FindKeyTextButton_Click;

            setKeyBarcodeButton = AddCheckButton(RibbonRes.layout_barcode);
            setKeyBarcodeButton.Image = UIImageRes.ui_searchBarcode_set;
            setKeyBarcodeButton.enableImage = UIImageRes.ui_searchBarcode_set;
            setKeyBarcodeButton.disableImage = UIImageRes.ui_searchBarcode_set_dis;
            setKeyBarcodeButton.Click += SetBarcodeButton_Click;

            setKeyTextButton = AddCheckButton(RibbonRes.layout_indexItem);
            setKeyTextButton.Image = UIImageRes.ui_searchItem_set;
            setKeyTextButton.enableImage = UIImageRes.ui_searchItem_set;
            setKeyTextButton.disableImage = UIImageRes.ui_searchItem_set_dis;
            setKeyTextButton.Click += SetKeyTextButton_Click;

            selAllButton = AddButton(RibbonRes.layout_selectAll);
            selAllButton.Image = UIImageRes.ui_selAll;
            selAllButton.enableImage = UIImageRes.ui_selAll;
            selAllButton.disableImage = UIImageRes.ui_selAll_dis;
            selAllButton.Click += SelAllButton_Click;

            lockAllButton = AddButton(RibbonRes.layout_lockAll);
            lockAllButton.Image = UIImageRes.ui_lockAll;
            lockAllButton.enableImage = UIImageRes.ui_lockAll;
            lockAllButton.disableImage = UIImageRes.ui_lockAll_dis;
            lockAllButton.Click += LockAllButton_Click;

            delAllButton = AddButton(RibbonRes.layout_deleteAll);
            delAllButton.Image = UIImageRes.ui_deleteAll;
            delAllButton.enableImage = UIImageRes.ui_deleteAll;
            delAllButton.disableImage = UIImageRes.ui_deleteAll_dis;
            delAllButton.Click += DelAllButton_Click;

            imageRealSizeButton = AddButton(RibbonRes.layout_image_real_size);
            imageRealSizeButton.Image = UIImageRes.ui_imageRealSize;
            imageRealSizeButton.enableImage = UIImageRes.ui_imageRealSize;
            imageRealSizeButton.disableImage = UIImageRes.ui_imageRealSize_dis;
            imageRealSizeButton.Click += ImageRealSizeButton_Click;

            setInputOrderButton = AddButton(RibbonRes.layout_input_order);
            setInputOrderButton.Image = UIImageRes.ui_inputOrder;
            setInputOrderButton.enableImage = UIImageRes.ui_inputOrder;
            setInputOrderButton.disableImage = UIImageRes.ui_inputOrder_dis;
            setInputOrderButton.Click += setInputOrderButton_Click;

            // The designer creates the three menu buttons at 32 pixels. Here they are widened to
            // 36 so they match the AddButton size that ResetLoc relies on when chaining Left
            // positions.
            settingMenuButton.Width = 36;
            settingMenuButton.Height = 36;
            settingMenuButton.mainButton.Text = "";
            settingMenuButton.mainButton.Image = UIImageRes.ui_lytSetting;
            settingMenuButton.mainButton.enableImage = UIImageRes.ui_lytSetting;
            settingMenuButton.mainButton.disableImage = UIImageRes.ui_lytSetting_dis;
            settingMenuButton.mainButton.toolTipText = RibbonRes.layout_setting;
            // The drop-down is cleared before the entries are added, so the four settings commands
            // appear exactly once and in this order.
            settingMenuButton.menu.Items.Clear();
            settingMenuButton.menu.Items.Add(RibbonRes.layout_presetNo, null, PresetNo_Click);
            settingMenuButton.menu.Items.Add(RibbonRes.layout_allSetting, null, LytTaxPrice_Click);
            settingMenuButton.menu.Items.Add(RibbonRes.layout_formula, null, FormulaOption_Click);
            settingMenuButton.menu.Items.Add(RibbonRes.layout_tag, null, ItemTag_Click);
            // Index 3 is the fourth entry added above, the item-tag command. It is shown only when
            // ProgramSetting.IsVerProOrAddVerDev() returns true, and the context menu applies the
            // same rule to its own copy of this submenu.
            settingMenuButton.menu.Items[3].Visible = ProgramSetting.IsVerProOrAddVerDev();


            rotLabelMenuButton.Width = 36;
            rotLabelMenuButton.Height = 36;
            rotLabelMenuButton.mainButton.Text = "";
            rotLabelMenuButton.mainButton.Image = UIImageRes.ui_rotLabel;
            rotLabelMenuButton.mainButton.enableImage = UIImageRes.ui_rotLabel;
            rotLabelMenuButton.mainButton.disableImage = UIImageRes.ui_rotLabel_dis;
            rotLabelMenuButton.mainButton.toolTipText = RibbonRes.layout_rot_label;
            rotLabelMenuButton.menu.Items.Clear();
            // Left and right rotation are offered as two entries in the drop-down of a single menu
            // button rather than as two separate buttons.
            rotLabelMenuButton.menu.Items.Add(RibbonRes.layout_rot_label_left, null, RotLabelLeftButton_Click);
            rotLabelMenuButton.menu.Items.Add(RibbonRes.layout_rot_label_right, null, RotLabelRightButton_Click);

            rotLabelAndItemsMenuButton.Width = 36;
            rotLabelAndItemsMenuButton.Height =  36;
            rotLabelAndItemsMenuButton.mainButton.Text = "";
            rotLabelAndItemsMenuButton.mainButton.Image =  UIImageRes.ui_rotLabelAndItem;
            rotLabelAndItemsMenuButton.mainButton.enableImage = UIImageRes.ui_rotLabelAndItem;
            rotLabelAndItemsMenuButton.mainButton.disableImage = UIImageRes.ui_rotLabelAndItem_dis;
            rotLabelAndItemsMenuButton.mainButton.toolTipText = RibbonRes.layout_rot_label_item;
            rotLabelAndItemsMenuButton.menu.Items.Clear();
            rotLabelAndItemsMenuButton.menu.Items.Add(RibbonRes.layout_rot_label_item_left, null, RotLabelAndItemLeftButton_Click);
            rotLabelAndItemsMenuButton.menu.Items.Add(RibbonRes.layout_rot_label_item_right, null, RotLabelAndItemRightButton_Click);


            // The reset buttons reuse the images of the rotation menu buttons whose slots they
            // share.
            resetRotLabelButton = AddButton(RibbonRes.layout_rot_label_reset);
            resetRotLabelButton.Image =  UIImageRes.ui_rotLabel;
            resetRotLabelButton.enableImage = UIImageRes.ui_rotLabel;
            resetRotLabelButton.disableImage = UIImageRes.ui_rotLabel_dis;
            resetRotLabelButton.Click += ResetRotLabelButton_Click;

            resetRotLabelAndItemButton = AddButton(RibbonRes.layout_rot_label_item_reset);
            resetRotLabelAndItemButton.Image = UIImageRes.ui_rotLabelAndItem;
            resetRotLabelAndItemButton.enableImage = UIImageRes.ui_rotLabelAndItem;
            resetRotLabelAndItemButton.disableImage = UIImageRes.ui_rotLabelAndItem_dis;
            resetRotLabelAndItemButton.Click += ResetRotLabelAndItemButton_Click;

            // Order matters here: InitMenu builds the context menu, ResetLoc places the controls
            // and draws the group bars, and ResetUI then styles the buttons and the context menu
            // created before it.
            InitMenu();
            ResetLoc();
            ResetUI(UIAPPSettingManager.Setting);
        }

        //設定画面呼び出し
        private void PresetNo_Click(object sender, EventArgs e)
        {
            // Opens the preset-number setting through the main form's data-edit object. No
            // free-size or free-barcode reset is done first, unlike the other settings entries.
            MainFormNeoX.GetForm().method.dataEdit.SetPresetNo();
        }

        //設定画面呼び出し
        private void LytTaxPrice_Click(object sender, EventArgs e)
        {
            // Ends any free-size or free-barcode editing in progress before the common tax/decimal
            // setting is opened.
            MainFormNeoX.GetForm().ResetFreeSizeAndFreeBarcodeEdit(true);
            MainFormNeoX.GetForm().method.dataEdit.SetCommonTaxDecimal();
        }

        //設定画面呼び出し
        private void FormulaOption_Click(object sender, EventArgs e)
        {
            // Ends free-size and free-barcode editing, then edits a copy of the formula option
            // manager in a dialog. The copy is written back only when it differs from the stored
            // one or the dialog asks for item formulas to be cleared.
            MainFormNeoX.GetForm().ResetFreeSizeAndFreeBarcodeEdit(true);

            MainFormNeoX form = MainFormNeoX.GetForm();
            PresetControl presetCon = form.GetPresetControl();
            LayoutControl layCon = form.GetLayoutControl();
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            neoXPartner.Layout lyt = pdata.layoutManager.GetCurrentLayout();
            ChildLayout clyt = lyt.GetCurrentChildLayout();
            neoXPartner.Preset pst = pdata.GetPreset(lyt.header.id);
            EncodeTransfer et = DataCenter.GetET();

            using SetFormulaOptionForm ofrm = new SetFormulaOptionForm();
            // The dialog works on a copy, so closing it with anything other than OK leaves
            // pdata.setting.formulaOpManager untouched.
            ofrm.Mng = pdata.setting.formulaOpManager.Copy();

            // 保存済みレイアウトの設定リストを作成
            List<string> infos = new List<string>();
            // Collects the formula/printer setting strings from every saved layout, not only the
            // current one, as the initial options the dialog shows.
            foreach (neoXPartner.Layout l in pdata.layoutManager.layouts)
            {
                // 色々考慮して判断材料を取得
                infos.AddRange(l.GetFormulaPrinterSettingAndInfo(et));
            }
            // Sorting puts equal strings next to each other, so the backward loop only needs to
            // compare neighbours. For example, ["b", "a", "b"] sorts to ["a", "b", "b"]; index 2
            // matches index 1 and is removed, leaving ["a", "b"]. Walking from the end keeps the
            // indices still to be visited valid after RemoveAt, and an empty or one-entry list
            // skips the loop entirely.
            infos.Sort();   //重複を削除するためにソート
            for (int i = infos.Count - 1; i > 0; i--)
            {
                if (infos[i] == infos[i - 1])
                {
                    infos.RemoveAt(i);
                }
            }

            // InitOps receives the sorted list with each distinct string once.
            ofrm.InitOps = infos;

            if (ofrm.ShowDialog() == DialogResult.OK)
            {
                // When the manager is unchanged and the clear flag is not set, nothing is written
                // and no undo entry is recorded, even though the dialog returned OK.
                if (!ofrm.Mng.Equals(pdata.setting.formulaOpManager) || ofrm.ClearItemFormulaFlag)
                {
                    // Copies again so that the stored manager is a separate instance from the one
                    // the dialog holds.
                    pdata.setting.formulaOpManager = ofrm.Mng.Copy();
                    if (ofrm.ClearItemFormulaFlag)
                    {
                        //Undo用アイテム保存
                        List<IUndoData> undoItems = new List<IUndoData>();
                        // Each layout is added to the undo list before its items are reset, so the
                        // undo entry covers every layout, including layouts that have no formula
                        // items.
                        foreach (neoXPartner.Layout l in pdata.layoutManager.layouts)
                        {
                            undoItems.Add(l);
                            foreach(ChildLayout child in l.childLayouts)
                            {
                                // Iterates a ToList snapshot of the child layout's items while
                                // their properties are reset.
                                List<LayoutItemBase> items = child.items.ToList();
                                foreach (LayoutItemBase item in items)
                                {
                                    // 入力元が計算式の場合は入力元を可に戻す
                                    if (item.IsDataSource(DataSource.Formula))
                                    {
                                        // Only items whose data source is Formula lose
                                        // isFormulaInput, and only items with a positive
                                        // formulaPrintOut lose isFormulaPrintOut. An item can be
                                        // affected by both checks or by neither.
                                        item.isFormulaInput = null;
                                    }

                                    // 設定がされている場合はdefaultに戻る
                                    if (item.itemBase.formulaPrintOut > 0)
                                    {
                                        item.isFormulaPrintOut = null;
                                    }
                                }
                            }
                        }
                        // In both branches the view is refreshed before the undo step is recorded.
                        // The clear branch passes the collected layouts to ModifySetting, while
                        // the other branch calls it with no arguments.
                        form.PresetRefreshCurrentLayoutView(false);
                        form.method.undo.ModifySetting(undoItems.ToArray());
                    }
                    else
                    {
                        form.PresetRefreshCurrentLayoutView(false);
                        form.method.undo.ModifySetting();
                    }
                }
            }
        }

        private void ItemTag_Click(object sender, EventArgs e)
        {
            // Ends free-size and free-barcode editing, then opens the item-tag dialog on the
            // current child layout.
            MainFormNeoX.GetForm().ResetFreeSizeAndFreeBarcodeEdit(true);

            MainFormNeoX form = MainFormNeoX.GetForm();
            PresetControl presetCon = form.GetPresetControl();
            LayoutControl layCon = form.GetLayoutControl();
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            neoXPartner.Layout lyt = pdata.layoutManager.GetCurrentLayout();
            ChildLayout clyt = lyt.GetCurrentChildLayout();
            neoXPartner.Preset pst = pdata.GetPreset(lyt.header.id);
            EncodeTransfer et = DataCenter.GetET();

            using GetItemValueForm tagForm = new GetItemValueForm();
            tagForm.clyt = clyt;
            if (tagForm.ShowDialog() == DialogResult.OK)
            {
                // The property view is cleared and an undo step is recorded for the current layout
                // only when the dialog closes with OK and reports modify. Otherwise nothing
                // changes.
                if (tagForm.modify)
                {
                    layCon.ShowProperty(null, false);
                    form.method.undo.ModifyCurrentLayout();
                }
            }
        }

        //ラベルとアイテムの回転を戻す
        private void ResetRotLabelAndItemButton_Click(object sender, EventArgs e)
        {
            // Setting nextFocusControl before the edit call hands the layout control to the
            // button, and most ribbon handlers repeat this pattern. Because the context menu
            // reuses these handlers, the ribbon button's field is updated even when the command
            // came from the menu.
            resetRotLabelAndItemButton.nextFocusControl =  MainFormNeoX.GetForm().GetLayoutControl();
            // This button is shown only while the child layout is rotated 90 or 270 degrees. In
            // the other rotations the rotation menu button occupies its slot instead.
            MainFormNeoX.GetForm().method.layoutEdit.LabelAndItemRotOrg();
        }

        private void RotLabelAndItemLeftButton_Click(object sender, EventArgs e)
        {
            // Called alike from the ribbon menu button's drop-down and from the context menu's
            // rotation submenu.
            MainFormNeoX.GetForm().method.layoutEdit.LabelAndItemRotLeft();
        }

        private void RotLabelAndItemRightButton_Click(object sender, EventArgs e)
        {
            MainFormNeoX.GetForm().method.layoutEdit.LabelAndItemRotRight();
        }

        private void ResetRotLabelButton_Click(object sender, EventArgs e)
        {
            resetRotLabelButton.nextFocusControl = MainFormNeoX.GetForm().GetLayoutControl();
            // Resets only the label rotation. Like its label-and-item counterpart, it is visible
            // only for 90 and 270 degree layouts and disabled for free-size or free-barcode
            // layouts.
            MainFormNeoX.GetForm().method.layoutEdit.LabelRotOrg();
        }

        private void RotLabelLeftButton_Click(object sender, EventArgs e)
        {
            MainFormNeoX.GetForm().method.layoutEdit.LabelRotLeft();
        }

        private void RotLabelRightButton_Click(object sender, EventArgs e)
        {
            MainFormNeoX.GetForm().method.layoutEdit.LabelRotRight();
        }

        //画像実サイズ表示
        private void ImageRealSizeButton_Click(object sender, EventArgs e)
        {
            imageRealSizeButton.nextFocusControl =  MainFormNeoX.GetForm().GetLayoutControl();
            // Free-size and free-barcode editing is ended before the image is resized. The button
            // is enabled only when exactly one image item is selected and editing is allowed.
            MainFormNeoX.GetForm().ResetFreeSizeAndFreeBarcodeEdit(true);

            MainFormNeoX.GetForm().method.layoutEdit.SetImageOrgSize();
        }

        //全アイテムを削除
        private void DelAllButton_Click(object sender, EventArgs e)
        {
            delAllButton.nextFocusControl =  MainFormNeoX.GetForm().GetLayoutControl();
            MainFormNeoX.GetForm().ResetFreeSizeAndFreeBarcodeEdit(true);

            // Delete-all is enabled only for writable layouts that are not disc, copy or beef
            // layouts, as computed in both ResetRibbonButton and the context menu's Opening
            // handler.
            MainFormNeoX.GetForm().method.layoutEdit.DeleteAllItems();
        }

        //全アイテムをロック
        private void LockAllButton_Click(object sender, EventArgs e)
        {
            lockAllButton.nextFocusControl =  MainFormNeoX.GetForm().GetLayoutControl();
            MainFormNeoX.GetForm().ResetFreeSizeAndFreeBarcodeEdit(true);

            // Lock-all is enabled whenever editing is allowed, with no dependence on the
            // selection.
            MainFormNeoX.GetForm().method.layoutEdit.LockAllItems();
        }

        //全アイテムを選択
        private void SelAllButton_Click(object sender, EventArgs e)
        {
            selAllButton.nextFocusControl =  MainFormNeoX.GetForm().GetLayoutControl();
            MainFormNeoX.GetForm().ResetFreeSizeAndFreeBarcodeEdit(true);

            // Select-all has no enabled rule in this file and is always left as it is.
            MainFormNeoX.GetForm().method.layoutEdit.SelectAllItems();
        }

        //説明文設定
        private void SetKeyTextButton_Click(object sender, EventArgs e)
        {
            setKeyTextButton.nextFocusControl =  MainFormNeoX.GetForm().GetLayoutControl();
            // Passes the check button's current Checked state to SetKeyText. The context menu
            // variant passes the inverse of its entry's Checked state instead.
            MainFormNeoX.GetForm().method.layoutEdit.SetKeyText(setKeyTextButton.Checked);
        }

        //バーコード設定
        private void SetBarcodeButton_Click(object sender, EventArgs e)
        {
            setKeyBarcodeButton.nextFocusControl =  MainFormNeoX.GetForm().GetLayoutControl();
            // Same as the index-item handler but for the key barcode, passing the check button's
            // Checked state to SetKeyBarcode.
            MainFormNeoX.GetForm().method.layoutEdit.SetKeyBarcode(setKeyBarcodeButton.Checked);
        }

        //説明文設定
        private void SetKeyTextMButton_Click(object sender, EventArgs e)
        {
            // Items[0] is the index-item entry added first in InitMenu. The Opening handler sets
            // its Checked value from the selection, so negating it toggles the setting: a checked
            // entry clears it and an unchecked one sets it.
            ToolStripMenuItem si = (ToolStripMenuItem)contextMenuStrip1.Items[0];
            MainFormNeoX.GetForm().method.layoutEdit.SetKeyText(!si.Checked);
        }

        //バーコード設定
        private void SetBarcodeMButton_Click(object sender, EventArgs e)
        {
            // Items[1] is the barcode entry added second in InitMenu, and it is negated in the
            // same way as the index-item entry.
            ToolStripMenuItem si = (ToolStripMenuItem)contextMenuStrip1.Items[1];
            MainFormNeoX.GetForm().method.layoutEdit.SetKeyBarcode(!si.Checked);
        }

        //説明文探し
        private void FindKeyTextButton_Click(object sender, EventArgs e)
        {
            findKeyTextButton.nextFocusControl = MainFormNeoX.GetForm().GetLayoutControl();
            MainFormNeoX.GetForm().method.layoutEdit.FindKeyText();
        }
        //バーコード探し
        private void FindKeyBarcodeButton_Click(object sender, EventArgs e)
        {
            findKeyBarcodeButton.nextFocusControl = MainFormNeoX.GetForm().GetLayoutControl();
            MainFormNeoX.GetForm().method.layoutEdit.FindKeyBarcode();
        }

        //探し
        private void FindkeyButton_Click(object sender, EventArgs e)
        {
            findkeyButton.nextFocusControl =  MainFormNeoX.GetForm().GetLayoutControl();
            // Like the other two find handlers, this only moves focus to the layout control and
            // delegates the search to the layout-edit object.
            MainFormNeoX.GetForm().method.layoutEdit.FindKey();
        }

        /// <summary>
        /// 入力順序編集を開く
        /// </summary>
        private void setInputOrderButton_Click(object sender, EventArgs e)
        {
            // Stops when CheckLayoutOrItemProperty(true) returns false. Otherwise layout
            // selections are hidden before the input-order dialog is built.
            if (!MainFormNeoX.GetForm().CheckLayoutOrItemProperty(true)) return;
            MainFormNeoX.GetForm().GetLayoutControl().HideAllSelectLayout();

            //データ作成
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            neoXPartner.Layout lyt = pdata.layoutManager.GetCurrentLayout();

            var clyt = lyt.GetCurrentChildLayout();

            using InputArrangeForm iaForm = new InputArrangeForm();
            // The dialog gets the child layout plus two lists filled below: inputOrder with
            // non-beef input keys and captions, and showItems with the current show-order ids.
            iaForm.clyt = clyt;

            // orderKey keeps the ids of the current input order in their original positions and
            // serves later as the baseline for detecting reordering.
            List<LayoutInputStruct> lis = clyt.GetInputOrder();
            List<string> orderKey = new List<string>();
            lis.ForEach(a => orderKey.Add(a.id));

            //ダイアログ作る
            foreach (string key in orderKey)
            {
                // Beef items are left out of the dialog's input-order list. All other keys are
                // passed in their current order together with their captions.
                if (clyt.IsBeefItem(clyt.items[key]) == false)
                {
                    InputOrder io = new InputOrder();
                    io.key = key;
                    io.caption = clyt.items[key].itemBase.caption;
                    iaForm.inputOrder.Add(io);
                }
                
            }


            //表示順序取得
            List<LayoutItemBase> showItems = clyt.GetItemShowOrder();

            // showItems2 holds the ids of the current show order. It is both the dialog's starting
            // list and the baseline for the comparison after OK.
            List<string> showItems2 = new List<string>();
            showItems.ForEach(a => showItems2.Add(a.itemBase.id));
            iaForm.showItems.AddRange(showItems2);


            //ダイアログ表示
            if (iaForm.ShowDialog() == DialogResult.OK)
            {
                //値を吸い上げ
                List<string> newKey = new List<string>();
                bool modify = false;
                // Compares each dialog position with the same position in orderKey and collects
                // the dialog's keys into newKey. For example, if orderKey [A, B, C] comes back as
                // [B, A, C], it differs at index 0, so modify becomes true and newKey is [B, A,
                // C].
                for (int i = 0; i < iaForm.inputOrder.Count; i++)
                {
                    if (iaForm.inputOrder[i].key != orderKey[i])
                    {
                        modify = true;
                    }
                    newKey.Add(iaForm.inputOrder[i].key);
                }
                // The show order counts as changed in three cases: the layout has no resolvable
                // first show item and the dialog returns any show items; it has one and the counts
                // differ; or the counts match but some position holds a different id. The loop
                // stops at the first difference.
                if (clyt.items[clyt.header.firstShowItem] == null && iaForm.showItems.Count > 0)
                {
                    modify = true;
                }
                else if (clyt.items[clyt.header.firstShowItem] != null && iaForm.showItems.Count != showItems2.Count)
                {
                    modify = true;
                }
                else if (clyt.items[clyt.header.firstShowItem] != null)
                {
                    for (int i = 0; i < showItems2.Count; i++)
                    {
                        if (iaForm.showItems[i] != showItems2[i])
                        {
                            modify = true;
                            break;
                        }
                    }
                }

                //編集されてたら処理やる
                if (modify)
                {
                    //表示アイテム登録
                    clyt.ClearItemShowOrder();
                    // Rebuilds the show order from the dialog's ids, skipping any id that does not
                    // resolve to an item.
                    List<LayoutItemBase> its = new List<LayoutItemBase>();
                    iaForm.showItems.ForEach(a => { if (clyt.items[a] != null) its.Add(clyt.items[a]); });
                    clyt.SetItemShowOrder(its);

                    //入力順序からデータ元が入力以外のものを除外
                    for (int i = newKey.Count - 1; i >= 0; i--)
                    {
                        // The backward loop removes keys whose item's data source is not Input, so
                        // RemoveAt does not shift entries still to be checked. Keys that resolve
                        // to no item stay in the list. For example, [A, F, B] with F
                        // formula-sourced becomes [A, B].
                        LayoutItemBase item = clyt.items[newKey[i]];
                        if (item != null)
                        {
                            if(!item.IsDataSource(DataSource.Input))
                            {
                                //除外
                                newKey.RemoveAt(i);
                            }
                        }
                    }

                    // The filtered list becomes the input order and also sets the preset grid's
                    // column order. The undo step is recorded last, after both updates.
                    clyt.SetInputOrder(newKey);


                    //プリセット一覧の表示順を入力順序に合わせて変更する
                    MainFormNeoX.GetForm().GetPresetControl().presetPartnerGrid.SetColumnOrder(newKey.ToArray());

                    MainFormNeoX.GetForm().method.undo.ModifyCurrentLayout();
                }
            }
        }

        /// <summary>
        /// メニューを作成
        /// </summary>
        private void InitMenu()
        {
            // Opening is hooked here so the entries' states are recalculated every time the menu
            // opens.
            contextMenuStrip1.Opening += ContextMenuStrip1_Opening;

            // Entry positions are fixed by this order, and the Opening handler and the two menu
            // click handlers address them by index: 0 index item, 1 barcode, 6 delete all, 7 lock
            // all, 9 image real size, 11 layout setting, 13/14 label rotation and its reset, 15/16
            // label-and-item rotation and its reset. The "-" entries at 8 and 12 become
            // separators. Inserting or moving an entry means updating all of those indices.
            contextMenuStrip1.Items.Clear();
            //説明文
            contextMenuStrip1.Items.Add(RibbonRes.layout_indexItem, UIImageRes.ui_searchItem_set, SetKeyTextMButton_Click);
            //バーコード
            contextMenuStrip1.Items.Add(RibbonRes.layout_barcode, UIImageRes.ui_searchBarcode_set, SetBarcodeMButton_Click);
            //探し
            contextMenuStrip1.Items.Add(RibbonRes.layout_find_key, UIImageRes.ui_key_view2, FindkeyButton_Click);
            //説明文探し
            contextMenuStrip1.Items.Add(RibbonRes.layout_find_indexItem, UIImageRes.ui_searchItem, FindKeyTextButton_Click);
            //バーコード探し
            contextMenuStrip1.Items.Add(RibbonRes.layout_find_barcode, UIImageRes.ui_searchBarcode, FindKeyBarcodeButton_Click);
            //全アイテムを選択
            contextMenuStrip1.Items.Add(RibbonRes.layout_selectAll, UIImageRes.ui_selAll, SelAllButton_Click);
            //全アイテムを削除
            contextMenuStrip1.Items.Add(RibbonRes.layout_deleteAll, UIImageRes.ui_deleteAll, DelAllButton_Click);
            //全アイテムをロック
            contextMenuStrip1.Items.Add(RibbonRes.layout_lockAll, UIImageRes.ui_lockAll, LockAllButton_Click);
            //ーーー
            contextMenuStrip1.Items.Add("-");
            //画像実サイズ表示
            contextMenuStrip1.Items.Add(RibbonRes.layout_image_real_size, UIImageRes.ui_imageRealSize, ImageRealSizeButton_Click);
            //入力順序編集
            contextMenuStrip1.Items.Add(RibbonRes.layout_input_order, UIImageRes.ui_inputOrder, setInputOrderButton_Click);
            //レイアウト設定
            contextMenuStrip1.Items.Add(RibbonRes.layout_setting, UIImageRes.ui_lytSetting);
            //ーーー
            contextMenuStrip1.Items.Add("-");
            //ラベル回転
            contextMenuStrip1.Items.Add(RibbonRes.layout_rot_label, UIImageRes.ui_rotLabel);
            contextMenuStrip1.Items.Add(RibbonRes.layout_rot_label_reset, UIImageRes.ui_rotLabel, ResetRotLabelButton_Click);
            //ラベルとアイテム回転
            contextMenuStrip1.Items.Add(RibbonRes.layout_rot_label_item, UIImageRes.ui_rotLabelAndItem);
            // The layout-setting entry at 11 and the rotation entries at 13 and 15 are added
            // without a click handler. Their submenus are filled in ContextMenuStrip1_Opening.
            contextMenuStrip1.Items.Add(RibbonRes.layout_rot_label_item_reset, UIImageRes.ui_rotLabelAndItem, ResetRotLabelAndItemButton_Click);

        }

        //考慮が必要なものだけ都度設定をし直す
        private void ContextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            // Submenus are filled only while empty, so the first opening adds them and later
            // openings reuse them without duplicates. Entry 3 of the settings submenu follows the
            // same version rule as the ribbon's settings menu.
            ToolStripMenuItem si = (ToolStripMenuItem)contextMenuStrip1.Items[11];
            if (si.DropDownItems.Count <= 0)
            {
                //レイアウト設定
                si.DropDownItems.Add(RibbonRes.layout_presetNo, null, PresetNo_Click);
                si.DropDownItems.Add(RibbonRes.layout_allSetting, null, LytTaxPrice_Click);
                si.DropDownItems.Add(RibbonRes.layout_formula, null, FormulaOption_Click);
                si.DropDownItems.Add(RibbonRes.layout_tag, null, ItemTag_Click);
                si.DropDownItems[3].Visible = ProgramSetting.IsVerProOrAddVerDev();
            }

            ToolStripMenuItem siRot1 = (ToolStripMenuItem)contextMenuStrip1.Items[13];
            if (siRot1.DropDownItems.Count <= 0)
            {
                //ラベル回転
                siRot1.DropDownItems.Add(RibbonRes.layout_rot_label_left, null, RotLabelLeftButton_Click);
                siRot1.DropDownItems.Add(RibbonRes.layout_rot_label_right, null, RotLabelRightButton_Click);
            }
            // The reset entries have no submenu; this handler only toggles their visibility and
            // enabled state.
            ToolStripMenuItem siReset1 = (ToolStripMenuItem)contextMenuStrip1.Items[14];

            ToolStripMenuItem siRot2 = (ToolStripMenuItem)contextMenuStrip1.Items[15];
            if (siRot2.DropDownItems.Count <= 0)
            {
                //ラベルとアイテム回転
                siRot2.DropDownItems.Add(RibbonRes.layout_rot_label_item_left, null, RotLabelAndItemLeftButton_Click);
                siRot2.DropDownItems.Add(RibbonRes.layout_rot_label_item_right, null, RotLabelAndItemRightButton_Click);
            }
            ToolStripMenuItem siReset2 = (ToolStripMenuItem)contextMenuStrip1.Items[16];

            ToolStripMenuItem siSet1 = (ToolStripMenuItem)contextMenuStrip1.Items[0];
            ToolStripMenuItem siSet2 = (ToolStripMenuItem)contextMenuStrip1.Items[1];
            ToolStripMenuItem siDelAll = (ToolStripMenuItem)contextMenuStrip1.Items[6];
            ToolStripMenuItem siLockAll = (ToolStripMenuItem)contextMenuStrip1.Items[7];
            ToolStripMenuItem siImage = (ToolStripMenuItem)contextMenuStrip1.Items[9];

            MainFormNeoX form = MainFormNeoX.GetForm();
            PresetControl presetCon = form.GetPresetControl();
            LayoutControl layCon = form.GetLayoutControl();
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            neoXPartner.Layout lyt = pdata.layoutManager.GetCurrentLayout();
            ChildLayout clyt = lyt.GetCurrentChildLayout();
            neoXPartner.Preset pst = pdata.GetPreset(lyt.header.id);
            // Reads the current partner data and child layout the same way ResetRibbonButton does.
            // Entries 2 to 5, 10 and 11 are not changed here, so they stay enabled.
            EncodeTransfer et = DataCenter.GetET();

            //書き込み可能か確認
            bool isWritable = pdata.passwordManager.IsEnableEditAll();

            //回転アイテムの調整
            if (clyt.rotation == LabelRotation.R90 || clyt.rotation == LabelRotation.R270)
            {
                //左回転不可
                siRot1.Visible = false;
                // For a child layout rotated 90 or 270 degrees, only the reset entries are shown;
                // otherwise only the rotation submenus are shown. Exactly one entry of each pair
                // is therefore visible.
                siReset1.Visible = true;
                siRot2.Visible = false;
                siReset2.Visible = true;
            }
            else
            {
                siRot1.Visible = true;
                siReset1.Visible = false;
                siRot2.Visible = true;
                siReset2.Visible = false;
            }

            //アイテム選択有無で処理決定
            List<LayoutItemBase> sells = clyt.GetActiveItems();

            //アイテムがある
            if (sells.Count > 0)
            {
                // With exactly one item selected, three rules apply, and each enabled state also
                // requires isWritable. The barcode entry is enabled only for a non-formula barcode
                // item and is checked when that item is the layout's key barcode. The index entry
                // is enabled for any non-formula item and is checked when it is the index item.
                // The image entry is enabled only for an image item.
                if (sells.Count == 1)
                {
                    LayoutItemBase li = sells[0];
                    //選択中アイテムが一つ
                    //バーコードチェック
                    if (li is BarcodeItem && !li.IsDataSourceFormula())
                    {
                        //キーバーコード選択可能
                        siSet2.Enabled = isWritable;
                        //チェック処理追加
                        siSet2.Checked = (li.itemBase.id == clyt.owner.header.keyBarcodeItem);

                    }
                    else
                    {
                        //バーコード選択不可
                        siSet2.Enabled = false;
                        //チェック処理追加
                        siSet2.Checked = false;
                    }

                    //計算式以外一つだけならOK
                    if (!li.IsDataSourceFormula())
                    {
                        siSet1.Enabled = isWritable;
                        siSet1.Checked = (li.itemBase.id == clyt.owner.header.indexItemId);
                    }
                    else
                    {
                        siSet1.Enabled = false;
                        siSet1.Checked = false;
                    }
                    //イメージアイテムはOK
                    if (li is ImageItem)
                    {
                        siImage.Enabled = isWritable;
                    }
                    else
                    {
                        siImage.Enabled = false;
                    }



                }
                else
                {
                    //バーコード設定不可
                    siSet2.Enabled = false;
                    //チェック処理追加
                    siSet2.Checked = false;

                    //説明文設定不可
                    siSet1.Enabled = false;
                    // With several items selected, the barcode and index entries are disabled and
                    // unchecked and the image entry is disabled. The branch for no selection below
                    // does the same.
                    siSet1.Checked = false;

                    //イメージアイテムは複数選択不可
                    siImage.Enabled = false;
                }
            }
            else
            {
                //バーコード設定不可
                siSet2.Enabled = false;
                //チェック処理追加
                siSet2.Checked = false;

                //説明文設定不可
                siSet1.Enabled = false;
                siSet1.Checked = false;

                //イメージアイテムは選択不可
                siImage.Enabled = false;
            }

            //全アイテム削除
            siDelAll.Enabled = isWritable && !clyt.owner.IsDiscLayout() && !clyt.owner.IsCopyLayout() && !clyt.owner.IsBeefLayout();
            //ロック可
            siLockAll.Enabled = isWritable;

            //回転を許可しない
            if (clyt.header.isFreeSize || clyt.header.isFreeBarcode)
            {
                // Free-size or free-barcode child layouts disable all four rotation entries
                // regardless of permission. Otherwise the entries follow isWritable.
                siRot1.Enabled = false;
                siReset1.Enabled = false;
                siRot2.Enabled = false;
                siReset2.Enabled = false;
            }
            else
            {
                siRot1.Enabled = isWritable;
                siReset1.Enabled = isWritable;
                siRot2.Enabled = isWritable;
                siReset2.Enabled = isWritable;
            }



        }

        private void layout_Load(object sender, EventArgs e)
        {
            // Recalculates the ribbon states once the control is loaded. ResetRibbonButton is
            // public so other code can request the same refresh after a selection or layout
            // change.
            ResetRibbonButton();
        }

        //リボンのボタンを編集する
        //レイアウトもロード時にボタン操作をするのでpublicに変更
        /// <summary>
        /// リボンボタンをリセット
        /// </summary>
        public void ResetRibbonButton()
        {
            MainFormNeoX form = MainFormNeoX.GetForm();
            PresetControl presetCon = form.GetPresetControl();
            LayoutControl layCon = form.GetLayoutControl();
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            // isWritable from the password manager gates every enabled state set below. This
            // method does not change the find, select-all, input-order and settings buttons.
            neoXPartner.Layout lyt = pdata.layoutManager.GetCurrentLayout();
            ChildLayout clyt = lyt.GetCurrentChildLayout();
            neoXPartner.Preset pst = pdata.GetPreset(lyt.header.id);
            EncodeTransfer et = DataCenter.GetET();

            //書き込み可能か確認
            bool isWritable = pdata.passwordManager.IsEnableEditAll();

            //回転アイテムの調整
            if (clyt.rotation == LabelRotation.R90 || clyt.rotation == LabelRotation.R270)
            {
                //左回転不可
                rotLabelMenuButton.Visible = false;
                // In the rotated case the reset buttons take the same Left positions that the menu
                // buttons use otherwise (groupBox2.Right + 3, then the next slot). The visible
                // pair therefore always sits right after groupBox2.
                resetRotLabelButton.Visible = true;
                resetRotLabelButton.Left = groupBox2.Right + 3;
                rotLabelAndItemsMenuButton.Visible = false;
                resetRotLabelAndItemButton.Visible = true;
                resetRotLabelAndItemButton.Left = resetRotLabelButton.Right;
            }
            else
            {
                rotLabelMenuButton.Visible = true;
                resetRotLabelButton.Visible = false;
                rotLabelMenuButton.Left = groupBox2.Right + 3;
                rotLabelAndItemsMenuButton.Visible = true;
                resetRotLabelAndItemButton.Visible = false;
                rotLabelAndItemsMenuButton.Left = rotLabelMenuButton.Right;
            }


            //アイテム選択有無で処理決定
            List<LayoutItemBase> sells = clyt.GetActiveItems();

            //アイテムがある
            if (sells.Count > 0)
            {
                // Uses the same selection rules as the context menu, except that the key-barcode
                // and index-item buttons additionally require
                // lyt.EnableMultiChildLayoutKeyBarcode() and lyt.EnableMultiChildLayoutIndexItem()
                // respectively to return true.
                if (sells.Count == 1)
                {
                    LayoutItemBase li = sells[0];
                    //選択中アイテムが一つ
                    //バーコードチェック
                    if (li is BarcodeItem && !li.IsDataSourceFormula())
                    {
                        //キーバーコード選択可能
                        setKeyBarcodeButton.Enabled = isWritable && lyt.EnableMultiChildLayoutKeyBarcode();//　キーバーコード追加時対応に追加
                        //チェック処理追加
                        setKeyBarcodeButton.Checked = (li.itemBase.id == clyt.owner.header.keyBarcodeItem);

                    }
                    else
                    {
                        //バーコード選択不可
                        setKeyBarcodeButton.Enabled = false;
                        //チェック処理追加
                        setKeyBarcodeButton.Checked = false;
                    }

                    //計算式以外一つだけならOK
                    if (!li.IsDataSourceFormula())
                    {
                        setKeyTextButton.Enabled = isWritable && lyt.EnableMultiChildLayoutIndexItem(); //　インデックスアイテム追加時対応に追加
                        setKeyTextButton.Checked = (li.itemBase.id == clyt.owner.header.indexItemId);
                    }
                    else
                    {
                        setKeyTextButton.Enabled = false;
                        setKeyTextButton.Checked = false;
                    }
                    //イメージアイテムはOK
                    if (li is ImageItem)
                    {
                        imageRealSizeButton.Enabled = isWritable;
                    }
                    else
                    {
                        imageRealSizeButton.Enabled = false;
                    }
                }
                else
                {
                    //バーコード設定不可
                    setKeyBarcodeButton.Enabled = false;
                    //チェック処理追加
                    setKeyBarcodeButton.Checked = false;

                    //説明文設定不可
                    setKeyTextButton.Enabled = false;
                    setKeyTextButton.Checked = false;

                    //イメージアイテムは複数選択不可
                    imageRealSizeButton.Enabled = false;
                }
            }
            else
            {
                //バーコード設定不可
                setKeyBarcodeButton.Enabled = false;
                //チェック処理追加
                setKeyBarcodeButton.Checked = false;

                //説明文設定不可
                setKeyTextButton.Enabled = false;
                setKeyTextButton.Checked = false;


                //イメージアイテムは選択不可
                imageRealSizeButton.Enabled = false;
            }



            //全アイテム削除
            delAllButton.Enabled = isWritable && !clyt.owner.IsDiscLayout() && !clyt.owner.IsCopyLayout() && !clyt.owner.IsBeefLayout();
            //ロック可
            lockAllButton.Enabled = isWritable;

            //回転を許可しない
            if (clyt.header.isFreeSize || clyt.header.isFreeBarcode)
            {
                // Rotation is blocked for free-size and free-barcode layouts even when editing is
                // allowed. Otherwise all four controls follow isWritable, whichever of each pair
                // is visible.
                rotLabelMenuButton.Enabled = false;
                resetRotLabelButton.Enabled = false;
                rotLabelAndItemsMenuButton.Enabled = false;
                resetRotLabelAndItemButton.Enabled = false;
            }
            else
            {
                rotLabelMenuButton.Enabled = isWritable;
                resetRotLabelButton.Enabled = isWritable;
                rotLabelAndItemsMenuButton.Enabled = isWritable;
                resetRotLabelAndItemButton.Enabled = isWritable;
            }



        }



        //自動レイアウト
        private void ResetLoc()
        {
            // Buttons are chained left to right, each Left equal to the previous Right. With
            // 36-pixel buttons the first group runs from 3 to 291 with no gaps.
            setKeyTextButton.Top = 3;
            setKeyTextButton.Left = 3;
            setKeyBarcodeButton.Top = 3;
            setKeyBarcodeButton.Left = setKeyTextButton.Right;
            findkeyButton.Top = 3;
            findkeyButton.Left = setKeyBarcodeButton.Right;
            findKeyTextButton.Top = 3;
            findKeyTextButton.Left = findkeyButton.Right;
            findKeyBarcodeButton.Top = 3;
            findKeyBarcodeButton.Left = findKeyTextButton.Right;
            selAllButton.Top = 3;
            selAllButton.Left = findKeyBarcodeButton.Right;
            delAllButton.Top = 3;
            delAllButton.Left = selAllButton.Right;
            lockAllButton.Top = 3;
            lockAllButton.Left = delAllButton.Right;

            // Each group gets a 3-pixel bar in its group color, placed 3 pixels below the buttons.
            // With Top 3 and height 36 the bar sits at 42 and spans 291 - 3 = 288 pixels. The
            // panels are not kept in fields, and ResetUI does not restyle them.
            Panel panel = new Panel();
            panel.BackColor = PartnerRibbon.buttonGroupColors[0];
            panel.Height = 3;
            panel.Width = lockAllButton.Right - setKeyTextButton.Left;
            panel.Top = lockAllButton.Bottom + 3;
            panel.Left = setKeyTextButton.Left;
            this.Controls.Add(panel);

            // groupBox4 serves as a 2-pixel vertical divider. With its designer width the next
            // group starts at 294 + 2 + 3 = 299.
            groupBox4.Top = 0;
            groupBox4.Left = lockAllButton.Right + 3;

            imageRealSizeButton.Top = 3;
            imageRealSizeButton.Left = groupBox4.Right + 3;
            setInputOrderButton.Top = 3;
            setInputOrderButton.Left = imageRealSizeButton.Right;
            settingMenuButton.Top = 3;
            settingMenuButton.Left = setInputOrderButton.Right;

            panel = new Panel();
            panel.BackColor = PartnerRibbon.buttonGroupColors[1];
            panel.Height = 3;
            // The second bar's width is settingMenuButton.Right - imageRealSizeButton.Left, for
            // example 407 - 299 = 108 for three 36-pixel buttons.
            panel.Width = settingMenuButton.Right - imageRealSizeButton.Left;
            panel.Top = settingMenuButton.Bottom + 3;
            panel.Left = imageRealSizeButton.Left;
            this.Controls.Add(panel);


            groupBox2.Top = 0;
            groupBox2.Left = settingMenuButton.Right + 3;

            // The rotation menu buttons and the reset buttons get identical positions, and
            // ResetRibbonButton makes only one of each pair visible. With groupBox2 at 410 and 2
            // pixels wide, the pair starts at 415 and the third bar is 72 wide.
            rotLabelMenuButton.Top = 3;
            rotLabelMenuButton.Left = groupBox2.Right + 3;
            resetRotLabelButton.Top = 3;
            resetRotLabelButton.Left = groupBox2.Right + 3;
            rotLabelAndItemsMenuButton.Top = 3;
            rotLabelAndItemsMenuButton.Left = rotLabelMenuButton.Right;
            resetRotLabelAndItemButton.Top = 3;
            resetRotLabelAndItemButton.Left = rotLabelMenuButton.Right;

            panel = new Panel();
            panel.BackColor = PartnerRibbon.buttonGroupColors[2];
            panel.Height = 3;
            panel.Width = resetRotLabelAndItemButton.Right - rotLabelMenuButton.Left;
            panel.Top = resetRotLabelAndItemButton.Bottom + 3;
            panel.Left = rotLabelMenuButton.Left;
            this.Controls.Add(panel);

        }


        /// <summary>
        /// UI変更関数
        /// </summary>
        /// <param name="setting"></param>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            // Applies the setting's colors to this control and delegates styling to the setting
            // for each tool button, check button, group box and the context menu. The menu buttons
            // style themselves through their own ResetUI.
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetToolsButtonAppearance(findkeyButton);
            setting.SetCheckButton(setKeyTextButton);
            setting.SetCheckButton(setKeyBarcodeButton);
            setting.SetToolsButtonAppearance(findKeyTextButton);
            setting.SetToolsButtonAppearance(findKeyBarcodeButton);
            setting.SetToolsButtonAppearance(delAllButton);
            setting.SetToolsButtonAppearance(selAllButton);
            setting.SetToolsButtonAppearance(lockAllButton);
            setting.SetToolsButtonAppearance(imageRealSizeButton);
            setting.SetToolsButtonAppearance(setInputOrderButton);
            settingMenuButton.ResetUI(setting);
            rotLabelMenuButton.ResetUI(setting);
            rotLabelAndItemsMenuButton.ResetUI(setting);
            setting.SetControls(groupBox2);
            setting.SetControls(groupBox4);
            setting.SetContexStripMenu(contextMenuStrip1);
            setting.SetFont(this);
        }

        //メニューストリップ取得
        public ContextMenuStrip GetMenu()
        {
            // Returns the same ContextMenuStrip instance that InitMenu filled, so callers that
            // show it also get the Opening recalculation.
            return contextMenuStrip1;
        }

        /// <summary>
        /// Designer-created controls. Their designer positions and the menu buttons' 32-pixel sizes
        /// are replaced in Init and ResetLoc.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox4;
        private MenuButton settingMenuButton;
        private MenuButton rotLabelMenuButton;
        private MenuButton rotLabelAndItemsMenuButton;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;

        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            // contextMenuStrip1 is created with components as its container, so disposing
            // components also disposes the context menu.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.rotLabelAndItemsMenuButton = new MenuButton();
            this.rotLabelMenuButton = new MenuButton();
            this.settingMenuButton = new MenuButton();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Location = new System.Drawing.Point(435, 2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(2, 32);
            this.groupBox2.TabIndex = 38;
            this.groupBox2.TabStop = false;
            // 
            // groupBox4
            // 
            this.groupBox4.Location = new System.Drawing.Point(313, 5);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(2, 32);
            this.groupBox4.TabIndex = 40;
            this.groupBox4.TabStop = false;
            // 
            // rotLabelAndItemsMenuButton
            // 
            this.rotLabelAndItemsMenuButton.Location = new System.Drawing.Point(479, 3);
            this.rotLabelAndItemsMenuButton.Name = "rotLabelAndItemsMenuButton";
            this.rotLabelAndItemsMenuButton.Size = new System.Drawing.Size(32, 32);
            this.rotLabelAndItemsMenuButton.TabIndex = 54;
            // 
            // rotLabelMenuButton
            // 
            this.rotLabelMenuButton.Location = new System.Drawing.Point(441, 3);
            this.rotLabelMenuButton.Name = "rotLabelMenuButton";
            this.rotLabelMenuButton.Size = new System.Drawing.Size(32, 32);
            this.rotLabelMenuButton.TabIndex = 53;
            // 
            // settingMenuButton
            // 
            this.settingMenuButton.Location = new System.Drawing.Point(397, 3);
            this.settingMenuButton.Name = "settingMenuButton";
            this.settingMenuButton.Size = new System.Drawing.Size(32, 32);
            this.settingMenuButton.TabIndex = 52;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // layout
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rotLabelAndItemsMenuButton);
            this.Controls.Add(this.rotLabelMenuButton);
            this.Controls.Add(this.settingMenuButton);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox2);
            this.Name = "layout";
            this.Size = new System.Drawing.Size(1351, 85);
            this.Load += new System.EventHandler(this.layout_Load);
            this.ResumeLayout(false);

        }
    }
}

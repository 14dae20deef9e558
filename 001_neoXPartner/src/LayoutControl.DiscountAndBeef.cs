/*
 * Handles the discount and beef parts of the layout control. It prints labels online, rebuilds the
 * discount-group tree and reacts to selections in it, and stores beef input into the current
 * layout. It also covers zooming, the preview panel, theming, enable and read-only toggles, and
 * renumbering tab keys. Nearly every method starts from DataCenter's current partner data, its
 * current layout and that layout's current child layout. Online printing builds OnlinePrintJob
 * objects from preset row 0 and hands them to ComOperatorEx through a modal SendDataForm. The
 * notRefreshDisc flag ties ShowDiscLayoutTree to the tree-select handler, and isUndeRedo blocks
 * beef refreshes.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Drawing.Printing;

namespace neoXPartner
{
    /// <summary>
    /// 布局控件
    /// </summary>
    public partial class LayoutControl : UserControl, IUIAppColorSet
    {
        /// <summary>
        /// 标签在线打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DiscountLayoutControl1_OnlinePrintDisc(object sender, EventArgs e)
        {
            // Print data comes from the current partner's current layout and its current child
            // layout. Only row 0 of that layout's preset is read, so one row of field values feeds
            // every job built below.
            DataCenter data = DataCenter.GetData();
            PartnerData pdata = data.GetCurrentPartnerData();
            Layout lyt = pdata.layoutManager.GetCurrentLayout();
            ChildLayout clyt = lyt.GetCurrentChildLayout();
            
            Preset preset = pdata.presetManager.GetPreset(lyt.header.id);
            EncodeTransfer et = data.et;
            PresetRowExt ext = new PresetRowExt();
            Dictionary<string, string> datum = preset.GetRowData(0, out ext);
            // The wait cursor stays on until the reset after the try/catch. That reset runs
            // whether the job is sent or an exception is caught and shown.
            MainFormNeoX.GetForm().Cursor = Cursors.WaitCursor;

            ComOperatorEx ce = new ComOperatorEx();
            try
            {
                OnlinePrintJob jobm = null;
                    int frompage = 0;
                    // When the static flag ChildLayout.isOnlinePrintAllDiscountGroup is set, one
                    // job is made for each discount group enabled in the layout's orDiscountGroups
                    // bit mask. The order is fixed: percent, percent without old price, price,
                    // price without old price, new, new without old price. Otherwise only the
                    // child layout's current group is printed. Each Make call overwrites frompage,
                    // and nothing reads it afterwards.
                    if (ChildLayout.isOnlinePrintAllDiscountGroup)
                    {
                        List<OnlinePrintJob> jobms = new List<OnlinePrintJob>();
                        if ((lyt.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT) != 0)
                        {
                            jobms.Add(OnlinePrintJob.Make(clyt, datum, 1, "", 0, out frompage, clyt.printSetting.cutPage,
                                DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT));
                        }
                        if ((lyt.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT_NO_OLD_PRICE) != 0)
                        {
                            jobms.Add(OnlinePrintJob.Make(clyt, datum, 1, "", 0, out frompage, clyt.printSetting.cutPage,
                                DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT_NO_OLD_PRICE));
                        }
                        if ((lyt.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_PRICE) != 0)
                        {
                            jobms.Add(OnlinePrintJob.Make(clyt, datum, 1, "", 0, out frompage, clyt.printSetting.cutPage,
                                DiscountGroupsEnum.DISCOUNT_GROUP_PRICE));
                        }
                        if ((lyt.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_PRICE_NO_OLD_PRICE) != 0)
                        {
                            jobms.Add(OnlinePrintJob.Make(clyt, datum, 1, "", 0, out frompage, clyt.printSetting.cutPage,
                                DiscountGroupsEnum.DISCOUNT_GROUP_PRICE_NO_OLD_PRICE));
                        }
                        if ((lyt.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_NEW) != 0)
                        {
                            jobms.Add(OnlinePrintJob.Make(clyt, datum, 1, "", 0, out frompage, clyt.printSetting.cutPage,
                                DiscountGroupsEnum.DISCOUNT_GROUP_NEW));
                        }
                        if ((lyt.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_NEW_NO_OLD_PRICE) != 0)
                        {
                            jobms.Add(OnlinePrintJob.Make(clyt, datum, 1, "", 0, out frompage, clyt.printSetting.cutPage,
                                DiscountGroupsEnum.DISCOUNT_GROUP_NEW_NO_OLD_PRICE));
                        }
                        // The per-group jobs are merged into one job bound to the same child
                        // layout, taking only the first page of each. For example, with the
                        // percent and price bits set, jobms holds two jobs; their pages get
                        // pageIndex 0 and 1, each with totalPage 2 and printPages 1. With no bits
                        // set, the merged job has no pages but is still non-null, so the send
                        // dialog opens anyway.
                        jobm = new OnlinePrintJob();
                        jobm.clyt = clyt;
                        for (int index = 0; index < jobms.Count; index++)
                        {
                            OnlinePrintPage page = jobms[index].pages[0];
                            page.totalPage = jobms.Count;
                            page.pageIndex = index;
                            page.printPages = 1;
                            jobm.pages.Add(page);
                        }                        
                    } else
                    {
                        // The single-group path passes clyt.currentDiscount, so the group printed
                        // is the one currently stored on the child layout.
                        jobm = OnlinePrintJob.Make(clyt, datum, 1, "", 0, out frompage, clyt.printSetting.cutPage, clyt.currentDiscount);
                    }
                    if (jobm != null)
                    {
                        try
                        {
                            using SendDataForm frms = new SendDataForm();
                            // Printing does not start here. The handler calls ce.OnlinePrint with
                            // the finished job only when the modal SendDataForm raises SendData,
                            // and the form itself is passed along. The using declaration disposes
                            // the form when the try block ends, after ShowDialog returns.
                            frms.SendData += (object sender2, EventArgs e2) =>
                            {
                                ce.OnlinePrint(jobm, frms);
                            };
                            frms.ShowDialog(MainFormNeoX.GetForm());
                        }
                        catch (Exception ex)
                        {
                            // Errors from the dialog or the print call are shown here. Errors
                            // while building jobs, such as a failing Make call, reach the outer
                            // handler instead.
                            MessageBox.Show(ex.Message);
                        }
                    }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            MainFormNeoX.GetForm().Cursor = Cursors.Default;
        }

        /// <summary>
        /// 价格表格变化事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DiscountLayoutControl1_ModifyData(object sender, EventArgs e)
        {
            // Runs when the price table data changes. It re-renders the current layout's view from
            // row 0 of its preset, then resets the ribbon toolbar buttons.
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            EncodeTransfer et = DataCenter.GetET();
            Layout trackLayout = pdata.layoutManager.GetCurrentLayout();                     
            MainFormNeoX form = MainFormNeoX.GetForm();           
            // refresh view and preview
            Preset preset = pdata.GetPreset(trackLayout.header.id);

            form.PresetRefreshCurrentLayoutView(preset, 0);
            MainFormNeoX.GetForm().ResetRibbonToolBarButton();
        }

        /// <summary>
        /// 标签组变化事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DiscountLayoutControl1_DiscTreeSelect(object sender, EventArgs e)
        {
            // ShowDiscLayoutTree sets notRefreshDisc while it rebuilds and selects nodes, so
            // selections made during that rebuild skip both the layout refresh and the undo
            // record. Any other selection applies the new group first, then records the modified
            // layout for undo.
            if (!notRefreshDisc)
            {
                DiscountCurrentGroupChanged();
                MainFormNeoX.GetForm().method.undo.ModifyCurrentLayout();
            }
        }

        /// <summary>
        /// 选择当前标签组
        /// </summary>
        /// <param name="lyt"></param>
        public void SelectDiscGroup(Layout lyt)
        {
            // Non-discount layouts are left alone. For a discount layout, the tree is pointed at
            // the group stored on the current child layout.
            if (!lyt.IsDiscLayout()) return;
            DiscountGroupsEnum disc = lyt.GetCurrentChildLayout().currentDiscount;
            discountLayoutControl1.SelectGroup(disc);
        }

        /// <summary>
        /// 当前标签组变化, 刷新标签
        /// </summary>
        private void DiscountCurrentGroupChanged()
        {
            // The child layout's currentDiscount drives this refresh, and the order of steps
            // matters. The group is first pushed to the layout. Active items and the item tree
            // selection are then cleared. The discount control is refreshed, and only after that
            // is the view re-rendered from preset row 0.
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            EncodeTransfer et = DataCenter.GetET();
            MainFormNeoX form = MainFormNeoX.GetForm();
            Layout layout = pdata.layoutManager.GetCurrentLayout();
            ChildLayout child = layout.GetCurrentChildLayout();
            layout.SetDiscountGroupsEnum(child.currentDiscount);
            child.ClearActived();
            ClearItemTreeSelected();
            discountLayoutControl1.RefreshDiscountLayout();
            Preset preset = pdata.GetPreset(layout.header.id);
            form.PresetRefreshCurrentLayoutView(preset, 0);
            MainFormNeoX.GetForm().ResetRibbonToolBarButton();

        }

        /// <summary>
        /// 显示标签组树
        /// </summary>
        /// <param name="layout"></param>
        public void ShowDiscLayoutTree(Layout layout)
        {
            // The child layout is fetched before the discount check, but a non-discount layout
            // returns before anything changes, so the flag and tree stay as they were.
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            EncodeTransfer et = DataCenter.GetET();
            MainFormNeoX form = MainFormNeoX.GetForm();
            ChildLayout clyt = layout.GetCurrentChildLayout();
            if (!layout.IsDiscLayout()) return;
            // The flag set here makes DiscountLayoutControl1_DiscTreeSelect ignore selections made
            // during the rebuild. It is cleared at the end of this method.
            this.notRefreshDisc = true;
            discountLayoutControl1.treeViewDisFormats.Nodes.Clear();
            bool isSelected = false;
            TreeNode firstNode = null; 

            // The None node is always added first, right after Clear, so it sits at Nodes[0]; the
            // final selection step relies on this. Only in the undoredo branch can it become
            // firstNode or be selected early, and only when orDiscountGroups equals
            // DISCOUNT_GROUP_NONE exactly. The other branch adds it by text alone.
            if (undoredo)
            {
                TreeNode treenone = new TreeNode();
                treenone.Text = PartnerRes.LayoutDiscGroupNone;
                discountLayoutControl1.treeViewDisFormats.Nodes.Add(treenone);
                if (layout.discount.orDiscountGroups == DiscountGroupsEnum.DISCOUNT_GROUP_NONE)
                {
                    if (firstNode == null)
                    {
                        firstNode = treenone;
                    }
                    if (clyt.currentDiscount == DiscountGroupsEnum.DISCOUNT_GROUP_NONE)
                    {
                        discountLayoutControl1.treeViewDisFormats.SelectedNode = treenone;
                        isSelected = true;
                    }
                }                
            } else
            {
                discountLayoutControl1.treeViewDisFormats.Nodes.Add(PartnerRes.LayoutDiscGroupNone);
            }
                       
            // Each enabled group adds one node, in the same fixed order used for online printing.
            // firstNode remembers the first node added. The node whose group equals the child
            // layout's currentDiscount becomes the selection.
            if ((layout.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT) != 0)
            {
                TreeNode treeprentage = new TreeNode();
                treeprentage.Text = PartnerRes.LayoutDiscGroupPercent;
                discountLayoutControl1.treeViewDisFormats.Nodes.Add(treeprentage);
                if (firstNode == null)
                {
                    firstNode = treeprentage;
                }
                if (clyt.currentDiscount == DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT)
                {
                    discountLayoutControl1.treeViewDisFormats.SelectedNode = treeprentage;
                    isSelected = true;
                }
            }

            if ((layout.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT_NO_OLD_PRICE) != 0)
            {
                TreeNode treeprentageno = new TreeNode();
                treeprentageno.Text = PartnerRes.LayoutDiscGroupPercentNoOld;
                discountLayoutControl1.treeViewDisFormats.Nodes.Add(treeprentageno);
                if (firstNode == null)
                {
                    firstNode = treeprentageno;
                }
                if (clyt.currentDiscount == DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT_NO_OLD_PRICE)
                {
                    discountLayoutControl1.treeViewDisFormats.SelectedNode = treeprentageno;
                    isSelected = true;
                }
            }
            if ((layout.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_PRICE) != 0)
            {
                TreeNode treeprice = new TreeNode();
                treeprice.Text = PartnerRes.LayoutDiscGroupPrice;
                discountLayoutControl1.treeViewDisFormats.Nodes.Add(treeprice);
                if (firstNode == null)
                {
                    firstNode = treeprice;
                }
                if (clyt.currentDiscount == DiscountGroupsEnum.DISCOUNT_GROUP_PRICE)
                {
                    discountLayoutControl1.treeViewDisFormats.SelectedNode = treeprice;
                    isSelected = true;
                }
            }

            if ((layout.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_PRICE_NO_OLD_PRICE) != 0)
            {
                TreeNode treepriceno = new TreeNode();
                treepriceno.Text = PartnerRes.LayoutDiscGroupPriceNoOld;
                discountLayoutControl1.treeViewDisFormats.Nodes.Add(treepriceno);
                if (firstNode == null)
                {
                    firstNode = treepriceno;
                }
                if (clyt.currentDiscount == DiscountGroupsEnum.DISCOUNT_GROUP_PRICE_NO_OLD_PRICE)
                {
                    discountLayoutControl1.treeViewDisFormats.SelectedNode = treepriceno;
                    isSelected = true;
                }
            }
            if ((layout.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_NEW) != 0)
            {
                TreeNode treenew = new TreeNode();
                treenew.Text = PartnerRes.LayoutDiscGroupNew;
                discountLayoutControl1.treeViewDisFormats.Nodes.Add(treenew);
                if (firstNode == null)
                {
                    firstNode = treenew;
                }
                if (clyt.currentDiscount == DiscountGroupsEnum.DISCOUNT_GROUP_NEW)
                {
                    discountLayoutControl1.treeViewDisFormats.SelectedNode = treenew;
                    isSelected = true;
                }
            }
            if ((layout.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_NEW_NO_OLD_PRICE) != 0)
            {
                TreeNode treenewno = new TreeNode();
                treenewno.Text = PartnerRes.LayoutDiscGroupNeoNoOld;
                discountLayoutControl1.treeViewDisFormats.Nodes.Add(treenewno);
                if (firstNode == null)
                {
                    firstNode = treenewno;
                }
                if (clyt.currentDiscount == DiscountGroupsEnum.DISCOUNT_GROUP_NEW_NO_OLD_PRICE)
                {
                    discountLayoutControl1.treeViewDisFormats.SelectedNode = treenewno;
                    isSelected = true;
                }
            }
            // If the current group is NONE, the None node at index 0 is selected. Otherwise, if
            // currentDiscount matched no added node, the first added node is chosen. For example,
            // with PRICE and NEW enabled and currentDiscount PERCENT, the nodes are None, price
            // and new. Nothing matches, so the price node is selected, because None only becomes
            // firstNode when orDiscountGroups equals NONE.
            if (clyt.currentDiscount == DiscountGroupsEnum.DISCOUNT_GROUP_NONE)
            {
                discountLayoutControl1.treeViewDisFormats.SelectedNode = discountLayoutControl1.treeViewDisFormats.Nodes[0];
            } else {
                if (!isSelected && firstNode != null)
                {
                    discountLayoutControl1.treeViewDisFormats.SelectedNode = firstNode;
                }
            }
            // The discount control receives the full bit mask only after the nodes exist. The flag
            // is cleared after that, so later selections are handled normally.
            discountLayoutControl1.CurrentGroups = layout.discount.orDiscountGroups;

            this.notRefreshDisc = false;
        }
        
        /// <summary>
        /// 放大当前标签
        /// </summary>
        public void ZoomInCurrentLayout()
        {
            // The zoom is applied to the child layout before the active item view is refreshed, so
            // the refresh draws at the new scale. SetPanel is then called on the layout view, and
            // the ribbon buttons are reset.
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            Layout lyt = pdata.layoutManager.GetCurrentLayout();
            ChildLayout clyt = lyt.GetCurrentChildLayout();
            LayoutView view = GetLayoutView(lyt.header.id, clyt.cid);
            ItemView itemView = view.GetActivedView();
            clyt.ZoomIn();
            itemView.RefreshView();
            view.SetPanel();
            MainFormNeoX.GetForm().ResetRibbonToolBarButton();
        }

        /// <summary>
        /// 缩小当前标签
        /// </summary>
        public void ZoomOutCurrentLayout()
        {
            // Same sequence as ZoomInCurrentLayout, but shrinking. The active item view is looked
            // up before the zoom changes, and that same view is refreshed afterwards.
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            Layout lyt = pdata.layoutManager.GetCurrentLayout();
            ChildLayout clyt = lyt.GetCurrentChildLayout();
            LayoutView view = GetLayoutView(lyt.header.id, clyt.cid);
            ItemView itemView = view.GetActivedView();
            clyt.ZoomOut();
            itemView.RefreshView();
            view.SetPanel();
            MainFormNeoX.GetForm().ResetRibbonToolBarButton();
        }

        /// <summary>
        /// 显示标签格式预览
        /// </summary>
        public void ShowLayoutPrevew()
        {
            // The preview is added to panel5 only if it is not already there, so repeated calls
            // don't add it twice. BringToFront puts it above panel5's other controls before it is
            // shown.
            if (!panel5.Controls.Contains(layoutPreview))
            {
                panel5.Controls.Add(layoutPreview);
            }
            layoutPreview.BringToFront();
            layoutPreview.Show();
        }

        /// <summary>
        /// UI重写
        /// </summary>
        /// <param name="setting"></param>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            // Applies the theme colors to this control, its splitters, each layout view, the three
            // context menus and the selection views. It does the same for the discount and beef
            // inputs, tool and radio buttons, property controls, tab control, item tree and
            // numeric inputs. Only discountLayoutControl1 and itemTree are null-checked before
            // use, and the font is set on this control last.
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            splitter1.BackColor = setting.backColor;
            splitter2.BackColor = setting.backColor;
            
            layoutViews.ForEach(delegate(LayoutView v)
            {
                v.ResetUI(setting);
            });
            setting.SetContexStripMenu(selectLayoutContextMenuStrip);
            setting.SetContexStripMenu(layoutContextMenuStrip);
            setting.SetContexStripMenu(childLayoutContextMenuStrip);
            selectLayoutList.ResetUI(setting);
            selectLayoutView.ResetUI(setting);
            selectLayoutViewSmall.ResetUI(setting);
            if(discountLayoutControl1 != null)
            {
                discountLayoutControl1.ResetUI(setting);
            }
            beefInput1.ResetUI(setting);
            setting.SetToolsButtonAppearance(selectLayoutListButton);
            setting.SetToolsButtonAppearance(selectLayoutMenuButton);
            setting.SetToolsButtonAppearance(selectLayoutViewButton);
            setting.SetToolsButtonAppearance(selectLayoutViewSmallButton);
            setting.SetToolsButtonAppearance(unLockPropertyButton);
            setting.SetRadioButton(itemsViewButton);
            setting.SetRadioButton(discButton);
            setting.SetRadioButton(beefButton);
            setting.SetToolsButtonAppearance(itemAllButton);
            setting.SetToolsButtonAppearance(itemFindButton);
            propertyCtrls.ForEach(delegate(IUIAppColorSet c)
            {
                c.ResetUI(setting);
            });
            layoutTabControl.ResetUI(setting);
            if (itemTree != null)
            {
                itemTree.ResetUI(setting);
            }
            setting.SetNumericUpDown(yNumericUpDown);
            setting.SetNumericUpDown(xNumericUpDown);
            setting.SetFont(this);
        }

        /// <summary>
        /// 选择标签控件可用性
        /// </summary>
        /// <param name="enable"></param>
        public void SetLayoutSelectEnable(bool enable)
        {
            selectLayoutPanel.Enabled = enable;
        }

        public void SetItemTreeEnable(bool enable)
        {
            itemTree.Enabled = enable;
        }

        /// <summary>
        /// 属性控件可用性
        /// </summary>
        /// <param name="enable"></param>
        public void SetPropertyControlEnable(bool enable)
        {
            // When the floating property form is showing, only that form is toggled; the docked
            // panel and unlock button keep their state. Otherwise the docked panel and unlock
            // button are toggled. The small property form is handled separately whenever it is
            // visible.
            if (propertyForm != null && propertyForm.Visible)
            {
                propertyForm.Enabled = enable;
            }
            else
            {
                propertyPanel.Enabled = enable;
                unLockPropertyButton.Enabled = enable;
            }

            if (smallPropertyForm != null && smallPropertyForm.Visible)
            {
                smallPropertyForm.Enabled = enable;
            }
        }

        /// <summary>
        /// Each BeefDataChanged event from beefInput1 goes through RefreshBeef, which writes the
        /// input into the current layout.
        /// </summary>
        private void beefInput1_BeefDataChanged(object sender, EventArgs e)
        {
            RefreshBeef();
        }

        private void RefreshBeef()
        {
            // isUndeRedo blocks this refresh entirely. The current layout must also be a beef
            // layout; that check comes after the preset is fetched.
            if (isUndeRedo) return;
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();            
            Layout layout = pdata.layoutManager.GetCurrentLayout();
            ChildLayout child = layout.GetCurrentChildLayout();
            Preset preset = pdata.GetPreset(layout.header.id);
            if (!layout.IsBeefLayout()) return;
            // Free size is checked before free barcode, so a child header with both flags set is
            // treated as free size only. The matching freeSize or freeBarcode isEdit flag is
            // cleared, and the input control is told which mode applies.
            if (child.header.isFreeSize)
            {
                child.freeSize.isEdit = false;
                beefInput1.IsFreeSize = true;
                beefInput1.IsFreeBarcode = false;
                
            }
            else if (child.header.isFreeBarcode)
            {
                child.freeBarcode.isEdit = false;
                beefInput1.IsFreeBarcode = true;
                beefInput1.IsFreeSize = false;
                
            }
            else
            {
                beefInput1.IsFreeSize=false;
                beefInput1.IsFreeBarcode = false;
            }

            // The layout stores the result of beefInput1.Input.Copy(), and the blanking below acts
            // on layout.beefInput.
            layout.beefInput = beefInput1.Input.Copy();

            if (layout.beef.beefType == BeefType.MultiId)
            {
                if (layout.beef.lines == 1)
                {
                    layout.beefInput.Id2Text = "";
                    layout.beefInput.Id3Text = "";
                }
                if (layout.beef.lines == 2)
                {
                    layout.beefInput.Id3Text = "";
                }
            }
            if (layout.beef.beefType == BeefType.MultiMaker)
            {
                if (layout.beef.lines == 1)
                {
                    layout.beefInput.Log2Text = "";
                    layout.beefInput.Log3Text = "";
                }
                if (layout.beef.lines == 2)
                {
                    layout.beefInput.Log3Text = "";
                }
            }
            // Once the input is stored, the child layout re-reads its data from preset row 0 using
            // the table manager and encoder, and then the view is redrawn.
            child.RefreshData(preset, 0, pdata.tableManager, DataCenter.GetET());
            RefreshCurrentLayoutView();

        }

        private void beefInput1_OnlinePrint(object sender, EventArgs e)
        {
            // Single-job counterpart of DiscountLayoutControl1_OnlinePrintDisc for beef labels. It
            // builds one job for the child layout's current discount group from preset row 0 and
            // sends it through a modal SendDataForm. Errors at each level are shown in an
            // error-styled box owned by the main form, and the cursor returns to default
            // afterwards.
            MainFormNeoX form = MainFormNeoX.GetForm();
            DataCenter data = DataCenter.GetData();
            PartnerData pdata = data.GetCurrentPartnerData();
            Layout lyt = pdata.layoutManager.GetCurrentLayout();
            ChildLayout clyt = lyt.GetCurrentChildLayout();
            Preset preset = pdata.presetManager.GetPreset(lyt.header.id);
            EncodeTransfer et = data.et;
            PresetRowExt ext = new PresetRowExt();
            Dictionary<string, string> datum = preset.GetRowData(0, out ext);
            MainFormNeoX.GetForm().Cursor = Cursors.WaitCursor;

            ComOperatorEx ce = new ComOperatorEx();
            try
            {
                    try
                    {

                        int frompage;
                        // Make's signature requires frompage, but nothing reads it afterwards. A
                        // null job skips the dialog without any message.
                        OnlinePrintJob jobm = OnlinePrintJob.Make(clyt, datum, 1, "", 0, out frompage, clyt.printSetting.cutPage, clyt.currentDiscount);
                        if(jobm != null)
                        {
                            try
                            {
                                using SendDataForm frms = new SendDataForm();
                                frms.SendData += (object sender2, EventArgs e2) =>
                                {
                                    ce.OnlinePrint(jobm, frms);
                                };
                                frms.ShowDialog(MainFormNeoX.GetForm());
                            }
                            catch (Exception ex)
                            {
                                System.Windows.Forms.MessageBox.Show(form, ex.Message, PartnerRes.MessageBoxError,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                        
                    }
                    catch (Exception ex)
                    {
                        System.Windows.Forms.MessageBox.Show(form, ex.Message, PartnerRes.MessageBoxError,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(form, ex.Message, PartnerRes.MessageBoxError,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            MainFormNeoX.GetForm().Cursor = Cursors.Default;
        }

        /// <summary>
        /// Both default-data setters only forward the line count to beefInput1. layout.beefInput
        /// changes only when RefreshBeef next stores the input.
        /// </summary>
        public void SetBTypeDefaultData(byte lines)
        {
            beefInput1.SetBTypeDefaultData(lines);
        }

        public void SetCTypeDefaultData(byte lines)
        {
            beefInput1.SetCTypeDefaultData(lines);
        }

        public void SetReadOnlyUI()
        {
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            // Read-only means the password manager doesn't allow editing everything. In that case,
            // moving top-level tabs is disabled.
            bool isreadonly = !pdata.passwordManager.IsEnableEditAll();
            layoutTabControl.AllowTabMoving = !isreadonly;
            foreach (Infragistics.Win.UltraWinTabControl.UltraTab tab in layoutTabControl.Tabs)
            {
                // Only tabs whose first control is a LayoutTabControl and whose key parses as an
                // integer layout id are updated. Their child tabs may move only when that layout
                // allows reordering and editing is allowed. Tabs with a non-numeric key keep their
                // current setting.
                if (tab.TabPage.Controls.Count > 0)
                {
                    LayoutTabControl layoutTab = tab.TabPage.Controls[0] as LayoutTabControl;
                    if (layoutTab != null)
                    {
                        string key = tab.Key;
                        int id;
                        if (int.TryParse(key, out id))
                        {
                            Layout lyt = pdata.layoutManager.GetLayout(id);
                            layoutTab.AllowTabMoving = lyt.IsEnableMoveChildLayoutOrder() && !isreadonly;
                        }
                    }
                }
            }
            // When the property panel is locked, the docked property control gets its own
            // read-only pass, and the X/Y numeric inputs follow the edit permission. When it is
            // unlocked, none of these are touched here.
            if (MainUISetting.isLockProperty)
            {
                if (propertyPanel.Controls.Count > 0)
                {
                    ICheckPropertyData control = propertyPanel.Controls[0] as ICheckPropertyData;
                    if (control != null)
                    {
                        control.SetReadOnlyUI();
                    }
                }
                xNumericUpDown.Enabled = !isreadonly;
                yNumericUpDown.Enabled = !isreadonly;
            }
        }

        public void ResetLayoutTabId(int oldId, int newId)
        {
            // Renames every tab keyed by oldId to newId, so the key keeps matching the layout id
            // that SetReadOnlyUI parses. The caption is refreshed only when
            // ProgramSetting.IsAddVerDev() is true and the new layout exists. Any exception is
            // swallowed, and tabs renamed before it stay renamed.
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            try
            {

                string key = oldId.ToString();
                foreach (Infragistics.Win.UltraWinTabControl.UltraTab tab in layoutTabControl.Tabs)
                {
                    if (tab.Key == key)
                    {
                        tab.Key = newId.ToString();
                        Layout lyt = pdata.GetLayout(newId);
                        if (lyt != null)
                        {
                            if (ProgramSetting.IsAddVerDev())
                            {
                                tab.Text = lyt.GetDevCaption();
                            }

                        }
                    }
                }
            }
            catch { }
        }

        public void ResetLayoutTabId(List<int> lytOrder)
        {
            // Renumbers keys in two passes. The first pass gives every tab a temporary descending
            // key; for example, three tabs get 10000000, 9999999 and 9999998. That way no tab
            // still holds an old layout id when the second pass assigns lytOrder[i] to tab i.
            // Extra ids in lytOrder are ignored, and tabs beyond lytOrder's length keep their
            // temporary key.
            Int32 fromId = 10000000;
            for (int i = 0; i < layoutTabControl.Tabs.Count; i++)
            {
                layoutTabControl.Tabs[i].Key = (fromId - i).ToString();
            }
            for (int i = 0; i < lytOrder.Count; i++)
            {
                if (i < layoutTabControl.Tabs.Count)
                {
                    layoutTabControl.Tabs[i].Key = lytOrder[i].ToString();
                }
            }
        }

        /// <summary>
        /// 刷新标签子布局属性UI
        /// </summary>
        public void RefreshLytProperty()
        {
            // Only asks the child layout property control to update the enable state of its tax
            // group box.
            childLytProperty.SetTaxGroupBoxEnable();
        }

    }
}

/*
 * A user control for editing label layouts. It shows one tab per layout, and a tab page can hold a
 * nested tab control with one tab per child layout. Beside the tabs sit three selector views, an
 * item tree, discount and beef panels, and a set of item property editors. The constructor and
 * Load wire everything up: they assign owners and one shared EncodeTransfer, hook up events,
 * create the tab control, the item tree and each property editor, and register the editors in
 * propertyCtrls. Tab mouse handlers clear the active items of the current child layout, refresh
 * its view and show its properties. Tab moves write the new order back to the layout list and
 * record undo; ResetLayoutOrder and isUndeRedo suppress that recording while the order is changed
 * in code.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Windows.Forms;


using Microsoft.VisualBasic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using neoXPartner;
using neoXPartner.UI.PartnerControl.Layout;

namespace neoXPartner
{
    public partial class LayoutControl : System.Windows.Forms.UserControl,IUIAppColorSet
    {

        public const int propertyControlWidth = 834;
        public const int propertyControlHeight = 480;

        private int viewButtonWidth = 32;

        /// <summary>
        /// Partner data this control renders from. RefreshLayoutView returns early while it is
        /// null, but LayoutTabControl_SelectedTabChanging dereferences it with no check.
        /// </summary>
        public PartnerData myPData = null;

        /// <summary>
        /// Views searched linearly by GetLayoutView and RefreshLayoutView, matched on the owning
        /// layout's header id together with the child layout's cid.
        /// </summary>
        private List<LayoutView> layoutViews = new List<LayoutView>();

        private ItemsViewButton itemsButton;
        private LayoutTabControl layoutTabControl;
        private Panel viewPanel;
        private Panel viewShowPanel;
        private Panel panel6;
        private Splitter splitter2;
        private Panel panel5;
        private Panel buttonPanel;
        private Splitter splitter1;
        private Panel layoutEditPanel;
        private Panel panel3;
        private Panel panel2;

        private LayoutItemBase item = null;

        private bool isAutoXY = false;
        private Label label1;
        private Button itemFindButton;
        private PartnerToolsButton itemAllButton;
        private Button selectLayoutViewButton;
        private Panel layoutViewPanel;
        private PartnerNumericUpDown xNumericUpDown;
        private PartnerNumericUpDown yNumericUpDown;
        private Label label4;
        private Label label3;
        private Panel selectLayoutPanel;
        private Button selectLayoutListButton;
        private Button selectLayoutMenuButton;
        /// <summary>
        /// Big, small and list selectors all exist from construction; RefreshLayoutSelect updates
        /// only those currently placed in layoutViewPanel.
        /// </summary>
        private SelectLayoutView selectLayoutView = new SelectLayoutView();
        private SelectLayoutView selectLayoutViewSmall = new SelectLayoutView();
        private SelectLayoutList selectLayoutList = new SelectLayoutList();
        private LayoutPreview layoutPreview = new LayoutPreview();
        public PropertyForm propertyForm = null;
        public SmallPropertyForm smallPropertyForm = null;
        /// <summary>
        /// Created at field initialisation, so it is ready before Load, where it becomes the first
        /// entry added to propertyCtrls.
        /// </summary>
        public ChildLayoutProperty childLytProperty = CreateItemPropertyControl.GetChildLayoutProperty();

        /// <summary>
        /// The font and line editors receive this control as owner and the same EncodeTransfer
        /// instance in the constructor; only iln is marked isSmallPro.
        /// </summary>
        private ItemFont ifc = new ItemFont();
        private ItemFontEx ifcEx = new ItemFontEx();
        private itemLine iln = new itemLine();
        private ItemLineEx ilnEx = new ItemLineEx();

        /// <summary>
        /// Each editor starts null and is created, given this control as owner and registered in
        /// propertyCtrls during Load.
        /// </summary>
        private TextProperty textProperty = null;
        private BarcodeProperty barcodeProperty = null;
        private LineProperty lineProperty = null;
        private PriceProperty priceProperty = null;
        private DateProperty dateProperty = null;
        private TimeProperty timeProperty = null;
        private ImageProperty imageProperty = null;
        private PresetNoProperty presetNoProperty = null;
        private CounterProperty counterProperty = null;
        private TaxProperty taxProperty = null;
        private RectangleProperty rectangleProperty = null;
        private DiscSubProperty discSubProperty = null;
        private DiscPriceProperty discPriceProperty = null;
        private DiscBarcodeProperty discBarcodeProperty = null;
        private DiscUserProperty discUserProperty = null;
        /// <summary>
        /// Every editor that takes part in UI colour settings, filled in Load in a fixed order:
        /// child layout properties first, then the font and line editors, then the item type
        /// editors.
        /// </summary>
        private List<IUIAppColorSet> propertyCtrls = new List<IUIAppColorSet>();
        private ItemTreeEx itemTree = null;
        private ContextMenuStrip selectLayoutContextMenuStrip;
        private ToolStripMenuItem layout1ToolStripMenuItem;
        private ToolStripMenuItem layout2ToolStripMenuItem;
        private ContextMenuStrip layoutContextMenuStrip;
        private ToolStripMenuItem newToolStripMenuItem;
        private ToolStripMenuItem newLayoutToolStripMenuItem;
        private Button selectLayoutViewSmallButton;
        private ToolStripMenuItem insertToolStripMenuItem;
        private ToolStripMenuItem cloneLayoutToolStripMenuItem;
        private ToolStripMenuItem cloneLayoutAndPresetToolStripMenuItem;
        private ToolStripMenuItem deleteLayoutToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem copyToOtherLPToolStripMenuItem;
        private ToolStripMenuItem pasteFromOtherLPToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem labelRotLeftToolStripMenuItem;
        private ToolStripMenuItem labelRotRightToolStripMenuItem;
        private ToolStripMenuItem labelRotOrgToolStripMenuItem;
        private ToolStripMenuItem labelAndItemRotLeftToolStripMenuItem;
        private ToolStripMenuItem labelAndItemRotRightToolStripMenuItem;
        private ToolStripMenuItem labelAndItemRotOrgToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem newChildLayoutToolStripMenuItem;
        private ContextMenuStrip childLayoutContextMenuStrip;
        private ToolStripMenuItem addChildLayoutToolStripMenuItem;
        private ToolStripMenuItem deleteChildLayoutToolStripMenuItem;
        private ToolStripMenuItem insertlayoutToolStripMenuItem;
        private Button unLockPropertyButton;
        private ToolStripMenuItem layoutPropertyToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem newDiscLayoutToolStripMenuItem;
        private ToolStripMenuItem insertDiscountLayoutToolStripMenuItem;

        /// <summary>
        /// While true, LayoutTabControl_TabMoved returns at once, so tab moves neither reorder the
        /// layout list nor write undo.
        /// </summary>
        public bool isUndeRedo = false;
        /// <summary>
        /// When false, a user tab move still updates the layout order but records no undo entry and
        /// leaves the ribbon buttons as they are.
        /// </summary>
        private bool isWriteLayoutTabMovedUndo = true;
        private bool isWriteLayoutTabChangedUndo = true;

        private Panel discPanel;
        private DiscountLayoutControl discountLayoutControl1;
        private Panel sizePanel1;
        private Panel propertyPanel;
        private Panel sizePanel2;
        private bool isLoadOrInsertLayout = false;

        private System.DateTime showProFromTime = System.DateTime.Now;

        public bool isShowSmallProFormOnMouseClick = false;

        private Panel itemsPanel;
        private RadioButton discButton;
        private RadioButton itemsViewButton;
        private Panel panel1;
        private int oldCurLayoutId = 0;
        private bool undoredo = false;

        private ToolTip toolTip1;
        private ToolStripMenuItem newCopyLayoutToolStripMenuItem;
        private ToolStripMenuItem insertCopyLayoutToolStripMenuItem;
        private Label itemViewlabel;
        private ToolStripMenuItem newBeefLayoutToolStripMenuItem;
        private ToolStripMenuItem insertBeefLayoutToolStripMenuItem;
        private Panel beefPanel;
        private BeefInput beefInput1;
        private RadioButton beefButton;

        private bool notRefreshDisc = false;
        private System.ComponentModel.IContainer components = null;

        public LayoutControl()
        {

            // Must run first: the designer-created numeric boxes and panels used below are null
            // until it has run.
            InitializeComponent();
            // One EncodeTransfer is fetched once and shared by all four font and line editors.
            EncodeTransfer enc = DataCenter.GetET();
            selectLayoutList.owner = this;

            selectLayoutView.owner = this;
            selectLayoutView.imageStyle = SelectLayoutView.LayoutImageStyle.Big;
            selectLayoutViewSmall.owner = this;
            selectLayoutViewSmall.imageStyle = SelectLayoutView.LayoutImageStyle.Small;

            iln.owner = this;
            iln.et = enc;
            iln.isSmallPro = true;

            ilnEx.owner = this;
            ilnEx.et = enc;

            ifc.ownerLayoutControl = this;
            ifc.et = enc;

            ifcEx.ownerLayoutControl = this;
            ifcEx.et = enc;

            // Text-change handlers are attached in code, after the designer setup, so they track
            // every edit of the X and Y boxes.
            xNumericUpDown.TextChanged += new EventHandler(XNumericUpDown_TextChanged);
            yNumericUpDown.TextChanged += new EventHandler(YNumericUpDown_TextChanged);

            SetStyle(ControlStyles.OptimizedDoubleBuffer |
                    ControlStyles.AllPaintingInWmPaint |
                    ControlStyles.ResizeRedraw, true);

            // All three panels fill the same area and overlap rather than stack.
            itemsPanel.Dock = DockStyle.Fill;
            discPanel.Dock = DockStyle.Fill;
            beefPanel.Dock = DockStyle.Fill;

            // The embedded discount control reports tree selection, data changes, online printing
            // and group changes back through these handlers.
            discountLayoutControl1.DiscTreeSelect += DiscountLayoutControl1_DiscTreeSelect;
            discountLayoutControl1.ModifyData += DiscountLayoutControl1_ModifyData;
            discountLayoutControl1.OnlinePrintDisc += DiscountLayoutControl1_OnlinePrintDisc;
            discountLayoutControl1.GroupChanged += DiscountLayoutControl1_GroupChanged;


            // On focus entry the preset control selects its all-presets group node and ends any
            // preset edit in progress; exceptions are swallowed so a failure there cannot stop
            // focus moving into this control.
            this.Enter += (o, e) =>
                {
                    try
                    {
                        MainFormNeoX.GetForm().GetPresetControl().SelectPresetGroupAllNode();
                        MainFormNeoX.GetForm().GetPresetControl().PresetEndEdit();
                    }
                    catch { }

                };

        }

        private void LayoutControl_Load(object sender, EventArgs e)
        {

            // The layout tab control is built first, then the items button, then the item tree,
            // because InitItemsView positions buttons against panel3 and adds the tree to
            // itemsPanel.
            InitLayoutEdit();
            InitItemsButton();
            InitItemsView();

            propertyCtrls.Add(childLytProperty);
            childLytProperty.owner = this;


            // These four are added unconditionally, whereas the editors below are added only when
            // their field is still null, which prevents a duplicate registration if this code runs
            // again.
            propertyCtrls.Add(this.ifc);
            propertyCtrls.Add(this.ifcEx);
            propertyCtrls.Add(this.iln);
            propertyCtrls.Add(this.ilnEx);


            if (this.textProperty == null)
            {
                this.textProperty = CreateItemPropertyControl.GetTextProperty();
                this.textProperty.owner = this;
                propertyCtrls.Add(this.textProperty);
            }
            if (this.barcodeProperty == null)
            {
                this.barcodeProperty = CreateItemPropertyControl.GetBarcodeProperty();
                this.barcodeProperty.owner = this;
                propertyCtrls.Add(this.barcodeProperty);
            }

            if (this.dateProperty == null)
            {
                this.dateProperty = CreateItemPropertyControl.GetDateProperty();
                this.dateProperty.owner = this;
                propertyCtrls.Add(this.dateProperty);
            }
            if (this.timeProperty == null)
            {
                this.timeProperty = CreateItemPropertyControl.GetTimeProperty();
                this.timeProperty.owner = this;
                propertyCtrls.Add(this.timeProperty);
            }

            if (this.priceProperty == null)
            {
                this.priceProperty = CreateItemPropertyControl.GetPriceProperty();
                this.priceProperty.owner = this;
                propertyCtrls.Add(this.priceProperty);
            }
            if (this.presetNoProperty == null)
            {
                this.presetNoProperty = CreateItemPropertyControl.GetPresetNoProperty();
                this.presetNoProperty.owner = this;
                propertyCtrls.Add(this.presetNoProperty);
            }

            if (this.counterProperty == null)
            {
                this.counterProperty = CreateItemPropertyControl.GetCounterProperty();
                this.counterProperty.owner = this;
                propertyCtrls.Add(this.counterProperty);
            }
            if (this.taxProperty == null)
            {
                this.taxProperty = CreateItemPropertyControl.GetTaxProperty();
                this.taxProperty.owner = this;
                propertyCtrls.Add(this.taxProperty);
            }


            if (this.imageProperty == null)
            {
                this.imageProperty = CreateItemPropertyControl.GetImageProperty();
                this.imageProperty.owner = this;
                propertyCtrls.Add(this.imageProperty);
            }

            if (this.lineProperty == null)
            {
                this.lineProperty = CreateItemPropertyControl.GetLineProperty();
                this.lineProperty.owner = this;
                propertyCtrls.Add(this.lineProperty);
            }

            if (this.rectangleProperty == null)
            {
                this.rectangleProperty = CreateItemPropertyControl.GetRectangleProperty();
                this.rectangleProperty.owner = this;
                propertyCtrls.Add(this.rectangleProperty);
            }


            if (this.discSubProperty == null)
            {
                this.discSubProperty = CreateItemPropertyControl.GetDiscSubProperty();
                this.discSubProperty.owner = this;
                propertyCtrls.Add(this.discSubProperty);
            }

            if (this.discPriceProperty == null)
            {
                this.discPriceProperty = CreateItemPropertyControl.GetDiscPriceProperty();
                this.discPriceProperty.owner = this;
                propertyCtrls.Add(this.discPriceProperty);
            }
            if (this.discBarcodeProperty == null)
            {
                this.discBarcodeProperty = CreateItemPropertyControl.GetDiscBarcodeProperty();
                this.discBarcodeProperty.owner = this;
                propertyCtrls.Add(this.discBarcodeProperty);
            }
            if (this.discUserProperty == null)
            {
                this.discUserProperty = CreateItemPropertyControl.GetDiscUserProperty();
                this.discUserProperty.owner = this;
                propertyCtrls.Add(this.discUserProperty);
            }

            // Applies the current UI settings to this control, then hands it to
            // UIAPPSettingManager.AddControl.
            ResetUI(UIAPPSettingManager.Setting);
            UIAPPSettingManager.AddControl(this);
        }

        /// <summary>
        /// Picks a tab colour from the layout type and paints every tab whose key equals the layout
        /// id. Custom types come in pairs sharing one colour: 1 and 6 use entry 0, 2 and 7 use
        /// entry 1, up to 5 and 10 using entry 4, so customLayoutColors needs at least five
        /// entries. A print layout is always SteelBlue whatever its type; for example, a Custum7
        /// layout gets customLayoutColors[1], unless IsPrintLayout returns true.
        /// </summary>
        public void SetLayoutTabColor(Layout lyt)
        {
            Color[] custcols = customLayoutColors;
            // This start value is replaced in every branch, the default included; it only reads
            // entry 0 up front.
            Color col = custcols[0];

            switch (lyt.header.type)
            {
                case LayoutType.CopyLayout: //コピー中
                    col = Color.Yellow;
                    break;
                case LayoutType.Discount://割引
                    col = Color.Red;
                    break;
                case LayoutType.Beef://牛
                    col = Color.MediumSpringGreen;
                    break;
                case LayoutType.Custum1:			// 指定カラー１
                case LayoutType.Custum6:
					col=custcols[0];
					break;
                case LayoutType.Custum2:			// 指定カラー２
                case LayoutType.Custum7:
					col=custcols[1];
					break;
                case LayoutType.Custum3:			// 指定カラー３
                case LayoutType.Custum8:
					col=custcols[2];
					break;
                case LayoutType.Custum4:			// 指定カラー４
                case LayoutType.Custum9:
					col=custcols[3];
					break;
                case LayoutType.Custum5:			// 指定カラー５
                case LayoutType.Custum10:
					col=custcols[4];
					break;
                case LayoutType.TableLayout:			// テーブル用
					col=Color.SandyBrown;
					break;
                case LayoutType.POPingNetzXLayout:
                    col = Color.MistyRose;
                    break;

                default:
                    col = Color.White;
                    break;
            }

            // Checked after the switch so that the print colour overrides any colour chosen by
            // type.
            if (lyt.IsPrintLayout())
            {
                col = Color.SteelBlue;
            }


            //レイアウトのタブの色
            foreach (Infragistics.Win.UltraWinTabControl.UltraTab tb in layoutTabControl.Tabs)
            {
                // Tab keys are layout ids turned into strings, the same convention used by
                // RefreshLayoutView and ResetLayoutOrder.
                if (tb.Key == lyt.header.id.ToString())
                {
                    tb.SelectedAppearance.BackColor = col;
                    tb.SelectedAppearance.BackColor2 = col;
                    tb.Appearance.BackColor = col;
                    tb.Appearance.BackColor = col;

                }
            }

        }

        private void InitItemsView()
        {
            // Docked to fill and raised to the top of itemsPanel's z-order, so it covers anything
            // else already inside that panel.
            ItemTreeEx itemTree = new ItemTreeEx();
            itemsPanel.Controls.Add(itemTree);
            itemTree.Dock = DockStyle.Fill;
            itemTree.BringToFront();
            this.itemTree = itemTree;

            itemFindButton.FlatAppearance.BorderSize = 0;
            itemAllButton.FlatAppearance.BorderSize = 0;


            this.itemAllButton.Image = UIImageRes.ui_item_filter_all_16;
            this.itemFindButton.Image = UIImageRes.ui_item_filter_16;


            this.unLockPropertyButton.FlatAppearance.BorderSize = 0;
            this.unLockPropertyButton.Image = LayoutRec.unlockPropertyImage;

            // Right-aligns the find button to panel3's right edge and places the all button
            // directly to its left, so the width of panel3 must be final at this point.
            itemFindButton.Left = this.panel3.Right - itemFindButton.Width;
            itemAllButton.Left = itemFindButton.Left - itemAllButton.Width;
        }

        private void InitItemsButton()
        {
            ItemsViewButton itemButton = new ItemsViewButton();
            // Starts shown or hidden according to MainUISetting.isShowItemView; every later toggle
            // goes through Bb_StatusChanged.
            itemButton.isShow = MainUISetting.isShowItemView;
            itemButton.Dock = DockStyle.Fill;
            itemButton.StatusChanged += new EventHandler(Bb_StatusChanged);
            buttonPanel.Controls.Add(itemButton);

            this.itemsButton = itemButton;

        }

        private void InitLayoutEdit()
        {
            // Built in code rather than by the designer; its selection, tab move and mouse events
            // drive the current layout and its undo recording.
            layoutTabControl = new LayoutTabControl();
            layoutTabControl.owner = this;

            layoutTabControl.AllowTabMoving = true;
            layoutTabControl.ViewStyle = Infragistics.Win.UltraWinTabControl.ViewStyle.Office2010;
            layoutTabControl.Dock = DockStyle.Fill;
            layoutTabControl.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(LayoutTabControl_SelectedTabChanged);
            layoutTabControl.SelectedTabChanging += new Infragistics.Win.UltraWinTabControl.SelectedTabChangingEventHandler(LayoutTabControl_SelectedTabChanging);
            layoutTabControl.TabMoved += new Infragistics.Win.UltraWinTabControl.TabMovedEventHandler(LayoutTabControl_TabMoved);


            layoutTabControl.MouseDown += new MouseEventHandler(LayoutTabControl_MouseDown);
            layoutTabControl.MouseDoubleClick += LayoutTabControl_MouseDoubleClick;

            layoutViewPanel.Controls.Add(layoutTabControl);

            layoutTabControl.SupportThemes = false;
            layoutTabControl.TabHeaderAreaAppearance.BackColor = Color.White;
            layoutTabControl.BackColor = Color.White;
            layoutTabControl.SelectedTabAppearance.BackColor = Color.White;
            layoutTabControl.SelectedTabAppearance.BackColor2 = Color.White;
            layoutTabControl.ShowTabListButton = Infragistics.Win.DefaultableBoolean.False;
            layoutTabControl.ShowPartialTabs = Infragistics.Win.DefaultableBoolean.True;
            layoutTabControl.Appearance.BorderColor = Color.Gray;
            layoutTabControl.ShowToolTips = false;

            // The layout context menu opens from the tab control; the right-click handling in
            // LayoutTabControl_MouseDown moves selection to the clicked tab first.
            layoutTabControl.ContextMenuStrip = layoutContextMenuStrip;

            this.selectLayoutViewButton.FlatAppearance.BorderSize = 0;
            this.selectLayoutViewButton.Image = LayoutRec.selectLayoutViewImage;
            // Each selector button is raised in its container's z-order so that it stays visible
            // above the tab control added earlier.
            this.selectLayoutViewButton.BringToFront();

            this.selectLayoutViewSmallButton.FlatAppearance.BorderSize = 0;
            this.selectLayoutViewSmallButton.Image = LayoutRec.selectLayoutViewSmallImage;
            this.selectLayoutViewSmallButton.BringToFront();

            this.selectLayoutMenuButton.FlatAppearance.BorderSize = 0;
            this.selectLayoutMenuButton.Image = LayoutRec.selectLayoutMenuImage;
            this.selectLayoutMenuButton.BringToFront();

            this.selectLayoutListButton.FlatAppearance.BorderSize = 0;
            this.selectLayoutListButton.Image = LayoutRec.selectLayoutListImage;
            this.selectLayoutListButton.BringToFront();

        }

        /// <summary>
        /// A double click switches the property area from item properties to the properties of the
        /// current child layout: active items are cleared, tree selection is dropped, the view is
        /// redrawn and the property view is hidden.
        /// </summary>
        private void LayoutTabControl_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Ignores double clicks in the top-right strip 40 wide and 20 high; with a width of
            // 600, a click at X=570, Y=10 returns here.
            if (e.X >= layoutTabControl.Width - 40 && e.Y <= 20)
                return;

            PartnerData CurrentPData = DataCenter.GetData().GetCurrentPartnerData();
            Layout curLyt = CurrentPData.layoutManager.GetCurrentLayout();

            curLyt.GetCurrentChildLayout().ClearActived();
            ClearItemTreeSelected();
            RefreshCurrentLayoutView();
            ShowPropertyView(false);
            LoadChildLayoutProperty(curLyt.GetCurrentChildLayout());

        }

        /// <summary>
        /// Both mouse buttons end up clearing item selection in the current child layout and
        /// loading its properties; unlike a double click, a single press leaves the property view
        /// visible.
        /// </summary>
        private void LayoutTabControl_MouseDown(object sender, MouseEventArgs e)
        {

            // A right press is turned into a posted left press at the same point, so the tab under
            // the cursor is selected before the context menu acts; being posted, it arrives later
            // as a normal left press.
            if (e.Button == MouseButtons.Right)
            {
                int wParam = 0;
                // Packs the point into lParam with X in the low word and Y in the high word; X=30,
                // Y=12 gives 30 + 12*65536 = 786462.
                int lPara = e.X + e.Y * 65536;
                WinAPI.PostMessage(((Infragistics.Win.UltraWinTabControl.UltraTabControl)sender).Handle, 0x0201, wParam, lPara); // WM_LBUTTONDOWN
            }

            if (e.Button == MouseButtons.Left)
            {

                PartnerData CurrentPData = DataCenter.GetData().GetCurrentPartnerData();
                Layout curLyt = CurrentPData.layoutManager.GetCurrentLayout();
                ChildLayout curChildLyt = curLyt.GetCurrentChildLayout();
                curChildLyt.ClearActived();
                ClearItemTreeSelected();
                RefreshCurrentLayoutView();
                LoadChildLayoutProperty(curChildLyt);
            }

            // Runs for every button, including the middle button, after any selection change
            // above.
            ResetSmallForm();


        }

        /// <summary>
        /// Returns the first view whose child layout belongs to the given layout id and has the
        /// given cid, or null if none matches.
        /// </summary>
        public LayoutView GetLayoutView(int layoutId, int cid )
        {
            foreach (LayoutView lytView in layoutViews)
            {
                if (lytView.ownerChildLayout.owner.header.id == layoutId
                    && lytView.ownerChildLayout.cid == cid)
                {
                    return lytView;
                }
            }

            return null;
        }

        public void RefreshCurrentLayoutView()
        {
            PartnerData CurrentPData = DataCenter.GetData().GetCurrentPartnerData();
            Layout curLyt = CurrentPData.layoutManager.GetCurrentLayout();
            ChildLayout curChildLyt = curLyt.GetCurrentChildLayout();
            // Item group bounds are recomputed before the redraw so the view draws them at their
            // current size.
            curChildLyt.ResizeAllItemGroup();
            RefreshLayoutView(curLyt.header.id, curChildLyt.cid);
        }

        //指定のレイアウトを表示更新

        public void RefreshLayoutView(int layoutId, int cid)
        {
            // Redraws the matching view, refreshes the tab control, then updates the layout tab's
            // caption and, when that tab hosts a nested child-layout tab control, the child tab's
            // caption and whether its tabs can be reordered.
            if (myPData == null) return;

            foreach (LayoutView lytView in layoutViews)
            {
                if (lytView.ownerChildLayout.owner.header.id == layoutId
                    && lytView.ownerChildLayout.cid == cid)
                {
                    lytView.RefreshView();
                    lytView.SetPanel();
                    // Only the first matching view is refreshed.
                    break;
                }
            }

            layoutTabControl.Refresh();


            // The layout id must exist in myPData; the result is used without a null check.
            Layout currentLyt = myPData.layoutManager.GetLayout(layoutId);
            ChildLayout currentChildLyt = currentLyt.GetChildLayout(cid);

            foreach (Infragistics.Win.UltraWinTabControl.UltraTab tb in layoutTabControl.Tabs)
            {
                if (tb.Key == layoutId.ToString())
                {
                    tb.Text = currentLyt.GetDevCaption();

                    // A layout tab whose first page control is a LayoutTabControl holds child
                    // layouts, keyed by cid.
                    if (tb.TabPage.Controls.Count > 0)
                    {
                        Control c = tb.TabPage.Controls[0];
                        if (c is LayoutTabControl)
                        {
                            LayoutTabControl subTab = c as LayoutTabControl;
                            // Any failure while looking up or renaming the child tab is swallowed,
                            // so a missing child tab leaves its caption as it was.
                            try
                            {
                                Infragistics.Win.UltraWinTabControl.UltraTab tb2 = 
                                    subTab.Tabs[currentChildLyt.cid.ToString()];
                                if (tb2 != null)
                                {
                                    tb2.Text = currentChildLyt.header.caption;
                                }
                            } catch { }

                            // Child tabs may be dragged only when the layout allows reordering
                            // children and the password manager allows editing everything.
                            subTab.AllowTabMoving = currentLyt.IsEnableMoveChildLayoutOrder()
                                && myPData.passwordManager.IsEnableEditAll();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes whichever selector views are currently in layoutViewPanel. If more than one is
        /// present, the image from the last one checked wins, in the order big, small, list. The
        /// preview is updated only while it is visible and an image was returned.
        /// </summary>
        public void RefreshLayoutSelect(int layoutId, int cid)
        {
            Image img = null;
            if (layoutViewPanel.Controls.Contains(selectLayoutView))
            {
                img = selectLayoutView.ResetLayout(layoutId, cid);
            }
            if (layoutViewPanel.Controls.Contains(selectLayoutViewSmall))
            {
                img = selectLayoutViewSmall.ResetLayout(layoutId, cid);
            }
            if (layoutViewPanel.Controls.Contains(selectLayoutList))
            {
                img = selectLayoutList.ResetLayout(layoutId, cid);
            }
            if (layoutPreview.Visible)
            {
                if (img != null)
                {
                    SetLayoutPrevew(img);
                }
            }

        }

        /// <summary>
        /// After a user drags a tab, the layout with the matching key is moved to the tab's new
        /// visible index in the layout list. Every tab key must match a layout id in the current
        /// partner data, since posLyt is dereferenced without a check.
        /// </summary>
        private void LayoutTabControl_TabMoved(object sender, Infragistics.Win.UltraWinTabControl.TabMovedEventArgs e)
        {
            if (this.isUndeRedo) return;


            PartnerData CurrentPData = DataCenter.GetData().GetCurrentPartnerData();
            LayoutList lytList = CurrentPData.GetLayoutList();
            string tbKey = e.Tab.Key;
            Layout posLyt = null;
            for (int i = 0; i < lytList.layouts.Count; i++)
            {
                if (lytList.layouts[i].header.id.ToString() == tbKey)
                {
                    posLyt = lytList.layouts[i];
                    break;
                }
            }

            lytList.ResetLayoutOrder(posLyt.header.id, e.Tab.VisibleIndex);

            // Undo is recorded and the ribbon buttons refreshed only when move recording has not
            // been switched off, for example by ResetLayoutOrder.
            if (isWriteLayoutTabMovedUndo)
            {
                MainFormNeoX.GetForm().method.undo.MoveLayoutOrder();

                MainFormNeoX.GetForm().ResetRibbonToolBarButton();
            }
        }

        /// <summary>
        /// Reorders tabs to follow the given ids: ids [5, 2, 9] put tab "5" at index 0, "2" at 1
        /// and "9" at 2. Ids with no matching tab are skipped.
        /// </summary>
        public void ResetLayoutOrder(List<int> layoutIds)
        {
            //タブの入れ替え時のアンドゥ記録を一時的に解除
            bool chg = this.isWriteLayoutTabChangedUndo;
            this.isWriteLayoutTabChangedUndo = false;
            bool moveChg = this.isWriteLayoutTabMovedUndo;
            this.isWriteLayoutTabMovedUndo = false;

            EncodeTransfer enc = DataCenter.GetET();

            PartnerData CurrentPData = DataCenter.GetData().GetCurrentPartnerData();

            for (int i = 0; i < layoutIds.Count; i++)
            {
                foreach (Infragistics.Win.UltraWinTabControl.UltraTab tb in layoutTabControl.Tabs)
                {
                    if (tb.Key == layoutIds[i].ToString())
                    {
                        tb.VisibleIndex = i;
                        break;
                    }
                }

            }

            // Restores the saved values rather than setting true, so a caller that had already
            // turned recording off keeps it off.
            this.isWriteLayoutTabChangedUndo = chg;
            this.isWriteLayoutTabMovedUndo = moveChg;
        }


        /// <summary>
        /// Before the selected layout tab changes, the preset whose id equals the current layout id
        /// gets SetPresetGroupData(0); nothing happens when there is no current layout or no such
        /// preset.
        /// </summary>
        private void LayoutTabControl_SelectedTabChanging(object sender, Infragistics.Win.UltraWinTabControl.SelectedTabChangingEventArgs e)
        {
            Layout curLyt = myPData.layoutManager.GetCurrentLayout();
            if (curLyt != null)
            {
                Preset curPre = myPData.GetPreset(curLyt.header.id);
                if (curPre != null)
                {
                    curPre.SetPresetGroupData(0);
                }
            }


        }



    }
}

/*
 * A WinForms panel that edits one barcode item of a layout. Init loads a BarcodeItem into the
 * controls: it keeps a copy of the item, maps its enum values to combo-box indices, and narrows
 * the numeric ranges. While Init runs, isAutoSet is true, so change handlers such as
 * TagNumericUpDown_TextChanged return early instead of calling SetProperty. After loading, each
 * edit by the user is pushed to the item through SetProperty. The constructor moves the designer
 * tabs into a PartnerTabControl, wires the sub-controls' events and hides fields according to
 * ProgramSetting edition checks. GetBarHirSplit and GetHriFont read the HRI text items that are
 * linked to this barcode in the owning layout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.VisualBasic;

namespace neoXPartner.UI.PartnerControl.Layout
{
    /// <summary>
    /// バーコード項目の設定コントロール
    /// </summary>
    public partial class BarcodeProperty : UserControl, ICheckPropertyData, IInitFontEx, IInitInputEx, IInitNumberRingEx, IInitNonpluEx, IUIAppColorSet, IUndoProperty
    {
        /// <summary>
        /// Init replaces this with a new empty list each time it loads an item.
        /// </summary>
        public List<string> childrenKey;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private ItemInput itemInput1;
        private TabPage tabPage3;
        private TextBox captionTextBox;
        private Label label31;
        private CheckBox checkBeforePrintCheckBox;
        private PartnerNumericUpDown tagNumericUpDown;
        private Label label22;
        private PartnerNumericUpDown userDefineNumericUpDown;
        private Label label27;
        private TabControl tabControl2;
        private TabPage barTabPage;
        private CheckBox nonpluCheckBox;
        private Button advanceButton;
        private GroupBox groupBox3;
        private TextBox barHirSplitTextBox;
        private Label label29;
        private PartnerComboBox barHriAlignComboBox;
        private PartnerComboBox barHriLocComboBox;
        private Label label7;
        private Label label6;
        private PartnerComboBox cdComboBox;
        private PartnerComboBox barRatioComboBox;
        private PartnerNumericUpDown barModuleWidthNumericUpDown;
        private PartnerNumericUpDown barHeightNumericUpDown;
        private Label label5;
        private Label label4;
        private Label label3;
        private Label label2;
        private TabPage qrTabPage;
        private Label label13;
        private PartnerComboBox qrErrLvlComboBox;
        private PartnerComboBox qrMaskNoComboBox;
        private Label label12;
        private PartnerNumericUpDown qrCellSizeNumericUpDown;
        private Label label11;
        private TabPage pdfTabPage;
        private PartnerNumericUpDown pdfErrorLvaNumericUpDown;
        private PartnerNumericUpDown pdfColumnCountNumericUpDown;
        private PartnerNumericUpDown pdfModuleHeightNumericUpDown;
        private Label label20;
        private Label label18;
        private Label label16;
        private PartnerNumericUpDown pdfRowCountNumericUpDown;
        private PartnerNumericUpDown pdfModuleWidthNumericUpDown;
        private PartnerComboBox pdfErrorLvlComboBox;
        private Label label21;
        private Label label19;
        private Label label17;
        private Label label15;
        private TabPage rssTabPage;
        private GroupBox groupBox1;
        private TextBox rssHriSplitTextBox;
        private Label label8;
        private PartnerComboBox rssHriAlignComboBox;
        private PartnerComboBox rssHriLocComboBox;
        private Label label9;
        private Label label14;
        private PartnerNumericUpDown rssCharsInLineNumericUpDown;
        private PartnerNumericUpDown rssBarHeightNumericUpDown;
        private PartnerNumericUpDown rssModuleWidthNumericUpDown;
        private PartnerComboBox cdMethodComboBox;
        private Label label26;
        private Label label25;
        private Label label24;
        private Label label23;
        private PartnerComboBox barTypeComboBox;
        private Label label1;
        private GroupBox groupBox4;
        private PartnerFormulaButton formulaButton;
        private CheckBox isPrintCheckBox;
        private PartnerComboBox rotateComboBox;
        private Label label10;
        private ItemNumberRing itemNumberRing1;
        private TabPage tabPage8;
        private ItemFont itemFont1;
        private CheckBox priceCheckCheckBox;
        private Panel panel1;
        private Panel panelSP1;
        private PartnerTabControl partnerTabControl1;
        private TabPage tabPage4;
        private Panel voicePanel;
        private CheckBox gs1qrcheckBox;
        private Label label28;
        private PartnerNumericUpDown qrVersionPartnerNumericUpDown;
        private ItemVoice itemVoice1;
        private GroupBox dataSetGroupBox;
        private RadioButton numberRadioButton;
        private RadioButton asciiRadioButton;
        private RadioButton kanjiRadioButton;
        private Panel panel2;
        private PartnerNumericUpDown pdfRatioPartnerNumericUpDown;

        /// <summary>
        /// Returns the item being edited, which is the same object that was passed to the last
        /// Init, not the copy kept in oldBar.
        /// </summary>
        public LayoutItemBase itemChange
        {
            get
            {
                return item;
            }
        }

        /// <summary>
        /// A copy of the item taken at the start of Init, before any control is touched. The copy
        /// from the previous Init is disposed before it is replaced.
        /// </summary>
        private BarcodeItem oldBar = null;
        /// <summary>
        /// The live item passed to Init. Every control value in Init is read from it.
        /// </summary>
        private BarcodeItem item = null;
        private bool isAutoSelectControl = false;
        private EncodeTransfer et = null;
        private bool isInitedFont = false;
        private bool isInitedInput = false;
        private bool isInitedNumberRing = false;
        private bool isInitedNonplu = false;
        private NonPluControl barNonPluControl = null;
        /// <summary>
        /// Set true for the whole body of Init and cleared at its end. Handlers test it so that
        /// values assigned by code are not written back through SetProperty.
        /// </summary>
        private bool isAutoSet = false;
        /// <summary>
        /// Refreshed from numberRingFormulaNo only when the item has a numbering type other than
        /// None; otherwise Init leaves the value it already held.
        /// </summary>
        private short formulaNumberRing = 0;
        /// <summary>
        /// True only while Init maps the stored bar type to a combo-box index.
        /// </summary>
        private bool initBarType = false;
        private bool autocd = false;
        /// <summary>
        /// The bar-type index as it stood when Init finished loading.
        /// </summary>
        private int oldBarTypeSelectedIndex = 0;
        /// <summary>
        /// The barcode HRI split text as loaded; oldrssHir below holds the RSS one.
        /// </summary>
        private string oldbarHir = "";
        private string oldrssHir = "";
        private bool auto = false;
        private bool isRemoveLink = false;
        private string prevSplit = "";
        private bool makehri = false;
        private int oldrssHriLocIndex = 0;
        private bool isCheckCopyLayoutBarcode = false;
        /// <summary>
        /// Init reopens this tab on partnerTabControl1, so the tab that is open is set before
        /// loading rather than reset to the first tab.
        /// </summary>
        private int tabSelectedIndex = 0;
        /// <summary>
        /// Must be assigned before Init, which reads owner.myPData.et.
        /// </summary>
        public LayoutControl owner = null;
        private bool isError = false;
        /// <summary>
        /// Computed in Init from the password manager; when it is true, the font editor stays
        /// disabled even for HRI positions that would enable it.
        /// </summary>
        private bool readOnly = false;
        private List<int> prevMark = new List<int>();
        private List<string> prevCaption = new List<string>();
        private bool childLayoutFormulaDisableNonplu = false;
        private List<LayoutItemBase> resetPresetColumnItems = new List<LayoutItemBase>();
        private ChildLayout oldclyt = null;
        private bool readOnlyex = false;
        private IContainer components = null;

        /// <summary>
        /// バーコード項目の設定コントロール コンストラクタ
        /// </summary>
        public BarcodeProperty()
        {
            // Must run first, because every statement below refers to controls created by the
            // designer.
            InitializeComponent();

            // Double buffering, with a full repaint on resize, keeps the nested panels from
            // flickering.
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            // The non-PLU editor is built in code rather than in the designer. It starts as Jan8
            // with Pc off and fills panel1, and its four events are routed to the Nonplu_
            // handlers.
            this.barNonPluControl = new NonPluControl();
            this.barNonPluControl.BarcodeType = NonPluBarcode.Jan8;
            this.barNonPluControl.Pc = false;
            this.barNonPluControl.Dock = DockStyle.Fill;
            this.barNonPluControl.AddOrRemovedMarks += new NonPluControl.ChangeMarksCount(this.Nonplu_AddOrRemovedMarks);
            this.barNonPluControl.BeforMarkModify += new EventHandler<BeforMarkModifyEventArgs>(this.Nonplu_BeforMarkModify);
            this.barNonPluControl.MarkMoved += new EventHandler<MarkMovedEventArgs>(this.Nonplu_MarkMoved);
            this.barNonPluControl.ChangeChildCaption += new EventHandler(this.Nonplu_ChangeChildCaption);
            this.panel1.Controls.Add(this.barNonPluControl);

            // These handlers are registered once here. The user-define and check-before-print
            // handlers are registered in Init instead, with a detach-then-attach pair.
            this.barModuleWidthNumericUpDown.TextChanged += new EventHandler(this.BarModuleWidthNumericUpDown_TextChanged);
            this.barHeightNumericUpDown.TextChanged += new EventHandler(this.BarHeightNumericUpDown_TextChanged);
            this.qrCellSizeNumericUpDown.TextChanged += new EventHandler(this.QrCellSizeNumericUpDown_TextChanged);
            this.pdfModuleWidthNumericUpDown.TextChanged += new EventHandler(this.PdfModuleWidthNumericUpDown_TextChanged);
            this.pdfModuleHeightNumericUpDown.TextChanged += new EventHandler(this.PdfModuleHeightNumericUpDown_TextChanged);
            this.pdfRowCountNumericUpDown.TextChanged += new EventHandler(this.PdfRowCountNumericUpDown_TextChanged);
            this.pdfColumnCountNumericUpDown.TextChanged += new EventHandler(this.PdfColumnCountNumericUpDown_TextChanged);
            this.pdfErrorLvaNumericUpDown.TextChanged += new EventHandler(this.PdfErrorLvaNumericUpDown_TextChanged);
            this.rssModuleWidthNumericUpDown.TextChanged += new EventHandler(this.RssModuleWidthNumericUpDown_TextChanged);
            this.rssBarHeightNumericUpDown.TextChanged += new EventHandler(this.RssBarHeightNumericUpDown_TextChanged);
            this.rssCharsInLineNumericUpDown.TextChanged += new EventHandler(this.RssCharsInLineNumericUpDown_TextChanged);
            this.itemNumberRing1.NumberingChanged += new EventHandler(this.ItemNumberRing1_NumberingChanged);
            this.itemInput1.DataLengthChanged += new EventHandler(this.ItemInput1_DataLengthChanged);
            this.itemInput1.ComDataLenSet += new EventHandler<SetComDataLenEventArgs>(this.ItemInput1_ComDataLenSet);
            this.itemInput1.LockDataLengthChanged += new EventHandler(this.ItemInput1_LockDataLengthChanged);
            this.itemInput1.DataSourceChanged += new EventHandler(this.ItemInput1_DataSourceChanged);
            this.itemInput1.FixORTableORComDataChanged += new EventHandler(this.ItemInput1_FixORTableORComDataChanged);
            this.tagNumericUpDown.TextChanged += new EventHandler(this.TagNumericUpDown_TextChanged);
            this.qrVersionPartnerNumericUpDown.TextChanged += new EventHandler(this.QrVersionPartnerNumericUpDown_TextChanged);
            this.itemVoice1.VoiceChanged += new EventHandler(this.ItemVoice1_VoiceChanged);

            // Default size. It shrinks to 450 px in height below when the data-set options are
            // hidden.
            this.Width = 834;
            this.Height = 500;


            // The designer tab control is hidden. Its contents are shown as the tabs 詳細, データ,
            // フォント, ナンバーリング and 読み上げ of partnerTabControl1.
            this.tabControl1.Visible = false;
            partnerTabControl1.AddTab("詳細", this.panelSP1, true);
            partnerTabControl1.AddTab("データ", this.itemInput1, true);
            // The font editor is wrapped in its own panel so that it can sit at the offset (3, 0)
            // inside its tab.
            Panel p = new Panel();
            p.Controls.Add(this.itemFont1);
            this.itemFont1.Top = 0;
            this.itemFont1.Left = 3;
            partnerTabControl1.AddTab("フォント", p, true);
            partnerTabControl1.AddTab("ナンバーリング", this.itemNumberRing1, true);
            partnerTabControl1.AddTab("読み上げ", this.voicePanel, true);
            partnerTabControl1.SelectedChanged += new EventHandler(this.PartnerTabControl1_SelectedChanged);

            // Applies the current UI application settings to this control.
            ResetUI(UIAPPSettingManager.Setting);

            // Tag and user-define inputs are shown only when IsVerProOrAddVerDev holds.
            if (!ProgramSetting.IsVerProOrAddVerDev())
            {
                this.label27.Visible = false;
                this.label22.Visible = false;
                this.tagNumericUpDown.Visible = false;
                this.userDefineNumericUpDown.Visible = false;
            }
            // Without AddVerDev, the data-set group is hidden and the controls are packed upward.
            // For example, label31.Top = 12 gives groupBox4.Top = 0. The bar-type combo then takes
            // the caption box's left edge and width.
            if (!ProgramSetting.IsAddVerDev())
            {
                this.label31.Top = 12;
                this.captionTextBox.Top = 7;
                this.dataSetGroupBox.Visible = false;
                this.groupBox4.Top = label31.Top - 12;
                this.groupBox4.Left = tabControl2.Right - groupBox4.Width - 3;
                this.groupBox4.Height = 75;

                this.label1.Top = this.label31.Bottom + 29;
                this.label1.Left = this.label31.Left;
                this.barTypeComboBox.Top = this.captionTextBox.Bottom + 22;
                this.barTypeComboBox.Left = this.captionTextBox.Left;
                this.barTypeComboBox.Width = this.captionTextBox.Width;
                this.tabControl2.Top = this.barTypeComboBox.Bottom + 10;

                this.Height = 450;
            }
            // Runs for both layouts, so panel2 always sits 8 px below tabControl2 wherever it
            // ended up.
            this.panel2.Top = this.tabControl2.Bottom + 8;
        }

        /// <summary>
        /// Pushes voice changes to the item, except while Init is loading.
        /// </summary>
        private void ItemVoice1_VoiceChanged(object sender, EventArgs e)
        {
            if (this.isAutoSet)
            {
                return;
            }

            this.SetProperty();
        }

        /// <summary>
        /// Writes the tag to the item only for edits made after loading.
        /// </summary>
        private void TagNumericUpDown_TextChanged(object sender, EventArgs e)
        {
            if (isAutoSet)
            {
                return;
            }

            SetProperty();
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="bar"></param>
        internal void Init(BarcodeItem bar)
        {
            // Read-only mode applies when the current partner's password manager does not allow
            // editing everything.
            readOnly = !DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditAll();
            this.isError = false;
            this.prevSplit = "";
            // Reads the composite children before anything below uses the item.
            bar.ReadCompsiteChildren();
            // From here until the flag is cleared at the end, control assignments must not reach
            // SetProperty.
            this.isAutoSet = true;
            this.partnerTabControl1.SelectTab(this.tabSelectedIndex);

            // Disposes the previous snapshot so that each Init owns exactly one copy.
            if (this.oldBar != null)
            {
                this.oldBar.Dispose();
            }

            // The copy is taken before any control is changed, so it holds the values exactly as
            // loaded.
            this.oldBar = (BarcodeItem)bar.Copy();
            // The data source as loaded: SetItemAllChildLayout compares with it to tell whether
            // the item has just become an input item.
            LayoutItemBase.oldDataSource = bar.itemBase.dataSource;
            this.item = bar;

            // Shares the encoder object held by the owning layout's data.
            this.et = this.owner.myPData.et;

            this.captionTextBox.Text = this.item.item.caption;
            // Only items that have numbering refresh the stored numbering formula number.
            if (this.item.item.numberRing.type != NumberRingType.None)
            {
                this.formulaNumberRing = this.item.item.numberRing.numberRingFormulaNo;
            }
            this.tagNumericUpDown.Value = this.item.item.tag;
            // Free-size or free-barcode layouts do not allow rotation.
            if (this.item.owner.header.isFreeSize || this.item.owner.header.isFreeBarcode)
            {
                this.rotateComboBox.Enabled = false;
            }

            this.childrenKey = new List<string>();

            // Clears the bar-type list, then puts the linear-barcode page back into tabControl2.
            this.ClearBarTypeComboBox();
            this.tabControl2.TabPages.Add(this.barTabPage);

            // Rotations 0, 90, 180 and 270 map to indices 0 to 3. Any other value leaves the
            // selection as it was.
            switch (item.item.printProperty.rotate)
            {
                case ItemRotate.Rotate0:
                    this.rotateComboBox.SelectedIndex = 0;
                    break;
                case ItemRotate.Rotate90:
                    this.rotateComboBox.SelectedIndex = 1;
                    break;
                case ItemRotate.Rotate180:
                    this.rotateComboBox.SelectedIndex = 2;
                    break;
                case ItemRotate.Rotate270:
                    this.rotateComboBox.SelectedIndex = 3;
                    break;
            }

            this.isPrintCheckBox.Checked = this.item.item.printProperty.isPrintOut;
            // Updates the print-out related UI now that the print check box is set.
            this.ResetPrintOutUI(true);

            // A placeholder module width of 2 is set while the bar type is chosen; the stored
            // width replaces it after the switch.
            this.barModuleWidthNumericUpDown.Value = 2;
            this.initBarType = true;
            // Index order in barTypeComboBox: 0 EAN13, 1 EAN8, 2 ITF, 3 CODEBAR, 4 CODE39, 5
            // CODE128, 6 UPCA, 7 UPCE, 8 EAN128, 9 QR, 10 micro QR, 11 to 13 PDF417 standard,
            // truncated and micro, and 14 to 20 the RSS variants. EAN, UPC and the RSS-14 types
            // mark numbering as having a check digit. CODE39, CODEBAR and ITF get a ratio choice.
            switch (this.item.item.barType)
            {
                case BarcodeType.EAN13:
                    this.barTypeComboBox.SelectedIndex = 0;
                    this.itemNumberRing1.hasCD = true;
                    this.SetBarRatio(false);
                    break;
                case BarcodeType.EAN8:
                    this.barTypeComboBox.SelectedIndex = 1;
                    this.itemNumberRing1.hasCD = true;
                    this.SetBarRatio(false);
                    break;
                case BarcodeType.CODE128:
                    this.barTypeComboBox.SelectedIndex = 5;
                    this.SetBarRatio(false);
                    break;
                case BarcodeType.CODE39:
                    this.barTypeComboBox.SelectedIndex = 4;
                    this.SetBarRatio(true);
                    break;
                case BarcodeType.CODEBAR:
                    this.barTypeComboBox.SelectedIndex = 3;
                    this.SetBarRatio(true);
                    break;
                case BarcodeType.EAN128:
                    this.barTypeComboBox.SelectedIndex = 8;
                    this.SetBarRatio(false);
                    break;
                case BarcodeType.ITF:
                    this.barTypeComboBox.SelectedIndex = 2;
                    this.SetBarRatio(true);
                    break;
                case BarcodeType.PDF417:
                    switch (this.item.item.pdf.type)
                    {
                        case Pdf417Type.MicroPdf147Standard:
                            this.barTypeComboBox.SelectedIndex = 13;
                            break;
                        case Pdf417Type.Standard:
                            this.barTypeComboBox.SelectedIndex = 11;
                            break;
                        case Pdf417Type.Truncated:
                            this.barTypeComboBox.SelectedIndex = 12;
                            break;
                    }
                    break;
                case BarcodeType.QR:
                // QR and GS1QR share indices 9 and 10; gs1qrcheckBox, set further below, tells
                // them apart.
                case BarcodeType.GS1QR:
                    switch (this.item.item.qr.type)
                    {
                        case QrType.Module2:
                            this.barTypeComboBox.SelectedIndex = 9;
                            break;
                        case QrType.ModuleMicro:
                            this.barTypeComboBox.SelectedIndex = 10;
                            break;
                    }
                    break;
                case BarcodeType.RSS:
                    switch (this.item.item.rss.type)
                    {
                        case RssType.Rss14Limited:
                            this.barTypeComboBox.SelectedIndex = 18;
                            this.itemNumberRing1.hasCD = true;
                            break;
                        case RssType.Rss14Stacked:
                            this.barTypeComboBox.SelectedIndex = 16;
                            this.itemNumberRing1.hasCD = true;
                            break;
                        case RssType.Rss14StackedOmni:
                            this.barTypeComboBox.SelectedIndex = 17;
                            this.itemNumberRing1.hasCD = true;
                            break;
                        case RssType.Rss14Standard:
                            this.barTypeComboBox.SelectedIndex = 14;
                            this.itemNumberRing1.hasCD = true;
                            break;
                        case RssType.Rss14Truncated:
                            this.barTypeComboBox.SelectedIndex = 15;
                            this.itemNumberRing1.hasCD = true;
                            break;
                        case RssType.RssExpandedStacked:
                            this.barTypeComboBox.SelectedIndex = 20;
                            break;
                        case RssType.RssExpandedStandard:
                            this.barTypeComboBox.SelectedIndex = 19;
                            break;
                    }
                    break;
                case BarcodeType.UPCA:
                    this.barTypeComboBox.SelectedIndex = 6;
                    this.itemNumberRing1.hasCD = true;
                    this.SetBarRatio(false);
                    break;
                case BarcodeType.UPCE:
                    this.barTypeComboBox.SelectedIndex = 7;
                    this.itemNumberRing1.hasCD = true;
                    this.SetBarRatio(false);
                    break;
            }
            this.initBarType = false;

            // Any data set other than All or Number loads as ASCII.
            if (this.item.item.dataSet == ItemDataSet.All)
            {
                kanjiRadioButton.Checked = true;
            }
            else if (this.item.item.dataSet == ItemDataSet.Number)
            {
                numberRadioButton.Checked = true;
            }
            else
            {
                asciiRadioButton.Checked = true;
            }
            // データItemの初期化
            this.InitInput();

            // The data input is disabled when non-PLU is on, because the non-PLU editor supplies
            // the data then.
            this.nonpluCheckBox.Checked = this.item.item.barcode.isNonplu;
            this.itemInput1.Enabled = true;
            if (this.nonpluCheckBox.Checked)
            {
                this.itemInput1.Enabled = false;
            }
            this.priceCheckCheckBox.Checked = this.item.item.barcode.isPriceCheck;

            // The stored width replaces the placeholder, and the ratio choice is reapplied for
            // CODE39, CODEBAR and ITF.
            this.barModuleWidthNumericUpDown.Value = this.item.item.barcode.moduleWidth;
            if (this.item.item.barType == BarcodeType.CODE39 || this.item.item.barType == BarcodeType.CODEBAR || this.item.item.barType == BarcodeType.ITF)
            {
                this.SetBarRatio(true);
            }
            // The range here is set after the value, unlike the PDF and RSS inputs, which are
            // widened first.
            this.barModuleWidthNumericUpDown.Minimum = 1;
            this.barModuleWidthNumericUpDown.Maximum = 30;

            this.barHeightNumericUpDown.Value = this.item.item.barcode.height;
            this.barHeightNumericUpDown.Minimum = 12;
            this.barHeightNumericUpDown.Maximum = 9440;

            // Only linear types (indices below 9) rebuild the check-digit list. The test reads (2
            // to 5) or 8, so ITF, CODEBAR, CODE39, CODE128 and EAN128 get add or not-add. EAN13,
            // EAN8, UPCA and UPCE get auto-add or check.
            if (this.barTypeComboBox.SelectedIndex < 9)
            {
                this.cdComboBox.Items.Clear();
                if (this.barTypeComboBox.SelectedIndex >= 2 && this.barTypeComboBox.SelectedIndex <= 5 || this.barTypeComboBox.SelectedIndex == 8)
                {
                    this.cdComboBox.Items.Add(PartnerRes.BarcodeCDAdd);
                    this.cdComboBox.Items.Add(PartnerRes.BarcodeCDNotAdd);
                }
                else
                {
                    this.cdComboBox.Items.Add(PartnerRes.BarcodeCDAutoAdd);
                    this.cdComboBox.Items.Add(PartnerRes.BarcodeCDCheck);
                }
            }
            // Add selects the first entry and Check the second. Add also flags a check digit for
            // numbering unless the item is QR, PDF417 or RSS.
            switch (this.item.item.barcode.cd)
            {
                case CDWay.Add:
                    this.cdComboBox.SelectedIndex = 0;
                    if (!this.item.IsQR() && this.item.item.barType != BarcodeType.PDF417 && this.item.item.barType != BarcodeType.RSS)
                    {
                        this.itemNumberRing1.hasCD = true;
                    }
                    break;
                case CDWay.Check:
                    this.cdComboBox.SelectedIndex = 1;
                    break;
            }

            // None disables alignment, split and font. Top and Bottom enable alignment, and the
            // font unless read-only. Attribute enables only the split text, which is filled in
            // just below.
            switch (this.item.item.barcode.hriLoc)
            {
                case HriLocation.None:
                    this.barHriLocComboBox.SelectedIndex = 0;
                    this.barHriAlignComboBox.Enabled = false;
                    this.barHirSplitTextBox.Enabled = false;
                    this.itemFont1.Enabled = false;
                    this.barHirSplitTextBox.Text = "";
                    break;
                case HriLocation.Top:
                    this.barHriLocComboBox.SelectedIndex = 1;
                    this.barHriAlignComboBox.Enabled = true;
                    this.barHirSplitTextBox.Enabled = false;
                    this.itemFont1.Enabled = !readOnly;
                    this.barHirSplitTextBox.Text = "";
                    break;
                case HriLocation.Bottom:
                    this.barHriLocComboBox.SelectedIndex = 2;
                    this.barHriAlignComboBox.Enabled = true;
                    this.barHirSplitTextBox.Enabled = false;
                    this.itemFont1.Enabled = !readOnly;
                    this.barHirSplitTextBox.Text = "";
                    break;
                case HriLocation.Attribute:
                    this.barHriLocComboBox.SelectedIndex = 3;
                    this.barHriAlignComboBox.Enabled = false;
                    this.barHirSplitTextBox.Enabled = true;
                    this.itemFont1.Enabled = false;
                    break;
            }

            switch (this.item.item.barcode.hriAlign)
            {
                case HorAlign.Left:
                    this.barHriAlignComboBox.SelectedIndex = 0;
                    break;
                case HorAlign.Center:
                    this.barHriAlignComboBox.SelectedIndex = 1;
                    break;
                case HorAlign.Right:
                    this.barHriAlignComboBox.SelectedIndex = 2;
                    break;
                case HorAlign.Equal:
                    this.barHriAlignComboBox.SelectedIndex = 3;
                    break;
            } // switch this.item.item.barcode.hriAlign

            // Overwrites any split text set in the switch above with the lengths of the linked HRI
            // items.
            this.barHirSplitTextBox.Text = this.GetBarHirSplit();
            this.GetNonplu();

            this.qrCellSizeNumericUpDown.Value = this.item.item.qr.cellSize;
            this.qrCellSizeNumericUpDown.Minimum = 3;
            this.qrCellSizeNumericUpDown.Maximum = 64;
            // Mask number 9 is shown as the first entry; the others shift up by one, so mask 0 is
            // at index 1.
            if (this.item.item.qr.maskNo == 9)
            {
                this.qrMaskNoComboBox.SelectedIndex = 0;
            }
            else
            {
                this.qrMaskNoComboBox.SelectedIndex = this.item.item.qr.maskNo + 1;
            }
            // The error-correction enum value is used directly as the list index.
            this.qrErrLvlComboBox.SelectedIndex = (int)this.item.item.qr.ecLevel;
            this.qrVersionPartnerNumericUpDown.Value = this.item.item.qr.version;
            this.gs1qrcheckBox.Checked = this.item.item.qr.isUseGS1;

            // Each PDF input is widened to 0 to 10000 before its value is assigned, so a stored
            // value outside the final range does not throw. Narrowing afterwards clamps it; a
            // stored width of 40 ends as 30.
            this.pdfModuleWidthNumericUpDown.Minimum = decimal.Zero;
            this.pdfModuleWidthNumericUpDown.Maximum = 10000;
            this.pdfModuleWidthNumericUpDown.Value = this.item.item.pdf.moduleWidthX;
            this.pdfModuleWidthNumericUpDown.Minimum = 2;
            this.pdfModuleWidthNumericUpDown.Maximum = 30;
            this.pdfModuleHeightNumericUpDown.Minimum = decimal.Zero;
            this.pdfModuleHeightNumericUpDown.Maximum = 10000;
            this.pdfModuleHeightNumericUpDown.Value = this.item.item.pdf.moduleWidthY;
            this.pdfModuleHeightNumericUpDown.Minimum = 1;
            this.pdfModuleHeightNumericUpDown.Maximum = 255;
            this.pdfColumnCountNumericUpDown.Minimum = decimal.Zero;
            this.pdfColumnCountNumericUpDown.Maximum = 10000;
            this.pdfColumnCountNumericUpDown.Value = this.item.item.pdf.column;
            this.pdfColumnCountNumericUpDown.Minimum = decimal.Zero;
            this.pdfColumnCountNumericUpDown.Maximum = 90;
            this.pdfRowCountNumericUpDown.Minimum = decimal.Zero;
            this.pdfRowCountNumericUpDown.Maximum = 10000;
            this.pdfRowCountNumericUpDown.Value = this.item.item.pdf.row;
            // Micro PDF allows at most 4 rows, the other PDF417 types 30.
            if (this.item.item.pdf.type == Pdf417Type.MicroPdf147Standard)
            {
                this.pdfRowCountNumericUpDown.Minimum = decimal.Zero;
                this.pdfRowCountNumericUpDown.Maximum = 4;
            }
            else
            {
                this.pdfRowCountNumericUpDown.Minimum = decimal.Zero;
                this.pdfRowCountNumericUpDown.Maximum = 30;
            }
            // A non-negative level selects that entry and locks the percentage input. A negative
            // level selects the last entry and unlocks the percentage input.
            if (this.item.item.pdf.ecLevel >= 0)
            {
                this.pdfErrorLvlComboBox.SelectedIndex = (int)this.item.item.pdf.ecLevel;
                this.pdfErrorLvaNumericUpDown.Enabled = false;
            }
            else
            {
                this.pdfErrorLvlComboBox.SelectedIndex = this.pdfErrorLvlComboBox.Items.Count - 1;
                this.pdfErrorLvaNumericUpDown.Enabled = true;
            }
            this.pdfErrorLvaNumericUpDown.Minimum = decimal.Zero;
            this.pdfErrorLvaNumericUpDown.Maximum = 10000;
            this.pdfErrorLvaNumericUpDown.Value = this.item.item.pdf.ecPersentage;
            this.pdfErrorLvaNumericUpDown.Minimum = decimal.Zero;
            this.pdfErrorLvaNumericUpDown.Maximum = 400;
            this.pdfRatioPartnerNumericUpDown.Value = (decimal)this.item.item.pdf.ratio;

            // Same widen, assign, narrow sequence as the PDF inputs; a stored RSS module width of
            // 1 ends as 2.
            this.rssModuleWidthNumericUpDown.Minimum = decimal.Zero;
            this.rssModuleWidthNumericUpDown.Maximum = 10000;
            this.rssModuleWidthNumericUpDown.Value = this.item.item.rss.moduleWidth;
            this.rssModuleWidthNumericUpDown.Minimum = 2;
            this.rssModuleWidthNumericUpDown.Maximum = 30;

            this.rssBarHeightNumericUpDown.Minimum = decimal.Zero;
            this.rssBarHeightNumericUpDown.Maximum = 10000;
            this.rssBarHeightNumericUpDown.Value = this.item.item.rss.height;
            this.rssBarHeightNumericUpDown.Minimum = 12;
            this.rssBarHeightNumericUpDown.Maximum = 9440;

            this.rssCharsInLineNumericUpDown.Minimum = decimal.Zero;
            this.rssCharsInLineNumericUpDown.Maximum = 10000;
            this.rssCharsInLineNumericUpDown.Value = this.item.item.rss.symbolsX;
            this.rssCharsInLineNumericUpDown.Minimum = 2;
            this.rssCharsInLineNumericUpDown.Maximum = 20;

            // Add maps to index 0; every other check-digit way maps to index 1.
            if (this.item.item.rss.cd == CDWay.Add)
            {
                this.cdMethodComboBox.SelectedIndex = 0;
            }
            else
            {
                this.cdMethodComboBox.SelectedIndex = 1;
            }

            // Same rules as the barcode HRI switch. Because this runs later, the font editor's
            // enabled state ends up decided by the RSS HRI position for any of the four values.
            switch (this.item.item.rss.hriLoc)
            {
                case HriLocation.None:
                    this.rssHriLocComboBox.SelectedIndex = 0;
                    this.rssHriAlignComboBox.Enabled = false;
                    this.rssHriSplitTextBox.Enabled = false;
                    this.rssHriSplitTextBox.Text = "";
                    this.itemFont1.Enabled = false;
                    break;
                case HriLocation.Top:
                    this.rssHriLocComboBox.SelectedIndex = 1;
                    this.rssHriAlignComboBox.Enabled = true;
                    this.rssHriSplitTextBox.Enabled = false;
                    this.rssHriSplitTextBox.Text = "";
                    this.itemFont1.Enabled = !readOnly;
                    break;
                case HriLocation.Bottom:
                    this.rssHriLocComboBox.SelectedIndex = 2;
                    this.rssHriAlignComboBox.Enabled = true;
                    this.rssHriSplitTextBox.Enabled = false;
                    this.rssHriSplitTextBox.Text = "";
                    this.itemFont1.Enabled = !readOnly;
                    break;
                case HriLocation.Attribute:
                    this.rssHriLocComboBox.SelectedIndex = 3;
                    this.rssHriAlignComboBox.Enabled = false;
                    this.rssHriSplitTextBox.Enabled = true;
                    this.itemFont1.Enabled = false;
                    break;
            } // switch this.item.item.rss.hriLoc

            switch (this.item.item.rss.hriAlign)
            {
                case HorAlign.Left:
                    this.rssHriAlignComboBox.SelectedIndex = 0;
                    break;
                case HorAlign.Center:
                    this.rssHriAlignComboBox.SelectedIndex = 1;
                    break;
                case HorAlign.Right:
                    this.rssHriAlignComboBox.SelectedIndex = 2;
                    break;
                case HorAlign.Equal:
                    this.rssHriAlignComboBox.SelectedIndex = 3;
                    break;
            } // switch this.item.item.rss.hriAlign

            this.rssHriSplitTextBox.Text = this.GetBarHirSplit();

            // バーコードタイプを再設定する
            var tempBarType = this.barTypeComboBox.SelectedIndex;
            // Clearing the index and restoring it raises the selection change even when the index
            // stays the same, so dependent controls refresh while isAutoSet is still true.
            this.barTypeComboBox.SelectedIndex = -1;
            this.barTypeComboBox.SelectedIndex = tempBarType;

            // EAN8 items cannot use the price check.
            if (this.item.item.barType == BarcodeType.EAN8)
            {
                this.priceCheckCheckBox.Enabled = false;
            }

            // The range is set to 0 to uint.MaxValue before the value so that any stored
            // user-define value fits.
            this.userDefineNumericUpDown.Minimum = 0;
            this.userDefineNumericUpDown.Maximum = uint.MaxValue;
            this.userDefineNumericUpDown.Value = this.item.item.userDefineValue;
            // Detaching first keeps exactly one registration across repeated Init calls; removing
            // a handler that was never added does nothing.
            this.userDefineNumericUpDown.TextChanged -= new EventHandler(this.UserDefineNumericUpDown_TextChanged);
            this.userDefineNumericUpDown.TextChanged += new EventHandler(this.UserDefineNumericUpDown_TextChanged);

            // Records the loaded bar-type index and both split texts after all adjustments above.
            this.oldBarTypeSelectedIndex = this.barTypeComboBox.SelectedIndex;
            this.oldbarHir = this.barHirSplitTextBox.Text;
            this.oldrssHir = this.rssHriSplitTextBox.Text;

            // When a formula controls printing (formulaPrintOut above 0), the print check box is
            // locked.
            this.isPrintCheckBox.Enabled = this.item.item.formulaPrintOut <= 0;

            // For layouts of that kind, the user-define label reads データ順番 instead.
            if (item.owner.owner.IsPOPingNetzXLayout())
            {
                this.label27.Text = "データ順番";
            }

            // The value is loaded first; the handler is then registered once with the same
            // detach-then-attach pattern.
            checkBeforePrintCheckBox.Checked = this.item.item.isCheckBeforePrint;
            this.checkBeforePrintCheckBox.CheckedChanged -= new EventHandler(this.checkBeforePrintCheckBox_CheckedChanged);
            this.checkBeforePrintCheckBox.CheckedChanged += new EventHandler(this.checkBeforePrintCheckBox_CheckedChanged);

            // Re-enables these three controls before the copy-layout rules below may lock them
            // again.
            this.barTypeComboBox.Enabled = true;
            this.cdComboBox.Enabled = true;
            this.barRatioComboBox.Enabled = true;

            // In a copy layout, user-define values 1 to 3 lock the data input, the check digit and
            // the ratio. Value 1 with CODE128 also locks the bar type.
            if (this.item.owner.owner.IsCopyLayout())
            {
                if (this.item.item.userDefineValue == 1 || this.item.item.userDefineValue == 2 || this.item.item.userDefineValue == 3)
                {
                    if (item.item.userDefineValue == 1 && this.item.item.barType == BarcodeType.CODE128)
                    {
                        this.barTypeComboBox.Enabled = false;
                    }
                    this.itemInput1.Enabled = false;
                    this.cdComboBox.Enabled = false;
                    this.barRatioComboBox.Enabled = false;
                }
            }
            // Passes the voice settings and the item to the voice editor before its Init.
            this.itemVoice1.voiceInId = this.item.item.voiceInId;
            this.itemVoice1.voiceOutId = this.item.item.voiceOutId;
            this.itemVoice1.voiceInput = this.item.item.voiceInput;
            this.itemVoice1.item = this.item;
            this.itemVoice1.Init();

            this.ResetFixCD(); // 固定チェックデジット呼び出し

            // A fixed check digit selects the last entry that ResetFixCD left in the check-digit
            // list.
            if (this.item.item.barcode.isFixCD)
            {
                this.cdComboBox.SelectedIndex = this.cdComboBox.Items.Count - 1;
            }

            // Layouts with more than one child layout do not allow changing the bar type.
            if (this.item.owner.owner.HasMultiChildLayout())
            {
                this.barTypeComboBox.Enabled = false;
            }

            // The formula button's colour shows whether a print-out formula is set.
            this.formulaButton.ResetFormulaColor(item.item.formulaPrintOut > 0);

            this.InitNonpluChildIds();

            this.RefreshBarType(true, false);

            // Loading is finished; from here on, control changes reach SetProperty.
            this.isAutoSet = false;

            // Outside Pro or AddVerDev editions, the formula button shows only when the item
            // already has a print-out formula.
            if (!ProgramSetting.IsVerProOrAddVerDev())
            {
                this.formulaButton.Visible = this.item.itemBase.formulaPrintOut > 0;
            }

        }

        /// <summary>
        /// Writes the user-define value only for edits made after loading.
        /// </summary>
        private void UserDefineNumericUpDown_TextChanged(object sender, EventArgs e)
        {
            if (this.isAutoSet)
            {
                return;
            }

            this.SetProperty();
        }

        /// <summary>
        /// Collects the HRI text items linked to this barcode and insertion-sorts them by link
        /// offset. Equal offsets keep their order of appearance. Returns their print lengths joined
        /// by commas. For offsets 5, 0, 10 with lengths 3, 4, 6, the result is "4,3,6". With no
        /// linked items the result is "".
        /// </summary>
        private string GetBarHirSplit()
        {
            LayoutItemBaseCollection it = this.item.owner.items;
            List<LayoutItemBase> texts = new List<LayoutItemBase>();

            foreach (LayoutItemBase itb in it)
            {
                if (itb is TextItem)
                {
                    TextItem ttitem = (TextItem)itb;
                    if (ttitem.item.isHri && ttitem.item.link.parentItemKey == this.item.item.id)
                    {
                        int newIndex = -1;
                        for (int i = 0; i < texts.Count; i++)
                        {
                            if (ttitem.item.link.offset < texts[i].itemBase.link.offset)
                            {
                                newIndex = i;
                                break;
                            }
                        }
                        if (newIndex < 0)
                        {
                            texts.Add(ttitem);
                        }
                        else
                        {
                            texts.Insert(newIndex, ttitem);
                        }
                    }
                }
            }

            string ret = "";
            foreach (LayoutItemBase itb in texts)
            {
                ret += itb.itemBase.printLen.ToString() + ",";
            }

            // Removes the comma left after the last length.
            ret = ret.Trim(',');

            return ret;
        }

        /// <summary>
        /// Returns a copy of the font of the first HRI text item linked to this barcode, in
        /// collection order, or null if there is none.
        /// </summary>
        private neoXItemFont GetHriFont()
        {
            LayoutItemBaseCollection it = this.item.owner.items;

            neoXItemFont ret = null;

            foreach (LayoutItemBase itb in it)
            {
                if (itb is TextItem)
                {
                    TextItem ttitem = (TextItem)itb;
                    if (ttitem.item.isHri && ttitem.item.link.parentItemKey == this.item.item.id)
                    {
                        ret = ttitem.myFont.Copy();
                        break;
                    }
                }
            }

            return ret;
        }
    }
}

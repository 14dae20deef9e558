/*
 * Defines the property panel for one layout input item as a WinForms user control, with one tab
 * page per data-source kind (input, table, fix, composite, link, math, formula and an extended
 * table). The constructor builds the designer controls and then wires per-keystroke text handlers
 * onto seven numeric up-down boxes. Callers read the edited item and the fixed date and time
 * entries through read-only properties that query the controls on every access. Events let a
 * hosting form react when the data length, its lock, the data source or fixed, table or composite
 * data change.
 */
using neoXPartner;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 入力項目のプロパティを表示するコントロール
    /// </summary>
    public partial class ItemInput : UserControl, ICheckPropertyData, IUIAppColorSet
    {
        /// <summary>
        /// Primary data-source setting for the item; kept apart from itemDsEx below.
        /// </summary>
        private DataSource itemDs;

        /// <summary>
        /// Second data-source setting, alongside the extendFlag value and the table_extend and
        /// input_default radio groups.
        /// </summary>
        private DataSource itemDsEx;

        private int extendFlag;

        /// <summary>
        /// Display text meaning "fixed digit count", first of three mode strings under the
        /// comDateTimeMode prefix.
        /// </summary>
        private const string comDateTimeModeString1 = "桁数固定";

        /// <summary>
        /// Display text meaning "print data", second of the three mode strings.
        /// </summary>
        private const string comDateTimeModeString2 = "印字データ";

        /// <summary>
        /// Display text meaning "input data", third of the three mode strings.
        /// </summary>
        private const string comDateTimeModeString3 = "入力データ";

        private CheckBox fixDataLenCheckBox;
        private GroupBox inputTempGroupBox;
        private PartnerFormulaButton formulaCheckInputButton;
        private PartnerComboBox keepInputComboBox;
        private CheckBox keepInputCheckBox;
        private PartnerFormulaButton changeSaveFormulaButton;
        private PartnerFormulaButton changeFormulaButton;
        private CheckBox autoChangeCheckBox;
        private CheckBox keyChangeCheckBox;
        private CheckBox changeSavedCheckBox;
        private CheckBox changeAfterClearCheckBox;
        private Label dataLenlabel;
        private GroupBox inputPropertyGroupBox;
        private CheckBox scanOnlyCheckBox;
        private CheckBox linkTableReadTableOnlyCheckBox;
        private CheckBox allowScannerCheckBox;
        private CheckBox fullAutoEndCheckBox;
        private CheckBox notZeroCheckBox;
        private CheckBox mustFullCheckBox;
        private CheckBox mustInputCheckBox;
        private GroupBox datasourceGroupBox;
        private RadioButton fromPrinterRadioButton;
        private RadioButton formulaRadioButton;
        private RadioButton mathRadioButton;
        private RadioButton linkRadioButton;
        private RadioButton compositeRadioButton;
        private RadioButton fixRadioButton;
        private RadioButton tableRadioButton;
        private RadioButton inputRadioButton;
        private PartnerNumericUpDown dataLengthNumericUpDown;
        private TabControl inputModeTabControl;
        private TabPage tableTabPage;
        private GroupBox table_extendGroupBox;
        private RadioButton table_extendFormulaRadioButton;
        private RadioButton table_extendMathRadioButton;
        private RadioButton table_extendLinkRadioButton;
        private RadioButton table_extendComRadioButton;
        private RadioButton table_extendFixRadioButton;
        private RadioButton table_extendTableRadioButton;
        private CheckBox usePrinterStoreCheckBox;
        private PartnerComboBox keyItemComboBox;
        private Label label21;
        private PartnerComboBox tableFieldComboBox;
        private PartnerComboBox tableComboBox;
        private Label label2;
        private Label label1;
        private Panel table_extendPanel;
        private CheckBox tableExtendCheckBox;
        private CheckBox tableDefaultCheckBox;
        private TabPage fixTabPage;
        private Label label3;
        private Panel normalPanel;
        private TextBox fixTextBox;
        private Panel datePanel;
        private Label label19;
        private RadioButton fixDayRadioButton;
        private RadioButton fixDateRadioButton;
        private MaskedTextBox fixDateMaskedTextBox;
        private PartnerNumericUpDown fixDayNumericUpDown;
        private Panel timePanel;
        private Label label20;
        private RadioButton fixHourRadioButton;
        private RadioButton fixTimeRadioButton;
        private MaskedTextBox fixTimeMaskedTextBox;
        private PartnerNumericUpDown fixHourNumericUpDown;
        private TabPage compositeTabPage;
        private TextBox comIntervalTextBox;
        private Label label31;
        private Button autoLenButton;
        private DataGridView toDataGridView;
        private DataGridViewTextBoxColumn itemColumn;
        private DataGridViewTextBoxColumn lenColumn;
        private PartnerComboBox fullCharComboBox;
        private PartnerComboBox timeCompositeComboBox;
        private Label label16;
        private PartnerComboBox fullComboBox;
        private Label label14;
        private Label label13;
        private PartnerToolsButton upButton;
        private PartnerToolsButton toButton;
        private PartnerToolsButton backButton;
        private PartnerToolsButton downButton;
        private ListBox fromListBox;
        private Label label12;
        private Label label11;
        private TabPage linkTabPage;
        private PartnerNumericUpDown aiNumericUpDown;
        private Label label28;
        private PartnerComboBox linkExtComboBox;
        private Label label27;
        private Label parentLenLabel;
        private PartnerNumericUpDown linkDataLenNumericUpDown;
        private Label label17;
        private PartnerComboBox linkParentComboBox;
        private PartnerNumericUpDown linkStartNumericUpDown;
        private Label label10;
        private Label label9;
        private Label linkStartRangeLabel;
        private TabPage mathTabPage;
        private Label modlabel2;
        private Label modlabel;
        private Label label8;
        private Label label7;
        private PartnerNumericUpDown digitCountNumericUpDown;
        private PartnerComboBox opItem1ComboBox;
        private PartnerComboBox decimalTreamentComboBox;
        private PartnerComboBox opItem2ComboBox;
        private PartnerComboBox opMethodComboBox;
        private Label label5;
        private Label label4;
        private Label label6;
        private TabPage normalInputTabPage;
        private CheckBox inputDefaultCheckBox;
        private GroupBox input_DefaultGroupBox;
        private RadioButton input_defaultFormulaRadioButton;
        private RadioButton input_defaultMathRadioButton;
        private RadioButton input_defaultLinkRadioButton;
        private RadioButton input_defaultComRadioButton;
        private RadioButton input_defaultFixRadioButton;
        private RadioButton input_defaultTableRadioButton;
        private TabPage extendTableTabPage;
        private CheckBox extendUsePrinterStoreCheckBox;
        private PartnerComboBox extendKeyComboBox;
        private Label label22;
        private PartnerComboBox extendTableFieldComboBox;
        private PartnerComboBox extendTableComboBox;
        private Label label23;
        private Label label24;
        private TabPage formulaTabPage;
        private Panel panelSP1;
        private Panel panelSP2;
        private Panel panelSP3;
        private Panel panelSP4;
        private Panel panelSP5;
        private Panel panelSP6;
        private Panel panelSP7;
        private Panel panelSP8;
        private Panel mathDigitPanel;
        private Panel panelSP1ex;
        private Panel panelSP2ex;

        /// <summary>
        /// Returns the same object held in the public item field, not a copy, and is null until
        /// item is assigned.
        /// </summary>
        public LayoutItemBase itemChange
        {
            get { return item; }
        }

        /// <summary>
        /// Reads fixTimeMaskedTextBox.Text live on each call, so the result includes unsaved edits
        /// and follows whatever mask the box uses.
        /// </summary>
        public string TimeFixData
        {
            get { return fixTimeMaskedTextBox.Text; }
        }

        /// <summary>
        /// True when the hour-offset radio button is selected rather than the fixed-time one; the
        /// offset itself lives in fixHourNumericUpDown.
        /// </summary>
        public bool AdjustHour
        {
            get { return fixHourRadioButton.Checked; }
        }

        /// <summary>
        /// Reads fixDateMaskedTextBox.Text live, like TimeFixData, with no caching or validation
        /// here.
        /// </summary>
        public string DateFixData
        {
            get { return fixDateMaskedTextBox.Text; }
        }

        /// <summary>
        /// True when the day-offset radio button is selected rather than the fixed-date one; the
        /// offset itself lives in fixDayNumericUpDown.
        /// </summary>
        public bool AdjustDate
        {
            get { return fixDayRadioButton.Checked; }
        }

        /// <summary>
        /// Each event stays null until a subscriber attaches, so code that raises one must check
        /// for null or use the null-conditional invoke.
        /// </summary>
        public event EventHandler DataLengthChanged;

        /// <summary>
        /// Carries its payload in SetComDataLenEventArgs, unlike the other events, which use plain
        /// EventArgs.
        /// </summary>
        public event EventHandler<SetComDataLenEventArgs> ComDataLenSet;

        public event EventHandler LockDataLengthChanged;

        public event EventHandler DataSourceChanged;

        public event EventHandler FixORTableORComDataChanged;

        /// <summary>
        /// Private auto-property that starts false.
        /// </summary>
        private bool isAutoSet { get; set; } = false;

        /// <summary>
        /// The three manager references start null and are not created in the constructor, so they
        /// must be assigned before any code uses them.
        /// </summary>
        private TableManager tmgMng = null;
        private ImageManager imgMng = null;
        private KeepInputManager keepInputMng = null;
        public ICheckPropertyData ownerCheck = null;
        public EncodeTransfer et = null;
        public bool isBeefItem = false;
        public bool isFixDataLength = false;
        public bool isEnableInputTable = true;
        public bool isDateTimeFixAdjust = true;
        /// <summary>
        /// Default ceiling of 2000 for the data length; public, so the host may change it.
        /// </summary>
        public int datalengthMax = 2000;
        public bool isChangedIm = false;
        public bool isEnableDatalength = true;
        public FixType fixType = FixType.Normal;
        public bool isNonplu = false;
        private bool isInitedInput = false;
        private bool isInitedTable = false;
        private bool isInitedMath = false;
        private bool isInitedLink = false;
        private bool isInitedComposite = false;
        private bool isInitedFormula = false;
        private bool isInitedFix = false;
        private bool dateTimeLinkLenEnable = false;
        private int dateTimeLinkLen = 0;
        private bool isAutoSetLock = false;
        private bool isAutoExtend = false;
        private bool isAutoDefault = false;
        /// <summary>
        /// Public and null until the host assigns an item; itemChange exposes the same reference.
        /// </summary>
        public LayoutItemBase item = null;
        public LayoutItemBase oldItem = null;
        private Panel pc = null;
        private bool readOnly = false;
        private List<ItemKeyProperty> toList = new List<ItemKeyProperty>();
        /// <summary>
        /// Each entry is a two-character string, a backslash followed by r, n, t or b, not the
        /// control character itself.
        /// </summary>
        private string[] cc = new string[] { "\\r", "\\n", "\\t", "\\b" };
        private bool oldFormulaInput = false;
        private int fixDataLen = 0;
        /// <summary>
        /// Starts true, unlike the other flags here, which start false.
        /// </summary>
        private bool resetTabPage = true;
        private int oldprintlen = 0;
        private FormulaInput forMula = null;
        private string prevText = "";
        private int selIndex = 0;
        private int selLength = 0;
        private bool bmt = false;
        private int dataMin = 0;
        private int dataMax = 0;
        public bool enableChangeFixData = false;
        /// <summary>
        /// Designer component container; it stays null unless designer code creates it.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Builds the control: paint styles first, then the designer controls, then the handlers,
        /// which need those controls to exist.
        /// </summary>
        public ItemInput()
        {
            // AllPaintingInWmPaint with OptimizedDoubleBuffer paints off-screen in one pass to cut
            // flicker, and ResizeRedraw repaints the whole control on every resize.
            SetStyle(ControlStyles.ResizeRedraw
                | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer, true);

            // Must run before the handler wiring below, because it creates the numeric controls;
            // subscribing earlier would throw a NullReferenceException.
            this.InitializeComponent();

            // TextChanged is used rather than ValueChanged: NumericUpDown raises ValueChanged only
            // once a typed value is committed, but TextChanged fires on every keystroke.
            this.linkStartNumericUpDown.TextChanged += new EventHandler(this.LinkStartNumericUpDown_TextChanged);
            this.linkDataLenNumericUpDown.TextChanged += new EventHandler(this.LinkDataLenNumericUpDown_TextChanged);
            this.aiNumericUpDown.TextChanged += new EventHandler(this.AiNumericUpDown_TextChanged);
            this.digitCountNumericUpDown.TextChanged += new EventHandler(this.DigitCountNumericUpDown_TextChanged);
            this.fixDayNumericUpDown.TextChanged += new EventHandler(this.FixDayNumericUpDown_TextChanged);
            this.fixHourNumericUpDown.TextChanged += new EventHandler(this.FixHourNumericUpDown_TextChanged);
            this.dataLengthNumericUpDown.TextChanged += new EventHandler(this.DataLengthNumericUpDown_TextChanged);
            // Runs last, after the designer has created and sized dataLengthNumericUpDown.
            this.SetDataLenNumericWidth();
        }

        /// <summary>
        /// Handler with an empty body; all setup for the control happens in the constructor.
        /// </summary>
        private void ItemInput_Load(object sender, EventArgs e)
        {

        }
    }
}

/*
 * Edits one printer log's settings in a dialog: where logs are saved, the file name format,
 * directory, extension, field and row separators, rows per file and two flags. On Load the
 * controls are filled from log.log, and DoOk checks the input and writes it back into the same
 * object. DoOk also compares the result against every entry in logs. The caller must assign log
 * before the form loads, because Load reads it straight away.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using neoXPartner;

namespace neoXPartner
{
	public class PrinterLogOptionForm : CommonDialog, IUIAppColorSet
	{
		/// <summary>
		/// Edited in place: DoOk assigns log.log fields as it goes, so fields set before a failing
		/// check keep their new values even though the dialog stays open.
		/// </summary>
		public PrinterLog log;
		/// <summary>
		/// Checked by DoOk for another log with the same save place, directory, extension and name
		/// format. A new form starts with an empty manager, so the caller must replace it for that
		/// check to find anything.
		/// </summary>
		public PrinterLogManager logs=new PrinterLogManager();
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox ftpUpWhenDownCheckBox;
		private System.Windows.Forms.RadioButton ftpRadioButton;
		private System.Windows.Forms.RadioButton cfCardRadioButton;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.CheckBox printFieldHeaderCheckBox;
		private PartnerNumericUpDown 	maxRowCountNumericUpDown;
		private PartnerComboBox fieldIntervalComboBox;
		private PartnerComboBox logTypeComboBox;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button okButton;
		private PartnerComboBox rowReturnComboBox2;
		private PartnerComboBox rowReturnComboBox1;
		private System.Windows.Forms.TextBox logFilePathTextBox;
		private PartnerComboBox logFileExtComboBox;
		private PartnerComboBox logFileNameFormatComboBox;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.CheckBox pageZeroCheckBox;
		private System.ComponentModel.IContainer components = null;


		/// <summary>
		/// Shown in the name format combo; format2 holds the stored, escaped form at the same
		/// index. Both arrays must keep the same length and order, since Load and DoOk map between
		/// them by index.
		/// </summary>
		private string[] format1=
		{
			"YYYY-MM","YYYY-MM-DD",
			"YYYYMM","YYYYMMDD","YYYYMMDDhhmm","YYYYMMDDhhmmss",
		};
		private string[] format2=
		{
			"\\DYYYY\\C-\\DMM","\\DYYYY\\C-\\DMM\\C-\\DDD",
			"\\DYYYYMM","\\DYYYYMMDD","\\DYYYYMMDD\\Thhmm","\\DYYYYMMDD\\Thhmmss",
		};

		public PrinterLogOptionForm()
		{
			InitializeComponent();
			// Runs after InitializeComponent because ResetUI styles controls that it creates.
			ResetUI(UIAPPSettingManager.Setting);
		}

		#region Windows 窗体设计器生成的代码

		/// <summary>
		///设计器支持所需的方法 - 不要使用代码编辑器修改
		///此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrinterLogOptionForm));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.ftpUpWhenDownCheckBox = new System.Windows.Forms.CheckBox();
			this.ftpRadioButton = new System.Windows.Forms.RadioButton();
			this.cfCardRadioButton = new System.Windows.Forms.RadioButton();
			this.logFilePathTextBox = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.logFileNameFormatComboBox = new neoXPartner.PartnerComboBox();
			this.logFileExtComboBox = new neoXPartner.PartnerComboBox();
			this.rowReturnComboBox2 = new neoXPartner.PartnerComboBox();
			this.rowReturnComboBox1 = new neoXPartner.PartnerComboBox();
			this.fieldIntervalComboBox = new neoXPartner.PartnerComboBox();
			this.printFieldHeaderCheckBox = new System.Windows.Forms.CheckBox();
			this.maxRowCountNumericUpDown = new neoXPartner.PartnerNumericUpDown();
			this.label8 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.logTypeComboBox = new neoXPartner.PartnerComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.cancelButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.pageZeroCheckBox = new System.Windows.Forms.CheckBox();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.maxRowCountNumericUpDown)).BeginInit();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.ftpUpWhenDownCheckBox);
			this.groupBox1.Controls.Add(this.ftpRadioButton);
			this.groupBox1.Controls.Add(this.cfCardRadioButton);
			this.groupBox1.Controls.Add(this.logFilePathTextBox);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// ftpUpWhenDownCheckBox
			// 
			resources.ApplyResources(this.ftpUpWhenDownCheckBox, "ftpUpWhenDownCheckBox");
			this.ftpUpWhenDownCheckBox.Name = "ftpUpWhenDownCheckBox";
			this.ftpUpWhenDownCheckBox.UseVisualStyleBackColor = true;
			// 
			// ftpRadioButton
			// 
			resources.ApplyResources(this.ftpRadioButton, "ftpRadioButton");
			this.ftpRadioButton.Name = "ftpRadioButton";
			this.ftpRadioButton.TabStop = true;
			this.ftpRadioButton.UseVisualStyleBackColor = true;
			this.ftpRadioButton.CheckedChanged += new System.EventHandler(this.ftpRadioButton_CheckedChanged);
			// 
			// cfCardRadioButton
			// 
			resources.ApplyResources(this.cfCardRadioButton, "cfCardRadioButton");
			this.cfCardRadioButton.Name = "cfCardRadioButton";
			this.cfCardRadioButton.TabStop = true;
			this.cfCardRadioButton.UseVisualStyleBackColor = true;
			// 
			// logFilePathTextBox
			// 
			resources.ApplyResources(this.logFilePathTextBox, "logFilePathTextBox");
			this.logFilePathTextBox.Name = "logFilePathTextBox";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// logFileNameFormatComboBox
			// 
			resources.ApplyResources(this.logFileNameFormatComboBox, "logFileNameFormatComboBox");
			this.logFileNameFormatComboBox.FormattingEnabled = true;
			this.logFileNameFormatComboBox.Items.AddRange(new object[] {
            resources.GetString("logFileNameFormatComboBox.Items"),
            resources.GetString("logFileNameFormatComboBox.Items1"),
            resources.GetString("logFileNameFormatComboBox.Items2"),
            resources.GetString("logFileNameFormatComboBox.Items3"),
            resources.GetString("logFileNameFormatComboBox.Items4"),
            resources.GetString("logFileNameFormatComboBox.Items5")});
			this.logFileNameFormatComboBox.Name = "logFileNameFormatComboBox";
			this.logFileNameFormatComboBox.SelectedIndexChanged += new System.EventHandler(this.logFileNameFormatComboBox_SelectedIndexChanged);
			this.logFileNameFormatComboBox.TextChanged += new System.EventHandler(this.logFileNameFormatTextBox_TextChanged);
			// 
			// logFileExtComboBox
			// 
			resources.ApplyResources(this.logFileExtComboBox, "logFileExtComboBox");
			this.logFileExtComboBox.FormattingEnabled = true;
			this.logFileExtComboBox.Items.AddRange(new object[] {
            resources.GetString("logFileExtComboBox.Items"),
            resources.GetString("logFileExtComboBox.Items1")});
			this.logFileExtComboBox.Name = "logFileExtComboBox";
			// 
			// rowReturnComboBox2
			// 
			resources.ApplyResources(this.rowReturnComboBox2, "rowReturnComboBox2");
			this.rowReturnComboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.rowReturnComboBox2.DropDownWidth = 80;
			this.rowReturnComboBox2.FormattingEnabled = true;
			this.rowReturnComboBox2.Items.AddRange(new object[] {
            resources.GetString("rowReturnComboBox2.Items"),
            resources.GetString("rowReturnComboBox2.Items1"),
            resources.GetString("rowReturnComboBox2.Items2"),
            resources.GetString("rowReturnComboBox2.Items3"),
            resources.GetString("rowReturnComboBox2.Items4"),
            resources.GetString("rowReturnComboBox2.Items5"),
            resources.GetString("rowReturnComboBox2.Items6"),
            resources.GetString("rowReturnComboBox2.Items7"),
            resources.GetString("rowReturnComboBox2.Items8"),
            resources.GetString("rowReturnComboBox2.Items9"),
            resources.GetString("rowReturnComboBox2.Items10"),
            resources.GetString("rowReturnComboBox2.Items11"),
            resources.GetString("rowReturnComboBox2.Items12"),
            resources.GetString("rowReturnComboBox2.Items13"),
            resources.GetString("rowReturnComboBox2.Items14"),
            resources.GetString("rowReturnComboBox2.Items15"),
            resources.GetString("rowReturnComboBox2.Items16"),
            resources.GetString("rowReturnComboBox2.Items17"),
            resources.GetString("rowReturnComboBox2.Items18"),
            resources.GetString("rowReturnComboBox2.Items19"),
            resources.GetString("rowReturnComboBox2.Items20"),
            resources.GetString("rowReturnComboBox2.Items21"),
            resources.GetString("rowReturnComboBox2.Items22"),
            resources.GetString("rowReturnComboBox2.Items23"),
            resources.GetString("rowReturnComboBox2.Items24"),
            resources.GetString("rowReturnComboBox2.Items25"),
            resources.GetString("rowReturnComboBox2.Items26"),
            resources.GetString("rowReturnComboBox2.Items27"),
            resources.GetString("rowReturnComboBox2.Items28"),
            resources.GetString("rowReturnComboBox2.Items29"),
            resources.GetString("rowReturnComboBox2.Items30"),
            resources.GetString("rowReturnComboBox2.Items31"),
            resources.GetString("rowReturnComboBox2.Items32"),
            resources.GetString("rowReturnComboBox2.Items33"),
            resources.GetString("rowReturnComboBox2.Items34"),
            resources.GetString("rowReturnComboBox2.Items35"),
            resources.GetString("rowReturnComboBox2.Items36"),
            resources.GetString("rowReturnComboBox2.Items37"),
            resources.GetString("rowReturnComboBox2.Items38"),
            resources.GetString("rowReturnComboBox2.Items39"),
            resources.GetString("rowReturnComboBox2.Items40"),
            resources.GetString("rowReturnComboBox2.Items41"),
            resources.GetString("rowReturnComboBox2.Items42"),
            resources.GetString("rowReturnComboBox2.Items43"),
            resources.GetString("rowReturnComboBox2.Items44"),
            resources.GetString("rowReturnComboBox2.Items45"),
            resources.GetString("rowReturnComboBox2.Items46"),
            resources.GetString("rowReturnComboBox2.Items47"),
            resources.GetString("rowReturnComboBox2.Items48"),
            resources.GetString("rowReturnComboBox2.Items49"),
            resources.GetString("rowReturnComboBox2.Items50"),
            resources.GetString("rowReturnComboBox2.Items51"),
            resources.GetString("rowReturnComboBox2.Items52"),
            resources.GetString("rowReturnComboBox2.Items53"),
            resources.GetString("rowReturnComboBox2.Items54"),
            resources.GetString("rowReturnComboBox2.Items55"),
            resources.GetString("rowReturnComboBox2.Items56"),
            resources.GetString("rowReturnComboBox2.Items57"),
            resources.GetString("rowReturnComboBox2.Items58"),
            resources.GetString("rowReturnComboBox2.Items59"),
            resources.GetString("rowReturnComboBox2.Items60"),
            resources.GetString("rowReturnComboBox2.Items61"),
            resources.GetString("rowReturnComboBox2.Items62"),
            resources.GetString("rowReturnComboBox2.Items63"),
            resources.GetString("rowReturnComboBox2.Items64"),
            resources.GetString("rowReturnComboBox2.Items65"),
            resources.GetString("rowReturnComboBox2.Items66"),
            resources.GetString("rowReturnComboBox2.Items67"),
            resources.GetString("rowReturnComboBox2.Items68"),
            resources.GetString("rowReturnComboBox2.Items69"),
            resources.GetString("rowReturnComboBox2.Items70"),
            resources.GetString("rowReturnComboBox2.Items71"),
            resources.GetString("rowReturnComboBox2.Items72"),
            resources.GetString("rowReturnComboBox2.Items73"),
            resources.GetString("rowReturnComboBox2.Items74"),
            resources.GetString("rowReturnComboBox2.Items75"),
            resources.GetString("rowReturnComboBox2.Items76"),
            resources.GetString("rowReturnComboBox2.Items77"),
            resources.GetString("rowReturnComboBox2.Items78"),
            resources.GetString("rowReturnComboBox2.Items79"),
            resources.GetString("rowReturnComboBox2.Items80"),
            resources.GetString("rowReturnComboBox2.Items81"),
            resources.GetString("rowReturnComboBox2.Items82"),
            resources.GetString("rowReturnComboBox2.Items83"),
            resources.GetString("rowReturnComboBox2.Items84"),
            resources.GetString("rowReturnComboBox2.Items85"),
            resources.GetString("rowReturnComboBox2.Items86"),
            resources.GetString("rowReturnComboBox2.Items87"),
            resources.GetString("rowReturnComboBox2.Items88"),
            resources.GetString("rowReturnComboBox2.Items89"),
            resources.GetString("rowReturnComboBox2.Items90"),
            resources.GetString("rowReturnComboBox2.Items91"),
            resources.GetString("rowReturnComboBox2.Items92"),
            resources.GetString("rowReturnComboBox2.Items93"),
            resources.GetString("rowReturnComboBox2.Items94"),
            resources.GetString("rowReturnComboBox2.Items95"),
            resources.GetString("rowReturnComboBox2.Items96"),
            resources.GetString("rowReturnComboBox2.Items97"),
            resources.GetString("rowReturnComboBox2.Items98"),
            resources.GetString("rowReturnComboBox2.Items99"),
            resources.GetString("rowReturnComboBox2.Items100"),
            resources.GetString("rowReturnComboBox2.Items101"),
            resources.GetString("rowReturnComboBox2.Items102"),
            resources.GetString("rowReturnComboBox2.Items103"),
            resources.GetString("rowReturnComboBox2.Items104"),
            resources.GetString("rowReturnComboBox2.Items105"),
            resources.GetString("rowReturnComboBox2.Items106"),
            resources.GetString("rowReturnComboBox2.Items107"),
            resources.GetString("rowReturnComboBox2.Items108"),
            resources.GetString("rowReturnComboBox2.Items109"),
            resources.GetString("rowReturnComboBox2.Items110"),
            resources.GetString("rowReturnComboBox2.Items111"),
            resources.GetString("rowReturnComboBox2.Items112"),
            resources.GetString("rowReturnComboBox2.Items113"),
            resources.GetString("rowReturnComboBox2.Items114"),
            resources.GetString("rowReturnComboBox2.Items115"),
            resources.GetString("rowReturnComboBox2.Items116"),
            resources.GetString("rowReturnComboBox2.Items117"),
            resources.GetString("rowReturnComboBox2.Items118"),
            resources.GetString("rowReturnComboBox2.Items119"),
            resources.GetString("rowReturnComboBox2.Items120"),
            resources.GetString("rowReturnComboBox2.Items121"),
            resources.GetString("rowReturnComboBox2.Items122"),
            resources.GetString("rowReturnComboBox2.Items123"),
            resources.GetString("rowReturnComboBox2.Items124"),
            resources.GetString("rowReturnComboBox2.Items125"),
            resources.GetString("rowReturnComboBox2.Items126"),
            resources.GetString("rowReturnComboBox2.Items127"),
            resources.GetString("rowReturnComboBox2.Items128")});
			this.rowReturnComboBox2.Name = "rowReturnComboBox2";
			// 
			// rowReturnComboBox1
			// 
			resources.ApplyResources(this.rowReturnComboBox1, "rowReturnComboBox1");
			this.rowReturnComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.rowReturnComboBox1.DropDownWidth = 80;
			this.rowReturnComboBox1.FormattingEnabled = true;
			this.rowReturnComboBox1.Items.AddRange(new object[] {
            resources.GetString("rowReturnComboBox1.Items"),
            resources.GetString("rowReturnComboBox1.Items1"),
            resources.GetString("rowReturnComboBox1.Items2"),
            resources.GetString("rowReturnComboBox1.Items3"),
            resources.GetString("rowReturnComboBox1.Items4"),
            resources.GetString("rowReturnComboBox1.Items5"),
            resources.GetString("rowReturnComboBox1.Items6"),
            resources.GetString("rowReturnComboBox1.Items7"),
            resources.GetString("rowReturnComboBox1.Items8"),
            resources.GetString("rowReturnComboBox1.Items9"),
            resources.GetString("rowReturnComboBox1.Items10"),
            resources.GetString("rowReturnComboBox1.Items11"),
            resources.GetString("rowReturnComboBox1.Items12"),
            resources.GetString("rowReturnComboBox1.Items13"),
            resources.GetString("rowReturnComboBox1.Items14"),
            resources.GetString("rowReturnComboBox1.Items15"),
            resources.GetString("rowReturnComboBox1.Items16"),
            resources.GetString("rowReturnComboBox1.Items17"),
            resources.GetString("rowReturnComboBox1.Items18"),
            resources.GetString("rowReturnComboBox1.Items19"),
            resources.GetString("rowReturnComboBox1.Items20"),
            resources.GetString("rowReturnComboBox1.Items21"),
            resources.GetString("rowReturnComboBox1.Items22"),
            resources.GetString("rowReturnComboBox1.Items23"),
            resources.GetString("rowReturnComboBox1.Items24"),
            resources.GetString("rowReturnComboBox1.Items25"),
            resources.GetString("rowReturnComboBox1.Items26"),
            resources.GetString("rowReturnComboBox1.Items27"),
            resources.GetString("rowReturnComboBox1.Items28"),
            resources.GetString("rowReturnComboBox1.Items29"),
            resources.GetString("rowReturnComboBox1.Items30"),
            resources.GetString("rowReturnComboBox1.Items31"),
            resources.GetString("rowReturnComboBox1.Items32"),
            resources.GetString("rowReturnComboBox1.Items33"),
            resources.GetString("rowReturnComboBox1.Items34"),
            resources.GetString("rowReturnComboBox1.Items35"),
            resources.GetString("rowReturnComboBox1.Items36"),
            resources.GetString("rowReturnComboBox1.Items37"),
            resources.GetString("rowReturnComboBox1.Items38"),
            resources.GetString("rowReturnComboBox1.Items39"),
            resources.GetString("rowReturnComboBox1.Items40"),
            resources.GetString("rowReturnComboBox1.Items41"),
            resources.GetString("rowReturnComboBox1.Items42"),
            resources.GetString("rowReturnComboBox1.Items43"),
            resources.GetString("rowReturnComboBox1.Items44"),
            resources.GetString("rowReturnComboBox1.Items45"),
            resources.GetString("rowReturnComboBox1.Items46"),
            resources.GetString("rowReturnComboBox1.Items47"),
            resources.GetString("rowReturnComboBox1.Items48"),
            resources.GetString("rowReturnComboBox1.Items49"),
            resources.GetString("rowReturnComboBox1.Items50"),
            resources.GetString("rowReturnComboBox1.Items51"),
            resources.GetString("rowReturnComboBox1.Items52"),
            resources.GetString("rowReturnComboBox1.Items53"),
            resources.GetString("rowReturnComboBox1.Items54"),
            resources.GetString("rowReturnComboBox1.Items55"),
            resources.GetString("rowReturnComboBox1.Items56"),
            resources.GetString("rowReturnComboBox1.Items57"),
            resources.GetString("rowReturnComboBox1.Items58"),
            resources.GetString("rowReturnComboBox1.Items59"),
            resources.GetString("rowReturnComboBox1.Items60"),
            resources.GetString("rowReturnComboBox1.Items61"),
            resources.GetString("rowReturnComboBox1.Items62"),
            resources.GetString("rowReturnComboBox1.Items63"),
            resources.GetString("rowReturnComboBox1.Items64"),
            resources.GetString("rowReturnComboBox1.Items65"),
            resources.GetString("rowReturnComboBox1.Items66"),
            resources.GetString("rowReturnComboBox1.Items67"),
            resources.GetString("rowReturnComboBox1.Items68"),
            resources.GetString("rowReturnComboBox1.Items69"),
            resources.GetString("rowReturnComboBox1.Items70"),
            resources.GetString("rowReturnComboBox1.Items71"),
            resources.GetString("rowReturnComboBox1.Items72"),
            resources.GetString("rowReturnComboBox1.Items73"),
            resources.GetString("rowReturnComboBox1.Items74"),
            resources.GetString("rowReturnComboBox1.Items75"),
            resources.GetString("rowReturnComboBox1.Items76"),
            resources.GetString("rowReturnComboBox1.Items77"),
            resources.GetString("rowReturnComboBox1.Items78"),
            resources.GetString("rowReturnComboBox1.Items79"),
            resources.GetString("rowReturnComboBox1.Items80"),
            resources.GetString("rowReturnComboBox1.Items81"),
            resources.GetString("rowReturnComboBox1.Items82"),
            resources.GetString("rowReturnComboBox1.Items83"),
            resources.GetString("rowReturnComboBox1.Items84"),
            resources.GetString("rowReturnComboBox1.Items85"),
            resources.GetString("rowReturnComboBox1.Items86"),
            resources.GetString("rowReturnComboBox1.Items87"),
            resources.GetString("rowReturnComboBox1.Items88"),
            resources.GetString("rowReturnComboBox1.Items89"),
            resources.GetString("rowReturnComboBox1.Items90"),
            resources.GetString("rowReturnComboBox1.Items91"),
            resources.GetString("rowReturnComboBox1.Items92"),
            resources.GetString("rowReturnComboBox1.Items93"),
            resources.GetString("rowReturnComboBox1.Items94"),
            resources.GetString("rowReturnComboBox1.Items95"),
            resources.GetString("rowReturnComboBox1.Items96"),
            resources.GetString("rowReturnComboBox1.Items97"),
            resources.GetString("rowReturnComboBox1.Items98"),
            resources.GetString("rowReturnComboBox1.Items99"),
            resources.GetString("rowReturnComboBox1.Items100"),
            resources.GetString("rowReturnComboBox1.Items101"),
            resources.GetString("rowReturnComboBox1.Items102"),
            resources.GetString("rowReturnComboBox1.Items103"),
            resources.GetString("rowReturnComboBox1.Items104"),
            resources.GetString("rowReturnComboBox1.Items105"),
            resources.GetString("rowReturnComboBox1.Items106"),
            resources.GetString("rowReturnComboBox1.Items107"),
            resources.GetString("rowReturnComboBox1.Items108"),
            resources.GetString("rowReturnComboBox1.Items109"),
            resources.GetString("rowReturnComboBox1.Items110"),
            resources.GetString("rowReturnComboBox1.Items111"),
            resources.GetString("rowReturnComboBox1.Items112"),
            resources.GetString("rowReturnComboBox1.Items113"),
            resources.GetString("rowReturnComboBox1.Items114"),
            resources.GetString("rowReturnComboBox1.Items115"),
            resources.GetString("rowReturnComboBox1.Items116"),
            resources.GetString("rowReturnComboBox1.Items117"),
            resources.GetString("rowReturnComboBox1.Items118"),
            resources.GetString("rowReturnComboBox1.Items119"),
            resources.GetString("rowReturnComboBox1.Items120"),
            resources.GetString("rowReturnComboBox1.Items121"),
            resources.GetString("rowReturnComboBox1.Items122"),
            resources.GetString("rowReturnComboBox1.Items123"),
            resources.GetString("rowReturnComboBox1.Items124"),
            resources.GetString("rowReturnComboBox1.Items125"),
            resources.GetString("rowReturnComboBox1.Items126"),
            resources.GetString("rowReturnComboBox1.Items127")});
			this.rowReturnComboBox1.Name = "rowReturnComboBox1";
			// 
			// fieldIntervalComboBox
			// 
			resources.ApplyResources(this.fieldIntervalComboBox, "fieldIntervalComboBox");
			this.fieldIntervalComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.fieldIntervalComboBox.FormattingEnabled = true;
			this.fieldIntervalComboBox.Items.AddRange(new object[] {
            resources.GetString("fieldIntervalComboBox.Items"),
            resources.GetString("fieldIntervalComboBox.Items1"),
            resources.GetString("fieldIntervalComboBox.Items2"),
            resources.GetString("fieldIntervalComboBox.Items3"),
            resources.GetString("fieldIntervalComboBox.Items4"),
            resources.GetString("fieldIntervalComboBox.Items5"),
            resources.GetString("fieldIntervalComboBox.Items6"),
            resources.GetString("fieldIntervalComboBox.Items7"),
            resources.GetString("fieldIntervalComboBox.Items8"),
            resources.GetString("fieldIntervalComboBox.Items9"),
            resources.GetString("fieldIntervalComboBox.Items10"),
            resources.GetString("fieldIntervalComboBox.Items11"),
            resources.GetString("fieldIntervalComboBox.Items12"),
            resources.GetString("fieldIntervalComboBox.Items13"),
            resources.GetString("fieldIntervalComboBox.Items14"),
            resources.GetString("fieldIntervalComboBox.Items15"),
            resources.GetString("fieldIntervalComboBox.Items16"),
            resources.GetString("fieldIntervalComboBox.Items17"),
            resources.GetString("fieldIntervalComboBox.Items18"),
            resources.GetString("fieldIntervalComboBox.Items19"),
            resources.GetString("fieldIntervalComboBox.Items20"),
            resources.GetString("fieldIntervalComboBox.Items21"),
            resources.GetString("fieldIntervalComboBox.Items22"),
            resources.GetString("fieldIntervalComboBox.Items23"),
            resources.GetString("fieldIntervalComboBox.Items24"),
            resources.GetString("fieldIntervalComboBox.Items25"),
            resources.GetString("fieldIntervalComboBox.Items26"),
            resources.GetString("fieldIntervalComboBox.Items27"),
            resources.GetString("fieldIntervalComboBox.Items28"),
            resources.GetString("fieldIntervalComboBox.Items29"),
            resources.GetString("fieldIntervalComboBox.Items30"),
            resources.GetString("fieldIntervalComboBox.Items31"),
            resources.GetString("fieldIntervalComboBox.Items32"),
            resources.GetString("fieldIntervalComboBox.Items33"),
            resources.GetString("fieldIntervalComboBox.Items34"),
            resources.GetString("fieldIntervalComboBox.Items35"),
            resources.GetString("fieldIntervalComboBox.Items36"),
            resources.GetString("fieldIntervalComboBox.Items37"),
            resources.GetString("fieldIntervalComboBox.Items38"),
            resources.GetString("fieldIntervalComboBox.Items39"),
            resources.GetString("fieldIntervalComboBox.Items40"),
            resources.GetString("fieldIntervalComboBox.Items41"),
            resources.GetString("fieldIntervalComboBox.Items42"),
            resources.GetString("fieldIntervalComboBox.Items43"),
            resources.GetString("fieldIntervalComboBox.Items44"),
            resources.GetString("fieldIntervalComboBox.Items45"),
            resources.GetString("fieldIntervalComboBox.Items46"),
            resources.GetString("fieldIntervalComboBox.Items47"),
            resources.GetString("fieldIntervalComboBox.Items48"),
            resources.GetString("fieldIntervalComboBox.Items49"),
            resources.GetString("fieldIntervalComboBox.Items50"),
            resources.GetString("fieldIntervalComboBox.Items51"),
            resources.GetString("fieldIntervalComboBox.Items52"),
            resources.GetString("fieldIntervalComboBox.Items53"),
            resources.GetString("fieldIntervalComboBox.Items54"),
            resources.GetString("fieldIntervalComboBox.Items55"),
            resources.GetString("fieldIntervalComboBox.Items56"),
            resources.GetString("fieldIntervalComboBox.Items57"),
            resources.GetString("fieldIntervalComboBox.Items58"),
            resources.GetString("fieldIntervalComboBox.Items59"),
            resources.GetString("fieldIntervalComboBox.Items60"),
            resources.GetString("fieldIntervalComboBox.Items61"),
            resources.GetString("fieldIntervalComboBox.Items62"),
            resources.GetString("fieldIntervalComboBox.Items63"),
            resources.GetString("fieldIntervalComboBox.Items64"),
            resources.GetString("fieldIntervalComboBox.Items65"),
            resources.GetString("fieldIntervalComboBox.Items66"),
            resources.GetString("fieldIntervalComboBox.Items67"),
            resources.GetString("fieldIntervalComboBox.Items68"),
            resources.GetString("fieldIntervalComboBox.Items69"),
            resources.GetString("fieldIntervalComboBox.Items70"),
            resources.GetString("fieldIntervalComboBox.Items71"),
            resources.GetString("fieldIntervalComboBox.Items72"),
            resources.GetString("fieldIntervalComboBox.Items73"),
            resources.GetString("fieldIntervalComboBox.Items74"),
            resources.GetString("fieldIntervalComboBox.Items75"),
            resources.GetString("fieldIntervalComboBox.Items76"),
            resources.GetString("fieldIntervalComboBox.Items77"),
            resources.GetString("fieldIntervalComboBox.Items78"),
            resources.GetString("fieldIntervalComboBox.Items79"),
            resources.GetString("fieldIntervalComboBox.Items80"),
            resources.GetString("fieldIntervalComboBox.Items81"),
            resources.GetString("fieldIntervalComboBox.Items82"),
            resources.GetString("fieldIntervalComboBox.Items83"),
            resources.GetString("fieldIntervalComboBox.Items84"),
            resources.GetString("fieldIntervalComboBox.Items85"),
            resources.GetString("fieldIntervalComboBox.Items86"),
            resources.GetString("fieldIntervalComboBox.Items87"),
            resources.GetString("fieldIntervalComboBox.Items88"),
            resources.GetString("fieldIntervalComboBox.Items89"),
            resources.GetString("fieldIntervalComboBox.Items90"),
            resources.GetString("fieldIntervalComboBox.Items91"),
            resources.GetString("fieldIntervalComboBox.Items92"),
            resources.GetString("fieldIntervalComboBox.Items93"),
            resources.GetString("fieldIntervalComboBox.Items94"),
            resources.GetString("fieldIntervalComboBox.Items95"),
            resources.GetString("fieldIntervalComboBox.Items96"),
            resources.GetString("fieldIntervalComboBox.Items97"),
            resources.GetString("fieldIntervalComboBox.Items98"),
            resources.GetString("fieldIntervalComboBox.Items99"),
            resources.GetString("fieldIntervalComboBox.Items100"),
            resources.GetString("fieldIntervalComboBox.Items101"),
            resources.GetString("fieldIntervalComboBox.Items102"),
            resources.GetString("fieldIntervalComboBox.Items103"),
            resources.GetString("fieldIntervalComboBox.Items104"),
            resources.GetString("fieldIntervalComboBox.Items105"),
            resources.GetString("fieldIntervalComboBox.Items106"),
            resources.GetString("fieldIntervalComboBox.Items107"),
            resources.GetString("fieldIntervalComboBox.Items108"),
            resources.GetString("fieldIntervalComboBox.Items109"),
            resources.GetString("fieldIntervalComboBox.Items110"),
            resources.GetString("fieldIntervalComboBox.Items111"),
            resources.GetString("fieldIntervalComboBox.Items112"),
            resources.GetString("fieldIntervalComboBox.Items113"),
            resources.GetString("fieldIntervalComboBox.Items114"),
            resources.GetString("fieldIntervalComboBox.Items115"),
            resources.GetString("fieldIntervalComboBox.Items116"),
            resources.GetString("fieldIntervalComboBox.Items117"),
            resources.GetString("fieldIntervalComboBox.Items118"),
            resources.GetString("fieldIntervalComboBox.Items119"),
            resources.GetString("fieldIntervalComboBox.Items120"),
            resources.GetString("fieldIntervalComboBox.Items121"),
            resources.GetString("fieldIntervalComboBox.Items122"),
            resources.GetString("fieldIntervalComboBox.Items123"),
            resources.GetString("fieldIntervalComboBox.Items124"),
            resources.GetString("fieldIntervalComboBox.Items125"),
            resources.GetString("fieldIntervalComboBox.Items126"),
            resources.GetString("fieldIntervalComboBox.Items127"),
            resources.GetString("fieldIntervalComboBox.Items128")});
			this.fieldIntervalComboBox.Name = "fieldIntervalComboBox";
			this.fieldIntervalComboBox.SelectedIndexChanged += new System.EventHandler(this.fieldIntervalComboBox_SelectedIndexChanged);
			// 
			// printFieldHeaderCheckBox
			// 
			resources.ApplyResources(this.printFieldHeaderCheckBox, "printFieldHeaderCheckBox");
			this.printFieldHeaderCheckBox.Name = "printFieldHeaderCheckBox";
			this.printFieldHeaderCheckBox.UseVisualStyleBackColor = true;
			// 
			// maxRowCountNumericUpDown
			// 
			resources.ApplyResources(this.maxRowCountNumericUpDown, "maxRowCountNumericUpDown");
			this.maxRowCountNumericUpDown.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
			this.maxRowCountNumericUpDown.Name = "maxRowCountNumericUpDown";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// logTypeComboBox
			// 
			resources.ApplyResources(this.logTypeComboBox, "logTypeComboBox");
			this.logTypeComboBox.FormattingEnabled = true;
			this.logTypeComboBox.Items.AddRange(new object[] {
            resources.GetString("logTypeComboBox.Items"),
            resources.GetString("logTypeComboBox.Items1"),
            resources.GetString("logTypeComboBox.Items2"),
            resources.GetString("logTypeComboBox.Items3"),
            resources.GetString("logTypeComboBox.Items4"),
            resources.GetString("logTypeComboBox.Items5")});
			this.logTypeComboBox.Name = "logTypeComboBox";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// cancelButton
			// 
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// okButton
			// 
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.Name = "okButton";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.pageZeroCheckBox);
			this.groupBox2.Controls.Add(this.printFieldHeaderCheckBox);
			this.groupBox2.Controls.Add(this.rowReturnComboBox2);
			this.groupBox2.Controls.Add(this.logFileExtComboBox);
			this.groupBox2.Controls.Add(this.rowReturnComboBox1);
			this.groupBox2.Controls.Add(this.logFileNameFormatComboBox);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.maxRowCountNumericUpDown);
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Controls.Add(this.label8);
			this.groupBox2.Controls.Add(this.fieldIntervalComboBox);
			this.groupBox2.Controls.Add(this.label7);
			this.groupBox2.Controls.Add(this.label6);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// pageZeroCheckBox
			// 
			resources.ApplyResources(this.pageZeroCheckBox, "pageZeroCheckBox");
			this.pageZeroCheckBox.Name = "pageZeroCheckBox";
			this.pageZeroCheckBox.UseVisualStyleBackColor = true;
			// 
			// PrinterLogOptionForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.logTypeComboBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "PrinterLogOptionForm";
			this.Load += new System.EventHandler(this.PrinterLogOptionForm_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.maxRowCountNumericUpDown)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Each failed check shows an error and returns without setting DialogResult, so the dialog
		/// stays open for correction.
		/// </summary>
		protected override void DoOk()
		{
			EncodeTransfer ET=DataCenter.GetET();
			if(this.cfCardRadioButton.Checked)
			{
				this.log.log.savePlace=LogSavePlace.CFCard;
				this.log.log.isNotUploadWhenFTPDownLoad=false;
			}
			if(this.ftpRadioButton.Checked)
			{
				this.log.log.savePlace=LogSavePlace.FTP;
				this.log.log.isNotUploadWhenFTPDownLoad=!this.ftpUpWhenDownCheckBox.Checked;
			}
			string logFileNameFormat=this.logFileNameFormatComboBox.Text;
			bool isDefined=false;
			// Converts a listed format to its stored form, e.g. "YYYYMMDD" becomes "\DYYYYMMDD"
			// plus a NUL terminator. Text that is not in the list is kept as typed, with "\0"
			// appended.
			for(int i=0;i<this.format1.Length;i++)
			{
				if(logFileNameFormat==this.format1[i])
				{
					logFileNameFormat=this.format2[i]+"\0";
					isDefined=true;
					break;
				}
			}
			if(!isDefined)logFileNameFormat+="\0";
			if(!this.log.ValidatingLogFileNameFormat(logFileNameFormat))
			{
				MessageBox.Show(MessageRes.MaintLogFileNameFormat,PartnerRes.MessageBoxError,MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
			// The 48 limit is measured in encoded length and includes the appended NUL.
			if(ET.GetLength(logFileNameFormat)>48)
			{
				string message=string.Format(MessageRes.MaintLogFileNameLength,48);
				MessageBox.Show(message,PartnerRes.MessageBoxError,MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
			this.log.log.logFileNameFormat=logFileNameFormat;
			string dir=this.logFilePathTextBox.Text;
			if(this.cfCardRadioButton.Checked)
			{
				// On the CF card the path is wrapped in backslashes, e.g. "log" becomes "\log\"
				// and empty input becomes "\". A path that mixes '/' and '\' is rejected.
				if(dir.Length>0?dir[0]!='\\':true)dir="\\"+dir;
				if(dir[dir.Length-1]!='\\')dir+="\\";
				if(dir.IndexOf('/')>=0&&dir.IndexOf('\\')>=0)
				{
					MessageBox.Show(MessageRes.MaintLogFilePath,PartnerRes.MessageBoxError,MessageBoxButtons.OK,MessageBoxIcon.Error);
					return;
				}
				if(ET.GetLength(dir)>32)
				{
					string message=string.Format(MessageRes.MaintLogFilePathLength,32);
					MessageBox.Show(message,PartnerRes.MessageBoxError,MessageBoxButtons.OK,MessageBoxIcon.Error);
					return;
				}
				this.log.log.logFileDirectoryName=dir;
			}
			else
			{
				// An FTP path without backslashes is wrapped in slashes, e.g. "log" becomes
				// "/log/". A path with backslashes holds escapes, so it is validated and expanded
				// first, and a missing leading or trailing slash is added in escaped form as
				// "\C/".
				if(dir.IndexOf('\\')<0)
				{
					if(dir.Length>0?dir[0]!='/':true)dir="/"+dir;
					if(dir[dir.Length-1]!='/')dir+="/";
				}
				else
				{
					if(!this.log.ValidatingLogFileDirectoryName('/',dir))
					{
						MessageBox.Show(MessageRes.MaintLogFilePath,PartnerRes.MessageBoxError,MessageBoxButtons.OK,MessageBoxIcon.Error);
						return;
					}
					string fsDirectory=this.log.GetFormatFileString(dir);
					if(fsDirectory.Length>0?fsDirectory[0]!='/':true)dir="\\C/"+dir;
					if(fsDirectory[fsDirectory.Length-1]!='/')dir+="\\C/";
				}
				if(ET.GetLength(dir)>32)
				{
					string message=string.Format(MessageRes.MaintLogFilePathLength,32);
					MessageBox.Show(message,PartnerRes.MessageBoxError,MessageBoxButtons.OK,MessageBoxIcon.Error);
					// Puts the normalized path back in the text box so the user sees the string
					// that was measured.
					this.logFilePathTextBox.Text=dir;
					return;
				}
				this.log.log.logFileDirectoryName=dir;
			}
			if(ET.GetLength(this.logFileExtComboBox.Text)>4)
			{
				string message=string.Format(MessageRes.MaintLogFileExt,4);
				MessageBox.Show(message,PartnerRes.MessageBoxError,MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
			// The field separator byte is the index and the row terminator's first char is
			// index+1. For example, field index 10 and row index 9 both give byte 10, and with no
			// second row char the separators would be the same, so this is rejected.
			if(this.fieldIntervalComboBox.SelectedIndex-1==this.rowReturnComboBox1.SelectedIndex&&this.rowReturnComboBox2.SelectedIndex==0)
			{
				MessageBox.Show(MessageRes.MaintLogIntervalSame,PartnerRes.MessageBoxError,MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
			this.log.log.logFileExtName=this.logFileExtComboBox.Text;
			if(this.fieldIntervalComboBox.SelectedIndex<0)this.log.log.fieldInterval=Convert.ToByte(',');
			else this.log.log.fieldInterval=(byte)this.fieldIntervalComboBox.SelectedIndex;
			// Builds the terminator from char codes: row1 index 12 and row2 index 10 give chars 13
			// and 10, which is "\r\n". If either combo has no selection, the default is "\r\n".
			if(this.rowReturnComboBox1.SelectedIndex<0||this.rowReturnComboBox2.SelectedIndex<0)this.log.log.rowReturnString="\r\n";
			else this.log.log.rowReturnString=Convert.ToChar(this.rowReturnComboBox1.SelectedIndex+1).ToString()+Convert.ToChar(this.rowReturnComboBox2.SelectedIndex).ToString();
			// Values up to 65535 pass through ushort into the signed field, so 40000 is stored as
			// -25536. Load reverses this with a ushort cast.
			this.log.log.maxRowInOneFile=unchecked((short)(ushort)this.maxRowCountNumericUpDown.Value);
			this.log.log.isPrintFieldCaptionRow=this.printFieldHeaderCheckBox.Checked;
			this.log.log.isPageClearZero=this.pageZeroCheckBox.Checked;
			// Entries with the same id are skipped. NULs are trimmed so formats that differ only
			// in the terminator still count as equal.
			foreach(PrinterLog old in this.logs.logs)
			{
				if(old.log.id==this.log.log.id)continue;
				if(old.log.logFileDirectoryName==this.log.log.logFileDirectoryName&&old.log.logFileExtName==this.log.log.logFileExtName
					&&old.log.logFileNameFormat.Trim('\0')==this.log.log.logFileNameFormat.Trim('\0')&&old.log.savePlace==this.log.log.savePlace)
				{
					MessageBox.Show(MessageRes.MaintLogSavePlaceError,PartnerRes.MessageBoxError,MessageBoxButtons.OK,MessageBoxIcon.Error);
					return;
				}
			}
			this.DialogResult=DialogResult.OK;
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			this.DoOk();
		}

		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			this.DialogResult=DialogResult.Cancel;
		}

		private void PrinterLogOptionForm_Load(object sender, System.EventArgs e)
		{
			// Mirrors DoOk: the CF card forces the FTP upload option off and disabled.
			if(this.log.log.savePlace==LogSavePlace.CFCard)
			{
				this.cfCardRadioButton.Checked=true;
				this.ftpUpWhenDownCheckBox.Enabled=false;
				this.ftpUpWhenDownCheckBox.Checked=false;
			}
			else
			{
				this.ftpRadioButton.Checked=true;
				this.ftpUpWhenDownCheckBox.Enabled=true;
				this.ftpUpWhenDownCheckBox.Checked=!this.log.log.isNotUploadWhenFTPDownLoad;
			}
			// Types 1..6 select items 0..5 and type 0 falls back to item 0. Any other value is
			// shown as number text.
			if((int)this.log.log.type>=0&&(int)this.log.log.type<=6)
			{
				this.logTypeComboBox.SelectedIndex=(int)this.log.log.type-1;
				if(this.logTypeComboBox.SelectedIndex<0)this.logTypeComboBox.SelectedIndex=0;
			}
			else this.logTypeComboBox.Text=this.log.log.type.ToString();
			this.logFileNameFormatComboBox.Items.Clear();
			this.logFileNameFormatComboBox.Items.AddRange(this.format1);

			// Strips NULs so the stored form can match format2 and show its friendly name. An
			// unmatched format is shown as it is stored.
			string format=this.log.log.logFileNameFormat.Replace("\0","");
			this.logFileNameFormatComboBox.Text="";
			for(int i=0;i<this.format1.Length;i++)
			{
				if(format==this.format2[i])this.logFileNameFormatComboBox.Text=this.format1[i];
			}
			if(this.logFileNameFormatComboBox.Text=="")this.logFileNameFormatComboBox.Text=format;
			this.logFilePathTextBox.Text=this.log.log.logFileDirectoryName;
			this.logFileExtComboBox.Text=this.log.log.logFileExtName;
			// Reverses DoOk's encoding: the separator byte is the index, the first row char minus
			// 1 is the index, and a missing second char selects item 0.
			this.fieldIntervalComboBox.SelectedIndex=Convert.ToInt32(this.log.log.fieldInterval);
			this.rowReturnComboBox1.SelectedIndex=Convert.ToInt32(this.log.log.rowReturnString[0]-1);
			this.rowReturnComboBox2.SelectedIndex=this.log.log.rowReturnString.Length>1?Convert.ToInt32(this.log.log.rowReturnString[1]):0;
			// The value is set before narrowing the range. The designer maximum is 100000000, so
			// any ushort fits, and then a value of 0 is raised to the new minimum of 1.
			this.maxRowCountNumericUpDown.Value=unchecked((ushort)this.log.log.maxRowInOneFile);
			this.maxRowCountNumericUpDown.Minimum=1;
			this.maxRowCountNumericUpDown.Maximum=65535;
			this.printFieldHeaderCheckBox.Checked=this.log.log.isPrintFieldCaptionRow;
			this.pageZeroCheckBox.Checked=this.log.log.isPageClearZero;
			this.cancelButton.Enabled=true;
			// When editing is locked, both groups and OK are disabled and only Cancel stays
			// usable.
			bool isLocked=!DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditAll();
			this.groupBox1.Enabled=!isLocked;
			this.groupBox2.Enabled=!isLocked;
			this.okButton.Enabled=!isLocked;
		}

		/// <summary>
		/// Switching save place swaps the separators in the path to match: '/' for FTP and '\' for
		/// the CF card.
		/// </summary>
		private void ftpRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.ftpRadioButton.Checked)
			{
				this.ftpUpWhenDownCheckBox.Enabled=true;
				this.logFilePathTextBox.Text = this.logFilePathTextBox.Text.Replace("\\","/");
			}
			else
			{
				this.ftpUpWhenDownCheckBox.Enabled=false;
				this.ftpUpWhenDownCheckBox.Checked=false;
				this.logFilePathTextBox.Text = this.logFilePathTextBox.Text.Replace("/","\\");
			}
		}

		/// <summary>
		/// Splits the format on '\' and shows the max-row controls only if a segment is "N" (any
		/// case) followed by a positive integer. For example, "\DYYYYMMDD\N3" has the segment "N3",
		/// so they appear.
		/// </summary>
		private void logFileNameFormatTextBox_TextChanged(object sender, System.EventArgs e)
		{
			string format=this.logFileNameFormatComboBox.Text;
			string[] items=format.Split(new char[] {'\\'}, StringSplitOptions.RemoveEmptyEntries);
			bool isMaxRowShow=false;
			for(int i=0;i<items.Length;i++)
			{
				if(items[i].Length>0)
				{
					if(items[i][0].ToString().ToUpper()=="N")
					{
						string num=items[i].Substring(1);
						int maxCnt;
						if(int.TryParse(num, out maxCnt))
						{
							if(maxCnt>0)
							{
								isMaxRowShow=true;
								break;
							}
						}
					}
				}
			}
			this.label8.Visible=isMaxRowShow;
			this.maxRowCountNumericUpDown.Visible=isMaxRowShow;
		}

		private void logFileNameFormatComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}

		private void fieldIntervalComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Called by the constructor with the current setting, and also used to restyle the form
		/// through IUIAppColorSet.
		/// </summary>
		public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
		{
			this.BackColor = setting.backColor;
			this.ForeColor = setting.foreColor;

			setting.SetButtonAppearance(this.okButton);
			setting.SetButtonAppearance(this.cancelButton);
			setting.SetControls(this.groupBox1);
			setting.SetControls(this.groupBox2);
			setting.SetFont(this);

		}

		/// <summary>
		/// Releases the designer component container along with the form.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
	}
}

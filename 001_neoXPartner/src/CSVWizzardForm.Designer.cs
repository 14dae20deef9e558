using System;
using System.Windows.Forms;
using System.Drawing;

namespace neoXPartner
{
    partial class CSVWizzardForm
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListBox layoutsListBox;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl csvUltraTabControl;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private System.Windows.Forms.Button previousButton;
        private System.Windows.Forms.Button afterButton;
        private System.Windows.Forms.Button finishButton;
        private System.Windows.Forms.Button cancelButton;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
        private System.Windows.Forms.Button openButton;
        private System.Windows.Forms.GroupBox separatorGroupBox;
        private System.Windows.Forms.GroupBox groupBox1;
        private DataGridView previewDataGridView;
        private PartnerComboBox separatorComboBox;
        private System.Windows.Forms.RadioButton radioButton4;
        private System.Windows.Forms.RadioButton radioButton3;
        private System.Windows.Forms.RadioButton radioButton2;
        private System.Windows.Forms.RadioButton radioButton1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox afterCheckBox;
        private System.Windows.Forms.CheckBox preCheckBox;
        private System.Windows.Forms.DataGridView csvDataGridView;
        private System.Windows.Forms.DataGridView presetDataGridView;
        private PartnerNumericUpDown startLineNumericUpDown;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button selectColumnButton;
        private System.Windows.Forms.Button allColumnsButton;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private PartnerNumericUpDown startNumericUpDown;
        private PartnerNumericUpDown endNumericUpDown;
        private System.Windows.Forms.CheckBox setLinesCheckBox;
        private System.Windows.Forms.Button fixDataButton;
        private PartnerComboBox appendComboBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column6;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column7;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column8;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column9;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column10;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column11;
        private PartnerNumericUpDown fieldRowNumericUpDown;
        private System.Windows.Forms.CheckBox fieldRowCheckBox;

        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CSVWizzardForm));
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.fieldRowNumericUpDown = new neoXPartner.PartnerNumericUpDown();
            this.fieldRowCheckBox = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.startNumericUpDown = new neoXPartner.PartnerNumericUpDown();
            this.endNumericUpDown = new neoXPartner.PartnerNumericUpDown();
            this.setLinesCheckBox = new System.Windows.Forms.CheckBox();
            this.previewDataGridView = new System.Windows.Forms.DataGridView();
            this.label1 = new System.Windows.Forms.Label();
            this.layoutsListBox = new System.Windows.Forms.ListBox();
            this.separatorGroupBox = new System.Windows.Forms.GroupBox();
            this.separatorComboBox = new neoXPartner.PartnerComboBox();
            this.radioButton4 = new System.Windows.Forms.RadioButton();
            this.radioButton3 = new System.Windows.Forms.RadioButton();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.openButton = new System.Windows.Forms.Button();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.label5 = new System.Windows.Forms.Label();
            this.appendComboBox = new neoXPartner.PartnerComboBox();
            this.fixDataButton = new System.Windows.Forms.Button();
            this.startLineNumericUpDown = new neoXPartner.PartnerNumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.selectColumnButton = new System.Windows.Forms.Button();
            this.allColumnsButton = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.afterCheckBox = new System.Windows.Forms.CheckBox();
            this.preCheckBox = new System.Windows.Forms.CheckBox();
            this.csvDataGridView = new System.Windows.Forms.DataGridView();
            this.presetDataGridView = new System.Windows.Forms.DataGridView();
            this.Column6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column9 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column10 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column11 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.csvUltraTabControl = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.previousButton = new System.Windows.Forms.Button();
            this.afterButton = new System.Windows.Forms.Button();
            this.finishButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.ultraTabPageControl1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fieldRowNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.startNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.endNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.previewDataGridView)).BeginInit();
            this.separatorGroupBox.SuspendLayout();
            this.ultraTabPageControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.startLineNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.csvDataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.presetDataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.csvUltraTabControl)).BeginInit();
            this.csvUltraTabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.groupBox1);
            this.ultraTabPageControl1.Controls.Add(this.previewDataGridView);
            this.ultraTabPageControl1.Controls.Add(this.label1);
            this.ultraTabPageControl1.Controls.Add(this.layoutsListBox);
            this.ultraTabPageControl1.Controls.Add(this.separatorGroupBox);
            this.ultraTabPageControl1.Controls.Add(this.openButton);
            resources.ApplyResources(this.ultraTabPageControl1, "ultraTabPageControl1");
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Controls.Add(this.fieldRowNumericUpDown);
            this.groupBox1.Controls.Add(this.fieldRowCheckBox);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.startNumericUpDown);
            this.groupBox1.Controls.Add(this.endNumericUpDown);
            this.groupBox1.Controls.Add(this.setLinesCheckBox);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // fieldRowNumericUpDown
            // 
            resources.ApplyResources(this.fieldRowNumericUpDown, "fieldRowNumericUpDown");
            this.fieldRowNumericUpDown.Name = "fieldRowNumericUpDown";
            this.fieldRowNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // fieldRowCheckBox
            // 
            resources.ApplyResources(this.fieldRowCheckBox, "fieldRowCheckBox");
            this.fieldRowCheckBox.Name = "fieldRowCheckBox";
            this.fieldRowCheckBox.UseVisualStyleBackColor = true;
            this.fieldRowCheckBox.CheckedChanged += new System.EventHandler(this.fieldRowCheckBox_CheckedChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // startNumericUpDown
            // 
            resources.ApplyResources(this.startNumericUpDown, "startNumericUpDown");
            this.startNumericUpDown.Name = "startNumericUpDown";
            this.startNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.startNumericUpDown.ValueChanged += new System.EventHandler(this.startNumericUpDown_ValueChanged);
            // 
            // endNumericUpDown
            // 
            resources.ApplyResources(this.endNumericUpDown, "endNumericUpDown");
            this.endNumericUpDown.Name = "endNumericUpDown";
            this.endNumericUpDown.ValueChanged += new System.EventHandler(this.endNumericUpDown_ValueChanged);
            // 
            // setLinesCheckBox
            // 
            resources.ApplyResources(this.setLinesCheckBox, "setLinesCheckBox");
            this.setLinesCheckBox.Name = "setLinesCheckBox";
            this.setLinesCheckBox.UseVisualStyleBackColor = true;
            this.setLinesCheckBox.CheckedChanged += new System.EventHandler(this.setLinesCheckBox_CheckedChanged);
            // 
            // previewDataGridView
            // 
            this.previewDataGridView.AllowUserToAddRows = false;
            this.previewDataGridView.AllowUserToDeleteRows = false;
            this.previewDataGridView.BackgroundColor = System.Drawing.Color.White;
            this.previewDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.previewDataGridView, "previewDataGridView");
            this.previewDataGridView.Name = "previewDataGridView";
            this.previewDataGridView.ReadOnly = true;
            this.previewDataGridView.RowTemplate.Height = 23;
            this.previewDataGridView.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.previewDataGridView_DataBindingComplete);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // layoutsListBox
            // 
            this.layoutsListBox.FormattingEnabled = true;
            resources.ApplyResources(this.layoutsListBox, "layoutsListBox");
            this.layoutsListBox.Name = "layoutsListBox";
            this.layoutsListBox.SelectedIndexChanged += new System.EventHandler(this.layoutsListBox_SelectedIndexChanged);
            // 
            // separatorGroupBox
            // 
            this.separatorGroupBox.BackColor = System.Drawing.Color.Transparent;
            this.separatorGroupBox.Controls.Add(this.separatorComboBox);
            this.separatorGroupBox.Controls.Add(this.radioButton4);
            this.separatorGroupBox.Controls.Add(this.radioButton3);
            this.separatorGroupBox.Controls.Add(this.radioButton2);
            this.separatorGroupBox.Controls.Add(this.radioButton1);
            resources.ApplyResources(this.separatorGroupBox, "separatorGroupBox");
            this.separatorGroupBox.Name = "separatorGroupBox";
            this.separatorGroupBox.TabStop = false;
            // 
            // separatorComboBox
            // 
            this.separatorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.separatorComboBox.FormattingEnabled = true;
            this.separatorComboBox.Items.AddRange(new object[] {
            resources.GetString("separatorComboBox.Items"),
            resources.GetString("separatorComboBox.Items1"),
            resources.GetString("separatorComboBox.Items2"),
            resources.GetString("separatorComboBox.Items3"),
            resources.GetString("separatorComboBox.Items4"),
            resources.GetString("separatorComboBox.Items5"),
            resources.GetString("separatorComboBox.Items6"),
            resources.GetString("separatorComboBox.Items7"),
            resources.GetString("separatorComboBox.Items8"),
            resources.GetString("separatorComboBox.Items9"),
            resources.GetString("separatorComboBox.Items10"),
            resources.GetString("separatorComboBox.Items11"),
            resources.GetString("separatorComboBox.Items12"),
            resources.GetString("separatorComboBox.Items13"),
            resources.GetString("separatorComboBox.Items14"),
            resources.GetString("separatorComboBox.Items15"),
            resources.GetString("separatorComboBox.Items16"),
            resources.GetString("separatorComboBox.Items17"),
            resources.GetString("separatorComboBox.Items18"),
            resources.GetString("separatorComboBox.Items19"),
            resources.GetString("separatorComboBox.Items20"),
            resources.GetString("separatorComboBox.Items21"),
            resources.GetString("separatorComboBox.Items22"),
            resources.GetString("separatorComboBox.Items23"),
            resources.GetString("separatorComboBox.Items24"),
            resources.GetString("separatorComboBox.Items25"),
            resources.GetString("separatorComboBox.Items26"),
            resources.GetString("separatorComboBox.Items27"),
            resources.GetString("separatorComboBox.Items28"),
            resources.GetString("separatorComboBox.Items29"),
            resources.GetString("separatorComboBox.Items30"),
            resources.GetString("separatorComboBox.Items31"),
            resources.GetString("separatorComboBox.Items32"),
            resources.GetString("separatorComboBox.Items33"),
            resources.GetString("separatorComboBox.Items34"),
            resources.GetString("separatorComboBox.Items35"),
            resources.GetString("separatorComboBox.Items36"),
            resources.GetString("separatorComboBox.Items37"),
            resources.GetString("separatorComboBox.Items38"),
            resources.GetString("separatorComboBox.Items39"),
            resources.GetString("separatorComboBox.Items40"),
            resources.GetString("separatorComboBox.Items41"),
            resources.GetString("separatorComboBox.Items42"),
            resources.GetString("separatorComboBox.Items43"),
            resources.GetString("separatorComboBox.Items44"),
            resources.GetString("separatorComboBox.Items45"),
            resources.GetString("separatorComboBox.Items46"),
            resources.GetString("separatorComboBox.Items47"),
            resources.GetString("separatorComboBox.Items48"),
            resources.GetString("separatorComboBox.Items49"),
            resources.GetString("separatorComboBox.Items50"),
            resources.GetString("separatorComboBox.Items51"),
            resources.GetString("separatorComboBox.Items52"),
            resources.GetString("separatorComboBox.Items53"),
            resources.GetString("separatorComboBox.Items54"),
            resources.GetString("separatorComboBox.Items55"),
            resources.GetString("separatorComboBox.Items56"),
            resources.GetString("separatorComboBox.Items57"),
            resources.GetString("separatorComboBox.Items58"),
            resources.GetString("separatorComboBox.Items59"),
            resources.GetString("separatorComboBox.Items60"),
            resources.GetString("separatorComboBox.Items61"),
            resources.GetString("separatorComboBox.Items62"),
            resources.GetString("separatorComboBox.Items63"),
            resources.GetString("separatorComboBox.Items64"),
            resources.GetString("separatorComboBox.Items65"),
            resources.GetString("separatorComboBox.Items66"),
            resources.GetString("separatorComboBox.Items67"),
            resources.GetString("separatorComboBox.Items68"),
            resources.GetString("separatorComboBox.Items69"),
            resources.GetString("separatorComboBox.Items70"),
            resources.GetString("separatorComboBox.Items71"),
            resources.GetString("separatorComboBox.Items72"),
            resources.GetString("separatorComboBox.Items73"),
            resources.GetString("separatorComboBox.Items74"),
            resources.GetString("separatorComboBox.Items75"),
            resources.GetString("separatorComboBox.Items76"),
            resources.GetString("separatorComboBox.Items77"),
            resources.GetString("separatorComboBox.Items78"),
            resources.GetString("separatorComboBox.Items79"),
            resources.GetString("separatorComboBox.Items80"),
            resources.GetString("separatorComboBox.Items81"),
            resources.GetString("separatorComboBox.Items82"),
            resources.GetString("separatorComboBox.Items83"),
            resources.GetString("separatorComboBox.Items84"),
            resources.GetString("separatorComboBox.Items85"),
            resources.GetString("separatorComboBox.Items86"),
            resources.GetString("separatorComboBox.Items87"),
            resources.GetString("separatorComboBox.Items88"),
            resources.GetString("separatorComboBox.Items89"),
            resources.GetString("separatorComboBox.Items90"),
            resources.GetString("separatorComboBox.Items91"),
            resources.GetString("separatorComboBox.Items92"),
            resources.GetString("separatorComboBox.Items93"),
            resources.GetString("separatorComboBox.Items94"),
            resources.GetString("separatorComboBox.Items95"),
            resources.GetString("separatorComboBox.Items96"),
            resources.GetString("separatorComboBox.Items97"),
            resources.GetString("separatorComboBox.Items98"),
            resources.GetString("separatorComboBox.Items99"),
            resources.GetString("separatorComboBox.Items100"),
            resources.GetString("separatorComboBox.Items101"),
            resources.GetString("separatorComboBox.Items102"),
            resources.GetString("separatorComboBox.Items103"),
            resources.GetString("separatorComboBox.Items104"),
            resources.GetString("separatorComboBox.Items105"),
            resources.GetString("separatorComboBox.Items106"),
            resources.GetString("separatorComboBox.Items107"),
            resources.GetString("separatorComboBox.Items108"),
            resources.GetString("separatorComboBox.Items109"),
            resources.GetString("separatorComboBox.Items110"),
            resources.GetString("separatorComboBox.Items111"),
            resources.GetString("separatorComboBox.Items112"),
            resources.GetString("separatorComboBox.Items113"),
            resources.GetString("separatorComboBox.Items114"),
            resources.GetString("separatorComboBox.Items115"),
            resources.GetString("separatorComboBox.Items116"),
            resources.GetString("separatorComboBox.Items117"),
            resources.GetString("separatorComboBox.Items118"),
            resources.GetString("separatorComboBox.Items119"),
            resources.GetString("separatorComboBox.Items120"),
            resources.GetString("separatorComboBox.Items121"),
            resources.GetString("separatorComboBox.Items122"),
            resources.GetString("separatorComboBox.Items123"),
            resources.GetString("separatorComboBox.Items124"),
            resources.GetString("separatorComboBox.Items125"),
            resources.GetString("separatorComboBox.Items126"),
            resources.GetString("separatorComboBox.Items127")});
            resources.ApplyResources(this.separatorComboBox, "separatorComboBox");
            this.separatorComboBox.Name = "separatorComboBox";
            this.separatorComboBox.SelectedIndexChanged += new System.EventHandler(this.separatorComboBox_SelectedIndexChanged);
            // 
            // radioButton4
            // 
            resources.ApplyResources(this.radioButton4, "radioButton4");
            this.radioButton4.Name = "radioButton4";
            this.radioButton4.UseVisualStyleBackColor = true;
            this.radioButton4.CheckedChanged += new System.EventHandler(this.radioButton4_CheckedChanged);
            // 
            // radioButton3
            // 
            resources.ApplyResources(this.radioButton3, "radioButton3");
            this.radioButton3.Name = "radioButton3";
            this.radioButton3.UseVisualStyleBackColor = true;
            this.radioButton3.CheckedChanged += new System.EventHandler(this.radioButton3_CheckedChanged);
            // 
            // radioButton2
            // 
            resources.ApplyResources(this.radioButton2, "radioButton2");
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.UseVisualStyleBackColor = true;
            this.radioButton2.CheckedChanged += new System.EventHandler(this.radioButton2_CheckedChanged);
            // 
            // radioButton1
            // 
            resources.ApplyResources(this.radioButton1, "radioButton1");
            this.radioButton1.Checked = true;
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.TabStop = true;
            this.radioButton1.UseVisualStyleBackColor = true;
            this.radioButton1.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // openButton
            // 
            resources.ApplyResources(this.openButton, "openButton");
            this.openButton.Name = "openButton";
            this.openButton.UseVisualStyleBackColor = true;
            this.openButton.Click += new System.EventHandler(this.openButton_Click);
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.label5);
            this.ultraTabPageControl2.Controls.Add(this.appendComboBox);
            this.ultraTabPageControl2.Controls.Add(this.fixDataButton);
            this.ultraTabPageControl2.Controls.Add(this.startLineNumericUpDown);
            this.ultraTabPageControl2.Controls.Add(this.label6);
            this.ultraTabPageControl2.Controls.Add(this.label4);
            this.ultraTabPageControl2.Controls.Add(this.selectColumnButton);
            this.ultraTabPageControl2.Controls.Add(this.allColumnsButton);
            this.ultraTabPageControl2.Controls.Add(this.label3);
            this.ultraTabPageControl2.Controls.Add(this.afterCheckBox);
            this.ultraTabPageControl2.Controls.Add(this.preCheckBox);
            this.ultraTabPageControl2.Controls.Add(this.csvDataGridView);
            this.ultraTabPageControl2.Controls.Add(this.presetDataGridView);
            resources.ApplyResources(this.ultraTabPageControl2, "ultraTabPageControl2");
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // appendComboBox
            // 
            this.appendComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.appendComboBox.FormattingEnabled = true;
            this.appendComboBox.Items.AddRange(new object[] {
            resources.GetString("appendComboBox.Items"),
            resources.GetString("appendComboBox.Items1")});
            resources.ApplyResources(this.appendComboBox, "appendComboBox");
            this.appendComboBox.Name = "appendComboBox";
            this.appendComboBox.SelectedIndexChanged += new System.EventHandler(this.appendComboBox_SelectedIndexChanged);
            // 
            // fixDataButton
            // 
            resources.ApplyResources(this.fixDataButton, "fixDataButton");
            this.fixDataButton.Name = "fixDataButton";
            this.fixDataButton.UseVisualStyleBackColor = true;
            this.fixDataButton.Click += new System.EventHandler(this.fixDataButton_Click);
            // 
            // startLineNumericUpDown
            // 
            resources.ApplyResources(this.startLineNumericUpDown, "startLineNumericUpDown");
            this.startLineNumericUpDown.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.startLineNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.startLineNumericUpDown.Name = "startLineNumericUpDown";
            this.startLineNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.startLineNumericUpDown.ValueChanged += new System.EventHandler(this.startLineNumericUpDown_ValueChanged);
            // 
            // label6
            // 
            this.label6.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // selectColumnButton
            // 
            resources.ApplyResources(this.selectColumnButton, "selectColumnButton");
            this.selectColumnButton.Name = "selectColumnButton";
            this.selectColumnButton.UseVisualStyleBackColor = true;
            this.selectColumnButton.Click += new System.EventHandler(this.selectColumnButton_Click);
            // 
            // allColumnsButton
            // 
            resources.ApplyResources(this.allColumnsButton, "allColumnsButton");
            this.allColumnsButton.Name = "allColumnsButton";
            this.allColumnsButton.UseVisualStyleBackColor = true;
            this.allColumnsButton.Click += new System.EventHandler(this.allColumnsButton_Click);
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // afterCheckBox
            // 
            this.afterCheckBox.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.afterCheckBox, "afterCheckBox");
            this.afterCheckBox.Name = "afterCheckBox";
            this.afterCheckBox.UseVisualStyleBackColor = false;
            // 
            // preCheckBox
            // 
            this.preCheckBox.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.preCheckBox, "preCheckBox");
            this.preCheckBox.Name = "preCheckBox";
            this.preCheckBox.UseVisualStyleBackColor = false;
            // 
            // csvDataGridView
            // 
            this.csvDataGridView.AllowUserToAddRows = false;
            this.csvDataGridView.AllowUserToDeleteRows = false;
            this.csvDataGridView.BackgroundColor = System.Drawing.Color.White;
            this.csvDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.csvDataGridView, "csvDataGridView");
            this.csvDataGridView.Name = "csvDataGridView";
            this.csvDataGridView.ReadOnly = true;
            this.csvDataGridView.RowTemplate.Height = 23;
            this.csvDataGridView.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.csvDataGridView_CellMouseDown);
            // 
            // presetDataGridView
            // 
            this.presetDataGridView.AllowUserToAddRows = false;
            this.presetDataGridView.AllowUserToDeleteRows = false;
            this.presetDataGridView.BackgroundColor = System.Drawing.Color.White;
            this.presetDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.presetDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column6,
            this.Column7,
            this.Column8,
            this.Column9,
            this.Column10,
            this.Column11});
            resources.ApplyResources(this.presetDataGridView, "presetDataGridView");
            this.presetDataGridView.Name = "presetDataGridView";
            this.presetDataGridView.ReadOnly = true;
            this.presetDataGridView.RowTemplate.Height = 23;
            this.presetDataGridView.VirtualMode = true;
            this.presetDataGridView.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.presetDataGridView_CellMouseDown);
            this.presetDataGridView.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.presetDataGridView_CellValueNeeded);
            this.presetDataGridView.CellValuePushed += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.presetDataGridView_CellValuePushed);
            this.presetDataGridView.ColumnStateChanged += new System.Windows.Forms.DataGridViewColumnStateChangedEventHandler(this.presetDataGridView_ColumnStateChanged);
            this.presetDataGridView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.presetDataGridView_KeyDown);
            // 
            // Column6
            // 
            resources.ApplyResources(this.Column6, "Column6");
            this.Column6.Name = "Column6";
            this.Column6.ReadOnly = true;
            // 
            // Column7
            // 
            resources.ApplyResources(this.Column7, "Column7");
            this.Column7.Name = "Column7";
            this.Column7.ReadOnly = true;
            // 
            // Column8
            // 
            resources.ApplyResources(this.Column8, "Column8");
            this.Column8.Name = "Column8";
            this.Column8.ReadOnly = true;
            // 
            // Column9
            // 
            resources.ApplyResources(this.Column9, "Column9");
            this.Column9.Name = "Column9";
            this.Column9.ReadOnly = true;
            // 
            // Column10
            // 
            resources.ApplyResources(this.Column10, "Column10");
            this.Column10.Name = "Column10";
            this.Column10.ReadOnly = true;
            // 
            // Column11
            // 
            resources.ApplyResources(this.Column11, "Column11");
            this.Column11.Name = "Column11";
            this.Column11.ReadOnly = true;
            // 
            // csvUltraTabControl
            // 
            this.csvUltraTabControl.Controls.Add(this.ultraTabSharedControlsPage1);
            this.csvUltraTabControl.Controls.Add(this.ultraTabPageControl1);
            this.csvUltraTabControl.Controls.Add(this.ultraTabPageControl2);
            resources.ApplyResources(this.csvUltraTabControl, "csvUltraTabControl");
            this.csvUltraTabControl.Name = "csvUltraTabControl";
            this.csvUltraTabControl.SharedControlsPage = this.ultraTabSharedControlsPage1;
            ultraTab1.TabPage = this.ultraTabPageControl1;
            resources.ApplyResources(ultraTab1, "ultraTab1");
            ultraTab2.TabPage = this.ultraTabPageControl2;
            resources.ApplyResources(ultraTab2, "ultraTab2");
            this.csvUltraTabControl.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2});
            // 
            // ultraTabSharedControlsPage1
            // 
            resources.ApplyResources(this.ultraTabSharedControlsPage1, "ultraTabSharedControlsPage1");
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            // 
            // previousButton
            // 
            resources.ApplyResources(this.previousButton, "previousButton");
            this.previousButton.Name = "previousButton";
            this.previousButton.UseVisualStyleBackColor = true;
            this.previousButton.Click += new System.EventHandler(this.previousButton_Click);
            // 
            // afterButton
            // 
            resources.ApplyResources(this.afterButton, "afterButton");
            this.afterButton.Name = "afterButton";
            this.afterButton.UseVisualStyleBackColor = true;
            this.afterButton.Click += new System.EventHandler(this.afterButton_Click);
            // 
            // finishButton
            // 
            resources.ApplyResources(this.finishButton, "finishButton");
            this.finishButton.Name = "finishButton";
            this.finishButton.UseVisualStyleBackColor = true;
            this.finishButton.Click += new System.EventHandler(this.finishButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // CSVWizzardForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.finishButton);
            this.Controls.Add(this.afterButton);
            this.Controls.Add(this.previousButton);
            this.Controls.Add(this.csvUltraTabControl);
            this.Name = "CSVWizzardForm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CSVWizzardForm_FormClosed);
            this.Load += new System.EventHandler(this.CSVWizzardForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CSVWizzardForm_KeyDown);
            this.ultraTabPageControl1.ResumeLayout(false);
            this.ultraTabPageControl1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fieldRowNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.startNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.endNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.previewDataGridView)).EndInit();
            this.separatorGroupBox.ResumeLayout(false);
            this.separatorGroupBox.PerformLayout();
            this.ultraTabPageControl2.ResumeLayout(false);
            this.ultraTabPageControl2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.startLineNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.csvDataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.presetDataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.csvUltraTabControl)).EndInit();
            this.csvUltraTabControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}

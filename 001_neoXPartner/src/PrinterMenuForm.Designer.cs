namespace neoXPartner
{
    partial class PrinterMenuForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.propertyPanel = new System.Windows.Forms.Panel();
            this.panel9 = new System.Windows.Forms.Panel();
            this.label16 = new System.Windows.Forms.Label();
            this.imagePictureBox2 = new neoXPartner.AllowDropPictureBox();
            this.imagePictureBox1 = new neoXPartner.AllowDropPictureBox();
            this.label3 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.exPropertyPanel = new System.Windows.Forms.Panel();
            this.printLayoutPanel = new System.Windows.Forms.Panel();
            this.printLayoutNameTextBox = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.printModeComboBox = new neoXPartner.PartnerComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.panel6 = new System.Windows.Forms.Panel();
            this.label20 = new System.Windows.Forms.Label();
            this.displayModePartnerComboBox = new neoXPartner.PartnerComboBox();
            this.idNumericUpDown = new neoXPartner.PartnerNumericUpDown();
            this.label15 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.nameTextBox = new System.Windows.Forms.TextBox();
            this.visibleCheckBox = new System.Windows.Forms.CheckBox();
            this.formulaButton = new neoXPartner.PartnerFormulaButton();
            this.label2 = new System.Windows.Forms.Label();
            this.funcComboBox = new neoXPartner.PartnerComboBox();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.menuDataGridView = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.downbutton = new neoXPartner.PartnerToolsButton();
            this.upbutton = new neoXPartner.PartnerToolsButton();
            this.panel7 = new System.Windows.Forms.Panel();
            this.clearAllButton = new System.Windows.Forms.Button();
            this.deleteMenuButton = new System.Windows.Forms.Button();
            this.newMenuButton = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.okButton = new System.Windows.Forms.Button();
            this.saveFileButton = new System.Windows.Forms.Button();
            this.sendButton = new System.Windows.Forms.Button();
            this.useDefaultButton = new System.Windows.Forms.Button();
            this.openFileButton = new System.Windows.Forms.Button();
            this.pageTextBox = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.presetNoPanel = new System.Windows.Forms.Panel();
            this.maxtextBox = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.mintextBox = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.presetNoTextBox = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.regpanel = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.printModeComboBoxEx = new neoXPartner.PartnerComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.samePresetNocheckBox = new System.Windows.Forms.CheckBox();
            this.deleteAfterPrintcheckBox = new System.Windows.Forms.CheckBox();
            this.itemInputcheckBox = new System.Windows.Forms.CheckBox();
            this.testPartterncheckBox = new System.Windows.Forms.CheckBox();
            this.multiGroupCheckBox = new System.Windows.Forms.CheckBox();
            this.custPanel = new System.Windows.Forms.Panel();
            this.methodComboBox = new neoXPartner.PartnerComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.inputPanel = new System.Windows.Forms.Panel();
            this.layoutComboBox = new neoXPartner.PartnerComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.groupPanel = new System.Windows.Forms.Panel();
            this.groupcomboBox = new neoXPartner.PartnerComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.setPanel = new System.Windows.Forms.Panel();
            this.setPrintComboBox = new neoXPartner.PartnerComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.setcomboBox = new neoXPartner.PartnerComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.custLytPanel = new System.Windows.Forms.Panel();
            this.custLytComboBox = new neoXPartner.PartnerComboBox();
            this.label19 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.panel4.SuspendLayout();
            this.propertyPanel.SuspendLayout();
            this.panel9.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imagePictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imagePictureBox1)).BeginInit();
            this.panel3.SuspendLayout();
            this.exPropertyPanel.SuspendLayout();
            this.printLayoutPanel.SuspendLayout();
            this.panel6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.idNumericUpDown)).BeginInit();
            this.panel5.SuspendLayout();
            this.panel8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.menuDataGridView)).BeginInit();
            this.panel7.SuspendLayout();
            this.panel2.SuspendLayout();
            this.presetNoPanel.SuspendLayout();
            this.regpanel.SuspendLayout();
            this.custPanel.SuspendLayout();
            this.inputPanel.SuspendLayout();
            this.groupPanel.SuspendLayout();
            this.setPanel.SuspendLayout();
            this.custLytPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.panel1.Controls.Add(this.panel4);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Location = new System.Drawing.Point(16, 17);
            this.panel1.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1718, 565);
            this.panel1.TabIndex = 0;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.propertyPanel);
            this.panel4.Controls.Add(this.panel5);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(0, 65);
            this.panel4.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(1718, 500);
            this.panel4.TabIndex = 1;
            // 
            // propertyPanel
            // 
            this.propertyPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.propertyPanel.Controls.Add(this.panel9);
            this.propertyPanel.Controls.Add(this.panel3);
            this.propertyPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyPanel.Location = new System.Drawing.Point(438, 0);
            this.propertyPanel.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            this.propertyPanel.Name = "propertyPanel";
            this.propertyPanel.Size = new System.Drawing.Size(1280, 500);
            this.propertyPanel.TabIndex = 1;
            // 
            // panel9
            // 
            this.panel9.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel9.Controls.Add(this.label16);
            this.panel9.Controls.Add(this.imagePictureBox2);
            this.panel9.Controls.Add(this.imagePictureBox1);
            this.panel9.Controls.Add(this.label3);
            this.panel9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel9.Location = new System.Drawing.Point(497, 0);
            this.panel9.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(781, 498);
            this.panel9.TabIndex = 1;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(398, 21);
            this.label16.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(73, 17);
            this.label16.TabIndex = 9;
            this.label16.Text = "押下時画像";
            // 
            // imagePictureBox2
            // 
            this.imagePictureBox2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.imagePictureBox2.Location = new System.Drawing.Point(396, 46);
            this.imagePictureBox2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.imagePictureBox2.Name = "imagePictureBox2";
            this.imagePictureBox2.Size = new System.Drawing.Size(380, 430);
            this.imagePictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.imagePictureBox2.TabIndex = 8;
            this.imagePictureBox2.TabStop = false;
            this.imagePictureBox2.DragDrop += new System.Windows.Forms.DragEventHandler(this.imagePictureBox2_DragDrop);
            this.imagePictureBox2.DragEnter += new System.Windows.Forms.DragEventHandler(this.imagePictureBox2_DragEnter);
            this.imagePictureBox2.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.imagePictureBox2_MouseDoubleClick);
            // 
            // imagePictureBox1
            // 
            this.imagePictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.imagePictureBox1.Location = new System.Drawing.Point(10, 46);
            this.imagePictureBox1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.imagePictureBox1.Name = "imagePictureBox1";
            this.imagePictureBox1.Size = new System.Drawing.Size(380, 430);
            this.imagePictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.imagePictureBox1.TabIndex = 7;
            this.imagePictureBox1.TabStop = false;
            this.imagePictureBox1.DragDrop += new System.Windows.Forms.DragEventHandler(this.imagePictureBox1_DragDrop);
            this.imagePictureBox1.DragEnter += new System.Windows.Forms.DragEventHandler(this.imagePictureBox_DragEnter);
            this.imagePictureBox1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.imagePictureBox1_MouseDoubleClick);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 21);
            this.label3.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(34, 17);
            this.label3.TabIndex = 6;
            this.label3.Text = "画像";
            // 
            // panel3
            // 
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.exPropertyPanel);
            this.panel3.Controls.Add(this.panel6);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(497, 498);
            this.panel3.TabIndex = 0;
            // 
            // exPropertyPanel
            // 
            this.exPropertyPanel.Controls.Add(this.printLayoutPanel);
            this.exPropertyPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.exPropertyPanel.Location = new System.Drawing.Point(0, 170);
            this.exPropertyPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.exPropertyPanel.Name = "exPropertyPanel";
            this.exPropertyPanel.Size = new System.Drawing.Size(495, 326);
            this.exPropertyPanel.TabIndex = 13;
            // 
            // printLayoutPanel
            // 
            this.printLayoutPanel.Controls.Add(this.printLayoutNameTextBox);
            this.printLayoutPanel.Controls.Add(this.label7);
            this.printLayoutPanel.Controls.Add(this.printModeComboBox);
            this.printLayoutPanel.Controls.Add(this.label10);
            this.printLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.printLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.printLayoutPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.printLayoutPanel.Name = "printLayoutPanel";
            this.printLayoutPanel.Size = new System.Drawing.Size(495, 326);
            this.printLayoutPanel.TabIndex = 0;
            // 
            // printLayoutNameTextBox
            // 
            this.printLayoutNameTextBox.Location = new System.Drawing.Point(262, 4);
            this.printLayoutNameTextBox.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            this.printLayoutNameTextBox.Name = "printLayoutNameTextBox";
            this.printLayoutNameTextBox.Size = new System.Drawing.Size(217, 24);
            this.printLayoutNameTextBox.TabIndex = 11;
            this.printLayoutNameTextBox.TextChanged += new System.EventHandler(this.printLayoutNameTextBox_TextChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(16, 8);
            this.label7.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(215, 17);
            this.label7.TabIndex = 10;
            this.label7.Text = "Print Layout 名称（Max 32Byte）";
            // 
            // printModeComboBox
            // 
            this.printModeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.printModeComboBox.FormattingEnabled = true;
            this.printModeComboBox.Items.AddRange(new object[] {
            "番号入力呼出",
            "バーコード検索呼出",
            "文字検索呼出",
            "一覧"});
            this.printModeComboBox.Location = new System.Drawing.Point(262, 33);
            this.printModeComboBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.printModeComboBox.Name = "printModeComboBox";
            this.printModeComboBox.Size = new System.Drawing.Size(217, 25);
            this.printModeComboBox.TabIndex = 11;
            this.printModeComboBox.SelectedIndexChanged += new System.EventHandler(this.printModeComboBox_SelectedIndexChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(16, 37);
            this.label10.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(60, 17);
            this.label10.TabIndex = 10;
            this.label10.Text = "発行方式";
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.label20);
            this.panel6.Controls.Add(this.displayModePartnerComboBox);
            this.panel6.Controls.Add(this.idNumericUpDown);
            this.panel6.Controls.Add(this.label15);
            this.panel6.Controls.Add(this.label1);
            this.panel6.Controls.Add(this.nameTextBox);
            this.panel6.Controls.Add(this.visibleCheckBox);
            this.panel6.Controls.Add(this.formulaButton);
            this.panel6.Controls.Add(this.label2);
            this.panel6.Controls.Add(this.funcComboBox);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel6.Location = new System.Drawing.Point(0, 0);
            this.panel6.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(495, 170);
            this.panel6.TabIndex = 12;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(16, 144);
            this.label20.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(148, 17);
            this.label20.TabIndex = 15;
            this.label20.Text = "本体初期画面設定に表示";
            // 
            // displayModePartnerComboBox
            // 
            this.displayModePartnerComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.displayModePartnerComboBox.FormattingEnabled = true;
            this.displayModePartnerComboBox.Items.AddRange(new object[] {
            "自動判断",
            "強制表示",
            "強制非表示"});
            this.displayModePartnerComboBox.Location = new System.Drawing.Point(262, 142);
            this.displayModePartnerComboBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.displayModePartnerComboBox.Name = "displayModePartnerComboBox";
            this.displayModePartnerComboBox.Size = new System.Drawing.Size(217, 25);
            this.displayModePartnerComboBox.TabIndex = 14;
            this.displayModePartnerComboBox.SelectedIndexChanged += new System.EventHandler(this.displayModePartnerComboBox_SelectedIndexChanged);
            // 
            // idNumericUpDown
            // 
            this.idNumericUpDown.Location = new System.Drawing.Point(262, 18);
            this.idNumericUpDown.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.idNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.idNumericUpDown.Name = "idNumericUpDown";
            this.idNumericUpDown.Size = new System.Drawing.Size(217, 24);
            this.idNumericUpDown.TabIndex = 13;
            this.idNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.idNumericUpDown.ValueChanged += new System.EventHandler(this.idNumericUpDown_ValueChanged);
            this.idNumericUpDown.Validating += new System.ComponentModel.CancelEventHandler(this.idNumericUpDown_Validating);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(16, 20);
            this.label15.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(23, 17);
            this.label15.TabIndex = 12;
            this.label15.Text = "ID";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 52);
            this.label1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(167, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "項目名称（全角8文字まで）";
            // 
            // nameTextBox
            // 
            this.nameTextBox.Location = new System.Drawing.Point(262, 48);
            this.nameTextBox.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            this.nameTextBox.Name = "nameTextBox";
            this.nameTextBox.Size = new System.Drawing.Size(217, 24);
            this.nameTextBox.TabIndex = 1;
            this.nameTextBox.TextChanged += new System.EventHandler(this.nameTextBox_TextChanged);
            // 
            // visibleCheckBox
            // 
            this.visibleCheckBox.AutoSize = true;
            this.visibleCheckBox.Location = new System.Drawing.Point(19, 82);
            this.visibleCheckBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.visibleCheckBox.Name = "visibleCheckBox";
            this.visibleCheckBox.Size = new System.Drawing.Size(102, 21);
            this.visibleCheckBox.TabIndex = 2;
            this.visibleCheckBox.Text = "デフォルト表示";
            this.visibleCheckBox.UseVisualStyleBackColor = true;
            this.visibleCheckBox.CheckedChanged += new System.EventHandler(this.visibleCheckBox1_CheckedChanged);
            // 
            // formulaButton
            // 
            this.formulaButton.Location = new System.Drawing.Point(262, 77);
            this.formulaButton.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.formulaButton.Name = "formulaButton";
            this.formulaButton.Size = new System.Drawing.Size(217, 30);
            this.formulaButton.TabIndex = 3;
            this.formulaButton.Text = "表示条件指定";
            this.formulaButton.UseVisualStyleBackColor = true;
            this.formulaButton.Click += new System.EventHandler(this.formulaButton_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 115);
            this.label2.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(73, 17);
            this.label2.TabIndex = 4;
            this.label2.Text = "メニュー指定";
            // 
            // funcComboBox
            // 
            this.funcComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.funcComboBox.FormattingEnabled = true;
            this.funcComboBox.Location = new System.Drawing.Point(262, 111);
            this.funcComboBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.funcComboBox.Name = "funcComboBox";
            this.funcComboBox.Size = new System.Drawing.Size(217, 25);
            this.funcComboBox.TabIndex = 5;
            this.funcComboBox.SelectedIndexChanged += new System.EventHandler(this.funcComboBox_SelectedIndexChanged);
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.panel8);
            this.panel5.Controls.Add(this.panel7);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel5.Location = new System.Drawing.Point(0, 0);
            this.panel5.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(438, 500);
            this.panel5.TabIndex = 0;
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.menuDataGridView);
            this.panel8.Controls.Add(this.downbutton);
            this.panel8.Controls.Add(this.upbutton);
            this.panel8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel8.Location = new System.Drawing.Point(0, 0);
            this.panel8.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(438, 432);
            this.panel8.TabIndex = 4;
            // 
            // menuDataGridView
            // 
            this.menuDataGridView.AllowUserToAddRows = false;
            this.menuDataGridView.AllowUserToDeleteRows = false;
            this.menuDataGridView.AllowUserToResizeColumns = false;
            this.menuDataGridView.AllowUserToResizeRows = false;
            this.menuDataGridView.BackgroundColor = System.Drawing.Color.White;
            this.menuDataGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.menuDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.menuDataGridView.ColumnHeadersVisible = false;
            this.menuDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1});
            this.menuDataGridView.Dock = System.Windows.Forms.DockStyle.Left;
            this.menuDataGridView.Location = new System.Drawing.Point(0, 0);
            this.menuDataGridView.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            this.menuDataGridView.MultiSelect = false;
            this.menuDataGridView.Name = "menuDataGridView";
            this.menuDataGridView.ReadOnly = true;
            this.menuDataGridView.RowHeadersVisible = false;
            this.menuDataGridView.RowTemplate.Height = 25;
            this.menuDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.menuDataGridView.Size = new System.Drawing.Size(371, 432);
            this.menuDataGridView.TabIndex = 3;
            this.menuDataGridView.SelectionChanged += new System.EventHandler(this.menuDataGridView_SelectionChanged);
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column1.HeaderText = "Column1";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            // 
            // downbutton
            // 
            this.downbutton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.downbutton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.downbutton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.downbutton.Location = new System.Drawing.Point(381, 212);
            this.downbutton.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            this.downbutton.Name = "downbutton";
            this.downbutton.Size = new System.Drawing.Size(50, 56);
            this.downbutton.TabIndex = 2;
            this.downbutton.UseVisualStyleBackColor = true;
            this.downbutton.Click += new System.EventHandler(this.downbutton_Click);
            // 
            // upbutton
            // 
            this.upbutton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.upbutton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.upbutton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.upbutton.Location = new System.Drawing.Point(381, 153);
            this.upbutton.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            this.upbutton.Name = "upbutton";
            this.upbutton.Size = new System.Drawing.Size(50, 56);
            this.upbutton.TabIndex = 1;
            this.upbutton.UseVisualStyleBackColor = true;
            this.upbutton.Click += new System.EventHandler(this.upbutton_Click);
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.clearAllButton);
            this.panel7.Controls.Add(this.deleteMenuButton);
            this.panel7.Controls.Add(this.newMenuButton);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel7.Location = new System.Drawing.Point(0, 432);
            this.panel7.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(438, 68);
            this.panel7.TabIndex = 3;
            // 
            // clearAllButton
            // 
            this.clearAllButton.Location = new System.Drawing.Point(253, 9);
            this.clearAllButton.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            this.clearAllButton.Name = "clearAllButton";
            this.clearAllButton.Size = new System.Drawing.Size(119, 51);
            this.clearAllButton.TabIndex = 2;
            this.clearAllButton.Text = "全クリア";
            this.clearAllButton.UseVisualStyleBackColor = true;
            this.clearAllButton.Click += new System.EventHandler(this.clearAllButton_Click);
            // 
            // deleteMenuButton
            // 
            this.deleteMenuButton.Location = new System.Drawing.Point(126, 9);
            this.deleteMenuButton.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            this.deleteMenuButton.Name = "deleteMenuButton";
            this.deleteMenuButton.Size = new System.Drawing.Size(119, 51);
            this.deleteMenuButton.TabIndex = 1;
            this.deleteMenuButton.Text = "削除";
            this.deleteMenuButton.UseVisualStyleBackColor = true;
            this.deleteMenuButton.Click += new System.EventHandler(this.deleteMenuButton_Click);
            // 
            // newMenuButton
            // 
            this.newMenuButton.Location = new System.Drawing.Point(-1, 9);
            this.newMenuButton.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            this.newMenuButton.Name = "newMenuButton";
            this.newMenuButton.Size = new System.Drawing.Size(119, 51);
            this.newMenuButton.TabIndex = 0;
            this.newMenuButton.Text = "新規作成";
            this.newMenuButton.UseVisualStyleBackColor = true;
            this.newMenuButton.Click += new System.EventHandler(this.newMenuButton_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.okButton);
            this.panel2.Controls.Add(this.saveFileButton);
            this.panel2.Controls.Add(this.sendButton);
            this.panel2.Controls.Add(this.useDefaultButton);
            this.panel2.Controls.Add(this.openFileButton);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1718, 65);
            this.panel2.TabIndex = 0;
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(476, 1);
            this.okButton.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(71, 51);
            this.okButton.TabIndex = 5;
            this.okButton.Text = "保存";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // saveFileButton
            // 
            this.saveFileButton.Location = new System.Drawing.Point(325, 1);
            this.saveFileButton.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            this.saveFileButton.Name = "saveFileButton";
            this.saveFileButton.Size = new System.Drawing.Size(140, 51);
            this.saveFileButton.TabIndex = 4;
            this.saveFileButton.Text = "メニューファイルを保存";
            this.saveFileButton.UseVisualStyleBackColor = true;
            this.saveFileButton.Click += new System.EventHandler(this.saveFileButton_Click);
            // 
            // sendButton
            // 
            this.sendButton.Location = new System.Drawing.Point(557, 0);
            this.sendButton.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            this.sendButton.Name = "sendButton";
            this.sendButton.Size = new System.Drawing.Size(67, 51);
            this.sendButton.TabIndex = 3;
            this.sendButton.Text = "送信";
            this.sendButton.UseVisualStyleBackColor = true;
            this.sendButton.Visible = false;
            this.sendButton.Click += new System.EventHandler(this.sendButton_Click);
            // 
            // useDefaultButton
            // 
            this.useDefaultButton.Location = new System.Drawing.Point(160, 1);
            this.useDefaultButton.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            this.useDefaultButton.Name = "useDefaultButton";
            this.useDefaultButton.Size = new System.Drawing.Size(155, 51);
            this.useDefaultButton.TabIndex = 2;
            this.useDefaultButton.Text = "デフォルトメニューを読込み";
            this.useDefaultButton.UseVisualStyleBackColor = true;
            this.useDefaultButton.Click += new System.EventHandler(this.useDefaultButton_Click);
            // 
            // openFileButton
            // 
            this.openFileButton.Location = new System.Drawing.Point(0, 1);
            this.openFileButton.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            this.openFileButton.Name = "openFileButton";
            this.openFileButton.Size = new System.Drawing.Size(150, 51);
            this.openFileButton.TabIndex = 1;
            this.openFileButton.Text = "既存メニューファイルを開く";
            this.openFileButton.UseVisualStyleBackColor = true;
            this.openFileButton.Click += new System.EventHandler(this.openFileButton_Click);
            // 
            // pageTextBox
            // 
            this.pageTextBox.Location = new System.Drawing.Point(262, 91);
            this.pageTextBox.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            this.pageTextBox.MaxLength = 4;
            this.pageTextBox.Name = "pageTextBox";
            this.pageTextBox.Size = new System.Drawing.Size(217, 24);
            this.pageTextBox.TabIndex = 5;
            this.pageTextBox.TextChanged += new System.EventHandler(this.pageTextBox_TextChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(16, 93);
            this.label9.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(156, 17);
            this.label9.TabIndex = 4;
            this.label9.Text = "印字枚数固定：(0は入力)";
            // 
            // presetNoPanel
            // 
            this.presetNoPanel.Controls.Add(this.maxtextBox);
            this.presetNoPanel.Controls.Add(this.label18);
            this.presetNoPanel.Controls.Add(this.mintextBox);
            this.presetNoPanel.Controls.Add(this.pageTextBox);
            this.presetNoPanel.Controls.Add(this.label17);
            this.presetNoPanel.Controls.Add(this.label9);
            this.presetNoPanel.Controls.Add(this.presetNoTextBox);
            this.presetNoPanel.Controls.Add(this.label8);
            this.presetNoPanel.Location = new System.Drawing.Point(1376, 65);
            this.presetNoPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.presetNoPanel.Name = "presetNoPanel";
            this.presetNoPanel.Size = new System.Drawing.Size(498, 124);
            this.presetNoPanel.TabIndex = 1;
            // 
            // maxtextBox
            // 
            this.maxtextBox.Location = new System.Drawing.Point(262, 62);
            this.maxtextBox.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            this.maxtextBox.Name = "maxtextBox";
            this.maxtextBox.Size = new System.Drawing.Size(217, 24);
            this.maxtextBox.TabIndex = 7;
            this.maxtextBox.TextChanged += new System.EventHandler(this.maxtextBox_TextChanged);
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(16, 66);
            this.label18.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(47, 17);
            this.label18.TabIndex = 6;
            this.label18.Text = "Max：";
            // 
            // mintextBox
            // 
            this.mintextBox.Location = new System.Drawing.Point(262, 33);
            this.mintextBox.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            this.mintextBox.Name = "mintextBox";
            this.mintextBox.Size = new System.Drawing.Size(217, 24);
            this.mintextBox.TabIndex = 5;
            this.mintextBox.TextChanged += new System.EventHandler(this.mintextBox_TextChanged);
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(16, 37);
            this.label17.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(43, 17);
            this.label17.TabIndex = 4;
            this.label17.Text = "Min：";
            // 
            // presetNoTextBox
            // 
            this.presetNoTextBox.Location = new System.Drawing.Point(262, 4);
            this.presetNoTextBox.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            this.presetNoTextBox.Name = "presetNoTextBox";
            this.presetNoTextBox.Size = new System.Drawing.Size(217, 24);
            this.presetNoTextBox.TabIndex = 3;
            this.presetNoTextBox.TextChanged += new System.EventHandler(this.presetNoTextBox_TextChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(16, 8);
            this.label8.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(73, 17);
            this.label8.TabIndex = 2;
            this.label8.Text = "呼出番号：";
            // 
            // regpanel
            // 
            this.regpanel.Controls.Add(this.label5);
            this.regpanel.Controls.Add(this.printModeComboBoxEx);
            this.regpanel.Controls.Add(this.label4);
            this.regpanel.Controls.Add(this.samePresetNocheckBox);
            this.regpanel.Controls.Add(this.deleteAfterPrintcheckBox);
            this.regpanel.Controls.Add(this.itemInputcheckBox);
            this.regpanel.Controls.Add(this.testPartterncheckBox);
            this.regpanel.Controls.Add(this.multiGroupCheckBox);
            this.regpanel.Location = new System.Drawing.Point(1376, 180);
            this.regpanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.regpanel.Name = "regpanel";
            this.regpanel.Size = new System.Drawing.Size(498, 167);
            this.regpanel.TabIndex = 1;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(27, 91);
            this.label5.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(271, 17);
            this.label5.TabIndex = 8;
            this.label5.Text = "（※チェック外せる場合、登録時前データをクリア）";
            // 
            // printModeComboBoxEx
            // 
            this.printModeComboBoxEx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.printModeComboBoxEx.FormattingEnabled = true;
            this.printModeComboBoxEx.Items.AddRange(new object[] {
            "番号入力呼出",
            "バーコード検索呼出",
            "文字検索呼出",
            "一覧"});
            this.printModeComboBoxEx.Location = new System.Drawing.Point(262, 134);
            this.printModeComboBoxEx.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.printModeComboBoxEx.Name = "printModeComboBoxEx";
            this.printModeComboBoxEx.Size = new System.Drawing.Size(217, 25);
            this.printModeComboBoxEx.TabIndex = 7;
            this.printModeComboBoxEx.SelectedIndexChanged += new System.EventHandler(this.printModeComboBoxEx_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(16, 137);
            this.label4.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(60, 17);
            this.label4.TabIndex = 6;
            this.label4.Text = "発行方式";
            // 
            // samePresetNocheckBox
            // 
            this.samePresetNocheckBox.AutoSize = true;
            this.samePresetNocheckBox.Location = new System.Drawing.Point(19, 112);
            this.samePresetNocheckBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.samePresetNocheckBox.Name = "samePresetNocheckBox";
            this.samePresetNocheckBox.Size = new System.Drawing.Size(131, 21);
            this.samePresetNocheckBox.TabIndex = 4;
            this.samePresetNocheckBox.Text = "呼出番号重複許可";
            this.samePresetNocheckBox.UseVisualStyleBackColor = true;
            this.samePresetNocheckBox.CheckedChanged += new System.EventHandler(this.samePresetNocheckBox_CheckedChanged);
            // 
            // deleteAfterPrintcheckBox
            // 
            this.deleteAfterPrintcheckBox.AutoSize = true;
            this.deleteAfterPrintcheckBox.Location = new System.Drawing.Point(19, 69);
            this.deleteAfterPrintcheckBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.deleteAfterPrintcheckBox.Name = "deleteAfterPrintcheckBox";
            this.deleteAfterPrintcheckBox.Size = new System.Drawing.Size(93, 21);
            this.deleteAfterPrintcheckBox.TabIndex = 3;
            this.deleteAfterPrintcheckBox.Text = "発行後クリア";
            this.deleteAfterPrintcheckBox.UseVisualStyleBackColor = true;
            this.deleteAfterPrintcheckBox.CheckedChanged += new System.EventHandler(this.deleteAfterPrintcheckBox_CheckedChanged);
            // 
            // itemInputcheckBox
            // 
            this.itemInputcheckBox.AutoSize = true;
            this.itemInputcheckBox.Location = new System.Drawing.Point(19, 46);
            this.itemInputcheckBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.itemInputcheckBox.Name = "itemInputcheckBox";
            this.itemInputcheckBox.Size = new System.Drawing.Size(105, 21);
            this.itemInputcheckBox.TabIndex = 2;
            this.itemInputcheckBox.Text = "変更項目入力";
            this.itemInputcheckBox.UseVisualStyleBackColor = true;
            this.itemInputcheckBox.CheckedChanged += new System.EventHandler(this.itemInputcheckBox_CheckedChanged);
            // 
            // testPartterncheckBox
            // 
            this.testPartterncheckBox.AutoSize = true;
            this.testPartterncheckBox.Location = new System.Drawing.Point(19, 26);
            this.testPartterncheckBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.testPartterncheckBox.Name = "testPartterncheckBox";
            this.testPartterncheckBox.Size = new System.Drawing.Size(106, 21);
            this.testPartterncheckBox.TabIndex = 1;
            this.testPartterncheckBox.Text = "斜線区切りあり";
            this.testPartterncheckBox.UseVisualStyleBackColor = true;
            this.testPartterncheckBox.CheckedChanged += new System.EventHandler(this.testPartterncheckBox_CheckedChanged);
            // 
            // multiGroupCheckBox
            // 
            this.multiGroupCheckBox.AutoSize = true;
            this.multiGroupCheckBox.Location = new System.Drawing.Point(19, 5);
            this.multiGroupCheckBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.multiGroupCheckBox.Name = "multiGroupCheckBox";
            this.multiGroupCheckBox.Size = new System.Drawing.Size(105, 21);
            this.multiGroupCheckBox.TabIndex = 0;
            this.multiGroupCheckBox.Text = "複数登録許可";
            this.multiGroupCheckBox.UseVisualStyleBackColor = true;
            this.multiGroupCheckBox.CheckedChanged += new System.EventHandler(this.multiGroupCheckBox_CheckedChanged);
            // 
            // custPanel
            // 
            this.custPanel.Controls.Add(this.methodComboBox);
            this.custPanel.Controls.Add(this.label6);
            this.custPanel.Location = new System.Drawing.Point(1376, 357);
            this.custPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.custPanel.Name = "custPanel";
            this.custPanel.Size = new System.Drawing.Size(498, 38);
            this.custPanel.TabIndex = 4;
            // 
            // methodComboBox
            // 
            this.methodComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.methodComboBox.FormattingEnabled = true;
            this.methodComboBox.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10"});
            this.methodComboBox.Location = new System.Drawing.Point(262, 4);
            this.methodComboBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.methodComboBox.Name = "methodComboBox";
            this.methodComboBox.Size = new System.Drawing.Size(217, 25);
            this.methodComboBox.TabIndex = 8;
            this.methodComboBox.SelectedIndexChanged += new System.EventHandler(this.methodComboBox_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(16, 4);
            this.label6.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(62, 17);
            this.label6.TabIndex = 2;
            this.label6.Text = "処理ID：";
            // 
            // inputPanel
            // 
            this.inputPanel.Controls.Add(this.layoutComboBox);
            this.inputPanel.Controls.Add(this.label11);
            this.inputPanel.Location = new System.Drawing.Point(1376, 401);
            this.inputPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.inputPanel.Name = "inputPanel";
            this.inputPanel.Size = new System.Drawing.Size(498, 42);
            this.inputPanel.TabIndex = 9;
            // 
            // layoutComboBox
            // 
            this.layoutComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.layoutComboBox.FormattingEnabled = true;
            this.layoutComboBox.Items.AddRange(new object[] {
            "無し"});
            this.layoutComboBox.Location = new System.Drawing.Point(262, 4);
            this.layoutComboBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.layoutComboBox.Name = "layoutComboBox";
            this.layoutComboBox.Size = new System.Drawing.Size(217, 25);
            this.layoutComboBox.TabIndex = 8;
            this.layoutComboBox.SelectedIndexChanged += new System.EventHandler(this.layoutComboBox_SelectedIndexChanged);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(16, 8);
            this.label11.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(83, 17);
            this.label11.TabIndex = 2;
            this.label11.Text = "Layout ID：";
            // 
            // groupPanel
            // 
            this.groupPanel.Controls.Add(this.groupcomboBox);
            this.groupPanel.Controls.Add(this.label12);
            this.groupPanel.Location = new System.Drawing.Point(1376, 450);
            this.groupPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupPanel.Name = "groupPanel";
            this.groupPanel.Size = new System.Drawing.Size(498, 42);
            this.groupPanel.TabIndex = 10;
            // 
            // groupcomboBox
            // 
            this.groupcomboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.groupcomboBox.FormattingEnabled = true;
            this.groupcomboBox.Items.AddRange(new object[] {
            "全分類"});
            this.groupcomboBox.Location = new System.Drawing.Point(262, 4);
            this.groupcomboBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupcomboBox.Name = "groupcomboBox";
            this.groupcomboBox.Size = new System.Drawing.Size(217, 25);
            this.groupcomboBox.TabIndex = 8;
            this.groupcomboBox.SelectedIndexChanged += new System.EventHandler(this.groupcomboBox_SelectedIndexChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(16, 8);
            this.label12.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(62, 17);
            this.label12.TabIndex = 2;
            this.label12.Text = "分類ID：";
            // 
            // setPanel
            // 
            this.setPanel.Controls.Add(this.setPrintComboBox);
            this.setPanel.Controls.Add(this.label14);
            this.setPanel.Controls.Add(this.setcomboBox);
            this.setPanel.Controls.Add(this.label13);
            this.setPanel.Location = new System.Drawing.Point(1376, 497);
            this.setPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.setPanel.Name = "setPanel";
            this.setPanel.Size = new System.Drawing.Size(498, 77);
            this.setPanel.TabIndex = 11;
            // 
            // setPrintComboBox
            // 
            this.setPrintComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.setPrintComboBox.FormattingEnabled = true;
            this.setPrintComboBox.Items.AddRange(new object[] {
            "部単位",
            "商品単位"});
            this.setPrintComboBox.Location = new System.Drawing.Point(262, 33);
            this.setPrintComboBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.setPrintComboBox.Name = "setPrintComboBox";
            this.setPrintComboBox.Size = new System.Drawing.Size(217, 25);
            this.setPrintComboBox.TabIndex = 10;
            this.setPrintComboBox.SelectedIndexChanged += new System.EventHandler(this.setPrintComboBox_SelectedIndexChanged);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(16, 36);
            this.label14.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(73, 17);
            this.label14.TabIndex = 9;
            this.label14.Text = "発行方式：";
            // 
            // setcomboBox
            // 
            this.setcomboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.setcomboBox.FormattingEnabled = true;
            this.setcomboBox.Items.AddRange(new object[] {
            "全セット"});
            this.setcomboBox.Location = new System.Drawing.Point(262, 4);
            this.setcomboBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.setcomboBox.Name = "setcomboBox";
            this.setcomboBox.Size = new System.Drawing.Size(217, 25);
            this.setcomboBox.TabIndex = 8;
            this.setcomboBox.SelectedIndexChanged += new System.EventHandler(this.setcomboBox_SelectedIndexChanged);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(16, 8);
            this.label13.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(64, 17);
            this.label13.TabIndex = 2;
            this.label13.Text = "セットID：";
            // 
            // custLytPanel
            // 
            this.custLytPanel.Controls.Add(this.custLytComboBox);
            this.custLytPanel.Controls.Add(this.label19);
            this.custLytPanel.Location = new System.Drawing.Point(1309, 4);
            this.custLytPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.custLytPanel.Name = "custLytPanel";
            this.custLytPanel.Size = new System.Drawing.Size(498, 38);
            this.custLytPanel.TabIndex = 12;
            // 
            // custLytComboBox
            // 
            this.custLytComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.custLytComboBox.FormattingEnabled = true;
            this.custLytComboBox.Items.AddRange(new object[] {
            "ユーザ定義Layout1",
            "ユーザ定義Layout2",
            "ユーザ定義Layout3",
            "ユーザ定義Layout4",
            "ユーザ定義Layout5",
            "ユーザ定義Layout6",
            "ユーザ定義Layout7",
            "ユーザ定義Layout8",
            "ユーザ定義Layout9",
            "ユーザ定義Layout10"});
            this.custLytComboBox.Location = new System.Drawing.Point(262, 4);
            this.custLytComboBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.custLytComboBox.Name = "custLytComboBox";
            this.custLytComboBox.Size = new System.Drawing.Size(217, 25);
            this.custLytComboBox.TabIndex = 8;
            this.custLytComboBox.SelectedIndexChanged += new System.EventHandler(this.custLytComboBox_SelectedIndexChanged);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(16, 4);
            this.label19.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(123, 17);
            this.label19.TabIndex = 2;
            this.label19.Text = "ユーザ定義Layout：";
            // 
            // PrinterMenuForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1886, 596);
            this.Controls.Add(this.custLytPanel);
            this.Controls.Add(this.presetNoPanel);
            this.Controls.Add(this.regpanel);
            this.Controls.Add(this.setPanel);
            this.Controls.Add(this.groupPanel);
            this.Controls.Add(this.inputPanel);
            this.Controls.Add(this.custPanel);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Meiryo UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            this.Name = "PrinterMenuForm";
            this.Text = "本体メニュー設定";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PrinterMenuForm_FormClosing);
            this.Load += new System.EventHandler(this.PrinterMenuForm_Load);
            this.panel1.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.propertyPanel.ResumeLayout(false);
            this.panel9.ResumeLayout(false);
            this.panel9.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imagePictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imagePictureBox1)).EndInit();
            this.panel3.ResumeLayout(false);
            this.exPropertyPanel.ResumeLayout(false);
            this.printLayoutPanel.ResumeLayout(false);
            this.printLayoutPanel.PerformLayout();
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.idNumericUpDown)).EndInit();
            this.panel5.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.menuDataGridView)).EndInit();
            this.panel7.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.presetNoPanel.ResumeLayout(false);
            this.presetNoPanel.PerformLayout();
            this.regpanel.ResumeLayout(false);
            this.regpanel.PerformLayout();
            this.custPanel.ResumeLayout(false);
            this.custPanel.PerformLayout();
            this.inputPanel.ResumeLayout(false);
            this.inputPanel.PerformLayout();
            this.groupPanel.ResumeLayout(false);
            this.groupPanel.PerformLayout();
            this.setPanel.ResumeLayout(false);
            this.setPanel.PerformLayout();
            this.custLytPanel.ResumeLayout(false);
            this.custLytPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel propertyPanel;
        private System.Windows.Forms.Panel panel5;
        private PartnerToolsButton downbutton;
        private PartnerToolsButton upbutton;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.DataGridView menuDataGridView;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Button clearAllButton;
        private System.Windows.Forms.Button deleteMenuButton;
        private System.Windows.Forms.Button newMenuButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button saveFileButton;
        private System.Windows.Forms.Button sendButton;
        private System.Windows.Forms.Button useDefaultButton;
        private System.Windows.Forms.Button openFileButton;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label1;
        private AllowDropPictureBox imagePictureBox1;
        private System.Windows.Forms.Label label3;
        private PartnerComboBox funcComboBox;
        private System.Windows.Forms.Label label2;
        private PartnerFormulaButton formulaButton;
        private System.Windows.Forms.CheckBox visibleCheckBox;
        private System.Windows.Forms.TextBox nameTextBox;
        private System.Windows.Forms.Panel regpanel;
        private PartnerComboBox printModeComboBoxEx;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox samePresetNocheckBox;
        private System.Windows.Forms.CheckBox deleteAfterPrintcheckBox;
        private System.Windows.Forms.CheckBox itemInputcheckBox;
        private System.Windows.Forms.CheckBox testPartterncheckBox;
        private System.Windows.Forms.CheckBox multiGroupCheckBox;
        private System.Windows.Forms.Panel printLayoutPanel;
        private System.Windows.Forms.Panel presetNoPanel;
        private System.Windows.Forms.TextBox pageTextBox;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox presetNoTextBox;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox printLayoutNameTextBox;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.Panel panel6;
        private PartnerComboBox printModeComboBox;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Panel exPropertyPanel;
        private System.Windows.Forms.Panel custPanel;
        private System.Windows.Forms.Label label6;
        private PartnerComboBox methodComboBox;
        private System.Windows.Forms.Panel inputPanel;
        private PartnerComboBox layoutComboBox;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Panel groupPanel;
        private PartnerComboBox groupcomboBox;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Panel setPanel;
        private PartnerComboBox setPrintComboBox;
        private System.Windows.Forms.Label label14;
        private PartnerComboBox setcomboBox;
        private System.Windows.Forms.Label label13;
        private PartnerNumericUpDown idNumericUpDown;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        private AllowDropPictureBox imagePictureBox2;
        private System.Windows.Forms.TextBox maxtextBox;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox mintextBox;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Panel custLytPanel;
        private PartnerComboBox custLytComboBox;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label20;
        private PartnerComboBox displayModePartnerComboBox;
    }
}

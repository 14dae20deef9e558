namespace neoXPartner
{
    partial class LabelManagerForm
    {
        /// <summary>
        /// 必要なデザイナー変数です。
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LabelManagerForm));
            this.labelListDataGridView = new neoXPartner.LabelView();
            this.Column1 = new System.Windows.Forms.DataGridViewImageColumn();
            this.Labels = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteLabelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.saveFileButton = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.userRadioButton = new System.Windows.Forms.RadioButton();
            this.freeSizeRadioButton = new System.Windows.Forms.RadioButton();
            this.labelsComboBox = new neoXPartner.PartnerComboBox();
            this.dalvenexRadioButton = new System.Windows.Forms.RadioButton();
            this.okButton = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.rotImageButton = new System.Windows.Forms.Button();
            this.setMarginButton = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.labelProButton = new System.Windows.Forms.Button();
            this.imagePictureBox = new neoXPartner.PartnerImageBox();
            this.captionTextBox = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.widthNumericUpDown = new neoXPartner.PartnerNumericUpDown();
            this.heightNumericUpDown = new neoXPartner.PartnerNumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.gapNumericUpDown = new neoXPartner.PartnerNumericUpDown();
            this.labelTypeComboBox = new neoXPartner.PartnerComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.labelMarkNumericUpDown = new neoXPartner.PartnerNumericUpDown();
            this.label17 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.openBackImageButton = new System.Windows.Forms.Button();
            this.printDarkNumericUpDown = new neoXPartner.PartnerNumericUpDown();
            this.removeBackImageButton = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.upButton = new neoXPartner.PartnerToolsButton();
            this.downButton = new neoXPartner.PartnerToolsButton();
            ((System.ComponentModel.ISupportInitialize)(this.labelListDataGridView)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imagePictureBox)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.widthNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.heightNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gapNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelMarkNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.printDarkNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // labelListDataGridView
            // 
            this.labelListDataGridView.AllowUserToAddRows = false;
            this.labelListDataGridView.AllowUserToDeleteRows = false;
            this.labelListDataGridView.AllowUserToResizeColumns = false;
            this.labelListDataGridView.AllowUserToResizeRows = false;
            this.labelListDataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.labelListDataGridView.BackgroundColor = System.Drawing.Color.White;
            this.labelListDataGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.labelListDataGridView.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            this.labelListDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.labelListDataGridView.ColumnHeadersVisible = false;
            this.labelListDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Labels});
            this.labelListDataGridView.ContextMenuStrip = this.contextMenuStrip1;
            this.labelListDataGridView.Location = new System.Drawing.Point(14, 49);
            this.labelListDataGridView.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.labelListDataGridView.MultiSelect = false;
            this.labelListDataGridView.Name = "labelListDataGridView";
            this.labelListDataGridView.ReadOnly = true;
            this.labelListDataGridView.RowHeadersVisible = false;
            this.labelListDataGridView.RowTemplate.Height = 23;
            this.labelListDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.labelListDataGridView.ShowCellErrors = false;
            this.labelListDataGridView.ShowEditingIcon = false;
            this.labelListDataGridView.ShowRowErrors = false;
            this.labelListDataGridView.Size = new System.Drawing.Size(280, 796);
            this.labelListDataGridView.TabIndex = 1;
            this.labelListDataGridView.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.labelListDataGridView_CellMouseEnter);
            this.labelListDataGridView.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.labelListDataGridView_CellMouseLeave);
            this.labelListDataGridView.RowStateChanged += new System.Windows.Forms.DataGridViewRowStateChangedEventHandler(this.labelListDataGridView_RowStateChanged);
            // 
            // Column1
            // 
            this.Column1.Frozen = true;
            this.Column1.HeaderText = "Column1";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Column1.Width = 20;
            // 
            // Labels
            // 
            this.Labels.HeaderText = "Column1";
            this.Labels.Name = "Labels";
            this.Labels.ReadOnly = true;
            this.Labels.Width = 200;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteLabelToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(101, 26);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // deleteLabelToolStripMenuItem
            // 
            this.deleteLabelToolStripMenuItem.Name = "deleteLabelToolStripMenuItem";
            this.deleteLabelToolStripMenuItem.Size = new System.Drawing.Size(100, 22);
            this.deleteLabelToolStripMenuItem.Text = "削除";
            this.deleteLabelToolStripMenuItem.Click += new System.EventHandler(this.deleteLabelToolStripMenuItem_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.saveFileButton);
            this.panel1.Controls.Add(this.groupBox2);
            this.panel1.Controls.Add(this.okButton);
            this.panel1.Controls.Add(this.groupBox4);
            this.panel1.Location = new System.Drawing.Point(302, 4);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(548, 854);
            this.panel1.TabIndex = 2;
            // 
            // saveFileButton
            // 
            this.saveFileButton.Location = new System.Drawing.Point(384, 136);
            this.saveFileButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.saveFileButton.Name = "saveFileButton";
            this.saveFileButton.Size = new System.Drawing.Size(158, 29);
            this.saveFileButton.TabIndex = 10;
            this.saveFileButton.Text = "Save File";
            this.saveFileButton.UseVisualStyleBackColor = true;
            this.saveFileButton.Visible = false;
            this.saveFileButton.Click += new System.EventHandler(this.saveFileButton_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.groupBox3);
            this.groupBox2.Controls.Add(this.labelsComboBox);
            this.groupBox2.Controls.Add(this.dalvenexRadioButton);
            this.groupBox2.Location = new System.Drawing.Point(21, 4);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupBox2.Size = new System.Drawing.Size(338, 152);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "ラベル新規追加";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.userRadioButton);
            this.groupBox3.Controls.Add(this.freeSizeRadioButton);
            this.groupBox3.Location = new System.Drawing.Point(31, 69);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupBox3.Size = new System.Drawing.Size(284, 75);
            this.groupBox3.TabIndex = 4;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "ユーザ定義";
            // 
            // userRadioButton
            // 
            this.userRadioButton.AutoSize = true;
            this.userRadioButton.Location = new System.Drawing.Point(18, 20);
            this.userRadioButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.userRadioButton.Name = "userRadioButton";
            this.userRadioButton.Size = new System.Drawing.Size(77, 19);
            this.userRadioButton.TabIndex = 2;
            this.userRadioButton.TabStop = true;
            this.userRadioButton.Text = "通常ラベル";
            this.userRadioButton.UseVisualStyleBackColor = true;
            this.userRadioButton.CheckedChanged += new System.EventHandler(this.userRadioButton_CheckedChanged);
            // 
            // freeSizeRadioButton
            // 
            this.freeSizeRadioButton.AutoSize = true;
            this.freeSizeRadioButton.Location = new System.Drawing.Point(18, 41);
            this.freeSizeRadioButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.freeSizeRadioButton.Name = "freeSizeRadioButton";
            this.freeSizeRadioButton.Size = new System.Drawing.Size(107, 19);
            this.freeSizeRadioButton.TabIndex = 3;
            this.freeSizeRadioButton.TabStop = true;
            this.freeSizeRadioButton.Text = "フリーサイズラベル";
            this.freeSizeRadioButton.UseVisualStyleBackColor = true;
            this.freeSizeRadioButton.CheckedChanged += new System.EventHandler(this.freeSizeRadioButton_CheckedChanged);
            // 
            // labelsComboBox
            // 
            this.labelsComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.labelsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.labelsComboBox.DropDownWidth = 250;
            this.labelsComboBox.FormattingEnabled = true;
            this.labelsComboBox.Location = new System.Drawing.Point(54, 36);
            this.labelsComboBox.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.labelsComboBox.Name = "labelsComboBox";
            this.labelsComboBox.Size = new System.Drawing.Size(261, 24);
            this.labelsComboBox.TabIndex = 1;
            this.labelsComboBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.labelsComboBox_DrawItem);
            this.labelsComboBox.SelectedIndexChanged += new System.EventHandler(this.labelsComboBox_SelectedIndexChanged);
            this.labelsComboBox.EnabledChanged += new System.EventHandler(this.labelsComboBox_EnabledChanged);
            // 
            // dalvenexRadioButton
            // 
            this.dalvenexRadioButton.AutoSize = true;
            this.dalvenexRadioButton.Location = new System.Drawing.Point(31, 15);
            this.dalvenexRadioButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.dalvenexRadioButton.Name = "dalvenexRadioButton";
            this.dalvenexRadioButton.Size = new System.Drawing.Size(143, 19);
            this.dalvenexRadioButton.TabIndex = 0;
            this.dalvenexRadioButton.TabStop = true;
            this.dalvenexRadioButton.Text = "新盛標準ラベルから選択";
            this.dalvenexRadioButton.UseVisualStyleBackColor = true;
            this.dalvenexRadioButton.CheckedChanged += new System.EventHandler(this.dalvenexRadioButton_CheckedChanged);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(384, 12);
            this.okButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(158, 116);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "上书保存";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.button4_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.rotImageButton);
            this.groupBox4.Controls.Add(this.setMarginButton);
            this.groupBox4.Controls.Add(this.label5);
            this.groupBox4.Controls.Add(this.labelProButton);
            this.groupBox4.Controls.Add(this.imagePictureBox);
            this.groupBox4.Controls.Add(this.captionTextBox);
            this.groupBox4.Controls.Add(this.label13);
            this.groupBox4.Controls.Add(this.groupBox1);
            this.groupBox4.Controls.Add(this.label23);
            this.groupBox4.Controls.Add(this.openBackImageButton);
            this.groupBox4.Controls.Add(this.printDarkNumericUpDown);
            this.groupBox4.Controls.Add(this.removeBackImageButton);
            this.groupBox4.Location = new System.Drawing.Point(21, 166);
            this.groupBox4.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupBox4.Size = new System.Drawing.Size(520, 675);
            this.groupBox4.TabIndex = 2;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "ラベル情報";
            // 
            // rotImageButton
            // 
            this.rotImageButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.rotImageButton.Image = ((System.Drawing.Image)(resources.GetObject("rotImageButton.Image")));
            this.rotImageButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rotImageButton.Location = new System.Drawing.Point(477, 209);
            this.rotImageButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.rotImageButton.Name = "rotImageButton";
            this.rotImageButton.Size = new System.Drawing.Size(30, 32);
            this.rotImageButton.TabIndex = 9;
            this.rotImageButton.UseVisualStyleBackColor = true;
            this.rotImageButton.Click += new System.EventHandler(this.rotImageButton_Click);
            // 
            // setMarginButton
            // 
            this.setMarginButton.Location = new System.Drawing.Point(322, 21);
            this.setMarginButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.setMarginButton.Name = "setMarginButton";
            this.setMarginButton.Size = new System.Drawing.Size(184, 29);
            this.setMarginButton.TabIndex = 6;
            this.setMarginButton.Text = "ライナレスラベル設定値に";
            this.setMarginButton.UseVisualStyleBackColor = true;
            this.setMarginButton.Click += new System.EventHandler(this.setMarginButton_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label5.Location = new System.Drawing.Point(10, 217);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(59, 15);
            this.label5.TabIndex = 6;
            this.label5.Text = "ラベル背景";
            // 
            // labelProButton
            // 
            this.labelProButton.Location = new System.Drawing.Point(287, 177);
            this.labelProButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.labelProButton.Name = "labelProButton";
            this.labelProButton.Size = new System.Drawing.Size(220, 29);
            this.labelProButton.TabIndex = 5;
            this.labelProButton.Text = "詳細設定";
            this.labelProButton.UseVisualStyleBackColor = true;
            this.labelProButton.Click += new System.EventHandler(this.labelProButton_Click);
            // 
            // imagePictureBox
            // 
            this.imagePictureBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.imagePictureBox.Image = null;
            this.imagePictureBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.imagePictureBox.Location = new System.Drawing.Point(13, 249);
            this.imagePictureBox.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.imagePictureBox.Name = "imagePictureBox";
            this.imagePictureBox.Size = new System.Drawing.Size(494, 416);
            this.imagePictureBox.TabIndex = 3;
            this.imagePictureBox.TabStop = false;
            // 
            // captionTextBox
            // 
            this.captionTextBox.Location = new System.Drawing.Point(54, 24);
            this.captionTextBox.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.captionTextBox.Name = "captionTextBox";
            this.captionTextBox.Size = new System.Drawing.Size(261, 23);
            this.captionTextBox.TabIndex = 1;
            this.captionTextBox.TextChanged += new System.EventHandler(this.captionTextBox_TextChanged);
            this.captionTextBox.Leave += new System.EventHandler(this.captionTextBox_Leave);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label13.Location = new System.Drawing.Point(15, 27);
            this.label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(31, 15);
            this.label13.TabIndex = 0;
            this.label13.Text = "名称";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.widthNumericUpDown);
            this.groupBox1.Controls.Add(this.heightNumericUpDown);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.gapNumericUpDown);
            this.groupBox1.Controls.Add(this.labelTypeComboBox);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.labelMarkNumericUpDown);
            this.groupBox1.Controls.Add(this.label17);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label14);
            this.groupBox1.Location = new System.Drawing.Point(13, 55);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupBox1.Size = new System.Drawing.Size(495, 113);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "ラベルサイズ設定（単位：mm）";
            // 
            // widthNumericUpDown
            // 
            this.widthNumericUpDown.DecimalPlaces = 1;
            this.widthNumericUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.widthNumericUpDown.Location = new System.Drawing.Point(139, 50);
            this.widthNumericUpDown.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.widthNumericUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.widthNumericUpDown.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.widthNumericUpDown.Name = "widthNumericUpDown";
            this.widthNumericUpDown.Size = new System.Drawing.Size(99, 23);
            this.widthNumericUpDown.TabIndex = 6;
            this.widthNumericUpDown.ValueChanged += new System.EventHandler(this.widthNumericUpDown_ValueChanged);
            // 
            // heightNumericUpDown
            // 
            this.heightNumericUpDown.DecimalPlaces = 1;
            this.heightNumericUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.heightNumericUpDown.Location = new System.Drawing.Point(391, 50);
            this.heightNumericUpDown.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.heightNumericUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.heightNumericUpDown.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.heightNumericUpDown.Name = "heightNumericUpDown";
            this.heightNumericUpDown.Size = new System.Drawing.Size(99, 23);
            this.heightNumericUpDown.TabIndex = 9;
            this.heightNumericUpDown.ValueChanged += new System.EventHandler(this.heightNumericUpDown_ValueChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(14, 53);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(47, 15);
            this.label2.TabIndex = 4;
            this.label2.Text = "ラベル幅";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label7.Location = new System.Drawing.Point(14, 26);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(61, 15);
            this.label7.TabIndex = 0;
            this.label7.Text = "ラベルタイプ";
            // 
            // gapNumericUpDown
            // 
            this.gapNumericUpDown.DecimalPlaces = 1;
            this.gapNumericUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.gapNumericUpDown.Location = new System.Drawing.Point(391, 22);
            this.gapNumericUpDown.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.gapNumericUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.gapNumericUpDown.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.gapNumericUpDown.Name = "gapNumericUpDown";
            this.gapNumericUpDown.Size = new System.Drawing.Size(99, 23);
            this.gapNumericUpDown.TabIndex = 3;
            this.gapNumericUpDown.ValueChanged += new System.EventHandler(this.gapNumericUpDown_ValueChanged);
            // 
            // labelTypeComboBox
            // 
            this.labelTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.labelTypeComboBox.FormattingEnabled = true;
            this.labelTypeComboBox.Items.AddRange(new object[] {
            "裏マーク",
            "ギャップ",
            "マークなし"});
            this.labelTypeComboBox.Location = new System.Drawing.Point(139, 22);
            this.labelTypeComboBox.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.labelTypeComboBox.Name = "labelTypeComboBox";
            this.labelTypeComboBox.Size = new System.Drawing.Size(98, 23);
            this.labelTypeComboBox.TabIndex = 1;
            this.labelTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.labelTypeComboBox_SelectedIndexChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label9.Location = new System.Drawing.Point(15, 81);
            this.label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(130, 15);
            this.label9.TabIndex = 10;
            this.label9.Text = "裏マークの位置(0～300)";
            // 
            // labelMarkNumericUpDown
            // 
            this.labelMarkNumericUpDown.DecimalPlaces = 1;
            this.labelMarkNumericUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.labelMarkNumericUpDown.Location = new System.Drawing.Point(184, 79);
            this.labelMarkNumericUpDown.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.labelMarkNumericUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.labelMarkNumericUpDown.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.labelMarkNumericUpDown.Name = "labelMarkNumericUpDown";
            this.labelMarkNumericUpDown.Size = new System.Drawing.Size(99, 23);
            this.labelMarkNumericUpDown.TabIndex = 11;
            this.labelMarkNumericUpDown.ValueChanged += new System.EventHandler(this.labelMarkNumericUpDown_ValueChanged);
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label17.Location = new System.Drawing.Point(322, 53);
            this.label17.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(27, 15);
            this.label17.TabIndex = 8;
            this.label17.Text = "長さ";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(259, 53);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(47, 15);
            this.label1.TabIndex = 7;
            this.label1.Text = "ラベル長";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label8.Location = new System.Drawing.Point(259, 26);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(96, 15);
            this.label8.TabIndex = 2;
            this.label8.Text = "ギャップ幅(0～10)";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label14.Location = new System.Drawing.Point(77, 53);
            this.label14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(19, 15);
            this.label14.TabIndex = 5;
            this.label14.Text = "幅";
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label23.Location = new System.Drawing.Point(10, 184);
            this.label23.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(106, 15);
            this.label23.TabIndex = 3;
            this.label23.Text = "印字濃度  (1～16)";
            // 
            // openBackImageButton
            // 
            this.openBackImageButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.openBackImageButton.Location = new System.Drawing.Point(287, 209);
            this.openBackImageButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.openBackImageButton.Name = "openBackImageButton";
            this.openBackImageButton.Size = new System.Drawing.Size(88, 32);
            this.openBackImageButton.TabIndex = 7;
            this.openBackImageButton.Text = "オープン";
            this.openBackImageButton.UseVisualStyleBackColor = true;
            this.openBackImageButton.Click += new System.EventHandler(this.openBackImageButton_Click);
            // 
            // printDarkNumericUpDown
            // 
            this.printDarkNumericUpDown.Location = new System.Drawing.Point(152, 182);
            this.printDarkNumericUpDown.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.printDarkNumericUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.printDarkNumericUpDown.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.printDarkNumericUpDown.Name = "printDarkNumericUpDown";
            this.printDarkNumericUpDown.Size = new System.Drawing.Size(99, 23);
            this.printDarkNumericUpDown.TabIndex = 4;
            this.printDarkNumericUpDown.ValueChanged += new System.EventHandler(this.printDarkNumericUpDown_ValueChanged);
            // 
            // removeBackImageButton
            // 
            this.removeBackImageButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.removeBackImageButton.Location = new System.Drawing.Point(382, 209);
            this.removeBackImageButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.removeBackImageButton.Name = "removeBackImageButton";
            this.removeBackImageButton.Size = new System.Drawing.Size(88, 32);
            this.removeBackImageButton.TabIndex = 8;
            this.removeBackImageButton.Text = "クリア";
            this.removeBackImageButton.UseVisualStyleBackColor = true;
            this.removeBackImageButton.Click += new System.EventHandler(this.removeBackImageButton_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(14, 18);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(59, 15);
            this.label3.TabIndex = 0;
            this.label3.Text = "ラベル編集";
            // 
            // upButton
            // 
            this.upButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.upButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.upButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.upButton.Location = new System.Drawing.Point(205, 4);
            this.upButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.upButton.Name = "upButton";
            this.upButton.Size = new System.Drawing.Size(40, 40);
            this.upButton.TabIndex = 13;
            this.upButton.UseVisualStyleBackColor = true;
            this.upButton.Click += new System.EventHandler(this.upButton_Click);
            // 
            // downButton
            // 
            this.downButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.downButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.downButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.downButton.Location = new System.Drawing.Point(253, 4);
            this.downButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.downButton.Name = "downButton";
            this.downButton.Size = new System.Drawing.Size(40, 40);
            this.downButton.TabIndex = 14;
            this.downButton.UseVisualStyleBackColor = true;
            this.downButton.Click += new System.EventHandler(this.downButton_Click);
            // 
            // LabelManagerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(862, 871);
            this.Controls.Add(this.upButton);
            this.Controls.Add(this.downButton);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.labelListDataGridView);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "LabelManagerForm";
            this.Text = "ラベル編集";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LabelManagerForm_FormClosing);
            this.Load += new System.EventHandler(this.LabelManagerForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.LabelManagerForm_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.labelListDataGridView)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imagePictureBox)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.widthNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.heightNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gapNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.labelMarkNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.printDarkNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}

namespace neoXPartner
{
    partial class LayoutControl
    {
        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナーで生成されたコード

        /// <summary> 
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.viewPanel = new System.Windows.Forms.Panel();
            this.viewShowPanel = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.sizePanel1 = new System.Windows.Forms.Panel();
            this.propertyPanel = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.xNumericUpDown = new neoXPartner.PartnerNumericUpDown();
            this.yNumericUpDown = new neoXPartner.PartnerNumericUpDown();
            this.unLockPropertyButton = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.splitter2 = new System.Windows.Forms.Splitter();
            this.panel5 = new System.Windows.Forms.Panel();
            this.sizePanel2 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.beefPanel = new System.Windows.Forms.Panel();
            this.beefInput1 = new neoXPartner.BeefInput();
            this.discPanel = new System.Windows.Forms.Panel();
            this.discountLayoutControl1 = new neoXPartner.DiscountLayoutControl();
            this.itemsPanel = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.beefButton = new System.Windows.Forms.RadioButton();
            this.itemAllButton = new neoXPartner.PartnerToolsButton();
            this.itemFindButton = new System.Windows.Forms.Button();
            this.discButton = new System.Windows.Forms.RadioButton();
            this.itemsViewButton = new System.Windows.Forms.RadioButton();
            this.itemViewlabel = new System.Windows.Forms.Label();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.layoutEditPanel = new System.Windows.Forms.Panel();
            this.layoutViewPanel = new System.Windows.Forms.Panel();
            this.selectLayoutPanel = new System.Windows.Forms.Panel();
            this.selectLayoutViewSmallButton = new System.Windows.Forms.Button();
            this.selectLayoutMenuButton = new System.Windows.Forms.Button();
            this.selectLayoutListButton = new System.Windows.Forms.Button();
            this.selectLayoutViewButton = new System.Windows.Forms.Button();
            this.selectLayoutContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.layout1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.layout2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.layoutContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.layoutPropertyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newLayoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newDiscLayoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newCopyLayoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newBeefLayoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertlayoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertDiscountLayoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertCopyLayoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertBeefLayoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cloneLayoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cloneLayoutAndPresetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteLayoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.copyToOtherLPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteFromOtherLPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.labelRotLeftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.labelRotRightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.labelRotOrgToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.labelAndItemRotLeftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.labelAndItemRotRightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.labelAndItemRotOrgToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.newChildLayoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.childLayoutContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addChildLayoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteChildLayoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.viewPanel.SuspendLayout();
            this.viewShowPanel.SuspendLayout();
            this.panel6.SuspendLayout();
            this.sizePanel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.yNumericUpDown)).BeginInit();
            this.panel5.SuspendLayout();
            this.sizePanel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.beefPanel.SuspendLayout();
            this.discPanel.SuspendLayout();
            this.panel3.SuspendLayout();
            this.layoutEditPanel.SuspendLayout();
            this.selectLayoutPanel.SuspendLayout();
            this.selectLayoutContextMenuStrip.SuspendLayout();
            this.layoutContextMenuStrip.SuspendLayout();
            this.childLayoutContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // viewPanel
            // 
            this.viewPanel.Controls.Add(this.viewShowPanel);
            this.viewPanel.Controls.Add(this.buttonPanel);
            this.viewPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.viewPanel.Location = new System.Drawing.Point(1075, 0);
            this.viewPanel.Margin = new System.Windows.Forms.Padding(4);
            this.viewPanel.Name = "viewPanel";
            this.viewPanel.Size = new System.Drawing.Size(493, 1052);
            this.viewPanel.TabIndex = 0;
            // 
            // viewShowPanel
            // 
            this.viewShowPanel.Controls.Add(this.panel6);
            this.viewShowPanel.Controls.Add(this.splitter2);
            this.viewShowPanel.Controls.Add(this.panel5);
            this.viewShowPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.viewShowPanel.Location = new System.Drawing.Point(0, 0);
            this.viewShowPanel.Margin = new System.Windows.Forms.Padding(4);
            this.viewShowPanel.Name = "viewShowPanel";
            this.viewShowPanel.Size = new System.Drawing.Size(456, 1052);
            this.viewShowPanel.TabIndex = 1;
            // 
            // panel6
            // 
            this.panel6.BackColor = System.Drawing.Color.Transparent;
            this.panel6.Controls.Add(this.sizePanel1);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel6.Location = new System.Drawing.Point(0, 0);
            this.panel6.Margin = new System.Windows.Forms.Padding(4);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(277, 1052);
            this.panel6.TabIndex = 2;
            // 
            // sizePanel1
            // 
            this.sizePanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.sizePanel1.Controls.Add(this.propertyPanel);
            this.sizePanel1.Controls.Add(this.panel2);
            this.sizePanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sizePanel1.Location = new System.Drawing.Point(0, 0);
            this.sizePanel1.Margin = new System.Windows.Forms.Padding(4);
            this.sizePanel1.Name = "sizePanel1";
            this.sizePanel1.Size = new System.Drawing.Size(277, 1052);
            this.sizePanel1.TabIndex = 2;
            // 
            // propertyPanel
            // 
            this.propertyPanel.AutoScroll = true;
            this.propertyPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyPanel.Location = new System.Drawing.Point(0, 35);
            this.propertyPanel.Margin = new System.Windows.Forms.Padding(4);
            this.propertyPanel.Name = "propertyPanel";
            this.propertyPanel.Size = new System.Drawing.Size(275, 1015);
            this.propertyPanel.TabIndex = 1;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.Transparent;
            this.panel2.Controls.Add(this.xNumericUpDown);
            this.panel2.Controls.Add(this.yNumericUpDown);
            this.panel2.Controls.Add(this.unLockPropertyButton);
            this.panel2.Controls.Add(this.label4);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.label3);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(4);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(275, 35);
            this.panel2.TabIndex = 0;
            // 
            // xNumericUpDown
            // 
            this.xNumericUpDown.Location = new System.Drawing.Point(98, 7);
            this.xNumericUpDown.Margin = new System.Windows.Forms.Padding(4);
            this.xNumericUpDown.Maximum = new decimal(new int[] {
            20000,
            0,
            0,
            0});
            this.xNumericUpDown.Minimum = new decimal(new int[] {
            20000,
            0,
            0,
            -2147483648});
            this.xNumericUpDown.Name = "xNumericUpDown";
            this.xNumericUpDown.Size = new System.Drawing.Size(80, 23);
            this.xNumericUpDown.TabIndex = 1;
            // 
            // yNumericUpDown
            // 
            this.yNumericUpDown.Location = new System.Drawing.Point(206, 7);
            this.yNumericUpDown.Margin = new System.Windows.Forms.Padding(4);
            this.yNumericUpDown.Maximum = new decimal(new int[] {
            20000,
            0,
            0,
            0});
            this.yNumericUpDown.Minimum = new decimal(new int[] {
            20000,
            0,
            0,
            -2147483648});
            this.yNumericUpDown.Name = "yNumericUpDown";
            this.yNumericUpDown.Size = new System.Drawing.Size(80, 23);
            this.yNumericUpDown.TabIndex = 3;
            // 
            // unLockPropertyButton
            // 
            this.unLockPropertyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.unLockPropertyButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.unLockPropertyButton.Location = new System.Drawing.Point(244, 2);
            this.unLockPropertyButton.Margin = new System.Windows.Forms.Padding(4);
            this.unLockPropertyButton.Name = "unLockPropertyButton";
            this.unLockPropertyButton.Size = new System.Drawing.Size(26, 28);
            this.unLockPropertyButton.TabIndex = 4;
            this.toolTip1.SetToolTip(this.unLockPropertyButton, "属性パネル分離");
            this.unLockPropertyButton.UseVisualStyleBackColor = true;
            this.unLockPropertyButton.Click += new System.EventHandler(this.unLockPropertyButton_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(180, 10);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(19, 15);
            this.label4.TabIndex = 2;
            this.label4.Text = "Y:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 10);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(51, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "プロパティ";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(74, 10);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(20, 15);
            this.label3.TabIndex = 0;
            this.label3.Text = "X:";
            // 
            // splitter2
            // 
            this.splitter2.BackColor = System.Drawing.SystemColors.Control;
            this.splitter2.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitter2.Location = new System.Drawing.Point(277, 0);
            this.splitter2.Margin = new System.Windows.Forms.Padding(4);
            this.splitter2.MinExtra = 0;
            this.splitter2.MinSize = 0;
            this.splitter2.Name = "splitter2";
            this.splitter2.Size = new System.Drawing.Size(4, 1052);
            this.splitter2.TabIndex = 1;
            this.splitter2.TabStop = false;
            this.splitter2.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter2_SplitterMoved);
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.Color.Transparent;
            this.panel5.Controls.Add(this.sizePanel2);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel5.Location = new System.Drawing.Point(281, 0);
            this.panel5.Margin = new System.Windows.Forms.Padding(4);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(175, 1052);
            this.panel5.TabIndex = 0;
            // 
            // sizePanel2
            // 
            this.sizePanel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.sizePanel2.Controls.Add(this.panel1);
            this.sizePanel2.Controls.Add(this.panel3);
            this.sizePanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sizePanel2.Location = new System.Drawing.Point(0, 0);
            this.sizePanel2.Margin = new System.Windows.Forms.Padding(4);
            this.sizePanel2.Name = "sizePanel2";
            this.sizePanel2.Size = new System.Drawing.Size(175, 1052);
            this.sizePanel2.TabIndex = 3;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.beefPanel);
            this.panel1.Controls.Add(this.discPanel);
            this.panel1.Controls.Add(this.itemsPanel);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 102);
            this.panel1.Margin = new System.Windows.Forms.Padding(4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(173, 948);
            this.panel1.TabIndex = 3;
            // 
            // beefPanel
            // 
            this.beefPanel.Controls.Add(this.beefInput1);
            this.beefPanel.Location = new System.Drawing.Point(11, 29);
            this.beefPanel.Name = "beefPanel";
            this.beefPanel.Size = new System.Drawing.Size(46, 117);
            this.beefPanel.TabIndex = 3;
            this.beefPanel.Visible = false;
            // 
            // beefInput1
            // 
            this.beefInput1.BackColor = System.Drawing.Color.White;
            this.beefInput1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.beefInput1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.beefInput1.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.beefInput1.ForeColor = System.Drawing.Color.Black;
            this.beefInput1.IsFreeBarcode = false;
            this.beefInput1.IsFreeSize = false;
            this.beefInput1.Location = new System.Drawing.Point(0, 0);
            this.beefInput1.Margin = new System.Windows.Forms.Padding(4);
            this.beefInput1.Name = "beefInput1";
            this.beefInput1.Size = new System.Drawing.Size(46, 117);
            this.beefInput1.TabIndex = 0;
            this.beefInput1.BeefDataChanged += new System.EventHandler(this.beefInput1_BeefDataChanged);
            this.beefInput1.OnlinePrint += new System.EventHandler(this.beefInput1_OnlinePrint);
            // 
            // discPanel
            // 
            this.discPanel.Controls.Add(this.discountLayoutControl1);
            this.discPanel.Location = new System.Drawing.Point(68, 32);
            this.discPanel.Margin = new System.Windows.Forms.Padding(4);
            this.discPanel.Name = "discPanel";
            this.discPanel.Size = new System.Drawing.Size(164, 1012);
            this.discPanel.TabIndex = 2;
            this.discPanel.Visible = false;
            // 
            // discountLayoutControl1
            // 
            this.discountLayoutControl1.BackColor = System.Drawing.Color.Transparent;
            this.discountLayoutControl1.CurrentGroups = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;
            this.discountLayoutControl1.DiscTreeSelectNodeText = "";
            this.discountLayoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.discountLayoutControl1.Font = new System.Drawing.Font("BIZ UDPGothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.discountLayoutControl1.ForeColor = System.Drawing.Color.Black;
            this.discountLayoutControl1.Location = new System.Drawing.Point(0, 0);
            this.discountLayoutControl1.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            this.discountLayoutControl1.Name = "discountLayoutControl1";
            this.discountLayoutControl1.NewGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;
            this.discountLayoutControl1.Size = new System.Drawing.Size(164, 1012);
            this.discountLayoutControl1.TabIndex = 0;
            // 
            // itemsPanel
            // 
            this.itemsPanel.Location = new System.Drawing.Point(35, 80);
            this.itemsPanel.Margin = new System.Windows.Forms.Padding(4);
            this.itemsPanel.Name = "itemsPanel";
            this.itemsPanel.Size = new System.Drawing.Size(158, 1015);
            this.itemsPanel.TabIndex = 1;
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.Transparent;
            this.panel3.Controls.Add(this.beefButton);
            this.panel3.Controls.Add(this.itemAllButton);
            this.panel3.Controls.Add(this.itemFindButton);
            this.panel3.Controls.Add(this.discButton);
            this.panel3.Controls.Add(this.itemsViewButton);
            this.panel3.Controls.Add(this.itemViewlabel);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Margin = new System.Windows.Forms.Padding(4);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(173, 102);
            this.panel3.TabIndex = 0;
            // 
            // beefButton
            // 
            this.beefButton.Appearance = System.Windows.Forms.Appearance.Button;
            this.beefButton.AutoSize = true;
            this.beefButton.FlatAppearance.BorderSize = 0;
            this.beefButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.beefButton.Location = new System.Drawing.Point(54, 59);
            this.beefButton.Margin = new System.Windows.Forms.Padding(4);
            this.beefButton.Name = "beefButton";
            this.beefButton.Size = new System.Drawing.Size(105, 25);
            this.beefButton.TabIndex = 6;
            this.beefButton.TabStop = true;
            this.beefButton.Text = "画面表示用データ";
            this.beefButton.UseVisualStyleBackColor = true;
            this.beefButton.Visible = false;
            this.beefButton.Click += new System.EventHandler(this.beefButton_Click);
            // 
            // itemAllButton
            // 
            this.itemAllButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.itemAllButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.itemAllButton.Enabled = false;
            this.itemAllButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.itemAllButton.Location = new System.Drawing.Point(107, 4);
            this.itemAllButton.Margin = new System.Windows.Forms.Padding(4);
            this.itemAllButton.Name = "itemAllButton";
            this.itemAllButton.Size = new System.Drawing.Size(26, 28);
            this.itemAllButton.TabIndex = 3;
            this.toolTip1.SetToolTip(this.itemAllButton, "全項目一覧");
            this.itemAllButton.UseVisualStyleBackColor = true;
            this.itemAllButton.Visible = false;
            this.itemAllButton.Click += new System.EventHandler(this.itemAllButton_Click);
            // 
            // itemFindButton
            // 
            this.itemFindButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.itemFindButton.Enabled = false;
            this.itemFindButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.itemFindButton.Location = new System.Drawing.Point(140, 4);
            this.itemFindButton.Margin = new System.Windows.Forms.Padding(4);
            this.itemFindButton.Name = "itemFindButton";
            this.itemFindButton.Size = new System.Drawing.Size(26, 28);
            this.itemFindButton.TabIndex = 2;
            this.toolTip1.SetToolTip(this.itemFindButton, "選択項目一覧");
            this.itemFindButton.UseVisualStyleBackColor = true;
            this.itemFindButton.Visible = false;
            this.itemFindButton.Click += new System.EventHandler(this.itemFindButton_Click);
            // 
            // discButton
            // 
            this.discButton.Appearance = System.Windows.Forms.Appearance.Button;
            this.discButton.AutoSize = true;
            this.discButton.FlatAppearance.BorderSize = 0;
            this.discButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.discButton.Location = new System.Drawing.Point(86, 4);
            this.discButton.Margin = new System.Windows.Forms.Padding(4);
            this.discButton.Name = "discButton";
            this.discButton.Size = new System.Drawing.Size(99, 25);
            this.discButton.TabIndex = 5;
            this.discButton.TabStop = true;
            this.discButton.Text = "値下げ項目構成";
            this.discButton.UseVisualStyleBackColor = true;
            this.discButton.Visible = false;
            this.discButton.Click += new System.EventHandler(this.discButton_Click);
            // 
            // itemsViewButton
            // 
            this.itemsViewButton.Appearance = System.Windows.Forms.Appearance.Button;
            this.itemsViewButton.AutoSize = true;
            this.itemsViewButton.Checked = true;
            this.itemsViewButton.FlatAppearance.BorderSize = 0;
            this.itemsViewButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.itemsViewButton.Location = new System.Drawing.Point(7, 4);
            this.itemsViewButton.Margin = new System.Windows.Forms.Padding(4);
            this.itemsViewButton.Name = "itemsViewButton";
            this.itemsViewButton.Size = new System.Drawing.Size(65, 25);
            this.itemsViewButton.TabIndex = 4;
            this.itemsViewButton.TabStop = true;
            this.itemsViewButton.Text = "項目一覧";
            this.itemsViewButton.UseVisualStyleBackColor = true;
            this.itemsViewButton.Visible = false;
            this.itemsViewButton.Click += new System.EventHandler(this.itemsViewButton_Click);
            // 
            // itemViewlabel
            // 
            this.itemViewlabel.AutoSize = true;
            this.itemViewlabel.Location = new System.Drawing.Point(12, 10);
            this.itemViewlabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.itemViewlabel.Name = "itemViewlabel";
            this.itemViewlabel.Size = new System.Drawing.Size(55, 15);
            this.itemViewlabel.TabIndex = 5;
            this.itemViewlabel.Text = "項目一覧";
            // 
            // buttonPanel
            // 
            this.buttonPanel.BackColor = System.Drawing.Color.Transparent;
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.buttonPanel.Location = new System.Drawing.Point(456, 0);
            this.buttonPanel.Margin = new System.Windows.Forms.Padding(4);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(37, 1052);
            this.buttonPanel.TabIndex = 0;
            // 
            // splitter1
            // 
            this.splitter1.BackColor = System.Drawing.SystemColors.Control;
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitter1.Location = new System.Drawing.Point(1071, 0);
            this.splitter1.Margin = new System.Windows.Forms.Padding(4);
            this.splitter1.MinExtra = 0;
            this.splitter1.MinSize = 0;
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(4, 1052);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            this.splitter1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter1_SplitterMoved);
            // 
            // layoutEditPanel
            // 
            this.layoutEditPanel.Controls.Add(this.layoutViewPanel);
            this.layoutEditPanel.Controls.Add(this.selectLayoutPanel);
            this.layoutEditPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutEditPanel.Location = new System.Drawing.Point(0, 0);
            this.layoutEditPanel.Margin = new System.Windows.Forms.Padding(4);
            this.layoutEditPanel.Name = "layoutEditPanel";
            this.layoutEditPanel.Size = new System.Drawing.Size(1071, 1052);
            this.layoutEditPanel.TabIndex = 2;
            // 
            // layoutViewPanel
            // 
            this.layoutViewPanel.BackColor = System.Drawing.Color.Transparent;
            this.layoutViewPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutViewPanel.Location = new System.Drawing.Point(0, 0);
            this.layoutViewPanel.Margin = new System.Windows.Forms.Padding(4);
            this.layoutViewPanel.Name = "layoutViewPanel";
            this.layoutViewPanel.Size = new System.Drawing.Size(1035, 1052);
            this.layoutViewPanel.TabIndex = 8;
            // 
            // selectLayoutPanel
            // 
            this.selectLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this.selectLayoutPanel.Controls.Add(this.selectLayoutViewSmallButton);
            this.selectLayoutPanel.Controls.Add(this.selectLayoutMenuButton);
            this.selectLayoutPanel.Controls.Add(this.selectLayoutListButton);
            this.selectLayoutPanel.Controls.Add(this.selectLayoutViewButton);
            this.selectLayoutPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.selectLayoutPanel.Location = new System.Drawing.Point(1035, 0);
            this.selectLayoutPanel.Margin = new System.Windows.Forms.Padding(4);
            this.selectLayoutPanel.Name = "selectLayoutPanel";
            this.selectLayoutPanel.Size = new System.Drawing.Size(36, 1052);
            this.selectLayoutPanel.TabIndex = 7;
            // 
            // selectLayoutViewSmallButton
            // 
            this.selectLayoutViewSmallButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.selectLayoutViewSmallButton.Location = new System.Drawing.Point(2, 75);
            this.selectLayoutViewSmallButton.Margin = new System.Windows.Forms.Padding(4);
            this.selectLayoutViewSmallButton.Name = "selectLayoutViewSmallButton";
            this.selectLayoutViewSmallButton.Size = new System.Drawing.Size(26, 28);
            this.selectLayoutViewSmallButton.TabIndex = 7;
            this.toolTip1.SetToolTip(this.selectLayoutViewSmallButton, "レイアウトアイコン選択（小）");
            this.selectLayoutViewSmallButton.UseVisualStyleBackColor = true;
            this.selectLayoutViewSmallButton.Click += new System.EventHandler(this.selectLayoutViewSmallButton_Click);
            // 
            // selectLayoutMenuButton
            // 
            this.selectLayoutMenuButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.selectLayoutMenuButton.Location = new System.Drawing.Point(2, 5);
            this.selectLayoutMenuButton.Margin = new System.Windows.Forms.Padding(4);
            this.selectLayoutMenuButton.Name = "selectLayoutMenuButton";
            this.selectLayoutMenuButton.Size = new System.Drawing.Size(26, 28);
            this.selectLayoutMenuButton.TabIndex = 5;
            this.toolTip1.SetToolTip(this.selectLayoutMenuButton, "レイアウトメニュー選択");
            this.selectLayoutMenuButton.UseVisualStyleBackColor = true;
            this.selectLayoutMenuButton.Click += new System.EventHandler(this.selectLayoutMenuButton_Click);
            // 
            // selectLayoutListButton
            // 
            this.selectLayoutListButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.selectLayoutListButton.Location = new System.Drawing.Point(2, 110);
            this.selectLayoutListButton.Margin = new System.Windows.Forms.Padding(4);
            this.selectLayoutListButton.Name = "selectLayoutListButton";
            this.selectLayoutListButton.Size = new System.Drawing.Size(26, 28);
            this.selectLayoutListButton.TabIndex = 6;
            this.toolTip1.SetToolTip(this.selectLayoutListButton, "レイアウトリスト選択");
            this.selectLayoutListButton.UseVisualStyleBackColor = true;
            this.selectLayoutListButton.Click += new System.EventHandler(this.selectLayoutListButton_Click);
            // 
            // selectLayoutViewButton
            // 
            this.selectLayoutViewButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.selectLayoutViewButton.Location = new System.Drawing.Point(2, 40);
            this.selectLayoutViewButton.Margin = new System.Windows.Forms.Padding(4);
            this.selectLayoutViewButton.Name = "selectLayoutViewButton";
            this.selectLayoutViewButton.Size = new System.Drawing.Size(26, 28);
            this.selectLayoutViewButton.TabIndex = 4;
            this.toolTip1.SetToolTip(this.selectLayoutViewButton, "レイアウトアイコン選択（大）");
            this.selectLayoutViewButton.UseVisualStyleBackColor = true;
            this.selectLayoutViewButton.Click += new System.EventHandler(this.selectLayoutButton_Click);
            // 
            // selectLayoutContextMenuStrip
            // 
            this.selectLayoutContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.layout1ToolStripMenuItem,
            this.layout2ToolStripMenuItem});
            this.selectLayoutContextMenuStrip.Name = "selectLayoutContextMenuStrip";
            this.selectLayoutContextMenuStrip.Size = new System.Drawing.Size(122, 48);
            // 
            // layout1ToolStripMenuItem
            // 
            this.layout1ToolStripMenuItem.Name = "layout1ToolStripMenuItem";
            this.layout1ToolStripMenuItem.Size = new System.Drawing.Size(121, 22);
            this.layout1ToolStripMenuItem.Text = "Layout1";
            // 
            // layout2ToolStripMenuItem
            // 
            this.layout2ToolStripMenuItem.Name = "layout2ToolStripMenuItem";
            this.layout2ToolStripMenuItem.Size = new System.Drawing.Size(121, 22);
            this.layout2ToolStripMenuItem.Text = "Layout2";
            // 
            // layoutContextMenuStrip
            // 
            this.layoutContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.layoutPropertyToolStripMenuItem,
            this.toolStripSeparator4,
            this.newToolStripMenuItem,
            this.insertToolStripMenuItem,
            this.cloneLayoutToolStripMenuItem,
            this.cloneLayoutAndPresetToolStripMenuItem,
            this.deleteLayoutToolStripMenuItem,
            this.toolStripSeparator1,
            this.copyToOtherLPToolStripMenuItem,
            this.pasteFromOtherLPToolStripMenuItem,
            this.toolStripSeparator2,
            this.labelRotLeftToolStripMenuItem,
            this.labelRotRightToolStripMenuItem,
            this.labelRotOrgToolStripMenuItem,
            this.labelAndItemRotLeftToolStripMenuItem,
            this.labelAndItemRotRightToolStripMenuItem,
            this.labelAndItemRotOrgToolStripMenuItem,
            this.toolStripSeparator3,
            this.newChildLayoutToolStripMenuItem});
            this.layoutContextMenuStrip.Name = "layoutContextMenuStrip";
            this.layoutContextMenuStrip.Size = new System.Drawing.Size(353, 380);
            this.layoutContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.layoutContextMenuStrip_Opening);
            // 
            // layoutPropertyToolStripMenuItem
            // 
            this.layoutPropertyToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_option;
            this.layoutPropertyToolStripMenuItem.Name = "layoutPropertyToolStripMenuItem";
            this.layoutPropertyToolStripMenuItem.Size = new System.Drawing.Size(352, 22);
            this.layoutPropertyToolStripMenuItem.Text = "レイアウトプロパティ";
            this.layoutPropertyToolStripMenuItem.Click += new System.EventHandler(this.layoutPropertyToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(349, 6);
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newLayoutToolStripMenuItem,
            this.newDiscLayoutToolStripMenuItem,
            this.newCopyLayoutToolStripMenuItem,
            this.newBeefLayoutToolStripMenuItem});
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Size = new System.Drawing.Size(352, 22);
            this.newToolStripMenuItem.Text = "新規";
            // 
            // newLayoutToolStripMenuItem
            // 
            this.newLayoutToolStripMenuItem.Name = "newLayoutToolStripMenuItem";
            this.newLayoutToolStripMenuItem.Size = new System.Drawing.Size(236, 22);
            this.newLayoutToolStripMenuItem.Text = "レイアウト";
            this.newLayoutToolStripMenuItem.Click += new System.EventHandler(this.newLayoutToolStripMenuItem_Click);
            // 
            // newDiscLayoutToolStripMenuItem
            // 
            this.newDiscLayoutToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_add_disc;
            this.newDiscLayoutToolStripMenuItem.Name = "newDiscLayoutToolStripMenuItem";
            this.newDiscLayoutToolStripMenuItem.Size = new System.Drawing.Size(236, 22);
            this.newDiscLayoutToolStripMenuItem.Text = "値下レイアウト";
            this.newDiscLayoutToolStripMenuItem.Click += new System.EventHandler(this.newDiscLayoutToolStripMenuItem_Click);
            // 
            // newCopyLayoutToolStripMenuItem
            // 
            this.newCopyLayoutToolStripMenuItem.Name = "newCopyLayoutToolStripMenuItem";
            this.newCopyLayoutToolStripMenuItem.Size = new System.Drawing.Size(236, 22);
            this.newCopyLayoutToolStripMenuItem.Text = "コピー発行レイアウト";
            this.newCopyLayoutToolStripMenuItem.Click += new System.EventHandler(this.newCopyLayoutToolStripMenuItem_Click);
            // 
            // newBeefLayoutToolStripMenuItem
            // 
            this.newBeefLayoutToolStripMenuItem.Name = "newBeefLayoutToolStripMenuItem";
            this.newBeefLayoutToolStripMenuItem.Size = new System.Drawing.Size(236, 22);
            this.newBeefLayoutToolStripMenuItem.Text = "トレーサビリティ レイアウト";
            this.newBeefLayoutToolStripMenuItem.Click += new System.EventHandler(this.newBeefLayoutToolStripMenuItem_Click);
            // 
            // insertToolStripMenuItem
            // 
            this.insertToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.insertlayoutToolStripMenuItem,
            this.insertDiscountLayoutToolStripMenuItem,
            this.insertCopyLayoutToolStripMenuItem,
            this.insertBeefLayoutToolStripMenuItem});
            this.insertToolStripMenuItem.Name = "insertToolStripMenuItem";
            this.insertToolStripMenuItem.Size = new System.Drawing.Size(352, 22);
            this.insertToolStripMenuItem.Text = "挿入";
            // 
            // insertlayoutToolStripMenuItem
            // 
            this.insertlayoutToolStripMenuItem.Name = "insertlayoutToolStripMenuItem";
            this.insertlayoutToolStripMenuItem.Size = new System.Drawing.Size(236, 22);
            this.insertlayoutToolStripMenuItem.Text = "レイアウト";
            this.insertlayoutToolStripMenuItem.Click += new System.EventHandler(this.insertlayoutToolStripMenuItem_Click);
            // 
            // insertDiscountLayoutToolStripMenuItem
            // 
            this.insertDiscountLayoutToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_add_disc;
            this.insertDiscountLayoutToolStripMenuItem.Name = "insertDiscountLayoutToolStripMenuItem";
            this.insertDiscountLayoutToolStripMenuItem.Size = new System.Drawing.Size(236, 22);
            this.insertDiscountLayoutToolStripMenuItem.Text = "値下レイアウト";
            this.insertDiscountLayoutToolStripMenuItem.Click += new System.EventHandler(this.insertDiscountLayoutToolStripMenuItem_Click);
            // 
            // insertCopyLayoutToolStripMenuItem
            // 
            this.insertCopyLayoutToolStripMenuItem.Name = "insertCopyLayoutToolStripMenuItem";
            this.insertCopyLayoutToolStripMenuItem.Size = new System.Drawing.Size(236, 22);
            this.insertCopyLayoutToolStripMenuItem.Text = "コピー発行レイアウト";
            this.insertCopyLayoutToolStripMenuItem.Click += new System.EventHandler(this.insertCopyLayoutToolStripMenuItem_Click);
            // 
            // insertBeefLayoutToolStripMenuItem
            // 
            this.insertBeefLayoutToolStripMenuItem.Name = "insertBeefLayoutToolStripMenuItem";
            this.insertBeefLayoutToolStripMenuItem.Size = new System.Drawing.Size(236, 22);
            this.insertBeefLayoutToolStripMenuItem.Text = "トレーサビリティ レイアウト";
            this.insertBeefLayoutToolStripMenuItem.Click += new System.EventHandler(this.insertBeefLayoutToolStripMenuItem_Click);
            // 
            // cloneLayoutToolStripMenuItem
            // 
            this.cloneLayoutToolStripMenuItem.Name = "cloneLayoutToolStripMenuItem";
            this.cloneLayoutToolStripMenuItem.Size = new System.Drawing.Size(352, 22);
            this.cloneLayoutToolStripMenuItem.Text = "レイアウトのコピー";
            this.cloneLayoutToolStripMenuItem.Click += new System.EventHandler(this.cloneLayoutToolStripMenuItem_Click);
            // 
            // cloneLayoutAndPresetToolStripMenuItem
            // 
            this.cloneLayoutAndPresetToolStripMenuItem.Name = "cloneLayoutAndPresetToolStripMenuItem";
            this.cloneLayoutAndPresetToolStripMenuItem.Size = new System.Drawing.Size(352, 22);
            this.cloneLayoutAndPresetToolStripMenuItem.Text = "レイアウトとプリセットのコピー";
            this.cloneLayoutAndPresetToolStripMenuItem.Click += new System.EventHandler(this.cloneLayoutAndPresetToolStripMenuItem_Click);
            // 
            // deleteLayoutToolStripMenuItem
            // 
            this.deleteLayoutToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_close_ex;
            this.deleteLayoutToolStripMenuItem.Name = "deleteLayoutToolStripMenuItem";
            this.deleteLayoutToolStripMenuItem.Size = new System.Drawing.Size(352, 22);
            this.deleteLayoutToolStripMenuItem.Text = "レイアウトを削除";
            this.deleteLayoutToolStripMenuItem.Click += new System.EventHandler(this.deleteLayoutToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(349, 6);
            // 
            // copyToOtherLPToolStripMenuItem
            // 
            this.copyToOtherLPToolStripMenuItem.Name = "copyToOtherLPToolStripMenuItem";
            this.copyToOtherLPToolStripMenuItem.Size = new System.Drawing.Size(352, 22);
            this.copyToOtherLPToolStripMenuItem.Text = "他のファイルにレイアウト・全データをコピーする";
            this.copyToOtherLPToolStripMenuItem.Click += new System.EventHandler(this.copyToOtherLPToolStripMenuItem_Click);
            // 
            // pasteFromOtherLPToolStripMenuItem
            // 
            this.pasteFromOtherLPToolStripMenuItem.Name = "pasteFromOtherLPToolStripMenuItem";
            this.pasteFromOtherLPToolStripMenuItem.Size = new System.Drawing.Size(352, 22);
            this.pasteFromOtherLPToolStripMenuItem.Text = "他のファイルのレイアウト・全データを貼り付ける";
            this.pasteFromOtherLPToolStripMenuItem.Click += new System.EventHandler(this.pasteFromOtherLPToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(349, 6);
            // 
            // labelRotLeftToolStripMenuItem
            // 
            this.labelRotLeftToolStripMenuItem.Name = "labelRotLeftToolStripMenuItem";
            this.labelRotLeftToolStripMenuItem.Size = new System.Drawing.Size(352, 22);
            this.labelRotLeftToolStripMenuItem.Text = "ラベル左回転表示";
            this.labelRotLeftToolStripMenuItem.Click += new System.EventHandler(this.labelRotLeftToolStripMenuItem_Click);
            // 
            // labelRotRightToolStripMenuItem
            // 
            this.labelRotRightToolStripMenuItem.Name = "labelRotRightToolStripMenuItem";
            this.labelRotRightToolStripMenuItem.Size = new System.Drawing.Size(352, 22);
            this.labelRotRightToolStripMenuItem.Text = "ラベル右回転表示";
            this.labelRotRightToolStripMenuItem.Click += new System.EventHandler(this.labelRotRightToolStripMenuItem_Click);
            // 
            // labelRotOrgToolStripMenuItem
            // 
            this.labelRotOrgToolStripMenuItem.Name = "labelRotOrgToolStripMenuItem";
            this.labelRotOrgToolStripMenuItem.Size = new System.Drawing.Size(352, 22);
            this.labelRotOrgToolStripMenuItem.Text = "ラベル正常表示";
            this.labelRotOrgToolStripMenuItem.Click += new System.EventHandler(this.labelRotOrgToolStripMenuItem_Click);
            // 
            // labelAndItemRotLeftToolStripMenuItem
            // 
            this.labelAndItemRotLeftToolStripMenuItem.Name = "labelAndItemRotLeftToolStripMenuItem";
            this.labelAndItemRotLeftToolStripMenuItem.Size = new System.Drawing.Size(352, 22);
            this.labelAndItemRotLeftToolStripMenuItem.Text = "ラベルと項目左回転表示";
            this.labelAndItemRotLeftToolStripMenuItem.Click += new System.EventHandler(this.labelAndItemRotLeftToolStripMenuItem_Click);
            // 
            // labelAndItemRotRightToolStripMenuItem
            // 
            this.labelAndItemRotRightToolStripMenuItem.Name = "labelAndItemRotRightToolStripMenuItem";
            this.labelAndItemRotRightToolStripMenuItem.Size = new System.Drawing.Size(352, 22);
            this.labelAndItemRotRightToolStripMenuItem.Text = "ラベルと項目右回転表示";
            this.labelAndItemRotRightToolStripMenuItem.Click += new System.EventHandler(this.labelAndItemRotRightToolStripMenuItem_Click);
            // 
            // labelAndItemRotOrgToolStripMenuItem
            // 
            this.labelAndItemRotOrgToolStripMenuItem.Name = "labelAndItemRotOrgToolStripMenuItem";
            this.labelAndItemRotOrgToolStripMenuItem.Size = new System.Drawing.Size(352, 22);
            this.labelAndItemRotOrgToolStripMenuItem.Text = "ラベルと項目正常表示";
            this.labelAndItemRotOrgToolStripMenuItem.Click += new System.EventHandler(this.labelAndItemRotOrgToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(349, 6);
            // 
            // newChildLayoutToolStripMenuItem
            // 
            this.newChildLayoutToolStripMenuItem.Name = "newChildLayoutToolStripMenuItem";
            this.newChildLayoutToolStripMenuItem.Size = new System.Drawing.Size(352, 22);
            this.newChildLayoutToolStripMenuItem.Text = "子レイアウトを新規作成";
            this.newChildLayoutToolStripMenuItem.Click += new System.EventHandler(this.newChildLayoutToolStripMenuItem_Click);
            // 
            // childLayoutContextMenuStrip
            // 
            this.childLayoutContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addChildLayoutToolStripMenuItem,
            this.deleteChildLayoutToolStripMenuItem});
            this.childLayoutContextMenuStrip.Name = "childLayoutContextMenuStrip";
            this.childLayoutContextMenuStrip.Size = new System.Drawing.Size(209, 48);
            this.childLayoutContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.childLayoutContextMenuStrip_Opening);
            // 
            // addChildLayoutToolStripMenuItem
            // 
            this.addChildLayoutToolStripMenuItem.Name = "addChildLayoutToolStripMenuItem";
            this.addChildLayoutToolStripMenuItem.Size = new System.Drawing.Size(208, 22);
            this.addChildLayoutToolStripMenuItem.Text = "子レイアウトを新規作成";
            this.addChildLayoutToolStripMenuItem.Click += new System.EventHandler(this.addChildLayoutToolStripMenuItem_Click);
            // 
            // deleteChildLayoutToolStripMenuItem
            // 
            this.deleteChildLayoutToolStripMenuItem.Name = "deleteChildLayoutToolStripMenuItem";
            this.deleteChildLayoutToolStripMenuItem.Size = new System.Drawing.Size(208, 22);
            this.deleteChildLayoutToolStripMenuItem.Text = "子レイアウトを削除";
            this.deleteChildLayoutToolStripMenuItem.Click += new System.EventHandler(this.deleteChildLayoutToolStripMenuItem_Click);
            // 
            // LayoutControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.layoutEditPanel);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.viewPanel);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "LayoutControl";
            this.Size = new System.Drawing.Size(1568, 1052);
            this.Load += new System.EventHandler(this.LayoutControl_Load);
            this.Resize += new System.EventHandler(this.LayoutControl_Resize);
            this.viewPanel.ResumeLayout(false);
            this.viewShowPanel.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.sizePanel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.yNumericUpDown)).EndInit();
            this.panel5.ResumeLayout(false);
            this.sizePanel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.beefPanel.ResumeLayout(false);
            this.discPanel.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.layoutEditPanel.ResumeLayout(false);
            this.selectLayoutPanel.ResumeLayout(false);
            this.selectLayoutContextMenuStrip.ResumeLayout(false);
            this.layoutContextMenuStrip.ResumeLayout(false);
            this.childLayoutContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}

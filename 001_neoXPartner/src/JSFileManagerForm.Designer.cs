namespace neoXPartner
{
    partial class JSFileManagerForm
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
            this.components = new System.ComponentModel.Container();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.okbutton = new System.Windows.Forms.Button();
            this.cancelbutton = new System.Windows.Forms.Button();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.rightPanel = new System.Windows.Forms.Panel();
            this.editpanel = new System.Windows.Forms.Panel();
            this.jsTextBox = new System.Windows.Forms.TextBox();
            this.propPanel = new System.Windows.Forms.Panel();
            this.typeNoNumericUpDown = new neoXPartner.PartnerNumericUpDown();
            this.idNumericUpDown = new neoXPartner.PartnerNumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.typeComboBox = new neoXPartner.PartnerComboBox();
            this.captionTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.leftPanel = new System.Windows.Forms.Panel();
            this.jsListPanel = new System.Windows.Forms.Panel();
            this.addDirPartnerToolsButton = new neoXPartner.PartnerToolsButton();
            this.openFileButton = new neoXPartner.PartnerToolsButton();
            this.addbutton = new neoXPartner.PartnerToolsButton();
            this.label1 = new System.Windows.Forms.Label();
            this.delbutton = new neoXPartner.PartnerToolsButton();
            this.jsdataGridView = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.buttonPanel.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.rightPanel.SuspendLayout();
            this.editpanel.SuspendLayout();
            this.propPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.typeNoNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.idNumericUpDown)).BeginInit();
            this.leftPanel.SuspendLayout();
            this.jsListPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.jsdataGridView)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.okbutton);
            this.buttonPanel.Controls.Add(this.cancelbutton);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.Location = new System.Drawing.Point(0, 629);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(950, 61);
            this.buttonPanel.TabIndex = 0;
            // 
            // okbutton
            // 
            this.okbutton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okbutton.Location = new System.Drawing.Point(740, 11);
            this.okbutton.Name = "okbutton";
            this.okbutton.Size = new System.Drawing.Size(95, 38);
            this.okbutton.TabIndex = 1;
            this.okbutton.Text = "OK";
            this.okbutton.UseVisualStyleBackColor = true;
            this.okbutton.Click += new System.EventHandler(this.okbutton_Click);
            // 
            // cancelbutton
            // 
            this.cancelbutton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelbutton.Location = new System.Drawing.Point(841, 11);
            this.cancelbutton.Name = "cancelbutton";
            this.cancelbutton.Size = new System.Drawing.Size(95, 38);
            this.cancelbutton.TabIndex = 0;
            this.cancelbutton.Text = "Cancel";
            this.cancelbutton.UseVisualStyleBackColor = true;
            this.cancelbutton.Click += new System.EventHandler(this.cancelbutton_Click);
            // 
            // mainPanel
            // 
            this.mainPanel.Controls.Add(this.rightPanel);
            this.mainPanel.Controls.Add(this.leftPanel);
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPanel.Location = new System.Drawing.Point(0, 0);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new System.Drawing.Size(950, 629);
            this.mainPanel.TabIndex = 1;
            // 
            // rightPanel
            // 
            this.rightPanel.Controls.Add(this.editpanel);
            this.rightPanel.Controls.Add(this.propPanel);
            this.rightPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rightPanel.Location = new System.Drawing.Point(353, 0);
            this.rightPanel.Name = "rightPanel";
            this.rightPanel.Size = new System.Drawing.Size(597, 629);
            this.rightPanel.TabIndex = 1;
            // 
            // editpanel
            // 
            this.editpanel.Controls.Add(this.jsTextBox);
            this.editpanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.editpanel.Location = new System.Drawing.Point(0, 125);
            this.editpanel.Name = "editpanel";
            this.editpanel.Size = new System.Drawing.Size(597, 504);
            this.editpanel.TabIndex = 1;
            // 
            // jsTextBox
            // 
            this.jsTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.jsTextBox.Font = new System.Drawing.Font("Meiryo UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.jsTextBox.Location = new System.Drawing.Point(3, 6);
            this.jsTextBox.MaxLength = 327670;
            this.jsTextBox.Multiline = true;
            this.jsTextBox.Name = "jsTextBox";
            this.jsTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.jsTextBox.Size = new System.Drawing.Size(579, 492);
            this.jsTextBox.TabIndex = 0;
            this.jsTextBox.TextChanged += new System.EventHandler(this.jsTextBox_TextChanged);
            // 
            // propPanel
            // 
            this.propPanel.Controls.Add(this.label5);
            this.propPanel.Controls.Add(this.typeNoNumericUpDown);
            this.propPanel.Controls.Add(this.idNumericUpDown);
            this.propPanel.Controls.Add(this.label4);
            this.propPanel.Controls.Add(this.typeComboBox);
            this.propPanel.Controls.Add(this.captionTextBox);
            this.propPanel.Controls.Add(this.label3);
            this.propPanel.Controls.Add(this.label2);
            this.propPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.propPanel.Location = new System.Drawing.Point(0, 0);
            this.propPanel.Name = "propPanel";
            this.propPanel.Size = new System.Drawing.Size(597, 125);
            this.propPanel.TabIndex = 0;
            // 
            // typeNoNumericUpDown
            // 
            this.typeNoNumericUpDown.Location = new System.Drawing.Point(406, 89);
            this.typeNoNumericUpDown.Maximum = new decimal(new int[] {
            32767,
            0,
            0,
            0});
            this.typeNoNumericUpDown.Minimum = new decimal(new int[] {
            32768,
            0,
            0,
            -2147483648});
            this.typeNoNumericUpDown.Name = "typeNoNumericUpDown";
            this.typeNoNumericUpDown.Size = new System.Drawing.Size(150, 23);
            this.typeNoNumericUpDown.TabIndex = 10;
            this.typeNoNumericUpDown.Value = new decimal(new int[] {
            32768,
            0,
            0,
            -2147483648});
            // 
            // idNumericUpDown
            // 
            this.idNumericUpDown.Location = new System.Drawing.Point(125, 89);
            this.idNumericUpDown.Maximum = new decimal(new int[] {
            32767,
            0,
            0,
            0});
            this.idNumericUpDown.Minimum = new decimal(new int[] {
            32768,
            0,
            0,
            -2147483648});
            this.idNumericUpDown.Name = "idNumericUpDown";
            this.idNumericUpDown.Size = new System.Drawing.Size(150, 23);
            this.idNumericUpDown.TabIndex = 5;
            this.idNumericUpDown.Value = new decimal(new int[] {
            32768,
            0,
            0,
            -2147483648});
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(21, 91);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(21, 15);
            this.label4.TabIndex = 4;
            this.label4.Text = "ID";
            // 
            // typeComboBox
            // 
            this.typeComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.typeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.typeComboBox.FormattingEnabled = true;
            this.typeComboBox.Items.AddRange(new object[] {
            "Normal"});
            this.typeComboBox.Location = new System.Drawing.Point(125, 54);
            this.typeComboBox.Name = "typeComboBox";
            this.typeComboBox.Size = new System.Drawing.Size(431, 23);
            this.typeComboBox.TabIndex = 3;
            this.typeComboBox.SelectedIndexChanged += new System.EventHandler(this.typeComboBox_SelectedIndexChanged);
            // 
            // captionTextBox
            // 
            this.captionTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.captionTextBox.Location = new System.Drawing.Point(125, 21);
            this.captionTextBox.Name = "captionTextBox";
            this.captionTextBox.Size = new System.Drawing.Size(431, 23);
            this.captionTextBox.TabIndex = 2;
            this.captionTextBox.TextChanged += new System.EventHandler(this.captionTextBox_TextChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(21, 57);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(35, 15);
            this.label3.TabIndex = 1;
            this.label3.Text = "Type";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(21, 24);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(72, 15);
            this.label2.TabIndex = 0;
            this.label2.Text = "Description";
            // 
            // leftPanel
            // 
            this.leftPanel.Controls.Add(this.jsListPanel);
            this.leftPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.leftPanel.Location = new System.Drawing.Point(0, 0);
            this.leftPanel.Name = "leftPanel";
            this.leftPanel.Size = new System.Drawing.Size(353, 629);
            this.leftPanel.TabIndex = 0;
            // 
            // jsListPanel
            // 
            this.jsListPanel.Controls.Add(this.addDirPartnerToolsButton);
            this.jsListPanel.Controls.Add(this.openFileButton);
            this.jsListPanel.Controls.Add(this.addbutton);
            this.jsListPanel.Controls.Add(this.label1);
            this.jsListPanel.Controls.Add(this.delbutton);
            this.jsListPanel.Controls.Add(this.jsdataGridView);
            this.jsListPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.jsListPanel.Location = new System.Drawing.Point(0, 0);
            this.jsListPanel.Name = "jsListPanel";
            this.jsListPanel.Size = new System.Drawing.Size(353, 629);
            this.jsListPanel.TabIndex = 1;
            // 
            // addDirPartnerToolsButton
            // 
            this.addDirPartnerToolsButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.addDirPartnerToolsButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.addDirPartnerToolsButton.Location = new System.Drawing.Point(258, 6);
            this.addDirPartnerToolsButton.Name = "addDirPartnerToolsButton";
            this.addDirPartnerToolsButton.Size = new System.Drawing.Size(24, 24);
            this.addDirPartnerToolsButton.TabIndex = 3;
            this.toolTip1.SetToolTip(this.addDirPartnerToolsButton, "Select Folder");
            this.addDirPartnerToolsButton.UseVisualStyleBackColor = true;
            this.addDirPartnerToolsButton.Click += new System.EventHandler(this.addDirPartnerToolsButton_Click);
            // 
            // openFileButton
            // 
            this.openFileButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.openFileButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.openFileButton.Location = new System.Drawing.Point(288, 6);
            this.openFileButton.Name = "openFileButton";
            this.openFileButton.Size = new System.Drawing.Size(24, 24);
            this.openFileButton.TabIndex = 2;
            this.toolTip1.SetToolTip(this.openFileButton, "Open JS File");
            this.openFileButton.UseVisualStyleBackColor = true;
            this.openFileButton.Click += new System.EventHandler(this.openFileButton_Click);
            // 
            // addbutton
            // 
            this.addbutton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.addbutton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.addbutton.Location = new System.Drawing.Point(216, 6);
            this.addbutton.Name = "addbutton";
            this.addbutton.Size = new System.Drawing.Size(24, 24);
            this.addbutton.TabIndex = 1;
            this.toolTip1.SetToolTip(this.addbutton, "New JS Func");
            this.addbutton.UseVisualStyleBackColor = true;
            this.addbutton.Visible = false;
            this.addbutton.Click += new System.EventHandler(this.addbutton_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(51, 15);
            this.label1.TabIndex = 1;
            this.label1.Text = "JS Func";
            // 
            // delbutton
            // 
            this.delbutton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.delbutton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.delbutton.Location = new System.Drawing.Point(318, 6);
            this.delbutton.Name = "delbutton";
            this.delbutton.Size = new System.Drawing.Size(24, 24);
            this.delbutton.TabIndex = 0;
            this.toolTip1.SetToolTip(this.delbutton, "Delete JS Func");
            this.delbutton.UseVisualStyleBackColor = true;
            this.delbutton.Click += new System.EventHandler(this.delbutton_Click);
            // 
            // jsdataGridView
            // 
            this.jsdataGridView.AllowUserToAddRows = false;
            this.jsdataGridView.AllowUserToDeleteRows = false;
            this.jsdataGridView.AllowUserToResizeColumns = false;
            this.jsdataGridView.AllowUserToResizeRows = false;
            this.jsdataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.jsdataGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.jsdataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.jsdataGridView.ColumnHeadersVisible = false;
            this.jsdataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1});
            this.jsdataGridView.Location = new System.Drawing.Point(12, 36);
            this.jsdataGridView.MultiSelect = false;
            this.jsdataGridView.Name = "jsdataGridView";
            this.jsdataGridView.ReadOnly = true;
            this.jsdataGridView.RowHeadersVisible = false;
            this.jsdataGridView.RowTemplate.Height = 40;
            this.jsdataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.jsdataGridView.Size = new System.Drawing.Size(330, 587);
            this.jsdataGridView.TabIndex = 0;
            this.jsdataGridView.SelectionChanged += new System.EventHandler(this.jsdataGridView_SelectionChanged);
            // 
            // Column1
            // 
            this.Column1.HeaderText = "Column1";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.Width = 300;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.buttonPanel);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(950, 690);
            this.panel1.TabIndex = 2;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.mainPanel);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(950, 629);
            this.panel2.TabIndex = 1;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(310, 91);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(51, 15);
            this.label5.TabIndex = 4;
            this.label5.Text = "TypeNo";
            // 
            // JSFileManagerForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(950, 694);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "JSFileManagerForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "JSFuncManagerForm";
            this.Load += new System.EventHandler(this.JSFileManagerForm_Load);
            this.buttonPanel.ResumeLayout(false);
            this.mainPanel.ResumeLayout(false);
            this.rightPanel.ResumeLayout(false);
            this.editpanel.ResumeLayout(false);
            this.editpanel.PerformLayout();
            this.propPanel.ResumeLayout(false);
            this.propPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.typeNoNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.idNumericUpDown)).EndInit();
            this.leftPanel.ResumeLayout(false);
            this.jsListPanel.ResumeLayout(false);
            this.jsListPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.jsdataGridView)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel buttonPanel;
        private System.Windows.Forms.Panel mainPanel;
        private System.Windows.Forms.Panel rightPanel;
        private System.Windows.Forms.Panel leftPanel;
        private System.Windows.Forms.Panel jsListPanel;
        private System.Windows.Forms.DataGridView jsdataGridView;
        private System.Windows.Forms.Panel propPanel;
        private PartnerToolsButton addbutton;
        private System.Windows.Forms.Label label1;
        private PartnerToolsButton delbutton;
        private System.Windows.Forms.Panel editpanel;
        private System.Windows.Forms.Button okbutton;
        private System.Windows.Forms.Button cancelbutton;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private PartnerToolsButton openFileButton;
        private PartnerComboBox typeComboBox;
        private System.Windows.Forms.TextBox captionTextBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TextBox jsTextBox;
        private PartnerNumericUpDown typeNoNumericUpDown;
        private PartnerNumericUpDown idNumericUpDown;
        private System.Windows.Forms.Label label4;
        private PartnerToolsButton addDirPartnerToolsButton;
        private System.Windows.Forms.Label label5;
    }
}

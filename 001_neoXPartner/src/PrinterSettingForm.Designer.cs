namespace neoXPartner
{
    partial class PrinterSettingForm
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
            this.bottomPanel = new System.Windows.Forms.Panel();
            this.packButton = new System.Windows.Forms.Button();
            this.getButton = new System.Windows.Forms.Button();
            this.sendButton = new System.Windows.Forms.Button();
            this.openFileButton = new System.Windows.Forms.Button();
            this.saveFileButton = new System.Windows.Forms.Button();
            this.closeButton = new System.Windows.Forms.Button();
            this.headPanel = new System.Windows.Forms.Panel();
            this.typeComboBox = new PartnerComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.editSplitContainer = new System.Windows.Forms.SplitContainer();
            this.optionTreeView = new System.Windows.Forms.TreeView();
            this.itemTreeContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.boolToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stringToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.iPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.numberToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.decimalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.choiceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.numberDotToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveToToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cloneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.itemPanel = new System.Windows.Forms.Panel();
            this.bottomPanel.SuspendLayout();
            this.headPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.editSplitContainer)).BeginInit();
            this.editSplitContainer.Panel1.SuspendLayout();
            this.editSplitContainer.Panel2.SuspendLayout();
            this.editSplitContainer.SuspendLayout();
            this.itemTreeContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // bottomPanel
            // 
            this.bottomPanel.Controls.Add(this.packButton);
            this.bottomPanel.Controls.Add(this.getButton);
            this.bottomPanel.Controls.Add(this.sendButton);
            this.bottomPanel.Controls.Add(this.openFileButton);
            this.bottomPanel.Controls.Add(this.saveFileButton);
            this.bottomPanel.Controls.Add(this.closeButton);
            this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bottomPanel.Location = new System.Drawing.Point(0, 650);
            this.bottomPanel.Name = "bottomPanel";
            this.bottomPanel.Size = new System.Drawing.Size(1043, 57);
            this.bottomPanel.TabIndex = 0;
            // 
            // packButton
            // 
            this.packButton.Location = new System.Drawing.Point(135, 10);
            this.packButton.Name = "packButton";
            this.packButton.Size = new System.Drawing.Size(141, 39);
            this.packButton.TabIndex = 5;
            this.packButton.Text = "Add to Pack";
            this.packButton.UseVisualStyleBackColor = true;
            this.packButton.Click += new System.EventHandler(this.packButton_Click);
            // 
            // getButton
            // 
            this.getButton.Location = new System.Drawing.Point(282, 10);
            this.getButton.Name = "getButton";
            this.getButton.Size = new System.Drawing.Size(141, 39);
            this.getButton.TabIndex = 4;
            this.getButton.Text = "Get From Printer";
            this.getButton.UseVisualStyleBackColor = true;
            this.getButton.Click += new System.EventHandler(this.getButton_Click);
            // 
            // sendButton
            // 
            this.sendButton.Enabled = false;
            this.sendButton.Location = new System.Drawing.Point(429, 10);
            this.sendButton.Name = "sendButton";
            this.sendButton.Size = new System.Drawing.Size(141, 39);
            this.sendButton.TabIndex = 3;
            this.sendButton.Text = "Send To Printer";
            this.sendButton.UseVisualStyleBackColor = true;
            this.sendButton.Click += new System.EventHandler(this.sendButton_Click);
            // 
            // openFileButton
            // 
            this.openFileButton.Location = new System.Drawing.Point(576, 10);
            this.openFileButton.Name = "openFileButton";
            this.openFileButton.Size = new System.Drawing.Size(141, 39);
            this.openFileButton.TabIndex = 2;
            this.openFileButton.Text = "Open File";
            this.openFileButton.UseVisualStyleBackColor = true;
            this.openFileButton.Click += new System.EventHandler(this.openFileButton_Click);
            // 
            // saveFileButton
            // 
            this.saveFileButton.Location = new System.Drawing.Point(723, 10);
            this.saveFileButton.Name = "saveFileButton";
            this.saveFileButton.Size = new System.Drawing.Size(141, 39);
            this.saveFileButton.TabIndex = 1;
            this.saveFileButton.Text = "Save File";
            this.saveFileButton.UseVisualStyleBackColor = true;
            this.saveFileButton.Click += new System.EventHandler(this.saveFileButton_Click);
            // 
            // closeButton
            // 
            this.closeButton.Location = new System.Drawing.Point(870, 10);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(141, 39);
            this.closeButton.TabIndex = 0;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // headPanel
            // 
            this.headPanel.Controls.Add(this.typeComboBox);
            this.headPanel.Controls.Add(this.label1);
            this.headPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.headPanel.Location = new System.Drawing.Point(0, 0);
            this.headPanel.Name = "headPanel";
            this.headPanel.Size = new System.Drawing.Size(1043, 45);
            this.headPanel.TabIndex = 1;
            // 
            // typeComboBox
            // 
            this.typeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.typeComboBox.FormattingEnabled = true;
            this.typeComboBox.Items.AddRange(new object[] {
            "現在設定",
            "工場出荷設定"});
            this.typeComboBox.Location = new System.Drawing.Point(84, 12);
            this.typeComboBox.Name = "typeComboBox";
            this.typeComboBox.Size = new System.Drawing.Size(178, 26);
            this.typeComboBox.TabIndex = 1;
            this.typeComboBox.SelectedIndexChanged += new System.EventHandler(this.typeComboBox_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(39, 18);
            this.label1.TabIndex = 0;
            this.label1.Text = "タイプ";
            // 
            // editSplitContainer
            // 
            this.editSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.editSplitContainer.Location = new System.Drawing.Point(0, 45);
            this.editSplitContainer.Name = "editSplitContainer";
            // 
            // editSplitContainer.Panel1
            // 
            this.editSplitContainer.Panel1.Controls.Add(this.optionTreeView);
            // 
            // editSplitContainer.Panel2
            // 
            this.editSplitContainer.Panel2.Controls.Add(this.itemPanel);
            this.editSplitContainer.Size = new System.Drawing.Size(1043, 605);
            this.editSplitContainer.SplitterDistance = 264;
            this.editSplitContainer.TabIndex = 2;
            // 
            // optionTreeView
            // 
            this.optionTreeView.ContextMenuStrip = this.itemTreeContextMenuStrip;
            this.optionTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.optionTreeView.HideSelection = false;
            this.optionTreeView.Location = new System.Drawing.Point(0, 0);
            this.optionTreeView.Name = "optionTreeView";
            this.optionTreeView.Size = new System.Drawing.Size(264, 605);
            this.optionTreeView.TabIndex = 0;
            this.optionTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.optionTreeView_AfterSelect);
            // 
            // itemTreeContextMenuStrip
            // 
            this.itemTreeContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.moveToToolStripMenuItem,
            this.cloneToolStripMenuItem,
            this.deleteToolStripMenuItem,
            this.copyToToolStripMenuItem});
            this.itemTreeContextMenuStrip.Name = "itemTreeContextMenuStrip";
            this.itemTreeContextMenuStrip.Size = new System.Drawing.Size(168, 114);
            this.itemTreeContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.itemTreeContextMenuStrip_Opening);
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.groupToolStripMenuItem,
            this.boolToolStripMenuItem,
            this.stringToolStripMenuItem,
            this.iPToolStripMenuItem,
            this.numberToolStripMenuItem,
            this.decimalToolStripMenuItem,
            this.choiceToolStripMenuItem,
            this.menuToolStripMenuItem,
            this.numberDotToolStripMenuItem});
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.newToolStripMenuItem.Text = "New";
            // 
            // groupToolStripMenuItem
            // 
            this.groupToolStripMenuItem.Name = "groupToolStripMenuItem";
            this.groupToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.groupToolStripMenuItem.Text = "Group";
            this.groupToolStripMenuItem.Click += new System.EventHandler(this.groupToolStripMenuItem_Click);
            // 
            // boolToolStripMenuItem
            // 
            this.boolToolStripMenuItem.Name = "boolToolStripMenuItem";
            this.boolToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.boolToolStripMenuItem.Text = "Bool";
            this.boolToolStripMenuItem.Click += new System.EventHandler(this.boolToolStripMenuItem_Click);
            // 
            // stringToolStripMenuItem
            // 
            this.stringToolStripMenuItem.Name = "stringToolStripMenuItem";
            this.stringToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.stringToolStripMenuItem.Text = "String";
            this.stringToolStripMenuItem.Click += new System.EventHandler(this.stringToolStripMenuItem_Click);
            // 
            // iPToolStripMenuItem
            // 
            this.iPToolStripMenuItem.Name = "iPToolStripMenuItem";
            this.iPToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.iPToolStripMenuItem.Text = "IP";
            this.iPToolStripMenuItem.Click += new System.EventHandler(this.iPToolStripMenuItem_Click);
            // 
            // numberToolStripMenuItem
            // 
            this.numberToolStripMenuItem.Name = "numberToolStripMenuItem";
            this.numberToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.numberToolStripMenuItem.Text = "Number";
            this.numberToolStripMenuItem.Click += new System.EventHandler(this.numberToolStripMenuItem_Click);
            // 
            // decimalToolStripMenuItem
            // 
            this.decimalToolStripMenuItem.Name = "decimalToolStripMenuItem";
            this.decimalToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.decimalToolStripMenuItem.Text = "Decimal";
            this.decimalToolStripMenuItem.Click += new System.EventHandler(this.decimalToolStripMenuItem_Click);
            // 
            // choiceToolStripMenuItem
            // 
            this.choiceToolStripMenuItem.Name = "choiceToolStripMenuItem";
            this.choiceToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.choiceToolStripMenuItem.Text = "Choice";
            this.choiceToolStripMenuItem.Click += new System.EventHandler(this.choiceToolStripMenuItem_Click);
            // 
            // menuToolStripMenuItem
            // 
            this.menuToolStripMenuItem.Name = "menuToolStripMenuItem";
            this.menuToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.menuToolStripMenuItem.Text = "Menu";
            this.menuToolStripMenuItem.Click += new System.EventHandler(this.menuToolStripMenuItem_Click);
            // 
            // numberDotToolStripMenuItem
            // 
            this.numberDotToolStripMenuItem.Name = "numberDotToolStripMenuItem";
            this.numberDotToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.numberDotToolStripMenuItem.Text = "NumberDot";
            this.numberDotToolStripMenuItem.Click += new System.EventHandler(this.numberDotToolStripMenuItem_Click);
            // 
            // moveToToolStripMenuItem
            // 
            this.moveToToolStripMenuItem.Name = "moveToToolStripMenuItem";
            this.moveToToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.moveToToolStripMenuItem.Text = "MoveTo";
            // 
            // cloneToolStripMenuItem
            // 
            this.cloneToolStripMenuItem.Name = "cloneToolStripMenuItem";
            this.cloneToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.cloneToolStripMenuItem.Text = "Clone";
            this.cloneToolStripMenuItem.Click += new System.EventHandler(this.cloneToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // copyToToolStripMenuItem
            // 
            this.copyToToolStripMenuItem.Name = "copyToToolStripMenuItem";
            this.copyToToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.copyToToolStripMenuItem.Text = "CopyToAnother";
            this.copyToToolStripMenuItem.Click += new System.EventHandler(this.copyToToolStripMenuItem_Click);
            // 
            // itemPanel
            // 
            this.itemPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.itemPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.itemPanel.Location = new System.Drawing.Point(0, 0);
            this.itemPanel.Name = "itemPanel";
            this.itemPanel.Size = new System.Drawing.Size(775, 605);
            this.itemPanel.TabIndex = 0;
            // 
            // PrinterSettingForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1043, 707);
            this.Controls.Add(this.editSplitContainer);
            this.Controls.Add(this.headPanel);
            this.Controls.Add(this.bottomPanel);
            this.Font = new System.Drawing.Font("Meiryo UI", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "PrinterSettingForm";
            this.Text = "PrinterSettingForm";
            this.Load += new System.EventHandler(this.PrinterSettingForm_Load);
            this.Shown += new System.EventHandler(this.PrinterSettingForm_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PrinterSettingForm_KeyDown);
            this.bottomPanel.ResumeLayout(false);
            this.headPanel.ResumeLayout(false);
            this.headPanel.PerformLayout();
            this.editSplitContainer.Panel1.ResumeLayout(false);
            this.editSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.editSplitContainer)).EndInit();
            this.editSplitContainer.ResumeLayout(false);
            this.itemTreeContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel bottomPanel;
        private System.Windows.Forms.Panel headPanel;
        private PartnerComboBox typeComboBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.SplitContainer editSplitContainer;
        private System.Windows.Forms.Button getButton;
        private System.Windows.Forms.Button sendButton;
        private System.Windows.Forms.Button openFileButton;
        private System.Windows.Forms.Button saveFileButton;
        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.TreeView optionTreeView;
        private System.Windows.Forms.Panel itemPanel;
        private System.Windows.Forms.ContextMenuStrip itemTreeContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem groupToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cloneToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem boolToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stringToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem iPToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem numberToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem decimalToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem choiceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem menuToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem numberDotToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moveToToolStripMenuItem;
        private System.Windows.Forms.Button packButton;
        private System.Windows.Forms.ToolStripMenuItem copyToToolStripMenuItem;
    }
}

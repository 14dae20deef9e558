namespace neoXPartner
{
    partial class SetTableForm
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox captionTextBox;
        private System.Windows.Forms.Button setButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.ComponentModel.IContainer components = null;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetTableForm));
            this.label1 = new System.Windows.Forms.Label();
            this.captionTextBox = new System.Windows.Forms.TextBox();
            this.setButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.fieldContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.fieldProToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addFieldToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteFieldToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.displayFieldToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.searchFieldIndexToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.rowInsertToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rowDeleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addRowsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.ascSortToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dscSortToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.autoSetKeyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setTax1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.columnHeaderCheckBox = new System.Windows.Forms.CheckBox();
            this.outputCSVButton = new System.Windows.Forms.Button();
            this.inputCSVButton = new System.Windows.Forms.Button();
            this.redoButton = new neoXPartner.PartnerToolsButton();
            this.undoButton = new neoXPartner.PartnerToolsButton();
            this.fieldContextMenuStrip.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // captionTextBox
            // 
            resources.ApplyResources(this.captionTextBox, "captionTextBox");
            this.captionTextBox.Name = "captionTextBox";
            this.captionTextBox.TextChanged += new System.EventHandler(this.captionTextBox_TextChanged);
            this.captionTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.captionTextBox_KeyDown);
            this.captionTextBox.Leave += new System.EventHandler(this.captionTextBox_Leave);
            // 
            // setButton
            // 
            resources.ApplyResources(this.setButton, "setButton");
            this.setButton.Name = "setButton";
            this.setButton.UseVisualStyleBackColor = true;
            this.setButton.Click += new System.EventHandler(this.setButton_Click);
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // fieldContextMenuStrip
            // 
            resources.ApplyResources(this.fieldContextMenuStrip, "fieldContextMenuStrip");
            this.fieldContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fieldProToolStripMenuItem,
            this.addFieldToolStripMenuItem,
            this.deleteFieldToolStripMenuItem,
            this.displayFieldToolStripMenuItem,
            this.searchFieldIndexToolStripMenuItem,
            this.toolStripSeparator1,
            this.rowInsertToolStripMenuItem,
            this.rowDeleteToolStripMenuItem,
            this.addRowsToolStripMenuItem,
            this.toolStripSeparator2,
            this.copyToolStripMenuItem,
            this.cutToolStripMenuItem,
            this.deleteToolStripMenuItem,
            this.pasteToolStripMenuItem,
            this.toolStripSeparator3,
            this.ascSortToolStripMenuItem,
            this.dscSortToolStripMenuItem,
            this.toolStripSeparator4,
            this.autoSetKeyToolStripMenuItem,
            this.setTax1ToolStripMenuItem});
            this.fieldContextMenuStrip.Name = "fieldContextMenuStrip";
            this.fieldContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.fieldContextMenuStrip_Opening);
            // 
            // fieldProToolStripMenuItem
            // 
            resources.ApplyResources(this.fieldProToolStripMenuItem, "fieldProToolStripMenuItem");
            this.fieldProToolStripMenuItem.Name = "fieldProToolStripMenuItem";
            this.fieldProToolStripMenuItem.Click += new System.EventHandler(this.fieldProToolStripMenuItem_Click);
            // 
            // addFieldToolStripMenuItem
            // 
            resources.ApplyResources(this.addFieldToolStripMenuItem, "addFieldToolStripMenuItem");
            this.addFieldToolStripMenuItem.Name = "addFieldToolStripMenuItem";
            this.addFieldToolStripMenuItem.Click += new System.EventHandler(this.addFieldToolStripMenuItem_Click);
            // 
            // deleteFieldToolStripMenuItem
            // 
            resources.ApplyResources(this.deleteFieldToolStripMenuItem, "deleteFieldToolStripMenuItem");
            this.deleteFieldToolStripMenuItem.Name = "deleteFieldToolStripMenuItem";
            this.deleteFieldToolStripMenuItem.Click += new System.EventHandler(this.deleteFieldToolStripMenuItem_Click);
            // 
            // displayFieldToolStripMenuItem
            // 
            resources.ApplyResources(this.displayFieldToolStripMenuItem, "displayFieldToolStripMenuItem");
            this.displayFieldToolStripMenuItem.Name = "displayFieldToolStripMenuItem";
            this.displayFieldToolStripMenuItem.Click += new System.EventHandler(this.displayFieldToolStripMenuItem_Click);
            // 
            // searchFieldIndexToolStripMenuItem
            //
            resources.ApplyResources(this.searchFieldIndexToolStripMenuItem, "searchFieldIndexToolStripMenuItem");
            this.searchFieldIndexToolStripMenuItem.Name = "searchFieldIndexToolStripMenuItem";
            this.searchFieldIndexToolStripMenuItem.Click += new System.EventHandler(this.searchFieldIndexToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // rowInsertToolStripMenuItem
            // 
            resources.ApplyResources(this.rowInsertToolStripMenuItem, "rowInsertToolStripMenuItem");
            this.rowInsertToolStripMenuItem.Name = "rowInsertToolStripMenuItem";
            this.rowInsertToolStripMenuItem.Click += new System.EventHandler(this.rowInsertToolStripMenuItem_Click);
            // 
            // rowDeleteToolStripMenuItem
            // 
            resources.ApplyResources(this.rowDeleteToolStripMenuItem, "rowDeleteToolStripMenuItem");
            this.rowDeleteToolStripMenuItem.Name = "rowDeleteToolStripMenuItem";
            this.rowDeleteToolStripMenuItem.Click += new System.EventHandler(this.rowDeleteToolStripMenuItem_Click);
            // 
            // addRowsToolStripMenuItem
            //
            resources.ApplyResources(this.addRowsToolStripMenuItem, "addRowsToolStripMenuItem");
            this.addRowsToolStripMenuItem.Name = "addRowsToolStripMenuItem";
            this.addRowsToolStripMenuItem.Click += new System.EventHandler(this.addRowsToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // copyToolStripMenuItem
            // 
            resources.ApplyResources(this.copyToolStripMenuItem, "copyToolStripMenuItem");
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // cutToolStripMenuItem
            // 
            resources.ApplyResources(this.cutToolStripMenuItem, "cutToolStripMenuItem");
            this.cutToolStripMenuItem.Name = "cutToolStripMenuItem";
            this.cutToolStripMenuItem.Click += new System.EventHandler(this.cutToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // pasteToolStripMenuItem
            // 
            resources.ApplyResources(this.pasteToolStripMenuItem, "pasteToolStripMenuItem");
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            this.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // ascSortToolStripMenuItem
            // 
            resources.ApplyResources(this.ascSortToolStripMenuItem, "ascSortToolStripMenuItem");
            this.ascSortToolStripMenuItem.Name = "ascSortToolStripMenuItem";
            this.ascSortToolStripMenuItem.Click += new System.EventHandler(this.ascSortToolStripMenuItem_Click);
            // 
            // dscSortToolStripMenuItem
            // 
            resources.ApplyResources(this.dscSortToolStripMenuItem, "dscSortToolStripMenuItem");
            this.dscSortToolStripMenuItem.Name = "dscSortToolStripMenuItem";
            this.dscSortToolStripMenuItem.Click += new System.EventHandler(this.dscSortToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            //
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            // 
            // autoSetKeyToolStripMenuItem
            // 
            resources.ApplyResources(this.autoSetKeyToolStripMenuItem, "autoSetKeyToolStripMenuItem");
            this.autoSetKeyToolStripMenuItem.Name = "autoSetKeyToolStripMenuItem";
            this.autoSetKeyToolStripMenuItem.Click += new System.EventHandler(this.autoSetKeyToolStripMenuItem_Click);
            // 
            // setTax1ToolStripMenuItem
            // 
            resources.ApplyResources(this.setTax1ToolStripMenuItem, "setTax1ToolStripMenuItem");
            this.setTax1ToolStripMenuItem.Name = "setTax1ToolStripMenuItem";
            this.setTax1ToolStripMenuItem.Click += new System.EventHandler(this.SetTax1ToolStripMenuItem_Click);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.panel4);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Name = "panel1";
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // panel3
            //
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Controls.Add(this.okButton);
            this.panel3.Controls.Add(this.cancelButton);
            this.panel3.Name = "panel3";
            // 
            // panel2
            //
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.columnHeaderCheckBox);
            this.panel2.Controls.Add(this.outputCSVButton);
            this.panel2.Controls.Add(this.inputCSVButton);
            this.panel2.Controls.Add(this.redoButton);
            this.panel2.Controls.Add(this.undoButton);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.captionTextBox);
            this.panel2.Controls.Add(this.setButton);
            this.panel2.Name = "panel2";
            // 
            // columnHeaderCheckBox
            //
            resources.ApplyResources(this.columnHeaderCheckBox, "columnHeaderCheckBox");
            this.columnHeaderCheckBox.Name = "columnHeaderCheckBox";
            this.columnHeaderCheckBox.UseVisualStyleBackColor = true;
            this.columnHeaderCheckBox.CheckedChanged += new System.EventHandler(this.columnHeaderCheckBox_CheckedChanged);
            // 
            // outputCSVButton
            // 
            resources.ApplyResources(this.outputCSVButton, "outputCSVButton");
            this.outputCSVButton.Name = "outputCSVButton";
            this.outputCSVButton.UseVisualStyleBackColor = true;
            this.outputCSVButton.Click += new System.EventHandler(this.outputCSVButton_Click);
            // 
            // inputCSVButton
            // 
            resources.ApplyResources(this.inputCSVButton, "inputCSVButton");
            this.inputCSVButton.Name = "inputCSVButton";
            this.inputCSVButton.UseVisualStyleBackColor = true;
            this.inputCSVButton.Click += new System.EventHandler(this.inputCSVButton_Click);
            // 
            // redoButton
            // 
            resources.ApplyResources(this.redoButton, "redoButton");
            this.redoButton.Name = "redoButton";
            this.redoButton.UseVisualStyleBackColor = true;
            this.redoButton.Click += new System.EventHandler(this.redoButton_Click);
            // 
            // undoButton
            // 
            resources.ApplyResources(this.undoButton, "undoButton");
            this.undoButton.Name = "undoButton";
            this.undoButton.UseVisualStyleBackColor = true;
            this.undoButton.Click += new System.EventHandler(this.undoButton_Click);
            // 
            // SetTableForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.MaximizeBox = true;
            this.Name = "SetTableForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SetTableForm_FormClosing);
            this.Load += new System.EventHandler(this.SetTableForm_Load);
            this.fieldContextMenuStrip.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip fieldContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem fieldProToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addFieldToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteFieldToolStripMenuItem;

        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem rowInsertToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rowDeleteToolStripMenuItem;

        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pasteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addRowsToolStripMenuItem;

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel2;

        private PartnerToolsButton redoButton;
        private PartnerToolsButton undoButton;
        private System.Windows.Forms.Button outputCSVButton;
        private System.Windows.Forms.Button inputCSVButton;

        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem ascSortToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dscSortToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem autoSetKeyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem displayFieldToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem searchFieldIndexToolStripMenuItem;
        private System.Windows.Forms.CheckBox columnHeaderCheckBox;
        private System.Windows.Forms.ToolStripMenuItem setTax1ToolStripMenuItem;
    }
}

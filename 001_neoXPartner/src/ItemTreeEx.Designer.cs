namespace neoXPartner
{
    partial class ItemTreeEx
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.itemsTreeView = new System.Windows.Forms.TreeView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.renameItemITToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hideShowItemToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.formulaPrintClearToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.formulaInputToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.formulaInputNullToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.formulaInputTrueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.formulaInputFalseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.formulaPrintToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.formulaPrintNullToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.formulaPrintTrueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.formulaPrintFalseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // itemsTreeView
            // 
            this.itemsTreeView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.itemsTreeView.ContextMenuStrip = this.contextMenuStrip1;
            this.itemsTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.itemsTreeView.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawAll;
            this.itemsTreeView.FullRowSelect = true;
            this.itemsTreeView.HideSelection = false;
            this.itemsTreeView.HotTracking = true;
            this.itemsTreeView.Indent = 20;
            this.itemsTreeView.ItemHeight = 24;
            this.itemsTreeView.Location = new System.Drawing.Point(0, 0);
            this.itemsTreeView.Name = "itemsTreeView";
            this.itemsTreeView.ShowLines = false;
            this.itemsTreeView.Size = new System.Drawing.Size(595, 787);
            this.itemsTreeView.TabIndex = 0;
            this.itemsTreeView.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.itemsTreeView_BeforeLabelEdit);
            this.itemsTreeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.itemsTreeView_AfterLabelEdit);
            this.itemsTreeView.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.itemsTreeView_AfterCollapse);
            this.itemsTreeView.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.itemsTreeView_AfterExpand);
            this.itemsTreeView.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.itemsTreeView_DrawNode);
            this.itemsTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.itemsTreeView_AfterSelect);
            this.itemsTreeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.itemsTreeView_NodeMouseClick);
            this.itemsTreeView.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.itemsTreeView_NodeMouseDoubleClick);
            this.itemsTreeView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.itemsTreeView_KeyDown);
            this.itemsTreeView.Leave += new System.EventHandler(this.itemsTreeView_Leave);
            this.itemsTreeView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.itemsTreeView_MouseDown);
            this.itemsTreeView.MouseLeave += new System.EventHandler(this.itemsTreeView_MouseLeave);
            this.itemsTreeView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.itemsTreeView_MouseMove);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.renameItemITToolStripMenuItem,
            this.hideShowItemToolStripMenuItem,
            this.formulaPrintClearToolStripMenuItem,
            this.formulaInputToolStripMenuItem,
            this.formulaPrintToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(209, 136);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // renameItemITToolStripMenuItem
            // 
            this.renameItemITToolStripMenuItem.Name = "renameItemITToolStripMenuItem";
            this.renameItemITToolStripMenuItem.Size = new System.Drawing.Size(208, 22);
            this.renameItemITToolStripMenuItem.Text = "変更";
            this.renameItemITToolStripMenuItem.Click += new System.EventHandler(this.renameItemITToolStripMenuItem_Click);
            // 
            // hideShowItemToolStripMenuItem
            // 
            this.hideShowItemToolStripMenuItem.Name = "hideShowItemToolStripMenuItem";
            this.hideShowItemToolStripMenuItem.Size = new System.Drawing.Size(208, 22);
            this.hideShowItemToolStripMenuItem.Text = "印字しない";
            this.hideShowItemToolStripMenuItem.Click += new System.EventHandler(this.hideShowItemToolStripMenuItem_Click);
            // 
            // formulaPrintClearToolStripMenuItem
            // 
            this.formulaPrintClearToolStripMenuItem.Name = "formulaPrintClearToolStripMenuItem";
            this.formulaPrintClearToolStripMenuItem.Size = new System.Drawing.Size(208, 22);
            this.formulaPrintClearToolStripMenuItem.Text = "条件印字を解除";
            this.formulaPrintClearToolStripMenuItem.Click += new System.EventHandler(this.formulaPrintClearToolStripMenuItem_Click);
            // 
            // formulaInputToolStripMenuItem
            // 
            this.formulaInputToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.formulaInputNullToolStripMenuItem,
            this.formulaInputTrueToolStripMenuItem,
            this.formulaInputFalseToolStripMenuItem});
            this.formulaInputToolStripMenuItem.Name = "formulaInputToolStripMenuItem";
            this.formulaInputToolStripMenuItem.Size = new System.Drawing.Size(208, 22);
            this.formulaInputToolStripMenuItem.Text = "条件付き項目の条件指定";
            // 
            // formulaInputNullToolStripMenuItem
            // 
            this.formulaInputNullToolStripMenuItem.Name = "formulaInputNullToolStripMenuItem";
            this.formulaInputNullToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.formulaInputNullToolStripMenuItem.Text = "指定なし";
            this.formulaInputNullToolStripMenuItem.Click += new System.EventHandler(this.formulaInputNullToolStripMenuItem_Click);
            // 
            // formulaInputTrueToolStripMenuItem
            // 
            this.formulaInputTrueToolStripMenuItem.Name = "formulaInputTrueToolStripMenuItem";
            this.formulaInputTrueToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.formulaInputTrueToolStripMenuItem.Text = "TRUE";
            this.formulaInputTrueToolStripMenuItem.Click += new System.EventHandler(this.formulaInputTrueToolStripMenuItem_Click);
            // 
            // formulaInputFalseToolStripMenuItem
            // 
            this.formulaInputFalseToolStripMenuItem.Name = "formulaInputFalseToolStripMenuItem";
            this.formulaInputFalseToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.formulaInputFalseToolStripMenuItem.Text = "FALSE";
            this.formulaInputFalseToolStripMenuItem.Click += new System.EventHandler(this.formulaInputFalseToolStripMenuItem_Click);
            // 
            // formulaPrintToolStripMenuItem
            // 
            this.formulaPrintToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.formulaPrintNullToolStripMenuItem,
            this.formulaPrintTrueToolStripMenuItem,
            this.formulaPrintFalseToolStripMenuItem});
            this.formulaPrintToolStripMenuItem.Name = "formulaPrintToolStripMenuItem";
            this.formulaPrintToolStripMenuItem.Size = new System.Drawing.Size(208, 22);
            this.formulaPrintToolStripMenuItem.Text = "印字条件の指定";
            // 
            // formulaPrintNullToolStripMenuItem
            // 
            this.formulaPrintNullToolStripMenuItem.Name = "formulaPrintNullToolStripMenuItem";
            this.formulaPrintNullToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.formulaPrintNullToolStripMenuItem.Text = "指定なし";
            this.formulaPrintNullToolStripMenuItem.Click += new System.EventHandler(this.formulaPrintNullToolStripMenuItem_Click);
            // 
            // formulaPrintTrueToolStripMenuItem
            // 
            this.formulaPrintTrueToolStripMenuItem.Name = "formulaPrintTrueToolStripMenuItem";
            this.formulaPrintTrueToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.formulaPrintTrueToolStripMenuItem.Text = "TRUE";
            this.formulaPrintTrueToolStripMenuItem.Click += new System.EventHandler(this.formulaPrintTrueToolStripMenuItem_Click);
            // 
            // formulaPrintFalseToolStripMenuItem
            // 
            this.formulaPrintFalseToolStripMenuItem.Name = "formulaPrintFalseToolStripMenuItem";
            this.formulaPrintFalseToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.formulaPrintFalseToolStripMenuItem.Text = "FALSE";
            this.formulaPrintFalseToolStripMenuItem.Click += new System.EventHandler(this.formulaPrintFalseToolStripMenuItem_Click);
            // 
            // toolTip1
            // 
            this.toolTip1.AutomaticDelay = 0;
            this.toolTip1.UseFading = false;
            // 
            // ItemTreeEx
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.itemsTreeView);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ItemTreeEx";
            this.Size = new System.Drawing.Size(595, 787);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TreeView itemsTreeView;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem renameItemITToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem hideShowItemToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem formulaInputToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem formulaInputNullToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem formulaInputTrueToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem formulaInputFalseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem formulaPrintToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem formulaPrintNullToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem formulaPrintTrueToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem formulaPrintFalseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem formulaPrintClearToolStripMenuItem;
    }
}

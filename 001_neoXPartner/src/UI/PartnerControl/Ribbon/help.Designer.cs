namespace neoXPartner.UI.PartnerControl.Ribbon
{
    partial class help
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

        #region コンポーネント デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.ddToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.homePageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lpHeipToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printerHeipToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ddToolStripMenuItem,
            this.toolStripSeparator1,
            this.homePageToolStripMenuItem,
            this.helpToolStripMenuItem,
            this.aboutHelpToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(193, 98);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(189, 6);
            // 
            // ddToolStripMenuItem
            // 
            this.ddToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_light2;
            this.ddToolStripMenuItem.Name = "ddToolStripMenuItem";
            this.ddToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.ddToolStripMenuItem.Text = "toolStripMenuItem1";
            // 
            // homePageToolStripMenuItem
            // 
            this.homePageToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_home;
            this.homePageToolStripMenuItem.Name = "homePageToolStripMenuItem";
            this.homePageToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.homePageToolStripMenuItem.Text = "ホームページ";
            this.homePageToolStripMenuItem.Click += new System.EventHandler(this.homePageToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lpHeipToolStripMenuItem,
            this.printerToolStripMenuItem,
            this.printerHeipToolStripMenuItem});
            this.helpToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_help3;
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.helpToolStripMenuItem.Text = "取扱説明書";
            this.helpToolStripMenuItem.DropDownOpening += new System.EventHandler(this.helpToolStripMenuItem_DropDownOpening);
            // 
            // lpHeipToolStripMenuItem
            // 
            this.lpHeipToolStripMenuItem.Name = "lpHeipToolStripMenuItem";
            this.lpHeipToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.lpHeipToolStripMenuItem.Text = "ラベルパートナー";
            this.lpHeipToolStripMenuItem.Click += new System.EventHandler(this.lpHeipToolStripMenuItem_Click);
            // 
            // printerToolStripMenuItem
            // 
            this.printerToolStripMenuItem.Name = "printerToolStripMenuItem";
            this.printerToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.printerToolStripMenuItem.Text = "本体";
            this.printerToolStripMenuItem.Click += new System.EventHandler(this.printerToolStripMenuItem_Click);
            // 
            // printerHeipToolStripMenuItem
            // 
            this.printerHeipToolStripMenuItem.Name = "printerHeipToolStripMenuItem";
            this.printerHeipToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.printerHeipToolStripMenuItem.Text = "ユーザ様専用";
            this.printerHeipToolStripMenuItem.Click += new System.EventHandler(this.printerHeipToolStripMenuItem_Click);
            // 
            // aboutHelpToolStripMenuItem
            // 
            this.aboutHelpToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_project;
            this.aboutHelpToolStripMenuItem.Name = "aboutHelpToolStripMenuItem";
            this.aboutHelpToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.aboutHelpToolStripMenuItem.Text = "バージョン情報";
            this.aboutHelpToolStripMenuItem.Click += new System.EventHandler(this.aboutHelpToolStripMenuItem_Click);
            // 
            // help
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "help";
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem homePageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutHelpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem lpHeipToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem printerHeipToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem printerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ddToolStripMenuItem;
    }
}

namespace neoXPartner
{
    partial class AddItemBar
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.addItemPanel = new System.Windows.Forms.Panel();
            this.tagTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // addItemPanel
            // 
            this.addItemPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.addItemPanel.Location = new System.Drawing.Point(0, 0);
            this.addItemPanel.Name = "addItemPanel";
            this.addItemPanel.Size = new System.Drawing.Size(425, 879);
            this.addItemPanel.TabIndex = 0;
            // 
            // AddItemBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.addItemPanel);
            this.Name = "AddItemBar";
            this.Size = new System.Drawing.Size(425, 879);
            this.Load += new System.EventHandler(this.AddItemBar_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel addItemPanel;
        private System.Windows.Forms.ToolTip tagTip;
    }
}

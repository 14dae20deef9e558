namespace neoXPartner.UI.PartnerControl.Ribbon
{
    partial class option
    {
        /// <summary> 
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private MenuButton printSizeMenuListButton;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private MenuButton checkDataMenuButton;
        /// <summary> 
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置受控資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 元件設計工具產生的程式碼

        /// <summary> 
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.printSizeMenuListButton = new neoXPartner.UI.PartnerControl.Ribbon.MenuButton();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.checkDataMenuButton = new neoXPartner.UI.PartnerControl.Ribbon.MenuButton();
            this.SuspendLayout();
            // 
            // printSizeMenuListButton
            // 
            this.printSizeMenuListButton.Location = new System.Drawing.Point(79, 2);
            this.printSizeMenuListButton.Name = "printSizeMenuListButton";
            this.printSizeMenuListButton.Size = new System.Drawing.Size(32, 32);
            this.printSizeMenuListButton.TabIndex = 39;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // checkDataMenuButton
            // 
            this.checkDataMenuButton.Location = new System.Drawing.Point(141, 3);
            this.checkDataMenuButton.Name = "checkDataMenuButton";
            this.checkDataMenuButton.Size = new System.Drawing.Size(32, 32);
            this.checkDataMenuButton.TabIndex = 40;
            // 
            // option
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkDataMenuButton);
            this.Controls.Add(this.printSizeMenuListButton);
            this.Name = "option";
            this.Size = new System.Drawing.Size(1462, 85);
            this.Load += new System.EventHandler(this.option_Load);
            this.ResumeLayout(false);

        }
        #endregion
    }
}

using System.Windows.Forms;

namespace neoXPartner.UI.PartnerControl.Ribbon
{

    partial class teltavik
    {

        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private MenuButton teltavikImageMenuListButton;

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナーで生成されたコード

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.teltavikImageMenuListButton = new neoXPartner.UI.PartnerControl.Ribbon.MenuButton();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.SuspendLayout();
            // 
            // teltavikImageMenuListButton
            // 
            this.teltavikImageMenuListButton.Location = new System.Drawing.Point(193, 2);
            this.teltavikImageMenuListButton.Name = "teltavikImageMenuListButton";
            this.teltavikImageMenuListButton.Size = new System.Drawing.Size(32, 32);
            this.teltavikImageMenuListButton.TabIndex = 41;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // teltavik
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.teltavikImageMenuListButton);
            this.Name = "teltavik";
            this.Size = new System.Drawing.Size(1264, 85);
            this.Load += new System.EventHandler(this.fa4_Load);
            this.ResumeLayout(false);
        }

        #endregion

    }
}

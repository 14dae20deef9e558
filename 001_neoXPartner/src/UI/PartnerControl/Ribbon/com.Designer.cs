namespace neoXPartner.UI.PartnerControl.Ribbon
{
    public partial class com
    {
        private PartnerToolsButton portbutton;
        private PartnerToolsButton sendButton;
        private PartnerToolsButton getButton;
        private PartnerToolsButton getLogButton;
        private PartnerToolsButton presetPrintButton;
        private PartnerToolsButton powerPrintButton;
        private PartnerToolsButton printInfoButton;
        private PartnerToolsButton ftpButton;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
                this.components = new System.ComponentModel.Container();
                this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
                this.SuspendLayout();
                // 
                // contextMenuStrip1
                // 
                this.contextMenuStrip1.Name = "contextMenuStrip1";
                this.contextMenuStrip1.Size = new System.Drawing.Size(181, 26);
                this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
                // 
                // com
                // 
                this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.Name = "com";
                this.Size = new System.Drawing.Size(1351, 85);
                this.Load += new System.EventHandler(this.com_Load);
                this.ResumeLayout(false);

        }
    }
}

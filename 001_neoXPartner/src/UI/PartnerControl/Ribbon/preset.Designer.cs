namespace neoXPartner.UI.PartnerControl.Ribbon
{
    partial class preset
    {
        /// <summary>
        /// 필수 디자이너 변수입니다.
        /// </summary>
        private MenuButton ascMenuButton;
        private MenuButton dscMenuButton;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 사용 중인 모든 리소스를 정리합니다.
        /// </summary>
        /// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// 디자이너 지원에 필요한 메서드입니다. 
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마세요.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ascMenuButton = new MenuButton();
            this.dscMenuButton = new MenuButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.SuspendLayout();
            // 
            // ascMenuButton
            // 
            this.ascMenuButton.Location = new System.Drawing.Point(39, 3);
            this.ascMenuButton.Name = "ascMenuButton";
            this.ascMenuButton.Size = new System.Drawing.Size(32, 32);
            this.ascMenuButton.TabIndex = 36;
            // 
            // dscMenuButton
            // 
            this.dscMenuButton.Location = new System.Drawing.Point(77, 3);
            this.dscMenuButton.Name = "dscMenuButton";
            this.dscMenuButton.Size = new System.Drawing.Size(32, 32);
            this.dscMenuButton.TabIndex = 37;
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(351, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(2, 32);
            this.groupBox1.TabIndex = 45;
            this.groupBox1.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Location = new System.Drawing.Point(153, 2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(2, 32);
            this.groupBox2.TabIndex = 39;
            this.groupBox2.TabStop = false;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // preset
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.dscMenuButton);
            this.Controls.Add(this.ascMenuButton);
            this.Name = "preset";
            this.Size = new System.Drawing.Size(1122, 85);
            this.Load += new System.EventHandler(this.preset_Load);
            this.ResumeLayout(false);

        }

        #endregion
    }
}

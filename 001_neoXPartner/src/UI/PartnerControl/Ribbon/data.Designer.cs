namespace neoXPartner.UI.PartnerControl.Ribbon
{
    partial class data
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.deleteTableMenuButton = new neoXPartner.UI.PartnerControl.Ribbon.MenuButton();
            this.editTableMenuButton = new neoXPartner.UI.PartnerControl.Ribbon.MenuButton();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(77, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(2, 32);
            this.groupBox1.TabIndex = 7;
            this.groupBox1.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Location = new System.Drawing.Point(199, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(2, 32);
            this.groupBox2.TabIndex = 8;
            this.groupBox2.TabStop = false;
            // 
            // groupBox3
            // 
            this.groupBox3.Location = new System.Drawing.Point(587, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(2, 32);
            this.groupBox3.TabIndex = 33;
            this.groupBox3.TabStop = false;
            // 
            // deleteTableMenuButton
            // 
            this.deleteTableMenuButton.Location = new System.Drawing.Point(161, 3);
            this.deleteTableMenuButton.Name = "deleteTableMenuButton";
            this.deleteTableMenuButton.Size = new System.Drawing.Size(32, 32);
            this.deleteTableMenuButton.TabIndex = 24;
            // 
            // editTableMenuButton
            // 
            this.editTableMenuButton.Location = new System.Drawing.Point(123, 3);
            this.editTableMenuButton.Name = "editTableMenuButton";
            this.editTableMenuButton.Size = new System.Drawing.Size(32, 32);
            this.editTableMenuButton.TabIndex = 23;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // data
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.deleteTableMenuButton);
            this.Controls.Add(this.editTableMenuButton);
            this.Controls.Add(this.groupBox1);
            this.Name = "data";
            this.Size = new System.Drawing.Size(1214, 85);
            this.Load += new System.EventHandler(this.data_Load);
            this.ResumeLayout(false);

        }

        #endregion
    }
}

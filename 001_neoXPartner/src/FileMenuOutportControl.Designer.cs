namespace neoXPartner
{
    partial class FileMenuOutportControl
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

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.outportTableButton = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.outportCSVButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(5, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(61, 15);
            this.label1.TabIndex = 16;
            this.label1.Text = "エクスポート";
            // 
            // outportTableButton
            // 
            this.outportTableButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.outportTableButton.FlatAppearance.BorderSize = 0;
            this.outportTableButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.outportTableButton.Location = new System.Drawing.Point(5, 110);
            this.outportTableButton.Margin = new System.Windows.Forms.Padding(4);
            this.outportTableButton.Name = "outportTableButton";
            this.outportTableButton.Size = new System.Drawing.Size(770, 50);
            this.outportTableButton.TabIndex = 15;
            this.outportTableButton.Text = "テーブルファイル";
            this.outportTableButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.outportTableButton.UseVisualStyleBackColor = true;
            this.outportTableButton.Click += new System.EventHandler(this.outportTableButton_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Location = new System.Drawing.Point(5, 55);
            this.panel1.Margin = new System.Windows.Forms.Padding(4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(772, 4);
            this.panel1.TabIndex = 13;
            // 
            // outportCSVButton
            // 
            this.outportCSVButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.outportCSVButton.FlatAppearance.BorderSize = 0;
            this.outportCSVButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.outportCSVButton.Location = new System.Drawing.Point(5, 60);
            this.outportCSVButton.Margin = new System.Windows.Forms.Padding(4);
            this.outportCSVButton.Name = "outportCSVButton";
            this.outportCSVButton.Size = new System.Drawing.Size(770, 50);
            this.outportCSVButton.TabIndex = 12;
            this.outportCSVButton.Text = "CSVファイル";
            this.outportCSVButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.outportCSVButton.UseVisualStyleBackColor = true;
            this.outportCSVButton.Click += new System.EventHandler(this.outportCSVButton_Click);
            // 
            // FileMenuOutportControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.outportTableButton);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.outportCSVButton);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "FileMenuOutportControl";
            this.Size = new System.Drawing.Size(800, 772);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button outportTableButton;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button outportCSVButton;
    }
}

namespace neoXPartner
{
    partial class FileMenuImportControl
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
            this.importTableButton = new System.Windows.Forms.Button();
            this.csvWizzardButton = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.importCSVButton = new System.Windows.Forms.Button();
            this.importLayoutButton = new System.Windows.Forms.Button();
            this.importMenuButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(5, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 15);
            this.label1.TabIndex = 11;
            this.label1.Text = "インポート";
            // 
            // importTableButton
            // 
            this.importTableButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.importTableButton.FlatAppearance.BorderSize = 0;
            this.importTableButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.importTableButton.Location = new System.Drawing.Point(5, 160);
            this.importTableButton.Margin = new System.Windows.Forms.Padding(4);
            this.importTableButton.Name = "importTableButton";
            this.importTableButton.Size = new System.Drawing.Size(770, 50);
            this.importTableButton.TabIndex = 10;
            this.importTableButton.Text = "テーブル";
            this.importTableButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.importTableButton.UseVisualStyleBackColor = true;
            this.importTableButton.Click += new System.EventHandler(this.importTableButton_Click);
            // 
            // csvWizzardButton
            // 
            this.csvWizzardButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.csvWizzardButton.FlatAppearance.BorderSize = 0;
            this.csvWizzardButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.csvWizzardButton.Location = new System.Drawing.Point(5, 110);
            this.csvWizzardButton.Margin = new System.Windows.Forms.Padding(4);
            this.csvWizzardButton.Name = "csvWizzardButton";
            this.csvWizzardButton.Size = new System.Drawing.Size(770, 50);
            this.csvWizzardButton.TabIndex = 8;
            this.csvWizzardButton.Text = "インポートウィザード";
            this.csvWizzardButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.csvWizzardButton.UseVisualStyleBackColor = true;
            this.csvWizzardButton.Click += new System.EventHandler(this.csvWizzardButton_Click);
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
            this.panel1.TabIndex = 7;
            // 
            // importCSVButton
            // 
            this.importCSVButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.importCSVButton.FlatAppearance.BorderSize = 0;
            this.importCSVButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.importCSVButton.Location = new System.Drawing.Point(5, 60);
            this.importCSVButton.Margin = new System.Windows.Forms.Padding(4);
            this.importCSVButton.Name = "importCSVButton";
            this.importCSVButton.Size = new System.Drawing.Size(770, 50);
            this.importCSVButton.TabIndex = 6;
            this.importCSVButton.Text = "CSVファイル直接インポート";
            this.importCSVButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.importCSVButton.UseVisualStyleBackColor = true;
            this.importCSVButton.Click += new System.EventHandler(this.importCSVButton_Click);
            // 
            // importLayoutButton
            // 
            this.importLayoutButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.importLayoutButton.FlatAppearance.BorderSize = 0;
            this.importLayoutButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.importLayoutButton.Location = new System.Drawing.Point(5, 210);
            this.importLayoutButton.Margin = new System.Windows.Forms.Padding(4);
            this.importLayoutButton.Name = "importLayoutButton";
            this.importLayoutButton.Size = new System.Drawing.Size(770, 50);
            this.importLayoutButton.TabIndex = 12;
            this.importLayoutButton.Text = "レイアウト";
            this.importLayoutButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.importLayoutButton.UseVisualStyleBackColor = true;
            this.importLayoutButton.Click += new System.EventHandler(this.importLayoutButton_Click);
            // 
            // importMenuButton
            // 
            this.importMenuButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.importMenuButton.FlatAppearance.BorderSize = 0;
            this.importMenuButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.importMenuButton.Location = new System.Drawing.Point(5, 260);
            this.importMenuButton.Margin = new System.Windows.Forms.Padding(4);
            this.importMenuButton.Name = "importMenuButton";
            this.importMenuButton.Size = new System.Drawing.Size(770, 50);
            this.importMenuButton.TabIndex = 13;
            this.importMenuButton.Text = "本体メニュー設定";
            this.importMenuButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.importMenuButton.UseVisualStyleBackColor = true;
            this.importMenuButton.Click += new System.EventHandler(this.importMenuButton_Click);
            // 
            // FileMenuImportControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.importMenuButton);
            this.Controls.Add(this.importLayoutButton);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.importTableButton);
            this.Controls.Add(this.csvWizzardButton);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.importCSVButton);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "FileMenuImportControl";
            this.Size = new System.Drawing.Size(800, 811);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button importTableButton;
        private System.Windows.Forms.Button csvWizzardButton;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button importCSVButton;
        private System.Windows.Forms.Button importLayoutButton;
        private System.Windows.Forms.Button importMenuButton;
    }
}

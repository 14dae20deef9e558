namespace neoXPartner.UI.PartnerControl.Ribbon
{
    partial class FileMenuNewControl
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
            this.newFileButton = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.newLayoutButton = new System.Windows.Forms.Button();
            this.newDiscLayoutButton = new System.Windows.Forms.Button();
            this.newCopyLayoutButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.newBeefLayoutButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // newFileButton
            // 
            this.newFileButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.newFileButton.FlatAppearance.BorderSize = 0;
            this.newFileButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.newFileButton.Location = new System.Drawing.Point(5, 60);
            this.newFileButton.Margin = new System.Windows.Forms.Padding(4);
            this.newFileButton.Name = "newFileButton";
            this.newFileButton.Size = new System.Drawing.Size(770, 50);
            this.newFileButton.TabIndex = 0;
            this.newFileButton.Text = "ファイル";
            this.newFileButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.newFileButton.UseVisualStyleBackColor = true;
            this.newFileButton.Click += new System.EventHandler(this.newFileButton_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Location = new System.Drawing.Point(5, 55);
            this.panel1.Margin = new System.Windows.Forms.Padding(4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(772, 4);
            this.panel1.TabIndex = 1;
            // 
            // newLayoutButton
            // 
            this.newLayoutButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.newLayoutButton.FlatAppearance.BorderSize = 0;
            this.newLayoutButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.newLayoutButton.Location = new System.Drawing.Point(5, 110);
            this.newLayoutButton.Margin = new System.Windows.Forms.Padding(4);
            this.newLayoutButton.Name = "newLayoutButton";
            this.newLayoutButton.Size = new System.Drawing.Size(770, 50);
            this.newLayoutButton.TabIndex = 2;
            this.newLayoutButton.Text = "レイアウト";
            this.newLayoutButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.newLayoutButton.UseVisualStyleBackColor = true;
            this.newLayoutButton.Click += new System.EventHandler(this.newLayoutButton_Click);
            // 
            // newDiscLayoutButton
            // 
            this.newDiscLayoutButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.newDiscLayoutButton.FlatAppearance.BorderSize = 0;
            this.newDiscLayoutButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.newDiscLayoutButton.Location = new System.Drawing.Point(5, 160);
            this.newDiscLayoutButton.Margin = new System.Windows.Forms.Padding(4);
            this.newDiscLayoutButton.Name = "newDiscLayoutButton";
            this.newDiscLayoutButton.Size = new System.Drawing.Size(770, 50);
            this.newDiscLayoutButton.TabIndex = 3;
            this.newDiscLayoutButton.Text = "値下レイアウト";
            this.newDiscLayoutButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.newDiscLayoutButton.UseVisualStyleBackColor = true;
            this.newDiscLayoutButton.Click += new System.EventHandler(this.newDiscLayoutButton_Click);
            // 
            // newCopyLayoutButton
            // 
            this.newCopyLayoutButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.newCopyLayoutButton.FlatAppearance.BorderSize = 0;
            this.newCopyLayoutButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.newCopyLayoutButton.Location = new System.Drawing.Point(5, 210);
            this.newCopyLayoutButton.Margin = new System.Windows.Forms.Padding(4);
            this.newCopyLayoutButton.Name = "newCopyLayoutButton";
            this.newCopyLayoutButton.Size = new System.Drawing.Size(770, 50);
            this.newCopyLayoutButton.TabIndex = 4;
            this.newCopyLayoutButton.Text = "コピー発行レイアウト";
            this.newCopyLayoutButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.newCopyLayoutButton.UseVisualStyleBackColor = true;
            this.newCopyLayoutButton.Click += new System.EventHandler(this.newCopyLayoutButton_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(5, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(31, 15);
            this.label1.TabIndex = 5;
            this.label1.Text = "新規";
            // 
            // newBeefLayoutButton
            // 
            this.newBeefLayoutButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.newBeefLayoutButton.FlatAppearance.BorderSize = 0;
            this.newBeefLayoutButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.newBeefLayoutButton.Location = new System.Drawing.Point(5, 260);
            this.newBeefLayoutButton.Margin = new System.Windows.Forms.Padding(4);
            this.newBeefLayoutButton.Name = "newBeefLayoutButton";
            this.newBeefLayoutButton.Size = new System.Drawing.Size(770, 50);
            this.newBeefLayoutButton.TabIndex = 6;
            this.newBeefLayoutButton.Text = "トレーサビリティ レイアウト";
            this.newBeefLayoutButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.newBeefLayoutButton.UseVisualStyleBackColor = true;
            this.newBeefLayoutButton.Click += new System.EventHandler(this.newBeefLayoutButton_Click);
            // 
            // FileMenuNewControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.newBeefLayoutButton);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.newCopyLayoutButton);
            this.Controls.Add(this.newDiscLayoutButton);
            this.Controls.Add(this.newLayoutButton);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.newFileButton);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "FileMenuNewControl";
            this.Size = new System.Drawing.Size(800, 658);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button newFileButton;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button newLayoutButton;
        private System.Windows.Forms.Button newDiscLayoutButton;
        private System.Windows.Forms.Button newCopyLayoutButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button newBeefLayoutButton;
    }
}

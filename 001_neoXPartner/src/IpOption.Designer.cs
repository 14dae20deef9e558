namespace neoXPartner
{
    partial class IpOption
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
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
            this.valueTextBox = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.flagButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // valueTextBox
            // 
            this.valueTextBox.Location = new System.Drawing.Point(165, 2);
            this.valueTextBox.Name = "valueTextBox";
            this.valueTextBox.Size = new System.Drawing.Size(557, 25);
            this.valueTextBox.TabIndex = 26;
            this.valueTextBox.Tag = "12";
            this.valueTextBox.TextChanged += new System.EventHandler(this.valueTextBox_TextChanged);
            this.valueTextBox.Enter += new System.EventHandler(this.valueTextBox_Enter);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(20, 5);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(45, 18);
            this.label10.TabIndex = 25;
            this.label10.Text = "value";
            // 
            // flagButton
            // 
            this.flagButton.BackColor = System.Drawing.Color.Red;
            this.flagButton.FlatAppearance.BorderSize = 0;
            this.flagButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.flagButton.Location = new System.Drawing.Point(118, 5);
            this.flagButton.Name = "flagButton";
            this.flagButton.Size = new System.Drawing.Size(25, 25);
            this.flagButton.TabIndex = 27;
            this.flagButton.UseVisualStyleBackColor = false;
            // 
            // IpOption
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.flagButton);
            this.Controls.Add(this.valueTextBox);
            this.Controls.Add(this.label10);
            this.Font = new System.Drawing.Font("Meiryo UI", 10.5F);
            this.Name = "IpOption";
            this.Size = new System.Drawing.Size(755, 36);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.TextBox valueTextBox;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button flagButton;
    }
}

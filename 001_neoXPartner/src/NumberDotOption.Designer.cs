namespace neoXPartner
{
    partial class NumberDotOption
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.label10 = new System.Windows.Forms.Label();
            this.valueTextBox = new System.Windows.Forms.TextBox();
            this.flagButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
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
            // valueTextBox
            // 
            this.valueTextBox.Location = new System.Drawing.Point(165, 2);
            this.valueTextBox.Name = "valueTextBox";
            this.valueTextBox.Size = new System.Drawing.Size(557, 25);
            this.valueTextBox.TabIndex = 40;
            this.valueTextBox.Tag = "12";
            this.valueTextBox.TextChanged += new System.EventHandler(this.valueTextBox_TextChanged);
            this.valueTextBox.Enter += new System.EventHandler(this.valueTextBox_Enter);
            // 
            // flagButton
            // 
            this.flagButton.BackColor = System.Drawing.Color.Red;
            this.flagButton.FlatAppearance.BorderSize = 0;
            this.flagButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.flagButton.Location = new System.Drawing.Point(108, 5);
            this.flagButton.Name = "flagButton";
            this.flagButton.Size = new System.Drawing.Size(25, 25);
            this.flagButton.TabIndex = 41;
            this.flagButton.UseVisualStyleBackColor = false;
            // 
            // NumberDotOption
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.flagButton);
            this.Controls.Add(this.valueTextBox);
            this.Controls.Add(this.label10);
            this.Font = new System.Drawing.Font("Meiryo UI", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Name = "NumberDotOption";
            this.Size = new System.Drawing.Size(755, 34);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox valueTextBox;
        private System.Windows.Forms.Button flagButton;
    }
}

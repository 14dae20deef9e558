namespace neoXPartner
{
    partial class MenuOption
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
            this.valueNumericUpDown = new neoXPartner.PartnerNumericUpDown();
            this.flagButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.valueNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(20, 5);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(45, 18);
            this.label10.TabIndex = 23;
            this.label10.Text = "value";
            // 
            // valueNumericUpDown
            // 
            this.valueNumericUpDown.Location = new System.Drawing.Point(165, 2);
            this.valueNumericUpDown.Maximum = new decimal(new int[] { 99999999, 0, 0, 0 });
            this.valueNumericUpDown.Name = "valueNumericUpDown";
            this.valueNumericUpDown.Size = new System.Drawing.Size(557, 25);
            this.valueNumericUpDown.TabIndex = 24;
            this.valueNumericUpDown.Tag = "12";
            this.valueNumericUpDown.ValueChanged += new System.EventHandler(this.valueNumericUpDown_ValueChanged);
            this.valueNumericUpDown.Enter += new System.EventHandler(this.valueNumericUpDown_Enter);
            // 
            // flagButton
            // 
            this.flagButton.BackColor = System.Drawing.Color.Red;
            this.flagButton.FlatAppearance.BorderSize = 0;
            this.flagButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.flagButton.Location = new System.Drawing.Point(99, 2);
            this.flagButton.Name = "flagButton";
            this.flagButton.Size = new System.Drawing.Size(25, 25);
            this.flagButton.TabIndex = 25;
            this.flagButton.UseVisualStyleBackColor = false;
            // 
            // MenuOption
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.flagButton);
            this.Controls.Add(this.valueNumericUpDown);
            this.Controls.Add(this.label10);
            this.Font = new System.Drawing.Font("Meiryo UI", 10.5F);
            this.Name = "MenuOption";
            this.Size = new System.Drawing.Size(755, 32);
            ((System.ComponentModel.ISupportInitialize)(this.valueNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label10;
        private PartnerNumericUpDown valueNumericUpDown;
        private System.Windows.Forms.Button flagButton;
    }
}

namespace neoXPartner
{
    partial class NumberOption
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
            this.label2 = new System.Windows.Forms.Label();
            this.lengthNumericUpDown = new neoXPartner.PartnerNumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.minNumericUpDown = new neoXPartner.PartnerNumericUpDown();
            this.maxNumericUpDown = new neoXPartner.PartnerNumericUpDown();
            this.isPasswordComboBox = new neoXPartner.PartnerComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.startUnitTextBox = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.endUnitTextBox = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.isMinusComboBox = new neoXPartner.PartnerComboBox();
            this.viewRangeComboBox = new neoXPartner.PartnerComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.flagButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.valueNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lengthNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.minNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.maxNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(20, 5);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(45, 18);
            this.label10.TabIndex = 24;
            this.label10.Text = "value";
            // 
            // valueNumericUpDown
            // 
            this.valueNumericUpDown.Location = new System.Drawing.Point(165, 2);
            this.valueNumericUpDown.Maximum = new decimal(new int[] { 99999999, 0, 0, 0 });
            this.valueNumericUpDown.Name = "valueNumericUpDown";
            this.valueNumericUpDown.Size = new System.Drawing.Size(557, 25);
            this.valueNumericUpDown.TabIndex = 0;
            this.valueNumericUpDown.Tag = "12";
            this.valueNumericUpDown.ValueChanged += new System.EventHandler(this.valueNumericUpDown_ValueChanged);
            this.valueNumericUpDown.Enter += new System.EventHandler(this.valueNumericUpDown_Enter);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(20, 37);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(51, 18);
            this.label2.TabIndex = 30;
            this.label2.Text = "length";
            // 
            // lengthNumericUpDown
            // 
            this.lengthNumericUpDown.Location = new System.Drawing.Point(165, 34);
            this.lengthNumericUpDown.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.lengthNumericUpDown.Name = "lengthNumericUpDown";
            this.lengthNumericUpDown.Size = new System.Drawing.Size(557, 25);
            this.lengthNumericUpDown.TabIndex = 1;
            this.lengthNumericUpDown.Tag = "13";
            this.lengthNumericUpDown.ValueChanged += new System.EventHandler(this.lengthNumericUpDown_ValueChanged);
            this.lengthNumericUpDown.Enter += new System.EventHandler(this.lengthNumericUpDown_Enter);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 103);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(37, 18);
            this.label1.TabIndex = 32;
            this.label1.Text = "max";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(20, 71);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(34, 18);
            this.label3.TabIndex = 33;
            this.label3.Text = "min";
            // 
            // minNumericUpDown
            // 
            this.minNumericUpDown.Location = new System.Drawing.Point(165, 69);
            this.minNumericUpDown.Maximum = new decimal(new int[] { 99999999, 0, 0, 0 });
            this.minNumericUpDown.Name = "minNumericUpDown";
            this.minNumericUpDown.Size = new System.Drawing.Size(557, 25);
            this.minNumericUpDown.TabIndex = 2;
            this.minNumericUpDown.Tag = "14";
            this.minNumericUpDown.ValueChanged += new System.EventHandler(this.minNumericUpDown_ValueChanged);
            this.minNumericUpDown.Enter += new System.EventHandler(this.minNumericUpDown_Enter);
            // 
            // maxNumericUpDown
            // 
            this.maxNumericUpDown.Location = new System.Drawing.Point(165, 100);
            this.maxNumericUpDown.Maximum = new decimal(new int[] { 99999999, 0, 0, 0 });
            this.maxNumericUpDown.Name = "maxNumericUpDown";
            this.maxNumericUpDown.Size = new System.Drawing.Size(557, 25);
            this.maxNumericUpDown.TabIndex = 3;
            this.maxNumericUpDown.Tag = "15";
            this.maxNumericUpDown.ValueChanged += new System.EventHandler(this.maxNumericUpDown_ValueChanged);
            this.maxNumericUpDown.Enter += new System.EventHandler(this.maxNumericUpDown_Enter);
            // 
            // isPasswordComboBox
            // 
            this.isPasswordComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.isPasswordComboBox.FormattingEnabled = true;
            this.isPasswordComboBox.Items.AddRange(new object[] { "False", "True" });
            this.isPasswordComboBox.Location = new System.Drawing.Point(165, 131);
            this.isPasswordComboBox.Name = "isPasswordComboBox";
            this.isPasswordComboBox.Size = new System.Drawing.Size(557, 26);
            this.isPasswordComboBox.TabIndex = 4;
            this.isPasswordComboBox.Tag = "16";
            this.isPasswordComboBox.SelectedIndexChanged += new System.EventHandler(this.isPasswordComboBox_SelectedIndexChanged);
            this.isPasswordComboBox.Enter += new System.EventHandler(this.isPasswordComboBox_Enter);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(20, 134);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(84, 18);
            this.label4.TabIndex = 37;
            this.label4.Text = "isPassword";
            // 
            // startUnitTextBox
            // 
            this.startUnitTextBox.Location = new System.Drawing.Point(165, 163);
            this.startUnitTextBox.Name = "startUnitTextBox";
            this.startUnitTextBox.Size = new System.Drawing.Size(557, 25);
            this.startUnitTextBox.TabIndex = 5;
            this.startUnitTextBox.Tag = "17";
            this.startUnitTextBox.TextChanged += new System.EventHandler(this.startUnitTextBox_TextChanged);
            this.startUnitTextBox.Enter += new System.EventHandler(this.startUnitTextBox_Enter);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(20, 166);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(67, 18);
            this.label5.TabIndex = 38;
            this.label5.Text = "startUnit";
            // 
            // endUnitTextBox
            // 
            this.endUnitTextBox.Location = new System.Drawing.Point(165, 194);
            this.endUnitTextBox.Name = "endUnitTextBox";
            this.endUnitTextBox.Size = new System.Drawing.Size(557, 25);
            this.endUnitTextBox.TabIndex = 6;
            this.endUnitTextBox.Tag = "18";
            this.endUnitTextBox.TextChanged += new System.EventHandler(this.endUnitTextBox_TextChanged);
            this.endUnitTextBox.Enter += new System.EventHandler(this.endUnitTextBox_Enter);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(20, 197);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(62, 18);
            this.label6.TabIndex = 40;
            this.label6.Text = "endUnit";
            // 
            // isMinusComboBox
            // 
            this.isMinusComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.isMinusComboBox.FormattingEnabled = true;
            this.isMinusComboBox.Items.AddRange(new object[] { "False", "True" });
            this.isMinusComboBox.Location = new System.Drawing.Point(165, 225);
            this.isMinusComboBox.Name = "isMinusComboBox";
            this.isMinusComboBox.Size = new System.Drawing.Size(557, 26);
            this.isMinusComboBox.TabIndex = 7;
            this.isMinusComboBox.Tag = "19";
            this.isMinusComboBox.SelectedIndexChanged += new System.EventHandler(this.isMinusComboBox_SelectedIndexChanged);
            this.isMinusComboBox.Enter += new System.EventHandler(this.isMinusComboBox_Enter);
            // 
            // viewRangeComboBox
            // 
            this.viewRangeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.viewRangeComboBox.FormattingEnabled = true;
            this.viewRangeComboBox.Items.AddRange(new object[] { "False", "True" });
            this.viewRangeComboBox.Location = new System.Drawing.Point(165, 257);
            this.viewRangeComboBox.Name = "viewRangeComboBox";
            this.viewRangeComboBox.Size = new System.Drawing.Size(557, 26);
            this.viewRangeComboBox.TabIndex = 8;
            this.viewRangeComboBox.Tag = "20";
            this.viewRangeComboBox.SelectedIndexChanged += new System.EventHandler(this.viewRangeComboBox_SelectedIndexChanged);
            this.viewRangeComboBox.Enter += new System.EventHandler(this.viewRangeComboBox_Enter);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(20, 260);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(83, 18);
            this.label7.TabIndex = 44;
            this.label7.Text = "viewRange";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(20, 228);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(60, 18);
            this.label8.TabIndex = 45;
            this.label8.Text = "isMinus";
            // 
            // flagButton
            // 
            this.flagButton.BackColor = System.Drawing.Color.Red;
            this.flagButton.FlatAppearance.BorderSize = 0;
            this.flagButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.flagButton.Location = new System.Drawing.Point(104, 5);
            this.flagButton.Name = "flagButton";
            this.flagButton.Size = new System.Drawing.Size(25, 25);
            this.flagButton.TabIndex = 46;
            this.flagButton.UseVisualStyleBackColor = false;
            // 
            // NumberOption
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.flagButton);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.viewRangeComboBox);
            this.Controls.Add(this.isMinusComboBox);
            this.Controls.Add(this.endUnitTextBox);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.startUnitTextBox);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.isPasswordComboBox);
            this.Controls.Add(this.maxNumericUpDown);
            this.Controls.Add(this.minNumericUpDown);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lengthNumericUpDown);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.valueNumericUpDown);
            this.Controls.Add(this.label10);
            this.Font = new System.Drawing.Font("Meiryo UI", 10.5F);
            this.Name = "NumberOption";
            this.Size = new System.Drawing.Size(755, 290);
            ((System.ComponentModel.ISupportInitialize)(this.valueNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lengthNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.minNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.maxNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label10;
        private PartnerNumericUpDown valueNumericUpDown;
        private System.Windows.Forms.Label label2;
        private PartnerNumericUpDown lengthNumericUpDown;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private PartnerNumericUpDown minNumericUpDown;
        private PartnerNumericUpDown maxNumericUpDown;
        private PartnerComboBox isPasswordComboBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox startUnitTextBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox endUnitTextBox;
        private System.Windows.Forms.Label label6;
        private PartnerComboBox isMinusComboBox;
        private PartnerComboBox viewRangeComboBox;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button flagButton;
    }
}

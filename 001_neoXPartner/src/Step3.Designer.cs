using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    partial class Step3
    {
        private GroupBox groupBox1;
        private Label label8;
        private CheckBox managerCheckBox;
        private CheckBox isFullZeroCheckBox;
        private CheckBox maxPriceCheckBox;
        private Label label14;
        private CheckBox newPriceCheckBox;
        private PartnerNumericUpDown userNoLengthNumericUpDown;
        private CheckBox hasUserNoCheckBox;

        private IContainer components = null;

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
            this.groupBox1 = new GroupBox();
            this.label8 = new Label();
            this.managerCheckBox = new CheckBox();
            this.isFullZeroCheckBox = new CheckBox();
            this.maxPriceCheckBox = new CheckBox();
            this.label14 = new Label();
            this.newPriceCheckBox = new CheckBox();
            this.userNoLengthNumericUpDown = new PartnerNumericUpDown();
            this.hasUserNoCheckBox = new CheckBox();
            this.groupBox1.SuspendLayout();
            ((ISupportInitialize)(this.userNoLengthNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.managerCheckBox);
            this.groupBox1.Controls.Add(this.isFullZeroCheckBox);
            this.groupBox1.Controls.Add(this.maxPriceCheckBox);
            this.groupBox1.Controls.Add(this.label14);
            this.groupBox1.Controls.Add(this.newPriceCheckBox);
            this.groupBox1.Controls.Add(this.userNoLengthNumericUpDown);
            this.groupBox1.Controls.Add(this.hasUserNoCheckBox);
            this.groupBox1.Dock = DockStyle.Fill;
            this.groupBox1.Location = new Point(0, 0);
            this.groupBox1.Margin = new Padding(4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new Padding(4);
            this.groupBox1.Size = new Size(570, 375);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "社員番号関連定義";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.ImeMode = ImeMode.NoControl;
            this.label8.Location = new Point(238, 45);
            this.label8.Margin = new Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new Size(50, 15);
            this.label8.TabIndex = 3;
            this.label8.Text = "(1～14)";
            // 
            // managerCheckBox
            // 
            this.managerCheckBox.AutoSize = true;
            this.managerCheckBox.Checked = true;
            this.managerCheckBox.CheckState = CheckState.Checked;
            this.managerCheckBox.ImeMode = ImeMode.NoControl;
            this.managerCheckBox.Location = new Point(47, 94);
            this.managerCheckBox.Margin = new Padding(4);
            this.managerCheckBox.Name = "managerCheckBox";
            this.managerCheckBox.Size = new Size(158, 19);
            this.managerCheckBox.TabIndex = 5;
            this.managerCheckBox.Text = "責任者番号使用条件設定";
            this.managerCheckBox.UseVisualStyleBackColor = true;
            this.managerCheckBox.CheckedChanged += new System.EventHandler(this.managerCheckBox_CheckedChanged);
            // 
            // isFullZeroCheckBox
            // 
            this.isFullZeroCheckBox.AutoSize = true;
            this.isFullZeroCheckBox.ImeMode = ImeMode.NoControl;
            this.isFullZeroCheckBox.Location = new Point(47, 71);
            this.isFullZeroCheckBox.Margin = new Padding(4);
            this.isFullZeroCheckBox.Name = "isFullZeroCheckBox";
            this.isFullZeroCheckBox.Size = new Size(119, 19);
            this.isFullZeroCheckBox.TabIndex = 4;
            this.isFullZeroCheckBox.Text = "先頭に「0」で埋める";
            this.isFullZeroCheckBox.UseVisualStyleBackColor = true;
            this.isFullZeroCheckBox.CheckedChanged += new System.EventHandler(this.isFullZeroCheckBox_CheckedChanged);
            // 
            // maxPriceCheckBox
            // 
            this.maxPriceCheckBox.AutoSize = true;
            this.maxPriceCheckBox.Checked = true;
            this.maxPriceCheckBox.CheckState = CheckState.Checked;
            this.maxPriceCheckBox.ImeMode = ImeMode.NoControl;
            this.maxPriceCheckBox.Location = new Point(75, 118);
            this.maxPriceCheckBox.Margin = new Padding(4);
            this.maxPriceCheckBox.Name = "maxPriceCheckBox";
            this.maxPriceCheckBox.Size = new Size(223, 19);
            this.maxPriceCheckBox.TabIndex = 6;
            this.maxPriceCheckBox.Text = "最大値下制限以上入力しようとする場合";
            this.maxPriceCheckBox.UseVisualStyleBackColor = true;
            this.maxPriceCheckBox.CheckedChanged += new System.EventHandler(this.maxPriceCheckBox_CheckedChanged);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.ImeMode = ImeMode.NoControl;
            this.label14.Location = new Point(44, 45);
            this.label14.Margin = new Padding(4, 0, 4, 0);
            this.label14.Name = "label14";
            this.label14.Size = new Size(79, 15);
            this.label14.TabIndex = 1;
            this.label14.Text = "社員番号桁数";
            // 
            // newPriceCheckBox
            // 
            this.newPriceCheckBox.AutoSize = true;
            this.newPriceCheckBox.Checked = true;
            this.newPriceCheckBox.CheckState = CheckState.Checked;
            this.newPriceCheckBox.ImeMode = ImeMode.NoControl;
            this.newPriceCheckBox.Location = new Point(75, 141);
            this.newPriceCheckBox.Margin = new Padding(4);
            this.newPriceCheckBox.Name = "newPriceCheckBox";
            this.newPriceCheckBox.Size = new Size(172, 19);
            this.newPriceCheckBox.TabIndex = 7;
            this.newPriceCheckBox.Text = "新価格を入力しようとする場合";
            this.newPriceCheckBox.UseVisualStyleBackColor = true;
            this.newPriceCheckBox.CheckedChanged += new System.EventHandler(this.newPriceCheckBox_CheckedChanged);
            // 
            // userNoLengthNumericUpDown
            // 
            this.userNoLengthNumericUpDown.Location = new Point(154, 42);
            this.userNoLengthNumericUpDown.Margin = new Padding(4);
            this.userNoLengthNumericUpDown.Maximum = new decimal(new int[] { 14, 0, 0, 0 });
            this.userNoLengthNumericUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.userNoLengthNumericUpDown.Name = "userNoLengthNumericUpDown";
            this.userNoLengthNumericUpDown.Size = new Size(77, 23);
            this.userNoLengthNumericUpDown.TabIndex = 2;
            this.userNoLengthNumericUpDown.Value = new decimal(new int[] { 7, 0, 0, 0 });
            this.userNoLengthNumericUpDown.ValueChanged += new System.EventHandler(this.userNoLengthNumericUpDown_ValueChanged);
            // 
            // hasUserNoCheckBox
            // 
            this.hasUserNoCheckBox.AutoSize = true;
            this.hasUserNoCheckBox.Checked = true;
            this.hasUserNoCheckBox.CheckState = CheckState.Checked;
            this.hasUserNoCheckBox.ImeMode = ImeMode.NoControl;
            this.hasUserNoCheckBox.Location = new Point(7, 25);
            this.hasUserNoCheckBox.Margin = new Padding(4);
            this.hasUserNoCheckBox.Name = "hasUserNoCheckBox";
            this.hasUserNoCheckBox.Size = new Size(98, 19);
            this.hasUserNoCheckBox.TabIndex = 0;
            this.hasUserNoCheckBox.Text = "社員番号使用";
            this.hasUserNoCheckBox.UseVisualStyleBackColor = true;
            this.hasUserNoCheckBox.CheckedChanged += new System.EventHandler(this.hasUserNoCheckBox_CheckedChanged);
            // 
            // Step3
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new Padding(4);
            this.Name = "Step3";
            this.Size = new Size(570, 375);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((ISupportInitialize)(this.userNoLengthNumericUpDown)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

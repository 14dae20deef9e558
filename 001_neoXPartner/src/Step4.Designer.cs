namespace neoXPartner
{
    partial class Step4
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
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.label15 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.jan2DownTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.jan2UpTextBox = new System.Windows.Forms.TextBox();
            this.priceLengthNumericUpDown = new neoXPartner.PartnerNumericUpDown();
            this.label19 = new System.Windows.Forms.Label();
            this.outputBarTypeComboBox = new neoXPartner.PartnerComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.cdCheckBox = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.barcodeLegthNumericUpDown = new neoXPartner.PartnerNumericUpDown();
            this.jan2Component1 = new neoXPartner.Jan2Component();
            this.outBarDiscOutBarcodeComponent = new neoXPartner.DiscOutBarcodeComponent();
            this.groupBox4.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.priceLengthNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barcodeLegthNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label15.Location = new System.Drawing.Point(11, 232);
            this.label15.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(296, 15);
            this.label15.TabIndex = 2;
            this.label15.Text = "出力バーコード構成。色で構成を表す、青色は未定義部分。";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.groupBox1);
            this.groupBox4.Controls.Add(this.priceLengthNumericUpDown);
            this.groupBox4.Controls.Add(this.label19);
            this.groupBox4.Controls.Add(this.outputBarTypeComboBox);
            this.groupBox4.Controls.Add(this.label10);
            this.groupBox4.Controls.Add(this.label9);
            this.groupBox4.Controls.Add(this.label7);
            this.groupBox4.Controls.Add(this.cdCheckBox);
            this.groupBox4.Controls.Add(this.label1);
            this.groupBox4.Controls.Add(this.barcodeLegthNumericUpDown);
            this.groupBox4.Location = new System.Drawing.Point(4, 4);
            this.groupBox4.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox4.Size = new System.Drawing.Size(552, 222);
            this.groupBox4.TabIndex = 1;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "出入力バーコード定義(Code128)";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.jan2DownTextBox);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.jan2UpTextBox);
            this.groupBox1.Location = new System.Drawing.Point(9, 145);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox1.Size = new System.Drawing.Size(526, 48);
            this.groupBox1.TabIndex = 9;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "JAN2段バーコードのフラグ";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(265, 21);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(63, 15);
            this.label3.TabIndex = 13;
            this.label3.Text = "2段目フラグ";
            // 
            // jan2DownTextBox
            // 
            this.jan2DownTextBox.Location = new System.Drawing.Point(363, 15);
            this.jan2DownTextBox.Margin = new System.Windows.Forms.Padding(4);
            this.jan2DownTextBox.MaxLength = 2;
            this.jan2DownTextBox.Name = "jan2DownTextBox";
            this.jan2DownTextBox.Size = new System.Drawing.Size(40, 23);
            this.jan2DownTextBox.TabIndex = 14;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(65, 21);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(63, 15);
            this.label2.TabIndex = 11;
            this.label2.Text = "1段目フラグ";
            // 
            // jan2UpTextBox
            // 
            this.jan2UpTextBox.Location = new System.Drawing.Point(163, 15);
            this.jan2UpTextBox.Margin = new System.Windows.Forms.Padding(4);
            this.jan2UpTextBox.MaxLength = 2;
            this.jan2UpTextBox.Name = "jan2UpTextBox";
            this.jan2UpTextBox.Size = new System.Drawing.Size(40, 23);
            this.jan2UpTextBox.TabIndex = 12;
            // 
            // priceLengthNumericUpDown
            // 
            this.priceLengthNumericUpDown.Location = new System.Drawing.Point(124, 82);
            this.priceLengthNumericUpDown.Margin = new System.Windows.Forms.Padding(4);
            this.priceLengthNumericUpDown.Maximum = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.priceLengthNumericUpDown.Minimum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.priceLengthNumericUpDown.Name = "priceLengthNumericUpDown";
            this.priceLengthNumericUpDown.Size = new System.Drawing.Size(54, 23);
            this.priceLengthNumericUpDown.TabIndex = 6;
            this.priceLengthNumericUpDown.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.priceLengthNumericUpDown.ValueChanged += new System.EventHandler(this.priceLengthNumericUpDown_ValueChanged);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label19.Location = new System.Drawing.Point(7, 21);
            this.label19.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(101, 15);
            this.label19.TabIndex = 0;
            this.label19.Text = "出力バーコード指定";
            // 
            // outputBarTypeComboBox
            // 
            this.outputBarTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.outputBarTypeComboBox.FormattingEnabled = true;
            this.outputBarTypeComboBox.Items.AddRange(new object[] {
            "新規"});
            this.outputBarTypeComboBox.Location = new System.Drawing.Point(148, 18);
            this.outputBarTypeComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.outputBarTypeComboBox.Name = "outputBarTypeComboBox";
            this.outputBarTypeComboBox.Size = new System.Drawing.Size(264, 23);
            this.outputBarTypeComboBox.TabIndex = 1;
            this.outputBarTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.outputBarTypeComboBox_SelectedIndexChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label10.Location = new System.Drawing.Point(184, 85);
            this.label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(256, 15);
            this.label10.TabIndex = 7;
            this.label10.Text = "範囲：4～8桁(出力バーコードに値下データの桁数)";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label9.Location = new System.Drawing.Point(209, 52);
            this.label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(95, 15);
            this.label9.TabIndex = 4;
            this.label9.Text = "範囲：13～60桁";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label7.Location = new System.Drawing.Point(7, 86);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(88, 15);
            this.label7.TabIndex = 5;
            this.label7.Text = "値下データ桁数:";
            // 
            // cdCheckBox
            // 
            this.cdCheckBox.AutoSize = true;
            this.cdCheckBox.Checked = true;
            this.cdCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cdCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cdCheckBox.Location = new System.Drawing.Point(9, 118);
            this.cdCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.cdCheckBox.Name = "cdCheckBox";
            this.cdCheckBox.Size = new System.Drawing.Size(250, 19);
            this.cdCheckBox.TabIndex = 8;
            this.cdCheckBox.Text = "データ部最後の桁をC/D（ﾓｼﾞｭﾗｽ10）に指定";
            this.cdCheckBox.UseVisualStyleBackColor = true;
            this.cdCheckBox.CheckedChanged += new System.EventHandler(this.cdCheckBox_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(7, 52);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(82, 15);
            this.label1.TabIndex = 2;
            this.label1.Text = "バーコード桁数:";
            // 
            // barcodeLegthNumericUpDown
            // 
            this.barcodeLegthNumericUpDown.Location = new System.Drawing.Point(148, 50);
            this.barcodeLegthNumericUpDown.Margin = new System.Windows.Forms.Padding(4);
            this.barcodeLegthNumericUpDown.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.barcodeLegthNumericUpDown.Minimum = new decimal(new int[] {
            13,
            0,
            0,
            0});
            this.barcodeLegthNumericUpDown.Name = "barcodeLegthNumericUpDown";
            this.barcodeLegthNumericUpDown.Size = new System.Drawing.Size(54, 23);
            this.barcodeLegthNumericUpDown.TabIndex = 3;
            this.barcodeLegthNumericUpDown.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.barcodeLegthNumericUpDown.ValueChanged += new System.EventHandler(this.barcodeLegthNumericUpDown_ValueChanged);
            // 
            // jan2Component1
            // 
            this.jan2Component1.BackColor = System.Drawing.Color.White;
            this.jan2Component1.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.jan2Component1.ForeColor = System.Drawing.Color.Black;
            this.jan2Component1.Location = new System.Drawing.Point(9, 254);
            this.jan2Component1.Margin = new System.Windows.Forms.Padding(5);
            this.jan2Component1.Name = "jan2Component1";
            this.jan2Component1.Size = new System.Drawing.Size(547, 100);
            this.jan2Component1.TabIndex = 3;
            this.jan2Component1.ShowOutBarChild1 += new System.EventHandler<neoXPartner.ShowOutBarChildEventArgs>(this.jan2Component1_ShowOutBarChild1);
            this.jan2Component1.ShowOutBarChild2 += new System.EventHandler<neoXPartner.ShowOutBarChildEventArgs>(this.jan2Component1_ShowOutBarChild2);
            // 
            // outBarDiscOutBarcodeComponent
            // 
            this.outBarDiscOutBarcodeComponent.BackColor = System.Drawing.Color.White;
            this.outBarDiscOutBarcodeComponent.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.outBarDiscOutBarcodeComponent.Cd = false;
            this.outBarDiscOutBarcodeComponent.DataLen = 30;
            this.outBarDiscOutBarcodeComponent.EnableChangeCaption = true;
            this.outBarDiscOutBarcodeComponent.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.outBarDiscOutBarcodeComponent.Location = new System.Drawing.Point(6, 252);
            this.outBarDiscOutBarcodeComponent.Margin = new System.Windows.Forms.Padding(5);
            this.outBarDiscOutBarcodeComponent.Name = "outBarDiscOutBarcodeComponent";
            this.outBarDiscOutBarcodeComponent.ShowChildIndex = -1;
            this.outBarDiscOutBarcodeComponent.Size = new System.Drawing.Size(550, 100);
            this.outBarDiscOutBarcodeComponent.TabIndex = 0;
            this.outBarDiscOutBarcodeComponent.ShowOutBarChild += new System.EventHandler<neoXPartner.ShowOutBarChildEventArgs>(this.outBarDiscOutBarcodeComponent_ShowOutBarChild);
            // 
            // Step4
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.outBarDiscOutBarcodeComponent);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.jan2Component1);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "Step4";
            this.Size = new System.Drawing.Size(570, 388);
            this.VisibleChanged += new System.EventHandler(this.Step4_VisibleChanged);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.priceLengthNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barcodeLegthNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label label19;
        private PartnerComboBox outputBarTypeComboBox;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label7;
        private PartnerNumericUpDown priceLengthNumericUpDown;
        private System.Windows.Forms.CheckBox cdCheckBox;
        private System.Windows.Forms.Label label1;
        private PartnerNumericUpDown barcodeLegthNumericUpDown;
        private DiscOutBarcodeComponent outBarDiscOutBarcodeComponent;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox jan2DownTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox jan2UpTextBox;
        private Jan2Component jan2Component1;
    }
}

namespace neoXPartner
{
    partial class ViewSettingForm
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
            this.verRadioButton = new System.Windows.Forms.RadioButton();
            this.horRadioButton = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.linkLinecheckBox = new System.Windows.Forms.CheckBox();
            this.moveItemInGridcheckBox = new System.Windows.Forms.CheckBox();
            this.presetGroupCheckBox = new System.Windows.Forms.CheckBox();
            this.itemBorderCheckBox = new System.Windows.Forms.CheckBox();
            this.labelRulerCheckBox = new System.Windows.Forms.CheckBox();
            this.statusBarCheckBox = new System.Windows.Forms.CheckBox();
            this.okbutton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.styleComboBox = new PartnerComboBox();
            this.proTypeComboBox = new PartnerComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // verRadioButton
            // 
            this.verRadioButton.AutoSize = true;
            this.verRadioButton.Checked = true;
            this.verRadioButton.Location = new System.Drawing.Point(248, 4);
            this.verRadioButton.Margin = new System.Windows.Forms.Padding(4);
            this.verRadioButton.Name = "verRadioButton";
            this.verRadioButton.Size = new System.Drawing.Size(59, 19);
            this.verRadioButton.TabIndex = 58;
            this.verRadioButton.TabStop = true;
            this.verRadioButton.Text = "縦並べ";
            this.verRadioButton.UseVisualStyleBackColor = true;
            // 
            // horRadioButton
            // 
            this.horRadioButton.AutoSize = true;
            this.horRadioButton.Location = new System.Drawing.Point(175, 4);
            this.horRadioButton.Margin = new System.Windows.Forms.Padding(4);
            this.horRadioButton.Name = "horRadioButton";
            this.horRadioButton.Size = new System.Drawing.Size(59, 19);
            this.horRadioButton.TabIndex = 57;
            this.horRadioButton.Text = "横並べ";
            this.horRadioButton.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 6);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(132, 15);
            this.label1.TabIndex = 56;
            this.label1.Text = "レイアウト・プリセットの配置";
            // 
            // linkLinecheckBox
            // 
            this.linkLinecheckBox.AutoSize = true;
            this.linkLinecheckBox.Location = new System.Drawing.Point(36, 67);
            this.linkLinecheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.linkLinecheckBox.Name = "linkLinecheckBox";
            this.linkLinecheckBox.Size = new System.Drawing.Size(188, 19);
            this.linkLinecheckBox.TabIndex = 55;
            this.linkLinecheckBox.Text = "線項目同士を移動時に自動結合";
            this.linkLinecheckBox.UseVisualStyleBackColor = true;
            // 
            // moveItemInGridcheckBox
            // 
            this.moveItemInGridcheckBox.AutoSize = true;
            this.moveItemInGridcheckBox.Location = new System.Drawing.Point(36, 90);
            this.moveItemInGridcheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.moveItemInGridcheckBox.Name = "moveItemInGridcheckBox";
            this.moveItemInGridcheckBox.Size = new System.Drawing.Size(152, 19);
            this.moveItemInGridcheckBox.TabIndex = 54;
            this.moveItemInGridcheckBox.Text = "項目をグリッド線に合わせる";
            this.moveItemInGridcheckBox.UseVisualStyleBackColor = true;
            // 
            // presetGroupCheckBox
            // 
            this.presetGroupCheckBox.AutoSize = true;
            this.presetGroupCheckBox.Location = new System.Drawing.Point(197, 45);
            this.presetGroupCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.presetGroupCheckBox.Name = "presetGroupCheckBox";
            this.presetGroupCheckBox.Size = new System.Drawing.Size(74, 19);
            this.presetGroupCheckBox.TabIndex = 53;
            this.presetGroupCheckBox.Text = "分類定義";
            this.presetGroupCheckBox.UseVisualStyleBackColor = true;
            // 
            // itemBorderCheckBox
            // 
            this.itemBorderCheckBox.AutoSize = true;
            this.itemBorderCheckBox.Location = new System.Drawing.Point(197, 24);
            this.itemBorderCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.itemBorderCheckBox.Name = "itemBorderCheckBox";
            this.itemBorderCheckBox.Size = new System.Drawing.Size(126, 19);
            this.itemBorderCheckBox.TabIndex = 52;
            this.itemBorderCheckBox.Text = "項目範囲を表示する";
            this.itemBorderCheckBox.UseVisualStyleBackColor = true;
            // 
            // labelRulerCheckBox
            // 
            this.labelRulerCheckBox.AutoSize = true;
            this.labelRulerCheckBox.Location = new System.Drawing.Point(36, 45);
            this.labelRulerCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.labelRulerCheckBox.Name = "labelRulerCheckBox";
            this.labelRulerCheckBox.Size = new System.Drawing.Size(78, 19);
            this.labelRulerCheckBox.TabIndex = 50;
            this.labelRulerCheckBox.Text = "ルーラ バー";
            this.labelRulerCheckBox.UseVisualStyleBackColor = true;
            // 
            // statusBarCheckBox
            // 
            this.statusBarCheckBox.AutoSize = true;
            this.statusBarCheckBox.Location = new System.Drawing.Point(36, 24);
            this.statusBarCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.statusBarCheckBox.Name = "statusBarCheckBox";
            this.statusBarCheckBox.Size = new System.Drawing.Size(95, 19);
            this.statusBarCheckBox.TabIndex = 49;
            this.statusBarCheckBox.Text = "ステータス バー";
            this.statusBarCheckBox.UseVisualStyleBackColor = true;
            // 
            // okbutton
            // 
            this.okbutton.Location = new System.Drawing.Point(141, 214);
            this.okbutton.Margin = new System.Windows.Forms.Padding(4);
            this.okbutton.Name = "okbutton";
            this.okbutton.Size = new System.Drawing.Size(88, 38);
            this.okbutton.TabIndex = 59;
            this.okbutton.Text = "OK";
            this.okbutton.UseVisualStyleBackColor = true;
            this.okbutton.Click += new System.EventHandler(this.okbutton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(235, 214);
            this.cancelButton.Margin = new System.Windows.Forms.Padding(4);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(88, 38);
            this.cancelButton.TabIndex = 60;
            this.cancelButton.Text = "キャンセル";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.horRadioButton);
            this.panel1.Controls.Add(this.verRadioButton);
            this.panel1.Location = new System.Drawing.Point(22, 110);
            this.panel1.Margin = new System.Windows.Forms.Padding(4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(322, 34);
            this.panel1.TabIndex = 61;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(36, 154);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(67, 15);
            this.label2.TabIndex = 59;
            this.label2.Text = "配色スタイル";
            // 
            // styleComboBox
            // 
            this.styleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.styleComboBox.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.styleComboBox.FormattingEnabled = true;
            this.styleComboBox.ItemHeight = 14;
            this.styleComboBox.Items.AddRange(new object[] {
            "デフォルト",
            "黃",
            "緑",
            "青",
            "ユーザ定義"});
            this.styleComboBox.Location = new System.Drawing.Point(141, 150);
            this.styleComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.styleComboBox.Name = "styleComboBox";
            this.styleComboBox.Size = new System.Drawing.Size(182, 22);
            this.styleComboBox.TabIndex = 62;
            // 
            // proTypeComboBox
            // 
            this.proTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.proTypeComboBox.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.proTypeComboBox.FormattingEnabled = true;
            this.proTypeComboBox.ItemHeight = 14;
            this.proTypeComboBox.Items.AddRange(new object[] {
            "ダブルクリック",
            "フローティングウィンドウ"});
            this.proTypeComboBox.Location = new System.Drawing.Point(141, 182);
            this.proTypeComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.proTypeComboBox.Name = "proTypeComboBox";
            this.proTypeComboBox.Size = new System.Drawing.Size(182, 22);
            this.proTypeComboBox.TabIndex = 64;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(36, 186);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(97, 15);
            this.label3.TabIndex = 63;
            this.label3.Text = "属性画面開く方式";
            // 
            // ViewSettingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(357, 266);
            this.Controls.Add(this.proTypeComboBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.styleComboBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okbutton);
            this.Controls.Add(this.linkLinecheckBox);
            this.Controls.Add(this.moveItemInGridcheckBox);
            this.Controls.Add(this.presetGroupCheckBox);
            this.Controls.Add(this.itemBorderCheckBox);
            this.Controls.Add(this.labelRulerCheckBox);
            this.Controls.Add(this.statusBarCheckBox);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "ViewSettingForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "画面表示設定";
            this.Load += new System.EventHandler(this.ViewSettingForm_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.RadioButton verRadioButton;
        private System.Windows.Forms.RadioButton horRadioButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox linkLinecheckBox;
        private System.Windows.Forms.CheckBox moveItemInGridcheckBox;
        private System.Windows.Forms.CheckBox presetGroupCheckBox;
        private System.Windows.Forms.CheckBox itemBorderCheckBox;
        private System.Windows.Forms.CheckBox labelRulerCheckBox;
        private System.Windows.Forms.CheckBox statusBarCheckBox;
        private System.Windows.Forms.Button okbutton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label2;
        private PartnerComboBox styleComboBox;
        private PartnerComboBox proTypeComboBox;
        private System.Windows.Forms.Label label3;
    }
}

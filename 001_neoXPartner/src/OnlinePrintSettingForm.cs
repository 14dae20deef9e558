/*
 * A dialog that shows the shared static OnlinePrintSetting values in its controls, lets the user
 * edit them, and stores them back on OK. The load handler maps stored values to control states,
 * and DoOk maps them back in reverse before calling OnlinePrintSetting.Write. An empty log path
 * stands for "no print log", and a cutPages of zero or less stands for "cut once after the job".
 * The constructor applies the app-wide colors and fonts after InitializeComponent has built the
 * controls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace neoXPartner
{
    public class OnlinePrintSettingForm : CommonDialog, IUIAppColorSet 
    {
        #region -- 変数定義 --

        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Index 0 stands for PeelType.Key and index 1 for PeelType.Sensor, matching the two
        /// designer items; peelOffComboBox uses the same mapping.
        /// </summary>
        private PartnerComboBox cutComboBox;
        private System.Windows.Forms.Label label25;
        /// <summary>
        /// Limited by the designer to 1–999, so a stored page count outside that range cannot be
        /// shown in it.
        /// </summary>
        private PartnerNumericUpDown cutPagesNumericUpDown;
        private System.Windows.Forms.RadioButton setCutRadioButton;
        private System.Windows.Forms.RadioButton autoCutRadioButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.CheckBox presetCutCheckBox;
        private System.Windows.Forms.CheckBox testPatternCheckBox;
        private PartnerComboBox peelOffComboBox;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox logPathTextBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox isSaveLogCheckBox;
        private System.Windows.Forms.Button selectPathButton;

        #endregion

        #region -- コンストラクタ --

        public OnlinePrintSettingForm()
        {
            this.InitializeComponent();
            // Must come after InitializeComponent, because ResetUI touches the buttons and would
            // find them null before then.
            this.ResetUI(UIAPPSettingManager.Setting);
        }

        #endregion

        #region -- 各種イベント --

        private void OnlinePrintSettingForm_Load(object sender, EventArgs e)
        {
            OnlinePrintSetting.Read();

            // When the path is not empty, setting Checked to true raises
            // isSaveLogCheckBox_CheckedChanged. That handler enables the path controls, and the
            // stored path is copied in afterwards.
            if (OnlinePrintSetting.printLogPath == "")
            {
                this.isSaveLogCheckBox.Checked = false;
                this.selectPathButton.Enabled = false;
                this.logPathTextBox.Enabled = false;
            }
            else
            {
                this.isSaveLogCheckBox.Checked = true;
                this.selectPathButton.Enabled = true;
                this.logPathTextBox.Enabled = true;
                this.logPathTextBox.Text = OnlinePrintSetting.printLogPath;
            }

            // The value is reset to 1 rather than 0 because the control's Minimum is 1, and
            // assigning a value outside 1–999 throws.
            if (OnlinePrintSetting.cutPages <= 0)
            {
                this.autoCutRadioButton.Checked = true;
                this.cutPagesNumericUpDown.Enabled = false;
                this.cutPagesNumericUpDown.Value = 1;
            }
            else
            {
                this.setCutRadioButton.Checked = true;
                this.cutPagesNumericUpDown.Enabled = true;
                this.cutPagesNumericUpDown.Value = OnlinePrintSetting.cutPages;
            }

            // A cutType other than Key or Sensor leaves the combo box without a selection (index
            // -1). DoOk then keeps the stored cutType unchanged.
            switch (OnlinePrintSetting.cutType)
            {
                case PeelType.Key:
                    this.cutComboBox.SelectedIndex = 0;
                    break;
                case PeelType.Sensor:
                    this.cutComboBox.SelectedIndex = 1;
                    break;
            }

            switch (OnlinePrintSetting.peelOffType)
            {
                case PeelType.Key:
                    this.peelOffComboBox.SelectedIndex = 0;
                    break;
                case PeelType.Sensor:
                    this.peelOffComboBox.SelectedIndex = 1;
                    break;
            }

            this.presetCutCheckBox.Checked = OnlinePrintSetting.isPresetCut;
            this.testPatternCheckBox.Checked = OnlinePrintSetting.isPrintTest;
        }

        protected override void DoOk()
        {
            // If any step fails, an error is shown and the method returns before anything is
            // assigned or written. In that case every setting, the cut options included, stays as
            // it was, and the dialog stays open.
            if(this.isSaveLogCheckBox.Checked == true)
            {
                try
                {
                    string logPath  = this.logPathTextBox.Text;
                    DirectoryInfo di;

                    // An empty or malformed path makes the DirectoryInfo constructor or Create
                    // throw, which leads to the error message below.
                    di = new DirectoryInfo(logPath);
                    if(di.Exists == false)
                    {
                        di.Create();
                    }

                    // Stores the absolute form of the path, so a relative entry such as "logs" is
                    // resolved against the current directory.
                    OnlinePrintSetting.printLogPath = logPath = di.FullName;
                }
                catch
                {
                    MessageBox.Show("履歴保存場所設定エラー！", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            else
            {
                OnlinePrintSetting.printLogPath = "";
            }

            if (this.autoCutRadioButton.Checked == true)
            {
                OnlinePrintSetting.cutPages = 0;
            }
            if (this.setCutRadioButton.Checked == true)
            {
                // The control allows only 1–999, so the cast to ushort cannot overflow. Zero stays
                // reserved for the after-job cut mode.
                OnlinePrintSetting.cutPages = (ushort)this.cutPagesNumericUpDown.Value;

            }

            // An index of -1, meaning nothing is selected, matches no case and leaves the previous
            // cutType in place.
            switch(this.cutComboBox.SelectedIndex)
            {
                case 0:
                    OnlinePrintSetting.cutType = PeelType.Key;
                    break;
                case 1:
                    OnlinePrintSetting.cutType = PeelType.Sensor;
                    break;
            }

            switch (this.peelOffComboBox.SelectedIndex)
            {
                case 0:
                    OnlinePrintSetting.peelOffType = PeelType.Key;
                    break;
                case 1:
                    OnlinePrintSetting.peelOffType = PeelType.Sensor;
                    break;
            }

            OnlinePrintSetting.isPresetCut = this.presetCutCheckBox.Checked;
            OnlinePrintSetting.isPrintTest = this.testPatternCheckBox.Checked;

            // Reached only after the log path has been handled without error. Setting DialogResult
            // closes the modal dialog.
            OnlinePrintSetting.Write();
            this.DialogResult = DialogResult.OK;
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Nothing is written, so the file keeps its state from the last Write.
            this.DialogResult = DialogResult.Cancel;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            this.DoOk();
        }

        private void selectPathButton_Click(object sender, EventArgs e)
        {
            string initDirPath  = this.logPathTextBox.Text;
            DirectoryInfo di;
            FolderBrowserDialog dlg;

            // A path that does not exist is thrown into the same catch as an invalid one, so both
            // start the folder browser on the desktop. For example, an empty text box falls back
            // to the desktop.
            try
            {
                di = new DirectoryInfo(initDirPath);
                if (di.Exists == false)
                {
                    throw new Exception();
                }
            }
            catch
            {
                initDirPath = SpecialFolder.GetMyDesktop();
            }

            dlg = new System.Windows.Forms.FolderBrowserDialog();
            dlg.SelectedPath = initDirPath;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                this.logPathTextBox.Text = dlg.SelectedPath;
            }
        }

        private void isSaveLogCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            this.logPathTextBox.Enabled = this.isSaveLogCheckBox.Checked;
            this.selectPathButton.Enabled = this.isSaveLogCheckBox.Checked;
            // Clearing the text means that re-checking the box starts from an empty path, and DoOk
            // then fails until a folder is entered.
            if (this.isSaveLogCheckBox.Checked == false)
            {
                this.logPathTextBox.Text = "";
            }
        }

        private void autoCutRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // The page count is used only by the every-N-pages mode, so it is greyed out here.
            this.cutPagesNumericUpDown.Enabled = false;
        }

        private void setCutRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            this.cutPagesNumericUpDown.Enabled = true;
        }

        #endregion

        #region -- リソースの解放 --

        protected override void Dispose(bool disposing)
        {
            // Releases the designer's components container only when called from Dispose, not from
            // the finalizer.
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region -- 画面拡張 --

        /// <summary>
        /// Copies the form colors, styles the three buttons, and applies the font setting to the
        /// form itself.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting) 
		{
			this.BackColor = setting.backColor;
			this.ForeColor = setting.foreColor;

            setting.SetButtonAppearance(this.selectPathButton);
            setting.SetButtonAppearance(this.okButton);
            setting.SetButtonAppearance(this.cancelButton);

            // 画面本体のUIも適用する場合
            setting.SetFont(this);
		}

		#endregion

		#region -- VisualStudio デザイナ生成コード --

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。
        /// このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.presetCutCheckBox = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cutComboBox = new neoXPartner.PartnerComboBox();
            this.label25 = new System.Windows.Forms.Label();
            this.cutPagesNumericUpDown = new neoXPartner.PartnerNumericUpDown();
            this.setCutRadioButton = new System.Windows.Forms.RadioButton();
            this.autoCutRadioButton = new System.Windows.Forms.RadioButton();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.testPatternCheckBox = new System.Windows.Forms.CheckBox();
            this.peelOffComboBox = new neoXPartner.PartnerComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.logPathTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.isSaveLogCheckBox = new System.Windows.Forms.CheckBox();
            this.selectPathButton = new System.Windows.Forms.Button();
            this.groupBox6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cutPagesNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.presetCutCheckBox);
            this.groupBox6.Controls.Add(this.label8);
            this.groupBox6.Controls.Add(this.label2);
            this.groupBox6.Controls.Add(this.cutComboBox);
            this.groupBox6.Controls.Add(this.label25);
            this.groupBox6.Controls.Add(this.cutPagesNumericUpDown);
            this.groupBox6.Controls.Add(this.setCutRadioButton);
            this.groupBox6.Controls.Add(this.autoCutRadioButton);
            this.groupBox6.Location = new System.Drawing.Point(27, 21);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(416, 143);
            this.groupBox6.TabIndex = 25;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "カッター動作設定";
            // 
            // presetCutCheckBox
            // 
            this.presetCutCheckBox.AutoSize = true;
            this.presetCutCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.presetCutCheckBox.Location = new System.Drawing.Point(10, 114);
            this.presetCutCheckBox.Name = "presetCutCheckBox";
            this.presetCutCheckBox.Size = new System.Drawing.Size(122, 19);
            this.presetCutCheckBox.TabIndex = 34;
            this.presetCutCheckBox.Text = "プリセット毎カットする";
            this.presetCutCheckBox.UseVisualStyleBackColor = true;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label8.Location = new System.Drawing.Point(7, 92);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(116, 15);
            this.label8.TabIndex = 21;
            this.label8.Text = "カッターモード発行操作";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(29, 19);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(247, 15);
            this.label2.TabIndex = 21;
            this.label2.Text = "注：カッター設定は本体にカッター装着時のみ有効";
            // 
            // cutComboBox
            // 
            this.cutComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cutComboBox.FormattingEnabled = true;
            this.cutComboBox.Items.AddRange(new object[] {
            "手動",
            "自動（センサー使用）"});
            this.cutComboBox.Location = new System.Drawing.Point(153, 89);
            this.cutComboBox.Name = "cutComboBox";
            this.cutComboBox.Size = new System.Drawing.Size(189, 23);
            this.cutComboBox.TabIndex = 22;
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label25.Location = new System.Drawing.Point(213, 64);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(59, 15);
            this.label25.TabIndex = 16;
            this.label25.Text = "1～999枚";
            // 
            // cutPagesNumericUpDown
            // 
            this.cutPagesNumericUpDown.Location = new System.Drawing.Point(153, 60);
            this.cutPagesNumericUpDown.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.cutPagesNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.cutPagesNumericUpDown.Name = "cutPagesNumericUpDown";
            this.cutPagesNumericUpDown.Size = new System.Drawing.Size(54, 23);
            this.cutPagesNumericUpDown.TabIndex = 16;
            this.cutPagesNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // setCutRadioButton
            // 
            this.setCutRadioButton.AutoSize = true;
            this.setCutRadioButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.setCutRadioButton.Location = new System.Drawing.Point(10, 60);
            this.setCutRadioButton.Name = "setCutRadioButton";
            this.setCutRadioButton.Size = new System.Drawing.Size(113, 19);
            this.setCutRadioButton.TabIndex = 20;
            this.setCutRadioButton.Text = "何枚毎にカットする";
            this.setCutRadioButton.UseVisualStyleBackColor = true;
            this.setCutRadioButton.CheckedChanged += new System.EventHandler(this.setCutRadioButton_CheckedChanged);
            // 
            // autoCutRadioButton
            // 
            this.autoCutRadioButton.AutoSize = true;
            this.autoCutRadioButton.Checked = true;
            this.autoCutRadioButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.autoCutRadioButton.Location = new System.Drawing.Point(10, 39);
            this.autoCutRadioButton.Name = "autoCutRadioButton";
            this.autoCutRadioButton.Size = new System.Drawing.Size(137, 19);
            this.autoCutRadioButton.TabIndex = 19;
            this.autoCutRadioButton.TabStop = true;
            this.autoCutRadioButton.Text = "発行終了後にカットする";
            this.autoCutRadioButton.UseVisualStyleBackColor = true;
            this.autoCutRadioButton.CheckedChanged += new System.EventHandler(this.autoCutRadioButton_CheckedChanged);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(239, 293);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(99, 25);
            this.okButton.TabIndex = 31;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(344, 293);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(99, 25);
            this.cancelButton.TabIndex = 32;
            this.cancelButton.Text = "キャンセル";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // testPatternCheckBox
            // 
            this.testPatternCheckBox.AutoSize = true;
            this.testPatternCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.testPatternCheckBox.Location = new System.Drawing.Point(29, 203);
            this.testPatternCheckBox.Name = "testPatternCheckBox";
            this.testPatternCheckBox.Size = new System.Drawing.Size(125, 19);
            this.testPatternCheckBox.TabIndex = 34;
            this.testPatternCheckBox.Text = "発行後テストパターン";
            this.testPatternCheckBox.UseVisualStyleBackColor = true;
            // 
            // peelOffComboBox
            // 
            this.peelOffComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.peelOffComboBox.FormattingEnabled = true;
            this.peelOffComboBox.Items.AddRange(new object[] {
            "手動",
            "自動（センサー使用）"});
            this.peelOffComboBox.Location = new System.Drawing.Point(180, 172);
            this.peelOffComboBox.Name = "peelOffComboBox";
            this.peelOffComboBox.Size = new System.Drawing.Size(189, 23);
            this.peelOffComboBox.TabIndex = 24;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label9.Location = new System.Drawing.Point(26, 175);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(79, 15);
            this.label9.TabIndex = 23;
            this.label9.Text = "剥離発行操作";
            // 
            // logPathTextBox
            // 
            this.logPathTextBox.Location = new System.Drawing.Point(124, 255);
            this.logPathTextBox.Name = "logPathTextBox";
            this.logPathTextBox.Size = new System.Drawing.Size(245, 23);
            this.logPathTextBox.TabIndex = 29;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(39, 258);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(79, 15);
            this.label1.TabIndex = 28;
            this.label1.Text = "履歴保存場所";
            // 
            // isSaveLogCheckBox
            // 
            this.isSaveLogCheckBox.AutoSize = true;
            this.isSaveLogCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.isSaveLogCheckBox.Location = new System.Drawing.Point(29, 228);
            this.isSaveLogCheckBox.Name = "isSaveLogCheckBox";
            this.isSaveLogCheckBox.Size = new System.Drawing.Size(98, 19);
            this.isSaveLogCheckBox.TabIndex = 30;
            this.isSaveLogCheckBox.Text = "印字履歴保存";
            this.isSaveLogCheckBox.UseVisualStyleBackColor = true;
            this.isSaveLogCheckBox.CheckedChanged += new System.EventHandler(this.isSaveLogCheckBox_CheckedChanged);
            // 
            // selectPathButton
            // 
            this.selectPathButton.Location = new System.Drawing.Point(375, 254);
            this.selectPathButton.Name = "selectPathButton";
            this.selectPathButton.Size = new System.Drawing.Size(68, 25);
            this.selectPathButton.TabIndex = 33;
            this.selectPathButton.Text = "場所選択";
            this.selectPathButton.UseVisualStyleBackColor = true;
            this.selectPathButton.Click += new System.EventHandler(this.selectPathButton_Click);
            // 
            // OnlinePrintSettingForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(468, 343);
            this.Controls.Add(this.testPatternCheckBox);
            this.Controls.Add(this.selectPathButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.isSaveLogCheckBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.logPathTextBox);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.peelOffComboBox);
            this.Controls.Add(this.groupBox6);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "OnlinePrintSettingForm";
            this.Text = "発行設定";
            this.Load += new System.EventHandler(this.OnlinePrintSettingForm_Load);
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cutPagesNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}

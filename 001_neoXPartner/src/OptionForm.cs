/*
 * Shows and edits the application's basic options, which are kept in the static MainSetting. On
 * Load the form reads MainSetting, copies its values into the controls and then applies the UI
 * color settings through ResetUI. DoOk checks the auto-save interval text and, only if it is
 * valid, writes every control back to MainSetting and closes the dialog with OK. The interval is
 * shown in minutes but stored in seconds. The buttons for clearing recent files and for upgrading
 * save their results at once, whether the dialog later ends with OK or Cancel.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using neoXPartner.Setting;

namespace neoXPartner
{
    /// <summary>
    /// オプション設定画面クラス
    /// </summary>
    public class OptionForm : CommonDialog, IUIAppColorSet
    {
        private Button okButton;
        private Button cancelButton;
        private GroupBox groupBox2;
        private Label label1;
        private PartnerNumericUpDown autoSaveIntervalNumericUpDown;
        private GroupBox groupBox6;
        private System.Windows.Forms.CheckBox presetSortIncludeEmptyCheckBox;
        private GroupBox groupBox7;
        private System.Windows.Forms.RadioButton stringRadioButton;
        private System.Windows.Forms.RadioButton numberSortRadioButton;
        private Button clearRecentFilesButton;
        private GroupBox groupBox8;
        private System.Windows.Forms.RadioButton enterDownRadioButton;
        private System.Windows.Forms.RadioButton enterRightRadioButton;
        private GroupBox groupBox12;
        private System.Windows.Forms.RadioButton appendRadioButton;
        private System.Windows.Forms.RadioButton newExeRadioButton;
        private System.Windows.Forms.RadioButton replaceRadioButton;
        private Button setDefaultButton;
        private Button upgradeButton;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// コンポーネントの初期化：コンストラクタの呼出し
        /// </summary>
        public OptionForm()
        {
            // Creates the controls and hooks up Load and the click handlers, so it must run before
            // any code touches the control fields.
            InitializeComponent();
        }
        #region イベントメソッド
        /// <summary>
        /// フォームロードイベントメソッド
        /// </summary>
        private void OptionForm_Load(object sender, EventArgs e)
        {
            //基本設定値の設定
            MainSetting.Read();
            //自動保存間隔（分）
            autoSaveIntervalNumericUpDown.Value = MainSetting.autoSaveFileSecond / 60;
            //ソート候補リストに空文字を含めるか
            presetSortIncludeEmptyCheckBox.Checked = MainSetting.isPresetSortIncludeEmpty;

            //Enter キー押下時の動作
            if (MainSetting.isEnterRight)
            {
                enterRightRadioButton.Checked = true; 
            }
            else
            {
                enterDownRadioButton.Checked = true;
            }

            //ドラッグアンドドロップで複数ファイルをドロップされた場合の動作
            switch (MainSetting.dragOpenFileMode)
            {
                // Maps 0, 1 and 2 to the new-process, replace and append buttons; for any other
                // value this switch checks no button.
                case 0:
                    newExeRadioButton.Checked = true;
                    break;
                case 1:
                    replaceRadioButton.Checked = true;
                    break;
                case 2:
                    appendRadioButton.Checked = true;
                    break;
            }
            //--API用ユーザーUI設定値をオブジェクトにセットしましょにゃ
            ResetUI(UIAPPSettingManager.Setting);
        }

        /// <summary>
        /// OKボタンクリックイベントメソッド
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            // DoOk holds the validation and saving, so OK only closes the dialog when the input
            // passes.
            DoOk();
        }

        /// <summary>
        /// 自動保存間隔のPartnerNumericUpDown入力値チェック
        /// <para>数値であること、小数部の桁数、最小値～最大値の範囲を確認する</para>
        /// </summary>
        /// <param name="ud">チェック対象のPartnerNumericUpDownインスタンス</param>
        /// <returns>true=問題なし、false=不当な値</returns>
        private bool CheckAutoSaveIntervalData(PartnerNumericUpDown ud)
        {
            // Checks the raw Text, because typed input may not have reached Value yet.
            if (ud.Text == "") return false;
            decimal newValue;
            if (!decimal.TryParse(ud.Text, out newValue)) return false;

            // Only "." is looked for. For example, with DecimalPlaces 0, "5.5" gives "5", whose
            // length 1 is more than 0, so it fails. "5." ends at the dot, skips this check and
            // falls through to the range test.
            int pos = ud.Text.IndexOf(".");
            if (pos >= 0)
            {
                if (pos < ud.Text.Length - 1)
                {
                    string dec = ud.Text.Substring(pos + 1);
                    if (dec.Length > ud.DecimalPlaces) return false;
                }
            }
            // Both bounds are inclusive; Maximum is 60 in the designer code.
            return (newValue >= ud.Minimum && newValue <= ud.Maximum);
        }

        protected override void DoOk()
        {
            // The base call runs before validation, so its effect happens even when the input is
            // rejected.
            base.DoOk();
            //ファイル自動保存時間のチェック
            if (!CheckAutoSaveIntervalData(autoSaveIntervalNumericUpDown))
            {
                // The 60 passed to the message matches the designer Maximum of 60 minutes.
                string message = string.Format(neoXPartner.MessageRes.AutoSaveTimeRangeError, 60);
                MessageBox.Show(message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            } 
            else 
            {
                //設定値の保存
                MainSetting.isEnterRight = enterRightRadioButton.Checked;
                // Minutes become seconds, and the cast truncates. For example, 5 gives 300, and
                // 1.55 gives 93.
                MainSetting.autoSaveFileSecond = (int)(autoSaveIntervalNumericUpDown.Value * 60);
                MainSetting.isPresetSortIncludeEmpty = presetSortIncludeEmptyCheckBox.Checked;
                // These are three separate ifs, so when none of the buttons is checked,
                // dragOpenFileMode keeps its earlier value.
                if (newExeRadioButton.Checked)
                {
                    MainSetting.dragOpenFileMode = 0;
                }
                if (replaceRadioButton.Checked) 
                {
                    MainSetting.dragOpenFileMode = 1;
                }
                if (appendRadioButton.Checked) 
                {
                    MainSetting.dragOpenFileMode = 2;
                }
                //--基本設定
                MainSetting.Write();
                // This is set only on the valid branch, so after the error message the dialog
                // stays open for correction.
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// キャンセルボタンのクリックイベント
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Nothing is written to MainSetting here, so the edits made in the controls are
            // dropped.
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// 最近使ったファイルの履歴のクリア
        /// </summary>
        private void clearRecentFilesButton_Click(object sender, EventArgs e)
        {
            //メッセージ
            if (MessageBox.Show(neoXPartner.MessageRes.ClearRecentFileAffirm, neoXPartner.PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
            // The list is cleared and then written at once, so the result does not wait for OK and
            // is not undone by Cancel.
            RecentFileList.Clear(); //履歴クリア
            RecentFileListSetting.Write(); //記録
            MessageBox.Show(neoXPartner.MessageRes.ClearRecentFileEnd, neoXPartner.PartnerRes.MessageBoxNotice, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// 既定の設定値に戻すボタンのクリックイベント
        /// </summary>
        private void setDefaultButton_Click(object sender, EventArgs e)
        {
            // ※ 簡易表現のみ固定で置いとく
            if (MessageBox.Show("全設定値をデフォルト値に戻しますか？", PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No) return;

            // Only the controls change here. The defaults reach MainSetting through the OK path,
            // so 5 becomes 300 seconds. The radio buttons in groupBox7 are left as they are.
            autoSaveIntervalNumericUpDown.Value = 5;//自動保存: 5分

            //ソート候補リストに空文字を含めない
            presetSortIncludeEmptyCheckBox.Checked = false;

            //Enter キー押下時の動作: 横方向へ移動
            enterRightRadioButton.Checked = true;

            //ドラッグアンドドロップで複数ファイルをドロップされた場合: 置き換え
            replaceRadioButton.Checked = true;
        }

        private void upgradeButton_Click(object sender, EventArgs e)
        {
            // Reads the flag again, so a value saved since the form opened is seen. The method
            // returns early if an upgrade is flagged or already running.
            UpgradeSetting.Read();
            if (UpgradeSetting.isUpgrade || UpgradeCtrl.IsRunUpgrade()) return;
            // The flag is saved as true before the upgrade starts, so a second click or another
            // reader of UpgradeSetting sees that an upgrade is in progress.
            UpgradeSetting.isUpgrade = true;
            UpgradeSetting.Write();
            try
            {
                UpgradeCtrl.UpgradeProgram();
            }
            catch (Exception ex)
            {
                // The exception is only shown. Control then reaches the reset below, so the flag
                // is cleared even when the upgrade fails.
                MessageBox.Show(this, ex.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            UpgradeSetting.isUpgrade = false;
            UpgradeSetting.Write();
            // Enables the button again only when the flag is false and no upgrade is running.
            upgradeButton.Enabled = !UpgradeSetting.isUpgrade && !(UpgradeCtrl.IsRunUpgrade());
        }
        #endregion

        #region API用ユーザーUI設定値をセットしましょにゃ
        /// <summary>
        /// AP用ユーザーUI設定値をセットしましょにゃ
        /// </summary>
        /// <param name="setting">AP用ユーザーUI設定オブジェクト</param>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            // フォーム本体
            this.BackColor = setting.backColor;
            // Sets the form's own colors first. SetFont(this) at the end then applies the settings
            // to the child controls.
            this.ForeColor = setting.foreColor;
            // ボタン
            setting.SetButtonAppearance(okButton);
            // Applies the button style to each button on the form.
            setting.SetButtonAppearance(cancelButton);
            setting.SetButtonAppearance(upgradeButton);
            setting.SetButtonAppearance(clearRecentFilesButton);
            setting.SetButtonAppearance(setDefaultButton);
            // GroupBox
            setting.SetControls(groupBox2);
            // groupBox7 and groupBox8 sit inside groupBox6 and are not passed here. Their look
            // comes from this call on groupBox6 and from SetFont.
            setting.SetControls(groupBox6);
            setting.SetControls(groupBox12);
            // 子コントロール群のBACKCOLOR、FORCOLOR、FONTNAMEを一括設定
            setting.SetFont(this);
        }
        #endregion

        #region コンポーネント デザイナで生成されたコード
        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            // components is only disposed when it was created and disposing is true. The base call
            // must still run.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionForm));
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.autoSaveIntervalNumericUpDown = new neoXPartner.PartnerNumericUpDown();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.enterDownRadioButton = new System.Windows.Forms.RadioButton();
            this.enterRightRadioButton = new System.Windows.Forms.RadioButton();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.stringRadioButton = new System.Windows.Forms.RadioButton();
            this.numberSortRadioButton = new System.Windows.Forms.RadioButton();
            this.presetSortIncludeEmptyCheckBox = new System.Windows.Forms.CheckBox();
            this.clearRecentFilesButton = new System.Windows.Forms.Button();
            this.groupBox12 = new System.Windows.Forms.GroupBox();
            this.appendRadioButton = new System.Windows.Forms.RadioButton();
            this.newExeRadioButton = new System.Windows.Forms.RadioButton();
            this.replaceRadioButton = new System.Windows.Forms.RadioButton();
            this.setDefaultButton = new System.Windows.Forms.Button();
            this.upgradeButton = new System.Windows.Forms.Button();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.autoSaveIntervalNumericUpDown)).BeginInit();
            this.groupBox6.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox12.SuspendLayout();
            this.SuspendLayout();
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.autoSaveIntervalNumericUpDown);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // autoSaveIntervalNumericUpDown
            // 
            resources.ApplyResources(this.autoSaveIntervalNumericUpDown, "autoSaveIntervalNumericUpDown");
            this.autoSaveIntervalNumericUpDown.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.autoSaveIntervalNumericUpDown.Name = "autoSaveIntervalNumericUpDown";
            this.autoSaveIntervalNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // groupBox6
            // 
            resources.ApplyResources(this.groupBox6, "groupBox6");
            this.groupBox6.Controls.Add(this.groupBox8);
            this.groupBox6.Controls.Add(this.groupBox7);
            this.groupBox6.Controls.Add(this.presetSortIncludeEmptyCheckBox);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.TabStop = false;
            // 
            // groupBox8
            // 
            resources.ApplyResources(this.groupBox8, "groupBox8");
            this.groupBox8.Controls.Add(this.enterDownRadioButton);
            this.groupBox8.Controls.Add(this.enterRightRadioButton);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.TabStop = false;
            // 
            // enterDownRadioButton
            // 
            resources.ApplyResources(this.enterDownRadioButton, "enterDownRadioButton");
            this.enterDownRadioButton.Name = "enterDownRadioButton";
            this.enterDownRadioButton.TabStop = true;
            this.enterDownRadioButton.UseVisualStyleBackColor = true;
            // 
            // enterRightRadioButton
            // 
            resources.ApplyResources(this.enterRightRadioButton, "enterRightRadioButton");
            this.enterRightRadioButton.Name = "enterRightRadioButton";
            this.enterRightRadioButton.TabStop = true;
            this.enterRightRadioButton.UseVisualStyleBackColor = true;
            // 
            // groupBox7
            // 
            resources.ApplyResources(this.groupBox7, "groupBox7");
            this.groupBox7.Controls.Add(this.stringRadioButton);
            this.groupBox7.Controls.Add(this.numberSortRadioButton);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.TabStop = false;
            // 
            // stringRadioButton
            // 
            resources.ApplyResources(this.stringRadioButton, "stringRadioButton");
            this.stringRadioButton.Name = "stringRadioButton";
            this.stringRadioButton.TabStop = true;
            this.stringRadioButton.UseVisualStyleBackColor = true;
            // 
            // numberSortRadioButton
            // 
            resources.ApplyResources(this.numberSortRadioButton, "numberSortRadioButton");
            this.numberSortRadioButton.Name = "numberSortRadioButton";
            this.numberSortRadioButton.TabStop = true;
            this.numberSortRadioButton.UseVisualStyleBackColor = true;
            // 
            // presetSortIncludeEmptyCheckBox
            // 
            resources.ApplyResources(this.presetSortIncludeEmptyCheckBox, "presetSortIncludeEmptyCheckBox");
            this.presetSortIncludeEmptyCheckBox.Name = "presetSortIncludeEmptyCheckBox";
            this.presetSortIncludeEmptyCheckBox.UseVisualStyleBackColor = true;
            // 
            // clearRecentFilesButton
            // 
            resources.ApplyResources(this.clearRecentFilesButton, "clearRecentFilesButton");
            this.clearRecentFilesButton.Name = "clearRecentFilesButton";
            this.clearRecentFilesButton.UseVisualStyleBackColor = true;
            this.clearRecentFilesButton.Click += new System.EventHandler(this.clearRecentFilesButton_Click);
            // 
            // groupBox12
            // 
            resources.ApplyResources(this.groupBox12, "groupBox12");
            this.groupBox12.Controls.Add(this.appendRadioButton);
            this.groupBox12.Controls.Add(this.newExeRadioButton);
            this.groupBox12.Controls.Add(this.replaceRadioButton);
            this.groupBox12.Name = "groupBox12";
            this.groupBox12.TabStop = false;
            // 
            // appendRadioButton
            // 
            resources.ApplyResources(this.appendRadioButton, "appendRadioButton");
            this.appendRadioButton.Name = "appendRadioButton";
            this.appendRadioButton.TabStop = true;
            this.appendRadioButton.UseVisualStyleBackColor = true;
            // 
            // newExeRadioButton
            // 
            resources.ApplyResources(this.newExeRadioButton, "newExeRadioButton");
            this.newExeRadioButton.Name = "newExeRadioButton";
            this.newExeRadioButton.TabStop = true;
            this.newExeRadioButton.UseVisualStyleBackColor = true;
            // 
            // replaceRadioButton
            // 
            resources.ApplyResources(this.replaceRadioButton, "replaceRadioButton");
            this.replaceRadioButton.Name = "replaceRadioButton";
            this.replaceRadioButton.TabStop = true;
            this.replaceRadioButton.UseVisualStyleBackColor = true;
            // 
            // setDefaultButton
            // 
            resources.ApplyResources(this.setDefaultButton, "setDefaultButton");
            this.setDefaultButton.Name = "setDefaultButton";
            this.setDefaultButton.UseVisualStyleBackColor = true;
            this.setDefaultButton.Click += new System.EventHandler(this.setDefaultButton_Click);
            // 
            // upgradeButton
            // 
            resources.ApplyResources(this.upgradeButton, "upgradeButton");
            this.upgradeButton.Name = "upgradeButton";
            this.upgradeButton.UseVisualStyleBackColor = true;
            this.upgradeButton.Click += new System.EventHandler(this.upgradeButton_Click);
            // 
            // OptionForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.upgradeButton);
            this.Controls.Add(this.setDefaultButton);
            this.Controls.Add(this.groupBox12);
            this.Controls.Add(this.clearRecentFilesButton);
            this.Controls.Add(this.groupBox6);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "OptionForm";
            this.Load += new System.EventHandler(this.OptionForm_Load);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.autoSaveIntervalNumericUpDown)).EndInit();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.groupBox12.ResumeLayout(false);
            this.groupBox12.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}

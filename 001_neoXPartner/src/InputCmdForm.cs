/*
 * Command dialog that searches the typed text for known switches. Each match sets a global flag in
 * ProgramSetting or AutoSaveFile, and the dialog closes with OK only when at least one switch was
 * found.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 起動画面から開くコマンド入力ダイアログ。起動引数と同じログ用スイッチ（/writelog, /writetestlog）と
    /// noAutoSaveMsg を受け付ける。
    /// </summary>
    public class InputCmdForm : CommonDialog, IUIAppColorSet
    {
        private TextBox cmdTextBox;
        private Button okButton, cancelButton;

        public InputCmdForm()
        {
            InitializeComponent();
        }

        protected override void DoOk()
        {
            string cmd = cmdTextBox.Text.Trim();
            string lower = cmd.ToLower();
            bool known = false;
            // The log switches are matched case-insensitively on the lowered text; when both
            // appear, /writetestlog wins and /writelog is ignored.
            if (lower.Contains("/writetestlog"))
            {
                ProgramSetting.isWriteLogEx = true;
                ProgramSetting.isTestLogEx = true;
                ProgramSetting.logArg = " /writetestlog";
                known = true;
            }
            else if (lower.Contains("/writelog"))
            {
                ProgramSetting.isWriteLogEx = true;
                ProgramSetting.logArg = " /writelog";
                known = true;
            }
            // This switch is matched on the original text, so its case must match exactly.
            if (cmd.Contains(ProgramArgs.ProgramCommand.noAutoSaveMsg))
            {
                AutoSaveFile.isNoMsg = true;
                known = true;
            }
            if (!known)
            {
                // This branch runs only when nothing matched, so no flag has been changed when the
                // error is shown.
                MessageBox.Show(this, "不明なコマンドです。", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            DialogResult = DialogResult.OK;
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetTextBox(cmdTextBox);
            setting.SetButtonAppearance(okButton);
            setting.SetButtonAppearance(cancelButton);
            setting.SetFont(this);
        }

        private void InitializeComponent()
        {
            cmdTextBox = new TextBox { Location = new Point(12, 12), Size = new Size(260, 23) };
            okButton = new Button { Location = new Point(96, 46), Size = new Size(85, 25), Text = "OK" };
            cancelButton = new Button { Location = new Point(187, 46), Size = new Size(85, 25), Text = "キャンセル" };
            okButton.Click += (s, e) => DoOk();
            cancelButton.Click += (s, e) => DialogResult = DialogResult.Cancel;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(284, 83);
            Controls.AddRange(new Control[] { cmdTextBox, okButton, cancelButton });
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;
            Name = "InputCmdForm";
            Text = "コマンド";
            Load += (s, e) => ResetUI(UIAPPSettingManager.Setting);
        }
    }
}

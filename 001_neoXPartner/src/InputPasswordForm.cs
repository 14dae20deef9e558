/*
 * Dialog that closes with OK only when the typed text equals ModifyPwd exactly; a mismatch shows
 * an error and keeps the dialog open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 文書保護を解除するためのパスワード入力ダイアログ。ModifyPwd と一致したときだけ OK を返す。
    /// </summary>
    public class InputPasswordForm : CommonDialog, IUIAppColorSet
    {
        public string ModifyPwd { get; set; } = "";

        private Label pwdLabel;
        private TextBox pwdTextBox;
        private Button okButton, cancelButton;

        public InputPasswordForm()
        {
            InitializeComponent();
        }

        protected override void DoOk()
        {
            // The comparison is ordinal and case-sensitive, so the text must match character for
            // character.
            if (pwdTextBox.Text != ModifyPwd)
            {
                MessageBox.Show(this, "パスワードが違います。", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // The wrong entry is selected and focused so the user can retype it directly.
                pwdTextBox.SelectAll();
                pwdTextBox.Focus();
                return;
            }
            DialogResult = DialogResult.OK;
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetTextBox(pwdTextBox);
            setting.SetButtonAppearance(okButton);
            setting.SetButtonAppearance(cancelButton);
            setting.SetFont(this);
        }

        private void InitializeComponent()
        {
            pwdLabel = new Label { AutoSize = true, Location = new Point(12, 15), Text = "パスワード" };
            pwdTextBox = new TextBox { Location = new Point(100, 12), Size = new Size(180, 23), UseSystemPasswordChar = true, MaxLength = 16 };
            okButton = new Button { Location = new Point(104, 48), Size = new Size(85, 25), Text = "OK" };
            cancelButton = new Button { Location = new Point(195, 48), Size = new Size(85, 25), Text = "キャンセル" };
            okButton.Click += (s, e) => DoOk();
            cancelButton.Click += (s, e) => DialogResult = DialogResult.Cancel;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(294, 85);
            Controls.AddRange(new Control[] { pwdLabel, pwdTextBox, okButton, cancelButton });
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "InputPasswordForm";
            Text = "文書保護の解除";
            Load += (s, e) => ResetUI(UIAPPSettingManager.Setting);
        }
    }
}

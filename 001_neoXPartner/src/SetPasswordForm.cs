/*
 * Edits a modify password and a preset-edit flag. Load puts ModifyPwd into both boxes and
 * IsEnableEditPreset into the check box, and DoOk writes them back only when the two boxes match.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 文書保護（変更パスワード）の設定ダイアログ。空のパスワードは保護なし。
    /// </summary>
    public class SetPasswordForm : CommonDialog, IUIAppColorSet
    {
        public string ModifyPwd { get; set; } = "";
        public bool IsEnableEditPreset { get; set; } = false;

        private Label pwdLabel, pwd2Label;
        private TextBox pwdTextBox, pwd2TextBox;
        private CheckBox editPresetCheckBox;
        private Button okButton, cancelButton;

        public SetPasswordForm()
        {
            InitializeComponent();
        }

        private void SetPasswordForm_Load(object sender, EventArgs e)
        {
            // Filling the confirm box too lets OK succeed without retyping when the password is
            // left as it was.
            pwdTextBox.Text = ModifyPwd;
            pwd2TextBox.Text = ModifyPwd;
            editPresetCheckBox.Checked = IsEnableEditPreset;
            ResetUI(UIAPPSettingManager.Setting);
        }

        protected override void DoOk()
        {
            // A mismatch shows an error and returns without setting DialogResult, so the dialog
            // stays open; two empty boxes match and are accepted.
            if (pwdTextBox.Text != pwd2TextBox.Text)
            {
                MessageBox.Show(this, "確認用のパスワードが一致しません。", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // MaxLength limits both boxes to 16 characters, so a password written here is never
            // longer.
            ModifyPwd = pwdTextBox.Text;
            IsEnableEditPreset = editPresetCheckBox.Checked;
            DialogResult = DialogResult.OK;
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetTextBox(pwdTextBox);
            setting.SetTextBox(pwd2TextBox);
            setting.SetCheckBox(editPresetCheckBox);
            setting.SetButtonAppearance(okButton);
            setting.SetButtonAppearance(cancelButton);
            setting.SetFont(this);
        }

        private void InitializeComponent()
        {
            pwdLabel = new Label { AutoSize = true, Location = new Point(12, 15), Text = "パスワード" };
            pwdTextBox = new TextBox { Location = new Point(110, 12), Size = new Size(170, 23), UseSystemPasswordChar = true, MaxLength = 16 };
            pwd2Label = new Label { AutoSize = true, Location = new Point(12, 45), Text = "確認" };
            pwd2TextBox = new TextBox { Location = new Point(110, 42), Size = new Size(170, 23), UseSystemPasswordChar = true, MaxLength = 16 };
            editPresetCheckBox = new CheckBox { AutoSize = true, Location = new Point(14, 74), Text = "保護中もプリセットデータの編集を許可する" };
            okButton = new Button { Location = new Point(104, 106), Size = new Size(85, 25), Text = "OK" };
            cancelButton = new Button { Location = new Point(195, 106), Size = new Size(85, 25), Text = "キャンセル" };
            okButton.Click += (s, e) => DoOk();
            cancelButton.Click += (s, e) => DialogResult = DialogResult.Cancel;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(294, 143);
            Controls.AddRange(new Control[] { pwdLabel, pwdTextBox, pwd2Label, pwd2TextBox, editPresetCheckBox, okButton, cancelButton });
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "SetPasswordForm";
            Text = "文書保護の設定";
            Load += SetPasswordForm_Load;
        }
    }
}

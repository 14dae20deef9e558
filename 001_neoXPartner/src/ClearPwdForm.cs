/*
 * A small two-choice dialog. On OK, DoOk copies whether the clear option is selected into
 * IsClearPwd and closes with OK; Cancel closes without touching IsClearPwd. Colours and fonts are
 * taken from the shared UI setting when the form loads.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 文書保護の解除方法（完全解除か、保護状態に戻すか）を選ぶダイアログ
    /// </summary>
    public class ClearPwdForm : CommonDialog, IUIAppColorSet
    {
        /// <summary>true: パスワードを消して完全解除 / false: 保護（読み取り専用）に戻す</summary>
        public bool IsClearPwd { get; set; } = false;

        private RadioButton clearRadioButton, lockRadioButton;
        private Button okButton, cancelButton;

        public ClearPwdForm()
        {
            InitializeComponent();
        }

        protected override void DoOk()
        {
            // The lock option starts checked, so pressing OK without changing anything gives
            // false.
            IsClearPwd = clearRadioButton.Checked;
            DialogResult = DialogResult.OK;
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetRadioButton(clearRadioButton);
            setting.SetRadioButton(lockRadioButton);
            setting.SetButtonAppearance(okButton);
            setting.SetButtonAppearance(cancelButton);
            setting.SetFont(this);
        }

        private void InitializeComponent()
        {
            lockRadioButton = new RadioButton { AutoSize = true, Location = new Point(14, 14), Text = "文書を保護状態に戻す", Checked = true };
            clearRadioButton = new RadioButton { AutoSize = true, Location = new Point(14, 40), Text = "文書保護を完全に解除する（パスワードを削除）" };
            okButton = new Button { Location = new Point(124, 74), Size = new Size(85, 25), Text = "OK" };
            cancelButton = new Button { Location = new Point(215, 74), Size = new Size(85, 25), Text = "キャンセル" };
            okButton.Click += (s, e) => DoOk();
            cancelButton.Click += (s, e) => DialogResult = DialogResult.Cancel;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(314, 111);
            Controls.AddRange(new Control[] { lockRadioButton, clearRadioButton, okButton, cancelButton });
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "ClearPwdForm";
            Text = "文書保護";
            Load += (s, e) => ResetUI(UIAPPSettingManager.Setting);
        }
    }
}

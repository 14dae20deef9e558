/*
 * Confirmation dialog shown before a number-ring text item is placed. It only returns OK or
 * Cancel, and the caller reacts to the result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 「番号＋項目名＋数値」テキストの追加を確認するダイアログ
    /// </summary>
    public class AddNumberRingItemForm : CommonDialog, IUIAppColorSet
    {
        private Label msgLabel;
        private Button okButton, cancelButton;

        public AddNumberRingItemForm()
        {
            InitializeComponent();
        }

        protected override void DoOk()
        {
            DialogResult = DialogResult.OK;
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetButtonAppearance(okButton);
            setting.SetButtonAppearance(cancelButton);
            setting.SetFont(this);
        }

        /// <summary>
        /// The message joins the AddItemStatus text with a prompt on a second line, and the label's
        /// fixed 300x40 size leaves room for two lines.
        /// </summary>
        private void InitializeComponent()
        {
            msgLabel = new Label { Location = new Point(12, 12), Size = new Size(300, 40), Text = AddItemStatus.AddTextNumberRing + "\r\nラベル上の追加する位置をクリックしてください。" };
            okButton = new Button { Location = new Point(136, 60), Size = new Size(85, 25), Text = "OK" };
            cancelButton = new Button { Location = new Point(227, 60), Size = new Size(85, 25), Text = "キャンセル" };
            okButton.Click += (s, e) => DoOk();
            cancelButton.Click += (s, e) => DialogResult = DialogResult.Cancel;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(324, 97);
            Controls.AddRange(new Control[] { msgLabel, okButton, cancelButton });
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "AddNumberRingItemForm";
            Text = "項目の追加";
            Load += (s, e) => ResetUI(UIAPPSettingManager.Setting);
        }
    }
}

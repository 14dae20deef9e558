/*
 * Modal dialog that edits the Caption property as a template name: the caller sets Caption, shows
 * the dialog, and reads the trimmed name back after OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 出力バーコード定義のテンプレート名を入力するダイアログ
    /// </summary>
    public class InputBarcodeTemplateNameForm : CommonDialog, IUIAppColorSet
    {
        public string Caption { get; set; } = "";

        private Label captionLabel;
        private TextBox captionTextBox;
        private Button okButton, cancelButton;

        public InputBarcodeTemplateNameForm()
        {
            InitializeComponent();
        }

        private void InputBarcodeTemplateNameForm_Load(object sender, EventArgs e)
        {
            captionTextBox.Text = Caption;
            // Selecting the preset name lets typing replace it at once.
            captionTextBox.SelectAll();
            ResetUI(UIAPPSettingManager.Setting);
        }

        protected override void DoOk()
        {
            // A blank or whitespace-only name keeps the dialog open without a message, and Caption
            // stays unchanged, as it also does on cancel.
            if (captionTextBox.Text.Trim() == "") return;
            Caption = captionTextBox.Text.Trim();
            DialogResult = DialogResult.OK;
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetTextBox(captionTextBox);
            setting.SetButtonAppearance(okButton);
            setting.SetButtonAppearance(cancelButton);
            setting.SetFont(this);
        }

        private void InitializeComponent()
        {
            captionLabel = new Label { AutoSize = true, Location = new Point(12, 12), Text = "テンプレート名" };
            captionTextBox = new TextBox { Location = new Point(12, 34), Size = new Size(260, 23), MaxLength = 40 };
            okButton = new Button { Location = new Point(96, 68), Size = new Size(85, 25), Text = "OK" };
            cancelButton = new Button { Location = new Point(187, 68), Size = new Size(85, 25), Text = "キャンセル" };
            okButton.Click += (s, e) => DoOk();
            cancelButton.Click += (s, e) => DialogResult = DialogResult.Cancel;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(284, 105);
            Controls.AddRange(new Control[] { captionLabel, captionTextBox, okButton, cancelButton });
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "InputBarcodeTemplateNameForm";
            Text = "テンプレートの保存";
            Load += InputBarcodeTemplateNameForm_Load;
        }
    }
}

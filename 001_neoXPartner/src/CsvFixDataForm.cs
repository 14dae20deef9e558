/*
 * Asks for one text value. OK copies the text box contents, untrimmed and possibly empty, into
 * InputData and closes with OK; Cancel closes without touching it, so InputData stays empty.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// CSV取り込みで選択したセルに入れる値を入力するダイアログ
    /// </summary>
    public class CsvFixDataForm : CommonDialog, IUIAppColorSet
    {
        /// <summary>
        /// Only DoOk writes this, so callers should read it only after an OK result.
        /// </summary>
        public string InputData { get; private set; } = "";

        private Label dataLabel;
        private TextBox dataTextBox;
        private Button okButton, cancelButton;

        public CsvFixDataForm()
        {
            InitializeComponent();
        }

        protected override void DoOk()
        {
            InputData = dataTextBox.Text;
            DialogResult = DialogResult.OK;
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetTextBox(dataTextBox);
            setting.SetButtonAppearance(okButton);
            setting.SetButtonAppearance(cancelButton);
            setting.SetFont(this);
        }

        private void InitializeComponent()
        {
            dataLabel = new Label { AutoSize = true, Location = new Point(12, 12), Text = "選択したセルに入力するデータ" };
            dataTextBox = new TextBox { Location = new Point(12, 34), Size = new Size(260, 23) };
            okButton = new Button { Location = new Point(96, 68), Size = new Size(85, 25), Text = "OK" };
            cancelButton = new Button { Location = new Point(187, 68), Size = new Size(85, 25), Text = "キャンセル" };
            okButton.Click += (s, e) => DoOk();
            cancelButton.Click += (s, e) => DialogResult = DialogResult.Cancel;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(284, 105);
            Controls.AddRange(new Control[] { dataLabel, dataTextBox, okButton, cancelButton });
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "CsvFixDataForm";
            Text = "データの編集";
            Load += (s, e) => ResetUI(UIAPPSettingManager.Setting);
        }
    }
}

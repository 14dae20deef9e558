/*
 * Dialog that collects one value to write into a chosen item across many rows. When an Item is
 * given, the item's CheckData validates the value before the dialog closes, and the caller reads
 * Data and IgnoreEmptyPresetNo back after OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 選択したプリセット列（項目 Item）に一括で入れるデータを入力するダイアログ
    /// </summary>
    public class InputDataForm : CommonDialog, IUIAppColorSet
    {
        public LayoutItemBase Item { get; set; } = null;
        public string Data { get; private set; } = "";
        /// <summary>プリセットNoが空の行は入力しない</summary>
        public bool IgnoreEmptyPresetNo { get; set; } = true;

        private Label captionLabel;
        private TextBox dataTextBox;
        private CheckBox ignoreEmptyCheckBox;
        private Button okButton, cancelButton;

        public InputDataForm()
        {
            InitializeComponent();
        }

        private void InputDataForm_Load(object sender, EventArgs e)
        {
            if (Item != null)
            {
                captionLabel.Text = Item.itemBase.caption;
                // A dataLen of zero or less leaves the text box at its default maximum length.
                if (Item.itemBase.dataLen > 0) dataTextBox.MaxLength = Item.itemBase.dataLen;
            }
            ignoreEmptyCheckBox.Checked = IgnoreEmptyPresetNo;
            ResetUI(UIAPPSettingManager.Setting);
        }

        protected override void DoOk()
        {
            string ret = dataTextBox.Text;
            // Without an Item no check is made; CheckData reports a failure by returning false,
            // and ret may carry a message for it.
            if (Item != null && !Item.CheckData(dataTextBox.Text, out ret, DataCenter.GetET()))
            {
                MessageBox.Show(this, string.IsNullOrEmpty(ret) ? "入力データが正しくありません。" : ret, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Data takes the text as typed, not the value returned through ret.
            Data = dataTextBox.Text;
            // The check box value reaches IgnoreEmptyPresetNo only on OK, so cancelling keeps the
            // caller's setting.
            IgnoreEmptyPresetNo = ignoreEmptyCheckBox.Checked;
            DialogResult = DialogResult.OK;
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetTextBox(dataTextBox);
            setting.SetCheckBox(ignoreEmptyCheckBox);
            setting.SetButtonAppearance(okButton);
            setting.SetButtonAppearance(cancelButton);
            setting.SetFont(this);
        }

        private void InitializeComponent()
        {
            captionLabel = new Label { AutoSize = true, Location = new Point(12, 12) };
            dataTextBox = new TextBox { Location = new Point(12, 34), Size = new Size(300, 23) };
            ignoreEmptyCheckBox = new CheckBox { AutoSize = true, Location = new Point(14, 66), Text = "プリセットNoが空の行には入力しない" };
            okButton = new Button { Location = new Point(136, 98), Size = new Size(85, 25), Text = "OK" };
            cancelButton = new Button { Location = new Point(227, 98), Size = new Size(85, 25), Text = "キャンセル" };
            okButton.Click += (s, e) => DoOk();
            cancelButton.Click += (s, e) => DialogResult = DialogResult.Cancel;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(324, 135);
            Controls.AddRange(new Control[] { captionLabel, dataTextBox, ignoreEmptyCheckBox, okButton, cancelButton });
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "InputDataForm";
            Text = "データの一括入力";
            Load += InputDataForm_Load;
        }
    }
}

/*
 * Dialog that asks how many preset rows to insert. The caller sets Position and InsertCount before
 * showing it. Load shows the matching caption and the clamped count, and DoOk writes the entered
 * count back to InsertCount and closes with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// プリセット行の挿入行数を入力するダイアログ
    /// </summary>
    public class AddPresetRowForm : CommonDialog, IUIAppColorSet
    {
        /// <summary>挿入位置（表示のみ）</summary>
        public AddPresetRowPosition Position { get; set; } = AddPresetRowPosition.Current;
        /// <summary>挿入する行数（OKで確定）</summary>
        public int InsertCount { get; set; } = 1;

        private Label positionLabel;
        private Label countLabel;
        private NumericUpDown countNumericUpDown;
        private Button okButton;
        private Button cancelButton;

        public AddPresetRowForm()
        {
            InitializeComponent();
        }

        private void AddPresetRowForm_Load(object sender, EventArgs e)
        {
            // Current, and any other value that is not Head or Tail, falls to the "before the
            // selected row" caption.
            switch (Position)
            {
                case AddPresetRowPosition.Head: positionLabel.Text = "先頭行に挿入"; break;
                case AddPresetRowPosition.Tail: positionLabel.Text = "最終行の後に追加"; break;
                default: positionLabel.Text = "選択行の前に挿入"; break;
            }
            // Keeps the preset count inside 1..99999, because assigning an out-of-range Value
            // throws; InsertCount 0 shows 1 and 200000 shows 99999.
            countNumericUpDown.Value = Math.Max(countNumericUpDown.Minimum, Math.Min(countNumericUpDown.Maximum, InsertCount));
            // Selecting the whole text lets the first keystroke replace the count instead of
            // appending to it.
            countNumericUpDown.Select(0, countNumericUpDown.Text.Length);
            ResetUI(UIAPPSettingManager.Setting);
        }

        protected override void DoOk()
        {
            // InsertCount changes only on OK, so after Cancel the caller still holds its original
            // value.
            InsertCount = (int)countNumericUpDown.Value;
            DialogResult = DialogResult.OK;
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetNumericUpDown(countNumericUpDown);
            setting.SetButtonAppearance(okButton);
            setting.SetButtonAppearance(cancelButton);
            setting.SetFont(this);
        }

        private void InitializeComponent()
        {
            positionLabel = new Label { AutoSize = true, Location = new Point(12, 12) };
            countLabel = new Label { AutoSize = true, Location = new Point(12, 42), Text = "行数" };
            countNumericUpDown = new PartnerNumericUpDown { Location = new Point(80, 40), Size = new Size(100, 23), Minimum = 1, Maximum = 99999, Value = 1 };
            okButton = new Button { Location = new Point(34, 80), Size = new Size(85, 25), Text = "OK" };
            cancelButton = new Button { Location = new Point(125, 80), Size = new Size(85, 25), Text = "キャンセル" };
            okButton.Click += (s, e) => DoOk();
            cancelButton.Click += (s, e) => DialogResult = DialogResult.Cancel;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(224, 117);
            Controls.AddRange(new Control[] { positionLabel, countLabel, countNumericUpDown, okButton, cancelButton });
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "AddPresetRowForm";
            Text = "行の挿入";
            Load += AddPresetRowForm_Load;
        }
    }
}

/*
 * Dialog that asks how a CSV import treats rows already in the preset. Its three buttons map
 * straight to DialogResult values, and the caller branches on the result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// CSV取り込み時に既存データの扱いを選ぶダイアログ。
    /// Yes: 上書き（先頭行から） / No: 既存データの後に追加 / Cancel: 中止
    /// </summary>
    public class CSVImportReCoverDataForm : CommonDialog, IUIAppColorSet
    {
        private Label msgLabel;
        private Button overwriteButton, appendButton, cancelButton;

        public CSVImportReCoverDataForm()
        {
            InitializeComponent();
        }

        protected override void DoOk()
        {
            // The base DoOk maps to overwrite, so a generic OK path gives Yes, the same as the
            // overwrite button.
            DialogResult = DialogResult.Yes;
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetButtonAppearance(overwriteButton);
            setting.SetButtonAppearance(appendButton);
            setting.SetButtonAppearance(cancelButton);
            setting.SetFont(this);
        }

        /// <summary>
        /// The append button returns No rather than a separate value, so Yes, No and Cancel
        /// together carry the three choices.
        /// </summary>
        private void InitializeComponent()
        {
            msgLabel = new Label { Location = new Point(12, 12), Size = new Size(300, 36), Text = "プリセットにデータがあります。取り込み方法を選んでください。" };
            overwriteButton = new Button { Location = new Point(12, 56), Size = new Size(96, 25), Text = "上書き" };
            appendButton = new Button { Location = new Point(114, 56), Size = new Size(96, 25), Text = "後に追加" };
            cancelButton = new Button { Location = new Point(216, 56), Size = new Size(96, 25), Text = "キャンセル" };
            overwriteButton.Click += (s, e) => DoOk();
            appendButton.Click += (s, e) => DialogResult = DialogResult.No;
            cancelButton.Click += (s, e) => DialogResult = DialogResult.Cancel;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(324, 93);
            Controls.AddRange(new Control[] { msgLabel, overwriteButton, appendButton, cancelButton });
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "CSVImportReCoverDataForm";
            Text = "CSV取り込み";
            Load += (s, e) => ResetUI(UIAPPSettingManager.Setting);
        }
    }
}

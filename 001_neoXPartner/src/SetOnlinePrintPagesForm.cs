/*
 * Asks for a page count and exposes it as Pages, which changes only when OK is pressed and
 * otherwise keeps its default of 1.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 選択行の印刷枚数を入力するダイアログ
    /// </summary>
    public class SetOnlinePrintPagesForm : CommonDialog, IUIAppColorSet
    {
        public int Pages { get; private set; } = 1;

        private Label pagesLabel;
        private NumericUpDown pagesNumericUpDown;
        private Button okButton, cancelButton;

        public SetOnlinePrintPagesForm()
        {
            InitializeComponent();
        }

        protected override void DoOk()
        {
            // The up-down allows 0 to 9999, so Pages can come back as 0.
            Pages = (int)pagesNumericUpDown.Value;
            DialogResult = DialogResult.OK;
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetNumericUpDown(pagesNumericUpDown);
            setting.SetButtonAppearance(okButton);
            setting.SetButtonAppearance(cancelButton);
            setting.SetFont(this);
        }

        private void InitializeComponent()
        {
            pagesLabel = new Label { AutoSize = true, Location = new Point(12, 15), Text = "印刷枚数" };
            pagesNumericUpDown = new PartnerNumericUpDown { Location = new Point(100, 12), Size = new Size(90, 23), Minimum = 0, Maximum = 9999, Value = 1 };
            okButton = new Button { Location = new Point(14, 48), Size = new Size(85, 25), Text = "OK" };
            cancelButton = new Button { Location = new Point(105, 48), Size = new Size(85, 25), Text = "キャンセル" };
            okButton.Click += (s, e) => DoOk();
            cancelButton.Click += (s, e) => DialogResult = DialogResult.Cancel;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(204, 85);
            Controls.AddRange(new Control[] { pagesLabel, pagesNumericUpDown, okButton, cancelButton });
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "SetOnlinePrintPagesForm";
            Text = "印刷枚数";
            Load += (s, e) => ResetUI(UIAPPSettingManager.Setting);
        }
    }
}

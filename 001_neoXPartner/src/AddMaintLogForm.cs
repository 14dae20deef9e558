/*
 * Dialog that collects a maintenance ID and a summary text. Both values are read back through Id
 * and Summary after ShowDialog returns OK. The theme is applied on Load.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// プリンタに追加するメンテナンス履歴（管理IDと概要）を入力するダイアログ
    /// </summary>
    public class AddMaintLogForm : CommonDialog, IUIAppColorSet
    {
        /// <summary>
        /// The control's Minimum stays at 0 and its Maximum is short.MaxValue, so the decimal
        /// always fits in a short without overflow.
        /// </summary>
        public short Id { get { return (short)idNumericUpDown.Value; } }
        /// <summary>
        /// Returned as typed, without trimming, so it can be empty.
        /// </summary>
        public string Summary { get { return summaryTextBox.Text; } }

        private Label idLabel, summaryLabel;
        private NumericUpDown idNumericUpDown;
        private TextBox summaryTextBox;
        private Button okButton, cancelButton;

        public AddMaintLogForm()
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
            setting.SetTextBox(summaryTextBox);
            setting.SetButtonAppearance(okButton);
            setting.SetButtonAppearance(cancelButton);
            setting.SetFont(this);
        }

        private void InitializeComponent()
        {
            idLabel = new Label { AutoSize = true, Location = new Point(12, 15), Text = "管理ID" };
            idNumericUpDown = new PartnerNumericUpDown { Location = new Point(80, 12), Size = new Size(100, 23), Maximum = short.MaxValue };
            summaryLabel = new Label { AutoSize = true, Location = new Point(12, 46), Text = "概要" };
            summaryTextBox = new TextBox { Location = new Point(80, 43), Size = new Size(232, 23) };
            okButton = new Button { Location = new Point(136, 78), Size = new Size(85, 25), Text = "OK" };
            cancelButton = new Button { Location = new Point(227, 78), Size = new Size(85, 25), Text = "キャンセル" };
            okButton.Click += (s, e) => DoOk();
            cancelButton.Click += (s, e) => DialogResult = DialogResult.Cancel;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(324, 115);
            Controls.AddRange(new Control[] { idLabel, idNumericUpDown, summaryLabel, summaryTextBox, okButton, cancelButton });
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "AddMaintLogForm";
            Text = UI.PartnerControl.Ribbon.RibbonRes.pro_setMaintLog;
            Load += (s, e) => ResetUI(UIAPPSettingManager.Setting);
        }
    }
}

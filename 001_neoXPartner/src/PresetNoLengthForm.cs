/*
 * Modal dialog for choosing the preset number digit count, from 1 to 9. The caller sets
 * presetNoLength before showing it. Load puts that value in the spinner and disables OK unless the
 * current partner data's password manager allows full editing. OK copies the spinner back into
 * presetNoLength and closes with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// プリセットNoの桁数を設定するダイアログ
    /// </summary>
    public class PresetNoLengthForm : CommonDialog, IUIAppColorSet
    {
        public int presetNoLength = 5;

        private Label lengthLabel;
        private NumericUpDown lengthNumericUpDown;
        private Button okButton, cancelButton;

        public PresetNoLengthForm()
        {
            InitializeComponent();
        }

        private void PresetNoLengthForm_Load(object sender, EventArgs e)
        {
            // Clamping keeps the NumericUpDown from throwing on an out-of-range Value; for
            // example, 12 shows as 9 and 0 shows as 1.
            lengthNumericUpDown.Value = Math.Max(lengthNumericUpDown.Minimum, Math.Min(lengthNumericUpDown.Maximum, presetNoLength));
            okButton.Enabled = DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditAll();
            ResetUI(UIAPPSettingManager.Setting);
        }

        protected override void DoOk()
        {
            // Without edit rights, nothing is copied and the dialog stays open.
            if (!okButton.Enabled) return;
            presetNoLength = (int)lengthNumericUpDown.Value;
            DialogResult = DialogResult.OK;
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetNumericUpDown(lengthNumericUpDown);
            setting.SetButtonAppearance(okButton);
            setting.SetButtonAppearance(cancelButton);
            setting.SetFont(this);
        }

        private void InitializeComponent()
        {
            lengthLabel = new Label { AutoSize = true, Location = new Point(12, 15), Text = "プリセットNoの桁数" };
            lengthNumericUpDown = new PartnerNumericUpDown { Location = new Point(150, 12), Size = new Size(60, 23), Minimum = 1, Maximum = 9, Value = 5 };
            okButton = new Button { Location = new Point(34, 48), Size = new Size(85, 25), Text = "OK" };
            cancelButton = new Button { Location = new Point(125, 48), Size = new Size(85, 25), Text = "キャンセル" };
            okButton.Click += (s, e) => DoOk();
            cancelButton.Click += (s, e) => DialogResult = DialogResult.Cancel;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(224, 85);
            Controls.AddRange(new Control[] { lengthLabel, lengthNumericUpDown, okButton, cancelButton });
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "PresetNoLengthForm";
            Text = "プリセットNo桁数";
            Load += PresetNoLengthForm_Load;
        }
    }
}

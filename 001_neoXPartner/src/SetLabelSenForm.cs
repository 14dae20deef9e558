/*
 * Edits the sensitivity and DCP of the mark and gap sensors on the PartnerLabel put into label
 * before showing. Load copies the four bytes into up-downs, and DoOk copies them back into that
 * same object before closing with OK. Cancel writes nothing. When label is null, the dialog shows
 * zeros and OK only closes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// ラベルセンサー（マーク・ギャップ）の感度と DCP を設定するダイアログ。label のコピーを編集する。
    /// </summary>
    public class SetLabelSenForm : CommonDialog, IUIAppColorSet
    {
        public PartnerLabel label = null;

        private GroupBox markGroupBox, gapGroupBox;
        private NumericUpDown markSenNumericUpDown, markDcpNumericUpDown, gapSenNumericUpDown, gapDcpNumericUpDown;
        private Button okButton, cancelButton;

        public SetLabelSenForm()
        {
            InitializeComponent();
        }

        private void SetLabelSenForm_Load(object sender, EventArgs e)
        {
            if (label != null)
            {
                // Each up-down spans 0 to 255, the full byte range, so the values fit without
                // clamping and the casts in DoOk cannot overflow.
                markSenNumericUpDown.Value = label.label.markSensitivity;
                markDcpNumericUpDown.Value = label.label.markDCP;
                gapSenNumericUpDown.Value = label.label.gapSensitivity;
                gapDcpNumericUpDown.Value = label.label.gapDCP;
            }
            ResetUI(UIAPPSettingManager.Setting);
        }

        protected override void DoOk()
        {
            if (label != null)
            {
                label.label.markSensitivity = (byte)markSenNumericUpDown.Value;
                label.label.markDCP = (byte)markDcpNumericUpDown.Value;
                label.label.gapSensitivity = (byte)gapSenNumericUpDown.Value;
                label.label.gapDCP = (byte)gapDcpNumericUpDown.Value;
            }
            DialogResult = DialogResult.OK;
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetControls(markGroupBox);
            setting.SetControls(gapGroupBox);
            setting.SetButtonAppearance(okButton);
            setting.SetButtonAppearance(cancelButton);
            setting.SetFont(this);
        }

        /// <summary>
        /// Builds one group, 80 pixels high, holding a sensitivity and a DCP up-down, and hands
        /// both out through the out parameters so the form's fields are set as the group is made.
        /// The groups placed at y 8 and 94 leave 6 pixels between them.
        /// </summary>
        private GroupBox NewGroup(string text, int y, out NumericUpDown sen, out NumericUpDown dcp)
        {
            GroupBox g = new GroupBox { Location = new Point(12, y), Size = new Size(260, 80), Text = text };
            sen = new PartnerNumericUpDown { Location = new Point(100, 20), Size = new Size(70, 23), Maximum = 255 };
            dcp = new PartnerNumericUpDown { Location = new Point(100, 48), Size = new Size(70, 23), Maximum = 255 };
            g.Controls.AddRange(new Control[] { new Label { AutoSize = true, Location = new Point(10, 23), Text = "感度" }, sen,
                new Label { AutoSize = true, Location = new Point(10, 51), Text = "DCP" }, dcp });
            return g;
        }

        private void InitializeComponent()
        {
            markGroupBox = NewGroup("マークセンサー", 8, out markSenNumericUpDown, out markDcpNumericUpDown);
            gapGroupBox = NewGroup("ギャップセンサー", 94, out gapSenNumericUpDown, out gapDcpNumericUpDown);
            okButton = new Button { Location = new Point(96, 184), Size = new Size(85, 25), Text = "OK" };
            cancelButton = new Button { Location = new Point(187, 184), Size = new Size(85, 25), Text = "キャンセル" };
            okButton.Click += (s, e) => DoOk();
            cancelButton.Click += (s, e) => DialogResult = DialogResult.Cancel;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(284, 221);
            Controls.AddRange(new Control[] { markGroupBox, gapGroupBox, okButton, cancelButton });
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "SetLabelSenForm";
            Text = "センサー設定";
            Load += SetLabelSenForm_Load;
        }
    }
}

using System;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 開発用のログ・トレース設定ダイアログ
    /// </summary>
    public class DebugSettingForm : CommonDialog, IUIAppColorSet
    {
        private CheckBox writeLogCheckBox, testLogCheckBox;
        private Label traceLabel;
        private CheckedListBox traceCheckedListBox;
        private Button okButton, cancelButton;

        public DebugSettingForm()
        {
            InitializeComponent();
        }

        private void DebugSettingForm_Load(object sender, EventArgs e)
        {
            writeLogCheckBox.Checked = ProgramSetting.isWriteLog;
            testLogCheckBox.Checked = ProgramSetting.isTestLog;
            foreach (TraceType t in Enum.GetValues(typeof(TraceType)))
            {
                if (t == TraceType.None || t == TraceType.All) continue;
                traceCheckedListBox.Items.Add(t, (PartnerTrace.traceType & t) == t);
            }
            ResetUI(UIAPPSettingManager.Setting);
        }

        protected override void DoOk()
        {
            ProgramSetting.isWriteLog = writeLogCheckBox.Checked;
            ProgramSetting.isTestLog = testLogCheckBox.Checked;
            ProgramSetting.Write();
            TraceType tt = TraceType.None;
            foreach (object o in traceCheckedListBox.CheckedItems) tt |= (TraceType)o;
            PartnerTrace.traceType = tt;
            DialogResult = DialogResult.OK;
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetCheckBox(writeLogCheckBox);
            setting.SetCheckBox(testLogCheckBox);
            setting.SetCheckedListBox(traceCheckedListBox);
            setting.SetButtonAppearance(okButton);
            setting.SetButtonAppearance(cancelButton);
            setting.SetFont(this);
        }

        private void InitializeComponent()
        {
            writeLogCheckBox = new CheckBox { AutoSize = true, Location = new Point(14, 12), Text = "ログを出力する" };
            testLogCheckBox = new CheckBox { AutoSize = true, Location = new Point(14, 37), Text = "テストログを出力する" };
            traceLabel = new Label { AutoSize = true, Location = new Point(12, 66), Text = "トレース" };
            traceCheckedListBox = new CheckedListBox { Location = new Point(12, 86), Size = new Size(260, 220), CheckOnClick = true, IntegralHeight = false };
            okButton = new Button { Location = new Point(96, 316), Size = new Size(85, 25), Text = "OK" };
            cancelButton = new Button { Location = new Point(187, 316), Size = new Size(85, 25), Text = "キャンセル" };
            okButton.Click += (s, e) => DoOk();
            cancelButton.Click += (s, e) => DialogResult = DialogResult.Cancel;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(284, 353);
            Controls.AddRange(new Control[] { writeLogCheckBox, testLogCheckBox, traceLabel, traceCheckedListBox, okButton, cancelButton });
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "DebugSettingForm";
            Text = "デバッグ設定";
            Load += DebugSettingForm_Load;
        }
    }
}

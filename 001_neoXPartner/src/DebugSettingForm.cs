/*
 * Dialog that edits the static AdbSetting values. Loading reads them from storage and fills the
 * controls; OK copies every control back into AdbSetting and calls Write, while Cancel closes
 * without touching AdbSetting.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 開発用のADB（画面キャプチャ）設定ダイアログ。AdbSetting を読んで表示し、OK で AdbSetting.Write に書く。
    /// </summary>
    public class DebugSettingForm : CommonDialog, IUIAppColorSet
    {
        private Label screencapLabel, pullLabel, pathLabel, widthLabel, heightLabel;
        private TextBox screencapTextBox, pullTextBox, pathTextBox;
        private NumericUpDown widthNumericUpDown, heightNumericUpDown;
        private CheckBox showImgCheckBox;
        private Button okButton, cancelButton;

        public DebugSettingForm()
        {
            InitializeComponent();
        }

        private void DebugSettingForm_Load(object sender, EventArgs e)
        {
            // Read runs before the controls are filled, so each opening of the dialog starts from
            // what Read loads.
            AdbSetting.Read();
            screencapTextBox.Text = AdbSetting.cmd_screencap;
            pullTextBox.Text = AdbSetting.cmd_pullfile;
            pathTextBox.Text = AdbSetting.cmd_screencap_file_path;
            // Setting Value outside the 1 to 10000 range given in InitializeComponent throws
            // ArgumentOutOfRangeException, so stored sizes must stay in that range.
            widthNumericUpDown.Value = AdbSetting.cmd_screencap_width;
            heightNumericUpDown.Value = AdbSetting.cmd_screencap_height;
            showImgCheckBox.Checked = AdbSetting.cmd_isShowImg;
            ResetUI(UIAPPSettingManager.Setting);
        }

        protected override void DoOk()
        {
            AdbSetting.cmd_screencap = screencapTextBox.Text;
            AdbSetting.cmd_pullfile = pullTextBox.Text;
            AdbSetting.cmd_screencap_file_path = pathTextBox.Text;
            AdbSetting.cmd_screencap_width = (int)widthNumericUpDown.Value;
            AdbSetting.cmd_screencap_height = (int)heightNumericUpDown.Value;
            AdbSetting.cmd_isShowImg = showImgCheckBox.Checked;
            // Every field is assigned before Write, so the single write stores the whole dialog.
            AdbSetting.Write();
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Applies the theme colours and styles to each input and button, then the font to the
        /// whole form.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetTextBox(screencapTextBox);
            setting.SetTextBox(pullTextBox);
            setting.SetTextBox(pathTextBox);
            setting.SetNumericUpDown(widthNumericUpDown);
            setting.SetNumericUpDown(heightNumericUpDown);
            setting.SetCheckBox(showImgCheckBox);
            setting.SetButtonAppearance(okButton);
            setting.SetButtonAppearance(cancelButton);
            setting.SetFont(this);
        }

        private void InitializeComponent()
        {
            screencapLabel = new Label { AutoSize = true, Location = new Point(12, 15), Text = "キャプチャコマンド" };
            screencapTextBox = new TextBox { Location = new Point(150, 12), Size = new Size(300, 23) };
            pullLabel = new Label { AutoSize = true, Location = new Point(12, 44), Text = "取得コマンド" };
            pullTextBox = new TextBox { Location = new Point(150, 41), Size = new Size(300, 23) };
            pathLabel = new Label { AutoSize = true, Location = new Point(12, 73), Text = "コピー先フォルダ" };
            pathTextBox = new TextBox { Location = new Point(150, 70), Size = new Size(300, 23) };
            widthLabel = new Label { AutoSize = true, Location = new Point(12, 102), Text = "幅" };
            widthNumericUpDown = new PartnerNumericUpDown { Location = new Point(150, 99), Size = new Size(80, 23), Minimum = 1, Maximum = 10000 };
            heightLabel = new Label { AutoSize = true, Location = new Point(250, 102), Text = "高さ" };
            heightNumericUpDown = new PartnerNumericUpDown { Location = new Point(300, 99), Size = new Size(80, 23), Minimum = 1, Maximum = 10000 };
            showImgCheckBox = new CheckBox { AutoSize = true, Location = new Point(14, 130), Text = "キャプチャを表示する" };
            okButton = new Button { Location = new Point(274, 164), Size = new Size(85, 25), Text = "OK" };
            cancelButton = new Button { Location = new Point(365, 164), Size = new Size(85, 25), Text = "キャンセル" };
            okButton.Click += (s, e) => DoOk();
            cancelButton.Click += (s, e) => DialogResult = DialogResult.Cancel;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(462, 201);
            Controls.AddRange(new Control[] { screencapLabel, screencapTextBox, pullLabel, pullTextBox, pathLabel, pathTextBox, widthLabel, widthNumericUpDown, heightLabel, heightNumericUpDown,
                showImgCheckBox, okButton, cancelButton });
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

/*
 * Asks the user to confirm the target printer before sending. The caller fills msg, id, name, ip
 * and mac, then shows the dialog. Load turns those fields into the prompt and a read-only
 * tab-aligned summary. "Yes" closes with DialogResult.Yes and "No" with DialogResult.No, so the
 * caller must test for Yes, not OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 送信先プリンタの確認ダイアログ。「はい」で DialogResult.Yes を返す。
    /// </summary>
    public class AffirmPrinterForm : CommonDialog, IUIAppColorSet
    {
        /// <summary>
        /// An empty msg makes Load fall back to the default send question.
        /// </summary>
        public string msg = "";
        public string ip = "";
        public string id = "";
        public string name = "";
        public string mac = "";

        private Label msgLabel;
        private TextBox infoTextBox;
        private Button yesButton, noButton;

        public AffirmPrinterForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on Load, so fields changed after the form is shown are not reflected.
        /// </summary>
        private void AffirmPrinterForm_Load(object sender, EventArgs e)
        {
            msgLabel.Text = string.IsNullOrEmpty(msg) ? "次のプリンタに送信します。よろしいですか？" : msg;
            // Tabs line up the values after the labels; an unset field shows as an empty value.
            infoTextBox.Text = string.Format("ID:\t{0}\r\n名前:\t{1}\r\nIP:\t{2}\r\nMAC:\t{3}", id, name, ip, mac);
            ResetUI(UIAPPSettingManager.Setting);
        }

        protected override void DoOk()
        {
            DialogResult = DialogResult.Yes;
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetTextBox(infoTextBox);
            setting.SetButtonAppearance(yesButton);
            setting.SetButtonAppearance(noButton);
            setting.SetFont(this);
        }

        private void InitializeComponent()
        {
            msgLabel = new Label { Location = new Point(12, 9), Size = new Size(320, 36) };
            infoTextBox = new TextBox { Location = new Point(12, 48), Size = new Size(320, 80), Multiline = true, ReadOnly = true };
            yesButton = new Button { Location = new Point(156, 140), Size = new Size(85, 25), Text = "はい" };
            noButton = new Button { Location = new Point(247, 140), Size = new Size(85, 25), Text = "いいえ" };
            yesButton.Click += (s, e) => DoOk();
            noButton.Click += (s, e) => DialogResult = DialogResult.No;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(344, 177);
            Controls.AddRange(new Control[] { msgLabel, infoTextBox, yesButton, noButton });
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "AffirmPrinterForm";
            Text = "プリンタの確認";
            Load += AffirmPrinterForm_Load;
        }
    }
}

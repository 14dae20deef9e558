/*
 * Busy dialog that runs the update-server version check on a worker thread as soon as it is shown,
 * then closes itself with OK. The results are copied into NewVersion, NewExe and FLen only after
 * the await. A false result or an exception clears version and exe, and the exception message is
 * logged. The constructor clears isKeyEnter and isKeyEsc, and the form has no control box.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 更新サーバーに新しいバージョンを問い合わせる間に表示するダイアログ。
    /// 終わると自動で閉じ、失敗したときは NewVersion / NewExe が空のまま。
    /// </summary>
    public class HasNewVersionForm : CommonDialog, IUIAppColorSet
    {
        public string NewVersion { get; private set; } = "";
        public string NewExe { get; private set; } = "";
        public int FLen { get; private set; } = 0;

        private Label msgLabel;
        private ProgressBar progressBar;

        public HasNewVersionForm()
        {
            InitializeComponent();
            isKeyEnter = false;
            isKeyEsc = false;
        }

        private async void HasNewVersionForm_Shown(object sender, EventArgs e)
        {
            string ver = "", exe = "";
            int len = 0;
            // Runs off the UI thread so the marquee bar keeps moving; results go into locals and
            // are published only after the await.
            await Task.Run(() =>
            {
                try
                {
                    UpgradeServer server = new UpgradeServer();
                    if (!server.HasNewVersion(out ver, out exe, out len))
                    {
                        ver = "";
                        exe = "";
                    }
                }
                catch (Exception ex)
                {
                    LogManager.WriteLog("check new version: " + ex.Message, LogType.ProStart, LogLevel.Nor);
                    ver = "";
                    exe = "";
                }
            });
            NewVersion = ver;
            NewExe = exe;
            // FLen takes whatever len the check set, even when ver and exe were cleared.
            FLen = len;
            // Closes the modal dialog; the caller gets OK whether or not a new version was found
            // and must test NewVersion or NewExe.
            DialogResult = DialogResult.OK;
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetFont(this);
        }

        private void InitializeComponent()
        {
            msgLabel = new Label { AutoSize = true, Location = new Point(12, 14), Text = "更新を確認しています..." };
            progressBar = new ProgressBar { Location = new Point(12, 40), Size = new Size(300, 20), Style = ProgressBarStyle.Marquee };
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(324, 74);
            Controls.AddRange(new Control[] { msgLabel, progressBar });
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Name = "HasNewVersionForm";
            Text = "更新の確認";
            Load += (s, e) => ResetUI(UIAPPSettingManager.Setting);
            Shown += HasNewVersionForm_Shown;
        }
    }
}

/*
 * Starts the download as soon as the dialog is shown and runs it on a thread-pool task so the
 * window keeps painting; the server's size events drive the progress bar. Setting DialogResult at
 * the end closes the modal dialog, so the caller reads Succeed after ShowDialog returns.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 更新サーバーからセットアップファイル FileName（Len バイト）を更新用フォルダへダウンロードするダイアログ。
    /// 終わると自動で閉じ、成功したときだけ Succeed が true になる。
    /// </summary>
    public class DownLoadSetupForm : CommonDialog, IUIAppColorSet
    {
        public string FileName { get; set; } = "";
        public int Len { get; set; } = 0;
        public bool Succeed { get; private set; } = false;

        private Label msgLabel;
        private ProgressBar progressBar;

        public DownLoadSetupForm()
        {
            InitializeComponent();
            isKeyEnter = false;
            isKeyEsc = false;
        }

        private async void DownLoadSetupForm_Shown(object sender, EventArgs e)
        {
            bool ok = false;
            // GetFile and the file write run off the UI thread; ok is read only after the await,
            // once the task has finished.
            await Task.Run(() =>
            {
                try
                {
                    UpgradeServer server = new UpgradeServer();
                    server.SendFileSize += Server_SendFileSize;
                    byte[] data = server.GetFile(FileName, Len);
                    // A null or empty result counts as failure and nothing is written.
                    if (data != null && data.Length > 0)
                    {
                        File.WriteAllBytes(PartnerPath.GetUserProgramPathUpgrade() + "\\" + FileName, data);
                        ok = true;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception is logged and leaves ok false, so the dialog closes with
                    // Cancel.
                    LogManager.WriteLog("download setup: " + ex.Message, LogType.ProStart, LogLevel.Nor);
                }
            });
            Succeed = ok;
            DialogResult = ok ? DialogResult.OK : DialogResult.Cancel;
        }

        private void Server_SendFileSize(object sender, UpgradeServer.SendFileEventArgs e)
        {
            // Skipping a zero or negative total avoids dividing by zero.
            if (e.allSize <= 0) return;
            // Example: 512 of 2048 bytes gives 51200 / 2048 = 25; Math.Min caps the result at the
            // bar's Maximum of 100.
            int p = (int)Math.Min(100L, e.sendSize * 100L / e.allSize);
            // The event comes from GetFile, which runs inside Task.Run, so the bar is set through
            // BeginInvoke on the UI thread.
            BeginInvoke(new Action(() => progressBar.Value = Math.Max(0, p)));
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetFont(this);
        }

        private void InitializeComponent()
        {
            msgLabel = new Label { AutoSize = true, Location = new Point(12, 14), Text = "ダウンロードしています..." };
            progressBar = new ProgressBar { Location = new Point(12, 40), Size = new Size(300, 20), Minimum = 0, Maximum = 100 };
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(324, 74);
            Controls.AddRange(new Control[] { msgLabel, progressBar });
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Name = "DownLoadSetupForm";
            Text = "更新";
            Load += (s, e) => ResetUI(UIAPPSettingManager.Setting);
            Shown += DownLoadSetupForm_Shown;
        }
    }
}

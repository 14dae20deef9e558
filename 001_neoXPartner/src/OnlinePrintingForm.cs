/*
 * Shows a progress dialog that prints a caller-supplied list of rows on an online printer and
 * appends a print-history log for each printed page. When the dialog is shown, it reads the
 * settings and checks the connected printer. It then builds one job per row, plus an optional test
 * job, and Print works through that queue from the front, one job at a time. Before each job it
 * asks the operator to change labels whenever the label gid changes. Each job goes through a fresh
 * ComOperatorEx, whose JobPrinting event updates the status text and raises onlinePrintRow, and
 * whose WriteLog event writes the log file. The stop button pauses the queue and later resumes it
 * by calling Print again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace neoXPartner
{
    public class OnlinePrintingForm : CommonDialog, IUIAppColorSet
    {
        /// <summary>
        /// Static, so it is shared by every instance; Print returns at once while it is set and
        /// clears it after its loop ends.
        /// </summary>
        public static bool isPrinting = false;
        private Button stopButton;
        private ProgressBar progressBar1;
        private Label label1;

        /// <summary>
        /// Pause flag checked at the top of each Print loop pass; set and cleared by the stop
        /// button and reset on Load.
        /// </summary>
        private bool stop = false;
        /// <summary>
        /// Filled by the caller before the dialog is shown; InitPrint turns each row into one job,
        /// keeping the list order.
        /// </summary>
        public List<PresetGroupForm.OnlineRow> rows = new List<PresetGroupForm.OnlineRow>();
        /// <summary>
        /// Work queue; a job is removed only after it prints, so a resumed Print starts again at
        /// the first unprinted job.
        /// </summary>
        private List<OnlinePrintJob> printJobs = new List<OnlinePrintJob>();
        private System.ComponentModel.IContainer components = null;

        public OnlinePrintingForm()
        {
            InitializeComponent();
            label1.Text = "";

            // Runs after InitializeComponent because ResetUI styles stopButton, which must already
            // exist.
            ResetUI(UIAPPSettingManager.Setting);
        }

        private void OnlinePrintingForm2_Load(object sender, EventArgs e)
        {
            stop = false;
        }

        private void OnlinePrintingForm2_Shown(object sender, EventArgs e)
        {
            OnlinePrintSetting.Read();

            // An empty printer reply or a printer that is not IsNeo10 closes the dialog without
            // building or printing any job.
            if (!CheckPrinterType())
            {
                Close();
            }
            else
            {
                InitPrint();
                Print();
            }
        }

        private void OnlinePrintingForm2_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Forces two full collections, with finalizers run between them, once the dialog has
            // closed.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        private void OnlinePrintingForm2_FormClosing(object sender, FormClosingEventArgs e)
        {

        }

        /// <summary>
        /// Asks the printer for its info string, returns false when the reply is empty, and
        /// otherwise parses it into PrinterInfo, passes it to the settings and accepts the printer
        /// only if IsNeo10 is true.
        /// </summary>
        bool CheckPrinterType()
        {
            OnlinePrintSetting.Read();

            ComOperatorEx cx = new ComOperatorEx();
            string dr = "";
            cx.GetPrinterInfo(out dr, this);

            if (string.IsNullOrEmpty(dr))
            {
                return false;
            }

            var printerInfo = new PrinterInfo(dr);

            OnlinePrintSetting.GetPrinterInfo(printerInfo);

            return printerInfo.IsNeo10();
        }

        /// <summary>
        /// Builds the queue in row order, so the queue holds exactly one job per row, before any
        /// test job.
        /// </summary>
        void InitPrint()
        {
            label1.Text = "印字準備中";

            int cutStart = 0;
            bool usePresetCut = OnlinePrintSetting.isPresetCut;
            // A negative cutPages forces preset cutting and leaves cutStart at 0; any other value
            // becomes cutStart.
            if (OnlinePrintSetting.cutPages >= 0)
            {
                cutStart = OnlinePrintSetting.cutPages;
            }
            else
            {
                usePresetCut = true;
            }
            printJobs.Clear();
            int pos = 0;
            for (int i = 0; i < rows.Count; i++)
            {
                var r = rows[i];
                string nextlblgid = "";
                // The next row's label gid is passed only without preset cutting, for fixed-size
                // layouts, when cutStart is not 1 and a next row exists; otherwise it stays empty.
                if (!usePresetCut)
                {
                    if (!r.lyt.header.isFreeSize)
                    {
                        if (cutStart != 1 && i < rows.Count - 1)
                        {
                            nextlblgid = rows[i + 1].labelGid;
                        }
                    }
                }
                int lpos = 0;
                // Make reports the position where this job ends in lpos, and that becomes the
                // start position of the next job. With preset cutting every job starts at 0,
                // although pos is still carried forward.
                var job = OnlinePrintJob.Make(r.lyt, r.data, r.pages, nextlblgid, usePresetCut ? 0 : pos, out lpos, cutStart);
                job.rowIndex = r.rowIndex;
                job.isUseCommomSetting = true;
                pos = lpos;
                printJobs.Add(job);
            }

            //試し印字
            bool isTestPrint = false;
            // The test job is added only when at least one row job exists and isPrintTest is set;
            // it uses the last row's layout and goes to the end of the queue.
            if (printJobs.Count > 0)
            {
                if (OnlinePrintSetting.isPrintTest)
                {
                    isTestPrint = true;
                }
            }
            if (isTestPrint)
            {
                OnlinePrintJob testPrintJob = OnlinePrintJob.MakeATestJob(rows[rows.Count - 1].lyt);
                if (testPrintJob != null)
                {
                    printJobs.Add(testPrintJob);
                }
            }

            // The maximum counts the test job too; Print adds one step for every job it removes,
            // whether the job is skipped or printed.
            progressBar1.Maximum = printJobs.Count;
            progressBar1.Minimum = 0;
            progressBar1.Value = 0;
        }

        private void stopButton_Click(object sender, EventArgs e)
        {
            // The state is read from the button caption, so the pause and resume captions must
            // stay exactly as written here.
            if (stopButton.Text == "一時中止")
            {
                // Pausing only sets the flag; the loop stops at its next check, and the queue and
                // the dialog stay as they are.
                stop = true;
                stopButton.Text = "継続";
            }
            else
            {
                stop = false;
                stopButton.Text = "一時中止";

                // Resuming re-enters Print with the remaining queue; if a Print call is still
                // running, the isPrinting guard makes this call return at once.
                Print();
            }
        }

        /// <summary>
        /// Drains the queue until it is empty, paused or failed, and closes the dialog once nothing
        /// is left, which covers both full success and failure. A pause leaves jobs queued, so the
        /// dialog stays open.
        /// </summary>
        void Print()
        {
            if (isPrinting)
            {
                return;
            }
            isPrinting = true;

            // Local to each call, so the first job after a resume never triggers the label-change
            // prompt.
            string lblGid = "";
            while (printJobs.Count > 0)
            {
                if (stop)
                {
                    break;
                }

                var job = printJobs[0];

                // A job with no pages is dropped without printing, but it still advances the
                // progress bar.
                if (job.pages.Count <= 0)
                {
                    printJobs.RemoveAt(0);
                    progressBar1.Value++;
                    continue;
                }

                // The first job only records its label; later jobs compare their first page's gid
                // with it. On a mismatch, the operator is shown the new label's caption before
                // printing continues.
                if (lblGid == "")
                {
                    lblGid = job.pages[0].lblGid;
                }
                else
                {
                    string next = job.pages[0].lblGid;
                    if (lblGid != next)
                    {
                        var lbl = DataCenter.GetData().GetCurrentPartnerData().labelManager.GetLabelByGid(job.pages[0].lblGid);
                        var msg = string.Format("これから異なるラベルを発行します。ラベル「{0}」交換して下さい。", lbl.label.caption);
                        MessageBox.Show(msg, PartnerRes.MessageBoxNotice, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        lblGid = next;
                    }
                }

                if (Print(job))
                {
                    printJobs.RemoveAt(0);

                    progressBar1.Value++;
                }
                else
                {
                    // One failed job discards every remaining job; the emptied queue ends the loop
                    // and the dialog closes.
                    printJobs.Clear();
                }
            }

            isPrinting = false;
            if (printJobs.Count <= 0)
            {
                Close();
            }

        }

        /// <summary>
        /// Raised from Co_JobPrinting with the row index of the job being printed.
        /// </summary>
        public event EventHandler<OnlinePrintEvent> onlinePrintRow;

        /// <summary>
        /// Uses a new ComOperatorEx for each job, wired to this form's handlers. Any exception is
        /// turned into false, which Print treats as a failed job.
        /// </summary>
        bool Print(OnlinePrintJob job)
        {
            try
            {
                var co = new ComOperatorEx();
                co.JobPrinting += Co_JobPrinting;
                co.WriteLog += Co_WriteLog;
                return co.OnlinePrint(job, this);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Handles a log request for one job. It does nothing when no log path is set, and reports
        /// a save failure back through e.cancel and e.msg instead of throwing.
        /// </summary>
        void Co_WriteLog(object sender, ComOperatorEx.OnlinePrintingWriteLogEventArgs e)
        {
            //印字履歴保存
            string logPath = OnlinePrintSetting.printLogPath;
            if (string.IsNullOrEmpty(logPath))
            {
                return;
            }

            var pdata = DataCenter.GetData().GetCurrentPartnerData();

            // Skips jobs whose layout has no positive logId or whose log cannot be found;
            // otherwise it writes one log row per page.
            void Save(OnlinePrintJob job)
            {
                if (job.clyt.owner.header.logId <= 0)
                {
                    return;
                }
                var log = pdata.logManager.GetLog(job.clyt.owner.header.logId);
                if (log == null)
                {
                    return;
                }

                EncodeTransfer et = DataCenter.GetET();
                try
                {
                    job.pages.ForEach(p =>
                    {
                        // Creates the base folder if needed and makes sure its full path ends in a
                        // backslash before the subfolder is appended.
                        string folderPath = logPath;
                        DirectoryInfo di = new DirectoryInfo(folderPath);
                        if (!di.Exists)
                        {
                            di.Create();
                        }
                        folderPath = di.FullName;
                        if (folderPath[folderPath.Length - 1] != '\\')
                        {
                            folderPath += @"\";
                        }

                        // Strips one leading slash and turns forward slashes into backslashes, so
                        // that "/a/b" becomes base\a\b. That folder is also created if missing.
                        string logFPath = log.log.logFileDirectoryName;
                        if (logFPath.Length > 0)
                        {
                            if (logFPath[0] == '/' || logFPath[0] == '\\')
                            {
                                logFPath = logFPath.Substring(1);
                            }
                        }
                        folderPath += logFPath.Replace("/", @"\");
                        if (!Directory.Exists(folderPath))
                        {
                            Directory.CreateDirectory(folderPath);
                        }

                        //設定からデータ作成
                        string storeId = "";
                        bool storeIdFound = false;
                        List<LayoutItemBase> items = job.clyt.items.ToList();
                        foreach (var items_ in items)
                        {
                            Table t = null;
                            bool useTable = false;
                            if (items_.IsDataSource(DataSource.Table))
                            {
                                t = pdata.tableManager.GetTable(items_.itemBase.tableId);
                                if (t != null && t.IsStoreTable())
                                {
                                    if (!items_.itemBase.isNotUserPrinterStoreInfo)
                                    {
                                        useTable = true;
                                    }
                                }
                            }
                            if (items_.IsExtendDataSource(DataSource.Table))
                            {
                                t = pdata.tableManager.GetTable(items_.itemBase.extendTableId);
                                if (t != null && t.IsStoreTable())
                                {
                                    if (!items_.itemBase.isNotUserPrinterStoreInfo)
                                    {
                                        useTable = true;
                                    }
                                }
                            }

                            if (t != null && t.IsStoreTable())
                            {
                                if (useTable)
                                {
                                    if (t != null)
                                    {
                                        if (t.storeInfoSelectIndex >= 0 && t.storeInfoSelectIndex < t.table.Rows.Count)
                                        {
                                            if (t.table.Rows[t.storeInfoSelectIndex][t.header.keyFieldIndex - 1] != null)
                                            {
                                                string st_ = t.table.Rows[t.storeInfoSelectIndex][t.header.keyFieldIndex - 1].ToString();
                                                if (st_ != "")
                                                {
                                                    storeId = st_;
                                                    storeIdFound = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    var ips = items.FirstOrDefault(x => x.IsDataSource(DataSource.Table) && x.IsDataSource(DataSource.Input) && x.itemBase.tableId == t.header.id);
                                    if (ips != null)
                                    {
                                        string st_ = job.clyt.GetItemData(ips, p.presetData, pdata.tableManager, et);
                                        storeId = st_;
                                        storeIdFound = true;
                                        break;
                                    }
                                }
                            }
                        }

                        // Fallback: the selected row's non-empty key of any store table belonging
                        // to the current system, and then the id stored in the settings.
                        if (!storeIdFound)
                        {
                            foreach (var t_ in pdata.tableManager.tables)
                            {
                                if (t_.IsStoreTable() && t_.header.dataSystemId == pdata.currentSystemId)
                                {
                                    if (t_.storeInfoSelectIndex >= 0 && t_.storeInfoSelectIndex < t_.table.Rows.Count)
                                    {
                                        if (t_.table.Rows[t_.storeInfoSelectIndex][t_.header.keyFieldIndex - 1] != null)
                                        {
                                            string st_ = t_.table.Rows[t_.storeInfoSelectIndex][t_.header.keyFieldIndex - 1].ToString();
                                            if (st_ != "")
                                            {
                                                storeId = st_;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            if (storeId == "")
                            {
                                storeId = OnlinePrintSetting.storeId;
                            }
                        }

                        // The file name comes from the log definition and the store id, so pages
                        // that share it are appended to the same file.
                        string now = log.MakeLogFileName(storeId);
                        string path = folderPath + now;
                        string sb = "";
                        // Builds one row from the field list. Type 0 takes the page's value for
                        // the item whose 1-based logFieldNo matches the field, with isUsePrintData
                        // choosing Item2 over Item1. Type 1 writes the page count, type 2 the
                        // store id and type 3 the printer id. The separator goes between fields
                        // only, so three fields with interval 44 give "a,b,c".
                        for (int i = 0; i < log.log.fields.Count; i++)
                        {
                            neoXLogField field = log.log.fields[i];
                            switch (field.logType)
                            {
                                case 0://item
                                    foreach (var item in items)
                                    {
                                        if (item.itemBase.logFieldNo - 1 == i)
                                        {
                                            if (p.onlinePrintLogData.ContainsKey(item.itemBase.id))
                                            {
                                                sb += field.isUsePrintData ?
                                                    p.onlinePrintLogData[item.itemBase.id].Item2 : p.onlinePrintLogData[item.itemBase.id].Item1;
                                            }
                                            break;
                                        }
                                    }
                                    break;
                                case 1://行数
                                    sb += p.printPages.ToString();
                                    break;
                                case 2://店舗ID
                                    sb += storeId;
                                    break;
                                case 3://プリンタID
                                    sb += OnlinePrintSetting.printerId;
                                    break;
                            }

                            if (i != log.log.fields.Count - 1)
                            {
                                sb += Convert.ToChar(log.log.fieldInterval).ToString();
                            }
                        }
                        string str = sb.ToString();

                        // The caption row is written only when the file does not exist yet and
                        // captions are enabled; it uses the same separator and ends with
                        // rowReturnString.
                        if (!File.Exists(path))
                        {
                            if (log.log.isPrintFieldCaptionRow)
                            {
                                using (FileStream w = new FileStream(path, FileMode.Create, FileAccess.Write))
                                {
                                    StringBuilder captSB = new StringBuilder();
                                    for (int i = 0; i < log.log.fields.Count - 1; i++)
                                    {
                                        captSB.Append(log.log.fields[i].caption);
                                        captSB.Append(Convert.ToChar(log.log.fieldInterval));
                                    }

                                    if (log.log.fields.Count > 0)
                                    {
                                        captSB.Append(log.log.fields[log.log.fields.Count - 1].caption);
                                        captSB.Append(log.log.rowReturnString);
                                    }

                                    // Bytes come from the shared EncodeTransfer, so the file uses
                                    // its encoding rather than the .NET default.
                                    w.Write(et.GetBytes(captSB.ToString()), 0, et.GetLength(captSB.ToString()));
                                }
                            }
                        }

                        string last = log.log.rowReturnString;
                        using (FileStream w = new FileStream(path, FileMode.Append, FileAccess.Write))
                        {
                            w.Write(et.GetBytes(str), 0, et.GetLength(str));
                            w.Write(et.GetBytes(last), 0, last.Length);
                        }
                    });
                }
                catch
                {
                    // Any failure on any page is replaced by one fixed message, which reaches
                    // e.msg through the catch below.
                    throw new Exception("印字履歴保存失敗！");
                }
            }

            try
            {
                Save(e.job);
            }
            catch(Exception ex)
            {
                e.cancel = true;
                e.msg = ex.Message;
            }

        }

        /// <summary>
        /// Shows the layout name being printed, and raises onlinePrintRow only when there are
        /// subscribers and the job's row index is not negative.
        /// </summary>
        private void Co_JobPrinting(object sender, ComOperatorEx.OnlinePrintingEventArgs e)
        {
            label1.Text = "印字中：" + e.printLayoutName;

            if (onlinePrintRow != null)
            {
                var ev = new OnlinePrintEvent();
                ev.RowIndex = e.rowIndex;
                if (ev.RowIndex >= 0)
                {
                    onlinePrintRow(this, ev);
                }
            }
        }

        #region IUIAppColorSet

        /// <summary>
        /// Applies the shared colours, the button look and the font; the constructor calls it once
        /// after the controls are created.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            this.BackColor = setting.backColor;
            this.ForeColor = setting.foreColor;

            setting.SetButtonAppearance(stopButton);

            setting.SetFont(this);
        }

        #endregion

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OnlinePrintingForm));
            this.stopButton = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // stopButton
            // 
            resources.ApplyResources(this.stopButton, "stopButton");
            this.stopButton.Name = "stopButton";
            this.stopButton.UseVisualStyleBackColor = true;
            this.stopButton.Click += new System.EventHandler(this.stopButton_Click);
            // 
            // progressBar1
            // 
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.Name = "progressBar1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // OnlinePrintingForm2
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.stopButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "OnlinePrintingForm2";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnlinePrintingForm2_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnlinePrintingForm2_FormClosed);
            this.Load += new System.EventHandler(this.OnlinePrintingForm2_Load);
            this.Shown += new System.EventHandler(this.OnlinePrintingForm2_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }

    /// <summary>
    /// Carries the index of the row now being printed to onlinePrintRow subscribers; it is 0 until
    /// set.
    /// </summary>
    public class OnlinePrintEvent : EventArgs
    {
        public int RowIndex { get { return rowIndex; } set { rowIndex = value; } }
        private int rowIndex = 0;
    }

}

extern alias partner;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using midaTra;
using partner::neoXPartner;
using Xunit;
using Command = partner::neoXPartner.Command;

namespace neoXPartner.Tests
{
    // The printing jobs' outside end: the printer stand-in, a neo10Partner for the server to serve (the hidden
    // server ends when none runs) and the server started again as neoXServer.Start starts it; 001's port set to
    // the stand-in's address by IP, as the com setting keeps it.
    public sealed class PrintRig : IDisposable
    {
        readonly PrinterStandIn printer = new PrinterStandIn();
        readonly string dir = Path.Combine(Path.GetTempPath(), "printRig" + Guid.NewGuid().ToString("N"));
        readonly Process partner;
        bool started;

        public PrintRig()
        {
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("MONO_IOMAP", "all");
            partner = ServerTests.StartPartner(dir);
        }

        // The window's start connected to a server that ended at once (no neo10Partner then); its connect gives up
        // within a minute of the window's start (two pipe waits of 30 s): start the server again once its step is done.
        internal void Start(PartnerWindow w)
        {
            if (started) return;
            started = true;
            Assert.True(ServerTests.WaitFor(() => PartnerWindow.Field<bool>(w.ServerStep, "isDone"), 70000), "the start's connect still waits");
            ServerTests.WaitFor(() => ProcessNames.ByName("neo10PartnerServer").Length == 0, 10000);
            neoXServer.GetServer().Start();
            ComSetting.comType = PrinterComTypeEnum.Socket;
            ComSetting.socketSelect = ComSetting.SocketSelectEnum.IP;
            ComSetting.ip = "127.0.0.1";
            Assert.True(ServerTests.WaitFor(() => neoXServer.GetServer().GetPrinterList(true).Any(p => p.type == neoXPrinterType.PRINTER), 15000), "no printer announced");
        }

        // A command sent straight to the stand-in (as the jobs' own checks would), its reply's texts and data.
        internal static (List<string> texts, List<byte[]> datas) Ask(byte[] cmd)
        {
            byte[] reply = neoXServer.GetServer().SendData(null, cmd, true);
            Command.GetDataFromRtnData(reply, out List<string> texts, out List<byte[]> datas);
            return (texts, datas);
        }

        public void Dispose()
        {
            partner.Kill();
            printer.Dispose();
            ServerTests.WaitFor(() => ProcessNames.ByName("neo10PartnerServer").Length == 0, 10000);
            Directory.Delete(dir, true);
        }
    }

    // The com tab's jobs through the server 002 to the printer stand-in and back.
    [Collection(PartnerWindow.Name)]
    public class PrintJobTests : WindowTests, IClassFixture<PrintRig>
    {
        public PrintJobTests(PartnerWindow w, PrintRig rig) : base(w)
        {
            rig.Start(w);
        }

        MainFormNeoXMethod.Com Com => w.Form.method.com;

        static Layout CurrentLayout(PartnerData pdata) => pdata.layoutManager.GetCurrentLayout();

        [Fact]
        public void SendAllDataPutsTheCurrentDataOnThePrinter()
        {
            PartnerData pdata = w.Fresh();
            w.Run(() => CurrentLayout(pdata).header.caption = "送信ラベル");

            // Alt held: no confirmation; the progress form closes itself.
            w.Modal(() => Com.SendAllData(true));

            string onPrinter = Path.Combine(dir, "onPrinter.lp10");
            File.WriteAllBytes(onPrinter, PrintRig.Ask(Command.UploadData()).datas[0]);
            Assert.Contains(PartnerInit.Read(onPrinter).layoutManager.layouts, l => l.header.caption == "送信ラベル");
        }

        // A button of a dialog by its text (Mono's own dialogs have no names).
        static void ClickText(Form f, string text)
        {
            Dialogs.All(f).OfType<Button>().First(b => b.Text == text).PerformClick();
        }

        // The progress form of a printer call closes itself.
        static void Go(Form f)
        {
            Assert.Equal("SendDataForm", f.GetType().Name);
        }

        static int PrintedJobs()
        {
            string info = PrintRig.Ask(Command.GetSystemAllInfor()).texts[0];
            int at = info.IndexOf("印字ジョブ");
            return int.Parse(new string(info.Substring(at).SkipWhile(c => !char.IsDigit(c)).TakeWhile(char.IsDigit).ToArray()));
        }

        // One preset row numbered 1 in the current layout.
        void PresetRowOne()
        {
            w.Run(() =>
            {
                PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
                Preset pst = pdata.presetManager.GetPreset(CurrentLayout(pdata).header.id);
                pst.data.Rows[0]["PresetNo"] = "1";
                w.Form.GetPresetControl().LoadPreset(pst);
            });
        }

        [Fact]
        public void PortChosenFromTheFoundPrintersIsWrittenAndReadBack()
        {
            string file = PartnerPath.GetUserProgramConfigPathS().Replace('\\', '/') + "/" + ComSetting.file_zip;
            byte[] before = File.Exists(file) ? File.ReadAllBytes(file) : null;
            ComSetting.prev_mac = "";
            try
            {
                // The dialog lists the printers 002 found; MAC chosen, the first (the stand-in) selected, OK.
                w.Modal(() => Com.SetPort(w.Form), f =>
                {
                    PartnerWindow.Find<RadioButton>(f, "macRadioButton").Checked = true;
                    PartnerWindow.Click(f, "okbutton");
                });
                ComSetting.mac = "";
                ComSetting.socketSelect = ComSetting.SocketSelectEnum.IP;
                ComSetting.Read();
                Assert.Equal((PrinterComTypeEnum.Socket, ComSetting.SocketSelectEnum.MAC, "00:11:22:33:44:55", ""),
                    (ComSetting.comType, ComSetting.socketSelect, ComSetting.mac, ComSetting.ip));
            }
            finally
            {
                if (before != null) File.WriteAllBytes(file, before); else File.Delete(file);
                ComSetting.socketSelect = ComSetting.SocketSelectEnum.IP;
                ComSetting.ip = "127.0.0.1";
            }
        }

        [Fact]
        public void GetPrinterDataOpensWhatThePrinterHolds()
        {
            PartnerData pdata = w.Fresh();
            EncodeTransfer et = DataCenter.GetET();
            string file = Path.Combine(dir, "printer.lp10");
            w.Run(() =>
            {
                CurrentLayout(pdata).header.caption = "プリンタのラベル";
                pdata.ToNeoXData(et, false).WriteToNeoXFile(et).Write(file, et);
                CurrentLayout(pdata).header.caption = "手元";
            });
            PrintRig.Ask(Command.SendAllData(File.ReadAllBytes(file)));

            w.Modal(() => Com.GetPrinterData());

            PartnerData got = w.Run(() => DataCenter.GetData().GetCurrentPartnerData());
            Assert.NotSame(pdata, got);
            Assert.Equal("プリンタのラベル", CurrentLayout(got).header.caption);
            w.Fresh();
        }

        // The printer options' printer side: the options dialog's get reads both sets the printer holds into the tree (the current
        // set, then the factory set when chosen).
        [Fact]
        public void PrinterOptionsGotFromThePrinterFillTheTree()
        {
            PrintRig.Ask(Command.SetCurrentOptions("[{\"type\":\"" + PrinterSettingItem.typeText_DecimalOption + "\",\"menuName\":\"Rate\",\"id\":\"A101\",\"value\":12.5,\"length\":4,\"max\":99}]"));
            PrintRig.Ask(Command.SetFactoryOptions("[{\"type\":\"" + PrinterSettingItem.typeText_GroupOption + "\",\"menuName\":\"Shop\",\"groupId\":1}]"));
            Form options = null;
            Func<string[]> tree = () => PartnerWindow.Find<TreeView>(options, "optionTreeView").Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
            string[] current = null, factory = null;
            using (new Edition(ProgramAddVer.Dev))
                w.Modal(() => PartnerWindow.Click(Ribbon.dev, "printerSettingButton"),
                    f => { options = f; Dialogs.ClickLater(f, "getButton"); },
                    Go,
                    f =>
                    {
                        current = tree();
                        PartnerWindow.Find<ComboBox>(options, "typeComboBox").SelectedIndex = 1;
                        factory = tree();
                        ClickText(f, "OK");
                        Dialogs.ClickLater(options, "closeButton");
                    });
            Assert.Equal(new[] { "Rate" }, current);
            Assert.Equal(new[] { "Shop" }, factory);
        }

        [Fact]
        public void OnlinePrintOfOnePresetSendsAJob()
        {
            w.Fresh();
            PresetRowOne();
            int before = PrintedJobs();

            // Confirmed with Enter in the pages box (its PreProcessMessage, then the dialog's keys), as with OK.
            w.Modal(() => Com.OnlinePrintSinglePreset(), f =>
            {
                NumericUpDown pages = PartnerWindow.Find<NumericUpDown>(f, "pagesNumericUpDown");
                pages.Focus();
                Assert.True(PartnerWindow.PreProcess(pages, PartnerWindow.WM_KEYDOWN, (int)Keys.Enter));
            }, Go);

            Assert.Equal(before + 1, PrintedJobs());
        }

        [Fact]
        public void BatchOnlinePrintSendsEveryPresetRow()
        {
            w.Fresh();
            PresetRowOne();
            int before = PrintedJobs();

            w.Modal(() => w.Form.method.presetEdit.ManagerPreset(true), f =>
            {
                // The page count typed into the list's pages column (a row without one is not printed).
                PartnerWindow.Field<AllPresetDataTable>(f, "preset").data.Rows[0]["PGS"] = "2";
                PartnerWindow.Click(f, "printAllButton");
                f.Close();
            });

            Assert.Equal(before + 1, PrintedJobs());
        }

        [Fact]
        public void PrinterLogsAreSavedToTheChosenFolderThenCleared()
        {
            PartnerData pdata = w.Fresh();
            EncodeTransfer et = DataCenter.GetET();
            string file = Path.Combine(dir, "logs.lp10");
            w.Run(() =>
            {
                neoXData nd = pdata.ToNeoXData(et, false);
                neoXFreeFile log = new neoXFreeFile { data = System.Text.Encoding.ASCII.GetBytes("2026,1,print") };
                log.header.fileName = "logs/print.csv";
                nd.freeFiles.Add(log);
                nd.WriteToNeoXFile(et).Write(file, et);
            });
            PrintRig.Ask(Command.SendAllData(File.ReadAllBytes(file)));
            string logs = Path.Combine(dir, "saved");
            Directory.CreateDirectory(logs);
            string keep = MainSetting.logsPath;
            MainSetting.logsPath = logs;
            try
            {
                w.Modal(() => Com.GetPrinterLog(), Go, f => ClickText(f, "OK"), Go);
            }
            finally { MainSetting.logsPath = keep; }

            Assert.Equal("2026,1,print", File.ReadAllText(Path.Combine(logs, "logs", "print.csv")));
            Assert.Empty(PrintRig.Ask(Command.ReadLogs()).datas[0]);
        }

        [Fact]
        public void PrinterInfoShowsWhatThePrinterTells()
        {
            string shown = null;
            w.Modal(() => Com.GetPrinterInfo(w.Form), Go, f =>
            {
                shown = Dialogs.All(f).OfType<TextBox>().Single().Text;
                ClickText(f, "閉じる");
            });
            Assert.Contains("PID0001", shown);
        }

        [Fact]
        public void MaintenanceLogAddedIsListedBack()
        {
            bool added = false;
            w.Modal(() => added = Com.AddMaintLog(7, "ヘッド清掃", w.Form), Go);
            Assert.True(added);

            string[] row = null;
            w.Modal(() => Com.GetMaintLog(), Go, f =>
            {
                DataGridView grid = Dialogs.All(f).OfType<DataGridView>().Single();
                row = grid.Rows[grid.RowCount - 1].Cells.Cast<DataGridViewCell>().Select(c => c.Value?.ToString()).ToArray();
                f.Close();
            });
            Assert.Equal("7", row[0]);
            Assert.Equal("ヘッド清掃", row[3]);
        }

        // Online print of three rows of a two-page layout on a label that may be cut, cut every 3 pages, the jobs
        // joined as the online print form joins them (each job starts where the last one left its count): the cut
        // falls mid-entry in the second job, so the third job's two pages end the next run of 3 and it cuts after them.
        [Fact]
        public void TwoPageOnlinePrintCarriesTheCutIntervalIntoTheNextJob()
        {
            PartnerData pdata = w.Fresh();
            List<OnlinePrintJob> jobs = w.Run(() =>
            {
                ChildLayout clyt = CurrentLayout(pdata).GetChildLayout(StockParam.ChildLayoutStockType.Normal);
                clyt.header.isTowPages = true;
                neoXLabel label = clyt.GetLabel().label;
                label.isForbidCut = false;
                string gid = label.gid;
                List<OnlinePrintJob> made = new List<OnlinePrintJob>();
                int pos = 0;
                for (int i = 0; i < 3; i++)
                {
                    made.Add(OnlinePrintJob.Make(clyt, new Dictionary<string, string>(), 1, gid, pos, out int lpos, 3));
                    pos = lpos;
                }
                return made;
            });
            Assert.Equal(CutMode.Cut_None, jobs[0].pages[0].cut2);
            Assert.Equal(CutMode.Cut_1, jobs[1].pages[0].cut1);
            Assert.Equal(CutMode.Cut_1, jobs[2].pages[0].cut2);
        }

        // A LAN printer chosen with the keyboard in the printer list stays chosen through the list's refresh (every
        // second), and OK takes it (the refresh selected the stored MAC's row again, and OK took that printer).
        [Fact]
        public void LanPrinterChosenWithTheKeyboardIsTheOneTaken()
        {
            const string stored = "00:11:22:33:44:55", other = "00:11:22:33:44:66";
            // A second printer on the LAN, announcing itself from an address of its own.
            bool announce = true;
            Thread second = new Thread(() =>
            {
                using (var udp = new System.Net.Sockets.UdpClient(new System.Net.IPEndPoint(System.Net.IPAddress.Parse("127.0.0.2"), 0)))
                {
                    byte[] msg = System.Text.Encoding.UTF8.GetBytes("neo10,1.0.0,1,PID0002,SecondPrinter," + other + ",1,0");
                    while (announce)
                    {
                        udp.Send(msg, msg.Length, new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, 54321));
                        Thread.Sleep(500);
                    }
                }
            }) { IsBackground = true };
            second.Start();
            try
            {
                Assert.True(ServerTests.WaitFor(() => neoXServer.GetServer().GetPrinterList(true).Count(p => p.flag == 1 && p.type == neoXPrinterType.PRINTER) == 2, 15000), "no second printer");
                using (SelectLanPrinter lp = new SelectLanPrinter { mac = stored })
                {
                    w.Modal(() => lp.ShowDialog(w.Form), f => new Thread(() =>
                    {
                        DataGridView grid = PartnerWindow.Find<DataGridView>(f, "printerdataGridView");
                        ServerTests.WaitFor(() => w.Run(() => grid.RowCount) == 2, 5000);
                        int row = w.Run(() => PartnerWindow.Field<List<midaTra.neoXPrinter>>(lp, "printList").FindIndex(p => p.mac == stored));
                        System.Drawing.Point cell = w.Run(() => grid.PointToScreen(grid.GetCellDisplayRectangle(0, row, false).Location));
                        // The stored printer's row clicked, then the other row reached with an arrow key.
                        PartnerWindow.Xdo($"mousemove {cell.X + 5} {cell.Y + 5} click 1 sleep 0.5 key " + (row == 0 ? "Down" : "Up"));
                        Thread.Sleep(2500);
                        w.Run(() => PartnerWindow.Click(f, "okbutton"));
                    }).Start());
                    Assert.Equal(other, lp.mac);
                }
            }
            finally
            {
                announce = false;
                second.Join();
            }
        }
    }
}

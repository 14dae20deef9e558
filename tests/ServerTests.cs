using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using midaTra;
using Xunit;

// The server tests start processes named neo10Partner and neo10PartnerServer and bind UDP 54321; the upgrade
// tests wait for neo10Partner to end: run the test classes one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace neoXPartner.Tests
{
    // The printer stand-in (stubs/printer) on 127.0.0.1: socket port 10088 and the adb-forwarded ports 10086+n.
    public sealed class PrinterStandIn : IDisposable
    {
        readonly Process printer;

        public PrinterStandIn()
        {
            string exe = Path.Combine(ServerTests.binDir, "neo10PrinterStub.exe");
            printer = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" -tcp 10086-") { UseShellExecute = false, RedirectStandardOutput = true });
            printer.StandardOutput.ReadLine();
        }

        public void Dispose()
        {
            printer.Kill();
        }
    }

    // 002: the server as 001 starts it (partnerServer.Start: hidden, -usbprinter/-socketprinter, 001's log switch)
    // and the client partnerServer talking to it over the pipes, with the printer and adb stand-ins.
    public class ServerTests : IClassFixture<PrinterStandIn>, IDisposable
    {
        internal static readonly string binDir = Path.GetDirectoryName(typeof(partnerServer).Assembly.Location);
        readonly string dir = Path.Combine(Path.GetTempPath(), "serverTest" + Guid.NewGuid().ToString("N"));
        readonly partnerServer client = new partnerServer();
        Process partner, server;

        public ServerTests()
        {
            Directory.CreateDirectory(dir);
            // The programs build paths with '\'; Mono maps them to folders.
            Environment.SetEnvironmentVariable("MONO_IOMAP", "all");
        }

        public void Dispose()
        {
            client.Dispose();
            if (partner != null && !partner.HasExited) partner.Kill();
            // The server the test started ends with its neo10Partner; else it is ended here.
            if (server != null && !WaitFor(() => ProcessNames.ByName("neo10PartnerServer").All(p => p.Id != server.Id), 10000))
                server.Kill();
            Directory.Delete(dir, true);
        }

        // 001 itself: a process whose main assembly is neo10Partner.exe, here a copy of the upgrader in dir that waits
        // while a neo10Partner (itself) runs, until killed.
        internal static Process StartPartner(string dir)
        {
            string partnerExe = Path.Combine(dir, "neo10Partner.exe");
            File.Copy(typeof(Upgrade.UpgradeControl).Assembly.Location, partnerExe);
            return Process.Start(new ProcessStartInfo(partnerExe, "\"" + Path.Combine(dir, "none") + "\"") { UseShellExecute = false });
        }

        // The server as 001 starts it (the one server running) for the test's neo10Partner, connected unless told.
        void StartServer(bool usb, bool socket, string arg = "", bool connect = true)
        {
            partner = StartPartner(dir);
            client.Start(usb, socket, arg);
            Assert.True(WaitFor(() => (server = ProcessNames.ByName("neo10PartnerServer").SingleOrDefault()) != null, 10000));
            if (connect) Within(() => client.Connect());
        }

        // Polls done until it holds or ms have passed (the tests that start processes share it).
        internal static bool WaitFor(Func<bool> done, int ms)
        {
            for (int i = 0; i < ms / 100 && !done(); i++)
                Thread.Sleep(100);
            return done();
        }

        // A client call that gets no reply blocks for ever: fail instead.
        static T Within<T>(Func<T> call, int ms = 40000)
        {
            Task<T> t = Task.Run(call);
            Assert.True(t.Wait(ms), "no reply from the server");
            return t.Result;
        }

        static void Within(Action call)
        {
            Within(() => { call(); return 0; });
        }

        neoXPrinter FirstPrinter(bool socket, neoXPrinterType type)
        {
            neoXPrinter found = null;
            Assert.True(WaitFor(() => (found = Within(() => client.GetPrinters(socket)).FirstOrDefault(p => p.type == type)) != null, 10000));
            return found;
        }

        byte[] Send(neoXPrinter printer, byte[] frame, bool hasRst)
        {
            string err = null;
            byte[] reply = Within(() => client.SendCmd(printer, frame, hasRst, out err));
            Assert.Equal("", err);
            return reply;
        }

        static string ReplyText(byte[] reply)
        {
            Command.GetDataFromRtnData(reply, out var texts, out var datas);
            return texts[0];
        }

        static byte[] Frame(string cmd)
        {
            using (PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer())
            {
                pb.WriteByte(Command.STX);
                pb.WriteByteArray(Encoding.UTF8.GetBytes(cmd), false);
                pb.WriteByte(Command.ETX);
                pb.Position = 0;
                return pb.ReadByteArrayToTail();
            }
        }

        [Fact]
        public void HiddenServerRunsWhileNeo10PartnerRunsAndEndsAfterIt()
        {
            StartServer(true, true);
            Thread.Sleep(1500);
            Assert.Single(ProcessNames.ByName("neo10PartnerServer"));

            partner.Kill();
            Assert.True(WaitFor(() => ProcessNames.ByName("neo10PartnerServer").Length == 0, 10000));
        }

        [Fact]
        public void SocketPrinterListHoldsTheAnnouncingPrinter()
        {
            StartServer(true, true);
            neoXPrinter p = FirstPrinter(true, neoXPrinterType.Socket);
            Assert.Equal(("127.0.0.1", 10088, "FakePrinter", "00:11:22:33:44:55", 1, "PID0001"), (p.address, p.port, p.name, p.mac, p.flag, p.printerId));
        }

        [Fact]
        public void UsbPrinterListHoldsTheAdbDeviceAndOnlyIt()
        {
            StartServer(true, false);
            neoXPrinter p = FirstPrinter(false, neoXPrinterType.USB);
            Assert.Equal(("FAKE1", "neo10X"), (p.address, p.name));
            Assert.DoesNotContain(Within(() => client.GetPrinters(false)), x => x.type == neoXPrinterType.Socket);
        }

        [Fact]
        public void SendToPrinterWithoutReplyThenUploadReturnsWhatWasDownloaded()
        {
            StartServer(true, true);
            neoXPrinter p = FirstPrinter(true, neoXPrinterType.Socket);
            byte[] file = Enumerable.Range(0, 300000).Select(i => (byte)(i * 7)).ToArray();

            Assert.Equal(new byte[] { Command.STX, Command.ETX }, Send(p, Command.SendAllData(file), false));
            Command.GetDataFromRtnData(Send(p, Frame("UploadData"), true), out var texts, out var datas);
            Assert.Equal(file, datas[0]);
        }

        [Fact]
        public void SendToUsbPrinterGoesThroughTheAdbForward()
        {
            StartServer(true, true);
            neoXPrinter p = FirstPrinter(false, neoXPrinterType._HID);
            Assert.Contains("PID0001", ReplyText(Send(p, Frame("GetAllInfo"), true)));
            Assert.Contains("PID0001", ReplyText(Send(p, Frame("GetInfo"), true)));
        }

        [Fact]
        public void StartSocketAndUsbPrinterSwitchDiscovery()
        {
            StartServer(true, true);
            FirstPrinter(true, neoXPrinterType.Socket);

            Within(() => client.SetPrinterType(false, false));
            Assert.Empty(Within(() => client.GetPrinters(false)));

            Within(() => client.SetPrinterType(true, true));
            FirstPrinter(false, neoXPrinterType.USB);
            FirstPrinter(false, neoXPrinterType.Socket);
        }

        [Fact]
        public void NamedPipeArgumentNamesTheListenPipe()
        {
            StartServer(false, true, " -namedpipe neo10ServerTest", false);
            using (var pipe = new NamedPipeClientStream("neo10ServerTest"))
                pipe.Connect(30000);
            using (var pipe = new NamedPipeClientStream("midaTra"))
                Assert.Throws<TimeoutException>(() => pipe.Connect(1000));
        }

        [Fact]
        public void WriteLogArgumentWritesTheServersLog()
        {
            string logDir = PartnerPath.GetUserProgramLogPath().Replace('\\', '/');
            DateTime start = DateTime.Now.AddSeconds(-1);
            string[] before = Directory.Exists(logDir) ? Directory.GetFiles(logDir) : new string[0];
            try
            {
                StartServer(false, true, " /writelog");
                Within(() => client.GetPrinters(true));

                Assert.Contains(Directory.GetFiles(logDir, "*_server*.txt"),
                    f => File.GetLastWriteTime(f) >= start && File.ReadAllText(f).Contains("get printer list...start"));
            }
            finally
            {
                // The logs of this run go once its server has ended with its neo10Partner.
                partner?.Kill();
                WaitFor(() => server == null || server.HasExited, 10000);
                foreach (string f in Directory.GetFiles(logDir).Except(before)) File.Delete(f);
            }
        }

        [Fact]
        public void OpenFileWallOpensUdpPort54321InEveryProfileThenEnds()
        {
            Process server = Process.Start(new ProcessStartInfo(Path.Combine(binDir, "neo10PartnerServer.exe"), "-openFileWall") { UseShellExecute = false, RedirectStandardOutput = true });
            string output = server.StandardOutput.ReadToEnd();
            Assert.True(server.WaitForExit(10000));
            Assert.Equal(3, output.Split('\n').Count(l => l.Contains("open NET_FW_IP_PROTOCOL_UDP port 54321 for neo10PartnerServer")));
        }

        [Fact]
        public void TrayMenuStartsStopsRestartsOpensTheWindowsAndExits()
        {
            // As ReadArgsRun leaves them without -h and without printer flags.
            ProgramStart.isShowMainForm = true;
            PartnerServer.useUsbPrinter = true;
            PartnerServer.useSocketPrinter = true;
            var form = new MainForm();
            Action<string> click = name => form.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
            // A modal window opened from the menu is closed by this timer with the given button once it shows.
            Action<Type, string> closeWith = (type, button) =>
            {
                var timer = new System.Windows.Forms.Timer { Interval = 300 };
                timer.Tick += (s, e) =>
                {
                    Form open = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType() == type);
                    if (open == null) return;
                    timer.Stop();
                    open.Controls.OfType<Button>().First(b => b.Text == button).PerformClick();
                };
                timer.Start();
            };

            click("startToolStripMenuItem_Click");
            Assert.True(PartnerServer.isRunning);
            click("stopToolStripMenuItem_Click");
            Assert.False(PartnerServer.isRunning);
            click("restartToolStripMenuItem_Click");
            Assert.True(PartnerServer.isRunning);

            closeWith(typeof(ServerManagerForm), "Close");
            click("managerToolStripMenuItem_Click");
            string config = PartnerPath.GetUserProgramConfigPathS() + @"\Program.config";
            using (new ConfigFiles("Program.config"))
            {
                // Deleted first, so the file found after is the one the dialog's OK wrote.
                File.Delete(config);
                closeWith(typeof(SettingForm), "OK");
                click("settingToolStripMenuItem_Click");
                Assert.True(File.Exists(config));
            }

            click("exitServerToolStripMenuItem_Click");
            Assert.False(PartnerServer.isRunning);
            Assert.True(form.IsDisposed);
        }

        // Pipe frames: complete when they end in ETX, or when the int32 after the first BN equals the bytes after it
        // less ETX; a lone 0 (failure) or nothing is complete too.
        [Theory]
        [InlineData(new byte[] { }, true)]
        [InlineData(new byte[] { 0 }, true)]
        [InlineData(new byte[] { 1, 2, 0x47, 3 }, true)]
        [InlineData(new byte[] { 1, 2, 0x47 }, false)]
        [InlineData(new byte[] { 1, 2, 0x1A, 2, 0, 0, 0, 9, 9, 3 }, true)]
        [InlineData(new byte[] { 1, 2, 0x1A, 2, 0, 0, 0, 9, 3 }, false)]
        [InlineData(new byte[] { 1, 2, 0x1A, 2, 0 }, false)]
        public void PipeFrameIsCompleteWhenWhole(byte[] frame, bool complete)
        {
            Assert.Equal(complete, ComPartnerData.IsReadComplete(frame));
        }

        // Printer replies: STX [US text | US BN len data]* ETX; STX ETX is a reply with no data.
        [Theory]
        [InlineData(new byte[] { 2, 3 }, true)]
        [InlineData(new byte[] { 2, 0x1F, 0x4F, 0x4B, 3 }, true)]
        [InlineData(new byte[] { 2, 0x1F, 0x4F, 0x4B }, false)]
        [InlineData(new byte[] { 2, 0x1F, 0x1A, 1, 0, 0, 0, 7, 3 }, true)]
        [InlineData(new byte[] { 2, 0x1F, 0x1A, 2, 0, 0, 0, 7, 3 }, false)]
        [InlineData(new byte[] { 0x1F, 3 }, false)]
        public void PrinterReplyIsCompleteWhenWhole(byte[] reply, bool complete)
        {
            Assert.Equal(complete, CommandDataEnd.Check(reply));
        }
    }
}

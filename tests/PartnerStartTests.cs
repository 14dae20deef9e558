extern alias partner;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using partner::neoXPartner;
using Xunit;

namespace neoXPartner.Tests
{
    // The X windows of the display (Mono gives each control a window named by its Text): their names, and the
    // close request a window manager sends.
    static class XWindows
    {
        [DllImport("libX11")] static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11")] static extern int XCloseDisplay(IntPtr d);
        [DllImport("libX11")] static extern IntPtr XDefaultRootWindow(IntPtr d);
        [DllImport("libX11")] static extern int XQueryTree(IntPtr d, IntPtr w, out IntPtr root, out IntPtr parent, out IntPtr children, out int n);
        [DllImport("libX11")] static extern int XFetchName(IntPtr d, IntPtr w, out IntPtr name);
        [DllImport("libX11")] static extern int XFree(IntPtr p);
        [DllImport("libX11")] static extern IntPtr XInternAtom(IntPtr d, string name, bool onlyIfExists);
        [DllImport("libX11")] static extern int XSendEvent(IntPtr d, IntPtr w, bool propagate, IntPtr mask, long[] ev);
        [DllImport("libX11")] static extern int XSync(IntPtr d, bool discard);
        [DllImport("libX11")] static extern IntPtr XSetErrorHandler(ErrorHandler handler);
        [DllImport("libX11", EntryPoint = "XSetErrorHandler")] static extern IntPtr XSetErrorHandler(IntPtr handler);
        delegate int ErrorHandler(IntPtr d, IntPtr error);
        static readonly ErrorHandler ignore = (d, e) => 0;

        // Top-level window -> names of it and all its descendants. A window may go while it is read: Xlib's own
        // error handler would end the process, so errors are ignored meanwhile.
        internal static Dictionary<IntPtr, List<string>> Names()
        {
            IntPtr d = XOpenDisplay(IntPtr.Zero);
            IntPtr before = XSetErrorHandler(ignore);
            var tops = new Dictionary<IntPtr, List<string>>();
            foreach (IntPtr top in Children(d, XDefaultRootWindow(d)))
                Collect(d, top, tops[top] = new List<string>());
            XSync(d, false);
            XSetErrorHandler(before);
            XCloseDisplay(d);
            return tops;
        }

        static IntPtr[] Children(IntPtr d, IntPtr w)
        {
            if (XQueryTree(d, w, out _, out _, out IntPtr list, out int n) == 0) return new IntPtr[0];
            IntPtr[] children = new IntPtr[n];
            if (n > 0) { Marshal.Copy(list, children, 0, n); XFree(list); }
            return children;
        }

        static void Collect(IntPtr d, IntPtr w, List<string> names)
        {
            if (XFetchName(d, w, out IntPtr name) != 0) { names.Add(Marshal.PtrToStringAnsi(name)); XFree(name); }
            foreach (IntPtr c in Children(d, w)) Collect(d, c, names);
        }

        internal static void Close(IntPtr top)
        {
            IntPtr d = XOpenDisplay(IntPtr.Zero);
            // XClientMessageEvent: type, serial, send_event, display, window, message_type, format, data.
            long[] ev = new long[24];
            ev[0] = 33; ev[2] = 1; ev[3] = (long)d; ev[4] = (long)top;
            ev[5] = (long)XInternAtom(d, "WM_PROTOCOLS", false); ev[6] = 32;
            ev[7] = (long)XInternAtom(d, "WM_DELETE_WINDOW", false);
            XSendEvent(d, top, false, IntPtr.Zero, ev);
            XCloseDisplay(d);
        }
    }

    // 001 started as its users start it (Program.Main of the built exe), each with its own user folder.
    public class PartnerStartTests : IDisposable
    {
        static readonly string exe = Path.Combine(Path.GetDirectoryName(typeof(DataCenter).Assembly.Location), "neo10Partner.exe");
        readonly string dir = Path.Combine(Path.GetTempPath(), "partnerStart" + Guid.NewGuid().ToString("N"));
        readonly List<Process> started = new List<Process>();

        string UserDir => Path.Combine(dir, "config", "dalvenex", "neo10Partner");

        public PartnerStartTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            foreach (Process p in started.Where(p => !p.HasExited)) p.Kill();
            // A child 001 started itself (clearUDFont) may still be writing there.
            ServerTests.WaitFor(() => { try { Directory.Delete(dir, true); return true; } catch (IOException) { return false; } }, 10000);
        }

        Process Start(string args)
        {
            var psi = new ProcessStartInfo(exe, args) { UseShellExecute = false };
            psi.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(dir, "config");
            Process p = Process.Start(psi);
            started.Add(p);
            return p;
        }

        // A command mode ends by itself and removes its run folder (Program/<guid>).
        void EndsClean(Process p)
        {
            Assert.True(p.WaitForExit(30000), "still running");
            Assert.Empty(Directory.GetDirectories(Path.Combine(UserDir, "Program")));
        }


        [Fact]
        public void ClearUDFontDeletesThatFolderAndEnds()
        {
            string fonts = Path.Combine(dir, "TF", Guid.NewGuid().ToString());
            Directory.CreateDirectory(fonts);
            File.WriteAllText(Path.Combine(fonts, "1.fnt"), "");

            EndsClean(Start("clearUDFont \"" + fonts + "\""));
            Assert.False(Directory.Exists(fonts));
        }

        // The font check child takes the fonts from the pool of the starting 001 (here the test) over the pipe,
        // answers for each and ends; /writelog gives it its own log.
        [Fact]
        public void CheckFontChecksThePoolsFontsOverThePipeLogsAndEnds()
        {
            string font = new InstalledFontCollection().Families.First().Name;
            CheckFont.fonts = new List<string> { font };
            CheckFontPool.fontsOk = new List<string>();
            CheckFontPool.fontsErr = new List<string>();
            string pipe = CheckFontPool.CallCheckFont();

            EndsClean(Start("checkFont " + pipe + " /writelog"));
            Assert.Equal(new[] { font }, CheckFontPool.fontsOk);
            string log = File.ReadAllText(Directory.GetFiles(Path.Combine(UserDir, "logs"), "*_checkFont_" + pipe + ".txt").Single());
            Assert.Contains("start font: " + font, log);
            Assert.Contains("END exe", log);
        }

        [Fact]
        public void CreateFontEnds()
        {
            EndsClean(Start("createFont " + CreateFontPool.CallCreateFont()));
        }

        // Started with noAutoSaveMsg it recovers an autosaved file without asking; started with a .lp10 path it
        // opens that file. Each time the main window shows the ribbon, the label view of the file's layout and
        // the preset grid, the server runs, and closing the window ends 001 through its shutdown.
        [Fact]
        public void MainWindowOpensWithRibbonAndServerAndCloses()
        {
            EncodeTransfer et = PartnerInit.Start();
            foreach (string caption in new[] { "RecoveredLabel", "OpenedLabel" })
            {
                ChildLayout chl = PartnerInit.NewLabel(out PartnerData pdata);
                chl.owner.header.caption = caption;
                bool recover = caption == "RecoveredLabel";
                string file = recover ? Path.Combine(UserDir, "rec", Guid.NewGuid() + ".lp10") : Path.Combine(dir, "open.lp10");
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                pdata.ToNeoXData(et).WriteToNeoXFile(et).Write(file, et);
                string logs = Path.Combine(UserDir, "logs");
                if (Directory.Exists(logs)) Directory.Delete(logs, true);

                int[] servers = midaTra.ProcessNames.ByName("neo10PartnerServer").Select(s => s.Id).ToArray();
                Process p = Start((recover ? "noAutoSaveMsg" : "\"" + file + "\"") + " /writelog");
                KeyValuePair<IntPtr, List<string>> main = default;
                Assert.True(ServerTests.WaitFor(() => (main = XWindows.Names().FirstOrDefault(w => w.Value.Contains(caption))).Value != null, 120000), "no window with " + caption);
                Assert.Contains("メニュー", main.Value);
                Assert.Contains("ultraGrid1", main.Value);
                Assert.NotEmpty(midaTra.ProcessNames.ByName("neo10PartnerServer"));
                // The server it started (none when one already ran) ends with it.
                Process[] server = midaTra.ProcessNames.ByName("neo10PartnerServer").Where(s => !servers.Contains(s.Id)).ToArray();

                XWindows.Close(main.Key);
                Assert.True(p.WaitForExit(30000), "still running after close");
                // Its last act starts a hidden clearUDFont child for this run's UD font folder.
                Assert.True(ServerTests.WaitFor(() => Directory.GetDirectories(Path.Combine(UserDir, "TF")).Length == 0
                    && Directory.GetDirectories(Path.Combine(UserDir, "Program")).Length == 0, 20000), "user folders left");
                Assert.True(ServerTests.WaitFor(() => server.All(s => s.HasExited), 20000), "server still running");
                string log = Directory.GetFiles(logs).Select(File.ReadAllText).Single(l => l.Contains("Start Form"));
                Assert.Contains("neo10Server...End", log);
                Assert.Contains("neo10Server stop", log);
            }
        }
    }
}

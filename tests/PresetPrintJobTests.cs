extern alias partner;
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using partner::neoXPartner;
using Xunit;

namespace neoXPartner.Tests
{
    // Job 62: the preset list printed on a printer, through a private CUPS spooler (Mono prints through libcups).
    [Collection(PartnerWindow.Name)]
    public class PresetPrintJobTests : WindowTests
    {
        public PresetPrintJobTests(PartnerWindow w) : base(w) { }

        // The preset tab's print button, the form's print button, the print dialog's OK: the spooler's job has the
        // pages the form printed for 80 rows (more than one page).
        [Fact]
        public void PresetListIsPrintedOnTheSpooler()
        {
            PresetJobTests.Rows(w, Enumerable.Range(1, 80).Select(i => i.ToString()).ToArray());

            int pages = 0;
            using (Cups cups = new Cups(dir, w.dir))
            {
                w.Modal(() => PartnerWindow.Click(Ribbon.preset, "printPresetButton"),
                    f =>
                    {
                        PrintDocument print = (PrintDocument)f.GetType().GetField("print", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
                        print.PrintPage += (s, e) => pages++;
                        print.EndPrint += (s, e) => Dialogs.ClickLater(f, "closeButton");
                        Dialogs.ClickLater(f, "printButton");
                    },
                    d => PartnerWindow.Click((Button)d.AcceptButton));
                string job = cups.Job();
                Assert.True(pages > 1, "pages printed: " + pages);
                Assert.Equal(pages, job.Split('\n').Count(l => l.StartsWith("%%Page:")));
            }
        }

        // The form's preview (closed), then its print button: the job still reaches the spooler (Mono's preview left
        // its own controller in the form's document, so the print went into a preview).
        [Fact]
        public void PresetListIsPrintedAfterItsPreview()
        {
            w.Fresh();
            using (Cups cups = new Cups(dir, w.dir))
            {
                // The form's buttons one after the other, as a user clicks them once the dialog before has closed.
                w.Modal(() => PartnerWindow.Click(Ribbon.preset, "printPresetButton"),
                    f => f.BeginInvoke((MethodInvoker)(() => { foreach (string b in new[] { "prevButton", "printButton", "closeButton" }) PartnerWindow.Click(f, b); })),
                    p => p.Close(),
                    d => PartnerWindow.Click((Button)d.AcceptButton));
                Assert.Contains("%%Page:", cups.Job());
            }
        }

        // A private CUPS spooler (Debian's cups-daemon, cups-client, cups-core-drivers): cupsd in the foreground with
        // all its files in the folder, listening only on a socket in sockDir, one PostScript queue whose jobs go to a file;
        // CUPS_SERVER points libcups at it (read by each thread at its first call, so set before the form's printing,
        // and the window's UI thread keeps it: each test's spooler listens at the same path in the window's folder).
        sealed class Cups : IDisposable
        {
            readonly Process cupsd;
            readonly string output;

            public Cups(string dir, string sockDir)
            {
                string sock = Path.Combine(sockDir, "cups.sock"), ppd = Path.Combine(dir, "test.ppd");
                output = Path.Combine(dir, "job.ps");
                foreach (string d in new[] { "spool", "cache", "state", "tmp" }) Directory.CreateDirectory(Path.Combine(dir, d));
                File.WriteAllText(Path.Combine(dir, "cupsd.conf"), $"Listen {sock}\nBrowsing No\n<Policy default>\n<Limit All>\n</Limit>\n</Policy>\n");
                File.WriteAllText(Path.Combine(dir, "cups-files.conf"), $"ServerRoot {dir}\nRequestRoot {dir}/spool\nCacheDir {dir}/cache\nStateDir {dir}/state\n" +
                    $"TempDir {dir}/tmp\nAccessLog {dir}/access_log\nErrorLog {dir}/error_log\nPageLog {dir}/page_log\nPrintcap {dir}/printcap\nFileDevice Yes\n");
                // A PostScript printer with A4 paper: CUPS's pstops filters the job into the file.
                File.WriteAllText(ppd, "*PPD-Adobe: \"4.3\"\n*FormatVersion: \"4.3\"\n*FileVersion: \"1.0\"\n*LanguageVersion: English\n*LanguageEncoding: ISOLatin1\n" +
                    "*PCFileName: \"TEST.PPD\"\n*Manufacturer: \"Test\"\n*Product: \"(Test)\"\n*ModelName: \"Test\"\n*ShortNickName: \"Test\"\n*NickName: \"Test\"\n" +
                    "*PSVersion: \"(3010.000) 0\"\n*LanguageLevel: \"3\"\n*ColorDevice: False\n*DefaultColorSpace: Gray\n*OpenUI *PageSize: PickOne\n*DefaultPageSize: A4\n" +
                    "*PageSize A4/A4: \"<</PageSize[595 842]>>setpagedevice\"\n*CloseUI: *PageSize\n*DefaultImageableArea: A4\n*ImageableArea A4/A4: \"0 0 595 842\"\n" +
                    "*DefaultPaperDimension: A4\n*PaperDimension A4/A4: \"595 842\"\n");
                File.Delete(sock);
                cupsd = Process.Start(new ProcessStartInfo("cupsd", $"-f -c {dir}/cupsd.conf -s {dir}/cups-files.conf") { UseShellExecute = false, RedirectStandardError = true });
                cupsd.BeginErrorReadLine();
                for (int i = 0; i < 100 && !File.Exists(sock); i++) Thread.Sleep(100);
                using (Process lpadmin = Process.Start(new ProcessStartInfo("lpadmin", $"-h {sock} -p test -E -v file://{output} -P {ppd}") { UseShellExecute = false }))
                {
                    lpadmin.WaitForExit();
                    if (lpadmin.ExitCode != 0) { Dispose(); throw new InvalidOperationException("lpadmin could not add the queue"); }
                }
                Environment.SetEnvironmentVariable("CUPS_SERVER", sock);
            }

            // The queue's output once the job has gone through (up to a minute).
            public string Job()
            {
                for (int i = 0; i < 600; i++)
                {
                    string s = File.Exists(output) ? File.ReadAllText(output) : "";
                    if (s.Contains("%%EOF")) return s;
                    Thread.Sleep(100);
                }
                throw new TimeoutException("no job in " + output);
            }

            public void Dispose()
            {
                Environment.SetEnvironmentVariable("CUPS_SERVER", null);
                cupsd.Kill();
                cupsd.WaitForExit();
            }
        }
    }
}

extern alias partner;
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using partner::neoXPartner;
using Xunit;

namespace neoXPartner.Tests
{
    // The preset list printed on a printer, through a private CUPS spooler (Mono prints through libcups).
    [Collection(PartnerWindow.Name)]
    public class PresetPrintJobTests : WindowTests
    {
        public PresetPrintJobTests(PartnerWindow w) : base(w) { }

        // The preset tab's print button, the form's preview (closed), its print button, the print dialog's OK, its
        // preview again: the spooler has one job, which holds the whole text of every row (under Mono the text was printed
        // 1.39 times too large and the rows past each page's bottom were lost; a print after a preview reached no
        // printer, and a preview after a print printed again).
        [Fact]
        public void PresetListIsPrintedBetweenPreviews()
        {
            string[] rows = Enumerable.Range(1, 80).Select(i => "49012345678" + i.ToString("00")).ToArray();
            PresetJobTests.Rows(w, rows);
            using (Cups cups = new Cups(dir, w.dir))
            {
                // The form's buttons one after the other, as a user clicks them once the dialog before has closed.
                w.Modal(() => PartnerWindow.Click(Ribbon.preset, "printPresetButton"),
                    f => f.BeginInvoke((MethodInvoker)(() => { foreach (string b in new[] { "prevButton", "printButton", "prevButton", "closeButton" }) PartnerWindow.Click(f, b); })),
                    p => p.Close(),
                    d => PartnerWindow.Click((Button)d.AcceptButton),
                    p => p.Close());
                Assert.Empty(rows.Except(cups.Text().Split(new[] { ' ', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)));
                Assert.Equal(1, cups.Jobs());
            }
        }

        // A private CUPS spooler (Debian's cups-daemon, cups-client, cups-core-drivers): cupsd in the foreground with
        // all its files in the folder, listening only on a socket in sockDir, one PostScript queue whose jobs go to a file;
        // CUPS_SERVER points libcups at it (read by each thread at its first call, so set before the form's printing,
        // and the window's UI thread keeps it: each test's spooler listens at the same path in the window's folder).
        sealed class Cups : IDisposable
        {
            readonly Process cupsd;
            readonly string output, sock;

            public Cups(string dir, string sockDir)
            {
                string ppd = Path.Combine(dir, "test.ppd");
                sock = Path.Combine(sockDir, "cups.sock");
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

            // The text of the queue's output once the job has gone through (up to a minute), as Debian's ghostscript
            // reads it from the pages.
            public string Text()
            {
                for (int i = 0; i < 600; i++)
                {
                    if (File.Exists(output) && File.ReadAllText(output).Contains("%%EOF"))
                        using (Process gs = Process.Start(new ProcessStartInfo("gs", $"-q -dNOPAUSE -dBATCH -sDEVICE=txtwrite -sOutputFile=- {output}") { UseShellExecute = false, RedirectStandardOutput = true }))
                            return gs.StandardOutput.ReadToEnd();
                    Thread.Sleep(100);
                }
                throw new TimeoutException("no job in " + output);
            }

            // The number of jobs the spooler was given.
            public int Jobs()
            {
                using (Process lpstat = Process.Start(new ProcessStartInfo("lpstat", $"-h {sock} -W all -o test") { UseShellExecute = false, RedirectStandardOutput = true }))
                    return lpstat.StandardOutput.ReadToEnd().Split('\n').Count(l => l.StartsWith("test-"));
            }

            public void Dispose()
            {
                Environment.SetEnvironmentVariable("CUPS_SERVER", null);
                cupsd.Kill();
                cupsd.WaitForExit();
            }
        }

        // The preset list print with a row taller than a page (a cell of 300 lines): the print ends after a few pages, the tall row cut
        // at a page's foot (it was put off to the next page on every page, and the pages never ended).
        [Fact]
        public void PresetRowTallerThanAPageEndsThePrint()
        {
            PresetJobTests.Rows(w, "1", string.Join("\n", Enumerable.Repeat("2", 300)), "3");
            int pages = 0;
            using (Cups cups = new Cups(dir, w.dir))
            {
                w.Modal(() => PartnerWindow.Click(Ribbon.preset, "printPresetButton"),
                    f =>
                    {
                        // The pages as the form prints them, stopped at 20 (the print without an end stops there).
                        PartnerWindow.Field<System.Drawing.Printing.PrintDocument>(f, "print").PrintPage += (s, e) => { if (++pages >= 20) e.HasMorePages = false; };
                        f.BeginInvoke((MethodInvoker)(() => { foreach (string b in new[] { "printButton", "closeButton" }) PartnerWindow.Click(f, b); }));
                    },
                    d => PartnerWindow.Click((Button)d.AcceptButton));
            }
            Assert.InRange(pages, 1, 5);
        }
    }
}

extern alias partner;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using partner::neoXPartner;
using Xunit;

namespace neoXPartner.Tests
{
    // The edition as ProgramSetting.Read reads it: the user's ProgramSetting.config, copied once into the common
    // config folder and read from there. Both files are put back as they were found.
    sealed class Edition : IDisposable
    {
        readonly string user = PartnerPath.GetUserProgramConfigPathS().Replace('\\', '/') + "/" + ProgramSetting.fileName_zip;
        readonly string common = PartnerPath.GetCommonConfigPathS().Replace('\\', '/') + "/" + ProgramSetting.fileName_zip;
        readonly byte[] userBefore, commonBefore;
        readonly ProgramAddVer verBefore = ProgramSetting.addVer;

        public Edition(ProgramAddVer ver)
        {
            userBefore = File.Exists(user) ? File.ReadAllBytes(user) : null;
            commonBefore = File.Exists(common) ? File.ReadAllBytes(common) : null;
            // The file as the program writes it (Write puts it in the common folder), moved to the user's folder.
            ProgramSetting.addVer = ver;
            ProgramSetting.Write();
            File.Copy(common, user, true);
            File.Delete(common);
            ProgramSetting.addVer = verBefore;
            ProgramSetting.Read();
            Assert.Equal(ver, ProgramSetting.addVer);
        }

        static void Put(string file, byte[] bytes)
        {
            if (bytes != null) File.WriteAllBytes(file, bytes);
            else if (File.Exists(file)) File.Delete(file);
        }

        public void Dispose()
        {
            Put(user, userBefore);
            Put(common, commonBefore);
            ProgramSetting.addVer = verBefore;
        }
    }

    // Helpers for the dialogs of the tool jobs.
    static class Dialogs
    {
        internal static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));

        // The text of a MessageBox (Mono's message form keeps it in msgbox_text).
        internal static string MessageText(Form f) => PartnerWindow.Field<string>(f, "msgbox_text");

        // Clicks later, once the reply has returned (a click that opens a dialog would hold the reply).
        internal static void ClickLater(Control c, string button) => c.BeginInvoke((MethodInvoker)(() => PartnerWindow.Click(c, button)));

        // Does act on the UI thread once ready holds (as a user waits for what the window shows).
        internal static void When(Control c, Func<bool> ready, Action act)
        {
            Timer t = new Timer { Interval = 100 };
            t.Tick += (s, e) => { if (!ready()) return; t.Dispose(); act(); };
            c.BeginInvoke((MethodInvoker)t.Start);
        }

        internal static void ClickWhenEnabled(Control c, string button)
        {
            Control b = PartnerWindow.Find<Control>(c, button);
            When(c, () => b.Enabled, () => PartnerWindow.Click(b));
        }
    }

    // The dev tab's upgrade pack, APK wrap and app install, the pro tab's screen capture and the
    // version info.
    [Collection(PartnerWindow.Name)]
    public class ToolJobTests : WindowTests
    {
        public ToolJobTests(PartnerWindow w) : base(w) { }

        [Fact]
        public void UpgradePackOfALabelFileIsWrittenAndReadBack()
        {
            PartnerData pdata = w.Fresh();
            EncodeTransfer et = DataCenter.GetET();
            string lp10 = Path.Combine(dir, "shelf.lp10"), pack = Path.Combine(dir, "shelf.uneo10p");
            w.Run(() => pdata.ToNeoXData(et).WriteToNeoXFile(et).Write(lp10, et));

            using (new Edition(ProgramAddVer.Dev))
            {
                Form packForm = null;
                w.Modal(() => PartnerWindow.Click(Ribbon.dev, "packButton"),
                    f => { packForm = f; Dialogs.ClickLater(PartnerWindow.Find<GetFilePanel>(f, "neoXDataGetFilePanel"), "openButton"); },
                    f => { PartnerWindow.ChooseFile(f, lp10); Dialogs.ClickWhenEnabled(packForm, "saveFilePackButton"); },
                    f => { PartnerWindow.ChooseFile(f, pack); packForm.BeginInvoke((MethodInvoker)packForm.Close); });
            }

            neoXFile read = new neoXFile();
            Assert.True(read.Read(pack, et, out bool zipError));
            Assert.Equal(neoXFileHeader.File_Upgrade, read.header.fileType);
            Assert.Equal(read.header.dataCount, read.dataSecs.Count);
            Assert.NotEmpty(read.dataSecs);
        }

        [Fact]
        public void ApkIsWrappedAsNeo10AppBesideIt()
        {
            string apk = Path.Combine(dir, "shop.apk");
            byte[] bytes = Enumerable.Range(0, 5000).Select(i => (byte)(i * 13)).ToArray();
            File.WriteAllBytes(apk, bytes);

            using (new Edition(ProgramAddVer.Dev))
                w.Modal(() => PartnerWindow.Click(Ribbon.dev, "apkButton"), f => PartnerWindow.ChooseFile(f, apk));

            // Named apart from every file of the folder, the APK's own name too.
            string app = Directory.GetFiles(dir, "*.neo10app").Single();
            Assert.StartsWith("shop", Path.GetFileName(app));
            using (Stream s = LPFileZip.ZipDecompress(app, LPFileZip.LPFileZipTypeEnum.APK))
            using (MemoryStream m = new MemoryStream())
            {
                s.CopyTo(m);
                Assert.Equal(bytes, m.ToArray());
            }
        }

        // adb installs the chosen file (copied to temp.apk); its failure message names the chosen file.
        [Fact]
        public void InstallAppRunsAdbInstallAndTellsItsResult()
        {
            string apk = Path.Combine(dir, "app.apk"), text = Path.Combine(dir, "text.apk");
            // An empty zip (its end record alone): adb takes an APK, a zip, and refuses the text file.
            File.WriteAllBytes(apk, new byte[] { 0x50, 0x4B, 5, 6 }.Concat(new byte[18]).ToArray());
            File.WriteAllText(text, "text");
            string Install(string file)
            {
                string said = null;
                w.Modal(() => PartnerWindow.Click(Ribbon.dev, "installAppButton"),
                    f => PartnerWindow.ChooseFile(f, file),
                    f => { said = Dialogs.MessageText(f); PartnerWindow.Answer(f, DialogResult.OK); });
                return said;
            }

            using (new Edition(ProgramAddVer.Dev))
            {
                Assert.Equal("App setup OK!", Install(apk));
                string failed = Install(text);
                Assert.StartsWith("App setup error:", failed);
                Assert.Contains("INSTALL_PARSE_FAILED_NOT_APK", failed);
                Assert.Contains(text, failed);
            }
        }

        // The 営業 tab's screen capture pulls the printer's screen into img, stretched to the set size, with
        // its WebP there and in the chosen folder; it ends on its notice.
        [Fact]
        public void ScreenCaptureIsSavedResizedAsPngAndWebp()
        {
            string imgDir = (PartnerPath.GetCommonProgramPath() + @"\img").Replace('\\', '/');
            // The capture's files in img and imgGet, or the folders if the capture made them, are removed after.
            string[] folders = { imgDir, imgDir + "Get" };
            bool[] had = folders.Select(Directory.Exists).ToArray();
            DateTime start = DateTime.Now.AddSeconds(-1);
            string said = null;
            try
            {
                using (new ConfigFiles("adb.config"))
                using (new Edition(ProgramAddVer.Dev))
                {
                    AdbSetting.cmd_pullfile = "pull /sdcard/screen.png";
                    AdbSetting.cmd_screencap_file_path = dir;
                    AdbSetting.cmd_isShowImg = false;
                    AdbSetting.Write();
                    w.Modal(() => PartnerWindow.Click(Ribbon.pro, "screenCapButton"),
                        f => { said = Dialogs.MessageText(f); PartnerWindow.Answer(f, DialogResult.OK); });
                }

                Assert.Equal("画面キャプチャーしました。", said);
                string png = Array.Find(Directory.GetFiles(imgDir, "*.png"), f => File.GetLastWriteTime(f) >= start);
                using (Bitmap b = new Bitmap(png))
                    Assert.Equal(new Size(AdbSetting.cmd_screencap_width, AdbSetting.cmd_screencap_height), b.Size);
                Assert.True(File.Exists(Path.ChangeExtension(png, ".webp")));
                Assert.True(File.Exists(Path.Combine(dir, Path.GetFileNameWithoutExtension(png) + ".webp")));
            }
            finally
            {
                AdbSetting.Read();
                for (int i = 0; i < folders.Length; i++)
                    if (!had[i]) { if (Directory.Exists(folders[i])) Directory.Delete(folders[i], true); }
                    else foreach (string f in Directory.GetFiles(folders[i]).Where(f => File.GetLastWriteTime(f) >= start)) File.Delete(f);
            }
        }

        [Fact]
        public void AboutBoxShowsAndClosesOnAClick()
        {
            bool start = true;
            w.Modal(() => Ribbon.help.GetType().GetMethod("aboutHelpToolStripMenuItem_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Ribbon.help, new object[] { null, EventArgs.Empty }),
                f =>
                {
                    start = ((SplashForm)f).isStart;
                    f.GetType().GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0) });
                });
            Assert.False(start);
        }
    }
}

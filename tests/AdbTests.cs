extern alias partner;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using partner::neoXPartner;
using Xunit;

namespace neoXPartner.Tests
{
    // Issue 14: 001's adb jobs with the adb stand-in beside the exe, on the '\' paths 001 builds.
    public class AdbTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "adbTest" + Guid.NewGuid().ToString("N"));

        public AdbTests()
        {
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("MONO_IOMAP", "all");
            PartnerPath.Init();
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        // Job 85: com.InstallApp copies the chosen file to temp.apk in the run folder and installs that; adb's failure
        // names the chosen file.
        [Fact]
        public void InstallAppInstallsAnApkAndNamesTheChosenFileOnFailure()
        {
            MethodInfo setup = typeof(Adb).GetMethod("SetupApp", BindingFlags.NonPublic | BindingFlags.Static);
            string temp = PartnerPath.GetUserProgramGUIDPath() + @"\temp.apk";
            Func<string, byte[], object[]> install = (name, bytes) =>
            {
                string chosen = Path.Combine(dir, name);
                File.WriteAllBytes(chosen, bytes);
                File.Delete(temp);
                File.Copy(chosen, temp);
                object[] args = { temp, chosen, null };
                args[2] = setup.Invoke(null, args) + "|" + args[2];
                return args;
            };

            // An empty zip: the end record alone.
            byte[] zip = new byte[22];
            zip[0] = (byte)'P'; zip[1] = (byte)'K'; zip[2] = 5; zip[3] = 6;
            Assert.Equal("App setup OK!|", install("app.apk", zip)[2]);

            object[] failed = install("text.apk", new byte[] { 1, 2, 3 });
            Assert.StartsWith("|App setup error:", (string)failed[2]);
            Assert.Contains("INSTALL_PARSE_FAILED_NOT_APK", (string)failed[2]);
            Assert.Contains((string)failed[1], (string)failed[2]);
        }

        // Job 91: pro.screenCapButton runs Adb.Screencap on the UI thread: capture, pull into imgGet, the copy in img
        // stretched to the set size, its WebP there and in the chosen folder.
        [Fact]
        public void ScreencapPullsTheCaptureAndSavesItResizedAsPngAndWebp()
        {
            string imgDir = (PartnerPath.GetCommonProgramPath() + @"\img").Replace('\\', '/');
            DateTime start = DateTime.Now.AddSeconds(-1);
            AdbSetting.cmd_pullfile = "pull /sdcard/screen.png";
            AdbSetting.cmd_screencap_file_path = dir;
            AdbSetting.cmd_isShowImg = false;
            AdbSetting.Write();
            Thread ui = new Thread(Adb.Screencap);
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            // It ends on its notice, a message box on 001's main window: closed as its OK closes it.
            Form notice = null;
            for (int i = 0; i < 300 && ui.IsAlive && notice == null; i++, Thread.Sleep(200))
                notice = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
            notice?.BeginInvoke((Action)notice.Close);
            Assert.True(ui.Join(10000));

            string png = Array.Find(Directory.GetFiles(imgDir, "*.png"), f => File.GetLastWriteTime(f) >= start);
            using (Bitmap b = new Bitmap(png))
                Assert.Equal(new Size(AdbSetting.cmd_screencap_width, AdbSetting.cmd_screencap_height), b.Size);
            Assert.True(File.Exists(Path.ChangeExtension(png, ".webp")));
            Assert.True(File.Exists(Path.Combine(dir, Path.GetFileNameWithoutExtension(png) + ".webp")));
        }
    }
}

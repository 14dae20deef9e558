extern alias partner;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using partner::neoXPartner;
using Xunit;

namespace neoXPartner.Tests
{
    // Jobs 86-94: the dev and pro tabs' menu, script, manual and debug tools, and the help tab's links and manual.
    [Collection(PartnerWindow.Name)]
    public class DevJobTests : IDisposable
    {
        readonly PartnerWindow w;
        readonly string dir = Path.Combine(Path.GetTempPath(), "devJob" + Guid.NewGuid().ToString("N"));

        public DevJobTests(PartnerWindow w)
        {
            this.w = w;
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        PartnerRibbon Ribbon => w.Form.GetRibbon();

        [Fact]
        public void DebugSettingsAreWrittenAndReadBack()
        {
            string file = PartnerPath.GetUserProgramConfigPathS().Replace('\\', '/') + "/adb.config";
            byte[] before = File.Exists(file) ? File.ReadAllBytes(file) : null;
            try
            {
                using (new Edition(ProgramAddVer.Dev))
                    w.Modal(() => PartnerWindow.Click(Ribbon.pro, "debugSettingButton"), f =>
                    {
                        PartnerWindow.Find<TextBox>(f, "ipTextBox").Text = "127.0.0.1";
                        PartnerWindow.Find<RadioButton>(f, "wifiRadioButton").Checked = true;
                        PartnerWindow.Find<NumericUpDown>(f, "widthNumericUpDown").Value = 480;
                        PartnerWindow.Click(f, "okButton");
                    });
                AdbSetting.debug_wifi_ip = "";
                AdbSetting.debug_type = AdbSetting.DebugTypeEnum.usb;
                AdbSetting.cmd_screencap_width = 1;
                AdbSetting.Read();
                Assert.Equal("127.0.0.1", AdbSetting.debug_wifi_ip);
                Assert.Equal(AdbSetting.DebugTypeEnum.wifi, AdbSetting.debug_type);
                Assert.Equal(480, AdbSetting.cmd_screencap_width);
            }
            finally
            {
                if (before != null) File.WriteAllBytes(file, before);
                else File.Delete(file);
                AdbSetting.Read();
            }
        }
    }
}

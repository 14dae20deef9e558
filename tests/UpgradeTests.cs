/*
 * Runs the upgrader against a partner process started by ServerTests and checks that the setup it
 * is given runs only after that process exits. Each test gets its own temp folder, and Dispose
 * kills any partner process left running.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace neoXPartner.Tests
{
    // 003: the upgrader waits while neo10Partner runs, then starts the downloaded setup.
    public class UpgradeTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "upgradeTest" + Guid.NewGuid().ToString("N"));
        readonly string upgradeExe = typeof(Upgrade.UpgradeControl).Assembly.Location;
        Process partner;

        public UpgradeTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            if (partner != null && !partner.HasExited)
                partner.Kill();
            Directory.Delete(dir, true);
        }

        [Fact]
        public void StartsTheSetupOnceNeo10PartnerHasExited()
        {
            string marker = Path.Combine(dir, "started");
            string setup = Path.Combine(dir, "setup.sh");
            // The setup script only creates the marker file, so the marker shows the setup was
            // started.
            File.WriteAllText(setup, "#!/bin/sh\ntouch '" + marker + "'\n");
            Process.Start("chmod", "+x \"" + setup + "\"").WaitForExit();
            partner = ServerTests.StartPartner(dir);

            Upgrade.UpgradeControl.Start("\"" + setup + "\"");

            // While the partner process runs, no marker may appear for 3 seconds; after Kill, it
            // must appear within 15.
            Assert.False(ServerTests.WaitFor(() => File.Exists(marker), 3000));
            partner.Kill();
            Assert.True(ServerTests.WaitFor(() => File.Exists(marker), 15000));
        }

        [Fact]
        public void WithoutArgumentStartsNothingAndDoesNotWait()
        {
            partner = ServerTests.StartPartner(dir);
            Process upgrade = Process.Start(new ProcessStartInfo(upgradeExe) { UseShellExecute = false });
            // Exiting within 10 seconds while the partner process still runs shows the upgrader
            // did not wait.
            Assert.True(upgrade.WaitForExit(10000));
            Assert.Empty(Directory.GetFiles(dir, "*", SearchOption.TopDirectoryOnly).Where(f => !f.EndsWith(".exe")));
        }
    }
}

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
    // Config files of the user's config folder (as the settings classes write them), or with At any files by their full
    // paths, put back as they were found.
    sealed class ConfigFiles : IDisposable
    {
        readonly string[] files;
        readonly byte[][] before;

        public ConfigFiles(params string[] names)
            : this(names.Select(n => PartnerPath.GetUserProgramConfigPathS().Replace('\\', '/') + "/" + n)) { }

        public static ConfigFiles At(IEnumerable<string> paths) => new ConfigFiles(paths);

        ConfigFiles(IEnumerable<string> paths)
        {
            files = paths.ToArray();
            before = files.Select(f => File.Exists(f) ? File.ReadAllBytes(f) : null).ToArray();
        }

        public void Dispose()
        {
            for (int i = 0; i < files.Length; i++)
                if (before[i] != null) File.WriteAllBytes(files[i], before[i]);
                else if (File.Exists(files[i])) File.Delete(files[i]);
        }
    }

    // Data settings, FTP mode, options, the upgrade check, black pixels, shared counters,
    // the UI colours.
    [Collection(PartnerWindow.Name)]
    public class SettingJobTests : WindowTests
    {
        public SettingJobTests(PartnerWindow w) : base(w) { }

        static T Find<T>(Control c, string name) where T : Control => PartnerWindow.Find<T>(c, name);

        // The option dialog's auto-save interval and Enter direction, OK, written to MainSetting and read back.
        [Fact]
        public void OptionsAreWrittenAndReadBack()
        {
            int second = MainSetting.autoSaveFileSecond;
            bool right = MainSetting.isEnterRight;
            using (new ConfigFiles("main.config"))
                try
                {
                    w.Modal(() => PartnerWindow.Click(Ribbon.option, "optionButton"), f =>
                    {
                        Find<NumericUpDown>(f, "autoSaveIntervalNumericUpDown").Value = 7;
                        Find<RadioButton>(f, "enterDownRadioButton").Checked = true;
                        PartnerWindow.Click(f, "okButton");
                    });
                    MainSetting.autoSaveFileSecond = 0;
                    MainSetting.isEnterRight = true;
                    MainSetting.Read();
                    Assert.Equal(7 * 60, MainSetting.autoSaveFileSecond);
                    Assert.False(MainSetting.isEnterRight);
                }
                finally
                {
                    MainSetting.autoSaveFileSecond = second;
                    MainSetting.isEnterRight = right;
                }
        }

        // An interval typed over the 60 minutes, then Enter, is refused with a message; the dialog stays open and
        // nothing is written.
        [Fact]
        public void AutoSaveIntervalOverAnHourIsRefused()
        {
            string said = null;
            int second = MainSetting.autoSaveFileSecond;
            using (new ConfigFiles("main.config"))
                try
                {
                    Form option = null;
                    w.Modal(() => PartnerWindow.Click(Ribbon.option, "optionButton"),
                        f =>
                        {
                            option = f;
                            // Typed in the box's own text box (its Text setter would hold the value within the range).
                            NumericUpDown ud = Find<NumericUpDown>(f, "autoSaveIntervalNumericUpDown");
                            PartnerWindow.Field<TextBox>(ud, "txtView").Text = "61";
                            f.BeginInvoke((MethodInvoker)(() => typeof(Form).GetMethod("ProcessDialogKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { Keys.Enter })));
                        },
                        f => { said = Dialogs.MessageText(f); PartnerWindow.Answer(f, DialogResult.OK); Dialogs.ClickLater(option, "cancelButton"); });
                    Assert.Equal(second, MainSetting.autoSaveFileSecond);
                }
                finally { MainSetting.autoSaveFileSecond = second; }
            Assert.Equal("Auto save time range error: 60", said);
        }

        // The era sent in common and a tax rate not sent: the data holds both, the rate not sent is also
        // written to DataSetting.
        [Fact]
        public void DataSettingsAreHeldByTheData()
        {
            PartnerData pdata = w.Fresh();
            double rate2 = DataSetting.taxRate2;
            using (new ConfigFiles("dataSetting.config"))
                try
                {
                    w.Modal(() => PartnerWindow.Click(Ribbon.data, "neoXButton"), f =>
                    {
                        Find<CheckBox>(f, "sendJpnYearCheckBox").Checked = true;
                        Find<NumericUpDown>(f, "firstYearNumericUpDown").Value = 2031;
                        Find<TextBox>(f, "yearNameTextBox").Text = "新元";
                        Find<CheckBox>(f, "sendTaxCheckBox").Checked = false;
                        Find<NumericUpDown>(f, "taxRate2NumericUpDown").Value = 12.5m;
                        PartnerWindow.Click(f, "okButton");
                    });
                    CommData comm = pdata.commData;
                    Assert.True(comm.isSendJpnYear);
                    Assert.Equal(2031, comm.jpnFirstYear);
                    Assert.Equal("新元", comm.jpnYearName);
                    Assert.Equal(0.125, comm.taxRate2, 6);
                    DataSetting.taxRate2 = 0;
                    DataSetting.Read();
                    Assert.Equal(0.125, DataSetting.taxRate2, 6);
                }
                finally { DataSetting.taxRate2 = rate2; }
        }

        // NONPLU flags sent in common (PLU and JAN8 typed in the data dialog, OK), then undo and redo: the data holds
        // them again.
        [Fact]
        public void NonpluFlagsComeBackWithRedo()
        {
            PartnerData pdata = w.Fresh();
            using (new ConfigFiles("dataSetting.config"))
                w.Modal(() => PartnerWindow.Click(Ribbon.data, "neoXButton"), f =>
                {
                    Find<CheckBox>(f, "sendNonpluCheckBox").Checked = true;
                    TextBox[] jans = PartnerWindow.Field<TextBox[]>(f, "janTextBoxes");
                    jans[4].Text = "2,4";
                    jans[5].Text = "4,9";
                    PartnerWindow.Click(f, "okButton");
                });
            w.Run(() => PartnerWindow.Click(Ribbon, "undoButton"));
            w.Run(() => PartnerWindow.Click(Ribbon, "redoButton"));
            Assert.Equal(new[] { "2,4", "4,9" }, new[] { pdata.commData.jan13_plu, pdata.commData.jan8 });
        }

        static neoXDataSystem FtpData(PartnerData pdata) => pdata.GetCurrentDataSystem().system;

        // The FTP-mode dialog's file name, OK: stored in the current data; a name over 32 bytes (17 full-width
        // characters) is refused with a message and the data keeps its name.
        [Fact]
        public void FtpFileNameIsStoredAndOneOver32BytesRefused()
        {
            PartnerData pdata = w.Fresh();
            w.Modal(() => PartnerWindow.Click(Ribbon.data, "ftpButton"), f =>
            {
                Find<TextBox>(f, "fileNameTextBox").Text = "shelf.csv";
                PartnerWindow.Click(f, "okButton");
            });
            Assert.Equal("shelf.csv", FtpData(pdata).ftpLPFileName);

            string said = null;
            Form ftp = null;
            w.Modal(() => PartnerWindow.Click(Ribbon.data, "ftpButton"),
                f => { ftp = f; Find<TextBox>(f, "fileNameTextBox").Text = new string('棚', 17); Dialogs.ClickLater(f, "okButton"); },
                f => { said = Dialogs.MessageText(f); PartnerWindow.Answer(f, DialogResult.OK); Dialogs.ClickLater(ftp, "cancelButton"); });
            Assert.Equal("Label caption length error: 32, 16", said);
            Assert.Equal("shelf.csv", FtpData(pdata).ftpLPFileName);
        }

        // A counter added and named in the shared counter dialog is stored in the data's manager.
        [Fact]
        public void SharedCounterIsAddedToTheData()
        {
            PartnerData pdata = w.Fresh();
            int before = pdata.comNumberRingManager.comNumberRings.Count;
            using (new Edition(ProgramAddVer.Dev))
                w.Modal(() => PartnerWindow.Click(Ribbon.dev, "comNumberRingButton"), f =>
                {
                    PartnerWindow.Click(f, "addButton");
                    Find<TextBox>(f, "nameTextBox").Text = "棚番";
                    Find<TextBox>(f, "startTextBox").Text = "100";
                    PartnerWindow.Click(f, "applyButton");
                    PartnerWindow.Click(f, "closeButton");
                });
            Assert.Equal(before + 1, pdata.comNumberRingManager.comNumberRings.Count);
            ComNumberRing ring = pdata.comNumberRingManager.comNumberRings.Last();
            Assert.Equal("棚番", ring.ring.name);
            Assert.Equal("100", ring.ring.numberRing.startNumber);
            Assert.Equal((byte)ring.ring.id, ring.ring.numberRing.comNumberRingId);
        }

        // A colour changed in the colour dialog (double click on its row, a colour chosen, OK): the style
        // becomes Custom, UIAPPSettingManager holds the colour, UIColorSetting writes it and reads it back.
        [Fact]
        public void UIColorIsChangedHeldAndWritten()
        {
            Color pick = Color.FromArgb(255, 12, 34, 56);
            UIAPPColorStyleEnum style = UIColorSetting.uiStyle;
            UIAPPSettingManager.UIAPPSetting cust = UIColorSetting.custSetting;
            using (new ConfigFiles("UISetting.config"))
            using (new Edition(ProgramAddVer.Dev))
                try
                {
                    Form colors = null;
                    w.Modal(() => PartnerWindow.Click(Ribbon.dev, "uiColorButton"),
                        f =>
                        {
                            colors = f;
                            DataGridView grid = Find<DataGridView>(f, "colorDataGridView");
                            int row = grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == "backColor").Index;
                            f.BeginInvoke((MethodInvoker)(() => typeof(DataGridView).GetMethod("OnCellDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic)
                                .Invoke(grid, new object[] { new DataGridViewCellEventArgs(1, row) })));
                        },
                        f =>
                        {
                            ColorDialog cd = PartnerWindow.Field<ColorDialog>(f, "owner");
                            cd.Color = pick;
                            PartnerWindow.Field<Button>(cd, "okButton").PerformClick();
                            Dialogs.ClickLater(colors, "okButton");
                        });
                    Assert.Equal(UIAPPColorStyleEnum.Custom, UIColorSetting.uiStyle);
                    Assert.Equal(pick.ToArgb(), UIAPPSettingManager.Setting.backColor.ToArgb());
                    UIColorSetting.custSetting = new UIAPPSettingManager.UIAPPSetting();
                    UIColorSetting.Read();
                    Assert.Equal(pick.ToArgb(), UIColorSetting.custSetting.backColor.ToArgb());
                }
                finally
                {
                    UIColorSetting.uiStyle = style;
                    UIColorSetting.custSetting = cust;
                    w.Run(() => UIAPPSettingManager.SetStyle(style, true, cust));
                }
        }

        // In an edition that has the black-pixel tool, its dialog counts the black dots of the current label:
        // a black-filled box of 40x20 dots on an empty label.
        [Fact]
        public void BlackPixelToolCountsTheBlackDotsOfTheLabel()
        {
            w.Fresh();
            LineItem box = (LineItem)LayoutJobTests.Place(w, AddItemStatus.AddRec, 60, 200).Single();
            w.Run(() =>
            {
                box.item.x = 10; box.item.y = 10; box.item.endX = 50; box.item.endY = 30;
                box.item.fillType = FillType.Black;
                box.item.lineWidth = 0;
            });
            string said = null;
            using (new Edition(ProgramAddVer.Business))
                w.Modal(() => PartnerWindow.Click(Ribbon.option, "blackPixButton"), f =>
                {
                    said = Find<Label>(f, "resultLabel").Text;
                    PartnerWindow.Click(f, "closeButton");
                });
            Assert.Contains("黒ドット数: 800　", said);
        }

        // The black-pixel button shows only in the editions that have it (Pro, Dev, Business, Service), as the
        // option page is built.
        [Fact]
        public void BlackPixelButtonIsHiddenInTheStandardEdition()
        {
            bool Shown(ProgramAddVer ver)
            {
                using (new Edition(ver))
                    return w.Run(() =>
                    {
                        var page = new partner::neoXPartner.UI.PartnerControl.Ribbon.option();
                        bool shown = Find<Control>(page, "blackPixButton").Visible;
                        UIAPPSettingManager.Remove(page);
                        page.Dispose();
                        return shown;
                    });
            }
            Assert.False(Shown(ProgramAddVer.Std));
            Assert.True(Shown(ProgramAddVer.Business));
        }

        // The option dialog's upgrade button against the update server stand-in (stubs/updateserver; the code's
        // host pointed at 127.0.0.1 by a copy of /etc/hosts mounted over it for the test): the setup it names is
        // downloaded and 003 runs it, the stand-in setup adding a line to ~/neo10PartnerSetup.txt (003 waits for no
        // neo10Partner: the window runs in the test host). What the job writes is put back as found.
        [Fact]
        public void UpgradeButtonDownloadsTheSetupAndTheUpgraderRunsIt()
        {
            string upgrade = PartnerPath.GetUserProgramPathUpgrade().Replace('\\', '/');
            string setupLog = Environment.GetEnvironmentVariable("HOME") + "/neo10PartnerSetup.txt";
            string[] files = Directory.GetFiles(upgrade).Concat(new[] { setupLog, SpecialFolder.GetIETempFolder() + "/MCI.txt",
                PartnerPath.GetUserProgramConfigPathD().Replace('\\', '/') + "/UpgradeSetting.config" }).ToArray();
            int ran = File.Exists(setupLog) ? File.ReadAllLines(setupLog).Length : 0;
            int[] upgraders = midaTra.ProcessNames.ByName("neo10PartnerUpgrade").Select(p => p.Id).ToArray();
            int Run(string cmd, string args)
            {
                using (Process p = Process.Start(new ProcessStartInfo(cmd, args) { UseShellExecute = false })) { p.WaitForExit(); return p.ExitCode; }
            }
            File.WriteAllText(Path.Combine(dir, "hosts"), File.ReadAllText("/etc/hosts") + "\n127.0.0.1 www.updates.example\n");
            Assert.Equal(0, Run("mount", "--bind " + Path.Combine(dir, "hosts") + " /etc/hosts"));
            Process server = null;
            string said = null;
            using (ConfigFiles.At(files))
            try
            {
                server = Process.Start(new ProcessStartInfo(Path.Combine(ServerTests.binDir, "../../../../stubs/updateserver/start")) { UseShellExecute = false, RedirectStandardError = true });
                server.StandardError.ReadLine();
                w.Modal(() => PartnerWindow.Click(Ribbon.option, "optionButton"), f =>
                {
                    Dialogs.ClickLater(f, "upgradeButton");
                    Dialogs.When(f, () => Application.OpenForms.Cast<Form>().Any(m => m.GetType().Name == "MessageBoxForm"), () =>
                    {
                        Form message = Application.OpenForms.Cast<Form>().First(m => m.GetType().Name == "MessageBoxForm");
                        said = Dialogs.MessageText(message);
                        PartnerWindow.Answer(message, DialogResult.OK);
                        Dialogs.ClickLater(f, "cancelButton");
                    });
                });
                Assert.StartsWith("ダウンロード終了しました。", said);
                Assert.True(ServerTests.WaitFor(() => File.Exists(setupLog) && File.ReadAllLines(setupLog).Length > ran, 15000), "setup not run");
            }
            finally
            {
                server?.Kill();
                foreach (Process p in midaTra.ProcessNames.ByName("neo10PartnerUpgrade").Where(p => !upgraders.Contains(p.Id))) p.Kill();
                foreach (string f in Directory.GetFiles(upgrade).Except(files)) File.Delete(f);
                Assert.Equal(0, Run("umount", "/etc/hosts"));
            }
        }

        // UpgradeCtrl's version rule past the job's newer version: the same version is not newer, a shorter one older.
        [Theory]
        [InlineData("1.0.0", 0)]
        [InlineData("1.0", -1)]
        public void UpgradeVersionIsComparedPartByPart(string version, int expected)
        {
            MethodInfo compare = typeof(UpgradeCtrl).GetMethod("CompareVer", BindingFlags.Static | BindingFlags.NonPublic);
            Assert.Equal(expected, compare.Invoke(null, new object[] { version, "1.0.0" }));
        }

        // The program settings as Write saves them (in the common config folder), with no settings file in the user's
        // or the exe's config folder: Read reads them.
        [Fact]
        public void ProgramSettingsWrittenToTheCommonFolderAreRead()
        {
            bool warning = ProgramSetting.isItemOutLabelWarning;
            string[] files = new[] { PartnerPath.GetUserProgramConfigPathS(), PartnerPath.GetExeConfigPath(), PartnerPath.GetCommonConfigPathS() }
                .Select(p => p.Replace('\\', '/') + "/" + ProgramSetting.fileName_zip).ToArray();
            using (ConfigFiles.At(files))
                try
                {
                    foreach (string f in files.Take(2)) if (File.Exists(f)) File.Delete(f);
                    ProgramSetting.isItemOutLabelWarning = !warning;
                    ProgramSetting.Write();
                    ProgramSetting.isItemOutLabelWarning = warning;
                    ProgramSetting.Read();
                    Assert.Equal(!warning, ProgramSetting.isItemOutLabelWarning);
                }
                finally { ProgramSetting.isItemOutLabelWarning = warning; }
        }
    }
}

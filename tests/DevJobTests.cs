extern alias partner;
using System;
using System.Diagnostics;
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
    // The dev and pro tabs' menu, script, manual and debug tools, and the help tab's links and manual.
    [Collection(PartnerWindow.Name)]
    public class DevJobTests : WindowTests
    {
        public DevJobTests(PartnerWindow w) : base(w) { }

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
                        PartnerWindow.Find<NumericUpDown>(f, "widthNumericUpDown").Value = 480;
                        PartnerWindow.Click(f, "okButton");
                    });
                AdbSetting.cmd_screencap_width = 1;
                AdbSetting.Read();
                Assert.Equal(480, AdbSetting.cmd_screencap_width);
            }
            finally
            {
                if (before != null) File.WriteAllBytes(file, before);
                else File.Delete(file);
                AdbSetting.Read();
            }
        }

        [Fact]
        public void PrinterMenuItemIsSavedAsMn10AndOpenedAgain()
        {
            PartnerData pdata = w.Fresh();
            string png = Path.Combine(dir, "button.png"), mn10 = Path.Combine(dir, "shop.mn10");
            using (Bitmap b = new Bitmap(8, 8)) b.Save(png);
            PrinterMenuForm menuForm = null;
            string shown = null;

            using (new Edition(ProgramAddVer.Dev))
                w.Modal(() => PartnerWindow.Click(Ribbon.dev, "printerMenuButton"),
                    f =>
                    {
                        menuForm = (PrinterMenuForm)f;
                        PartnerWindow.Click(f, "newMenuButton");
                        PartnerWindow.Find<TextBox>(f, "nameTextBox").Text = "Shelf";
                        PartnerWindow.Find<ComboBox>(f, "funcComboBox").SelectedIndex = 2;
                        PictureBox box = PartnerWindow.Find<PictureBox>(f, "imagePictureBox1");
                        f.BeginInvoke((MethodInvoker)(() => typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic)
                            .Invoke(box, new object[] { new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0) })));
                    },
                    f => { PartnerWindow.ChooseFile(f, png); Dialogs.When(menuForm, () => menuForm.menuMng.menus[0].menu.imageId1 > 0, () => PartnerWindow.Click(menuForm, "saveFileButton")); },
                    f => { PartnerWindow.ChooseFile(f, mn10); Dialogs.When(menuForm, () => File.Exists(mn10), () => { PartnerWindow.Click(menuForm, "clearAllButton"); PartnerWindow.Click(menuForm, "openFileButton"); }); },
                    f => PartnerWindow.ChooseFile(f, mn10),
                    f =>
                    {
                        PartnerWindow.Answer(f, DialogResult.Yes);
                        Dialogs.When(menuForm, () => menuForm.menuMng.menus.Count == 1, () =>
                        {
                            shown = (string)PartnerWindow.Find<DataGridView>(menuForm, "menuDataGridView").Rows[0].Cells[0].Value;
                            PartnerWindow.Click(menuForm, "okButton");
                        });
                    });

            Assert.Equal("Shelf", shown);
            PrinterMenu menu = pdata.printerMenuManager.menus.Single();
            Assert.Equal("Shelf", menu.menu.name);
            Assert.Equal(1, menu.menu.funcId);
            Assert.Equal(File.ReadAllBytes(png), pdata.imageManager.GetImage(menu.menu.imageId1).img.bmpData);
        }

        // Enter (as a key press travels: the button's PreProcessMessage, then the editor's dialog keys) in the
        // printer menu editor of a new file, whose boxes are disabled with no entry, runs the OK step: its message.
        [Fact]
        public void EnterInThePrinterMenuEditorWithNoEntryRunsTheOkStep()
        {
            w.Fresh();
            string said = null;
            Exception closing = null;
            using (new Edition(ProgramAddVer.Dev))
                w.Modal(() => PartnerWindow.Click(Ribbon.dev, "printerMenuButton"),
                    f => f.BeginInvoke((MethodInvoker)(() =>
                    {
                        Button load = PartnerWindow.Find<Button>(f, "useDefaultButton");
                        load.Focus();
                        // Caught, as one left to the message loop closes every window (without the mend the disabled id
                        // box's check throws here and no message opens); then closed as the title bar's × closes it
                        // (Mono's Close validates the disabled box too; what it throws goes to ThreadException).
                        try { PartnerWindow.PreProcess(load, PartnerWindow.WM_KEYDOWN, (int)Keys.Enter); } catch (Exception) { }
                        ThreadExceptionEventHandler caught = (s, e) => closing = e.Exception;
                        Application.ThreadException += caught;
                        f.Close();
                        Application.ThreadException -= caught;
                    })),
                    f => { said = Dialogs.MessageText(f); PartnerWindow.Answer(f, DialogResult.OK); });

            Assert.Equal("メニュー項目なし！", said);
            Assert.Null(closing);
        }

        // Two scripts imported one after the other; deleting the first, second to last, leaves the other.
        [Fact]
        public void JavaScriptFileIsImportedIntoTheDataJSManager()
        {
            PartnerData pdata = w.Fresh();
            string first = Path.Combine(dir, "[3-30002]First.js"), js = Path.Combine(dir, "[3-30001]Calc.js");
            File.WriteAllText(first, "");
            File.WriteAllText(js, "function calc(x) { return x * 2; }");

            using (new Edition(ProgramAddVer.Dev))
            {
                JSFileManagerForm jsForm = null;
                w.Modal(() => PartnerWindow.Click(Ribbon.dev, "jsFileButton"),
                    f => { jsForm = (JSFileManagerForm)f; Dialogs.ClickLater(f, "openFileButton"); },
                    f => { PartnerWindow.ChooseFile(f, first); Dialogs.When(jsForm, () => jsForm.jsMng.jsFiles.Count == 1, () => PartnerWindow.Click(jsForm, "openFileButton")); },
                    f =>
                    {
                        PartnerWindow.ChooseFile(f, js);
                        Dialogs.When(jsForm, () => jsForm.jsMng.jsFiles.Count == 2, () =>
                        {
                            PartnerWindow.Find<DataGridView>(jsForm, "jsdataGridView").Rows[0].Selected = true;
                            PartnerWindow.Click(jsForm, "delbutton");
                            PartnerWindow.Click(jsForm, "okbutton");
                        });
                    });
            }

            JSFile jsf = pdata.jsManager.jsFiles.Single();
            Assert.Equal("Calc", jsf.js.caption);
            Assert.Equal(30001, jsf.js.id);
            Assert.Equal(JSTypeEnum.Item, jsf.jsType);
            Assert.Equal(File.ReadAllBytes(js), jsf.js.data);
        }

        // The help tab's home page and manual items (in every edition) hand their pages to the desktop.
        [Fact]
        public void HelpLinksAreHandedToTheDesktop()
        {
            foreach (var (item, url) in new[] { ("homePageToolStripMenuItem", "https://www.vendor.example/"),
                ("lpHeipToolStripMenuItem", "https://support.vendor.example/manual/neo-10/std/lp"),
                ("printerToolStripMenuItem", "https://support.vendor.example/manual/neo-10/std/printer") })
                Assert.Equal(new[] { url }, Opened(() => PartnerWindow.Field<ToolStripMenuItem>(Ribbon.help, item).PerformClick()));
        }

        // The dev tab's manual button embeds the HTML manual (a zip with its index page) chosen in its
        // dialog (load, then OK); the help tab's user's manual item, shown as its submenu opens, extracts it to the
        // user's temp folder and hands its index page to the desktop.
        [Fact]
        public void HtmlManualIsEmbeddedThenExtractedWithItsIndexPage()
        {
            PartnerData pdata = w.Fresh();
            // The manuals' submenu opened as a user opens it.
            ToolStripMenuItem mine = PartnerWindow.Field<ToolStripMenuItem>(Ribbon.help, "printerHeipToolStripMenuItem"), manuals = PartnerWindow.Field<ToolStripMenuItem>(Ribbon.help, "helpToolStripMenuItem");
            Assert.False(w.Run(() => { manuals.ShowDropDown(); bool shown = mine.Visible; manuals.HideDropDown(); return shown; }));
            string zip = Path.Combine(dir, "manual.zip");
            using (Ionic.Zip.ZipFile z = new Ionic.Zip.ZipFile())
            {
                z.AddEntry("index.html", "<html><body>Shelf labels</body></html>");
                z.Save(zip);
            }
            using (new Edition(ProgramAddVer.Dev))
            {
                Form manualForm = null;
                w.Modal(() => PartnerWindow.Click(Ribbon.dev, "manualButton"),
                    f => { manualForm = f; Dialogs.ClickLater(f, "loadButton"); },
                    f => { PartnerWindow.ChooseFile(f, zip); Dialogs.When(manualForm, () => PartnerWindow.Find<Button>(manualForm, "saveButton").Enabled, () => PartnerWindow.Click(manualForm, "okButton")); });
            }
            Assert.Equal(ManualTypeEnum.HTML, pdata.manual.manual.manualType);
            Assert.Equal(File.ReadAllBytes(zip), pdata.manual.manual.data);

            string temp = PartnerPath.GetUserProgramTempPath().Replace('\\', '/');
            Directory.CreateDirectory(temp);
            string[] before = Directory.GetFileSystemEntries(temp);
            try
            {
                // The submenu opened again, then its now shown user's manual item clicked.
                string[] opened = Opened(() => { manuals.ShowDropDown(); Assert.True(mine.Visible); mine.PerformClick(); });
                string extracted = Directory.GetFileSystemEntries(temp).Except(before).Single(Directory.Exists);
                Assert.Equal(new[] { Path.Combine(extracted, "index.html") }, opened);
                Assert.Equal("<html><body>Shelf labels</body></html>", File.ReadAllText(opened[0]));
            }
            finally
            {
                foreach (string m in Directory.GetFileSystemEntries(temp).Except(before))
                    if (Directory.Exists(m)) Directory.Delete(m, true); else File.Delete(m);
            }
        }

        // What the desktop's opener (xdg-open, as OpenUrl hands on under Mono) is given, one argument a line, while
        // open runs on the UI thread: a script of that name, first on PATH meanwhile, writes them to a file. An error
        // message shown instead (OpenUrl's) is answered and is what this gives.
        string[] Opened(Action open)
        {
            string opener = Path.Combine(dir, "xdg-open"), log = Path.Combine(dir, "opened"), path = Environment.GetEnvironmentVariable("PATH"), error = null;
            File.Delete(log);
            File.WriteAllText(opener, "#!/bin/sh\nprintf '%s\\n' \"$@\" > '" + log + ".part' && mv '" + log + ".part' '" + log + "'\n");
            Process.Start("chmod", "+x " + opener).WaitForExit();
            Func<Form> message = () => Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
            // The watch for the message ends with this call (its timer may not have seen the file before it goes).
            bool done = false;
            try
            {
                Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
                Dialogs.When(w.Form, () => done || File.Exists(log) || message() != null, () => { if (!done && message() is Form m) { error = Dialogs.MessageText(m); PartnerWindow.Answer(m, DialogResult.OK); } });
                w.Run(open);
                for (int i = 0; i < 100 && !File.Exists(log) && error == null; i++) Thread.Sleep(100);
            }
            finally
            {
                done = true;
                Environment.SetEnvironmentVariable("PATH", path);
            }
            return error != null ? new[] { error } : File.Exists(log) ? File.ReadAllLines(log) : new string[0];
        }
    }
}

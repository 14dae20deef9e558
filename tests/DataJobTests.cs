/*
 * Drives the partner window's data and dev dialogs as a user would and then checks the data they
 * leave behind. w.Modal runs an action that opens a form, and each reply then acts, in order, on
 * the next modal form that opens. w.Run runs code on the UI thread. w.Fresh gives the data the
 * test starts from. Dialogs.ClickLater and Dialogs.When defer a step until the current reply has
 * returned or a condition holds, so one reply can open the next form without blocking. Two tests
 * end in the dev's options and log-name code rather than the window.
 */
extern alias partner;
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using partner::neoXPartner;
using Xunit;

namespace neoXPartner.Tests
{
    // The data checks, the printer options and the data tab's managers (print-log definitions,
    // label stock, shared images, custom fonts).
    [Collection(PartnerWindow.Name)]
    public class DataJobTests : WindowTests
    {
        public DataJobTests(PartnerWindow w) : base(w) { }

        // Runs open, which shows a modeless form, until that form has closed (Mono shows it at once, so the modal
        // forms it shows may come and go inside open); the replies answer those modal forms, as PartnerWindow.Modal does.
        void Modeless(Action open, params Action<Form>[] replies)
        {
            w.Modal(() =>
            {
                // The forms already open are recorded first, so the form that open shows is the
                // only new one. SingleOrDefault gives null when there is none and throws when
                // there is more than one.
                Form[] before = Application.OpenForms.Cast<Form>().ToArray();
                open();
                Form shown = Application.OpenForms.Cast<Form>().Except(before).SingleOrDefault();
                // The loop pumps messages every 10 ms so the modeless form can handle its input
                // and close. It is skipped when no new form appeared.
                while (shown != null && shown.Visible) { Application.DoEvents(); Thread.Sleep(10); }
            }, replies);
        }

        [Fact]
        public void SameDataCheckTellsTheRowsOfARepeatedPresetNo()
        {
            // Preset numbers 7, 8, 7: the first and third rows repeat 7, which gives the expected
            // "1, 3".
            PresetJobTests.Rows(w, "7", "8", "7");
            PresetControl grid = w.Form.GetPresetControl();
            w.Run(() =>
            {
                // The selection is reduced to the first PresetNo cell before the check runs.
                grid.presetPartnerGrid.ClearSelected();
                grid.presetPartnerGrid.SetCellState("PresetNo", 0, true);
            });
            string said = null;
            // The same-data check is the first item of the check-data button's menu.
            ToolStripItem same = PartnerWindow.Find<partner::neoXPartner.UI.PartnerControl.Ribbon.MenuButton>(Ribbon.option, "checkDataMenuButton").menu.Items[0];

            // A single reply reads the check's message, answers it and then cancels the
            // ProgressLayoutsForm, which ends the modeless run.
            Modeless(() => ClickItem(same), f =>
            {
                said = Dialogs.MessageText(f);
                PartnerWindow.Answer(f, DialogResult.OK);
                Dialogs.ClickLater(Application.OpenForms.OfType<ProgressLayoutsForm>().Single(), "cancelButton");
            });

            Assert.Equal("Check same data: 1, 3", said);
        }

        [Fact]
        public void PrintLogDefinitionAddedIsListedWhenReopened()
        {
            PartnerData pdata = w.Fresh();
            Action open = () => PartnerWindow.Click(Ribbon.data, "logButton");
            // The same open action is used twice: once to add the definition and once to read it
            // back from a reopened manager.
            w.Modal(open, f =>
            {
                PartnerWindow.Find<TextBox>(f, "captionTextBox").Text = "売上履歴";
                PartnerWindow.Click(f, "okButton");
                f.Close();
            });
            Assert.Equal("売上履歴", w.Run(() => pdata.logManager.logs.Single().log.caption));

            object listed = null;
            // The reopened list is expected to hold the caption in its second row.
            w.Modal(open, f => { listed = PartnerWindow.Find<DataGridView>(f, "logListDataGridView").Rows[1].Cells[0].Value; f.Close(); });
            Assert.Equal("売上履歴", listed);
        }

        [Fact]
        public void LabelAddedInTheLabelManagerJoinsTheData()
        {
            w.Fresh();
            w.Modal(() => PartnerWindow.Click(Ribbon.data, "labelButton"), f =>
            {
                DataGridView list = PartnerWindow.Find<DataGridView>(f, "labelListDataGridView");
                list.ClearSelection();
                // Only the first row is selected before the caption is typed and OK is clicked.
                list.Rows[0].Selected = true;
                PartnerWindow.Find<TextBox>(f, "captionTextBox").Text = "棚ラベル";
                PartnerWindow.Click(f, "okButton");
                f.Close();
            });
            // The label is looked up through DataCenter's current data rather than the object
            // returned by Fresh.
            Assert.Contains("棚ラベル", w.Run(() => DataCenter.GetData().GetCurrentPartnerData().labelManager.labels.Select(l => l.label.caption).ToList()));
        }

        [Fact]
        public void ImageAddedInTheImageManagerJoinsTheData()
        {
            PartnerData pdata = w.Fresh();
            string png = Path.Combine(dir, "logo.png");
            // A 40×30 PNG with its left half black. Its size is checked on the image that is
            // added.
            using (Bitmap bmp = new Bitmap(40, 30))
            {
                using (Graphics g = Graphics.FromImage(bmp)) g.FillRectangle(Brushes.Black, 0, 0, 20, 30);
                bmp.Save(png, ImageFormat.Png);
            }
            Form manager = null;
            // A printer-menu image, which the manager leaves out as the other image lists do.
            PartnerImage menu = new PartnerImage();
            menu.img.type = neoXImageType.Menu;
            menu.img.caption = "メニュー";
            menu.img.bmpData = File.ReadAllBytes(png);
            w.Run(() => pdata.imageManager.AddImage(menu));
            string[] listed = null;

            // The first reply handles the manager, recording its list and pressing add. The second
            // reply handles the file dialog, then presses the manager's OK.
            w.Modal(() => PartnerWindow.Click(Ribbon.data, "imageButton"),
                f => { manager = f; listed = PartnerWindow.Find<ListBox>(f, "imageListBox").Items.Cast<string>().ToArray(); Dialogs.ClickLater(f, "addButton"); },
                f => { PartnerWindow.ChooseFile(f, png); Dialogs.ClickLater(manager, "okButton"); });

            // The image is found by the caption "logo", which is the file's name without its
            // extension.
            PartnerImage added = w.Run(() => pdata.imageManager.images.Single(i => i.img.caption == "logo"));
            Assert.Equal(40, added.img.width);
            Assert.Equal(30, added.img.height);
            Assert.DoesNotContain(listed, s => s.EndsWith("メニュー"));
        }

        /// <summary>
        /// Calls the protected OnClick through reflection, so the item's Click handlers run
        /// directly.
        /// </summary>
        static void ClickItem(ToolStripItem item) => typeof(ToolStripItem).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(item, new object[] { EventArgs.Empty });

        [Fact]
        public void PrinterOptionsSavedAsSe10AreOpenedAgain()
        {
            string se10 = Path.Combine(dir, "shop.se10");
            string[] opened = null;
            decimal value = 0;
            // The NumericUpDown is found by walking opCtrl, then decimalOption, then the given
            // name.
            Func<Form, string, NumericUpDown> dec = (f, name) => PartnerWindow.Find<NumericUpDown>(PartnerWindow.Find<Control>(PartnerWindow.Find<Control>(f, "opCtrl"), "decimalOption"), name);
            using (new Edition(ProgramAddVer.Dev))
            {
                Action open = () => PartnerWindow.Click(Ribbon.dev, "printerSettingButton");
                Form options = null;
                w.Modal(open,
                    f =>
                    {
                        options = f;
                        ToolStripItem newDecimal = PartnerWindow.Field<ToolStripItem>(f, "decimalToolStripMenuItem");
                        // The id box is the only TextBox whose Tag is the boxed int 5.
                        TextBox id = Dialogs.All(f).OfType<TextBox>().Single(t => 5.Equals(t.Tag));
                        // A new Decimal's numbers entered as text, no Return (Mono dropped them), the length first (it
                        // raises the others' maximum); then a shorter one, and the first chosen again (over its maximum).
                        ClickItem(newDecimal);
                        dec(f, "lengthNumericUpDown").Text = "4";
                        dec(f, "maxNumericUpDown").Text = "99";
                        dec(f, "valueNumericUpDown").Text = "12.5";
                        id.Text = "A101";
                        ClickItem(newDecimal);
                        dec(f, "lengthNumericUpDown").Text = "1";
                        id.Text = "A102";
                        TreeView tree = PartnerWindow.Find<TreeView>(f, "optionTreeView");
                        // The first node is selected again before saving, so the first Decimal is
                        // on show when the file is written.
                        tree.SelectedNode = tree.Nodes[0];
                        Dialogs.ClickLater(f, "saveFileButton");
                    },
                    f => { PartnerWindow.ChooseFile(f, se10); Dialogs.ClickLater(options, "closeButton"); });
                Assert.True(File.Exists(se10));

                // The options form is reopened and the file is read back through its open button.
                w.Modal(open,
                    f => { options = f; Dialogs.ClickLater(f, "openFileButton"); },
                    f =>
                    {
                        PartnerWindow.ChooseFile(f, se10);
                        // Once the file dialog has gone, the open handler has read the file.
                        Dialogs.When(options, () => !f.Visible, () =>
                        {
                            TreeView tree = PartnerWindow.Find<TreeView>(options, "optionTreeView");
                            opened = tree.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
                            tree.SelectedNode = tree.Nodes[0];
                            value = dec(options, "valueNumericUpDown").Value;
                            options.Close();
                        });
                    });
            }
            // Both entries keep the name NewDecimal, and the first one still holds 12.5.
            Assert.Equal(new[] { "NewDecimal", "NewDecimal" }, opened);
            Assert.Equal(12.5m, value);
        }

        [Fact]
        public void CustomFontFileAddedIsLoadedIntoTheData()
        {
            PartnerData pdata = w.Fresh();
            // A .fnt head as FontManager.GetFontInfo reads it: the name, then at 56 the id (big-endian), width, height.
            byte[] fnt = new byte[128];
            System.Text.Encoding.ASCII.GetBytes("ShopFont").CopyTo(fnt, 0);
            // If the id is a big-endian four-byte field at bytes 56–59, byte 58 = 0x10 makes it
            // 0x00001000. Bytes 61 and 63 are then the low bytes of a width and height of 24 held
            // in two-byte fields.
            fnt[58] = 0x10; fnt[61] = 24; fnt[63] = 24;
            string file = Path.Combine(dir, "shop.fnt");
            File.WriteAllBytes(file, fnt);
            Form fonts = null;

            w.Modal(() => PartnerWindow.Click(Ribbon.data, "customButton"),
                f => { fonts = f; Dialogs.ClickLater(f, "addFontbutton"); },
                f => { PartnerWindow.ChooseFile(f, file); Dialogs.ClickLater(fonts, "okbutton"); });

            // Not a custom font number (0x1000): renumbered from the first custom one.
            NeoFont font = w.Run(() => pdata.fontManager.fonts.Single(x => x.IsCustomFont()));
            // The loaded font takes neoXConst.font_FontNoCustom as its id, not the file's 0x1000.
            Assert.Equal(neoXConst.font_FontNoCustom, font.id);
            // The rest of the name field is zero bytes, so the trailing NULs are trimmed before
            // comparing.
            Assert.Equal("ShopFont", font.name.TrimEnd('\0'));
            // The custom font is unloaded by its id at the end of the test.
            w.Run(() => pdata.fontManager.UnloadCustomFont(font.id, true));
        }

        [Fact]
        public void PrintLogRowLimitAbove32767IsKeptWithTheDefinition()
        {
            PartnerData pdata = w.Fresh();
            Form logs = null;
            w.Modal(() => PartnerWindow.Click(Ribbon.data, "logButton"),
                f =>
                {
                    logs = f;
                    // Once the list has shown its new-entry row (Mono selects it again at its first paint), as a user sees it.
                    DataGridView list = PartnerWindow.Find<DataGridView>(f, "logListDataGridView");
                    bool painted = false;
                    // The handler sets a flag so the caption is only typed after the list has
                    // painted once.
                    list.Paint += (s, e) => painted = true;
                    list.Invalidate();
                    Dialogs.When(f, () => painted, () =>
                    {
                        PartnerWindow.Find<TextBox>(f, "captionTextBox").Text = "売上履歴";
                        PartnerWindow.Click(f, "optioneButton");
                    });
                },
                f =>
                {
                    // The options' row limit box goes up to 65535.
                    PartnerWindow.Find<NumericUpDown>(f, "maxRowCountNumericUpDown").Value = 40000;
                    PartnerWindow.Click(f, "okButton");
                    // Once the options form is disposed, the log manager's OK is clicked and the
                    // manager is closed.
                    Dialogs.When(logs, () => f.IsDisposed, () => { PartnerWindow.Click(logs, "okButton"); logs.Close(); });
                });
            // 40000 fits the 0–65535 range of ushort but not the signed 16-bit range, so the
            // stored value is read as ushort.
            Assert.Equal(40000, w.Run(() => (ushort)pdata.logManager.logs.Single().log.maxRowInOneFile));
        }

        // A print log file name of the hour token made at 6 PM: the hour is 18, not 06 of the 12-hour clock (which
        // 6 AM gives too).
        [Fact]
        public void LogFileNameHourIsOfTheDaysTwentyFourHours()
        {
            string tz = Environment.GetEnvironmentVariable("TZ");
            // The offset is chosen so that local time is 18 h. Example: at 10 UTC it is
            // (18−10+24)%24 = 8. At 2 UTC it is 16, which becomes −8.
            int offset = (18 - DateTime.UtcNow.Hour + 24) % 24;
            if (offset > 14) offset -= 24;
            // Etc/GMT names carry the inverted sign, so offset 8 gives Etc/GMT-8, which is UTC+8.
            Environment.SetEnvironmentVariable("TZ", "Etc/GMT" + (offset > 0 ? "-" : "+") + Math.Abs(offset));
            // Clears the cached zone so that DateTime.Now reads the new TZ value.
            TimeZoneInfo.ClearCachedData();
            try
            {
                PrinterLog pl = new PrinterLog();
                // The format is the hour token, ended by a NUL character.
                pl.log.logFileNameFormat = "\\THH\0";
                // The hour is taken before and after the name is made, so a change of hour in
                // between still matches one of the two.
                string before = DateTime.Now.ToString("HH");
                string name = pl.MakeLogFileName();
                Assert.Contains(name, new[] { before, DateTime.Now.ToString("HH") }.Select(h => h + "." + pl.log.logFileExtName));
                // Shows that the TZ change took effect: the local hour is 18.
                Assert.Equal("18", before);
            }
            finally
            {
                // Restores TZ and clears the cache again, even when an assertion fails.
                Environment.SetEnvironmentVariable("TZ", tz);
                TimeZoneInfo.ClearCachedData();
            }
        }
    }
}

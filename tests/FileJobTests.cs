extern alias partner;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using partner::neoXPartner;
using Xunit;

namespace neoXPartner.Tests
{
    // The file jobs in the shared main window, through the ribbon's buttons, the file menu's
    // panels and the dialogs' own OK paths.
    [Collection(PartnerWindow.Name)]
    public class FileJobTests : WindowTests
    {
        public FileJobTests(PartnerWindow w) : base(w) { }

        // The recent-file list as found, put back after each test (the files the tests open are gone then).
        readonly ConfigFiles recent = new ConfigFiles("recentFileList.config");

        public override void Dispose()
        {
            w.Fresh();
            recent.Dispose();
            RecentFileList.Clear();
            RecentFileListSetting.Read();
            base.Dispose();
        }

        static PartnerData CurrentData => DataCenter.GetData().GetCurrentPartnerData();

        // A .lp10 with one layout of that caption holding one text item of that caption.
        string Lp10(string name, string caption, string text)
        {
            EncodeTransfer et = PartnerInit.Start();
            ChildLayout chl = PartnerInit.NewLabel(out PartnerData pdata);
            chl.owner.header.caption = caption;
            TextItem t = new TextItem { owner = chl };
            t.item.id = chl.keys.GetItemKey(ItemType.Text, null);
            t.item.caption = text;
            chl.AddItem(t);
            string file = Path.Combine(dir, name);
            pdata.ToNeoXData(et).WriteToNeoXFile(et).Write(file, et);
            return file;
        }

        // A change the undo records (so the file counts as not saved).
        void Change()
        {
            w.Run(() => PartnerWindow.Click(Ribbon, "zoomInButton"));
        }

        // The new button asks to save the changed file (No), the new-label dialog's OK makes a new file
        // with the chosen label and no name.
        [Fact]
        public void NewButtonMakesANewFileAfterAsking()
        {
            PartnerData old = w.Fresh();
            Change();
            w.Modal(() => PartnerWindow.Click(Ribbon, "newButton"),
                f => PartnerWindow.Answer(f, DialogResult.No),
                f => PartnerWindow.Click(f, "okButton"));
            w.Run(() =>
            {
                PartnerData pdata = CurrentData;
                Assert.NotSame(old, pdata);
                Assert.Empty(pdata.layoutManager.GetCurrentLayout().GetCurrentChildLayout().items);
                Assert.Equal(pdata.labelManager.labels[0].label.gid, pdata.layoutManager.GetCurrentLayout().childLayouts[0].header.labelGid);
                Assert.Equal("", OpenFileManager.currentFileName);
                Assert.True(w.Form.method.fileEdit.CheckFileSaved());
            });
        }

        // The open button's dialog takes a file name and OK opens it as the current file, remembered as recent.
        [Fact]
        public void OpenButtonOpensTheChosenFile()
        {
            string file = Lp10("open.lp10", "開くラベル", "品名");
            w.Fresh();
            w.Modal(() => PartnerWindow.Click(Ribbon, "openButton"), f =>
            {
                PartnerWindow.Find<TextBox>(f, "fileTextBox").Text = file;
                PartnerWindow.Click(f, "okButton");
            });
            w.Run(() =>
            {
                Assert.Equal("開くラベル", CurrentData.layoutManager.GetCurrentLayout().header.caption);
                Assert.Equal("品名", CurrentData.layoutManager.GetCurrentLayout().GetCurrentChildLayout().items.Single().itemBase.caption);
                Assert.Equal(file, OpenFileManager.currentFileName);
                Assert.Contains(file, RecentFileList.GetFileNames());
            });
        }

        // Opening a file that another process holds (a lock as another 001's): the open warns that it is in use and
        // opens it.
        [Fact]
        public void FileHeldByAnotherProcessOpensWithItsWarning()
        {
            string file = Lp10("held.lp10", "使用中", "品名"), said = null;
            w.Fresh();
            // The shell holds the lock on its own descriptor and becomes the sleep, so killing it frees the lock.
            System.Diagnostics.ProcessStartInfo lockIt = new System.Diagnostics.ProcessStartInfo("sh", "-c 'exec 9<\"" + file + "\"; flock -s 9; echo held; exec sleep 60'") { UseShellExecute = false, RedirectStandardOutput = true };
            using (System.Diagnostics.Process other = System.Diagnostics.Process.Start(lockIt))
            {
                try
                {
                    other.StandardOutput.ReadLine();
                    w.Modal(() => Assert.True(w.Form.method.fileEdit.ReadFile(file, out string err), err), f => { said = Dialogs.MessageText(f); PartnerWindow.Answer(f, DialogResult.OK); });
                }
                finally { other.Kill(); }
            }
            Assert.Equal("File read only 2", said);
            Assert.Equal(file, w.Run(() => OpenFileManager.currentFileName));
        }

        // An .lp7 in the layout neo7File/neo7Data read (big-endian): the 512-byte file header, then sections of a
        // 64-byte header and their data: a layout (header and one text item record), its label, a table, a
        // setting and the partner data (empty).
        static PartnerBuffer Lp7(EncodeTransfer et)
        {
            PartnerBuffer f = PartnerBuffer.MakeAPartnerBuffer();
            f.WriteString("Neo7Data", et, 8);
            f.WriteReverse(20);     // header id, versions, all-data flag
            f.WriteUint(300);       // dpi
            f.WriteUint(5);         // sections
            f.WriteUint(5);         // preset number length
            f.WriteReverse(512 - f.Length);

            PartnerBuffer head = PartnerBuffer.MakeAPartnerBuffer();
            head.WriteUint(1);      // child 0, its header
            head.WriteUint(5);      // layout id
            head.WriteString("旧ラベル", et, 32);
            head.WriteAsciiString("L1", 36);
            head.WriteUshort(300);
            head.WriteUshort(400);
            head.WriteUshort(1);
            head.WriteReverse(1024);
            PartnerBuffer items = PartnerBuffer.MakeAPartnerBuffer();
            items.WriteUint(3);     // child 0, its items
            items.WriteSbyte((sbyte)ItemType.Text);
            items.WriteAsciiString("T001", 4);
            items.WriteString("旧品名", et, 32);
            items.WriteUshort(10);
            items.WriteUshort(10);
            items.WriteReverse(256 - 1 - 4 - 32 - 4);
            PartnerBuffer layout = PartnerBuffer.MakeAPartnerBuffer();
            foreach (PartnerBuffer rec in new[] { head, items })
            {
                layout.WriteUint((uint)rec.Length);
                layout.WritePartnerBuffer(rec, 0, rec.Length);
            }
            Section(f, et, neo7FileDataSectionType.Layout, 2, layout);

            PartnerBuffer label = PartnerBuffer.MakeAPartnerBuffer();
            label.WriteUint(200);
            label.WriteUint(0);
            label.WriteAsciiString("L1", 36);
            label.WriteString("40x30", et, 32);
            label.WriteUshort(30);
            label.WriteUshort(40);
            label.WriteReverse(200 - 76);
            Section(f, et, neo7FileDataSectionType.Label, 1, label);

            PartnerBuffer table = PartnerBuffer.MakeAPartnerBuffer();
            table.WriteUint(256 + 128 + 8);
            table.WriteUint(0);
            table.WriteUint(7);
            table.WriteString("産地", et, 32);
            table.WriteByte((byte)TableType.Code);
            table.WriteByte(1);
            table.WriteReverse(256 - 42);
            table.WriteByte(0);
            table.WriteString("産地名", et, 32);
            table.WriteUshort(8);
            table.WriteReverse(128 - 35);
            table.WriteString("静岡", et, 8);
            Section(f, et, neo7FileDataSectionType.Table, 1, table);

            PartnerBuffer setting = PartnerBuffer.MakeAPartnerBuffer();
            setting.WriteUint(64 + 128);
            setting.WriteUint(1);
            setting.WriteUint(1);
            setting.WriteReverse(56);
            setting.WriteUint(31);
            setting.WriteUint(0);
            setting.WriteString("2021", et, 120);
            Section(f, et, neo7FileDataSectionType.Setting, 1, setting);
            Section(f, et, neo7FileDataSectionType.PartnerData, 1, PartnerBuffer.MakeAPartnerBuffer(68));
            return f;
        }

        static void Section(PartnerBuffer f, EncodeTransfer et, neo7FileDataSectionType type, uint count, PartnerBuffer data)
        {
            f.WriteUint((uint)type);
            f.WriteString(type.ToString().Substring(0, 4), et, 4);
            f.WriteUint((uint)(64 + data.Length));
            f.WriteUint(count);
            f.WriteReverse(48);
            f.WritePartnerBuffer(data, 0, data.Length);
        }

        // Opening an .lp7 (neo7 Std): ReadFile, as the open button reads the chosen file, converts it into the
        // current data.
        [Fact]
        public void Lp7IsOpenedAndConverted()
        {
            string file = Path.Combine(dir, "old.lp7");
            w.Fresh();
            w.Run(() =>
            {
                // Written on the window's thread, so none of its work meets the big-endian setting.
                VarToByte.DataEndian = DataEndian.BigEndian;
                try { Lp7(DataCenter.GetET()).SaveToFile(file); }
                finally { VarToByte.DataEndian = DataEndian.LittleEndian; }
                Assert.True(w.Form.method.fileEdit.ReadFile(file, out string err), err);
                Layout lyt = CurrentData.layoutManager.layouts.Single(l => l.header.id == 5);
                Assert.Equal("旧ラベル", lyt.header.caption);
                Assert.Equal("旧品名", lyt.GetChildLayout(StockParam.ChildLayoutStockType.Normal).items.OfType<TextItem>().Single().item.caption);
                Table tbl = CurrentData.tableManager.tables.Single();
                Assert.Equal("産地", tbl.header.caption);
                Assert.Equal("静岡", tbl.table.Rows[0]["産地名"]);
                Assert.Equal("20,21", CurrentData.commData.jan13_4);
            });
        }

        // Opening a corrupt .lp7: the open button says it can't be opened, and a good file opens after it (the old
        // format's byte order is set back also when its read throws).
        [Fact]
        public void CorruptLp7FailsAndAGoodFileStillOpens()
        {
            string bad = Path.Combine(dir, "bad.lp7"), good = Lp10("good.lp10", "次のラベル", "品名"), said = null;
            File.WriteAllText(bad, "not a label");
            w.Fresh();
            w.Modal(() => PartnerWindow.Click(Ribbon, "openButton"), f =>
            {
                PartnerWindow.Find<TextBox>(f, "fileTextBox").Text = bad;
                PartnerWindow.Click(f, "okButton");
            }, f => { said = Dialogs.MessageText(f); PartnerWindow.Answer(f, DialogResult.OK); });
            Assert.StartsWith("File open error", said);
            w.Run(() =>
            {
                Assert.True(w.Form.method.fileEdit.ReadFile(good, out string err), err);
                Assert.Equal("次のラベル", CurrentData.layoutManager.GetCurrentLayout().header.caption);
            });
        }

        // The file menu's open panel lists an opened file; its button opens it, its lock pins it, and the pin is
        // kept in the setting and shown when the menu is opened again. A listed file deleted meanwhile: its button
        // says it can't be opened and drops it, and the file that stays open keeps its lock.
        [Fact]
        public void RecentFileButtonOpensAndPins()
        {
            string file = Lp10("recent.lp10", "最近", "品名"), gone = Lp10("gone.lp10", "消えた", "品名");
            Control first = PartnerWindow.Find<partner::neoXPartner.UI.PartnerControl.PartnerTab>(Ribbon, "partnerTab1").header.firstButton;
            // The menu opened as a user opens it, and the file's button in its open panel.
            Func<FileButton> button = () =>
            {
                PartnerWindow.Click(first);
                return FileMenu("openControl").Controls[0].Controls.OfType<FileButton>().Single(b => b.file.name == file);
            };
            w.Run(() => Assert.True(w.Form.method.fileEdit.ReadFile(gone, out string err) && w.Form.method.fileEdit.ReadFile(file, out err), err));
            w.Fresh();
            w.Run(() =>
            {
                PartnerWindow.Click(button());
                Assert.Equal("最近", CurrentData.layoutManager.GetCurrentLayout().header.caption);
                Assert.Equal(file, OpenFileManager.currentFileName);

                PartnerWindow.Click(button(), "lockButton");
                RecentFileListSetting.Read();
                Assert.True(button().file.isLocked);
                PartnerWindow.Click(button(), "lockButton");
                Assert.False(RecentFileList.IsLockedFile(file));
                PartnerWindow.Find<ContextMenuStrip>(first, "menu").Close();
            });

            File.Delete(gone);
            string said = null;
            w.Modal(() => { PartnerWindow.Click(first); PartnerWindow.Click(FileMenu("openControl").Controls[0].Controls.OfType<FileButton>().Single(b => b.file.name == gone)); },
                f => { said = Dialogs.MessageText(f); PartnerWindow.Answer(f, DialogResult.OK); });
            Assert.StartsWith("File open error", said);
            w.Run(() => Assert.DoesNotContain(gone, RecentFileList.GetFileNames()));
            Assert.Equal(file, w.Run(() => OpenFileManager.currentFileName));
            // Another process's exclusive lock, as a second 001's "in use" check (OpenFileManager.IsEnableWrite) takes it, is refused.
            using (System.Diagnostics.Process p = System.Diagnostics.Process.Start("flock", "-n -x \"" + file + "\" true")) { p.WaitForExit(); Assert.Equal(1, p.ExitCode); }
        }
    
        // A file dropped on the window replaces the current file (mode 1) or adds its layouts (mode 2).
        // Mode 0 starts a new instance for each file (Program.Restart), which the test process can't be.
        [Fact]
        public void DroppedFileReplacesOrIsAppended()
        {
            string file = Lp10("drop.lp10", "落とす", "品名");
            int mode = MainSetting.dragOpenFileMode;
            try
            {
                foreach (int m in new[] { 1, 2 })
                {
                    PartnerData before = w.Fresh();
                    // An empty current layout would be replaced by the one added.
                    if (m == 2) LayoutJobTests.Place(w, AddItemStatus.AddText, 60, 60);
                    MainSetting.dragOpenFileMode = m;
                    DataObject data = new DataObject(DataFormats.FileDrop, new[] { file, Path.Combine(dir, "not.txt") });
                    w.Run(() => typeof(Control).GetMethod("OnDragDrop", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(w.Form, new object[] { new DragEventArgs(data, 0, 10, 10, DragDropEffects.Link, DragDropEffects.Link) }));
                    w.Run(() =>
                    {
                        List<string> captions = CurrentData.layoutManager.layouts.Select(l => l.header.caption).ToList();
                        Assert.Equal(m == 1 ? 1 : 2, captions.Count);
                        Assert.Equal("落とす", captions.Last());
                        Assert.Equal(m == 1 ? file : "", OpenFileManager.currentFileName);
                        Assert.Equal(m == 2, before == CurrentData);
                    });
                }
            }
            finally { MainSetting.dragOpenFileMode = mode; }
        }

        // The save button asks a name for a new file and writes it; after a change Ctrl+S writes the
        // change to that file without asking; the file read again and saved again holds the same sections.
        [Fact]
        public void SaveButtonAndCtrlSWriteTheFile()
        {
            string file = Path.Combine(dir, "saved.lp10");
            w.Fresh();
            w.Run(() => CurrentData.layoutManager.GetCurrentLayout().header.caption = "保存");
            w.Modal(() => PartnerWindow.Click(Ribbon, "saveButton"), f => PartnerWindow.ChooseFile(f, file));
            Assert.Equal("保存", PartnerInit.Read(file).layoutManager.layouts.Single().header.caption);
            Assert.Equal(file, w.Run(() => OpenFileManager.currentFileName));

            string id = LayoutJobTests.Place(w, AddItemStatus.AddText, 60, 60).Single().itemBase.id;
            Action ctrlS = () => w.Run(() => typeof(Control).GetMethod("ProcessCmdKey", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(w.Form, new object[] { new Message(), Keys.Control | Keys.S }));
            ctrlS();
            Assert.NotNull(PartnerInit.Read(file).layoutManager.layouts.Single().GetChildLayout(StockParam.ChildLayoutStockType.Normal).items[id]);
            Assert.True(w.Run(() => w.Form.method.fileEdit.CheckFileSaved()));

            neoXFile written = new neoXFile(), again = new neoXFile();
            written.Read(file, DataCenter.GetET(), out _);
            w.Run(() => Assert.True(w.Form.method.fileEdit.ReadFile(file, out string err), err));
            ctrlS();
            again.Read(file, DataCenter.GetET(), out _);
            Assert.Equal(written.header, again.header);
            Assert.Equal(written.dataSecs.Count, again.dataSecs.Count);
            for (int i = 0; i < written.dataSecs.Count; i++)
                Assert.True(written.dataSecs[i].Equals(again.dataSecs[i]), "section " + written.dataSecs[i]);
        }

        // Saving with the keys a user presses (xdotool, to the test's X display): Ctrl+S while a preset cell of a file
        // with no name is being edited asks a name and saves; the key, handled, types no "s" into the cell and leaves
        // the grid nothing to swallow of the next typing.
        [Fact]
        public void CtrlSInAnEditedPresetCellSavesAndTypesNothing()
        {
            string file = Path.Combine(dir, "keys.lp10");
            w.Fresh();
            PartnerUltraGrid g = w.Form.GetPresetControl().presetPartnerGrid.Grid;
            Func<int, System.Drawing.Point> cell = row => w.Run(() => g.PointToScreen(g.GetCellDisplayRectangle(g.Columns["PresetNo"].Index, row, false).Location));
            Func<string> text = () => w.Run(() => PartnerWindow.Field<TextBox>(g, "editText")?.Text);
            try
            {
                PartnerWindow.Xdo($"mousemove {cell(0).X + 5} {cell(0).Y + 5} click --repeat 2 1 sleep 0.5 type 120");
                Assert.True(ServerTests.WaitFor(() => text() == "120", 5000), text());
                PartnerWindow.Xdo("key ctrl+s");
                Form save = null;
                Assert.True(ServerTests.WaitFor(() => (save = w.Run(() => Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal))) != null, 10000));
                w.Run(() => PartnerWindow.ChooseFile(save, file));
                Assert.False(ServerTests.WaitFor(() => text() != "120", 2000), text());
                Assert.True(File.Exists(file));
                PartnerWindow.Xdo($"mousemove {cell(1).X + 5} {cell(1).Y + 5} click 1 sleep 0.5 type 79");
                Assert.True(ServerTests.WaitFor(() => text() == "79", 5000), text());
            }
            // The editor emptied, Escape ends the edit (leaving "120s" would stop the run at "Check preset no").
            finally { w.Run(() => PartnerWindow.Field<TextBox>(g, "editText").ResetText()); PartnerWindow.Xdo("key Escape"); ServerTests.WaitFor(() => w.Run(() => PartnerWindow.Field<Control>(g, "editCtl")) == null, 5000); }
        }

        // Closing a changed file asks; Cancel keeps the window open, Yes saves (asking a name) and closes.
        [Fact]
        public void ClosingAChangedFileAsksToSave()
        {
            string file = Path.Combine(dir, "closing.lp10");
            w.Fresh();
            Change();
            FormClosingEventArgs e = null;
            Action closing = () => typeof(Form).GetMethod("OnFormClosing", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(w.Form, new object[] { e = new FormClosingEventArgs(CloseReason.UserClosing, false) });
            w.Modal(closing, f => PartnerWindow.Answer(f, DialogResult.Cancel));
            Assert.True(e.Cancel);
            w.Modal(closing, f => PartnerWindow.Answer(f, DialogResult.Yes), f => PartnerWindow.ChooseFile(f, file));
            Assert.False(e.Cancel);
            Assert.True(File.Exists(file));
        }

        // The auto-save writes the current data to this run's recovery file; a recovery file no running
        // instance owns is offered at start (over the splash form) and, answered Yes, loaded as the current data
        // and removed.
        [Fact]
        public void AutoSaveWritesAndRecoveryLoads()
        {
            w.Fresh();
            w.Run(() => CurrentData.layoutManager.GetCurrentLayout().header.caption = "自動保存");
            string own = Path.Combine(PartnerPath.GetUserProgramRecPath(), PartnerPath.guid + ".lp10");
            w.Run(() => AutoSaveFile.AutoSaveWidthLock());
            Assert.Equal("自動保存", PartnerInit.Read(own).layoutManager.layouts.Single().header.caption);

            // Recovery files other runs left are put aside meanwhile (with two, the start would start another
            // instance for the second).
            string rec = PartnerPath.GetUserProgramRecPath(), aside = Path.Combine(dir, "aside");
            Directory.CreateDirectory(aside);
            foreach (string f in Directory.GetFiles(rec).Where(f => f != own)) File.Move(f, Path.Combine(aside, Path.GetFileName(f)));
            string lost = Path.Combine(rec, Guid.NewGuid() + ".lp10");
            try
            {
                File.Copy(Lp10("lost.lp10", "復旧", "品名"), lost);
                bool loaded = false;
                w.Run(() => { ProgramStart.GetProgramStart().splash = new SplashForm(); ProgramStart.GetProgramStart().splash.Show(); });
                w.Modal(() => loaded = AutoSaveFile.CheckAndLoadAutoSaveFile(), f => PartnerWindow.Answer(f, DialogResult.Yes));
                w.Run(() => ProgramStart.GetProgramStart().splash.Close());
                Assert.True(loaded);
                Assert.Equal("復旧", w.Run(() => CurrentData.layoutManager.layouts.Single().header.caption));
                Assert.False(File.Exists(lost));
                Assert.True(File.Exists(own));
            }
            finally
            {
                // The test's recovery file goes, the others' come back.
                File.Delete(lost);
                foreach (string f in Directory.GetFiles(aside)) File.Move(f, Path.Combine(rec, Path.GetFileName(f)));
            }
        }
    
        Control FileMenu(string panel)
        {
            Control first = PartnerWindow.Find<Control>(PartnerWindow.Find<Control>(PartnerWindow.Find<Control>(Ribbon, "partnerTab1"), "header"), "firstButton");
            return PartnerWindow.Find<Control>(first, panel);
        }

        // A code table of two fields (code, name) and these rows, written as a table file.
        string TableFile(string name, params string[] rows)
        {
            EncodeTransfer et = DataCenter.GetET();
            Table t = new Table();
            t.header.type = NeoXTableType.Code;
            t.header.keyFieldIndex = 1;
            t.NewField();
            t.NewField();
            foreach (string r in rows) t.table.Rows.Add(r.Split(','));
            string file = Path.Combine(dir, name);
            t.WriteToFile(file, new List<PartnerImage>(), et);
            return file;
        }

        static List<string> Rows(Table t)
        {
            return t.table.Rows.Cast<System.Data.DataRow>().Where(r => r[0].ToString() != "").Select(r => r[0] + "," + r[1]).ToList();
        }

        // The current layout with one text item (its preset column), the CSV of these lines in the program's encoding.
        string TextAndCsv(out string id, params string[] lines)
        {
            w.Fresh();
            id = LayoutJobTests.Place(w, AddItemStatus.AddText, 60, 60).Single().itemBase.id;
            string file = Path.Combine(dir, "rows.csv");
            File.WriteAllBytes(file, DataCenter.GetET().ec.GetBytes(string.Join("\r\n", lines) + "\r\n"));
            return file;
        }

        // The import panel's layout button takes a file in the open dialog; its layout is added after
        // the current one with a new id and, as its caption is taken, a caption of its own. The quick bar's undo
        // takes it back: the grid's item columns and the item tree are the first layout's again, and a value typed
        // into a cell (then Return) goes to its preset.
        [Fact]
        public void ImportLayoutButtonAddsTheFilesLayouts()
        {
            w.Fresh();
            string text = LayoutJobTests.Place(w, AddItemStatus.AddText, 60, 60).Single().itemBase.id;
            LayoutJobTests.Place(w, AddItemStatus.AddBarcodeJan13, 60, 160);
            Layout cur = w.Run(() => CurrentData.layoutManager.GetCurrentLayout());
            string file = Lp10("import.lp10", w.Run(() => cur.header.caption), "取込品名");
            w.Modal(() => PartnerWindow.Click(FileMenu("importControl"), "importLayoutButton"), f =>
            {
                PartnerWindow.Find<TextBox>(f, "fileTextBox").Text = file;
                PartnerWindow.Click(f, "okButton");
            });
            w.Run(() =>
            {
                Layout added = CurrentData.layoutManager.layouts.Last();
                Assert.Equal(2, CurrentData.layoutManager.layouts.Count);
                Assert.NotEqual(cur.header.id, added.header.id);
                Assert.NotEqual(cur.header.caption, added.header.caption);
                Assert.Equal("取込品名", added.GetChildLayout(StockParam.ChildLayoutStockType.Normal).items.Single().itemBase.caption);
                Assert.NotNull(CurrentData.GetPreset(added.header.id));
            });

            w.Run(() => PartnerWindow.Click(Ribbon, "undoButton"));
            PartnerGrid grid = w.Form.GetPresetControl().presetPartnerGrid;
            PartnerUltraGrid g = grid.Grid;
            w.Run(() =>
            {
                List<string> ids = LayoutJobTests.Current().items.Select(i => i.itemBase.id).OrderBy(i => i).ToList();
                Assert.Equal(ids, g.Columns.Cast<DataGridViewColumn>().Select(c => c.Name).Where(n => n != "PresetNo" && n != "Preset_Row_Flag").OrderBy(n => n));
                Assert.Equal(ids, LayoutJobTests.ItemNodes(w).Select(n => n.key).OrderBy(n => n));
                grid.ClearSelected();
                grid.SetCellState(text, 0, true);
                // A Save As dialog of an earlier test leaves the grid set to swallow the next key.
                PartnerUltraGrid.isSaveAsFile = false;
                PartnerWindow.PreProcess(g, PartnerWindow.WM_CHAR, '7');
                PartnerWindow.PreProcess(PartnerWindow.Field<Control>(g, "editCtl"), PartnerWindow.WM_KEYDOWN, (int)Keys.Return);
                Assert.Equal("7", CurrentPreset().data.Rows[0][text].ToString());
            });
        }

        // The CSV button asks whether to overwrite or append the rows present, then reads the CSV into
        // the preset rows (first column the preset number, then the items in input order).
        [Fact]
        public void ImportCsvFillsThenAppendsPresetRows()
        {
            string file = TextAndCsv(out string id, "1,りんご", "2,\"みかん,大\"");
            w.Modal(() => PartnerWindow.Click(FileMenu("importControl"), "importCSVButton"),
                f => PartnerWindow.Click(f, "overwriteButton"), f => PartnerWindow.ChooseFile(f, file));
            w.Modal(() => PartnerWindow.Click(FileMenu("importControl"), "importCSVButton"),
                f => PartnerWindow.Click(f, "appendButton"), f => PartnerWindow.ChooseFile(f, file));
            w.Run(() =>
            {
                // Every row present counts (each has its row flag), so appended rows follow all of them.
                List<string> values = CurrentPreset().data.Rows.Cast<System.Data.DataRow>().Select(r => r[id].ToString()).ToList();
                Assert.Equal(new[] { "りんご", "みかん,大" }, values.Take(2));
                Assert.Equal(new[] { "りんご", "みかん,大" }, values.Skip(2).Where(v => v != ""));
                Assert.True(values.LastIndexOf("りんご") >= values.Count - 20 - 2);
                Assert.Equal("2", CurrentPreset().data.Rows[1]["PresetNo"].ToString());
            });
        }

        // The CSV wizard opens the file, goes to the layout's page, replaces (the default appends after
        // every row present), moves all columns over and finishes (Yes): the rows become the layout's preset rows, shown
        // in the grid. A first visit to the page, all columns moved and Previous go before; the page shows the preset
        // number and the item under their captions and column letters.
        [Fact]
        public void CsvWizardImportsAllColumns()
        {
            string file = TextAndCsv(out string id, "5,ぶどう", "6,もも");
            string[] heads = null;
            // The wizard's steps are posted to its own loop, so each dialog they open reaches the next reply; Next and
            // the rest wait for the file in the preview (a step posted from the file dialog's reply would run in that
            // dialog's loop, before the wizard reads the file).
            w.Modal(() => PartnerWindow.Click(FileMenu("importControl"), "csvWizzardButton"),
                f =>
                {
                    PartnerWindow.Find<DataGridView>(f, "previewDataGridView").DataSourceChanged += (s, e) => f.BeginInvoke((MethodInvoker)(() =>
                    {
                        foreach (string b in new[] { "afterButton", "allColumnsButton", "previousButton", "afterButton" }) PartnerWindow.Click(f, b);
                        PartnerWindow.Find<ComboBox>(f, "appendComboBox").SelectedIndex = 1;
                        PartnerWindow.Click(f, "allColumnsButton");
                        heads = new[] { "previewDataGridView", "csvDataGridView", "presetDataGridView" }.SelectMany(g =>
                            PartnerWindow.Find<DataGridView>(f, g).Columns.Cast<DataGridViewColumn>().OrderBy(c => c.DisplayIndex).Select(c => c.HeaderText)).ToArray();
                        PartnerWindow.Click(f, "finishButton");
                    }));
                    f.BeginInvoke((MethodInvoker)(() => PartnerWindow.Click(f, "openButton")));
                },
                d => PartnerWindow.ChooseFile(d, file),
                m => PartnerWindow.Answer(m, DialogResult.Yes));
            w.Run(() =>
            {
                System.Data.DataTable d = CurrentPreset().data;
                Assert.Equal("ぶどう", d.Rows[0][id].ToString());
                Assert.Equal("6", d.Rows[1]["PresetNo"].ToString());
                Assert.Same(d, w.Form.GetPresetControl().presetPartnerGrid.Table);
                // No header row chosen: the page's CSV columns keep the names the file's preview gave them.
                Assert.Equal(heads.Take(2).Concat(new[] { "呼出番号(A)", CurrentData.layoutManager.GetCurrentLayout().GetCurrentChildLayout().items[id].itemBase.caption + "(B)" }), heads.Skip(2));
            });
        }

        // The table button adds the chosen table file as a table named after the file.
        [Fact]
        public void ImportTableAddsTheFilesTable()
        {
            string file = TableFile("産地.tbl", "1,静岡", "2,宮崎");
            w.Fresh();
            w.Modal(() => PartnerWindow.Click(FileMenu("importControl"), "importTableButton"),
                f => PartnerWindow.ChooseFile(f, file), f => PartnerWindow.Answer(f, DialogResult.OK));
            w.Run(() =>
            {
                Table t = CurrentData.tableManager.tables.Single(x => x.header.caption == "産地");
                Assert.Equal(new[] { "1,静岡", "2,宮崎" }, Rows(t));
            });
        }

        // The menu button replaces the printer menus with those of the chosen .mn10 file.
        [Fact]
        public void ImportMenuReplacesThePrinterMenus()
        {
            w.Fresh();
            string file = Path.Combine(dir, "menu.mn10");
            w.Run(() =>
            {
                PartnerData other = DataCenter.GetData().NewPartnerData(false, DataSystemEnum.Std);
                PrinterMenu m = new PrinterMenu();
                m.menu.id = other.printerMenuManager.GetAId();
                m.menu.name = "取込メニュー";
                other.printerMenuManager.menus.Add(m);
                neoXImageManager imgs = new neoXImageManager();
                other.imageManager.images.ForEach(i => imgs.images.Add(i.img.Copy()));
                neoXFile.WriteNeoXMenuFile(file, other.printerMenuManager.ToNeoXMenuManager(), imgs, DataCenter.GetET());
            });
            w.Modal(() => PartnerWindow.Click(FileMenu("importControl"), "importMenuButton"),
                f => PartnerWindow.ChooseFile(f, file), f => PartnerWindow.Answer(f, DialogResult.OK));
            Assert.Equal("取込メニュー", w.Run(() => CurrentData.printerMenuManager.menus.Last().menu.name));
        }

        // The export panel's CSV button writes the current layout's preset rows to the file chosen.
        [Fact]
        public void ExportCsvWritesThePresetRows()
        {
            TextAndCsv(out string id);
            w.Run(() =>
            {
                foreach (int i in new[] { 0, 1 })
                {
                    CurrentPreset().data.Rows[i]["PresetNo"] = (i + 1).ToString();
                    CurrentPreset().data.Rows[i][id] = i == 0 ? "りんご" : "みかん";
                }
            });
            string outFile = Path.Combine(dir, "out.csv");
            w.Modal(() => PartnerWindow.Click(FileMenu("outportControl"), "outportCSVButton"), f => PartnerWindow.ChooseFile(f, outFile));
            string[] lines = DataCenter.GetET().ec.GetString(File.ReadAllBytes(outFile)).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(new[] { "\"1\",\"りんご\"", "\"2\",\"みかん\"" }, lines.Take(2));
        }

        // The export panel's table button writes the table picked in its dialog to the file chosen.
        [Fact]
        public void ExportTableWritesThePickedTable()
        {
            string file = TableFile("産地.tbl", "1,静岡", "2,宮崎");
            w.Fresh();
            w.Modal(() => PartnerWindow.Click(FileMenu("importControl"), "importTableButton"),
                f => PartnerWindow.ChooseFile(f, file), f => PartnerWindow.Answer(f, DialogResult.OK));
            string outFile = Path.Combine(dir, "out.tbl");
            w.Modal(() => PartnerWindow.Click(FileMenu("outportControl"), "outportTableButton"), f =>
            {
                ListBox list = PartnerWindow.Find<ListBox>(f, "tableListBox");
                list.SelectedIndex = list.Items.IndexOf("産地");
                PartnerWindow.Click(f, "okButton");
            }, f => PartnerWindow.ChooseFile(f, outFile));
            Table read = new Table();
            read.ReadFromFile(outFile, out _, out _, DataCenter.GetET());
            Assert.Equal(new[] { "1,静岡", "2,宮崎" }, Rows(read));
        }

        // The menu's protection sets a password (the file turns read-only); asked again it takes the
        // password back in the unlock dialog and, answered No, clears it.
        [Fact]
        public void ProtectionSetsAndClearsThePassword()
        {
            w.Fresh();
            Action protect = () => w.Form.method.fileEdit.SetPassword();
            w.Modal(protect, f =>
            {
                PartnerWindow.Find<TextBox>(f, "pwdTextBox").Text = "abc";
                PartnerWindow.Find<TextBox>(f, "pwd2TextBox").Text = "abc";
                PartnerWindow.Click(f, "okButton");
            });
            w.Run(() =>
            {
                Assert.Equal("abc", CurrentData.passwordManager.partnerModifyPassword);
                Assert.True(CurrentData.passwordManager.isReadOnly);
                Assert.False(CurrentData.passwordManager.IsEnableEditAll());
            });
            w.Modal(protect, f =>
            {
                PartnerWindow.Find<TextBox>(f, "pwdTextBox").Text = "abc";
                PartnerWindow.Click(f, "okButton");
            }, f => PartnerWindow.Answer(f, DialogResult.No));
            w.Run(() =>
            {
                Assert.False(CurrentData.passwordManager.HasPassword());
                Assert.True(CurrentData.passwordManager.IsEnableEditAll());
            });
        }

        // The data version shows the least program and printer versions the file needs, for a new file the
        // first ones.
        [Fact]
        public void DataVersionIsShown()
        {
            w.Fresh();
            string text = null;
            w.Modal(() => w.Form.method.fileEdit.ShowDataVersion(), f => { text = Dialogs.MessageText(f); PartnerWindow.Answer(f, DialogResult.OK); });
            Assert.Equal("対応するラベルパートナーの最低バージョン：\t0.1.0.0\r\n\r\n対応する本体システムの最低バージョン：\t0.01", text);
        }
    
        // Rules the file jobs rest on: a file that is not a readable .lp10 is refused by open with an error (the
        // current data stays); a drop of files none of which is
        // a label file is refused with a message; an import that would pass 100 normal layouts is refused.
        [Fact]
        public void UnreadableAndUnsupportedFilesAreRefused()
        {
            PartnerData before = w.Fresh();
            string bad = Path.Combine(dir, "bad.lp10");
            File.WriteAllText(bad, "not a label file");
            w.Run(() =>
            {
                Assert.False(w.Form.method.fileEdit.ReadFile(bad, out string err));
                Assert.NotEqual("", err);
                Assert.Same(before, CurrentData);
            });

            string text = null;
            DataObject data = new DataObject(DataFormats.FileDrop, new[] { Path.Combine(dir, "a.txt") });
            w.Modal(() => typeof(Control).GetMethod("OnDragDrop", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(w.Form, new object[] { new DragEventArgs(data, 0, 10, 10, DragDropEffects.Link, DragDropEffects.Link) }), f =>
                {
                    text = Dialogs.MessageText(f);
                    PartnerWindow.Answer(f, DialogResult.OK);
                });
            Assert.False(string.IsNullOrEmpty(text));
            Assert.Same(before, w.Run(() => CurrentData));

            string file = Lp10("many.lp10", "多い", "品名");
            w.Run(() =>
            {
                for (int i = 0; i < 99; i++) CurrentData.layoutManager.GetLayoutList().AddLayout(CurrentData.layoutManager.GetCurrentLayout().Copy());
                Assert.False(w.Form.method.fileEdit.ImportFile(file, out string err));
                Assert.NotEqual("", err);
                Assert.Equal(100, CurrentData.layoutManager.GetLayoutList().layouts.Count);
            });
        }

        // The CSV import with the tab separator: quoted fields followed by a tab stay apart, so each line gives the preset
        // number and the item's value.
        [Fact]
        public void CsvWizardSplitsQuotedTabSeparatedFields()
        {
            string file = TextAndCsv(out string id, "\"5\"\t\"ぶどう\"", "\"6\"\t\"もも\"");
            bool tab = false;
            w.Modal(() => PartnerWindow.Click(FileMenu("importControl"), "csvWizzardButton"),
                f =>
                {
                    PartnerWindow.Find<DataGridView>(f, "previewDataGridView").DataSourceChanged += (s, e) => f.BeginInvoke((MethodInvoker)(() =>
                    {
                        // The file is read with the comma first; the tab button reads it again.
                        if (!tab)
                        {
                            tab = true;
                            PartnerWindow.Find<RadioButton>(f, "radioButton2").Checked = true;
                            return;
                        }
                        PartnerWindow.Click(f, "afterButton");
                        PartnerWindow.Find<ComboBox>(f, "appendComboBox").SelectedIndex = 1;
                        PartnerWindow.Click(f, "allColumnsButton");
                        PartnerWindow.Click(f, "finishButton");
                    }));
                    f.BeginInvoke((MethodInvoker)(() => PartnerWindow.Click(f, "openButton")));
                },
                d => PartnerWindow.ChooseFile(d, file),
                m => PartnerWindow.Answer(m, DialogResult.Yes));
            w.Run(() =>
            {
                System.Data.DataTable d = CurrentPreset().data;
                Assert.Equal("5", d.Rows[0]["PresetNo"].ToString());
                Assert.Equal("ぶどう", d.Rows[0][id].ToString());
                Assert.Equal("6", d.Rows[1]["PresetNo"].ToString());
                Assert.Equal("もも", d.Rows[1][id].ToString());
            });
        }

        // The CSV wizard opened while no layout has a preset to take the data: it opens with an empty layout list and
        // closes with Cancel.
        [Fact]
        public void CsvWizardOpensWithNoLayoutToTakeTheData()
        {
            PartnerData pdata = w.Fresh();
            int listed = -1;
            w.Run(() => pdata.presetManager.presets.Clear());
            w.Modal(() => PartnerWindow.Click(FileMenu("importControl"), "csvWizzardButton"),
                f =>
                {
                    listed = PartnerWindow.Find<ListBox>(f, "layoutsListBox").Items.Count;
                    PartnerWindow.Click(f, "cancelButton");
                });
            Assert.Equal(0, listed);
        }
    }
}

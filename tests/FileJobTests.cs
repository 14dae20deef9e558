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
    // Issue 20: the file jobs (20-37) in the shared main window, through the ribbon's buttons, the file menu's
    // panels and the dialogs' own OK paths.
    [Collection(PartnerWindow.Name)]
    public class FileJobTests : IDisposable
    {
        readonly PartnerWindow w;
        readonly string dir = Path.Combine(Path.GetTempPath(), "fileJobs" + Guid.NewGuid().ToString("N"));

        public FileJobTests(PartnerWindow w)
        {
            this.w = w;
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            w.Fresh();
            Directory.Delete(dir, true);
        }

        PartnerRibbon Ribbon => w.Form.GetToolBar();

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

        static PartnerData Read(string file)
        {
            EncodeTransfer et = DataCenter.GetET();
            neoXFile xf = new neoXFile();
            Assert.True(xf.Read(file, et, out _));
            neoXData xd = new neoXData();
            xd.ReadFromNeoXFile(xf, et);
            PartnerData pdata = new PartnerData();
            pdata.FromNeoXData(xd, et);
            return pdata;
        }

        // A change the undo records (so the file counts as not saved).
        void Change()
        {
            w.Run(() => PartnerWindow.Click(Ribbon, "zoomInButton"));
        }

        // Job 20: the new button asks to save the changed file (No), the new-label dialog's OK makes a new file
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

        // Job 21: the open button's dialog takes a file name and OK opens it as the current file, remembered as recent.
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

        // Job 22: the recent list shows an opened file; its button hands the file to open, its pin is kept in the
        // setting.
        [Fact]
        public void RecentFileButtonOpensAndPins()
        {
            string file = Lp10("recent.lp10", "最近", "品名");
            w.Run(() =>
            {
                Assert.True(w.Form.method.fileEdit.ReadFile(file, out string err), err);
                RecentFileListUI ui = new RecentFileListUI();
                ui.SetFileList(RecentFileList.GetFiles());
                FileButton b = ui.Controls[0].Controls.OfType<FileButton>().First();
                Assert.Equal(file, b.file.name);
                string asked = null;
                ui.OpenRecentFile += (s, e) => asked = e.FileName;
                PartnerWindow.Click(b);
                Assert.Equal(file, asked);

                PartnerWindow.Click(b, "lockButton");
                RecentFileListSetting.Read();
                Assert.True(RecentFileList.IsLockedFile(file));
                PartnerWindow.Click(ui.Controls[0].Controls.OfType<FileButton>().Single(f => f.file.name == file), "lockButton");
                Assert.False(RecentFileList.IsLockedFile(file));
            });
        }
    
        // Job 23: a file dropped on the window replaces the current file (mode 1) or adds its layouts (mode 2).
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

        // Job 24: the save button asks a name for a new file and writes it; after a change Ctrl+S writes the
        // change to that file without asking.
        [Fact]
        public void SaveButtonAndCtrlSWriteTheFile()
        {
            string file = Path.Combine(dir, "saved.lp10");
            w.Fresh();
            w.Run(() => CurrentData.layoutManager.GetCurrentLayout().header.caption = "保存");
            w.Modal(() => PartnerWindow.Click(Ribbon, "saveButton"), f => PartnerWindow.ChooseFile(f, file));
            Assert.Equal("保存", Read(file).layoutManager.layouts.Single().header.caption);
            Assert.Equal(file, w.Run(() => OpenFileManager.currentFileName));

            string id = LayoutJobTests.Place(w, AddItemStatus.AddText, 60, 60).Single().itemBase.id;
            w.Run(() => typeof(Control).GetMethod("ProcessCmdKey", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(w.Form, new object[] { new Message(), Keys.Control | Keys.S }));
            Assert.NotNull(Read(file).layoutManager.layouts.Single().GetChildLayout(StockParam.ChildLayoutStockType.Normal).items[id]);
            Assert.True(w.Run(() => w.Form.method.fileEdit.CheckFileSaved()));
        }

        // Job 25: closing a changed file asks; Cancel keeps the window open, Yes saves (asking a name) and closes.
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

        // Job 26: the auto-save writes the current data to this run's recovery file; a recovery file no running
        // instance owns is offered at start (over the splash form) and, answered Yes, loaded as the current data
        // and removed.
        [Fact]
        public void AutoSaveWritesAndRecoveryLoads()
        {
            w.Fresh();
            w.Run(() => CurrentData.layoutManager.GetCurrentLayout().header.caption = "自動保存");
            string own = Path.Combine(PartnerPath.GetUserProgramRecPath(), PartnerPath.guid + ".lp10");
            w.Run(() => AutoSaveFile.AutoSaveWidthLock());
            Assert.Equal("自動保存", Read(own).layoutManager.layouts.Single().header.caption);

            // Recovery files other runs left are put aside meanwhile (with two, the start would start another
            // instance for the second).
            string rec = PartnerPath.GetUserProgramRecPath(), aside = Path.Combine(dir, "aside");
            Directory.CreateDirectory(aside);
            foreach (string f in Directory.GetFiles(rec).Where(f => f != own)) File.Move(f, Path.Combine(aside, Path.GetFileName(f)));
            string lost = Path.Combine(rec, Guid.NewGuid() + ".lp10");
            File.Copy(Lp10("lost.lp10", "復旧", "品名"), lost);
            bool loaded = false;
            w.Run(() => { ProgramStart.GetProgramStart().splash = new SplashForm(); ProgramStart.GetProgramStart().splash.Show(); });
            w.Modal(() => loaded = AutoSaveFile.CheckAndLoadAutoSaveFile(), f => PartnerWindow.Answer(f, DialogResult.Yes));
            w.Run(() => ProgramStart.GetProgramStart().splash.Close());
            Assert.True(loaded);
            Assert.Equal("復旧", w.Run(() => CurrentData.layoutManager.layouts.Single().header.caption));
            Assert.False(File.Exists(lost));
            Assert.True(File.Exists(own));
            foreach (string f in Directory.GetFiles(aside)) File.Move(f, Path.Combine(rec, Path.GetFileName(f)));
        }
    }
}

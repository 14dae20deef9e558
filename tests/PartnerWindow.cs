extern alias partner;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using partner::neoXPartner;
using Xunit;

namespace neoXPartner.Tests
{
    // 001 loaded into the test process, set up by the start steps the file and item code rest on
    // (ProgramStart: read setting, init font, the label list of init data).
    static class PartnerInit
    {
        static bool done;

        internal static EncodeTransfer Start()
        {
            if (!done)
            {
                done = true;
                PartnerPath.Init();
                ProgramStart start = ProgramStart.GetProgramStart();
                foreach (string step in new[] { "ReadSettingStep_Step", "InitFontStep_Step" })
                    typeof(ProgramStart).GetMethod(step, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(start, null);
                DataCenter.GetData().labelManager.Init();
            }
            return DataCenter.GetET();
        }

        // A new file's data (current: as the start's init data makes it, the one the item code draws with).
        internal static ChildLayout NewLabel(out PartnerData pdata, bool current = false)
        {
            pdata = DataCenter.GetData().NewPartnerData(current, DataSystemEnum.Std);
            return pdata.layoutManager.layouts.Last().GetChildLayout(StockParam.ChildLayoutStockType.Normal);
        }

        // An .lp10 read as ReadFile reads it (to see what a job wrote), not loaded in the window.
        internal static PartnerData Read(string file)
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
    }

    // 001's main window (MainFormNeoX), started once for the whole test run and shared.
    //
    // How to use it: mark the test class [Collection(PartnerWindow.Name)] and take a PartnerWindow in its
    // constructor (xunit hands every class of the collection the same one; the window starts with the first).
    //   w.Run(() => w.Form.method.layoutEdit.ZoomIn());            runs on the window's UI thread and waits
    //   int n = w.Run(() => DataCenter.GetData().GetCurrentPartnerData().layoutManager.layouts.Count);
    //   w.Modal(() => w.Form.method.fileEdit.NewFile(),              runs code that shows modal dialogs; each
    //           f => PartnerWindow.Click(f, "okButton"));            reply gets the next new form, on the UI thread
    //   PartnerWindow.Answer(f, DialogResult.No)                     answers a MessageBox (or any modal form)
    //   PartnerWindow.ChooseFile(f, path)                            answers an Open/SaveFileDialog
    //   PartnerWindow.Find<Button>(f, "okButton")                    a control of a form by its Name
    //   w.Fresh()                                                    a new file (one std label) as the current data
    // Every exception of the UI-thread code comes back to the test. Leave the window as you'd like to find it:
    // no dialog open; use Fresh() to start from a new file.
    //
    // The window is started on its own STA thread the way ProgramStart.Start joins the start steps in a
    // FuncStepManager: read setting and init font (PartnerInit.Start, the same two steps), create control, show
    // splash, init neo10Server (the server 002 is started), init mainForm, init data, show mainForm
    // (Application.Run). Left out: the step "check windows fonts", which starts checkFont children of the running
    // exe (here the test host), and Main's KillSever/CheckStart. The window opens a new .lp10 written by the
    // fixture, so no recovery prompt can show at start. At the end of the collection the file is marked saved, the
    // window is closed (its UI thread ends) and the server stopped, as Program.StartForm ends.
    [CollectionDefinition(PartnerWindow.Name)]
    public class PartnerWindowCollection : ICollectionFixture<PartnerWindow> { }

    // What the window's job tests share: the window, a temp folder of their own (deleted after each test), the ribbon.
    public abstract class WindowTests : IDisposable
    {
        protected readonly PartnerWindow w;
        protected readonly string dir = Path.Combine(Path.GetTempPath(), "windowTest" + Guid.NewGuid().ToString("N"));

        protected WindowTests(PartnerWindow w)
        {
            this.w = w;
            Directory.CreateDirectory(dir);
        }

        public virtual void Dispose()
        {
            Directory.Delete(dir, true);
        }

        protected PartnerRibbon Ribbon => w.Form.GetRibbon();

        // The current layout's preset rows.
        protected static Preset CurrentPreset()
        {
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            return pdata.presetManager.GetPreset(pdata.layoutManager.GetCurrentLayout().header.id);
        }

        // The current file's layouts.
        protected static List<Layout> Layouts()
        {
            return DataCenter.GetData().GetCurrentPartnerData().layoutManager.GetLayoutList().layouts.ToList();
        }

        // A handler of the layout list's menu (LayoutControl), as its menu item runs it; replies answer the
        // dialogs it shows (PartnerWindow.Modal).
        protected void LayoutMenu(string handler, params Action<Form>[] replies)
        {
            w.Modal(() => typeof(LayoutControl).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(w.Form.GetLayoutControl(), new object[] { null, EventArgs.Empty }), replies);
        }
    }

    public sealed class PartnerWindow : IDisposable
    {
        public const string Name = "PartnerWindow";
        const int Timeout = 60000;

        public readonly string dir = Path.Combine(Path.GetTempPath(), "partnerWindow" + Guid.NewGuid().ToString("N"));
        // Mono's file dialogs show the user's Desktop folder first and stop at a message when it is missing: made for
        // the run and removed after it when the fixture made it.
        readonly string desktop = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
        readonly bool desktopMade;
        public MainFormNeoX Form { get; private set; }
        // The start's step "init neo10Server" (on a thread of its own): done once its connect to the server returned.
        public FuncStep ServerStep { get; private set; }
        readonly Thread ui;
        Exception startError;
        // The user's config and copy files that the window's start, jobs and close write, put back after the run.
        readonly ConfigFiles configs, otherFiles;

        public PartnerWindow()
        {
            Directory.CreateDirectory(dir);
            desktopMade = !Directory.Exists(desktop);
            Directory.CreateDirectory(desktop);
            EncodeTransfer et = PartnerInit.Start();
            configs = new ConfigFiles("recentFileList.config", "fileSetting.config", "viewStyle.config");
            otherFiles = ConfigFiles.At(new[] { PartnerPath.GetUserProgramConfigPathD() + @"\OpenFileFormSetting.config",
                PartnerPath.GetUserProgramConfigPathD() + @"\ProgramStartSetting.config",
                PartnerPath.GetUserProgramCopyDataPath() + @"\" + ClipboardData.copyDataFile,
                PartnerPath.GetUserProgramCopyDataPath() + @"\" + ClipboardData.copyLayoutToAnotherDataFile }.Select(f => f.Replace('\\', '/')));
            PartnerPath.HoldKey(PartnerPath.guid);
            string start = Path.Combine(dir, "start.lp10");
            PartnerInit.NewLabel(out PartnerData pdata);
            pdata.ToNeoXData(et).WriteToNeoXFile(et).Write(start, et);

            ui = new Thread(() =>
            {
                try
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    Control.CheckForIllegalCrossThreadCalls = false;
                    ProgramStart ps = ProgramStart.GetProgramStart();
                    ps.openFileName = start;
                    FuncStepManager steps = new FuncStepManager();
                    steps.AddStep(Step("read setting", () => PartnerInit.Start()));
                    foreach (var s in new[] { ("create control", "CreateMainFornControl_step", true), ("show splash form", "ShowSplashFormStep_Step", false),
                        ("init neo10Server", "InitNeoXServer_step", true), ("init mainForm", "InitMainFormStep_Step", false),
                        ("init data", "InitData_Step", false), ("show mainForm", "ShowMainForm_Step", false) })
                    {
                        MethodInfo m = typeof(ProgramStart).GetMethod(s.Item2, BindingFlags.NonPublic | BindingFlags.Instance);
                        FuncStep step = Step(s.Item1, (FuncStep.StepFunc)Delegate.CreateDelegate(typeof(FuncStep.StepFunc), ps, m));
                        step.isAsyn = s.Item3;
                        if (s.Item1 == "init neo10Server") ServerStep = step;
                        steps.AddStep(step);
                    }
                    steps.RunAllStep();
                }
                catch (Exception e) { startError = e; }
            }) { Name = "PartnerWindow UI", IsBackground = true };
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();

            // Shown ends with isInitShow false and the title of the opened file.
            for (int i = 0; i < Timeout / 100; i++)
            {
                MainFormNeoX f = FormIfShown();
                if (f != null) { Form = f; break; }
                if (startError != null || !ui.IsAlive) break;
                Thread.Sleep(100);
            }
            if (Form == null) throw new InvalidOperationException("main window not shown", startError);
        }

        static FuncStep Step(string message, FuncStep.StepFunc f)
        {
            FuncStep step = new FuncStep(message);
            step.step += f;
            return step;
        }

        static MainFormNeoX FormIfShown()
        {
            MainFormNeoX f = (MainFormNeoX)typeof(MainFormNeoX).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            return f != null && f.IsHandleCreated && f.Visible && !f.isInitShow ? f : null;
        }

        // Runs f on the UI thread and waits (at most a minute).
        public T Run<T>(Func<T> f)
        {
            T result = default;
            Exception error = null;
            IAsyncResult r = Form.BeginInvoke((MethodInvoker)(() => { try { result = f(); } catch (Exception e) { error = e; } }));
            if (!r.AsyncWaitHandle.WaitOne(Timeout)) throw new TimeoutException("UI thread busy (a dialog left open?)");
            Form.EndInvoke(r);
            if (error != null) throw new TargetInvocationException(error.Message, error);
            return result;
        }

        public void Run(Action a)
        {
            Run(() => { a(); return 0; });
        }

        // Runs open on the UI thread, where it shows modal forms; each reply in turn is given the next form that
        // opens (on the UI thread, while it shows) and must close it or let the code go on. Returns once open ends.
        public void Modal(Action open, params Action<Form>[] replies)
        {
            List<Form> seen = Run(() => Application.OpenForms.Cast<Form>().ToList());
            Exception error = null;
            IAsyncResult r = Form.BeginInvoke((MethodInvoker)(() => { try { open(); } catch (Exception e) { error = e; } }));
            foreach (Action<Form> reply in replies)
            {
                Form next = null;
                for (int i = 0; i < Timeout / 100 && next == null && !r.IsCompleted; i++)
                {
                    Thread.Sleep(100);
                    next = Run(() => Application.OpenForms.Cast<Form>().LastOrDefault(f => f != Form && !seen.Contains(f) && f.Visible && f.Modal));
                }
                if (next == null) throw new InvalidOperationException("no dialog opened" + (error != null ? ": " + error : ""));
                seen.Add(next);
                Run(() => reply(next));
            }
            if (!r.AsyncWaitHandle.WaitOne(Timeout)) throw new TimeoutException("still running after the replies (a dialog left open?)");
            Form.EndInvoke(r);
            if (error != null) throw new TargetInvocationException(error.Message, error);
        }

        // A control of c by its Name (searched through c's controls), or else c's own field of that name (the
        // ribbon's buttons made in code have no Name).
        public static T Find<T>(Control c, string name) where T : Control
        {
            Control[] found = c.Controls.Find(name, true);
            return found.Length > 0 ? (T)found[0] : Field<T>(c, name);
        }

        // A field of o by its name, private or of a base class too.
        public static T Field<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null) return (T)f.GetValue(o);
            }
            throw new ArgumentException("no field " + name + " in " + o.GetType().Name);
        }

        // Clicks a button of c (found as Find finds it): its Click handlers run, also when it is on a ribbon page
        // not shown (where PerformClick does nothing).
        public static void Click(Control c, string button)
        {
            Click(Find<Control>(c, button));
        }

        public static void Click(Control button)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(button, new object[] { EventArgs.Empty });
        }

        // Answers a file dialog (Open/SaveFileDialog, shown by Mono as form f) with path: typed in its file name box,
        // then its Open/Save button.
        public static void ChooseFile(Form f, string path)
        {
            FileDialog dialog = Field<FileDialog>(f, "owner");
            Field<ComboBox>(dialog, "fileNameComboBox").Text = path;
            Field<Button>(dialog, "openSaveButton").PerformClick();
        }

        public const int WM_KEYDOWN = 0x100, WM_CHAR = 0x102;

        // A key message for c as a key press travels: c's PreProcessMessage, then its form's dialog keys.
        public static bool PreProcess(Control c, int msg, int key)
        {
            Message m = Message.Create(c.Handle, msg, (IntPtr)key, IntPtr.Zero);
            return c.PreProcessMessage(ref m);
        }

        // Clicks and keys as a user makes them: xdotool's commands, to the test's X display.
        public static void Xdo(string commands)
        {
            System.Diagnostics.Process.Start("xdotool", commands).WaitForExit();
        }

        // Closes a modal form (a MessageBox) with the answer given.
        public static void Answer(Form f, DialogResult answer)
        {
            f.DialogResult = answer;
        }

        // A code table named caption, made with the data tab's table button: the wizard, then its edit window's OK.
        public void CodeTable(string caption)
        {
            Modal(() => Click(Form.GetRibbon().data, "tableButton"),
                f =>
                {
                    Find<RadioButton>(f, "codeRadioButton").Checked = true;
                    Click(f, "nextButton");
                    Find<TextBox>(f, "captionTextBox").Text = caption;
                    Click(f, "nextButton");
                    Click(f, "finishButton");
                },
                f => Click(f, "okButton"));
        }

        // A new file's data (the std label of the start, no file name) loaded in the window as the current data.
        public PartnerData Fresh()
        {
            return Run(() =>
            {
                DataCenter data = DataCenter.GetData();
                PartnerData old = data.GetCurrentPartnerData();
                PartnerData pdata = data.NewPartnerData(true, DataSystemEnum.Std);
                pdata.labelManager = old.labelManager.Copy();
                pdata.labelManager.owner = pdata;
                foreach (ChildLayout l in pdata.layoutManager.GetCurrentLayout().childLayouts)
                    l.header.labelGid = pdata.labelManager.labels[0].label.gid;
                old.Dispose();
                data.RemovePartnerData(old.guid);
                Form.LoadPartnerData(pdata);
                Form.method.undo.InitUndo();
                Form.ResetRibbonToolBarButton();
                OpenFileManager.UnlockCurrentFile();
                OpenFileManager.currentFileName = "";
                Form.ResetTitle();
                return pdata;
            });
        }

        public void Dispose()
        {
            if (Form != null && ui.IsAlive)
            {
                // Nothing left to save, so closing asks nothing; then Application.Run returns and the UI thread ends.
                Run(() => { Form.method.undo.InitUndo(); Form.Close(); });
                ui.Join(Timeout);
            }
            neoXServer.GetServer().Stop();
            AutoSaveFile.ClearAutoSaveFile();
            // The run's work folder goes, as the program's end removes it (Program.DeleteUserGUIDPath).
            try { Directory.Delete(PartnerPath.GetUserProgramGUIDPath().Replace('\\', '/'), true); } catch (IOException) { }
            configs.Dispose();
            otherFiles.Dispose();
            if (desktopMade && !Directory.EnumerateFileSystemEntries(desktop).Any()) Directory.Delete(desktop);
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }
    }
}

/*
 * Entry point: it reads logging switches from the command line, takes a named mutex so instances
 * run one at a time, and then either runs a one-off command or starts the main window. ProgramArgs
 * decides which path is taken; DoArgumentMethod returns true when a command ran. StartForm blocks
 * while the window runs, then tears down the font DLL, the user folders, the server and autosave
 * files. Restart launches this same executable with extra arguments, and the teardown relies on it
 * to start a hidden child that clears the font folder. The process always ends by killing itself.
 */
using System;

using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;

namespace neoXPartner
{
    /// <summary>
    /// 程式進入點
    /// </summary>
    static class Program
    {
        /// <summary>
        /// 程式生存guid
        /// </summary>
        public readonly static PartnerGUId guid = new PartnerGUId();

        #region Main函数
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // PartnerPath must be initialised first because the mutex name and the user folder
            // below come from it.
            PartnerPath.Init();

            if (args.Length != 0)
            {
                // The log switches may appear in any argument. Each hit is blanked out of args[i]
                // so ProgramArgs later drops it as an empty entry. For example, {"/writelog",
                // "a.lbl"} becomes {"", "a.lbl"}.
                for (int i = 0; i < args.Length; i++)
                {
                    string arg = args[i];

                    if (arg.ToLower().IndexOf("/writelog") >= 0)
                    {
                        ProgramSetting.isWriteLogEx = true;
                        // logArg keeps a leading space because Restart appends it directly to a
                        // child's arguments, so children inherit the same logging mode.
                        ProgramSetting.logArg = " /writelog";
                        args[i] = arg.Replace("/writelog", "");
                    }

                    if (arg.ToLower().IndexOf("/writetestlog") >= 0)
                    {
                        ProgramSetting.isWriteLogEx = true;
                        ProgramSetting.isTestLogEx = true;
                        ProgramSetting.logArg = " /writetestlog";
                        args[i] = arg.Replace("/writetestlog", "");
                    }
                }
            }

            ProgramSetting.Read();

            if (ProgramSetting.isWriteLog || ProgramSetting.isWriteLogEx)
            {
                LogManager.InitLogType(new LogType[]{LogType.ProStart,
                                                 LogType.ProEnd,
                                                 LogType.Except,
                                                 LogType.CreatFnt
                                                 });
            }

            // For a checkFont child, the pipe name in args[1] is added to the log file name so
            // that parallel children each write their own log.
            if (args.Length > 1)
            {
                if (args[0] == "checkFont")
                {
                    LogManager.logFileAdd = "_checkFont_" + args[1].ToString();
                }
            }

            LogManager.InitLogFileDelete();

            LogManager.WriteLog("=====================================================", LogType.ProStart, LogLevel.Nor);

            LogManager.WriteLog("START Exe", LogType.ProStart, LogLevel.Nor);

            if (args.Length != 0)
            {
                string argstrs = "\r\n";

                foreach (string arg in args)
                {
                    argstrs += "\t\t" + arg + "\r\n";
                }

                LogManager.WriteLog("ARGS: " + argstrs, LogType.ProStart, LogLevel.Nor);
            }

            ProgramArgs pargs = new ProgramArgs(args);

            // Every instance built from the same guid waits here until the holder releases it. A
            // restarted child therefore blocks until its parent reaches ReleaseMutex.
            Mutex mutex = new Mutex(false, PartnerPath.guid);
            PartnerPath.HoldKey(PartnerPath.guid);

            if (mutex.WaitOne())
            {
                try
                {
                    //自製指令判斷
                    if (pargs.DoArgumentMethod())
                    {
                        // A command-only run removes its per-run user folder and exits without
                        // opening any window.
                        DeleteUserGUIDPath();
                        LogManager.WriteLog("END exe", LogType.ProEnd, LogLevel.Nor);
                    }
                    else
                    {
                        // Ends leftover server processes, but only when no other instance of this
                        // program is running.
                        neoXServer.KillSever();

                        ProgramStartSetting.CheckStart();

                        // Records that startup is in progress before any fonts or windows are
                        // created.
                        ProgramStartSetting.isStarting = true;
                        ProgramStartSetting.Write();

                        UDFontManager.InitUDFontPath();

                        //開啟font pipe，不要清楚資料夾
                        DirectoryInfo dir1 = new DirectoryInfo(UDFontManager.udFontPath);
                        Mutex mutex_file = new Mutex(false, dir1.Name);
                        PartnerPath.HoldKey(dir1.Name);

                        // A second mutex named after the UD font folder is held for the whole
                        // window session.
                        if (mutex_file.WaitOne())
                        {
                            // Under Mono an exception that leaves an event handler shows the unhandled-exception dialog, as
                            // .NET does by default: Abort closes the forms and ends the program, Ignore goes on.
                            if (Type.GetType("Mono.Runtime") != null)
                            {
                                Application.ThreadException += (s, e) =>
                                {
                                    using (ThreadExceptionDialog d = new ThreadExceptionDialog(e.Exception))
                                    {
                                        if (d.ShowDialog() != DialogResult.Abort) return;
                                    }
                                    Application.Exit();
                                    Environment.Exit(0);
                                };
                            }
                            // Blocks until the main form closes, because the last startup step
                            // calls Application.Run.
                            StartForm(pargs.openFileName);
                            mutex_file.ReleaseMutex();
                        }


                    }
                }
                catch
                { }

                // Any exception from either branch is discarded by the empty catch, so the mutex
                // is still released here.
                mutex.ReleaseMutex();
            }

            // Killing the process ends it even if background or pipe threads are still alive.
            Process.GetCurrentProcess().Kill();
        }
        #endregion

        /// <summary>
        /// 啟動程式主視窗
        /// </summary>
        /// <param name="openFile">開啟檔名稱</param>
        private static void StartForm(string openFile = "")
        {
            try
            {
                LogManager.WriteLog("Start Form", LogType.ProStart, LogLevel.Nor);
                // The file to open is handed to the startup singleton before Start, so its data
                // step can choose between the file, the autosave and a new document.
                ProgramStart.GetProgramStart().openFileName = openFile;
                ProgramStart.GetProgramStart().Start();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                LogManager.WriteLog(ex.Message, LogType.Except, LogLevel.Nor);
            }
            finally
            {
                // The teardown runs in a fixed order whether or not startup failed. The DLL is
                // unloaded and the folders and UD fonts are cleared first, then the server is
                // stopped. After a two-second pause the autosave files are removed, and last a
                // hidden child is started to clear the UD font folder.
                LogManager.WriteLog("DalvenexFontAndBarcodeAPI.UnloadDLL", LogType.ProEnd, LogLevel.Nor);
                DalvenexFontAndBarcodeAPI.UnloadDLL();
                LogManager.WriteLog("DeleteUserGUIDPath", LogType.ProEnd, LogLevel.Nor);
                DeleteUserGUIDPath();
                LogManager.WriteLog("ClearUDFont", LogType.ProEnd, LogLevel.Nor);
                UDFontManager.ClearUDFont();
                LogManager.WriteLog("neo10Server stop", LogType.ProEnd, LogLevel.Nor);
                neoXServer.GetServer().Stop();
                System.Threading.Thread.Sleep(2000);
                LogManager.WriteLog("ClearAutoSaveFile", LogType.ProEnd, LogLevel.Nor);
                AutoSaveFile.ClearAutoSaveFile();
                LogManager.WriteLog("RunExeWithArgs.ClearUDFont", LogType.ProEnd, LogLevel.Nor);
                ProgramArgs.RunExeWithArgs.ClearUDFont();
                LogManager.WriteLog("END exe", LogType.ProEnd, LogLevel.Nor);
                CheckFontPool.isChecking = false;
            }

        }

        /// <summary>
        /// 程式退出移除目錄
        /// </summary>
        public static void DeleteUserGUIDPath()
        {
            // Delete failures are ignored, so a locked or missing folder does not stop the
            // shutdown.
            string guidPath = PartnerPath.GetUserProgramGUIDPath();

            try
            {
                if (Directory.Exists(guidPath) == true)
                {
                    Directory.Delete(guidPath, true);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// 重启程式
        /// </summary>
        /// <param name="arg">重启参数</param>
        /// <param name="isHide">是否隐藏窗口</param>
        public static void Restart(string arg, bool isHide = false)
        {
            // Starts a new copy of this executable; the call returns as soon as the child is
            // launched.
            string exePath = System.Windows.Forms.Application.ExecutablePath;
            Process process = new Process();
            process.StartInfo.FileName = exePath;
            process.StartInfo.Arguments = arg + ProgramSetting.logArg;
            // Shell execution is turned off because CreateNoWindow only takes effect when
            // UseShellExecute is false.
            process.StartInfo.UseShellExecute = false;

            if (isHide)
            {
                process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                process.StartInfo.CreateNoWindow = true;
            }

            LogManager.WriteLog("restart exe: " + arg, LogType.ProStart, LogLevel.Nor);
            process.Start();
        }
    }
}

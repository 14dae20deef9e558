/*
 * Appends Log entries to a text file chosen on first use and filters them by level and type. The
 * file path, threshold level and type list are static and shared by all threads. WriteLog builds
 * the path lazily through InitLogFile, unless InitLogFile(string) set one first. Named mutexes
 * make file naming and cleanup run in one process at a time, and a lock keeps appends within one
 * process one at a time. InitLogFileDelete removes old files from the same folder.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;

namespace neoXPartner
{
    public static class LogManager
    {
        /// <summary>
        /// Entries at or above this level are written regardless of their type.
        /// </summary>
        private static LogLevel level = LogLevel.Adv;
        private static List<LogType> logTypeList = new List<LogType>();
        private static string logFile = null;
        /// <summary>
        /// Appended to the timestamp in generated file names, so it must be set before the first
        /// write to have any effect.
        /// </summary>
        public static string logFileAdd = "";
        private static object logLock = new object();

        /// <summary> ファイルのオープン </summary>
        private static void InitLogFile()
        {
            // The test flags send logs to a folder on the desktop, created if needed; otherwise
            // the program's user log folder is used.
            if (ProgramSetting.isTestLog || ProgramSetting.isTestLogEx)
            {
                string tempdir = SpecialFolder.GetMyDesktop() + "\\neo10Logs\\";
                System.IO.Directory.CreateDirectory(tempdir);
                logFile = tempdir + string.Format("{0}.txt", System.DateTime.Now.ToString("yyyyMMdd_HHmmss") + logFileAdd);
            }
            else
            {
                logFile = PartnerPath.GetUserProgramLogPath() + "\\" + string.Format("{0}.txt", System.DateTime.Now.ToString("yyyyMMdd_HHmmss") + logFileAdd);
            }

            
            // MutexForFiles : ファイルの排他制御用 Mutex 1秒より短く終了すること
            Mutex MutexForFiles = new Mutex(false, "InitLogFile");
            // If a file with the generated name already exists, a new name is built by
            // DifferenceText.GetDifferenceTextEx from the base name and the names of all files in
            // that folder. The named mutex makes this check-and-rename run in one process at a
            // time.
            if (MutexForFiles.WaitOne())
            {
                if (File.Exists(logFile))
                {
                    FileInfo tFileInfo = new FileInfo( logFile);
                    DirectoryInfo tDirectoryInfo = tFileInfo.Directory;
                    FileInfo[] tInfo =  tDirectoryInfo.GetFiles();
                    List<string> tList = new List<string>();
                    foreach (FileInfo tNowInfo in tInfo)
                    {
                        tList.Add(Path.GetFileNameWithoutExtension(tNowInfo.FullName));
                    }

                    logFile = tDirectoryInfo.FullName + "\\" +  DifferenceText.GetDifferenceTextEx(Path.GetFileNameWithoutExtension(logFile),tList) + ".txt";
                }
                MutexForFiles.ReleaseMutex();

            }
        }

        /// <summary>
        /// Sets an explicit log path; null or empty keeps the current setting. The FileInfo
        /// constructor only checks that the path is well formed, and if it throws, a generated name
        /// is used instead. The file itself is not created here.
        /// </summary>
        public static void InitLogFile(string file)
        {
            if (file == null || file == "")
                return;
            try
            {
                FileInfo fInfo = new FileInfo(file);
                logFile = file;
            }
            catch
            {
                InitLogFile();
            }
        }


        public static void InitLogType(params LogType[] logTypes)
        {
            InitLogType(LogLevel.Adv, logTypes);
        }

        /// <summary>
        /// Replaces both the threshold level and the whole type list; the overload without a level
        /// uses Adv.
        /// </summary>
        public static void InitLogType(LogLevel logLevel, params LogType[] logTypes)
        {
            level = logLevel;
            lock (logTypeList)
            {
                logTypeList = new List<LogType>(logTypes);
            }
        }

        public static void AddLogType(LogType logType)
        {
            lock (logTypeList)
            {
                // Keeps the list free of duplicates.
                if (!logTypeList.Contains(logType))
                {
                    logTypeList.Add(logType);
                }
            }
        }

        public static void RemoveLogType(LogType logType)
        {
            lock (logTypeList)
            {
                logTypeList.Remove(logType);
            }
        }

        /// <summary> ログ書き込み </summary>
        /// <param name="logText">ログ文字列</param>
        /// <param name="logT">ログタイプ</param>
        /// <param name="logL">ログレベル</param>
        /// <param name="isWriteStackTrace">スタックトレースを記載するか</param>
        /// <param name="stackTraceLevel">スタックトレースのレベル</param>
        public static void WriteLog(string logText, LogType logT, LogLevel logL = LogLevel.Nor, bool isWriteStackTrace = false, int stackTraceLevel = 0)
        {
            Log l = new Log();
            l.Message = logText;
            l.level = logL;
            l.logT = logT;
            l.isWriteStackTrace = isWriteStackTrace;
            // この先インスタンスから呼び出しているならその２個下が呼び出し基準
            l.stackTraceLevel = stackTraceLevel + 3;
            WriteLog(l);
        }

        public static void WriteLog(Log log)
        {
            if (logFile == null) // ログファイル名が作成できていない場合
            {
                InitLogFile(); // 新しくオープンする
            }

            // An entry is written if its level is at or above the threshold, if the list holds
            // LogType.All, or if the list holds the entry's own type. With threshold Adv, an entry
            // with a lower level is still written when its type has been added.
            if ((log.level >= level || logTypeList.Contains(LogType.All)) || logTypeList.Contains(log.logT))
            {
                lock (logLock)
                {
                    // AppendAllText opens, appends and closes the file on each call, so the file
                    // is not held open between entries.
                    File.AppendAllText(logFile, log.ToString());
                }
            }
        }

        /// <summary>
        /// Deletes every file in the log folder, of any extension, whose last write is more than
        /// five calendar days before today. A file last written six days earlier is deleted; one
        /// written five days earlier is kept.
        /// </summary>
        public static void InitLogFileDelete()
        {
            string logDir = PartnerPath.GetUserProgramLogPath() + "\\";

            if (ProgramSetting.isTestLog || ProgramSetting.isTestLogEx)
            {
                logDir = SpecialFolder.GetMyDesktop() + "\\neo10Logs\\";
            }

            try
            {

                DirectoryInfo tDirectoryInfo = new DirectoryInfo(logDir);

                if (!tDirectoryInfo.Exists)
                    return;

                // MutexForFiles : ファイルの排他制御用 Mutex 1秒より短く終了すること
                Mutex MutexForFiles = new Mutex(false, "InitLogFileDelete");
                if (MutexForFiles.WaitOne())
                {
                    FileInfo[] tFileInfo = tDirectoryInfo.GetFiles();

                    // Both dates are cut to midnight, so the time of day does not affect the
                    // count.
                    DateTime tNow = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);

                    foreach (FileInfo tFile in tFileInfo)
                    {
                        // A file that cannot be deleted is skipped, and any other failure, such as
                        // an error reading the folder, ends the call silently.
                        try
                        {
                            DateTime tInfo = new DateTime(tFile.LastWriteTime.Year, tFile.LastWriteTime.Month, tFile.LastWriteTime.Day, 0, 0, 0);

                            if ((tNow - tInfo).TotalDays > 5)
                            {
                                tFile.Delete();
                            }
                        }
                        catch
                        {

                        }
                    }

                    MutexForFiles.ReleaseMutex();
                }

            }
            catch (Exception)
            {

            }
        }
    }
}

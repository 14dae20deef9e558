/*
 * Appends filtered log records to one text file per run, and the file is created lazily on the
 * first record written. A record passes when its level reaches the threshold, or when its type, or
 * All, was enabled through InitLogType. File writes and the type list share logLock, so threads do
 * not interleave their records.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace midaTra
{
    /// <summary>
    /// The server's log: 001's LogManager on the server's own Log and ProgramSetting.
    /// </summary>
    static class LogManager
    {
        /// <summary>
        /// With the default of Adv, only Adv records pass by level; lower levels need their type
        /// enabled.
        /// </summary>
        private static LogLevel level = LogLevel.Adv;
        private static List<LogType> logTypeList = new List<LogType>();
        private static string logFile = null;
        private static object logLock = new object();

        private static void InitLogFile()
        {
            // The test-log flags send logs to a folder on the desktop.
            string dir = (ProgramSetting.isTestLog || ProgramSetting.isTestLogEx)
                ? SpecialFolder.GetMyDesktop() + "\\neo10Logs" : PartnerPath.GetUserProgramLogPath();
            Directory.CreateDirectory(dir);
            logFile = dir + "\\" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + "_server.txt";
            // A named mutex serialises name picking across processes that start within the same
            // second.
            Mutex mutexForFiles = new Mutex(false, "InitLogFile");
            if (mutexForFiles.WaitOne())
            {
                if (File.Exists(logFile))
                {
                    List<string> names = new List<string>();
                    foreach (FileInfo f in new DirectoryInfo(dir).GetFiles()) names.Add(Path.GetFileNameWithoutExtension(f.FullName));
                    // When a file with this timestamp already exists, DifferenceText picks a name
                    // that differs from every file name in the folder.
                    logFile = dir + "\\" + DifferenceText.GetDifferenceTextEx(Path.GetFileNameWithoutExtension(logFile), names) + ".txt";
                }
                mutexForFiles.ReleaseMutex();
            }
        }

        public static void InitLogType(params LogType[] logTypes)
        {
            lock (logLock)
            {
                logTypeList = new List<LogType>(logTypes);
            }
        }

        public static void WriteLog(string logText)
        {
            // Plain messages are Com records at level Nor, so with the default threshold they are
            // written only when Com or All is enabled.
            WriteLog(logText, LogType.Com);
        }

        public static void WriteLog(string logText, LogType logT, LogLevel logL = LogLevel.Nor, bool isWriteStackTrace = false, int stackTraceLevel = 0)
        {
            // For example, a Nor record of type StartExe is dropped after InitLogType(LogType.Com)
            // but written after InitLogType(LogType.All).
            if (!(logL >= level || logTypeList.Contains(LogType.All) || logTypeList.Contains(logT))) return;
            Log l = new Log();
            l.Message = logText;
            l.level = logL;
            l.logT = logT;
            l.isWriteStackTrace = isWriteStackTrace;
            l.stackTraceLevel = stackTraceLevel + 2;
            // Any failure to create or append to the file is swallowed, so logging never throws
            // into the caller.
            try
            {
                lock (logLock)
                {
                    // The file name is fixed on the first record that passes, inside the lock, so
                    // only one thread creates it.
                    if (logFile == null) InitLogFile();
                    File.AppendAllText(logFile, l.ToString());
                }
            }
            catch
            {
            }
        }
    }
}

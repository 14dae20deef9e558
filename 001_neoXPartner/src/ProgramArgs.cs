/*
 * Parses the command line into one custom command (clear UD fonts, check fonts, create fonts), a
 * no-autosave-message flag, or a file to open. The constructor sets type and its payload,
 * DoArgumentMethod runs the command, and Main uses the result to skip the window. The nested
 * RunExeWithArgs builds such command lines and relaunches the program through Program.Restart.
 * This is how the main instance spawns the font-clearing child and one font worker per processor.
 */
using neoXPartner;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace neoXPartner
{
    /// <summary>
    /// 自製程式執行類別
    /// </summary>
    public class ProgramArgs
    {
        /// <summary>
        /// 自製程式類別
        /// </summary>
        public class ProgramCommand
        {
            /// <summary>
            /// 清除udfont指令
            /// </summary>
            public const string clearUDFontArg = "clearUDFont";

            /// <summary>
            /// server指令
            /// </summary>
            public const string server = "programServer";

            /// <summary>
            /// 不顯示自動儲存檔的訊息
            /// </summary>
            public const string noAutoSaveMsg = "noAutoSaveMsg";

            /// <summary>
            /// 檢查font
            /// </summary>
            public const string checkFont = "checkFont";

            /// <summary>
            /// 建立font
            /// </summary>
            public const string createFont = "createFont";
        }

        /// <summary>
        /// 自製參數類別
        /// </summary>
        public readonly string[] argsArray = new string[] {
            ProgramCommand.createFont,
            ProgramCommand.clearUDFontArg,
            ProgramCommand.server,
            ProgramCommand.noAutoSaveMsg,
            ProgramCommand.checkFont,
            "/writelog",
            "/writetestlog"
        };

        /// <summary>
        /// 程式執行類別
        /// </summary>
        public ProgramArgsEnum type = ProgramArgsEnum.None;

        /// <summary>
        /// udFont資料夾路徑
        /// </summary>
        public string udFontPath = "";

        /// <summary>
        /// 開啟檔名稱
        /// </summary>
        public string openFileName = "";

        /// <summary>
        /// 自製程式類別
        /// </summary>
        /// <param name="args"></param>
        public ProgramArgs(string[] args)
        {
            // Only args[0] is compared with a command name, and the match is exact and
            // case-sensitive; a command elsewhere in the list is ignored.
            if (args.Length == 0) return;

            //清除udfont
            if (args[0] == ProgramCommand.clearUDFontArg)
            {
                // The folder path is stored with its quotes removed. Without a non-empty second
                // argument, type stays None and normal startup follows.
                if (args.Length >= 2 && !string.IsNullOrEmpty(args[1]))
                {
                    type = ProgramArgsEnum.ClearUDFont;
                    udFontPath = args[1].Replace("\"", "");
                }
            }

            if (args[0] == ProgramCommand.noAutoSaveMsg)
            {
                // This only sets a static flag and leaves type as None. The program therefore
                // still opens its window, just without the autosave message.
                AutoSaveFile.isNoMsg = true;
            }

            //檢查字型

            if (args[0] == ProgramCommand.checkFont)
            {
                if (args.Length >= 2 && !string.IsNullOrEmpty(args[1]))
                {
                    type = ProgramArgsEnum.CheckFont;
                    cf.pipName = args[1];
                }
            }

            //建立字型
            if (args[0] == ProgramCommand.createFont)
            {
                if (args.Length >= 2 && !string.IsNullOrEmpty(args[1]))
                {
                    type = ProgramArgsEnum.CreateFont;
                    ct.pipName = args[1];
                }
            }

            // Empty entries and exact command names are dropped, and a single remaining argument
            // is treated as a file to open. For {"clearUDFont", "C:\fonts"}, the list is reduced
            // to {"C:\fonts"}. That is a directory, so File.Exists is false and openFileName stays
            // empty.
            args = RemoveCommandArgs(args);

            if (args.Length == 1)
            {
                string openFile = args[0];

                if (System.IO.File.Exists(openFile))
                {
                    openFileName = openFile;
                }
            }
        }

        /// <summary>
        /// 執行自製參數
        /// </summary>
        public bool DoArgumentMethod()
        {
            // Returns true for any recognised command, which tells Main to skip the window and
            // end.
            if (type == ProgramArgsEnum.None) return false;

            if (type == ProgramArgsEnum.ClearUDFont)
            {
                ClearUDFont();
            }

            if (type == ProgramArgsEnum.CheckFont)
            {
                CheckFont();

            }

            if (type == ProgramArgsEnum.CreateFont)
            {
                CreateFont();
            }

            return true;
        }

        /// <summary>
        /// 清除UdFont
        /// </summary>
        private void ClearUDFont()
        {
            // Waits two seconds before deleting the UD font folder.
            System.Threading.Thread.Sleep(2000);
            UDFontManager.ClearUDFont(udFontPath);
        }

        /// <summary>
        /// 檢查字型
        /// </summary>
        private void CheckFont()
        {
            cf.DoCheckFont();
        }

        /// <summary>
        /// 建立字型
        /// </summary>
        private void CreateFont()
        {
            ct.DoCreateFont();
        }

        /// <summary>
        /// 移除空白及自製指令參數
        /// </summary>
        /// <param name="arg">參數</param>
        /// <returns>剩餘參數</returns>
        private string[] RemoveCommandArgs(string[] arg)
        {
            List<string> result = new List<string>();

            foreach (string item in arg)
            {
                if (string.IsNullOrEmpty(item))
                    continue;

                // The comparison is exact, so the command name "checkFont" is dropped, but a pipe
                // name or a path that merely contains it is kept.
                if (argsArray.Contains(item))
                {
                    continue;
                }

                result.Add(item);
            }

            return result.ToArray();
        }

        /// <summary>
        /// 建立字型
        /// </summary>
        private CreateFont ct = new CreateFont();

        /// <summary>
        /// 檢查字型
        /// </summary>
        private CheckFont cf = new CheckFont();

        /// <summary>
        /// 自製指令執行
        /// </summary>
        public static class RunExeWithArgs
        {
            /// <summary>
            /// 重啟程式並清除UdFont
            /// </summary>
            public static void ClearUDFont()
            {
                // For example, the path C:\fonts\ produces the arguments clearUDFont "C:\fonts",
                // which this constructor turns back into a path without quotes.
                string arg = string.Format("{0} \"{1}\"",
                                            ProgramCommand.clearUDFontArg,
                                            UDFontManager.udFontPath.TrimEnd('\\')); // a trailing '\' escapes the closing quote; Mono then refuses to start the child

                Program.Restart(arg, true);
            }

            /// <summary>
            /// 不顯示自動儲存檔訊息
            /// </summary>
            public static void ReadAutoSaveFileNotMsg()
            {
                Program.Restart(ProgramCommand.noAutoSaveMsg);
            }

            /// <summary>
            /// 檢查字型
            /// </summary>
            public static void CheckFont()
            {
                LogManager.WriteLog("check font pool init", LogType.ProStart, LogLevel.Nor);
                // The pool is initialised before any pipe name is requested from it.
                CheckFontPool.Init();

                int nums = Environment.ProcessorCount;

                // One hidden child is started per logical processor, each with its own pipe name;
                // with 8 processors, 8 checkFont processes are launched.
                for (int i = 0; i < nums; i++)
                {
                    string pipName = CheckFontPool.CallCheckFont();

                    string arg = string.Format("{0} {1}",
                                                ProgramCommand.checkFont,
                                                pipName);

                    LogManager.WriteLog("start check font " + i.ToString(), LogType.ProStart, LogLevel.Nor);
                    Program.Restart(arg, true);
                }
            }

            /// <summary>
            /// 建立字型
            /// </summary>
            public static void CreateFont()
            {
                // Follows the same pattern as CheckFont: one hidden createFont child per
                // processor, each given a pipe name from CreateFontPool.
                CreateFontPool.Init();

                int nums = Environment.ProcessorCount;

                for (int i = 0; i < nums; i++)
                {
                    string pipName = CreateFontPool.CallCreateFont();

                    string arg = string.Format("{0} {1}",
                                              ProgramCommand.createFont,
                                              pipName);

                    Program.Restart(arg, true);
                }
            }
        }
    }
}

/*
 * Starts the application: takes logging switches from the command line, loads saved settings, sets
 * up logging if either source asks for it, then runs the argument handling, server start and main
 * form in that order.
 */
using System;
using System.Windows.Forms;
using System.Net.NetworkInformation;

namespace midaTra
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // /writelog オプション読込
            if (args.Length != 0)
            {
                // Each argument that contains a switch sets the matching flag and has the switch
                // text removed from its slot in args, so later argument handling sees the rest.
                for (int i = 0; i < args.Length; i++)
                {
                    string arg = args[i];

                    if (arg.ToLower().IndexOf(ProgramSetting.logText) >= 0)
                    {
                        ProgramSetting.isWriteLogEx = true;
                        args[i] = arg.Replace(ProgramSetting.logText, "");
                    }

                    if (arg.ToLower().IndexOf(ProgramSetting.testLogText) >= 0)
                    {
                        ProgramSetting.isWriteLogEx = true;
                        ProgramSetting.isTestLogEx = true;
                        args[i] = arg.Replace(ProgramSetting.testLogText, "");
                    }
                }
            }

            // Runs after the switches so that either the saved isWriteLog or a command-line switch
            // can enable logging below.
            ProgramSetting.Read();

            // ログフォルダを初期化する。

            if (ProgramSetting.isWriteLog || ProgramSetting.isWriteLogEx)
                LogManager.InitLogType(new LogType[] { LogType.StartExe, LogType.Com });
            LogManager.WriteLog("=====================================================", LogType.StartExe, LogLevel.Nor, true, 0);

            ProgramStart.ReadArgsRun();
            ProgramStart.StartServer();
            ProgramStart.ShowForm();
        }
    }
}

/*
 * Turns command-line switches into settings for PartnerServer and for showing the main form.
 * ReadArgsRun must run before StartServer and ShowForm, because both read the flags it sets.
 * Arguments are matched case-insensitively after trimming. The value after "-namedpipe" keeps its
 * original case. The firewall switch opens the UDP discovery port and then kills the process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Windows.Forms;
using Ionic.Zip;

namespace midaTra
{
    static class ProgramStart
    {
        public const string hideFormArg = "-h";
        public const string useNamedPipe = "-namedpipe";
        public const string useUsb = "-usbprinter";
        public const string useSocketPrinter = "-socketprinter";
        public const string openFileWall = "-openFileWall";

        public static bool isShowMainForm = false;
        public static void StartServer()
        {
            PartnerServer.Start();
        }

        public static void ReadArgsRun()
        {
            string[] args = Environment.GetCommandLineArgs();
            List<string> argList = new List<string>(args);
            // This lowercased copy is used only for matching. argList keeps the original text for
            // the pipe name value.
            List<string> argListAdded = new List<string>(args);
            for (int i = 0; i < argListAdded.Count; i++)
            {
                argListAdded[i] = argListAdded[i].Trim().ToLower();
            }

            // The constant holds uppercase letters, so it is lowercased to match the lowercased
            // arguments. The other switches are already lowercase.
            if (argListAdded.IndexOf(openFileWall.ToLower()) >= 0)
            {
                FireWallControl.OpenPort(UDPCom.udpListenPort, "UDP");
                // The process ends here whether or not the firewall call succeeded.
                Process.GetCurrentProcess().Kill();
            }

            //get argements of no headform
            if (argListAdded.IndexOf(hideFormArg) < 0)
            {
                isShowMainForm = true;
            }

            int index = argListAdded.IndexOf(useNamedPipe);
            // The switch needs a following element. For args [exe, -namedpipe, MyPipe], index 1 <
            // 2 gives the name "MyPipe" as typed, while a trailing "-namedpipe" is ignored.
            if (index >= 0 && index < argListAdded.Count - 1)
            {
                string arg = argList[index + 1];
                if (!string.IsNullOrEmpty(arg))
                {
                    try
                    {
                        // If the pipe constructor throws, the error is dropped and the default
                        // pipe below is used instead.
                        PartnerServer.AddComListon(new ComNamedPipe(arg));
                    }
                    catch
                    {
                    }
                }
            }

            // With no usable pipe name given, the server listens on the default pipe
            // "midaTra", which the client connects to.
            if (PartnerServer.GetComListonCount() <= 0)
            {
                PartnerServer.AddComListon(new ComNamedPipe("midaTra"));
            }

            //socket
            PartnerServer.useUsbPrinter = false;
            PartnerServer.useSocketPrinter = false;
            
            index = argListAdded.IndexOf(useUsb);
            // Once the switch is found the upper-bound test always holds, so its presence alone
            // enables USB printers.
            if (index >= 0 && index < argListAdded.Count)
            {
                PartnerServer.useUsbPrinter = true;
            }

            index = argListAdded.IndexOf(useSocketPrinter);
            if (index >= 0 && index < argListAdded.Count)
            {
                PartnerServer.useSocketPrinter = true;
            }

            if (PartnerServer.useUsbPrinter == false && PartnerServer.useSocketPrinter == false) //default use both
            {
                PartnerServer.useUsbPrinter = true;
                PartnerServer.useSocketPrinter = true;
            }
        }

        /// <summary>
        /// Application.Run blocks until the main form closes. In hidden mode the method returns at
        /// once.
        /// </summary>
        public static void ShowForm()
        {
            if (isShowMainForm == false)
            {
                return;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}

/*
 * Waits until a process with a fixed name is no longer running, then launches the file given as
 * the first argument. When the current user is not in the Administrators role, it asks for
 * elevation through the runas verb. Any exception is swallowed, so every failure ends the program
 * silently.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Principal;
using System.Threading;

namespace Upgrade
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                if (args.Length < 1)
                    return;

                // Every double quote is removed, so a path that arrives wrapped in quotes still
                // resolves.
                string file = args[0].Replace("\"", "");
                FileInfo fileInfo = new FileInfo(file);
                DirectoryInfo dir = fileInfo.Directory;
                // Polls every half second and keeps waiting for as long as a matching process
                // stays open.
                while (TestIfAlreadyRunning())
                {
                    Thread.Sleep(500);
                }

                WindowsIdentity identity = WindowsIdentity.GetCurrent();
                WindowsPrincipal principal = new WindowsPrincipal(identity);
                if (principal.IsInRole(WindowsBuiltInRole.Administrator))
                {
                    Process.Start(file);
                }
                else
                {
                    ProcessStartInfo processInfo = new ProcessStartInfo();
                    processInfo.FileName = file;
                    // The runas verb makes the shell ask for elevation, and if the prompt is
                    // declined, the resulting exception is absorbed by the catch below.
                    processInfo.Verb = "runas";
                    Process.Start(processInfo);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Lower-cases the fixed name and each process's name from midaTra.ProcessNames.Of,
        /// compares them, and returns true on the first match.
        /// </summary>
        static private bool TestIfAlreadyRunning()
        {
            Process current = Process.GetCurrentProcess();
            Process[] allProcesses = Process.GetProcesses();
            foreach (Process process in allProcesses)
            {
                if ("neo10Partner".ToLower() == midaTra.ProcessNames.Of(process).ToLower())
                {
                    return true;
                }
            }

            return false;
        }
    }
}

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

                string file = args[0].Replace("\"", "");
                FileInfo fileInfo = new FileInfo(file);
                DirectoryInfo dir = fileInfo.Directory;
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
                    processInfo.Verb = "runas";
                    Process.Start(processInfo);
                }
            }
            catch (Exception)
            {
            }
        }

        static private bool TestIfAlreadyRunning()
        {
            Process current = Process.GetCurrentProcess();
            Process[] allProcesses = Process.GetProcesses();
            foreach (Process process in allProcesses)
            {
                if ("neo10Partner".ToLower() == NameOf(process).ToLower())
                {
                    return true;
                }
            }

            return false;
        }

        // Under Mono a managed process shows the runtime's name (mono-sgen): name it by its main assembly instead.
        // A process that ends while the list is read has no name.
        static private string NameOf(Process process)
        {
            string name = "";
            try
            {
                name = process.ProcessName;
                if (name.StartsWith("mono"))
                    foreach (string arg in File.ReadAllText("/proc/" + process.Id + "/cmdline").Split('\0'))
                        if (arg.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
                            return Path.GetFileNameWithoutExtension(arg);
            }
            catch (Exception)
            {
            }
            return name;
        }
    }
}

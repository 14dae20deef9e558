using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace midaTra
{
    /// <summary>
    /// Process names for the name checks of the programs. Under Mono other managed processes are named after
    /// the runtime ("mono-sgen"); their name is then the first .exe of their command line. A process that ends while it is read has
    /// no name.
    /// The upgrader (003) compiles this file too, as its own internal class (UPGRADE).
    /// </summary>
#if UPGRADE
    static class ProcessNames
#else
    public static class ProcessNames
#endif
    {
        public static string Of(Process p)
        {
            string name = "";
            try
            {
                name = p.ProcessName;
                if (name.StartsWith("mono"))
                {
                    foreach (string arg in File.ReadAllText("/proc/" + p.Id + "/cmdline").Split('\0'))
                    {
                        if (arg.EndsWith(".exe", StringComparison.OrdinalIgnoreCase)) return Path.GetFileNameWithoutExtension(arg);
                    }
                }
            }
            catch
            {
            }
            return name;
        }

        public static Process[] ByName(string name)
        {
            List<Process> ps = new List<Process>();
            foreach (Process p in Process.GetProcesses())
            {
                if (Of(p) == name) ps.Add(p);
            }
            return ps.ToArray();
        }
    }
}

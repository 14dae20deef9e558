/*
 * Starts the running assembly again in a hidden window with the file name as its argument, so
 * Program.Main waits and then launches that file.
 */
using System.Diagnostics;
using System.Reflection;

namespace Upgrade
{
    public static class UpgradeControl
    {
        public static void Start(string fileName)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            Process p = new Process();
            p.StartInfo.Arguments = fileName; 
            p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            p.StartInfo.FileName = assembly.Location; 
            p.Start();
        }
    }
}

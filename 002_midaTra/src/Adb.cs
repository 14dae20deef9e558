/*
 * Wraps the adb.exe that sits beside the program, running it once per command as a hidden child
 * process and returning what it printed. Standard error comes back separately through an out
 * parameter, and Forward, GetDeviceName and SetupApp judge success from it. Init and Dispose both
 * kill every process named "adb" by name and log, rather than rethrow, a failure to kill one.
 * Dispose does this at most once, guarded by IsDisposed. The command texts come from the format
 * strings in AdbCmd.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.IO.Pipes;

namespace midaTra
{
    static class Adb
    {
        /// <summary>
        /// Set by Dispose so that later calls do nothing. Init does not reset it.
        /// </summary>
        static bool IsDisposed = false;

        public static void Init()
        {
            // Matches every process with that name on the machine, not only ones this program
            // started.
            var p = Process.GetProcessesByName("adb");
            foreach (var pi in p)
            {
                try
                {
                    pi.Kill();
                    pi.Close();
                    pi.Dispose();
                }
                catch (Exception ex)
                {
                    LogManager.WriteLog("Kill adb exception1: " + ex.Message, LogType.StartExe);
                }
            }
        }

        public static void InitUSB()
        {
            // Has no -s argument, so it acts on the adb server itself rather than on one device.
            SendCmd(AdbCmd.adb_start_server);
        }

        public static bool CheckAdb()
        {
            // True whenever at least one process named adb is running, whoever launched it.
            var p = Process.GetProcessesByName("adb");
            return p.Length > 0;
        }

        public static string SendCmd(string cmd)
        {
            string err = "";
            return SendCmd(cmd, out err);
        }

        public static string SendCmd(string cmd, out string err)
        {
            err = "";
            try
            {
                Process p = new Process();
                // Expects adb.exe in an "adb" subfolder of the program's folder, joined with a
                // backslash.
                p.StartInfo.FileName = SpecialFolder.GetExeFolder() + "\\adb\\adb.exe";
                p.StartInfo.Arguments = cmd;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardInput = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.CreateNoWindow = true;
                p.Start();
                // Standard error is drained asynchronously while standard output is read
                // synchronously, so neither pipe can fill and stall the child while the other is
                // being read.
                var errTask = p.StandardError.ReadToEndAsync();
                var result = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                var e = errTask.Result;
                err = e;
                p.Close();
                p.Dispose();
                return result;
            }
            catch (Exception ex)
            {
                // A failure to start or read the process reaches the caller as an exception, not
                // through err.
                throw ex;
            }

        }

        public static bool Forward(string deviceNo, string localPort, string remotePort, out string err)
        {
            string cmd = string.Format(AdbCmd.adb_forward, deviceNo, localPort, remotePort);
            SendCmd(cmd, out err);
            // Success means adb wrote nothing to standard error; the output itself is ignored.
            return err == "";
        }

        public static string GetDeviceName(string deviceNo)
        {
            string name = "";

            string err = "";
            string deviceName = SendCmd(string.Format(AdbCmd.adb_getDeviceModel, deviceNo), out err).Trim();
            // Any error text gives an empty name; otherwise the trimmed getprop output is
            // returned.
            if (err != "") return name;
            name = deviceName;
            return name;
        }

        /// <summary>
        /// Skips the first line of the "devices" output, which is a header, and keeps the first
        /// field of each later line that splits on a tab into exactly two parts. For example, "List
        /// of devices attached\r\nABC123\tdevice\r\n" gives ["ABC123"]. Lines are split only on
        /// "\r\n".
        /// </summary>
        public static string[] GetDevices(string adb_devices = AdbCmd.adb_devices)
        {
            List<string> dvs = new List<string>();

            var r = SendCmd(adb_devices);
            if (!string.IsNullOrEmpty(r))
            {
                var ds = r.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                if (ds.Length > 1)
                {
                    for (int i = 1; i < ds.Length; i++)
                    {
                        var ds1 = ds[i].Split(new char[] { '\t' });
                        if (ds1.Length == 2)
                        {
                            dvs.Add(ds1[0]);
                        }
                    }
                }
            }
            return dvs.ToArray();
        }

        public static void Dispose()
        {
            if (!IsDisposed)
            {
                var p = Process.GetProcessesByName("adb");
                foreach (var pi in p)
                {
                    try
                    {
                        pi.Kill();
                        pi.Close();
                        pi.Dispose();
                    }
                    catch (Exception ex)
                    {
                        LogManager.WriteLog("Kill adb exception2: " + ex.Message, LogType.StartExe);
                    }
                }
                IsDisposed = true;
            }
        }

        internal static string SetupApp(string path, string oldFile, out string errMsg)
        {
            string cmd = string.Format(AdbCmd.adb_setupApp, path);
            string er = "";
            var message = SendCmd(cmd, out er);
            errMsg = "";
            // Counts as a failure only when there is error text and the output lacks "Success".
            // The path in the error text is replaced by oldFile, so the message names the file the
            // caller knows.
            if (er != "" && message.IndexOf("Success") < 0)
            {
                er = er.Replace(path, oldFile);
                errMsg = "App setup error:\r\n" + er;
                return "";
            }
            // With no failure, empty output still returns "" while errMsg stays empty.
            if (message != "") return "App setup OK!";
            return "";
        }

        public static void Screencap()
        {
        }
    }

    /// <summary>
    /// Argument templates filled by string.Format. Where -s appears, {0} is the device serial.
    /// </summary>
    abstract class AdbCmd
    {
        internal const string adb_devices = "devices";
        internal const string adb_start_server = "start-server";
        internal const string adb_start_app = "-s {0} shell am start -n {1}";
        internal const string adb_forward = "-s {0} forward tcp:{1} tcp:{2}";
        internal const string adb_imei = "-s {0} get-serialno";
        internal const string adb_screencap = "shell screencap -p /sdcard/{0}.png";
        internal const string adb_setupApp = " install {0}";
        internal const string adb_getDeviceModel = "-s {0} shell getprop ro.product.model";
        internal const string adb_getDeviceBrand = "-s {0} shell getprop ro.product.brand";
    }
}

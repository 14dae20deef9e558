/*
 * Finds printers attached over USB through adb and makes each one reachable on a local TCP port.
 * GetPrinterList re-initialises adb when its check fails or no device is listed. It then keeps
 * only devices whose name passes IsNeoXPrinter. ConnectPrinter forwards a new local port to device
 * port 10086 and stores that port in the printer.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;

namespace midaTra
{
    static class USBCom
    {
        internal const int printerPort = 10086;

        /// <summary>
        /// init ADB
        /// </summary>
        internal static int portAdd = 0;
        public static void Init()
        {
            Adb.Init();
            LogManager.WriteLog("init adb finished", LogType.StartExe, LogLevel.Nor, true);
            Adb.InitUSB();
        }

        public static void Stop()
        {
            Adb.Dispose(); 
        }

        /// <summary>
        /// get usb printers
        /// </summary>
        /// <returns></returns>
        public static List<neoXPrinter> GetPrinterList()
        {
            List<neoXPrinter> printers = new List<neoXPrinter>();

            if (Adb.CheckAdb() == false)
            {
                Init();
            }

            string[] devs = Adb.GetDevices("devices");
            if (devs.Length == 0)
            {
                Init();
                // A single retry after re-initialising adb. If the list is still empty, an empty
                // printer list is returned.
                devs = Adb.GetDevices("devices");
            }

            foreach (string dev in devs)
            {
                string name = Adb.GetDeviceName(dev);
                if (name != "")
                {
                    if (IsNeoXPrinter(name) == false)
                    {
                        continue;
                    }

                    neoXPrinter printer = new neoXPrinter();
                    printer.type = neoXPrinterType.USB;
                    printer.port = printerPort;
                    printer.name = name;
                    // The address holds the adb device identifier, which ConnectPrinter passes to
                    // Adb.Forward.
                    printer.address = dev;
                    printers.Add(printer);
                }
            }
            return printers;
        }

        private static bool IsNeoXPrinter(string n)
        {
            n = n.ToLower();

            // The name must contain "neo" plus either "x" or "10", ignoring case. "NEO-X2" and
            // "neo10" pass, while "neo2" fails.
            return n.IndexOf("neo") >= 0 && (n.IndexOf("x") >= 0 || n.IndexOf("10") >= 0);
        }

        /// <summary>
        /// connect a printer with ADB
        /// </summary>
        /// <param name="printer"></param>
        /// <returns></returns>
        public static bool ConnectPrinter(neoXPrinter printer, out string err)
        {
            err = "";

            int printerPort = 10086;
            // The first call gives local port 10086 and the second 10087. The counter advances
            // even when forwarding fails.
            int port = printerPort + portAdd++;

            bool ret = Adb.Forward(printer.address, port.ToString(), printerPort.ToString(), out err);

            if (ret)
            {
                // Only a successful forward overwrites printer.port, which neoXPrinter.Connect
                // then uses.
                printer.port = port;
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}

/*
 * Finds network printers by listening on UDP port 54321 for comma-separated announcements. Each
 * valid announcement is stored in a list keyed by MAC, and printers not heard from within their
 * timeout are dropped. StartUDPPrintersCheck runs GetUDPPrinters on a new thread. StopUDPCheck
 * closes the shared client to end a waiting Receive and clears the loop flag. The
 * refreshSocketPrinters lock guards the printer list and timestamps, which the receive thread and
 * GetUDPPrintersList share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Net;
using System.Net.Sockets;

namespace midaTra
{
    public static class UDPCom
    {
        public const int udpListenPort = 54321;
        /// <summary>
        /// Silence limits in seconds. A printer with flag 1 is dropped after 5 s, any other flag
        /// after 20 s.
        /// </summary>
        private const int udbTimeOut_on = 5;//sec
        private const int udbTimeOut_off = 20;

        public static bool isCheckUDPPrinters = true;

        public static void StopUDPCheck()
        {
            if (udpClient != null)
            {
                // Closing the client makes a pending Receive throw, so the receive thread can
                // reach its flag check.
                udpClient.Close();
            }
            isCheckUDPPrinters = false;
        }

        public static void StartUDPPrintersCheck()
        {
            isCheckUDPPrinters = true;
            Thread th = new Thread(GetUDPPrinters);
            th.Start();
        }

        /// <summary>
        /// udp go brocast
        /// </summary>
        private static object refreshSocketPrinters = new object();
        private static void GetUDPPrinters()
        {
            try
            {
            using (UdpClient udp = new UdpClient())
            {
                // ReuseAddress lets the bind succeed even when another socket already uses the
                // port.
                udp.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                udp.Client.Bind(new IPEndPoint(IPAddress.Any, udpListenPort));
                // Published so that StopUDPCheck can close the client from another thread.
                udpClient = udp;

                while (isCheckUDPPrinters)
                {
                    // The initial endpoint is only a placeholder. Receive overwrites it with the
                    // sender's address.
                    IPEndPoint remote = new IPEndPoint(new IPAddress(new byte[] { 127, 0, 0, 1 }), udpListenPort);
                    try
                    {
                        byte[] data = udp.Receive(ref remote);
                        string text = Encoding.UTF8.GetString(data);
                        lock (refreshSocketPrinters)
                        {
                            neoXPrinter printer = MakeAPrinter(remote.Address, text);

                            if (printer != null)
                            {
                                // A different MAC now answering from a known IP replaces the old
                                // entry. Only the first such match, scanning from the end, is
                                // removed.
                                for (int i = udpPrinters.Count - 1; i >= 0; i--)
                                {
                                    if (udpPrinters[i].address == printer.address && udpPrinters[i].mac != printer.mac)
                                    {
                                        udpPrinters.RemoveAt(i);
                                        break;
                                    }
                                }

                                // A known MAC gets its fields updated in place, so existing
                                // references stay current. An unknown MAC is appended.
                                bool isFind = false;
                                foreach (neoXPrinter item in udpPrinters)
                                {
                                    if (item.mac == printer.mac)
                                    {
                                        printer.CopyTo(item);
                                        isFind = true;
                                        break;
                                    }
                                }
                                if (isFind == false)
                                {
                                    udpPrinters.Add(printer);
                                }

                                // Refreshed on every valid announcement, and it drives the expiry
                                // check below.
                                udpPrinterTimeOut[printer.mac] = DateTime.Now;

                                System.Diagnostics.Trace.WriteLine(string.Format("<{0}> -- {1}"
                                    , DateTime.Now.ToString("HH:mm:ss")
                                    , printer.ToString()));
                            }

                            // Keys are copied first because entries are removed from the
                            // dictionary inside the loop.
                            List<string> macs = new List<string>();
                            foreach (var item in udpPrinterTimeOut)
                            {
                                macs.Add(item.Key);
                            }
                            // Expiry runs only after a datagram arrives, valid or not, so nothing
                            // expires while the network is silent.
                            for (int i = macs.Count - 1; i >= 0; i--)
                            {
                                DateTime dtOld = udpPrinterTimeOut[macs[i]];
                                TimeSpan ts = DateTime.Now - dtOld;

                                //check time out
                                for (int pi = udpPrinters.Count - 1; pi >= 0; pi--)
                                {
                                    if (udpPrinters[pi].mac == macs[i])
                                    {
                                        // Example: a flag 1 printer last heard 6 s ago gives 6 > 5
                                        // and is removed. A flag 0 printer at 6 s stays until more
                                        // than 20 s pass.
                                        if (ts.TotalSeconds > ((udpPrinters[pi].flag == 1 ? udbTimeOut_on : udbTimeOut_off)))
                                        {
                                            udpPrinterTimeOut.Remove(macs[i]);
                                            udpPrinters.RemoveAt(pi);
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    catch(Exception ex) 
                    {
                        // A bad datagram or a receive error is logged, and the loop continues
                        // while the flag is set.
                        System.Diagnostics.Trace.WriteLine(ex.Message);
                    }
                }
            }
            }
            catch (SocketException ex)
            {
                // A failed bind, for example when the port cannot be taken, ends the thread
                // without retrying.
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        private static neoXPrinter MakeAPrinter(IPAddress ipAddress, string message)
        {
            neoXPrinter printer = new neoXPrinter();
            printer.address = ipAddress.ToString();

            //neo10,System ver,Get Printer version,printer id,hostname,mac address,printer flag,printer group
            string[] sa = message.Split(new char[] { ',' });
            // Needs at least 8 fields and a first field of "neo10" in any case. Example:
            // "neo10,a,3,P1,host,mac1,1,2" gives sysVer "a", dataVer 3, printerId "P1", name
            // "host", mac "mac1", flag 1 and group 2.
            if (sa.Length >= 8 && sa[0].ToLower() == "neo10")
            {
                printer.type = neoXPrinterType.Socket;
                printer.sysVer = sa[1];
                printer.printerId = sa[3];
                printer.name = sa[4];
                // Announced printers always use neoXPrinter.printerPort, not a port from the
                // message.
                printer.port = neoXPrinter.printerPort;

                printer.mac = sa[5];

                int iTmp = 0;
                // Fields that fail to parse keep their defaults of dataVer 1, flag 0 and group 0.
                if (int.TryParse(sa[2], out iTmp)) printer.dataVer = iTmp;
                if (int.TryParse(sa[6], out iTmp)) printer.flag = iTmp;
                if (int.TryParse(sa[7], out iTmp)) printer.group = iTmp;

                return printer;
            }
            else 
            {
                return null;
            }
        }

        private static List<neoXPrinter> udpPrinters = new List<neoXPrinter>();
        private static Dictionary<string, DateTime> udpPrinterTimeOut = new Dictionary<string, DateTime>();
        /// <summary>
        /// get socket printers found by udp
        /// </summary>
        public static List<neoXPrinter> GetUDPPrintersList()
        {
            // Returns a copy taken under the lock, so callers can iterate while discovery keeps
            // changing the list.
            List<neoXPrinter> printers = new List<neoXPrinter>();
            lock (refreshSocketPrinters)
            {
                printers.AddRange(udpPrinters.ToArray());
            }
            return printers;
        }

        public static UdpClient udpClient = null;
    }
}

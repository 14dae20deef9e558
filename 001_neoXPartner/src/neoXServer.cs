/*
 * Wraps a single partnerServer object and exposes start, stop, printer lookup and command sending
 * on it. Program calls KillSever before startup to end stray server processes, ProgramStart calls
 * Start, and StartForm calls Stop at shutdown. The two GetAPrinter overloads choose a printer from
 * the server's list, either from explicit type, ip and mac values or from the saved ComSetting
 * values.
 */
using midaTra;
using System.Collections.Generic;

using System.Diagnostics;

namespace neoXPartner
{
    /// <summary>
    /// 交換printertext
    /// </summary>
    public class neoXServer
    {
        /// <summary>
        /// 初始化
        /// </summary>
        private neoXServer()
        {
        }

        /// <summary>
        /// 執行個體
        /// </summary>
        private static neoXServer instance = new neoXServer();

        /// <summary>
        /// 取得pserver物件
        /// </summary>
        public static neoXServer GetServer()
        {
            // The instance is created when the type is initialised, so every caller shares one
            // partnerServer.
            return instance;
        }

        /// <summary>
        /// 伺服器物件
        /// </summary>
        private partnerServer partnerServer = new partnerServer();

        /// <summary>
        /// socket接速port
        /// </summary>
        private const int port = 10088;

        /// <summary>
        /// 無其他程式執行時，結束殘留的server程式
        /// </summary>
        public static void KillSever()
        {
            int num = 0;
            Process[] prs = Process.GetProcesses();
            Process pr = Process.GetCurrentProcess();

            // Counts the processes other than this one whose name from ProcessNames.Of equals this
            // process's name.
            foreach (Process item in prs)
            {
                if (ProcessNames.Of(item) == ProcessNames.Of(pr) && item.Id != pr.Id)
                {
                    num++;
                }
            }


            // When any other instance is running, its server is left alone and nothing is killed.
            if (num > 0) return;

            foreach (Process item in prs)
            {
                if (ProcessNames.Of(item) == "neo10PartnerServer")
                {
                    try
                    {
                        // Each failure to kill is ignored so that the remaining processes are
                        // still tried.
                        item.Kill();
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// 啟動server
        /// </summary>
        public void Start()
        {
            // Starts the server, passing logArg so it uses the same logging switch, and then
            // connects to it.
            partnerServer.Start(true, true, ProgramSetting.logArg);
            partnerServer.Connect();
        }

        /// <summary>
        /// 設定打印機type
        /// </summary>
        /// <param name="isUsb">usb</param>
        /// <param name="isSocket">socket</param>
        public void SetPrinterType(bool isUsb, bool isSocket)
        {
            partnerServer.SetPrinterType(isUsb, isSocket);
        }

        /// <summary>
        /// 取得打印機list
        /// </summary>
        /// <returns>打印機list</returns>
        public List<midaTra.neoXPrinter> GetPrinterList(bool isSocket = false)
        {
            return partnerServer.GetPrinters(isSocket);
        }

        /// <summary>
        /// 停止server
        /// </summary>
        public void Stop()
        {
            partnerServer.Stop();
        }

        /// <summary>
        /// 打印資料
        /// </summary>
        /// <param name="printer">打印機</param>
        /// <param name="data">資料</param>
        /// <param name="hasRst">包含rst</param>
        /// <returns>接收資料</returns>
        public byte[] SendData(midaTra.neoXPrinter printer, byte[] data, bool hasRst, int timeOut = 0)
        {
            // With no printer given, a socket printer is built from the saved IP address.
            if (printer == null)
            {
                printer = new midaTra.neoXPrinter();
                printer.address = ComSetting.ip;
                printer.type = neoXPrinterType._socket;
            }

            string error;
            // The error text is discarded, and the server's byte reply is returned unchanged.
            return partnerServer.SendCmd(printer, data, hasRst, out error, timeOut);
        }

        /// <summary>
        /// 取得打印機
        /// </summary>
        /// <param name="type">接續方式</param>
        /// <param name="ip">ipAddress</param>
        /// <param name="mac">mac</param>
        /// <returns>打印機</returns>
        public midaTra.neoXPrinter GetAPrinter(neoXPrinterType type, string ip, string mac)
        {
            midaTra.neoXPrinter result = new midaTra.neoXPrinter();

            // Asks the server for socket printers when type is socket, and for the other list
            // otherwise.
            List<midaTra.neoXPrinter> printers = GetPrinterList(type == neoXPrinterType._socket);

            // Printers are checked in list order, and the first match is returned. For socket,
            // each printer is tested by ip and then by mac, so an earlier printer matching by mac
            // wins over a later one matching by ip. For HID, any HID printer matches; any other
            // type, or no match, returns null.
            foreach (midaTra.neoXPrinter printer in printers)
            {
                //socket要判斷ipaddress或mac最重要
                if (type == neoXPrinterType._socket)
                {
                    if (!string.IsNullOrEmpty(ip))
                    {
                        if (printer.type == type && printer.address == ip)
                        {
                            return printer;
                        }
                    }

                    if (!string.IsNullOrEmpty(mac))
                    {
                        if (printer.type == type && printer.mac == mac)
                        {
                            return printer;
                        }
                    }
                }

                //USB只需判斷
                if (type == neoXPrinterType._HID)
                {
                    if (printer.type == neoXPrinterType._HID)
                    {
                        return printer;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// 取得打印機
        /// </summary>
        /// <returns>打印機</returns>
        public midaTra.neoXPrinter GetAPrinter()
        {
            // A saved connection type whose byte value is 0 selects HID; any other value selects
            // socket.
            neoXPrinterType type = (byte)ComSetting.comType == 0 ? neoXPrinterType._HID : neoXPrinterType._socket;
            string ip = "";
            string mac = "";

            if (type == neoXPrinterType._socket)
            {
                // Only the identifier chosen in the settings is filled in. If neither IP nor MAC
                // is selected, both stay empty and the socket search returns null.
                if (ComSetting.socketSelect == ComSetting.SocketSelectEnum.IP)
                {
                    ip = ComSetting.ip;
                }

                if (ComSetting.socketSelect == ComSetting.SocketSelectEnum.MAC)
                {
                    mac = ComSetting.mac;
                }
            }

            return GetAPrinter(type, ip, mac);
        }
    }
}

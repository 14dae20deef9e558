/*
 * Defines the request frame read from the pipe and sends each request to a handler. A frame is a
 * nonzero type byte followed by text fields separated by US or GS, an optional BN block made of a
 * 4-byte length and that many bytes, and ETX at the end; STX bytes are skipped. ReadCmd splits a
 * frame into its fields and its block. DoMethod picks a handler by the first field, while
 * MakeAComPartner opens a new pipe named by the second. The listing handlers and the transport
 * switches share one lock, so printer discovery never overlaps turning a transport on or off.
 * IsReadComplete decides when the bytes gathered so far form a whole frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace midaTra
{
    class ComPartnerData
    {
        public const byte STX = 0x02;
        public const byte ETX = 0x03;
        public const byte TAB = 0x09;
        public const byte ESC = 0x1B;
        public const byte US = 0x1F;
        public const byte BN = 0x1A;
        public const byte GS = 0x1d;
        public const byte CR = 0x0d;
        public const byte LF = 0x0a;

        /// <summary>
        /// Char forms of the same control bytes, for building or searching strings.
        /// </summary>
        public const char STXC = (char)STX;
        public const char ETXC = (char)ETX;
        public const string CRLF = "\r\n";
        public const char CRC = (char)CR;
        public const char CLF = (char)LF;
        public const char TABC = (char)TAB;
        public const char ESCC = (char)ESC;
        public const char USC = (char)US;
        public const char GSC = (char)GS;
        public const char BNC = (char)BN;

        public const string cmdGetPrinterList = "GetPrinterList";
        public const string cmdGetPrinterList_socket = "GetPrinterList_socket";
        public const string cmdSendToPrinter = "SendToPrinter";
        public const string cmdStopSend = "StopSend";
        public const string cmdExitServer = "ExitServer";
        public const string cmdSetupApp = "SetupApp";
        public const string cmdScreencap = "Screencap";
        public const string cmdNamedpipPartner = "NamedpipPartner";
        public const string cmdStartUsbPrinter = "StartUsbPrinter";
        public const string cmdStartSocketPrinter = "StartSocketPrinter";

        /// <summary>
        /// Handlers get args[0] as the string[] of fields and args[1] as the BN block, which may be
        /// null. They return the reply bytes or null.
        /// </summary>
        delegate byte[] MenuMethod(params object[] args);
        /// <summary>
        /// cmdNamedpipPartner is not a key here; MakeAComPartner handles that command.
        /// </summary>
        static readonly Dictionary<string, MenuMethod> menuMethods = new Dictionary<string, MenuMethod>()
        {
            { cmdGetPrinterList_socket,GetPrinterList_socket },
            {cmdGetPrinterList,GetPrinterList},
            {cmdSendToPrinter,SendToPrinter},
            {cmdStopSend,StopSend},
            {cmdExitServer,ExitServer},
            {cmdSetupApp,SetupApp},
            {cmdScreencap,Screencap},
            {cmdStartUsbPrinter,StartUsbPrinter},
            {cmdStartSocketPrinter,StartSocketPrinter}
        };

        internal byte[] DoMethod()
        {
            LogManager.WriteLog("do method...start");
            byte[] result = null;
            try
            {
                var pb = PartnerBuffer.MakeAPartnerBuffer(data);
                byte[] dt;
                // ReadCmd returns null for a zero type byte or a bad frame. Reading cmds.Length
                // then throws, the catch takes it, and the result stays null.
                string[] cmds = ReadCmd(pb, out dt);
                if (cmds.Length > 0)
                {
                    string cmd = cmds[0];

                    if (menuMethods.ContainsKey(cmd))
                    {
                        // An unknown command name also leaves the result null.
                        result = menuMethods[cmd](new object[] { cmds, dt });
                    }
                }
                pb.Dispose();
            }
            catch
            {

            }
            LogManager.WriteLog("do method...end");
            return result;

        }

        static object refreshPrinters = new object();
        /// <summary>
        /// Builds the same reply as GetPrinterList but lists socket printers only. The reply is
        /// STX, BN, a 4-byte length, a block holding the printer count and each printer record,
        /// then ETX. Every listed printer is also stored in PrinterManager by address, so a later
        /// SendToPrinter can find it. An empty list returns an empty array instead of a frame.
        /// </summary>
        static byte[] GetPrinterList_socket(params object[] args)
        {
            LogManager.WriteLog("get printer list...start");
            List<neoXPrinter> printers = new List<neoXPrinter>();
            if (PartnerServer.useSocketPrinter)
            {
                var socketPrinters = GetSocketPrinters();
                printers.AddRange(socketPrinters);
            }
            if (printers.Count > 0)
            {
                PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
                pb.WriteByte(STX);

                pb.WriteByte(BN);

                PartnerBuffer pbPrinters = PartnerBuffer.MakeAPartnerBuffer();
                pbPrinters.WriteInt(printers.Count);
                foreach (var printer in printers)
                {
                    printer.WriteToBuffer(pbPrinters, PartnerServer.et);
                    PrinterManager.AddPrinter(printer.address, printer);
                }

                // The length covers the count int plus all printer records written into
                // pbPrinters.
                pb.WriteInt((int)pbPrinters.Length);
                pb.WritePartnerBuffer(pbPrinters);
                pbPrinters.Dispose();

                pb.WriteByte(ETX);
                pb.Position = 0;
                var rst = pb.ReadByteArrayToTail();
                pb.Dispose();
                LogManager.WriteLog("get printer list...end");
                return rst;
            }
            return new byte[0];
        }
        /// <summary>
        /// Socket printers are listed first, then USB printers, and the reply keeps that order.
        /// </summary>
        static byte[] GetPrinterList(params object[] args)
        {
            LogManager.WriteLog("get printer list...start");
            List<neoXPrinter> printers = new List<neoXPrinter>();
            if (PartnerServer.useSocketPrinter)
            {
                var socketPrinters = GetSocketPrinters();
                printers.AddRange(socketPrinters);
            }
            if (PartnerServer.useUsbPrinter)
            {
                var usbPrinters = GetUSBPrinters();
                printers.AddRange(usbPrinters);
            }
            if (printers.Count > 0)
            {
                PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
                pb.WriteByte(STX);

                pb.WriteByte(BN);

                PartnerBuffer pbPrinters = PartnerBuffer.MakeAPartnerBuffer();
                pbPrinters.WriteInt(printers.Count);
                foreach (var printer in printers)
                {
                    printer.WriteToBuffer(pbPrinters, PartnerServer.et);
                    PrinterManager.AddPrinter(printer.address, printer);
                }

                pb.WriteInt((int)pbPrinters.Length);
                pb.WritePartnerBuffer(pbPrinters);
                pbPrinters.Dispose();

                pb.WriteByte(ETX);
                pb.Position = 0;
                var rst = pb.ReadByteArrayToTail();
                pb.Dispose();
                LogManager.WriteLog("get printer list...end");
                return rst;
            }
            return new byte[0];
        }

        /// <summary>
        /// The shared lock keeps discovery from running at the same time as USB listing or a
        /// transport switch.
        /// </summary>
        public static List<neoXPrinter> GetSocketPrinters()
        {
            lock (refreshPrinters)
            {
                return UDPCom.GetUDPPrintersList();
            }
        }

        public static List<neoXPrinter> GetUSBPrinters()
        {
            lock (refreshPrinters)
            {
                LogManager.WriteLog("get printer list(USB)...start");
                List<neoXPrinter> printers = new List<neoXPrinter>();

                printers = USBCom.GetPrinterList();
                LogManager.WriteLog("get printer list(USB)...start");
                return printers;
            }
        }

        /// <summary>
        /// The second field "1" turns socket printers on and any other value turns them off. With
        /// fewer than two fields the setting stays unchanged. The reply is an empty array.
        /// </summary>
        static byte[] StartSocketPrinter(params object[] args)
        {
            LogManager.WriteLog("StartSocketPrinter...start");
            lock (refreshPrinters)
            {
                if (args.Length > 0)
                {
                    var v0 = args[0];
                    var printers = v0 as string[];
                    if (printers != null)
                    {
                        if (printers.Length > 1)
                        {
                            PartnerServer.useSocketPrinter = printers[1].ToString() == "1";
                        }
                    }
                }
                LogManager.WriteLog("StartSocketPrinter...start");
                return new byte[] { };
            }
        }
        /// <summary>
        /// USB is started or stopped only when the setting changes. For example, if USB is already
        /// on and "1" arrives, only the flag is written again and USBCom.Init is not called.
        /// </summary>
        static byte[] StartUsbPrinter(params object[] args)
        {
            LogManager.WriteLog("StartUsbPrinter...start");
            lock (refreshPrinters)
            {
                if (args.Length > 0)
                {
                    var v0 = args[0];
                    var printers = v0 as string[];
                    if (printers != null)
                    {
                        if (printers.Length > 1)
                        {
                            bool isSet = printers[1].ToString() == "1";
                            if (PartnerServer.useUsbPrinter && !isSet)
                            {
                                USBCom.Stop();
                            }
                            if (!PartnerServer.useUsbPrinter && isSet)
                            {
                                USBCom.Init();
                            }
                            PartnerServer.useUsbPrinter = isSet;
                        }
                    }
                }
                LogManager.WriteLog("StartUsbPrinter...end");

                return new byte[] { };
            }
        }
        /// <summary>
        /// These four handlers return null, the same result DoMethod gives for an unknown command.
        /// </summary>
        static byte[] StopSend(params object[] args)
        {
            return null;
        }
        static byte[] ExitServer(params object[] args)
        {
            return null;
        }
        static byte[] SetupApp(params object[] args)
        {
            return null;
        }
        static byte[] Screencap(params object[] args)
        {
            return null;
        }
        /// <summary>
        /// Needs three fields: the command, a flag ("1" means the printer's answer is wanted), and
        /// the name of the pipe to answer on. The block holds a printer record, a timeout int, a
        /// length int, and then the payload, which runs to the end of the block. The job is queued
        /// and answered later through that pipe, so the method itself returns null.
        /// </summary>
        static byte[] SendToPrinter(params object[] args)
        {
            if (args.Length < 1) return null;
            var v0 = args[0];
            var cmds = v0 as string[];
            if (cmds == null || cmds.Length < 3) return null;
            LogManager.WriteLog("SendToPrinter...start");
            var dt = args[1] as byte[];
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer(dt);
            neoXPrinter printer = new neoXPrinter();
            printer.ReadFromBuffer(pb, PartnerServer.et);
            int timeout = pb.ReadInt();
            int sendlen = pb.ReadInt();
            byte[] sendData = pb.ReadByteArrayToTail();
            pb.Dispose();

            ComPrinterData pd = new ComPrinterData();

            pd.printerAddress = printer.address;
            pd.sendData = sendData;
            pd.timeout = timeout;
            pd.isNeedRst = cmds[1] == "1";
            pd.rstPipeName = cmds[2];
            pd.printerType = printer.type;

            PrinterManager.SendData(pd);
            LogManager.WriteLog("SendToPrinter...end");
            return null;
        }
        /// <summary>
        /// The first byte is a type byte, and 0 gives null at once. Text bytes collect in bf and
        /// are decoded with PartnerServer.et whenever a separator, BN or ETX arrives. For example,
        /// 01 02 "GetPrinterList" 03 gives ["GetPrinterList"] with data null. If several BN blocks
        /// appear, the last one is kept in data.
        /// </summary>
        static string[] ReadCmd(PartnerBuffer pb, out byte[] data)
        {
            data = null;
            if (pb.Length < 1) return null;
            byte t = pb.ReadByte();
            if (t != 0)
            {

                List<string> cmds = new List<string>();
                List<byte> bf = new List<byte>();
                try
                {
                    while (pb.Position < pb.Length)
                    {
                        byte c = pb.ReadByte();
                        if (c == US || c == GS)
                        {
                            if (bf.Count > 0)
                            {
                                cmds.Add(PartnerServer.et.GetString(bf.ToArray(), true));
                                bf.Clear();
                            }
                            continue;
                        }
                        else if (c == BN)
                        {
                            if (bf.Count > 0)
                            {
                                cmds.Add(PartnerServer.et.GetString(bf.ToArray(), true));
                                bf.Clear();
                            }
                            int len = pb.ReadInt();
                            // Strictly more bytes must remain than len, so at least one byte, such
                            // as ETX, follows the block. A negative or oversized length throws,
                            // and the catch turns that into null.
                            if (len >= 0 && pb.Length - pb.Position > len)
                            {
                                data = pb.ReadByteArray(len);
                            }
                            else throw new Exception();
                            continue;
                        }
                        else if (c == STX) continue;
                        else if (c == ETX)
                        {
                            if (bf.Count > 0)
                            {
                                cmds.Add(PartnerServer.et.GetString(bf.ToArray(), true));
                                bf.Clear();
                            }
                            break;
                        }
                        bf.Add(c);
                    }

                    // If no field was collected, cmds[0] throws and the catch returns null.
                    LogManager.WriteLog("read command: " + cmds[0]);
                    return cmds.ToArray();
                }
                catch
                {
                }
            }
            return null;
        }

        /// <summary>
        /// Returns a new pipe only for a "NamedpipPartner" frame that has a second field. Every
        /// other frame, including a malformed one, gives null.
        /// </summary>
        internal ComNamedPipe MakeAComPartner()
        {
            ComNamedPipe partner = null;
            var pb = PartnerBuffer.MakeAPartnerBuffer(data);
            try
            {
                byte[] dt;
                string[] cmds = ReadCmd(pb, out dt);
                if (cmds[0] == cmdNamedpipPartner)
                {
                    if (cmds.Length > 1)
                    {
                        ComNamedPipe np = new ComNamedPipe(cmds[1]);
                        partner = np;
                    }
                }
            }
            catch
            {

            }
            pb.Dispose();
            return partner;
        }

        /// <summary>
        /// Nullable; Write sends the failure byte only when this is false.
        /// </summary>
        public bool? result = null;
        public byte[] data = null;

        /// <summary>
        /// A frame that is empty or starts with 0 counts as complete. Without BN, it is complete
        /// when the last byte is ETX. With BN at index r, the length after BN must equal the bytes
        /// after BN minus 5, which is 4 length bytes plus one ETX. For example, with 30 bytes and
        /// BN at index 10, 19 bytes follow, so len must be 14. The first 0x1A byte found is taken
        /// as BN.
        /// </summary>
        internal static bool IsReadComplete(byte[] data)
        {
            if (data.Length == 0 || data[0] == 0) return true;
            List<byte> l = new List<byte>(data);
            var i = l.IndexOf(BN);
            if (i < 0) return l[l.Count - 1] == ETX;
            else
            {
                int r = l.IndexOf(BN);
                // This is true when fewer than 4 bytes follow BN, so the length cannot be read
                // yet.
                if (r >= l.Count - 4)
                {
                    return false;
                }
                else
                {
                    using (var pb = PartnerBuffer.MakeAPartnerBuffer())
                    {
                        pb.WriteByteArray(l.ToArray(), r + 1, l.Count - r - 1, false);
                        pb.Position = 0;
                        int len = pb.ReadInt();
                        bool cc = len == pb.Length - 5;
                        return cc;
                    }
                }
            }
        }
    }
}

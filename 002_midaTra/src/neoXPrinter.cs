/*
 * Describes one printer found over USB or UDP and holds the TCP connection to it. WriteToBuffer
 * and ReadFromBuffer serialise the fields in one fixed order inside a 1024-byte sub-buffer, so
 * both methods must keep the same order and sizes. Connect opens a SocketControl, going through
 * the local adb forward for USB printers. Write sends data, and Read collects chunks until
 * CommandDataEnd.Check accepts them. Close drops the connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace midaTra
{
    public class neoXPrinter
    {
        /// <summary>
        /// TCP port used for printers found by UDP. USB printers start from USBCom's 10086 instead.
        /// </summary>
        internal const int printerPort = 10088;
        private const int addressSize = 256;
        private const int nameSize = 256;
        private const int size = 1024;

        public neoXPrinterType type = neoXPrinterType.None;
        public string address = "";
        public int port = 0;
        public string name = "";
        public string sysVer = "";
        public int dataVer = 1;

        public string mac = "";
        public int flag = 0;
        public int group = 0;
        public string printerId = "";

        /// <summary>
        /// 获取打印机通信类型
        /// </summary>
        /// <returns></returns>
        internal string GetComTypeString()
        {
            switch (type)
            {
                case neoXPrinterType.None:
                    return "None";
                case neoXPrinterType.USB:
                    return "USB";
                case neoXPrinterType.Socket:
                    return "Socket";
            }

            return "";
        }

        /// <summary>
        /// write printer info to buffer
        /// </summary>
        /// <param name="write"></param>
        internal void WriteToBuffer(PartnerBuffer write, EncodeTransfer et)
        {
            // Field order is address (256 bytes), name (256 bytes), type, port, sysVer, dataVer,
            // mac, flag, group, printerId. ReadFromBuffer reads in exactly this order.
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer(size);

            pb.WriteString(address, et, addressSize);
            pb.WriteString(name, et, nameSize);
            pb.WriteInt((int)type);
            pb.WriteInt(port);

            pb.WriteString(sysVer, et);
            pb.WriteInt(dataVer);

            pb.WriteString(mac, et);
            pb.WriteInt(flag);
            pb.WriteInt(group);
            pb.WriteString(printerId, et);

            // The whole sub-buffer is appended to the caller's buffer, so the caller sees one
            // nested block per printer.
            write.WritePartnerBuffer(pb);
            pb.Dispose();
        }

        /// <summary>
        /// read printer info from buffer
        /// </summary>
        /// <param name="read"></param>
        internal void ReadFromBuffer(PartnerBuffer read, EncodeTransfer et)
        {
            // Reads the nested block that WriteToBuffer wrote. Any change to the field order must
            // be made in both methods.
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer(read, size);

            address = pb.ReadString(et, addressSize);
            name = pb.ReadString(et, nameSize);
            type = (neoXPrinterType)pb.ReadInt();
            port = pb.ReadInt();

            sysVer = pb.ReadString(et);
            dataVer = pb.ReadInt();

            mac = pb.ReadString(et);
            flag = pb.ReadInt();
            group = pb.ReadInt();
            printerId = pb.ReadString(et);

            pb.Dispose();
        }

        public override string ToString()
        {
            return string.Format("({0}) --- neo10,{1},{2},{3},{4},{5},{6},{7}"
                , address
                , sysVer
                , dataVer
                , printerId
                , name
                , mac
                , flag
                , group);
        }

        public override bool Equals(object obj)
        {
            // The same reference is equal at once. Otherwise all ten descriptive fields must
            // match, and the connection is not compared.
            if (base.Equals(obj))
            {
                return true;
            }

            neoXPrinter printer = obj as neoXPrinter;
            if (printer == null)
            {
                return false;
            }

            if (printer.type != type) return false;
            if (printer.address != address) return false;
            if (printer.port != port) return false;
            if (printer.name != name) return false;
            if (printer.sysVer != sysVer) return false;
            if (printer.dataVer != dataVer) return false;
            if (printer.mac != mac) return false;
            if (printer.flag != flag) return false;
            if (printer.group != group) return false;
            if (printer.printerId != printerId) return false;

            return true;
        }

        /// <summary>
        /// 复制
        /// </summary>
        /// <returns></returns>
        public neoXPrinter Copy()
        {
            neoXPrinter print = new neoXPrinter();
            CopyTo(print);

            return print;
        }

        /// <summary>
        /// 复制到
        /// </summary>
        /// <param name="printer"></param>
        public void CopyTo(neoXPrinter printer)
        {
            printer.type = type;
            printer.address = address;
            printer.port = port;
            printer.name = name;
            printer.sysVer = sysVer;
            printer.dataVer = dataVer;
            printer.mac = mac;
            printer.flag = flag;
            printer.group = group;
            printer.printerId = printerId;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// 连接打印机
        /// </summary>
        /// <returns></returns>
        internal bool Connect()
        {
            string err;
            string ip = address;
            if (type == neoXPrinterType.USB)
            {
                // For USB this sets this.port to the newly forwarded local port before the socket
                // opens.
                if (USBCom.ConnectPrinter(this, out err) == false)
                {
                    return false;
                }

                // The adb forward listens on this machine, so USB printers are reached through
                // 127.0.0.1.
                ip = "127.0.0.1"; //直接连接本机 ADB转发的端口
            }

            try
            {
                SocketControl sc = new SocketControl();
                sc.ip = ip;
                sc.port = port;
                sc.Open();
                // Stored only after Open succeeds. A failed connect leaves the field unchanged and
                // returns false.
                socket = sc;
            }
            catch
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// 向打印机写数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        internal bool Write(byte[] data)
        {
            if (data == null) return false;
            // Returns false without writing when data is null or no connection is open. A send
            // failure also returns false.
            if (socket == null || !socket.IsOpened()) return false;

            try
            {
                socket.Write(data);
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 从打印机读数据
        /// </summary>
        /// <returns></returns>
        internal byte[] Read()
        {
            if (socket == null || !socket.IsOpened()) return null;

            try
            {
                List<byte> result = new List<byte>();
                byte[] data = socket.Read();
                result.AddRange(data);
                // Keeps receiving until the collected bytes form a complete reply. A peer close
                // (Read returns null) or a receive timeout throws, and the catch below turns that
                // into null.
                while (!CommandDataEnd.Check(result.ToArray()))
                {
                    data = socket.Read();
                    result.AddRange(data);
                }

                return result.ToArray();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 断开连接
        /// </summary>
        internal void Close()
        {
            if (socket != null)
            {
                socket.Close();
                socket = null;
            }
        }

        private SocketControl socket = null;
    }
}

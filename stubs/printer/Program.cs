// Stand-in for a neo10 label printer (a device), for running the server (002) and 001 on one Linux machine.
// It announces itself by UDP to 127.0.0.1:54321 every second (neo10,sysVer,dataVer,printerId,name,mac,flag,group,
// as UDPCom reads it) and answers on 127.0.0.1 the TCP commands 001 sends through the server, one frame per
// connection: STX cmd [US text]* [US BN int32 len bytes]* ETX in, STX [US text | US BN int32 len bytes]* ETX out.
// It keeps what it is sent: UploadData returns the last DownloadData, ReadLogs the same file until ClearLogs,
// Get*Options the last Set*Options, GetMaintLogs the AddMaintLog records (time yyMMddHHmmss, short id, 50 bytes).
// Usage: mono neo10PrinterStub.exe [-tcp 10088[,10086-10095]|10086-|none] [-udp 54321|none] [-id PID0001]
//        [-name FakePrinter] [-mac 00:11:22:33:44:55] [-flag 1]
// An open-ended range (10086-) listens ten ports ahead of the highest port used so far: the server forwards each USB
// send to the next local port of its run (10086 + n, up to 65535), too many to hold open at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace PrinterStub
{
    /// <summary>
    /// Runs the device in one process with static state: Main reads flags in pairs, opens the
    /// listed ports and then loops forever, sending the UDP announcement unless it is turned off.
    /// Each listening port gets its own background accept thread, and each connection gets its own
    /// serving thread. A lock on store guards the kept data and counters, and it also makes
    /// OpenUpTo open ports one at a time. A connection's bytes are parsed again after each read
    /// until a whole frame arrives; the frame is then answered once and the connection closed, and
    /// any command outside the known set gets NG.
    /// </summary>
    static class Program
    {
        const byte STX = 0x02, ETX = 0x03, US = 0x1F, BN = 0x1A;
        static readonly object store = new object();
        static byte[] data = new byte[0], logs = new byte[0];
        static string currentOptions = "", factoryOptions = "";
        static readonly MemoryStream maintLogs = new MemoryStream();
        static int printedJobs = 0;
        static string id = "PID0001", name = "FakePrinter", mac = "00:11:22:33:44:55", flag = "1";
        static int highest = IPEndPoint.MaxPort;

        static void Main(string[] args)
        {
            string tcp = "10088", udp = "54321";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "-tcp": tcp = args[i + 1]; break;
                    case "-udp": udp = args[i + 1]; break;
                    case "-id": id = args[i + 1]; break;
                    case "-name": name = args[i + 1]; break;
                    case "-mac": mac = args[i + 1]; break;
                    case "-flag": flag = args[i + 1]; break;
                }
            }
            if (tcp != "none")
            {
                foreach (string part in tcp.Split(','))
                {
                    string[] range = part.Split('-');
                    bool open = range[range.Length - 1] == "";
                    int from = int.Parse(range[0]), to = open ? from + 9 : int.Parse(range[range.Length - 1]);
                    if (open) highest = to;
                    for (int port = from; port <= to; port++)
                        Open(port);
                }
            }
            Console.WriteLine("printer stand-in {0} ({1}) tcp {2}, udp {3}", name, mac, tcp, udp);
            while (true)
            {
                if (udp != "none")
                {
                    try
                    {
                        using (UdpClient client = new UdpClient())
                        {
                            byte[] msg = Encoding.UTF8.GetBytes(string.Format("neo10,1.0.0,1,{0},{1},{2},{3},0", id, name, mac, flag));
                            client.Send(msg, msg.Length, new IPEndPoint(IPAddress.Loopback, int.Parse(udp)));
                        }
                    }
                    catch (SocketException)
                    {
                    }
                }
                Thread.Sleep(1000);
            }
        }

        static void Open(int port)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() => Listen(listener)) { IsBackground = true }.Start();
        }

        static void OpenUpTo(int port)
        {
            lock (store)
                while (highest < Math.Min(port, IPEndPoint.MaxPort))
                    Open(++highest);
        }

        static void Listen(TcpListener listener)
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                OpenUpTo(((IPEndPoint)listener.LocalEndpoint).Port + 10);
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        static void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    List<byte> frame = new List<byte>();
                    byte[] buffer = new byte[65536];
                    string cmd;
                    List<string> texts;
                    List<byte[]> datas;
                    while (!Parse(frame.ToArray(), out cmd, out texts, out datas))
                    {
                        int n = stream.Read(buffer, 0, buffer.Length);
                        if (n <= 0) return;
                        for (int i = 0; i < n; i++) frame.Add(buffer[i]);
                    }
                    byte[] reply = Answer(cmd, texts, datas);
                    Console.WriteLine("{0}: {1} bytes in, {2} bytes out", cmd, frame.Count, reply.Length);
                    stream.Write(reply, 0, reply.Length);
                }
                catch (IOException)
                {
                }
            }
        }

        /// <summary>False while the frame is incomplete.</summary>
        static bool Parse(byte[] f, out string cmd, out List<string> texts, out List<byte[]> datas)
        {
            cmd = null;
            texts = new List<string>();
            datas = new List<byte[]>();
            if (f.Length < 1) return false;
            int p = 1, s = 1;
            while (p < f.Length && f[p] != US && f[p] != ETX) p++;
            if (p >= f.Length) return false;
            cmd = Encoding.UTF8.GetString(f, s, p - s);
            while (f[p] == US)
            {
                if (++p >= f.Length) return false;
                if (f[p] == BN)
                {
                    if (p + 5 > f.Length) return false;
                    int len = BitConverter.ToInt32(f, p + 1);
                    if (p + 5 + len >= f.Length) return false;
                    byte[] d = new byte[len];
                    Array.Copy(f, p + 5, d, 0, len);
                    datas.Add(d);
                    p += 5 + len;
                }
                else
                {
                    s = p;
                    while (p < f.Length && f[p] != US && f[p] != ETX) p++;
                    if (p >= f.Length) return false;
                    texts.Add(Encoding.UTF8.GetString(f, s, p - s));
                }
            }
            return true;
        }

        static byte[] Answer(string cmd, List<string> texts, List<byte[]> datas)
        {
            string text = texts.Count > 0 ? texts[0] : "";
            byte[] bytes = datas.Count > 0 ? datas[0] : new byte[0];
            lock (store)
            {
                switch (cmd)
                {
                    case "DownloadData": data = bytes; logs = bytes; return Text("OK");
                    case "UploadData": return Data(data);
                    case "OnlinePrint": printedJobs++; return Text("OK");
                    case "ReadLogs": return Data(logs);
                    case "ClearLogs": logs = new byte[0]; return Text("OK");
                    case "GetInfo":
                    case "GetAllInfo": return Text(Info());
                    case "SetCurrentOptions": currentOptions = text; return Text("OK");
                    case "GetCurrentOptions": return Text(currentOptions);
                    case "SetFactoryOptions": factoryOptions = text; return Text("OK");
                    case "GetFactoryOptions": return Text(factoryOptions);
                    case "GetMaintLogs": return Data(maintLogs.ToArray());
                    case "AddMaintLog":
                        byte[] record = new byte[64];
                        Encoding.ASCII.GetBytes(DateTime.Now.ToString("yyMMddHHmmss")).CopyTo(record, 0);
                        if (bytes.Length >= 4) BitConverter.GetBytes((short)BitConverter.ToInt32(bytes, 0)).CopyTo(record, 12);
                        if (bytes.Length > 4) Array.Copy(bytes, 4, record, 14, Math.Min(50, bytes.Length - 4));
                        maintLogs.Write(record, 0, record.Length);
                        return Text("OK");
                }
            }
            return Text("NG");
        }

        static string Info()
        {
            return "[{\"groupId\":\"0\",\"groupName\":\"プリンタ情報\",\"subList\":["
                + "{\"first\":\"システムバージョン\",\"second\":\"neo10 1.0.0\"},"
                + "{\"first\":\"機械番号\",\"second\":\"" + id + "\"},"
                + "{\"first\":\"店舗番号\",\"second\":\"0001\"},"
                + "{\"first\":\"部門番号\",\"second\":\"01\"},"
                + "{\"first\":\"印字ジョブ\",\"second\":\"" + printedJobs + "\"}]}]";
        }

        static byte[] Text(string text)
        {
            List<byte> reply = new List<byte> { STX, US };
            reply.AddRange(Encoding.UTF8.GetBytes(text));
            reply.Add(ETX);
            return reply.ToArray();
        }

        static byte[] Data(byte[] bytes)
        {
            List<byte> reply = new List<byte> { STX, US, BN };
            reply.AddRange(BitConverter.GetBytes(bytes.Length));
            reply.AddRange(bytes);
            reply.Add(ETX);
            return reply.ToArray();
        }
    }
}

/*
 * Client side of the named-pipe link, used by another process to drive the server. Connect sends a
 * handshake with a generated id over the "midaTra" pipe and then connects a second client pipe
 * named by that id. Ordinary commands are STX…ETX frames that WriteData sends after a leading 1
 * byte. ReadData reads their replies until ComPartnerData.IsReadComplete holds. SendCmd instead
 * opens its own server pipe named by a fresh GUID and waits there for the reply. Start launches
 * the server executable hidden when no server process is found.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.IO.Pipes;
using System.Reflection;
using System.Windows.Forms;

namespace midaTra
{
    public class partnerServer : IDisposable
    {
        private const int namePipTimeOut = 30000;
        public const string commandDataEndPipeName = "net.pipe://localhost/commandDataEnd";
        /// <summary>
        /// Its string form is the name of the per-client command pipe that Connect opens.
        /// </summary>
        private PartnerGUId gid = new PartnerGUId();

        private NamedPipeClientStream npc = null;
        private NamedPipeClientStream npp = null;
        private EncodeTransfer et = new EncodeTransfer(EncodeType.Shift_jis);

        ///open pipe port
        ///</summary>
        public void Connect()
        {
            PartnerBuffer data = PartnerBuffer.MakeAPartnerBuffer();
            try
            {
                NamedPipeClientStream pipS = new NamedPipeClientStream("midaTra");
                pipS.Connect(namePipTimeOut);
                npp = pipS;

                string id = gid.ToString();
                string connectMethod = "NamedpipPartner";

                // The leading 1 matches WriteData's command marker. The frame is STX
                // "NamedpipPartner" US id ETX.
                data.WriteByte(1);
                data.WriteByte((byte)ASCII.STX);
                data.WriteString(connectMethod, PartnerServer.et, connectMethod.Length);
                data.WriteByte((byte)ASCII.US);
                data.WriteString(id, PartnerServer.et, id.Length);
                data.WriteByte((byte)ASCII.ETX);

                // Rewound so ReadByteArrayToTail returns the whole frame from the start.
                data.Position = 0;
                byte[] bb = data.ReadByteArrayToTail();
                pipS.Write(bb, 0, bb.Length);
                pipS.Flush();
                pipS.Close();

                npc = new NamedPipeClientStream(id);
                // Waits up to 30 s for the server to create the pipe named by the id. On any
                // failure the error is swallowed, and WriteData later returns false while npc is
                // not connected.
                npc.Connect(namePipTimeOut);
            }
            catch
            {
            }
            data.Dispose();
        }

        /// <summary>
        /// start exe
        /// </summary>
        public void Start(bool isUsb, bool isSocket, string arg = "")
        {
            //如果进程已经存在 则不进行重复操作
            if (IsRunning() == true) return;

            // The server is this same assembly's file, started with the hidden-form switch.
            Assembly entryAssembly = Assembly.GetExecutingAssembly();
            string exeName = entryAssembly.Location;
            string printerType = "";
            if (isUsb)
            {
                printerType += " " + ProgramStart.useUsb;
            }
            if (isSocket)
            {
                printerType += " " + ProgramStart.useSocketPrinter;
            }
            try
            {
                System.Diagnostics.Process p = new System.Diagnostics.Process();
                p.StartInfo.FileName = exeName;
                // arg is appended with no separator, so it must start with a space. Example: isUsb
                // true, isSocket false and arg " -namedpipe p" give "-h -usbprinter -namedpipe p".
                p.StartInfo.Arguments = ProgramStart.hideFormArg + printerType + arg;
                p.StartInfo.UseShellExecute = false; //不使用系统外壳启动 不能隐藏
                p.StartInfo.RedirectStandardInput = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.CreateNoWindow = true; //不显示dos界面
                p.Start();
                // Close only releases this handle. The started server keeps running.
                p.Close();
                p.Dispose();
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        private bool IsRunning()
        {
            Process[] ps = ProcessNames.ByName("neo10PartnerServer");
            if (ps.Length == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// start server
        /// </summary>
        public void StartServer()
        {
        }

        /// <summary>
        /// stop server
        /// </summary>
        public void StopServer()
        {
        }

        /// <summary>
        /// restart server
        /// </summary>
        public void RestartServer()
        { 
        }

        /// <summary>
        /// get all usb printer's name of now connected
        /// </summary>
        /// <returns></returns>
        public List<neoXPrinter> GetPrinters(bool isSocket = false)
        {
            List<neoXPrinter> printers = new List<neoXPrinter>();

            // The frame is STX, the command name, then ETX. The socket flag picks the UDP-found
            // list over the USB list.
            string data = string.Format("{0}{1}{2}", (char)ASCII.STX, (isSocket ? "GetPrinterList_socket" : "GetPrinterList"), (char)ASCII.ETX);
            WriteData(et.GetBytes(data));

            byte[] cmd = ReadData();
            if (cmd != null)
            {
                PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer(cmd);
                byte isSuccess = buffer.ReadByte();
                // The byte is unsigned, so this catches only a zero success byte. A null reply
                // also ends with an empty list.
                if (isSuccess <= 0) return printers;

                buffer.ReadByte();
                buffer.ReadByte();
                // Two header bytes and the size field are read only to advance the position. The
                // printer count follows.
                int dataSize = buffer.ReadInt();
                int printerCount = buffer.ReadInt();
                for (int i = 0; i < printerCount; i++)
                {
                    neoXPrinter print = new neoXPrinter();
                    print.ReadFromBuffer(buffer, et);
                    printers.Add(print);
                }

                buffer.Dispose();
            }

            // Printers are returned in the reverse of the order they were received.
            printers.Reverse();
            return printers;
        }

        #region Implement of IDisposable
        public void Dispose()
        {
            // Closes only the command pipe. Stop also closes the handshake and reply pipes.
            if (npc != null)
            {
                npc.Close();
                npc = null;
            }
        }

        #endregion

        public void SetPrinterType(bool isUsb, bool isSocket)
        {
            //start usb
            string cmd = string.Format("{0}{1}{2}{3}{4}", (char)ASCII.STX, "StartUsbPrinter", (char)ASCII.US, (isUsb ? "1" : "0"), (char)ASCII.ETX);
            WriteData(et.GetBytes(cmd));
            // Each reply is read and thrown away so the next command does not pick up this reply.
            ReadData();

            //start socket
            string cmd2 = string.Format("{0}{1}{2}{3}{4}", (char)ASCII.STX, "StartSocketPrinter", (char)ASCII.US, (isSocket ? "1" : "0"), (char)ASCII.ETX);
            WriteData(et.GetBytes(cmd2));
            ReadData();
        }

        #region method

        private bool WriteData(byte[] data, bool hasCmd = true)
        {
            try
            {
                if (npc != null && npc.IsConnected)
                {
                    // Every write starts with a marker byte, 1 for a command and 0 otherwise.
                    npc.WriteByte((byte)(hasCmd ? 1 : 0));
                    npc.Write(data, 0, data.Length);
                    npc.Flush();
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A 64 KiB read buffer shared by ReadData and ReadDataNPR, so the two must not run at once
        /// on one instance.
        /// </summary>
        private readonly byte[] buffer = new byte[65536];
        /// <summary>
        /// Loops until IsReadComplete; if the pipe disconnects first, null is returned.
        /// </summary>
        private byte[] ReadData()
        {
            List<byte> result = new List<byte>();
            try
            {
                do
                {
                    if (npc != null && npc.IsConnected)
                    {
                        int readCount = npc.Read(buffer, 0, buffer.Length);
                        if (readCount > 0)
                        {
                            byte[] temp = new byte[readCount];
                            Array.Copy(buffer, 0, temp, 0, readCount);
                            result.AddRange(temp);
                        }
                        else
                        {
                            // A zero-byte read means the server closed the pipe, and the partial
                            // reply is discarded.
                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }
                } while (!ComPartnerData.IsReadComplete(result.ToArray()));
            }
            catch 
            {
                return null;
            }

            return result.ToArray();
        }

        private NamedPipeServerStream npr = null;
        private string rstPip = "";

        public byte[] SendCmd(neoXPrinter printer, byte[] data, bool hasRst, out string err, int timeOut = 0)
        {
            err = "";

            string id = Guid.NewGuid().ToString();
            string sendMethod = "SendToPrinter";
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();

            // The header is STX "SendToPrinter" US, then "1" or "0" for whether a reply is wanted,
            // then US, the reply pipe id and GS.
            pb.WriteByte((byte)ASCII.STX);
            pb.WriteString(sendMethod, et, sendMethod.Length);
            pb.WriteByte((byte)ASCII.US);
            pb.WriteString(hasRst ? "1" : "0", et, 1);
            pb.WriteByte((byte)ASCII.US);
            pb.WriteString(id, et, id.Length);
            pb.WriteByte((byte)ASCII.GS);

            PartnerBuffer pb2 = PartnerBuffer.MakeAPartnerBuffer();

            // The nested block holds the printer fields, the timeout, the data length and then the
            // raw data bytes.
            printer.WriteToBuffer(pb2, et);

            pb2.WriteInt(timeOut);
            pb2.WriteInt(data.Length);
            pb2.WriteByteArray(data, false);

            pb.WriteByte((byte)ASCII.SUB);
            // SUB and the block's byte length come before the block, so the server can skip or
            // size it. The frame closes with ETX.
            pb.WriteInt((int)pb2.Length);
            pb.WritePartnerBuffer(pb2);
            pb2.Dispose();

            pb.WriteByte((byte)ASCII.ETX);

            pb.Position = 0;
            byte[] bb = pb.ReadByteArrayToTail();
            pb.Dispose();

            if (WriteData(bb) == false) //write failuer
            {
                err = "error";
                return null;
            }

            // Recorded so Stop can connect to this pipe and release a reply wait that is still
            // pending.
            rstPip = id;
            bb = ReadDataNPR(id);
            // No reply, an empty reply or a lone 0 byte all count as failure. These give "error"
            // and null.
            if (bb == null || bb.Length == 0 || (bb.Length == 1 && bb[0] == 0)) //read failuer
            {
                err = "error";
                return null;
            }

            return bb;
        }

        private byte[] ReadDataNPR(string pip)
        {
            // WaitForConnection blocks with no timeout until the server connects. Stop's dummy
            // client connection is what ends a wait that will never be answered.
            npr = new NamedPipeServerStream(pip);
            npr.WaitForConnection();
            List<byte> result = new List<byte>();
            try
            {
                do
                {
                    if (npr != null && npr.IsConnected)
                    {
                        int readCount = npr.Read(buffer, 0, buffer.Length);
                        if (readCount > 0)
                        {
                            byte[] temp = new byte[readCount];
                            Array.Copy(buffer, 0, temp, 0, readCount);
                            result.AddRange(temp);
                        }
                        else
                        {
                            npr.Close();
                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }
                } while (!ComPartnerData.IsReadComplete(result.ToArray()));

                // The pipe is disconnected and closed only after a complete reply. Failure paths
                // return null earlier.
                npr.Disconnect();
                npr.Close();
            }
            catch
            {
                return null;
            }

            //write finished flag
            if (result.Count > 0)
            {
                // A leading 0x01 marker is stripped. For example [1,5,6] becomes [5,6], and [1]
                // becomes empty, which SendCmd treats as failure.
                if (result[0] == 0x01)
                {
                    result.RemoveAt(0);
                }
            }

            return result.ToArray();
        }

        #endregion

        public void Stop()
        {
            // Does nothing until some SendCmd has created npr. After that it also closes the
            // command and handshake pipes.
            if (npr != null)
            {
                try
                {
                    NamedPipeClientStream pipC = new NamedPipeClientStream(rstPip);
                    // A 100 ms connection to the reply pipe releases a WaitForConnection that is
                    // still waiting.
                    pipC.Connect(100);
                    pipC.Close();
                }
                catch { }
                // Each close is guarded separately, so one failure does not stop the remaining
                // pipes from closing.
                try
                {
                    npr.Close();
                    npr = null;
                }
                catch
                { }

                try
                {
                    npc.Close();
                    npc = null;
                }
                catch
                { }

                try
                {
                    npp.Close();
                    npp = null;
                }
                catch
                { }
            }
        }
    }
}

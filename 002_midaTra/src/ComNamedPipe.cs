/*
 * Serves one end of a named pipe that takes one request message at a time and can send one reply
 * back. Read waits for a client if none is connected, appends each chunk to a PartnerBuffer, and
 * stops once ComPartnerData.IsReadComplete says the bytes form a whole message. Write answers on
 * the same connection with a status byte first. Stop releases a pending WaitForConnection by
 * briefly connecting a client of its own, then closes and drops the server. Read and Write rebuild
 * the server when it is null, and Close only disconnects so the pipe can take a new client.
 */
using System;
using System.IO.Pipes;
using System.Windows.Forms;

namespace midaTra
{
    class ComNamedPipe
    {
        public const string pipeName = "midaTra";
        public const int bufferSize = 65536;
        /// <summary>
        /// Reused by every Read, so one Read call on the pipe returns at most 65536 bytes.
        /// </summary>
        byte[] buffer = new byte[bufferSize];
        NamedPipeServerStream server = null;
        string name = "";
        internal bool isStoped = false;

        public ComNamedPipe(string name = pipeName)
        {
            // This constructor makes an in/out pipe allowing one server instance, so a second
            // ComNamedPipe with the same name cannot be created while this one is open.
            server = new NamedPipeServerStream(name);
            this.name = name;
        }

        internal ComPartnerData Read()
        {
            LogManager.WriteLog("ComPartnerData begin read...start : " + name);
            ComPartnerData data = null;
            using (PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer())
            {
                try
                {
                    if (server == null)
                    {
                        server = new NamedPipeServerStream(name);
                    }

                    if (!server.IsConnected)
                    {
                        LogManager.WriteLog("wait for connect");
                        server.WaitForConnection();
                        LogManager.WriteLog("wait for connect...end");
                    }
                    byte[] bf = buffer;
                    LogManager.WriteLog("read data...start");
                    while (true)
                    {
                        // A message can span several reads, for example 100 000 bytes arriving as
                        // at least two chunks. The accumulated bytes are therefore re-checked from
                        // the start after every chunk.
                        var c = server.Read(bf, 0, bf.Length);
                        if (c > 0)
                        {
                            byte[] temp = new byte[c];
                            Array.Copy(bf, 0, temp, 0, c);
                            pb.WriteByteArray(temp, false);
                            pb.Position = 0;
                            var trepair = pb.ReadByteArrayToTail();
                            if (ComPartnerData.IsReadComplete(trepair)) break;
                        }
                        else
                        {
                            // The client has left: free the pipe for the next connection instead of reading 0 bytes forever.
                            server.Disconnect();
                            return null;
                        }
                    }
                    LogManager.WriteLog("read data...end");
                    // Created only after a whole message was read. After an exception, Read
                    // returns null.
                    data = new ComPartnerData();
                    pb.Position = 0;

                    data.data = pb.ReadByteArrayToTail();
                }
                catch (Exception ex)
                {
                    // A broken connection or any other exception is logged and makes Read return
                    // null.
                    LogManager.WriteLog("Exception: " + ex.Message);
                }
            }
            LogManager.WriteLog("ComPartnerData begin read...end : " + name);
            return data;
        }

        internal void Write(ComPartnerData rstD)
        {
            using (PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer())
            {
                try
                {
                    if (server == null)
                    {
                        server = new NamedPipeServerStream(name);
                    }
                    if (!server.IsConnected)
                    {
                        server.WaitForConnection();
                    }
                    // A false result goes out as the single byte 0, which IsReadComplete treats as
                    // a complete message. True or null is sent as 1 followed by the payload.
                    if (rstD.result == false)
                    {
                        server.Write(new byte[1] { (byte)0 }, 0, 1);
                    }
                    else
                    {
                        pb.WriteByte(1);
                        pb.WriteByteArray(rstD.data, false);
                        pb.Position = 0;
                        var trepair = pb.ReadByteArrayToTail();
                        server.Write(trepair, 0, trepair.Length);
                    }

                    server.Flush();
                }
                catch
                {
                }
            }
        }

        internal void Stop()
        {
            if (isStoped) return;
            LogManager.WriteLog("stop namedPipe");
            if (server != null)
            {
                try
                {
                    // The client connection exists only to wake a Read or Write blocked in
                    // WaitForConnection. It waits 100 ms, and a failure is ignored when nothing is
                    // waiting.
                    NamedPipeClientStream c = new NamedPipeClientStream(name);
                    c.Connect(100);
                    c.Close();
                }
                catch
                {
                }
                try
                {
                    server.Close();
                }
                catch
                { }
                finally
                {
                    // Leaving the field null makes the next Read or Write create a fresh server.
                    server = null;
                }
            }
        }

        /// <summary>
        /// Keeps the server object, so the next Read waits for a new client on the same name.
        /// </summary>
        internal void Close()
        {
            if (server != null && server.IsConnected)
            {
                server.Disconnect();
            }
        }
    }
}

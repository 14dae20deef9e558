/*
 * Wraps one TCP client connection to a printer. The caller sets ip and port and calls Open. Write
 * sends the data in 1 MiB pieces, and each Read returns the bytes of a single receive of up to 10
 * MiB. Send and receive time out after 60 seconds. Close and Dispose shut the connection down, and
 * Dispose acts only once.
 */
using System;
using System.Net.Sockets;
using System.Threading;

namespace midaTra
{
    class SocketControl : IDisposable
    {
        /// <summary>
        /// Milliseconds, applied to both SendTimeout and ReceiveTimeout.
        /// </summary>
        public const int timeOut = 60000;
        public string ip = "";
        public int port = 0;

        /// <summary>
        /// close socket
        /// </summary>
        public void Close()
        {
            if (socket != null)
            {
                try
                {
                    // Exceptions from shutting down or closing are ignored, so Close never throws.
                    socket.Shutdown(SocketShutdown.Both);
                    socket.Close();
                    socket = null;
                }
                catch
                {
                }
                
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // Later Dispose calls return here. Close itself can still be called any number of
            // times.
            if (isDisposed) return;
            isDisposed = true;

            Close();
        }

        /// <summary>
        /// socket is opened or not
        /// </summary>
        /// <returns></returns>
        public bool IsOpened()
        {
            return socket != null && socket.Connected;
        }

        /// <summary>
        /// connect socket
        /// </summary>
        public void Open()
        {
            socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            socket.SendBufferSize = 16 * 1024;
            socket.ReceiveBufferSize = 10 * 1024 * 1024; //10M
            socket.SendTimeout = SocketControl.timeOut;
            socket.ReceiveTimeout = SocketControl.timeOut;
            // Connect throws when the printer cannot be reached. neoXPrinter.Connect catches this
            // and reports false.
            socket.Connect(ip, port);
        }

        /// <summary>
        /// read data
        /// </summary>
        /// <returns></returns>
        public byte[] Read()
        {
            // A fresh 10 MiB buffer is allocated on every call, and only the received bytes are
            // copied out.
            byte[] readBytes = new byte[10 * 1024 * 1024];

            int readLen = socket.Receive(readBytes);
            // A zero-length receive means the peer closed the connection and gives null.
            if (readLen > 0)
            {
                byte[] data = new byte[readLen];
                Array.Copy(readBytes, 0, data, 0, data.Length);
                return data;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// write data
        /// </summary>
        /// <param name="data"></param>
        public void Write(byte[] data)
        {
            // Without an open connection the data is dropped silently, with no exception.
            if (socket == null || !socket.Connected) return;

            try
            {
                int step = 1 * 1024 * 1024; //1M
                byte[] temp = new byte[step];
                int i = 0;
                // Full 1 MiB chunks are sent while more than one chunk remains. For 2.5 MiB that
                // is two full chunks and then a 0.5 MiB tail. For exactly 1 MiB the loop is
                // skipped and the tail sends it all.
                while ((data.Length - i) > step)
                {
                    Array.Copy(data, i, temp, 0, step);
                    i += step;
                    socket.Send(temp);
                }
                temp = null;
                if ((data.Length - i) > 0)
                {
                    byte[] bb = new byte[data.Length - i];
                    Array.Copy(data, i, bb, 0, data.Length - i);
                    socket.Send(bb);

                    Thread.Sleep(20);
                    bb = null;
                }
            }
            catch
            {
                // Any send failure surfaces as a generic Exception with a fixed message, and the
                // original exception is not kept.
                throw new Exception("送信失敗です。");
            }
        }

        private Socket socket = null;
        private bool isDisposed = false;
    }
}

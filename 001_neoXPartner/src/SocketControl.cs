/*
 * An IPv4 TCP client that implements ComControl on a System.Net.Sockets.Socket. Open connects to
 * ip and port with 5-second send and receive timeouts. Read returns what one Receive delivers, up
 * to 4096 bytes. Write sends data in 1 MB slices. Close shuts down and releases the socket, and
 * Dispose calls Close once.
 */
using System;
using System.Net.Sockets;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Newtonsoft.Json;

namespace neoXPartner
{
    /// <summary>
    /// ソケット
    /// </summary>
    public class SocketControl : ComControl, IDisposable
    {
        /// <summary>
        /// IPアドレス
        /// </summary>
        public string ip = "";
        /// <summary>
        /// 番号
        /// </summary>
        public int port = 0;

        /// <summary>
        /// Null before Open and after a successful Close. IsOpened and Write check it before using
        /// the socket.
        /// </summary>
        private Socket socket = null;
        private bool isDisposed = false;

        /// <summary>
        /// 終了
        /// </summary>
        public override void Close()
        {
            // Errors from Shutdown or Close are swallowed, so Close never throws.
            if (this.socket != null)
            {
                try
                {
                    this.socket.Shutdown(SocketShutdown.Both);
                    this.socket.Close();
                    this.socket = null;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// 終了
        /// </summary>
        public void Dispose()
        {
            // A second Dispose does nothing, but Close itself can still be called directly any
            // number of times.
            if (this.isDisposed) return;

            this.isDisposed = true;

            this.Close();
        }

        /// <summary>
        /// 開くかどうか
        /// </summary>
        /// <returns></returns>
        public override bool IsOpened()
        {
            // Socket.Connected reflects the state as of the last operation, so a peer that has
            // gone away may not show here until a send or receive fails.
            return (this.socket != null && this.socket.Connected);
        }

        /// <summary>
        /// 開く
        /// </summary>
        public override void Open()
        {
            this.socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            this.socket.SendBufferSize = 16 * 1024;
            this.socket.ReceiveBufferSize = 10 * 1024 * 1024;
            // Timeouts are in milliseconds: a Send or Receive that takes longer than 5 seconds
            // throws. The Connect below is not bound by them.
            this.socket.SendTimeout = 5000;
            this.socket.ReceiveTimeout = 5000;
            this.socket.Connect(this.ip, this.port);
        }

        /// <summary>
        /// 読む
        /// </summary>
        /// <returns></returns>
        public override byte[] Read()
        {
            byte[] bufferRead = new byte[4096];

            // Receive blocks for up to the receive timeout and returns whatever has arrived, which
            // may be part of a message, so callers must join the pieces. A result of 0 means the
            // peer closed the connection, and the method returns null.
            int reads = this.socket.Receive(bufferRead);
            if (reads > 0)
            {
                byte[] ret = new byte[reads];
                System.Array.Copy(bufferRead, 0, ret, 0, ret.Length);

                return ret;
            }

            return null;
        }

        /// <summary>
        /// 書く
        /// </summary>
        /// <param name="data"></param>
        public override void Write(byte[] data)
        {
            // When not connected, Write returns silently instead of throwing.
            if (this.socket == null || !this.socket.Connected) return;

            try
            {
                // For 2,621,440 bytes, the loop sends two full slices of 1,048,576 bytes and the
                // tail sends the remaining 524,288. Because the test is strictly greater, data of
                // exactly 1 MB goes straight to the tail branch.
                int splitLen = (1024 * 1024);
                byte[] splitLeft = new byte[splitLen];
                int pos = 0;
                while (data.Length - pos > splitLen)
                {
                    System.Array.Copy(data, pos, splitLeft, 0, splitLen);
                    pos += splitLen;
                    this.socket.Send(splitLeft);
                }

                splitLeft = null;

                if (data.Length - pos > 0)
                {
                    byte[] splitRight = new byte[data.Length - pos];
                    System.Array.Copy(data, pos, splitRight, 0, data.Length - pos);
                    this.socket.Send(splitRight);
                    // The 20 ms pause follows only the final piece. Slices sent in the loop go out
                    // back to back.
                    System.Threading.Thread.Sleep(20);
                    splitRight = null;
                }
            }
            catch
            {
                // Any send failure, including a timeout, is replaced by a generic exception
                // without the original details.
                throw new Exception("送信失敗です。");
            }
        }

    }

}

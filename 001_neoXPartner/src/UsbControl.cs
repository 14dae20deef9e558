using System;
using System.Net.Sockets;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Newtonsoft.Json;

namespace neoXPartner
{
    /// <summary>
    /// USB Type-C
    /// </summary>
    public class UsbControl : ComControl
    {
        public const string usbIp = "127.0.0.1";
        public const int usbPort = 10086;

        /// <summary>
        /// Created with the object, and the constructor points it at the loopback address and
        /// forwarded port.
        /// </summary>
        private SocketControl sock = new SocketControl();

        public UsbControl()
        {
            this.sock.ip = UsbControl.usbIp;
            this.sock.port = UsbControl.usbPort;
        }

        /// <summary>
        /// 終了
        /// </summary>
        public override void Close()
        {
            this.sock.Close();
        }

        /// <summary>
        /// 開くかどうか
        /// </summary>
        /// <returns></returns>
        public override bool IsOpened()
        {
            return this.sock.IsOpened();
        }

        /// <summary>
        /// 開く
        /// </summary>
        public override void Open()
        {
            // The previous connection is closed first, so calling Open again starts from a fresh
            // socket.
            this.sock.Close();

            Adb.InitUSB();

            // When several devices are listed, only the first one is used.
            string[] ds = Adb.GetDevices("devices");
            if (ds.Length > 0)
            {
                // The same port number is passed for both port arguments of Forward.
                Adb.Forward(ds[0], UsbControl.usbPort.ToString(), UsbControl.usbPort.ToString());
            }
            else
            {
                throw new Exception("No Printer");
            }

            // Connects only after the forward is set up, so any failure in Adb or Forward surfaces
            // before the socket is opened.
            this.sock.Open();
        }

        /// <summary>
        /// 読む
        /// </summary>
        /// <returns></returns>
        public override byte[] Read()
        {
            return this.sock.Read();
        }

        /// <summary>
        /// 書く
        /// </summary>
        /// <param name="data"></param>
        public override void Write(byte[] data)
        {
            this.sock.Write(data);
        }

    }

}

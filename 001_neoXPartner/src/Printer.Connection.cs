/*
 * Holds a printer's identity and connection settings and drives its link. neoPrinter reads comType
 * in Init to create and open a USB or socket ComControl and keeps it in com. Write forwards bytes
 * to that control, and Dispose closes it and drops it, so Write sends nothing until Init has set
 * com. PrinterComType is a settings record whose Copy, Equals and GetHashCode work field by field.
 * The neo3Printer and neo7Printer classes add nothing to neoPrinter.
 */
using System;
using System.IO.Ports;

namespace neoXPartner
{
    /// <summary>
    /// 프린터 정보
    /// </summary>
    public class PrinterData
    {
        public PartnerGUId guid = new PartnerGUId();
    }
    /// <summary>
    /// 3.x 프린터 정보
    /// </summary>
    public class neo3Printer : neoPrinter
    {

    }
    /// <summary>
    /// 7.x 프린터 정보
    /// </summary>
    public class neo7Printer : neoPrinter
    {

    }
    /// <summary>
    /// 프린터 정보
    /// </summary>
    public class neoPrinter : IDisposable
    {
        /// <summary>
        /// 프린터 guid
        /// </summary>
        public PartnerGUId guid = new PartnerGUId();
        /// <summary>
        /// 프린터 통신으로 인스턴스
        /// </summary>
        public ComControl com;
        /// <summary>
        /// 프린터 통신 타입
        /// </summary>
        public PrinterComType comType = new PrinterComType();
        /// <summary>
        /// 프린터 이름
        /// </summary>
        public string printerName = "";


        /// <summary>
        /// 인스턴스 objct가 해제 되었음?
        /// </summary>
        bool isDisposed = false;
        /// <summary>
        /// 인스턴스 objct가 해제 되었음?
        /// </summary>
        public bool IsDisposed { get { return this.isDisposed; } }
        /// <summary>
        /// 인스턴스 objct 사용이 완료되었을 경우 이곳을 호출해줌
        /// </summary>
        public virtual void Dispose()
        {
            // A second call returns here, so com is closed at most once per instance.
            if (isDisposed) return;

            this.isDisposed = true;

            if (this.com != null)
            {
                this.com.Close();
                // Clearing com makes later Write calls do nothing instead of using a closed
                // connection.
                this.com = null;
            }

        }
        /// <summary>
        /// 인스턴스 통신 제어를 수행함
        /// </summary>
        public void Init()
        {
            // Only the USB and Socket cases create a connection; for any other value com keeps
            // whatever it held before.
            switch (this.comType.comType)
            {
                case PrinterComTypeEnum.USB:
                    {
                        UsbControl usb = new UsbControl();
                        // The USB control is stored only after Open returns, so if Open throws,
                        // com is left unchanged.
                        usb.Open();
                        this.com = usb;
                    }
                    break;
                case PrinterComTypeEnum.Socket:
                    {
                        SocketControl s = new SocketControl();
                        s.ip = comType.ip;
                        s.port = comType.port;
                        // Here com is assigned before Open, so a socket whose Open throws is still
                        // held in com and a later Dispose closes it.
                        this.com = s;
                        s.Open();
                    }
                    break;
                case PrinterComTypeEnum.BlueTooth:
                    {
                    }
                    break;
            }

        }
        public override string ToString()
        {
            return String.Format("{0} = {1} - ({2})", this.guid.ToString(), this.printerName, this.comType.ToString());
        }
        /// <summary>
        /// Sends bytes through the current connection; while com is null, before Init or after
        /// Dispose, the data is dropped without error.
        /// </summary>
        public void Write(byte[] data)
        {
            if (this.com != null)
            {
                this.com.Write(data);
            }
        }
    }

    public class PrinterComType
    {
        public PrinterComTypeEnum comType = PrinterComTypeEnum.USB;

        /// <summary>
        /// 통신으로 연결된 시리얼 포트명
        /// </summary>
        public string serialPortName = "";
        public string ip = "";
        public int port = 0;

        public PrinterComType Copy()
        {
            PrinterComType r = new PrinterComType();
            r.comType = comType;
            r.serialPortName = serialPortName;
            r.ip = ip;
            r.port = port;
            return r;
        }

        public override bool Equals(object obj)
        {
            // object.Equals is reference equality here, so the same instance matches at once;
            // otherwise all four fields must match, with strings compared by value.
            if (base.Equals(obj))
                return true;
            PrinterComType p = obj as PrinterComType;
            if (p == null)
                return false;
            if (p.comType != this.comType)
                return false;
            if (p.serialPortName != this.serialPortName)
                return false;
            if (p.ip != this.ip)
                return false;
            if (p.port != this.port)
                return false;
            return true;
        }

        public override int GetHashCode()
        {
            // Mixes the four fields Equals compares, multiplying by 31 before each so field order
            // matters; unchecked lets the product wrap instead of throwing, and null strings count
            // as 0, so equal objects get equal hashes.
            unchecked
            {
                int h = comType.GetHashCode();
                h = h * 31 + (serialPortName == null ? 0 : serialPortName.GetHashCode());
                h = h * 31 + (ip == null ? 0 : ip.GetHashCode());
                h = h * 31 + port;
                return h;
            }
        }

        public override string ToString()
        {
            return String.Format("{0} - {1} - {2} - {3}", comType, ip, port, serialPortName);
        }
    }

}

using System.IO;

namespace neoXPartner
{   
    /// <summary>
    /// neo　データ
    /// </summary>
    public class neo3Data : PrinterData
    {
        private neo3DataVersion verion = new neo3DataVersion();
        public neoXPartner.neo3DataVersion Verion
        {
            get { return verion; }
            set { verion = value; }
        }

        /// <summary>
        /// neoXDataに変換します。
        /// </summary>
        public neoXData ToNeoXData()
        {
            neoXData xData = new neoXData();
            
            return xData;
        }
    
        /// <summary>
        /// Data　読み込み
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="et"></param>
        public void Read(string fileName, EncodeTransfer et)
        {
        }

        /// <summary>
        /// Data　読み込み
        /// </summary>
        /// <param name="read"></param>
        /// <param name="et"></param>
        public void Read(Stream read, EncodeTransfer et)
        {
        }

        /// <summary>
        /// Data　書き込み
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="et"></param>
        public void Write(string fileName, EncodeTransfer et)
        {
        }

        /// <summary>
        /// Data　書き込み
        /// </summary>
        /// <param name="write"></param>
        /// <param name="et"></param>
        public void Write(Stream write, EncodeTransfer et)
        {
        }

    }

    public class neo3DataVersion
    {
        public neo3DataVersion()
        {
        }
    }

    public class neo3File
    {
        public neo3File()
        {
        }
    }
}

/*
 * Builds and parses the frames exchanged with the printer using the same control bytes as
 * ComPartnerData. SendAllData wraps file bytes in a DownloadData request: STX, the name, US, BN, a
 * 4-byte length, the bytes, then ETX. GetDataFromRtnData splits a reply that starts with STX into
 * text fields and binary blocks, each introduced by US. Malformed or truncated input leaves both
 * outputs null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace midaTra
{
    class Command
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

        public static byte[] SendAllData(byte[] file)
        {
            byte[] bf = file;
            using (PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer())
            {
                pb.WriteByte(STX);
                pb.WriteAsciiString("DownloadData", "DownloadData".Length);
                pb.WriteByte(US);
                pb.WriteByte(BN);
                pb.WriteInt(bf.Length);
                pb.WriteByteArray(bf, false);
                pb.WriteByte(ETX);
                pb.Position = 0;
                var rst = pb.ReadByteArray();
                return rst;
            }
        }
        /// <summary>
        /// After each US, a BN starts a length-checked binary block. Any other byte starts a text
        /// field that runs up to the next US or ETX and is decoded as UTF-8. Bytes outside a US-led
        /// field are skipped. For example, STX US 'O' 'K' ETX gives txt ["OK"] and an empty data
        /// list.
        /// </summary>
        public static void GetDataFromRtnData(byte[] rstData, out List<string> txt, out List<byte[]> data)
        {
            txt = null;
            data = null;
            if (rstData == null) return;
            List<string> rsts = new List<string>();
            List<byte[]> datas = new List<byte[]>();
            using (PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer(rstData))
            {
                try
                {
                    if (pb.Position >= pb.Length) throw new Exception();
                    byte t1 = pb.ReadByte();
                    if (t1 != STX) throw new Exception();
                    while (true)
                    {
                        if (pb.Position >= pb.Length) throw new Exception();
                        t1 = pb.ReadByte();
                        if (t1 == ETX) break;
                        else if (t1 == US)
                        {
                            if (pb.Position >= pb.Length) throw new Exception();
                            t1 = pb.ReadByte();
                            if (t1 == BN)
                            {
                                if ((pb.Position + 4) > pb.Length) throw new Exception();//数据头中包含dataLen
                                int len = pb.ReadInt();//4   数据长度
                                // A negative length, or one longer than the bytes left, throws,
                                // and both outputs stay null.
                                if (len < 0 || pb.Position + len > pb.Length) throw new Exception();
                                byte[] temp = pb.ReadByteArray(len);
                                datas.Add(temp);
                            }
                            else
                            {
                                List<byte> byteT = new List<byte>();
                                while (t1 != ETX && t1 != US)
                                {
                                    byteT.Add(t1);
                                    if (pb.Position >= pb.Length) throw new Exception();
                                    t1 = pb.ReadByte();
                                }
                                rsts.Add(System.Text.Encoding.UTF8.GetString(byteT.ToArray()));
                                // Steps back onto the US or ETX that ended the text, so the outer
                                // loop handles it.
                                pb.Position--;
                            }
                        }
                    }

                    // The outputs are set only after ETX is reached. Every throw above leaves them
                    // null.
                    txt = rsts;
                    data = datas;
                }
                catch (Exception ex)
                {
                }
            }
        }
    }
}

/*
 * Holds a pipe name and helpers for sending text over a stream. CallCreateFont sets pipName to a
 * new GUID string before it starts a separate thread on CallCreateFontT, so the name is already
 * set when that thread runs. WritePip and ReadPip share one framing: each message travels between
 * a 0x02 byte and a 0x03 byte, and both encode and decode through DataCenter.GetET(). GetFontPath
 * returns the folder given by PartnerPath and creates it first when it is missing.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

namespace neoXPartner
{
    public class CreateFont
    {
        public string pipName = "";

        public void CallCreateFont()
        {
            pipName = Guid.NewGuid().ToString();
            Thread thread = new Thread(CallCreateFontT);
            thread.Start();
        }
        private void CallCreateFontT()
        {
        }
        private void WritePip(Stream nps,string v)
        {
            try
            {
                // Example: "abc" is sent as 0x02, "abc", 0x03; the trailing 0x03 is the byte
                // ReadPip waits for.
                byte[] value = DataCenter.GetET().GetBytes("\x02" + v + "\x03");
                nps.Write(value, 0, value.Length);
                nps.Flush();
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("write pip\r\n"+ex.Message);
            }

        }
        private string ReadPip(Stream nps)
        {
            string value = "";
            try
            {
                byte[] bf = new byte[1024];
                int n = nps.Read(bf,0,bf.Length);
                List<byte> ret = new List<byte>();

                // Reads up to 1024 bytes at a time and stops when the bytes gathered so far end in
                // 0x03, or when Read returns 0 at end of stream.
                while (n>0)
                {
                    byte[] bPart = new byte[n];
                    Array.Copy(bf, bPart, n);
                    ret.AddRange(bPart);
                    if (ret[ret.Count - 1] == 0x03)
                    {
                        break;
                    }
                    n = nps.Read(bf, 0, bf.Length);
                }
                value = DataCenter.GetET().GetString(ret.ToArray(), true);
                // Drops the first and last characters, which are the framing bytes, so
                // "\x02abc\x03" becomes "abc"; a value of two characters or fewer is returned
                // unchanged.
                if (value.Length > 2)
                {
                    value = value.Substring(1, value.Length - 2);
                }
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("read pip\r\n" + ex.Message+"\r\n"+ex.StackTrace);
            }
            return value;

        }
        public void DoCreateFont()
        {

        }
        private string GetFontPath()
        {
            string userFontFolder = PartnerPath.GetUserProgramGUIDCreateFontPath();
            if (!Directory.Exists(userFontFolder))
            {
                Directory.CreateDirectory(userFontFolder);
            }
            return userFontFolder;
        }
    }
}

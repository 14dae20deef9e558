/*
 * Looks up an update server and pulls upgrade files from it over FTP. The constructor first
 * downloads a small text file over HTTP and takes the host, user and password from its first three
 * lines. Every later FTP request builds its address from host, port and path. HasNewVersion
 * fetches the upgrade ini, reads the new version and executable name from it, and asks the server
 * for that file's size. The caller can then download the file with the GetFile overload that
 * reports progress through SendFileSize.
 */
using System;
using System.IO;
using System.Net;

namespace neoXPartner
{
    class UpgradeServer
    {
        /// <summary>
        /// One 64 KB read buffer shared by every instance and both GetFile overloads.
        /// </summary>
        public static byte[] ftpBuffer = new byte[65536];
        const string iniFile = "upgrade.ini";

        /// <summary>
        /// Empty until the constructor fills it from the downloaded text file.
        /// </summary>
        string host = "";

        bool isNoName = false;
        string user = "ftpuser@ftp.example";
        string pwd = "FTP_PASSWORD";
        string path = "/neo10/LabelPartner/Upgrade/";
        string port = "21";
        public int fileSize = 0;

        public UpgradeServer()
        {
            // The file is saved into the folder from SpecialFolder.GetIETempFolder and read line
            // by line, and its three lines replace the default host, user and password. A missing
            // line yields null.
            string filePath = SpecialFolder.GetIETempFolder() + @"\MCI.txt";
            downloadFile(@"http://www.updates.example/MCI.txt", filePath);

            using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                using (StreamReader sr = new StreamReader(stream))
                {
                    string ipaddress = sr.ReadLine();
                    string ftpUserId = sr.ReadLine();
                    string ftpPassword = sr.ReadLine();
                    host = ipaddress;
                    user = ftpUserId;
                    pwd = ftpPassword;
                }
            }
        }

        public byte[] GetFile(string fileName)
        {
            byte[] res = null;
            // No exception is caught here, so a failed request propagates to the caller.
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create("ftp://" + host +":"+ port + path + "/" + fileName);
            request.Method = WebRequestMethods.Ftp.DownloadFile;
            request.Credentials = new NetworkCredential(user, pwd);

            using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
            {
                byte[] buffer = ftpBuffer;
                Stream stream = response.GetResponseStream();
                using (MemoryStream ms = new MemoryStream())
                {
                    // Each chunk read is copied into a fresh array of exactly len bytes and
                    // appended to the MemoryStream until Read returns 0.
                    int len = stream.Read(buffer, 0, buffer.Length);
                    while (len > 0)
                    {
                        byte[] data = new byte[len];
                        Array.Copy(buffer, 0, data, 0, data.Length);
                        ms.Write(data, 0, len);
                        data = null;
                        len = stream.Read(buffer, 0, buffer.Length);
                    }
                    string[] rs = response.Headers.AllKeys;
                    byte[] arr = ms.ToArray();
                    res = arr;
                    ms.Dispose();
                }
                stream.Close();
            }
            return res;
        }

        public class SendFileEventArgs : EventArgs
        {
            public int sendSize = 0;
            public int allSize = 0;
        }
        public event EventHandler<SendFileEventArgs> SendFileSize;

        public byte[] GetFile(string fileName, int lenf)
        {
            byte[] res = null;
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create("ftp://" + host + ":" +  port + path + "/" + fileName);
            request.Method = WebRequestMethods.Ftp.DownloadFile;
            request.Credentials = new NetworkCredential(user, pwd);

            using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
            {
                byte[] buffer = ftpBuffer;
                Stream stream = response.GetResponseStream();
                using (MemoryStream ms = new MemoryStream())
                {
                    int len = stream.Read(buffer, 0, buffer.Length);
                    if(SendFileSize != null)
                    {
                        // lenf is only passed through as allSize, so progress is measured against
                        // whatever total the caller supplies.
                        SendFileSize(this, new SendFileEventArgs() { sendSize = len, allSize = lenf });
                    }
                    while (len > 0)
                    {
                        byte[] data = new byte[len];
                        Array.Copy(buffer, 0, data, 0, data.Length);
                        ms.Write(data, 0, len);
                        data = null;
                        len = stream.Read(buffer, 0, buffer.Length);
                        if (SendFileSize != null)
                        {
                            // sendSize counts the bytes already written plus the chunk just read.
                            // Example: chunks of 65536, 65536 and 1000 bytes give events of 65536,
                            // 131072 and 132072, and after the final empty read 132072 again.
                            SendFileSize(this, new SendFileEventArgs() { sendSize = len + (int)ms.Length, allSize = lenf });
                        }
                    }
                    string[] rs = response.Headers.AllKeys;
                    byte[] arr = ms.ToArray();
                    res = arr;
                    ms.Dispose();
                }
                stream.Close();
            }
            return res;
        }

        public int GetFileSize(string fileName)
        {
            int len = 0;
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create("ftp://" + host + ":" + port + path + "/" + fileName);
            request.Method = WebRequestMethods.Ftp.GetFileSize;
            request.Credentials = new NetworkCredential(user, pwd);

            using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
            {
                byte[] buffer = ftpBuffer;
                Stream stream = response.GetResponseStream();
                // The size comes from the ContentLength of the GetFileSize reply, cast to int.
                len = (int)response.ContentLength;
                stream.Close();
            }
            return len;
        }

        public bool HasNewVersion(out string newVersion,out string newExe,out int len)
        {
            newVersion = "";
            newExe = "";
            len = 0;
            byte[] res = GetFile(iniFile);
            if (res == null)
                return false;
            string path = PartnerPath.GetUserProgramPathUpgrade();
            // The ini is written to the user upgrade folder because Ini.IniReadValue reads from a
            // file path.
            File.WriteAllBytes(path + @"\upgrade.ini", res);
            // Both values come from one section of that ini: NewVersion is the version text and
            // X64 is the file name of the executable to fetch.
            newVersion = Ini.IniReadValue("LabelPartnerForNeo10", "NewVersion", path + @"\upgrade.ini");
            string exename = Ini.IniReadValue("LabelPartnerForNeo10", "X64", path + @"\upgrade.ini");
            int lenth = GetFileSize(exename);
            // A size of 0 or less returns false with newVersion already set, while newExe and len
            // stay empty and 0.
            if (lenth <= 0)
                return false;
            len = lenth;
            newExe = exename;
            return true;
        }


        internal static string downloadFile(string url, string path)
        {
            // A plain HTTP GET copied to path in 1 KB chunks. FileMode.Create overwrites an
            // existing file, and the return value is just path.
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            HttpWebResponse response = request.GetResponse() as HttpWebResponse;

            Stream reader = response.GetResponseStream();
            Stream writer = new FileStream(path, FileMode.Create);

            byte[] buff = new byte[1024];
            int c = reader.Read(buff, 0, buff.Length);
            while (c > 0)
            {
                writer.Write(buff, 0, c);
                c = reader.Read(buff, 0, buff.Length);
            }

            writer.Close();
            reader.Close();

            return path;
        }
    }
}

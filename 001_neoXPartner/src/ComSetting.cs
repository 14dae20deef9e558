/*
 * Keeps the printer connection settings in static fields: type, IP, MAC, port, socket selection,
 * online print page, mode and previous IP and MAC. The printer guards in ComOperatorEx, among
 * others, read them. Read migrates a legacy com.xml by loading it, calling Write and deleting the
 * xml; otherwise it loads com.config from the user config folder. Write copies every static field
 * into ComSettingXML and compresses it into com.config.
 */
using System;
using System.IO;

namespace neoXPartner
{
    public static class ComSetting
    {
        /// <summary>
        /// Serializable copy of the nine static fields; its field defaults match those of the
        /// static fields.
        /// </summary>
        public class ComSettingXML
        {
            public PrinterComTypeEnum comType = PrinterComTypeEnum.Socket;
            public string ip = "127.0.0.1";
            public string mac = "";
            public int port = 10088;
            public SocketSelectEnum socketSelect = SocketSelectEnum.IP;
            public int tempOnlinePrintPage = 1;
            public int comMode = 1;
            public string prev_ip = "";
            public string prev_mac = "";
        }
        public static PrinterComTypeEnum comType = PrinterComTypeEnum.Socket;
        public static string ip = "127.0.0.1";
        public static string mac = "";
        public static int port = 10088;
        public static SocketSelectEnum socketSelect = SocketSelectEnum.IP;
        public static int tempOnlinePrintPage = 1;
        public static int comMode = 1;
        public static string prev_ip = "";
        public static string prev_mac = "";
        public enum SocketSelectEnum
        {
            IP,MAC
        }
        public const string file_xml = "com.xml";
        public const string file_zip = "com.config";

        public static void Write()
        {
            string file = PartnerPath.GetUserProgramConfigPathS() + "\\" + file_zip;
            ComSettingXML rs = new ComSettingXML();

            rs.comType = comType;
            rs.ip = ip;
            rs.mac = mac;
            rs.port = port;
            rs.socketSelect = socketSelect;
            rs.tempOnlinePrintPage = tempOnlinePrintPage;
            rs.comMode = comMode;
            rs.prev_ip = prev_ip;
            rs.prev_mac = prev_mac;

            MemoryStream st = Xml.WriteStream<ComSettingXML>(rs);
            // Errors while compressing or writing are ignored, so callers get no sign of a failed
            // save.
            try
            {
                LPFileZip.ZipCompress(st, file, LPFileZip.LPFileZipTypeEnum.LPConfig);
            }
            catch (Exception)
            {
            }
            st.Close();
           
        }

        public static void Read()
        {

            string file = PartnerPath.GetUserProgramConfigPathS() + "\\" + file_xml;
            if (File.Exists(file))
            {
                ComSettingXML rs = new ComSettingXML();
                rs = Xml.ReadFile<ComSettingXML>(file);
                comType = rs.comType;
                ip = rs.ip;
                mac = rs.mac;
                port = rs.port;
                socketSelect = rs.socketSelect;
                tempOnlinePrintPage = rs.tempOnlinePrintPage;
                comMode = rs.comMode;
                prev_ip = rs.prev_ip;
                prev_mac = rs.prev_mac;
                // The migrated values are written to com.config before the delete; if the delete
                // fails, the next Read migrates again from the xml.
                Write();
                try
                {
                    File.Delete(file);
                }
                catch (Exception)
                {
                }
            }
            else 
            {
                file = PartnerPath.GetUserProgramConfigPathS() + "\\" + file_zip;
                // With no com.config, the static fields keep their current values. Unlike the ADB
                // settings, there is no fallback to the executable's config folder.
                if (File.Exists(file) == false) return;
                Stream st;
                st = LPFileZip.ZipDecompress(file, LPFileZip.LPFileZipTypeEnum.LPConfig);
                ComSettingXML rs = new ComSettingXML();
                rs = Xml.ReadStream<ComSettingXML>(st);
                st.Close();
                comType = rs.comType;
                ip = rs.ip;
                mac = rs.mac;
                port = rs.port;
                socketSelect = rs.socketSelect;
                tempOnlinePrintPage = rs.tempOnlinePrintPage;
                comMode = rs.comMode;
                prev_ip = rs.prev_ip;
                prev_mac = rs.prev_mac;
            }
        }
    }
}

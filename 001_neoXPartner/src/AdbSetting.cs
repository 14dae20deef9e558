/*
 * Keeps the ADB screen-capture and file-pull command settings in static fields, and moves them to
 * and from a per-user config file. Read first looks for a legacy plain adb.xml in the user config
 * folder. If it finds one, it loads it, saves its values through Write into adb.config, and
 * deletes the xml. Otherwise Read loads adb.config from the user folder, falling back to the copy
 * in the executable's config folder. Write always targets the user folder, so values loaded from
 * the executable's copy reach the user folder only after a later Write.
 */
using System;
namespace neoXPartner
{
    public static class AdbSetting
    {
        private const string fileName_xml = "adb.xml";
        private const string fileName_zip = "adb.config";
        public enum DebugTypeEnum
        {
            usb,
            wifi
        }
        public static string cmd_screencap = "";
        public static string cmd_pullfile = "";
        public static string cmd_screencap_file_path = "";
        public static int cmd_screencap_height = 720;
        public static int cmd_screencap_width = 360;
        public static bool cmd_isShowImg = true;
        /// <summary>
        /// Shape written to adb.config by Write and read back by the second path of Read.
        /// </summary>
        public class AdbSettingXML_Pro
        {
            public string cmd_screencap = "";
            public string cmd_pullfile = "";
            public string cmd_screencap_file_path = "";
            public int cmd_screencap_height = 720;
            public int cmd_screencap_width = 360;
            public DebugTypeEnum debug_type = DebugTypeEnum.usb;
            public string debug_wifi_ip = "";
            public bool cmd_isShowImg = true;
        }
        /// <summary>
        /// Shape of the legacy adb.xml, used only by the migration branch of Read; its fields
        /// mirror AdbSettingXML_Pro.
        /// </summary>
        public class AdbSettingXML_Debug
        {
            public string cmd_screencap = "";
            public string cmd_pullfile = "";
            public string cmd_screencap_file_path = "";
            public int cmd_screencap_height = 720;
            public int cmd_screencap_width = 360;
            public DebugTypeEnum debug_type = DebugTypeEnum.usb;
            public string debug_wifi_ip = "";
            public bool cmd_isShowImg = true;
        }
        public const int debug_wifi_port = 5555;

       

        public static void Read()
        {
            string file = "";
            
            file = PartnerPath.GetUserProgramConfigPathS() + "\\" + fileName_xml;
            if (System.IO.File.Exists(file))
            {
                AdbSettingXML_Debug rs = new AdbSettingXML_Debug();
                rs = Xml.ReadFile<AdbSettingXML_Debug>(file);
                cmd_pullfile = rs.cmd_pullfile;
                cmd_screencap = rs.cmd_screencap;
                cmd_screencap_file_path = rs.cmd_screencap_file_path;
                cmd_screencap_height = rs.cmd_screencap_height;
                cmd_screencap_width = rs.cmd_screencap_width;
                cmd_isShowImg = rs.cmd_isShowImg;
                // The just-loaded values are written into adb.config before the xml is deleted, so
                // they survive even if the delete fails.
                Write();
                // A failed delete is ignored; the xml then stays, and the next Read repeats the
                // migration from it.
                try
                {
                    System.IO.File.Delete(file);
                }
                catch (Exception)
                {
                }
                // Returning here skips the config-file path, because the static fields already
                // hold the migrated values.
                return;
            }

            file = PartnerPath.GetUserProgramConfigPathS() + "\\" + fileName_zip;
            // The user-folder copy wins and the executable's config folder supplies a fallback;
            // with neither file, every field keeps its current value.
            if (System.IO.File.Exists(file) == false)
            {
                file = PartnerPath.GetExeConfigPath() + "\\" + fileName_zip;
                if (System.IO.File.Exists(file) == false)
                {
                    return;
                }
            }
            System.IO.Stream st;
            st = LPFileZip.ZipDecompress(file, LPFileZip.LPFileZipTypeEnum.LPConfig);
            AdbSettingXML_Pro rs1 = new AdbSettingXML_Pro();
            rs1 = Xml.ReadStream<AdbSettingXML_Pro>(st);
            // The decompressed stream is closed as soon as the object is built, before the static
            // fields are updated.
            st.Close();
            cmd_pullfile = rs1.cmd_pullfile;
            cmd_screencap = rs1.cmd_screencap;
            cmd_screencap_file_path = rs1.cmd_screencap_file_path;
            cmd_screencap_height = rs1.cmd_screencap_height;
            cmd_screencap_width = rs1.cmd_screencap_width;
            cmd_isShowImg = rs1.cmd_isShowImg;
        }

        public static void Write()
        {
            string file = PartnerPath.GetUserProgramConfigPathS() + "\\" + fileName_zip;
            AdbSettingXML_Pro rs = new AdbSettingXML_Pro();
            rs.cmd_pullfile = cmd_pullfile;
            rs.cmd_screencap = cmd_screencap;
            rs.cmd_screencap_file_path = cmd_screencap_file_path;
            rs.cmd_screencap_height = cmd_screencap_height;
            rs.cmd_screencap_width = cmd_screencap_width;
            rs.cmd_isShowImg = cmd_isShowImg;
            System.IO.MemoryStream st = Xml.WriteStream<AdbSettingXML_Pro>(rs);
            // Errors while compressing or writing are swallowed, so Write never reports a failed
            // save; the memory stream is still closed afterwards.
            try
            {
                LPFileZip.ZipCompress(st, file, LPFileZip.LPFileZipTypeEnum.LPConfig);
            }
            catch (Exception)
            { 
            }
            st.Close();
        }
    }
}

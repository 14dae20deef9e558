/*
 * Keeps program-wide settings in static fields (edition, add-on flags, language, default label
 * caption, log switches, data system) and persists them in one compressed config file. The version
 * checks and GetAET read these fields directly, so they return the defaults until Read has run.
 * Read copies a found file once into the common config folder and reads it from there, and Write
 * saves to that same common folder.
 */
using System;
using System.IO;

namespace neoXPartner
{
    /// <summary>
    /// プログラムの基本設定
    /// </summary>
    public abstract class ProgramSetting
    {
        public static ProgramVer programVer = ProgramVer.Std;
        public static ProgramAddVer addVer = ProgramAddVer.Std;
        public static Language language = Language.Jp;

        public static string defaultLabelCaption = "標準(マーク)55×43mm";
        public static bool isItemOutLabelWarning = true;
        public static bool isTestLog = false;
        public static bool isWriteLog = false;
        public static DataSystemEnum programDataSystem = DataSystemEnum.Std;

        public static bool isTestLogEx = false;
        public static bool isWriteLogEx = false;
        public static string logArg = "";
        /// <summary>
        /// Read also builds this same name from a literal string.
        /// </summary>
        public const string fileName_zip = "ProgramSetting.config";
        public const string testLogText = "/writetestlog";
        public const string logText = "/writelog";

        public class ProgramSettingXML
        {
            public ProgramVer programVer = ProgramVer.Std;
            public ProgramAddVer addVer = ProgramAddVer.Std;
            public Language language = Language.Jp;
            public string defaultLabelCaption = "標準(マーク)55×43mm";
            public bool isItemOutLabelWarning = true;
            public bool isTestLog = false;
            public bool isWriteLog = false;
            public DataSystemEnum programDataSystem = DataSystemEnum.Std;
        }

        public static bool IsVerStd()
        {
            return programVer == ProgramVer.Std;
        }

        public static bool IsVerPro()
        {
            return programVer == ProgramVer.Pro;
        }

        /// <summary>
        /// True for the Pro edition, or with the Dev add-on on any edition.
        /// </summary>
        public static bool IsVerProOrAddVerDev()
        {
            return IsVerPro() || IsAddVerDev();
        }

        public static bool IsAddVerStd()
        {
            return addVer == ProgramAddVer.Std;
        }

        public static bool IsAddVerDev()
        {
            return addVer == ProgramAddVer.Dev;
        }

        /// <summary>
        /// addVer is treated as bit flags; bit 0 marks Business, e.g. a value of 3 makes both this
        /// and IsAddVerService true.
        /// </summary>
        public static bool IsAddVerBusiness()
        {
            return (ushort)(addVer) > 0 && ((ushort)(addVer) & 0x01) > 0;
        }
        /// <summary>
        /// Bit 1 of addVer.
        /// </summary>
        public static bool IsAddVerService() 
        {
            return (ushort)addVer > 0 && ((ushort)addVer & 0x02) > 0;
        } 

        /// <summary>
        /// Tests bit 1, e.g. a value of 2 or 3 gives true and 1 gives false.
        /// </summary>
        public static bool IsSurportDataSystemTeltavik()
        {
            return ((((int)programDataSystem >> 1) & 1) > 0);
        }
        /// <summary>
        /// EncodeTransfer
        /// </summary>
        public static EncodeTransfer GetAET()
        {
            // Shift_JIS for Japanese, Unicode for every other language; a new object is made on
            // each call.
            EncodeTransfer et = null;
            switch (language)
            {
                case Language.Jp:
                    et = new EncodeTransfer(EncodeType.Shift_jis);
                    break;
                default:
                    et = new EncodeTransfer(EncodeType.Unicode);
                    break;
            }
            return et;
        }

        /// <summary>
        /// Looks first in the user config folder and then in the exe config folder. The file found
        /// is copied once to the common config folder, and from then on only that copy is read. If
        /// none of the three files exists, the defaults stay.
        /// </summary>
        public static void Read()
        {
            string userConfigPath = PartnerPath.GetUserProgramConfigPathS();
            DirectoryInfo di = new DirectoryInfo(userConfigPath);
            if (!di.Exists)
            {
                di.Create();
            }
            string fileName = userConfigPath + @"\" + ProgramSetting.fileName_zip;
            if (!File.Exists(fileName))
            {
                userConfigPath = PartnerPath.GetExeConfigPath();
                di = new DirectoryInfo(userConfigPath);
                if (!di.Exists)
                {
                    di.Create();
                }
                fileName = userConfigPath + @"\" + ProgramSetting.fileName_zip;
                // Returns only when neither the exe-folder file nor the common copy exists. If
                // only the common copy exists, the copy below is skipped and that copy is read.
                if (!File.Exists(fileName) && !File.Exists(string.Format("{0}\\ProgramSetting.config", PartnerPath.GetCommonConfigPathS())))
                {
                    return;
                }
            }

            string newfileName = string.Format("{0}\\ProgramSetting.config", PartnerPath.GetCommonConfigPathS());
            // Copies only when no common copy exists, so a newer file in the user or exe folder
            // does not replace it.
            if (!File.Exists(newfileName))
                File.Copy(fileName, newfileName);

            fileName = newfileName;

            ProgramSettingXML xml = new ProgramSettingXML();
            // Decompresses into a stream that is closed only after all fields are copied.
            Stream s = LPFileZip.ZipDecompress(fileName, LPFileZip.LPFileZipTypeEnum.LPConfig);
            xml = Xml.ReadStream<ProgramSettingXML>(s);
            ProgramSetting.programVer = xml.programVer;
            ProgramSetting.addVer = xml.addVer;
            ProgramSetting.language = xml.language;
            ProgramSetting.defaultLabelCaption = xml.defaultLabelCaption;
            ProgramSetting.isItemOutLabelWarning = xml.isItemOutLabelWarning;
            ProgramSetting.isTestLog = xml.isTestLog;
            ProgramSetting.isWriteLog = xml.isWriteLog;
            s.Close();
        }

        /// <summary>
        /// Always writes to the common folder, which is the copy Read ends up loading.
        /// </summary>
        public static void Write()
        {
            string userConfigPath = PartnerPath.GetCommonConfigPathS();
            DirectoryInfo di = new DirectoryInfo(userConfigPath);
            if (!di.Exists) di.Create();
            string fileName = userConfigPath + @"\" + ProgramSetting.fileName_zip;
            ProgramSettingXML xml = new ProgramSettingXML();
            xml.programVer = ProgramSetting.programVer;
            xml.language = ProgramSetting.language;
            xml.defaultLabelCaption = ProgramSetting.defaultLabelCaption;
            xml.isItemOutLabelWarning = ProgramSetting.isItemOutLabelWarning;
            xml.addVer = ProgramSetting.addVer;
            xml.isTestLog = ProgramSetting.isTestLog;
            xml.isWriteLog = ProgramSetting.isWriteLog;
            xml.programDataSystem = ProgramSetting.programDataSystem;
            System.IO.MemoryStream msZip = Xml.WriteStream<ProgramSettingXML>(xml);
            // A failed compress is ignored; the settings then stay only in memory.
            try
            {
                LPFileZip.ZipCompress(msZip, fileName, LPFileZip.LPFileZipTypeEnum.LPConfig);
            }
            catch (System.Exception) { }
            msZip.Close();
        }
    }
}

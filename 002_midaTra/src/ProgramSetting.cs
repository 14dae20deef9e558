/*
 * Keeps the program settings in static fields and persists them through the nested
 * ProgramSettingXML shape. Read first looks for a plain XML file in the user config folder; if
 * found it copies its values into the statics, saves them again in compressed form by Write and
 * deletes the XML. Otherwise it reads the compressed file from the user folder, falling back to
 * the exe config folder, and leaves the defaults when neither exists. Write always saves to the
 * user folder, and the Ex flags set from the command line are never persisted.
 */
using System;
using System.IO;

namespace midaTra
{
    public class ProgramSetting
    {
        #region [----- クラス -----]

        /// <summary>
        /// Serialized form of the settings; Read and Write copy each field to or from the static
        /// field of the same name.
        /// </summary>
        public class ProgramSettingXML
        {
            public ProgramVer programVer = ProgramVer.Std;
            public Language language = Language.Jp;
            public string defaultLabelCaption = "";
            public bool isItemOutLabelWarning = true;
            public bool isUsb = false;
            public bool isTestLog = false;
            public bool isWriteLog = false;
        }

        #endregion

        #region [----- 定数 -----]

        const string fileName_xml = "Program.xml";
        const string fileName_zip = "Program.config";
        public const string testLogText = "/writetestlog";
        public const string logText = "/writelog";

        #endregion

        #region [----- 変数 -----]

        public static ProgramVer programVer = ProgramVer.Std;
        public static Language language = Language.Jp;
        public static string defaultLabelCaption = "標準(マーク)55×43mm";
        public static bool isItemOutLabelWarning = true;
        public static bool isUsb = false;
        public static bool isTestLog = false;
        public static bool isWriteLog = false;
        /// <summary>
        /// Set only from the /writetestlog and /writelog switches in Program.Main; not part of
        /// ProgramSettingXML, so Write never saves them.
        /// </summary>
        public static bool isTestLogEx = false;
        public static bool isWriteLogEx = false;

        #endregion

        #region [----- 処理 -----]

        // 読込
        public static void Read()
        {
            // XMLファイルから読込み
            string userPath = PartnerPath.GetUserProgramConfigPathS();
            DirectoryInfo userDi = new DirectoryInfo(userPath);
            if (!userDi.Exists)
            {
                userDi.Create();
            }
            string fileName = userPath + @"\" + fileName_xml;
            if (File.Exists(fileName))
            {
                ProgramSettingXML progSetXml = new ProgramSettingXML();
                progSetXml = Xml.ReadFile<ProgramSettingXML>(fileName);
                programVer = progSetXml.programVer;
                language = progSetXml.language;
                defaultLabelCaption = progSetXml.defaultLabelCaption;
                isItemOutLabelWarning = progSetXml.isItemOutLabelWarning;
                isUsb = progSetXml.isUsb;
                isTestLog = progSetXml.isTestLog;
                isWriteLog = progSetXml.isWriteLog;

                // ZIP書込みを行う。
                Write();

                // XMLファイル削除
                try { File.Delete(fileName); }
                catch (Exception) { }

                // Skips the compressed-file read below; the values just taken from the XML are
                // already in the statics.
                return;
            }

            // ZIPファイルから読込み
            fileName = userPath + @"\" + fileName_zip;
            // With no compressed file in the user folder, the exe config folder is tried next,
            // creating it if missing.
            if (!File.Exists(fileName))
            {
                userPath = PartnerPath.GetExeConfigPath();
                userDi = new DirectoryInfo(userPath);
                if (!userDi.Exists)
                {
                    userDi.Create();
                }
                fileName = userPath + @"\" + fileName_zip;
                // Neither file exists, so the static defaults stay in effect.
                if (!File.Exists(fileName)) return;
            }
            ProgramSettingXML progSetZip = new ProgramSettingXML();
            var rstream = LPFileZip.ZipDecompress(fileName, LPFileZip.LPFileZipTypeEnum.LPConfig);
            progSetZip = Xml.ReadStream<ProgramSettingXML>(rstream);
            programVer = progSetZip.programVer;
            language = progSetZip.language;
            defaultLabelCaption = progSetZip.defaultLabelCaption;
            isItemOutLabelWarning = progSetZip.isItemOutLabelWarning;
            isUsb = progSetZip.isUsb;
            isTestLog = progSetZip.isTestLog;
            isWriteLog = progSetZip.isWriteLog;
            rstream.Close();
        }

        // 書込
        public static void Write()
        {
            string userPath = PartnerPath.GetUserProgramConfigPathS();
            DirectoryInfo userDi = new DirectoryInfo(userPath);
            if (!userDi.Exists)
            {
                userDi.Create();
            }
            // Always the user folder, even when Read loaded the file from the exe config folder.
            string fileName = userPath + @"\" + fileName_zip;

            //XMLファイルへ保存
            ProgramSettingXML progSet = new ProgramSettingXML();
            progSet.programVer = programVer;
            progSet.language = language;
            progSet.defaultLabelCaption = defaultLabelCaption;
            progSet.isItemOutLabelWarning = isItemOutLabelWarning;
            progSet.isUsb = isUsb;
            progSet.isTestLog = isTestLog;
            progSet.isWriteLog = isWriteLog;
            var wstream = Xml.WriteStream<ProgramSettingXML>(progSet);
            // A failed compression is ignored, so no error reaches the caller; the stream is
            // closed afterwards either way.
            try
            {
                LPFileZip.ZipCompress(wstream, fileName, LPFileZip.LPFileZipTypeEnum.LPConfig);
            }
            catch (Exception) { }

            wstream.Close();
        }
 
        #endregion
    }
}

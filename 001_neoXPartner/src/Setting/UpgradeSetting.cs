/*
 * Saves one flag, isUpgrade, to a compressed XML config file and loads it back. Read and Write
 * both build the same path under the user program config folder, and each creates the folder if it
 * is missing. Read decompresses the file with LPFileZip, deserializes it into UpgradeSettingXML
 * and copies the flag into the static field. Write serializes the field into a memory stream and
 * compresses it to the file.
 */
using System;
using System.IO;
namespace neoXPartner.Setting
{
    /// <summary>
    /// 產生升級設定XML
    /// </summary>
    public class UpgradeSetting
    {
        private const string fileName_zip = "UpgradeSetting.config";

        /// <summary>
        /// Shared flag. Read overwrites it from the file and Write saves its current value.
        /// </summary>
        public static bool isUpgrade = false;

        public static void Read()
        {
            string folderPath = PartnerPath.GetUserProgramConfigPathD();
            DirectoryInfo directoryInfo = new DirectoryInfo(folderPath);
            if (!directoryInfo.Exists)
            {
                directoryInfo.Create();
            }
            string configPath = folderPath + "\\" + UpgradeSetting.fileName_zip;

            // When no file exists yet, Read returns without touching isUpgrade, so the flag keeps
            // its current value (false at start).
            if (!File.Exists(configPath))
                return;

            Stream stream = LPFileZip.ZipDecompress(configPath, LPFileZip.LPFileZipTypeEnum.LPConfig);
            UpgradeSettingXML returnXMLClass = new UpgradeSettingXML();
            returnXMLClass = Xml.ReadStream<UpgradeSettingXML>(stream);
            stream.Close();

            UpgradeSetting.isUpgrade = returnXMLClass.isUpgrade;


        }
        public static void Write()
        {
            string folderPath = PartnerPath.GetUserProgramConfigPathD();
            DirectoryInfo directoryInfo = new DirectoryInfo(folderPath);
            if (!directoryInfo.Exists)
            {
                directoryInfo.Create();
            }
            string configPath = folderPath + "\\" + UpgradeSetting.fileName_zip;

            UpgradeSettingXML returnXMLClass = new UpgradeSettingXML();
            returnXMLClass.isUpgrade = UpgradeSetting.isUpgrade;

            MemoryStream stream_Pos = Xml.WriteStream(returnXMLClass);

            try
            {
                // Any exception from compressing is swallowed, so Write returns normally even when
                // the file was not written.
                LPFileZip.ZipCompress(stream_Pos, configPath, LPFileZip.LPFileZipTypeEnum.LPConfig);
            }
            catch (Exception)
            {

            }
            stream_Pos.Close();
        }

        /// <summary>
        /// Serialized shape of the config file. Its isUpgrade field is its only member.
        /// </summary>
        public class UpgradeSettingXML
        {
            public bool isUpgrade = false;
        }
    }
}

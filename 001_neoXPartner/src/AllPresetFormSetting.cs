/*
 * Remembers the preset form's position, size and splitter distance across sessions in a compressed
 * config file in the user config folder. Read creates that folder if needed and, when the file
 * exists, replaces all five static fields with the stored values. Write copies the fields into
 * AllPresetFormSettingXML and saves it. Every field starts at -1, so a form that reads them before
 * any save sees -1 throughout.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace neoXPartner
{
    public static class AllPresetFormSetting
    {
        private const string fileName_zip = "AllPresetFormSetting.config";
        public static int formX = -1;
        public static int formY = -1;
        public static int formWidth = -1;
        public static int formHeight = -1;
        public static int presetSplitterDistance = -1;

        /// <summary>
        /// Serializable mirror of the five static fields, used as the payload for Read and Write.
        /// </summary>
        public class AllPresetFormSettingXML
        {
            public int formX = -1;
            public int formY = -1;
            public int formWidth = -1;
            public int formHeight = -1;
            public int presetSplitterDistance = -1;
        }
        public static void Read()
        {

            string pathfile;
            string path = PartnerPath.GetUserProgramConfigPathS();
            DirectoryInfo folder = new DirectoryInfo(path);
            // Creating the folder here means Read does not fail on a missing directory; a freshly
            // created folder just leads to the early return below.
            if (!folder.Exists)
            {
                folder.Create();
            }

            pathfile = path + "\\" + fileName_zip;
            // With no saved file, the fields keep their current values, which are -1 until
            // something assigns them.
            if (File.Exists(pathfile) == false) return;

            Stream st;
            st = LPFileZip.ZipDecompress(pathfile, LPFileZip.LPFileZipTypeEnum.LPConfig);
            AllPresetFormSettingXML rs = new AllPresetFormSettingXML();
            rs = Xml.ReadStream<AllPresetFormSettingXML>(st);
            st.Close();
            formX = rs.formX;
            formY = rs.formY;
            formWidth = rs.formWidth;
            formHeight = rs.formHeight;
            presetSplitterDistance = rs.presetSplitterDistance;
        }
        public static void Write()
        {
            string pathfile;
            string path = PartnerPath.GetUserProgramConfigPathS();
            DirectoryInfo folder = new DirectoryInfo(path);
            if (!folder.Exists)
            {
                folder.Create();
            }
            pathfile = path + "\\" + fileName_zip;

            AllPresetFormSettingXML rs = new AllPresetFormSettingXML();
            rs.formX = formX;
            rs.formY = formY;
            rs.formWidth = formWidth;
            rs.formHeight = formHeight;
            rs.presetSplitterDistance = presetSplitterDistance;

            MemoryStream st = Xml.WriteStream(rs);
            // Failures while compressing or writing are ignored, so Write never reports an error
            // to the form.
            try
            {
                LPFileZip.ZipCompress(st, pathfile, LPFileZip.LPFileZipTypeEnum.LPConfig);
            }
            catch (Exception)
            {
            }
            st.Close();

        }

    }
}

/*
 * Saves a form's width and height, eight further integers split into an import group and a
 * non-import group, and a file type index as static ints. Read either migrates a legacy plain XML
 * file into the per-user config archive (load, Write, delete) or loads the archive. Write always
 * serialises all ten fields and hands the stream to LPFileZip.ZipCompress. The statics start at 0
 * and stay 0 when neither file exists.
 */
using System;
using System.IO;

namespace neoXPartner
{
    /// <summary>
    /// 文件相关设置
    /// </summary>
    public static class OpenFileFormSetting
    {
        /// <summary>
        /// 存储数据
        /// </summary>
        public class OpenFileFormSettingXML
        {
            /// <summary>
            /// Each field is mirrored by a static of the same name. Both branches of Read and Write
            /// copy all ten, so a new field needs a line in each of those three places.
            /// </summary>
            public int formWidth = 0;
            public int formHeight = 0;
            public int directory_noImport = 0;
            public int file_noImport = 0;
            public int lytView_noImport = 0;
            public int directory_import = 0;
            public int file_import = 0;
            public int lytView_import = 0;
            public int lytList_import = 0;
            public int fileType = 0;
        }

        private const string file_xml = "OpenFileFormSetting.xml";
        private const string file_zip = "OpenFileFormSetting.config";

        public static int formWidth;
        public static int formHeight;
        /// <summary>
        /// These statics have no initialiser, so all ten are 0 until Read finds a file.
        /// </summary>
        public static int directory_noImport;   // 现场
        public static int file_noImport;
        public static int lytView_noImport;
        public static int directory_import;     // 导入
        public static int file_import;
        public static int lytView_import;
        public static int lytList_import;
        public static int fileType;
        
        /// <summary>
        /// 读取数据
        /// </summary>
        public static void Read()
        {
            // The directory is not created here; if it is missing, neither file exists and nothing
            // is read.
            string filePath = PartnerPath.GetUserProgramConfigPathD();

            // xml文件
            string xmlfile_dest = filePath + @"\" + file_xml;
            if (File.Exists(xmlfile_dest))
            {
                OpenFileFormSettingXML openFileFormSetting = new OpenFileFormSettingXML();
                openFileFormSetting = Xml.ReadFile<OpenFileFormSettingXML>(xmlfile_dest);

                formWidth = openFileFormSetting.formWidth;
                formHeight = openFileFormSetting.formHeight;
                directory_noImport = openFileFormSetting.directory_noImport;
                file_noImport = openFileFormSetting.file_noImport;
                lytView_noImport = openFileFormSetting.lytView_noImport;
                directory_import = openFileFormSetting.directory_import;
                file_import = openFileFormSetting.file_import;
                lytView_import = openFileFormSetting.lytView_import;
                lytList_import = openFileFormSetting.lytList_import;
                fileType = openFileFormSetting.fileType;

                // Writing before deleting puts the values into archive form before the legacy file
                // is removed; a failed delete is ignored, and the migration repeats on the next
                // Read.
                OpenFileFormSetting.Write();
                try
                {
                    File.Delete(xmlfile_dest);
                }
                catch (Exception)
                {
                }
            }

            // 压缩存档
            else
            {
                xmlfile_dest = filePath + @"\" + file_zip;
                if (File.Exists(xmlfile_dest))
                {
                    // Errors from ZipDecompress or ReadStream are not caught; they reach the
                    // caller with the statics unchanged.
                    Stream stream = LPFileZip.ZipDecompress(xmlfile_dest, LPFileZip.LPFileZipTypeEnum.LPConfig);

                    OpenFileFormSettingXML openFileFormSetting = new OpenFileFormSettingXML();
                    openFileFormSetting = Xml.ReadStream<OpenFileFormSettingXML>(stream);
                    stream.Close();

                    formWidth = openFileFormSetting.formWidth;
                    formHeight = openFileFormSetting.formHeight;
                    directory_noImport = openFileFormSetting.directory_noImport;
                    file_noImport = openFileFormSetting.file_noImport;
                    lytView_noImport = openFileFormSetting.lytView_noImport;
                    directory_import = openFileFormSetting.directory_import;
                    file_import = openFileFormSetting.file_import;
                    lytView_import = openFileFormSetting.lytView_import;
                    lytList_import = openFileFormSetting.lytList_import;
                    fileType = openFileFormSetting.fileType;
                }
            }
        }

        public static void Write()
        {
            // Unlike MainFormSetting.Write, this method does not create the directory; any
            // exception from ZipCompress is swallowed below.
            string filePath = PartnerPath.GetUserProgramConfigPathD();
            string xmlfile_dest = filePath + @"\" + file_zip;


            OpenFileFormSettingXML openFileFormSetting = new OpenFileFormSettingXML();
            openFileFormSetting.formWidth = OpenFileFormSetting.formWidth;
            openFileFormSetting.formHeight = OpenFileFormSetting.formHeight;
            openFileFormSetting.directory_noImport = OpenFileFormSetting.directory_noImport;
            openFileFormSetting.file_noImport = OpenFileFormSetting.file_noImport;
            openFileFormSetting.lytView_noImport = OpenFileFormSetting.lytView_noImport;
            openFileFormSetting.directory_import = OpenFileFormSetting.directory_import;
            openFileFormSetting.file_import = OpenFileFormSetting.file_import;
            openFileFormSetting.lytView_import = OpenFileFormSetting.lytView_import;
            openFileFormSetting.lytList_import = OpenFileFormSetting.lytList_import;
            openFileFormSetting.fileType = OpenFileFormSetting.fileType;

            MemoryStream stream = Xml.WriteStream<OpenFileFormSettingXML>(openFileFormSetting);

            // 压缩存档
            try
            {
                // A failed save is not reported to the caller; the stream is closed either way.
                LPFileZip.ZipCompress(stream, xmlfile_dest, LPFileZip.LPFileZipTypeEnum.LPConfig);
            }
            catch (Exception)
            {
            }
            stream.Close();
        }
    }
}

/*
 * Keeps one value, the current file path, in a static field and saves it to a per-user config
 * archive; it also has three checks that sort a file name by its extension. Write copies the
 * static field into a FileSettingXML, turns it into a memory stream with Xml.WriteStream and hands
 * that stream to LPFileZip.ZipCompress; Read loads it back. Read looks for a legacy plain XML file
 * first. If it is there, Read loads it, rewrites the value in archive form through Write and then
 * deletes it, so later runs take the archive branch.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using neoXPartner;

namespace neoXPartner
{
    /// <summary>
    /// 文件相关设置
    /// </summary>
    public class FileSetting
    {
        /// <summary>
        /// 存储数据
        /// </summary>
        public class FileSettingXML
        {
            public string currentPath = "";   // 当前文件路径
        }

        /// <summary>
        /// The plain XML name is only read, during migration; Write only ever produces the archive
        /// name below.
        /// </summary>
        private const string iniFile_xml = "fileSetting.xml";
        private const string iniFile_zip = "fileSetting.config";

        /// <summary>
        /// Shared with the rest of the program; Read overwrites it only when one of the two files
        /// exists, and otherwise it keeps its current value.
        /// </summary>
        public static string currentPath = "";   // 当前文件路径

        /// <summary>
        /// 存储数据
        /// </summary>
        public static void Write()
        {
            string filePath = PartnerPath.GetUserProgramConfigPathS();
            string xmlfile_dest = filePath + @"\" + iniFile_zip;

            FileSettingXML fileSetting = new FileSettingXML();
            fileSetting.currentPath = FileSetting.currentPath;
            MemoryStream stream = Xml.WriteStream<FileSettingXML>(fileSetting);

            // 压缩存档
            try
            {
                // Exceptions from ZipCompress are swallowed, so the caller gets no signal that the
                // save failed; the stream is closed in either case.
                LPFileZip.ZipCompress(stream, xmlfile_dest, LPFileZip.LPFileZipTypeEnum.LPConfig);
            }
            catch (Exception)
            {
            }
            stream.Close();
        }

        /// <summary>
        /// 读取数据
        /// </summary>
        public static void Read()
        {
            string filePath = PartnerPath.GetUserProgramConfigPathS();
            
            // xml文件
            string xmlfile_dest = filePath + @"\" + iniFile_xml;
            if (File.Exists(xmlfile_dest))
            {
                FileSettingXML fileSetting = new FileSettingXML();
                fileSetting = Xml.ReadFile<FileSettingXML>(xmlfile_dest);
                FileSetting.currentPath = fileSetting.currentPath;
                // Writing before deleting means the archive already holds the value when the
                // legacy file is removed; a failed delete is ignored, and the same migration then
                // simply runs again on the next Read.
                Write();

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
                xmlfile_dest = filePath + @"\" + iniFile_zip;
                if (File.Exists(xmlfile_dest))
                {
                    // Errors from ZipDecompress or ReadStream are not caught here; they reach the
                    // caller and leave currentPath unchanged.
                    Stream stream = LPFileZip.ZipDecompress(xmlfile_dest, LPFileZip.LPFileZipTypeEnum.LPConfig);

                    FileSettingXML fileSetting = new FileSettingXML();
                    fileSetting = Xml.ReadStream<FileSettingXML>(stream);
                    stream.Close();
                    FileSetting.currentPath = fileSetting.currentPath;
                }
            }
        }

        /// <summary>
        /// The comparison is exact and case-sensitive: "a.lp7" and "b.lp7m" match, but "a.LP7" does
        /// not. A null name gives a null extension and returns false; any exception from
        /// Path.GetExtension is caught and also yields false.
        /// </summary>
        public static bool IsNeo7StdFile(string fileName)
        {
            try
            {
                string ext = Path.GetExtension(fileName);
                if (ext == ".lp7" || ext == ".lp7m")
                {
                    return true;
                }
            }
            catch
            { }

            return false;
        }

        /// <summary>
        /// Same rule as IsNeo7StdFile, for the single extension ".lpi".
        /// </summary>
        public static bool IsNeo7FA4File(string fileName)
        {
            try
            {
                string ext = Path.GetExtension(fileName);
                if (ext == ".lpi")
                {
                    return true;
                }
            }
            catch
            { }

            return false;
        }

        /// <summary>
        /// Same rule, for ".lp10"; each of the three checks compares against different extensions,
        /// so a name matches at most one of them.
        /// </summary>
        public static bool IsNeoXFile(string fileName)
        {
            try
            {
                string ext = Path.GetExtension(fileName);
                if (ext == ".lp10")
                {
                    return true;
                }
            }
            catch
            { }

            return false;
        }
    }
}

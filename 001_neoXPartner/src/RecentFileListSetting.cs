/*
 * Saves and restores the recent-file list held by RecentFileList as a string array in a per-user
 * config archive. Write takes the names from RecentFileList.GetFileNamesToSetting and serialises
 * them as string[]. Read deserialises a List<string> and passes it back through
 * SetFilesFromSetting. A legacy plain XML file, if present, is read first and deleted, and then
 * Write rewrites the list in archive form, taking it again from RecentFileList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using neoXPartner;

namespace neoXPartner
{
    /// <summary>
    /// 最近文件列表相关设置
    /// </summary>
    public static class RecentFileListSetting
    {
        private const string file_xml = "recentFileList.xml";
        private const string file_zip = "recentFileList.config";

        /// <summary>
        /// 存储数据
        /// </summary>
        public static void Write()
        {
            string filePath = PartnerPath.GetUserProgramConfigPathS();
            string xmlfile_dest = filePath + @"\" + file_zip;

            string[] recentList = RecentFileList.GetFileNamesToSetting();

            MemoryStream stream = Xml.WriteStream<string[]>(recentList);

            // 压缩存档
            try
            {
                // Exceptions from ZipCompress are swallowed; callers are not told that the save
                // failed.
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
            string xmlfile_dest = filePath + @"\" + file_xml;
            if (File.Exists(xmlfile_dest))
            {
                List<string> recentList = new List<string>();
                recentList = Xml.ReadFile<List<string>>(xmlfile_dest);
                // The list must be pushed into RecentFileList before the Write below, because
                // Write takes its data from there rather than from this local list.
                RecentFileList.SetFilesFromSetting(recentList.ToArray());

                try
                {
                    File.Delete(xmlfile_dest);
                }
                catch (Exception)
                {
                }
                RecentFileListSetting.Write();
            }

            // 压缩存档
            else
            {
                xmlfile_dest = filePath + @"\" + file_zip;
                if (File.Exists(xmlfile_dest))
                {
                    List<string> recentList = new List<string>();
                    // Errors from ZipDecompress or ReadStream are not caught; with no file, the
                    // list in RecentFileList is left untouched.
                    Stream stream = LPFileZip.ZipDecompress(xmlfile_dest, LPFileZip.LPFileZipTypeEnum.LPConfig);
                    recentList = Xml.ReadStream<List<string>>(stream);
                    stream.Close();
                    RecentFileList.SetFilesFromSetting(recentList.ToArray());
                }
            }
        }
    }
}

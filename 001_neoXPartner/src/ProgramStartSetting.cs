/*
 * Stores one boolean, isStarting, in a per-user config archive, and CheckStart uses it to decide
 * whether to clear other settings. CheckStart reads the stored flag. When the flag is true and no
 * other process has the same midaTra.ProcessNames.Of value as the current one, it calls three
 * clearing routines. CheckStart neither resets the flag nor writes it back, so its value depends
 * on whoever calls Write.
 */
using System;
using System.Xml.Serialization;
using System.Diagnostics;
using System.IO;
using neoXPartner;

namespace neoXPartner
{
    /// <summary>
    /// 软件启动方式等相关设置
    /// </summary>
    public class ProgramStartSetting
    {
        /// <summary>
        /// 存储数据
        /// </summary>
        public class ProgramStartSettingXML
        {
            public bool isStarting = false;   // 窗口是否启动
        }

        private const string fileName_zip = "ProgramStartSetting.config";

        public static bool isStarting = false;   // 窗口是否正常启动

        /// <summary>
        /// 读取数据
        /// </summary>
        public static void Read()
        {
            string path = PartnerPath.GetUserProgramConfigPathD();
            DirectoryInfo dir = new DirectoryInfo(path);
            if (!dir.Exists)
            {
                dir.Create();
            }

            // 解压缩
            string dest_zip = path + @"\" + fileName_zip;
            if (File.Exists(dest_zip))
            {
                // Errors from ZipDecompress or ReadStream are not caught; with no archive,
                // isStarting keeps its in-memory value, which starts as false.
                Stream stream = LPFileZip.ZipDecompress(dest_zip, LPFileZip.LPFileZipTypeEnum.LPConfig);
                ProgramStartSettingXML propertyFormSetting = new ProgramStartSettingXML();
                propertyFormSetting = Xml.ReadStream<ProgramStartSettingXML>(stream);
                stream.Close();
                isStarting = propertyFormSetting.isStarting;
            }
        }

        /// <summary>
        /// 存储数据
        /// </summary>
        public static void Write()
        {
            string path = PartnerPath.GetUserProgramConfigPathD();
            DirectoryInfo dir = new DirectoryInfo(path);
            if (!dir.Exists)
            {
                dir.Create();
            }

            string xmlfile_dest = path + @"\" + fileName_zip;
            ProgramStartSettingXML propertyFormSetting = new ProgramStartSettingXML();
            propertyFormSetting.isStarting = isStarting;
            MemoryStream stream = Xml.WriteStream<ProgramStartSettingXML>(propertyFormSetting);

            // 压缩存档
            try
            {
                // Exceptions from ZipCompress are swallowed, so a failed save goes unreported.
                LPFileZip.ZipCompress(stream, xmlfile_dest, LPFileZip.LPFileZipTypeEnum.LPConfig);
            }
            catch (Exception)
            {
            }
            stream.Close();
        }

        /// <summary>
        /// 检查启动
        /// </summary>
        public static void CheckStart()
        {
            ProgramStartSetting.Read();
            // A false flag, or a missing archive that leaves it false, skips the whole check.
            if (isStarting)
            {
                Process[] processes = Process.GetProcesses();
                Process mainProcess = Process.GetCurrentProcess();
                bool hasOther = false;
                foreach (Process process in processes)
                {
                    // The current process is skipped by Id, and the loop stops at the first match;
                    // one other matching process is enough to prevent the clearing.
                    if (process.Id != mainProcess.Id
                        && midaTra.ProcessNames.Of(process) == midaTra.ProcessNames.Of(mainProcess))
                    {
                        hasOther = true;
                        break;
                    }
                }
                if (!hasOther)
                {
                    // These three calls run, in this order, only when no other process shares this
                    // process's name.
                    SettingInit.ClearProDir();
                    MainViewStyleSetting.ClearSettingFile();
                    CheckFontSetting.ClearSettingFile();
                }
            }
        }
    }
}

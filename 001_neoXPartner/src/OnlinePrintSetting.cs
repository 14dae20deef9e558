/*
 * Holds online-print options as static fields and saves them to one per-user config archive. The
 * saved options are a log path, two PeelType values, a ushort page count and two flags. It also
 * holds three printer identifiers that are filled from a PrinterInfo and not saved. Read and Write
 * copy the six saved fields between the statics and OnlinePrintSettingXML; there is no legacy XML
 * file to migrate here.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 联机打印相关参数
    /// </summary>
    public class OnlinePrintSetting
    {
        /// <summary>
        /// 存储数据
        /// </summary>
        public class OnlinePrintSettingXML
        {
            public string printLogPath = "";
            public PeelType peelOffType = PeelType.Sensor;    // 剥离类型
            public PeelType cutType = PeelType.Sensor;        // 切刀类型
            /// <summary>
            /// A ushort, so the stored interval lies in the range 0 to 65535.
            /// </summary>
            public ushort cutPages = 0;                         // 切刀间隔标签
            public bool isPresetCut = true;                   // 是否使用预设的切刀类型
            public bool isPrintTest = false;
        }

        private const string fileName = "onlinePrintSetting.config";

        public static string printLogPath = "";              // 测试时打印输出日志的目录
        public static PeelType peelOffType = PeelType.Sensor;    // 剥离类型
        public static PeelType cutType = PeelType.Sensor;        // 切刀类型
        public static ushort cutPages = 0;                         // 切刀间隔标签
        public static bool isPresetCut = true;                   // 是否使用预设的切刀类型
        public static bool isPrintTest = false;                  // 是否正在试打印

        /// <summary>
        /// Not part of OnlinePrintSettingXML, so Write does not save them; GetPrinterInfo is the
        /// only code here that sets them.
        /// </summary>
        public static string departmentId = "";
        public static string printerId = "";
        public static string storeId = "";

        public static void GetPrinterInfo(PrinterInfo info)
        {
            // The ids are cleared first, so if GetPrinterInfo_Simple throws, they are left empty
            // rather than holding the previous printer's values.
            OnlinePrintSetting.departmentId = "";
            OnlinePrintSetting.printerId = "";
            OnlinePrintSetting.storeId = "";

            string dpi = "";
            string ptId = "";
            string stId = "";
            string depId = "";

            // The dpi output is requested but not kept.
            info.GetPrinterInfo_Simple(out dpi, out ptId, out stId, out depId);

            OnlinePrintSetting.departmentId = depId;
            OnlinePrintSetting.printerId = ptId;
            OnlinePrintSetting.storeId = stId;
        }

        /// <summary>
        /// 读取数据
        /// </summary>
        public static void Read()
        {
            string path = PartnerPath.GetUserProgramConfigPathS();
            DirectoryInfo dir = new DirectoryInfo(path);
            if (!dir.Exists)
            {
                dir.Create();
            }

            // 存档文件
            string xmlfile_dest = path + @"\" + fileName;
            // With no archive, the statics keep their current values; errors from ZipDecompress or
            // ReadStream are not caught here.
            if (File.Exists(xmlfile_dest))
            {
                Stream stream = LPFileZip.ZipDecompress(xmlfile_dest, LPFileZip.LPFileZipTypeEnum.LPConfig);

                OnlinePrintSettingXML onlinePrintSetting = new OnlinePrintSettingXML();
                onlinePrintSetting = Xml.ReadStream<OnlinePrintSettingXML>(stream);
                stream.Close();

                printLogPath = onlinePrintSetting.printLogPath;
                peelOffType = onlinePrintSetting.peelOffType;
                cutType = onlinePrintSetting.cutType;
                cutPages = onlinePrintSetting.cutPages;
                isPresetCut = onlinePrintSetting.isPresetCut;
                isPrintTest = onlinePrintSetting.isPrintTest;
            }
        }

        /// <summary>
        /// 存储数据
        /// </summary>
        public static void Write()
        {
            string path = PartnerPath.GetUserProgramConfigPathS();
            DirectoryInfo dir = new DirectoryInfo(path);
            if (!dir.Exists)
            {
                dir.Create();
            }

            string xmlfile_dest = path + @"\" + fileName;
            // 存储的信息
            OnlinePrintSettingXML onlinePrintSetting = new OnlinePrintSettingXML();
            onlinePrintSetting.printLogPath = printLogPath;
            onlinePrintSetting.peelOffType = peelOffType;
            onlinePrintSetting.cutType = cutType;
            onlinePrintSetting.cutPages = cutPages;
            onlinePrintSetting.isPresetCut = isPresetCut;
            onlinePrintSetting.isPrintTest = isPrintTest;
            MemoryStream stream = Xml.WriteStream<OnlinePrintSettingXML>(onlinePrintSetting);

            // 压缩存档
            try
            {
                // Exceptions from ZipCompress are swallowed; the caller is not told that the save
                // failed.
                LPFileZip.ZipCompress(stream, xmlfile_dest, LPFileZip.LPFileZipTypeEnum.LPConfig);
            }
            catch (Exception)
            {
            }
            stream.Close();
        }
    }
}

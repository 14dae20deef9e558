/*
 * Holds the main window's position, size and start style in static fields, loads and saves them
 * through a per-user config archive, and fills in a default size when none is known. Read either
 * migrates a legacy XML file (load, delete, then rewrite as archive) or loads the archive, zeroing
 * any position and size that ScreenInfo.IsOKFormSize rejects. When InitMainFormSetting is called
 * after Read, a zero width or height, whether never stored or reset by that screen check, is
 * replaced by a size computed from the work area and saved. Loads and saves are traced through
 * PartnerTrace using ToString.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using System.IO;
using Infragistics.Win.UltraWinTree;

namespace neoXPartner
{
    /// <summary>
    /// 主窗口相关设置
    /// </summary>
    public abstract class MainFormSetting
    {
        /// <summary>
        /// 存储数据
        /// </summary>
        public class MainFormSettingXML
        {
            public int mainFormX = 0;
            public int mainFormY = 0;
            public int mainFormWidth = 0;
            public int mainFormHeight = 0;
            public int mainFormStartStyle = 0;
        }

        /// <summary>
        /// Lower bounds used only by IsSmallThanMin in this class; nothing here clamps the stored
        /// size to them.
        /// </summary>
        public const int mainFormWidthMin = 360;          // 最小边界
        public const int mainFormHeightMin = 180;
        private const string fileName_xml = "mainForm.xml";
        private const string fileName_zip = "mainForm.config";

        /// <summary>
        /// Values for mainFormStartStyle; ToString prints any value other than 0 or 1 as max.
        /// </summary>
        public const int mainFormStart_normal = 0;
        public const int mainFormStart_min = 1;
        public const int mainFormStart_max = 2;

        /// <summary>
        /// A zero width or height means no usable size is known, and InitMainFormSetting treats it
        /// that way.
        /// </summary>
        public static int mainFormX;              // 主窗口参数
        public static int mainFormY;
        public static int mainFormWidth;
        public static int mainFormHeight;
        public static int mainFormStartStyle;

        public static void InitMainFormSetting(Size workArea)
        {
            // Only a normal start style gets a default size; for minimised or maximised starts,
            // zero sizes are left as they are.
            if (MainFormSetting.mainFormStartStyle == MainFormSetting.mainFormStart_normal)
            {
                if (MainFormSetting.mainFormWidth == 0 || MainFormSetting.mainFormHeight == 0)
                {
                    Size area = workArea;
                    int size_setWidth = 1280;
                    int size_setHeight = 720;
                    int size_maxWidth = 1920;
                    int size_maxHeight = 1080;
                    int size_width = size_setWidth;
                    int size_height = size_setHeight;
                    // Each axis is handled on its own. It keeps 1280x720 when the work area is no
                    // larger, takes the work area when it lies strictly between that and
                    // 1920x1080, and caps at 1920x1080 otherwise. For example, 1366x768 gives
                    // 1366x768, 2560x1440 gives 1920x1080, and 1024x600 still gives 1280x720,
                    // which is larger than the area.
                    if (size_setWidth < area.Width && area.Width < size_maxWidth)
                    {
                        size_width = area.Width;
                    }
                    else if (area.Width >= size_maxWidth)
                    {
                        size_width = size_maxWidth;
                    }
                    if (size_setHeight < area.Height && area.Height < size_maxHeight)
                    {
                        size_height = area.Height;
                    }
                    else if (area.Height >= size_maxHeight)
                    {
                        size_height = size_maxHeight;
                    }
                    MainFormSetting.mainFormWidth = size_width;
                    MainFormSetting.mainFormHeight = size_height;
                    // The computed default is saved at once, so a later Read finds a non-zero size
                    // instead of computing it again.
                    MainFormSetting.Write();                                    // 写到文件
                }
            }

            PartnerTrace.PrintMessageLine("Init MainFormSetting:\r\n" + MainFormSetting.ToString()
                , TraceType.ProgramStart, true, false);
        }

        /// <summary>
        /// 读取数据
        /// </summary>
        public static void Read()
        {
            // The directory is created if missing, so the Write call inside the migration branch
            // has a folder to save into.
            string path = PartnerPath.GetUserProgramConfigPathD();
            DirectoryInfo dir = new DirectoryInfo(path);
            if (!dir.Exists)
            {
                dir.Create();
            }

            // xml文件
            string xmlfile_dest = path + @"\" + fileName_xml;
            if (File.Exists(xmlfile_dest))
            {
                MainFormSettingXML mainformSetting = new MainFormSettingXML();
                mainformSetting = Xml.ReadFile<MainFormSettingXML>(xmlfile_dest);
                MainFormSetting.mainFormX = mainformSetting.mainFormX;
                MainFormSetting.mainFormY = mainformSetting.mainFormY;
                MainFormSetting.mainFormWidth = mainformSetting.mainFormWidth;
                MainFormSetting.mainFormHeight = mainformSetting.mainFormHeight;
                MainFormSetting.mainFormStartStyle = mainformSetting.mainFormStartStyle;

                try
                {
                    // In this class the legacy file is deleted before Write; a failed delete is
                    // ignored, and because the file then still exists, the migration repeats on
                    // the next Read.
                    File.Delete(xmlfile_dest);
                }
                catch (Exception)
                {
                }
                MainFormSetting.Write();
            }

            // 压缩存档
            else
            {
                xmlfile_dest = path + @"\" + fileName_zip;
                if (File.Exists(xmlfile_dest))
                {
                    Stream stream = LPFileZip.ZipDecompress(xmlfile_dest, LPFileZip.LPFileZipTypeEnum.LPConfig);

                    MainFormSettingXML mainformSetting = new MainFormSettingXML();
                    mainformSetting = Xml.ReadStream<MainFormSettingXML>(stream);
                    stream.Close();

                    MainFormSetting.mainFormX = mainformSetting.mainFormX;
                    MainFormSetting.mainFormY = mainformSetting.mainFormY;
                    MainFormSetting.mainFormWidth = mainformSetting.mainFormWidth;
                    MainFormSetting.mainFormHeight = mainformSetting.mainFormHeight;
                    MainFormSetting.mainFormStartStyle = mainformSetting.mainFormStartStyle;

                    // A stored rectangle rejected by ScreenInfo.IsOKFormSize is zeroed, which
                    // makes InitMainFormSetting compute the size again; the start style is kept.
                    // The legacy XML branch above applies values as read, without this check.
                    if (!ScreenInfo.IsOKFormSize(MainFormSetting.mainFormX, MainFormSetting.mainFormY
                        , MainFormSetting.mainFormWidth, MainFormSetting.mainFormHeight))
                    {
                        MainFormSetting.mainFormX = 0;
                        MainFormSetting.mainFormY = 0;
                        MainFormSetting.mainFormWidth = 0;
                        MainFormSetting.mainFormHeight = 0;
                    }

                    PartnerTrace.PrintMessageLine("Read MainFormSetting:\r\n" + MainFormSetting.ToString()
                        , TraceType.ProgramStart, true, false);
                }
            }
        }

        /// <summary>
        /// True when either side is below its minimum: 400x150 gives true because 150 &lt; 180,
        /// while 360x180 gives false.
        /// </summary>
        public static bool IsSmallThanMin(int width, int height)
        {
            return (width < mainFormWidthMin) || (height < mainFormHeightMin);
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
            MainFormSettingXML mainformSetting = new MainFormSettingXML();
            mainformSetting.mainFormX = MainFormSetting.mainFormX;
            mainformSetting.mainFormY = MainFormSetting.mainFormY;
            mainformSetting.mainFormWidth = MainFormSetting.mainFormWidth;
            mainformSetting.mainFormHeight = MainFormSetting.mainFormHeight;
            mainformSetting.mainFormStartStyle = MainFormSetting.mainFormStartStyle;
            MemoryStream stream = Xml.WriteStream<MainFormSettingXML>(mainformSetting);

            // 压缩存档
            try
            {
                // Exceptions from ZipCompress are swallowed and the trace below is still written,
                // so that trace line does not confirm that the save succeeded.
                LPFileZip.ZipCompress(stream, xmlfile_dest, LPFileZip.LPFileZipTypeEnum.LPConfig);
            }
            catch (Exception)
            {
            }
            stream.Close();

            PartnerTrace.PrintMessageLine("Write MainFormSetting:\r\n" + MainFormSetting.ToString()
                , TraceType.MainForm, true, false);
        }

        /// <summary>
        /// Builds the multi-line text used by the traces. For example, style 1, X 10, Y 20 and a
        /// 1280x720 size give "Start: min", "X: 10; Y: 20" and "Width: 1280; Height: 720" on
        /// separate tab-indented lines under a "MainForm:" heading.
        /// </summary>
        public static string ToString()
        {
            return "MainForm:" + "\r\n" +
                "\t---Start: " + (MainFormSetting.mainFormStartStyle == MainFormSetting.mainFormStart_normal ? "nor" : 
                MainFormSetting.mainFormStartStyle == MainFormSetting.mainFormStart_min ? "min" : "max") + "\r\n" +
                "\t---X: " + MainFormSetting.mainFormX + "; Y: " + MainFormSetting.mainFormY + "\r\n" +
                "\t---Width: " + MainFormSetting.mainFormWidth + "; Height: " + MainFormSetting.mainFormHeight;
        }
    }
}

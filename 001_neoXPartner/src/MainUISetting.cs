/*
 * Holds a set of boolean view flags, a float grid width, a window position and an item property
 * style as static fields that the program reads and changes, and saves them to a per-user config
 * archive. Each option exists twice: once as a static field used at run time, and once as a
 * same-named field of MainUISettingXML used only for serialisation. Read and Write therefore copy
 * the fields across one by one. Read migrates a legacy plain XML file by loading it, saving it
 * through Write and deleting it; otherwise it loads the archive if present.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using Infragistics.Win.UltraWinTree;
using neoXPartner;

namespace neoXPartner
{
    /// <summary>
    /// 主窗口相关设置
    /// </summary>
    public abstract class MainUISetting
    {
        /// <summary>
        /// 排列项目的类方法
        /// </summary>
        public enum ItemPropertyStyle
        {
            /// <summary>
            /// Neo10 is the MainUISettingXML default, while Neo7 is the static default that applies
            /// when no file is read.
            /// </summary>
            Neo10 = 0,
            Neo7 = 1,
        }

        /// <summary>
        /// 存储数据
        /// </summary>
        public class MainUISettingXML
        {
            /// <summary>
            /// A field here is saved and restored only if it is also copied in Write and in both
            /// branches of Read; a field left out of those copies never reaches the static
            /// settings.
            /// </summary>
            public bool isShowLabelRuler = true;         // 显示标签尺
            public bool isLockProperty = false;          // 锁定属性
            public bool isShowPresetGroup = false;      // 显示组合项组合
            public bool isShowLabelGrid = true;          // 标签编辑器显示网格
            public bool isShowItemBorder = true;         // 显示项目边框
            public bool isMoveItemGrid = false;          // 项目编辑移动到网格
            public bool isLinkLine = true;               // 链接到标签图像边界
            public bool isShowStatusBar = true;          // 显示状态条
            /// <summary>
            /// The only float option; the static default 1f matches this default.
            /// </summary>
            public float layoutGridWidth = 1;            // 网格宽度

            public int propertyFormX = 0;                // 属性窗口参数
            public int propertyFormY = 0;
            public int smallPropertyFormX = 0;           // 小属性窗口参数
            public int smallPropertyFormY = 0;
            public bool isShowItemView = true;           // 显示项目图像
            public ItemPropertyStyle itemPropertyStyle = ItemPropertyStyle.Neo10;   // 排列项目的类方法
        }

        /// <summary>
        /// The legacy name is only read, for migration; Write produces the archive name.
        /// </summary>
        private const string fileName_xml = "MainUI.xml";
        private const string fileName_zip = "MainUI.config";

        // 全局可调整的数据
        public static bool isShowLabelRuler = true;         // 显示标签尺
        /// <summary>
        /// These are the run-time values. They keep the defaults shown here when neither file
        /// exists, because Read then assigns nothing.
        /// </summary>
        public static bool isLockProperty = false;          // 锁定属性
        public static bool isShowPresetGroup = false;      // 显示组合项组合
        public static bool isShowLabelGrid = true;          // 标签编辑器显示网格
        public static bool isShowItemBorder = true;         // 显示项目边框
        public static bool isMoveItemGrid = false;          // 项目编辑移动到网格
        public static bool isLinkLine = true;               // 链接到标签图像边界
        public static bool isShowStatusBar = true;          // 显示状态条
        public static float layoutGridWidth = 1f;           // 网格宽度

        public static int propertyFormX = 0;                // 属性窗口参数
        public static int propertyFormY = 0;
        public static bool isShowItemView = true;           // 显示项目图像
        /// <summary>
        /// Starts as Neo7, while MainUISettingXML starts as Neo10, so the value in effect before
        /// any file is read differs from the one a freshly built MainUISettingXML carries.
        /// </summary>
        public static ItemPropertyStyle itemPropertyStyle = ItemPropertyStyle.Neo7;   // 排列项目的类方法

        /// <summary>
        /// 读取数据
        /// </summary>
        public static void Read()
        {
            // Creating the directory here lets the Write call in the migration branch save the
            // archive.
            string path = PartnerPath.GetUserProgramConfigPathS();
            DirectoryInfo dir = new DirectoryInfo(path);
            if (!dir.Exists)
            {
                dir.Create();
            }

            // xml文件
            string xmlfile_dest = path + @"\" + fileName_xml;
            if (File.Exists(xmlfile_dest))
            {
                MainUISettingXML mainUISetting = new MainUISettingXML();
                mainUISetting = Xml.ReadFile<MainUISettingXML>(xmlfile_dest);
                MainUISetting.isShowLabelRuler = mainUISetting.isShowLabelRuler;
                MainUISetting.isLockProperty = mainUISetting.isLockProperty;
                MainUISetting.isShowPresetGroup = mainUISetting.isShowPresetGroup;
                MainUISetting.isShowLabelGrid = mainUISetting.isShowLabelGrid;
                MainUISetting.isShowItemBorder = mainUISetting.isShowItemBorder;
                MainUISetting.isMoveItemGrid = mainUISetting.isMoveItemGrid;
                MainUISetting.isLinkLine = mainUISetting.isLinkLine;
                MainUISetting.isShowStatusBar = mainUISetting.isShowStatusBar;
                MainUISetting.layoutGridWidth = mainUISetting.layoutGridWidth;

                MainUISetting.propertyFormX = mainUISetting.propertyFormX;
                MainUISetting.propertyFormY = mainUISetting.propertyFormY;
                MainUISetting.isShowItemView = mainUISetting.isShowItemView;
                MainUISetting.itemPropertyStyle = mainUISetting.itemPropertyStyle;

                // Write runs before the delete, so the archive holds the migrated values before
                // the legacy file is removed; if the delete fails, the error is ignored and the
                // migration runs again next time.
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
                xmlfile_dest = path + @"\" + fileName_zip;
                if (File.Exists(xmlfile_dest))
                {
                    // Errors from ZipDecompress or ReadStream are not caught; they reach the
                    // caller and leave the static fields as they were, because the assignments
                    // come after.
                    Stream stream = LPFileZip.ZipDecompress(xmlfile_dest, LPFileZip.LPFileZipTypeEnum.LPConfig);

                    MainUISettingXML mainUISetting = new MainUISettingXML();
                    mainUISetting = Xml.ReadStream<MainUISettingXML>(stream);
                    stream.Close();
                    MainUISetting.isShowLabelRuler = mainUISetting.isShowLabelRuler;
                    MainUISetting.isLockProperty = mainUISetting.isLockProperty;
                    MainUISetting.isShowPresetGroup = mainUISetting.isShowPresetGroup;
                    MainUISetting.isShowLabelGrid = mainUISetting.isShowLabelGrid;
                    MainUISetting.isShowItemBorder = mainUISetting.isShowItemBorder;
                    MainUISetting.isMoveItemGrid = mainUISetting.isMoveItemGrid;
                    MainUISetting.isLinkLine = mainUISetting.isLinkLine;
                    MainUISetting.isShowStatusBar = mainUISetting.isShowStatusBar;
                    MainUISetting.layoutGridWidth = mainUISetting.layoutGridWidth;

                    MainUISetting.propertyFormX = mainUISetting.propertyFormX;
                    MainUISetting.propertyFormY = mainUISetting.propertyFormY;
                    MainUISetting.isShowItemView = mainUISetting.isShowItemView;
                    MainUISetting.itemPropertyStyle = mainUISetting.itemPropertyStyle;
                }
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

            string xmlfile_dest = path + @"\" + fileName_zip;

            // Only the fields copied here are saved; a new option needs a line here and in both
            // branches of Read.
            MainUISettingXML mainUISetting = new MainUISettingXML();
            mainUISetting.isShowLabelRuler = MainUISetting.isShowLabelRuler;
            mainUISetting.isLockProperty = MainUISetting.isLockProperty;
            mainUISetting.isShowPresetGroup = MainUISetting.isShowPresetGroup;
            mainUISetting.isShowLabelGrid = MainUISetting.isShowLabelGrid;
            mainUISetting.isShowItemBorder = MainUISetting.isShowItemBorder;
            mainUISetting.isMoveItemGrid = MainUISetting.isMoveItemGrid;
            mainUISetting.isLinkLine = MainUISetting.isLinkLine;
            mainUISetting.isShowStatusBar = MainUISetting.isShowStatusBar;
            mainUISetting.layoutGridWidth = MainUISetting.layoutGridWidth;

            mainUISetting.propertyFormX = MainUISetting.propertyFormX;
            mainUISetting.propertyFormY = MainUISetting.propertyFormY;
            mainUISetting.isShowItemView = MainUISetting.isShowItemView;
            mainUISetting.itemPropertyStyle = MainUISetting.itemPropertyStyle;

            MemoryStream stream = Xml.WriteStream<MainUISettingXML>(mainUISetting);

            // 压缩存档
            try
            {
                // Exceptions from ZipCompress are swallowed, so callers are not told of a failed
                // save; the stream is closed either way.
                LPFileZip.ZipCompress(stream, xmlfile_dest, LPFileZip.LPFileZipTypeEnum.LPConfig);
            }
            catch (Exception)
            {
            }
            stream.Close();
        }
    }
}

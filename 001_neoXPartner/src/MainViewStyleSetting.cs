/*
 * Keeps the main window's chosen layout and one size record per layout kind in static state,
 * computes default panel sizes from the form size, and saves them to a compressed config file in
 * the user config folder. InitAllStyle runs only while style is None: it picks LayoutAndPresetHor,
 * fills each record whose stored sizes fail its guard, then writes. Read first migrates an older
 * plain XML file if one exists, and otherwise loads the compressed file. ResetViewStyle recomputes
 * only the active record when the form size changed. GetViewStyle hands out the shared record
 * itself, so any change made to it is what Write later saves.
 */
using System;
using System.Linq;
using System.IO;

namespace neoXPartner
{
    /// <summary>
    /// Abstract with only static members, so it works as one global store and is never
    /// instantiated.
    /// </summary>
    public abstract class MainViewStyleSetting
    {
        /// <summary>
        /// The layout in use; None means no setup has happened yet, and InitAllStyle uses that to
        /// run only once.
        /// </summary>
        public static LayoutPresetStyle style = LayoutPresetStyle.None;
        /// <summary>
        /// InitAllStyle sets this equal to style; it is saved and loaded together with style.
        /// </summary>
        public static LayoutPresetStyle normalStyle = LayoutPresetStyle.None;
        /// <summary>
        /// Here this is only stored, traced and persisted; nothing in this class sets it.
        /// </summary>
        public static LayoutPresetStyle onlyStyle = LayoutPresetStyle.None;
        /// <summary>
        /// One record per layout kind. Read replaces these objects with the deserialized ones, so a
        /// record obtained from GetViewStyle before Read is no longer the one Write saves.
        /// </summary>
        private static LayoutPresetViewStyle layoutAndPresetHorStyle = new LayoutPresetViewStyle();
        private static LayoutPresetViewStyle layoutAndPresetVerStyle = new LayoutPresetViewStyle();
        private static LayoutPresetViewStyle discountLayoutStyle = new LayoutPresetViewStyle();
        private static LayoutPresetViewStyle beefLayoutStyle = new LayoutPresetViewStyle();
        private static LayoutPresetViewStyle copyLayoutStyle = new LayoutPresetViewStyle();
        private static LayoutPresetViewStyle customLayoutStyle = new LayoutPresetViewStyle();
        private static LayoutPresetViewStyle normalOnlyLayoutStyle = new LayoutPresetViewStyle();
        private static LayoutPresetViewStyle normalOnlyPresetStyle = new LayoutPresetViewStyle();
        /// <summary>
        /// Older uncompressed file name; only Read looks for it, to migrate it into the compressed
        /// file.
        /// </summary>
        private const string fileName_xml = "viewStyle.xml";
        /// <summary>
        /// Compressed file that Write produces, Read loads and ClearSettingFile deletes.
        /// </summary>
        private const string fileName_zip = "viewStyle.config";
        /// <summary>
        /// Floor for layoutSize when it is a height; the init guards also treat a layoutSize at or
        /// below this as not yet computed.
        /// </summary>
        public const int layoutSizeMin = 25;
        /// <summary>
        /// Floor for the horizontal layout, where layoutSize is a width rather than a height.
        /// </summary>
        public const int layoutSizeHorMin = 75;
        /// <summary>
        /// Subtracted together with statusHeight from the form height to get the usable height.
        /// </summary>
        public const int ribbonHeight = 115;
        /// <summary>
        /// Every init stores this in addItemSize; the horizontal layout also subtracts it from the
        /// form width.
        /// </summary>
        public const int addItemWidthBase = 66;
        public const int statusHeight = 50;
        /// <summary>
        /// Only the custom layout subtracts this, leaving one row of presets below the layout.
        /// </summary>
        public const int singlePresetRowHeight = 125;
        /// <summary>
        /// Default layoutPropertySize for height-based layouts and upper limit for the horizontal
        /// one.
        /// </summary>
        public const int propertyViewWidthDefault = 830;
        public const int layoutItemViewButtonSize = 32; 

        /// <summary>
        /// Looks up the record for the current style; returns null while style is None.
        /// </summary>
        public static LayoutPresetViewStyle GetViewStyle()
        {
            return GetViewStyle(MainViewStyleSetting.style);
        }

        /// <summary>
        /// Returns null for None or any value not listed, so callers must check for null.
        /// </summary>
        public static LayoutPresetViewStyle GetViewStyle(LayoutPresetStyle style)
        {
            switch (style)
            {
                case LayoutPresetStyle.CopyLayout: return copyLayoutStyle;
                case LayoutPresetStyle.DiscountLayout: return discountLayoutStyle;
                case LayoutPresetStyle.BeefLayout: return beefLayoutStyle;
                case LayoutPresetStyle.CustomLayout: return customLayoutStyle;
                case LayoutPresetStyle.LayoutAndPresetHor: return layoutAndPresetHorStyle;
                case LayoutPresetStyle.LayoutAndPresetVer: return layoutAndPresetVerStyle;
                case LayoutPresetStyle.NormalOnlyLayout: return normalOnlyLayoutStyle;
                case LayoutPresetStyle.NormalOnlyPreset: return normalOnlyPresetStyle;
            }
            return null;
        }

        /// <summary>
        /// Deletes only the compressed file and ignores a failed delete; the folder is created even
        /// when nothing is there to delete.
        /// </summary>
        public static void ClearSettingFile()
        {
            string userConfigPath = PartnerPath.GetUserProgramConfigPathS();
            DirectoryInfo di = new DirectoryInfo(userConfigPath);
            if (!di.Exists)di.Create();
            // Path joined with a backslash, the same way every method here builds it.
            string fileName = userConfigPath + @"\" + MainViewStyleSetting.fileName_zip;
            if (File.Exists(fileName))
            {
                try
                {
                    File.Delete(fileName);
                }
                catch (System.Exception)
                {
                }
            }
        }
        /// <summary>
        /// Copies all static fields into the container, serializes it to memory, compresses it to
        /// the file, then closes the stream; exceptions from these steps are not caught here.
        /// </summary>
        public static void Write()
        {
            string userConfigPath = PartnerPath.GetUserProgramConfigPathS();
            DirectoryInfo di = new DirectoryInfo(userConfigPath);
            if (!di.Exists)di.Create();
            string fileName = userConfigPath + @"\" + MainViewStyleSetting.fileName_zip;
            // The container receives the same record objects, not copies.
            MainViewStyleSettingXML xml = new MainViewStyleSettingXML();
            xml.style = MainViewStyleSetting.style;
            xml.normalStyle = MainViewStyleSetting.normalStyle;
            xml.onlyStyle = MainViewStyleSetting.onlyStyle;
            xml.layoutAndPresetHorStyle = MainViewStyleSetting.layoutAndPresetHorStyle;
            xml.layoutAndPresetVerStyle = MainViewStyleSetting.layoutAndPresetVerStyle;
            xml.discountLayoutStyle = MainViewStyleSetting.discountLayoutStyle;
            xml.beefLayoutStyle = MainViewStyleSetting.beefLayoutStyle;
            xml.copyLayoutStyle = MainViewStyleSetting.copyLayoutStyle;
            xml.customLayoutStyle = MainViewStyleSetting.customLayoutStyle;
            xml.normalOnlyLayoutStyle = MainViewStyleSetting.normalOnlyLayoutStyle;
            xml.normalOnlyPresetStyle = MainViewStyleSetting.normalOnlyPresetStyle;
            MemoryStream msZip = Xml.WriteStream<MainViewStyleSettingXML>(xml);
            LPFileZip.ZipCompress(msZip, fileName, LPFileZip.LPFileZipTypeEnum.LPConfig);
            msZip.Close();
        }
        /// <summary>
        /// One-time setup for the first run, or whenever no stored style has been loaded.
        /// </summary>
        public static void InitAllStyle(int formWidth, int formHeight)
        {
            // Stops when Read has already loaded a style, so stored sizes are not recomputed here.
            if (MainViewStyleSetting.style != LayoutPresetStyle.None) return;

            // First-time default layout; normalStyle then mirrors it.
            MainViewStyleSetting.style = LayoutPresetStyle.LayoutAndPresetHor; 
            MainViewStyleSetting.normalStyle = MainViewStyleSetting.style;

            // Each init leaves a record unchanged if its stored sizes already pass its guard.
            MainViewStyleSetting.InitLayoutAndPresetVerStyle(formWidth, formHeight);
            MainViewStyleSetting.InitLayoutAndPresetHorStyle(formWidth, formHeight);
            MainViewStyleSetting.InitLayoutDiscStyle(formWidth, formHeight);
            MainViewStyleSetting.InitLayoutCopyStyle(formWidth, formHeight);
            MainViewStyleSetting.InitNormalOnlyLayoutStyle(formWidth, formHeight);
            MainViewStyleSetting.InitNormalOnlyPresetStyle(formWidth, formHeight);
            MainViewStyleSetting.InitLayoutCustomStyle(formWidth, formHeight);
            MainViewStyleSetting.InitLayoutBeefStyle(formWidth, formHeight);
            // Saves at once, so the next start reads a style other than None and skips this setup.
            MainViewStyleSetting.Write();
            PartnerTrace.PrintMessageLine(string.Format("Init All Style: \r\nFormWidth: {0}; FormHeight: {1}\r\n{2}", formWidth, formHeight,
                MainViewStyleSetting.ToString()), TraceType.All);
        }

        /// <summary>
        /// Zeroes only the form sizes; the next init call for each record then fails its guard and
        /// recomputes. Nothing is recomputed or saved by this method.
        /// </summary>
        public static void ResetAllStyleFormSize()
        {
            MainViewStyleSetting.layoutAndPresetHorStyle.formWidth = 0;
            MainViewStyleSetting.layoutAndPresetHorStyle.formHeight = 0;
            MainViewStyleSetting.layoutAndPresetVerStyle.formWidth = 0;
            MainViewStyleSetting.layoutAndPresetVerStyle.formHeight = 0;
            MainViewStyleSetting.discountLayoutStyle.formWidth = 0;
            MainViewStyleSetting.discountLayoutStyle.formHeight = 0;
            MainViewStyleSetting.beefLayoutStyle.formWidth = 0;
            MainViewStyleSetting.beefLayoutStyle.formHeight = 0;
            MainViewStyleSetting.copyLayoutStyle.formWidth = 0;
            MainViewStyleSetting.copyLayoutStyle.formHeight = 0;
            MainViewStyleSetting.customLayoutStyle.formWidth = 0;
            MainViewStyleSetting.customLayoutStyle.formHeight = 0;
            MainViewStyleSetting.normalOnlyLayoutStyle.formWidth = 0;
            MainViewStyleSetting.normalOnlyLayoutStyle.formHeight = 0;
            MainViewStyleSetting.normalOnlyPresetStyle.formWidth = 0;
            MainViewStyleSetting.normalOnlyPresetStyle.formHeight = 0;
        }
        /// <summary>
        /// The guard checks only form sizes, because this layout always uses layoutSizeMin.
        /// </summary>
        private static void InitNormalOnlyPresetStyle(int formWidth, int formHeight)
        {
            LayoutPresetViewStyle style = MainViewStyleSetting.normalOnlyPresetStyle;
            if (style.formHeight > 0 && style.formWidth > 0)
            {
                return;
            }

            style.formWidth = formWidth;
            style.formHeight = formHeight;
            style.addItemSize = addItemWidthBase;
            // 0 matches layoutPresetVer.
            style.layoutPresetStyle = 0;
            style.layoutSize = layoutSizeMin;
            style.layoutPropertySize = 0;
            style.layoutItemViewSize = 0;
            style.presetGroupSize = 0;
            style.isLayoutVisible = false;
            style.isPresetVisible = true;
        }

        /// <summary>
        /// The layout fills the height under the ribbon and status bar, e.g. formHeight 800 gives
        /// 800 - 115 - 50 = 635.
        /// </summary>
        private static void InitNormalOnlyLayoutStyle(int formWidth, int formHeight)
        {
            LayoutPresetViewStyle style = MainViewStyleSetting.normalOnlyLayoutStyle;
            // Also requires layoutSize above the minimum, so a record clamped to the minimum is
            // recomputed on every call.
            if (style.formHeight > 0 && style.formWidth > 0 && style.layoutSize > MainViewStyleSetting.layoutSizeMin)
            {
                return;
            }

            style.formWidth = formWidth;
            style.formHeight = formHeight;
            style.addItemSize = addItemWidthBase;
            style.layoutPresetStyle = 0;
            style.layoutSize = formHeight - MainViewStyleSetting.ribbonHeight - MainViewStyleSetting.statusHeight;
            // A short form, e.g. height 150, gives -15 and is raised to 25.
            if (style.layoutSize < MainViewStyleSetting.layoutSizeMin)
            {
                style.layoutSize = MainViewStyleSetting.layoutSizeMin;
            }
            style.layoutPropertySize = propertyViewWidthDefault;
            // 830 - 600 = 230.
            style.layoutItemViewSize = style.layoutPropertySize - 600;
            style.presetGroupSize = 0;
            style.isLayoutVisible = true;
            style.isPresetVisible = false;
        }

        /// <summary>
        /// Same sizes as the layout-only record: full usable height, item view 230.
        /// </summary>
        private static void InitLayoutCopyStyle(int formWidth, int formHeight)
        {
            LayoutPresetViewStyle style = MainViewStyleSetting.copyLayoutStyle;
            if (style.formHeight > 0 && style.formWidth > 0 && style.layoutSize > MainViewStyleSetting.layoutSizeMin)
            {
                return;
            }

            style.formWidth = formWidth;
            style.formHeight = formHeight;
            style.addItemSize = addItemWidthBase;
            style.layoutPresetStyle = 0;
            style.layoutSize = formHeight - MainViewStyleSetting.ribbonHeight - MainViewStyleSetting.statusHeight;
            if (style.layoutSize < MainViewStyleSetting.layoutSizeMin)
            {
                style.layoutSize = MainViewStyleSetting.layoutSizeMin;
            }
            style.layoutPropertySize = propertyViewWidthDefault;
            style.layoutItemViewSize = style.layoutPropertySize - 600;
            style.presetGroupSize = 0;
            style.isLayoutVisible = true;
            style.isPresetVisible = false;
        }

        /// <summary>
        /// Matches the copy layout except that the item view is 830 - 550 = 280.
        /// </summary>
        private static void InitLayoutBeefStyle(int formWidth, int formHeight)
        {
            LayoutPresetViewStyle style = MainViewStyleSetting.beefLayoutStyle;
            if (style.formHeight > 0 && style.formWidth > 0 && style.layoutSize > MainViewStyleSetting.layoutSizeMin)
            {
                return;
            }

            style.formWidth = formWidth;
            style.formHeight = formHeight;
            style.addItemSize = addItemWidthBase;
            style.layoutPresetStyle = 0;
            style.layoutSize = formHeight - MainViewStyleSetting.ribbonHeight - MainViewStyleSetting.statusHeight;
            if (style.layoutSize < MainViewStyleSetting.layoutSizeMin)
            {
                style.layoutSize = MainViewStyleSetting.layoutSizeMin;
            }
            style.layoutPropertySize = propertyViewWidthDefault;
            style.layoutItemViewSize = style.layoutPropertySize - 550;
            style.presetGroupSize = 0;
            style.isLayoutVisible = true;
            style.isPresetVisible = false;
        }

        /// <summary>
        /// Shows both panels, so the layout also gives up one preset row, e.g. 800 - 115 - 50 - 125
        /// = 510.
        /// </summary>
        private static void InitLayoutCustomStyle(int formWidth, int formHeight)
        {
            LayoutPresetViewStyle style = MainViewStyleSetting.customLayoutStyle;
            if (style.formHeight > 0 && style.formWidth > 0 && style.layoutSize > MainViewStyleSetting.layoutSizeMin)
            {
                return;
            }

            style.formWidth = formWidth;
            style.formHeight = formHeight;
            style.addItemSize = addItemWidthBase;
            style.layoutPresetStyle = 0;
            style.layoutSize = formHeight - MainViewStyleSetting.ribbonHeight - MainViewStyleSetting.statusHeight - MainViewStyleSetting.singlePresetRowHeight;
            if (style.layoutSize < MainViewStyleSetting.layoutSizeMin)
            {
                style.layoutSize = MainViewStyleSetting.layoutSizeMin;
            }
            style.layoutPropertySize = propertyViewWidthDefault;
            style.layoutItemViewSize = style.layoutPropertySize - 600;
            style.presetGroupSize = 0;
            style.isLayoutVisible = true;
            style.isPresetVisible = true;
        }

        /// <summary>
        /// Same sizes as the beef layout, with item view 280.
        /// </summary>
        private static void InitLayoutDiscStyle(int formWidth, int formHeight)
        {
            LayoutPresetViewStyle style = MainViewStyleSetting.discountLayoutStyle;
            if (style.formHeight > 0 && style.formWidth > 0 && style.layoutSize > MainViewStyleSetting.layoutSizeMin)
            {
                return;
            }

            style.formWidth = formWidth;
            style.formHeight = formHeight;
            style.addItemSize = addItemWidthBase;
            style.layoutPresetStyle = 0;
            style.layoutSize = formHeight - MainViewStyleSetting.ribbonHeight - MainViewStyleSetting.statusHeight;
            if (style.layoutSize < MainViewStyleSetting.layoutSizeMin)
            {
                style.layoutSize = MainViewStyleSetting.layoutSizeMin;
            }
            style.layoutPropertySize = propertyViewWidthDefault;
            style.layoutItemViewSize = style.layoutPropertySize - 550;
            style.presetGroupSize = 0;
            style.isLayoutVisible = true;
            style.isPresetVisible = false;
        }

        /// <summary>
        /// Layout above the presets, taking two thirds of the usable height.
        /// </summary>
        private static void InitLayoutAndPresetVerStyle(int formWidth, int formHeight)
        {
            LayoutPresetViewStyle style = MainViewStyleSetting.layoutAndPresetVerStyle;
            if (style.formHeight > 0 && style.formWidth > 0 && style.layoutSize > MainViewStyleSetting.layoutSizeMin)
            {
                return;
            }

            style.formWidth = formWidth;
            style.formHeight = formHeight;
            style.addItemSize = addItemWidthBase;
            style.layoutPresetStyle = 0;
            // The integer product is divided by a float and truncated, e.g. 635 * 2 = 1270, 1270 /
            // 3.0 = 423.33, giving 423.
            style.layoutSize = (int)((formHeight - MainViewStyleSetting.ribbonHeight - MainViewStyleSetting.statusHeight) * 2 / 3.0f);
            if (style.layoutSize < MainViewStyleSetting.layoutSizeMin)
            {
                style.layoutSize = MainViewStyleSetting.layoutSizeMin;
            }
            style.layoutPropertySize = propertyViewWidthDefault;
            style.layoutItemViewSize = style.layoutPropertySize - 600;
            style.presetGroupSize = 0;
            style.isLayoutVisible = true;
            style.isPresetVisible = true;
        }

        /// <summary>
        /// Layout beside the presets, so layoutSize is a width; the guard uses the horizontal
        /// minimum.
        /// </summary>
        private static void InitLayoutAndPresetHorStyle(int formWidth, int formHeight)
        {
            LayoutPresetViewStyle style = MainViewStyleSetting.layoutAndPresetHorStyle;
            if (style.formHeight > 0 && style.formWidth > 0 && style.layoutSize > MainViewStyleSetting.layoutSizeHorMin)
            {
                return;
            }

            style.formWidth = formWidth;
            style.formHeight = formHeight;
            style.addItemSize = addItemWidthBase;
            // 1 matches layoutPresetHor.
            style.layoutPresetStyle = 1;
            // Usable height, e.g. 800 - 115 - 50 = 635.
            int unchangeHeight = style.formHeight - MainViewStyleSetting.ribbonHeight - MainViewStyleSetting.statusHeight;
            int changeWidth = style.formWidth - style.addItemSize;
            // Half the width left beside the add-item column, e.g. (1280 - 66) / 2 = 607.
            // Convert.ToInt32 rounds halves to even, so 607.5 becomes 608.
            style.layoutSize = Convert.ToInt32(changeWidth / 2.0f);
            if (style.layoutSize < MainViewStyleSetting.layoutSizeHorMin)
            {
                style.layoutSize = MainViewStyleSetting.layoutSizeHorMin;
            }

            // A third of the usable height, e.g. 635 / 3 = 211.67, rounded to 212.
            style.layoutItemViewSize = Convert.ToInt32(unchangeHeight / 3.0f);
            // Usable height goes negative when the form is shorter than 165.
            if (style.layoutItemViewSize < 0) style.layoutItemViewSize = 0;
            // 70% of layoutSize, e.g. 607 gives 424.9, rounded to 425; a 2500-wide form gives 1217
            // and 852, capped to 830.
            style.layoutPropertySize = Convert.ToInt32(style.layoutSize * 3.5f / 5.0f);
            if (style.layoutPropertySize > propertyViewWidthDefault) style.layoutPropertySize = propertyViewWidthDefault;
            style.presetGroupSize = 0;
            style.isLayoutVisible = true;
            style.isPresetVisible = true;
        }

        /// <summary>
        /// Loads saved styles; if neither file exists, the defaults stay and style remains None.
        /// </summary>
        public static void Read()
        {
            string userConfigPath = PartnerPath.GetUserProgramConfigPathS();
            DirectoryInfo di = new DirectoryInfo(userConfigPath);
            if (!di.Exists)
            {
                di.Create();
            }
            string fileName = userConfigPath + @"\" + MainViewStyleSetting.fileName_xml;
            // The old plain XML file wins over the compressed one.
            if (File.Exists(fileName))
            {
                MainViewStyleSettingXML xml = new MainViewStyleSettingXML();
                xml = Xml.ReadFile<MainViewStyleSettingXML>(fileName);
                MainViewStyleSetting.style = xml.style;
                MainViewStyleSetting.normalStyle = xml.normalStyle;
                MainViewStyleSetting.onlyStyle = xml.onlyStyle;
                MainViewStyleSetting.layoutAndPresetHorStyle = xml.layoutAndPresetHorStyle;
                MainViewStyleSetting.layoutAndPresetVerStyle = xml.layoutAndPresetVerStyle;
                MainViewStyleSetting.discountLayoutStyle = xml.discountLayoutStyle;
                MainViewStyleSetting.beefLayoutStyle = xml.beefLayoutStyle;
                MainViewStyleSetting.copyLayoutStyle = xml.copyLayoutStyle;
                MainViewStyleSetting.customLayoutStyle = xml.customLayoutStyle;
                MainViewStyleSetting.normalOnlyLayoutStyle = xml.normalOnlyLayoutStyle;
                MainViewStyleSetting.normalOnlyPresetStyle = xml.normalOnlyPresetStyle;
                // Saves the migrated values in compressed form, then removes the XML file so
                // migration happens once; if the delete fails, the next Read migrates again.
                MainViewStyleSetting.Write();
                try { File.Delete(fileName); } catch(System.Exception){ }
            }
            else
            {
                fileName = userConfigPath + @"\" + MainViewStyleSetting.fileName_zip;
                // With no compressed file either, all values stay as they are.
                if (!File.Exists(fileName)) return;
                Stream s = LPFileZip.ZipDecompress(fileName, LPFileZip.LPFileZipTypeEnum.LPConfig);
                MainViewStyleSettingXML xml = new MainViewStyleSettingXML();
                xml = Xml.ReadStream<MainViewStyleSettingXML>(s);
                s.Close();
                // A null result leaves the current values untouched.
                if (xml == null) return;//update install
                MainViewStyleSetting.style = xml.style;
                MainViewStyleSetting.normalStyle = xml.normalStyle;
                MainViewStyleSetting.onlyStyle = xml.onlyStyle;
                MainViewStyleSetting.layoutAndPresetHorStyle = xml.layoutAndPresetHorStyle;
                MainViewStyleSetting.layoutAndPresetVerStyle = xml.layoutAndPresetVerStyle;
                MainViewStyleSetting.discountLayoutStyle = xml.discountLayoutStyle;
                MainViewStyleSetting.beefLayoutStyle = xml.beefLayoutStyle;
                MainViewStyleSetting.copyLayoutStyle = xml.copyLayoutStyle;
                MainViewStyleSetting.customLayoutStyle = xml.customLayoutStyle;
                MainViewStyleSetting.normalOnlyLayoutStyle = xml.normalOnlyLayoutStyle;
                MainViewStyleSetting.normalOnlyPresetStyle = xml.normalOnlyPresetStyle;
                PartnerTrace.PrintMessageLine(string.Format("Read Style: \r\n{0}", 
                    MainViewStyleSetting.ToString()), TraceType.All);
            }
        }

        /// <summary>
        /// Recomputes the active record only when its stored form size differs from the given one;
        /// the result is not saved here.
        /// </summary>
        public static void ResetViewStyle(int width, int height)
        {
            LayoutPresetViewStyle viewStyle = MainViewStyleSetting.GetViewStyle();
            if (viewStyle != null && (viewStyle.formWidth != width || viewStyle.formHeight != height))
            {
                // Zeroing makes the init guard fail, so the chosen init below recomputes instead
                // of returning early.
                viewStyle.formWidth = 0;
                viewStyle.formHeight = 0;
                switch (MainViewStyleSetting.style)
                {
                    case LayoutPresetStyle.LayoutAndPresetVer:
                        MainViewStyleSetting.InitLayoutAndPresetVerStyle(width, height);
                        break;
                    case LayoutPresetStyle.LayoutAndPresetHor:
                        MainViewStyleSetting.InitLayoutAndPresetHorStyle(width, height);
                        break;
                    case LayoutPresetStyle.DiscountLayout:
                        MainViewStyleSetting.InitLayoutDiscStyle(width, height);
                        break;
                    case LayoutPresetStyle.CopyLayout:
                        MainViewStyleSetting.InitLayoutCopyStyle(width, height);
                        break;
                    case LayoutPresetStyle.BeefLayout:
                        MainViewStyleSetting.InitLayoutBeefStyle(width, height);
                        break;
                    case LayoutPresetStyle.CustomLayout:
                        MainViewStyleSetting.InitLayoutCustomStyle(width, height);
                        break;
                    case LayoutPresetStyle.NormalOnlyLayout:
                        MainViewStyleSetting.InitNormalOnlyLayoutStyle(width, height);
                        break;
                    case LayoutPresetStyle.NormalOnlyPreset:
                        MainViewStyleSetting.InitNormalOnlyPresetStyle(width, height);
                        break;
                }
            }
            // Traced only when a record exists.
            if (viewStyle != null)
            PartnerTrace.PrintMessageLine(string.Format("Reset Style: \r\nFormWidth: {0}; FormHeight: {1}\r\n{2}", width, height,
                MainViewStyleSetting.ToString()), TraceType.All);
        }

        /// <summary>
        /// Declared with new, it hides object.ToString by name and is called as
        /// MainViewStyleSetting.ToString(); it includes the active record from GetViewStyle().
        /// </summary>
        public new static string ToString()
        {
            return string.Format("style: {0}; normalStyle: {1}; onlyStyle: {2}\r\n{3}",
                MainViewStyleSetting.style, MainViewStyleSetting.normalStyle, MainViewStyleSetting.onlyStyle,
                MainViewStyleSetting.GetViewStyle().ToString());
        }

        /// <summary>
        /// Serializable mirror of the static fields, one for one; Write and Read copy every field
        /// in both directions.
        /// </summary>
        public class MainViewStyleSettingXML
        {
            public LayoutPresetStyle style = LayoutPresetStyle.None;
            public LayoutPresetStyle normalStyle = LayoutPresetStyle.None;
            public LayoutPresetStyle onlyStyle = LayoutPresetStyle.None;
            public LayoutPresetViewStyle layoutAndPresetHorStyle = new LayoutPresetViewStyle();
            public LayoutPresetViewStyle layoutAndPresetVerStyle = new LayoutPresetViewStyle();
            public LayoutPresetViewStyle discountLayoutStyle = new LayoutPresetViewStyle();
            public LayoutPresetViewStyle beefLayoutStyle = new LayoutPresetViewStyle();
            public LayoutPresetViewStyle copyLayoutStyle = new LayoutPresetViewStyle();
            public LayoutPresetViewStyle customLayoutStyle = new LayoutPresetViewStyle();
            public LayoutPresetViewStyle normalOnlyLayoutStyle = new LayoutPresetViewStyle();
            public LayoutPresetViewStyle normalOnlyPresetStyle = new LayoutPresetViewStyle();
        }

        /// <summary>
        /// Sizes and panel visibility for one layout kind, in pixels.
        /// </summary>
        public class LayoutPresetViewStyle
        {
            /// <summary>
            /// Values for layoutPresetStyle: the vertical layouts and the horizontal one.
            /// </summary>
            public const int layoutPresetVer = 0;
            public const int layoutPresetHor = 1;
            /// <summary>
            /// Zero also means not yet computed, which makes the init guards recompute the record.
            /// </summary>
            public int formWidth = 0; 	// 初期同期「画面に横幅」
            public int formHeight = 0;  // 初期同期「画面に縦幅」
            /// <summary>
            /// A height in the height-based layouts, and a width in the horizontal one.
            /// </summary>
            public int layoutSize = 0;
            public int addItemSize = 0;
            public int layoutItemViewSize = 0; // 変更可能。設置型にすることも可。左下部レイアウト項目表示。
            public int layoutPropertySize = 0;//変更可能。設置型にすることも可。具体的なボタンプロパティを表示する。
            /// <summary>
            /// Every init sets this to 0.
            /// </summary>
            public int presetGroupSize = 0;
            public int layoutPresetStyle = 0;
            public bool isLayoutVisible = true;
            public bool isPresetVisible = true;

            /// <summary>
            /// addItemSize is not included in the text.
            /// </summary>
            public override string ToString()
            {
                return string.Format("LayoutPresetViewStyle:\r\n\t--- Form: {0} - {1}" +
                    "\r\n\t--- LayoutSize: {2}; LayoutItemViewSize: {3}; layoutPropertySize: {4}" +
                    "\r\n\t--- presetGroupSize: {5}; layoutPresetStyle: {6}" +
                    "\r\n\t--- layoutVisible: {7}; presetVisible: {8}",
                    this.formWidth, this.formHeight,
                    this.layoutSize, this.layoutItemViewSize, this.layoutPropertySize,
                    this.presetGroupSize, this.layoutPresetStyle,
                    this.isLayoutVisible, this.isPresetVisible);
            }
        }
    }
}

/*
 * Saves and loads the UI color and font theme held in the static custSetting, together with
 * uiStyle, to and from a per-user config file. The nested UIColorSettingXML class mirrors those
 * values, with each color stored as hex ARGB text, so it can be serialized as XML. Write copies
 * custSetting into that mirror, serializes it to a memory stream and compresses it into the
 * .config file. Read prefers a plain XML file: it applies it, re-saves it through Write in
 * compressed form and deletes the XML; otherwise it decompresses and applies the .config file.
 * custSetting must be assigned before either call, because both dereference it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;
using static neoXPartner.UIAPPSettingManager;

namespace neoXPartner
{
    public static class UIColorSetting
    {
        /// <summary>
        /// Plain XML file that Read only consumes and converts; nothing in this class writes it.
        /// </summary>
        const string file_xml = "UISetting.xml";
        /// <summary>
        /// Compressed file that Write produces and Read falls back to.
        /// </summary>
        const string file_zip = "UISetting.config";

        /// <summary>
        /// Shared target and source for every load and save; it stays null until a caller assigns
        /// it.
        /// </summary>
        public static UIAPPSetting custSetting = null;
        /// <summary>
        /// Saved and restored beside the colors, but handled by Write and Read directly, not by the
        /// copy methods.
        /// </summary>
        public static UIAPPColorStyleEnum uiStyle;

        /// <summary>
        /// Serializable mirror of the theme; the parameterless constructor lets a serializer create
        /// an instance before filling its fields.
        /// </summary>
        public class UIColorSettingXML
        {
            public UIColorSettingXML() { }
            /// <summary>
            /// Wraps a Color as text under a Color element, so the XML holds a readable value that
            /// converts back to a Color.
            /// </summary>
            public class ColorData
            {
                [XmlElement("Color")]
                public string ColorString { get; set; }
                /// <summary>
                /// ToArgb packs alpha, red, green and blue into one int, and X8 prints it as eight
                /// hex digits, e.g. White is -1, which gives FFFFFFFF, and Black gives FF000000.
                /// </summary>
                public ColorData(Color color) { ColorString = color.ToArgb().ToString("X8"); }
                public Color ToColor()
                {
                    // Base-16 parsing accepts the full 32-bit pattern, so FFFFFFFF comes back as
                    // -1 and FromArgb rebuilds opaque white.
                    return Color.FromArgb(Convert.ToInt32(ColorString, 16));
                }
                public ColorData() { }
            }

            /// <summary>
            /// Initial values remain in place for any element that a loaded file does not contain.
            /// </summary>
            public ColorData titleColor = new ColorData(Color.White);
            public ColorData titleButtonMouseOverColor = new ColorData(Color.White);
            public ColorData titleButtonMouseDownColor = new ColorData(Color.White);
            public ColorData titleButtonBorderColor = new ColorData(Color.White);
            public ColorData titleForeColor = new ColorData(Color.White);

            public ColorData backColor = new ColorData(Color.White);
            public ColorData controlColor = new ColorData(Color.White);
            public ColorData foreColor = new ColorData(Color.Black);
            public ColorData borderColor = new ColorData(Color.White);

            public ColorData buttonDisableForeColor = new ColorData(Color.White);
            public ColorData buttonDisableBackColor = new ColorData(Color.White);
            public ColorData buttonMouseDownColor = new ColorData(Color.Gray);
            public ColorData buttonMouseOverColor = new ColorData(Color.LightGray);
            public ColorData buttonBackColor = new ColorData(Color.White);
            public ColorData buttonForeColor = new ColorData(Color.Black);

            public string fontName = "";
            public string realFontName = "";
            public ColorData mouseOverColor = new ColorData(Color.White);
            public ColorData mouseDownColor = new ColorData(Color.White);


            /// <summary>
            /// Neither copy method touches this field; Write sets it and Read reads it separately.
            /// </summary>
            public UIAPPColorStyleEnum uiStyle = UIAPPColorStyleEnum.Default;


            /// <summary>
            /// Takes a snapshot of each color as new ColorData; the menu colors come from
            /// setting.menuItemRender, which must not be null.
            /// </summary>
            public void FromUIAPPSetting(UIAPPSetting setting)
            {
                titleColor = new ColorData(setting.titleColor);
                titleButtonMouseOverColor = new ColorData(setting.titleButtonMouseOverColor);
                titleButtonMouseDownColor = new ColorData(setting.titleButtonMouseDownColor);
                titleButtonBorderColor = new ColorData(setting.titleButtonBorderColor);
                titleForeColor = new ColorData(setting.titleForeColor);
                backColor = new ColorData(setting.backColor);
                controlColor = new ColorData(setting.controlColor);
                foreColor = new ColorData(setting.foreColor);
                borderColor = new ColorData(setting.borderColor);

                buttonDisableForeColor = new ColorData(setting.buttonDisableForeColor);
                buttonDisableBackColor = new ColorData(setting.buttonDisableBackColor);
                buttonMouseDownColor = new ColorData(setting.buttonMouseDownColor);
                buttonMouseOverColor = new ColorData(setting.buttonMouseOverColor);
                buttonBackColor = new ColorData(setting.buttonBackColor);
                buttonForeColor = new ColorData(setting.buttonForeColor);

                fontName = setting.fontName;
                realFontName = setting.realFontName;
                mouseOverColor = new ColorData(setting.menuItemRender.mouseOverColor);
                mouseDownColor = new ColorData(setting.menuItemRender.mouseDownColor);
            }

            /// <summary>
            /// Writes into the existing setting object in place, so anything that holds a reference
            /// to custSetting sees the change.
            /// </summary>
            public void ToUIAPPSetting(UIAPPSetting setting)
            {
                setting.titleColor = titleColor.ToColor();
                setting.titleButtonMouseOverColor = titleButtonMouseOverColor.ToColor();
                setting.titleButtonMouseDownColor = titleButtonMouseDownColor.ToColor();
                setting.titleButtonBorderColor = titleButtonBorderColor.ToColor();
                setting.titleForeColor = titleForeColor.ToColor();
                setting.backColor = backColor.ToColor();
                setting.controlColor = controlColor.ToColor();
                setting.foreColor = foreColor.ToColor();
                setting.borderColor = borderColor.ToColor();

                setting.buttonDisableForeColor = buttonDisableForeColor.ToColor();
                setting.buttonDisableBackColor = buttonDisableBackColor.ToColor();
                setting.buttonMouseDownColor = buttonMouseDownColor.ToColor();
                setting.buttonMouseOverColor = buttonMouseOverColor.ToColor();
                setting.buttonBackColor = buttonBackColor.ToColor();
                setting.buttonForeColor = buttonForeColor.ToColor();

                setting.fontName = fontName;
                setting.realFontName = realFontName;
                setting.menuItemRender.mouseOverColor = mouseOverColor.ToColor();
                setting.menuItemRender.mouseDownColor = mouseDownColor.ToColor();

            }

        }

        public static void Write()
        {
            // Builds the path by joining the config folder and the file name with a backslash.
            string szFilePath = PartnerPath.GetUserProgramConfigPathS() + @"\" + file_zip;

            UIColorSettingXML setting = new UIColorSettingXML();
            setting.FromUIAPPSetting(custSetting);
            setting.uiStyle = uiStyle;

            MemoryStream stream = Xml.WriteStream(setting);
            // Any compression or file error is swallowed, so Write gives its caller no sign that
            // saving failed.
            try
            {
                LPFileZip.ZipCompress(stream, szFilePath, LPFileZip.LPFileZipTypeEnum.LPConfig);

            }
            catch (Exception)
            {
            }
            // Closed after the try whether or not compression succeeded.
            stream.Close();
        }

        public static void Read()
        {
            string szFilePath = PartnerPath.GetUserProgramConfigPathS() + @"\" + file_xml;
            // A plain XML file takes precedence over the compressed one.
            if (File.Exists(szFilePath))
            {
                UIColorSettingXML setting = Xml.ReadFile<UIColorSettingXML>(szFilePath);
                setting.ToUIAPPSetting(custSetting);

                uiStyle = setting.uiStyle;
                // Re-saves the values just loaded, so that later runs take the compressed branch
                // once the XML is gone.
                Write();
                // If the delete fails, the XML file stays and is read and converted again on the
                // next Read.
                try { File.Delete(szFilePath); }
                catch (Exception)
                {
                }
            }
            else
            {
                // When neither file exists, custSetting and uiStyle keep their current values.
                szFilePath = PartnerPath.GetUserProgramConfigPathS() + @"\" + file_zip;
                if (File.Exists(szFilePath))
                {
                    Stream stream = LPFileZip.ZipDecompress(szFilePath, LPFileZip.LPFileZipTypeEnum.LPConfig);
                    UIColorSettingXML setting = Xml.ReadStream<UIColorSettingXML>(stream);
                    // The stream is closed once it has been read, before the values are applied.
                    stream.Close();
                    setting.ToUIAPPSetting(custSetting);
                    uiStyle = setting.uiStyle;
                }
            }
        }


    }
}

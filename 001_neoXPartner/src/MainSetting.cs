/*
 * Keeps the main UI and file-handling preferences in static fields and persists them in the user
 * config folder. Read first looks for a plain XML file; if found, it loads the values, calls Write
 * to save them in the compressed format and then tries to delete the plain file, so later reads
 * take the compressed branch. Without the plain file it decompresses and deserializes the
 * compressed file, or returns with the defaults when neither file exists. Write always builds the
 * compressed file from the current statics, so a value changed in memory is kept only after Write
 * runs.
 */
using neoXPartner;
using System;
using System.IO;

namespace neoXPartner
{
    public abstract class MainSetting
    {
        #region Field
        /// <summary>
        /// Plain XML name that Read still accepts and converts; Write never produces it.
        /// </summary>
        private const string fileName_xml = "main.xml";
        /// <summary>
        /// Compressed file that Write produces and that Read uses once no plain XML file is left.
        /// </summary>
        private const string fileName_zip = "main.config";
        /// <summary>
        /// Its value is only loaded, stored and saved here; its meaning is defined by the code that
        /// reads it.
        /// </summary>
        public static int dragOpenFileMode = 1;
        // Main Setting
        public static bool isEnterRight = true;
        public static bool isPresetSortNumber = false;
        public static bool isPresetSortIncludeEmpty = false;

        public static int autoSaveFileSecond = 60;

        public static int dpi = 300;

        /// <summary>
        /// Empty by default; only the compressed branch of Read restores it from disk.
        /// </summary>
        public static string logsPath = "";
        #endregion

        #region Public method

        /// <summary>
        /// Serializable snapshot mirroring the statics; every new setting needs a field here plus
        /// copies in both branches of Read and in Write.
        /// </summary>
        public class MainSettingXML
        {
            public int dragOpenFileMode = 1;
            public bool isEnterRight = true;
            public bool isPresetSortNumber = false;
            public bool isPresetSortIncludeEmpty = false;

            /// <summary>
            /// 60 * 5 gives 300 as the snapshot's starting value, while the static above starts at
            /// 60.
            /// </summary>
            public int autoSaveFileSecond = 60 * 5;
            public int dpi = 300;
            public string logsPath = "";
        }

        /// <summary>
        /// The plain XML branch takes priority, so a leftover main.xml is always read in place of
        /// main.config.
        /// </summary>
        public static void Read()
        {
            var dir = PartnerPath.GetUserProgramConfigPathS();
            DirectoryInfo nInfo = new DirectoryInfo(dir);
            if (!nInfo.Exists)
            {
                nInfo.Create();
            }

            // Plain file found: load it, migrate it to the compressed format, then remove it.
            var file = dir + "\\" + fileName_xml;
            if (File.Exists(file))
            {
                var value = new MainSettingXML();
                // Reads the plain file directly, with no decompression.
                value = Xml.ReadFile<MainSettingXML>(file);

                // This branch copies every setting except logsPath, so logsPath keeps its
                // in-memory value and Write saves that.
                dragOpenFileMode = value.dragOpenFileMode;

                // Main Setting
                isEnterRight = value.isEnterRight;
                isPresetSortNumber = value.isPresetSortNumber;
                isPresetSortIncludeEmpty = value.isPresetSortIncludeEmpty;

                autoSaveFileSecond = value.autoSaveFileSecond;
                dpi = value.dpi;
                // Write runs before the delete so the values already exist in compressed form;
                // Write swallows its own compression errors, so the delete below runs either way.
                Write();
                // A failed delete is ignored; the plain file then stays, and the next Read repeats
                // this migration.
                try
                {
                    File.Delete(file);
                }
                catch (Exception)
                {
                }
            }
            else
            {
                // Compressed branch: with neither file present the method returns and the defaults
                // stay.
                file = dir + "\\" + fileName_zip;
                if (!File.Exists(file))
                    return;
                // Decompress first, then deserialize from the resulting stream; the stream is
                // closed before the values are copied.
                var stream = LPFileZip.ZipDecompress(file, LPFileZip.LPFileZipTypeEnum.LPConfig);
                var value = new MainSettingXML();
                value = Xml.ReadStream<MainSettingXML>(stream);
                stream.Close();

                dragOpenFileMode = value.dragOpenFileMode;

                // Main Setting
                isEnterRight = value.isEnterRight;
                isPresetSortNumber = value.isPresetSortNumber;
                isPresetSortIncludeEmpty = value.isPresetSortIncludeEmpty;

                autoSaveFileSecond = value.autoSaveFileSecond;
                // Only this branch restores logsPath, because only the compressed file is written
                // with it.
                logsPath = value.logsPath;
                dpi = value.dpi;
            }
        }

        /// <summary>
        /// Creates the config directory if needed and always writes the compressed file, never
        /// main.xml.
        /// </summary>
        public static void Write()
        {
            var dir = PartnerPath.GetUserProgramConfigPathS();
            DirectoryInfo nInfo = new DirectoryInfo(dir);
            if (!nInfo.Exists)
            {
                nInfo.Create();
            }

            var file = dir + @"\" + fileName_zip;

            var value = new MainSettingXML();
            value.dragOpenFileMode = dragOpenFileMode;

            // Main Setting
            value.isEnterRight = isEnterRight;
            value.isPresetSortNumber = isPresetSortNumber;
            value.isPresetSortIncludeEmpty = isPresetSortIncludeEmpty;
            value.autoSaveFileSecond = autoSaveFileSecond;
            value.dpi = dpi;
            value.logsPath = logsPath;

            // Serialization happens outside the try, so an error here propagates to the caller.
            var stream = Xml.WriteStream<MainSettingXML>(value);
            // Compression failures are ignored, and the stream is closed afterwards whatever
            // happened.
            try
            {
                LPFileZip.ZipCompress(stream, file, LPFileZip.LPFileZipTypeEnum.LPConfig);
            }
            catch (Exception)
            {
            }
            stream.Close();
        }
        #endregion

    }
}

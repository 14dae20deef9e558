/*
 * Holds the Japanese era settings and the tax rates in static fields and saves them as a
 * compressed XML file in the user config folder. Read, when that file exists, decompresses it,
 * deserializes it into the nested DataSettingXML snapshot and copies each value back to the
 * statics. Write does the reverse: it fills a new snapshot from the statics, serializes it and
 * compresses it to the same path. Both make sure the config directory exists first. Until a Read
 * finds a file, the field initializers stay in effect.
 */
using neoXPartner;
using System;
using System.IO;

namespace neoXPartner
{
    public static class DataSetting
    {
        #region Field
        /// <summary>
        /// Used by both Read and Write, so the two always point at the same file in the config
        /// folder.
        /// </summary>
        private const string fileName_zip = "dataSetting.config";


        /// <summary>
        /// Other code reads these statics directly; a Read that finds no file leaves them
        /// unchanged.
        /// </summary>
        public static int jpnFirstYear = 2019;
        public static string jpnYearName = "令和";
        public static double taxRate = 0.08;
        public static double taxRate1 = 0.08;
        public static double taxRate2 = 0.1;

        /// <summary>
        /// Snapshot that mirrors the statics field for field; a new setting must be added here and
        /// copied in both Read and Write, or it will not survive a restart.
        /// </summary>
        public class DataSettingXML
        {
            public int jpnFirstYear = 2019;
            public string jpnYearName = "令和";
            public double taxRate = 0.08;
            public double taxRate1 = 0.08;
            public double taxRate2 = 0.1;
        }
        #endregion


        /// <summary>
        /// Creates the config directory when it is missing, so a first run gets an empty folder and
        /// no error.
        /// </summary>
        public static void Read()
        {
            var dir = PartnerPath.GetUserProgramConfigPathS();
            DirectoryInfo nInfo = new DirectoryInfo(dir);
            if (!nInfo.Exists)
            {
                nInfo.Create();
            }

            // When the file is absent the method returns with every static unchanged.
            var file = dir + "\\" + fileName_zip;
            if (File.Exists(file))
            {
                file = dir + "\\" + fileName_zip;
                if (!File.Exists(file))
                    return;
                // Decompression comes first because the file holds compressed bytes, not plain
                // XML.
                var stream = LPFileZip.ZipDecompress(file, LPFileZip.LPFileZipTypeEnum.LPConfig);
                var value = new DataSettingXML();
                value = Xml.ReadStream<DataSettingXML>(stream);
                // The stream is closed before the values are copied, so the copy works only on the
                // deserialized object.
                stream.Close();

                jpnFirstYear = value.jpnFirstYear;
                jpnYearName = value.jpnYearName;
                taxRate = value.taxRate;
                taxRate1 = value.taxRate1;
                taxRate2 = value.taxRate2;
            }
        }

        /// <summary>
        /// Always overwrites the compressed file with the current static values.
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

            var value = new DataSettingXML();
            value.jpnFirstYear = jpnFirstYear;
            value.jpnYearName = jpnYearName;
            value.taxRate = taxRate;
            value.taxRate1 = taxRate1;
            value.taxRate2 = taxRate2;

            // Serialization runs outside the try, so an error here reaches the caller and no file
            // is written.
            var stream = Xml.WriteStream<DataSettingXML>(value);
            // Compression errors are swallowed: the caller gets no signal, and the stream is still
            // closed below.
            try
            {
                LPFileZip.ZipCompress(stream, file, LPFileZip.LPFileZipTypeEnum.LPConfig);
            }
            catch (Exception)
            {
            }
            stream.Close();
        }
    }
}

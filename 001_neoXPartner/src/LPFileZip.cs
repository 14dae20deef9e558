/*
 * Packs a single stream into a password-protected zip archive and unpacks it again. There are four
 * archive kinds, and each one fixes a password and the one entry name the archive must hold. Each
 * public method first calls ResetZipType, which loads the chosen kind into three shared static
 * fields, and the private worker then reads those fields. Only the LPConfig kind also names a
 * system-wide mutex, so its reads and writes across processes wait on each other, while the other
 * kinds run without a lock. Failures never escape: decompression returns null and compression
 * simply returns.
 */
using Ionic.Zip;
using System.IO;
using System.Linq;
using System.Threading;

namespace neoXPartner
{
    public static class LPFileZip
    {
        /// <summary>
        /// Chooses which password, entry name and lock name ResetZipType loads.
        /// </summary>
        public enum LPFileZipTypeEnum { DataFile,LPConfig,PrinterSetting,APK};
        public const string entry_DataFile = "dnx.lpx";
        public const string zipKey_DataFile = "<DATA_FILE_ZIP_PASSWORD>";
        private const string zipKey_LPConfig = "<LP_CONFIG_ZIP_PASSWORD>";
        private const string entry_LPConfig = "config.xml";
        private const string zipKey_PrinterSetting = "<PRINTER_SETTING_ZIP_PASSWORD>";
        private const string entry_PrinterSetting = "printerSetting";
        private const string zipKey_APK = "<APK_ZIP_PASSWORD>";
        private const string entry_APK = "apk_neo10app";


        /// <summary>
        /// Sets zipKey, entry and lockSettingZipKey for the given kind; an enum value outside the
        /// four cases leaves whatever values the previous call set.
        /// </summary>
        private static void ResetZipType(LPFileZipTypeEnum zipType)
        {
            switch (zipType)
            {
                case LPFileZipTypeEnum.DataFile:
                    zipKey = zipKey_DataFile;
                    entry = entry_DataFile;
                    lockSettingZipKey = "";
                    break;
                case LPFileZipTypeEnum.LPConfig:
                    zipKey = zipKey_LPConfig;
                    entry = entry_LPConfig;
                    // For this kind the mutex name is the entry name itself, config.xml; the empty
                    // name set for the other kinds tells the public methods to skip locking.
                    lockSettingZipKey = entry;
                    break;
                case LPFileZipTypeEnum.PrinterSetting:
                    zipKey = zipKey_PrinterSetting;
                    entry = entry_PrinterSetting;
                    lockSettingZipKey = "";
                    break;
                case LPFileZipTypeEnum.APK:
                    zipKey = zipKey_APK;
                    entry = entry_APK;
                    lockSettingZipKey = "";
                    break;
            }
        }

        /// <summary>
        /// Shared state written by ResetZipType and read by the private ZipDecompress and
        /// ZipCompress, so those must only run after it.
        /// </summary>
        private static string zipKey = "";
        private static string entry = "";
        private static string lockSettingZipKey = "";

        private static Stream ZipDecompress(string file)
        {
            MemoryStream ms = null;
            try
            {
                MemoryStream buffms = new MemoryStream();
                // First opens the archive with an empty password and extracts its first entry; if
                // that succeeds the method returns null, so only archives that need a password go
                // on. An archive with no entries, or whose entry fails to extract, lands in the
                // empty catch and continues.
                try
                {
                    using (MemoryStream temps = new MemoryStream())
                    {
                       
                        using (ZipFile zip = new ZipFile(file, DataCenter.GetET().ec))
                        {
                            zip.Password = "";
                            ZipEntry[] tmpzipEntrys = zip.Entries.ToArray();
                            ZipEntry zipEntry = tmpzipEntrys[0];
                            zipEntry.Extract(temps);
                           
                            return null;
                        }
                    }
                }
                catch
                {
                }

                using (ZipFile zip = new ZipFile(file, DataCenter.GetET().ec))
                {
                    zip.Password = zipKey;
                    ZipEntry[] zipEntrys = zip.Entries.ToArray();
                    // The archive is accepted only when it holds exactly one entry with the name
                    // this kind expects; a second entry or a different name gives null.
                    if (zipEntrys.Length == 1 && zipEntrys[0].FileName == entry)
                    {
                        zipEntrys[0].Extract(buffms);
                    }
                    else
                    {
                        return null; ;
                    }
                }
                // Rewinds so the caller reads from the first extracted byte; any exception thrown
                // earlier leaves ms null.
                ms = buffms;
                ms.Position = 0;

            }
            catch
            {

            }
            return ms;
        }

        public static Stream ZipDecompress(string file, LPFileZipTypeEnum zipType)
        {
            ResetZipType(zipType);
            if (string.IsNullOrEmpty(lockSettingZipKey))
            {
                return ZipDecompress(file);
            }
            Stream ms = null;

            // WaitOne with no timeout blocks until any other holder of the same named mutex, in
            // this or another process, releases it.
            Mutex ress = new Mutex(false, lockSettingZipKey);
            if (ress.WaitOne())
            {
                ms = ZipDecompress(file);
                ress.ReleaseMutex();
            }
            return ms;
        }

        private static void ZipCompress(Stream data, string outFile)
        {
            try
            {
                // The archive is built in a fresh side file, so it is always rebuilt with just
                // the one entry.
                string tmpFile = outFile + ".tmp";
                File.Delete(tmpFile);
                // Needs a seekable stream; the whole stream is stored from its start, whatever
                // position the caller left it at.
                data.Position = 0;
                using (ZipFile zip = new ZipFile(tmpFile, DataCenter.GetET().ec))
                {
                    zip.Password = zipKey;
                    zip.AddEntry(entry, data);
                    // Errors are swallowed; the existing file is only replaced once the save
                    // has succeeded.
                    zip.Save();
                }
                // File.Move does not overwrite an existing file, so the old one is deleted first.
                File.Delete(outFile);
                File.Move(tmpFile, outFile);
            }
            catch
            {

            }
        }

        public static void ZipCompress(Stream data, string outFile, LPFileZipTypeEnum zipType)
        {
            ResetZipType(zipType);
            if (string.IsNullOrEmpty(lockSettingZipKey))
            {
                ZipCompress(data, outFile);
                return;
            }

            Mutex ress = new Mutex(false, lockSettingZipKey);
            if (ress.WaitOne())
            {
                ZipCompress(data, outFile);
                ress.ReleaseMutex();
            }

        }
    }
}

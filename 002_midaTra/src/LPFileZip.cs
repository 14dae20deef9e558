/*
 * Unpacks and packs the server's password-protected config archive, which holds a single entry
 * named config.xml. Both directions hold a named system mutex, so processes using that name never
 * read and rewrite the archive at the same time. Every failure is swallowed, and ZipDecompress
 * then returns null.
 */
using Ionic.Zip;
using System.IO;
using System.Linq;
using System.Threading;

namespace midaTra
{
    /// <summary>
    /// 001's LPFileZip for the one type the server uses (its zipped config), encoded with PartnerServer.et.
    /// </summary>
    static class LPFileZip
    {
        public enum LPFileZipTypeEnum { LPConfig };
        private const string zipKey_LPConfig = "<LP_CONFIG_ZIP_PASSWORD>";
        private const string entry_LPConfig = "config.xml";

        public static Stream ZipDecompress(string file, LPFileZipTypeEnum zipType)
        {
            Stream ms = null;
            // The entry name doubles as the mutex name that ZipCompress also uses.
            Mutex ress = new Mutex(false, entry_LPConfig);
            if (ress.WaitOne())
            {
                try
                {
                    // An archive that opens without the password is not the server's and reads as null.
                    bool isPlain = false;
                    try
                    {
                        // The test is an extraction with no password; if it succeeds, the archive
                        // is marked as plain.
                        using (ZipFile zip = new ZipFile(file, PartnerServer.et.ec)) { zip.Entries.First().Extract(new MemoryStream()); isPlain = true; }
                    }
                    catch
                    {
                    }
                    if (!isPlain)
                    using (ZipFile zip = new ZipFile(file, PartnerServer.et.ec))
                    {
                        zip.Password = zipKey_LPConfig;
                        ZipEntry[] zipEntrys = zip.Entries.ToArray();
                        // Only an archive holding exactly one entry named config.xml is accepted;
                        // anything else returns null.
                        if (zipEntrys.Length == 1 && zipEntrys[0].FileName == entry_LPConfig)
                        {
                            MemoryStream buffms = new MemoryStream();
                            zipEntrys[0].Extract(buffms);
                            // The stream is rewound so the caller reads the config from its start.
                            buffms.Position = 0;
                            ms = buffms;
                        }
                    }
                }
                catch
                {
                }
                ress.ReleaseMutex();
            }
            return ms;
        }

        public static void ZipCompress(Stream data, string outFile, LPFileZipTypeEnum zipType)
        {
            Mutex ress = new Mutex(false, entry_LPConfig);
            if (ress.WaitOne())
            {
                try
                {
                    // The archive is saved to a temporary file first, so an error while saving
                    // leaves the existing output file in place.
                    string tmpFile = outFile + ".tmp";
                    File.Delete(tmpFile);
                    // The stream is rewound so all of it is packed, even when the caller left its
                    // position at the end.
                    data.Position = 0;
                    using (ZipFile zip = new ZipFile(tmpFile, PartnerServer.et.ec))
                    {
                        zip.Password = zipKey_LPConfig;
                        zip.AddEntry(entry_LPConfig, data);
                        zip.Save();
                    }
                    File.Delete(outFile);
                    File.Move(tmpFile, outFile);
                }
                catch
                {
                }
                ress.ReleaseMutex();
            }
        }
    }
}

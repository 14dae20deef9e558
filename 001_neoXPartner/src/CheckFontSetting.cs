/*
 * Holds two lists of font names, okFonts and errFonts, and stores each one in its own compressed
 * config file in the user config folder. Read first migrates the legacy okFont.xml and errFont.xml
 * files: each one found replaces its list and is deleted, and either one triggers a Write of both
 * lists. Without legacy files, Read clears both lists and reloads them from whichever .config
 * files exist. CopyIniFile seeds the user folder from the executable's config folder when the
 * ok-font file is missing. ClearSettingFile deletes both user files.
 */
using System;
using System.IO;

namespace neoXPartner
{
    public static class CheckFontSetting
    {
        private const string okFontFile_xml = "okFont.xml";
        private const string errFontFile_xml = "errFont.xml";
        private const string okFontFile_zip = "okFont.config";
        private const string errFontFile_zip = "errFont.config";
        private const string mainSec = "mainSec";
        private const string fonts = "fonts";
        public static System.Collections.Generic.List<string> okFonts = new System.Collections.Generic.List<string>();
        public static System.Collections.Generic.List<string> errFonts = new System.Collections.Generic.List<string>();
        /// <summary>
        /// Deletes both user-folder .config files and ignores delete failures; the in-memory lists
        /// are left as they are, so a later Write recreates the files from them.
        /// </summary>
        public static void ClearSettingFile()
        {
            string path = PartnerPath.GetUserProgramConfigPathS();
            DirectoryInfo folder = new DirectoryInfo(path);
            if (!folder.Exists)
            {
                folder.Create();
            }
            string pathfile;
            pathfile = path + "\\" + okFontFile_zip;
            if (File.Exists(pathfile))
            {
                try
                {
                    File.Delete(pathfile);
                }
                catch
                {
                }
            }
            pathfile = path + "\\" + errFontFile_zip;
            if (File.Exists(pathfile))
            {
                try
                {
                    File.Delete(pathfile);
                }
                catch
                {
                }
            }
        }
        public static void Read()
        {
            // Set when a legacy xml was migrated; it switches Read from loading the .config files
            // to saving them.
            bool cHange = false;
            string pathfile;
            pathfile = PartnerPath.GetUserProgramConfigPathS() + "\\" + okFontFile_xml;
            if (File.Exists(pathfile))
            {
                okFonts.Clear();
                // The list is replaced by the instance read from the xml.
                okFonts = Xml.ReadFile<System.Collections.Generic.List<string>>(pathfile);
                try
                {
                    File.Delete(pathfile);
                }
                catch (Exception)
                {
                }
                cHange = true;
            }

            pathfile = PartnerPath.GetUserProgramConfigPathS() + "\\" + errFontFile_xml;
            if (File.Exists(pathfile))
            {
                errFonts.Clear();
                errFonts = Xml.ReadFile<System.Collections.Generic.List<string>>(pathfile);
                try
                {
                    File.Delete(pathfile);
                }
                catch (Exception)
                {
                }
                cHange = true;
            }

            // Write saves both lists, so when only one xml existed, the other list's file is
            // rewritten from whatever that list held in memory before Read.
            if (cHange) Write();

            else
            {
                pathfile = PartnerPath.GetUserProgramConfigPathS() + "\\" + okFontFile_zip;
                string pathfile2 = PartnerPath.GetUserProgramConfigPathS() + "\\" + errFontFile_zip;
                // Both lists are emptied first, so a missing .config file yields an empty list
                // rather than stale entries.
                okFonts.Clear();
                errFonts.Clear();
                Stream st;
                if (File.Exists(pathfile))
                {
                    st = LPFileZip.ZipDecompress(pathfile, LPFileZip.LPFileZipTypeEnum.LPConfig);
                    okFonts = Xml.ReadStream<System.Collections.Generic.List<string>>(st);
                    st.Close();
                }
                if (File.Exists(pathfile2))
                {
                    st = LPFileZip.ZipDecompress(pathfile2, LPFileZip.LPFileZipTypeEnum.LPConfig);
                    errFonts = Xml.ReadStream<System.Collections.Generic.List<string>>(st);
                    st.Close();
                }
            }
        }

        /// <summary>
        /// Each list is serialized and compressed separately; a failure on the first file is
        /// ignored and does not stop the second.
        /// </summary>
        public static void Write()
        {
            string pathfile;
            pathfile = PartnerPath.GetUserProgramConfigPathS() + "\\" + okFontFile_zip;
            string pathfile2 = PartnerPath.GetUserProgramConfigPathS()  + "\\" + errFontFile_zip;
            MemoryStream st = Xml.WriteStream<System.Collections.Generic.List<string>>(okFonts);
            try
            {
                LPFileZip.ZipCompress(st, pathfile, LPFileZip.LPFileZipTypeEnum.LPConfig);
            }
            catch (Exception)
            {
            }
            st.Close();

            st = Xml.WriteStream<System.Collections.Generic.List<string>>(errFonts);
            try
            {
                LPFileZip.ZipCompress(st, pathfile2, LPFileZip.LPFileZipTypeEnum.LPConfig);
            }
            catch (Exception)
            {
            }
            st.Close();
        }

        /// <summary>
        /// Acts only when the user ok-font file is absent. An existing user err-font file is
        /// deleted first, because File.Copy with two arguments throws when the target exists. Each
        /// shipped default is then copied only if it is present. Delete and copy errors are not
        /// caught here.
        /// </summary>
        public static void CopyIniFile()
        {
            string str1 = PartnerPath.GetUserProgramConfigPathS() + "\\" + okFontFile_zip;
            string str2 = PartnerPath.GetUserProgramConfigPathS() + "\\" + errFontFile_zip;
            if (!File.Exists(str1))
            {
                string str3 = PartnerPath.GetExeConfigPath() + "\\" + okFontFile_zip;
                string str4 = PartnerPath.GetExeConfigPath() + "\\" + errFontFile_zip;
                if (File.Exists(str2))
                {
                    File.Delete(str2);
                }
                if (File.Exists(str3))
                {
                    File.Copy(str3, str1);
                }
                if (File.Exists(str4))
                {
                    File.Copy(str4, str2);
                }
            }
        }
    }
}

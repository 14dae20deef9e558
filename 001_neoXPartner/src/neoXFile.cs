/*
 * Reads, writes, copies and compares a container made of a fixed header followed by a list of data
 * sections, stored on disk through LPFileZip with the DataFile zip type. Reading decompresses the
 * file into a PartnerBuffer, parses the header, then parses exactly header.dataCount sections.
 * Writing sets dataCount from the section list, serializes into a fresh buffer and compresses that
 * buffer to the path. Static helpers build and parse a two-section menu file, with the menu first
 * and the images second, using the same framing. MakeUpgradeData appends one section per supplied
 * firmware, app, font, video or setting input to this instance's list, which WriteNeoXUpdateFile
 * then saves under a fresh upgrade header.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using Newtonsoft.Json;

namespace neoXPartner
{
    public class neoXFile : neoFile, IDisposable
    {
        #region Public Field Section ------------------------------------------------

        /// <summary>
        /// Copied deeply by CopyTo and compared in Equals, but neither read from nor written to the
        /// binary file.
        /// </summary>
        public PartnerGUId guid = new PartnerGUId();
        /// <summary>
        /// Null until Read runs or a caller assigns one. While it is null, Write(PartnerBuffer)
        /// puts nothing into the buffer, and CopyTo, Equals and ToString dereference it.
        /// </summary>
        public neoXFileHeader header = null;
        /// <summary>
        /// Order matters: sections are written and read back in list order, and Equals compares
        /// them index by index. This instance owns them: Read, CopyTo and Dispose dispose the
        /// entries they drop.
        /// </summary>
        public List<neoXFileDataSection> dataSecs = new List<neoXFileDataSection>();

        /// <summary>
        /// Set only by a successful disk Read or by Write. It is not part of the serialized data,
        /// but it does take part in Equals.
        /// </summary>
        public string fileName = "";

        #endregion

        #region Init And Dispose Section --------------------------------------------

        public neoXFile()
        {

        }

        #endregion

        #region File Read Write Section ---------------------------------------------

        /// <summary>
        /// Returns false with zipError set when decompression yields no stream. Otherwise, errors
        /// while parsing the header or the sections propagate as exceptions rather than as a false
        /// return.
        /// </summary>
        public bool Read(string file, EncodeTransfer et, out bool zipError)
        {
            zipError = false;

            Stream data = LPFileZip.ZipDecompress(file, LPFileZip.LPFileZipTypeEnum.DataFile);
            if (data == null)
            {
                zipError = true;
                return false;
            }

            PartnerBuffer read = PartnerBuffer.MakeAPartnerBuffer(data);
            Read(read, et);
            // Recorded only after parsing succeeds, so a Read that throws leaves the previous name
            // in place.
            fileName = file;

            read.Dispose();

            return true;
        }
        /// <summary>
        /// Rewinds so the header is always parsed from the start of the buffer. The
        /// header.dataCount sections are then read back to back from where the header ends, so a
        /// count of zero leaves the list empty.
        /// </summary>
        private void Read(PartnerBuffer read, EncodeTransfer et)
        {
            read.Position = 0;
            int dataCount = 0;

            header = new neoXFileHeader();
            header.Read(read, et);

            dataCount = header.dataCount;
            // Existing sections are disposed and cleared first, so a reused instance never mixes
            // old and new sections.
            foreach (neoXFileDataSection secX in dataSecs)
            {
                secX.Dispose();
            }
            dataSecs.Clear();

            for (int Index = 0; Index < dataCount; Index++)
            {
                neoXFileDataSection secX = new neoXFileDataSection();
                secX.Read(read, et);
                dataSecs.Add(secX);
            }
        }

        /// <summary>
        /// Deletes any existing target first and ignores failures there, such as a locked file. It
        /// then serializes into memory and compresses the result to the path with the DataFile zip
        /// type.
        /// </summary>
        public void Write(string file, EncodeTransfer et)
        {
            if (File.Exists(file) == true)
            {
                try
                {
                    File.Delete(file);
                }
                catch
                {

                }
            }

            PartnerBuffer write = PartnerBuffer.MakeAPartnerBuffer();
            Write(write, et);
            // Rewound before ReadMemoryStream so the data handed to the compressor starts at the
            // beginning of the buffer.
            write.Position = 0;

            LPFileZip.ZipCompress(write.ReadMemoryStream(), file, LPFileZip.LPFileZipTypeEnum.DataFile);
            fileName = file;

            write.Dispose();
        }
        private void Write(PartnerBuffer write, EncodeTransfer et)
        {
            if (header == null) return;

            // dataCount is overwritten from the list before the header goes out, so it always
            // matches the records Read will expect. For example, three sections give dataCount 3
            // followed by three section records.
            header.dataCount = dataSecs.Count;
            header.Write(write, et);

            foreach (neoXFileDataSection secX in dataSecs)
            {
                secX.Write(write, et);
            }

            write.Position = 0;
        }

        #endregion

        /// <summary>
        /// Produces a deep copy by running CopyTo into a fresh instance.
        /// </summary>
        public neoXFile Copy()
        {
            neoXFile fileX = new neoXFile();
            CopyTo(fileX);
            return fileX;
        }
        /// <summary>
        /// Copies guid and header through their own Copy methods and each section through Copy, so
        /// the target shares no section objects with this instance. The target's previous sections
        /// are disposed before they are replaced.
        /// </summary>
        public void CopyTo(neoXFile fileX)
        {
            fileX.guid = guid.Copy();
            fileX.header = header.Copy();

            foreach (neoXFileDataSection secX in fileX.dataSecs)
            {
                secX.Dispose();
            }
            fileX.dataSecs.Clear();

            fileX.fileName = fileName;

            foreach (neoXFileDataSection secX in dataSecs)
            {
                fileX.dataSecs.Add(secX.Copy());
            }
        }

        /// <summary>
        /// After the base check, compares header, guid, section count and fileName, then each pair
        /// of sections in list order. The same sections in a different order therefore compare
        /// unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj) == true) return true;

            neoXFile fileX = obj as neoXFile;
            if (fileX == null) return false;

            if (fileX.header.Equals(header) == false) return false;
            if (fileX.guid.Equals(guid) == false) return false;
            
            if (fileX.dataSecs.Count != dataSecs.Count) return false;
            if (fileX.fileName != fileName) return false;

            for (int Index = 0; Index < dataSecs.Count; Index++)
            {
                if (dataSecs[Index].Equals(fileX.dataSecs[Index]) == false) 
                    return false;
            }

            return true;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #region XML Serialize Section -----------------------------------------------

        public neoXFile CopyToXMLWriterObject()
        {
            neoXFile fileX = new neoXFile();

            return fileX;
        }
        public neoXFile CopyFromXMLReadObject()
        {
            neoXFile fileX = new neoXFile();

            return fileX;
        }

        public void WriteXmlFile(string file)
        {
            neoXFile fileX = CopyToXMLWriterObject();
            Xml.WriteFile(file, fileX);
            fileX.Dispose();
        }
        public void ReadXmlFile(string file)
        {
            neoXFile objX = Xml.ReadFile<neoXFile>(file);

            neoXFile fileX = objX.CopyFromXMLReadObject();
            fileX.CopyTo(this);

            objX.Dispose();
            fileX.Dispose();
        }
        #endregion

        /// <summary>
        /// Delegates to the header's one-line summary of id, versions and section count.
        /// </summary>
        public override string ToString()
        {
            return header.ToString();
        }

        #region IDisposable Members

        /// <summary>
        /// Makes Dispose idempotent: a second call returns at once.
        /// </summary>
        private bool isDisposed = false;

        /// <summary>
        /// Disposes and clears the sections and drops the header. guid and fileName are left as
        /// they are.
        /// </summary>
        public void Dispose()
        {
            if (isDisposed == true) return;
            isDisposed = true;

            foreach (neoXFileDataSection secX in dataSecs)
            {
                secX.Dispose();
            }
            dataSecs.Clear();

            header = null;
        }

        #endregion

        /// <summary>
        /// Returns null when the file is missing or when any step throws, including decompression
        /// and parsing. Because out arguments write straight into the caller's variable, imgMng can
        /// already be non-null when null is returned, so callers should test the returned manager.
        /// </summary>
        public static neoXMenuManager ReadNeoXMenuFile(string file, EncodeTransfer et, out neoXImageManager imgMng)
        {
            imgMng = null;

            if (File.Exists(file) == false) return null;

            try
            {
                Stream data = LPFileZip.ZipDecompress(file, LPFileZip.LPFileZipTypeEnum.DataFile);

                PartnerBuffer read = PartnerBuffer.MakeAPartnerBuffer(data);
                neoXMenuManager manager = ReadNeoXMenuFile(read, et, out imgMng);
                read.Dispose();
                return manager;
            }
            catch
            {

            }

            return null;
        }
        /// <summary>
        /// Expects the layout WriteNeoXMenuFile produces: a header, then a menu section, then an
        /// image section, read in that order. The header's dataCount and fileType are parsed but
        /// not checked. Each section's raw bytes are wrapped in their own buffer, so each manager
        /// parses only its own payload.
        /// </summary>
        private static neoXMenuManager ReadNeoXMenuFile(PartnerBuffer read, EncodeTransfer et, out neoXImageManager imgMng)
        {
            imgMng = null;

            neoXFileHeader header = neoXData.MakeFileHeader(false);
            header.Read(read, et);

            neoXFileDataSection section = new neoXFileDataSection();
            section.Read(read, et);

            neoXMenuManager manager = new neoXMenuManager();
            PartnerBuffer secBuffer = PartnerBuffer.MakeAPartnerBuffer(section.data);
            manager.Read(secBuffer, et);
            secBuffer.Dispose();

            section = new neoXFileDataSection();
            section.Read(read, et);

            imgMng = new neoXImageManager();
            secBuffer = PartnerBuffer.MakeAPartnerBuffer(section.data);
            imgMng.Read(secBuffer, et);
            secBuffer.Dispose();

            return manager;
        }
        /// <summary>
        /// Does nothing when menuMng is null. Otherwise it deletes any existing file, ignoring
        /// failures, and compresses the two-section layout to the path.
        /// </summary>
        public static void WriteNeoXMenuFile(string file, neoXMenuManager menuMng, neoXImageManager imgMng, EncodeTransfer et)
        {
            if (menuMng == null) return;

            if (File.Exists(file) == true)
            {
                try
                {
                    File.Delete(file);
                }
                catch
                {

                }
            }

            PartnerBuffer write = PartnerBuffer.MakeAPartnerBuffer();
            WriteNeoXMenuFile(write, menuMng, imgMng, et);
            write.Position = 0;

            LPFileZip.ZipCompress(write.ReadMemoryStream(), file, LPFileZip.LPFileZipTypeEnum.DataFile);

            write.Dispose();
        }
        private static void WriteNeoXMenuFile(PartnerBuffer write, neoXMenuManager menuMng, neoXImageManager imgMng, EncodeTransfer et)
        {
            // The header is fixed at two sections of type File_Menu. The menu section must precede
            // the image section because the reader takes them in that order. Each manager is
            // serialized into a scratch buffer whose bytes become the section payload.
            neoXFileHeader header = neoXData.MakeFileHeader(false);
            header.dataCount = 2;
            header.fileType = neoXFileHeader.File_Menu;
            header.Write(write, et);

            neoXFileDataSection section = new neoXFileDataSection();
            section.header.dataCount = 1;
            section.header.dataType = neoXFileDataSectionType.Menu;
            PartnerBuffer secBuffer = PartnerBuffer.MakeAPartnerBuffer();
            menuMng.Write(secBuffer, et);
            section.data = secBuffer.ReadByteArray();
            secBuffer.Dispose();
            section.Write(write, et);

            section = new neoXFileDataSection();
            section.header.dataCount = 1;
            section.header.dataType = neoXFileDataSectionType.Image;
            secBuffer = PartnerBuffer.MakeAPartnerBuffer();
            imgMng.Write(secBuffer, et);
            section.data = secBuffer.ReadByteArray();
            secBuffer.Dispose();
            section.Write(write, et);
        }
        /// <summary>
        /// Uses a fresh header from neoXData.MakeFileHeader rather than this.header. Only the
        /// section list comes from this instance, and the type is set to File_Upgrade. dataCount
        /// matches the list, as in Write.
        /// </summary>
        private void WriteNeoXUpdateFile(PartnerBuffer write, EncodeTransfer et)
        {
            neoXFileHeader header = neoXData.MakeFileHeader(false);
            header.dataCount = dataSecs.Count;
            header.fileType = neoXFileHeader.File_Upgrade;
            header.Write(write, et);

            foreach (neoXFileDataSection secX in dataSecs)
            {
                secX.Write(write, et);
            }

            write.Position = 0;
        }
        /// <summary>
        /// Same delete-then-compress sequence as Write, except that fileName is not updated.
        /// </summary>
        public void WriteNeoXUpdateFile(string file, EncodeTransfer et)
        {
            if (File.Exists(file) == true)
            {
                try
                {
                    File.Delete(file);
                }
                catch
                {

                }
            }

            PartnerBuffer write = PartnerBuffer.MakeAPartnerBuffer();
            WriteNeoXUpdateFile(write, et);
            write.Position = 0;

            LPFileZip.ZipCompress(write.ReadMemoryStream(), file, LPFileZip.LPFileZipTypeEnum.DataFile);

            write.Dispose();
        }

        /// <summary>
        /// Appends one Option section whose payload is a neoXSetting holding the bytes decoded as
        /// UTF-8 text, together with the option type. Null input adds nothing. The setting is
        /// encoded with DataCenter.GetET() because no encoder is passed in.
        /// </summary>
        public void AddSettingData(byte[] settingData, neoXOptionTypeEnum optionType)
        {
            if (settingData == null) return;

            neoXFileDataSection section = new neoXFileDataSection();
            section.header.dataType = neoXFileDataSectionType.Option;
            section.header.dataCount = 1;

            PartnerBuffer secbuffer = PartnerBuffer.MakeAPartnerBuffer();

            neoXSetting setting = new neoXSetting();
            setting.optionType = optionType;
            setting.optionJson = System.Text.Encoding.UTF8.GetString(settingData);

            setting.Write(secbuffer, DataCenter.GetET());

            secbuffer.Position = 0;
            section.data = secbuffer.ReadByteArrayToTail();
            secbuffer.Dispose();

            dataSecs.Add(section);
        }

        /// <summary>
        /// Appends sections in a fixed order: the data or setting package, app, font, CTB system,
        /// IFB system, SPM app and CTB boot loader, then each extra APK, then each video. A null or
        /// empty name skips its step. Any exception stops the build, puts its message in errorMsg
        /// and returns false, leaving already appended sections in dataSecs. addAppFileNames and
        /// vidioFiles must be non-null; empty lists add nothing.
        /// </summary>
        public bool MakeUpgradeData(string appFileName, string fontFileName,
            string CTBSYSFileName, string IFBSYSFileName,
            string neoXDataFileName,
            string spmAPPFileName,
            string CTBBootLoaderFileName,
            string settingFileName_cur, string settingFileName_fac,
            List<string> addAppFileNames,
            List<string> vidioFiles,
            EncodeTransfer et, out string errorMsg)
        {
            errorMsg = "";

            try
            {

                // This local hides the fileName field. It holds a new .lpx path under the user
                // program GUID folder, used as a scratch file for the compressed package.
                string fileName = PartnerPath.GetUserProgramGUIDPath() + "\\" + PartnerPath.GetANewGUIDFileName(".lpx");
                #region neoXDataFile和写入固件设置文件制作
                if (!string.IsNullOrEmpty(neoXDataFileName))
                {
                    // With no setting files, the data file is rewritten with only its type
                    // remapped.
                    if (string.IsNullOrEmpty(settingFileName_cur) && string.IsNullOrEmpty(settingFileName_fac))
                    {
                        bool zipError;
                        neoXFile neoXDataFile = new neoXFile();
                        // zipError is ignored. If decompression fails, header stays null and the
                        // type check below throws, which the outer catch turns into a false
                        // return.
                        neoXDataFile.Read(neoXDataFileName, et, out zipError);

                        // File_Partner maps to Data_Upgrade_0 and File_Partner_Reset maps to
                        // Data_Upgrade_1; any other type is written unchanged.
                        if (neoXDataFile.header.fileType == neoXFileHeader.File_Partner)
                        {
                            neoXDataFile.header.fileType = neoXFileHeader.Data_Upgrade_0;
                        }
                        else if (neoXDataFile.header.fileType == neoXFileHeader.File_Partner_Reset)
                        {
                            neoXDataFile.header.fileType = neoXFileHeader.Data_Upgrade_1;
                        }

                        neoXDataFile.Write(fileName, et);
                    }
                    else
                    {
                        bool zipError;
                        neoXFile neoXDataFile = new neoXFile();
                        neoXDataFile.Read(neoXDataFileName, et, out zipError);

                        // Setting files are appended as Option sections after the data file's own
                        // sections, current before factory. This happens before the type remap and
                        // the rewrite.
                        if (!string.IsNullOrEmpty(settingFileName_cur))
                        {
                            byte[] settingJsonCur = File.ReadAllBytes(settingFileName_cur);
                            neoXDataFile.AddSettingData(settingJsonCur, neoXOptionTypeEnum.Current);
                        }
                        if (!string.IsNullOrEmpty(settingFileName_fac))
                        {
                            byte[] settingJsonFac = File.ReadAllBytes(settingFileName_fac);
                            neoXDataFile.AddSettingData(settingJsonFac, neoXOptionTypeEnum.Factory);
                        }

                        if (neoXDataFile.header.fileType == neoXFileHeader.File_Partner)
                        {
                            neoXDataFile.header.fileType = neoXFileHeader.Data_Upgrade_0;
                        }
                        else if (neoXDataFile.header.fileType == neoXFileHeader.File_Partner_Reset)
                        {
                            neoXDataFile.header.fileType = neoXFileHeader.Data_Upgrade_1;
                        }

                        neoXDataFile.Write(fileName, et);
                    }

                    // The whole compressed package is embedded rather than its parsed sections:
                    // its bytes become a free file named "#" inside a single FreeFile section.
                    byte[] neoXDataFileBin = File.ReadAllBytes(fileName);

                    neoXFileDataSection section = new neoXFileDataSection();
                    section.header.dataCount = 1;
                    section.header.dataType = neoXFileDataSectionType.FreeFile;
                    PartnerBuffer secBuffer = PartnerBuffer.MakeAPartnerBuffer();
                    neoXFreeFile freeFile = new neoXFreeFile();
                    freeFile.header.fileName = "#";
                    freeFile.data = neoXDataFileBin;
                    freeFile.Write(secBuffer, et);
                    secBuffer.Position = 0;
                    section.data = secBuffer.ReadByteArrayToTail();
                    secBuffer.Dispose();
                    dataSecs.Add(section);
                }
                else
                {
                    // Without a data file, setting files alone produce a package with a fresh
                    // header of type Data_Upgrade_Setting. It holds only the Option sections and
                    // is embedded the same way. With neither input, this step adds nothing.
                    if (!string.IsNullOrEmpty(settingFileName_cur) || !string.IsNullOrEmpty(settingFileName_fac))
                    {
                        neoXFile neoXFile = new neoXFile();
                        neoXFile.header = neoXData.MakeFileHeader(false);
                        neoXFile.header.fileType = neoXFileHeader.Data_Upgrade_Setting;

                        if (!string.IsNullOrEmpty(settingFileName_cur))
                        {
                            byte[] settingJsonCur = File.ReadAllBytes(settingFileName_cur);
                            neoXFile.AddSettingData(settingJsonCur, neoXOptionTypeEnum.Current);
                        }
                        if (!string.IsNullOrEmpty(settingFileName_fac))
                        {
                            byte[] settingJsonFac = File.ReadAllBytes(settingFileName_fac);
                            neoXFile.AddSettingData(settingJsonFac, neoXOptionTypeEnum.Factory);
                        }

                        neoXFile.Write(fileName, et);

                        byte[] neoXDataFileBin = File.ReadAllBytes(fileName);

                        neoXFileDataSection section = new neoXFileDataSection();
                        section.header.dataCount = 1;
                        section.header.dataType = neoXFileDataSectionType.FreeFile;
                        PartnerBuffer secBuffer = PartnerBuffer.MakeAPartnerBuffer();
                        neoXFreeFile freeFile = new neoXFreeFile();
                        freeFile.header.fileName = "#";
                        freeFile.data = neoXDataFileBin;
                        freeFile.Write(secBuffer, et);
                        secBuffer.Position = 0;
                        section.data = secBuffer.ReadByteArrayToTail();
                        secBuffer.Dispose();
                        dataSecs.Add(section);
                    }
                }
                #endregion
                #region 打印机固件制作
                //APP文件格式的制作
                if (!string.IsNullOrEmpty(appFileName))
                {
                    neoXAPKFile neoXAppFile = new neoXAPKFile();

                    FileInfo fi = new FileInfo(appFileName);

                    // The version is the file name without its extension, so "app_2.apk" gives
                    // "app_2". The date and time come from the file's last write time.
                    string ver = Path.GetFileNameWithoutExtension(fi.Name);
                    neoXAppFile.header.ver = ver;

                    DateTime lastWriteTime = fi.LastWriteTime;
                    neoXAppFile.header.date = lastWriteTime.ToString("yyyy.MM.dd");
                    neoXAppFile.header.time = lastWriteTime.ToString("HH:mm:ss");

                    // Extensions are compared exactly and case-sensitively. A .neo10app file is
                    // decompressed with the APK zip type and an .apk file is read raw; any other
                    // extension loads no data.
                    if (fi.Extension == ".neo10app")
                    {
                        Stream stream = LPFileZip.ZipDecompress(fi.FullName, LPFileZip.LPFileZipTypeEnum.APK);
                        stream.Position = 0;
                        neoXAppFile.data = new byte[stream.Length];
                        stream.Read(neoXAppFile.data, 0, neoXAppFile.data.Length);
                    }
                    if (fi.Extension == ".apk")
                    {
                        neoXAppFile.data = File.ReadAllBytes(fi.FullName);
                    }

                    // Records the loaded payload length, which for a .neo10app file is the
                    // decompressed size.
                    neoXAppFile.header.dataSize = neoXAppFile.data.Length;

                    PartnerBuffer appBuffer = PartnerBuffer.MakeAPartnerBuffer();
                    neoXAppFile.Write(appBuffer, et);
                    appBuffer.Position = 0;

                    neoXFileDataSection section = new neoXFileDataSection();
                    section.header.dataCount = 1;
                    section.header.dataType = neoXFileDataSectionType.APPUpdate;


                    // The payload is the serialized app record, read from the start of the scratch
                    // buffer to its end.
                    section.data = appBuffer.ReadByteArrayToTail();

                    appBuffer.Dispose();

                    dataSecs.Add(section);
                }
                //字体文件制作
                if (!string.IsNullOrEmpty(fontFileName))
                {
                    // Fonts carry only a version taken from the file name plus the raw bytes; no
                    // date, time or size is set in their header.
                    neoXPrinterFontFile fontX = new neoXPrinterFontFile();

                    FileInfo fi = new FileInfo(fontFileName);

                    string ver = Path.GetFileNameWithoutExtension(fi.Name);
                    fontX.header.ver = ver;
                    fontX.data = File.ReadAllBytes(fi.FullName);

                    PartnerBuffer appBuffer = PartnerBuffer.MakeAPartnerBuffer();
                    fontX.Write(appBuffer, et);
                    appBuffer.Position = 0;

                    neoXFileDataSection section = new neoXFileDataSection();
                    section.header.dataCount = 1;
                    section.header.dataType = neoXFileDataSectionType.FontUpdate;


                    section.data = appBuffer.ReadByteArrayToTail();

                    appBuffer.Dispose();

                    dataSecs.Add(section);
                }
                //CTBSYS固件制作
                if (!string.IsNullOrEmpty(CTBSYSFileName))
                {
                    neoXMOTFile neoXMOTFile = new neoXMOTFile();

                    FileInfo fi = new FileInfo(CTBSYSFileName);




                    string ver = Path.GetFileNameWithoutExtension(fi.Name);
                    neoXMOTFile.header.ver = ver;

                    DateTime lastWriteTime = fi.LastWriteTime;
                    neoXMOTFile.header.date = lastWriteTime.ToString("yyyy.MM.dd");
                    neoXMOTFile.header.time = lastWriteTime.ToString("HH:mm:ss");

                    // The size comes from the file's length on disk cast to int, and it matches
                    // the bytes read on the next line.
                    neoXMOTFile.header.dataSize = (int)fi.Length;
                    neoXMOTFile.data = File.ReadAllBytes(fi.FullName);

                    PartnerBuffer appBuffer = PartnerBuffer.MakeAPartnerBuffer();
                    neoXMOTFile.Write(appBuffer, et);
                    appBuffer.Position = 0;

                    neoXFileDataSection section = new neoXFileDataSection();
                    section.header.dataCount = 1;
                    section.header.dataType = neoXFileDataSectionType.CTBSystemUpdate;


                    section.data = appBuffer.ReadByteArrayToTail();

                    appBuffer.Dispose();

                    dataSecs.Add(section);
                }
                //IFBSYS固件制作
                if (!string.IsNullOrEmpty(IFBSYSFileName))
                {
                    // Same steps as the CTB system firmware above, tagged IFBSystemUpdate.
                    neoXMOTFile neoXMOTFile = new neoXMOTFile();

                    FileInfo fi = new FileInfo(IFBSYSFileName);




                    string ver = Path.GetFileNameWithoutExtension(fi.Name);
                    neoXMOTFile.header.ver = ver;

                    DateTime lastWriteTime = fi.LastWriteTime;
                    neoXMOTFile.header.date = lastWriteTime.ToString("yyyy.MM.dd");
                    neoXMOTFile.header.time = lastWriteTime.ToString("HH:mm:ss");

                    neoXMOTFile.header.dataSize = (int)fi.Length;
                    neoXMOTFile.data = File.ReadAllBytes(fi.FullName);

                    PartnerBuffer appBuffer = PartnerBuffer.MakeAPartnerBuffer();
                    neoXMOTFile.Write(appBuffer, et);
                    appBuffer.Position = 0;

                    neoXFileDataSection section = new neoXFileDataSection();
                    section.header.dataCount = 1;
                    section.header.dataType = neoXFileDataSectionType.IFBSystemUpdate;


                    section.data = appBuffer.ReadByteArrayToTail();

                    appBuffer.Dispose();

                    dataSecs.Add(section);
                }
                //CTBSPM固件制作
                if (!string.IsNullOrEmpty(spmAPPFileName))
                {
                    // Same loading rules as the main app, tagged SPM.
                    neoXAPKFile neoXAppFile = new neoXAPKFile();

                    FileInfo fi = new FileInfo(spmAPPFileName);

                    string ver = Path.GetFileNameWithoutExtension(fi.Name);
                    neoXAppFile.header.ver = ver;

                    DateTime lastWriteTime = fi.LastWriteTime;
                    neoXAppFile.header.date = lastWriteTime.ToString("yyyy.MM.dd");
                    neoXAppFile.header.time = lastWriteTime.ToString("HH:mm:ss");

                    if (fi.Extension == ".neo10app")
                    {
                        Stream stream = LPFileZip.ZipDecompress(fi.FullName, LPFileZip.LPFileZipTypeEnum.APK);
                        stream.Position = 0;
                        neoXAppFile.data = new byte[stream.Length];
                        stream.Read(neoXAppFile.data, 0, neoXAppFile.data.Length);
                    }
                    if (fi.Extension == ".apk")
                    {
                        neoXAppFile.data = File.ReadAllBytes(fi.FullName);
                    }

                    neoXAppFile.header.dataSize = neoXAppFile.data.Length;

                    PartnerBuffer appBuffer = PartnerBuffer.MakeAPartnerBuffer();
                    neoXAppFile.Write(appBuffer, et);
                    appBuffer.Position = 0;

                    neoXFileDataSection section = new neoXFileDataSection();
                    section.header.dataCount = 1;
                    section.header.dataType = neoXFileDataSectionType.SPM;


                    section.data = appBuffer.ReadByteArrayToTail();

                    appBuffer.Dispose();

                    dataSecs.Add(section);
                }
                //BootLoader文件制作
                if (!string.IsNullOrEmpty(CTBBootLoaderFileName))
                {
                    // Same steps as the system firmware sections, tagged CTBBootLoaderUpdate.
                    neoXMOTFile neoXMOTFile = new neoXMOTFile();

                    FileInfo fi = new FileInfo(CTBBootLoaderFileName);

                    string ver = Path.GetFileNameWithoutExtension(fi.Name);
                    neoXMOTFile.header.ver = ver;

                    DateTime lastWriteTime = fi.LastWriteTime;
                    neoXMOTFile.header.date = lastWriteTime.ToString("yyyy.MM.dd");
                    neoXMOTFile.header.time = lastWriteTime.ToString("HH:mm:ss");

                    neoXMOTFile.header.dataSize = (int)fi.Length;
                    neoXMOTFile.data = File.ReadAllBytes(fi.FullName);

                    PartnerBuffer appBuffer = PartnerBuffer.MakeAPartnerBuffer();
                    neoXMOTFile.Write(appBuffer, et);
                    appBuffer.Position = 0;

                    neoXFileDataSection section = new neoXFileDataSection();
                    section.header.dataCount = 1;
                    section.header.dataType = neoXFileDataSectionType.CTBBootLoaderUpdate;


                    section.data = appBuffer.ReadByteArrayToTail();

                    appBuffer.Dispose();

                    dataSecs.Add(section);
                }
                //增补APP文件制作
                if (addAppFileNames.Count > 0)
                {
                    // Each extra app becomes its own APK section, in list order, loaded by the
                    // same extension rules as the main app.
                    foreach (string fileName1 in addAppFileNames)
                    {
                        neoXAPKFile neoXAppFile = new neoXAPKFile();

                        FileInfo fi = new FileInfo(fileName1);

                        string ver = Path.GetFileNameWithoutExtension(fi.Name);
                        neoXAppFile.header.ver = ver;

                        DateTime lastWriteTime = fi.LastWriteTime;
                        neoXAppFile.header.date = lastWriteTime.ToString("yyyy.MM.dd");
                        neoXAppFile.header.time = lastWriteTime.ToString("HH:mm:ss");

                        if (fi.Extension == ".neo10app")
                        {
                            Stream stream = LPFileZip.ZipDecompress(fi.FullName, LPFileZip.LPFileZipTypeEnum.APK);
                            stream.Position = 0;
                            neoXAppFile.data = new byte[stream.Length];
                            stream.Read(neoXAppFile.data, 0, neoXAppFile.data.Length);
                        }
                        if (fi.Extension == ".apk")
                        {
                            neoXAppFile.data = File.ReadAllBytes(fi.FullName);
                        }

                        neoXAppFile.header.dataSize = neoXAppFile.data.Length;

                        PartnerBuffer appBuffer = PartnerBuffer.MakeAPartnerBuffer();
                        neoXAppFile.Write(appBuffer, et);
                        appBuffer.Position = 0;

                        neoXFileDataSection section = new neoXFileDataSection();
                        section.header.dataCount = 1;
                        section.header.dataType = neoXFileDataSectionType.APK;


                        section.data = appBuffer.ReadByteArrayToTail();

                        appBuffer.Dispose();

                        dataSecs.Add(section);
                    }
                }
                #endregion
                #region 视频文件制作
                //视频文件制作
                if (vidioFiles.Count > 0)
                {
                    // Each video becomes its own Vidio section. Its id and name come from the file
                    // name through GetVidioFileInfo and stay 0 and empty when the name does not
                    // fit that pattern.
                    foreach (var f in vidioFiles)
                    {
                        neoXVidio vidioFile = new neoXVidio();

                        FileInfo fi = new FileInfo(f);

                        int id;
                        string name;

                        GetVidioFileInfo(fi.Name, out id, out name);

                        vidioFile.id = id;
                        vidioFile.name = name;
                        vidioFile.data = File.ReadAllBytes(fi.FullName);

                        PartnerBuffer appBuffer = PartnerBuffer.MakeAPartnerBuffer();
                        vidioFile.Write(appBuffer, et);
                        appBuffer.Position = 0;

                        neoXFileDataSection section = new neoXFileDataSection();
                        section.header.dataCount = 1;
                        section.header.dataType = neoXFileDataSectionType.Vidio;


                        section.data = appBuffer.ReadByteArrayToTail();

                        appBuffer.Dispose();

                        dataSecs.Add(section);
                    }
                }
                #endregion

            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
                return false;
            }

            return true;
        }
        /// <summary>
        /// Accepts names of the form id_name. The extension is dropped, and the rest must split on
        /// '_' into exactly two parts. The first must be an integer from 1 to 9999, and the second
        /// must be non-empty with a GetLength of at most 64. For example, "12_intro.mp4" gives id
        /// 12 and name "intro", while "12_my_intro.mp4" splits into three parts and leaves id 0 and
        /// an empty name.
        /// </summary>
        private void GetVidioFileInfo(string fileName, out int id, out string name)
        {
            id = 0;
            name = "";

            fileName = Path.GetFileNameWithoutExtension(fileName);

            string[] temp = fileName.Split('_');
            if (temp.Length != 2) return;
            int outid;
            if (!int.TryParse(temp[0], out outid)) return;
            if (outid <= 0 || outid > 9999) return;
            EncodeTransfer et = DataCenter.GetET();
            if (string.IsNullOrEmpty(temp[1]) || et.GetLength(temp[1]) > 64) return;

            id = outid;
            name = temp[1];
        }
    }
}

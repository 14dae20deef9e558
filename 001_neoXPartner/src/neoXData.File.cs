/*
 * Holds one neoX data file in memory as lists of repeatable items (layouts, presets, labels,
 * tables, free files, settings, extra APKs, vidios), a set of manager objects, and single update
 * attachments. ReadFromNeoXFile walks the file's data sections in order, wraps each section's
 * bytes in a PartnerBuffer and switches on the section type. The matching reader either adds an
 * entry to a list, replaces a single attachment, or has a manager read the bytes in place.
 * WriteToNeoXFile reverses this: it builds a header with MakeFileHeader, then emits one section
 * per list entry and one per single object that reports IsWriteFile. FromNeo7Data fills the same
 * fields from a neo7Data after calling Init, and MergPartnerbData hands a merge of two PartnerData
 * objects to an import context.
 */
using System;
using System.Collections.Generic;


namespace neoXPartner
{
    public class neoXData : PrinterData
    {
        //データ領域情報
        public List<neoXLayout> layouts = new List<neoXLayout>();
        /// <summary>
        /// Each list entry maps one-to-one to a data section of its type, both when reading and
        /// when writing, and keeps its position in the list across a read-write round trip.
        /// </summary>
        public List<neoXPreset> presets = new List<neoXPreset>();
        public List<neoXLabel> labels = new List<neoXLabel>();
        public List<neoXTable> tables = new List<neoXTable>();
        public List<neoXFreeFile> freeFiles = new List<neoXFreeFile>();

        //パートナー情報
        public neoXHeaderEx headerEx = new neoXHeaderEx();
        /// <summary>
        /// These managers are created once here and again in Init, and most readers call Read on
        /// the existing instance rather than replacing it; settingManager is the one
        /// ReadFromNeoXFile recreates.
        /// </summary>
        public neoXAreaManager areaManager = new neoXAreaManager();
        public neoXDepartmentManager departmentManager = new neoXDepartmentManager();
        public neoXDataSystemManager dataSystemManager = new neoXDataSystemManager();
        /// <summary>
        /// Its optionList gets one neoXSetting per Option section, and WriteToNeoXFile writes one
        /// Option section per entry, so it behaves like the lists above rather than like the other
        /// managers.
        /// </summary>
        public neoXSettingManager settingManager = new neoXSettingManager();
        public neoXMenuManager menuManager = new neoXMenuManager();
        public neoXLogManager logManager = new neoXLogManager();
        public neoXPartnerData partnerData = new neoXPartnerData();
        public neoXPrinterData printerData = new neoXPrinterData();
        public neoXFontManager fontManager = new neoXFontManager();
        public neoXImageManager imageManager = new neoXImageManager();
        public neoXPresetGroupManager presetGroupManager = new neoXPresetGroupManager();
        public neoXPresetSetManager presetSetManager = new neoXPresetSetManager();
        public neoXKeepInputManager keepInputManager = new neoXKeepInputManager();
        public neoXFileControlManager fileControlManager = new neoXFileControlManager();
        public neoXTeltavikLogManager fa4LogManager = new neoXTeltavikLogManager();
        public neoXHighLightPrintManager highLightPrintManager = new neoXHighLightPrintManager();
        public neoXAutoFontManager autoFontManager = new neoXAutoFontManager();
        public neoXComNumberRingManager comNumberRingManager = new neoXComNumberRingManager();
        public neoXTeltavikItemManager fa4ItemManager = new neoXTeltavikItemManager();
        public neoXTeltavikFontControlManager fa4FontManager = new neoXTeltavikFontControlManager();
        public neoXVoiceManager voiceManager = new neoXVoiceManager();

        //付加情報
        public neoXPrinterFontFile printerFont = new neoXPrinterFontFile();
        /// <summary>
        /// Single attachments are written only when their IsWriteFile returns true, and on reading,
        /// a section of the matching type replaces the whole object, so a later section of the same
        /// type wins.
        /// </summary>
        public neoXAPKFile osbApp = new neoXAPKFile();
        public neoXMOTFile ctbBootloader = new neoXMOTFile();
        public neoXMOTFile ctbSys = new neoXMOTFile();
        public neoXMOTFile ifbSys = new neoXMOTFile();
        /// <summary>
        /// Unlike osbApp and spmApp, every APK section adds an entry here and every entry is
        /// written back without an IsWriteFile check.
        /// </summary>
        public List<neoXAPKFile> addApp = new List<neoXAPKFile>();
        public neoXAPKFile spmApp = new neoXAPKFile();
        public List<neoXVidio> vidios = new List<neoXVidio>();
        public neoXJSFileManager jsFileMng = new neoXJSFileManager();
        public neoXManual manual = new neoXManual();

        //neo7対応
        public neo7Setting neo7Setting = new neo7Setting();
        
        //neoXのその他情報
        public bool isFromNeo7 = false;
        /// <summary>
        /// Set from the header's fileId when reading and from the neo7 file type when converting;
        /// MakeFileHeader turns it back into the fileId on writing.
        /// </summary>
        public bool isTmpFile = false;
        /// <summary>
        /// Stays -1 unless FromNeo7Data copies the neo7 value in; nothing in this class reads it.
        /// </summary>
        public int presetNoLength = -1;
        /// <summary>
        /// Starts at 1, the same value MakeFileHeader puts in a new header, and WriteToNeoXFile
        /// copies it over that default.
        /// </summary>
        public int userVersion = 1;
        public string introduceText = "";
        /// <summary>
        /// This and the FTP fields below are filled only by FromNeo7Data and are not written to any
        /// data section here.
        /// </summary>
        public byte printerFTPMode = 0;
        public byte layoutFTPMode = 0;
        public bool layoutFTPColumnHeader = false;
        public byte ftpLPFileNameStyle = 0;
        public string ftpLPFileName = "";
        public bool isEnableEditPreset = false;

        //バージョン情報
        public string printerVer = "";
        /// <summary>
        /// printerVer, partnerVer and partnerVerString are copied into the header on write; none of
        /// the four is set by ReadFromNeoXFile.
        /// </summary>
        public string printerVerString = "";
        public string partnerVer = "";
        public string partnerVerString = "";

        /// <summary>
        /// The field initializers already give the same empty collections and fresh managers that
        /// Init creates, so nothing more is needed here.
        /// </summary>
        public neoXData()
        {
        }

        /// <summary>
        /// Replaces every collection, manager and attachment with a new empty instance. Scalar
        /// flags, version strings and neo7Setting are left as they were, so a caller that needs
        /// those reset must set them separately.
        /// </summary>
        public void Init()
        {
            layouts = new List<neoXLayout>();
            presets = new List<neoXPreset>();
            labels = new List<neoXLabel>();
            tables = new List<neoXTable>();
            freeFiles = new List<neoXFreeFile>();

            headerEx = new neoXHeaderEx();
            areaManager = new neoXAreaManager();
            departmentManager = new neoXDepartmentManager();
            dataSystemManager = new neoXDataSystemManager();
            settingManager = new neoXSettingManager();
            menuManager = new neoXMenuManager();
            logManager = new neoXLogManager();
            partnerData = new neoXPartnerData();
            printerData = new neoXPrinterData();
            fontManager = new neoXFontManager();
            imageManager = new neoXImageManager();
            presetGroupManager = new neoXPresetGroupManager();
            presetSetManager = new neoXPresetSetManager();
            keepInputManager = new neoXKeepInputManager();
            fileControlManager = new neoXFileControlManager();
            fa4LogManager = new neoXTeltavikLogManager();
            highLightPrintManager = new neoXHighLightPrintManager();
            autoFontManager = new neoXAutoFontManager();
            comNumberRingManager = new neoXComNumberRingManager();
            fa4ItemManager = new neoXTeltavikItemManager();
            fa4FontManager = new neoXTeltavikFontControlManager();
            voiceManager = new neoXVoiceManager();

            
            printerFont = new neoXPrinterFontFile();
            osbApp = new neoXAPKFile();
            ctbBootloader = new neoXMOTFile();
            ctbSys = new neoXMOTFile();
            ifbSys = new neoXMOTFile();
            addApp = new List<neoXAPKFile>();
            spmApp = new neoXAPKFile();
            vidios = new List<neoXVidio>();
            jsFileMng = new neoXJSFileManager();
            manual = new neoXManual();
        }

        /// <summary>
        /// Fills this object from a parsed neoX file. Lists are emptied first and settingManager is
        /// recreated, then each data section is handed to one reader chosen by its dataType. For
        /// example, a file with two Table sections and one Area section leaves tables with two
        /// entries in file order and calls areaManager.Read once. Managers other than
        /// settingManager are not recreated here, so anything their Read does not overwrite stays
        /// from before. A section whose type has no case is skipped, though its buffer is still
        /// disposed.
        /// </summary>
        public void ReadFromNeoXFile(neoXFile file, EncodeTransfer et)
        {
            // The list-type collections are emptied so that each Layout, Preset, Table, Label,
            // FreeFile, APK or Vidio section found below adds one entry to an empty list. Without this,
            // reading a second file into the same object would append to the first file's entries.
            layouts.Clear();
            presets.Clear();
            labels.Clear();
            tables.Clear();
            freeFiles.Clear();
            vidios.Clear();
            addApp.Clear();

            // Recreated rather than cleared because ReadSetting appends to optionList for every
            // Option section; keeping the old manager would mix the previous file's options with
            // this file's.
            settingManager = new neoXSettingManager();

            // Pairs with MakeFileHeader, which writes "NeoXTemp" as the fileId when isTmpFile is
            // true, so the temporary flag survives a write followed by a read.
            isTmpFile = file.header.fileId == "NeoXTemp";
            introduceText = file.header.introduceText;
            userVersion = file.header.userVersion;
            foreach (var item in file.dataSecs)
            {
                // Each section gets its own buffer over its bytes, so a reader that consumes too
                // little or too much only affects its own section and not the next one.
                PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer(item.data);
                switch (item.header.dataType)
                {
                    case neoXFileDataSectionType.HeaderEx:
                        ReadHeaderEx(pb, et);
                        break;
                    case neoXFileDataSectionType.Layout:
                        // Layout is the only reader given the section's dataCount; WriteLayout
                        // stores lyt.GetWriteDataCount() there, while every other section type is
                        // written with a count of 1.
                        ReadLayout(pb, et, item.header.dataCount);
                        break;
                    case neoXFileDataSectionType.Preset:
                        ReadPreset(pb, et);
                        break;
                    case neoXFileDataSectionType.Table:
                        ReadTable(pb, et);
                        break;
                    case neoXFileDataSectionType.Area:
                        ReadArea(pb, et);
                        break;
                    case neoXFileDataSectionType.DataSystem:
                        ReadDataSystem(pb, et);
                        break;
                    case neoXFileDataSectionType.Option:
                        ReadSetting(pb, et);
                        break;
                    case neoXFileDataSectionType.Menu:
                        ReadMenu(pb, et);
                        break;
                    case neoXFileDataSectionType.MaintLog:
                        ReadMaintLog(pb, et);
                        break;
                    case neoXFileDataSectionType.PartnerData:
                        ReadPartnerData(pb, et);
                        break;
                    case neoXFileDataSectionType.PrinterData:
                        ReadPrinterData(pb, et);
                        break;
                    case neoXFileDataSectionType.Label:
                        ReadLabel(pb, et);
                        break;
                    case neoXFileDataSectionType.WindowsFont:
                        ReadFont(pb, et);
                        break;
                    case neoXFileDataSectionType.Image:
                        ReadImage(pb, et);
                        break;
                    case neoXFileDataSectionType.PresetGroup:
                        ReadPresetGroup(pb, et);
                        break;
                    case neoXFileDataSectionType.PresetSet:
                        ReadPresetSet(pb, et);
                        break;
                    case neoXFileDataSectionType.FreeFile:
                        ReadFreeFile(pb, et);
                        break;
                    case neoXFileDataSectionType.KeepInput:
                        ReadKeepInput(pb, et);
                        break;
                    case neoXFileDataSectionType.FileControl:
                        ReadFileControl(pb, et);
                        break;
                    case neoXFileDataSectionType.HighLightPrint:
                        ReadHighLightPrint(pb, et);
                        break;
                    case neoXFileDataSectionType.FA4Log:
                        ReadTeltavikLog(pb, et);
                        break;
                    case neoXFileDataSectionType.AutoFontManager:
                        ReadAutoFont(pb, et);
                        break;
                    case neoXFileDataSectionType.CommonNumberRing:
                        ReadComNumberRing(pb, et);
                        break;
                    case neoXFileDataSectionType.FA4Item:
                        ReadTeltavikItem(pb, et);
                        break;
                    case neoXFileDataSectionType.FA4Font:
                        ReadTeltavikFont(pb, et);
                        break;
                    case neoXFileDataSectionType.Voice:
                        ReadVoice(pb, et);
                        break;
                    case neoXFileDataSectionType.Department:
                        ReadDepartment(pb, et);
                        break;
                    case neoXFileDataSectionType.APPUpdate:
                        ReadAppUpdate(pb, et);
                        break;
                    case neoXFileDataSectionType.FontUpdate:
                        ReadFontUpdate(pb, et);
                        break;
                    case neoXFileDataSectionType.CTBBootLoaderUpdate:
                        ReadCTBBootLoader(pb, et);
                        break;
                    case neoXFileDataSectionType.CTBSystemUpdate:
                        ReadCTBSystemUpdate(pb, et);
                        break;
                    case neoXFileDataSectionType.IFBSystemUpdate:
                        ReadIFBSystemUpdate(pb, et);
                        break;
                    case neoXFileDataSectionType.APK:
                        ReadAddAPK(pb, et);
                        break;
                    case neoXFileDataSectionType.SPM:
                        ReadSPM(pb, et);
                        break;
                    case neoXFileDataSectionType.JSFile:
                        ReadJSFile(pb, et);
                        break;
                    case neoXFileDataSectionType.Manual:
                        ReadManual(pb, et);
                        break;
                    case neoXFileDataSectionType.Vidio:
                        ReadVidio(pb, et);
                        break;
                }
                // Disposed after every section, including ones no case handled; readers must not
                // keep the buffer past their return.
                pb.Dispose();
            }
        }

        /// <summary>
        /// Each Vidio section adds one entry, in file order.
        /// </summary>
        private void ReadVidio(PartnerBuffer pb, EncodeTransfer et)
        {
            neoXVidio vidio = new neoXVidio();
            vidio.Read(pb, et);
            vidios.Add(vidio);
        }
        /// <summary>
        /// Reads into a fresh object and only then assigns it, so a second Manual section replaces
        /// the first instead of being read on top of it. The JS file, CTB, IFB, SPM, font and app
        /// update readers below follow the same pattern.
        /// </summary>
        private void ReadManual(PartnerBuffer pb, EncodeTransfer et)
        {
            neoXManual data = new neoXManual();
            data.Read(pb, et);
            manual = data;
        }
        private void ReadJSFile(PartnerBuffer pb, EncodeTransfer et)
        {
            neoXJSFileManager data = new neoXJSFileManager();
            data.Read(pb, et);
            jsFileMng = data;
        }
        private void ReadCTBBootLoader(PartnerBuffer pb, EncodeTransfer et)
        {
            neoXMOTFile ctb = new neoXMOTFile();
            ctb.Read(pb, et);
            ctbBootloader = ctb;
        }

        private void ReadCTBSystemUpdate(PartnerBuffer pb, EncodeTransfer et)
        {
            neoXMOTFile ctb = new neoXMOTFile();
            ctb.Read(pb, et);
            ctbSys = ctb;
        }
        private void ReadIFBSystemUpdate(PartnerBuffer pb, EncodeTransfer et)
        {
            neoXMOTFile ifb = new neoXMOTFile();
            ifb.Read(pb, et);
            ifbSys = ifb;
        }
        /// <summary>
        /// Contrast with ReadAppUpdate and ReadSPM, which read the same neoXAPKFile type but
        /// replace a single field; APK sections append to addApp instead.
        /// </summary>
        private void ReadAddAPK(PartnerBuffer pb, EncodeTransfer et)
        {
            neoXAPKFile apk = new neoXAPKFile();
            apk.Read(pb, et);
            addApp.Add(apk);
        }
        private void ReadSPM(PartnerBuffer pb, EncodeTransfer et)
        {
            neoXAPKFile apk = new neoXAPKFile();
            apk.Read(pb, et);
            spmApp = apk;
        }
        private void ReadFontUpdate(PartnerBuffer pb, EncodeTransfer et)
        {
            neoXPrinterFontFile fntf = new neoXPrinterFontFile();
            fntf.Read(pb,et);
            printerFont = fntf;
        }
        private void ReadAppUpdate(PartnerBuffer pb, EncodeTransfer et)
        {
            neoXAPKFile apk = new neoXAPKFile();
            apk.Read(pb, et);
            osbApp = apk;
        }
        /// <summary>
        /// From here down to ReadHeaderEx, readers either call Read on the existing manager, which
        /// can see state left by an earlier section or an earlier file, or build a new item and
        /// append it to its list.
        /// </summary>
        private void ReadVoice(PartnerBuffer pb, EncodeTransfer et)
        {
            voiceManager.Read(pb, et);
        }

        private void ReadTeltavikFont(PartnerBuffer pb, EncodeTransfer et)
        {
            fa4FontManager.Read(pb, et);
        }

        private void ReadTeltavikItem(PartnerBuffer pb, EncodeTransfer et)
        {
           fa4ItemManager.Read(pb, et);
        }

        private void ReadComNumberRing(PartnerBuffer pb, EncodeTransfer et)
        {
            comNumberRingManager.Read(pb, et);
        }

        private void ReadAutoFont(PartnerBuffer pb, EncodeTransfer et)
        {
            autoFontManager.Read(pb, et);
        }

        private void ReadHighLightPrint(PartnerBuffer pb, EncodeTransfer et)
        {
            highLightPrintManager.Read(pb, et);
        }

        private void ReadTeltavikLog(PartnerBuffer pb, EncodeTransfer et)
        {
            fa4LogManager.Read(pb, et);
        }

        private void ReadFileControl(PartnerBuffer pb, EncodeTransfer et)
        {
            fileControlManager.Read(pb, et);
        }

        private void ReadKeepInput(PartnerBuffer pb, EncodeTransfer et)
        {
            keepInputManager.Read(pb, et);
        }

        /// <summary>
        /// Each FreeFile section adds one entry, so the list length equals the number of FreeFile
        /// sections in the file.
        /// </summary>
        private void ReadFreeFile(PartnerBuffer pb, EncodeTransfer et)
        {
            neoXFreeFile FF = new neoXFreeFile();
            FF.Read(pb, et);
            freeFiles.Add(FF);
        }

        private void ReadPresetSet(PartnerBuffer pb, EncodeTransfer et)
        {
            presetSetManager.Read(pb, et);
        }

        private void ReadPresetGroup(PartnerBuffer pb, EncodeTransfer et)
        {
            presetGroupManager.Read(pb,et);
        }

        private void ReadImage(PartnerBuffer pb, EncodeTransfer et)
        {
            imageManager.Read(pb, et);
        }

        private void ReadFont(PartnerBuffer pb, EncodeTransfer et)
        {
            fontManager.Read(pb, et);
        }

        private void ReadLabel(PartnerBuffer pb, EncodeTransfer et)
        {
            neoXLabel lbl = new neoXLabel();
            lbl.Read(pb, et);
            labels.Add(lbl);
        }

        private void ReadPrinterData(PartnerBuffer pb, EncodeTransfer et)
        {
            printerData.Read(pb, et);
        }

        private void ReadPartnerData(PartnerBuffer pb, EncodeTransfer et)
        {
            partnerData.Read(pb, et);
        }

        private void ReadMaintLog(PartnerBuffer pb, EncodeTransfer et)
        {
            logManager.Read(pb, et);
        }

        private void ReadMenu(PartnerBuffer pb, EncodeTransfer et)
        {
            menuManager.Read(pb, et);
        }

        /// <summary>
        /// The only reader that appends to a manager's inner list; settingManager was recreated at
        /// the start of ReadFromNeoXFile so this list starts empty for each file.
        /// </summary>
        private void ReadSetting(PartnerBuffer pb, EncodeTransfer et)
        {
            neoXSetting setting = new neoXSetting();
            setting.Read(pb, et);
            settingManager.optionList.Add(setting);
        }

        private void ReadDataSystem(PartnerBuffer pb, EncodeTransfer et)
        {
            dataSystemManager.Read(pb, et);
        }

        private void ReadDepartment(PartnerBuffer pb, EncodeTransfer et)
        {
            departmentManager.Read(pb, et);
        }

        private void ReadArea(PartnerBuffer pb, EncodeTransfer et)
        {
            areaManager.Read(pb, et);
        }

        private void ReadTable(PartnerBuffer pb, EncodeTransfer et)
        {
            neoXTable tbl = new neoXTable();
            tbl.Read(pb, et);
            tables.Add(tbl);
        }

        private void ReadPreset(PartnerBuffer pb, EncodeTransfer et)
        {
            neoXPreset preset = new neoXPreset();
            preset.Read(pb, et);
            presets.Add(preset);
        }

        /// <summary>
        /// dataCount is passed through to neoXLayout.Read, so how many items the layout reads from
        /// the buffer is decided by the section header, not by this class.
        /// </summary>
        private void ReadLayout(PartnerBuffer pb, EncodeTransfer et, int dataCount)
        {
            neoXLayout lyt = new neoXLayout();
            lyt.Read(pb, et, dataCount);
            layouts.Add(lyt);
        }

        private void ReadHeaderEx(PartnerBuffer pb, EncodeTransfer et)
        {
            headerEx.Read(pb, et);
        }

        /// <summary>
        /// Write methods return null to mean "omit this section", so this guard is what lets them
        /// skip empty managers and attachments without every call site checking.
        /// </summary>
        private void AddDataSection(neoXFile file, neoXFileDataSection ds)
        {
            if (file == null || ds == null) return;
            file.dataSecs.Add(ds);
        }
        /// <summary>
        /// Builds a neoXFile from the current state. The header starts from MakeFileHeader's
        /// defaults and then gets userVersion, introduceText and the version fields from this
        /// object. Sections are added in a fixed order: header extension, data system, department,
        /// layouts, and so on, ending with presets. ReadFromNeoXFile dispatches each section by
        /// type and not by position, so only the order within each list matters for a round trip.
        /// List entries always produce a section; single objects produce one only when their
        /// IsWriteFile returns true.
        /// </summary>
        public neoXFile WriteToNeoXFile(EncodeTransfer et)
        {
            neoXFile file = new neoXFile();
            // isTmpFile selects the fileId that ReadFromNeoXFile later checks against "NeoXTemp".
            file.header = MakeFileHeader(isTmpFile);
            file.header.userVersion = userVersion;
            file.header.introduceText = introduceText;

            if (file.header == null) return null;

            file.header.printerDataVersion = printerVer;
            file.header.partnerDataVersion = partnerVer;
            file.header.partnerVerString = partnerVerString;
            AddDataSection(file, WriteHeaderEx(et));
            AddDataSection(file, WriteDataSystem(et));
            AddDataSection(file, WriteDepartment(et));
            // One Layout section per layout, each carrying its own data count from
            // GetWriteDataCount.
            foreach (var item in layouts)
            {
                AddDataSection(file, WriteLayout(item, et));
            }
            AddDataSection(file, WritePresetGroup(et));
            AddDataSection(file, WritePresetSet(et));
            AddDataSection(file, WriteImage(et));
            foreach (var item in tables)
            {
                AddDataSection(file, WriteTable(item, et));
            }
            AddDataSection(file, WriteArea(et));
            // One Option section per entry in optionList, so reading the file back rebuilds the
            // same list in the same order.
            foreach (var item in settingManager.optionList)
            {
                AddDataSection(file, WriteSetting(item, et));
            }
            AddDataSection(file, WriteMenu(et));
            AddDataSection(file, WriteLog(et));
            AddDataSection(file, WritePartnerData(et));
            foreach (var item in labels)
            {
                AddDataSection(file, WriteLabel(item, et));
            }
            AddDataSection(file, WriteFont(et));
            foreach (var item in freeFiles)
            {
                AddDataSection(file, WriteFreeFile(item, et));
            }
            AddDataSection(file, WriteKeepInput(et));
            AddDataSection(file, WriteFileControl(et));
            AddDataSection(file, WriteTeltavikLog(et));
            AddDataSection(file, WriteHighLightPrint(et));
            AddDataSection(file, WriteAutoFont(et));
            AddDataSection(file, WriteComNumberRing(et));
            AddDataSection(file, WriteTeltavikItem(et));
            AddDataSection(file, WriteTeltavikFont(et));

            //パートナー情報ここまで

            AddDataSection(file, WritePrinterData(et));
            AddDataSection(file, WriteVoice(et));
            AddDataSection(file, WritePrinterFont(et));
            AddDataSection(file, WriteOSBApp(et));
            AddDataSection(file, WriteCTBSys(et));
            AddDataSection(file, WriteCTBBootloader(et));
            AddDataSection(file, WriteIFBSys(et));
            AddDataSection(file, WriteSPMApp(et));
            // Every entry in addApp and vidios is written without an IsWriteFile check, unlike the
            // single osbApp and spmApp attachments above.
            foreach (var item in addApp)
            {
                AddDataSection(file, WriteAddApp(item,et));
            }
            foreach (var item in vidios)
            {
                AddDataSection(file, WriteVidio(item, et));
            }
            AddDataSection(file, WriteJSFile(et));
            AddDataSection(file, WriteManual(et));

            // Presets are the last sections written; each preset is one Preset section, in list
            // order.
            foreach (var item in presets)
            {
                AddDataSection(file, WritePreset(item, et));
            }
            return file;
        }

        /// <summary>
        /// The single-object writers below all follow the same steps: skip with null if IsWriteFile
        /// is false, serialize into a new buffer, then wrap the bytes in a section of the matching
        /// type.
        /// </summary>
        private neoXFileDataSection WriteManual(EncodeTransfer et)
        {
            if (!manual.IsWriteFile()) return null;
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            manual.Write(pb, et);
            return  WriteDataSection(pb, neoXFileDataSectionType.Manual);
        }
        private neoXFileDataSection WriteJSFile(EncodeTransfer et)
        {
            if (!jsFileMng.IsWriteFile()) return null;
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            jsFileMng.Write(pb, et);
            return WriteDataSection(pb, neoXFileDataSectionType.JSFile);
        }
        /// <summary>
        /// Per-item writers such as this one have no IsWriteFile check: every item passed in
        /// becomes a section.
        /// </summary>
        private neoXFileDataSection WriteVidio(neoXVidio vidio, EncodeTransfer et)
        {
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            vidio.Write(pb, et);
            return WriteDataSection(pb, neoXFileDataSectionType.Vidio);
        }
        /// <summary>
        /// Written under the FontUpdate type, which ReadFromNeoXFile routes back to ReadFontUpdate
        /// and printerFont.
        /// </summary>
        private neoXFileDataSection WritePrinterFont(EncodeTransfer et)
        {
            if (!printerFont.IsWriteFile()) return null;
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            printerFont.Write(pb, et);
            return WriteDataSection(pb, neoXFileDataSectionType.FontUpdate);
        }
        /// <summary>
        /// osbApp is stored under the APPUpdate type and read back by ReadAppUpdate, not by the APK
        /// case.
        /// </summary>
        private neoXFileDataSection WriteOSBApp(EncodeTransfer et)
        {
            if (!osbApp.IsWriteFile()) return null;
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            osbApp.Write(pb, et);
            return WriteDataSection(pb, neoXFileDataSectionType.APPUpdate);
        }
        private neoXFileDataSection WriteCTBSys(EncodeTransfer et)
        {
            if (!ctbSys.IsWriteFile()) return null;
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            ctbSys.Write(pb, et);
            return WriteDataSection(pb, neoXFileDataSectionType.CTBSystemUpdate);
        }
        private neoXFileDataSection WriteCTBBootloader(EncodeTransfer et)
        {
            if(!ctbBootloader.IsWriteFile()) return null;
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            ctbBootloader.Write(pb, et);
            return WriteDataSection(pb, neoXFileDataSectionType.CTBBootLoaderUpdate);
        }
        private neoXFileDataSection WriteIFBSys(EncodeTransfer et)
        {
            if(!ifbSys.IsWriteFile()) return null;
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            ifbSys.Write(pb, et);
            return WriteDataSection(pb, neoXFileDataSectionType.IFBSystemUpdate);
        }
        private neoXFileDataSection WriteSPMApp(EncodeTransfer et)
        {
            if(!spmApp.IsWriteFile()) return null;
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            spmApp.Write(pb, et);
            return WriteDataSection(pb, neoXFileDataSectionType.SPM);
        }
        /// <summary>
        /// Each added APK becomes its own APK section, read back one by one into addApp by
        /// ReadAddAPK.
        /// </summary>
        private neoXFileDataSection WriteAddApp(neoXAPKFile apkf, EncodeTransfer et)
        {
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            apkf.Write(pb, et);
            return WriteDataSection(pb, neoXFileDataSectionType.APK);
        }
        private neoXFileDataSection WriteVoice(EncodeTransfer et)
        {
            if(!voiceManager.IsWriteFile()) return null;
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            voiceManager.Write(pb, et);
            return WriteDataSection(pb, neoXFileDataSectionType.Voice);
        }
        private neoXFileDataSection WriteComNumberRing(EncodeTransfer et)
        {
            if (!comNumberRingManager.IsWriteFile()) return null;
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            comNumberRingManager.Write(pb, et);
            return WriteDataSection(pb, neoXFileDataSectionType.CommonNumberRing);
        }
        private neoXFileDataSection WriteTeltavikItem(EncodeTransfer et)
        {
            if (!fa4ItemManager.IsWriteFile()) return null;
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            fa4ItemManager.Write(pb, et);
            return WriteDataSection(pb, neoXFileDataSectionType.FA4Item);
        }
        private neoXFileDataSection WriteTeltavikFont(EncodeTransfer et)
        {
            if (!fa4FontManager.IsWriteFile()) return null;
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            fa4FontManager.Write(pb, et);
            return WriteDataSection(pb, neoXFileDataSectionType.FA4Font);
        }
        private neoXFileDataSection WriteAutoFont(EncodeTransfer et)
        {
            if (!autoFontManager.IsWriteFile()) return null;
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            autoFontManager.Write(pb, et);
            return WriteDataSection(pb, neoXFileDataSectionType.AutoFontManager);
        }

        private neoXFileDataSection WriteHighLightPrint(EncodeTransfer et)
        {
            if (!highLightPrintManager.IsWriteFile()) return null;
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            highLightPrintManager.Write(pb, et);
            return WriteDataSection(pb, neoXFileDataSectionType.HighLightPrint);
        }

        private neoXFileDataSection WriteTeltavikLog(EncodeTransfer et)
        {
            if (!fa4LogManager.IsWriteFile()) return null;
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            fa4LogManager.Write(pb, et);
            return WriteDataSection(pb, neoXFileDataSectionType.FA4Log);
        }

        private neoXFileDataSection WriteFileControl(EncodeTransfer et)
        {
            if (!fileControlManager.IsWriteFile()) return null;
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            fileControlManager.Write(pb, et);
            return WriteDataSection(pb, neoXFileDataSectionType.FileControl);
        }

        private neoXFileDataSection WriteKeepInput(EncodeTransfer et)
        {
            if(!keepInputManager.IsWriteFile()) return null;
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            keepInputManager.Write(pb, et);
            return WriteDataSection(pb, neoXFileDataSectionType.KeepInput);
        }

        private neoXFileDataSection WriteFreeFile(neoXFreeFile ff, EncodeTransfer et)
        {
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            ff.Write(pb, et);
            return WriteDataSection(pb, neoXFileDataSectionType.FreeFile);
        }

        private neoXFileDataSection WritePresetSet(EncodeTransfer et)
        {
            if(!presetSetManager.IsWriteFile()) return null;
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            presetSetManager.Write(pb, et);
            return WriteDataSection(pb, neoXFileDataSectionType.PresetSet);
        }

        private neoXFileDataSection WritePresetGroup(EncodeTransfer et)
        {
            if (!presetGroupManager.IsWriteFile()) return null;
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            presetGroupManager.Write(pb, et);
            return WriteDataSection(pb, neoXFileDataSectionType.PresetGroup);
        }

        private neoXFileDataSection WriteImage(EncodeTransfer et)
        {
            if (!imageManager.IsWriteFile()) return null;
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            imageManager.Write(pb, et);
            return WriteDataSection(pb, neoXFileDataSectionType.Image);
        }

        /// <summary>
        /// fontManager is stored under the WindowsFont type, which the reader maps back to
        /// ReadFont.
        /// </summary>
        private neoXFileDataSection WriteFont(EncodeTransfer et)
        {
            if(!fontManager.IsWriteFile()) return null;
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            fontManager.Write(pb, et);
            return WriteDataSection(pb, neoXFileDataSectionType.WindowsFont);
        }

        private neoXFileDataSection WriteLabel(neoXLabel lbl, EncodeTransfer et)
        {
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            lbl.Write(pb, et);
            return WriteDataSection(pb, neoXFileDataSectionType.Label);
        }

        private neoXFileDataSection WritePrinterData(EncodeTransfer et)
        {
            if (!printerData.IsWriteFile()) return null;
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            printerData.Write(pb, et);
            return WriteDataSection(pb, neoXFileDataSectionType.PrinterData);
        }

        private neoXFileDataSection WritePartnerData(EncodeTransfer et)
        {
            if (!partnerData.IsWriteFile()) return null;
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            partnerData.Write(pb, et);
            return WriteDataSection(pb, neoXFileDataSectionType.PartnerData);
        }

        /// <summary>
        /// logManager is stored under the MaintLog type and read back by ReadMaintLog.
        /// </summary>
        private neoXFileDataSection WriteLog(EncodeTransfer et)
        {
            if (!logManager.IsWriteFile()) return null;
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            logManager.Write(pb, et);
            return WriteDataSection(pb, neoXFileDataSectionType.MaintLog);
        }

        private neoXFileDataSection WriteMenu(EncodeTransfer et)
        {
            if (!menuManager.IsWriteFile()) return null;
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            menuManager.Write(pb, et);
            return WriteDataSection(pb, neoXFileDataSectionType.Menu);
        }

        /// <summary>
        /// Each setting is serialized alone as one Option section, which is why ReadSetting reads
        /// one neoXSetting per section.
        /// </summary>
        private neoXFileDataSection WriteSetting(neoXSetting setting, EncodeTransfer et)
        {
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            setting.Write(pb, et);
            return WriteDataSection(pb, neoXFileDataSectionType.Option);
        }

        private neoXFileDataSection WriteDataSystem(EncodeTransfer et)
        {
            if (!dataSystemManager.IsWriteFile()) return null;
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            dataSystemManager.Write(pb, et);
            return WriteDataSection(pb, neoXFileDataSectionType.DataSystem);
        }

        private neoXFileDataSection WriteDepartment(EncodeTransfer et)
        {
            if (!departmentManager.IsWriteFile()) return null;
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            departmentManager.Write(pb, et);
            return WriteDataSection(pb, neoXFileDataSectionType.Department);
        }

        private neoXFileDataSection WriteArea(EncodeTransfer et)
        {
            if (!areaManager.IsWriteFile()) return null;
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            areaManager.Write(pb, et);
            return WriteDataSection(pb, neoXFileDataSectionType.Area);
        }

        private neoXFileDataSection WriteTable(neoXTable tbl, EncodeTransfer et)
        {
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            tbl.Write(pb, et);
            return WriteDataSection(pb, neoXFileDataSectionType.Table);
        }

        private neoXFileDataSection WritePreset(neoXPreset pst, EncodeTransfer et)
        {
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            pst.Write(pb, et);
            return WriteDataSection(pb, neoXFileDataSectionType.Preset);
        }

        /// <summary>
        /// The only writer that passes a count other than 1; ReadLayout hands that count back to
        /// neoXLayout.Read.
        /// </summary>
        private neoXFileDataSection WriteLayout(neoXLayout lyt, EncodeTransfer et)
        {
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            lyt.Write(pb, et);
            return WriteDataSection(pb, neoXFileDataSectionType.Layout, lyt.GetWriteDataCount());
        }

        private neoXFileDataSection WriteHeaderEx(EncodeTransfer et)
        {
            if (!headerEx.IsWriteFile()) return null;
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            headerEx.Write(pb, et);
            return WriteDataSection(pb, neoXFileDataSectionType.HeaderEx);
        }

        /// <summary>
        /// Wraps a filled buffer in a section with the given type and count. The bytes are taken
        /// out before the buffer is disposed, and disposal here means callers must not use pb after
        /// this returns. A null buffer yields null, which AddDataSection then skips.
        /// </summary>
        private neoXFileDataSection WriteDataSection(PartnerBuffer pb, neoXFileDataSectionType t, int dataCount = 1)
        {
            if (pb == null) return null;
            neoXFileDataSection file = new neoXFileDataSection();

            file.header.dataType = t;
            file.header.dataCount = dataCount;
            file.data = pb.ReadByteArray();
            pb.Dispose();
            return file;
        }

        /// <summary>
        /// Returns a header filled with fixed defaults; only the fileId depends on the argument.
        /// WriteToNeoXFile overwrites userVersion, introduceText, printerDataVersion,
        /// partnerDataVersion and partnerVerString afterwards, so the version strings here apply
        /// only to callers that use the header as returned.
        /// </summary>
        public static neoXFileHeader MakeFileHeader(bool isTmpFile = false)
        {
            neoXFileHeader header = new neoXFileHeader();
            header.fileId = isTmpFile ? "NeoXTemp" : "NeoXData";
            header.userVersion = 1;
            // The partner version comes from the program's constant rather than from this object's
            // fields.
            header.partnerVersion = MainConst.verString;
            header.fileType = 0;
            header.dpiInfor = 300;
            header.introduceText = "";
            header.printerDataVersion = "0.01";
            header.printerVersionString = "";
            header.partnerDataVersion = "0.1.0.0";
            header.partnerVerString = "";
            header.printerWidth = 2;
            header.dataSystem = DataSystemEnum.Std;
            return header;
        }

        /// <summary>
        /// Converts neo7 data into this object after Init clears all collections and managers. For
        /// example, with fileSys Std and two neo7 layouts, a normal one and a Discount one with id
        /// 7, the result has one data system with id 1, two layouts tagged Std and None, and
        /// presets starting with one preset whose layoutId is 7. These discount presets are added
        /// in the layout loop, so they come before the converted neo7 presets.
        /// </summary>
        public void FromNeo7Data(neo7Data neo7Data)
        {
            Init();
            // Stays None unless the neo7 file system is Std; layouts, tables, images, preset
            // groups and preset sets below are all tagged with this value.
            var defaultDS = DataSystemEnum.None;
            if (neo7Data.fileSys == neo7FileEnum.Std)
            {//DS_Standardを追加
                neoXDataSystem ds = new neoXDataSystem();
                ds.caption = PartnerRes.DataSystemStd;
                ds.isMultiDepartment = false;
                ds.type = DataSystemType.Layout;
                // The data system added here always gets id 1, because Init has just emptied
                // dataSystemManager.
                ds.id = 1;
                defaultDS = DataSystemEnum.Std;
                dataSystemManager.systems.Add(ds);
            }
            foreach (var item in neo7Data.layouts)
            {
                neoXLayout lyt = new neoXLayout();
                lyt.FromNeo7Layout(item);
                layouts.Add(lyt);
                lyt.header.dataSystem = defaultDS;
                // Only the first inner layout's type is checked; indexing [0] requires every neo7
                // layout entry to hold at least one inner layout. A Discount layout gets a preset
                // that only carries its layout id, and its data system is reset to None after the
                // default was set above.
                if (item.layouts[0].header.type == LayoutType.Discount)
                {
                    neoXPreset pt = new neoXPreset();
                    pt.layoutId = (int)item.layouts[0].header.id;
                    presets.Add(pt);
                    lyt.header.dataSystem = DataSystemEnum.None;
                }
            }
            foreach (var item in neo7Data.presets)
            {
                neoXPreset pst = new neoXPreset();
                pst.FromNeo7Preset(item, neo7Data.indexManager);
                presets.Add(pst);
            }
            foreach (var item in neo7Data.labels)
            {
                neoXLabel lbl = new neoXLabel();
                lbl.FromNeo7Label(item);
                labels.Add(lbl);
            }
            foreach (var item in neo7Data.tables)
            {
                // None and Scroll tables are dropped entirely, so the converted table count can be
                // lower than the neo7 count.
                if (item.header.type == TableType.None || item.header.type == TableType.Scroll) continue;
                neoXTable tbl = new neoXTable();
                tbl.FromNeo7Table(item);
                tables.Add(tbl);
                // The type set by FromNeo7Table is overridden for these two reserved ids; at most
                // one of the two checks can match a given table.
                if (item.header.id == 65535u)
                {
                    //店舗テーブル
                    tbl.header.type = NeoXTableType.Store;
                }
                if (item.header.id == 65534u)
                {//消費税テーブル
                    tbl.header.type = NeoXTableType.Tax;
                }
                // Applied to every converted table, including the Store and Tax ones.
                tbl.header.dataSystemId = defaultDS;
            }
            foreach (var item in neo7Data.fontManager.fonts)
            {
                neoXFont font = new neoXFont();
                font.FromNeo7Font(item);
                fontManager.fonts.Add(font);
            }
            // These three managers receive defaultDS so their converted entries carry the same
            // data system tag as the layouts and tables.
            imageManager.FromNeo7ImageManager(neo7Data.imageManager, defaultDS);
            presetGroupManager.FromNeo7PresetGroupManager(neo7Data.presetGroupManager, defaultDS);
            presetSetManager.FromNeo7PresetSetManager(neo7Data.presetSetManager, defaultDS);
            logManager.FromNeo7LogManager(neo7Data.logManager);
            keepInputManager.FromNeo7KeepInputManager(neo7Data.keepInputManager);
            highLightPrintManager.FromNeo7HighLightPrintManager(neo7Data.highLightPrintManager);
            comNumberRingManager.FromNeo7ComNumberRingManager(neo7Data.comNumberRingManager);
            partnerData.FromNeo7PartnerData(neo7Data.partnerData);
            // Copied rather than shared, so later edits to this object's neo7Setting do not change
            // the neo7Data passed in.
            neo7Setting = neo7Data.setting.Copy();
            presetNoLength = neo7Data.presetNoLength;
            introduceText = neo7Data.introduceText;
            ftpLPFileName = neo7Data.ftpLPFileName;
            ftpLPFileNameStyle = neo7Data.ftpLPFileNameStyle;
            printerFTPMode = neo7Data.printerFTPMode;
            layoutFTPColumnHeader = neo7Data.layoutFTPColumnHeader;
            layoutFTPMode = neo7Data.layoutFTPMode;
            isEnableEditPreset = neo7Data.isEnableEditPreset;

            // Marks the object as converted; ReadFromNeoXFile never sets this flag.
            isFromNeo7 = true;

            isTmpFile = neo7Data.fileType == neo7FileType.Temp;
        }

        /// <summary>
        /// Sets both out values to null, so any caller must handle a null neo7Data and a null
        /// msgList.
        /// </summary>
        public void ToNeo7Data(out neo7Data neo7Data, out List<string> msgList)
        {
            neo7Data = null;
            msgList = null;
        }

        /// <summary>
        /// The body does nothing, so the target object is left unchanged.
        /// </summary>
        public void CopyTo(neoXData data)
        {
        }

        /// <summary>
        /// Returns null, so callers receive no copy from this method.
        /// </summary>
        public neoXData Copy()
        {
            return null;
        }

        /// <summary>
        /// Equality, hashing and text all defer to the base class, so Equals and GetHashCode stay
        /// consistent with each other.
        /// </summary>
        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return base.ToString();
        }

        /// <summary>
        /// ndata の内容を全て pdata にマージする。取り込んだオブジェクトは undoObjs に返す
        /// </summary>
        public static void MergPartnerbData(PartnerData pdata, PartnerData ndata, EncodeTransfer et, out List<IUndoData> undoObjs, List<string> infoMsgs = null)
        {
            // The context receives ndata first and pdata second, along with the encoder and the
            // optional info message list.
            MainFormNeoXMethod.FileEdit.ImportContext ctx = new MainFormNeoXMethod.FileEdit.ImportContext(ndata, pdata, et, -1, infoMsgs);
            // Taken before Import runs, so the caller's list is the context's own list and sees
            // whatever the import adds to it.
            undoObjs = ctx.undoObjs;
            ctx.Import(null);
        }
    }
}

/*
 * Holds the contents of a neo7 file decoded into layouts, presets, labels, tables and a set of
 * manager objects. ReadFromNeo7File takes a neo7File whose sections are still raw bytes, copies
 * values from its header, and hands each section to a reader chosen by the section type. It reads
 * in three passes over the same sections: everything else first, then presets, then partner data.
 * While it runs, the shared static VarToByte.DataEndian is big-endian, and it is set to
 * little-endian before the method returns. The nested ToNeoXDataCheck inspects a loaded instance
 * and returns a message for the features it flags, or an empty string.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows;

namespace neoXPartner
{
    /// <summary>
    /// neo7 版パートナーデータクラス
    /// 
    /// neo7 ファイルの内容を読み込む
    /// </summary>
    public class neo7Data : PrinterData
    {
        /// <summary>
        /// Static checks run on an already loaded neo7Data; each check returns a message, or an
        /// empty string when it finds nothing.
        /// </summary>
        public class ToNeoXDataCheck
        {
            /// <summary>
            /// Runs the checks in a fixed order and returns the first non-empty message, so a
            /// temporary table is reported even when a discount barcode would also be flagged; an
            /// empty string means nothing was found.
            /// </summary>
            public static string CheckAll(neo7Data data)
            {
                string ret = CheckTableLayoutTmpData(data);
                if (!string.IsNullOrEmpty(ret)) return ret;
                ret = CheckDiscBarcodeChildrenItem(data);
                if (!string.IsNullOrEmpty(ret)) return ret;

                return "";
            }

            /// <summary>
            /// レイアウトテーブル一時データの確認
            /// </summary>
            /// <param name="data"></param>
            /// <returns></returns>
            static string CheckTableLayoutTmpData(neo7Data data)
            {
                bool isNowTmp = false;
                // One table whose header has isTempTable set is enough; the loop stops at the
                // first one.
                foreach (neo7Table table in data.tables)
                {
                    if (table.header.isTempTable)
                    {
                        isNowTmp = true;
                        break;
                    }
                }
                if (isNowTmp)
                {
                    return "レイアウトテーブル機能を未対応バージョンです。バージョンアップして確認してください。";
                }
                return "";
            }

            /// <summary>
            /// 値下げ値上げバーコードの子要素アイテムの確認
            /// </summary>
            /// <param name="data"></param>
            /// <returns></returns>
            static string CheckDiscBarcodeChildrenItem(neo7Data data)
            {
                // Walks every layout, then its child layouts, then their items, and returns as
                // soon as one item matches.
                foreach (neo7Layout lyt in data.layouts)
                {
                    foreach (neo7ChildLayout clyt in lyt.layouts)
                    {
                        // Only child layouts of type Discount are checked; items in other layouts
                        // are never looked at.
                        if (clyt.header.type != LayoutType.Discount) continue;
                        foreach (neo7ItemBase item in clyt.items)
                        {
                            // Items of other classes give null here and are skipped.
                            neo7DiscountItem discItem = item as neo7DiscountItem;
                            if (discItem != null)
                            {
                                if (discItem.type == DiscountItemType.Barcode)
                                {
                                    neo7DiscountItem.DiscBarcode discBarcode = discItem.barcode;
                                    // The barcode's children are copied into a list so that
                                    // IndexOf can be used; the codes must match exactly, including
                                    // case.
                                    List<string> strs = new List<string>(discBarcode.children);
                                    // Z007 and Z008 are tested before Z009, so an item that holds
                                    // both Z008 and Z009 returns the first message only.
                                    if (strs.IndexOf("Z007") >= 0 || strs.IndexOf("Z008") >= 0)
                                    {
                                        return "値下げの期限機能を未対応バージョンです。バージョンアップして確認してください。";
                                    }
                                    else if (strs.IndexOf("Z009") >= 0)
                                    {
                                        return "値下げ継承機能を未対応バージョンです。バージョンアップして確認してください。";
                                    }
                                }
                            }
                        }
                    }
                }

                return "";
            }
        }

        // neoFile 値
        public neo7FileEnum fileSys = neo7FileEnum.Std;
        /// <summary>
        /// The type of file read, copied from the file header on each load.
        /// </summary>
        public neo7FileType fileType = neo7FileType.Normal;

        /// <summary>
        /// Starts at 5 and is replaced only when a standard (Std) file is read; an FA4 load keeps
        /// the current value.
        /// </summary>
        public int presetNoLength = 5;
        public string userVersion = "";
        public string introduceText = "";

        public byte printerFTPMode = 0;
        public byte layoutFTPMode = 0;
        /// <summary>
        /// Becomes true only when the header byte is exactly 1; any other value, including 2, gives
        /// false.
        /// </summary>
        public bool layoutFTPColumnHeader = false;

        public byte ftpLPFileNameStyle = 0;
        public string ftpLPFileName = "";

        /// <summary>
        /// Filled from the header's updatePartData flag.
        /// </summary>
        public bool isEnableEditPreset = false;

        public neo7DataVersion verion = new neo7DataVersion();

        // neo7 形式のデータ
        public List<neo7Layout> layouts = new List<neo7Layout>();      // レイアウトデータ
        /// <summary>
        /// These lists are filled section by section: each Layout, Label or Table section adds one
        /// entry.
        /// </summary>
        public List<neo7Preset> presets = new List<neo7Preset>();      // プリセットラベルデータ
        public List<neo7Label> labels = new List<neo7Label>();         // ラベルデータ
        /// <summary>
        /// Each manager below reads all sections of its type into a single instance.
        /// </summary>
        public neo7ImageManager imageManager = new neo7ImageManager();
        public List<neo7Table> tables = new List<neo7Table>();         // テーブルデータ
        public neo7FontManager fontManager = new neo7FontManager();
        public neo7PresetGroupManager presetGroupManager = new neo7PresetGroupManager();    // プリセット群名データ
        public neo7PresetSetManager presetSetManager = new neo7PresetSetManager();    // プリセットセット欄データ
        public neo7PresetIndexManager indexManager = new neo7PresetIndexManager();  // プリセットインデックスデータ
        public neo7ViewImageManager vimgManager = new neo7ViewImageManager();      // Viewイメージデータ
        public neo7LogManager logManager = new neo7LogManager();                // ログデータ
        public neo7Setting setting = new neo7Setting();                 // 設定データ
        public neo7KeepInputManager keepInputManager = new neo7KeepInputManager();        // プリセット履歴保存設定データ
        public neo7HighLightPrintManager highLightPrintManager = new neo7HighLightPrintManager();  // ハイライトプリントデータ
        public neo7ComNumberRingManager comNumberRingManager = new neo7ComNumberRingManager();   // 共通装飾リングデータ
        public neo7PartnerData partnerData = new neo7PartnerData();               // パートナーData

        /// <summary>
        /// neo7 データの読み込み処理
        /// </summary>
        /// <param name="file"></param>
        /// <param name="et"></param>
        public void ReadFromNeo7File(neo7File file, EncodeTransfer et)
        {
            // データの格納方法をビッグエンディアンに変更
            VarToByte.DataEndian = DataEndian.BigEndian;

            // クリア処理
            layouts.Clear();
            presets.Clear();
            labels.Clear();
            // Managers are replaced with new instances rather than cleared. logManager,
            // vimgManager and indexManager are not replaced here and keep their current instances.
            imageManager = new neo7ImageManager();
            tables.Clear();
            fontManager = new neo7FontManager();
            presetGroupManager = new neo7PresetGroupManager();
            presetSetManager = new neo7PresetSetManager();
            setting = new neo7Setting();
            keepInputManager = new neo7KeepInputManager();
            highLightPrintManager = new neo7HighLightPrintManager();
            comNumberRingManager = new neo7ComNumberRingManager();
            partnerData = new neo7PartnerData();

            // A null file leaves the object with emptied data but keeps the previous fileSys and
            // header values. The endian setting is restored before the method returns.
            if (file == null)
            {
                VarToByte.DataEndian = DataEndian.LittleEndian;
                return;
            }

            // These come from the file object on every non-null load, for both Std and FA4.
            fileSys = file.fileSys;
            fileType = file.header.fileType;

            // Header values are copied only for Std files; for other file systems the fields from
            // the previous load stay as they were.
            if (fileSys == neo7FileEnum.Std)
            {
                // The cast depends on neo7File.Read having stored a neo7StdFileHeader when it
                // found the Std file system.
                neo7StdFileHeader stdFileHeader = (neo7StdFileHeader)file.header;

                this.presetNoLength = (int)stdFileHeader.presetNoLength;

                userVersion = stdFileHeader.userVersion;

                introduceText = stdFileHeader.introduceText;

                ftpLPFileName = stdFileHeader.ftpLPFileName;
                ftpLPFileNameStyle = stdFileHeader.ftpLPFileNameStyle;
                printerFTPMode = stdFileHeader.printerFTPMode;
                layoutFTPMode = stdFileHeader.layoutFTPMode;

                layoutFTPColumnHeader = stdFileHeader.layoutFTPColumnHeader == 1;

                isEnableEditPreset = stdFileHeader.updatePartData;
            }


            //
            // データセクション単位で処理を振り分け
            //

            foreach (neo7FileDataSection dataSec in file.dataSecs)
            {
                // Each section's bytes get their own buffer, which is disposed after the reader
                // returns; sections whose type has no case are skipped.
                PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer(dataSec.data);
                switch (dataSec.header.dataType)
                {
                    case neo7FileDataSectionType.Layout:
                        // Layout is the only section type whose reader also gets the dataCount
                        // from the section header.
                        ReadLayout(buffer, et, (int)dataSec.header.dataCount);
                        break;
                    case neo7FileDataSectionType.Image:
                        ReadImage(buffer, et);
                        break;
                    case neo7FileDataSectionType.Label:
                        ReadLabel(buffer, et);
                        break;
                    case neo7FileDataSectionType.Table:
                        ReadTable(buffer, et);
                        break;
                    case neo7FileDataSectionType.WindowsFont:
                        ReadFont(buffer, et);
                        break;
                    case neo7FileDataSectionType.PresetGroup:
                        ReadPresetGroup(buffer, et);
                        break;
                    case neo7FileDataSectionType.PresetSet:
                        ReadPresetSet(buffer, et);
                        break;
                    case neo7FileDataSectionType.PresetIndex:
                        ReadPresetIndex(buffer, et);
                        break;
                    case neo7FileDataSectionType.PrinterData:
                        // PrinterData sections are read into vimgManager.
                        ReadPrinterData(buffer, et);
                        break;
                    case neo7FileDataSectionType.MaintLog:
                        ReadLog(buffer, et);
                        break;
                    case neo7FileDataSectionType.Setting:
                        ReadSetting(buffer, et);
                        break;
                    case neo7FileDataSectionType.KeepInput:
                        ReadKeepInput(buffer, et);
                        break;
                    case neo7FileDataSectionType.HighLightPrint:
                        ReadHighLightPrint(buffer, et);
                        break;
                    case neo7FileDataSectionType.CommonNumberRing:
                        ReadComNumberRing(buffer, et);
                        break;
                }
                buffer.Dispose();
            }

            // プリセットラベル値はプリセットセット定義を使用し、プリセットセット定義情報はRFIDレイアウトを使用するため
            foreach (neo7FileDataSection dataSec in file.dataSecs)
            {
                // The second pass reads Preset sections only, after the preset set definitions and
                // layouts from the first pass are loaded.
                PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer(dataSec.data);
                switch (dataSec.header.dataType)
                {
                    case neo7FileDataSectionType.Preset:
                        // Unlike the other readers, ReadPreset takes no EncodeTransfer.
                        ReadPreset(buffer);
                        break;
                }
                buffer.Dispose();
            }

            // パートナーData
            foreach (neo7FileDataSection dataSec in file.dataSecs)
            {
                // The third pass reads PartnerData sections last, after every other kind of
                // section is in place.
                PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer(dataSec.data);
                switch (dataSec.header.dataType)
                {
                    case neo7FileDataSectionType.PartnerData:
                        ReadPartnerData(buffer);
                        break;
                }
                buffer.Dispose();
            }

            // データの格納方式を戻しておく
            VarToByte.DataEndian = DataEndian.LittleEndian;

            // サイズ可変の日付時刻アイテムデータ値をファイル種類で設定変更
            layouts.ForEach(delegate (neo7Layout lyt)
            {
                // Runs after the byte order is set back to little-endian and goes over every item
                // in every child layout of every layout.
                lyt.layouts.ForEach(delegate (neo7ChildLayout clyt)
                {
                    clyt.items.ForEach(delegate (neo7ItemBase item)
                    {
                        neo7DateTimeItem dtItem = item as neo7DateTimeItem;
                        if (dtItem != null)
                        {
                            // Only items with isAdjust set are changed; for a file system that is
                            // neither Std nor FA4, adjustLength keeps the value read from the
                            // file.
                            if (dtItem.isAdjust)
                            {
                                // neo7 の場合は 3, FA4 の場合は 4
                                if (fileSys == neo7FileEnum.Std)
                                {
                                    // For example, an adjustable date/time item in an .lp7 file
                                    // ends with adjustLength 3, whatever value the section held.
                                    dtItem.adjustLength = 3;
                                }
                                else if (fileSys == neo7FileEnum.FA4)
                                {
                                    dtItem.adjustLength = 4;
                                }
                            }
                        }
                    });
                });
            });
        }

        /// <summary>
        /// Partner data is read without an EncodeTransfer.
        /// </summary>
        private void ReadPartnerData(PartnerBuffer buffer)
        {
            partnerData.Read(buffer);
        }

        private void ReadComNumberRing(PartnerBuffer buffer, EncodeTransfer et)
        {
            comNumberRingManager.Read(buffer, et);
        }

        private void ReadHighLightPrint(PartnerBuffer buffer, EncodeTransfer et)
        {
            highLightPrintManager.Read(buffer, et);
        }

        private void ReadKeepInput(PartnerBuffer buffer, EncodeTransfer et)
        {
            keepInputManager.Read(buffer, et);
        }

        private void ReadSetting(PartnerBuffer buffer, EncodeTransfer et)
        {
            setting.Read(buffer, et);
        }

        private void ReadLog(PartnerBuffer buffer, EncodeTransfer et)
        {
            logManager.Read(buffer, et);
        }

        private void ReadPrinterData(PartnerBuffer buffer, EncodeTransfer et)
        {
            // Despite the section name, the bytes go to the view image manager.
            vimgManager.Read(buffer, et);
        }

        private void ReadPresetIndex(PartnerBuffer buffer, EncodeTransfer et)
        {
            indexManager.Read(buffer, et);
        }

        private void ReadPresetSet(PartnerBuffer buffer, EncodeTransfer et)
        {
            presetSetManager.Read(buffer, et);
        }

        private void ReadPresetGroup(PartnerBuffer buffer, EncodeTransfer et)
        {
            presetGroupManager.Read(buffer, et);
        }

        private void ReadFont(PartnerBuffer buffer, EncodeTransfer et)
        {
            fontManager.Read(buffer, et);
        }

        private void ReadTable(PartnerBuffer buffer, EncodeTransfer et)
        {
            // Every Table section creates a new neo7Table, so a file with three Table sections
            // gives three entries in tables.
            neo7Table table = new neo7Table();
            table.Read(buffer, et);
            this.tables.Add(table);
        }

        private void ReadLabel(PartnerBuffer buffer, EncodeTransfer et)
        {
            neo7Label label = new neo7Label();
            label.Read(buffer, et);
            this.labels.Add(label);
        }

        private void ReadPreset(PartnerBuffer buffer)
        {
            neo7Preset preset = new neo7Preset();
            preset.Read(buffer);
            this.presets.Add(preset);
        }

        private void ReadLayout(PartnerBuffer buffer, EncodeTransfer et, int dataCount)
        {
            // The layout reader gets the section's dataCount, so that it can know how many records
            // the section holds.
            neo7Layout layout = new neo7Layout();
            layout.Read(buffer, et, dataCount);
            this.layouts.Add(layout);
        }

        private void ReadImage(PartnerBuffer buffer, EncodeTransfer et)
        {
            imageManager.Read(buffer, et);
        }
    }

    public class neo7DataVersion
    {
    }
}

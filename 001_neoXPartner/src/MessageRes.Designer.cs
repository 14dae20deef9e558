namespace neoXPartner {
    using System;
    
    
    /// <summary>
    ///   文字列などをローカライズするための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder が StronglyTypedResourceBuilder
    // クラスを使用して ResGen または Visual Studio のようなツールから自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class MessageRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal MessageRes() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("neoXPartner.MessageRes", typeof(MessageRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての resource 検索に対する
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AddImageAlreadyExist {
            get {
                return ResourceManager.GetString("AddImageAlreadyExist", resourceCulture);
            }
        }
        
        internal static string AddImageCountMaxError {
            get {
                return ResourceManager.GetString("AddImageCountMaxError", resourceCulture);
            }
        }
        
        internal static string AffirmRemoveLabelBackImage {
            get {
                return ResourceManager.GetString("AffirmRemoveLabelBackImage", resourceCulture);
            }
        }
        
        internal static string AffirmSaveDataFile {
            get {
                return ResourceManager.GetString("AffirmSaveDataFile", resourceCulture);
            }
        }
        
        internal static string AffirmSaveEmptyPresetNoData {
            get {
                return ResourceManager.GetString("AffirmSaveEmptyPresetNoData", resourceCulture);
            }
        }
        
        internal static string AffirmSendEmptyPresetNoData {
            get {
                return ResourceManager.GetString("AffirmSendEmptyPresetNoData", resourceCulture);
            }
        }
        
        internal static string AutoRecovedFile {
            get {
                return ResourceManager.GetString("AutoRecovedFile", resourceCulture);
            }
        }
        
        internal static string AutoSaveTimeRangeError {
            get {
                return ResourceManager.GetString("AutoSaveTimeRangeError", resourceCulture);
            }
        }
        
        internal static string AutoSetDataLength {
            get {
                return ResourceManager.GetString("AutoSetDataLength", resourceCulture);
            }
        }
        
        internal static string AutoSetDataLengthEmpty {
            get {
                return ResourceManager.GetString("AutoSetDataLengthEmpty", resourceCulture);
            }
        }
        
        internal static string AutoSetNoError {
            get {
                return ResourceManager.GetString("AutoSetNoError", resourceCulture);
            }
        }
        
        internal static string BarcodeHriSplitError {
            get {
                return ResourceManager.GetString("BarcodeHriSplitError", resourceCulture);
            }
        }
        
        internal static string BarcodeSetEnd {
            get {
                return ResourceManager.GetString("BarcodeSetEnd", resourceCulture);
            }
        }
        
        internal static string ChangeNonpluChildItemDatalen {
            get {
                return ResourceManager.GetString("ChangeNonpluChildItemDatalen", resourceCulture);
            }
        }
        
        internal static string CheckErrorBeforeSend {
            get {
                return ResourceManager.GetString("CheckErrorBeforeSend", resourceCulture);
            }
        }
        
        internal static string CheckItemDataFormatError {
            get {
                return ResourceManager.GetString("CheckItemDataFormatError", resourceCulture);
            }
        }
        
        internal static string CheckItemDataLength {
            get {
                return ResourceManager.GetString("CheckItemDataLength", resourceCulture);
            }
        }
        
        internal static string CheckItemDataNumberOnly {
            get {
                return ResourceManager.GetString("CheckItemDataNumberOnly", resourceCulture);
            }
        }
        
        internal static string CheckItemDataNumberRangError {
            get {
                return ResourceManager.GetString("CheckItemDataNumberRangError", resourceCulture);
            }
        }
        
        internal static string CheckItemOutLabel {
            get {
                return ResourceManager.GetString("CheckItemOutLabel", resourceCulture);
            }
        }
        
        internal static string CheckItemPrintSizeEnd {
            get {
                return ResourceManager.GetString("CheckItemPrintSizeEnd", resourceCulture);
            }
        }
        
        internal static string CheckItemPrintSizeStop {
            get {
                return ResourceManager.GetString("CheckItemPrintSizeStop", resourceCulture);
            }
        }
        
        internal static string CheckItemTableData {
            get {
                return ResourceManager.GetString("CheckItemTableData", resourceCulture);
            }
        }
        
        internal static string CheckPresetAlreadExist {
            get {
                return ResourceManager.GetString("CheckPresetAlreadExist", resourceCulture);
            }
        }
        
        internal static string CheckPresetNo {
            get {
                return ResourceManager.GetString("CheckPresetNo", resourceCulture);
            }
        }
        
        internal static string CheckPrintWidthBeforeSave {
            get {
                return ResourceManager.GetString("CheckPrintWidthBeforeSave", resourceCulture);
            }
        }
        
        internal static string CheckPrintWidthBeforeSend {
            get {
                return ResourceManager.GetString("CheckPrintWidthBeforeSend", resourceCulture);
            }
        }
        
        internal static string CheckSameData {
            get {
                return ResourceManager.GetString("CheckSameData", resourceCulture);
            }
        }
        
        internal static string CheckSameDataEnd {
            get {
                return ResourceManager.GetString("CheckSameDataEnd", resourceCulture);
            }
        }
        
        internal static string ClearRecentFileAffirm {
            get {
                return ResourceManager.GetString("ClearRecentFileAffirm", resourceCulture);
            }
        }
        
        internal static string ClearRecentFileEnd {
            get {
                return ResourceManager.GetString("ClearRecentFileEnd", resourceCulture);
            }
        }
        
        internal static string ComError {
            get {
                return ResourceManager.GetString("ComError", resourceCulture);
            }
        }
        
        internal static string ComLinkPrinterError {
            get {
                return ResourceManager.GetString("ComLinkPrinterError", resourceCulture);
            }
        }
        
        internal static string ComLinkPrinterError2 {
            get {
                return ResourceManager.GetString("ComLinkPrinterError2", resourceCulture);
            }
        }
        
        internal static string CSVFileOpenError {
            get {
                return ResourceManager.GetString("CSVFileOpenError", resourceCulture);
            }
        }
        
        internal static string DataLenError {
            get {
                return ResourceManager.GetString("DataLenError", resourceCulture);
            }
        }
        
        internal static string DataMustFull {
            get {
                return ResourceManager.GetString("DataMustFull", resourceCulture);
            }
        }
        
        internal static string DataSourceCircle {
            get {
                return ResourceManager.GetString("DataSourceCircle", resourceCulture);
            }
        }
        
        internal static string DataSourceFrom {
            get {
                return ResourceManager.GetString("DataSourceFrom", resourceCulture);
            }
        }
        
        internal static string DateTimeLinkLengthMax {
            get {
                return ResourceManager.GetString("DateTimeLinkLengthMax", resourceCulture);
            }
        }
        
        internal static string DateTimeMustBeAdjust {
            get {
                return ResourceManager.GetString("DateTimeMustBeAdjust", resourceCulture);
            }
        }
        
        internal static string DeleteAllItems {
            get {
                return ResourceManager.GetString("DeleteAllItems", resourceCulture);
            }
        }
        
        internal static string DeleteCopyLayoutBarcodeItem {
            get {
                return ResourceManager.GetString("DeleteCopyLayoutBarcodeItem", resourceCulture);
            }
        }
        
        internal static string DeleteCopyLayoutTextItem {
            get {
                return ResourceManager.GetString("DeleteCopyLayoutTextItem", resourceCulture);
            }
        }
        
        internal static string DeleteErrorMsg1 {
            get {
                return ResourceManager.GetString("DeleteErrorMsg1", resourceCulture);
            }
        }
        
        internal static string DeleteErrorMsg2 {
            get {
                return ResourceManager.GetString("DeleteErrorMsg2", resourceCulture);
            }
        }
        
        internal static string DeleteErrorMsg3 {
            get {
                return ResourceManager.GetString("DeleteErrorMsg3", resourceCulture);
            }
        }
        
        internal static string DeleteErrorMsg4 {
            get {
                return ResourceManager.GetString("DeleteErrorMsg4", resourceCulture);
            }
        }
        
        internal static string DeleteErrorMsg5 {
            get {
                return ResourceManager.GetString("DeleteErrorMsg5", resourceCulture);
            }
        }
        
        internal static string DeleteErrorMsg6 {
            get {
                return ResourceManager.GetString("DeleteErrorMsg6", resourceCulture);
            }
        }
        
        internal static string DeleteErrorMsg7 {
            get {
                return ResourceManager.GetString("DeleteErrorMsg7", resourceCulture);
            }
        }
        
        internal static string DeleteErrorMsg8 {
            get {
                return ResourceManager.GetString("DeleteErrorMsg8", resourceCulture);
            }
        }
        
        internal static string DeleteItemAndImage {
            get {
                return ResourceManager.GetString("DeleteItemAndImage", resourceCulture);
            }
        }
        
        internal static string DeleteLayout {
            get {
                return ResourceManager.GetString("DeleteLayout", resourceCulture);
            }
        }
        
        internal static string DeleteTable {
            get {
                return ResourceManager.GetString("DeleteTable", resourceCulture);
            }
        }
        
        internal static string DisableChangeBarDataLen {
            get {
                return ResourceManager.GetString("DisableChangeBarDataLen", resourceCulture);
            }
        }
        
        internal static string DisableChangeBarType {
            get {
                return ResourceManager.GetString("DisableChangeBarType", resourceCulture);
            }
        }
        
        internal static string DisableChangeFieldSize {
            get {
                return ResourceManager.GetString("DisableChangeFieldSize", resourceCulture);
            }
        }
        
        internal static string DisableUnlockDataLen {
            get {
                return ResourceManager.GetString("DisableUnlockDataLen", resourceCulture);
            }
        }
        
        internal static string DiscAffirmDeleteChild {
            get {
                return ResourceManager.GetString("DiscAffirmDeleteChild", resourceCulture);
            }
        }
        
        internal static string DiscBarChildDeleteError {
            get {
                return ResourceManager.GetString("DiscBarChildDeleteError", resourceCulture);
            }
        }
        
        internal static string DiscBarDeleteError {
            get {
                return ResourceManager.GetString("DiscBarDeleteError", resourceCulture);
            }
        }
        
        internal static string DiscCheckPercentPrintSize {
            get {
                return ResourceManager.GetString("DiscCheckPercentPrintSize", resourceCulture);
            }
        }
        
        internal static string DiscCheckPricePrintSize {
            get {
                return ResourceManager.GetString("DiscCheckPricePrintSize", resourceCulture);
            }
        }
        
        internal static string DiscChildBarSameError {
            get {
                return ResourceManager.GetString("DiscChildBarSameError", resourceCulture);
            }
        }
        
        internal static string DiscChildChangeEmpty {
            get {
                return ResourceManager.GetString("DiscChildChangeEmpty", resourceCulture);
            }
        }
        
        internal static string DiscChildDatalenError {
            get {
                return ResourceManager.GetString("DiscChildDatalenError", resourceCulture);
            }
        }
        
        internal static string DiscChildDiscMethodSameError {
            get {
                return ResourceManager.GetString("DiscChildDiscMethodSameError", resourceCulture);
            }
        }
        
        internal static string DiscChildFixEmptyError {
            get {
                return ResourceManager.GetString("DiscChildFixEmptyError", resourceCulture);
            }
        }
        
        internal static string DiscGroupSelectEmptyError {
            get {
                return ResourceManager.GetString("DiscGroupSelectEmptyError", resourceCulture);
            }
        }
        
        internal static string DiscJan13FlagsError1 {
            get {
                return ResourceManager.GetString("DiscJan13FlagsError1", resourceCulture);
            }
        }
        
        internal static string DiscJan13FlagsError2 {
            get {
                return ResourceManager.GetString("DiscJan13FlagsError2", resourceCulture);
            }
        }
        
        internal static string DiscJan8FlagsError {
            get {
                return ResourceManager.GetString("DiscJan8FlagsError", resourceCulture);
            }
        }
        
        internal static string DiscPriceAutoFontHeightError {
            get {
                return ResourceManager.GetString("DiscPriceAutoFontHeightError", resourceCulture);
            }
        }
        
        internal static string DiscPriceDiscvalueError {
            get {
                return ResourceManager.GetString("DiscPriceDiscvalueError", resourceCulture);
            }
        }
        
        internal static string DiscPriceNewvalueError {
            get {
                return ResourceManager.GetString("DiscPriceNewvalueError", resourceCulture);
            }
        }
        
        internal static string DiscUserNoDeleteError {
            get {
                return ResourceManager.GetString("DiscUserNoDeleteError", resourceCulture);
            }
        }
        
        internal static string DiscUserNoError {
            get {
                return ResourceManager.GetString("DiscUserNoError", resourceCulture);
            }
        }
        
        internal static string DiscUserNoInputError {
            get {
                return ResourceManager.GetString("DiscUserNoInputError", resourceCulture);
            }
        }
        
        internal static string DiscUserNoLengthError {
            get {
                return ResourceManager.GetString("DiscUserNoLengthError", resourceCulture);
            }
        }
        
        internal static string FileCanNotAppend {
            get {
                return ResourceManager.GetString("FileCanNotAppend", resourceCulture);
            }
        }
        
        internal static string FileChanged1 {
            get {
                return ResourceManager.GetString("FileChanged1", resourceCulture);
            }
        }
        
        internal static string FileChanged2 {
            get {
                return ResourceManager.GetString("FileChanged2", resourceCulture);
            }
        }
        
        internal static string FileNameNotSurpose {
            get {
                return ResourceManager.GetString("FileNameNotSurpose", resourceCulture);
            }
        }
        
        internal static string FileNotFile {
            get {
                return ResourceManager.GetString("FileNotFile", resourceCulture);
            }
        }
        
        internal static string FileOpenError {
            get {
                return ResourceManager.GetString("FileOpenError", resourceCulture);
            }
        }
        
        internal static string FileReadOnly1 {
            get {
                return ResourceManager.GetString("FileReadOnly1", resourceCulture);
            }
        }
        
        internal static string FileReadOnly2 {
            get {
                return ResourceManager.GetString("FileReadOnly2", resourceCulture);
            }
        }
        
        internal static string FileReadOnly3 {
            get {
                return ResourceManager.GetString("FileReadOnly3", resourceCulture);
            }
        }
        
        internal static string ImageRenameEmptyError {
            get {
                return ResourceManager.GetString("ImageRenameEmptyError", resourceCulture);
            }
        }
        
        internal static string ImageRenameError {
            get {
                return ResourceManager.GetString("ImageRenameError", resourceCulture);
            }
        }
        
        internal static string ImportCSVData {
            get {
                return ResourceManager.GetString("ImportCSVData", resourceCulture);
            }
        }
        
        internal static string ImportCSVData2 {
            get {
                return ResourceManager.GetString("ImportCSVData2", resourceCulture);
            }
        }
        
        internal static string ImportCSVData3 {
            get {
                return ResourceManager.GetString("ImportCSVData3", resourceCulture);
            }
        }
        
        internal static string ImportCSVWizzardEnd {
            get {
                return ResourceManager.GetString("ImportCSVWizzardEnd", resourceCulture);
            }
        }
        
        internal static string ImportLayoutCountError {
            get {
                return ResourceManager.GetString("ImportLayoutCountError", resourceCulture);
            }
        }
        
        internal static string ImportPrintLayoutCountError {
            get {
                return ResourceManager.GetString("ImportPrintLayoutCountError", resourceCulture);
            }
        }
        
        internal static string ImportStoreTableItemRelease {
            get {
                return ResourceManager.GetString("ImportStoreTableItemRelease", resourceCulture);
            }
        }
        
        internal static string ImportTableItemRelease {
            get {
                return ResourceManager.GetString("ImportTableItemRelease", resourceCulture);
            }
        }
        
        internal static string ImportTableNameUsed {
            get {
                return ResourceManager.GetString("ImportTableNameUsed", resourceCulture);
            }
        }
        
        internal static string ItemCaptionEmptyError {
            get {
                return ResourceManager.GetString("ItemCaptionEmptyError", resourceCulture);
            }
        }
        
        internal static string ItemCaptionLengthError {
            get {
                return ResourceManager.GetString("ItemCaptionLengthError", resourceCulture);
            }
        }
        
        internal static string ItemDateFixDataError {
            get {
                return ResourceManager.GetString("ItemDateFixDataError", resourceCulture);
            }
        }
        
        internal static string ItemDateFormatError {
            get {
                return ResourceManager.GetString("ItemDateFormatError", resourceCulture);
            }
        }
        
        internal static string ItemDateFormatLengthError {
            get {
                return ResourceManager.GetString("ItemDateFormatLengthError", resourceCulture);
            }
        }
        
        internal static string ItemPrintSizeBeyongTextBox {
            get {
                return ResourceManager.GetString("ItemPrintSizeBeyongTextBox", resourceCulture);
            }
        }
        
        internal static string ItemSetCompositeChildEmpty {
            get {
                return ResourceManager.GetString("ItemSetCompositeChildEmpty", resourceCulture);
            }
        }
        
        internal static string ItemSetFixNotEmpty {
            get {
                return ResourceManager.GetString("ItemSetFixNotEmpty", resourceCulture);
            }
        }
        
        internal static string ItemSetLinkOffsetError {
            get {
                return ResourceManager.GetString("ItemSetLinkOffsetError", resourceCulture);
            }
        }
        
        internal static string ItemSetLinkParentError {
            get {
                return ResourceManager.GetString("ItemSetLinkParentError", resourceCulture);
            }
        }
        
        internal static string ItemSetMathEmptyItem {
            get {
                return ResourceManager.GetString("ItemSetMathEmptyItem", resourceCulture);
            }
        }
        
        internal static string ItemSetMathSameItem {
            get {
                return ResourceManager.GetString("ItemSetMathSameItem", resourceCulture);
            }
        }
        
        internal static string ItemTimeFixDataError {
            get {
                return ResourceManager.GetString("ItemTimeFixDataError", resourceCulture);
            }
        }
        
        internal static string ItemTimeFormatError {
            get {
                return ResourceManager.GetString("ItemTimeFormatError", resourceCulture);
            }
        }
        
        internal static string ItemTimeFormatLengthError {
            get {
                return ResourceManager.GetString("ItemTimeFormatLengthError", resourceCulture);
            }
        }
        
        internal static string Jan2FlagError {
            get {
                return ResourceManager.GetString("Jan2FlagError", resourceCulture);
            }
        }
        
        internal static string LabelAddNew {
            get {
                return ResourceManager.GetString("LabelAddNew", resourceCulture);
            }
        }
        
        internal static string LabelAddSave {
            get {
                return ResourceManager.GetString("LabelAddSave", resourceCulture);
            }
        }
        
        internal static string LabelCancel {
            get {
                return ResourceManager.GetString("LabelCancel", resourceCulture);
            }
        }
        
        internal static string LabelCaptionEmpty {
            get {
                return ResourceManager.GetString("LabelCaptionEmpty", resourceCulture);
            }
        }
        
        internal static string LabelCaptionLengthError {
            get {
                return ResourceManager.GetString("LabelCaptionLengthError", resourceCulture);
            }
        }
        
        internal static string LabelCaptionUsed {
            get {
                return ResourceManager.GetString("LabelCaptionUsed", resourceCulture);
            }
        }
        
        internal static string LabelContinueSet {
            get {
                return ResourceManager.GetString("LabelContinueSet", resourceCulture);
            }
        }
        
        internal static string LabelDeleteAffirm {
            get {
                return ResourceManager.GetString("LabelDeleteAffirm", resourceCulture);
            }
        }
        
        internal static string LabelDeleted {
            get {
                return ResourceManager.GetString("LabelDeleted", resourceCulture);
            }
        }
        
        internal static string LabelMarginLeftRightWarn {
            get {
                return ResourceManager.GetString("LabelMarginLeftRightWarn", resourceCulture);
            }
        }
        
        internal static string LabelPrintSpeedAC {
            get {
                return ResourceManager.GetString("LabelPrintSpeedAC", resourceCulture);
            }
        }
        
        internal static string LabelPrintSpeedB {
            get {
                return ResourceManager.GetString("LabelPrintSpeedB", resourceCulture);
            }
        }
        
        internal static string LabelRemoveUsingError {
            get {
                return ResourceManager.GetString("LabelRemoveUsingError", resourceCulture);
            }
        }
        
        internal static string LabelRplace {
            get {
                return ResourceManager.GetString("LabelRplace", resourceCulture);
            }
        }
        
        internal static string LabelSaved {
            get {
                return ResourceManager.GetString("LabelSaved", resourceCulture);
            }
        }
        
        internal static string LabelSelectTo3InchPrinter {
            get {
                return ResourceManager.GetString("LabelSelectTo3InchPrinter", resourceCulture);
            }
        }
        
        internal static string LabelSensorSetting {
            get {
                return ResourceManager.GetString("LabelSensorSetting", resourceCulture);
            }
        }

        internal static string LayoutCaptionEmptyError {
            get {
                return ResourceManager.GetString("LayoutCaptionEmptyError", resourceCulture);
            }
        }
        
        internal static string LayoutCaptionLengthError {
            get {
                return ResourceManager.GetString("LayoutCaptionLengthError", resourceCulture);
            }
        }
        
        internal static string LayoutJpnNameEmptyError {
            get {
                return ResourceManager.GetString("LayoutJpnNameEmptyError", resourceCulture);
            }
        }
        
        internal static string LayoutJpnNameLengthError {
            get {
                return ResourceManager.GetString("LayoutJpnNameLengthError", resourceCulture);
            }
        }
        
        internal static string LinkLengthError {
            get {
                return ResourceManager.GetString("LinkLengthError", resourceCulture);
            }
        }
        
        internal static string LogFieldFromLayout {
            get {
                return ResourceManager.GetString("LogFieldFromLayout", resourceCulture);
            }
        }
        
        internal static string MaintLogAddNew {
            get {
                return ResourceManager.GetString("MaintLogAddNew", resourceCulture);
            }
        }
        
        internal static string MaintLogFieldCountMax {
            get {
                return ResourceManager.GetString("MaintLogFieldCountMax", resourceCulture);
            }
        }
        
        internal static string MaintLogFieldLength {
            get {
                return ResourceManager.GetString("MaintLogFieldLength", resourceCulture);
            }
        }
        
        internal static string MaintLogFieldNameEmpty {
            get {
                return ResourceManager.GetString("MaintLogFieldNameEmpty", resourceCulture);
            }
        }
        
        internal static string MaintLogFieldNameLength {
            get {
                return ResourceManager.GetString("MaintLogFieldNameLength", resourceCulture);
            }
        }
        
        internal static string MaintLogFieldRemoveItemLink {
            get {
                return ResourceManager.GetString("MaintLogFieldRemoveItemLink", resourceCulture);
            }
        }
        
        internal static string MaintLogFileExt {
            get {
                return ResourceManager.GetString("MaintLogFileExt", resourceCulture);
            }
        }
        
        internal static string MaintLogFileNameFormat {
            get {
                return ResourceManager.GetString("MaintLogFileNameFormat", resourceCulture);
            }
        }
        
        internal static string MaintLogFileNameLength {
            get {
                return ResourceManager.GetString("MaintLogFileNameLength", resourceCulture);
            }
        }
        
        internal static string MaintLogFilePath {
            get {
                return ResourceManager.GetString("MaintLogFilePath", resourceCulture);
            }
        }
        
        internal static string MaintLogFilePathLength {
            get {
                return ResourceManager.GetString("MaintLogFilePathLength", resourceCulture);
            }
        }
        
        internal static string MaintLogIntervalSame {
            get {
                return ResourceManager.GetString("MaintLogIntervalSame", resourceCulture);
            }
        }
        
        internal static string MaintLogSameItemError {
            get {
                return ResourceManager.GetString("MaintLogSameItemError", resourceCulture);
            }
        }
        
        internal static string MaintLogSavePlaceError {
            get {
                return ResourceManager.GetString("MaintLogSavePlaceError", resourceCulture);
            }
        }
        
        internal static string MaintLogTypeError {
            get {
                return ResourceManager.GetString("MaintLogTypeError", resourceCulture);
            }
        }
        
        internal static string MaxItemCountNotNew {
            get {
                return ResourceManager.GetString("MaxItemCountNotNew", resourceCulture);
            }
        }

        internal static string MaxItemCountNotSet {
            get {
                return ResourceManager.GetString("MaxItemCountNotSet", resourceCulture);
            }
        }

        internal static string MicroQrLengthError {
            get {
                return ResourceManager.GetString("MicroQrLengthError", resourceCulture);
            }
        }
        
        internal static string ModifyTableManualId {
            get {
                return ResourceManager.GetString("ModifyTableManualId", resourceCulture);
            }
        }
        
        internal static string NonpluFlagError {
            get {
                return ResourceManager.GetString("NonpluFlagError", resourceCulture);
            }
        }
        
        internal static string NoticeOpenTempFile {
            get {
                return ResourceManager.GetString("NoticeOpenTempFile", resourceCulture);
            }
        }
        
        internal static string NotSearchmsg {
            get {
                return ResourceManager.GetString("NotSearchmsg", resourceCulture);
            }
        }
        
        internal static string OpenFileErrorCode {
            get {
                return ResourceManager.GetString("OpenFileErrorCode", resourceCulture);
            }
        }
        
        internal static string PasteDataFixInputAffirm {
            get {
                return ResourceManager.GetString("PasteDataFixInputAffirm", resourceCulture);
            }
        }
        
        internal static string PasteDataTableInputAffirm {
            get {
                return ResourceManager.GetString("PasteDataTableInputAffirm", resourceCulture);
            }
        }
        
        internal static string PresetCheckToolEnd {
            get {
                return ResourceManager.GetString("PresetCheckToolEnd", resourceCulture);
            }
        }
        
        internal static string PresetCheckToolStop {
            get {
                return ResourceManager.GetString("PresetCheckToolStop", resourceCulture);
            }
        }
        
        internal static string PresetDataFullErrorSave {
            get {
                return ResourceManager.GetString("PresetDataFullErrorSave", resourceCulture);
            }
        }
        
        internal static string PresetDataFullErrorSend {
            get {
                return ResourceManager.GetString("PresetDataFullErrorSend", resourceCulture);
            }
        }
        
        internal static string PresetGroupNameAlreadyExist {
            get {
                return ResourceManager.GetString("PresetGroupNameAlreadyExist", resourceCulture);
            }
        }
        
        internal static string PresetGroupNameEmptyError {
            get {
                return ResourceManager.GetString("PresetGroupNameEmptyError", resourceCulture);
            }
        }
        
        internal static string PresetGroupNameLegthError {
            get {
                return ResourceManager.GetString("PresetGroupNameLegthError", resourceCulture);
            }
        }
        
        internal static string PresetMaxCountNotSave {
            get {
                return ResourceManager.GetString("PresetMaxCountNotSave", resourceCulture);
            }
        }
        
        internal static string PresetMaxCountNotSend {
            get {
                return ResourceManager.GetString("PresetMaxCountNotSend", resourceCulture);
            }
        }
        
        internal static string PresetNoEmpty {
            get {
                return ResourceManager.GetString("PresetNoEmpty", resourceCulture);
            }
        }
        
        internal static string PresetNoNotExist {
            get {
                return ResourceManager.GetString("PresetNoNotExist", resourceCulture);
            }
        }
        
        internal static string PriceZeroError {
            get {
                return ResourceManager.GetString("PriceZeroError", resourceCulture);
            }
        }
        
        internal static string RemoveLink {
            get {
                return ResourceManager.GetString("RemoveLink", resourceCulture);
            }
        }
        
        internal static string RemoveNumbering {
            get {
                return ResourceManager.GetString("RemoveNumbering", resourceCulture);
            }
        }
        
        internal static string ReplaceEndMsg {
            get {
                return ResourceManager.GetString("ReplaceEndMsg", resourceCulture);
            }
        }
        
        internal static string ReplaceStoreInfoTable {
            get {
                return ResourceManager.GetString("ReplaceStoreInfoTable", resourceCulture);
            }
        }
        
        internal static string ReplaceStoreInfoTableError {
            get {
                return ResourceManager.GetString("ReplaceStoreInfoTableError", resourceCulture);
            }
        }
        
        internal static string ResizeImageUsedByOuthers {
            get {
                return ResourceManager.GetString("ResizeImageUsedByOuthers", resourceCulture);
            }
        }
        
        internal static string RotateLabel {
            get {
                return ResourceManager.GetString("RotateLabel", resourceCulture);
            }
        }
        
        internal static string SearchEndmsg {
            get {
                return ResourceManager.GetString("SearchEndmsg", resourceCulture);
            }
        }
        
        internal static string String {
            get {
                return ResourceManager.GetString("String", resourceCulture);
            }
        }
        
        internal static string TableCaptionAlreadyExist {
            get {
                return ResourceManager.GetString("TableCaptionAlreadyExist", resourceCulture);
            }
        }
        
        internal static string TableCaptionEmptyError {
            get {
                return ResourceManager.GetString("TableCaptionEmptyError", resourceCulture);
            }
        }
        
        internal static string TableCaptionLenError {
            get {
                return ResourceManager.GetString("TableCaptionLenError", resourceCulture);
            }
        }
        
        internal static string TableDataDeleteRow {
            get {
                return ResourceManager.GetString("TableDataDeleteRow", resourceCulture);
            }
        }
        
        internal static string TableDataError {
            get {
                return ResourceManager.GetString("TableDataError", resourceCulture);
            }
        }
        
        internal static string TableDataErrorCheck {
            get {
                return ResourceManager.GetString("TableDataErrorCheck", resourceCulture);
            }
        }
        
        internal static string TableDataErrorNotSend {
            get {
                return ResourceManager.GetString("TableDataErrorNotSend", resourceCulture);
            }
        }
        
        internal static string TableDataErrorSave {
            get {
                return ResourceManager.GetString("TableDataErrorSave", resourceCulture);
            }
        }
        
        internal static string TableDataLenError {
            get {
                return ResourceManager.GetString("TableDataLenError", resourceCulture);
            }
        }
        
        internal static string TableDataNumberOnly {
            get {
                return ResourceManager.GetString("TableDataNumberOnly", resourceCulture);
            }
        }
        
        internal static string TableDeleteError {
            get {
                return ResourceManager.GetString("TableDeleteError", resourceCulture);
            }
        }
        
        internal static string TableDeleteFieldError {
            get {
                return ResourceManager.GetString("TableDeleteFieldError", resourceCulture);
            }
        }
        
        internal static string TableDeleteFieldUsedError {
            get {
                return ResourceManager.GetString("TableDeleteFieldUsedError", resourceCulture);
            }
        }
        
        internal static string TableFieldAlreadyExist {
            get {
                return ResourceManager.GetString("TableFieldAlreadyExist", resourceCulture);
            }
        }
        
        internal static string TableFieldAutoSubLen {
            get {
                return ResourceManager.GetString("TableFieldAutoSubLen", resourceCulture);
            }
        }
        
        internal static string TableFieldCapLenError {
            get {
                return ResourceManager.GetString("TableFieldCapLenError", resourceCulture);
            }
        }
        
        internal static string TableFieldDataSetError {
            get {
                return ResourceManager.GetString("TableFieldDataSetError", resourceCulture);
            }
        }
        
        internal static string TableFieldEmptyError {
            get {
                return ResourceManager.GetString("TableFieldEmptyError", resourceCulture);
            }
        }
        
        internal static string TableFieldPropertyEmpty {
            get {
                return ResourceManager.GetString("TableFieldPropertyEmpty", resourceCulture);
            }
        }
        
        internal static string TableFieldSizeError {
            get {
                return ResourceManager.GetString("TableFieldSizeError", resourceCulture);
            }
        }
        
        internal static string TableFormCancel {
            get {
                return ResourceManager.GetString("TableFormCancel", resourceCulture);
            }
        }
        
        internal static string TableIdExistError {
            get {
                return ResourceManager.GetString("TableIdExistError", resourceCulture);
            }
        }
        
        internal static string TableInputSetError {
            get {
                return ResourceManager.GetString("TableInputSetError", resourceCulture);
            }
        }
        
        internal static string TableKeyDataError {
            get {
                return ResourceManager.GetString("TableKeyDataError", resourceCulture);
            }
        }
        
        internal static string TableKeyFieldSizeError {
            get {
                return ResourceManager.GetString("TableKeyFieldSizeError", resourceCulture);
            }
        }
        
        internal static string TableKeyItemNotDelete {
            get {
                return ResourceManager.GetString("TableKeyItemNotDelete", resourceCulture);
            }
        }
        
        internal static string TableKeyItemNotDelete1 {
            get {
                return ResourceManager.GetString("TableKeyItemNotDelete1", resourceCulture);
            }
        }
        
        internal static string TableMultiKeyError {
            get {
                return ResourceManager.GetString("TableMultiKeyError", resourceCulture);
            }
        }
        
        internal static string TableTaxError {
            get {
                return ResourceManager.GetString("TableTaxError", resourceCulture);
            }
        }
        
        internal static string TableTempInputLayoutNameError {
            get {
                return ResourceManager.GetString("TableTempInputLayoutNameError", resourceCulture);
            }
        }
        
        internal static string TimeFixDataError {
            get {
                return ResourceManager.GetString("TimeFixDataError", resourceCulture);
            }
        }
    }
}

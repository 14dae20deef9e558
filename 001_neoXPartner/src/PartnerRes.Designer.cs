namespace neoXPartner {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションを指定して
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class PartnerRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal PartnerRes() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("neoXPartner.PartnerRes", typeof(PartnerRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースの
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
        
        internal static System.Drawing.Bitmap _50_引 {
            get {
                object obj = ResourceManager.GetObject("_50_引", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string AddString_ascii {
            get {
                return ResourceManager.GetString("AddString_ascii", resourceCulture);
            }
        }
        
        internal static string AddString_barcode {
            get {
                return ResourceManager.GetString("AddString_barcode", resourceCulture);
            }
        }
        
        internal static string AddString_code128 {
            get {
                return ResourceManager.GetString("AddString_code128", resourceCulture);
            }
        }
        
        internal static string AddString_code39 {
            get {
                return ResourceManager.GetString("AddString_code39", resourceCulture);
            }
        }
        
        internal static string AddString_date {
            get {
                return ResourceManager.GetString("AddString_date", resourceCulture);
            }
        }
        
        internal static string AddString_dateTime {
            get {
                return ResourceManager.GetString("AddString_dateTime", resourceCulture);
            }
        }
        
        internal static string AddString_ean128 {
            get {
                return ResourceManager.GetString("AddString_ean128", resourceCulture);
            }
        }
        
        internal static string AddString_image {
            get {
                return ResourceManager.GetString("AddString_image", resourceCulture);
            }
        }
        
        internal static string AddString_itf {
            get {
                return ResourceManager.GetString("AddString_itf", resourceCulture);
            }
        }
        
        internal static string AddString_jan13 {
            get {
                return ResourceManager.GetString("AddString_jan13", resourceCulture);
            }
        }
        
        internal static string AddString_jan8 {
            get {
                return ResourceManager.GetString("AddString_jan8", resourceCulture);
            }
        }
        
        internal static string AddString_line {
            get {
                return ResourceManager.GetString("AddString_line", resourceCulture);
            }
        }
        
        internal static string AddString_mark {
            get {
                return ResourceManager.GetString("AddString_mark", resourceCulture);
            }
        }
        
        internal static string AddString_number {
            get {
                return ResourceManager.GetString("AddString_number", resourceCulture);
            }
        }
        
        internal static string AddString_numberRing {
            get {
                return ResourceManager.GetString("AddString_numberRing", resourceCulture);
            }
        }
        
        internal static string AddString_nw7 {
            get {
                return ResourceManager.GetString("AddString_nw7", resourceCulture);
            }
        }
        
        internal static string AddString_obliLine {
            get {
                return ResourceManager.GetString("AddString_obliLine", resourceCulture);
            }
        }
        
        internal static string AddString_page {
            get {
                return ResourceManager.GetString("AddString_page", resourceCulture);
            }
        }
        
        internal static string AddString_presetNo {
            get {
                return ResourceManager.GetString("AddString_presetNo", resourceCulture);
            }
        }
        
        internal static string AddString_price {
            get {
                return ResourceManager.GetString("AddString_price", resourceCulture);
            }
        }
        
        internal static string AddString_priceTax {
            get {
                return ResourceManager.GetString("AddString_priceTax", resourceCulture);
            }
        }
        
        internal static string AddString_priceTax1 {
            get {
                return ResourceManager.GetString("AddString_priceTax1", resourceCulture);
            }
        }
        
        internal static string AddString_printCopy {
            get {
                return ResourceManager.GetString("AddString_printCopy", resourceCulture);
            }
        }
        
        internal static string AddString_qr {
            get {
                return ResourceManager.GetString("AddString_qr", resourceCulture);
            }
        }
        
        internal static string AddString_rectangle {
            get {
                return ResourceManager.GetString("AddString_rectangle", resourceCulture);
            }
        }
        
        internal static string AddString_dalvenexImage {
            get {
                return ResourceManager.GetString("AddString_dalvenexImage", resourceCulture);
            }
        }
        
        internal static string AddString_special {
            get {
                return ResourceManager.GetString("AddString_special", resourceCulture);
            }
        }
        
        internal static string AddString_special_tax {
            get {
                return ResourceManager.GetString("AddString_special_tax", resourceCulture);
            }
        }
        
        internal static string AddString_text {
            get {
                return ResourceManager.GetString("AddString_text", resourceCulture);
            }
        }
        
        internal static string AddString_time {
            get {
                return ResourceManager.GetString("AddString_time", resourceCulture);
            }
        }
        
        internal static string AdjustDate {
            get {
                return ResourceManager.GetString("AdjustDate", resourceCulture);
            }
        }
        
        internal static string AdjustTime {
            get {
                return ResourceManager.GetString("AdjustTime", resourceCulture);
            }
        }
        
        internal static string AreaName {
            get {
                return ResourceManager.GetString("AreaName", resourceCulture);
            }
        }
        
        internal static string AutoFileCaption {
            get {
                return ResourceManager.GetString("AutoFileCaption", resourceCulture);
            }
        }
        
        internal static string BarcodeCDAdd {
            get {
                return ResourceManager.GetString("BarcodeCDAdd", resourceCulture);
            }
        }
        
        internal static string BarcodeCDAutoAdd {
            get {
                return ResourceManager.GetString("BarcodeCDAutoAdd", resourceCulture);
            }
        }
        
        internal static string BarcodeCDCheck {
            get {
                return ResourceManager.GetString("BarcodeCDCheck", resourceCulture);
            }
        }
        
        internal static string BarcodeCDNotAdd {
            get {
                return ResourceManager.GetString("BarcodeCDNotAdd", resourceCulture);
            }
        }
        
        internal static string BarcodeItem {
            get {
                return ResourceManager.GetString("BarcodeItem", resourceCulture);
            }
        }
        
        internal static string CheckPrintWidth {
            get {
                return ResourceManager.GetString("CheckPrintWidth", resourceCulture);
            }
        }
        
        internal static string CheckSameCancel {
            get {
                return ResourceManager.GetString("CheckSameCancel", resourceCulture);
            }
        }
        
        internal static string CheckSameCap {
            get {
                return ResourceManager.GetString("CheckSameCap", resourceCulture);
            }
        }
        
        internal static string CheckSameIg {
            get {
                return ResourceManager.GetString("CheckSameIg", resourceCulture);
            }
        }
        
        internal static string CheckSameRep {
            get {
                return ResourceManager.GetString("CheckSameRep", resourceCulture);
            }
        }
        
        internal static string ColumnNameDefault {
            get {
                return ResourceManager.GetString("ColumnNameDefault", resourceCulture);
            }
        }
        
        internal static string CSVFile {
            get {
                return ResourceManager.GetString("CSVFile", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap cut_freesize {
            get {
                object obj = ResourceManager.GetObject("cut_freesize", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string DataSystemTeltavik {
            get {
                return ResourceManager.GetString("DataSystemTeltavik", resourceCulture);
            }
        }
        
        internal static string DataSystemNeoFix {
            get {
                return ResourceManager.GetString("DataSystemNeoFix", resourceCulture);
            }
        }
        
        internal static string DataSystemPOPingNetzX {
            get {
                return ResourceManager.GetString("DataSystemPOPingNetzX", resourceCulture);
            }
        }
        
        internal static string DataSystemStd {
            get {
                return ResourceManager.GetString("DataSystemStd", resourceCulture);
            }
        }
        
        internal static string DateDay {
            get {
                return ResourceManager.GetString("DateDay", resourceCulture);
            }
        }
        
        internal static string DateMonth {
            get {
                return ResourceManager.GetString("DateMonth", resourceCulture);
            }
        }
        
        internal static string DateTimeString {
            get {
                return ResourceManager.GetString("DateTimeString", resourceCulture);
            }
        }
        
        internal static string DateWeekDay {
            get {
                return ResourceManager.GetString("DateWeekDay", resourceCulture);
            }
        }
        
        internal static string DateYear {
            get {
                return ResourceManager.GetString("DateYear", resourceCulture);
            }
        }
        
        internal static string DefaultCaption_ascii {
            get {
                return ResourceManager.GetString("DefaultCaption_ascii", resourceCulture);
            }
        }
        
        internal static string DefaultCaption_barcode {
            get {
                return ResourceManager.GetString("DefaultCaption_barcode", resourceCulture);
            }
        }
        
        internal static string DefaultCaption_code128 {
            get {
                return ResourceManager.GetString("DefaultCaption_code128", resourceCulture);
            }
        }
        
        internal static string DefaultCaption_code39 {
            get {
                return ResourceManager.GetString("DefaultCaption_code39", resourceCulture);
            }
        }
        
        internal static string DefaultCaption_counter {
            get {
                return ResourceManager.GetString("DefaultCaption_counter", resourceCulture);
            }
        }
        
        internal static string DefaultCaption_counter_text {
            get {
                return ResourceManager.GetString("DefaultCaption_counter_text", resourceCulture);
            }
        }
        
        internal static string DefaultCaption_counter1 {
            get {
                return ResourceManager.GetString("DefaultCaption_counter1", resourceCulture);
            }
        }
        
        internal static string DefaultCaption_date {
            get {
                return ResourceManager.GetString("DefaultCaption_date", resourceCulture);
            }
        }
        
        internal static string DefaultCaption_dateTime {
            get {
                return ResourceManager.GetString("DefaultCaption_dateTime", resourceCulture);
            }
        }
        
        internal static string DefaultCaption_ean128 {
            get {
                return ResourceManager.GetString("DefaultCaption_ean128", resourceCulture);
            }
        }
        
        internal static string DefaultCaption_image {
            get {
                return ResourceManager.GetString("DefaultCaption_image", resourceCulture);
            }
        }
        
        internal static string DefaultCaption_itf {
            get {
                return ResourceManager.GetString("DefaultCaption_itf", resourceCulture);
            }
        }
        
        internal static string DefaultCaption_jan8 {
            get {
                return ResourceManager.GetString("DefaultCaption_jan8", resourceCulture);
            }
        }
        
        internal static string DefaultCaption_line {
            get {
                return ResourceManager.GetString("DefaultCaption_line", resourceCulture);
            }
        }
        
        internal static string DefaultCaption_mark {
            get {
                return ResourceManager.GetString("DefaultCaption_mark", resourceCulture);
            }
        }
        
        internal static string DefaultCaption_number {
            get {
                return ResourceManager.GetString("DefaultCaption_number", resourceCulture);
            }
        }
        
        internal static string DefaultCaption_numberRing {
            get {
                return ResourceManager.GetString("DefaultCaption_numberRing", resourceCulture);
            }
        }
        
        internal static string DefaultCaption_nw7 {
            get {
                return ResourceManager.GetString("DefaultCaption_nw7", resourceCulture);
            }
        }
        
        internal static string DefaultCaption_obliLine {
            get {
                return ResourceManager.GetString("DefaultCaption_obliLine", resourceCulture);
            }
        }
        
        internal static string DefaultCaption_presetNo {
            get {
                return ResourceManager.GetString("DefaultCaption_presetNo", resourceCulture);
            }
        }
        
        internal static string DefaultCaption_price {
            get {
                return ResourceManager.GetString("DefaultCaption_price", resourceCulture);
            }
        }
        
        internal static string DefaultCaption_priceTax {
            get {
                return ResourceManager.GetString("DefaultCaption_priceTax", resourceCulture);
            }
        }
        
        internal static string DefaultCaption_qr {
            get {
                return ResourceManager.GetString("DefaultCaption_qr", resourceCulture);
            }
        }
        
        internal static string DefaultCaption_rectangle {
            get {
                return ResourceManager.GetString("DefaultCaption_rectangle", resourceCulture);
            }
        }
        
        internal static string DefaultCaption_dalvenexImage {
            get {
                return ResourceManager.GetString("DefaultCaption_dalvenexImage", resourceCulture);
            }
        }
        
        internal static string DefaultCaption_special {
            get {
                return ResourceManager.GetString("DefaultCaption_special", resourceCulture);
            }
        }
        
        internal static string DefaultCaption_special_tax {
            get {
                return ResourceManager.GetString("DefaultCaption_special_tax", resourceCulture);
            }
        }
        
        internal static string DefaultCaption_text {
            get {
                return ResourceManager.GetString("DefaultCaption_text", resourceCulture);
            }
        }
        
        internal static string DefaultCaption_time {
            get {
                return ResourceManager.GetString("DefaultCaption_time", resourceCulture);
            }
        }
        
        internal static string DefaultUserFont {
            get {
                return ResourceManager.GetString("DefaultUserFont", resourceCulture);
            }
        }
        
        internal static string DesktopString {
            get {
                return ResourceManager.GetString("DesktopString", resourceCulture);
            }
        }
        
        internal static string DiscCaption {
            get {
                return ResourceManager.GetString("DiscCaption", resourceCulture);
            }
        }
        
        internal static string DiscCD {
            get {
                return ResourceManager.GetString("DiscCD", resourceCulture);
            }
        }
        
        internal static string DiscDataLen {
            get {
                return ResourceManager.GetString("DiscDataLen", resourceCulture);
            }
        }
        
        internal static string DiscDataLenCanBeUsed {
            get {
                return ResourceManager.GetString("DiscDataLenCanBeUsed", resourceCulture);
            }
        }
        
        internal static string DiscDate {
            get {
                return ResourceManager.GetString("DiscDate", resourceCulture);
            }
        }
        
        internal static string DiscDateFormat {
            get {
                return ResourceManager.GetString("DiscDateFormat", resourceCulture);
            }
        }
        
        internal static string DiscFixData {
            get {
                return ResourceManager.GetString("DiscFixData", resourceCulture);
            }
        }
        
        internal static string DiscFixTextData {
            get {
                return ResourceManager.GetString("DiscFixTextData", resourceCulture);
            }
        }
        
        internal static string DiscInherit {
            get {
                return ResourceManager.GetString("DiscInherit", resourceCulture);
            }
        }
        
        internal static string DiscLayout {
            get {
                return ResourceManager.GetString("DiscLayout", resourceCulture);
            }
        }
        
        internal static string DiscMethod {
            get {
                return ResourceManager.GetString("DiscMethod", resourceCulture);
            }
        }
        
        internal static string DiscNewPrice {
            get {
                return ResourceManager.GetString("DiscNewPrice", resourceCulture);
            }
        }
        
        internal static string DiscNewPriceFlag {
            get {
                return ResourceManager.GetString("DiscNewPriceFlag", resourceCulture);
            }
        }
        
        internal static string DiscOldBarData {
            get {
                return ResourceManager.GetString("DiscOldBarData", resourceCulture);
            }
        }
        
        internal static string DiscOldBarType {
            get {
                return ResourceManager.GetString("DiscOldBarType", resourceCulture);
            }
        }
        
        internal static string DiscOldPrice {
            get {
                return ResourceManager.GetString("DiscOldPrice", resourceCulture);
            }
        }
        
        internal static string DiscountItem {
            get {
                return ResourceManager.GetString("DiscountItem", resourceCulture);
            }
        }
        
        internal static string DiscountMethodItem {
            get {
                return ResourceManager.GetString("DiscountMethodItem", resourceCulture);
            }
        }
        
        internal static string DiscountMethodString {
            get {
                return ResourceManager.GetString("DiscountMethodString", resourceCulture);
            }
        }
        
        internal static string DiscountNewPriceItem {
            get {
                return ResourceManager.GetString("DiscountNewPriceItem", resourceCulture);
            }
        }
        
        internal static string DiscountOldPriceItem {
            get {
                return ResourceManager.GetString("DiscountOldPriceItem", resourceCulture);
            }
        }
        
        internal static string DiscountOutBarcodeItem {
            get {
                return ResourceManager.GetString("DiscountOutBarcodeItem", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap DiscountTemplate {
            get {
                object obj = ResourceManager.GetObject("DiscountTemplate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string DiscountUserNo {
            get {
                return ResourceManager.GetString("DiscountUserNo", resourceCulture);
            }
        }
        
        internal static string DiscOutBarTemplateNote {
            get {
                return ResourceManager.GetString("DiscOutBarTemplateNote", resourceCulture);
            }
        }
        
        internal static string DiscPercentFlag {
            get {
                return ResourceManager.GetString("DiscPercentFlag", resourceCulture);
            }
        }
        
        internal static string DiscPercentHalf {
            get {
                return ResourceManager.GetString("DiscPercentHalf", resourceCulture);
            }
        }
        
        internal static string DiscPercentKanji {
            get {
                return ResourceManager.GetString("DiscPercentKanji", resourceCulture);
            }
        }
        
        internal static string DiscPercentMark {
            get {
                return ResourceManager.GetString("DiscPercentMark", resourceCulture);
            }
        }
        
        internal static string DiscPercentPer {
            get {
                return ResourceManager.GetString("DiscPercentPer", resourceCulture);
            }
        }
        
        internal static string DiscPercentPri {
            get {
                return ResourceManager.GetString("DiscPercentPri", resourceCulture);
            }
        }
        
        internal static string DiscPriceCheck {
            get {
                return ResourceManager.GetString("DiscPriceCheck", resourceCulture);
            }
        }
        
        internal static string DiscPriceFlag {
            get {
                return ResourceManager.GetString("DiscPriceFlag", resourceCulture);
            }
        }
        
        internal static string DiscTerm {
            get {
                return ResourceManager.GetString("DiscTerm", resourceCulture);
            }
        }
        
        internal static string DiscTermFlag {
            get {
                return ResourceManager.GetString("DiscTermFlag", resourceCulture);
            }
        }
        
        internal static string DiscTime {
            get {
                return ResourceManager.GetString("DiscTime", resourceCulture);
            }
        }
        
        internal static string DiscTimeFormat {
            get {
                return ResourceManager.GetString("DiscTimeFormat", resourceCulture);
            }
        }
        
        internal static string DiscUserNo {
            get {
                return ResourceManager.GetString("DiscUserNo", resourceCulture);
            }
        }
        
        internal static string DiscValue {
            get {
                return ResourceManager.GetString("DiscValue", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap downImage {
            get {
                object obj = ResourceManager.GetObject("downImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string FileModified {
            get {
                return ResourceManager.GetString("FileModified", resourceCulture);
            }
        }
        
        internal static string FullChar1 {
            get {
                return ResourceManager.GetString("FullChar1", resourceCulture);
            }
        }
        
        internal static string ImageFileExt {
            get {
                return ResourceManager.GetString("ImageFileExt", resourceCulture);
            }
        }
        
        internal static string TELTAVIKImage {
            get {
                return ResourceManager.GetString("TELTAVIKImage", resourceCulture);
            }
        }
        
        internal static string TELTAVIKMark {
            get {
                return ResourceManager.GetString("TELTAVIKMark", resourceCulture);
            }
        }
        
        internal static string TELTAVIKPop {
            get {
                return ResourceManager.GetString("TELTAVIKPop", resourceCulture);
            }
        }
        
        internal static string ItemDefaultText_ascii {
            get {
                return ResourceManager.GetString("ItemDefaultText_ascii", resourceCulture);
            }
        }
        
        internal static string ItemDefaultText_date {
            get {
                return ResourceManager.GetString("ItemDefaultText_date", resourceCulture);
            }
        }
        
        internal static string ItemDefaultText_image {
            get {
                return ResourceManager.GetString("ItemDefaultText_image", resourceCulture);
            }
        }
        
        internal static string ItemDefaultText_mark {
            get {
                return ResourceManager.GetString("ItemDefaultText_mark", resourceCulture);
            }
        }
        
        internal static string ItemDefaultText_number {
            get {
                return ResourceManager.GetString("ItemDefaultText_number", resourceCulture);
            }
        }
        
        internal static string ItemDefaultText_numberRing {
            get {
                return ResourceManager.GetString("ItemDefaultText_numberRing", resourceCulture);
            }
        }
        
        internal static string ItemDefaultText_presetNo {
            get {
                return ResourceManager.GetString("ItemDefaultText_presetNo", resourceCulture);
            }
        }
        
        internal static string ItemDefaultText_price {
            get {
                return ResourceManager.GetString("ItemDefaultText_price", resourceCulture);
            }
        }
        
        internal static string ItemDefaultText_Tax {
            get {
                return ResourceManager.GetString("ItemDefaultText_Tax", resourceCulture);
            }
        }
        
        internal static string ItemDefaultText_Text {
            get {
                return ResourceManager.GetString("ItemDefaultText_Text", resourceCulture);
            }
        }
        
        internal static string ItemDefaultText_time {
            get {
                return ResourceManager.GetString("ItemDefaultText_time", resourceCulture);
            }
        }
        
        internal static string ItemRootBarcode {
            get {
                return ResourceManager.GetString("ItemRootBarcode", resourceCulture);
            }
        }
        
        internal static string ItemRootCounter {
            get {
                return ResourceManager.GetString("ItemRootCounter", resourceCulture);
            }
        }
        
        internal static string ItemRootDate {
            get {
                return ResourceManager.GetString("ItemRootDate", resourceCulture);
            }
        }
        
        internal static string ItemRootImage {
            get {
                return ResourceManager.GetString("ItemRootImage", resourceCulture);
            }
        }
        
        internal static string ItemRootLine {
            get {
                return ResourceManager.GetString("ItemRootLine", resourceCulture);
            }
        }
        
        internal static string ItemRootMark {
            get {
                return ResourceManager.GetString("ItemRootMark", resourceCulture);
            }
        }
        
        internal static string ItemRootPresetNo {
            get {
                return ResourceManager.GetString("ItemRootPresetNo", resourceCulture);
            }
        }
        
        internal static string ItemRootPrice {
            get {
                return ResourceManager.GetString("ItemRootPrice", resourceCulture);
            }
        }
        
        internal static string ItemRootRec {
            get {
                return ResourceManager.GetString("ItemRootRec", resourceCulture);
            }
        }
        
        internal static string ItemRootSpecial {
            get {
                return ResourceManager.GetString("ItemRootSpecial", resourceCulture);
            }
        }
        
        internal static string ItemRootText {
            get {
                return ResourceManager.GetString("ItemRootText", resourceCulture);
            }
        }
        
        internal static string ItemRootTime {
            get {
                return ResourceManager.GetString("ItemRootTime", resourceCulture);
            }
        }
        
        internal static string ItemTreeCom1 {
            get {
                return ResourceManager.GetString("ItemTreeCom1", resourceCulture);
            }
        }
        
        internal static string ItemTreeCom2 {
            get {
                return ResourceManager.GetString("ItemTreeCom2", resourceCulture);
            }
        }
        
        internal static string ItemTreeFix {
            get {
                return ResourceManager.GetString("ItemTreeFix", resourceCulture);
            }
        }
        
        internal static string ItemTreeLink {
            get {
                return ResourceManager.GetString("ItemTreeLink", resourceCulture);
            }
        }
        
        internal static string ItemTreeMath {
            get {
                return ResourceManager.GetString("ItemTreeMath", resourceCulture);
            }
        }
        
        internal static string ItemTreeNotPrint {
            get {
                return ResourceManager.GetString("ItemTreeNotPrint", resourceCulture);
            }
        }
        
        internal static string ItemTreeTable {
            get {
                return ResourceManager.GetString("ItemTreeTable", resourceCulture);
            }
        }
        
        internal static string ItemTreeTimeLink {
            get {
                return ResourceManager.GetString("ItemTreeTimeLink", resourceCulture);
            }
        }
        
        internal static string JpnCanlendorFirst {
            get {
                return ResourceManager.GetString("JpnCanlendorFirst", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap label_out {
            get {
                object obj = ResourceManager.GetObject("label_out", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap label1 {
            get {
                object obj = ResourceManager.GetObject("label1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string LabelFreeSize {
            get {
                return ResourceManager.GetString("LabelFreeSize", resourceCulture);
            }
        }
        
        internal static string LabelManagerButtonSaveAs {
            get {
                return ResourceManager.GetString("LabelManagerButtonSaveAs", resourceCulture);
            }
        }
        
        internal static string LabelManagerButtonSaveNew {
            get {
                return ResourceManager.GetString("LabelManagerButtonSaveNew", resourceCulture);
            }
        }
        
        internal static string LabelMarginBottom {
            get {
                return ResourceManager.GetString("LabelMarginBottom", resourceCulture);
            }
        }
        
        internal static string LabelMarginLeftRight {
            get {
                return ResourceManager.GetString("LabelMarginLeftRight", resourceCulture);
            }
        }
        
        internal static string LabelMarginTop {
            get {
                return ResourceManager.GetString("LabelMarginTop", resourceCulture);
            }
        }
        
        internal static string LabelNew {
            get {
                return ResourceManager.GetString("LabelNew", resourceCulture);
            }
        }
        
        internal static string LabelNotUse {
            get {
                return ResourceManager.GetString("LabelNotUse", resourceCulture);
            }
        }
        
        internal static string LabelPreviewHeight {
            get {
                return ResourceManager.GetString("LabelPreviewHeight", resourceCulture);
            }
        }
        
        internal static string LabelPreviewUnit {
            get {
                return ResourceManager.GetString("LabelPreviewUnit", resourceCulture);
            }
        }
        
        internal static string LabelPreviewWidth {
            get {
                return ResourceManager.GetString("LabelPreviewWidth", resourceCulture);
            }
        }
        
        internal static string LabelScale {
            get {
                return ResourceManager.GetString("LabelScale", resourceCulture);
            }
        }
        
        internal static string LabelTypeContinue {
            get {
                return ResourceManager.GetString("LabelTypeContinue", resourceCulture);
            }
        }
        
        internal static string LabelTypeGap {
            get {
                return ResourceManager.GetString("LabelTypeGap", resourceCulture);
            }
        }
        
        internal static string LabelTypeMark {
            get {
                return ResourceManager.GetString("LabelTypeMark", resourceCulture);
            }
        }
        
        internal static string LabelUsing {
            get {
                return ResourceManager.GetString("LabelUsing", resourceCulture);
            }
        }
        
        internal static string LayoutDiscGroupNeoNoOld {
            get {
                return ResourceManager.GetString("LayoutDiscGroupNeoNoOld", resourceCulture);
            }
        }
        
        internal static string LayoutDiscGroupNew {
            get {
                return ResourceManager.GetString("LayoutDiscGroupNew", resourceCulture);
            }
        }
        
        internal static string LayoutDiscGroupNone {
            get {
                return ResourceManager.GetString("LayoutDiscGroupNone", resourceCulture);
            }
        }
        
        internal static string LayoutDiscGroupPercent {
            get {
                return ResourceManager.GetString("LayoutDiscGroupPercent", resourceCulture);
            }
        }
        
        internal static string LayoutDiscGroupPercentNoOld {
            get {
                return ResourceManager.GetString("LayoutDiscGroupPercentNoOld", resourceCulture);
            }
        }
        
        internal static string LayoutDiscGroupPrice {
            get {
                return ResourceManager.GetString("LayoutDiscGroupPrice", resourceCulture);
            }
        }
        
        internal static string LayoutDiscGroupPriceNoOld {
            get {
                return ResourceManager.GetString("LayoutDiscGroupPriceNoOld", resourceCulture);
            }
        }
        
        internal static string LinkParentItemLength {
            get {
                return ResourceManager.GetString("LinkParentItemLength", resourceCulture);
            }
        }
        
        internal static string mainForm_text {
            get {
                return ResourceManager.GetString("mainForm_text", resourceCulture);
            }
        }
        
        internal static string MaintLogAffirm {
            get {
                return ResourceManager.GetString("MaintLogAffirm", resourceCulture);
            }
        }
        
        internal static string MaintLogFieldAutoCaption {
            get {
                return ResourceManager.GetString("MaintLogFieldAutoCaption", resourceCulture);
            }
        }
        
        internal static string MaintLogFieldLinkNone {
            get {
                return ResourceManager.GetString("MaintLogFieldLinkNone", resourceCulture);
            }
        }
        
        internal static string MaintLogFieldNotDefine {
            get {
                return ResourceManager.GetString("MaintLogFieldNotDefine", resourceCulture);
            }
        }
        
        internal static string MaintLogFieldSelectedCount {
            get {
                return ResourceManager.GetString("MaintLogFieldSelectedCount", resourceCulture);
            }
        }
        
        internal static string MaintLogFieldTypeDiscEmpoyeeNo {
            get {
                return ResourceManager.GetString("MaintLogFieldTypeDiscEmpoyeeNo", resourceCulture);
            }
        }
        
        internal static string MaintLogFieldTypeDiscEmpoyerNo {
            get {
                return ResourceManager.GetString("MaintLogFieldTypeDiscEmpoyerNo", resourceCulture);
            }
        }
        
        internal static string MaintLogFieldTypeDiscNewBarcode {
            get {
                return ResourceManager.GetString("MaintLogFieldTypeDiscNewBarcode", resourceCulture);
            }
        }
        
        internal static string MaintLogFieldTypeDiscNewPrice {
            get {
                return ResourceManager.GetString("MaintLogFieldTypeDiscNewPrice", resourceCulture);
            }
        }
        
        internal static string MaintLogFieldTypeDiscOldBarcode {
            get {
                return ResourceManager.GetString("MaintLogFieldTypeDiscOldBarcode", resourceCulture);
            }
        }
        
        internal static string MaintLogFieldTypeDiscOldPrice {
            get {
                return ResourceManager.GetString("MaintLogFieldTypeDiscOldPrice", resourceCulture);
            }
        }
        
        internal static string MaintLogFieldTypeDiscPercent {
            get {
                return ResourceManager.GetString("MaintLogFieldTypeDiscPercent", resourceCulture);
            }
        }
        
        internal static string MaintLogFieldTypeDiscPercentMethod {
            get {
                return ResourceManager.GetString("MaintLogFieldTypeDiscPercentMethod", resourceCulture);
            }
        }
        
        internal static string MaintLogFieldTypeMNO {
            get {
                return ResourceManager.GetString("MaintLogFieldTypeMNO", resourceCulture);
            }
        }
        
        internal static string MaintLogFieldTypeNormal {
            get {
                return ResourceManager.GetString("MaintLogFieldTypeNormal", resourceCulture);
            }
        }
        
        internal static string MaintLogFieldTypePage {
            get {
                return ResourceManager.GetString("MaintLogFieldTypePage", resourceCulture);
            }
        }
        
        internal static string MaintLogFieldTypeStoreNO {
            get {
                return ResourceManager.GetString("MaintLogFieldTypeStoreNO", resourceCulture);
            }
        }
        
        internal static string MaintLogModify {
            get {
                return ResourceManager.GetString("MaintLogModify", resourceCulture);
            }
        }
        
        internal static string MaintLogNew {
            get {
                return ResourceManager.GetString("MaintLogNew", resourceCulture);
            }
        }
        
        internal static string MessageBoxAffirm {
            get {
                return ResourceManager.GetString("MessageBoxAffirm", resourceCulture);
            }
        }
        
        internal static string MessageBoxError {
            get {
                return ResourceManager.GetString("MessageBoxError", resourceCulture);
            }
        }
        
        internal static string MessageBoxNotice {
            get {
                return ResourceManager.GetString("MessageBoxNotice", resourceCulture);
            }
        }
        
        internal static string MessageBoxWarn {
            get {
                return ResourceManager.GetString("MessageBoxWarn", resourceCulture);
            }
        }
        
        internal static string NewData {
            get {
                return ResourceManager.GetString("NewData", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap NewPrice {
            get {
                object obj = ResourceManager.GetObject("NewPrice", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap NONPLU {
            get {
                object obj = ResourceManager.GetObject("NONPLU", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string NumberRingPreviewStart {
            get {
                return ResourceManager.GetString("NumberRingPreviewStart", resourceCulture);
            }
        }
        
        internal static string NumberRingPreviewStop {
            get {
                return ResourceManager.GetString("NumberRingPreviewStop", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap onlinePrintButton_LargeImages_Images {
            get {
                object obj = ResourceManager.GetObject("onlinePrintButton_LargeImages_Images", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string OutCSVTitle {
            get {
                return ResourceManager.GetString("OutCSVTitle", resourceCulture);
            }
        }
        
        internal static string OutTableTitle {
            get {
                return ResourceManager.GetString("OutTableTitle", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap PercentOff {
            get {
                object obj = ResourceManager.GetObject("PercentOff", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PercentOffOldPrice {
            get {
                object obj = ResourceManager.GetObject("PercentOffOldPrice", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap pictureBox1_Image {
            get {
                object obj = ResourceManager.GetObject("pictureBox1_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string PresetGroupAll {
            get {
                return ResourceManager.GetString("PresetGroupAll", resourceCulture);
            }
        }
        
        internal static string PresetGroupNot {
            get {
                return ResourceManager.GetString("PresetGroupNot", resourceCulture);
            }
        }
        
        internal static string PresetNoColumnKey {
            get {
                return ResourceManager.GetString("PresetNoColumnKey", resourceCulture);
            }
        }
        
        internal static string PriceCodeString1 {
            get {
                return ResourceManager.GetString("PriceCodeString1", resourceCulture);
            }
        }
        
        internal static string PriceCodeString2 {
            get {
                return ResourceManager.GetString("PriceCodeString2", resourceCulture);
            }
        }
        
        internal static string PriceCodeString3 {
            get {
                return ResourceManager.GetString("PriceCodeString3", resourceCulture);
            }
        }
        
        internal static string PriceCodeString4 {
            get {
                return ResourceManager.GetString("PriceCodeString4", resourceCulture);
            }
        }
        
        internal static string PriceCodeString5 {
            get {
                return ResourceManager.GetString("PriceCodeString5", resourceCulture);
            }
        }
        
        internal static string PriceIncludeTax {
            get {
                return ResourceManager.GetString("PriceIncludeTax", resourceCulture);
            }
        }
        
        internal static string PriceItem {
            get {
                return ResourceManager.GetString("PriceItem", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap PriceOff {
            get {
                object obj = ResourceManager.GetObject("PriceOff", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PriceOffOldPrice {
            get {
                object obj = ResourceManager.GetObject("PriceOffOldPrice", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string PriceString {
            get {
                return ResourceManager.GetString("PriceString", resourceCulture);
            }
        }
        
        internal static string PriceSymbol1 {
            get {
                return ResourceManager.GetString("PriceSymbol1", resourceCulture);
            }
        }
        
        internal static string PriceSymbol2 {
            get {
                return ResourceManager.GetString("PriceSymbol2", resourceCulture);
            }
        }
        
        internal static string PriceTax {
            get {
                return ResourceManager.GetString("PriceTax", resourceCulture);
            }
        }
        
        internal static string PriceWithoutTax {
            get {
                return ResourceManager.GetString("PriceWithoutTax", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap rec6mm {
            get {
                object obj = ResourceManager.GetObject("rec6mm", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap rec7mmSmall {
            get {
                object obj = ResourceManager.GetObject("rec7mmSmall", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static byte[] Rows {
            get {
                object obj = ResourceManager.GetObject("Rows", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static System.Drawing.Bitmap dalvenexLabel1 {
            get {
                object obj = ResourceManager.GetObject("dalvenexLabel1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap dalvenexLabel2 {
            get {
                object obj = ResourceManager.GetObject("dalvenexLabel2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap DalvenexLogo {
            get {
                object obj = ResourceManager.GetObject("DalvenexLogo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string StatusAllPresetSize {
            get {
                return ResourceManager.GetString("StatusAllPresetSize", resourceCulture);
            }
        }
        
        internal static string StatusFontSize {
            get {
                return ResourceManager.GetString("StatusFontSize", resourceCulture);
            }
        }
        
        internal static string StatusImageCount {
            get {
                return ResourceManager.GetString("StatusImageCount", resourceCulture);
            }
        }
        
        internal static string StatusInputLength {
            get {
                return ResourceManager.GetString("StatusInputLength", resourceCulture);
            }
        }
        
        internal static string StatusInputLengthError {
            get {
                return ResourceManager.GetString("StatusInputLengthError", resourceCulture);
            }
        }
        
        internal static string StatusInputTextLength {
            get {
                return ResourceManager.GetString("StatusInputTextLength", resourceCulture);
            }
        }
        
        internal static string StatusItemCount {
            get {
                return ResourceManager.GetString("StatusItemCount", resourceCulture);
            }
        }
        
        internal static string StatusLayoutPresetSize {
            get {
                return ResourceManager.GetString("StatusLayoutPresetSize", resourceCulture);
            }
        }
        
        internal static string StatusLayoutsCount {
            get {
                return ResourceManager.GetString("StatusLayoutsCount", resourceCulture);
            }
        }
        
        internal static string StatusPresetSize {
            get {
                return ResourceManager.GetString("StatusPresetSize", resourceCulture);
            }
        }
        
        internal static string StatusTableCount {
            get {
                return ResourceManager.GetString("StatusTableCount", resourceCulture);
            }
        }
        
        internal static string StoreTableColumn1 {
            get {
                return ResourceManager.GetString("StoreTableColumn1", resourceCulture);
            }
        }
        
        internal static string StoreTableColumn2 {
            get {
                return ResourceManager.GetString("StoreTableColumn2", resourceCulture);
            }
        }
        
        internal static string StoreTableColumn3 {
            get {
                return ResourceManager.GetString("StoreTableColumn3", resourceCulture);
            }
        }
        
        internal static string StoreTableColumn4 {
            get {
                return ResourceManager.GetString("StoreTableColumn4", resourceCulture);
            }
        }
        
        internal static string StoreTableColumn5 {
            get {
                return ResourceManager.GetString("StoreTableColumn5", resourceCulture);
            }
        }
        
        internal static string StoreTableColumn6 {
            get {
                return ResourceManager.GetString("StoreTableColumn6", resourceCulture);
            }
        }
        
        internal static string StoreTableColumn7 {
            get {
                return ResourceManager.GetString("StoreTableColumn7", resourceCulture);
            }
        }
        
        internal static string SwitchDateFixData {
            get {
                return ResourceManager.GetString("SwitchDateFixData", resourceCulture);
            }
        }
        
        internal static string SwitchDateName1 {
            get {
                return ResourceManager.GetString("SwitchDateName1", resourceCulture);
            }
        }
        
        internal static string SwitchDateName2 {
            get {
                return ResourceManager.GetString("SwitchDateName2", resourceCulture);
            }
        }
        
        internal static string TableCode {
            get {
                return ResourceManager.GetString("TableCode", resourceCulture);
            }
        }
        
        internal static string TableCodeKey {
            get {
                return ResourceManager.GetString("TableCodeKey", resourceCulture);
            }
        }
        
        internal static string TableCodeWord {
            get {
                return ResourceManager.GetString("TableCodeWord", resourceCulture);
            }
        }
        
        internal static string TableFieldDefCaption {
            get {
                return ResourceManager.GetString("TableFieldDefCaption", resourceCulture);
            }
        }
        
        internal static string TableFieldTypeImage {
            get {
                return ResourceManager.GetString("TableFieldTypeImage", resourceCulture);
            }
        }
        
        internal static string TableFieldTypeKey {
            get {
                return ResourceManager.GetString("TableFieldTypeKey", resourceCulture);
            }
        }
        
        internal static string TableFieldTypeMark {
            get {
                return ResourceManager.GetString("TableFieldTypeMark", resourceCulture);
            }
        }
        
        internal static string TableFieldTypeNumber {
            get {
                return ResourceManager.GetString("TableFieldTypeNumber", resourceCulture);
            }
        }
        
        internal static string TableFieldTypeText {
            get {
                return ResourceManager.GetString("TableFieldTypeText", resourceCulture);
            }
        }
        
        internal static string TableFile {
            get {
                return ResourceManager.GetString("TableFile", resourceCulture);
            }
        }
        
        internal static string TableMulti {
            get {
                return ResourceManager.GetString("TableMulti", resourceCulture);
            }
        }
        
        internal static string TableOutFile {
            get {
                return ResourceManager.GetString("TableOutFile", resourceCulture);
            }
        }
        
        internal static string TableResearch {
            get {
                return ResourceManager.GetString("TableResearch", resourceCulture);
            }
        }
        
        internal static string TableStore {
            get {
                return ResourceManager.GetString("TableStore", resourceCulture);
            }
        }
        
        internal static string TextBoxLabelHeight {
            get {
                return ResourceManager.GetString("TextBoxLabelHeight", resourceCulture);
            }
        }
        
        internal static string TextBoxLabelLineInterval {
            get {
                return ResourceManager.GetString("TextBoxLabelLineInterval", resourceCulture);
            }
        }
        
        internal static string TextBoxLabelWidth {
            get {
                return ResourceManager.GetString("TextBoxLabelWidth", resourceCulture);
            }
        }
        
        internal static byte[] TextEdit1 {
            get {
                object obj = ResourceManager.GetObject("TextEdit1", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] TextEdit2 {
            get {
                object obj = ResourceManager.GetObject("TextEdit2", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static string TextFixLenTooltip {
            get {
                return ResourceManager.GetString("TextFixLenTooltip", resourceCulture);
            }
        }
        
        internal static string TextItem {
            get {
                return ResourceManager.GetString("TextItem", resourceCulture);
            }
        }
        
        internal static string TextPrintCharCount {
            get {
                return ResourceManager.GetString("TextPrintCharCount", resourceCulture);
            }
        }
        
        internal static string TimeAfterNoon {
            get {
                return ResourceManager.GetString("TimeAfterNoon", resourceCulture);
            }
        }
        
        internal static string TimeBeforeNoon {
            get {
                return ResourceManager.GetString("TimeBeforeNoon", resourceCulture);
            }
        }
        
        internal static string TimeHour {
            get {
                return ResourceManager.GetString("TimeHour", resourceCulture);
            }
        }
        
        internal static string TimeMinute {
            get {
                return ResourceManager.GetString("TimeMinute", resourceCulture);
            }
        }
        
        internal static string TimeSecond {
            get {
                return ResourceManager.GetString("TimeSecond", resourceCulture);
            }
        }
        
        internal static byte[] TT_UDShinGoPr6_Bold {
            get {
                object obj = ResourceManager.GetObject("TT_UDShinGoPr6_Bold", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] TT_UDShinGoPr6_DeBold {
            get {
                object obj = ResourceManager.GetObject("TT_UDShinGoPr6_DeBold", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] TT_UDShinGoPr6_Medium {
            get {
                object obj = ResourceManager.GetObject("TT_UDShinGoPr6_Medium", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static System.Drawing.Bitmap upImage {
            get {
                object obj = ResourceManager.GetObject("upImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap userLabel {
            get {
                object obj = ResourceManager.GetObject("userLabel", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string UseTable {
            get {
                return ResourceManager.GetString("UseTable", resourceCulture);
            }
        }
        
        internal static string WeekAddition {
            get {
                return ResourceManager.GetString("WeekAddition", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap プラ10mm {
            get {
                object obj = ResourceManager.GetObject("プラ10mm", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap 紙10mm {
            get {
                object obj = ResourceManager.GetObject("紙10mm", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap 紙6mm {
            get {
                object obj = ResourceManager.GetObject("紙6mm", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}

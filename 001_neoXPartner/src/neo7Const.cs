
/*
 * Collects the fixed values the rest of the code reads: file extensions and header ids, and field
 * lengths used when reading and writing data. It also holds Min/Max/Def groups that bound and
 * initialise item settings, sample barcode data, and image and setting id ranges. Most members are
 * compile-time consts, whose values are copied into callers at build time. The array tables and
 * discount_barcode_BarHeightMax are fields read at run time instead.
 */
namespace neoXPartner
{
    /// <summary>
    /// Apart from the dataSection_dataTypeString table, every member is const or static, so nothing
    /// else needs an instance.
    /// </summary>
    public class neo7Const
    {
        //
        //ファイル関連 <<
        //

        //各ファイルの拡張子
        public const string file_stdFileExt = ".lp7";
        public const string file_fa4FileExt = ".lpi";
        public const string file_stdMaster = ".lp7m";

        //ファイルの識別子
        public const string fileHeader_cfileId = "Neo7Data";
        /// <summary>
        /// Both ids, "Neo7Data" and "Neo7Temp", are eight characters long, matching
        /// fileHeader_cfileIdLength, so either fits the same id field.
        /// </summary>
        public const string fileHeader_cfileTmpId = "Neo7Temp";
        public const int fileHeader_cfileIdLength = 8;

        //ファイルヘッダサイズ
        public const uint fileHeader_fileHeaderSize = 512;

        //ファイルヘッダの現在のバージョン
        public const string fileHeader_cfileVersion = "1.0";

        //ファイルヘッダ〜使用情報関連の文字数
        public const int fileHeader_introduceLength = 64;
        /// <summary>
        /// The introduce text and the version string get 64 characters each, inside a whole file
        /// header of fileHeader_fileHeaderSize (512).
        /// </summary>
        public const int fileHeader_verStringLength = 64;
        public const string fileHeader_cpartnerVersion = "3.3.0.255";
        /// <summary>
        /// The two partner version strings share the "3.3.0" prefix and differ only in the last
        /// part, 255 versus 0.
        /// </summary>
        public const string fileHeader_partnerVerNew = "3.3.0.0";
        //
        //ファイル関連 >>
        //

        //
        //文字列関連 <<
        //

        //文字列の最大文字数
        public const int data_captionLengthMax = 32;

        //各データセクションの最初に書かれる"__sname"のバイト数と、dataSection_dataTypeTypeのバイト数
        public const int dataSection_headerLength = 64;
        /// <summary>
        /// Every entry of dataSection_dataTypeString below has at most four characters, for example
        /// "FONT" and "I4CF", so each fits this length. That table is an instance field rather than
        /// static, so it is reached through a neo7Const object. Its index is the type number, from
        /// 0, which maps to the empty string, up to 30 for "I4CF".
        /// </summary>
        public const int dataSection_dataTypeStringLength = 4;


        //各データセクションの先頭aに書かれるdataSection_dataTypeString
        public readonly string[] dataSection_dataTypeString = new string[] {
        "",     //type: 0
        "SYS",  //type: 1
        "FONT", //type: 2
        "BOOT", //type: 3
        "LAY",  //type: 4
        "PRE",  //type: 5
        "TAB",  //type: 6
        "AREA", //type: 7
        "IDX",  //type: 8
        "OPT",  //type: 9
        "MENU", //type: 10
        "LOG",  //type: 11
        "OLP",  //type: 12
        "ONEO", //type: 13
        "LAB",  //type: 14
        "WINF", //type: 15
        "MED",  //type: 16
        "IMG",  //type: 17
        "PRTG", //type: 18
        "PRTS", //type: 19
        "FRF",  //type: 20
        "FPGA", //type: 21
        "SUB1", //type: 22
        "CIO",  //type: 23
        "DFC",  //type: 24
        "EPS",  //type: 25
        "I4LS", //type: 26
        "FAEC", //type: 27
        "NOC",  //type: 28
        "I4IU", //type: 29
        "I4CF"  //type: 30
        };

        //固定の制御の初期化に使用する、その他の定数
        public const sbyte layoutItem_CompositeFillCharDefault = 32;    //空白
        public const int layoutItem_IDLength = 4;
        //
        //文字列関連 >>
        //

        //
        //barcode関連 <<
        //
        public const string barcode_CodebarStart = "ABCD";
        /// <summary>
        /// Codebar start characters come from "ABCD" and end characters from "ABCDTN*E". Both
        /// defaults below are 65, the ASCII code of 'A', which appears in both sets.
        /// </summary>
        public const string barcode_CodebarEnd = "ABCDTN*E";
        public const sbyte barcode_CodebarStartDef = 65;    //'A'
        public const sbyte barcode_CodebarEndDef = 65;      //'A'

        /// <summary>
        /// Module width runs 1..30 with default 3. The same range and default recur for
        /// discount_barcode_Module* and rss_Module*, while PDF417 module width uses 1..30 with
        /// default 2.
        /// </summary>
        public const byte barcode_ModuleWidthMin = 1;
        public const byte barcode_ModuleWidthMax = 30;
        public const byte barcode_ModuleWidthDefault = 3;
        /// <summary>
        /// Bar height has a minimum of 12 and a default of 80 but no maximum here.
        /// rss_BarcodeHeightMin and rss_BarcodeHeightDef repeat the values 12 and 80.
        /// </summary>
        public const ushort barcode_BarcodeHeightMin = 12;
        public const ushort barcode_BarcodeHeightDef = 80;
        public const byte barcode_RatioDef = 0;
        public const byte barcode_CDWayDef = 1;
        public const byte barcode_HriLocDef = 1;
        public const byte barcode_HriAlignDef = 3;
        public const byte barcode_BarTypeDef = 0;

        //バーコードの比率
        public static readonly float[] barcode_Ratios = new float[] {
            2f, 2.5f, 3f, 2.34f, 2.67f, 2.25f, 2.75f, 2.2f, 2.4f, 2.6f, 2.8f, 2.17f,
            2.84f, 2.15f, 2.29f, 2.43f, 2.58f, 2.72f, 2.86f, 2.125f, 2.375f, 2.625f, 2.875f
        };
        /// <summary>
        /// Runs parallel to barcode_Ratios: both hold 23 entries, and index i of one matches index
        /// i of the other. Each float is the second number of the pair divided by the first. "1:2"
        /// gives 2, "2:5" gives 2.5, and "3:7" gives 7 / 3 ≈ 2.33, stored as 2.34. A new ratio has
        /// to be added to both arrays at the same index.
        /// </summary>
        public static readonly string[] barcode_RatiosString = new string[] {
            "1:2", "2:5", "1:3", "3:7", "3:8", "4:9", "4:11", "5:11", "5:12", "5:13", "5:14", "6:13",
            "6:17", "7:15", "7:16", "7:17", "7:18", "7:19", "7:20", "8:17", "8:19", "8:21", "8:23"
        };

        //各バーコード毎のデフォルトデータ
        public const string BARCODE_DATA_EAN13 = "4901234567894";
        /// <summary>
        /// The EAN13 sample has 13 digits and the EAN8 sample 8, matching their names. The UPCA
        /// sample has 12 digits, UPCE 7 and ITF25 10.
        /// </summary>
        public const string BARCODE_DATA_EAN8 = "65378823";
        public const string BARCODE_DATA_UPCA = "071589812308";
        public const string BARCODE_DATA_UPCE = "1234565";
        public const string BARCODE_DATA_ITF25 = "1234567890";
        public const string BARCODE_DATA_CODEBAR = "123456";
        public const string BARCODE_DATA_CODE39 = "CODE39";
        public const string BARCODE_DATA_CODE128 = "CODE128";
        public const string BARCODE_DATA_EAN128 = "2143658709";
        /// <summary>
        /// EAN128_1 (8 digits) and EAN128_2 (4 digits) are shorter samples beside the 10-digit
        /// EAN128 one.
        /// </summary>
        public const string BARCODE_DATA_EAN128_1 = "11090909";
        public const string BARCODE_DATA_EAN128_2 = "2012";
        /// <summary>
        /// The two-dimensional codes get readable text prefixes instead of digits. "MicroQR:" is 8
        /// characters, well within qr_MicroQrDatalenMax (35).
        /// </summary>
        public const string BARCODE_DATA_MICROQR = "MicroQR:";
        public const string BARCODE_DATA_QR = "QR code:";
        /// <summary>
        /// The RSS14 and RSS_LIMIT samples are both 14 digits long.
        /// </summary>
        public const string BARCODE_DATA_RSS14 = "20012345678909";
        public const string BARCODE_DATA_RSS_LIMIT = "15012345678907";
        /// <summary>
        /// RSS_EXP_3 is the first 15 characters of RSS_EXP_1, and RSS_EXP_4 the first 16 of
        /// RSS_EXP_2. All four are longer than rss_RssExpDataLengthMin (4).
        /// </summary>
        public const string BARCODE_DATA_RSS_EXP_1 = "0190614141000013202000150";
        public const string BARCODE_DATA_RSS_EXP_2 = "01906141410000153202000150";
        public const string BARCODE_DATA_RSS_EXP_3 = "019061414100001";
        public const string BARCODE_DATA_RSS_EXP_4 = "0190614141000015";
        public const string BARCODE_DATA_PDF417 = "PDF417 code:";
        public const string BARCODE_DATA_MICROPDF = "Micro PDF417 code:";
        public const string BARCODE_DATA_PDF417_TR = "PDF417 Truncated code:";
        //
        //barcode関連 >>
        //

        //
        //font関連 <<
        //
        //システムフォントのサイズ最小値
        public const int font_SystemFontSizeMin = 6;
        //システムフォントのサイズ最大値
        //これ以上はフォントが崩れて見えなくなる
        public const int font_SystemFontSizeMax = 72;
        //property textのサイズ最大値
        public const int font_SystemTextFontSizeMax = 72;
        //フォントのサイズ最小値
        public const ushort font_FontSizeMin = 16;

        //フォントのサイズ最大値
        public const ushort font_FontSizeMax = 900;

        //フォントのサイズ初期値
        public const ushort font_FontSizeDef = 36;
        public const ushort font_FontUserSizeDef = 8;
        public const int font_FontZoomOutMax = 4;
        //読み込むフォントのサイズ最小値
        public const ushort font_FontReadFileMin = 1;
        //読み込むフォントのサイズ最大値 
        public const ushort FontReadFileMax = 900;

        //読み込むフォントのサイズ初期値
        public const ushort font_FontReadFileDef = 1;
        //フォントの和文, 欧文No最小値
        public const ushort font_FontNoMin = 1;
        //フォントの和文, 欧文No最大値
        public const ushort font_FontNoMax = 65535;
        //フォントの和文, 欧文No初期値
        public const ushort font_FontNoDef = 1105;
        //フォントのユーザフォント閾値
        public const ushort font_FontNoUser = 10000;
        //フォントのラベルコンバータフォント閾値
        public const ushort font_FontNoCustom = 9000;
        //フォントのintervalの幅
        public const sbyte font_IntervalMin = -128;
        /// <summary>
        /// −128 and 127 are the whole sbyte range, so any value of the type is accepted.
        /// text_TextBoxInterval* and dateTime_TimeDelimiterMin/Max use the same bounds.
        /// </summary>
        public const sbyte font_IntervalMax = 127;
        public const sbyte font_IntervalDef = 0;
        //フォントのstyleの値の範囲
        public const byte font_StyleMin = 0;
        /// <summary>
        /// Style values 0..63 fit in the low six bits of the byte.
        /// </summary>
        public const byte font_StyleMax = 63;
        public const byte font_StyleDef = 0;
        //ユーザーフォントが使用できる保存サイズ
        public const int font_UserFontsSizeInFlash = 1024 * 1024 * 15;
        //一つのフォントの最大サイズ
        public const int font_MaxFontSize = 1024 * 1024 * 15;
        //
        //font関連 >>
        //

        //
        //日時・時刻系関連 <<
        //
        public const int dateTime_DataLengthMax = 3;
        /// <summary>
        /// Date data length is 3, or 4 in the Teltavik variant.
        /// </summary>
        public const int dateTime_DataLengthMax_Teltavik = 4;
        /// <summary>
        /// DelimiterNone (0) and DelimiterKanji (1) cannot clash with the ASCII delimiter codes
        /// below, which are all 45 or higher.
        /// </summary>
        public const sbyte dateTime_DelimiterNone = 0;  //区切文字無し
        public const sbyte dateTime_DelimiterKanji = 1; //漢字区切文字
        /// <summary>
        /// The format letters build strings such as dateTime_DateFormatDef "yyyy.mm.dd". Month and
        /// minute both use 'm', so FormatMonth and FormatMinute compare equal, and a single letter
        /// cannot tell them apart.
        /// </summary>
        public const char dateTime_FormatYear = 'y';
        public const char dateTime_FormatMonth = 'm';
        public const char dateTime_FormatDay = 'd';
        public const char dateTime_FormatHour = 'h';
        public const char dateTime_FormatMinute = 'm';
        public const char dateTime_FormatSecond = 's';
        /// <summary>
        /// '.' and ':' are the same characters as dateTime_DateDelimiter1 (46) and
        /// dateTime_TimeDelimiter1 (58).
        /// </summary>
        public const char dateTime_DateFormatDelimiter = '.';
        public const char dateTime_HourFormatDelimiter = ':';
        //日付の区切文字
        public const sbyte dateTime_DateDelimiter1 = 46;    //'.'
        public const sbyte dateTime_DateDelimiter2 = 47;    //'/'
        public const sbyte dateTime_DateDelimiter3 = 45;    //'-'
        //時刻の区切文字
        public const sbyte dateTime_TimeDelimiter1 = 58;    //':'
        /// <summary>
        /// TimeDelimiter2 and TimeDelimiter3 reuse the codes of DateDelimiter2 and DateDelimiter3,
        /// '/' (47) and '-' (45).
        /// </summary>
        public const sbyte dateTime_TimeDelimiter2 = 47;    //'/'
        public const sbyte dateTime_TimeDelimiter3 = 45;    //'-'
        //日付の文字数 (yyyy.mm.dd)
        public const int dateTime_DateFormatLength = 10;
        //時刻の文字数 (hh:ss:mm)
        public const int dateTime_HourFormatLength = 8;
        public const int dateTime_DateJpnName = 6; // ex. 平成24年

        //TimeSystem初期値
        public const byte dateTime_TimeSystemDef = 0;
        //TimeDelmiter設定可能最小値
        public const sbyte dateTime_TimeDelimiterMin = -128;
        //TimeDelmiter設定可能最大値
        public const sbyte dateTime_TimeDelimiterMax = 127;
        //時刻のフォーマットの初期値
        public const string dateTime_TimeFormatDef = "hh";
        //WeekFormat初期値
        public const byte dateTime_WeekFormatDef = 0;
        //日付の表示に変化をつけるAdjustmentの初期値
        public const byte dateTime_AdjustUnitDef = 0;
        //日付の表示フォーマットの初期値
        public const string dateTime_DateFormatDef = "yyyy.mm.dd";

        //異なる日付と判定するまでの日数範囲
        public const byte dateTime_DaysSwitchMin = 1;
        /// <summary>
        /// The day range 1..99 excludes 0, and the default 4 lies inside it.
        /// </summary>
        public const byte dateTime_DaysSwitchMax = 99;
        public const byte dateTime_DaysSwitchDef = 4;
        //日付変化の印字時間に変化をつけるAdjustmentの範囲 
        public const int dateTime_AdjustDateHourMin = 0;
        /// <summary>
        /// The hour adjustment runs 0..999 and defaults to its minimum.
        /// </summary>
        public const int dateTime_AdjustDateHourMax = 999;
        public const int dateTime_AdjustDateHourDef = 0;
        //
        //線関連 <<
        //
        //線の太さの最小値と最大値
        public const byte line_LineWidthMin = 1;
        /// <summary>
        /// Line width covers 1..255, every byte value except 0.
        /// </summary>
        public const byte line_LineWidthMax = 255;
        //線の太さのデフォルト値
        public const byte line_LineWidthDefault = 3;
        //枠線の幅の最小値
        public const int line_RecWidthMin = 12;
        //枠線の幅のデフォルト値
        public const int line_RecWidthDefault = 80;
        //枠線の高さの最小値
        public const int line_RecHeightMin = 12;
        //枠線の高さのデフォルト値
        public const int line_RecHeightDefault = 80;
        //線の種類
        public const byte line_LineTypeMin = 0;
        /// <summary>
        /// Line types 0..3 and fill types 0..5 both default to 0, their lowest value.
        /// </summary>
        public const byte line_LineTypeMax = 3;
        public const byte line_LineTypeDef = 0;
        //塗りつぶしの種類
        public const byte line_FillTypeMin = 0;
        public const byte line_FillTypeMax = 5;
        public const byte line_FillTypeDef = 0;
        //枠の線幅と間隔の初期値
        public const int layoutItem_FrameLineWidthDef = 2;
        public const int layoutItem_FrameIntervalDef = 4;
        //
        //線関連 >>
        //

        //
        //数値リング(obsolete)関連 <<
        //

        //数値リングの種類
        public const byte numbRing_NumbRingMin = 0;
        /// <summary>
        /// Ring type 0..2 with default 0.
        /// </summary>
        public const byte numbRing_NumbRingMax = 2;
        public const byte numbRing_NumbRingDefault = 0;
        //数値リングの幅
        public const byte numbRing_NumbRingStepMin = 1;
        public const byte numbRing_NumbRingStepMax = 255;
        public const byte numbRing_NumbRingStepDefault = 1;
        //0回の数
        public const byte numbRing_NumbRingSameMin = 0;
        /// <summary>
        /// The same-count range allows 0, but its default is 1.
        /// </summary>
        public const byte numbRing_NumbRingSameMax = 255;
        public const byte numbRing_NumbRingSameDefault = 1;
        //数値リングの制御桁
        public const byte numbRing_NumbRingLenMin = 1;
        /// <summary>
        /// The control digit count runs 1..6 and defaults to 1.
        /// </summary>
        public const byte numbRing_NumbRingLenMax = 6;
        public const byte numbRing_NumbRingLenDefault = 1;
        //数値リング初期値
        public const byte numbRing_NumbRingStartMin = 0;
        /// <summary>
        /// The start value stops at 254, one below the byte maximum, while step and same-count
        /// reach 255.
        /// </summary>
        public const byte numbRing_NumbRingStartMax = 254;
        public const byte numbRing_NumbRingStartDef = 0;
        //スクロール1回で増えるリング数
        public const byte numbRing_ScrollMin = 0;
        /// <summary>
        /// Scroll runs 0..16 with default 10. ScrollAuto (0) and ScrollLetter (1) share their
        /// values with the bottom of that range.
        /// </summary>
        public const byte numbRing_ScrollMax = 16;
        public const byte numbRing_ScrollDef = 10;
        public const byte numbRing_ScrollAuto = 0;
        public const byte numbRing_ScrollLetter = 1;
        //印字終了後に数値リングの値を保存する
        public const bool numbRing_NumbRingSaveDefault = true;
        //数値リングのプロパティ最小値(obsolete)
        public const byte numbRing_NumbRingPropertyMin = 0;
        //数値リングのプロパティ最大値(obsolete)
        public const byte numbRing_NumbRingPropertyMax = 224;
        //数値リングのプロパティ初期値(obsolete)
        public const byte numbRing_NumbRingPropertyDef = 160;
        //
        //数値リング(obsolete)関連 >>
        //

        //
        //pdf417関連 <<
        //
        public const byte pdf417_ModuleWidthMin = 1;
        public const byte pdf417_ModuleWidthMax = 30;
        public const byte pdf417_ModuleWidthDef = 2;
        public const byte pdf417_ModuleHeightMin = 1;
        public const byte pdf417_ModuleHeightMax = 255;
        public const byte pdf417_ModuleHeightDef = 6;
        /// <summary>
        /// EccLvlPercent (−1) lies below EccLvlMin (0), so it never equals any of the levels 0..8.
        /// EccPercent has its own range of 0..400.
        /// </summary>
        public const sbyte pdf417_EccLvlPercent = -1;
        public const sbyte pdf417_EccLvlMin = 0;
        public const sbyte pdf417_EccLvlMax = 8;
        public const sbyte pdf417_EccLvlDef = 0;
        public const ushort pdf417_EccPercentMin = 0;
        public const ushort pdf417_EccPercentMax = 400;     //（partnersでの設定範囲）
        public const ushort pdf417_EccPercentDef = 0;
        /// <summary>
        /// For the PDF417 symbol size, Auto (0) is also each axis's minimum and default; X runs to
        /// 30 and Y to 90. The Micro PDF X size runs 1..4 and has no zero value.
        /// </summary>
        public const byte pdf417_Pdf147SymbolSizeAuto = 0;
        public const byte pdf417_Pdf147SymbolSizeXMin = 0;
        public const byte pdf417_Pdf147SymbolSizeXMax = 30;
        public const byte pdf417_Pdf147SymbolSizeXDef = 0;

        public const byte pdf417_Pdf147SymbolSizeYMin = 0;
        public const byte pdf417_Pdf147SymbolSizeYMax = 90;
        public const byte pdf417_Pdf147SymbolSizeYDef = 0;
        public const byte pdf417_MicroPdfSymbolSizeXMin = 1;
        public const byte pdf417_MicroPdfSymbolSizeXMax = 4;
        public const byte pdf417_MicroPdfSymbolSizeXDef = 1;
        //AspectRatioはfloatで取るので注意
        public const float pdf417_AspectRatioMin = 0.1f;
        /// <summary>
        /// The aspect ratio range is 0.1..10 with default 0.5, all held as float.
        /// </summary>
        public const float pdf417_AspectRatioMax = 10;
        public const float pdf417_AspectRatioDef = 0.5f;
        public const byte pdf417_PdfTypeMin = 0;
        /// <summary>
        /// PDF type runs 0..2 and defaults to 0.
        /// </summary>
        public const byte pdf417_PdfTypeMax = 2;
        public const byte pdf417_PdfTypeDef = 0;
        //
        //pdf417関連 >>
        //

        //
        //price関連 <<
        //

        //税額符号intervalの初期値
        public const sbyte price_PriceMarkIntervalDef = 0;

        //税額符号の1桁あたりのバイト数
        public const int price_MarkCodeByteLength = 2;
        //
        //price関連 >>
        //

        //
        //qr関連 <<
        //
        public const int qr_Version = 100;
        /// <summary>
        /// QR cell size runs 1..64 with default 4. Level runs 0..3 with default 0.
        /// </summary>
        public const byte qr_CellMin = 1;
        public const byte qr_CellMax = 64;
        public const byte qr_CellDef = 4;
        public const byte qr_LevelMin = 0;
        public const byte qr_LevelMax = 3;
        public const byte qr_LevelDef = 0;
        public const byte qr_MaskNoMin = 0;
        public const byte qr_MaskNoMax = 9;
        /// <summary>
        /// Mask numbers 0..9 keep two special values at the top: 8 is MaskNoNone and 9 is
        /// MaskNoAuto, so the default 9 is the auto value.
        /// </summary>
        public const byte qr_MaskNoNone = 8;
        public const byte qr_MaskNoAuto = 9;
        public const byte qr_MaskNoDef = 9;
        public const byte qr_ModuleMin = 0;
        /// <summary>
        /// Module runs 0..2 and defaults to 1, the middle value.
        /// </summary>
        public const byte qr_ModuleMax = 2;
        public const byte qr_ModuleDef = 1;
        public const int qr_MicroQrDatalenMax = 35;
        //
        //qr関連 >>
        //

        //
        //rss関連 <<
        //
        public const byte rss_TypeMin = 0;
        /// <summary>
        /// RSS type runs 0..6 with default 0.
        /// </summary>
        public const byte rss_TypeMax = 6;
        public const byte rss_TypeDef = 0;
        public const int rss_RssExpDataLengthMin = 4;
        public const byte rss_ModuleMin = 1;
        public const byte rss_ModuleMax = 30;
        public const byte rss_ModuleDef = 3;
        /// <summary>
        /// SymbolX runs 2..20 with default 6. Expand runs 4..74 and defaults to its minimum, which
        /// equals rss_RssExpDataLengthMin (4).
        /// </summary>
        public const byte rss_SymbolXMin = 2;
        public const byte rss_SymbolXMax = 20;
        public const byte rss_SymbolXDef = 6;
        public const byte rss_ExpandMin = 4;
        public const byte rss_ExpandMax = 74;
        public const byte rss_ExpandDef = 4;
        /// <summary>
        /// The check-digit way is 0 or 1, defaulting to 1 like barcode_CDWayDef.
        /// </summary>
        public const byte rss_CDWayMin = 0;
        public const byte rss_CDWayMax = 1;
        public const byte rss_CDWayDef = 1;
        public const byte rss_HriLocMin = 0;
        public const byte rss_HriLocMax = 3;
        public const byte rss_HriLocDef = 1;
        public const byte rss_HriAlignMin = 0;
        public const byte rss_HriAlignMax = 3;
        public const byte rss_HriAlignDef = 3;
        public const ushort rss_BarcodeHeightMin = 12;
        public const ushort rss_BarcodeHeightDef = 80;
        //
        //rss関連 >>
        //

        //
        //text関連 <<
        //
        public const ushort text_TextBoxWidthMin = 12;
        /// <summary>
        /// Text box width and height both use a minimum of 12 and a default of 300. 12 is also the
        /// minimum of line_RecWidth, line_RecHeight and barcode height.
        /// </summary>
        public const ushort text_TextBoxWidthDef = 300;
        public const ushort text_TextBoxHeightMin = 12;
        public const ushort text_TextBoxHeightDef = 300;
        public const sbyte text_TextBoxIntervalMin = -128;
        public const sbyte text_TextBoxIntervalMax = 127;
        /// <summary>
        /// The interval default 4 sits inside the full sbyte range given above.
        /// </summary>
        public const sbyte text_TextBoxIntervalDef = 4;
        //
        //text関連 >>
        //

        //
        ////barcodeとtext共通 <<
        //
        //選択時にレイアウト上のアイテムを縁取る量
        public const int layoutItem_DrawActivedConst = 6;

        //キャプションの長さ最大値
        public const int layoutItem_CaptionLengthMax = 32;

        //進行方向に配置するときのX座標最小値
        public const short layoutItem_XMin = -19999;
        //進行方向に配置するときのX座標最大値
        public const short layoutItem_XMax = 19999;
        //進行方向に配置するときのXの初期値
        public const short layoutItem_XDef = 0;
        //横方向に配置するときのY座標最小値
        public const short layoutItem_YMin = -19999;
        //横方向に配置するときのY座標最大値
        public const short layoutItem_YMax = 19999;
        //横方向に配置するときのY座標初期値
        public const short layoutItem_YDef = 0;
        //データ入力部分のデータ長の最大値
        public const ushort layoutItem_DataLengthMax = 2000;
        //金額時のデジット数の最大値
        public const int layoutItem_DigictCountMax = 4;
        //item種類の初期値
        public const sbyte layoutItem_TypeDef = 0;
        //DataSourceの最小値
        public const uint layoutItem_DataSourceMin = 0x00000000;
        //DataSourceの最大値
        public const uint layoutItem_DataSourceMax = 0x000000FF;
        //DataSourceの初期値
        public const uint layoutItem_DataSourceDef = 0x00000000;
        //InputPropertyの最小値
        public const uint layoutItem_InputPropertyMin = 0x00000000;
        //InputPropertyの最大値
        public const uint layoutItem_InputPropertyMax = 0x00000FFF;
        //InputPropertyの初期値
        public const uint layoutItem_InputPropertyDef = 0x00000000;
        //DataSetの範囲
        public const byte layoutItem_DataSetMin = 0;
        /// <summary>
        /// DataSet spans the whole byte 0..0xFF. Its default 0xE0 is 224, the same number as
        /// numbRing_NumbRingPropertyMax.
        /// </summary>
        public const byte layoutItem_DataSetMax = 0xFF;
        public const byte layoutItem_DataSetDef = 0xE0;

        //テーブル番号の初期値
        public const ushort layoutItem_TableNoDef = 0;
        //フィールド番号の初期値
        public const byte layoutItem_TableFieldNoDef = 0;
        //固定データ番号の最小値
        public const ushort layoutItem_FixDataNoMin = 0;
        //固定データ番号の最大値
        public const ushort layoutItem_FixDataNoMax = 1000;
        //固定データ番号の初期値
        public const ushort layoutItem_FixDataNoDef = 0;
        //計算式番号の最小値
        public const ushort layoutItem_FormulaNoMin = 0;
        //計算式番号の最大値
        public const ushort layoutItem_FormulaNoMax = 1000;
        //計算式番号の初期値
        public const ushort layoutItem_FormulaNoDef = 0;
        //ログのフィールド番号の最小値
        public const byte layoutItem_LogFieldNoMin = 0;
        //ログのフィールド番号の最大値
        public const byte layoutItem_LogFieldNoMax = 100;
        //ログのフィールド番号の初期値
        public const byte layoutItem_LogFieldNoDef = 0;
        //テキストのプリセット番号の桁数の初期値
        public const ushort layoutItem_TextPresetNoAlignWidthDef = 24;
        //数値の桁数（小数桁も含む）の初期値
        public const ushort layoutItem_PriceAlignWidthDef = 15;
        //
        //barcodeとtext共通 >>
        //

        //log用の項目数の数
        public const int log_FiledCountMax = 100;

        //レイアウトアイテムの各部分のデータサイズ
        //レイアウトアイテム部分のデータサイズ
        public const int layoutItem_BaseDataWriteSize = 144;

        //書込み可能なレイアウトアイテムのデータサイズ
        public const int layoutItem_DataWriteSize = 256;

        //EXP追加分のデータサイズ
        public const int layoutItem_ExtDataWriteSize1 = 160;

        //未使用部分のデータサイズ 
        public const int layoutItem_ExtDataWriteSize2 = 96;

        //総印字面積の割合, 価格部の割合, 文字列部の割合
        public const int font_Barcode = 3;
        public const int font_Price = 133;
        /// <summary>
        /// font_Text and font_DateTime share the value 1105, which is also font_FontNoDef.
        /// </summary>
        public const int font_Text = 1105;
        public const int font_DateTime = 1105;
        public const int font_PresetNo = 100;

        public const int label_DataSize = 256;

        //ラベルフォーマット情報のguidの文字列長
        public const int guid_Length = 36;

        //レイアウトのcid
        public static readonly uint[] layout_cids = new uint[] {
            0, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 1100, 1200, 1300, 1400, 1500,
            1600, 1700, 1800, 1900, 2000, 2100, 2200, 2300, 2400, 2500, 2600, 2700, 2800, 2900, 3000, 3100
        };
        //
        //image関連 <<
        //
        //1つのラベルに登録できる画像の数
        public const int image_CountMin = 0;
        public const int image_CountMax = 500;
        //画像番号の範囲
        public const ushort image_NoMin = 1;
        /// <summary>
        /// Image numbers are split into bands: up to 10000 for marks, up to 20000 for images, then
        /// 20001 to 23000 in three Teltavik bands of 1000 each for marks, images and POP.
        /// </summary>
        public const ushort image_NoMax = 60000;
        // 画像データID部長
        public const int image_IdLength = 5;
        //マーク画像番号の境界値
        public const ushort image_IdMarkMax = 10000;
        //画像番号の境界値
        public const ushort image_IdImageMax = 20000;
        //切替え値
        public const ushort image_TeltavikMarkMin = 20001;
        /// <summary>
        /// The Teltavik bands are contiguous: each Min is one above the previous Max, starting
        /// right after image_IdImageMax (20000). Any number from 20001 to 23000 therefore falls
        /// into exactly one band.
        /// </summary>
        public const ushort image_TeltavikMarkMax = 21000;
        public const ushort image_TeltavikImageMin = 21001;
        public const ushort image_TeltavikImageMax = 22000;
        public const ushort image_TeltavikPopMin = 22001;
        public const ushort image_TeltavikPopMax = 23000;
        //
        //image関連 >>
        //

        //
        //label関連 <<
        //
        //Labelのフォーマット情報に書かれるファイル名 
        public const string label_FileVer = "Neo7PartnerLabelFileV1.0";
        /// <summary>
        /// The label caption allows 50 characters, more than the 32 of data_captionLengthMax.
        /// </summary>
        public const int label_CaptionLength = 50;  //キャプションの文字数
        //印字速度の初期値
        public const byte label_PrintSpeedDef = 100;
        //印字速度の初期値 for AC500v
        public const byte label_PrintSpeedDefAC = 130;
        //
        //label関連 >>
        //

        //
        //discount関連 <<
        //

        public const int discount_TermFormatLength = 14;   //印字期間フォーマットの文字数
        //
        //以下はバーコードの設定値 <<
        //

        //バーコード種別
        public const byte discount_barcode_BarTypeMin = 0;
        /// <summary>
        /// Min, Max and Def are all 0, so only one discount bar type is accepted.
        /// </summary>
        public const byte discount_barcode_BarTypeMax = 0;
        public const byte discount_barcode_BarTypeDef = 0;

        //モジュール幅
        public const byte discount_barcode_ModuleMin = 1;
        public const byte discount_barcode_ModuleMax = 30;
        public const byte discount_barcode_ModuleDef = 3;
        /// <summary>
        /// Unlike its neighbours this is a static field, not a const. Its value is read at run time
        /// and can be assigned, while BarHeightMin and BarHeightDef stay const; all three are 1
        /// here.
        /// </summary>
        public static ushort discount_barcode_BarHeightMax = 1;    //単位なし（型変更できず）
        public const ushort discount_barcode_BarHeightMin = 1;    //単位なし（型変更できず）
        public const ushort discount_barcode_BarHeightDef = 1;    //単位なし（型変更できず）

        //印字位置
        public const byte discount_barcode_HriLocMin = 0;
        public const byte discount_barcode_HriLocMax = 3;
        public const byte discount_barcode_HriLocDef = 1;

        //印字位置合わせ
        public const byte discount_barcode_HriAlignMin = 0;
        public const byte discount_barcode_HriAlignMax = 3;
        public const byte discount_barcode_HriAlignDef = 3;

        //バーコード関連の子アイテム数
        public const int discount_barcode_ChildrenCount = 8;
        //以下はバーコードの設定値 >>
        //

        //ソフト・プリンタ・共通ネットワーク関連ID問わない（１）<<
        public const uint setting_JpnYear = 27;
        /// <summary>
        /// Ids 27 to 34 are consecutive, while Jan13PcPrice4 (54), Tax1 (161) and Tax2 (162) lie
        /// outside that run.
        /// </summary>
        public const uint setting_JpnYearName = 28;
        public const uint setting_Tax = 29;
        public const uint setting_InputMode = 30;
        public const uint setting_Jan13Price4 = 31;
        public const uint setting_Jan13Price5 = 32;
        public const uint setting_Jan13Price6 = 33;
        public const uint setting_Jan8Price = 34;
        public const uint setting_Jan13PcPrice4 = 54;
        public const uint setting_Tax1 = 161;
        public const uint setting_Tax2 = 162;
        //ソフト・プリンタ・共通ネットワーク関連ID問わない（１）>>


        public const ushort table_storeId = 65535;
        /// <summary>
        /// table_storeId is 65535, the ushort maximum, and table_taxId is the value just below it,
        /// so both sit at the top of the ushort range.
        /// </summary>
        public const ushort table_taxId = 65534;
        /// <summary>
        /// Both custom ids, "O000" and "H000", are setting_id_length (4) characters: one letter
        /// followed by setting_id_length_number (3) digits.
        /// </summary>
        public const int setting_id_length = 4;
        public const int setting_id_length_number = 3;
        public const string setting_custom_id = "O000";
        public const string printer_info_custom_id = "H000";
        //
        //discount関連 >>
        //
    }
}

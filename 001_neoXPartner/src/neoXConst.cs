/*
 * Holds the shared limits, defaults, sample values and lookup tables for the label layout program:
 * ranges for text boxes, fonts, barcodes, QR, PDF417, dates, lines, images, tables, discounts and
 * label media, plus id ranges and id-keyed dictionaries. Nearly every member is a compile-time
 * constant or a static readonly field set once at type initialization. A few static fields, such
 * as discount_barcode_BarHeightMax, LabelConst.MarkLocationMax and the DiscountDefaultData
 * strings, are writable, so they are process-wide state seen by every reader. The only executable
 * logic is GetCaptionLabel, which scans the labels table for an entry matching a label type and
 * size. Several tables are parallel arrays or dictionaries whose keys repeat other constants, so
 * entries must be changed together.
 */
using neoXPartner;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace neoXPartner
{
    /// <summary>
    /// Abstract with only const and static members, so it is never instantiated and is used purely
    /// as a namespace for values. Callers get a const value copied into their own compiled code at
    /// build time, while a static readonly value is read at run time. Changing a const therefore
    /// only reaches code in other assemblies after they are rebuilt.
    /// </summary>
    public abstract class neoXConst
    {
        /// <summary>
        /// Path.GetExtension returns ".lp10m" for a master file, which is not equal to ".lp10", so
        /// an exact comparison of extensions tells the two kinds apart.
        /// </summary>
        public const string file_stdExt = ".lp10";
        public const string file_stdMaster = ".lp10m";
        public const string file_menu = ".mn10";
        /// <summary>
        /// data_captionLengthMax (32) and label_CaptionLength (50, below) are separate caption
        /// limits, so text that fits one can still exceed the other.
        /// </summary>
        public const int data_captionLengthMax = 32;
        public const int formula_length = 64;
        /// <summary>
        /// 36 is the length of Guid.ToString() in its default format: 32 hex digits plus 4 hyphens.
        /// </summary>
        public const int guid_Length = 36;
        /// <summary>
        /// The discount item ids such as "%000", the "Z001" style ids and the setting ids "O000"
        /// and "H000" are all four characters, the same as this length.
        /// </summary>
        public const int layoutItem_IDLength = 4;
        public const int layoutItem_DataWriteSize = 512;
        public const sbyte layoutItem_CompositeFillCharDefault = 32;
        public const int layoutItem_FrameLineWidthDef = 2;
        public const int layoutItem_FrameIntervalDef = 4;
        /// <summary>
        /// Text box width and height both run from 12 to 9440 with a default of 300. The maximums
        /// are static readonly rather than const, so they are read at run time. 9440 also appears
        /// as barcode_BarcodeHeightMax and image_heightMax.
        /// </summary>
        public const short text_TextBoxWidthMin = 12;
        public static readonly short text_TextBoxWidthMax = 9440;
        public const short text_TextBoxWidthDef = 300;
        public const short text_TextBoxHeightMin = 12;

        public static readonly short text_TextBoxHeightMax = 9440;
        public const short text_TextBoxHeightDef = 300;
        /// <summary>
        /// These bounds cover the whole sbyte range (-128..127), so a Min/Max check on an sbyte
        /// value can never reject it. The same is true of font_IntervalMin/Max,
        /// price_PriceMarkIntervalMin/Max and dateTime_TimeDelimiterMin/Max.
        /// </summary>
        public const sbyte text_TextBoxIntervalMin = sbyte.MinValue;
        public const sbyte text_TextBoxIntervalMax = 127;
        public const sbyte text_TextBoxIntervalDef = 4;
        /// <summary>
        /// font_Text, font_DateTime and font_FontNoDef all hold 1105. They are separate constants,
        /// though, so changing one leaves the others as they are.
        /// </summary>
        public const int font_Barcode = 3;
        public const int font_Price = 133;
        public const int font_Text = 1105;
        public const int font_DateTime = 1105;
        public const int font_PresetNo = 100;
        /// <summary>
        /// Two independent font size ranges: 6..72 here and 16..900 in font_FontSizeMin/Max. A
        /// value can be valid in one and not the other; for example, 8 (font_FontUserSizeDef) lies
        /// inside 6..72 but below 16.
        /// </summary>
        public const int font_SystemFontSizeMin = 6;
        public const int font_SystemFontSizeMax = 72;
        public const int font_SystemTextFontSizeMax = 72;
        public const short font_FontSizeMin = 16;
        public const short font_FontSizeMax = 900;
        public const short font_FontSizeDef = 36;
        public const short font_FontUserSizeDef = 8;
        public const int font_FontZoomOutMin = 1;
        public const int font_FontZoomOutMax = 4;
        public const short font_FontReadFileMin = 1;
        public const short FontReadFileMax = 900;
        public const short font_FontReadFileDef = 1;
        public const int font_CountMax = 200;
        /// <summary>
        /// Font numbers run from 1 to 32767, which is short.MaxValue, so every valid number fits
        /// the short type used here. The special numbers 9000, 10000 and 20000 all lie inside that
        /// range.
        /// </summary>
        public const short font_FontNoMin = 1;
        public const short font_FontNoMax = 32767;
        public const short font_FontNoDef = 1105;
        public const short font_FontNoUser = 10000;
        public const short font_FontNoTmp = 20000;
        public const short font_FontNoCustom = 9000;
        public const sbyte font_IntervalMin = sbyte.MinValue;
        public const sbyte font_IntervalMax = 127;
        public const sbyte font_IntervalDef = 0;
        /// <summary>
        /// Style values run 0..63 with default 0.
        /// </summary>
        public const byte font_StyleMin = 0;
        public const byte font_StyleMax = 63;
        public const byte font_StyleDef = 0;
        /// <summary>
        /// Default values for this group sit inside their bounds: the ring value 0 in 0..2, step 1
        /// in 1..255 (zero excluded), repeat count 1 in 0..255, and length 1 in 1..6.
        /// </summary>
        public const byte numbRing_NumbRingMin = 0;
        public const byte numbRing_NumbRingMax = 2;
        public const byte numbRing_NumbRingDefault = 0;
        public const byte numbRing_NumbRingStepMin = 1;
        public const byte numbRing_NumbRingStepMax = 255;
        public const byte numbRing_NumbRingStepDefault = 1;
        public const byte numbRing_NumbRingSameMin = 0;
        public const byte numbRing_NumbRingSameMax = 255;
        public const byte numbRing_NumbRingSameDefault = 1;
        public const byte numbRing_NumbRingLenMin = 1;
        public const byte numbRing_NumbRingLenMax = 6;
        public const byte numbRing_NumbRingLenDefault = 1;
        /// <summary>
        /// The start value stops at 254, one below byte.MaxValue, while the step range goes up to
        /// 255.
        /// </summary>
        public const byte numbRing_NumbRingStartMin = 0;
        public const byte numbRing_NumbRingStartMax = 254;
        public const byte numbRing_NumbRingStartDef = 0;
        /// <summary>
        /// The scroll range is 0..16 with default 10. numbRing_ScrollAuto (0) and
        /// numbRing_ScrollLetter (1) both fall inside that range, at its two lowest values.
        /// </summary>
        public const byte numbRing_ScrollMin = 0;
        public const byte numbRing_ScrollMax = 16;
        public const byte numbRing_ScrollDef = 10;
        public const byte numbRing_ScrollAuto = 0;
        public const byte numbRing_ScrollLetter = 1;
        /// <summary>
        /// 番号呼出リセットフラグ
        /// </summary>
        public const bool numbRing_NumbRingSaveDefault = true;
        /// <summary>
        /// Codebar start and end characters are given as sets in strings. "ABCD" is the prefix of
        /// "ABCDTN*E", so every allowed start character is also an allowed end character.
        /// </summary>
        public const string barcode_CodebarStart = "ABCD";
        public const string barcode_CodebarEnd = "ABCDTN*E";
        public const sbyte barcode_CodebarStartDef = 65;
        public const sbyte barcode_CodebarEndDef = 65;
        /// <summary>
        /// The module width range is 1..30 with default 3. The separate _resize minimum of 2 is one
        /// higher than barcode_ModuleWidthMin.
        /// </summary>
        public const byte barcode_ModuleWidthMin_resize = 2;
        public const byte barcode_ModuleWidthMin = 1;
        public const byte barcode_ModuleWidthMax = 30;
        public const byte barcode_ModuleWidthDefault = 3;
        public const short barcode_BarcodeHeightMin = 12;
        /// <summary>
        /// Unlike the short min (12) and default (80), this maximum is a ushort and static
        /// readonly. Mixing them in arithmetic or comparisons promotes both to int.
        /// </summary>
        public static readonly ushort barcode_BarcodeHeightMax = 9440;
        public const short barcode_BarcodeHeightDef = 80;
        public const byte barcode_RatioDef = 0;
        /// <summary>
        /// These defaults (check digit 1, HRI location 1, HRI alignment 3) match the rss_ and
        /// discount_barcode_ defaults of the same name, but each is its own constant.
        /// </summary>
        public const byte barcode_CDWayDef = 1;
        public const byte barcode_HriLocDef = 1;
        public const byte barcode_HriAlignDef = 3;
        public const byte barcode_BarTypeDef = 0;
        /// <summary>
        /// This array is parallel to barcode_RatiosString: both have 23 entries, and each float is
        /// roughly the second number of the string at the same index divided by the first. For
        /// example, index 5 holds "4:9", and 9 / 4 = 2.25; index 22 holds "8:23", and 23 / 8 =
        /// 2.875. Adding, removing or reordering an entry in one array without the other breaks the
        /// pairing.
        /// </summary>
        public static readonly float[] barcode_Ratios = new float[] {
                                                                    2f,
                                                                    2.5f,
                                                                    3f,
                                                                    2.34f,
                                                                    2.67f,
                                                                    2.25f,
                                                                    2.75f,
                                                                    2.2f,
                                                                    2.4f,
                                                                    2.6f,
                                                                    2.8f,
                                                                    2.17f,
                                                                    2.84f,
                                                                    2.15f,
                                                                    2.29f,
                                                                    2.43f,
                                                                    2.58f,
                                                                    2.72f,
                                                                    2.86f,
                                                                    2.125f,
                                                                    2.375f,
                                                                    2.625f,
                                                                    2.875f
                                                                };
        /// <summary>
        /// These are display texts for the ratios, read by index alongside barcode_Ratios. For
        /// example, index 0 "1:2" pairs with 2f, and index 2 "1:3" pairs with 3f.
        /// </summary>
        public static readonly string[] barcode_RatiosString = new string[] {
                                                                    "1:2",
                                                                    "2:5",
                                                                    "1:3",
                                                                    "3:7",
                                                                    "3:8",
                                                                    "4:9",
                                                                    "4:11",
                                                                    "5:11",
                                                                    "5:12",
                                                                    "5:13",
                                                                    "5:14",
                                                                    "6:13",
                                                                    "6:17",
                                                                    "7:15",
                                                                    "7:16",
                                                                    "7:17",
                                                                    "7:18",
                                                                    "7:19",
                                                                    "7:20",
                                                                    "8:17",
                                                                    "8:19",
                                                                    "8:21",
                                                                    "8:23"
                                                                };
        /// <summary>
        /// qr_Version (100) is a separate constant from the qr_version_min..qr_version_max range
        /// (0..40), and its value lies outside that range.
        /// </summary>
        public const int qr_Version = 100;
        public const byte qr_CellMin = 1;
        public const byte qr_CellMax = 64;
        public const byte qr_CellDef = 4;
        public const byte qr_LevelMin = 0;
        public const byte qr_LevelMax = 3;
        public const byte qr_LevelDef = 0;
        /// <summary>
        /// The mask range 0..9 includes two named values: qr_MaskNoNone (8) and qr_MaskNoAuto (9).
        /// The default equals the auto value.
        /// </summary>
        public const byte qr_MaskNoMin = 0;
        public const byte qr_MaskNoMax = 9;
        public const byte qr_MaskNoNone = 8;
        public const byte qr_MaskNoAuto = 9;
        public const byte qr_MaskNoDef = 9;
        /// <summary>
        /// The QR module setting takes 0..2 with default 1. qr_MicroQrDatalenMax caps MicroQR data
        /// at 35.
        /// </summary>
        public const byte qr_ModuleMin = 0;
        public const byte qr_ModuleMax = 2;
        public const byte qr_ModuleDef = 1;
        public const int qr_MicroQrDatalenMax = 35;
        public const byte qr_version_min = 0;
        public const byte qr_version_max = 40;
        public const byte qr_version_def = 0;
        /// <summary>
        /// RSS type runs 0..6. rss_RssExpDataLengthMin (4) is at or below the lengths of all four
        /// BARCODE_DATA_RSS_EXP samples (25, 26, 15 and 16 characters).
        /// </summary>
        public const byte rss_TypeMin = 0;
        public const byte rss_TypeMax = 6;
        public const byte rss_TypeDef = 0;
        public const int rss_RssExpDataLengthMin = 4;
        public const byte rss_ModuleMin = 1;
        public const byte rss_ModuleMax = 30;
        public const byte rss_ModuleDef = 3;
        public const byte rss_SymbolXMin = 2;
        public const byte rss_SymbolXMax = 20;
        public const byte rss_SymbolXDef = 6;
        public const byte rss_ExpandMin = 4;
        public const byte rss_ExpandMax = 74;
        public const byte rss_ExpandDef = 4;
        public const byte rss_CDWayMin = 0;
        public const byte rss_CDWayMax = 1;
        public const byte rss_CDWayDef = 1;
        public const byte rss_HriLocMin = 0;
        public const byte rss_HriLocMax = 3;
        public const byte rss_HriLocDef = 1;
        public const byte rss_HriAlignMin = 0;
        public const byte rss_HriAlignMax = 3;
        public const byte rss_HriAlignDef = 3;
        /// <summary>
        /// The RSS height minimum and default (12 and 80) equal the barcode ones, but no RSS height
        /// maximum is declared here.
        /// </summary>
        public const short rss_BarcodeHeightMin = 12;
        public const short rss_BarcodeHeightDef = 80;
        public const byte pdf417_ModuleWidthMin = 1;
        public const byte pdf417_ModuleWidthMax = 30;
        public const byte pdf417_ModuleWidthDef = 2;
        public const byte pdf417_ModuleHeightMin = 1;
        public const byte pdf417_ModuleHeightMax = 255;
        public const byte pdf417_ModuleHeightDef = 6;
        /// <summary>
        /// pdf417_EccLvlPercent (-1) lies below pdf417_EccLvlMin (0), so it cannot be mistaken for
        /// any level in 0..8. The percent itself has its own range, 0..400.
        /// </summary>
        public const sbyte pdf417_EccLvlPercent = -1;
        public const sbyte pdf417_EccLvlMin = 0;
        public const sbyte pdf417_EccLvlMax = 8;
        public const sbyte pdf417_EccLvlDef = 0;
        public const short pdf417_EccPercentMin = 0;
        public const short pdf417_EccPercentMax = 400;
        public const short pdf417_EccPercentDef = 0;
        /// <summary>
        /// The auto size value 0 equals both symbol size minimums and both defaults, so a default X
        /// or Y size is the auto value.
        /// </summary>
        public const byte pdf417_SymbolSizeAuto = 0;
        public const byte pdf417_SymbolSizeXMin = 0;
        public const byte pdf417_SymbolSizeXMax = 30;
        public const byte pdf417_SymbolSizeXDef = 0;
        public const byte pdf417_SymbolSizeYMin = 0;
        public const byte pdf417_SymbolSizeYMax = 90;
        public const byte pdf417_SymbolSizeYDef = 0;
        /// <summary>
        /// Micro PDF widths run 1..4, a narrower range than pdf417_SymbolSizeX (0..30), and they
        /// have no auto value of 0.
        /// </summary>
        public const byte pdf417_MicroPdfSymbolSizeXMin = 1;
        public const byte pdf417_MicroPdfSymbolSizeXMax = 4;
        public const byte pdf417_MicroPdfSymbolSizeXDef = 1;
        /// <summary>
        /// The aspect ratio is a float range of 0.1..10 with default 0.5. Because these are float
        /// constants, comparisons against them are subject to float rounding.
        /// </summary>
        public const float pdf417_AspectRatioMin = 0.1F;
        public const float pdf417_AspectRatioMax = 10F;
        public const float pdf417_AspectRatioDef = 0.5F;
        public const byte pdf417_PdfTypeMin = 0;
        public const byte pdf417_PdfTypeMax = 2;
        public const byte pdf417_PdfTypeDef = 0;
        public const sbyte price_PriceMarkIntervalDef = 0;
        public const int price_MarkCodeByteLength = 2;
        /// <summary>
        /// Date and time data length is 3 or 4, since min and max differ by one.
        /// </summary>
        public const int dateTime_DataLengthMin = 3;
        public const int dateTime_DataLengthMax = 4;
        /// <summary>
        /// Two minimums exist side by side: 1 for fields that need data, and
        /// layoutItem_DataLengthMinZero 0 where empty data is allowed. The maximum of 2000 equals
        /// item_datalenMax and table_FieldLengthMax.
        /// </summary>
        public const short layoutItem_DataLengthMax = 2000;
        public const short layoutItem_DataLengthMin = 1;
        public const short layoutItem_DataLengthMinZero = 0;
        /// <summary>
        /// Counter data is capped at 4, the same as counter_PrintDataLen. Price and QR data are
        /// capped at 8.
        /// </summary>
        public const short counter_DataLengthMax = 4;
        public const short price_DataLengthMax = 8;
        public const short qr_DataLengthMax = 8;
        /// <summary>
        /// The delimiter selector values 0 and 1 are distinct from the character delimiters below,
        /// which hold ASCII codes 45 to 58 ('-', '.', '/', ':'), so none collides with 0 or 1.
        /// </summary>
        public const sbyte dateTime_DelimiterNone = 0;
        public const sbyte dateTime_DelimiterKanji = 1;
        /// <summary>
        /// dateTime_DateFormatDef "yyyy.mm.dd" is made of these format letters joined by
        /// dateTime_DateFormatDelimiter '.'.
        /// </summary>
        public const char dateTime_FormatYear = 'y';
        public const char dateTime_FormatMonth = 'm';
        public const char dateTime_FormatDay = 'd';
        public const char dateTime_FormatHour = 'h';
        public const char dateTime_FormatMinute = 'm';
        public const char dateTime_FormatSecond = 's';
        public const char dateTime_DateFormatDelimiter = '.';
        public const char dateTime_HourFormatDelimiter = ':';
        /// <summary>
        /// Casting a char constant to sbyte compiles here because each character code ('.' is 46)
        /// is at most 127. The date and time delimiter sets share '/' and '-' and differ only in
        /// their first entry.
        /// </summary>
        public const sbyte dateTime_DateDelimiter1 = (sbyte)'.';
        public const sbyte dateTime_DateDelimiter2 = (sbyte)'/';
        public const sbyte dateTime_DateDelimiter3 = (sbyte)'-';
        public const sbyte dateTime_TimeDelimiter1 = (sbyte)':';
        public const sbyte dateTime_TimeDelimiter2 = (sbyte)'/';
        public const sbyte dateTime_TimeDelimiter3 = (sbyte)'-';
        /// <summary>
        /// 10 is the length of "yyyy.mm.dd". The input length of 8 is that 10 minus the two '.'
        /// delimiters.
        /// </summary>
        public const int dateTime_DateFormatLength = 10;
        public const int dateTime_InputDateFormatLength = 8;
        /// <summary>
        /// The same pattern holds for hours: 8 characters with delimiters, and 6 once two
        /// delimiters are removed (8 - 2 = 6).
        /// </summary>
        public const int dateTime_HourFormatLength = 8;
        public const int dateTime_InputHourFormatLength = 6;
        /// <summary>
        /// Equals JpnYearConst.JpnCalenderNameLength (6). The two are separate constants, so
        /// changing one does not change the other.
        /// </summary>
        public const int dateTime_DateJpnName = 6;
        public const byte dateTime_TimeSystemDef = 0;
        public const sbyte dateTime_TimeDelimiterMin = SByte.MinValue;
        public const sbyte dateTime_TimeDelimiterMax = 127;
        public const string dateTime_TimeFormatDef = "hh";
        public const byte dateTime_WeekFormatDef = 0;
        public const byte dateTime_AdjustUnitDef = 0;
        public const string dateTime_DateFormatDef = "yyyy.mm.dd";
        /// <summary>
        /// Days switch runs 1..99 with default 4. The date/hour adjustment allows 0..9999, at most
        /// four digits, with default 0.
        /// </summary>
        public const byte dateTime_DaysSwitchMin = 1;
        public const byte dateTime_DaysSwitchMax = 99;
        public const byte dateTime_DaysSwitchDef = 4;
        public const int dateTime_AdjustDateHourMin = 0;
        public const int dateTime_AdjustDateHourMax = 9999;
        public const int dateTime_AdjustDateHourDef = 0;
        /// <summary>
        /// Line width is a byte range of 1..255 with default 3. Rectangle width and height share a
        /// minimum of 12 and a default of 80, the same as the barcode height minimum and default,
        /// and no maximum is given.
        /// </summary>
        public const byte line_LineWidthMin = 1;
        public const byte line_LineWidthMax = 255;
        public const byte line_LineWidthDefault = 3;
        public const int line_RecWidthMin = 12;
        public const int line_RecWidthDefault = 80;
        public const int line_RecHeightMin = 12;
        public const int line_RecHeightDefault = 80;
        /// <summary>
        /// Line type takes 0..3 and fill type 0..5, both defaulting to 0.
        /// </summary>
        public const byte line_LineTypeMin = 0;
        public const byte line_LineTypeMax = 3;
        public const byte line_LineTypeDef = 0;
        public const byte line_FillTypeMin = 0;
        public const byte line_FillTypeMax = 5;
        public const byte line_FillTypeDef = 0;
        /// <summary>
        /// These are static readonly because a method call cannot initialize a const.
        /// Convert.ToInt32 rounds the float to the nearest integer, so 660.8f becomes 661 and
        /// 9440.0f becomes 9440.
        /// </summary>
        public static readonly int image_widthMax = Convert.ToInt32(660.8f);
        public static readonly int image_heightMax = Convert.ToInt32(9440.0f);
        /// <summary>
        /// Up to 500 images are allowed, numbered 1..60000. image_IdLength and image_InputDataLen
        /// are both 5, and 60000 has five digits.
        /// </summary>
        public const int image_CountMin = 0;
        public const int image_CountMax = 500;
        public const UInt16 image_NoMin = 1;
        public const UInt16 image_NoMax = 60000;
        public const int image_IdLength = 5;
        /// <summary>
        /// Mark ids end at 10000 and image ids at 20000, just below image_TeltavikMarkMin 20001.
        /// </summary>
        public const UInt16 image_IdMarkMax = 10000;
        public const UInt16 image_IdImageMax = 20000;
        /// <summary>
        /// The Teltavik mark, image and pop ranges are contiguous and do not overlap: 20001-21000,
        /// 21001-22000, 22001-23000. All stay below image_NoMax 60000.
        /// </summary>
        public const UInt16 image_TeltavikMarkMin = 20001;
        public const UInt16 image_TeltavikMarkMax = 21000;
        public const UInt16 image_TeltavikImageMin = 21001;
        public const UInt16 image_TeltavikImageMax = 22000;
        public const UInt16 image_TeltavikPopMin = 22001;
        public const UInt16 image_TeltavikPopMax = 23000;

        /// <summary>
        /// File version marker text. label_CaptionLength (50) is separate from
        /// data_captionLengthMax (32).
        /// </summary>
        public const string label_FileVer = "NeoXPartnerLabelFileV1.0";
        public const int label_CaptionLength = 50;
        /// <summary>
        /// These duplicate LabelConst.PrintSpeedDef (100) and LabelConst.PrintSpeedDefAC (130).
        /// Changing one set leaves the other unchanged.
        /// </summary>
        public const byte label_PrintSpeedDef = 100;
        public const byte label_PrintSpeedDefAC = 130;

        /// <summary>
        /// Sample digit strings whose lengths match the barcode_default_datalen_ values below:
        /// EAN13 has 13 digits, EAN8 has 8, UPCA has 12 and UPCE has 7.
        /// </summary>
        public const string BARCODE_DATA_EAN13 = "4901234567894";
        public const string BARCODE_DATA_EAN8 = "65378823";
        public const string BARCODE_DATA_UPCA = "071589812308";
        public const string BARCODE_DATA_UPCE = "1234565";
        public const string BARCODE_DATA_ITF25 = "1234567890";
        public const string BARCODE_DATA_CODEBAR = "123456";
        public const string BARCODE_DATA_CODE39 = "CODE39";
        public const string BARCODE_DATA_CODE128 = "CODE128";
        public const string BARCODE_DATA_EAN128 = "2143658709";
        public const string BARCODE_DATA_EAN128_1 = "11090909";
        public const string BARCODE_DATA_EAN128_2 = "2012";
        /// <summary>
        /// The QR, MicroQR and PDF417 samples are plain text ending in ':', not digit strings like
        /// the linear barcode samples.
        /// </summary>
        public const string BARCODE_DATA_MICROQR = "MicroQR:";
        public const string BARCODE_DATA_QR = "QR code:";
        /// <summary>
        /// The RSS14 and RSS Limited samples are 14 digits each, matching the 14 in
        /// barcode_default_datalen_rssO, rssT, rssS, rssSo and rssL.
        /// </summary>
        public const string BARCODE_DATA_RSS14 = "20012345678909";
        public const string BARCODE_DATA_RSS_LIMIT = "15012345678907";//RSS Limited, RSS Limited Cut
        public const string BARCODE_DATA_RSS_EXP_1 = "0190614141000013202000150";//RSS Exp
        public const string BARCODE_DATA_RSS_EXP_2 = "01906141410000153202000150";//RSS Exp Stack
        public const string BARCODE_DATA_RSS_EXP_3 = "019061414100001"; //RSS Exp S0
        public const string BARCODE_DATA_RSS_EXP_4 = "0190614141000015";//RSS Exp SL Cut
        public const string BARCODE_DATA_PDF417 = "PDF417 code:";
        public const string BARCODE_DATA_MICROPDF = "Micro PDF417 code:";
        public const string BARCODE_DATA_PDF417_TR = "PDF417 Truncated code:";

        public const int barcode_default_datalen_jan13 = 13;
        public const int barcode_default_datalen_jan8 = 8;
        public const int barcode_default_datalen_upca = 12;
        public const int barcode_default_datalen_upce = 7;
        /// <summary>
        /// The other symbologies default to 24. That is longer than some of the samples, such as
        /// the 10-digit ITF sample.
        /// </summary>
        public const int barcode_default_datalen_itf = 24;
        public const int barcode_default_datalen_nw7 = 24;
        public const int barcode_default_datalen_code39 = 24;
        public const int barcode_default_datalen_code128 = 24;
        public const int barcode_default_datalen_ean128 = 24;
        public const int barcode_default_datalen_qr = 24;
        public const int barcode_default_datalen_mQr = 24;
        public const int barcode_default_datalen_pdf417s = 24;
        public const int barcode_default_datalen_pdf410t = 24;
        public const int barcode_default_datalen_mpdf = 24;
        public const int barcode_default_datalen_rssStandard = 24;
        public const int barcode_default_datalen_rssStacked = 24;
        public const int barcode_default_datalen_rssO = 14;
        public const int barcode_default_datalen_rssT = 14;
        public const int barcode_default_datalen_rssS = 14;
        public const int barcode_default_datalen_rssSo = 14;
        public const int barcode_default_datalen_rssL = 14;


        /// <summary>
        /// A layout holds at most 999 items.
        /// </summary>
        public const int layout_itemCountMax = 999;
        public const int layout_firstChildLayoutCid = 100;
        /// <summary>
        /// 32 entries, each a multiple of 100 from 100 to 3200, so index i holds (i + 1) * 100; for
        /// example, index 4 is 500. The first entry equals layout_firstChildLayoutCid. Being
        /// readonly only fixes the array reference; elements can still be assigned.
        /// </summary>
        public static readonly int[] layout_cids = new int[] { 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 1100, 1200, 1300, 1400, 1500, 1600, 1700, 1800, 1900, 2000, 2100, 2200, 2300, 2400, 2500, 2600, 2700, 2800, 2900, 3000, 3100, 3200 };
        /// <summary>
        /// Discount term text has a fixed length of 14.
        /// </summary>
        public const int discount_TermFormatLength = 14;
        /// <summary>
        /// Min and Max are both 0, so 0 is the only barcode type this range allows for discounts.
        /// </summary>
        public const byte discount_barcode_BarTypeMin = 0;
        public const byte discount_barcode_BarTypeMax = 0;
        public const byte discount_barcode_BarTypeDef = 0;
        public const byte discount_barcode_ModuleMin = 1;
        public const byte discount_barcode_ModuleMax = 30;
        public const byte discount_barcode_ModuleDef = 3;
        public const short discount_barcode_BarHeightMin = 1;
        /// <summary>
        /// Not const and not readonly: it starts at 1, equal to the const min and default, so the
        /// allowed range is exactly 1 until some code assigns it. Any assignment changes the value
        /// for every reader in the process.
        /// </summary>
        public static short discount_barcode_BarHeightMax = 1;
        public const short discount_barcode_BarHeightDef = 1;
        public const byte discount_barcode_HriLocMin = 0;
        public const byte discount_barcode_HriLocMax = 3;
        public const byte discount_barcode_HriLocDef = 1;
        public const byte discount_barcode_HriAlignMin = 0;
        public const byte discount_barcode_HriAlignMax = 3;
        public const byte discount_barcode_HriAlignDef = 3;

        /// <summary>
        /// 32 children, the same count as layout_cids and commNumberRingCountMax, although nothing
        /// here links them.
        /// </summary>
        public const int discount_barcode_ChildrenCount = 32;
        /// <summary>
        /// The preset number alignment width defaults to 24, and preset numbers default to 5
        /// characters.
        /// </summary>
        public const UInt16 presetNo_TextPresetNoAlignWidthDef = 24;
        public const UInt16 presetNo_DefaultLength = 5;
        public const int image_InputDataLen = 5;
        /// <summary>
        /// X and Y each run from -19999 to 19999 with default 0, so the range is symmetric around
        /// the default and fits in a short.
        /// </summary>
        public const short item_XMin = -19999;
        public const short item_XMax = 19999;
        public const short item_XDef = 0;
        public const short item_YMin = -19999;
        public const short item_YMax = 19999;
        public const short item_YDef = 0;
        /// <summary>
        /// Matches layoutItem_DataLengthMax (2000) but is an int, while that one is a short.
        /// </summary>
        public const int item_datalenMax = 2000;
        /// <summary>
        /// The delimiter code length is 2 and the default delimiter is "/". counter_PrintDataLen
        /// (4) equals counter_DataLengthMax.
        /// </summary>
        public const int counter_DelimiterCodeLength = 2;
        public const string counter_DelimiterDef = "/";
        public const int counter_PrintDataLen = 4;
        /// <summary>
        /// 99999999 is eight nines, well inside int.MaxValue (2147483647), so tag and user values
        /// up to eight digits fit in an int.
        /// </summary>
        public const int item_tagMin = 0;
        public const int item_tagMax = 99999999;
        public const int item_userDefineValueMin = 0;
        public const int item_userDefineValueMax = 99999999;

        /// <summary>
        /// Up to 100 tables are allowed, numbered 1..32767 (short.MaxValue), with default number 1.
        /// </summary>
        public const int table_TableCountMin = 0;
        public const int table_TableCountMax = 100;
        public const Int16 table_TableNoMin = 1;
        public const Int16 table_TableNoMax = 32767;

        /// <summary>
        /// A table holds at most 30000 rows.
        /// </summary>
        public const int table_RowCountMax = 30000;

        public const Int16 table_TableNoDef = 1;
        /// <summary>
        /// A table has 1..16 fields, each up to 2000 long with default length 60. Key fields are
        /// capped at 8. The store number defaults to 4 and other store fields to 60, the same as
        /// table_FieldLengthDef.
        /// </summary>
        public const byte table_FieldCountMin = 1;
        public const byte table_FieldCountMax = 16;
        public const byte table_FieldCountDef = 1;
        public const UInt16 table_FieldLengthMax = 2000;
        public const UInt16 table_FieldLengthDef = 60;
        public const int table_KeyFieldLengthMax = 8;
        public const int table_StoreNoLengthDef = 4;
        public const int table_StoreOtherLengthDef = 60;
        /// <summary>
        /// Caps the digit count at 4, the same as dateTime_DataLengthMax and counter_DataLengthMax.
        /// </summary>
        public const int layoutItem_DigictCountMax = 4;
        public const char US = '\u001F';//単位分離
        public const char GS = '\u001D';//グループ分離
        public const string preset_PresetGroupStr = "____PresetGroupId____";
        /// <summary>
        /// Price type runs 0..3, digit processing 0..2 and alignment 0..1, all defaulting to 0. The
        /// price mark interval range spans the whole sbyte range.
        /// </summary>
        public const byte price_PriceTypeMin = 0;
        public const byte price_PriceTypeMax = 3;
        public const byte price_PriceTypeDef = 0;
        public const byte price_DigitProcessMin = 0;
        public const byte price_DigitProcessMax = 2;
        public const byte price_DigitProcessDef = 0;
        public const sbyte price_PriceMarkIntervalMin = SByte.MinValue;
        public const sbyte price_PriceMarkIntervalMax = 127;
        public const byte price_PriceAlignMin = 0;
        public const byte price_PriceAlignMax = 1;
        public const byte price_PriceAlignDef = 0;
        /// <summary>
        /// Layout ids 101..200 give exactly 100 values, equal to layout_CountMax. Print ids 1..99
        /// give 99 values, equal to printLayout_CountMax.
        /// </summary>
        public const Int32 layout_idMin = 101;
        public const Int32 layout_idMax = 200;
        public const Int32 layout_printIdMin = 1;
        public const Int32 layout_printIdMax = 99;
        /// <summary>
        /// The custom print id 255 equals byte.MaxValue and highLightPrint_PrintMaxCount, so it is
        /// the highest id a byte can hold.
        /// </summary>
        public const int highLightPrint_PrintMaxCount = 255;
        public const int highLightPrint_DataInInputMaxCount = 200;
        public const byte highLightPrint_CustomPrintId = 255;
        /// <summary>
        /// At most 80 menus.
        /// </summary>
        public const int menu_CountMax = 80;
        /// <summary>
        /// The discount user number defaults to 12 and the price alignment width to 15.
        /// </summary>
        public const byte layoutItem_discUserNoDef = 12;
        public const short layoutItem_PriceAlignWidthDef = 15;
        public const int discount_MaxBarcodeType = 7;
        /// <summary>
        /// These ids are four characters, like the "%000" ids, but start with 'Z', so they cannot
        /// equal any "%" id.
        /// </summary>
        public const string discount_OldBarcodeDataId = "Z001";
        public const string discount_OldBarcodeTypeId = "Z002";
        public const string discount_DiscountMethodId = "Z003";

        public const int discount_UserNoLengthMax = 20;

        /// <summary>
        /// Fixed widths of the discount fields: old barcode 13 (the length of
        /// DiscountDefaultData.OldBarcode), barcode type 1, old price 6, type 1, value 6 and
        /// percent 12.
        /// </summary>
        public const int discount_OldBarcodeLength = 13;
        public const int discount_BarcodeTypeLength = 1;
        public const int discount_OldPriceLength = 6;
        public const int discount_TypeLength = 1;
        public const int discount_ValueLength = 6;
        public const int discount_PercentLength = 12;
        /// <summary>
        /// Discount type runs 0..5 with default 0.
        /// </summary>
        public const byte discount_DiscountTypeMin = 0;
        public const byte discount_DiscountTypeMax = 5;
        public const byte discount_DiscountTypeDef = 0;
        public const int discount_DiscShortCutCount = 6;
        public const int discount_OutBarcodeDataLen = 13;

        /// <summary>
        /// The maximum discount rate is 0..99 with default 50. DiscountDefaultData.Percent "20"
        /// lies inside that range.
        /// </summary>
        public const byte discount_MaxDiscountRateMin = 0;
        public const byte discount_MaxDiscountRateMax = 99;
        public const byte discount_MaxDiscountRateDef = 50;
        /// <summary>
        /// Its Max and Def counterparts are declared after the nested class. C# field declaration
        /// order does not affect how these consts are referenced.
        /// </summary>
        public const byte layoutItem_DigitProcessMin = 0;


        /// <summary>
        /// A nested, non-static class holding only const and static members. The const strings keep
        /// the starting texts fixed, while the static fields of the same name start with the same
        /// text but can be reassigned at run time. The sample numbers are consistent: 20 percent of
        /// 1000 is 200, and 1000 - 200 = 800.
        /// </summary>
        public class DiscountDefaultData
        {
            public const string OldPriceConst = "1000";
            public const string PercentConst = "20";
            public const string PriceConst = "200";
            public const string NewPriceConst = "800";
            public const string OldBarcodeConst = "4301234567894";
            public const string UserNoConst = "1234567";

            /// <summary>
            /// Writable statics shared by the whole process: an assignment anywhere is seen by
            /// every later reader, and the Const counterparts are not affected.
            /// </summary>
            public static string OldPrice = "1000";
            public static string Percent = "20";
            public static string Price = "200";
            public static string NewPrice = "800";
            public static string OldBarcode = "4301234567894";
            public static string UserNo = "1234567";
            public static string OldBarcodeType = "";
        }

        /// <summary>
        /// The general default for digit processing is 0, while the discount default is 2, the top
        /// of the 0..2 range.
        /// </summary>
        public const byte layoutItem_DigitProcessMax = 2;
        public const byte layoutItem_DigitProcessDef = 0;
        public const byte layoutItem_DigitProcessDiscDef = 2;
        /// <summary>
        /// The discount item ids run from "%000" to "%014" in steps of one, each a '%' followed by
        /// three digits.
        /// </summary>
        public const string discount_noUseId = "%000";
        public const string discount_userNoId = "%001";
        public const string discount_managerNoId = "%002";
        public const string discount_manul_oldbarcodeId = "%003";
        public const string discount_scanner_oldbarcodeId = "%004";
        public const string discount_oldbarcodeTypeId = "%005";
        public const string discount_discTypeId = "%006";
        public const string discount_discDataId = "%007";
        public const string discount_oldPriceId = "%008";
        public const string discount_newbarcodeId = "%009";
        public const string discount_newPriceId = "%010";
        public const string discount_termId = "%011";
        public const string discount_termFlagId = "%012";
        public const string discount_inheritID1Id = "%013";
        public const string discount_inheritID2Id = "%014";


        /// <summary>
        /// 15 entries in id order, so index i holds the id with number i; for example, index 11 is
        /// discount_termId "%011". readonly only fixes the array reference, so an element can still
        /// be replaced.
        /// </summary>
        public static readonly string[] discount_hide_inputItemId = new string[]{ discount_noUseId,
                                                                                     discount_userNoId,
                                                                                     discount_managerNoId,
                                                                                     discount_manul_oldbarcodeId,
                                                                                     discount_scanner_oldbarcodeId,
                                                                                     discount_oldbarcodeTypeId,
                                                                                     discount_discTypeId,
                                                                                     discount_discDataId,
                                                                                     discount_oldPriceId,
                                                                                     discount_newbarcodeId,
                                                                                     discount_newPriceId,
                                                                                     discount_termId,
                                                                                     discount_termFlagId,
                                                                                     discount_inheritID1Id,
                                                                                     discount_inheritID2Id
                                                                                 };

        /// <summary>
        /// Typed long, so adding it to an int gives a long result. The value itself, 1000000000,
        /// would also fit in an int.
        /// </summary>
        public const long discount_presetNoBase = 1000000000;
        /// <summary>
        /// Log file names are limited to 48 and path names to 32.
        /// </summary>
        public const int log_fileNameFormatSizeMax = 48;
        public const int log_pathNameFormatSizeMax = 32;

        /// <summary>
        /// The custom ids "O000" and "H000" are 4 characters (setting_id_length), with the last 3
        /// being digits (setting_id_length_number).
        /// </summary>
        public const int setting_id_length = 4;
        public const int setting_id_length_number = 3;
        public const string setting_custom_id = "O000";
        public const string printer_info_custom_id = "H000";

        /// <summary>
        /// Keys are written as literals rather than the discount_*Id constants, so changing one of
        /// those ids also requires changing the key here. "%003" and "%004" both map to 103.
        /// "%000", "%005" and "%011" to "%014" have no entry, so the indexer throws
        /// KeyNotFoundException for them, while TryGetValue returns false.
        /// </summary>
        public static readonly Dictionary<string, int> discount_item_logType = new Dictionary<string, int>
        {
            {"%001",101},
            {"%002",102},
            {"%003",103},
            {"%004",103},
            {"%009",104},
            {"%008",105},
            {"%010",106},
            {"%007",107},
            {"%006",108}
        };
        /// <summary>
        /// 24 entries with ids -1 through 22 in ascending order, so the entry for id n sits at
        /// index n + 1; for example, id 20 is at index 21. Only ids 0, 4, 6, 7, 15, 16, 17 and 18
        /// carry extData. Inserting an entry out of order breaks the id-to-index relation.
        /// </summary>
        public static readonly neoXMenuFunc[] neoXfuncs = new neoXMenuFunc[]
        {
            new neoXMenuFunc(){id = -1,name = "無し",defaultSys = DataSystemEnum.None},
            new neoXMenuFunc(){id = 0,name = "ユーザ定義Layout",defaultSys = DataSystemEnum.None,extData = new neoXMenuExtData_CustLayout()},
            new neoXMenuFunc(){id = 1,name = "番号呼出発行",defaultSys = DataSystemEnum.Std},
            new neoXMenuFunc(){id = 2,name = "スキャン呼出発行",defaultSys = DataSystemEnum.Std},
            new neoXMenuFunc(){id = 3,name = "文字検索呼出発行",defaultSys = DataSystemEnum.Std},
            new neoXMenuFunc(){id = 4,name = "分類発行",defaultSys = DataSystemEnum.Std,extData = new neoXMenuExtData_Group()},
            new neoXMenuFunc(){id = 5,name = "コピー発行",defaultSys = DataSystemEnum.None},
            new neoXMenuFunc(){id = 6,name = "セット発行",defaultSys = DataSystemEnum.Std,extData = new neoXMenuExtData_Set()},
            new neoXMenuFunc(){id = 7,name = "入力発行",defaultSys = DataSystemEnum.Std,extData = new neoXMenuExtData_InputPrint()},
            new neoXMenuFunc(){id = 8,name = "一時登録発行",defaultSys = DataSystemEnum.Std},
            new neoXMenuFunc(){id = 9,name = "値下発行",defaultSys = DataSystemEnum.None},
            new neoXMenuFunc(){id = 10,name = "通信",defaultSys = DataSystemEnum.None},
            new neoXMenuFunc(){id = 11,name = "データ管理",defaultSys = DataSystemEnum.None},
            new neoXMenuFunc(){id = 12,name = "設定",defaultSys = DataSystemEnum.None},
            new neoXMenuFunc(){id = 13,name = "ツール",defaultSys = DataSystemEnum.None},
            new neoXMenuFunc(){id = 14,name = "トレサビ発行",defaultSys = DataSystemEnum.None},
            new neoXMenuFunc(){id = 15,name = "ユーザ定義処理",defaultSys = DataSystemEnum.None,extData = new neoXMenuExtData_CustID()},
            new neoXMenuFunc(){id = 16,name = "PrintLayout指定発行", defaultSys = DataSystemEnum.Std,extData = new neoXMenuExtData_PrintLayout()},
            new neoXMenuFunc(){id = 17,name = "登録発行", defaultSys = DataSystemEnum.Std,extData = new neoXMenuExtData_RegPrint()},
            new neoXMenuFunc(){id = 18,name = "呼出番号指定発行", defaultSys = DataSystemEnum.Std, extData = new neoXMenuExtData_PresetNo() },
            new neoXMenuFunc(){id = 19,name = "PopingNetzX発行", defaultSys = DataSystemEnum.None},
            new neoXMenuFunc(){id = 20,name = "FreshReal発行", defaultSys = DataSystemEnum.Teltavik},
            new neoXMenuFunc(){id = 21,name = "マニュアル表示", defaultSys = DataSystemEnum.None},
            new neoXMenuFunc(){id = 22,name = "動画再生", defaultSys = DataSystemEnum.None},
        };
        /// <summary>
        /// static readonly rather than const, because Color is a struct and C# allows const only
        /// for built-in simple types, strings, enums and null.
        /// </summary>
        public static readonly Color formulaButtonTextColor = Color.Blue;

        /// <summary>
        /// At most 9999 video files, each up to 20971520 bytes, which is 20 * 1024 * 1024.
        /// </summary>
        public const int vidioFileMax = 9999;
        public const int vidioFileSizeMax = 20971520;//20M
        /// <summary>
        /// Equals JSConst.messageIdMax (10000), but the two are separate constants.
        /// </summary>
        public const int jsCountMax = 10000;
        public const int commNumberRingCountMax = 32;
        public const int layout_CountMax = 100;
        public const int printLayout_CountMax = 99;

        /// <summary>
        /// nonpluFlag_lengthMax (64) matches formula_length (64).
        /// </summary>
        public const int presetRowCount = 1000000;
        public const int nonpluFlag_lengthMax = 64;

        /// <summary>
        /// The id ranges in this class do not overlap, and they leave 10001..20000 and 26001..30000
        /// unassigned.
        /// </summary>
        public static class JSConst
        {
            public const int messageIdMin = 1;
            public const int messageIdMax = 10000;
            public const int systemIdMin = 20001;
            public const int systemIdMax = 21000;

            /// <summary>
            /// The printer and custom sub-ranges are contiguous and together cover all of
            /// systemIdMin..systemIdMax: 20001..20800 plus 20801..21000.
            /// </summary>
            public const int systemId_printer_min = 20001;
            public const int systemId_printer_max = 20800;
            public const int systemId_custom_min = 20801;
            public const int systemId_custom_max = 21000;


            /// <summary>
            /// The data source range 21001..23000 starts right after the system range, and the
            /// check range starts at 23001, right after it.
            /// </summary>
            public const int datasourceIdMin = 21001;
            public const int datasourceIdMax = 23000;
            public const int checkIdMin = 23001;
            public const int checkIdMax = 26000;
            /// <summary>
            /// The item range ends at 32767, short.MaxValue, so every id here fits the short keys
            /// of systemJSFunc. The printer and custom halves, 30001..31600 and 31601..32767, cover
            /// the whole item range.
            /// </summary>
            public const int itemIdMin = 30001;
            public const int itemIdMax = 32767;

            public const int itemId_printer_min = 30001;
            public const int itemId_printer_max = 31600;
            public const int itemId_custom_min = 31601;
            public const int itemId_custom_max = 32767;

            /// <summary>
            /// All six keys, 20001..20006, lie inside the printer system sub-range. A key outside
            /// them throws KeyNotFoundException through the indexer.
            /// </summary>
            public static readonly Dictionary<short, string> systemJSFunc = new Dictionary<short, string>
            {
                {20001,"PowerOn"},
                {20002,"PowerOff"},
                {20003,"呼出モードの呼出方式切替"},
                {20004,"価格入力時の軽減税率・標準税率切り替え"},
                {20005,"値下げレイアウト切り替え"},
                {20006,"値下げ方式の切り替え"}
            };

            /// <summary>
            /// Holds one text for each of the five JSTypeEnum values listed. Looking up any other
            /// value through the indexer throws.
            /// </summary>
            public static readonly Dictionary<JSTypeEnum, string> jsTypeText = new Dictionary<JSTypeEnum, string>
            {
                {JSTypeEnum.Message,"Message読み上げ"},
                {JSTypeEnum.System,"SYSTEM読み上げ"},
                {JSTypeEnum.DataSource,"データ元"},
                {JSTypeEnum.Check,"各種類の判断用"},
                {JSTypeEnum.Item,"呼出、入力発行項目の読み上げ"}
            };
        }
        /// <summary>
        /// Label media limits grouped in one static class.
        /// </summary>
        public static class LabelConst
        {
            /// <summary>
            /// Width runs 24..65, and PrintWidthMax (56) is below WidthMax, so a label can be wider
            /// than the printable width.
            /// </summary>
            public const UInt16 WidthMax = 65;
            public const UInt16 PrintWidthMax = 56;
            public const UInt16 WidthMin = 24;

            /// <summary>
            /// Height runs 10..800 and the gap 0..10.
            /// </summary>
            public const UInt16 HeightMax = 800;
            public const UInt16 HeightMin = 10;

            public const UInt16 GapMin = 0;
            public const UInt16 GapMax = 10;

            //相対値と存在していた呼出が1の定数が数値的に同じ値であり、紛らわしいので定義と分ける。
            public const UInt16 MarginMinEx = 0;
            public const UInt16 MarginMax = 20;
            public const UInt16 MarginMin = 1;

            /// <summary>
            /// MarkLocationMax is writable, not const. It starts at 800, equal to HeightMax, and an
            /// assignment changes it for every reader. Both defaults, 22.6 and 0, lie within
            /// 0..800.
            /// </summary>
            public const float MarkLocationMin = 0.0f;
            public static float MarkLocationMax = 800.0f;
            public const float MarkLocationDef = 22.6f;
            public const float MarkLocationUserDef = 0;
            /// <summary>
            /// Print darkness runs 1..16 with default 8, the midpoint.
            /// </summary>
            public const byte PrintDarkMin = 1;
            public const byte PrintDarkMax = 16;
            public const byte PrintDarkDef = 8;

            /// <summary>
            /// Both position adjustments span -10..10 around a default of 0.
            /// </summary>
            public const float PrintPosAdjustMin = -10f;
            public const float PrintPosAdjustMax = 10;
            public const float PrintPosAdjustDef = 0;

            public const float PosAdjustMin = -10f;
            public const float PosAdjustMax = 10;
            public const float PosAdjustDef = 0;

            /// <summary>
            /// PrintSpeedAuot (0) is below PrintSpeedMin (60), so it never coincides with a real
            /// speed. PrintSpeedDef is defined from PrintSpeedMax and so is 100. PrintSpeedDefAC
            /// (130) exceeds PrintSpeedMax but fits under PrintSpeedMaxAC (160).
            /// </summary>
            public const byte PrintSpeedMin = 60;//51
            public const byte PrintSpeedMax = 100;//82
            public const byte PrintSpeedMaxAC = 160;//128
            public const byte PrintSpeedAuot = 0;
            public const byte PrintSpeedDef = LabelConst.PrintSpeedMax;
            public const byte PrintSpeedDefAC = 130;

            /// <summary>
            /// Both sensitivity ranges cover the whole byte range (0..255), so no byte value falls
            /// outside them.
            /// </summary>
            public const byte MarkSensitivityMin = 0;
            public const byte MarkSensitivityMax = 255;
            public const byte GapSensitivityMin = 0;
            public const byte GapSensitivityMax = 255;
            
        }

        /// <summary>
        /// Maps maintenance log codes to a type name and a display text.
        /// </summary>
        public static class MaintLogMsg
        {
            /// <summary>
            /// A reference type with public fields, so a MsgText fetched from msgDic is the shared
            /// instance, and changing its fields alters later lookups.
            /// </summary>
            public class MsgText
            {
                public string typeTxt;
                public string text;
            }

            /// <summary>
            /// The keys come in groups: 1..16, 100..122 with 110, 117 and 119 missing, 900..906,
            /// and 999. A missing code such as 110 makes the indexer throw KeyNotFoundException,
            /// while TryGetValue returns false.
            /// </summary>
            public static readonly Dictionary<short, MsgText> msgDic = new Dictionary<short, MsgText>
            {
                {1,new MsgText { typeTxt="MAINT_LOG_CHANGE_LCD" , text = "LCD＆TP"}},
                {2,new MsgText { typeTxt="MAINT_LOG_CHANGE_LITHIUM" , text = "ボタン電池"}},
                {3,new MsgText { typeTxt="MAINT_LOG_CHANGE_CTB" , text = "CTB"}},
                {4,new MsgText { typeTxt="MAINT_LOG_CHANGE_IFB" , text = "IFB"}},
                {5,new MsgText { typeTxt="MAINT_LOG_CHANGE_OSB" , text = "OSB"}},
                {6,new MsgText { typeTxt="MAINT_LOG_CHANG_UNIT_BOARD" , text = "中継基板"}},
                {7,new MsgText { typeTxt="MAINT_LOG_CHANGE_MARK_SENSOR" , text = "マークセンサー"}},
                {8,new MsgText { typeTxt="MAINT_LOG_CHANGE_GAP_SENSOR" , text = "ギャップセンサー受光体"}},
                {9,new MsgText { typeTxt="MAINT_LOG_CHANGE_PEEL_SENSOR" , text = "剥離センサー受光体"}},
                {10,new MsgText { typeTxt="MAINT_LOG_CHANGE_DAISHI_SENSOR" , text = "台紙センサー"}},
                {11,new MsgText { typeTxt="MAINT_LOG_CHANGE_COVER_SENSOR" , text = "カバーセンサー"}},
                {12,new MsgText { typeTxt="MAINT_LOG_CHANGE_RUBBER_ROLLER" , text = "プラテンローラ"}},
                {13,new MsgText { typeTxt="MAINT_LOG_CHANGE_LABEL_GUIDE" , text = "ラベル下ガイド"}},
                {14,new MsgText { typeTxt="MAINT_LOG_CHANGE_PEEL_SHEET" , text = "剥離板シート"}},
                {15,new MsgText { typeTxt="MAINT_LOG_CHANGE_L_CABLE" , text = "L中継ケーブル"}},
                {16,new MsgText { typeTxt="MAINT_LOG_CHANGE_R_CABLE" , text = "R中継ケーブル"}},
                {100,new MsgText { typeTxt="MAINT_LOG_BL_UPDATE" , text = "CTBのBL更新"}},
                {101,new MsgText { typeTxt="MAINT_LOG_SYSTEM_UPDATE" , text = "OSBのAPP更新"}},
                {102,new MsgText { typeTxt="MAINT_LOG_FONT_UPDATE" , text = "Font更新"}},
                {103,new MsgText { typeTxt="MAINT_LOG_CTB_UPDATE" , text = "CTB更新"}},
                {104,new MsgText { typeTxt="MAINT_LOG_IFB_UPDATE" , text = "IFB更新"}},
                {105,new MsgText { typeTxt="MAINT_LOG_INIT_PRINTER" , text = "初期値設定"}},
                {106,new MsgText { typeTxt="MAINT_LOG_LOAD_FACTORY" , text = "工場出荷値に復元"}},
                {107,new MsgText { typeTxt="MAINT_LOG_SAVE_FACTORY" , text = "工場出荷値を保存"}},
                {108,new MsgText { typeTxt="MAINT_LOG_START" , text = "電源 ON"}},
                {109,new MsgText { typeTxt="MAINT_LOG_END" , text = "電源 OFF"}},
                {111,new MsgText { typeTxt="MAINT_LOG_SET_NEW_TIME" , text = "内蔵時計設定"}},
                {112,new MsgText { typeTxt="MAINT_LOG_LEAVE_FACTORY" , text = "出荷日"}},
                {113,new MsgText { typeTxt="MAINT_LOG_SIPI_CHECK" , text = "SIPI出荷検査OK"}},
                {114,new MsgText { typeTxt="MAINT_LOG_LINE_CHECK" , text = "本社出荷検査OK"}},
                {115,new MsgText { typeTxt="MAINT_LOG_RECOVERY" , text = "本体復元"}},
                {116,new MsgText { typeTxt="MAINT_LOG_CHANGE_MARK_ADJUST" , text = "マークセンサー自動調整"}},
                {118,new MsgText { typeTxt="MAINT_LOG_CHANGE_GAP_ADJUST" , text = "ギャップセンサー自動調整"}},
                {120,new MsgText { typeTxt="MAINT_LOG_CHANGE_TAXRATE" , text = "消費税率変更"}},
                {121,new MsgText { typeTxt="MAINT_LOG_CHANGE_REDUCED_TAXRATE" , text = "軽減税率変更"}},
                {122,new MsgText { typeTxt="MAINT_LOG_CHANGE_USUALLY_TAXRATE" , text = "標準税率変更"}},
                {900,new MsgText { typeTxt="MAINT_LOG_ERR_INIT" , text = "初期化エラー"}},
                {901,new MsgText { typeTxt="MAINT_LOG_ERR_LOW_LITHIUM" , text = "ボタン電池電圧低下"}},
                {902,new MsgText { typeTxt="MAINT_LOG_ERR_OFS" , text = "OFSエラー"}},
                {903,new MsgText { typeTxt="MAINT_LOG_ERR_RTC" , text = "内蔵時計エラー"}},
                {904,new MsgText { typeTxt="MAINT_LOG_ERR_CHANGE_HEAD" , text = "電源ONのままヘッド交換"}},
                {905,new MsgText { typeTxt="MAINT_LOG_ERR_CHANGE_UNIT" , text = "電源ONのままユニット交換"}},
                {906,new MsgText { typeTxt="MAINT_LOG_ERR_UPGRADE" , text = "更新エラー"}},
                {999,new MsgText { typeTxt="MAINT_LOG_ERR_UNKOWN" , text = ""}},
            };
        }


        /// <summary>
        /// Pairs each known label size with its old size so one can be found from the other.
        /// </summary>
        public static class LayoutCaptionFromLabel
        {
            /// <summary>
            /// A class, so each table entry is a shared reference; a caller that edits a returned
            /// entry changes the table for all later lookups.
            /// </summary>
            public class CaptionLabel
            {
                public LabelType labelType;
                public float oldWidth;
                public float newWidth;
                public float oldHeight;
                public float newHeight;

            }
            /// <summary>
            /// Within each label type, no two entries share the same newWidth and newHeight, so a
            /// lookup matches at most one entry. Old and new sizes differ only in some Mark
            /// entries; for example, 23.7 x 17.6 pairs with 23.9 x 17.8, while the Gap and Contiue
            /// entries have identical old and new values.
            /// </summary>
            public static readonly CaptionLabel[] labels = new CaptionLabel[]{
                new CaptionLabel(){labelType = LabelType.Mark, newHeight = 17.6f, newWidth = 23.7f, oldHeight = 17.8f, oldWidth = 23.9f },
                new CaptionLabel(){labelType = LabelType.Mark, newHeight = 21.5f, newWidth = 23.7f, oldHeight = 21.6f, oldWidth = 23.9f },
                new CaptionLabel(){labelType = LabelType.Mark, newHeight = 25.1f, newWidth = 23.7f, oldHeight = 25.0f, oldWidth = 23.9f },
                new CaptionLabel(){labelType = LabelType.Mark, newHeight = 30.0f, newWidth = 20.0f, oldHeight = 30.0f, oldWidth = 20.0f },

                new CaptionLabel(){labelType = LabelType.Mark, newHeight = 17.6f, newWidth = 31.7f, oldHeight = 17.8f, oldWidth = 31.7f },
                new CaptionLabel(){labelType = LabelType.Mark, newHeight = 21.5f, newWidth = 31.7f, oldHeight = 21.6f, oldWidth = 31.7f },
                new CaptionLabel(){labelType = LabelType.Mark, newHeight = 25.1f, newWidth = 31.7f, oldHeight = 25.0f, oldWidth = 31.7f },
                new CaptionLabel(){labelType = LabelType.Mark, newHeight = 27.4f, newWidth = 31.7f, oldHeight = 27.6f, oldWidth = 31.7f },
                new CaptionLabel(){labelType = LabelType.Mark, newHeight = 33.5f, newWidth = 31.7f, oldHeight = 33.5f, oldWidth = 31.7f },
                new CaptionLabel(){labelType = LabelType.Mark, newHeight = 37.7f, newWidth = 31.7f, oldHeight = 37.7f, oldWidth = 31.7f },

                new CaptionLabel(){labelType = LabelType.Mark, newHeight = 27.4f, newWidth = 40.0f, oldHeight = 27.6f, oldWidth = 40.0f },
                new CaptionLabel(){labelType = LabelType.Mark, newHeight = 42.9f, newWidth = 40.0f, oldHeight = 42.9f, oldWidth = 40.0f },
                new CaptionLabel(){labelType = LabelType.Mark, newHeight = 59.7f, newWidth = 40.0f, oldHeight = 59.7f, oldWidth = 40.0f },
                new CaptionLabel(){labelType = LabelType.Mark, newHeight = 75.4f, newWidth = 40.0f, oldHeight = 76.0f, oldWidth = 40.0f },

                new CaptionLabel(){labelType = LabelType.Mark, newHeight = 25.1f, newWidth = 47.7f, oldHeight = 25.0f, oldWidth = 47.7f },

                new CaptionLabel(){labelType = LabelType.Mark, newHeight = 25.1f, newWidth = 55.0f, oldHeight = 25.0f, oldWidth = 55.0f },
                new CaptionLabel(){labelType = LabelType.Mark, newHeight = 42.9f, newWidth = 55.0f, oldHeight = 42.9f, oldWidth = 55.0f },
                new CaptionLabel(){labelType = LabelType.Mark, newHeight = 75.4f, newWidth = 55.0f, oldHeight = 76.0f, oldWidth = 55.0f },
                new CaptionLabel(){labelType = LabelType.Mark, newHeight = 100.5f, newWidth = 55.0f, oldHeight = 100f, oldWidth = 55.0f },

                new CaptionLabel(){labelType = LabelType.Mark, newHeight = 59.7f, newWidth = 57f, oldHeight = 59.7f, oldWidth = 57f },
                new CaptionLabel(){labelType = LabelType.Mark, newHeight = 67f, newWidth = 57f, oldHeight = 67f, oldWidth = 57f },
                new CaptionLabel(){labelType = LabelType.Mark, newHeight = 100.5f, newWidth = 57f, oldHeight = 100f, oldWidth = 57f },


                new CaptionLabel(){labelType = LabelType.Gap, newHeight = 18.0f, newWidth = 28.0f, oldHeight = 18.0f, oldWidth = 28.0f },
                new CaptionLabel(){labelType = LabelType.Gap, newHeight = 20.0f, newWidth = 30.0f, oldHeight = 20.0f, oldWidth = 30.0f },
                new CaptionLabel(){labelType = LabelType.Gap, newHeight = 36.0f, newWidth = 30.0f, oldHeight = 36.0f, oldWidth = 30.0f },

                new CaptionLabel(){labelType = LabelType.Gap, newHeight = 28.0f, newWidth = 40.0f, oldHeight = 28.0f, oldWidth = 40.0f },
                new CaptionLabel(){labelType = LabelType.Gap, newHeight = 43.0f, newWidth = 40.0f, oldHeight = 43.0f, oldWidth = 40.0f },
                new CaptionLabel(){labelType = LabelType.Gap, newHeight = 60.0f, newWidth = 40.0f, oldHeight = 60.0f, oldWidth = 40.0f },

                new CaptionLabel(){labelType = LabelType.Gap, newHeight = 43.0f, newWidth = 50.0f, oldHeight = 43.0f, oldWidth = 50.0f },
                new CaptionLabel(){labelType = LabelType.Gap, newHeight = 60.0f, newWidth = 50.0f, oldHeight = 60.0f, oldWidth = 50.0f },
                new CaptionLabel(){labelType = LabelType.Gap, newHeight = 80.0f, newWidth = 50.0f, oldHeight = 80.0f, oldWidth = 50.0f },
                new CaptionLabel(){labelType = LabelType.Gap, newHeight = 100.0f, newWidth = 50.0f, oldHeight = 100.0f, oldWidth = 50.0f },

                new CaptionLabel(){labelType = LabelType.Contiue, newHeight = 800f, newWidth = 40f, oldHeight = 800f, oldWidth = 40f },
                new CaptionLabel(){labelType = LabelType.Contiue, newHeight = 800f, newWidth = 60f, oldHeight = 800f, oldWidth = 60f }//自動蛇腹
            };

            /// <summary>
            /// Returns the first table entry whose type matches and whose newWidth and newHeight
            /// are within 0.0001 of the inputs, or null if none does. For example, (Mark, 31.7f,
            /// 27.4f) returns the entry with oldHeight 27.6. (Gap, 31.7f, 27.4f) returns null
            /// because the type differs, and (Mark, 23.9f, 17.8f) returns null because only new
            /// sizes are compared.
            /// </summary>
            public static CaptionLabel GetCaptionLabel(LabelType lblt, float width,float height)
            {
                // A linear scan of all 34 entries in table order; it stops at the first match.
                foreach(CaptionLabel c in labels)
                {
                    // The float difference is compared against the double 0.0001 rather than with
                    // ==, so small float rounding in a computed width or height still matches.
                    // Width is checked against newWidth and height against newHeight, never the
                    // old values.
                    if(lblt == c.labelType && Math.Abs(width - c.newWidth) < 0.0001 && Math.Abs(height - c.newHeight) < 0.0001)
                    {
                        return c;
                    }
                }
                // null means the size is not in the table, so callers must check for it before
                // reading any fields.
                return null;
            }

        }

        /// <summary>
        /// Tax rates are fractions, not percents: TaxMax 0.4 is 40 percent, and the defaults 0.08
        /// and 0.1 are 8 and 10 percent.
        /// </summary>
        public static class TaxConst
        {
            public const float TaxMin = 0;
            public const float TaxMax = 0.4f;
            public const float TaxDefault = 0.08f;
            public const float TaxDefaultEx = 0.1f;
        }

        /// <summary>
        /// The first year is limited to 1989..2099 with default 2019. The name length of 6 equals
        /// dateTime_DateJpnName.
        /// </summary>
        public static class JpnYearConst
        {
            public const int JpnCalenderNameLength = 6;
            public const UInt16 JpnFirstYearMin = 1989;
            public const UInt16 JpnFirstYearMax = 2099;
            public const UInt16 JpnFirstYearDef = 2019;
        }
    }
}

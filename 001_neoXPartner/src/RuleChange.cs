/*
 * Declares the shared enumerations, two constant holders and one small struct that other code
 * passes around; nothing here runs logic. The [Flags] enums give each member its own bit, so
 * values combine with | and are tested with &. The other enums are plain codes, where OR-ing two
 * members just yields another code. Many enums fix an underlying type such as byte, sbyte, uint or
 * ulong, which bounds the values they can hold. SHCONTF and SHGNO are the flag types taken by the
 * IShellFolder interop methods declared with the program's interfaces.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// The bit values follow the Win32 file attribute constants, so a raw attribute word can be
    /// cast straight to this type. No member uses 0x8, so a value with that bit prints as a number
    /// from ToString. For example, READONLY | HIDDEN gives 0x3.
    /// </summary>
    [Flags]
    public enum FILE_ATTRIBUTE
    {
        READONLY = 0x1,
        HIDDEN = 0x2,
        SYSTEM = 0x4,
        DIRECTORY = 0x10,
        ARCHIVE = 0x20,
        DEVICE = 0x40,
        NORMAL = 0x80,
        TEMPORARY = 0x100,
        SPARSE_FILE = 0x200,
        REPARSE_POINT = 0x400,
        COMPRESSED = 0x800,
        OFFLINE = 0x1000,
        NOT_CONTENT_INDEXED = 0x2000,
        ENCRYPTED = 0x4000,
    }
    /// <summary>
    /// Zero means no error and both failures are negative, so a test of value &lt; 0 catches either
    /// failure.
    /// </summary>
    public enum FileOpenErrorMode : int
    {
        None = 0,
        DeZipError = -1,
        Permission = -2,
    }
    /// <summary>
    /// These are plain codes from 0 to 5 in a byte, not flags, so a field holds exactly one fill
    /// kind.
    /// </summary>
    public enum FillType : byte
    {
        White = 0,
        Dot = 1,
        Syasen1 = 2,
        Syasen2 = 3,
        Net = 4,
        Black = 5,
    }
    public enum FixType
    {
        Normal = 0,
        Date = 1,
        Time = 2,
        None = 3,
    }
    /// <summary>
    /// Seven style bits in one byte use 0x01 to 0x40, leaving 0x80 free. For example, Bold |
    /// Underline = 0x21. None is 0, so HasFlag(None) is true for every value.
    /// </summary>
    [Flags]
    public enum FontPartnerStyle : byte
    {
        None = 0,
        Bold = 1,
        Italic = 2,
        White = 4,
        Reverse = 8,
        Mirror = 0x10,
        Underline = 0x20,
        Border = 0x40,
    }
    /// <summary>
    /// An unset field reads as None (0), not as any of the six comparison operators.
    /// </summary>
    public enum FormulaMethodEnum
    {
        None = 0,
        Equal = 1,
        NotEqual = 2,
        More = 3,
        MoreOrEqual = 4,
        Less = 5,
        LessOrEqual = 6,
    }
    public enum FormulaResultTypeEnum
    {
        None = 0,
        Custom = 1,
        DateTime = 2,
        PrinterInfo = 3,
        ItemInputData = 4,
        ItemPrintData = 5,
    }
    public enum FreeBarcodeAlignType
    {
        BothSide = 0,
        Top = 1,
        Bottom = 2,
    }
    public enum FreeBarcodeItemType
    {
        None = 0,
        FreeItem = 1,
        FixItem = 2,
        Group = 3,
        Barcode = 4,
    }
    public enum FreeSizeItemType
    {
        None = 0,
        FreeSizeItem = 1,
        FixItem = 2,
        Group = 3,
        CutLine = 4,
    }
    public enum HorAlign : byte
    {
        Left = 0,
        Right = 1,
        Center = 2,
        Equal = 3,
        BothSides = 4,
    }
    public enum HriLocation : byte
    {
        None = 0,
        Bottom = 1,
        Top = 2,
        Attribute = 3,
    }


    /// <summary>
    /// Twelve independent rules are packed as bits 0x1 to 0x800 in an int; for example, MustInput |
    /// ScannerEnable | TableLink is 0x211. Test one rule with (value &amp; flag) != 0, because an
    /// equality test fails as soon as any other bit is also set.
    /// </summary>
    [Flags]
    public enum InputProperty
    {
        None = 0,
        MustInput = 0x1,
        MustFull = 0x2,
        ZeroDisable = 0x4,
        ExitWhenFull = 0x8,
        ScannerEnable = 0x10,
        ModifyWhenCall = 0x20,
        ModifyByKey = 0x40,
        SaveModify = 0x80,
        ClearForModify = 0x100,
        TableLink = 0x200,
        TableOnly = 0x400,
        ScanerOnly = 0x800,
    }
    /// <summary>
    /// The character classes sit in the high nibble (Number 0x80, Mark 0x40, Letter 0x20, Kana
    /// 0x10), and FixPrt uses the low bit. Ascii is 0x80 | 0x40 | 0x20 = 0xE0, so it leaves out
    /// Kana and FixPrt. All is 0xFF, so it also sets FixPrt and the unnamed bits 0x02 to 0x08.
    /// </summary>
    [Flags]
    public enum ItemDataSet : byte
    {
        None = 0x0,
        Number = 0x80,
        Mark = 0x40,
        Letter = 0x20,
        Kana = 0x10,
        All = 0xff,
        FixPrt = 0x01,
        Ascii = Number | Mark | Letter,
    }

    public enum ItemLinkType : byte
    {
        Left = 0,
        Right = 1,
        AI = 2,
    }

    /// <summary>
    /// Members 3 to 5 carry the same suffixes as 0 to 2, exactly three apart; 6 stands alone.
    /// </summary>
    public enum ItemPrintOutEnum
    {
        Hide = 0,
        HideAndInputBeforePrint = 1,
        PrintOut = 2,
        FormulaHide = 3,
        FormulaHideAndInputBeforePrint = 4,
        FormulaPrintOut = 5,
        DiscGroupHide = 6,
    }

    public enum ItemRotate
    {
        Rotate0 = 0,
        Rotate90 = 1,
        Rotate180 = 2,
        Rotate270 = 3,
    }

    /// <summary>
    /// The underlying sbyte limits every value to -128..127. The members are spread out rather than
    /// consecutive, and default(ItemType) is 0, which names no member.
    /// </summary>
    public enum ItemType : sbyte
    {
        Text = 84,
        Price = 80,
        Barcode = 66,
        Time = 68,
        Image = 71,
        Line = 76,
        Discount = 37,
        Counter = 67,
        PresetNo = 78,
        Reserved = 90,
        SpecialItem = 88,
        ItemGroup = 61,
        ItemGroup2 = 43,

    }
    public enum ItemTypeEnum
    {
        Item = 0,
    }
    public enum JSTypeEnum : byte
    {
        Message = 0,
        System = 1,
        DataSource = 2,
        Check = 3,
        Item = 4,
    }
    /// <summary>
    /// The two-digit codes group hooks by item kind. The tens digit picks the kind (1 text through
    /// 9 counter), and a units digit of 1, 2 or 3 means start, end or check; for example, 42 is
    /// DateItemInputEnd. The same units pattern repeats at 1001 and 1101. Codes from 2000 up stand
    /// alone.
    /// </summary>
    public enum JSTypeNoEnum
    {
        None = 0,
        PresetNo = 1,

        TextItemInputStart = 11,
        TextItemInputEnd = 12,
        TextItemInputCheck = 13,

        BarcodeItemInputStart = 21,
        BarcodeItemInputEnd = 22,
        BarcodeItemInputCheck = 23,

        PriceItemInputStart = 31,
        PriceItemInputEnd = 32,
        PriceItemInputCheck = 33,
        /// <summary>
        /// Price adds 34 and 35 after its start, end and check triple, so not every tens group
        /// stops at 3.
        /// </summary>
        PriceItemTax1 = 34,
        PriceItemTax2 = 35,

        DateItemInputStart = 41,
        DateItemInputEnd = 42,
        DateItemInputCheck = 43,

        TimeItemInputStart = 51,
        TimeItemInputEnd = 52,
        TimeItemInputCheck = 53,

        MarkItemInputStart = 61,
        MarkItemInputEnd = 62,

        ImageItemInputStart = 71,
        ImageItemInputEnd = 72,

        TaxItemInputStart = 81,
        TaxItemInputEnd = 82,

        CounterItemInputStart = 91,
        CounterItemInputEnd = 92,

        ItemInputStart = 1001,
        ItemInputEnd = 1002,
        ItemInputCheck = 1003,

        ItemTableKeyInputStart = 1101,
        ItemTableKeyInputEnd = 1102,
        ItemTableKeyInputCheck = 1103,

        DataSource = 2000,
        PrintCheck = 2001,

        System = 2100,
        Message = 2200,
    }
    public enum KeepInputMode : byte
    {
        Id = 0,
        Scaner = 1,
        Index = 2,
    }
    public enum LabelRotation : byte
    {
        R0 = 0,
        R90 = 1,
        R180 = 2,
        R270 = 3,
    }
    public enum LabelType : byte
    {
        Mark = 0,
        Gap = 1,
        Contiue = 2,
    }
    public enum Language
    {
        Jp = 0,
        En = 1,
        Zh = 2,
    }
    public enum LayoutPresetStyle : uint
    {
        None = 0,
        LayoutAndPresetHor = 1,
        LayoutAndPresetVer = 2,
        DiscountLayout = 3,
        BeefLayout = 4,
        CopyLayout = 5,
        CustomLayout = 6,
        NormalOnlyLayout = 7,
        NormalOnlyPreset = 8,
    }
    public enum LayoutPreviewStyle : byte
    {
        Ver = 0,
        Hor = 1,
    }

    /// <summary>
    /// Values fall into separate bands: 0 to 11, 60 to 62, 80 to 81, 100 to 102, 200 to 201 and 300
    /// to 311. MaxUserDefine (100) lies above every member of the first three bands, so comparing
    /// against it separates those from the higher bands.
    /// </summary>
    public enum LayoutType
    {
        None = 0,
        Discount = 1,
        Custum1 = 2,
        Custum2 = 3,
        Custum3 = 4,
        Custum4 = 5,
        Custum5 = 6,
        Custum6 = 7,
        Custum7 = 8,
        Custum8 = 9,
        Custum9 = 10,
        Custum10 = 11,
        CopyLayout = 60,
        Beef = 61,
        TableLayout = 62,
        POPingNetzXLayout = 80,
        FA4Layout = 81,
        MaxUserDefine = 100,
        AllSpecial = 101,
        AllType = 102,
        MasterLayout = 200,
        PrintLayout = 201,
        neo10Label = 300,
        LabelWithBackgroundImage = 301,
        Graph57 = 302,
        Table57 = 303,
        Template57 = 304,
        neo10Preset = 305,
        neo10StretchPreset = 306,
        ReceipePreset = 307,
        StretchReceipePreset = 308,
        SealPreset = 309,
        PriceListPreset = 310,
        DiscountLabel = 311,
    }
    public enum LineItemType : byte
    {
        Line = 0,
        Rectangle = 1,
        Table = 2,
    }
    public enum LineType
    {
        Normal = 0,
        Tensen = 1,
        Hasen = 2,
        DotDash = 3,
    }

    public enum LogLevel
    {
        Nor = 0,
        Mid = 1,
        Adv = 2,
    }
    public enum LogSavePlace : byte
    {
        CFCard = 0,
        FTP = 1,
    }

    /// <summary>
    /// These are sequential codes from 0x0 to 0x11, not bit flags, so OR-ing two gives a different
    /// code. For example, ReadFile (3) | SaveFile (4) = 7, which is LoadFile. All (0x11) is simply
    /// the next code after Trace, not a mask.
    /// </summary>
    public enum LogType
    {
        None = 0x0,
        ProStart = 0x1,
        ProEnd = 0x2,
        ReadFile = 0x3,
        SaveFile = 0x4,
        MakeLyt = 0x5,
        MakeItem = 0x6,
        LoadFile = 0x7,
        SendData = 0x8,
        GetData = 0x9,
        AddOp = 0xa,
        Undo = 0xb,
        Redo = 0xc,
        InitFnt = 0xd,
        CreatFnt = 0xe,
        Except = 0xf,
        Trace = 0x10,
        All = 0x11
    }

    /// <summary>
    /// The codes run from 0 to 0x18 (24) with no gaps, then jump to 10000, 10001 and 11000. The
    /// switch to hex does not break the sequence: AddSingleTable 0x8 is 8, right after ModifyLabels
    /// at 7.
    /// </summary>
    public enum MainUndoOperationEnum : uint
    {
        None = 0,
        ModifyLayout = 1,
        ModifyPreset = 2,
        AddSingleLayout = 3,
        DeleteSingleLayout = 4,
        MoveLayoutOrder = 5,
        ShiftLayout = 6,
        ModifyLabels = 7,
        AddSingleTable = 0x8,
        DeleteSingleTable = 0x9,
        ModifyTable = 0xA,
        ModifyImage = 0xB,
        ModifyLog = 0xC,
        ModifyMenu = 0xD,
        ModifyCustomFont = 0xE,
        ModifySetting = 0xF,
        ModifyJSFile = 0x10,
        ModifyManual = 0x11,
        ModifyDataSystem = 0x12,
        ModifyPresetGroup = 0x13,
        ModifyFTPSetting = 0x14,
        ModifyCommNumberRing = 0x15,
        ImportLayouts = 0x16,
        ModifyAllPreset = 0x17,
        ModifyCommData = 0x18,
        AllPreset_ModifyPreset = 10000,
        AllPreset_ModifyPresetGroup = 10001,
        Table_Modify = 11000,
    }

    public enum MathMethod : byte
    {
        Plus = 0,
        Minus = 1,
        Multiply = 2,
        Divide = 3,
        Mod = 4,
    }
    /// <summary>
    /// Two bits in a byte; MaxPrice | NewPrice = 3 sets both.
    /// </summary>
    [Flags]
    public enum NeedManagerNOEnum : byte
    {
        None = 0,
        MaxPrice = 1,
        NewPrice = 2,
    }

    public enum NeoFileType
    {
        none = 0,
        neo7File = 1,
        neoXFile = 2,
    }
    public enum NeoXTableType : byte
    {
        Code = 0,
        Multi = 1,
        Store = 2,
        Tax = 3,
        Voice = 4,
    }
    public enum NonPluBarcode
    {
        Jan8 = 0,
        Jan13 = 1,
    }

    public enum NumberColor : byte
    {
        Red = 0,
        Green = 1,
        Blue = 2,
        Fuchsia = 3,
        Yellow = 4,
        LightBlue = 5,
        LightFuchsia = 6,
        LightGreen = 7,
        Pink = 8,
    }
    /// <summary>
    /// Only the top three bits of the byte are used, so Save | ZeroAlign | AutoScroll = 0xE0 and
    /// the low five bits carry no member.
    /// </summary>
    [Flags]
    public enum NumberRingProperty : byte
    {
        None = 0,
        Save = 0x80,
        ZeroAlign = 0x40,
        AutoScroll = 0x20,
    }
    public enum NumberRingType : byte
    {
        None = 0,
        Inc = 1,
        Dec = 2,
    }
    public enum OutputBarTypeEnum
    {
        Custom = 0,
        Other = 1,
    }
    public enum OutputBarcodeChildType
    {
        None = 0,
        FixText = 1,
        Date = 2,
        Time = 3,
        DiscountMethod = 4,
        DiscountValue = 5,
        OldBarcodeData = 6,
        OldBarcodeType = 7,
        OldPrice = 8,
        NewPrice = 9,
        UserNo = 10,
        Term = 11,
        TermFlag = 12,
        Inherit = 13,
    }
    /// <summary>
    /// Numbering starts at 1, so default(PageDir) is 0, which matches neither member.
    /// </summary>
    public enum PageDir : byte
    {
        Dir180 = 1,
        Dir0 = 2,
    }
    public enum PartnerFileInfoTypeEnum
    {
        DataFile = 0,
        TemplateFile = 1,
        ImportFile = 2,
        CSVFile = 3,
        LabelFile = 4,
        FontFile = 5,
        TableFile = 6,
    }
    /// <summary>
    /// Because these are const, their string values are compiled into every caller, so changing one
    /// takes effect only once those callers are rebuilt.
    /// </summary>
    public static class PartnerServer
    {
        public const string start = "start";
        public const string stop = "stop";
    }
    public enum PartnerTabHeaderLocation
    {
        Left = 0,
        Right = 1,
        Top = 2,
        Bottom = 3,
    }
    public enum PartnerTabHeaderStyle
    {
        Std = 0,
        Ribbon = 1,
        PartnerLayout = 2,
    }

    public enum Pdf417Type : byte
    {
        Standard = 0,
        Truncated = 1,
        MicroPdf147Standard = 2,
    }

    public enum PeelType : byte
    {
        Sensor = 0,
        Key = 1,
    }

    /// <summary>
    /// The default length of 5 lies inside the 1..9 range. A nine-digit number is at most
    /// 999,999,999, which still fits in a uint such as PresetNoMin and also in an int.
    /// </summary>
    public static class PresetConst
    {
        public const uint PresetNoMin = 0x00000001;
        public const int PresetNoLengthMin = 1;
        public const int PresetNoLengthDef = 5;
        public const int PresetNoLengthMax = 9;
        public const int PresetUserMaxCount = 1000000;

        public const string PresetNoColumnKey = "PresetNo";
        public const string PresetRowFlag = "Preset_Row_Flag";

    }
    public enum PresetGridSearchAndReplaceMode
    {
        Full = 0,
        Column = 1,
        Row = 2,
    }
    /// <summary>
    /// These are four independent option bits; for example, FullHalf | FindNext = 9. No member
    /// equals 0, so an empty set prints as "0" from ToString.
    /// </summary>
    [Flags]
    public enum PresetGridSearchAndReplaceState
    {
        FullHalf = 1,
        UpperLower = 2,
        AllSame = 4,
        FindNext = 8,
    }
    public enum PresetInput : byte
    {
        NO = 0,
        View = 1,
        Log = 2,
    }

    public enum PriceAlign : byte
    {
        Top = 0,
        Bottom = 1,
    }

    public enum PriceComMode : byte
    {
        IncludeCamma = 0,
        FixLength = 1,
    }

    public enum PriceDecimalBitsMethod : byte
    {
        Full = 0,
        NotFull = 1,
        FullOrNothing = 2,
    }
    public enum PriceType : byte
    {
        None = 0,
        IncludeTax = 1,
        WithoutTax = 2,
        Tax = 3,
    }

    public enum PrintMode : byte
    {
        Continue = 0,
        TearOff = 1,
        PeelOff = 2,
        CutOff = 3,
    }

    public enum PrinterComTypeEnum : byte
    {
        USB = 0,
        Socket = 1,
        BlueTooth = 2,
    }
    public enum PrinterMenuDisplayModeEnum : byte
    {
        Auto = 0,
        Display = 1,
        NotDisplay = 2,
    }

    /// <summary>
    /// Dev is 0xFFFF, every bit of the ushort, so Dev.HasFlag(Business) and Dev.HasFlag(Service)
    /// are both true. Any bit test passes for Dev, while Std (0) passes none.
    /// </summary>
    [Flags]
    public enum ProgramAddVer : ushort
    {
        Std = 0,
        Business = 1,
        Service = 2,
        Dev = 0xffff,
    }
    public enum ProgramArgsEnum
    {
        None = 0,
        ClearUDFont = 1,
        CheckFont = 2,
        CreateFont = 3,
        ProgramServer = 4,
    }
    public enum ProgramVer
    {
        Std = 0,
        Pro = 1,
    }

    public enum QrType : byte
    {
        Module1 = 0,
        Module2 = 1,
        ModuleMicro = 2,
    }

    public enum RssType : byte
    {
        Rss14Standard = 0,
        Rss14Truncated = 1,
        Rss14Stacked = 2,
        Rss14StackedOmni = 3,
        Rss14Limited = 4,
        RssExpandedStandard = 5,
        RssExpandedStacked = 6,
    }
    /// <summary>
    /// The values follow the shell's SHCONTF flags and are the flags type of
    /// IShellFolder.EnumObjects. FOLDERS | NONFOLDERS (96) lists both folders and other items, and
    /// adding INCLUDEHIDDEN (128) gives 224.
    /// </summary>
    [Flags]
    public enum SHCONTF
    {
        FOLDERS = 32,
        INCLUDEHIDDEN = 128,
        INIT_ON_FIRST_NEXT = 0x100,
        NETPRINTERSRCH = 0x200,
        NONFOLDERS = 64,
        SHAREABLE = 0x400,
        STORAGE = 0x800,
    }

    /// <summary>
    /// The values follow the shell's SHGFI constants. LARGEICON is 0, so it is chosen just by
    /// leaving SMALLICON (1) clear, and HasFlag(LARGEICON) is true for every value. ICON |
    /// SMALLICON gives 0x101.
    /// </summary>
    [Flags]
    public enum SHGFI : uint
    {
        ADDOVERLAYS = 0x000000020,
        ATTR_SPECIFIED = 0x000020000,
        ATTRIBUTES = 0x000000800,
        DISPLAYNAME = 0x000000200,
        EXETYPE = 0x000002000,
        ICON = 0x000000100,
        ICONLOCATION = 0x000001000,
        LARGEICON = 0x000000000,
        LINKOVERLAY = 0x000008000,
        OPENICON = 0x000000002,
        OVERLAYINDEX = 0x000000040,
        PIDL = 0x000000008,
        SELECTED = 0x000010000,
        SHELLICONSIZE = 0x000000004,
        SMALLICON = 0x000000001,
        SYSICONINDEX = 0x000004000,
        TYPENAME = 0x000000400,
        USEFILEATTRIBUTES = 0x000000010
    }

    /// <summary>
    /// These are the name-format flags taken by IShellFolder.GetDisplayNameOf and SetNameOf. NORMAL
    /// is 0, and INFOLDER | FORPARSING combine to 0x8001.
    /// </summary>
    [Flags]
    public enum SHGNO
    {
        NORMAL = 0,
        INFOLDER = 1,
        FOREDITING = 4096,
        FORADDRESSBAR = 16384,
        FORPARSING = 32768,
    }
    public enum SearchAndReplaceMode
    {
        Column = 0,
        Row = 1,
        Layout = 2,
        File = 3,
    }
    public enum SettingType
    {
        Number = 1,
        Text = 2,
        Char = 3,
        IP = 4,
        Enum = 5,
    }


    public enum SpecialItemTypeEnum
    {
        None = 0,
        Tax = 1,
        PrintPage = 2,
        PrintControl = 3,
    }

    public enum TableFieldType : byte
    {
        Text = 0,
        Image = 1,
        Key = 2,
        Mark = 3,
        TeltavikImage = 4,
        TeltavikMark = 5,
        TeltavikPop = 6,
    }
    public enum TableInputPri : byte
    {
        NO = 0,
        View = 1,
    }
    /// <summary>
    /// None is 0xFF, the largest byte, rather than 0, so default(TableType) is Kana, not None.
    /// </summary>
    public enum TableType : byte
    {
        Kana = 0,
        Scroll = 1,
        Code = 2,
        Multi = 3,
        None = 0xFF,
    }
    /// <summary>
    /// None (0) and NO (1) are different values; the other modes use bits up to 0x20, so SearchText
    /// | SearchBarcode = 0xC.
    /// </summary>
    [Flags]
    public enum TempTableMode
    {
        None = 0,
        NO = 1,
        Input = 2,
        SearchText = 4,
        SearchBarcode = 8,
        Group = 0x10,
        Set = 0x20,
    }
    public enum TimeAdjustUnit : byte
    {
        Hour = 0,
        Minute = 1,
    }
    public enum TimeCompositeMode : byte
    {
        FixLength = 0,
        SourceData = 1,
        PrintData = 2,
    }
    public enum TimeSystem : byte
    {
        System24 = 0,
        System12 = 1,
        SystemAmPm = 2,
        SystemNoon = 3,
    }
    public enum TimeType : byte
    {
        Date = 0,
        Hour = 1,
        YMD = 2,
    }

    /// <summary>
    /// This ulong mask gives each trace kind one bit. Bit 0x2 is unused, which is why ProgramEnd is
    /// 0x4. All sets all 64 bits, so (All &amp; x) != 0 holds for every nonzero x, including bits
    /// that have no member.
    /// </summary>
    [Flags]
    public enum TraceType : ulong
    {
        None = 0,
        ProgramStart = 0x1,
        ProgramEnd = 0x4,
        ReadFile = 0x8,
        SaveFile = 0x10,
        MakeLayout = 0x20,
        MakeItem = 0x40,
        LoadFile = 0x80,
        SendAllDataToPrinter = 0x100,
        GetAllDataFromPrinter = 0x200,
        AddOpertation = 0x400,
        Undo = 0x800,
        Redo = 0x1000,
        InitFont = 0x2000,
        CreateFont = 0x4000,
        NormalCommand = 0x8000,
        MainForm = 0x10000,
        PresetEdit = 0x20000,
        All = 0xffffffffffffffff,
    }

    /// <summary>
    /// The built-in styles are 0 to 4 and Custom sits far off at 10000, so a check for 0..4
    /// separates the built-in styles from it.
    /// </summary>
    public enum UIAPPColorStyleEnum
    {
        Default = 0,
        DarkYellow = 1,
        DarkGreen = 2,
        DarkBlue = 3,
        DarkGray = 4,
        Custom = 10000,//自定义
    }
    public enum VerAlign : byte
    {
        Top = 0,
        Bottom = 1,
        Center = 2,
        Equal = 3,
        BothSides = 4,
    }
    /// <summary>
    /// Codes start at 101, so default(ViewImageType) is 0 and names no member.
    /// </summary>
    public enum ViewImageType : byte
    {
        Custom1 = 101,
        Custom2 = 102,
        Custom3 = 103,
        Custom4 = 104,
        Custom5 = 105,
        MainMenu = 200,
    }
    public enum WeekFormat : byte
    {
        None = 0,
        Single = 1,
        Full = 2,
    }

    /// <summary>
    /// The section codes run consecutively from 0 to 30. Media is written in hex as 0x10 but equals
    /// 16, the slot between WindowsFont (15) and Image (17).
    /// </summary>
    public enum neo7FileDataSectionType : uint
    {
        None = 0,
        ProgramUpdate = 1,
        FontUpdate = 2,
        BootLoaderUpdate = 3,
        Layout = 4,
        Preset = 5,
        Table = 6,
        Area = 7,
        PresetIndex = 8,
        Setting = 9,
        Menu = 10,
        MaintLog = 11,
        PartnerData = 12,
        PrinterData = 13,
        Label = 14,
        WindowsFont = 15,
        Media = 0x10,
        Image = 17,
        PresetGroup = 18,
        PresetSet = 19,
        FreeFile = 20,
        FPGAData = 21,
        SubCup1 = 22,
        KeepInput = 23,
        FileControl = 24,
        HighLightPrint = 25,
        FA4Log = 26,
        AutoFontManager = 27,
        CommonNumberRing = 28,
        FA4Item = 29,
        FA4Font = 30
    }

    public enum neo7FileEnum
    {
        None = 0,
        Std = 1,
        FA4 = 2,
    }

    public enum neo7FileType
    {
        None = 0,
        Normal = 1,
        Temp = 2,
    }
    /// <summary>
    /// Numbering starts at 1, so an unset value of 0 is none of the three index kinds.
    /// </summary>
    public enum neo7PresetIndexType : uint
    {
        PresetNo = 1,
        Barcode = 2,
        SearchItem = 3,
    }
    public enum neoXDataSystemExDataFieldCodeType : byte
    {
        Number = 78,
        Ascii = 65,
        Text = 67,
    }
    public enum neoXDataSystemExDataFieldType : byte
    {
        Normal = 0,
        PresetNo = 1,
        SearchBarcode = 2,
        SearchText = 3,
        ControlCode = 4,
        Department = 5,
        PresetGroup = 6,
        PrintCode = 7,
        Tax = 8
    }
    public enum FontAttribute
    {
        Normal = 0,
        Ascii = 1,
        Shift_jis = 2,
        GB2312 = 3,
        GBK = 4,
        GB18030 = 5,
        Price = 6,
    }

    public enum FormulaItemLeftTypeEnum
    {
        None = 0,
        PrinterSetting = 1,
        PrinterInfo = 2,
        ItemInputData = 3,
        ItemPrintData = 4,
        DateTime = 5,
    }
    public enum FormulaItemLinkEnum
    {
        None = 0,
        And = 1,
        Or = 2,
    }
    public enum FormulaItemRightTypeEnum
    {
        None = 0,
        Special_DataLen = 1,
        Special_LeapYear = 2,
        Special_NONPLU = 3,
        Special_PresetLastTime = 4,
        Special_ComNumberRingLastTime = 5,
        Special_PresetGroup = 6,
        Special_Custom = 7,
        ItemInputData = 8,
        ItemPrintData = 9,
        Custom = 10,
    }
    /// <summary>
    /// Numbering starts at 1, so a zero byte is neither colour type.
    /// </summary>
    public enum ImageColorType : byte
    {
        BlackWhite = 1,
        RGB565 = 2,
    }
    public enum ImageType : byte
    {
        Image = 0,
        Mark = 1,
        TeltavikImage = 2,
        TeltavikMark = 3,
        TeltavikPop = 4,
        Pic = 5,
        Person = 6,
        DipCode = 7,
        ImageJpg = 8,
    }
    public enum ImageUseType : byte
    {
        Print = 0,
        Display = 1,
    }
    /// <summary>
    /// This is a mutable value type: assigning it or passing it by value copies all five fields, so
    /// editing the copy leaves the original unchanged. A default instance has a null key and
    /// caption, zero lengths, and type Item, the only ItemTypeEnum member at 0.
    /// </summary>
    public struct InputOrder
    {
        public string key;
        public string caption;
        public ItemTypeEnum type;
        public int datalen;
        public int markSize;
    }
}

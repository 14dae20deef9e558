/*
 * Declares enumerations naming free-file write modes, option range and option type selectors, the
 * kinds of data section a file can hold, and print modes. The code holds no logic; each type only
 * gives names to fixed numbers.
 */
using System;

namespace neoXPartner
{
    public enum neoXFreeFileWriteMode
    {
        /// <summary>
        /// With no explicit values, None is 0, ReWrite 1 and Append 2, so reordering these members
        /// changes their numbers.
        /// </summary>
        None,
        ReWrite,
        Append,
    }

    public enum neoXOptionRangeEnum
    {
        All = 0,
        Single = 1,
    }

    public enum neoXOptionTypeEnum
    {
        Current = 0,
        Factory = 1,
    }

    public enum neoXFileDataSectionType
    {
        None = 0,  //유형없음
        APPUpdate = 1, //앱 업데이트
        FontUpdate = 2, //폰트업데이트
        CTBBootLoaderUpdate = 3, //CTB 부트로더 펌웨어 업데이트
        CTBSystemUpdate = 4, //CTB 시스템
        IFBSystemUpdate = 5, //IFB 시스템
        HeaderEx = 6, //파일의 Header Version에 따른 데이터
        DataSystem = 7, //Partner 시스템 데이터
        Department = 8,
        Layout = 9,
        Preset = 10,
        Table = 11,
        Area = 12,
        Option = 13,
        Menu = 14,
        MaintLog = 15,
        PartnerData = 16,
        PrinterData = 17,
        Label = 18,
        WindowsFont = 19,
        Image = 20,
        PresetGroup = 21,
        PresetSet = 22,
        FreeFile = 23,
        KeepInput = 24,
        FileControl = 25,
        HighLightPrint = 26,
        FA4Log = 27,
        AutoFontManager = 28,
        CommonNumberRing = 29,
        FA4Item = 30,
        FA4Font = 31,
        Voice = 32,
        SPM = 33,
        APK = 34,
        Vidio = 35,
        JSFile = 36,
        Manual = 37,
    }

    /// <summary>
    /// Backed by a byte, so each mode fits in one byte: Auto is 0, TearOff 1, PeelOff 2.
    /// </summary>
    public enum neoXPrintMode : byte
    {
        Auto = 0x00,
        TearOff = 0x01,
        PeelOff = 0x02,
    }

}

/*
 * Renders text and barcodes into System.Drawing bitmaps, and measures them, through the native
 * font-and-barcode library reached via DalvenexFontAndBarcodeDll; it also loads, lists, generates
 * and merges fonts. Most public methods find the NeoFont in the current partner's font list and
 * fill a sequential _FONT_ descriptor. Barcode methods also fill a symbology struct and an _HRI_
 * struct. Each marshals these into unmanaged memory, calls the native function, and copies the
 * returned source device context into a new Bitmap with BitBlt. State is static and shared: the
 * pFont, bar and barHri buffers, the fontData byte cache, and the b1/b2/b3/checkSizeFont measuring
 * state, so InitDll must succeed first.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Microsoft.VisualBasic;
using System.Linq;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;



namespace neoXPartner
{
    public class DalvenexFontAndBarcodeAPI
    {

        public const int udFontNo = 1002;
        /// <summary>
        /// Size in bytes of the two unmanaged barcode parameter blocks, bar and barHri, and of
        /// every managed buffer that receives HRI or check-digit text from the native calls.
        /// </summary>
        const int BarcodeDataSize = 2048;

        enum __ROTATE
        {
            _ROTATE_0 = 0,
            _ROTATE_90 = 1,
            _ROTATE_180 = 2,
            _ROTATE_270 = 3,
        }

        /// <summary>
        /// Numbers of built-in fonts; callers match them against NeoFont.id and
        /// neoXItemFont.fontNo, and IsUDFont tests three of them.
        /// </summary>
        public enum SystemFontNo
        {
            FONT_TYPE_LCD = 1,               // LCD
            FONT_TYPE_HRI_2 = 2,             // 標準HRI（新制御_Rev2）
            FONT_TYPE_HRI_3 = 3,             // 標準HRI（新制御_Rev3）
            FONT_TYPE_NUM12X18 = 100,        // 数字12X18（MS MINCHO）
            FONT_TYPE_NUM16X28 = 101,        // 数字16X28（MS MINCHO）
            FONT_TYPE_NUM32X48 = 102,        // 数字32X48（MS MINCHO）
            FONT_TYPE_NUM48X64 = 103,        // 数字48X64（MS MINCHO）
            FONT_TYPE_ASCII16X16 = 104,      // 英数記号16X16（MS MINCHO）
            FONT_TYPE_ASCII24X24 = 105,      // 英数記号24X24（MS MINCHO）
            FONT_TYPE_JPN_OUTLINE_BRIDGE = 1000,
            FONT_TYPE_JPN_OUTLINE_RICOH = 1001,
            FONT_TYPE_JPN_TT_UDShinGoPr6_Bold = 1010, // Bold（商品名用）
            FONT_TYPE_JPN_TT_UDShinGoPr6_DeBold = 1011, // DeBold （チェックサム付き）
            FONT_TYPE_JPN_TT_UDShinGoPr6_Medium = 1012, // Medium （標準）
            FONT_TYPE_JPN_BITMAP_RICOH_GOTHIC16X16 = 1100, // RICOH GOTHIC 16X16
            FONT_TYPE_JPN_BITMAP_BRIDGE_GOTHIC22X22 = 1101, // BRIDGE GOTHIC 22X22
            FONT_TYPE_JPN_BITMAP_BRIDGE_GOTHIC24X24 = 1102, // BRIDGE GOTHIC 24X24
            FONT_TYPE_JPN_BITMAP_BRIDGE_MINCO22X22 = 1103, // BRIDGE MINCHO 22X22
            FONT_TYPE_JPN_BITMAP_BRIDGE_MINCO24X24 = 1104, // BRIDGE MINCHO 24X24
            FONT_TYPE_JPN_BITMAP_BRIDGE_GOTHIC32X32 = 1105, // BRIDGE GOTHIC 32X32
            FONT_TYPE_JPN_BITMAP_BRIDGE_MINCO32X32 = 1106, // BRIDGE MINCHO 32X32
        }
        /// <summary>
        /// Passed as the reserve font number when the private CreateFont registers a generated
        /// font; it equals FONT_TYPE_JPN_OUTLINE_BRIDGE, and the measuring code reads the files of
        /// fonts 1000 and 1001 into b2 and b3.
        /// </summary>
        public const int FONT_TYPE_DEFAULT_OUTLINE = 1000;

        /// <summary>
        /// Cache of raw font-file bytes keyed by font number. LoadFont fills it after a successful
        /// native load, UnloadFont removes the entry and InitDll clears it. The measuring methods
        /// also fill it lazily, and they store null when ReadFontFile cannot read the file, so a
        /// key can be present with a null value.
        /// </summary>
        private static Dictionary<uint, byte[]> fontData = new Dictionary<uint, byte[]>();

        public static bool IsUseTextFontControl = false;
        public static bool IsFCAC = false;
        public static int UserDefine = 0;


        /// <summary>
        /// Carries the arguments of the public CreateFont to the parameterless private CreateFont,
        /// which reads them back. createResult reports the outcome: null before any call, then true
        /// or false after each one.
        /// </summary>
        private static CreateFontStruct myCreate = null;
        public static bool? createResult = null;

        /// <summary>
        /// Running millisecond totals added up by MakeText: makeTimeMs around the native render,
        /// newImageMs around Bitmap allocation and copyMemoryMs around BitBlt. Nothing in this
        /// class resets them.
        /// </summary>
        public static long makeTimeMs = 0;
        public static long copyMemoryMs = 0;
        public static long newImageMs = 0;


        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr objectHandle);

        /// <summary>
        /// Copies a width-by-height block from the source device context returned by the native
        /// Make* calls into the bitmap's device context obtained with Graphics.GetHdc.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern int BitBlt(IntPtr hdcDest, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hdcSrc, int nXSrc, int nYSrc, int dwRop);

        /// <summary>
        /// The GDI SRCCOPY raster operation: destination pixels are replaced by the source pixels
        /// unchanged.
        /// </summary>
        const int ROP_SrcCopy = 0x00CC0020;


        /// <summary>
        /// Shared 1 KB unmanaged block that receives a marshaled _FONT_ in GetTextSize,
        /// GetTextBoxSize and the Equal-alignment path of MakeText. MakeText and GetTextWidth
        /// declare a local of the same name that hides it. Nothing in this class frees it.
        /// </summary>
        public static IntPtr pFont = System.Runtime.InteropServices.Marshal.AllocHGlobal(1024);
        /// <summary>
        /// Measuring state set by InitCheckFontData and cleared by EndCheckFontData: checkSizeFont
        /// is the NeoFont whose metrics GetTextSize uses.
        /// </summary>
        private static NeoFont checkSizeFont = null;
        /// <summary>
        /// b1 holds the file bytes of the font being measured, b2 those of font 1000 and b3 those
        /// of font 1001. All three are passed to the native size functions; b2 and b3 are loaded
        /// once and kept.
        /// </summary>
        private static Byte[] b1 = null;
        private static Byte[] b2 = null;
        private static Byte[] b3 = null;



        /// <summary>
        /// Parameter blocks reused by every barcode method, which overwrite them with
        /// StructureToPtr before each native call. Because they are shared, overlapping calls would
        /// overwrite each other's parameters; only CheckBarcodeData and GetBarcodeSize serialize on
        /// lockDll.
        /// </summary>
        public static IntPtr barHri = System.Runtime.InteropServices.Marshal.AllocHGlobal(BarcodeDataSize);
        public static IntPtr bar = System.Runtime.InteropServices.Marshal.AllocHGlobal(BarcodeDataSize);

        /// <summary>
        /// Monitor object taken by CheckBarcodeData and GetBarcodeSize around their use of the
        /// shared bar and barHri buffers.
        /// </summary>
        public static Object lockDll = new Object();



        /// <summary>
        /// Orders fonts by ascending id so GetFontList returns a list sorted by font number.
        /// </summary>
        private class FontSortComperer : IComparer<neoXPartner.NeoFont>
        {
            public int Compare(neoXPartner.NeoFont x, neoXPartner.NeoFont y)
            {
                // Equal ids compare as 0; List.Sort is not stable, so fonts sharing an id can come
                // out in any order.
                if (x.id > y.id) return 1;
                else if (x.id < y.id) return -1;
                else return 0;
            }
        }

        /// <summary>
        /// Plain property bag that carries one font-generation request from the public CreateFont
        /// to the private worker through the static myCreate field.
        /// </summary>
        private class CreateFontStruct
        {
            NeoFont font;
            string fileName;
            byte[] fontString;
            int strLength;
            int codePage;
            float size;
            bool isVerFont = false;

            public NeoFont Font
            {
                get { return font; }
                set { font = value; }
            }
            public string FileName
            {
                get { return fileName; }
                set { fileName = value; }
            }
            public byte[] FontString
            {
                get { return fontString; }
                set { fontString = value; }
            }
            public int StrLength
            {
                get { return strLength; }
                set { strLength = value; }
            }
            public int CodePage
            {
                get { return codePage; }
                set { codePage = value; }
            }
            public float Size
            {
                get { return size; }
                set { size = value; }
            }
            public bool IsVerFont
            {
                get { return isVerFont; }
                set { isVerFont = value; }
            }

        }


        /// <summary>
        /// Parameters for linear barcodes, marshaled field by field in declaration order (C#
        /// structs are sequential by default). Fields named b* carry 0 or 1 rather than bool so
        /// each occupies four bytes.
        /// </summary>
        private struct _BARCODE_
        {
            public Int32 iHeight;
            public Int32 iModuleWidth;
            public float fRatio;
            public Int32 iCD;
            public Int32 iCodeBarStart;
            public Int32 iCodeBarStop;
            public Int32 bQuietZoneEnable;
            public Int32 bEANPrintGreaterMark;
            public Int32 bCode128ExtendEnable;
            public Int32 bITF25BearerBarsEnable;
        }

        /// <summary>
        /// Font request handed to the native text and HRI functions. The three fill patterns in
        /// this class differ only in how iWidth, iHeight and the two ratios are derived for user,
        /// outline and bitmap fonts.
        /// </summary>
        private struct _FONT_
        {
            public Int32 iNumber;
            public Int32 bHalfComma;
            public Int32 iStyle;
            public Int32 iWidth;
            public Int32 iHeight;
            public Int32 iWidthRatio;
            public Int32 iHeightRatio;
            public Int32 iCharInterval;
            public Int32 iLineInterval;
        }
        /// <summary>
        /// One fixed-size record of the font table returned by the native GetFontList. GetFontList
        /// copies each record into unmanaged memory and reads it back with PtrToStructure.
        /// </summary>
        private struct _FONT_INFOR_
        {
            public int iFontNumber;
            /// <summary>
            /// Inline 32-byte name field. GetFontList decodes it with the server encoding and trims
            /// the trailing NUL padding.
            /// </summary>
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] sFontName;
            public int iCodePage;
            public float fWindowsFontSize;
            public int bIsOutline;
            public int iFontAttribute;
            public int iBold;
            public int iItalic;
            public int iFileSize;
            public int iFontWidth;
            public int iFontHeight;
        };

        /// <summary>
        /// Placement of the human-readable text under or over a barcode. It is written into barHri,
        /// which every barcode call passes alongside the symbology block.
        /// </summary>
        private struct _HRI_
        {
            public Int32 iHRIPosition;
            public Int32 iHRIAlignment;
            /// <summary>
            /// Embedded by value, so the whole _FONT_ is marshaled inline after the two position
            /// fields.
            /// </summary>
            public _FONT_ tFont;
        }

        /// <summary>
        /// PDF417 parameters. Like _QR_ and _RSS_, they are written into the same bar buffer that
        /// linear barcodes use, and the native side tells them apart by the bar type passed with
        /// the call.
        /// </summary>
        private struct _PDF417_
        {
            public Int32 iSymbolType;
            public Int32 iModuleWidthX;
            public Int32 iModuleWidthY;
            public Int32 iModulesX;
            public Int32 iModulesY;
            public float fHeightWidthRatio;
            public Int32 iErrorLevel;
            public Int32 iErrorPercentage;
        }

        /// <summary>
        /// QR parameters; iUseGS1 is 0 or 1.
        /// </summary>
        private struct _QR_
        {
            public Int32 iModelNO;
            public Int32 iCellSize;
            public Int32 iErrorLevel;
            public Int32 iMaskNO;
            public Int32 iVersion;
            public Int32 iUseGS1;

        }

        /// <summary>
        /// RSS parameters. iCD is 1 only when the item's check-digit setting is CDWay.Add, except
        /// in MakeBarcode, which always sends 0.
        /// </summary>
        private struct _RSS_
        {
            public Int32 iSymbolType;
            public Int32 iModuleWidth;
            public Int32 iModulesX;
            public Int32 iHeight;
            public Int32 iCD;
        }

        //一部関数のDLLImportのみのラッパー。
        //この関数は、DllImportに関する処理のみを行う。
        //例外等がある場合、その関数で実施する(上位側にて）
        private static int dalvenexInitFontAndBarcode()
        {
            return DalvenexFontAndBarcodeDll.InitFontAndBarcode();
        }
        private static int dalvenexLoadFont(string sFileName)
        {
            return DalvenexFontAndBarcodeDll.LoadFont(sFileName);
        }
        private static int dalvenexSetFontDir(string sFileName)
        {
            return DalvenexFontAndBarcodeDll.SetFontDir(sFileName);
        }
        private static int dalvenexUnLoadFont(int iFontNo)
        {
            return DalvenexFontAndBarcodeDll.UnLoadFont(iFontNo);
        }
        /// <summary>
        /// Called twice by GetFontList: first with a null buffer to learn the total byte size and
        /// record count, then with a buffer of that size to receive the records.
        /// </summary>
        private static int dalvenexGetFontList(Byte[] str, out int iCount)
        {
            return DalvenexFontAndBarcodeDll.GetFontList(str, out iCount);
        }
        private static int dalvenexCreateFont(string sFileName, IntPtr pWindowsFont, float fWindowsFontSize, int iCodePage, int iFontNumber, int iReserveFontNumber, int iFontAttribute, int iBold, int iItalic, byte[] pUString, int iByteLen)
        {
            return DalvenexFontAndBarcodeDll.CreateFont(sFileName, pWindowsFont, fWindowsFontSize, iCodePage, iFontNumber, iReserveFontNumber, iFontAttribute, iBold, iItalic, pUString, iByteLen);
        }
        /// <summary>
        /// The returned IntPtr is not freed by callers; they use it only as the source device
        /// context for BitBlt and then drop it.
        /// </summary>
        private static IntPtr dalvenexMakeText(IntPtr pFont, Byte[] str, int uiLen, out int iWidth, out int iHeight)
        {
            return DalvenexFontAndBarcodeDll.MakeText(pFont, str, uiLen, out iWidth, out iHeight);
        }

        /// <summary>
        /// iMakeLen is passed straight back to callers of MakeTextBox as textLen.
        /// </summary>
        private static IntPtr dalvenexMakeTextBox(IntPtr pFont, Byte[] str, int uiLen, int iWidth, int iHeight, int eHorAlign, int eVerAlign, out int iMakeLen)
        {
            return DalvenexFontAndBarcodeDll.MakeTextBox(pFont, str, uiLen, iWidth, iHeight, eHorAlign, eVerAlign, out iMakeLen);
        }

        private static IntPtr dalvenexMakeTextBoxEx(IntPtr pFont, Byte[] str, int uiLen, int iWidth, int iHeight, int eHorAlign, int eVerAlign, out int iMakeLen)
        {
            return DalvenexFontAndBarcodeDll.MakeTextBoxEx(pFont, str, uiLen, iWidth, iHeight, eHorAlign, eVerAlign, out iMakeLen);
        }



        private static IntPtr dalvenexMakeTextMF(IntPtr pFont, Byte[] str, int uiLen, out int iWidth, out int iHeight)
        {
            return DalvenexFontAndBarcodeDll.MakeTextMF(pFont, str, uiLen, out iWidth, out iHeight);
        }

        /// <summary>
        /// MF variants are not called by the shown methods.
        /// </summary>
        private static IntPtr dalvenexMakeTextBoxMF(IntPtr pFont, Byte[] str, int uiLen, int iWidth, int iHeight, int eHorAlign, int eVerAlign, out int iMakeLen, int reverse)
        {
            return DalvenexFontAndBarcodeDll.MakeTextBoxMF(pFont, str, uiLen, iWidth, iHeight, eHorAlign, eVerAlign, out iMakeLen, reverse);
        }



        private static void dalvenexConfigBarcode(int iHRIVerInterval, int iGuideBarHeight, int codePage)
        {
            DalvenexFontAndBarcodeDll.ConfigBarcode(iHRIVerInterval, iGuideBarHeight, codePage); ;
        }
        private static IntPtr dalvenexMakeBarcode(Int32 iBarType, IntPtr pPara, IntPtr pHRI, byte[] str, out Int32 iWidth, out Int32 iHeight, out Int32 iErrorCode)
        {
            return DalvenexFontAndBarcodeDll.MakeBarcode(iBarType, pPara, pHRI, str, out iWidth, out iHeight, out iErrorCode);
        }



        /// <summary>
        /// Same arguments as MakeBarcode. GetBarcodeSize uses only the non-zero handle and the
        /// width and height it reports.
        /// </summary>
        private static IntPtr dalvenexGetBarcodeSize(Int32 iBarType, IntPtr pPara, IntPtr pHRI, byte[] str, out Int32 iWidth, out Int32 iHeight, out Int32 iErrorCode)
        {
            return DalvenexFontAndBarcodeDll.GetBarcodeSize(iBarType, pPara, pHRI, str, out iWidth, out iHeight, out iErrorCode);
        }







        private static Int32 dalvenexCheckBarcodeData(Int32 iBarType, IntPtr pPara, byte[] str, Int32 iLen)
        {
            return DalvenexFontAndBarcodeDll.CheckBarcodeData(iBarType, pPara, str, iLen);
        }
        private static Int32 dalvenexSetBarcodeCD(Int32 iBarType, IntPtr pBarcode, byte[] pString, Int32 iLen, byte[] sOutput, Int32 iBufSize)
        {
            return DalvenexFontAndBarcodeDll.SetBarcodeCD(iBarType, pBarcode, pString, iLen, sOutput, iBufSize);
        }

        private static Int32 dalvenexGetBarcodeHRI(Int32 iBarType, IntPtr pBarcode, byte[] pString, Int32 iLen, byte[] sOutput, Int32 iBufSize)
        {
            return DalvenexFontAndBarcodeDll.GetBarcodeHRI(iBarType, pBarcode, pString, iLen, sOutput, iBufSize);
        }


        private static int dalvenexSaveToFile(string sFileName)
        {
            return DalvenexFontAndBarcodeDll.SaveToFile(sFileName);
        }




        /// <summary>
        /// Called once with a null builder to get the needed length, then again with a builder of
        /// that size.
        /// </summary>
        private static int dalvenexGetDLLVersion(System.Text.StringBuilder ver, int maxsize)
        {
            return DalvenexFontAndBarcodeDll.GetDllVersion(ver, maxsize);
        }

        /// <summary>
        /// Capacity passed on the first, null-buffer call of GetDllVersion.
        /// </summary>
        const int MAXBUFSIZE = 2024;

        /// <summary>
        /// p1, p2 and p3 receive the b1, b2 and b3 font-file byte arrays, any of which may be null.
        /// </summary>
        private static int dalvenexGetTextSize(out Int32 iWidth, out Int32 iHeight, IntPtr pFont, byte[] pString, int iLen, byte[] p1, byte[] p2, byte[] p3)
        {
            return DalvenexFontAndBarcodeDll.GetTextSize(out iWidth, out iHeight, pFont, pString, iLen, p1, p2, p3);
        }

        /// <summary>
        /// Like dalvenexGetTextSize, but wraps text to imaxWidth before measuring; GetTextBoxSize
        /// passes the box width here.
        /// </summary>
        private static int dalvenexGetTextBoxSize(out Int32 iWidth, out Int32 iHeight, IntPtr pFont, byte[] pString, int iLen, int imaxWidth, byte[] p1, byte[] p2, byte[] p3)
        {
            return DalvenexFontAndBarcodeDll.GetTextBoxSize(out iWidth, out iHeight, pFont, pString, iLen, imaxWidth, p1, p2, p3);
        }

        private static int dalvenexGetTextSizeMF(out Int32 iWidth, out Int32 iHeight, IntPtr pFont, byte[] pString, int iLen, byte[] p1, byte[] p2, byte[] p3)
        {
            return DalvenexFontAndBarcodeDll.GetTextSizeMF(out iWidth, out iHeight, pFont, pString, iLen, p1, p2, p3);
        }

        private static int dalvenexGetTextBoxSizeMF(out Int32 iWidth, out Int32 iHeight, IntPtr pFont, byte[] pString, int iLen, int imaxWidth, byte[] p1, byte[] p2, byte[] p3)
        {
            return DalvenexFontAndBarcodeDll.GetTextBoxSizeMF(out iWidth, out iHeight, pFont, pString, iLen, imaxWidth, p1, p2, p3);
        }








        /// <summary>
        /// Unloads the native library through DalvenexFontAndBarcodeDll; InitDll or ResetDll must
        /// run again before further rendering.
        /// </summary>
        public static void UnloadDLL()
        {
            DalvenexFontAndBarcodeDll.Unload();
        }


        /// <summary>
        /// True only for the three UD fonts numbered 1010, 1011 and 1012.
        /// </summary>
        public static bool IsUDFont(int id)
        {
            return id == (int)SystemFontNo.FONT_TYPE_JPN_TT_UDShinGoPr6_Bold ||
                   id == (int)SystemFontNo.FONT_TYPE_JPN_TT_UDShinGoPr6_DeBold ||
                   id == (int)SystemFontNo.FONT_TYPE_JPN_TT_UDShinGoPr6_Medium;
        }

        public static void SetFontDir(string path)
        {
            dalvenexSetFontDir(path);
        }

        /// <summary>
        /// Initializes the native library. On a positive result it empties the font-byte cache,
        /// because font numbers from an earlier session may no longer match. It then sets barcode
        /// defaults: HRI vertical interval 6, guide bar height 12 and the code page of the server
        /// encoding. Returns false, and leaves the cache untouched, when the native init returns
        /// zero or less.
        /// </summary>
        public static bool InitDll(EncodeTransfer et)
        {
            int ret = dalvenexInitFontAndBarcode();
            if (ret > 0)
            {
                fontData.Clear();
                System.Text.Encoding serverEc = et.ec;
                ConfigBarcode(6, 12, serverEc.CodePage);
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Unloads and reinitializes the native library. Unlike InitDll, it neither clears fontData
        /// nor calls ConfigBarcode.
        /// </summary>
        public static bool ResetDll()
        {
            DalvenexFontAndBarcodeDll.Unload();
            int ret = dalvenexInitFontAndBarcode();
            return ret > 0;
        }

        /// <summary>
        /// Two-phase read of the library version. The first call passes no buffer and takes the
        /// return value as the needed length, for example 12. A builder of capacity 13 is then
        /// filled by the second call. A non-positive second result yields an empty string.
        /// </summary>
        public static string GetDllVersion()
        {
            int ret = dalvenexGetDLLVersion(null, MAXBUFSIZE);
            System.Text.StringBuilder ver = new System.Text.StringBuilder(ret + 1);
            ret = dalvenexGetDLLVersion(ver, ret + 1);
            if (ret > 0)
            {
                return ver.ToString();
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Loads a font file into the native library and returns the font number it assigns. It
        /// returns 0 for a null or empty name, a missing file, a non-positive native result or any
        /// exception, including one raised while reading the bytes after the native load.
        /// </summary>
        public static int LoadFont(string fileName)
        {
            if (fileName == null || fileName == "")
            {
                return 0;
            }

            try
            {
                FileInfo info = new FileInfo(fileName);
                if (!info.Exists)
                {
                    return 0;
                }

                int ret = dalvenexLoadFont(fileName);
                if (ret > 0)
                {
                    // This local hides the static cache, which is why the next line names the
                    // cache through the class.
                    byte[] fontData = File.ReadAllBytes(fileName);
                    DalvenexFontAndBarcodeAPI.fontData[(uint)ret] = fontData;
                }
                return ret;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Unloads from the native library first, ignoring its result, then drops any cached bytes;
        /// an unknown number leaves the cache unchanged.
        /// </summary>
        public static void UnloadFont(int fontId)
        {
            dalvenexUnLoadFont(fontId);
            if (fontData.ContainsKey((uint)fontId))
            {
                fontData.Remove((uint)fontId);
            }
        }

        /// <summary>
        /// Reads the native font table and turns each record into a NeoFont sorted by id. Returns
        /// an empty list when the size query returns zero or less.
        /// </summary>
        public static List<NeoFont> GetFontList(EncodeTransfer et)
        {
            List<NeoFont> list = new List<NeoFont>();
            string strLog = "-------------Get Fonts From DLL-------------" + "\r\n";

            int iCount;
            // With a null buffer the native call only reports the total byte size (ret) and the
            // record count (iCount).
            int ret = dalvenexGetFontList(null, out iCount);
            strLog = strLog + "Font Count: " + iCount.ToString() + " ; Size: " + ret.ToString() + "\r\n";
            if (ret > 0)
            {
                // Record size in bytes, for example 1200 bytes for 10 fonts gives 120 per record.
                // This assumes iCount is nonzero whenever ret is positive.
                int wUnit = ret / iCount;
                // One spare byte beyond the reported size.
                byte[] str = new byte[ret + 1];
                ret = dalvenexGetFontList(str, out iCount);

                _FONT_INFOR_[] fi = new _FONT_INFOR_[iCount];

                // Scratch unmanaged block of one record's size, reused for every record and freed
                // after the conversion loop.
                IntPtr fontData = System.Runtime.InteropServices.Marshal.AllocHGlobal(wUnit);
                int i;
                for (i = 0; i < iCount; i++)
                {
                    // Copies record i from offset i*wUnit so PtrToStructure can read it as a
                    // _FONT_INFOR_.
                    System.Runtime.InteropServices.Marshal.Copy(str, (i * wUnit), fontData, wUnit);
                    fi[i] = (_FONT_INFOR_)System.Runtime.InteropServices.Marshal.PtrToStructure(fontData, typeof(_FONT_INFOR_));
                }

                foreach (_FONT_INFOR_ f in fi)
                {
                    NeoFont font = new NeoFont();
                    font.id = f.iFontNumber;
                    font.isBold = f.iBold == 1;
                    font.isItalic = f.iItalic == 1;
                    font.isOutLine = f.bIsOutline == 1;
                    font.size = f.fWindowsFontSize;
                    font.fileSize = f.iFileSize;
                    font.codePage = f.iCodePage;
                    font.attribute = (FontAttribute)f.iFontAttribute;
                    font.fontWidth = f.iFontWidth;
                    font.fontHeight = f.iFontHeight;
                    // Converts the native size into NeoFont.size by a fixed divisor that depends
                    // on the font kind. A user font of 30 becomes 10, and any other font of 31.25
                    // also becomes 10.
                    if (font.IsUserFont())
                    {
                        font.size = font.size / 3;
                    }
                    else
                    {
                        font.size = font.size / 3.125f;
                    }



                    System.Text.Encoding serverEc = et.ec;
                    // The name bytes are decoded with the server encoding from et, so et must be
                    // the encoding the font table was written in.
                    font.name = serverEc.GetString(f.sFontName);
                    font.name = font.name.Trim('\0');
                    list.Add(font);
                }

                System.Runtime.InteropServices.Marshal.FreeHGlobal(fontData);
            }

            foreach (NeoFont f in list)
            {
                strLog = strLog + f.name + "\r\n";
            }

            // Sorting happens after the log text is built, so the log keeps the order the native
            // table returned.
            list.Sort(new FontSortComperer());

            return list;
        }


        /// <summary>
        /// Generates a font from a system font and a character string, and records success or
        /// failure in createResult. The arguments are stored in myCreate and the private CreateFont
        /// runs synchronously on the calling thread.
        /// </summary>
        public static void CreateFont(NeoFont font, string fileName, byte[] fontString, int strLength, int codePage, bool isVerText)
        {
            myCreate = new CreateFontStruct();
            myCreate.Font = font;
            myCreate.FileName = fileName;
            myCreate.StrLength = strLength;
            myCreate.CodePage = codePage;
            myCreate.FontString = fontString;
            myCreate.Size = font.size;
            myCreate.IsVerFont = isVerText;
            // The thread is created but never started; it serves only as the source of the culture
            // applied during the call.
            System.Threading.Thread th = new System.Threading.Thread(CreateFont);

            // Saves the caller's culture and switches both culture and UI culture to the ones the
            // new Thread object reports. After the work, both are set back to the saved culture.
            System.Globalization.CultureInfo currentCult = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = th.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentUICulture = th.CurrentUICulture;
            // Runs the worker inline, so createResult is already set when the public CreateFont
            // returns.
            CreateFont();
            System.Threading.Thread.CurrentThread.CurrentUICulture = currentCult;
            System.Threading.Thread.CurrentThread.CurrentCulture = currentCult;

        }



        /// <summary>
        /// Builds a GDI font at printer resolution and passes its handle to the native CreateFont,
        /// with the file name cleaned by GetAvalideFileName. Sets createResult to false when
        /// myCreate is null, when the native call returns zero or less, or when it throws.
        /// </summary>
        private static void CreateFont()
        {
            MainFormNeoX form = MainFormNeoX.GetForm();
            if (myCreate == null)
            {
                createResult = false;
                return;
            }

            NeoFont font = myCreate.Font;
            string fileName = myCreate.FileName;
            byte[] fontString = myCreate.FontString;
            int codePage = myCreate.CodePage;
            int strLength = myCreate.StrLength;


            float size = font.size;

            // Scales the point size by printer resolution: 200 dpi doubles it, 300 dpi triples it,
            // and any other dpi keeps it.
            int rate = 1;
            switch (MainSetting.dpi)
            {
                case 200: rate = 2; break;
                case 300: rate = 3; break;
                default: break;
            }
            size = size * rate;
            // The GDI font uses the scaled size divided by the form's fontScale. For example, size
            // 10 at 300 dpi becomes 30, and with fontScale 1.5 the GDI font is requested at 20.
            // The native call still receives 30.
            float fSize = size / form.fontScale;
            System.Drawing.Font fwFont = FontManager.GetFont(font.name, fSize);

            if (myCreate.IsVerFont)
            {
                // A leading '@' on a face name is the Windows convention for the vertical variant
                // of a font.
                fwFont = FontManager.GetFont("@" + fwFont.Name, fSize);
            }


            // HFontを取得
            IntPtr hFont = fwFont.ToHfont();
            int fontType = FONT_TYPE_DEFAULT_OUTLINE; //デフォルト1000

            //フォントアロケーションデータベース登録

            fileName = GetAvalideFileName(fileName);

            try
            {
                // Shift_jis fonts are created without a character string (null); other attributes
                // pass fontString and strLength. Bold and italic are always sent as 0.
                int ret = dalvenexCreateFont(fileName, hFont, size, codePage, font.id, fontType, (int)font.attribute, 0, 0, font.attribute == FontAttribute.Shift_jis ? null : fontString, strLength);

                if (ret <= 0)
                {
                    createResult = false;
                    return;
                }

            }
            catch
            {
                createResult = false;
                return;
            }

            createResult = true;
        }


        /// <summary>
        /// Removes characters that are invalid in Windows file names from the part after the last
        /// backslash, leaving the directory untouched. For example, C:\fonts\a:b?.ttf becomes
        /// C:\fonts\ab.ttf. A path with no backslash is treated as a bare name.
        /// </summary>
        public static string GetAvalideFileName(string fileName)
        {
            int idx = fileName.LastIndexOf('\\');
            // Returns an empty string when the path ends in a backslash (no name part) or is
            // empty, because idx -1 is then not less than Length-1.
            if (idx >= (fileName.Length - 1)) return "";

            string nameOnly = fileName.Substring(idx + 1);
            string dirOnly = fileName.Substring(0, idx + 1);

            // A backslash can never remain in the name part after the split, so only the other
            // characters actually change the result.
            nameOnly = nameOnly.Replace(":", "");
            nameOnly = nameOnly.Replace("\\", "");
            nameOnly = nameOnly.Replace("/", "");
            nameOnly = nameOnly.Replace("|", "");
            nameOnly = nameOnly.Replace("*", "");
            nameOnly = nameOnly.Replace("?", "");
            nameOnly = nameOnly.Replace("\"", "");
            nameOnly = nameOnly.Replace(">", "");
            nameOnly = nameOnly.Replace("<", "");

            return dirOnly + nameOnly;
        }


        /// <summary>
        /// Renders with left alignment and no fixed width, so the bitmap takes the natural text
        /// size.
        /// </summary>
        public static System.Drawing.Bitmap MakeText(neoXItemFont font, string data, EncodeTransfer et)
        {
            return MakeText(font, data, et, HorAlign.Left, 0);
        }

        public static System.Drawing.Bitmap MakeText(neoXItemFont font, string data, EncodeTransfer et, bool createUd)
        {
            return MakeText(font, data, et, HorAlign.Left, 0, createUd);
        }

        public static System.Drawing.Bitmap MakeText(neoXItemFont font, string data, EncodeTransfer et, HorAlign align, int alignWidth)
        {
            return MakeText(font, data, et, align, alignWidth, true);
        }

        /// <summary>
        /// Renders one line of text to a bitmap through the native MakeText. With alignWidth at 0
        /// or below, the bitmap is exactly the rendered size. Otherwise it is alignWidth wide and
        /// the text is placed Left, Center or Right, or spread by Equal. Returns null when
        /// rendering yields no image or a zero dimension.
        /// </summary>
        public static System.Drawing.Bitmap MakeText(neoXItemFont font, string data, EncodeTransfer et, HorAlign align, int alignWidth, bool createUd)
        {
            if (IsUseTextFontControl)
            {
            }

            _FONT_ strFont;
            strFont = new _FONT_();

            // Finds the font description by number. If none matches, a default NeoFont is used,
            // and its flags decide which branch fills the descriptor.
            List<NeoFont> list = DataCenter.GetData().GetCurrentPartnerData().fontManager.fonts;
            NeoFont nfont = new NeoFont();
            foreach (NeoFont fo in list)
            {
                if (fo.id == font.fontNo)
                {
                    nfont = fo;
                    break;
                }
            }

            int fontType = 3; //フォント登録種別 デフォルト3:HDD
            // User font: the base cell size comes from the font table and the item's width and
            // height act as magnification ratios.
            if (nfont.IsUserFont())
            {

                strFont.iNumber = font.fontNo;
                strFont.bHalfComma = (font.isCompressComma) ? 1 : 0;
                strFont.iStyle = (Int32)font.style;
                strFont.iWidth = nfont.fontWidth;
                strFont.iHeight = nfont.fontHeight;
                strFont.iWidthRatio = font.width;
                strFont.iHeightRatio = font.height;
                strFont.iCharInterval = font.interval;
                strFont.iLineInterval = 0;

            }
            else
            {
                // Outline font: the item's width and height are the target size itself, so both
                // ratios are fixed at 1.
                if (nfont.isOutLine)
                {
                    strFont.iNumber = font.fontNo;
                    strFont.bHalfComma = (font.isCompressComma) ? 1 : 0;
                    strFont.iStyle = (Int32)font.style;
                    strFont.iWidth = font.width;
                    strFont.iHeight = font.height;
                    strFont.iWidthRatio = 1;
                    strFont.iHeightRatio = 1;
                    strFont.iCharInterval = font.interval;
                    strFont.iLineInterval = 0;

                }
                else
                {
                    // Bitmap font: the target size is the base cell times the magnification, for
                    // example a 24-dot cell at width 2 gives 48, with the ratios passed as well.
                    strFont.iNumber = font.fontNo;
                    strFont.bHalfComma = (font.isCompressComma) ? 1 : 0;
                    strFont.iStyle = (Int32)font.style;
                    strFont.iWidth = nfont.fontWidth * font.width;
                    strFont.iHeight = nfont.fontHeight * font.height;
                    strFont.iWidthRatio = font.width;
                    strFont.iHeightRatio = font.height;
                    strFont.iCharInterval = font.interval;
                    strFont.iLineInterval = 0;
                }
            }

            bool isFit = false;

            // Equal alignment measures the text with no extra spacing first, so the leftover width
            // can be spread between characters below.
            if (align == HorAlign.Equal)
            {
                strFont.iCharInterval = 0;
            }


            // Local 1 KB block that hides the static pFont; it is freed at the end of the method,
            // while the Equal path re-renders through the static block instead.
            IntPtr pFont = System.Runtime.InteropServices.Marshal.AllocHGlobal(1024);
            System.Runtime.InteropServices.Marshal.StructureToPtr(strFont, pFont, true);

            // Bytes in the caller's encoding; uiLen counts bytes, while the Equal spacing below
            // divides by data.Length, which counts characters.
            byte[] str = et.GetBytes(data);
            int uiLen = str.Length;


            int w, h;
            IntPtr ooo = IntPtr.Zero;

            DateTime time = DateTime.Now;
            // Only the native call is timed here, and its milliseconds are added to makeTimeMs.
            ooo = dalvenexMakeText(pFont, str, uiLen, out w, out h);
            DateTime time2 = DateTime.Now;
            TimeSpan ts = time2 - time;
            makeTimeMs += (long)ts.TotalMilliseconds;


            System.Drawing.Bitmap image = null;
            // Without a fixed width the bitmap matches the rendered size and the whole image is
            // copied.
            if (!(alignWidth > 0))
            {
                if (w > 0 && h > 0 && ooo != System.IntPtr.Zero)
                {
                    DateTime time3 = DateTime.Now;
                    image = new System.Drawing.Bitmap(w, h);
                    DateTime time4 = DateTime.Now;
                    TimeSpan ts2 = time4 - time3;
                    newImageMs += (long)ts2.TotalMilliseconds;

                    System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(image);
                    IntPtr pDest = g.GetHdc();

                    DateTime time5 = DateTime.Now;
                    BitBlt(pDest, 0, 0, w, h, ooo, 0, 0, ROP_SrcCopy);
                    DateTime time6 = DateTime.Now;
                    TimeSpan ts3 = time6 - time5;
                    copyMemoryMs += (long)ts3.TotalMilliseconds;


                    g.ReleaseHdc();
                    g.Dispose();



                }
            }
            else
            {
                // A fixed width needs only a positive height; a rendered width of 0 still produces
                // an alignWidth-wide bitmap.
                if (h > 0 && ooo != System.IntPtr.Zero)
                {
                    int fixedWidth = alignWidth;
                    int fixedHeight = h;
                    //パフォーマンス改善
                    DateTime time3 = DateTime.Now;
                    image = new System.Drawing.Bitmap(alignWidth, h);
                    DateTime time4 = DateTime.Now;
                    TimeSpan ts2 = time4 - time3;
                    newImageMs += (long)ts2.TotalMilliseconds;

                    System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(image);
                    IntPtr pDest = g.GetHdc();

                    if (align != HorAlign.Equal)
                    {

                        DateTime time5 = DateTime.Now;
                        // Text at least as wide as the field is copied from its left edge and
                        // clipped to the bitmap width, whatever the alignment.
                        if (w >= alignWidth)
                        {
                            BitBlt(pDest, 0, 0, image.Width, image.Height, ooo, 0, 0, ROP_SrcCopy);
                        }
                        else
                        {
                            switch (align)
                            {
                                case HorAlign.Left:
                                    BitBlt(pDest, 0, 0, w, image.Height, ooo, 0, 0, ROP_SrcCopy);
                                    break;
                                case HorAlign.Center:
                                    // Offsets for a 100-pixel field and 60-pixel text: Center
                                    // starts at (100-60)/2 = 20 and Right at 40. Any other
                                    // alignment value copies nothing, leaving the bitmap blank.
                                    BitBlt(pDest, (alignWidth - w) / 2, 0, w, image.Height, ooo, 0, 0, ROP_SrcCopy);
                                    break;
                                case HorAlign.Right:
                                    BitBlt(pDest, alignWidth - w, 0, w, image.Height, ooo, 0, 0, ROP_SrcCopy);
                                    break;
                            }
                        }




                        DateTime time6 = DateTime.Now;
                        TimeSpan ts3 = time6 - time5;
                        copyMemoryMs += (long)ts3.TotalMilliseconds;
                    }
                    else
                    {
                        // With two or more characters the gap (alignWidth - w) is shared among
                        // data.Length - 1 spaces. A single character is re-rendered with spacing 0
                        // and copied as is.
                        if (data.Length > 1)
                        {
                            // Example: field 100, text 70 and 4 characters give 30 / 3 = 10 extra
                            // pixels between characters.
                            int subtract = alignWidth - w;
                            subtract = subtract / (data.Length - 1);
                            // Integer division truncates toward zero, and this step lowers some
                            // negative results by one. For example, field 60, text 70 and 5
                            // characters give -10 / 4 = -2; -2 % 4 is nonzero, so the interval
                            // becomes -3.
                            if (subtract < 0 && (subtract % (data.Length - 1) != 0))
                            {
                                subtract = subtract - 1;
                            }
                            strFont.iCharInterval = subtract;

                            // The re-render goes through the static pFont block with the new
                            // interval; its new width decides whether the copy is clipped or uses
                            // the rendered width.
                            System.Runtime.InteropServices.Marshal.StructureToPtr(strFont, DalvenexFontAndBarcodeAPI.pFont, true);
                            ooo = dalvenexMakeText(DalvenexFontAndBarcodeAPI.pFont, str, uiLen, out w, out h);


                            if (w >= alignWidth)
                            {
                                BitBlt(pDest, 0, 0, image.Width, image.Height, ooo, 0, 0, ROP_SrcCopy);
                            }
                            else
                            {
                                BitBlt(pDest, 0, 0, w, image.Height, ooo, 0, 0, ROP_SrcCopy);
                            }
                        }
                        else
                        {
                            // Interval is still 0 from the Equal step above, so this renders the
                            // single character tightly.
                            System.Runtime.InteropServices.Marshal.StructureToPtr(strFont, DalvenexFontAndBarcodeAPI.pFont, true);
                            ooo = dalvenexMakeText(DalvenexFontAndBarcodeAPI.pFont, str, uiLen, out w, out h);
                            BitBlt(pDest, 0, 0, image.Width, image.Height, ooo, 0, 0, ROP_SrcCopy);
                        }
                    }

                    g.ReleaseHdc();
                    g.Dispose();
                }
            }
            // Only the local descriptor block is freed; the native image handle is just dropped.
            System.Runtime.InteropServices.Marshal.FreeHGlobal(pFont);

            ooo = System.IntPtr.Zero;


            return image;


        }


        /// <summary>
        /// Measures one line of text through the native GetTextSize without rendering it.
        /// InitCheckFontData must run first: checkSizeFont supplies the font metrics and is not
        /// looked up from the font list. With it null, the call to IsUserFont fails. Returns 0 by 0
        /// when neither fallback font file could be read.
        /// </summary>
        public static System.Drawing.Size GetTextSize(neoXItemFont font, string data, EncodeTransfer et, FontManager fmng)
        {
            if (IsUseTextFontControl)
            {
            }

            List<NeoFont> list = DataCenter.GetData().GetCurrentPartnerData().fontManager.fonts;

            // The font number in the item only selects the descriptor fields; the metrics come
            // from whichever font InitCheckFontData chose.
            NeoFont nfont = checkSizeFont;
            _FONT_ strFont = MakeFontStruct(font, nfont);
            System.Runtime.InteropServices.Marshal.StructureToPtr(strFont, pFont, true);

            byte[] str = et.GetBytes(data);
            int uiLen = str.Length;

            int w = 0, h = 0;
            IntPtr ooo = IntPtr.Zero;


            // b1 is loaded only when empty, so after InitCheckFontData or an earlier call it is
            // reused even if font.fontNo differs. Font 2 never loads bytes here and b1 may stay
            // null.
            if (b1 == null && font.fontNo != 2)
            {
                if (fontData.ContainsKey((uint)font.fontNo))
                {
                    b1 = fontData[(uint)font.fontNo];
                }
                else
                {
                    b1 = ReadFontFile(fmng, (uint)font.fontNo);
                    fontData[(uint)font.fontNo] = b1;
                }
            }
            // The fallback font files are read once and kept across EndCheckFontData.
            if (b2 == null)
            {
                b2 = ReadFontFile(fmng, 1000);
            }
            if (b3 == null)
            {
                b3 = ReadFontFile(fmng, 1001);
            }
            // The native size call runs when at least one fallback font is available; b1 may still
            // be null.
            if (b2 != null || b3 != null)
            {
                dalvenexGetTextSize(out w, out h, pFont, str, str.Length, b1, b2, b3);
            }
            System.Drawing.Size size = new System.Drawing.Size(w, h);
            return size;
        }

        /// <summary>
        /// Measures text wrapped into a box of boxWidth through the native GetTextBoxSize, with
        /// lineInterval between lines. Unlike GetTextSize, it looks up the NeoFont from the font
        /// list itself and needs b1 as well as one fallback font, returning 0 by 0 otherwise.
        /// boxHeight is not passed to the native call.
        /// </summary>
        public static System.Drawing.Size GetTextBoxSize(neoXItemFont font, string data, EncodeTransfer et, int boxWidth, int boxHeight, int lineInterval, FontManager fmng)
        {
            if (IsUseTextFontControl)
            {
            }

            List<NeoFont> list = DataCenter.GetData().GetCurrentPartnerData().fontManager.fonts;

            NeoFont nfont = new NeoFont();
            foreach (NeoFont fo in list)
            {
                if (fo.id == font.fontNo)
                {
                    nfont = fo;
                    break;
                }
            }

            _FONT_ strFont = MakeFontStruct(font, nfont);
            // MakeFontStruct always sets the line interval to 0, so the box's interval is applied
            // afterwards.
            strFont.iLineInterval = lineInterval;

            System.Runtime.InteropServices.Marshal.StructureToPtr(strFont, pFont, true);
            byte[] str = et.GetBytes(data);
            int uiLen = str.Length;

            int w = 0, h = 0;
            IntPtr ooo = IntPtr.Zero;


            if (b1 == null && font.fontNo != 2)
            {
                if (fontData.ContainsKey((uint)font.fontNo))
                {
                    b1 = fontData[(uint)font.fontNo];
                }
                else
                {
                    b1 = ReadFontFile(fmng, (uint)font.fontNo);
                    fontData[(uint)font.fontNo] = b1;
                }
            }
            if (b2 == null)
            {
                b2 = ReadFontFile(fmng, 1000);
            }
            if (b3 == null)
            {
                b3 = ReadFontFile(fmng, 1001);
            }
            if (b1 != null && (b2 != null || b3 != null))
            {
                dalvenexGetTextBoxSize(out w, out h, pFont, str, str.Length, boxWidth, b1, b2, b3);

            }
            System.Drawing.Size size = new System.Drawing.Size(w, h);
            return size;
        }

        /// <summary>
        /// Builds the _FONT_ descriptor with the same three-way rule as the inline copies elsewhere
        /// in this class: user font, outline font and bitmap font.
        /// </summary>
        private static _FONT_ MakeFontStruct(neoXItemFont font, NeoFont nfont)
        {
            // Declared without new, so each branch must assign all nine fields for C# definite
            // assignment to allow the return.
            _FONT_ strFont;
            if (nfont.IsUserFont())
            {

                strFont.iNumber = font.fontNo;
                strFont.bHalfComma = (font.isCompressComma) ? 1 : 0;
                strFont.iStyle = (Int32)font.style;
                strFont.iWidth = nfont.fontWidth;
                strFont.iHeight = nfont.fontHeight;
                strFont.iWidthRatio = font.width;
                strFont.iHeightRatio = font.height;
                strFont.iCharInterval = font.interval;
                strFont.iLineInterval = 0;

            }
            else
            {
                if (nfont.isOutLine)
                {
                    strFont.iNumber = font.fontNo;
                    strFont.bHalfComma = (font.isCompressComma) ? 1 : 0;
                    strFont.iStyle = (Int32)font.style;
                    strFont.iWidth = font.width;
                    strFont.iHeight = font.height;
                    strFont.iWidthRatio = 1;
                    strFont.iHeightRatio = 1;
                    strFont.iCharInterval = font.interval;
                    strFont.iLineInterval = 0;

                }
                else
                {
                    strFont.iNumber = font.fontNo;
                    strFont.bHalfComma = (font.isCompressComma) ? 1 : 0;
                    strFont.iStyle = (Int32)font.style;
                    strFont.iWidth = nfont.fontWidth * font.width;
                    strFont.iHeight = nfont.fontHeight * font.height;
                    strFont.iWidthRatio = font.width;
                    strFont.iHeightRatio = font.height;
                    strFont.iCharInterval = font.interval;
                    strFont.iLineInterval = 0;
                }
            }

            return strFont;
        }

        /// <summary>
        /// Prepares the measuring state for one font number: it loads the two fallback fonts once,
        /// reloads b1 for fontNo from the cache or disk and selects checkSizeFont. Call it before a
        /// run of GetTextSize or GetTextBoxSize calls, and call EndCheckFontData afterwards.
        /// </summary>
        public static void InitCheckFontData(FontManager fmng, uint fontNo)
        {
            if (b2 == null)
            {
                b2 = ReadFontFile(fmng, 1000);
            }
            if (b3 == null)
            {
                b3 = ReadFontFile(fmng, 1001);
            }

            // b1 is reset every time so a previous font's bytes are not reused; a file that cannot
            // be read is cached as null.
            b1 = null;
            if (fontData.ContainsKey(fontNo))
            {
                b1 = fontData[fontNo];
            }
            else
            {
                b1 = ReadFontFile(fmng, fontNo);
                fontData[fontNo] = b1;
            }

            // A number not in the font list leaves checkSizeFont as a new default NeoFont rather
            // than null.
            List<NeoFont> list = DataCenter.GetData().GetCurrentPartnerData().fontManager.fonts;
            NeoFont nfont = new NeoFont();
            foreach (NeoFont fo in list)
            {
                if (fo.id == fontNo)
                {
                    nfont = fo;
                    break;
                }
            }

            checkSizeFont = nfont;
        }

        /// <summary>
        /// Drops the per-font measuring state; b2, b3 and the fontData cache are kept for later
        /// runs.
        /// </summary>
        public static void EndCheckFontData()
        {
            b1 = null;
            checkSizeFont = null;
        }

        /// <summary>
        /// Reads a font file whose path FontManager.GetFontFile resolves. Returns null for an empty
        /// path, and also when opening or reading throws, including on a null path.
        /// </summary>
        private static Byte[] ReadFontFile(FontManager fmng, uint fontNo)
        {
            Byte[] bytes = null;
            string fileName = fmng.GetFontFile((int)fontNo);
            if (fileName != "")
            {
                try
                {
                    // The array is sized from the stream length and filled with a single Read
                    // call.
                    using (FileStream f = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                    {
                        bytes = new Byte[f.Length];
                        f.Read(bytes, 0, bytes.Length);
                    }
                }
                catch
                {
                    //ignore
                }
            }
            return bytes;
        }

        /// <summary>
        /// Returns the pixel width of text rendered with the item's font by running the native
        /// MakeText and keeping only its width; the image handle is dropped.
        /// </summary>
        public static int GetTextWidth(neoXItemFont font, string data, EncodeTransfer et)
        {
            if (IsUseTextFontControl)
            {
            }

            _FONT_ strFont;
            strFont = new _FONT_();

            List<NeoFont> list = DataCenter.GetData().GetCurrentPartnerData().fontManager.fonts;
            NeoFont nfont = new NeoFont();
            foreach (NeoFont fo in list)
            {
                if (fo.id == font.fontNo)
                {
                    nfont = fo;
                    break;
                }
            }

            if (nfont.IsUserFont())
            {

                strFont.iNumber = font.fontNo;
                strFont.bHalfComma = (font.isCompressComma) ? 1 : 0;
                strFont.iStyle = (Int32)font.style;
                strFont.iWidth = nfont.fontWidth;
                strFont.iHeight = nfont.fontHeight;
                strFont.iWidthRatio = font.width;
                strFont.iHeightRatio = font.height;
                strFont.iCharInterval = font.interval;
                strFont.iLineInterval = 0;

            }
            else
            {
                if (nfont.isOutLine)
                {
                    strFont.iNumber = font.fontNo;
                    strFont.bHalfComma = (font.isCompressComma) ? 1 : 0;
                    strFont.iStyle = (Int32)font.style;
                    strFont.iWidth = font.width;
                    strFont.iHeight = font.height;
                    strFont.iWidthRatio = 1;
                    strFont.iHeightRatio = 1;
                    strFont.iCharInterval = font.interval;
                    strFont.iLineInterval = 0;

                }
                else
                {
                    strFont.iNumber = font.fontNo;
                    strFont.bHalfComma = (font.isCompressComma) ? 1 : 0;
                    strFont.iStyle = (Int32)font.style;
                    strFont.iWidth = nfont.fontWidth * font.width;
                    strFont.iHeight = nfont.fontHeight * font.height;
                    strFont.iWidthRatio = font.width;
                    strFont.iHeightRatio = font.height;
                    strFont.iCharInterval = font.interval;
                    strFont.iLineInterval = 0;
                }
            }



            IntPtr pFont = System.Runtime.InteropServices.Marshal.AllocHGlobal(1024);
            System.Runtime.InteropServices.Marshal.StructureToPtr(strFont, pFont, true);

            byte[] str = et.GetBytes(data);
            int uiLen = str.Length;

            int width, height;
            IntPtr ooo = IntPtr.Zero;

            // The returned image handle is not used; only the width output matters here.
            ooo = dalvenexMakeText(pFont, str, uiLen, out width, out height);
            ooo = System.IntPtr.Zero;

            System.Runtime.InteropServices.Marshal.FreeHGlobal(pFont);

            return width;
        }

        /// <summary>
        /// Passes createUd as true.
        /// </summary>
        public static System.Drawing.Bitmap MakeTextBox(neoXItemFont font, string data, neoXItemTextBox box, EncodeTransfer et, out int textLen, ref List<string> lines)
        {
            return MakeTextBox(font, data, box, et, out textLen, true, ref lines);
        }
        /// <summary>
        /// Renders text wrapped into the box's width and height; the bitmap is always exactly
        /// box.width by box.height. textLen receives the length the native call reports. Returns
        /// null when the native call yields no image.
        /// </summary>
        public static System.Drawing.Bitmap MakeTextBox(neoXItemFont font, string data, neoXItemTextBox box, EncodeTransfer et, out int textLen, bool createUd, ref List<string> linesList)
        {
            if (IsUseTextFontControl)
            {
            }

            _FONT_ strFont;
            strFont = new _FONT_();

            List<NeoFont> list = DataCenter.GetData().GetCurrentPartnerData().fontManager.fonts;
            NeoFont nfont = new NeoFont();
            foreach (NeoFont fo in list)
            {
                if (fo.id == font.fontNo)
                {
                    nfont = fo;
                    break;
                }
            }

            if (nfont.IsUserFont())
            {
                strFont.iNumber = font.fontNo;

                strFont.bHalfComma = (font.isCompressComma) ? 1 : 0;
                strFont.iStyle = (Int32)font.style;
                strFont.iWidth = nfont.fontWidth;
                strFont.iHeight = nfont.fontHeight;
                strFont.iWidthRatio = font.width;
                strFont.iHeightRatio = font.height;
                strFont.iCharInterval = font.interval;
                // Unlike MakeText, every branch takes the line interval from the box.
                strFont.iLineInterval = box.lineInterval;
            }
            else
            {
                if (nfont.isOutLine)
                {
                    strFont.iNumber = font.fontNo;

                    strFont.bHalfComma = (font.isCompressComma) ? 1 : 0;
                    strFont.iStyle = (Int32)font.style;
                    strFont.iWidth = font.width;
                    strFont.iHeight = font.height;
                    strFont.iWidthRatio = 1;
                    strFont.iHeightRatio = 1;
                    strFont.iCharInterval = font.interval;
                    strFont.iLineInterval = box.lineInterval;

                }
                else
                {
                    strFont.iNumber = font.fontNo;
                    strFont.bHalfComma = (font.isCompressComma) ? 1 : 0;
                    strFont.iStyle = (Int32)font.style;
                    strFont.iWidth = nfont.fontWidth * font.width;
                    strFont.iHeight = nfont.fontHeight * font.height;
                    strFont.iWidthRatio = font.width;
                    strFont.iHeightRatio = font.height;
                    strFont.iCharInterval = font.interval;
                    strFont.iLineInterval = box.lineInterval;
                }
            }


            bool isFit = false;

            IntPtr pFont = System.Runtime.InteropServices.Marshal.AllocHGlobal(1024);
            System.Runtime.InteropServices.Marshal.StructureToPtr(strFont, pFont, true);

            byte[] str = et.GetBytes(data);
            int uiLen = str.Length;

            IntPtr ooo = IntPtr.Zero;




            // isReverseFull selects the Ex native variant; both take the same arguments.
            if (font.isReverseFull)
            {
                ooo = dalvenexMakeTextBoxEx(pFont, str, uiLen, box.width, box.height, (byte)box.horAlign, (byte)box.verAlign, out textLen);
            }
            else
            {
                ooo = dalvenexMakeTextBox(pFont, str, uiLen, box.width, box.height, (byte)box.horAlign, (byte)box.verAlign, out textLen);
            }
            System.Drawing.Bitmap image = null;
            if (ooo != System.IntPtr.Zero)
            {
                // The box size, not the rendered size, is copied, so the native image is expected
                // to cover the full box.
                image = new System.Drawing.Bitmap((int)box.width, (int)box.height);
                System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(image);
                IntPtr pDest = g.GetHdc();
                BitBlt(pDest, 0, 0, (int)box.width, (int)box.height, ooo, 0, 0, ROP_SrcCopy);
                g.ReleaseHdc();
                g.Dispose();
            }
            System.Runtime.InteropServices.Marshal.FreeHGlobal(pFont);
            ooo = System.IntPtr.Zero;

            return image;

        }

        /// <summary>
        /// Sets the global HRI vertical interval, guide bar height and code page used by later
        /// barcode calls; InitDll calls it with 6, 12 and the server code page.
        /// </summary>
        public static void ConfigBarcode(int HRIVerInterval, int guideBarHeight, int codePage)
        {
            dalvenexConfigBarcode(HRIVerInterval, guideBarHeight, codePage);
        }

        /// <summary>
        /// Renders a barcode to a bitmap, returning it in ret and the HRI text in hri. One branch
        /// handles linear codes, QR, RSS and PDF417; each fills its struct into bar, the HRI struct
        /// into barHri, then calls the native MakeBarcode. Returns ArgError when rendering yields
        /// no image. It does not take lockDll.
        /// </summary>
        public static BarcodeResult MakeBarcode(BarcodeItem item, string data, out System.Drawing.Bitmap ret, EncodeTransfer et, out string hri)
        {
            _FONT_ strFont;
            strFont = new _FONT_();

            List<NeoFont> list = DataCenter.GetData().GetCurrentPartnerData().fontManager.fonts;
            NeoFont nfont = null;

            ret = null;
            hri = "";

            // Works on a copy of the item's font, so the fallback below changes the item's stored
            // font but not this copy.
            neoXItemFont font = item.item.myFont.Copy();

            foreach (NeoFont fo in list)
            {
                if (fo.id == font.fontNo)
                {
                    nfont = fo;
                    break;
                }
            }
            //無かった場合bridge20を指定....バリデート厳しくしても無いか..
            if (nfont == null)
            {
                // Falls back to font number 2 when the item's font is not in the list, resetting
                // the stored size and interval. If font 2 is missing too, nfont stays null and the
                // call to IsUserFont below throws.
                foreach (NeoFont fo in list)
                {
                    if (fo.id == 2)
                    {
                        nfont = fo;
                        item.item.myFont.fontNo = 2;
                        item.item.myFont.width = 1;
                        item.item.myFont.height = 1;
                        item.item.myFont.interval = 0;
                        break;
                    }
                }
            }

            if (nfont.IsUserFont())
            {
                // Takes the number from nfont.id, not from the copy, so after the fallback the
                // descriptor names font 2 while the width, height and interval still come from the
                // copied font.
                strFont.iNumber = nfont.id;
                strFont.bHalfComma = (font.isCompressComma) ? 1 : 0;
                strFont.iStyle = (Int32)font.style;
                strFont.iWidth = nfont.fontWidth;
                strFont.iHeight = nfont.fontHeight;
                strFont.iWidthRatio = font.width;
                strFont.iHeightRatio = font.height;
                strFont.iCharInterval = font.interval;
                strFont.iLineInterval = 0;

            }
            else
            {
                if (nfont.isOutLine)
                {
                    strFont.iNumber = nfont.id;
                    strFont.bHalfComma = (font.isCompressComma) ? 1 : 0;
                    strFont.iStyle = (Int32)font.style;
                    strFont.iWidth = font.width;
                    strFont.iHeight = font.height;
                    strFont.iWidthRatio = 1;
                    strFont.iHeightRatio = 1;
                    strFont.iCharInterval = font.interval;
                    strFont.iLineInterval = 0;

                }
                else
                {
                    strFont.iNumber = nfont.id;
                    strFont.bHalfComma = (font.isCompressComma) ? 1 : 0;
                    strFont.iStyle = (Int32)font.style;
                    strFont.iWidth = nfont.fontWidth * font.width;
                    strFont.iHeight = nfont.fontHeight * font.height;
                    strFont.iWidthRatio = font.width;
                    strFont.iHeightRatio = font.height;
                    strFont.iCharInterval = font.interval;
                    strFont.iLineInterval = 0;
                }
            }



            // Every type other than QR, RSS and PDF417 is treated as a linear barcode with a
            // _BARCODE_ struct.
            if (!item.IsQR() && item.item.barType != BarcodeType.RSS && item.item.barType != BarcodeType.PDF417)
            {
                Int32 barType = (Int32)item.item.barType;


                _BARCODE_ strBar;

                _HRI_ strHri;

                strBar.iHeight = item.item.barcode.height;
                strBar.iModuleWidth = item.item.barcode.moduleWidth;

                float ratio;


                // Looks up the wide-to-narrow ratio by the item's ratio setting; it is sent only
                // for ITF, CODEBAR and CODE39, and every other type gets 1.
                ratio = neoXConst.barcode_Ratios[(byte)item.item.barcode.ratio];

                if (item.item.barType == BarcodeType.ITF ||
                    item.item.barType == BarcodeType.CODEBAR ||
                    item.item.barType == BarcodeType.CODE39)
                {
                    strBar.fRatio = ratio;
                }
                else
                {
                    strBar.fRatio = 1;
                }
                strBar.iCD = 0;
                byte[] buf;
                // Converts the CODEBAR start and stop characters to single ASCII bytes;
                // Encoding.ASCII turns a non-ASCII character into '?'.
                buf = Encoding.ASCII.GetBytes(((char)item.item.barcode.codebarStart).ToString());
                strBar.iCodeBarStart = buf[0];
                buf = Encoding.ASCII.GetBytes(((char)item.item.barcode.codebarEnd).ToString());
                strBar.iCodeBarStop = buf[0];
                strBar.bQuietZoneEnable = (item.item.barcode.isSpaceReserve) ? 1 : 0;
                strBar.bEANPrintGreaterMark = (item.item.barcode.isGreaterMarkForEAN) ? 1 : 0;
                strBar.bCode128ExtendEnable = (item.item.barcode.isCode128Ext) ? 1 : 0;
                strBar.bITF25BearerBarsEnable = (item.item.barcode.isITF25BearerBarsEnable) ? 1 : 0;


                strHri.iHRIPosition = (byte)item.item.barcode.hriLoc;
                strHri.iHRIAlignment = (byte)item.item.barcode.hriAlign;




                // The HRI text is drawn with the same font descriptor built above.
                strHri.tFont = strFont;


                int w = 0, h = 0;

                IntPtr pHri = barHri;
                Marshal.StructureToPtr(strHri, pHri, true);

                IntPtr pBar = bar;
                Marshal.StructureToPtr(strBar, pBar, true);

                byte[] str = et.GetBytes(data);
                int uiLen = str.Length;
                byte[] rret = new byte[BarcodeDataSize];

                // The data check result is overwritten by the HRI result on the next line, so
                // invalid data is caught only by MakeBarcode returning no image.
                BarcodeResult iii = (BarcodeResult)dalvenexCheckBarcodeData(barType, pBar, str, uiLen);
                iii = (BarcodeResult)dalvenexGetBarcodeHRI(barType, pBar, str, uiLen, rret, rret.Length);
                // The struct is marshaled again with iCD 0 so the bar buffer holds exactly strBar
                // before MakeBarcode.
                if (item.item.barType == BarcodeType.CODE39 ||
                    item.item.barType == BarcodeType.ITF ||
                    item.item.barType == BarcodeType.CODEBAR)
                {
                    strBar.iCD = 0;
                    pBar = bar;
                    Marshal.StructureToPtr(strBar, pBar, true);
                }

                // hri is filled only when the native HRI call succeeds and otherwise stays empty.
                if (iii == BarcodeResult.Success)
                {
                    hri = et.GetString(rret, true);
                }
                rret = null;

                Int32 result = (Int32)iii;
                // result is an out parameter, so the value assigned just before is replaced by the
                // native error code and not read afterwards.
                IntPtr ooo = dalvenexMakeBarcode(barType, pBar, pHri, str, out w, out h, out result);
                if (ooo != System.IntPtr.Zero && w > 0 && h > 0)
                {
                    ret = new System.Drawing.Bitmap(w, h);
                    System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(ret);
                    IntPtr pDest = g.GetHdc();
                    BitBlt(pDest, 0, 0, w, h, ooo, 0, 0, ROP_SrcCopy);
                    g.ReleaseHdc();
                    g.Dispose();

                    ooo = System.IntPtr.Zero;
                }
                else
                {
                    return BarcodeResult.ArgError;
                }
            }

            // QR renders only after CheckBarcodeData succeeds; any check failure is reported as
            // ArgError, not as the specific code. QR produces no HRI text.
            if (item.IsQR())
            {
                Int32 barType = (Int32)item.item.barType;
                _QR_ strQR;
                strQR.iCellSize = item.item.qr.cellSize;
                strQR.iErrorLevel = item.item.qr.ecLevel;
                strQR.iMaskNO = item.item.qr.maskNo;
                strQR.iModelNO = (byte)item.item.qr.type;
                strQR.iVersion = item.item.qr.version;
                strQR.iUseGS1 = (item.item.qr.isUseGS1) ? 1 : 0;



                _HRI_ strHri;
                strHri.iHRIPosition = (byte)item.item.barcode.hriLoc;
                strHri.iHRIAlignment = (byte)item.item.barcode.hriAlign;
                strHri.tFont = strFont;

                IntPtr pHri = barHri;
                Marshal.StructureToPtr(strHri, pHri, true);

                IntPtr pBar = bar;
                Marshal.StructureToPtr(strQR, pBar, true);

                byte[] str = et.GetBytes(data);
                int uiLen = str.Length;

                int w, h;

                BarcodeResult iii = (BarcodeResult)dalvenexCheckBarcodeData(barType, pBar, str, uiLen);
                if (iii == BarcodeResult.Success)
                {
                    Int32 result = (Int32)iii;
                    IntPtr ooo = dalvenexMakeBarcode(barType, pBar, pHri, str, out w, out h, out result);

                    if (ooo == System.IntPtr.Zero)
                    {
                        return BarcodeResult.ArgError;
                    }

                    // A handle with a zero dimension returns Success with ret still null.
                    if (w > 0 && h > 0)
                    {
                        ret = new System.Drawing.Bitmap(w, h);
                        System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(ret);
                        IntPtr pDest = g.GetHdc();
                        BitBlt(pDest, 0, 0, w, h, ooo, 0, 0, ROP_SrcCopy);
                        g.ReleaseHdc();
                        g.Dispose();

                        ooo = System.IntPtr.Zero;
                    }
                }
                else
                {
                    return BarcodeResult.ArgError;
                }
            }
            // RSS always reads HRI text and renders regardless of the check result; only a zero
            // image handle yields ArgError.
            if (item.item.barType == BarcodeType.RSS)
            {
                Int32 barType = (Int32)item.item.barType;
                _RSS_ strRSS;
                strRSS.iSymbolType = (byte)item.item.rss.type;
                strRSS.iModuleWidth = item.item.rss.moduleWidth;
                strRSS.iHeight = item.item.rss.height;
                strRSS.iModulesX = item.item.rss.symbolsX;
                strRSS.iCD = 0;



                _HRI_ strHri;
                strHri.iHRIPosition = (byte)item.item.rss.hriLoc;
                strHri.iHRIAlignment = (byte)item.item.rss.hriAlign;
                strHri.tFont = strFont;

                IntPtr pHri = barHri;
                Marshal.StructureToPtr(strHri, pHri, true);

                IntPtr pBar = bar;
                Marshal.StructureToPtr(strRSS, pBar, true);

                byte[] str = et.GetBytes(data);
                int uiLen = str.Length;


                int w, h;
                byte[] rret = new byte[BarcodeDataSize];

                BarcodeResult iii = (BarcodeResult)dalvenexCheckBarcodeData(barType, pBar, str, uiLen);
                iii = (BarcodeResult)dalvenexGetBarcodeHRI(barType, pBar, str, uiLen, rret, rret.Length);
                if (iii == BarcodeResult.Success)
                {
                    hri = et.GetString(rret, true);
                }
                Int32 result = (Int32)iii;


                IntPtr ooo = dalvenexMakeBarcode(barType, pBar, pHri, str, out w, out h, out result);
                rret = null;
                if (ooo == System.IntPtr.Zero)
                {
                    return BarcodeResult.ArgError;
                }

                if (w > 0 && h > 0)
                {
                    ret = new System.Drawing.Bitmap(w, h);
                    System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(ret);
                    IntPtr pDest = g.GetHdc();
                    BitBlt(pDest, 0, 0, w, h, ooo, 0, 0, ROP_SrcCopy);
                    g.ReleaseHdc();
                    g.Dispose();

                    ooo = System.IntPtr.Zero;
                }
            }

            // PDF417 returns the native check code itself on failure, and ArgError when rendering
            // yields no image or a zero dimension.
            if (item.item.barType == BarcodeType.PDF417)
            {
                Int32 barType = (Int32)item.item.barType;
                _PDF417_ strPDF417;
                strPDF417.iSymbolType = (byte)item.item.pdf.type;
                strPDF417.iModulesX = item.item.pdf.column;
                strPDF417.iModulesY = item.item.pdf.row;
                strPDF417.iErrorLevel = item.item.pdf.ecLevel;
                strPDF417.iErrorPercentage = item.item.pdf.ecPersentage;
                strPDF417.iModuleWidthX = item.item.pdf.moduleWidthX;
                strPDF417.iModuleWidthY = item.item.pdf.moduleWidthY;
                strPDF417.fHeightWidthRatio = item.item.pdf.ratio;


                _HRI_ strHri;
                strHri.iHRIPosition = (byte)item.item.barcode.hriLoc;
                strHri.iHRIAlignment = (byte)item.item.barcode.hriAlign;
                strHri.tFont = strFont;

                IntPtr pHri = barHri;
                Marshal.StructureToPtr(strHri, pHri, true);

                IntPtr pBar = bar;
                Marshal.StructureToPtr(strPDF417, pBar, true);

                byte[] str = et.GetBytes(data);
                int uiLen = str.Length;

                int w, h;
                BarcodeResult iii = (BarcodeResult)dalvenexCheckBarcodeData(barType, pBar, str, uiLen);
                if (iii == BarcodeResult.Success)
                {

                    Int32 result;
                    IntPtr ooo = dalvenexMakeBarcode(barType, pBar, pHri, str, out w, out h, out result);
                    if (ooo != System.IntPtr.Zero && w > 0 && h > 0)
                    {
                        ret = new System.Drawing.Bitmap(w, h);
                        System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(ret);
                        IntPtr pDest = g.GetHdc();
                        BitBlt(pDest, 0, 0, w, h, ooo, 0, 0, ROP_SrcCopy);
                        g.ReleaseHdc();
                        g.Dispose();

                        ooo = System.IntPtr.Zero;
                    }
                    else
                    {
                        return BarcodeResult.ArgError;
                    }
                }
                else
                {
                    return iii;
                }
            }

            // Also reached when the bar type matches none of the branches, with ret null and hri
            // empty.
            return BarcodeResult.Success;
        }

        /// <summary>
        /// Validates barcode data against the item's settings with the native CheckBarcodeData and
        /// returns its code, holding lockDll throughout. Unlike MakeBarcode, it sets iCD from the
        /// item's check-digit setting. Returns Success when the bar type matches no branch.
        /// </summary>
        public static BarcodeResult CheckBarcodeData(BarcodeItem item, string data, EncodeTransfer et)
        {
            //バーコード生成時にもチェックするために、lockをかける
            lock (lockDll)
            {
                // Reads the font manager of the current partner; only its font list is used.
                FontManager fmng = DataCenter.GetData().GetCurrentPartnerData().fontManager;
                _FONT_ strFont = new _FONT_();

                List<NeoFont> list = fmng.fonts;
                NeoFont nfont = null;


                //即値フォント0の場合に文字幅等が不正にならないように引数でささげられたので取得しなおし
                neoXItemFont font = item.myFont;

                // font is the item's own font object, not a copy, so the fallback below changes it
                // and the descriptor then uses font 2 with size 1 and interval 0.
                foreach (NeoFont fo in list)
                {
                    if (fo.id == font.fontNo)
                    {
                        nfont = fo;
                        break;
                    }
                }
                //無かった場合bridge20を指定....バリデート厳しくしても無いか..
                if (nfont == null)
                {
                    // Same fallback to font 2 as MakeBarcode; if font 2 is also missing, nfont
                    // stays null and IsUserFont throws.
                    foreach (NeoFont fo in list)
                    {
                        if (fo.id == 2)
                        {
                            nfont = fo;
                            item.myFont.fontNo = 2;
                            item.myFont.width = 1;
                            item.myFont.height = 1;
                            item.myFont.interval = 0;
                            break;
                        }
                    }
                }


                if (nfont.IsUserFont())
                {
                    strFont.iNumber = font.fontNo;
                    strFont.bHalfComma = (font.isCompressComma) ? 1 : 0;
                    strFont.iStyle = (Int32)font.style;
                    strFont.iWidth = nfont.fontWidth;
                    strFont.iHeight = nfont.fontHeight;
                    strFont.iWidthRatio = font.width;
                    strFont.iHeightRatio = font.height;
                    strFont.iCharInterval = font.interval;
                    strFont.iLineInterval = 0;

                }
                else
                {
                    if (nfont.isOutLine)
                    {
                        strFont.iNumber = font.fontNo;
                        strFont.bHalfComma = (font.isCompressComma) ? 1 : 0;
                        strFont.iStyle = (Int32)font.style;
                        strFont.iWidth = font.width;
                        strFont.iHeight = font.height;
                        strFont.iWidthRatio = 1;
                        strFont.iHeightRatio = 1;
                        strFont.iCharInterval = font.interval;
                        strFont.iLineInterval = 0;

                    }
                    else
                    {
                        strFont.iNumber = font.fontNo;
                        strFont.bHalfComma = (font.isCompressComma) ? 1 : 0;
                        strFont.iStyle = (Int32)font.style;
                        strFont.iWidth = nfont.fontWidth * font.width;
                        strFont.iHeight = nfont.fontHeight * font.height;
                        strFont.iWidthRatio = font.width;
                        strFont.iHeightRatio = font.height;
                        strFont.iCharInterval = font.interval;
                        strFont.iLineInterval = 0;
                    }
                }



                if (!item.IsQR() && item.item.barType != BarcodeType.RSS && item.item.barType != BarcodeType.PDF417)
                {
                    Int32 barType = (Int32)item.item.barType;


                    _BARCODE_ strBar;

                    _HRI_ strHri;

                    strBar.iHeight = item.item.barcode.height;
                    strBar.iModuleWidth = item.item.barcode.moduleWidth;

                    float ratio;


                    ratio = neoXConst.barcode_Ratios[(byte)item.item.barcode.ratio];

                    if (item.item.barType == BarcodeType.ITF ||
                        item.item.barType == BarcodeType.CODEBAR ||
                        item.item.barType == BarcodeType.CODE39)
                    {
                        strBar.fRatio = ratio;
                    }
                    else
                    {
                        strBar.fRatio = 1;
                    }
                    // iCD is 1 when the item asks the check digit to be added, so the native check
                    // covers the data as it will be encoded.
                    strBar.iCD = (item.item.barcode.cd == CDWay.Add) ? 1 : 0;
                    byte[] buf;
                    buf = Encoding.ASCII.GetBytes(((char)item.item.barcode.codebarStart).ToString());
                    strBar.iCodeBarStart = buf[0];
                    buf = Encoding.ASCII.GetBytes(((char)item.item.barcode.codebarEnd).ToString());
                    strBar.iCodeBarStop = buf[0];
                    strBar.bQuietZoneEnable = (item.item.barcode.isSpaceReserve) ? 1 : 0;
                    strBar.bEANPrintGreaterMark = (item.item.barcode.isGreaterMarkForEAN) ? 1 : 0;
                    strBar.bCode128ExtendEnable = (item.item.barcode.isCode128Ext) ? 1 : 0;
                    strBar.bITF25BearerBarsEnable = (item.item.barcode.isITF25BearerBarsEnable) ? 1 : 0;


                    strHri.iHRIPosition = (byte)item.item.barcode.hriLoc;
                    strHri.iHRIAlignment = (byte)item.item.barcode.hriAlign;




                    strHri.tFont = strFont;


                    int w = 0, h = 0;

                    IntPtr pHri = barHri;
                    Marshal.StructureToPtr(strHri, pHri, true);

                    IntPtr pBar = bar;
                    Marshal.StructureToPtr(strBar, pBar, true);

                    byte[] str = et.GetBytes(data);
                    int uiLen = str.Length;

                    // Each branch returns at once, so only the first matching type is checked.
                    return (BarcodeResult)dalvenexCheckBarcodeData(barType, pBar, str, uiLen);
                }

                if (item.IsQR())
                {
                    Int32 barType = (Int32)item.item.barType;
                    _QR_ strQR;
                    strQR.iCellSize = item.item.qr.cellSize;
                    strQR.iErrorLevel = item.item.qr.ecLevel;
                    strQR.iMaskNO = item.item.qr.maskNo;
                    strQR.iModelNO = (byte)item.item.qr.type;
                    strQR.iVersion = item.item.qr.version;
                    strQR.iUseGS1 = (item.item.qr.isUseGS1) ? 1 : 0;



                    _HRI_ strHri;
                    strHri.iHRIPosition = (byte)item.item.barcode.hriLoc;
                    strHri.iHRIAlignment = (byte)item.item.barcode.hriAlign;
                    strHri.tFont = strFont;

                    IntPtr pHri = barHri;
                    Marshal.StructureToPtr(strHri, pHri, true);

                    IntPtr pBar = bar;
                    Marshal.StructureToPtr(strQR, pBar, true);

                    byte[] str = et.GetBytes(data);
                    int uiLen = str.Length;

                    // QR validation does not depend on the HRI settings written just before; they
                    // are written for the same call sequence as the other types.
                    return (BarcodeResult)dalvenexCheckBarcodeData(barType, pBar, str, uiLen);
                }
                if (item.item.barType == BarcodeType.RSS)
                {
                    Int32 barType = (Int32)item.item.barType;
                    _RSS_ strRSS;
                    strRSS.iSymbolType = (byte)item.item.rss.type;
                    strRSS.iModuleWidth = item.item.rss.moduleWidth;
                    strRSS.iHeight = item.item.rss.height;
                    strRSS.iModulesX = item.item.rss.symbolsX;
                    // RSS also sends its check-digit setting here, while MakeBarcode sends 0.
                    strRSS.iCD = (item.item.rss.cd == CDWay.Add) ? 1 : 0;



                    _HRI_ strHri;
                    strHri.iHRIPosition = (byte)item.item.rss.hriLoc;
                    strHri.iHRIAlignment = (byte)item.item.rss.hriAlign;
                    strHri.tFont = strFont;

                    IntPtr pHri = barHri;
                    Marshal.StructureToPtr(strHri, pHri, true);

                    IntPtr pBar = bar;
                    Marshal.StructureToPtr(strRSS, pBar, true);

                    byte[] str = et.GetBytes(data);
                    int uiLen = str.Length;

                    return (BarcodeResult)dalvenexCheckBarcodeData(barType, pBar, str, uiLen);

                }

                if (item.item.barType == BarcodeType.PDF417)
                {
                    Int32 barType = (Int32)item.item.barType;
                    _PDF417_ strPDF417;
                    strPDF417.iSymbolType = (byte)item.item.pdf.type;
                    strPDF417.iModulesX = item.item.pdf.column;
                    strPDF417.iModulesY = item.item.pdf.row;
                    strPDF417.iErrorLevel = item.item.pdf.ecLevel;
                    strPDF417.iErrorPercentage = item.item.pdf.ecPersentage;
                    strPDF417.iModuleWidthX = item.item.pdf.moduleWidthX;
                    strPDF417.iModuleWidthY = item.item.pdf.moduleWidthY;
                    strPDF417.fHeightWidthRatio = item.item.pdf.ratio;


                    _HRI_ strHri;
                    strHri.iHRIPosition = (byte)item.item.barcode.hriLoc;
                    strHri.iHRIAlignment = (byte)item.item.barcode.hriAlign;
                    strHri.tFont = strFont;

                    IntPtr pHri = barHri;
                    Marshal.StructureToPtr(strHri, pHri, true);

                    IntPtr pBar = bar;
                    Marshal.StructureToPtr(strPDF417, pBar, true);

                    byte[] str = et.GetBytes(data);
                    int uiLen = str.Length;

                    return (BarcodeResult)dalvenexCheckBarcodeData(barType, pBar, str, uiLen);
                }

                // Reached only when the bar type matches no branch.
                return BarcodeResult.Success;
            }
        }

        /// <summary>
        /// Always sets ret to an empty string and returns Success without calling the native
        /// library.
        /// </summary>
        public static BarcodeResult SetBarcodeCD(BarcodeItem item, string data, out string ret)
        {
            ret = "";
            return BarcodeResult.Success;
        }

        /// <summary>
        /// Fills ret with the text the native SetBarcodeCD writes for the item's settings, with iCD
        /// taken from the item. Uses item.item.myFont and always returns Success; when a native
        /// step fails, ret stays empty for linear and RSS codes.
        /// </summary>
        public static BarcodeResult GetBarcodeHRI(BarcodeItem item, string data, out string ret, EncodeTransfer et)
        {
            ret = "";

            _FONT_ strFont;
            strFont = new _FONT_();

            List<NeoFont> list = DataCenter.GetData().GetCurrentPartnerData().fontManager.fonts;
            NeoFont nfont = null;
            string result = "";
            // Refers to the stored font itself, so the fallback below is visible through this
            // variable.
            neoXItemFont font = item.item.myFont;

            foreach (NeoFont fo in list)
            {
                if (fo.id == font.fontNo)
                {
                    nfont = fo;
                    break;
                }
            }

            // Falls back to font number 2 as in the other barcode methods, changing the item's
            // stored font.
            if (nfont == null)
            {
                foreach (NeoFont fo in list)
                {
                    if (fo.id == 2)
                    {
                        nfont = fo;
                        item.item.myFont.fontNo = 2;
                        item.item.myFont.width = 1;
                        item.item.myFont.height = 1;
                        item.item.myFont.interval = 0;
                        break;
                    }
                }
            }

            if (nfont.IsUserFont())
            {
                strFont.iNumber = font.fontNo;

                strFont.bHalfComma = (font.isCompressComma) ? 1 : 0;
                strFont.iStyle = (Int32)font.style;
                strFont.iWidth = nfont.fontWidth;
                strFont.iHeight = nfont.fontHeight;
                strFont.iWidthRatio = font.width;
                strFont.iHeightRatio = font.height;
                strFont.iCharInterval = font.interval;
                strFont.iLineInterval = 0;

            }
            else
            {
                if (nfont.isOutLine)
                {
                    strFont.iNumber = font.fontNo;

                    strFont.bHalfComma = (font.isCompressComma) ? 1 : 0;
                    strFont.iStyle = (Int32)font.style;
                    strFont.iWidth = font.width;
                    strFont.iHeight = font.height;
                    strFont.iWidthRatio = 1;
                    strFont.iHeightRatio = 1;
                    strFont.iCharInterval = font.interval;
                    strFont.iLineInterval = 0;

                }
                else
                {
                    strFont.iNumber = font.fontNo;

                    strFont.bHalfComma = (font.isCompressComma) ? 1 : 0;
                    strFont.iStyle = (Int32)font.style;
                    strFont.iWidth = nfont.fontWidth * font.width;
                    strFont.iHeight = nfont.fontHeight * font.height;
                    strFont.iWidthRatio = font.width;
                    strFont.iHeightRatio = font.height;
                    strFont.iCharInterval = font.interval;
                    strFont.iLineInterval = 0;
                }
            }


            if (!item.IsQR() && item.item.barType != BarcodeType.RSS && item.item.barType != BarcodeType.PDF417)
            {
                Int32 barType = (Int32)item.item.barType;


                _BARCODE_ strBar;

                _HRI_ strHri;

                strBar.iHeight = item.item.barcode.height;
                strBar.iModuleWidth = item.item.barcode.moduleWidth;

                float ratio;


                ratio = neoXConst.barcode_Ratios[(byte)item.item.barcode.ratio];

                if (item.item.barType == BarcodeType.ITF ||
                    item.item.barType == BarcodeType.CODEBAR ||
                    item.item.barType == BarcodeType.CODE39)
                {
                    strBar.fRatio = ratio;
                }
                else
                {
                    strBar.fRatio = 1;
                }
                strBar.iCD = (item.item.barcode.cd == CDWay.Add) ? 1 : 0;
                byte[] buf;
                buf = Encoding.ASCII.GetBytes(((char)item.item.barcode.codebarStart).ToString());
                strBar.iCodeBarStart = buf[0];
                buf = Encoding.ASCII.GetBytes(((char)item.item.barcode.codebarEnd).ToString());
                strBar.iCodeBarStop = buf[0];
                strBar.bQuietZoneEnable = (item.item.barcode.isSpaceReserve) ? 1 : 0;
                strBar.bEANPrintGreaterMark = (item.item.barcode.isGreaterMarkForEAN) ? 1 : 0;
                strBar.bCode128ExtendEnable = (item.item.barcode.isCode128Ext) ? 1 : 0;
                strBar.bITF25BearerBarsEnable = (item.item.barcode.isITF25BearerBarsEnable) ? 1 : 0;


                strHri.iHRIPosition = (byte)item.item.barcode.hriLoc;
                strHri.iHRIAlignment = (byte)item.item.barcode.hriAlign;




                strHri.tFont = strFont;


                int w = 0, h = 0;

                IntPtr pHri = barHri;
                Marshal.StructureToPtr(strHri, pHri, true);

                IntPtr pBar = bar;
                Marshal.StructureToPtr(strBar, pBar, true);

                byte[] str = et.GetBytes(data);
                int uiLen = str.Length;

                // The check result is overwritten by the next call, so only SetBarcodeCD decides
                // whether ret is filled.
                BarcodeResult iii = (BarcodeResult)dalvenexCheckBarcodeData(barType, pBar, str, uiLen);
                byte[] rret = new byte[BarcodeDataSize];

                // The native call writes up to BarcodeDataSize bytes into rret, which et.GetString
                // decodes.
                iii = (BarcodeResult)dalvenexSetBarcodeCD(barType, pBar, str, uiLen, rret, rret.Length);
                if (iii == BarcodeResult.Success)
                {
                    result = et.GetString(rret, true);
                }
                rret = null;

                // ret is set even on failure, to the empty result.
                ret = result;
            }

            if (item.IsQR())
            {
                Int32 barType = (Int32)item.item.barType;
                _QR_ strQR;
                strQR.iCellSize = item.item.qr.cellSize;
                strQR.iErrorLevel = item.item.qr.ecLevel;
                strQR.iMaskNO = item.item.qr.maskNo;
                strQR.iModelNO = (byte)item.item.qr.type;
                strQR.iVersion = item.item.qr.version;
                strQR.iUseGS1 = (item.item.qr.isUseGS1) ? 1 : 0;



                _HRI_ strHri;
                strHri.iHRIPosition = (byte)item.item.barcode.hriLoc;
                strHri.iHRIAlignment = (byte)item.item.barcode.hriAlign;
                strHri.tFont = strFont;

                IntPtr pHri = barHri;
                Marshal.StructureToPtr(strHri, pHri, true);

                IntPtr pBar = bar;
                Marshal.StructureToPtr(strQR, pBar, true);

                byte[] str = et.GetBytes(data);
                int uiLen = str.Length;


                // For QR and PDF417 the output is decoded whenever the data check passes, whatever
                // SetBarcodeCD returns.
                BarcodeResult iii = (BarcodeResult)dalvenexCheckBarcodeData(barType, pBar, str, uiLen);
                if (iii == BarcodeResult.Success)
                {
                    byte[] rret = new byte[BarcodeDataSize];

                    iii = (BarcodeResult)dalvenexSetBarcodeCD(barType, pBar, str, uiLen, rret, rret.Length);
                    result = et.GetString(rret, true);
                    ret = result;
                }
            }
            if (item.item.barType == BarcodeType.RSS)
            {
                Int32 barType = (Int32)item.item.barType;
                _RSS_ strRSS;
                strRSS.iSymbolType = (byte)item.item.rss.type;
                strRSS.iModuleWidth = item.item.rss.moduleWidth;
                strRSS.iHeight = item.item.rss.height;
                strRSS.iModulesX = item.item.rss.symbolsX;
                strRSS.iCD = (item.item.rss.cd == CDWay.Add) ? 1 : 0;



                _HRI_ strHri;
                strHri.iHRIPosition = (byte)item.item.rss.hriLoc;
                strHri.iHRIAlignment = (byte)item.item.rss.hriAlign;
                strHri.tFont = strFont;

                IntPtr pHri = barHri;
                Marshal.StructureToPtr(strHri, pHri, true);

                IntPtr pBar = bar;
                Marshal.StructureToPtr(strRSS, pBar, true);

                byte[] str = et.GetBytes(data);
                int uiLen = str.Length;

                BarcodeResult iii = (BarcodeResult)dalvenexCheckBarcodeData(barType, pBar, str, uiLen);


                byte[] rret = new byte[BarcodeDataSize];
                // For RSS, ret is filled only when SetBarcodeCD succeeds, and the earlier check
                // result is not consulted.
                iii = (BarcodeResult)dalvenexSetBarcodeCD(barType, pBar, str, uiLen, rret, rret.Length);
                if (iii == BarcodeResult.Success)
                {
                    result = et.GetString(rret, true);
                    ret = result;
                }

                rret = null;

            }

            if (item.item.barType == BarcodeType.PDF417)
            {
                Int32 barType = (Int32)item.item.barType;
                _PDF417_ strPDF417;
                strPDF417.iSymbolType = (byte)item.item.pdf.type;
                strPDF417.iModulesX = item.item.pdf.column;
                strPDF417.iModulesY = item.item.pdf.row;
                strPDF417.iErrorLevel = item.item.pdf.ecLevel;
                strPDF417.iErrorPercentage = item.item.pdf.ecPersentage;
                strPDF417.iModuleWidthX = item.item.pdf.moduleWidthX;
                strPDF417.iModuleWidthY = item.item.pdf.moduleWidthY;
                strPDF417.fHeightWidthRatio = item.item.pdf.ratio;


                _HRI_ strHri;
                strHri.iHRIPosition = (byte)item.item.barcode.hriLoc;
                strHri.iHRIAlignment = (byte)item.item.barcode.hriAlign;
                strHri.tFont = strFont;

                IntPtr pHri = barHri;
                Marshal.StructureToPtr(strHri, pHri, true);

                IntPtr pBar = bar;
                Marshal.StructureToPtr(strPDF417, pBar, true);

                byte[] str = et.GetBytes(data);
                int uiLen = str.Length;

                BarcodeResult iii = (BarcodeResult)dalvenexCheckBarcodeData(barType, pBar, str, uiLen);

                if (iii == BarcodeResult.Success)
                {
                    byte[] rret = new byte[BarcodeDataSize];
                    iii = (BarcodeResult)dalvenexSetBarcodeCD(barType, pBar, str, uiLen, rret, rret.Length);
                    result = et.GetString(rret, true);

                    rret = null;

                    ret = result;
                }
            }

            // Success is returned even when every native step failed; callers must look at ret.
            return BarcodeResult.Success;
        }

        /// <summary>
        /// Same flow as GetBarcodeHRI, but fills ret with the native GetBarcodeHRI output and takes
        /// the font from item.myFont. Always returns Success; failures leave ret empty or as last
        /// decoded.
        /// </summary>
        public static BarcodeResult GetBarcodeHRIEx(BarcodeItem item, string data, out string ret, EncodeTransfer et)
        {
            ret = "";

            _FONT_ strFont;
            strFont = new _FONT_();

            List<NeoFont> list = DataCenter.GetData().GetCurrentPartnerData().fontManager.fonts;
            NeoFont nfont = null;
            string result = "";
            // item.myFont rather than item.item.myFont, matching CheckBarcodeData; the fallback
            // below changes this same object.
            neoXItemFont font = item.myFont;

            foreach (NeoFont fo in list)
            {
                if (fo.id == font.fontNo)
                {
                    nfont = fo;
                    break;
                }
            }

            if (nfont == null)
            {
                foreach (NeoFont fo in list)
                {
                    if (fo.id == 2)
                    {
                        nfont = fo;
                        item.myFont.fontNo = 2;
                        item.myFont.width = 1;
                        item.myFont.height = 1;
                        item.myFont.interval = 0;
                        break;
                    }
                }
            }

            if (nfont.IsUserFont())
            {
                strFont.iNumber = font.fontNo;

                strFont.bHalfComma = (font.isCompressComma) ? 1 : 0;
                strFont.iStyle = (Int32)font.style;
                strFont.iWidth = nfont.fontWidth;
                strFont.iHeight = nfont.fontHeight;
                strFont.iWidthRatio = font.width;
                strFont.iHeightRatio = font.height;
                strFont.iCharInterval = font.interval;
                strFont.iLineInterval = 0;

            }
            else
            {
                if (nfont.isOutLine)
                {
                    strFont.iNumber = font.fontNo;

                    strFont.bHalfComma = (font.isCompressComma) ? 1 : 0;
                    strFont.iStyle = (Int32)font.style;
                    strFont.iWidth = font.width;
                    strFont.iHeight = font.height;
                    strFont.iWidthRatio = 1;
                    strFont.iHeightRatio = 1;
                    strFont.iCharInterval = font.interval;
                    strFont.iLineInterval = 0;

                }
                else
                {
                    strFont.iNumber = font.fontNo;

                    strFont.bHalfComma = (font.isCompressComma) ? 1 : 0;
                    strFont.iStyle = (Int32)font.style;
                    strFont.iWidth = nfont.fontWidth * font.width;
                    strFont.iHeight = nfont.fontHeight * font.height;
                    strFont.iWidthRatio = font.width;
                    strFont.iHeightRatio = font.height;
                    strFont.iCharInterval = font.interval;
                    strFont.iLineInterval = 0;
                }
            }


            if (!item.IsQR() && item.item.barType != BarcodeType.RSS && item.item.barType != BarcodeType.PDF417)
            {
                Int32 barType = (Int32)item.item.barType;


                _BARCODE_ strBar;

                _HRI_ strHri;

                strBar.iHeight = item.item.barcode.height;
                strBar.iModuleWidth = item.item.barcode.moduleWidth;

                float ratio;


                ratio = neoXConst.barcode_Ratios[(byte)item.item.barcode.ratio];

                if (item.item.barType == BarcodeType.ITF ||
                    item.item.barType == BarcodeType.CODEBAR ||
                    item.item.barType == BarcodeType.CODE39)
                {
                    strBar.fRatio = ratio;
                }
                else
                {
                    strBar.fRatio = 1;
                }
                strBar.iCD = (item.item.barcode.cd == CDWay.Add) ? 1 : 0;
                byte[] buf;
                buf = Encoding.ASCII.GetBytes(((char)item.item.barcode.codebarStart).ToString());
                strBar.iCodeBarStart = buf[0];
                buf = Encoding.ASCII.GetBytes(((char)item.item.barcode.codebarEnd).ToString());
                strBar.iCodeBarStop = buf[0];
                strBar.bQuietZoneEnable = (item.item.barcode.isSpaceReserve) ? 1 : 0;
                strBar.bEANPrintGreaterMark = (item.item.barcode.isGreaterMarkForEAN) ? 1 : 0;
                strBar.bCode128ExtendEnable = (item.item.barcode.isCode128Ext) ? 1 : 0;
                strBar.bITF25BearerBarsEnable = (item.item.barcode.isITF25BearerBarsEnable) ? 1 : 0;


                strHri.iHRIPosition = (byte)item.item.barcode.hriLoc;
                strHri.iHRIAlignment = (byte)item.item.barcode.hriAlign;




                strHri.tFont = strFont;


                int w = 0, h = 0;

                IntPtr pHri = barHri;
                Marshal.StructureToPtr(strHri, pHri, true);

                IntPtr pBar = bar;
                Marshal.StructureToPtr(strBar, pBar, true);

                byte[] str = et.GetBytes(data);
                int uiLen = str.Length;

                BarcodeResult iii = (BarcodeResult)dalvenexCheckBarcodeData(barType, pBar, str, uiLen);
                byte[] rret = new byte[BarcodeDataSize];

                // The data check result is ignored for linear codes; only the HRI call's result
                // decides whether ret is filled.
                iii = (BarcodeResult)dalvenexGetBarcodeHRI(barType, pBar, str, uiLen, rret, rret.Length);
                if (iii == BarcodeResult.Success)
                {
                    result = et.GetString(rret, true);
                }
                rret = null;

                ret = result;
            }

            if (item.IsQR())
            {
                Int32 barType = (Int32)item.item.barType;
                _QR_ strQR;
                strQR.iCellSize = item.item.qr.cellSize;
                strQR.iErrorLevel = item.item.qr.ecLevel;
                strQR.iMaskNO = item.item.qr.maskNo;
                strQR.iModelNO = (byte)item.item.qr.type;
                strQR.iVersion = item.item.qr.version;
                strQR.iUseGS1 = (item.item.qr.isUseGS1) ? 1 : 0;



                _HRI_ strHri;
                strHri.iHRIPosition = (byte)item.item.barcode.hriLoc;
                strHri.iHRIAlignment = (byte)item.item.barcode.hriAlign;
                strHri.tFont = strFont;

                IntPtr pHri = barHri;
                Marshal.StructureToPtr(strHri, pHri, true);

                IntPtr pBar = bar;
                Marshal.StructureToPtr(strQR, pBar, true);

                byte[] str = et.GetBytes(data);
                int uiLen = str.Length;


                BarcodeResult iii = (BarcodeResult)dalvenexCheckBarcodeData(barType, pBar, str, uiLen);
                if (iii == BarcodeResult.Success)
                {
                    byte[] rret = new byte[BarcodeDataSize];

                    iii = (BarcodeResult)dalvenexGetBarcodeHRI(barType, pBar, str, uiLen, rret, rret.Length);
                    result = et.GetString(rret, true);
                    ret = result;
                }
            }
            if (item.item.barType == BarcodeType.RSS)
            {
                Int32 barType = (Int32)item.item.barType;
                _RSS_ strRSS;
                strRSS.iSymbolType = (byte)item.item.rss.type;
                strRSS.iModuleWidth = item.item.rss.moduleWidth;
                strRSS.iHeight = item.item.rss.height;
                strRSS.iModulesX = item.item.rss.symbolsX;
                strRSS.iCD = (item.item.rss.cd == CDWay.Add) ? 1 : 0;



                _HRI_ strHri;
                strHri.iHRIPosition = (byte)item.item.rss.hriLoc;
                strHri.iHRIAlignment = (byte)item.item.rss.hriAlign;
                strHri.tFont = strFont;

                IntPtr pHri = barHri;
                Marshal.StructureToPtr(strHri, pHri, true);

                IntPtr pBar = bar;
                Marshal.StructureToPtr(strRSS, pBar, true);

                byte[] str = et.GetBytes(data);
                int uiLen = str.Length;

                BarcodeResult iii = (BarcodeResult)dalvenexCheckBarcodeData(barType, pBar, str, uiLen);


                byte[] rret = new byte[BarcodeDataSize];
                iii = (BarcodeResult)dalvenexGetBarcodeHRI(barType, pBar, str, uiLen, rret, rret.Length);
                if (iii == BarcodeResult.Success)
                {
                    result = et.GetString(rret, true);
                    ret = result;
                }

                rret = null;

            }

            if (item.item.barType == BarcodeType.PDF417)
            {
                Int32 barType = (Int32)item.item.barType;
                _PDF417_ strPDF417;
                strPDF417.iSymbolType = (byte)item.item.pdf.type;
                strPDF417.iModulesX = item.item.pdf.column;
                strPDF417.iModulesY = item.item.pdf.row;
                strPDF417.iErrorLevel = item.item.pdf.ecLevel;
                strPDF417.iErrorPercentage = item.item.pdf.ecPersentage;
                strPDF417.iModuleWidthX = item.item.pdf.moduleWidthX;
                strPDF417.iModuleWidthY = item.item.pdf.moduleWidthY;
                strPDF417.fHeightWidthRatio = item.item.pdf.ratio;


                _HRI_ strHri;
                strHri.iHRIPosition = (byte)item.item.barcode.hriLoc;
                strHri.iHRIAlignment = (byte)item.item.barcode.hriAlign;
                strHri.tFont = strFont;

                IntPtr pHri = barHri;
                Marshal.StructureToPtr(strHri, pHri, true);

                IntPtr pBar = bar;
                Marshal.StructureToPtr(strPDF417, pBar, true);

                byte[] str = et.GetBytes(data);
                int uiLen = str.Length;

                BarcodeResult iii = (BarcodeResult)dalvenexCheckBarcodeData(barType, pBar, str, uiLen);

                if (iii == BarcodeResult.Success)
                {
                    byte[] rret = new byte[BarcodeDataSize];
                    iii = (BarcodeResult)dalvenexGetBarcodeHRI(barType, pBar, str, uiLen, rret, rret.Length);
                    result = et.GetString(rret, true);
                    ret = result;

                    rret = null;
                }
            }

            // Success regardless of the native results.
            return BarcodeResult.Success;
        }



        /* バーコードサイズ取得 */
        public static BarcodeResult GetBarcodeSize(BarcodeItem barItem, string data, EncodeTransfer et, out string hri, out int width, out int height)
        {
            //バーコード生成時にもチェックするために、lockをかける
            lock (lockDll)
            {
                // Computes the pixel size a barcode would render at through the native
                // GetBarcodeSize, and fills hri for linear and RSS codes, holding lockDll
                // throughout. width and height start at 0 and stay 0 on every failure path. Error
                // codes follow MakeBarcode: ArgError for no result, and the native code for a
                // failed PDF417 check.
                width = 0;
                height = 0;

                _FONT_ strFont;
                strFont = new _FONT_();

                List<NeoFont> list = DataCenter.GetData().GetCurrentPartnerData().fontManager.fonts;
                NeoFont nfont = null;

                hri = "";

                // A copy of the font, as in MakeBarcode; the fallback below changes the stored
                // font, not this copy.
                neoXItemFont font = barItem.item.myFont.Copy();

                foreach (NeoFont fo in list)
                {
                    if (fo.id == font.fontNo)
                    {
                        nfont = fo;
                        break;
                    }
                }
                //無かった場合bridge20を指定....バリデート厳しくしても無いか..
                if (nfont == null)
                {
                    foreach (NeoFont fo in list)
                    {
                        if (fo.id == 2)
                        {
                            nfont = fo;
                            barItem.item.myFont.fontNo = 2;
                            barItem.item.myFont.width = 1;
                            barItem.item.myFont.height = 1;
                            barItem.item.myFont.interval = 0;
                            break;
                        }
                    }
                }

                if (nfont.IsUserFont())
                {
                    strFont.iNumber = font.fontNo;
                    strFont.bHalfComma = (font.isCompressComma) ? 1 : 0;
                    strFont.iStyle = (Int32)font.style;
                    strFont.iWidth = nfont.fontWidth;
                    strFont.iHeight = nfont.fontHeight;
                    strFont.iWidthRatio = font.width;
                    strFont.iHeightRatio = font.height;
                    strFont.iCharInterval = font.interval;
                    strFont.iLineInterval = 0;
                }
                else
                {
                    if (nfont.isOutLine)
                    {
                        strFont.iNumber = font.fontNo;
                        strFont.bHalfComma = (font.isCompressComma) ? 1 : 0;
                        strFont.iStyle = (Int32)font.style;
                        strFont.iWidth = font.width;
                        strFont.iHeight = font.height;
                        strFont.iWidthRatio = 1;
                        strFont.iHeightRatio = 1;
                        strFont.iCharInterval = font.interval;
                        strFont.iLineInterval = 0;
                    }
                    else
                    {
                        strFont.iNumber = font.fontNo;
                        strFont.bHalfComma = (font.isCompressComma) ? 1 : 0;
                        strFont.iStyle = (Int32)font.style;
                        strFont.iWidth = nfont.fontWidth * font.width;
                        strFont.iHeight = nfont.fontHeight * font.height;
                        strFont.iWidthRatio = font.width;
                        strFont.iHeightRatio = font.height;
                        strFont.iCharInterval = font.interval;
                        strFont.iLineInterval = 0;
                    }
                }


                // Linear codes use the same struct values as MakeBarcode, including iCD 0, so the
                // size matches what MakeBarcode renders.
                if (!barItem.IsQR() && barItem.item.barType != BarcodeType.RSS && barItem.item.barType != BarcodeType.PDF417)
                {
                    Int32 barType = (Int32)barItem.item.barType;


                    _BARCODE_ strBar;
                    strBar.iHeight = barItem.item.barcode.height;
                    strBar.iModuleWidth = barItem.item.barcode.moduleWidth;

                    _HRI_ strHri;
                    strHri.iHRIPosition = (byte)barItem.item.barcode.hriLoc;
                    strHri.iHRIAlignment = (byte)barItem.item.barcode.hriAlign;

                    float ratio = neoXConst.barcode_Ratios[(byte)barItem.item.barcode.ratio];

                    if (barItem.item.barType == BarcodeType.ITF ||
                        barItem.item.barType == BarcodeType.CODEBAR ||
                        barItem.item.barType == BarcodeType.CODE39)
                    {
                        strBar.fRatio = ratio;
                    }
                    else
                    {
                        strBar.fRatio = 1;
                    }
                    //CDの付与はネイティブで行うのでここではCD追加しない。
                    strBar.iCD = 0;
                    byte[] buf;
                    buf = Encoding.ASCII.GetBytes(((char)barItem.item.barcode.codebarStart).ToString());
                    strBar.iCodeBarStart = buf[0];
                    buf = Encoding.ASCII.GetBytes(((char)barItem.item.barcode.codebarEnd).ToString());
                    strBar.iCodeBarStop = buf[0];
                    strBar.bQuietZoneEnable = (barItem.item.barcode.isSpaceReserve) ? 1 : 0;
                    strBar.bEANPrintGreaterMark = (barItem.item.barcode.isGreaterMarkForEAN) ? 1 : 0;
                    strBar.bCode128ExtendEnable = (barItem.item.barcode.isCode128Ext) ? 1 : 0;
                    strBar.bITF25BearerBarsEnable = (barItem.item.barcode.isITF25BearerBarsEnable) ? 1 : 0;


                    strHri.tFont = strFont;


                    int barcodeWidth = 0;
                    int barcodeHeight = 0;

                    IntPtr barcodeHri = barHri;
                    Marshal.StructureToPtr(strHri, barcodeHri, true);

                    IntPtr barcodeBar = bar;
                    Marshal.StructureToPtr(strBar, barcodeBar, true);

                    byte[] targetStr = et.GetBytes(data);
                    int targetLen = targetStr.Length;
                    byte[] hriBuffer = new byte[BarcodeDataSize];


                    BarcodeResult ret = (BarcodeResult)dalvenexCheckBarcodeData(barType, barcodeBar, targetStr, targetLen);
                    ret = (BarcodeResult)dalvenexGetBarcodeHRI(barType, barcodeBar, targetStr, targetLen, hriBuffer, hriBuffer.Length);
                    if (ret == BarcodeResult.Success)
                    {
                        hri = et.GetString(hriBuffer, true);
                    }
                    hriBuffer = null;

                    Int32 iii = (Int32)ret;
                    // iii is an out parameter, so the HRI result assigned above is replaced.
                    IntPtr barcodeImage = dalvenexGetBarcodeSize(barType, barcodeBar, barcodeHri, targetStr, out barcodeWidth, out barcodeHeight, out iii);
                    // The size is taken only together with a non-zero handle; otherwise ArgError.
                    if (barcodeImage != System.IntPtr.Zero && barcodeWidth > 0 && barcodeHeight > 0)
                    {
                        width = barcodeWidth;
                        height = barcodeHeight;
                        barcodeImage = System.IntPtr.Zero;
                    }
                    else
                    {
                        return BarcodeResult.ArgError;
                    }
                }

                /* QRの場合の処理 */
                if (barItem.IsQR())
                {
                    //バーコードの種別(ITFとか)
                    Int32 barcodeType = (Int32)barItem.item.barType;
                    _QR_ strQR;
                    strQR.iCellSize = barItem.item.qr.cellSize;
                    strQR.iErrorLevel = barItem.item.qr.ecLevel;
                    strQR.iMaskNO = barItem.item.qr.maskNo;
                    strQR.iModelNO = (byte)barItem.item.qr.type;
                    strQR.iVersion = barItem.item.qr.version;
                    strQR.iUseGS1 = (barItem.item.qr.isUseGS1) ? 1 : 0;


                    _HRI_ strHri;
                    strHri.iHRIPosition = (byte)barItem.item.barcode.hriLoc;
                    strHri.iHRIAlignment = (byte)barItem.item.barcode.hriAlign;
                    strHri.tFont = strFont;

                    IntPtr barcodeHri = barHri;
                    Marshal.StructureToPtr(strHri, barcodeHri, true);

                    IntPtr barcodeBar = bar;
                    Marshal.StructureToPtr(strQR, barcodeBar, true);

                    byte[] targetStr = et.GetBytes(data);
                    int targetLen = targetStr.Length;
                    int barcodeWidth;
                    int barcodeHeight;

                    BarcodeResult iii = (BarcodeResult)dalvenexCheckBarcodeData(barcodeType, barcodeBar, targetStr, targetLen);
                    // QR sizes are measured only after the data check passes; a failed check
                    // becomes ArgError.
                    if (iii == BarcodeResult.Success)
                    {
                        Int32 result = (Int32)iii;
                        IntPtr barcodeImage = dalvenexGetBarcodeSize(barcodeType, barcodeBar, barcodeHri, targetStr, out barcodeWidth, out barcodeHeight, out result);

                        if (barcodeImage == System.IntPtr.Zero)
                        {
                            return BarcodeResult.ArgError;
                        }

                        // A non-zero handle with a zero dimension leaves width and height at 0 and
                        // still returns Success.
                        if (barcodeWidth > 0 && barcodeHeight > 0)
                        {
                            width = barcodeWidth;
                            height = barcodeHeight;

                            barcodeImage = System.IntPtr.Zero;
                        }
                    }
                    else
                    {
                        return BarcodeResult.ArgError;
                    }
                }
                if (barItem.item.barType == BarcodeType.RSS)
                {
                    Int32 barcodeType = (Int32)barItem.item.barType;
                    _RSS_ strRSS;
                    strRSS.iSymbolType = (byte)barItem.item.rss.type;
                    strRSS.iModuleWidth = barItem.item.rss.moduleWidth;
                    strRSS.iHeight = barItem.item.rss.height;
                    strRSS.iModulesX = barItem.item.rss.symbolsX;
                    strRSS.iCD = (barItem.item.rss.cd == CDWay.Add) ? 1 : 0;



                    _HRI_ strHri;
                    strHri.iHRIPosition = (byte)barItem.item.rss.hriLoc;
                    strHri.iHRIAlignment = (byte)barItem.item.rss.hriAlign;
                    strHri.tFont = strFont;

                    IntPtr barcodeHri = barHri;
                    Marshal.StructureToPtr(strHri, barcodeHri, true);

                    IntPtr barcodeBar = bar;
                    Marshal.StructureToPtr(strRSS, barcodeBar, true);

                    byte[] targetStr = et.GetBytes(data);
                    int targetLen = targetStr.Length;


                    int barcodeWidth;
                    int barcodeHeight;
                    byte[] hriBuffer = new byte[BarcodeDataSize];

                    BarcodeResult ret = (BarcodeResult)dalvenexCheckBarcodeData(barcodeType, barcodeBar, targetStr, targetLen);
                    ret = (BarcodeResult)dalvenexGetBarcodeHRI(barcodeType, barcodeBar, targetStr, targetLen, hriBuffer, hriBuffer.Length);
                    if (ret == BarcodeResult.Success)
                    {
                        hri = et.GetString(hriBuffer, true);
                    }
                    Int32 iii = (Int32)ret;


                    // RSS is measured whatever the check result; only a zero handle yields
                    // ArgError.
                    IntPtr barcodeimage = dalvenexGetBarcodeSize(barcodeType, barcodeBar, barcodeHri, targetStr, out barcodeWidth, out barcodeHeight, out iii);
                    hriBuffer = null;
                    if (barcodeimage == System.IntPtr.Zero)
                    {
                        return BarcodeResult.ArgError;
                    }

                    if (barcodeWidth > 0 && barcodeHeight > 0)
                    {
                        width = barcodeWidth;
                        height = barcodeHeight;
                        barcodeimage = System.IntPtr.Zero;
                    }
                }

                if (barItem.item.barType == BarcodeType.PDF417)
                {
                    Int32 barType = (Int32)barItem.item.barType;
                    _PDF417_ strPDF417;
                    strPDF417.iSymbolType = (byte)barItem.item.pdf.type;
                    strPDF417.iModulesX = barItem.item.pdf.column;
                    strPDF417.iModulesY = barItem.item.pdf.row;
                    strPDF417.iErrorLevel = barItem.item.pdf.ecLevel;
                    strPDF417.iErrorPercentage = barItem.item.pdf.ecPersentage;
                    strPDF417.iModuleWidthX = barItem.item.pdf.moduleWidthX;
                    strPDF417.iModuleWidthY = barItem.item.pdf.moduleWidthY;
                    strPDF417.fHeightWidthRatio = barItem.item.pdf.ratio;


                    _HRI_ strHri;
                    strHri.iHRIPosition = (byte)barItem.item.barcode.hriLoc;
                    strHri.iHRIAlignment = (byte)barItem.item.barcode.hriAlign;
                    strHri.tFont = strFont;

                    IntPtr pHri = barHri;
                    Marshal.StructureToPtr(strHri, pHri, true);

                    IntPtr pBar = bar;
                    Marshal.StructureToPtr(strPDF417, pBar, true);

                    byte[] str = et.GetBytes(data);
                    int uiLen = str.Length;
                    int width2, height2;

                    BarcodeResult iii = (BarcodeResult)dalvenexCheckBarcodeData(barType, pBar, str, uiLen);

                    if (iii == BarcodeResult.Success)
                    {
                        Int32 result;
                        // The handle is only tested and then dropped; nothing here frees it.
                        IntPtr barImage = dalvenexGetBarcodeSize(barType, pBar, pHri, str, out width2, out height2, out result);
                        if (barImage != System.IntPtr.Zero && width2 > 0 && height2 > 0)
                        {
                            width = width2;
                            height = height2;
                            barImage = System.IntPtr.Zero;
                        }
                        else
                        {
                            return BarcodeResult.ArgError;
                        }
                    }
                    else
                    {
                        // A failed PDF417 check returns the native code, as in MakeBarcode.
                        return iii;
                    }
                }

                // Also returned when the bar type matches no branch, with width and height 0.
                return BarcodeResult.Success;
            }
        }













        /**
         * 複数のユーザーフォント要求を統合する
         */
        public static List<int> MergFonts(Dictionary<int, List<Tuple<int, List<neoXItemFont>>>> dic, FontManager fmng)
        {
            // Merges user-font requests by retargeting items to an existing registered font with
            // the same type, face name, size and vertical flag. It returns the distinct tuple keys
            // (Item1) whose items changed font number. Fix and Counter fonts are rebuilt under the
            // existing number when their character sets differ; other types are only retargeted. A
            // font with no match is left as it is.
            EncodeTransfer et = DataCenter.GetET();
            List<int> fontNos = new List<int>();
            foreach (KeyValuePair<int, List<Tuple<int, List<neoXItemFont>>>> pair in dic)
            {
                int fontNo = pair.Key;
                List<Tuple<int, List<neoXItemFont>>> list = pair.Value;

                // Registration data of the requested font; the search below compares every other
                // registered font against it.
                CreateFontDataType fdt = fmng.userFontManager.GetFontDataType(fontNo);

                // For these two types the character strings can differ, so a merge may need the
                // font file rebuilt to cover both strings.
                if (fdt.type == CreateFontType.Fix ||
                    fdt.type == CreateFontType.Counter)
                {
                    //統合可能なフォント
                    CreateFontDataType findat = null;
                    // Scans from the end, so the most recently registered matching font wins; the
                    // requested font itself is skipped.
                    for (int i = fmng.userFontManager.fonts.Count - 1; i >= 0; i--)
                    {
                        CreateFontDataType checkfdt = fmng.userFontManager.fonts[i];
                        if (checkfdt.fontNo == fdt.fontNo)
                        {
                            continue;
                        }
                        else if (checkfdt.type == fdt.type &&
                                 checkfdt.fontName == fdt.fontName &&
                                 checkfdt.fontSize == fdt.fontSize &&
                                 checkfdt.isVerText == fdt.isVerText)
                        {
                            findat = checkfdt;
                            break;
                        }
                    }
                    //統合できたら
                    if (findat != null)
                    {
                        // The surviving font number; every item in this request is moved to it.
                        int newfontNo = findat.fontNo;
                        string fs1 = findat.fontString;
                        string fs2 = fdt.fontString;

                        //含まれていない場合、文字列はマージされた物になるので、
                        if (!FontManager.IncludeString(fs1, fs2))
                        {
                            // The rebuild runs only when the found font's string does not already
                            // cover the requested one; otherwise the items are just retargeted.
                            string strMerged = FontManager.MergeString(fs1, fs2);
                            //フォントファイルの再構成が発生
                            fmng.InitCreateUserFont();
                            // A throwaway item whose fontNo is read after AddCreateUserFont to
                            // find the newly generated font's registration.
                            neoXItemFont xitem = new neoXItemFont();
                            fmng.AddCreateUserFont(xitem, fdt.fontName, fdt.fontSize, strMerged, fdt.isVerText, fdt.type, et);
                            // Generates the merged font file, then the following steps move it
                            // under the existing number.
                            fmng.DoCreateUserFont(MainFormNeoX.GetForm());

                            /* 既存のフォント2つを書き換え */
                            fmng.UnloadUserFont(newfontNo, true);

                            CreateFontDataType newfdt = fmng.userFontManager.GetFontDataType(xitem.fontNo);
                            // The freshly generated font is unloaded and unregistered from its
                            // temporary number; its file is kept.
                            fmng.UnloadUserFont(newfdt.fontNo, false);
                            fmng.userFontManager.Remove(newfdt.fontNo, false);

                            string newFileName = newfdt.fileName;
                            // Rewrites the font number stored in the new file to the surviving
                            // number before loading it.
                            FontManager.SetFontFileId(newFileName, newfontNo);

                            // Loads the rebuilt file, which now carries the surviving number.
                            fmng.LoadFont(newFileName);

                            //ファイル名も管理用オブジェクトも同じものにする
                            newfdt.fontNo = newfontNo;

                            fmng.userFontManager.fonts.Add(newfdt);
                        }

                        // Every item of every tuple for this request is moved to the surviving
                        // number. A tuple key is recorded once if any of its items had a different
                        // number before.
                        foreach (Tuple<int, List<neoXItemFont>> tpl in list)
                        {
                            foreach (neoXItemFont xitem in tpl.Item2)
                            {
                                if (xitem.fontNo != newfontNo)
                                {
                                    if (!fontNos.Contains(tpl.Item1))
                                    {
                                        fontNos.Add(tpl.Item1);
                                    }
                                }
                                // Assigned as short, so font numbers are expected to fit in 16
                                // bits.
                                xitem.fontNo = (short)newfontNo;
                            }
                        }

                        // The requested font is unloaded once all its items point elsewhere.
                        fmng.UnloadUserFont(fontNo, true);
                    }
                }
                else
                {
                    //統合可能なフォント
                    CreateFontDataType findat = null;
                    // Same search as above; for these types no string merge or rebuild is needed.
                    for (int i = fmng.userFontManager.fonts.Count - 1; i >= 0; i--)
                    {
                        CreateFontDataType checkfdt = fmng.userFontManager.fonts[i];
                        if (checkfdt.fontNo == fdt.fontNo)
                        {
                            continue;
                        }
                        else if (checkfdt.type == fdt.type &&
                                 checkfdt.fontName == fdt.fontName &&
                                 checkfdt.fontSize == fdt.fontSize &&
                                 checkfdt.isVerText == fdt.isVerText)
                        {
                            findat = checkfdt;
                            break;
                        }
                    }
                    //統合できたら
                    if (findat != null)
                    {
                        // Retargets items to the found font and records changed tuple keys in the
                        // same way as the Fix/Counter branch.
                        foreach (Tuple<int, List<neoXItemFont>> tpl in list)
                        {
                            foreach (neoXItemFont xitem in tpl.Item2)
                            {
                                if (xitem.fontNo != findat.fontNo)
                                {
                                    if (!fontNos.Contains(tpl.Item1))
                                    {
                                        fontNos.Add(tpl.Item1);
                                    }
                                }
                                xitem.fontNo = (short)findat.fontNo;
                            }
                        }

                        // Unloads the requested font after its items have been moved.
                        fmng.UnloadUserFont(fontNo, true);
                    }
                }
            }

            // Keys appear in the order their first changed item was met.
            return fontNos;
        }
    }
}

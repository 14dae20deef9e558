/*
 * Declares the entry points of a native font and barcode library for platform invoke. Text and
 * barcode content goes in as byte arrays with an explicit length, so callers must encode their
 * strings before calling. File and folder names are passed as string. The result buffers for the
 * font list, check digits and human-readable text are allocated by the caller and filled by the
 * library.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace neoXPartner
{
    /// <summary>
    /// DllImport declarations of the font and barcode library. The Make* calls return a handle to an image
    /// owned by the library, which DalvenexFontAndBarcodeAPI copies out with BitBlt.
    /// </summary>
    public static class DalvenexFontAndBarcodeDll
    {
        /// <summary>
        /// Every declaration below binds to this one library name, which is loaded through the
        /// normal native search when the first call is made.
        /// </summary>
        const string DllName = "DalvenexFontAndBarcode.dll";

        [DllImport(DllName)]
        public static extern int InitFontAndBarcode();

        /// <summary>
        /// The entry point is given explicitly because the managed name differs from the exported
        /// one.
        /// </summary>
        [DllImport(DllName, EntryPoint = "UnloadFontAndBarcode")]
        public static extern void Unload();

        /// <summary>
        /// With no CharSet set, string arguments are marshaled as ANSI text.
        /// </summary>
        [DllImport(DllName)]
        public static extern int LoadFont(string sFileName);

        [DllImport(DllName)]
        public static extern int SetFontDir(string sFileName);

        [DllImport(DllName)]
        public static extern int UnLoadFont(int iFontNo);

        /// <summary>
        /// The library writes into the array the caller supplies, [In, Out] copies those bytes
        /// back, and the number of entries comes out in iCount.
        /// </summary>
        [DllImport(DllName)]
        public static extern int GetFontList([In, Out] byte[] str, out int iCount);

        [DllImport(DllName)]
        public static extern int CreateFont(string sFileName, IntPtr pWindowsFont, float fWindowsFontSize, int iCodePage, int iFontNumber, int iReserveFontNumber, int iFontAttribute, int iBold, int iItalic, byte[] pUString, int iByteLen);

        [DllImport(DllName)]
        public static extern IntPtr MakeText(IntPtr pFont, byte[] str, int uiLen, out int iWidth, out int iHeight);

        [DllImport(DllName)]
        public static extern IntPtr MakeTextBox(IntPtr pFont, byte[] str, int uiLen, int iWidth, int iHeight, int eHorAlign, int eVerAlign, out int iMakeLen);

        [DllImport(DllName)]
        public static extern IntPtr MakeTextBoxEx(IntPtr pFont, byte[] str, int uiLen, int iWidth, int iHeight, int eHorAlign, int eVerAlign, out int iMakeLen);

        [DllImport(DllName)]
        public static extern IntPtr MakeTextMF(IntPtr pFont, byte[] str, int uiLen, out int iWidth, out int iHeight);

        [DllImport(DllName)]
        public static extern IntPtr MakeTextBoxMF(IntPtr pFont, byte[] str, int uiLen, int iWidth, int iHeight, int eHorAlign, int eVerAlign, out int iMakeLen, int reverse);

        [DllImport(DllName)]
        public static extern void ConfigBarcode(int iHRIVerInterval, int iGuideBarHeight, int codePage);

        [DllImport(DllName)]
        public static extern IntPtr MakeBarcode(Int32 iBarType, IntPtr pPara, IntPtr pHRI, byte[] str, out Int32 iWidth, out Int32 iHeight, out Int32 iErrorCode);

        /// <summary>
        /// Takes the same arguments as MakeBarcode; the width, height and error code come back
        /// through the out parameters.
        /// </summary>
        [DllImport(DllName)]
        public static extern IntPtr GetBarcodeSize(Int32 iBarType, IntPtr pPara, IntPtr pHRI, byte[] str, out Int32 iWidth, out Int32 iHeight, out Int32 iErrorCode);

        [DllImport(DllName)]
        public static extern Int32 CheckBarcodeData(Int32 iBarType, IntPtr pPara, byte[] str, Int32 iLen);

        /// <summary>
        /// iBufSize is passed as the capacity of sOutput, so it should not exceed the array's
        /// length; the same holds for GetBarcodeHRI.
        /// </summary>
        [DllImport(DllName)]
        public static extern Int32 SetBarcodeCD(Int32 iBarType, IntPtr pBarcode, byte[] pString, Int32 iLen, [In, Out] byte[] sOutput, Int32 iBufSize);

        [DllImport(DllName)]
        public static extern Int32 GetBarcodeHRI(Int32 iBarType, IntPtr pBarcode, byte[] pString, Int32 iLen, [In, Out] byte[] sOutput, Int32 iBufSize);

        [DllImport(DllName)]
        public static extern int SaveToFile(string sFileName);

        /// <summary>
        /// The caller sizes the StringBuilder and passes that capacity as maxsize.
        /// </summary>
        [DllImport(DllName)]
        public static extern int GetDllVersion(StringBuilder ver, int maxsize);

        /// <summary>
        /// In the size functions, width and height are the first parameters, unlike the Make calls
        /// where they follow the text.
        /// </summary>
        [DllImport(DllName)]
        public static extern int GetTextSize(out Int32 iWidth, out Int32 iHeight, IntPtr pFont, byte[] pString, int iLen, byte[] p1, byte[] p2, byte[] p3);

        [DllImport(DllName)]
        public static extern int GetTextBoxSize(out Int32 iWidth, out Int32 iHeight, IntPtr pFont, byte[] pString, int iLen, int imaxWidth, byte[] p1, byte[] p2, byte[] p3);

        [DllImport(DllName)]
        public static extern int GetTextSizeMF(out Int32 iWidth, out Int32 iHeight, IntPtr pFont, byte[] pString, int iLen, byte[] p1, byte[] p2, byte[] p3);

        [DllImport(DllName)]
        public static extern int GetTextBoxSizeMF(out Int32 iWidth, out Int32 iHeight, IntPtr pFont, byte[] pString, int iLen, int imaxWidth, byte[] p1, byte[] p2, byte[] p3);
    }
}

/*
 * Declares the contracts that forms and items implement for property checks, preset search and
 * replace, initialisation hooks, undo data and tail data, plus COM declarations for the Windows
 * shell namespace. The plain interfaces only fix signatures. In the shell part,
 * IShellFolder.EnumObjects hands back an IEnumIDList, whose Next yields item IDs that feed the
 * other folder calls. SHFILEINFO and the SHCONTF and SHGNO flags complete that path.
 */
using SkiaSharp;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace neoXPartner
{
    public interface IAlign
    {
        neoXItemAlign align { get; set; }
    }
    /// <summary>
    /// The defaults isShowMsg = true and isCallOSet = true are compiled into each call site, so
    /// changing a default here affects a caller only once it is rebuilt.
    /// </summary>
    public interface ICheckPropertyData
    {
        LayoutItemBase itemChange { get; }
        bool CheckData(bool isShowMsg = true);
        void SetProperty(Control sender, bool isCallOSet = true);
        void SetReadOnlyUI();
    }
    public interface IFindAndReplaceForm
    {
        void PresetEndEdit();
        /// <summary>
        /// Every implementation must assign rowIndex and columnIndex before returning, even when
        /// the bool result reports no hit. ReplaceAllDataFromPreset returns an int instead of a
        /// position.
        /// </summary>
        bool SearchFromPreset(string data, SearchAndReplaceMode searchMode, out int rowIndex, out int columnIndex, bool fullHalf, bool uperLower, bool sameWord, bool forward, bool isPrintData);
        bool ReplaceFromPreset(string data, SearchAndReplaceMode searchMode, string replaceData, out int rowIndex, out int columnIndex, bool fullHalf, bool uperLower, bool sameWord, bool forward);
        int ReplaceAllDataFromPreset(string data, SearchAndReplaceMode searchMode, string replaceData, bool fullHalf, bool uperLower, bool sameWord);
    }
    public interface IInitFontEx
    {
        void InitFont();
    }
    public interface IInitInputEx
    {
        void InitInput();
    }
    public interface IInitNonpluEx
    {
        void InitNonplu();
    }
    public interface IInitNumberRingEx
    {
        void InitNumberRing();
    }
    public interface ILayoutCheckView
    {
        bool CheckLayoutOrItemProperty();
    }
    public interface IMyFont
    {
        neoXItemFont myFont { get; set; }
    }
    public interface INumberRing
    {
        neoXItemNumberRing numberRing { get; set; }
    }
    public interface IPrintOptionSetContrl
    {
        void SetItem(neoX_Option option);
        void ResetItem();
    }

    /// <summary>
    /// Because the interface derives from IUnknown, its methods must stay in this exact order to
    /// match the native vtable; moving or inserting one would call the wrong slot.
    /// </summary>
    [ComImport]
    [Guid("000214F2-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEnumIDList
    {
        /// <summary>
        /// PreserveSig returns the raw HRESULT instead of throwing, so S_FALSE (1) arrives as a
        /// value when fewer than celt items were fetched, which marks the end of enumeration.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        uint Next(uint celt, out IntPtr rgelt, out int pceltFetched);
        void Skip(uint celt);
        void Reset();

        IEnumIDList Clone();
    }
    /// <summary>
    /// Field order and sizes must match the native struct: two inline buffers of 260 and 80
    /// characters, stored as wide characters under CharSet.Auto on Unicode Windows.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct SHFILEINFO
    {
        public IntPtr hIcon;
        public int iIcon;
        public SFGAO dwAttributes;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szDisplayName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string szTypeName;
    }
    /// <summary>
    /// Methods without PreserveSig turn a failing HRESULT into a COMException, while EnumObjects
    /// and CompareIDs return it to the caller.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("000214E6-0000-0000-C000-000000000046")]
    public interface IShellFolder
    {
        void ParseDisplayName(IntPtr hwnd, IntPtr pbc, [MarshalAs(UnmanagedType.LPWStr)] string
            pszDisplayName, out uint pchEaten, out IntPtr ppidl, ref uint pdwAttributes);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int EnumObjects(IntPtr hWnd, SHCONTF flags, out IntPtr enumIDList);

        void BindToObject(IntPtr pidl, IntPtr pbc, [In] ref Guid riid, out IShellFolder ppv);

        void BindToStorage(IntPtr pidl, IntPtr pbc, [In] ref Guid riid, [MarshalAs
            (UnmanagedType.Interface)] out object ppv);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        uint CompareIDs(Int32 lParam, IntPtr pidl1, IntPtr pidl2);

        void CreateViewObject(IntPtr hwndOwner, [In] ref Guid riid, [MarshalAs
            (UnmanagedType.Interface)] out object ppv);

        void GetAttributesOf(uint cidl, [In()][MarshalAs(UnmanagedType.LPArray)]
            IntPtr[] apidl, ref SFGAO rgfInOut);

        IntPtr GetUIObjectOf(IntPtr hwndOwner, uint cidl,
           [MarshalAs(UnmanagedType.LPArray)] IntPtr[] apidl, [In] ref Guid riid, out IntPtr
           rgfReserved);

        void GetDisplayNameOf(IntPtr pidl, SHGNO uFlags, IntPtr lpName);


        IntPtr SetNameOf(IntPtr hwnd, IntPtr pidl, [MarshalAs
            (UnmanagedType.LPWStr)] string pszName, SHGNO uFlags);
    }
    public interface IUIAppColorSet
    {
        void ResetUI(UIAPPSettingManager.UIAPPSetting setting);
    }
    public interface IUndoData
    {
        string partnerId { get; set; }
        void WriteUndoBuffer(PartnerBuffer write, EncodeTransfer et);
        void ReadUndoBuffer(PartnerBuffer read, EncodeTransfer et);
    }
    public interface IUndoProperty
    {
        bool AddUndo(bool add);
        bool IsSavePreset { get; set; }
        bool IsModify { get; set; }
    }
    /// <summary>
    /// Extending IDisposable lets an undo writer sit in a using block, so it is released even when
    /// UndoWrite or UndoRead throws.
    /// </summary>
    public interface IUndoWrite : IDisposable
    {
        void UndoWrite(PartnerBuffer write, EncodeTransfer et);
        void UndoRead(PartnerBuffer read, EncodeTransfer et);
    }
    public interface IWriteTail
    {
        void WriteTail(PartnerBuffer write, EncodeTransfer et);
        void ReadTail(PartnerBuffer read, EncodeTransfer et);
    }

}

/*
 * Declares a local COM interface for the Windows Script Host shortcut object, limited to its
 * FullName and TargetPath properties. ComImport and the Guid identify the COM interface, and
 * TypeIdentifier lets this copy count as equivalent to any other declaration with the same GUID.
 */
namespace IWshRuntimeLibrary
{
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B")]
    [System.Runtime.InteropServices.TypeIdentifier]
    [System.Reflection.DefaultMember("FullName")]
    public interface IWshShortcut
    {
        /// <summary>
        /// DispId 0 is the COM default-value dispatch id, which matches DefaultMember making
        /// FullName the default member.
        /// </summary>
        [System.Runtime.InteropServices.DispId(0)]
        string FullName
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispId(0)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }

        [System.Runtime.InteropServices.DispId(1005)]
        string TargetPath
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispId(1005)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            // The setter sends the path into the COM object as a one-way BSTR.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispId(1005)]
            [param: System.Runtime.InteropServices.In]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
    }
}

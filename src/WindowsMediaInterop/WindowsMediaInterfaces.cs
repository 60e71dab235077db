using System.Runtime.InteropServices;

namespace WindowsMediaInterop
{
    /// <summary>
    /// COM interfaces of the Windows Media Format runtime (WMVCore.dll).
    /// </summary>
    internal static class WindowsMediaInterfaces
    {
        /// <summary>
        /// IWMMetadataEditor; each method returns its HRESULT.
        /// </summary>
        [ComImport, Guid("96406BD9-2B2B-11d3-B36B-00C04F6108FF"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        internal interface IMetadataEditor
        {
            [PreserveSig]
            uint Open([In, MarshalAs(UnmanagedType.LPWStr)] string pwszFilename);

            [PreserveSig]
            uint Close();

            [PreserveSig]
            uint Flush();
        }
    }
}

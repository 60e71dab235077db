/*
 * Declares the COM interface through which media-file attributes are counted, read by index or
 * name, and written. PreserveSig keeps failures as return codes rather than exceptions, so callers
 * must check each result.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace WindowsMediaInterop
{
    /// <summary>
    /// IWMHeaderInfo of the Windows Media Format runtime, up to the slots that WMFInformation
    /// calls; each method returns its HRESULT.
    /// </summary>
    [ComImport, Guid("96406BDA-2B2B-11d3-B36B-00C04F6108FF"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IHeaderInfo
    {
        /// <summary>
        /// The methods must stay in this order, because for an IUnknown-based COM interface the
        /// declaration order fixes the vtable slots.
        /// </summary>
        [PreserveSig]
        uint GetAttributeCount([In] ushort wStreamNum, [Out] out ushort pcAttributes);

        /// <summary>
        /// The name and value lengths are ushort in both directions, so a single attribute value
        /// cannot exceed 65535 bytes.
        /// </summary>
        [PreserveSig]
        uint GetAttributeByIndex([In] ushort wIndex, [In, Out] ref ushort pwStreamNum, [Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pwszName, [In, Out] ref ushort pcchNameLen, [Out] out AttributeType pType, [Out, MarshalAs(UnmanagedType.LPArray)] byte[] pValue, [In, Out] ref ushort pcbLength);

        [PreserveSig]
        uint GetAttributeByName([In, Out] ref ushort pwStreamNum, [In, MarshalAs(UnmanagedType.LPWStr)] string pszName, [Out] out AttributeType pType, [Out, MarshalAs(UnmanagedType.LPArray)] byte[] pValue, [In, Out] ref ushort pcbLength);

        /// <summary>
        /// cbLength must equal the number of bytes in pValue that the runtime is meant to read.
        /// </summary>
        [PreserveSig]
        uint SetAttribute([In] ushort wStreamNum, [In, MarshalAs(UnmanagedType.LPWStr)] string pszName, [In] AttributeType Type, [In, MarshalAs(UnmanagedType.LPArray)] byte[] pValue, [In] ushort cbLength);
    }
}

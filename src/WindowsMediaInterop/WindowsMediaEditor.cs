/*
 * Declares the native WMCreateEditor entry point from WMVCore.dll so managed code can obtain a
 * Windows Media metadata editor interface.
 */
using System.Runtime.InteropServices;

namespace WindowsMediaInterop
{
	/// <summary>
	/// Access to the Windows Media metadata editor
	/// </summary>
	internal class WindowsMediaEditor
	{
		/// <summary>
		/// The editor arrives through the out parameter, marshaled as a COM interface; the uint
		/// return carries the native result code.
		/// </summary>
		[DllImport("WMVCore.dll", EntryPoint = "WMCreateEditor", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		public static extern uint WMCreateEditor([MarshalAs(UnmanagedType.Interface)] out WindowsMediaInterfaces.IMetadataEditor ppMetadataEditor);
	}
}

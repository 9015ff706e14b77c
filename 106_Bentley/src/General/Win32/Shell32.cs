using System;
using System.Runtime.InteropServices;

namespace Bentley.General.Win32
{
	/// <summary>
	/// A container for several methods defined in the Win32 Shell Control.  
	/// See the Win32 MSDN for descriptions.
	/// </summary>
	public class Shell32
	{
		/// <summary>
		/// A managed version of the Win32 SHFILEINFO datatype
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public struct SHFILEINFO 
		{
			/// <summary>
			/// The bool is ignored. It only gives callers a way to get every field initialised,
			/// since a struct cannot declare a parameterless constructor.
			/// </summary>
			public SHFILEINFO(bool b) 
			{
				hIcon = IntPtr.Zero; iIcon = 0; dwAttributes = 0; szDisplayName=""; szTypeName="";
			}
			public IntPtr hIcon; 
			public int iIcon; 
			public uint dwAttributes; 
			/// <summary>
			/// The fixed sizes must match the native character arrays or the fields after them are
			/// read from the wrong offsets.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=260)]
			public string szDisplayName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=80)]
			public string szTypeName;
		};

		/// <summary>
		/// A managed version of the Win32 SHGFI_XXX flags
		/// </summary>
		/// <remarks>This is a potential maintenance problem.  The current values reflect
		/// the Win32 DDK Aug 2002 Platform SDK</remarks>
		public enum SHGFI 
		{
			SmallIcon =		0x00000001,
			OpenIcon =		0x00000002,
			/// <summary>
			/// LargeIcon is zero, so it is what you get whenever SmallIcon is not set, and it
			/// cannot be tested for with a bit mask.
			/// </summary>
			LargeIcon =		0x00000000,
			Icon =			0x00000100,
			DisplayName =	0x00000200,
			Typename =		0x00000400,
			SysIconIndex =	0x00004000,
			LinkOverlay =	0x00008000,
			UseFileAttributes = 0x00000010
		}

		// call signature for SHGetFileInfo
		[DllImport("Shell32.dll", CallingConvention=CallingConvention.StdCall, CharSet = CharSet.Auto)]
		public static extern uint SHGetFileInfo
			([In, MarshalAs(UnmanagedType.LPTStr)] string pszPath, uint dwFileAttributes,
			ref SHFILEINFO psfi, uint cbfileInfo, SHGFI uFlags);
	}
}

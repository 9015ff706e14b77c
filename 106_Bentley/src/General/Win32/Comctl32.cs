using System;
using System.Runtime.InteropServices;

namespace Bentley.General.Win32
{
	/// <summary>
	/// A container for several methods defined in the Win32 Common Control.  
	/// See the Win32 MSDN for descriptions.
	/// </summary>
	public class ComCtl32
	{
		/// <summary>
		/// The image list handle is a raw IntPtr; nothing here owns or releases it.
		/// </summary>
		[DllImport("comctl32.dll")]
		public static extern int ImageList_GetImageCount (IntPtr himl );
		[DllImport("comctl32.dll")]
		public static extern IntPtr ImageList_GetIcon (IntPtr himl, int i, int flags);

	}
}

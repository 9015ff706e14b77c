/*
 * Exposes GDI DeleteObject, with the last Win32 error kept for Marshal.GetLastWin32Error.
 */
using System;
using System.Runtime.InteropServices;

namespace Bentley.General.Win32
{
	public class Gdi32
	{
		/// <summary>
		/// Win32 DeleteObject call
		/// </summary>
		[DllImport("gdi32.dll", SetLastError=true)]
			public static extern bool DeleteObject(IntPtr hObject);
	}
}

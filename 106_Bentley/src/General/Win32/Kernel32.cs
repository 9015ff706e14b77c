/*
 * Declares kernel32 functions and wraps GetLongPathNameW to expand a short path into its long
 * form, retrying once with a larger buffer when needed.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Bentley.General.Win32
{
	public class Kernel32
	{
		#region General Win32 API
		[DllImport("kernel32.dll")]
		public static extern bool CloseHandle(HandleRef handle);
		#endregion

		#region Temporary Names
		[DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
		public static extern uint GetTempFileNameW(string lpPathName, string lpPrefixString, uint uUnique, [Out] StringBuilder lpTempFileName);
		#endregion
		
		#region Long Names
		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError=true)]
		public static extern uint GetLongPathNameW(string lpszShortPath, [Out] StringBuilder lpszLongPath, uint cchBuffer);
		public static string GetLongPathName(string shortName)
		{
			StringBuilder longName = new StringBuilder(260);
			uint len;
			uint initialBufferSize = (uint) longName.Capacity;

			// The API returns the characters copied on success, the needed size including the
			// terminator if the buffer is too small, or zero on failure.
			len = GetLongPathNameW(shortName, longName, initialBufferSize);

			// A result above the buffer size means nothing was copied; e.g. 300 returned means a
			// 300-character buffer is needed.
			if(len > initialBufferSize)
			{
				// The initial buffer wasn't big enough so go with the returned length
				longName.Capacity = (int) len;
				initialBufferSize = (uint) longName.Capacity;

				len = GetLongPathNameW(shortName, longName, initialBufferSize);
			}
			// Zero means either call failed; SetLastError on the import makes the error code
			// readable here.
			if(len == 0)
			{
				throw new Exception("GetLongPathName Win32 Error: " + Marshal.GetLastWin32Error());
			}
			return longName.ToString();
		}
		#endregion
	}
}

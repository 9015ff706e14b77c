/*
 * Declares shlwapi StrCmpLogicalW, which compares digit runs by numeric value for natural sorting.
 */
using System.Runtime.InteropServices;

namespace Bentley.General.Win32
{
	public abstract class ShellLWAPI
	{
		#region Natural Sorting
		[DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
		public static extern int StrCmpLogicalW(string x, string y);
		#endregion
	}
}

/*
 * Win32 helpers that resolve a SID string to DOMAIN\Username and convert between DateTime and the
 * split FILETIME struct, where DateTime.MinValue and an all-zero FILETIME map to each other.
 */
using System;
using System.Text;

namespace SharpBits.Base
{
	internal static class Utils
	{
		/// <summary>
		/// Resolves a given SID-String to DOMAIN\Username if possible
		/// </summary>
		/// <param name="SID">given SID as string</param>
		/// <returns>DOMAIN\Username</returns>
		internal static string GetName(string SID)
		{
			// Lengths start at each buffer's 255-character capacity and go by reference to the
			// lookup; failure in either call returns string.Empty.
			long cchName = 255;
			long cchRDN = 255;
			IntPtr pSID = new IntPtr(0);
			int peUse = 0;
			StringBuilder name = new StringBuilder(255);
			StringBuilder rdn = new StringBuilder(255);

			if (UnsafeNativeMethods.ConvertStringSidToSidW(SID, ref pSID))
			{
				if (UnsafeNativeMethods.LookupAccountSidW(string.Empty, pSID, name, ref cchName, rdn, ref cchRDN, ref peUse))
				{
					return (rdn.ToString() + "\\" + name.ToString());
				}
			}
			return string.Empty;
		}

		internal static FILETIME DateTime2FileTime(DateTime dateTime)
		{
			long fileTime = 0;
			// MinValue stays 0 because ToFileTime throws for dates before 1601.
			if(dateTime != DateTime.MinValue)
			{
				fileTime = dateTime.ToFileTime();
			}
			FILETIME ft = new FILETIME();
			// Example: 0x0000000100000002 splits into low 2 and high 1.
			ft.dwLowDateTime = (uint)(fileTime & 0xFFFFFFFF);
			ft.dwHighDateTime = (uint)(fileTime >> 32);
			return ft;
		}

		internal static DateTime FileTime2DateTime(FILETIME fileTime)
		{
            if (fileTime.dwHighDateTime == 0 && fileTime.dwLowDateTime == 0)
            {
                return DateTime.MinValue;
            }
			// High 1 and low 2 rebuild 4294967298.
			long long_fileTime = ((long)fileTime.dwHighDateTime << 32) + (long)fileTime.dwLowDateTime;
			return DateTime.FromFileTime(long_fileTime);
		}
	}
}

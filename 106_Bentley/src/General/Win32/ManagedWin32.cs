using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace Bentley.General.Win32
{
	/// <summary>
	/// Managed equivalents of the Win32 calls that the file-location and sorting code needs, used
	/// where the Windows DLLs are absent (Mono outside Windows).
	/// </summary>
	internal static class ManagedWin32
	{
		internal static readonly bool IsWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;

		/// <summary>
		/// As GetTempFileNameW: path\prefix + hex number + ".TMP". A zero uUnique picks a free
		/// number and creates the empty file; otherwise the name is only built. Returns the number
		/// used, or 0 when no file could be created.
		/// </summary>
		internal static uint GetTempFileName(string path, string prefix, uint uUnique, StringBuilder tempFileName)
		{
			uint number = uUnique != 0 ? uUnique & 0xFFFF : ((uint)Environment.TickCount & 0xFFFF);
			for (int tries = 0; tries <= 0xFFFF; tries++, number = (number & 0xFFFF) + 1)
			{
				if (number == 0 || number > 0xFFFF) number = 1;
				string name = Path.Combine(path, prefix + number.ToString("X", CultureInfo.InvariantCulture) + ".TMP");
				if (uUnique == 0)
				{
					try { new FileStream(name, FileMode.CreateNew).Dispose(); }
					catch (IOException) { if (File.Exists(name)) continue; return 0; }
					catch (UnauthorizedAccessException) { return 0; }
				}
				tempFileName.Length = 0;
				tempFileName.Append(name);
				return number;
			}
			return 0;
		}

		/// <summary>
		/// As StrCmpLogicalW: case-insensitive, with runs of digits compared by numeric value.
		/// </summary>
		internal static int StrCmpLogical(string x, string y)
		{
			int i = 0, j = 0;
			while (i < x.Length && j < y.Length)
			{
				if (char.IsDigit(x[i]) && char.IsDigit(y[j]))
				{
					int si = i, sj = j;
					while (i < x.Length && char.IsDigit(x[i])) i++;
					while (j < y.Length && char.IsDigit(y[j])) j++;
					string a = x.Substring(si, i - si).TrimStart('0'), b = y.Substring(sj, j - sj).TrimStart('0');
					if (a.Length != b.Length) return a.Length < b.Length ? -1 : 1;
					int digits = string.CompareOrdinal(a, b);
					if (digits != 0) return Math.Sign(digits);
				}
				else
				{
					int c = string.Compare(x, i, y, j, 1, StringComparison.CurrentCultureIgnoreCase);
					if (c != 0) return Math.Sign(c);
					i++; j++;
				}
			}
			return (i < x.Length ? 1 : 0) - (j < y.Length ? 1 : 0);
		}
	}
}

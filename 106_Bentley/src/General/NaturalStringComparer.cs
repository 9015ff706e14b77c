using System.Collections.Generic;
using Bentley.General.Win32;

namespace Bentley.General
{
	public class NaturalStringComparer : IComparer<string>
	{
		#region IComparer Members

		public int Compare(string x, string y)
		{
			// A null on either side counts as equal to the other value.
			if (x==null || y==null) return 0;

			return NaturalCompare(x, y);			
		}

		#endregion

		#region Public Constants
		/// <summary>
		/// A constant for clients to use when extracting sorted natural queries from query extended data dictionaries.
		/// </summary>
		public const string NATURAL_SORTED_QUERY = "NATURAL_SORTED_QUERY";
		#endregion

		#region Public Methods
		public static int NaturalCompare(string value1, string value2)
		{		
			return ManagedWin32.IsWindows ? ShellLWAPI.StrCmpLogicalW(value1, value2) : ManagedWin32.StrCmpLogical(value1, value2);
		}
		#endregion
	}
}

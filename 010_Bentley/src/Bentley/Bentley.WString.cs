/*
 * Wraps an 8-byte native string object as a single long field; Assign and Release pass the struct
 * pointers on to Module1 functions.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Bentley
{
#pragma warning disable 1591
	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
	internal unsafe struct WString
	{
		private long m_data;

		[SpecialName]
		public static void  Assign(WString* A_0, WString* A_1) { Module1.agy(A_0, A_1); }

		[SpecialName]
		public static void  Release(WString* A_0) { Module1.aha(A_0); }

	}
#pragma warning restore 1591
}

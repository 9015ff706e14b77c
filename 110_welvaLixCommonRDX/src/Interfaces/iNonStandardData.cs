/*
 * Contract for adding a named extra value to an object's non-standard data.
 */
using Microsoft.VisualBasic;

using System.Runtime.InteropServices;

namespace welvaLix.Common.RDX.Interfaces
{
	[ComVisible(false)]
	public interface iNonStandardData
	{
		void AddNonStandardElement(string ElementName, string Value);
	}
}

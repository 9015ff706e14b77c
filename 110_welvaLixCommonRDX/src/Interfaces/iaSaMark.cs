using System.Runtime.InteropServices;

namespace welvaLix.Common.RDX.Interfaces
{
	/// <summary>
	/// A bar list mark (bar mark, vary detail or mesh mark) that the list finds by its mark and
	/// validates with the other import objects.
	/// </summary>
	[ComVisible(false)]
	public interface iaSaMark : iaSaImportObj
	{
	}
}

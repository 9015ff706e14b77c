using System;
using System.Runtime.InteropServices;
namespace ValleDor {
	/// <summary>
	/// (UNIT:M)
	/// Represents a 2D shape that is composed of one or more 2D surfaces.
	/// </summary>
	[ComVisible(true)]
	[Guid("A7175A44-1B70-4B58-9496-B17B882BDE07")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public partial interface IIsmMultiSurface2D :IIsmShape2D {
		/// <summary>
		/// Managed access only; hidden from COM.
		/// </summary>
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmMultiSurface2D GetInterface();
	}
}

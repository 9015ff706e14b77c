using System;
using System.Runtime.InteropServices;
using CalteRio;

namespace ValleDor {
	/// <summary>
	/// Represents an ISM Lapped Top Rectangle Tie Rebar
	/// </summary>
	[ComVisible(true)]
	[Guid("EBDED96B-9A99-48F4-92BD-582A039C3A5A")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public partial interface IIsmLappedTopRectangleTieRebar :IIsmPerpendicularRebar {

		/// <summary>
		/// (UNIT: M)
		/// Depth of the tie
		/// </summary>
		[ComVisible(true)]
		CalteRio.INullableDouble Depth {
			// Null means the depth is unknown, not zero metres.
			[ComVisible(true)]
			get;
		}

		/// <summary>
		/// (UNIT: M)
		/// Width of the tie.
		/// </summary>
		[ComVisible(true)]
		CalteRio.INullableDouble Width {
			// Null means the width is unknown, not zero metres.
			[ComVisible(true)]
			get;
		}

		/// <summary>
		/// Managed access only; hidden from COM.
		/// </summary>
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmLappedTopRectangleTieRebar GetInterface();
	}
}

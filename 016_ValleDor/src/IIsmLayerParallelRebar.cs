using System;
using System.Runtime.InteropServices;
using CalteRio;

namespace ValleDor {
	/// <summary>
	/// Represents an ISM Layer Parallel Rebar
	/// </summary>
	[ComVisible(true)]
	[Guid("1D2082A0-B2CB-44BD-AE4C-BDDF56FC57AD")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public partial interface IIsmLayerParallelRebar :IIsmParallelRebar {

		/// <summary>
		/// Bar count in the layer of parallel rebar
		/// </summary>
		[ComVisible(true)]
		CalteRio.INullableInt BarCount {
			// Null means the count is unknown, which is not the same as an empty layer.
			[ComVisible(true)]
			get;
		}

		/// <summary>
		/// (UNIT: M)
		/// Width of the layer of parallel rebar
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
		Bentley.Structural.Ism.Api_7_0.IIsmLayerParallelRebar GetInterface();
	}
}

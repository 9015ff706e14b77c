using System;
using System.Runtime.InteropServices;
using CalteRio;

namespace ValleDor {
	/// <summary>
	/// Represents an ISM Grid Parallel Rebar
	/// </summary>
	[ComVisible(true)]
	[Guid("5BD2CEE3-7595-4DE4-B64C-D9977EF92E59")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public partial interface IIsmGridParallelRebar :IIsmParallelRebar {

		/// <summary>
		/// (UNIT: M)
		/// Depth of grid pattern
		/// </summary>
		[ComVisible(true)]
		CalteRio.INullableDouble Depth {
			// Null means the value is unknown rather than a depth of zero.
			[ComVisible(true)]
			get;
		}

		/// <summary>
		/// (UNIT: M)
		/// Width of grid pattern
		/// </summary>
		[ComVisible(true)]
		CalteRio.INullableDouble Width {
			[ComVisible(true)]
			get;
		}

		/// <summary>
		/// Layer count in grid pattern
		/// </summary>
		[ComVisible(true)]
		CalteRio.INullableInt LayerCount {
			// A nullable int, so a missing layer count cannot be mistaken for zero layers.
			[ComVisible(true)]
			get;
		}

		/// <summary>
		/// Number of bars per layer in grid pattern
		/// </summary>
		[ComVisible(true)]
		CalteRio.INullableInt BarsPerLayer {
			// Together with LayerCount, the total number of bars is LayerCount times BarsPerLayer,
			// for example 2 layers of 5 bars give 10 bars, but only when both values are set.
			[ComVisible(true)]
			get;
		}

		/// <summary>
		/// Managed access only; the member is hidden from COM.
		/// </summary>
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmGridParallelRebar GetInterface();
	}
}

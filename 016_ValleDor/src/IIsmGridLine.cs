using System;
using System.Runtime.InteropServices;
using CalteRio;

namespace ValleDor {
	/// <summary>
	/// Represents an ISM Grid Line
	/// </summary>
	[ComVisible(true)]
	[Guid("58B87F1B-D8D5-48C0-9470-0E838B94710A")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public partial interface IIsmGridLine :IIsmSubObject, IIsmPropertyHolder {

		/// <summary>
		/// (UNIT: M)
		/// The geometric shape of the gridline. The curve is always a line segment.
		/// </summary>
		[ComVisible(true)]
		IIsmCurve3D Curve {
			// Always a line segment, even though the declared type is the general 3D curve.
			[ComVisible(true)]
			get;
		}

		/// <summary>
		/// Null means the bubble setting is unknown, which is not the same as false.
		/// </summary>
		CalteRio.INullableBool EndBubble {
			[ComVisible(true)]
			get;
		}

		/// <summary>
		/// The grid that owns this grid line
		/// </summary>
		[ComVisible(true)]
		IIsmGrid Grid {
			// Every grid line belongs to exactly one grid, and this getter leads back to it.
			[ComVisible(true)]
			get;
		}

		/// <summary>
		/// If the grid line is a radial line or a curved line. Read only.
		/// </summary>
		[ComVisible(true)]
		IsmGridLineKind GridLineKind {
			// Tells radial lines from curved ones, so callers can check it before relying on a
			// specific line type.
			[ComVisible(true)]
			get;
		}

		/// <summary>
		/// If a bubble should be drawn at the start of a grid line.
		/// </summary>
		[ComVisible(true)]
		CalteRio.INullableBool StartBubble {
			// Null means the bubble setting is unknown, not that no bubble is drawn.
			[ComVisible(true)]
			get;
		}

		/// <summary>
		/// If true, gridline is part of major gridlines.
		/// </summary>
		[ComVisible(true)]
		CalteRio.INullableBool IsMajor {
			// A nullable bool, so callers must handle the unknown case on top of true and false.
			[ComVisible(true)]
			get;
		}

		/// <summary>
		/// (UNIT: M)
		/// Position of starting bubble.
		/// </summary>
		[ComVisible(true)]
		CalteRio.INullableDouble StartBubbleOffset {
			// Null means no offset was recorded; do not read it as zero metres.
			[ComVisible(true)]
			get;
		}

		/// <summary>
		/// (UNIT: M)
		/// Position of Ending bubble.
		/// </summary>
		[ComVisible(true)]
		CalteRio.INullableDouble EndBubbleOffset {
			// Null means no offset was recorded, just as with StartBubbleOffset.
			[ComVisible(true)]
			get;
		}

		/// <summary>
		/// Not exposed to COM; gives managed callers the wrapped 7.0 grid line.
		/// </summary>
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmGridLine GetInterface();
	}
}

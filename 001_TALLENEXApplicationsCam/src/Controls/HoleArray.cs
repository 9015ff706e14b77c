/*
 * Describes one rectangular block of holes for the property grid: a count of holes along X and Y
 * and the spacing between them. Counts are plain ints. Spacings are kept as doubles but read and
 * set as Length, so the grid formats them with the unit settings inherited from
 * HoleArrayComponent.
 */
using System.ComponentModel;
using System.Drawing.Design;
using TALLENEX.Shared.StruCad;
using TALLENEX.Shared.Utility;

namespace TALLENEX.Applications.Cam.Controls
{
	[TypeConverter(typeof(HoleArrayConverter))]
	public class HoleArray : HoleArrayComponent
	{
		int mNumHolesX = 0;
		int mNumHolesY = 0;
		double mHoleSpacingX = 0;
		double mHoleSpacingY = 0;
		
		/// <summary>
		/// A new array starts as a single hole (1x1), with both spacings taken from HoleViewGroup's
		/// static defaults, 44 unless they were changed at run time.
		/// </summary>
		public HoleArray()
		{
			NumHolesX = 1;
			NumHolesY = 1;
			HoleSpacingX = (Length)HoleViewGroup._defaultHoleSpacingX;
			HoleSpacingY = (Length)HoleViewGroup._defaultHoleSpacingY;
		}

		/// <summary>
		/// MinMax(1, 64, 1) limits the NumericUpDownTypeEditor drop-down to 1 through 64 in steps
		/// of 1. The setter itself does no clamping, so code can still store any int, including 0
		/// or a negative.
		/// </summary>
		[LocalizedDisplayName("HoleArrayNumberInXCaption")]
		[LocalizedCategory("HoleArrayCaption")]
		[LocalizedDescription("HoleArrayNumberInXDescriptionCaption")]
		[Editor(typeof(NumericUpDownTypeEditor), typeof(UITypeEditor))]
		[MinMax(1, 64, 1)]
		[PropertyOrder(0)]
		[ReadOnly(false)]
		[StandardRoundHole(true)]
		[StandardSquareHole(true)]
		[CountersunkHole(true)]
		[BlindHole(true)]
		[SlotRound(true)]
		[SlotSquare(true)]
		public int NumHolesX { 
			get { return mNumHolesX; }
			set { mNumHolesX = value; }
		}
		
		[LocalizedDisplayName("HoleArrayNumberInYCaption")]
		[LocalizedCategory("HoleArrayCaption")]
		[LocalizedDescription("HoleArrayNumberInYDescriptionCaption")]
		[Editor(typeof(NumericUpDownTypeEditor), typeof(UITypeEditor))]
		[MinMax(1, 64, 1)]
		[PropertyOrder(1)]
		[ReadOnly(false)]
		[StandardRoundHole(true)]
		[StandardSquareHole(true)]
		[CountersunkHole(true)]
		[BlindHole(true)]
		[SlotRound(true)]
		[SlotSquare(true)]
		public int NumHolesY { 
			get { return mNumHolesY; }
			set { mNumHolesY = value; }
		}

		[LocalizedDisplayName("HoleArrayHoleSpacingXCaption")]
		[LocalizedCategory("HoleArrayCaption")]
		[LocalizedDescription("HoleArrayHoleSpacingXDescriptionCaption")]
		[PropertyOrder(2)]
		[ReadOnly(false)]
		[StandardRoundHole(true)]
		[StandardSquareHole(true)]
		[CountersunkHole(true)]
		[BlindHole(true)]
		[SlotRound(true)]
		[SlotSquare(true)]
		public Length HoleSpacingX { 
			get { return (Length)mHoleSpacingX; }
			set { mHoleSpacingX = (double)value; }
		}

		[LocalizedDisplayName("HoleArrayHoleSpacingYCaption")]
		[LocalizedCategory("HoleArrayCaption")]
		[LocalizedDescription("HoleArrayHoleSpacingYDescriptionCaption")]
		[PropertyOrder(3)]
		[ReadOnly(false)]
		[StandardRoundHole(true)]
		[StandardSquareHole(true)]
		[CountersunkHole(true)]
		[BlindHole(true)]
		[SlotRound(true)]
		[SlotSquare(true)]
		public Length HoleSpacingY { 
			get { return (Length)mHoleSpacingY; }
			set { mHoleSpacingY = (double)value; }
		}

		/// <summary>
		/// Copies the counts and spacings into a new HoleArray; the unit settings inherited from
		/// HoleArrayComponent are left at their defaults on the copy.
		/// </summary>
		public override HoleArrayComponent Clone()
		{
			return new HoleArray() { HoleSpacingX = (Length)mHoleSpacingX, HoleSpacingY = (Length)mHoleSpacingY, NumHolesX = mNumHolesX, NumHolesY = mNumHolesY };
		}
	}
}

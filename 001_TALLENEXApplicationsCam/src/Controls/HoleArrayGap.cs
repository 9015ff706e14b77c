/*
 * Describes a custom gap of a set distance between hole arrays in the list, edited in the grid as
 * a Length.
 */
using System.ComponentModel;
using System.Drawing.Design;
using TALLENEX.Shared.StruCad;
using TALLENEX.Shared.Utility;

namespace TALLENEX.Applications.Cam.Controls
{
	[TypeConverter(typeof(HoleArrayConverter))]
	public class HoleArrayGap : HoleArrayComponent
	{
		double mDistance = 0;
		
		/// <summary>
		/// Starts at twice the default X spacing, so 88 with the default of 44.
		/// </summary>
		public HoleArrayGap()
		{
			mDistance = HoleViewGroup._defaultHoleSpacingX * 2;
		}

		[LocalizedDisplayName("HoleArrayGapDistanceCaption")]
		[LocalizedCategory("HoleArrayCaption")]
		[LocalizedDescription("HoleArrayGapDistanceDescriptionCaption")]
		[PropertyOrder(0)]
		[ReadOnly(false)]
		[StandardRoundHole(true)]
		[StandardSquareHole(true)]
		[CountersunkHole(true)]
		[BlindHole(true)]
		[SlotRound(true)]
		[SlotSquare(true)]
		public Length Distance { 
			get { return (Length)mDistance; }
			set { mDistance = (double)value; }
		}

		/// <summary>
		/// Copies only the distance; unit settings are left at their defaults.
		/// </summary>
		public override HoleArrayComponent Clone()
		{
			return new HoleArrayGap() { Distance = (Length)mDistance};
		}
	}
}

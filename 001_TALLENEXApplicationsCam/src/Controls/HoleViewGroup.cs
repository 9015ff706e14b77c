/*
 * Extends a single hole into a group described by an ordered list of hole arrays and gaps plus
 * layout settings: the axis the arrays are ordered along, and a horizontal and a vertical
 * alignment. The group is built from an existing HoleView, copying its geometry and units. The
 * order axis and the component list are shown in the grid, while the alignments are hidden and set
 * in code. Clone copies these settings and clones each component.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Collections.Generic;
using TALLENEX.Shared.Graphics3D;
using TALLENEX.Shared.StruCad;
using TALLENEX.Shared.Utility;

namespace TALLENEX.Applications.Cam.Controls
{
	public class HoleViewGroup : HoleView
	{
		public enum HorizontalAlignment
		{
			Left,
			Right,
		}
		public enum VerticalAlignment
		{
			Top,
			Bot,
		}
		public enum ArrayOrderAxis
		{
			XAxis,
			YAxis
		}
		
		/// <summary>
		/// These are static and writable, so changing them at run time changes the starting spacing
		/// of every HoleArray and HoleArrayGap created afterwards.
		/// </summary>
		public static double _defaultHoleDiameter = 22;
		public static double _defaultHoleSpacingX = 44;
		public static double _defaultHoleSpacingY = 44;
		
		/// <summary>
		/// Without an initializer this starts as XAxis, the first enum value, which matches what
		/// ResetArrays sets.
		/// </summary>
		ArrayOrderAxis mArrayOrderAxis;
		HorizontalAlignment mHorizontalAlignment = HorizontalAlignment.Left;
		VerticalAlignment mVerticalAlignment = VerticalAlignment.Top;
		
		List<List<HoleView>> mCreatedHoles = new List<List<HoleView>>();
		HoleArrayCollection mComponentsCollection = null;
		
		/// <summary>
		/// Takes only the source hole's base geometry. If the source is itself a group, its axis,
		/// alignments and components are not copied here; Clone copies them afterwards.
		/// </summary>
		public HoleViewGroup(PieceView pieceView, HoleView hole) :
			base(pieceView, hole.Face, hole.HoleType, (double)hole.Diameter, hole.Position, 
			     hole.SlotLength, hole.SlotHeight, hole.SlotAngleRadians, 
			     (double)hole.Depth, (double)hole.HeadDiameter, hole.CountersunkBored)
        {
            this.Units = hole.Units;
            this.ImperialPrecision = hole.ImperialPrecision;
            mComponentsCollection = new HoleArrayCollection();
        }

		#region Public Accessors
		
		[StandardRoundHole(true)]
		[StandardSquareHole(true)]
		[CountersunkHole(true)]
		[BlindHole(true)]
		[SlotRound(true)]
		[SlotSquare(true)]
		[ReadOnly(false)]
		[LocalizedCategory("HoleArrayPropertiesCaption")]
		[LocalizedDisplayName("HoleArraysOrderAxisCaption")]
		[LocalizedDescription("HoleArraysOrderAxisDescriptionCaption")]
		[TypeConverter(typeof(LocalizedEnumTypeConverter))]
		public ArrayOrderAxis ArrayOrderingAxis
		{
			get { return mArrayOrderAxis; }
			set { mArrayOrderAxis = value; }
		}
		
		[Browsable(false)]
		[ReadOnly(false)]
		[TypeConverter(typeof(LocalizedEnumTypeConverter))]
		public HorizontalAlignment ArrayHorizontalAlignment
		{
			get { return mHorizontalAlignment; }
			set { mHorizontalAlignment = value; }
		}

		[Browsable(false)]
		[ReadOnly(false)]
		[TypeConverter(typeof(LocalizedEnumTypeConverter))]
		public VerticalAlignment ArrayVerticalAlignment
		{
			get { return mVerticalAlignment; }
			set { mVerticalAlignment = value; }
		}

		[StandardRoundHole(true)]
		[StandardSquareHole(true)]
		[CountersunkHole(true)]
		[BlindHole(true)]
		[SlotRound(true)]
		[SlotSquare(true)]
		[LocalizedCategory("HoleArrayPropertiesCaption")]
		[LocalizedDisplayName("HoleArraysCaption")]
		[LocalizedDescription("HoleArraysDescriptionCaption")]
		[ReadOnly(false)]
		[TypeConverter(typeof(HoleArrayConverter))]
		public HoleArrayCollection ComponentsCollection 
		{
			get
			{
				return mComponentsCollection;
			}
		}
		
		#endregion

		#region Public Methods
		
		[Browsable(false)]
		public void ResetArrays()
		{
            this.mArrayOrderAxis = ArrayOrderAxis.XAxis;
            this.mHorizontalAlignment = HorizontalAlignment.Left;
            this.mVerticalAlignment = VerticalAlignment.Top;
            this.mComponentsCollection = new HoleArrayCollection();
		}
		
		public HoleViewGroup Clone()
		{
			HoleViewGroup newOne = new HoleViewGroup(this.ParentPiece, this);
			newOne.Units = this.Units;
			newOne.ImperialPrecision = this.ImperialPrecision;
			newOne.mArrayOrderAxis = this.mArrayOrderAxis;
			newOne.mHorizontalAlignment = this.mHorizontalAlignment;
			newOne.mVerticalAlignment = this.mVerticalAlignment;
			newOne.mComponentsCollection = new HoleArrayCollection();
			// Each component's Clone builds a new object, so editing the copy's items leaves the
			// original's items unchanged.
			foreach (HoleArrayComponent comp in this.mComponentsCollection)
				newOne.mComponentsCollection.Add(comp.Clone());
			return newOne;
		}
		#endregion
	}
}

/*
 * Models one hole, slot, square or pop mark on one face of a piece and keeps its coupled
 * measurements consistent as the property grid edits them. The diameter, slot height, head
 * diameter, depth and countersink angle share state: each setter re-derives the dependent fields,
 * so the order of assignments decides the final values. Slot geometry comes from a stored anchor
 * position plus length, height and an angle in radians, and the shape type of the parent piece
 * flips some signs. Bounding rectangles, point and rectangle hit tests, centre offsets and flipped
 * output positions are all built from that same anchor, and most of them need ParentPiece to be
 * set.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using TALLENEX.Shared.Utility;
using System.Drawing.Design;
using TALLENEX.Shared.StruCad;
using TALLENEX.Shared.Geometry;
using TALLENEX.DSTV;
using System.Windows.Forms;

namespace TALLENEX.Applications.Cam
{
	/// <summary>
	/// Property sorter ordering only affects how the grid lists these properties; the hole-type
	/// attributes on each property sit alongside PropertyOrder values such as 7 and 8 below.
	/// </summary>
	[TypeConverter(typeof(Controls.PropertySorter))]
	public class HoleView : ISelectable, IUnitsProvider
	{
		HoleType mHoleType;
		double mDiameter;
		Vector2 mPosition;
		double mSlotHeight;
		double mSlotLength;
		double mSlotAngle;
		FaceType mFace;
		PieceView mParentPiece;
		double mDepth;
		bool mCountersunkBored;
		double mHeadDiameter;
		/// <summary>
		/// Kept in degrees, unlike mSlotAngle which is in radians; it is zero whenever
		/// mCountersunkBored is true.
		/// </summary>
		double mCounterSunkAngle=0;
		bool mSelected;
		bool mSelectedArray;
		bool mRearSelected;
		bool mWasSelectedDueToGrouping;
		/// <summary>
		/// Fixed hit radius for pop marks, whose diameter is forced to zero; the HoleType setter
		/// also reuses it as the default square slot height.
		/// </summary>
		const double PopMarkSelectionRadius = 10.0;
		/// <summary>
		/// Null until a group is assigned through Group.
		/// </summary>
		TALLENEX.Applications.Cam.Controls.HoleViewGroup mGroup;

		/// <summary>
		/// Gets the full included angle in degrees from the cone's half-width and depth. For
		/// example, depth 5, diameter 20 and head 30 give tri0 = 5 and atan2(5,5) = 45, so the
		/// result is (90-45)*2 = 90. When head equals diameter and depth is positive, atan2 gives
		/// 90 and the angle is 0.
		/// </summary>
		public static double CalculateCountersunkAngleFromDepthAndHeadDiameter(double depth, double diameter, double headDiameter)
		{
			double tri0 = (headDiameter-diameter)/2.0;
			double tri1 = Math.Atan2(depth,tri0) * 180 / Math.PI;
			return (90-tri1)*2;
		}
		/// <summary>
		/// Inverse of the method above: the half-angle complement turns depth into the cone's
		/// radial growth. For example, angle 90, depth 5 and diameter 20 give angOfTri = 45 degrees
		/// and t1 = 5/1*2 = 10, so the head is 30. Angles near 180 make the tangent approach zero,
		/// which is why CounterSunkAngle clamps to 170.
		/// </summary>
		public static double CalculateCountersunkHeadDiameterFromDepthAndAngle(double depth, double diameter, double angle)
		{
			double angOfTri = (90.0-(angle/2.0)) * (Math.PI) / 180;
			double t1 = (depth / Math.Tan(angOfTri)) * 2.0;
			return diameter + t1;
		}
		/// <summary>
		/// The fields are zeroed before any setter runs because the setters compare against each
		/// other. HoleType is stored before Diameter, so a pop mark gets diameter 0 and a square
		/// type copies the diameter into the slot height. For SquareSlot, the later SlotHeight
		/// assignment overwrites the diameter. HeadDiameter and CountersunkBored come last so the
		/// final countersink angle sees the settled diameter and depth.
		/// </summary>
		public HoleView(PieceView piece, FaceType faceType, HoleType type, double diameter, Vector2 position, double slotLength, double slotHeight, double slotAngleRadians, double depth,  double headDiameter, bool countersunkBored) 
		{
			mParentPiece = piece;
			mFace = faceType;
			mHoleType = type;
			mPosition = position;
			mDepth = depth;
			mGroup = null;
			// Head diameter starts at 0, so the Diameter setter below raises it to the diameter
			// before HeadDiameter is assigned.
			mSlotHeight=mSlotLength=mDiameter=mSlotAngle = mHeadDiameter = 0;
			this.Diameter = diameter;
			// Slot fields are applied only for the two slot types; other types keep length, height
			// and angle at zero.
			if(type == HoleType.Slot ||
				type == HoleType.SquareSlot)
			{
				this.SlotHeight = slotHeight;
				this.SlotLength = slotLength;
				this.SlotAngleRadians = slotAngleRadians;
			}
			this.HeadDiameter = headDiameter;
			this.CountersunkBored = countersunkBored;
		}

		[BlindHoleAttribute(true)]
		[StandardRoundHoleAttribute(true)]
		[StandardSquareHoleAttribute(true)]
		[CountersunkHoleAttribute(true)]
		[SlotSquareAttribute(true)]
		[SlotRoundAttribute(true)]
		[LocalizedDisplayName("HoleTypeCaption")]
		[LocalizedCategory("HoleBasicPropertiesCaption")]
		[LocalizedDescription("HoleTypeDescriptionCaption")]
		[ReadOnly(false)]
		[TypeConverter(typeof(LocalizedEnumTypeConverter))]
		public HoleType HoleType
		{
			get{return mHoleType;}
			// Order matters here: depth is corrected first, so any head diameter computed further
			// down uses the corrected depth.
			set
			{
				mHoleType = value;
				if(mHoleType == HoleType.BlindHole || mHoleType == HoleType.CounterSunk)
				{
					if(ParentPiece != null)
					{
						ProfileView pv = ParentPiece.GetProfileView(Face);
						double pieceDepth = pv.PlateDepth;
						// A depth outside the open range (0, plate depth) is reset to mid-plate.
						// For example, a plate 10 deep with depth 0 gets depth 5.
						if(mDepth <= 0  || mDepth >= pieceDepth)
						{
							mDepth = pieceDepth * 0.5;
						}
					}
				}
				if(mHoleType == HoleType.PopMark)
				{
					mDiameter = 0.0;
				}
				else if(mHoleType == HoleType.SquareSlot)
				{
					mSlotLength = 20.0;
					mSlotHeight = PopMarkSelectionRadius; //10mm
					mDiameter = mSlotHeight;
				}
				else if(Diameter <= 0.0)
				{
					mDiameter = 20.0;
					HeadDiameter = CalculateCountersunkHeadDiameterFromDepthAndAngle(mDepth, mDiameter, 90.0);
				}
				if(mHoleType == HoleType.CounterSunk)
				{
					// A head not wider than the hole would give a flat countersink, so a 90 degree
					// cone is rebuilt from the current depth.
					if(mHeadDiameter <= mDiameter)
					{
						HeadDiameter = CalculateCountersunkHeadDiameterFromDepthAndAngle(mDepth, mDiameter, 90.0);
					}	
				}
				
			}
		}

		
		[BlindHoleAttribute(true)]
		[StandardRoundHoleAttribute(true)]
		[StandardSquareHoleAttribute(true)]
		[CountersunkHoleAttribute(true)]
		[SlotSquareAttribute(true)]
		[SlotRoundAttribute(true)]
		[LocalizedDisplayName("PositionXCaption")]
		[LocalizedCategory("HoleBasicPropertiesCaption")]
		[LocalizedDescription("PositionXDescriptionCaption")]
		[ReadOnly(false)]
		[Controls.PropertyOrder(7)]
		public Length PositionX { get { return mPosition.X; } set { mPosition.X=value;} }
		
		[BlindHoleAttribute(true)]
		[StandardRoundHoleAttribute(true)]
		[StandardSquareHoleAttribute(true)]
		[CountersunkHoleAttribute(true)]
		[SlotSquareAttribute(true)]
		[SlotRoundAttribute(true)]
		[LocalizedDisplayName("PositionYCaption")]
		[LocalizedCategory("HoleBasicPropertiesCaption")]
		[LocalizedDescription("PositionYDescriptionCaption")]
		[ReadOnly(false)]
		[Controls.PropertyOrder(8)]
		public Length PositionY { get { return mPosition.Y; } set { mPosition.Y=value;} }
		
		[Browsable(false)]
		public Vector2 Position { get { return mPosition;} set{mPosition = value;} }

		[SlotSquareAttribute(true)]
		[SlotRoundAttribute(true)]
		[LocalizedDisplayName("SlotAngleCaption")]
		[LocalizedCategory("HoleTypePropertiesCaption")]
		[LocalizedDescription("SlotAngleDescriptionCaption")]
		[ReadOnly(false)]
		[TypeConverter(typeof(CustomDoubleConverter))]//I added this so when you drop in a hole (in strudl) it uses local regional text
		public double OutputSlotAngle { get { return SlotAngleDegrees; } set{SlotAngleDegrees = value;} }

		
		[SlotSquareAttribute(true)]
		[SlotRoundAttribute(true)]
		[LocalizedDisplayName("SlotLengthCaption")]
		[LocalizedCategory("HoleTypePropertiesCaption")]
		[LocalizedDescription("SlotLengthDescriptionCaption")]
		[ReadOnly(false)]
		public Length SlotLengthMeasurement { get { return mSlotLength; } set{mSlotLength = value;} }
		
		[SlotSquareAttribute(true)]
		[SlotRoundAttribute(true)]
		[LocalizedDisplayName("SlotHeightCaption")]
		[LocalizedCategory("HoleTypePropertiesCaption")]
		[LocalizedDescription("SlotHeightDescriptionCaption")]
		[ReadOnly(false)]
		public Length SlotHeightMeasurement 
		{
			get
			{
				return mSlotHeight;
			}
			set
			{
				// Same coupling as SlotHeight: for square holes and square slots the height and
				// the diameter are one value.
				mSlotHeight = value; 
				if(mHoleType == HoleType.SquareSlot || mHoleType == HoleType.Square)
				{
					mDiameter = mSlotHeight;
				}
			}
		}
		
		[Browsable(false)]
		public Vector2 SlotEndPosition 
		{
			// A slot with positive length runs along the angle; with zero length the height is
			// measured perpendicular to it. Non-channel pieces subtract the sine, so Y grows
			// opposite to the angle. For example, anchor (0,0), length 20 and angle π/2 give an
			// end of about (0,-20) on a non-channel piece and (0,20) on a channel.
			get 
			{
				Vector2 pos = mPosition;
				if(mSlotLength > 0)
				{
					pos.X += (float)(mSlotLength*Math.Cos(mSlotAngle));
					if(ParentPiece.ShapeType == ShapeType.ParallelFlangeChannels)
					{
						pos.Y += (float)(mSlotLength * Math.Sin(mSlotAngle));
					}
					else
					{
						pos.Y -= (float)(mSlotLength * Math.Sin(mSlotAngle));
					}
				}
				else
				{
					if(ParentPiece.ShapeType == ShapeType.ParallelFlangeChannels)
					{
						pos.X += (float)(mSlotHeight*Math.Sin(mSlotAngle));
					}
					else
					{
						pos.X -= (float)(mSlotHeight*Math.Sin(mSlotAngle));
					}
					pos.Y -= (float)(mSlotHeight * Math.Cos(mSlotAngle));
				}
				
				return pos; 
			}
			// Rebuilds length and angle from the anchor-to-end vector. Negating atan2 matches the
			// getter's non-channel sign: end (10,-10) gives length 14.14 and angle π/4, and the
			// getter maps that back to (10,-10). The angle is cleared only when both length and
			// height are zero.
			set { Vector2 vecSE = value - mPosition;
				  if(vecSE.Length == 0)
				  {
					  mSlotLength = 0; 
					  if(mSlotHeight == 0)
					  {
						  mSlotAngle = 0;
					  }
				  }
				  else
				  {
				      mSlotLength = Math.Sqrt(vecSE.X * vecSE.X + vecSE.Y*vecSE.Y);
				  		mSlotAngle = -Math.Atan2(vecSE.Y, vecSE.X);
				  }
			}
		}
		[Browsable(false)]
		public Vector2 SlotXVector 
		{ 
			// Unit direction of the slot's length axis, chosen by the same four sign cases as
			// SlotEndPosition. For non-channel pieces with positive length it is (cos a, -sin a),
			// which is perpendicular to SlotYVector's (-sin a, -cos a).
			get 
			{
				if(mSlotLength > 0 && ParentPiece.ShapeType == ShapeType.ParallelFlangeChannels)
				{
					Vector2 vec = new Vector2(Math.Cos(mSlotAngle), Math.Sin(mSlotAngle));
					return vec;
				}
				else if(mSlotLength > 0)
				{
					Vector2 vec = new Vector2(Math.Cos(mSlotAngle), -Math.Sin(mSlotAngle));
					return vec; 
				}
				else if(ParentPiece.ShapeType == ShapeType.ParallelFlangeChannels)
				{
					return new Vector2(Math.Sin(mSlotAngle), -Math.Cos(mSlotAngle));
				}
				else
				{
					return new Vector2(-Math.Sin(mSlotAngle), -Math.Cos(mSlotAngle)); 
				}
			}
		}
		[Browsable(false)]
		public Vector2 SlotYVector 
		{ 
			get 
			{
				// With positive length the expression reduces to (-sin a, -cos a), since
				// cos(a-π/2) = sin a and sin(a+π/2) = cos a. With zero length it reduces to (cos
				// a, sin a).
				if(mSlotLength > 0)
				{
					Vector2 vec = new Vector2(-Math.Cos(mSlotAngle - Math.PI / 2), -Math.Sin(mSlotAngle + Math.PI / 2));
					return vec;
				}
				return new Vector2(-Math.Sin(mSlotAngle - Math.PI / 2), -Math.Cos(mSlotAngle + Math.PI / 2));
			}
		}

		[Browsable(false)]
		/// <summary>
		/// Vector from the position to the centre of the hole, anchored at position
		/// </summary>
		public Vector2 VectorFromPosToCentre
		{
			// Adds half of each extent along the slot axes. For example, a non-channel Slot at
			// angle 0 with length 40 and height 10 gets SlotYVector (0,-1) and SlotXVector (1,0),
			// giving (0,-5) + (20,0) = (20,-5). Square holes shift only when the DSTV square
			// origin is Left, because then the anchor sits on an edge.
			get
			{
				Vector2 ret = Vector2.Zero;
				if(this.HoleType == HoleType.Slot)
				{
					if(mSlotLength > 0.0)
					{
						ret+= this.SlotHeight * this.SlotYVector * 0.5;
					}
					else
					{
						ret+= this.SlotLength * this.SlotYVector * 0.5;
					}
				}
				if(DstvHole.SquareOrigin == DstvHoleSettings.SquareHoleOrigin.Left)
				{
					if(this.HoleType == HoleType.Square)
					{
						ret += Diameter*SlotYVector * 0.5;
					}
					else if(this.HoleType == HoleType.SquareSlot)
					{
						ret += SlotHeight * SlotYVector * 0.5;
					}
				}
				if(this.HoleType == HoleType.Slot ||
					this.HoleType == HoleType.SquareSlot)
				{
					if(mSlotLength > 0.0)
					{
						ret+= this.SlotLength * this.SlotXVector * 0.5;
					}
					else
					{
						ret+= SlotHeight * SlotXVector * 0.5;
					}
				}
				return ret;

			}
		}

		/// <summary>
		/// gets position of the centre of the hole including the offset for a rectangular hole being anchored as per the DSTV specification
		/// </summary>
		public Vector2 CentrePos
		{
			// Used where the geometric centre matters rather than the DSTV anchor, which can sit
			// at an end or edge of the hole.
			get
			{
				return this.Position + this.VectorFromPosToCentre;
			}
		}

		
		[Browsable(false)]
		public double SlotLength{get{return mSlotLength;} set{mSlotLength = value;}}
		[Browsable(false)]
		public double SlotHeight{ get{return mSlotHeight;} set 
		{
			// Mirrors SlotHeightMeasurement so code and grid edits keep square diameters in step.
			mSlotHeight = value;
			if(mHoleType == HoleType.SquareSlot || mHoleType == HoleType.Square)
			{
				mDiameter = mSlotHeight;
			}
		}}
		[Browsable(false)]
		public double SlotAngleRadians { get{return mSlotAngle;} set{mSlotAngle = value;} }
		[Browsable(false)]
		public double SlotAngleDegrees 
		{ 
			get 
			{
				return mSlotAngle * 180.0 / Math.PI;
			}
			set
			{
				mSlotAngle = value * Math.PI / 180.0;
			}
		}
		
		[StandardRoundHoleAttribute(true)]
		[StandardSquareHoleAttribute(true)]
		[CountersunkHoleAttribute(true)]
		[BlindHoleAttribute(true)]
		[SlotRoundAttribute(true)]
		[LocalizedDisplayName("DiameterCaption")]
		[LocalizedCategory("HoleTypePropertiesCaption")]
		[LocalizedDescription("DiameterDescriptionCaption")]
		[ReadOnly(false)]
		public Length Diameter 
		{
			get
			{
				return mDiameter;
			}
			// Clamps negatives to 0 and forces 0 for pop marks. It keeps square heights equal to
			// the diameter and raises the head to at least the diameter. The angle is then
			// recomputed: for example, diameter 20 with head 18 lifts the head to 20, and any
			// positive depth then gives angle 0.
			set
			{
				mDiameter = value;
				if(mDiameter<0)
				{
					mDiameter = 0;
				}
				if(mHoleType == HoleType.PopMark)
				{
					mDiameter = 0.0;
				}
				if(mHoleType == HoleType.SquareSlot || mHoleType == HoleType.Square)
				{
					mSlotHeight = mDiameter;
				}
				if(mHeadDiameter < mDiameter)
				{
					mHeadDiameter = mDiameter;
				}
				if(mCountersunkBored)
				{
					mCounterSunkAngle = 0;
				}
				else
				{
					mCounterSunkAngle = CalculateCountersunkAngleFromDepthAndHeadDiameter(mDepth, mDiameter, mHeadDiameter);
				}
			}
		}

		
		[CountersunkHoleAttribute(true)]
		[BlindHoleAttribute(true)]
		[LocalizedDisplayName("DepthCaption")]
		[LocalizedCategory("HoleTypePropertiesCaption")]
		[LocalizedDescription("HoleDepthDescriptionCaption")]
		[ReadOnly(false)]
		public Length Depth 
		{
			get
			{
				return mDepth;
			}
			// Only the angle follows a depth change; the head diameter is kept.
			set
			{
				mDepth = value;
				if(mCountersunkBored)
				{
					mCounterSunkAngle = 0;
				}
				else
				{
					mCounterSunkAngle = CalculateCountersunkAngleFromDepthAndHeadDiameter(mDepth, mDiameter, mHeadDiameter);
				}
			}
		}
		
		[CountersunkHoleAttribute(true)]
		[LocalizedDisplayName("CountersunkBoredCaption")]
		[LocalizedCategory("HoleTypePropertiesCaption")]
		[LocalizedDescription("CountersunkBoredDescriptionCaption")]
		[TypeConverter(typeof(YesNoLocalizedBooleanTypeConverter))]
		public bool CountersunkBored 
		{
			get
			{
				return mCountersunkBored;
			}
			// Boring replaces the cone, so the angle is pinned to 0; turning it off restores an
			// angle derived from the current depth and head.
			set
			{
				mCountersunkBored = value;
				if(mCountersunkBored)
				{
					mCounterSunkAngle = 0;
				}
				else
				{
					mCounterSunkAngle = CalculateCountersunkAngleFromDepthAndHeadDiameter(mDepth, mDiameter, mHeadDiameter);
				}
			}
		}

		
		[CountersunkHoleAttribute(true)]
		[LocalizedDisplayName("HeadDiameterCaption")]
		[LocalizedCategory("HoleTypePropertiesCaption")]
		[LocalizedDescription("HeadDiameterDescriptionCaption")]
		public Length HeadDiameter 
		{
			get
			{
				return mHeadDiameter;
			}
			// Never narrower than the hole, which keeps tri0 in the angle calculation
			// non-negative.
			set
			{
				mHeadDiameter = value;
				if(mHeadDiameter<mDiameter)
				{
					mHeadDiameter = mDiameter;
				}
				if(mCountersunkBored)
				{
					mCounterSunkAngle = 0;
				}
				else
				{
					mCounterSunkAngle = CalculateCountersunkAngleFromDepthAndHeadDiameter(mDepth, mDiameter, mHeadDiameter);
				}
			}
		}

		
		[CountersunkHoleAttribute(true)]
		[TypeConverter(typeof(CustomDoubleConverter))]
		[LocalizedDisplayName("CountersunkAngleCaption")]
		[LocalizedCategory("HoleTypePropertiesCaption")]
		[LocalizedDescription("CountersunkAngleDescriptionCaption")]
		public double CounterSunkAngle
		{
			get
			{
				return mCounterSunkAngle;
			}
			// A bored hole ignores the value. Otherwise the angle is clamped to 0..170 by
			// re-entering this setter, and the head is then derived from depth and diameter. For
			// example, 200 becomes 170, and depth 5 with diameter 20 gives a head of about 134.
			set
			{
				if(mCountersunkBored)
				{
					mCounterSunkAngle = 0;
				}
				else
				{
					mCounterSunkAngle = value;
					if(CounterSunkAngle<0)
					{
						CounterSunkAngle = 0;
					}
					if(CounterSunkAngle>170)
					{
						CounterSunkAngle = 170;
					}
					mHeadDiameter = CalculateCountersunkHeadDiameterFromDepthAndAngle(mDepth, mDiameter, mCounterSunkAngle);
				}
			}
		}
		/// <summary>
		/// Postion to give to Fenice. This will be flipped if output Y on left is false.
		/// </summary>
		[Browsable(false)]
		public Vector2 OutputPosition { get {return DisplayPosition(mPosition);} }
		/// <summary>
		/// The slot angle to give to Fenice. This will be flipped if output Y on left is false.
		/// </summary>
		internal double DisplayAngle(double slotAngle)
		{
			// The parent piece decides per face whether output is mirrored; mirroring negates the
			// angle.
			bool flip = mParentPiece.FlipHoleForDisplay(this.Face);
			double ret = slotAngle;
			if(flip)
			{
				ret=-ret;
			}
			return ret;
		}
		/// <summary>
		/// The end of the slot to give to Fenice. This will be flipped if output Y on left is false.
		/// </summary>
		[Browsable(false)]
		public Vector2 SlotEndOutputPosition 
		{ 
			get 
			{ 
				// The end point is built in piece coordinates first and then mirrored with the
				// same rule as OutputPosition.
				Vector2 pos = SlotEndPosition;
				return DisplayPosition(pos);
			}
		}
		internal Vector2 DisplayPosition(Vector2 holePosition)
		{

			// Mirrors Y across the section size of the face: depth for the web faces and width for
			// the flanges. For example, a web depth of 300 and Y 50 gives 250. Any other face
			// passes through unchanged.
			Vector2 pos = holePosition;
			//if the platen is to the right of the torch, bottom flange and back of web positions are flipped
			bool flip = mParentPiece.FlipHoleForDisplay(this.Face);
			if(flip)
			{
				double height;
				if(this.Face == FaceType.WebRear)
				{
					height = mParentPiece.OriginalPiece.Section.Depth;
					pos.Y = height - pos.Y;
				}
				else if(this.Face == FaceType.BotFlange)
				{
					height = mParentPiece.OriginalPiece.Section.Width;
					pos.Y = height - pos.Y;
				}
				else if(this.Face == FaceType.WebFront) 
				{
					height = mParentPiece.OriginalPiece.Section.Depth;
					pos.Y = height - pos.Y;
				}
                else if(this.Face == FaceType.TopFlange)
                {
                    height = mParentPiece.OriginalPiece.Section.Width;
                    pos.Y = height - pos.Y;
                }
			}
			return pos;
		}
		


		#region ISelectable Members

		[Browsable(false)]
		public PieceView ParentPiece{get{return mParentPiece;}}
		[Browsable(false)]
		public bool IsMovable{get{return true;}}
		[Browsable(false)]
		public bool Selected{get{return mSelected;}set{mSelected = value;}}
		[Browsable(false)]
		public bool SelectedArray{get{return  mSelectedArray;}set{mSelectedArray = value;}}
		[Browsable(false)]
		public bool RearSelected{get{return mRearSelected;}set{mRearSelected = value;}}
		[Browsable(false)]
		public bool WasSelectedDueToGrouping{get{return mWasSelectedDueToGrouping;}set{mWasSelectedDueToGrouping = value;}}
		[Browsable(false)]
		public FaceType Face{get{return mFace;}set{mFace = value;}}
		#endregion
		#region IUnitsProvider Members
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UnitsOfMeasurement Units { get; set; }
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UnitsOfMass UnitsOfMass { get; set; }
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UnitsOfArea UnitsOfArea { get; set; }
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UnitsOfVolume UnitsOfVolume { get; set; }
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UnitsOfNthPower UnitsOfNthPower {get {return default(UnitsOfNthPower);}}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int ImperialPrecision { get; set; }
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public InchDisplayStyle InchesDisplayStyle { get; set; }
		#endregion

		[Browsable(false)]
		public TALLENEX.Applications.Cam.Controls.HoleViewGroup Group
		{
			get
			{
				return mGroup;
			}
			set
			{
				mGroup = value;
			}
		}

		/// <summary>
		/// Discards the anchor offset for callers that only need the rectangle.
		/// </summary>
		public RectangleF GetBoundingRectangle()
		{
			Vector2 holeBoundsLocationToHoleOrigin;
			return GetBoundingRectangleNew(out holeBoundsLocationToHoleOrigin);
		}
		
		/// <summary>
		/// Builds corner points relative to the anchor, rotates them by the slot angle for slot
		/// types and takes their min/max. Slots are then widened by the radius around their four
		/// arc centres. The out value is the vector from the rectangle's corner back to the anchor.
		/// For example, a round hole of diameter 20 at (100,50) gives the rectangle (90,40,20,20)
		/// and the offset (10,10).
		/// </summary>
		public RectangleF GetBoundingRectangleNew(out Vector2 holeBoundsLocationToHoleOrigin) 
		{
			RectangleF ret = RectangleF.Empty;
			double radius = (double)Diameter/2.0;

			List<Vector2> poly = new List<Vector2>();
			Vector2 slotLeftCentre = Vector2.Zero;
			Vector2 slotRightCentre = Vector2.Zero;
			Vector2 slotTopCentre = Vector2.Zero;
			Vector2 slotBottomCentre = Vector2.Zero;
			if(this.HoleType == HoleType.SquareSlot)
			{
				double length = this.SlotLength;
				double height = this.SlotHeight;
				double edge = height/2.0;
				// A Left origin anchors the square slot on one long edge and extends it toward
				// negative Y; otherwise the anchor is on the centreline.
				if(DstvHole.SquareOrigin == DstvHoleSettings.SquareHoleOrigin.Left)
				{
					poly.Add(new Vector2(length, 0));
					poly.Add(new Vector2(0, 0));
					poly.Add(new Vector2(0, -height));
					poly.Add(new Vector2(length, -height));
				}
				else
				{
					poly.Add(new Vector2(length, edge));
					poly.Add(new Vector2(0, edge));
					poly.Add(new Vector2(0, -edge));
					poly.Add(new Vector2(length, -edge));
				}
				Matrix2 rot = Matrix2.Rotation(SlotAngleRadians);
				for(int i=0; i<poly.Count; i++)
				{
					poly[i] = rot * poly[i];
				}
			}
			else if(this.HoleType == HoleType.Slot)
			{
				double length = this.SlotLength;
				double height = this.SlotHeight;
				// The slot body runs from +radius down to -(radius+height) in Y. The X extent
				// comes only from the arc centres added after the min/max loop.
				poly.Add(new Vector2(length, radius));
				poly.Add(new Vector2(0, radius));
				poly.Add(new Vector2(0, -(radius+height)));
				poly.Add(new Vector2(length, -(radius+ height)));

				// Centres of the four rounded ends, at the corners of the length by height
				// rectangle in hole-local coordinates.
				slotLeftCentre = new Vector2(0, 0);
				slotRightCentre = new Vector2(length, 0);
				slotTopCentre = new Vector2(0, -height);
				slotBottomCentre = new Vector2(length, -height);
				Matrix2 rot = Matrix2.Rotation(SlotAngleRadians);
				for(int i=0; i<poly.Count; i++)
				{
					poly[i] = rot * poly[i];
				}
				slotLeftCentre = rot * slotLeftCentre;
				slotRightCentre = rot * slotRightCentre;
				slotBottomCentre = rot * slotBottomCentre;
				slotTopCentre = rot * slotTopCentre;
			}
			else if(this.HoleType == HoleType.Square && DstvHole.SquareOrigin == DstvHoleSettings.SquareHoleOrigin.Left)
			{
				poly.Add(new Vector2(radius, 0));
				poly.Add(new Vector2(-radius, 0));
				poly.Add(new Vector2(-radius, -(double)Diameter));
				poly.Add(new Vector2(radius, -(double)Diameter));
			}
			else
			{
				poly.Add(new Vector2(radius, radius));
				poly.Add(new Vector2(-radius, radius));
				poly.Add(new Vector2(-radius, -radius));
				poly.Add(new Vector2(radius, -radius));
			}

			// The list always holds four points by here, so indexing the first one is valid.
			Vector2 minPt = poly[0]; 
			Vector2 maxPt = poly[0];

			for(int i = 1; i < poly.Count; i++)
			{
				minPt.X = Math.Min(minPt.X, poly[i].X);
				maxPt.X = Math.Max(maxPt.X, poly[i].X);
				minPt.Y = Math.Min(minPt.Y, poly[i].Y);
				maxPt.Y = Math.Max(maxPt.Y, poly[i].Y);
			}

			if(this.HoleType == HoleType.Slot)
			{
				minPt.X = Math.Min(minPt.X, slotLeftCentre.X - radius);
				maxPt.X = Math.Max(maxPt.X, slotLeftCentre.X + radius);
				minPt.Y = Math.Min(minPt.Y, slotLeftCentre.Y - radius);
				maxPt.Y = Math.Max(maxPt.Y, slotLeftCentre.Y + radius);
				
				minPt.X = Math.Min(minPt.X, slotRightCentre.X - radius);
				maxPt.X = Math.Max(maxPt.X, slotRightCentre.X + radius);
				minPt.Y = Math.Min(minPt.Y, slotRightCentre.Y - radius);
				maxPt.Y = Math.Max(maxPt.Y, slotRightCentre.Y + radius);

				minPt.X = Math.Min(minPt.X, slotTopCentre.X - radius);
				maxPt.X = Math.Max(maxPt.X, slotTopCentre.X + radius);
				minPt.Y = Math.Min(minPt.Y, slotTopCentre.Y - radius);
				maxPt.Y = Math.Max(maxPt.Y, slotTopCentre.Y + radius);

				minPt.X = Math.Min(minPt.X, slotBottomCentre.X - radius);
				maxPt.X = Math.Max(maxPt.X, slotBottomCentre.X + radius);
				minPt.Y = Math.Min(minPt.Y, slotBottomCentre.Y - radius);
				maxPt.Y = Math.Max(maxPt.Y, slotBottomCentre.Y + radius);
			}

			ret.Width = (float)(maxPt.X - minPt.X);
			ret.Height = (float)(maxPt.Y - minPt.Y);
			// Local extents are added to the anchor, which turns them into piece coordinates.
			ret.Location = new PointF((float)(Position.X+minPt.X), (float)(Position.Y+minPt.Y));
			holeBoundsLocationToHoleOrigin = -minPt;

			return ret;

		}
		
		public RectangleF GetBoundingRectangleNew() 
		{
			Vector2 holeBoundsLocationToHoleOrigin;
			return GetBoundingRectangleNew(out holeBoundsLocationToHoleOrigin);
		}

		public bool Intersects(PointF location)
		{
			// Hit tests a single point against the hole's shape, falling back to a circle for
			// types not listed.
			switch(mHoleType)
			{
				case HoleType.Regular :
				case HoleType.CounterSunk:
					//intentional fallthrough
					return Functions.PointIntersectsWithCircle(location, mPosition, mDiameter / 2.0);
				case HoleType.PopMark:
					// Pop marks have zero diameter, so the fixed radius gives them something to
					// click.
					return Functions.PointIntersectsWithCircle(location, mPosition, PopMarkSelectionRadius);
				case HoleType.Square:
				{
					// The axis-aligned bounding box is exact here because plain squares are not
					// rotated.
					RectangleF rect = this.GetBoundingRectangle();
					return rect.Contains(location);
				}
				case HoleType.Slot:
				{
					// The point is rotated by the negative slot angle into the slot's frame. It is
					// then tested against two overlapping rectangles, one widened by the radius in
					// X and one in Y, and against four end circles in piece coordinates.
					double radius = mDiameter/2.0;
					RectangleF rect = new RectangleF((float)(-radius), (float)(-SlotHeight), (float)(SlotLength+Diameter), (float)SlotHeight);
					Matrix2 m = Matrix2.Rotation(-SlotAngleRadians);
					Vector2 loc = location - mPosition;
					loc = m * loc;
					if(rect.Contains(loc))
					{
						return true;
					}
					rect = new RectangleF(0, (float)(-(SlotHeight + radius)), (float)SlotLength, (float)(SlotHeight + Diameter));
					if(rect.Contains(loc))
					{
						return true;
					}
					if(Functions.PointIntersectsWithCircle(location, mPosition, radius))
					{
						return true;
					}
					if(Functions.PointIntersectsWithCircle(location, mPosition + this.SlotXVector * this.SlotLength, radius))
					{
						return true;
					}
					if(Functions.PointIntersectsWithCircle(location, mPosition + this.SlotYVector * this.SlotHeight, radius))
					{
						return true;
					}
					if(Functions.PointIntersectsWithCircle(location, mPosition + this.SlotXVector * this.SlotLength + this.SlotYVector*this.SlotHeight, radius))
					{
						return true;
					}
					return false;
				}
				case HoleType.SquareSlot:
				{
					RectangleF rect; 
					// Same edge-or-centre anchoring as the bounding rectangle, but tested exactly
					// in the rotated frame instead of through the enlarged box.
					if(DstvHole.SquareOrigin == DstvHoleSettings.SquareHoleOrigin.Left)
					{
						rect = new RectangleF(0, (float)(-mSlotHeight), (float)SlotLength, (float)SlotHeight);
					}
					else
					{
						float halfHeight = (float)(mSlotHeight/2.0);
						rect = new RectangleF(0, -halfHeight, (float)SlotLength, (float)SlotHeight);
					}
					Matrix2 m = Matrix2.Rotation(-SlotAngleRadians);
					Vector2 loc = location - mPosition;
					loc = m * loc;
					return rect.Contains(loc);
				}
				default:
					break;
			}
			return Functions.PointIntersectsWithCircle(location, mPosition, mDiameter / 2.0);
		}
		
		/// <summary>
		/// Rectangle version of the hit test, used for area selection; each case mirrors the point
		/// test above.
		/// </summary>
		public bool Intersects(RectangleF rectangle)
		{
			switch(mHoleType)
			{
				case HoleType.Regular:
				case HoleType.CounterSunk:
					//intentional fallthrough
					return Functions.RectangleIntersectsWithCircle(rectangle, mPosition, mDiameter / 2.0);
				case HoleType.PopMark:
					return Functions.RectangleIntersectsWithCircle(rectangle, mPosition, PopMarkSelectionRadius);
				case HoleType.Square:
				{
					RectangleF rect = this.GetBoundingRectangle();
					return rect.IntersectsWith(rectangle);
				}
				case HoleType.Slot:
				{
					// Tests the four end circles first and then the two body rectangles. Each
					// rectangle is shifted from the anchor along the slot axes and compared with
					// the selection box using the slot angle as the second rotation.
					float radius = (float)(mDiameter/2.0);
					Vector2 posLeft = mPosition;
					Vector2 posRight = mPosition + this.SlotXVector * this.SlotLength;
					Vector2 posTop = mPosition + this.SlotYVector * this.SlotHeight;
					Vector2 posBottom = mPosition + this.SlotXVector * this.SlotLength + this.SlotYVector*this.SlotHeight;
					if(Functions.RectangleIntersectsWithCircle(rectangle, posLeft, radius))
					{
						return true;
					}
					if(Functions.RectangleIntersectsWithCircle(rectangle, posRight, radius))
					{
						return true;
					}
					if(Functions.RectangleIntersectsWithCircle(rectangle, posTop, radius))
					{
						return true;
					}
					if(Functions.RectangleIntersectsWithCircle(rectangle, posBottom, radius))
					{
						return true;
					}
					RectangleF rect = new RectangleF((float)mPosition.X, (float)mPosition.Y, (float)(SlotLength + mDiameter), (float)SlotHeight);
					Vector2 adjAngle = -SlotYVector * (-SlotHeight);
					adjAngle += -SlotXVector * radius;
					rect.X += (float)adjAngle.X;
					rect.Y += (float)adjAngle.Y;
					if(Functions.RotatedRectanglesIntersect(rectangle, rect, 0, SlotAngleRadians))
					{
						return true;
					}
					rect = new RectangleF((float)mPosition.X, (float)mPosition.Y, (float)SlotLength, (float)(SlotHeight + mDiameter));
					adjAngle = -SlotYVector * (-(SlotHeight + radius));
					rect.X += (float)adjAngle.X;
					rect.Y += (float)adjAngle.Y;
					if(Functions.RotatedRectanglesIntersect(rectangle, rect, 0, SlotAngleRadians))
					{
						return true;
					}
					return false;
				}
				case HoleType.SquareSlot:
				{
					RectangleF rect;
					Vector2 adjAngle;
					// Both origins use the same size; only the shift along SlotYVector differs, by
					// the full height or by half of it.
					if(DstvHole.SquareOrigin == DstvHoleSettings.SquareHoleOrigin.Left)
					{
						rect = new RectangleF((float)(mPosition.X), (float)mPosition.Y, (float)SlotLength, (float)SlotHeight);
						adjAngle = -SlotYVector * (-SlotHeight);
					}
					else
					{
						rect = new RectangleF((float)(mPosition.X), (float)mPosition.Y, (float)SlotLength, (float)SlotHeight);
						adjAngle = -SlotYVector * (-(SlotHeight/2.0));
					}
					rect.X += (float)adjAngle.X;
					rect.Y += (float)adjAngle.Y;
					if(Functions.RotatedRectanglesIntersect(rectangle, rect, 0, SlotAngleRadians))
					{
						return true;
					}
					return false;
				}
				default:
					break;
			}
			return Functions.RectangleIntersectsWithCircle(rectangle, mPosition, mDiameter / 2.0);
		}
		
		public bool IsClashing()
		{
			// Delegates to the profile view of this hole's face, so the face must have one on the
			// parent piece.
			return mParentPiece.GetProfileView(mFace).HoleCentreLineIsClashing(this);
		}

		public bool ContainedBy(RectangleF rectangle)
		{
			// Uses the bounding rectangle, so a rotated slot must fit with its whole box inside
			// the selection.
			RectangleF hole = this.GetBoundingRectangle();
			return rectangle.Contains(hole);
		}

		/// <summary>
		/// Only the anchor moves; slot ends, the centre and the bounds are all derived from it, so
		/// they follow.
		/// </summary>
		public void MoveHole(PointF moveVector)
		{
			this.mPosition.X += moveVector.X;
			this.mPosition.Y += moveVector.Y;
		}
		/// <summary>
		/// //gets the global position of the hole, which is an absolute place in 3D space
		/// </summary>
		/// <returns></returns>
		public Vector2 GetGlobalPosition()
		{
			// Converts through the parent piece using the anchor position, not CentrePos.
			return mParentPiece.ConvertProfilePointToGlobalPoint(this.mFace, this.Position);
		}
		/// <summary>
		/// Clones without any events
		/// </summary>
		/// <returns></returns>
		public HoleView Clone()
		{
			// MemberwiseClone copies field by field, so the copy shares its parent piece and group
			// references with the original.
			return (HoleView)this.MemberwiseClone();
		}

    }
}

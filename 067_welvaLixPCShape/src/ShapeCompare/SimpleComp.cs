using System;
using welvaLix.PC.Shape.Graphics;

namespace welvaLix.PC.Shape.ShapeCompare
{

	/// <summary>
	/// This is a companion class to the ShapeComponent class, and as such, it has a fairly
	/// high coupling with the Shape class. SimpleComps are designed by the Shape to allow
	/// quick comparisons of Shapes.
	/// </summary>
	/// <remarks>SimpleComps are designed by the Shape to allow quick comparisons of shapes</remarks>
	public class SimpleComp : IDisposable
	{
		private string m_LegName;
		private int m_Length;
		private string m_ElemType;
		private bool m_Required;
		private ShapeData.ShapeDataPoint m_StartPt;
		private ShapeData.ShapeDataPoint m_EndPt;
		private ShapeData.ShapeDataPoint m_CenterPt;
		private ShapeData.ShapeDataPoint m_StartPt2;
		private ShapeData.ShapeDataPoint m_EndPt2;
		private Graphics.DirectionConstants m_Direction;
		private int m_Flag;
		/// <summary>
		/// INTENT: Used within Shape objects when sorting SimpleComps
		/// </summary>
		private int m_SortID;
		private string m_SlopeRunLeg;
		private string m_SlopeRiseLeg;
		private string m_ArcRadiusLeg;
		private string m_ArcChordHeightLeg;
		private string m_ArcChordLengthLeg;
		private string m_T3DiameterLeg;
		private string m_T3LapLeg;
		private string m_Fake180HookLeg;
		/// <summary>
		/// INTENT: Since hook angles in Rebar 180 hooks are calculated with an angle of less
		/// than 180 degrees, this flag will be set to true if we determine that the hook
		/// is a 180 hook (but reall has an angle less than 180).
		/// </summary>
		private bool m_IsFake180Hook;
		private string m_SubstLegName;
		private int m_SlopeRiseValue;
		private int m_SlopeRunValue;
		private int m_ArcRadiusValue;
		private int m_ArcChordLengthValue;
		private int m_ArcChordHeightValue;
		private double m_ArcSweepAngle;
		private int m_T3DiameterValue;
		private int m_T3LapValue;
		
		/// <summary>
		/// Calculated.  This will indicate a match between the two legs, EXT_STRT or EXT_END.
		/// When Normal comparison occurs, only seeks matches.
		/// </summary>
		private LegEquality m_LegEqualityType;
        private AdjacentLegDirection m_DirectionToNext;
		private AdjacentLegDirection m_DirectionToPrev;
        private AdjacentLegDirection m_MirrorDirectionToNext;
		private AdjacentLegDirection m_MirrorDirectionToPrev;

		#region " IDisposable Support "
		// To detect redundant calls
		private bool disposedValue = false;

		// This code added by Visual Basic to correctly implement the disposable pattern.
		protected virtual void Dispose(bool disposing)
		{
			if (!this.disposedValue)
			{
				// The points are nulled only on explicit disposal. After that, Copy, Transform and
				// the bounds methods cannot be used on this instance.
				if (disposing)
				{
					// CSharp: Implementation of IDisposable
					m_StartPt = null;
					m_EndPt = null;
					m_CenterPt = null;
					m_StartPt2 = null;
					m_EndPt2 = null;
				}
			}
			this.disposedValue = true;
		}

		// This code added by Visual Basic to correctly implement the disposable pattern.
		public void Dispose()
		{
			// Do not change this code.  Put cleanup code in Dispose(ByVal disposing As Boolean) above.
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion

		public string LegName {
			get { return this.m_LegName; }
			set { this.m_LegName = value; }
		}
		public int Length {
			get { return this.m_Length; }
			set { this.m_Length = value; }
		}
		public string ElemType {
			get { return this.m_ElemType; }
			set { this.m_ElemType = value; }
		}
		public bool Required {
			get { return this.m_Required; }
			set { this.m_Required = value; }
		}
		public ShapeData.ShapeDataPoint StartPt {
			get { return this.m_StartPt; }
			set { this.m_StartPt = value; }
		}
		public ShapeData.ShapeDataPoint EndPt {
			get { return this.m_EndPt; }
			set { this.m_EndPt = value; }
		}
		public ShapeData.ShapeDataPoint CenterPt {
			get { return this.m_CenterPt; }
			set { this.m_CenterPt = value; }
		}
		public ShapeData.ShapeDataPoint StartPt2 {
			get { return this.m_StartPt2; }
			set { this.m_StartPt2 = value; }
		}
		public ShapeData.ShapeDataPoint EndPt2 {
			get { return this.m_EndPt2; }
			set { this.m_EndPt2 = value; }
		}
		public Graphics.DirectionConstants Direction {
			get { return this.m_Direction; }
			set { this.m_Direction = value; }
		}
		public int Flag {
			get { return this.m_Flag; }
			set { this.m_Flag = value; }
		}
		public string SlopeRiseLeg {
			get { return this.m_SlopeRiseLeg; }
			set { this.m_SlopeRiseLeg = value; }
		}
		public int SortID {
			get { return this.m_SortID; }
			set { this.m_SortID = value; }
		}
		// Slope Leg stuff
		public string SlopeRunLeg {
			get { return this.m_SlopeRunLeg; }
			set { this.m_SlopeRunLeg = value; }
		}
		public string ArcRadiusLeg {
			get { return this.m_ArcRadiusLeg; }
			set { this.m_ArcRadiusLeg = value; }
		}
		public string ArcChordHeightLeg {
			get { return this.m_ArcChordHeightLeg; }
			set { this.m_ArcChordHeightLeg = value; }
		}
		public string ArcChordLengthLeg {
			get { return this.m_ArcChordLengthLeg; }
			set { this.m_ArcChordLengthLeg = value; }
		}
		public string T3DiameterLeg {
			get { return this.m_T3DiameterLeg; }
			set { this.m_T3DiameterLeg = value; }
		}
		public string T3LapLeg {
			get { return this.m_T3LapLeg; }
			set { this.m_T3LapLeg = value; }
		}
		public bool IsFake180Hook {
			get { return this.m_IsFake180Hook; }
			set { this.m_IsFake180Hook = value; }
		}
		public string Fake180HookLeg {
			get { return this.m_Fake180HookLeg; }
			set { this.m_Fake180HookLeg = value; }
			
		}
		public string SubstLegName {
			get { return this.m_SubstLegName; }
			set { this.m_SubstLegName = value; }
		}
		public int SlopeRiseValue {
			get { return this.m_SlopeRiseValue; }
			set { this.m_SlopeRiseValue = value; }
		}
		public int SlopeRunValue
		{
			get { return m_SlopeRunValue; }
			set { m_SlopeRunValue = value; }
		}
		public int ArcRadiusValue {
			get { return this.m_ArcRadiusValue; }
			set { this.m_ArcRadiusValue = value; }
		}
		public int ArcChordHeightValue {
			get { return this.m_ArcChordHeightValue; }
			set { this.m_ArcChordHeightValue = value; }
		}
		public int ArcChordLengthValue {
			get { return this.m_ArcChordLengthValue; }
			set { this.m_ArcChordLengthValue = value; }
		}
		public double ArcSweepAngle {
			get { return this.m_ArcSweepAngle; }
			set { this.m_ArcSweepAngle = value; }
		}
		public int T3DiameterValue {
			get { return this.m_T3DiameterValue; }
			set { this.m_T3DiameterValue = value; }
		}
		public int T3LapValue {
			get { return this.m_T3LapValue; }
			set { this.m_T3LapValue = value; }
		}
		public LegEquality LegEqualityType {
			get { return this.m_LegEqualityType; }
			set { this.m_LegEqualityType = value; }
		}
		public AdjacentLegDirection DirectionToNext
		{
			get { return this.m_DirectionToNext; }
			set { this.m_DirectionToNext = value; }
		}

		public AdjacentLegDirection DirectionToPrev
		{
			get { return m_DirectionToPrev; }
			set { m_DirectionToPrev = value; }
		}

		public AdjacentLegDirection MirrorDirectionToNext
		{
			get  {  return m_MirrorDirectionToNext; }
			set { m_MirrorDirectionToNext = value; }
		}

		public AdjacentLegDirection MirrorDirectionToPrev
		{
			get { return m_MirrorDirectionToPrev; }
			set { m_MirrorDirectionToPrev = value; }
		}

		/// <summary>
		/// INTENT: Copy one SimpleComp to another
		/// PRE: SimpleComp must exist
		/// POST: None
		/// </summary>
		/// <param name="Other">SimpleComp to be copied</param>
		/// <remarks>None</remarks>
		public void Copy(SimpleComp Other)
		{
			var simpleTemp = Other;
			LegName = simpleTemp.LegName;
			Length = simpleTemp.Length;
			ElemType = simpleTemp.ElemType;
			Required = simpleTemp.Required;
			// Points are copied into this instance's own point objects rather than shared, so
			// later edits to Other do not reach this leg. This fails if this instance has been
			// disposed, since the points are null then.
			StartPt.Copy(simpleTemp.StartPt);
			EndPt.Copy(simpleTemp.EndPt);
			CenterPt.Copy(simpleTemp.CenterPt);
			StartPt2.Copy(simpleTemp.StartPt2);
			EndPt2.Copy(simpleTemp.EndPt2);
			Direction = simpleTemp.Direction;
			Flag = simpleTemp.Flag;
			DirectionToNext = simpleTemp.DirectionToNext;
			DirectionToPrev = simpleTemp.DirectionToPrev;
			MirrorDirectionToNext = simpleTemp.MirrorDirectionToNext;
			MirrorDirectionToPrev = simpleTemp.MirrorDirectionToPrev;
			SortID = simpleTemp.SortID;
			SlopeRiseLeg = simpleTemp.SlopeRiseLeg;
			SlopeRunLeg = simpleTemp.SlopeRunLeg;
			ArcRadiusLeg = simpleTemp.ArcRadiusLeg;
			ArcChordHeightLeg = simpleTemp.ArcChordHeightLeg;
			ArcChordLengthLeg = simpleTemp.ArcChordLengthLeg;
			T3DiameterLeg = simpleTemp.T3DiameterLeg;
			T3LapLeg = simpleTemp.T3LapLeg;
            SubstLegName = simpleTemp.SubstLegName;
			IsFake180Hook = simpleTemp.IsFake180Hook;
			Fake180HookLeg = simpleTemp.Fake180HookLeg;
			SlopeRiseValue = simpleTemp.SlopeRiseValue;
			SlopeRunValue = simpleTemp.SlopeRunValue;
			ArcRadiusValue = simpleTemp.ArcRadiusValue;
			ArcChordHeightValue = simpleTemp.ArcChordHeightValue;
			ArcChordLengthValue = simpleTemp.ArcChordLengthValue;
			ArcSweepAngle = simpleTemp.ArcSweepAngle;
			T3DiameterValue = simpleTemp.T3DiameterValue;
			T3LapValue = simpleTemp.T3LapValue;
			LegEqualityType = simpleTemp.LegEqualityType;
		}
		
		/// <summary>
		/// INTENT: Copy a ShapeComponent into a SimpleComp
		/// PRE: The SimpleComp and the ShapeComp must exist
		/// POST: None
		/// </summary>
		/// <param name="Other">ShapeComponent to be copied </param>
		public void Copy(ShapeComponent Other)
		{
			// Only geometry and identity fields are taken; sort, slope, arc, T3, substitution and
			// direction fields keep their prior values.
			ShapeComponent shapeTemp = Other;
			LegName = shapeTemp.LegName;
			Length = shapeTemp.Length;
			ElemType = shapeTemp.ElemType;
			Required = shapeTemp.IsRequired;
			StartPt.Copy(shapeTemp.Coords.GetStart());
			EndPt.Copy(shapeTemp.Coords.GetEnd());
			CenterPt.Copy(shapeTemp.Coords.GetCenter());
			StartPt2.Copy(shapeTemp.Coords.GetStart2());
			EndPt2.Copy(shapeTemp.Coords.GetEnd2());
			Direction = shapeTemp.Direction;
			// The fake 180 hook state is reset because a ShapeComponent does not carry it.
			IsFake180Hook = false;
			Fake180HookLeg = string.Empty;
		}
		
		/// <summary>
		/// INTENT: Copy a ShapeDataComponent into a SimpleComp
		/// PRE: The SimpleComp and the ShapeDataComponent must exist
		/// POST: None
		/// </summary>
		/// <param name="Other">ShapeDataComponent to be copied </param>
		public void Copy(ShapeData.ShapeDataComponent Other)
		{
			var shapeTemp = Other;
			LegName = shapeTemp.LegName;
			Length = shapeTemp.Length;
			ElemType = shapeTemp.ElemType;
			Required = shapeTemp.Required;
			Direction = shapeTemp.ArcDirection;
			// Points are cleared first so that a coordinate type absent from the source does not
			// keep stale values from an earlier copy.
			StartPt.Clear();
			EndPt.Clear();
			CenterPt.Clear();
			StartPt2.Clear();
			EndPt2.Clear();
			IsFake180Hook = false;
			Fake180HookLeg = string.Empty;
			
			// Use the foreach and set by type so that we don't care what order they come in, no lookups required
			foreach (ShapeData.ShapeDataCoord coord in shapeTemp.Coords) {
				// Matching is case-insensitive; unknown types are skipped, and if a type repeats,
				// the last one wins.
				switch (coord.CoordType.ToUpper()) {
					case "STT":
						StartPt.Copy(coord.Point);
						break;
					case "END":
						EndPt.Copy(coord.Point);
						break;
					case "CEN":
						CenterPt.Copy(coord.Point);
						break;
					case "ST2":
						StartPt2.Copy(coord.Point);
						break;
					case "EN2":
						EndPt2.Copy(coord.Point);
						break;
				}
			}

		}
		
		public SimpleComp()
		{
			m_LegName = string.Empty;
			m_Length = 0;
			m_ElemType = string.Empty;
			m_Required = false;
			// Every point object is created here because the Copy methods write into existing
			// points and never allocate them.
			m_StartPt = new ShapeData.ShapeDataPoint();
			m_EndPt = new ShapeData.ShapeDataPoint();
			m_CenterPt = new ShapeData.ShapeDataPoint();
			m_StartPt2 = new ShapeData.ShapeDataPoint();
			m_EndPt2 = new ShapeData.ShapeDataPoint();
			m_Flag = 0;
			m_SortID = 0;
			m_SlopeRunLeg = string.Empty;
			m_SlopeRiseLeg = string.Empty;
			m_ArcRadiusLeg = string.Empty;
			m_ArcChordHeightLeg = string.Empty;
			m_ArcChordLengthLeg = string.Empty;
			m_T3DiameterLeg = string.Empty;
			m_T3LapLeg = string.Empty;
			m_Fake180HookLeg = string.Empty;
			m_IsFake180Hook = false;
			m_SubstLegName = string.Empty;
			m_SlopeRiseValue = 0;
			m_SlopeRunValue = 0;
			m_ArcRadiusValue = 0;
			m_ArcChordLengthValue = 0;
			m_ArcChordHeightValue = 0;
			m_ArcSweepAngle = 0.0;
			m_T3DiameterValue = 0;
			m_T3LapValue = 0;
			m_LegEqualityType = LegEquality.NotEqual;
            m_DirectionToNext = AdjacentLegDirection.Uninitialized;
			m_DirectionToPrev = AdjacentLegDirection.Uninitialized;
			m_MirrorDirectionToNext = AdjacentLegDirection.Uninitialized;
			m_MirrorDirectionToPrev = AdjacentLegDirection.Uninitialized;

			disposedValue = false;
		}
		/// <summary>
		/// This chains to the default constructor so the points exist before Copy writes into them.
		/// </summary>
		public SimpleComp(SimpleComp Other) : this()
		{
			this.Copy(Other);
		}
		public SimpleComp(ShapeComponent Other) : this()
		{
			this.Copy(Other);
		}
		public SimpleComp(ShapeData.ShapeDataComponent Other) : this()
		{
			this.Copy(Other);
		}
		
		/// <summary>
		/// INTENT: Used in determining rotational bounds for Shapes
		/// PRE: None
		/// POST: MinX, MaxX, MinY, MaxY, MinZ, and MaxZ of Bounds structure will be adjusted
		/// </summary>
		/// <param name="Pt">Point to be checked</param>
		/// <param name="Bounds">Bounds to be adjusted</param>
		private void CheckPointBounds(ShapeData.ShapeDataPoint Pt, ref Graphics.Bounds Bounds)
		{
			if (Pt.X < Bounds.minX) {
				// Floor for minimums and ceiling for maximums keep the integer bounds enclosing
				// fractional points: X = 2.3 widens to min 2 or max 3. The checked cast throws
				// OverflowException for coordinates beyond int range.
				Bounds.minX = checked((int)Math.Round(Math.Floor(Pt.X)));
			}
			if (Pt.X > Bounds.maxX) {
				Bounds.maxX = checked((int)Math.Round(Math.Ceiling(Pt.X)));
			}
			if (Pt.Y < Bounds.minY) {
				Bounds.minY = checked((int)Math.Round(Math.Floor(Pt.Y)));
			}
			if (Pt.Y > Bounds.maxY) {
				Bounds.maxY = checked((int)Math.Round(Math.Ceiling(Pt.Y)));
			}
			if (Pt.Z < Bounds.minZ) {
				Bounds.minZ = checked((int)Math.Round(Math.Floor(Pt.Z)));
			}
			if (Pt.Z > Bounds.maxZ) {
				Bounds.maxZ = checked((int)Math.Round(Math.Ceiling(Pt.Z)));
			}
		}
		/// <summary>
		/// INTENT: Apply transformation Matrix class to all points
		/// PRE: None
		/// POST: Transformation Matrix class applied
		/// </summary>
		public void Transform(ref Matrix3D Mat)
		{
			// A single Point3D is reused for all five points. A Matrix3D applied to a Point3D
			// includes translation, unlike when it is applied to a Vector3D.
			Point3D tempPt = new Point3D();
			//Converting from ShapeDataPoint to Point3D
			StartPt.CopyTo(ref tempPt);
			tempPt = Mat.Transform(tempPt);
			StartPt.Copy(tempPt);
			
			//Converting from ShapeDataPoint to Point3D
			EndPt.CopyTo(ref tempPt);
			tempPt = Mat.Transform(tempPt);
			EndPt.Copy(tempPt);
			
			//Converting from ShapeDataPoint to Point3D
			CenterPt.CopyTo(ref tempPt);
			tempPt = Mat.Transform(tempPt);
			CenterPt.Copy(tempPt);
			
			//Converting from ShapeDataPoint to Point3D
			StartPt2.CopyTo (ref tempPt);
			tempPt = Mat.Transform(tempPt);
			StartPt2.Copy(tempPt);
			
			//Converting from ShapeDataPoint to Point3D
			EndPt2.CopyTo(ref tempPt);
			tempPt = Mat.Transform(tempPt);
			EndPt2.Copy(tempPt);
			
			tempPt = new Point3D();
		}
		
		/// <summary>
		/// INTENT: Breakdown a vector into a discrete direction (one of 24) 
		/// PRE: None
		/// POST: AdjacentLegDirection matching the vector
		/// </summary>
		/// <remarks>There are 24 different possible AdjacentLegDirection constants, but only 21 different
		/// Direction Vectors since start rotation is ignored for FlippedOnYZ Orientations (ie:
		/// when only 2 Directions, fliped on the YZ plane are possible). 6 of the Directions
		/// will come down to near 0 values. Within each of the 6 Axis directions, we can break
		/// it down to whether the vector is pointing in the same direction as the Axis (ie: Hook
		/// legs in Rebar shapes) or in the opposite direction of the Axis (ie: Hook legs in
		/// EXT_STRT TC shapes). This is important because we will draw legs in different directions
		/// depending on whether they are hooks or extensions. For the other 15 different Direction
		/// Vectors, we will return a concatenated Direction, as noted in the AdjacentLegDirection
		/// Enumeration.</remarks>
		public static AdjacentLegDirection GetDirection(Vector3D DirVec)
		{
			// Normalising and then scaling by 10 gives every axis component a range of -10 to 10,
			// so the 0.175 threshold below is 1.75% of the vector's length. For example, (1, 0,
			// 0.01) becomes about (10, 0, 0.1); Z is under 0.175, so it classifies as FlatPosX
			// rather than UpPosX.
			DirVec.Normalize();
			DirVec *= 10;
			AdjacentLegDirection Direction = new AdjacentLegDirection();
			// Every branch uses the same 0.175 threshold as IsSlopingLeg, so a leg that is flat
			// here on two axes is also not sloping there.
			if (DirVec.Z > 0.175) {
				if (DirVec.X > 0.175) {
					if (DirVec.Y > 0.175) {
						return AdjacentLegDirection.UpQuad1;
					} else if (DirVec.Y < -0.175) {
						return AdjacentLegDirection.UpQuad4;
					} else {
						return AdjacentLegDirection.UpPosX;
					}
				} else if (DirVec.X < -0.175) {
					if (DirVec.Y > 0.175) {
						return AdjacentLegDirection.UpQuad2;
					} else if (DirVec.Y < -0.175) {
						return AdjacentLegDirection.UpQuad3;
					} else {
						return AdjacentLegDirection.UpNegX;
					}
				} else {
					if (DirVec.Y > 0.175) {
						return AdjacentLegDirection.UpPosY;
					} else if (DirVec.Y < -0.175) {
						return AdjacentLegDirection.UpNegY;
					} else {
						return AdjacentLegDirection.StraightUp;
					}
				}
			} else if (DirVec.Z < -0.175) {
				if (DirVec.X > 0.175) {
					if (DirVec.Y > 0.175) {
						return AdjacentLegDirection.DownQuad1;
					} else if (DirVec.Y < -0.175) {
						return AdjacentLegDirection.DownQuad4;
					} else {
						return AdjacentLegDirection.DownPosX;
					}
				} else if (DirVec.X < -0.175) {
					if (DirVec.Y > 0.175) {
						return AdjacentLegDirection.DownQuad2;
					} else if (DirVec.Y < -0.175) {
						return AdjacentLegDirection.DownQuad3;
					} else {
						return AdjacentLegDirection.DownNegX;
					}
				} else {
					if (DirVec.Y > 0.175) {
						return AdjacentLegDirection.DownPosY;
					} else if (DirVec.Y < -0.175) {
						return AdjacentLegDirection.DownNegY;
					} else {
						return AdjacentLegDirection.StraightDown;
					}
				}
			} else {
				if (DirVec.X > 0.175) {
					if (DirVec.Y > 0.175) {
						return AdjacentLegDirection.FlatQuad1;
					} else if (DirVec.Y < -0.175) {
						return AdjacentLegDirection.FlatQuad4;
					} else {
						return AdjacentLegDirection.FlatPosX;
					}
                } else if (DirVec.X < -0.175) {
					if (DirVec.Y > 0.175) {
						return AdjacentLegDirection.FlatQuad2;
					} else if (DirVec.Y < -0.175) {
						return AdjacentLegDirection.FlatQuad3;
					} else {
						return AdjacentLegDirection.FlatNegX;
					}
				} else {
					if (DirVec.Y > 0.175) {
						return AdjacentLegDirection.FlatPosY;
					} else if (DirVec.Y < -0.175) {
						return AdjacentLegDirection.FlatNegY;
					}
				}
			}
			// This is reached only when Z, X and Y all fall inside ±0.175, which leaves the
			// default value of AdjacentLegDirection.
			return Direction;
		}
		/// <summary>
		/// INTENT: Determine if we have a sloping leg.
		/// PRE: None
		/// POST: Boolean (True/False)
		/// </summary>
		public bool IsSlopingLeg()
		{
			double Epsilon;
			Point3D StartTrapPt = new Point3D(0, 0, 0);
			Point3D EndTrapPt = new Point3D(0, 0, 0);
			Vector3D DirVec = new Vector3D(0, 0, 0);
			Epsilon = 0.175;
			StartPt.CopyTo(ref StartTrapPt);
			EndPt.CopyTo(ref EndTrapPt);
			DirVec = EndTrapPt - StartTrapPt;
			DirVec.Normalize();
			DirVec *= 10;
            // A leg counts as sloping when any two axes each exceed 1.75% of its length. A leg
            // whose start and end coincide cannot be normalised into a direction.
            if ((Math.Abs(DirVec.X) > Epsilon && Math.Abs(DirVec.Y) > Epsilon))
            {
                return true;
            }
            else if ((Math.Abs(DirVec.X) > Epsilon && Math.Abs(DirVec.Z) > Epsilon))
            {
                return true;
            }
            else if ((Math.Abs(DirVec.Y) > Epsilon && Math.Abs(DirVec.Z) > Epsilon))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

		/// <summary>
		/// INTENT: Widen the rotational bounds to include the points of this component
		/// PRE: None
		/// POST: Bounds adjusted to include the points of this component
		/// </summary>
		/// <param name="MyBounds">Rotational bounds of points in shape, along with certain flags used in this determination</param>
		public void CheckBounds(ref Graphics.Bounds MyBounds)
		{
			CheckPointBounds(StartPt, ref MyBounds);
			CheckPointBounds(EndPt, ref MyBounds);
			// Only the points used by each element type widen the bounds; StartPt2, EndPt2 and
			// CenterPt of straight, slope and 90 hook legs are ignored.
			switch (ElemType) {
				case ShapeModes.Hook135:
				case ShapeModes.Hook180:
					//We are either a hook or an 180
					CheckPointBounds(StartPt2, ref MyBounds);
					CheckPointBounds(EndPt2, ref MyBounds);
					CheckPointBounds(CenterPt, ref MyBounds);
					break;
				case ShapeModes.Radius:
					//We are using a Bend/Radius
                    if (!MyBounds.excludeArcCenter) {
						CheckPointBounds(CenterPt, ref MyBounds);
					}
					break;
				case ShapeModes.T3:
					CheckPointBounds(CenterPt, ref MyBounds);
					break;
			}
		}
		public void ScaleAllPoints(double Ratio)
		{
            StartPt.X *= Ratio;
            StartPt.Y *= Ratio;
            StartPt.Z *= Ratio;
            EndPt.X *= Ratio;
            EndPt.Y *= Ratio;
            EndPt.Z *= Ratio;
			// This matches the point sets used in CheckBounds. Points not used by the element type
			// are left unscaled, and scaling is about the origin, not about the leg.
			switch (ElemType) {
				case ShapeModes.Hook135:
				case ShapeModes.Hook180:
                    StartPt2.X *= Ratio;
                    StartPt2.Y *= Ratio;
                    StartPt2.Z *= Ratio;
                    EndPt2.X *= Ratio;
                    EndPt2.Y *= Ratio;
                    EndPt2.Z *= Ratio;
                    CenterPt.X *= Ratio;
                    CenterPt.Y *= Ratio;
                    CenterPt.Z *= Ratio;
					break;
				case ShapeModes.Radius:
                    CenterPt.X *= Ratio;
                    CenterPt.Y *= Ratio;
                    CenterPt.Z *= Ratio;
					break;
				case ShapeModes.T3:
                    CenterPt.X *= Ratio;
                    CenterPt.Y *= Ratio;
                    CenterPt.Z *= Ratio;
					break;
			}
		}
		public void TranslateAllPoints(double xOffset, double yOffset, double zOffset)
		{
            StartPt.X += xOffset;
            StartPt.Y += yOffset;
            StartPt.Z += zOffset;
            EndPt.X += xOffset;
            EndPt.Y += yOffset;
            EndPt.Z += zOffset;
			// As in ScaleAllPoints, only the points relevant to the element type move; the rest
			// keep their old coordinates.
			switch (ElemType) {
				case ShapeModes.Hook135:
				case ShapeModes.Hook180:
                    StartPt2.X += xOffset;
                    StartPt2.Y += yOffset;
                    StartPt2.Z += zOffset;
                    EndPt2.X += xOffset;
                    EndPt2.Y += yOffset;
                    EndPt2.Z += zOffset;
                    CenterPt.X += xOffset;
                    CenterPt.Y += yOffset;
                    CenterPt.Z += zOffset;
					break;
				case ShapeModes.Radius:
                    CenterPt.X += xOffset;
                    CenterPt.Y += yOffset;
                    CenterPt.Z += zOffset;
					break;
				case ShapeModes.T3:
                    CenterPt.X += xOffset;
                    CenterPt.Y += yOffset;
                    CenterPt.Z += zOffset;
					break;
			}
		}
		/// <summary>
		/// INTENT: Determine missing points in shape based on known points and Hook Legs
		/// PRE: Know all points except hook legs and 135 extension angle
		/// POST: Missing points calculated. All points in shape should be known at end of this procedure.
		/// </summary>
		/// <param name="HookLgthFactor">Multiplier to determine lengths of certain legs.
		/// It is the same for all hooks, and is calculated by finding the minimum hook lenth possible.</param>
		/// <param name="AdjLegPt">Next point along in shape.  Also, in an odd twist, the way origin point of shape
		/// is currently calculated, the hook is never wounded towards this point for A 135 or 180 hook.</param>
		/// <remarks>None</remarks>
		public void CalculateAdditionalPoints(int HookLgthFactor, Point3D AdjLegPt)
		{
			Point3D PrevPt;
			Point3D HookEndPt;
			Point3D tempPt;
			Point3D tempPt2;
			Point3D tempPt3;
			Point3D MdHkEndPt;
			Vector3D LegDirVec;
			Vector3D HookDirVec;
			Vector3D CrossPr;
			
			PrevPt = new Point3D(0, 0, 0);
			HookEndPt = new Point3D(0, 0, 0);
			tempPt = new Point3D(0, 0, 0);
			tempPt2 = new Point3D(0, 0, 0);
			tempPt3 = new Point3D(0, 0, 0);
			MdHkEndPt = new Point3D(0, 0, 0);
			
			LegDirVec = new Vector3D(0, 0, 0);
			HookDirVec = new Vector3D(0, 0, 0);
			CrossPr = new Vector3D(0, 0, 0);
			
			int ArcAngle;
			Matrix3D rotMat;
			double direction;
			
			switch (ElemType) {
				case ShapeModes.Straight:
					//Do nothing because we have everything that we need to know
					break;
				case ShapeModes.Slope:
					//Do nothing because we have everything that we need to know
					break;
				case ShapeModes.Hook90:
					// Only EndPt is replaced; the direction is kept from the existing start and
					// end, so they must not coincide.
					StartPt.CopyTo(ref PrevPt);
					EndPt.CopyTo(ref HookEndPt);
					LegDirVec = Point3D.Subtract(HookEndPt, PrevPt);
					LegDirVec.Normalize();
					// The checked multiply throws OverflowException if HookLgthFactor * 2 exceeds
					// int range. The new end is start plus twice the factor along the old
					// direction, so a factor of 5 places EndPt 10 units from StartPt whatever the
					// leg's earlier length.
					LegDirVec = Vector3D.Multiply(LegDirVec, checked(HookLgthFactor * 2));
					HookEndPt = Point3D.Add(PrevPt, LegDirVec);
					
					EndPt.Copy(HookEndPt);
					break;
				case ShapeModes.Hook135:
				case ShapeModes.Hook180:
					//Copy stuff in the right places
					StartPt.CopyTo(ref PrevPt);
					EndPt.CopyTo(ref tempPt2);
					
					//Need to find out if the hook is going to be clockwise or counterclockwise
					//Clockwise values will be negative, counterclockwise values will be positive
                    Double detirm = 0;
                    
                    // This is the sign of the 2D cross product of (start - AdjLegPt) and (end -
                    // AdjLegPt) in the XY plane, and Z is ignored. For example, start (1,0), end
                    // (0,1) and AdjLegPt (0,0) give 1*1 - 0*0 = 1, which is counterclockwise.
                    // Collinear points give 0 and fall to Clockwise.
                    detirm = (PrevPt.X - AdjLegPt.X) * (tempPt2.Y - AdjLegPt.Y) - (PrevPt.Y - AdjLegPt.Y) * (tempPt2.X - AdjLegPt.X);

                    if (detirm > 0)
                    {
                        Direction = Graphics.DirectionConstants.CounterClockwise;
                    }
                    else
                    {
                        Direction = Graphics.DirectionConstants.Clockwise;
                    }
                
					
					ArcAngle = 135;
					if (ElemType == ShapeModes.Hook180) {
						ArcAngle = 180;
					}
					
					//Find a Normal to the Leg, and the MiddleHook Vector, take their cross product, and rotate
					//To get valid Angle for a Middle of hook point
					
					LegDirVec = Point3D.Subtract(tempPt2, PrevPt);
					HookDirVec = Point3D.Subtract(AdjLegPt, PrevPt);
					LegDirVec.Normalize();
					HookDirVec.Normalize();
					// The rotation axis is normal to the plane holding the leg and the direction
					// to AdjLegPt. If the two are parallel, the cross product is zero and
					// Normalize cannot produce a unit axis.
					CrossPr = Vector3D.CrossProduct(LegDirVec, HookDirVec);
					CrossPr.Normalize();
					
					rotMat = new Matrix3D();
					rotMat.SetIdentity();
					if (ArcAngle != 0) {
						direction = ArcAngle;
						// The WPF Quaternion constructor takes its angle in degrees, so 135 or 180
						// is passed as is. RotateAt pivots about PrevPt, but applying the matrix
						// to a Vector3D uses only the rotation part.
						Quaternion myQuat = new Quaternion(CrossPr, direction);
						rotMat.RotateAt(myQuat, PrevPt);
					}
					
					// The centre point lies HookLgthFactor units from the start along the original
					// leg direction. The vector from the centre back to the start, rotated by
					// ArcAngle, then gives a point on a circle of radius HookLgthFactor around
					// that centre.
					LegDirVec = Vector3D.Multiply(LegDirVec, HookLgthFactor);
					tempPt = Vector3D.Add(LegDirVec, PrevPt);
					LegDirVec = Point3D.Subtract(PrevPt, tempPt);
					if (!rotMat.IsIdentity) {
						LegDirVec = rotMat.Transform(LegDirVec);
					}
					// EndPt and StartPt2 both receive this same rotated point: the arc ends where
					// the middle hook leg begins.
					tempPt2 = Vector3D.Add(LegDirVec, tempPt);
					tempPt3 = Vector3D.Add(LegDirVec, tempPt);
					//Find end of middle of hook Point
					LegDirVec = Point3D.Subtract(PrevPt, AdjLegPt);
					LegDirVec.Normalize();
					LegDirVec = Vector3D.Multiply(LegDirVec, HookLgthFactor);
					if (!rotMat.IsIdentity) {
						LegDirVec = rotMat.Transform(LegDirVec);
					}
					MdHkEndPt = Vector3D.Add(LegDirVec, tempPt3);
					
					//Copy stuff back to us
					this.CenterPt.Copy(tempPt);
					EndPt.Copy(tempPt2);
					StartPt2.Copy(tempPt3);
					EndPt2.Copy(MdHkEndPt);
					break;
			}
		}
		/// <summary>
		/// INTENT: Calculate Length of shape
		/// PRE: All points in shape are known
		/// POST: Length attribute will either be found or calculated and returned
		/// </summary>
		/// <returns>Length of shape</returns>
		/// <remarks>None</remarks>
        public double ComputeLength()
        {
			double lngth = Length;
			Point3D tempPtC = default(Point3D);
			Point3D tempPtE = default(Point3D);
			Point3D tempPtS = default(Point3D);
			// A stored nonzero Length is returned unchanged; only a zero Length is computed from
			// the points.
			if (lngth == 0.0) {
				StartPt.CopyTo(ref tempPtS);
				CenterPt.CopyTo(ref tempPtC);
				EndPt.CopyTo(ref tempPtE);
				// ElemType must be non-null here because Trim is called on it; the constructor and
				// Copy(SimpleComp) keep it at least empty when the source is.
				if (ElemType.Trim() == ShapeModes.Radius) {
					double ang;
					Vector3D tempVecC2S;
					Vector3D tempVecC2E;
					bool CCW;
					tempVecC2S = Point3D.Subtract(tempPtS, tempPtC);
					tempVecC2E = Point3D.Subtract(tempPtE, tempPtC);
					// AngleBetween returns 0 to 180 degrees, so bit 2 of Flag selects the reflex
					// side instead. For example, with a 90 degree angle and radius 10 the length
					// is 15.71, and with the bit set it is 270 degrees, giving 47.12.
					ang = Vector3D.AngleBetween(tempVecC2S, tempVecC2E);
					CCW = (Flag & 2) > 0;
					if (CCW) {
						ang = 360 - ang;
					}
					// The radius is taken from the start point only; the end point contributes
					// just the angle.
					lngth = ang * Math.PI / 180 * (tempPtS - tempPtC).Length;
				} else {
					lngth = (tempPtE - tempPtS).Length;
				}
			}
			return lngth;
        }
	}
}

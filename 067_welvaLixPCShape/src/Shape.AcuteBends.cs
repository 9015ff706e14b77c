/*
 * Computes and draws the rounded inside radius where two adjacent shape legs meet at an acute
 * bend, and draws a four-sided end-prep outline for a component.
 * AdjustStartAndEndPointsForAcuteAngleBending checks the leg before and the leg after a component
 * and, for each acute joint, calls FindPointOnLinesTangentToCircleOfGivenRadius. That method
 * builds slope-intercept equations for both legs in the chosen plane, then hands off to a branch
 * for a vertical first leg, a vertical second leg, or neither. Each branch finds the arc centre,
 * the tangent point on the first leg and the arc midpoint. The tangent point replaces the
 * component's start or end point before the arc is drawn. Isometric planes throw
 * NotImplementedException throughout.
 */
namespace welvaLix.PC.Shape
{
	using System;
	using System.Windows.Forms;
	using System.Linq;
	using welvaLix.Framework;
	using welvaLix.Framework.Localization;
	using welvaLix.PC.Shape.Collections;
	using welvaLix.PC.Shape.Graphics;
	using welvaLix.PC.Common;
	using welvaLix.PC.Common.Dimension;
	using welvaLix.PC.Shape.DAL;
	using Convert = welvaLix.PC.MiscFunctions.Convert;

	public partial class Shape : _Shape, IShapeCreateModify, System.IDisposable
	{

		/// <summary>
		/// Returns the plane's horizontal coordinate of ptLine1 (X for XY and XZ, Z for YZ) shifted
		/// by rad times the cosine of ang degrees. For example, X = 10, rad = 2 and ang = 0 give
		/// 12, and ang = 90 gives about 10. An unrecognised plane returns 0.
		/// </summary>
		private double FindVerticalOffsetValue(Point ptLine1, double rad, int ang, string sPlane)
		{
			double d = default(double);
			switch ((sPlane ?? ""))
			{
				case "XY":
				case "XZ":
					return ptLine1.X + rad * Convert.Cos(Convert.DegreesToRadians(ang));
				case "YZ":
					return ptLine1.Z + rad * Convert.Cos(Convert.DegreesToRadians(ang));
				case "ISO":
				case "Iso":
				case "IS":
				case "Is":
					throw new System.NotImplementedException("Isometric acute angle bending has not yet been implemented.");
			}
			return d;
		}

		/// <summary>
		/// Handles a first leg with infinite slope. The centre's horizontal coordinate is one
		/// radius away from the corner point, and its vertical coordinate comes from a line
		/// parallel to line2. The arc direction and the plus or minus 90 degree offsets are both
		/// chosen by comparing iAng1 with the arc position angle.
		/// </summary>
		private void FindCenterAndTangentPointsLine1Vertical(ShapeComponent line1, ShapeComponent line2, ref Point ptLine1, ref Point cenPt, ref Point arcMidPt, string sPlane, double rad, ShapeGraphics oDraw, double m1, double m2, double b1, double b2, ref DirectionConstants dir, ref int sweepAngle)
		{
			double b = default(double);
			int iAng1 = default(int);
			int iAng2 = default(int);
			int iArcPositionAngle = default(int);
			ExtractedCalculateAngles(ref iAng1, ref iAng2, ref iArcPositionAngle, ref sweepAngle, ptLine1, line1, line2, sPlane, oDraw);
			double x;
			if (iAng1 > iArcPositionAngle) {
				dir = DirectionConstants.CounterClockwise;
				x = FindVerticalOffsetValue(ptLine1, rad, (iAng1-90), sPlane);
				FillInOffsetValues(ptLine1, m2, rad, (iAng2 + 90), sPlane, ref b);
			} else {
				dir = DirectionConstants.Clockwise;
				x = FindVerticalOffsetValue(ptLine1, rad, (iAng1 + 90), sPlane);
				FillInOffsetValues(ptLine1, m2, rad, (iAng2 - 90), sPlane, ref b);
			}
			// The centre is where the vertical offset line meets the offset copy of line2, whose
			// slope is m2 and intercept is b.
			double y = (m2*x)+b;
			switch ((sPlane ?? ""))
			{
				case "XY":
					cenPt.X = x;
					cenPt.Y = y;
					// On a vertical leg the foot of the perpendicular from the centre keeps the
					// leg's horizontal coordinate, so only the vertical coordinate of ptLine1
					// changes to the centre's height.
					ptLine1.Y = y;
					break;
				case "XZ":
					cenPt.X = x;
					cenPt.Z = y;
					ptLine1.Z = y;
					break;
				case "YZ":
					cenPt.Z = x;
					cenPt.Y = y;
					ptLine1.Y = y;
					break;
				case "ISO":
				case "Iso":
				case "IS":
				case "Is":
					throw new System.NotImplementedException("Isometric acute angle bending not yet implemented");
			}
			FindArcMidPoint(cenPt, rad, iArcPositionAngle, ref arcMidPt, sPlane);
		}

		/// <summary>
		/// Mirrors the vertical-first-leg case with the roles swapped. The centre lies on a line
		/// parallel to line1 and on a vertical offset of the corner. Because line1 is sloped, its
		/// tangent point must then be found by dropping a perpendicular from the centre.
		/// </summary>
		private void FindCenterAndTangentPointsLine2Vertical(ShapeComponent line1, ShapeComponent line2, ref Point ptLine1, ref Point cenPt, ref Point arcMidPt, string sPlane, double rad, ShapeGraphics oDraw, double m1, double m2, double b1, double b2, ref DirectionConstants dir, ref int sweepAngle)
		{
			double b = default(double);
			int iAng1 = default(int);
			int iAng2 = default(int);
			int iArcPositionAngle = default(int);
			ExtractedCalculateAngles(ref iAng1, ref iAng2, ref iArcPositionAngle, ref sweepAngle, ptLine1, line1, line2, sPlane, oDraw);
			double m, x, xt;
			if (iAng1 > iArcPositionAngle) {
				dir = DirectionConstants.CounterClockwise;
				FillInOffsetValues(ptLine1, m1, rad, (iAng1-90), sPlane, ref b);
				x = FindVerticalOffsetValue(ptLine1, rad, (iAng2 + 90), sPlane);
			} else {
				dir = DirectionConstants.Clockwise;
				FillInOffsetValues(ptLine1, m1, rad, (iAng1 + 90), sPlane, ref b);
				x = FindVerticalOffsetValue(ptLine1, rad, (iAng2 - 90), sPlane);
			}
			double y = (m1*x)+b;
			switch ((sPlane ?? ""))
			{
				case "XY":
					cenPt.X = x;
					cenPt.Y = y;
					break;
				case "XZ":
					cenPt.X = x;
					cenPt.Z = y;
					break;
				case "YZ":
					cenPt.Z = x;
					cenPt.Y = y;
					break;
				case "ISO":
				case "Iso":
				case "IS":
				case "Is":
					throw new System.NotImplementedException("Isometric acute angle bending not yet implemented");
			}
			// The perpendicular to line1 has slope -1/m1. When line1 is horizontal (m1 = 0) this
			// becomes infinite, so a separate helper places the tangent point.
			m = -1/m1;
			b = y-(m*x);
			if (double.IsInfinity(m))
			{
				FindTangentPointWhenInverseSlopeOfLine1IsVertical(ref ptLine1, cenPt, line1, sPlane);
			}
			else
			{
				// Intersects the perpendicular with line1 by solving m*x + b = m1*x + b1. For
				// example, m1 = 1, b1 = 0 and a centre at (0, 2) give m = -1 and b = 2, so xt = 1
				// and the tangent point is (1, 1).
				xt = (b1 - b) / (m - m1);
				y = (m1 * xt) + b1;
				switch ((sPlane ?? ""))
				{
					case "XY":
						ptLine1.X = xt;
						ptLine1.Y = y;
						break;
					case "XZ":
						ptLine1.X = xt;
						ptLine1.Z = y;
						break;
					case "YZ":
						ptLine1.Z = xt;
						ptLine1.Y = y;
						break;
					case "ISO":
					case "Iso":
					case "IS":
					case "Is":
						throw new System.NotImplementedException("Isometric acute angle bending not yet implemented");
				}
			}
			FindArcMidPoint(cenPt, rad, iArcPositionAngle, ref arcMidPt, sPlane);
		}

		/// <summary>
		/// Fills slope and intercept for the leg, using X or Z as the run and Y or Z as the rise,
		/// depending on the plane. A leg with zero run gives an infinite slope, which the caller
		/// tests to choose the vertical branches. For an unrecognised plane, m and b keep the
		/// values passed in.
		/// </summary>
		private void FillLineEquationVariablesBasedOnPlane(ShapeComponent line, string sPlane, ref double m, ref double b)
		{
			switch ((sPlane ?? ""))
			{
				case "XY":
					m = ((line.Coords.GetEnd().Y - line.Coords.GetStart().Y) / (line.Coords.GetEnd().X - line.Coords.GetStart().X));
					b = (line.Coords.GetStart().Y - (m * line.Coords.GetStart().X));
					break;
				case "XZ":
					m = ((line.Coords.GetEnd().Z - line.Coords.GetStart().Z) / (line.Coords.GetEnd().X - line.Coords.GetStart().X));
					b = (line.Coords.GetStart().Z - (m * line.Coords.GetStart().X));
					break;
				case "YZ":
					m = ((line.Coords.GetEnd().Y-line.Coords.GetStart().Y)/(line.Coords.GetEnd().Z - line.Coords.GetStart().Z));
					b = (line.Coords.GetStart().Y - (m * line.Coords.GetStart().Z));
					break;
				case "ISO":
				case "IS":
				case "Iso":
				case "Is":
					throw new System.NotImplementedException("The isometric acute angle bending has not yet been implemented.");
			}
		}

		/// <summary>
		/// Moves ptLine1 from the corner to the point on line1 where a circle of radius rad touches
		/// both legs, and fills the arc centre and midpoint. A zero radius or equal leg angles
		/// leave everything unchanged.
		/// </summary>
		private void FindPointOnLinesTangentToCircleOfGivenRadius(ShapeComponent line1, ShapeComponent line2, ref Point ptLine1, ref Point cenPt, ref Point arcMidPt, string sPlane, double rad, int iAng1, int iAng2, ShapeGraphics oDraw, ref DirectionConstants dir, ref int sweepAngle)
		{

			double b1 = default(double);
			double b2 = default(double);
			double m1 = default(double);
			double m2 = default(double);

			if (rad == 0) return;
			if (iAng1 == iAng2) return;
			// The copy lets ptLine1 be restored if the tangent point falls outside line1. The
			// centre and midpoint are not restored.
			welvaLix.PC.Shape.Graphics.Point ptLine1Original = new welvaLix.PC.Shape.Graphics.Point();
			ptLine1Original.Copy(ptLine1);
			FillLineEquationVariablesBasedOnPlane(line1, sPlane, ref m1, ref b1);
			FillLineEquationVariablesBasedOnPlane(line2, sPlane, ref m2, ref b2);

			if (double.IsInfinity(m1))
			{
				FindCenterAndTangentPointsLine1Vertical(line1, line2, ref ptLine1, ref cenPt, ref arcMidPt, sPlane, rad, oDraw, m1, m2, b1, b2, ref dir, ref sweepAngle);
			}
			else if (double.IsInfinity(m2))
			{
				FindCenterAndTangentPointsLine2Vertical(line1, line2, ref ptLine1, ref cenPt, ref arcMidPt, sPlane, rad, oDraw, m1, m2, b1, b2, ref dir, ref sweepAngle);
			} else
			{
				// cenPt is passed without ref here, so this branch can only change the fields of
				// the existing point.
				FindCenterAndTangentPointsNoVertical(line1, line2, ref ptLine1, cenPt, ref arcMidPt, sPlane, rad, oDraw, m1, m2, b1, b2, ref dir, ref sweepAngle);
			}

			// A tangent point off the segment means the radius does not fit on the leg. ptLine1 is
			// restored before throwing, and the caller catches the exception and skips the arc.
			if (!(oDraw.PointIsOnLine(line1.Coords.GetStart(), line1.Coords.GetEnd(), ptLine1, sPlane)))
			{
				ptLine1.Copy(ptLine1Original);
				ptLine1Original = null;
				string s = "";
				if (!(this.m_Local == null))
				{
					s = this.m_Local.GetLocalMessage(2480, "", "", "", "", "", "");//"A defined radius is too large."
				}
				else
				{
					s = "A defined radius is too large.";
				}
				throw new System.ArgumentOutOfRangeException(s);
			}

			ptLine1Original = null;
		}

		/// <summary>
		/// The arc radius is the drawing's HorizontalUnit. ptStart is moved only for a bend with
		/// the previous leg, and ptEnd only for a bend with the next leg. A component that is not
		/// among the legs is left untouched.
		/// </summary>
		private void AdjustStartAndEndPointsForAcuteAngleBending(ShapeComponent oComp, string sPlane, ref Point ptStart, ref Point ptEnd, ShapeGraphics oDraw, int color, DrawModeTypes DrawMode = DrawModeTypes.FullPictureLegNamesUnRefined, int PenWidth = 3)
		{
			Point ptArcMidpoint = null;
			DirectionConstants dir = default(DirectionConstants);
			bool bShowAcuteBendRadius;
			int iSweepAngle = 0, iLegAngle, iAng1, iAng2, iIndex;

			var legs = new ComponentCollection();
			bShowAcuteBendRadius = false;
			double dInsideRadius = oDraw.HorizontalUnit;

			ComponentCollection witnesses = null;
			ParseComponentsToLegsAndWitnesses(ref legs, ref witnesses);

			iIndex = legs.IndexOf(oComp);
			if (iIndex < 0) return;

			//scan backward
			if ((iIndex > 0))
			{
				var prevLeg = legs[iIndex - 1];
				// A bend is considered only when the neighbour is a slope, or when the neighbour
				// is straight and this component is a slope.
				if (prevLeg.ElemType == ShapeModes.Slope | (prevLeg.ElemType == ShapeModes.Straight & oComp.ElemType == ShapeModes.Slope))
				{
					iLegAngle = oDraw.GetAngleBetweenLegs(prevLeg, oComp, legs, sPlane);
					bShowAcuteBendRadius = false;
					// Only angles strictly between 90 and 270, other than a straight 180, count as
					// acute bends. For example, 135 qualifies, while 90 and 180 do not.
					if (iLegAngle > 90 & iLegAngle < 270 & iLegAngle != 180) bShowAcuteBendRadius = true;
					// Zero-length legs are excluded, since a zero run and zero rise would make the
					// slope NaN rather than infinite.
					if (oComp.Length == 0 | prevLeg.Length == 0) bShowAcuteBendRadius = false;
					if (bShowAcuteBendRadius)
					{
						// Both angles are measured pointing from each leg's end towards its start.
						iAng1 = oDraw.GetAngle(oComp.Coords.GetEnd(), oComp.Coords.GetStart(), sPlane);
						iAng2 = oDraw.GetAngle(prevLeg.Coords.GetEnd(), prevLeg.Coords.GetStart(), sPlane);
						var ptTangentCutLocation = new Point();
						ptArcMidpoint = new Point();
						try
						{
							FindPointOnLinesTangentToCircleOfGivenRadius(oComp, prevLeg, ref ptStart, ref ptTangentCutLocation, ref ptArcMidpoint, sPlane, dInsideRadius, iAng1, iAng2, oDraw, ref dir, ref iSweepAngle);
							// The drawing receives the centre, the new tangent point and the
							// midpoint, with half the sweep angle rounded to an integer.
							oDraw.DrawRadius(ptTangentCutLocation, ptStart, ptArcMidpoint, (int)System.Math.Round(Convert.SymArith(iSweepAngle / 2.0, 1.0)), dInsideRadius, dir, color, PenWidth, sPlane, sPlane, true);
						}
						catch (System.ArgumentOutOfRangeException)
						{
						}
						ptTangentCutLocation = null;
						ptArcMidpoint = null;
					}
				}
			}
			if (iIndex < legs.Count() - 1)
			{
				var nextLeg = legs[iIndex + 1];
				if (nextLeg.ElemType == ShapeModes.Slope | (nextLeg.ElemType == ShapeModes.Straight & oComp.ElemType == ShapeModes.Slope))
				{
					iLegAngle = oDraw.GetAngleBetweenLegs(oComp, nextLeg, legs, sPlane);
					bShowAcuteBendRadius = false;
					if (iLegAngle > 90 & iLegAngle < 270 & iLegAngle != 180) bShowAcuteBendRadius = true;
					if (oComp.Length == 0 | nextLeg.Length == 0) bShowAcuteBendRadius = false;
					if (bShowAcuteBendRadius)
					{
						// For the next leg, both angles point from start to end, the reverse of
						// the backward pass.
						iAng1 = oDraw.GetAngle(oComp.Coords.GetStart(), oComp.Coords.GetEnd(), sPlane);
						iAng2 = oDraw.GetAngle(nextLeg.Coords.GetStart(), nextLeg.Coords.GetEnd(), sPlane);
						var ptTangentCutLocation = new Point();
						ptArcMidpoint = new Point();
						try {
							FindPointOnLinesTangentToCircleOfGivenRadius(oComp, nextLeg, ref ptEnd, ref ptTangentCutLocation, ref ptArcMidpoint, sPlane, dInsideRadius, iAng1, iAng2, oDraw, ref dir, ref iSweepAngle);
							oDraw.DrawRadius(ptTangentCutLocation, ptEnd, ptArcMidpoint, (int)System.Math.Round(Convert.SymArith(iSweepAngle / 2.0, 1.0)), dInsideRadius, dir, color, PenWidth, sPlane, sPlane, true);
						}
						catch (System.ArgumentOutOfRangeException)
						{
						}
						ptTangentCutLocation = null;
						ptArcMidpoint = null;
					}
				}
			}
		}

		/// <summary>
		/// Collects the four coordinates whose type is Position in upper case followed by EP1 to
		/// EP4 (for example, "left" becomes LEFTEP1). If duplicates exist, the last one found is
		/// used.
		/// </summary>
		private void DrawNewEndPrep(ref ShapeComponent Comp, ref string Position, ref ShapeGraphics oDraw, ref int Color, ref int PenWidth)
		{
			Point ep1 = null;
			Point ep2 = null;
			Point ep3 = null;
			Point ep4 = null;
			foreach (ShapeCoordinate Coord in Comp.Coords) {
				string coordType = Coord.CoordType;
				if (coordType == Position.ToUpper() + "EP1")
					ep1 = Coord.Point;
				else if (coordType == Position.ToUpper() + "EP2")
					ep2 = Coord.Point;
				else if (coordType == Position.ToUpper() + "EP3")
					ep3 = Coord.Point;
				else if (coordType == Position.ToUpper() + "EP4")
					ep4 = Coord.Point;
			}
			// TestAssert is always true, so each test simply returns without drawing when any one
			// of the four points is missing.
			bool TestAssert = true;
			if (TestAssert == (ep1 == null))
				return;
			if (TestAssert == (ep2 == null))
				return;
			if (TestAssert == (ep3 == null))
				return;
			if (TestAssert == (ep4 == null))
				return;

			// The four points are joined in order and back to the first, giving a closed outline
			// drawn from X and Y alone, whatever the plane.
			oDraw.DrawLine(ep1.X, ep1.Y, ep2.X, ep2.Y, Color, PenWidth, "");
			oDraw.DrawLine(ep2.X, ep2.Y, ep3.X, ep3.Y, Color, PenWidth, "");
			oDraw.DrawLine(ep3.X, ep3.Y, ep4.X, ep4.Y, Color, PenWidth, "");
			oDraw.DrawLine(ep4.X, ep4.Y, ep1.X, ep1.Y, Color, PenWidth, "");
		}
	}
}

/*
 * Bend geometry and drawing helpers for the shape: hit-testing and highlighting wrappers, spiral
 * side-view drawing, angle classification, and the line and circle algebra that fits a bend arc
 * between two straight legs. Every hit-test wrapper builds a new ShapeGraphics, sets its device
 * context, size and grid scale from the caller's arguments, and delegates, so no graphics state is
 * kept between calls. The bend-fitting path starts in FindCenterAndTangentPointsNoVertical, which
 * calls ExtractedCalculateAngles, then FillInOffsetValues for both legs, then solves for the
 * centre and tangent point, and ends in FindArcMidPoint. All plane-dependent helpers accept only
 * the exact strings "XY", "XZ" and "YZ"; the isometric spellings throw NotImplementedException,
 * and any other string leaves the outputs untouched.
 */
using System;
using welvaLix.PC.Shape;
using welvaLix.PC.Common;
using welvaLix.PC.Common.BarSize;
using welvaLix.PC.Common.BarSize.Collections;
using welvaLix.PC.Framework;
using welvaLix.Framework.Localization;
using welvaLix.PC.Shape.Collections;
using welvaLix.PC.Shape.Graphics;
using welvaLix.PC.Shape.Validation;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace welvaLix.PC.Shape
{
	public partial class Shape : _Shape, IShapeCreateModify, IDisposable
	{
		[Obsolete("This function is not used because we are using the FinalValidation boolean to specify that the entire shape is being validated.")]
		public int ValidateShape(string sMatTypeID, int iSzKey, int iGrdKey, int iCtgKey, string sUMS, string sUML, string sTCP, int iSmHook, int iBldgCodeKey, bool bFinalValidation = false)
		{
			// Stays zero unless one of the catch blocks below replaces it with a return code.
			int functionReturnValue = default;
			Shape oShape = this;
			welvaLixShapeValidation oValidator = new welvaLixShapeValidation(ref oShape, m_Local, ref m_BarSizeData);

			try
			{
				//Prepping the variables so that they are sanitized
				sMatTypeID = Strings.UCase(Conversions.ToString(Utilities.vTStr(sMatTypeID)));
				iSzKey = (int)Utilities.vIntKey(iSzKey);
				iGrdKey = (int)Utilities.vIntKey(iGrdKey);
				iCtgKey = (int)Utilities.vIntKey(iCtgKey);
				sUMS = Strings.UCase(Conversions.ToString(Utilities.vTStr(sUMS)));
				sUML = Strings.UCase(Conversions.ToString(Utilities.vTStr(sUML)));
				sTCP = Strings.UCase(Conversions.ToString(Utilities.vTStr(sTCP)));
				iSmHook = Utilities.vInt(iSmHook);
				iBldgCodeKey = (int)Utilities.vIntKey(iBldgCodeKey);
			}
			catch (RuleViolatedException rvex)
			{
				// A RuleViolatedException carries its own return code; each other exception type
				// below maps to a fixed general code instead.
				ProjectData.SetProjectError(rvex);
				RuleViolatedException rvx = rvex;
				functionReturnValue = (int)rvx.ReturnCode;
				ProjectData.ClearProjectError();
			}
			catch (ArgumentNullException anex)
			{
				ProjectData.SetProjectError(anex);
				ArgumentNullException anx = anex;
				functionReturnValue = (int)ShapeReturnCode.GeneralArgumentNull;
				ProjectData.ClearProjectError();
			}
			catch (ArgumentOutOfRangeException aoex)
			{
				ProjectData.SetProjectError(aoex);
				ArgumentOutOfRangeException aox = aoex;
				functionReturnValue = (int)ShapeReturnCode.GeneralArgumentOutOfRange;
				ProjectData.ClearProjectError();
			}
			catch (ApplicationException apex)
			{
				ProjectData.SetProjectError(apex);
				ApplicationException apx = apex;
				functionReturnValue = (int)ShapeReturnCode.GeneralFailure;
				ProjectData.ClearProjectError();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception x = ex;
				functionReturnValue = (int)ShapeReturnCode.GeneralFailure;
				ProjectData.ClearProjectError();
			}
			finally
			{
			}

			return functionReturnValue;
		}

		public string HighLightLeg(int intContext, string sPlane, welvaLix.PC.Shape.Graphics.Point pt, int intHeight, int intWidth, int dwgScale, ref bool bHighLightLeg, ref bool bHighLightWitness, ref bool bHighLightText)
		{
			// When IsOnTheFly is set nothing is drawn and the empty string is returned.
			if (!IsOnTheFly)
			{
				welvaLix.PC.Shape.Graphics.ShapeGraphics highLigher = new welvaLix.PC.Shape.Graphics.ShapeGraphics();

				highLigher.DeviceContext = intContext;
				highLigher.Height = intHeight;
				highLigher.Width = intWidth;
				highLigher.GridScale = dwgScale;
				// Only this wrapper passes the shape's Camera on; the PointIsOn* wrappers below
				// leave it unset.
				highLigher.Camera = Camera;
				// The three ref flags are passed straight through, so whatever ShapeGraphics sets
				// in them reaches the caller.
				return highLigher.HighLightLeg(Components, Rules, sPlane, pt, ref bHighLightLeg, ref bHighLightWitness, ref bHighLightText);
			}

			return "";
		}

		#region IShapeCreateModify Members

		bool IShapeCreateModify.PointIsOnLine(int intContext, string sPlane, int intHeight, int intWidth, int dwgScale, welvaLix.PC.Shape.Graphics.Point stPt, welvaLix.PC.Shape.Graphics.Point endPt, welvaLix.PC.Shape.Graphics.Point pt)
		{
			welvaLix.PC.Shape.Graphics.ShapeGraphics oGraphics = new welvaLix.PC.Shape.Graphics.ShapeGraphics();
			oGraphics.DeviceContext = intContext;
			oGraphics.Height = intHeight;
			oGraphics.Width = intWidth;
			oGraphics.GridScale = dwgScale;

			return oGraphics.PointIsOnLine(stPt, endPt, pt, sPlane);
		}

		bool IShapeCreateModify.PointIsOnHook135Or180(int intContext, string sPlane, int intHeight, int intWidth, int dwgScale, welvaLix.PC.Shape.Graphics.Point CenterPt, welvaLix.PC.Shape.Graphics.Point StartPt, welvaLix.PC.Shape.Graphics.Point EndPt, welvaLix.PC.Shape.Graphics.Point StartPt2, welvaLix.PC.Shape.Graphics.Point EndPt2, double DwgArcRadius, welvaLix.PC.Shape.Graphics.DirectionConstants Direction, welvaLix.PC.Shape.Graphics.Point pt, string WitnessPlane)
		{
			welvaLix.PC.Shape.Graphics.ShapeGraphics oGraphics = new welvaLix.PC.Shape.Graphics.ShapeGraphics();
			oGraphics.DeviceContext = intContext;
			oGraphics.Height = intHeight;
			oGraphics.Width = intWidth;
			oGraphics.GridScale = dwgScale;

			return oGraphics.PointIsOnHook135Or180(CenterPt, StartPt, EndPt, StartPt2, EndPt2, DwgArcRadius, Direction, pt, WitnessPlane, sPlane);
		}

		bool IShapeCreateModify.PointIsOnRadius(int intContext, string sPlane, int intHeight, int intWidth, int dwgScale, welvaLix.PC.Shape.Graphics.Point CenterPt, welvaLix.PC.Shape.Graphics.Point StartPt, welvaLix.PC.Shape.Graphics.Point EndPt, double DwgArcRadius, welvaLix.PC.Shape.Graphics.DirectionConstants Direction, welvaLix.PC.Shape.Graphics.Point pt, string WitnessPlane)
		{
			welvaLix.PC.Shape.Graphics.ShapeGraphics oGraphics = new welvaLix.PC.Shape.Graphics.ShapeGraphics();
			oGraphics.DeviceContext = intContext;
			oGraphics.Height = intHeight;
			oGraphics.Width = intWidth;
			oGraphics.GridScale = dwgScale;

			return oGraphics.PointIsOnRadius(CenterPt, StartPt, EndPt, DwgArcRadius, Direction, pt, WitnessPlane, sPlane);
		}

		bool IShapeCreateModify.PointIsOnT3(int intContext, string sPlane, int intHeight, int intWidth, int dwgScale, welvaLix.PC.Shape.Graphics.Point CenterPt, welvaLix.PC.Shape.Graphics.Point StartPt, welvaLix.PC.Shape.Graphics.Point EndPt, welvaLix.PC.Shape.Graphics.Point CenterPt2, welvaLix.PC.Shape.Graphics.Point StartPt2, welvaLix.PC.Shape.Graphics.Point EndPt2, double DwgArcRadius, welvaLix.PC.Shape.Graphics.DirectionConstants Direction, welvaLix.PC.Shape.Graphics.Point pt, string WitnessPlane)
		{
			welvaLix.PC.Shape.Graphics.ShapeGraphics oGraphics = new welvaLix.PC.Shape.Graphics.ShapeGraphics();
			oGraphics.DeviceContext = intContext;
			oGraphics.Height = intHeight;
			oGraphics.Width = intWidth;
			oGraphics.GridScale = dwgScale;

			return oGraphics.PointIsOnT3(CenterPt, StartPt, EndPt, CenterPt2, StartPt2, EndPt2, DwgArcRadius, Direction, pt, WitnessPlane, sPlane);
		}

		bool IShapeCreateModify.PointIsOnUBar(int intContext, string sPlane, int intHeight, int intWidth, int dwgScale, welvaLix.PC.Shape.Graphics.Point CenterPt, welvaLix.PC.Shape.Graphics.Point StartPt, welvaLix.PC.Shape.Graphics.Point EndPt, welvaLix.PC.Shape.Graphics.Point StartPt2, welvaLix.PC.Shape.Graphics.Point EndPt2, double DwgArcRadius, welvaLix.PC.Shape.Graphics.DirectionConstants Direction, welvaLix.PC.Shape.Graphics.Point pt, string WitnessPlane)
		{
			welvaLix.PC.Shape.Graphics.ShapeGraphics oGraphics = new welvaLix.PC.Shape.Graphics.ShapeGraphics();
			oGraphics.DeviceContext = intContext;
			oGraphics.Height = intHeight;
			oGraphics.Width = intWidth;
			oGraphics.GridScale = dwgScale;

			// Argument order here differs from this method's parameter list: StartPt2 is passed
			// before EndPt, and EndPt2 last.
			return oGraphics.PointIsOnUBar(CenterPt, StartPt, StartPt2, EndPt, EndPt2, DwgArcRadius, Direction, pt, WitnessPlane, sPlane);
		}

		bool IShapeCreateModify.PointIsOnFFIOBar(int intContext, string sPlane, int intHeight, int intWidth, int dwgScale, welvaLix.PC.Shape.Graphics.Point StartPt, welvaLix.PC.Shape.Graphics.Point pt)
		{
			welvaLix.PC.Shape.Graphics.ShapeGraphics oGraphics = new welvaLix.PC.Shape.Graphics.ShapeGraphics();
			oGraphics.DeviceContext = intContext;
			oGraphics.Height = intHeight;
			oGraphics.Width = intWidth;
			oGraphics.GridScale = dwgScale;

			return oGraphics.PointIsOnFFIOBar(StartPt, pt);
		}

		#endregion

		/// <summary>
		/// Alternates between the two values: TopY gives BottomY, and every other value, including
		/// BottomY, gives TopY. The comparison is exact on doubles, so a CurrentY only close to
		/// TopY yields TopY.
		/// </summary>
		private double GetNextYValue(double TopY, double BottomY, double CurrentY)
		{
			if (CurrentY == TopY)
			{
				return BottomY;
			}
			else 
			{
				return TopY;
			}
		}

		private void DrawCommonSpiral(ShapeComponent oComp, int color, welvaLix.PC.Shape.Graphics.ShapeGraphics oDraw, ref int PenWidth)
		{
			int i = 0;
			PointCollection tmpCol = oDraw.GetCommonSpiralPoints(oComp);
			welvaLix.PC.Shape.Graphics.Point tmpPt = null;
			welvaLix.PC.Shape.Graphics.Point tmpPt2 = null;

			tmpPt = null;
			tmpPt2 = null;

			// The upper bound is Count - 2 so that every pass can read point i+1; with zero or one
			// point the bound is negative and nothing is drawn.
			var loopTo = tmpCol.Count() - 2;

			for (i = 0; i <= loopTo; i++)
			{
				tmpPt = tmpCol[i];
				tmpPt2 = tmpCol[i + 1];
				// Each segment joins two consecutive points, so n points give n-1 line segments.
				oDraw.DrawLine(tmpPt.X, tmpPt.Y, tmpPt2.X, tmpPt2.Y, color, PenWidth, "");
			}
			
			tmpCol = null;
		}

		private void DrawRoundSpiralSideView(string sPlane, ShapeComponent oComp, int color, welvaLix.PC.Shape.Graphics.ShapeGraphics oDraw, ref int PenWidth)
		{
			welvaLix.PC.Shape.Graphics.Point temp = new welvaLix.PC.Shape.Graphics.Point(0, 0, 0);
			welvaLix.PC.Shape.Graphics.Point tempPt = new welvaLix.PC.Shape.Graphics.Point(0, 0, 0);
			welvaLix.PC.Shape.Graphics.Point cenPt = default;
			int i = 0;
			welvaLix.PC.Shape.Graphics.Point tmpPt = new welvaLix.PC.Shape.Graphics.Point(0, 0, 0);
			welvaLix.PC.Shape.Graphics.DirectionConstants direction = default;
			double rad = 0, radDelta = 0;
			
			cenPt = new welvaLix.PC.Shape.Graphics.Point(oComp.Coords.GetCenter());

			rad = 0;
			radDelta = 0;
			i = 0;
			int tmpPenWidth = PenWidth;

			// The arc radius sets the size of the outer half-turn; a zero radius falls back to 40.
			rad = oComp.DwgArcRadius;
			if (rad == 0)
			{
				rad = 40;
			}

			// Each later half-turn is 7.5 percent of the starting radius smaller, so 40 gives a
			// step of 3 and radii of 40, 37, 34, 31 and 28.
			radDelta = rad * 0.075;

			//Handling transformations of start and end points to always build both sides of the spiral identical
			string tmpStr = Strings.UCase(sPlane);

			// SR and SL are mirror images: the start and end offsets swap sides on X and the sweep
			// direction flips, so both views draw the same spiral.
			if (Operators.CompareString(tmpStr, "SR", false) == 0)
			{
				temp.X = 1;
				tempPt.X = -1;
				direction = DirectionConstants.CounterClockwise;
			}
			else if (Operators.CompareString(tmpStr, "SL", false) == 0)
			{
				temp.X = -1;
				tempPt.X = 1;
				direction = DirectionConstants.Clockwise;
			}

			// In the side view the centre's Z depth is drawn as the horizontal X coordinate.
			cenPt.X = cenPt.Z;
			// Both offsets are unit vectors along X, so scaling to rad and adding the centre puts
			// start and end on opposite sides of it, one radius away.
			temp.ScaleToLength(rad);
			tempPt.ScaleToLength(rad);
			temp.Plus(cenPt);
			tempPt.Plus(cenPt);

			//Drawing the spiral
			oDraw.DrawRadius(cenPt, temp, tempPt, 180, rad, direction, color, tmpPenWidth, "XY", "XY", true);

			var loopTo = 4;

			for (i = 1; i <= loopTo; i++)
			{
				rad -= radDelta;
				// These three copies swap the ends, so the previous end becomes the new start and
				// the next half-turn carries on from where the last one finished.
				tmpPt.Copy(tempPt);
				tempPt.Copy(temp);
				temp.Copy(tmpPt);
				// This leaves the vector from the new start back to the previous start, that is,
				// across the previous diameter.
				tempPt.Minus(temp);
				tempPt.ScaleToLength(rad * 2);
				cenPt.Copy(tempPt);
				// The centre is half of that diameter vector, so after both additions it sits
				// midway between the new start and the new end.
				cenPt.ScaleToLength(rad);
				tempPt.Plus(temp);
				cenPt.Plus(temp);

				// Only the first inner half-turn keeps the full pen width; the rest use half of
				// it, truncated, so a width of 3 becomes 1.
				if (i < 2)
				{ tmpPenWidth = PenWidth; }
				else 
				{ tmpPenWidth = (int)(PenWidth / 2d); }

				oDraw.DrawRadius(cenPt, temp, tempPt, 180, rad, direction, color, tmpPenWidth, "XY", "XY", true);
			}

			temp = null;
			tempPt = null;
			cenPt = null;
			tmpPt = null;
		}

		private void DrawRectSpiralSideView(string sPlane, ShapeComponent oComp, int color, welvaLix.PC.Shape.Graphics.ShapeGraphics oDraw, ref int PenWidth)
		{
			welvaLix.PC.Shape.Graphics.Point temp = new welvaLix.PC.Shape.Graphics.Point(0, 0, 0);
			welvaLix.PC.Shape.Graphics.Point tempPt = new welvaLix.PC.Shape.Graphics.Point(0, 0, 0);
			welvaLix.PC.Shape.Graphics.Point tempPt2 = new welvaLix.PC.Shape.Graphics.Point(0, 0, 0);
			int i = 0;
			double dist = 0, distDelta = 0;
			int direction = 0;

			int tmpPenWidth = PenWidth;

			// The side of the rectangular spiral comes from the component's extent in Z; an extent
			// of 2 or less falls back to 80.
			dist = Math.Abs(oComp.Coords.GetStart().Z - oComp.Coords.GetEnd().Z);
			if (dist <= 2)
			{
				dist = 80;
			}

			// The step is 7.5 percent of the starting side, so 80 shrinks by 6 at each step.
			distDelta = dist * 0.075;

			//Handling transformations of start and end points to always build both sides of the spiral identical
			string tmpStr = Strings.UCase(sPlane);

			// SR starts at the negated start Z and runs first toward -X, turning by +90 degrees;
			// SL mirrors both, so the two side views match.
			if (Operators.CompareString(tmpStr, "SR", false) == 0)
			{
				temp.X = -oComp.Coords.GetStart().Z;
				temp.Y = oComp.Coords.GetStart().Y;
				tempPt.X = -1;
				tempPt.Y = 0;
				direction = 1;
			}
			else if (Operators.CompareString(tmpStr, "SL", false) == 0)
			{
				temp.X = oComp.Coords.GetStart().Z;
				temp.Y = oComp.Coords.GetStart().Y;
				tempPt.X = 1;
				tempPt.Y = 0;
				direction = -1;
			}

			// The first side is always drawn with width 2, whatever PenWidth is.
			tmpPenWidth = 2;

			tempPt.ScaleToLength(dist);
			tempPt.Plus(temp);

			oDraw.DrawLine(temp.X, temp.Y, tempPt.X, tempPt.Y, color, tmpPenWidth, "XY");

			var loopTo = 9;

			for (i = 1; i <= loopTo; i++)
			{
				// The side shrinks only before segments 3, 5, 7 and 9, so the sides come in pairs:
				// with 80 the lengths are 80, 80, 80, 74, 74, 68, 68, 62, 62, 56.
				switch (i)
				{
					case 3:
					case 5:
					case 7:
					case 9:
						{
							dist -= distDelta;
							break;
						}
				}

				// The next side runs along the previous side's direction turned by 90 degrees,
				// starting at the previous side's end.
				tempPt2.Copy(tempPt);
				tempPt2.Minus(temp);
				tempPt2.ScaleToLength(dist);
				tempPt2.Rotate(90 * direction, "XY");
				temp.Copy(tempPt);
				tempPt.Copy(tempPt2);
				tempPt.Plus(temp);

				// Segments 1 to 3 keep the full pen width and segments 4 to 9 use half of it,
				// truncated.
				if (i < 4) { tmpPenWidth = PenWidth; }
				else { tmpPenWidth = (int)(PenWidth / 2d); }

				oDraw.DrawLine(temp.X, temp.Y, tempPt.X, tempPt.Y, color, tmpPenWidth, "XY");
			}

			temp = null;
			tempPt = null;
			tempPt2 = null;
		}

		/// <summary>
		/// The four quadrant tests use open intervals, so 0, 90, 180, 270 and 360 fall only into
		/// the boundary tests below, and angles outside 0 to 360 match none of these.
		/// </summary>
		private bool FirstQuadrant(double ang)
		{
			if (ang > 0 & ang < 90)
			{ return true; }
			return false;
		}

		private bool SecondQuadrant(double ang)
		{
			if (ang > 90 & ang < 180)
			{ return true; }
			return false;
		}

		private bool ThirdQuadrant(double ang)
		{
			if (ang > 180 & ang < 270)
			{ return true; }
			return false;
		}

		private bool FourthQuadrant(double ang)
		{
			if (ang > 270 & ang < 360)
			{ return true; }
			return false;
		}

		/// <summary>
		/// Both 0 and 360 count as this boundary, so callers need not normalise a full turn.
		/// </summary>
		private bool FirstFourthQuadrantBoundary(double ang)
		{
			if (ang == 0 | ang == 360)
			{ return true; }
			return false;
		}

		private bool FirstSecondQuadrantBoundary(double ang)
		{
			if (ang == 90)
			{ return true; }
			return false;
		}

		private bool SecondThirdQuadrantBoundary(double ang)
		{
			if (ang == 180)
			{ return true; }
			return false;
		}

		private bool ThirdFourthQuadrantBoundary(double ang)
		{
			if (ang == 270)
			{ return true; }
			return false;
		}

		/// <summary>
		/// Returns a boolean specifying whether the angle is between two other angles.
		/// </summary>
		private bool AngleIsBetween(int iAng1, int iAng2, int iAng3)
		{
			// When the two bounds differ by less than 180 the test is for the arc strictly between
			// them; otherwise it is for the wrap-around arc through 0. For bounds 350 and 10,
			// angle 5 is between and 180 is not.
			if (iAng1 > iAng2 && checked(iAng1 - iAng2) < 180)
			{
				if (iAng3 > iAng2 && iAng3 < iAng1)
				{ return true; }
			}
			else if (iAng1 > iAng2)
			{
				// A difference of exactly 180 lands in this wrap-around branch.
				if (iAng3 < iAng2 || iAng3 > iAng1)
				{ return true; }
			}
			else if (iAng2 > iAng1 && checked(iAng2 - iAng1) < 180)
			{
				if (iAng3 > iAng1 && iAng3 < iAng2)
				{ return true; }
			}
			else if (iAng2 > iAng1)
			{
				if (iAng3 < iAng1 || iAng3 > iAng2)
				{ return true; }
			}
			// Equal bounds match no branch and always give false, as do angles equal to either
			// bound.
			return false;
		}

		/// <summary>
		/// Solves for the x values where the line y = m*x + b crosses the circle of radius r about
		/// (cenX, cenY), by putting the line into the circle equation and using the quadratic
		/// formula. For m = 0, b = 0, centre (0, 0) and r = 5 the roots are 5 and -5.
		/// </summary>
		private void CalcAcuteAngleTestPoint(double m, double b, double cenX, double cenY, double r, ref double retX1, ref double retX2)
		{
			string err = "";
			
			// The plus root goes to retX1; a line that misses the circle makes the square root
			// NaN, and the check below then throws.
			retX1 = (-(2 * m * b - 2 * cenX - 2 * m * cenY) + Math.Sqrt(Math.Pow(2 * m * b - 2 * cenX - 2 * m * cenY, 2) - 4 * (1 + Math.Pow(m, 2)) * (Math.Pow(cenX, 2) + Math.Pow(cenY, 2) + Math.Pow(b, 2) - Math.Pow(r, 2) - 2 * b * cenY))) / (2 * (1 + Math.Pow(m, 2)));
			if (double.IsInfinity(retX1) || double.IsNaN(retX1) || double.IsNegativeInfinity(retX1) || double.IsPositiveInfinity(retX1))
			{
				if (m_Local != null)
				{
					// The message text comes from localisation entry 4130 when a localiser is set,
					// and from the fixed English text otherwise.
					err = m_Local.GetLocalMessage(4130, "", "", "", "", "", "");
				}
				else
				{
					err = "An infinite, or not-a-number value cannot be handled when trying to calculate acute angle points.";
				}
				throw new ArithmeticException(err);
			}

			// Same formula with the minus root. If the first root already failed, retX2 is never
			// written.
			retX2 = (-(2 * m * b - 2 * cenX - 2 * m * cenY) - Math.Sqrt(Math.Pow(2 * m * b - 2 * cenX - 2 * m * cenY, 2) - 4 * (1 + Math.Pow(m, 2)) * (Math.Pow(cenX, 2) + Math.Pow(cenY, 2) + Math.Pow(b, 2) - Math.Pow(r, 2) - 2 * b * cenY))) / (2 * (1 + Math.Pow(m, 2)));
			if (double.IsInfinity(retX2) || double.IsNaN(retX2) || double.IsNegativeInfinity(retX2) || double.IsPositiveInfinity(retX2))
			{
				if (m_Local != null)
				{
					err = m_Local.GetLocalMessage(4130, "", "", "", "", "", "");
				}
				else
				{
					err = "An infinite, or not-a-number value cannot be handled when trying to calculate acute angle points.";
				}
				throw new ArithmeticException(err);
			}
		}

		/// <summary>
		/// Used when the perpendicular to line1 is vertical: the tangent point then takes the
		/// plane's first coordinate from the centre and the second from line1's start.
		/// </summary>
		private void FindTangentPointWhenInverseSlopeOfLine1IsVertical(ref welvaLix.PC.Shape.Graphics.Point ptLine1, welvaLix.PC.Shape.Graphics.Point cenPt, ShapeComponent line1, string sPlane)
		{
			string tmpStr = sPlane;

			// Plane names are compared exactly and case-sensitively, so "xy" matches none of these
			// branches and leaves the point as it was.
			if (Operators.CompareString(tmpStr, "XY", false) == 0)
			{
				ptLine1.X = cenPt.X;
				ptLine1.Y = line1.Coords.GetStart().Y;
			}
			else if (Operators.CompareString(tmpStr, "XZ", false) == 0)
			{
				ptLine1.X = cenPt.X;
				ptLine1.Z = line1.Coords.GetStart().Z;
			}
			else if (Operators.CompareString(tmpStr, "YZ", false) == 0)
			{
				// In the YZ plane Z is the first coordinate, so the centre supplies Z and line1
				// supplies Y.
				ptLine1.Z = cenPt.Z;
				ptLine1.Y = line1.Coords.GetStart().Y;
			}
			else if (Operators.CompareString(tmpStr, "ISO", false) == 0 ||
					 Operators.CompareString(tmpStr, "Iso", false) == 0 ||
					 Operators.CompareString(tmpStr, "IS", false) == 0 ||
					 Operators.CompareString(tmpStr, "Is", false) == 0)
			{
				throw new NotImplementedException("Isometric acute angle bending is not yet implemented");
			}
		}

		/// <summary>
		/// Places the arc mid point one radius from the centre, in the direction opposite the given
		/// angle, so it lies on the side of the arc that faces the corner.
		/// </summary>
		private void FindArcMidPoint(welvaLix.PC.Shape.Graphics.Point cenPt, double rad, int ang, ref welvaLix.PC.Shape.Graphics.Point arcMidPt, string sPlane)
		{
			// Adding 180 turns the bisector direction around; for example 45 becomes 225.
			ang = checked(ang + 180);

			// The point starts as a copy of the centre, so the plane's out-of-plane coordinate is
			// kept.
			arcMidPt.Copy(cenPt);
			string tmpStr = sPlane;

			if (Operators.CompareString(tmpStr, "XY", false) == 0)
			{
				arcMidPt.X += rad * Convert.Cos(Convert.DegreesToRadians(ang));
				arcMidPt.Y += rad * Convert.Sin(Convert.DegreesToRadians(ang));
			}
			else if (Operators.CompareString(tmpStr, "XZ", false) == 0)
			{
				arcMidPt.X += rad * Convert.Cos(Convert.DegreesToRadians(ang));
				arcMidPt.Z += rad * Convert.Sin(Convert.DegreesToRadians(ang));
			}
			else if (Operators.CompareString(tmpStr, "YZ", false) == 0)
			{
				arcMidPt.Z += rad * Convert.Cos(Convert.DegreesToRadians(ang));
				arcMidPt.Y += rad * Convert.Sin(Convert.DegreesToRadians(ang));
			}
			else if (Operators.CompareString(tmpStr, "ISO", false) == 0 ||
					 Operators.CompareString(tmpStr, "Iso", false) == 0 ||
					 Operators.CompareString(tmpStr, "IS", false) == 0 ||
					 Operators.CompareString(tmpStr, "Is", false) == 0)
			{
				throw new NotImplementedException("Isometric acute angle bending is not yet implemented");
			}
		}

		/// <summary>
		/// Gives the intercept of a line with slope m through the point that is r away from
		/// originalPt at the given angle, that is, a parallel line offset by r.
		/// </summary>
		private void FillInOffsetValues(welvaLix.PC.Shape.Graphics.Point originalPt, double m, double r, int ang, string splane, ref double ob)
		{
			string tmpStr = splane;

			if (Operators.CompareString(tmpStr, "XY", false) == 0)
			{
				// Intercept of y = m*x + ob through the offset point: ob is the offset y minus m
				// times the offset x.
				ob = originalPt.Y + r * Convert.Sin(Convert.DegreesToRadians(ang)) - m * (originalPt.X + r * Convert.Cos(Convert.DegreesToRadians(ang)));
			}
			else if (Operators.CompareString(tmpStr, "XZ", false) == 0)
			{
				ob = originalPt.Z + r * Convert.Sin(Convert.DegreesToRadians(ang)) - m * (originalPt.X + r * Convert.Cos(Convert.DegreesToRadians(ang)));
			}
			else if (Operators.CompareString(tmpStr, "YZ", false) == 0)
			{
				// YZ uses the same mapping as FindArcMidPoint, Z horizontal and Y vertical.
				ob = originalPt.Y + r * Convert.Sin(Convert.DegreesToRadians(ang)) - m * (originalPt.Z + r * Convert.Cos(Convert.DegreesToRadians(ang)));
			}
			else if (Operators.CompareString(tmpStr, "ISO", false) == 0 ||
					 Operators.CompareString(tmpStr, "Iso", false) == 0 ||
					 Operators.CompareString(tmpStr, "IS", false) == 0 ||
					 Operators.CompareString(tmpStr, "Is", false) == 0)
			{
				throw new NotImplementedException("Isometric acute angle bending is not yet implemented.");
			}
		}

		/// <summary>
		/// Measures from the corner point ptLine1 to the far end of each leg, in degrees, then
		/// derives the bisector angle and the sweep.
		/// </summary>
		private void ExtractedCalculateAngles(ref int tmpAng1, ref int tmpAng2, ref int tmpAng3, ref int sweepAngle, welvaLix.PC.Shape.Graphics.Point ptLine1, ShapeComponent line1, ShapeComponent line2, string sPlane, welvaLix.PC.Shape.Graphics.ShapeGraphics oDraw)
		{
			//Do not calculate the angle from any given vertex to itself
			if (!ptLine1.Equals(line1.Coords.GetStart()))
			{
				// When ptLine1 is not line1's start, line1's start and line2's end are taken as
				// the far ends; otherwise line1's end and line2's start are used.
				tmpAng1 = oDraw.GetAngle(ptLine1, line1.Coords.GetStart(), sPlane);
				tmpAng2 = oDraw.GetAngle(ptLine1, line2.Coords.GetEnd(), sPlane);
			}
			else
			{
				tmpAng1 = oDraw.GetAngle(ptLine1, line1.Coords.GetEnd(), sPlane);
				tmpAng2 = oDraw.GetAngle(ptLine1, line2.Coords.GetStart(), sPlane);
			}

			//Reduce unnecessary rotations (ie instead of rotating 270 degrees counterclockwise, rotate 90 degrees clockwise)
			if (tmpAng1 > tmpAng2)
			{
				if (checked(tmpAng1 - tmpAng2) > 90)
				{
					tmpAng2 = checked(tmpAng2 + 360);
				}
			}
			else if (checked(tmpAng2 - tmpAng1) > 90)
			{
				tmpAng2 = checked(tmpAng2 - 360);
			}

			// The bisector is the mean of the two angles, passed through SymArith with 1 and then
			// rounded to a whole degree; checked arithmetic throws on overflow.
			tmpAng3 = checked((int)Math.Round(Convert.SymArith((tmpAng1 + tmpAng2) / 2d, 1)));
			sweepAngle = checked((int)(Math.Abs(tmpAng1 - tmpAng2) + 90d));
		}

		/// <summary>
		/// Fits an arc of radius rad tangent to both legs. Each leg is offset by rad toward the
		/// inside of the corner, the centre is where the two offset lines meet, and the tangent
		/// point on line1 is the foot of the perpendicular from that centre. cenPt is written
		/// through its fields, so the caller's object receives the centre.
		/// </summary>
		private void FindCenterAndTangentPointsNoVertical(ShapeComponent line1, ShapeComponent line2, ref welvaLix.PC.Shape.Graphics.Point ptLine1, welvaLix.PC.Shape.Graphics.Point cenPt, ref welvaLix.PC.Shape.Graphics.Point arcMidPt, string sPlane, double rad, welvaLix.PC.Shape.Graphics.ShapeGraphics oDraw, double m1, double m2, double b1, double b2, ref welvaLix.PC.Shape.Graphics.DirectionConstants dir, ref int sweepAngle)
		{
			double b = 0, a = 0, q = 0, p = 0, m = 0;
			int tmpAng1 = 0, tmpAng2 = 0, tmpAng3 = 0;

			ExtractedCalculateAngles(ref tmpAng1, ref tmpAng2, ref tmpAng3, ref sweepAngle, ptLine1, line1, line2, sPlane, oDraw);

			//All angles will sweep Clockwise except if the Start Angle is greater than the End Angle (>180).
			if (tmpAng1 > tmpAng3)
			{
				dir = DirectionConstants.CounterClockwise;
				FillInOffsetValues(ptLine1, m1, rad, tmpAng1 - 90, sPlane, ref b);
				FillInOffsetValues(ptLine1, m2, rad, tmpAng2 + 90, sPlane, ref a);
			}
			else //Clockwise sweep
			{
				dir = DirectionConstants.Clockwise;
				FillInOffsetValues(ptLine1, m1, rad, tmpAng1 + 90, sPlane, ref b);
				FillInOffsetValues(ptLine1, m2, rad, tmpAng2 - 90, sPlane, ref a);
			}

			//Calculate the Center Point of the bend
			p = (a - b) / (m1 - m2);
			q = m1 * p + b;
			m = m2 * p + a;

			string tmpStr = sPlane;

			if (Operators.CompareString(tmpStr, "XY", false) == 0)
			{
				cenPt.X = p;
				cenPt.Y = q;
			}
			else if (Operators.CompareString(tmpStr, "XZ", false) == 0)
			{
				cenPt.X = p;
				cenPt.Z = q;
			}
			else if (Operators.CompareString(tmpStr, "YZ", false) == 0)
			{
				cenPt.Z = p;
				cenPt.Y = q;
			}
			else if (Operators.CompareString(tmpStr, "ISO", false) == 0 ||
					 Operators.CompareString(tmpStr, "Iso", false) == 0 ||
					 Operators.CompareString(tmpStr, "IS", false) == 0 ||
					 Operators.CompareString(tmpStr, "Is", false) == 0)
			{
				throw new NotImplementedException("Isometric acute angle bending not yet implemented");
			}

			//Find the Line Intercepts
			m = -1 / m1;
			b = q - m * p;

			//Corrects for the calculation where tangent crosses points have
			//the two same coordinates (one being the center coordinate and the other being the line end coordinate)
			if (double.IsInfinity(m))
			{
				FindTangentPointWhenInverseSlopeOfLine1IsVertical(ref ptLine1, cenPt, line1, sPlane);
			}
			else
			{
				// Equating the perpendicular m*x + b with line1, m1*x + b1, gives the tangent
				// point's first coordinate, and line1 then gives its second.
				p = (b1 - b) / (m - m1);
				q = m1 * p + b1;
				m = m * p + b;
				tmpStr = sPlane;

				if (Operators.CompareString(tmpStr, "XY", false) == 0)
				{
					ptLine1.X = p;
					ptLine1.Y = q;
				}
				else if (Operators.CompareString(tmpStr, "XZ", false) == 0)
				{
					ptLine1.X = p;
					ptLine1.Z = q;
				}
				else if (Operators.CompareString(tmpStr, "YZ", false) == 0)
				{
					ptLine1.Z = p;
					ptLine1.Y = q;
				}
				else if (Operators.CompareString(tmpStr, "ISO", false) == 0 ||
						 Operators.CompareString(tmpStr, "Iso", false) == 0 ||
						 Operators.CompareString(tmpStr, "IS", false) == 0 ||
						 Operators.CompareString(tmpStr, "Is", false) == 0)
				{
					throw new NotImplementedException("Isometric acute angle bending not yet implemented");
				}
			}

			//Calculate the Arc Mid Point of the bend  
			FindArcMidPoint(cenPt, rad, tmpAng3, ref arcMidPt, sPlane);
		}
	}
}

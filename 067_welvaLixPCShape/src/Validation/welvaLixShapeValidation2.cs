/*
 * Derives missing geometry for a shape's bent legs: the arc, radius, chord length and chord height
 * of a radial leg from two known values, and the horizontal, vertical or hypotenuse length of a
 * sloped leg from an angle key-in and one known side. The arc methods write their results to ref
 * doubles. On any exception they store a ShapeException on objShape and throw a
 * RuleViolatedException whose text comes from m_Local or an English fallback.
 * SlopeProcessAngleEntry picks one of three slope helpers by which key-in holds an angle; that
 * helper parses the angle, computes the missing side, stores it as an int on the component and
 * display string, and increments iCntP. CalculateSlopeMissingValues covers the Pythagorean case,
 * and IsFirstDisplayLengthLarger compares two display strings as parsed lengths.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using welvaLix.PC.Framework;
using welvaLix.PC.Common.Dimension;
namespace welvaLix.PC.Shape.Validation
{
	public partial class welvaLixShapeValidation
	{
		/// <summary>
		/// Solves radius, arc and sweep from an integer chord length and chord height by iteration,
		/// because the bar correction depends on the sweep it changes. Each pass uses the height
		/// minus the current correction, then sets the correction to the bar times cos(sweep/2). It
		/// stops when two corrections differ by at most 1e-7 or after 100 passes. Returns 1 on
		/// success, 0 with arc and radius zeroed when either input is zero, and -1 when the chord
		/// cannot fit the radius. Example with no bar: chord 8, height 2 gives radius 5, sweep
		/// 2·asin(0.8) ≈ 1.8546 and arc ≈ 9.273 in one pass.
		/// </summary>
		private int CalculateArcComponentsFromChordLengthAndChordHeight(int iChrdLenVal, int iChrdHgtVal, ref double dArcP, ref double dRadP, ref double dBD, string LenLegName, bool GreaterPi)
		{
			int returnValue = 0;
			double dblSweepAngle = 0;
			double dblBar = dBD;
			double dblCorrectedBar = 0;
			double dblPrev = 0;
			// Pass counter that caps the loop at 100.
			int iCnt = 0;

			try
			{
				do
				{
					// The inputs are not changed by the loop, so this exit can only be taken on
					// the first pass.
					if (iChrdHgtVal == 0 | iChrdLenVal == 0)
					{
						dArcP = 0;
						dRadP = 0;
						returnValue = 0;
						return returnValue;
					}

					// Circle through the chord's ends and its mid-height: R = (c² + 4h²) / (8h),
					// with h reduced by the previous pass's bar correction, which is 0 on the
					// first pass.
					dRadP = (System.Math.Pow(iChrdLenVal, 2) + 4 * System.Math.Pow((iChrdHgtVal - dblCorrectedBar), 2)) / (8 * (iChrdHgtVal - dblCorrectedBar));
					double intAsinInput = Utilities.vDbl(iChrdLenVal) / (2 * dRadP);
					// A ratio outside [-1, 1] has no arcsine. Returning -1 leaves dRadP at this
					// pass's value and dArcP as it was before this pass.
					if (intAsinInput < -1 || intAsinInput > 1)
					{
						returnValue = -1;
						return returnValue;
					}
					dblSweepAngle = 2 * Convert.aSin(Utilities.vDbl(iChrdLenVal) / (2 * dRadP));
					dArcP = (dRadP * dblSweepAngle);
					// dblPrev keeps the correction that produced this radius, so the loop test can
					// compare it with the new one.
					dblPrev = dblCorrectedBar;
					// At or past a half circle the bar correction is dropped. dblBar holds it,
					// so the caller's dBD is left as it was.
					if (dblSweepAngle >= 3.141592653589793)
						dblBar = 0;
					dblCorrectedBar = (dblBar * Convert.Cos(dblSweepAngle / 2));
					iCnt = iCnt + 1;
				} while (!((System.Math.Abs(dblPrev - dblCorrectedBar) <= 0.0000001 | iCnt >= 100)));
				// GreaterPi keeps the radius and replaces the sweep with 2π minus it, giving the
				// longer arc on the same chord. Example: sweep 1.8546 becomes 4.4286, and radius 5
				// then gives an arc of ≈ 22.14.
				if (GreaterPi)
				{
					dblSweepAngle = 6.283185307179586 - dblSweepAngle;
					dRadP = dRadP;
					dArcP = (dRadP * dblSweepAngle);
				}
			}

			catch (System.Exception Exc)
			{
				// Any exception in the calculation becomes a RuleViolatedException. The message
				// names the leg only when the component for LenLegName is displayed on screen, and
				// it comes from m_Local when that is set.
				RuleViolatedException excNew;
				string sMessage = "";

				//Trap and note a computation error--catchall--pass up message
				if (!objShape.Components[objShape.Components.IndexOf(LenLegName)].DspOnScrn)
				{
					if (m_Local != null)
					{
						sMessage = m_Local.GetLocalMessage(3921, "", "", "", "", "", "");
					}
					else
					{
						sMessage = "Error in calculating radial bar from arc chord length and chord height for radial bar.";
					}
				}
				else if (m_Local != null)
				{
					sMessage = m_Local.GetLocalMessage(3922, LenLegName, "", "", "", "", "");
				}
				else
				{
					sMessage = "Error in calculating radial bar from chord length and chord height for Leg " + LenLegName + ".";
				}
				excNew = new RuleViolatedException(sMessage);
				// The same text is stored on objShape with the leg name before the throw, so the
				// error can still be read from the shape after the exception is caught.
				objShape.m_ShapeException = new ShapeException(excNew.Message, LenLegName);
				throw excNew;
			}
			// Reached only when the loop and the GreaterPi step finish without an early return.
			return 1;
		}

		/// <summary>
		/// Closed form from the sweep angle θ in radians and the arc length: R = arc/θ, chord =
		/// 2R·sin(θ/2), height = R − R·cos(θ/2) + dBar·cos(θ/2). Example: θ = π/2 and arc 100 give
		/// R ≈ 63.66, chord ≈ 90.03 and height ≈ 18.65 with no bar. Returns 0 on success; failures
		/// are reported as in the chord-height method, with messages 3923 and 3924.
		/// </summary>
		private int CalculateArcComponentsFromSweepAngAndArc(double dSweepAng, int iArcLen, ref double iRadLen, ref double dChrdLenLen, ref double dChrdHgtLen, double dBar, string sLenLegName)
		{
			try
			{
				// An int divided by a double is a double division, so a zero angle yields infinite
				// or NaN outputs rather than an exception.
				iRadLen = iArcLen / dSweepAng;
				dChrdLenLen = 2 * iRadLen * Convert.Sin(dSweepAng / 2);
				double rad = iRadLen * Convert.Cos(dSweepAng / 2);
				// dBar is a value parameter, so zeroing it for sweeps of π or more affects only
				// this calculation.
				if (dSweepAng >= 3.141592653589793)
					dBar = 0;
				// rad is the distance from the centre to the chord, so R − rad is the plain
				// sagitta. The bar term adds the same cos(θ/2) correction that the iterative
				// method uses.
				dChrdHgtLen = iRadLen - rad + (dBar * Convert.Cos(dSweepAng / 2));
			}
			catch (System.Exception Exc)
			{
				RuleViolatedException excNew;
				string sMessage = "";

				//Trap and note a computation error--catchall--pass up message
				if (!objShape.Components[objShape.Components.IndexOf(sLenLegName)].DspOnScrn)
				{
					if (m_Local != null)
					{
						sMessage = m_Local.GetLocalMessage(3923, "", "", "", "", "", "");
					}
					else
					{
						sMessage = "Error in calculating radial bar from sweep angle and arc length for radial bar.";
					}
				}
				else if (m_Local != null)
				{
					sMessage = m_Local.GetLocalMessage(3924, sLenLegName, "", "", "", "", "");
				}
				else
				{
					sMessage = "Error in calculating radial bar from sweep angle and arc length for Leg " + sLenLegName + ".";
				}
				excNew = new RuleViolatedException(sMessage);
				objShape.m_ShapeException = new ShapeException(excNew.Message, sLenLegName);
				throw excNew;
			}
			return 0;
		}

		/// <summary>
		/// Closed form from the sweep angle and an integer radius: arc = Rθ, height = R −
		/// R·cos(θ/2) + dBar·cos(θ/2), chord = 2R·sin(θ/2). Example: R = 10 and θ = π/3 give arc ≈
		/// 10.47, height ≈ 1.34 and chord 10. Returns 0; failures use messages 3925 and 3926.
		/// </summary>
		private int CalculateArcComponentsFromSweepAngAndRadius(double dSweepAng, int iRadLen, ref double dArcLen, ref double dChrdLenLen, ref double dChrdHgtLen, double dBar, string sLenLegName)
		{
			try
			{
				dArcLen = iRadLen * dSweepAng;
				double rad = iRadLen * Convert.Cos(dSweepAng / 2);
				// As in the other closed forms, sweeps of π or more drop the bar term.
				if (dSweepAng >= 3.141592653589793)
					dBar = 0;
				dChrdHgtLen = (iRadLen - rad) + (dBar * Convert.Cos(dSweepAng / 2));
				dChrdLenLen = 2 * iRadLen * Convert.Sin(dSweepAng / 2);
			}
			catch (System.Exception Exc)
			{
				RuleViolatedException excNew;
				string sMessage = "";

				//Trap and note a computation error--catchall--pass up message
				if (!objShape.Components[objShape.Components.IndexOf(sLenLegName)].DspOnScrn)
				{
					if (m_Local != null)
					{
						sMessage = m_Local.GetLocalMessage(3925, "", "", "", "", "", "");
					}
					else
					{
						sMessage = "Error in calculating radial bar from sweep angle and radius for radial bar.";
					}
				}
				else if (m_Local != null)
				{
					sMessage = m_Local.GetLocalMessage(3926, sLenLegName, "", "", "", "", "");
				}
				else
				{
					sMessage = "Error in calculating radial bar from sweep angle and radius for Leg " + sLenLegName + ".";
				}
				excNew = new RuleViolatedException(sMessage);
				objShape.m_ShapeException = new ShapeException(excNew.Message, sLenLegName);
				throw excNew;
			}
			return 0;
		}

		/// <summary>
		/// Closed form from the sweep angle and the chord: R = chord / (2·sin(θ/2)), then arc and
		/// height as in the radius case. Example: chord 10 and θ = π/3 give R = 10 and arc ≈ 10.47.
		/// A zero angle divides by zero in double arithmetic and yields non-finite values. Returns
		/// 0; failures use messages 3927 and 3928.
		/// </summary>
		private int CalculateArcComponentsFromSweepAngAndChordLength(double dSweepAng, int iChrdLenLen, ref double dArcLen, ref double dRadLen, ref double dChrdHgtLen, double dBar, string sLenLegName)
		{
			try
			{
				dRadLen = iChrdLenLen / (2 * Convert.Sin(dSweepAng / 2));
				dArcLen = dRadLen * dSweepAng;
				double rad = dRadLen * Convert.Cos(dSweepAng / 2);
				if (dSweepAng >= 3.141592653589793)
					dBar = 0;
				dChrdHgtLen = (dRadLen - rad) + (dBar * Convert.Cos(dSweepAng / 2));
			}
			catch (System.Exception Exc)
			{
				RuleViolatedException excNew;
				string sMessage = "";

				//Trap and note a computation error--catchall--pass up message
				if (!objShape.Components[objShape.Components.IndexOf(sLenLegName)].DspOnScrn)
				{
					if (m_Local != null)
					{
						sMessage = m_Local.GetLocalMessage(3927, "", "", "", "", "", "");
					}
					else
					{
						sMessage = "Error in calculating radial bar from sweep angle and chord length for radial bar.";
					}
				}
				else if (m_Local != null)
				{
					sMessage = m_Local.GetLocalMessage(3928, sLenLegName, "", "", "", "", "");
				}
				else
				{
					sMessage = "Error in calculating radial bar from sweep angle and chord length for Leg " + sLenLegName + ".";
				}
				excNew = new RuleViolatedException(sMessage);
				objShape.m_ShapeException = new ShapeException(excNew.Message, sLenLegName);
				throw excNew;
			}
			return 0;
		}

		/// <summary>
		/// Closed form from the sweep angle and the chord height. Solving h = R(1 − cos(θ/2)) +
		/// bar·cos(θ/2) for R gives R = (h − bar·cos(θ/2)) / (1 − cos(θ/2)); chord and arc follow
		/// from R. Example: h = 2, θ = π/3 and no bar give R ≈ 14.93, chord ≈ 14.93 and arc ≈
		/// 15.63. Returns 0; failures use messages 3929 and 3930.
		/// </summary>
		private int CalculateArcComponentsFromSweepAngAndChordHeight(double dSweepAng, int iChrdHgtLen, ref double dArcLen, ref double dRadLen, ref double dChrdLenLen, double dBar, string sLenLegName)
		{
			try
			{
				// The bar is zeroed before R is computed here, because it enters the radius
				// formula itself.
				if (dSweepAng >= 3.141592653589793)
					dBar = 0;
				dRadLen = (iChrdHgtLen - dBar * Convert.Cos(dSweepAng / 2)) / (1 - Convert.Cos(dSweepAng / 2));
				double rad = dRadLen - (iChrdHgtLen - dBar * Convert.Cos(dSweepAng / 2));
				dChrdLenLen = 2 * dRadLen * Convert.Sin(dSweepAng / 2);
				dArcLen = dRadLen * dSweepAng;
			}
			catch (System.Exception Exc)
			{
				RuleViolatedException excNew;
				string sMessage = "";

				//Trap and note a computation error--catchall--pass up message
				if (!objShape.Components[objShape.Components.IndexOf(sLenLegName)].DspOnScrn)
				{
					if (m_Local != null)
					{
						sMessage = m_Local.GetLocalMessage(3929, "", "", "", "", "", "");
					}
					else
					{
						sMessage = "Error in calculating radial bar from sweep angle and chord height for radial bar.";
					}
				}
				else if (m_Local != null)
				{
					sMessage = m_Local.GetLocalMessage(3930, sLenLegName, "", "", "", "", "");
				}
				else
				{
					sMessage = "Error in calculating radial bar from sweep angle and chord height for Leg " + sLenLegName + ".";
				}
				excNew = new RuleViolatedException(sMessage);
				objShape.m_ShapeException = new ShapeException(excNew.Message, sLenLegName);
				throw excNew;
			}
			return 0;
		}

		/// <summary>
		/// Computes the horizontal side of a slope from the angle in sKeyInHor and one known side:
		/// hyp·cos(angle) when the hypotenuse is known, otherwise ver/tan(angle). Example: key-in
		/// 3/4 gives atan(0.75); a hypotenuse of 500 or a vertical of 300 each give 400. When
		/// neither other side is a plain length, the method returns with nothing changed.
		/// </summary>
		private void SlopeProcessHorAngleEntry(ref Shape sObjShape, int iHorIndex, int iVerIndex, int iHypIndex, ref int iHorValP, ref int iVerValP, ref int iHypValP, ref int iCntP, ref string sDspHorP, string sKeyInHor, string sKeyInVer, string sKeyInHyp, string sUML, int iMode)
		{
			double dblAngleRadians = 0;
			int iPos = 0;
			double dblPart1 = 0;
			double dblPart2 = 0;
			double dblReturn = 0;
			double dblVer = 0;
			double dblHyp = 0;
			string sDspReturn = "";

			try
			{
				// Strings.InStr is 1-based and returns 0 when "/" is absent, so iPos > 0 means a
				// ratio a/b, whose angle is atan(a/b).
				iPos = Strings.InStr(sKeyInHor, "/", CompareMethod.Binary);
				//If any position string is present in the key in then calculate dblAngleRadians using the position string
				if (iPos > 0)
				{
					dblPart1 = Utilities.vDbl(Strings.Left(sKeyInHor, iPos - 1));
					dblPart2 = Utilities.vDbl(Strings.Right(sKeyInHor, Strings.Len(sKeyInHor) - iPos));
					dblAngleRadians = Convert.aTan(dblPart1 / dblPart2);
				}
				//otherwise dblAngleRadians is in degrees, so convert to radians
				else
				{
					// Without a slash, the first character of the key-in is dropped and the rest
					// is read as degrees.
					dblAngleRadians = Utilities.vDbl(Strings.Right(sKeyInHor, Strings.Len(sKeyInHor) - 1));
					dblAngleRadians = Convert.DegreesToRadians(dblAngleRadians);
				}

				// A side counts as known only when its key-in is not empty, not an angle, and not
				// exactly "+" or "=" (VB Like "[+=]" matches one such character). The & operators
				// evaluate all three tests.
				if (!(LikeOperator.LikeString(sKeyInHyp, "[+=]", CompareMethod.Binary)) & !(Operators.CompareString(sKeyInHyp, "", false) == 0) & !IsAngleTypeKeyIn(sKeyInHyp))
				{
					dblHyp = iHypValP;
					// dblVer holds the horizontal result in this method.
					dblVer = dblHyp * Convert.Cos(dblAngleRadians);
				}
				else if (!(LikeOperator.LikeString(sKeyInVer, "[+=]", CompareMethod.Binary)) & !(Operators.CompareString(sKeyInVer, "", false) == 0) & !IsAngleTypeKeyIn(sKeyInVer))
				{
					dblVer = iVerValP;
					dblVer = dblVer / Convert.Tan(dblAngleRadians);
				}
				else
				{
					return;
				}

				// The computed side goes through Convert.SymArith(…, 1) and Utilities.vInt, so the
				// component gets an int length.
				dblReturn = Utilities.vDbl(Convert.SymArith(dblVer, 1));

				iHorValP = Utilities.vInt(dblReturn);
				//Convert it to the right display units
				sDspReturn = ConvertLengthToDisplayString(iHorValP, sUML, DimensionType.DIM_NORMAL);
				sObjShape.Components[iHorIndex].Length = iHorValP;
				sDspHorP = sDspReturn;
				// iCntP rises only on this success path.
				iCntP = iCntP + 1;
			}
			//Pass up errors                            
			catch (System.Exception Exc)
			{
				// The message always names the leg at iHypIndex. The ShapeException, without a leg
				// name, is stored on the objShape field rather than on sObjShape.
				RuleViolatedException excNew;
				string sSlope;
				string sMessage = "";
				//Trap and note a computation error--catchall--pass up message
				sSlope = sObjShape.Components[iHypIndex].LegName;
				if (m_Local != null)
				{
					sMessage = m_Local.GetLocalMessage(3931, sSlope, "", "", "", "", "");
				}
				else
				{
					sMessage = "Error processing horizontal angle entry for Leg " + sSlope + ".";
				}
				excNew = new RuleViolatedException(sMessage);
				objShape.m_ShapeException = new ShapeException(excNew.Message);
				throw excNew;
			}
		}

		/// <summary>
		/// Same steps as the horizontal case, for the vertical side, with the angle taken from
		/// sKeyInVer: hyp·sin(angle) when the hypotenuse is known, otherwise hor·tan(angle).
		/// Example: 3/4 with a hypotenuse of 500 or a horizontal of 400 gives 300. Results go to
		/// iVerValP, the component at iVerIndex and sDspVerP.
		/// </summary>
		private void SlopeProcessVerAngleEntry(ref Shape sObjShape, int iHorIndex, int iVerIndex, int iHypIndex, ref int iHorValP, ref int iVerValP, ref int iHypValP, ref int iCntP, ref string sDspVerP, string sKeyInHor, string sKeyInVer, string sKeyInHyp, string sUML, int iMode)
		{
			double dblAngleRadians = 0;
			int iPos = 0;
			double dblPart1 = 0;
			double dblPart2 = 0;
			double dblReturn = 0;
			double dblHor = 0;
			double dblHyp = 0;
			string sDspReturn = "";

			try
			{
				iPos = Strings.InStr(sKeyInVer, "/", CompareMethod.Binary);

				//If any position string is present in the key in then calculate dblAngleRadians using the position string
				if (iPos > 0)
				{
					dblPart1 = Utilities.vDbl(Strings.Left(sKeyInVer, iPos - 1));
					dblPart2 = Utilities.vDbl(Strings.Right(sKeyInVer, Strings.Len(sKeyInVer) - iPos));
					dblAngleRadians = Convert.aTan(dblPart1 / dblPart2);
				}
				//otherwise dblAngleRadians is in degrees, so convert to radians
				else
				{
					dblAngleRadians = Utilities.vDbl(Strings.Right(sKeyInVer, Strings.Len(sKeyInVer) - 1));
					dblAngleRadians = Convert.DegreesToRadians(dblAngleRadians);
				}

				if (!(LikeOperator.LikeString(sKeyInHyp, "[+=]", CompareMethod.Binary)) & !(Operators.CompareString(sKeyInHyp, "", false) == 0) & !IsAngleTypeKeyIn(sKeyInHyp))
				{
					dblHyp = iHypValP;
					// dblHor holds the vertical result in this method.
					dblHor = dblHyp * Convert.Sin(dblAngleRadians);
				}
				else if (!(LikeOperator.LikeString(sKeyInHor, "[+=]", CompareMethod.Binary)) & !(Operators.CompareString(sKeyInHor, "", false) == 0) & !IsAngleTypeKeyIn(sKeyInHor))
				{
					dblHor = iHorValP;
					dblHor = dblHor * Convert.Tan(dblAngleRadians);
				}
				else
				{
					return;
				}

				dblReturn = Utilities.vDbl(Convert.SymArith(dblHor, 1));
				iVerValP = Utilities.vInt(dblReturn);
				//Convert it to the right display units.
				sDspReturn = ConvertLengthToDisplayString(iVerValP, sUML, DimensionType.DIM_NORMAL);
				sObjShape.Components[iVerIndex].Length = iVerValP;
				sDspVerP = sDspReturn;
				iCntP = iCntP + 1;
			}
			//Pass up errors                            
			catch (System.Exception Exc)
			{
				RuleViolatedException excNew;
				string sSlope;
				string sMessage = "";
				//Trap and note a computation error--catchall--pass up message
				sSlope = sObjShape.Components[iHypIndex].LegName;
				if (m_Local != null)
				{
					sMessage = m_Local.GetLocalMessage(3932, sSlope, "", "", "", "", "");
				}
				else
				{
					sMessage = "Error processing vertical angle entry for Leg " + sSlope + ".";
				}
				excNew = new RuleViolatedException(sMessage);
				objShape.m_ShapeException = new ShapeException(excNew.Message);
				throw excNew;
			}
		}

		/// <summary>
		/// Hypotenuse from the angle in sKeyInHyp and one known side, with the horizontal tried
		/// first: hor/cos(angle), otherwise ver/sin(angle). Example: 3/4 with a horizontal of 400
		/// or a vertical of 300 gives 500. Results go to iHypValP, the component at iHypIndex and
		/// sDspHypP.
		/// </summary>
		private void SlopeProcessHypAngleEntry(ref Shape oShape, int iHorIndex, int iVerIndex, int iHypIndex, ref int iHorValP, ref int iVerValP, ref int iHypValP, ref int iCntP, ref string sDspHypP, string sKeyInHor, string sKeyInVer, string sKeyInHyp, string sUML, int iMode)
		{
			//'Declarations
			double dblAngleRadians = 0;
			int iPos = 0;
			double dblPart1 = 0;
			double dblPart2 = 0;
			double dblHyp = 0;
			double dblReturn = 0;
			double dblVer = 0;
			double dblHor = 0;
			string sDspReturn = "";

			try
			{
				//'Get the radian angle value of the key in
				iPos = Strings.InStr(sKeyInHyp, "/", CompareMethod.Binary);

				//'If any position string is present in the key in then calculate dblAngleRadians using the position string
				if (iPos > 0)
				{
					dblPart1 = Utilities.vDbl(Strings.Left(sKeyInHyp, iPos - 1));
					dblPart2 = Utilities.vDbl(Strings.Right(sKeyInHyp, Strings.Len(sKeyInHyp) - iPos));
					dblAngleRadians = Convert.aTan(dblPart1 / dblPart2);
				}
				//'otherwise dblAngleRadians is in degrees, so convert to radians
				else
				{
					dblAngleRadians = Utilities.vDbl(Strings.Right(sKeyInHyp, Strings.Len(sKeyInHyp) - 1));
					dblAngleRadians = Convert.DegreesToRadians(dblAngleRadians);
				}

				//'Apply the position to one of the other values to calculate the hypotenuse value
				if (!(LikeOperator.LikeString(sKeyInHor, "[+=]", CompareMethod.Binary)) & !(Operators.CompareString(sKeyInHor, "", false) == 0) & !IsAngleTypeKeyIn(sKeyInHor))
				{
					dblHor = iHorValP;
					dblHyp = dblHor / Convert.Cos(dblAngleRadians);
				}
				else if (!(LikeOperator.LikeString(sKeyInVer, "[+=]", CompareMethod.Binary)) & !(Operators.CompareString(sKeyInVer, "", false) == 0) & !IsAngleTypeKeyIn(sKeyInVer))
				{
					dblVer = iVerValP;
					dblHyp = dblVer / Convert.Sin(dblAngleRadians);
				}
				else
				{
					return;
				}

				//''Round the value off
				dblReturn = Utilities.vDbl(Convert.SymArith(dblHyp, 1));
				iHypValP = Utilities.vInt(dblReturn);

				//'Convert it to the right display units.
				sDspReturn = ConvertLengthToDisplayString(iHypValP, sUML, DimensionType.DIM_NORMAL);
				oShape.Components[iHypIndex].Length = iHypValP;
				sDspHypP = sDspReturn;
				iCntP = iCntP + 1;
			}
			//'Pass up errors                            
			catch (System.Exception Exc)
			{
				RuleViolatedException excNew;
				string sSlope;
				string sMessage = "";
				//'Trap and note a computation error--catchall--pass up message
				sSlope = oShape.Components[iHypIndex].LegName;
				if (m_Local != null)
				{
					sMessage = m_Local.GetLocalMessage(3933, sSlope, "", "", "", "", "");
				}
				else
				{
					sMessage = "Error processing hypotenuse angle entry for Leg " + sSlope + ".";
				}
				excNew = new RuleViolatedException(sMessage);
				objShape.m_ShapeException = new ShapeException(excNew.Message);
				throw excNew;
			}
		}

		/// <summary>
		/// Runs at most one slope helper, testing the hypotenuse, then the horizontal, then the
		/// vertical key-in for an angle. &amp; binds tighter than |, so each test reads: angle
		/// key-in and (mode 0 with that side still below 1, or any other mode). In mode 0 a side
		/// that already has a length is not recomputed, and the next side is tried. The display
		/// strings are value parameters, so text written by the helpers stays local; callers see
		/// results through the ref ints and iCntP.
		/// </summary>
		public void SlopeProcessAngleEntry(Shape oShape, int iHorIndex, int iVerIndex, int iHypIndex, ref int iHorValP, ref int iVerValP, ref int iHypValP, ref int iCntP, string sDspHor, string sDspVer, string sDspHyp, string sKeyInHor, string sKeyInVer, string sKeyInHyp, string sUML, int iMode)
		{
			if (IsAngleTypeKeyIn(sKeyInHyp) & (iMode == 0 & iHypValP < 1 | !(iMode == 0)))
			{
				SlopeProcessHypAngleEntry(ref oShape, iHorIndex, iVerIndex, iHypIndex, ref iHorValP, ref iVerValP, ref iHypValP, ref iCntP, ref sDspHyp, sKeyInHor, sKeyInVer, sKeyInHyp, sUML, iMode);
			}
			else if (IsAngleTypeKeyIn(sKeyInHor) & (iMode == 0 & iHorValP < 1 | !(iMode == 0)))
			{
				SlopeProcessHorAngleEntry(ref oShape, iHorIndex, iVerIndex, iHypIndex, ref iHorValP, ref iVerValP, ref iHypValP, ref iCntP, ref sDspHor, sKeyInHor, sKeyInVer, sKeyInHyp, sUML, iMode);
			}
			else if (IsAngleTypeKeyIn(sKeyInVer) & (iMode == 0 & iVerValP < 1 | !(iMode == 0)))
			{
				SlopeProcessVerAngleEntry(ref oShape, iHorIndex, iVerIndex, iHypIndex, ref iHorValP, ref iVerValP, ref iHypValP, ref iCntP, ref sDspVer, sKeyInHor, sKeyInVer, sKeyInHyp, sUML, iMode);
			}

		}

		private void OpenModalSlopeCalculation(ref Shape SlopeShape, int iHypIndex, int iVerIndex, int iHorIndex, string sUML, BarMarkInformation uBMI, int iMsgNo, int BldgCodeKey, int LapTblKey)
		{
		}

		private void OpenModalSlopingHookCalculation(ref Shape shShape, int iHkIndex, int iHypIndex, int iHorIndex, int iVerIndex, int iHkHorIndex, int iHkVerIndex, BarMarkInformation uBMI, string sUML, int iRetVal, int BldgCodeKey, int LapTblKey)
		{
		}

		private void OpenModalRadialCalculation(ref Shape rShape, int iArcIndex, int iRadIndex, int iChrdLenIndex, int iChrdHgtIndex, string sUML, int iMsgNo, BarMarkInformation uBMI, int BldgCodeKey, int LapTblKey)
		{
		}

		/// <summary>
		/// Pythagoras on two leg values. bAdd gives the hypotenuse; otherwise the result is the
		/// other leg, using Abs so the order of the values does not matter. Equal positive values
		/// added use √(2v²). Example: 30 and 40 added give 50.
		/// </summary>
		protected internal int CalculateSlopeMissingValues(ref Shape oShape, int iIndex, int iVal1, int iVal2, string sUML, bool bAdd)
		{
			double dblReturn = 0;
			if (iVal1 == iVal2 & iVal1 > 0 & bAdd)
			{
				dblReturn = Convert.Sqrt(System.Math.Pow(iVal1, 2) * 2);
			}
			else if (bAdd)
			{
				dblReturn = Convert.Sqrt(System.Math.Abs(System.Math.Pow(iVal1, 2) + System.Math.Pow(iVal2, 2)));
			}
			else if (!bAdd)
			{
				dblReturn = Convert.Sqrt(System.Math.Abs(System.Math.Pow(iVal1, 2) - System.Math.Pow(iVal2, 2)));
			}

			// An empty key-in is set to "+", which the slope helpers skip when they choose a known
			// side.
			if (Operators.CompareString(Utilities.vTStr(oShape.Components[iIndex].KeyIn), "", false) == 0)
				oShape.Components[iIndex].KeyIn = "+";
			// The rounded result is stored on the component, and the return value is read back
			// from it. Example without bAdd: 50 and 40 give √(2500 − 1600) = 30.
			oShape.Components[iIndex].Length = Utilities.vInt(Convert.SymArith(dblReturn, 1));
			return (int)oShape.Components[iIndex].Length;
		}

		/// <summary>
		/// Parses both display strings to lengths with Convert.GetLgth and reports whether the
		/// first is strictly larger. A string that is blank, an angle, or just "+" or "=" is not
		/// parsed and counts as 0, so two such strings, or two equal lengths, give false.
		/// </summary>
		private bool IsFirstDisplayLengthLarger(string sDsp1, string sDsp2, string sUML)
		{
			int A1 = 0;
			int l2 = 0;
			int paLen = 0;

			sDsp1 = Strings.Trim(sDsp1);
			string sDsp = sDsp1;
			// A1 and l2 start at 0 and change only through GetLgth's ref argument; sDsp is set to
			// the trimmed text before each call.
			if (!(Operators.CompareString(Strings.Trim(sDsp1), "", false) == 0) & !IsAngleTypeKeyIn(sDsp1) && !LikeOperator.LikeString(sDsp1, "[+=]", CompareMethod.Binary))
				Convert.GetLgth(ref sDsp1, ref sDsp, sUML, ref A1, ref paLen, 5, objShape.BldgCodeKey, -1, -1, -1);
			// sDsp1 is reused for the second string, because the first parsed value is already
			// held in A1.
			sDsp1 = Strings.Trim(sDsp2);
			sDsp = sDsp1;
			if (!(Operators.CompareString(Strings.Trim(sDsp1), "", false) == 0) & !IsAngleTypeKeyIn(sDsp1) && !LikeOperator.LikeString(sDsp1, "[+=]", CompareMethod.Binary))
				Convert.GetLgth(ref sDsp1, ref sDsp, sUML, ref l2, ref paLen, 5, objShape.BldgCodeKey, -1, objShape.BldgCodeKey, -1);

			if (A1 > l2)
				return true;

			return false;
		}
	}
}

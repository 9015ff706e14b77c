/*
 * Solves the geometry of a sloping hook bar. Each CalculateSlopingHookCalcFrom… method takes two
 * known values and fills the others through ref parameters. The known pair is drawn from slope
 * length (HypLen), horizontal and vertical legs, horizontal and vertical hook lengths, and slope
 * angle. Every solver shares the same relations built from pin radius, bend offset and slope
 * length. Only the two obtuse hook types are solved, and acute types return early.
 * IsAngleTypeKeyIn recognises typed angle entries, and GetAngleFromKeyIn turns a slash ratio or a
 * symbol-marked number into an angle value.
 */
using System;

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
namespace welvaLix.PC.Shape.Validation
{
	public partial class welvaLixShapeValidation
	{
		/// <summary>
		/// Returns true when sKeyIn takes one of several forms. One is a leading or trailing &lt;
		/// or &gt; with every other character a digit. Another is any entry containing * or a
		/// backslash. The last is a/b where both sides pass IsNumeric. Examples: "&lt;45" and
		/// "45&gt;" give true, "&lt;4.5" gives false because # does not match '.', "3/4" gives
		/// true, and "3/x" gives false.
		/// </summary>
		protected internal bool IsAngleTypeKeyIn(string sKeyIn)
		{
			// Without this early exit, an empty key-in would match the still-empty sPattern below
			// and be reported as an angle.
			if (StringType.StrCmp(sKeyIn, "", false) == 0)
			{
				return false;
			}
			int i;
			bool result = default(bool);
			string sPattern = "";
			if (Strings.Len(sKeyIn) > 0)
			{
				// Leading symbol: the pattern is the symbol class followed by one # per remaining
				// character, so "<123" builds "[<>]###".
				if (LikeOperator.LikeString(Conversions.ToString(sKeyIn[0]), "[<>]", CompareMethod.Binary))
				{
					sPattern = "[<>]";
					int iLast = Strings.Len(sKeyIn) - 1;
					i = 1;
					while (i <= iLast)
					{
						sPattern += "#";
						checked
						{
							i++;
						}
					}
				}
				else if (LikeOperator.LikeString(Conversions.ToString(sKeyIn[Strings.Len(sKeyIn) - 1]), "[<>]", CompareMethod.Binary))
				{
					// Trailing symbol: one # per character before the last, then the class, so
					// "45>" builds "##[<>]". Input with no symbol at either end keeps the empty
					// pattern, which no non-empty string matches.
					int iLast = Strings.Len(sKeyIn) - 2;
					i = 0;
					while (i <= iLast)
					{
						sPattern += "#";
						checked
						{
							i++;
						}
					}
					sPattern += "[<>]";
				}
			}
			// The three tests are joined with the non-short-circuit |, so all of them run, and any
			// one true accepts the key-in.
			if (LikeOperator.LikeString(sKeyIn, sPattern, CompareMethod.Binary) | (Strings.InStr(sKeyIn, "*", CompareMethod.Binary) > 0) | (Strings.InStr(sKeyIn, "\\", CompareMethod.Binary) > 0))
			{
				return true;
			}
			// Splits at the first slash, and both the text before it and the text after it must be
			// numeric. A slash in first place leaves an empty left part, which IsNumeric rejects.
			if (Strings.InStr(sKeyIn, "/", CompareMethod.Binary) > 0 && checked(Versioned.IsNumeric(Strings.Mid(sKeyIn, 1, Strings.InStr(sKeyIn, "/", CompareMethod.Binary) - 1)) & Versioned.IsNumeric(Strings.Mid(sKeyIn, Strings.InStr(sKeyIn, "/", CompareMethod.Binary) + 1))))
			{
				return true;
			}
			return result;
		}

		/// <summary>
		/// With a slash, the text either side becomes numerator and denominator, and the angle is
		/// Convert.aTan of their quotient. Otherwise the first character is dropped and the rest is
		/// read as degrees, then passed through DegreesToRadians. For example, "&lt;30" reads 30.
		/// </summary>
		private double GetAngleFromKeyIn(string sAngKeyIn)
		{
			double dNumerator = 0.0;
			double dDenominator = 0.0;
			double dAng = 0.0;
			int iSlashPos = Strings.InStr(sAngKeyIn, "/", CompareMethod.Binary);
			if (iSlashPos > 0)
			{
				dNumerator = welvaLix.PC.Framework.Utilities.vDbl(Strings.Left(sAngKeyIn, checked(iSlashPos - 1)));
				dDenominator = welvaLix.PC.Framework.Utilities.vDbl(Strings.Right(sAngKeyIn, checked(Strings.Len(sAngKeyIn) - iSlashPos)));
				dAng = Convert.aTan(dNumerator / dDenominator);
			}
			else
			{
				dAng = welvaLix.PC.Framework.Utilities.vDbl(Strings.Right(sAngKeyIn, checked(Strings.Len(sAngKeyIn) - 1)));
				dAng = Convert.DegreesToRadians(dAng);
			}
			return dAng;
		}

		/// <summary>
		/// Given slope length and horizontal hook length, derives HorLen, VerLen and VerHkLen. The
		/// shared relations use p = pin radius, b = dBendOffset and S = dSlopeLen: HorLen = S·cosθ
		/// and VerLen = S·sinθ. Exclusive hooks have VerHk = Ver + b + p·cosθ and HorHk = Hor + b −
		/// b·sinθ. Inclusive hooks have VerHk = Ver + b − p·cosθ and HorHk = Hor + b + p·sinθ.
		/// </summary>
		private void CalculateSlopingHookCalcFromHypAndHorHk(int HypLen, int HorHkLen, ref double HorLen, ref double VerHkLen, ref double VerLen, double dBarDia, double dPinDia, welvaLixShapeValidation.SlopingHookType SlopeHkType)
		{
			double dAng = 0.0;
			// Example: dPinDia 40 and dBarDia 10 give p = 20 and b = 30, and HypLen 500 then gives
			// S = 470, since S is HypLen minus b.
			double dPinRad = 0.5 * dPinDia;
			double dBendOffset = dPinRad + dBarDia;
			double dSlopeLen = HypLen - (dBarDia + dPinRad);
			try
			{
				switch (SlopeHkType)
				{
				// Acute types are not solved here; the method returns and the ref outputs keep the
				// values the caller passed in.
				case welvaLixShapeValidation.SlopingHookType.AcuteExclusive:
				case welvaLixShapeValidation.SlopingHookType.AcuteInclusive:
				{
					return;
				}
				case welvaLixShapeValidation.SlopingHookType.ObtuseExclusive:
					// HorHk − b = S·cosθ − b·sinθ is rewritten as R·cos(θ + φ), with R = √(S² +
					// b²) and φ = atan(b/S). So θ = acos((HorHk − b)/R) − φ, and adding atan(−b/S)
					// performs the subtraction.
					dAng = Convert.aCos(((double)HorHkLen - dBendOffset) / Convert.Sqrt(Math.Pow(dSlopeLen, 2.0) + Math.Pow(dBendOffset, 2.0))) + Convert.aTan(-dBendOffset / dSlopeLen);
					HorLen = dSlopeLen * Convert.Cos(dAng);
					VerLen = dSlopeLen * Convert.Sin(dAng);
					VerHkLen = VerLen + dBendOffset + dPinRad * Convert.Cos(dAng);
					return;
				case welvaLixShapeValidation.SlopingHookType.ObtuseInclusive:
					// Inclusive: HorHk − b = S·cosθ + p·sinθ = R·cos(θ − φ), with R = √(S² + p²)
					// and φ = atan(p/S), hence the added arctangent.
					dAng = Convert.aCos(((double)HorHkLen - dBendOffset) / Convert.Sqrt(Math.Pow(dSlopeLen, 2.0) + Math.Pow(dPinRad, 2.0))) + Convert.aTan(dPinRad / dSlopeLen);
					HorLen = dSlopeLen * Convert.Cos(dAng);
					VerLen = dSlopeLen * Convert.Sin(dAng);
					VerHkLen = VerLen + (dBendOffset - dPinRad * Convert.Cos(dAng));
					return;
				}
			}
			catch (ArithmeticException ex)
			{
				// Any ArithmeticException from the steps above is recorded in, then cleared from,
				// the Visual Basic Err object. The three outputs are set to 0, so a failed solve
				// leaves zeros instead of partial values.
				ProjectData.SetProjectError(ex);
				HorLen = 0.0;
				VerLen = 0.0;
				VerHkLen = 0.0;
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Given slope and horizontal leg, θ = acos(HorLen/S), and the vertical leg and both hook
		/// lengths follow from the shared relations. With S = 470 and HorLen 235, the cosine ratio
		/// is 0.5.
		/// </summary>
		private void CalculateSlopingHookCalcFromHypAndHor(int HypLen, int HorLen, ref double HorHkLen, ref double VerHkLen, ref double VerLen, double dBarDia, double dPinDia, welvaLixShapeValidation.SlopingHookType SlopeHkType)
		{
			double dAng = 0.0;
			double dPinRad = 0.5 * dPinDia;
			double dBendOffset = dPinRad + dBarDia;
			double dSlopeLen = HypLen - (dBarDia + dPinRad);
			try
			{
				switch (SlopeHkType)
				{
				case welvaLixShapeValidation.SlopingHookType.AcuteExclusive:
				case welvaLixShapeValidation.SlopingHookType.AcuteInclusive:
				{
					return;
				}
				case welvaLixShapeValidation.SlopingHookType.ObtuseExclusive:
					dAng = Convert.aCos((double)HorLen / dSlopeLen);
					VerLen = dSlopeLen * Convert.Sin(dAng);
					VerHkLen = VerLen + dBendOffset + dPinRad * Convert.Cos(dAng);
					HorHkLen = (double)HorLen + dBendOffset - dBendOffset * Convert.Sin(dAng);
					return;
				case welvaLixShapeValidation.SlopingHookType.ObtuseInclusive:
					dAng = Convert.aCos((double)HorLen / dSlopeLen);
					VerLen = dSlopeLen * Convert.Sin(dAng);
					VerHkLen = VerLen + (dBendOffset - dPinRad * Convert.Cos(dAng));
					HorHkLen = (double)HorLen + (dBendOffset + dPinRad * Convert.Sin(dAng));
					return;
				}
			}
			catch (ArithmeticException ex)
			{
				ProjectData.SetProjectError(ex);
				VerLen = 0.0;
				VerHkLen = 0.0;
				HorHkLen = 0.0;
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Given slope and vertical hook length, finds the angle first, then the legs and the
		/// horizontal hook length from the shared relations.
		/// </summary>
		private void CalculateSlopingHookCalcFromHypAndVerHk(int HypLen, int VerHkLen, ref double HorLen, ref double VerLen, ref double HorHkLen, double dBarDia, double dPinDia, welvaLixShapeValidation.SlopingHookType SlopeHkType)
		{
			double dAng = 0.0;
			double dPinRad = 0.5 * dPinDia;
			double dBendOffset = dPinRad + dBarDia;
			double dSlopeLen = HypLen - (dBarDia + dPinRad);
			try
			{
				switch (SlopeHkType)
				{
				case welvaLixShapeValidation.SlopingHookType.AcuteExclusive:
				case welvaLixShapeValidation.SlopingHookType.AcuteInclusive:
				{
					return;
				}
				case welvaLixShapeValidation.SlopingHookType.ObtuseExclusive:
					// Exclusive: VerHk − b = S·sinθ + p·cosθ = R·sin(θ + φ), with R = √(p² + S²)
					// and φ = atan(p/S). So the angle is asin((VerHk − b)/R) − φ.
					dAng = Convert.aSin(((double)VerHkLen - dBendOffset) / Convert.Sqrt(Math.Pow(dPinRad, 2.0) + Math.Pow(dSlopeLen, 2.0))) - Convert.aTan(dPinRad / dSlopeLen);
					HorLen = dSlopeLen * Convert.Cos(dAng);
					VerLen = dSlopeLen * Convert.Sin(dAng);
					HorHkLen = HorLen + dBendOffset - dBendOffset * Convert.Sin(dAng);
					return;
				case welvaLixShapeValidation.SlopingHookType.ObtuseInclusive:
					// Inclusive: VerHk − b = S·sinθ − p·cosθ = R·sin(θ − φ), so subtracting
					// atan(−p/S) adds φ back.
					dAng = Convert.aSin(((double)VerHkLen - dBendOffset) / Convert.Sqrt(Math.Pow(dPinRad, 2.0) + Math.Pow(dSlopeLen, 2.0))) - Convert.aTan(-dPinRad / dSlopeLen);
					HorLen = dSlopeLen * Convert.Cos(dAng);
					VerLen = dSlopeLen * Convert.Sin(dAng);
					HorHkLen = HorLen + (dBendOffset + dPinRad * Convert.Sin(dAng));
					return;
				}
			}
			catch (ArithmeticException ex)
			{
				ProjectData.SetProjectError(ex);
				HorLen = 0.0;
				VerLen = 0.0;
				HorHkLen = 0.0;
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Given slope and vertical leg, θ = asin(VerLen/S), then HorLen and both hook lengths
		/// follow from the shared relations.
		/// </summary>
		private void CalculateSlopingHookCalcFromHypAndVer(int HypLen, int VerLen, ref double HorLen, ref double VerHkLen, ref double HorHkLen, double dBarDia, double dPinDia, welvaLixShapeValidation.SlopingHookType SlopeHkType)
		{
			double dAng = 0.0;
			double dPinRad = 0.5 * dPinDia;
			double dBendOffset = dPinRad + dBarDia;
			double dSlopeLen = HypLen - (dBarDia + dPinRad);
			try
			{
				switch (SlopeHkType)
				{
				case welvaLixShapeValidation.SlopingHookType.AcuteExclusive:
				case welvaLixShapeValidation.SlopingHookType.AcuteInclusive:
				{
					return;
				}
				case welvaLixShapeValidation.SlopingHookType.ObtuseExclusive:
					dAng = Convert.aSin((double)VerLen / dSlopeLen);
					HorLen = dSlopeLen * Convert.Cos(dAng);
					VerHkLen = (double)VerLen + dBendOffset + dPinRad * Convert.Cos(dAng);
					HorHkLen = HorLen + dBendOffset - dBendOffset * Convert.Sin(dAng);
					return;
				case welvaLixShapeValidation.SlopingHookType.ObtuseInclusive:
					dAng = Convert.aSin((double)VerLen / dSlopeLen);
					HorLen = dSlopeLen * Convert.Cos(dAng);
					VerHkLen = (double)VerLen + (dBendOffset - dPinRad * Convert.Cos(dAng));
					HorHkLen = HorLen + (dBendOffset + dPinRad * Convert.Sin(dAng));
					return;
				}
			}
			catch (ArithmeticException ex)
			{
				ProjectData.SetProjectError(ex);
				HorLen = 0.0;
				VerHkLen = 0.0;
				HorHkLen = 0.0;
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Given slope and angle, no inversion is needed. HorLen and VerLen are set before the type
		/// switch, so acute types still receive both legs while the hook lengths stay as passed.
		/// Ang goes straight into Convert.Cos and Convert.Sin, so it must already be in the unit
		/// they take.
		/// </summary>
		private void CalculateSlopingHookCalcFromHypAndAng(int HypLen, double Ang, ref double HorHkLen, ref double HorLen, ref double VerHkLen, ref double VerLen, double dBarDia, double dPinDia, welvaLixShapeValidation.SlopingHookType SlopeHkType)
		{
			double dPinRad = 0.5 * dPinDia;
			double dBendOffset = dPinRad + dBarDia;
			double dSlopeLen = HypLen - (dBarDia + dPinRad);
			try
			{
				HorLen = dSlopeLen * Convert.Cos(Ang);
				VerLen = dSlopeLen * Convert.Sin(Ang);
				switch (SlopeHkType)
				{
				case welvaLixShapeValidation.SlopingHookType.AcuteExclusive:
				case welvaLixShapeValidation.SlopingHookType.AcuteInclusive:
				{
					return;
				}
				case welvaLixShapeValidation.SlopingHookType.ObtuseExclusive:
					VerHkLen = VerLen + dBendOffset + dPinRad * Convert.Cos(Ang);
					HorHkLen = HorLen + dBendOffset - dBendOffset * Convert.Sin(Ang);
					return;
				case welvaLixShapeValidation.SlopingHookType.ObtuseInclusive:
					VerHkLen = VerLen + (dBendOffset - dPinRad * Convert.Cos(Ang));
					HorHkLen = HorLen + (dBendOffset + dPinRad * Convert.Sin(Ang));
					return;
				}
			}
			catch (ArithmeticException ex)
			{
				ProjectData.SetProjectError(ex);
				HorLen = 0.0;
				VerLen = 0.0;
				VerHkLen = 0.0;
				HorHkLen = 0.0;
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Given horizontal hook length and horizontal leg, the angle comes from the horizontal
		/// hook relation alone. Then VerLen = HorLen·tanθ, and HypLen is HorLen/cosθ plus b.
		/// </summary>
		private void CalculateSlopingHookCalcFromHorHkAndHor(int HorHkLen, int HorLen, ref double HypLen, ref double VerHkLen, ref double VerLen, double dBarDia, double dPinDia, welvaLixShapeValidation.SlopingHookType SlopeHkType)
		{
			double dAng = 0.0;
			double dPinRad = 0.5 * dPinDia;
			double dBendOffset = dPinRad + dBarDia;
			try
			{
				switch (SlopeHkType)
				{
				case welvaLixShapeValidation.SlopingHookType.AcuteExclusive:
				case welvaLixShapeValidation.SlopingHookType.AcuteInclusive:
				{
					return;
				}
				case welvaLixShapeValidation.SlopingHookType.ObtuseExclusive:
					// Exclusive: HorHk = Hor + b − b·sinθ gives sinθ = (Hor − HorHk + b)/b.
					// Example: b = 30, Hor 400 and HorHk 415 give 15/30 = 0.5.
					dAng = Convert.aSin(((double)HorLen - (double)HorHkLen + dBendOffset) / dBendOffset);
					VerLen = (double)HorLen * Convert.Tan(dAng);
					VerHkLen = VerLen + dBendOffset + dPinRad * Convert.Cos(dAng);
					double dSlopeLen = (double)HorLen / Convert.Cos(dAng);
					HypLen = dSlopeLen + (dBarDia + dPinRad);
					return;
				case welvaLixShapeValidation.SlopingHookType.ObtuseInclusive:
				{
					// Inclusive: HorHk = Hor + b + p·sinθ. The expression 2(Hor − HorHk +
					// dBarDia)/dPinDia + 1 equals (Hor − HorHk + b)/p, which is −sinθ, so Math.Abs
					// restores a positive angle. Example: p 20, dBarDia 10, Hor 400 and HorHk 440
					// give −1.5 + 1 = −0.5.
					dAng = Math.Abs(Convert.aSin(2.0 * ((double)HorLen - (double)HorHkLen + dBarDia) / dPinDia + 1.0));
					VerLen = (double)HorLen * Convert.Tan(dAng);
					VerHkLen = VerLen + (dBendOffset - dPinRad * Convert.Cos(dAng));
					double dInclSlopeLen = (double)HorLen / Convert.Cos(dAng);
					HypLen = dInclSlopeLen + (dBarDia + dPinRad);
					return;
				}
				}
			}
			catch (ArithmeticException ex)
			{
				ProjectData.SetProjectError(ex);
				VerLen = 0.0;
				VerHkLen = 0.0;
				HypLen = 0.0;
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Given both hook lengths, the legs and the angle depend on each other through VerLen·cosθ
		/// = HorLen·sinθ. The inclusive type has a closed form, while the exclusive type is solved
		/// numerically. HypLen is computed after the switch from the resulting HorLen and angle.
		/// </summary>
		private void CalculateSlopingHookCalcFromHorHkAndVerHk(int HorHkLen, int VerHkLen, ref double HorLen, ref double HypLen, ref double VerLen, double dBarDia, double dPinDia, welvaLixShapeValidation.SlopingHookType SlopeHkType)
		{
			double dAng = 0.0;
			double dPinRad = 0.5 * dPinDia;
			double dBendOffset = dPinRad + dBarDia;
			try
			{
				switch (SlopeHkType)
				{
				case welvaLixShapeValidation.SlopingHookType.AcuteExclusive:
				case welvaLixShapeValidation.SlopingHookType.AcuteInclusive:
					break;
				case welvaLixShapeValidation.SlopingHookType.ObtuseExclusive:
				{
					int iIter = 0;
					double dPrevAng = 0.0;
					double dDeriv = default(double);
					double dFunc = default(double);
					// The Newton–Raphson iteration starts at π/4 radians.
					double dNextAng = 0.7853981633974483;
					dFunc = 0.0;
					dDeriv = 0.0;
					dAng = 0.0;
					// Stops when two successive angles differ by less than 0.00001 or after 10000
					// steps. A NaN angle also ends the loop, because the comparison is then false.
					while (Math.Abs(dPrevAng - dNextAng) >= 0.00001 & iIter < 10000)
					{
						dPrevAng = dNextAng;
						// f(θ) = p·cos²θ + b·sin²θ + (HorHk − b)·sinθ − (VerHk − b)·cosθ is zero
						// when the legs from both exclusive hook relations satisfy Ver·cosθ =
						// Hor·sinθ. The squared terms carry different weights, so no single-angle
						// closed form applies.
						dFunc = dPinRad * Convert.Cos(dPrevAng) * Convert.Cos(dPrevAng) + dBendOffset * Convert.Sin(dPrevAng) * Convert.Sin(dPrevAng) + ((double)HorHkLen - dBendOffset) * Convert.Sin(dPrevAng) - ((double)VerHkLen - dBendOffset) * Convert.Cos(dPrevAng);
						// This is the exact derivative f′(θ) of the function above, used as the
						// Newton denominator.
						dDeriv = 2.0 * dBendOffset * Convert.Sin(dPrevAng) * Convert.Cos(dPrevAng) - 2.0 * dPinRad * Convert.Cos(dPrevAng) * Convert.Sin(dPrevAng) + ((double)HorHkLen - dBendOffset) * Convert.Cos(dPrevAng) + ((double)VerHkLen - dBendOffset) * Convert.Sin(dPrevAng);
						dNextAng = dPrevAng - dFunc / dDeriv;
						checked
						{
							iIter++;
						}
					}
					// The result is the angle the last step started from, not its update; on
					// convergence the two differ by under 0.00001.
					dAng = dPrevAng;
					// The legs follow by inverting the exclusive hook relations with the solved
					// angle.
					VerLen = (double)VerHkLen - dBendOffset - dPinRad * Convert.Cos(dAng);
					HorLen = (double)HorHkLen - dBendOffset + dBendOffset * Convert.Sin(dAng);
					break;
				}
				case welvaLixShapeValidation.SlopingHookType.ObtuseInclusive:
					// Substituting the inclusive hook relations into Ver·cosθ = Hor·sinθ gives
					// (VerHk − b)·cosθ + (b − HorHk)·sinθ = −p. This is solved as R·cos(θ − φ) =
					// −p, with φ = atan((b − HorHk)/(VerHk − b)).
					dAng = Convert.aCos(-dPinRad / Convert.Sqrt(Math.Pow((double)VerHkLen - dBendOffset, 2.0) + Math.Pow(dBendOffset - (double)HorHkLen, 2.0))) + Convert.aTan((dBendOffset - (double)HorHkLen) / ((double)VerHkLen - dBendOffset));
					VerLen = (double)VerHkLen - (dBendOffset - dPinRad * Convert.Cos(dAng));
					HorLen = (double)HorHkLen - (dBendOffset + dPinRad * Convert.Sin(dAng));
					break;
				}
				// Shared by both obtuse branches: the slope is HorLen/cosθ, and b is added back to
				// give HypLen.
				double dSlopeLen = HorLen / Convert.Cos(dAng);
				HypLen = dSlopeLen + (dBarDia + dPinRad);
			}
			catch (ArithmeticException ex)
			{
				ProjectData.SetProjectError(ex);
				VerLen = 0.0;
				HorLen = 0.0;
				HypLen = 0.0;
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Given horizontal hook length and angle, the horizontal hook relation is inverted for
		/// HorLen. Then VerLen = HorLen·tanθ and the slope is HorLen/cosθ.
		/// </summary>
		private void CalculateSlopingHookCalcFromHorHkAndAng(int HorHkLen, double Ang, ref double HypLen, ref double HorLen, ref double VerHkLen, ref double VerLen, double dBarDia, double dPinDia, welvaLixShapeValidation.SlopingHookType SlopeHkType)
		{
			double dPinRad = 0.5 * dPinDia;
			double dBendOffset = dPinRad + dBarDia;
			try
			{
				switch (SlopeHkType)
				{
				case welvaLixShapeValidation.SlopingHookType.AcuteExclusive:
				case welvaLixShapeValidation.SlopingHookType.AcuteInclusive:
				{
					return;
				}
				case welvaLixShapeValidation.SlopingHookType.ObtuseExclusive:
					HorLen = (double)HorHkLen - dBendOffset + dBendOffset * Convert.Sin(Ang);
					VerLen = HorLen * Convert.Tan(Ang);
					VerHkLen = VerLen + dBendOffset + dPinRad * Convert.Cos(Ang);
					double dSlopeLen = HorLen / Convert.Cos(Ang);
					HypLen = dSlopeLen + (dBarDia + dPinRad);
					return;
				case welvaLixShapeValidation.SlopingHookType.ObtuseInclusive:
				{
					HorLen = (double)HorHkLen - (dBendOffset + dPinRad * Convert.Sin(Ang));
					VerLen = HorLen * Convert.Tan(Ang);
					VerHkLen = VerLen + (dBendOffset - dPinRad * Convert.Cos(Ang));
					double dInclSlopeLen = HorLen / Convert.Cos(Ang);
					HypLen = dInclSlopeLen + (dBarDia + dPinRad);
					return;
				}
				}
			}
			catch (ArithmeticException ex)
			{
				ProjectData.SetProjectError(ex);
				HorLen = 0.0;
				VerLen = 0.0;
				VerHkLen = 0.0;
				HypLen = 0.0;
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Given both legs, θ = atan(VerLen/HorLen) and the slope is VerLen/sinθ. So HorLen 400 and
		/// VerLen 300 give a slope of 500 before b is added.
		/// </summary>
		private void CalculateSlopingHookCalcFromHorAndVer(int HorLen, int VerLen, ref double HypLen, ref double VerHkLen, ref double HorHkLen, double dBarDia, double dPinDia, welvaLixShapeValidation.SlopingHookType SlopeHkType)
		{
			double dAng = 0.0;
			double dPinRad = 0.5 * dPinDia;
			double dBendOffset = dPinRad + dBarDia;
			try
			{
				switch (SlopeHkType)
				{
				case welvaLixShapeValidation.SlopingHookType.AcuteExclusive:
				case welvaLixShapeValidation.SlopingHookType.AcuteInclusive:
				{
					return;
				}
				case welvaLixShapeValidation.SlopingHookType.ObtuseExclusive:
					dAng = Convert.aTan((double)VerLen / (double)HorLen);
					HypLen = (double)VerLen / Convert.Sin(dAng) + (dBarDia + dPinRad);
					VerHkLen = (double)VerLen + dBendOffset + dPinRad * Convert.Cos(dAng);
					HorHkLen = (double)HorLen + dBendOffset - dBendOffset * Convert.Sin(dAng);
					return;
				case welvaLixShapeValidation.SlopingHookType.ObtuseInclusive:
					dAng = Convert.aTan((double)VerLen / (double)HorLen);
					HypLen = (double)VerLen / Convert.Sin(dAng) + (dBarDia + dPinRad);
					VerHkLen = (double)VerLen + (dBendOffset - dPinRad * Convert.Cos(dAng));
					HorHkLen = (double)HorLen + (dBendOffset + dPinRad * Convert.Sin(dAng));
					return;
				}
			}
			catch (ArithmeticException ex)
			{
				ProjectData.SetProjectError(ex);
				HypLen = 0.0;
				VerHkLen = 0.0;
				HorHkLen = 0.0;
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Given horizontal leg and angle, VerLen = HorLen·tanθ and the slope is HorLen/cosθ, with
		/// no inversion needed.
		/// </summary>
		private void CalculateSlopingHookCalcFromHorAndAng(int HorLen, double Ang, ref double HorHkLen, ref double HypLen, ref double VerHkLen, ref double VerLen, double dBarDia, double dPinDia, welvaLixShapeValidation.SlopingHookType SlopeHkType)
		{
			double dPinRad = 0.5 * dPinDia;
			double dBendOffset = dPinRad + dBarDia;
			try
			{
				switch (SlopeHkType)
				{
				case welvaLixShapeValidation.SlopingHookType.AcuteExclusive:
				case welvaLixShapeValidation.SlopingHookType.AcuteInclusive:
				{
					return;
				}
				case welvaLixShapeValidation.SlopingHookType.ObtuseExclusive:
				{
					VerLen = (double)HorLen * Convert.Tan(Ang);
					double dSlopeLen = (double)HorLen / Convert.Cos(Ang);
					HypLen = dSlopeLen + (dBarDia + dPinRad);
					VerHkLen = VerLen + dBendOffset + dPinRad * Convert.Cos(Ang);
					HorHkLen = (double)HorLen + dBendOffset - dBendOffset * Convert.Sin(Ang);
					return;
				}
				case welvaLixShapeValidation.SlopingHookType.ObtuseInclusive:
				{
					VerLen = (double)HorLen * Convert.Tan(Ang);
					double dSlopeLen = (double)HorLen / Convert.Cos(Ang);
					HypLen = dSlopeLen + (dBarDia + dPinRad);
					VerHkLen = VerLen + (dBendOffset - dPinRad * Convert.Cos(Ang));
					HorHkLen = (double)HorLen + (dBendOffset + dPinRad * Convert.Sin(Ang));
					return;
				}
				}
			}
			catch (ArithmeticException ex)
			{
				ProjectData.SetProjectError(ex);
				VerLen = 0.0;
				HypLen = 0.0;
				VerHkLen = 0.0;
				HorHkLen = 0.0;
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Given vertical hook length and vertical leg, the angle comes from the vertical hook
		/// relation. Then HorLen = VerLen/tanθ and the slope is VerLen/sinθ.
		/// </summary>
		private void CalculateSlopingHookCalcFromVerHkAndVer(int VerHkLen, int VerLen, ref double HorLen, ref double HypLen, ref double HorHkLen, double dBarDia, double dPinDia, welvaLixShapeValidation.SlopingHookType SlopeHkType)
		{
			double dAng = 0.0;
			double dPinRad = 0.5 * dPinDia;
			double dBendOffset = dPinRad + dBarDia;
			try
			{
				double dSlopeLen;
				double dInclSlopeLen;
				switch (SlopeHkType)
				{
				case welvaLixShapeValidation.SlopingHookType.AcuteExclusive:
				case welvaLixShapeValidation.SlopingHookType.AcuteInclusive:
				{
					return;
				}
				case welvaLixShapeValidation.SlopingHookType.ObtuseExclusive:
					// Exclusive: VerHk = Ver + b + p·cosθ gives cosθ = (VerHk − Ver − b)/p,
					// written here as a division by −p.
					dAng = Convert.aCos(((double)VerLen - (double)VerHkLen + dBendOffset) / -dPinRad);
					HorLen = (double)VerLen / Convert.Tan(dAng);
					HorHkLen = HorLen + dBendOffset - dBendOffset * Convert.Sin(dAng);
					dSlopeLen = (double)VerLen / Convert.Sin(dAng);
					HypLen = dSlopeLen + (dBarDia + dPinRad);
					return;
				case welvaLixShapeValidation.SlopingHookType.ObtuseInclusive:
				{
					// Inclusive: 2(Ver − VerHk + dBarDia)/dPinDia + 1 equals (Ver − VerHk + b)/p,
					// which is cosθ from VerHk = Ver + b − p·cosθ. Example: p 20, dBarDia 10, Ver
					// 300 and VerHk 320 give −0.5 + 1 = 0.5.
					dAng = Convert.aCos(2.0 * ((double)VerLen - (double)VerHkLen + dBarDia) / dPinDia + 1.0);
					HorLen = (double)VerLen / Convert.Tan(dAng);
					HorHkLen = HorLen + (dBendOffset + dPinRad * Convert.Sin(dAng));
					dInclSlopeLen = (double)VerLen / Convert.Sin(dAng);
					HypLen = dInclSlopeLen + (dBarDia + dPinRad);
					return;
				}
				}
			}
			catch (ArithmeticException ex)
			{
				ProjectData.SetProjectError(ex);
				HorLen = 0.0;
				HorHkLen = 0.0;
				HypLen = 0.0;
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Given vertical hook length and angle, the vertical hook relation is inverted for VerLen.
		/// Then HorLen = VerLen/tanθ and the slope is VerLen/sinθ.
		/// </summary>
		private void CalculateSlopingHookCalcFromVerHkAndAng(int VerHkLen, double Ang, ref double HorHkLen, ref double HorLen, ref double HypLen, ref double VerLen, double dBarDia, double dPinDia, welvaLixShapeValidation.SlopingHookType SlopeHkType)
		{
			double dPinRad = 0.5 * dPinDia;
			double dBendOffset = dPinRad + dBarDia;
			try
			{
				switch (SlopeHkType)
				{
				case welvaLixShapeValidation.SlopingHookType.AcuteExclusive:
				case welvaLixShapeValidation.SlopingHookType.AcuteInclusive:
				{
					return;
				}
				case welvaLixShapeValidation.SlopingHookType.ObtuseExclusive:
				{
					VerLen = (double)VerHkLen - dBendOffset - dPinRad * Convert.Cos(Ang);
					HorLen = VerLen / Convert.Tan(Ang);
					double dSlopeLen = VerLen / Convert.Sin(Ang);
					HypLen = dSlopeLen + (dBarDia + dPinRad);
					HorHkLen = HorLen + dBendOffset - dBendOffset * Convert.Sin(Ang);
					return;
				}
				case welvaLixShapeValidation.SlopingHookType.ObtuseInclusive:
				{
					VerLen = (double)VerHkLen - (dBendOffset - dPinRad * Convert.Cos(Ang));
					HorLen = VerLen / Convert.Tan(Ang);
					double dSlopeLen = VerLen / Convert.Sin(Ang);
					HypLen = dSlopeLen + (dBarDia + dPinRad);
					HorHkLen = HorLen + (dBendOffset + dPinRad * Convert.Sin(Ang));
					return;
				}
				}
			}
			catch (ArithmeticException ex)
			{
				ProjectData.SetProjectError(ex);
				VerLen = 0.0;
				HorLen = 0.0;
				HypLen = 0.0;
				HorHkLen = 0.0;
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Given vertical leg and angle, the slope is VerLen/sinθ and HorLen = VerLen/tanθ. Both
		/// hook lengths then follow from the shared relations.
		/// </summary>
		private void CalculateSlopingHookCalcFromVerAndAng(int VerLen, double Ang, ref double HorHkLen, ref double HorLen, ref double VerHkLen, ref double HypLen, double dBarDia, double dPinDia, welvaLixShapeValidation.SlopingHookType SlopeHkType)
		{
			double dPinRad = 0.5 * dPinDia;
			double dBendOffset = dPinRad + dBarDia;
			try
			{
				switch (SlopeHkType)
				{
				case welvaLixShapeValidation.SlopingHookType.AcuteExclusive:
				case welvaLixShapeValidation.SlopingHookType.AcuteInclusive:
				{
					return;
				}
				case welvaLixShapeValidation.SlopingHookType.ObtuseExclusive:
				{
					double dSlopeLen = (double)VerLen / Convert.Sin(Ang);
					HorLen = (double)VerLen / Convert.Tan(Ang);
					HypLen = dSlopeLen + (dBarDia + dPinRad);
					VerHkLen = (double)VerLen + dBendOffset + dPinRad * Convert.Cos(Ang);
					HorHkLen = HorLen + dBendOffset - dBendOffset * Convert.Sin(Ang);
					return;
				}
				case welvaLixShapeValidation.SlopingHookType.ObtuseInclusive:
				{
					double dSlopeLen = (double)VerLen / Convert.Sin(Ang);
					HorLen = (double)VerLen / Convert.Tan(Ang);
					HypLen = dSlopeLen + (dBarDia + dPinRad);
					VerHkLen = (double)VerLen + (dBendOffset - dPinRad * Convert.Cos(Ang));
					HorHkLen = HorLen + (dBendOffset + dPinRad * Convert.Sin(Ang));
					return;
				}
				}
			}
			catch (ArithmeticException ex)
			{
				ProjectData.SetProjectError(ex);
				HorLen = 0.0;
				HypLen = 0.0;
				VerHkLen = 0.0;
				HorHkLen = 0.0;
				ProjectData.ClearProjectError();
			}
		}
	}
}

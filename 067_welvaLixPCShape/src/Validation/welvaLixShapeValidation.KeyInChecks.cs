/*
 * Checks typed-in values for a shape against fixed formats and against the shape's own legs.
 * IsILen accepts a feet-and-inches length and returns "1" when it parses, or the Chr(255) marker
 * when it does not. ValidateLapCodeKeyIn sorts a lap code into class 0 to 3 and hands the tail of
 * longer codes to ValidateLapCodeKeyInEndPiece. ValidateLegNameAndType looks bracketed leg names
 * up in objShape.Components and uses FindAdjLeg to test adjacency. AddToStack and AddToEvalStack
 * classify one token at a time by character code and operator symbol, and both accept the same
 * Chr(255) marker that IsILen returns on failure.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using welvaLix.PC.Framework;
using welvaLix.PC.MiscFunctions;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace welvaLix.PC.Shape.Validation
{
	public partial class welvaLixShapeValidation
	{
		/// <summary>
		/// Splits op1 into feet and inches in one of three ways, then applies one shared set of
		/// inch rules. The result starts as the Chr(255) marker and becomes vTStr(1) only when a
		/// rule passes, so an empty op1 yields the marker.
		/// </summary>
		private string IsILen(string op1, string FromWhere)
		{
			string returnValue = Conversions.ToString(Strings.Chr(255));
			if (Operators.CompareString(op1, "", false) != 0)
			{
				int iPos = Strings.InStr(op1, ".", CompareMethod.Binary);
				string sFeet;
				string sInches;
				// A dot means decimal feet: the fraction, kept with its dot, is read as a number,
				// multiplied by 12, and the text of the product is cut at any dot to keep whole
				// inches. For example, "3.25" gives feet "3" and 0.25 × 12 = 3 inches.
				if (Operators.ConditionalCompareObjectGreater(iPos, 0, false))
				{
					sFeet = Strings.Left(op1, iPos - 1);
					sInches = Strings.Mid(op1, iPos, Strings.Len(op1) - iPos + 1);
					sInches = Utilities.vTStr(Utilities.vDbl(sInches) * 12.0);
					iPos = Strings.InStr(sInches, ".", CompareMethod.Binary);
					if (Operators.ConditionalCompareObjectGreater(iPos, 0, false))
					{
						sInches = Strings.Left(sInches, iPos - 1);
					}
				}
				else
				{
					// Without a dot, the separator depends on the caller: Chr(254) for "Eval" and
					// "-" for "DfltKeyIn". For any other FromWhere, iPos stays 0 from the dot
					// search, so the whole text is taken as feet.
					if (Operators.CompareString(FromWhere, "Eval", false) == 0)
					{
						iPos = Strings.InStr(op1, Conversions.ToString(Strings.Chr(254)), CompareMethod.Binary);
					}
					else if (Operators.CompareString(FromWhere, "DfltKeyIn", false) == 0)
					{
						iPos = Strings.InStr(op1, "-", CompareMethod.Binary);
					}
					if (Operators.ConditionalCompareObjectGreater(iPos, 0, false))
					{
						sFeet = Strings.Left(op1, iPos - 1);
						// The length passed to Mid runs past the end of op1 and Mid stops at the
						// end, so this takes everything after the separator; "5-063" gives feet
						// "5" and inches "063".
						sInches = Strings.Mid(op1, iPos + 1, Strings.Len(op1) - iPos + 2);
					}
					else
					{
						sFeet = op1;
						sInches = "";
					}
				}
				// Inches of four or more characters fail outright, since no branch below changes
				// the marker for them.
				if (Operators.ConditionalCompareObjectLess(Strings.Len(sInches), 4, false))
				{
					// The two feet branches apply identical inch rules, so only the feet test
					// differs: feet must be "0", empty, or have a vInt value above zero; feet such
					// as "00" fall through both branches and fail.
					if (Operators.CompareString(sFeet, "0", false) == 0 | Operators.CompareString(sFeet, "", false) == 0)
					{
						// Empty or all-zero inches pass, and one or two characters pass if their
						// value is under 12. Three characters pass only if the first two are under
						// 12 and the last digit is under 4, so "063" passes while "064" and "120"
						// fail.
						if (Operators.CompareString(sInches, "", false) == 0 | Operators.CompareString(sInches, "0", false) == 0 | Operators.CompareString(sInches, "00", false) == 0 | Operators.CompareString(sInches, "000", false) == 0)
						{
							returnValue = Utilities.vTStr(RuntimeHelpers.GetObjectValue((object)1));
						}
						else if (Operators.ConditionalCompareObjectLess(Strings.Len(sInches), 3, false))
						{
							if (Operators.ConditionalCompareObjectLess(Utilities.vInt(Strings.Left(sInches, 2)), 12, false))
							{
								returnValue = Utilities.vTStr(RuntimeHelpers.GetObjectValue((object)1));
							}
						}
						else if (Operators.ConditionalCompareObjectLess(Utilities.vInt(Strings.Right(sInches, 1)), 4, false) & Operators.ConditionalCompareObjectLess(Utilities.vInt(Strings.Left(sInches, 2)), 12, false))
						{
							returnValue = Utilities.vTStr(RuntimeHelpers.GetObjectValue((object)1));
						}
					}
					else if (Operators.ConditionalCompareObjectGreater(Utilities.vInt(sFeet), 0, false))
					{
						if (Operators.CompareString(sInches, "", false) == 0 | Operators.CompareString(sInches, "0", false) == 0 | Operators.CompareString(sInches, "00", false) == 0 | Operators.CompareString(sInches, "000", false) == 0)
						{
							returnValue = Utilities.vTStr(RuntimeHelpers.GetObjectValue((object)1));
						}
						else if (Operators.ConditionalCompareObjectLess(Strings.Len(sInches), 3, false))
						{
							if (Operators.ConditionalCompareObjectLess(Utilities.vInt(Strings.Left(sInches, 2)), 12, false))
							{
								returnValue = Utilities.vTStr(RuntimeHelpers.GetObjectValue((object)1));
							}
						}
						else if (Operators.ConditionalCompareObjectLess(Utilities.vInt(Strings.Right(sInches, 1)), 4, false) & Operators.ConditionalCompareObjectLess(Utilities.vInt(Strings.Left(sInches, 2)), 12, false))
						{
							returnValue = Utilities.vTStr(RuntimeHelpers.GetObjectValue((object)1));
						}
					}
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Returns 0 when the code is rejected, otherwise a class: 1 for "L" plus a letter; 3 for
		/// any code ending in "D", except a two-character "LD", which counts as 1; and 2 for the
		/// T/O/C digit forms checked below.
		/// </summary>
		private int ValidateLapCodeKeyIn(string sKeyIn)
		{
			// Upper-casing first lets every binary Like pattern below be written in capitals only.
			sKeyIn = sKeyIn.ToUpper();
			int result = 0;
			if (sKeyIn.Length == 2)
			{
				if (LikeOperator.LikeString(sKeyIn, "L[A-Z]", CompareMethod.Binary))
				{
					result = 1;
				}
				else if (LikeOperator.LikeString(Conversions.ToString(sKeyIn[checked(sKeyIn.Length - 1)]), "D", CompareMethod.Binary))
				{
					result = 3;
				}
				else if (LikeOperator.LikeString(sKeyIn, "[TOC]#", CompareMethod.Binary))
				{
					result = 2;
				}
			}
			else if (LikeOperator.LikeString(Conversions.ToString(sKeyIn[checked(sKeyIn.Length - 1)]), "D", CompareMethod.Binary))
			{
				result = 3;
			}
			else
			{
				// Fixed forms of three to five characters are tried first: "[TO]#[A-C]", then an
				// optional 3, 4 or S, then an optional < or >. So "T1A", "O2B<" and "T3C4>" return
				// 2 straight away.
				if (sKeyIn.Length == 3)
				{
					if (LikeOperator.LikeString(sKeyIn, "[TO]#[A-C]", CompareMethod.Binary))
					{
						result = 2;
					}
				}
				else if (sKeyIn.Length == 4)
				{
					if (LikeOperator.LikeString(sKeyIn, "[TO]#[A-C][34S]", CompareMethod.Binary) | LikeOperator.LikeString(sKeyIn, "[TO]#[A-C][<>]", CompareMethod.Binary))
					{
						result = 2;
					}
				}
				else if (sKeyIn.Length == 5 && LikeOperator.LikeString(sKeyIn, "[TO]#[A-C][34S][<>]", CompareMethod.Binary))
				{
					result = 2;
				}
				if (result > 0)
				{
					return result;
				}
				// These two whole words are accepted as class 2; every other code from here on
				// must begin with T, O or C followed by a digit.
				if (Operators.CompareString(sKeyIn, "LDT", false) == 0 | Operators.CompareString(sKeyIn, "LDC", false) == 0)
				{
					return 2;
				}
				if (sKeyIn.Length >= 2)
				{
					if (LikeOperator.LikeString(sKeyIn.Substring(0, 2), "[TOC]#", CompareMethod.Binary))
					{
						result = 2;
						// Later positions are tried in order: the third character may be L, A, B,
						// S or T; the fourth A, B, S or T; the fifth S or T. Any of these
						// positions may instead start an end piece, which
						// ValidateLapCodeKeyInEndPiece checks to the end of the string. So "C2L>"
						// passes with ">" as a one-character tail, while "C2LX" fails.
						if (sKeyIn.Length >= 3)
						{
							if (LikeOperator.LikeString(Conversions.ToString(sKeyIn[2]), "[L]", CompareMethod.Binary) || LikeOperator.LikeString(Conversions.ToString(sKeyIn[2]), "[AB]", CompareMethod.Binary) || LikeOperator.LikeString(Conversions.ToString(sKeyIn[2]), "[ST]", CompareMethod.Binary) || ValidateLapCodeKeyInEndPiece(sKeyIn, 2))
							{
								result = 2;
								// The end-piece test is repeated so the next position is read as a
								// letter only when index 2 did not start a tail. Without it,
								// "T1>5", whose tail ">5" is valid, would be rejected when "5"
								// failed the letter test at index 3.
								if (sKeyIn.Length >= 4 && !ValidateLapCodeKeyInEndPiece(sKeyIn, 2))
								{
									if (LikeOperator.LikeString(Conversions.ToString(sKeyIn[3]), "[AB]", CompareMethod.Binary) || LikeOperator.LikeString(Conversions.ToString(sKeyIn[3]), "[ST]", CompareMethod.Binary) || ValidateLapCodeKeyInEndPiece(sKeyIn, 3))
									{
										result = 2;
										if (sKeyIn.Length >= 5 && !ValidateLapCodeKeyInEndPiece(sKeyIn, 3))
										{
											if (LikeOperator.LikeString(Conversions.ToString(sKeyIn[4]), "[ST]", CompareMethod.Binary) || ValidateLapCodeKeyInEndPiece(sKeyIn, 4))
											{
												result = 2;
												// A sixth character is reached only after letters at
												// indexes 2 to 4, so it must start an end piece
												// itself; letters running past index 4 are rejected.
												if (sKeyIn.Length >= 6 && !ValidateLapCodeKeyInEndPiece(sKeyIn, 4))
												{
													if (ValidateLapCodeKeyInEndPiece(sKeyIn, 5))
													{
														result = 2;
													}
													else
													{
														result = 0;
													}
												}
											}
											else
											{
												result = 0;
											}
										}
									}
									else
									{
										result = 0;
									}
								}
							}
							else
							{
								result = 0;
							}
						}
					}
					else
					{
						result = 0;
					}
				}
				else
				{
					result = 0;
				}
			}
			return result;
		}

		/// <summary>
		/// Checks the lap-code tail from Pos to the end, which must start with &lt;, &gt; or a
		/// digit and be one to three characters long. One character must be "&gt;"; two must be
		/// "&gt;", "&lt;" or a digit, followed by a digit; three must be all digits. Longer tails
		/// fail.
		/// </summary>
		private bool ValidateLapCodeKeyInEndPiece(string KeyInVal, int Pos)
		{
			bool result;
			if (LikeOperator.LikeString(Conversions.ToString(KeyInVal[Pos]), "[<>#]", CompareMethod.Binary))
			{
				int iRemaining = KeyInVal.Substring(Pos).Length;
				if (iRemaining == 1)
				{
					if (Operators.CompareString(Conversions.ToString(KeyInVal[Pos]), ">", false) == 0)
					{
						result = true;
					}
					else
					{
						result = false;
					}
				}
				else if (iRemaining == 2)
				{
					if (LikeOperator.LikeString(KeyInVal.Substring(Pos), ">#", CompareMethod.Binary) | LikeOperator.LikeString(KeyInVal.Substring(Pos), "<#", CompareMethod.Binary) | LikeOperator.LikeString(KeyInVal.Substring(Pos), "##", CompareMethod.Binary))
					{
						result = true;
					}
					else
					{
						result = false;
					}
				}
				else if (iRemaining == 3)
				{
					if (LikeOperator.LikeString(KeyInVal.Substring(Pos), "##[1-3]", CompareMethod.Binary))
					{
						result = true;
					}
					else if (LikeOperator.LikeString(KeyInVal.Substring(Pos), "###", CompareMethod.Binary))
					{
						result = true;
					}
					else
					{
						result = false;
					}
				}
				else
				{
					result = false;
				}
			}
			else
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Returns true only when sName, myName and any non-empty sAdjName other than "-1" are
		/// bracketed, sName differs from myName and names a component, and the optional type and
		/// adjacency tests pass. sName and sAdjName are upper-cased and compared binary against "["
		/// + LegName + "]", so a stored name with lower-case letters never matches.
		/// </summary>
		private bool ValidateLegNameAndType(string sName, string sType, string myName, string sAdjName = "")
		{
			int iLegCount = 0;
			int iComp;
			int iLast;
			var returnValue = false;
			sName = Strings.Trim(sName);
			sAdjName = Strings.Trim(sAdjName);
			// This runs before the bracket checks; myName is not upper-cased, so a self-reference
			// is caught here only when myName is already in capitals.
			if (Operators.CompareString(Strings.UCase(sName), Utilities.vTStr(myName), false) == 0)
			{
				return returnValue;
			}
			if (!(Operators.CompareString(Strings.Left(sName, 1), "[", false) == 0 & Operators.CompareString(Strings.Right(Utilities.vTStr(sName), 1), "]", false) == 0))
			{
				return returnValue;
			}
			if (!(Operators.CompareString(Strings.Left(myName, 1), "[", false) == 0 & Operators.CompareString(Strings.Right(Utilities.vTStr(myName), 1), "]", false) == 0))
			{
				return returnValue;
			}
			if (Operators.CompareString(sAdjName, "", false) != 0 & Operators.CompareString(sAdjName, "-1", false) != 0 && !(Operators.CompareString(Strings.Left(sAdjName, 1), "[", false) == 0 & Operators.CompareString(Strings.Right(Utilities.vTStr(sAdjName), 1), "]", false) == 0))
			{
				return returnValue;
			}
			var blnMyLegFound = false;
			var blnDone = false;
			// Legs are the components that are not witness types; this count sets the index that a
			// missing start-side neighbour wraps to.
			iLast = checked(objShape.Components.Count() - 1);
			for (iComp = 0; iComp <= iLast; iComp = checked(iComp + 1))
			{
				if (!ShapeModes.IsWitnessType(objShape.Components[iComp].ElemType))
				{
					iLegCount = checked(iLegCount + 1);
				}
			}
			iLast = checked(objShape.Components.Count() - 1);
			// Legs are searched before witnesses, so a name shared by both resolves to the leg. On
			// a match the loop breaks and iComp keeps the matching index, which every branch below
			// reads through objShape.Components[iComp].
			for (iComp = 0; iComp <= iLast; iComp = checked(iComp + 1))
			{
				if (Operators.CompareString(Strings.UCase(sName), "[" + objShape.Components[iComp].LegName + "]", false) == 0 && !ShapeModes.IsWitnessType(objShape.Components[iComp].ElemType))
				{
					blnMyLegFound = true;
					blnDone = true;
					break;
				}
			}
			if (!blnDone)
			{
				iLast = checked(objShape.Components.Count() - 1);
				for (iComp = 0; iComp <= iLast; iComp = checked(iComp + 1))
				{
					if (Operators.CompareString(Strings.UCase(sName), "[" + objShape.Components[iComp].LegName + "]", false) == 0 && ShapeModes.IsWitnessType(objShape.Components[iComp].ElemType))
					{
						blnDone = true;
						break;
					}
				}
			}
			// When nothing matches, blnDone stays false and the result stays false; iComp then
			// lies past the last index and is not read.
			if (blnDone)
			{
				if (Operators.CompareString(Strings.UCase(sAdjName), "", false) != 0)
				{
					// An adjacency request against a witness component fails. "-1" asks for the
					// type test alone; any other value must name the leg FindAdjLeg finds at the
					// start or end coordinates of the matched leg.
					if (!blnMyLegFound)
					{
						returnValue = false;
					}
					else if (Operators.CompareString(sAdjName, "-1", false) == 0)
					{
						if (Operators.CompareString(sType, "", false) == 0)
						{
							returnValue = true;
						}
						else
						{
							returnValue = (Operators.CompareString(sType, objShape.Components[iComp].ElemType, false) == 0);
						}
					}
					else
					{
						int leftIndex = FindAdjLeg(objShape.Components[iComp].Coords.GetStart(), iComp);
						int rightIndex = FindAdjLeg(objShape.Components[iComp].Coords.GetEnd(), iComp);
						// Missing or out-of-range neighbours wrap around: the start side falls
						// back to the last leg (index iLegCount - 1), and the end side falls back to
						// the first leg (index 0).
						if (leftIndex > iLegCount | leftIndex == -1)
						{
							leftIndex = iLegCount - 1;
						}
						if (rightIndex < 0 | rightIndex == -1)
						{
							rightIndex = 0;
						}
						// An empty sType skips the element-type test; otherwise ElemType must
						// equal it exactly.
						if (Operators.CompareString(sType, "", false) == 0)
						{
							returnValue = (Operators.CompareString(Strings.UCase(sAdjName), "[" + objShape.Components[leftIndex].LegName + "]", false) == 0 | Operators.CompareString(Strings.UCase(sAdjName), "[" + objShape.Components[rightIndex].LegName + "]", false) == 0);
						}
						else
						{
							returnValue = (Operators.CompareString(sType, objShape.Components[iComp].ElemType, false) == 0 & (Operators.CompareString(Strings.UCase(sAdjName), "[" + objShape.Components[leftIndex].LegName + "]", false) == 0 | Operators.CompareString(Strings.UCase(sAdjName), "[" + objShape.Components[rightIndex].LegName + "]", false) == 0));
						}
					}
				}
				else if (Operators.CompareString(sType, "", false) == 0)
				{
					// With no adjacent name given, a witness component is accepted just as a leg
					// is, by name alone or by name and type.
					returnValue = true;
				}
				else if (blnMyLegFound)
				{
					returnValue = (Operators.CompareString(sType, objShape.Components[iComp].ElemType, false) == 0);
				}
				else
				{
					returnValue = (Operators.CompareString(sType, objShape.Components[iComp].ElemType, false) == 0);
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Returns true for tokens in the code ranges Chr(171) to Chr(230) or Chr(235) to Chr(243),
		/// equal to Chr(255), or that are a parenthesis or one of + - * / ^ &lt; = &gt;; any other
		/// token gives false.
		/// </summary>
		private bool AddToStack(string sTmpStr)
		{
			var returnValue = true;
			// The range tests are binary string comparisons, so a one-character token is tested by
			// its code and a longer token mainly by its first character. A longer token starting
			// with Chr(230) or Chr(243) sorts above the upper bound and falls outside the range.
			if (!(Operators.CompareString(sTmpStr, Conversions.ToString(Strings.Chr(171)), false) >= 0 & Operators.CompareString(sTmpStr, Conversions.ToString(Strings.Chr(230)), false) <= 0 | Operators.CompareString(sTmpStr, Conversions.ToString(Strings.Chr(235)), false) >= 0 & Operators.CompareString(sTmpStr, Conversions.ToString(Strings.Chr(243)), false) <= 0 | Operators.CompareString(sTmpStr, Conversions.ToString(Strings.Chr(255)), false) == 0) && !(Operators.CompareString(sTmpStr, "(", false) == 0 | Operators.CompareString(sTmpStr, ")", false) == 0 | Operators.CompareString(sTmpStr, "+", false) == 0 | Operators.CompareString(sTmpStr, "-", false) == 0 | Operators.CompareString(sTmpStr, "*", false) == 0 | Operators.CompareString(sTmpStr, "/", false) == 0 | Operators.CompareString(sTmpStr, "^", false) == 0 | Operators.CompareString(sTmpStr, "<", false) == 0 | Operators.CompareString(sTmpStr, "=", false) == 0 | Operators.CompareString(sTmpStr, ">", false) == 0))
			{
				returnValue = false;
			}
			return returnValue;
		}

		/// <summary>
		/// Nearly the inverse of AddToStack: true unless the token is in the two code ranges or is
		/// one of + - * / ^ &lt; = &gt;. Parentheses and Chr(255) appear in neither list here, so
		/// both helpers return true for them.
		/// </summary>
		private bool AddToEvalStack(string tmpStr)
		{
			var returnValue = false;
			if (!(Operators.CompareString(tmpStr, Conversions.ToString(Strings.Chr(171)), false) >= 0 & Operators.CompareString(tmpStr, Conversions.ToString(Strings.Chr(230)), false) <= 0 | Operators.CompareString(tmpStr, Conversions.ToString(Strings.Chr(235)), false) >= 0 & Operators.CompareString(tmpStr, Conversions.ToString(Strings.Chr(243)), false) <= 0) && !(Operators.CompareString(tmpStr, "+", false) == 0 | Operators.CompareString(tmpStr, "-", false) == 0 | Operators.CompareString(tmpStr, "*", false) == 0 | Operators.CompareString(tmpStr, "/", false) == 0 | Operators.CompareString(tmpStr, "^", false) == 0 | Operators.CompareString(tmpStr, "<", false) == 0 | Operators.CompareString(tmpStr, "=", false) == 0 | Operators.CompareString(tmpStr, ">", false) == 0))
			{
				returnValue = true;
			}
			return returnValue;
		}
	}
}

/*
 * Checks and completes the three legs of a sloping bar (the horizontal, vertical and hypotenuse
 * components of a Shape, picked by index). ProcessSlopeRuleCalculations reads each leg's length
 * and key-in, then fills unknown legs from a default-angle rule, a 45-degree plus entry or
 * CalculateSlopeMissingValues. When all three legs are known on final validation, it tests them as
 * a right triangle widened by each value's display range. A triple that fails goes to
 * SlopeAdjustWithInDisp, which searches the display ranges for the best-fitting integer triple, or
 * else to SlopeUpdateAllThreeDims. Errors are recorded in the shape's m_ShapeException before a
 * RuleViolatedException is thrown, and the method returns 2 when that field is set at the end.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using welvaLix.PC.Framework;
namespace welvaLix.PC.Shape.Validation
{
	public partial class welvaLixShapeValidation
	{

		//********************************************
		//	Name		: Sloping Calculation rules.
		//?"I" - UML - U.S. Customary
		//?"M" - Metric

		protected internal int ProcessSlopeRuleCalculations(ref Shape sObjShape, int iHypIndex, int iVerIndex, int iHorIndex, string sUML, bool FinalValid)
		{
			// Returns 2 when the slope loop reports validation finished or the shape holds a
			// ShapeException at the end, otherwise 0; negative indexes and legs still not positive
			// after calculation throw RuleViolatedException instead, after recording the message
			// on sObjShape.
			double db = default;
			double dc = default;
			int iMaxHorVal = 0, iMinHorVal = 0, iMaxVerVal = 0, iMinVerVal = 0, iMaxHypVal = 0, iMinHypVal = 0;
			// dSlopYMax and dSlopYMin end up as the lower and upper bound for the horizontal leg,
			// dSlopXMax and dSlopXMin for the vertical leg; the Max names hold the smaller value.
			double dSlopYMax = 0, dSlopYMin = 0, dSlopXMax = 0, dSlopXMin = 0;
			double dResult, dResult7, dResult5;
			bool bValidSlope;
			bool bSlopeValidationFinished = false;

			int iSaveHypVal;
			int iSaveVerVal;
			int iSaveHorVal;

			int iStatusFlag;
			int iSlopeResult;
			int iHypVal;
			int iVerVal;
			int iHorVal;
			iHypVal = 0;
			iVerVal = 0;
			iHorVal = 0;
			iStatusFlag = 0;
			string sDspHorLegSpecs;
			string sDspVerLegSpecs;
			string sDspHypLegSpecs;
			string sKeyInHorLegLgth;
			string sKeyInVerLegLgth;
			string sKeyInHypLegLgth;

			string sVariableDfltAngle = "";

			double dHypSpec;
			double dBarWidth;
			double dBarDepth;
			dResult7 = 0;
			dHypSpec = 0;
			dResult = 0;
			dResult5 = 0;
			bValidSlope = true;
			string sLgsInHypType = string.Empty;
			string sLgsInHorType = string.Empty;
			string sLgsInVerType = string.Empty;

			// Indexes are checked before any Components access; each failure records a localized
			// message, or fixed English text when m_Local is null, on the shape and throws.
			if (iHorIndex < 0)
			{
				RuleViolatedException ex;
				if (m_Local != null)
				{
					ex = new RuleViolatedException(m_Local.GetLocalMessage(3869, "", "", "", "", "", ""));
				}
				else
				{
					ex = new RuleViolatedException("Slope horizontal leg index has a negative value.");
				}
				sObjShape.m_ShapeException = new ShapeException(ex.Message);
				throw ex;
			}
			if (iVerIndex < 0)
			{
				RuleViolatedException ex;
				if (m_Local != null)
				{
					ex = new RuleViolatedException(m_Local.GetLocalMessage(3870, "", "", "", "", "", ""));
				}
				else
				{
					ex = new RuleViolatedException("Slope vertical leg index has a negative value.");
				}
				sObjShape.m_ShapeException = new ShapeException(ex.Message);
				throw ex;
			}
			if (iHypIndex < 0)
			{
				RuleViolatedException ex;
				if (m_Local != null)
				{
					ex = new RuleViolatedException(m_Local.GetLocalMessage(3871, "", "", "", "", "", ""));
				}
				else
				{
					ex = new RuleViolatedException("Slope hypotenuse leg index has a negative value.");
				}
				sObjShape.m_ShapeException = new ShapeException(ex.Message);
				throw ex;
			}
			// Each leg contributes its stored length (only positive lengths count as known below),
			// its display text, its key-in type and its leg name, which later rules and messages
			// use.
			iHorVal = sObjShape.Components[iHorIndex].Length;
			sDspHorLegSpecs = sObjShape.Components[iHorIndex].get_DisplayLength(false);
			sLgsInHorType = sObjShape.Components[iHorIndex].KeyIn;
			sKeyInHorLegLgth = sObjShape.Components[iHorIndex].LegName;

			iVerVal = sObjShape.Components[iVerIndex].Length;
			sDspVerLegSpecs = sObjShape.Components[iVerIndex].get_DisplayLength(false);
			sLgsInVerType = sObjShape.Components[iVerIndex].KeyIn;
			sKeyInVerLegLgth = sObjShape.Components[iVerIndex].LegName;

			iHypVal = sObjShape.Components[iHypIndex].Length;
			sDspHypLegSpecs = sObjShape.Components[iHypIndex].get_DisplayLength(false);
			sLgsInHypType = sObjShape.Components[iHypIndex].KeyIn;
			sKeyInHypLegLgth = sObjShape.Components[iHypIndex].LegName;

            sVariableDfltAngle = null;

			int i;
			// Finds the first rule on the hypotenuse leg whose Equation contains DfltAngle; after
			// the break, i still indexes that rule and is read again when the angle text is built,
			// so the loop variable must stay declared outside the loop.
			for (i = 0; i <= sObjShape.Rules.Count() - 1; i++)
			{
				if (Strings.InStr(sObjShape.Rules.get_Item(i).Equation, "DfltAngle", Microsoft.VisualBasic.CompareMethod.Binary) > 0 && sObjShape.Rules.get_Item(i).LegName == sKeyInHypLegLgth)
				{
                    sVariableDfltAngle = sKeyInHypLegLgth;
					break;
				}
			}

			// iStatusFlag counts how many of the three legs already have a positive length, from 0
			// to 3; two known legs are enough to derive the third.
			iStatusFlag = 0;
			if (iHypVal > 0)
			{
				iStatusFlag = iStatusFlag + 1;
			}
			if (iHorVal > 0)
			{
				iStatusFlag = iStatusFlag + 1;
			}
			if (iVerVal > 0)
			{
				iStatusFlag = iStatusFlag + 1;
			}
			// With only one leg known, an angle key-in on any leg lets SlopeProcessAngleEntry
			// derive the others; it updates the lengths and the count through its ref parameters.
			if (iStatusFlag == 1 && (IsAngleTypeKeyIn(sLgsInHypType) || IsAngleTypeKeyIn(sLgsInHorType) || IsAngleTypeKeyIn(sLgsInVerType)))
			{
                SlopeProcessAngleEntry(sObjShape, iHorIndex, iVerIndex, iHypIndex, ref iHorVal, ref iVerVal, ref iHypVal, ref iStatusFlag, sDspHorLegSpecs, sDspVerLegSpecs, sDspHypLegSpecs, sLgsInHorType, sLgsInVerType, sLgsInHypType, sUML, 1);
			}

			// Entered when at least two legs have a key-in of exactly + or = (the Like pattern
			// matches one whole character) and no more than one leg has a length, unless the shape
			// carries the IGNORE_DOUBLE_PLUS rule.
			if (((LikeOperator.LikeString(sLgsInHorType, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary) && LikeOperator.LikeString(sLgsInVerType, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary) && iStatusFlag <= 1) || (LikeOperator.LikeString(sLgsInHorType, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary) && LikeOperator.LikeString(sLgsInHypType, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary) && iStatusFlag <= 1) || (LikeOperator.LikeString(sLgsInVerType, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary) && LikeOperator.LikeString(sLgsInHypType, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary) && iStatusFlag <= 1)) && !SearchForAloneRule("IGNORE_DOUBLE_PLUS"))
			{

				if (!string.IsNullOrEmpty(sVariableDfltAngle))
				{
					if (sVariableDfltAngle == sKeyInHypLegLgth)
					{
						// Builds an angle key-in from the default-angle rule: Mid is 1-based, so
						// it keeps Equation's characters from the 11th up to but not including the
						// last one, and prefixes <.
						sLgsInHypType = "<" + Strings.Mid(sObjShape.Rules.get_Item(i).Equation, 11, sObjShape.Rules.get_Item(i).Equation.Length - 11);
                        if (iHypVal > 0 || iVerVal > 0 || iHorVal > 0)
						{
							double dAngle;
							// A slash means a rise/run ratio turned into an angle by arctangent;
							// otherwise the text after < is taken as degrees. For <1/1 the angle
							// is 45 degrees.
							int iSlashPos = Strings.InStr(sLgsInHypType, "/", Microsoft.VisualBasic.CompareMethod.Binary);
							if (iSlashPos > 0)
							{
								dAngle = Convert.aTan(Utilities.vDbl(Strings.Mid(sLgsInHypType, 2, iSlashPos - 2)) / Utilities.vDbl(Strings.Right(sLgsInHypType, Strings.Len(sLgsInHypType) - iSlashPos)));
							}
							else
							{
								dAngle = Convert.DegreesToRadians(Utilities.vDbl(Strings.Right(sLgsInHypType, Strings.Len(sLgsInHypType) - 1)));
							}
							// The angle is measured from the vertical leg: hypotenuse 100 at 45
							// degrees gives vertical and horizontal of about 70.7 each before
							// vInt. Only the first positive leg, in the order hypotenuse,
							// vertical, horizontal, is used as the base.
							if (iHypVal > 0)
							{
								iVerVal = Utilities.vInt(Convert.Cos(dAngle) * iHypVal);
								iHorVal = Utilities.vInt(Convert.Sin(dAngle) * iHypVal);
							}
							else if (iVerVal > 0)
							{
								iHorVal = Utilities.vInt(iVerVal * Convert.Tan(dAngle));
								iHypVal = Utilities.vInt(iVerVal / Convert.Cos(dAngle));
							}
							else if (iHorVal > 0)
							{
								iVerVal = Utilities.vInt(iHorVal / Convert.Tan(dAngle));
								iHypVal = Utilities.vInt(iHorVal / Convert.Sin(dAngle));
							}
							// Only the two legs are written back to the components, passed through
							// SymArith with 1; the hypotenuse stays in iHypVal, and iStatusFlag 3
							// marks all three as known.
							sObjShape.Components[iVerIndex].Length = Utilities.vInt(Convert.SymArith((double)iVerVal, 1d));
							sObjShape.Components[iHorIndex].Length = Utilities.vInt(Convert.SymArith((double)iHorVal, 1d));
							iStatusFlag = 3;
						}
					}
				}
				else
				{
					// Without a default angle, a plain + on the horizontal leg, or failing that on
					// the vertical leg, is read as a 45-degree angle before SlopeProcessAngleEntry
					// runs.
					if (Operators.CompareString(sLgsInHorType, "+", false) == 0)
					{
						sLgsInHorType = "<45";
					}
					else
					{
						if (Operators.CompareString(sLgsInVerType, "+", false) == 0)
						{
							sLgsInVerType = "<45";
						}
					}
					SlopeProcessAngleEntry(sObjShape, iHorIndex, iVerIndex, iHypIndex, ref iHorVal, ref iVerVal, ref iHypVal, ref iStatusFlag, sDspHorLegSpecs, sDspVerLegSpecs, sDspHypLegSpecs, sLgsInHorType, sLgsInVerType, sLgsInHypType, sUML, 1);
					// The positive legs are added on top of the count SlopeProcessAngleEntry left
					// in iStatusFlag, not counted afresh.
					if (iHypVal > 0)
					{
						iStatusFlag = iStatusFlag + 1;
					}
					if (iHorVal > 0)
					{
						iStatusFlag = iStatusFlag + 1;
					}
					if (iVerVal > 0)
					{
						iStatusFlag = iStatusFlag + 1;
					}
				}
			}

			// Legs are added as required through AddReqRule only when some leg is known and all
			// three legs are both enabled and shown on screen.
			if (iStatusFlag > 0 && sObjShape.Components[iHorIndex].EnabOnScrn && sObjShape.Components[iHorIndex].DspOnScrn && sObjShape.Components[iVerIndex].EnabOnScrn && sObjShape.Components[iVerIndex].DspOnScrn && sObjShape.Components[iHypIndex].EnabOnScrn && sObjShape.Components[iHypIndex].DspOnScrn)
			{
				AddReqRule(ref sObjShape, sKeyInHorLegLgth);
				AddReqRule(ref sObjShape, sKeyInVerLegLgth);
				AddReqRule(ref sObjShape, sKeyInHypLegLgth);
			}
			if (iStatusFlag >= 2)
			{

				// Full check: with all three legs known during final validation, the loop tests
				// them as a right triangle and nudges or refits them until the test settles.
				if (iStatusFlag == 3 && m_FinalValidation == true)
				{

					double dShortHypSpec;
					double dShortBarWidth;
					bValidSlope = true;
					bool bLength_Not_Found = true;
					while (bLength_Not_Found)
					{
						// tempMaxMin uses elements 1 to 4; element 0 is left unused.
						double[] tempMaxMin = new double[5];
						// For U.S. Customary, FindDispLgthRange gives the lowest and highest
						// length that share the value's display text, and each bound is widened by
						// half a unit; metric values use just the value plus or minus 0.5.
						if (Operators.CompareString(sUML, "I", false) == 0)
						{

							FindDispLgthRange(iHorVal, ref iMinHorVal, ref iMaxHorVal, sUML);   // find max & min range of given display exp
							// Bounds by name: dResult7 and dHypSpec are the horizontal low and
							// high, dBarWidth and dResult5 the vertical low and high,
							// dShortBarWidth and dShortHypSpec the hypotenuse low and high.
							dResult7 = iMinHorVal - 0.5;
							dHypSpec = iMaxHorVal + 0.5;

							FindDispLgthRange(iVerVal, ref iMinVerVal, ref iMaxVerVal, sUML);   // find max & min range of given display exp

							dBarWidth = iMinVerVal - 0.5;
							dResult5 = iMaxVerVal + 0.5;

							FindDispLgthRange(iHypVal, ref iMinHypVal, ref iMaxHypVal, sUML);   // find max & min range of given display exp

							dShortBarWidth = iMinHypVal - 0.5;
							dShortHypSpec = iMaxHypVal + 0.5;
						}
						else
						{
							dResult7 = iHorVal - 0.5;
							dHypSpec = iHorVal + 0.5;
							dBarWidth = iVerVal - 0.5;
							dResult5 = iVerVal + 0.5;
							dShortBarWidth = iHypVal - 0.5;
							dShortHypSpec = iHypVal + 0.5;
						}
						// Hypotenuse bounds come from both legs at their low ends and at their
						// high ends. Metric 300, 400, 500 gives about 499.3 to 500.7, so a
						// hypotenuse of 500 passes.
						dBarDepth = System.Math.Sqrt(dResult7 * dResult7 + dBarWidth * dBarWidth);
						dResult = System.Math.Sqrt(dHypSpec * dHypSpec + dResult5 * dResult5);

						// The four differences of a hypotenuse bound and a vertical bound; the
						// smallest non-negative one goes to db and the largest to dc, both seeded
						// from element 1 even if it is negative.
						tempMaxMin[1] = dShortBarWidth - dBarWidth;
						tempMaxMin[2] = dShortBarWidth - dResult5;

						tempMaxMin[3] = dShortHypSpec - dBarWidth;
						tempMaxMin[4] = dShortHypSpec - dResult5;

						db = tempMaxMin[1];
						dc = tempMaxMin[1];

						for (int ij = 2; ij <= 4; ij++)
						{
							// An element lower than db but negative falls to the else-if and is
							// only tried as a new maximum.
							if (tempMaxMin[ij] < db && tempMaxMin[ij] >= 0)
							{
								db = tempMaxMin[ij];
							}
							else if (tempMaxMin[ij] > dc)
							{
								dc = tempMaxMin[ij];
							}
						}
						double dyz;

						// The pair behind db gives sqrt(hyp squared minus vertical squared) as the
						// lowest horizontal leg, and dc gives the highest; a zero db sets 0. For
						// 300, 400, 500 the differences are 100, 99, 101, 100, so db is 99 giving
						// about 298.5 and dc is 101 giving about 301.5.
						if (db == 0)
						{
							dSlopYMax = 0;
						}
						else
						{
							dyz = db;
							// Exact equality works because db was copied from one of these
							// elements; on ties the first matching element wins.
							if (dyz == tempMaxMin[1])
							{
								dSlopYMax = System.Math.Sqrt(dShortBarWidth * dShortBarWidth - dBarWidth * dBarWidth);
							}
							else
							{
								if (dyz == tempMaxMin[2])
								{
									dSlopYMax = System.Math.Sqrt(dShortBarWidth * dShortBarWidth - dResult5 * dResult5);
								}
								else
								{
									if (dyz == tempMaxMin[3])
									{
										dSlopYMax = System.Math.Sqrt(dShortHypSpec * dShortHypSpec - dBarWidth * dBarWidth);
									}
									else
									{
										if (dyz == tempMaxMin[4])
										{
											dSlopYMax = System.Math.Sqrt(dShortHypSpec * dShortHypSpec - dResult5 * dResult5);
										}
									}
								}
							}
						}
						double dzz = dc;
						if (dzz == tempMaxMin[1])
						{
							dSlopYMin = System.Math.Sqrt(dShortBarWidth * dShortBarWidth - dBarWidth * dBarWidth);
						}
						else
						{
							if (dzz == tempMaxMin[2])
							{
								dSlopYMin = System.Math.Sqrt(dShortBarWidth * dShortBarWidth - dResult5 * dResult5);
							}
							else
							{
								if (dzz == tempMaxMin[3])
								{
									dSlopYMin = System.Math.Sqrt(dShortHypSpec * dShortHypSpec - dBarWidth * dBarWidth);
								}
								else
								{
									if (dzz == tempMaxMin[4])
									{
										dSlopYMin = System.Math.Sqrt(dShortHypSpec * dShortHypSpec - dResult5 * dResult5);
									}
								}
							}
						}

						// Same search with the horizontal bounds in place of the vertical ones,
						// giving the vertical leg's lower bound dSlopXMax and upper bound
						// dSlopXMin.
						tempMaxMin[1] = dShortBarWidth - dResult7;
						tempMaxMin[2] = dShortBarWidth - dHypSpec;

						tempMaxMin[3] = dShortHypSpec - dResult7;
						tempMaxMin[4] = dShortHypSpec - dHypSpec;

						db = tempMaxMin[1];
						dc = tempMaxMin[1];

						for (int ij = 2; ij <= 4; ij++)
						{
							if (tempMaxMin[ij] < db && tempMaxMin[ij] >= 0)
							{
								db = tempMaxMin[ij];
							}
							else if (tempMaxMin[ij] > dc)
							{
								dc = tempMaxMin[ij];
							}
						}
						double dyz2;
						if (db == 0)
						{
							dSlopXMax = 0;
						}
						else
						{
							dyz2 = db;
							if (dyz2 == tempMaxMin[1])
							{
								dSlopXMax = System.Math.Sqrt(dShortBarWidth * dShortBarWidth - dResult7 * dResult7);
							}
							else
							{
								if (dyz2 == tempMaxMin[2])
								{
									dSlopXMax = System.Math.Sqrt(dShortBarWidth * dShortBarWidth - dHypSpec * dHypSpec);
								}
								else
								{
									if (dyz2 == tempMaxMin[3])
									{
										dSlopXMax = System.Math.Sqrt(dShortHypSpec * dShortHypSpec - dResult7 * dResult7);
									}
									else
									{
										if (dyz2 == tempMaxMin[4])
										{
											dSlopXMax = System.Math.Sqrt(dShortHypSpec * dShortHypSpec - dHypSpec * dHypSpec);
										}
									}
								}
							}
						}

						double dzz2 = dc;
						if (dzz2 == tempMaxMin[1])
						{
							dSlopXMin = System.Math.Sqrt(dShortBarWidth * dShortBarWidth - dResult7 * dResult7);
						}
						else
						{
							if (dzz2 == tempMaxMin[2])
							{
								dSlopXMin = System.Math.Sqrt(dShortBarWidth * dShortBarWidth - dHypSpec * dHypSpec);
							}
							else
							{
								if (dzz2 == tempMaxMin[3])
								{
									dSlopXMin = System.Math.Sqrt(dShortHypSpec * dShortHypSpec - dResult7 * dResult7);
								}
								else
								{
									if (dzz2 == tempMaxMin[4])
									{
										dSlopXMin = System.Math.Sqrt(dShortHypSpec * dShortHypSpec - dHypSpec * dHypSpec);
									}
								}
							}
						}

						// The triple fails if the hypotenuse lies outside its bounds from the
						// legs, or if either leg lies outside its bounds from the hypotenuse and
						// the other leg; vInt is applied to each bound before comparing.
						if (!(Utilities.vInt(dBarDepth) <= iHypVal && iHypVal <= Utilities.vInt(dResult)) || !(Utilities.vInt(dSlopYMax) <= iHorVal && iHorVal <= Utilities.vInt(dSlopYMin)) || !(Utilities.vInt(dSlopXMax) <= iVerVal && iVerVal <= Utilities.vInt(dSlopXMin)))
						{
							bValidSlope = true;
							bLength_Not_Found = false;
							// Failing triple: errors from this validation pass are discarded, and
							// the loop ends after this pass.
							try
							{
								ValidateSlopingDimensions(ref sObjShape, iHypVal, iHorVal, iVerVal, sKeyInHypLegLgth, sKeyInHorLegLgth, sKeyInVerLegLgth, sUML, true, true);
							}
							catch (RuleViolatedException e)
							{
								ProjectData.SetProjectError(e);
								var ErrorX = e;
								ProjectData.ClearProjectError();
							}
							finally
							{
								// Values are saved so they can be restored if
								// SlopeAdjustWithInDisp finds no fitting triple, which it signals
								// with zeros.
								iSaveHorVal = iHorVal;
								iSaveVerVal = iVerVal;
								iSaveHypVal = iHypVal;
								// The refit runs only when at least one leg has a plain key-in,
								// meaning one with none of +, =, /, \, <, > or *.
								if (!(SlopeNeedsCalcKeyIn(sLgsInHorType) && SlopeNeedsCalcKeyIn(sLgsInVerType) && SlopeNeedsCalcKeyIn(sLgsInHypType)))
								{
									SlopeAdjustWithInDisp(ref iHorVal, ref iVerVal, ref iHypVal, sUML);
								}
								if (iHorVal == 0 || iVerVal == 0 || iHypVal == 0)
								{
									iHorVal = iSaveHorVal;
									iVerVal = iSaveVerVal;
									iHypVal = iSaveHypVal;
									// SlopeUpdateAllThreeDims gets the original values and may set
									// bSlopeValidationFinished.
									iSlopeResult = SlopeUpdateAllThreeDims(iHypIndex, iVerIndex, iHorIndex, sUML, ref iHorVal, ref iVerVal, ref iHypVal, sDspHorLegSpecs, sDspVerLegSpecs, sDspHypLegSpecs, sLgsInHorType, sLgsInVerType, sLgsInHypType, iStatusFlag, ref bSlopeValidationFinished, ref sObjShape);
								}
							}
							// Once finished, legs keyed as + or = are cleared to 0 in the
							// components. If bSlopeBarRecursiveFlag is set, it is cleared for the
							// nested call so that call cannot recurse again, then set again unless
							// the nested call returned 2.
							if (bSlopeValidationFinished == true)
							{
								if (LikeOperator.LikeString(sObjShape.Components[iHypIndex].KeyIn, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary))
								{
									sObjShape.Components[iHypIndex].Length = 0;
								}
								if (LikeOperator.LikeString(sObjShape.Components[iHorIndex].KeyIn, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary))
								{
									sObjShape.Components[iHorIndex].Length = 0;
								}
								if (LikeOperator.LikeString(sObjShape.Components[iVerIndex].KeyIn, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary))
								{
									sObjShape.Components[iVerIndex].Length = 0;
								}
								if (bSlopeBarRecursiveFlag == true)
								{
									bSlopeBarRecursiveFlag = false;
									iSlopeResult = ProcessSlopeRuleCalculations(ref sObjShape, iHypIndex, iVerIndex, iHorIndex, sUML, true);
									if (iSlopeResult == 2)
									{
										return 2;
									}
									bSlopeBarRecursiveFlag = true;
								}
							}
							if (bSlopeValidationFinished == true)
							{
								return 2;
							}
						}
						else
						{
							// Passing triple with the hypotenuse equal to the horizontal leg: the
							// loop runs again after a nudge. An angle or +/= horizontal is cut by
							// 1, else an angle or +/= hypotenuse grows by 1; metric stops here
							// with the values written to objShape; U.S. Customary shrinks the leg
							// if hyp + 1 would pass the upper hypotenuse bound dResult, else grows
							// the hypotenuse.
							if (iHypVal == iHorVal)
							{
								bLength_Not_Found = true;
								if (IsAngleTypeKeyIn(sLgsInHorType) || Conversions.ToBoolean(Operators.LikeObject(sLgsInHorType, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary)))
								{
									iHorVal = iHorVal - 1;
								}
								else if (IsAngleTypeKeyIn(sLgsInHypType) || Conversions.ToBoolean(Operators.LikeObject(sLgsInHypType, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary)))
								{
									iHypVal = iHypVal + 1;
								}
								else if (Operators.CompareString(sUML, "I", false) != 0)
								{
									bValidSlope = false;
									bLength_Not_Found = false;
									objShape.Components[iHypIndex].Length = iHypVal;
									objShape.Components[iHorIndex].Length = iHorVal;
									objShape.Components[iVerIndex].Length = iVerVal;
								}
								else if (iHypVal + 1 > dResult)
								{
									iHorVal = iHorVal - 1;
								}
								else
								{
									iHypVal = iHypVal + 1;
								}
							}
							else if (iHypVal == iVerVal)
							{
								bLength_Not_Found = true;
								if (IsAngleTypeKeyIn(sLgsInVerType) || Conversions.ToBoolean(Operators.LikeObject(sLgsInVerType, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary)))
								{
									iVerVal = iVerVal - 1;
								}
								else if (IsAngleTypeKeyIn(sLgsInHypType) || Conversions.ToBoolean(Operators.LikeObject(sLgsInHypType, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary)))
								{
									iHypVal = iHypVal + 1;
								}
								else if (Operators.CompareString(sUML, "I", false) != 0)
								{
									bValidSlope = false;
									bLength_Not_Found = false;
									objShape.Components[iHypIndex].Length = iHypVal;
									objShape.Components[iHorIndex].Length = iHorVal;
									objShape.Components[iVerIndex].Length = iVerVal;
								}
								else if (iHypVal + 1 > dResult)
								{
									iVerVal = iVerVal - 1;
								}
								else
								{
									iHypVal = iHypVal + 1;
								}
							}
							else
							{
								// A passing triple with distinct sides ends the loop; bValidSlope
								// is cleared and handed to the last ValidateSlopingDimensions
								// call, and the values are written to objShape's components.
								bValidSlope = false;
								bLength_Not_Found = false;
								objShape.Components[iHypIndex].Length = iHypVal;
								objShape.Components[iHorIndex].Length = iHorVal;
								objShape.Components[iVerIndex].Length = iVerVal;
							}
						}
					}
				} //if (iStatusFlag == 3 && m_FinalValidation == true)
				else
				{

					// Two legs known, or not the final pass: validate first, then derive the
					// missing legs.
					ValidateSlopingDimensions(ref sObjShape, iHypVal, iHorVal, iVerVal, sKeyInHypLegLgth, sKeyInHorLegLgth, sKeyInVerLegLgth, sUML, FinalValid, true);
					// A <45 leg paired with a + or = leg means both legs are equal. Whichever of
					// hor or ver is positive is copied to the other (hor wins if both are), then
					// each leg marked <45 or +/= is recalculated, and a +/= hypotenuse is
					// recalculated from the two legs.
					if ((Operators.CompareString(sLgsInHorType, "<45", false) == 0 | Operators.CompareString(sLgsInVerType, "<45", false) == 0) & (Conversions.ToBoolean(Operators.LikeObject(sLgsInVerType, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary)) | Conversions.ToBoolean(Operators.LikeObject(sLgsInHorType, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary))))
					{
						if (iHorVal > 0)
						{
							iVerVal = iHorVal;
						}
						if (iVerVal > 0)
						{
							iHorVal = iVerVal;
						}
						if (Operators.CompareString(sLgsInHorType, "<45", false) == 0 | Conversions.ToBoolean(Operators.LikeObject(sLgsInHorType, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary)))
						{
							iHorVal = CalculateSlopeMissingValues(ref sObjShape, iHorIndex, iHypVal, iVerVal, sUML, false);
						}
						if (Operators.CompareString(sLgsInVerType, "<45", false) == 0 | Conversions.ToBoolean(Operators.LikeObject(sLgsInVerType, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary)))
						{
							iVerVal = CalculateSlopeMissingValues(ref sObjShape, iVerIndex, iHypVal, iHorVal, sUML, false);
						}
						if (Conversions.ToBoolean(Operators.LikeObject(sLgsInHypType, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary)))
						{
							iHypVal = CalculateSlopeMissingValues(ref sObjShape, iHypIndex, iHorVal, iVerVal, sUML, true);
						}
					}
					else //if invalid do the normal calculation
					{
						// Otherwise only the first non-positive leg, in the order horizontal,
						// vertical, hypotenuse, is calculated; the last argument true marks the
						// hypotenuse case.
						if (iHorVal <= 0)
						{
							iHorVal = CalculateSlopeMissingValues(ref sObjShape, iHorIndex, iHypVal, iVerVal, sUML, false);
						}
						else if (iVerVal <= 0)
						{
							iVerVal = CalculateSlopeMissingValues(ref sObjShape, iVerIndex, iHypVal, iHorVal, sUML, false);
						}
						else if (iHypVal <= 0)
						{
							iHypVal = CalculateSlopeMissingValues(ref sObjShape, iHypIndex, iHorVal, iVerVal, sUML, true);
						}
					}
				}
			}
			// Runs on every path that reaches here, with FinalValid forced true and the
			// bValidSlope result from the loop.
			ValidateSlopingDimensions(ref sObjShape, iHypVal, iHorVal, iVerVal, sKeyInHypLegLgth, sKeyInHorLegLgth, sKeyInVerLegLgth, sUML, true, bValidSlope);
			// With at least two legs known, any leg still 0 or less is an error. The message names
			// the leg when it is shown on screen and otherwise speaks of the sloping bar, and the
			// leg name is stored with the ShapeException.
			if (iStatusFlag > 1)
			{
				if (iHypVal <= 0)
				{
                    string legendDescr = string.Empty;
					if (m_Local != null)
					{
						if (sObjShape.Components[iHypIndex].DspOnScrn)
						{
							legendDescr = m_Local.GetLocalMessage(3872, sKeyInHypLegLgth, "", "", "", "", "");
						}
						else
						{
							legendDescr = m_Local.GetLocalMessage(3897, "", "", "", "", "", "");
						}
					}
					else
					{
						legendDescr = "Error in calculating " + (sObjShape.Components[iHypIndex].DspOnScrn ? "Leg " + sKeyInHypLegLgth + "." : "for sloping bar.");
					}
					var ex = new RuleViolatedException(legendDescr);
					sObjShape.m_ShapeException = new ShapeException(ex.Message, sKeyInHypLegLgth);
					throw ex;
				}
				if (iHorVal <= 0)
				{
                    string legendDescr = string.Empty;
					if (m_Local != null)
					{
						if (sObjShape.Components[iHorIndex].DspOnScrn)
						{
							legendDescr = m_Local.GetLocalMessage(3872, sKeyInHorLegLgth, "", "", "", "", "");
						}
						else
						{
							legendDescr = m_Local.GetLocalMessage(3897, "", "", "", "", "", "");
						}
					}
					else
					{
						legendDescr = "Error in calculating " + (sObjShape.Components[iHorIndex].DspOnScrn ? "Leg " + sKeyInHorLegLgth + "." : "for sloping bar.");
					}
					var ex = new RuleViolatedException(legendDescr);
					sObjShape.m_ShapeException = new ShapeException(ex.Message, sKeyInHorLegLgth);
					throw ex;
				}
				if (iVerVal <= 0)
				{
                    string legendDescr = string.Empty;
					if (m_Local != null)
					{
						if (sObjShape.Components[iVerIndex].DspOnScrn)
						{
							legendDescr = m_Local.GetLocalMessage(3872, sKeyInVerLegLgth, "", "", "", "", "");
						}
						else
						{
							legendDescr = m_Local.GetLocalMessage(3897, "", "", "", "", "", "");
						}
					}
					else
					{
						legendDescr = "Error in calculating " + (sObjShape.Components[iVerIndex].DspOnScrn ? "Leg " + sKeyInVerLegLgth + "." : "for sloping bar.");
					}
					var ex = new RuleViolatedException(legendDescr);
					sObjShape.m_ShapeException = new ShapeException(ex.Message, sKeyInVerLegLgth);
					throw ex;
				}
			}
			// A ShapeException on the shape at this point, from the calls above or set before,
			// makes the result 2.
			if (sObjShape.m_ShapeException != null)
			{
				return 2;
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Brute-force refit: tries every integer triple within the three display ranges from
		/// FindDispLgthRange and returns, through the ref parameters, the triple with the smallest
		/// total mismatch that AreTwoDimsCloseEnough accepts on all three sides. If none is
		/// accepted, all three come back 0, which the caller checks. The work grows with the
		/// product of the three range widths.
		/// </summary>
		private void SlopeAdjustWithInDisp(ref int iHorVal, ref int iVerVal, ref int iHypVal, string sUML)
		{

			double dTotalDelta = System.Double.MaxValue;
			double dResult = default;
			double dResult3 = default;
			double dResult2 = default;
			dResult = 0;
			dResult2 = 0;
			dResult3 = 0;
			int iHorMaxVal = 0;
			int iHorMinVal = 0;
			int iVerMaxVal = 0;
			int iVerMinVal = 0;
			int iHypMaxVal = 0;
			int iHypMinVal = 0;

			FindDispLgthRange(iHorVal, ref iHorMinVal, ref iHorMaxVal, sUML);   // find max & min range of given display exp
			FindDispLgthRange(iVerVal, ref iVerMinVal, ref iVerMaxVal, sUML);   // find max & min range of given display exp
			FindDispLgthRange(iHypVal, ref iHypMinVal, ref iHypMaxVal, sUML);   // find max & min range of given display exp
			int iTempHorVal = 0;
			int iTempVerVal = 0;
			int iTempHypVal = 0;
			// The ref parameters double as loop counters, so their inputs are lost here and only
			// the saved best values are written back after the loops.
			for (iHorVal = iHorMinVal; iHorVal <= iHorMaxVal; iHorVal++)
			{
				for (iVerVal = iVerMinVal; iVerVal <= iVerMaxVal; iVerVal++)
				{
					for (iHypVal = iHypMinVal; iHypVal <= iHypMaxVal; iHypVal++)
					{
						// Each side is recomputed from the other two; Abs keeps the square root
						// real when a leg exceeds the hypotenuse. For 3, 4, 5 the three results
						// are 5, 4 and 3, a delta of 0.
						dResult = Convert.Sqrt(System.Math.Pow(iHorVal, 2) + System.Math.Pow(iVerVal, 2));
						dResult2 = Convert.Sqrt(System.Math.Abs(System.Math.Pow(iHypVal, 2) - System.Math.Pow(iHorVal, 2)));
						dResult3 = Convert.Sqrt(System.Math.Abs(System.Math.Pow(iHypVal, 2) - System.Math.Pow(iVerVal, 2)));

						double dTempDelta = System.Math.Abs(dResult - iHypVal) + System.Math.Abs(dResult3 - iHorVal) + System.Math.Abs(dResult2 - iVerVal);
						// A strictly smaller delta is needed to replace the best, so among ties
						// the first triple found is kept, ordered by lowest horizontal, then
						// vertical, then hypotenuse.
						if (dTempDelta < dTotalDelta && AreTwoDimsCloseEnough(dResult, iHypVal, sUML) && AreTwoDimsCloseEnough(dResult2, iVerVal, sUML) && AreTwoDimsCloseEnough(dResult3, iHorVal, sUML))
						{
							dTotalDelta = dTempDelta;   // save this best delta
							iTempHorVal = iHorVal;      // save this horizontal best value
							iTempVerVal = iVerVal;      // save this best vertical value
							iTempHypVal = iHypVal;      // save this best hypotenuse value

						}
					}
				}
			}
			iHorVal = iTempHorVal;      // set all 3 of the slope values to best possible value in display range
			iVerVal = iTempVerVal;
			iHypVal = iTempHypVal;
		}

		/// <summary>
		/// True when the key-in is exactly + or =, or contains /, \, &lt;, &gt; or *;
		/// ProcessSlopeRuleCalculations skips the display-range refit only when all three legs give
		/// true.
		/// </summary>
		private bool SlopeNeedsCalcKeyIn(string KeyIn)
		{
			bool bNeedsCalc = false;
			if (Conversions.ToBoolean(Operators.OrObject(Operators.OrObject(Operators.LikeObject(KeyIn, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary), Operators.ConditionalCompareObjectGreater(Strings.InStr(KeyIn, "/", Microsoft.VisualBasic.CompareMethod.Binary), 0, false)), Operators.ConditionalCompareObjectGreater(Strings.InStr(KeyIn, "\\", Microsoft.VisualBasic.CompareMethod.Binary), 0, false))) || Conversions.ToBoolean(Operators.OrObject(Operators.OrObject(Operators.ConditionalCompareObjectGreater(Strings.InStr(KeyIn, "<", Microsoft.VisualBasic.CompareMethod.Binary), 0, false), Operators.ConditionalCompareObjectGreater(Strings.InStr(KeyIn, ">", Microsoft.VisualBasic.CompareMethod.Binary), 0, false)), Operators.ConditionalCompareObjectGreater(Strings.InStr(KeyIn, "*", Microsoft.VisualBasic.CompareMethod.Binary), 0, false))))
			{
				bNeedsCalc = true;
			}
			return bNeedsCalc;
		}

		/// <summary>
		/// Reloads the caller's working values from the components' stored lengths. The fourth
		/// value is read only when iVal4 is not -1 on entry and iIndex4 is above 0, so index 0 is
		/// never read as a fourth leg.
		/// </summary>
		private void ResetIValuesFromOShape(ref Shape oShape, int iIndex1, int iIndex2, int iIndex3, ref int iVal1, ref int iVal2, ref int iVal3, [System.Runtime.InteropServices.Optional][System.Runtime.InteropServices.DefaultParameterValue(-1)] int iIndex4, [System.Runtime.InteropServices.Optional][System.Runtime.InteropServices.DefaultParameterValue(-1)] ref int iVal4)
		{
			iVal1 = oShape.Components[iIndex1].Length;
			iVal2 = oShape.Components[iIndex2].Length;
			iVal3 = oShape.Components[iIndex3].Length;
			if (iVal4 != -1 & iIndex4 > 0)
			{
				iVal4 = oShape.Components[iIndex4].Length;
			}
		}
	}
}

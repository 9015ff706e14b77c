#region

using System;
using welvaLix.PC.Common;
using welvaLix.Framework.Localization;
using welvaLix.PC.Framework;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

#endregion

namespace welvaLix.PC.Shape.Validation
{
    public partial class welvaLixShapeValidation
    {
        #region  CALCULATIONS

        /// <summary>
        /// Computes the widest display range each of the four legs can take, given the entered arc
        /// length, radius, chord length, chord height and optional sweep angle. bValidates comes
        /// from RadialBasicValidation. bNeedsAdjusted is cleared first and is only set to true when
        /// an entered leg falls outside its computed range. On return, each leg's MinCalced and
        /// MaxCalced hold that range.
        /// </summary>
        private void RadialLenientValidate2(ref LegComp ArcLeg, ref LegComp RadLeg, ref LegComp ChrdLenLeg, ref LegComp ChrdHgtLeg, double dSweepAng,
                                            string sUML, double dBarDia, ref bool bValidates, ref bool bNeedsAdjusted, bool GreaterPi)
        {
            /*****************************************************************************
        'DESCRIPTION:           This function calculates acceptable dipslay lengths for an inputted
        '                       set of data using a 3D lenient method.

        'PARAMETERS(GLOBALS?):
        '       [ByRef] ArcLeg      - Arc length range calculated if validation passes.
        '       [ByRef] RadLeg      - Radius range calculated if validation passes.
        '       [ByRef] ChrdLenLeg  - Chord length range calculated if validation passes.
        '       [ByRef] ChrdHgtLeg  - Chord height range calculated if validation passes.
        '       dSweepAng           - Input aray subtended angle
        '       sUML                - Units of Length of the current drawing
        '       dBarDia             - Rebar diameter used in calculating rebar offset from arc length.
        '       [ByRef] bValidates  - Set by this function to return whether or not the input data validates.
        '       [ByRef] bNeedsAdjusted  - Only set if incoming data does not validate.  Sets to False if no
        %                               adjustment is necessary (incoming data is within calculated ranges).


        'ASSUMPTIONS:
        '   In mathematical calculations:                   In lenient display length calc:
        '       1. Data can be calculated to more precise   1. We are not trying to conservatively push an ugly dimension
        '          values than can be submitted to CAD.  The under-dimensioned direction.  Instead, we are only looking to
        '          ACTUAL length will be within the range     display lengths that work with an over-dimensioned component.  If
        '          given, but this function may not         none exist, we'll go with an under-dimensioned calculation, but
        '          find a valid dimesions because of        will throw a warning message first.
        '*****************************************************************************/

            bValidates = false;
            bNeedsAdjusted = false;


            // Step One: Round off the input
            ArcLeg.dLegLength = Utilities.vInt(Convert.SymArith(ArcLeg.dLegLength, 1));
            RadLeg.dLegLength = Utilities.vInt(Convert.SymArith(RadLeg.dLegLength, 1));
            ChrdLenLeg.dLegLength = Utilities.vInt(Convert.SymArith(ChrdLenLeg.dLegLength, 1));
            ChrdHgtLeg.dLegLength = Utilities.vInt(Convert.SymArith(ChrdHgtLeg.dLegLength, 1));


            // Step Two: Perform Normal Validation first (because if it doesn't validate, we're not going to even waste time with BestFit)
            RadialBasicValidation(ArcLeg, RadLeg, ChrdLenLeg, ChrdHgtLeg, sUML, ref bValidates, dBarDia);


            // Step Two: Establish MinCalced and MaxCalced - subtracting one and adding one first, for flexibility
            FindDispLgthRange(ArcLeg.dLegLength, ref ArcLeg.MinCalced, ref ArcLeg.MaxCalced, sUML);
            FindDispLgthRange(RadLeg.dLegLength, ref RadLeg.MinCalced, ref RadLeg.MaxCalced, sUML);
            FindDispLgthRange(ChrdLenLeg.dLegLength, ref ChrdLenLeg.MinCalced, ref ChrdLenLeg.MaxCalced, sUML);
            FindDispLgthRange(ChrdHgtLeg.dLegLength, ref ChrdHgtLeg.MinCalced, ref ChrdHgtLeg.MaxCalced, sUML);

            // Each sampled range is widened by one unit each way so that the computed options
            // cover values just beyond display rounding.
            ArcLeg.MinCalced = ArcLeg.MinCalced - 1;
            ArcLeg.MaxCalced = ArcLeg.MaxCalced + 1;
            RadLeg.MinCalced = RadLeg.MinCalced - 1;
            RadLeg.MaxCalced = RadLeg.MaxCalced + 1;
            ChrdLenLeg.MinCalced = ChrdLenLeg.MinCalced - 1;
            ChrdLenLeg.MaxCalced = ChrdLenLeg.MaxCalced + 1;
            ChrdHgtLeg.MinCalced = ChrdHgtLeg.MinCalced - 1;
            ChrdHgtLeg.MaxCalced = ChrdHgtLeg.MaxCalced + 1;


            // Step Three: Establish a couple of starting variables, for use in calculating legs
            // temporarily hard coding these dimensions....
            int iNumIter = 11; // location in array of last option (ie, 9 is the 10th option)
            double[] dOptionsA = new double[12]; // only really need 8, but let's make it 12 to match dummy arcs below
            double[] dOptionsC = new double[12];
            double[] dOptionsR = new double[12];
            double[] dOptionsCH = new double[12];

            int i = 1; // starting array location


            // Step Four: Calculate options (make sure we copy other value and calced leg length in right
            // place in array, for sorting later)
            CalculateArcComponentsFromArcLengthAndRadius(ArcLeg.MinCalced, RadLeg.MinCalced, ref dOptionsC[0], ref dOptionsCH[0], ref dBarDia, ArcLeg.LegName);
            CalculateArcComponentsFromArcLengthAndRadius(ArcLeg.MinCalced, RadLeg.MaxCalced, ref dOptionsC[1], ref dOptionsCH[1], ref dBarDia, ArcLeg.LegName);
            CalculateArcComponentsFromArcLengthAndRadius(ArcLeg.MaxCalced, RadLeg.MinCalced, ref dOptionsC[2], ref dOptionsCH[2], ref dBarDia, ArcLeg.LegName);
            CalculateArcComponentsFromArcLengthAndRadius(ArcLeg.MaxCalced, RadLeg.MaxCalced, ref dOptionsC[3], ref dOptionsCH[3], ref dBarDia, ArcLeg.LegName);
            CalculateArcComponentsFromArcLengthAndChordLength(ArcLeg.MinCalced, ChrdLenLeg.MinCalced, ref dOptionsR[0], ref dOptionsCH[4], dBarDia, ArcLeg.LegName);
            CalculateArcComponentsFromArcLengthAndChordLength(ArcLeg.MinCalced, ChrdLenLeg.MaxCalced, ref dOptionsR[1], ref dOptionsCH[5], dBarDia, ArcLeg.LegName);
            CalculateArcComponentsFromArcLengthAndChordLength(ArcLeg.MaxCalced, ChrdLenLeg.MinCalced, ref dOptionsR[2], ref dOptionsCH[6], dBarDia, ArcLeg.LegName);
            CalculateArcComponentsFromArcLengthAndChordLength(ArcLeg.MaxCalced, ChrdLenLeg.MaxCalced, ref dOptionsR[3], ref dOptionsCH[7], dBarDia, ArcLeg.LegName);
            CalculateArcComponentsFromArcLengthAndChordHeight(ArcLeg.MinCalced, ChrdHgtLeg.MinCalced, ref dOptionsR[4], ref dOptionsC[4], ref dBarDia, ArcLeg.LegName);
            CalculateArcComponentsFromArcLengthAndChordHeight(ArcLeg.MinCalced, ChrdHgtLeg.MaxCalced, ref dOptionsR[5], ref dOptionsC[5], ref dBarDia, ArcLeg.LegName);
            CalculateArcComponentsFromArcLengthAndChordHeight(ArcLeg.MaxCalced, ChrdHgtLeg.MinCalced, ref dOptionsR[6], ref dOptionsC[6], ref dBarDia, ArcLeg.LegName);
            CalculateArcComponentsFromArcLengthAndChordHeight(ArcLeg.MaxCalced, ChrdHgtLeg.MaxCalced, ref dOptionsR[7], ref dOptionsC[7], ref dBarDia, ArcLeg.LegName);
            // A return value other than 1 means the inputs fail the trig limits. Both outputs of
            // that option are then set to -1 so the bound search skips them.
            if (CalculateArcComponentsFromRadiusAndChordLength(RadLeg.MinCalced, ChrdLenLeg.MinCalced, ref dOptionsA[0], ref dOptionsCH[8], ref dBarDia, ArcLeg.LegName, GreaterPi) != 1)
            {
                dOptionsA[0] = -1;
                dOptionsCH[8] = -1;
            } // outside of trig constraint
            if (CalculateArcComponentsFromRadiusAndChordLength(RadLeg.MinCalced, ChrdLenLeg.MaxCalced, ref dOptionsA[1], ref dOptionsCH[9], ref dBarDia, ArcLeg.LegName, GreaterPi) != 1)
            {
                dOptionsA[1] = -1;
                dOptionsCH[9] = -1;
            } // outside of trig constraint
            if (CalculateArcComponentsFromRadiusAndChordLength(RadLeg.MaxCalced, ChrdLenLeg.MinCalced, ref dOptionsA[2], ref dOptionsCH[10], ref dBarDia, ArcLeg.LegName, GreaterPi) != 1)
            {
                dOptionsA[2] = -1;
                dOptionsCH[10] = -1;
            } // outside of trig constraint
            if (CalculateArcComponentsFromRadiusAndChordLength(RadLeg.MaxCalced, ChrdLenLeg.MaxCalced, ref dOptionsA[3], ref dOptionsCH[11], ref dBarDia, ArcLeg.LegName, GreaterPi) != 1)
            {
                dOptionsA[3] = -1;
                dOptionsCH[11] = -1;
            } // outside of trig constraint
            if (CalculateArcComponentsFromRadiusAndChordHeight(RadLeg.MinCalced, ChrdHgtLeg.MinCalced, ref dOptionsA[4], ref dOptionsC[8], ref dBarDia, ArcLeg.LegName) != 1)
            {
                dOptionsA[4] = -1;
                dOptionsC[8] = -1;
            }
            if (CalculateArcComponentsFromRadiusAndChordHeight(RadLeg.MinCalced, ChrdHgtLeg.MaxCalced, ref dOptionsA[5], ref dOptionsC[9], ref dBarDia, ArcLeg.LegName) != 1)
            {
                dOptionsA[5] = -1;
                dOptionsC[9] = -1;
            }
            if (CalculateArcComponentsFromRadiusAndChordHeight(RadLeg.MaxCalced, ChrdHgtLeg.MinCalced, ref dOptionsA[6], ref dOptionsC[10], ref dBarDia, ArcLeg.LegName) != 1)
            {
                dOptionsA[6] = -1;
                dOptionsC[10] = -1;
            }
            if (CalculateArcComponentsFromRadiusAndChordHeight(RadLeg.MaxCalced, ChrdHgtLeg.MaxCalced, ref dOptionsA[7], ref dOptionsC[11], ref dBarDia, ArcLeg.LegName) != 1)
            {
                dOptionsA[7] = -1;
                dOptionsC[11] = -1;
            }
            if (CalculateArcComponentsFromChordLengthAndChordHeight(ChrdLenLeg.MinCalced, ChrdHgtLeg.MinCalced, ref dOptionsA[8], ref dOptionsR[8], ref dBarDia, ArcLeg.LegName, GreaterPi) !=
                1)
            {
                dOptionsA[8] = -1;
                dOptionsR[8] = -1;
            } // outside of trig constraint
            if (CalculateArcComponentsFromChordLengthAndChordHeight(ChrdLenLeg.MinCalced, ChrdHgtLeg.MaxCalced, ref dOptionsA[9], ref dOptionsR[9], ref dBarDia, ArcLeg.LegName, GreaterPi) !=
                1)
            {
                dOptionsA[9] = -1;
                dOptionsR[9] = -1;
            } // outside of trig constraint
            if (CalculateArcComponentsFromChordLengthAndChordHeight(ChrdLenLeg.MaxCalced, ChrdHgtLeg.MinCalced, ref dOptionsA[10], ref dOptionsR[10], ref dBarDia, ArcLeg.LegName, GreaterPi) !=
                1)
            {
                dOptionsA[10] = -1;
                dOptionsR[10] = -1;
            } // outside of trig constraint
            if (CalculateArcComponentsFromChordLengthAndChordHeight(ChrdLenLeg.MaxCalced, ChrdHgtLeg.MaxCalced, ref dOptionsA[11], ref dOptionsR[11], ref dBarDia, ArcLeg.LegName, GreaterPi) !=
                1)
            {
                dOptionsA[11] = -1;
                dOptionsR[11] = -1;
            } // outside of trig constraint


            // Step Five: Handle sweep angle RFP option, if applicable.
            // Note that these all pretty much add calced leg length for itself, since arc is known.
            if (dSweepAng > 0)
            {
                // CopyArray keeps the 12 values already computed and adds slots 12 to 17 for the
                // six sweep-based options.
                iNumIter = 17;
                // add for room for extra options
#pragma warning disable 612, 618
                dOptionsA = (double[])Utils.CopyArray((Array)dOptionsA, new double[iNumIter + 1]);
                dOptionsR = (double[])Utils.CopyArray((Array)dOptionsR, new double[iNumIter + 1]);
                dOptionsC = (double[])Utils.CopyArray((Array)dOptionsC, new double[iNumIter + 1]);
                dOptionsCH = (double[])Utils.CopyArray((Array)dOptionsCH, new double[iNumIter + 1]);
#pragma warning restore 612, 618


                // With the sweep known, each single leg fixes the whole arc, so each call fills up
                // to three of the other arrays.
                CalculateArcComponentsFromSweepAngAndArc(dSweepAng, ArcLeg.MinCalced, ref dOptionsR[12], ref dOptionsC[12], ref dOptionsCH[12], dBarDia, ArcLeg.LegName);
                CalculateArcComponentsFromSweepAngAndArc(dSweepAng, ArcLeg.MaxCalced, ref dOptionsR[13], ref dOptionsC[13], ref dOptionsCH[13], dBarDia, ArcLeg.LegName);
                CalculateArcComponentsFromSweepAngAndRadius(dSweepAng, RadLeg.MinCalced, ref dOptionsA[12], ref dOptionsC[14], ref dOptionsCH[14], dBarDia, ArcLeg.LegName);
                CalculateArcComponentsFromSweepAngAndRadius(dSweepAng, RadLeg.MaxCalced, ref dOptionsA[13], ref dOptionsC[15], ref dOptionsCH[15], dBarDia, ArcLeg.LegName);
                CalculateArcComponentsFromSweepAngAndChordLength(dSweepAng, ChrdLenLeg.MinCalced, ref dOptionsA[14], ref dOptionsR[14], ref dOptionsCH[16], dBarDia, ArcLeg.LegName);
                CalculateArcComponentsFromSweepAngAndChordLength(dSweepAng, ChrdLenLeg.MaxCalced, ref dOptionsA[15], ref dOptionsR[15], ref dOptionsCH[17], dBarDia, ArcLeg.LegName);
                CalculateArcComponentsFromSweepAngAndChordHeight(dSweepAng, ChrdHgtLeg.MinCalced, ref dOptionsA[16], ref dOptionsR[16], ref dOptionsC[16], dBarDia, ArcLeg.LegName);
                CalculateArcComponentsFromSweepAngAndChordHeight(dSweepAng, ChrdHgtLeg.MaxCalced, ref dOptionsA[17], ref dOptionsR[17], ref dOptionsC[17], dBarDia, ArcLeg.LegName);
            }


            // Step Five: Handle top and bottom limits for the arc.
            System.Array.Sort(dOptionsR);
            System.Array.Sort(dOptionsA);
            System.Array.Sort(dOptionsC);
            System.Array.Sort(dOptionsCH);


            // arcs
            for (i = 0; i <= iNumIter; i++)
                if (dOptionsA[i] >= 0)
                {
                    ArcLeg.MinCalced = Utilities.vInt(Convert.SymArith(dOptionsA[i], 1));
                    break;
                }


            // The upper bound is the last value that does not round to zero, scanning down from
            // the last index in use.
            for (i = iNumIter; i >= 0; i--)
                if (Utilities.vInt(Convert.SymArith(dOptionsA[i], 1)) != 0)
                {
                    ArcLeg.MaxCalced = Utilities.vInt(Convert.SymArith(dOptionsA[i], 1));
                    break;
                }


            // radii
            for (i = 0; i <= iNumIter; i++)
                if (dOptionsR[i] >= 0)
                {
                    RadLeg.MinCalced = Utilities.vInt(Convert.SymArith(dOptionsR[i], 1));
                    break;
                }


            for (i = iNumIter; i >= 0; i--)
                if (Utilities.vInt(Convert.SymArith(dOptionsR[i], 1)) != 0)
                {
                    RadLeg.MaxCalced = Utilities.vInt(Convert.SymArith(dOptionsR[i], 1));
                    break;
                }


            // chord lengths
            for (i = 0; i <= iNumIter; i++)
                if (dOptionsC[i] >= 0)
                {
                    ChrdLenLeg.MinCalced = Utilities.vInt(Convert.SymArith(dOptionsC[i], 1));
                    break;
                }


            for (i = iNumIter; i >= 0; i--)
                if (Utilities.vInt(Convert.SymArith(dOptionsC[i], 1)) != 0)
                {
                    ChrdLenLeg.MaxCalced = Utilities.vInt(Convert.SymArith(dOptionsC[i], 1));
                    break;
                }


            // chord heights
            for (i = 0; i <= iNumIter; i++)
                if (dOptionsCH[i] >= 0)
                {
                    ChrdHgtLeg.MinCalced = Utilities.vInt(Convert.SymArith(dOptionsCH[i], 1));
                    break;
                }


            for (i = iNumIter; i >= 0; i--)
                if (Utilities.vInt(Convert.SymArith(dOptionsCH[i], 1)) != 0)
                {
                    ChrdHgtLeg.MaxCalced = Utilities.vInt(Convert.SymArith(dOptionsCH[i], 1));
                    break;
                }


            // Here i is only a scratch target for the side of the range that is not wanted. The
            // first call of each pair keeps the low display bound of the minimum, and the second
            // keeps the high display bound of the maximum.
            FindDispLgthRange(ArcLeg.MinCalced, ref ArcLeg.MinCalced, ref i, sUML);
            FindDispLgthRange(ArcLeg.MaxCalced, ref i, ref ArcLeg.MaxCalced, sUML);
            FindDispLgthRange(RadLeg.MinCalced, ref RadLeg.MinCalced, ref i, sUML);
            FindDispLgthRange(RadLeg.MaxCalced, ref i, ref RadLeg.MaxCalced, sUML);
            FindDispLgthRange(ChrdLenLeg.MinCalced, ref ChrdLenLeg.MinCalced, ref i, sUML);
            FindDispLgthRange(ChrdLenLeg.MaxCalced, ref i, ref ChrdLenLeg.MaxCalced, sUML);
            FindDispLgthRange(ChrdHgtLeg.MinCalced, ref ChrdHgtLeg.MinCalced, ref i, sUML);
            FindDispLgthRange(ChrdHgtLeg.MaxCalced, ref i, ref ChrdHgtLeg.MaxCalced, sUML);


            // Step Six:  Check Against Data to test for out-of-range
            if (ArcLeg.dLegLength + 1 < Utilities.vInt(Convert.SymArith(ArcLeg.MinCalced, 1)) || ArcLeg.dLegLength - 1 > Utilities.vInt(Convert.SymArith(ArcLeg.MaxCalced, 1)))
                bNeedsAdjusted = true;

            if (!bNeedsAdjusted)
                if (RadLeg.dLegLength + 1 < Utilities.vInt(Convert.SymArith(RadLeg.MinCalced, 1)) || RadLeg.dLegLength - 1 > Utilities.vInt(Convert.SymArith(RadLeg.MaxCalced, 1)))
                    bNeedsAdjusted = true;

            if (!bNeedsAdjusted)
                if (ChrdLenLeg.dLegLength + 1 < Utilities.vInt(Convert.SymArith(ChrdLenLeg.MinCalced, 1)) || ChrdLenLeg.dLegLength - 1 > Utilities.vInt(Convert.SymArith(ChrdLenLeg.MaxCalced, 1)))
                    bNeedsAdjusted = true;

            if (!bNeedsAdjusted)
                if (ChrdHgtLeg.dLegLength + 1 < Utilities.vInt(Convert.SymArith(ChrdHgtLeg.MinCalced, 1)) || ChrdHgtLeg.dLegLength - 1 > Utilities.vInt(Convert.SymArith(ChrdHgtLeg.MaxCalced, 1)))
                    bNeedsAdjusted = true;
        }

        /// <summary>
        /// Returns the sweep angle in radians taken from the first rule on ArcLegName whose
        /// equation contains "DfltSweepAng". If there is no such rule, or the value is not
        /// positive, it returns 0.
        /// </summary>
        protected internal double RadialDetermineSweepAngle(Shape locShape, string ArcLegName)
        {
            /**************************************************************************
        'DESCRIPTION:       This function loops through the shape's rules, attempting to find the
        '                   sweep angle.

        'PARAMETERS(GLOBALS?):
        '       locShape    - shape whose rules hold the sweep angle rule (DfltSweepAng=)
        '       ArcLegName  - Name of the arc leg the rule belongs to.
        '**************************************************************************/

            double functionReturnValue = 0;
            int i = 0;

            for (i = 0; i <= locShape.Rules.Count() - 1; i++)
                if (Strings.StrComp(locShape.Rules[i].LegName, ArcLegName, CompareMethod.Binary) == 0 & Strings.InStr(locShape.Rules[i].Equation, "DfltSweepAng", CompareMethod.Binary) > 0)
                {
                    // Mid is 1-based, and position 14 is the first character after the
                    // 13-character "DfltSweepAng(" prefix; the closing ")" is left out.
                    functionReturnValue = Utilities.vDbl(Strings.Mid(locShape.Rules[i].Equation, 14, Strings.Len(locShape.Rules[i].Equation) - 14));
                    break;
                }

            //convert to radians
            if (functionReturnValue > 0)
                functionReturnValue = Convert.DegreesToRadians(functionReturnValue);


            // return it as value in radians
            return functionReturnValue;
        }

        /// <summary>
        /// Solves for radius and chord height from arc length and chord length by iterating on the
        /// half sweep angle. Returns 0 with zero outputs when the inputs cannot form an arc.
        /// </summary>
        private int CalculateArcComponentsFromArcLengthAndChordLength(int iArcVal, int iChrdLenVal, ref double dRadP, ref double dChrdHgtP, double dBD,
                                                                      string LenLegName)
        {
            /****************************************************************************
        'DESCRIPTION:           This function calculates other parts of a typical arc given an arc
        '                       length and a chord length.

        'PARAMETERS(GLOBALS?):
        '       [ByRef]     dRadP   To be set by this method
        '       [ByRef]     dChrdHgtP   To be set by this method
        '       dBD     Barsize.   Passed in by value, since not to be set by method (well, there's never
        '               an instance right now where it would help, but I like the principal... right?
        '       iArcVal     Value of arc passed in
        '       iChrdLenVal     Value of chord length passed in  

        'ASSUMPTIONS:            Value are given to the nearest inch (this is not an assumption of the code, but
        '                           actually resides in a division of inches in a few methods - Validate()/LenientValidate()/Etc).
        '****************************************************************************/

            double dCheckDiff = 0;
            double dAngCurr = 0;
            double dAngInk = 0;
            double dPosCalc = 0;
            int m = 0;


            // Vaidity/Round offs
            if (iArcVal == 0 | iChrdLenVal == 0 | iChrdLenVal >= iArcVal)
            {
                dRadP = 0;
                dChrdHgtP = 0;
                return 0;
            }


            try
            {
                // iteratively solve for half of the sweep angle
                dCheckDiff = Utilities.vDbl(iChrdLenVal) / Utilities.vDbl(iArcVal);
                // This is a starting guess for the half sweep angle x. It comes from sin x / x ≈ 1
                // - x²/6 = chord/arc. For example, chord 90 and arc 100 give k = 0.9, so the guess
                // is sqrt(0.6) ≈ 0.775.
                dAngCurr = Convert.Sqrt(6 - 6 * dCheckDiff);

                while (System.Math.Abs(dAngCurr - dAngInk) > .0000001 && m < 100)
                {
                    if (dAngInk != 0)
                        dAngCurr = dAngInk;
                    // This is a Newton step on f(x) = sin x - k·x with f'(x) = cos x - k. It stops
                    // when two steps differ by 1e-7 or after 100 steps. dAngInk starts at 0, so
                    // the first pass always runs.
                    dAngInk = dAngCurr - (Convert.Sin(dAngCurr) - dCheckDiff * dAngCurr) / (Convert.Cos(dAngCurr) - dCheckDiff);
                    m++;
                }

                // The solved value is the half angle, so the full sweep is twice it, and radius =
                // arc / sweep.
                dAngCurr = dAngInk * 2;
                dRadP = Utilities.vDbl(iArcVal) / (2 * dAngInk);

                dPosCalc = dRadP * Convert.Cos(dAngInk);

                if (dAngCurr >= Math.PI)
                    dBD = 0;

                // The chord height is the sagitta R - R·cos(x) plus the bar diameter projected by
                // cos(x). That diameter term is dropped once the sweep reaches pi.
                dChrdHgtP = dRadP - dPosCalc + dBD * Convert.Cos(dAngInk);
            }
            catch (Exception ex)
            {
                // On any numeric failure, this records the error on objShape.m_ShapeException and
                // rethrows it as RuleViolatedException. The message names the leg only when that
                // component is shown on screen.
                ProjectData.SetProjectError(ex);
                RuleViolatedException objException;
                var sMsg = "";

                if (!objShape.Components[objShape.Components.IndexOf(LenLegName)].DspOnScrn)
                    if (m_Local != null)
                        sMsg = m_Local.GetLocalMessage(3911, LenLegName, "", "", "", "", "");
                    else
                        sMsg = "Error in calculating radial bar from arc length and chord length.";
                else if (m_Local != null)
                    sMsg = m_Local.GetLocalMessage(3912, LenLegName, "", "", "", "", "");
                else
                    sMsg = "Error in calculating radial bar from arc length and chord length for Leg " + LenLegName + ".";

                objException = new RuleViolatedException(sMsg);
                objShape.m_ShapeException = new ShapeException(objException.Message, LenLegName);
                throw objException;
            }


            // These three arc-length helpers return 0 even on success, and the caller does not
            // look at their result. Only the radius- and chord-based helpers signal success with
            // 1.
            return 0;
        }

        /// <summary>
        /// Closed-form chord length and chord height from arc length and radius. A zero in either
        /// input returns zero outputs.
        /// </summary>
        private int CalculateArcComponentsFromArcLengthAndRadius(int iArcVal, int iRadVal, ref double dChrdLenP, ref double dChrdHgtP, ref double dBD,
                                                                 string LenLegName)
        {
            /****************************************************************************
        'DESCRIPTION:           This function calculates other parts of a typical arc given an arc length
        '                       and a radius.

        'PARAMETERS(GLOBALS?):
        '       [ByRef]     dChrdLenP   To be set by this method
        '       [ByRef]     dChrdHgtP   To be set by this method
        '       dBD     Barsize.
        '       iArcVal     Value of arc passed in
        '       iRadVal     Value of radius passed in  

        'ASSUMPTIONS:            Value are given to the nearest inch (this is not an assumption of the code, but
        '                           actually resides in a division of inches in a few methods - Validate()/LenientValidate()/Etc).
        '****************************************************************************/

            double dAngCurr = 0;
            double dPosCalc = 0;


            // Vaidity/Round offs
            if (iArcVal == 0 | iRadVal == 0)
            {
                dChrdLenP = 0;
                dChrdHgtP = 0;
                return 0;
            }


            try
            {
                dAngCurr = Utilities.vDbl(iArcVal) / Utilities.vDbl(iRadVal);
                // Sweep = arc/R, chord = 2R·sin(sweep/2) and height = R - R·cos(sweep/2) plus the
                // bar term. For example, arc 100 and R 100 give sweep 1 rad, chord ≈ 95.89 and
                // sagitta ≈ 12.24.
                dChrdLenP = 2 * iRadVal * Convert.Sin(dAngCurr / 2);
                dPosCalc = iRadVal * Convert.Cos(dAngCurr / 2);
                double dBDUsed = dBD;

                // At or beyond a half circle, the bar diameter is no longer added to the chord
                // height.
                if (dAngCurr >= Math.PI)
                    dBDUsed = 0;

                dChrdHgtP = iRadVal - dPosCalc + dBDUsed * Convert.Cos(dAngCurr / 2);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                RuleViolatedException objException;
                var sMsg = "";

                if (!objShape.Components[objShape.Components.IndexOf(LenLegName)].DspOnScrn)
                    if (m_Local != null)
                        sMsg = m_Local.GetLocalMessage(3913, "", "", "", "", "", "");
                    else
                        sMsg = "Error in calculating radial bar from arc length and radius for radial bar.";
                else if (m_Local != null)
                    sMsg = m_Local.GetLocalMessage(3914, LenLegName, "", "", "", "", "");
                else
                    sMsg = "Error in calculating radial bar from arc length and radius for Leg " + LenLegName + ".";

                objException = new RuleViolatedException(sMsg);
                objShape.m_ShapeException = new ShapeException(objException.Message, LenLegName);
                throw objException;
            }


            return 0;
        }

        /// <summary>
        /// Solves radius and chord length from arc length and chord height. The height includes the
        /// bar offset, so the inner angle solve is nested inside an outer loop that settles that
        /// offset.
        /// </summary>
        private int CalculateArcComponentsFromArcLengthAndChordHeight(int iArcVal, int iChrdHgtVal, ref double dRadP, ref double dChrdLenP, ref double dBD,
                                                                      string LenLegName)
        {
            /****************************************************************************
        'DESCRIPTION:           This function calculates other parts of a typical arc given an arc length
        '                       and a chord height.

        'PARAMETERS(GLOBALS?):
        '       [ByRef]     dRadP   To be set by this method
        '       [ByRef]     dChrdLenP   To be set by this method
        '       dBD     Barsize.
        '       iArcVal     Value of arc passed in
        '       iChrdHgtVal     Value of chord height passed in  

        'ASSUMPTIONS:            Value are given to the nearest inch (this is not an assumption of the code, but
        '                           actually resides in a division of inches in a few methods - Validate()/LenientValidate()/Etc).
        '****************************************************************************/

            double dAngCurr = 0;
            double dAngInk = 0, dTempCalc, dTempCalc1 = 0;
            double dNegCalc = 0;
            double dBDUsed = dBD;
            int m = 0;


            // Validity/Round offs
            if (iArcVal == 0 | iChrdHgtVal == 0)
            {
                dChrdLenP = 0;
                dRadP = 0;
                return 0;
            }


            // handle Iterative solution...
            try
            {
                dTempCalc = 2 * Utilities.vDbl(iChrdHgtVal) / Utilities.vDbl(iArcVal);
                // The starting guess 2t comes from the small-angle form h/arc ≈ x/4. For example,
                // h = 10 and arc = 100 give t = 0.2, so the guess is x ≈ 0.4.
                dAngCurr = 2 * dTempCalc;

                do
                {
                    while (System.Math.Abs(dAngCurr - dAngInk) > .0000001 && m < 100)
                    {
                        if (dAngInk != 0)
                            dAngCurr = dAngInk;
                        // This is Newton's method on cos x + t·x - 1 = 0 with t = 2h/arc, which
                        // follows from h = R(1 - cos x) and arc = 2R·x, where x is the half angle.
                        dAngInk = dAngCurr - (Convert.Cos(dAngCurr) + dTempCalc * dAngCurr - 1) / (-1 * Convert.Sin(dAngCurr) + dTempCalc);
                        m++;
                    }

                    // The outer loop takes the bar offset dBD·cos x off the height and solves
                    // again until the offset stops changing. The counter m is shared, so both
                    // loops together are capped at about 100 passes.
                    dTempCalc1 = dNegCalc;

                    if (2 * dAngInk >= Math.PI)
                        dBDUsed = 0;

                    dNegCalc = dBDUsed * Convert.Cos(dAngInk);
                    // Here iChrdHgtVal - dNegCalc is a double, so this is the height net of the
                    // bar offset rather than an integer.
                    dTempCalc = 2 * Utilities.vDbl(iChrdHgtVal - dNegCalc) / Utilities.vDbl(iArcVal);
                    dAngCurr = 2 * dTempCalc;
                    m++;
                } while (System.Math.Abs(dTempCalc1 - dNegCalc) > .0000001 && m < 100);

                dAngCurr = 2 * dAngInk;
                dRadP = Utilities.vDbl(iArcVal) / dAngCurr;
                dChrdLenP = 2 * dRadP * Convert.Sin(dAngInk);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                RuleViolatedException objException;
                var sMsg = "";

                if (!objShape.Components[objShape.Components.IndexOf(LenLegName)].DspOnScrn)
                    if (m_Local != null)
                        sMsg = m_Local.GetLocalMessage(3915, "", "", "", "", "", "");
                    else
                        sMsg = "Error in calculating radial bar from arc length and chord height for radial bar.";
                else if (m_Local != null)
                    sMsg = m_Local.GetLocalMessage(3916, LenLegName, "", "", "", "", "");
                else
                    sMsg = "Error in calculating radial bar from arc length and chord height for Leg " + LenLegName + ".";

                objException = new RuleViolatedException(sMsg);
                objShape.m_ShapeException = new ShapeException(objException.Message, LenLegName);
                throw objException;
            }

            return 0;
        }

        /// <summary>
        /// Returns 1 on success and -1 when the chord cannot fit the radius. With GreaterPi set,
        /// the outputs describe the major arc.
        /// </summary>
        private int CalculateArcComponentsFromRadiusAndChordLength(int iRadVal, int iChrdLenVal, ref double dArcP, ref double dChrdHgtP, ref double dBD,
                                                                   string LenLegName, bool GreaterPi)
        {
            // the object here is to calculate rebar lengths parallel to the chord of a radial component, given a radius
            // and parallel length to the chord of a previously mapped radial component
            // dBD = bar diameter which should be deducted from the chord height
            double dCheckDiff = 0;
            double dAngCurr = 0;
            double dPosCalc = 0;

            // Validity/Round offs
            if (iRadVal == 0 | iChrdLenVal == 0)
            {
                dArcP = 0;
                dChrdHgtP = 0;
                return 0;
            }


            try
            {
                // sin(half angle) = chord / (2R), so a chord longer than the diameter has no real
                // solution.
                dCheckDiff = Utilities.vDbl(iChrdLenVal) / (2 * Utilities.vDbl(iRadVal));

                // if sine function is out of bounds...
                if (dCheckDiff < -1 || dCheckDiff > 1)
                {
                    // A ratio just over 1, within 0.001, is treated as an exact half circle to
                    // absorb rounding. Anything further out returns -1, and the caller then marks
                    // that option as -1.
                    if (System.Math.Abs(1 - dCheckDiff) < .001)
                        dCheckDiff = 1;
                    else
                        return -1;
                }

                dAngCurr = 2 * Convert.aSin(dCheckDiff);
                dArcP = Utilities.vDbl(iRadVal) * dAngCurr;
                dPosCalc = Utilities.vDbl(iRadVal) * Convert.Cos(dAngCurr / 2);

                double dBDUsed = dBD;
                if (dAngCurr >= Math.PI)
                    dBDUsed = 0;

                dChrdHgtP = Utilities.vDbl(iRadVal) - dPosCalc + dBDUsed * Convert.Cos(dAngCurr / 2);

                // When the arc is taken as greater than pi, the major arc on the same chord is
                // used: the sweep becomes 2·pi - θ and the height becomes 2R - h.
                if (GreaterPi)
                {
                    dAngCurr = 2 * Math.PI - dAngCurr;
                    dChrdHgtP = 2 * iRadVal - dChrdHgtP;
                    dArcP = iRadVal * dAngCurr;
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                RuleViolatedException objException;
                var sMsg = "";

                if (!objShape.Components[objShape.Components.IndexOf(LenLegName)].DspOnScrn)
                    if (m_Local != null)
                        sMsg = m_Local.GetLocalMessage(3919, "", "", "", "", "", "");
                    else
                        sMsg = "Error in calculating radial bar from radius and chord length for radial bar.";
                else if (m_Local != null)
                    sMsg = m_Local.GetLocalMessage(3918, LenLegName, "", "", "", "", "");
                else
                    sMsg = "Error in calculating radial bar from radius and chord length for Leg " + LenLegName + ".";

                objException = new RuleViolatedException(sMsg);
                objShape.m_ShapeException = new ShapeException(objException.Message, LenLegName);
                throw objException;
            }

            return 1;
        }

        /// <summary>
        /// Returns 1 on success and -1 when the height does not fit the radius. The arc and chord
        /// are recomputed each pass as the bar offset settles.
        /// </summary>
        private int CalculateArcComponentsFromRadiusAndChordHeight(int iRadVal, int iChrdHgtVal, ref double dArcP, ref double dChrdLenP, ref double dBD,
                                                                   string LenLegName)
        {
            // the object here is to calculate rebar arc from a known radius and chord height
            // dBD is the bar diameter which will negatively affect the chord height
            double dAngCurr = 0;
            double dAngInk = 0;
            double dPosCalc = 0;
            double dNegCalc = 0;
            double dBDUsed = dBD;
            int i = 0;

            // Validity/Round offs
            if (iRadVal == 0 | iChrdHgtVal == 0)
            {
                dArcP = 0;
                dChrdLenP = 0;
                return 0;
            }


            try
            {
                // Need to iteratively solve for angle here. 

                do
                {
                    // R - (h - offset) = R·cos(half angle). A ratio outside [-1, 1] means the
                    // height cannot fit the radius, so the method returns -1.
                    dAngInk = Utilities.vDbl(iRadVal) - Utilities.vDbl(iChrdHgtVal - dNegCalc);
                    if (dAngInk / Utilities.vDbl(iRadVal) < -1 || dAngInk / Utilities.vDbl(iRadVal) > 1)
                        return -1;
                    dAngCurr = 2 * Convert.aCos(dAngInk / Utilities.vDbl(iRadVal));
                    dArcP = Utilities.vDbl(iRadVal) * dAngCurr;
                    dChrdLenP = 2 * Utilities.vDbl(iRadVal) * Convert.Sin(dAngCurr / 2);
                    // This repeats with the bar offset dBD·cos(half angle) taken off the height
                    // until the offset changes by less than 1e-7, or for at most 100 passes.
                    dPosCalc = dNegCalc;

                    if (dAngCurr >= Math.PI)
                        dBDUsed = 0;

                    dNegCalc = dBDUsed * Convert.Cos(dAngCurr / 2);
                    i = i + 1;
                } while (System.Math.Abs(dPosCalc - dNegCalc) > .0000001 && i < 100);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                RuleViolatedException objException;
                var sMsg = "";

                if (!objShape.Components[objShape.Components.IndexOf(LenLegName)].DspOnScrn)
                    if (m_Local != null)
                        sMsg = m_Local.GetLocalMessage(3919, "", "", "", "", "", "");
                    else
                        sMsg = "Error in calculating radial bar from radius and chord height for radial bar.";
                else if (m_Local != null)
                    sMsg = m_Local.GetLocalMessage(3920, LenLegName, "", "", "", "", "");
                else
                    sMsg = "Error in calculating radial bar from radius and chord height for Leg " + LenLegName + ".";

                objException = new RuleViolatedException(sMsg);
                objShape.m_ShapeException = new ShapeException(objException.Message, LenLegName);
                throw objException;
            }

            return 1;
        }

        #endregion
    }
}

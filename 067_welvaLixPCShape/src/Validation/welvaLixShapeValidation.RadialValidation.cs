/*
 * Checks and completes the four measurements of a radial leg (arc length, radius, chord length and
 * chord height), using an optional sweep angle and the bar diameter. Both validators first reduce
 * every leg to a whole number through ref, so the caller keeps the reduced values. They then run
 * RadialBasicValidation for bValidates and RadialCalculateAllComb for the derived combinations.
 * The strict path flags an adjustment on any exact mismatch; the lenient path accepts values
 * within about one unit of computed ranges. CalculateRadialMissingValues derives the missing legs
 * from the first usable known pair, then restores the original values of legs whose KeyIn marker
 * is not "+" or "=".
 */
using System;
using System.Linq;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using welvaLix.PC.Framework;


namespace welvaLix.PC.Shape.Validation
{
    public partial class welvaLixShapeValidation
    {
        
        /// <summary>
        /// bValidates comes only from RadialBasicValidation. bNeedsAdjusted is set when any
        /// combination from RadialCalculateAllComb, once reduced to a whole number, differs from a
        /// leg. dSweepAng, dBarDia and GreaterPi are only passed on to RadialCalculateAllComb.
        /// </summary>
        private void RadialStrictValidate(ref LegComp ArcLeg,
                                                   ref LegComp RadLeg,
                                                   ref LegComp ChrdLenLeg,
                                                   ref LegComp ChrdHgtLeg,
                                                   double dSweepAng,
                                                   string sUML,
                                                   double dBarDia,
                                                   ref bool bValidates,
                                                   ref bool bNeedsAdjusted,
                                                   bool GreaterPi)
    {
        double[] dArcLen;
        double[] dRadius;
        double[] dChordLength;
        double[] dChordHeigth;
        string sMess = "";
        // Both outputs are reset before any work, so a flag left over from an earlier call can't
        // reach the caller.
        bValidates = false;
        bNeedsAdjusted = false;

        //Cast all elements to Whole Number for comparison
        ArcLeg.dLegLength = Utilities.vInt(Convert.SymArith(ArcLeg.dLegLength, 1.0));
        // These assignments go through ref, so the legs stay in this reduced form after the method
        // returns, whether or not validation passes.
        RadLeg.dLegLength = Utilities.vInt(Convert.SymArith(RadLeg.dLegLength, 1.0));
        ChrdLenLeg.dLegLength = Utilities.vInt(Convert.SymArith(ChrdLenLeg.dLegLength, 1.0));
        ChrdHgtLeg.dLegLength = Utilities.vInt(Convert.SymArith(ChrdHgtLeg.dLegLength, 1.0));

        //- perform basic validation based on stated Tolerances
        RadialBasicValidation(ArcLeg, RadLeg, ChrdLenLeg, ChrdHgtLeg, sUML, ref bValidates, dBarDia);

        // The arrays start with one element and go to RadialCalculateAllComb by ref. The loop
        // below reads indexes 0 through lPos, so after that call each array must hold at least
        // lPos + 1 entries.
        dArcLen = new double[1];
        dRadius = new double[1];
        dChordLength = new double[1];
        dChordHeigth = new double[1];
        //- Calculate All Combinations
        int lPos = 0;
        // Receives the already reduced legs, so the combinations are derived from the same
        // whole-number values that the loop compares against.
        RadialCalculateAllComb(ref lPos,
                               ref ArcLeg,
                               ref dArcLen,
                               ref RadLeg,
                               ref dRadius,
                               ref ChrdLenLeg,
                               ref dChordLength,
                               ref ChrdHgtLeg,
                               ref dChordHeigth,
                               dSweepAng,
                               dBarDia,
                               GreaterPi);

        //- determine if values needs adjusted
        for (int c = 0; c <= lPos; c++)
        {
            // Each computed value goes through the same vInt/SymArith reduction as the legs, and
            // the test is an exact inequality. Any difference in any of the four measurements, at
            // any index, counts as needing adjustment.
            if (RadLeg.dLegLength != Utilities.vInt(Convert.SymArith(dRadius[c], 1.0)))
            {
                bNeedsAdjusted = true;
            }

            if (ArcLeg.dLegLength != Utilities.vInt(Convert.SymArith(dArcLen[c], 1.0)))
            {
                bNeedsAdjusted = true;
            }

            if (ChrdLenLeg.dLegLength != Utilities.vInt(Convert.SymArith(dChordLength[c], 1.0)))
            {
                bNeedsAdjusted = true;
            }

            if (ChrdHgtLeg.dLegLength != Utilities.vInt(Convert.SymArith(dChordHeigth[c], 1.0)))
            {
                bNeedsAdjusted = true;
            }

            // One mismatch is enough to decide the result, so the remaining combinations are
            // skipped.
            if (bNeedsAdjusted)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Derives the legs that are not given, writing them straight into the callers' LegComp fields
    /// through ref. Returns false only when one of the last three pair branches returns a negative
    /// value. If no branch condition holds, nothing is computed, iSwitch stays 1 and the result is
    /// true.
    /// </summary>
    private bool CalculateRadialMissingValues(ref LegComp ArcLeg,
                                              ref LegComp RadLeg,
                                              ref LegComp ChrdLenLeg,
                                              ref LegComp ChrdHgtLeg,
                                              double dSweepAng,
                                              string sUML,
                                              double dBarDia,
                                              bool GreaterThanPi)
    {
        //- Calculate Missing Values
        int iSwitch = 1;

        //Save Original Values
        double dArcLen = ArcLeg.dLegLength;
        // The originals are captured before any branch writes through ref, so the restore step
        // below can undo a derived value.
        double dRadius = RadLeg.dLegLength;
        double dChrdLen = ChrdLenLeg.dLegLength;
        double dChHeight = ChrdHgtLeg.dLegLength;
        // Branch order sets the priority. A positive sweep angle with any leg beats every two-leg
        // pair, and arc length, then radius, then chord length, then chord height is tried first.
        // Example: sweep 90, radius 500 and chord length 700 take the sweep/radius branch, which
        // overwrites chord length with a computed value. The source legs are passed by value after
        // reduction, so their own fields are not written.
        if ((dSweepAng > 0) && (ArcLeg.dLegLength > 0))
        {
            //Call CalcArc from Sweep Angle and Arc length

            CalculateArcComponentsFromSweepAngAndArc(dSweepAng,
                                                                Utilities.vInt(Convert.SymArith(ArcLeg.dLegLength, 1.0)),
                                                                ref RadLeg.dLegLength,
                                                                ref ChrdLenLeg.dLegLength,
                                                                ref ChrdHgtLeg.dLegLength,
                                                                dBarDia,
                                                                ArcLeg.LegName);
        }
        else if ((dSweepAng > 0) && (RadLeg.dLegLength > 0))
        {
            //Call CalcArc from Sweep Angle and Radius
            CalculateArcComponentsFromSweepAngAndRadius(dSweepAng,
                                                                Utilities.vInt(Convert.SymArith(RadLeg.dLegLength, 1.0)),
                                                                ref ArcLeg.dLegLength,
                                                                ref ChrdLenLeg.dLegLength,
                                                                ref ChrdHgtLeg.dLegLength,
                                                                dBarDia,
                                                                ArcLeg.LegName);

        }
        else if ((dSweepAng > 0) && (ChrdLenLeg.dLegLength > 0))
        {
            //Call CalcArc from Sweep Angle and Chord Length
            CalculateArcComponentsFromSweepAngAndChordLength(dSweepAng,
                                                                     Utilities.vInt(Convert.SymArith(ChrdLenLeg.dLegLength, 1.0)),
                                                                     ref ArcLeg.dLegLength,
                                                                     ref RadLeg.dLegLength,
                                                                     ref ChrdHgtLeg.dLegLength,
                                                                     dBarDia,
                                                                     ArcLeg.LegName);
        }
        else if ((dSweepAng > 0) && (ChrdHgtLeg.dLegLength > 0))
        {
            //Call CalcArc from Sweep Angle and Chord Height
            CalculateArcComponentsFromSweepAngAndChordHeight(dSweepAng,
                                                                     Utilities.vInt(Convert.SymArith(ChrdHgtLeg.dLegLength, 1.0)),
                                                                     ref ArcLeg.dLegLength,
                                                                     ref RadLeg.dLegLength,
                                                                     ref ChrdLenLeg.dLegLength,
                                                                     dBarDia,
                                                                     ArcLeg.LegName);
        }
        else if ((ArcLeg.dLegLength > 0) &&
                   (RadLeg.dLegLength > 0))
        {
            //Use Arc Length and Radius to calculate Chord Length and Height
            CalculateArcComponentsFromArcLengthAndRadius(Utilities.vInt(Convert.SymArith(ArcLeg.dLegLength, 1.0)),
                                                           Utilities.vInt(Convert.SymArith(RadLeg.dLegLength, 1.0)),
                                                           ref ChrdLenLeg.dLegLength,
                                                           ref ChrdHgtLeg.dLegLength,
                                                           ref dBarDia,
                                                           ArcLeg.LegName);
        }
        else if ((ArcLeg.dLegLength > 0) &&
                   (ChrdLenLeg.dLegLength > 0))
        {
            //Use ArcLength and ChordLength to calculate Chord Height and Radius
            CalculateArcComponentsFromArcLengthAndChordLength(Utilities.vInt(Convert.SymArith(ArcLeg.dLegLength, 1.0)),
                                                               Utilities.vInt(Convert.SymArith(ChrdLenLeg.dLegLength, 1.0)),
                                                               ref RadLeg.dLegLength,
                                                               ref ChrdHgtLeg.dLegLength,
                                                               dBarDia,
                                                               ArcLeg.LegName);
        }
        else if ((ArcLeg.dLegLength > 0) &&
                   (ChrdHgtLeg.dLegLength > 0))
        {
            //Use ArecLength and ChordHeight to calculate Radius and Chord Length
            CalculateArcComponentsFromArcLengthAndChordHeight(Utilities.vInt(Convert.SymArith(ArcLeg.dLegLength, 1.0)),
                                                               Utilities.vInt(Convert.SymArith(ChrdHgtLeg.dLegLength, 1.0)),
                                                               ref RadLeg.dLegLength,
                                                               ref ChrdLenLeg.dLegLength,
                                                               ref dBarDia,
                                                               ArcLeg.LegName);
        }
        else if ((RadLeg.dLegLength > 0) &&
                   (ChrdLenLeg.dLegLength > 0))
        {
            //Use Radius and Chord Length to calculate Chd. Hgt and Arc Length
            iSwitch = CalculateArcComponentsFromRadiusAndChordLength(Utilities.vInt(Convert.SymArith(RadLeg.dLegLength, 1.0)),
                                                                     Utilities.vInt(Convert.SymArith(ChrdLenLeg.dLegLength, 1.0)),
                                                                                        ref ArcLeg.dLegLength,
                                                                                        ref ChrdHgtLeg.dLegLength,
                                                                                        ref dBarDia,
                                                                                        ArcLeg.LegName,
                                                                                        GreaterThanPi);
        }
        else if ((RadLeg.dLegLength > 0) &&
                   (ChrdHgtLeg.dLegLength > 0))
        {
            //Use Radius and Chord Height to calculate Chrd. Len. and Arc Length
            iSwitch = CalculateArcComponentsFromRadiusAndChordHeight(Utilities.vInt(Convert.SymArith(RadLeg.dLegLength, 1.0)),
                                                                      Utilities.vInt(Convert.SymArith(ChrdHgtLeg.dLegLength, 1.0)),
                                                                                        ref ArcLeg.dLegLength,
                                                                                        ref ChrdLenLeg.dLegLength,
                                                                                        ref dBarDia,
                                                                                        ArcLeg.LegName);
        }
        else if ((ChrdLenLeg.dLegLength > 0) &&
                   (ChrdHgtLeg.dLegLength > 0))
        {
            //Use Chord length and Chord Height to calculate Radius and Arclength
            iSwitch = CalculateArcComponentsFromChordLengthAndChordHeight(Utilities.vInt(Convert.SymArith(ChrdLenLeg.dLegLength, 1.0)),
                                                                Utilities.vInt(Convert.SymArith(ChrdHgtLeg.dLegLength, 1.0)),
                                                                                        ref ArcLeg.dLegLength,
                                                                                        ref RadLeg.dLegLength,
                                                                                        ref dBarDia,
                                                                                        ArcLeg.LegName,
                                                                                        GreaterThanPi);
        }
        //Test if Arc Leg numbers were keyed in
        if (Operators.CompareString(ArcLeg.KeyIn, "", false) == 0)
        {
            // An empty marker becomes "+", which the pattern test below matches, so a leg with no
            // marker keeps its calculated value.
            ArcLeg.KeyIn = "+";
        }

        if (Operators.CompareString(RadLeg.KeyIn, "", false) == 0)
        {
            RadLeg.KeyIn = "+";
        }

        if (Operators.CompareString(ChrdLenLeg.KeyIn, "", false) == 0)
        {
            ChrdLenLeg.KeyIn = "+";
        }

        if (Operators.CompareString(ChrdHgtLeg.KeyIn, "", false) == 0)
        {
            ChrdHgtLeg.KeyIn = "+";
        }
        //Compare calculated values to orginal values
        //If original values were not keyed in, than replace with calculated value
        if ((!LikeOperator.LikeString(ArcLeg.KeyIn, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary)) &&
             (ArcLeg.dLegLength != dArcLen))
        {
            // The pattern "[+=]" matches exactly one character that is either + or =. A leg with
            // any other KeyIn, such as "A" or "+=", gets its saved original back in place of the
            // derived value. A leg marked "+" (including one that was empty) keeps the derived
            // value. The inequality only avoids a redundant write.
            ArcLeg.dLegLength = dArcLen;
        }

        if ((!LikeOperator.LikeString(RadLeg.KeyIn, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary)) &&
             (RadLeg.dLegLength != dRadius))
        {
            RadLeg.dLegLength = dRadius;
        }

        if ((!LikeOperator.LikeString(ChrdLenLeg.KeyIn, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary)) &&
             (ChrdLenLeg.dLegLength != dChrdLen))
        {
            ChrdLenLeg.dLegLength = dChrdLen;
        }

        if ((!LikeOperator.LikeString(ChrdHgtLeg.KeyIn, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary)) &&
             (ChrdHgtLeg.dLegLength != dChHeight))
        {
            ChrdHgtLeg.dLegLength = dChHeight;
        }
        // Only the radius/chord-length, radius/chord-height and chord-length/chord-height branches
        // reassign iSwitch. A negative result there gives false, but the KeyIn defaults and
        // restores above have already been applied to the legs.
        if (iSwitch >= 0)
        {
            return true;
        }
        else
        {
            return false;
        }
        }

         /// <summary>
         /// Starts like RadialStrictValidate, then accepts values inside computed ranges widened by
         /// one unit instead of requiring exact matches. The four range tests run in order, and
         /// each later test runs only while nothing has been flagged, so the first failure decides
         /// bNeedsAdjusted. dSweepAng and GreaterPi are only passed on to RadialCalculateAllComb.
         /// </summary>
         private void RadialLenientValidate(ref LegComp ArcLeg,
                                             ref LegComp RadLeg,
                                             ref LegComp ChrdLenLeg,
                                             ref LegComp ChrdHgtLeg,
                                             double dSweepAng,
                                             string sUML,
                                             double dBarDia,
                                             ref bool bValidates,
                                             ref bool bNeedsAdjusted,
                                             bool GreaterPi)
    {

        // Reset first so that early exits from the checks below never leave a stale flag.
        bValidates = false;
        bNeedsAdjusted = false;

        //Cast all elements to Whole Number for comparison
        ArcLeg.dLegLength = Utilities.vInt(Convert.SymArith(ArcLeg.dLegLength, 1.0));
        // This is the same in-place reduction as in the strict path, so the MinCalced/MaxCalced
        // comparisons below work on whole numbers.
        RadLeg.dLegLength = Utilities.vInt(Convert.SymArith(RadLeg.dLegLength, 1.0));
        ChrdLenLeg.dLegLength = Utilities.vInt(Convert.SymArith(ChrdLenLeg.dLegLength, 1.0));
        ChrdHgtLeg.dLegLength = Utilities.vInt(Convert.SymArith(ChrdHgtLeg.dLegLength, 1.0));

        // This call is the only place bValidates is set in this method.
        RadialBasicValidation(ArcLeg, RadLeg, ChrdLenLeg, ChrdHgtLeg, sUML, ref bValidates, dBarDia);

        // dRadius is reused below to hold the bracket radii. Its first slot is overwritten by the
        // first bracket call, and its last slot may be overwritten by the second call or by the
        // straight-piece case.
        double[] dArcLen = new double[1];
        double[] dRadius = new double[1];
        double[] dChordLength = new double[1];
        double[] dChordHeigth = new double[1];
        int lPos = 0;
        RadialCalculateAllComb(ref lPos,
                               ref ArcLeg,
                               ref dArcLen,
                               ref RadLeg,
                               ref dRadius,
                               ref ChrdLenLeg,
                               ref dChordLength,
                               ref ChrdHgtLeg,
                               ref dChordHeigth,
                               dSweepAng,
                               dBarDia,
                               GreaterPi);

        //Check if ArcLen falls in acceptable range
        if ((ArcLeg.dLegLength < Utilities.vInt(Convert.SymArith((double)ArcLeg.MinCalced, 1.0))) || (ArcLeg.dLegLength - 1 > Utilities.vInt(Convert.SymArith((double)ArcLeg.MaxCalced, 1.0))))
        {
            // The arc length passes from MinCalced up to MaxCalced + 1, with no allowance below
            // the minimum. Example: Min 100 and Max 120 give 99 failing, 121 passing (121 - 1 =
            // 120 is not above 120) and 122 failing.
            bNeedsAdjusted = true;
        }

        //----Check Calculated values to see if they fit.
        //Bracket Arc Len with numbers 1 less on either side
        //Calculate Arc from Bexting of these two numbers

        double tmpDouble = 0;

        // x1 only receives the chord height these calls produce, which is not used. Lengthening
        // the arc by one and shortening the chord by one gives one end of the radius bracket,
        // written straight into dRadius[0].
        double x1 = 0;
        CalculateArcComponentsFromArcLengthAndChordLength(Utilities.vInt(Convert.SymArith(ArcLeg.dLegLength + 1, 1.0)),
                                                           Utilities.vInt(Convert.SymArith(ChrdLenLeg.dLegLength - 1, 1.0)),
                                                           ref dRadius[0],
                                                           ref x1,
                                                           dBarDia,
                                                           ArcLeg.LegName);
        // x1 is cleared so the second call starts from the same state as the first.
        x1 = 0;
        // The opposite nudge (arc one shorter, chord one longer) gives the other end of the
        // bracket, written into tmpDouble.
        CalculateArcComponentsFromArcLengthAndChordLength(Utilities.vInt(Convert.SymArith(ArcLeg.dLegLength - 1, 1.0)),
                                                            Utilities.vInt(Convert.SymArith(ChrdLenLeg.dLegLength + 1, 1.0)),
                                                            ref tmpDouble,
                                                            ref x1,
                                                            dBarDia,
                                                            ArcLeg.LegName);
        // tmpDouble starts at 0, so if the call leaves it at 0, the last slot keeps whatever it
        // already held.
        if ((tmpDouble != 0))
        {
            dRadius[Information.UBound(dRadius)] = tmpDouble;
        }

        // When arc and chord differ by 2 or less (for example arc 1000 and chord 999), the piece
        // is close to straight. The upper end is set to int.MaxValue, so any large radius passes
        // the upper test.
        if ((Math.Abs(ArcLeg.dLegLength - ChrdLenLeg.dLegLength) <= 2))
        {
            dRadius[Information.UBound(dRadius)] = 2147483647;
        }

        // Sorting puts the smallest radius at index 0 and the largest at the last index, whichever
        // bracket call produced them. The int.MaxValue marker always ends up last.
        Array.Sort(dRadius);
        //Check if radius falls with-in the range ofthe Arclen calcuations
        if (!bNeedsAdjusted)
        {
            // The radius passes when it lies within one unit outside the reduced bracket. Example:
            // bracket radii reducing to 480 and 530 accept radii from 479 through 531.
            if ((RadLeg.dLegLength + 1 < Utilities.vInt(Convert.SymArith(dRadius[0], 1.0))) || (RadLeg.dLegLength - 1 > Utilities.vInt(Convert.SymArith(dRadius[Information.UBound(dRadius)], 1.0))))
            {
                bNeedsAdjusted = true;
            }
        }
        if (!bNeedsAdjusted)
        {
            // Chord length uses a symmetric one-unit window around its computed range. Example:
            // Min 700 and Max 720 accept 699 through 721.
            if ((ChrdLenLeg.dLegLength + 1 < Utilities.vInt(Convert.SymArith((double)ChrdLenLeg.MinCalced, 1.0))) || (ChrdLenLeg.dLegLength - 1 > Utilities.vInt(Convert.SymArith((double)ChrdLenLeg.MaxCalced, 1.0))))
            {
                bNeedsAdjusted = true;
            }
        }
        if (!bNeedsAdjusted)
        {
            // Chord height is checked last with the same one-unit window around its MinCalced and
            // MaxCalced.
            if ((ChrdHgtLeg.dLegLength + 1 < Utilities.vInt(Convert.SymArith((double)ChrdHgtLeg.MinCalced, 1.0))) || (ChrdHgtLeg.dLegLength - 1 > Utilities.vInt(Convert.SymArith((double)ChrdHgtLeg.MaxCalced, 1.0))))
            {
                bNeedsAdjusted = true;
            }
        }
    }
}
}

/*
 * Checks and tunes the four measurements of a radial leg group (arc length, radius, chord length
 * and chord height), with an optional sweep angle and a bar diameter. RadialBasicValidation works
 * out, for each leg, the span of whole lengths that show the same display text. It throws a
 * RuleViolatedException, after storing a ShapeException on objShape, when even the most favourable
 * ends of those spans break a geometric rule. The two adjust methods try every whole-number
 * combination inside per-leg ranges; for each one, RadialGetAvgSum has RadialCalculateAllComb
 * derive every leg from the other legs and the sweep, and AdjustingAvgDiff scores how far the
 * candidate sits from those derived values. The lowest score wins and is written back into each
 * leg's dLegLength, which the search overwrites while it runs.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualBasic.CompilerServices;
using static welvaLix.PC.Framework.Utilities;

namespace welvaLix.PC.Shape.Validation
{
    public partial class welvaLixShapeValidation
    {   
        #region Radial Nonbend Calcs

        /// <summary>
        /// Returns true when any of six tests says the arc spans more than half a circle. Each test
        /// needs its inputs to be positive, so a leg left at zero, or a zero sweep, never triggers
        /// a test. The tests are joined with non-short-circuit &amp; and |, so every one is
        /// evaluated.
        /// </summary>
        private bool RadialIsSweepGreaterThanPi( double dSweepAng,  int iArc,  int iRad,  int iChrdLen,  int iChrdHgt)
        {
            bool retRet = false;

            // The tests are: sweep above π; arc above π·radius, which is half the circumference;
            // arc above π·(chord/2), the half circle whose diameter is the chord; height above
            // radius; twice the height above the chord; and π·height above the arc. Example:
            // radius 100 and arc 350 gives 350 > 314.16, so the result is true whatever the other
            // legs hold.
            if( (dSweepAng > System.Math.PI & dSweepAng > 0d) | 
                (iArc > System.Math.PI * iRad & iArc > 0 & iRad > 0) | 
                (iArc > (iChrdLen / 2.0) * System.Math.PI & iArc > 0 & iChrdLen > 0) | 
                (iChrdHgt > iRad & iChrdHgt > 0 & iRad > 0) | 
                ( (2 * iChrdHgt) > iChrdLen & iChrdHgt > 0 & iChrdLen > 0 ) | 
                ( (System.Math.PI * iChrdHgt) > iArc & iArc > 0 & iChrdHgt > 0 ) 
              )
            {
                 retRet = true;
            }

            return retRet;
        }


        /// <summary>
        /// Mean absolute distance between iPrimaryCompare and the entries of dCompareList. The loop
        /// visits indices 0 through NumItems inclusive, so the list must hold at least NumItems + 1
        /// entries, while the sum is divided by NumItems itself. Example: primary 100, list {98,
        /// 103, 100}, NumItems 2: the sum is 2 + 3 + 0 = 5 and the result is 2.5. With NumItems 0
        /// the double division yields infinity, or NaN when the sum is also 0.
        /// </summary>
        private double AdjustingAvgDiff( int iPrimaryCompare,  ref double[] dCompareList,  int NumItems)
        {
            double SumTmpDiff;
            int i = 0;

            SumTmpDiff = 0;
            for (i = 0; i <= NumItems ; i++)
            {
                SumTmpDiff = SumTmpDiff + System.Math.Abs(iPrimaryCompare -  dCompareList[i]);
            }

            SumTmpDiff = SumTmpDiff / (double)NumItems;

            return SumTmpDiff;
        }


        /// <summary>
        /// Scores one candidate set of leg lengths; a lower score means the legs agree better with
        /// each other. It rebuilds the derived-value arrays through RadialCalculateAllComb, which
        /// also sets NumItems to the last filled index. It then adds the four per-leg mean
        /// distances between each leg's whole-number length and the values derived for that leg
        /// from the other legs and the sweep.
        /// </summary>
        private double RadialGetAvgSum(welvaLixShapeValidation.LegComp ArcLeg, welvaLixShapeValidation.LegComp RadLeg, welvaLixShapeValidation.LegComp ChrdLenLeg, welvaLixShapeValidation.LegComp  ChrdHgtLeg, double dSweepAng, 
            double dBarDia, int iCombs, double[] ArcVals, double[] RadVals, double[] ChrdLenVals, double[] ChrdHgtVals, bool GreaterPi) 
        {
            double SumTmpDiff = 0;
            double SumTmpAvg;
            int NumItems;
            
            //Init List Maximums
            NumItems = 0;
            // A failed derivation returns double.MaxValue. The callers keep only a score strictly
            // below their running best, which starts at double.MaxValue, so such a candidate is
            // never chosen.
            if (!RadialCalculateAllComb(ref NumItems, ref ArcLeg, ref ArcVals, ref RadLeg, ref RadVals, ref ChrdLenLeg, ref ChrdLenVals,
                                ref ChrdHgtLeg, ref ChrdHgtVals, dSweepAng, dBarDia, GreaterPi))
                return double.MaxValue;


            // Each array was replaced through ref by RadialCalculateAllComb, so it now has
            // NumItems + 1 entries, matching the inclusive loop in AdjustingAvgDiff. Example: with
            // no sweep NumItems is 2, and each leg is compared with three derived values.
            SumTmpAvg = AdjustingAvgDiff( vInt( Convert.SymArith(ArcLeg.dLegLength, 1)), ref ArcVals, NumItems);
            SumTmpAvg = SumTmpAvg +  AdjustingAvgDiff( vInt( Convert.SymArith(RadLeg.dLegLength, 1)), ref RadVals, NumItems);
            SumTmpAvg = SumTmpAvg +  AdjustingAvgDiff( vInt( Convert.SymArith(ChrdLenLeg.dLegLength, 1)), ref ChrdLenVals,  NumItems);
            SumTmpAvg = SumTmpAvg +  AdjustingAvgDiff( vInt( Convert.SymArith(ChrdHgtLeg.dLegLength, 1)), ref ChrdHgtVals, NumItems);

            SumTmpDiff = SumTmpAvg;

            return SumTmpDiff;
        }


        /// <summary>
        /// For each leg whose KeyIn marks it as calculated, searches every whole length between
        /// that leg's MinCalced and MaxCalced; every other leg is held at its current whole length.
        /// The combination with the lowest RadialGetAvgSum score is kept, and the legs are changed
        /// in place through ref. In this file only RadialCalculateAllComb writes MinCalced and
        /// MaxCalced, so they must already be filled before this search runs.
        /// </summary>
        private void RadialAdjustCalcedValues( ref welvaLixShapeValidation.LegComp ArcLeg,  ref welvaLixShapeValidation.LegComp RadLeg,  ref welvaLixShapeValidation.LegComp ChrdLenLeg,  
                                              ref welvaLixShapeValidation.LegComp ChrdHgtLeg,  double dSweepAng,  ref string sUML,  ref double dBarDia, bool GreaterPi)
        {
            double[] dArcVals;
            double[] dRadVals;
            double[] dChrdLenVals;
            int ArcLeft;
            int ArcRight;
            int RadLeft;
            int RadRight;
            int ChrdLenLeft;
            int ChrdLenRight;
            int i;
            int NumItems = 0;
            int ChrdHgtLeft;
            int ChrdHgtRight;
            double[] dChrdHgtVals;
            double SumTmpDiff;
            double SumSmallest;

            // These one-element arrays are only handed on. RadialCalculateAllComb builds fresh,
            // correctly sized arrays for each score, and those replace RadialGetAvgSum's own
            // copies, not these variables.
            dArcVals = new double[1];
            dRadVals = new double[1];
            dChrdLenVals = new double[1];
            dChrdHgtVals = new double[1];

            int iArcLeg, iradLeg, iChrdLenleg, iChrdHgtleg;


            int iRadLen;
            int iArcLen;
            int iChrdLen;
            int iChrdHgt;

            // Whole-number forms of the incoming lengths. They are a fixed leg's only value, and
            // the result when no candidate scores below double.MaxValue.
            iArcLen = vInt(Convert.SymArith(ArcLeg.dLegLength, 1));

            iRadLen = vInt(Convert.SymArith(RadLeg.dLegLength, 1));

            iChrdLen = vInt(Convert.SymArith(ChrdLenLeg.dLegLength, 1));

            iChrdHgt = vInt(Convert.SymArith(ChrdHgtLeg.dLegLength, 1));


            //Establish Max/Min Range
            if ( Microsoft.VisualBasic.CompilerServices.LikeOperator.LikeString(ArcLeg.KeyIn, "[+=]",  Microsoft.VisualBasic.CompareMethod.Binary))
            {
                
                // The Like pattern [+=] matches a KeyIn of exactly one character, either + or =.
                // Such a leg is searched over its calculated range, while any other KeyIn pins the
                // leg to its own length, with left and right equal.
                ArcLeft = ArcLeg.MinCalced;
                ArcRight = ArcLeg.MaxCalced;
            }
            else
            {
                ArcLeft = iArcLen;
                ArcRight = iArcLen;
            }
            if ( Microsoft.VisualBasic.CompilerServices.LikeOperator.LikeString(RadLeg.KeyIn, "[+=]",  Microsoft.VisualBasic.CompareMethod.Binary))
            {
                
                RadLeft = RadLeg.MinCalced;
                RadRight = RadLeg.MaxCalced;
            }
            else
            {
                RadLeft = iRadLen;
                RadRight = iRadLen;
            }
            if ( Microsoft.VisualBasic.CompilerServices.LikeOperator.LikeString(ChrdLenLeg.KeyIn, "[+=]",  Microsoft.VisualBasic.CompareMethod.Binary))
            {
                
                ChrdLenLeft = ChrdLenLeg.MinCalced;
                ChrdLenRight = ChrdLenLeg.MaxCalced;
            }
            else
            {
                ChrdLenLeft = iChrdLen;
                ChrdLenRight = iChrdLen;
            }
            if ( Microsoft.VisualBasic.CompilerServices.LikeOperator.LikeString(ChrdHgtLeg.KeyIn, "[+=]",  Microsoft.VisualBasic.CompareMethod.Binary))
            {
                
                ChrdHgtLeft = ChrdHgtLeg.MinCalced;
                ChrdHgtRight = ChrdHgtLeg.MaxCalced;
            }
            else
            {
                ChrdHgtLeft = iChrdHgt;
                ChrdHgtRight = iChrdHgt;
            }


            //Init List Maximums
            SumSmallest = double.MaxValue;
            SumTmpDiff = 0;
            iArcLeg = iArcLen;
            iradLeg = iRadLen;
            iChrdLenleg = iChrdLen;
            iChrdHgtleg = iChrdHgt;


            //Work within Reason
            if ( ChrdLenRight > ArcRight) {ChrdLenRight = ArcRight;};
            // Together with the chord-length cap above, which keeps chord length no longer than
            // the largest arc tried, these steps raise a chord height below the bar diameter up to
            // it and then floor every minimum at 0. If a clamp leaves a range with left above
            // right, that loop runs no times, and the starting lengths are written back.
            if ( ChrdHgtLeft < dBarDia) {ChrdHgtLeft = vInt(dBarDia);};
            if ( ArcLeft < 0) {ArcLeft = 0;};
            if ( RadLeft < 0) {RadLeft = 0;};
            if ( ChrdLenLeft < 0) {ChrdLenLeft = 0;};
            if ( ChrdHgtLeft < 0) {ChrdHgtLeft = 0;};


            // The work is the product of the four range sizes, with one RadialGetAvgSum call each.
            // Example: 10 arc values, a fixed radius, 5 chord lengths and 3 chord heights give 10
            // × 1 × 5 × 3 = 150 calls, and each call also runs the full derivation in
            // RadialCalculateAllComb.
            for (i = ArcLeft; i <= ArcRight ; i++)
            {
                for (int j = RadLeft; j <= RadRight ; j++)
                {
                    for (int n = ChrdLenLeft; n <= ChrdLenRight; n++)
                    {
                        for (int o = ChrdHgtLeft; o <= ChrdHgtRight; o++)
                        {
                            // The candidate is written into the legs because RadialGetAvgSum reads
                            // the lengths from the leg values it is given.
                            ArcLeg.dLegLength = i;
                            RadLeg.dLegLength = j; 
                            ChrdLenLeg.dLegLength = n; 
                            ChrdHgtLeg.dLegLength =o;

                            SumTmpDiff = RadialGetAvgSum(ArcLeg, RadLeg, ChrdLenLeg, ChrdHgtLeg, dSweepAng, dBarDia, NumItems, dArcVals, dRadVals, dChrdLenVals, dChrdHgtVals, GreaterPi);
                            // Strict less-than keeps the first of equal scores. In loop order that
                            // is the one with the smallest arc, then the smallest radius, chord
                            // length and chord height.
                            if (SumTmpDiff < SumSmallest)
                            {
                                SumSmallest = SumTmpDiff;
                                iArcLeg = i;
                                iradLeg = j;
                                iChrdLenleg = n;
                                iChrdHgtleg = o;
                            }
                        }
                    }
                }
            }

            // The legs still hold the last candidate tried. The best one is written back here, or
            // the starting lengths when no candidate scored below double.MaxValue.
            ArcLeg.dLegLength = iArcLeg;
            RadLeg.dLegLength = iradLeg;
            ChrdLenLeg.dLegLength = iChrdLenleg;
            ChrdHgtLeg.dLegLength = iChrdHgtleg;
        }

        /// <summary>
        /// Runs the same search as RadialAdjustCalcedValues, but every leg's range comes from
        /// FindDispLgthRange: all whole lengths that display with the same text as the current
        /// length under sUML. The result moves each leg to a whole number whose display text stays
        /// the same, chosen so the legs agree best with one another.
        /// </summary>
        private void RadialAdjustWithInDspLen( ref welvaLixShapeValidation.LegComp ArcLeg,  ref welvaLixShapeValidation.LegComp RadLeg,  ref welvaLixShapeValidation.LegComp ChrdLenLeg,  
                                              ref welvaLixShapeValidation.LegComp ChrdHgtLeg,  double dSweepAng,  ref string sUML,  ref double dBarDia, bool GreaterPi)
        {
            double[] dArcVals;
            double[] dRadVals;
            double[] dChrdLenVals;
            int ArcLeft = 0;
            int ArcRight = 0;
            int RadLeft = 0;
            int RadRight = 0;
            int ChrdLenLeft = 0;
            int ChrdLenRight = 0;
            int i;
            int NumItems = 0;
            int ChrdHgtLeft = 0;
            int ChrdHgtRight = 0;
            double[] dChrdHgtVals;
            double SumTmpDiff;
            double SumSmallest;

            dArcVals = new double[1];
            dRadVals = new double[1];
            dChrdLenVals = new double[1];
            dChrdHgtVals = new double[1];

            //Establish Max/Min Range
            FindDispLgthRange(ArcLeg.dLegLength, ref  ArcLeft, ref ArcRight, sUML);
            FindDispLgthRange(RadLeg.dLegLength, ref RadLeft, ref RadRight, sUML);
            FindDispLgthRange(ChrdLenLeg.dLegLength, ref ChrdLenLeft, ref ChrdLenRight, sUML);
            FindDispLgthRange(ChrdHgtLeg.dLegLength, ref ChrdHgtLeft, ref ChrdHgtRight, sUML);


            //Init List Maximums
            SumSmallest = double.MaxValue;
            SumTmpDiff = 0;
            // As in RadialAdjustCalcedValues, these whole lengths are the result when no candidate
            // scores below double.MaxValue.
            int iArcLeg = vInt(Convert.SymArith(ArcLeg.dLegLength, 1));
            int iradLeg = vInt(Convert.SymArith(RadLeg.dLegLength, 1));
            int iChrdLenleg = vInt(Convert.SymArith(ChrdLenLeg.dLegLength, 1));
            int iChrdHgtleg = vInt(Convert.SymArith(ChrdHgtLeg.dLegLength, 1));


            //Work within Reason
            if (ChrdLenRight > ArcRight) { ChrdLenRight = ArcRight; };
            // These are the same clamps as in RadialAdjustCalcedValues: chord length capped by the
            // largest arc, chord height raised to the bar diameter, and minimums floored at 0.
            if (ChrdHgtLeft < dBarDia) { ChrdHgtLeft = vInt(dBarDia); };
            if (ArcLeft < 0) { ArcLeft = 0; };
            if (RadLeft < 0) { RadLeft = 0; };
            if (ChrdLenLeft < 0) { ChrdLenLeft = 0; };
            if (ChrdHgtLeft < 0) { ChrdHgtLeft = 0; };


            NumItems = 0;
            for (i = ArcLeft; i <= ArcRight; i++)
            {
                for (int j = RadLeft; j <= RadRight; j++)
                {
                    for (int n = ChrdLenLeft; n <= ChrdLenRight; n++)
                    {
                        for (int o = ChrdHgtLeft; o <= ChrdHgtRight; o++)
                        {
                            ArcLeg.dLegLength = i;
                            RadLeg.dLegLength = j;
                            ChrdLenLeg.dLegLength = n;
                            ChrdHgtLeg.dLegLength = o;

                            SumTmpDiff = RadialGetAvgSum(ArcLeg, RadLeg, ChrdLenLeg, ChrdHgtLeg, dSweepAng, dBarDia, NumItems, dArcVals, dRadVals, dChrdLenVals, dChrdHgtVals, GreaterPi);
                            if (SumTmpDiff < SumSmallest)
                            {
                                SumSmallest = SumTmpDiff;
                                iArcLeg = i;
                                iradLeg = j;
                                iChrdLenleg = n;
                                iChrdHgtleg = o;
                            }
                        }
                    }
                }
            }
            // Restores the best candidate, since the loops left the last one tried in the legs.
            ArcLeg.dLegLength = iArcLeg;     RadLeg.dLegLength = iradLeg;     ChrdLenLeg.dLegLength = iChrdLenleg;     ChrdHgtLeg.dLegLength = iChrdHgtleg;
        }


        /// <summary>
        /// Finds the span of lengths that show the same display text as dLen under sUML. It steps
        /// down by 1 until the text changes or dLen goes below 0, then steps up from one above that
        /// stopping point until the text changes again. Each bound is taken one step inside its
        /// stopping point. Example: if every length from 115 to 124 shows the same text as 118, the
        /// walks stop at 114 and 125, and iLow and iHigh come from 115 and 124. A wide span costs
        /// one display conversion per step.
        /// </summary>
        private void FindDispLgthRange( double dLen,  ref int iLow,  ref int iHigh,  string sUML)
        {
            string sVal;
            sVal = ConvertLengthToDisplayString(dLen, sUML, welvaLix.PC.Common.Dimension.DimensionType.Num);
            while (sVal == ConvertLengthToDisplayString(dLen, sUML, welvaLix.PC.Common.Dimension.DimensionType.Num) & dLen >= 0) 
                 dLen = dLen - 1; 

            // When the downward walk reaches 0 or below, dLen is set to -1 so the lower bound
            // comes from 0; the span never starts below zero.
            if (dLen <= 0) dLen = -1;
            iLow = vInt( Convert.SymArith(dLen + 1, 1));

            dLen = dLen + 1;
            // dLen now sits on the lowest value of the span, so the upward walk ends on the first
            // value above it whose text differs.
            while (sVal == ConvertLengthToDisplayString(dLen, sUML, welvaLix.PC.Common.Dimension.DimensionType.Num) & dLen >= 0) 
                 dLen = dLen + 1;

            // Keeps the upper bound from coming from a value below 0.
            if (dLen <= 0) dLen = 1;
            iHigh = vInt( Convert.SymArith(dLen - 1, 1));
        }

        /// <summary>
        /// Rejects a radial leg group when no lengths that display like the entered ones could
        /// satisfy the basic rules. Each rule compares the favourable ends of the FindDispLgthRange
        /// spans, such as the highest displayable arc against the lowest displayable chord. A rule
        /// is skipped when either of its legs has a KeyIn of exactly +. A broken rule stores a
        /// ShapeException on objShape, naming the legs involved, and then throws a
        /// RuleViolatedException with the same message. bValidates is set to true only when every
        /// rule passes and is left untouched on a throw.
        /// </summary>
        private void RadialBasicValidation( welvaLixShapeValidation.LegComp ArcLeg,  welvaLixShapeValidation.LegComp RadLeg,  welvaLixShapeValidation.LegComp ChrdLenLeg, 
            welvaLixShapeValidation.LegComp ChrdHgtLeg, string sUML,  ref bool bValidates, double dBarDia)
        {
            string szValidationError = "";
            int iHighDspLen = 0;
            int iLowDspLen = 0; //       Longest & Shortest Possible Length (with same decimal precision) for Arc Leg

            int iRadiusHighDspLen = 0; //Longest & Shortest Possible Length (with same decimal precision) for Radius Leg
            int iLowRadDspLen = 0;

            int iHighChrdLenDspLen = 0; //Longest & Shortest Possible Length (with same precision) for Chord Length Leg
            int iLowChrdLenDspLen = 0;

            int iChrdHgtHighDspLen = 0; //Longest & Shortest Possible Length (with same precision) for Chord Height Leg
            int iChrdHgtLowDspLen = 0;

            FindDispLgthRange(ArcLeg.dLegLength, ref iLowDspLen, ref iHighDspLen, sUML);
            FindDispLgthRange(RadLeg.dLegLength, ref iLowRadDspLen, ref iRadiusHighDspLen, sUML);
            FindDispLgthRange(ChrdLenLeg.dLegLength, ref iLowChrdLenDspLen, ref iHighChrdLenDspLen, sUML);
            FindDispLgthRange(ChrdHgtLeg.dLegLength, ref iChrdHgtLowDspLen, ref iChrdHgtHighDspLen, sUML);

            //Basic Rule 1 - Arc Lgth must be greater than Chord Lgth
            if (iHighDspLen < iLowChrdLenDspLen & !Operators.CompareString(ArcLeg.KeyIn, "+", false).Equals(0) & !Operators.CompareString(ChrdLenLeg.KeyIn, "+", false).Equals(0))
            {
                // The message depends on which legs are shown on screen. When only one is shown,
                // it names that leg and quotes the hidden leg's current display length as the
                // bound; otherwise it names both legs. m_Local supplies localized text by message
                // number, and the English strings below are used when it is null.
                if (m_Local != null)
                {
                    if (ArcLeg.DspOnScrn == false & ChrdLenLeg.DspOnScrn == true)
                    {
                       szValidationError = m_Local.GetLocalMessage(3902, ChrdLenLeg.LegName, ConvertLengthToDisplayString ( ArcLeg.dLegLength,  sUML, welvaLix.PC.Common.Dimension.DimensionType.Num ), "", "", "", "");
                    }
                    else if (ArcLeg.DspOnScrn == true & ChrdLenLeg.DspOnScrn == false)
                    {
                        szValidationError = m_Local.GetLocalMessage(3901, ArcLeg.LegName, ConvertLengthToDisplayString(ChrdLenLeg.dLegLength, sUML, welvaLix.PC.Common.Dimension.DimensionType.Num), "", "", "", "");
                    }
                    else
                    {
                        szValidationError = m_Local.GetLocalMessage(3874, ArcLeg.LegName, ChrdLenLeg.LegName, "", "", "", "");
                    }
                }
                else
                {
                    if (ArcLeg.DspOnScrn == false & ChrdLenLeg.DspOnScrn == true)
                    {
                        szValidationError = "Leg " + ChrdLenLeg.LegName + " must be less than " + ConvertLengthToDisplayString( ArcLeg.dLegLength, sUML, welvaLix.PC.Common.Dimension.DimensionType.Num) + ".";
                    }
                    else if (ArcLeg.DspOnScrn == true & ChrdLenLeg.DspOnScrn == false)
	                {
                        szValidationError = "Leg " + ArcLeg.LegName + " must be greater than " + ConvertLengthToDisplayString(ChrdLenLeg.dLegLength, sUML, welvaLix.PC.Common.Dimension.DimensionType.Num) + ".";
	                }
                    else
	                {
                        szValidationError = "Leg " + ArcLeg.LegName + " must be greater than Leg " + ChrdLenLeg.LegName + ".";
	                }	
                }
                // The ShapeException is stored before the throw, so objShape holds the message and
                // leg names even though control leaves by the exception.
                RuleViolatedException ValidationExceptionBasic1 = new RuleViolatedException(szValidationError);
                objShape.m_ShapeException = new ShapeException(ValidationExceptionBasic1.Message, ArcLeg.LegName + ", " + ChrdLenLeg.LegName);
                throw ValidationExceptionBasic1;
            }

            //Basic Rule 2 - Arc Lgth must be greater than the Chord Height.
            if (iHighDspLen <= iChrdHgtLowDspLen & !Operators.CompareString(ArcLeg.KeyIn, "+", false).Equals(0) & !Operators.CompareString(ChrdHgtLeg.KeyIn, "+", false).Equals(0))
            {
                // Unlike Rule 1, this test uses <=, so an arc whose longest displayable length
                // only equals the shortest displayable chord height already fails. Example: an arc
                // span ending at 50 against a chord height span starting at 50 throws here.
                if (m_Local != null)
                {
                    if (ArcLeg.DspOnScrn == false & ChrdHgtLeg.DspOnScrn == true)
                    {
                        szValidationError = m_Local.GetLocalMessage(3902, ChrdHgtLeg.LegName, ConvertLengthToDisplayString(ArcLeg.dLegLength, sUML, welvaLix.PC.Common.Dimension.DimensionType.Num), "", "", "", "");
                    }
                    else if (ArcLeg.DspOnScrn == true & ChrdHgtLeg.DspOnScrn == false)
                    {
                        szValidationError = m_Local.GetLocalMessage(3901, ArcLeg.LegName, ConvertLengthToDisplayString(ChrdHgtLeg.dLegLength, sUML, welvaLix.PC.Common.Dimension.DimensionType.Num), "", "", "", "");
                    }
                    else
                    {
                        szValidationError = m_Local.GetLocalMessage(3874, ArcLeg.LegName, ChrdHgtLeg.LegName, "", "", "", "");
                    }
                }
                else
                {
                    if (ArcLeg.DspOnScrn == false  & ChrdHgtLeg.DspOnScrn == true)
                    {
                        szValidationError = "Leg " + ChrdHgtLeg.LegName + " must be less than " + ConvertLengthToDisplayString(ArcLeg.dLegLength, sUML, welvaLix.PC.Common.Dimension.DimensionType.Num) + ".";
                    }
                    else if (ArcLeg.DspOnScrn == true & ChrdHgtLeg.DspOnScrn == false)
                    {
                        szValidationError = "Leg " + ArcLeg.LegName + " must be greater than " + ConvertLengthToDisplayString(ChrdHgtLeg.dLegLength, sUML, welvaLix.PC.Common.Dimension.DimensionType.Num) + ".";
                    }
                    else
                    {
                        szValidationError = "Leg " + ArcLeg.LegName + " must be greater than Leg " + ChrdHgtLeg.LegName + ".";
                    }
                }
                RuleViolatedException ValidationExceptionBasic2 = new RuleViolatedException(szValidationError);
                objShape.m_ShapeException = new ShapeException(ValidationExceptionBasic2.Message, ArcLeg.LegName + ", " + ChrdHgtLeg.LegName);
                throw ValidationExceptionBasic2;
            }

            //Basic Rule 3 - Chord Length must not exceed two times the Radius
            if ((iLowChrdLenDspLen > iRadiusHighDspLen * 2) & !Operators.CompareString(RadLeg.KeyIn, "+", false).Equals(0) & !Operators.CompareString(ChrdLenLeg.KeyIn, "+", false).Equals(0))
            {
                // Example: a chord length span starting at 210 and a radius span ending at 100
                // gives 210 > 200 and throws. A start of 200 passes, since a chord equal to the
                // diameter is allowed.
                if (m_Local != null)
                {
                    if (ChrdLenLeg.DspOnScrn == false  & RadLeg.DspOnScrn == true)
                    {
                        szValidationError = m_Local.GetLocalMessage(3901, RadLeg.LegName, ConvertLengthToDisplayString(ChrdLenLeg.dLegLength / 2, sUML, welvaLix.PC.Common.Dimension.DimensionType.Num), "", "", "", "");
                    }
                    else if (ChrdLenLeg.DspOnScrn == true & RadLeg.DspOnScrn == false)
                    {
                        szValidationError = m_Local.GetLocalMessage(3910, ChrdLenLeg.LegName, ConvertLengthToDisplayString(2 * RadLeg.dLegLength, sUML, welvaLix.PC.Common.Dimension.DimensionType.Num), "","", "", "");
                    }
                    else
                    {
                        szValidationError = m_Local.GetLocalMessage(3875, ChrdLenLeg.LegName, RadLeg.LegName, "", "", "", "");
                    }
                }
                else
                {
                    if (ChrdLenLeg.DspOnScrn == false  & RadLeg.DspOnScrn == true)
                    {
                        szValidationError = "Leg " + RadLeg.LegName + " must be greater than " + ConvertLengthToDisplayString(ChrdLenLeg.dLegLength / 2, sUML, welvaLix.PC.Common.Dimension.DimensionType.Num) + ".";
                    }
                    else if (ChrdLenLeg.DspOnScrn == true & RadLeg.DspOnScrn == false)
                    {
                    szValidationError = "Leg " + ChrdLenLeg.LegName + " must be less than or equal to " + ConvertLengthToDisplayString(2 * RadLeg.dLegLength, sUML, welvaLix.PC.Common.Dimension.DimensionType.Num) + ".";
                    }
                    else
                    {
                        szValidationError = "Leg " + ChrdLenLeg.LegName + " must be less than or equal to two times Leg " + RadLeg.LegName + ".";
                    }
                }
                RuleViolatedException ValidationExceptionBasic3 = new RuleViolatedException(szValidationError);
                objShape.m_ShapeException = new ShapeException(ValidationExceptionBasic3.Message, ChrdLenLeg.LegName + ", " + RadLeg.LegName);
                throw ValidationExceptionBasic3;
            }

            //Basic Rule 4 - Chord Height must not exceed two times the Radius
            if ((iChrdHgtLowDspLen > iRadiusHighDspLen * 2) & !Operators.CompareString(RadLeg.KeyIn, "+", false).Equals(0) & !Operators.CompareString(ChrdHgtLeg.KeyIn, "+", false).Equals(0))
            {
                // This is the same test as Rule 3 with chord height in place of chord length: the
                // shortest displayable height must not exceed twice the longest displayable
                // radius.
                if (m_Local != null)
                {
                    if (ChrdHgtLeg.DspOnScrn == false  & RadLeg.DspOnScrn == true)
                    {
                        szValidationError = m_Local.GetLocalMessage(3901, RadLeg.LegName, ConvertLengthToDisplayString(ChrdHgtLeg.dLegLength / 2, sUML, welvaLix.PC.Common.Dimension.DimensionType.Num), "", "", "", "");
                    }
                    else if (ChrdHgtLeg.DspOnScrn == true & RadLeg.DspOnScrn == false)
                    {
                        szValidationError = m_Local.GetLocalMessage(3910, ChrdHgtLeg.LegName, ConvertLengthToDisplayString(2 * RadLeg.dLegLength, sUML, welvaLix.PC.Common.Dimension.DimensionType.Num), "", "","", "");
                    }
                    else
                    {
                        szValidationError = m_Local.GetLocalMessage(3875, ChrdHgtLeg.LegName, RadLeg.LegName, "", "", "", "");
                    }
                }
                else
                {
                    if (ChrdHgtLeg.DspOnScrn == false & RadLeg.DspOnScrn == true)
                    {
                        szValidationError = "Leg " + RadLeg.LegName + " must be greater than " + ConvertLengthToDisplayString(ChrdHgtLeg.dLegLength / 2, sUML, welvaLix.PC.Common.Dimension.DimensionType.Num) + ".";
                    }
                    else if (ChrdHgtLeg.DspOnScrn == true & RadLeg.DspOnScrn == false)
                    {
                        szValidationError = "Leg " + ChrdHgtLeg.LegName + " must be less than or equal to " + ConvertLengthToDisplayString(2 * RadLeg.dLegLength, sUML, welvaLix.PC.Common.Dimension.DimensionType.Num) + ".";
                    }
                    else
                    {
                        szValidationError = "Leg " + ChrdHgtLeg.LegName + " must be less than or equal to two times Leg " + RadLeg.LegName + ".";
                    }
                }
                RuleViolatedException ValidationExceptionBasic4 = new RuleViolatedException(szValidationError);
                objShape.m_ShapeException = new ShapeException(ValidationExceptionBasic4.Message, ChrdHgtLeg.LegName + ", " + RadLeg.LegName);
                throw ValidationExceptionBasic4;
            }
            // An arc of 2π times the radius or more is a full circle or longer. The longest
            // displayable arc is set against the shortest displayable radius. A radius range
            // starting at 0, or a calculated arc or radius leg, skips this check.
            if ((double)iHighDspLen / (double)iLowRadDspLen >= 2 * (System.Math.PI) & iLowRadDspLen > 0 & !Operators.CompareString(ArcLeg.KeyIn, "+", false).Equals(0) & !Operators.CompareString(RadLeg.KeyIn, "+", false).Equals(0))
            {
                // This rule builds only English text and does not consult m_Local.
                szValidationError = "Leg " + ArcLeg.LegName + " must be less than two times PI times Leg " + RadLeg.LegName + ".";
                RuleViolatedException ValidationExceptionBasic5 = new RuleViolatedException(szValidationError);
                objShape.m_ShapeException = new ShapeException(ValidationExceptionBasic5.Message, ChrdHgtLeg.LegName + ", " + RadLeg.LegName);
                throw ValidationExceptionBasic5;
            }

            // Reached only when no rule threw.
            bValidates = true;
        }

        /// <summary>
        /// Derives each leg from pairs of the other legs, and also from the sweep when it is
        /// positive. The results go into fresh arrays, and each leg's derived range goes into
        /// MinCalced and MaxCalced. iBaseCombinationsForVal ends as the last array index: 2 with no
        /// sweep, 5 with one, so each leg gets three or six derived values. Returns true when the
        /// last status-returning calculation that ran returned a positive number.
        /// </summary>
        private bool RadialCalculateAllComb( ref int iBaseCombinationsForVal, 
                                             ref welvaLixShapeValidation.LegComp ArcLeg, 
                                             ref double[] dArcVals, 
                                             ref welvaLixShapeValidation.LegComp RadLeg,
                                             ref double[] dRadVals,
                                             ref welvaLixShapeValidation.LegComp ChrdLenLeg,
                                             ref  double[] dChrdLenVals,
                                             ref welvaLixShapeValidation.LegComp ChrdHgtLeg,
                                             ref double[] dChrdHgtVals, 
                                             double  dSweepAng, 
                                             double  dBarDia, 
                                             bool GreaterPi)
        {

            iBaseCombinationsForVal = 2;
            if (dSweepAng > 0d)
            {
                iBaseCombinationsForVal = iBaseCombinationsForVal+3;
            }

            // Each array has one slot per derived value, at indices 0 through
            // iBaseCombinationsForVal. New arrays start at 0, so a slot that no calculation writes
            // holds 0.
            dArcVals = new double[iBaseCombinationsForVal + 1]; 
            dRadVals = new double[iBaseCombinationsForVal + 1]; ;
            dChrdLenVals = new double[iBaseCombinationsForVal + 1];
            dChrdHgtVals = new double[iBaseCombinationsForVal + 1];
            int MustBeFalse;
            MustBeFalse = 1;

            // The slot layout gives every leg one value from each pair of the other three legs.
            // For example, chord height comes from arc with radius in slot 0, arc with chord
            // length in slot 1, and radius with chord length in slot 2.
            int iArcLeg = vInt(Convert.SymArith(ArcLeg.dLegLength, 1));
            int iRadLeg = vInt(Convert.SymArith(RadLeg.dLegLength, 1));
            int iChrdLenLeg = vInt(Convert.SymArith(ChrdLenLeg.dLegLength, 1));
            int iChrdHgtLeg = vInt(Convert.SymArith(ChrdHgtLeg.dLegLength, 1));

            //Determine Arc Leg
            CalculateArcComponentsFromArcLengthAndRadius(iArcLeg, iRadLeg, ref dChrdLenVals[0],     ref dChrdHgtVals[0],      ref dBarDia, ArcLeg.LegName);
            CalculateArcComponentsFromArcLengthAndChordLength(iArcLeg, iChrdLenLeg, ref dRadVals[0],       ref dChrdHgtVals[1],     dBarDia,  ArcLeg.LegName);
            CalculateArcComponentsFromArcLengthAndChordHeight(iArcLeg, iChrdHgtLeg, ref dRadVals[1],       ref dChrdLenVals[1],     ref dBarDia, ArcLeg.LegName);

            //Determine Rad Leg

            MustBeFalse = CalculateArcComponentsFromRadiusAndChordLength(iRadLeg, iChrdLenLeg, ref dArcVals[0], ref dChrdHgtVals[2], ref dBarDia, ArcLeg.LegName, GreaterPi);
            // The three calls that return a status run as a chain: each later call runs only while
            // the previous one returned 1. Any other status leaves the later slots at 0 and
            // becomes the value tested for the return.
            if (MustBeFalse == 1)
                MustBeFalse = CalculateArcComponentsFromRadiusAndChordHeight( iRadLeg, iChrdHgtLeg, ref dArcVals[1],  ref dChrdLenVals[2], ref dBarDia, ArcLeg.LegName);

            //Determine Len Leg
            if (MustBeFalse == 1)
                MustBeFalse = CalculateArcComponentsFromChordLengthAndChordHeight(iChrdLenLeg, iChrdHgtLeg,ref dArcVals[2], ref dRadVals[2] , ref dBarDia, ArcLeg.LegName, GreaterPi);

            // When the sweep is positive, slots 3 to 5 come from the sweep paired with each of the
            // other legs, filling the larger arrays.
            if (dSweepAng > 0d)
            {
                CalculateArcComponentsFromSweepAngAndArc(dSweepAng, iArcLeg, ref dRadVals[3], ref dChrdLenVals[3], ref dChrdHgtVals[3], dBarDia, ArcLeg.LegName);
                CalculateArcComponentsFromSweepAngAndRadius(dSweepAng, iRadLeg, ref dArcVals[3], ref dChrdLenVals[4], ref dChrdHgtVals[4], dBarDia, ArcLeg.LegName);
                CalculateArcComponentsFromSweepAngAndChordLength(dSweepAng, iChrdLenLeg, ref dArcVals[4], ref dRadVals[4], ref dChrdHgtVals[5], dBarDia, ArcLeg.LegName);
                CalculateArcComponentsFromSweepAngAndChordHeight(dSweepAng, iChrdHgtLeg, ref dArcVals[5], ref dRadVals[5], ref dChrdLenVals[5], dBarDia, ArcLeg.LegName);
            }

            // Sorting puts the smallest derived value at index 0 and the largest at index
            // iBaseCombinationsForVal, which become MinCalced and MaxCalced. The sorted order no
            // longer follows the slot layout; AdjustingAvgDiff averages over all entries and does
            // not depend on that layout.
            System.Array.Sort(dRadVals);
            System.Array.Sort(dArcVals);
            System.Array.Sort(dChrdLenVals);
            System.Array.Sort(dChrdHgtVals);

            ArcLeg.MinCalced = vInt(dArcVals[0]);
            RadLeg.MinCalced = vInt(dRadVals[0]);
            ChrdLenLeg.MinCalced = vInt(dChrdLenVals[0]);
            ChrdHgtLeg.MinCalced = vInt(dChrdHgtVals[0]);

            ArcLeg.MaxCalced = vInt(dArcVals[iBaseCombinationsForVal]);
            RadLeg.MaxCalced = vInt(dRadVals[iBaseCombinationsForVal]);
            ChrdLenLeg.MaxCalced = vInt(dChrdLenVals[iBaseCombinationsForVal]);
            ChrdHgtLeg.MaxCalced = vInt(dChrdHgtVals[iBaseCombinationsForVal]);

            // A status of 0 or below makes RadialGetAvgSum score the candidate as double.MaxValue.
            if (MustBeFalse > 0)
                return true;

            return false;
        }
        #endregion
    }
}

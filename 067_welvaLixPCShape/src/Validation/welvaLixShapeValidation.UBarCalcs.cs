/*
 * Checks a U bar's four related dimensions (diameter, short leg, long leg and total length)
 * against each other and derives any that can be calculated from the rest. The bar size from the
 * bar mark supplies an actual diameter that every formula and limit check uses. Depending on how
 * many legs hold a positive length, the method either calls CalculateUBarMissingValues to fill
 * gaps or reconciles all four in a bounded loop of UBarModifyDimension and
 * UBarAdjustDimensionIfNeeded passes. Failures are recorded in objShape.m_ShapeException and are
 * either thrown as RuleViolatedException or reported by returning 2; 0 means the shape passed.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using welvaLix.Common;
using welvaLix.PC.Common;
using welvaLix.PC.Common.BarSize.Collections;
namespace welvaLix.PC.Shape.Validation
{
    public partial class welvaLixShapeValidation
    {
        /// <summary>
        /// Returns 0 when the U bar is consistent and 2 when it could not be reconciled, with the
        /// error already stored on objShape. It throws RuleViolatedException for a negative leg
        /// index and, once three or more legs were supplied, for any of the four working values
        /// that ends up zero or negative. It may call itself once through bUbarRecursiveFlag.
        /// </summary>
        protected internal int ProcessUBarRuleCalculations(ref Shape sObjShape, 
                        int iDiamIndex, int iShrtIndex, int iLngIndex, int iLenIndex, string sUML, 
                        BarMarkInformation uBMI)
        {
            // These hold each dimension as calculated from the other three, kept as doubles so
            // rounding is applied only when they are compared.
            double fShrtCalc;
            double fLongCalc;
            double fLenCalc;
            double fDiamCalc;

            // Number of legs whose length is positive; 4 means the bar is over-specified and must
            // be checked, fewer means some legs must be calculated.
            int iCountWeak;
            string sErr = "";
            int rtn;
            // Actual diameter of the bar size named in uBMI, read just below and passed to every
            // formula and to ValidateUBarLimits.
            double I = 0;
            int Len = 0, Diam = 0, Lng = 0, Shrt = 0;
            // Hold each leg's previous value as written back by UBarModifyDimension, so the
            // adjustment pass can refer to it.
            int LenOld = 0, DiamOld = 0, LngOld = 0, ShrtOld = 0;
            // Minimum count of positive legs needed before any rule calculation is attempted; set
            // below from the screen state of the short and long legs.
            int iLimited = 0;
            string sDspDiam = "";
            string sDspShrt = "";
            string sDspLng = "";
            string sDspLen = "";
            string sMarkDiam, sMarkShrt, sMarkLng, sMarkLen;
            string sQikKyDiam = "";
            string sQikKyShrt = "";
            string sQikKyLng = "";
            string sQikKyLen = "";
            string sNameDiam, sNameShrt, sNameLng, sNameLen;
            sNameLen = "";
            sNameLng = "";
            sNameShrt = "";
            sNameDiam = "";
            sMarkDiam = "";
            sMarkShrt = "";
            sMarkLng = "";
            sMarkLen = "";
            fShrtCalc = 0;
            fLongCalc = 0;
            fLenCalc = 0;
            fDiamCalc = 0;
            iCountWeak = 0;

            // Non-Rule Calculations
            I = BarSizeData.IndexOfBarSizeKey(uBMI.BarSzKey).ActDia;
            // A negative index would make the Components lookups below fail, so each index is
            // rejected first. The error is stored on objShape before throwing so callers that
            // catch the exception still find the message on the shape.
            if (iDiamIndex < 0)
            {
                // Only the diameter and length index checks use the localized text; the short and
                // long leg checks always use fixed English messages.
                if (m_Local != null)
                {
                    sErr = m_Local.GetLocalMessage(3934, "", "", "", "", "", "");
                }
                else
                {
                    sErr = "U Bar diameter leg index has a negative value.";
                }
                RuleViolatedException AER = new RuleViolatedException(sErr);
                objShape.m_ShapeException = new ShapeException(AER.Message);
                throw AER;
            }
            if (iShrtIndex < 0)
            {
                RuleViolatedException AER = new RuleViolatedException("U Bar short leg index has a negative value.");
                objShape.m_ShapeException = new ShapeException(AER.Message);
                throw AER;
            }
            if (iLngIndex < 0)
            {
                RuleViolatedException AER = new RuleViolatedException("U Bar long leg index has a negative value.");
                objShape.m_ShapeException = new ShapeException(AER.Message);
                throw AER;
            }
            if (iLenIndex < 0)
            {
                if (m_Local != null)
                {
                    sErr = m_Local.GetLocalMessage(3935, "", "", "", "", "", "");
                }
                else
                {
                    sErr = "U Bar length leg index has a negative value.";
                }
                RuleViolatedException AER = new RuleViolatedException(sErr);
                objShape.m_ShapeException = new ShapeException(AER.Message);
                throw AER;
            }
            // Each leg's numeric length, name, display text and key-in string are captured once
            // here. The numeric values are updated later through ref arguments, and the names and
            // key-ins are used for messages and pattern tests.
            Diam = sObjShape.Components[iDiamIndex].Length;
            sNameDiam = sObjShape.Components[iDiamIndex].LegName;
            sDspDiam = sObjShape.Components[iDiamIndex].get_DisplayLength(false);
            sQikKyDiam = sObjShape.Components[iDiamIndex].KeyIn;
            Shrt = sObjShape.Components[iShrtIndex].Length;
            sNameShrt = sObjShape.Components[iShrtIndex].LegName;
            sDspShrt = sObjShape.Components[iShrtIndex].get_DisplayLength(false);
            sQikKyShrt = sObjShape.Components[iShrtIndex].KeyIn;
            Lng = sObjShape.Components[iLngIndex].Length;
            sNameLng = sObjShape.Components[iLngIndex].LegName;
            sDspLng = sObjShape.Components[iLngIndex].get_DisplayLength(false);
            sQikKyLng = sObjShape.Components[iLngIndex].KeyIn;
            Len = sObjShape.Components[iLenIndex].Length;
            sNameLen = sObjShape.Components[iLenIndex].LegName;
            sDspLen = sObjShape.Components[iLenIndex].get_DisplayLength(false);
            sQikKyLen = sObjShape.Components[iLenIndex].KeyIn;
            // Check for number of weak legs to process based on inputs
            if (Diam > 0 | ((LikeOperator.LikeString(sQikKyDiam, "[+=]", CompareMethod.Binary) & Diam > 0)))
            {
                // The pattern "[+=]" matches a key-in that is exactly one '+' or '=' character.
                // The combined condition is true exactly when the length is positive, so the count
                // is the number of legs with a positive length, whatever was keyed in.
                iCountWeak += 1;
            }
            if (Shrt > 0 | ((LikeOperator.LikeString(sQikKyShrt, "[+=]", CompareMethod.Binary) & Shrt > 0)))
            {
                iCountWeak += 1;
            }
            if (Lng > 0 | ((LikeOperator.LikeString(sQikKyLng, "[+=]", CompareMethod.Binary) & Lng > 0)))
            {
                iCountWeak += 1;
            }
            if (Len > 0 | ((LikeOperator.LikeString(sQikKyLen, "[+=]", CompareMethod.Binary) & Len > 0)))
            {
                iCountWeak += 1;
            }
            // Once any leg has a value, all four leg names are passed to AddReqRule, not just the
            // legs that were filled in.
            if (iCountWeak > 0)
            {
                AddReqRule(ref sObjShape, sNameDiam);
                AddReqRule(ref sObjShape, sNameShrt);
                AddReqRule(ref sObjShape, sNameLng);
                AddReqRule(ref sObjShape, sNameLen);
            }
            // With some legs still missing, limits are checked early on partial data, but not
            // during final validation.
            if (iCountWeak < 4 & !m_FinalValidation)
            {
                ValidateUBarLimits(ref sObjShape, iCountWeak, Diam, Shrt, Lng, Len, sNameDiam, sNameShrt, sNameLng, sNameLen, I, sUML);
            }
            // Both the short and long legs must be shown and enabled for the threshold to be 3. If
            // either is hidden or disabled, two known legs are enough to start calculating.
            if (sObjShape.Components[iShrtIndex].DspOnScrn & sObjShape.Components[iShrtIndex].EnabOnScrn & sObjShape.Components[iLngIndex].DspOnScrn & sObjShape.Components[iLngIndex].EnabOnScrn)
            {
                iLimited = 3;
            }
            else
            {
                iLimited = 2;
            }
            // Below the threshold nothing is derived, and the method falls through to the
            // positive-value checks (which apply only at 3 or more) and returns 0.
            if (iCountWeak >= iLimited)
            {
                // For Rule Calculations
                if (iCountWeak == 4)
                {
                    // Flags set by UBarModifyDimension and read by UBarAdjustDimensionIfNeeded.
                    // Each leg passes its own pair, and the adjustment calls hand over the other
                    // legs' flags.
                    bool bCaseWeak = false;
                    bool fDiamWeak = false;
                    bool bSoleWeak, bShrtWeak, bLngWeak;
                    bool fLenWeak = false;
                    bLngWeak = false;
                    bool FShrtWeak;
                    bool bLenWeak = false;
                    bShrtWeak = false;
                    bool bDiamWeak = false;
                    bSoleWeak = false;
                    FShrtWeak = false;
                    int iCases = 0;
                    // The value computed from the short leg is compared with the long leg, and the
                    // value computed from the long leg with the short leg. Each is derived from
                    // the opposite leg plus length, diameter and the bar's actual diameter.
                    fLenCalc = UBarCalcLengthFromDiameterShortAndLong(Diam, I, Lng, Shrt);
                    fShrtCalc = UBarCalcShortOrLongFromLengthDiameterAndLongOrShort(Len, Shrt, Diam, I);
                    fLongCalc = UBarCalcShortOrLongFromLengthDiameterAndLongOrShort(Len, Lng, Diam, I);
                    fDiamCalc = UBarCalcDiameterFromShortLongAndLength(Shrt, Lng, Len, I);
                    // Each calculation is rounded to one decimal and then converted to a whole
                    // number, and both steps round halves to even. For example, 250.46 becomes
                    // 250.5 and then 250, while 251.5 becomes 252. A leg counts as consistent only
                    // if it equals that whole number.
                    if (Diam != System.Convert.ToInt64(System.Math.Round(fDiamCalc, 1))
                         | Len != System.Convert.ToInt64(System.Math.Round(fLenCalc, 1))
                         | Lng != System.Convert.ToInt64(System.Math.Round(fShrtCalc, 1))
                         | Shrt != System.Convert.ToInt64(System.Math.Round(fLongCalc, 1)))
                    {
                        // The loop runs while any leg still mismatches, stopping after at most 100
                        // passes so an irreconcilable set of values cannot loop forever.
                        do
                        {
                            // Working values are refreshed at the start of every pass, before the
                            // four formulas are recomputed from them.
                            ResetIValuesFromOShape(ref sObjShape, iLenIndex, iDiamIndex, iLngIndex, ref Len, ref Diam, ref Lng, iShrtIndex, ref Shrt);
                            bCaseWeak = false;
                            // The pass number is handed to UBarModifyDimension and
                            // UBarAdjustDimensionIfNeeded, so later passes can treat the same
                            // mismatch differently.
                            iCases = (iCases + 1);
                            bCaseWeak = false;
                            bLngWeak = false;
                            bDiamWeak = false;
                            bShrtWeak = false;
                            bLenWeak = false;
                            bSoleWeak = false;
                            fLenWeak = false;
                            fDiamWeak = false;
                            FShrtWeak = false;
                            fLenCalc = UBarCalcLengthFromDiameterShortAndLong(Diam, I, Lng, Shrt);
                            fShrtCalc = UBarCalcShortOrLongFromLengthDiameterAndLongOrShort(Len, Shrt, Diam, I);
                            fLongCalc = UBarCalcShortOrLongFromLengthDiameterAndLongOrShort(Len, Lng, Diam, I);
                            fDiamCalc = UBarCalcDiameterFromShortLongAndLength(Shrt, Lng, Len, I);
                            // Leg codes passed below are 1 for length, 2 for long, 3 for short and
                            // 0 for diameter, and the same codes are used in the adjustment calls.
                            if (Len != System.Convert.ToInt64(System.Math.Round(fLenCalc, 1)))
                            {
                                bCaseWeak = true;
                                UBarModifyDimension(ref sObjShape, iCases, 1, iLenIndex, System.Convert.ToDouble(Len), fLenCalc, sUML,
                                                ref Len, ref LenOld, ref sMarkLen, ref sDspLen, ref FShrtWeak, ref bSoleWeak);
                            }
                            if (Lng != System.Convert.ToInt64(System.Math.Round(fShrtCalc, 1)))
                            {
                                bCaseWeak = true;
                                UBarModifyDimension(ref sObjShape, iCases, 2, iLngIndex, System.Convert.ToDouble(Lng), fShrtCalc, sUML,
                                                ref Lng, ref LngOld, ref sMarkLng, ref sDspLng, ref bLenWeak, ref bLngWeak);
                            }
                            if (Shrt != System.Convert.ToInt64(System.Math.Round(fLongCalc, 1)))
                            {
                                bCaseWeak = true;
                                UBarModifyDimension(ref sObjShape, iCases, 3, iShrtIndex, System.Convert.ToDouble(Shrt), fLongCalc, sUML,
                                                ref Shrt, ref ShrtOld, ref sMarkShrt, ref sDspShrt, ref bDiamWeak, ref bShrtWeak);
                            }
                            if (Diam != System.Convert.ToInt64(System.Math.Round(fDiamCalc, 1)))
                            {
                                bCaseWeak = true;
                                UBarModifyDimension(ref sObjShape, iCases, 0, iDiamIndex, System.Convert.ToDouble(Diam), fDiamCalc, sUML,
                                                ref Diam, ref DiamOld, ref sMarkDiam, ref sDspDiam, ref fLenWeak, ref fDiamWeak);
                            }
                            // Adjustment runs only for legs whose flag was set during this pass.
                            // It receives the other legs' flags so it can take into account which
                            // other legs changed.
                            if (bSoleWeak)
                            {
                                UBarAdjustDimensionIfNeeded(iCases, 1, bLenWeak, bDiamWeak, fLenWeak, bLngWeak, bShrtWeak, fDiamWeak, sMarkLen, sDspLen, sUML, LenOld, ref FShrtWeak, ref Len);
                            }
                            if (bLngWeak)
                            {
                                UBarAdjustDimensionIfNeeded(iCases, 2, FShrtWeak, bDiamWeak, fLenWeak, bSoleWeak, bShrtWeak, fDiamWeak, sMarkLng, sDspLng, sUML, LngOld, ref bLenWeak, ref Lng);
                            }
                            if (bShrtWeak)
                            {
                                UBarAdjustDimensionIfNeeded(iCases, 3, FShrtWeak, bLenWeak, fLenWeak, bSoleWeak, bLngWeak, fDiamWeak, sMarkShrt, sDspLng, sUML, ShrtOld, ref bDiamWeak, ref Shrt);
                            }
                            if (fDiamWeak)
                            {
                                UBarAdjustDimensionIfNeeded(iCases, 0, FShrtWeak, bLenWeak, bDiamWeak, bSoleWeak, bLngWeak, bShrtWeak, sMarkDiam, sDspDiam, sUML, DiamOld, ref fLenWeak, ref Diam);
                            }

                        } while (bCaseWeak & iCases < 100);
                        // If any leg was keyed in as '+' or '=', those legs are recalculated from
                        // the others whether or not the loop settled. A successful recalculation
                        // clears the mismatch.
                        try
                        {
                            if ((LikeOperator.LikeString(sQikKyDiam, "[+=]", CompareMethod.Binary) | LikeOperator.LikeString(sQikKyLen, "[+=]", CompareMethod.Binary)
                                 | LikeOperator.LikeString(sQikKyLng, "[+=]", CompareMethod.Binary) | LikeOperator.LikeString(sQikKyShrt, "[+=]", CompareMethod.Binary)))
                            {
                                CalculateUBarMissingValues(ref sObjShape, iDiamIndex,
                                                iShrtIndex, iLngIndex, iLenIndex, ref Diam,
                                                ref Shrt, ref Lng, ref Len, sUML, uBMI, sQikKyDiam, sQikKyLng,
                                                sQikKyShrt, sQikKyLen);
                                // Clearing the mismatch here skips both the retry and the error
                                // report below.
                                bCaseWeak = false;
                            }
                        }
                        catch (RuleViolatedException)
                        {
                            // A rule violation during recalculation is reported as a failed result
                            // instead of being rethrown.
                            rtn = 2;
                            return rtn;
                        }
                        // Still inconsistent outside final validation, so each leg keyed in as '+'
                        // or '=' is zeroed to mark it as unknown before one more attempt.
                        if (bCaseWeak & !m_FinalValidation)
                        {
                            if (LikeOperator.LikeString(sObjShape.Components[iLenIndex].KeyIn, "[+=]", CompareMethod.Binary))
                            {
                                sObjShape.Components[iLenIndex].Length = 0;
                            }
                            if (LikeOperator.LikeString(sObjShape.Components[iLngIndex].KeyIn, "[+=]", CompareMethod.Binary))
                            {
                                sObjShape.Components[iLngIndex].Length = 0;
                            }
                            if (LikeOperator.LikeString(sObjShape.Components[iShrtIndex].KeyIn, "[+=]", CompareMethod.Binary))
                            {
                                sObjShape.Components[iShrtIndex].Length = 0;
                            }
                            if (LikeOperator.LikeString(sObjShape.Components[iDiamIndex].KeyIn, "[+=]", CompareMethod.Binary))
                            {
                                sObjShape.Components[iDiamIndex].Length = 0;
                            }
                            // The flag is cleared before the nested call, so the nested call
                            // cannot recurse again and the retry is limited to one level. It is
                            // restored only if the nested call does not return 2.
                            if (bUbarRecursiveFlag)
                            {
                                bUbarRecursiveFlag = false;
                                if (2 == ProcessUBarRuleCalculations(ref sObjShape, iDiamIndex, iShrtIndex, iLngIndex, iLenIndex, sUML, uBMI))
                                {
                                    rtn = 2;
                                    return rtn;
                                }
                                bUbarRecursiveFlag = true;
                            }
                        }
                        // The mismatch remains after all attempts; the limit check may record a
                        // more specific error, and the generic message is used only if none was
                        // set.
                        if (bCaseWeak)
                        {
                            ValidateUBarLimits(ref sObjShape, iCountWeak, Diam, Shrt, Lng, Len, sNameDiam, sNameShrt, sNameLng, sNameLen, I, sUML);
                            if (objShape.m_ShapeException == null)
                            {
                                if (m_Local != null)
                                {
                                    sErr = m_Local.GetLocalMessage(4457, "", "", "", "", "", "");
                                }
                                else
                                {
                                    sErr = "U Bar length dimensions are incorrect.";
                                }
                                // The generic error is attached to the length leg's name.
                                objShape.m_ShapeException = new ShapeException(sErr, sNameLen);
                            }
                            rtn = 2;
                            return rtn;
                        }
                    }
                    // Reached when the four legs agree, either at once or after reconciliation, so
                    // the full set is checked against the limits.
                    ValidateUBarLimits(ref sObjShape, iCountWeak, Diam, Shrt, Lng, Len, sNameDiam, sNameShrt, sNameLng, sNameLen, I, sUML);
                }
                else
                {
                    // With fewer than four positive legs but enough to meet the threshold, the
                    // missing legs are calculated. Any RuleViolatedException from this call
                    // propagates to the caller.
                    CalculateUBarMissingValues(ref sObjShape, iDiamIndex, iShrtIndex, iLngIndex, iLenIndex, ref Diam, ref Shrt, ref Lng, ref Len, sUML, uBMI, sQikKyDiam, sQikKyLng, sQikKyShrt, sQikKyLen);
                }
            }
            // With three or more legs supplied, every value must now be positive, including any
            // calculated above. A zero or negative result means the calculation failed.
            if (iCountWeak >= 3)
            {
                if (Diam <= 0)
                {
                    if (m_Local != null)
                    {
                        // A visible leg gets a message naming it; a hidden leg gets a generic
                        // message, since its name means nothing to the user.
                        if (sObjShape.Components[iDiamIndex].DspOnScrn)
                        {
                            sErr = m_Local.GetLocalMessage(3872, sNameDiam, "", "", "", "", "");
                        }
                        else
                        {
                            sErr = m_Local.GetLocalMessage(4399, "", "", "", "", "", "");
                        }
                    }
                    else
                    {
                        if (sObjShape.Components[iDiamIndex].DspOnScrn)
                        {
                            sErr = "Error in calculating Leg " + sNameDiam + ".";
                        }
                        else
                        {
                            sErr = "Error in calculating diameter leg for U Bar.";
                        }
                    }
                    // The error is stored on the shape with the failing leg's name before
                    // throwing, as in the index checks.
                    RuleViolatedException AER = new RuleViolatedException(sErr);
                    objShape.m_ShapeException = new ShapeException(AER.Message, sNameDiam);
                    throw AER;
                }
                // The short and long leg checks share the same localized fallback message for
                // hidden legs.
                if (Shrt <= 0)
                {
                    if (m_Local != null)
                    {
                        if (sObjShape.Components[iShrtIndex].DspOnScrn)
                        {
                            sErr = m_Local.GetLocalMessage(3872, sNameShrt, "", "", "", "", "");
                        }
                        else
                        {
                            sErr = m_Local.GetLocalMessage(4400, "", "", "", "", "", "");
                        }
                    }
                    else
                    {
                        if (sObjShape.Components[iShrtIndex].DspOnScrn)
                        {
                            sErr = "Error in calculating Leg " + sNameShrt + ".";
                        }
                        else
                        {
                            sErr = "Error in calculating leg for U Bar.";
                        }
                    }
                    RuleViolatedException AER = new RuleViolatedException(sErr);
                    objShape.m_ShapeException = new ShapeException(AER.Message, sNameShrt);
                    throw AER;
                }
                if (Lng <= 0)
                {
                    if (m_Local != null)
                    {
                        if (sObjShape.Components[iLngIndex].DspOnScrn)
                        {
                            sErr = m_Local.GetLocalMessage(3872, sNameLng, "", "", "", "", "");
                        }
                        else
                        {
                            sErr = m_Local.GetLocalMessage(4400, "", "", "", "", "", "");
                        }
                    }
                    else
                    {
                        if (sObjShape.Components[iLngIndex].DspOnScrn)
                        {
                            sErr = "Error in calculating Leg " + sNameLng + ".";
                        }
                        else
                        {
                            sErr = "Error in calculating leg for U Bar.";
                        }
                    }
                    RuleViolatedException AER = new RuleViolatedException(sErr);
                    objShape.m_ShapeException = new ShapeException(AER.Message, sNameLng);
                    throw AER;
                }
                // The length leg has its own localized message for the hidden case.
                if (Len <= 0)
                {
                    if (m_Local != null)
                    {
                        if (sObjShape.Components[iLenIndex].DspOnScrn)
                        {
                            sErr = m_Local.GetLocalMessage(3872, sNameLen, "", "", "", "", "");
                        }
                        else
                        {
                            sErr = m_Local.GetLocalMessage(4401, "", "", "", "", "", "");
                        }
                    }
                    else
                    {
                        if (sObjShape.Components[iLenIndex].DspOnScrn)
                        {
                            sErr = "Error in calculating Leg " + sNameLen + ".";
                        }
                        else
                        {
                            sErr = "Error in calculating total length leg for U Bar.";
                        }
                    }
                    RuleViolatedException AER = new RuleViolatedException(sErr);
                    objShape.m_ShapeException = new ShapeException(AER.Message, sNameLen);
                    throw AER;
                }
            }
            // Success: all checks passed, or too few legs were supplied to calculate anything.
            rtn = 0;
            return rtn;
        }
    }
}

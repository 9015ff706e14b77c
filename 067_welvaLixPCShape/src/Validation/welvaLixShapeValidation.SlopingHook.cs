/*
 * Resolves and checks the five dimensions of a sloping hook on a shape: the hypotenuse, the
 * horizontal and vertical legs, and the horizontal and vertical hook components.
 * ProcessSlopingHookRuleCalculations is the entry point. It rejects negative component indices,
 * reads the current lengths, takes an angle from the first angle-type key-in, fills in missing
 * lengths, and then checks every length against values re-derived from pairs of the others.
 * SlopingHookCalculateAllComb produces those re-derived values; the strict check demands exact
 * integer matches and the lenient one allows a difference of up to 4. During final validation a
 * failed check triggers a brute-force search within each length's display range, and resolved
 * lengths reach the components only when the checks pass. Rule failures surface as a
 * RuleViolatedException whose message is first stored on the shape's m_ShapeException.
 */
using System;
using System.Linq;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using welvaLix.Framework.Localization;
using welvaLix.PC.Common.BarSize.Collections;
using welvaLix.PC.Framework;
using welvaLix.PC.Shape.Graphics;

namespace welvaLix.PC.Shape.Validation
{
    public partial class welvaLixShapeValidation
    {
        /// <summary>
        /// Returns 2 when the lengths still fail the combination checks, and nothing is written to
        /// the shape in that case. Otherwise it returns 0, including when too few lengths are known
        /// to enter the calculation; when the checks pass, the components receive the resolved
        /// lengths. iHkInd is passed only to SlopingHookDetermineType and is not range-checked
        /// here, unlike the other five indices.
        /// </summary>
        protected internal int ProcessSlopingHookRuleCalculations(Shape oShape, int iHkInd, int iHypInd, int iHorInd,
                                                                  int iVerInd, int iHorHkAngInd, int iVerHkAngInd,
                                                                  string sUML, BarMarkInformation uBMI)
        {
            int ProcessSlopingHookRuleCalculationsRet = default;
            string sAdjMessage = "";

            // Each index is checked in turn and the first negative one stops processing. The
            // message comes from m_Local when a localizer is present, otherwise from fixed English
            // text, and it is recorded on the shape before the exception is thrown, so
            // m_ShapeException carries the same text.
            if (iHypInd < 0)
            {
                if (m_Local != null)
                {
                    sAdjMessage = m_Local.GetLocalMessage(3898, "", "", "", "", "", "");
                }
                else
                {
                    sAdjMessage = "Slope hook hypotenuse component index has a negative value.";
                }

                var badHypoThrow = new RuleViolatedException(sAdjMessage);
                oShape.m_ShapeException = new ShapeException(badHypoThrow.Message);
                throw badHypoThrow;
            }

            if (iHorInd < 0)
            {
                if (m_Local != null)
                {
                    sAdjMessage = m_Local.GetLocalMessage(3869, "", "", "", "", "", "");
                }
                else
                {
                    sAdjMessage = "Slope horizontal leg index has a negative value.";
                }

                var badHorThrow = new RuleViolatedException(sAdjMessage);
                oShape.m_ShapeException = new ShapeException(badHorThrow.Message);
                throw badHorThrow;
            }

            if (iVerInd < 0)
            {
                if (m_Local != null)
                {
                    sAdjMessage = m_Local.GetLocalMessage(3870, "", "", "", "", "", "");
                }
                else
                {
                    sAdjMessage = "Slope vertical leg index has a negative value.";
                }

                var badVerThrow = new RuleViolatedException(sAdjMessage);
                oShape.m_ShapeException = new ShapeException(badVerThrow.Message);
                throw badVerThrow;
            }

            // The two hook-component indices follow the same pattern, each with its own message
            // number.
            if (iHorHkAngInd < 0)
            {
                if (m_Local != null)
                {
                    sAdjMessage = m_Local.GetLocalMessage(3899, "", "", "", "", "", "");
                }
                else
                {
                    sAdjMessage = "Slope hook horizontal component index has a negative value.";
                }

                var badHkHorThrow = new RuleViolatedException(sAdjMessage);
                oShape.m_ShapeException = new ShapeException(badHkHorThrow.Message);
                throw badHkHorThrow;
            }

            if (iVerHkAngInd < 0)
            {
                if (m_Local != null)
                {
                    sAdjMessage = m_Local.GetLocalMessage(3900, "", "", "", "", "", "");
                }
                else
                {
                    sAdjMessage = "Slope hook vertical component index has a negative value.";
                }

                var badHkVerThrow = new RuleViolatedException(sAdjMessage);
                oShape.m_ShapeException = new ShapeException(badHkVerThrow.Message);
                throw badHkVerThrow;
            }

            // Snapshot of each component's length, key-in and leg name. The calculation and
            // validation steps work on these locals, and they are copied back to the components
            // only at the end, once the checks pass.
            int _hypVal = oShape.Components[iHypInd].Length;
            string sHypDspLgth = oShape.Components[iHypInd].get_DisplayLength(false);
            string sHypLgthKeyIn = oShape.Components[iHypInd].KeyIn;
            string sHypLegN = oShape.Components[iHypInd].LegName;
            int _horVal = oShape.Components[iHorInd].Length;
            string sHorDspLgth = oShape.Components[iHorInd].get_DisplayLength(false);
            string sHorLgthKeyIn = oShape.Components[iHorInd].KeyIn;
            string sHorLegN = oShape.Components[iHorInd].LegName;
            int _verVal = oShape.Components[iVerInd].Length;
            string sVerDspLgth = oShape.Components[iVerInd].get_DisplayLength(false);
            string sVerLgthKeyIn = oShape.Components[iVerInd].KeyIn;
            string sVerLegN = oShape.Components[iVerInd].LegName;
            int _horHkVal = oShape.Components[iHorHkAngInd].Length;
            string sHkHorDspLgth = oShape.Components[iHorHkAngInd].get_DisplayLength(false);
            string sHkHorLgthKeyIn = oShape.Components[iHorHkAngInd].KeyIn;
            string sHkHorLegN = oShape.Components[iHorHkAngInd].LegName;
            int _verHkVal = oShape.Components[iVerHkAngInd].Length;
            string sHkVerDspLgth = oShape.Components[iVerHkAngInd].get_DisplayLength(false);
            string sHkVerLgthKeyIn = oShape.Components[iVerHkAngInd].KeyIn;
            string sHkVerLegN = oShape.Components[iVerHkAngInd].LegName;
            string sAngleTypeKeyIn = null;
            double dAngle = 0;
            // Pin diameter comes straight from the bar mark information, while the actual bar
            // diameter is looked up by bar-size key; both feed every geometric calculation below.
            double dPinDia = uBMI.PinDia;
            double dBarDia = BarSizeData.IndexOfBarSizeKey(uBMI.BarSzKey).ActDia;
            // The hook type is fixed once here and reused by every calculation and validation call
            // that follows.
            var CurrSlopingHookType = SlopingHookDetermineType(oShape, iHkInd, iHypInd);
            int iSpecLgthCnt = default;
            bool bValFlag = false;
            bool bDoubleValidValsFailed = false;
            string sAngDfltLegName = null;
            checked
            {
                // Finds the first rule whose equation contains "DfltAngle" (case-sensitive) and
                // whose leg name equals the hypotenuse's. That leg name becomes the fallback angle
                // source when no leg carries an angle key-in.
                for (int i = 0, loopTo = oShape.Rules.Count() - 1; i <= loopTo; i++)
                {
                    if (Strings.InStr(oShape.Rules[i].Equation, "DfltAngle", Constants.vbBinaryCompare) > 0 &
                        Operators.CompareString(oShape.Rules[i].LegName, sHypLegN, false) == 0)
                    {
                        sAngDfltLegName = sHypLegN;
                        break;
                    }
                }
            }

            // The first leg with an angle-type key-in supplies the angle, checked in the order
            // horizontal, vertical, hypotenuse, hook horizontal, hook vertical; any later angle
            // key-in is ignored.
            if (IsAngleTypeKeyIn(sHorLgthKeyIn))
            {
                sAngleTypeKeyIn = sHorLgthKeyIn;
                dAngle = GetAngleFromKeyIn(sHorLgthKeyIn);
            }
            else if (IsAngleTypeKeyIn(sVerLgthKeyIn))
            {
                sAngleTypeKeyIn = sVerLgthKeyIn;
                dAngle = GetAngleFromKeyIn(sVerLgthKeyIn);
            }
            else if (IsAngleTypeKeyIn(sHypLgthKeyIn))
            {
                sAngleTypeKeyIn = sHypLgthKeyIn;
                dAngle = GetAngleFromKeyIn(sHypLgthKeyIn);
            }
            else if (IsAngleTypeKeyIn(sHkHorLgthKeyIn))
            {
                sAngleTypeKeyIn = sHkHorLgthKeyIn;
                dAngle = GetAngleFromKeyIn(sHkHorLgthKeyIn);
            }
            else if (IsAngleTypeKeyIn(sHkVerLgthKeyIn))
            {
                sAngleTypeKeyIn = sHkVerLgthKeyIn;
                dAngle = GetAngleFromKeyIn(sHkVerLgthKeyIn);
            }

            // Operators.CompareString treats null as an empty string, so this runs when no angle
            // key-in was found and a default-angle rule exists. The hypotenuse leg name then
            // serves both as the recorded key-in and as the argument to GetAngleFromKeyIn.
            if (Operators.CompareString(sAngleTypeKeyIn, null, false) == 0 & !(Operators.CompareString(sAngDfltLegName, null, false) == 0))
            {
                sAngleTypeKeyIn = sAngDfltLegName;
                dAngle = GetAngleFromKeyIn(sAngDfltLegName);
            }

            checked
            {
                // Counts how many of the five lengths are positive; zero or negative lengths count
                // as unknown.
                if (_hypVal > 0)
                {
                    iSpecLgthCnt += 1;
                }

                if (_horVal > 0)
                {
                    iSpecLgthCnt += 1;
                }

                if (_verVal > 0)
                {
                    iSpecLgthCnt += 1;
                }

                if (_verHkVal > 0)
                {
                    iSpecLgthCnt += 1;
                }

                if (_horHkVal > 0)
                {
                    iSpecLgthCnt += 1;
                }

                // As soon as any length is known, every one of the five legs is marked required
                // through AddReqRule.
                if (iSpecLgthCnt > 0)
                {
                    AddReqRule(ref oShape, sHorLegN);
                    AddReqRule(ref oShape, sVerLegN);
                    AddReqRule(ref oShape, sHypLegN);
                    AddReqRule(ref oShape, sHkHorLegN);
                    AddReqRule(ref oShape, sHkVerLegN);
                }
            }

            // Calculation runs for one known length plus a positive angle, or for two or more
            // known lengths, unless the only two are a leg and its own hook component. For
            // example, hypotenuse 500 with horizontal 300 gives a count of 2 and proceeds.
            // Horizontal 300 with hook horizontal 400 and nothing else is skipped, and the method
            // returns 0 without changes.
            if ((dAngle > 0 && iSpecLgthCnt == 1) ||
                (iSpecLgthCnt > 1 && !(iSpecLgthCnt == 2 && _horVal > 0 && _horHkVal > 0) &&
                 !(iSpecLgthCnt == 2 && _verVal > 0 && _verHkVal > 0)))
            {
                // With all five lengths given nothing is missing, so only validation runs.
                if (iSpecLgthCnt < 5)
                {
                    try
                    {
                        // Fills the unknown lengths and their key-ins through the ref arguments,
                        // using the angle when one was found.
                        CalculateSlopingHookMissingValues(CurrSlopingHookType, dPinDia, dBarDia, dAngle, sAngleTypeKeyIn,
                                                          ref sHorLgthKeyIn, ref sVerLgthKeyIn, ref sHypLgthKeyIn,
                                                          ref sHkHorLgthKeyIn, ref sHkVerLgthKeyIn, ref _horVal,
                                                          ref _verVal, ref _hypVal, ref _horHkVal, ref _verHkVal);
                    }
                    catch (ArithmeticException ex)
                    {
                        // An arithmetic failure such as division by zero or overflow is not fatal.
                        // The lengths as they stand are checked strictly, which still throws if
                        // the basic leg-order check fails, and processing then continues with the
                        // normal validation below.
                        ProjectData.SetProjectError(ex);
                        SlopingHookStrictValidate(oShape, CurrSlopingHookType, dAngle, _hypVal, _horVal, _verVal,
                                                  _horHkVal, _verHkVal, sHypLegN, sHorLegN, sVerLegN, sHkHorLegN,
                                                  sHkVerLegN, dBarDia, dPinDia, ref bValFlag, ref bDoubleValidValsFailed,
                                                  sUML);
                        ProjectData.ClearProjectError();
                    }
                }

                // After this call bValFlag is true once the basic check has passed.
                // bDoubleValidValsFailed holds the combination result: true when every re-derived
                // length matched, strictly or within the lenient tolerance, and false when both
                // checks found a mismatch.
                SlopingHookValidateDims(oShape, sUML, _hypVal, sHypLegN, _horVal, sHorLegN, _verVal, sVerLegN, _horHkVal,
                                        sHkHorLegN, _verHkVal, sHkVerLegN, dAngle, dPinDia, dBarDia,
                                        CurrSlopingHookType, ref bValFlag, ref bDoubleValidValsFailed);
                // Final validation gets one more attempt. If the combination check failed, each
                // length is moved within its display range to the most consistent set, and that
                // set is validated again.
                if (m_FinalValidation)
                {
                    // Here iTempHor carries the hypotenuse, iTempHk the horizontal leg, iTempVer
                    // the vertical leg, iTempHh the hook horizontal and iTempVh the hook vertical.
                    int iTempHor = _hypVal;
                    int iTempHk = _horVal;
                    int iTempVer = _verVal;
                    int iTempHh = _horHkVal;
                    int iTempVh = _verHkVal;
                    if (bDoubleValidValsFailed == false)
                    {
                        SlopingHookAdjustWithinDsplen(oShape, sUML, sHypKeyIn: sHypLgthKeyIn, sHorKeyIn: sHorLgthKeyIn, sVerKeyIn: sVerLgthKeyIn, sHorHkAngKeyIn: sHkHorLgthKeyIn, sVerHkAngKeyIn: sHkVerLgthKeyIn, tiHypLen: ref iTempHor, tiHorLen: ref iTempHk, tiVerLen: ref iTempVer, tiHorHkAngLen: ref iTempHh, tiVerHkAngLen: ref iTempVh, slopeHookType: CurrSlopingHookType, dBarDia: dBarDia, dPinDia: dPinDia);
                        SlopingHookValidateDims(oShape, sUML, iTempHor, sHypLegN, iTempHk, sHorLegN, iTempVer, sVerLegN, iTempHh, sHkHorLegN, iTempVh, sHkVerLegN, dAngle, dPinDia, dBarDia, CurrSlopingHookType, ref bValFlag, ref bDoubleValidValsFailed);
                    }

                    // The adjusted values are adopted only when revalidation passed. When the
                    // first check had already passed, the temporaries equal the originals, so this
                    // changes nothing.
                    if (bDoubleValidValsFailed)
                    {
                        _hypVal = iTempHor;
                        _horVal = iTempHk;
                        _verVal = iTempVer;
                        _horHkVal = iTempHh;
                        _verHkVal = iTempVh;
                    }
                }

                // Still failing after every attempt: report 2 and leave the components untouched.
                if (!bDoubleValidValsFailed)
                {
                    return 2;
                }

                // Writes each resolved length back. A key-in that is empty or null (CompareString
                // treats null as empty) is set to "+", while existing key-ins are kept.
                oShape.Components[iHypInd].Length = _hypVal;
                if (Operators.CompareString(oShape.Components[iHypInd].KeyIn, "", false) == 0)
                {
                    oShape.Components[iHypInd].KeyIn = "+";
                }

                oShape.Components[iHorInd].Length = _horVal;
                if (Operators.CompareString(oShape.Components[iHorInd].KeyIn, "", false) == 0)
                {
                    oShape.Components[iHorInd].KeyIn = "+";
                }

                oShape.Components[iVerInd].Length = _verVal;
                if (Operators.CompareString(oShape.Components[iVerInd].KeyIn, "", false) == 0)
                {
                    oShape.Components[iVerInd].KeyIn = "+";
                }

                oShape.Components[iHorHkAngInd].Length = _horHkVal;
                if (Operators.CompareString(oShape.Components[iHorHkAngInd].KeyIn, "", false) == 0)
                {
                    oShape.Components[iHorHkAngInd].KeyIn = "+";
                }

                oShape.Components[iVerHkAngInd].Length = _verHkVal;
                if (Operators.CompareString(oShape.Components[iVerHkAngInd].KeyIn, "", false) == 0)
                {
                    oShape.Components[iVerHkAngInd].KeyIn = "+";
                }
            }
            return ProcessSlopingHookRuleCalculationsRet;
        }

        /// <summary>
        /// Tries every combination of the five lengths within the range FindDispLgthRange returns
        /// for each. It keeps the combination whose re-derived values, computed without an angle,
        /// have the lowest total AdjustingAvgDiff score. The ref lengths act as loop counters
        /// during the search and on return hold the winning combination. Cost is the product of the
        /// range sizes: three candidates per leg gives 3^5 = 243 evaluations. If any range is
        /// empty, no combination is scored and all five outputs become 0.
        /// </summary>
        private void SlopingHookAdjustWithinDsplen(Shape oShape, string sUML, string sHypKeyIn, string sHorKeyIn, string sVerKeyIn, string sHorHkAngKeyIn, string sVerHkAngKeyIn, ref int tiHypLen, ref int tiHorLen, ref int tiVerLen, ref int tiHorHkAngLen, ref int tiVerHkAngLen, SlopingHookType slopeHookType, double dBarDia, double dPinDia)
        {
            int iHypLgthMin = default;
            int iHypLgthMax = default;
            int iHorLgthMin = default;
            int iHorLgthMax = default;
            int iVerLgthMin = default;
            int iVerLgthMax = default;
            int iHkHorLgthMin = default;
            int iHkHorLgthMax = default;
            int iHkVerLgthMin = default;
            int iHkVerLgthMax = default;
            // Each length gets its own candidate range, derived from its current value and the
            // unit setting sUML.
            FindDispLgthRange(tiHypLen, ref iHypLgthMin, ref iHypLgthMax, sUML);
            FindDispLgthRange(tiHorLen, ref iHorLgthMin, ref iHorLgthMax, sUML);
            FindDispLgthRange(tiVerLen, ref iVerLgthMin, ref iVerLgthMax, sUML);
            FindDispLgthRange(tiHorHkAngLen, ref iHkHorLgthMin, ref iHkHorLgthMax, sUML);
            FindDispLgthRange(tiVerHkAngLen, ref iHkVerLgthMin, ref iHkVerLgthMax, sUML);
            // These are placeholders only, because SlopingHookCalculateAllComb reallocates them on
            // every call.
            var dTempHypVals = new double[1];
            var dTempHorVals = new double[1];
            var dTempVerVals = new double[1];
            var dTempHkHorVals = new double[1];
            var dTempHkVerVals = new double[1];
            int iFinalHyp = default;
            int iFinalHor = default;
            int iFinalVer = default;
            int iFinalHkHor = default;
            int iFinalHkVer = default;
            checked
            {

                // Starts at the largest double, so any finite score replaces it.
                double dFinalCInt = double.MaxValue;
                tiHypLen = iHypLgthMin;
                while (tiHypLen <= iHypLgthMax)
                {
                    tiHorLen = iHorLgthMin;
                    while (tiHorLen <= iHorLgthMax)
                    {
                        tiVerLen = iVerLgthMin;
                        while (tiVerLen <= iVerLgthMax)
                        {
                            tiHorHkAngLen = iHkHorLgthMin;
                            while (tiHorHkAngLen <= iHkHorLgthMax)
                            {
                                tiVerHkAngLen = iHkVerLgthMin;
                                while (tiVerHkAngLen <= iHkVerLgthMax)
                                {
                                    // An angle of 0 limits the derivation to the length-pair
                                    // formulas, giving 2 hypotenuse values and 4 for each other
                                    // leg. The last argument to each AdjustingAvgDiff call is the
                                    // final index of its array.
                                    SlopingHookCalculateAllComb(slopeHookType, dBarDia, dPinDia, 0, tiHypLen, tiHorLen, tiVerLen, tiHorHkAngLen, tiVerHkAngLen, ref dTempHypVals, ref dTempHorVals, ref dTempVerVals, ref dTempHkHorVals, ref dTempHkVerVals);
                                    double dCurAdj = AdjustingAvgDiff(tiHypLen, ref dTempHypVals, dTempHypVals.GetLength(0) - 1);
                                    dCurAdj += AdjustingAvgDiff(tiHorLen, ref dTempHorVals, dTempHorVals.GetLength(0) - 1);
                                    dCurAdj += AdjustingAvgDiff(tiVerLen, ref dTempVerVals, dTempVerVals.GetLength(0) - 1);
                                    dCurAdj += AdjustingAvgDiff(tiHorHkAngLen, ref dTempHkHorVals, dTempHkHorVals.GetLength(0) - 1);
                                    dCurAdj += AdjustingAvgDiff(tiVerHkAngLen, ref dTempHkVerVals, dTempHkVerVals.GetLength(0) - 1);
                                    // The strict comparison keeps the earliest combination when
                                    // scores are equal.
                                    if (dCurAdj < dFinalCInt)
                                    {
                                        dFinalCInt = dCurAdj;
                                        iFinalHyp = tiHypLen;
                                        iFinalHor = tiHorLen;
                                        iFinalVer = tiVerLen;
                                        iFinalHkHor = tiHorHkAngLen;
                                        iFinalHkVer = tiVerHkAngLen;
                                    }

                                    tiVerHkAngLen += 1;
                                }

                                tiHorHkAngLen += 1;
                            }

                            tiVerLen += 1;
                        }

                        tiHorLen += 1;
                    }

                    tiHypLen += 1;
                }

                // The outputs take the best combination found, not the loop counters, which end
                // past their ranges.
                tiHypLen = iFinalHyp;
                tiHorLen = iFinalHor;
                tiVerLen = iFinalVer;
                tiHorHkAngLen = iFinalHkHor;
                tiVerHkAngLen = iFinalHkVer;
            }
        }

        /// <summary>
        /// Runs the strict check and falls back to the lenient one only when strict finds a
        /// mismatch. The lenient call overwrites both flags, so bPassedCombs ends true if either
        /// check passed.
        /// </summary>
        private void SlopingHookValidateDims(Shape oShape, string sUML, int iHypLen, string sHypLegName, int iHorLen, string sHorLegName, int iVerLen, string sVerLegName, int iHorHkAngLen, string sHorHkAngLegName, int iVerHkAngLen, string sVerHkAngLegName, double dAngle, double dPinDia, double dBarDia, SlopingHookType CurrSlopingHookType, ref bool bPassedBasic, ref bool bPassedCombs)
        {
            SlopingHookStrictValidate(oShape, CurrSlopingHookType, dAngle, iHypLen, iHorLen, iVerLen, iHorHkAngLen, iVerHkAngLen, sHypLegName, sHorLegName, sVerLegName, sHorHkAngLegName, sVerHkAngLegName, dBarDia, dPinDia, ref bPassedBasic, ref bPassedCombs, sUML);
            if (!bPassedCombs)
            {
                SlopingHookLenientValidate(oShape, CurrSlopingHookType, dAngle, iHypLen, iHorLen, iVerLen, iHorHkAngLen, iVerHkAngLen, sHypLegName, sHorLegName, sVerLegName, sHorHkAngLegName, sVerHkAngLegName, dBarDia, dPinDia, ref bPassedBasic, ref bPassedCombs, sUML);
            }
        }

        /// <summary>
        /// Applies the basic leg-order checks, which throw on failure. It then requires every value
        /// re-derived by SlopingHookCalculateAllComb to equal its given length after
        /// Convert.SymArith with 1 and Utilities.vInt. With a positive angle each leg faces more
        /// derived values: 6 for the hypotenuse and 8 for each other leg, against 2 and 4 without.
        /// </summary>
        private void SlopingHookStrictValidate(Shape locShape, SlopingHookType SlopeHookType, double dAngle, int iHyp, int iHor, int iVer, int iHkHor, int iHkVer, string sHypLN, string sHorLN, string sVerLN, string sHorHkLN, string sVerHkLN, double dBarDia, double dPinDia, ref bool bBasicValid, ref bool bComboValid, string sUML)
        {
            bComboValid = true;
            // Cleared before the basic check, and because the parameter is ref, the caller's flag
            // stays false if that check throws.
            bBasicValid = false;
            SlopingHookBasicValidation(locShape, iHyp, iHor, iVer, iHkHor, iHkVer, sHypLN, sHorLN, sVerLN, sHorHkLN, sVerHkLN, sUML);
            bBasicValid = true;
            var dTempHypVals = new double[1];
            var dTempHorVals = new double[1];
            var dTempVerVals = new double[1];
            var dTempHkHorVals = new double[1];
            var dTempHkVerVals = new double[1];
            checked
            {
                SlopingHookCalculateAllComb(SlopeHookType, dBarDia, dPinDia, dAngle, iHyp, iHor, iVer, iHkHor, iHkVer, ref dTempHypVals, ref dTempHorVals, ref dTempVerVals, ref dTempHkHorVals, ref dTempHkVerVals);
                // Legs are checked in the order hypotenuse, horizontal, vertical, hook horizontal,
                // hook vertical. The first mismatch clears bComboValid and returns, so later legs
                // are not examined.
                int i = 0;
                int loopTo = dTempHypVals.Length - 1;
                for (; i <= loopTo; i++)
                {
                    if (iHyp != Utilities.vInt(Convert.SymArith(dTempHypVals[i], 1d)))
                    {
                        bComboValid = false;
                    }

                    if (!bComboValid)
                    {
                        return;
                    }
                }

                int loopTo1 = dTempHorVals.Length - 1;
                for (i = 0; i <= loopTo1; i++)
                {
                    if (iHor != Utilities.vInt(Convert.SymArith(dTempHorVals[i], 1d)))
                    {
                        bComboValid = false;
                    }

                    if (!bComboValid)
                    {
                        return;
                    }
                }

                int loopTo2 = dTempVerVals.Length - 1;
                for (i = 0; i <= loopTo2; i++)
                {
                    if (iVer != Utilities.vInt(Convert.SymArith(dTempVerVals[i], 1d)))
                    {
                        bComboValid = false;
                    }

                    if (!bComboValid)
                    {
                        return;
                    }
                }

                int loopTo3 = dTempHkHorVals.Length - 1;
                for (i = 0; i <= loopTo3; i++)
                {
                    if (iHkHor != Utilities.vInt(Convert.SymArith(dTempHkHorVals[i], 1d)))
                    {
                        bComboValid = false;
                    }

                    if (!bComboValid)
                    {
                        return;
                    }
                }

                int loopTo4 = dTempHkVerVals.Length - 1;
                for (i = 0; i <= loopTo4; i++)
                {
                    if (iHkVer != Utilities.vInt(Convert.SymArith(dTempHkVerVals[i], 1d)))
                    {
                        bComboValid = false;
                    }

                    if (!bComboValid)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same sequence as the strict check, but a re-derived value may differ from
        /// the given length by up to 4 units after conversion. For a given length of 100, a derived
        /// 104 passes and 105 fails.
        /// </summary>
        private void SlopingHookLenientValidate(Shape locShape, SlopingHookType SlopeHookType, double dAngle, int iHyp, int iHor, int iVer, int iHkHor, int iHkVer, string sHypLN, string sHorLN, string sVerLN, string sHorHkLN, string sVerHkLN, double dBarDia, double dPinDia, ref bool bBasicValid, ref bool bComboValid, string sUML)
        {
            bComboValid = true;
            bBasicValid = false;
            SlopingHookBasicValidation(locShape, iHyp, iHor, iVer, iHkHor, iHkVer, sHypLN, sHorLN, sVerLN, sHorHkLN, sVerHkLN, sUML);
            bBasicValid = true;
            var dTempHypVals = new double[1];
            var dTempHorVals = new double[1];
            var dTempVerVals = new double[1];
            var dTempHkHorVals = new double[1];
            var dTempHkVerVals = new double[1];
            checked
            {
                SlopingHookCalculateAllComb(SlopeHookType, dBarDia, dPinDia, dAngle, iHyp, iHor, iVer, iHkHor, iHkVer, ref dTempHypVals, ref dTempHorVals, ref dTempVerVals, ref dTempHkHorVals, ref dTempHkVerVals);
                int i = 0;
                int loopTo = dTempHypVals.Length - 1;
                for (; i <= loopTo; i++)
                {
                    if (Math.Abs(iHyp - Utilities.vInt(Convert.SymArith(dTempHypVals[i], 1d))) > 4)
                    {
                        bComboValid = false;
                    }

                    if (!bComboValid)
                    {
                        return;
                    }
                }

                int loopTo1 = dTempHorVals.Length - 1;
                for (i = 0; i <= loopTo1; i++)
                {
                    if (Math.Abs(iHor - Utilities.vInt(Convert.SymArith(dTempHorVals[i], 1d))) > 4)
                    {
                        bComboValid = false;
                    }

                    if (!bComboValid)
                    {
                        return;
                    }
                }

                int loopTo2 = dTempVerVals.Length - 1;
                for (i = 0; i <= loopTo2; i++)
                {
                    if (Math.Abs(iVer - Utilities.vInt(Convert.SymArith(dTempVerVals[i], 1d))) > 4)
                    {
                        bComboValid = false;
                    }

                    if (!bComboValid)
                    {
                        return;
                    }
                }

                int loopTo3 = dTempHkHorVals.Length - 1;
                for (i = 0; i <= loopTo3; i++)
                {
                    if (Math.Abs(iHkHor - Utilities.vInt(Convert.SymArith(dTempHkHorVals[i], 1d))) > 4)
                    {
                        bComboValid = false;
                    }

                    if (!bComboValid)
                    {
                        return;
                    }
                }

                int loopTo4 = dTempHkVerVals.Length - 1;
                for (i = 0; i <= loopTo4; i++)
                {
                    if (Math.Abs(iHkVer - Utilities.vInt(Convert.SymArith(dTempHkVerVals[i], 1d))) > 4)
                    {
                        bComboValid = false;
                    }

                    if (!bComboValid)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Requires each leg to be shorter than its own hook component, horizontal below hook
        /// horizontal and vertical below hook vertical, and throws a RuleViolatedException
        /// otherwise. Only the first failing pair is reported, because the vertical pair is
        /// examined only when the horizontal pair is in order. Equal lengths fail as well.
        /// </summary>
        private void SlopingHookBasicValidation(Shape locShape, int iHyp, int iHor, int iVer, int iHkHor, int iHkVer, string sHypLN, string sHorLN, string sVerLN, string sHorHkLN, string sVerHkLN, string sUML)
        {
            string sAdjMsg = "";
            string sLegsWithinError = "";
            sAdjMsg = "";
            // Each leg name is resolved back to its component to read its on-screen flag; these
            // flags choose the message wording and the leg list attached to the error.
            bool bHypDsp = locShape.Components[locShape.Components.IndexOf(sHypLN)].DspOnScrn;
            var DspHor = locShape.Components[locShape.Components.IndexOf(sHorLN)].DspOnScrn;
            var DspVer = locShape.Components[locShape.Components.IndexOf(sVerLN)].DspOnScrn;
            var DspHkHor = locShape.Components[locShape.Components.IndexOf(sHorHkLN)].DspOnScrn;
            var DspHkVer = locShape.Components[locShape.Components.IndexOf(sVerHkLN)].DspOnScrn;
            // If the horizontal leg is hidden while the hook-vertical flag is set, the message
            // asks for the hook horizontal to exceed the horizontal length. If the horizontal leg
            // is shown and that flag is clear, it asks for the horizontal to be below the hook
            // horizontal length. Otherwise it names both legs.
            if (iHor >= iHkHor)
            {
                if (!DspHor & DspHkVer)
                {
                    if (m_Local != null)
                    {
                        sAdjMsg = m_Local.GetLocalMessage(3901, sHorHkLN, ConvertLengthToDisplayString(iHor, sUML), "", "", "", "");
                    }
                    else
                    {
                        string[] string1 = { "Leg ", sHorHkLN, " must be greater than ", ConvertLengthToDisplayString(iHor, sUML), "." };
                        sAdjMsg = string.Concat(string1);
                    }
                }
                else if (DspHor & !DspHkVer)
                {
                    if (m_Local != null)
                    {
                        sAdjMsg = m_Local.GetLocalMessage(3902, sHorLN, ConvertLengthToDisplayString(iHkHor, sUML), "", "", "", "");
                    }
                    else
                    {
                        string[] string2 = { "Leg ", sHorLN, " must be less than ", ConvertLengthToDisplayString(iHkHor, sUML), "." };
                        sAdjMsg = string.Concat(string2);
                    }
                }
                else if (m_Local != null)
                {
                    sAdjMsg = m_Local.GetLocalMessage(3873, sHorLN, sHorHkLN, "", "", "", "");
                }
                else
                {
                    string[] string3 = { "Leg ", sHorLN, " must be less than Leg ", sHorHkLN, "." };
                    sAdjMsg = string.Concat(string3);
                }
            }
            else if (iVer >= iHkVer)
            {
                // The vertical pair mirrors the horizontal one, with the visibility test using the
                // vertical leg and the hook-horizontal flag.
                if (!DspVer & DspHkHor)
                {
                    if (m_Local != null)
                    {
                        sAdjMsg = m_Local.GetLocalMessage(3901, sVerHkLN, ConvertLengthToDisplayString(iVer, sUML), "", "", "", "");
                    }
                    else
                    {
                        string[] string4 = { "Leg ", sVerHkLN, " must be greater than ", ConvertLengthToDisplayString(iVer, sUML), "." };
                        sAdjMsg = string.Concat(string4);
                    }
                }
                else if (DspVer & !DspHkHor)
                {
                    if (m_Local != null)
                    {
                        sAdjMsg = m_Local.GetLocalMessage(3902, sVerLN, ConvertLengthToDisplayString(iHkVer, sUML), "", "", "", "");
                    }
                    else
                    {
                        string[] string5 = { "Leg ", sVerLN, " must be less than ", ConvertLengthToDisplayString(iHkVer, sUML), "." };
                        sAdjMsg = string.Concat(string5);
                    }
                }
                else if (m_Local != null)
                {
                    sAdjMsg = m_Local.GetLocalMessage(3873, sVerLN, sVerHkLN, "", "", "", "");
                }
                else
                {
                    string[] string6 = { "Leg ", sVerLN, " must be less than Leg ", sVerHkLN, "." };
                    sAdjMsg = string.Concat(string6);
                }
            }

            // Builds a comma-separated list of the displayed legs with a trailing comma, in the
            // order hypotenuse, horizontal, vertical, hook horizontal, hook vertical. For example,
            // "A,C," results when only legs A and C are shown. The list is stored with the message
            // on the shape before the throw.
            if (Operators.CompareString(sAdjMsg, "", false) != 0)
            {
                if (bHypDsp)
                {
                    sLegsWithinError = sLegsWithinError + sHypLN + ",";
                }

                if (DspHor)
                {
                    sLegsWithinError = sLegsWithinError + sHorLN + ",";
                }

                if (DspVer)
                {
                    sLegsWithinError = sLegsWithinError + sVerLN + ",";
                }

                if (DspHkHor)
                {
                    sLegsWithinError = sLegsWithinError + sHorHkLN + ",";
                }

                if (DspHkVer)
                {
                    sLegsWithinError = sLegsWithinError + sVerHkLN + ",";
                }

                var baseException = new RuleViolatedException(sAdjMsg);
                locShape.m_ShapeException = new ShapeException(baseException.Message, sLegsWithinError);
                throw baseException;
            }
        }

        /// <summary>
        /// Re-derives every leg from pairs of the given values: six length-pair formulas always
        /// run, plus five single-length-with-angle formulas when the angle is positive. Each output
        /// array is reallocated, and each slot is passed to exactly one calculator call. No formula
        /// writes to a leg it takes as input, so every slot is a separate estimate that the
        /// validators compare against the given length.
        /// </summary>
        private void SlopingHookCalculateAllComb(SlopingHookType SlopeHookType, double dBarDiam, double dPinDiam, double dAngle, int iHypVal, int iHorVal, int iVerVal, int iHkHorVal, int iHkVerVal, ref double[] dHypVals, ref double[] dHorVals, ref double[] dVerVals, ref double[] dHkHorVals, ref double[] dHkVerVals)
        {
            int iCalcLen = default;
            checked
            {
                // A positive angle adds four slots to every array for the angle-based formulas, so
                // the hypotenuse array grows from 2 to 6 and the others from 4 to 8.
                if (dAngle > 0)
                {
                    iCalcLen += 4;
                }

                dHypVals = new double[1 + iCalcLen + 1];
                dHorVals = new double[3 + iCalcLen + 1];
                dVerVals = new double[3 + iCalcLen + 1];
                dHkHorVals = new double[3 + iCalcLen + 1];
                dHkVerVals = new double[3 + iCalcLen + 1];
                CalculateSlopingHookCalcFromHypAndHorHk(iHypVal, iHkHorVal, ref dHorVals[0], ref dHkVerVals[0], ref dVerVals[0], dBarDiam, dPinDiam, SlopeHookType);
                CalculateSlopingHookCalcFromHypAndHor(iHypVal, iHorVal, ref dHkHorVals[0], ref dHkVerVals[1], ref dVerVals[1], dBarDiam, dPinDiam, SlopeHookType);
                CalculateSlopingHookCalcFromHypAndVerHk(iHypVal, iHkVerVal, ref dHorVals[1], ref dVerVals[2], ref dHkHorVals[1], dBarDiam, dPinDiam, SlopeHookType);
                CalculateSlopingHookCalcFromHypAndVer(iHypVal, iVerVal, ref dHorVals[2], ref dHkVerVals[2], ref dHkHorVals[2], dBarDiam, dPinDiam, SlopeHookType);
                CalculateSlopingHookCalcFromHorHkAndVerHk(iHkHorVal, iHkVerVal, ref dHorVals[3], ref dHypVals[0], ref dVerVals[3], dBarDiam, dPinDiam, SlopeHookType);
                CalculateSlopingHookCalcFromHorAndVer(iHorVal, iVerVal, ref dHypVals[1], ref dHkVerVals[3], ref dHkHorVals[3], dBarDiam, dPinDiam, SlopeHookType);
                if (dAngle > 0)
                {
                    CalculateSlopingHookCalcFromHorAndAng(iHorVal, dAngle, ref dHkHorVals[4], ref dHypVals[2], ref dHkVerVals[4], ref dVerVals[4], dBarDiam, dPinDiam, SlopeHookType);
                    CalculateSlopingHookCalcFromVerHkAndAng(iHkVerVal, dAngle, ref dHkHorVals[5], ref dHorVals[4], ref dHypVals[3], ref dVerVals[5], dBarDiam, dPinDiam, SlopeHookType);
                    CalculateSlopingHookCalcFromVerAndAng(iVerVal, dAngle, ref dHkHorVals[6], ref dHorVals[5], ref dHkVerVals[5], ref dHypVals[4], dBarDiam, dPinDiam, SlopeHookType);
                    CalculateSlopingHookCalcFromHorHkAndAng(iHkHorVal, dAngle, ref dHypVals[5], ref dHorVals[6], ref dHkVerVals[6], ref dVerVals[6], dBarDiam, dPinDiam, SlopeHookType);
                    CalculateSlopingHookCalcFromHypAndAng(iHypVal, dAngle, ref dHkHorVals[7], ref dHorVals[7], ref dHkVerVals[7], ref dVerVals[7], dBarDiam, dPinDiam, SlopeHookType);
                }
            }
        }

        /// <summary>
        /// Classifies the hook by the angle between the hypotenuse and its neighbouring non-hook
        /// leg, and by whether the hook turns the same way as the slope. A measured angle of 135
        /// gives clockwise and a supplement of 45, so a clockwise hook is AcuteExclusive and a
        /// counter-clockwise one AcuteInclusive. A supplement of exactly 90 matches no branch and
        /// keeps the default ObtuseInclusive.
        /// </summary>
        private SlopingHookType SlopingHookDetermineType(Shape oShape, int iHookIndex, int iHypIndex)
        {
            double dAngBetLegs;
            var HookDir = oShape.Components[iHookIndex].Direction;
            var CurrSlopingHookType = SlopingHookType.ObtuseInclusive;
            var SlopeHookDir = DirectionConstants.Clockwise;
            // Takes the leg adjacent to the hypotenuse's start point, or to its end point when the
            // start neighbour is the hook itself, so the angle is measured against the non-hook
            // leg.
            int iHookLegIndex = FindAdjLeg(oShape.Components[iHypIndex].Coords.GetStart(), iHypIndex);
            if (iHookLegIndex == iHookIndex)
            {
                iHookLegIndex = FindAdjLeg(oShape.Components[iHypIndex].Coords.GetEnd(), iHypIndex);
            }

            // The plane is solved from the two legs' encoded dimension names and then used to
            // measure the angle between them.
            string LegAName = "Dim[" + oShape.Components[iHypIndex].LegName + "]";
            string LegBName = "Dim[" + oShape.Components[iHookLegIndex].LegName + "]";
            EncodeString(ref LegAName);
            EncodeString(ref LegBName);
            string sSlopePlane = SolveWhichPlane(LegAName, LegBName);
            var oGraphics = new ShapeGraphics();
            dAngBetLegs = oGraphics.GetAngleBetweenLegs(oShape.Components[iHookLegIndex], oShape.Components[iHypIndex], oShape.Components, sSlopePlane);
            // Below 180 the slope counts as clockwise, and strictly between 180 and 360 as
            // counter-clockwise. Exactly 180, or 360 and above, keeps the clockwise default.
            if (dAngBetLegs < 180)
            {
                SlopeHookDir = DirectionConstants.Clockwise;
            }
            else if (dAngBetLegs > 180 & dAngBetLegs < 360)
            {
                SlopeHookDir = DirectionConstants.CounterClockwise;
            }

            // Folds reflex angles back below 180 and then takes the supplement. For example, 225
            // folds to 135 and gives 45, while a pair measured at 150 gives 30.
            if (dAngBetLegs > 180)
            {
                dAngBetLegs = Math.Abs(dAngBetLegs - 360);
            }

            dAngBetLegs = 180 - dAngBetLegs;
            if (dAngBetLegs > 90 & HookDir != SlopeHookDir)
            {
                CurrSlopingHookType = SlopingHookType.ObtuseInclusive;
            }
            else if (dAngBetLegs > 90 & HookDir == SlopeHookDir)
            {
                CurrSlopingHookType = SlopingHookType.ObtuseExclusive;
            }
            else if (dAngBetLegs < 90 & HookDir != SlopeHookDir)
            {
                CurrSlopingHookType = SlopingHookType.AcuteInclusive;
            }
            else if (dAngBetLegs < 90 & HookDir == SlopeHookDir)
            {
                CurrSlopingHookType = SlopingHookType.AcuteExclusive;
            }

            return CurrSlopingHookType;
        }
    }
}

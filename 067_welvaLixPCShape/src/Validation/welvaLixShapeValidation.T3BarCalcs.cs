/*
 * Validates and completes rebar shape dimensions for U bars and T3 (circular) bars, looks up hook
 * lengths, and checks shape expression strings. ProcessT3BarRuleCalculations reads the diameter,
 * lap and circumference legs of a shape. It derives whichever of diameter or circumference is
 * missing or calculated, and rejects inconsistent pairs. The U-bar helpers compare entered and
 * calculated leg lengths and let calculated legs take a blended value. Errors are recorded on the
 * shared objShape.m_ShapeException before a RuleViolatedException is thrown.
 * ValidateExpressionString resets the shared welvaLixStack and ShapeExpression fields before each
 * parse.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Generic;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using welvaLix.PC.Common.BarSize.Collections;

using welvaLix.Framework.Localization;
using welvaLix.PC.Shape.DAL;
using welvaLix.PC.Common;
using welvaLix.PC.Common.Dimension;
using welvaLix.PC.MiscFunctions;
using welvaLix.PC.Common.BarSize;
using welvaLix.PC.Framework;



namespace welvaLix.PC.Shape.Validation
{
    public partial class welvaLixShapeValidation
    {
        /// <summary>
        /// Writes a computed length into one component and returns the stored integer through
        /// iValP. Setting KeyIn to "+" marks the leg as calculated, so later passes treat it as
        /// overwritable rather than user-entered.
        /// </summary>
        private void UBarUpdateDimension(
            ref Shape sObjShape,
            int iIndex,
            double dValP,
            string sUML,
            ref int iValP
        )
        {
            sObjShape.Components[iIndex].KeyIn = "+";
            // The double is passed through Convert.SymArith and then Utilities.vInt, so the stored
            // length is an integer. iValP is read back from the component so it matches exactly
            // what was stored.
            sObjShape.Components[iIndex].Length = Utilities.vInt((object) Convert.SymArith(dValP));
            iValP = sObjShape.Components[iIndex].Length;
        }


        /// <summary>
        /// Reconciles one leg's entered value dValIn with a calculated value dCalcVal, but only on
        /// the pass where iCnt % 4 equals iCmp. A caller stepping iCnt through a loop therefore
        /// touches one leg per pass. bLegChanged means the stored length and display string were
        /// replaced. bChangeLeg means the leg was kept, or its display did not move, and still
        /// needs attention.
        /// </summary>
        private void UBarModifyDimension(
            ref Shape sObjShape,
            int iCnt,
            int iCmp,
            int iIndex,
            double dValIn,
            double dCalcVal,
            string sUML,
            ref int iValP,
            ref int iTmpValP,
            ref string sTmpDspP,
            ref string sDspP,
            ref bool bLegChanged,
            ref bool bChangeLeg
        )
        {
            if (iCnt % 4 == iCmp)
            {
                // The previous value is saved before iValP is overwritten, so the caller can
                // compare or restore it.
                iTmpValP = iValP;
                // When the two values are close, the blended value is kept only if it leaves the
                // display unchanged or the leg is calculated. A user-entered leg ("+" and "=" mark
                // calculated legs) whose display would change is only flagged.
                if (AreTwoDimsCloseEnough(dValIn, dCalcVal, sUML))
                {
                    iValP = Utilities.vInt(Convert.SymArith(UBarDetermineWhichComponentDoubleValueToUse(dValIn, dCalcVal)));
                    sTmpDspP = ConvertLengthToDisplayString(Utilities.vDbl(iValP), sUML, DimensionType.None);
                    // The display string is unchanged, so the length can be refined silently
                    // without reporting a visible change.
                    if (string.CompareOrdinal(sTmpDspP, sDspP) == 0)
                    {
                        sObjShape.Components[iIndex].Length = iValP;
                        bChangeLeg = true;
                    }
                    else if (sObjShape.Components[iIndex].KeyIn == "+" || sObjShape.Components[iIndex].KeyIn == "=")
                    {
                        sObjShape.Components[iIndex].Length = iValP;
                        sDspP = sTmpDspP;
                        bLegChanged = true;
                    }
                    else
                        bChangeLeg = true;
                }
                else if (sObjShape.Components[iIndex].KeyIn == "+" || sObjShape.Components[iIndex].KeyIn == "=")
                {
                    iValP = Utilities.vInt(Convert.SymArith(UBarDetermineWhichComponentDoubleValueToUse(dValIn, dCalcVal)));
                    sTmpDspP = ConvertLengthToDisplayString(Utilities.vDbl(iValP), sUML, DimensionType.None);
                    sObjShape.Components[iIndex].Length = iValP;
                    sDspP = sTmpDspP;
                    bLegChanged = true;
                }
                else
                    bChangeLeg = true;
            }
        }


        /// <summary>
        /// Decides whether two lengths are equivalent for the unit code sUML. Lengths that round to
        /// the same whole number always match. Otherwise they must be within 3 units, and either
        /// the unit is "M" or the unit is "I" and the GetLgth outputs differ by at most 1. Any
        /// other unit code matches only on exact rounded equality.
        /// </summary>
        private bool AreTwoDimsCloseEnough(
            double dValInP,
            double dCalcValP,
            string sUML
        )
        {

            long lValInRnd,
                 lCalcValRnd;
            bool AreTwoDimsCloseEnoughRet = false;

            // Both values are passed through SymArith and Math.Round, then cast to long, so the
            // comparison works in whole units.
            lValInRnd = (long) Math.Round(Convert.SymArith(dValInP));
            lCalcValRnd = (long) Math.Round(Convert.SymArith(dCalcValP));
            int ln1 = 0, ln2 = 0;
            string s1, s2;
            // Each value is formatted for display and parsed back through GetLgth. The value
            // written into ln1 or ln2 is used only by the "I" branch below.
            s1 = ConvertLengthToDisplayString(dValInP, sUML, DimensionType.None);
            s2 = ConvertLengthToDisplayString(dCalcValP, sUML, DimensionType.None);
            int l = 0;
            Convert.GetLgth(ref s1, ref s1, sUML, ref l, ref ln1);
            l = 0;
            Convert.GetLgth(ref s2, ref s2, sUML, ref l, ref ln2);
            // && binds tighter than ||, so equal rounded values pass regardless of unit. Example:
            // 100.4 and 102.6 round to 100 and 103. The difference is 3, so they pass under "M".
            if (lValInRnd == lCalcValRnd || Math.Abs(lValInRnd - lCalcValRnd) <= 3 &&
                (sUML == "M"
                 || sUML == "I" && Math.Abs(ln1 - ln2) <= 1))
                AreTwoDimsCloseEnoughRet = true;
            else
                AreTwoDimsCloseEnoughRet = false;
            return AreTwoDimsCloseEnoughRet;
        }


        /// <summary>
        /// Chooses the value for a leg. If the two values differ by more than 5, the entered value
        /// wins. Otherwise their average is used. Example: 100 and 104 give 102, while 100 and 110
        /// give 100.
        /// </summary>
        private double UBarDetermineWhichComponentDoubleValueToUse(
            double dValInP,
            double dCalcValP
        )
        {
            if (Math.Abs(dValInP - dCalcValP) > 5)
                return dValInP;
            return (dValInP + dCalcValP) / 2.0;
        }


        /// <summary>
        /// Nudges a leg by one unit when no leg has changed yet, so that a value whose display did
        /// not move can be shifted. It fires on this leg's turn (iCnt % 4 == iCmp) when no leg
        /// changed. It also fires on any pass when no leg changed and none is flagged. In every
        /// other case iLegValP stays at iOrigVal.
        /// </summary>
        private void UBarAdjustDimensionIfNeeded(
            int iCnt,
            int iCmp,
            bool bLeg1Changed,
            bool bLeg2Changed,
            bool bLeg3Changed,
            bool bChangeLeg1,
            bool bChangeLeg2,
            bool bChangeLeg3,
            string sDsp1,
            string sDsp2,
            string sUML,
            int iOrigVal,
            ref bool bThisLegChangedP,
            ref int iLegValP
        )
        {
            // Single & and | are used, so every operand is evaluated. All operands are bool, so
            // the result matches the logical meaning.
            if ((iCnt % 4 == iCmp & !(bLeg1Changed | bLeg2Changed | bLeg3Changed))
                | (!(bChangeLeg1 | bChangeLeg2 | bChangeLeg3 | bLeg1Changed | bLeg2Changed | bLeg3Changed)))
            {
                bThisLegChangedP = true;
                // The nudge moves toward the other display. Example: iOrigVal 250 with sDsp1
                // displaying larger than sDsp2 gives 249; otherwise it gives 251.
                if (IsFirstDisplayLengthLarger(sDsp1, sDsp2,
                    sUML)) 
                    iLegValP = iOrigVal - 1;
                else
                    iLegValP = iOrigVal + 1;
            }
            else
                iLegValP = iOrigVal;
        }

        private void OpenModalUBarCalculation(
            ref Shape UShape,
            int iShortIndex,
            int iLongIndex,
            int iDiameterIndex,
            int iLengthIndex,
            string sUML,
            BarMarkInformation uBMI,
            int iReturnValue,
            double dBarSize,
            int BldgCodeKey,
            int LapTblKey
        )
        {
        }


        /// <summary>
        /// Enforces the T3 bar rule that circumference equals π times the diameter. Missing or
        /// calculated values are derived; two entered values are checked only during final
        /// validation. A negative leg index, a diameter under twice the bar's actual diameter, or
        /// an inconsistent pair throws. On success the method returns 0.
        /// </summary>
        protected internal int ProcessT3BarRuleCalculations(
            ref Shape sObjShape,
            int iDiameterIndex,
            int iLapIndex,
            int iCircumferenceIndex,
            string sUML,
            BarMarkInformation uBMI
        )
        {
            double dBarDia,
                   dCircVal,
                   dDiaVal,
                   dTmpCirc,
                   dTmpDiameter,
                   dCircTest;
            string sExMsg = "";
            int iMatType = 0;
            int iLapVal = 0,
                iDiaVal = 0,
                iCircVal = 0;
            iMatType = 0;
            int iLngLap = uBMI.TotalLength;
            dCircVal = 0;
            dDiaVal = 0;
            dCircTest = 0;
            string sCirTProj, sMatP, sDiaProj, sDiaLngth;
            string sDia = "";
            string sCir;
            string sLap = "";
            sCirTProj = "";
            dTmpCirc = 0;
            dTmpDiameter = 0;
            dBarDia = 0;
            sMatP = "";
            // ActDia is the actual bar diameter for the bar mark's size key, used below as the
            // minimum-bend check.
            dBarDia = BarSizeData.IndexOfBarSizeKey(uBMI.BarSzKey).ActDia;
            // Each negative-index check uses a localized message when m_Local exists and an
            // English fallback otherwise. The message is stored on objShape before throwing, so
            // the UI can show it after the exception unwinds.
            if (iDiameterIndex < 0)
            {
                if (m_Local != null)
                    sExMsg = m_Local.GetLocalMessage(3949);
                else
                    sExMsg = "T3 Bar diameter leg has a negative index.";
                var oEx = new RuleViolatedException(sExMsg);
                objShape.m_ShapeException = new ShapeException(oEx.Message);
                throw oEx;
            }

            if (iLapIndex < 0)
            {
                if (m_Local != null)
                    sExMsg = m_Local.GetLocalMessage(3950);
                else
                    sExMsg = "T3 Bar lap leg has a negative index.";
                var oEx = new RuleViolatedException(sExMsg);
                objShape.m_ShapeException = new ShapeException(oEx.Message);
                throw oEx;
            }

            if (iCircumferenceIndex < 0)
            {
                if (m_Local != null)
                    sExMsg = m_Local.GetLocalMessage(3951);
                else
                    sExMsg = "T3 Bar circumference leg has a negative index.";
                var oEx = new RuleViolatedException(sExMsg);
                objShape.m_ShapeException = new ShapeException(oEx.Message);
                throw oEx;
            }

            // Lengths, display strings and KeyIn flags are read once here. sDiaLngth holds the
            // circumference leg's KeyIn and sDia the diameter leg's KeyIn; these drive the case
            // choice below.
            iDiaVal = sObjShape.Components[iDiameterIndex].Length;
            sDiaProj = sObjShape.Components[iDiameterIndex].get_DisplayLength(false);
            sDia = sObjShape.Components[iDiameterIndex].KeyIn;
            iLapVal = sObjShape.Components[iLapIndex].Length;
            sLap = sObjShape.Components[iLapIndex].get_DisplayLength(false);
            sMatP = sObjShape.Components[iLapIndex].KeyIn;
            iCircVal = sObjShape.Components[iCircumferenceIndex].Length;
            sCirTProj = sObjShape.Components[iCircumferenceIndex].get_DisplayLength(false);
            sDiaLngth = sObjShape.Components[iCircumferenceIndex].KeyIn;
            // If any of the three legs has a positive length, the diameter and circumference legs
            // are both marked as required.
            if ((iDiaVal > 0) | (iLapVal > 0) | (iCircVal > 0))
            {
                AddReqRule(ref sObjShape, sObjShape.Components[iDiameterIndex].LegName);
                AddReqRule(ref sObjShape, sObjShape.Components[iCircumferenceIndex].LegName);
            }

            // Example: with ActDia 16, a diameter of 20 is rejected because it is below 32. The
            // shape exception also carries the leg name so the offending leg can be identified.
            if ((iDiaVal > 0) && (iDiaVal < 2 * dBarDia))
            {
                if (m_Local != null)
                    sExMsg = m_Local.GetLocalMessage(3952, sObjShape.Components[iDiameterIndex].LegName);
                else
                    sExMsg = "Leg " + sObjShape.Components[iDiameterIndex].LegName +
                             " must be greater than two times the bar diameter.";
                var oEx = new RuleViolatedException(sExMsg);
                objShape.m_ShapeException = new ShapeException(oEx.Message, sObjShape.Components[iDiameterIndex].LegName);
                throw oEx;
            }

            // Diameter Case
            if (((iDiaVal > 0) & (iCircVal <= 0)) | ((iDiaVal > 0) & (sDiaLngth == "+" || sDiaLngth == "=")))
            {
                // The diameter case is tested first, so when both legs are set and both are
                // calculated the circumference is recomputed from the diameter. Example: diameter
                // 300 gives 942.48, stored as about 942.
                dCircVal = Math.PI * iDiaVal;
                T3BarUpdateDimension(ref sObjShape, iCircumferenceIndex, dCircVal, sUML, ref iCircVal);
            }
            // Circumference Case
            else if (((iCircVal > 0) & (iDiaVal <= 0)) | ((iCircVal > 0) & (sDia == "+" || sDia == "=")))
            {
                // int / double yields a double here, so there is no integer truncation. Example:
                // 942 / π ≈ 299.85, which rounds to about 300.
                dDiaVal = iCircVal / Math.PI;
                T3BarUpdateDimension(ref sObjShape, iDiameterIndex, dDiaVal, sUML, ref iDiaVal);
            }
            else if ((iCircVal > 0) & (iDiaVal > 0))
            {
                // Both legs were entered by the user. They are only compared when
                // m_FinalValidation is set, with a tolerance of 6 units on circumference and 2 on
                // diameter. Example: diameter 300 and circumference 950 differ from 942 by 8, so
                // this throws.
                dTmpCirc = Math.PI * iDiaVal;
                dTmpDiameter = iCircVal / Math.PI;
                if (m_FinalValidation &&
                    ((Math.Abs(iCircVal - Utilities.vInt(Convert.SymArith(dTmpCirc))) > 6)
                     | (Math.Abs(iDiaVal - Utilities.vInt(Convert.SymArith(dTmpDiameter))) > 2)))
                {
                    if (m_Local != null)
                        sExMsg = m_Local.GetLocalMessage(4558, sObjShape.Components[iCircumferenceIndex].LegName,
                            ProcessDisplayFromLength(Utilities.vInt(Math.PI * iDiaVal), sUML),
                            sObjShape.Components[iDiameterIndex].LegName,
                            ProcessDisplayFromLength(iDiaVal, sUML));
                    else
                        sExMsg = string.Format(
                            "Dimension {0} must be {1} when the diameter Dimension {2} equals {3}.",
                            sObjShape.Components[iCircumferenceIndex].LegName,
                            ProcessDisplayFromLength(Utilities.vInt(Math.PI * iDiaVal), sUML),
                            sObjShape.Components[iDiameterIndex].LegName,
                            ProcessDisplayFromLength(iDiaVal, sUML));
                    var oEx = new RuleViolatedException(sExMsg);
                    objShape.m_ShapeException = new ShapeException(oEx.Message);
                    throw oEx;
                }
            }

            return 0;
        }
        /// <summary>
        /// Same write-back as UBarUpdateDimension. The leg is marked "+" (calculated), and the
        /// rounded integer is stored and returned through iV.
        /// </summary>
        private void T3BarUpdateDimension(
            ref Shape oShape,
            int iIndex,
            double dVP,
            string sUML,
            ref int iV)
        {
            oShape.Components[iIndex].KeyIn = "+";
            oShape.Components[iIndex].Length = Utilities.vInt(Convert.SymArith(dVP));
            iV = oShape.Components[iIndex].Length;
        }
        private void OpenModalT3BarCalculation(
            ref Shape T3Shape,
            int iDiaIndex,
            int iCirIndex,
            int iLapLenIndex,
            string sUML,
            BarMarkInformation uBMI,
            int iReturnValue,
            double dBarSize,
            int BldgCodeKey,
            int LapTblKey
        )
        {
        }


        /// <summary>
        /// Returns the hook length for a leg from the bar size's hook table, indexed by the bar
        /// mark's category key and a hook-type index. A run-out leg yields 0. Any failure inside
        /// the try, including the soft-key check, is rethrown as an "Invalid hook length" rule
        /// violation.
        /// </summary>
        private int GetHookLgth(
            ref Shape oShape,
            int iLegIndex,
            string sKeyIn,
            BarMarkInformation uBMI,
            int iHookDeg = -1
        )
        {
            BarSize oBarSize;
            bool bIsABend = false,
                 bIsPartOfRadiusBend = false;
            string sExMsg;
            int iHookTyp;
            int iGetIndex = -1;
            oBarSize = BarSizeData.IndexOfBarSizeKey(uBMI.BarSzKey);
            sExMsg = "";
            var oBrs = new ShapeRule();
            try
            {
                if (oShape.Components[iLegIndex].IsRunOut)
                    return 0;

                // check for S key-in (soft) and leg not a hook135
                if ((string.Compare(Strings.UCase(Strings.Trim(sKeyIn)), "S") == 0) & (!(string.Compare(oShape.Components[iLegIndex].ElemType, ShapeModes.Hook135) == 0)))
                {
                    if (m_Local != null)
                        sExMsg = m_Local.GetLocalMessage(3953);
                    else
                        sExMsg = "Invalid hook length.";
                    var oEx = new RuleViolatedException(sExMsg);
                    objShape.m_ShapeException = new ShapeException(oEx.Message);
                    throw oEx;
                }

                int iSoftBarKey = -1;
                try
                {
                    // With soft hooks, a bar size whose StdUnitID is not "S" is replaced by its
                    // "S" equivalent for the same material type.
                    if (uBMI.SoftHooks)
                    {
                        if (!(string.Compare(oBarSize.StdUnitID, "S") == 0))
                        {
                            iSoftBarKey = oBarSize.EqvData.Find("S", oBarSize.MatTypeID) .EqvBarSzKey;
                            oBarSize = BarSizeData.IndexOfBarSizeKey(iSoftBarKey);
                        }
                    }
                }
                catch (ArgumentOutOfRangeException e)
                {
                    if (iSoftBarKey > 0)
                    {
                        if (!string.IsNullOrEmpty(oShape.ConnectionString))
                        {
                            // So dbl check
                            var oBarSizeDB = new Common.BarSize.BarSizeDB(oShape.ConnectionString);
                            var oBarSizeColl = new BarSizeCollection();
                            oBarSizeColl = oBarSizeDB.FillByBarSzKey(iSoftBarKey);
                            oBarSize = oBarSizeColl.IndexOfBarSizeKey(iSoftBarKey);
                            oBarSizeColl = null;
                            oBarSizeDB = null;
                        }
                    }
                    else
                        oBarSize = BarSizeData.IndexOfBarSizeKey(uBMI.BarSzKey);
                }

                // check if this leg is part of partial radius bend exception
                {
                    var withBlock = oShape;
                    int iLoopTo = withBlock.Components.Count() - 1;
                    for (int i = 0; i <= iLoopTo; i++)
                    {
                        if (string.Compare(withBlock.Components[i].ElemType, ShapeModes.Radius) == 0)
                        {
                            int iLoop1To = withBlock.Components.Count() - 1;
                            for (int j = 0; j <= iLoop1To; j++)
                            {
                                if (ShapeModes.IsHookType(withBlock.Components[j].ElemType))
                                {
                                    bIsPartOfRadiusBend = true;
                                    bIsABend = true;
                                    break;
                                }
                            }

                            if (bIsABend)
                                break;
                        }
                    }
                }

                // A negative iHookDeg means the type comes from GetHookTypeKey. Otherwise 90, 135
                // and 180 map to indexes 1, 2 and 3, and any other angle leaves the index at -1
                // for the lookup.
                if (iHookDeg < 0)
                    iGetIndex = GetHookTypeKey(iLegIndex, sKeyIn);
                else
                {
                    switch (iHookDeg)
                    {
                        case var @case when @case == 90:
                            {
                                iGetIndex = 1;
                                break;
                            }

                        case var case1 when case1 == 135:
                            {
                                iGetIndex = 2;
                                break;
                            }

                        case var case2 when case2 == 180:
                            {
                                iGetIndex = 3;
                                break;
                            }
                    }
                }

                int iHookCount = 0;
                {
                    var withBlock1 = oShape;
                    int iLoopTo1 = withBlock1.Components.Count() - 1;
                    for (int iLegCount = 0; iLegCount <= iLoopTo1; iLegCount++)
                    {
                        if (withBlock1.Components[iLegCount].Length > 0 & !ShapeModes.IsWitnessType(withBlock1.Components[iLegCount].ElemType))
                            iHookCount++;
                    }
                }

                welvaLix.PC.Common.BarSize.HookLength oHookLth = oBarSize.HookLgthData.Find(uBMI.CtgKey, iGetIndex);
                // true ^ x is !x. Shape types S, T, GS and GT get the light hook length, and every
                // other type gets the heavy one.
                if ((true ^ ((string.Compare(uBMI.ShpTypeID, "S") == 0) | (string.Compare(uBMI.ShpTypeID, "T") == 0) | (string.Compare(uBMI.ShpTypeID, "GS") == 0) | (string.Compare(uBMI.ShpTypeID, "GT") == 0))))
                    return oHookLth.HookLgthHvy;
                else
                    return oHookLth.HookLgthLgt;
            }
            catch (Exception oException)
            {
                if (m_Local != null)
                    sExMsg = m_Local.GetLocalMessage(3953);
                else
                    sExMsg = "Invalid hook length.";
                var oEx = new RuleViolatedException(sExMsg);
                objShape.m_ShapeException = new ShapeException(oEx.Message);
                throw oEx;
            }
            finally
            {
                oBarSize = null;
            }
        }

        /// <summary>
        /// Like GetHookLgth, but it takes an angle instead of a leg and has no database fallback.
        /// Angles other than 135 and 180 use index 1, the 90° entry. The light length is returned
        /// for shape types S, T, GS and GT, or when HvyOrLgt is "L"; otherwise the heavy length is
        /// returned.
        /// </summary>
        private int GetHookLgthRule(
            int iHookDeg,
            BarMarkInformation uBMI
        )
        {
            BarSize oBarSize;
            int iHookIndex;
            welvaLix.PC.Common.BarSize.HookLength oHookLth;
            int iHookRtn;
            string sExMsg= "";
            iHookIndex = -1;
            oBarSize = BarSizeData.IndexOfBarSizeKey(uBMI.BarSzKey);
            if (uBMI.SoftHooks)
            {
                if (!(string.Compare(oBarSize.StdUnitID, "S") == 0))
                {
                    int iTmpBarKey;
                    iTmpBarKey = oBarSize.EqvData.Find("S", oBarSize.MatTypeID).EqvBarSzKey;
                    oBarSize = BarSizeData.IndexOfBarSizeKey(iTmpBarKey);
                }
            }

            switch (iHookDeg)
            {
                case var @case when @case == 90:
                    {
                        iHookIndex = 1;
                        break;
                    }

                case var case1 when case1 == 135:
                    {
                        iHookIndex = 2;
                        break;
                    }

                case var case2 when case2 == 180:
                    {
                        iHookIndex = 3;
                        break;
                    }

                default:
                    {
                        iHookIndex = 1;
                        break;
                    }
            }

            oHookLth = oBarSize.HookLgthData.Find(uBMI.CtgKey, iHookIndex);
            iHookRtn = -1;
            if ((string.Compare(uBMI.ShpTypeID, "S") == 0) | (string.Compare(uBMI.ShpTypeID, "T") == 0))
            {
                return oHookLth.HookLgthLgt;
            }

            if ((string.Compare(uBMI.ShpTypeID, "GS") == 0) | (string.Compare(uBMI.ShpTypeID, "GT") == 0))
            {
                return oHookLth.HookLgthLgt;
            }

            if (string.Compare(uBMI.HvyOrLgt, "L") == 0)
            {
                return oHookLth.HookLgthLgt;
            }

            return oHookLth.HookLgthHvy;
        }

        /// <summary>
        /// An empty string (after vTStr) is treated as valid and is not parsed. Otherwise the
        /// shared stack and ShapeExpression are reset, the string is parsed, and the result is
        /// checked against the original text. A RuleViolatedException propagates to the caller. Any
        /// other exception clears the shared state and returns false.
        /// </summary>
        public bool ValidateExpressionString(
            string sExpStr
        )
        {
            string savedExpStr;
            bool bRtn = true;
            if (string.Compare(Utilities.vTStr(sExpStr), "") != 0)
            {
                savedExpStr = sExpStr;
                try
                {
                    // A fresh stack and a default expression keep state from a previous call from
                    // leaking into this parse.
                    welvaLixStack = new Stack();
                    ShapeExpression = default(Expression);
                    bRtn = ParseExpressionString(ref ShapeExpression, sExpStr);
                    if (bRtn)
                        bRtn = ExpressionIsValid(ref ShapeExpression, savedExpStr);
                    welvaLixStack.Clear();
                }
                catch (RuleViolatedException oLib)
                {
                    throw oLib;
                }
                catch (Exception oGen)
                {
                    ShapeExpression = default(Expression);
                    welvaLixStack.Clear();
                    bRtn = false;
                }
            }

            return bRtn;
        }
    }
}

/*
 * Runs the validation rules of the shape held in objShape and gathers the rule exceptions its
 * processors throw into one ShapeException on the shape. Each rule is sent to a slope, radial,
 * U-bar, T3, galloping, spiral or formula processor by the keyword that starts its equation. A
 * slope rule is then resolved into the legs it links and solved either as a sloping hook, after
 * its witness legs are located, or as a plain slope. m_FinalValidation decides throughout whether
 * errors are kept, made displayable or rethrown, or simply discarded. After the loop the shape's
 * legs are checked, and rules appended during the call are handed to DeleteTempRules.
 */
using System;
using System.Linq;

namespace welvaLix.PC.Shape.Validation
{
    public partial class welvaLixShapeValidation
    {
        /// <summary>
        /// Visits objShape.Rules in order and hands each rule to the processor for its type,
        /// passing iSzKey, sUML, uBMI, iBldgCodeKey and iLapTableKey through unchanged; iCtgKey,
        /// iGrdKey and sTcp are not read here. Outcomes are reported through
        /// objShape.m_ShapeException and by throwing. The returned value is false on every path,
        /// because returnResult is only ever assigned false.
        /// </summary>
        private bool ProcessRules(int iSzKey, int iCtgKey, int iGrdKey, int iBldgCodeKey, string sTcp, string sUML, welvaLix.PC.Shape.Validation.welvaLixShapeValidation.BarMarkInformation uBMI, int iLapTableKey)
        {
            bool returnResult = default;  	  // return value
            // Index of the component named first in the current exception's LegList. It starts at
            // 0 and keeps its value from one rule to the next until a later final-validation
            // exception recomputes it.
            int intErrorLegIndex = default; 	  // Legs Array Index Pointing to Legs with Errors
            // After the loop this becomes true as soon as one pair of adjacent legs passes the
            // check. If it is still false at the end, the shape lacks the required adjacent legs.
            bool blnInvalidLap = default;
            // Turns true once a rule violation has been made into a displayable error and stays
            // true for the rest of the call. From then on, later errors are saved instead of
            // thrown.
            bool blnExcepRelatedToDisplay = false;
            int i, j, iSetZeroLength, iProcessRuleLength;
            welvaLix.PC.Shape.ShapeException objLocShpExcep;
            // Only the first spiral-type rule triggers ProcessSpiralBarRule. Later spiral-type
            // rules in the same call do nothing.
            bool isRuleProcessComplete = false;
            //--------------------------------------------
            objLocShpExcep = new welvaLix.PC.Shape.ShapeException();
            blnInvalidLap = false;
            iSetZeroLength = 0;
            //Look thru array for Zero Lengths
            i = 0;
            string sIgnoreRuleParse;
            // Indices of components whose length is zero or negative before any rule runs. The
            // array grows by one slot per hit, so zero-length components 1 and 4 give {1, 4}.
            int[] iZeroLenIndex = new int[0]; 
            int intCntCalcLen = 0;
            RuleViolatedException objRuleViolated;
            string sTmpError, sTmpErrAlt, sWrkStr, sOldLegList;
            int iWrkLen;
            welvaLix.PC.Shape.Collections.ComponentCollection colTmpLegs;
            welvaLix.PC.Shape.Collections.ComponentCollection colTmpWits = null;
            int i2;
            {
                ArgumentNullException objArgNull;
                ArgumentOutOfRangeException objNoArg;
                ArithmeticException objArithmeticExcep;
                RuleViolatedException objLocRuleVExcep;
                int iLastComponent = objShape.Components.Count() - 1;
                for (i = intCntCalcLen; i <= iLastComponent; i += 1)
                {
                    if (objShape.Components[i].Length <= 0)
                    {
                        // CopyArray carries the existing entries into an array one slot longer,
                        // and the new index goes into the last slot.
                        iZeroLenIndex = (int[])Microsoft.VisualBasic.CompilerServices.Utils.CopyArray(iZeroLenIndex, new int[iSetZeroLength + 1]);
                        iZeroLenIndex[iSetZeroLength] = i;
                        iSetZeroLength += 1;
                    }
                }
                // Rule count taken before AddContinuousReqRules or any processor can append rules.
                // The outer finally passes it to DeleteTempRules.
                iProcessRuleLength = objShape.Rules.Count();
                // Continuous requirement rules are added only in final validation, and never for
                // SP, GT, GS or on-the-fly shapes.
                if ((m_FinalValidation & !(objShape.ShpTypeID == "SP" | objShape.ShpTypeID == "GT" | objShape.ShpTypeID == "GS" | objShape.IsOnTheFly)))
                {
                    AddContinuousReqRules(ref objShape);
                }
                try
                {
                    j = objShape.Rules.Count();
                    // The bound j is read again after every rule, so rules that a processor
                    // appends to objShape.Rules during the loop are visited too.
                    for (i = 0; i <= j - 1; i += 1, j = objShape.Rules.Count())
                    {
                        try
                        {
                            // Equations of three characters or fewer are too short to carry a
                            // keyword. They go straight to the formula processor in the else
                            // branch, unless they contain SHOWONTAG.
                            int iEquationLen = Microsoft.VisualBasic.Strings.Len(objShape.Rules[i].Equation);
                            if (iEquationLen > 3)
                            {
                                sIgnoreRuleParse = objShape.Rules[i].Equation;
                                sIgnoreRuleParse = sIgnoreRuleParse.ToUpper();
                                // The keyword is the uppercased text before the first '(':
                                // "VER(DIM[B])" gives "VER". Equations that start with DIM, or
                                // have no '(', keep their whole text, match no keyword and fall
                                // through to the formula processor.
                                if (!(String.CompareOrdinal(sIgnoreRuleParse.Substring(0, 3), "DIM") == 0) && sIgnoreRuleParse.IndexOf("(", StringComparison.CurrentCulture) >= 0)
                                {
                                    sIgnoreRuleParse = sIgnoreRuleParse.Substring(0, sIgnoreRuleParse.IndexOf("("));
                                }
                                string sRuleType = sIgnoreRuleParse;
                                if (String.CompareOrdinal(sRuleType, "HOR") == 0 | String.CompareOrdinal(sRuleType, "VER") == 0 | String.CompareOrdinal(sRuleType, "HOR180HK") == 0 | String.CompareOrdinal(sRuleType, "VER180HK") == 0 | String.CompareOrdinal(sRuleType, "HOR135HK") == 0 | String.CompareOrdinal(sRuleType, "VER135HK") == 0 | String.CompareOrdinal(sRuleType, "IGNORE_DOUBLE_PLUS") == 0 | String.CompareOrdinal(sRuleType, "DFLTANGLE") == 0)
                                {
                                    // A true return skips to the next rule. Nothing follows the
                                    // dispatch inside the loop body, so a false return leads to
                                    // the same next step.
                                    if (ProcessSlopeRule(i, iSzKey, sUML, sIgnoreRuleParse, uBMI, iBldgCodeKey, iLapTableKey))
                                    { // Formula is a Slope equation
                                        continue;
                                    }
                                }
                                else if (String.CompareOrdinal(sRuleType, "RAD") == 0 | String.CompareOrdinal(sRuleType, "CHRDLEN") == 0 | String.CompareOrdinal(sRuleType, "CHRDHGT") == 0 | String.CompareOrdinal(sRuleType, "DFLTSWEEPANG") == 0)
                                {
                                    if (ProcessRadialRule(i, iSzKey, sUML, sIgnoreRuleParse, uBMI, iBldgCodeKey, iLapTableKey))
                                    {
                                        continue;
                                    }
                                }
                                else if (String.CompareOrdinal(sRuleType, "UDIA") == 0 | String.CompareOrdinal(sRuleType, "UHGTSHRT") == 0 | String.CompareOrdinal(sRuleType, "UHGTLNG") == 0)
                                {
                                    if (ProcessUBarRule(i, iSzKey, sUML, sIgnoreRuleParse, uBMI, iBldgCodeKey, iLapTableKey))
                                    {
                                        continue;
                                    }
                                }
                                else if (String.CompareOrdinal(sRuleType, "T3DIA") == 0 | String.CompareOrdinal(sRuleType, "T3LAP") == 0)
                                {
                                    if (ProcessT3BarRule(i, iSzKey, sUML, sIgnoreRuleParse, uBMI, iBldgCodeKey, iLapTableKey))
                                    {
                                        continue;
                                    }
                                }
                                else if (String.CompareOrdinal(sRuleType, "GALLOP") == 0 | String.CompareOrdinal(sRuleType, "HASENDLEG") == 0)
                                {
                                    // HASENDLEG is also listed in the do-nothing branch below.
                                    // This branch is tested first, so HASENDLEG rules always reach
                                    // the galloping processor.
                                    if (ProcessGallopingBarRule(i, iSzKey, sUML, sIgnoreRuleParse, uBMI, iBldgCodeKey, iLapTableKey))
                                    {
                                        continue;
                                    }
                                }
                                else if (String.CompareOrdinal(sRuleType, "SPIRVER") == 0 | String.CompareOrdinal(sRuleType, "SPIRHOR") == 0 | String.CompareOrdinal(sRuleType, "SPIRDIA") == 0 | String.CompareOrdinal(sRuleType, "SPACERS") == 0 | String.CompareOrdinal(sRuleType, "NUMRXTRNS") == 0 | String.CompareOrdinal(sRuleType, "NUMLXTRNS") == 0 | String.CompareOrdinal(sRuleType, "NUMXTRNS") == 0 | String.CompareOrdinal(sRuleType, "NUMTRNS") == 0 | String.CompareOrdinal(sRuleType, "SPIRPTCH") == 0 | String.CompareOrdinal(sRuleType, "SPIRHGT") == 0)
                                {
                                    // The flag is set even for the first call, so no later rule in
                                    // this group reaches the spiral processor.
                                    if (!isRuleProcessComplete)
                                        ProcessSpiralBarRule(i, iSzKey, sUML, sIgnoreRuleParse, uBMI, iBldgCodeKey, iLapTableKey);
                                    isRuleProcessComplete = true;
                                }
                                else if (String.CompareOrdinal(sRuleType, "PARALLEL") == 0 | String.CompareOrdinal(sRuleType, "HASENDLEG") == 0 | String.CompareOrdinal(sRuleType, "INDIRPREVPREV") == 0 | String.CompareOrdinal(sRuleType, "INOPPDIRPREVPREV") == 0 | String.CompareOrdinal(sRuleType, "INDIROF") == 0 | String.CompareOrdinal(sRuleType, "INOPPDIROF") == 0 | String.CompareOrdinal(sRuleType, "ENDPREP") == 0)
                                {
                                    // Do Nothing Yet
                                }
                                else
                                {
                                    // Rules whose equation contains SHOWONTAG, in any case, are
                                    // skipped entirely.
                                    if (!objShape.Rules[i].Equation.ToUpper().Contains("SHOWONTAG"))
                                        ProcessFormulaRule(i, iSzKey, sUML, uBMI, iBldgCodeKey, iLapTableKey);
                                }
                            }
                            else
                            {
                                if (!objShape.Rules[i].Equation.ToUpper().Contains("SHOWONTAG"))
                                    ProcessFormulaRule(i, iSzKey, sUML, uBMI, iBldgCodeKey, iLapTableKey);
                                continue;
                            }
                        }
                        catch (RuleViolatedException ex)
                        {
                            // A violation in one rule does not stop the loop. In final validation
                            // it becomes a displayable error; otherwise it is either kept as an
                            // early-exit recalc message or discarded.
                            objRuleViolated = ex;
                            // Rule Violated have to check a little closer...
                            if (m_FinalValidation)
                            {
                                // The shape's error level is overwritten with the rule's own level
                                // before the two checks below, so both checks read the same text.
                                objShape.m_ShapeException.ErrorLevel = objShape.Rules[i].ErrorLevel;
                                blnExcepRelatedToDisplay = true;
                                sTmpError = "ERROR";
                                sTmpErrAlt = "ERROR";

                                // A non-empty level that does not contain the localized string
                                // with id 2547 counts as a warning. InStr returns 0 when the text
                                // is not found.
                                if (objShape.m_ShapeException.ErrorLevel != null && welvaLix.PC.Framework.Utilities.vTStr(objShape.m_ShapeException.ErrorLevel) != "" && Microsoft.VisualBasic.Strings.InStr(objShape.m_ShapeException.ErrorLevel, m_Local.GetLocalString(2547, "", "", "", "", "", ""), Microsoft.VisualBasic.CompareMethod.Binary) <= 0)
                                {
                                    sTmpError = "WARNING";
                                }
                                if (objShape.Rules[i].ErrorLevel != null && welvaLix.PC.Framework.Utilities.vTStr(objShape.Rules[i].ErrorLevel) != "" && Microsoft.VisualBasic.Strings.InStr(objShape.Rules[i].ErrorLevel, m_Local.GetLocalString(2547, "", "", "", "", "", ""), Microsoft.VisualBasic.CompareMethod.Binary) <= 0)
                                {
                                    sTmpErrAlt = "WARNING";
                                }
                                // The leg list and the level are filled only where still empty, so
                                // the leg recorded first keeps priority.
                                if (!(sTmpError == "ERROR" & sTmpErrAlt == "WARNING"))
                                {
                                    // Red if error Red...
                                    if (objShape.m_ShapeException.LegList == "")
                                        objShape.m_ShapeException.LegList = objShape.Rules[i].LegName + ",";
                                    if (objShape.m_ShapeException.ErrorLevel == "")
                                        objShape.m_ShapeException.ErrorLevel = objShape.Rules[i].ErrorLevel;
                                }
                            }
                            else  // not AL (aka final)
                            {
                                // Outside final validation, only the early-exit recalc code keeps
                                // its message; every other violation clears the shape's error.
                                if (objRuleViolated.ReturnCode == ShapeReturnCode.NoType_Recalc_ExitEarly)
                                {
                                    // The message is split at its first newline: the text before
                                    // becomes the first ShapeException argument, and the text
                                    // after, skipping two characters for the newline, becomes the
                                    // second. For example, "Title\r\nDetail" gives "Title" and
                                    // "Detail".
                                    sWrkStr = objRuleViolated.Message.Substring(objRuleViolated.Message.IndexOf(System.Environment.NewLine, StringComparison.CurrentCulture) + 2);
                                    sTmpError = Microsoft.VisualBasic.Strings.Left(objRuleViolated.Message, objRuleViolated.Message.IndexOf(System.Environment.NewLine, StringComparison.CurrentCulture));
                                    objShape.m_ShapeException = new welvaLix.PC.Shape.ShapeException(sTmpError, sWrkStr);
                                    blnExcepRelatedToDisplay = true;
                                }
                                else
                                {
                                    // OK to do nothing... could be a Dl not given or H1105 not given (inside a D-Load calc) or other recalc reason.
                                    objShape.m_ShapeException = null;
                                }
                            }
                        }
                        finally
                        {
                            // Runs after every rule, whether it passed or threw. In final
                            // validation it finds the first leg named in LegList: InStr is
                            // 1-based, so "B,C," gives a length of 1 and the name "B".
                            if (!(objShape.m_ShapeException == null) && m_FinalValidation)
                            {
                                if (Microsoft.VisualBasic.Strings.InStr(objShape.m_ShapeException.LegList, ",", Microsoft.VisualBasic.CompareMethod.Binary) > 0)
                                {
                                    iWrkLen = Microsoft.VisualBasic.Strings.InStr(objShape.m_ShapeException.LegList, ",", Microsoft.VisualBasic.CompareMethod.Binary) - 1;
                                }
                                else
                                {
                                    iWrkLen = objShape.m_ShapeException.LegList.Length;
                                }
                                sOldLegList = Microsoft.VisualBasic.Strings.Mid(objShape.m_ShapeException.LegList, 1, iWrkLen);
                                intErrorLegIndex = objShape.Components.IndexOf(sOldLegList);
                            }
                            // Errors on legs that are disabled or hidden on screen are dropped.
                            // Here & evaluates both sides, and && short-circuits, so the component
                            // lookup happens only once the index test has passed.
                            if (m_FinalValidation & !(objShape.m_ShapeException == null) & intErrorLegIndex >= 0 && (!objShape.Components[intErrorLegIndex].EnabOnScrn | !objShape.Components[intErrorLegIndex].DspOnScrn))
                            {
                                // Do nothing
                            }
                            else if (m_FinalValidation & !(objShape.m_ShapeException == null) & blnExcepRelatedToDisplay)
                            {
                                // A negative index means LegList named no known component, and the
                                // error is still saved for display.
                                if (intErrorLegIndex < 0 || objShape.Components[intErrorLegIndex].EnabOnScrn | objShape.Components[intErrorLegIndex].DspOnScrn)
                                {
                                    objLocShpExcep.LegList = objShape.m_ShapeException.LegList;
                                    objLocShpExcep.ExcepMsg = objShape.m_ShapeException.ExcepMsg;
                                    objLocShpExcep.ErrorLevel = objShape.m_ShapeException.ErrorLevel;
                                }
                            }
                            else if (m_FinalValidation & !(objShape.m_ShapeException == null) & !blnExcepRelatedToDisplay)
                            {
                                // Throwing here ends the rule loop, and the outer
                                // RuleViolatedException handler catches it. If another exception
                                // was already leaving the inner try, this throw replaces it.
                                throw new RuleViolatedException();
                            }
                        }
                    }
                    //Reset Zero Lengths
                    int iLastZeroLen = iZeroLenIndex.Length - 1;
                    // Components that had no length before the rules but have one now were given
                    // it during rule processing, so they are flagged as Calculated.
                    for (i = 0; i <= iLastZeroLen; i += 1)
                    {
                        if (objShape.Components[iZeroLenIndex[i]].Length > 0)
                        {
                            objShape.Components[iZeroLenIndex[i]].Calculated = true;
                        }
                    }
                    // Ensure leg lengths are valid for shape code
                    if (m_FinalValidation)
                    {
                        colTmpLegs = new welvaLix.PC.Shape.Collections.ComponentCollection();
                        // Splits the components into legs and witnesses. Only the legs take part
                        // in the checks below.
                        objShape.ParseComponentsToLegsAndWitnesses(ref colTmpLegs, ref colTmpWits);
    
                        if (colTmpLegs.Count() > 1)
                        {
                            for (i2 = 0; i2 <= colTmpLegs.Count() - 2; i2 += 1)
                            {
                                if (blnInvalidLap)
                                    break;
                                // & binds tighter than |, so a pair passes when both legs have a
                                // positive length, when the first leg is T3 or UB, or when either
                                // leg is EP. Lengths 0 and 5 with none of those types do not pass.
                                if (colTmpLegs[i2].Length > 0 & colTmpLegs[i2 + 1].Length > 0 | colTmpLegs[i2].ElemType == "T3" | colTmpLegs[i2].ElemType == "EP" | colTmpLegs[i2 + 1].ElemType == "EP" | colTmpLegs[i2].ElemType == "UB")
                                {
                                    blnInvalidLap = true;
                                }
                            }

                            // A shape with no passing pair that is not on-the-fly gets the
                            // adjacent-legs error. m_Local supplies the localized text when
                            // present; otherwise the literal message is used.
                            if (!blnInvalidLap & !objShape.IsOnTheFly)
                            {
                                if (m_Local != null)
                                {
                                    objShape.m_ShapeException = new welvaLix.PC.Shape.ShapeException(m_Local.GetLocalMessage(4685, "", "", "", "", "", ""));
                                }
                                else
                                {
                                    objShape.m_ShapeException = new welvaLix.PC.Shape.ShapeException("A minimum of 2 adjacent legs are required.");
                                }
                            }
                        }
                        else if (colTmpLegs[0].Length <= 0)
                        {
                            // Reached when at most one leg was parsed and the first leg has no
                            // positive length. The error names that leg.
                            if (m_Local != null)
                            {
                                objShape.m_ShapeException = new welvaLix.PC.Shape.ShapeException(m_Local.GetLocalMessage(2322, colTmpLegs[0].LegName, "", "", "", "", ""), colTmpLegs[0].LegName);
                            }
                            else
                            {
                                objShape.m_ShapeException = new welvaLix.PC.Shape.ShapeException(colTmpLegs[0].LegName + "leg required.", colTmpLegs[0].LegName);
                            }
                        }
                    }
                }
                catch (ArgumentNullException ex)
                {
                    // Each of the three system exception handlers ties the error to the rule at
                    // the current value of i. It either creates the shape exception with a
                    // localized or literal message, or overwrites the leg and level of an existing
                    // one. It then rethrows, and the outer finally still runs first.
                    objArgNull = ex;
                    // Error Trap Errors during rule checking
                    if (objShape.m_ShapeException == null)
                    {
                        if (m_Local != null)
                        {
                            objShape.m_ShapeException = new welvaLix.PC.Shape.ShapeException(m_Local.GetLocalMessage(3865, objShape.Rules[i].LegName, "", "", "", "", ""), objShape.Rules[i].LegName, objShape.Rules[i].ErrorLevel);
                        }
                        else
                        {
                            objShape.m_ShapeException = new welvaLix.PC.Shape.ShapeException("Argument null for Leg " + objShape.Rules[i].LegName + ".", objShape.Rules[i].LegName, objShape.Rules[i].ErrorLevel);
                        }
                    }
                    else
                    {
                        // Mark the leg with the error
                        objShape.m_ShapeException.LegList = objShape.Rules[i].LegName;
                        // Set the Error level for the leg that is in error
                        objShape.m_ShapeException.ErrorLevel = objShape.Rules[i].ErrorLevel;
                    }
                    throw objArgNull;
                }
                catch (ArgumentOutOfRangeException ex)
                {
                    // Same handling as the null case, with localized message id 3866 for an
                    // out-of-range argument.
                    objNoArg = ex;
                    // Error Trap Errors during rule checking
                    if (objShape.m_ShapeException == null)
                    {
                        if (m_Local != null)
                        {
                            objShape.m_ShapeException = new welvaLix.PC.Shape.ShapeException(m_Local.GetLocalMessage(3866, objShape.Rules[i].LegName, "", "", "", "", ""), objShape.Rules[i].LegName, objShape.Rules[i].ErrorLevel);
                        }
                        else
                        {
                            objShape.m_ShapeException = new welvaLix.PC.Shape.ShapeException("Argument out of range for Leg " + objShape.Rules[i].LegName + ".", objShape.Rules[i].LegName, objShape.Rules[i].ErrorLevel);
                        }
                    }
                    else
                    {
                        // Mark the leg with the error
                        objShape.m_ShapeException.LegList = objShape.Rules[i].LegName;
                        // Set the Error level for the leg that is in error
                        objShape.m_ShapeException.ErrorLevel = objShape.Rules[i].ErrorLevel;
                    }
                    throw objNoArg;
                }
                catch (ArithmeticException ex)
                {
                    // Same handling again, with localized message id 3867 for arithmetic failures
                    // such as overflow or division by zero.
                    objArithmeticExcep = ex;
                    // Error Trap Errors during rule checking
                    if (objShape.m_ShapeException == null)
                    {
                        if (m_Local != null)
                        {
                            objShape.m_ShapeException = new welvaLix.PC.Shape.ShapeException(m_Local.GetLocalMessage(3867, objShape.Rules[i].LegName, "", "", "", "", ""), objShape.Rules[i].LegName, objShape.Rules[i].ErrorLevel);
                        }
                        else
                        {
                            objShape.m_ShapeException = new welvaLix.PC.Shape.ShapeException("Arithmetic Exception involving Leg " + objShape.Rules[i].LegName + ".", objShape.Rules[i].LegName, objShape.Rules[i].ErrorLevel);
                        }
                    }
                    else
                    {
                        // Mark the leg with the error
                        objShape.m_ShapeException.LegList = objShape.Rules[i].LegName;
                        // Set the Error level for the leg that is in error
                        objShape.m_ShapeException.ErrorLevel = objShape.Rules[i].ErrorLevel;
                    }
                    throw objArithmeticExcep;
                }
                catch (RuleViolatedException ex)
                {
                    // The throw in the per-rule finally arrives here with m_ShapeException set. It
                    // is not rethrown, so the call returns false and the details stay on the
                    // shape.
                    objLocRuleVExcep = ex;
                    if (objShape.m_ShapeException.LegList == "")
                    {
                        objShape.m_ShapeException.LegList = objShape.Rules[i].LegName;
                        if (m_Local != null)
                        {
                            // When no leg was recorded, the current rule's leg is used and a "rule
                            // violated for leg" sentence is appended to the existing message.
                            objShape.m_ShapeException.ExcepMsg = objShape.m_ShapeException.ExcepMsg + " " + m_Local.GetLocalMessage(3896, objShape.m_ShapeException.LegList, "", "", "", "", "");
                        }
                        else
                        {
                            objShape.m_ShapeException.ExcepMsg = objShape.m_ShapeException.ExcepMsg + " Rule violated for Leg " + objShape.m_ShapeException.LegList + ".";
                        }
                    }
                    if (objShape.m_ShapeException.ErrorLevel == "")
                    {
                        objShape.m_ShapeException.ErrorLevel = objShape.Rules[i].ErrorLevel;
                    }
                    returnResult = false;
                }
                finally
                {
                    // Runs on every exit, including the rethrows above. DeleteTempRules gets the
                    // rule count from before the loop, except for SP, GT and GS shapes.
                    if (!(objShape.ShpTypeID == "SP" | objShape.ShpTypeID == "GT" | objShape.ShpTypeID == "GS"))
                    {
                        DeleteTempRules(ref objShape, iProcessRuleLength);
                    }
                    // Outside final validation, no error survives the call.
                    if (!m_FinalValidation)
                    {
                        objShape.m_ShapeException = null;
                    }
                    // Save the error for future review.
                    if (!string.IsNullOrEmpty(objLocShpExcep.ExcepMsg))
                    {
                        objShape.m_ShapeException = new welvaLix.PC.Shape.ShapeException(objLocShpExcep.ExcepMsg, objLocShpExcep.LegList, objLocShpExcep.ErrorLevel);
                    }
                    // Handle Error Throwing for Triple Comparison
                    if (m_FinalValidation & !(objShape.m_ShapeException == null) & !blnExcepRelatedToDisplay)
                    {
                        RuleViolatedException objRuleVExcep = new RuleViolatedException(objShape.m_ShapeException.ExcepMsg);
                        if (objShape.m_ShapeException.ErrorLevel == "")
                        {
                            objShape.m_ShapeException.ErrorLevel = objShape.Rules[i].ErrorLevel;
                        }
                        if (objShape.m_ShapeException.LegList == "")
                        {
                            objShape.m_ShapeException.LegList = objShape.Components[i].LegName;
                        }
                        throw objRuleVExcep;
                    }
                }
            }
            return returnResult;
        }

        /// <summary>
        /// Resolves the three legs a Hor/Ver-type rule links: the bracketed hook leg, the slope
        /// member and the current leg. It then solves them with either the sloping-hook or the
        /// plain slope calculation. sCurLeg holds the rule keyword, not a leg name. The method
        /// returns true for hook keywords, for equations without a complete bracketed leg and after
        /// the plain slope path, and false after the sloping-hook path.
        /// </summary>
        private bool ProcessSlopeRule(int iIndex, int iSzKey, string sUML, string sCurLeg ,welvaLix.PC.Shape.Validation.welvaLixShapeValidation.BarMarkInformation uBMI, int BldgCodekey, int LapTableKey)
        {
            bool returnResult = false;
            //Return Value
            string strAdjHookLnName;
            int curLegIndex = -1;
            int slopeMemIndex = -1;
            int curHookIndex = -1;
            // The four hook keywords are not solved here and return true at once.
            if (!(String.CompareOrdinal(sCurLeg, "HOR180HK") == 0 | String.CompareOrdinal(sCurLeg, "VER180HK") == 0 | String.CompareOrdinal(sCurLeg, "HOR135HK") == 0 | String.CompareOrdinal(sCurLeg, "VER135HK") == 0))
            {
                bool blnNotHorizontal;
                int objPos;
                int i;
                string sReplString;

                bool blnAdjHkFound;
                string sLocalError;
                int iLHkAdjLegPos;
                sReplString = sCurLeg;
                string sDirection = sReplString;
                // Only HOR counts as horizontal. VER, IGNORE_DOUBLE_PLUS and DFLTANGLE all take
                // the not-horizontal path.
                if (String.CompareOrdinal(sDirection, "HOR") == 0)
                {
                    blnNotHorizontal = false;
                }
                else
                {
                    blnNotHorizontal = true;
                }
                i = objShape.Rules.Count();
                objPos = Microsoft.VisualBasic.Strings.InStr(objShape.Rules[iIndex].Equation, "[", Microsoft.VisualBasic.CompareMethod.Binary);

                if (objPos > 0)
                {
                    sReplString = objShape.Rules[iIndex].Equation;
                    // InStr is 1-based, so Right with the length minus the position keeps the text
                    // after '['. In "Hor(Dim[B])", '[' is at 8 of 11 characters, so Right keeps
                    // "B])", and Left up to ']' leaves "B".
                    sReplString = Microsoft.VisualBasic.Strings.Right(sReplString, sReplString.Length - objPos);
                    objPos = Microsoft.VisualBasic.Strings.InStr(sReplString, "]", Microsoft.VisualBasic.CompareMethod.Binary);
                    if (objPos > 0)
                    {
                        sReplString = Microsoft.VisualBasic.Strings.Left(sReplString, objPos - 1);
                    }
                    else
                    {
                        //This is a default angle... not a valid case for processing Slope
                        return true;
                    }
                }
                else
                {
                    //This is a default angle... not a valid case for processing Slope
                    return true;
                }

                sLocalError = "";

                if (sReplString != "")
                {
                    // If the brackets are empty, curHookIndex stays -1.
                    curHookIndex = objShape.Components.IndexOf(sReplString);
                }
                
                //This is to find the index of the leg this rule applies to
                if (blnNotHorizontal)
                {
                    slopeMemIndex = objShape.Components.IndexOf(objShape.Rules[iIndex].LegName);
                }
                else
                {
                    curLegIndex = objShape.Components.IndexOf(objShape.Rules[iIndex].LegName);
                }

                //replacing the sReplString from being a real leg name to being a expression to search for referencing that leg
                if (blnNotHorizontal)
                {
                    // A not-horizontal rule bracketing B looks for a rule whose equation is
                    // "Hor(Dim[B])", and that rule's leg becomes the current leg. A HOR rule looks
                    // for "Ver(Dim[B])", and its leg becomes the slope member.
                    sReplString = "Hor(Dim[" + sReplString + "])";
                }
                else
                {
                    sReplString = "Ver(Dim[" + sReplString + "])";
                }
                
                int intRl = 0;
                int iLastRule = objShape.Rules.Count() - 1;
                for (i = intRl; i <= iLastRule; i += 1)
                {
                    // Equations are compared case-insensitively and must match exactly; the first
                    // matching rule wins.
                    if (String.CompareOrdinal(Microsoft.VisualBasic.Strings.UCase(welvaLix.PC.Framework.Utilities.vTStr(objShape.Rules[i].Equation)), Microsoft.VisualBasic.Strings.UCase(welvaLix.PC.Framework.Utilities.vTStr(sReplString))) == 0)
                    {
                        sReplString = objShape.Rules[i].LegName;
                        break;
                    }
                }

                if (blnNotHorizontal)
                { // THESE ARE BASED OF HORIZONTAL HORIZONTAL,VERTICAL FOR THE SECONDRY OFFSET HANDLING...0 SHOULD BE THE OFFSET
                    curLegIndex = objShape.Components.IndexOf(sReplString);
                }
                else
                {
                    slopeMemIndex = objShape.Components.IndexOf(sReplString);
                }

                sReplString = "";
                strAdjHookLnName = objShape.Components[curHookIndex].LegName;
                iLHkAdjLegPos = -1;
                // SlopingHookAdjHook fills sReplString and iLHkAdjLegPos. The sloping-hook solver
                // runs only when a match is reported, the returned text is non-empty and the leg
                // at that position has a positive length; && keeps the length lookup from running
                // otherwise.
                blnAdjHkFound = SlopingHookAdjHook(strAdjHookLnName, ref sReplString, ref iLHkAdjLegPos);
                if (sReplString != "" & blnAdjHkFound && objShape.Components[iLHkAdjLegPos].Length > 0)
                {
                    int iHorAngHkInd = 0; 
                    int iVerAngHkInd = 0;

                    // sReplString goes in as the hook angle text. Both witness indices stay 0 when
                    // no rule matches.
                    SlopingHookWitnessIndices(objShape, sReplString, strAdjHookLnName, ref iHorAngHkInd, ref iVerAngHkInd);
                    //Error handling for slope / hook values  ( see error HK_SLP_VAL_NO_CALC for details of fix )
                    int slpCalcRtnVal;
                    // A RuleViolatedException from the solver counts as return value 2. In final
                    // validation, a 2 triggers exactly one more attempt; that attempt is not
                    // wrapped, so a second violation goes straight to the caller.
                    try {
                        slpCalcRtnVal = ProcessSlopingHookRuleCalculations(objShape, iLHkAdjLegPos, curHookIndex, curLegIndex, slopeMemIndex, iHorAngHkInd, iVerAngHkInd, sUML, uBMI);
                    }
                    catch (RuleViolatedException) { // Catch the svar 2 (aka error message)
                        slpCalcRtnVal = 2;
                    }

                    if (slpCalcRtnVal == 2 && m_FinalValidation)
                    {
                        slpCalcRtnVal = ProcessSlopingHookRuleCalculations(objShape, iLHkAdjLegPos, curHookIndex, curLegIndex, slopeMemIndex, iHorAngHkInd, iVerAngHkInd, sUML, uBMI);
                    }
                    // If the retry also returns 2, the error is only stored on the shape, not
                    // thrown. ProcessRules' per-rule finally then decides whether it is shown or
                    // thrown.
                    if ((slpCalcRtnVal == 2 && m_FinalValidation))
                    {
                        sLocalError = "";
                        if (m_Local != null)
                        {
                            sLocalError = m_Local.GetLocalMessage(4448, "", "", "", "", "", "");
                        }
                        else
                        {
                            sLocalError = "Can not calculate sloping hook bar from given dimensions. Please adjust sloping hook values.";
                        }
                        objShape.m_ShapeException = new welvaLix.PC.Shape.ShapeException(sLocalError);
                    }
                }
                else
                {
                    //Do Slope Calculation
                    int scRetVal;
                    try {
                        scRetVal = ProcessSlopeRuleCalculations(ref objShape, curHookIndex, slopeMemIndex, curLegIndex, sUML, m_FinalValidation);
                    }catch (RuleViolatedException) {
                        scRetVal = 2;
                    }
                    // A return of 2 means failure and 0 means success. Failures outside final
                    // validation and successes in final validation clear the error. A failure in
                    // final validation is rethrown with the message already on the shape, so
                    // m_ShapeException must be set by then. Any other return value leaves the
                    // error as it is.
                    if ((scRetVal == 2 && !(m_FinalValidation)))
                    {
                        objShape.m_ShapeException = null;
                    }
                    else if (m_FinalValidation && scRetVal == 0)
                    {
                        objShape.m_ShapeException = null;
                    }
                    else if (m_FinalValidation && scRetVal == 2)
                    {
                        throw new RuleViolatedException(objShape.m_ShapeException.ExcepMsg);
                    }
                    return true;
                }
                return returnResult;
            }
            else
            {
                return true;
            }
        }
        /**
        * FUNCTION: SlopingHookWitnessIndices
        * PURPOSE: This function seeks out the witnesses which reference sloping hk bars in hor/ver equations
        * PARAMETERS: 
        *  o [in] oShape: instance of the whole shape... used to iterate to the rules (mainly) contained in the shape.
        *  sHkAng: angle of the hook (ex. "100", "135", "180")... this is variable based on the different sloping hook types.
        *  sHypLN: Hypotenuse leg name - the name of the component which is being controlled by this solver.
        *  iHorAngHkInd [out] - variable where the witness which reference hk bars with horizontal dims is stored
        *  iVerAngHkInd [out] - same as above but for vertical Hk bars.
        **/
        private void SlopingHookWitnessIndices(Shape oShape, string sHkAng, string sHypLN, ref int iHorAngHkInd, ref int iVerAngHkInd){
            // Every rule is compared, so when several match, the last one wins; without a match
            // the outputs keep their incoming values. For example, sHkAng "135" and sHypLN "C"
            // match the equation "HOR135HK(DIM[C])" in any case.
            int i = 0;
            int iLastRule = oShape.Rules.Count() - 1;
            for (i = 0; i <= iLastRule; i += 1)
            {
                string currentRuleEq = Microsoft.VisualBasic.Strings.UCase(welvaLix.PC.Framework.Utilities.vTStr(oShape.Rules[i].Equation));
                if (String.CompareOrdinal(currentRuleEq, Microsoft.VisualBasic.Strings.UCase(String.Concat("Hor", sHkAng, "Hk(Dim[",sHypLN,"])"))) == 0)
                {
                    iHorAngHkInd = oShape.Components.IndexOf(oShape.Rules[i].LegName);
                }
                // The vertical form is built the same way, so "VER135HK(DIM[C])" sets iVerAngHkInd
                // to the index of that rule's leg.
                if (String.CompareOrdinal(Microsoft.VisualBasic.Strings.UCase(oShape.Rules[i].Equation), Microsoft.VisualBasic.Strings.UCase(String.Concat("Ver", sHkAng, "Hk(Dim[", sHypLN, "])"))) == 0)
                {
                    iVerAngHkInd = oShape.Components.IndexOf(oShape.Rules[i].LegName);
                }
            }
        }
       

    }
}

/*
 * Applies a shape's rules to its legs, filling in lengths the program is allowed to compute and
 * checking lengths the user typed. Every method works on the shared objShape: it reads each rule's
 * leg name and equation text from Rules and writes Length and KeyIn on Components, whose positions
 * are found by leg name. A KeyIn of exactly "+" or "=" marks a leg that may take a computed
 * length, while other non-empty KeyIn values are checked instead. The radial, U-bar and T3
 * handlers take the reference leg name from the "[...]" part of a rule equation and pass component
 * indexes to calculation helpers that report failure as 2. m_FinalValidation decides how hard such
 * failures are treated. ProcessFormulaRule goes through SolveEquation, which depends on
 * ValidateExpressionString leaving ShapeExpression and welvaLixStack ready for SolveExpression.
 */
namespace welvaLix.PC.Shape.Validation
{
    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.CompilerServices;
    using welvaLix.Framework.Localization;
    using welvaLix.PC.Common;
    using welvaLix.PC.Common.BarSize.Collections;
    using welvaLix.PC.Framework;
    using welvaLix.PC.MiscFunctions;
    using welvaLix.PC.Shape;
    using welvaLix.PC.Shape.Collections;
    using Convert = welvaLix.PC.MiscFunctions.Convert;
    using System;
    using System.Linq;

    public partial class welvaLixShapeValidation
    {
        /// <summary>
        /// Fills the missing legs of a sloping hook from two known values among the horizontal,
        /// vertical and hypotenuse legs, the two hook legs and the angle. The pairs are tried in a
        /// fixed order and only the first pair with both values positive is used. For example, when
        /// Hyp and HorHk are both set, Hor and Ver are not used as inputs even if they are
        /// positive. Each computed value is then written back as an int, but only where that leg's
        /// key-in allows it.
        /// </summary>
        private void CalculateSlopingHookMissingValues(SlopingHookType SlopeHookType, double dPinDiam, double dBarDiam, double dAngle, string sAngleKeyIn, ref string sHorKeyIn, ref string sVerKeyIn, ref string sHypKeyIn, ref string sHorHkKeyIn, ref string sVerHkKeyIn, ref int iHorLength, ref int iVerLength, ref int iHypLength, ref int iHorHkLength, ref int iVerHkLength)
        {
            // iA to iE hold the computed HorHk, VerHk, Hor, Hyp and Ver values, in that order,
            // matching the write-back below. Each starts at 0; a value no helper fills stays 0 and
            // is never written back, so the caller's input length is kept.
            double iA;
            double iB;
            double iC;
            double iD = 0.0;
            iC = 0.0;
            double iE = 0.0;
            iA = 0.0;
            iB = 0.0;
            // Each branch passes by ref only the locals for legs that are not inputs. For example,
            // Hyp and HorHk yield iC (Hor), iB (VerHk) and iE (Ver), while iD stays 0 so the given
            // Hyp is not overwritten.
            if ((iHypLength > 0) && (iHorHkLength > 0))
            {
                CalculateSlopingHookCalcFromHypAndHorHk(iHypLength, iHorHkLength, ref iC, ref iB, ref iE, dBarDiam, dPinDiam, SlopeHookType);
            }
            else if ((iHypLength > 0) && (iHorLength > 0))
            {
                CalculateSlopingHookCalcFromHypAndHor(iHypLength, iHorLength, ref iA, ref iB, ref iE, dBarDiam, dPinDiam, SlopeHookType);
            }
            else if ((iHypLength > 0) && (iVerHkLength > 0))
            {
                CalculateSlopingHookCalcFromHypAndVerHk(iHypLength, iVerHkLength, ref iC, ref iE, ref iA, dBarDiam, dPinDiam, SlopeHookType);
            }
            else if ((iHypLength > 0) && (iVerLength > 0))
            {
                CalculateSlopingHookCalcFromHypAndVer(iHypLength, iVerLength, ref iC, ref iB, ref iA, dBarDiam, dPinDiam, SlopeHookType);
            }
            else if ((iHypLength > 0) && (dAngle > 0.0))
            {
                CalculateSlopingHookCalcFromHypAndAng(iHypLength, dAngle, ref iA, ref iC, ref iB, ref iE, dBarDiam, dPinDiam, SlopeHookType);
            }
            else if ((iHorHkLength > 0) && (iVerHkLength > 0))
            {
                CalculateSlopingHookCalcFromHorHkAndVerHk(iHorHkLength, iVerHkLength, ref iC, ref iD, ref iE, dBarDiam, dPinDiam, SlopeHookType);
            }
            else if ((iHorHkLength > 0) && (dAngle > 0.0))
            {
                CalculateSlopingHookCalcFromHorHkAndAng(iHorHkLength, dAngle, ref iD, ref iC, ref iB, ref iE, dBarDiam, dPinDiam, SlopeHookType);
            }
            else if ((iHorLength > 0) && (iVerLength > 0))
            {
                CalculateSlopingHookCalcFromHorAndVer(iHorLength, iVerLength, ref iD, ref iB, ref iA, dBarDiam, dPinDiam, SlopeHookType);
            }
            else if ((iHorLength > 0) && (dAngle > 0.0))
            {
                CalculateSlopingHookCalcFromHorAndAng(iHorLength, dAngle, ref iA, ref iD, ref iB, ref iE, dBarDiam, dPinDiam, SlopeHookType);
            }
            else if ((iVerHkLength > 0) && (dAngle > 0.0))
            {
                CalculateSlopingHookCalcFromVerHkAndAng(iVerHkLength, dAngle, ref iA, ref iC, ref iD, ref iE, dBarDiam, dPinDiam, SlopeHookType);
            }
            else if ((iVerLength > 0) && (dAngle > 0.0))
            {
                CalculateSlopingHookCalcFromVerAndAng(iVerLength, dAngle, ref iA, ref iC, ref iB, ref iD, dBarDiam, dPinDiam, SlopeHookType);
            }
            // An empty key-in is turned into "+" so the leg counts as computable in the checks
            // below; because the strings are ref parameters, the caller sees "+" as well.
            if (StringType.StrCmp(sHorKeyIn, "", false) == 0)
            {
                sHorKeyIn = "+";
            }
            if (StringType.StrCmp(sVerKeyIn, "", false) == 0)
            {
                sVerKeyIn = "+";
            }
            if (StringType.StrCmp(sHypKeyIn, "", false) == 0)
            {
                sHypKeyIn = "+";
            }
            if (StringType.StrCmp(sHorHkKeyIn, "", false) == 0)
            {
                sHorHkKeyIn = "+";
            }
            if (StringType.StrCmp(sVerHkKeyIn, "", false) == 0)
            {
                sVerHkKeyIn = "+";
            }
            // Under VB Like, "[+=]" matches a string of exactly one character, either "+" or "=".
            // Together with angle-type key-ins, this decides which legs may take a computed value;
            // a leg with any other key-in keeps its entered length.
            if ((LikeOperator.LikeString(sHorKeyIn, "[+=]", CompareMethod.Binary) | IsAngleTypeKeyIn(sHorKeyIn)) && (iC > 0.0))
            {
                // The computed double goes through Convert.SymArith with 1.0 and then
                // Utilities.vInt to become a whole length. The "> 0.0" test above keeps a zero or
                // negative result from replacing the input.
                iHorLength = Utilities.vInt(Convert.SymArith(iC, 1.0));
            }
            if ((LikeOperator.LikeString(sVerKeyIn, "[+=]", CompareMethod.Binary) | IsAngleTypeKeyIn(sVerKeyIn)) && (iE > 0.0))
            {
                iVerLength = Utilities.vInt(Convert.SymArith(iE, 1.0));
            }
            if ((LikeOperator.LikeString(sHypKeyIn, "[+=]", CompareMethod.Binary) | IsAngleTypeKeyIn(sHypKeyIn)) && (iD > 0.0))
            {
                iHypLength = Utilities.vInt(Convert.SymArith(iD, 1.0));
            }
            if ((LikeOperator.LikeString(sHorHkKeyIn, "[+=]", CompareMethod.Binary) | IsAngleTypeKeyIn(sHorHkKeyIn)) && (iA > 0.0))
            {
                iHorHkLength = Utilities.vInt(Convert.SymArith(iA, 1.0));
            }
            if ((LikeOperator.LikeString(sVerHkKeyIn, "[+=]", CompareMethod.Binary) | IsAngleTypeKeyIn(sVerHkKeyIn)) && (iB > 0.0))
            {
                iVerHkLength = Utilities.vInt(Convert.SymArith(iB, 1.0));
            }
        }

        /// <summary>
        /// Handles a radius, chord-length or chord-height rule. It finds the reference leg named in
        /// the rule, locates the legs whose rules compute the other two radial quantities of that
        /// same reference leg, and passes all these component indexes to
        /// ProcessRadialRuleCalculations. It returns true unless it throws.
        /// </summary>
        private bool ProcessRadialRule(int iIndex, int iSzKey, string sUML, string sCurLeg, BarMarkInformation uBMI, int BldgCode, int LapTableKey)
        {
            bool bChrdHgt = false;
            bool bChrdLen = false;
            bool bRad = false;
            string preMessage = "";
            int iRadIndex = -1;
            int iRefLegIndex = -1;
            int iCrdHgtIndex = -1;
            int iCrdLenIndex = -1;
            int iSolvedIndex = -1;
            int iSolvedIndexPair = -1;
            int iResult;
            string sRefLeg = "";
            string sEq = "";
            string sEqPair = "";
            string sSolvedEq = "";
            string sSolvedEqPair = "";
            // Only one flag is set, from the leg being processed. It decides which two of Rad,
            // ChrdLen and ChrdHgt are searched for in the other rules.
            if (StringType.StrCmp(sCurLeg, "RAD", false) == 0)
            {
                bRad = true;
            }
            else if (StringType.StrCmp(sCurLeg, "CHRDLEN", false) == 0)
            {
                bChrdLen = true;
            }
            else if (StringType.StrCmp(sCurLeg, "CHRDHGT", false) == 0)
            {
                bChrdHgt = true;
            }
            // The reference leg is the text between the first "[" and the next "]". For
            // "Rad(Dim[A])", "[" is at 1-based position 8, so Substring(8) gives "A])"; "]" is
            // then at 2, and Substring(0, 1) gives "A".
            sRefLeg = objShape.Rules.get_Item(iIndex).Equation;
            int index = Strings.InStr(sRefLeg, "[", CompareMethod.Binary);
            if (index > 0)
            {
                // InStr returns a 1-based position, so using it as a 0-based start skips the "["
                // itself.
                sRefLeg = sRefLeg.Substring(index);
                index = Strings.InStr(sRefLeg, "]", CompareMethod.Binary);
                if (index > 0)
                {
                    sRefLeg = sRefLeg.Substring(0, index - 1);
                }
                else
                {
                    // Without a closing "]" the rule has no reference leg and is treated as
                    // satisfied.
                    return true;
                }
            }
            else
            {
                // An equation with no "[" is likewise treated as satisfied.
                return true;
            }
            if (StringType.StrCmp(sRefLeg, "", false) != 0)
            {
                iRefLegIndex = objShape.Components.IndexOf(sRefLeg);
            }
            if (bRad)
            {
                iRadIndex = objShape.Components.IndexOf(objShape.Rules.get_Item(iIndex).LegName);
            }
            else if (bChrdLen)
            {
                iCrdLenIndex = objShape.Components.IndexOf(objShape.Rules.get_Item(iIndex).LegName);
            }
            else if (bChrdHgt)
            {
                iCrdHgtIndex = objShape.Components.IndexOf(objShape.Rules.get_Item(iIndex).LegName);
            }
            // The two radial quantities other than the current one become equation texts: the
            // first goes to sEq and the second to sEqPair. For sCurLeg "RAD" and reference "A",
            // this gives sEq "ChrdLen(Dim[A])" and sEqPair "ChrdHgt(Dim[A])". sEq is still empty
            // here, so this first check always fills sEq.
            if (!bRad)
            {
                if (StringType.StrCmp(Strings.Trim(sEq), "", false) == 0)
                {
                    sEq = "Rad(Dim[" + sRefLeg + "])";
                }
                else
                {
                    sEqPair = "Rad(Dim[" + sRefLeg + "])";
                }
            }
            if (!bChrdLen)
            {
                if (StringType.StrCmp(Strings.Trim(sEq), "", false) == 0)
                {
                    sEq = "ChrdLen(Dim[" + sRefLeg + "])";
                }
                else
                {
                    sEqPair = "ChrdLen(Dim[" + sRefLeg + "])";
                }
            }
            if (!bChrdHgt)
            {
                if (StringType.StrCmp(Strings.Trim(sEq), "", false) == 0)
                {
                    sEq = "ChrdHgt(Dim[" + sRefLeg + "])";
                }
                else
                {
                    sEqPair = "ChrdHgt(Dim[" + sRefLeg + "])";
                }
            }
            // Finds the rules whose equations equal sEq or sEqPair, ignoring case, and keeps their
            // leg names. The scan stops once both are found; until then, a later match replaces an
            // earlier one.
            int iLastRule = objShape.Rules.Count() - 1;
            for (int i = 0; i <= iLastRule; i++)
            {
                if (StringType.StrCmp(Strings.UCase(Utilities.vTStr(objShape.Rules.get_Item(i).Equation)), Strings.UCase(Utilities.vTStr(sEq)), false) == 0)
                {
                    sSolvedEq = objShape.Rules.get_Item(i).LegName;
                    if ((StringType.StrCmp(sSolvedEq, "", false) != 0) && (StringType.StrCmp(sSolvedEqPair, "", false) != 0))
                    {
                        break;
                    }
                }
                if (StringType.StrCmp(Strings.UCase(Utilities.vTStr(objShape.Rules.get_Item(i).Equation)), Strings.UCase(Utilities.vTStr(sEqPair)), false) == 0)
                {
                    sSolvedEqPair = objShape.Rules.get_Item(i).LegName;
                    if ((StringType.StrCmp(sSolvedEq, "", false) != 0) && (StringType.StrCmp(sSolvedEqPair, "", false) != 0))
                    {
                        break;
                    }
                }
            }
            // These legs compute the other two quantities. Below, each is put into the radius,
            // chord-length or chord-height slot according to the function name in its equation
            // text; the current leg's own slot was already set from its rule.
            iSolvedIndex = objShape.Components.IndexOf(sSolvedEq);
            iSolvedIndexPair = objShape.Components.IndexOf(sSolvedEqPair);
            // "RAD" is tested first, and neither "CHRDHGT" nor "CHRDLEN" contains "RAD", so this
            // order does not put them in the wrong slot.
            if (Strings.InStr(Strings.UCase(Strings.Trim(sEq)), "RAD", CompareMethod.Binary) > 0)
            {
                iRadIndex = iSolvedIndex;
            }
            else if (Strings.InStr(Strings.UCase(Strings.Trim(sEq)), "CHRDHGT", CompareMethod.Binary) > 0)
            {
                iCrdHgtIndex = iSolvedIndex;
            }
            else if (Strings.InStr(Strings.UCase(Strings.Trim(sEq)), "CHRDLEN", CompareMethod.Binary) > 0)
            {
                iCrdLenIndex = iSolvedIndex;
            }
            if (Strings.InStr(Strings.UCase(Strings.Trim(sEqPair)), "RAD", CompareMethod.Binary) > 0)
            {
                iRadIndex = iSolvedIndexPair;
            }
            else if (Strings.InStr(Strings.UCase(Strings.LTrim(sEqPair)), "CHRDHGT", CompareMethod.Binary) > 0)
            {
                iCrdHgtIndex = iSolvedIndexPair;
            }
            else if (Strings.InStr(Strings.UCase(Strings.Trim(sEqPair)), "CHRDLEN", CompareMethod.Binary) > 0)
            {
                iCrdLenIndex = iSolvedIndexPair;
            }
            // The first attempt passes false as the last argument, and any exception it raises is
            // turned into the failure code 2.
            try
            {
                iResult = ProcessRadialRuleCalculations(ref objShape, iRefLegIndex, iRadIndex, iCrdLenIndex, iCrdHgtIndex, sUML, BarSizeData.IndexOfBarSizeKey(uBMI.BarSzKey).ActDia, false);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                iResult = 2;
                ProjectData.ClearProjectError();
            }
            // In final validation, a failure gets one more attempt with true as the last argument.
            // If that also returns 2, a RuleViolatedException is thrown and its message is stored
            // on objShape. Exceptions from this second call are not caught here.
            while ((iResult == 2) && m_FinalValidation)
            {
                iResult = ProcessRadialRuleCalculations(ref objShape, iRefLegIndex, iRadIndex, iCrdLenIndex, iCrdHgtIndex, sUML, BarSizeData.IndexOfBarSizeKey(uBMI.BarSzKey).ActDia, true);
                if (iResult == 2)
                {
                    RuleViolatedException ex;
                    if (m_Local != null)
                    {
                        preMessage = m_Local.GetLocalMessage(0x10f3, "", "", "", "", "", "");
                    }
                    else
                    {
                        preMessage = "Radial length dimensions are incorrect.";
                    }
                    ex = new RuleViolatedException(preMessage);
                    objShape.m_ShapeException = new ShapeException(ex.Message);
                    throw ex;
                }
            }
            // Outside final validation, a failed calculation is tolerated and any shape exception
            // stored on objShape is cleared.
            if ((iResult == 2) && !m_FinalValidation)
            {
                objShape.m_ShapeException = null;
            }
            return true;
        }

        /// <summary>
        /// Handles a U-bar rule. It locates the legs whose rules mention UDIA, UHGTSHRT and UHGTLNG
        /// and the reference leg of the UDIA rule, then runs ProcessUBarRuleCalculations on those
        /// component indexes.
        /// </summary>
        private bool ProcessUBarRule(int iIndex, int iSzKey, string sUML, string sCurLeg, BarMarkInformation uBMI, int BldgCode, int LapTableKey)
        {
            int iUIndex = 0;
            int iUruleIndex = 0;
            int iUHghtShIndex = 0;
            int iUHghtLgIndex = 0;
            int iUdiaRefLeg;
            int iLastRule = objShape.Rules.Count() - 1;
            // Matching looks for a substring in the upper-cased equation, and the last matching
            // rule wins. Each index starts at 0, so when no rule matches, rule 0 and component 0
            // are used.
            for (int i = 0; i <= iLastRule; i++)
            {
                string equation = objShape.Rules.get_Item(i).Equation;
                if (Strings.InStr(Strings.UCase(equation), "UDIA", CompareMethod.Binary) > 0)
                {
                    iUIndex = objShape.Components.IndexOf(objShape.Rules.get_Item(i).LegName);
                    iUruleIndex = i;
                }
                if (Strings.InStr(Strings.UCase(equation), "UHGTSHRT", CompareMethod.Binary) > 0)
                {
                    iUHghtShIndex = objShape.Components.IndexOf(objShape.Rules.get_Item(i).LegName);
                }
                if (Strings.InStr(Strings.UCase(equation), "UHGTLNG", CompareMethod.Binary) > 0)
                {
                    iUHghtLgIndex = objShape.Components.IndexOf(objShape.Rules.get_Item(i).LegName);
                }
            }
            string sUEquation = objShape.Rules.get_Item(iUruleIndex).Equation;
            // The "[" position, being 1-based, is used as the 0-based start of the name, and the
            // length is the gap between the brackets. For "UDia(Dim[B])", the brackets are at 9
            // and 11, which gives Substring(9, 1) = "B".
            int iStart = Strings.InStr(sUEquation, "[", CompareMethod.Binary);
            int iLength = (Strings.InStr(sUEquation, "]", CompareMethod.Binary) - iStart) - 1;
            iUdiaRefLeg = objShape.Components.IndexOf(sUEquation.Substring(iStart, iLength));
            int iResult = -1;
            try
            {
                iResult = ProcessUBarRuleCalculations(ref objShape, iUIndex, iUHghtShIndex, iUHghtLgIndex, iUdiaRefLeg, sUML, uBMI);
            }
            catch (RuleViolatedException ex)
            {
                // Only RuleViolatedException is caught; other exceptions from the calculation
                // reach the caller. Whenever the method does not throw, it returns true.
                ProjectData.SetProjectError(ex);
                iResult = 2;
                ProjectData.ClearProjectError();
            }
            // Outside final validation, any shape exception the calculation stored on objShape is
            // cleared.
            if (!m_FinalValidation)
            {
                objShape.m_ShapeException = null;
            }
            return true;
        }

        /// <summary>
        /// Handles a T3 bar rule. It finds the legs whose rules mention T3DIA and T3LAP, reads the
        /// reference leg from the T3DIA rule and runs ProcessT3BarRuleCalculations on them. bResult
        /// is never set, so the method returns false.
        /// </summary>
        private bool ProcessT3BarRule(int iIndex, int iSzKey, string sUML, string sCurLeg, BarMarkInformation uBMI, int BldgCode, int LapTableKey)
        {
            bool bResult = false;
            int iT3Index = 0;
            int iT3LapIndex = 0;
            int iRuleT3Index = 0;
            int iLastRule = objShape.Rules.Count() - 1;
            for (int i = 0; i <= iLastRule; i++)
            {
                string equation = objShape.Rules.get_Item(i).Equation;
                if (Strings.InStr(Strings.UCase(equation), "T3DIA", CompareMethod.Binary) > 0)
                {
                    iT3Index = objShape.Components.IndexOf(objShape.Rules.get_Item(i).LegName);
                    iRuleT3Index = i;
                }
                if (Strings.InStr(Strings.UCase(equation), "T3LAP", CompareMethod.Binary) > 0)
                {
                    iT3LapIndex = objShape.Components.IndexOf(objShape.Rules.get_Item(i).LegName);
                }
            }
            string str = objShape.Rules.get_Item(iRuleT3Index).Equation;
            int iClosePos = Strings.InStr(str, "]", CompareMethod.Binary);
            // The name starts at the fixed 0-based offset 10, after a 10-character prefix such as
            // "T3Dia(Dim[". Its length is the 1-based "]" position minus 11, so "T3Dia(Dim[C])"
            // with "]" at 12 gives Substring(10, 1) = "C".
            int legInd = objShape.Components.IndexOf(str.Substring(10, iClosePos - 11));
            int iResult = ProcessT3BarRuleCalculations(ref objShape, iT3Index, iT3LapIndex, legInd, sUML, uBMI);
            // In final validation, the same call is repeated with unchanged arguments for as long
            // as it returns 2. Outside final validation, a failure is left as is and nothing is
            // thrown here.
            while ((iResult == 2) & m_FinalValidation)
            {
                iResult = ProcessT3BarRuleCalculations(ref objShape, iT3Index, iT3LapIndex, legInd, sUML, uBMI);
            }
            return bResult;
        }

        /// <summary>
        /// Solves the formula rule at iIndex and applies the result to its leg. A leg marked "+" or
        /// "=", or a blank required leg, takes the computed length. Any other non-empty entry
        /// except "0" must match the computed length as displayed, or a RuleViolatedException is
        /// thrown. Argument and arithmetic exceptions make it return false.
        /// </summary>
        protected internal bool ProcessFormulaRule(int iIndex, int iSzKey, string sUML, BarMarkInformation uBMI, int BldgCodeKey, int LapTableKey)
        {
            bool bResult = false;
            int iLength = 0;
            RuleViolatedException ex2;
            int legInd = -1;
            try
            {
                legInd = objShape.Components.IndexOf(objShape.Rules.get_Item(iIndex).LegName);
                string displayLength;
                string equation = objShape.Rules.get_Item(iIndex).FormattedEquation;
                // SolveEquation returns 0 both for an equation it could not solve and for a real
                // result of 0, so both are handled the same way below.
                iLength = Utilities.vInt(Convert.SymArith(SolveEquation(equation, iSzKey, sUML, uBMI, BldgCodeKey, LapTableKey), 1.0));
                if (LikeOperator.LikeString(objShape.Components[legInd].KeyIn, "[+=]", CompareMethod.Binary) || ((Operators.CompareString(objShape.Components[legInd].KeyIn, "", false) == 0) & objShape.Components[legInd].IsRequired))
                {
                    if (iLength > 0)
                    {
                        // A non-positive result leaves the leg's existing Length unchanged.
                        objShape.Components[legInd].Length = iLength;
                    }
                    // KeyIn becomes "+" when a blank leg got a non-zero result, or when the leg is
                    // required but not displayed, or is not enabled on screen. On later calls such
                    // a leg then takes the first branch.
                    if (((Operators.CompareString(objShape.Components[legInd].KeyIn, "", false) == 0) & (iLength != 0)) || ((objShape.Components[legInd].IsRequired & !objShape.Components[legInd].DspOnScrn) | !objShape.Components[legInd].EnabOnScrn))
                    {
                        objShape.Components[legInd].KeyIn = "+";
                    }
                    bResult = true;
                }
                else if ((Operators.CompareString(objShape.Components[legInd].KeyIn, "", false) != 0) & (Operators.CompareString(objShape.Components[legInd].KeyIn.Trim(), "0", false) != 0))
                {
                    // The user's entry is checked at display precision. The computed length is
                    // formatted with the leg's DimType and compared with the leg's current display
                    // text; if the two match, the entry is accepted and Length is replaced by the
                    // computed iLength.
                    displayLength = ConvertLengthToDisplayString(iLength, sUML, objShape.Components[legInd].DimType);
                    if (Operators.CompareString(displayLength, objShape.Components[legInd].get_DisplayLength(false), false) == 0)
                    {
                        objShape.Components[legInd].Length = iLength;
                    }
                    else
                    {
                        if (m_Local != null)
                        {
                            ex2 = new RuleViolatedException(m_Local.GetLocalMessage(0x1153, objShape.Components[legInd].LegName, "", "", "", "", ""), ShapeReturnCode.GeneralFailure);
                        }
                        else
                        {
                            ex2 = new RuleViolatedException("The " + objShape.Components[legInd].LegName + " leg dimension you entered is too long/short based on other related dimensions in the shape. Enter a new value or key in a '+'.", ShapeReturnCode.GeneralFailure);
                        }
                        // The message is stored on objShape before throwing. RuleViolatedException
                        // is not among the exceptions caught below, so it reaches the caller.
                        objShape.m_ShapeException = new ShapeException(ex2.Message);
                        throw ex2;
                    }
                    bResult = true;
                }
                else if ((Utilities.vInt(iLength) == 0) & !m_FinalValidation)
                {
                    // A blank optional leg or a "0" entry passes only when the rule gave 0 outside
                    // final validation; otherwise bResult stays false.
                    bResult = true;
                }
            }
            catch (ArgumentNullException ex)
            {
                // Argument and arithmetic exceptions raised in the try block end the method with
                // false instead of propagating.
                ProjectData.SetProjectError(ex);
                bResult = false;
                ProjectData.ClearProjectError();
            }
            catch (ArgumentOutOfRangeException ex)
            {
                ProjectData.SetProjectError(ex);
                bResult = false;
                ProjectData.ClearProjectError();
            }
            catch (ArithmeticException ex)
            {
                ProjectData.SetProjectError(ex);
                bResult = false;
                ProjectData.ClearProjectError();
            }
            return bResult;
        }

        /// <summary>
        /// Returns 0 when the expression fails validation, solves to 0, or raises an argument or
        /// arithmetic error, so callers cannot tell "unsolved" from an error. Rule violations are
        /// rethrown. sEq is only validated; the solve itself works on the parsed ShapeExpression
        /// and welvaLixStack fields that validation leaves.
        /// </summary>
        private double SolveEquation(string sEq, int iSzKey, string sUML, BarMarkInformation uBMI, int BldgCodeKey, int LapTableKey)
        {
            double dResult = 0.0;
            try
            {
                double dSolved;
                if (ValidateExpressionString(sEq))
                {
                    dSolved = SolveExpression(ref welvaLixStack, ref ShapeExpression, uBMI, sUML, BldgCodeKey, LapTableKey);
                    if (dSolved != 0.0)
                    {
                        dResult = dSolved;
                    }
                }
            }
            catch (ArgumentNullException ex)
            {
                ProjectData.SetProjectError(ex);
                dResult = 0.0;
                ProjectData.ClearProjectError();
            }
            catch (ArgumentOutOfRangeException ex)
            {
                ProjectData.SetProjectError(ex);
                dResult = 0.0;
                ProjectData.ClearProjectError();
            }
            catch (ArithmeticException ex)
            {
                ProjectData.SetProjectError(ex);
                dResult = 0.0;
                ProjectData.ClearProjectError();
            }
            catch (RuleViolatedException ex)
            {
                // A rule violation from SolveExpression is passed on, and because
                // ProcessFormulaRule does not catch this type either, it reaches that method's
                // caller.
                ProjectData.SetProjectError(ex);
                throw ex;
            }
            return dResult;
        }
    }
}

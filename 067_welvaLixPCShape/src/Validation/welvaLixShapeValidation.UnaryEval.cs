/*
 * Checks one operand of a single-operand operator in a stack-based shape-rule expression. The
 * method pops the operand, picks a test by the operator character, and pushes one result back onto
 * the same stack. A passing test pushes "1". A failing test pushes the Chr(255) marker, except the
 * Chr(243) operator, which pushes "0". Tests check for a literal "1", check a Chr(170)-prefixed
 * name with ValidateLegNameAndType, check numeric ranges, or search objShape.Rules for equations
 * tied to the expression's operand. When the marker is pushed, SelectErrorToThrow is called with
 * the operator and the leg-check flag.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

using System;
using System.Collections;
using System.Linq;
using welvaLix.PC.Framework;


namespace welvaLix.PC.Shape.Validation
{
    public partial class welvaLixShapeValidation
    {
        /// <summary>
        /// op1 and answer are ref so the caller gets both the popped operand and the pushed result;
        /// m_Stack must hold at least one item, because the Pop runs before the try block and its
        /// failure is not caught here.
        /// </summary>
        private void EvalParametersEqual1(Stack m_Stack, string sOperator, Expression clsExp, ref string op1, ref string answer)
        {
            // Starts true and changes only when ValidateLegNameAndType's result is stored, so
            // branches with no stored leg check pass true to SelectErrorToThrow; the
            // Chr(237)/Chr(238) branch tests the call directly and never stores it.
            bool bIsLegNameBelongsToTheShape = true;


            // Loop counters are declared once and reused by the rule searches in several branches.
            int i = 0;
            bool isMatchFound = false;

            int j = 0;
            bool isMatchFound1 = false;

            op1 = Conversions.ToString(m_Stack.Pop());
            try
            {
                // Every branch leaves this failure marker in place unless its test passes, so
                // unknown operators (the default case) end as failures too.
                answer = Strings.Chr(255).ToString();
                switch (sOperator)
                {
                    case var @case when @case == Strings.Chr(171).ToString():
                    case var case1 when case1 == Strings.Chr(172).ToString():
                    case var case2 when case2 == Strings.Chr(184).ToString():
                        {
                            // A literal "1" operand is accepted without any leg check.
                            if (op1 == "1")
                            {
                                answer = "1";
                            }

                            else if (Strings.Left(op1, 1) == Strings.Chr(170).ToString())
                            {
                                // Strings.Mid(s, 2, Len - 1) drops the first character, so
                                // Chr(170)+"A" becomes "A"; the expression operand's first
                                // character is removed the same way before both go to
                                // ValidateLegNameAndType with an empty mode.
                                bIsLegNameBelongsToTheShape = ValidateLegNameAndType(Strings.Mid(op1, 2, Strings.Len(op1) - 1), "", Strings.Mid(clsExp.Operand, 2, Strings.Len(clsExp.Operand) - 1), "");
                                if (bIsLegNameBelongsToTheShape == true)
                                {
                                    answer = "1";
                                }
                            }
                        }

                        break;
                    case var @case when @case == Strings.Chr(174).ToString():
                    case var case1 when case1 == Strings.Chr(175).ToString():
                        {
                            if (Strings.Left(op1, 1) == Strings.Chr(170).ToString())
                            {
                                // Same leg check as above but with ShapeModes.Slope as the mode.
                                bIsLegNameBelongsToTheShape = ValidateLegNameAndType(Strings.Mid(op1, 2, Strings.Len(op1) - 1), ShapeModes.Slope, Strings.Mid(clsExp.Operand, 2, Strings.Len(clsExp.Operand) - 1), "");
                                if (bIsLegNameBelongsToTheShape == true)
                                {
                                    answer = "1";
                                }
                            }
                        }

                        break;
                    case var @case when @case == Strings.Chr(178).ToString():
                        {
                            // First find if there is a rule for the shape which contains 1st dimension

                            isMatchFound = false;

                            for
                            (i = 0;
                            i <= objShape.Rules.Count() - 1; i++)
                            {
                                // Because & binds tighter than |, the two "Hor(Dim["/"Ver(Dim["
                                // prefix tests are grouped by the explicit parentheses before the
                                // &. Mid(eq, 8, Len - 8) takes everything from the "[" up to the
                                // last character, so "Hor(Dim[3])" yields "[3]", which must equal
                                // the last three characters of the operand.
                                if ((Strings.Left(objShape.Rules[i].Equation, 8) == "Hor(Dim[" |
                                    Strings.Left(objShape.Rules[i].Equation, 8) == "Ver(Dim[") &
                                    (Strings.Right(Utilities.vTStr(clsExp.Operand), 3) ==
                                    Strings.Mid(objShape.Rules[i].Equation, 8,
                                    Strings.Len(objShape.Rules[i].Equation) - 8)))
                                {

                                    // Stops at the first matching rule; only whether a match
                                    // exists matters.
                                    isMatchFound = true;
                                    break;
                                }
                            }

                            // Now check whether the lateral is a angle between 1 to 180 or not and matches with shape or not

                            if ((Utilities.vInt(op1) != 0 | Utilities.vInt(op1) == 0 & op1 == "0") & isMatchFound == true)
                            {
                                // Strict bounds: 1 through 179 pass, while 0 and 180 fail.
                                if (Utilities.vInt(op1) > 0 & Utilities.vInt(op1) < 180)
                                {
                                    answer = "1";
                                }
                            }
                        }

                        break;
                    case var @case when @case == Strings.Chr(179).ToString():
                    case var case1 when case1 == Strings.Chr(180).ToString():
                    case var case2 when case2 == Strings.Chr(181).ToString():
                        {
                            if (Strings.Left(op1, 1) == Strings.Chr(170).ToString())
                            {
                                // Same leg check, using ShapeModes.Radius as the mode.
                                bIsLegNameBelongsToTheShape = ValidateLegNameAndType(Strings.Mid(op1, 2, Strings.Len(op1) - 1), ShapeModes.Radius, Strings.Mid(clsExp.Operand, 2, Strings.Len(clsExp.Operand) - 1), "");
                                if (bIsLegNameBelongsToTheShape == true)
                                {
                                    answer = "1";
                                }
                            }
                        }

                        break;
                    case var @case when @case == Strings.Chr(185).ToString():
                        {
                            // The result of IsILen becomes the answer as returned, so only its
                            // exact value decides between success and the marker test below.
                            answer = IsILen(op1, "Eval");
                        }

                        break;
                    case var @case when @case == Strings.Chr(186).ToString():
                    case var case1 when case1 == Strings.Chr(188).ToString():
                    case var case2 when case2 == Strings.Chr(189).ToString():
                    case var case3 when case3 == Strings.Chr(190).ToString():
                    case var case4 when case4 == Strings.Chr(191).ToString():
                    case var case5 when case5 == Strings.Chr(192).ToString():
                    case var case6 when case6 == Strings.Chr(193).ToString():
                    case var case7 when case7 == Strings.Chr(231).ToString():
                    case var case8 when case8 == Strings.Chr(232).ToString():
                    case var case9 when case9 == Strings.Chr(233).ToString():
                        {
                            if (op1 == "1")
                            {
                                answer = "1";
                            }

                            else if (Strings.Left(op1, 1) == Strings.Chr(170).ToString())
                            {
                                // Three ways to pass: a literal "1", a Chr(170)-prefixed name
                                // accepted by the leg check, or a numeric value under the same
                                // vInt/"0" rule used elsewhere.
                                bIsLegNameBelongsToTheShape = ValidateLegNameAndType(Strings.Mid(op1, 2, Strings.Len(op1) - 1), "", Strings.Mid(clsExp.Operand, 2, Strings.Len(clsExp.Operand) - 1), "");
                                if (bIsLegNameBelongsToTheShape == true)
                                {
                                    answer = "1";
                                }
                            }

                            else if (Utilities.vInt(op1) != 0 | Utilities.vInt(op1) == 0 & op1 == "0")
                            {
                                answer = "1";
                            }
                        }

                        break;
                    case var @case when @case == Strings.Chr(197).ToString():
                        {
                            // Empty input is skipped before conversion; otherwise vDbl must give a
                            // value strictly above zero.
                            if (!string.IsNullOrEmpty(op1))
                            {
                                if (Utilities.vDbl(op1) > 0)
                                {
                                    answer = "1";
                                }
                            }
                        }

                        break;
                    case var @case when @case == Strings.Chr(209).ToString():
                        {
                            // Needs a strictly positive integer from vInt, so "0" and negative
                            // values fail.
                            if (Utilities.vInt(op1) > 0)
                            {
                                answer = "1";
                            }
                        }

                        break;
                    case var @case when @case == Strings.Chr(213).ToString():
                    case var case1 when case1 == Strings.Chr(214).ToString():
                    case var case2 when case2 == Strings.Chr(215).ToString():
                    case var case3 when case3 == Strings.Chr(217).ToString():
                    case var case4 when case4 == Strings.Chr(218).ToString():
                    case var case5 when case5 == Strings.Chr(219).ToString():
                    case var case6 when case6 == Strings.Chr(220).ToString():
                    case var case7 when case7 == Strings.Chr(221).ToString():
                    case var case8 when case8 == Strings.Chr(222).ToString():
                    case var case9 when case9 == Strings.Chr(223).ToString():
                    case var case10 when case10 == Strings.Chr(224).ToString():
                    case var case11 when case11 == Strings.Chr(225).ToString():
                    case var case12 when case12 == Strings.Chr(226).ToString():
                    case var case13 when case13 == Strings.Chr(227).ToString():
                    case var case14 when case14 == Strings.Chr(228).ToString():
                    case var case15 when case15 == Strings.Chr(229).ToString():
                        {
                            if (Strings.Left(op1, 1) == Strings.Chr(170).ToString())
                            {
                                // Leg check only, with no mode; a literal "1" or a number is not
                                // accepted here.
                                bIsLegNameBelongsToTheShape = ValidateLegNameAndType(Strings.Mid(op1, 2, Strings.Len(op1) - 1), "", Strings.Mid(clsExp.Operand, 2, Strings.Len(clsExp.Operand) - 1), "");
                                if (bIsLegNameBelongsToTheShape == true)
                                {
                                    answer = "1";
                                }
                            }
                        }

                        break;
                    case var @case when @case == Strings.Chr(237).ToString():
                    case var case1 when case1 == Strings.Chr(238).ToString():
                        {
                            if (Strings.Left(op1, 1) == Strings.Chr(170).ToString())
                            {
                                // The leg check must pass with ShapeModes.Slope before the
                                // slope-specific tests run; if it fails, the marker stays.
                                if (ValidateLegNameAndType(Strings.Mid(op1, 2, Strings.Len(op1) - 1), ShapeModes.Slope, Strings.Mid(clsExp.Operand, 2, Strings.Len(clsExp.Operand) - 1), ""))
                                {
                                    // Takes the text between the first "[" and the first "]", so
                                    // Chr(170)+"Dim[4]" gives InStr positions 5 and 7 and Mid(op1,
                                    // 6, 1) = "4".
                                    string sDimNum = Strings.Mid(op1, Strings.InStr(op1, "[") + 1, Strings.InStr(op1, "]") - Strings.InStr(op1, "[") - 1);

                                    // The non-short-circuit & means SlopeMatchingLeg is called for
                                    // either operator, even when the operator comparison is false.
                                    bool bHorMatch = sOperator == Strings.Chr(237).ToString() & SlopeMatchingLeg("Hor(Dim[" + sDimNum + "])");
                                    // sAngle and iHookIndex go to SlopingHookAdjHook by ref, so
                                    // they are set to the same starting values before each call.
                                    string sAngle = "180";
                                    int iHookIndex = -1;
                                    // SlopingHookAdjHook also runs even when bHorMatch is false,
                                    // because & does not short-circuit.
                                    if (bHorMatch & SlopingHookAdjHook(sDimNum, ref sAngle, ref iHookIndex))
                                    {
                                        answer = "1";
                                    }
                                    else
                                    {
                                        // Second attempt with the vertical form, reached when the
                                        // horizontal attempt did not succeed.
                                        bool bVerMatch = sOperator == Strings.Chr(238).ToString() & SlopeMatchingLeg("Ver(Dim[" + sDimNum + "])");
                                        sAngle = "180";
                                        iHookIndex = -1;
                                        if (bVerMatch & SlopingHookAdjHook(sDimNum, ref sAngle, ref iHookIndex))
                                        {
                                            answer = "1";
                                        }
                                        else
                                        {
                                            answer = Strings.Chr(255).ToString();
                                        }
                                    }
                                }
                            }
                        }

                        break;
                    case var @case when @case == Strings.Chr(243).ToString():
                        {
                            // Only this operator yields "0" instead of the marker on failure, so
                            // its failures never reach SelectErrorToThrow.
                            if (op1 == "1" | op1 == "0")
                            {
                                answer = "1";
                            }
                            else
                            {
                                answer = "0";
                            }
                        }

                        break;
                    case var @case when @case == Strings.Chr(239).ToString():
                        {
                            // Mid(Operand, 3, Len - 3) drops the first two characters and the last
                            // one, so a 6-character operand "AB123C" gives "123".
                            string sOp2 = Strings.Mid(clsExp.Operand, 3, Strings.Len(clsExp.Operand) - 3);

                            // First find Chord1 or Chord2 or Red1 or Red2

                            isMatchFound1 = false;

                            for
                            (j = 0;
                            j <= objShape.Rules.Count() - 1; j++)
                            {
                                // Equations are compared upper-cased, so the rule text matches
                                // regardless of letter case, against three ChrdLen/ChrdHgt/Rad
                                // forms built from sOp2.
                                if (Strings.UCase(objShape.Rules[j].Equation) == Strings.UCase("ChrdLen(Dim[" + sOp2 + "])") | Strings.UCase(objShape.Rules[j].Equation) == Strings.UCase("ChrdHgt(Dim[" + sOp2 + "])") | Strings.UCase(objShape.Rules[j].Equation) == Strings.UCase("Rad(Dim[" + sOp2 + "])"))
                                {
                                    isMatchFound1 = true;
                                    break;
                                }
                            }

                            if (Utilities.vInt(op1) != 0 | Utilities.vInt(op1) == 0 & op1 == "0")
                            {
                                // Inclusive bounds: 30 and 270 pass, and 29 and 271 fail; a
                                // matching rule is also required.
                                if (Utilities.vInt(op1) >= 30 & Utilities.vInt(op1) <= 270 & isMatchFound1 == true)
                                {
                                    answer = "1";
                                }
                            }
                        }

                        break;
                    case var @case when @case == Strings.Chr(240).ToString():
                    case var case1 when case1 == Strings.Chr(241).ToString():
                        {
                            string sOp2 = Strings.Mid(clsExp.Operand, 3, Strings.Len(clsExp.Operand) - 3);

                            // First find Chord1 or Chord2 or Red1 or Red2

                            isMatchFound1 = false;

                            for
                            (j = 0;
                            j <= objShape.Rules.Count() - 1; j++)
                            {
                                if (Strings.UCase(objShape.Rules[j].Equation) == Strings.UCase("ChrdLen(Dim[" + sOp2 + "])") | Strings.UCase(objShape.Rules[j].Equation) == Strings.UCase("ChrdHgt(Dim[" + sOp2 + "])") | Strings.UCase(objShape.Rules[j].Equation) == Strings.UCase("Rad(Dim[" + sOp2 + "])"))
                                {
                                    isMatchFound1 = true;
                                    break;
                                }
                            }

                            // By precedence this reads as (the vInt/"0" gate) && (1 through 359
                            // and a matching rule), so 0 and 360 fail.
                            if (Utilities.vInt(op1) != 0 | Utilities.vInt(op1) == 0 & op1 == "0" && Utilities.vInt(op1) > 0 & Utilities.vInt(op1) < 360 & isMatchFound1 == true)
                            {
                                answer = "1";
                            }
                        }

                        break;
                    default:
                        {
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // Any exception raised while testing turns into the failure marker, which then
                // goes through the same error selection as a failed test.
                answer = Strings.Chr(255).ToString();
            }

            // Exactly one value goes back on the stack for the one popped, keeping the stack depth
            // the caller expects.
            m_Stack.Push(answer);

            if (answer == Strings.Chr(255).ToString())
            {
                // The operand passed here is trimmed the same way as sOp2: the first two
                // characters and the last one are dropped.
                SelectErrorToThrow(sOperator, bIsLegNameBelongsToTheShape, "Eval", Strings.Mid(clsExp.Operand, 3, Strings.Len(clsExp.Operand) - 3), op1, "", "");
            }
        }
    }
}

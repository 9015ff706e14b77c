/*
 * Checks whether the two operands on top of an expression-evaluation stack are acceptable for a
 * binary operator, without computing any value, and pushes a one-character verdict back onto the
 * same stack. Each operand is tested in one of three ways: as an earlier true result "1", as a
 * marker-prefixed leg reference checked by ValidateLegNameAndType, or as a number read through
 * Utilities.vInt. The angle and connection operators also look up components in
 * objShape.Components and compare their DimType or their start and end coordinates. The verdict is
 * "1" for success or Chr(255) for failure, so a later evaluation can pop it as an operand. After
 * the push, a failure is passed to SelectErrorToThrow with the operator, the last validation flag
 * and both operands.
 */
using System;
using System.Collections;
using Microsoft.VisualBasic;

using welvaLix.PC.Shape;
using welvaLix.PC.Common.Dimension;
using welvaLix.PC.Shape.Collections;
using welvaLix.PC.Common;
using welvaLix.PC.Framework;

namespace welvaLix.PC.Shape.Validation
{
    public partial class welvaLixShapeValidation
    {
        #region Left/Right Operand Functions
        
        /// <summary>
        /// Pops two operands, decides whether both suit sOperator, and pushes "1" or Chr(255). Once
        /// both pops succeed, exactly one value is pushed, so the stack shrinks by one per call.
        /// The value popped first becomes op1 and the one below it becomes op2. The incoming op1
        /// and answer arguments are overwritten before they are read. Because they are not ref
        /// parameters, the caller's variables keep their values.
        /// </summary>
        private void EvalParametersEqual2(Stack m_Stack, string sOperator, Expression clsExp, string op1, string answer)
        {
            // Starts true and is overwritten by each ValidateLegNameAndType call. At the end it
            // holds the result of the last validation made, or true if none ran, and is passed to
            // SelectErrorToThrow on failure.
            bool bErrorFlag = true;
            // Both pops sit outside the try block, so a stack with fewer than two entries throws
            // InvalidOperationException to the caller and nothing is pushed. A null entry converts
            // to an empty string.
            op1 = System.Convert.ToString(m_Stack.Pop());
            string op2 = System.Convert.ToString(m_Stack.Pop());
            // Chr(255) is the failure value. Starting with it means any path that never assigns
            // answer ends as a failure, including an operator that matches no case.
            answer = System.Convert.ToString(Strings.Chr(255));
            // Any exception inside the switch, such as from a component lookup or a string slice,
            // is caught below. The catch sets answer to Chr(255) without a message and leaves
            // bErrorFlag as it was at that moment.
            try
            {
                // The cases form three groups. Arithmetic and comparison operators only check both
                // operands. The Chr(176), Chr(177), Chr(182) and Chr(183) operators require a leg
                // in op2. Chr(187) requires legs on both sides.
                switch (sOperator)
                {
                    // No sum is computed: "+" passes only if op1 and then op2 are each valid. A
                    // failing op1 breaks out at once, so the answer left after the op2 check is
                    // the verdict for the pair.
                    case "+":
                        // check first operand
                        if (op1 == "1")
                        {
                            // "1" is the success value this method pushes, so an operand that is
                            // an earlier true sub-result is accepted without further checks.
                            answer = "1"; //if it's a number
                        }
                        else if (Strings.Left(op1, 1) == System.Convert.ToString(Strings.Chr(170))) //first char is a marker
                        {
                            // Strings.Mid with start 2 and length Len-1 drops only the first
                            // character, so a 5-character op1 yields characters 2 to 5. The
                            // expression's own Operand is stripped the same way and passed as the
                            // third argument; the second and fourth arguments are empty.
                            bErrorFlag = ValidateLegNameAndType(Strings.Mid(op1, 2, (Strings.Len(op1) - 1)), "", Strings.Mid(clsExp.Operand, 2, (Strings.Len(clsExp.Operand) - 1)), "");
                            if (bErrorFlag == true)
                            {
                                answer = "1";
                                //indicate that SR is a True answer
                            }
                            else
                            {
                                // The break skips the op2 check, so the pair fails on the first
                                // bad operand and SelectErrorToThrow receives bErrorFlag as false.
                                answer = System.Convert.ToString(Strings.Chr(255));
                                //no reason to keep checking RP
                                break;
                            }
                        }
                        else if ((Utilities.vInt(op1) != 0) || ((Utilities.vInt(op1) == 0) && (op1 == "0")))
                        //first operand not a type/name so check it
                        {
                            // Any value vInt reads as nonzero passes. A value it reads as zero
                            // passes only when the text is exactly "0", so other text that vInt
                            // turns into zero falls to the failure branch below.
                            answer = "1";
                        }
                        else
                        {
                            // op1 is neither "1", a marker nor a number, so the case fails here
                            // and op2 is never examined. bErrorFlag is still true because no
                            // validation ran.
                            answer = System.Convert.ToString(Strings.Chr(255)); //False
                            break;
                        }

                        // check the second operand
                        if (op2 == "1")
                        {
                            // Every branch of the op2 check assigns answer. Once op1 has passed,
                            // its "1" is replaced and the result reflects op2 alone.
                            answer = "1";
                        }
                        else if (Strings.Left(op2, 1) == System.Convert.ToString(Strings.Chr(170)))
                        {
                            // The result is kept in bErrorFlag even when it is false, so a
                            // rejected op2 reaches SelectErrorToThrow with the flag false after
                            // the push.
                            bErrorFlag = ValidateLegNameAndType(Strings.Mid(op2, 2, (Strings.Len(op2) - 1)), "", Strings.Mid(clsExp.Operand, 2, (Strings.Len(clsExp.Operand) - 1)), "");
                            if (bErrorFlag == true)
                            {
                                answer = "1";
                                //indicate that SR is a True answer
                            }
                            else
                            {
                                answer = System.Convert.ToString(Strings.Chr(255));
                                //False
                            }
                        }
                        else if ((Utilities.vInt(op2) != 0) || ((Utilities.vInt(op2) == 0) && (op2 == "0")))
                        {
                            answer = "1";
                            //indicate that SR is a True answer
                        }
                        else
                        {
                            answer = System.Convert.ToString(Strings.Chr(255)); //False result
                        }
                        // Reaching this break with "1" means both operands passed.
                        break;

                    // Same operand checks as "+". The operator only changes what is passed to
                    // SelectErrorToThrow on failure.
                    case "-":
                        // check first operand
                        if (op1 == "1")
                        {
                            answer = "1"; //if it's a number
                        }
                        else if (Strings.Left(op1, 1) == System.Convert.ToString(Strings.Chr(170)))
                        {
                            bErrorFlag = ValidateLegNameAndType(Strings.Mid(op1, 2, (Strings.Len(op1) - 1)), "", Strings.Mid(clsExp.Operand, 2, (Strings.Len(clsExp.Operand) - 1)), "");
                            if (bErrorFlag == true)
                            {
                                answer = "1";
                                //indicate that SR is a True answer
                            }
                            else
                            {
                                answer = System.Convert.ToString(Strings.Chr(255));
                                // As in "+", a rejected leg name ends the case before op2 is read.
                                break;
                            }
                        }
                        else if ((Utilities.vInt(op1) != 0) || ((Utilities.vInt(op1) == 0) && (op1 == "0")))
                        {
                            // For example, op1 "42" passes here, provided vInt reads it as
                            // nonzero.
                            answer = "1";
                        }
                        else
                        {
                            answer = System.Convert.ToString(Strings.Chr(255)); //False or error
                            break;
                        }

                        // check the second operand
                        if (op2 == "1")
                        {
                            answer = "1";
                            //indicate that SR is a True answer
                        }
                        else if (Strings.Left(op2, 1) == System.Convert.ToString(Strings.Chr(170)))
                        {
                            bErrorFlag = ValidateLegNameAndType(Strings.Mid(op2, 2, (Strings.Len(op2) - 1)), "", Strings.Mid(clsExp.Operand, 2, (Strings.Len(clsExp.Operand) - 1)), "");
                            if (bErrorFlag == true)
                            {
                                answer = "1"; //indicate that SR is a True answer
                            }
                            else
                            {
                                answer = System.Convert.ToString(Strings.Chr(255)); //False or error
                            }
                        }
                        else if ((Utilities.vInt(op2) != 0) || ((Utilities.vInt(op2) == 0) && (op2 == "0")))
                        {
                            answer = "1";
                            //indicate that SR is a True answer
                        }
                        else
                        {
                            answer = System.Convert.ToString(Strings.Chr(255));
                        }
                        break;

                    // Multiplication gets the same validity checks as "+" and "-"; no product is
                    // formed.
                    case "*":
                        // check first operand
                        if (op1 == "1")
                        {
                            answer = "1"; //if it's a number
                        }
                        else if (Strings.Left(op1, 1) == System.Convert.ToString(Strings.Chr(170)))
                        {
                            bErrorFlag = ValidateLegNameAndType(Strings.Mid(op1, 2, (Strings.Len(op1) - 1)), "", Strings.Mid(clsExp.Operand, 2, (Strings.Len(clsExp.Operand) - 1)), "");
                            if (bErrorFlag == true)
                            {
                                answer = "1";//indicate that SR is a True answer
                            }
                            else
                            {
                                // A failed first-leg validation stops here, leaving bErrorFlag
                                // false for the error selection.
                                answer = System.Convert.ToString(Strings.Chr(255));
                                break;
                            }
                        }
                        else if ((Utilities.vInt(op1) != 0) || ((Utilities.vInt(op1) == 0) && (op1 == "0")))
                        {
                            answer = "1";
                        }
                        else
                        {
                            answer = System.Convert.ToString(Strings.Chr(255)); //False or error
                            break;
                        }

                        // check the second operand
                        if (op2 == "1")
                        {
                            answer = "1";
                            //indicate that SR is a True answer
                        }
                        else if (Strings.Left(op2, 1) == System.Convert.ToString(Strings.Chr(170)))
                        {
                            // The fourth argument stays empty here, unlike the angle and
                            // connection cases, where it repeats the stripped Operand.
                            bErrorFlag = ValidateLegNameAndType(Strings.Mid(op2, 2, (Strings.Len(op2) - 1)), "", Strings.Mid(clsExp.Operand, 2, (Strings.Len(clsExp.Operand) - 1)), "");
                            if (bErrorFlag == true)
                            {
                                answer = "1";
                            }
                            else
                            {
                                // Chr(255) is built directly here, as in every other branch, so
                                // the push and compare below treat this as a failure.
                                answer = System.Convert.ToString(Strings.Chr(255));
                            }
                        }
                        else if ((Utilities.vInt(op2) != 0) || ((Utilities.vInt(op2) == 0) && (op2 == "0")))
                        {
                            answer = "1";
                        }
                        else
                        {
                            answer = System.Convert.ToString(Strings.Chr(255));
                        }
                        break;

                    // Division is checked only for operand validity, so an op2 of "0" passes like
                    // any other number through the exact-text test.
                    case "/":

                        // check first operand
                        if (op1 == "1")
                        {
                            answer = "1"; //if it's a number
                        }
                        else if (Strings.Left(op1, 1) == System.Convert.ToString(Strings.Chr(170)))
                        {
                            bErrorFlag = ValidateLegNameAndType(Strings.Mid(op1, 2, (Strings.Len(op1) - 1)), "", Strings.Mid(clsExp.Operand, 2, (Strings.Len(clsExp.Operand) - 1)), "");
                            if (bErrorFlag == true)
                            {
                                answer = "1";//indicate that SR is a True answer
                            }
                            else
                            {
                                // A rejected leg in op1 ends the case here, as in the other
                                // arithmetic operators.
                                answer = System.Convert.ToString(Strings.Chr(255));
                                break;
                            }
                        }
                        else if ((Utilities.vInt(op1) != 0) || ((Utilities.vInt(op1) == 0) && (op1 == "0")))
                        {
                            answer = "1";
                        }
                        else
                        {
                            answer = System.Convert.ToString(Strings.Chr(255));
                            break;
                        }

                        // check the second operand
                        if (op2 == "1")
                        {
                            answer = "1";//indicate that SR is a True answer
                        }
                        else if (Strings.Left(op2, 1) == System.Convert.ToString(Strings.Chr(170)))
                        {
                            bErrorFlag = ValidateLegNameAndType(Strings.Mid(op2, 2, (Strings.Len(op2) - 1)), "", Strings.Mid(clsExp.Operand, 2, (Strings.Len(clsExp.Operand) - 1)), "");

                            if (bErrorFlag == true)
                            {
                                answer = "1";
                            }
                            else
                            {
                                answer = System.Convert.ToString(Strings.Chr(255));
                            }
                        }
                        else if ((Utilities.vInt(op2) != 0) || ((Utilities.vInt(op2) == 0) && (op2 == "0")))
                        {
                            answer = "1";
                        }
                        else
                        {
                            answer = System.Convert.ToString(Strings.Chr(255));
                        }
                        break;

                    // Power uses the same checks. The cases after this one differ in what they
                    // require of each operand.
                    case "^":

                        // check first operand
                        if (op1 == "1")
                        {
                            answer = "1"; //if it's a number
                        }
                        else if (Strings.Left(op1, 1) == System.Convert.ToString(Strings.Chr(170)))
                        {
                            bErrorFlag = ValidateLegNameAndType(Strings.Mid(op1, 2, (Strings.Len(op1) - 1)), "", Strings.Mid(clsExp.Operand, 2, (Strings.Len(clsExp.Operand) - 1)), "");
                            if (bErrorFlag == true)
                            {
                                answer = "1"; //indicate that SR is a True answer
                            }
                            else
                            {
                                answer = System.Convert.ToString(Strings.Chr(255));
                                break;
                            }
                        }
                        else if ((Utilities.vInt(op1) != 0) || ((Utilities.vInt(op1) == 0) && (op1 == "0")))
                        {
                            // The number is not range-checked in this case; only the angle
                            // operators below limit it to 0 to 360.
                            answer = "1";
                        }
                        else
                        {
                            answer = System.Convert.ToString(Strings.Chr(255));
                            break;
                        }

                        // check the second operand
                        if (op2 == "1")
                        {
                            answer = "1";//indicate that SR is a True answer
                        }
                        else if (Strings.Left(op2, 1) == System.Convert.ToString(Strings.Chr(170)))
                        {
                            bErrorFlag = ValidateLegNameAndType(Strings.Mid(op2, 2, (Strings.Len(op2) - 1)), "", Strings.Mid(clsExp.Operand, 2, (Strings.Len(clsExp.Operand) - 1)), "");

                            if (bErrorFlag == true)
                            {
                                answer = "1";
                            }
                            else
                            {
                                answer = System.Convert.ToString(Strings.Chr(255));
                            }
                        }
                        else if ((Utilities.vInt(op2) != 0) || ((Utilities.vInt(op2) == 0) && (op2 == "0")))
                        {
                            answer = "1";
                        }
                        else
                        {
                            answer = System.Convert.ToString(Strings.Chr(255));
                        }
                        break;


                    // op2 must be a marker-prefixed leg, and op1 may be another leg or a number.
                    // Unlike the arithmetic cases, an op2 of "1" fails, and an op1 of "1" is
                    // accepted only through the numeric range test.
                    case string sOp when sOp == System.Convert.ToString(Strings.Chr(176))://angle between 2 comps function Chr(176)

                        // op2 is examined first here, the reverse of the arithmetic cases.
                        if (Strings.Left(op2, 1) == System.Convert.ToString(Strings.Chr(170)))
                        {
                            // In this case the stripped Operand is passed as both the third and
                            // the fourth argument, unlike the plain operand checks.
                            bErrorFlag = ValidateLegNameAndType(Strings.Mid(op2, 2, (Strings.Len(op2) - 1)), "", Strings.Mid(clsExp.Operand, 2, (Strings.Len(clsExp.Operand) - 1)), Strings.Mid(clsExp.Operand, 2, (Strings.Len(clsExp.Operand) - 1)));

                            if (bErrorFlag == true)
                            {
                                // op1 is checked only after op2 has validated. If op2 failed,
                                // answer keeps its initial Chr(255), because this branch has no
                                // else.
                                if (Strings.Left(op1, 1) == System.Convert.ToString(Strings.Chr(170)))
                                {
                                    bErrorFlag = ValidateLegNameAndType(Strings.Mid(op1, 2, (Strings.Len(op1) - 1)), "", Strings.Mid(clsExp.Operand, 2, (Strings.Len(clsExp.Operand) - 1)), "");
                                    // The Angular test looks at the component named inside op2,
                                    // not op1. Mid from position 3 with length InStr("]")-3 takes
                                    // the characters from the third up to the "]", so a
                                    // 7-character op2 ending in "]" gives characters 3 to 6. The &
                                    // operator evaluates both sides, so the lookup runs even when
                                    // the op1 validation failed. A missing "]" makes the length
                                    // -3, which Strings.Mid rejects with an exception that the
                                    // catch turns into Chr(255).
                                    if ((bErrorFlag == true & objShape.Components[objShape.Components.IndexOf(Strings.Mid(op2, 3, Strings.InStr(op2, "]") - 3))].DimType == DimensionType.Angular))
                                    {
                                        answer = "1";
                                    }
                                    else
                                    {
                                        answer = System.Convert.ToString(Strings.Chr(255));
                                    }
                                }
                                else if (((Utilities.vInt(op1) != 0) || ((Utilities.vInt(op1) == 0) && (op1 == "0"))) && (Utilities.vInt(op1) >= 0 & Utilities.vInt(op1) <= 360))
                                {
                                    // A numeric op1 must also lie in 0 to 360 inclusive, so 360
                                    // passes while 361 and -5 fail. When op1 is neither a leg nor
                                    // an in-range number, no branch runs and answer stays
                                    // Chr(255).
                                    answer = "1";
                                }
                            }
                        }
                        else
                        {
                            // An op2 without the marker fails without any validation, so
                            // bErrorFlag stays true for SelectErrorToThrow.
                            answer = System.Convert.ToString(Strings.Chr(255));
                        }
                        break;

                    // Same logic as the Chr(176) case. op2 must be a validated leg, and op1 must
                    // be a leg whose op2 component is Angular, or a number from 0 to 360.
                    case string sOp when sOp == System.Convert.ToString(Strings.Chr(177))://angle between 3 coordinates Chr(177)

                        if (Strings.Left(op2, 1) == System.Convert.ToString(Strings.Chr(170)))
                        {
                            bErrorFlag = ValidateLegNameAndType(Strings.Mid(op2, 2, (Strings.Len(op2) - 1)), "", Strings.Mid(clsExp.Operand, 2, (Strings.Len(clsExp.Operand) - 1)), Strings.Mid(clsExp.Operand, 2, (Strings.Len(clsExp.Operand) - 1)));

                            if (bErrorFlag == true)
                            {
                                if (Strings.Left(op1, 1) == System.Convert.ToString(Strings.Chr(170)))
                                {
                                    bErrorFlag = ValidateLegNameAndType(Strings.Mid(op1, 2, (Strings.Len(op1) - 1)), "", Strings.Mid(clsExp.Operand, 2, (Strings.Len(clsExp.Operand) - 1)), "");
                                    // As in the Chr(176) case, the DimType comes from op2's
                                    // component, and both sides of & are evaluated.
                                    if ((bErrorFlag == true & objShape.Components[objShape.Components.IndexOf(Strings.Mid(op2, 3, Strings.InStr(op2, "]") - 3))].DimType == DimensionType.Angular))
                                    {
                                        answer = "1";
                                    }
                                    else
                                    {
                                        answer = System.Convert.ToString(Strings.Chr(255));
                                    }
                                }
                                else if (((Utilities.vInt(op1) != 0) || ((Utilities.vInt(op1) == 0) && (op1 == "0"))) && (Utilities.vInt(op1) >= 0 & Utilities.vInt(op1) <= 360))
                                {
                                    // The same inclusive 0-to-360 bound applies, so a number of
                                    // 400 leaves answer at Chr(255).
                                    answer = "1";
                                }
                            }
                        }
                        else
                        {
                            answer = System.Convert.ToString(Strings.Chr(255));
                        }
                        break;

                    // Works like the angle cases, but op2's leg must also touch the leg named in
                    // the expression's Operand. Either op2's end or op2's start must equal the
                    // Operand leg's start in X, Y and Z.
                    case string sOp when sOp == System.Convert.ToString(Strings.Chr(182))://special function for 3 RP Chr(182)

                        if (Strings.Left(op2, 1) == System.Convert.ToString(Strings.Chr(170)))
                        {
                            bErrorFlag = ValidateLegNameAndType(Strings.Mid(op2, 2, (Strings.Len(op2) - 1)), "", Strings.Mid(clsExp.Operand, 2, (Strings.Len(clsExp.Operand) - 1)), Strings.Mid(clsExp.Operand, 2, (Strings.Len(clsExp.Operand) - 1)));
                            ComponentCollection colComps = objShape.Components;
                            // Mid from 3 with length Len-3 drops the first two characters and the
                            // last one, so a 7-character op2 keeps characters 3 to 6. This matches
                            // the InStr slice used for the Angular lookup when "]" is the final
                            // character.
                            string sLeg = Strings.Mid(op2, 3, Strings.Len(op2) - 3);
                            string sOperandLeg = Strings.Mid(clsExp.Operand, 3, Strings.Len(clsExp.Operand) - 3);
                            // Worked case: op2's leg runs from (0,0,0) to (10,0,0) and the Operand
                            // leg starts at (10,0,0), so the first group matches and bConnected is
                            // true. The lookups and comparisons run before bErrorFlag is tested,
                            // so they happen whether or not validation passed.
                            bool bConnected = (colComps[colComps.IndexOf(sLeg)].Coords.GetEnd().X == colComps[colComps.IndexOf(sOperandLeg)].Coords.GetStart().X & colComps[colComps.IndexOf(sLeg)].Coords.GetEnd().Y == colComps[colComps.IndexOf(sOperandLeg)].Coords.GetStart().Y & colComps[colComps.IndexOf(sLeg)].Coords.GetEnd().Z == colComps[colComps.IndexOf(sOperandLeg)].Coords.GetStart().Z)
                                | (colComps[colComps.IndexOf(sLeg)].Coords.GetStart().X == colComps[colComps.IndexOf(sOperandLeg)].Coords.GetStart().X & colComps[colComps.IndexOf(sLeg)].Coords.GetStart().Y == colComps[colComps.IndexOf(sOperandLeg)].Coords.GetStart().Y & colComps[colComps.IndexOf(sLeg)].Coords.GetStart().Z == colComps[colComps.IndexOf(sOperandLeg)].Coords.GetStart().Z);
                            // Both the validation and the connection must hold. If either fails,
                            // answer stays Chr(255) with no explicit assignment.
                            if (bErrorFlag == true & bConnected)
                            {
                                if (Strings.Left(op1, 1) == System.Convert.ToString(Strings.Chr(170)))
                                {
                                    bErrorFlag = ValidateLegNameAndType(Strings.Mid(op1, 2, (Strings.Len(op1) - 1)), "", Strings.Mid(clsExp.Operand, 2, (Strings.Len(clsExp.Operand) - 1)), "");
                                    // Unlike the Chr(176) and Chr(177) cases, there is no else
                                    // here, so a failure leaves answer at its initial Chr(255).
                                    if ((bErrorFlag == true & objShape.Components[objShape.Components.IndexOf(Strings.Mid(op2, 3, Strings.InStr(op2, "]") - 3))].DimType == DimensionType.Angular))
                                    {
                                        answer = "1";
                                    }
                                    //check for angle greater than 0 and less than 360 degrees
                                }
                                else if (((Utilities.vInt(op1) != 0) || ((Utilities.vInt(op1) == 0) && (op1 == "0"))) && (Utilities.vInt(op1) >= 0 & Utilities.vInt(op1) <= 360))
                                {
                                    // A numeric op1 outside 0 to 360 falls through with answer
                                    // still Chr(255).
                                    answer = "1";
                                }
                            }
                        }
                        else
                        {
                            answer = System.Convert.ToString(Strings.Chr(255));
                        }
                        break;

                    // Mirror of the Chr(182) case, anchored on the Operand leg's end instead of
                    // its start.
                    case string sOp when sOp == System.Convert.ToString(Strings.Chr(183))://special function for 3 RP Chr(183)

                        if (Strings.Left(op2, 1) == System.Convert.ToString(Strings.Chr(170)))
                        {
                            bErrorFlag = ValidateLegNameAndType(Strings.Mid(op2, 2, (Strings.Len(op2) - 1)), "", Strings.Mid(clsExp.Operand, 2, (Strings.Len(clsExp.Operand) - 1)), Strings.Mid(clsExp.Operand, 2, (Strings.Len(clsExp.Operand) - 1)));
                            ComponentCollection colComps = objShape.Components;
                            string sLeg = Strings.Mid(op2, 3, Strings.Len(op2) - 3);
                            string sOperandLeg = Strings.Mid(clsExp.Operand, 3, Strings.Len(clsExp.Operand) - 3);
                            // Worked case: op2's leg runs from (5,5,0) to (0,0,0) and the Operand
                            // leg ends at (5,5,0). The start group matches, so bConnected is true
                            // even though the two ends differ.
                            bool bConnected = (colComps[colComps.IndexOf(sLeg)].Coords.GetEnd().X == colComps[colComps.IndexOf(sOperandLeg)].Coords.GetEnd().X & colComps[colComps.IndexOf(sLeg)].Coords.GetEnd().Y == colComps[colComps.IndexOf(sOperandLeg)].Coords.GetEnd().Y & colComps[colComps.IndexOf(sLeg)].Coords.GetEnd().Z == colComps[colComps.IndexOf(sOperandLeg)].Coords.GetEnd().Z)
                                | (colComps[colComps.IndexOf(sLeg)].Coords.GetStart().X == colComps[colComps.IndexOf(sOperandLeg)].Coords.GetEnd().X & colComps[colComps.IndexOf(sLeg)].Coords.GetStart().Y == colComps[colComps.IndexOf(sOperandLeg)].Coords.GetEnd().Y & colComps[colComps.IndexOf(sLeg)].Coords.GetStart().Z == colComps[colComps.IndexOf(sOperandLeg)].Coords.GetEnd().Z);
                            if (bErrorFlag == true & bConnected)
                            {
                                if (Strings.Left(op1, 1) == System.Convert.ToString(Strings.Chr(170)))
                                {
                                    bErrorFlag = ValidateLegNameAndType(Strings.Mid(op1, 2, (Strings.Len(op1) - 1)), "", Strings.Mid(clsExp.Operand, 2, (Strings.Len(clsExp.Operand) - 1)), "");
                                    // Same Angular test on op2's component, with no else branch,
                                    // as in Chr(182).
                                    if ((bErrorFlag == true & objShape.Components[objShape.Components.IndexOf(Strings.Mid(op2, 3, Strings.InStr(op2, "]") - 3))].DimType == DimensionType.Angular))
                                    {
                                        answer = "1";
                                    }
                                    //check for angle greater than 0 and less than 360 degrees
                                }
                                else if (((Utilities.vInt(op1) != 0) || ((Utilities.vInt(op1) == 0) && (op1 == "0"))) && (Utilities.vInt(op1) >= 0 & Utilities.vInt(op1) <= 360))
                                {
                                    // Accepts an op1 number from 0 to 360 inclusive only when both
                                    // the op2 validation and the connection passed.
                                    answer = "1";
                                }
                            }
                        }
                        else
                        {
                            answer = System.Convert.ToString(Strings.Chr(255));
                        }
                        break;

                    // Both operands must be marker-prefixed legs that validate. Numbers and "1"
                    // results are rejected outright, unlike the arithmetic cases.
                    case string sOp when sOp == System.Convert.ToString(Strings.Chr(187))://body angle Chr(187)

                        // check first operand
                        if (Strings.Left(op1, 1) == System.Convert.ToString(Strings.Chr(170)))
                        {
                            // A failed validation here sets the error marker and breaks, so the
                            // second operand is not checked.
                            bErrorFlag = ValidateLegNameAndType(Strings.Mid(op1, 2, (Strings.Len(op1) - 1)), "", Strings.Mid(clsExp.Operand, 2, (Strings.Len(clsExp.Operand) - 1)), "");
                            if (bErrorFlag == true)
                            {
                                answer = "1";
                                //indicate that SR is a True answer
                            }
                            else
                            {
                                answer = System.Convert.ToString(Strings.Chr(255));
                                break;
                            }
                        }
                        else
                        {
                            // A first operand without the marker fails before op2 is read, with
                            // bErrorFlag still true.
                            answer = System.Convert.ToString(Strings.Chr(255));
                            break;
                        }

                        // check the second operand
                        if (Strings.Left(op2, 1) == System.Convert.ToString(Strings.Chr(170)))
                        {
                            bErrorFlag = ValidateLegNameAndType(Strings.Mid(op2, 2, (Strings.Len(op2) - 1)), "", Strings.Mid(clsExp.Operand, 2, (Strings.Len(clsExp.Operand) - 1)), "");
                            // A failed second validation sets the error marker, so the failure
                            // shows in the pushed result.
                            if (bErrorFlag == true)
                            {
                                answer = "1";
                            }
                            else
                            {
                                answer = System.Convert.ToString(Strings.Chr(255));
                            }
                        }
                        else
                        {
                            // A non-marker op2 overwrites the "1" set by op1, so the pair fails.
                            answer = System.Convert.ToString(Strings.Chr(255));
                        }
                        break;

                    // Comparisons are checked like the arithmetic operators: no values are
                    // compared, only the validity of each side.
                    case "<":
                        // check first operand
                        if (op1 == "1")
                        {
                            answer = "1"; //if it's a number
                        }
                        else if (Strings.Left(op1, 1) == System.Convert.ToString(Strings.Chr(170)))
                        {
                            // The same stripped-marker validation as in "+", with an empty second
                            // and fourth argument.
                            bErrorFlag = ValidateLegNameAndType(Strings.Mid(op1, 2, (Strings.Len(op1) - 1)), "", Strings.Mid(clsExp.Operand, 2, (Strings.Len(clsExp.Operand) - 1)), "");
                            if (bErrorFlag == true)
                            {
                                answer = "1";
                                //indicate that SR is a True answer
                            }
                            else
                            {
                                answer = System.Convert.ToString(Strings.Chr(255));
                                break;
                            }
                        }
                        else if ((Utilities.vInt(op1) != 0) || ((Utilities.vInt(op1) == 0) && (op1 == "0")))
                        //first operand not a type/name so check it
                        {
                            // For example, op1 "0" passes through the exact-text branch even if
                            // vInt reads it as zero.
                            answer = "1";
                        }
                        else
                        {
                            answer = System.Convert.ToString(Strings.Chr(255));//False
                            break;
                        }

                        // check the second operand
                        if (op2 == "1")
                        {
                            answer = "1";
                            //indicate that SR is a True answer
                        }
                        else if (Strings.Left(op2, 1) == System.Convert.ToString(Strings.Chr(170)))
                        {
                            bErrorFlag = ValidateLegNameAndType(Strings.Mid(op2, 2, (Strings.Len(op2) - 1)), "", Strings.Mid(clsExp.Operand, 2, (Strings.Len(clsExp.Operand) - 1)), "");
                            if (bErrorFlag == true)
                            {
                                answer = "1";
                                //indicate that SR is a True answer
                            }
                            else
                            {
                                answer = System.Convert.ToString(Strings.Chr(255));
                                //False
                            }
                        }
                        else if ((Utilities.vInt(op2) != 0) || ((Utilities.vInt(op2) == 0) && (op2 == "0")))
                        {
                            // The final answer for "<" comes from this op2 check once op1 has
                            // passed.
                            answer = "1";
                            //indicate that SR is a True answer
                        }
                        else
                        {
                            answer = System.Convert.ToString(Strings.Chr(255));
                        }
                        break;

                    // ">" repeats the "<" checks exactly, so a change to one comparison case
                    // likely belongs in all three.
                    case ">":
                        // check first operand
                        if (op1 == "1")
                        {
                            answer = "1"; //if it's a number
                        }
                        else if (Strings.Left(op1, 1) == System.Convert.ToString(Strings.Chr(170)))
                        {
                            bErrorFlag = ValidateLegNameAndType(Strings.Mid(op1, 2, (Strings.Len(op1) - 1)), "", Strings.Mid(clsExp.Operand, 2, (Strings.Len(clsExp.Operand) - 1)), "");
                            if (bErrorFlag == true)
                            {
                                answer = "1";
                                //indicate that SR is a True answer
                            }
                            else
                            {
                                answer = System.Convert.ToString(Strings.Chr(255));
                                break;
                            }
                        }
                        else if ((Utilities.vInt(op1) != 0) || ((Utilities.vInt(op1) == 0) && (op1 == "0")))
                        //first operand not a type/name so check it
                        {
                            // A numeric op1 is not range-limited here, unlike the angle cases.
                            answer = "1";
                        }
                        else
                        {
                            answer = System.Convert.ToString(Strings.Chr(255));//False
                            break;
                        }

                        // check the second operand
                        if (op2 == "1")
                        {
                            answer = "1";
                            //indicate that SR is a True answer
                        }
                        else if (Strings.Left(op2, 1) == System.Convert.ToString(Strings.Chr(170)))
                        {
                            bErrorFlag = ValidateLegNameAndType(Strings.Mid(op2, 2, (Strings.Len(op2) - 1)), "", Strings.Mid(clsExp.Operand, 2, (Strings.Len(clsExp.Operand) - 1)), "");
                            if (bErrorFlag == true)
                            {
                                answer = "1";
                                //indicate that SR is a True answer
                            }
                            else
                            {
                                answer = System.Convert.ToString(Strings.Chr(255));
                                //False
                            }
                        }
                        else if ((Utilities.vInt(op2) != 0) || ((Utilities.vInt(op2) == 0) && (op2 == "0")))
                        {
                            answer = "1";
                            //indicate that SR is a True answer
                        }
                        else
                        {
                            answer = System.Convert.ToString(Strings.Chr(255));
                        }
                        break;

                    // This is the last case. Any other operator string falls past the switch with
                    // answer still Chr(255) and bErrorFlag true.
                    case "=":
                        // check first operand
                        if (op1 == "1")
                        {
                            answer = "1"; //if it's a number
                        }
                        else if (Strings.Left(op1, 1) == System.Convert.ToString(Strings.Chr(170)))
                        {
                            bErrorFlag = ValidateLegNameAndType(Strings.Mid(op1, 2, (Strings.Len(op1) - 1)), "", Strings.Mid(clsExp.Operand, 2, (Strings.Len(clsExp.Operand) - 1)), "");
                            if (bErrorFlag == true)
                            {
                                answer = "1";
                                //indicate that SR is a True answer
                            }
                            else
                            {
                                answer = System.Convert.ToString(Strings.Chr(255));
                                break;
                            }
                        }
                        else if ((Utilities.vInt(op1) != 0) || ((Utilities.vInt(op1) == 0) && (op1 == "0")))
                        //first operand not a type/name so check it
                        {
                            // Numbers of either sign pass here if vInt reads them as nonzero.
                            answer = "1";
                        }
                        else
                        {
                            answer = System.Convert.ToString(Strings.Chr(255));//False
                            break;
                        }

                        // check the second operand
                        if (op2 == "1")
                        {
                            answer = "1";
                            //indicate that SR is a True answer
                        }
                        else if (Strings.Left(op2, 1) == System.Convert.ToString(Strings.Chr(170)))
                        {
                            bErrorFlag = ValidateLegNameAndType(Strings.Mid(op2, 2, (Strings.Len(op2) - 1)), "", Strings.Mid(clsExp.Operand, 2, (Strings.Len(clsExp.Operand) - 1)), "");
                            if (bErrorFlag == true)
                            {
                                answer = "1";
                                //indicate that SR is a True answer
                            }
                            else
                            {
                                answer = System.Convert.ToString(Strings.Chr(255));
                                //False
                            }
                        }
                        else if ((Utilities.vInt(op2) != 0) || ((Utilities.vInt(op2) == 0) && (op2 == "0")))
                        {
                            // With op1 valid, a numeric op2 such as "7" gives the pair the verdict
                            // "1".
                            answer = "1"; //indicate that SR is a True answer
                        }
                        else
                        {
                            answer = System.Convert.ToString(Strings.Chr(255)); //False
                        }
                        // Leaves the switch with "1" only if both operands passed.
                        break;
                }
            }
            catch (Exception)
            {
                //Don't even bother displaying a message here
                answer = System.Convert.ToString(Strings.Chr(255));
            }

            // The verdict is pushed before any error handling, so the stack holds the result
            // whatever SelectErrorToThrow does.
            m_Stack.Push(answer);
            // Failure is detected by exact match with Chr(255), so only the value set by the
            // failure paths triggers error selection.
            if (answer == System.Convert.ToString(Strings.Chr(255)))
            {
                // The expression's Operand is sliced with Mid from 3 for Len-3, dropping its first
                // two characters and its last one, so an 8-character Operand gives characters 3 to
                // 7. op1 and op2 are passed unchanged, with an empty string between them and
                // "Eval" as the third argument.
                SelectErrorToThrow(sOperator, bErrorFlag, "Eval", Strings.Mid(clsExp.Operand, 3, (Strings.Len(clsExp.Operand) - 3)), op1, "", op2);
            }
        }
        #endregion
    }
}

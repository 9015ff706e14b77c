/*
 * Checks shape rules written in postfix form by evaluating them against a Stack of string results.
 * GetNumberOfParameters maps each operator token to an arity or to a negative category code, and
 * EvalItem uses that code to hand the shared stack to one handler. Each handler pops the operands
 * it needs and pushes one result: "1" for a pass, "0" for a failed key-in check, or Chr(255) as
 * the failure marker. Failures are either pushed and left for later steps or raised as
 * RuleViolatedException, with a ShapeException stored on objShape first. Whether a handler throws
 * depends on the handler and, for some, on m_FinalValidation.
 */
using System;
using Microsoft.VisualBasic;
using System.Collections;

namespace welvaLix.PC.Shape { 
    using Microsoft.VisualBasic.CompilerServices;
    using welvaLix.Framework.Localization;
    using welvaLix.PC.Common;
    using welvaLix.PC.Shape.DAL;
    using System.Collections.Generic;
    using welvaLix.PC.MiscFunctions;
    using welvaLix.PC.Framework;
    using welvaLix.PC.Common.Dimension;
    using System.Windows.Forms;

    namespace Validation {
        
        // ########################################### CLASS ############################################
        // clsPIV Part Item Validation
        // --------------------------------------------------------------------------------------
        // This class will perfom all validations against the parts and its parameters. 
        // --------------------------------------------------------------------------------------
        public partial class welvaLixShapeValidation
        {
            /// <summary>
            /// Classifies an operator token by how many stack operands it takes: 0, 1 or 2 are true
            /// arities, and the negative values are category codes that EvalItem sends to special
            /// handlers. A null token is folded into "" by the null-coalescing switch, so it
            /// returns -2, the same as a blank token.
            /// </summary>
            private int GetNumberOfParameters(string tmpStr)
            {
                switch (tmpStr ?? "") {
                    case "\u00AD":
                    case "\u00C4":
                    case "\u00C6":
                    case "\u00D2":
                    case "\u00D3":
                    case "\u00D4":
                    case "\u00D8":
                    case "\u00EA":
                    case "\u00F2":
                    {
                        return 0;
                        //Zero parameter rule
                    }
                    // Tokens in this group return -4, and their handler pushes "1" without popping
                    // anything.
                    case "\u00CA":
                    case "\u00EB":
                    case "\u00CB":
                    case "\u00C7":
                    case "\u00C8":
                    case "\u00C9":
                    {
                        return -4;
                    }
                    case "\u00AA":
                    case "\u00AB":
                    case "\u00AC":
                    case "\u00AE":
                    case "\u00AF":
                    case "\u00B2":
                    case "\u00B3":
                    case "\u00B4":
                    case "\u00B5":
                    case "\u00B8":
                    case "\u00B9":
                    case "\u00BA":
                    case "\u00BC":
                    case "\u00BD":
                    case "\u00BE":
                    case "\u00BF":
                    case "\u00C0":
                    case "\u00C1":
                    case "\u00C5":
                    case "\u00CC":
                    case "\u00CD":
                    case "\u00CE":
                    case "\u00CF":
                    case "\u00D0":
                    case "\u00D1":
                    case "\u00D5":
                    case "\u00D6":
                    case "\u00D7":
                    case "\u00D9":
                    case "\u00DA":
                    case "\u00DB":
                    case "\u00DC":
                    case "\u00DD":
                    case "\u00DE":
                    case "\u00DF":
                    case "\u00E0":
                    case "\u00E1":
                    case "\u00E2":
                    case "\u00E3":
                    case "\u00E4":
                    case "\u00E5":
                    case "\u00E7":
                    case "\u00E8":
                    case "\u00E9":
                    case "\u00ED":
                    case "\u00EE":
                    case "\u00EF":
                    case "\u00F0":
                    case "\u00F1":
                    case "\u00F3":
                    {
                        return 1;
                        //One parameter rules
                    }
                    case "+":
                    case "-":
                    case "*":
                    case "/":
                    case "^":
                    case "<":
                    case "=":
                    case ">":
                    case "\u00B0":
                    case "\u00B1":
                    case "\u00B6":
                    case "\u00B7":
                    case "\u00BB":
                    {
                        return 2;
                        //Two parameter rules
                    }
                    // These two tokens return -1. EvalParametersEqualNeg1 then chooses its
                    // behaviour by comparing pfString with Chr(194) and Chr(236), not by using
                    // sOperator.
                    case "\u00C2":
                    case "\u00EC":
                    {
                        return -1;
                        //One parameter invalid rule or one - parameter EDIT flag
                    }
                    case "":
                    {
                        return -2;
                        //Blank rules are invalid
                    }
                    case "\u00C3":
                    {
                        return -5;
                        // EVAL
                    }
                    // Any token not listed above, including a string longer than one character
                    // such as "ab", falls through to -3.
                    default:
                    {
                        return -3;
                        //None of the rules are valid, must be declared as invalid rule
                    }
                }
            }
            
            /// <summary>
            /// Evalues the item.
            /// </summary>
            /// <param name="m_Stack">The m_Stack.</param>
            /// <param name="sOperator">The s operator.</param>
            /// <param name="pfString">The pf string.</param>
            /// <param name="clsExp">The expression.</param>
            private void EvalItem(ref Stack m_Stack, string sOperator, string pfString, ref Expression clsExp)
            {
                // The operand is passed through Utilities.vTStr once here, before any handler
                // reads clsExp.Operand, so every handler works on the same normalised value.
                clsExp.Operand = Utilities.vTStr(clsExp.Operand);
                string op1;
                string answer;

                int nParameters = GetNumberOfParameters(sOperator);

                // The codes -1, -2, -4 and -5 and the arities 0, 1 and 2 each go to one handler.
                // The -3 code for unknown tokens matches no case, so the stack is neither popped
                // nor pushed for it.
                switch (nParameters) {
                    case -5:
                    {
                        EvalParametersEqualNeg5(m_Stack, sOperator, clsExp);
                        break;
                    }

                    case -4:
                    {
                        EvalParametersEqualNeg4(m_Stack);
                        break;
                    }

                    case -2:
                    {
                        op1 = "";
                        answer = "";
                        EvalParametersEqualNeg2(m_Stack, clsExp, ref op1, ref answer);
                        break;
                    }

                    case -1: 
                    {
                        EvalParametersEqualNeg1(ref m_Stack, pfString, ref clsExp);
                        break;
                    }

                    case 0:
                    {
                        EvalParametersEqual0(m_Stack, sOperator, pfString, clsExp);
                        break; 
                    }

                    case 1:
                    {
                        op1 = "";
                        answer = "";
                        EvalParametersEqual1(m_Stack, sOperator, clsExp, ref op1, ref answer);
                        break;
                    }

                    case 2:
                    {
                        op1 = "";
                        answer = "";
                        EvalParametersEqual2(m_Stack, sOperator, clsExp, op1, answer);
                        break;
                    }
                }
            }

            /// <summary>
            /// Handles the only -5 token. It pops every leg entry on the stack, validates each one,
            /// and counts the legs that have a matching rule whose equation is not "REQ". It then
            /// pushes a single pass or failure result.
            /// </summary>
            private void EvalParametersEqualNeg5(Stack m_Stack, string sOperator, Expression clsExp)
            {
                string localAnswer = Strings.Chr(255).ToString();
                string op1;
                int NumOfMissingLegs;
                int TotalNumOfPayLegs;
                string payLeg;
                int i;
                switch (sOperator) {
                    case "\u00C3":
                    {
                        NumOfMissingLegs = 0;
                        payLeg = "";
                        op1 = "";
                        // The count is taken before popping because the loop below empties the
                        // stack, and the final test compares against this starting size.
                        TotalNumOfPayLegs = m_Stack.Count;
                        while (m_Stack.Count > 0)
			            {
				            // For leg validation the entry loses its first character. For rule
				            // matching it loses its first two characters and its last one; for
				            // example, "abcdE" becomes "cd".
				            payLeg = m_Stack.Pop().ToString();
				            // Break out if invalid legname and type
				            if (!ValidateLegNameAndType(Strings.Mid(payLeg, 2, Strings.Len(payLeg) - 1), "", 
				                Strings.Mid(clsExp.Operand, 2, Strings.Len(clsExp.Operand) - 1)))
				            {
					            // Leaving the loop early leaves any entries not yet popped on the
					            // stack, and the leg that failed is not counted.
					            break;
				            }

				            // The checked block makes the Count() - 1 bound and the counter
				            // increments throw OverflowException instead of wrapping around.
				            checked
				            {
					            i = 0;
					            int ub = objShape.Rules.Count() - 1; 
		                        for ( ; i <= ub; i++) {
                  		            // Only the first matching rule counts, so one leg adds at most
                  		            // 1, even if several rules share its name.
                  		            if((objShape.Rules[i].LegName == Strings.Mid(payLeg, 3, Strings.Len(payLeg) - 3)) & (objShape.Rules[i].Equation.ToUpper() != "REQ")) {
                   		                NumOfMissingLegs = NumOfMissingLegs + 1;
                   			            break;
				                    }
			                    }
                            }
                        }
	   
			            // The rule passes when exactly one popped leg has no matching non-REQ
			            // rule, or when the stack was empty. For example, 3 legs with 2 matched
			            // gives 3 - 2 = 1 and a pass, while 3 legs with 1 matched gives 2 and the
			            // failure marker.
			            if ((TotalNumOfPayLegs - NumOfMissingLegs) == 1 | TotalNumOfPayLegs == 0) 
                        {
				            localAnswer = "1";
                        }
                        
                        break;
                    }
                }

                // The result is pushed before the error is reported, so the stack still holds a
                // value if evaluation continues.
                m_Stack.Push(localAnswer);

                if (localAnswer == Strings.Chr(255).ToString()) {
                    // Error is non-blocking. Validation will not just quit but continue on evaluation.
                    this.SelectErrorToThrow(sOperator, true, "Eval", Strings.Mid(clsExp.Operand, 3, Strings.Len(clsExp.Operand) - 3), "", "");
                }
            }

            private void EvalParametersEqualNeg4(Stack m_Stack)
            {
                m_Stack.Push("1");
            }

            /// <summary>
            /// Pops one operand. A literal "1" passes, and an entry with a Chr(170) prefix passes
            /// if its leg name and type validate. Anything else leaves the Chr(255) marker as the
            /// result. The stack must not be empty, because Stack.Pop throws
            /// InvalidOperationException on an empty stack.
            /// </summary>
            private void EvalParametersEqualNeg2(Stack m_Stack, Expression clsExp, ref string op1, ref string answer)
            {
                string message ;
                
                op1 = m_Stack.Pop().ToString();
                answer = Strings.Chr(255).ToString();
                
                if (op1 == "1") {
                    answer = "1";
                } else if (Strings.Left(op1, 1) == Strings.Chr(170).ToString()) {
                    // Only accept leg name and type as a valid one parameter rule
                    if (ValidateLegNameAndType(Strings.Mid(op1, 2, Strings.Len(op1) - 1), "", Strings.Mid(clsExp.Operand, 2, Strings.Len(clsExp.Operand) - 1))) {
                        answer = "1";
                    } else {
                        // A failed leg check throws only during final validation. Otherwise the
                        // failure marker is pushed below, and evaluation goes on.
                        if (m_FinalValidation) {
                            if (m_Local != null){
                                message = m_Local.GetLocalMessage(3954); // Invalid leg name and type when trying to evaluate. Please verify leg rule is correct.
                            } else {
                                message = "Invalid leg name and type when trying to evaluate. Please verify leg rule is correct.";
                            }
						    RuleViolatedException exToThrow = new RuleViolatedException(message);
						    objShape.m_ShapeException = new ShapeException(exToThrow.Message);
							throw exToThrow;
                        }
                    }
                }
                m_Stack.Push(answer);
            }


            /// <summary>
            /// Chooses its behaviour from pfString and not from the operator. Unlike the other
            /// handlers, it always throws on an unrecognised pfString, whatever the value of
            /// m_FinalValidation.
            /// </summary>
            private void EvalParametersEqualNeg1(ref Stack m_Stack, string pfString, ref Expression clsExp)
            {            
                string message;               
                // This branch discards everything on the stack, including earlier results, and
                // leaves a single "1".
                if (Utilities.vTStr(pfString) == Strings.Chr(194).ToString()) {
                    m_Stack.Clear();
                    m_Stack.Push("1");
                }
                else if (Utilities.vTStr(pfString) == Strings.Chr(236).ToString()) {
                    string strN1;
                    // Pops exactly one operand, then tests it against the checks below in order;
                    // the first check that matches decides the pushed value.
                    strN1 = m_Stack.Pop().ToString();

                    // An empty operand pushes "0", a failed key-in, which is different from the
                    // Chr(255) failure marker.
                    if (strN1 == "") {
                        m_Stack.Push("0");
                    } else if (Strings.Left(strN1, 1) == Strings.Chr(170).ToString()) {
                        // If the leg name or type is invalid, the failure marker is pushed.
                        if (ValidateLegNameAndType(Strings.Mid(strN1, 2, Strings.Len(strN1) - 1), "", 
                            Strings.Mid(clsExp.Operand, 2, Strings.Len(clsExp.Operand) - 1)))
                        {
                            m_Stack.Push("1");
                        } else {
                            m_Stack.Push(Strings.Chr(255).ToString());
                        }
                    } else if (IsILen(strN1, "DfltKeyIn") == "1") {
                        m_Stack.Push("1");
                    } else if (Utilities.vDbl(strN1) > 0) {
                        m_Stack.Push("1");
                    // So KeyIn field can include string, such as "NCAP"
                    } else if(LikeOperator.LikeString(strN1, "[+=]", CompareMethod.Binary)) {
                        m_Stack.Push("1");
                    } else if (ValidateLapCodeKeyIn(strN1) > 0) {
                        m_Stack.Push("1");
                    } else {
                        m_Stack.Push("0");
                    }
                } else {
                    // The marker pushed here is the Char value itself, not a string as in the
                    // other branches. The exception thrown next ends the evaluation anyway.
                    m_Stack.Push(Strings.Chr(255));
                    if (m_Local != null){
                        message = m_Local.GetLocalMessage(3956); // Can not evaluate rule. It may not be partnered with any other rule.
                    } else {
                        message = "Can not evaluate rule. It may not be partnered with any other rule.";
                    }
                    RuleViolatedException exToThrow = new RuleViolatedException(message);
                    objShape.m_ShapeException = new ShapeException(exToThrow.Message);
					throw (exToThrow);
                }
            }

            /// <summary>
            /// Handles tokens that take no operands. It never pops. It pushes "1" when one of three
            /// known cases holds; otherwise it pushes the failure marker and throws only during
            /// final validation.
            /// </summary>
            private void EvalParametersEqual0(Stack m_Stack, string sOperator, string pfString, Expression clsExp)
            {
                string message;
                // 7/28/06: Added cases when VF Blank Space
                if (Utilities.vTStr(pfString) == sOperator & sOperator != Strings.Chr(195).ToString()) {
                    m_Stack.Push("1");
                // 11/17/05: 7607023: Validation for LC58, D2 fails to pass
                } else if ((Utilities.vTStr(pfString).Contains(Strings.Chr(234).ToString())) & (sOperator == Strings.Chr(173).ToString())) {
                    m_Stack.Push("1");
                } else if (sOperator == Strings.Chr(242).ToString()) {
                    m_Stack.Push("1");
                } else {
                    m_Stack.Push(Strings.Chr(255));
                    if (m_Local != null) {
                        message = m_Local.GetLocalMessage(4402); // "Zero parameter rule does not exist."
                    } else {
                        message = "Zero parameter rule does not exist.";
                    }
                    // Outside final validation the pushed marker is the only trace of the failure;
                    // no exception is raised and ShapeException is not set.
                    if (m_FinalValidation) {
                        RuleViolatedException exToThrow = new RuleViolatedException(message);
                        objShape.m_ShapeException = new ShapeException(exToThrow.Message);
                        throw exToThrow;
                    }
                }
            }
        }
    }
}

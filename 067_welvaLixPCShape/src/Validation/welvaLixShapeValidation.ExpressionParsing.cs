/*
 * Turns a rule expression of the form left = right into space-separated postfix text, and checks a
 * postfix expression by evaluating it on a stack. ParseExpressionString splits the text at the
 * first "=" and runs the same operator-stack pass over each side, with Chr(255) as the end
 * sentinel. It stores the left result in Expression.Operand and the right result in
 * Expression.PostFix. ExpressionIsValid reads PostFix back, gathers operand characters into tokens
 * and hands each operator to EvalItem on the same welvaLixStack field, accepting the expression
 * only if a single "1" remains. The bSuppressError field decides whether an unbalanced parenthesis
 * or conditional throws RuleViolatedException (after a ShapeException is stored on objShape) or
 * just yields false; ExpressionIsValid sets that field to true when a check fails.
 */
#pragma warning disable 0169, 0219, 0414, 0108, 0162, 1591

using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using welvaLix.PC.Framework;

namespace welvaLix.PC.Shape.Validation
{
    public partial class welvaLixShapeValidation
    {
        /// <summary>
        /// Parse the passed in expression string to break it into postfixed components.
        /// </summary>
        /// <param name="m_Expression">A ref of a local Expression structure to hold results</param>
        /// <param name="expStr">A string containing the Expression to be parsed</param>
        /// <returns>true if parsing was successful, false otherwise</returns>
        public bool ParseExpressionString(ref Expression m_Expression, string expStr)
        {
            // bParseResult starts true and only turns false on the suppressed-error paths or when
            // a non-rule exception is caught below.
            bool bParseResult;
            string sMsg;
            int iRelPos;
            bool ParseExpString;
            string sPostFix = "";
            bParseResult = true;
            sMsg = "";
            ParseExpString = true;

            string sItem;
            // The working string is consumed from the front, one character per step, by
            // Strings.Right(s, Len - 1). It holds the whole text first, then the left side plus
            // sentinel, then the right side plus sentinel.
            string sUnParsedExpStr = expStr;

            try
            {
                // EncodeString rewrites the working copy in place before any splitting, so the "="
                // search and every character test below see the encoded text rather than expStr as
                // passed.
                EncodeString(ref sUnParsedExpStr);

                //Split the expression about "=" --
                //this expression is now only of form item = an_expression
                iRelPos = Strings.InStr(sUnParsedExpStr, "=", CompareMethod.Binary);
                // Strings.InStr is 1-based and returns 0 when there is no "=". Strings.Left with
                // length -1 then throws ArgumentException, which the general catch turns into a
                // false result. Example: for "A=B+C", iRelPos is 2 and Left(s, 1) gives "A", which
                // vTStr then processes.
                m_Expression.Operand = Utilities.vTStr(Strings.Left(sUnParsedExpStr, iRelPos - 1));
                m_Expression.Operator = "=";
                // Keeps everything after the first "=": for "A=B+C", Len is 5 and Right(s, 5 - 2)
                // gives "B+C". Any later "=" stays inside the right side.
                sUnParsedExpStr = Strings.Right(sUnParsedExpStr, Strings.Len(sUnParsedExpStr) - iRelPos);

                //save the expression for postfix processing later
                string sSaveRHSExpr = sUnParsedExpStr;

                //process it do the left hand operand first
                //create a local string to temporarily store the LHS operand
                sUnParsedExpStr = m_Expression.Operand;

                //add CHR(255) to the expression as a sentinel
                sUnParsedExpStr += Conversions.ToString(Strings.Chr(255));

                // The stack is emptied and seeded with the same Chr(255) used as the end marker.
                // Popping back to that seed means every operator pushed for this side has been
                // output, and reaching it while looking for "(" means a ")" had no partner.
                welvaLixStack.Clear();
                welvaLixStack.Push(Strings.Chr(255));

                // When the right side contains character code 194 or 236, it is stored unchanged
                // as PostFix and true is returned at once. The left side then keeps the plain text
                // from the split and never becomes postfix. ExpressionIsValid tests for the same
                // two codes and evaluates the text between the first "(" and ")" instead of
                // walking postfix.
                if (Strings.InStr(sSaveRHSExpr, Conversions.ToString(Strings.Chr(194)), CompareMethod.Binary) > 0)
                {

                    // The sentinel appended above to the working copy is not part of sSaveRHSExpr,
                    // so the stored text has no Chr(255).
                    m_Expression.PostFix = sSaveRHSExpr;
                    return bParseResult;

                }
                else if (Strings.InStr(sSaveRHSExpr, Conversions.ToString(Strings.Chr(236)), CompareMethod.Binary) > 0)
                {
                    m_Expression.PostFix = sSaveRHSExpr;
                    return bParseResult;
                }
                else
                {
                    // Left-side pass: operand characters go straight into sPostFix, operators wait
                    // on welvaLixStack, and spaces are inserted so tokens stay separate.
                    // ParseExpString is cleared only in the sentinel branch, so the loop ends
                    // normally only when AddToStack accepts the trailing Chr(255).
                    ParseExpString = true;

                    //now do the postfix processing of the LHS
                    while (ParseExpString)
                    {
                        //check if the next char is an arthimetic operator
                        //if so check if it has a higher precedence than the operator on top on the stack
                        //if its higher then push the operator onto the stack
                        //if not then pop the stack onto the postfix and push the operator
                        if (AddToStack(Strings.Left(sUnParsedExpStr, 1)))
                        {


                            // This branch requires Len to be exactly 1, so only a lone trailing
                            // Chr(255) counts as the end; the same character earlier in the text
                            // is not. The stack is then drained down to its seed.
                            if (Strings.Len(sUnParsedExpStr) == 1 & (Operators.CompareString(sUnParsedExpStr, Conversions.ToString(Strings.Chr(255)), false) == 0))
                            {
                                //we have come to the end of the list
                                ParseExpString = false;
                                sItem = "";

                                // sItem starts as "" so the loop runs at least once. It stops
                                // after the seed Chr(255) has been popped, and that seed is not
                                // copied into the output.
                                while ((Operators.CompareString(sItem, Conversions.ToString(Strings.Chr(255)), false) != 0))
                                {
                                    sItem = Conversions.ToString(welvaLixStack.Pop());
                                    // A "(" still on the stack at the end means the text had more
                                    // "(" than ")".
                                    if ((Operators.CompareString(sItem, "(", false) == 0))
                                    {
                                        //oops
                                        if (!bSuppressError)
                                        {
                                            // Message 3856 from m_Local is used when m_Local is
                                            // set; otherwise the fixed text below is used. The
                                            // same pair appears for every unbalanced-parenthesis
                                            // case in this method.
                                            if (m_Local != null)
                                            {
                                                sMsg = m_Local.GetLocalMessage(3856);
                                            }
                                            else
                                            {
                                                sMsg = "Parenthesis are unbalanced!";
                                            }
                                            // The failure is recorded on objShape.m_ShapeException
                                            // before throwing. The RuleViolatedException catch
                                            // below passes it on to the caller rather than turning
                                            // it into false.
                                            RuleViolatedException vEx = new RuleViolatedException(sMsg);
                                            objShape.m_ShapeException = new ShapeException(vEx.Message);
                                            throw vEx;
                                        }
                                        else
                                        {
                                            // With errors suppressed the method returns false
                                            // without throwing; Operand and PostFix keep whatever
                                            // they held when the error was found.
                                            bParseResult = false;
                                            return bParseResult;
                                        }
                                    }
                                    else
                                    {
                                        // Every popped operator is written after a separating
                                        // space, so "+" following "A B *" becomes "A B * +".
                                        if ((Operators.CompareString(sItem, Conversions.ToString(Strings.Chr(255)), false) != 0))
                                        {
                                            if ((Operators.CompareString(Strings.Right(sPostFix, 1), " ", false) != 0))
                                            {
                                                sPostFix += " ";
                                            }
                                            sPostFix += sItem;
                                        }


                                    }
                                }
                                // The left result is closed with two spaces when it does not
                                // already end in one. Example: for left text "A", if AddToStack
                                // rejects "A", the output is "A" and then "A  ".
                                if ((Operators.CompareString(Strings.Right(sPostFix, 1), " ", false) != 0))
                                {
                                    sPostFix += "  ";
                                }
                                // Emptying the string and the stack leaves no state behind; the
                                // loop then exits because ParseExpString was cleared above.
                                sUnParsedExpStr = "";
                                welvaLixStack.Clear();


                            }
                            else if ((Operators.CompareString(Strings.Left(sUnParsedExpStr, 1), ")", false) == 0))
                            {
                                //discard the left parenthesis
                                sItem = "";
                                // A ")" pops operators into the output until the matching "(" is
                                // popped. The "(" itself is dropped.
                                while ((Operators.CompareString(sItem, "(", false) != 0))
                                {
                                    sItem = Conversions.ToString(welvaLixStack.Pop());
                                    // Hitting the Chr(255) seed before any "(" means this ")" has
                                    // no partner.
                                    if ((Operators.CompareString(sItem, Conversions.ToString(Strings.Chr(255)), false) == 0))
                                    {
                                        //oops
                                        if (!bSuppressError)
                                        {
                                            if (m_Local != null)
                                            {
                                                sMsg = m_Local.GetLocalMessage(3856);
                                            }
                                            else
                                            {
                                                sMsg = "Parenthesis are unbalanced!";
                                            }
                                            RuleViolatedException vEx = new RuleViolatedException(sMsg);
                                            objShape.m_ShapeException = new ShapeException(vEx.Message);
                                            throw vEx;
                                        }
                                        else
                                        {
                                            bParseResult = false;
                                            return bParseResult;
                                        }
                                    }
                                    else
                                    {
                                        if ((Operators.CompareString(sItem, "(", false) != 0))
                                        {
                                            if ((Operators.CompareString(Strings.Right(sPostFix, 1), " ", false) != 0))
                                            {
                                                sPostFix += " ";
                                            }
                                            sPostFix += sItem;
                                        }


                                    }
                                }
                                // The trailing space makes the next operand start a new token
                                // instead of joining the last flushed operator.
                                if ((Operators.CompareString(Strings.Right(sPostFix, 1), " ", false) != 0))
                                {
                                    sPostFix += " ";
                                }
                                // Only the ")" is consumed here; its "(" was already removed from
                                // the stack in the loop above.
                                sUnParsedExpStr = Strings.Right(sUnParsedExpStr, Strings.Len(sUnParsedExpStr) - 1);

                            }
                            else if ((Operators.CompareString(Strings.Left(sUnParsedExpStr, 1), "(", false) == 0))
                            {

                                // In the left pass "(" is pushed without writing a space; the
                                // right pass also appends one.
                                welvaLixStack.Push(Strings.Left(sUnParsedExpStr, 1));
                                sUnParsedExpStr = Strings.Right(sUnParsedExpStr, Strings.Len(sUnParsedExpStr) - 1);

                            }
                            else if (DetermineHigherPrecedence(Strings.Left(sUnParsedExpStr, 1), welvaLixStack))
                            {
                                // When DetermineHigherPrecedence approves the incoming operator
                                // against the stack, the operator is pushed and consumed. The
                                // space written afterwards closes the operand before it: "A"
                                // followed by "*" becomes "A " with "*" waiting on the stack.
                                welvaLixStack.Push(Strings.Left(sUnParsedExpStr, 1));
                                sUnParsedExpStr = Strings.Right(sUnParsedExpStr, Strings.Len(sUnParsedExpStr) - 1);

                                if ((Operators.CompareString(Strings.Right(sPostFix, 1), " ", false) != 0))
                                {
                                    sPostFix += " ";
                                }
                            }
                            else
                            {
                                //have to do some popping
                                sItem = Conversions.ToString(welvaLixStack.Pop());
                                // Otherwise exactly one operator is popped and written between
                                // spaces, and the incoming operator is pushed in its place;
                                // nothing further is popped for this character. Example: with "*"
                                // on top and "+" arriving, if DetermineHigherPrecedence says no,
                                // "A B" becomes "A B * " and "+" waits on the stack.
                                if ((Operators.CompareString(Strings.Right(sPostFix, 1), " ", false) != 0))
                                {
                                    sPostFix += " ";
                                }
                                sPostFix += sItem;

                                if ((Operators.CompareString(Strings.Right(sPostFix, 1), " ", false) != 0))
                                {
                                    sPostFix += " ";
                                }
                                //Replace the operator in the postfix .. its lost it can be retrived again from the stack


                                welvaLixStack.Push(Strings.Left(sUnParsedExpStr, 1));
                                // Consumes the incoming operator that was just pushed.
                                sUnParsedExpStr = Strings.Right(sUnParsedExpStr, Strings.Len(sUnParsedExpStr) - 1);


                            }

                        }
                        else
                        {
                            // Every non-operator character is copied as is, and a space is written
                            // as a space, so spacing in the left side is kept.
                            if ((Operators.CompareString(Strings.Left(sUnParsedExpStr, 1), " ", false) != 0))
                            {
                                sPostFix += Strings.Left(sUnParsedExpStr, 1);
                            }
                            else
                            {
                                sPostFix += " ";
                            }


                            sUnParsedExpStr = Strings.Right(sUnParsedExpStr, Strings.Len(sUnParsedExpStr) - 1);
                        }

                    }


                    // Operand is overwritten with the left side's postfix, replacing the plain
                    // text stored at the split.
                    m_Expression.Operand = sPostFix;


                    // The right-side pass repeats the same steps with a fresh buffer and a
                    // re-seeded stack. It differs in two ways: "(" also writes a space, and "," is
                    // written as a space instead of being copied.
                    sPostFix = "";

                    //now re-initialize sUnParsedExpStr from the saved expression
                    sUnParsedExpStr = sSaveRHSExpr;

                    //add CHR(255) to the expression as a sentinel
                    sUnParsedExpStr += Conversions.ToString(Strings.Chr(255));

                    welvaLixStack.Clear();
                    welvaLixStack.Push(Strings.Chr(255));

                    ParseExpString = true;

                    // Worked example: if DetermineHigherPrecedence approves "+" over the seed and
                    // "*" over "+", then "B+C*D" gives "B", "B ", "B C", "B C ", "B C D". The
                    // sentinel then pops "*" and "+", giving "B C D * + ".
                    while (ParseExpString)
                    {
                        //check for an operator
                        //it is an arthimetic operator
                        //1> if the stack is empty or "(" found on TOS .. push operator onto the stack
                        //2> if it has a higher precedence than TOS .. push operator onto the stack
                        //3> pop the stack onto the postfix .. and push the operator onto the stack
                        if (AddToStack(Strings.Left(sUnParsedExpStr, 1)))
                        {
                            //if the next character is the sentinel then we have come to the end of the expression
                            //in which case pop the entries in the stack onto the postfix till a the sentinel
                            if (Strings.Len(sUnParsedExpStr) == 1 & (Operators.CompareString(sUnParsedExpStr, Conversions.ToString(Strings.Chr(255)), false) == 0))
                            {
                                //we have come to the end of the list
                                ParseExpString = false;
                                sItem = "";

                                while (Operators.CompareString(sItem, Conversions.ToString(Strings.Chr(255)), false) != 0)
                                {
                                    // Same drain as the left pass: operators are written out until
                                    // the seed is popped, and an open "(" is reported as
                                    // unbalanced.
                                    sItem = Conversions.ToString(welvaLixStack.Pop());
                                    if (Operators.CompareString(sItem, "(", false) == 0)
                                    {
                                        //oops
                                        if (!bSuppressError)
                                        {
                                            if (m_Local != null)
                                            {
                                                sMsg = m_Local.GetLocalMessage(3856);
                                            }
                                            else
                                            {
                                                sMsg = "Parenthesis are unbalanced!";
                                            }
                                            RuleViolatedException vEx = new RuleViolatedException(sMsg);
                                            objShape.m_ShapeException = new ShapeException(vEx.Message);
                                            throw vEx;
                                        }
                                        else
                                        {
                                            bParseResult = false;
                                            return bParseResult;
                                        }
                                    }
                                    else
                                    {
                                        if (Operators.CompareString(sItem, Conversions.ToString(Strings.Chr(255)), false) != 0)
                                        {
                                            if (Operators.CompareString(Strings.Right(sPostFix, 1), " ", false) != 0)
                                            {
                                                sPostFix += " ";
                                            }
                                            sPostFix += sItem;
                                        }
                                    }
                                }
                                // Here a single space closes the output, where the left pass adds
                                // two.
                                if (Operators.CompareString(Strings.Right(sPostFix, 1), " ", false) != 0)
                                {
                                    sPostFix += " ";
                                }
                                sUnParsedExpStr = "";
                                welvaLixStack.Clear();
                            }
                            else if (Operators.CompareString(Strings.Left(sUnParsedExpStr, 1), ")", false) == 0)
                            {
                                //discard the left parenthesis
                                sItem = "";
                                while (Operators.CompareString(sItem, "(", false) != 0)
                                {
                                    // Same matching as the left pass: operators move to the output
                                    // until "(" is popped, and reaching the seed means the ")" has
                                    // no partner.
                                    sItem = Conversions.ToString(welvaLixStack.Pop());
                                    if (Operators.CompareString(sItem, Conversions.ToString(Strings.Chr(255)), false) == 0)
                                    {
                                        //oops
                                        if (!bSuppressError)
                                        {
                                            if (m_Local != null)
                                            {
                                                sMsg = m_Local.GetLocalMessage(3856);
                                            }
                                            else
                                            {
                                                sMsg = "Parenthesis are unbalanced!";
                                            }
                                            DecodeString(ref sPostFix);
                                            RuleViolatedException vEx = new RuleViolatedException(sMsg);
                                            objShape.m_ShapeException = new ShapeException(vEx.Message);
                                            throw vEx;
                                        }
                                        else
                                        {
                                            bParseResult = false;
                                            return bParseResult;
                                        }
                                    }
                                    else
                                    {
                                        if (Operators.CompareString(sItem, "(", false) != 0)
                                        {
                                            if (Operators.CompareString(Strings.Right(sPostFix, 1), " ", false) != 0)
                                            {
                                                sPostFix += " ";
                                            }
                                            sPostFix += sItem;
                                        }
                                    }
                                }
                                if (Operators.CompareString(Strings.Right(sPostFix, 1), " ", false) != 0)
                                {
                                    sPostFix += " ";
                                }
                                // Only the ")" is consumed; the flushed operators already sit in
                                // sPostFix followed by a space.
                                sUnParsedExpStr = Strings.Right(sUnParsedExpStr, Strings.Len(sUnParsedExpStr) - 1);

                            }
                            else if (Operators.CompareString(Strings.Left(sUnParsedExpStr, 1), "(", false) == 0)
                            {

                                welvaLixStack.Push(Strings.Left(sUnParsedExpStr, 1));
                                // The space is added even right after another space.
                                // ExpressionIsValid tolerates runs of spaces because it never
                                // pushes an empty lookahead.
                                sPostFix += " ";
                                sUnParsedExpStr = Strings.Right(sUnParsedExpStr, Strings.Len(sUnParsedExpStr) - 1);

                            }
                            else if (DetermineHigherPrecedence(Strings.Left(sUnParsedExpStr, 1), welvaLixStack))
                            {
                                // Same approved-push step as the left pass: the operator waits on
                                // the stack and a space closes the preceding operand.
                                welvaLixStack.Push(Strings.Left(sUnParsedExpStr, 1));
                                sUnParsedExpStr = Strings.Right(sUnParsedExpStr, Strings.Len(sUnParsedExpStr) - 1);

                                if (Operators.CompareString(Strings.Right(sPostFix, 1), " ", false) != 0)
                                {
                                    sPostFix += " ";
                                }
                            }
                            else
                            {
                                //have to do some popping
                                sItem = Conversions.ToString(welvaLixStack.Pop());
                                // Same single pop-and-replace step as the left pass, with the
                                // popped operator written between spaces.
                                if (Operators.CompareString(Strings.Right(sPostFix, 1), " ", false) != 0)
                                {
                                    sPostFix += " ";
                                }
                                sPostFix += sItem;

                                if (Operators.CompareString(Strings.Right(sPostFix, 1), " ", false) != 0)
                                {
                                    sPostFix += " ";
                                }
                                //Replace the operator in the postfix .. its lost it can be retrived again from the stack


                                welvaLixStack.Push(Strings.Left(sUnParsedExpStr, 1));
                                sUnParsedExpStr = Strings.Right(sUnParsedExpStr, Strings.Len(sUnParsedExpStr) - 1);


                            }

                        }
                        else
                        {
                            // A comma becomes a space, so comma-separated items such as "X,Y"
                            // reach ExpressionIsValid as separate tokens "X Y".
                            if ((Operators.CompareString(Strings.Left(sUnParsedExpStr, 1), ",", false) != 0))
                            {
                                sPostFix += Strings.Left(sUnParsedExpStr, 1);
                            }
                            else
                            {
                                sPostFix += " ";
                            }


                            sUnParsedExpStr = Strings.Right(sUnParsedExpStr, Strings.Len(sUnParsedExpStr) - 1);
                        }

                    }

                    // PostFix now holds the right side's postfix text, which ExpressionIsValid
                    // walks.
                    m_Expression.PostFix = sPostFix;


                }


                // Both passes finished without a suppressed error, so bParseResult is still true
                // here.
                return bParseResult;

            }
            catch (RuleViolatedException aRuleEx)
            {
                // SetProjectError records the exception in the Visual Basic Err object. The
                // exception is then rethrown, so rule violations raised above, including the
                // unbalanced-parenthesis ones, reach the caller.
                ProjectData.SetProjectError(aRuleEx);
                RuleViolatedException ex = aRuleEx;
                throw ex;


            }
            catch (Exception ex)
            {
                // Any other exception is cleared, and the method then returns false.
                ProjectData.SetProjectError(ex);
                bParseResult = false;
                ProjectData.ClearProjectError();

            }

            return bParseResult;
        }
        /// <summary>
        /// Determines if the passed in expression is syntactically correct. Where actual values are used and not tokens.
        /// </summary>
        /// <param name="m_Expression">Expression to check for correctness</param>
        /// <param name="sStoreExpStr">Returned expression as added to the Expression structure</param>
        /// <returns>true if expression is correct, false otherwise</returns>
        private bool ExpressionIsValid(ref Expression m_Expression, string sStoreExpStr)
        {
            // blnPopped keeps the main loop running. It is cleared only after the whole postfix
            // text has been consumed and EvalItem has had its final call.
            bool blnPopped;
            string sMsg = "";
            bool blnExpressionIsValid = true;

            // sExpression is consumed from the front. sLookahead collects the characters of the
            // current operand until a space or an operator ends it.
            string sExpression;
            string sLookahead = "";

            //copy the postfix expression into sExpression
            sExpression = m_Expression.PostFix;
            // Unlike ParseExpressionString, this method pushes no Chr(255) seed, so the stack
            // starts with no items.
            welvaLixStack.Clear();

            blnPopped = true;
            string sExp = m_Expression.PostFix;
            // For text containing code 194 or 236 (stored verbatim by ParseExpressionString), only
            // the text between the first "(" and the first ")" is evaluated. It is pushed as one
            // item, and EvalItem is called with that code as the operator. The final check below
            // then decides the result.
            if (Strings.InStr(sExp, Conversions.ToString(Strings.Chr(194)), CompareMethod.Binary) > 0)
            {
                // Example: for "F(ab)", "(" is at 2 and ")" at 5, so Mid(s, 3, 5 - 2 - 1) gives
                // "ab". Parentheses are not matched, so the first ")" ends the slice.
                string sParseExp = Strings.Mid(sExp, Strings.InStr(sExp, "(", CompareMethod.Binary) + 1, Strings.InStr(sExp, ")", CompareMethod.Binary) - Strings.InStr(sExp, "(", CompareMethod.Binary) - 1);
                welvaLixStack.Push(sParseExp);
                EvalItem(ref welvaLixStack, Conversions.ToString(Strings.Chr(194)), Conversions.ToString(Strings.Chr(194)), ref m_Expression);
            }
            else if (Strings.InStr(sExp, Conversions.ToString(Strings.Chr(236)), CompareMethod.Binary) > 0)
            {
                string sParseExp = Strings.Mid(sExp, Strings.InStr(sExp, "(", CompareMethod.Binary) + 1, Strings.InStr(sExp, ")", CompareMethod.Binary) - Strings.InStr(sExp, "(", CompareMethod.Binary) - 1);
                welvaLixStack.Push(sParseExp);
                EvalItem(ref welvaLixStack, Conversions.ToString(Strings.Chr(236)), Conversions.ToString(Strings.Chr(236)), ref m_Expression);
            }
            else
            {
                // Main walk over the postfix, one character per step. Operand characters build
                // sLookahead, a space pushes it as one item, and any other character is handed to
                // EvalItem as an operator.
                while (blnPopped)
                {
                    // At the end EvalItem is called once more with an empty operator and an empty
                    // remainder, then the loop stops; the check after the loop decides the result.
                    if ((Operators.CompareString(sExpression, "", false) == 0))
                    {
                        //we have gone past the end of the expression displying the results obtained so far
                        EvalItem(ref welvaLixStack, "", sExpression, ref m_Expression);
                        blnPopped = false;
                    }
                    else if ((Operators.CompareString(Strings.Left(sExpression, 1), Conversions.ToString(Strings.Chr(234)), false) == 0))
                    {
                        // Chr(234) is pushed, and then the stack is emptied into welvaLixStack1
                        // down to Chr(231). The reversal puts the items back in their original
                        // order for the inner evaluation.
                        welvaLixStack.Push(Strings.Left(sExpression, 1));
                        // Example: if the stack holds (top first) b, a, Chr(231), then the pushed
                        // Chr(234) is popped first, then b, a and Chr(231). welvaLixStack1 ends up
                        // holding (top first) Chr(231), a, b, Chr(234).
                        System.Collections.Stack welvaLixStack1 = new System.Collections.Stack();
                        string sTmp = "";
                        //pop items off the stack till we encounter a "?"
                        while ((Operators.CompareString(sTmp, Conversions.ToString(Strings.Chr(231)), false) != 0))
                        {
                            // Running down to a Chr(255) before any Chr(231) means the conditional
                            // has no opening marker. Message 3854 or the fixed text is reported
                            // the same way as the parenthesis errors.
                            sTmp = Conversions.ToString(welvaLixStack.Pop());
                            if ((Operators.CompareString(sTmp, Conversions.ToString(Strings.Chr(255)), false) == 0))
                            {
                                //stack empty and we encountered a sentinel
                                //this is a problem so just display an error
                                if (!bSuppressError)
                                {
                                    if (m_Local != null)
                                    {
                                        sMsg = m_Local.GetLocalMessage(3854);
                                    }
                                    else
                                    {
                                        sMsg = "Conditionals are unbalanced!";
                                    }
                                    RuleViolatedException vEx = new RuleViolatedException(sMsg);
                                    objShape.m_ShapeException = new ShapeException(vEx.Message);
                                    throw vEx;
                                }
                                else
                                {
                                    blnExpressionIsValid = false;
                                    return blnExpressionIsValid;
                                }
                            }

                            // Every popped item is copied, including the pushed Chr(234) and the
                            // Chr(231) that ends the loop.
                            welvaLixStack1.Push(sTmp);
                        }


                        // Items are popped from welvaLixStack1 and fed to EvalItem on that same
                        // stack, starting with Chr(231) and ending when Chr(234) comes off. The
                        // main stack is not touched during this inner evaluation.
                        while ((Operators.CompareString(sTmp, Conversions.ToString(Strings.Chr(234)), false) != 0))
                        {

                            sTmp = Conversions.ToString(welvaLixStack1.Pop());


                            EvalItem(ref welvaLixStack1, sTmp, sTmp, ref m_Expression);
                        }

                        //check if the collection created above has only one item in it
                        //which should be a valid return value (0 or 1)
                        if (!(welvaLixStack1.Count == 1) | !((Operators.CompareString(Utilities.vTStr(welvaLixStack1.Peek()), "1", false) == 0)) | !(Operators.CompareString(sTmp, Conversions.ToString(Strings.Chr(234)), false) == 0))
                        {
                            // The inner evaluation must leave exactly one item reading "1" and
                            // must have ended on Chr(234). On failure the method does not return:
                            // the result is marked false, bSuppressError is set, and the walk
                            // continues without pushing anything for this conditional.
                            blnExpressionIsValid = false;
                            if (!this.bSuppressError)
                            {
                                this.bSuppressError = true;
                            }
                        }
                        else
                        {
                            // On success the whole conditional is replaced on the main stack by
                            // the integer 1, which the final check reads through vTStr and
                            // compares with "1".
                            welvaLixStack.Push(1);
                        }

                        // Only the Chr(234) character is consumed; the items it used were already
                        // removed from the main stack.
                        sExpression = Strings.Right(sExpression, Strings.Len(sExpression) - 1);


                    }
                    else if ((Operators.CompareString(Strings.Left(sExpression, 1), " ", false) == 0))
                    {

                        // A space ends the current operand, and a non-empty sLookahead is pushed
                        // as one item. Runs of spaces push nothing extra because sLookahead is
                        // empty by then. Example: "AB C" pushes "AB" at the first space.
                        if ((Operators.CompareString(sLookahead, "", false) != 0))
                        {
                            //push the term onto the stack
                            welvaLixStack.Push(sLookahead);
                        }

                        sLookahead = "";


                        //remove the space from sExpression
                        sExpression = Strings.Right(sExpression, Strings.Len(sExpression) - 1);

                    }
                    else
                    {
                        // AddToEvalStack decides which characters belong to an operand. Each
                        // accepted character is appended to sLookahead and consumed.
                        if (AddToEvalStack(Strings.Left(sExpression, 1)))
                        {
                            //add the variable to the lookahead variable
                            sLookahead += Strings.Left(sExpression, 1);
                            sExpression = Strings.Right(sExpression, Strings.Len(sExpression) - 1);
                        }
                        else
                        {
                            // Any other character is treated as an operator, and a pending operand
                            // is pushed first so EvalItem finds it on the stack.
                            if ((Operators.CompareString(sLookahead, "", false) != 0))
                            {
                                //push the variable onto the stack
                                welvaLixStack.Push(sLookahead);
                            }


                            // EvalItem gets the operator, the remaining postfix text starting at
                            // that operator, and the expression by reference.
                            EvalItem(ref welvaLixStack, Strings.Left(sExpression, 1), sExpression, ref m_Expression);
                            // A Chr(255) on top of the stack after EvalItem is treated as a failed
                            // step. The method returns false at once, and bSuppressError is true
                            // afterwards on both paths.
                            if (Operators.CompareString(Utilities.vTStr(welvaLixStack.Peek()), Conversions.ToString(Strings.Chr(255)), false) == 0)
                            {
                                blnExpressionIsValid = false;
                                if ((bSuppressError))
                                {
                                    return blnExpressionIsValid;
                                }

                                bSuppressError = true;
                                return blnExpressionIsValid;

                            }
                            // The operator is consumed only after a step that did not fail.
                            sExpression = Strings.Right(sExpression, Strings.Len(sExpression) - 1);
                        }
                    }
                }
            }

            //check if the stack has only an item and if that item is "1"
            if (!(welvaLixStack.Count == 1) || !(Operators.CompareString(Utilities.vTStr(welvaLixStack.Peek()), "1", false) == 0) || !(Operators.CompareString(sLookahead, "", false) == 0))
            {
                // Valid means the stack holds exactly one item that reads "1" and no operand is
                // pending. The || order makes Peek run only when Count is exactly 1. Example: "A B
                // +" is valid when EvalItem leaves a single "1"; a leftover second item or a "0"
                // makes it invalid.
                blnExpressionIsValid = false;
                if (!this.bSuppressError)
                {
                    // The flag stays set on the instance, so later unbalanced parentheses or
                    // conditionals in either method return false instead of throwing.
                    this.bSuppressError = true;
                }
            }

            return blnExpressionIsValid;
        }
    }
}

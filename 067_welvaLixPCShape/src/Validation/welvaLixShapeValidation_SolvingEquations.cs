/*
 * Evaluates a shape-validation expression held as a postfix string and returns its numeric value,
 * using the shape, the bar mark data and the localized message source held by the instance.
 * SolveExpression walks the postfix text one character at a time. It collects operand names on a
 * stack of strings and hands each operator character to SolveItem. SolveItem asks
 * GetNumberOfParameters for an operand code and sends the work to one of the SolveParameters
 * helpers. Each helper pops what it needs, then pushes its answer as a string, with Chr(255) used
 * as the shared error flag. Groups that open with Chr(231) are solved by recursive calls on a
 * fresh stack, and every failure throws RuleViolatedException, in most paths after recording
 * objShape.m_ShapeException.
 */
using System;
using System.Collections.Generic;
using welvaLix.PC.Common;
using welvaLix.PC.Common.BarSize;
using welvaLix.PC.MiscFunctions;
using welvaLix.PC.Shape;
using welvaLix.PC.Shape.DAL;
using welvaLix.PC.Framework;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic;

namespace welvaLix.PC.Shape.Validation
{
    public partial class welvaLixShapeValidation
    {
        /// <summary>
        /// The result is the double parsed from the top of SolveStack once the postfix text has
        /// been used up. SolveStack is cleared on entry, so a caller's stack never carries values
        /// into a new evaluation. Nested groups call this method again with their own stack, so a
        /// failure deep inside propagates out as the same exception.
        /// </summary>
        private double SolveExpression(ref System.Collections.Stack SolveStack, ref welvaLixShapeValidation.Expression m_Expression, 
            welvaLixShapeValidation.BarMarkInformation uBMI, string sUML, int BldgCodeKey, int LapTableKey)
        {

            // Despite its name, this flag means the scan is not yet finished. Only the
            // empty-postfix branch sets it to false, so every normal pass through the loop ends
            // there.
            bool bStackEmpty;
            string sErrMsg = "";
            string ItemToChk;
            double dSolved = 0d;

            // pf is consumed from the left as tokens are handled. The caller's
            // m_Expression.PostFix text is left as it is.
            string pf = m_Expression.PostFix;
            SolveStack.Clear();
            bStackEmpty = true;
            ItemToChk = "";
            // When the postfix contains Chr(194) or Chr(236) anywhere, that character is solved as
            // a single operator and the character-by-character scan is skipped altogether.
            if (Strings.InStr(pf, Strings.Chr(194) + "", CompareMethod.Binary) > 0)
            {
                SolveItem(ref welvaLixStack, (Strings.Chr(194) + "").ToString(), (Strings.Chr(194) + "").ToString(), ref m_Expression, uBMI, sUML, BldgCodeKey, LapTableKey);
            }
            else if (Strings.InStr(pf, Strings.Chr(236) + "", CompareMethod.Binary) > 0)
            {
                SolveItem(ref welvaLixStack, (Strings.Chr(236) + "").ToString(), (Strings.Chr(236) + "").ToString(), ref m_Expression, uBMI, sUML, BldgCodeKey, LapTableKey);
            }
            else
            {
                while (bStackEmpty)
                {
                    // Reaching the end of the text gives SolveItem one last call with an empty
                    // operator and then stops the loop. The value left on top of the stack becomes
                    // the answer.
                    if (pf == "")
                    {
                        SolveItem(ref SolveStack, "", pf, ref m_Expression, uBMI, sUML, BldgCodeKey, LapTableKey);
                        bStackEmpty = false;
                    }
                    else if (Strings.Left(pf, 1) == Strings.Chr(231) + "")
                    {
                        //Solve operands within nested operators first.  If 
                        //  they error, recursion will propogate error stack 
                        //  up to calling routine...
                        string ExprTbl = "";
                        string OpValue = "";
                        welvaLixShapeValidation.Expression clsNestedExpr;
                        // nestedBrkts is a depth counter for the scans that follow. Depth 1 is the
                        // current group level, and each Chr(231) read at that level or deeper adds
                        // one.
                        int nestedBrkts = 1;
                        double NestedAns;
                        // The nested groups get a separate stack so that their operands cannot mix
                        // with the values already pushed on SolveStack.
                        System.Collections.Stack NestedStack = new System.Collections.Stack();
                        NestedAns = 0d;
                        // This holds the value pushed for the whole group. It starts as the
                        // Chr(255) error flag, and it is pushed unchanged if no section is chosen
                        // below.
                        string sRetVal_SolveExpression = Strings.Chr(255) + "";

                        // Drops the opening Chr(231) so the scan starts on the first character of
                        // the inner expression.
                        string Expr = Strings.Right(pf, pf.Length - 1);
                        // If no Chr(232) follows, OpValue never matches and the scan runs past the
                        // end of Expr. A well-formed group must therefore contain that marker.
                        while (Strings.Left(OpValue, 1) != Strings.Chr(232) + "")
                        {
                            ExprTbl = ExprTbl + OpValue;
                            OpValue = Strings.Left(Expr, 1);
                            Expr = Strings.Right(Expr, Expr.Length - 1);
                        }
                        // The scan appends the previous character before reading the next, so the
                        // loop stops with the Chr(232) marker in OpValue and ExprTbl holding the
                        // inner expression without the marker.
                        clsNestedExpr.Operand = m_Expression.Operand;
                        // The nested expression reuses the parent's Operand and Operator and swaps
                        // in only the inner postfix. Helpers that read clsExp.Operand, such as the
                        // bar mark and leg lookups, still see the parent's reference.
                        clsNestedExpr.Operator = m_Expression.Operator;
                        clsNestedExpr.PostFix = ExprTbl;
                        // The inner result decides which section after the marker gets solved.
                        // Zero takes the branch below, and any other value takes the "Was an
                        // operator" branch.
                        NestedAns = SolveExpression(ref NestedStack, ref clsNestedExpr, uBMI, sUML, BldgCodeKey, LapTableKey);
                        ExprTbl = "";
                        OpValue = "";
                        // Both the section text and the nested stack are reset so the section
                        // solved next starts from empty state.
                        NestedStack.Clear();

                        //Non-Occurance of operator.  Process as simple operand...
                        if (NestedAns == 0d)
                        {
                            // This scans at depth 1 for the first Chr(233) or Chr(234) that ends
                            // the first section. On a break, Expr still begins with that marker
                            // and OpValue holds it.
                            while (Expr != "")
                            {
                                OpValue = Strings.Left(Expr, 1);
                                // A Chr(231) at depth 1 raises the depth to 2, and a matching
                                // Chr(234) at depth greater than 1 lowers it again. Example: the
                                // text Chr(231) x Chr(234) Chr(233) goes from depth 1 to 2 and
                                // back to 1, and only then does the Chr(233) stop the scan.
                                if (((Strings.Left(Expr, 1) == Strings.Chr(231) + "")) && (nestedBrkts == 1))
                                {
                                    nestedBrkts = nestedBrkts + 1;
                                }
                                else if (((Strings.Left(Expr, 1) == Strings.Chr(232) + "")) && (nestedBrkts == 1))
                                {
                                    // A Chr(232) at depth 1 means a close marker appears with no
                                    // group open at this level, so the expression is rejected with
                                    // message 3961.
                                    RuleViolatedException E;
                                    if (m_Local != null)
                                    {
                                        sErrMsg = m_Local.GetLocalMessage(3961, "", "", "", "", "", "");
                                    }
                                    else
                                    {
                                        sErrMsg = "Can not solve due to invalid expression.";
                                    }
                                    E = new RuleViolatedException(sErrMsg);
                                    objShape.m_ShapeException = new welvaLix.PC.Shape.ShapeException(E.Message);
                                    throw E;
                                }
                                else if (((Strings.Left(Expr, 1) == Strings.Chr(233) + "")) && (nestedBrkts == 1))
                                {
                                    break;
                                }
                                else if (((Strings.Left(Expr, 1) == Strings.Chr(234) + "")) && (nestedBrkts == 1))
                                {
                                    break;
                                }
                                else if (((Strings.Left(OpValue, 1) == Strings.Chr(231) + "")) && (nestedBrkts > 1))
                                {
                                    nestedBrkts = nestedBrkts + 1;
                                }
                                else if (((Strings.Left(OpValue, 1) == Strings.Chr(232) + "")) && (nestedBrkts > 1))
                                {
                                    //Inside a deeper nesting level, keep scanning...
                                }
                                else if (((Strings.Left(OpValue, 1) == Strings.Chr(233) + "")) && (nestedBrkts > 1))
                                {
                                    //Inside a deeper nesting level, keep scanning...
                                }
                                else if (((Strings.Left(OpValue, 1) == Strings.Chr(234) + "")) && (nestedBrkts > 1))
                                {
                                    nestedBrkts = nestedBrkts - 1;
                                }
                                Expr = Strings.Right(Expr, Expr.Length - 1);
                            }
                            // For a zero inner result, a first section that ended at Chr(233)
                            // means the section after Chr(233) is the one that gets solved.
                            if (Strings.Left(OpValue, 1) == Strings.Chr(233) + "")
                            {
                                // Steps past the Chr(233) and resets the depth, so the second
                                // section is scanned as a fresh level.
                                Expr = Strings.Right(Expr, Expr.Length - 1);
                                nestedBrkts = 1;
                                while (Expr != "")
                                {
                                    OpValue = Strings.Left(Expr, 1);
                                    // Each character is appended before it is tested, so when the
                                    // loop breaks on Chr(234), ExprTbl ends with that marker. The
                                    // marker is trimmed off after the loop.
                                    ExprTbl = ExprTbl + OpValue;
                                    if (((Strings.Left(Expr, 1) == Strings.Chr(231) + "")) && (nestedBrkts == 1))
                                    {
                                        nestedBrkts = nestedBrkts + 1;
                                    }
                                    else if (((Strings.Left(Expr, 1) == Strings.Chr(232) + "")) && (nestedBrkts == 1))
                                    {
                                        RuleViolatedException E;
                                        if (m_Local != null)
                                        {
                                            sErrMsg = m_Local.GetLocalMessage(3961, "", "", "", "", "", "");
                                        }
                                        else
                                        {
                                            sErrMsg = "Can not solve due to invalid expression.";
                                        }
                                        E = new RuleViolatedException(sErrMsg);
                                        objShape.m_ShapeException = new welvaLix.PC.Shape.ShapeException(E.Message);
                                        throw E;
                                    }
                                    else if (((Strings.Left(Expr, 1) == Strings.Chr(233) + "")) && (nestedBrkts == 1))
                                    {
                                        // A second Chr(233) at depth 1 inside the section after
                                        // Chr(233) is rejected as an invalid expression.
                                        RuleViolatedException E;
                                        if (m_Local != null)
                                        {
                                            sErrMsg = m_Local.GetLocalMessage(3961, "", "", "", "", "", "");
                                        }
                                        else
                                        {
                                            sErrMsg = "Can not solve due to invalid expression.";
                                        }
                                        E = new RuleViolatedException(sErrMsg);
                                        objShape.m_ShapeException = new welvaLix.PC.Shape.ShapeException(E.Message);
                                        throw E;
                                    }
                                    else if (((Strings.Left(Expr, 1) == Strings.Chr(234) + "")) && (nestedBrkts == 1))
                                    {
                                        break;
                                    }
                                    else if (((Strings.Left(OpValue, 1) == Strings.Chr(231) + "")) && (nestedBrkts > 1))
                                    {
                                        nestedBrkts = nestedBrkts + 1;
                                    }
                                    else if (((Strings.Left(OpValue, 1) == Strings.Chr(232) + "")) && (nestedBrkts > 1))
                                    {
                                        //Inside a deeper nesting level, keep scanning...
                                    }
                                    else if (((Strings.Left(OpValue, 1) == Strings.Chr(233) + "")) && (nestedBrkts > 1))
                                    {
                                        //Inside a deeper nesting level, keep scanning...
                                    }
                                    else if (((Strings.Left(OpValue, 1) == Strings.Chr(234) + "")) && (nestedBrkts > 1))
                                    {
                                        nestedBrkts = nestedBrkts - 1;
                                    }
                                    Expr = Strings.Right(Expr, Expr.Length - 1);
                                }
                                // The first line drops the trailing Chr(234) that was copied into
                                // ExprTbl, and the second drops it from the head of Expr, so
                                // scanning resumes just after the group.
                                ExprTbl = Strings.Left(ExprTbl, ExprTbl.Length - 1);
                                Expr = Strings.Right(Expr, Expr.Length - 1);
                                clsNestedExpr.Operand = m_Expression.Operand;
                                clsNestedExpr.Operator = m_Expression.Operator;
                                clsNestedExpr.PostFix = ExprTbl;
                                // The recursive result is turned back into text because the
                                // evaluation stack holds strings.
                                sRetVal_SolveExpression = Utilities.vTStr(SolveExpression(ref NestedStack, ref clsNestedExpr, uBMI, sUML, BldgCodeKey, LapTableKey));
                            }
                            else if (Strings.Left(OpValue, 1) == Strings.Chr(234) + "") // It was a bar mark reference...
                            {
                                // When the first section ended directly at Chr(234), the group is
                                // read as a bar mark reference. Its value is the Length of a
                                // component of objShape, not a recursive solve.
                                Expr = Strings.Right(Expr, Expr.Length - 1);
                                // The component name is taken from the parent Operand, from the
                                // third character up to the character before the first "]".
                                // Example: "L[A1]" has "]" at position 5, so Mid(…, 3, 2) gives
                                // "A1".
                                sRetVal_SolveExpression = Utilities.vTStr(objShape.Components[objShape.Components.IndexOf(Strings.Mid(m_Expression.Operand, 3, Strings.InStr(m_Expression.Operand, "]", CompareMethod.Binary) - 3))].Length);
                            }
                        }
                        else //Was an operator...
                        {
                            // A nonzero inner result selects the section before Chr(233). Here the
                            // characters are collected from the start, including the marker that
                            // ends the scan.
                            while (Expr != "")
                            {
                                OpValue = Strings.Left(Expr, 1);
                                ExprTbl = ExprTbl + OpValue;
                                if (((Strings.Left(Expr, 1) == Strings.Chr(231) + "")) && (nestedBrkts == 1))
                                {
                                    nestedBrkts = nestedBrkts + 1;
                                }
                                else if (((Strings.Left(Expr, 1) == Strings.Chr(232) + "")) && (nestedBrkts == 1))
                                {
                                    RuleViolatedException E;
                                    if (m_Local != null)
                                    {
                                        sErrMsg = m_Local.GetLocalMessage(3961, "", "", "", "", "", "");
                                    }
                                    else
                                    {
                                        sErrMsg = "Can not solve due to invalid expression.";
                                    }
                                    E = new RuleViolatedException(sErrMsg);
                                    objShape.m_ShapeException = new welvaLix.PC.Shape.ShapeException(E.Message);
                                    throw E;
                                }
                                else if (((Strings.Left(Expr, 1) == Strings.Chr(233) + "")) && (nestedBrkts == 1))
                                {
                                    break;
                                }
                                else if (((Strings.Left(Expr, 1) == Strings.Chr(234) + "")) && (nestedBrkts == 1))
                                {
                                    break;
                                }
                                else if (((Strings.Left(OpValue, 1) == Strings.Chr(231) + "")) && (nestedBrkts > 1))
                                {
                                    nestedBrkts = nestedBrkts + 1;
                                }
                                else if (((Strings.Left(OpValue, 1) == Strings.Chr(232) + "")) && (nestedBrkts > 1))
                                {
                                    //Inside a deeper nesting level, keep scanning...
                                }
                                else if (((Strings.Left(OpValue, 1) == Strings.Chr(233) + "")) && (nestedBrkts > 1))
                                {
                                    //Inside a deeper nesting level, keep scanning...
                                }
                                else if (((Strings.Left(OpValue, 1) == Strings.Chr(234) + "")) && (nestedBrkts > 1))
                                {
                                    nestedBrkts = nestedBrkts - 1;
                                }
                                Expr = Strings.Right(Expr, Expr.Length - 1);
                            }
                            // If that section ended at Chr(233), the part between Chr(233) and the
                            // closing Chr(234) is skipped without being collected. It is only
                            // checked for nesting and must end at a depth-1 Chr(234).
                            if (Strings.Left(OpValue, 1) == Strings.Chr(233) + "")
                            {
                                Expr = Strings.Right(Expr, Expr.Length - 1);
                                nestedBrkts = 1;
                                // Unlike the zero-result scan, this loop never appends to ExprTbl.
                                // The skipped section never reaches the recursive solve.
                                while (Expr != "")
                                {
                                    OpValue = Strings.Left(Expr, 1);
                                    if (((Strings.Left(Expr, 1) == Strings.Chr(231) + "")) && (nestedBrkts == 1))
                                    {
                                        nestedBrkts = nestedBrkts + 1;
                                    }
                                    else if (((Strings.Left(Expr, 1) == Strings.Chr(232) + "")) && (nestedBrkts == 1))
                                    {
                                        RuleViolatedException E;
                                        if (m_Local != null)
                                        {
                                            sErrMsg = m_Local.GetLocalMessage(3961, "", "", "", "", "", "");
                                        }
                                        else
                                        {
                                            sErrMsg = "Can not solve due to invalid expression.";
                                        }
                                        E = new RuleViolatedException(sErrMsg);
                                        objShape.m_ShapeException = new welvaLix.PC.Shape.ShapeException(E.Message);
                                        throw E;
                                    }
                                    else if (((Strings.Left(Expr, 1) == Strings.Chr(233) + "")) && (nestedBrkts == 1))
                                    {
                                        RuleViolatedException E;
                                        if (m_Local != null)
                                        {
                                            sErrMsg = m_Local.GetLocalMessage(3961, "", "", "", "", "", "");
                                        }
                                        else
                                        {
                                            sErrMsg = "Can not solve due to invalid expression.";
                                        }
                                        E = new RuleViolatedException(sErrMsg);
                                        objShape.m_ShapeException = new welvaLix.PC.Shape.ShapeException(E.Message);
                                        throw E;
                                    }
                                    else if (((Strings.Left(Expr, 1) == Strings.Chr(234) + "")) && (nestedBrkts == 1))
                                    {
                                        break;
                                    }
                                    else if (((Strings.Left(OpValue, 1) == Strings.Chr(231) + "")) && (nestedBrkts > 1))
                                    {
                                        nestedBrkts = nestedBrkts + 1;
                                    }
                                    else if (((Strings.Left(OpValue, 1) == Strings.Chr(232) + "")) && (nestedBrkts > 1))
                                    {
                                        //Inside a deeper nesting level, keep scanning...
                                    }
                                    else if (((Strings.Left(OpValue, 1) == Strings.Chr(233) + "")) && (nestedBrkts > 1))
                                    {
                                        //Inside a deeper nesting level, keep scanning...
                                    }
                                    else if (((Strings.Left(OpValue, 1) == Strings.Chr(234) + "")) && (nestedBrkts > 1))
                                    {
                                        nestedBrkts = nestedBrkts - 1;
                                    }
                                    Expr = Strings.Right(Expr, Expr.Length - 1);
                                }
                                // If the skipped section ends without a depth-1 Chr(234), OpValue
                                // is just the last character read, and the group is rejected as
                                // invalid.
                                if (Strings.Left(OpValue, 1) == Strings.Chr(234) + "")
                                {
                                    // The closing marker is stepped past below.
                                }
                                else
                                {
                                    RuleViolatedException E;
                                    if (m_Local != null)
                                    {
                                        sErrMsg = m_Local.GetLocalMessage(3961, "", "", "", "", "", "");
                                    }
                                    else
                                    {
                                        sErrMsg = "Can not solve due to invalid expression.";
                                    }
                                    E = new RuleViolatedException(sErrMsg);
                                    objShape.m_ShapeException = new welvaLix.PC.Shape.ShapeException(E.Message);
                                    throw E;
                                }
                            }
                            else
                            {
                                // A first section that ran to the end of the text without meeting
                                // Chr(233) or Chr(234) is rejected. This throw raises the
                                // exception without setting objShape.m_ShapeException.
                                if (Strings.Left(OpValue, 1) != Strings.Chr(234) + "")
                                {
                                    RuleViolatedException E;
                                    if (m_Local != null)
                                    {
                                        sErrMsg = m_Local.GetLocalMessage(3961, "", "", "", "", "", "");
                                    }
                                    else
                                    {
                                        sErrMsg = "Can not solve due to invalid expression.";
                                    }
                                    E = new RuleViolatedException(sErrMsg);
                                    throw E;
                                }
                            }
                            // The trailing marker that ended the first section, Chr(233) or
                            // Chr(234), is dropped from ExprTbl. The Chr(234) at the head of Expr
                            // is stepped past.
                            ExprTbl = Strings.Left(ExprTbl, ExprTbl.Length - 1);
                            Expr = Strings.Right(Expr, Expr.Length - 1);
                            clsNestedExpr.Operand = m_Expression.Operand;
                            clsNestedExpr.Operator = m_Expression.Operator;
                            clsNestedExpr.PostFix = ExprTbl;
                            // Only the section before Chr(233) is solved here. Example: with a
                            // nonzero inner result, the text a Chr(233) b Chr(234) solves "a" and
                            // discards "b".
                            sRetVal_SolveExpression = Utilities.vTStr(SolveExpression(ref NestedStack, ref clsNestedExpr, uBMI, sUML, BldgCodeKey, LapTableKey));
                        }
                        // Scanning of the outer expression resumes with whatever follows the
                        // closing Chr(234) of the group.
                        pf = Expr;
                        // The group result, or the Chr(255) flag if no section was chosen, is
                        // pushed as a single operand. No error check follows this push, unlike the
                        // operator path.
                        SolveStack.Push(sRetVal_SolveExpression);
                    }
                    else if (Strings.Left(pf, 1) == " ")
                    {
                        // A space ends the operand name being built. The name is pushed only if it
                        // is non-empty, so repeated spaces push nothing.
                        if (ItemToChk != "")
                        {
                            SolveStack.Push(ItemToChk);
                        }
                        ItemToChk = "";
                        pf = Strings.Right(pf, (Strings.Len(pf) - 1));
                    }
                    //Determine if we are building the operand name, or hit an operator
                    else if (AddToEvalStack(Strings.Left(pf, 1)) == false)
                    {
                        // Any operand name collected just before the operator character is pushed
                        // first, so SolveItem can pop it as an argument.
                        if (ItemToChk != "")
                        {
                            SolveStack.Push(ItemToChk);
                        }
                        // The full remaining postfix is passed along with the operator, because
                        // some helpers take their input from pfString rather than from the stack.
                        SolveItem(ref SolveStack, Strings.Left(pf, 1), pf, ref m_Expression, uBMI, sUML, BldgCodeKey, LapTableKey);

                        // The helpers signal failure by pushing Chr(255). This check runs after
                        // each operator, which turns such a flag into message 3962, and it relies
                        // on SolveItem having left at least one item on the stack.
                        if (Utilities.vTStr(SolveStack.Peek()) == Strings.Chr(255) + "")
                        {
                            //Solve operand returned "error flg".  Ret failure flg & exit...
                            dSolved = 0d;
                            RuleViolatedException E;
                            if (m_Local != null)
                            {
                                sErrMsg = m_Local.GetLocalMessage(3962, "", "", "", "", "", "");
                            }
                            else
                            {
                                sErrMsg = "Unexpected error occured when trying to solve expression.";
                            }
                            E = new RuleViolatedException(sErrMsg);
                            objShape.m_ShapeException = new welvaLix.PC.Shape.ShapeException(E.Message);
                            throw E;
                        }
                        
                        // Only the single operator character is consumed. Characters after it are
                        // handled on later passes of the loop.
                        pf = Strings.Right(pf, (Strings.Len(pf) - 1));
                    }
                    else
                    {
                        // AddToEvalStack returned true, so the character belongs to an operand
                        // name and is added to the pending token.
                        ItemToChk = ItemToChk + Strings.Left(pf, 1);
                        pf = Strings.Right(pf, (Strings.Len(pf) - 1));
                    }
                }
            }
            // Utilities.vDbl converts the string on top of the stack to the double that is
            // returned. The value is popped, so SolveStack is left without it.
            dSolved = Utilities.vDbl(SolveStack.Pop());
            return dSolved;
        }


        /// <summary>
        /// This dispatches one operator by the operand code that GetNumberOfParameters returns for
        /// it. Codes -5, -4, -2, -1, 0, 1 and 2 each go to their own helper. Any other code calls
        /// no helper and leaves m_Stack as it was.
        /// </summary>
        private void SolveItem(ref System.Collections.Stack m_Stack, string sOperator, string pfString, ref welvaLixShapeValidation.Expression clsExp, 
            welvaLixShapeValidation.BarMarkInformation uBMI, string sUML, int BldgCodeKey, int LapTableKey)
        {
            string op1 = "";
            int operands;
            string BarSzKey = "";
            string legtype = "";
            string Answer;
            string sErrMsg = "";

            Answer = "";

            // The message 3963 text is looked up once here and handed to the helpers for their own
            // errors. SolveParametersEqualNeg2 may replace it with message 3964 inside its own
            // copy.
            if (m_Local != null)
            {
                sErrMsg = m_Local.GetLocalMessage(3963, "", "", "", "", "", "");
            }
            else
            {
                sErrMsg = "Unable to solve equation.";
            }

            operands = GetNumberOfParameters(sOperator);
            if (operands == -5)
            {
                SolveParametersEqualNeg5(ref m_Stack, sOperator, clsExp, uBMI);
            }
            else if (operands == -4)
            {
                SolveParametersEqualNeg4(ref m_Stack, sOperator, uBMI, clsExp);
            }
            else if (operands == -2)
            {
                // The stack is passed without ref here, but Stack is a reference type, so this
                // helper's pops and pushes still change the caller's stack.
                SolveParametersEqualNeg2(m_Stack, clsExp, ref op1, ref Answer, sErrMsg);
            }
            else if (operands == -1)
            {
                SolveParametersEqualNeg1(ref m_Stack, clsExp, pfString, sErrMsg, sUML, uBMI, BldgCodeKey, LapTableKey);
            }
            else if (operands == 0)
            {
                SolveParametersEqual0(ref m_Stack, sOperator, pfString, clsExp, uBMI, ref op1, ref Answer, sErrMsg);
            }
            else if (operands == 1)
            {
                SolveParametersEqual1(ref m_Stack, sOperator, clsExp, uBMI, ref op1, ref Answer, sErrMsg, sUML, LapTableKey);
            }
            else if (operands == 2)
            {
                SolveParametersEqual2(ref m_Stack, sOperator, clsExp, ref BarSzKey, ref legtype, ref Answer, sErrMsg, sUML);
            }
        }

        /// <summary>
        /// //Next two operands are a bar mark and a leg number or array type param...
        /// </summary>
        /// <param name="m_Stack"></param>
        /// <param name="sOperator"></param>
        /// <param name="clsExp"></param>
        /// <param name="uBMI"></param>
        private void SolveParametersEqualNeg5(ref System.Collections.Stack m_Stack, string sOperator, welvaLixShapeValidation.Expression clsExp, welvaLixShapeValidation.BarMarkInformation uBMI)
        {
            // The answer starts as the Chr(255) error flag. Any operator other than "Ã" therefore
            // pushes the flag, which SolveExpression then turns into an exception.
            string Answer = Strings.Chr(255) + "";
            string sBarMkRef;

            switch (sOperator)
            {
                case "Ã":
                    {
                        // uBMI is copied into the m_uBMI field before ProcessCalcRunOut runs. That
                        // instance state stays set after this call returns.
                        m_uBMI = uBMI;
                        // The bar mark reference is the Operand without its first two characters
                        // and its last one. Example: "B[A1]" has length 5, so Mid(…, 3, 2) gives
                        // "A1".
                        sBarMkRef = Strings.Mid(clsExp.Operand, 3, Strings.Len(clsExp.Operand) - 3);
                        // The stack is passed by ref, so ProcessCalcRunOut works on the same stack
                        // that this helper then pushes the answer onto.
                        Answer = Utilities.vTStr(ProcessCalcRunOut(ref objShape, uBMI.TotalLength, sBarMkRef, ref m_Stack));

                        // ProcessCalcRunOut returns -1 on failure; that case turns the answer into
                        // the error flag.
                        if (Answer == "-1")
                        {
                            Answer = Strings.Chr(255) + "";
                        }
                        break;
                    }
                default:
                    //Exit case issued as was checked in SolveExpression routine prior to call here...
                    break;
            }
            // Exactly one item is pushed on every path, either the computed run-out value or the
            // Chr(255) flag.
            m_Stack.Push(Answer);
        }

        /// <summary>
        /// //Operand is related to the shape hook calcs...
        /// </summary>
        /// <param name="m_Stack"></param>
        /// <param name="sOperator"></param>
        /// <param name="uBMI"></param>
        /// <param name="clsExp"></param>
        private void SolveParametersEqualNeg4(ref System.Collections.Stack m_Stack, string sOperator, welvaLixShapeValidation.BarMarkInformation uBMI, welvaLixShapeValidation.Expression clsExp)
        {
            // Each case pushes exactly one value. An operator matching no case pushes nothing, so
            // the stack stays as it was.
            string Answer;

            switch (sOperator)
            {
                // The three hook cases, "Ç", "È" and "É", find the component by the text between
                // the first "[" and the first "]" of the Operand. They differ only in the final
                // argument passed to GetHookLgth: 90, 135 or 180. Example: "X[A1]" has "[" at 2
                // and "]" at 5, so Mid(…, 3, 2) gives "A1".
                case "Ç":
                    {
                        //Hook Lg1...
                        Answer = Utilities.vTStr(GetHookLgth(ref objShape, objShape.Components.IndexOf(Strings.Mid(Utilities.vTStr(clsExp.Operand), Strings.InStr(Utilities.vTStr(clsExp.Operand), "[", CompareMethod.Binary) + 1, Strings.InStr(Utilities.vTStr(clsExp.Operand), "]", CompareMethod.Binary) - Strings.InStr(Utilities.vTStr(clsExp.Operand), "[", CompareMethod.Binary) - 1)), "+", uBMI, 90));
                        m_Stack.Push(Answer);
                        break;
                    }
                case "È":
                    {
                        //Hook Lg2...
                        Answer = Utilities.vTStr(GetHookLgth(ref objShape, objShape.Components.IndexOf(Strings.Mid(Utilities.vTStr(clsExp.Operand), Strings.InStr(Utilities.vTStr(clsExp.Operand), "[", CompareMethod.Binary) + 1, Strings.InStr(Utilities.vTStr(clsExp.Operand), "]", CompareMethod.Binary) - Strings.InStr(Utilities.vTStr(clsExp.Operand), "[", CompareMethod.Binary) - 1)), "+", uBMI, 135));
                        m_Stack.Push(Answer);
                        break;
                    }
                case "É":
                    {
                        //Hook Lg3...
                        Answer = Utilities.vTStr(GetHookLgth(ref objShape, objShape.Components.IndexOf(Strings.Mid(Utilities.vTStr(clsExp.Operand), Strings.InStr(Utilities.vTStr(clsExp.Operand), "[", CompareMethod.Binary) + 1, Strings.InStr(Utilities.vTStr(clsExp.Operand), "]", CompareMethod.Binary) - Strings.InStr(Utilities.vTStr(clsExp.Operand), "[", CompareMethod.Binary) - 1)), "+", uBMI, 180));
                        m_Stack.Push(Answer);
                        break;
                    }
                case "Ê":
                    {
                        //Hook Diameter Calc...
                        Answer = Utilities.vTStr((BarSizeData.IndexOfBarSizeKey(uBMI.BarSzKey).ActDia));
                        // The value pushed is the ActDia of the bar size record that
                        // BarSizeData.IndexOfBarSizeKey finds for uBMI.BarSzKey.
                        m_Stack.Push(Answer);
                        break;
                    }
                case "ë":
                    {
                        //Pin Diameter Calc...
                        Answer = Utilities.vTStr((uBMI.PinDia));
                        // The pin diameter is read straight from the bar mark information and does
                        // not depend on the operand or on the stack.
                        m_Stack.Push(Answer);
                        break;
                    }
                case "Ë":
                    {
                        //Real PI...
                        Answer = Utilities.vTStr((Math.PI));
                        // Math.PI is pushed as text, so its precision depends on how
                        // Utilities.vTStr formats a double.
                        m_Stack.Push(Answer);
                        break;
                    }
                default:
                    //Exit case issued as was checked in SolveExpression routine prior to call here...
                    break;
            }
        }

        /// <summary>
        /// //Operand is a Leg Reference...
        /// </summary>
        /// <param name="m_Stack"></param>
        /// <param name="clsExp"></param>
        /// <param name="op1"></param>
        /// <param name="Answer"></param>
        /// <param name="sErrMsg"></param>
        private void SolveParametersEqualNeg2(System.Collections.Stack m_Stack, welvaLixShapeValidation.Expression clsExp, ref string op1, ref string Answer, string sErrMsg)
        {
            //Operand...
            op1 = Utilities.vTStr(m_Stack.Pop());
            // The ref Answer starts as the Chr(255) flag, so the caller still sees that flag if
            // the leg validation fails and throws.
            Answer = Strings.Chr(255) + "";
            // Only an operand that begins with Chr(170) is checked as a leg reference. Any other
            // operand is pushed back unchanged as plain text.
            if (Strings.Left(op1, 1) == Strings.Chr(170) + "")
            {
                // The first character is stripped from both the popped operand and clsExp.Operand
                // before they are checked together. Example: Chr(170) + "L1" is checked as "L1".
                if (ValidateLegNameAndType(Strings.Mid(op1, 2, Strings.Len(op1) - 1), "", Strings.Mid(clsExp.Operand, 2, Strings.Len(clsExp.Operand) - 1), ""))
                {
                    // On success the stack gets the decoded operand in place of the marked name,
                    // so the stack depth stays the same.
                    Answer = Utilities.vTStr(DecodeOperand(Strings.Mid(op1, 2, Strings.Len(op1) - 1)));
                    m_Stack.Push(Answer);
                }
                else
                {
                    RuleViolatedException E;
                    if (m_Local != null)
                    {
                        sErrMsg = m_Local.GetLocalMessage(3964, "", "", "", "", "", "");
                    }
                    else
                    {
                        sErrMsg = "Invalid leg name and type when trying to solve.";
                    }
                    E = new RuleViolatedException(sErrMsg);
                    objShape.m_ShapeException = new welvaLix.PC.Shape.ShapeException(E.Message);
                    throw E;
                }
            }
            else
            {
                // The popped value goes back on the stack as it was, so a non-leg operand passes
                // through this operator without change.
                Answer = Utilities.vTStr(op1);
                m_Stack.Push(Answer);
            }
        }
    }
}

/*
 * Validates the dimension sets of spiral bars and two related bar rules, working on the shape held
 * in objShape and its Components collection. The spiral check first reconciles the extra-turn
 * count with its left and right parts, filling in or resetting values depending on which legs are
 * shown and how they were keyed. It then compares the pitch and the number of turns against
 * averages derived from the height. The galloping rule collects GALLOP equations and limits the
 * partial-leg count. The run-out method drains a stack of pending legs before it solves the
 * run-out length. Each rule breach follows the same path: it returns false outside final
 * validation, and otherwise it stores a ShapeException naming the legs on objShape and then throws
 * a RuleViolatedException.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using welvaLix.PC.Framework;
using welvaLix.PC.Common.BarSize.Collections;
using welvaLix.PC.Common.Dimension;
using welvaLix.PC.Shape.Collections;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
namespace welvaLix.PC.Shape.Validation
{
    public partial class welvaLixShapeValidation
    {
                //      Revised:            6/23/10 -- group 3

        private bool ValidateSpiralDimensions(ref Shape ValidateShapeDims, Tracker[] ValidateDims, ref int iMaxDims, string sUML, BarMarkInformation uBMI, string sSpiralType, bool bFinalValidation)
        {
            bool active = false;
            // The actual bar diameter comes from BarSizeData through the bar mark's size key. It
            // is used only in the usable-height term of the pitch and turn check further down.
            var dActDia = this.BarSizeData.IndexOfBarSizeKey(uBMI.BarSzKey).ActDia;
            string sMsg = "";
            int iHorzIndex;
            int iHeightIndex;
            int iNumTrnsIndex;
            int iPitchIndex;
            int iVertIndex;
            int iDiaIndex;
            int iXTrnsIndex;
            int iLeftXTrnsIndex;
            int iRightXTrnsIndex;
            int iHorzCnt;
            int iVertCnt;
            int iDiaCnt;
            int iHeightCnt;
            int iNumTrnsCnt;
            int iPitchCnt;
            int iXTrnsCnt;
            int iLeftXTrnsCnt;
            int iRightXTrnsCnt;


            ComponentCollection ShapeLegs = ValidateShapeDims.Components;
            // Each dimension name is resolved to a position in ValidateDims through
            // SpiralGetIndexFromDimName, and that position is then used to index ShapeLegs. The
            // rest of the method depends on these positions matching.
            iXTrnsIndex = this.SpiralGetIndexFromDimName("NUMXTRNS", ref ValidateDims, iMaxDims);
            iLeftXTrnsIndex = this.SpiralGetIndexFromDimName("NUMLXTRNS", ref ValidateDims, iMaxDims);
            iRightXTrnsIndex = this.SpiralGetIndexFromDimName("NUMRXTRNS", ref ValidateDims, iMaxDims);
            // These counts are int locals read before any reconciliation runs. The test below and
            // the halving in the first display case therefore use the values as they were on
            // entry, even after the Length properties have been overwritten.
            iXTrnsCnt = ShapeLegs[iXTrnsIndex].Length;
            iRightXTrnsCnt = ShapeLegs[iRightXTrnsIndex].Length;
            iLeftXTrnsCnt = ShapeLegs[iLeftXTrnsIndex].Length;
            iHeightIndex = this.SpiralGetIndexFromDimName("HEIGHT", ref ValidateDims, iMaxDims);
            iNumTrnsIndex = this.SpiralGetIndexFromDimName("NUMTRNS", ref ValidateDims, iMaxDims);
            iPitchIndex = this.SpiralGetIndexFromDimName("PITCH", ref ValidateDims, iMaxDims);
            iHeightCnt = ShapeLegs[iHeightIndex].Length;
            iNumTrnsCnt = ShapeLegs[iNumTrnsIndex].Length;
            iPitchCnt = ShapeLegs[iPitchIndex].Length;
            // These start at zero so that whichever shape-type branch does not run leaves its
            // indexes and counts at 0.
            iDiaIndex = 0;
            iHorzIndex = 0;
            iVertIndex = 0;
            iDiaCnt = 0;
            iHorzCnt = 0;
            iVertCnt = 0;
            var scompSString = ShapeModes.RectangularSpiral;

            // StrComp with vbBinaryCompare returns 0 only for an exact, case-sensitive match.
            // Rectangular spirals resolve HORIZONTAL and VERTICAL, and every other spiral type
            // resolves DIAMETER instead.
            if (Strings.StrComp(sSpiralType, scompSString, Constants.vbBinaryCompare) == 0)
            {
                iHorzIndex = this.SpiralGetIndexFromDimName("HORIZONTAL", ref ValidateDims, iMaxDims);
                iVertIndex = this.SpiralGetIndexFromDimName("VERTICAL", ref ValidateDims, iMaxDims);
                iHorzCnt = ShapeLegs[iHorzIndex].Length;
                iVertCnt = ShapeLegs[iVertIndex].Length;
            }
            else
            {
                iDiaIndex = this.SpiralGetIndexFromDimName("DIAMETER", ref ValidateDims, iMaxDims);
                iDiaCnt = ShapeLegs[iVertIndex].Length;
            }
            // The three sign checks that follow share one pattern: build the message, return false
            // outside final validation, or record the leg name on objShape and throw.
            if (ShapeLegs[iLeftXTrnsIndex].Length < 0)
            {
                if (this.m_Local != null)
                {
                    // The localised message is used when m_Local exists. Otherwise the English
                    // fallback text with the leg name is built.
                    sMsg = this.m_Local.GetLocalMessage(3876, ShapeLegs[iLeftXTrnsIndex].LegName, "", "", "", "", "");
                }
                else
                {
                    sMsg = "Leg " + ShapeLegs[iLeftXTrnsIndex].LegName + " must be greater than 0.";
                }
                // The throw-or-return choice depends on the field m_FinalValidation, not on the
                // bFinalValidation parameter. The parameter only widens the gate of the height,
                // pitch and turns check.
                if (!this.m_FinalValidation)
                {
                    return false;
                }
                var ex = new RuleViolatedException(sMsg);
                // The ShapeException is stored on objShape before the throw, so the offending leg
                // name stays on the shape after the exception propagates.
                this.objShape.m_ShapeException = new ShapeException(ex.Message, ShapeLegs[iLeftXTrnsIndex].LegName);
                throw ex;
            }
            if (ShapeLegs[iRightXTrnsIndex].Length < 0)
            {
                if (this.m_Local != null)
                {
                    sMsg = this.m_Local.GetLocalMessage(3876, ShapeLegs[iRightXTrnsIndex].LegName, "", "", "", "", "");
                }
                else
                {
                    sMsg = "Leg " + ShapeLegs[iRightXTrnsIndex].LegName + " must be greater than 0.";
                }
                if (!this.m_FinalValidation)
                {
                    return false;
                }
                var ex = new RuleViolatedException(sMsg);
                this.objShape.m_ShapeException = new ShapeException(ex.Message, ShapeLegs[iRightXTrnsIndex].LegName);
                throw ex;
            }
            if (ShapeLegs[iXTrnsIndex].Length < 0)
            {
                if (this.m_Local != null)
                {
                    sMsg = this.m_Local.GetLocalMessage(3876, ShapeLegs[iXTrnsIndex].LegName, "", "", "", "", "");
                }
                else
                {
                    sMsg = "Leg " + ShapeLegs[iXTrnsIndex].LegName + " must be greater than 0.";
                }
                if (!this.m_FinalValidation)
                {
                    return false;
                }
                var ex = new RuleViolatedException(sMsg);
                this.objShape.m_ShapeException = new ShapeException(ex.Message, ShapeLegs[iXTrnsIndex].LegName);
                throw ex;
            }

            // This intializes the X_TRNS dimension so it is not validated against the LEFT and RIGHT xtrns dims listed above
            // 04/14/2014 added conv for diff dev factor
            if (Math.Abs(Utilities.vInt(Convert.SymArith(((iRightXTrnsCnt + iLeftXTrnsCnt) / (double)1000), 1)) - iXTrnsCnt) > 1)
            {
                // Each branch handles one combination of DspOnScrn flags on XTRNS, left and right.
                // The seven combinations are mutually exclusive. When none of the three legs is
                // displayed, no branch matches and the lengths are left untouched.
                if (ShapeLegs[iXTrnsIndex].DspOnScrn & !ShapeLegs[iLeftXTrnsIndex].DspOnScrn & !ShapeLegs[iRightXTrnsIndex].DspOnScrn)
                {
                    // 1. Left and Right (0,0) or (1500,1500) (=,=) or (=,[])  or ([],=) or ([],[]) or (+,=) or ([],+) or (+,+) or (=,+) or (+,[])
                    //    x 2 and x_trns = (0 or 3)
                    //    2. a <= 0 (=,+) or ([],+)
                    //    3.  <= 0 (+,=) or (+,[]) 
                    // Left = Right = XTRNS
                    ShapeLegs[iLeftXTrnsIndex].Length = Utilities.vInt(Convert.SymArith(((iXTrnsCnt / (double)2) * 1000), 1));
                    // With only XTRNS on screen, it is split evenly. For example, XTRNS 3 gives 3
                    // / 2 * 1000 = 1500 for each side.
                    ShapeLegs[iRightXTrnsIndex].Length = Utilities.vInt(Convert.SymArith(((iXTrnsCnt / (double)2) * 1000), 1));
                }

                else if (!ShapeLegs[iXTrnsIndex].DspOnScrn & ShapeLegs[iLeftXTrnsIndex].DspOnScrn & !ShapeLegs[iRightXTrnsIndex].DspOnScrn)
                {
                    // 2. Left and Right (0,0) or (1500,1500) (2,=) or (2,[])  or (2, += or ([],=) or ([],[]) or (+,=) or ([],+) or (+,+) or (=,+) or (+,[])
                    //    x 2 and x_trns = (0 or 3)
                    //    2. a <= 0 (2,+) 
                    //    3.  <= 0 (+,=) or (2,[]) or (+,=) or (2,+) or (2,=) or (+,+)
                    // Right = 0 and XTRNS = Left
                    if (Operators.LikeString(ShapeLegs[iLeftXTrnsIndex].KeyIn, "[+=]", Constants.vbBinaryCompare) | Operators.CompareString(ShapeLegs[iLeftXTrnsIndex].KeyIn, "", false) == 0)
                    {
                        // The Like pattern "[+=]" matches exactly one character, '+' or '='. A
                        // left leg keyed that way, or left empty, falls back to XTRNS 3 with both
                        // sides at 1500, which passes the test above because 3000/1000 = 3.
                        ShapeLegs[iXTrnsIndex].Length = 3;
                        ShapeLegs[iLeftXTrnsIndex].Length = 1500;
                        ShapeLegs[iRightXTrnsIndex].Length = 1500;
                    }
                    else
                    {
                        // Otherwise the whole count goes on the left side: right is zeroed and
                        // XTRNS takes the left leg's length.
                        ShapeLegs[iRightXTrnsIndex].Length = 0;
                        ShapeLegs[iXTrnsIndex].Length = ShapeLegs[iLeftXTrnsIndex].Length;
                    }
                }
                else if (!ShapeLegs[iXTrnsIndex].DspOnScrn & !ShapeLegs[iLeftXTrnsIndex].DspOnScrn & ShapeLegs[iRightXTrnsIndex].DspOnScrn)
                {
                    // 3. Left and Right (0,0) or (1500,1500) (=,2) or (=,7)  or ([],2) or ([],7) or (+,2) or ([],+) or (+,+) or (=,+) or (+,[])
                    //    x 2 and x_trns = (0 or 3)
                    //    2. a <= 0 (=,+) or ([],+)
                    //    3.  <= 0 (+,2) or (+,7)
                    // Left = 0 and XTRNS = Right
                    if (Operators.LikeString(ShapeLegs[iRightXTrnsIndex].KeyIn, "[+=]", Constants.vbBinaryCompare) | Operators.CompareString(ShapeLegs[iRightXTrnsIndex].KeyIn, "", false) == 0)
                    {
                        // This mirrors the left-only case: a right leg keyed '+', '=' or left
                        // empty resets all three legs to 3, 1500 and 1500.
                        ShapeLegs[iXTrnsIndex].Length = 3;
                        ShapeLegs[iLeftXTrnsIndex].Length = 1500;
                        ShapeLegs[iRightXTrnsIndex].Length = 1500;
                    }
                    else
                    {
                        // Otherwise left is zeroed and XTRNS takes the right leg's length.
                        ShapeLegs[iLeftXTrnsIndex].Length = 0;
                        ShapeLegs[iXTrnsIndex].Length = ShapeLegs[iRightXTrnsIndex].Length;
                    }
                }
                // LEFT IS ON, RIGHT IS OFF, X_TRNS IS ON
                else if (ShapeLegs[iXTrnsIndex].DspOnScrn & ShapeLegs[iLeftXTrnsIndex].DspOnScrn & !ShapeLegs[iRightXTrnsIndex].DspOnScrn)
                {
                    // Left may not exceed XTRNS unless both KeyIn values are a single '+' or '='.
                    // In this guard an empty KeyIn counts as not matching, unlike in the tests
                    // below.
                    if (ShapeLegs[iLeftXTrnsIndex].Length > ShapeLegs[iXTrnsIndex].Length & (!Operators.LikeString(ShapeLegs[iLeftXTrnsIndex].KeyIn, "[+=]", Constants.vbBinaryCompare) | !Operators.LikeString(ShapeLegs[iXTrnsIndex].KeyIn, "[+=]", Constants.vbBinaryCompare)))
                    {
                        string[] tmpArray;
                        if (this.m_Local != null)
                        {
                            sMsg = this.m_Local.GetLocalMessage(3910, ShapeLegs[iLeftXTrnsIndex].LegName, ShapeLegs[iXTrnsIndex].LegName, "", "", "", "");
                        }
                        else
                        {
                            tmpArray = new string[] { "Leg ", ShapeLegs[iLeftXTrnsIndex].LegName, " must be less than or equal to ", ShapeLegs[iXTrnsIndex].LegName, "." };
                            sMsg = string.Concat(tmpArray);
                        }
                        if (!this.m_FinalValidation)
                        {
                            return false;
                        }
                        var ex = new RuleViolatedException(sMsg);
                        // The ShapeException records both leg names joined by ", ".
                        this.objShape.m_ShapeException = new ShapeException(ex.Message, ShapeLegs[iLeftXTrnsIndex].LegName + ", " + ShapeLegs[iXTrnsIndex].LegName);
                        throw ex;
                    }
                    // 4. Left and Right 0 x(+) 1500 Left (+) Right (+) = x_trns (+,+)
                    // Left = Left and Right = X_TRNS
                    if ((Operators.LikeString(ShapeLegs[iXTrnsIndex].KeyIn, "[+=]", Constants.vbBinaryCompare) | Operators.CompareString(ShapeLegs[iXTrnsIndex].KeyIn, "", false) == 0) & (Operators.LikeString(ShapeLegs[iLeftXTrnsIndex].KeyIn, "[+=]", Constants.vbBinaryCompare) | Operators.CompareString(ShapeLegs[iLeftXTrnsIndex].KeyIn, "", false) == 0))
                    {
                        // When XTRNS and left are both keyed '+', '=' or empty, all three legs
                        // reset to the defaults 3, 1500 and 1500.
                        ShapeLegs[iXTrnsIndex].Length = 3;
                        ShapeLegs[iLeftXTrnsIndex].Length = 1500;
                        ShapeLegs[iRightXTrnsIndex].Length = 1500;
                    }
                    // 5. Left Right 0 x(+) [] [] or (+) 0  or ([]) X  Left = X_TRNS 
                    else if ((Operators.LikeString(ShapeLegs[iXTrnsIndex].KeyIn, "[+=]", Constants.vbBinaryCompare) | Operators.CompareString(ShapeLegs[iXTrnsIndex].KeyIn, "", false) == 0) & !(Operators.LikeString(ShapeLegs[iLeftXTrnsIndex].KeyIn, "[+=]", Constants.vbBinaryCompare) | Operators.CompareString(ShapeLegs[iLeftXTrnsIndex].KeyIn, "", false) == 0))
                    {
                        // When XTRNS is marked but left was entered, right is zeroed and XTRNS is
                        // derived from the left length through SymArith and vInt.
                        ShapeLegs[iRightXTrnsIndex].Length = 0;
                        ShapeLegs[iXTrnsIndex].Length = Utilities.vInt(Convert.SymArith(ShapeLegs[iLeftXTrnsIndex].Length, 1));
                    }
                    // 6. Left and Right [] x (=) 1500 Left = X_Trns - right (=,2)
                    else if (!(Operators.LikeString(ShapeLegs[iXTrnsIndex].KeyIn, "[+=]", Constants.vbBinaryCompare) | Operators.CompareString(ShapeLegs[iXTrnsIndex].KeyIn, "", false) == 0) & (Operators.LikeString(ShapeLegs[iLeftXTrnsIndex].KeyIn, "[+=]", Constants.vbBinaryCompare) | Operators.CompareString(ShapeLegs[iLeftXTrnsIndex].KeyIn, "", false) == 0))
                    {
                        // When XTRNS was entered but left is marked, the same defaults 3, 1500 and
                        // 1500 apply.
                        ShapeLegs[iXTrnsIndex].Length = 3;
                        ShapeLegs[iLeftXTrnsIndex].Length = 1500;
                        ShapeLegs[iRightXTrnsIndex].Length = 1500;
                    }
                    // 6a. Left and Right [] x (+) [] Right = X_Trns - Left (2,-7)
                    else if (!(Operators.LikeString(ShapeLegs[iXTrnsIndex].KeyIn, "[+=]", Constants.vbBinaryCompare) | Operators.CompareString(ShapeLegs[iXTrnsIndex].KeyIn, "", false) == 0) & !(Operators.LikeString(ShapeLegs[iLeftXTrnsIndex].KeyIn, "[+=]", Constants.vbBinaryCompare) | Operators.CompareString(ShapeLegs[iLeftXTrnsIndex].KeyIn, "", false) == 0))
                    {
                        // When both were entered, right takes the remainder of the scaled XTRNS.
                        // For example, XTRNS 3 and left 1000 give right = 3000 - 1000 = 2000. The
                        // checked block raises OverflowException if the product or the difference
                        // overflows int.
                        ShapeLegs[iRightXTrnsIndex].Length = checked(ShapeLegs[iXTrnsIndex].Length * 1000 - ShapeLegs[iLeftXTrnsIndex].Length);
                    }
                }
                // RIGHT IS ON, LEFT IS OFF, X_TRNS IS ON
                else if (ShapeLegs[iXTrnsIndex].DspOnScrn & !ShapeLegs[iLeftXTrnsIndex].DspOnScrn & ShapeLegs[iRightXTrnsIndex].DspOnScrn)
                {
                    // This mirrors the left-side guard: right may not exceed XTRNS unless both
                    // KeyIn values are a single '+' or '='.
                    if (ShapeLegs[iRightXTrnsIndex].Length > ShapeLegs[iXTrnsIndex].Length & (!Operators.LikeString(ShapeLegs[iRightXTrnsIndex].KeyIn, "[+=]", Constants.vbBinaryCompare) | !Operators.LikeString(ShapeLegs[iXTrnsIndex].KeyIn, "[+=]", Constants.vbBinaryCompare)))
                    {
                        string[] tmpArray;
                        if (this.m_Local != null)
                        {
                            sMsg = this.m_Local.GetLocalMessage(3910, ShapeLegs[iRightXTrnsIndex].LegName, ShapeLegs[iXTrnsIndex].LegName, "", "", "", "");
                        }
                        else
                        {
                            tmpArray = new string[] { "Leg ", ShapeLegs[iRightXTrnsIndex].LegName, " must be less than or equal to ", ShapeLegs[iXTrnsIndex].LegName, "." };
                            sMsg = string.Concat(tmpArray);
                        }
                        if (!this.m_FinalValidation)
                        {
                            return false;
                        }
                        var ex = new RuleViolatedException(sMsg);
                        this.objShape.m_ShapeException = new ShapeException(ex.Message, ShapeLegs[iRightXTrnsIndex].LegName + ", " + ShapeLegs[iXTrnsIndex].LegName);
                        throw ex;
                    }
                    // 9. Left and Right 0 (+) 1500 x() Left (+) Right (+) = x_trns (+,+)
                    // Left = Left and Right = X_TRNS
                    if ((Operators.LikeString(ShapeLegs[iXTrnsIndex].KeyIn, "[+=]", Constants.vbBinaryCompare) | Operators.CompareString(ShapeLegs[iXTrnsIndex].KeyIn, "", false) == 0) & (Operators.LikeString(ShapeLegs[iRightXTrnsIndex].KeyIn, "[+=]", Constants.vbBinaryCompare) | Operators.CompareString(ShapeLegs[iRightXTrnsIndex].KeyIn, "", false) == 0))
                    {
                        // When XTRNS and right are both marked or empty, the defaults 3, 1500 and
                        // 1500 apply.
                        ShapeLegs[iXTrnsIndex].Length = 3;
                        ShapeLegs[iRightXTrnsIndex].Length = 1500;
                        ShapeLegs[iLeftXTrnsIndex].Length = 1500;
                    }

                    //    (+) 0  or ([]) X  Left = X_TRNS 
                    else if ((Operators.LikeString(ShapeLegs[iXTrnsIndex].KeyIn, "[+=]", Constants.vbBinaryCompare) | Operators.CompareString(ShapeLegs[iXTrnsIndex].KeyIn, "", false) == 0) & !(Operators.LikeString(ShapeLegs[iRightXTrnsIndex].KeyIn, "[+=]", Constants.vbBinaryCompare) | Operators.CompareString(ShapeLegs[iRightXTrnsIndex].KeyIn, "", false) == 0))
                    {
                        // When XTRNS is marked and right was entered, left is zeroed and XTRNS is
                        // derived from the right length.
                        ShapeLegs[iLeftXTrnsIndex].Length = 0;
                        ShapeLegs[iXTrnsIndex].Length = Utilities.vInt(Convert.SymArith(ShapeLegs[iRightXTrnsIndex].Length, 1));
                    }
                    // 8. Left and Right [] x () 2 Left = X_Trns - Right 
                    else if (!(Operators.LikeString(ShapeLegs[iXTrnsIndex].KeyIn, "[+=]", Constants.vbBinaryCompare) | Operators.CompareString(ShapeLegs[iXTrnsIndex].KeyIn, "", false) == 0) & (Operators.LikeString(ShapeLegs[iRightXTrnsIndex].KeyIn, "[+=]", Constants.vbBinaryCompare) | Operators.CompareString(ShapeLegs[iRightXTrnsIndex].KeyIn, "", false) == 0))
                    {
                        // When XTRNS was entered but right is marked, the defaults apply again.
                        ShapeLegs[iXTrnsIndex].Length = 3;
                        ShapeLegs[iRightXTrnsIndex].Length = 1500;
                        ShapeLegs[iLeftXTrnsIndex].Length = 1500;
                    }
                    // 8a. Left and Right [] x (2,-7) [] Left = X_Trns - Right 
                    else if (!(Operators.LikeString(ShapeLegs[iXTrnsIndex].KeyIn, "[+=]", Constants.vbBinaryCompare) | Operators.CompareString(ShapeLegs[iXTrnsIndex].KeyIn, "", false) == 0) & !(Operators.LikeString(ShapeLegs[iRightXTrnsIndex].KeyIn, "[+=]", Constants.vbBinaryCompare) | Operators.CompareString(ShapeLegs[iRightXTrnsIndex].KeyIn, "", false) == 0))
                    {
                        // When both were entered, left becomes XTRNS * 1000 minus right. The
                        // calculation is checked for overflow.
                        ShapeLegs[iLeftXTrnsIndex].Length = checked(ShapeLegs[iXTrnsIndex].Length * 1000 - ShapeLegs[iRightXTrnsIndex].Length);
                    }
                }
                // LEFT IS ON, RIGHT IS ON, X_TRNS IS OFF
                else if (!ShapeLegs[iXTrnsIndex].DspOnScrn & ShapeLegs[iLeftXTrnsIndex].DspOnScrn & ShapeLegs[iRightXTrnsIndex].DspOnScrn)
                {
                    // With XTRNS hidden and both sides shown, the four branches cover every
                    // marked/entered pairing of left and right. Only the pairing where both are
                    // marked resets to the defaults.
                    if ((Operators.LikeString(ShapeLegs[iLeftXTrnsIndex].KeyIn, "[+=]", Constants.vbBinaryCompare) | Operators.CompareString(ShapeLegs[iLeftXTrnsIndex].KeyIn, "", false) == 0) & (Operators.LikeString(ShapeLegs[iRightXTrnsIndex].KeyIn, "[+=]", Constants.vbBinaryCompare) | Operators.CompareString(ShapeLegs[iRightXTrnsIndex].KeyIn, "", false) == 0))
                    {
                        // 7. Left and Right 0(+) 0(+) 0 `1500 XTRNS = 3, Left = Right = Xtrns
                        ShapeLegs[iXTrnsIndex].Length = 3;
                        ShapeLegs[iLeftXTrnsIndex].Length = 1500;
                        ShapeLegs[iRightXTrnsIndex].Length = 1500;
                    }
                    else if ((Operators.LikeString(ShapeLegs[iLeftXTrnsIndex].KeyIn, "[+=]", Constants.vbBinaryCompare) | Operators.CompareString(ShapeLegs[iLeftXTrnsIndex].KeyIn, "", false) == 0) & !(Operators.LikeString(ShapeLegs[iRightXTrnsIndex].KeyIn, "[+=]", Constants.vbBinaryCompare) | Operators.CompareString(ShapeLegs[iRightXTrnsIndex].KeyIn, "", false) == 0))
                    {
                        // 8. Left and Right 0(+) [] (0) _X Left = Right = Xtrns
                        ShapeLegs[iXTrnsIndex].Length = Utilities.vInt(Convert.SymArith(ShapeLegs[iLeftXTrnsIndex].Length, 1));
                        // This zeroing happens after XTRNS has been taken from the left value, so
                        // the right side carries no share.
                        ShapeLegs[iRightXTrnsIndex].Length = 0;
                    }
                    else if (!(Operators.LikeString(ShapeLegs[iLeftXTrnsIndex].KeyIn, "[+=]", Constants.vbBinaryCompare) | Operators.CompareString(ShapeLegs[iLeftXTrnsIndex].KeyIn, "", false) == 0) & (Operators.LikeString(ShapeLegs[iRightXTrnsIndex].KeyIn, "[+=]", Constants.vbBinaryCompare) | Operators.CompareString(ShapeLegs[iRightXTrnsIndex].KeyIn, "", false) == 0))
                    {
                        // 9. Left and Right [] (0) 0(+) 0 _X Left = Right = Xtrns (2,= q)
                        ShapeLegs[iXTrnsIndex].Length = Utilities.vInt(Convert.SymArith(ShapeLegs[iRightXTrnsIndex].Length, 1));
                        // This mirrors the branch above: XTRNS takes the right value and left is
                        // zeroed.
                        ShapeLegs[iLeftXTrnsIndex].Length = 0;
                    }
                    else if (!(Operators.LikeString(ShapeLegs[iLeftXTrnsIndex].KeyIn, "[+=]", Constants.vbBinaryCompare) | Operators.CompareString(ShapeLegs[iLeftXTrnsIndex].KeyIn, "", false) == 0) & !(Operators.LikeString(ShapeLegs[iRightXTrnsIndex].KeyIn, "[+=]", Constants.vbBinaryCompare) | Operators.CompareString(ShapeLegs[iRightXTrnsIndex].KeyIn, "", false) == 0))
                    {
                        // 10. Left and Right [] (2,-7) [] _X Left = Right = Xtrns (2,-7)
                        ShapeLegs[iLeftXTrnsIndex].Length = checked(ShapeLegs[iXTrnsIndex].Length * 1000 - ShapeLegs[iRightXTrnsIndex].Length);
                    }
                }
                // LEFT ON, RIGHT ON, X_TRNS ON
                else if (ShapeLegs[iXTrnsIndex].DspOnScrn & ShapeLegs[iLeftXTrnsIndex].DspOnScrn & ShapeLegs[iRightXTrnsIndex].DspOnScrn)
                {
                    // With all three legs on screen, none can be derived from the others, so a
                    // mismatch is always reported. OverlapValue is the scaled sum shown in the
                    // message; for example, 1500 + 2000 gives 3.5.
                    double OverlapValue = checked(ShapeLegs[iLeftXTrnsIndex].Length + ShapeLegs[iRightXTrnsIndex].Length) / (double)1000;
                    string[] tmpArray;
                    if (this.m_Local != null)
                    {
                        // vTStr formats the overlap for the localised message. The fallback text
                        // uses Conversions.ToString instead.
                        sMsg = this.m_Local.GetLocalMessage(4133, ShapeLegs[iLeftXTrnsIndex].LegName, ShapeLegs[iRightXTrnsIndex].LegName, Utilities.vTStr(OverlapValue), ShapeLegs[iXTrnsIndex].LegName, "", "");
                    }
                    else
                    {
                        tmpArray = new string[] { "Leg ", ShapeLegs[iLeftXTrnsIndex].LegName, " plus Leg ", ShapeLegs[iRightXTrnsIndex].LegName, " which equals ", Conversions.ToString(OverlapValue), " must equal Leg ", ShapeLegs[iXTrnsIndex].LegName, "." };
                        sMsg = string.Concat(tmpArray);
                    }

                    // Outside final validation the mismatch only makes the method return false.
                    if (!this.m_FinalValidation)
                    {
                        return false;
                    }
                    var ex = new RuleViolatedException(sMsg);
                    Shape identifier1 = this.objShape;
                    string tmpmessage = ex.Message;
                    //uses the xtrns, left, and right overlap
                    tmpArray = new string[] { ShapeLegs[iLeftXTrnsIndex].LegName, ",", ShapeLegs[iRightXTrnsIndex].LegName, ", ", ShapeLegs[iXTrnsIndex].LegName };
                    // The recorded names join left, right and XTRNS, with a bare comma after the
                    // left name and ", " before XTRNS.
                    identifier1.m_ShapeException = new ShapeException(tmpmessage, string.Concat(tmpArray));
                    throw ex;
                }
            }


            //  This intializes the Dummy shape
            var DummyShape = new Shape();
            DummyShape.Copy(ValidateShapeDims);

            //Validation rules FINAL 3a
            // IF ((A≠0 And A≠    )  And (N≠0 And N≠    )  And Nr≠0 And Nr≠    )   then all dimensions are calculated;

            // If ((A and N and Nr >=0) or FinalValidation) then 
            if (((ShapeLegs[iHeightIndex].Length > 0) & (ShapeLegs[iPitchIndex].Length > 0) & (ShapeLegs[iNumTrnsIndex].Length > 0) & (ShapeLegs[iXTrnsIndex].Length >= 0)) | bFinalValidation)
            {
                // ((A≠0 And A≠    )  Or  (N≠0 And N≠    )  Or  (Nr≠0 And Nr≠    ))   then only  A, N and Nr must be recalculated.
                if (!(Operators.LikeString(ShapeLegs[iHeightIndex].KeyIn, "[+=]", Constants.vbBinaryCompare) & !Operators.LikeString(ShapeLegs[iNumTrnsIndex].KeyIn, "[+=]", Constants.vbBinaryCompare) & !Operators.LikeString(ShapeLegs[iPitchIndex].KeyIn, "[+=]", Constants.vbBinaryCompare)))
                {
                    // ((A≠0 And A≠    )  Or  (N≠0 And N≠    )  Or  (Nr≠0 And Nr≠    ))   then only  A, N and Nr must be recalculated.
                    ///Or (((N≠0 And N≠    )  And (Nr≠0 And Nr≠    ))  And (A≠0 And A≠    ))  for spiral shapes(N & Nr Rule)  (1, 2, 3, 4, 6)
                    //((N≠0 And N≠    )  Or (Nr≠0 And Nr≠    ))  And (A≠0 And A≠    ) For Conical Spirals
                    //Or  (A≠0 And A≠    )  And (Nr≠0 And Nr≠    )       For Circular Spirals
                    // Final Message N&R rule 5
                    if (!Operators.LikeString(ShapeLegs[iHeightIndex].KeyIn, "[+=]", Constants.vbBinaryCompare) & Operators.LikeString(ShapeLegs[iNumTrnsIndex].KeyIn, "[+=]", Constants.vbBinaryCompare) & !Operators.LikeString(ShapeLegs[iPitchIndex].KeyIn, "[+=]", Constants.vbBinaryCompare)
                        | !Operators.LikeString(ShapeLegs[iHeightIndex].KeyIn, "[+=]", Constants.vbBinaryCompare) & !Operators.LikeString(ShapeLegs[iNumTrnsIndex].KeyIn, "[+=]", Constants.vbBinaryCompare) & Operators.LikeString(ShapeLegs[iPitchIndex].KeyIn, "[+=]", Constants.vbBinaryCompare)
                        | !Operators.LikeString(ShapeLegs[iHeightIndex].KeyIn, "[+=]", Constants.vbBinaryCompare) & !Operators.LikeString(ShapeLegs[iNumTrnsIndex].KeyIn, "[+=]", Constants.vbBinaryCompare) & !Operators.LikeString(ShapeLegs[iPitchIndex].KeyIn, "[+=]", Constants.vbBinaryCompare))
                    {
                        ///The (N≠0 And N≠    )  And (Nr ≠0 And Nr≠    ), (N≠0 And N≠    )  And (A  ≠0 And A≠    ), (Nr≠0 And Nr≠    )  And (A  ≠0 And A≠    )  
                        ///calculations to determine if recalculation is needed is equal to where Nr is pitch and N is number of full turns

                        var AvglvgTurns = (ShapeLegs[iHeightIndex].Length - ShapeLegs[iXTrnsIndex].Length * dActDia) / checked(ShapeLegs[iNumTrnsIndex].Length + 1);
                        var AvgminTurns = (ShapeLegs[iHeightIndex].Length - ShapeLegs[iXTrnsIndex].Length * dActDia) / ShapeLegs[iPitchIndex].Length - 1d;
                        var MinavglvgMaxTurns = (ShapeLegs[iHeightIndex].Length - ShapeLegs[iXTrnsIndex].Length * dActDia) / (ShapeLegs[iNumTrnsIndex].Length - 1);
                        var MinminMaxTurns = (ShapeLegs[iHeightIndex].Length - ShapeLegs[iXTrnsIndex].Length * dActDia) / ShapeLegs[iPitchIndex].Length + 1d;
                        // The larger of the two lengths decides which one is checked. When pitch
                        // equals the number of turns, neither check runs and nothing is reported.
                        if (ShapeLegs[iPitchIndex].Length > ShapeLegs[iNumTrnsIndex].Length)
                        {
                            // Use Number of Turns average to check against minimum Pitch
                            // If NtrnsAVg > PitchMin and NtrnsAVg <= PitchMax Then Continue to next rule
                            if (!(Math.Abs(ShapeLegs[iPitchIndex].Length - AvglvgTurns) <= AvglvgTurns / AvgminTurns | Math.Abs(ShapeLegs[iPitchIndex].Length - MinavglvgMaxTurns) <= MinavglvgMaxTurns / MinminMaxTurns))
                            {
                                // Pitch passes if it lies within tolerance of either average. In
                                // the example, |250 - 250| = 0 is at most 250/3, so no message is
                                // raised. With pitch 100, both distances exceed their tolerances
                                // and the violation is reported.
                                string[] tmpArray;
                                if (this.m_Local != null)
                                {
                                    sMsg = this.m_Local.GetLocalMessage(3983, ShapeLegs[iHeightIndex].LegName, ShapeLegs[iPitchIndex].LegName, ShapeLegs[iNumTrnsIndex].LegName, ShapeLegs[iXTrnsIndex].LegName, "", "");
                                }
                                else
                                {
                                    tmpArray = new string[] { "Leg ", ShapeLegs[iHeightIndex].LegName, ", ", ShapeLegs[iPitchIndex].LegName, ", ", ShapeLegs[iNumTrnsIndex].LegName, ", and ", ShapeLegs[iXTrnsIndex].LegName, " need recalculated." };
                                    sMsg = string.Concat(tmpArray);
                                }
                                // Outside final validation the failed pitch check only makes the
                                // method return false.
                                if (!this.m_FinalValidation)
                                {
                                    return false;
                                }
                                var ex = new RuleViolatedException(sMsg);
                                Shape identifier = this.objShape;
                                string tmpmessage = ex.Message;
                                // All four leg names (height, pitch, turns and XTRNS) are
                                // recorded, separated by ", ".
                                tmpArray = new string[] { ShapeLegs[iHeightIndex].LegName, ", ", ShapeLegs[iPitchIndex].LegName, ", ", ShapeLegs[iNumTrnsIndex].LegName, ", ", ShapeLegs[iXTrnsIndex].LegName };
                                identifier.m_ShapeException = new ShapeException(tmpmessage, string.Concat(tmpArray));
                                throw ex;
                            }
                        }

                        //  Use Number of Turns average to check against Maximum Pitch
                        else if (ShapeLegs[iNumTrnsIndex].Length > ShapeLegs[iPitchIndex].Length)
                        {
                            // Use Number of Turns average to check against maximum Pitch
                            if (!(Math.Abs(ShapeLegs[iNumTrnsIndex].Length - AvgminTurns) <= AvgminTurns / AvglvgTurns | Math.Abs(ShapeLegs[iNumTrnsIndex].Length - MinminMaxTurns) <= AvgminTurns / MinavglvgMaxTurns))
                            {
                                // In this branch the number of turns is checked instead. It must
                                // lie within tolerance of AvgminTurns or MinminMaxTurns, and the
                                // tolerances are built from ratios of the same four figures.
                                string[] tmpArray;
                                if (this.m_Local != null)
                                {
                                    sMsg = this.m_Local.GetLocalMessage(3983, ShapeLegs[iHeightIndex].LegName, ShapeLegs[iPitchIndex].LegName, ShapeLegs[iNumTrnsIndex].LegName, ShapeLegs[iXTrnsIndex].LegName, "", "");
                                }
                                else
                                {
                                    tmpArray = new string[] { "Leg ", ShapeLegs[iHeightIndex].LegName, ", ", ShapeLegs[iPitchIndex].LegName, ", ", ShapeLegs[iNumTrnsIndex].LegName, ", and ", ShapeLegs[iXTrnsIndex].LegName, " need recalculated." };
                                    sMsg = string.Concat(tmpArray);
                                }
                                // Outside final validation the failed turns check only makes the
                                // method return false.
                                if (!this.m_FinalValidation)
                                {
                                    return false;
                                }
                                var ex = new RuleViolatedException(sMsg);
                                Shape identifier = this.objShape;
                                string tmpmessage = ex.Message;
                                tmpArray = new string[] { ShapeLegs[iHeightIndex].LegName, ", ", ShapeLegs[iPitchIndex].LegName, ", ", ShapeLegs[iNumTrnsIndex].LegName, ", ", ShapeLegs[iXTrnsIndex].LegName };
                                identifier.m_ShapeException = new ShapeException(tmpmessage, string.Concat(tmpArray));
                                throw ex;
                            }
                        }
                    }
                }
            }
            ShapeLegs = null;
            // Every breach above has already returned false or thrown, so reaching this line means
            // no rule fired.
            return active;
        }

        private void OpenModalSpiralBarCalculation(ref Shape SpiralShape, int LengthIndex, string sUML, BarMarkInformation uBMI, int ReturnVal, int BldgCodeKey, int LapTblKey)
        {
        }

        // group 3.2

        private bool ProcessGallopingBarRule(int iIndex, int iSzKey, string sUML, string sTmpStr, BarMarkInformation uBMI, int BldgCode, int LapTableKey)
        {
            // MaxGallopVal starts at 0 and only grows, so it ends as the largest number parsed
            // from any GALLOP equation.
            int CurGallopVal = 0;
            string sMsg;
            int RuleCnt;
            int[] PartLegPosArr;
            int[] PartLegLengthArr;
            int ArraySize;
            int RulePos;
            int LgthOfPartLeg;
            string sCurrentItem;
            int StrLength;
            int MaxGallopVal = 0;
            int PartLegCount = 0;

            ArraySize = 0;
            // Both arrays start with one slot. The first GALLOP rule resizes them to length 1 and
            // the second to length 2, so the valid entries are always 0 to ArraySize - 1.
            PartLegPosArr = new int[checked(ArraySize + 1)];
            PartLegLengthArr = new int[checked(ArraySize + 1)];
            sMsg = "";

            int RuleTalleyMin = 0;
            // With no rules the upper bound is -1 and the loop does not run.
            int RuleTalleyMax = checked(objShape.Rules.Count() - 1);
            int it = RuleTalleyMin;
            while (it <= RuleTalleyMax)
            {
                RuleCnt = it;
                // The equation is upper-cased so that the case-sensitive InStr below still finds
                // "gallop" in any letter case.
                sCurrentItem = Strings.UCase(objShape.Rules.get_Item(RuleCnt).Equation);

                // The rule's leg name is resolved to a position in Components. The gallop arrays
                // and the PTL read both use that position.
                RulePos = objShape.Components.IndexOf(objShape.Rules.get_Item(RuleCnt).LegName);
                //The gallop value is in the Equation
                if (Strings.InStr(sCurrentItem, "GALLOP", Constants.vbBinaryCompare) > 0)
                {
                    ArraySize = checked(ArraySize + 1);
                    // Utils.CopyArray keeps the existing contents when the array grows, so earlier
                    // positions and lengths survive each resize.
                    PartLegPosArr = (int[])Utils.CopyArray(PartLegPosArr, new int[checked(ArraySize - 1 + 1)]);
                    PartLegLengthArr = (int[])Utils.CopyArray(PartLegLengthArr, new int[checked(ArraySize - 1 + 1)]);
                    PartLegLengthArr[checked(ArraySize - 1)] = objShape.Components[RulePos].Length;
                    PartLegPosArr[checked(ArraySize - 1)] = RulePos;
                    //trim gallop off of equation
                    LgthOfPartLeg = Strings.InStr(sCurrentItem, "(", Constants.vbBinaryCompare);
                    // InStr is 1-based, so the position of "(" equals the 0-based index just after
                    // it. For example, in "GALLOP(4)" the "(" is at 7 and the ")" at 9, so the
                    // length is 9 - 7 - 1 = 1 and Substring(7, 1) gives "4".
                    StrLength = checked(Strings.InStr(sCurrentItem, ")", Constants.vbBinaryCompare) - LgthOfPartLeg - 1);
                    sCurrentItem = sCurrentItem.Substring(LgthOfPartLeg, StrLength);
                    //move number to a variable to be tested.
                    CurGallopVal = Utilities.vInt(sCurrentItem);
                    // Only the largest gallop value is kept. The lengths of the individual legs
                    // are kept in the arrays for the final check.
                    if (CurGallopVal > MaxGallopVal)
                    {
                        MaxGallopVal = CurGallopVal;
                    }
                }
                // The PTL comparison is exact and case-sensitive. If several rules name PTL, the
                // last one read sets PartLegCount.
                if (Operators.CompareString(objShape.Rules.get_Item(RuleCnt).LegName, "PTL", false) == 0)
                {
                    PartLegCount = objShape.Components[RulePos].Length;
                }

                checked { it += 1; }
            }

            // The partial-leg count must stay below the largest gallop value. For example,
            // GALLOP(4) allows a PTL of at most 3, and a PTL of 4 throws. This check throws
            // whatever the value of m_FinalValidation.
            if (PartLegCount > checked(MaxGallopVal - 1))
            {
                if (this.m_Local != null)
                {
                    sMsg = this.m_Local.GetLocalMessage(3984, MaxGallopVal.ToString(), "", "", "", "", "");
                }
                else
                {
                    sMsg = "The number of partial legs must be less than " + Conversions.ToString(MaxGallopVal) + ".";
                }
                var ex = new RuleViolatedException(sMsg);
                this.objShape.m_ShapeException = new ShapeException(ex.Message, "PTL");
                throw ex;
            }
            // Final Galloping Rule F.4 
            checked
            {
                // Only in final validation must each recorded gallop leg have a positive length.
                // When ArraySize is 0 the loop bound is -1 and nothing is checked.
                if (this.m_FinalValidation)
                {
                    RuleTalleyMin = 0;
                    RuleTalleyMax = checked(ArraySize - 1);
                    it = RuleTalleyMin;
                    while (it <= RuleTalleyMax)
                    {
                        RuleCnt = it;
                        if (PartLegLengthArr[RuleCnt] <= 0)
                        {
                            if (this.m_Local != null)
                            {
                                // The stored position maps back to the component, so its leg name
                                // can appear in the message and the ShapeException.
                                sMsg = this.m_Local.GetLocalMessage(3876, objShape.Components[PartLegPosArr[RuleCnt]].LegName, "", "", "", "", "");
                            }
                            else
                            {
                                sMsg = "Leg " + objShape.Components[PartLegPosArr[RuleCnt]].LegName + " must be greater than 0.";
                            }
                            var ex = new RuleViolatedException(sMsg);
                            this.objShape.m_ShapeException = new ShapeException(ex.Message, objShape.Components[PartLegPosArr[RuleCnt]].LegName);
                            throw ex;
                        }
                        it += 1;
                    }
                }
            }
            // The method returns true whenever neither galloping rule threw.
            return true;
        }

        private int ProcessCalcRunOut(ref Shape oShape, int iTotalLgth, string RunOutLeg, ref Stack m_Stack)
        {
            //are there any valid calc legs that need solved first. 
            if (m_Stack.Count > 0)
            {
                // Before any run-out is solved, the pending legs on the stack are split into
                // already-solved legs, whose lengths are summed, and one positionable leg that is
                // still open. The stack is emptied in the process.
                bool re;
                int u;
                string sCurrentItem = "";
                string PositionableLeg = "";
                int PositionableLegVal = 0;
                re = false;
                while (m_Stack.Count > 0)
                {
                    re = false;
                    // Pop returns the most recently pushed item first. Mid from position 3 for
                    // Length - 3 characters drops the first two characters and the last one; for
                    // example, "ABCDE" becomes "CD". Each item therefore needs at least three
                    // characters.
                    sCurrentItem = m_Stack.Pop().ToString();
                    sCurrentItem = Strings.Mid(sCurrentItem, 3, checked(sCurrentItem.Length - 3));
                    int v1 = 0;
                    int v1a = checked(oShape.Rules.Count() - 1);
                    int w = v1;
                    while (w <= v1a)
                    {
                        // A leg counts as solved when some rule names it and its equation is not
                        // "REQ" in any letter case. The non-short-circuit & still evaluates
                        // Equation.ToUpper for every rule.
                        if (Operators.CompareString(oShape.Rules.get_Item(w).LegName, sCurrentItem, false) == 0 & !(Operators.CompareString(oShape.Rules.get_Item(w).Equation.ToUpper(), "REQ", false) == 0))
                        {
                            // The solved leg's length is added to the running total, which is
                            // later subtracted from the run-out or added back to the result. The
                            // addition is checked for overflow.
                            PositionableLegVal = checked(PositionableLegVal + oShape.Components[oShape.Components.IndexOf(sCurrentItem)].Length);
                            re = true;
                            break;
                        }
                        checked { w += 1; }
                    }

                    // A leg with no such rule becomes the positionable leg. If several qualify,
                    // the last one popped, which is the earliest pushed, wins.
                    if (!re)
                    {
                        PositionableLeg = sCurrentItem;
                    }
                }
                //              This next snipet of code handles the 3 leg runout rule.
                //              Check if there are any other run out legs that are calculated, if not. 
                //              set this leg to the positionable one. 
                //              Calculate the rest of the legs after this is done.
                re = false;
                // The !re term in the condition stops the scan at the first component flagged
                // IsRunOut.
                for (u = 0; !re & u < oShape.Components.Count(); u = checked(u + 1))
                {
                    if (oShape.Components[u].IsRunOut)
                    {
                        re = true;
                    }
                }

                // When no component is flagged as run-out, the three-leg run-out rule applies and
                // the share is split by the number of RUNOUT rules.
                if (!re)
                {
                    int RuleCnt;
                    int RuleTalleyMin;
                    int RuleTalleyMax;
                    int tmpruncnt;

                    tmpruncnt = 0;
                    RuleTalleyMin = 0;
                    RuleTalleyMax = checked(oShape.Rules.Count() - 1);
                    RuleCnt = RuleTalleyMin;
                    // Every rule whose upper-cased equation contains "RUNOUT" adds one to the
                    // divisor used below.
                    while (RuleCnt <= RuleTalleyMax)
                    {
                        // 3 Leg Runout
                        if (oShape.Rules.get_Item(RuleCnt).Equation.ToUpper().Contains("RUNOUT"))
                        {
                            tmpruncnt = checked(tmpruncnt + 1);
                        }
                        checked { RuleCnt += 1; }
                    }
                    oShape.Components[oShape.Components.IndexOf(PositionableLeg)].KeyIn = "+";
                    // Division binds before subtraction, so the positionable leg gets the run-out
                    // length minus an equal share of the solved total. For example, run-out 900
                    // with solved legs totalling 300 across 3 RUNOUT rules gives 900 - 100 = 800.
                    // The return value is the run-out leg's own length.
                    oShape.Components[oShape.Components.IndexOf(PositionableLeg)].Length = Utilities.vInt(Convert.SymArith(oShape.Components[oShape.Components.IndexOf(RunOutLeg)].Length - PositionableLegVal / (double)tmpruncnt, 1));
                    return oShape.Components[oShape.Components.IndexOf(RunOutLeg)].Length;
                }
                // Otherwise the run-out flags are swapped so that SolveCalcRunout solves the
                // positionable leg, with an empty run-out name. The flags are then restored. The
                // swap must come before the call and the restore after it, or the original run-out
                // leg would stay unflagged.
                oShape.Components[oShape.Components.IndexOf(PositionableLeg)].KeyIn = "+";
                oShape.Components[oShape.Components.IndexOf(PositionableLeg)].IsRunOut = true;
                oShape.Components[oShape.Components.IndexOf(RunOutLeg)].IsRunOut = false;
                oShape.Components[oShape.Components.IndexOf(PositionableLeg)].Length = SolveCalcRunout(ref oShape, iTotalLgth, "");
                oShape.Components[oShape.Components.IndexOf(PositionableLeg)].IsRunOut = false;
                oShape.Components[oShape.Components.IndexOf(RunOutLeg)].IsRunOut = true;
                // The result is the solved positionable length plus the already-solved total,
                // checked for overflow.
                return checked(oShape.Components[oShape.Components.IndexOf(PositionableLeg)].Length + PositionableLegVal);
            }
            // With no pending legs on the stack, the run-out is solved directly for the named leg.
            return SolveCalcRunout(ref oShape, iTotalLgth, RunOutLeg);
        }
    }
}

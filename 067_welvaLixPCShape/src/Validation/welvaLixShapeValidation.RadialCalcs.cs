/*
 * Keeps a sloped leg set (hypotenuse, horizontal, vertical) and a radial leg set (arc, radius,
 * chord length, chord height) consistent, and raises rule violations when they cannot be made to
 * agree. SlopeUpdateAllThreeDims checks the three integer slope lengths against Pythagoras and, if
 * they disagree, loops up to 1000 times; each pass lets one leg, picked by the try count mod 3, be
 * recomputed by SlopeModifyDimension and then kept, restored or stepped one unit by
 * SlopeAdjustDimensionIfNeeded. ValidateSlopingDimensions only checks the slope legs and throws.
 * ProcessRadialRuleCalculations copies the four radial components into LegComp values, runs the
 * radial calculators and validators, writes results back, and routes failures through
 * GetExMessage. Every throw first records a ShapeException on objShape, and messages come from
 * m_Local when it is set, otherwise from English text.
 */
using System;
using welvaLix.PC.Common.Dimension;
using welvaLix.PC.Framework;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using welvaLix.PC.Shape.DAL;
using welvaLix.Framework.Localization;
namespace welvaLix.PC.Shape.Validation
{
    public partial class welvaLixShapeValidation
    {
        #region Variables

        /// <remarks/>	
        protected internal int SlopeUpdateAllThreeDims(int iHypIndex, int iVerIndex, int iHorIndex, string sUML, ref int iHorVal, ref int iVerVal, ref int iHypVal, string sDspHor, string sDspVer, string sDspHyp, string sKeyInHor, string sKeyInVer, string sKeyInHyp, int iCnt, ref bool shouldReturn, ref Shape oShape)
        {
            // Returns 0 when the three lengths agree, or come to agree inside the loop, and
            // returns 2 with shouldReturn set when they still disagree after 1000 passes. iHorVal,
            // iVerVal and iHypVal are updated in place, and component lengths in oShape may be
            // overwritten along the way.
            shouldReturn = false;

            bool bFirstT, bSecondT, bThirdT, bHorSet, bVerSet, bHypSet, bContinue;
            double dXLen, dXHyp, dXVer;
            dXLen = 0.0;
            dXHyp = 0.0;
            dXVer = 0.0;

            int iSetBackVer, iSetBackHor, iSetBackHyp;
            iSetBackVer = 0;
            iSetBackHor = 0;
            iSetBackHyp = 0;

            string sSetBackHor = "";
            string sSetBackVer = "";
            string sSetBackHyp = "";

            bThirdT = false;
            bFirstT = false;
            bHorSet = false;
            bContinue = false;
            bVerSet = false;
            bSecondT = false;
            bHypSet = false;
            int iTryCount = 0;

            // Only on the first call (iCnt == 1) is an angle key-in on any leg resolved once, in
            // mode 0, before the checks, so lengths derived from the angle feed the Pythagorean
            // tests below. The single | evaluates all three IsAngleTypeKeyIn calls.
            if (iCnt == 1 && (IsAngleTypeKeyIn(sKeyInHyp) | IsAngleTypeKeyIn(sKeyInHor) | IsAngleTypeKeyIn(sKeyInVer)))
            {
                SlopeProcessAngleEntry(oShape, iHorIndex, iVerIndex, iHypIndex, ref iHorVal, ref iVerVal, ref iHypVal, ref iCnt, sDspHor, sDspVer, sDspHyp, sKeyInHor, sKeyInVer, sKeyInHyp, sUML, 0);
            }

            /// Calculate everything so it can be recalculated if needed
            dXLen = Convert.Sqrt(Math.Pow(iHorVal, 2) + Math.Pow(iVerVal, 2));
            // dXLen is the hypotenuse implied by the two legs, dXVer the vertical implied by
            // hypotenuse and horizontal, and dXHyp the horizontal implied by hypotenuse and
            // vertical, which is why it is compared with iHorVal. Math.Abs keeps the square-root
            // argument non-negative when a leg exceeds the hypotenuse. Example: 300, 400, 500 give
            // dXLen 500, dXVer 400 and dXHyp 300.
            dXVer = Convert.Sqrt(Math.Abs(Math.Pow(iHypVal, 2) - Math.Pow(iHorVal, 2)));
            dXHyp = Convert.Sqrt(Math.Abs(Math.Pow(iHypVal, 2) - Math.Pow(iVerVal, 2)));

            // The loop runs only if a derived length, once converted to int, is outside the
            // AreTwoDimsCloseEnough tolerance of its stored counterpart, or if any derived length
            // is zero. The 300/400/500 example passes every test, so the method returns 0 without
            // changing anything.
            if (!((this.AreTwoDimsCloseEnough(Utilities.vInt(Convert.SymArith(dXLen, 1)), iHypVal, sUML))
                & (AreTwoDimsCloseEnough(Utilities.vInt(Convert.SymArith(dXHyp, 1)), iHorVal, sUML))
                & (AreTwoDimsCloseEnough(Utilities.vInt(Convert.SymArith(dXVer, 1)), iVerVal, sUML))
                & (dXLen > 0)
                & (dXHyp > 0)
                & (dXVer > 0)))
            {
                // Each pass resolves angle entries again in mode 1, clears the per-pass flags and
                // recomputes all three derived lengths from the current values, which earlier
                // passes may have changed. The loop stops when a pass sets no mismatch flag or
                // when iTryCount reaches 1000.
                do
                {
                    if (IsAngleTypeKeyIn(sKeyInHyp) | IsAngleTypeKeyIn(sKeyInHor) | IsAngleTypeKeyIn(sKeyInVer))
                    {
                        SlopeProcessAngleEntry(oShape, iHorIndex, iVerIndex, iHypIndex, ref iHorVal, ref iVerVal, ref iHypVal, ref iCnt, sDspHor, sDspVer, sDspHyp, sKeyInHor, sKeyInVer, sKeyInHyp, sUML, 1);
                    }

                    bThirdT = false;
                    // The counter is raised before it is used. The first pass therefore has
                    // iTryCount % 3 == 1, the hypotenuse slot, the second the horizontal slot 2,
                    // and the third the vertical slot 0.
                    iTryCount++;
                    bThirdT = false;
                    bFirstT = false;
                    bContinue = false;
                    bSecondT = false;
                    bHypSet = false;
                    bHorSet = false;
                    bVerSet = false;
                    // Recalculate based on new values...Reset before Hypotenuse is changed.
                    dXLen = Convert.Sqrt(Math.Pow(iHorVal, 2) + Math.Pow(iVerVal, 2));
                    dXVer = Convert.Sqrt(Math.Abs(Math.Pow(iHypVal, 2) - Math.Pow(iHorVal, 2)));
                    dXHyp = Convert.Sqrt(Math.Abs(Math.Pow(iHypVal, 2) - Math.Pow(iVerVal, 2)));

                    // This uses exact integer equality, not the tolerance used on entry. Any
                    // mismatch sets bThirdT and so forces another pass, even when
                    // SlopeModifyDimension does nothing because it is not this leg's turn.
                    if (iHypVal != Utilities.vInt(Convert.SymArith(dXLen, 1)))
                    {
                        bThirdT = true;
                        SlopeModifyDimension(iTryCount, 1, ref oShape, iHypIndex, dXLen, sUML, ref iHypVal, ref iSetBackHyp, ref sSetBackHyp, ref sDspHyp, ref bFirstT, ref bHypSet);
                    }


                    if (iHorVal != Utilities.vInt(Convert.SymArith(dXHyp, 1)))
                    {
                        bThirdT = true;
                        SlopeModifyDimension(iTryCount, 2, ref oShape, iHorIndex, dXHyp, sUML, ref iHorVal, ref iSetBackHor, ref sSetBackHor, ref sDspHor, ref bContinue, ref bHorSet);
                    }

                    if (iVerVal != Utilities.vInt(Convert.SymArith(dXVer, 1)))
                    {
                        bThirdT = true;
                        SlopeModifyDimension(iTryCount, 0, ref oShape, iVerIndex, dXVer, sUML, ref iVerVal, ref iSetBackVer, ref sSetBackVer, ref sDspVer, ref bSecondT, ref bVerSet);
                    }

                    // A leg equal to the hypotenuse leaves no room for the other leg, so another
                    // pass is always forced. The vertical is recomputed here only on its turn
                    // (slot 0) and only if it was not already flagged this pass.
                    if (iVerVal == iHypVal)
                    {
                        if (!bVerSet & (iTryCount % 3) == 0)
                        {
                            bVerSet = true;
                            SlopeModifyDimension(iTryCount, 0, ref oShape, iVerIndex, dXVer, sUML, ref iVerVal, ref iSetBackVer, ref sSetBackVer, ref sDspVer, ref bSecondT, ref bVerSet);
                        }
                        bThirdT = true;
                    }

                    // Same handling for the horizontal leg, recomputed only on its turn (slot 2).
                    if (iHorVal == iHypVal)
                    {
                        if (!bHorSet & (iTryCount % 3) == 2)
                        {
                            bHorSet = true;
                            SlopeModifyDimension(iTryCount, 2, ref oShape, iHorIndex, dXHyp, sUML, ref iHorVal, ref iSetBackHor, ref sSetBackHor, ref sDspHor, ref bContinue, ref bHorSet);
                        }
                        bThirdT = true;
                    }


                    // Each flag set here marks a leg whose value was computed but whose key-in is
                    // not "+", "=" or an angle entry. SlopeAdjustDimensionIfNeeded then keeps that
                    // leg's saved value or moves it one unit toward its display. The saved value
                    // always comes from this pass, because the flags are cleared at the top of
                    // each pass.
                    if (bHypSet)
                    {
                        SlopeAdjustDimensionIfNeeded(iTryCount, 1, bContinue, bSecondT, bHorSet, bVerSet, sSetBackHyp, sDspHyp, sUML, iSetBackHyp, ref bFirstT, ref iHypVal);
                    }

                    if (bHorSet)
                    {
                        SlopeAdjustDimensionIfNeeded(iTryCount, 2, bFirstT, bSecondT, bHypSet, bVerSet, sSetBackHor, sDspHor, sUML, iSetBackHor, ref bContinue, ref iHorVal);
                    }

                    if (bVerSet)
                    {
                        SlopeAdjustDimensionIfNeeded(iTryCount, 0, bContinue, bFirstT, bHorSet, bHypSet, sSetBackVer, sDspVer, sUML, iSetBackVer, ref bSecondT, ref iVerVal);
                    }
                } while (bThirdT & iTryCount < 1000);

                // The loop ended on the 1000-pass limit with a mismatch still flagged. The
                // adjusted values are left in the ref arguments and the shape.
                if (bThirdT)
                {
                    shouldReturn = true;
                    return 2;
                }
            }
            return 0;
        }

        /// <remarks/>	
        private void SlopeAdjustDimensionIfNeeded(int iCnt, int iCmp, bool bLeg1Changed, bool bLeg2Changed, bool bChangeLeg1, bool bChangeLeg2, 
            string sDsp1, string sDsp2, string sUML, int iOrigVal, ref bool bThisLegChangedP, ref int iLegValP)
        {
            // The change applies only on this leg's turn and, in effect, only when neither of the
            // other two legs was written this pass. In that case the leg moves one unit from its
            // saved value: down if the computed display (sDsp1) reads larger than the current
            // display (sDsp2), otherwise up. Example: saved 100 with a larger computed display
            // gives 99. In every other case the saved value is restored, undoing the computed one.
            if (((iCnt % 3) == iCmp) & (!(bLeg1Changed | bLeg2Changed) | !(bChangeLeg1 | bChangeLeg2 | bLeg1Changed | bLeg2Changed)))
            {
                bThisLegChangedP = true;

                if (IsFirstDisplayLengthLarger(sDsp1, sDsp2, sUML))
                    iLegValP = iOrigVal - 1;
                else
                    iLegValP = iOrigVal + 1;
            }
            else
                iLegValP = iOrigVal;
        }


        /// <remarks/>	
        private void ValidateSlopingDimensions(ref Shape sObjShape, int iHypVal, int iHorVal, int iVerVal, string sHypLegName, string sHorLegName, string sVerLegName, string sUML, bool bTooManyIterations, bool RangeVFailed)
        {
            // Throws on the first rule found broken and returns normally otherwise.
            // Leg-versus-hypotenuse checks run only when iHypVal is positive. The Pythagorean
            // check runs only when all three lengths are positive and RangeVFailed is true.
            double dXVer = 0;
            double dXLen = 0;
            double dXHyp = 0;
            string sTemp;
            // The component indexes are looked up by leg name. They are used only to choose the
            // message wording from each leg's DspOnScrn flag.
            int iHorIndex = sObjShape.Components.IndexOf(sHorLegName);
            int iHypIndex;
            int iVerIndex = sObjShape.Components.IndexOf(sVerLegName);

            iHypIndex = sObjShape.Components.IndexOf(sHypLegName);
            sTemp = "";

            if (iHypVal > 0)
            {
                // Message choice: if the leg is not shown on screen, the message asks for the
                // hypotenuse to exceed the leg's length. If the hypotenuse is hidden, it asks for
                // the leg to be under the hypotenuse's length. Otherwise it names both legs. The
                // horizontal check comes first, so only its message is raised when both legs fail.
                if (iHorVal >= iHypVal)
                {
                    if (this.m_Local != null)
                    {
                        if (sObjShape.Components[iHorIndex].DspOnScrn == false)
                            sTemp = this.m_Local.GetLocalMessage(3901, sHypLegName, ConvertLengthToDisplayString(Utilities.vDbl(iHorVal), sUML, DimensionType.Linear));
                        else if (sObjShape.Components[iHypIndex].DspOnScrn == false)
                            sTemp = this.m_Local.GetLocalMessage(3902, sHorLegName, ConvertLengthToDisplayString(Utilities.vDbl(iHypVal), sUML, DimensionType.Linear));
                        else
                            sTemp = this.m_Local.GetLocalMessage(3873, sHorLegName, sHypLegName);
                    }
                    else
                    {
                        if (sObjShape.Components[iHorIndex].DspOnScrn == false)
                            sTemp = "Leg " + sHypLegName + " must be greater than " + ConvertLengthToDisplayString(Utilities.vDbl(iHorVal), sUML, DimensionType.Linear) + ".";
                        else if (sObjShape.Components[iHypIndex].DspOnScrn == false)
                            sTemp = "Leg " + sHorLegName + " must be less than " + ConvertLengthToDisplayString(Utilities.vDbl(iHypVal), sUML, DimensionType.Linear) + ".";
                        else
                            sTemp = "Leg " + sHorLegName + " must be less than leg " + sHypLegName + ".";
                    }

                    RuleViolatedException TrigHor = new RuleViolatedException(sTemp);
                    // The leg list "horizontal,hypotenuse" in the ShapeException names both legs
                    // involved in the failure.
                    this.objShape.m_ShapeException = new ShapeException(TrigHor.Message, sHorLegName + "," + sHypLegName);
                    throw TrigHor;
                }

                // Same check and message choice for the vertical leg, recorded with the leg list
                // "vertical,hypotenuse".
                if (iVerVal >= iHypVal)
                {
                    if (this.m_Local != null)
                    {
                 	    if (sObjShape.Components[iVerIndex].DspOnScrn == false)
                            sTemp = this.m_Local.GetLocalMessage(3901, sHypLegName, ConvertLengthToDisplayString(Utilities.vDbl(iVerVal), sUML, DimensionType.Linear));
                        else if (sObjShape.Components[iHypIndex].DspOnScrn == false)
                            sTemp = this.m_Local.GetLocalMessage(3902, sVerLegName, ConvertLengthToDisplayString(Utilities.vDbl(iHypVal), sUML, DimensionType.Linear));
                        else
                            sTemp = this.m_Local.GetLocalMessage(3873, sVerLegName, sHypLegName);
                    }
                    else
                    {
                        if (sObjShape.Components[iVerIndex].DspOnScrn == false)
                            sTemp = "Leg " + sHypLegName + " must be greater than " + ConvertLengthToDisplayString(Utilities.vDbl(iVerVal), sUML, DimensionType.Linear) + ".";
                        else if (sObjShape.Components[iHypIndex].DspOnScrn == false)
                            sTemp = "Leg " + sVerLegName + " must be less than " + ConvertLengthToDisplayString(Utilities.vDbl(iHypVal), sUML, DimensionType.Linear) + ".";
                        else
                            sTemp = "Leg " + sVerLegName + " must be less than leg " + sHypLegName + ".";
                    }

                    RuleViolatedException TrigVer = new RuleViolatedException(sTemp);
                    this.objShape.m_ShapeException = new ShapeException(TrigVer.Message, sVerLegName + "," + sHypLegName);
                    throw TrigVer;
                }
            }


            if (iHypVal > 0 & iVerVal > 0 & iHorVal > 0 & RangeVFailed)
            {

                // Implied lengths are computed as in SlopeUpdateAllThreeDims, so dXHyp is again
                // the implied horizontal leg.
                dXLen = Convert.Sqrt(Math.Pow(iHorVal, 2) + Math.Pow(iVerVal, 2));
                dXHyp = Convert.Sqrt(Math.Abs(Math.Pow(iHypVal, 2) - Math.Pow(iVerVal, 2)));
                dXVer = Convert.Sqrt(Math.Abs(Math.Pow(iHypVal, 2) - Math.Pow(iHorVal, 2)));

                // The two conditions are exact complements, so exactly one branch runs. Outside
                // final validation, and when the iteration limit was not hit, exact integer
                // agreement is required. Example: 3, 4 and 6 give dXLen 5, which is not 6, so the
                // rule is violated.
                if (!m_FinalValidation & bTooManyIterations == false)
                {
                    if ((iHypVal != Utilities.vInt(Convert.SymArith(dXLen, 1))) || (iHorVal != Utilities.vInt( Convert.SymArith(dXHyp, 1))) || (iVerVal != Utilities.vInt( Convert.SymArith(dXVer, 1))))
                    {
                        if (this.m_Local != null)
                            sTemp = this.m_Local.GetLocalMessage(4554, sHypLegName);
                        else
                            sTemp = "The slope of Dimension " + sHypLegName + " can not be calculated with the dimensions entered.";

                        RuleViolatedException myVio = new RuleViolatedException(sTemp);
                        this.objShape.m_ShapeException = new ShapeException(myVio.Message, sHypLegName);
                        throw myVio;
                    }
                }
                else if (m_FinalValidation | bTooManyIterations)
                {

                    // In final validation, or after too many iterations, only agreement within
                    // AreTwoDimsCloseEnough is required. This accepts small rounding gaps that the
                    // exact test rejects.
                    if (!AreTwoDimsCloseEnough(Utilities.vInt(Convert.SymArith(dXLen, 1)), iHypVal, sUML) || !AreTwoDimsCloseEnough(Utilities.vInt( Convert.SymArith(dXHyp, 1)), iHorVal, sUML) || !AreTwoDimsCloseEnough(Utilities.vInt( Convert.SymArith(dXVer, 1)), iVerVal, sUML))
                    {
                        if (this.m_Local != null)
                            sTemp = this.m_Local.GetLocalMessage(4554, sHypLegName);
                        else
                            sTemp = "The slope of Dimension " + sHypLegName + " can not be calculated with the dimensions entered.";

                        RuleViolatedException myVio = new RuleViolatedException(sTemp);
                        this.objShape.m_ShapeException = new ShapeException(myVio.Message, sHypLegName);
                        throw myVio;
                    }
                }
            }
        }


        /// <remarks/>	
        private void SlopeModifyDimension(int iCntP, int iCmpP, ref Shape oShape, int iIndex, double dTmp, string sUML, ref int iValP, ref int iTmpValP, ref string sTmpDspP, ref string sDspP, ref bool bLegChangedP, ref bool bChangeLegP)
        {
            // Acts only on the leg whose slot (vertical 0, hypotenuse 1, horizontal 2) equals
            // iCntP % 3. It saves the old value in iTmpValP, replaces iValP with the integer form
            // of the computed length, and formats that as a display string.
            if ((iCntP % 3) == iCmpP)
            {
                iTmpValP = iValP;
                iValP = Utilities.vInt(Convert.SymArith(dTmp, 1));
                sTmpDspP = ConvertLengthToDisplayString(Utilities.vDbl(iValP), sUML, DimensionType.Linear);
                // If the new length displays the same as the current display, it is written to the
                // component quietly and bLegChangedP stays false.
                if (Operators.CompareString(sTmpDspP, sDspP, false) == 0)
                    oShape.Components[iIndex].Length = iValP;
                else if (Operators.LikeString(oShape.Components[iIndex].KeyIn, "[+=]", CompareMethod.Binary) | IsAngleTypeKeyIn(oShape.Components[iIndex].KeyIn))
                {
                    oShape.Components[iIndex].Length = iValP;
                    sDspP = sTmpDspP;
                    bLegChangedP = true;
                }
                else
                    bChangeLegP = true;
            }
        }

        /// <remarks/>	
        private void RadialSetUpLegComp(ref Shape locShape, int iIndex, ref LegComp XLeg)
        {
            // Copies the component at iIndex into the working LegComp. DspLength receives the
            // key-in text, not a formatted length.
            XLeg.LegIndex = iIndex;
            XLeg.LegName = locShape.Components[iIndex].LegName;
            XLeg.dLegLength = locShape.Components[iIndex].Length;
            XLeg.KeyIn = locShape.Components[iIndex].KeyIn;
            XLeg.DspLength = locShape.Components[iIndex].KeyIn;
            XLeg.DspOnScrn = locShape.Components[iIndex].DspOnScrn;
        }

        /// <remarks/>	
        protected internal int ProcessRadialRuleCalculations(ref Shape localShape, int iArcIndex, int iRadIndex, int iChrdLenIndex, int iChrdHgtIndex, string sUML, double dBarDia, bool FromRecalc)
        {
            // Returns 0 in the normal path. Any rule or arithmetic failure is rethrown as
            // RuleViolatedException carrying a GetExMessage message. Its local result stays 0
            // unless the all-legs-known branch further down sets it to 2.
            int ProcessRadialRuleCalculations = default;
            bool boolGoofUp = default;
            LegComp ArcLeg = default(LegComp);
            bool IterateAgain, bChangedEnough;
            LegComp RadLeg, ChrdLenLeg;
            double dSweepAngle;
            string excepMsg;
            int iLegCount, iKeyInCount;
            LegComp LegChrdHgt;
            LegChrdHgt = default(LegComp);
            ChrdLenLeg = default(LegComp);
            RadLeg = default(LegComp);
            excepMsg = "";
            iLegCount = 0;
            iKeyInCount = 0;

            dSweepAngle = 0.0;
            bChangedEnough = false;
            IterateAgain = false;

            bool needrecalc;
            needrecalc = true;

            try
            {

                // These negative-index checks throw inside the try. The RuleViolatedException
                // handler at the end therefore replaces their message with the one from
                // GetExMessage.
                if (iArcIndex < 0)
                {

                    if (this.m_Local != null)
                        excepMsg = this.m_Local.GetLocalMessage(3906);
                    else
                        excepMsg = "Radial arc leg index has a negative value.";

                    RuleViolatedException invObLeg = new RuleViolatedException(excepMsg);
                    this.objShape.m_ShapeException = new ShapeException(invObLeg.Message);
                    throw invObLeg;
                }

                if (iRadIndex < 0)
                {
                    if (this.m_Local != null)
                        excepMsg = this.m_Local.GetLocalMessage(3907);
                    else
                        excepMsg = "Radial radius leg index has a negative value.";

                    RuleViolatedException myVio = new RuleViolatedException(excepMsg);
                    this.objShape.m_ShapeException = new ShapeException(myVio.Message);
                    throw myVio;
                }

                if (iChrdLenIndex < 0)
                {
                    if (this.m_Local != null)
                        excepMsg = this.m_Local.GetLocalMessage(3908);
                    else
                        excepMsg = "Radial chord length leg index has a negative value.";

                    RuleViolatedException myVio = new RuleViolatedException(excepMsg);
                    this.objShape.m_ShapeException = new ShapeException(myVio.Message);
                    throw myVio;
                }

                if (iChrdHgtIndex < 0)
                {
                    if (this.m_Local != null)
                        excepMsg = this.m_Local.GetLocalMessage(3909);
                    else
                        excepMsg = "Radial chord height leg index has a negative value.";

                    RuleViolatedException myVio = new RuleViolatedException(excepMsg);
                    this.objShape.m_ShapeException = new ShapeException(myVio.Message);
                    throw myVio;
                }

                // All four working copies are filled before anything is counted or calculated.
                // Later steps change only these copies until the write-back steps.
                RadialSetUpLegComp(ref localShape, iArcIndex, ref ArcLeg);
                RadialSetUpLegComp(ref localShape, iRadIndex, ref RadLeg);
                RadialSetUpLegComp(ref localShape, iChrdLenIndex, ref ChrdLenLeg);
                RadialSetUpLegComp(ref localShape, iChrdHgtIndex, ref LegChrdHgt);

                // A leg counts as known only when its length is positive. A "+" or "=" key-in
                // alone does not count.
                if (ArcLeg.dLegLength > 0)
                    iLegCount++;
                if (RadLeg.dLegLength > 0)
                    iLegCount++;
                if (ChrdLenLeg.dLegLength > 0)
                    iLegCount++;
                if (LegChrdHgt.dLegLength > 0)
                    iLegCount++;
                if (Operators.LikeString(ArcLeg.KeyIn, "[+=]", CompareMethod.Binary))
                    iKeyInCount++;
                if (Operators.LikeString(RadLeg.KeyIn, "[+=]", CompareMethod.Binary))
                    iKeyInCount++;
                if (Operators.LikeString(ChrdLenLeg.KeyIn, "[+=]", CompareMethod.Binary))
                    iKeyInCount++;
                if (Operators.LikeString(LegChrdHgt.KeyIn, "[+=]", CompareMethod.Binary))
                    iKeyInCount++;

                // As soon as any radial leg has a length, all four legs are registered as
                // required.
                if (iLegCount > 0)
                {
                    AddReqRule(ref localShape, ArcLeg.LegName);
                    AddReqRule(ref localShape, RadLeg.LegName);
                    AddReqRule(ref localShape, ChrdLenLeg.LegName);
                    AddReqRule(ref localShape, LegChrdHgt.LegName);
                }

                // A positive sweep angle counts as a known value. This is why one known length
                // plus a sweep is enough to proceed in the tests below.
                dSweepAngle = RadialDetermineSweepAngle(localShape, ArcLeg.LegName);

                // boolGoofUp is passed to the calculators and validators. It is computed only when
                // enough is known, and stays false otherwise.
                if (iLegCount >= 2 || (iLegCount >= 1 && dSweepAngle > 0))
                    boolGoofUp = RadialIsSweepGreaterThanPi(dSweepAngle, Utilities.vInt(Convert.SymArith(ArcLeg.dLegLength, 1)), Utilities.vInt(Convert.SymArith(RadLeg.dLegLength, 1)), Utilities.vInt(Convert.SymArith(ChrdLenLeg.dLegLength, 1)), Utilities.vInt(Convert.SymArith(LegChrdHgt.dLegLength, 1)));


                // Missing values are calculated only while at least one of the four lengths is
                // still unknown.
                if ((iLegCount < 4) && (iLegCount >= 2 || (iLegCount >= 1 && dSweepAngle > 0)))
                {
                    // With "I" units, an arc exactly equal to its chord is shifted by one unit,
                    // because an arc with a positive sweep is always longer than its chord.
                    // Example: arc 100, chord 100 and arc key-in "+" give arc 101; with any other
                    // arc key-in the chord becomes 99.
                    if (Operators.CompareString(sUML, "I", false) == 0 && !(Utilities.vInt(Convert.SymArith(ArcLeg.dLegLength, 1)) == 0) && !(Utilities.vInt(Convert.SymArith(ChrdLenLeg.dLegLength, 1)) == 0) && ArcLeg.dLegLength == ChrdLenLeg.dLegLength)
                    {
                        if (Operators.CompareString(ArcLeg.KeyIn, "+", false) == 0)
                            ArcLeg.dLegLength = ArcLeg.dLegLength + 1;
                        else
                            ChrdLenLeg.dLegLength = ChrdLenLeg.dLegLength - 1;



                    }





                    needrecalc = CalculateRadialMissingValues(ref ArcLeg, ref RadLeg, ref ChrdLenLeg, ref LegChrdHgt, dSweepAngle, sUML, dBarDia, boolGoofUp);



                    // This first strict validation runs only when the calculator reports no
                    // recalculation is needed. Its exceptions are not caught here but by the outer
                    // handlers.
                    if (!needrecalc)
                        RadialStrictValidate(ref ArcLeg, ref RadLeg, ref ChrdLenLeg, ref LegChrdHgt, dSweepAngle, sUML, dBarDia, ref IterateAgain, ref bChangedEnough, boolGoofUp);


                }


                // In this second strict pass a RuleViolatedException is absorbed and turned into
                // "iterate again, changed enough". The VB Err state is set and then cleared around
                // it.
                if (iLegCount >= 2 || (iLegCount >= 1 & dSweepAngle > 0))
                {
                    try
                    {
                        /// This function will catch all dimensions and make sure that 
                        /// they are in line with each other.  If not, an exception is
                        /// thrown that is caught right below it.
                        RadialStrictValidate(ref ArcLeg, ref RadLeg, ref ChrdLenLeg, ref LegChrdHgt, dSweepAngle, sUML, dBarDia, ref IterateAgain, ref bChangedEnough, boolGoofUp);
                    }
                    catch (RuleViolatedException myVio)
                    {
                        ProjectData.SetProjectError(myVio);
                        bChangedEnough = true;
                        IterateAgain = true;
                        ProjectData.ClearProjectError();
                    }
                }

                // In final validation the lenient validator runs only when both flags are set.
                // Outside final validation the flags are forced, so the write-back below always
                // runs and the method returns.
                if (m_FinalValidation)
                {
                    if ((IterateAgain & bChangedEnough))
                    {
                        if (bChangedEnough)
                            RadialLenientValidate2(ref ArcLeg, ref RadLeg, ref ChrdLenLeg, ref LegChrdHgt, dSweepAngle, sUML, dBarDia, ref IterateAgain, ref bChangedEnough, boolGoofUp);
                    }
                }
                else
                {
                    IterateAgain = true;
                    bChangedEnough = false;
                }

                if (IterateAgain && !bChangedEnough)
                {
                    if (iLegCount <= 4 && (iLegCount >= 2 || (iLegCount >= 1 & dSweepAngle > 0)))
                    {
                        // Writes back integer lengths. An empty, "+" or "=" key-in becomes "+" so
                        // the leg is marked as calculated, while other key-ins are left unchanged.
                        localShape.Components[ArcLeg.LegIndex].Length = Utilities.vInt(Convert.SymArith(ArcLeg.dLegLength, 1));
                        if (Operators.CompareString(ArcLeg.KeyIn, "", false) == 0 | Operators.LikeString(ArcLeg.KeyIn, "[+=]", CompareMethod.Binary))
                            localShape.Components[ArcLeg.LegIndex].KeyIn = "+";

                        localShape.Components[RadLeg.LegIndex].Length = Utilities.vInt(Convert.SymArith(RadLeg.dLegLength, 1));
                        if (Operators.CompareString(RadLeg.KeyIn, "", false) == 0 | Operators.LikeString(RadLeg.KeyIn, "[+=]", CompareMethod.Binary))
                            localShape.Components[RadLeg.LegIndex].KeyIn = "+";

                        localShape.Components[ChrdLenLeg.LegIndex].Length = Utilities.vInt(Convert.SymArith(ChrdLenLeg.dLegLength, 1));
                        if (Operators.CompareString(ChrdLenLeg.KeyIn, "", false) == 0 | Operators.LikeString(ChrdLenLeg.KeyIn, "[+=]", CompareMethod.Binary))
                            localShape.Components[ChrdLenLeg.LegIndex].KeyIn = "+";

                        localShape.Components[LegChrdHgt.LegIndex].Length = Utilities.vInt(Convert.SymArith(LegChrdHgt.dLegLength, 1));
                        if (Operators.CompareString(LegChrdHgt.KeyIn, "", false) == 0 | Operators.LikeString(LegChrdHgt.KeyIn, "[+=]", CompareMethod.Binary))
                            localShape.Components[LegChrdHgt.LegIndex].KeyIn = "+";
                    }

                    // Clears the recorded shape exception before the normal return, because any
                    // violation absorbed above no longer applies.
                    objShape.m_ShapeException = null;
                    return ProcessRadialRuleCalculations;
                }


                // Only final validation gets this far. The count is taken again because the
                // calculators and validators may have filled in lengths.
                iLegCount = 0;

                if (ArcLeg.dLegLength > 0)
                    iLegCount++;
                if (RadLeg.dLegLength > 0)
                    iLegCount++;
                if (ChrdLenLeg.dLegLength > 0)
                    iLegCount++;
                if (LegChrdHgt.dLegLength > 0)
                    iLegCount++;

                // With all four lengths known, each component gets its original key-in back.
                // Calculated legs ("+" or "=") have their lengths cleared before the rule
                // violation is thrown. That exception is caught by the handler below, which builds
                // the message with GetExMessage.
                if (iLegCount >= 4)
                {
                    localShape.Components[ArcLeg.LegIndex].KeyIn = ArcLeg.KeyIn;
                    if (Operators.LikeString(ArcLeg.KeyIn, "[+=]", CompareMethod.Binary))
                        localShape.Components[ArcLeg.LegIndex].Length = 0;

                    localShape.Components[RadLeg.LegIndex].KeyIn = RadLeg.KeyIn;
                    if (Operators.LikeString(RadLeg.KeyIn, "[+=]", CompareMethod.Binary))
                        localShape.Components[RadLeg.LegIndex].Length = 0;

                    localShape.Components[ChrdLenLeg.LegIndex].KeyIn = ChrdLenLeg.KeyIn;
                    if (Operators.LikeString(ChrdLenLeg.KeyIn, "[+=]", CompareMethod.Binary))
                        localShape.Components[ChrdLenLeg.LegIndex].Length = 0;

                    localShape.Components[LegChrdHgt.LegIndex].KeyIn = LegChrdHgt.KeyIn;
                    if (Operators.LikeString(LegChrdHgt.KeyIn, "[+=]", CompareMethod.Binary))
                        localShape.Components[LegChrdHgt.LegIndex].Length = 0;

                    if (m_FinalValidation)
                    {
                        this.objShape.m_ShapeException = new ShapeException(excepMsg);
                        throw new RuleViolatedException(excepMsg);
                    }

                    ProcessRadialRuleCalculations = 2;

                    //Fall through to exit
                }

            }
            catch (ArithmeticException myVio)
            {
                // Arithmetic failures from the radial calculations are reported as rule
                // violations, with a message chosen by GetExMessage.
                ProjectData.SetProjectError(myVio);

                excepMsg = this.GetExMessage(ref localShape, ArcLeg, RadLeg, ChrdLenLeg, LegChrdHgt, iLegCount);

                objShape.m_ShapeException = new ShapeException(excepMsg);
                throw new RuleViolatedException(excepMsg);
            }
            catch (RuleViolatedException myVio)
            {
                ProjectData.SetProjectError(myVio);
                // GetExMessage runs first because it may set LegList on the current shape
                // exception. The rebuilt exception then copies that LegList. This handler expects
                // objShape.m_ShapeException to be set already.
                excepMsg = this.GetExMessage(ref localShape, ArcLeg, RadLeg, ChrdLenLeg, LegChrdHgt, iLegCount);
                objShape.m_ShapeException = new ShapeException(excepMsg, this.objShape.m_ShapeException.LegList);
                throw new RuleViolatedException(excepMsg);
            }

            return ProcessRadialRuleCalculations;
        }

        private string GetExMessage(ref Shape localShape,welvaLixShapeValidation.LegComp ArcLeg, welvaLixShapeValidation.LegComp RadLeg, welvaLixShapeValidation.LegComp ChrdLenLeg, welvaLixShapeValidation.LegComp ChrdHgtLeg, int iLegCount)
        {
            // The iLegCount argument is ignored and counted again from the legs' lengths.
            string gExMessage = "";
            iLegCount = 0;
            if (ArcLeg.dLegLength > 0)
                iLegCount++;
            if (RadLeg.dLegLength > 0)
                iLegCount++;
            if (ChrdLenLeg.dLegLength > 0)
                iLegCount++;
            if (ChrdHgtLeg.dLegLength > 0)
                iLegCount++;

            // With all four lengths known, the working values and key-ins are written to the shape
            // as integers before the message is chosen.
            if (iLegCount >= 4)
            {
                localShape.Components[ArcLeg.LegIndex].KeyIn = ArcLeg.KeyIn;
                localShape.Components[ArcLeg.LegIndex].Length = Utilities.vInt(Convert.SymArith(ArcLeg.dLegLength, 1));
                localShape.Components[RadLeg.LegIndex].KeyIn = RadLeg.KeyIn;
                localShape.Components[RadLeg.LegIndex].Length = Utilities.vInt(Convert.SymArith(RadLeg.dLegLength, 1));
                localShape.Components[ChrdLenLeg.LegIndex].KeyIn = ChrdLenLeg.KeyIn;
                localShape.Components[ChrdLenLeg.LegIndex].Length = Utilities.vInt(Convert.SymArith(ChrdLenLeg.dLegLength, 1));
                localShape.Components[ChrdHgtLeg.LegIndex].KeyIn = ChrdHgtLeg.KeyIn;
                localShape.Components[ChrdHgtLeg.LegIndex].Length = Utilities.vInt(Convert.SymArith(ChrdHgtLeg.dLegLength, 1));
            }

            int iLowRad=0, iHighRad=0, iLowLength=0 ,iHighLength=0;

            // A message already recorded on the shape exception is reused as is. Only an empty one
            // causes a new message to be built here.
            if (Operators.CompareString(objShape.m_ShapeException.ExcepMsg, "", false) == 0)
            {
                //check if you have a LOW RADIUS Dim
                FindDispLgthRange(RadLeg.dLegLength, ref iHighLength, ref iLowLength, localShape.UML);
                // The display ranges are taken for the radius length and the arc length. The low
                // arc bound plus one, divided by the high radius bound, is then compared with 2π
                // (360 / 180 is integer 2). Example: bounds 999 and 100 give 1000 / 100 = 10,
                // which is over 6.283, so the radius is too small.
                FindDispLgthRange(ArcLeg.dLegLength, ref iHighRad, ref iLowRad, localShape.UML);

                if (Utilities.vDbl(checked(iLowRad + 1)) / Utilities.vDbl(iHighLength) > 360 / 180 * Math.PI)
                {
                    welvaLix.PC.Common.Dimension.Dimension LowRad = new welvaLix.PC.Common.Dimension.Dimension();
                    // The smallest acceptable radius is the arc bound over a full turn. In the
                    // example, 1000 / 2π is about 159.15, which is then converted to an int for
                    // display.
                    LowRad.Length =Utilities.vInt( ((iLowRad + 1) / 2.0 / Math.PI));

                    if (this.m_Local != null)
                        gExMessage = this.m_Local.GetLocalMessage(4557, RadLeg.LegName, LowRad.get_DisplayLength(localShape.UML, false));
                    else
                        gExMessage = string.Format("The radius Dimension {0} must be greater than {1}.", RadLeg.LegName, LowRad.get_DisplayLength(localShape.UML, false));

                    // In this case only the radius leg is named as the failing leg.
                    objShape.m_ShapeException.LegList = RadLeg.LegName;
                }
                else
                {
                    // Otherwise the chord length and chord height are blamed together, but only
                    // the chord height goes into LegList.
                    if (this.m_Local != null)
                        gExMessage = this.m_Local.GetLocalMessage(4556, ChrdLenLeg.LegName, ChrdHgtLeg.LegName);
                    else
                        gExMessage = string.Format("The {0} and/or {1} leg dimensions you entered are too long/short based on other related dimensions in the shape. Enter a new value or key in a '+'.", ChrdLenLeg.LegName, ChrdHgtLeg.LegName);

                    objShape.m_ShapeException.LegList = ChrdHgtLeg.LegName;
                }
            }
            else
                gExMessage = objShape.m_ShapeException.ExcepMsg;

            return gExMessage;
        }
        #endregion
    }
}

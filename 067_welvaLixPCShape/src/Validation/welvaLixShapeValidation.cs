/*
 * Validates and settles the leg lengths of the bar shape held in objShape, re-deriving each leg's
 * length from its key-in text and applying the shape's rules until the values stop moving.
 * ValidateIndividualLegs is the entry point: it fills a BarMarkInformation from its arguments,
 * then repeats rounds of a ProcessLegDisplay pass over every leg, ValidateAndUpdateLegs for hook
 * lengths, rules and sum equations, and a second, length-forcing ProcessLegDisplay pass, until no
 * leg reports a change. The m_FinalValidation flag set by that entry point is shared by all three
 * steps: during final validation ProcessLegDisplay writes no lengths, the minimum end projection
 * check runs, and zero-length displayed legs become a ShapeException. Key-ins of a lone "+", "="
 * or "S" mark legs whose length comes from rules rather than from typed text.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using welvaLix.PC.Common.BarSize;
using welvaLix.PC.Framework;

namespace welvaLix.PC.Shape.Validation
{
    public partial class welvaLixShapeValidation
    {

        // ---------------------------------------------------------------------------- 'Variable Declaration Section

        // General Class Variables
        protected internal Shape objShape;
        // - The current shape object to validate
        protected internal welvaLix.PC.Common.BarSize.Collections.BarSizeCollection BarSizeData;
        // Context

        public Stack welvaLixStack;

        public Expression ShapeExpression;

        public BarMarkInformation BarMarkInfo;

        // - This was added because of setSymbol().  Normally an error would pop_up

        public bool bSuppressError;



        /// <summary>
        /// Set by ValidateIndividualLegs on every call and read by ProcessLegDisplay and
        /// ValidateAndUpdateLegs; when true, ProcessLegDisplay leaves leg lengths as they are and
        /// ValidateAndUpdateLegs adds the minimum end projection step.
        /// </summary>
        private bool m_FinalValidation = false;


        /// <summary>
        /// May be null; the zero-length leg check then builds its message in plain English instead
        /// of asking this object for a localized one.
        /// </summary>
        protected internal welvaLix.Framework.Localization.LocalizationBLL m_Local;



        // this is needed because the recursive checks which need to loop back through dimension equations for shapes (like u-bars)
        // don't always run back through dimension checks and get the first major shape item on the dim -- these shapes need more
        // testing to see if this problem exists
        public bool bUbarRecursiveFlag = true;

        public bool m_bRadiusBarCanRecurseFlag = true;

        public bool bSlopeBarRecursiveFlag = true;

        public bool m_RunProcRulesDueToDfltKeyIn = false;

        private int m_ActivateReCalcScreen = 2;
        private int m_DoNotActivateReCalcScreen = 3;

        private BarMarkInformation m_uBMI;

        /// <summary>
        /// Holds sTCP upper-cased through Utilities.vTStr by the last ValidateIndividualLegs call;
        /// the rule pass itself receives the caller's sTCP as passed in.
        /// </summary>
        private string m_sTCP = "";
       


        //---------------------------------------------------------------------------- 'Classs Function Section

        public welvaLixShapeValidation(ref Shape oShp, welvaLix.Framework.Localization.LocalizationBLL local, ref welvaLix.PC.Common.BarSize.Collections.BarSizeCollection InBarSizeData)
        {
            // Every method below reads and changes legs through objShape, and the bar diameter for
            // a size key is looked up in BarSizeData.
            objShape = oShp;
            m_Local = local;
            BarSizeData = InBarSizeData;
        }

        /// <summary>
        /// Returns 1 when the legs validate, -1 when a shape exception stops the rules or is still
        /// present after final validation, and 0 when the rule pass fails without one. Exceptions
        /// other than argument errors reach the caller changed: arithmetic ones as their inner
        /// exception, the rest wrapped in RuleViolatedException with the original message.
        /// </summary>
        public int ValidateIndividualLegs(string sMatTypeID, int iSzKey, int iGrdKey, int iCtgKey, string sUMS, string sUML, string sTCP, int iSmHook, int iBldgCodeKey, int iTotalLen, bool bFinalValidation, int LapTblKey, int PinSize)
        {
            int res = 0;

            bool bItemChanged = true;
            bool bLegsValidated = true;
           
            int i, iCount;
            // Built fresh on each call from the arguments and handed to every leg and rule helper.
            BarMarkInformation uBMI = new BarMarkInformation();

            try
            {
                uBMI.BarSzKey = iSzKey;
                uBMI.CtgKey = iCtgKey;
                uBMI.GrdKey = iGrdKey;
                uBMI.MatTypeID = sMatTypeID;
                uBMI.SoftHooks = (iSmHook != 0);

                uBMI.UMS = sUMS;
                uBMI.HvyOrLgt = objShape.HvyOrLgt;
                uBMI.ShpTypeID = objShape.ShpTypeID;

                uBMI.TotalLength = iTotalLen;
                uBMI.PinDia = PinSize;
                m_sTCP = Utilities.vTStr(sTCP.ToUpper());

                m_FinalValidation = bFinalValidation;

                // Taken once, so both display passes cover the legs present when validation
                // starts.
                iCount = objShape.Components.Count();

                // The shape keeps UML upper-cased and trimmed, but the display helpers below are
                // given sUML exactly as passed in.
                objShape.UML = (Strings.UCase(Strings.Trim(sUML)));
                objShape.PinSz = PinSize;

                objShape.BarDiam = (BarSizeData.IndexOfBarSizeKey(iSzKey)).ActDia;
                // Repeats until a full round leaves every leg unchanged. Example: if the second
                // pass re-reads a value key-in as 1200 while the rules had left 1150, bItemChanged
                // is set and another round runs. During final validation ProcessLegDisplay reads
                // lengths back instead of writing them, so it reports a change only if a length
                // moved while it ran.
                while (bItemChanged == true)
                {
                    // Cleared before each round; only ProcessLegDisplay sets it again.
                    bItemChanged = false;
                    // First pass: legs whose display text no longer matches their length are
                    // re-read from their key-ins, and rule-driven legs are reset from the key-in
                    // without counting as a change.
                    for (i = 0; i <= iCount - 1; i++)
                    {
                        // ensure lengths of legs to display are valid
                        //      legs keyed in as values         'lengths of keyed in legs to display correctly:
                        //      legs keyed in as = or +         'lengths of keyed in legs to display correctly and calculated to first use
                        ProcessLegDisplay(i, sUML, false, ref bItemChanged, uBMI, iBldgCodeKey, LapTblKey);
                    }
                    //checked all the legs
                    if (!ValidateAndUpdateLegs(iSzKey, iGrdKey, iCtgKey, sTCP, sUML, sUMS, iSmHook, iBldgCodeKey, uBMI, LapTblKey))
                    {
                        // should exit loop and process the other legs
                        // if false is returned and there is a general shape exception stored,
                        // the above if statement will lead into this one and we will return a failure code of -1
                        if (objShape.m_ShapeException != null)
                        {
                            res = -1;
                        }

                        // The break skips the second display pass and leaves the result short of
                        // 1.
                        bLegsValidated = false;
                        break;
                    }

                    // The second display pass forces lengths, so lengths that the rules changed on
                    // value key-ins are re-read from the key-ins. Any difference sets bItemChanged, which makes
                    // the outer loop run again.
                    for (i = 0; i <= iCount - 1; i++)
                    {
                        // ensure lengths of legs to display are valid
                        //      legs keyed in as values         'lengths of keyed in legs to display correctly:
                        //      legs keyed in as = or +         'lengths of keyed in legs to display correctly and calculated to first use
                        ProcessLegDisplay(i, sUML, true, ref bItemChanged, uBMI, iBldgCodeKey, LapTblKey);
                    }
                }

                if (bLegsValidated)
                {
                    res = 1;
                }

            }
            catch (System.ArgumentNullException e)
            {
                // Records the error in the Visual Basic runtime's project error state before the
                // exception leaves the method.
                Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(e);

                throw;
            }
            catch (System.ArgumentOutOfRangeException e)
            {
                Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(e);

                throw;
            }
            catch (System.ArithmeticException e)
            {
                Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(e);

                // The arithmetic exception itself is not rethrown; its InnerException is thrown in
                // its place.
                throw e.InnerException;
            }
            catch (System.Exception ex)
            {
                Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
                // Any other failure reaches the caller as a RuleViolatedException carrying the
                // same message.
                RuleViolatedException rve = new RuleViolatedException(ex.Message);
                throw rve;
            } 
            finally
            {
                // Runs on every exit, including after an exception. Outside final validation any
                // shape exception is discarded here, so interactive passes leave none on the
                // shape; during final validation one forces the result to -1.
                if (objShape.m_ShapeException != null & m_FinalValidation)
                {
                    res = -1;
                }
                else
                {
                    objShape.m_ShapeException = null;
                }

                if (m_FinalValidation)
                {
                    // re-evaluate the control leg checks here to make sure they are right
                    int ix = 0;
                    // The zero-length check runs only when the rules left no exception, so an
                    // earlier rule message is kept in preference.
                    if (objShape.m_ShapeException == null)
                    {
                        for (ix = 0; ix <= objShape.Components.Count() - 1; ix++)
                        {
                            // A leg fails when it has typed text other than a lone + or =, a
                            // length of zero or less, is shown on screen, and is neither a radius
                            // nor a distance dimension. Example: a displayed leg keyed "0" with
                            // length 0 fails, while a hidden leg or one keyed "=" is passed over.
                            if (Operators.CompareString(objShape.Components[ix].KeyIn, "", false) != 0 & (!LikeOperator.LikeString(objShape.Components[ix].KeyIn, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary)) & objShape.Components[ix].Length <= 0 & objShape.Components[ix].DspOnScrn & (!(objShape.Components[ix].DimType == welvaLix.PC.Common.Dimension.DimensionType.kRAD || objShape.Components[ix].DimType == welvaLix.PC.Common.Dimension.DimensionType.kDST)))
                            {
                                string sMsg;
                                if (m_Local != null)
                                {
                                    sMsg = m_Local.GetLocalMessage(4432, objShape.Components[ix].LegName, "", "", "", "", "");
                                }
                                else
                                {
                                    sMsg = "Leg " + objShape.Components[ix].LegName + " length cannot be 0.";
                                }

                                objShape.m_ShapeException = new ShapeException(sMsg, objShape.Components[ix].LegName);
                                // Only the first failing leg is reported.
                                break;
                            }
                        }
                    }

                    // Revalidate
                    if (objShape.m_ShapeException != null)
                    {
                        res = -1;
                    }
                }
            }

            return res;
        }
        /// <summary>
        /// Tells whether some rule sets this leg through a DIM[...] equation: either a rule owned
        /// by the leg whose upper-cased equation has the form DIM[anything], or any rule whose
        /// equation is exactly DIM[leg name]. Leg names are compared case-sensitively against an
        /// upper-cased equation, so a lower-case leg name can match only through the first form.
        /// </summary>
        private bool EquivalentRuleExistsRelatedToLeg(ref Shape tmpShape, int Index)
        {
            string sElement;
            string sLegName = tmpShape.Components[Index].LegName;

            for (int n = 0; n <= tmpShape.Rules.Count() - 1; n++)
            {
                sElement = tmpShape.Rules[n].Equation.ToUpper();

                // In the Like pattern the class [[] stands for a literal opening bracket, so
                // DIM[[]*] matches DIM[ followed by any text and a closing bracket.
                if ((LikeOperator.LikeString(sElement, "DIM[[]*]", Microsoft.VisualBasic.CompareMethod.Binary) & Operators.CompareString(tmpShape.Rules[n].LegName, sLegName, false) == 0))
                {
                    return true;
                }
                else if (Operators.CompareString(sElement, "DIM[" + sLegName + "]", false) == 0)
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Re-derives one leg's length from its key-in and sets bItemChanged when it moved.
        /// bForceLength marks the second pass; it is also forced on for key-ins that are +, =, S,
        /// start with &lt; or *, or contain /, which skips the display text comparison. Outside
        /// final validation the length is overwritten from the key-in in every case except
        /// rule-driven legs on the second pass, which keep the value the rules produced.
        /// </summary>
        public void ProcessLegDisplay(int iIndex, string sUML, bool bForceLength, ref bool bItemChanged, BarMarkInformation uBMI, int BldgCodeKey, int LapTblKey)
        {
            int iTmp, iTmp2;
            string sShpLen;
            string sSampleString2;
            string sUncheckedKeyIn;

            sShpLen = "";

            iTmp2 = 0;
            iTmp = 0;
            // Length before anything here changes it; compared at the end to decide whether to set
            // bItemChanged.
            iTmp2 = objShape.Components[iIndex].Length;
            
            // the user may have changed the manually entered shape length (geometry dimension) and
            // since some of the legs may be keyIn specific, we should update those legs to display what
            // is currently in the length array NOTE: this is throwing unnecessary dim rules at the user
            sUncheckedKeyIn = Strings.UCase(Strings.Trim(objShape.Components[iIndex].KeyIn));
            welvaLix.PC.Common.Dimension.DimensionType DimType = objShape.Components[iIndex].DimType;
            bool bSecondPass = bForceLength;
            // Rule-driven key-ins: a single + or = (the Like class matches exactly one character)
            // or S.
            bool bRuleComputed = LikeOperator.LikeString(sUncheckedKeyIn, "[+=]", CompareMethod.Binary) | Operators.CompareString(sUncheckedKeyIn, "S", false) == 0;
            // The display text comparison needs typed text and a positive length; otherwise the
            // key-in is only converted.
            if (!(Operators.CompareString(sUncheckedKeyIn, "", false) == 0) & iTmp2 > 0)
            {
                //' the try and process the part or parts of the keyin string
                if (LikeOperator.LikeString(sUncheckedKeyIn, "[+=]", CompareMethod.Binary) | Operators.CompareString(sUncheckedKeyIn, "S", false) == 0 | Operators.CompareString(Strings.Left(sUncheckedKeyIn, 1), "<", false) == 0 | Operators.CompareString(Strings.Left(sUncheckedKeyIn, 1), "*", false) == 0 | Strings.InStr(sUncheckedKeyIn, "/", CompareMethod.Binary) > 0)
                    bForceLength = true;

                sShpLen = Strings.Trim(objShape.Components[iIndex].get_DisplayLength(false));
                sSampleString2 = ProcessDisplayFromLength(objShape.Components[iIndex].Length, sUML);


                // When the leg's own display text differs from the text rebuilt from its length
                // and nothing forced the length, the key-in is converted again; the result is
                // stored only outside final validation.
                if (!(Operators.CompareString(sSampleString2, sShpLen, false) == 0) & (!bForceLength))
                {
                    // leg(s) have changed add this before call sample string()
                    iTmp = ProcessDisplayFromKeyIn(objShape.Components[iIndex].KeyIn, DimType, iIndex, sUML, uBMI, BldgCodeKey, LapTblKey);

                    if (!m_FinalValidation)
                    {
                        objShape.Components[iIndex].Length = iTmp;
                    }
                }
            }
            else
            {
                string sUnprocessedKeyIn = objShape.Components[iIndex].KeyIn;
                iTmp = ProcessDisplayFromKeyIn(sUnprocessedKeyIn, DimType, iIndex, sUML, uBMI, BldgCodeKey, LapTblKey);
            }

            if (!m_FinalValidation)
            {

                // Example, first pass with key-in "=" and length 500 but no DIM rule on the leg:
                // whatever the dimension type, the conversion returns 0, the leg is reset to 0,
                // and no change is flagged because rule-driven legs count only on the second pass.
                iTmp = ProcessDisplayFromKeyIn(objShape.Components[iIndex].KeyIn, DimType, iIndex, sUML, uBMI, BldgCodeKey, LapTblKey);
                if (bSecondPass & bRuleComputed)
                {
                    iTmp = objShape.Components[iIndex].Length;
                }
                else
                {
                    objShape.Components[iIndex].Length = iTmp;
                }
            }
            else
            {
                // Final validation only reads the length back, so the comparison below sees the
                // value the rules left.
                iTmp = objShape.Components[iIndex].Length;
            }
            // A change counts unless the leg is rule-driven and this is the first pass.
            if (iTmp2 != iTmp & !(bRuleComputed & !bSecondPass))
            {
                bItemChanged = true;
            }
        }
        /// <summary>
        /// Uses the default dimension type, so the radius and distance cases of
        /// ConvertLengthToDisplayString never apply to this text.
        /// </summary>
        private string ProcessDisplayFromLength(int iLength, string sUML)
        {


            string sSampleString2 = ConvertLengthToDisplayString(Utilities.vDbl(iLength), sUML);

           return sSampleString2;

        }
        /// <summary>
        /// Turns a stored integer length into display text: zero or negative gives "0", distance
        /// values are divided by 1000, radius values are shown as they are, and other lengths go
        /// through Convert.SymArith with 1.0 and then become feet and inches when sUML is exactly
        /// "I", or a plain integer otherwise. Example: a distance value of 2500 displays as the
        /// vTStr text of 2.5.
        /// </summary>
        protected internal string ConvertLengthToDisplayString(double dTmp, string sUML, welvaLix.PC.Common.Dimension.DimensionType DimType = welvaLix.PC.Common.Dimension.DimensionType.kDEF)
        {



            string result;
            if (dTmp <= 0.0)
                return "0";

            if (DimType == welvaLix.PC.Common.Dimension.DimensionType.kDST)
            {
                result = Utilities.vTStr(dTmp / 1000.0);
            }
            else if (DimType == welvaLix.PC.Common.Dimension.DimensionType.kRAD)
            {
                result = Utilities.vTStr(dTmp);
            }
            else if (Operators.CompareString(sUML, "I", false) == 0)
            {
                result = Convert.mmToFtInches(Utilities.vInt(Convert.SymArith(dTmp, 1.0)), false, Convert.RoundToNearest.kDecimals);
            }
            else
            {
                result = Utilities.vTStr(Utilities.vInt(Convert.SymArith(dTmp, 1.0)));
            }
            return result;
        }
        /// <summary>
        /// Converts a key-in to an integer length by dimension type. Typed default values go
        /// through Convert.GetLgth; radius values are parsed as a number and passed through
        /// Convert.SymArith; distance values are multiplied by 1000 first, the inverse of
        /// ConvertLengthToDisplayString, so "2.5" becomes 2500 before SymArith. A lone + or =
        /// returns the current length only when a DIM rule covers the leg; empty, angle-type and
        /// uncovered rule key-ins, and any other dimension type, give 0.
        /// </summary>
        private int ProcessDisplayFromKeyIn(string sKeyIn, welvaLix.PC.Common.Dimension.DimensionType DimType, int LegIndex, string sUML, BarMarkInformation uBMI, int BldgCodeKey, int LapTblKey)
        {
            int retVal = 0;
            int iKV = 0;
            string sUomConv;
            string sKeyInUn;
            sUomConv = "";
            sKeyInUn = Strings.Trim(sKeyIn);
            if (DimType == welvaLix.PC.Common.Dimension.DimensionType.kDEF)
            {
                if (!(Operators.CompareString(sKeyInUn, "", false) == 0) & !LikeOperator.LikeString(sKeyInUn, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary) & !IsAngleTypeKeyIn(sKeyInUn))
                {
                    // retVal receives the converted length from GetLgth.
                    Convert.GetLgth(ref sKeyInUn, ref sUomConv, sUML, ref retVal, ref iKV, 5, BldgCodeKey, uBMI.BarSzKey, uBMI.GrdKey, LapTblKey);

                    return retVal;
                }
                else if (LikeOperator.LikeString(sKeyInUn, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary) && EquivalentRuleExistsRelatedToLeg(ref objShape, LegIndex))
                {
                    return objShape.Components[LegIndex].Length;
                }
            }
            else if (DimType == welvaLix.PC.Common.Dimension.DimensionType.kRAD)
            {
                if (!(Operators.CompareString(sKeyInUn, "", false) == 0) & !LikeOperator.LikeString(sKeyInUn, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary) & !IsAngleTypeKeyIn(sKeyInUn))
                {
                    // Radius and distance parsing use the untrimmed sKeyIn rather than sKeyInUn.
                    retVal = Utilities.vInt(Convert.SymArith(Utilities.vDbl(sKeyIn), 1.0));                  
                    return retVal;
                }
                else if (LikeOperator.LikeString(sKeyInUn, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary) && EquivalentRuleExistsRelatedToLeg(ref objShape, LegIndex))
                {
                    return objShape.Components[LegIndex].Length;
                }
            }
            else if (DimType == welvaLix.PC.Common.Dimension.DimensionType.kDST)
            {
                if (!(Operators.CompareString(sKeyInUn, "", false) == 0) & !LikeOperator.LikeString(sKeyInUn, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary) & !IsAngleTypeKeyIn(sKeyInUn))
                {
                    retVal = Utilities.vInt(Convert.SymArith(Utilities.vDbl(sKeyIn) * 1000.0, 1.0));

                    return retVal;
                }
                else if (LikeOperator.LikeString(sKeyInUn, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary) && EquivalentRuleExistsRelatedToLeg(ref objShape, LegIndex))
                {
                    return objShape.Components[LegIndex].Length;
                }
            }

            return retVal;
        }
        /// <summary>
        /// Runs the shape's rules until leg lengths and Calculated flags settle, returning the
        /// result of the last ProcessRules call. Hook legs first get the length GetHookLgth
        /// reports, when it is positive. Each round snapshots every leg, runs ProcessRules, solves
        /// simple sum equations and, in final validation with no exception stored, applies
        /// NORLANIA_MinimumEndProjection.
        /// </summary>
        private bool ValidateAndUpdateLegs(int iSzKey, int iGrdKey, int iCtgKey, string sTCP, string sUML, string sUMS, int iSmHook, int iBldgCodeKey, BarMarkInformation uBMI, int iLapTblKey)
        {
            int l, i, shpCount, sanity, maxIterations;
            int[] iaShapeLens, laOldLens;
            bool[] iaShapeIsCalculated;
            bool bRetrunStatus;
            
            shpCount = objShape.Components.Count();
          

            for (i = 0; i <= shpCount - 1; i++)
            {
                string sUncheckedKeyIn;
                sUncheckedKeyIn = Strings.UCase(Strings.Trim(objShape.Components[i].KeyIn));
                
                // Because && binds looser than |, this reads as (key-in is a lone + or =, or S)
                // and (element is a 90, 180 or 135 hook).
                if (LikeOperator.LikeString(sUncheckedKeyIn, "[+=]", Microsoft.VisualBasic.CompareMethod.Binary) | Operators.CompareString(sUncheckedKeyIn, "S", false) == 0 | Operators.CompareString(sUncheckedKeyIn, "=", false) == 0 && Operators.CompareString(objShape.Components[i].ElemType, ShapeModes.Hook90, false) == 0 | Operators.CompareString(objShape.Components[i].ElemType, ShapeModes.Hook180, false) == 0 | Operators.CompareString(objShape.Components[i].ElemType, ShapeModes.Hook135, false) == 0)
                {
                    // hooks for right now.....need to find a different way to do this when custom is preferred
                    string hookKeyin = sUncheckedKeyIn;
                    int lenIfHook = GetHookLgth(ref objShape, i, hookKeyin, uBMI, -1);
                    if (lenIfHook > 0)
                    {
                        objShape.Components[i].Length = lenIfHook;
                    }
                }
            }

            sanity = 0;
            bRetrunStatus = false;
            // ------------------------------------------------------------- Look for what is allowed to change and prevent other items from changing
            laOldLens = new int[objShape.Components.Count()+ 1];
            // The round limit is the rule count minus one, less one for each rule whose equation
            // is REQ in any letter case. Example: four rules with one REQ give 2, so the loop
            // below stops after at most three rounds; one or no non-REQ rules allow a single
            // round.
            maxIterations = objShape.Rules.Count() - 1;
            for (l = 0; l <= objShape.Rules.Count() - 1; l++)
            {
                if (Operators.CompareString(Strings.UCase(objShape.Rules[l].Equation), "REQ", false) == 0)
                {
                    maxIterations--;
                }
            }
            iaShapeLens = new int[] { 0 };
            iaShapeIsCalculated = new bool[] { false };
            for (i = 0; i <= objShape.Components.Count() - 1; i++)
                objShape.Components[i].IsRequired = false;
            do
            {
                for (l = 0; l <= objShape.Components.Count() - 1; l++)
                {
                    //' keep a record of the prev shape before the computation loop is run
                    iaShapeLens = (int[])Utils.CopyArray(iaShapeLens, new int[l + 1]);
                    iaShapeIsCalculated = (bool[])Utils.CopyArray(iaShapeIsCalculated, new bool[l + 1]);

                    iaShapeLens[l] = objShape.Components[l].Length;
                    iaShapeIsCalculated[l] = objShape.Components[l].Calculated;
                }
                
                // Only the last round's ProcessRules result is returned.
                bRetrunStatus = ProcessRules(iSzKey, iCtgKey, iGrdKey, iBldgCodeKey, sTCP, sUML, uBMI, iLapTblKey);

                EvaluateSumRules(ref objShape);
                if ((objShape.m_ShapeException == null) & m_FinalValidation == true)
                {
                    NORLANIA_MinimumEndProjection(ref objShape, uBMI);
                }
                sanity++;
                
            } while (!(!(sanity <= maxIterations) || sanity > 10 || !(LoopAgain(iaShapeLens, iaShapeIsCalculated))));
            shpCount = objShape.Components.Count();
            
            return bRetrunStatus;
        }
        /// <summary>
        /// Solves one unknown leg in a sum equation. A rule qualifies when its equation, after
        /// EncodeString and upper-casing, contains + and, once the Strings.Chr(170) character and
        /// brackets are removed, every part between + signs is a leg name. If the rule's own leg is
        /// not keyed +, the first part keyed + with length 0 gets the rule leg's length minus the
        /// other parts. Example: leg D at 1000 with rule A+B+C, A at 300, C at 200 and B keyed + at
        /// 0 sets B to 500.
        /// </summary>
        void EvaluateSumRules(ref Shape lShape)
        {
            for (int i = 0; i <= lShape.Rules.Count() - 1; i++)
            {
                bool bSum = true;
                int iLen = 0;
                string sTmp = lShape.Rules[i].Equation;
                EncodeString(ref sTmp);
                sTmp = Utilities.vTStr(sTmp.ToUpper());

                if (Strings.InStr(sTmp, "+", CompareMethod.Binary) > 0)
                {
                    sTmp = sTmp.Replace(Microsoft.VisualBasic.CompilerServices.Conversions.ToString(Strings.Chr(170)), "");
                    sTmp = sTmp.Replace("[", "");
                    sTmp = sTmp.Replace("]", "");

                    string[] Splits = sTmp.Split('+');

                    foreach (var tmpSplit in Splits)
                    {
                        // A part must be one letter optionally followed by one or two digits;
                        // spaces, numbers or longer names in any part disqualify the whole rule.
                        if (!(LikeOperator.LikeString(tmpSplit, "[A-Z]", Microsoft.VisualBasic.CompareMethod.Binary) | LikeOperator.LikeString(tmpSplit, "[A-Z][0-9]", Microsoft.VisualBasic.CompareMethod.Binary) | LikeOperator.LikeString(tmpSplit, "[A-Z][0-9][0-9]", Microsoft.VisualBasic.CompareMethod.Binary)))
                        {
                            bSum = false;
                            break;
                        }
                    }
                    if (bSum)
                    {
                        string SumLeg = lShape.Rules[i].LegName;
                        if (Operators.CompareString(lShape.Components[lShape.Components.IndexOf(SumLeg)].KeyIn, "+", false) != 0)
                        {
                            string outputLeg = "";
                            foreach (var tmpSplit in Splits)
                            {
                                // Only the first unsolved part is filled; if no part is keyed +
                                // with zero length, nothing changes.
                                if (lShape.Components[lShape.Components.IndexOf(tmpSplit)].Length == 0 & Operators.CompareString(lShape.Components[lShape.Components.IndexOf(tmpSplit)].KeyIn, "+", false) == 0)
                                {
                                    outputLeg = tmpSplit;
                                    break;
                                }
                            }
                            if (Operators.CompareString(outputLeg, "", false) != 0)
                            {
                                foreach (var tmpSplit in Splits)
                                {
                                    if (Operators.CompareString(tmpSplit, outputLeg, false) != 0)
                                    {
                                        iLen = iLen + lShape.Components[lShape.Components.IndexOf(tmpSplit)].Length;
                                    }
                                }
                                lShape.Components[lShape.Components.IndexOf(outputLeg)].Length = (lShape.Components[lShape.Components.IndexOf(SumLeg)].Length - iLen);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// True when any leg's length or Calculated flag differs from the snapshot; both arrays
        /// need at least one entry per leg.
        /// </summary>
        bool LoopAgain(int[] OldShape, bool[] OldShapeC)
        {
            int ix;
            for (ix = 0; ix <= objShape.Components.Count() - 1; ix++)
            {
                if (OldShape[ix] != objShape.Components[ix].Length)
                    return true;
            }
            for (ix = 0; ix <= objShape.Components.Count() - 1; ix++)
            {
                if (OldShapeC[ix] != objShape.Components[ix].Calculated)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Sets shouldReturn to true only when every leg's Calculated flag equals OldShape, which
        /// is also the only case where bDifferenceDetected stays true; the method returns false on
        /// every path.
        /// </summary>
        private bool CheckIfSameStateFromPreviousIterationToHere(bool[] OldShape, ref bool shouldReturn)
        {
            bool bDifferenceDetected = true;
            shouldReturn = false;
            for (int ix = 0; ix <= objShape.Components.Count() - 1; ix++)
            {
                if (OldShape[ix] != objShape.Components[ix].Calculated)
                {
                    bDifferenceDetected = false;
                    break;
                }
            }
            if (bDifferenceDetected == true)
            {
                shouldReturn = true;
                return false;
            }
            return false;
        }
        /// <summary>
        /// When any length differs from prevVals, copies all current lengths into prevVals and
        /// returns true; otherwise prevVals is left as it is, so consecutive calls report only new
        /// changes.
        /// </summary>
        private bool SpiralSomethingChanged(Shape cmpShape, ref int[] prevVals)
        {
            bool retVal = false;
            for (int ix = 0; ix <= cmpShape.Components.Count() - 1; ix++)
            {
                if (prevVals[ix] != cmpShape.Components[ix].Length)
                {
                    retVal = true;
                    break;
                }
            }
            if (retVal == true)
            {
                for (int ix = 0; ix <= cmpShape.Components.Count() - 1; ix++)
                {
                    prevVals[ix] = cmpShape.Components[ix].Length;
                }
            }
            return retVal;
        }
        /// <summary>
        /// Maps a hook leg to a numeric hook type key: S on a 135 hook gives 4 and S on any other
        /// element gives 0; otherwise 135 gives 2, 180 gives 3, 90 gives 1 and anything else 0.
        /// sKeyIn is compared exactly, so a lower-case s takes the non-S branch.
        /// </summary>
        private int GetHookTypeKey(int iIndex, string sKeyIn)
        {
            int iHTKey = 0;
            if (Operators.CompareString(sKeyIn, "S", false) == 0)
            {
                //135+
                if (Operators.CompareString(objShape.Components[iIndex].ElemType, ShapeModes.Hook135, false) == 0)
                {
                    iHTKey = 4;
                }
            }
            else
            {
                //135
                if (Operators.CompareString(objShape.Components[iIndex].ElemType, ShapeModes.Hook135, false) == 0)
                {
                    iHTKey = 2;
                }
                else
                {
                    //180
                    if (Operators.CompareString(objShape.Components[iIndex].ElemType, ShapeModes.Hook180, false) == 0)
                    {
                        iHTKey = 3;
                    }
                    else
                    {
                        //90
                        if (Operators.CompareString(objShape.Components[iIndex].ElemType, ShapeModes.Hook90, false) == 0)
                        {
                            iHTKey = 1;
                        }
                    }
                }
            }
            return iHTKey;
        }
    }
}

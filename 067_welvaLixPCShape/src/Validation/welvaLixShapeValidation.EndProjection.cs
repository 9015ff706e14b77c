/*
 * Validates a bar shape: it works out the length of runout legs from a total bar length, keeps
 * "Req" rules on the shape's rule list, and checks the minimum end projection of the first and
 * last legs against limits stored per bar size in the tasEnvEndProj table. SolveCalcRunout and the
 * NORLANIA check store a ShapeException on the shape before throwing RuleViolatedException, so
 * callers can read the problem from the exception or from the shape. AddReqRule checks RuleExists
 * so a leg never gets a second "Req" rule, and DeleteTempRules cuts the rule list back to a given
 * count. SearchForAloneRule and the NORLANIA check read the class-level objShape (its rules,
 * connection string and building-code key) rather than a parameter, so objShape must be set before
 * they run.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using welvaLix.PC.Framework;
using welvaLix.PC.Shape.Collections;
using welvaLix.PC.Shape.Graphics;
using welvaLix.PC.Common.BuildingCode;
using welvaLix.PC.Common.BuildingCode.DAL;

namespace welvaLix.PC.Shape.Validation
{
    public partial class welvaLixShapeValidation
    {
        #region Shape Validation Methods
        /// <summary>
        /// Returns the length each runout leg must take so the legs add up to iTotalLgth.
        /// Dimensioned, non-runout legs are subtracted from the total and the rest is shared
        /// equally among the runout legs. On a final validation with m_sTCP "C", each runout also
        /// gets a share of the bend deduction.
        /// </summary>
        private int SolveCalcRunout(ref Shape oShape, int iTotalLgth, string RunoutLeg = "")
        {
            int i;
            int iRunout;
            string sExpandRunoutRule;
            int iRunoutTotal = 0;
            int iRunoutCount = 0;
            sExpandRunoutRule = string.Empty;

            try
            {
                // Spiral shapes skip the calculation and simply return the stored length of the
                // leg named by RunoutLeg.
                if (Strings.UCase(Utilities.vTStr(oShape.ShpTypeID)) == "SP")
                {
                    iRunout = oShape.Components[oShape.Components.IndexOf(RunoutLeg)].Length;
                    return iRunout;
                }

                // One pass both sums the lengths of fixed legs and counts the runout legs, so the
                // two totals always agree on which components were seen.
                for (i = 0; i < oShape.Components.Count(); i++)
                {
                    if (!oShape.Components[i].IsRunOut)
                    {
                        // Witness elements and components with an empty KeyIn add nothing to the
                        // fixed total. With the non-short-circuit &, both tests run for every
                        // component.
                        if (!ShapeModes.IsWitnessType(oShape.Components[i].ElemType) & !(Utilities.vTStr(oShape.Components[i].KeyIn) == ""))
                        {
                            iRunoutTotal += oShape.Components[i].Length;
                        }
                    }
                    else
                    {
                        iRunoutCount += 1;
                    }
                }

                // With no runout legs there is nothing to share out, so the else branch falls back
                // to the named RunoutLeg's stored length.
                if (iRunoutCount > 0)
                {
                    // Example: total 1000, fixed legs 300 and 200, two runout legs gives (1000 -
                    // 500) / 2 = 250, which is passed through Convert.SymArith and Utilities.vInt.
                    iRunout = Utilities.vInt(Convert.SymArith((double)(iTotalLgth - iRunoutTotal) / iRunoutCount, 1));

                    // The bend-deduction adjustment only happens when both m_sTCP is "C" and
                    // m_FinalValidation is set; earlier passes use the plain share.
                    if (m_sTCP == "C" & m_FinalValidation)
                    {
                        ComponentCollection shpCollection = new ComponentCollection();
                        ShapeComponent ShapeCompVar = new ShapeComponent();
                        ComponentCollection witCollection = null;
                        string Shape = string.Empty;
                        string BarSize = string.Empty;
                        int dummy1 = 0;
                        int dummy2 = 0;
                        double BendDeduction = 0;

                        // Only the leg components, without witnesses, feed the bend-deduction
                        // lookup.
                        oShape.ParseComponentsToLegsAndWitnesses(ref shpCollection, ref witCollection);

                        // Builds two parallel comma-separated lists, leg names in Shape and leg
                        // lengths in BarSize, each ending in a trailing comma. Their order follows
                        // shpCollection.
                        foreach (ShapeComponent ShapeCompVar_loopVariable in shpCollection)
                        {
                            ShapeCompVar = ShapeCompVar_loopVariable;
                            Shape += ShapeCompVar.LegName + ",";
                            BarSize += ShapeCompVar.Length + ",";
                        }

                        // Only BendDeduction is used from this call; the two integer outputs are
                        // discarded.
                        oShape.EvaluateGetBendDeduction(oShape.PinSz, oShape.BarDiam, Shape, BarSize, ref dummy1, ref dummy2, ref BendDeduction);
                        // Each runout leg takes an equal part of the deduction: with a share of
                        // 250, a deduction of 40 and two runouts, 250 + 40 / 2 = 270 goes through
                        // SymArith.
                        iRunout = Utilities.vInt(Convert.SymArith(iRunout + BendDeduction / iRunoutCount, 1));
                        shpCollection = null;
                        ShapeCompVar = null;
                    }
                }
                else
                {
                    iRunout = oShape.Components[oShape.Components.IndexOf(RunoutLeg)].Length;
                }

                // A negative share means the fixed legs already exceed the total length. The
                // message is stored on the shape as well as thrown.
                if (iRunout < 0)
                {
                    sExpandRunoutRule = "Length of bar exceeds entered length!";
                    RuleViolatedException ex = new RuleViolatedException(sExpandRunoutRule);
                    oShape.m_ShapeException = new ShapeException(ex.Message);
                    throw ex;
                }
                else
                {
                    return iRunout;
                }
            }
            catch (Exception exc)
            {
                // Every exception, including the rule violation above, is passed on to the caller.
                throw exc;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Reports whether any rule on the class-level objShape has an Equation exactly equal to
        /// the given string. The comparison is case-sensitive and stops at the first match.
        /// </summary>
        private bool SearchForAloneRule(string sExpandedRule)
        {
            for (int i = 0; i <= objShape.Rules.Count() - 1; i++)
            {
                if (objShape.Rules.get_Item(i).Equation == sExpandedRule)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Adds a "Req" rule for every undimensioned leg lying between the first and last
        /// dimensioned legs. Legs before the first or after the last dimensioned leg are left
        /// alone, and a shape with no dimensioned legs gets nothing.
        /// </summary>
        private void AddContinuousReqRules(ref Shape sShape)
        {
            int iLastLg = -1;
            int i5 = 0;
            int iFirstLg = -1;
            ComponentCollection shpCollection = new ComponentCollection();
            ComponentCollection witCollection = null;

            sShape.ParseComponentsToLegsAndWitnesses(ref shpCollection, ref witCollection);

            //first find first rule to be applied
            while (iFirstLg == -1 & i5 < shpCollection.Count())
            {
                // Length greater than zero counts as dimensioned. The loop stops on the next test
                // once iFirstLg is set, even though i5 has already moved on.
                if (shpCollection[i5].Length > 0)
                {
                    //leg dimensioned
                    iFirstLg = i5;
                }
                i5 += 1;
            }

            //now find last rule to be applied
            i5 = shpCollection.Count() - 1;
            // Mirror scan from the end finds the last dimensioned leg.
            while (iLastLg == -1 & i5 >= 0)
            {
                if (shpCollection[i5].Length > 0)
                {
                    //leg dimensioned
                    iLastLg = i5;
                }
                i5 -= 1;
            }

            //now apply all req rules that follow
            if (iFirstLg >= 0 & iLastLg >= 0)
            {
                // Example: legs A=0, B=300, C=0, D=150, E=0 give first 1 and last 3, so only C
                // gets a "Req" rule.
                for (int i6 = iFirstLg; i6 <= iLastLg; i6++)
                {
                    if (shpCollection[i6].Length <= 0)
                    {
                        AddReqRule(ref sShape, shpCollection[i6].LegName);
                    }
                }
            }
        }

        /// <summary>
        /// Appends a "Req" rule for LegName unless one already exists, and marks the matching
        /// component as required so the rule and the component flag stay in step.
        /// </summary>
        private void AddReqRule(ref Shape subShape, string LegName)
        {
            ShapeRule tmpRule;

            if (RuleExists(ref subShape, LegName, "Req") == false)
            {
                tmpRule = new ShapeRule();
                tmpRule.Equation = "Req";
                tmpRule.LegName = LegName;
                // RuleNum is the count before the add, so a list of three rules gives the new rule
                // number 3, its zero-based position.
                tmpRule.RuleNum = subShape.Rules.Count();
                tmpRule.ShpNameKey = subShape.ShpNameKey;
                tmpRule.FormattedEquation = "Dim[" + tmpRule.LegName + "]=Req";
                subShape.Rules.Add(tmpRule);
                // The component is found in the full Components list by name, not in the legs-only
                // collection.
                subShape.Components[subShape.Components.IndexOf(LegName)].IsRequired = true;
            }
        }

        /// <summary>
        /// Removes every rule at index StartingRuleCount or later, keeping the first
        /// StartingRuleCount rules.
        /// </summary>
        private void DeleteTempRules(ref Shape delShape, int StartingRuleCount)
        {
            int i;
            ShapeRule TmpRule = new ShapeRule();

            i = StartingRuleCount;
            // The index never changes. Each Delete shifts the later rules down, and the loop ends
            // once the count falls back to StartingRuleCount.
            while (i <= delShape.Rules.Count() - 1)
            {
                TmpRule = delShape.Rules.get_Item(i);
                delShape.Rules.Delete(TmpRule);
            }
        }

        /// <summary>
        /// True when some rule has this exact LegName and an Equation equal to LegRule ignoring
        /// case. AddReqRule uses this to avoid duplicate "Req" rules.
        /// </summary>
        private bool RuleExists(ref Shape CheckShape, string LegName, string LegRule)
        {
            int i;

            for (i = 0; i < CheckShape.Rules.Count(); i++)
            {
                if (CheckShape.Rules.get_Item(i).LegName == LegName && Strings.UCase(CheckShape.Rules.get_Item(i).Equation) == Strings.UCase(LegRule))
                {
                    break;
                }
            }

            // The loop only leaves early on a match, so i reaching the count means no rule
            // matched.
            if (i >= CheckShape.Rules.Count())
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Returns -1 when the check does not apply (spirals, missing bar size or length, no shape,
        /// a code other than NORLANIA, or fewer than two legs) and 0 when it passes. It returns 0
        /// without checking anything when there is no connection string.
        /// </summary>
        private double NORLANIA_MinimumEndProjection(ref Shape oShape, BarMarkInformation uBMI)
        {
            // Stays 0 unless an early exit sets -1. A violation is reported by throwing, not
            // through this value.
            double functionReturnValue = 0;
            if (objShape.ConnectionString.Trim() == string.Empty)
            {
                return functionReturnValue; //exit if no connection string
            }

            string RStLg;
            string LStLg;
            //EnvBldgCode Class
            EnvBldgCode objBldgCode;
            BldgCodeDB.tasEnvBldgCodeDataTable tblBldgCode;
            //Database Connection
            SqlConnection dbConnection = new SqlConnection(objShape.ConnectionString);
            SqlCommand dbCommand = null;
            SqlDataReader dbReader = null;
            string possible_errormsg;

            int GenProj = 5;
            int LinksProj = 10;

            //runout leg collection
            ComponentCollection colLegs = new ComponentCollection();

            int i;
            int iFirstLg = -1;
            int iLastLg = -1;

            ComponentCollection WitShpCollection = new ComponentCollection();
            string sSql = string.Empty;
            string strResult;
            string strTempError;

            i = 0;
            // The building-code lookup runs before the try and before the spiral and bar-size
            // checks, so it happens on every call that has a connection string. Only the first
            // returned row's BldgCodeID is compared.
            objBldgCode = new EnvBldgCode(objShape.ConnectionString);
            tblBldgCode = objBldgCode.GetBarSzData(objShape.BldgCodeKey);
            strResult = Utilities.vTStr(tblBldgCode[0].BldgCodeID);

            possible_errormsg = "";
            RStLg = "";
            LStLg = "";
            strTempError = "";
            try
            {
                if (Strings.UCase(Utilities.vTStr(oShape.ShpTypeID)) == "SP")
                {
                    return functionReturnValue = -1; //no downstream rules for spirals
                }

                // The non-short-circuit | evaluates both the bar size key and the total length.
                // Either below 1 ends the check with -1.
                if (Utilities.vIntKey(uBMI.BarSzKey) < 1 | Utilities.vInt(uBMI.TotalLength) < 1)
                {
                    return functionReturnValue = -1; //exit if no bar size key passed
                }
                //now make sure a shape was passed
                if (oShape == null || oShape.ShpNameKey < 1)
                {
                    return functionReturnValue = -1;
                }
                else if (strResult != "NORLANIA")
                {
                    return functionReturnValue = -1;
                }
                else if (oShape.Components.Count() < 2)
                {
                    return functionReturnValue = -1;
                }
                // The connection opens only after every cheap exit test has passed.
                dbConnection.Open();
                sSql = "SELECT BarSzKey, MinRad, MinPinSz, GenEndProj, LinksEndProj FROM tasEnvEndProj WHERE BarSzKey = @BarSzKey";
                dbCommand = new SqlCommand(sSql, dbConnection);
                dbCommand.CommandType = CommandType.Text;
                dbCommand.Parameters.AddWithValue("@BarSzKey", Utilities.vIntKey(uBMI.BarSzKey));
                dbReader = dbCommand.ExecuteReader();

                // When no tasEnvEndProj row exists for the bar size, no leg is checked and the
                // method returns 0.
                if (dbReader.Read())
                {
                    //first determine if we have a pair of legs to evaluate against
                    //this is done for the shape passed that is not the initially passed shape in the collection
                    oShape.ParseComponentsToLegsAndWitnesses(ref colLegs, ref WitShpCollection);
                    //can't have processing shape without additional evaluation legs
                    if (colLegs.Count() <= 1)
                    {
                        return functionReturnValue = -1; //return a profound -1 value!!
                    }

                    //first we'll check to see if there's a starting legs
                    i = 0;
                    //we evaluate from the first value only!
                    while (iFirstLg == -1 & i < colLegs.Count())
                    {
                        // This loop settles on index 0 in its first pass, so the first leg is
                        // always the start leg.
                        iFirstLg = i;
                    }

                    // Likewise the last leg is always index Count - 1. With exactly two legs, each
                    // end is checked against the other leg.
                    i = colLegs.Count() - 1;
                    while (iLastLg == -1 & i >= 0)
                    {
                        iLastLg = i;
                        i -= 1;
                    }

                    double dAngle = 0;

                    //first deal with the runout leg
                    if (iFirstLg >= 0)
                    {
                        //get the angle between the legs
                        ShapeGraphics tmpGraphics = new ShapeGraphics();
                        // The shape is scaled before each angle is measured between an end leg and
                        // its neighbour.
                        oShape.ScaleShape();
                        dAngle = tmpGraphics.GetAngleBetweenLegs(colLegs[iFirstLg], colLegs[iFirstLg + 1], colLegs, "XY");

                        // Angles above 180 are folded back, then subtracted from 180. Example: 270
                        // becomes 90, then 180 - 90 = 90; a raw 20 gives 160.
                        if (dAngle > 180)
                        {
                            dAngle = System.Math.Abs(dAngle - 360);
                        }

                        dAngle = 180 - dAngle;

                        // For types T and S with an adjusted angle under 150, the Links limits
                        // apply. At 150 or more, and for every other type at any angle, the
                        // General limits apply.
                        if (oShape.ShpTypeID.Trim().ToUpper() == "T" || oShape.ShpTypeID.Trim().ToUpper() == "S")
                        {
                            if (dAngle < 150)
                            {
                                //now check to see if it's not a return bend
                                if (Strings.UCase(Utilities.vTStr(colLegs[iFirstLg + 1].ElemType)) != "RB")
                                {
                                    // A DBNull LinksEndProj becomes 0, and no length is below 0,
                                    // so a missing limit never flags the leg. A failing leg is
                                    // recorded by name in RStLg.
                                    if (colLegs[iFirstLg].Length < Conversions.ToInteger(Interaction.IIf(Information.IsDBNull(dbReader["LinksEndProj"]), 0, dbReader["LinksEndProj"])))
                                    {
                                        //check to see if end or last leg has a length dimension
                                        RStLg = colLegs[iFirstLg].LegName;
                                    }
                                }
                                else
                                {
                                    // When the neighbour is a return bend, the limit is LinksProj
                                    // times the bar's nominal diameter. A NomDia of 12 gives 10 *
                                    // 12 = 120, and a failure sets the generic warning instead of
                                    // naming the leg.
                                    if (colLegs[iFirstLg].Length < LinksProj * BarSizeData.IndexOfBarSizeKey(uBMI.BarSzKey).NomDia)
                                    {
                                        //norlania spcs criteria
                                        strTempError = "Warning:  Minimum End Projection violated for end dimension(s).";
                                    }
                                }
                            }
                            else
                            {
                                if (Strings.UCase(Utilities.vTStr(colLegs[iFirstLg + 1].ElemType)) != "RB")
                                {
                                    // Same test against GenEndProj, again treating DBNull as 0.
                                    if (colLegs[iFirstLg].Length < Conversions.ToInteger(Interaction.IIf(Information.IsDBNull(dbReader["GenEndProj"]), 0, dbReader["GenEndProj"])))
                                    {
                                        //check to see if end or last leg has a length dimension
                                        RStLg = colLegs[iFirstLg].LegName;
                                    }
                                }
                                else
                                {
                                    // Return-bend case with GenProj: a NomDia of 12 gives 5 * 12 =
                                    // 60.
                                    if (colLegs[iFirstLg].Length < GenProj * BarSizeData.IndexOfBarSizeKey(uBMI.BarSzKey).NomDia)
                                    {
                                        //norlania spcs criteria
                                        strTempError = "Warning:  Minimum End Projection violated for end dimension(s).";
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Types other than T and S always use the General limits, whatever the
                            // angle.
                            if (Strings.UCase(Utilities.vTStr(colLegs[iFirstLg + 1].ElemType)) != "RB")
                            {
                                if (colLegs[iFirstLg].Length < Conversions.ToInteger(Interaction.IIf(Information.IsDBNull(dbReader["GenEndProj"]), 0, dbReader["GenEndProj"])))
                                {
                                    //check to see if end or last leg has a length dimension
                                    RStLg = colLegs[iFirstLg].LegName;
                                }
                            }
                            else
                            {
                                if (colLegs[iFirstLg].Length < GenProj * BarSizeData.IndexOfBarSizeKey(uBMI.BarSzKey).NomDia)
                                {
                                    //norlania spcs criteria
                                    strTempError = "Warning:  Minimum End Projection violated for end dimension(s).";
                                }
                            }
                        }
                    }

                    // Repeats the start-leg checks for the last leg, using the leg before it as
                    // the neighbour and storing a failing leg name in LStLg.
                    if (iLastLg >= 0)
                    {
                        ShapeGraphics tmpGraphics = new ShapeGraphics();
                        oShape.ScaleShape();
                        // The angle is taken from the last leg to its predecessor, the reverse of
                        // the start-leg call.
                        dAngle = tmpGraphics.GetAngleBetweenLegs(colLegs[iLastLg], colLegs[iLastLg - 1], colLegs, "XY");
                        if (dAngle > 180)
                        {
                            dAngle = System.Math.Abs(dAngle - 360);
                        }
                        dAngle = 180 - dAngle;
                        if (oShape.ShpTypeID.Trim().ToUpper() == "T" || oShape.ShpTypeID.Trim().ToUpper() == "S")
                        {
                            if (dAngle < 150)
                            {
                                //now check to see if it's not a return bend
                                if (Strings.UCase(Utilities.vTStr(colLegs[iLastLg - 1].ElemType)) != "RB")
                                {
                                    if (colLegs[iLastLg].Length < Conversions.ToInteger(Interaction.IIf(Information.IsDBNull(dbReader["LinksEndProj"]), 0, dbReader["LinksEndProj"])))
                                    {
                                        //check to see if end or last leg has a length dimension
                                        LStLg = colLegs[iLastLg].LegName;
                                    }
                                }
                                else
                                {
                                    if (colLegs[iLastLg].Length < LinksProj * BarSizeData.IndexOfBarSizeKey(uBMI.BarSzKey).NomDia)
                                    {
                                        //norlania spcs criteria
                                        strTempError = "Warning:  Minimum End Projection violated for end dimension(s).";
                                    }
                                }
                            }
                            else
                            {
                                if (Strings.UCase(Utilities.vTStr(colLegs[iLastLg - 1].ElemType)) != "RB")
                                {
                                    if (colLegs[iLastLg].Length < Conversions.ToInteger(Interaction.IIf(Information.IsDBNull(dbReader["GenEndProj"]), 0, dbReader["GenEndProj"])))
                                    {
                                        //check to see if end or last leg has a length dimension
                                        LStLg = colLegs[iLastLg].LegName;
                                    }
                                }
                                else
                                {
                                    if (colLegs[iLastLg].Length < GenProj * BarSizeData.IndexOfBarSizeKey(uBMI.BarSzKey).NomDia)
                                    {
                                        //norlania spcs criteria
                                        strTempError = "Warning:  Minimum End Projection violated for end dimension(s).";
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (Strings.UCase(Utilities.vTStr(colLegs[iLastLg - 1].ElemType)) != "RB")
                            {
                                if (colLegs[iLastLg].Length < Conversions.ToInteger(Interaction.IIf(Information.IsDBNull(dbReader["GenEndProj"]), 0, dbReader["GenEndProj"])))
                                {
                                    //check to see if end or last leg has a length dimension
                                    LStLg = colLegs[iLastLg].LegName;
                                }
                            }
                            else
                            {
                                if (colLegs[iLastLg].Length < GenProj * BarSizeData.IndexOfBarSizeKey(uBMI.BarSzKey).NomDia)
                                {
                                    //norlania spcs criteria
                                    strTempError = "Warning:  Minimum End Projection violated for end dimension(s).";
                                }
                            }
                        }
                    }

                }

                // Builds the message from the failing end legs, e.g. "Warning:  Minimum End
                // Projection violated for leg(s) A and F." when both ends fail.
                if (RStLg != "")
                {
                    //found a start leg that fails
                    possible_errormsg = RStLg;
                }
                if (LStLg != "")
                {
                    if (possible_errormsg != "")
                    {
                        possible_errormsg = possible_errormsg + " and " + LStLg;
                    }
                    else
                    {
                        possible_errormsg = LStLg;
                    }

                }
                if (possible_errormsg != "")
                {
                    possible_errormsg = "Warning:  Minimum End Projection violated for leg(s) " + possible_errormsg + ".";
                }
                // A return-bend warning replaces any message naming legs, so only the generic text
                // is reported when both kinds fail.
                if (strTempError != "")
                {
                    possible_errormsg = strTempError;
                }
                // Any violation is stored on the shape with ErrorLevel "WARNING" and then thrown.
                // The catch passes it on after the finally block runs.
                if (possible_errormsg != "")
                {
                    RuleViolatedException ex = new RuleViolatedException(possible_errormsg);
                    oShape.m_ShapeException = new ShapeException(possible_errormsg);
                    oShape.m_ShapeException.ErrorLevel = "WARNING";
                    throw ex;
                }

            }
            catch (Exception exc)
            {
                throw exc;
            }
            finally
            {
                // The reader is closed and the command and connection disposed on every path
                // through the try, including early returns and the thrown warning.
                if (objBldgCode != null)
                {
                    objBldgCode = null;
                }
                if (colLegs != null)
                {
                    colLegs = null;
                }
                if (WitShpCollection != null)
                {
                    WitShpCollection = null;
                }
                if (dbReader != null)
                {
                    dbReader.Close();
                    dbReader = null;
                }
                if (dbCommand != null)
                {
                    dbCommand.Dispose();
                    dbCommand = null;
                }
                if (dbConnection != null)
                {
                    dbConnection.Dispose();
                    dbConnection = null;
                }
                possible_errormsg = "";
            }

            // Reached only when every check passed, returning 0.
            return functionReturnValue;
        }
        #endregion
    }
}

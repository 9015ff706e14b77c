/*
 * Works out bend deductions for a shape built from ordered components. AssignBaseLegs picks one
 * end leg as the fixed leg, marks it "Z" in Base, and chains every other component to its
 * neighbour by name. ParseComponentsToLegsAndWitnesses reads that chain back to rebuild the leg
 * order. ScaleShape works outward from the "Z" leg. GetBendAngle and GetAngleDed give the angle
 * and deduction for one pair of adjacent legs. EvaluateGetBendDeduction applies input lengths,
 * rescales, and sums those per-bend deductions, or hands GS and GT shape types to
 * GetBendDeductionGalloping. Base labels must exist before any non-on-the-fly parse, because
 * without a "Z" component the ordered leg list stays empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using welvaLix.PC.Framework;
using welvaLix.PC.Shape.Collections;
using welvaLix.PC.Shape.Graphics;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace welvaLix.PC.Shape
{
    public partial class Shape : _Shape, IShapeCreateModify, IDisposable
    {
        /// <summary>
        /// Reorients m_TmpComp in place so its start point is not to the upper right of its end
        /// point, and swaps all three coordinates together. It then drops the local reference.
        /// </summary>
        public void SwapStartAndEndForFirstComponent()
        {
            double x1 = 0;
            double x2 = 0;
            double y1 = 0;
            double y2 = 0;
            double z1 = 0;
            double z2 = 0;

            ShapeComponent f_oComp = m_TmpComp;

            // Components of type "RB" keep their direction unchanged.
            if (Operators.CompareString(f_oComp.ElemType, "RB", false) == 0)
            {
                return;
            }

            x1 = f_oComp.Coords.GetStart().X;
            y1 = f_oComp.Coords.GetStart().Y;
            z1 = f_oComp.Coords.GetStart().Z;
            x2 = f_oComp.Coords.GetEnd().X;
            y2 = f_oComp.Coords.GetEnd().Y;
            z2 = f_oComp.Coords.GetEnd().Z;
            // & binds tighter than |, so this reads (x1>=x2 and y1>y2) or (x1>x2 and y1>=y2). With
            // start (5,5) and end (2,3), both halves hold and the points are swapped. With start
            // (5,1) and end (2,3), neither holds, so nothing changes.
            if (x1 >= x2 & y1 > y2 | x1 > x2 & y1 >= y2)
            {
                f_oComp.Coords.GetStart().X = x2;
                f_oComp.Coords.GetStart().Y = y2;
                f_oComp.Coords.GetStart().Z = z2;
                f_oComp.Coords.GetEnd().X = x1;
                f_oComp.Coords.GetEnd().Y = y1;
                f_oComp.Coords.GetEnd().Z = z1;
            }

            f_oComp = null;
        }

        /// <summary>
        /// Rewrites Base on every component in oComps. One end leg gets "Z". Each component before
        /// it gets its right neighbour's LegName plus "s", and each component after it gets its
        /// left neighbour's LegName plus "e". ParseComponentsToLegsAndWitnesses later follows this
        /// chain to restore the order.
        /// </summary>
        public void AssignBaseLegs(ref ComponentCollection oComps)
        {
            double iLeft = 0;
            double iRight = 0;
            int iFLeg = -1;
            int lIndex0 = 0;
            int lIndex1 = 0;

            ShapeComponent f_oComp;

            f_oComp = new ShapeComponent();

            // Blanks every Base first so no label from an earlier call survives on a component
            // this pass does not reach.
            foreach (ShapeComponent currentF_oComp in oComps)
            {
                f_oComp = currentF_oComp;
                f_oComp.Base = "";
            }
            iFLeg = -1;
            lIndex0 = 0;
            lIndex1 = oComps.Count() - 1;

            // The foreach only bounds how many steps run. Each step moves lIndex0 past a leading
            // hook or end-prep component, or moves lIndex1 back past a trailing one. The loop
            // stops as soon as both ends are ordinary legs.
            foreach (ShapeComponent currentF_oComp1 in oComps)
            {
                f_oComp = currentF_oComp1;
                if (ShapeModes.IsHookType(oComps[lIndex0].ElemType) || Operators.CompareString(oComps[lIndex0].ElemType, ShapeModes.EndPrep, false) == 0)
                {
                    lIndex0 = lIndex0 + 1;
                    if (ShapeModes.IsHookType(oComps[lIndex1].ElemType) || Operators.CompareString(oComps[lIndex1].ElemType, ShapeModes.EndPrep, false) == 0)
                    {
                        lIndex1 = lIndex1 - 1;
                    }
                }
                else if (ShapeModes.IsHookType(oComps[lIndex1].ElemType) || Operators.CompareString(oComps[lIndex1].ElemType, ShapeModes.EndPrep, false) == 0)
                {
                    lIndex1 = lIndex1 - 1;
                }
                else
                {
                    break;
                }
            }

            // Chooses which trimmed end is fixed. The end with the smaller XY left-most value
            // wins. On a tie, the larger XY top-most value wins, then the larger XZ top-most
            // value. If all three tie, the front end wins. When only one leg remains, it is chosen
            // directly.
            if (lIndex0 <= lIndex1)
            {
                iLeft = oComps[lIndex0].GetLeftMostPointXYPlane();
                iRight = oComps[lIndex1].GetLeftMostPointXYPlane();
                if (iLeft < iRight)
                {
                    iFLeg = lIndex0;
                }
                else if (iLeft > iRight)
                {
                    iFLeg = lIndex1;
                }
                else if (lIndex0 == lIndex1)
                {
                    iFLeg = lIndex0;
                }
                else
                {
                    iLeft = oComps[lIndex0].GetTopMostPointXYPlane();
                    iRight = oComps[lIndex1].GetTopMostPointXYPlane();
                    if (iLeft > iRight)
                    {
                        iFLeg = lIndex0;
                    }
                    else if (iLeft < iRight)
                    {
                        iFLeg = lIndex1;
                    }
                    else if (lIndex0 == lIndex1)
                    {
                        iFLeg = lIndex0;
                    }
                    else
                    {
                        iLeft = oComps[lIndex0].GetTopMostPointXZPlane();
                        iRight = oComps[lIndex1].GetTopMostPointXZPlane();
                        if (iLeft > iRight)
                        {
                            iFLeg = lIndex0;
                        }
                        else if (iLeft < iRight)
                        {
                            iFLeg = lIndex1;
                        }
                        else
                        {
                            iFLeg = lIndex0;
                        }
                    }
                }
            }

            // Example: with legs A,B,C,D and iFLeg = 1, A gets "Bs", D gets "Ce", C gets "Be" and
            // B gets "Z". Hook components at the ends are chained the same way.
            if (oComps.Count() > 0)
            {
                for (lIndex0 = 0; lIndex0 <= iFLeg - 1; lIndex0++)
                {
                    oComps[lIndex0].Base = oComps[lIndex0 + 1].LegName + "s";
                }

                for (lIndex0 = oComps.Count() - 1; lIndex0 >= iFLeg + 1; lIndex0 += -1)
                {
                    oComps[lIndex0].Base = oComps[lIndex0 - 1].LegName + "e";
                }

                oComps[iFLeg].Base = "Z";
            }

            f_oComp = null;
        }

        /// <summary>
        /// Sends witness-type components to wits and all other components to legs, clearing both
        /// first. Either argument may be null, and then that group is not collected. In on-the-fly
        /// mode the legs keep component order; otherwise they are ordered by the Base chain.
        /// </summary>
        public void ParseComponentsToLegsAndWitnesses(ref ComponentCollection legs, ref ComponentCollection wits)
        {
            int i = 0;
            ComponentCollection f_oTmpLegs = new ComponentCollection();

            ShapeComponent f_oComp;

            if (legs != null)
            {
                legs.Clear();
            }
            if (wits != null)
            {
                wits.Clear();
            }
            // Non-witness components are gathered in a temporary list, and only when a legs
            // collection was given.
            foreach (ShapeComponent currentF_oComp in Components)
            {
                f_oComp = currentF_oComp;
                if (ShapeModes.IsWitnessType(f_oComp.ElemType))
                {
                    if (wits != null)
                    {
                        wits.Add(f_oComp);
                    }
                }
                else
                {
                    if (legs != null)
                    {
                        f_oTmpLegs.Add(f_oComp);
                    }
                }
            }
            f_oComp = null;

            // legs is passed by ref, so here the caller's variable is replaced by the temporary
            // list rather than filled in place.
            if (IsOnTheFly)
            {
                legs = f_oTmpLegs;
            }
            else
            {
                if (legs != null)
                {
                    // The "Z" component seeds the ordered list. The loop breaks right after
                    // Remove, so enumeration does not go on over the changed collection.
                    foreach (ShapeComponent currentF_oComp1 in f_oTmpLegs)
                    {
                        f_oComp = currentF_oComp1;
                        if (Operators.CompareString(f_oComp.Base, "Z", false) == 0)
                        {
                            legs.Add(f_oComp);
                            f_oTmpLegs.Remove(f_oComp);
                            break;
                        }
                    }

                    // Each pass scans the remaining components from the back. A component whose
                    // Base is the first leg's name plus "s" goes to the front. One whose Base is
                    // the last leg's name plus "e" goes to the end. Example: from A(Bs), B(Z),
                    // C(Be), D(Ce), the list grows B, then B,C, then A,B,C, and on the second pass
                    // A,B,C,D.
                    if (legs.Count() > 0)
                    do
                    {
                        for (i = f_oTmpLegs.Count() - 1; i >= 0; i += -1)
                        {
                            f_oComp = f_oTmpLegs[i];
                            if (Operators.CompareString(f_oComp.Base, legs[0].LegName + "s", false) == 0)
                            {
                                legs.Insert(0, f_oComp);
                                f_oTmpLegs.Remove(f_oComp);
                            }
                            else if (Operators.CompareString(f_oComp.Base, legs[legs.Count() - 1].LegName + "e", false) == 0)
                            {
                                legs.Add(f_oComp);
                                f_oTmpLegs.Remove(f_oComp);
                            }
                        }
                    }
                    while (f_oTmpLegs.Count() > 0);
                }
            }
            f_oComp = null;
            f_oTmpLegs = null;
        }

        /// <summary>
        /// Returns the bend angle in degrees between two adjacent components, folded into the range
        /// up to 180. Hook types fix the angle. Radius and end-prep give 0. Legs in different
        /// planes give 90. Only otherwise is the angle measured from the geometry.
        /// </summary>
        public int GetBendAngle(ShapeComponent Comp1, ShapeComponent Comp2)
        {
            int iAngle = 0;
            ShapeGraphics shpGraphic;

            shpGraphic = new ShapeGraphics();

            iAngle = 0;
            bool condition = true;
            // condition is always true, so each branch simply tests its expression. The order
            // decides precedence: a Hook90 on either side wins even when the planes differ.
            if (condition == (Operators.CompareString(Comp1.ElemType, ShapeModes.Hook90, false) == 0 | Operators.CompareString(Comp2.ElemType, ShapeModes.Hook90, false) == 0))
            {
                iAngle = 90;
            }
            else if (condition == (Operators.CompareString(Comp1.ElemType, ShapeModes.Hook135, false) == 0 | Operators.CompareString(Comp2.ElemType, ShapeModes.Hook135, false) == 0))
            {
                iAngle = 135;
            }
            else if (condition == (Operators.CompareString(Comp1.ElemType, ShapeModes.Hook180, false) == 0 | Operators.CompareString(Comp2.ElemType, ShapeModes.Hook180, false) == 0))
            {
                iAngle = 180;
            }
            else if (condition == (Operators.CompareString(Comp1.ElemType, ShapeModes.Radius, false) == 0 | Operators.CompareString(Comp2.ElemType, ShapeModes.Radius, false) == 0))
            {
                iAngle = 0;
            }
            else if (condition == !(Operators.CompareString(Comp1.Plane(shpGraphic), Comp2.Plane(shpGraphic), false) == 0))
            {
                iAngle = 90;
            }
            else if (condition == (Operators.CompareString(Comp1.ElemType, ShapeModes.EndPrep, false) == 0 | Operators.CompareString(Comp2.ElemType, ShapeModes.EndPrep, false) == 0))
            {
                iAngle = 0;
            }
            else if (condition == (Operators.CompareString(Comp1.ElemType, ShapeModes.FreeFormIn, false) == 0 | Operators.CompareString(Comp2.ElemType, ShapeModes.FreeFormOut, false) == 0))
            {
                iAngle = 90;
            }
            else
            {
                // Geometric fallback, measured in Comp1's plane with the whole Components
                // collection passed in.
                iAngle = shpGraphic.GetAngleBetweenLegs(Comp1, Comp2, Components, Comp1.Plane(shpGraphic));
            }

            // Folds reflex results. For example, 270 becomes |270 − 360| = 90. Values of 180 or
            // less are unchanged.
            if (iAngle > 180)
                iAngle = Math.Abs(iAngle - 360);

            return iAngle;
        }

        /// <summary>
        /// Returns the length deduction for one bend of Angle degrees around a pin of PinSize with
        /// bar diameter BarDiam. Leg types pick the formula for 135 and for the 91–179 range.
        /// Angles from 0 to 20 and any other unlisted value give 0, as does any exception.
        /// </summary>
        private double GetAngleDed(int Angle, int PinSize, double BarDiam, ShapeComponent Leg1 = null, ShapeComponent Leg2 = null)
        {
            double GetAngleDed = 0;
            double dLength1 = 0;
            double dDeduction = 0;
            double dRadians = 0;
            
            double f_dShowDed = 0;
            string f_sType1 = "";
            string f_sType2 = "";

            // Converts to radians; the 180.0 literal keeps the division floating-point.
            dRadians = Angle / 180.0 * Math.PI;

            if (Leg1 != null)
                f_sType1 = Leg1.ElemType;

            if (Leg2 != null)
                f_sType2 = Leg2.ElemType;

            // Types are upper-cased so the later "H3" and "SB" comparisons ignore case. A missing
            // leg leaves its type as "".
            if (Operators.CompareString(f_sType1, "", false) != 0)
            {
                f_sType1 = Strings.UCase(Utilities.vTStr(f_sType1));
            }

            if (Operators.CompareString(f_sType2, "", false) != 0)
            {
                f_sType2 = Strings.UCase(Utilities.vTStr(f_sType2));
            }

            try
            {
                // Example: pin 40, bar 10 gives 0.2146·40 + 1.2146·10 = 8.584 + 12.146 ≈ 20.73.
                if (Angle == 90)
                {
                    f_dShowDed = 0.2146 * Utilities.vDbl(PinSize) + 1.2146 * BarDiam;
                    if (f_dShowDed < 0)
                    {
                        f_dShowDed = 0;
                    }
                }
                else if (Angle == 180)
                {
                    f_dShowDed = 0;
                }
                else if (Angle == 135 && Operators.CompareString(f_sType1, "H3", false) == 0 | Operators.CompareString(f_sType2, "H3", false) == 0)
                {
                    dLength1 = Utilities.vDbl(PinSize) + 2.0 * BarDiam;
                    dDeduction = dRadians / 2.0 * (Utilities.vDbl(PinSize) + BarDiam) + 0.0;
                    f_dShowDed = dLength1 - dDeduction;
                }
                else if ((21 <= Angle & Angle <= 89))
                {
                    dLength1 = Convert.Tan(dRadians / 2) * (Utilities.vDbl(PinSize) + 2 * BarDiam);
                    dDeduction = dRadians / 2.0 * (Utilities.vDbl(PinSize) + BarDiam);
                    f_dShowDed = dLength1 - dDeduction;
                    if (f_dShowDed < 0)
                    {
                        f_dShowDed = 0;
                    }
                }
                else if (((91 <= Angle) & (Angle <= 179)) && Operators.CompareString(f_sType1, "SB", false) == 0 & Operators.CompareString(f_sType2, "SB", false) == 0)
                {
                    dLength1 = 0.21460183660255172 * PinSize + 1.2146018366025517 * BarDiam;
                    dDeduction = (dRadians - 0.7853981633974483) * (BarDiam + PinSize);
                    f_dShowDed = dLength1 - dDeduction;
                    if (f_dShowDed < 0)
                    {
                        f_dShowDed = 0;
                    }
                }
                else if ((91 <= Angle) & (Angle <= 179))
                {
                    dLength1 = PinSize / 2.0 + BarDiam;

                    double dPinRad = 0;
                    double dRadius = 0;

                    dPinRad = PinSize / 2.0 + BarDiam;
                    dRadius = PinSize / 2.0 + BarDiam / 2.0;

                    ShapeComponent f_HookLeg = new ShapeComponent();

                    if (Operators.CompareString(Leg1.ElemType, "SB", false) == 0)
                    {
                        f_HookLeg.Copy(Leg1);
                    }
                    else
                    {
                        f_HookLeg.Copy(Leg2);
                    }
                    double d1 = 0;
                    double d2 = 0;
                    double d3 = 0;
                    double d4 = 0;
                    double d5 = 0;
                    double d6 = 0;
                    double d7 = 0;
                    double d8 = 0;
                    double d9 = 0;
                    double d10 = 0;
                    double d11 = 0;
                    double d12 = 0;
                    double d13 = 0;

                    // d6 and d8 are the leg's absolute Y and X extents, and d2 is its straight
                    // length.
                    d6 = Math.Abs(f_HookLeg.Coords.GetEnd().Y - f_HookLeg.Coords.GetStart().Y);
                    d8 = Math.Abs(f_HookLeg.Coords.GetEnd().X - f_HookLeg.Coords.GetStart().X);
                    d2 = Convert.Sqrt(d6 * d6 + d8 * d8);
                    d3 = Convert.aTan(d6 / d8);
                    // d7 and d9 shift both extents by dPinRad (half the pin plus one bar
                    // diameter). d1 is the distance that results, and d4 is its angle.
                    d7 = Math.Abs(d6 - dPinRad);
                    d9 = Math.Abs(d8 - dPinRad);
                    d1 = Convert.Sqrt(d7 * d7 + d9 * d9);
                    d4 = Convert.aTan(d7 / d9);

                    // d4 is moved into the right quadrant when dPinRad exceeds either extent, so
                    // that the later arc angle d11 stays consistent.
                    if (dPinRad > d8)
                        d4 = Math.PI - d4;

                    if (dPinRad > d6)
                        d4 = (Math.PI / 2.0) + d4;

                    // d5 is the tangent length from that point to a circle of radius dRadius. d11
                    // is the arc angle left after subtracting d4 and d10 from 3π/2.
                    d5 = Convert.Sqrt(d1 * d1 - dRadius * dRadius);
                    d10 = Convert.aCos(dRadius / d1);
                    d11 = Math.PI / 2.0 + (Math.PI - (d4 + d10));

                    // The deduction is the straight path (d2 + dPinRad) minus the bent path
                    // (tangent plus arc dRadius·d11), clamped at zero.
                    d13 = d2 + dPinRad;
                    d12 = d5 + dRadius * d11;

                    f_dShowDed = d13 - d12;
                    if (f_dShowDed < 0)
                        f_dShowDed = 0;
                }
                else
                    f_dShowDed = 0;

                GetAngleDed = f_dShowDed;
                return GetAngleDed;
            }
            catch (Exception)
            {
                // Any failure in the formulas, such as a missing leg, makes this bend contribute
                // nothing.
                GetAngleDed = 0;

                return GetAngleDed;
            }
        }

        /// <summary>
        /// Totals bend deductions for a galloping shape, whose repeat count is the length of the
        /// "CMP" component. Rules whose equation is "GALLOP(1)" mark where a repeat unit starts.
        /// The GALLOP rule with the highest number marks where it ends. One unit's bends are
        /// multiplied by the count, and the joining bend is added once per gap between units.
        /// </summary>
        private double GetBendDeductionGalloping(int lPinSz, double dBarDiam)
        {
            double GetBendDeductionGalloping = 0;
            ShapeRule f_oRule;
            ShapeComponent f_oComp;
            double dTotDed = 0;
            int i = 0;
            int iRuleLgth = 0;
            int iMaxRuleLgth = 0;
            int iCmp = -1;
            int lLen = 0;
            string sMainLeg = "";
            string sLgths = "";
            string sGallopLeg = "";
            string sLastLen = "";
            string sLastPin = "";
            int iTopLeg = -1;
            int iTmpStartGalIndex = -1;
            ComponentCollection f_oLegs;
            ComponentCollection f_oWits;

            f_oLegs = new ComponentCollection();
            f_oWits = new ComponentCollection();
            try
            {
                ParseComponentsToLegsAndWitnesses(ref f_oLegs, ref f_oWits);

                iMaxRuleLgth = 0;
                // The number sits between "GALLOP(" and the closing parenthesis. For "GALLOP(12)",
                // Len is 10, so Mid(eq, 8, 2) gives "12". Among equal highest numbers, the first
                // rule found is kept.
                foreach (ShapeRule currentF_oRule in Rules)
                {
                    f_oRule = currentF_oRule;
                    if (Operators.CompareString(Strings.UCase(Utilities.vTStr(f_oRule.Equation)), "GALLOP(1)", false) == 0)
                    {
                        sGallopLeg = f_oRule.LegName;
                    }
                    else if (Operators.CompareString(Strings.Left(Strings.UCase(f_oRule.Equation), 6), "GALLOP", false) == 0)
                    {
                        iRuleLgth = Utilities.vInt(Strings.Mid(f_oRule.Equation, 8, Strings.Len(f_oRule.Equation) - 8));
                        if (iRuleLgth > iMaxRuleLgth)
                        {
                            iMaxRuleLgth = iRuleLgth;
                            sLgths = f_oRule.LegName;
                        }
                    }
                }
                // sMainLeg is the first ordered leg with a positive length.
                foreach (ShapeComponent currentF_oComp in f_oLegs)
                {
                    f_oComp = currentF_oComp;
                    if (f_oComp.Length > 0)
                    {
                        sMainLeg = f_oComp.LegName;
                        break;
                    }
                }

                // sLastLen is the last ordered leg with a positive length.
                for (i = f_oLegs.Count() - 1; i >= 0; i += -1)
                {
                    if (f_oLegs[i].Length > 0)
                    {
                        sLastLen = f_oLegs[i].LegName;
                        break;
                    }
                }

                // The lengths of the "CMP" and "PTL" components act as counts: lLen is the repeat
                // count and iCmp is used below.
                lLen = Components[Components.IndexOf("CMP")].Length;
                iTmpStartGalIndex = Components.IndexOf("PTL");
                iCmp = Components[iTmpStartGalIndex].Length;
                if (iCmp > 0)
                {
                    foreach (ShapeRule currentF_oRule1 in Rules)
                    {
                        f_oRule = currentF_oRule1;
                        if (Operators.CompareString(Utilities.vTStr(f_oRule.Equation.ToUpper()), "GALLOP(" + Conversions.ToString(iCmp) + ")", false) == 0)
                        {
                            iTmpStartGalIndex = f_oLegs.IndexOf(f_oRule.LegName);
                            break;
                        }
                    }
                }
                // Adds the bends from the first measured leg up to the start of the repeat unit.
                if (f_oLegs.IndexOf(sMainLeg) < f_oLegs.IndexOf(sGallopLeg))
                {
                    for (i = f_oLegs.IndexOf(sMainLeg); i <= f_oLegs.IndexOf(sGallopLeg) - 1; i++)
                    {
                        dTotDed = dTotDed + GetAngleDed(GetBendAngle(f_oLegs[i], f_oLegs[i + 1]), lPinSz, dBarDiam, f_oLegs[i], f_oLegs[i + 1]);
                    }
                }
                // Walks back from the end to the last leg whose name contains "-", and the tail
                // starts just after it. Example: names …,"P-3","T1","T2" give iTopLeg at "T1".
                // With no dash, the walk stops at index 0, so iTopLeg is 1.
                if (f_oLegs.IndexOf(sLastLen) >= f_oLegs.IndexOf(sLgths))
                {
                    i = f_oLegs.Count();
                    do
                    {
                        i = i - 1;
                        f_oComp = f_oLegs[i];
                        sLastPin = f_oComp.LegName;
                    }
                    while (Strings.InStr(sLastPin, "-", Microsoft.VisualBasic.CompareMethod.Binary) == 0 && i >= 1);
                    iTopLeg = i + 1;

                    for (i = iTopLeg; i <= f_oLegs.IndexOf(sLastLen) - 1; i++)
                    {
                        dTotDed = dTotDed + GetAngleDed(GetBendAngle(f_oLegs[i], f_oLegs[i + 1]), lPinSz, dBarDiam, f_oLegs[i], f_oLegs[i + 1]);
                    }
                }

                double dLen1 = 0;

                // dLen1 holds the bends inside one repeat unit, from the gallop start leg to the
                // highest GALLOP leg.
                for (i = f_oLegs.IndexOf(sGallopLeg); i <= f_oLegs.IndexOf(sLgths) - 1; i++)
                {
                    dLen1 = dLen1 + GetAngleDed(GetBendAngle(f_oLegs[i], f_oLegs[i + 1]), lPinSz, dBarDiam, f_oLegs[i], f_oLegs[i + 1]);
                }

                // dP5Ded is the bend that joins the end of one unit back to the start of the next.
                double dP5Ded = GetAngleDed(GetBendAngle(f_oLegs[f_oLegs.IndexOf(sLgths)], f_oLegs[f_oLegs.IndexOf(sGallopLeg)]), lPinSz, dBarDiam, f_oLegs[f_oLegs.IndexOf(sLgths)], f_oLegs[f_oLegs.IndexOf(sGallopLeg)]);

                // When "PTL" is positive, iCmp − 1 more bends from the unit start are added. The
                // joining bend and the bend from "PTL" to the tail's first leg are also added, the
                // latter only when that leg has a length.
                if (iCmp > 0)
                {
                    for (i = f_oLegs.IndexOf(sGallopLeg); i <= f_oLegs.IndexOf(sGallopLeg) + iCmp - 2; i++)
                    {
                        dTotDed = dTotDed + GetAngleDed(GetBendAngle(f_oLegs[i], f_oLegs[i + 1]), lPinSz, dBarDiam, f_oLegs[i], f_oLegs[i + 1]);
                    }

                    dTotDed = dTotDed + dP5Ded;

                    if (iTopLeg >= 0 && f_oLegs[iTopLeg].Length > 0)
                    {
                        dTotDed = dTotDed + GetAngleDed(GetBendAngle(f_oLegs[f_oLegs.IndexOf("PTL")], f_oLegs[iTopLeg]), lPinSz, dBarDiam, f_oLegs[f_oLegs.IndexOf("PTL")], f_oLegs[iTopLeg]);
                    }
                }
                // Example: lLen 3, dLen1 20 and dP5Ded 5 add 3·20 + 5·2 = 70 to the total.
                dTotDed = dTotDed + lLen * dLen1 + dP5Ded * (lLen - 1);
                GetBendDeductionGalloping = dTotDed;
                return GetBendDeductionGalloping;
            }
            catch (Exception)
            {
                // Failures pass to the caller; the finally block still drops the local references.
                throw;
            }
            finally
            {
                f_oLegs = null;
                f_oWits = null;
                f_oRule = null;
                f_oComp = null;
            }

            return GetBendDeductionGalloping;
        }

        /// <summary>
        /// Sets the named component lengths, rescales the shape, and works out its bend deduction
        /// and hook counts. dBendDed and both hook counters are added to whatever they hold on
        /// entry, except in the GS/GT branch, which overwrites dBendDed. Any exception ends the
        /// work silently, and outputs keep what had been written so far.
        /// </summary>
        public void EvaluateGetBendDeduction(int lPinSz, double dBarDiam, string sLegNames, string sLegLgths, ref int iHookCnt135, ref int iHookCnt180, ref double dBendDed)
        {
            ComponentCollection f_oLegs;
            ComponentCollection f_oWits;

            int numLegs = 0;
            ShapeComponent f_oComp;
            string[] dimNames;
            string[] dimDims;
            string sShpTypeID = "";

            f_oLegs = new ComponentCollection();
            f_oWits = new ComponentCollection();
            f_oComp = new ShapeComponent();

            try
            {
                //----------------------------------------------SET INPUT DIMENSIONS ACCORDING TO DIMNAMES AND DIMDIMS-----------------------------------------------
                numLegs = Components.Count();

                ParseComponentsToLegsAndWitnesses(ref f_oLegs, ref f_oWits);

                int numDimNames = f_oLegs.Count();
                int index = numDimNames - 1;

                // Starts from the last ordered leg. With no legs, index is −1 and the lookup
                // throws, so nothing is computed.
                f_oComp = f_oLegs[index];

                int legCount = 0;
                int i = 0;
                int cmpAngle = 0;

                dimNames = sLegNames.Split(',');
                dimDims = sLegLgths.Split(',');
                // legCount moves only on non-empty names, so blank entries do not use up a length.
                // Example: names "A,,B" with lengths "10,20" give A = 10 and B = 20.
                foreach (string dimName in dimNames)
                {
                    if (Operators.CompareString(Utilities.vTStr(dimName), "", false) != 0)
                    {
                        Components[Components.IndexOf(dimName)].Length = Conversions.ToInteger(dimDims[legCount]);
                        legCount = legCount + 1;
                    }
                }

                // Lengths are written before ScaleShape, so the geometry used for angles already
                // reflects them.
                sShpTypeID = ShpTypeID;

                //----------------------------------------------SET INPUT DIMENSIONS ACCORDING TO DIMNAMES AND DIMDIMS-----------------------------------------------
                ScaleShape();

                //----------------------------------------------- calculate deductions -------------------------------------------
                if (Operators.CompareString(Strings.UCase(Utilities.vTStr(sShpTypeID)), "GS", false) == 0 | Operators.CompareString(Strings.UCase(Utilities.vTStr(sShpTypeID)), "GT", false) == 0)
                {
                    // Shape types GS and GT, in any case, use the galloping total, which replaces
                    // dBendDed.
                    dBendDed = GetBendDeductionGalloping(lPinSz, dBarDiam);
                }
                else
                {
                    double dTmpvBendDed = 0;
                    int legIndex = numDimNames;

                    int lLgth = default;
                    lLgth = f_oComp.Length;

                    // Narrows the range to legs with non-zero length: index moves back from the
                    // end and i moves forward from 0. Example: lengths 0,100,200,0 give i = 1 and
                    // index = 2, leaving one bend.
                    if (index == 0)
                    {
                        f_oComp = f_oLegs[index];
                        lLgth = f_oComp.Length;
                    }
                    else
                    {
                        do
                        {
                            f_oComp = f_oLegs[index];
                            lLgth = f_oComp.Length;
                            if (lLgth == 0 & index > 0)
                            {
                                index = index - 1;
                            }
                        }
                        while (lLgth == 0 & index > 0);

                        lLgth = f_oLegs[i].Length;
                        while (lLgth == 0 & i < index)
                        {
                            i = i + 1;
                            f_oComp = f_oLegs[i];
                            lLgth = f_oComp.Length;
                        }
                    }

                    //---------------------------------------------- deductions -------------------------------------------
                    for (legIndex = index; legIndex >= i + 1; legIndex += -1)
                    {
                        // Each adjacent pair from index down to i is measured and its deduction
                        // added, so n measured legs give n − 1 bends.
                        cmpAngle = GetBendAngle(f_oLegs[legIndex], f_oLegs[legIndex - 1]);
                        dTmpvBendDed = GetAngleDed(cmpAngle, lPinSz, dBarDiam, f_oLegs[legIndex], f_oLegs[legIndex - 1]);
                        dBendDed = dBendDed + dTmpvBendDed;
                    }
                }
                // Only legs with a positive length count. "H8" legs add to the 180 counter and
                // "H3" legs add to the 135 counter.
                foreach (ShapeComponent currentF_oComp1 in f_oLegs)
                {
                    f_oComp = currentF_oComp1;
                    if (f_oComp.Length > 0 && Operators.CompareString(Strings.UCase(Utilities.vTStr(f_oComp.ElemType)), "H8", false) == 0)
                    {
                        iHookCnt180 = iHookCnt180 + 1;
                    }
                    else if (f_oComp.Length > 0 && Operators.CompareString(Strings.UCase(Utilities.vTStr(f_oComp.ElemType)), "H3", false) == 0)
                    {
                        iHookCnt135 = iHookCnt135 + 1;
                    }
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                // Runs after both success and a swallowed exception, dropping the local
                // collections.
                f_oLegs = null;
                f_oWits = null;
                f_oComp = null;
            }
        }

        /// <summary>
        /// Rescales the legs around the "Z" leg. It does nothing in on-the-fly mode, when there are
        /// no legs, or when no leg has Base "Z".
        /// </summary>
        public void ScaleShape()
        {
            int iZBasedComp = 0;
            ShapeGraphics f_oShpGraphics;
            int i = 0;

            f_oShpGraphics = new ShapeGraphics();
            if (IsOnTheFly)
            {
                return;
            }

            ComponentCollection f_oLegs = new ComponentCollection();

            Shape fLastShape = this;
            ComponentCollection fOWit2 = null;
            // A null witness collection makes the parse gather only the legs.
            fLastShape.ParseComponentsToLegsAndWitnesses(ref f_oLegs, ref fOWit2);

            iZBasedComp = -1;
            if (f_oLegs.Count() == 0)
            {
                return;
            }
            for (i = 0; i <= f_oLegs.Count(); i++)
            {
                if (Operators.CompareString(f_oLegs[i].Base, "Z", false) == 0)
                {
                    iZBasedComp = i;
                    break;
                }
            }
            if (iZBasedComp < 0)
            {
                return;
            }
            // Points become relative working outward from "Z": earlier legs relative to the next
            // leg, later legs relative to the previous one.
            f_oLegs[iZBasedComp].ConvertPointsToRelative(null);
            for (i = iZBasedComp - 1; i >= 0; i += -1)
            {
                f_oLegs[i].ConvertPointsToRelative(f_oLegs[i + 1]);
            }

            for (i = iZBasedComp + 1; i <= f_oLegs.Count() - 1; i++)
            {
                f_oLegs[i].ConvertPointsToRelative(f_oLegs[i - 1]);
            }

            // Scaling starts at the "Z" leg and then spreads to each side, using the full
            // component and rule collections.
            f_oLegs[iZBasedComp].ScaleToLength(Components, Rules, f_oShpGraphics);
            for (i = iZBasedComp - 1; i >= 0; i += -1)
            {
                f_oLegs[i].ScaleToLength(Components, Rules, f_oShpGraphics);
            }

            for (i = iZBasedComp + 1; i <= f_oLegs.Count() - 1; i++)
            {
                f_oLegs[i].ScaleToLength(Components, Rules, f_oShpGraphics);
            }

            // Converting back runs outward from "Z" as well, so each leg's reference leg is
            // already in absolute form when it is used.
            for (i = iZBasedComp - 1; i >= 0; i += -1)
            {
                f_oLegs[i].ConvertPointsToAbsolute(f_oLegs[i + 1]);
            }

            for (i = iZBasedComp + 1; i <= f_oLegs.Count() - 1; i++)
            {
                f_oLegs[i].ConvertPointsToAbsolute(f_oLegs[i - 1]);
            }

            f_oShpGraphics = null;
        }

        /// <summary>
        /// Appends one element to Elems, growing it by one slot. A null array becomes a one-element
        /// array. Only Elems is assigned back, even though every parameter is by ref.
        /// </summary>
        private void AddSimpleElement(ref SimpleElement[] Elems, ref SimpleElemType ElemType, ref Point Pt1, ref Point Pt2, ref SimpleElemLineStyle LineStyle, ref string Text, ref string DimJustifyHorz, ref string DimJustifyVert, ref bool IsCritical, ref int Color)
        {
            int lSz = 0;

            if (Elems == null)
            {
                lSz = 0;
            }
            else
            {
                lSz = Information.UBound(Elems) + 1;
            }

            // UBound + 1 is the current length. Example: 3 elements give lSz 3, the array grows to
            // 4, and the new data goes in slot 3.
            Elems = (SimpleElement[])Utils.CopyArray(Elems, new SimpleElement[lSz + 1]);

            int lIdx = lSz;
            Elems[lIdx].ElemType = ElemType;

            // Null points become the origin. Others are built with new Point from the argument
            // rather than stored as the same reference.
            if (Pt1 == null)
            {
                Elems[lIdx].Pt1 = new Point(0, 0, 0);
            }
            else
            {
                Elems[lIdx].Pt1 = new Point(Pt1);
            }

            if (Pt2 == null)
            {
                Elems[lIdx].Pt2 = new Point(0, 0, 0);
            }
            else
            {
                Elems[lIdx].Pt2 = new Point(Pt2);
            }

            Elems[lIdx].LineStyle = LineStyle;
            Elems[lIdx].Str = Text;
            Elems[lIdx].DimJustifyHorz = DimJustifyHorz;
            Elems[lIdx].DimJustifyVert = DimJustifyVert;
            Elems[lIdx].Color = Color;
            Elems[lIdx].IsCritical = IsCritical;
        }
    }
}

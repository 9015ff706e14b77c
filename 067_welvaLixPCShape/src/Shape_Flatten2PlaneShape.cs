/*
 * Turns each shape component in the class's Components collection into flat drawable simple
 * elements for one view plane: leg lines, witness extension, dimension and arrow lines, dimension
 * text and leader lines. The converted points are then projected to 2D. Helper methods rewrite
 * spiral coordinates for a side view, compute tangent vectors at a component's start or end, and
 * create and then position four end-prep coordinates per end. State is shared through each
 * component's Coords, OrigCoords and SimpleElements. CreateEndPrepPoints must run before
 * CalculateEndPrepPoints, because the calculation only overwrites coordinates whose type already
 * matches "<Position>EP1".."EP4".
 */
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Drawing.Printing;
using System.Windows.Forms;

using welvaLix.PC.Shape.Collections;


using welvaLix.PC.Shape.Graphics;
using System.Collections.Generic;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic;

namespace welvaLix.PC.Shape
{
    public partial class Shape
    {
        /// <summary>
        /// For every component, decides whether it is shown in the given plane, builds its
        /// SimpleElements by type, adds dimension text and a leader when they are enabled, and
        /// finally converts all of the component's element points to 2D with Draw.Get2DPoint. The
        /// many ref staging locals exist because AddSimpleElement takes every argument by
        /// reference, so each value is copied into a local before the call and copied back into the
        /// component afterwards.
        /// </summary>
        private void Flatten2PlaneShape(ref ShapeGraphics Draw, ref global::welvaLix.PC.Shape.Graphics.DrawModeTypes DrawMode, string Plane)
        {
            IEnumerator ComponentEnumerator;
            bool IsFlatLeg;

            ShapeComponent Comp = default(ShapeComponent);

            IsFlatLeg = false;
            // Uppercasing once here means the "ISO" test below and the Plane passed on to the
            // display flags and GetDim all see the same casing.
            Plane = Strings.UCase(Plane);

            ComponentEnumerator = Components.GetEnumerator();
            while ((ComponentEnumerator.MoveNext()))
            {

                Comp = ((ShapeComponent)(ComponentEnumerator.Current));
                // A witness-type component in the ISO plane with DspElemDimIso set is forced
                // visible, except in ScaledPictureRefined mode. The single & evaluates every
                // operand, so IsWitnessType and DspElemDimIso are read for each component.
                // IsFlatLeg is reset on every pass so one component's result never carries over to
                // the next.
                if (Strings.UCase(Plane) == "ISO" & ShapeModes.IsWitnessType(Comp.ElemType) & Comp.DspElemDimIso & DrawMode != global::welvaLix.PC.Shape.Graphics.DrawModeTypes.ScaledPictureRefined)
                {
                    IsFlatLeg = true;
                }
                else
                {
                    IsFlatLeg = false;
                }

                // The non-short-circuit | means GetLegDisplayFlag is called for every component,
                // even when IsFlatLeg is already true. DrawMode and Plane go in by reference, so
                // whatever that call leaves in them is what later steps use.
                if (IsFlatLeg | Comp.GetLegDisplayFlag(ref DrawMode, ref Plane))
                {

                    // Declared per visible component. They are scratch values that are loaded,
                    // passed by ref, and read back around each AddSimpleElement call.
                    PointCollection DimPoints;
                    PointCollection WitnessPoints = default(PointCollection);
                    PointCollection ArrowPoints;
                    SimpleElement Elem;
                    SimpleElement[] Elems;
                    SimpleElemType ElemKind;
                    Point FromPt;
                    Point ToPt;
                    SimpleElemLineStyle LineStyle;
                    string Text;
                    string JustifyHorz;
                    string JustifyVert;
                    bool Critical;
                    int ElemOption;
                    string LegPlane;
                    string Arrows;

                    // Each case builds or extends Comp.SimpleElements. Types that add nothing here
                    // still reach the dimension, leader and 2D projection steps below.
                    switch (Comp.ElemType)
                    {
                    // Straight Legs, Slope Legs, And 90 Hooks
                    // These Comps are handled the same way.
                    // calling it the "Straight Convert"
                    // because it needs to convert the points to simple elements the same way.
                    // then it can adjust the points at the end if needed.
                        case ShapeModes.Straight:
                        case ShapeModes.Slope:
                        case ShapeModes.Hook90:
                            {
                                // Straight, slope and 90-degree hook legs become one BarLeg line
                                // from Start to End, appended to the component's existing
                                // elements. The result is assigned back because AddSimpleElement
                                // receives Elems by reference and may hand back a different array.
                                Elems = Comp.SimpleElements;
                                ElemKind = SimpleElemType.Line;
                                FromPt = Comp.Coords.GetStart();
                                ToPt = Comp.Coords.GetEnd();
                                LineStyle = SimpleElemLineStyle.BarLeg;
                                Text = ""; JustifyHorz = ""; JustifyVert = ""; Critical = false; ElemOption = 0;
                                AddSimpleElement(ref Elems, ref ElemKind, ref FromPt, ref ToPt, ref LineStyle, ref Text, ref JustifyHorz, ref JustifyVert, ref Critical, ref ElemOption);
                                Comp.SimpleElements = Elems;
                                break;
                            }
                    // Radius legs

                        case ShapeModes.Radius:
                            {
                                // The radius conversion's result replaces SimpleElements outright
                                // rather than appending to it.
                                Comp.SimpleElements = Draw.Convert3DRadiusToSimpleElements(ref Comp, SimpleElemLineStyle.BarLeg);
                                break;
                            }

                    // Hook 135's and 180's
                        case ShapeModes.Hook135:
                        case ShapeModes.Hook180:
                            {
                                // The arc is converted first and replaces the array. The straight
                                // tail from End to End2 is then appended, so reversing these two
                                // steps would lose the tail.
                                Comp.SimpleElements = Draw.Convert3DRadiusToSimpleElements(ref Comp, SimpleElemLineStyle.BarLeg);
                                Elems = Comp.SimpleElements;
                                ElemKind = SimpleElemType.Line;
                                FromPt = Comp.Coords.GetEnd();
                                ToPt = Comp.Coords.GetEnd2();
                                LineStyle = SimpleElemLineStyle.BarLeg;
                                Text = ""; JustifyHorz = ""; JustifyVert = ""; Critical = false; ElemOption = 0;
                                AddSimpleElement(ref Elems, ref ElemKind, ref FromPt, ref ToPt, ref LineStyle, ref Text, ref JustifyHorz, ref JustifyVert, ref Critical, ref ElemOption);
                                Comp.SimpleElements = Elems;
                                break;
                            }

                        // These types get no leg geometry here. Their dimension text, leader and
                        // projection are still handled after the switch.
                        case ShapeModes.ArcedWitness:
                        case ShapeModes.EndPrep:
                        case ShapeModes.FreeFormIn:
                        case ShapeModes.FreeFormOut:
                        case ShapeModes.FreeFormSlope:
                        case ShapeModes.FreeFormText:
                        case ShapeModes.GraphicOnly:
                        case ShapeModes.RectangularSpiral:
                        case ShapeModes.Spiral:
                        case ShapeModes.T3:
                            {
                                break;
                            }
                    // The Ubar is modified to not cut through the
                    // bar flat shape like the T3 tool does.
                    // It drows the radiaused ubar leg,
                    // the start leg, and the end leg.
                        case ShapeModes.UBar:
                            {
                                // Same replace-then-append order as the 135/180 hooks: the
                                // radiused body comes first, then the two straight legs are
                                // appended to it.
                                Comp.SimpleElements = Draw.Convert3DRadiusToSimpleElements(ref Comp, SimpleElemLineStyle.BarLeg);
                                Elems = Comp.SimpleElements;
                                ElemKind = SimpleElemType.Line;
                                // The start leg runs from Start2 to Start, and the end leg below
                                // runs from End to End2.
                                FromPt = Comp.Coords.GetStart2();
                                ToPt = Comp.Coords.GetStart();
                                LineStyle = SimpleElemLineStyle.BarLeg;
                                Text = ""; JustifyHorz = ""; JustifyVert = ""; Critical = false; ElemOption = 0;
                                AddSimpleElement(ref Elems, ref ElemKind, ref FromPt, ref ToPt, ref LineStyle, ref Text, ref JustifyHorz, ref JustifyVert, ref Critical, ref ElemOption);
                                Comp.SimpleElements = Elems;

                                // Re-read from Comp because the previous AddSimpleElement call may
                                // have replaced the array.
                                Elems = Comp.SimpleElements;
                                ElemKind = SimpleElemType.Line;
                                FromPt = Comp.Coords.GetEnd();
                                ToPt = Comp.Coords.GetEnd2();
                                LineStyle = SimpleElemLineStyle.BarLeg;
                                Text = ""; JustifyHorz = ""; JustifyVert = ""; Critical = false; ElemOption = 0;
                                AddSimpleElement(ref Elems, ref ElemKind, ref FromPt, ref ToPt, ref LineStyle, ref Text, ref JustifyHorz, ref JustifyVert, ref Critical, ref ElemOption);
                                Comp.SimpleElements = Elems;
                                break;
                            }

                    // Witness Legs
                        case ShapeModes.Witness:
                        case ShapeModes.DiagWitness:
                            {
                                DimPoints = null;
                                WitnessPoints = null;
                                // GetWitnessPoints must return at least eight points, used in this
                                // way: 0–1 and 2–3 are the two extension lines, 4–7 is the
                                // dimension line, and 5–6 anchor the arrowheads. An index beyond
                                // the returned count throws here.
                                DimPoints = Draw.GetWitnessPoints(Comp, 0);

                                Elems = Comp.SimpleElements;
                                ElemKind = SimpleElemType.Line;
                                FromPt = DimPoints[0];
                                ToPt = DimPoints[1];
                                LineStyle = SimpleElemLineStyle.WitnessExtension;
                                Text = ""; JustifyHorz = ""; JustifyVert = ""; Critical = false; ElemOption = 0;
                                AddSimpleElement(ref Elems, ref ElemKind, ref FromPt, ref ToPt, ref LineStyle, ref Text, ref JustifyHorz, ref JustifyVert, ref Critical, ref ElemOption);
                                // Written back because FromPt and ToPt were passed by ref, which
                                // keeps DimPoints in step with whatever AddSimpleElement left in
                                // them.
                                DimPoints[1] = ToPt;
                                DimPoints[0] = FromPt;
                                Comp.SimpleElements = Elems;

                                Elems = Comp.SimpleElements;
                                ElemKind = SimpleElemType.Line;
                                FromPt = DimPoints[2];
                                ToPt = DimPoints[3];
                                LineStyle = SimpleElemLineStyle.WitnessExtension;
                                Text = ""; JustifyHorz = ""; JustifyVert = ""; Critical = false; ElemOption = 0;
                                AddSimpleElement(ref Elems, ref ElemKind, ref FromPt, ref ToPt, ref LineStyle, ref Text, ref JustifyHorz, ref JustifyVert, ref Critical, ref ElemOption);
                                DimPoints[3] = ToPt;
                                DimPoints[2] = FromPt;
                                Comp.SimpleElements = Elems;

                                Elems = Comp.SimpleElements;
                                ElemKind = SimpleElemType.Line;
                                // The dimension line spans the outer pair, 4 to 7, while its
                                // arrowheads use the inner pair, 5 and 6.
                                FromPt = DimPoints[4];
                                ToPt = DimPoints[7];
                                LineStyle = SimpleElemLineStyle.WitnessDimension;
                                Text = ""; JustifyHorz = ""; JustifyVert = ""; Critical = false; ElemOption = 0;
                                AddSimpleElement(ref Elems, ref ElemKind, ref FromPt, ref ToPt, ref LineStyle, ref Text, ref JustifyHorz, ref JustifyVert, ref Critical, ref ElemOption);
                                DimPoints[7] = ToPt;
                                DimPoints[4] = FromPt;
                                Comp.SimpleElements = Elems;


                                // GetDimensionLineArrowPoints returns four points that are drawn
                                // as two WitnessArrow lines, 0–1 and 2–3. Arrows is passed by ref
                                // and stored back on the component.
                                FromPt = DimPoints[5];
                                ToPt = DimPoints[6];
                                LegPlane = Comp.Plane(Draw);
                                Arrows = Comp.Arrows;
                                ArrowPoints = Draw.GetDimensionLineArrowPoints(ref FromPt, ref ToPt, ref LegPlane, ref Arrows);
                                Comp.Arrows = Arrows;
                                DimPoints[6] = ToPt;
                                DimPoints[5] = FromPt;
                                WitnessPoints = ArrowPoints;

                                Elems = Comp.SimpleElements;
                                ElemKind = SimpleElemType.Line;
                                FromPt = WitnessPoints[0];
                                ToPt = WitnessPoints[1];
                                LineStyle = SimpleElemLineStyle.WitnessArrow;
                                Text = ""; JustifyHorz = ""; JustifyVert = ""; Critical = false; ElemOption = 0;
                                AddSimpleElement(ref Elems, ref ElemKind, ref FromPt, ref ToPt, ref LineStyle, ref Text, ref JustifyHorz, ref JustifyVert, ref Critical, ref ElemOption);
                                WitnessPoints[1] = ToPt;
                                WitnessPoints[0] = FromPt;
                                Comp.SimpleElements = Elems;

                                Elems = Comp.SimpleElements;
                                ElemKind = SimpleElemType.Line;
                                FromPt = WitnessPoints[2];
                                ToPt = WitnessPoints[3];
                                LineStyle = SimpleElemLineStyle.WitnessArrow;
                                Text = ""; JustifyHorz = ""; JustifyVert = ""; Critical = false; ElemOption = 0;
                                AddSimpleElement(ref Elems, ref ElemKind, ref FromPt, ref ToPt, ref LineStyle, ref Text, ref JustifyHorz, ref JustifyVert, ref Critical, ref ElemOption);
                                WitnessPoints[3] = ToPt;
                                WitnessPoints[2] = FromPt;
                                Comp.SimpleElements = Elems;


                                // The same two anchors are passed in the opposite order, 6 then 5,
                                // so this second call builds the arrowhead for the other end of
                                // the dimension line. The write-back below follows that swapped
                                // order.
                                FromPt = DimPoints[6];
                                ToPt = DimPoints[5];
                                LegPlane = Comp.Plane(Draw);
                                Arrows = Comp.Arrows;
                                ArrowPoints = Draw.GetDimensionLineArrowPoints(ref FromPt, ref ToPt, ref LegPlane, ref Arrows);
                                Comp.Arrows = Arrows;
                                DimPoints[5] = ToPt;
                                DimPoints[6] = FromPt;
                                WitnessPoints = ArrowPoints;

                                Elems = Comp.SimpleElements;
                                ElemKind = SimpleElemType.Line;
                                FromPt = WitnessPoints[0];
                                ToPt = WitnessPoints[1];
                                LineStyle = SimpleElemLineStyle.WitnessArrow;
                                Text = ""; JustifyHorz = ""; JustifyVert = ""; Critical = false; ElemOption = 0;
                                AddSimpleElement(ref Elems, ref ElemKind, ref FromPt, ref ToPt, ref LineStyle, ref Text, ref JustifyHorz, ref JustifyVert, ref Critical, ref ElemOption);
                                WitnessPoints[1] = ToPt;
                                WitnessPoints[0] = FromPt;
                                Comp.SimpleElements = Elems;

                                Elems = Comp.SimpleElements;
                                ElemKind = SimpleElemType.Line;
                                FromPt = WitnessPoints[2];
                                ToPt = WitnessPoints[3];
                                LineStyle = SimpleElemLineStyle.WitnessArrow;
                                Text = ""; JustifyHorz = ""; JustifyVert = ""; Critical = false; ElemOption = 0;
                                AddSimpleElement(ref Elems, ref ElemKind, ref FromPt, ref ToPt, ref LineStyle, ref Text, ref JustifyHorz, ref JustifyVert, ref Critical, ref ElemOption);
                                WitnessPoints[3] = ToPt;
                                WitnessPoints[2] = FromPt;
                                Comp.SimpleElements = Elems;

                                // The local references are cleared once every witness line and
                                // arrow has been copied into SimpleElements.
                                DimPoints = null;
                                WitnessPoints = null;
                                break;
                            }

                        // No leg lines are added for these types, but the dimension text and
                        // leader steps below still apply to them.
                        case ShapeModes.Witness2P:
                        case ShapeModes.WitnessNoLeg:
                            {
                                // These legs are not drawn.
                                break;
                            }

                        // Any other type adds no leg elements but continues to the dimension and
                        // leader steps.
                        default:
                            {
                                break;
                            }
                    }

                    // Add the Dimension
                    if ((Operators.CompareString(Strings.Left(Comp.LegName, 1), "A", false) >= 0 & Strings.Left(Comp.LegName, 1) != "W") & Comp.GetDimDisplayFlag(ref DrawMode, ref Plane))
                    {
                        // Reached only when the first character of LegName sorts at or after "A"
                        // in a binary (case-sensitive) comparison, is not "W", and the dimension
                        // display flag allows it. For example, "B1" passes, "W2" is skipped, and
                        // "1" or an empty name fails because it sorts before "A".
                        Elems = Comp.SimpleElements;
                        ElemKind = SimpleElemType.Text;
                        // The text is anchored at the dimension coordinate for this plane. There
                        // is no second point, so ToPt is null and the style is NotALine.
                        FromPt = Comp.Coords.GetDim(Plane);
                        ToPt = null;
                        LineStyle = SimpleElemLineStyle.NotALine;
                        Text = Comp.Display;
                        JustifyHorz = Comp.DimJustifyHorz;
                        JustifyVert = Comp.DimJustifyVert;
                        Critical = Comp.IsCritical;
                        ElemOption = 0;
                        AddSimpleElement(ref Elems, ref ElemKind, ref FromPt, ref ToPt, ref LineStyle, ref Text, ref JustifyHorz, ref JustifyVert, ref Critical, ref ElemOption);
                        // Every ref value that came from the component is stored back, so any
                        // change AddSimpleElement made to the text, justification or critical flag
                        // persists on the component.
                        Comp.IsCritical = Critical;
                        Comp.DimJustifyVert = JustifyVert;
                        Comp.DimJustifyHorz = JustifyHorz;
                        Comp.Display = Text;
                        Comp.SimpleElements = Elems;

                    }

                    // GetDimDisplayFlag is called again here, with the DrawMode and Plane values
                    // left by earlier calls, so a leader is drawn only where dimensions are
                    // displayed.
                    if (Comp.HasLeader & Comp.GetDimDisplayFlag(ref DrawMode, ref Plane))
                    {

                        ArrowPoints = null;
                        Elems = Comp.SimpleElements;
                        ElemKind = SimpleElemType.Line;
                        // The leader line runs from Ldr2 to Ldr1 in Witness2Point style. The
                        // arrowheads below are computed from the same pair of points in the same
                        // order.
                        FromPt = Comp.Coords.GetLdr2();
                        ToPt = Comp.Coords.GetLdr1();
                        LineStyle = SimpleElemLineStyle.Witness2Point;
                        Text = ""; JustifyHorz = ""; JustifyVert = ""; Critical = false; ElemOption = 0;
                        AddSimpleElement(ref Elems, ref ElemKind, ref FromPt, ref ToPt, ref LineStyle, ref Text, ref JustifyHorz, ref JustifyVert, ref Critical, ref ElemOption);
                        Comp.SimpleElements = Elems;

                        // The leader ends are reloaded from the coordinates instead of reusing
                        // FromPt and ToPt, which the previous by-ref call may have changed.
                        FromPt = Comp.Coords.GetLdr2();
                        ToPt = Comp.Coords.GetLdr1();
                        LegPlane = Comp.Plane(Draw);
                        Arrows = Comp.Arrows;
                        ArrowPoints = Draw.GetDimensionLineArrowPoints(ref FromPt, ref ToPt, ref LegPlane, ref Arrows);
                        Comp.Arrows = Arrows;

                        Elems = Comp.SimpleElements;
                        ElemKind = SimpleElemType.Line;
                        // As with witness arrows, the four returned points form two arrowhead
                        // lines, 0–1 and 2–3.
                        FromPt = ArrowPoints[0];
                        ToPt = ArrowPoints[1];
                        LineStyle = SimpleElemLineStyle.WitnessArrow;
                        Text = ""; JustifyHorz = ""; JustifyVert = ""; Critical = false; ElemOption = 0;
                        AddSimpleElement(ref Elems, ref ElemKind, ref FromPt, ref ToPt, ref LineStyle, ref Text, ref JustifyHorz, ref JustifyVert, ref Critical, ref ElemOption);
                        ArrowPoints[1] = ToPt;
                        ArrowPoints[0] = FromPt;
                        Comp.SimpleElements = Elems;

                        Elems = Comp.SimpleElements;
                        ElemKind = SimpleElemType.Line;
                        FromPt = ArrowPoints[2];
                        ToPt = ArrowPoints[3];
                        LineStyle = SimpleElemLineStyle.WitnessArrow;
                        Text = ""; JustifyHorz = ""; JustifyVert = ""; Critical = false; ElemOption = 0;
                        AddSimpleElement(ref Elems, ref ElemKind, ref FromPt, ref ToPt, ref LineStyle, ref Text, ref JustifyHorz, ref JustifyVert, ref Critical, ref ElemOption);
                        ArrowPoints[3] = ToPt;
                        ArrowPoints[2] = FromPt;
                        Comp.SimpleElements = Elems;

                        ArrowPoints = null;
                    }

                    // Once all the elements are owned.
                    // adjust them to their 2d point
                    if (Comp.SimpleElements != null && Information.UBound((Array)Comp.SimpleElements, 1) >= Information.LBound((Array)Comp.SimpleElements, 1))
                    {
                        // The guard skips a null array and an empty one, where UBound is below
                        // LBound. Projection runs only after every element for this component has
                        // been added, so each element point added in this pass is converted to 2D
                        // for the current plane.
                        Elems = Comp.SimpleElements;
                        for (int ElemIndex = 0; ElemIndex < Elems.Length; ElemIndex++)
                        {
                            Elem = Elems[ElemIndex];
                            // Pt1 and Pt2 are converted in place through ref. For text elements,
                            // Pt2 is the null ToPt that was passed in above.
                            Draw.Get2DPoint(ref Elem.Pt1, Plane);
                            Draw.Get2DPoint(ref Elem.Pt2, Plane);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites spiral and rectangular-spiral coordinates into a fixed side-view layout in the
        /// Y–Z plane with X set to 0. Point is a reference type here (Pt starts as null), so
        /// writing through Pt changes the component's stored Start and End. Components of any other
        /// type are left untouched.
        /// </summary>
        private void CreateSpiralSideView(ref DrawModeTypes DrawMode, ref string Plane, ref ShapeGraphics Draw)
        {
            double Rad = 0;
            Point Pt = null;
            foreach (ShapeComponent Comp in Components)
            {

                switch (Comp.ElemType)
                {

                    case ShapeModes.Spiral:
                        {
                            // The radius is half the Y gap between Start and Start2. For example,
                            // Y values of 100 and 20 give 40, placing Start at (0, 40, -40) and
                            // End at (0, -40, 40). Because of Math.Abs, the zero check below only
                            // catches equal Y values, which then default to 40.
                            Rad = Math.Abs(Comp.Coords.GetStart().Y - Comp.Coords.GetStart2().Y) / 2;
                            if (Rad <= 0)
                            {
                                Rad = 40;
                            }
                            // The centre is cleared. Only this spiral branch sets DwgArcRadius,
                            // and the rectangular branch sets neither of these.
                            Comp.Coords.GetCenter().Clear();
                            // start
                            Pt = Comp.Coords.GetStart();
                            Pt.X = 0;
                            Pt.Y = Rad;
                            Pt.Z = -Rad;
                            // end
                            Pt = Comp.Coords.GetEnd();
                            Pt.X = 0;
                            Pt.Y = -Rad;
                            Pt.Z = Rad;
                            Comp.DwgArcRadius = Rad;
                            break;
                        }


                    case ShapeModes.RectangularSpiral:
                        {
                            // Here the full Y gap is used, with a default of 80 when it is zero,
                            // and each point sits at plus or minus half of it. A gap of 80
                            // therefore places Start at (0, 40, -40) and End at (0, -40, 40).
                            Rad = Math.Abs(Comp.Coords.GetStart().Y - Comp.Coords.GetStart2().Y);
                            if (Rad <= 0)
                            {
                                Rad = 80;
                            }
                            // start
                            Pt = Comp.Coords.GetStart();
                            Pt.X = 0;
                            Pt.Y = Rad / 2;
                            Pt.Z = -Rad / 2;
                            // end
                            Pt = Comp.Coords.GetEnd();
                            Pt.X = 0;
                            Pt.Y = -Rad / 2;
                            Pt.Z = Rad / 2;

                            break;
                        }


                }
            }
        }

        /// <summary>
        /// Returns a new vector for the direction at the component's start, without changing any
        /// stored coordinate, because the work is done on a fresh copy. A value of "O" in any case
        /// selects OrigCoords, and anything else selects the current Coords. Types not listed below
        /// get the zero vector (0, 0, 0).
        /// </summary>
        private Point StartTangentVector(ref ShapeComponent Comp, ref string OrigOrCurrent, ref ShapeGraphics Draw)
        {
            CoordinateCollection Coords;
            Point Vector = new Point(0, 0, 0);

            Coords = null;
            if (Strings.UCase(OrigOrCurrent) == "O")
            {
                Coords = Comp.OrigCoords;
            }
            else
            {
                Coords = Comp.Coords;
            }

            switch (Comp.ElemType)
            {

                case ShapeModes.Straight:
                case ShapeModes.Slope:
                    {
                        // Start minus End points away from the leg at its start. For example,
                        // Start (0,0,0) and End (10,0,0) give (-10,0,0).
                        Vector.Copy(Coords.GetStart());
                        Vector.Minus(Coords.GetEnd());
                        break;
                    }


                // by rotation 90 degrees
                case ShapeModes.Radius:
                    {
                        // The radius vector from Center to Start is turned 90 degrees in the
                        // component's plane to become a tangent. The direction multiplier sets
                        // which way it turns.
                        var Pt = default(Point);
                        var Center = default(Point);

                        Pt = Coords.GetStart();
                        Center = Coords.GetCenter();
                        Vector.Copy(Pt);
                        Vector.Minus(Center);
                        Vector.Rotate(90 * Draw.GetDirectionAngleMultiplier(Comp.Direction), Comp.Plane(Draw));
                        break;
                    }

                case ShapeModes.T3:
                    {

                        var P1 = default(Point);
                        var Center = default(Point);

                        P1 = Coords.GetStart();
                        Center = Coords.GetCenter();
                        Vector.Copy(P1);
                        Vector.Minus(Center);
                        Vector.Rotate(90 * Draw.GetDirectionAngleMultiplier(Comp.Direction), Comp.Plane(Draw));
                        break;
                    }


                case ShapeModes.UBar:
                    {
                        var Position = default(Point);

                        // Start minus Start2 follows the straight start leg that the UBar case in
                        // Flatten2PlaneShape draws between those two points.
                        Position = Coords.GetStart2();
                        Vector.Copy(Coords.GetStart());
                        Vector.Minus(Position);
                        break;
                    }

                // Other component types fall through here and return the zero vector unchanged.
                default:
                    {
                        break;
                    }

            }
            return Vector;
        }


        /// <summary>
        /// The end-side counterpart of StartTangentVector, with the same "O" or current selection
        /// and the same zero vector for unlisted types.
        /// </summary>
        private Point EndTangentVector(ref ShapeComponent Comp, ref string OrigOrCurrent, ref ShapeGraphics Draw)
        {
            CoordinateCollection Coords;
            Point Vector = new Point(0, 0, 0);

            Coords = null;

            if (Strings.UCase(OrigOrCurrent) == "O")
            {
                Coords = Comp.OrigCoords;
            }
            else
            {
                Coords = Comp.Coords;
            }

            switch (Comp.ElemType)
            {

                case ShapeModes.Straight:
                case ShapeModes.Slope:
                    {
                        // End minus Start is the leg's own forward direction, pointing away from
                        // the leg at its end. For example, Start (0,0,0) and End (10,0,0) give
                        // (10,0,0).
                        Vector.Copy(Coords.GetEnd());
                        Vector.Minus(Coords.GetStart());
                        break;
                    }


                // by rotation 90 degrees
                case ShapeModes.Radius:
                    {

                        var Position = default(Point);
                        var Center = default(Point);

                        Position = Coords.GetEnd();
                        Center = Coords.GetCenter();
                        Vector.Copy(Position);
                        Vector.Minus(Center);
                        Vector.Rotate(90 * Draw.GetDirectionAngleMultiplier(Comp.Direction), Comp.Plane(Draw));
                        break;
                    }

                case ShapeModes.T3:
                    {

                        var End2 = default(Point);
                        var Center2 = default(Point);

                        // A T3 component's end direction comes from its second arc, End2 about
                        // Center2, not from the first arc used for its start.
                        End2 = Coords.GetEnd2();
                        Center2 = Coords.GetCenter2();
                        Vector.Copy(End2);
                        Vector.Minus(Center2);
                        Vector.Rotate(90 * Draw.GetDirectionAngleMultiplier(Comp.Direction), Comp.Plane(Draw));
                        break;
                    }
                case ShapeModes.UBar:
                    {

                        var End2 = default(Point);
                        var Position = default(Point);

                        // End minus End2 runs along the straight end leg, End to End2, that
                        // Flatten2PlaneShape draws for a UBar.
                        End2 = Coords.GetEnd2();
                        Position = Coords.GetEnd();
                        Vector.Copy(Position);
                        Vector.Minus(End2);
                        break;
                    }

                default:
                    {
                        break;
                    }
            }
            return Vector;
        }


        /// <summary>
        /// Appends four coordinates typed "&lt;POSITION&gt;EP1" through "&lt;POSITION&gt;EP4", all
        /// at the origin, for CalculateEndPrepPoints to place later. Calling it twice with the same
        /// Position adds a second set, and the calculation then overwrites every matching copy.
        /// </summary>
        private void CreateEndPrepPoints(ref ShapeComponent Comp, ref string Position)
        {
           
            Point Pt;
            ShapeCoordinate Coord = null;

            // Each coordinate copies Pt's values into its own Point, so the four coordinates do
            // not share one object.
            Pt = new Point(0, 0, 0);
            
            Coord = new ShapeCoordinate();
            Coord.Point.Copy(Pt);
            // The position is uppercased here and again when matching in CalculateEndPrepPoints,
            // so "s" and "S" produce the same type names.
            Coord.CoordType = Position.ToUpper() + "EP1";
            Comp.Coords.Add(Coord);

            Coord = new ShapeCoordinate();
            Coord.Point.Copy(Pt);
            Coord.CoordType = Position.ToUpper() + "EP2";
            Comp.Coords.Add(Coord);

            Coord = new ShapeCoordinate();
            Coord.Point.Copy(Pt);
            Coord.CoordType = Position.ToUpper() + "EP3";
            Comp.Coords.Add(Coord);

            Coord = new ShapeCoordinate();
            Coord.Point.Copy(Pt);
            Coord.CoordType = Position.ToUpper() + "EP4";
            Comp.Coords.Add(Coord);

            Pt = null;
            Coord = null;
        }


        /// <summary>
        /// Places the four end-prep coordinates as a box at the component's start ("S" in any case)
        /// or end (any other value), built from the current-coordinate tangent vector. EP1 and EP4
        /// sit Offset to each side of the end point. EP2 and EP3 lie Length further along the
        /// tangent from them. With default sizes this gives a box 10 wide and 24 deep.
        /// </summary>
        private void CalculateEndPrepPoints(ref ShapeComponent Comp, ref string Position, ref ShapeGraphics Draw, ref DrawModeTypes DrawMode)
        {


            Point Start = new Point(0, 0, 0);
            Point Pt1 = new Point(0, 0, 0);
            Point Pt2 = new Point(0, 0, 0);
            Point Pt3 = new Point(0, 0, 0);
            Point Pt4 = new Point(0, 0, 0);
            int Offset;
            int Length;
            Point Vect = null;
            string OrigOrCurrent;

            Offset = 0;
            Length = 0;

            // The box is scaled to the drawing only in ScaledPictureRefined mode. Every other mode
            // uses the fixed sizes below.
            switch (DrawMode)
            {
                case DrawModeTypes.ScaledPictureRefined:
                    {
                        // Offset is one fortieth of the bounding cube's X extent, and Length is
                        // five times that. An extent of 800 gives Offset 20 and Length 100.
                        // Math.Round rounds halves to even, so an extent of 20 gives Offset 0 and
                        // Length 0. The checked blocks throw OverflowException instead of
                        // wrapping.
                        Offset = Math.Abs(checked(Draw.BoundingCube.maxX - Draw.BoundingCube.minX));
                        Offset = checked((int)Math.Round(Offset / 40.0));
                        Length = checked(Offset * 5);
                        break;
                    }

                default:
                    {
                        // Fixed sizes for all other modes: 5 to each side and 24 along the
                        // tangent.
                        Offset = 5;
                        Length = 24;
                        break;
                    }
            }


            // Current coordinates are always used, so the box follows the component's present
            // geometry rather than OrigCoords.
            if (Position.ToUpper() == "S")
            {
                OrigOrCurrent = "C";
                Vect = StartTangentVector(ref Comp, ref OrigOrCurrent, ref Draw);
                Start.Copy(Comp.Coords.GetStart());
            }
            else
            {
                OrigOrCurrent = "C";
                Vect = EndTangentVector(ref Comp, ref OrigOrCurrent, ref Draw);
                Start.Copy(Comp.Coords.GetEnd());
            }

            // EP1 is the tangent turned +90 degrees in the component's plane, scaled to Offset and
            // moved to Start, which puts it beside the end point.
            Pt1.Copy(Vect);
            Pt1.Rotate(90, Comp.Plane(Draw));
            Pt1.ScaleToLength(Offset);
            Pt1.Plus(Start);

            // EP2 is EP1 pushed Length along the tangent. Because it is built from Pt1, it must
            // come after Pt1 is finished.
            Pt2.Copy(Vect);
            Pt2.ScaleToLength(Length);
            Pt2.Plus(Pt1);

            // EP4 mirrors EP1 by turning -90 degrees, and EP3 is then built from it. So EP1, EP2,
            // EP3 and EP4 go around the box in order.
            Pt4.Copy(Vect);
            Pt4.Rotate(-90, Comp.Plane(Draw));
            Pt4.ScaleToLength(Offset);
            Pt4.Plus(Start);

            Pt3.Copy(Vect);
            Pt3.ScaleToLength(Length);
            Pt3.Plus(Pt4);

            // Only coordinates whose type already matches are updated. If CreateEndPrepPoints was
            // not called for this Position, nothing is stored and the computed points are
            // discarded.
            foreach (ShapeCoordinate Coord in Comp.Coords)
            {
                string CoordType = Coord.CoordType.ToUpper();
                if (CoordType == Position.ToUpper() + "EP1")
                {
                    Coord.Point.Copy(Pt1);
                }
                else if (CoordType == Position.ToUpper() + "EP2")
                {
                    Coord.Point.Copy(Pt2);
                }
                else if (CoordType == Position.ToUpper() + "EP3")
                {
                    Coord.Point.Copy(Pt3);
                }
                else if (CoordType == Position.ToUpper() + "EP4")
                {
                    Coord.Point.Copy(Pt4);
                }
            }

            // The local point references are cleared once their values have been copied into the
            // matching coordinates.
            Start = null;
            Pt1 = null;
            Pt2 = null;
            Pt3 = null;
            Pt4 = null;
            Vect = null;

        }
    }
}

/*
 * Fits a shape's drawing to a display area and builds simple shapes in memory.
 * FindBoundingRectangle collects the extents of the visible components into the ShapeGraphics
 * BoundingCube, and can add a projected iso cube and a percentage pad. RefineCoordinates and
 * CenterPicture both read that BoundingCube, so it must be computed for the current components
 * before either is called. RefineCoordinates picks one uniform factor for ScaleAllPoints, and
 * ScaleAllPoints then puts the hook and bend geometry back onto its arcs. The rest fills
 * on-the-fly legs and flags, a one-leg straight bar and default fonts, and runs the constructors
 * and Copy.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using welvaLix.PC.Shape.DAL;
using welvaLix.PC.Shape.Graphics;
using welvaLix.PC.Shape.Collections;
using ComponentCollection = welvaLix.PC.Shape.Collections.ComponentCollection;
using welvaLix.PC.Shape;
using welvaLix.PC.Framework;
using welvaLix.PC.Common;


namespace welvaLix.PC.Shape
{
    public partial class Shape : _Shape, IShapeCreateModify, IDisposable
    {
        /// <summary>
        /// Multiplies every point of every component by scale, then recomputes the points that
        /// depend on an arc radius. Components that have SimpleElements take one path and those
        /// without take another; the two are never mixed. Every point is changed in place, so
        /// calling this twice applies the factor twice.
        /// </summary>
        private void ScaleAllPoints(double scale, ShapeGraphics Draw)
        {
            ShapeComponent ShpComp;
            ShapeCoordinate ShpCoord;
            // Declared once before the component loop and never reset, so the longest witness
            // arrow found in an earlier component still counts as the maximum for later
            // components.
            double MaxCenterLength;
            SimpleElement SimpleElem;
            Point WitnessArrow, WitnessHead, ptTemp;
            Point TempAngle;
            TempAngle = new Point();
            WitnessArrow = new Point(0, 0, 0);
            WitnessHead = new Point(0, 0, 0);
            ptTemp = new Point(0, 0, 0);
            MaxCenterLength = 0;
            foreach (ShapeComponent _with1 in Components)
            {
                ShpComp = _with1;
                if (ShpComp.SimpleElements != null)
                {
                    // Scale all simple elements
                    var _with2 = ShpComp.SimpleElements;
                    int _mtmpSimpleElemIndex;
                    for (_mtmpSimpleElemIndex = 0; _mtmpSimpleElemIndex < _with2.Length; _mtmpSimpleElemIndex++)
                    {
                        SimpleElem = _with2[_mtmpSimpleElemIndex];
                        // Only Line and Text elements are scaled; any other element type is left
                        // as it is.
                        switch (SimpleElem.ElemType)
                        {
                            case SimpleElemType.Line:
                                var _with3 = SimpleElem.Pt1;

                                _with3.Scale(scale);

                                var _with4 = SimpleElem.Pt2;
                                _with4.Scale(scale);
                                // The arrow length is measured after both ends are scaled, so the
                                // maximum is taken in the new scale.
                                if (SimpleElem.LineStyle == SimpleElemLineStyle.WitnessArrow)
                                {

                                    // calculate length of center line
                                    WitnessArrow.Copy(SimpleElem.Pt2);
                                    var _with5 = WitnessArrow;
                                    _with5.Minus(SimpleElem.Pt1);
                                    MaxCenterLength = Math.Max(MaxCenterLength, WitnessArrow.Magnitude());
                                }

                                break;
                            case SimpleElemType.Text:

                                // Only Pt1 is scaled for text, so its Pt2 keeps its old value.
                                var _with6 = SimpleElem.Pt1;
                                _with6.Scale(scale);
                                break;
                        }
                    }

                    // take 2nd pass to be sure you have max length of center line
                    if (MaxCenterLength > 0)
                    {

                        // Force center arrows to be same length relative to dimensioned length
                        var _with7 = ShpComp.SimpleElements;
                        int _mtmpSimpleElemIndex1;
                        for (_mtmpSimpleElemIndex1 = 0; _mtmpSimpleElemIndex1 < _with7.Length; _mtmpSimpleElemIndex1++)
                        {
                            SimpleElem = _with7[_mtmpSimpleElemIndex1];
                            if (SimpleElem.ElemType == SimpleElemType.Line)
                            {
                                if (SimpleElem.LineStyle == SimpleElemLineStyle.WitnessArrow)
                                {

                                    // calculate length of center line
                                    WitnessArrow.Copy(SimpleElem.Pt2);
                                    var _with8 = WitnessArrow;
                                    _with8.Minus(SimpleElem.Pt1);
                                    var _with9 = WitnessArrow;
                                    // Rescales each arrow in proportion to the longest one, so the
                                    // longest arrow ends up at 1.5 times the dimension arrow size.
                                    // For example, with arrows of 40 and 20 and an arrow size of
                                    // 10, they become 15 and 7.5.
                                    _with9.ScaleToLength(_with9.Magnitude() / MaxCenterLength * Draw.DimensionArrowSize() * 1.5);
                                    WitnessHead.Copy(WitnessArrow);
                                    var _with10 = WitnessHead;
                                    _with10.Plus(SimpleElem.Pt1);
                                    // Pt1 stays fixed and Pt2 is moved to Pt1 plus the rescaled
                                    // vector, so only the arrow's far end moves.
                                    SimpleElem.Pt2.Copy(WitnessHead);
                                }
                            }
                        }
                    }
                }
                else
                {
                    foreach (ShapeCoordinate _with11 in ShpComp.Coords)
                    {
                        ShpCoord = _with11;
                        var _with12 = ShpCoord.Point;
                        _with12.Scale(scale);
                    }
                    // A null ElemType becomes an empty string, which matches no case, so such a
                    // component only has its coordinates scaled.
                    switch (ShpComp.ElemType ?? "")
                    {
                        case ShapeModes.Hook180:
                            // this is a 180 hook
                            var _with13 = ShpComp;
                            TempAngle.Copy(_with13.Coords.GetCenter());
                            var _with14 = TempAngle;
                            _with14.Minus(_with13.Coords.GetStart());
                            // The radius is taken from the already scaled Start and Center, so it
                            // is in the new scale.
                            _with13.DwgArcRadius = TempAngle.Magnitude();
                            var _with15 = TempAngle;
                            // Puts End diametrically opposite Start through Center. For example,
                            // Start (0,0) and Center (5,0) give radius 5 and End (10,0).
                            _with15.ScaleToLength(_with13.DwgArcRadius * 2);
                            var _with16 = TempAngle;
                            _with16.Plus(_with13.Coords.GetStart());
                            _with13.Coords.GetEnd().Copy(TempAngle);

                            // need to calc Main end coordinates
                            TempAngle.Copy(_with13.Coords.GetEnd2());
                            var _with17 = TempAngle;
                            // Saves the tail vector End2 - Start2 before Start2 is overwritten;
                            // without this the tail length and direction would be lost.
                            _with17.Minus(_with13.Coords.GetStart2());
                            _with13.Coords.GetStart2().Copy(_with13.Coords.GetEnd());
                            _with13.Coords.GetEnd2().Copy(_with13.Coords.GetEnd());
                            var _with18 = _with13.Coords.GetEnd2();
                            // The tail now starts at the new End and keeps its saved direction and
                            // length.
                            _with18.Plus(TempAngle);
                            break;


                        case ShapeModes.Hook135:  // this is a 135 hook
                            var _with19 = ShpComp;
                            // Start Angle
                            TempAngle.Copy(_with19.Coords.GetCenter());
                            var _with20 = TempAngle;
                            _with20.Minus(_with19.Coords.GetStart());
                            _with19.DwgArcRadius = TempAngle.Magnitude();

                            // this is because the arc will adjust the coordinates on the facet.
                            TempAngle.Copy(_with19.Coords.GetEnd());
                            var _with21 = TempAngle;
                            _with21.Minus(_with19.Coords.GetCenter());
                            var _with22 = TempAngle;
                            _with22.ScaleToLength(_with19.DwgArcRadius);
                            var _with23 = TempAngle;
                            _with23.Plus(_with19.Coords.GetCenter());
                            _with19.Coords.GetEnd().Copy(TempAngle);

                            // need to calc Main end coordinates
                            TempAngle.Copy(_with19.Coords.GetEnd2());
                            // The tail is carried over the same way as in the 180 hook: save the
                            // vector, move Start2 onto End, then add the vector back to get End2.
                            var _with24 = TempAngle;
                            _with24.Minus(_with19.Coords.GetStart2());
                            _with19.Coords.GetStart2().Copy(_with19.Coords.GetEnd());
                            var _with25 = TempAngle;
                            _with25.Plus(_with19.Coords.GetStart2());
                            _with19.Coords.GetEnd2().Copy(TempAngle);
                            break;


                        case ShapeModes.T3:  // this is a T3 hook
                            var _with26 = ShpComp;
                            // Start Angle
                            TempAngle.Copy(_with26.Coords.GetStart());
                            var _with27 = TempAngle;
                            _with27.Minus(_with26.Coords.GetCenter());
                            _with26.DwgArcRadius = TempAngle.Magnitude();

                            TempAngle.Copy(_with26.Coords.GetEnd());
                            var _with28 = TempAngle;
                            _with28.Minus(_with26.Coords.GetCenter());
                            var _with29 = TempAngle;
                            _with29.ScaleToLength(_with26.DwgArcRadius);
                            var _with30 = TempAngle;
                            _with30.Plus(_with26.Coords.GetCenter());
                            _with26.Coords.GetEnd().Copy(TempAngle);
                            // Start2 is set to the same point as End so the next segment joins the
                            // arc; End2 is not changed here.
                            _with26.Coords.GetStart2().Copy(TempAngle);
                            break;


                        case ShapeModes.UBar:
                            // this is the U Bar
                            var _with31 = ShpComp;
                            // Start Angle
                            TempAngle.Copy(_with31.Coords.GetStart());
                            var _with32 = TempAngle;
                            _with32.Minus(_with31.Coords.GetCenter());
                            _with31.DwgArcRadius = TempAngle.Magnitude();
                            // Saves the offset from End to End2 before End moves, so the straight
                            // part after the bend keeps its shape.
                            ptTemp.Copy(_with31.Coords.GetEnd2());
                            var _with33 = ptTemp;
                            _with33.Minus(_with31.Coords.GetEnd());

                            // Time to move our endpoint up the circle to it's new geometric location
                            // need to calc Main end coordinates
                            TempAngle.Copy(_with31.Coords.GetEnd());
                            var _with34 = TempAngle;
                            _with34.Minus(_with31.Coords.GetCenter());
                            var _with35 = TempAngle;
                            _with35.ScaleToLength(_with31.DwgArcRadius);
                            var _with36 = TempAngle;
                            _with36.Plus(_with31.Coords.GetCenter());
                            _with31.Coords.GetEnd().Copy(TempAngle);

                            // One more thing, we need to goose the retail side of the bend
                            var _with37 = ptTemp;
                            _with37.Plus(_with31.Coords.GetEnd());
                            // Sets End2 to the new End plus the saved offset, so the straight part
                            // moves together with the bend point.
                            _with31.Coords.GetEnd2().Copy(ptTemp);
                            break;

                        case ShapeModes.Spiral:
                            var _with38 = ShpComp;
                            // A spiral stores its radius as a number and not as coordinates, so
                            // the radius itself is multiplied by the factor.
                            _with38.DwgArcRadius = _with38.DwgArcRadius * scale;
                            break;

                    }
                }
            }

            TempAngle = null;
            ptTemp = null;
            WitnessArrow = null;
            WitnessHead = null;
        }

        /// <summary>
        /// Subtracts xDist from the X of every component coordinate and of both points of every
        /// simple element. Components hidden from display are shifted too. Text elements have their
        /// unused Pt2 shifted as well.
        /// </summary>
        private void TranslateAllPointsAlongXAxis(double xDist)
        {
            ShapeComponent ShpComp;
            ShapeCoordinate ShpCoord;
            SimpleElement SimpleElem;
            var _with39 = Components;
            foreach (ShapeComponent _with40 in _with39)
            {
                ShpComp = _with40;
                var _with41 = ShpComp;
                foreach (ShapeCoordinate _with42 in _with41.Coords)
                {
                    ShpCoord = _with42;
                    var _with43 = ShpCoord.Point;
                    _with43.X = _with43.X - xDist;
                }

                if (_with41.SimpleElements != null)
                {
                    var _with44 = ShpComp.SimpleElements;
                    int _mtmpSimpleElemIndex;
                    for (_mtmpSimpleElemIndex = 0; _mtmpSimpleElemIndex < _with44.Length; _mtmpSimpleElemIndex++)
                    {
                        SimpleElem = _with44[_mtmpSimpleElemIndex];
                        var _with45 = SimpleElem.Pt1;
                        _with45.X = _with45.X - xDist;
                        var _with46 = SimpleElem.Pt2;
                        _with46.X = _with46.X - xDist;
                    }
                }
            }
        }

        /// <summary>
        /// Works like the X translation but on Y: a positive yDist moves every point down the Y
        /// axis by that amount.
        /// </summary>
        private void TranslateAllPointsAlongYAxis(double yDist)
        {
            ShapeComponent ShpComp;
            ShapeCoordinate ShpCoord;
            SimpleElement SimpleElem;
            var _with47 = Components;
            foreach (ShapeComponent _with48 in _with47)
            {
                ShpComp = _with48;
                var _with49 = ShpComp;
                foreach (ShapeCoordinate _with50 in _with49.Coords)
                {
                    ShpCoord = _with50;
                    var _with51 = ShpCoord.Point;
                    _with51.Y = _with51.Y - yDist;
                }

                if (_with49.SimpleElements != null)
                {
                    var _with52 = ShpComp.SimpleElements;
                    int _mtmpSimpleElemIndex;
                    for (_mtmpSimpleElemIndex = 0; _mtmpSimpleElemIndex < _with52.Length; _mtmpSimpleElemIndex++)
                    {
                        SimpleElem = _with52[_mtmpSimpleElemIndex];
                        var _with53 = SimpleElem.Pt1;
                        _with53.Y = _with53.Y - yDist;
                        var _with54 = SimpleElem.Pt2;
                        _with54.Y = _with54.Y - yDist;
                    }
                }
            }
        }

        /// <summary>
        /// Works like the X translation but on Z. CenterPicture uses it for the horizontal axis of
        /// the side planes and for the vertical axis of the XZ plane.
        /// </summary>
        private void TranslateAllPointsAlongZAxis(double zDist)
        {
            ShapeComponent ShpComp;
            ShapeCoordinate ShpCoord;
            SimpleElement SimpleElem;
            var _with55 = Components;
            foreach (ShapeComponent _with56 in _with55)
            {
                ShpComp = _with56;
                var _with57 = ShpComp;
                foreach (ShapeCoordinate _with58 in _with57.Coords)
                {
                    ShpCoord = _with58;
                    var _with59 = ShpCoord.Point;
                    _with59.Z = _with59.Z - zDist;
                }

                if (_with57.SimpleElements != null)
                {
                    var _with60 = ShpComp.SimpleElements;
                    int _mtmpSimpleElemIndex;
                    for (_mtmpSimpleElemIndex = 0; _mtmpSimpleElemIndex < _with60.Length; _mtmpSimpleElemIndex++)
                    {
                        SimpleElem = _with60[_mtmpSimpleElemIndex];
                        var _with61 = SimpleElem.Pt1;
                        _with61.Z = _with61.Z - zDist;
                        var _with62 = SimpleElem.Pt2;
                        _with62.Z = _with62.Z - zDist;
                    }
                }
            }
        }

        /// <summary>
        /// It uses the current BoundingCube, so the bounds must match the current points when this
        /// is called. The plane name is upper-cased first, so the match ignores case.
        /// </summary>
        private void CenterPicture(ShapeGraphics oShpGraphics)
        {
            // Centers selected plane around the screen's (picture box) 'to pixel' X & Y offset.

            double dblBoundsX;
            double dblBoundsY;
            double dblBoundsZ;

            string strSelectedPlane = Strings.UCase(oShpGraphics.Plane);
            if (Operators.CompareString(strSelectedPlane, "XY", false) == 0)
            {
                dblBoundsX = (oShpGraphics.BoundingCube.minX + oShpGraphics.BoundingCube.maxX) / 2d;
                dblBoundsY = (oShpGraphics.BoundingCube.minY + oShpGraphics.BoundingCube.maxY) / 2d;
                // Shifting by midX - TopLeftX moves the box's horizontal middle onto TopLeftX. For
                // example, minX 0, maxX 100 and TopLeftX 20 give a shift of 30, and 50 becomes 20.
                TranslateAllPointsAlongXAxis(dblBoundsX - oShpGraphics.TopLeftX);
                // The vertical shift adds TopLeftY, so the middle lands at -TopLeftY; the vertical
                // offset is applied with the opposite sign to the horizontal one.
                TranslateAllPointsAlongYAxis(dblBoundsY + oShpGraphics.TopLeftY);
            }
            else if (Operators.CompareString(strSelectedPlane, "XZ", false) == 0)
            {
                dblBoundsX = (oShpGraphics.BoundingCube.minX + oShpGraphics.BoundingCube.maxX) / 2d;
                dblBoundsZ = (oShpGraphics.BoundingCube.minZ + oShpGraphics.BoundingCube.maxZ) / 2d;
                TranslateAllPointsAlongXAxis(dblBoundsX - oShpGraphics.TopLeftX);
                TranslateAllPointsAlongZAxis(dblBoundsZ + oShpGraphics.TopLeftY);
            }
            else if (Operators.CompareString(strSelectedPlane, "YZ", false) == 0 | Operators.CompareString(strSelectedPlane, "SL", false) == 0 | Operators.CompareString(strSelectedPlane, "SR", false) == 0)
            {
                dblBoundsZ = (oShpGraphics.BoundingCube.minZ + oShpGraphics.BoundingCube.maxZ) / 2d;
                dblBoundsY = (oShpGraphics.BoundingCube.minY + oShpGraphics.BoundingCube.maxY) / 2d;
                TranslateAllPointsAlongZAxis(dblBoundsZ - oShpGraphics.TopLeftX);
                TranslateAllPointsAlongYAxis(dblBoundsY + oShpGraphics.TopLeftY);
            }
        }

        /// <summary>
        /// Returns true only when it has rescaled the points, and false when it leaves them as they
        /// are. The extents come from the BoundingCube, and the axis pair is chosen by plane in the
        /// same way as CenterPicture.
        /// </summary>
        public bool RefineCoordinates(ShapeGraphics oShpGraphics, string plane)
        {


            // As it turns out, I need this routine.
            // Clean up if you find the scale able to be '1'.

            double dblScaleMultiplier, dblScale;
            int iHeight = 0, iWidth = 0;
            double dblescWheight;
            double dblescWWidth;
            dblScale = 0;
            dblScaleMultiplier = 0;

            // Any plane name not listed leaves both extents at 0, which are then raised to 1
            // below.
            string strSelectedPlane = Strings.UCase(plane);
            if (Operators.CompareString(strSelectedPlane, "XY", false) == 0)
            {
                iWidth = (oShpGraphics.BoundingCube.maxX - oShpGraphics.BoundingCube.minX);
                iHeight = (oShpGraphics.BoundingCube.maxY - oShpGraphics.BoundingCube.minY);
            }
            else if (Operators.CompareString(strSelectedPlane, "XZ", false) == 0)
            {
                iWidth = (oShpGraphics.BoundingCube.maxX - oShpGraphics.BoundingCube.minX);
                iHeight = (oShpGraphics.BoundingCube.maxZ - oShpGraphics.BoundingCube.minZ);
            }
            else if (Operators.CompareString(strSelectedPlane, "YZ", false) == 0)
            {
                iWidth = (oShpGraphics.BoundingCube.maxZ - oShpGraphics.BoundingCube.minZ);
                iHeight = (oShpGraphics.BoundingCube.maxY - oShpGraphics.BoundingCube.minY);
            }
            else if (Operators.CompareString(strSelectedPlane, "SL", false) == 0)
            {
                iWidth = (oShpGraphics.BoundingCube.maxZ - oShpGraphics.BoundingCube.minZ);
                iHeight = (oShpGraphics.BoundingCube.maxY - oShpGraphics.BoundingCube.minY);
            }
            else if (Operators.CompareString(strSelectedPlane, "SR", false) == 0)
            {
                iWidth = (oShpGraphics.BoundingCube.maxZ - oShpGraphics.BoundingCube.minZ);
                iHeight = (oShpGraphics.BoundingCube.maxY - oShpGraphics.BoundingCube.minY);
            }
            else if (Operators.CompareString(strSelectedPlane, "ISO", false) == 0)
            {
                // An iso view is never rescaled here.
                return false;
            }

            // Control on 0 Div
            if (iWidth == 0)
                iWidth = 1;
            if (iHeight == 0)
                iHeight = 1;

            // If one side already equals the display size and the other fits, the shape is treated
            // as already fitted and nothing is scaled.
            if (iWidth == oShpGraphics.Width & iHeight <= oShpGraphics.Height)
                return false;
            if (iWidth <= oShpGraphics.Width & iHeight == oShpGraphics.Height)
                return false;

            dblescWheight = oShpGraphics.Height;
            dblescWWidth = oShpGraphics.Width;

            // Works out the scale each axis would need and keeps the smaller one, so the whole
            // shape fits. For example, a 600 by 200 extent on a 300 by 300 display gives 1.5 and
            // 0.5, and 0.5 is used.
            dblScaleMultiplier = dblescWheight / iHeight;
            dblScale = dblescWWidth / iWidth;

            if (dblScale < dblScaleMultiplier)
            {
                dblScaleMultiplier = dblScale;
            }

            // An enlargement of less than 3 percent is skipped, because the change would be too
            // small to matter. Reductions are always applied, even when very small.
            if (dblScaleMultiplier > 1 && Math.Abs(dblScaleMultiplier - 1) < 0.03)
            {
                return false;
            }
            ScaleAllPoints(dblScaleMultiplier, oShpGraphics);
            return true;
        }


        /// <summary>
        /// Asks oDraw for the iso cube corners, projects each one in place onto the XY plane, and
        /// widens the caller's Bounds to include them. The caller's existing limits are kept as the
        /// starting values, so the result only grows. The return value is always false; the result
        /// is carried in Bounds.
        /// </summary>
        private bool FindBoundingRectangleOfISOCube(ref ShapeGraphics oDraw, ref Bounds Bounds)
        {
            bool bPlanesFlipped = default;
            int i = 0;
            Point[] s3DCube = null; // 3D Cube Point array
            oDraw.GetISOCubePoints(ref s3DCube);

            // Project the 3d cube into 2D axometric
            int tmpLower = Information.LBound(s3DCube, 1);
            int tmpUpper = Information.UBound(s3DCube, 1);
            var _with64 = s3DCube;
            i = tmpLower;
            for (; i <= tmpUpper; i++)
            {
                // Project the 3D cube onto the XY plane
                oDraw.Project3DPointOntoXYPlane(ref _with64[i]);

                // Find any limits for bounding box
                if (_with64[i].X < Bounds.minX)
                {
                    // Each projected value is converted through Convert.SymArith and
                    // Utilities.vInt before it is stored, because the limits are integers.
                    Bounds.minX = Utilities.vInt(Convert.SymArith(_with64[i].X, 1));
                }
                if (_with64[i].X > Bounds.maxX)
                {
                    Bounds.maxX = Utilities.vInt(Convert.SymArith(_with64[i].X, 1));
                }
                if (_with64[i].Y < Bounds.minY)
                {
                    Bounds.minY = Utilities.vInt(Convert.SymArith(_with64[i].Y, 1));
                }
                if (_with64[i].Y > Bounds.maxY)
                {
                    Bounds.maxY = Utilities.vInt(Convert.SymArith(_with64[i].Y, 1));
                }
                if (_with64[i].Z < Bounds.minZ)
                {
                    Bounds.minZ = Utilities.vInt(Convert.SymArith(_with64[i].Z, 1));
                }
                if (_with64[i].Z > Bounds.maxZ)
                {
                    Bounds.maxZ = Utilities.vInt(Convert.SymArith(_with64[i].Z, 1));
                }
            }


            // Be kind and clean up before you leave...
            s3DCube = null;

            return bPlanesFlipped;
        }


        /// <summary>
        /// Rebuilds the BoundingCube from scratch and returns true when any of its six limits
        /// differs from the values read on entry. Callers can use that to tell whether the fit has
        /// to be redone.
        /// </summary>
        public bool FindBoundingRectangle(ref ShapeGraphics objShapeGraphics, string sPlane, DrawModeTypes DrawMode, int PadDistance, bool IncludeDims = true, bool IncludeISOCube = false)
        {
            ShapeComponent shpCmp;
            Bounds OldBounds = objShapeGraphics.BoundingCube;
            bool bPlanesFlipped = true;
            int xPad = 0;
            int yPad = 0;
            int zPad = 0;

            OldBounds = objShapeGraphics.BoundingCube;

            var _with65 = objShapeGraphics;
            // All six limits are reset to zero first, so the accumulation starts from the origin
            // and not from the previous box.
            _with65.setMinX = 0;
            _with65.setMaxX = 0;
            _with65.setMinY = 0;
            _with65.setMaxY = 0;
            _with65.setMinZ = 0;
            _with65.setMaxZ = 0;

            foreach (ShapeComponent _with66 in Components)
            {
                shpCmp = _with66;
                // Only legs whose display flag is set for this draw mode and plane add to the box.
                // Their dimensions count only when both IncludeDims and the leg's own DspElemDim
                // are true.
                if (shpCmp.GetLegDisplayFlag(ref DrawMode, ref sPlane))
                    shpCmp.CheckBounds(ref objShapeGraphics, sPlane, get_FontToUse(DrawMode), IncludeDims & shpCmp.DspElemDim, ref bPlanesFlipped);
            }

            // Attempting some serious 2D projection just for purposes of fitting it to display.
            if (IncludeISOCube)
            {
                // The cube is copied into a local, widened through ref, and then assigned back, so
                // the widened limits are stored in BoundingCube.
                Bounds modifiableRef = objShapeGraphics.BoundingCube;
                FindBoundingRectangleOfISOCube(ref objShapeGraphics, ref modifiableRef);
                objShapeGraphics.BoundingCube = modifiableRef;
            }

            // Calculate how much we need to pad the image.
            {
                Bounds modifiableRef = objShapeGraphics.BoundingCube;
                // Each pad starts as the full extent of its axis and is turned into a percentage
                // below.
                xPad = Math.Abs((modifiableRef.maxX - modifiableRef.minX));
            }
            {
                Bounds modifiableRef = objShapeGraphics.BoundingCube;
                yPad = Math.Abs((modifiableRef.maxY - modifiableRef.minY));
            }
            {
                Bounds modifiableRef1 = objShapeGraphics.BoundingCube;
                zPad = Math.Abs((modifiableRef1.maxZ - modifiableRef1.minZ));
            }

            // Calculate the pad size based on a percentage.
            xPad = System.Convert.ToInt32(Math.Round(Math.Round(System.Convert.ToDouble(xPad * PadDistance / 100.0))));
            yPad = System.Convert.ToInt32(Math.Round(Math.Round(System.Convert.ToDouble(yPad * PadDistance / 100.0))));
            zPad = System.Convert.ToInt32(Math.Round(Math.Round(System.Convert.ToDouble(zPad * PadDistance / 100.0))));

            // Calculate the new bounding box.
            {
                Bounds modifiableRef = objShapeGraphics.BoundingCube;
                // Each minimum moves outward by its pad and each maximum below moves outward by
                // the same pad, so the box grows by twice the pad per axis.
                objShapeGraphics.setMinX = (modifiableRef.minX - xPad);
            }
            {
                Bounds modifiableRef = objShapeGraphics.BoundingCube;
                objShapeGraphics.setMinY = (modifiableRef.minY - yPad);
            }
            {
                Bounds modifiableRef = objShapeGraphics.BoundingCube;
                objShapeGraphics.setMinZ = (modifiableRef.minZ - zPad);
            }
            {
                Bounds modifiableRef = objShapeGraphics.BoundingCube;
                objShapeGraphics.setMaxX = (modifiableRef.maxX + xPad);
            }
            {
                Bounds modifiableRef = objShapeGraphics.BoundingCube;
                objShapeGraphics.setMaxY = (modifiableRef.maxY + yPad);
            }
            {
                Bounds modifiableRef1 = objShapeGraphics.BoundingCube;
                objShapeGraphics.setMaxZ = (modifiableRef1.maxZ + zPad);
            }

            return (objShapeGraphics.BoundingCube.minX != OldBounds.minX || objShapeGraphics.BoundingCube.maxX != OldBounds.maxX ||
                    objShapeGraphics.BoundingCube.minY != OldBounds.minY || objShapeGraphics.BoundingCube.maxY != OldBounds.maxY ||
                    objShapeGraphics.BoundingCube.minZ != OldBounds.minZ || objShapeGraphics.BoundingCube.maxZ != OldBounds.maxZ);

        }


        /// <summary>
        /// Reads a fixed-width record using 1-based positions: the name from characters 1 to 40
        /// with trailing spaces removed, the size from 41 to 43, and the bold value from 45 to 47.
        /// Character 44 is skipped. An empty or all-blank string leaves InFont unchanged.
        /// </summary>
        private void ParseFontString(string InStr, ref ShapeLegFont InFont)
        {
            // this assumes fixed length Font, size and bold
            if (Operators.CompareString(Strings.RTrim(InStr), string.Empty, false) != 0)
            {
                InFont.Name = Strings.RTrim(Strings.Mid(InStr, 1, 40));
                InFont.Size = Utilities.vInt(Strings.Trim(Strings.Mid(InStr, 41, 3)));
                InFont.Bold = Utilities.vInt(Strings.Trim(Strings.Mid(InStr, 45, 3)));
            }
        }

        /// <summary>
        /// Sets the small, medium and large fonts to one face at sizes 10, 12 and 14, none of them
        /// bold.
        /// </summary>
        private void SetDefaultFonts()
        {
            m_SmallFont.Name = "Arial Narrow";
            m_SmallFont.Size = 10;
            m_SmallFont.Bold = 0;

            m_MediumFont.Name = "Arial Narrow";
            m_MediumFont.Size = 12;
            m_MediumFont.Bold = 0;

            m_LargeFont.Name = "Arial Narrow";
            m_LargeFont.Size = 14;
            m_LargeFont.Bold = 0;

        }

        /// <summary>
        /// Only the defaults are applied; ParseFontString is not called here.
        /// </summary>
        private void LoadFonts()
        {
            SetDefaultFonts();
        }


        /// <summary>
        /// Builds one flag for the given leg. FlagValue is 1, so the flag counts as on.
        /// </summary>
        private ShapeFlag PopulateOTFLegFlag(int shpNameKey, string LegName, string FlagType)
        {
            var _with67 = new ShapeFlag();
            _with67.ShpNameKey = shpNameKey;
            _with67.LegName = LegName;
            _with67.FlagType = FlagType;
            _with67.FlagValue = 1; // coz only display on report if val is 1
            return _with67;
        }

        /// <summary>
        /// Adds three flags to the given collection: display on report, display on screen, and
        /// enabled on screen. All of them are on.
        /// </summary>
        private void PopulateOTFLegFlags(ref FlagCollection Flags, int ShpNameKey, string LegName)
        {
            var _with68 = Flags;
            var tmpFlagTarget = PopulateOTFLegFlag(ShpNameKey, LegName, "DspOnRpt");
            _with68.Add(tmpFlagTarget);
            tmpFlagTarget = PopulateOTFLegFlag(ShpNameKey, LegName, "DspOnScrn");
            _with68.Add(tmpFlagTarget);
            tmpFlagTarget = PopulateOTFLegFlag(ShpNameKey, LegName, "EnabOnScrn");
            _with68.Add(tmpFlagTarget);
        }


        /// <summary>
        /// Creates an empty leg with no coordinates under this shape's ShpNameKey, and gives it the
        /// three on flags.
        /// </summary>
        private ShapeComponent PopulateOTFLegData(string LegName, string ElemType)
        {
            var _with69 = new ShapeComponent();
            _with69.ShpNameKey = ShpNameKey;
            _with69.LegName = LegName;
            _with69.Coords = new CoordinateCollection();
            _with69.ElemType = ElemType;
            _with69.Flags = new FlagCollection();
            var _with70 = _with69;
            var tmpFlagTarget = _with69.Flags;
            // The flag collection is passed by ref and then assigned back, so any collection the
            // call puts in its place is kept on the component.
            PopulateOTFLegFlags(ref tmpFlagTarget, ShpNameKey, LegName);
            _with70.Flags = tmpFlagTarget;
            return _with69;
        }

        /// <summary>
        /// Only acts for an on-the-fly shape. It clears the component, flag and coordinate tables
        /// and the Components list, then adds a fixed set of legs. Straight legs come first, then
        /// witness legs, in the order they are added. It returns false in every case.
        /// </summary>
        private bool CreateOTFLegs()
        {
            if (IsOnTheFly)
            {
                IsOnTheFly = true;
                PreventOnTheFlyLegs = false;

                var _with71 = m_ShapeDataSet;
                _with71.tasShapeCoord.Clear();
                _with71.tasShapeFlag.Clear();
                _with71.tasShapeComp.Clear();
                Components.Clear();
                Components.Add(PopulateOTFLegData("A", ShapeModes.Straight));
                Components.Add(PopulateOTFLegData("B", ShapeModes.Straight));
                Components.Add(PopulateOTFLegData("C", ShapeModes.Straight));
                Components.Add(PopulateOTFLegData("D", ShapeModes.Straight));
                Components.Add(PopulateOTFLegData("E", ShapeModes.Straight));

                // When the second character of ShpNameID is not R, straight leg F is added and the
                // shape type is set to B. Otherwise the shape type is set to R and witness leg R
                // is added after O.
                if (Operators.CompareString(Strings.Mid(ShpNameID, 2, 1), "R", false) != 0) // RIPPLE
                {
                    Components.Add(PopulateOTFLegData("F", ShapeModes.Straight));
                    ShpTypeID = "B"; // BEND!
                }
                Components.Add(PopulateOTFLegData("G", ShapeModes.Straight));
                Components.Add(PopulateOTFLegData("H", ShapeModes.Witness));
                Components.Add(PopulateOTFLegData("J", ShapeModes.Witness));
                Components.Add(PopulateOTFLegData("K", ShapeModes.Witness));
                Components.Add(PopulateOTFLegData("O", ShapeModes.Witness));
                if (Operators.CompareString(Strings.Mid(ShpNameID, 2, 1), "R", false) == 0) // RIPPLE
                {
                    Components.Add(PopulateOTFLegData("R", ShapeModes.Witness));
                    ShpTypeID = "R"; // RIPPLE :D
                }

                // HvyOrLgt is only filled in when it is empty, from the first character of
                // ShpNameID. Any character other than L or H leaves it empty.
                if (Operators.CompareString(HvyOrLgt, "", false) == 0)
                {
                    if (Operators.CompareString(Strings.Left(ShpNameID, 1), "L", false) == 0)
                    {
                        HvyOrLgt = "L"; // LIGHT
                    }
                    else if (Operators.CompareString(Strings.Left(ShpNameID, 1), "H", false) == 0)
                    {
                        HvyOrLgt = "H"; // HEAVY
                    }
                }
            }

            bool functionReturnValue = default;
            return functionReturnValue;
        }

        /// <summary>
        /// The bar is built first, and the line weight information is loaded after it for the given
        /// location and output type.
        /// </summary>
        public void SetupStraightBar2(int StraightBarLength, string StraightBarLengthDsp, string LocID, OutputType OutputType)
        {
            SetupStraightBar(StraightBarLength, StraightBarLengthDsp);

            // gets line weight values, removes need for 'GetShapeInfo()' to run more than one query.
            GetLineWeightInfo(LocID, OutputType);
        }


        /// <summary>
        /// Appends a single straight leg A and does not clear any existing components. Its start is
        /// at (-150,0) and its end at (150,0), so the drawn length is always 300 units.
        /// StraightBarLength is stored only in Length. The Dim coordinate (0,1) is added last.
        /// </summary>
        public void SetupStraightBar(int StraightBarLength, string StraightBarLengthDsp)
        {
            ShapeComponent shpCmp;
            ShapeCoordinate shpCord;

            shpCmp = new ShapeComponent();
            shpCord = new ShapeCoordinate();

            var _with72 = shpCmp;
            _with72.Base = "Z";
            _with72.DimJustifyHorz = "C";
            _with72.DimJustifyVert = "B";
            _with72.DspElem = true;
            _with72.DspElemDim = true;
            _with72.DspElemDimFront = true;
            _with72.ElemType = ShapeModes.Straight;
            _with72.LegName = "A";
            _with72.Length = StraightBarLength;

            var _with73 = shpCord;
            _with73.CoordType = "Stt";
            _with73.LegName = "A";
            _with73.Point.X = -150;
            _with73.Point.Y = 0;
            shpCmp.Coords.Add(shpCord);

            shpCord = new ShapeCoordinate();
            _with73 = shpCord;
            _with73.CoordType = "End";
            _with73.LegName = "A";
            _with73.Point.X = 150;
            _with73.Point.Y = 0;
            shpCmp.Coords.Add(shpCord);

            shpCord = new ShapeCoordinate();
            _with73 = shpCord;
            _with73.CoordType = "Dim";
            _with73.LegName = "A";
            _with73.Point.X = 0;
            _with73.Point.Y = 1;
            shpCmp.Coords.Add(shpCord);
            _with73 = null;


            _with72.OrigCoords = null;
            // OrigCoords is built from Coords only after all three coordinates have been added, so
            // it includes all of them.
            _with72.OrigCoords = new CoordinateCollection(_with72.Coords);
            _with72 = null;

            Components.Add(shpCmp);
        }


        /// <summary>
        /// Creates empty collections, datasets and default points so that no member is null before
        /// any data is loaded.
        /// </summary>
        public Shape()
        {
            m_ShapeDataSet = new ShapeDS();
            m_ShapeNameData = new ShapeDS.tasShapeNameDataTable();
            m_ConnectionString = string.Empty;
            m_ptCamera = new Point(150, 150, 150);
            m_ptLast = new Point();
            m_ShapeHome = new ShapeHome();
            m_Comps = new ComponentCollection();
            m_Rules = new RuleCollection();
            m_TmpComp = new ShapeComponent();
            dsLocBC = new Common.BendClass.DAL.BendClassDS();

            // These will be changed when we have line weight values.
            m_BarLegFactor = 1d;
            m_WitLegFactor = 1d;

            m_FailedValidation = 0;
            m_OvrdOutputResolution = 0;
            {
                // Just to make sure shapenamedata has good dummy data.
                m_ShapeNameData.AddtasShapeNameRow(-1, "", -1, "", -1, "B", "", "", "", 1, 0, "", GRID_SCALE, DateAndTime.Now, "", DateAndTime.Now, "", 0);

            }
            disposedValue = false;

            // Loads in fonts
            LoadFonts();
        }

        /// <summary>
        /// Chains to the default constructor, so every member exists before the connection string
        /// is set and GetShapeInfo loads the shape.
        /// </summary>
        public Shape(string ConnectString, int ShpNameKey) : this()
        {
            ConnectionString = ConnectString;
            GetShapeInfo(ShpNameKey);
        }


        /// <summary>
        /// Copies the template's header values field by field, then builds new home, component and
        /// rule containers from the template's. Camera and HomePoint are copied into this shape's
        /// existing points and are not replaced.
        /// </summary>
        public void Copy(Shape ShapeName)
        {
            // Copy from the given _Shape object into self

            Shape tpl_Shape = ShapeName;

            // Now it's time to go find all of our values.
            m_ConnectionString = tpl_Shape.ConnectionString;
            ShpNameKey = tpl_Shape.ShpNameKey;
            ShpNameID = tpl_Shape.ShpNameID;
            BldgCodeKey = tpl_Shape.BldgCodeKey;
            CompanyID = tpl_Shape.CompanyID;
            JobKey = tpl_Shape.JobKey;
            ShpTypeID = tpl_Shape.ShpTypeID;
            FieldMsg = tpl_Shape.FieldMsg;
            ShopMsg = tpl_Shape.ShopMsg;
            ShpDesc = tpl_Shape.ShpDesc;
            Generic = tpl_Shape.Generic;
            Vary = tpl_Shape.Vary;
            IsOnTheFly = tpl_Shape.IsOnTheFly;
            PreventOnTheFlyLegs = tpl_Shape.PreventOnTheFlyLegs;
            HvyOrLgt = tpl_Shape.HvyOrLgt;
            GridScale = tpl_Shape.GridScale;
            Created = tpl_Shape.Created;
            CreatedBy = tpl_Shape.CreatedBy;
            Modified = tpl_Shape.Modified;
            ModifiedBy = tpl_Shape.ModifiedBy;
            LeftEndPrepKey = tpl_Shape.LeftEndPrepKey;
            RightEndPrepKey = tpl_Shape.RightEndPrepKey;


            m_BarSizeData = tpl_Shape.m_BarSizeData;

            // The home data is copied only for shapes that are not on-the-fly; an on-the-fly shape
            // keeps its current m_ShapeHome.
            if (Conversions.ToBoolean(IsOnTheFly) == false)
            {
                m_ShapeHome = new ShapeHome(tpl_Shape.Home);
            }

            HomePoint.Copy(tpl_Shape.HomePoint);
            Camera.Copy(tpl_Shape.Camera);
            m_Comps = new ComponentCollection(tpl_Shape.Components);
            m_Rules = new RuleCollection(tpl_Shape.Rules);
            tpl_Shape = null;
        }


    }
}

/*
 * Draws individual shape components onto a ShapeGraphics surface and extracts ordered point lists
 * and leg rules from the shape. DrawComponent and EraseComponent each build a fresh ShapeGraphics
 * from the shape's LastPoint, Camera and HomePoint plus the caller's device context, size and
 * scale. They pick a colour and pass a copy of the component to DrawSpecificComponent, which
 * chooses what to draw from the component's element type and the plane. GetOrderedPointList and
 * GetExactOrderedPointList first restore the original coordinates and, if asked, rescale the
 * shape, so calling them changes the shape's coordinate state before the legs are read. The two
 * interface methods convert an integer point between the surface's fourth-quadrant and
 * centre-origin coordinate systems.
 */
using Microsoft.VisualBasic;
using welvaLix.PC.Shape.Graphics;
using welvaLix.PC.MiscFunctions;
using welvaLix.PC.Common;
using welvaLix.PC.Shape.Collections;
using welvaLix.PC.Shape.DAL;
using Convert = welvaLix.PC.MiscFunctions.Convert;
using System;
using System.Linq;
namespace welvaLix.PC.Shape
{
	public partial class Shape : _Shape, IShapeCreateModify, IDisposable
	{
        /// <summary>
        /// Draws one component in two phases. First it derives two widths: a bar width from
        /// PenWidth and m_BarLegFactor, and a witness width of about a third of PenWidth scaled by
        /// m_WitLegFactor. If the component carries simple elements, only those are drawn and the
        /// method returns. Otherwise it branches on ElemType, then draws the start and end preps,
        /// an optional leader and the leg-name label. PenWidth is a value parameter, so reassigning
        /// it below never reaches the caller.
        /// </summary>
        private void DrawSpecificComponent(string sPlane, ShapeComponent oComp, int Color, ShapeGraphics oDraw, bool bHideLegName, bool bHideWitness,
                DrawModeTypes DrawMode = DrawModeTypes.FullPictureLegNamesUnRefined, 
                int PenWidth = 3, bool AdjustPointsForAcuteAngleBending = true)
        {

            Rect oRect = default(Rect);
            int iPenWidth;
            iPenWidth = PenWidth; //make a copy of PenWidth
            Point startPt;
            Point endPt;
            int WitWidth = 0;
            startPt = new Point(0, 0, 0);
            endPt = new Point(0, 0, 0);
            Point offset = new Point(0, 0, 0);
            WitWidth = iPenWidth;
            // Witness width is a third of the unscaled pen width, rounded with Math.Round's
            // default to-even rule: 3 gives 1, 5 gives 1.67 and so 2, and 1 gives 0.33 and so 0,
            // which the next line lifts to 1. The checked cast throws OverflowException instead of
            // wrapping.
            WitWidth = checked((int)Math.Round(Math.Round((double)WitWidth/3)));
            if (WitWidth <= 0) WitWidth = 1;
            // Each factor is applied only when positive; zero or negative leaves that width
            // unchanged. For example, a pen width of 3 with a factor of 1.5 gives 4.5, which
            // rounds to even as 4. The witness width was already taken from the unscaled pen
            // width, so the two factors act independently.
            if (m_BarLegFactor > 0)
            {
                iPenWidth = checked((int)Math.Round(Math.Round(iPenWidth * m_BarLegFactor)));
            }

            if (m_WitLegFactor > 0)
            {
                WitWidth = checked((int)Math.Round(Math.Round(WitWidth * m_WitLegFactor)));
            }

            // A factor below 1 can round a width down to 0, so both widths are clamped to at least
            // 1 again after scaling.
            if (iPenWidth <= 0) iPenWidth = 1;
            if (WitWidth <= 0) WitWidth = 1;

            // For an empty array, UBound (-1) is below LBound (0), so an empty element list falls
            // through to the ElemType drawing exactly as null does.
            if (oComp.SimpleElements != null && Information.UBound(oComp.SimpleElements, 1) >= Information.LBound(oComp.SimpleElements, 1))
            {
                for (int idx = 0; idx < oComp.SimpleElements.Length; idx++)
                {
                    SimpleElement el = oComp.SimpleElements[idx];
                    switch (el.ElemType)
                    {
                        case SimpleElemType.Line:
                            // Only bar-leg lines use the scaled bar width; every other line style
                            // is drawn with the witness width.
                            if (el.LineStyle == SimpleElemLineStyle.BarLeg)
                            {
                                PenWidth = iPenWidth;
                                oDraw.DrawLine(el.Pt1.X, el.Pt1.Y, el.Pt2.X, el.Pt2.Y, Color, PenWidth, "");
                            }
                            else
                            {

                                startPt.Copy(el.Pt1);
                                endPt.Copy(el.Pt2);
                                switch (el.LineStyle)
                                {
                                    // For a witness extension, the offset starts as end minus
                                    // start, so it points along the line, and goes through
                                    // ScaleToLength with the dimension arrow size. Because the
                                    // same offset is added to both ends, the line moves along its
                                    // own direction and its length does not change.
                                    case SimpleElemLineStyle.WitnessExtension:
                                        offset.Copy(endPt);
                                        offset.Minus(startPt);
                                        offset.ScaleToLength(oDraw.DimensionArrowSize());
                                        startPt.Plus(offset);
                                        endPt.Plus(offset);
                                        break;
                                }
                                PenWidth = WitWidth;
                                oDraw.DrawLine(startPt.X, startPt.Y, endPt.X, endPt.Y, Color, PenWidth, "");

                            }
                            break;

                        case SimpleElemType.Text:
                            // DrawTextSimple takes its flags by ref, and C# only allows variables
                            // there, so the literal true and false values are held in locals.
                            bool bTrueArg = true;
                            bool bFalseArg = false;
                            oDraw.DrawTextSimple(ref el.Str, ref el.IsCritical, el.Pt1.X, el.Pt1.Y, ref el.DimJustifyHorz, ref el.DimJustifyVert, ref Color, ref bTrueArg, ref bFalseArg, ref oRect);
                            break;
                    }
                }
                // Components drawn from simple elements skip all the ElemType drawing, end preps,
                // leader and leg name that follow.
                return;
            }

            // Element types not listed here draw no geometry, but they still reach the end preps,
            // leader and label below.
            switch (oComp.ElemType)
            {
                case ShapeModes.Straight:
                case ShapeModes.Slope:
                case ShapeModes.FreeFormSlope:
                case ShapeModes.GraphicOnly:
                    Point s;
                    Point e;
                    
                    s = new Point(oComp.Coords.GetStart());
                    e = new Point(oComp.Coords.GetEnd());

                    // The acute-angle adjustment runs only for Straight and Slope, not for
                    // FreeFormSlope or GraphicOnly. It receives s and e by ref, so it can move the
                    // endpoints before the line is drawn.
                    if (AdjustPointsForAcuteAngleBending
                        && (oComp.ElemType == ShapeModes.Straight || oComp.ElemType == ShapeModes.Slope))
                    {

                        AdjustStartAndEndPointsForAcuteAngleBending(oComp, sPlane, ref s, ref e, oDraw, Color, DrawMode, iPenWidth);
                    }

                    oDraw.DrawLine(s.X, s.Y, e.X, e.Y, Color, iPenWidth, "");
                    s = null; e = null;
                    break;
                case ShapeModes.EndPrep:
                    // WitWidth is passed by ref, so any change made here carries into the end-prep
                    // and leader drawing later in this method.
                    oDraw.DrawEndPrep(oComp, sPlane, Color, ref WitWidth);
                    break;
                case ShapeModes.Hook90:
                    s = new Point(oComp.Coords.GetStart());
                    e = new Point(oComp.Coords.GetEnd());
                    oDraw.DrawLine(s.X, s.Y, e.X, e.Y, Color, iPenWidth, "");
                    s = null; e = null;
                    break;
                case ShapeModes.Hook180:
                    ShapeComponent comp180 = oComp;
                    // Hook180 and Hook135 make identical calls and do not pass ElemType. Anything
                    // that tells the two hooks apart has to come from the component's own data,
                    // such as DwgArcAngle.
                    oDraw.DrawHook135Or180(comp180.Coords.GetCenter(), comp180.Coords.GetStart(), comp180.Coords.GetEnd(),
                        comp180.Coords.GetStart2(), comp180.Coords.GetEnd2(), comp180.DwgArcAngle, comp180.DwgArcRadius,
                        comp180.Direction, comp180.WitnessPlane, sPlane, Color, iPenWidth, true);
                    comp180 = null;
                    break;
                case ShapeModes.Hook135:
                    ShapeComponent comp135 = oComp;
                    oDraw.DrawHook135Or180(comp135.Coords.GetCenter(), comp135.Coords.GetStart(), comp135.Coords.GetEnd(),
                        comp135.Coords.GetStart2(), comp135.Coords.GetEnd2(), comp135.DwgArcAngle, comp135.DwgArcRadius,
                        comp135.Direction, comp135.WitnessPlane, sPlane, Color, iPenWidth, true);
                    comp135 = null;
                    break;
                case ShapeModes.UBar:
                    // For a UBar, the plane decides which coordinates become screen axes. XY uses
                    // X and Y, XZ uses X and Z, YZ uses Z across and Y up, and ISO uses the iso
                    // helpers. Any other plane draws nothing. In each case the drawing order is
                    // leg Start2 to Start, then the arc from Start to End around Center, then leg
                    // End to End2.
                    switch (sPlane)
                    {
                        case "XY":
                            var uBarXY = oComp;
                            oDraw.DrawLine(uBarXY.Coords.GetStart2().X, uBarXY.Coords.GetStart2().Y, uBarXY.Coords.GetStart().X, uBarXY.Coords.GetStart().Y, Color, iPenWidth, "");
                            // When the center equals the end, the arc is degenerate. Only the
                            // first leg is drawn, and both the arc and the second leg are skipped.
                            if (uBarXY.Coords.GetCenter().Equals(uBarXY.Coords.GetEnd()))
                            {
                                //Bad shape...don't draw
                            }
                            else
                            {
                                oDraw.DrawRadius(uBarXY.Coords.GetCenter(), uBarXY.Coords.GetStart(), uBarXY.Coords.GetEnd(),
                                    uBarXY.DwgArcAngle, uBarXY.DwgArcRadius, uBarXY.Direction, Color, iPenWidth, uBarXY.WitnessPlane,
                                    sPlane, true);
                                oDraw.DrawLine(uBarXY.Coords.GetEnd().X, uBarXY.Coords.GetEnd().Y, uBarXY.Coords.GetEnd2().X,
                                    uBarXY.Coords.GetEnd2().Y, Color, iPenWidth, "");
                            }
                            uBarXY = null;
                            break;
                        case "XZ":
                            var uBarXZ = oComp;
                            oDraw.DrawLine(uBarXZ.Coords.GetStart2().X, uBarXZ.Coords.GetStart2().Z, uBarXZ.Coords.GetStart().X,
                                uBarXZ.Coords.GetStart().Z, Color, iPenWidth, "");
                            if (uBarXZ.Coords.GetCenter().Equals(uBarXZ.Coords.GetEnd()))
                            {
                                //Bad shape...don't draw
                            }
                            else
                            {
                                oDraw.DrawRadius(uBarXZ.Coords.GetCenter(), uBarXZ.Coords.GetStart(), uBarXZ.Coords.GetEnd(),
                                    uBarXZ.DwgArcAngle, uBarXZ.DwgArcRadius, uBarXZ.Direction, Color, iPenWidth, uBarXZ.WitnessPlane,
                                    sPlane, true);
                                oDraw.DrawLine(uBarXZ.Coords.GetEnd().X, uBarXZ.Coords.GetEnd().Z, uBarXZ.Coords.GetEnd2().X,
                                    uBarXZ.Coords.GetEnd2().Z, Color, iPenWidth, "");
                            }
                            uBarXZ = null;
                            break;
                        case "YZ":
                            var uBarYZ = oComp;
                            oDraw.DrawLine(uBarYZ.Coords.GetStart2().Z, uBarYZ.Coords.GetStart2().Y, uBarYZ.Coords.GetStart().Z,
                                uBarYZ.Coords.GetStart().Y, Color, iPenWidth, "");
                            if (uBarYZ.Coords.GetCenter().Equals(uBarYZ.Coords.GetEnd()))
                            {
                                //Bad shape..don't draw
                            }
                            else
                            {
                                oDraw.DrawRadius(uBarYZ.Coords.GetCenter(), uBarYZ.Coords.GetStart(), uBarYZ.Coords.GetEnd(),
                                    uBarYZ.DwgArcAngle, uBarYZ.DwgArcRadius, uBarYZ.Direction, Color, iPenWidth,
                                    uBarYZ.WitnessPlane, sPlane, true);
                                oDraw.DrawLine(uBarYZ.Coords.GetEnd().Z, uBarYZ.Coords.GetEnd().Y, uBarYZ.Coords.GetEnd2().Z,
                                    uBarYZ.Coords.GetEnd2().Y, Color, iPenWidth, "");
                            }
                            uBarYZ = null;
                            break;
                        case "ISO":
                            var uBarIso = oComp;
                            oDraw.DrawIsoLine(uBarIso.Coords.GetStart2(), uBarIso.Coords.GetStart(), Color, iPenWidth, false);
                            if (uBarIso.Coords.GetCenter().Equals(uBarIso.Coords.GetEnd()))
                            {
                                //Bad shape...don't draw
                            }
                            else
                            {
                                oDraw.DrawIsoRadius(uBarIso.Coords.GetCenter(), uBarIso.Coords.GetStart(), uBarIso.Coords.GetEnd(),
                                    uBarIso.DwgArcAngle, uBarIso.DwgArcRadius, uBarIso.Direction, uBarIso.WitnessPlane,
                                    Color, iPenWidth, false);
                                oDraw.DrawIsoLine(uBarIso.Coords.GetEnd(), uBarIso.Coords.GetEnd2(), Color, iPenWidth, false);
                            }
                            uBarIso = null;
                            break;
                    }

                    break;
                case ShapeModes.Spiral:
                    // Both spiral kinds share the XY drawing and differ only in their SR/SL side
                    // views. Any other plane draws nothing for a spiral.
                    switch (sPlane)
                    {
                        case "XY":
                            DrawCommonSpiral(oComp, Color, oDraw, ref iPenWidth);
                            break;
                        case "SR":
                        case "SL":
                            DrawRoundSpiralSideView(sPlane, oComp, Color, oDraw, ref iPenWidth);
                            break;
                    }
                    break;
                case ShapeModes.RectangularSpiral:
                    switch (sPlane)
                    {
                        case "XY":
                            DrawCommonSpiral(oComp, Color, oDraw, ref iPenWidth);
                            break;
                        case "SR":
                        case "SL":
                            DrawRectSpiralSideView(sPlane, oComp, Color, oDraw, ref iPenWidth);
                            break;
                    }
                    break;
                case ShapeModes.FreeFormIn:
                    // Free-form end markers are skipped when ShpTypeID is "TP". The In and Out
                    // calls differ only in their fourth argument.
                    if (ShpTypeID != "TP")
                        oDraw.DrawFFLine(oComp.Coords.GetStart(), Color, iPenWidth, false, true);
                    break;
                case ShapeModes.FreeFormOut:
                    if (ShpTypeID != "TP")
                        oDraw.DrawFFLine(oComp.Coords.GetStart(), Color, iPenWidth, true, true);
                    break;
                case ShapeModes.Radius:
                    // DrawRadiusWrapper takes every argument by ref. ShpTypeID is therefore passed
                    // through a local and written back afterwards, and oComp, Color, iPenWidth and
                    // sPlane may carry the wrapper's changes into the rest of this method.
                    string shapeTypeId = ShpTypeID;
                    bool bRadiusArg = true;
                    oDraw.DrawRadiusWrapper(ref shapeTypeId, ref oComp, ref Color, ref iPenWidth, ref sPlane, ref bRadiusArg);
                    ShpTypeID = shapeTypeId;
                    break;
                case ShapeModes.Witness:
                    // Witness and DiagWitness share the same call. Every witness case, including
                    // WitnessNoLeg's text-only drawing, is suppressed by bHideWitness.
                    if (!bHideWitness)
                        oDraw.DrawWitness(oComp, Color, WitWidth, sPlane);
                    break;
                case ShapeModes.DiagWitness:
                    if (!bHideWitness)
                        oDraw.DrawWitness(oComp, Color, WitWidth, sPlane);
                    break;
                case ShapeModes.ArcedWitness:
                    if (!bHideWitness)
                        oDraw.DrawArcedWitness(ref oComp, Color, WitWidth, sPlane);
                    break;
                case ShapeModes.RadiusWitness:
                    if (!bHideWitness)
                        oDraw.DrawRadiusWitness(oComp, Color, WitWidth, sPlane);
                    break;
                case ShapeModes.FreeFormText:
                    oDraw.DrawTxt(oComp, Color, sPlane, true, false, ref oRect);
                    break;
                case ShapeModes.WitnessNoLeg:
                    if (!bHideWitness)
                        oDraw.DrawTxt(oComp, Color, sPlane, true, false, ref oRect);
                    break;
                case ShapeModes.T3:
                    oDraw.DrawT3(oComp.Coords.GetCenter(), oComp.Coords.GetStart(), oComp.Coords.GetEnd(), oComp.Coords.GetCenter2(), oComp.Coords.GetStart2(), oComp.Coords.GetEnd2(), oComp.DwgArcAngle, oComp.DwgArcRadius, oComp.Direction, Color, iPenWidth, oComp.WitnessPlane, sPlane, true);
                    break;
            }

            // Both end preps are drawn for every element type, start ("S") first and end ("E")
            // second, at the witness width. sEnd is a local because it is passed by ref.
            string sEnd = "S";
            DrawNewEndPrep(ref oComp, ref sEnd, ref oDraw, ref Color, ref WitWidth);
            sEnd = "E";
            DrawNewEndPrep(ref oComp, ref sEnd, ref oDraw, ref Color, ref WitWidth);

            // The leader line from Ldr2 to Ldr3 always uses X and Y at width 1, whatever the
            // plane.
            if (oComp.HasLeader&& !bHideLegName)
            {
                oDraw.Draw2PWit(oComp, Color, WitWidth, sPlane);
                oDraw.DrawLine(oComp.Coords.GetLdr2().X, oComp.Coords.GetLdr2().Y, oComp.Coords.GetLdr3().X, oComp.Coords.GetLdr3().Y, Color, 1, "");
            }

            // The label is drawn when the first character of LegName sorts at or after "A" by
            // ordinal order and is not "W". So "B", "Z" and lowercase "a" are drawn, but "W..." is
            // not. "1" sorts before "A" and is not drawn either, and an empty name gives "" from
            // Strings.Left, so it gets no label.
            if( String.Compare(Strings.Left(oComp.LegName, 1), "A", StringComparison.Ordinal) >= 0
                && String.Compare(Strings.Left(oComp.LegName, 1), "W", StringComparison.Ordinal) != 0
                && !bHideLegName)
                oDraw.DrawTxt(oComp, Color, sPlane, true, false, ref oRect);
        }

		/// <summary>
		/// Gets the number of OOS points in the shape
		/// </summary>
		private int GetPointCount()
		{
			// Counts, over components with positive Length, each coordinate whose type is Stt,
			// St2, End, En2, Cen or Cn2; other coordinate types are ignored. For example, a
			// component whose coords are Stt, Cen and End adds 3.
			int functionReturnValue = 0;
			foreach (ShapeComponent oComp in Components)
			{
				if (oComp.Length > 0)
				{
					foreach (ShapeCoordinate oCoord in oComp.Coords)
					{
						switch (oCoord.CoordType)
						{
							case "Stt":
							case "St2":
							case "End":
							case "En2":
							case "Cen":
							case "Cn2":
								functionReturnValue++;
								break;
						}
					}
				}
			}
			return functionReturnValue;
		}

		/// <summary>
		/// Builds the leg points in drawing order and adds to radCenters the pl index of each arc
		/// center. With doScale, it returns an empty list when no Straight or Slope leg was seen,
		/// because bStraight only becomes false on such a leg.
		/// </summary>
		public PointCollection GetOrderedPointList(ref IntegerCollection radCenters, bool doScale)
		{
			PointCollection pl = new PointCollection();
			Collections.ComponentCollection rcLegs = new Collections.ComponentCollection();
			bool bZeroLength = false;
			bool bStraight = true;

			RestoreOriginalCoordinates();
			if (doScale)
			{

				ScaleShape();
			}

			radCenters = new IntegerCollection();
			Collections.ComponentCollection rcWitnesses = null;
			ParseComponentsToLegsAndWitnesses(ref rcLegs, ref rcWitnesses);

			foreach (ShapeComponent oComp in rcLegs)
			{
				// bZeroLength is never reset, so once a leg has Base "Z", every later hook leg
				// uses its zero-length branch.
				if (oComp.Base == "Z")
					bZeroLength = true;

				// When scaling, legs with zero or negative length are skipped; without scaling,
				// every leg is included.
				if (doScale == false || oComp.Length > 0)
				{
					string modeId = oComp.ElemType;
					// A Hook90 leg adds Start and End until a zero-length base has been seen;
					// after that it adds only End.
					if (modeId == ShapeModes.Hook90)
					{
						if (bZeroLength == false)
							pl.Add(new Point(oComp.Coords.GetStart()));
						pl.Add(new Point(oComp.Coords.GetEnd()));
					}
                    else if (modeId == ShapeModes.Hook135 || modeId == ShapeModes.Hook180)
                    {
                        // In the normal case, hook points are added in reverse: End2, End, Center,
                        // Start. Starting from an empty list, End2 is at 0 and End at 1;
                        // radCenters receives 2, Center is at 2 and Start at 3. After a
                        // zero-length base, the order is Center, End, End2.
                        if (bZeroLength == false)
                        {
                            pl.Add(new Point(oComp.Coords.GetEnd2()));
                            pl.Add(new Point(oComp.Coords.GetEnd()));
                            radCenters.Add(pl.Count());
                            pl.Add(new Point(oComp.Coords.GetCenter()));
                            pl.Add(new Point(oComp.Coords.GetStart()));
                        }
                        else
                        {
                            radCenters.Add(pl.Count());
                            pl.Add(new Point(oComp.Coords.GetCenter()));
                            pl.Add(new Point(oComp.Coords.GetEnd()));
                            pl.Add(new Point(oComp.Coords.GetEnd2()));
                        }
                    }
					else if (modeId == ShapeModes.Radius)
					{
						// Radius, Straight, Slope and T3 add their Start only when the list is
						// empty, so each later leg continues from the previous end. For example, a
						// Straight leg followed by a Radius leg gives Start 0 and End 1;
						// radCenters receives 2, Center is at 2 and End at 3.
						if (pl.Count() == 0)
							pl.Add(new Point(oComp.Coords.GetStart()));
						radCenters.Add(pl.Count());
						pl.Add(new Point(oComp.Coords.GetCenter()));
						pl.Add(new Point(oComp.Coords.GetEnd()));
					}
                    else if (modeId == ShapeModes.Straight || modeId == ShapeModes.Slope)
                    {
						bStraight = false;
						if (pl.Count() == 0)
							pl.Add(new Point(oComp.Coords.GetStart()));
						pl.Add(new Point(oComp.Coords.GetEnd()));
					}
					else if (modeId == ShapeModes.T3)
					{
						if (pl.Count() == 0)
							pl.Add(new Point(oComp.Coords.GetStart()));
						// A T3 leg records two centers: Center is followed by End, and Center2 is
						// followed by End2.
						radCenters.Add(pl.Count());
                        pl.Add(new Point(oComp.Coords.GetCenter()));
						pl.Add(new Point(oComp.Coords.GetEnd()));
						radCenters.Add(pl.Count());
						pl.Add(new Point(oComp.Coords.GetCenter2()));
						pl.Add(new Point(oComp.Coords.GetEnd2()));

					}
					else if (modeId == ShapeModes.UBar)
					{
						// When a UBar is the first leg, its list begins at Start2, then Start.
						// Center's index goes into radCenters, followed by End and End2.
						if (pl.Count() == 0)
							pl.Add(new Point(oComp.Coords.GetStart2()));
						pl.Add(new Point(oComp.Coords.GetStart()));
						radCenters.Add(pl.Count());
						pl.Add(new Point(oComp.Coords.GetCenter()));
						pl.Add(new Point(oComp.Coords.GetEnd()));
						pl.Add(new Point(oComp.Coords.GetEnd2()));
					}
					else if (modeId == ShapeModes.Spiral)
					{
						//Do not include spiral points in list of points to validate...spirals do not get validated.
						continue;
					}
					else if (modeId == ShapeModes.RectangularSpiral)
					{
						//Do not include spiral points in list of points to validate...spirals do not get validated.
						continue;
					}
				}
			}

			// The shape stays scaled or restored as set above, even when this returns an empty
			// collection.
			if (doScale && bStraight)
				return new PointCollection();
			else
				return pl;
		}

        /// <summary>
        /// Adds exactly two points per leg, Start then End, whatever the leg type. For each leg
        /// with Base "Z", radCenters receives the leg's index in rcLegs, not a point index. When
        /// scaling, a "Z" leg with non-positive length aborts the whole call with an empty list.
        /// </summary>
        public PointCollection GetExactOrderedPointList(ref IntegerCollection radCenters, bool doScale)
		{
			PointCollection pl = new PointCollection();
			Collections.ComponentCollection rcLegs = new Collections.ComponentCollection();

			RestoreOriginalCoordinates();
			if (doScale)
			{

				ScaleShape();
			}

			radCenters = new IntegerCollection();
			Collections.ComponentCollection rcWitnesses = null;
			ParseComponentsToLegsAndWitnesses(ref rcLegs, ref rcWitnesses);

			foreach (ShapeComponent myComp in rcLegs)
			{
				if (myComp.Base == "Z")
				{
					radCenters.Add(rcLegs.IndexOf(myComp));
					if (doScale && myComp.Length <= 0)
					{
						return new PointCollection();
					}
				}
				pl.Add(new Point(myComp.Coords.GetStart()));
				pl.Add(new Point(myComp.Coords.GetEnd()));
			}
			return pl;
		}

        /// <summary>
        /// Normalizes LegName through vTStr and returns null, not an empty collection, when the
        /// result is empty. Otherwise it collects each rule whose LegName matches exactly and
        /// case-sensitively; with no matches, the returned collection is empty.
        /// </summary>
        public RuleCollection GetLegRules(string LegName)
        {
            int i;
            RuleCollection myRuleCol = new RuleCollection();
            LegName = welvaLix.PC.Framework.Utilities.vTStr(LegName);

            if (string.Compare(LegName, "", StringComparison.Ordinal) == 0)
                return null;

            // With no rules, loopTo is -1 and the loop body never runs.
            var loopTo = checked(Rules.Count() - 1);
            for (i = 0; i <= loopTo; i++)
            {
                ShapeRule myRule = Rules[i];

                if (String.Compare(myRule.LegName, LegName, StringComparison.Ordinal) == 0)
                {
                    myRuleCol.Add(myRule);
                }
            }
            return myRuleCol;
        }

        public void EraseComponent(ShapeComponent oComp, ref int intContext, int intWidth, int intHeight, int DwgScale, string sPlane)
        {
            int Color;

            var oDraw = new ShapeGraphics();
            ShapeComponent myComp = new ShapeComponent();
            oDraw.LastPoint = LastPoint;
            oDraw.Camera = Camera;
            oDraw.HomePoint = HomePoint;
            oDraw.DeviceContext = intContext;
            oDraw.Width = intWidth;
            oDraw.Height = intHeight;
            oDraw.GridScale = DwgScale;
            oDraw.Plane = sPlane;

            // Erasing redraws the component in white at the default width of 3 with the
            // acute-angle adjustment on.
            Color = oDraw.GetColor("WHITE");

            oDraw.CreateAndSelectFont(m_LargeFont, 0);

            // The Get2DPoint calls below take their points from the copy, not from the caller's
            // oComp.
            myComp.Copy(oComp);


            Point pt = myComp.Coords.GetStart();
            oDraw.Get2DPoint(ref pt, sPlane);
            pt = myComp.Coords.GetCenter();
            oDraw.Get2DPoint(ref pt, sPlane);
            pt = myComp.Coords.GetEnd();
            oDraw.Get2DPoint(ref pt, sPlane);

            // Passing false for both hide flags draws every witness, leader and leg name.
            DrawSpecificComponent(sPlane, myComp, Color, oDraw, false, false);

            myComp = null;
            // The font selected before drawing is deleted only after DrawSpecificComponent
            // returns, so text drawing runs with it selected.
            oDraw.DeleteFont();
            oDraw = null;
        }

        public void EraseTmpComponent(ref int intContext, int intWidth, int intHeight, int DwgScale, string sPlane)
        {
            // Erases the shape's TmpComp using the same setup as EraseComponent.
            EraseComponent(TmpComp, ref intContext, intWidth, intHeight, DwgScale, sPlane);
        }

        public void DrawComponent(ShapeComponent oComp, ref int intContext, int intWidth, int intHeight, int DwgScale, string sPlane)
        {

            int Color;
            var oDraw = new ShapeGraphics();
            ShapeComponent myComp = new ShapeComponent();

            // Display is set on the caller's component, not on the copy, so this change outlasts
            // the call.
            oComp.Display = oComp.LegName;

            oDraw.LastPoint = LastPoint;
            oDraw.Camera = Camera;
            oDraw.HomePoint = HomePoint;
            oDraw.DeviceContext = intContext;
            oDraw.Width = intWidth;
            oDraw.Height = intHeight;
            oDraw.GridScale = DwgScale;
            oDraw.Plane = sPlane;

            Color = oDraw.GetColor("BLACK");
            // The initial black is always overwritten. Witness types draw in gray and every other
            // type in black.
            if (ShapeModes.IsWitnessType(oComp.ElemType))
            {
                Color = oDraw.GetColor("GRAY");
			}
			else
			{
                Color = oDraw.GetColor("BLACK");
            }

            oDraw.CreateAndSelectFont(m_LargeFont, 0);

            myComp.Copy(oComp);


            Point pt = myComp.Coords.GetStart();
            oDraw.Get2DPoint(ref pt, sPlane);
            pt = myComp.Coords.GetCenter();
            oDraw.Get2DPoint(ref pt, sPlane);
            pt = myComp.Coords.GetEnd();
            oDraw.Get2DPoint(ref pt, sPlane);

            DrawSpecificComponent(sPlane, myComp, Color, oDraw, false, false);

            myComp = null;
            oDraw.DeleteFont();
            oDraw = null;

        }

        public void DrawTmpComponent(ref int intContext, int intWidth, int intHeight, int DwgScale, string sPlane)
        {
            // Draws the shape's TmpComp using the same setup as DrawComponent.
            DrawComponent(TmpComp, ref intContext, intWidth, intHeight, DwgScale, sPlane);
        }

        void IShapeCreateModify.Convert4thQuadPtToCenterOriginPt(ref int intContext, int intWidth, int intHeight, int DwgScale,
            string sPlane, ref int iX, ref int iY)
        {
            double X;
            double Y;
            var oDraw = new ShapeGraphics();

            oDraw.DeviceContext = intContext;
            oDraw.Height = intHeight;
            oDraw.Width = intWidth;
			oDraw.GridScale = DwgScale;
            X = iX;
            Y = iY;

            // The integer point is widened to double, converted by the graphics object, then
            // rounded back through SymArith and Math.Round. The checked cast throws
            // OverflowException for results outside the int range.
            oDraw.Convert4thQuatPtToCenterOriginPt(ref X, ref Y);
            iX = checked((int)Math.Round(Convert.SymArith(X, 1)));
            iY = checked((int)Math.Round(Convert.SymArith(Y, 1)));
        }

        void IShapeCreateModify.ConvertCenterOriginPtTo4thQuadPt(ref int intContext, int intWidth, int intHeight, int DwgScale,
            string sPlane, ref int iX, ref int iY)
        {
            double X;
            double Y;
            ShapeGraphics oDraw = new ShapeGraphics();

            oDraw.DeviceContext = intContext;
            oDraw.Height = intHeight;
            oDraw.Width = intWidth;
			oDraw.GridScale = DwgScale;
            X = iX;
            Y = iY;

            // This is the reverse conversion of Convert4thQuadPtToCenterOriginPt. It uses the same
            // device context, size and scale setup and the same rounding back to int.
            oDraw.ConvertCenterOriginPtTo4thQuatPt(ref X, ref Y);
            iX = checked((int)Math.Round(Convert.SymArith(X, 1)));
            iY = checked((int)Math.Round(Convert.SymArith(Y, 1)));
        }

	}
}

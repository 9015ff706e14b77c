/*
 * Turns a shape's 3-D leg points into a flat picture, draws it, and finds the leg, witness or text
 * under a pointer position. Points pass through To2D, which picks two axes by plane code or, for
 * ISO, projects through Camera, into centre-origin coordinates with Y up. ToScreen then maps them
 * to device pixels using Width and Height. Each low-level drawing call opens and disposes its own
 * GDI+ surface. Arcs are chains of straight steps from Arc3D, shared by drawing, hit testing and
 * element export. The font stored by CreateAndSelectFont sizes the text boxes that hit testing
 * reads through DrawTxt.
 */
using System;
using System.Drawing;
using Microsoft.VisualBasic;
using welvaLix.PC.Shape.Collections;

namespace welvaLix.PC.Shape.Graphics
{
    /// <summary>
    /// Drawing primitives of a shape picture. Shape points are in pixels with the origin at the
    /// centre of the picture and Y upwards; a plane code (XY, XZ, YZ, SL, SR, ISO) picks the two
    /// axes that are drawn. Drawing goes through GDI+ on the device context handed in; with no
    /// device context only the geometry (angles, arcs, witness points, text boxes) is worked out.
    /// </summary>
    public class ShapeGraphics
    {
        /// <summary>
        /// How many drawing units a point may lie from a segment and still count as on it. FFIO
        /// markers use twice this, a box of ±8.
        /// </summary>
        private const int HitTolerance = 4;
        /// <summary>
        /// Edge length of the orientation cube drawn by DrawIsoCube.
        /// </summary>
        private const int IsoCubeSize = 30;

        private Bounds m_Bounds;
        private ShapeLegFont m_Font;
        private int m_Resolution;

        public int DeviceContext { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int GridScale { get; set; }
        public string Plane { get; set; } = "XY";
        public int TopLeftX { get; set; }
        public int TopLeftY { get; set; }
        /// <summary>
        /// Default view point. Equal components give alpha = 45° and beta = atan2(150, 212.13) ≈
        /// 35.26°, which is a classic isometric view.
        /// </summary>
        public Point Camera { get; set; } = new Point(150, 150, 150);
        public Point LastPoint { get; set; } = new Point();
        public Point HomePoint { get; set; } = new Point();

        /// <summary>The bounds of the picture; reading it hands back a copy.</summary>
        public Bounds BoundingCube
        {
            get { return m_Bounds; }
            set { m_Bounds = value; }
        }

        /// <summary>
        /// These write straight into m_Bounds. The getter hands back a copy, so changing a field
        /// through BoundingCube would not reach the stored bounds.
        /// </summary>
        public int setMinX { set { m_Bounds.minX = value; } }
        public int setMaxX { set { m_Bounds.maxX = value; } }
        public int setMinY { set { m_Bounds.minY = value; } }
        public int setMaxY { set { m_Bounds.maxY = value; } }
        public int setMinZ { set { m_Bounds.minZ = value; } }
        public int setMaxZ { set { m_Bounds.maxZ = value; } }

        /// <summary>One unit of horizontal spacing: the grid scale, or 36 when none is set.</summary>
        public double HorizontalUnit => GridScale > 0 ? GridScale : 36;

        /// <summary>
        /// A quarter of the horizontal unit, but at least 4. With no grid it is 36/4 = 9; a grid
        /// scale of 8 gives 2, which is raised to 4.
        /// </summary>
        public double DimensionArrowSize() => Math.Max(4, HorizontalUnit / 4);

        /// <summary>The angle in radians of the direction (x, y).</summary>
        public static double Atan(double x, double y) => Math.Atan2(y, x);

        #region Geometry

        /// <summary>Horizontal and vertical drawing axes of a 3-D point in a plane.</summary>
        private void To2D(Point p, string plane, out double h, out double v)
        {
            // The plane code is matched case-insensitively. YZ, SL and SR draw Z across and Y up.
            // Any unknown code, XY included, draws X and Y.
            switch (Strings.UCase(plane))
            {
                case "XZ": h = p.X; v = p.Z; break;
                case "YZ":
                case "SL":
                case "SR": h = p.Z; v = p.Y; break;
                case "ISO":
                case "IS":
                    // The projection writes into its argument, so it works on a copy and p keeps
                    // its 3-D values.
                    var q = new Point(p);
                    Project3DPointOntoXYPlane(ref q);
                    h = q.X; v = q.Y; break;
                default: h = p.X; v = p.Y; break;
            }
        }

        /// <summary>Replaces a 3-D point by its drawing position in the plane (Z becomes 0).</summary>
        public void Get2DPoint(ref Point pt, string plane)
        {
            // A null point is left as it is.
            if (pt == null)
                return;
            double h, v;
            To2D(pt, plane, out h, out v);
            pt.X = h;
            pt.Y = v;
            pt.Z = 0;
        }

        public void InitializeTransformationMatrix(Point camera)
        {
            // Point is a reference type, so a copy keeps later changes to the caller's point from
            // moving the view.
            Camera = new Point(camera);
        }

        /// <summary>Parallel projection of a point as seen from the camera towards the origin.</summary>
        public void Project3DPointOntoXYPlane(ref Point pt)
        {
            Point cam = Camera ?? new Point(150, 150, 150);
            // alpha is the camera's bearing in the XY plane, and beta its elevation above that
            // plane.
            double alpha = Atan(cam.X, cam.Y);
            double beta = Atan(Math.Sqrt(cam.X * cam.X + cam.Y * cam.Y), cam.Z);
            double x = pt.X, y = pt.Y, z = pt.Z;
            // Example with the default camera: (30,0,0) goes to (-21.21, -12.25), and (0,0,30)
            // goes to (0, 24.49).
            pt.X = -x * Math.Sin(alpha) + y * Math.Cos(alpha);
            pt.Y = -x * Math.Sin(beta) * Math.Cos(alpha) - y * Math.Sin(beta) * Math.Sin(alpha) + z * Math.Cos(beta);
            pt.Z = 0;
        }

        /// <summary>The eight corners of the orientation cube, in 3-D.</summary>
        public void GetISOCubePoints(ref Point[] pts)
        {
            // Bit 0 of the index gives X, bit 1 gives Y and bit 2 gives Z. Index 5 (binary 101) is
            // (30,0,30).
            pts = new Point[8];
            for (int i = 0; i < 8; i++)
                pts[i] = new Point((i & 1) * IsoCubeSize, ((i >> 1) & 1) * IsoCubeSize, ((i >> 2) & 1) * IsoCubeSize);
        }

        /// <summary>
        /// The direction of p2 seen from p1 in the plane, in whole degrees 0 to 359, turning the
        /// same way as Point.Rotate.
        /// </summary>
        public int GetAngle(Point p1, Point p2, string plane)
        {
            double dx = p2.X - p1.X, dy = p2.Y - p1.Y, dz = p2.Z - p1.Z;
            double a;
            switch (Strings.UCase(plane))
            {
                // XZ measures from +X towards -Z. YZ, SL and SR measure from +Y towards +Z.
                case "XZ": a = Math.Atan2(-dz, dx); break;
                case "YZ":
                case "SL":
                case "SR": a = Math.Atan2(dz, dy); break;
                default: a = Math.Atan2(dy, dx); break;
            }
            // Math.Round rounds exact halves to the even neighbour.
            int deg = (int)Math.Round(a * 180.0 / Math.PI);
            // In C#, % keeps the dividend's sign, so 360 is added and the remainder taken again.
            // Example: (0,0) to (0,-10) in XY gives -90, which becomes 270.
            return ((deg % 360) + 360) % 360;
        }

        /// <summary>+1 for a counter-clockwise turn, -1 for clockwise, 0 for a straight direction.</summary>
        public int GetDirectionAngleMultiplier(DirectionConstants direction)
        {
            switch (direction)
            {
                case DirectionConstants.CounterClockwise: return 1;
                case DirectionConstants.Clockwise: return -1;
                default: return 0;
            }
        }

        /// <summary>
        /// The angle at the corner the two legs share, from leg1 to leg2 counter-clockwise, 0 to
        /// 360: below 180 where the bar turns clockwise from leg1 into leg2, above where it turns
        /// counter-clockwise, 180 where it runs straight on.
        /// </summary>
        public int GetAngleBetweenLegs(ShapeComponent leg1, ShapeComponent leg2, ComponentCollection legs, string plane)
        {
            Point s1 = leg1.Coords.GetStart(), e1 = leg1.Coords.GetEnd();
            Point s2 = leg2.Coords.GetStart(), e2 = leg2.Coords.GetEnd();
            // The default assumes leg1's end meets leg2's start. It is also used when no shared
            // corner is found.
            Point corner = e1, far1 = s1, far2 = e2;
            if (Same(s1, s2)) { corner = s1; far1 = e1; far2 = e2; }
            else if (Same(s1, e2)) { corner = s1; far1 = e1; far2 = s2; }
            else if (Same(e1, e2)) { corner = e1; far1 = s1; far2 = s2; }
            // Example: leg1 runs from (0,0) to (10,0) and leg2 from (10,0) to (10,10). The corner
            // is (10,0), far1 is at 180° and far2 at 90°. So 90 - 180 = -90, which wraps to 270, a
            // counter-clockwise turn.
            int a = GetAngle(corner, far2, plane) - GetAngle(corner, far1, plane);
            return ((a % 360) + 360) % 360;
        }

        /// <summary>
        /// Coordinates within 0.001 on each axis count as the same corner.
        /// </summary>
        private static bool Same(Point a, Point b) =>
            Math.Abs(a.X - b.X) < 0.001 && Math.Abs(a.Y - b.Y) < 0.001 && Math.Abs(a.Z - b.Z) < 0.001;

        /// <summary>
        /// Points along an arc from Start about Center, sweeping the angle in the direction given,
        /// as drawing positions in the plane (index 0 is the start).
        /// </summary>
        public SimplePoint[] GetRadiusPoints(Point center, Point start, Point end, int angle, double radius, DirectionConstants direction, string plane, bool isIso)
        {
            Point[] arc = Arc3D(center, start, angle, direction, plane);
            var pts = new SimplePoint[arc.Length];
            for (int i = 0; i < arc.Length; i++)
            {
                // isIso changes only how each arc point is projected. The arc itself is still
                // rotated in the plane given.
                To2D(arc[i], isIso ? "ISO" : plane, out pts[i].X, out pts[i].Y);
            }
            return pts;
        }

        private Point[] Arc3D(Point center, Point start, int angle, DirectionConstants direction, string plane)
        {
            string rotPlane = Strings.UCase(plane);
            // SL, SR, ISO and unknown codes all rotate in XY.
            if (rotPlane != "XZ" && rotPlane != "YZ")
                rotPlane = "XY";
            // One step per 10 degrees, by integer division, and at least one step. Example: 95°
            // gives 9 steps of 10.56°; 5° gives 1 step; 0° gives two equal points.
            int steps = Math.Max(1, Math.Abs(angle) / 10);
            // Clockwise negates the step, so the same angle sweeps the other way.
            double step = (double)angle / steps * (direction == DirectionConstants.Clockwise ? -1 : 1);
            var pts = new Point[steps + 1];
            for (int i = 0; i <= steps; i++)
            {
                var p = new Point(start);
                // Each point is moved so the centre is the origin, rotated by i steps, and moved
                // back. Point 0 is the start itself.
                p.Minus(center);
                p.Rotate(step * i, rotPlane);
                p.Plus(center);
                pts[i] = p;
            }
            return pts;
        }

        /// <summary>A radius leg as bar-leg lines in 3-D, one per arc step.</summary>
        public SimpleElement[] Convert3DRadiusToSimpleElements(ref ShapeComponent comp, SimpleElemLineStyle style)
        {
            Point[] arc = Arc3D(comp.Coords.GetCenter(), comp.Coords.GetStart(), comp.DwgArcAngle, comp.Direction, comp.Plane(this));
            // One line per pair of neighbouring arc points, so there is always at least one.
            var elems = new SimpleElement[arc.Length - 1];
            for (int i = 0; i < elems.Length; i++)
            {
                elems[i].ElemType = SimpleElemType.Line;
                elems[i].Pt1 = arc[i];
                elems[i].Pt2 = arc[i + 1];
                elems[i].Str = "";
                elems[i].DimJustifyHorz = "";
                elems[i].DimJustifyVert = "";
                elems[i].LineStyle = style;
            }
            return elems;
        }

        /// <summary>
        /// The points of a witness dimension: extension lines 0-1 and 2-3, the dimension line
        /// 4-7 and its arrow ends 5 and 6. The dimension line passes through the leg's dimension
        /// point, or lies offset from the leg when it has none.
        /// </summary>
        public PointCollection GetWitnessPoints(ShapeComponent comp, double offset)
        {
            Point s = new Point(comp.Coords.GetStart()), e = new Point(comp.Coords.GetEnd());
            Point dim = comp.Coords.GetDim(comp.Plane(this));
            var along = new Point(e);
            along.Minus(s);
            var perp = new Point(dim);
            perp.Minus(s);
            // Only the part of (dim - start) square to the leg is kept. Example: start (0,0), end
            // (10,0) and dim (4,6) give t = 40/100 = 0.4, so perp becomes (0,6), and the dimension
            // line runs from (0,6) to (10,6).
            double len = along.Magnitude();
            if (len > 0)
            {
                // Take away the part of (dim - start) that runs along the leg.
                double t = (perp.X * along.X + perp.Y * along.Y + perp.Z * along.Z) / (len * len);
                perp.X -= along.X * t; perp.Y -= along.Y * t; perp.Z -= along.Z * t;
            }
            // When the dimension point lies on the leg's line, perp is zero. The leg direction
            // turned 90° in the plane, scaled to offset, is used instead. With a zero-length leg,
            // perp stays as dim - start.
            if (perp.Magnitude() == 0 && len > 0)
            {
                perp.Copy(along);
                perp.Rotate(90, comp.Plane(this));
                perp.ScaleToLength(offset);
            }
            var s1 = new Point(s); s1.Plus(perp);
            var e1 = new Point(e); e1.Plus(perp);
            var col = new PointCollection();
            // Point is a reference type, so each entry is its own object and moving one does not
            // move another.
            col.Add(s); col.Add(new Point(s1)); col.Add(e); col.Add(new Point(e1));
            col.Add(new Point(s1)); col.Add(new Point(s1)); col.Add(new Point(e1)); col.Add(new Point(e1));
            return col;
        }

        /// <summary>The two strokes (0-1 and 2-3) of an arrow head at ToPt, pointing away from FromPt.</summary>
        public PointCollection GetDimensionLineArrowPoints(ref Point FromPt, ref Point ToPt, ref string Plane, ref string Arrows)
        {
            var col = new PointCollection();
            string rotPlane = Strings.UCase(Plane);
            if (rotPlane != "XZ" && rotPlane != "YZ")
                rotPlane = "XY";
            // The vector from FromPt to ToPt is scaled to the arrow size and turned nearly back on
            // itself by ±150°. Example: from (0,0) to (10,0) with size 9, the strokes end near
            // (2.2, 4.5) and (2.2, -4.5).
            foreach (int turn in new[] { 150, -150 })
            {
                var back = new Point(ToPt);
                back.Minus(FromPt);
                // With equal points, back stays zero, and both strokes shrink to ToPt.
                if (back.Magnitude() > 0)
                    back.ScaleToLength(DimensionArrowSize());
                back.Rotate(turn, rotPlane);
                back.Plus(ToPt);
                col.Add(new Point(ToPt));
                col.Add(back);
            }
            return col;
        }

        /// <summary>A spiral seen from above: a full circle about its centre.</summary>
        public PointCollection GetCommonSpiralPoints(ShapeComponent comp)
        {
            var col = new PointCollection();
            Point center = comp.Coords.GetCenter();
            Point start = comp.Coords.GetStart();
            // When the start sits on the centre, a start DwgArcRadius along +X is used so the
            // circle has a size.
            if (Same(center, start))
                start = new Point(center.X + comp.DwgArcRadius, center.Y, center.Z);
            // A full turn in 36 steps gives 37 points, and the last coincides with the first.
            foreach (Point p in Arc3D(center, start, 360, comp.Direction, "XY"))
                col.Add(p);
            return col;
        }

        public void Convert4thQuatPtToCenterOriginPt(ref double X, ref double Y)
        {
            // Device pixels (origin top-left, Y down) to centre origin with Y up. Example: with
            // Width 200 and Height 100, (0,0) becomes (-100,50).
            X = X - Width / 2.0;
            Y = Height / 2.0 - Y;
        }

        public void ConvertCenterOriginPtTo4thQuatPt(ref double X, ref double Y)
        {
            X = X + Width / 2.0;
            // The inverse of the conversion above. ToScreen does the same for drawing.
            Y = Height / 2.0 - Y;
        }

        #endregion

        #region Hit tests

        public bool PointIsOnLine(Point stPt, Point endPt, Point pt, string plane)
        {
            double x1, y1, x2, y2, px, py;
            // All three points are brought into the same plane first, so the test works in drawing
            // units.
            To2D(stPt, plane, out x1, out y1);
            To2D(endPt, plane, out x2, out y2);
            To2D(pt, plane, out px, out py);
            return DistanceToSegment(px, py, x1, y1, x2, y2) <= HitTolerance;
        }

        private bool PointIsOnArc(Point center, Point start, int angle, DirectionConstants direction, Point pt, string plane)
        {
            // The point counts as on the arc when it is near any of its straight steps.
            Point[] arc = Arc3D(center, start, angle, direction, plane);
            for (int i = 0; i < arc.Length - 1; i++)
                if (PointIsOnLine(arc[i], arc[i + 1], pt, plane))
                    return true;
            return false;
        }

        private static int SweepOf(Point center, Point start, Point end, DirectionConstants direction)
        {
            // Only X and Y are read, whatever the plane.
            double a1 = Math.Atan2(start.Y - center.Y, start.X - center.X);
            double a2 = Math.Atan2(end.Y - center.Y, end.X - center.X);
            double d = (a2 - a1) * 180.0 / Math.PI * (direction == DirectionConstants.Clockwise ? -1 : 1);
            d = ((d % 360) + 360) % 360;
            // Equal start and end angles give 360, a full circle. Example: centre at the origin,
            // start (10,0) and end (0,10) give 90 counter-clockwise; clockwise, -90 wraps to 270.
            return (int)Math.Round(d == 0 ? 360 : d);
        }

        public bool PointIsOnRadius(Point CenterPt, Point StartPt, Point EndPt, double DwgArcRadius, DirectionConstants Direction, Point pt, string WitnessPlane, string plane)
        {
            // The sweep is worked out from the start and end points, not taken from the leg's
            // stored angle.
            return PointIsOnArc(CenterPt, StartPt, SweepOf(CenterPt, StartPt, EndPt, Direction), Direction, pt, plane);
        }

        public bool PointIsOnHook135Or180(Point CenterPt, Point StartPt, Point EndPt, Point StartPt2, Point EndPt2, double DwgArcRadius, DirectionConstants Direction, Point pt, string WitnessPlane, string plane)
        {
            // A hook is its arc plus the straight tail from EndPt to EndPt2.
            return PointIsOnRadius(CenterPt, StartPt, EndPt, DwgArcRadius, Direction, pt, WitnessPlane, plane)
                || PointIsOnLine(EndPt, EndPt2, pt, plane);
        }

        public bool PointIsOnT3(Point CenterPt, Point StartPt, Point EndPt, Point CenterPt2, Point StartPt2, Point EndPt2, double DwgArcRadius, DirectionConstants Direction, Point pt, string WitnessPlane, string plane)
        {
            // Two arcs, joined by the line from the first arc's end to the second's start.
            return PointIsOnRadius(CenterPt, StartPt, EndPt, DwgArcRadius, Direction, pt, WitnessPlane, plane)
                || PointIsOnRadius(CenterPt2, StartPt2, EndPt2, DwgArcRadius, Direction, pt, WitnessPlane, plane)
                || PointIsOnLine(EndPt, StartPt2, pt, plane);
        }

        public bool PointIsOnUBar(Point CenterPt, Point StartPt, Point StartPt2, Point EndPt, Point EndPt2, double DwgArcRadius, DirectionConstants Direction, Point pt, string WitnessPlane, string plane)
        {
            // Lead-in line, then the arc, then the tail.
            return PointIsOnLine(StartPt2, StartPt, pt, plane)
                || PointIsOnRadius(CenterPt, StartPt, EndPt, DwgArcRadius, Direction, pt, WitnessPlane, plane)
                || PointIsOnLine(EndPt, EndPt2, pt, plane);
        }

        public bool PointIsOnFFIOBar(Point StartPt, Point pt)
        {
            // A square test on X and Y only, ±8 around the start.
            return Math.Abs(StartPt.X - pt.X) <= 2 * HitTolerance && Math.Abs(StartPt.Y - pt.Y) <= 2 * HitTolerance;
        }

        /// <summary>
        /// The name of the leg under the point, with flags telling whether its bar, its witness
        /// or its text was hit; "" when nothing is hit.
        /// </summary>
        public string HighLightLeg(ComponentCollection Components, RuleCollection Rules, string plane, Point pt, ref bool bHighLightLeg, ref bool bHighLightWitness, ref bool bHighLightText)
        {
            // Each flag is cleared first, so the caller sees only the part hit on this call.
            bHighLightLeg = false;
            bHighLightWitness = false;
            bHighLightText = false;
            // This leaves the Plane property set to the tested plane after the call.
            Plane = plane;
            foreach (ShapeComponent comp in Components)
            {
                var rect = new Rect();
                // DrawTxt with draw off only fills rect. Text is tested before the bar for each
                // leg, and the first leg in collection order that is hit wins.
                DrawTxt(comp, 0, plane, false, true, ref rect);
                // Top lies above Bottom because Y points up. A box with no width is skipped.
                if (pt.X >= rect.Left && pt.X <= rect.Right && pt.Y <= rect.Top && pt.Y >= rect.Bottom && rect.Right > rect.Left)
                {
                    bHighLightText = true;
                    return comp.LegName;
                }
                bool hit;
                if (ShapeModes.IsWitnessType(comp.ElemType))
                {
                    // Only the two extension lines and the dimension line are tested, not the
                    // arrow heads.
                    PointCollection w = GetWitnessPoints(comp, HorizontalUnit);
                    hit = PointIsOnLine(w[0], w[1], pt, plane) || PointIsOnLine(w[2], w[3], pt, plane) || PointIsOnLine(w[4], w[7], pt, plane);
                    // Only the flag for the branch taken is set. The other flags stay false.
                    bHighLightWitness = hit;
                }
                else if (comp.ElemType == ShapeModes.Radius)
                {
                    hit = PointIsOnRadius(comp.Coords.GetCenter(), comp.Coords.GetStart(), comp.Coords.GetEnd(), comp.DwgArcRadius, comp.Direction, pt, comp.WitnessPlane, plane);
                    bHighLightLeg = hit;
                }
                else
                {
                    hit = PointIsOnLine(comp.Coords.GetStart(), comp.Coords.GetEnd(), pt, plane);
                    bHighLightLeg = hit;
                }
                if (hit)
                    return comp.LegName;
            }
            // An empty string means nothing was hit.
            return "";
        }

        private static double DistanceToSegment(double px, double py, double x1, double y1, double x2, double y2)
        {
            double dx = x2 - x1, dy = y2 - y1;
            double len2 = dx * dx + dy * dy;
            // t is the projection of the point on the segment, clamped to 0–1. A zero-length
            // segment measures to its start. Example: segment (0,0)–(10,0) and point (15,3) give t
            // = 1, so the distance is √34 ≈ 5.83, which is not a hit.
            double t = len2 == 0 ? 0 : Math.Max(0, Math.Min(1, ((px - x1) * dx + (py - y1) * dy) / len2));
            double cx = x1 + t * dx - px, cy = y1 + t * dy - py;
            return Math.Sqrt(cx * cx + cy * cy);
        }

        #endregion

        #region Drawing

        /// <summary>A Win32 colour value (0x00BBGGRR) for a colour name.</summary>
        public int GetColor(string name)
        {
            // The name is lowered and then given proper case, so "RED" becomes "Red". Names the
            // Color table does not know turn into black. Red comes out as 255 in the 0x00BBGGRR
            // form.
            Color c = Color.FromName(Strings.StrConv(Strings.LCase(name), VbStrConv.ProperCase));
            if (!c.IsKnownColor)
                c = Color.Black;
            return ColorTranslator.ToWin32(c);
        }

        public void CreateAndSelectFont(ShapeLegFont font, int resolution)
        {
            // Only stored here. DrawTextSimple builds a GDI+ font from these values on each call.
            m_Font = font;
            m_Resolution = resolution;
        }

        public void DeleteFont()
        {
            m_Font = default(ShapeLegFont);
        }

        /// <summary>
        /// The device context comes as a 32-bit integer, which can only hold a handle in a 32-bit
        /// process; in a 64-bit process nothing is drawn on it.
        /// </summary>
        private System.Drawing.Graphics OpenSurface()
        {
            // Each caller disposes the surface it gets, so nothing set on one surface carries over
            // to the next call.
            return DeviceContext == 0 || IntPtr.Size != 4 ? null : System.Drawing.Graphics.FromHdc(new IntPtr(DeviceContext));
        }

        private PointF ToScreen(double x, double y) =>
            new PointF((float)(x + Width / 2.0), (float)(Height / 2.0 - y));

        private void Lines(int color, int penWidth, params double[] xy)
        {
            using (var g = OpenSurface())
            {
                if (g == null)
                    return;
                using (var pen = new Pen(ColorTranslator.FromWin32(color), Math.Max(1, penWidth)))
                {
                    // The numbers are read as x,y pairs, with a segment from each pair to the
                    // next. Fewer than four numbers draw nothing. The pen is at least 1 wide.
                    for (int i = 0; i + 3 < xy.Length; i += 2)
                        g.DrawLine(pen, ToScreen(xy[i], xy[i + 1]), ToScreen(xy[i + 2], xy[i + 3]));
                }
            }
        }

        private void Line3D(Point p1, Point p2, string plane, int color, int penWidth)
        {
            double x1, y1, x2, y2;
            To2D(p1, plane, out x1, out y1);
            To2D(p2, plane, out x2, out y2);
            Lines(color, penWidth, x1, y1, x2, y2);
        }

        public void Clear()
        {
            using (var g = OpenSurface())
                g?.Clear(Color.White);
        }

        public void DrawGrid(GridType gridType)
        {
            // No grid type, or a scale of 0 or less, draws nothing.
            if (gridType == GridType.None || GridScale <= 0)
                return;
            using (var g = OpenSurface())
            {
                if (g == null)
                    return;
                // Marks go in device pixels from the top-left corner, at every GridScale step,
                // edges included. Example: Width 100 with a scale of 25 gives columns at 0, 25,
                // 50, 75 and 100.
                for (int x = 0; x <= Width; x += GridScale)
                    for (int y = 0; y <= Height; y += GridScale)
                    {
                        if (gridType == GridType.Points)
                            g.FillRectangle(Brushes.Gray, x, y, 1, 1);
                        else
                        {
                            // A small cross, 5 pixels each way, at each grid node.
                            g.DrawLine(Pens.LightGray, x - 2, y, x + 2, y);
                            g.DrawLine(Pens.LightGray, x, y - 2, x, y + 2);
                        }
                    }
            }
        }

        /// <summary>Marks the whole picture: a red cross where the shape failed validation.</summary>
        public void DrawShapeArea(bool failed)
        {
            if (!failed)
                return;
            int red = GetColor("RED");
            // The two diagonals from corner to corner, in centre-origin units.
            Lines(red, 1, -Width / 2.0, Height / 2.0, Width / 2.0, -Height / 2.0);
            Lines(red, 1, -Width / 2.0, -Height / 2.0, Width / 2.0, Height / 2.0);
        }

        public void DrawIsoCube(int topLeftX, int topLeftY)
        {
            Point[] pts = null;
            GetISOCubePoints(ref pts);
            int gray = GetColor("GRAY");
            // Each corner is joined to the corner that differs by one unset bit. Each bit pairs 4
            // corners, so the cube gets 3 × 4 = 12 edges, each drawn once.
            for (int i = 0; i < 8; i++)
                for (int bit = 1; bit < 8; bit <<= 1)
                    if ((i & bit) == 0)
                        DrawIsoLine(pts[i], pts[i | bit], gray, 1, false);
        }

        public void DrawLine(double x1, double y1, double x2, double y2, int color, int penWidth, string plane)
        {
            // The coordinates are taken as already flat and centre-origin.
            Lines(color, penWidth, x1, y1, x2, y2);
        }

        public void DrawIsoLine(Point p1, Point p2, int color, int penWidth, bool dashed)
        {
            Line3D(p1, p2, "ISO", color, penWidth);
        }

        public void DrawRadius(Point center, Point start, Point end, int angle, double radius, DirectionConstants direction, int color, int penWidth, string witnessPlane, string plane, bool solid)
        {
            SimplePoint[] pts = GetRadiusPoints(center, start, end, angle, radius, direction, plane, false);
            for (int i = 0; i < pts.Length - 1; i++)
                Lines(color, penWidth, pts[i].X, pts[i].Y, pts[i + 1].X, pts[i + 1].Y);
        }

        public void DrawIsoRadius(Point center, Point start, Point end, int angle, double radius, DirectionConstants direction, string witnessPlane, int color, int penWidth, bool dashed)
        {
            // The arc is rotated in the witness plane, and each chord is then projected through
            // the camera.
            Point[] arc = Arc3D(center, start, angle, direction, witnessPlane);
            for (int i = 0; i < arc.Length - 1; i++)
                DrawIsoLine(arc[i], arc[i + 1], color, penWidth, dashed);
        }

        public void DrawHook135Or180(Point center, Point start, Point end, Point start2, Point end2, int angle, double radius, DirectionConstants direction, string witnessPlane, string plane, int color, int penWidth, bool solid)
        {
            DrawRadius(center, start, end, angle, radius, direction, color, penWidth, witnessPlane, plane, solid);
            Line3D(end, end2, plane, color, penWidth);
        }

        public void DrawT3(Point center, Point start, Point end, Point center2, Point start2, Point end2, int angle, double radius, DirectionConstants direction, int color, int penWidth, string witnessPlane, string plane, bool solid)
        {
            DrawRadius(center, start, end, angle, radius, direction, color, penWidth, witnessPlane, plane, solid);
            Line3D(end, start2, plane, color, penWidth);
            DrawRadius(center2, start2, end2, angle, radius, direction, color, penWidth, witnessPlane, plane, solid);
        }

        public void DrawRadiusWrapper(ref string shpTypeID, ref ShapeComponent comp, ref int color, ref int penWidth, ref string plane, ref bool solid)
        {
            // Only the exact code ISO, in any case, takes the projected arc. Other codes, IS
            // included, take the plane drawing.
            if (Strings.UCase(plane) == "ISO")
                DrawIsoRadius(comp.Coords.GetCenter(), comp.Coords.GetStart(), comp.Coords.GetEnd(), comp.DwgArcAngle, comp.DwgArcRadius, comp.Direction, comp.Plane(this), color, penWidth, !solid);
            else
                DrawRadius(comp.Coords.GetCenter(), comp.Coords.GetStart(), comp.Coords.GetEnd(), comp.DwgArcAngle, comp.DwgArcRadius, comp.Direction, color, penWidth, comp.WitnessPlane, plane, solid);
        }

        /// <summary>A free-form in/out marker: a short bar across the start, with a tick on the out side.</summary>
        public void DrawFFLine(Point pt, int color, int penWidth, bool isOut, bool solid)
        {
            // Example with no grid: u = 9, so the bar is 18 tall and the tick 9 long. pt's X and Y
            // are used directly, with no plane mapping.
            double u = DimensionArrowSize();
            Lines(color, penWidth, pt.X, pt.Y - u, pt.X, pt.Y + u);
            Lines(color, penWidth, pt.X, pt.Y, pt.X + (isOut ? u : -u), pt.Y);
        }

        public void DrawEndPrep(ShapeComponent comp, string plane, int color, ref int witWidth)
        {
            // The line is at least one unit wide.
            Line3D(comp.Coords.GetStart(), comp.Coords.GetEnd(), plane, color, Math.Max(1, witWidth));
        }

        public void DrawWitness(ShapeComponent comp, int color, int witWidth, string plane)
        {
            PointCollection w = GetWitnessPoints(comp, HorizontalUnit);
            Line3D(w[0], w[1], plane, color, witWidth);
            Line3D(w[2], w[3], plane, color, witWidth);
            Line3D(w[4], w[7], plane, color, witWidth);
            // Both heads sit on the dimension line's ends and point outwards: the first at w[5],
            // away from w[6], and the second at w[6].
            DrawArrow(w[6], w[5], plane, color, witWidth, comp.Arrows);
            DrawArrow(w[5], w[6], plane, color, witWidth, comp.Arrows);
        }

        private void DrawArrow(Point from, Point to, string plane, int color, int width, string arrows)
        {
            PointCollection a = GetDimensionLineArrowPoints(ref from, ref to, ref plane, ref arrows);
            Line3D(a[0], a[1], plane, color, width);
            Line3D(a[2], a[3], plane, color, width);
        }

        public void DrawArcedWitness(ref ShapeComponent comp, int color, int witWidth, string plane)
        {
            DrawRadius(comp.Coords.GetCenter(), comp.Coords.GetStart(), comp.Coords.GetEnd(), comp.DwgArcAngle, comp.DwgArcRadius, comp.Direction, color, witWidth, comp.WitnessPlane, plane, true);
        }

        public void DrawRadiusWitness(ShapeComponent comp, int color, int witWidth, string plane)
        {
            Point center = comp.Coords.GetCenter(), dim = comp.Coords.GetDim(plane);
            Line3D(center, dim, plane, color, witWidth);
            // Line from the centre to the dimension point, with its head at the dimension point.
            DrawArrow(center, dim, plane, color, witWidth, comp.Arrows);
        }

        public void Draw2PWit(ShapeComponent comp, int color, int witWidth, string plane)
        {
            Point l1 = comp.Coords.GetLdr1(), l2 = comp.Coords.GetLdr2();
            Line3D(l2, l1, plane, color, witWidth);
            // Leader from Ldr2 to Ldr1, with its head at Ldr1.
            DrawArrow(l2, l1, plane, color, witWidth, comp.Arrows);
        }

        /// <summary>The leg's display text at its dimension point.</summary>
        public void DrawTxt(ShapeComponent comp, int color, string plane, bool draw, bool getRect, ref Rect rect)
        {
            double h, v;
            To2D(comp.Coords.GetDim(plane), plane, out h, out v);
            // Text is centred both ways on the dimension point. A null Display measures as empty
            // text.
            string text = comp.Display ?? "";
            string justH = "C", justV = "C";
            bool critical = false;
            DrawTextSimple(ref text, ref critical, h, v, ref justH, ref justV, ref color, ref draw, ref getRect, ref rect);
        }

        /// <summary>
        /// Text at (x, y), justified by the first letter of justH (L, C, R) and justV (T, C, B).
        /// The box it takes is returned in rect (Top above Bottom); it is drawn when draw is set.
        /// </summary>
        public void DrawTextSimple(ref string text, ref bool critical, double x, double y, ref string justH, ref string justV, ref int color, ref bool draw, ref bool getRect, ref Rect rect)
        {
            // With no size or name set, the text is Arial at 10 pixels. It is bold when the font
            // is bold or the text is critical.
            float size = m_Font.Size > 0 ? m_Font.Size : 10;
            string name = string.IsNullOrEmpty(m_Font.Name) ? "Arial" : m_Font.Name;
            using (var font = new Font(name, size, m_Font.Bold != 0 || critical ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Pixel))
            using (var g = OpenSurface())
            {
                // With no surface, the box is estimated at 0.6 × size per character by size high.
                // Example: "12" at size 10 gives 12 × 10.
                SizeF box = g != null ? g.MeasureString(text ?? "", font) : new SizeF(size * 0.6f * Strings.Len(text), size);
                double left = x, top = y;
                // R puts the right edge at x, L puts the left edge at x, and anything else centres
                // the text.
                switch (Strings.UCase(Strings.Left(justH ?? "", 1)))
                {
                    case "R": left = x - box.Width; break;
                    case "L": break;
                    default: left = x - box.Width / 2; break;
                }
                switch (Strings.UCase(Strings.Left(justV ?? "", 1)))
                {
                    // Y points up, so B puts the bottom at y and sets top to y + height.
                    case "B": top = y + box.Height; break;
                    case "T": break;
                    default: top = y + box.Height / 2; break;
                }
                // Each edge is rounded outwards. Example: "12" centred at (100,50) with no surface
                // gives Left 94, Right 106, Top 55 and Bottom 45.
                rect.Left = (int)Math.Floor(left);
                rect.Right = (int)Math.Ceiling(left + box.Width);
                rect.Top = (int)Math.Ceiling(top);
                rect.Bottom = (int)Math.Floor(top - box.Height);
                // The text is drawn only when asked, when a surface is open, and when there is
                // text.
                if (draw && g != null && !string.IsNullOrEmpty(text))
                {
                    using (var brush = new SolidBrush(ColorTranslator.FromWin32(color)))
                        g.DrawString(text, font, brush, ToScreen(left, top));
                }
            }
        }

        #endregion
    }
}

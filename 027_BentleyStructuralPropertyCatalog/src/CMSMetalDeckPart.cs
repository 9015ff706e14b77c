using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Bentley.Structural.PropertyCatalog.Calc;
namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// A deck part holds its outline in two forms. The construction boundary is a list of points or
    /// a single sine curve, and it feeds HiResBoundaryPoints and GetGeometry. The idealized
    /// segments are nodes joined by thickness segments, and they feed the segmented region methods.
    /// The two forms are built and read on their own paths.
    /// </summary>
    [ComVisible(false)]
    /// <summary>
    /// This object represents a metal deck part - It has a list of geometry from which its boundary is constructed
    /// The boundary can be a polyline, a sincurve or a circle
    /// This class also has a List of all the idealized segments of which the metal deck geometry is made up
    /// </summary>
    public class CMSMetalDeckPart
    {
        /// <summary>
        /// The model that created this part. It is set once in the constructor and never read in
        /// this file.
        /// </summary>
        private CMSMetalDeckModel _owner = null;
        private string _ID = String.Empty;
        private List<CMSConstructionGeom> _ConstructionBoundary = new List<CMSConstructionGeom>();
        /// <summary>
        /// Both segment collections stay null until the first AddSegmentPoint or AddSegment call.
        /// Code that walks them must not run before the segmented geometry has been added.
        /// </summary>
        private List<SpcSegmentNode> _segmentNodes = null;
        private LinkedList<SpcSegment> _segments = null;
        //PointList, coordinate axes - assumes centroid of part is origin
        private SpcPointList _profilePoints = new SpcPointList();


        /// <summary>
        /// Set in CreateProfile()
        /// </summary>
        internal double maxX, maxY, minX, minY;
        /// <summary>
        /// Filled by the segmented region boundary methods
        /// </summary>
        SpcPointList regionPoints = null;


        /// <summary>
        /// Each part gets a new GUID as its ID, so two parts never share an ID, even when their
        /// geometry is the same.
        /// </summary>
        internal CMSMetalDeckPart(CMSMetalDeckModel owner)
        {
            _ID = System.Guid.NewGuid().ToString();
            _owner = owner;
        }

        /// <summary>
        /// returns the list of SpcPoints of the profile, created on first access
        /// coordinate axes - assumes centroid of part is origin
        /// </summary>
        public SpcPointList HiResBoundaryPoints
        {
            get
            {
                // The profile is built lazily and cached. An empty list means "not built yet", so
                // every Add... method below clears it to force a rebuild on the next read. A
                // boundary that yields no points is rebuilt on every access.
                if (_profilePoints.Count == 0)
                {
                    CreateProfile();
                }
                return _profilePoints;
            }
        }
        public string ID
        {
            get { return _ID; }
        }


        private List<SpcDimensionLine> _dimensionLines;

        /// <summary>
        /// This stays null until the first AddDimensionLine call. Callers must handle a null list
        /// when no dimension lines were added.
        /// </summary>
        public List<SpcDimensionLine> DimensionLines
        {
            get { return _dimensionLines; }
        }
        #region Profile data Geometry for a metal deck part -- ConstructionBoundary

        public SpcReadOnlyCollection<CMSConstructionGeom> ConstructionBoundary
        {
            // Callers get a read-only view, so boundary items can only be added through the Add...
            // methods. Those methods also invalidate the cached profile.
            get { return SpcReadOnlyCollection<CMSConstructionGeom>.AsReadOnly(_ConstructionBoundary); }
        }

        /// <summary>
        /// Add a SinCurve to the list of profile geometry for this metal deck -- this is a composite element with innerpolygonregion and is used with function BoundaryRegion
        /// This function can be used to add a SinCurve Geometry in the altitude formula based approach. 
        /// </summary>
        /// <param name="name"></param>
        /// <param name="StartX">Start X (with reference to geometry) of the sine curve in [m]</param>
        /// <param name="EndX">End X (with reference to geometry) of the sine curve in [m]</param>
        /// <param name="Amplitude">Amplitude of the Sin curve (Height) in [m]</param>
        /// <param name="WaveLength">Wavelength of the sin curve in [m]</param>
        /// <param name="offsetY">displacement of the sin curve from x axis in [m]</param>
        /// <param name="nDivisions">Number of divisions of the Half Wavelength for adding points (at least 3 points should be there i.e nDivisions >2)</param>
        /// <returns>returns an ID for the ConstructionBoundary added to the metal deck</returns>
        public string AddConstructionSinCurve(string name, double StartX, double EndX, double Amplitude,
       double WaveLength, double offsetY, int nDivisions)
        {
            // Clearing the cached profile here makes the next HiResBoundaryPoints read rebuild it
            // with this curve included. The name argument is not passed on, so the curve gets an
            // empty name.
            if (_profilePoints.Count != 0)
            {
                _profilePoints.Clear();
            }
            // The profile code only samples this curve when it is the only item in the
            // construction boundary. When it is mixed with points, the casts to
            // SpcConstructionPoint in CreateProfile and GetGeometry throw InvalidCastException.
            CMSConstructionSinCurve cSinCurve = new CMSConstructionSinCurve("", StartX, EndX, Amplitude, WaveLength, offsetY, nDivisions);
            _ConstructionBoundary.Add(cSinCurve);
            return cSinCurve.ID;
        }

        /// <summary>
        /// Adds a construction point for the curve boundary of metal deck part geometry. Use this method with arguments (name, x, y) to create a line boundary in peudo-coordinates
        /// </summary>
        /// <param name="name"></param>
        /// <param name="x">x position of the point in [m]</param>
        /// <param name="y">y position of the point in [m]</param>
        /// <returns>returns an ID for the ConstructionBoundary added to the metal deck</returns>
        public string AddBoundaryConstructionPoint(string name, double x, double y)
        {
            // A root radius of 0.0 means the point is emitted as a sharp corner, with no arc.
            return AddBoundaryConstructionPoint(name, x, y, 0.0);
        }

        /// <summary>
        /// Adds a construction point for the curve boundary of metal deck part geometry. Use this method with arguments (name, x, y, rootRadius) to create a cirucular arc boundary with user control on root radius.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="x">x position of the point in [m]</param>
        /// <param name="y">y position of the point in [m]</param>
        /// <param name="rootRadious">rootRadius of the circular arc in [m]</param>
        /// <returns>returns an ID for the ConstructionBoundary added to the metal deck</returns>
        public string AddBoundaryConstructionPoint(string name, double x, double y, double rootRadious)
        {
            // Adding a point after the profile was read drops the cached points, so the outline is
            // regenerated with this point in order.
            if (_profilePoints.Count != 0)
            {
                _profilePoints.Clear();
            }
            SpcConstructionPoint construcPoint = new SpcConstructionPoint(name, x, y, rootRadious);
            _ConstructionBoundary.Add(construcPoint);
            return construcPoint.ID;

        }

        /// <summary>
        /// Adds a construction point for the curve boundary of metal deck part geometry. Use this method with arguments (name, x, y, major, minor) to create an elliptical arc boundary with user control on major and minor axis.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="x">x position of the point in [m]</param>
        /// <param name="y">y position of the point in [m]</param>
        /// <param name="major">Major axis of the elliptical arc in [m]</param>
        /// <param name="minor">Minor axis of the elliptical arc in [m]</param>
        /// <returns>returns an ID for the ConstructionBoundary added to the metal deck</returns>
        public string AddBoundaryConstructionPoint(string name, double x, double y, double major, double minor)
        {
            if (_profilePoints.Count != 0)
            {
                _profilePoints.Clear();
            }
            // This overload describes an elliptical corner. The profile code takes the
            // ParabolicFit path for these points and uses major and minor as the leg lengths cut
            // back from the corner.
            SpcConstructionPoint construcPoint = new SpcConstructionPoint(name, x, y, major, minor);
            _ConstructionBoundary.Add(construcPoint);
            return construcPoint.ID;
        }
        /// <summary>
        /// Adds a construction point for the curve boundary of metal deck part geometry. Use this method with arguments (name, x, y, major, minor, nDivisions) to create an elliptical arc boundary with user control on major and minor axis.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="x">x position of the point in [m]</param>
        /// <param name="y">y position of the point in [m]</param>
        /// <param name="major">Major axis of the elliptical arc in [m]</param>
        /// <param name="minor">Minor axis of the elliptical arc in [m]</param>
        /// <param name="nDivision">Number of divisions used to interpolate the elliptical arc</param>
        /// <returns></returns>
        public string AddBoundaryConstructionPoint(string name, double x, double y, double major, double minor, int nDivision)
        {
            if (_profilePoints.Count != 0)
            {
                _profilePoints.Clear();
            }
            SpcConstructionPoint construcPoint = new SpcConstructionPoint(name, x, y, major, minor, nDivision);
            _ConstructionBoundary.Add(construcPoint);
            return construcPoint.ID;
        }
        #endregion

        #region Dim lines

        /// <summary>
        /// Method to add dimension Lines to this metal deck part
        /// </summary>
        /// <param name="id">ID of the Dimension Line</param>
        /// <param name="dimensionText">Text can be a user defined text or any number string</param>
        /// <param name="x1">StartX point for drawing dimension line</param>
        /// <param name="y1">StartY point for drawing dimension line</param>
        /// <param name="x2">EndX point for drawing dimension line</param>        
        /// <param name="y2">EndY point for drawing dimension line</param>
        /// <param name="StandOff">standoff fot the drawing the dimension line</param>
        /// <returns></returns>
        public bool AddDimensionLine(string id, string dimensionText, double x1, double y1, double x2, double y2, float StandOff)
        {
            try
            {
                // The list is created on the first call. Any exception while building or adding
                // the line is swallowed, and the method returns true either way.
                if (_dimensionLines == null)
                {
                    _dimensionLines = new List<SpcDimensionLine>();
                }
                SpcDimensionLine dimLine = new SpcDimensionLine(id, dimensionText, x1, y1, x2, y2, StandOff);
                _dimensionLines.Add(dimLine);
            }
            catch
            {
            }
            return true;
        }

        /// <summary>
        /// Method to add dimension Lines to this metal deck part
        /// </summary>
        /// <param name="id">ID of the Dimension Line</param>
        /// <param name="dimensionText">Text can be a user defined text or any number string</param>
        /// <param name="x1">StartX point for drawing dimension line</param>
        /// <param name="y1">StartY point for drawing dimension line</param>
        /// <param name="x2">EndX point for drawing dimension line</param>        
        /// <param name="y2">EndY point for drawing dimension line</param>
        /// <param name="StandOff">standoff fot the drawing the dimension line</param>
        /// <param name="endStyle">style of the end point of the dimesnion line</param>
        /// <param name="textPoint">param determining the position of dimension text with respect to the dimesion line</param>
        /// <param name="textDirection">param determining the direction of the dimension text</param>
        /// <param name="drawExtensionLine">flag specifying whether to draw or not the extension line (extension of the standoff)</param>
        /// <returns></returns>
        public bool AddDimensionLine(string id, string dimensionText, double x1, double y1, double x2, double y2, float StandOff, SpcDimLineEndStyle endStyle,
            SpcDimLineTextPoint textPoint, SpcDimLineTextDirection textDirection, bool drawExtensionLine)
        {
            try
            {

                if (_dimensionLines == null)
                {
                    _dimensionLines = new List<SpcDimensionLine>();
                }
                SpcDimensionLine dimLine = new SpcDimensionLine(id, dimensionText, x1, y1, x2, y2, StandOff,
                    endStyle, textPoint, textDirection, drawExtensionLine);
                _dimensionLines.Add(dimLine);
            }
            catch
            {
            }
            return true;
        }
        #endregion


        #region  ConstructionBoundaryGeomeetry Methods
        /// <summary>
        /// This returns the interior angle at p2 between the rays p2-&gt;p1 and p2-&gt;p3, in
        /// radians, in the range [0, pi]. Example: p1=(1,0), p2=(0,0), p3=(0,1) gives a dot product
        /// of 0, so the angle is pi/2. If p1 or p3 coincides with p2, the divisor is zero and the
        /// result is NaN.
        /// </summary>
        double GetAngle(Point2D p1, Point2D p2, Point2D p3)
        {
            // cos(theta) = (a.b) / (mod(a) * mod(b));
            double ax = p1.X - p2.X; double ay = p1.Y - p2.Y;
            double bx = p3.X - p2.X; double by = p3.Y - p2.Y;
            double a_dot_b = ax * bx + ay * by;
            double dAngle = System.Math.Sqrt((System.Math.Pow(ax, 2) + System.Math.Pow(ay, 2))) * System.Math.Sqrt(System.Math.Pow(bx, 2) + System.Math.Pow(by, 2));
            double valToCos = a_dot_b / dAngle;
            double angle = System.Math.Acos(valToCos);
            return angle;
        }

        /// <summary>
        /// This builds an elliptical fillet at pt2 with nPts points. The first point sits `major`
        /// back from pt2 along pt1-&gt;pt2, and the last point sits `minor` along pt2-&gt;pt3. The
        /// inner points come from the ellipse centred where the perpendiculars at those two end
        /// points meet. nPts must be at least 2, or the array indexing fails.
        /// </summary>
        Point2D[] CalcCurvePoint(Point2D pt1, Point2D pt2, Point2D pt3, double major, double minor, int nPts)
        {
            Point2D[] pts = new Point2D[nPts];
            Line2D line1 = new Line2D(pt1, pt2);
            Line2D line2 = new Line2D(pt2, pt3);
            double dist1 = line1.GetLength();
            double dist2 = line2.GetLength();
            // The fraction (dist1 - major)/dist1 places pts[0] at distance `major` from pt2.
            // Example: dist1=0.10 and major=0.02 give fraction 0.8.
            pts[0] = line1.GetpointInTheLine((dist1 - major) / dist1);//pt0 on the first line, pt0 move major distance towards the start point of the line1
            pts[nPts - 1] = line2.GetpointInTheLine((minor) / dist2);//last point on the second line, minor distance away from its start point

            ///// We need to draw arc now
            //get the perpendicular lines for the first and last line
            Line2D lastLine = line2.CreatePerpendicularLine(pts[nPts - 1]);
            Line2D firstLine = line1.CreatePerpendicularLine(pts[0]);
            double xIntersection = 0, yIntersection = 0;
            firstLine.GetIntersection(lastLine, ref xIntersection, ref yIntersection);
            // Only indices 1 to nPts-2 are filled here, because the two end points were set above.
            for (int i = 0; i < nPts - 2; i++)
            {
                double major_adj = major;
                double minor_adj = minor;
                // Theta steps down from pi/2 in equal steps of (pi/2)/(nPts-1). Example: nPts=5
                // gives steps of pi/8, so the values are pi/2, 3pi/8, pi/4.
                double theta = (System.Math.PI / 2) - (i) * ((System.Math.PI / 2) / (nPts - 1));
                double phi = 0.0;

                if (pt2.Y < pt3.Y && pt2.X - pt3.X < 0.000000001)//vertical line
                {
                    // Phi rotates the ellipse by pi. The horizontal cases also swap the axes and
                    // shift theta by pi/2, so the arc bends toward the side the outgoing edge runs
                    // to.
                    phi = System.Math.PI;
                }
                else if (pt2.X < pt3.X && pt2.Y - pt3.Y < 0.000000001)//horizontal line
                {
                    theta = (System.Math.PI) - (i) * ((System.Math.PI / 2) / (nPts - 1));
                    minor_adj = major;
                    major_adj = minor;
                }
                else if (pt2.X > pt3.X && pt2.Y - pt3.Y < 0.000000001)//horizontal line
                {
                    theta = (System.Math.PI) - (i) * ((System.Math.PI / 2) / (nPts - 1));
                    minor_adj = major;
                    major_adj = minor;
                    phi = System.Math.PI;

                }
                // This is the standard rotated-ellipse point: (a cos t, b sin t) rotated by phi,
                // then moved to the intersection centre.
                pts[i + 1].X = xIntersection + major_adj * System.Math.Cos(theta) * System.Math.Cos(phi) - minor_adj * System.Math.Sin(theta) * System.Math.Sin(phi);
                pts[i + 1].Y = yIntersection + major_adj * System.Math.Cos(theta) * System.Math.Sin(phi) + minor_adj * System.Math.Sin(theta) * System.Math.Cos(phi);
            }

            return pts;
        }

        /// <summary>
        /// This builds a circular fillet of rootRadius at corner pt2 with nPts points. It returns
        /// null when the radius exceeds either leg length. Callers avoid that by passing the radius
        /// through GetProperRootRadius first.
        /// </summary>
        Point2D[] CalcCurvePoint(Point2D pt1, Point2D pt2, Point2D pt3, double rootRadius, int nPts)
        {
            Line2D line1 = new Line2D(pt2, pt1);
            Line2D line2 = new Line2D(pt2, pt3);
            if (rootRadius > line1.GetLength() || rootRadius > line2.GetLength())  // when 2 sides are not of same length then (rootRadius becomes larger than one of them) can reduce the radius in that case.
            { return null; }

            Point2D[] pts = new Point2D[nPts];
            // =angle(A1:C1,B1,A1)
            double angle = GetAngle(pt1, pt2, pt3);//in rads

            //rootRadius/(tan(AngleA1B1C1/2))
            double distAlong = rootRadius / System.Math.Tan(angle / 2);

            //create points of arc using interpolation
            pts[0] = line1.GetpointInTheLine(distAlong / line1.GetLength());
            // The tangent points are pts[0] and pts[nPts-1], at distAlong from pt2 on each leg, so
            // the arc meets both edges tangentially.
            pts[nPts - 1] = line2.GetpointInTheLine(distAlong / line2.GetLength());
            //Getting the newpoint where the center of circle (rootRadius) is situated
            // rootRadius/(tan(AngleA1B1C1/2)) squared + rootRadius squared it is distance of the new point from point2
            Point2D newPt2 = new Point2D();
            // The midpoint of the two tangent points lies on the corner bisector. The centre is
            // pushed along pt2 -> midpoint to the distance sqrt(distAlong² + r²). In the 90°
            // example above, that distance is about 0.01414.
            newPt2.X = ((pts[0].X + pts[nPts - 1].X) / 2);
            newPt2.Y = ((pts[0].Y + pts[nPts - 1].Y) / 2);
            double hyp_distance = System.Math.Sqrt(distAlong * distAlong + rootRadius * rootRadius);
            double distbwPointMidPoints = System.Math.Sqrt((newPt2.X - pt2.X) * (newPt2.X - pt2.X) + (newPt2.Y - pt2.Y) * (newPt2.Y - pt2.Y));
            Point2D ptCenter = new Point2D();
            ptCenter.X = pt2.X + (hyp_distance * (newPt2.X - pt2.X)) / distbwPointMidPoints;
            ptCenter.Y = pt2.Y + (hyp_distance * (newPt2.Y - pt2.Y)) / distbwPointMidPoints;

            // The middle point is the arc apex: the point on the centre-to-corner line at radius r
            // from the centre. Example: nPts=7 gives mid_index 3.
            int mid_index = nPts / 2;
            Line2D dist1 = new Line2D(ptCenter, pt2);
            pts[mid_index] = dist1.GetpointInTheLine(rootRadius / dist1.GetLength());

            // Each pass fills one point on each half of the arc. It projects an even step along
            // each tangent leg onto the circle. Example: nPts=7 gives i=2, so j=0 and j=1 fill
            // pts[1], pts[2], pts[4] and pts[5]. Odd nPts gives a symmetric set.
            for (int i = (nPts - 3) / 2, j = 0; j < i; j++)
            {
                Line2D line21 = new Line2D(pts[0], pt2);
                Point2D p1 = line21.GetpointInTheLine((((j + 1) * (1.0) / (1.0 * (i + 1)))));
                Line2D dist2 = new Line2D(ptCenter, p1);
                pts[j + 1] = dist2.GetpointInTheLine(rootRadius / dist2.GetLength());

                line21 = new Line2D(pt2, pts[nPts - 1]);
                Point2D p2 = line21.GetpointInTheLine((((j + 1) * (1.0) / (1.0 * (i + 1)))));
                Line2D dist3 = new Line2D(ptCenter, p2);
                pts[mid_index + j + 1] = dist3.GetpointInTheLine(rootRadius / dist3.GetLength());
            }
            return pts;
        }

        /// <summary>
        /// This intersects the infinite lines pt1-pt2 and pt3-pt4, not the segments. It returns
        /// null only when the denominator is exactly zero, which happens for parallel or collinear
        /// lines. Nearly parallel lines give far-away points.
        /// </summary>
        SpcPoint CalculateIntersection(Point2D pt1, Point2D pt2, Point2D pt3, Point2D pt4)
        {
            SpcPoint retPt = null;
            double demon = (pt4.Y - pt3.Y) * (pt2.X - pt1.X) - (pt4.X - pt3.X) * (pt2.Y - pt1.Y);
            if (demon != 0)
            {
                retPt = new SpcPoint();
                retPt.X = pt1.X + ((pt2.X - pt1.X) * ((pt4.X - pt3.X) * (pt1.Y - pt3.Y) - (pt4.Y - pt3.Y) * (pt1.X - pt3.X))) / (demon);
                retPt.Y = pt1.Y + ((pt2.Y - pt1.Y) * ((pt4.X - pt3.X) * (pt1.Y - pt3.Y) - (pt4.Y - pt3.Y) * (pt1.X - pt3.X))) / (demon);
            }
            return retPt;
        }
        /// <summary>
        /// The radius is halved until it is no longer than either leg of the corner. Example:
        /// r=0.05 with legs 0.03 and 0.04 becomes 0.025. This keeps the CalcCurvePoint bound check
        /// from returning null.
        /// </summary>
        double GetProperRootRadius(Point2D pt1, Point2D pt2, Point2D pt3, double rootRadius)
        {
            //if rootRadius is too large,doesnt fit into the angle, just cutoff        
            double properRootRadius = rootRadius;
            Line2D line1 = new Line2D(pt2, pt1);
            Line2D line2 = new Line2D(pt2, pt3);
            if (rootRadius > line1.GetLength() || rootRadius > line2.GetLength())
            {
                properRootRadius /= 2.0;//half the radius and try again ..keep reducing radius by 1/2 until it results in a proper radius 
                return GetProperRootRadius(pt1, pt2, pt3, properRootRadius);
            }
            else
            {
                return properRootRadius;
            }
        }

        /// <summary>
        /// Only nodes with exactly one incoming and one outgoing segment, no branches, and a
        /// positive root radius qualify for a fillet. Junction nodes and end nodes are left sharp.
        /// </summary>
        void CreateExtraSegments()
        {
            int nSegments = _segmentNodes.Count;
            //Split segments where radious is specified
            List<SpcSegmentNode> rootRadious_List = new List<SpcSegmentNode>();
            foreach (SpcSegmentNode node in _segmentNodes)
            {
                if (node.StartedBranch.Count == 0 && node.EndedBranch.Count == 0 && node.StartedSegment != null && node.EndedSegment != null && node.RootRadious > 0.0)
                {
                    rootRadious_List.Add(node);
                }
            }
            foreach (SpcSegmentNode node in rootRadious_List)
            {
                SpcSegmentNode pt1, pt3;
                pt1 = node.EndedSegment.StartPoint;
                pt3 = node.StartedSegment.EndPoint;
                Point2D[] pointSet = CalcCurvePoint(pt1.Coordinate, node.Coordinate, pt3.Coordinate, node.RootRadious, node.Smoothening);

                double dThicknessStep = 0.0;
                // The thickness step spreads the change in thickness evenly over the fillet
                // points. Example: a change from 0.001 to 0.002 over 5 points gives a step of
                // 0.00025.
                if (node.EndedSegment.Thickness != node.StartedSegment.Thickness)
                    dThicknessStep = (node.StartedSegment.Thickness - node.EndedSegment.Thickness) / ((double)pointSet.Length - 1.0);
            }


        }

        /// <summary>
        /// Method to create region of closed polygon
        /// </summary>
        /// <param name="segments"></param>
        /// <param name="pointsA"></param>
        /// <param name="pointsB"></param>
        /// <param name="AGreaterThanB"></param>
        void CreateClosedContursFromSegments(LinkedList<SpcSegment> segments, ref SpcPointList pointsA, ref SpcPointList pointsB, ref bool AGreaterThanB)
        {
            // Each segment boundary holds two offset edges. Indices 0->1 form side A and indices
            // 2->3 form side B. Neighbouring edges are intersected so the offset lines join at
            // mitred corners.
            int startPointIndex = 0;
            int endPointIndex = 2;
            double localMinXA = double.MaxValue;
            double localMinXB = double.MaxValue;
            double localMinYA = double.MaxValue;
            double localMinYB = double.MaxValue;
            double localMaxXA = double.MinValue;
            double localMaxXB = double.MinValue;
            double localMaxYA = double.MinValue;
            double localMaxYB = double.MinValue;

            LinkedListNode<SpcSegment> current = segments.First;
            int count = 0;
            while (current != null)
            {
                SpcSegment segment1 = current.Value;
                SpcSegment segment2 = null;
                if (current.Next != null)
                {
                    segment2 = current.Next.Value;
                }
                else
                {
                    // The last segment wraps to the one that starts at its end node. This closes
                    // each contour, so the segments must form a loop for this lookup to be
                    // non-null.
                    segment2 = segment1.EndPoint.StartedSegment;
                }

                #region boundaryA
                SpcPoint intersectionPoint = CalculateIntersection(
                   segment1.SegmentBoundary[startPointIndex].GetPoint(), segment1.SegmentBoundary[startPointIndex + 1].GetPoint(),
                 segment2.SegmentBoundary[startPointIndex].GetPoint(), segment2.SegmentBoundary[startPointIndex + 1].GetPoint());
                // When neighbouring edges are parallel, the end of segment1's edge is used as the
                // corner point.
                if (intersectionPoint == null)
                {
                    SpcPoint pt1 = new SpcPoint("", segment1.SegmentBoundary[startPointIndex + 1].X, segment1.SegmentBoundary[startPointIndex + 1].Y);
                    pointsA.Add(pt1);
                    localMinXA = System.Math.Min(localMinXA, pt1.X);
                    localMaxXA = System.Math.Max(localMaxXA, pt1.X);
                    localMinYA = System.Math.Min(localMinYA, pt1.Y);
                    localMaxYA = System.Math.Max(localMaxYA, pt1.Y);
                }
                else
                {
                    SpcPoint ptIntersection = new SpcPoint("", intersectionPoint.X, intersectionPoint.Y);
                    pointsA.Add(ptIntersection);
                    localMinXA = System.Math.Min(localMinXA, ptIntersection.X);
                    localMaxXA = System.Math.Max(localMaxXA, ptIntersection.X);
                    localMinYA = System.Math.Min(localMinYA, ptIntersection.Y);
                    localMaxYA = System.Math.Max(localMaxYA, ptIntersection.Y);
                }
                #endregion

                #region boundaryB
                intersectionPoint = CalculateIntersection(
                segment1.SegmentBoundary[endPointIndex].GetPoint(), segment1.SegmentBoundary[endPointIndex + 1].GetPoint(),
                segment2.SegmentBoundary[endPointIndex].GetPoint(), segment2.SegmentBoundary[endPointIndex + 1].GetPoint());
                if (intersectionPoint == null)
                {
                    SpcPoint pt1 = new SpcPoint("", segment1.SegmentBoundary[endPointIndex + 1].X, segment1.SegmentBoundary[endPointIndex + 1].Y);
                    pointsB.Add(pt1);
                    localMinXB = System.Math.Min(localMinXB, pt1.X);
                    localMaxXB = System.Math.Max(localMaxXB, pt1.X);
                    localMinYB = System.Math.Min(localMinYB, pt1.Y);
                    localMaxYB = System.Math.Max(localMaxYB, pt1.Y);
                }
                else
                {
                    SpcPoint ptIntersection = new SpcPoint("", intersectionPoint.X, intersectionPoint.Y);
                    pointsB.Add(ptIntersection);
                    localMinXB = System.Math.Min(localMinXB, ptIntersection.X);
                    localMaxXB = System.Math.Max(localMaxXB, ptIntersection.X);
                    localMinYB = System.Math.Min(localMinYB, ptIntersection.Y);
                    localMaxYB = System.Math.Max(localMaxYB, ptIntersection.Y);
                }
                #endregion
                current = current.Next;
                count++;
            }

            {
                // The extents written to the fields cover both contours. The per-side extents are
                // kept only for the width test below.
                minX = System.Math.Min(localMinXA, localMinXB);
                maxX = System.Math.Max(localMaxXA, localMaxXB);
                minY = System.Math.Min(localMinYA, localMinYB);
                maxY = System.Math.Max(localMaxYA, localMaxYB);
            }
            // The contour with the wider X extent is treated as the outer one. The flag is only
            // ever set to true here, so callers must pass it in as false.
            if ((localMaxXA - localMinXA) > (localMaxXB - localMinXB))
            {
                AGreaterThanB = true;
            }
        }
        /// <summary>
        /// Method to create region of closed polygon
        /// </summary>
        /// <param name="segments"></param>
        /// <param name="points"></param>
        void CreatePolygonFromSegments(LinkedList<SpcSegment> segments, ref SpcPointList points)
        {

            int startPointIndex = 0;
            int endPointIndex = 2;
            LinkedListNode<SpcSegment> current = segments.First;
            int count = 0;
            while (current != null)
            {
                SpcSegment segment1 = current.Value;
                if (count == 0)
                {
                    points.Add(new SpcPoint("", segment1.SegmentBoundary[startPointIndex].X, segment1.SegmentBoundary[startPointIndex].Y));
                    // With a single segment, the loop just takes both ends of each edge, because
                    // there is no neighbour to intersect.
                    if (segments.Count - 1 == count)//for single segment closed loop
                    {
                        SpcPoint pt1 = new SpcPoint("", segment1.SegmentBoundary[startPointIndex + 1].X, segment1.SegmentBoundary[startPointIndex + 1].Y);
                        points.Add(pt1);
                        minX = System.Math.Min(minX, pt1.X);
                        maxX = System.Math.Max(maxX, pt1.X);
                        minY = System.Math.Min(minY, pt1.Y);
                        maxY = System.Math.Max(maxY, pt1.Y);
                        break;
                    }
                }

                // For two or more segments, a next node always exists here. The last pass exits
                // through the count == Count-2 branch before Next can be null.
                SpcSegment segment2 = current.Next.Value;
                SpcPoint intersectionPoint = CalculateIntersection(
                    segment1.SegmentBoundary[startPointIndex].GetPoint(), segment1.SegmentBoundary[startPointIndex + 1].GetPoint(),
                    segment2.SegmentBoundary[startPointIndex].GetPoint(), segment2.SegmentBoundary[startPointIndex + 1].GetPoint());
                if (intersectionPoint == null)
                {
                    SpcPoint pt1 = new SpcPoint("", segment1.SegmentBoundary[startPointIndex + 1].X, segment1.SegmentBoundary[startPointIndex + 1].Y);
                    points.Add(pt1);
                    minX = System.Math.Min(minX, pt1.X);
                    maxX = System.Math.Max(maxX, pt1.X);
                    minY = System.Math.Min(minY, pt1.Y);
                    maxY = System.Math.Max(maxY, pt1.Y);
                }
                else
                {
                    SpcPoint ptIntersection = new SpcPoint("", intersectionPoint.X, intersectionPoint.Y);
                    points.Add(ptIntersection);
                    minX = System.Math.Min(minX, ptIntersection.X);
                    maxX = System.Math.Max(maxX, ptIntersection.X);
                    minY = System.Math.Min(minY, ptIntersection.Y);
                    maxY = System.Math.Max(maxY, ptIntersection.Y);
                }

                // On the pass for the last pair, the far end of the last segment's A edge is added
                // and the walk stops. This point has no neighbour to mitre with.
                if (segments.Count - 2 == count)
                {
                    SpcPoint pt1 = new SpcPoint("", segment2.SegmentBoundary[startPointIndex + 1].X, segment2.SegmentBoundary[startPointIndex + 1].Y);
                    points.Add(pt1);
                    minX = System.Math.Min(minX, pt1.X);
                    maxX = System.Math.Max(maxX, pt1.X);
                    minY = System.Math.Min(minY, pt1.Y);
                    maxY = System.Math.Max(maxY, pt1.Y);
                    current = null;
                }
                else
                {
                    current = current.Next;
                }
                count++;
            }


            // The return walk traverses side B in reverse. That makes the ring run A forward and
            // then B backward, without crossing itself.
            current = segments.Last;
            count = segments.Count - 1;
            while (current != null)
            {
                SpcSegment segment1 = current.Value;
                if (segments.Count - 1 == count)
                {
                    points.Add(new SpcPoint("", segment1.SegmentBoundary[endPointIndex].X, segment1.SegmentBoundary[endPointIndex].Y));
                    if (count == 0)//for single segment closed loop
                    {
                        SpcPoint pt1 = new SpcPoint("", segment1.SegmentBoundary[endPointIndex + 1].X, segment1.SegmentBoundary[endPointIndex + 1].Y);
                        points.Add(pt1);
                        minX = System.Math.Min(minX, pt1.X);
                        maxX = System.Math.Max(maxX, pt1.X);
                        minY = System.Math.Min(minY, pt1.Y);
                        maxY = System.Math.Max(maxY, pt1.Y);
                        break;
                    }
                }

                SpcSegment segment2 = current.Previous.Value;
                // The edge points are passed end-first, matching the reversed direction of travel.
                // The line intersection itself does not depend on that order.
                SpcPoint intersectionPoint = CalculateIntersection(
                    segment1.SegmentBoundary[endPointIndex + 1].GetPoint(), segment1.SegmentBoundary[endPointIndex].GetPoint(),
                    segment2.SegmentBoundary[endPointIndex + 1].GetPoint(), segment2.SegmentBoundary[endPointIndex].GetPoint());
                if (intersectionPoint == null)
                {
                    SpcPoint pt1 = new SpcPoint("", segment2.SegmentBoundary[endPointIndex + 1].X, segment2.SegmentBoundary[endPointIndex + 1].Y);
                    points.Add(pt1);
                    minX = System.Math.Min(minX, pt1.X);
                    maxX = System.Math.Max(maxX, pt1.X);
                    minY = System.Math.Min(minY, pt1.Y);
                    maxY = System.Math.Max(maxY, pt1.Y);
                }
                else
                {
                    SpcPoint ptIntersection = new SpcPoint("", intersectionPoint.X, intersectionPoint.Y);
                    points.Add(ptIntersection);
                    minX = System.Math.Min(minX, ptIntersection.X);
                    maxX = System.Math.Max(maxX, ptIntersection.X);
                    minY = System.Math.Min(minY, ptIntersection.Y);
                    maxY = System.Math.Max(maxY, ptIntersection.Y);
                }

                // At count 1, the neighbour is the first segment, so its B start point closes the
                // ring back toward side A.
                if (1 == count)
                {
                    SpcPoint pt1 = new SpcPoint("", segment2.SegmentBoundary[endPointIndex + 1].X, segment2.SegmentBoundary[endPointIndex + 1].Y);
                    points.Add(pt1);
                    minX = System.Math.Min(minX, pt1.X);
                    maxX = System.Math.Max(maxX, pt1.X);
                    minY = System.Math.Min(minY, pt1.Y);
                    maxY = System.Math.Max(maxY, pt1.Y);
                    current = null;
                }
                else
                {
                    current = current.Previous;
                }
                count--;
            }
        }

        #region BoundaryRegionCreationTest
        /// <summary>
        /// Method to segmented open polygon
        /// </summary>
        void CreateSegmentedOpenPolygonRegionBoundary()
        {
            //get max, min for x and y here and then reset two varirable 

            maxX = maxY = double.MinValue;
            minX = minY = double.MaxValue;
            // regionPoints is cleared and refilled on each call, so repeated calls do not
            // accumulate points. It must have been assigned before this runs.
            regionPoints.Clear();//this is recalculated each time and points are added -- we do clear the list before new calculation
            CreateExtraSegments();

            SpcPointList points = new SpcPointList();
            CreatePolygonFromSegments(_segments, ref points);
            regionPoints.AddRange(points);//region points are global for whole the geometry element
        }
        /// <summary>
        /// Method to segmented closed polygon
        /// </summary>
        void CreateSegmentedClosedPolygonRegionBoundary()
        {
            //get max, min for x and y here and then reset two varirable 
            maxX = maxY = double.MinValue;
            minX = minY = double.MaxValue;
            regionPoints.Clear();//this is recalculated each time and points are added -- we do clear the list before new calculation
            CreateExtraSegments();
            SpcPointList pointsA = new SpcPointList();
            SpcPointList pointsB = new SpcPointList();

            //check boundaries of closed polygons, and take one with greater closed area as first conturA
            bool AGreaterThanB = false;
            // The outer contour becomes polygon A and the inner one becomes polygon B. The
            // difference A minus B then leaves the ring of material between them.
            CreateClosedContursFromSegments(_segments, ref pointsA, ref pointsB, ref AGreaterThanB);
            PolygonClipper clipper = new PolygonClipper();
            if (AGreaterThanB)//if a/b = T/F A>B or not, check bool output in function above
            {
                //Set up boundary A
                clipper.AddPolygonA(1);
                clipper.AddConturA(0, false, pointsA.Count);
                int idx1 = 0;
                foreach (SpcPoint pt in pointsA)
                {
                    clipper.AddConturPointsA(0, idx1, pt.X, pt.Y);
                    idx1++;
                }
                //Set up boundary B
                clipper.AddPolygonB(1);
                clipper.AddConturB(0, false, pointsB.Count);
                int idx2 = 0;
                foreach (SpcPoint pt in pointsB)
                {
                    clipper.AddConturPointsB(0, idx2, pt.X, pt.Y);
                    idx2++;
                }
            }
            else
            {
                //Set up boundary A
                clipper.AddPolygonA(1);
                clipper.AddConturA(0, false, pointsB.Count);
                int idx1 = 0;
                foreach (SpcPoint pt in pointsB)
                {
                    clipper.AddConturPointsA(0, idx1, pt.X, pt.Y);
                    idx1++;
                }
                //Set up boundary B
                clipper.AddPolygonB(1);
                clipper.AddConturB(0, false, pointsA.Count);
                int idx2 = 0;
                foreach (SpcPoint pt in pointsA)
                {
                    clipper.AddConturPointsB(0, idx2, pt.X, pt.Y);
                    idx2++;
                }
            }

            //actual operation done here
            clipper.PerformDifference();

            //get output
            {
                SpcPointList points = new SpcPointList();
                //count items and points
                int k, totalConturCount = clipper.GetResultantConturCount();
                for (k = 0; k < totalConturCount; k++)
                {
                    // Only result contours that are not openings are copied. Hole contours are
                    // read but dropped, so regionPoints holds outer boundaries only.
                    if (clipper.IsOpening(k) == 0)
                    {
                        int totalPS = clipper.GetPointsCount(k), ik;
                        for (ik = 0; ik < totalPS; ik++)
                        {
                            SpcPoint spt = new SpcPoint();
                            double x = 0, y = 0;
                            clipper.GetCoordinate(k, ik, ref x, ref y);
                            spt.X = x; spt.Y = y;
                            points.Add(spt);
                        }
                    }
                    else
                    {
                        int totalPS = clipper.GetPointsCount(k), ik;

                        for (ik = 0; ik < totalPS; ik++)
                        {
                            double x = 0.0f, y = 0.0f;
                            clipper.GetCoordinate(k, ik, ref x, ref y);
                        }
                    }
                }
                regionPoints.AddRange(points);//region points are global for whole the geometry element
            }
        }
        #endregion

        void CreatePolygonRegionBoundary()
        {
            CreateSegmentedClosedPolygonRegionBoundary();
        }

        /// <summary>
        /// This sums area-weighted centroids over all segments. It needs _segments to be non-null
        /// and always returns true.
        /// </summary>
        bool CalculateAreaAndCentroiedForPlygon()
        {
            double totalArea = 0.0, totalAreaXcentroid = 0.0, totalAreaYcentroid = 0.0;
            foreach (SpcSegment segment in _segments)
            {
                totalArea += segment.Area;
                totalAreaXcentroid += segment.Area * segment.Centroid.X;
                totalAreaYcentroid += segment.Area * segment.Centroid.Y;
            }
            return true;
        }

        #endregion


        /// <summary>
        /// Method to create profile representatation
        /// </summary>
        /// <returns></returns>
        public CMSGeomEntity  GetGeometry()
        {
            CMSGeomEntity ret = null;

            maxX = maxY = double.MinValue;
            minX = minY = double.MaxValue;
            int nSize = _ConstructionBoundary.Count;
            if (nSize == 1 && _ConstructionBoundary[0].GeomType == CMSConstructionGeomType.cmsContructionSinCurve)
            {
                CMSConstructionSinCurve sinCurve = (CMSConstructionSinCurve)_ConstructionBoundary[0];
                CMSSinCurve rSinCurve = new CMSSinCurve("" ,sinCurve.StartX, sinCurve.EndX, sinCurve.Amplitude, sinCurve.WaveLength, sinCurve.OffsetY, sinCurve.Divisions);
                ret = rSinCurve;
            }
            else
            {
                // This replaces the cached profile with the freshly built points, so
                // HiResBoundaryPoints afterwards returns the same list.
                _profilePoints = new SpcPointList();
                // Each point name is the single character whose code is the running counter. One
                // is added per emitted point, including every fillet point.
                int iCounter = 65;

                ///Find orientation of the polygon
                //(A2 - A1)(B2 + B1)+(A3- A2)(B3+B2)+(A1-A3)(B1+B3)
                // >0 clockwise points calculation
                //<=0 anticlockwise points calculation

                bool clockWise = false;
                double clockWiseFlag = 0.0;
                SpcConstructionPoint constructPoint2 = null, constructPoint3 = null;
                int size = _ConstructionBoundary.Count;
                // This sums the cross products of consecutive vertices, wrapping from last to
                // first. The total is twice the signed area of the construction polygon. Every
                // item must be an SpcConstructionPoint, or the cast throws.
                for (int i = 0; i < size; i++)
                {
                    if (i == size - 1)
                    {
                        constructPoint2 = (SpcConstructionPoint)_ConstructionBoundary[i];
                        constructPoint3 = (SpcConstructionPoint)_ConstructionBoundary[0];
                    }
                    else
                    {
                        constructPoint2 = (SpcConstructionPoint)_ConstructionBoundary[i];
                        constructPoint3 = (SpcConstructionPoint)_ConstructionBoundary[i + 1];
                    }
                    clockWiseFlag += (constructPoint2.X * constructPoint3.Y - constructPoint3.X * constructPoint2.Y);
                }

                {
                    for (int i = 0; i < size; i++)
                    {
                        SpcConstructionPoint constructPoint = (SpcConstructionPoint)_ConstructionBoundary[i];
                        // Points with no radius and no ParabolicFit are emitted as they are. All
                        // others are replaced by an arc computed from the previous and next
                        // points, wrapping at both ends of the list.
                        if (0.0 == constructPoint.RootRadious && !constructPoint.ParabolicFit)
                        {
                            if (clockWise)
                            {
                                _profilePoints.Insert(0, Convert.ToChar(iCounter).ToString(), constructPoint.X, constructPoint.Y);
                            }
                            else
                            {
                                _profilePoints.Add(Convert.ToChar(iCounter).ToString(), constructPoint.X, constructPoint.Y);
                            }
                            minX = System.Math.Min(minX, constructPoint.X);
                            maxX = System.Math.Max(maxX, constructPoint.X);
                            minY = System.Math.Min(minY, constructPoint.Y);
                            maxY = System.Math.Max(maxY, constructPoint.Y);
                            iCounter++;
                        }
                        else
                        {
                            SpcConstructionPoint constructPoint1 = null;
                            if (i == 0)
                            {
                                constructPoint1 = (SpcConstructionPoint)_ConstructionBoundary[_ConstructionBoundary.Count - 1];
                            }
                            else
                            {
                                constructPoint1 = (SpcConstructionPoint)_ConstructionBoundary[i - 1];
                            }
                            SpcConstructionPoint constructPointNext = null;
                            if (i == _ConstructionBoundary.Count - 1)
                            {
                                constructPointNext = (SpcConstructionPoint)_ConstructionBoundary[0];
                            }
                            else
                            {
                                constructPointNext = (SpcConstructionPoint)_ConstructionBoundary[i + 1];
                            }


                            Point2D[] pointSet;
                            if (!constructPoint.ParabolicFit)
                            {
                                // The radius is reduced to fit before the arc is computed. Without
                                // that, CalcCurvePoint can return null and pointSet.Length below
                                // would throw.
                                double adjustedRootRadius = GetProperRootRadius(constructPoint1.GetPoint2(), constructPoint.GetPoint2(), constructPointNext.GetPoint2(), constructPoint.RootRadious);
                                pointSet = CalcCurvePoint(constructPoint1.GetPoint2(), constructPoint.GetPoint2(), constructPointNext.GetPoint2(), adjustedRootRadius, constructPoint.Smoothening);
                            }
                            else
                            {
                                pointSet = CalcCurvePoint(constructPoint1.GetPoint2(), constructPoint.GetPoint2(), constructPointNext.GetPoint2(), constructPoint.Parabola_X, constructPoint.Parabola_Y, constructPoint.Smoothening);
                            }

                            for (int j = 0; j < pointSet.Length; j++)
                            {
                                if (clockWise)
                                {
                                    _profilePoints.Insert(0, Convert.ToChar(iCounter).ToString(), pointSet[j].X, pointSet[j].Y);
                                }
                                else
                                {
                                    _profilePoints.Add(Convert.ToChar(iCounter).ToString(), pointSet[j].X, pointSet[j].Y);
                                }
                                minX = System.Math.Min(minX, pointSet[j].X);
                                maxX = System.Math.Max(maxX, pointSet[j].X);
                                minY = System.Math.Min(minY, pointSet[j].Y);
                                maxY = System.Math.Max(maxY, pointSet[j].Y);
                                iCounter++;
                            }
                        }
                    }
                }
                CMSPolyLine pLine = new CMSPolyLine("");
                pLine.PointList.AddRange(_profilePoints);
                ret = pLine;
            }
            return ret;
            
        }

        /// <summary>
        /// Method to create profile representatation
        /// </summary>
        /// <returns></returns>
        void CreateProfile()
        {
            _profilePoints = new SpcPointList();
            maxX = maxY = double.MinValue;
            minX = minY = double.MaxValue;
            int nSize = _ConstructionBoundary.Count;
            if (nSize == 1 && _ConstructionBoundary[0].GeomType == CMSConstructionGeomType.cmsContructionSinCurve)
            {
                //one sin curve into construction boundary collection 
                CMSConstructionSinCurve sinCurve = (CMSConstructionSinCurve)_ConstructionBoundary[0];
                int startIndex = 65;
                SpcPoint ptOnCurve = new SpcPoint();
                ptOnCurve.X = sinCurve.StartX;
                // Adding pi/2 to the phase makes this A·cos(2πx/λ) + offsetY. The curve therefore
                // peaks at x = 0, 0, ±λ, and so on.
                ptOnCurve.Y = sinCurve.Amplitude * (float)System.Math.Sin((2.0 * System.Math.PI) / sinCurve.WaveLength * ptOnCurve.X + (System.Math.PI / 2.0)) + sinCurve.OffsetY;
                _profilePoints.Add(Convert.ToChar(startIndex).ToString(), ptOnCurve.X, ptOnCurve.Y);
                minX = System.Math.Min(minX, ptOnCurve.X);
                maxX = System.Math.Max(maxX, ptOnCurve.X);
                minY = System.Math.Min(minY, ptOnCurve.Y);
                maxY = System.Math.Max(maxY, ptOnCurve.Y);
                startIndex++;

                // The step is half a wavelength divided by Divisions. Example: λ=0.2 and
                // Divisions=4 give a step of 0.025. Divisions must be non-zero, or the step
                // becomes infinite.
                double dInterval = sinCurve.WaveLength / (2 * sinCurve.Divisions); double dCurX = sinCurve.StartX;
                // The do-while adds at least one interior sample, even when EndX is within one
                // step of StartX. The loop stops before passing EndX, and EndX is then added
                // exactly.
                do
                {
                    dCurX += dInterval;
                    ptOnCurve = new SpcPoint();
                    ptOnCurve.X = dCurX;
                    ptOnCurve.Y = sinCurve.Amplitude * (float)System.Math.Sin((2.0 * System.Math.PI) / sinCurve.WaveLength * ptOnCurve.X + (System.Math.PI / 2.0)) + sinCurve.OffsetY;
                    _profilePoints.Add(Convert.ToChar(startIndex).ToString(), ptOnCurve.X, ptOnCurve.Y);
                    minX = System.Math.Min(minX, ptOnCurve.X);
                    maxX = System.Math.Max(maxX, ptOnCurve.X);
                    minY = System.Math.Min(minY, ptOnCurve.Y);
                    maxY = System.Math.Max(maxY, ptOnCurve.Y);
                    startIndex++;
                } while (dCurX + dInterval < sinCurve.EndX);

                ptOnCurve = new SpcPoint();
                ptOnCurve.X = sinCurve.EndX;
                ptOnCurve.Y = sinCurve.Amplitude * (float)System.Math.Sin((2.0 * System.Math.PI) / sinCurve.WaveLength * ptOnCurve.X + (System.Math.PI / 2.0)) + sinCurve.OffsetY;
                _profilePoints.Add(Convert.ToChar(startIndex).ToString(), ptOnCurve.X, ptOnCurve.Y);
                minX = System.Math.Min(minX, ptOnCurve.X);
                maxX = System.Math.Max(maxX, ptOnCurve.X);
                minY = System.Math.Min(minY, ptOnCurve.Y);
                maxY = System.Math.Max(maxY, ptOnCurve.Y);
                startIndex++;



            }

            else
            {
                int iCounter = 65;

                ///Find orientation of the polygon
                //(A2 - A1)(B2 + B1)+(A3- A2)(B3+B2)+(A1-A3)(B1+B3)
                // >0 clockwise points calculation
                //<=0 anticlockwise points calculation

                bool clockWise = false;
                double clockWiseFlag = 0.0;
                SpcConstructionPoint constructPoint2 = null, constructPoint3 = null;
                int size = _ConstructionBoundary.Count;
                for (int i = 0; i < size; i++)
                {
                    if (i == size - 1)
                    {
                        constructPoint2 = (SpcConstructionPoint)_ConstructionBoundary[i];
                        constructPoint3 = (SpcConstructionPoint)_ConstructionBoundary[0];
                    }
                    else
                    {
                        constructPoint2 = (SpcConstructionPoint)_ConstructionBoundary[i];
                        constructPoint3 = (SpcConstructionPoint)_ConstructionBoundary[i + 1];
                    }
                    clockWiseFlag += (constructPoint2.X * constructPoint3.Y - constructPoint3.X * constructPoint2.Y);
                }

                {
                    for (int i = 0; i < size; i++)
                    {
                        SpcConstructionPoint constructPoint = (SpcConstructionPoint)_ConstructionBoundary[i];
                        // The same walk as in GetGeometry. Corner points are emitted directly, and
                        // radius or ParabolicFit points expand into arc samples, in boundary
                        // order.
                        if (0.0 == constructPoint.RootRadious && !constructPoint.ParabolicFit)
                        {
                            if (clockWise)
                            {
                                _profilePoints.Insert(0, Convert.ToChar(iCounter).ToString(), constructPoint.X, constructPoint.Y);
                            }
                            else
                            {
                                _profilePoints.Add(Convert.ToChar(iCounter).ToString(), constructPoint.X, constructPoint.Y);
                            }
                            minX = System.Math.Min(minX, constructPoint.X);
                            maxX = System.Math.Max(maxX, constructPoint.X);
                            minY = System.Math.Min(minY, constructPoint.Y);
                            maxY = System.Math.Max(maxY, constructPoint.Y);
                            iCounter++;
                        }
                        else
                        {
                            SpcConstructionPoint constructPoint1 = null;
                            if (i == 0)
                            {
                                constructPoint1 = (SpcConstructionPoint)_ConstructionBoundary[_ConstructionBoundary.Count - 1];
                            }
                            else
                            {
                                constructPoint1 = (SpcConstructionPoint)_ConstructionBoundary[i - 1];
                            }
                            SpcConstructionPoint constructPointNext = null;
                            if (i == _ConstructionBoundary.Count - 1)
                            {
                                constructPointNext = (SpcConstructionPoint)_ConstructionBoundary[0];
                            }
                            else
                            {
                                constructPointNext = (SpcConstructionPoint)_ConstructionBoundary[i + 1];
                            }


                            Point2D[] pointSet;
                            if (!constructPoint.ParabolicFit)
                            {
                                double adjustedRootRadius = GetProperRootRadius(constructPoint1.GetPoint2(), constructPoint.GetPoint2(), constructPointNext.GetPoint2(), constructPoint.RootRadious);
                                pointSet = CalcCurvePoint(constructPoint1.GetPoint2(), constructPoint.GetPoint2(), constructPointNext.GetPoint2(), adjustedRootRadius, constructPoint.Smoothening);
                            }
                            else
                            {
                                pointSet = CalcCurvePoint(constructPoint1.GetPoint2(), constructPoint.GetPoint2(), constructPointNext.GetPoint2(), constructPoint.Parabola_X, constructPoint.Parabola_Y, constructPoint.Smoothening);
                            }

                            for (int j = 0; j < pointSet.Length; j++)
                            {
                                if (clockWise)
                                {
                                    _profilePoints.Insert(0, Convert.ToChar(iCounter).ToString(), pointSet[j].X, pointSet[j].Y);
                                }
                                else
                                {
                                    _profilePoints.Add(Convert.ToChar(iCounter).ToString(), pointSet[j].X, pointSet[j].Y);
                                }
                                minX = System.Math.Min(minX, pointSet[j].X);
                                maxX = System.Math.Max(maxX, pointSet[j].X);
                                minY = System.Math.Min(minY, pointSet[j].Y);
                                maxY = System.Math.Max(maxY, pointSet[j].Y);
                                iCounter++;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a point to the profile Or the construction boundary of the MetaldeckeProfile in the required Units
        /// </summary>
        /// <param name="x">x position of the point in the required Units</param>
        /// <param name="y">Y position of the point in the required Units</param>
        internal SpcSegmentNode AddSegmentPoint(double x, double y)
        {
            return AddSegmentPoint(x, y, 0.0, 0);
        }
        /// <summary>
        /// Adds a point to the profile Or the construction boundary of the MetaldeckeProfile in the required Units
        /// </summary>
        /// <param name="x">x position of the point in the required Units</param>
        /// <param name="y">Y position of the point in the required Units</param>
        /// <param name="rootRadious">Root Radius of the curve at the point specified</param>
        internal SpcSegmentNode AddSegmentPoint(double x, double y, double rootRadious)
        {
            return AddSegmentPoint(x, y, rootRadious, 0);
        }
        /// <summary>
        /// nDivision is stored as the node's smoothing count. The node is appended to
        /// _segmentNodes, and its identity is what later connects segments.
        /// </summary>
        internal SpcSegmentNode AddSegmentPoint(double x, double y, double rootRadious, int nDivision)
        {
            if (_segmentNodes == null)
            {
                _segmentNodes = new List<SpcSegmentNode>();
            }
            SpcSegmentNode point = new SpcSegmentNode(x, y, rootRadious, nDivision);
            _segmentNodes.Add(point);
            return point;
        }
        /// <summary>
        /// This appends a segment in call order. That order is the order the contour builders walk,
        /// so segments must be added end to end along the profile.
        /// </summary>
        internal void AddSegment(SpcSegmentNode start, SpcSegmentNode end, double thickness)
        {
            if (_segments == null)
            {
                _segments = new LinkedList<SpcSegment>();
            }
            SpcSegment idealSegment = new SpcSegment(start, end, thickness);
            _segments.AddLast(idealSegment);
            // The first segment that leaves a node becomes its main outgoing link. Any later ones
            // go to StartedBranch. Nodes with branches are skipped for fillets and break the
            // single-chain walk.
            if (start.StartedSegment == null)
            {
                start.StartedSegment = idealSegment;
            }
            else
            {
                start.StartedBranch.Add(idealSegment);
            }

            if (end.EndedSegment == null)
            {
                end.EndedSegment = idealSegment;
            }
            else
            {
                end.EndedBranch.Add(idealSegment);
            }
        }       


    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using Bentley.Geometry;
using Bentley.Geometry.Common;

namespace Bentley.Structural.Ism.ApiImp
    {
    /// <summary>
    /// A line string.
    /// </summary>
    /// <para>
    /// An IsmPolyline2D defines a sequence of points that are connected by straight-line segments.
    /// The outline of the bottom flange of an I-beam is an example of what can be modeled with an 
    /// IsmPolyline2D.  See also IsmLineSegment2D.
    /// </para>
    /// <para>
    /// Instances of IsmPolyline2D are immutable.<br />
    /// If an instance of IsmPolyline2D is assigned to an element's core geometry, the properties of
    /// that IsmPolyline2D must not be subsequently modified at the application level.
    /// </para>
    public class IsmPolyline2D : IsmCurve2D, Api_3_0.IIsmPolyline2D, Api_4_0.IIsmPolyline2D, Api_5_0.IIsmPolyline2D
        {
        /// <summary>
        /// Points in order; never null and holds at least two entries once a constructor returns.
        /// With AddPointToClose the last entry is the same instance as the first, so a closed input
        /// of n points is stored as n + 1.
        /// </summary>
        private IsmPoint2D[] m_points;

        /// <summary>
        /// Constructs a polyline from the given arrays of x and y coordinates.
        /// </summary>
        /// <param name="x">Array of x coordinates for the points.</param>
        /// <param name="y">Array of y coordinates for the points.</param>
        /// <param name="creationFlags">Flags to pass to constructor.</param>
        /// <para>
        /// The arrays must be of the same length and the length must be at least 2.
        /// The x and y values are specified in the units as defined by the ActiveStructuralPhysicalModel
        /// to which this IsmPolyline2D belongs.
        /// </para>
        public IsmPolyline2D(double[] x, double[] y, IsmPolylineCreationFlags creationFlags)
            {
            // A null x array fails here with NullReferenceException before any argument check
            // runs.
            var len = x.Length;

            // Checked before the minimum-length test, so mismatched arrays report against "y" even
            // when x is also too short.
            if (len != y.Length)
                IsmExceptionHelper.ThrowArgumentInvalid("y", "X and Y coordinate arrays must be same length.");

            if (len < 2)
                IsmExceptionHelper.ThrowArgumentInvalid("x", "IsmPolyline2D requires at least 2 coordinates.");

            // The flag is tested as a bit, so it still takes effect when combined with other
            // flags.
            var addPointToClose = (creationFlags & IsmPolylineCreationFlags.AddPointToClose) == IsmPolylineCreationFlags.AddPointToClose;

            // Closing adds one slot: 4 input points become 5 stored points and 4 segments instead
            // of 3.
            if (addPointToClose)
                m_points = new IsmPoint2D[len + 1];
            else
                m_points = new IsmPoint2D[len];

            // Each point is built from the same index in both arrays; later changes to the
            // caller's arrays do not reach this instance.
            for (var i = 0; i < len; i++)
                m_points[i] = new IsmPoint2D(x[i], y[i]);

            // The closing point is appended whether or not the input already ends at its start, so
            // an input that is already closed gets a duplicate end point and a zero-length last
            // segment.
            if (addPointToClose)
                m_points[len] = m_points[0];
            }

        /// <summary>
        /// Constructs a polyline from the given IsmPoint2D array.
        /// </summary>
        /// <param name="point">Array of IsmPoint2D.</param>
        /// <param name="creationFlags">Flags to pass to constructor.</param>
        /// <para>
        /// The array must contain at least 2 elements. The x and y values are specified in the 
        /// units as defined by the ActiveStructuralPhysicalModel to which this IsmPolyline2D belongs.
        /// </para>
        public IsmPolyline2D(IsmPoint2D[] point, IsmPolylineCreationFlags creationFlags)
            {
            // A null array fails here with NullReferenceException rather than an argument error.
            var len = point.Length;

            if (len < 2)
                IsmExceptionHelper.ThrowArgumentInvalid("point", "IsmPolyline2D requires at least 2 coordinates.");

            // Same closing rule as the coordinate-array constructor.
            var addPointToClose = (creationFlags & IsmPolylineCreationFlags.AddPointToClose) == IsmPolylineCreationFlags.AddPointToClose;

            if (addPointToClose)
                m_points = new IsmPoint2D[len + 1];
            else
                m_points = new IsmPoint2D[len];

            // The point instances are shared but the array is copied, so later changes to the
            // caller's array do not reach this polyline.
            for (var i = 0; i < len; i++)
                m_points[i] = point[i]; // NOTE: IsmPoint2D instances are immutable and can be used here without cloning them.

            // The closing point is the same instance as the first; a duplicate is added even if
            // the input is already closed.
            if (addPointToClose)
                m_points[len] = m_points[0];
            }

        /// <summary>
        /// Constructs a polyline from an ILineString by converting the 
        /// LineString's points to IsmPoint2D.
        /// </summary>
        /// <param name="lineString"> The geometry that provides the points to initialize this instance. </param>
        /// <exception cref="ArgumentException">
        /// IsmPolyline2D requires at least 2 coordinates.
        /// </exception>
        public IsmPolyline2D(ILineString lineString)
            {
            // No closing flag is taken here; the line string's points are copied as they are.
            var len = lineString.GetPointCount();

            if (len < 2)
                IsmExceptionHelper.ThrowArgumentInvalid("lineString", "IsmPolyline2D requires at least 2 coordinates.");

            // Sized from GetPointCount; the loop below assumes Points() yields exactly that many
            // entries, since more would overrun the array and fewer would leave null slots.
            m_points = new IsmPoint2D[len];

            int i = 0;
            foreach (var p in lineString.Points())
                {
                // Only X and Y are kept; any Z value in the line string is dropped.
                m_points[i] = new IsmPoint2D(p.X, p.Y);
                i++;
                }
            }

        /// <summary>
        /// Create an IsmPolyline2D from an XmlReader.
        /// </summary>
        /// <param name="reader">An XmlReader whose current position is at the start tag of a serialized IsmPolyline2D.</param>
        /// <returns>An IsmPolyline2D that is deserialized from the Xml node.</returns>
        public static IsmPolyline2D New(XmlReader reader)
            {
            // Fails unless the reader is positioned on a Polyline2D element.
            IsmGeometric.CheckAtElementType(reader, "Polyline2D");

            // Reads point elements until the closing tag. An empty element such as <Polyline2D/>
            // has no end tag to stop on, so it cannot be read by this loop.
            reader.ReadStartElement();
            var points = new List<IsmPoint2D>();
            // This loop depends on IsmPoint2D.New leaving the reader after each point; a child
            // that is neither a point nor an end tag fails inside IsmPoint2D.New.
            while (reader.NodeType != XmlNodeType.EndElement)
                points.Add(IsmPoint2D.New(reader));
            reader.ReadEndElement();

            // Fewer than two points in the XML are rejected by the constructor. A closed outline
            // is read back with its stored closing point as an ordinary point, so no flag is
            // needed to reproduce it.
            return new IsmPolyline2D(points.ToArray(), IsmPolylineCreationFlags.None);
            }

        /// <summary>
        /// The axis-aligned bounding box of all of the polyline's points. 
        /// </summary>
        /// <value>the IsmBoundingBox2D that surrounds this polyline</value>
        public override IsmBoundingBox2D BoundingBox
            {
            get
                {
                // The first point seeds a zero-size box and each later point grows it. For
                // example, (0,0), (4,1) and (2,-3) give a box from (0,-3) to (4,1).
                IsmBoundingBox2D result = null;
                int numPoints = PointCount;
                for (int i = 0; i < numPoints; i++)
                    {
                    IsmPoint2D point = Point(i);
                    if (result == null)
                        result = new IsmBoundingBox2D(point, point);
                    else
                        result = result.ExpandedToInclude(point);
                    }

                // Never null, because every polyline holds at least two points.
                return result;
                }
            }

        /// <summary>
        /// The polyline represented in Bentley's graphics framework.
        /// </summary>
        /// <returns>An ILineString from Bentley.Geometry.Common.</returns>
        /// <remarks>
        /// <para>
        /// Used to make use of the functionality provided by Bentley.Geometry.Common namespace.
        /// The resulting ILineString is cached and this method returns the same ILineString for all calls.
        /// </para>
        /// </remarks>
        public override IGeometry CommonGeometry()
            {
            // The cache is built once and never rebuilt. That is only valid because m_points is
            // never changed after construction.
            EnsureCachedEcGeometry();
            return m_cachedLineString;
            }


        /// <summary>
        /// Generates an Xml node representing the polyline. 
        /// </summary>
        /// <returns>An Xml node represented as a string.</returns>
        /// <param name="significantFigures">A positive integer indicating remaining significant figures.</param>
        public override string ToXml(int significantFigures)
            {
            StringBuilder sb = new StringBuilder();
            // Writes every stored point in order, including a closing point. The output is what
            // New(XmlReader) reads back.
            sb.Append(@"<Polyline2D>");
            foreach (var p in m_points)
                sb.Append(p.ToXml(significantFigures));
            sb.Append(@"</Polyline2D>");
            return sb.ToString();
            }

        /// <summary>
        ///An XmlElement containing information about this IsmPolyline2D to display this value using TreeView.
        /// </summary>
        /// <param name="xmlDoc">An XmlDocument.</param>
        /// <param name="rootNode">Root XmlElement.</param>
        /// <param name="significantFigures">A positive integer indicating remaining significant figures.</param>
        /// <param name="nameOverride">		The name to be shown in the TreeView. 
        /// If null, "Polyline2D" is used.</param>
        /// <param name="userUnit">The unit type of measurement of this 
        /// IsmPolyline2D as defined by the user.</param>
        public override void GetPropertyObjectTreeViewContent(XmlDocument xmlDoc, XmlElement rootNode, int significantFigures, string nameOverride, string userUnit)
            {
            // The label goes on the caller's root element; each point is added beneath it as a
            // child labelled "Point 0", "Point 1", and so on.
            XmlElement vlabel = rootNode;
            XmlAttribute attr = xmlDoc.CreateAttribute("displayLabel");
            attr.Value = FormatTreeViewContentNodeDisplayLabel(nameOverride, "Polyline2D");
            vlabel.Attributes.Append(attr);

            for (int i = 0; i < m_points.Length; i++)
                {
                IsmPoint2D p = m_points[i];
                string ptName = String.Format("Point {0}", i);

                XmlElement pointNode = xmlDoc.CreateElement("IsmPoint2D");
                p.GetPropertyObjectTreeViewContent(xmlDoc, pointNode, significantFigures, ptName, userUnit);
                vlabel.AppendChild(pointNode);
                }
            }

        /// <summary>
        /// Generates string containing information about this IsmPolyline2D to display 
        /// this value as part of an editable/read-only IsmPolyline2D UI object.
        /// </summary>
        /// <param name="significantFigures">A positive integer indicating remaining significant figures.</param>
        /// <returns>String for user interface display.</returns>
        public override string UserString(int significantFigures)
            {
            return IsmGeometryParser.ToUserString(this, significantFigures);
            }

        /// <summary>
        /// Indicates whether the instance is primitive or composite.
        /// </summary>
        /// <value>
        /// A boolean indicating if this instance is a primitive curve.  
        /// </value>
        /// <remarks>A primitive curve is atomic and is not 
        /// composed of other curves. IsmLineSegment2D and IsmArc2D
        /// are primitives.
        /// A composite curve is composed of one or more primitive 
        /// curves.  IsmPolyline2D and IsmCurveChain2D are composites.
        /// </remarks>
        public override bool IsPrimitive
            {
            get { return false; }
            }

        /// <summary>
        /// Converts this IsmCurve2D to an IsmCurveChain2D composed
        /// solely of primitives.
        /// </summary>
        /// <return>An IsmCurveChain2D with IsmLineSegment2D
        /// as components.</return>
        public override IsmCurveChain2D ToPrimitiveChain()
            {
            // Always at least one segment, since every polyline holds at least two points.
            int numSegments = SegmentCount;
            IsmCurve2D[] segments = new IsmCurve2D[numSegments];

            for (int ci = 0; ci < numSegments; ci++)
                segments[ci] = Segment(ci);

            return new IsmCurveChain2D(segments);
            }


        /// <summary>
        /// Type of this 2D Curve.
        /// </summary>
        public override Api_5_0.IsmCurve2DType CurveType
            {
            get { return Api_5_0.IsmCurve2DType.Polyline; }
            }

        /// <summary>
        /// Determines whether a polyline is closed.
        /// </summary>
        /// <returns>true if point count greater than 2, and
        /// first point is within proximity of last point.  False otherwise.</returns>
        public override bool IsClosed(double proportionalTolerance, double absoluteTolerance)
            {
            // Two points make a single segment, which can never count as closed, even if both
            // points coincide.
            int numPoints = PointCount;

            if (numPoints <= 2)
                return false;

            IsmPoint2D startPoint = StartPoint;
            IsmPoint2D endPoint = EndPoint;

            // Compares only the end points within tolerance; it does not check that the outline is
            // simple or that any points lie between.
            return startPoint.Equals(endPoint, proportionalTolerance, absoluteTolerance);
            }

        /// <summary>
        /// Determines whether two curves are conceptually identical within some tolerance.
        /// </summary>
        /// <param name="other">A second IsmCurve2D against which to compare.</param>
        /// <param name="proportionalTolerance">Constant of proportionality between any distance and its directly 
        /// associated tolerance.</param>
        /// <param name="absoluteTolerance">Distances smaller than this absolute tolerance are 
        /// negligible and treated as zero. This parameter is expressed in terms of the units as 
        /// defined by the ActiveStructuralPhysicalModel on the client application.</param>
        /// <returns>True, if both are polylines with the same number of points and each pair of
        /// corresponding points is equal within tolerance. False otherwise.</returns>
        public override bool Equals(IsmCurve2D other, double proportionalTolerance, double absoluteTolerance)
            {
            // Only another polyline can match. A curve chain or line segment with the same
            // geometry returns false.
            IsmPolyline2D line = other as IsmPolyline2D;
            if (line == null)
                return false;

            // The comparison depends on order and point count. The same outline with a reversed
            // order, or with a different start point, does not match.
            int numPoints = PointCount;
            if (numPoints != line.PointCount)
                return false;

            for (int i = 0; i < numPoints; i++)
                {
                if (!Point(i).Equals(line.Point(i), proportionalTolerance, absoluteTolerance))
                    return false;
                }

            return true;
            }

        /// <summary>
        /// The distance along the curve from the start point to the end point. Read only.
        /// </summary>
        /// <value>The length in the units as defined by the ActiveStructuralPhysicalModel on the client application.</value>
        public override double Length
            {
            get
                {
                EnsureCachedEcGeometry();
                // The length comes from the cached line string built from all stored points, so a
                // closing point adds the closing edge.
                return m_cachedLineString.Length();
                }
            }
        
        /// <summary>
        /// Returns an IsmPolyline2D that is a polyline form of this curve.
        /// </summary>
        /// <param name="maxError">Maximum tolerated distance from input curve to output
        /// polyline.</param>
        /// <returns>This instance, which is already a polyline.</returns>
        public override IsmPolyline2D ToPolyline(double maxError)
            {
            // Returns the same instance, not a copy; this relies on the polyline being immutable.
            return this;
            }

        /// <summary>
        /// Direction for a unit of length at the end of the current curve.
        /// </summary>
        /// <value>
        /// The direction of the last segment at its end point.
        /// </value>
        /// <remarks>
        /// This data member represents the derivative, in a mathematical sense,
        /// at the point that indicates the traversing information at the end point.
        /// </remarks>
        public override IsmPoint2D EndDirection
            {
            get
                {
                // Direction at the end of the last segment.
                return Segment(SegmentCount - 1).EndDirection;
                }
            }

        /// <summary>
        /// The IsmPoint2D at the end of the curve.
        /// </summary>
        /// <value>
        /// The end location of the curve. 
        /// </value>
        public override IsmPoint2D EndPoint
            {
            get { return Point(PointCount - 1); }
            }

        /// <summary>
        /// Direction for a unit of length at the start of the current curve.
        /// </summary>
        /// <value>
        /// The direction of the first segment at its start point.
        /// </value>
        /// <remarks>
        /// This data member represents the derivative, in a mathematical sense,
        /// at the point that indicates the traversing information at the start point.
        /// </remarks>
        public override IsmPoint2D StartDirection
            {
            get
                {
                // Direction at the beginning of the first segment.
                return Segment(0).StartDirection;
                }
            }

        /// <summary>
        /// The IsmPoint2D at the start of this curve.
        /// </summary>
        /// <value>
        /// The start location of this curve.
        /// </value>
        public override IsmPoint2D StartPoint
            {
            get { return Point(0); }
            }


        /// <summary>
        /// Direction for a given offset along the length.
        /// </summary>
        /// <returns>
        /// The derivative at the given length in terms of IsmPoint2D.
        /// </returns>
        public override IsmPoint2D DirectionAlongLength(double distance)
            {
            // Running total of the lengths of the segments already passed.
            double currentSegmentLength = 0;
            int numSegments = SegmentCount;

            for (int i = 0; i < numSegments; i++)
                {
                IsmLineSegment2D segment = Segment(i);
                double segmentLength = segment.Length;

                // Distance measured from the start of the current segment. A negative input gives
                // a negative value in segment 0, which is passed on as it is.
                double segmentDistance = distance - currentSegmentLength;

                // The first segment whose end is at or beyond the distance takes the lookup, so a
                // distance exactly at a vertex uses the earlier segment. The last segment takes
                // any distance past the total length. Zero-length segments are skipped unless the
                // distance falls at their start.
                if (segmentDistance <= segmentLength || (i == numSegments - 1))
                    {
                    return segment.DirectionAlongLength(segmentDistance);
                    }

                currentSegmentLength += segmentLength;
                }

            // Unreachable while at least one segment exists, since the last pass always returns.
            return null;
            }        

        /// <summary>
        /// Determines the direction at the point that is the indicated ratio [0, 1]  
        /// along the curves length from the start point to the end point.
        /// </summary>
        /// <returns>
        /// The corresponding direction along the ratio in IsmPoint2D.
        /// </returns>
        public override IsmPoint2D DirectionAlongRatio(double ratio)
            {
            // For example, ratio 0.5 on a polyline of length 10 becomes a distance of 5.
            double distance = ratio * Length;
            return DirectionAlongLength(distance);
            }

        /// <summary>
        /// Determines the point at the indicated ratio [0, 1]  along the 
        /// curves length from the start point to the end point.
        /// </summary>
        /// <returns>
        /// The corresponding point along the ratio in IsmPoint2D.
        /// </returns>
        public override IsmPoint2D PointAlongRatio(double ratio)
            {
            EnsureCachedEcGeometry();
            // The ratio is a fraction of the whole length, not of the point index. Z is 0 in the
            // cache and is dropped here.
            DPoint3d tempPt = m_cachedLineString.PointAtFraction(ratio);
            IsmPoint2D pt = new IsmPoint2D(tempPt.x, tempPt.y);
            return pt;
            }

        /// <summary>
        /// Determines the point at a specified distance along the length
        /// from the start point.
        /// </summary>
        /// <param name="distance">
        /// Distance from start point.
        /// "Zero" is not an error; returning the first point is a legitimate result.</param>
        /// <returns>The corresponding offset as an IsmPoint2D.</returns>
        public override IsmPoint2D PointAlongLength(double distance)
            {
            EnsureCachedEcGeometry();
            // Any out-of-range rejection happens in ValidatedPointAlongLengthDistance before the
            // division below.
            ValidatedPointAlongLengthDistance(distance);

            // Converts the distance to a fraction: a distance of 3 on a length of 12 gives 0.25. A
            // polyline of zero length divides by zero here.
            DPoint3d tempPt = m_cachedLineString.PointAtFraction(distance / Length);
            IsmPoint2D pt = new IsmPoint2D(tempPt.x, tempPt.y);
            return pt;
            }

        /// <summary>
        /// Generate a mirrored version, where x is replaced with -x.
        /// </summary>
        /// <returns>
        /// A new IsmCurve2D that is mirrored about Y axis from
        /// this instance.
        /// </returns>
        protected override IsmCurve2D MirroredAboutYAxis_Curve()
            {
            return MirroredAboutYAxis();
            }

        /// <summary>
        /// Generate an offset version, where x is replaced with x + diffX,
        /// y is replaced with y + diffY.
        /// </summary>
        /// <param name="offset">Horizontal offset of distX and distY to be added.</param>
        /// <returns>A new IsmCurve2D that is translated from this instance.</returns>
        protected override IsmCurve2D Offset_Curve(IsmPoint2D offset)
            {
            return Offset(offset);
            }

        /// <summary>
        /// Generate a reversed version, so start point is replaced with end point,
        /// end point is replaced with start point, intermediate points are rotated
        /// along.
        /// </summary>
        /// <returns>A new IsmCurve2D that is reverse of this instance
        /// of curve from start to end.</returns>
        protected override IsmCurve2D Reversed_Curve()
            {
            return Reversed();
            }

        /// <summary>
        /// Generate a rotated version, so each end point is replaced
        /// with rotated point of itself along the origin.
        /// </summary>
        /// <param name="angle">angle to be rotated by in radians.
        /// negative angle for clockwise.</param>
        /// <returns>A new IsmCurve2D that is rotated about the origin from 
        /// this instance.</returns>
        protected override IsmCurve2D Rotated_Curve(double angle)
            {
            return Rotated(angle);
            }

        /// <summary>
        /// Generate a  version, so each point is rotated using
        /// a given center.
        /// </summary>
        /// <param name="center">An IsmPoint2D that is the center to rotate each end point about.</param>
        /// <param name="angle">angle to be rotated by in radians.
        /// negative angle for clockwise.</param>
        /// <returns>A new IsmCurve2D that is rotated about the specified center from 
        /// this instance.</returns>
        protected override IsmCurve2D RotatedAbout_Curve(IsmPoint2D center, double angle)
            {
            return RotatedAbout(center, angle);
            }

        /// <summary>
        /// Generate a  version, so each point is scaled by the given proportion factor.
        /// Negative factor is allowed.
        /// </summary>
        /// <param name="scaleFactor">scale to multiply each point by.</param>
        /// <returns>A curve that is scaled from this instance.</returns>
        protected override IsmCurve2D Scaled_Curve(double scaleFactor)
            {
            return Scaled(scaleFactor);
            }

        /// <summary>
        /// Generates intersection points of lines - there may be zero intersections.
        /// </summary>
        /// <param name="pt1">First point used to define a line.</param>
        /// <param name="pt2">Second point used to define a line.</param>
        /// <param name="intersections">List of intersections that are appended
        /// to generated intersections in this method.</param>
        /// <param name="tolerance">Tolerance in distance unit as of the active model.</param>
        protected override void LineIntersection(IsmPoint2D pt1, IsmPoint2D pt2, List<IsmPoint2D> intersections, double tolerance)
            {
            // Results are added in segment order. A line through a shared vertex can be reported
            // by both adjacent segments.
            var len = SegmentCount;

            for (var i = 0; i < len; i++)
                {
                var segment = Segment(i);
                intersections.AddRange(segment.LineIntersection(pt1, pt2, tolerance));
                }
            }

        /// <summary>
        /// Map this instance of IsmCurve2D to the XY-plane by returning
        /// an IsmCurve3D that is translated. The coordinate in an IsmCurve3D that 
        /// corresponds to Z in an IsmCurve2D is set to 'zero' value in the length unit 
        /// as defined by the ActiveStructuralPhysicalModel to which this instance belongs.
        /// </summary>
        public override IsmCurve3D MappedToXYPlane()
            {
            int maxIndex = PointCount;
            // One 3D point per stored point, in the same order. A closing point is copied as an
            // ordinary point, so no closing flag is passed.
            var inCurve2D = new IsmPoint3D[maxIndex];

            for (int index = 0; index < maxIndex; index++)
                {
                inCurve2D[index] = Point(index).MappedToXYPlane();
                }

            return new IsmPolyline3D(inCurve2D, IsmPolylineCreationFlags.None);
            }

        /// <summary>
        /// Map this instance of IsmCurve2D to the YZ-plane by returning
        /// an IsmCurve3D that is rotated by -90 degrees about Z and then mirrored about
        /// the new Y axis.
        /// </summary>
        public override IsmCurve3D MappedToYZPlane()
            {
            int maxIndex = PointCount;
            var inCurve2D = new IsmPoint3D[maxIndex];

            for (int index = 0; index < maxIndex; index++)
                {
                inCurve2D[index] = Point(index).MappedToYZPlane();
                }

            return new IsmPolyline3D(inCurve2D, IsmPolylineCreationFlags.None);
            }

        /// <summary>
        /// Map this instance of IsmCurve2D to the ZX-plane by returning
        /// an IsmCurve3D that is mirrored about X.
        /// </summary>
        public override IsmCurve3D MappedToZXPlane()
            {
            int maxIndex = PointCount;
            var inCurve2D = new IsmPoint3D[maxIndex];

            for (int index = 0; index < maxIndex; index++)
                {
                inCurve2D[index] = Point(index).MappedToZXPlane();
                }

            return new IsmPolyline3D(inCurve2D, IsmPolylineCreationFlags.None);
            }

        /// <summary>
        /// IIsmPolyline2D: Retrieve one point from the polyline.
        /// </summary>
        /// <param name="index">Index of point to retrieve. Must be non-negative and less than PointCount.</param>
        /// <returns>An IsmPoint2D whose value will not change by any subsequent operation performed on the IsmPolyline2D.</returns>
        public IsmPoint2D Point(int index)
            {
            // PointCount is at least 2, so valid indexes always include 0 and 1.
            if (index < 0 || index >= PointCount)
                IsmExceptionHelper.ThrowArgumentInvalid("index", "Index must be non-negative and less than PointCount");

            return m_points[index];
            }

        /// <summary>
        /// Count of points in the polyline.
        /// </summary>
        public int PointCount
            {
            get
                {
                return m_points.Length;
                }
            }

        /// <summary>
        /// The requested line segment formed from the point at this index and the one at this index + 1.
        /// </summary>
        /// <param name="index"> The index of the segment to be retrieved. </param>
        /// <returns> A new IsmLineSegment2D whose value will not change by any subsequent operation performed on the polyline. </returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Index must be non-negative and less than SegmentCount.
        /// </exception>
        public IsmLineSegment2D Segment(int index)
            {
            // Valid indexes run from 0 to PointCount - 2, so Point(index + 1) below stays in
            // range.
            if (index < 0 || index >= SegmentCount)
                IsmExceptionHelper.ThrowArgumentInvalid("index", "Index must be non-negative and less than SegmentCount.");

            var startPoint = Point(index);
            var endPoint = Point(index + 1);

            // A new segment is created on every call. Loops that call Segment repeatedly allocate
            // each time.
            return new IsmLineSegment2D(startPoint, endPoint);
            }

        /// <summary>
        /// Count of line segments in the line string.
        /// </summary>
        public int SegmentCount
            {
            get
                {
                // With n points there are n - 1 segments; a closed square holds 5 points and 4
                // segments.
                return m_points.Length - 1;
                }
            }

        /// <summary>
        /// Keep a cached value of the polyline (for multiple CommonGeometry() method).
        /// </summary>
        private static object m_cacheLock = new Object();
        /// <summary>
        /// Stays null until first use; it is written only inside EnsureCachedEcGeometry.
        /// </summary>
        private LineString m_cachedLineString = null;
        private void EnsureCachedEcGeometry()
            {
            // Checked outside the lock first so that the usual case of an already-built cache
            // takes no lock.
            if (m_cachedLineString == null)
                {
                // The lock object is static and shared by all instances, so building the cache for
                // one polyline blocks building it for any other.
                lock (m_cacheLock)
                    {
                    // Checked again inside the lock, so a thread that waited does not rebuild a
                    // cache another thread has just finished.
                    if (m_cachedLineString == null)
                        {
                        // refresh cache
                        LineString cachedLineString = new LineString();
                        int numPoints = PointCount;
                        for (int i = 0; i < numPoints; i++)
                            {
                            IsmPoint2D point = m_points[i];
                            // Points are lifted to the z = 0 plane.
                            cachedLineString.AddPoint(new DPoint3d(point.X, point.Y, 0));
                            }

                        // Tagged before the field is set, so the cache is never visible without
                        // its tag.
                        IsmGeometryHelper.AddIsmGeometryTag(cachedLineString, "IsmPolyline2D");
                        m_cachedLineString = cachedLineString;
                        }
                    }
                }
            }

        /// <summary>
        /// Create new IsmPolyline2D by mirroring this polyline's points across the Y-axis (x=0).
        /// </summary>
        /// <returns>new polyline mirrored across Y-axis</returns>
        public IsmPolyline2D MirroredAboutYAxis()
            {
            int numPoints = PointCount;
            var pts = new IsmPoint2D[numPoints];
            for (int i = 0; i < numPoints; i++)
                pts[i] = Point(i).MirroredAboutYAxis();
            // Mirroring about x = 0 reverses the winding of a closed outline, while the order of
            // the points is kept.
            return new IsmPolyline2D(pts, IsmPolylineCreationFlags.None);
            }

        /// <summary>
        /// Create new IsmPolyline2D by adding offset to this polyline's points.
        /// </summary>
        /// <param name="offset"> The offset by which to modify x and y coordinates </param>
        /// <returns> A copy of this polyline, translated by the specified distance. </returns>
        public IsmPolyline2D Offset(IsmPoint2D offset)
            {
            int numPoints = PointCount;
            var pts = new IsmPoint2D[numPoints];
            for (int i = 0; i < numPoints; i++)
                pts[i] = Point(i).Offset(offset);
            // All transforms keep the point count and order, and pass no closing flag, so a stored
            // closing point is carried over as an ordinary point.
            return new IsmPolyline2D(pts, IsmPolylineCreationFlags.None);
            }

        /// <summary>
        /// Create new IsmPolyline2D with scale factor.
        /// </summary>
        /// <param name="scaleFactor"> The number by which to multiply the coordinates of the points </param>
        /// <returns> A copy of this polyline, scaled by the specified factor. </returns>
        public IsmPolyline2D Scaled(double scaleFactor)
            {
            int numPoints = PointCount;
            var pts = new IsmPoint2D[numPoints];
            for (int i = 0; i < numPoints; i++)
                pts[i] = Point(i).Scaled(scaleFactor);
            return new IsmPolyline2D(pts, IsmPolylineCreationFlags.None);
            }

        /// <summary>
        /// Create new IsmPolyline2D with rotation.
        /// </summary>
        /// <param name="angle"> The angle by which to rotate the points around the origin </param>
        /// <returns> A new polyline, rotated by the specified angle. </returns>
        public IsmPolyline2D Rotated(double angle)
            {
            int numPoints = PointCount;
            var pts = new IsmPoint2D[numPoints];
            for (int i = 0; i < numPoints; i++)
                pts[i] = Point(i).Rotated(angle);
            return new IsmPolyline2D(pts, IsmPolylineCreationFlags.None);
            }

        /// <summary>
        /// Create new IsmPolyline2D by rotating this polyline's points using input parameters.
        /// </summary>
        /// <param name="center"> The point about which to rotate the polyline's points. </param>
        /// <param name="angle"> The angle by which to rotate the polyline's points. </param>
        /// <returns> A new polyline, rotated by the specified angle about the specified point. </returns>
        public IsmPolyline2D RotatedAbout(IsmPoint2D center, double angle)
            {
            int numPoints = PointCount;
            var pts = new IsmPoint2D[numPoints];
            for (int i = 0; i < numPoints; i++)
                pts[i] = Point(i).RotatedAbout(center, angle);
            return new IsmPolyline2D(pts, IsmPolylineCreationFlags.None);
            }

        /// <summary>
        /// Returns a new polyline with the points in the opposite order: the last point becomes
        /// index 0. For example, A,B,C becomes C,B,A.
        /// </summary>
        public IsmPolyline2D Reversed()
            {
            int numPoints = PointCount;
            var pts = new IsmPoint2D[numPoints];
            for (int i = 0; i < numPoints; i++)
                {
                // Writes to the mirrored index, so one pass fills the array with no separate swap
                // step.
                int j = numPoints - i - 1;
                pts[j] = Point(i);
                }
            return new IsmPolyline2D(pts, IsmPolylineCreationFlags.None);
            }

        #region --------------------- IIsmPolyline2D --------------------------
        // IIsmPolyline2D Members
        Api_3_0.IIsmPolyline2D Api_3_0.IIsmPolyline2D.MirroredAboutYAxis() { return this.MirroredAboutYAxis(); }

        /// <summary>
        /// The interface-typed point is converted with SC.Cast before the shared implementation is
        /// called; the other versioned members below do the same.
        /// </summary>
        Api_3_0.IIsmPolyline2D Api_3_0.IIsmPolyline2D.Offset(Api_3_0.IIsmPoint2D distance) { return this.Offset(SC.Cast(distance)); }

        Api_3_0.IIsmPoint2D Api_3_0.IIsmPolyline2D.Point(int index) { return this.Point(index); }

        int Api_3_0.IIsmPolyline2D.PointCount { get { return this.PointCount; } }

        Api_3_0.IIsmPolyline2D Api_3_0.IIsmPolyline2D.Rotated(double angle) { return this.Rotated(angle); }

        Api_3_0.IIsmPolyline2D Api_3_0.IIsmPolyline2D.RotatedAbout(Api_3_0.IIsmPoint2D center, double angle) { return this.RotatedAbout(SC.Cast(center), angle); }

        Api_3_0.IIsmLineSegment2D Api_3_0.IIsmPolyline2D.Segment(int index) { return this.Segment(index); }

        int Api_3_0.IIsmPolyline2D.SegmentCount { get { return this.SegmentCount; } }


        // IIsmPolyline2D Members
        Api_4_0.IIsmPolyline2D Api_4_0.IIsmPolyline2D.MirroredAboutYAxis() { return this.MirroredAboutYAxis(); }

        Api_4_0.IIsmPolyline2D Api_4_0.IIsmPolyline2D.Offset(Api_4_0.IIsmPoint2D distance) { return this.Offset(SC.Cast(distance)); }

        Api_4_0.IIsmPoint2D Api_4_0.IIsmPolyline2D.Point(int index) { return this.Point(index); }

        int Api_4_0.IIsmPolyline2D.PointCount { get { return this.PointCount; } }

        Api_4_0.IIsmPolyline2D Api_4_0.IIsmPolyline2D.Rotated(double angle) { return this.Rotated(angle); }

        Api_4_0.IIsmPolyline2D Api_4_0.IIsmPolyline2D.RotatedAbout(Api_4_0.IIsmPoint2D center, double angle) { return this.RotatedAbout(SC.Cast(center), angle); }

        Api_4_0.IIsmLineSegment2D Api_4_0.IIsmPolyline2D.Segment(int index) { return this.Segment(index); }

        int Api_4_0.IIsmPolyline2D.SegmentCount { get { return this.SegmentCount; } }


        // IIsmPolyline2D Members
        Api_5_0.IIsmPolyline2D Api_5_0.IIsmPolyline2D.MirroredAboutYAxis() { return this.MirroredAboutYAxis(); }

        Api_5_0.IIsmPolyline2D Api_5_0.IIsmPolyline2D.Offset(Api_5_0.IIsmPoint2D distance) { return this.Offset(SC.Cast(distance)); }

        Api_5_0.IIsmPoint2D Api_5_0.IIsmPolyline2D.Point(int index) { return this.Point(index); }

        int Api_5_0.IIsmPolyline2D.PointCount { get { return this.PointCount; } }

        Api_5_0.IIsmPolyline2D Api_5_0.IIsmPolyline2D.Rotated(double angle) { return this.Rotated(angle); }

        Api_5_0.IIsmPolyline2D Api_5_0.IIsmPolyline2D.RotatedAbout(Api_5_0.IIsmPoint2D center, double angle) { return this.RotatedAbout(SC.Cast(center), angle); }

        Api_5_0.IIsmLineSegment2D Api_5_0.IIsmPolyline2D.Segment(int index) { return this.Segment(index); }

        int Api_5_0.IIsmPolyline2D.SegmentCount { get { return this.SegmentCount; } }

        #endregion --------------------- IIsmPolyline2D --------------------------
        }
    }

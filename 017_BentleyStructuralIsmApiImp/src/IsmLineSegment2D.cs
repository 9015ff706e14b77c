using System;
using System.Collections.Generic;
using System.Xml;
using System.Text;

namespace Bentley.Structural.Ism.ApiImp
	{
	/// <summary>
	/// Represents a 2D line segment defined by its start and end points
	/// </summary>
	public class IsmLineSegment2D : IsmCurve2D, Bentley.Structural.Ism.Api_3_0.IIsmLineSegment2D, Bentley.Structural.Ism.Api_4_0.IIsmLineSegment2D, Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D
		{
		/// <summary>
		/// The point objects passed in are stored by reference, not copied, and every transform
		/// below builds new points, so this segment never changes its endpoints after construction.
		/// </summary>
		private IsmPoint2D m_startPoint = null;
		private IsmPoint2D m_endPoint = null;

		/// <summary>
		/// Instantiates ISM line segment from Point2D
		/// </summary>
		public IsmLineSegment2D(IsmPoint2D pt0, IsmPoint2D pt1)
			{
			m_startPoint = pt0;
			m_endPoint = pt1;
			}

		/// <summary>
		/// Instantiates ISM segment from components
		/// </summary>
		public IsmLineSegment2D(double x0, double y0, double x1, double y1)
			: this(new IsmPoint2D(x0, y0), new IsmPoint2D(x1, y1))
			{
			}

		/// <summary>
		/// Only the first two coordinates are used, so any z value of a 3D source point is dropped.
		/// </summary>
		private void InternalSet(double x0, double y0, double x1, double y1)
			{
			m_startPoint = new IsmPoint2D(x0, y0);
			m_endPoint = new IsmPoint2D(x1, y1);
			}

		private void InternalSet(Bentley.Geometry.DPoint2d startPoint, Bentley.Geometry.DPoint2d endPoint)
			{
			InternalSet(startPoint.x, startPoint.y, endPoint.x, endPoint.y);
			}

		private void InternalSet(Bentley.Geometry.DPoint3d startPoint, Bentley.Geometry.DPoint3d endPoint)
			{
			InternalSet(startPoint.x, startPoint.y, endPoint.x, endPoint.y);
			}

		/// <summary>
		/// Instantiates ISM segment from a Common geometry line segment
		/// </summary>
		/// <param name="lineSegment">Common geometry</param>
		public IsmLineSegment2D(Bentley.Geometry.Common.ILineSegment lineSegment)
			{
			Bentley.Geometry.DPoint3d startPoint, endPoint;

			// The Common geometry segment is always 3D; its z values are discarded by the
			// InternalSet overload for DPoint3d.
			lineSegment.GetLineSegment(out startPoint, out endPoint);

			InternalSet(startPoint, endPoint);
			}

		/// <summary>
		/// Instantiates ISM segment from a MDL geometry line segment
		/// </summary>
		/// <param name="lineSegment">MDL geometry</param>
		public IsmLineSegment2D(Bentley.Geometry.DSegment3d lineSegment)
			{
			InternalSet(lineSegment.StartPoint, lineSegment.EndPoint);
			}

		/// <summary>
		/// Reads XML and populates object.
		/// </summary>
		/// <param name="reader">xmlreader with XML</param>
		public static IsmLineSegment2D New(System.Xml.XmlReader reader)
			{
			// Complain if not proper XML element type
			CheckAtElementType(reader, "LineSegment2D");
			// Read into element
			reader.ReadStartElement();

			// The child order is the contract: the first point element read is the start, the
			// second the end, matching the order ToXml writes them.
			IsmPoint2D startPoint = IsmPoint2D.New(reader);
			IsmPoint2D endPoint = IsmPoint2D.New(reader);

			reader.ReadEndElement();

			// Instantiate from populated values
			return new IsmLineSegment2D(startPoint, endPoint);
			}

		/// <summary>
		/// Returns a Common geometry representation of the ISM geometry
		/// </summary>
		public override Bentley.Geometry.Common.IGeometry CommonGeometry()
			{
			// The Common geometry is built in 3D with z set to zero for both ends.
			Bentley.Geometry.Common.IGeometry geometry = new Bentley.Geometry.Common.LineSegment(
				new Bentley.Geometry.DPoint3d(StartPoint.X, StartPoint.Y, 0), new Bentley.Geometry.DPoint3d(EndPoint.X, EndPoint.Y, 0));
			// The tag records that this geometry came from a 2D ISM segment, so other code can
			// tell it apart from a 3D line.
			IsmGeometryHelper.AddIsmGeometryTag(geometry, "IsmLineSegment2D");
			return geometry;
			}

		/// <summary>
		/// Returns XML representation of ISM object
		/// </summary>
		/// <param name="significantFigures">Precision</param>
		/// <returns></returns>
		public override string ToXml(int significantFigures)
			{
			// Use stringbuilder for performance
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			// Build XML by appending elements and attribtues
			builder.Append("<LineSegment2D>");
			// Start is written before end; New reads them back in this same order, so swapping
			// these lines reverses every round-tripped segment.
			builder.Append(m_startPoint.ToXml(significantFigures));
			builder.Append(m_endPoint.ToXml(significantFigures));
			builder.Append("</LineSegment2D>");
			// Return XML string
			return builder.ToString();
			}
        public override void GetPropertyObjectTreeViewContent(System.Xml.XmlDocument xmlDoc, System.Xml.XmlElement rootNode, int significantFigures, string nameOverride, string userUnit)
		{
			// The caller's root node is filled in place with a display label and two point
			// children; nothing new is returned.
			XmlElement curveRoot = rootNode;

			XmlAttribute nameAttribute = xmlDoc.CreateAttribute("displayLabel");
			nameAttribute.Value = FormatTreeViewContentNodeDisplayLabel( nameOverride, "LineSegment2D" ); 

			curveRoot.Attributes.Append( nameAttribute );
			XmlElement startPointRoot = xmlDoc.CreateElement("IsmPoint2D");
			XmlElement endPointRoot = xmlDoc.CreateElement("IsmPoint2D");
			m_startPoint.GetPropertyObjectTreeViewContent(xmlDoc, startPointRoot, significantFigures, "Start Point", userUnit);
			m_endPoint.GetPropertyObjectTreeViewContent(xmlDoc, endPointRoot, significantFigures, "End Point", userUnit);
			curveRoot.AppendChild(startPointRoot);
			curveRoot.AppendChild(endPointRoot);
		}
			
		/// <summary>
        /// Returns a user-readable string of the ISM geometry object.
		/// </summary>
		/// <param name="significantFigures">Number of significant figures</param>
		/// <returns></returns>
		public override string UserString(int significantFigures)
			{
			return IsmGeometryParser.ToUserString(this, significantFigures);
			}

		/// <summary>
		/// Bounding Box.
		/// </summary>
		public override IsmBoundingBox2D BoundingBox
			{
			get { return new IsmBoundingBox2D(this); }
			}

        /// <summary>
        /// Curve type
        /// </summary>
        public override Api_5_0.IsmCurve2DType CurveType
            {
            get { return Api_5_0.IsmCurve2DType.LineSegment; }
            }

		/// <summary>
		/// Indicates whether this object is closed.
		/// </summary>
        /// <param name="proportionalTolerance">Proportional tolerance to use for the comparison.</param>
        /// <param name="absoluteTolerance">Absolute tolerance to use for the comparison.</param>
        public override bool IsClosed(double proportionalTolerance, double absoluteTolerance)
			{
			// A straight segment can never be closed, even when its two endpoints coincide.
			return false;
			}

		/// <summary>
		/// Indicates whether this object is a primitive.
		/// </summary>
		public override bool IsPrimitive
			{
			get { return true; }
			}

		/// <summary>
		/// Chord length of this curve
		/// </summary>
		public override double Length
			{
			// Length is zero for a degenerate segment, which makes PointAlongLength divide by
			// zero.
			get { return StartPoint.Distance(EndPoint); }
			}

        /// <summary>
        /// Checks if this object lies within the specified tolerance to another curve.
        /// </summary>
        /// <param name="other">Other curve to compare with.</param>
        /// <param name="proportionalTolerance">Proportional tolerance to use for the comparison.</param>
        /// <param name="absoluteTolerance">Absolute tolerance to use for the comparison.</param>
        public override bool Equals(IsmCurve2D other, double proportionalTolerance, double absoluteTolerance)
			{
			// Only another line segment can compare equal; a curve of any other type with the same
			// endpoints returns false.
			IsmLineSegment2D otherAsSegment = other as IsmLineSegment2D;

			if (otherAsSegment == null)
				{
				return false;
				}

			// Comparison is direction sensitive: a segment and its reversed copy are not equal.
			return StartPoint.Equals(otherAsSegment.StartPoint, proportionalTolerance, absoluteTolerance) &&
				EndPoint.Equals(otherAsSegment.EndPoint, proportionalTolerance, absoluteTolerance);
			}

        /// <summary>
        /// Converts this curve to a Primitive chain.
        /// </summary>
        /// <returns></returns>
        public override IsmCurveChain2D ToPrimitiveChain()
			{
			return new IsmCurveChain2D(new IsmCurve2D[] { this });
			}

        /// <summary>
        /// Converts this curve to a polyline.
        /// </summary>
        /// <param name="maxError">Maximum gap from curve to start of polyline segment.</param>
        /// <returns></returns>
        public override IsmPolyline2D ToPolyline(double maxError)
			{
			// A line segment is already exact as a polyline, so maxError is ignored and only the
			// two endpoints are used.
			return new IsmPolyline2D(new IsmPoint2D[] { StartPoint, EndPoint }, IsmPolylineCreationFlags.None);
			}

		/// <summary>
		/// Direction at the specified distance along the curve.
		/// </summary>
		/// <param name="distance">Distance along the curve.</param>
		/// <returns></returns>
		public override IsmPoint2D DirectionAlongLength(double distance)
			{
			// Direction is the same everywhere along a straight segment, so the distance and ratio
			// arguments are ignored.
			return UnitVector();
			}

		/// <summary>
		/// Direction at the specified ratio along the curve.
		/// </summary>
		/// <param name="ratio">Ratio along the curve, between 0 and 1, inclusive.</param>
		/// <returns></returns>
		public override IsmPoint2D DirectionAlongRatio(double ratio)
			{
			return UnitVector();
			}

		/// <summary>
		/// End direction of this curve
		/// </summary>
		public override IsmPoint2D EndDirection
			{
			get { return UnitVector(); }
			}

		/// <summary>
		/// End point of this curve
		/// </summary>
		public override IsmPoint2D EndPoint
			{
			get { return m_endPoint; }
			}

		/// <summary>
		/// Start direction of this curve
		/// </summary>
		public override IsmPoint2D StartDirection
			{
			get { return UnitVector(); }
			}

		/// <summary>
		/// Start point of this curve
		/// </summary>
		public override IsmPoint2D StartPoint
			{
			get { return m_startPoint; }
			}

		/// <summary>
		/// Point at the specified distance along the curve.
		/// </summary>
		/// <param name="distance">Length along the curve</param>
		/// <returns></returns>
		public override IsmPoint2D PointAlongLength(double distance)
			{
			// Distance is converted to a ratio by dividing by the length; for a segment of length
			// 10, a distance of 2.5 gives ratio 0.25. The distance is not limited, so values past
			// either end extrapolate along the line.
			return PointAlongRatio(distance / Length);
			}

        /// <summary>
        /// Point at the specified ratio along the curve.
        /// </summary>
        /// <param name="ratio">Fraction along the curve, between 0 and 1, inclusive</param>
        /// <returns></returns>
        public override IsmPoint2D PointAlongRatio(double ratio)
			{
			// Linear interpolation: ratio 0 gives the start, 1 the end, 0.5 the midpoint. Ratios
			// outside [0,1] return points on the infinite line beyond the ends.
			return StartPoint.Times(1 - ratio).Plus(EndPoint.Times(ratio));
			}

		/// <summary>
		/// Returns a copy of this curve mirrored about the y-axis.
		/// </summary>
		protected override IsmCurve2D MirroredAboutYAxis_Curve()
			{
			return MirroredAboutYAxis();
			}

		/// <summary>
		/// Returns a copy of this curve modified by the specified offset.
		/// </summary>
		/// <param name="offset">Offset between the original object and the new one</param>
		protected override IsmCurve2D Offset_Curve(IsmPoint2D offset)
			{
			return Offset(offset);
			}

		/// <summary>
		/// Returns a copy of this curve rotated by the specified parameters.
		/// </summary>
		protected override IsmCurve2D Rotated_Curve(double angle)
			{
			return Rotated(angle);
			}

		/// <summary>
		/// Returns a copy of this curve rotated by the specified parameters about the specified point.
		/// </summary>
		protected override IsmCurve2D RotatedAbout_Curve(IsmPoint2D center, double angle)
			{
			return RotatedAbout(center, angle);
			}

		/// <summary>
		/// Returns a copy of this curve with its direction reversed.
		/// </summary>
		protected override IsmCurve2D Reversed_Curve()
			{
			return Reversed();
			}

		/// <summary>
		/// Returns a copy of this curve scaled by the specified parameters.
		/// </summary>
		protected override IsmCurve2D Scaled_Curve(double scaleFactor)
			{
			return Scaled(scaleFactor);
			}

		/// <summary>
		/// Computes the intersection of this line with another line.
		/// </summary>
		protected override void LineIntersection(IsmPoint2D pt1, IsmPoint2D pt2, List<IsmPoint2D> intersections, double tolerance)
			{
			// The library intersection works on 3D segments, so both segments are converted first
			// and intersected in XY only.
			Bentley.Geometry.DPoint3d start = m_startPoint.ToDPoint3d();
			Bentley.Geometry.DPoint3d end = m_endPoint.ToDPoint3d();

			Bentley.Geometry.DSegment3d thisSeg = new Bentley.Geometry.DSegment3d(ref start, ref end);

			Bentley.Geometry.DSegment3d otherSeg = new Bentley.Geometry.DSegment3d(pt1.X, pt1.Y, pt2.X, pt2.Y);

			double fraction0;
			double fraction1;
			Bentley.Geometry.DPoint3d point0;
			Bentley.Geometry.DPoint3d point1;
			if (Bentley.Geometry.DSegment3d.IntersectXY(ref thisSeg, ref otherSeg, out fraction0, out point0, out fraction1, out point1))
				{
				// Only a hit inside this segment's own extent counts directly; fraction1 on the
				// other segment is not checked.
				if (fraction0 >= 0 && fraction0 <= 1)
					{
					intersections.Add(new IsmPoint2D(point0));
					}
				else
					{
					// A hit just outside this segment is still accepted when it lies within
					// tolerance of an endpoint, and the stored endpoint itself is added, which
					// absorbs roundoff at shared vertices.
					if (point0.DistanceXY(ref start) < tolerance)
						{
						intersections.Add(m_startPoint);
						}
					else if (point0.DistanceXY(ref end) < tolerance)
						{
						intersections.Add(m_endPoint);
						}
					}
				}
			else
				{
				// When no single intersection is found, the lines are treated as parallel or
				// overlapping, and each endpoint lying within tolerance of the other line is
				// reported. Collinear overlap therefore adds both endpoints.
				IsmLineSegment2D line2 = new IsmLineSegment2D(otherSeg);

				if (line2.DistanceFromLine(m_startPoint) < tolerance)
					{
					intersections.Add(m_startPoint);
					}

				if (line2.DistanceFromLine(m_endPoint) < tolerance)
					{
					intersections.Add(m_endPoint);
					}
				}
			}

		/// <summary>
		/// Returns a copy of this line mapped to the XY plane
		/// </summary>
		public override IsmCurve3D MappedToXYPlane()
			{
			return new IsmLineSegment3D(this.StartPoint.MappedToXYPlane(), this.EndPoint.MappedToXYPlane());
			}

		/// <summary>
		/// Returns a copy of this line mapped to the YZ plane
		/// </summary>
		public override IsmCurve3D MappedToYZPlane()
			{
			return new IsmLineSegment3D(this.StartPoint.MappedToYZPlane(), this.EndPoint.MappedToYZPlane());
			}

		/// <summary>
		/// Returns a copy of this line mapped to the ZX plane
		/// </summary>
		public override IsmCurve3D MappedToZXPlane()
			{
			return new IsmLineSegment3D(this.StartPoint.MappedToZXPlane(), this.EndPoint.MappedToZXPlane());
			}

		/// <summary>
		/// Returns a copy of this line segment mirrored about the y-axis.
		/// </summary>
		public IsmLineSegment2D MirroredAboutYAxis()
			{
			return new IsmLineSegment2D(StartPoint.MirroredAboutYAxis(), EndPoint.MirroredAboutYAxis());
			}

		/// <summary>
		/// Returns a copy of this segment modified by the specified offset.
		/// </summary>
		/// <param name="offset">Offset between the original point and the new one</param>
		public IsmLineSegment2D Offset(IsmPoint2D offset)
			{
			return new IsmLineSegment2D(StartPoint.Offset(offset), EndPoint.Offset(offset));
			}

		/// <summary>
		/// Returns a copy of this segment with its direction reversed.
		/// </summary>
		public IsmLineSegment2D Reversed()
			{
			// Only the endpoint order is swapped; the same point objects are shared with this
			// segment.
			return new IsmLineSegment2D(EndPoint, StartPoint);
			}

		/// <summary>
		/// Returns a copy of this segment rotated by the specified parameters.
		/// </summary>
		public IsmLineSegment2D Rotated(double angle)
			{
			return new IsmLineSegment2D(StartPoint.Rotated(angle), EndPoint.Rotated(angle));
			}

		/// <summary>
		/// Returns a copy of this segment rotated about the specified point by the specified angle.
		/// </summary>
		public IsmLineSegment2D RotatedAbout(IsmPoint2D center, double angle)
			{
			return new IsmLineSegment2D(StartPoint.RotatedAbout(center, angle), EndPoint.RotatedAbout(center, angle));
			}

		/// <summary>
		/// Returns a copy of this segment scaled by the specified scale factor.
		/// </summary>
		public IsmLineSegment2D Scaled(double scaleFactor)
			{
			return new IsmLineSegment2D(StartPoint.Scaled(scaleFactor), EndPoint.Scaled(scaleFactor));
			}

		/// <summary>
		/// Returns the closest point on the infinite line through this line segment to the specified point.
		/// </summary>
		public IsmPoint2D ClosestLinePoint(IsmPoint2D point)
			{
			// Find connecting line between segment and point
			// Find the intersection of that point with this segment
			// Return that point
			double ratio = Ratio(point);
			// The ratio is not limited, so the result can lie beyond either endpoint;
			// ClosestSegmentPoint is the limited form.
			IsmPoint2D linePoint = PointAlongRatio(ratio);
			return linePoint;
			}
		
		/// <summary>
		/// Returns the closest point on this line segment to the specified point.
		/// </summary>
		public IsmPoint2D ClosestSegmentPoint(IsmPoint2D point)
			{
			// Limiting the ratio to [0,1] snaps points beyond either end to that endpoint. Like
			// Ratio, this throws for a zero-length segment.
			double ratio = Ratio(point);
			ratio = Math.Max(0, ratio);
			ratio = Math.Min(1, ratio);
			return PointAlongRatio(ratio);
			}

		/// <summary>
		/// Returns a copy of this line segment with its end points projected onto the specified line.
		/// </summary>
		public IsmLineSegment2D SnappedToLine(IsmLineSegment2D line)
			{
			// Both endpoints are projected onto the infinite line through the given segment, so
			// the result may extend past its ends.
			return new IsmLineSegment2D(line.ClosestLinePoint(StartPoint), line.ClosestLinePoint(EndPoint));
			}

		/// <summary>
		/// Returns the closest distance from the infinite line through this line segment to the specified point.
		/// </summary>
		public double DistanceFromLine(IsmPoint2D point)
			{
			return ClosestLinePoint(point).Distance(point);
			}

		/// <summary>
		/// Returns the closest distance from this line segment to the specified point.
		/// </summary>
		public double DistanceFromSegment(IsmPoint2D point)
			{
			return ClosestSegmentPoint(point).Distance(point);
			}

		/// <summary>
		/// Returns whether this line segment and the other line segment are within the specified tolerance of parallel to each other.
		/// </summary>
		/// <param name="otherSegment">Other line segment to compare against.</param>
		/// <param name="tolerance">Angle tolerance for the parallel test.</param>
		public bool NearlyParallel(IsmLineSegment2D otherSegment, double tolerance)
			{
			IsmPoint2D thisUnitVec = UnitVector();
			IsmPoint2D otherUnitVec = otherSegment.UnitVector();

			// For unit vectors the cross product is the sine of the angle between them, so
			// tolerance acts as a sine limit. Opposite directions give zero, so antiparallel
			// segments also count as parallel.
			double cross = thisUnitVec.CrossProduct(otherUnitVec);

			return (System.Math.Abs(cross) <= tolerance);
			}

		/// <summary>
		/// Returns the vector from start to end.
		/// </summary>
		public IsmPoint2D Vector()
			{
			return EndPoint.Minus(StartPoint);
			}

		/// <summary>
		/// Returns the unit vector from start to end.
		/// </summary>
		public IsmPoint2D UnitVector()
			{
			return Vector().UnitVector();
			}

		/// <summary>
		/// Returns the unit normal vector from start to end.
		/// </summary>
		public IsmPoint2D UnitNormalVector()
			{
			return UnitVector().NormalVector();
			}

		/// <summary>
		/// Returns a line segment between the specified ratios along this line segment.
		/// </summary>
		public IsmLineSegment2D Portion(double startRatio, double endRatio)
			{
			return new IsmLineSegment2D(this.PointAlongRatio(startRatio), this.PointAlongRatio(endRatio));
			}

		/// <summary>
		/// Returns the ratio of the closest line point to this segment based on the specified point.
		/// </summary>
		public double Ratio(IsmPoint2D point)
			{
			IsmPoint2D lengthVec = this.Vector();
			// Squared length is used so that the ratio comes out as a fraction of the segment
			// rather than a distance.
			double lengthVecDotProduct = lengthVec.DotProduct(lengthVec);
			// Figure out is we are dividing by zero	
			if (lengthVecDotProduct == 0)
				{
				IsmExceptionHelper.ThrowInvalidOperation("Cannot find Ratio of zero-length segment.");
				}
			IsmPoint2D vectorFromStart = point.Minus(this.StartPoint);
			double startTimesLengthCos = vectorFromStart.DotProduct(lengthVec);
			// Projection divided by squared length: for a segment from (0,0) to (4,0) and point
			// (1,3), the dot product is 4 and the squared length 16, so the ratio is 0.25. Points
			// behind the start give negatives and points past the end give values above 1.
			double startPercentAlongLine = startTimesLengthCos / lengthVecDotProduct;
			return startPercentAlongLine;
			}

		/// <summary>
		/// Returns the ratio of the closest segment point to this segment based on the specified point; limits the result from zero to one.
		/// </summary>
		public double LimitedRatio(IsmPoint2D point)
			{
			double ratio = Ratio(point);

			// Pin ratio between [0,1], inclusive
			double limitedRatio = Math.Min(1, Math.Max(ratio, 0));
			return limitedRatio;
			}

		/// <summary>
		/// Sorts the specified list of points based based on their ratio to this line.
		/// </summary>
		public void SortByRatio(List<IsmPoint2D> points)
			{
			// Points are ordered by their projected position from start to end. Each comparison
			// calls Ratio, so sorting throws for a zero-length segment.
			Comparison<IsmPoint2D> comparison = delegate(IsmPoint2D point1, IsmPoint2D point2)
			{
				return this.PointSorter(point1, point2);
			};
			points.Sort(comparison);
			}

		/// <summary>
		/// Returns the midpoint of this line segment.
		/// </summary>
		public IsmPoint2D MidPoint()
			{
			// Averages the two endpoints: (0,0) and (4,2) give (2,1).
			return this.StartPoint.Plus(this.EndPoint).Scaled(.5);
			}


		/// <summary>
		/// Returns the intersection point of this line with the specified line
		/// </summary>
		public IsmPoint2D LineIntersection(IsmLineSegment2D otherLine)
			{
			double x1 = this.StartPoint.X;
			double y1 = this.StartPoint.Y;
			double x2 = this.EndPoint.X;
			double y2 = this.EndPoint.Y;

			double x3 = otherLine.StartPoint.X;
			double y3 = otherLine.StartPoint.Y;
			double x4 = otherLine.EndPoint.X;
			double y4 = otherLine.EndPoint.Y;

			double ptx;
			double pty;
			// This works on the infinite lines through both segments, so the result can lie
			// outside either segment.
			bool intersect = IsmMath2D.InfiniteLineIntersection(x1, y1, x2, y2, x3, y3, x4, y4, out ptx, out pty);
			if (intersect)
				{
				return new IsmPoint2D(ptx, pty);
				}

			// Null is returned when the helper finds no intersection, so callers must check for
			// it.
			return null;
			}

		private int PointSorter(IsmPoint2D point1, IsmPoint2D point2)
			{
			double ratio1 = this.Ratio(point1);
			double ratio2 = this.Ratio(point2);
			// Exact equality of the two ratios is used here, with no tolerance.
			if (ratio1 < ratio2)
				{
				return -1;
				}
			else if (ratio1 == ratio2)
				{
				return 0;
				}
			return 1;
			}

        #region IIsmLineSegment2D 3.0
        Bentley.Structural.Ism.Api_3_0.IIsmPoint2D Bentley.Structural.Ism.Api_3_0.IIsmLineSegment2D.ClosestLinePoint(Bentley.Structural.Ism.Api_3_0.IIsmPoint2D point)
            {
            // Each explicit interface member casts the API point to the implementation type and
            // forwards to the public method, so the 3.0, 4.0 and 5.0 interfaces behave the same.
            IsmPoint2D value = SC.Cast(point);
            return this.ClosestLinePoint(value);
            }

        Bentley.Structural.Ism.Api_3_0.IIsmPoint2D Bentley.Structural.Ism.Api_3_0.IIsmLineSegment2D.ClosestSegmentPoint(Bentley.Structural.Ism.Api_3_0.IIsmPoint2D point)
            {
            IsmPoint2D value = SC.Cast(point);
            return this.ClosestSegmentPoint(value);
            }

        double Bentley.Structural.Ism.Api_3_0.IIsmLineSegment2D.DistanceFromLine(Bentley.Structural.Ism.Api_3_0.IIsmPoint2D point)
            {
            IsmPoint2D value = SC.Cast(point);
            return this.DistanceFromLine(value);
            }

        double Bentley.Structural.Ism.Api_3_0.IIsmLineSegment2D.DistanceFromSegment(Bentley.Structural.Ism.Api_3_0.IIsmPoint2D point)
            {
            IsmPoint2D value = SC.Cast(point);
            return this.DistanceFromSegment(value);
            }

        double Bentley.Structural.Ism.Api_3_0.IIsmLineSegment2D.LimitedRatio(Bentley.Structural.Ism.Api_3_0.IIsmPoint2D point)
            {
            IsmPoint2D value = SC.Cast(point);
            return this.LimitedRatio(value);
            }

        Bentley.Structural.Ism.Api_3_0.IIsmLineSegment2D Bentley.Structural.Ism.Api_3_0.IIsmLineSegment2D.MirroredAboutYAxis()
            {
            return this.MirroredAboutYAxis();
            }

        Bentley.Structural.Ism.Api_3_0.IIsmLineSegment2D Bentley.Structural.Ism.Api_3_0.IIsmLineSegment2D.Offset(Bentley.Structural.Ism.Api_3_0.IIsmPoint2D distance)
            {
            IsmPoint2D value = SC.Cast(distance);
            return this.Offset(value);
            }

        Bentley.Structural.Ism.Api_3_0.IIsmLineSegment2D Bentley.Structural.Ism.Api_3_0.IIsmLineSegment2D.Portion(double startRatio, double endRatio)
            {
            return Portion(startRatio, endRatio);
            }

        double Bentley.Structural.Ism.Api_3_0.IIsmLineSegment2D.Ratio(Bentley.Structural.Ism.Api_3_0.IIsmPoint2D point)
            {
            IsmPoint2D value = SC.Cast(point);
            return this.Ratio(value);
            }

        Bentley.Structural.Ism.Api_3_0.IIsmLineSegment2D Bentley.Structural.Ism.Api_3_0.IIsmLineSegment2D.Rotated(double angle)
            {
            return this.Rotated(angle);
            }

        Bentley.Structural.Ism.Api_3_0.IIsmLineSegment2D Bentley.Structural.Ism.Api_3_0.IIsmLineSegment2D.RotatedAbout(Bentley.Structural.Ism.Api_3_0.IIsmPoint2D center, double angle)
            {
            IsmPoint2D cen = SC.Cast(center);
            return this.RotatedAbout(cen, angle);
            }

        Bentley.Structural.Ism.Api_3_0.IIsmLineSegment2D Bentley.Structural.Ism.Api_3_0.IIsmLineSegment2D.SnappedToLine(Bentley.Structural.Ism.Api_3_0.IIsmLineSegment2D line)
            {
            IsmLineSegment2D value = SC.Cast(line);
            return this.SnappedToLine(value);
            }

        Bentley.Structural.Ism.Api_3_0.IIsmPoint2D Bentley.Structural.Ism.Api_3_0.IIsmLineSegment2D.UnitVector()
            {
            return this.UnitVector();
            }

        Bentley.Structural.Ism.Api_3_0.IIsmPoint2D Bentley.Structural.Ism.Api_3_0.IIsmLineSegment2D.Vector()
            {
            return this.Vector();
            }
        #endregion

        #region IIsmLineSegment2D 4.0
        Bentley.Structural.Ism.Api_4_0.IIsmPoint2D Bentley.Structural.Ism.Api_4_0.IIsmLineSegment2D.ClosestLinePoint(Bentley.Structural.Ism.Api_4_0.IIsmPoint2D point)
            {
            IsmPoint2D value = SC.Cast(point);
            return this.ClosestLinePoint(value);
            }

        Bentley.Structural.Ism.Api_4_0.IIsmPoint2D Bentley.Structural.Ism.Api_4_0.IIsmLineSegment2D.ClosestSegmentPoint(Bentley.Structural.Ism.Api_4_0.IIsmPoint2D point)
            {
            IsmPoint2D value = SC.Cast(point);
            return this.ClosestSegmentPoint(value);
            }

        double Bentley.Structural.Ism.Api_4_0.IIsmLineSegment2D.DistanceFromLine(Bentley.Structural.Ism.Api_4_0.IIsmPoint2D point)
            {
            IsmPoint2D value = SC.Cast(point);
            return this.DistanceFromLine(value);
            }

        double Bentley.Structural.Ism.Api_4_0.IIsmLineSegment2D.DistanceFromSegment(Bentley.Structural.Ism.Api_4_0.IIsmPoint2D point)
            {
            IsmPoint2D value = SC.Cast(point);
            return this.DistanceFromSegment(value);
            }

        double Bentley.Structural.Ism.Api_4_0.IIsmLineSegment2D.LimitedRatio(Bentley.Structural.Ism.Api_4_0.IIsmPoint2D point)
            {
            IsmPoint2D value = SC.Cast(point);
            return this.LimitedRatio(value);
            }

        Bentley.Structural.Ism.Api_4_0.IIsmLineSegment2D Bentley.Structural.Ism.Api_4_0.IIsmLineSegment2D.MirroredAboutYAxis()
            {
            return this.MirroredAboutYAxis();
            }

        Bentley.Structural.Ism.Api_4_0.IIsmLineSegment2D Bentley.Structural.Ism.Api_4_0.IIsmLineSegment2D.Offset(Bentley.Structural.Ism.Api_4_0.IIsmPoint2D distance)
            {
            IsmPoint2D value = SC.Cast(distance);
            return this.Offset(value);
            }

        Bentley.Structural.Ism.Api_4_0.IIsmLineSegment2D Bentley.Structural.Ism.Api_4_0.IIsmLineSegment2D.Portion(double startRatio, double endRatio)
            {
            return Portion(startRatio, endRatio);
            }

        double Bentley.Structural.Ism.Api_4_0.IIsmLineSegment2D.Ratio(Bentley.Structural.Ism.Api_4_0.IIsmPoint2D point)
            {
            IsmPoint2D value = SC.Cast(point);
            return this.Ratio(value);
            }

        Bentley.Structural.Ism.Api_4_0.IIsmLineSegment2D Bentley.Structural.Ism.Api_4_0.IIsmLineSegment2D.Rotated(double angle)
            {
            return this.Rotated(angle);
            }

        Bentley.Structural.Ism.Api_4_0.IIsmLineSegment2D Bentley.Structural.Ism.Api_4_0.IIsmLineSegment2D.RotatedAbout(Bentley.Structural.Ism.Api_4_0.IIsmPoint2D center, double angle)
            {
            IsmPoint2D cen = SC.Cast(center);
            return this.RotatedAbout(cen, angle);
            }

        Bentley.Structural.Ism.Api_4_0.IIsmLineSegment2D Bentley.Structural.Ism.Api_4_0.IIsmLineSegment2D.SnappedToLine(Bentley.Structural.Ism.Api_4_0.IIsmLineSegment2D line)
            {
            IsmLineSegment2D value = SC.Cast(line);
            return this.SnappedToLine(value);
            }

        Bentley.Structural.Ism.Api_4_0.IIsmPoint2D Bentley.Structural.Ism.Api_4_0.IIsmLineSegment2D.UnitVector()
            {
            return this.UnitVector();
            }

        Bentley.Structural.Ism.Api_4_0.IIsmPoint2D Bentley.Structural.Ism.Api_4_0.IIsmLineSegment2D.Vector()
            {
            return this.Vector();
            }
        #endregion

        #region IIsmLineSegment2D 5.0
        Bentley.Structural.Ism.Api_5_0.IIsmPoint2D Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D.ClosestLinePoint(Bentley.Structural.Ism.Api_5_0.IIsmPoint2D point)
            {
            IsmPoint2D value = SC.Cast(point);
            return this.ClosestLinePoint(value);
            }

        Bentley.Structural.Ism.Api_5_0.IIsmPoint2D Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D.ClosestSegmentPoint(Bentley.Structural.Ism.Api_5_0.IIsmPoint2D point)
            {
            IsmPoint2D value = SC.Cast(point);
            return this.ClosestSegmentPoint(value);
            }

        double Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D.DistanceFromLine(Bentley.Structural.Ism.Api_5_0.IIsmPoint2D point)
            {
            IsmPoint2D value = SC.Cast(point);
            return this.DistanceFromLine(value);
            }

        double Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D.DistanceFromSegment(Bentley.Structural.Ism.Api_5_0.IIsmPoint2D point)
            {
            IsmPoint2D value = SC.Cast(point);
            return this.DistanceFromSegment(value);
            }

        double Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D.LimitedRatio(Bentley.Structural.Ism.Api_5_0.IIsmPoint2D point)
            {
            IsmPoint2D value = SC.Cast(point);
            return this.LimitedRatio(value);
            }

        Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D.MirroredAboutYAxis()
            {
            return this.MirroredAboutYAxis();
            }

        Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D.Offset(Bentley.Structural.Ism.Api_5_0.IIsmPoint2D distance)
            {
            IsmPoint2D value = SC.Cast(distance);
            return this.Offset(value);
            }

        Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D.Portion(double startRatio, double endRatio)
            {
            return Portion(startRatio, endRatio);
            }

        double Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D.Ratio(Bentley.Structural.Ism.Api_5_0.IIsmPoint2D point)
            {
            IsmPoint2D value = SC.Cast(point);
            return this.Ratio(value);
            }

        Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D.Rotated(double angle)
            {
            return this.Rotated(angle);
            }

        Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D.RotatedAbout(Bentley.Structural.Ism.Api_5_0.IIsmPoint2D center, double angle)
            {
            IsmPoint2D cen = SC.Cast(center);
            return this.RotatedAbout(cen, angle);
            }

        Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D.SnappedToLine(Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D line)
            {
            IsmLineSegment2D value = SC.Cast(line);
            return this.SnappedToLine(value);
            }

        Bentley.Structural.Ism.Api_5_0.IIsmPoint2D Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D.UnitVector()
            {
            return this.UnitVector();
            }

        Bentley.Structural.Ism.Api_5_0.IIsmPoint2D Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D.Vector()
            {
            return this.Vector();
            }
        #endregion
		}
	}

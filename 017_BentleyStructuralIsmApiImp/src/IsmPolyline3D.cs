using System;
using System.Linq;
using System.Xml;
using System.Text;
using System.Collections.Generic;

using Bentley.Geometry.Common;

namespace Bentley.Structural.Ism.ApiImp
    {
    /// <summary>
    /// motherclass for IIsmPolyline
    /// </summary>
    public class IsmPolyline3D : IsmCurve3D,
                                    Api_3_0.IIsmPolyline3D,
                                    Api_4_0.IIsmPolyline3D,
                                    Api_5_0.IIsmPolyline3D
        {
        /// <summary>
        /// Constructor for polyline not defined in XML.
        /// </summary>
        /// <param name="x">array of x points</param>
        /// <param name="y">array of y points</param>
        /// <param name="z">array of z points</param>
        /// <param name='creationFlags'>Flags indicating special behavior for this polyline class</param>
        public IsmPolyline3D (double[] x, double[] y, double[] z, IsmPolylineCreationFlags creationFlags)
            {
            const string error = "IsmPolyline3D requires at least 2 coordinates.";
            const string coordArray = "X, Y and Z coordinate arrays must be same length.";

            int sizeX = x.Length;
            // All three arrays must have the same length because point i is built from x[i], y[i]
            // and z[i].
            if (sizeX != y.Length || sizeX != z.Length)
                {
                IsmExceptionHelper.ThrowArgumentInvalid ("x,y,z", coordArray);
                }
            // Every constructor requires at least two points, so SegmentCount is always at least
            // 1. The lookup loops below rely on this.
            if (sizeX < 2)
                {
                IsmExceptionHelper.ThrowArgumentInvalid ("x,y,z", error);
                }

            // The closing flag is tested as a bit mask, so other flags combined with it in
            // creationFlags do not stop the extra closing point from being added.
            bool addPointToClose = (IsmPolylineCreationFlags.AddPointToClose == (creationFlags & IsmPolylineCreationFlags.AddPointToClose));
            // we check the closing flag here because it defines the redundancy of the last point and we need to acccess this redundancy while constructing candidate geoms.
            if (addPointToClose)
                {
                // One extra slot is reserved so the first point can be repeated at the end. Three
                // input coordinates therefore give four points and three segments, the last of
                // which runs back to the start.
                this.m_points = new IsmPoint3D[sizeX + 1];
                }
            else
                {
                this.m_points = new IsmPoint3D[sizeX];
                }

            for (int i = 0; i < sizeX; i++)
                {
                this.m_points[i] = new IsmPoint3D (x[i], y[i], z[i]);
                }
            if (addPointToClose)
                {
                // add first point at the end of the list
                this.m_points[sizeX] = this.m_points[0];
                }
            }

        /// <summary>
        /// Constructor for polyline from an array of points.
        /// </summary>
        /// <param name="point">the points of the polyline</param>
        /// <param name='creationFlags'>Flags indicating special behavior for this polyline class</param>
        public IsmPolyline3D (IsmPoint3D[] point, IsmPolylineCreationFlags creationFlags)
            {
            const string error = "IsmPolyline3D requires at least 2 coordinates.";

            int sizeX = point.Length;
            if (sizeX < 2)
                {
                IsmExceptionHelper.ThrowArgumentInvalid ("point", error);
                }

            bool addPointToClose = (IsmPolylineCreationFlags.AddPointToClose == (creationFlags & IsmPolylineCreationFlags.AddPointToClose));
            // we check the closing flag here because it defines the redundancy of the last point and we need to acccess this redundancy while constructing candidate geoms.
            if (addPointToClose)
                {
                this.m_points = new IsmPoint3D[sizeX + 1];
                }
            else
                {
                this.m_points = new IsmPoint3D[sizeX];
                }

            for (int i = 0; i < sizeX; i++)
                {
                // The points are copied into a new array, but the point objects themselves are
                // shared with the caller's array.
                this.m_points[i] = point[i];
                }

            if (addPointToClose)
                {
                // add first point at the end of the list
                this.m_points[sizeX] = this.m_points[0];
                }
            }

        /// <summary>
        /// Create a new polyline from the given LineString. The LineString is _copied_ into the new Polyline.
        /// </summary>
        /// <param name="lineString">LineString to copy from.</param>
        /// <exception cref="ArgumentException">The LineString does not have at least 2 points.</exception>
        public IsmPolyline3D( ILineString lineString )
            {
            int numPoints = lineString.GetPointCount();
            if (numPoints < 2)
                {
                IsmExceptionHelper.ThrowArgumentInvalid ("lineString", "IsmPolyline3D requires at least 2 coordinates.");
                }

            // The array is sized from GetPointCount, and each point from Points() fills the next
            // slot, so the two counts must agree.
            m_points = new IsmPoint3D[numPoints];

            int i = 0;
            foreach (Bentley.Geometry.DPoint3d point in lineString.Points())
            {
                m_points[i] = new IsmPoint3D (point.X, point.Y, point.Z);
                i++;
            }           
            }

        /// <summary>
        /// constructs a new IsmPolyline3D from the XmlReader "reader"
        /// </summary>
        /// <returns>IsmPolyline3D</returns>
        public static IsmPolyline3D New (XmlReader reader)
            {
            // The reader must be positioned on a Polyline3D element. After this method returns, it
            // sits just past the closing tag.
            IsmGeometric.CheckAtElementType (reader, "Polyline3D");
            reader.ReadStartElement ();  //read the opening tag
            List<IsmPoint3D> v = new List<IsmPoint3D> ();
            // Every child element is read as a point until the end tag is reached. IsmPoint3D.New
            // must advance the reader, or this loop never ends. A file with fewer than two points
            // is rejected by the constructor.
            while (reader.NodeType != XmlNodeType.EndElement)
                {
                v.Add (IsmPoint3D.New (reader));
                }
            reader.ReadEndElement (); //read the closing tag
            // XML input is never auto-closed. A closed polyline in XML already stores its repeated
            // end point explicitly.
            return new IsmPolyline3D (v.ToArray (), IsmPolylineCreationFlags.None);
            }

        /// <summary>
        /// Returns a representation of this element with the static EC.
        /// <para>This is <b>NOT</b> the geometry of the element!</para>
        /// </summary>
        public override IGeometry CommonGeometry()
            {
            EnsureCachedEcGeometry();

            return m_cachedLineString;
            }

        /// <summary>
        /// Returns a string in "tada" Xml format that can be used to construct a new polyline
        /// </summary>
        public override string ToXml (int significantFigures)
            {
            StringBuilder xml = new StringBuilder ();
            xml.Append ("<Polyline3D>");
            foreach (IsmPoint3D p in this.m_points)
                {
                xml.Append (p.ToXml (significantFigures));
                }
            xml.Append ("</Polyline3D>");
            return xml.ToString ();
            }

        /// <summary>
        /// Populate XmlElement with property tree nodes
        /// </summary>
        /// <param name="significantFigures">number of significant figures to use when rounding values for display</param>
        /// <param name="nameOverride">label for this element's tree node, or null to let Ismish provide default label</param>
        /// <param name="userUnit">unit string in which to format user-facing values</param>
        public override void GetPropertyObjectTreeViewContent (XmlDocument xmlDoc,
            XmlElement rootNode, int significantFigures, string nameOverride, string userUnit)
            {
            XmlElement thisNode = rootNode;
            XmlAttribute thisAtt = xmlDoc.CreateAttribute ("displayLabel");
            thisAtt.Value = IsmGeometric.FormatTreeViewContentNodeDisplayLabel (nameOverride, "Polyline3D");
            thisNode.Attributes.Append (thisAtt);

            for (int i = 0; i < this.m_points.Length; i++)
                {
                IsmPoint3D thisPoint = m_points[i];
                string name = string.Format ("Point {0}", i);
                XmlElement point = xmlDoc.CreateElement ("IsmPoint3D");
                thisPoint.GetPropertyObjectTreeViewContent (xmlDoc, point, significantFigures, name, userUnit);
                thisNode.AppendChild (point);
                }
            }

        /// <summary>
        /// Returns a string NOT in Xml format. This method exists solely to give users a readable output for this
        /// Element to aid debugging. The format of this string may change at any time.
        /// </summary>
        public override string UserString (int significantFigures)
            {
            return IsmGeometryParser.ToUserString (this, significantFigures);
            }

        #region IIsmCurve implementation.

        /// <summary>
        /// Returns the type specifier for this instance.
        /// </summary>
        public override Api_5_0.IsmCurve3DType CurveType
            {
            get
                {
                return Api_5_0.IsmCurve3DType.Polyline;
                }
            }

        /// <summary>
        /// Gets the length of the curve.
        /// </summary>
        public override double Length
            {
            get
                {
                EnsureCachedEcGeometry();

                return m_cachedLineString.Length();
                }
            }

        /// <summary>
        /// The endpoint of this IIsmCurve.
        /// </summary>
        public override IsmPoint3D EndPoint
            {
            get
                {
                // Returns the last stored point, which for a closed polyline is the repeated start
                // point.
                return Point (PointCount - 1);
                }
            }

        /// <summary>
        /// The end direction of a curve is the last segment's end direction.
        /// </summary>
        public override IsmPoint3D EndDirection
            {
            get
                {
                // The direction comes from the last segment only, so any earlier segment has no
                // effect on it.
                return Segment (SegmentCount-1).EndDirection;
                }
            }

        /// <summary>
        /// The start direction of a curve is the first segment's start direction.
        /// </summary>
        public override IsmPoint3D StartDirection
            {
            get
                {
                return Segment (0).StartDirection;
                }
            }

        /// <summary>
        /// The starting point.
        /// </summary>
        public override IsmPoint3D StartPoint
            {
            get
                {
                return Point (0);
                }
            }

        /// <summary>
        /// Find the 3d point on this polyline that lies at a certain distance from this polyline's startpoint.
        /// </summary>
        /// <param name="distance">the distance from the start point</param>
        /// <returns>the point</returns>
        public override IsmPoint3D PointAlongLength (double distance)
            {
            // Segments are walked in order while the lengths of the segments already passed are
            // accumulated. For example, with segment lengths 3 and 4, a distance of 5 skips the
            // first segment and asks the second for the point at 2.
            double summedDistance = 0;

            for (int i = 0, n = SegmentCount; i < n; i++)
                {
                IsmLineSegment3D seg = Segment (i);

                double segDist = seg.Length;
                double desiredDist = distance - summedDistance;

                // The last segment takes whatever distance remains, even beyond its length, so
                // distances past the end are handled by that segment. A negative distance stops at
                // the first segment with a negative remainder.
                if (desiredDist <= segDist || i == n - 1)
                    return seg.PointAlongLength (desiredDist);

                summedDistance += segDist;
                }

            // Not reached in practice, because SegmentCount is at least 1 and the last iteration
            // always returns.
            return null; // shouldn't get here....
            }

        /// <summary>
        /// Find the 3d direction along a distance on this polyline.
        /// </summary>
        /// <param name="distance">the distance from the startpoint</param>
        /// <returns>the unit vector of the direction at the distance</returns>
        public override IsmPoint3D DirectionAlongLength (double distance)
            {
            // Uses the same walk as PointAlongLength: the remainder goes to the segment containing
            // it, or to the last segment when the distance lies beyond the end.
            double summedDistance = 0;

            for (int i = 0, n = SegmentCount; i < n; i++)
                {
                IsmLineSegment3D seg = Segment (i);

                double segDist = seg.Length;
                double desiredDist = distance - summedDistance;

                if (desiredDist <= segDist || i == n - 1)
                    return seg.DirectionAlongLength (desiredDist);

                summedDistance += segDist;
                }

            return null; // shouldn't get here....
            }

        /// <summary>
        /// Find the 3d point on this polyline that lies at a certain ratio along this polyline
        /// </summary>
        /// <param name="ratio">the ratio along the poyline</param>
        /// <returns>the point</returns>
        public override IsmPoint3D PointAlongRatio (double ratio)
            {
            // The ratio is scaled by the total length. With a length of 10, a ratio of 0.25
            // becomes a distance of 2.5. Ratios outside 0..1 fall through to the end-segment
            // handling of PointAlongLength.
            return PointAlongLength ((ratio) * Length);
            }

        /// <summary>
        /// Find the 3d direction along a ratio on this polyline.
        /// </summary>
        /// <param name="ratio">the ratio along this polyline</param>
        /// <returns>the unit vector of the direction at the ratio along this polyline</returns>
        public override IsmPoint3D DirectionAlongRatio (double ratio)
            {
            // Ratios map to distances exactly as in PointAlongRatio.
            return DirectionAlongLength ((ratio) * Length);
            }

        /// <summary>
        /// Returns a region from this polyline corresponding to the segments in this polyline.
        /// </summary>
        public override IsmCurve3D Region (int index)
            {
            // A region is a segment, so region indices follow segment indices.
            return Segment (index);
            }

        /// <summary>
        /// Regions of a polyline are always linear.
        /// </summary>
        public override bool IsRegionLinear (int index)
            {
            // Only the index is checked; every valid region is a straight segment.
            ValidateRegionIndex (index);
            return true;
            }

        /// <summary>
        /// computes the point on this polyline closest to the given point.
        /// </summary>
        public override IsmPoint3D ClosestPoint (IsmPoint3D point)
            {
			IsmExceptionHelper.CheckForNullArgument (point, "point");
			if (PointCount < 2) IsmExceptionHelper.ThrowInvalidOperation ("Need at least 2 points to determine closest point.");

            // Only a strictly smaller distance replaces the current best, so when two segments
            // tie, the earlier segment wins.
            IsmPoint3D ret = null;
            double dist = double.MaxValue;

			// Each segment is created anew by Segment. The cost grows linearly with the point
			// count.
			for (int i = 0; i < SegmentCount; i++)
                {
                IsmLineSegment3D segmi = Segment (i);
                IsmPoint3D p = segmi.ClosestSegmentPoint (point);
                double d = p.Distance (point);
                if (d < dist)
                    {
                    dist = d;
                    ret = p;
                    }
                }
			return ret;
            }

        /// <summary>
        /// Returns the relative projection of a point onto a polyline.
        /// <para>
        /// If projecting outside then the ratio returned is the one closest to the endpoint 
        /// (-x for left end, or 1+x for right end, the further outside, the greater x).
        /// </para>
        /// </summary>
        /// <param name="point">the point from wich the ratio shall be calculated. This point need not be part of the polyline.</param>
        public override double Ratio (IsmPoint3D point)
            {
            // referenceDistance is the length of all earlier segments. After the loop it holds the
            // total length, which is the divisor.
            double referenceDistance = 0;
            // Always overwritten by the first segment, since any finite distance is below
            // double.MaxValue.
            double bestDistance = double.MinValue;
            double minDistance = double.MaxValue;

            for (int i = 0, n = SegmentCount; i < n; i++)
                {
                IsmLineSegment3D seg = Segment (i);

                IsmPoint3D p = seg.ClosestSegmentPoint (point);
                double d = p.Distance (point);

                // Only the nearest segment decides the ratio. An earlier segment is kept on ties.
                if (d < minDistance)
                    {
                    minDistance = d; // best cp 
                    // The arc length up to the closest point is the earlier length plus the
                    // distance along this segment. With segments of 3 and 4 and a closest point 1
                    // into the second, this gives 4, and the ratio is 4/7.
                    bestDistance = referenceDistance + seg.StartPoint.Distance (p);
                    // Before the start, the infinite line is used so the result can go negative. A
                    // point 2 before the start of a polyline of length 8 gives -2/8 = -0.25.
                    if (i == 0) // first segment
                        {
                        IsmPoint3D clP = seg.ClosestLinePoint (point);
                        double clRa = seg.Ratio (clP);
                        if (clRa < 0)
                            bestDistance = -seg.StartPoint.Distance (clP);
                        }
                    // Past the end, the distance is measured along the last segment's infinite
                    // line, so the ratio exceeds 1. With a length of 8 and a point 2 past the end,
                    // this gives 10/8.
                    if (i == (SegmentCount - 1)) // last segment
                        {
                        IsmPoint3D clP = seg.ClosestLinePoint (point);
                        double clRa = seg.Ratio (clP);
                        if (clRa > 1)
                            bestDistance = referenceDistance + seg.StartPoint.Distance (clP);
                        }


                    }
                referenceDistance += seg.Length;
                }

            // Dividing by the total length turns the arc length into a ratio.
            return bestDistance / referenceDistance;
            }

        /// <summary>
        /// Gets the number of control points of this curve.
        /// <para>For IsmPolyline3D this is the same as the number of IsmPoint3D in the polyline.</para>
        /// <para>For IsmNurbsCurve3D this is the same as the number of IsmPoint3D in the curve.</para>
        /// <para>For e.g. IsmArcSegment this is the same as the 3 - as for all other primitives.</para>
        /// </summary>
        public override int ControlPointCount
            {
            get
                {
                return this.PointCount;
                }
            }

        /// <summary>
        /// Get i'th control point of this curve.
        /// <para>For IsmPolyline3D this is same as IsmPolyline3D.Point (index).</para>
        /// <para>For IsmNurbsCurve3D this is same as IsmNurbsCurve3D.Point (index).</para>
        /// <para>For e.g. IsmArcSegment this is the same as the 3 - as for all other primitives: Start then central then endpoint.</para>
        /// </summary>
        public override IsmPoint3D ControlPoint (int index)
            {
            return Point (index);
            }

        /// <summary> 
        /// Tells you whether this polyline is closed, i.e. whether its start and end points are equal within the given tolerances.
        /// Polylines with two or fewer points are never closed.
        /// </summary>
        public override bool IsClosed (double proportionalTolerance, double absoluteTolerance)
            {
            // With two points or fewer, start and end can only coincide as a degenerate segment,
            // which is not counted as closed.
            if (PointCount <= 2)
                return false;
            return StartPoint.Equals (EndPoint, proportionalTolerance, absoluteTolerance);
            }

        /// <summary>
        /// Polylines are never primitive.
        /// </summary>
        public override bool IsPrimitive
            {
            get
                {
                return false;
                }
            }
        
        /// <summary>
        /// Is overkill for Polylines. Just returns this (cast for convenience reasons).
        /// </summary>
        public override IsmPolyline3D ToPolyline (double maxError)
            {
            // Returns the same instance, not a copy, so the result shares this polyline's points.
            return this;
            }

        /// <summary>
        /// Converts a poyline into a chain of its primitive elements.
        /// </summary>
        public override IsmCurveChain3D ToPrimitiveChain()
            {
            // Each primitive is a new IsmLineSegment3D between consecutive points. A closed
            // polyline yields a chain whose last segment returns to the start.
            int n = SegmentCount;
            IsmCurve3D[] arr = new IsmCurve3D[n];
            for (int i = 0; i < n; i++ )
                {
                arr[i] = Segment (i);
                }

            return new IsmCurveChain3D (arr);
            }
      
        /// <summary>
        /// polylines are the exceptional case of IsmCurve3D elements. While everything else has ControlPoints defining its segments
        /// only polyline controlpoints are its 3D points that describe the poly line. Therefore provides IsmPolyline3D a method
        /// to return itself for convienience.
        /// </summary>
        public override IsmPolyline3D ToControlPointPolyline ()
            {
            return this;
            }


        /// <summary>
        /// Shifts the internal ordering of control points and resets curve start to the given control point index.
        /// For Polylines true control points means the points that define the polyline, internal points like
        /// arc segments are not considered control points.
        /// </summary>
        public override IsmCurve3D ShiftedToNewStartPoint (int startControlPoint)
            {
            // A start index of 0 returns this instance, not a copy.
            if (startControlPoint == 0)
                return this;

            int n = PointCount;
            // The last point is dropped on the assumption that it is the closing duplicate. The
            // remaining n-1 points are rotated, and the constructor then repeats the new first
            // point at the end. The point count therefore stays the same.
            IsmPoint3D[] arr = new IsmPoint3D[n - 1];
            for (int i = 0; i < n-1; i++)
                {
                arr[i] = Point (i);
                }
            int j = startControlPoint;
            IsmPoint3D[] arr2 = IsmUtilities.ShiftedArray (arr, j);
            return new IsmPolyline3D (arr2, IsmPolylineCreationFlags.AddPointToClose);
            }

        /// <summary>
        /// Checks wether this element is equal to the given IIsmCurve3D using given tolerances.
        /// This is not the same as CompareTo (==CompareResult.EQ)
        /// </summary>
        public override bool Equals (IsmCurve3D other, double proportionalTolerance, double absoluteTolerance)
            {
            IsmPolyline3D otherPL = other as IsmPolyline3D;
            if (otherPL == null)
                return false;
            int i;
            int n = PointCount;
            // Polylines with different point counts are never equal, even if they trace the same
            // shape.
            if (n != otherPL.PointCount)
                return false;
            // Points are compared pairwise in order, so a reversed or cyclically shifted polyline
            // is not equal to this one.
            for (i = 0; i < n; i++)
            {
                if (!Point(i).Equals(otherPL.Point(i), proportionalTolerance, absoluteTolerance))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Checks wether this element and the given IIsmCurve3D element are equal within the specified tolerance on all axes and given the location of the axes.
        /// <para>By default tolerances are both relative (proportional tolerance to maintain scale invariance) and absolute, which will work on small and very large structures and for overlapping and non-contiguous geometry.</para>
        /// </summary>   
        /// <param name="other">The geometry to compare this with.</param>
        /// <param name="axes">The location of the spatial axes.</param>
        /// <param name="rAxisTolerance">The lenient equality tolerance on the local r axis given the axes location.</param>
        /// <param name="sAxisTolerance">The lenient equality tolerance on the local s axis given the axes location.</param>
        /// <param name="tAxisTolerance">The lenient equality tolerance on the local t axis given the axes location.</param>
        public override bool AxesToleranceEquals (IsmCurve3D other, IsmAxesOrientation3D axes, double rAxisTolerance, double sAxisTolerance, double tAxisTolerance)
            {
            IsmPolyline3D otherPL = other as IsmPolyline3D;
            if (otherPL == null)
                return false;
            int i;
            int n = PointCount;
            // Like Equals, this requires the same count and order; only the per-point tolerance
            // test differs.
            if (n != otherPL.PointCount)
                return false;
            for (i = 0; i < n; i++)
            {
                if (!Point(i).AxesToleranceEquals(otherPL.Point(i), axes, rAxisTolerance, sAxisTolerance, tAxisTolerance))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// returns a mirrored version of this polyline about the XY plane
        /// </summary>
        public override IsmCurve3D MirroredAboutXYPlane()
            {
            int n = PointCount;
            IsmPoint3D[] arr = new IsmPoint3D[n];
            for (int i = 0; i < n; i++)
                {
                arr[i] = Point (i).MirroredAboutXYPlane ();
                }
            return new IsmPolyline3D (arr, IsmPolylineCreationFlags.None);
            }

        /// <summary>
        /// Returns a mirrored-about-ZX-plane version of this polyline, i.e. in each point x and y coordinates are multiplied by -1.
        /// </summary>
        public override IsmCurve3D MirroredAboutZXPlane()
            {
            int n = PointCount;
            IsmPoint3D[] arr = new IsmPoint3D[n];
            for (int i = 0; i < n; i++)
                {
                arr[i] = Point (i).MirroredAboutZXPlane ();
                }
            return new IsmPolyline3D (arr, IsmPolylineCreationFlags.None);
            }

        /// <summary>
        /// Returns a mirrored-about-YZ-plane version of this polyline, i.e. in each point x and z coordinates are multiplied by -1.
        /// </summary>
        public override IsmCurve3D MirroredAboutYZPlane()
            {
            int n = PointCount;
            IsmPoint3D[] arr = new IsmPoint3D[n];
            for (int i = 0; i < n; i++)
                {
                arr[i] = Point (i).MirroredAboutYZPlane ();
                }
            return new IsmPolyline3D (arr, IsmPolylineCreationFlags.None);
            }

        /// <summary>
        /// Returns a 2d polyline that has the same shape as this polyline but lies in the XY plane.
        /// </summary>
        public override IsmCurve2D FlattenedToXYPlane()
            {
            int n = PointCount;
            IsmPoint2D[] arr = new IsmPoint2D[n];
            for (int i = 0; i < n; i++)
                {
                arr[i] = Point (i).FlattenedToXYPlane ();
                }
            return new IsmPolyline2D (arr, IsmPolylineCreationFlags.None);
            }

        /// <summary>
        /// Returns a 2d polyline that has the same shape as this polyline but lies in the ZX plane.
        /// </summary>
        public override IsmCurve2D FlattenedToZXPlane()
            {
            int n = PointCount;
            IsmPoint2D[] arr = new IsmPoint2D[n];
            for (int i = 0; i < n; i++)
                {
                arr[i] = Point (i).FlattenedToZXPlane();
                }
            return new IsmPolyline2D (arr, IsmPolylineCreationFlags.None);
            }

        /// <summary>
        /// Returns a 2d polyline that has the same shape as this polyline but lies in the YZ plane.
        /// </summary>
        public override IsmCurve2D FlattenedToYZPlane()
            {
            int n = PointCount;
            IsmPoint2D[] arr = new IsmPoint2D[n];
            for (int i = 0; i < n; i++)
                {
                arr[i] = Point (i).FlattenedToYZPlane ();
                }
            return new IsmPolyline2D (arr, IsmPolylineCreationFlags.None);
            }

        /// <summary>
        /// Flattens this polyilne point by point to the specified plane and returns the result.
        /// </summary>
        /// <param name="plane">The plane to intersect with.</param>
        public override IsmCurve2D FlattenedToPlane(IsmPlane3D plane)
            {
            int n = PointCount;
            IsmPoint2D[] arr = new IsmPoint2D[n];
            for (int i = 0; i < n; i++)
                {
                arr[i] = Point (i).FlattenedToPlane (plane);
                }
            return new IsmPolyline2D (arr, IsmPolylineCreationFlags.None);
            }

        /// <summary>
        /// Returns copy of this Polyline 3D translated by the specified distance.
        /// </summary>
        /// <param name="offset">The distances the resulting polyline shall be away from this one in X,Y,Z</param>
        protected override IsmCurve3D Offset_Curve (IsmPoint3D offset)
            {
            return Offset (offset);
            }

        /// <summary>
        /// Creates a copy of this polyline that has reversed order of the control points.
        /// <para>Creates an identical shape but reversed parametrization.</para>
        /// <para>Since the order is also used to calculate cross products and to position coordinate systems, a reversed polyline will give different results there.</para>
        /// </summary>
        protected override IsmCurve3D Reversed_Curve()
            {
            return Reversed ();
            }

        /// <summary>
        /// Returns a scaled copy of this polyline by scaling the coordinates of all points of the polyline.
        /// <para>The result lies relative to the same origin, so the distance between the origin and the points of the result will be exactly scale_factor times
        /// the distance between the origin and the points of this polyline.</para> 
        /// </summary>
        protected override IsmCurve3D Scaled_Curve (double scaleFactor)
            {
            return Scaled (scaleFactor);
            }

        /// <summary>
        /// Transforms polyline from its current coordinate system (presumed to be the global one) to the given CoordinateSystem.
        /// </summary>
        /// <param name="coordinateSystem">the coordinate system to evaluate coordinates into</param>
        protected override IsmCurve3D InLocalCoordinates_Curve (IsmCoordinateSystem3D coordinateSystem)
            {
            return InLocalCoordinates (coordinateSystem);
            }

        /// <summary>
        /// Transforms a polyline from "local" to global coordinates
        /// </summary>
        protected override IsmCurve3D InGlobalCoordinates_Curve (IsmCoordinateSystem3D coordinateSystem)
            {
            return InGlobalCoordinates (coordinateSystem);
            }
        #endregion IIsmCurve implementation


        /// <summary>
        /// Gets the <see cref="IsmPoint3D"/> at a given index.
        /// </summary>
        public IsmPoint3D Point (int index)
            {
            // Valid indices run from 0 to PointCount - 1. A closed polyline includes its repeated
            // end point in that range.
            if (index < 0 || index >= PointCount)
                {
                IsmExceptionHelper.ThrowArgumentInvalid ("index", "Index must be non-negative and less than PointCount.");
                }
            return this.m_points[index];
            }
        /// <summary>
        /// The number of points in this polyline. The polyline will have <em>PointCount()-1</em> segments between these points.
        /// <para>To get the i'th <see cref="IsmPoint3D"/> of this polyline, use the method <see cref="Point"/>.</para>
        /// </summary>
        public int PointCount
            {
            get { return this.m_points.Length; }
            }

        /// <summary>
        /// Gets the segment at a given index.
        /// <para>A segment within in this context is a 3d line segment that goes between two <see cref="IsmPoint3D"/> of the polyline.</para>
        /// </summary>
        public IsmLineSegment3D Segment (int index)
            {
            // Valid segment indices run from 0 to PointCount - 2.
            if (index < 0 || index >= SegmentCount)
                {
                IsmExceptionHelper.ThrowArgumentInvalid ("index", "Index must be non-negative and less than SegmentCount.");
                }
            // Segment i always spans points i and i + 1. A new segment object is created on every
            // call.
            return new IsmLineSegment3D (Point (index), Point (index + 1));
            }

        /// <summary>
        /// Gets the number of segments of this polyline. There will be one segment less than there are <see cref="IsmPoint3D"/> of the polyline.
        /// </summary>
        public int SegmentCount
            {
            // Always at least 1 because PointCount is at least 2.
            get { return this.m_points.Length - 1; }
            }

        /// <summary>
        /// Creates a copy of this polyline that has reversed order of the points of the polyline.
        /// </summary>
        public IsmPolyline3D Reversed ()
            {
            int n = PointCount;
            IsmPoint3D[] arr = new IsmPoint3D[n];
            for (int i = 0; i < n; i++)
                {
                // Point i goes to slot n-1-i. For points A, B, C, the result is C, B, A. A closing
                // duplicate stays at both ends.
                int j = n - i - 1;
                arr[j] = Point (i);
                }
            // Reversing a closed point list keeps first and last equal, so no extra point is
            // added.
            return new IsmPolyline3D (arr, IsmPolylineCreationFlags.None);
            }

        /// <summary>
        /// Returns copy of this Polyline 3D translated by the specified distance.
        /// </summary>
        /// <param name="offset">The distances the resulting polyline shall be away from this one in X,Y,Z</param>
        public IsmPolyline3D Offset (IsmPoint3D offset)
            {
            int n = PointCount;
            IsmPoint3D[] arr = new IsmPoint3D[n];
            for (int i = 0; i < n; i++)
                {
                // Each point is translated by the same offset. The point count and any closing
                // duplicate are kept as they are.
                arr[i] = Point (i).Offset (offset);
                }
            return new IsmPolyline3D (arr, IsmPolylineCreationFlags.None);
            }

        /// <summary>
        /// Returns a scaled copy of this polyline by scaling the coordinates of all points of the polyline.
        /// <para>The result lies relative to the same origin, so the distance between the origin and the points of the result will be exactly scale_factor times
        /// the distance between the origin and the points of this polyline.</para> 
        /// </summary>
        public IsmPolyline3D Scaled (double scaleFactor)
            {
            int n = PointCount;
            IsmPoint3D[] arr = new IsmPoint3D[n];
            for (int i = 0; i < n; i++)
                {
                // Each point is scaled about the origin, not about the polyline's own position.
                arr[i] = Point (i).Scaled (scaleFactor);
                }
            return new IsmPolyline3D (arr, IsmPolylineCreationFlags.None);
            }

        /// <summary>
        /// Transforms a polyline from "global" to local coordinates
        /// </summary>
        public IsmPolyline3D InLocalCoordinates (IsmCoordinateSystem3D coordinateSystem)
            {
            int n = PointCount;
            IsmPoint3D[] arr = new IsmPoint3D[n];
            for (int i = 0; i < n; i++)
                {
                // Points are transformed one by one. Because segments are straight, the mapped
                // points define the transformed polyline.
                arr[i] = coordinateSystem.ToLocalCoordinates (Point (i));
                }
            return new IsmPolyline3D (arr, IsmPolylineCreationFlags.None);
            }

        /// <summary>
        /// Transforms a polyline from "local" to global coordinates
        /// </summary>
        public IsmPolyline3D InGlobalCoordinates (IsmCoordinateSystem3D coordinateSystem)
            {
            int n = PointCount;
            IsmPoint3D[] arr = new IsmPoint3D[n];
            for (int i = 0; i < n; i++)
                {
                arr[i] = coordinateSystem.ToGlobalCoordinates (Point (i));
                }
            return new IsmPolyline3D (arr, IsmPolylineCreationFlags.None);
            }

        /// <summary>
        /// shifts the starting point (in a cyclic manner) as specified by the integer
        /// </summary>
        public IsmPolyline3D ShiftedBy (int shiftBy)
            {
            // The whole point array, including any closing duplicate, is rotated. For a closed
            // polyline this can leave the duplicate in the middle.
            IsmPoint3D[] arr = IsmUtilities.ShiftedArray (this.m_points, (shiftBy));
            return new IsmPolyline3D (arr, IsmPolylineCreationFlags.None);
            }

        /// <summary>
        /// Returns a polyline that is identical to this one, except that it has
        /// the closing redundant point removed (which may be the last or first point).
        /// </summary>
        public IsmPolyline3D Unclosed ()
            {
            int n = PointCount;
            IsmPoint3D[] arr = new IsmPoint3D[n - 1];
            // The first n-1 points are kept and the last point is dropped, whether or not it
            // repeats the start.
            Array.Copy (this.m_points, arr, n - 1);

            return new IsmPolyline3D (arr, IsmPolylineCreationFlags.None);
            }

        /// <summary>
        /// Returns a polyline that is identical to this one except that it has a redundant point at this polylines startpoint. 
        /// <para>This is an idempotent function.</para>
        /// <para>In contrast to <see cref="IsmCurve3D.IsClosed(double, double)"/> this function creates and returns a polyline that has two identical points.</para>
        /// </summary>
        public IsmPolyline3D Closed ()
            {
            // The first point is appended again unless the last point already repeats it, in which
            // case the result has the same points as this polyline.
            IsmPoint3D first = m_points[0];
            IsmPoint3D last = m_points[m_points.Length - 1];
            if (first.X == last.X && first.Y == last.Y && first.Z == last.Z)
                return new IsmPolyline3D (m_points, IsmPolylineCreationFlags.None);
            return new IsmPolyline3D (m_points, IsmPolylineCreationFlags.AddPointToClose);
            }

        /// <summary>
        /// Iterates all possible points shiftings of this vertex and returns the count by "which"
        /// this polyline needs to be shifted to 'resemble' "otherPolyline" best, i.e. the point seems closest to
        /// all other points in "otherPolyline". 
        /// <para>If the polylines are not of same point length then this method returns 0.</para>
        /// </summary>
        /// <param name="otherPolyline">The polyline to compare this one to.</param>
        public int BestPointShiftToMatch (IsmPolyline3D otherPolyline)
            {
            int n = PointCount;
            // A difference in point count returns 0, which is the same value as "no shift", so
            // callers cannot tell the two apart.
            if (otherPolyline.PointCount != n)
                return 0;

            double currentBest = double.MaxValue;
            int shift = 0;

            // Every cyclic shift is tried, which costs n*n distance evaluations. Point (j + i) % n
            // of this polyline is paired with point j of the other.
            for (int i = 0; i < n; i++)
                {
                double dist = 0;
                for (int j = 0; j < n; j++)
                    {
                    // With n = 3 and i = 1, the pairs are (1,0), (2,1) and (0,2).
                    IsmPoint3D p = Point ((j + i) % n);
                    IsmPoint3D q = otherPolyline.Point (j);
                    double df = p.Distance (q);
                    dist += df;
                    }

                // A strictly smaller sum is required, so on ties the smallest shift wins.
                if (dist < currentBest)
                    {
                    currentBest = dist;
                    shift = i;
                    }
                }
			return shift;
            }

        /// <summary>
        /// Returns the point on this polyline closest to another polyline. Point may lie in middle of a segment.
        /// </summary>
        /// <param name="otherPolyline">The polyline to compare this one to.</param>
        public IsmPoint3D ClosestPolylinePoint (IsmPolyline3D otherPolyline)
            {          
                              
            // Stays null only if either polyline has no segments, which the constructors prevent.
            double currentBest = double.MaxValue;
            IsmPoint3D result = null;

            for (int i = 0, n = SegmentCount; i < n; i++)
                {
                IsmLineSegment3D currSeg = Segment (i);

                // Every segment pair is tried, so the cost is this SegmentCount times the other's.
                for (int j = 0, _n = otherPolyline.SegmentCount; j < _n; j++)
                    {
                    IsmLineSegment3D otherSeg = otherPolyline.Segment (j);
                    IsmPoint3D pt = currSeg.ClosestSegmentPoint (otherSeg);

                    // The candidate point lies on this polyline. Its distance is measured to the
                    // other segment, so the minimum is over segment pairs.
                    double thisSegDist = otherSeg.DistanceFromSegment (pt);
                    if (thisSegDist < currentBest)
                        {
                        currentBest = thisSegDist;
                        result = pt;
                        }
                    }
                }
            return result;
            }

        /// <summary>
        /// Shared by every instance; guards creation of m_cachedLineString.
        /// </summary>
        private static object m_cacheLock = new object();

        /// <summary>
        /// Holds at least two points. When built with AddPointToClose, the last entry is the first
        /// point's instance.
        /// </summary>
        private IsmPoint3D[] m_points;

        /// <summary>
        /// Built on first use by EnsureCachedEcGeometry; null until then.
        /// </summary>
        private LineString m_cachedLineString;

        /// <summary>
        /// The line string is built once and then reused by Length and CommonGeometry. Nothing
        /// shown changes m_points after construction, so the cache is never rebuilt.
        /// </summary>
        private void EnsureCachedEcGeometry()
            {
            // Double-checked creation: the outer test skips the lock once the cache exists, and
            // the inner test stops two threads that waited on the lock from both building it.
            if (m_cachedLineString == null)
                {
                // The lock object is static, so cache creation is serialized across all polylines,
                // not per instance.
                lock (m_cacheLock)
                    {
                    if (m_cachedLineString == null)
                        {
                        LineString ls = new LineString ();
                        for (int i = 0, n = PointCount; i < n; i++)
                            {
                            IsmPoint3D p = this.m_points [i];
                            ls.AddPoint (new Bentley.Geometry.DPoint3d (p.X, p.Y, p.Z));
                            }
                        IsmGeometryHelper.AddIsmGeometryTag (ls, "IsmPolyline3D");
                        // The field is assigned only after the line string is fully filled and
                        // tagged, so other threads never see a partial line string.
                        m_cachedLineString = ls;
                        }
                    }
                }
            }

        #region Api_3_0.IIsmPolyline3D methods

        Api_3_0.IIsmPolyline3D Api_3_0.IIsmPolyline3D.InLocalCoordinates (Api_3_0.IIsmCoordinateSystem3D coordinateSystem)
            {
            // The coordinate system is cast to its implementation type, and the work is done by
            // the public method. The same pattern is used by every explicit interface member
            // below.
            return InLocalCoordinates(SC.Cast(coordinateSystem));
            }

        Api_3_0.IIsmPolyline3D Api_3_0.IIsmPolyline3D.InGlobalCoordinates (Api_3_0.IIsmCoordinateSystem3D coordinateSystem)
            {
            return InGlobalCoordinates(SC.Cast(coordinateSystem));
            }

        Api_3_0.IIsmPolyline3D Api_3_0.IIsmPolyline3D.Offset (Api_3_0.IIsmPoint3D distance)
            {
            return Offset(SC.Cast(distance));
            }

        Api_3_0.IIsmPoint3D Api_3_0.IIsmPolyline3D.Point (int index)
            {
            return Point(index);
            }

        int Api_3_0.IIsmPolyline3D.PointCount
            {
            get { return PointCount; }
            }

        Api_3_0.IIsmPolyline3D Api_3_0.IIsmPolyline3D.Reversed ()
            {
            return Reversed ();
            }

        Api_3_0.IIsmPolyline3D Api_3_0.IIsmPolyline3D.Scaled (double scaleFactor)
            {
            return Scaled (scaleFactor);
            }

        Api_3_0.IIsmLineSegment3D Api_3_0.IIsmPolyline3D.Segment (int index)
            {
            return Segment(index);
            }

        int Api_3_0.IIsmPolyline3D.SegmentCount
            {
            get { return SegmentCount; }
            }
        #endregion // Api_3_0.IIsmPolyline3D methods

        #region Api_4_0.IIsmPolyline3D methods

        Api_4_0.IIsmPolyline3D Api_4_0.IIsmPolyline3D.InLocalCoordinates (Api_4_0.IIsmCoordinateSystem3D coordinateSystem)
            {
            // Same delegation as the Api_3_0 members; only the interface types differ.
            return InLocalCoordinates(SC.Cast(coordinateSystem));
            }

        Api_4_0.IIsmPolyline3D Api_4_0.IIsmPolyline3D.InGlobalCoordinates (Api_4_0.IIsmCoordinateSystem3D coordinateSystem)
            {
            return InGlobalCoordinates(SC.Cast(coordinateSystem));
            }

        Api_4_0.IIsmPolyline3D Api_4_0.IIsmPolyline3D.Offset (Api_4_0.IIsmPoint3D distance)
            {
            return Offset(SC.Cast(distance));
            }

        Api_4_0.IIsmPoint3D Api_4_0.IIsmPolyline3D.Point (int index)
            {
            return Point(index);
            }

        int Api_4_0.IIsmPolyline3D.PointCount
            {
            get { return PointCount; }
            }

        Api_4_0.IIsmPolyline3D Api_4_0.IIsmPolyline3D.Reversed ()
            {
            return Reversed ();
            }

        Api_4_0.IIsmPolyline3D Api_4_0.IIsmPolyline3D.Scaled (double scaleFactor)
            {
            return Scaled (scaleFactor);
            }

        Api_4_0.IIsmLineSegment3D Api_4_0.IIsmPolyline3D.Segment (int index)
            {
            return Segment(index);
            }

        int Api_4_0.IIsmPolyline3D.SegmentCount
            {
            get { return SegmentCount; }
            }
        #endregion // Api_4_0.IIsmPolyline3D methods

        #region Api_5_0.IIsmPolyline3D methods

        Api_5_0.IIsmPolyline3D Api_5_0.IIsmPolyline3D.InLocalCoordinates (Api_5_0.IIsmCoordinateSystem3D coordinateSystem)
            {
            // Same delegation as the earlier interface versions.
            return InLocalCoordinates(SC.Cast(coordinateSystem));
            }

        Api_5_0.IIsmPolyline3D Api_5_0.IIsmPolyline3D.InGlobalCoordinates (Api_5_0.IIsmCoordinateSystem3D coordinateSystem)
            {
            return InGlobalCoordinates(SC.Cast(coordinateSystem));
            }

        Api_5_0.IIsmPolyline3D Api_5_0.IIsmPolyline3D.Offset (Api_5_0.IIsmPoint3D distance)
            {
            return Offset(SC.Cast(distance));
            }

        Api_5_0.IIsmPoint3D Api_5_0.IIsmPolyline3D.Point (int index)
            {
            return Point(index);
            }

        int Api_5_0.IIsmPolyline3D.PointCount
            {
            get { return PointCount; }
            }

        Api_5_0.IIsmPolyline3D Api_5_0.IIsmPolyline3D.Reversed ()
            {
            return Reversed ();
            }

        Api_5_0.IIsmPolyline3D Api_5_0.IIsmPolyline3D.Scaled (double scaleFactor)
            {
            return Scaled (scaleFactor);
            }

        Api_5_0.IIsmLineSegment3D Api_5_0.IIsmPolyline3D.Segment(int index)
            {
            return Segment (index);
            }

        int Api_5_0.IIsmPolyline3D.SegmentCount
            {
            get { return SegmentCount; }
            }

        #endregion // Api_5_0.IIsmPolyline3D methods
        }

    }

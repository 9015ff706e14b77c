namespace Bentley.Structural.Ism.ApiImp
{
    public partial class IsmLineSegment3D : IsmCurve3D,
                                    Bentley.Structural.Ism.Api_3_0.IIsmLineSegment3D,
                                    Bentley.Structural.Ism.Api_4_0.IIsmLineSegment3D,
                                    Bentley.Structural.Ism.Api_5_0.IIsmLineSegment3D
    {
        /// <summary>
        /// The endpoints are not reassigned after construction, apart from the private InternalSet
        /// calls made during construction. This keeps the lazily cached geometry consistent with
        /// them.
        /// </summary>
        private IsmPoint3D m_startPoint;
        private IsmPoint3D m_endPoint;
        // Lock needed to prevent two different threads from creating the same object
        private static object m_cacheLock = new object();
        private Bentley.Geometry.Common.LineSegment m_cachedLineSegment = null;
        /// <summary>
        /// Public constructor for the IsmLineSegment3D class
        /// </summary>
        /// <param name="pt0">A Point3D representing the start of this line segment</param>
        /// <param name="pt1">A Point3D representing the end of this line segment</param>
        public IsmLineSegment3D(
            IsmPoint3D  pt0,
            IsmPoint3D  pt1)
        {
            m_startPoint = pt0;
            m_endPoint = pt1;
        }

        /// <summary>
        ///  Public constructor for the IsmLineSegment3D class
        /// </summary>
        /// <param name="x0">The X ordinate of the start of this line segment</param>
        /// <param name="y0">The Y ordinate of the start of this line segment</param>
        /// <param name="z0">The Z ordinate of the start of this line segment</param>
        /// <param name="x1">The X ordinate of the end of this line segment</param>
        /// <param name="y1">The Y ordinate of the end of this line segment</param>
        /// <param name="z1">The Z ordinate of the end of this line segment</param>
        public IsmLineSegment3D(
                    double x0,
                    double y0,
                    double z0,
                    double x1,
                    double y1,
                    double z1)
            : this(new IsmPoint3D(x0, y0, z0), new IsmPoint3D(x1, y1, z1))
        {
        }

        private void InternalSet(
                    double x0,
                    double y0,
                    double z0,
                    double x1,
                    double y1,
                    double z1)
        {
            m_startPoint = new IsmPoint3D(x0, y0, z0);
            m_endPoint = new IsmPoint3D(x1, y1, z1);
        }

        private void InternalSet(Bentley.Geometry.DPoint3d startPoint, Bentley.Geometry.DPoint3d endPoint)
        {
            InternalSet(startPoint.x,
                        startPoint.y,
                        startPoint.z,
                        endPoint.x,
                        endPoint.y,
                        endPoint.z);
        }
        /// <summary>
        ///  Public constructor for the IsmLineSegment3D class
        /// </summary>
        public IsmLineSegment3D(Bentley.Geometry.Common.ILineSegment lineSegment)
        {
            Bentley.Geometry.DPoint3d startPoint;
            Bentley.Geometry.DPoint3d endPoint;
            lineSegment.GetLineSegment(out startPoint, out endPoint);
            InternalSet(startPoint, endPoint);
        }

        /// <summary>
        ///  Public constructor for the IsmLineSegment3D class
        /// </summary>
        public IsmLineSegment3D(Bentley.Geometry.DSegment3d lineSegment)
        {
            InternalSet(lineSegment.StartPoint, lineSegment.EndPoint);
        }
        /// <summary>
        /// Expects a LineSegment3D element containing exactly two point elements, start then end,
        /// which is the layout ToXml writes.
        /// </summary>
        public static IsmLineSegment3D New(System.Xml.XmlReader reader)
        {
            IsmGeometric.CheckAtElementType(reader, "LineSegment3D");
            reader.ReadStartElement();
            IsmPoint3D pt0 = IsmPoint3D.New(reader);
            IsmPoint3D pt1 = IsmPoint3D.New(reader);
            reader.ReadEndElement();
            return new IsmLineSegment3D(pt0, pt1);
        }

        public override Bentley.Geometry.Common.IGeometry CommonGeometry()
        {
            EnsureCachedEcGeometry();
            return m_cachedLineSegment;
        }
        /// <summary>
        ///  This method converts this object to an Xml string representation of the object.
        /// </summary>
        public override string ToXml(int significantFigures)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(@"<LineSegment3D>");
            sb.Append(m_startPoint.ToXml(significantFigures));
            sb.Append(m_endPoint.ToXml(significantFigures));
            sb.Append(@"</LineSegment3D>");
            return sb.ToString();
        }

        public override void GetPropertyObjectTreeViewContent(
                    System.Xml.XmlDocument xmlDoc,
                    System.Xml.XmlElement rootNode,
                    int significantFigures,
                    string nameOverride,
                    string userUnit)
        {
            // Writes into the caller's node rather than creating a new child, adding only a label
            // and the two point nodes.
            System.Xml.XmlElement xmlLineSegment = rootNode;
            System.Xml.XmlAttribute label = xmlDoc.CreateAttribute("displayLabel");
            label.Value = FormatTreeViewContentNodeDisplayLabel(nameOverride, "LineSegment3D");
            xmlLineSegment.Attributes.Append(label);

            System.Xml.XmlElement startPoint3D = xmlDoc.CreateElement("IsmPoint3D");
            System.Xml.XmlElement endPoint3D = xmlDoc.CreateElement("IsmPoint3D");
            m_startPoint.GetPropertyObjectTreeViewContent(xmlDoc, startPoint3D, significantFigures, "Start Point", userUnit);
            m_endPoint.GetPropertyObjectTreeViewContent(xmlDoc, endPoint3D, significantFigures, "End Point", userUnit);
            xmlLineSegment.AppendChild(startPoint3D);
            xmlLineSegment.AppendChild(endPoint3D);
        }

        /// <summary>
        ///  This method converts this object to a string representation of the object, using the input number
        ///       of significant figures to format the string.
        /// </summary>
        public override string UserString(int significantFigures)
        {
            return IsmGeometryParser.ToUserString(this, significantFigures);
        }


        /// <summary>
        ///  This property returns an enum that defines the type of Ism3DCurve that this object represents
        /// </summary>
        public override Api_5_0.IsmCurve3DType CurveType
        {
            get
            {
                return Api_5_0.IsmCurve3DType.LineSegment;
            }
        }

        public override double Length
        {
            get
            {
                EnsureCachedEcGeometry();
                return m_cachedLineSegment.Length();
            }
        }
        /// <summary>
        ///  This property returns the Point3D that represents the END of this shape.
        /// </summary>
        public override IsmPoint3D EndPoint
        {
            get
            {
                return m_endPoint;
            }
        }

        /// <summary>
        /// A line has constant direction, so all direction queries return the same unit vector
        /// regardless of position.
        /// </summary>
        public override IsmPoint3D EndDirection
        {
            get
            {
                return UnitVector();
            }
        }

        /// <summary>
        ///  This property returns the Point3D that represents the START of this shape.
        /// </summary>
        public override IsmPoint3D StartPoint
        {
            get
            {
                return m_startPoint;
            }
        }

        public override IsmPoint3D StartDirection
        {
            get
            {
                return UnitVector();
            }
        }

        /// <summary>
        /// Dividing by Length maps a distance to a ratio, so a zero-length segment makes the ratio
        /// NaN or infinite. Example: a distance of 2.5 on a segment of length 10 gives ratio 0.25.
        /// </summary>
        public override IsmPoint3D PointAlongLength(double distance)
        {
            return PointAlongRatio(distance / Length);
        }

        public override IsmPoint3D DirectionAlongLength(double distance)
        {
            return UnitVector();
        }

        /// <summary>
        /// Linear interpolation start*(1-r) + end*r. r = 0 gives the start, r = 1 gives the end,
        /// and other values extrapolate along the line without clamping.
        /// </summary>
        public override IsmPoint3D PointAlongRatio(double ratio)
        {
            return StartPoint.Times(1.0 - ratio).Plus(EndPoint.Times(ratio));
        }

        public override IsmPoint3D DirectionAlongRatio(double ratio)
        {
            return UnitVector();
        }

        /// <summary>
        /// A line segment has exactly one region, so only index 0 is accepted and this is returned.
        /// </summary>
        public override IsmCurve3D Region(int index)
        {
            if (index != 0)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("index", "Index must be zero for a line segment.");
            }
            return this;
        }

        public override bool IsRegionLinear(int index)
        {
            ValidateRegionIndex(index);
            return true;
        }

        /// <summary>
        /// Gets the closest point on the line that isn't necessarily this line segment
        /// </summary>
        /// <param name="point"> Point to test</param>
        /// <returns></returns>
        public override IsmPoint3D ClosestPoint(IsmPoint3D point)
        {
            return ClosestSegmentPoint(point);
        }

        /// <summary>
        /// Parametric position of the point's projection onto the infinite line: dot(point - start,
        /// v) / dot(v, v). Example: start (0,0,0), end (10,0,0), point (5,3,0) gives 50/100 = 0.5.
        /// Values below 0 or above 1 lie beyond the ends. A segment with coincident endpoints
        /// throws rather than dividing by zero.
        /// </summary>
        public override double Ratio(IsmPoint3D point)
        {
            IsmPoint3D vector = Vector();
            double denominator = vector.DotProduct(vector);
            if (denominator == 0.0)
            {
                IsmExceptionHelper.ThrowInvalidOperation("Cannot find Ratio of zero-length segment.");
            }
            IsmPoint3D hypotenuse = point.Minus(StartPoint);
            double numerator = hypotenuse.DotProduct(vector);
            double ratio = numerator / denominator;
            return ratio;
        }
        /// <summary>
        /// This property returns the number of control points in this shape, or zero if no control point is available.
        ///      It also is the number of indicies ( from 0 to ControlPointCount-1 ) that are valid indicies to the Indexer [] operator
        /// </summary>
        public override int ControlPointCount
        {
            get
            {
                return 2;
            }
        }

        /// <summary>
        /// returns the control StartPoint at the specified index.
        /// </summary>
        /// <param name="index">An index to a control point.  The index must be in the range from 0 to ControlPointCount-1</param>
        /// <returns>The control StartPoint at the specified index.</returns>
        public override IsmPoint3D ControlPoint(int index)
        {
            // ValidateControlPointIndex rejects indices outside 0..1 first. The throw at the end
            // should then be unreachable for valid input.
            ValidateControlPointIndex(index);
            if (index == 0)
            {
                return StartPoint;
            }
            if (index == 1)
            {
                return EndPoint;
            }
            IsmExceptionHelper.ThrowInternalError("Error in IsmLineSegment.ControlPoint");
            return null;
        }

        /// <summary>
        /// Tolerances are ignored: a line segment is always reported as open, even when its
        /// endpoints coincide.
        /// </summary>
        public override bool IsClosed(double proportionalTolerance, double absoluteTolerance)
        {
            return false;
        }

        public override bool IsPrimitive
        {
            get
            {
                return true;
            }
        }

        ///<summary>
        /// Performs a tolerance comparison between this curve and another curve
        /// </summary>
        ///<param name="other">The other curve</param>
        ///<param name="proportionalTolerance">The proportional tolerance</param>
        ///<param name="absoluteTolerance">The absolute tolerance</param>
        public override bool Equals(
                    IsmCurve3D  other,
                    double  proportionalTolerance,
                    double  absoluteTolerance)
        {
            // Any curve type other than a line segment compares as unequal, even if it is
            // geometrically identical.
            IsmLineSegment3D that = other as IsmLineSegment3D;
            if (that == null)
            {
                return false;
            }
            return StartPoint.Equals(that.StartPoint, proportionalTolerance, absoluteTolerance) &&
                   EndPoint.Equals(that.EndPoint, proportionalTolerance, absoluteTolerance);
        }


        ///<summary>
        /// Performs a tolerance comparison between this curve and another curve,
        /// evaluating the R, S, and T axes independently.
        /// </summary>
        ///<param name="other">The other curve</param>
        ///<param name="axes">The IsmAxesOrientation3D object on which to evaluate the radial, sweep, and transverse tolerances</param>
        ///<param name="rAxisTolerance">The radial axis tolerance</param>
        ///<param name="sAxisTolerance">The sweep axis tolerance</param>
        ///<param name="tAxisTolerance">The transverse axis tolerance</param>
        public override bool AxesToleranceEquals(
                    IsmCurve3D  other,
                    IsmAxesOrientation3D   axes,
                    double  rAxisTolerance,
                    double  sAxisTolerance,
                    double  tAxisTolerance)
        {
            IsmLineSegment3D that = other as IsmLineSegment3D;
            if (that == null)
            {
                return false;
            }
            return StartPoint.AxesToleranceEquals(that.StartPoint, axes, rAxisTolerance, sAxisTolerance, tAxisTolerance) &&
                   EndPoint.AxesToleranceEquals(that.EndPoint, axes, rAxisTolerance, sAxisTolerance, tAxisTolerance);
        }

        ///<summary>
        /// Performs a tolerance comparison between this curve and another curve,
        /// evaluating the R, S, and T axes independently.
        /// </summary>
        ///<param name="other">The other curve</param>
        ///<param name="axes">The IsmAxesOrientation3D object on which to evaluate the radial, sweep, and transverse tolerances</param>
        ///<param name="rAxisTolerance">The radial axis tolerance</param>
        ///<param name="sAxisTolerance">The sweep axis tolerance</param>
        ///<param name="tAxisTolerance">The transverse axis tolerance</param>
        public override bool TransformedAxesToleranceEquals(
                    IsmCurve3D  other,
                    IsmAxesOrientation3D  axes,
                    double  rAxisTolerance,
                    double  sAxisTolerance,
                    double  tAxisTolerance)
        {
            return AxesToleranceEquals(other, axes, rAxisTolerance, sAxisTolerance, tAxisTolerance);
        }
        #region Transforming'Point'Positions
        public override IsmCurve3D MirroredAboutXYPlane()
        {
            IsmPoint3D newStartPoint = StartPoint.MirroredAboutXYPlane();
            IsmPoint3D newEndPoint = EndPoint.MirroredAboutXYPlane();
            return new IsmLineSegment3D(newStartPoint, newEndPoint);
        }


        public override IsmCurve3D MirroredAboutZXPlane()
        {
            IsmPoint3D newStartPoint = StartPoint.MirroredAboutZXPlane();
            IsmPoint3D newEndPoint = EndPoint.MirroredAboutZXPlane();
            return new IsmLineSegment3D(newStartPoint, newEndPoint);
        }




        public override IsmCurve3D MirroredAboutYZPlane()
        {
            IsmPoint3D newStartPoint = StartPoint.MirroredAboutYZPlane();
            IsmPoint3D newEndPoint = EndPoint.MirroredAboutYZPlane();
            return new IsmLineSegment3D(newStartPoint, newEndPoint);
        }

        public override IsmCurve2D FlattenedToXYPlane()
        {
            return new IsmLineSegment2D(StartPoint.FlattenedToXYPlane(), EndPoint.FlattenedToXYPlane());
        }


        public override IsmCurve2D FlattenedToZXPlane()
        {
            return new IsmLineSegment2D(StartPoint.FlattenedToZXPlane(), EndPoint.FlattenedToZXPlane());
        }


        public override IsmCurve2D FlattenedToYZPlane()
        {
            return new IsmLineSegment2D(StartPoint.FlattenedToYZPlane(), EndPoint.FlattenedToYZPlane());
        }


        public override IsmCurve2D FlattenedToPlane(IsmPlane3D plane)
        {
            return new IsmLineSegment2D(StartPoint.FlattenedToPlane(plane), EndPoint.FlattenedToPlane(plane));
        }
        #endregion

        /// <summary>
        /// These protected overrides route the base-class curve operations to the strongly typed
        /// public versions below.
        /// </summary>
        protected override IsmCurve3D Offset_Curve(IsmPoint3D offset)
        {
            return Offset(offset);
        }

        protected override IsmCurve3D Scaled_Curve(double scaleFactor)
        {
            return Scaled(scaleFactor);
        }

        protected override IsmCurve3D Reversed_Curve()
        {
            return Reversed();
        }

        protected override IsmCurve3D InLocalCoordinates_Curve(IsmCoordinateSystem3D coordinateSystem)
        {
            return InLocalCoordinates(coordinateSystem);
        }

        protected override IsmCurve3D InGlobalCoordinates_Curve(IsmCoordinateSystem3D coordinateSystem)
        {
            return InGlobalCoordinates(coordinateSystem);
        }

        /// <summary>
        /// Converts this curve into a DSegment object.
        /// </summary>
        /// <returns></returns>
        public Bentley.Geometry.DSegment3d ToDSegment3d()
        {
            Bentley.Geometry.DPoint3d startPoint = m_startPoint.ToDPoint3d();
            Bentley.Geometry.DPoint3d endPoint = m_endPoint.ToDPoint3d();
            return new Bentley.Geometry.DSegment3d(ref startPoint, ref endPoint);
        }

        /// <summary>
        /// This method generates a reversed copy of this shape.  Thus returned object is a new object equal to the reverse of this object
        /// </summary>
        /// <returns>A copy of this curve, but reversed in the direction in which it is representing space.</returns>
        public IsmLineSegment3D Reversed()
        {
            return new IsmLineSegment3D(EndPoint, StartPoint);
        }

        /// <summary>
        /// This method generates an offset copy of this shape.  Thus returned object is a new object representing the same shape
        /// as this object, but at a new location, defined by the given ISmPoint offset.
        /// </summary>
        /// <param name="offset">A Point3D to use as an offset to define the output shapePoints</param>
        /// <returns>A copy of this curve, but at a different location, as defined by the input Point.</returns>
        public IsmLineSegment3D Offset(IsmPoint3D offset)
        {
            return new IsmLineSegment3D(StartPoint.Offset(offset), EndPoint.Offset(offset));
        }

        /// <summary>
        /// This method generates a scaled copy of this shape.  Thus returned object is a new object representing the same shape
        /// as this object, but with different size defined by the same ratio in all directions, defined by the given ISmPoint offset.
        /// </summary>
        /// <param name="scaleFactor">The ratio to use as an offset to define the output shapePoints</param>
        /// <returns>A copy of this curve, but with a different size, as defined by the input scale factor.</returns>
        public IsmLineSegment3D Scaled(double scaleFactor)
        {
            return new IsmLineSegment3D(StartPoint.Scaled(scaleFactor), EndPoint.Scaled(scaleFactor));
        }

        /// <summary>
        /// This method converts this shape from the global coordinate system, into an object represented in the local coordinateSystem.
        ///     You can use this method if you want to translate from one coordinate system to another.  You must save the returned value of
        ///     this method, and use it as the object to manipulate in the other coordinate system.  The input to this method is an IsmCoordinateSystem Api_3_0 interface
        ///     The input IsmCoordinateSystem can be created using the IsmCoordinateSystemParser to convert from an Xml string representation.
        /// </summary>
        /// <param name="coordinateSystem">An Api_3_0 interface to an IsmCoordinateSystem object that defines the input coordinates of this point</param>
        /// <returns>A new IsmApi_3_0 to interface to an IsmPoint3D object in the x, y, z, coordinates represented by the input coordinateSystem></returns>
        public IsmLineSegment3D InLocalCoordinates(IsmCoordinateSystem3D coordinateSystem)
        {
            IsmPoint3D start = coordinateSystem.ToLocalCoordinates(StartPoint);
            IsmPoint3D end = coordinateSystem.ToLocalCoordinates(EndPoint);
            return new IsmLineSegment3D(start, end);
        }


        /// <summary>
        /// This method converts this shape from the stored coordinateSystem, into an object represented in the global coordinate system.
        ///   The input to this method is an IsmCoordinateSystem Api_3_0 interface
        ///   The input IsmCoordinateSystem can be created using the IsmCoordinateSystemParser to convert from an Xml string representation.
        /// </summary>
        /// <param name="coordinateSystem">An Api_3_0 interface corresponding exactly to the coordinate system which created this object.</param>
        /// <returns>A new IsmApi_3_0 to interface to an IsmPoint3D object in the x, y, z, coordinates of the global coordiate system</returns>
        public IsmLineSegment3D InGlobalCoordinates(IsmCoordinateSystem3D coordinateSystem)
        {
            IsmPoint3D start = coordinateSystem.ToGlobalCoordinates(StartPoint);
            IsmPoint3D end = coordinateSystem.ToGlobalCoordinates(EndPoint);
            return new IsmLineSegment3D(start, end);
        }

        /// <summary>
        /// Only index 0 is meaningful for an open segment, and it returns this unchanged. A nonzero
        /// index throws when the length is nonzero. For a zero-length segment, index 1 is accepted
        /// and also returns this, while any other index throws.
        /// </summary>
        public override IsmCurve3D ShiftedToNewStartPoint(int startControlPoint)
        {
            if (startControlPoint == 0)
            {
                return this;
            }
            if (Length != 0.0)
            {
                IsmExceptionHelper.ThrowInternalError("IsmLineSegment3D.ShiftedToNewStartPoint - cannot shift unclosed curve.");
            }
            if (startControlPoint != 1)
            {
                IsmExceptionHelper.ThrowInternalError("IsmLineSegment3D.ShiftedToNewStartPoint - invalid control point index " +
                                                                    startControlPoint.ToString());
            }
            return this;
        }

        public override IsmPolyline3D ToControlPointPolyline()
        {
            return new IsmPolyline3D(new IsmPoint3D[]{StartPoint, EndPoint}, IsmPolylineCreationFlags.None);
        }

        /// <summary>
        /// maxError is ignored, because the two endpoints represent the segment exactly.
        /// </summary>
        public override IsmPolyline3D ToPolyline(double maxError)
        {
            return new IsmPolyline3D(new IsmPoint3D[]{StartPoint, EndPoint}, IsmPolylineCreationFlags.None);
        }

        public override IsmCurveChain3D ToPrimitiveChain()
        {
            return new IsmCurveChain3D(new IsmCurve3D[]{this});
        }


        /// <summary>
        /// Perpendicular distance to the infinite line. This throws for a zero-length segment, via
        /// Ratio.
        /// </summary>
        public double DistanceFromLine(IsmPoint3D point)
        {
            return ClosestLinePoint(point).Distance(point);
        }

        public double DistanceFromSegment(IsmPoint3D point)
        {
            return ClosestSegmentPoint(point).Distance(point);
        }

        /// <summary>
        /// Projects onto the infinite line through the segment. The ratio may lie outside 0..1.
        /// </summary>
        public IsmPoint3D ClosestLinePoint(IsmPoint3D point)
        {
            double ratio = Ratio(point);
            IsmPoint3D closestPoint = PointAlongRatio(ratio);
            return closestPoint;
        }


        /// <summary>
        /// extend is passed as true, so the result is not limited to the span between the
        /// endpoints; the name alone suggests otherwise. The same method therefore backs
        /// ClosestPoint, DistanceFromSegment and SnappedToSegment.
        /// </summary>
        public IsmPoint3D ClosestSegmentPoint(IsmPoint3D point)
        {
            Bentley.Geometry.DSegment3d segment = ToDSegment3d();
            Bentley.Geometry.DPoint3d queryPoint = point.ToDPoint3d();
            bool extend = true;
            double ratio;
            Bentley.Geometry.DPoint3d closestPoint;
            segment.ClosestFractionAndPoint(ref queryPoint, extend, out ratio, out closestPoint);
            return new IsmPoint3D(closestPoint);

        }

        /// <summary>
        /// Each endpoint is projected onto the target segment independently, so the resulting
        /// segment can be shorter or even degenerate.
        /// </summary>
        public IsmLineSegment3D SnappedToSegment(IsmLineSegment3D segment)
        {
            return new IsmLineSegment3D(segment.ClosestSegmentPoint(StartPoint), segment.ClosestSegmentPoint(EndPoint));
        }

        public IsmLineSegment3D SnappedToLine(IsmLineSegment3D line)
        {
            return new IsmLineSegment3D(line.ClosestLinePoint(StartPoint), line.ClosestLinePoint(EndPoint));
        }

        /// <summary>
        /// Returns null for an empty list. On ties, the earliest segment in the list wins, because
        /// the comparison is strict.
        /// </summary>
        public static IsmPoint3D ClosestSegmentPoint(
            System.Collections.Generic.IList<IsmLineSegment3D> segments,
            IsmPoint3D point)
        {
            IsmPoint3D bestPoint = null;
            double bestDistance = double.MaxValue;
            foreach (IsmLineSegment3D segment in segments)
            {
                IsmPoint3D candidate = segment.ClosestSegmentPoint(point);
                double candidateDistance = candidate.Distance(point);
                if (candidateDistance < bestDistance)
                {
                    bestPoint = candidate;
                    bestDistance = candidateDistance;
                }
            }
            return bestPoint;
        }

        /// <summary>
        /// Closest approach of the two infinite lines through the segments. The returned segment
        /// runs from the point on this line to the point on the other line. Returns null when the
        /// library call reports failure, so callers must check the result.
        /// </summary>
        public IsmLineSegment3D ClosestLineApproach(IsmLineSegment3D otherSegment)
        {
            Bentley.Geometry.DSegment3d segmentA = ToDSegment3d();
            Bentley.Geometry.DSegment3d segmentB = otherSegment.ToDSegment3d();
            Bentley.Geometry.DSegment3d approachSegment;
            double inverseLineApproachFraction;
            double lineApproachFraction;
            bool stat = Bentley.Geometry.DSegment3d.ClosestApproachSegment(ref segmentA, ref segmentB,
                            out approachSegment, out inverseLineApproachFraction, out lineApproachFraction);
            if (stat)
            {
                return new IsmLineSegment3D(approachSegment);
            }
            return null;
        }

        /// <summary>
        /// Returns a line segment which starts and ends at the closest points between the input segments.
        /// </summary>
        /// <param name="otherSegment">The other segment.</param>
        /// <returns></returns>
        public IsmLineSegment3D ClosestSegmentApproach(IsmLineSegment3D otherSegment)
        {
            Bentley.Geometry.DSegment3d segmentA = ToDSegment3d();
            Bentley.Geometry.DSegment3d segmentB = otherSegment.ToDSegment3d();
            Bentley.Geometry.DSegment3d approachSegment;
            double inverseSegmentApproachFraction;
            double segmentApproachFraction;
            bool stat = Bentley.Geometry.DSegment3d.ClosestApproachSegment(ref segmentA, ref segmentB,
                            out approachSegment, out inverseSegmentApproachFraction, out segmentApproachFraction);
            if (stat)
            {
                // The result always starts on this segment and ends on otherSegment, which is why
                // the two branches build their segments in opposite argument order.
                if (inverseSegmentApproachFraction < 0.0 || inverseSegmentApproachFraction > 1.0)
                {
                    // Constrain
                    inverseSegmentApproachFraction = System.Math.Min(inverseSegmentApproachFraction, 1.0);
                    inverseSegmentApproachFraction = System.Math.Max(inverseSegmentApproachFraction, 0.0);
                    // Calculate correct
                    IsmPoint3D point = PointAlongRatio(inverseSegmentApproachFraction);
                    IsmPoint3D segment = otherSegment.ClosestSegmentPoint(point);
                    return new IsmLineSegment3D(point, segment);
                }
                else if (segmentApproachFraction < 0.0 || segmentApproachFraction > 1.0)
                {
                    // Constrain
                    segmentApproachFraction = System.Math.Min(segmentApproachFraction, 1.0);
                    segmentApproachFraction = System.Math.Max(segmentApproachFraction, 0.0);
                    // Calculate correct
                    IsmPoint3D point = otherSegment.PointAlongRatio(segmentApproachFraction);
                    IsmPoint3D segment = ClosestSegmentPoint(point);
                    return new IsmLineSegment3D(segment, point);
                }
                else
                {
                    return new IsmLineSegment3D(approachSegment);
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the start of ClosestSegmentApproach, which is the closest point on this segment.
        /// When that approach returns null, the code falls back to comparing endpoint distances to
        /// pick StartPoint or EndPoint.
        /// </summary>
        public IsmPoint3D ClosestSegmentPoint(IsmLineSegment3D otherSegment)
        {
            IsmLineSegment3D segment = ClosestSegmentApproach(otherSegment);
            if (segment != null)
            {
                return segment.StartPoint;
            }
            double d00 = StartPoint.Distance(otherSegment.StartPoint);
            double d01 = StartPoint.Distance(otherSegment.EndPoint);
            double d10 = EndPoint.Distance(otherSegment.StartPoint);
            double d11 = EndPoint.Distance(otherSegment.EndPoint);
            if (d00 <= d10 && d00 <= d11)
            {
                return StartPoint;
            }
            if (d01 <= d10 && d01 <= d11)
            {
                return StartPoint;
            }
            return EndPoint;
        }

        /// <summary>
        /// Returns null when the line-approach computation fails, for example for parallel lines;
        /// there is no endpoint fallback here.
        /// </summary>
        public IsmPoint3D ClosestLinePoint(IsmLineSegment3D otherSegment)
        {
            IsmLineSegment3D segment = ClosestLineApproach(otherSegment);
            if (segment != null)
            {
                return segment.StartPoint;
            }
            return null;
        }

        public IsmPoint3D Vector()
        {
            return EndPoint.Minus(StartPoint);
        }

        /// <summary>
        /// The unit vector of a zero-length segment depends on IsmPoint3D.UnitVector's handling of
        /// a zero vector.
        /// </summary>
        public IsmPoint3D UnitVector()
        {
            return Vector().UnitVector();
        }

        public bool NearlyParallel(IsmLineSegment3D otherSegment, double vectorTolerance)
        {
            return Vector().IsParallel(otherSegment.Vector(), vectorTolerance);
        }

        /// <summary>
        /// Requires parallel direction vectors and that each segment's endpoints lie within
        /// distanceTolerance of the other's infinite line. The check runs both ways, and there is
        /// no overlap requirement. Both segments must have nonzero length, because Ratio throws on
        /// a zero-length segment.
        /// </summary>
        public bool NearlyColinear(
            IsmLineSegment3D otherSegment,
            double vectorTolerance,
            double distanceTolerance)
        {
            if (!NearlyParallel(otherSegment, vectorTolerance))
            {
                return false;
            }
            double distToStart = otherSegment.DistanceFromLine(StartPoint);
            if (distToStart > distanceTolerance)
            {
                return false;
            }
            double distToEnd = otherSegment.DistanceFromLine(EndPoint);
            if (distToEnd > distanceTolerance)
            {
                return false;
            }
            double distOtherToStart = DistanceFromLine(otherSegment.StartPoint);
            if (distOtherToStart > distanceTolerance)
            {
                return false;
            }
            double distOtherToEnd = DistanceFromLine(otherSegment.EndPoint);
            if (distOtherToEnd > distanceTolerance)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The ratios are not clamped, so values outside 0..1 extend the segment, and startRatio
        /// &gt; endRatio reverses it.
        /// </summary>
        public IsmLineSegment3D Portion(double startRatio, double endRatio)
        {
            return new IsmLineSegment3D(PointAlongRatio(startRatio), PointAlongRatio(endRatio));
        }

        public IsmPoint3D MidPoint()
        {
            return PointAlongRatio(0.5);
        }

        /// <summary>
        /// Equal if the endpoints match in either order, each within the given tolerances.
        /// </summary>
        public bool AnyDirectionEquals(
                    IsmLineSegment3D other,
                    double proportionalTolerance,
                    double absoluteTolerance)
        {
            return (StartPoint.Equals(other.StartPoint, proportionalTolerance, absoluteTolerance)
                        && EndPoint.Equals(other.EndPoint, proportionalTolerance, absoluteTolerance))
                        || (StartPoint.Equals(other.EndPoint, proportionalTolerance, absoluteTolerance)
                        && EndPoint.Equals(other.StartPoint, proportionalTolerance, absoluteTolerance));
        }

        /// <summary>
        /// Double-checked lazy creation of the geometry built from the current endpoints. The lock
        /// is static, so it is shared by all instances. The cache is never cleared after creation,
        /// which means it stays valid only while the endpoints are not replaced.
        /// </summary>
        private void EnsureCachedEcGeometry()
        {
            if (m_cachedLineSegment == null)
            {
                lock(m_cacheLock)
                {
                    if (m_cachedLineSegment == null)
                    {
                        Bentley.Geometry.Common.LineSegment lineSegment =
                            new Bentley.Geometry.Common.LineSegment(
                                new Bentley.Geometry.DPoint3d(StartPoint.X, StartPoint.Y, StartPoint.Z),
                                new Bentley.Geometry.DPoint3d(EndPoint.X, EndPoint.Y, EndPoint.Z));
                        // Tags the geometry so it can be recognised as having come from an
                        // IsmLineSegment3D.
                        IsmGeometryHelper.AddIsmGeometryTag(lineSegment, "IsmLineSegment3D");
                        m_cachedLineSegment = lineSegment;
                    }
                }
            }
        }

        /// <summary>
        /// Orders points by their projected ratio along this segment, so points sort from start
        /// toward end. This throws if the segment has zero length.
        /// </summary>
        private int PointSorter(IsmPoint3D point1, IsmPoint3D point2)
        {
            double ratio1 = Ratio(point1);
            double ratio2 = Ratio(point2);
            if (ratio1 < ratio2)
            {
                return -1;
            }
            if (ratio1 == ratio2)
            {
                return 0;
            }
            return 1;
        }

        private void SortByRatio(System.Collections.Generic.List<IsmPoint3D> points)
        {
            System.Comparison<IsmPoint3D> comparison = (IsmPoint3D point1, IsmPoint3D point2) => { return PointSorter(point1, point2); } ;
            points.Sort(comparison);
        }

        /// <summary>
        /// The explicit interface implementations for API versions 3, 4 and 5 convert their
        /// arguments with SC.Cast and delegate to the public methods.
        /// </summary>
        bool Api_3_0.IIsmLineSegment3D.AnyDirectionEquals(
                    Api_3_0.IIsmLineSegment3D other,
                    double proportionalTolerance,
                    double absoluteTolerance)
        {
            return AnyDirectionEquals(SC.Cast(other), proportionalTolerance, absoluteTolerance);
        }

        Api_3_0.IIsmPoint3D Api_3_0.IIsmLineSegment3D.ClosestLinePoint(Api_3_0.IIsmPoint3D point)
        {
            return ClosestLinePoint(SC.Cast(point));
        }

        Api_3_0.IIsmPoint3D Api_3_0.IIsmLineSegment3D.ClosestSegmentPoint(Api_3_0.IIsmPoint3D point)
        {
            return ClosestSegmentPoint(SC.Cast(point));
        }

        double Api_3_0.IIsmLineSegment3D.DistanceFromLine(Api_3_0.IIsmPoint3D point)
        {
            return DistanceFromLine(Bentley.Structural.Ism.ApiImp.SC.Cast(point));
        }

        double Api_3_0.IIsmLineSegment3D.DistanceFromSegment(Api_3_0.IIsmPoint3D point)
        {
            return DistanceFromSegment(Bentley.Structural.Ism.ApiImp.SC.Cast(point));
        }

        Api_3_0.IIsmLineSegment3D Api_3_0.IIsmLineSegment3D.InLocalCoordinates(Api_3_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InLocalCoordinates(SC.Cast(coordinateSystem));
        }

        Api_3_0.IIsmLineSegment3D Api_3_0.IIsmLineSegment3D.InGlobalCoordinates(Api_3_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InGlobalCoordinates(SC.Cast(coordinateSystem));
        }

        Api_3_0.IIsmLineSegment3D Api_3_0.IIsmLineSegment3D.Offset(Api_3_0.IIsmPoint3D distance)
        {
            return Offset(SC.Cast(distance));
        }

        Api_3_0.IIsmLineSegment3D Api_3_0.IIsmLineSegment3D.Portion(double startRatio, double endRatio)
        {
            return Portion(startRatio, endRatio);
        }

        Api_3_0.IIsmLineSegment3D Api_3_0.IIsmLineSegment3D.Reversed()
        {
            return Reversed();
        }

        Api_3_0.IIsmLineSegment3D Api_3_0.IIsmLineSegment3D.Scaled(double scaleFactor)
        {
            return Scaled(scaleFactor);
        }

        Api_3_0.IIsmLineSegment3D Api_3_0.IIsmLineSegment3D.SnappedToLine(Api_3_0.IIsmLineSegment3D line)
        {
            return SnappedToLine(SC.Cast(line));
        }

        Api_3_0.IIsmPoint3D Api_3_0.IIsmLineSegment3D.UnitVector()
        {
            return UnitVector();
        }

        Api_3_0.IIsmPoint3D Api_3_0.IIsmLineSegment3D.Vector()
        {
            return Vector();
        }

        bool Api_4_0.IIsmLineSegment3D.AnyDirectionEquals(
                    Api_4_0.IIsmLineSegment3D other,
                    double proportionalTolerance,
                    double absoluteTolerance)
        {
            return AnyDirectionEquals(SC.Cast(other), proportionalTolerance, absoluteTolerance);
        }

        Api_4_0.IIsmPoint3D Api_4_0.IIsmLineSegment3D.ClosestLinePoint(Api_4_0.IIsmPoint3D point)
        {
            return ClosestLinePoint(SC.Cast(point));
        }

        Api_4_0.IIsmPoint3D Api_4_0.IIsmLineSegment3D.ClosestSegmentPoint(Api_4_0.IIsmPoint3D point)
        {
            return ClosestSegmentPoint(SC.Cast(point));
        }

        double Api_4_0.IIsmLineSegment3D.DistanceFromLine(Api_4_0.IIsmPoint3D point)
        {
            return DistanceFromLine(Bentley.Structural.Ism.ApiImp.SC.Cast(point));
        }

        double Api_4_0.IIsmLineSegment3D.DistanceFromSegment(Api_4_0.IIsmPoint3D point)
        {
            return DistanceFromSegment(Bentley.Structural.Ism.ApiImp.SC.Cast(point));
        }

        Api_4_0.IIsmLineSegment3D Api_4_0.IIsmLineSegment3D.InLocalCoordinates(Api_4_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InLocalCoordinates(SC.Cast(coordinateSystem));
        }

        Api_4_0.IIsmLineSegment3D Api_4_0.IIsmLineSegment3D.InGlobalCoordinates(Api_4_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InGlobalCoordinates(SC.Cast(coordinateSystem));
        }

        Api_4_0.IIsmLineSegment3D Api_4_0.IIsmLineSegment3D.Offset(Api_4_0.IIsmPoint3D distance)
        {
            return Offset(SC.Cast(distance));
        }

        Api_4_0.IIsmLineSegment3D Api_4_0.IIsmLineSegment3D.Portion(double startRatio, double endRatio)
        {
            return Portion(startRatio, endRatio);
        }

        Api_4_0.IIsmLineSegment3D Api_4_0.IIsmLineSegment3D.Reversed()
        {
            return Reversed();
        }

        Api_4_0.IIsmLineSegment3D Api_4_0.IIsmLineSegment3D.Scaled(double scaleFactor)
        {
            return Scaled(scaleFactor);
        }

        Api_4_0.IIsmLineSegment3D Api_4_0.IIsmLineSegment3D.SnappedToLine(Api_4_0.IIsmLineSegment3D line)
        {
            return SnappedToLine(SC.Cast(line));
        }

        Api_4_0.IIsmPoint3D Api_4_0.IIsmLineSegment3D.UnitVector()
        {
            return UnitVector();
        }

        Api_4_0.IIsmPoint3D Api_4_0.IIsmLineSegment3D.Vector()
        {
            return Vector();
        }

        bool Api_5_0.IIsmLineSegment3D.AnyDirectionEquals(
                    Api_5_0.IIsmLineSegment3D other,
                    double proportionalTolerance,
                    double absoluteTolerance)
        {
            return AnyDirectionEquals(SC.Cast(other), proportionalTolerance, absoluteTolerance);
        }

        Api_5_0.IIsmPoint3D Api_5_0.IIsmLineSegment3D.ClosestLinePoint(Api_5_0.IIsmPoint3D point)
        {
            return ClosestLinePoint(SC.Cast(point));
        }

        Api_5_0.IIsmPoint3D Api_5_0.IIsmLineSegment3D.ClosestSegmentPoint(Api_5_0.IIsmPoint3D point)
        {
            return ClosestSegmentPoint(SC.Cast(point));
        }

        double Api_5_0.IIsmLineSegment3D.DistanceFromLine(Api_5_0.IIsmPoint3D point)
        {
            return DistanceFromLine(Bentley.Structural.Ism.ApiImp.SC.Cast(point));
        }

        double Api_5_0.IIsmLineSegment3D.DistanceFromSegment(Api_5_0.IIsmPoint3D point)
        {
            return DistanceFromSegment(Bentley.Structural.Ism.ApiImp.SC.Cast(point));
        }

        Api_5_0.IIsmLineSegment3D Api_5_0.IIsmLineSegment3D.InLocalCoordinates(Api_5_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InLocalCoordinates(SC.Cast(coordinateSystem));
        }

        Api_5_0.IIsmLineSegment3D Api_5_0.IIsmLineSegment3D.InGlobalCoordinates(Api_5_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InGlobalCoordinates(SC.Cast(coordinateSystem));
        }

        Api_5_0.IIsmLineSegment3D Api_5_0.IIsmLineSegment3D.Offset(Api_5_0.IIsmPoint3D distance)
        {
            return Offset(SC.Cast(distance));
        }

        Api_5_0.IIsmLineSegment3D Api_5_0.IIsmLineSegment3D.Portion(double startRatio, double endRatio)
        {
            return Portion(startRatio, endRatio);
        }

        Api_5_0.IIsmLineSegment3D Api_5_0.IIsmLineSegment3D.Reversed()
        {
            return Reversed();
        }

        Api_5_0.IIsmLineSegment3D Api_5_0.IIsmLineSegment3D.Scaled(double scaleFactor)
        {
            return Scaled(scaleFactor);
        }

        Api_5_0.IIsmLineSegment3D Api_5_0.IIsmLineSegment3D.SnappedToLine(Api_5_0.IIsmLineSegment3D line)
        {
            return SnappedToLine(SC.Cast(line));
        }

        Api_5_0.IIsmPoint3D Api_5_0.IIsmLineSegment3D.UnitVector()
        {
            return UnitVector();
        }

        Api_5_0.IIsmPoint3D Api_5_0.IIsmLineSegment3D.Vector()
        {
            return Vector();
        }
    }
}

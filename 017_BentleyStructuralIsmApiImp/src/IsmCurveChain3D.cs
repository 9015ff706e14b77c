using System;
using System.Xml;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// Implementation of the IsmCurveChain3D api.
    /// </summary>
    ///  <ingroup geometry-group>
    public class IsmCurveChain3D : IsmCurve3D, Api_3_0.IIsmCurveChain3D, Api_4_0.IIsmCurveChain3D, Api_5_0.IIsmCurveChain3D
    {
        private IsmCurve3D[] m_curves;

        /// <summary>
        /// Initializes a new instance of the IsmCurveChain3D class.
        /// </summary>
        /// <param name="curves">The curves.</param>
        public IsmCurveChain3D(IsmCurve3D[] curves)
        {
            // The array is copied, so later changes to the caller's array do not reach this chain.
            // The curve objects themselves are shared, not cloned.
            int curveCount = curves.Length;

            // Every chain holds at least one curve. StartPoint, EndPoint, StartDirection and
            // EndDirection index the first and last curves and depend on this.
            if (curveCount < 1)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("curves", "The length (number of curves) must be greater than zero.");
            }

            this.m_curves = new IsmCurve3D[curveCount];

            for (int i = 0; i < curveCount; i++)
            {
                this.m_curves[i] = curves[i];
            }
        }

        /// <summary>
        /// Initializes a new instance of the IsmCurveChain3D class.
        /// </summary>
        /// <param name="curveChain">
        /// The curve chain to convert into an IsmCurveChain3D.
        /// </param>
        public IsmCurveChain3D(Geometry.Common.ICurveChain curveChain)
        {
            // The array is sized from GetCurveCount. The loop below then fills it in the order the
            // curves are enumerated, one slot per curve.
            int curveCount = curveChain.GetCurveCount();

            if (curveCount < 1)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("curveChain", "The number of curves must be greater than zero.");
            }

            this.m_curves = new IsmCurve3D[curveCount];

            int index = 0;
            foreach (Geometry.Common.IPrimitiveCurve curve in curveChain.Curves())
            {
                // Every primitive curve must convert to an IsmCurve3D, or the cast throws.
                this.m_curves[index] = (IsmCurve3D)IsmGeometryHelper.ToIsmGeometry(curve);
                index++;
            }
        }

        /// <summary>
        /// Factory method to create a IsmCurveChain3D from an XmlReader object.
        /// </summary>
        /// <param name="reader">An XmlReader object containing the contents of an IsmCurveChain3D.</param>
        /// <returns>A new 3D curve chain.</returns>
        public static IsmCurveChain3D New(XmlReader reader)
        {
            // The reader must be positioned on a CurveChain3D element when this is called. It is
            // left just past the closing tag.
            IsmGeometric.CheckAtElementType(reader, "CurveChain3D");

            reader.ReadStartElement();

            var curveList = new System.Collections.Generic.List<IsmCurve3D>();

            // Each child element is parsed as one curve until the closing tag is reached. An
            // element with no children fails in the constructor.
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                // The parser is expected to advance the reader past each child element, or this
                // loop would never end.
                curveList.Add((IsmCurve3D)IsmGeometryParser.ParseXml(reader));
            }

            reader.ReadEndElement();

            return new IsmCurveChain3D(curveList.ToArray());
        }

        /// <summary>
        /// Returns an xml string that represents the entire Ism3dCurveChain.
        /// </summary>
        /// <param name="significantFigures">The number of significant figures to include.</param>
        /// <returns>A string.</returns>
        public override string ToXml(int significantFigures)
        {
            // The curve XML is written in chain order, which is the same order New reads it back.
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            builder.Append("<CurveChain3D>");
            foreach (IsmCurve3D curve in this.m_curves)
            {
                builder.Append(curve.ToXml(significantFigures));
            }

            builder.Append("</CurveChain3D>");

            return builder.ToString();
        }

        /// <summary>
        /// Gets a representation of this IsmCurveChain3D for the xbim property tree view content.
        /// </summary>
        /// <param name="xmlDoc">The root XmlDocument object. Used to create new XmlElements and XmlAttributes.</param>
        /// <param name="rootNode">The root XmlElement object of this curve chain.</param>
        /// <param name="significantFigures">The number of significant figures to use for all floating
        /// point values.</param>
        /// <param name="nameOverride">A name to be used instead of the standard Ism3dCurveChain descriptor
        /// for the name attribute of the root element.  If a null or empty string is passed then the standard
        /// Ism3dCurveChain descriptor is used for the root Element's name.</param>
        /// <param name="userUnit">The user long distance unit, this must not be null or an empty string.</param>
        public override void GetPropertyObjectTreeViewContent(XmlDocument xmlDoc, XmlElement rootNode, int significantFigures, string nameOverride, string userUnit)
        {
            XmlElement curveChainElement = rootNode;

            // create an attribute per for each prop
            XmlAttribute displayName = xmlDoc.CreateAttribute("displayLabel");
            displayName.Value = IsmGeometric.FormatTreeViewContentNodeDisplayLabel(nameOverride, "CurveChain3D");
            curveChainElement.Attributes.Append(displayName);

            for (int i = 0; i < this.m_curves.Length; i++)
            {
                IsmCurve3D curve = this.m_curves[i];
                // The labels are zero based and follow the order of the curves in the chain.
                string nameOverrideParam = string.Format("Curve {0}", i);
                XmlElement curveElement = xmlDoc.CreateElement("IsmCurve3D");

                curve.GetPropertyObjectTreeViewContent(xmlDoc, curveElement, significantFigures, nameOverrideParam, userUnit);

                curveChainElement.AppendChild(curveElement);
            }
        }

        /// <summary>
        /// Gets the common geometry version of this curve chain.
        /// </summary>
        /// <returns>A Bentley.Geometry.Common.IGeometry object.</returns>
        public override Geometry.Common.IGeometry CommonGeometry()
        {
            Geometry.Common.CurveChain curveChain = new Geometry.Common.CurveChain();
            // The tag marks the common geometry as having come from this type.
            IsmGeometryHelper.AddIsmGeometryTag(curveChain, "IsmCurveChain3D");

            int numberOfCurves = this.CurveCount;
            for (int i = 0; i < numberOfCurves; i++)
            {
                IsmCurve3D curve = this.Curve(i);
                // Each curve is converted and added in order, keeping the joints in sequence.
                IsmGeometryHelper.AddEcCurveToEcCurveChain(curve.CommonGeometry(), curveChain);
            }

            return curveChain;
        }

        /// <summary>
        /// Returns a user readable string encoding all the values for a
        /// curve, weighted by the given number of significant figures.
        /// This is used when displaying the curve in a property box or the print view.
        /// Default format is TypeName(value1, value2...).
        /// </summary>
        /// <param name="significantFigures">The number of significant figures to include.</param>
        /// <returns>A readable string.</returns>
        public override string UserString(int significantFigures)
        {
            return IsmGeometryParser.ToUserString(this, significantFigures);
        }

        #region IsmCurveChain3D Properties/Accessors

        /// <summary>
        /// Gets the enumeration value identifying the specific type of this curve.
        /// </summary>
        public override Api_5_0.IsmCurve3DType CurveType
        {
            get
            {
                return Api_5_0.IsmCurve3DType.CurveChain;
            }
        }
        #endregion
        #region IsmCurveChain3D Implementation of IIsmCurveChain3D

        /// <summary>
        /// The length of the chain.
        /// </summary>
        public override double Length
        {
            get
            {
                // The length is the plain sum of the curve lengths and is recomputed on every
                // call.
                double length = 0;
                foreach (IsmCurve3D curve in this.m_curves)
                {
                    length += curve.Length;
                }

                return length;
            }
        }

        /// <summary>
        /// Gets the direction at the end of the curve.
        /// </summary>
        public override IsmPoint3D EndDirection
        {
            get
            {
                // The end values come from the last curve, and the start values below come from
                // the first. The constructors guarantee at least one curve.
                return this.Curve(this.CurveCount - 1).EndDirection;
            }
        }

        /// <summary>
        /// Gets the point that is transformed to the end point when the curve is in 'standard form'
        /// and transformed from local to global axes.
        /// </summary>
        /// <returns>A point that is 3d.</returns>
        public override IsmPoint3D EndPoint
        {
            get
            {
                return this.Curve(this.CurveCount - 1).EndPoint;
            }
        }

        /// <summary>
        /// Gets the direction at the start of the curve.
        /// </summary>
        public override IsmPoint3D StartDirection
        {
            get
            {
                return this.Curve(0).StartDirection;
            }
        }

        /// <summary>
        /// Gets the point that is transformed to the start point when the curve is in 'standard form'
        /// and transformed from local to global axes.
        /// </summary>
        /// <returns>A point that is 3d.</returns>
        public override IsmPoint3D StartPoint
        {
            get
            {
                return this.Curve(0).StartPoint;
            }
        }

        /// <summary>
        /// Returns the point a certain distance along the curve. The first curve in the chain which
        /// includes this distance is found, and then Curve.PointAlongLength
        /// is called on that with a relative distance. If the point passed
        /// is beyond the end of the curve, PointAtEnd is returned.
        /// </summary>
        /// <param name="distance">The distance along the curve to get the point for.</param>
        /// <returns>A 3 dimensional point.</returns>
        public override IsmPoint3D PointAlongLength(double distance)
        {
            // The distance is checked before the walk through the curves begins.
            ValidatedPointAlongLengthDistance(distance);

            double newDistance = 0;
            foreach (IsmCurve3D curve in this.m_curves)
            {
                double oldDistance = newDistance;
                newDistance = oldDistance + curve.Length;
                // The comparison is strict, so a distance that falls exactly on a joint goes to
                // the end of the earlier curve. With lengths 4 and 6, distance 4 maps to 4 on the
                // first curve, and distance 5 maps to 1 on the second.
                if (newDistance < distance)
                {
                    continue;
                }

                // The curve receives a distance measured from its own start, not from the start of
                // the chain.
                return curve.PointAlongLength(distance - oldDistance);
            }

            // This is reached only when the distance is greater than the summed length, for
            // example when rounding leaves the total just short of a distance equal to Length.
            return this.EndPoint;
        }

        /// <summary>
        /// Gets the start direction of a small section at some distance along the curve. The first curve in
        /// the chain which includes this distance is found, and then
        /// Curve.DirectionAlongLength is called on that with
        /// a relative distance. If the distance is larger than the length
        /// of the curve, then EndDirection is returned.
        /// </summary>
        /// <param name="distance">The distance along the curve to get the direction for.</param>
        /// <returns>A 3 dimensional point.</returns>
        public override IsmPoint3D DirectionAlongLength(double distance)
        {
            ValidatedPointAlongLengthDistance(distance);

            double newDistance = 0;
            foreach (IsmCurve3D curve in this.m_curves)
            {
                double oldDistance = newDistance;
                newDistance = oldDistance + curve.Length;
                // The joint handling and the local distance match PointAlongLength, so the point
                // and the direction at the same distance come from the same curve.
                if (newDistance < distance)
                {
                    continue;
                }

                return curve.DirectionAlongLength(distance - oldDistance);
            }

            // This is reached only when the distance exceeds the summed length of all curves.
            return this.EndDirection;
        }

        /// <summary>
        /// Returns the point at some relative distance along the curve. Equivalent
        /// to passing Ratio*Length to PointAlongLength.
        /// </summary>
        /// <param name="ratio">The ratio along the curve to get the point for.</param>
        /// <returns>A 3 dimensional point.</returns>
        public override IsmPoint3D PointAlongRatio(double ratio)
        {
            // A ratio of 0 gives the start point and 1 gives the end point. The range check
            // happens in PointAlongLength, on the product.
            return this.PointAlongLength(ratio * this.Length);
        }

        /// <summary>
        /// Returns the direction at some relative distance along the curve. Equivalent
        /// to passing Ratio*Length to DirectionAlongLength.
        /// </summary>
        /// <param name="ratio">The ratio along the curve to get the direction for.</param>
        /// <returns>A 3 dimensional point.</returns>
        public override IsmPoint3D DirectionAlongRatio(double ratio)
        {
            // The ratio is scaled by the full chain length, not by the length of any single curve.
            return this.DirectionAlongLength(ratio * this.Length);
        }

        /// <summary>
        /// Returns a curve section of the curve, representing a part of the whole curve, normalized
        /// from zero to one. Primitive curves (lines and arcs) will return everything as
        /// one region.  Spline curves will return a region for each segment between the points.
        /// </summary>
        /// <param name="index">The index of the region to get.</param>
        /// <returns>A one dimensional curve section.</returns>
        public override IsmCurve3D Region(int index)
        {
            // A negative index is rejected up front. A too-large index is caught only after all
            // the curves have been walked.
            if (index < 0)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("index", "The region index cannot be less than zero.");
            }

            int curveCount = this.CurveCount;
            int regionStart = 0;
            for (int i = 0; i < curveCount; i++)
            {
                IsmCurve3D curve = this.Curve(i);
                // Regions are numbered across the whole chain. With region counts 1 and 3, chain
                // index 2 skips the single region of the first curve and becomes region 1 of the
                // second curve.
                int thisIndex = index - regionStart;

                int regionCount = curve.RegionCount;

                if (thisIndex < regionCount)
                {
                    return curve.Region(thisIndex);
                }

                // Unlike control points, regions do not overlap, so the full count is added.
                regionStart += regionCount;
            }

            // This is reached when the index is at or past the total number of regions across all
            // curves.
            IsmExceptionHelper.ThrowArgumentInvalid("index", "The region index cannot be greater than or equal to the number of regions.");

            // will never get here;
            return null;
        }

        /// <summary>
        /// Returns whether a curve section of the curve, returned from Region,
        /// is linear. Primitive curves (lines and arcs) will return true for
        /// everything.
        /// </summary>
        /// <param name="index">The index of the region to get.</param>
        /// <returns>True if the curve is linear, false if not.</returns>
        public override bool IsRegionLinear(int index)
        {
            if (index < 0)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("index", "The region index cannot be less than zero.");
            }

            int curveCount = this.CurveCount;
            int regionStart = 0;
            for (int i = 0; i < curveCount; i++)
            {
                IsmCurve3D curve = this.Curve(i);
                // The index mapping is the same as in Region(int), so a given index refers to the
                // same section in both methods.
                int thisIndex = index - regionStart;

                int regionCount = curve.RegionCount;

                if (thisIndex < regionCount)
                {
                    return curve.IsRegionLinear(thisIndex);
                }

                regionStart += regionCount;
            }

            // This is reached when the index is at or past the total number of regions.
            IsmExceptionHelper.ThrowArgumentInvalid("index", "The region index cannot be greater than or equal to the number of regions.");

            // will never get here;
            return false;
        }

        /// <summary>
        /// Returns the closest point on the curve to the point given.
        /// </summary>
        /// <param name="point">The point to find the closest point to.</param>
        /// <returns>A 3 dimensional point that lies on the curve.</returns>
        public override IsmPoint3D ClosestPoint(IsmPoint3D point)
        {
            double smallestDistance = double.MaxValue;
            IsmPoint3D bestPoint = null;

            foreach (IsmCurve3D curve in this.m_curves)
            {
                // Each curve is asked for its own closest point, and the nearest of these is kept.
                // A strict comparison keeps the earlier curve when distances tie.
                IsmPoint3D testPoint = curve.ClosestPoint(point);

                double singleDistance = point.Distance(testPoint);
                if (singleDistance < smallestDistance)
                {
                    smallestDistance = singleDistance;
                    bestPoint = testPoint;
                }
            }

            // The result is one of the points returned by the curves themselves, not a new point
            // computed here.
            return bestPoint;
        }

        /// <summary>
        /// Gets the normalized ratio along the chain relative to the closest point to
        /// teh given point.
        /// </summary>
        /// <param name="point">The point to get the ratio for.</param>
        /// <returns>The ratio of the closest point on the chain.</returns>
        public override double Ratio(IsmPoint3D point)
        {
            double length = 0;

            // The starting value is replaced on the first curve, because any finite distance is
            // below MaxValue. A chain with at least one curve never returns it.
            double closestRatio = double.MinValue;
            double distanceToClosestPoint = double.MaxValue;

            int curveCount = this.CurveCount;
            for (int i = 0; i < curveCount; i++)
            {
                IsmCurve3D curve = this.Curve(i);
                IsmPoint3D closestPointOnCurve = curve.ClosestPoint(point);
                double distToThisCurveFromPoint = closestPointOnCurve.Distance(point);

                // A strict comparison means that when two curves are equally close, the earlier
                // curve wins. At a shared joint, that is the end of the earlier curve.
                if (distToThisCurveFromPoint < distanceToClosestPoint)
                {
                    distanceToClosestPoint = distToThisCurveFromPoint;

                    double curveRatio = curve.Ratio(point);

                    // Only allow clamping of the closest ratio on the first and last curves in the sequence,
                    // otherwise we would have broken the chained curve
                    if (curveRatio < 0.0 && i != 0)
                    {
                        curveRatio = 0.0;
                    }

                    if (curveRatio > 1.0 && i != curveCount - 1)
                    {
                        curveRatio = 1.0;
                    }

                    // The distance to the start of this curve plus the distance along it gives the
                    // distance along the whole chain. The division by the total length happens
                    // after the loop.
                    closestRatio = length + (curveRatio * curve.Length);
                }

                length += curve.Length;
            }

            // Dividing by the total length turns the distance along the chain into a chain ratio.
            // With curves of length 4 and 6, a closest point halfway along the second curve gives
            // (4 + 0.5 * 6) / 10 = 0.7. A chain whose total length is zero makes this a division
            // by zero.
            return closestRatio / length;
        }

        /// <summary>
        /// Returns the control point at the given index.
        /// </summary>
        /// <param name="index">The index of the control point to retrieve.</param>
        /// <returns>The control point at a given index.</returns>
        public override IsmPoint3D ControlPoint(int index)
        {
            // A negative index is rejected here. An index past the end falls through to the throw
            // after the loop.
            if (index < 0)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("index", "The control point index cannot be less than zero.");
            }

            int curveCount = this.CurveCount;
            int controlPointStart = 0;
            for (int i = 0; i < curveCount; i++)
            {
                IsmCurve3D curve = this.Curve(i);
                int thisIndex = index - controlPointStart;

                int controlPointCount = curve.ControlPointCount;

                if (thisIndex < controlPointCount)
                {
                    return curve.ControlPoint(thisIndex);
                }

                // Adjacent curves share a joint, so each curve after the first adds one control
                // point fewer than it owns. With curves of 2 and 3 control points, index 2 is not
                // in the first curve; the start becomes 1, and the index maps to point 1 of the
                // second curve.
                controlPointStart += controlPointCount - 1;  // Overlap the first and last control points
            }

            IsmExceptionHelper.ThrowArgumentInvalid("index", "The control point index cannot be greater than or equal to the number of control points.");

            // will never get here;
            return null;
        }

        /// <summary>
        /// The number of control points on the curve.
        /// </summary>
        public override int ControlPointCount
        {
            get
            {
                int curveCount = this.CurveCount;
                // One shared point is counted here, and each curve adds its count minus one.
                // Curves with 2 and 3 control points give 1 + 1 + 2 = 4. ControlPoint(int) must
                // use the same overlap rule, or the indices in ControlPoints() would not line up.
                int controlPointCount = 1;  // We start with one for x0, y0, z0 which is always there
                for (int i = 0; i < curveCount; i++)
                {
                    controlPointCount += this.Curve(i).ControlPointCount - 1; // Overlap the first and last control points
                }

                return controlPointCount;
            }
        }

        /// <summary>
        /// Returns another list that has clones of the control points.
        /// </summary>
        /// <returns>A list that contain clones of each control point.</returns>
        public override System.Collections.Generic.List<IsmPoint3D> ControlPoints()
        {
            System.Collections.Generic.List<IsmPoint3D> controlPointList = new System.Collections.Generic.List<IsmPoint3D>();

            // Each index goes back through ControlPoint(int), which walks the curves from the
            // start. The cost therefore grows with both the point count and the curve count.
            int controlPointCount = this.ControlPointCount;
            for (int i = 0; i < controlPointCount; i++)
            {
                controlPointList.Add(this.ControlPoint(i));
            }

            return controlPointList;
        }

        /// <summary>
        /// Returns whether a curve is closed
        /// </summary>
        /// <param name="proportionalTolerance">The proportional tolerance.</param>
        /// <param name="absoluteTolerance">The absolute tolerance.</param>
        /// <returns>True if closed, false if not.</returns>
        public override bool IsClosed(double proportionalTolerance, double absoluteTolerance)
        {
            if (this.CurveCount < 1)
            {
                return false;
            }

            // A single curve decides for itself, because it may be closed on its own, for example
            // a full circle.
            if (this.CurveCount == 1)
            {
                return this.Curve(0).IsClosed(proportionalTolerance, absoluteTolerance);
            }

            // With two or more curves, only the first start point and the last end point are
            // compared. The inner joints are not checked.
            return this.StartPoint.Equals(this.EndPoint, proportionalTolerance, absoluteTolerance);
        }

        /// <summary>
        /// Gets a value indicating whether the curve is a primitive. True for line and arc, false for everything else.
        /// </summary>
        public override bool IsPrimitive
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Returns a new chain made of the regions of this curve, rotated so that the region
        /// at the given index comes first.
        /// </summary>
        /// <param name="startControlPoint">The index of the control point to become the new start control point.</param>
        /// <returns>This curve when the index is zero, otherwise a new chain starting at the given region.</returns>
        public override IsmCurve3D ShiftedToNewStartPoint(int startControlPoint)
        {
            // Zero returns this same instance, not a copy.
            if (startControlPoint == 0)
            {
                return this;
            }

            // The argument is used as a region index. The modulo wraps the indices, so with 4
            // regions and a shift of 1 the order becomes 1, 2, 3, 0.
            int shift = startControlPoint;
            int regionCount = this.RegionCount;

            var curves = new IsmCurve3D[regionCount];

            for (int i = 0; i < regionCount; i++)
            {
                int regionIndex = (i + shift) % regionCount;

                // Each region becomes a separate curve of the new chain. Even when the shift is a
                // whole multiple of the region count, the result is split into regions rather than
                // being this chain.
                curves[i] = this.Region(regionIndex);
            }

            return new IsmCurveChain3D(curves);
        }

        /// <summary>
        /// Caculates the polyline that represents the curve using a maximum error tolerance.
        /// </summary>
        /// <param name="maxError">The maximum possible error.</param>
        /// <returns>A new polyline that represents the curve and adheres to the maximum possible error.</returns>
        public override IsmPolyline3D ToPolyline(double maxError)
        {
            var finalPoints = new System.Collections.Generic.List<IsmPoint3D>();

            // The start point is added once. Every curve then contributes its polyline points from
            // index 1 onward, so a joint shared with the previous curve is not repeated.
            finalPoints.Add(this.StartPoint);

            foreach (IsmCurve3D sourceCurve in this.m_curves)
            {
                IsmCurve3D curve = sourceCurve;
                IsmPolyline3D polyline = curve.ToPolyline(maxError);
                int pointCount = polyline.PointCount;
                // Starting at 1 skips each polyline's first point, which repeats the last point
                // already added.
                for (int i = 1; i < pointCount; i++)
                {
                    finalPoints.Add(polyline.Point(i));
                }
            }

            return new IsmPolyline3D(finalPoints.ToArray(), IsmPolylineCreationFlags.None);
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override IsmCurveChain3D ToPrimitiveChain()
        {
            // An all-primitive chain is returned as the same instance, not as a copy.
            if (this.IsPrimitiveChain)
            {
                return this;
            }

            var newCurves = new System.Collections.Generic.List<IsmCurve3D>();
            int curveCount = this.CurveCount;
            for (int i = 0; i < curveCount; i++)
            {
                IsmCurve3D curve = this.Curve(i);

                if (curve.IsPrimitive)
                {
                    newCurves.Add(curve);
                }
                else
                {
                    // Nested non-primitive curves are flattened into their primitive pieces, in
                    // order, so the result contains only lines and arcs.
                    IsmCurveChain3D thisChain = curve.ToPrimitiveChain();
                    int thisCurveCount = thisChain.CurveCount;
                    for (int j = 0; j < thisCurveCount; j++)
                    {
                        newCurves.Add(thisChain.Curve(j));
                    }
                }
            }

            return new IsmCurveChain3D(newCurves.ToArray());
        }

        /// <summary>
        /// Returns a boolean value indicating if the specified curve is the equal to this curve, within the
        /// given tolerances. Absolute or proportional tolerances can be ignored by passing
        /// a negative value for their tolerance.
        /// </summary>
        /// <param name="other">The other curve to test for equality.</param>
        /// <param name="proportionalTolerance">The proportional tolerance to use when testing for equality.</param>
        /// <param name="absoluteTolerance">The absolute tolerance to use when testing for equality.</param>
        /// <returns>A boolean value indicating if the curves are equal.</returns>
        public override bool Equals(
            IsmCurve3D other,
            double proportionalTolerance,
            double absoluteTolerance)
        {
            // Chains are compared curve by curve, in order. The same shape split into different
            // pieces, or starting at a different joint, compares as not equal.
            IsmCurveChain3D chain = other as IsmCurveChain3D;
            if (chain == null)
            {
                return false;
            }

            int curveCount = this.CurveCount;
            if (curveCount != chain.CurveCount)
            {
                return false;
            }

            for (int i = 0; i < curveCount; i++)
            {
                if (!this.Curve(i).Equals(chain.Curve(i), proportionalTolerance, absoluteTolerance))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns a boolean value indicating if the specified curve is the equal to this curve, within the
        /// given tolerances. Absolute or proportional tolerances can be ignored by passing
        /// a negative value for their tolerance.
        /// </summary>
        /// <param name="other">The other curve to test for equality.</param>
        /// <param name="axes">The axes along which to check for a tolerance match.</param>
        /// <param name="rAxisTolerance">The tolerance to use when testing for equality along the R axis.</param>
        /// <param name="sAxisTolerance">The tolerance to use when testing for equality along the S axis.</param>
        /// <param name="tAxisTolerance">The tolerance to use when testing for equality along the T axis.</param>
        /// <returns>A boolean value indicating if the curves are equal.</returns>
        public override bool AxesToleranceEquals(
            IsmCurve3D other,
            IsmAxesOrientation3D axes,
            double rAxisTolerance,
            double sAxisTolerance,
            double tAxisTolerance)
        {
            // The matching rules are the same as in Equals: the same curve count and pairwise
            // matching in order.
            IsmCurveChain3D chain = other as IsmCurveChain3D;
            if (chain == null)
            {
                return false;
            }

            int curveCount = this.CurveCount;
            if (curveCount != chain.CurveCount)
            {
                return false;
            }

            for (int i = 0; i < curveCount; i++)
            {
                if (!this.Curve(i).AxesToleranceEquals(chain.Curve(i), axes, rAxisTolerance, sAxisTolerance, tAxisTolerance))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns a mirror copy of curve across the local XY plane.
        /// </summary>
        /// <returns>A new 3d curve that is the mirror of the current curve.</returns>
        public override IsmCurve3D MirroredAboutXYPlane()
        {
            // Each curve is mirrored in place in the order, and the chain order is kept.
            int curveCount = this.CurveCount;
            var curves = new IsmCurve3D[curveCount];
            for (int i = 0; i < curveCount; i++)
            {
                IsmCurve3D unmirroredSubCurve = this.Curve(i);
                curves[i] = unmirroredSubCurve.MirroredAboutXYPlane();
            }

            return new IsmCurveChain3D(curves);
        }

        /// <summary>
        /// Returns a mirror copy of curve across the local ZX plane.
        /// </summary>
        /// <returns>A new 3d curve that is the mirror of the current curve.</returns>
        public override IsmCurve3D MirroredAboutZXPlane()
        {
            int curveCount = this.CurveCount;
            var curves = new IsmCurve3D[curveCount];
            for (int i = 0; i < curveCount; i++)
            {
                IsmCurve3D unmirroredSubCurve = this.Curve(i);
                curves[i] = unmirroredSubCurve.MirroredAboutZXPlane();
            }

            return new IsmCurveChain3D(curves);
        }

        /// <summary>
        /// Returns a mirror copy of curve across the local YZ plane.
        /// </summary>
        /// <returns>A new 3d curve that is the mirror of the current curve.</returns>
        public override IsmCurve3D MirroredAboutYZPlane()
        {
            int curveCount = this.CurveCount;
            var curves = new IsmCurve3D[curveCount];
            for (int i = 0; i < curveCount; i++)
            {
                IsmCurve3D unmirroredSubCurve = this.Curve(i);
                curves[i] = unmirroredSubCurve.MirroredAboutYZPlane();
            }

            return new IsmCurveChain3D(curves);
        }

        /// <summary>
        /// Gets a new 2 dimensional curve that is the current curve flattened to the XY plane.
        /// </summary>
        /// <returns>A new 2 dimensional curve.</returns>
        public override IsmCurve2D FlattenedToXYPlane()
        {
            int curveCount = this.CurveCount;
            // The 2D chain keeps one flattened curve per 3D curve, in the same order.
            var curves = new IsmCurve2D[curveCount];

            for (int i = 0; i < curveCount; i++)
            {
                curves[i] = this.Curve(i).FlattenedToXYPlane();
            }

            return new IsmCurveChain2D(curves);
        }

        /// <summary>
        /// Gets a new 2 dimensional curve that is the current curve flattened to the ZX plane.
        /// </summary>
        /// <returns>A new 2 dimensional curve.</returns>
        public override IsmCurve2D FlattenedToZXPlane()
        {
            int curveCount = this.CurveCount;
            var curves = new IsmCurve2D[curveCount];

            for (int i = 0; i < curveCount; i++)
            {
                curves[i] = this.Curve(i).FlattenedToZXPlane();
            }

            return new IsmCurveChain2D(curves);
        }

        /// <summary>
        /// Gets a new 2 dimensional curve that is the current curve flattened to the YZ plane.
        /// </summary>
        /// <returns>A new 2 dimensional curve.</returns>
        public override IsmCurve2D FlattenedToYZPlane()
        {
            int curveCount = this.CurveCount;
            var curves = new IsmCurve2D[curveCount];

            for (int i = 0; i < curveCount; i++)
            {
                curves[i] = this.Curve(i).FlattenedToYZPlane();
            }

            return new IsmCurveChain2D(curves);
        }

        /// <summary>
        /// Gets a 2 dimensional curve, that represents the intersection of this 3 dimensional curve with
        /// the given 3 dimensional plane. When the 3 dimensional shape lies along the specified
        /// plane, the return value is the same as if FlattenedToXYPlane was called.
        /// </summary>
        /// <param name="plane">The plane to use when flattening.</param>
        /// <returns>A 2 dimensional shape.</returns>
        public override IsmCurve2D FlattenedToPlane(IsmPlane3D plane)
        {
            int curveCount = this.CurveCount;
            var curves = new IsmCurve2D[curveCount];

            // Each curve is flattened against the same plane.
            for (int i = 0; i < curveCount; i++)
            {
                curves[i] = this.Curve(i).FlattenedToPlane(plane);
            }

            return new IsmCurveChain2D(curves);
        }

        /// <summary>
        /// Gets a 2 dimensional curve, that represents the intersection of this 3 dimensional curve with
        /// the given 3 dimensional plane.
        /// </summary>
        /// <param name="plane">The plane to use when flattening.</param>
        /// <returns>A 2 dimensional shape.</returns>
        public override IsmCurve2D FlattenedToPlaneNoThrow(IsmPlane3D plane)
        {
            int curveCount = this.CurveCount;
            var curves = new IsmCurve2D[curveCount];

            // Each curve's no-throw variant is used, so how failures are handled depends on that
            // method.
            for (int i = 0; i < curveCount; i++)
            {
                curves[i] = this.Curve(i).FlattenedToPlaneNoThrow(plane);
            }

            return new IsmCurveChain2D(curves);
        }

        /// <summary>
        /// Gets a new curve that is the current curve, with its points translated by the given distances.
        /// </summary>
        /// <param name="offset">The offset by which to translate the curve.</param>
        /// <returns>A 3 dimensional curve.</returns>
        protected override IsmCurve3D Offset_Curve(IsmPoint3D offset)
        {
            // dispatch to strongly typed implementation.
            return this.Offset(offset);
        }

        /// <summary>
        /// Gets an instance of a 3 dimensional curve that is the reverse of the current
        /// curve.
        /// </summary>
        /// <returns>A 3 dimensional curve instance.</returns>
        protected override IsmCurve3D Reversed_Curve()
        {
            // dispatch to strongly typed implementation.
            return this.Reversed();
        }

        /// <summary>
        /// Returns a new curve that is a copy of the current curve, with its points modified
        /// to comply with the given scaleFactor.
        /// </summary>
        /// <param name="scaleFactor">The scale factor to use.</param>
        /// <returns>A new 3 dimensional curve, the same as the current curve with scaling factors
        /// applied.</returns>
        protected override IsmCurve3D Scaled_Curve(double scaleFactor)
        {
            // dispatch to strongly typed implementation.
            return this.Scaled(scaleFactor);
        }

        /// <summary>
        /// Gets a representation of this chain in local global coordinates, i.e. this chain's points relative to
        /// LCS defined by the given coordinate system.
        /// </summary>
        /// <param name="coordinateSystem">
        /// The coordinate system defining the local coordinate system.
        /// </param>
        /// <returns>A new curve, the same as the current curve in local coordinates.</returns>
        protected override IsmCurve3D InLocalCoordinates_Curve(IsmCoordinateSystem3D coordinateSystem)
        {
            // dispatch to strongly typed implementation.
            return this.InLocalCoordinates(coordinateSystem);
        }

        /// <summary>
        /// Gets an instance of a 3 dimensional curve, that is the the shape in global coordinates,
        /// defined by the given coordinate system.
        /// </summary>
        /// <param name="coordinateSystem">The coordinate system defining the global coordinate system.</param>
        /// <returns>A new 3 dimensional curve, the same as the current curve in global coordinates.</returns>
        protected override IsmCurve3D InGlobalCoordinates_Curve(IsmCoordinateSystem3D coordinateSystem)
        {
            // dispatch to strongly typed implementation.
            return this.InGlobalCoordinates(coordinateSystem);
        }
        #endregion

        #region Specializations

        /// <summary>
        /// Returns the specific curve at a certain index in the chain.
        /// </summary>
        /// <param name="index">The index of the curve to retrieve.</param>
        /// <returns>A 3 dimensional curve instance.</returns>
        public IsmCurve3D Curve(int index)
        {
            // Both bounds are checked. Valid indices run from 0 to CurveCount - 1.
            if (index < 0 || index >= this.CurveCount)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("index", "The curve index must be greater than zero and less than the CurveCount.");
            }

            return this.m_curves[index];
        }

        /// <summary>
        /// Gets the number of curves contained in the chain
        /// </summary>
        public int CurveCount
        {
            get
            {
                return this.m_curves.Length;
            }
        }

        /// <summary>
        /// Returns a new curve that is a copy of the current curve, with its points modified
        /// to comply with the given scaleFactor.
        /// </summary>
        /// <param name="scaleFactor">The scale factor to use.</param>
        /// <returns>A new 3 dimensional curve, the same as the current curve with scaling factors
        /// applied.</returns>
        public IsmCurveChain3D Scaled(double scaleFactor)
        {
            int curveCount = this.CurveCount;
            var curves = new IsmCurve3D[curveCount];

            // Every curve is scaled by the same factor, and the chain order is kept.
            for (int i = 0; i < curveCount; i++)
            {
                curves[i] = this.Curve(i).Scaled(scaleFactor);
            }

            return new IsmCurveChain3D(curves);
        }

        /// <summary>
        /// Gets a representation of this chain in local global coordinates, i.e. this chain's points relative to
        /// LCS defined by the given coordinate system.
        /// </summary>
        /// <param name="coordinateSystem">
        /// The coordinate system defining the local coordinate system.
        /// </param>
        /// <returns>A new curve, the same as the current curve in local coordinates.</returns>
        public IsmCurveChain3D InLocalCoordinates(IsmCoordinateSystem3D coordinateSystem)
        {
            int curveCount = this.CurveCount;
            var curves = new IsmCurve3D[curveCount];

            // Every curve is converted with the same coordinate system, and the chain order is
            // kept.
            for (int i = 0; i < curveCount; i++)
            {
                curves[i] = this.Curve(i).InLocalCoordinates(coordinateSystem);
            }

            return new IsmCurveChain3D(curves);
        }

        /// <summary>
        /// Gets an instance of a 3 dimensional curve, that is the the shape in global coordinates,
        /// defined by the given coordinate system.
        /// </summary>
        /// <param name="coordinateSystem">The coordinate system defining the global coordinate system.</param>
        /// <returns>A new 3 dimensional curve, the same as the current curve in global coordinates.</returns>
        public IsmCurveChain3D InGlobalCoordinates(IsmCoordinateSystem3D coordinateSystem)
        {
            int curveCount = this.CurveCount;
            var curves = new IsmCurve3D[curveCount];

            for (int i = 0; i < curveCount; i++)
            {
                curves[i] = this.Curve(i).InGlobalCoordinates(coordinateSystem);
            }

            return new IsmCurveChain3D(curves);
        }

        /// <summary>
        /// Gets a new curve that is the current curve, with its points translated by the given distances.
        /// </summary>
        /// <param name="offset">The offset by which to translate the curve.</param>
        /// <returns>A 3 dimensional curve.</returns>
        public IsmCurveChain3D Offset(IsmPoint3D offset)
        {
            int curveCount = this.CurveCount;
            var curves = new IsmCurve3D[curveCount];

            // The same offset is applied to every curve, so the joints stay connected.
            for (int i = 0; i < curveCount; i++)
            {
                curves[i] = this.Curve(i).Offset(offset);
            }

            return new IsmCurveChain3D(curves);
        }

        /// <summary>
        /// Gets an instance of a 3 dimensional curve that is the reverse of the current
        /// curve.
        /// </summary>
        /// <returns>A 3 dimensional curve instance.</returns>
        public IsmCurveChain3D Reversed()
        {
            int curveCount = this.CurveCount;
            var curves = new IsmCurve3D[curveCount];

            for (int i = 0; i < curveCount; i++)
            {
                // Reversing a chain needs both steps: each curve is reversed, and the curves are
                // stored in the opposite order. That way the old end point becomes the new start
                // point and the joints still meet.
                int oppositeIndex = curveCount - i - 1;
                curves[oppositeIndex] = this.Curve(i).Reversed();
            }

            return new IsmCurveChain3D(curves);
        }

        /// <summary>
        /// Gets a value indicating whether the chain is made up of ONLY
        /// primitive line or arc segments.
        /// </summary>
        public bool IsPrimitiveChain
        {
            get
            {
                int curveCount = this.CurveCount;

                // The first non-primitive curve ends the check. Nested chains are not looked into
                // here.
                for (int i = 0; i < curveCount; i++)
                {
                    if (!this.Curve(i).IsPrimitive)
                    {
                        return false;
                    }
                }

                return true;
            }
        }
        #endregion

        #region IIsmCurveChain3D Explicit Interface Implementations
        /// <summary>Provides IIsmCurveChain3D explicit implementation of Curve</summary>
        Api_3_0.IIsmCurve3D Api_3_0.IIsmCurveChain3D.Curve(int index)
        {
            return this.Curve(index);
        }

        /// <summary>Provides IIsmCurveChain3D explicit implementation of CurveCount</summary>
        int Api_3_0.IIsmCurveChain3D.CurveCount
        {
            get { return this.CurveCount; }
        }

        /// <summary>Provides IIsmCurveChain3D explicit implementation of InLocalCoordinates</summary>
        Api_3_0.IIsmCurveChain3D Api_3_0.IIsmCurveChain3D.InLocalCoordinates(Api_3_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            // The interface type is converted to the concrete type before the call is passed on to
            // the typed method.
            return this.InLocalCoordinates(SC.Cast(coordinateSystem));
        }

        /// <summary>Provides IIsmCurveChain3D explicit implementation of InGlobalCoordinates</summary>
        Api_3_0.IIsmCurveChain3D Api_3_0.IIsmCurveChain3D.InGlobalCoordinates(Api_3_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return this.InGlobalCoordinates(SC.Cast(coordinateSystem));
        }

        /// <summary>Provides IIsmCurveChain3D explicit implementation of Offset</summary>
        Api_3_0.IIsmCurveChain3D Api_3_0.IIsmCurveChain3D.Offset(Api_3_0.IIsmPoint3D distance)
        {
            return this.Offset(SC.Cast(distance));
        }

        /// <summary>Provides IIsmCurveChain3D explicit implementation of Reversed</summary>
        Api_3_0.IIsmCurveChain3D Api_3_0.IIsmCurveChain3D.Reversed()
        {
            return this.Reversed();
        }

        /// <summary>Provides IIsmCurveChain3D explicit implementation of Scaled</summary>
        Api_3_0.IIsmCurveChain3D Api_3_0.IIsmCurveChain3D.Scaled(double scaleFactor)
        {
            return this.Scaled(scaleFactor);
        }
        #endregion

        #region IIsmCurveChain3D Explicit Interface Implementations
        /// <summary>Provides IIsmCurveChain3D explicit implementation of Curve</summary>
        Api_4_0.IIsmCurve3D Api_4_0.IIsmCurveChain3D.Curve(int index)
        {
            return this.Curve(index);
        }

        /// <summary>Provides IIsmCurveChain3D explicit implementation of CurveCount</summary>
        int Api_4_0.IIsmCurveChain3D.CurveCount
        {
            get { return this.CurveCount; }
        }

        /// <summary>Provides IIsmCurveChain3D explicit implementation of InLocalCoordinates</summary>
        Api_4_0.IIsmCurveChain3D Api_4_0.IIsmCurveChain3D.InLocalCoordinates(Api_4_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return this.InLocalCoordinates(SC.Cast(coordinateSystem));
        }

        /// <summary>Provides IIsmCurveChain3D explicit implementation of InGlobalCoordinates</summary>
        Api_4_0.IIsmCurveChain3D Api_4_0.IIsmCurveChain3D.InGlobalCoordinates(Api_4_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return this.InGlobalCoordinates(SC.Cast(coordinateSystem));
        }

        /// <summary>Provides IIsmCurveChain3D explicit implementation of Offset</summary>
        Api_4_0.IIsmCurveChain3D Api_4_0.IIsmCurveChain3D.Offset(Api_4_0.IIsmPoint3D distance)
        {
            return this.Offset(SC.Cast(distance));
        }

        /// <summary>Provides IIsmCurveChain3D explicit implementation of Reversed</summary>
        Api_4_0.IIsmCurveChain3D Api_4_0.IIsmCurveChain3D.Reversed()
        {
            return this.Reversed();
        }

        /// <summary>Provides IIsmCurveChain3D explicit implementation of Scaled</summary>
        Api_4_0.IIsmCurveChain3D Api_4_0.IIsmCurveChain3D.Scaled(double scaleFactor)
        {
            return this.Scaled(scaleFactor);
        }
        #endregion

        #region IIsmCurveChain3D Explicit Interface Implementations
        /// <summary>Provides IIsmCurveChain3D explicit implementation of Curve</summary>
        Api_5_0.IIsmCurve3D Api_5_0.IIsmCurveChain3D.Curve(int index)
        {
            return this.Curve(index);
        }

        /// <summary>Provides IIsmCurveChain3D explicit implementation of CurveCount</summary>
        int Api_5_0.IIsmCurveChain3D.CurveCount
        {
            get { return this.CurveCount; }
        }

        /// <summary>Provides IIsmCurveChain3D explicit implementation of InLocalCoordinates</summary>
        Api_5_0.IIsmCurveChain3D Api_5_0.IIsmCurveChain3D.InLocalCoordinates(Api_5_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return this.InLocalCoordinates(SC.Cast(coordinateSystem));
        }

        /// <summary>Provides IIsmCurveChain3D explicit implementation of InGlobalCoordinates</summary>
        Api_5_0.IIsmCurveChain3D Api_5_0.IIsmCurveChain3D.InGlobalCoordinates(Api_5_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return this.InGlobalCoordinates(SC.Cast(coordinateSystem));
        }

        /// <summary>Provides IIsmCurveChain3D explicit implementation of Offset</summary>
        Api_5_0.IIsmCurveChain3D Api_5_0.IIsmCurveChain3D.Offset(Api_5_0.IIsmPoint3D distance)
        {
            return this.Offset(SC.Cast(distance));
        }

        /// <summary>Provides IIsmCurveChain3D explicit implementation of Reversed</summary>
        Api_5_0.IIsmCurveChain3D Api_5_0.IIsmCurveChain3D.Reversed()
        {
            return this.Reversed();
        }

        /// <summary>Provides IIsmCurveChain3D explicit implementation of Scaled</summary>
        Api_5_0.IIsmCurveChain3D Api_5_0.IIsmCurveChain3D.Scaled(double scaleFactor)
        {
            return this.Scaled(scaleFactor);
        }
        #endregion
    }
}

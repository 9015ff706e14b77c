/*
 * Wraps one rational B-spline curve (a readonly MSBsplineCurve) and exposes it through the
 * IsmCurve3D overrides and the IIsmBsplineCurve3D interface. Constructors build the curve from ISM
 * points plus weights, knots, order and closure, from points alone, or from an existing curve.
 * Offset, scale, reverse, mirror and coordinate-system operations each return a new instance, so
 * an instance's geometry stays fixed. Point and tangent queries all pass through PointAtFraction,
 * which clamps the fraction to [0,1]; distance-based queries first map the distance to a fraction
 * in FractionFromDistance. Equality tests and ToPolyline compare polylines sampled by
 * GeneratePolyline, and flattening works on ToDefaultPolyline.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Bentley.GeometryNET;
using System.Xml;
using System.Xml.XPath;
using System.Text;
using System.Xml.Xsl;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// A rational B-Spline curve.
    /// </summary>
    public class IsmBsplineCurve3D : IsmCurve3D, IIsmBsplineCurve3D
    {
        /// <summary>
        /// The one source of all geometry for this instance; it is assigned only in a constructor,
        /// and the transforming methods wrap their results in new instances instead of replacing
        /// it.
        /// </summary>
        private readonly MSBsplineCurve m_curve;

        /// <summary>
        /// Create a rational B-Spline curve from a sequence of control points (poles),
        /// a sequence of weights for each control point, a sequence of knot values,
        /// the order, and whether it is to be closed.
        /// </summary>
        /// <param name="points">List of control points.</param>
        /// <param name="weights">Weights associated with each control point.</param>
        /// <param name="knots">Geometry knot values along the rational B-spline parameter range.</param>
        /// <param name="order"></param>
        /// <param name="closed"></param>
        public IsmBsplineCurve3D(IEnumerable<IsmPoint3D> points, IEnumerable<double> weights,
            IEnumerable<double> knots, int order, bool closed)
        {
            // Only the X, Y and Z values are carried over into DPoint3d; the Select is lazy and
            // runs when ToList is called on the next line.
            var tmpPoints = points.Select(p => new DPoint3d(p.X, p.Y, p.Z));
            // Poles, weights and knots are materialized into lists and handed to CreateFromPoles
            // together with the order and closure flag, so the sequences are enumerated once here.
            m_curve = MSBsplineCurve.CreateFromPoles(tmpPoints.ToList(), weights.ToList(), knots.ToList(), order, closed);
        }

        /// <summary>
        /// Create a rational B-Spline curve through the specified points.
        /// </summary>
        /// <param name="points"></param>
        public IsmBsplineCurve3D(IEnumerable<IsmPoint3D> points)
        {
            var tmpPoints = points.Select(p => new DPoint3d(p.X, p.Y, p.Z));
            // Only points are given here; weights, knots and order come from whatever
            // CreateFromPoints builds, and Weights() and Knots() report those values later.
            m_curve = MSBsplineCurve.CreateFromPoints(tmpPoints.ToArray());
        }

        /// <summary>
        /// Constructs a new rational B-Spline curve.
        /// </summary>
        protected IsmBsplineCurve3D(MSBsplineCurve msbspline)
        {
            // Rejects a null curve up front, because every member dereferences m_curve without
            // further checks; the reference is stored as given.
            IsmExceptionHelper.CheckForNullArgument(msbspline, "msbspline");
            m_curve = msbspline;
        }


        /// <summary>
        /// Create from a common geometry representation.
        /// </summary>
        /// <param name="bsplineCurve"></param>
        /// <returns></returns>
        public static IsmBsplineCurve3D New(Bentley.Geometry.Common.IBsplineCurve bsplineCurve)
        {
            // The null check comes before any call on bsplineCurve, since the next lines call
            // ControlPoints, Weights, Knots, GetOrder and GetClosed on it.
            IsmExceptionHelper.CheckForNullArgument(bsplineCurve, "bsplineCurve");

            // Control points become IsmPoint3D values so that the public pole-based constructor
            // can be reused instead of building MSBsplineCurve here.
            var tmpPoints = bsplineCurve.ControlPoints().Select(p => new IsmPoint3D(p));

            var result = new IsmBsplineCurve3D(
                tmpPoints, bsplineCurve.Weights(), bsplineCurve.Knots(),
                bsplineCurve.GetOrder(), bsplineCurve.GetClosed());

            return result;
        }

        /// <summary>
        /// Get a copy of the control points.
        /// </summary>
        /// <returns></returns>
        public IList<IsmPoint3D> Poles()
        {
            // A curve with no pole list yields an empty list rather than null, so callers such as
            // ToXml and InLocalCoordinates can enumerate it without a null check.
            if (m_curve.Poles == null)
                return new List<IsmPoint3D>();
            // Each call builds a new list of new IsmPoint3D objects from the pole coordinates, so
            // editing the returned list or its points does not change the curve.
            return (from p in m_curve.Poles select new IsmPoint3D(p.X, p.Y, p.Z)).ToList();
        }

        /// <summary>
        /// Get a copy of all weights.
        /// </summary>
        /// <returns></returns>
        public IList<double> Weights()
        {
            // A null weight list from the curve becomes a new empty list, so ToXml and the
            // tree-view code can test Count directly.
            return m_curve.Weights ?? new List<double>();
        }

        /// <summary>
        /// Get a copy of all knots.
        /// </summary>
        /// <returns></returns>
        public IList<double> Knots()
        {
            // Same null handling as Weights(): a missing knot list is reported as an empty list.
            return m_curve.Knots ?? new List<double>();
        }

        /// <summary>
        /// The order of the curve.
        /// </summary>
        public int Order
        {
            get { return m_curve.Order; }
        }

        /// <summary>
        /// True if the curve is B-spline closed.
        /// </summary>
        public bool Closed
        {
            // This is the B-spline closure flag stored on the curve, not a geometric test;
            // IsClosed(tolerance) further down compares end points instead.
            get { return m_curve.IsClosed; }
        }

        /// <summary>
        /// Returns a polyline approximation of the B-Spline curve with the
        /// specified number of divisions.
        /// </summary>
        /// <param name="divisions">The number of segments of the resulting polyline.</param>
        /// <returns></returns>
        public IsmPolyline3D GeneratePolyline(int divisions)
        {
            // One more point than divisions is needed because the polyline includes both ends; for
            // divisions 4 the count is 5 and the ratios are 0, 0.25, 0.5, 0.75 and 1.
            int count = divisions + 1;
            IsmPoint3D[] points = new IsmPoint3D[count];
            for (int index = 0; index < count; ++index)
            {
                // The ratio is an evenly spaced fraction of the curve parameter range, passed
                // through PointAlongRatio and therefore through the clamping in PointAtFraction.
                double ratio = (double)index / divisions;
                points[index] = PointAlongRatio(ratio);
            }

            // For a closed curve the last sample is replaced by the first point, so the polyline
            // ends exactly where it starts, even if evaluation at fraction 1 differs slightly.
            if (Closed)
            {
                points[count - 1] = points[0];
            }

            return new IsmPolyline3D(points, IsmPolylineCreationFlags.None);
        }

        /// <summary>
        /// Expresses the B-Spline curve in a local coordinate system.
        /// </summary>
        /// <param name="coordinateSystem"></param>
        /// <returns></returns>
        public IsmBsplineCurve3D InLocalCoordinates(IsmCoordinateSystem3D coordinateSystem)
        {
            // Only the poles are transformed; weights, knots, order and closure are passed through
            // unchanged to build the new curve with the pole-based constructor.
            var localPoints = (from p in Poles() select p.InLocalCoordinates(coordinateSystem)).ToList();
            return
                new IsmBsplineCurve3D(localPoints, Weights(), Knots(), Order, Closed);
	    }

        /// <summary>
        /// Expresses the B-Spline curve in global coordinates.
        /// </summary>
        /// <param name="coordinateSystem"></param>
        /// <returns></returns>
        public IsmBsplineCurve3D InGlobalCoordinates(IsmCoordinateSystem3D coordinateSystem)
        {
            // Mirror of InLocalCoordinates: each pole is mapped to global coordinates and the
            // remaining B-spline data is reused as is.
            var globalPoints = (from p in Poles() select p.InGlobalCoordinates(coordinateSystem)).ToList();
            return
                new IsmBsplineCurve3D(globalPoints, Weights(), Knots(), Order, Closed);
		}

        /// <summary>
        /// Builds the common-geometry form by appending control points, weights and knots in their
        /// stored order, then setting closure and order; CommonGeometry is its only caller here.
        /// </summary>
        private Bentley.Geometry.Common.BsplineCurve GetBsplineCurve()
        {
            var curve = new Bentley.Geometry.Common.BsplineCurve();
            
            // Control points come from ControlPoints() and are converted to DPoint3d before being
            // added, so their order is kept.
            foreach (var point in ControlPoints())
            {
                curve.AddControlPoint(point.ToDPoint3d());
            }

            foreach (var weight in Weights())
            {
                curve.AddWeight(weight);
            }

            foreach (var knot in Knots())
            {
                curve.AddKnot(knot);
            }

            // Closure and order are set after the lists have been filled.
            curve.SetClosed(Closed);
            curve.SetOrder(Order);

            return curve;
        }

        /// <summary>
        /// Shared evaluator for every point and tangent query in this class; the tangent is
        /// returned as an IsmPoint3D carrying the vector components.
        /// </summary>
        private void PointAtFraction(double fraction, out IsmPoint3D point, out IsmPoint3D tangent)
        {
            // The fraction is clamped into [0,1] before evaluation; for example -0.2 becomes 0 and
            // 1.3 becomes 1, so out-of-range requests return an end point and end tangent.
            fraction = Math.Max(0, fraction);
            fraction = Math.Min(1, fraction);
            DPoint3d point_;
            DVector3d tangent_;
            // FractionToPoint gives both position and tangent in one call; callers keep whichever
            // of the two they need.
            m_curve.FractionToPoint(out point_, out tangent_, fraction);

            point = new IsmPoint3D(point_.X, point_.Y, point_.Z);
            tangent = new IsmPoint3D(tangent_.X, tangent_.Y, tangent_.Z);
        }

        /// <summary>
        /// Maps a distance along the curve to a fraction by straight proportion to the total
        /// Length, which is computed again on each call.
        /// </summary>
        private double FractionFromDistance(double distance)
        {
            double length = Length;
            // A curve shorter than the length tolerance maps every distance to 0, which also keeps
            // the division below from using a zero or near-zero length.
            if (length < IsmTolerances.LengthTolerance)
                return 0.0;
            if (distance < 0.0)
                return 0.0;
            if (distance > length)
                return 1.0;
            // Within range the fraction is distance over length; for a curve of length 10,
            // distance 2.5 gives 0.25, while -1 gives 0 and 12 gives 1.
            return distance / length;
        }

        #region IsmCurve3D overrides

        /// <summary>
        /// Serializes this item to an XML fragment.
        /// </summary>
        /// <returns></returns>
        /// <remarks>BSplineCurve3D is the underlying logical type.</remarks>
        public override string ToXml(int significantFigures)
        {
            // Significant figures are clamped to 1..16 before building the format string; 20
            // becomes "G16" and 0 becomes "G1".
            int figures = Math.Max(1, Math.Min(16, significantFigures));
            string fp1F = ("G" + figures.ToString(CultureInfo.InvariantCulture));

            StringBuilder sb = new StringBuilder();
            sb.Append("<BsplineCurve3D ");
            // Closure is written as lowercase "true" or "false", and the order uses the invariant
            // culture, so the output does not depend on the current culture.
            sb.Append(string.Format("closed=\"{0}\" ", Closed ? "true" : "false"));
            sb.Append(string.Format("order=\"{0}\" ", Order.ToString(CultureInfo.InvariantCulture)));
            sb.Append((">"));
            // The Poles element is always written, even when there are no poles; each pole writes
            // itself using the caller's significantFigures value as passed in.
            sb.Append(string.Format("<Poles> "));
            foreach (var pole in Poles())
            {
                sb.Append(pole.ToXml(significantFigures));
            }
            sb.Append(string.Format("</Poles> "));
            var weights = Weights();
            // Weights and Knots elements are written only when their lists are non-empty, so a
            // curve without them serializes with just closure, order and poles.
            if (weights.Count > 0)
            {
                sb.Append(string.Format("<Weights> "));
                foreach (var weight in weights)
                {
                    // Each value is followed by a space so the values stay separable.
                    sb.Append(weight.ToString(fp1F, CultureInfo.InvariantCulture));
                    sb.Append(" ");
                }
                sb.Append(string.Format("</Weights> "));
            }
            var knots = Knots();
            if (knots.Count > 0)
            {
                sb.Append(string.Format("<Knots> "));
                foreach (var knot in knots)
                {
                    sb.Append(knot.ToString(fp1F, CultureInfo.InvariantCulture));
                    sb.Append(" ");
                }
                sb.Append(string.Format("</Knots> "));
            }

            sb.Append(("</BsplineCurve3D>"));
            return sb.ToString();
        }

        /// <summary>
        /// Fill the user info string.
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="rootNode"></param>
        /// <param name="nameOverride"></param>
        /// <remarks>This function is used to get XML representation of this object used mostly by the ISM TreeViewer sample.</remarks>
        public override void GetPropertyObjectTreeViewContent(
        XmlDocument xmlDoc, XmlElement rootNode, int significantFigures, string nameOverride, string userUnit)
        {
            // Same clamping as in ToXml: significant figures are limited to 1..16 and turned into
            // a "G" format used for weights and knots.
            int figures = Math.Max(1, Math.Min(16, significantFigures));
            string fp1F = ("G" + figures.ToString(CultureInfo.InvariantCulture));

            // The caller's root node becomes the curve node itself: it gets the displayLabel, and
            // the Points, Weights, Knots, Order and Closed children are appended to it.
            XmlElement curveNode = rootNode;
            XmlAttribute attr = xmlDoc.CreateAttribute("displayLabel");
            attr.Value = IsmGeometric.FormatTreeViewContentNodeDisplayLabel(nameOverride, "BsplineCurve3D");
            curveNode.Attributes.Append(attr);
            // control points
            List<IsmPoint3D> pointsArray = ControlPoints();
            // Points, Weights and Knots groups appear only when their lists are non-empty; each
            // entry is labelled by its zero-based index, such as "Point 0".
            if (pointsArray.Count != 0)
            {
                XmlElement pointsNode = xmlDoc.CreateElement("Points");
                XmlAttribute pointsAttr = xmlDoc.CreateAttribute("displayLabel");
                pointsAttr.Value = "Control Points";
                pointsNode.Attributes.Append(pointsAttr);
                curveNode.AppendChild(pointsNode);
                for (int ii = 0; ii < pointsArray.Count; ++ii)
                {
                    IsmPoint3D point = pointsArray[ii];
                    string label = string.Format("Point {0}", ii);
                    XmlElement child = xmlDoc.CreateElement("IsmPoint3D");
                    point.GetPropertyObjectTreeViewContent(xmlDoc, child, significantFigures, label, userUnit);
                    pointsNode.AppendChild(child);
                }
            }
            // weights
            IList<double> weightsArray = Weights();
            if (weightsArray.Count != 0)
            {
                XmlElement weightsNode = xmlDoc.CreateElement("Weights");
                XmlAttribute weightsAttr = xmlDoc.CreateAttribute("displayLabel");
                weightsAttr.Value = "Weights";
                weightsNode.Attributes.Append(weightsAttr);
                curveNode.AppendChild(weightsNode);
                for (int ii = 0; ii < weightsArray.Count; ++ii)
                {
                    var child = xmlDoc.CreateElement("double");
                    // The attr variable is reused, but CreateAttribute makes a new attribute each
                    // time, so every child gets its own displayLabel.
                    attr = xmlDoc.CreateAttribute("displayLabel");
                    attr.Value = string.Format("Weight {0}", ii);
                    child.Attributes.Append(attr);
                    XmlText textNode = xmlDoc.CreateTextNode(weightsArray[ii].ToString(fp1F, CultureInfo.InvariantCulture));
                    child.AppendChild(textNode);
                    weightsNode.AppendChild(child);
                }
            }
            IList<double> knotsArray = Knots();
            if (knotsArray.Count != 0)
            {
                XmlElement knotsNode = xmlDoc.CreateElement("Knots");
                XmlAttribute knotsAttr = xmlDoc.CreateAttribute("displayLabel");
                knotsAttr.Value = "Knots";
                knotsNode.Attributes.Append(knotsAttr);
                curveNode.AppendChild(knotsNode);
                for (int ii = 0; ii < knotsArray.Count; ++ii)
                {
                    var child = xmlDoc.CreateElement("double");
                    attr = xmlDoc.CreateAttribute("displayLabel");
                    attr.Value = string.Format("Knot {0}", ii);
                    child.Attributes.Append(attr);
                    XmlText textNode = xmlDoc.CreateTextNode(knotsArray[ii].ToString(fp1F, CultureInfo.InvariantCulture));
                    child.AppendChild(textNode);
                    knotsNode.AppendChild(child);
                }
            }
            // Order and Closed are always added, after the optional groups, as single text
            // children.
            var orderChild = xmlDoc.CreateElement("integer");
            attr = xmlDoc.CreateAttribute("displayLabel");
            attr.Value = "Order";
            orderChild.Attributes.Append(attr);
            XmlText orderTextNode = xmlDoc.CreateTextNode(Order.ToString(CultureInfo.InvariantCulture));
            orderChild.AppendChild(orderTextNode);
            curveNode.AppendChild(orderChild);
            var closedChild = xmlDoc.CreateElement("boolean");
            attr = xmlDoc.CreateAttribute("displayLabel");
            attr.Value = "Closed";
            closedChild.Attributes.Append(attr);
            // Closed.ToString with a format provider gives "True" or "False", unlike the lowercase
            // text written by ToXml.
            XmlText closedTextNode = xmlDoc.CreateTextNode(Closed.ToString(CultureInfo.InvariantCulture));
            closedChild.AppendChild(closedTextNode);
            curveNode.AppendChild(closedChild);
        }

        /// <summary>
        /// Returns a line segment approximation of this curve with a specified maxmimum error.
        /// </summary>
        /// <param name="maxError"></param>
        /// <returns></returns>
        public override IsmPolyline3D ToPolyline(double maxError)
        {
            // A maxError of zero or below is reported through ThrowArgumentInvalid, because the
            // refinement loop can only stop once the measured deviation drops below maxError.
            if (maxError <= 0.0)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("maxError", "MaxError must be greater than zero.");
            }

            // Refinement starts at 4 segments and doubles each round: 4, 8, 16 and so on.
            int segments = 4;

            IsmPolyline3D polyline = null;

            while (true)
            {
                if (polyline == null)
                {
                    polyline = GeneratePolyline(segments);
                }

                double maxValue = 0.0;
                // The polyline with twice the segments supplies, at each odd index, the curve
                // point at the parameter midpoint of a chord of the current polyline.
                int count = segments * 2;
                IsmPolyline3D polyline2 = GeneratePolyline(count);
                for (int jj = 0; jj < segments; ++jj)
                {
                    // Chord midpoint of segment jj; its distance to the curve point at the same
                    // parameter midpoint estimates how far that chord strays from the curve.
                    IsmPoint3D point2 =
                    polyline.Point(jj).Plus(
                        polyline.Point(jj + 1)).Times(0.5);
                    IsmPoint3D point3 = polyline2.Point(2 * jj + 1);
                    double distance = point2.Distance(point3);
                    if (distance > maxValue)
                    {
                        maxValue = distance;
                    }
                }

                // The current, coarser polyline is returned once every chord deviation is below
                // maxError; the finer one served only as the reference.
                if (maxValue < maxError)
                    break;

                // The finer polyline becomes the next candidate, so each round generates only one
                // new polyline.
                segments = count;
                polyline = polyline2;
                // The last comparison made is 1024 segments against 2048; if that still fails,
                // segments becomes 2048 and the error is raised.
                if (segments > 1024)
                {
                    IsmExceptionHelper.Throw(string.Format("B-Spline linear approximation could not reach requested precision " +
                                        "with maximum allowed segments ({0}).", 1024));
                }
            }

            return polyline;
        }

        public override bool AxesToleranceEquals(
            IsmCurve3D other,
            IsmAxesOrientation3D axes,
            double rAxisTolerance,
            double sAxisTolerance,
            double tAxisTolerance)
        {
            IsmBsplineCurve3D sh = other as IsmBsplineCurve3D;
            if (sh == null)
                return false;

            // Equality here is judged on 16-segment samplings (17 points each) of both curves, so
            // only the sampled points matter, not the poles, weights or knots.
            IsmPolyline3D poly = GeneratePolyline(16);
            IsmPolyline3D poly2 = sh.GeneratePolyline(16);

            return poly.AxesToleranceEquals(poly2, axes, rAxisTolerance, sAxisTolerance, tAxisTolerance);
        }

        public override bool TransformedAxesToleranceEquals(
            IsmCurve3D other,
            IsmAxesOrientation3D axes,
            double rAxisTolerance,
            double sAxisTolerance,
            double tAxisTolerance)
        {
            IsmBsplineCurve3D sh = other as IsmBsplineCurve3D;
            if (sh == null)
                return false;

            IsmPolyline3D thisPoly = GeneratePolyline(16);
            IsmPolyline3D otherPoly = sh.GeneratePolyline(16);

            // Before comparing, the axes are carried from this curve's start tangent to the start
            // direction of its sampled polyline, so the comparison uses the polyline's frame.
            IsmAxesOrientation3D transformedAxes = axes.ParallelAxesTransform(this.StartDirection, thisPoly.StartDirection);

            return thisPoly.TransformedAxesToleranceEquals(
                otherPoly, transformedAxes, rAxisTolerance, sAxisTolerance, tAxisTolerance);
        }

        public override bool Equals(IsmCurve3D other, double proportionalTolerance, double absoluteTolerance)
        {
            IsmBsplineCurve3D sh = other as IsmBsplineCurve3D;
            if (sh == null)
                return false;

            // Same sampling as AxesToleranceEquals: both curves become 16-segment polylines,
            // compared with the given proportional and absolute tolerances.
            IsmPolyline3D poly = GeneratePolyline(16);
            IsmPolyline3D poly2 = sh.GeneratePolyline(16);

            return poly.Equals(poly2, proportionalTolerance, absoluteTolerance);
        }

        public override IsmPoint3D ControlPoint(int index)
        {
            // The index is cast to uint for get_PoleAt, and the result is copied into a new
            // IsmPoint3D.
            var point = m_curve.get_PoleAt((uint)index);
            IsmPoint3D point3 = new IsmPoint3D(point.X, point.Y, point.Z);
            return point3;
        }

        /// <summary>
        /// PoleCount is cast from the curve's count to int.
        /// </summary>
        public override int ControlPointCount { get { return (int) m_curve.PoleCount; } }

        public override Bentley.Geometry.Common.IGeometry CommonGeometry()
        {
            // The common geometry is rebuilt from this curve's data on each call and tagged as
            // "IsmBsplineCurve3D".
            var geom = GetBsplineCurve();
            IsmGeometryHelper.AddIsmGeometryTag(geom, "IsmBsplineCurve3D");
            return geom;
        }

        public override IsmCurve3DType CurveType
        {
            get
            {
                return IsmCurve3DType.BsplineCurve;
            }
        }

        public override IsmPoint3D StartPoint
        {
            get
            {
                DPoint3d p = m_curve.StartPoint;
                return new IsmPoint3D(p.X, p.Y, p.Z);
            }
        }

        public override IsmPoint3D EndPoint
        {
            get
            {
                DPoint3d p = m_curve.EndPoint;
                return new IsmPoint3D(p.X, p.Y, p.Z);
            }
        }

        public override IsmPoint3D EndDirection
        {
            get
            {
                IsmPoint3D point, tangent;
                PointAtFraction(1, out point, out tangent);
                return tangent;
            }
        }

        public override IsmPoint3D StartDirection
        {
            get
            {
                IsmPoint3D point, tangent;
                PointAtFraction(0, out point, out tangent);
                return tangent;
            }
        }

        public override IsmPoint3D PointAlongLength(double distance)
        {
            return this.PointAlongRatio(FractionFromDistance(distance));
        }

        public override IsmPoint3D PointAlongRatio(double ratio)
        {
            IsmPoint3D point, tangent;
            PointAtFraction(ratio, out point, out tangent);
            return point;
        }

        public override IsmPoint3D DirectionAlongLength(double distance)
        {
            return this.DirectionAlongRatio(FractionFromDistance(distance));
        }

        public override IsmPoint3D DirectionAlongRatio(double ratio)
        {
            IsmPoint3D point, tangent;
            PointAtFraction(ratio, out point, out tangent);
            return tangent;
        }

        public override IsmCurve3D Region(int index)
        {
            // The curve is one region: index 0 returns this instance and any other index throws
            // ArgumentOutOfRangeException.
            if (index != 0)
                throw new ArgumentOutOfRangeException();

            return this;
        }
    
        public override bool IsRegionLinear(int index)
        {
            if (index != 0)
                throw new ArgumentOutOfRangeException();

            // The single region is always reported as non-linear, whatever the poles are.
            return false;
        }

        /// <summary>
        /// As a primitive curve it forms its own one-element chain in ToPrimitiveChain.
        /// </summary>
        public override bool IsPrimitive { get { return true; } }

        public override IsmCurveChain3D ToPrimitiveChain()
        {
            return new IsmCurveChain3D(new IsmCurve3D[] { this });
        }

        public override IsmCurve2D FlattenedToXYPlane()
        {
            // Flattening works on the polyline from ToDefaultPolyline, so the 2D result is a
            // polyline approximation rather than a spline.
            var poly = ToDefaultPolyline();
            return poly.FlattenedToXYPlane();
        }

        public override IsmCurve2D FlattenedToZXPlane()
        {
            var poly = ToDefaultPolyline();
            return poly.FlattenedToZXPlane();
        }

        public override IsmCurve2D FlattenedToYZPlane()
        {
            var poly = ToDefaultPolyline();
            return poly.FlattenedToYZPlane();
        }

        public override IsmCurve2D FlattenedToPlane(IsmPlane3D plane)
        {
            var poly = ToDefaultPolyline();
            return poly.FlattenedToPlane(plane);
        }

        public override IsmCurve3D MirroredAboutXYPlane()
        {
            //Mirror about XY plane. (X and Y stays same, Z inverted)
            DTransform3d transform = DTransform3d.Scale(1, 1, -1);
            // CopyTransformed applies the scale of -1 on one axis to the curve, and the result is
            // wrapped through the protected constructor, leaving this instance unchanged.
            var shifted = m_curve.CopyTransformed(ref transform);
            return new IsmBsplineCurve3D(shifted);
        }

        public override IsmCurve3D MirroredAboutZXPlane()
        {
            //Mirror about ZX plane. (X and Z stays same, Y inverted)
            DTransform3d transform = DTransform3d.Scale(1, -1, 1);
            var shifted = m_curve.CopyTransformed(ref transform);
            return new IsmBsplineCurve3D(shifted);
        }

        public override IsmCurve3D MirroredAboutYZPlane()
        {
            //Mirror about YZ plane. (Y and Z stays same, X inverted)
            DTransform3d transform = DTransform3d.Scale(-1, 1, 1);
            var shifted = m_curve.CopyTransformed(ref transform);

            return new IsmBsplineCurve3D(shifted);
        }

        public override bool IsClosed(double proportionalTolerance, double absoluteTolerance)
        {
            // This is a geometric test: start and end points are compared within the given
            // tolerances, independent of the B-spline closure flag in Closed.
            return this.StartPoint.Equals(this.EndPoint, proportionalTolerance, absoluteTolerance);
		}

        public override double Ratio(IsmPoint3D point)
        {
            double ratio;
            DPoint3d result;
            DPoint3d test = new DPoint3d(point.X, point.Y, point.Z);
            // ClosestPoint gives both the nearest point and its fraction; this method returns the
            // fraction, and the ClosestPoint override below returns the point.
            m_curve.ClosestPoint(out result, out ratio, ref test);
            return ratio;
        }

        public override IsmPoint3D ClosestPoint(IsmPoint3D point)
        {
            double ratio;
            DPoint3d result;
            DPoint3d test = new DPoint3d(point.X, point.Y, point.Z);
            m_curve.ClosestPoint(out result, out ratio, ref test);
            return new IsmPoint3D(result.X, result.Y, result.Z);
        }

        public override double Length
        {
            get
            {
                return m_curve.Length();
            }
        }

        public override IsmCurve3D ShiftedToNewStartPoint(int startControlPoint)
        {
            // Every call throws OperationNotSupportedException.
            throw new Bentley.ECSystem.Operations.OperationNotSupportedException(
                "IsmBsplineCurve3D.ShiftedToNewStartPoint is not supported");
        }

        protected override IsmCurve3D Offset_Curve(IsmPoint3D offset)
        {
            // The offset becomes a pure translation transform, so the new curve keeps this curve's
            // shape and is moved by the offset vector.
            DTransform3d transform = DTransform3d.FromTranslation(new DVector3d(offset.X, offset.Y, offset.Z));
            var shifted = m_curve.CopyTransformed(ref transform);
            return new IsmBsplineCurve3D(shifted);
        }

        protected override IsmCurve3D Reversed_Curve()
        {
            // The reversed copy is wrapped in a new instance, so this curve keeps its direction.
            var reversed = m_curve.CopyReversed();
            return new IsmBsplineCurve3D(reversed);
        }

        protected override IsmCurve3D Scaled_Curve(double scaledFactor)
        {
            // A single scale factor is used for all three axes.
            DTransform3d scale = DTransform3d.Scale(scaledFactor);
            var scaled = m_curve.CopyTransformed(ref scale);
            return new IsmBsplineCurve3D(scaled);
        }

        protected override IsmCurve3D InLocalCoordinates_Curve(IsmCoordinateSystem3D coordinateSystem)
        {
            return this.InLocalCoordinates(coordinateSystem);
        }

        protected override IsmCurve3D InGlobalCoordinates_Curve(IsmCoordinateSystem3D coordinateSystem)
        {
            return this.InGlobalCoordinates(coordinateSystem);
        }
        
        #endregion

        #region IIsmBsplineCurve3D explicit interface implementation

        IIsmBsplineCurve3D IIsmBsplineCurve3D.Offset(IIsmPoint3D distance)
        {
            // The casts back to IsmBsplineCurve3D hold because the protected overrides above
            // return a new IsmBsplineCurve3D.
            return (IsmBsplineCurve3D)Offset_Curve(SC.Cast(distance));
        }

        IIsmBsplineCurve3D IIsmBsplineCurve3D.Scaled(double scaleFactor)
        {
            return (IsmBsplineCurve3D)Scaled_Curve(scaleFactor);
        }

        IIsmBsplineCurve3D IIsmBsplineCurve3D.Reversed()
        {
            return (IsmBsplineCurve3D)Reversed_Curve();
        }

        IIsmBsplineCurve3D IIsmBsplineCurve3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            return (IsmBsplineCurve3D)InLocalCoordinates_Curve(SC.Cast(coordinateSystem));
        }

        IIsmBsplineCurve3D IIsmBsplineCurve3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            return (IsmBsplineCurve3D)InGlobalCoordinates_Curve(SC.Cast(coordinateSystem));
        }

        IList<IIsmPoint3D> IIsmBsplineCurve3D.ControlPoints
        {
            // The control points come from ControlPoints() and are passed through SC.Cast5 to
            // match the interface's point type.
            get { return SC.Cast5(this.ControlPoints()); }
        }

        IList<double> IIsmBsplineCurve3D.Weights
        {
            // The interface properties forward to the public methods, so they keep the same
            // empty-list handling for missing weights and knots.
            get { return Weights(); }
        }

        IList<double> IIsmBsplineCurve3D.Knots
        {
            get { return Knots(); }
        }

        int IIsmBsplineCurve3D.Order
        {
            get { return this.Order; }
        }

        bool IIsmBsplineCurve3D.Closed
        {
            get { return this.Closed; }
        }

        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Globalization;
using Bentley.Structural.Ism.Api_4_0;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// Immutable 2D elliptical arc. Every transform builds a new instance, so the ellipse cached at
    /// construction stays in step with the fields for the life of the object.
    /// </summary>
    public class IsmEllipticalArc2D : IsmCurve2D, Api_4_0.IIsmEllipticalArc2D, Api_5_0.IIsmEllipticalArc2D
    {
        #region Private Member Variables

        private IsmPoint2D m_center;
        private double m_xAxisRadius;
        private double m_yAxisRadius;
        private double m_startAngle;
        private double m_sweepAngle;
        /// <summary>
        /// Built once from the final field values and used only by Length, so arc length is not
        /// recomputed on every query.
        /// </summary>
        private Bentley.Geometry.DEllipse3d m_cachedEllipse3d;

        #endregion Private Member Variables

        #region Constructors

        /// <summary>
        /// Constructs a new Ism elliptical arc
        /// </summary>
        /// <param name="center">the center point</param>
        /// <param name="xAxisRadius">the xAxisRadius has to be positive</param>
        /// <param name="yAxisRadius">the yAxisRadius has to be positive</param>
        /// <param name="startAngle">the startAngle can be positive or
        /// negative</param>
        /// <param name="sweepAngle">the sweepAngle measuring the linear angle
        /// between 2PI and -2PI </param>
        public IsmEllipticalArc2D(IsmPoint2D center,
                                  double xAxisRadius,
                                  double yAxisRadius,
                                  double startAngle,
                                  double sweepAngle)
        {
            // Sweeps whose magnitude exceeds this threshold throw. Smaller overshoots past 2PI are
            // accepted and clamped onto the ±2PI boundary by the next lines.
            if (Math.Abs(sweepAngle) > 6.346017160251382)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("sweepAngle", "The angle must be between -2PI and 2PI (inclusive).");
            }

            // Restrict the sweepAngle from -2PI and 2PI.
            sweepAngle = Math.Min(sweepAngle, 2.0 * Math.PI);
            // After clamping, the sweep is always within [-2PI, 2PI]. The sign of the sweep sets
            // the direction of travel, and DirectionFromAngle depends on that.
            sweepAngle = Math.Max(sweepAngle, -2.0 * Math.PI);

            // A zero or negative radius throws. Scaled passes radius times factor, so a zero or
            // negative scale factor also ends here.
            if (xAxisRadius <= 0.0)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("radius", "The X axis radius must be positive.");
            }

            if (yAxisRadius <= 0.0)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("radius", "The Y axis radius must be positive.");
            }

            m_center = center;
            m_xAxisRadius = xAxisRadius;
            m_yAxisRadius = yAxisRadius;
            // Only the start angle is normalised. The sweep keeps its sign and size, so a full
            // sweep of 2PI is not folded to zero.
            m_startAngle = IsmMath.NormalizeAngle(startAngle);
            m_sweepAngle = sweepAngle;
            // This must stay the last step, because GetEllipticArc reads the fields assigned
            // above.
            m_cachedEllipse3d = Bentley.Geometry.Common.Curve.AsDEllipse3d(GetEllipticArc());
        }

        /// <summary>
        /// Constructs a new Ism elliptical arc
        /// </summary>
        /// <param name="centerX">center x coordinate</param>
        /// <param name="centerY">center y coordinate</param>
        /// <param name="xAxisRadius">the xAxisRadius has to be positive</param>
        /// <param name="yAxisRadius">the yAxisRadius has to be positive</param>
        /// <param name="startAngle">the startAngle can be positive or
        /// negative</param>
        /// <param name="sweepAngle">the sweepAngle measuring the linear angle
        /// between 2PI and -2PI </param>
        public IsmEllipticalArc2D(double centerX,
                                  double centerY,
                                  double xAxisRadius,
                                  double yAxisRadius,
                                  double startAngle,
                                  double sweepAngle)
            :
            this(new IsmPoint2D(centerX, centerY), xAxisRadius, yAxisRadius, startAngle, sweepAngle)
        {
        }

        #endregion Constructors

        #region Factories

        /// <summary>
        /// Creates a new IsmEllipticalArc2D from the given
        /// Geometry Common IEllipticArc.
        /// Deliberately not naming it "FromXXX" to force the compiler
        /// to report this version of New as ambiguous if someone
        /// erroneously tries to pass an XML string.
        /// The Geometry Common IEllipticArc interface has a radiusA and radiusB
        /// which were renamed to xAxisRadius and yAxisRadius
        /// A 3d ellipse has an x axis and y axis radius and can be rotated 
        /// arbitrarily about the z axis.
        /// </summary>
        /// <param name="ellipticArc"></param>
        /// <returns></returns>
        public static IsmEllipticalArc2D New(Bentley.Geometry.Common.IEllipticArc ellipticArc)
        {
            // The common arc is read back through its placement frame. Only the frame translation
            // is kept as the centre.
            Bentley.Geometry.Common.IPlacement placement;
            double xAxisRadius;
            double yAxisRadius;
            Bentley.Geometry.Angle startAngle;
            Bentley.Geometry.Angle sweepAngle;
            ellipticArc.GetEllipticArc(out placement, out xAxisRadius, out yAxisRadius,
                out startAngle, out sweepAngle);
            Bentley.Geometry.DTransform3d localtoworld;
            placement.GetNormalizedFrame(out localtoworld);

            // Only X and Y of the translation are used. The frame's rotation is not carried into
            // the 2D arc, whose axes are fixed to global X and Y.
            Bentley.Geometry.DPoint3d center = localtoworld.GetTranslation();
            // The constructor normalises the start angle as well, so a second normalisation leaves
            // the value unchanged.
            double normalizedStartAngle = IsmMath.NormalizeAngle(startAngle.Radians);
            return new IsmEllipticalArc2D(center.X, center.Y, xAxisRadius, yAxisRadius,
                normalizedStartAngle, sweepAngle.Radians);
        }

        /// <summary>
        /// Given an Xml Reader positioned at the EllipticalArc2D
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public static IsmEllipticalArc2D New(XmlReader reader)
        {
            IsmGeometric.CheckAtElementType(reader, "EllipticalArc2D");

            // Attributes must be read before ReadStartElement moves the reader off this element.
            // The radiusA and radiusB names map to the X and Y axis radii, the same as ToXml
            // writes them.
            double xAxisRadius = double.Parse(reader["radiusA"], CultureInfo.InvariantCulture);
            double yAxisRadius = double.Parse(reader["radiusB"], CultureInfo.InvariantCulture);
            // Parsing uses the invariant culture to match ToXml, so a decimal point round-trips on
            // any locale. A missing attribute fails inside double.Parse.
            double startAngle = double.Parse(reader["start"], CultureInfo.InvariantCulture);
            double sweepAngle = double.Parse(reader["sweep"], CultureInfo.InvariantCulture);

            // The centre is the single child element. Its reader position must be left on this
            // element's end tag for ReadEndElement to succeed.
            reader.ReadStartElement();
            IsmPoint2D center = IsmPoint2D.New(reader);
            reader.ReadEndElement();

            // Values read from XML pass through the same constructor checks, so a file with a bad
            // radius or sweep throws here.
            return new IsmEllipticalArc2D(center, xAxisRadius, yAxisRadius, startAngle, sweepAngle);
        }

        #endregion Factories

        #region Serialization

        /// <summary>
        /// Returns this Ism geometry as an instance of one of the base Geometry
        /// Common library's types. The given instance can be used to pass Ism
        /// geometries to API's claiming to use the GeometryCommon library.
        /// </summary>
        /// <returns>Bentley.Geometry.Common.IGeometry derived instance</returns>
        public override Bentley.Geometry.Common.IGeometry CommonGeometry()
        {
            // A fresh common arc is built on each call and tagged, so callers can tell it came
            // from this type.
            Geometry.Common.IGeometry geometry = this.GetEllipticArc();
            IsmGeometryHelper.AddIsmGeometryTag(geometry, "IsmEllipticalArc2D");
            return geometry;
        }

        /// <summary>
        /// Returns this Ism geometry serialized to Xml.
        /// </summary>
        /// <param name="significantFigures">the number of significant figures to use
        /// to serialize doubles/floats to text</param>
        /// <returns>a string containing the Xml serialized version of this Ism
        /// geometry</returns>
        public override string ToXml(int significantFigures)
        {
            // Only accept values between 1 and 16 for significantFigures
            int checkedSignificantFigures = Math.Max(1, Math.Min(16, significantFigures));

            // For example, 20 is clamped to "G16" and 0 to "G1". The centre still receives the
            // unclamped value and clamps it itself.
            string formatString = "G" + checkedSignificantFigures.ToString(CultureInfo.InvariantCulture);

            StringBuilder sb = new StringBuilder();

            // The attribute names and the centre child element must stay in step with
            // New(XmlReader), which reads them back.
            sb.Append("<EllipticalArc2D ");

            sb.Append(string.Format("radiusA=\"{0}\" ",
                                    XAxisRadius.ToString(formatString, CultureInfo.InvariantCulture)));

            sb.Append(string.Format("radiusB=\"{0}\" ",
                                    YAxisRadius.ToString(formatString, CultureInfo.InvariantCulture)));

            sb.Append(string.Format("start=\"{0}\" ",
                                    StartAngle.ToString(formatString, CultureInfo.InvariantCulture)));

            sb.Append(string.Format("sweep=\"{0}\" ",
                                    SweepAngle.ToString(formatString, CultureInfo.InvariantCulture)));

            sb.Append(">");

            sb.Append(m_center.ToXml(significantFigures));

            sb.Append("</EllipticalArc2D>");

            return sb.ToString();
        }

        /// <summary>
        /// Appends this IsmEllipticalArc2D to the given XmlElement for use in 
        /// the PropertyCatalog ObjectTreeView control
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="rootNode"></param>
        /// <param name="significantFigures"></param>
        /// <param name="nameOverride"></param>
        /// <param name="userUnit"></param>
        public override void GetPropertyObjectTreeViewContent(XmlDocument xmlDoc, XmlElement rootNode,
            int significantFigures, string nameOverride, string userUnit)
        {
            // Clamping matches ToXml, so the tree view shows the same precision as the serialised
            // form.
            int checkedSignificantFigures = Math.Max(1, Math.Min(16, significantFigures));
            string formatString = "G" + checkedSignificantFigures.ToString(CultureInfo.InvariantCulture);

            XmlElement node = rootNode;

            // add the displayLabel attribute
            XmlAttribute attr = xmlDoc.CreateAttribute("displayLabel");
            attr.Value = IsmGeometric.FormatTreeViewContentNodeDisplayLabel(nameOverride, "EllipticalArc2D");
            node.Attributes.Append(attr);

            // create the IsmEllipticalArc2D specific nodes
            string[] displayLabels = { "Radius A", "Radius B", "Start Angle", "Sweep Angle" };
            double[] values = { XAxisRadius, YAxisRadius, StartAngle, SweepAngle };
            // Only the two radii are lengths, so only they get the user unit suffix. Angles are
            // shown bare, in radians.
            bool[] userUnits = { true, true, false, false };

            for (int i = 0; i < displayLabels.Length; i++)
            {
                // value node
                string valueString = values[i].ToString(formatString, CultureInfo.InvariantCulture);

                // optionally add the user unit
                if (userUnits[i] &&
                    (!string.IsNullOrEmpty(userUnit)))
                {
                    // add a space
                    valueString = valueString + " " + userUnit;
                }

                // X node
                XmlElement xNode = xmlDoc.CreateElement("double");
                XmlAttribute xAttr = xmlDoc.CreateAttribute("displayLabel");
                xAttr.Value = displayLabels[i];
                xNode.Attributes.Append(xAttr);
                XmlText textNode = xmlDoc.CreateTextNode(valueString);
                xNode.AppendChild(textNode);

                node.AppendChild(xNode);
            }

            // create and append the center point
            XmlElement vx1Node = xmlDoc.CreateElement("IsmPoint2D");
            // The centre is nested as its own point node under the label "Center" and receives the
            // unclamped precision.
            m_center.GetPropertyObjectTreeViewContent(xmlDoc, vx1Node, significantFigures, "Center", userUnit);
            node.AppendChild(vx1Node);

        }

        /// <summary>
        /// Returns the string representation of the given ellipse.
        /// </summary>
        /// <param name="significantFigures">The number of significant figures used to convert
        /// floating point variables into string representations.</param>
        /// <returns>The string representation of the ellipse.</returns>
        public override string UserString(int significantFigures)
        {
            return IsmGeometryParser.ToUserString(this, significantFigures);
        }

        #endregion Serialization

        #region Properties

        /// <summary>
        /// Bounding box spanning the extents of the elliptical arc
        /// </summary>
        public override IsmBoundingBox2D BoundingBox
        {
            get
            {
                // The extents come from a sampled polyline, not from the exact curve, so the box
                // follows the sample vertices.
                return ToDefaultPolyline().BoundingBox;
            }
        }

        /// <summary>
        /// The type of curve this object represents
        /// </summary>
        public override Api_5_0.IsmCurve2DType CurveType
        {
            get { return Api_5_0.IsmCurve2DType.EllipticalArc; }
        }

        #endregion Properties

        #region Queries

        /// <summary>
        /// Utility method for compare two IsmEllipse2Ds using proportional
        /// tolerance and absolute tolerance.
        /// Since the absolute tolerance is used to compare coincident vertices, 
        /// it must be small in machining tolerance.  As a guide, the magnitude of 
        /// the absolute tolerance should be machine tolerance, yet larger than 1E-7 
        /// to compensate for mathematical round off in COM calculations.
        /// </summary>
        public override bool Equals(IsmCurve2D other, double proportionalTolerance, double absoluteTolerance)
        {
            // Any other curve type, including a circular arc of the same shape, compares unequal.
            IsmEllipticalArc2D that = other as IsmEllipticalArc2D;

            if (that == null)
            {
                return false;
            }
            // Both arcs are compared as five sampled vertices: start, three interior points and
            // end. Arcs that agree at these points within the tolerances count as equal.
            const int NumberOfIntermediateVertices = 4;
            IsmPolyline2D p1 = GeneratePolyline(NumberOfIntermediateVertices);
            IsmPolyline2D p2 = that.GeneratePolyline(NumberOfIntermediateVertices);

            return p1.Equals(p2, proportionalTolerance, absoluteTolerance);
        }

        /// <summary>
        /// Queries whether this arc is closed given the specified tolerances
        /// </summary>
        /// <param name="proportionalTolerance">the fractional difference between
        /// coordinates considered to be the same (1E-8)</param>
        /// <param name="absoluteTolerance">the smallest distance considered to be
        /// non-zero (1E-7)</param>
        /// <returns>true if the arc is closed</returns>
        public override bool IsClosed(double proportionalTolerance, double absoluteTolerance)
        {
            // Good enough in the world of ISM geometry (*should* be ~1E-15 but COM
            // tolerances through represent what is good enough)
            double kopSweepAngleTolerance = 2.0 * Math.PI / 20.0;
            // The sweep only has to be within PI/10 (about 0.314 rad) of a full turn in either
            // direction. The endpoint test below then decides the result.
            bool isClosed = ((Math.Abs(Math.Abs(SweepAngle) - (2.0 * Math.PI))) < kopSweepAngleTolerance);
            // Both checks must hold. A near-full sweep whose endpoints differ beyond tolerance is
            // not closed.
            isClosed = (isClosed &&
                        this.StartPoint.Equals(this.EndPoint, proportionalTolerance, absoluteTolerance));

            return isClosed;
        }

        /// <summary>
        /// Returns the arc length of the elliptical curve
        /// </summary>
        /// <returns>the arc length</returns>
        public override double Length
        {
            get
            {
                // The cached ellipse is used, which was built from the same fields at
                // construction.
                return m_cachedEllipse3d.ArcLength();
            }
        }

        /// <summary>
        /// Queries wither this curve is in fact a primitive - a line, a circular arc, an elliptical arc
        /// </summary>
        public override bool IsPrimitive
        {
            get { return true; }
        }

        #endregion Queries

        #region Conversions

        /// <summary>
        /// Returns a linear approximation to this curve with the deviation no
        /// more than the specified maximum error. To achieve that, different
        /// number of segments are used depending on the sweep angle. Implementation
        /// uses iterative approximation algorithm which doubles the number of 
        /// segments in each iteration and compares the difference between midpoint
        /// of each segment of two approximations. If the difference is below
        /// the provided maximum error the approximation with smaller number of segments
        /// is returned.
        /// </summary>
        /// <param name="maxError">Maximum allowable deviation</param>
        /// <returns>IsmPolyline2D</returns>
        public override IsmPolyline2D ToPolyline(double maxError)
        {
            // Zero or negative tolerances throw before any sampling.
            if (maxError <= 0.0)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("maxError", "MaxError must be greater than zero.");
            }

            // The starting count is about 32 segments per PI of sweep. For example, a sweep of
            // PI/2 gives 16 and a sweep of 0.1 gives 1. The truncating cast drops the fraction.
            int segments = (int)(SweepAngle / Math.PI * 32);
            // Divisions must be a multiple of 2
            segments = Math.Max((int)Math.Ceiling((double)segments / 2.0) * 2, 2);

            // This null is the first-pass marker. After the first loop the previous polyline is
            // always the last, finer one.
            IsmPolyline2D previousPolyline = null;

            // Iterative algorithm to approximate curve (double segments each loop)
            while (true)
            {
                if (previousPolyline == null)
                {
                    previousPolyline = GeneratePolyline(segments);
                }

                double maximumDifference = 0;
                int currentSegments = segments * 2;
                IsmPolyline2D currentPolyline = GeneratePolyline(currentSegments);

                // Each chord midpoint of the coarser polyline is compared with the new vertex that
                // falls between its ends (odd index 2i+1). The largest gap estimates the coarse
                // error.
                for (int i = 0; i < segments; i++)
                {
                    IsmPoint2D A = (previousPolyline.Point(i).Plus(previousPolyline.Point(i + 1))).Times(0.5);
                    IsmPoint2D B = currentPolyline.Point(i * 2 + 1);
                    double difference = A.Distance(B);
                    if (difference > maximumDifference)
                    {
                        maximumDifference = difference;
                    }
                }

                // When the gap is small enough the coarser polyline is returned, not the finer one
                // just built.
                if (maximumDifference < maxError)
                {
                    break;
                }
                else
                {
                    segments = currentSegments;
                    previousPolyline = currentPolyline;
                    // Counts keep doubling. For example, starting at 16 the loop runs 32, 64 …
                    // 1024, and then 2048 exceeds the cap and throws.
                    if (segments > 1024)
                    {
                        IsmExceptionHelper.Throw(String.Format("Elliptical arc linear approximation could not reach requested precision with maximum allowed segments ({0}).", 1024));
                    }
                }
            }
            return previousPolyline;
        }

        /// <summary>
        /// Returns a collection of sequential primitive curves that make up this curve.
        /// </summary>
        /// <returns>a chain holding this elliptical arc</returns>
        public override IsmCurveChain2D ToPrimitiveChain()
        {
            return new IsmCurveChain2D(new IsmCurve2D[] { this });
        }

        /// <summary>
        /// Queries the direction at the end of the elliptical arc
        /// </summary>
        /// <returns></returns>
        public override IsmPoint2D EndDirection
        {
            // The end direction is evaluated at the end angle. Its orientation follows the sweep
            // sign in DirectionFromAngle.
            get { return DirectionFromAngle(StartAngle + SweepAngle); }
        }

        /// <summary>
        /// Queries the end point of the elliptical arc
        /// </summary>
        /// <returns></returns>
        public override IsmPoint2D EndPoint
        {
            get { return PointFromAngle(StartAngle + SweepAngle); }
        }

        /// <summary>
        /// Queries the start direction of the elliptical arc
        /// </summary>
        /// <returns></returns>
        public override IsmPoint2D StartDirection
        {
            get { return DirectionFromAngle(StartAngle); }
        }

        /// <summary>
        /// Queries the start point of the elliptical arc
        /// </summary>
        /// <returns></returns>
        public override IsmPoint2D StartPoint
        {
            get { return PointFromAngle(StartAngle); }
        }

        #endregion Conversions

        #region Coordinate Mapping

        /// <summary>
        /// Returns the direction along the length of the curve at the distance away
        /// from its start
        /// </summary>
        /// <param name="distance">the distance along the length of the curve</param>
        /// <returns>the direction at the specified distance away from the start</returns>
        public override IsmPoint2D DirectionAlongLength(double distance)
        {
            // The distance is turned into a fraction of arc length, and that fraction is then
            // applied to the angle parameter. On a non-circular ellipse, equal distances therefore
            // give equal angle steps, not equal arc-length steps.
            double ratio = distance / Length;
            return DirectionAlongRatio(ratio);
        }

        /// <summary>
        /// Returns the direction along the length of the curve at the given ratio away
        /// from its start
        /// </summary>
        /// <param name="ratio">the ratio between the start and end of the curve
        /// (a number between 0.0 and 1.0)</param>
        /// <returns>the direction at the specified ratio away from the start</returns>
        public override IsmPoint2D DirectionAlongRatio(double ratio)
        {
            // Ratios outside 0 to 1 are not rejected. They extrapolate past the ends along the
            // same ellipse.
            double angle = this.StartAngle + this.SweepAngle * ratio;
            return DirectionFromAngle(angle);
        }

        /// <summary>
        /// Returns the point along the length of the curve at the given distance
        /// away from its start
        /// </summary>
        /// <param name="distance">the distance along the length of the curve</param>
        /// <returns>the point at the specified distance away from the start</returns>
        public override IsmPoint2D PointAlongLength(double distance)
        {
            // The same length-to-angle-ratio conversion applies as for DirectionAlongLength.
            return this.PointAlongRatio(distance / Length);
        }

        /// <summary>
        /// Returns the point along the length of the curve at the given ratio
        /// away from its start
        /// </summary>
        /// <param name="ratio">the ratio between the start and end of the curve
        /// (a number between 0.0 and 1.0)</param>
        /// <returns>the point at the specified ratio away from the start</returns>
        public override IsmPoint2D PointAlongRatio(double ratio)
        {
            double angle = this.StartAngle + this.SweepAngle * ratio;

            return PointFromAngle(angle);
        }

        /// <summary>
        /// Maps the elliptical arc 2D into the XY plane with
        /// depth = 0.
        /// </summary>
        /// <returns>an ellipitical arc 3D in z = 0 plane</returns>
        public override IsmCurve3D MappedToXYPlane()
        {
            // The unit X and Y vectors are mapped through the same plane mapping as the centre.
            // Their cross product gives the 3D arc's normal, so the arc keeps its orientation in
            // the target plane.
            IsmPoint2D workingVecOne = new IsmPoint2D(1, 0);
            IsmPoint2D workingVecTwo = new IsmPoint2D(0, 1);

            IsmPoint3D newCenter = this.Center.MappedToXYPlane();
            IsmPoint3D xAxis = workingVecOne.MappedToXYPlane();
            IsmPoint3D yAxis = workingVecTwo.MappedToXYPlane();
            IsmPoint3D crossProdOfXY = xAxis.CrossProduct(yAxis);
            // The 3D arc receives the X axis and the normal. The Y axis is implied by these two.
            return new IsmEllipticalArc3D(newCenter, this.XAxisRadius, this.YAxisRadius, xAxis, crossProdOfXY, this.StartAngle, this.SweepAngle);
        }

        /// <summary>
        /// Maps the elliptical arc 2D into the YZ plane with
        /// x = 0.
        /// </summary>
        /// <returns>an ellipitical arc 3D in x = 0 plane</returns>
        public override IsmCurve3D MappedToYZPlane()
        {
            IsmPoint2D workingVecOne = new IsmPoint2D(1, 0);
            IsmPoint2D workingVecTwo = new IsmPoint2D(0, 1);

            IsmPoint3D newCenter = this.Center.MappedToYZPlane();
            IsmPoint3D xAxis = workingVecOne.MappedToYZPlane();
            IsmPoint3D yAxis = workingVecTwo.MappedToYZPlane();
            IsmPoint3D crossProdOfXY = xAxis.CrossProduct(yAxis);

            // The plane normal comes from the cross product of the mapped axes, so the arc's sense
            // of rotation follows the plane mapping's axis order.
            return new IsmEllipticalArc3D(newCenter, this.XAxisRadius, this.YAxisRadius, xAxis, crossProdOfXY, this.StartAngle, this.SweepAngle);
        }

        /// <summary>
        /// Maps the elliptical arc 2D into the XZ plane with
        /// y = 0.
        /// </summary>
        /// <returns>an ellipitical arc 3D in y = 0 plane</returns>
        public override IsmCurve3D MappedToZXPlane()
        {
            IsmPoint2D workingVecOne = new IsmPoint2D(1, 0);
            IsmPoint2D workingVecTwo = new IsmPoint2D(0, 1);

            IsmPoint3D newCenter = this.Center.MappedToZXPlane();
            IsmPoint3D xAxis = workingVecOne.MappedToZXPlane();
            IsmPoint3D yAxis = workingVecTwo.MappedToZXPlane();
            IsmPoint3D crossProdOfXY = xAxis.CrossProduct(yAxis);

            // The same construction is used as for the other planes, with axes from the ZX
            // mapping.
            return new IsmEllipticalArc3D(newCenter, this.XAxisRadius, this.YAxisRadius, xAxis, crossProdOfXY, this.StartAngle, this.SweepAngle);
        }

        #endregion Coordinate Mapping

        #region Transformations

        /// <summary>
        /// Returns a  reversed copy of this elliptical arc
        /// </summary>
        /// <returns>reversed copy</returns>
        protected override IsmCurve2D Reversed_Curve()
        {
            return Reversed();
        }

        /// <summary>
        /// Returns a new Mirrored about Y axis copy of this ellipse
        /// </summary>
        /// <returns>mirrored copy</returns>
        protected override IsmCurve2D MirroredAboutYAxis_Curve()
        {
            return MirroredAboutYAxis();
        }

        /// <summary>
        /// Returns a new translated copy of this ellipse
        /// </summary>
        /// <param name="offset">the offset</param>
        /// <returns>translated copy</returns>
        protected override IsmCurve2D Offset_Curve(IsmPoint2D offset)
        {
            return Offset(offset);
        }

        /// <summary>
        /// Returns a new rotated copy of this ellipse
        /// </summary>
        /// <param name="angle">angle to rotate about the origin</param>
        /// <returns>rotated copy</returns>
        protected override IsmCurve2D Rotated_Curve(double angle)
        {
            return Rotated(angle);
        }

        /// <summary>
        /// Returns a new rotated about copy of this ellipse
        /// </summary>
        /// <param name="center">the center of rotation</param>
        /// <param name="angle">the angle to rotate</param>
        /// <returns>rotated about copy</returns>
        protected override IsmCurve2D RotatedAbout_Curve(IsmPoint2D center, double angle)
        {
            return RotatedAbout(center, angle);
        }

        /// <summary>
        /// Returns a new scalled copy of this ellipse
        /// </summary>
        /// <param name="scaleFactor">the scale factor</param>
        /// <returns>scaled copy</returns>
        protected override IsmCurve2D Scaled_Curve(double scaleFactor)
        {
            return Scaled(scaleFactor);
        }

        #endregion Transformations

        #region IsmCurve

        protected override void LineIntersection(
            IsmPoint2D pt1,
            IsmPoint2D pt2,
            List<IsmPoint2D> intersections,
            double tolerance)
        {
        }

        #endregion // IsmCurve

        #region IIsmEllipticalArc2D

        /// <summary>
        /// Gets the center of this ellipse
        /// </summary>
        public IsmPoint2D Center
        {
            get
            {
                return m_center;
            }
        }

        /// <summary>
        /// Gets the x axis radius of this ellipse
        /// </summary>
        public double XAxisRadius
        {
            get
            {
                return m_xAxisRadius;
            }
        }

        /// <summary>
        /// Gets the y axis radius of this ellipse
        /// </summary>
        public double YAxisRadius
        {
            get
            {
                return m_yAxisRadius;
            }
        }

        /// <summary>
        /// Gets the start angle of this ellipse
        /// </summary>
        public double StartAngle
        {
            get
            {
                return m_startAngle;
            }
        }

        /// <summary>
        /// Gets the sweep angle of this ellipse
        /// </summary>
        public double SweepAngle
        {
            get
            {
                return m_sweepAngle;
            }
        }

        /// <summary>
        /// Returns a copy of this elliptical arc mirrored about the Y axis
        /// </summary>
        /// <returns>the mirrored elliptical arc</returns>
        public IsmEllipticalArc2D MirroredAboutYAxis()
        {
            IsmPoint2D mirroredCenter = Center.MirroredAboutYAxis();
            // x becomes -x. Since cos(PI - t) = -cos t and sin(PI - t) = sin t, the start maps to
            // PI - start and the sweep reverses sign. For example, a start of 0.5 becomes about
            // 2.64.
            double mirroredStartAngle = Math.PI - StartAngle;
            double mirroredSweepAngle = -SweepAngle;

            // Normalize the angle
            mirroredStartAngle = IsmMath.NormalizeAngle(mirroredStartAngle);

            IsmEllipticalArc2D mirroredEllipticalArc2D =
                new IsmEllipticalArc2D(mirroredCenter, XAxisRadius, YAxisRadius, mirroredStartAngle, mirroredSweepAngle);

            return mirroredEllipticalArc2D;
        }

        /// <summary>
        /// Returns a copy of this elliptical arc translated by the given offset
        /// </summary>
        /// <returns>the translated elliptical arc</returns>
        public IsmEllipticalArc2D Offset(IsmPoint2D offset)
        {
            IsmEllipticalArc2D newEllipticalArc =
                new IsmEllipticalArc2D(Center.Offset(offset), XAxisRadius, YAxisRadius, StartAngle, SweepAngle);

            return newEllipticalArc;
        }

        /// <summary>
        /// Returns the reverse of this elliptical arc
        /// </summary>
        /// <returns>the existing arc representation of the reverse</returns>
        public IsmEllipticalArc2D Reversed()
        {
            // The new start is the old end angle and the sweep reverses, so the same points are
            // traced in the opposite order.
            double fullAngle = 2.0 * Math.PI;
            double reversedStartAngle = StartAngle + SweepAngle;
            double reversedSweepAngle = -SweepAngle;

            // A single wrap either way brings the end angle back into one turn. For example, a
            // start of 5 and a sweep of 2 give 7, reduced to about 0.717, with a sweep of -2.
            if (reversedStartAngle > fullAngle)
            {
                reversedStartAngle -= fullAngle;
            }
            if (reversedStartAngle < 0.0)
            {
                reversedStartAngle += fullAngle;
            }

            IsmEllipticalArc2D reversedEllipticalArc2D =
                new IsmEllipticalArc2D(Center, XAxisRadius, YAxisRadius, reversedStartAngle, reversedSweepAngle);

            return reversedEllipticalArc2D;
        }

        /// <summary>
        /// Returns a scaled version of this elliptical arc
        /// </summary>
        /// <param name="scaleFactor">the scale factor</param>
        /// <returns>the existing arc representation of the newly transformed arc</returns>
        public IsmEllipticalArc2D Scaled(double scaleFactor)
        {
            // Angles are unchanged because uniform scaling keeps the parameter angles. The
            // constructor rejects a non-positive factor through the radii.
            IsmEllipticalArc2D scaledEllipticalArc2D =
                new IsmEllipticalArc2D(Center.Scaled(scaleFactor),
                                       XAxisRadius * scaleFactor,
                                       YAxisRadius * scaleFactor,
                                       StartAngle,
                                       SweepAngle);

            return scaledEllipticalArc2D;
        }

        /// <summary>
        /// Returns a rotated version of this arc
        /// </summary>
        /// <param name="angle">the angle to rotate the arc about the origin</param>
        /// <returns>the existing arc representation of the rotated arc</returns>
        public IsmEllipticalArc2D Rotated(double angle)
        {
            IsmPoint2D rotatedCenter = Center.Rotated(angle);
            // The axes of this type stay fixed to global X and Y, so a rotation only moves the
            // centre and shifts the start angle.
            double rotatedStartAngle = StartAngle + angle;
            double rotatedSweepAngle = SweepAngle;

            // Normalize the angle
            rotatedStartAngle = IsmMath.NormalizeAngle(rotatedStartAngle);

            // Create and return the elliptical arc
            IsmEllipticalArc2D rotatedEllipticalArc2D
                = new IsmEllipticalArc2D(rotatedCenter, XAxisRadius, YAxisRadius, rotatedStartAngle, rotatedSweepAngle);

            return rotatedEllipticalArc2D;
        }

        /// <summary>
        /// Returns a rotated version of the given elliptical arc
        /// </summary>
        /// <param name="center">the center of rotation</param>
        /// <param name="angle">the angle to rotate the elliptical arc</param>
        /// <returns>the existing arc representation of the newly rotated elliptical arc</returns>
        public IsmEllipticalArc2D RotatedAbout(IsmPoint2D center, double angle)
        {
            // The centre moves about the given point while the radii stay aligned with global
            // axes. Only the start angle absorbs the rotation.
            IsmPoint2D rotatedCenter = Center.RotatedAbout(center, angle);
            double rotatedStartAngle = StartAngle + angle;
            double rotatedSweepAngle = SweepAngle;

            // Normalize the angle
            rotatedStartAngle = IsmMath.NormalizeAngle(rotatedStartAngle);

            // Create and return the elliptical arc
            IsmEllipticalArc2D rotatedEllipticalArc2D
                = new IsmEllipticalArc2D(rotatedCenter, XAxisRadius, YAxisRadius, rotatedStartAngle, rotatedSweepAngle);

            return rotatedEllipticalArc2D;
        }

        /// <summary>
        /// Returns a polyline that is the sum of total number of divisions
        /// </summary>
        /// <param name="divisions">the number of divisions</param>
        /// <returns>an IsmPolyline2D representing this elliptical arc</returns>
        public IsmPolyline2D GeneratePolyline(int divisions)
        {
            // The polyline has divisions + 1 vertices, spaced evenly in angle, not in arc length.
            int maxIndex = divisions + 1;
            IsmPoint2D[] ellipticalArcPointArray = new IsmPoint2D[maxIndex];

            // Arcs are defined by uniformly sized breaks across the angle defined
            // by the sweepAngle
            for (int vertexIndex = 0; vertexIndex < maxIndex; vertexIndex++)
            {
                // The first vertex is at the start angle and the last is at exactly start + sweep.
                double pointPosition = (double)vertexIndex / (double)divisions;
                double angle = StartAngle + pointPosition * SweepAngle;

                ellipticalArcPointArray[vertexIndex] = PointFromAngle(angle);
            }

            // If the shape is fully closed we must ensure the last point is
            // identical to the first to avoid floating point errors
            if (SweepAngle == 2.0 * Math.PI)
            {
                // The last vertex is reused as the first object, so a full positive turn closes
                // exactly. Only an exact +2PI sweep triggers this.
                ellipticalArcPointArray[maxIndex - 1] = ellipticalArcPointArray[0];
            }

            return new IsmPolyline2D(ellipticalArcPointArray, IsmPolylineCreationFlags.None);
        }

        #endregion IIsmEllipticalArc2D

        #region Private Methods

        /// <summary>
        /// Creates a Geometry Common EllipticArc object from the elliptical arc's
        /// private members.
        /// Yes, this function creates a new object.  Only call it when you intend to
        /// create a new object.
        /// </summary>
        /// <returns></returns>
        private Geometry.Common.EllipticArc GetEllipticArc()
        {
            // The placement is at the centre with z = 0 and no rotation, matching the fixed global
            // axes of this type.
            Geometry.Common.PlacementZX placement = new Geometry.Common.PlacementZX(
                            new Geometry.DPoint3d(this.Center.X, this.Center.Y, 0));

            return new Geometry.Common.EllipticArc(
                placement,
                this.XAxisRadius,
                this.YAxisRadius,
                Bentley.Geometry.Angle.FromRadians(this.StartAngle),
                Bentley.Geometry.Angle.FromRadians(this.SweepAngle));
        }

        /// <summary>
        /// Calculates a point for a given angle for this IsmEllipticalArc2D
        /// </summary>
        /// <param name="angle">The angle used to calculate the point. Calculated
        /// counter-clockwise from the StartAngle to the StartAngle+SweepAngle</param>
        /// <returns>The point at the angle</returns>
        private IsmPoint2D PointFromAngle(double angle)
        {
            // This is the parametric form (a cos t, b sin t). The angle is a parameter, not the
            // polar angle of the point unless the radii are equal.
            double X = this.m_xAxisRadius * Math.Cos(angle);
            double Y = this.m_yAxisRadius * Math.Sin(angle);

            double absoluteX = this.m_center.X + X;
            double absoluteY = this.m_center.Y + Y;

            IsmPoint2D retVal = new IsmPoint2D(absoluteX, absoluteY);

            return retVal;
        }

        /// <summary>
        /// Calculates a unit vector at a given angle for this IsmEllipticalArc2D
        /// </summary>
        /// <param name="angle">The angle used to calculate the point. Calculated
        /// counter-clockwise from the StartAngle to the StartAngle+SweepAngle</param>
        /// <returns>The unit vector at the angle</returns>
        private IsmPoint2D DirectionFromAngle(double angle)
        {
            // The sign flips the tangent for negative sweeps, so the direction always points along
            // travel. With a zero sweep both components are zero before normalising.
            double sweepAngleSign = Math.Sign(this.SweepAngle);
            // The derivative of (a cos t, b sin t) is (-a sin t, b cos t), which equals (a cos(t +
            // PI/2), b sin(t + PI/2)).
            double theta = angle + Math.PI / 2;

            double X = sweepAngleSign * m_xAxisRadius * Math.Cos(theta);
            double Y = sweepAngleSign * m_yAxisRadius * Math.Sin(theta);

            // Return a unit vector
            return new IsmPoint2D(X, Y).UnitVector();
        }

        #endregion Private Methods

        #region IIsmEllipticalArc2D Members

        Api_4_0.IIsmPoint2D Api_4_0.IIsmEllipticalArc2D.Center
        {
            get { return this.Center; }
        }

        Api_4_0.IIsmEllipticalArc2D Api_4_0.IIsmEllipticalArc2D.MirroredAboutYAxis()
        {
            return MirroredAboutYAxis();
        }

        Api_4_0.IIsmEllipticalArc2D Api_4_0.IIsmEllipticalArc2D.Offset(Api_4_0.IIsmPoint2D distance)
        {
            // Interface points are cast to the concrete point type before offsetting.
            return this.Offset(SC.Cast(distance));
        }

        double Api_4_0.IIsmEllipticalArc2D.XAxisRadius
        {
            get { return this.XAxisRadius; }
        }

        double Api_4_0.IIsmEllipticalArc2D.YAxisRadius
        {
            get { return this.YAxisRadius; }
        }

        Api_4_0.IIsmEllipticalArc2D Api_4_0.IIsmEllipticalArc2D.Rotated(double angle)
        {
            return this.Rotated(angle);
        }

        Api_4_0.IIsmEllipticalArc2D Api_4_0.IIsmEllipticalArc2D.RotatedAbout(Api_4_0.IIsmPoint2D center, double angle)
        {
            return this.RotatedAbout(SC.Cast(center), angle);
        }

        double Api_4_0.IIsmEllipticalArc2D.StartAngle
        {
            get { return this.StartAngle; }
        }

        double Api_4_0.IIsmEllipticalArc2D.SweepAngle
        {
            get { return this.SweepAngle; }
        }

        #endregion

        #region IIsmEllipticalArc2D Members

        Api_5_0.IIsmPoint2D Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc2D.Center
        {
            get { return this.Center; }
        }

        Api_5_0.IIsmEllipticalArc2D Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc2D.MirroredAboutYAxis()
        {
            return MirroredAboutYAxis();
        }

        /// <summary>
        /// The 5.0 interface shares the same implementations as 4.0, so both return the same
        /// concrete results.
        /// </summary>
        Api_5_0.IIsmEllipticalArc2D Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc2D.Offset(Api_5_0.IIsmPoint2D distance)
        {
            return this.Offset(SC.Cast(distance));
        }

        double Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc2D.XAxisRadius
        {
            get { return this.XAxisRadius; }
        }

        double Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc2D.YAxisRadius
        {
            get { return this.YAxisRadius; }
        }

        Api_5_0.IIsmEllipticalArc2D Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc2D.Rotated(double angle)
        {
            return this.Rotated(angle);
        }

        Api_5_0.IIsmEllipticalArc2D Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc2D.RotatedAbout(Api_5_0.IIsmPoint2D center, double angle)
        {
            return this.RotatedAbout(SC.Cast(center), angle);
        }

        double Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc2D.StartAngle
        {
            get { return this.StartAngle; }
        }

        double Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc2D.SweepAngle
        {
            get { return this.SweepAngle; }
        }

        #endregion
    }
}

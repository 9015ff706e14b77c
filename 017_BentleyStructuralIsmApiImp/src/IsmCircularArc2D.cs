using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;
using Bentley.Geometry.Common;
using g4 = Bentley.Geometry;
using ism3 = Bentley.Structural.Ism.Api_3_0;
using ism4 = Bentley.Structural.Ism.Api_4_0;
using ism5 = Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// Represents a drawn circular arc in 2D space.
    /// </summary>
    public class IsmCircularArc2D : IsmCurve2D, ism3.IIsmCircularArc2D, ism4.IIsmCircularArc2D, ism5.IIsmCircularArc2D
    {
        #region Fields
        private IsmPoint2D m_center;
        private double m_radius;
        private double m_startAngle;
        private double m_sweepAngle;
        #endregion

        #region Construction
        /// <summary>
        /// Initializes a new IsmCircularArc2D with the specified properties.  The sweep angle must 
        /// be specified in the range <c>(0, 2PI)</c> to describe any arc which is not the entire circle. 
        /// If sweepAngle is exactly equal to 2PI, the arc represents the entire circle.
        /// </summary>
        /// <param name="center">The center of the circle.</param>
        /// <param name="radius">The radius of the circle.</param>
        /// <param name="startAngle">The angle of the arc's starting tangent point in the range <c>(0, 2PI)</c>.</param>
        /// <param name="sweepAngle">The arc's sweep angle in the range <c>[-2PI, 2PI]</c>.</param>
        /// <exception cref="ArgumentInvalidException">The arc's radius is non-positive, or the sweep angle is out of range.</exception>
        public IsmCircularArc2D(IsmPoint2D center, double radius, double startAngle, double sweepAngle)
        {
            // A full circle plus one percent is tolerated and clamped below.
            const double MaxSweepAngle = 6.346017160251382;
            // The check uses the unclamped value, so sweeps slightly past a full turn are accepted
            // and anything further throws before the radius is checked.
            if (Math.Abs(sweepAngle) > MaxSweepAngle)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("sweepAngle", "The angle must be between -2PI and 2PI (inclusive).");
            }
            // After clamping, the stored sweep is always within [-2PI, 2PI]; the sign keeps the
            // direction.
            sweepAngle = Math.Min(sweepAngle, IsmMath.FullCircleInRadians);
            sweepAngle = Math.Max(sweepAngle, -IsmMath.FullCircleInRadians);
            // Zero, negative and NaN-free non-positive radii throw here, which also makes Scaled
            // reject a zero or negative factor.
            if (radius <= 0)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("radius", "The radius must be positive.");
            }
            m_center = center; 
            m_radius = radius;  
            // Stored start angle is normalized, so angle comparisons and the bounding box loop can
            // assume one canonical range.
            m_startAngle = IsmMath.NormalizeAngle(startAngle);
            m_sweepAngle = sweepAngle;
        }

        /// <summary>
        /// Initializes a new IsmCircularArc2D with the specified properties.  The sweep angle must 
        /// be specified in the range <c>(-2PI, 2PI)</c> to describe any arc which is not the entire circle. 
        /// If sweepAngle is exactly equal to 2PI, the arc represents the entire circle.
        /// </summary>
        /// <param name="centerX">The x value of the circle's center.</param>
        /// <param name="centerY">The y value of the circle's center.</param>
        /// <param name="radius">The radius of the circle.</param>
        /// <param name="startAngle">The angle of the arc's starting tangent point in the range <c>(0, 2PI)</c>.</param>
        /// <param name="sweepAngle">The arc's sweep angle in the range <c>(-2PI, 2PI)</c>.</param>
        /// <exception cref="ArgumentInvalidException">The arc's radius is non-positive, or the sweep angle is out of range.</exception>
        public IsmCircularArc2D(double centerX, double centerY, double radius, double startAngle, double sweepAngle) :
            this(new IsmPoint2D(centerX, centerY), radius, startAngle, sweepAngle)
        { }

        /// <summary>
        /// Creates a new IsmCircularArc2D which is a copy of the specified ICircularArc.  
        /// The arc must lie in the XY plane.
        /// </summary>
        /// <param name="circularArc">The drawn arc to copy.</param>
        /// <returns>The newly created primitive.</returns>
        public static IsmCircularArc2D New(ICircularArc circularArc)
        {

            // Get the frame transform
            IPlacement frame;
            double radius;
            g4.Angle startAngle;
            g4.Angle sweepAngle;
            // Only the frame's translation, the radius and the angles are used; the arc is assumed
            // to lie in the XY plane, and the frame's Z coordinate is dropped.
            circularArc.GetCircularArc(out frame, out radius, out startAngle, out sweepAngle);
            g4.DTransform3d transform;
            frame.GetNormalizedFrame(out transform);

            // Get the circle's center
            g4.DPoint3d center = transform.GetTranslation();

            // Get the arc's properties
            double normStartRadians = IsmMath.NormalizeAngle(startAngle.Radians);

            // Goes through the validating constructor, so an out-of-range sweep or non-positive
            // radius from the source arc throws here.
            return new IsmCircularArc2D(center.X, center.Y, radius, normStartRadians, sweepAngle.Radians);
        }

        /// <summary>
        /// Creates a new IsmCircularArc2D from the data encoded in the XmlReader at its current position.
        /// The reader must be positioned before a valid start element in an Ism XML document.
        /// </summary>
        /// <param name="reader">The XmlReader to read from.</param>
        /// <returns>The newly created primitive.</returns>
        /// <exception cref="FormatException">The reader was not positioned at the start of a valid 
        /// CircularArc2D element.</exception>
        public static IsmCircularArc2D New(XmlReader reader)
        {
            // Throws FormatException unless the reader sits on a CircularArc2D element.
            IsmGeometric.CheckAtElementType(reader, "CircularArc2D");

            // Get the properties of the arc
            double radius = double.Parse(reader["radius"], CultureInfo.InvariantCulture);
            // Attributes must be read before ReadStartElement moves the reader past this element's
            // attributes. A missing attribute makes double.Parse throw.
            double startAngle = double.Parse(reader["start"], CultureInfo.InvariantCulture);
            double sweepAngle = double.Parse(reader["sweep"], CultureInfo.InvariantCulture);

            // Advance to the center node and get it
            reader.ReadStartElement();
            // Center is expected as the only child element, between this element's start and end
            // tags.
            IsmPoint2D center = IsmPoint2D.New(reader);
            reader.ReadEndElement();

            // Values read from XML are validated and normalized by the constructor just as other
            // input is.
            return new IsmCircularArc2D(center, radius, startAngle, sweepAngle);
        }

        /// <summary>
        /// Returns the arc as an ICircularArc, which will draw it in 2D space with Z = 0.
        /// </summary>
        /// <returns>The ICircularArc.</returns>
        public override IGeometry CommonGeometry()
        {
            // Drawn at Z = 0 with the arc's own center, radius and angles.
            ICircularArc arc = new CircularArc(
                new PlacementZX(new g4.DPoint3d(Center.X, Center.Y, 0)),
                Radius, g4.Angle.FromRadians(StartAngle), g4.Angle.FromRadians(SweepAngle));

            // The tag records this type's name on the common geometry.
            IsmGeometryHelper.AddIsmGeometryTag(arc, "IsmCircularArc2D");

            return arc;
        }
        #endregion

        #region Serialization
        /// <summary>
        /// Returns an XML string representation of the arc.  For each double value, the round trip:
        /// <code>d = Double.Parse(d.ToString("G15", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);</code>
        /// ensures no loss of information.
        /// </summary>
        /// <param name="significantFigures">The number of significant figures to output for each double value.  
        /// Valid supported values are between 1 and 16 - inclusive.
        /// However, a value of 15 is used for the most lossless encoding of double values as text.</param>
        /// <returns>The XML string representation.</returns>
        public override string ToXml(int significantFigures)
        {
            // Requested precision is clamped to 1..16, so 0 gives "G1" and 20 gives "G16".
            int precision = Math.Max(1, Math.Min(
                16, significantFigures));
            string format = "G" + precision.ToString(CultureInfo.InvariantCulture);

            StringBuilder value = new StringBuilder();
            value.Append("<CircularArc2D ");

            // Invariant culture keeps the decimal separator a period, so New(XmlReader) can parse
            // the text back.
            value.Append(String.Format("radius=\"{0}\" ", Radius.ToString(format, CultureInfo.InvariantCulture)));
            value.Append(String.Format("start=\"{0}\" ", StartAngle.ToString(format, CultureInfo.InvariantCulture)));
            value.Append(String.Format("sweep=\"{0}\" ", SweepAngle.ToString(format, CultureInfo.InvariantCulture)));
            value.Append(">");

            // The center gets the caller's unclamped significantFigures.
            value.Append(m_center.ToXml(significantFigures));

            value.Append("</CircularArc2D>");

            return value.ToString();
        }

        /// <summary>
        /// Generates a PropertyObjectTreeView for this IsmCircularArc2D.
        /// </summary>
        /// <param name="xmlDoc">The parent XmlDocument.</param>
        /// <param name="rootNode">An empty DOM node to populate.</param>
        /// <param name="significantFigures">The number of significant figures to output for each double value.  
        /// Valid supported values are between 1 and 16 - inclusive.
        /// </param>
        /// <param name="nameOverride"> The name to use for the root node, in place of the element type name. </param>
        /// <param name="userUnit">The user's string form for the default unit used for lengths.
        /// If string is empty or null, lengths in their default ISM units are used.</param>
        public override void GetPropertyObjectTreeViewContent(XmlDocument xmlDoc, XmlElement rootNode,
            int significantFigures, string nameOverride, string userUnit)
        {
            // Same 1..16 clamp as ToXml.
            int precision = Math.Max(1, Math.Min(
                16, significantFigures));
            string format = "G" + precision.ToString(CultureInfo.InvariantCulture);

            XmlElement localRootNode = rootNode;
            XmlAttribute labelAttribute = xmlDoc.CreateAttribute("displayLabel");
            labelAttribute.Value = 
                    IsmGeometric.FormatTreeViewContentNodeDisplayLabel(nameOverride, "CircularArc2D");
            localRootNode.Attributes.Append(labelAttribute);

            // The three arrays run in parallel; only Radius is a length and gets the user unit
            // appended.
            string[] typedElements = { "Radius", "Start Angle", "Sweep Angle" };
            double[] typedElementValues = { Radius, StartAngle, SweepAngle };
            bool[] typedElementIsLength = { true, false, false };
            for (int i = 0; i < typedElements.Length; i++)
            {
                string rep = typedElementValues[i].ToString(format, CultureInfo.InvariantCulture);
                // A null or empty unit leaves the number bare.
                if (typedElementIsLength[i] && !String.IsNullOrEmpty(userUnit))
                {
                    rep = rep + " " + userUnit;  
                }
                XmlElement valueNode = xmlDoc.CreateElement("double");
                XmlAttribute nameAttribute = xmlDoc.CreateAttribute("displayLabel");
                nameAttribute.Value = typedElements[i];
                valueNode.Attributes.Append(nameAttribute);

                XmlText valueTextNode = xmlDoc.CreateTextNode(rep);
                valueNode.AppendChild(valueTextNode);

                localRootNode.AppendChild(valueNode);
            }

            XmlElement valueNodeSub = xmlDoc.CreateElement("IsmPoint2D");
            // The center fills its own child node, labelled "Center".
            m_center.GetPropertyObjectTreeViewContent(xmlDoc, valueNodeSub, significantFigures, "Center", userUnit);
            localRootNode.AppendChild(valueNodeSub);
        }

        /// <summary>
        /// Returns the user string view of this object.
        /// </summary>
        /// <param name="significantFigures">The maximum number of significant figures to output for each double value.
        /// Valid values are between 1 and 15 - inclusive.</param>
        /// <returns>The user string view.</returns>
        public override string UserString(int significantFigures)
        {
            return IsmGeometryParser.ToUserString(this, significantFigures);
        }
        #endregion

        #region IIsmCurve2D Members
        /// <summary>
        /// Returns the bounding box of the arc.
        /// </summary>
        /// <value>The arc's bounding box.</value>
        public override IsmBoundingBox2D BoundingBox
        {
            get
            {
                // First get the bb of the arc's start and end points
                IsmBoundingBox2D box = new IsmBoundingBox2D((ism5.IIsmPoint2D)StartPoint, (ism5.IIsmPoint2D)EndPoint);

                // Determine which cardinal angles (0, PI / 2, PI, 3PI / 2) lie on the arc 
                double startAngle = StartAngle;
                double endAngle = startAngle + SweepAngle;
                // Quarter turns from -4PI to 4PI cover every end angle, since the start is
                // normalized and the sweep is within [-2PI, 2PI]; both sweep signs are handled.
                // For example, start 0 and sweep PI take in the vertices at 0, PI/2 and PI.
                for (int quadrant = -8; quadrant <= 8; quadrant += 1)
                {
                    double potentialVertex = quadrant * IsmMath.QuarterCircleInRadians;
                    // Only cardinal angles the arc actually passes through add an extreme point;
                    // any other angle's extreme is already one of the endpoints.
                    if (IsmMath.Between(startAngle, potentialVertex, endAngle))
                    {
                        // Offset from the center at the cardinal angle, so it must be added to
                        // Center before it is included.
                        IsmPoint2D extremePoint = new IsmPoint2D(
                            m_radius * Math.Cos(potentialVertex), 
                            m_radius * Math.Sin(potentialVertex));
                        box = box.ExpandedToInclude(Center.Plus(extremePoint));
                    }
                }
                return box;
            }
        }

        /// <summary>
        /// Returns the type of curve, which is IsmCurveType.CircularArc.
        /// </summary>
        /// <value>IsmCurveType.CircularArc</value>
        public override ism5.IsmCurve2DType CurveType
        {
            get
            {
                return ism5.IsmCurve2DType.CircularArc;
            }
        }

        /// <summary>
        /// Determines whether this arc is equal to another given a tolerance.  
        /// </summary>
        /// <param name="other">The instance to compare to.</param>
        /// <param name="proportionalTolerance">The maximum ratio between two compared 
        /// values that will still make them considered as equal.</param>
        /// <param name="absoluteTolerance">The maximum distance between two compared 
        /// values that will still make them considered as equal.</param>
        /// <returns><c>true</c> if the objects have equal values; otherwise, <c>false</c>.</returns>
        /// <remarks> If one but not the other of the compared values is zero
        /// (as within floating point tolerance), the two would not be proportionally
        /// equal according to this method.</remarks>
        public override bool Equals(IsmCurve2D other, double proportionalTolerance, double absoluteTolerance)
        {
            IsmCircularArc2D otherArc = other as IsmCircularArc2D;
            if (otherArc == null)
            {
                return false;
            }

            // Angle tolerance comes from the larger of the proportional tolerance and the absolute
            // tolerance converted to radians at this radius, then squared. For example,
            // proportional 1e-6, absolute 1e-3 and radius 10 give max(1e-6, 1e-4) = 1e-4, so
            // angleTol = 1e-8.
            double maxTol = Math.Max(proportionalTolerance, absoluteTolerance / Radius);
            double angleTol = maxTol * maxTol;
            // As angleTol gets very small relative to the arc's angle, double precision 
            // can cause DoubleEquals to fail incorrectly unless we use the following 
            // extra step.
            angleTol = Math.Min(1.0, angleTol);

            // Center, both endpoints, radius and both angles must all agree; matching endpoints
            // alone would accept an arc on a different circle or one going the other way.
            return 
                Center.Equals(otherArc.Center, proportionalTolerance, absoluteTolerance) &&
                StartPoint.Equals(otherArc.StartPoint, proportionalTolerance, absoluteTolerance) &&
                EndPoint.Equals(otherArc.EndPoint, proportionalTolerance, absoluteTolerance) &&
                IsmMath.DoubleEquals(Radius, otherArc.Radius, proportionalTolerance, absoluteTolerance) &&
                // Normalize the start angles before comparing them 
                // in case they are both 0.0 or 2PI.
                IsmGeometryHelper.AngleEquals(StartAngle, otherArc.StartAngle, angleTol) &&
                IsmGeometryHelper.AngleEquals(SweepAngle, otherArc.SweepAngle, angleTol);
        }

        /// <summary>
        /// Returns whether the start and end points of this asset are within the specified tolerance.
        /// </summary>
        /// <param name="proportionalTolerance">The maximum ratio between two compared 
        /// values that will still make them considered as equal.</param>
        /// <param name="absoluteTolerance">The maximum distance between two compared 
        /// values that will still make them considered as equal.</param>
        /// <returns>Whether this primitive is closed</returns>
        public override bool IsClosed(double proportionalTolerance, double absoluteTolerance)
        {
            // Check that the start angle of the arc is close enough to 0 and 2PI that 
            // this arc is basically an entire circle and the start point & end point are close enough
            const double StartAngleTolerance = (2.0 * Math.PI) / 20.0;
            
            // Sweep must be within 2PI/20 (about 0.314 rad) of a full turn in either direction,
            // and the endpoints must also coincide; a short arc whose ends happen to be close is
            // not closed.
            return Math.Abs(Math.Abs(SweepAngle) - IsmMath.FullCircleInRadians) < StartAngleTolerance &&
                StartPoint.Equals(EndPoint, proportionalTolerance, absoluteTolerance);
        }

        /// <summary>
        /// Returns the length of this asset, or 0.0 if undefined.
        /// </summary>
        /// <value>This asset's length or 0.0 if undefined</value>
        public override double Length
        {
            get
            {
                // Length is zero for a zero sweep, which makes the length-based methods divide by
                // zero.
                return Math.Abs(m_sweepAngle) * m_radius;
            }
        }
        
        /// <summary>
        /// Returns <c>true</c> if this instance is a primitive, <c>false</c> if it is a collection.
        /// </summary>
        /// <value><c>true</c> is this is a primitive such as a line or circular arc; otherwise, <c>false</c>.</value>
        public override bool IsPrimitive
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Creates a polyline representation with no repeated points 
        /// created from this IsmCurve2D segment within the specified distance error.
        /// </summary>
        /// <param name="maxError">The maximum error allowed between the straight segments 
        /// of the polyline representation and this IsmCurve2D segment.</param>
        /// <returns>The new polyline representation.</returns>
        /// <exception cref="ArgumentInvalidException">The maximum error allowed is negative or zero.</exception>
        public override IsmPolyline2D ToPolyline(double maxError)
        {
            // A chord spanning the angle d_theta stays within maxError of the arc when
            //    cos(d_theta / 2) >= 1 - maxError / Radius
            // so the largest allowed angle between each straight segment is
            //    d_theta = 2 * Acos(1 - maxError / Radius).
            if (maxError <= 0)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("maxError", "MaxError must be greater than zero.");
            }
            // A maxError at or above the radius makes cosHalfAngle zero or negative, and Acos
            // would then be undefined or exceed PI, so the step stays at PI.
            double cosHalfAngle = 1.0 - maxError / Radius;
            double maxAngleChange = Math.PI;       // if cosHalfAngle <= 0
            if (cosHalfAngle > 0)
            {
                maxAngleChange = 2.0 * Math.Acos(cosHalfAngle);
            }
            // Ensure no segment spans more than PI / 32 in case the error 
            // tolerance is too large compared to the radius.
            double angleChange = Math.Min(Math.PI / 32.0, maxAngleChange);

            // Compute the arc's angle in radians and the 
            // number of straight segments to use.  
            double arcAngle = Math.Abs(SweepAngle);
            // Floor plus one keeps each segment no wider than angleChange. For example, radius 10
            // and maxError 0.1 give 2*Acos(0.99), about 0.283, capped to PI/32 (about 0.098); a
            // sweep of 1.0 rad then gives floor(10.19) + 1 = 11 divisions. A zero sweep still
            // gives one division.
            int divisions = (int)Math.Floor(arcAngle / angleChange) + 1;

            // Tessellate into the straight segments
            return GeneratePolyline(divisions);
        }

        /// <summary>
        /// Returns a chain of Ism primitive curves which this curve represents.
        /// </summary>
        /// <returns>The collection of ISM curve primitives this curve represents.</returns>
        public override IsmCurveChain2D ToPrimitiveChain()
        {
            // Create a copy of this arc as an array of length 1
            IsmCurve2D[] primArray = new IsmCurve2D[] { this };

            return new IsmCurveChain2D(primArray);
        }
        #endregion

        #region IIsmCurve2D Members
        /// <summary>
        /// Returns the direction of the arc at its ending point.
        /// </summary>
        /// <value>The direction, in unit length.</value>
        public override IsmPoint2D EndDirection
        {
            /* Derivation:
             * (1) 
             *    EndPoint = center + rvec(EndAngle)
             * where 
             *    rvec(angle) = radius * [cos(angle), sin(angle)].
             * We want its derivative.
             * (2).
             * Apply d/d(EndAngle) to both sides:
             *    d(EndPoint)/d(EndAngle) = d(rvec(EndAngle))/d(EndAngle)
             *                            = radius * [-sin(EndAngle), cos(EndAngle)]    by (3) below.
             * (3)
             * Sucessive stepwise derivation of center + rvec:
             *    drvec = d(rvec(EndAngle)) = d(radius * [cos(EndAngle), sin(EndAngle)])
             *          = radius * d[cos(EndAngle), sin(EndAngle)]          radius is constant
             *          = radius * [-sin(EndAngle), cos(EndAngle)] * d(EndAngle)
             *
             */
            get
            {
                // Compute the tangent vector at the end angle
                return DirectionFromAngle(StartAngle + SweepAngle);
            }
        }

        /// <summary>
        /// Returns the end point of this IsmCurve2D.
        /// </summary>
        /// <value>The arc's end point.</value>
        public override IsmPoint2D EndPoint
        {
            get
            {
                double end = m_startAngle + m_sweepAngle;
                return new IsmPoint2D( 
                    m_center.X + m_radius * Math.Cos(end),
                    m_center.Y + m_radius * Math.Sin(end)
                );
            }
        }
        
        /// <summary>
        /// Returns the direction of the arc at its starting point.
        /// </summary>
        /// <value>The direction, in unit length.</value>
        public override IsmPoint2D StartDirection 
        {
            /* Derivation:
             * (1) 
             *    StartPoint = center + rvec(StartAngle)
             * where 
             *    rvec(angle) = radius * [cos(angle), sin(angle)].
             * We want its derivative.
             * (2).
             * Apply d/d(StartAngle) to both sides:
             *    d(StartPoint)/d(StartAngle) = d(rvec(StartAngle))/d(StartAngle)
             *                            = radius * [-sin(StartAngle), cos(StartAngle)]    by (3) below.
             * (3)
             * Sucessive stepwise derivation of center + rvec:
             *    drvec = d(rvec(StartAngle)) = d(radius * [cos(StartAngle), sin(StartAngle)])
             *          = radius * d[cos(StartAngle), sin(StartAngle)]          radius is constant
             *          = radius * [-sin(StartAngle), cos(StartAngle)] * d(StartAngle)
             *
             */
            get
            {
                // Compute the tangent vector at the start angle
                return DirectionFromAngle(StartAngle);
            }
        }
        
        /// <summary>
        /// Returns the start point of this IsmCurve2D.
        /// </summary>
        /// <value>The arc's start point.</value>
        public override IsmPoint2D StartPoint
        {
            get
            {
                return new IsmPoint2D(
                    m_center.X + m_radius * Math.Cos(m_startAngle),
                    m_center.Y + m_radius * Math.Sin(m_startAngle)
                );
            }
        }
        #endregion

        #region IIsmModelSpace2D Members
        /// <summary>
        /// Computes the unit vector tangent to and positively oriented with respect to this 
        /// curve at the given ratio.
        /// </summary>
        /// <param name="distance">The distance along the curve to evaluate.</param>
        /// <returns>The unit vector tangent to this curve segment at the specified distance.</returns>
        public override IsmPoint2D DirectionAlongLength(double distance)
        {
            // Distance is converted to a fraction of the arc; values outside [0, Length]
            // extrapolate around the circle.
            double ratio = distance / this.Length;
            return DirectionAlongRatio(ratio);
        }

        /// <summary>
        /// Computes the unit vector tangent to and positively oriented with respect to this 
        /// curve segment at the given ratio.
        /// </summary>
        /// <param name="ratio">The ratio of overall distance along the curve to evaluate.</param>
        /// <returns>The unit vector tangent to this curve segment at the specified ratio.</returns>
        public override IsmPoint2D DirectionAlongRatio(double ratio)
        {
            // A ratio of 0 gives the start angle and 1 gives the end angle; a negative sweep turns
            // clockwise.
            double angle = StartAngle + SweepAngle * ratio;
            return DirectionFromAngle(angle);
        }

        /// <summary>
        /// Computes a point along this curve segment at a specified length 
        /// measured from the start of the curve.
        /// </summary>
        /// <param name="distance">The distance along the curve at which to get the point.</param>
        /// <returns>The point along the curve at the specified distance.</returns>
        public override IsmPoint2D PointAlongLength(double distance)
        {
            return PointAlongRatio(distance / Length);
        }

        /// <summary>
        /// Computes a point along this curve segment at a specified ratio 
        /// measured from the start of the curve.
        /// </summary>
        /// <param name="ratio">The ratio of overall distance along the curve at which to get the point.</param>
        /// <returns>The point along the curve at the specified ratio.</returns>
        public override IsmPoint2D PointAlongRatio(double ratio)
        {
            // Same angle mapping as DirectionAlongRatio, so a point and its tangent at one ratio
            // agree.
            double angle = m_startAngle + ratio * m_sweepAngle;
            return new IsmPoint2D(
                m_center.X + m_radius * Math.Cos(angle),
                m_center.Y + m_radius * Math.Sin(angle)
            );
        }

        #endregion

        #region IIsmCurve3D Members
        /// <summary>
        /// Returns this IsmCurve3D mapped to the XY plane.  
        /// </summary>
        /// <returns>The new planar IsmCurve3D.</returns>
        /// <remarks>If this curve instance is composed of several 
        /// primitives (IsmCurveType.Chain), then the returned chain has had 
        /// each constituent primitive mapped to XY individually.</remarks>
        public override IsmCurve3D MappedToXYPlane()
        {
            IsmPoint2D xPoint = new IsmPoint2D(1.0, 0.0);
            IsmPoint2D yPoint = new IsmPoint2D(0.0, 1.0);
            IsmPoint3D newCenter = Center.MappedToXYPlane();
            IsmPoint3D newXPoint = xPoint.MappedToXYPlane();
            IsmPoint3D newYPoint = yPoint.MappedToXYPlane();
            // Z axis is the cross product of the mapped X and Y axes, so the 3D arc keeps the 2D
            // arc's turning sense about its normal; start and sweep angles carry over unchanged.
            IsmPoint3D newZPoint = newXPoint.CrossProduct(newYPoint);

            return new IsmCircularArc3D(
                newCenter, Radius, 
                newXPoint, newZPoint,
                StartAngle, SweepAngle);
        }

        /// <summary>
        /// Returns this IsmCurve3D mapped to the YZ plane.  
        /// </summary>
        /// <returns>The new planar IsmCurve3D.</returns>
        /// <remarks>If this curve instance is composed of several 
        /// primitives (IsmCurveType.Chain), then the returned chain has had 
        /// each constituent primitive mapped to YZ individually.</remarks>
        public override IsmCurve3D MappedToYZPlane()
        {
            IsmPoint2D xPoint = new IsmPoint2D(1.0, 0.0);
            IsmPoint2D yPoint = new IsmPoint2D(0.0, 1.0);
            IsmPoint3D newCenter = Center.MappedToYZPlane();
            IsmPoint3D newXPoint = xPoint.MappedToYZPlane();
            IsmPoint3D newYPoint = yPoint.MappedToYZPlane();
            // Z axis taken as the cross product of the mapped axes, as in MappedToXYPlane.
            IsmPoint3D newZPoint = newXPoint.CrossProduct(newYPoint);

            return new IsmCircularArc3D(
                newCenter, Radius, 
                newXPoint, newZPoint,
                StartAngle, SweepAngle);
        }

        /// <summary>
        /// Returns this IsmCurve3D mapped to the ZX plane.  
        /// </summary>
        /// <returns>The new planar IsmCurve3D.</returns>
        /// <remarks>If this curve instance is composed of several 
        /// primitives (IsmCurveType.Chain), then the returned chain has had 
        /// each constituent primitive mapped to ZX individually.</remarks>
        public override IsmCurve3D MappedToZXPlane()
        {
            IsmPoint2D xPoint = new IsmPoint2D(1.0, 0.0);
            IsmPoint2D yPoint = new IsmPoint2D(0.0, 1.0);
            IsmPoint3D newCenter = Center.MappedToZXPlane();
            IsmPoint3D newXPoint = xPoint.MappedToZXPlane();
            IsmPoint3D newYPoint = yPoint.MappedToZXPlane();
            // Z axis taken as the cross product of the mapped axes, as in MappedToXYPlane.
            IsmPoint3D newZPoint = newXPoint.CrossProduct(newYPoint);

            return new IsmCircularArc3D(
                newCenter, Radius, 
                newXPoint, newZPoint,
                StartAngle, SweepAngle);
        }
        #endregion

        #region IsmCurve2D Members
        /// <summary>
        /// Returns this IsmCurve2D reversed about the y-axis. 
        /// </summary>
        /// <returns>The new IsmCurve2D.</returns>
        /// <remarks>If this curve instance is composed of several 
        /// primitives (IsmCurveType.Chain), then the returned chain has had 
        /// each constituent primitive reversed individually.</remarks>
        protected override IsmCurve2D Reversed_Curve()
        {
            return Reversed();
        }

        /// <summary>
        /// Returns this IsmCurve2D mirrored about the y-axis.
        /// </summary>
        /// <returns>The new IsmCurve2D.</returns>
        /// <remarks>If this curve instance is composed of several primitives (<c>IsmCurveType.Chain</c>),
        /// then the returned chain has had each constituent primitive mirrored individually.</remarks>
        protected override IsmCurve2D MirroredAboutYAxis_Curve() 
        {
            return MirroredAboutYAxis();
        }

        /// <summary>
        /// Returns this IsmCurve2D offset in the <c>X</c> and <c>Y</c> dimensions
        /// an amount equal to the specified offset.
        /// </summary>
        /// <param name="offset">The amount to offset this curve segment.</param>
        /// <returns>The new IsmCurve2D.</returns>
        /// <remarks>If this curve instance is composed of several primitives (<c>IsmCurveType.Chain</c>),
        /// then the returned chain has had each constituent primitive offset individually.</remarks>
        protected override IsmCurve2D Offset_Curve(IsmPoint2D offset)
        {
            return Offset(offset);
        }

        /// <summary>
        /// Returns this IsmCurve2D rotated CCW about its position's origin coordinate.
        /// </summary>
        /// <param name="angle">The angle to rotate this curve segment.</param>
        /// <returns>The new IsmCurve2D.</returns>
        /// <remarks>If this curve instance is composed of several primitives (<c>IsmCurveType.Chain</c>),
        /// then the returned chain has had each constituent primitive rotated individually.</remarks>
        protected override IsmCurve2D Rotated_Curve(double angle)
        {
            return Rotated(angle);
        }
        
        /// <summary>
        /// Returns this IsmCurve2D rotated CCW about a specified origin.
        /// </summary>
        /// <param name="center">The center to rotate this curve segment about.</param>
        /// <param name="angle">The angle to rotate this curve segment.</param>
        /// <returns>The new IsmCurve2D.</returns>
        /// <remarks>If this curve instance is composed of several primitives (<c>IsmCurveType.Chain</c>),
        /// then the returned chain has had each constituent primitive rotated individually.</remarks>
        protected override IsmCurve2D RotatedAbout_Curve(IsmPoint2D center, double angle)
        {
            return RotatedAbout(center, angle);
        }

        /// <summary>
        /// Returns this IsmCurve2D scaled about its position's origin coordinate.
        /// </summary>
        /// <param name="scaleFactor">The factor to scale this curve segment.</param>
        /// <returns>The new IsmCurve2D.</returns>
        /// <remarks>If this curve instance is composed of several primitives (<c>IsmCurveType.Chain</c>),
        /// then the returned chain has had each constituent primitive scaled individually.</remarks>
        protected override IsmCurve2D Scaled_Curve(double scaleFactor)
        {
            return Scaled(scaleFactor);
        }

        /// <summary>
        /// Adds intersections between this curve and the specified line to the 
        /// specified collection of intersections.
        /// </summary>
        /// <param name="pt1">The first point of the line.</param>
        /// <param name="pt2">The second point of the line.</param>
        /// <param name="intersections">The collection of intersections to modify.</param>
        /// <param name="tolerance">The tolerance for determining intersection.</param>
        protected override void LineIntersection(IsmPoint2D pt1, IsmPoint2D pt2, 
            List<IsmPoint2D> intersections, double tolerance)
        {
            // Placement puts the arc in the XY plane with X as the reference axis, so the
            // library's angles match this arc's own start and sweep.
            ICircularArc arc = new CircularArc(
                new PlacementZX(m_center.ToDPoint3d(), g4.DVector3d.UnitZ, g4.DVector3d.UnitX), 
                m_radius, g4.Angle.FromRadians(m_startAngle), g4.Angle.FromRadians(m_sweepAngle));

            ILineSegment line = new LineSegment(pt1.ToDPoint3d(), pt2.ToDPoint3d());

            IntervalPointPairCollector collector = new IntervalPointPairCollector();
            // The line is extended past both of its points, but the arc is not, so only hits on
            // the drawn arc are returned.
            Curve.TryAppendIntersectionsXY(line, g4.ParameterExtensionCode.Both, arc, g4.ParameterExtensionCode.None, collector);

            foreach (TaggedDInterval1dDPoint3dPair es in collector.IntervalList)
            {
                // The point is taken from the line side of each pair; Z is dropped.
                IsmPoint2D newIntersection = new IsmPoint2D(es.DataA.Point);
                intersections.Add(newIntersection);
            }
        }
        #endregion

        #region IIsmCircularArc2D Members
        /// <summary>
        /// Returns the arc's center.
        /// </summary>
        /// <value>The arc's center.</value>
        public IsmPoint2D Center
        {
            get
            {
                return m_center;
            }
        }

        /// <summary>
        /// Returns the circle's radius.
        /// </summary>
        /// <value>The circle's radius.</value>
        public double Radius
        {
            get
            {
                return m_radius;
            }
        }

        /// <summary>
        /// Returns the angle of the arc's starting tangent point.
        /// </summary>
        /// <value>The arc's start angle.</value>
        public double StartAngle
        {
            get
            {
                return m_startAngle;
            }
        }

        /// <summary>
        /// Returns the arc's sweep angle.
        /// </summary>
        /// <value>The arc's sweep angle.</value>
        public double SweepAngle
        {
            get
            {
                return m_sweepAngle;
            }
        }
        #endregion

        #region IsmCircularArc2D Specific Members
        /// <summary>
        /// Returns a copy of this circle arc, mirrored about its position's origin Y coordinate.
        /// </summary>
        /// <returns>The new IsmCircularArc2D.</returns>
        /// <remarks>The sweep angle is negated and the start angle is mirrored to PI minus its value.</remarks>
        public IsmCircularArc2D MirroredAboutYAxis()
        {
            IsmPoint2D center = Center.MirroredAboutYAxis();
            double radius = Radius;
            // Mirroring the start angle across the Y axis maps it to PI minus its value; for
            // example, PI/6 becomes 5PI/6. The sweep is negated so the arc still runs along the
            // mirrored points.
            double startAngle = Math.PI - StartAngle;
            double sweepAngle = -SweepAngle;
            // PI - StartAngle can be negative, so it is normalized.
            startAngle = IsmMath.NormalizeAngle(startAngle);
            return new IsmCircularArc2D(center, radius, startAngle, sweepAngle);
        }

        /// <summary>
        /// Returns this IsmCircularArc2D offset in both dimensions an amount equal to the specified offset.
        /// </summary>
        /// <param name="offset">The amount to offset in each dimension.</param>
        /// <returns>The new IsmCircularArc2D.</returns>
        public IsmCircularArc2D Offset(IsmPoint2D offset)
        {
            return new IsmCircularArc2D(Center.Offset(offset), Radius, StartAngle, SweepAngle);
        }

        /// <summary>
        /// Returns this IsmCircularArc2D with its start and end points and their associated angles exchanged.
        /// </summary>
        /// <returns>The new IsmCircularArc2D.</returns>
        public IsmCircularArc2D Reversed()
        {
            const double TwoPI = 2 * Math.PI;
            // The old end becomes the new start, and the negated sweep runs back to the old start,
            // tracing the same points.
            double startAngle = StartAngle + SweepAngle;
            double sweepAngle = -SweepAngle;

            // Only a single wrap is taken off each way; for example, start 5 and sweep 2 give 7,
            // which becomes about 0.717.
            if (startAngle > TwoPI)
            {
                startAngle -= TwoPI;
            }
            if (startAngle < 0)
            {
                startAngle += TwoPI;
            }

            return new IsmCircularArc2D(Center, Radius, startAngle, sweepAngle);
        }

        /// <summary>
        /// Returns this IsmCircularArc2D scaled about its position's origin coordinate.
        /// </summary>
        /// <param name="scaleFactor">The factor to scale this IsmCircularArc2D by.
        /// This value is expected to be non-zero. </param>
        /// <returns>The new segment.</returns>
        /// <remarks>Negating the radius would still produce a circle with the same 
        /// center coordinate, but since no caller is known to need this functionality,
        /// a zero or negative scale  factor is an ArgumentInvalidException, even if 
        /// it would not affect the result of the method.</remarks>
        public IsmCircularArc2D Scaled(double scaleFactor)
        {
            // Center and radius are scaled together; a zero or negative factor makes the radius
            // non-positive, and the constructor throws.
            return new IsmCircularArc2D(Center.Scaled(scaleFactor), Radius * scaleFactor,
                                    StartAngle, SweepAngle);
        }

        /// <summary>
        /// Returns this IsmCircularArc2D rotated CCW about its position's origin coordinate.
        /// </summary>
        /// <param name="angle">The angle to rotate this IsmCircularArc2D.</param>
        /// <returns>The new segment.</returns>
        public IsmCircularArc2D Rotated(double angle)
        {
            IsmPoint2D center = Center.Rotated(angle);
            double radius = Radius;
            // Rotation about the origin shifts the start angle by the same amount; the sweep and
            // radius are unchanged.
            double startAngle = StartAngle + angle;
            double sweepAngle = SweepAngle;
            startAngle = IsmMath.NormalizeAngle(startAngle);
            return new IsmCircularArc2D(center, radius, startAngle, sweepAngle);
        }

        /// <summary>
        /// Returns this IsmCircularArc2D rotated CCW about a specified origin coordinate.
        /// </summary>
        /// <param name="center">The coordinate to rotate this IsmCircularArc2D about.</param>
        /// <param name="angle">The angle to rotate this IsmCircularArc2D.</param>
        /// <returns>The new IsmCircularArc2D.</returns>
        public IsmCircularArc2D RotatedAbout(IsmPoint2D center, double angle)
        {
            IsmPoint2D newCenter = Center.RotatedAbout(center, angle);
            double radius = Radius;
            // Same angle shift as Rotated, with the center rotated about the given point.
            double startAngle = StartAngle + angle;
            double sweepAngle = SweepAngle;
            startAngle = IsmMath.NormalizeAngle(startAngle);

            return new IsmCircularArc2D(newCenter, radius, startAngle, sweepAngle);
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Creates a polyline representation from this IsmCurve2D segment using line segments.
        /// </summary>
        /// <remarks>When called on a closed shape, ToPolyline will automatically close
        /// the polyline.</remarks>
        /// <param name="divisions">The number of divisions (segments) that the arc should
        /// be broken up into when creating the polyline.</param>
        /// <returns>A polyline with duplicate points removed (except if the arc is closed
        /// and the first and last point are the same, 
        /// which will appear as a repeated point).</returns>
        public IsmPolyline2D GeneratePolyline(int divisions)
        {
            // Tessellate into the straight segments
            int pointCount = divisions + 1;
            // divisions must be at least 1; zero makes the first ratio 0/0.
            IsmPoint2D[] points = new IsmPoint2D[pointCount];

            // Generate points in a loop
            for (int i = 0; i < pointCount; i++)
            {
                // Ratio runs from 0 to exactly 1, so the first and last points are the arc's
                // endpoints up to rounding.
                double percent = (double)i / (double)divisions;
                double angle = this.StartAngle + percent * this.SweepAngle;
                IsmPoint2D point = new IsmPoint2D(
                    m_radius * Math.Cos(angle), m_radius * Math.Sin(angle));
                // Points are computed relative to the center and then moved into place.
                points[i] = Center.Plus(point);
            }

            // For closed shapes, make sure that the polyline doesn't have 
            // any delta amounts at the end-start because of rounding errors
            // (only full circles satisfy this).
            if (this.SweepAngle == IsmMath.FullCircleInRadians)
            {
                points[pointCount - 1] = points[0];
            }

            // Do not remove any repeated points, since the 
            // point immediately after the point where the original 
            // X and Y values wrapped by 2 * PI needs to be encoded 
            // in order to describe the linear segment.
            IsmPolyline2D poly = new IsmPolyline2D(points, IsmPolylineCreationFlags.None);

            return poly;
        }
        #endregion

        #region PointFromAngle
        /// <summary>
        /// Returns the point of this circle at the provided angle (with the arc's direction).
        /// </summary>
        /// <param name="angle">The angle of the point from the positive x - axis, in radians.</param>
        /// <returns>The new IsmPoint2D.</returns>
        private IsmPoint2D PointFromAngle(double angle)
        {
            double xDelta = m_radius * Math.Cos(angle);
            double yDelta = m_radius * Math.Sin(angle);
            double x = m_center.X + xDelta;
            double y = m_center.Y + yDelta;
            return new IsmPoint2D(x, y);
        }
        #endregion

        #region DirectionFromAngle
        /// <summary>
        /// Returns the tangent direction at the specified angle of the circle.
        /// </summary>
        /// <param name="angle">The angle at which to obtain the circular direction.</param>
        /// <returns>The end point's direction.</returns>
        private IsmPoint2D DirectionFromAngle(double angle)
        {
            // The sweep angle ultimately points in the positive (CCW)
            // or negative (CW) direction, no matter how large it is.
            double direction = Math.Sign(SweepAngle);

            // Add 90 degrees to rotate to the tangent angle
            double angleInDirection = angle + IsmMath.QuarterCircleInRadians;

            // Multiply the cosine and sine of this angle by the 
            // direction to get the tangent on the appropriate side.
            double x = direction * Math.Cos(angleInDirection);
            double y = direction * Math.Sin(angleInDirection);
            return new IsmPoint2D(x, y);
        }
        #endregion

        #region ism3.IIsmCircularArc2D Members
        ism3.IIsmPoint2D ism3.IIsmCircularArc2D.Center
        {
            get
            {
                return Center;
            }
        }

        ism3.IIsmCircularArc2D ism3.IIsmCircularArc2D.MirroredAboutYAxis()
        {
            return MirroredAboutYAxis();
        }

        ism3.IIsmCircularArc2D ism3.IIsmCircularArc2D.Offset(ism3.IIsmPoint2D distance)
        {
            // Interface points are converted by SC.Cast before the concrete Offset is called.
            return Offset(SC.Cast(distance));
        }

        double ism3.IIsmCircularArc2D.Radius
        {
            get
            {
                return Radius;
            }
        }

        ism3.IIsmCircularArc2D ism3.IIsmCircularArc2D.Rotated(double angle)
        {
            return Rotated(angle);
        }

        ism3.IIsmCircularArc2D ism3.IIsmCircularArc2D.RotatedAbout(ism3.IIsmPoint2D center, double angle)
        {
            // Interface center is converted by SC.Cast before the concrete RotatedAbout is called.
            return RotatedAbout(SC.Cast(center), angle);
        }

        double ism3.IIsmCircularArc2D.StartAngle
        {
            get
            {
                return StartAngle;
            }
        }

        double ism3.IIsmCircularArc2D.SweepAngle
        {
            get
            {
                return SweepAngle;
            }
        }
        #endregion

        #region ism4.IIsmCircularArc2D Members
        ism4.IIsmPoint2D ism4.IIsmCircularArc2D.Center
        {
            get
            {
                return Center;
            }
        }

        ism4.IIsmCircularArc2D ism4.IIsmCircularArc2D.MirroredAboutYAxis()
        {
            return MirroredAboutYAxis();
        }

        ism4.IIsmCircularArc2D ism4.IIsmCircularArc2D.Offset(ism4.IIsmPoint2D distance)
        {
            // Same conversion as the ism3 Offset.
            return Offset(SC.Cast(distance));
        }

        double ism4.IIsmCircularArc2D.Radius
        {
            get
            {
                return Radius;
            }
        }

        ism4.IIsmCircularArc2D ism4.IIsmCircularArc2D.Rotated(double angle)
        {
            return Rotated(angle);
        }

        ism4.IIsmCircularArc2D ism4.IIsmCircularArc2D.RotatedAbout(ism4.IIsmPoint2D center, double angle)
        {
            // Same conversion as the ism3 RotatedAbout.
            return RotatedAbout(SC.Cast(center), angle);
        }

        double ism4.IIsmCircularArc2D.StartAngle
        {
            get
            {
                return StartAngle;
            }
        }

        double ism4.IIsmCircularArc2D.SweepAngle
        {
            get
            {
                return SweepAngle;
            }
        }
        #endregion

        #region ism5.IIsmCircularArc2D Members
        ism5.IIsmPoint2D ism5.IIsmCircularArc2D.Center
        {
            get
            {
                return Center;
            }
        }

        ism5.IIsmCircularArc2D ism5.IIsmCircularArc2D.MirroredAboutYAxis()
        {
            return MirroredAboutYAxis();
        }

        ism5.IIsmCircularArc2D ism5.IIsmCircularArc2D.Offset(ism5.IIsmPoint2D distance)
        {
            // Same conversion as the ism3 Offset.
            return Offset(SC.Cast(distance));
        }

        double ism5.IIsmCircularArc2D.Radius
        {
            get
            {
                return Radius;
            }
        }

        ism5.IIsmCircularArc2D ism5.IIsmCircularArc2D.Rotated(double angle)
        {
            return Rotated(angle);
        }

        ism5.IIsmCircularArc2D ism5.IIsmCircularArc2D.RotatedAbout(ism5.IIsmPoint2D center, double angle)
        {
            // Same conversion as the ism3 RotatedAbout.
            return RotatedAbout(SC.Cast(center), angle);
        }

        double ism5.IIsmCircularArc2D.StartAngle
        {
            get
            {
                return StartAngle;
            }
        }

        double ism5.IIsmCircularArc2D.SweepAngle
        {
            get
            {
                return SweepAngle;
            }
        }
        #endregion
    }
}

/*
 * Models a planar elliptical arc in 3D and implements the generic curve operations of IsmCurve3D
 * for it. The arc is stored as a center, two radii, an orthonormal r/s/t frame, a start angle and
 * a sweep angle. The constructor validates its inputs and rebuilds the frame so the axes are
 * exactly orthogonal. It then caches a library DEllipse3d built from the finished fields, which
 * Length, Ratio, ClosestPoint and AngleFromPoint query, while point and tangent evaluation use the
 * closed-form formulas in PointFromAngle and DirectionFromAngle. Offset, scale, reverse, mirror
 * and coordinate-change operations each build a new instance through the constructor, so every
 * result is revalidated and gets its own cache.
 */
using System;
using System.Xml;
using System.Globalization;
using System.Xml.Serialization;
using System.Text;
using Bentley.Geometry;
using Bentley.Geometry.Common;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// Immutable elliptical arc: all fields are written only in the constructor. The point at
    /// parameter angle θ is center + RAxisRadius·cos(θ)·RAxis + SAxisRadius·sin(θ)·SAxis, for θ
    /// running from StartAngle to StartAngle + SweepAngle; a negative sweep runs the arc from r
    /// toward −s.
    /// </summary>
    public class IsmEllipticalArc3D : IsmCurve3D, Bentley.Structural.Ism.Api_4_0.IIsmEllipticalArc3D, Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc3D
    {
        #region Member variables.

        /// <summary>
        /// Center of the full ellipse, which is not a point on the arc itself.
        /// </summary>
        IsmPoint3D m_center;

        /// <summary>
        /// Semi-axis length along m_rAxis; the constructor rejects zero or negative values, so it
        /// is always positive.
        /// </summary>
        double m_rAxisRadius;
        /// <summary>
        /// Semi-axis length along m_sAxis, with the same positivity rule as the r radius.
        /// </summary>
        double m_sAxisRadius;

        /// <summary>
        /// Unit direction where the parameter angle is zero. The constructor recomputes it as s ×
        /// t, so it is exactly perpendicular to the t axis even when the caller's r axis was only
        /// loosely perpendicular.
        /// </summary>
        IsmPoint3D m_rAxis;
        /// <summary>
        /// Unit direction at parameter angle π/2, always derived as t × r and never read from input
        /// or XML.
        /// </summary>
        IsmPoint3D m_sAxis;
        /// <summary>
        /// Unit normal of the arc's plane; with r × s = t the frame is right-handed, so a positive
        /// sweep turns counter-clockwise when viewed from the tip of t.
        /// </summary>
        IsmPoint3D m_tAxis;

        /// <summary>
        /// Start parameter angle in radians, stored after passing through IsmMath.NormalizeAngle.
        /// </summary>
        double m_startAngle;

        /// <summary>
        /// Signed sweep in radians, kept within [−2π, 2π] by the constructor; its sign sets the
        /// direction of travel and of the tangents from DirectionFromAngle.
        /// </summary>
        double m_sweepAngle;

        /// <summary>
        /// Library ellipse built once from the finished fields, so the length and projection
        /// queries need not rebuild it on each call.
        /// </summary>
        DEllipse3d m_cachedEllipse3d;

        #endregion

        #region Constructor and static creator.

        /// <summary>
        /// Validates the inputs, builds the orthonormal frame and then the cache. rAxis and tAxis
        /// may have any nonzero length because both are normalized.
        /// </summary>
        public IsmEllipticalArc3D(IsmPoint3D center, double rAxisRadius, double sAxisRadius, IsmPoint3D rAxis, IsmPoint3D tAxis,
            double startAngle, double sweepAngle)
        {
            // A sweep of exactly ±2π passes, which is how a full ellipse is represented.
            if (Math.Abs(sweepAngle) > (2.0 * Math.PI))
            {
                IsmExceptionHelper.ThrowArgumentInvalid("sweepAngle", "The angle must be between -2PI and 2PI (inclusive).");
            }

            if (rAxisRadius <= 0.0)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("rAxisRadius", "The radius must be positive.");
            }

            if (sAxisRadius <= 0.0)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("sAxisRadius", "The radius must be positive.");
            }

            // The check is loose, so the r axis is rebuilt below to remove any small leftover
            // tilt.
            if( !rAxis.IsPerpendicular(tAxis, IsmTolerances.LooseVectorTolerance) )
            {
                IsmExceptionHelper.ThrowArgumentInvalid("rAxis and tAxis", "The rAxis and tAxis must be perpendicular.");
            }

            m_center = center;

            m_rAxisRadius = rAxisRadius;
            m_sAxisRadius = sAxisRadius;

            m_rAxis = rAxis.UnitVector();
            m_tAxis = tAxis.UnitVector();

            // s = t × r. With unit r and t that are nearly perpendicular, the length is close to
            // 1, and it is normalized anyway.
            m_sAxis = m_tAxis.CrossProduct(m_rAxis);
            m_sAxis = m_sAxis.UnitVector();

            // Recomputing r = s × t makes r exactly perpendicular to t. It stays unit length
            // because s and t are unit vectors at right angles.
            m_rAxis = m_sAxis.CrossProduct(m_tAxis);

            m_startAngle = IsmMath.NormalizeAngle(startAngle);

            m_sweepAngle = sweepAngle;

            // Must remain the last step: GetEllipticArc reads the fields through the properties,
            // so building the cache earlier would use unset values.
            m_cachedEllipse3d = Curve.AsDEllipse3d(GetEllipticArc());
        }

        /// <summary>
        /// Reads the layout written by ToXml. The attributes are parsed before ReadStartElement
        /// because they are only reachable while the reader sits on the start element. The child
        /// points must come in the order center, r axis, t axis. A missing attribute reaches
        /// Double.Parse as null and throws.
        /// </summary>
        public new static IsmEllipticalArc3D New(XmlReader reader)
        {
            IsmGeometric.CheckAtElementType(reader, "EllipticalArc3D");

            double rAxisRadius = Double.Parse(reader["radiusA"], CultureInfo.InvariantCulture);
            double sAxisRadius = Double.Parse(reader["radiusB"], CultureInfo.InvariantCulture);

            double startAngle = Double.Parse(reader["start"], CultureInfo.InvariantCulture);
            double sweepAngle = Double.Parse(reader["sweep"], CultureInfo.InvariantCulture);

            reader.ReadStartElement();

            // Each IsmPoint3D.New call consumes one child element, so this order must match the
            // order in ToXml.
            IsmPoint3D center = IsmPoint3D.New(reader);
            IsmPoint3D rAxis = IsmPoint3D.New(reader);
            IsmPoint3D tAxis = IsmPoint3D.New(reader);

            reader.ReadEndElement();

            // The constructor validates the parsed values, so malformed data such as a zero radius
            // or a sweep beyond 2π is rejected here.
            return new IsmEllipticalArc3D(center, rAxisRadius, sAxisRadius, rAxis, tAxis, startAngle, sweepAngle);
        }

        #endregion

        #region Members functions.

        /// <summary>
        /// Converts a library elliptic arc. The placement's unscaled in-plane x and y vectors
        /// become the r and s axes, and their cross product r × s becomes the t axis. The
        /// constructor then discards this s and rebuilds it from t and r.
        /// </summary>
        public static IsmEllipticalArc3D New(Bentley.Geometry.Common.IEllipticArc ellipticalArc)
        {
            IPlacement placement;
            double rAxisRadius;
            double sAxisRadius;
            Angle startAngle;
            Angle sweepAngle;

            ellipticalArc.GetEllipticArc(out placement, out rAxisRadius, out sAxisRadius, out startAngle, out sweepAngle);

            DPoint3d center;
            DVector3d rAxis;
            DVector3d sAxis;
            // Scale factors of 1 return the placement's direction vectors unscaled; the radii
            // already carry the sizes.
            placement.GetScaledXYVectors(1, 1, out center, out rAxis, out sAxis);

            IsmPoint3D ismCenter = new IsmPoint3D(center);
            IsmPoint3D ismRAxis = new IsmPoint3D(rAxis);
            IsmPoint3D ismSAxis = new IsmPoint3D(sAxis);
            IsmPoint3D ismTAxis = ismRAxis.CrossProduct(ismSAxis);

            // Normalized here and again in the constructor.
            double ismStartAngle = IsmMath.NormalizeAngle(startAngle.Radians);

            return new IsmEllipticalArc3D(ismCenter, rAxisRadius, sAxisRadius, ismRAxis, ismTAxis, ismStartAngle, sweepAngle.Radians);
        }

        #endregion

        #region Implementations of abstract methods.

        /// <summary>
        /// Builds a new library arc on every call instead of returning the cached ellipse, so
        /// tagging it does not touch this object's cache.
        /// </summary>
        public override IGeometry CommonGeometry()
        {
            IGeometry common = GetEllipticArc();

            IsmGeometryHelper.AddIsmGeometryTag(common, "IsmEllipticalArc3D");

            return common;
        }

        /// <summary>
        /// Writes radii and angles as attributes and center, r axis and t axis as child elements.
        /// The s axis is left out because the constructor derives it when reading.
        /// </summary>
        public override string ToXml(int significantFigures)
        {
            // The precision is clamped to 1..16 for the "G" format, so 20 gives "G16" and 0 gives
            // "G1". The child points below receive the unclamped value.
            int sigFig = Math.Max(1, Math.Min(16, significantFigures));
            string doubleFormat = "G" + sigFig.ToString(CultureInfo.InvariantCulture);

            StringBuilder xml = new StringBuilder();

            xml.Append("<EllipticalArc3D ");

            xml.Append(string.Format("radiusA=\"{0}\" ", RAxisRadius.ToString(doubleFormat, CultureInfo.InvariantCulture)));
            xml.Append(string.Format("radiusB=\"{0}\" ", SAxisRadius.ToString(doubleFormat, CultureInfo.InvariantCulture)));

            xml.Append(string.Format("start=\"{0}\" ", StartAngle.ToString(doubleFormat, CultureInfo.InvariantCulture)));
            xml.Append(string.Format("sweep=\"{0}\" ", SweepAngle.ToString(doubleFormat, CultureInfo.InvariantCulture)));

            xml.Append(">");

            xml.Append(m_center.ToXml(significantFigures));
            xml.Append(m_rAxis.ToXml(significantFigures));
            xml.Append(m_tAxis.ToXml(significantFigures));

            xml.Append("</EllipticalArc3D>");

            return xml.ToString();
        }

        /// <summary>
        /// Fills rootNode with four labeled numeric children followed by the three point subtrees.
        /// </summary>
        public override void GetPropertyObjectTreeViewContent(XmlDocument xmlDoc, XmlElement rootNode, int significantFigures, string nameOverride, string userUnit)
        {
            int sigFig = Math.Max(1, Math.Min(16, significantFigures));
            string doubleFormat = "G" + sigFig.ToString(CultureInfo.InvariantCulture);

            XmlElement topNode = rootNode;
            XmlAttribute textAttr = xmlDoc.CreateAttribute("displayLabel");
            textAttr.Value = IsmGeometric.FormatTreeViewContentNodeDisplayLabel(nameOverride, "EllipticalArc3D");
            topNode.Attributes.Append(textAttr);

            string[] lbl = new string[] { "Radius A", "Radius B", "Start Angle", "Sweep Angle" };
            double[] values = new double[] { RAxisRadius, SAxisRadius, StartAngle, SweepAngle };

            // Only the two radii carry the user's length unit; the angles are unitless radians.
            bool[] isUserDefinedUnit = new bool[] { true, true, false, false };

            for (int i = 0; i < 4; i++)
            {
                string value = values[i].ToString(doubleFormat, CultureInfo.InvariantCulture);
                // With a unit such as "m", a radius of 2.5 appears as "2.5 m". A null or empty
                // unit leaves the text bare.
                if ((isUserDefinedUnit[i]) && (!string.IsNullOrEmpty(userUnit)))
                {
                    value = value + " " + userUnit;
                }

                XmlElement child = xmlDoc.CreateElement("double");
                XmlAttribute attribute = xmlDoc.CreateAttribute("displayLabel");
                attribute.Value = lbl[i];
                child.Attributes.Append(attribute);
                XmlText text = xmlDoc.CreateTextNode(value);
                child.AppendChild(text);

                topNode.AppendChild(child);
            }

            XmlElement center = xmlDoc.CreateElement("IsmPoint3D");
            XmlElement rAxis = xmlDoc.CreateElement("IsmPoint3D");
            XmlElement tAxis = xmlDoc.CreateElement("IsmPoint3D");

            m_center.GetPropertyObjectTreeViewContent(xmlDoc, center, significantFigures, "Center", userUnit);
            // The axes are unit direction vectors, so no length unit is passed for them.
            m_rAxis.GetPropertyObjectTreeViewContent(xmlDoc, rAxis, significantFigures, "R Axis", null);
            m_tAxis.GetPropertyObjectTreeViewContent(xmlDoc, tAxis, significantFigures, "T Axis", null);

            topNode.AppendChild(center);
            topNode.AppendChild(rAxis);
            topNode.AppendChild(tAxis);
        }

        public override string UserString(int significantFigures)
        {
            return IsmGeometryParser.ToUserString(this, significantFigures);
        }

        public override Bentley.Structural.Ism.Api_5_0.IsmCurve3DType CurveType
        {
            get { return Bentley.Structural.Ism.Api_5_0.IsmCurve3DType.EllipticalArc; }
        }

        public override double Length
        {
            // Taken from the cached library ellipse rather than computed in closed form; the
            // elliptic perimeter has no elementary formula.
            get { return m_cachedEllipse3d.ArcLength(); }
        }

        /// <summary>
        /// Evaluated at StartAngle + SweepAngle. That angle may lie outside the normalized range,
        /// which is harmless because cos and sin are periodic.
        /// </summary>
        public override IsmPoint3D EndPoint
        {
            get { return PointFromAngle(StartAngle + SweepAngle); }
        }

        public override IsmPoint3D EndDirection
        {
            get { return DirectionFromAngle(StartAngle + SweepAngle); }
        }

        public override IsmPoint3D StartPoint
        {
            get { return PointFromAngle(StartAngle); }
        }

        public override IsmPoint3D StartDirection
        {
            get { return DirectionFromAngle(StartAngle); }
        }

        /// <summary>
        /// The ratio is not clamped, so a distance beyond Length gives a point past the arc's end.
        /// </summary>
        public override IsmPoint3D PointAlongLength(double distance)
        {
            // Approximation: the length ratio is applied to the sweep angle instead of evaluating the elliptic integral.
            double ratio = distance / Length;
            return PointAlongRatio(ratio);
        }

        public override IsmPoint3D DirectionAlongLength(double distance)
        {
            // Approximation: the length ratio is applied to the sweep angle instead of evaluating the elliptic integral.
            double ratio = distance / Length;
            return DirectionAlongRatio(ratio);
        }

        /// <summary>
        /// Interpolates the parameter angle linearly. With start 0 and sweep π, a ratio of 0.5
        /// gives angle π/2, which is center + SAxisRadius·SAxis. The result is not the midpoint by
        /// length unless the radii are equal.
        /// </summary>
        public override IsmPoint3D PointAlongRatio(double ratio)
        {
            double angle = StartAngle + SweepAngle * ratio;
            return PointFromAngle(angle);
        }

        public override IsmPoint3D DirectionAlongRatio(double ratio)
        {
            double angle = StartAngle + SweepAngle * ratio;
            return DirectionFromAngle(angle);
        }

        /// <summary>
        /// An arc has a single region, which is never linear. The base check rejects bad indices
        /// first.
        /// </summary>
        public override bool IsRegionLinear(int index)
        {
            ValidateRegionIndex(index);

            return false;
        }

        /// <summary>
        /// The arc is its own only region.
        /// </summary>
        public override IsmCurve3D Region(int index)
        {
            if (index != 0)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("index", "Index must be zero for a elliptical arc.");
            }

            return this;
        }

        /// <summary>
        /// Delegates to the cached ellipse, so the returned fraction follows the library's
        /// parameterization along the sweep.
        /// </summary>
        public override double Ratio(IsmPoint3D point)
        {
            DPoint3d xyz = point.ToDPoint3d();
            double fraction = m_cachedEllipse3d.FractionAtPoint(ref xyz);

            return fraction;
        }

        /// <summary>
        /// The cached ellipse gives the nearest fraction. When that fraction falls outside [0, 1],
        /// the nearest arc endpoint is returned instead of the off-arc foot point.
        /// </summary>
        public override IsmPoint3D ClosestPoint(IsmPoint3D point)
        {
            double fraction;
            DPoint3d closestPoint;

            DPoint3d xyz = point.ToDPoint3d();
            m_cachedEllipse3d.ClosestFractionAndPoint(ref xyz, true, out fraction, out closestPoint);

            if (fraction < 0.0)
            {
                return StartPoint;
            }

            if (fraction > 1.0)
            {
                return EndPoint;
            }

            return new IsmPoint3D(closestPoint);
        }

        /// <summary>
        /// Only the two endpoints act as control points, matching ControlPoint and
        /// ToControlPointPolyline.
        /// </summary>
        public override int ControlPointCount
        {
            get { return 2; }
        }

        public override IsmPoint3D ControlPoint(int index)
        {
            if (index == 0)
            {
                return StartPoint;
            }
            else if (index == 1)
            {
                return EndPoint;
            }
            else
            {
                // Indices other than 0 and 1 throw here.
                IsmExceptionHelper.ThrowArgumentInvalid("index", "Index must be 0 or 1.");
            }

            // Will never get here
            return null;
        }

        public override IsmPolyline3D ToControlPointPolyline()
        {
            return new IsmPolyline3D(new IsmPoint3D[] { StartPoint, EndPoint }, IsmPolylineCreationFlags.None);
        }

        /// <summary>
        /// An exact sweep of 2π counts as closed without a point check; that shortcut is only for
        /// positive 2π.
        /// </summary>
        public override bool IsClosed(double proportionalTolerance, double absoluteTolerance)
        {
            double sweepAngle = SweepAngle;
            if (sweepAngle == (2.0 * Math.PI))
            {
                return true;
            }

            // A tolerance of π/10 radians (18°) on how far |sweep| may sit from a full turn.
            double tolerance = Math.PI / 10.0;

            // If the sweep angle is close enough to 2PI we consider it to be enclosed.
            if ((Math.Abs(Math.Abs(sweepAngle) - (2.0 * Math.PI)) < tolerance) && StartPoint.Equals(EndPoint, proportionalTolerance, absoluteTolerance))
            {
                return true;
            }

            return false;
        }

        public override bool IsPrimitive
        {
            get { return true; }
        }

        /// <summary>
        /// The requested start control point is never used. The arc is returned unchanged when
        /// |sweep| is at least the threshold below, and the method throws otherwise.
        /// </summary>
        public override IsmCurve3D ShiftedToNewStartPoint(int startControlPoint)
        {
            if (Math.Abs(SweepAngle) < 6.2517693806436885)
            {
                IsmExceptionHelper.ThrowInternalError("IsmEllipticalArc3D.ShiftedToNewStartPoint - cannot shift unclosed curve.");
            }

            return this;
        }

        /// <summary>
        /// Refines the segment count by doubling. Each pass measures the largest gap between a
        /// chord midpoint of the coarser polyline and the matching vertex of a polyline with twice
        /// as many segments, which lies at the chord's mid-angle.
        /// </summary>
        public override IsmPolyline3D ToPolyline(double maxError)
        {
            if (maxError <= 0.0)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("maxError", "MaxError must be greater than zero.");
            }

            // Try out a conservative estimate of number of compartments.
            int divide = (int)(Math.Abs(SweepAngle) / Math.PI * 32);
            divide = Math.Max((int)Math.Ceiling(divide / 2.0) * 2, 2);

            IsmPolyline3D polyline1 = null;

            // Keep doubling number of compartments until specified accuracy is reached.
            while (true)
            {
                // Only the first pass builds the coarse polyline; later passes reuse the previous
                // fine one, so each pass generates only one new polyline.
                if (polyline1 == null)
                {
                    polyline1 = GeneratePolyline(divide);
                }

                double maxDist = 0;

                int divide2 = divide * 2;
                IsmPolyline3D polyline2 = GeneratePolyline(divide2);

                for (int i = 0; i < divide; i++)
                {
                    IsmPoint3D mid = polyline1.Point(i).Plus(polyline1.Point(i + 1)).Times(0.5);
                    // Vertex 2i+1 of the doubled polyline lies at the parameter midway between
                    // vertices i and i+1 of the coarse one.
                    IsmPoint3D pt = polyline2.Point(i * 2 + 1);

                    double dist = mid.Distance(pt);
                    if (dist > maxDist)
                    {
                        maxDist = dist;
                    }
                }

                // The coarse polyline is returned once it passes, so the result has `divide`
                // segments, not `divide2`.
                if (maxDist < maxError)
                {
                    break;
                }
                else
                {
                    divide = divide2;
                    polyline1 = polyline2;

                    // Starting from 16, the count goes 32, 64 up to 1024; a 1024-segment candidate
                    // that still fails makes the count 2048, and the method throws.
                    if (divide > 1024)
                    {
                        IsmExceptionHelper.Throw(string.Format("Elliptical arc linear approximation could not reach requested precision with maximum allowed segments ({0}).", 1024));
                    }
                }
            }

            return polyline1;
        }

        /// <summary>
        /// The arc is already a primitive, so the chain holds just this curve.
        /// </summary>
        public override IsmCurveChain3D ToPrimitiveChain()
        {
            return new IsmCurveChain3D(new IsmCurve3D[] { this });
        }

        /// <summary>
        /// Only another IsmEllipticalArc3D can be equal. The arcs are compared through five sampled
        /// points each (four segments), so arcs that match at those samples compare equal.
        /// </summary>
        public override bool Equals(IsmCurve3D other, double proportionalTolerance, double absoluteTolerance)
        {
            IsmEllipticalArc3D otherEllipticalArc3D = other as Bentley.Structural.Ism.ApiImp.IsmEllipticalArc3D;
            if (otherEllipticalArc3D == null)
            {
                return false;
            }

            IsmPolyline3D polyline1 = GeneratePolyline(4);
            IsmPolyline3D polyline2 = otherEllipticalArc3D.GeneratePolyline(4);

            return polyline1.Equals(polyline2, proportionalTolerance, absoluteTolerance);
        }

        public override bool AxesToleranceEquals(IsmCurve3D other, IsmAxesOrientation3D axes, double rAxisTolerance, double sAxisTolerance, double tAxisTolerance)
        {
            IsmEllipticalArc3D otherEllipticalArc3D = other as Bentley.Structural.Ism.ApiImp.IsmEllipticalArc3D;
            if (otherEllipticalArc3D == null)
            {
                return false;
            }

            // Sixteen segments give a denser sampling for the per-axis tolerance comparison.
            IsmPolyline3D polyline1 = GeneratePolyline(16);
            IsmPolyline3D polyline2 = otherEllipticalArc3D.GeneratePolyline(16);

            return polyline1.AxesToleranceEquals(polyline2, axes, rAxisTolerance, sAxisTolerance, tAxisTolerance);
        }

        public override bool TransformedAxesToleranceEquals(IsmCurve3D other, IsmAxesOrientation3D axes, double rAxisTolerance, double sAxisTolerance, double tAxisTolerance)
        {
            IsmEllipticalArc3D otherEllipticalArc3D = other as Bentley.Structural.Ism.ApiImp.IsmEllipticalArc3D;
            if (otherEllipticalArc3D == null)
            {
                return false;
            }

            IsmPolyline3D polyline1 = GeneratePolyline(16);
            IsmPolyline3D polyline2 = otherEllipticalArc3D.GeneratePolyline(16);

            // The orientation is adjusted to relate the arc's exact start tangent to the start
            // direction of its sampled polyline before the polylines are compared.
            IsmAxesOrientation3D orientation = axes.ParallelAxesTransform(StartDirection, polyline1.StartDirection);

            return polyline1.TransformedAxesToleranceEquals(polyline2, orientation, rAxisTolerance, sAxisTolerance, tAxisTolerance);
            }

        /// <summary>
        /// Mirroring is a reflection, so the constructor's rebuilt s = t′ × r′ equals the negated
        /// mirror of the old s. Negating both angles compensates because cos(−θ) = cos θ and
        /// sin(−θ)·(−s) = sin θ·s, so every mirrored point lands where it should.
        /// </summary>
        public override IsmCurve3D MirroredAboutXYPlane()
        {
            IsmPoint3D center = Center.MirroredAboutXYPlane();
            IsmPoint3D rAxis = RAxis.MirroredAboutXYPlane();
            IsmPoint3D tAxis = TAxis.MirroredAboutXYPlane();

            return new IsmEllipticalArc3D(center, RAxisRadius, SAxisRadius, rAxis, tAxis, -StartAngle, -SweepAngle);
        }

        /// <summary>
        /// Uses the same angle negation as the XY mirror, for the same reflection reason.
        /// </summary>
        public override IsmCurve3D MirroredAboutZXPlane()
        {
            IsmPoint3D center = Center.MirroredAboutZXPlane();
            IsmPoint3D rAxis = RAxis.MirroredAboutZXPlane();
            IsmPoint3D tAxis = TAxis.MirroredAboutZXPlane();

            return new IsmEllipticalArc3D(center, RAxisRadius, SAxisRadius, rAxis, tAxis, -StartAngle, -SweepAngle);
        }

        /// <summary>
        /// Uses the same angle negation as the other two mirrors.
        /// </summary>
        public override IsmCurve3D MirroredAboutYZPlane()
        {
            IsmPoint3D center = Center.MirroredAboutYZPlane();
            IsmPoint3D rAxis = RAxis.MirroredAboutYZPlane();
            IsmPoint3D tAxis = TAxis.MirroredAboutYZPlane();

            return new IsmEllipticalArc3D(center, RAxisRadius, SAxisRadius, rAxis, tAxis, -StartAngle, -SweepAngle);
        }

        /// <summary>
        /// The result is a 2D arc only when the t axis is parallel to Z, that is when the arc lies
        /// in a plane parallel to XY. Otherwise the method throws.
        /// </summary>
        public override IsmCurve2D FlattenedToXYPlane()
        {
            IsmPoint2D center = Center.FlattenedToXYPlane();
            IsmPoint2D rAxis = RAxis.FlattenedToXYPlane();
            IsmPoint2D tAxis = TAxis.FlattenedToXYPlane();

            double sweepAngle = SweepAngle;
            double startAngle = StartAngle;

            // If there is any component of the T-Axis that is now along the Z-Axis we cannot flatten.
            if (tAxis.Magnitude() > IsmTolerances.VectorTolerance)
            {
                IsmExceptionHelper.ThrowInvalidOperation("Cannot flatten elliptical arc.");
            }

            // If the original T-Axis was in the -Z direction we need to flip the sweep angle so
            // the arc goes the same way.
            if (TAxis.Z < 0.0)
            {
                sweepAngle = -sweepAngle;
                startAngle = -startAngle;
            }

            // We need to take into account the original rotation of the R-Axis vector around the Z-Axis when we flatten.
            double rAxisAngle = rAxis.Angle();
            startAngle = IsmMath.NormalizeAngle(rAxisAngle + startAngle);

            return new IsmEllipticalArc2D(center, RAxisRadius, SAxisRadius, startAngle, sweepAngle);
        }

        /// <summary>
        /// Like FlattenedToXYPlane, but the arc must lie parallel to the ZX plane, so the t axis
        /// must be along Y.
        /// </summary>
        public override IsmCurve2D FlattenedToZXPlane()
        {
            IsmPoint2D center = Center.FlattenedToZXPlane();
            IsmPoint2D rAxis = RAxis.FlattenedToZXPlane();
            IsmPoint2D tAxis = TAxis.FlattenedToZXPlane();

            double sweepAngle = SweepAngle;
            double startAngle = StartAngle;

            // If there is any component of the T-Axis that is now in the ZX plane we cannot flatten.
            if (tAxis.Magnitude() > IsmTolerances.VectorTolerance)
            {
                IsmExceptionHelper.ThrowInvalidOperation("Cannot flatten elliptical arc.");
            }

            // If the original T-Axis was in the -Y direction we need to flip the sweep angle so
            // the arc goes the same way.
            if (TAxis.Y < 0.0)
            {
                sweepAngle = -sweepAngle;
                startAngle = -startAngle;
            }

            // We need to take into account the original rotation of the R-Axis vector within the plane when we flatten.
            double rAxisAngle = rAxis.Angle();
            startAngle = IsmMath.NormalizeAngle(rAxisAngle + startAngle);

            return new IsmEllipticalArc2D(center, RAxisRadius, SAxisRadius, startAngle, sweepAngle);
        }

        /// <summary>
        /// Like FlattenedToXYPlane, but the arc must lie parallel to the YZ plane, so the t axis
        /// must be along X.
        /// </summary>
        public override IsmCurve2D FlattenedToYZPlane()
        {
            IsmPoint2D center = Center.FlattenedToYZPlane();
            IsmPoint2D rAxis = RAxis.FlattenedToYZPlane();
            IsmPoint2D tAxis = TAxis.FlattenedToYZPlane();

            double sweepAngle = SweepAngle;
            double startAngle = StartAngle;

            // If there is any component of the T-Axis that is now in the YZ plane we cannot flatten.
            if (tAxis.Magnitude() > IsmTolerances.VectorTolerance)
            {
                IsmExceptionHelper.ThrowInvalidOperation("Cannot flatten elliptical arc.");
            }

            // If the original T-Axis was in the -X direction we need to flip the sweep angle so
            // the arc goes the same way.
            if (TAxis.X < 0.0)
            {
                sweepAngle = -sweepAngle;
                startAngle = -startAngle;
            }

            // We need to take into account the original rotation of the R-Axis vector within the plane when we flatten.
            double rAxisAngle = rAxis.Angle();
            startAngle = IsmMath.NormalizeAngle(rAxisAngle + startAngle);

            return new IsmEllipticalArc2D(center, RAxisRadius, SAxisRadius, startAngle, sweepAngle);
        }

        /// <summary>
        /// General form of the axis-plane flattenings. The arc's normal must be parallel to the
        /// plane's normal, so the t axis projects to nearly nothing in the plane.
        /// </summary>
        public override IsmCurve2D FlattenedToPlane(IsmPlane3D plane)
        {
            IsmPoint2D center = Center.FlattenedToPlane(plane);
            IsmPoint2D rAxis = RAxis.FlattenedToPlaneVector(plane);
            IsmPoint2D tAxis = TAxis.FlattenedToPlaneVector(plane);

            double sweepAngle = SweepAngle;
            double startAngle = StartAngle;

            // If there is any component of the T-Axis that now lies in the plane we cannot flatten.
            if (tAxis.Magnitude() > IsmTolerances.VectorTolerance)
            {
                IsmExceptionHelper.ThrowInvalidOperation("Cannot flatten elliptical arc.");
            }

            // If the original T-Axis pointed opposite to the plane normal we need to flip the sweep angle so
            // the arc goes the same way.
            if (TAxis.DotProduct(plane.Normal) < 0.0)
            {
                sweepAngle = -sweepAngle;
                startAngle = -startAngle;
            }

            // We need to take into account the original rotation of the R-Axis vector around the plane normal when we flatten.
            double rAxisAngle = rAxis.Angle();
            startAngle = IsmMath.NormalizeAngle(rAxisAngle + startAngle);

            return new IsmEllipticalArc2D(center, RAxisRadius, SAxisRadius, startAngle, sweepAngle);
        }

        /// <summary>
        /// Any exception from the exact flattening, such as a plane that is not parallel to the
        /// arc, falls back to flattening a default polyline approximation. The result may therefore
        /// be a polyline rather than an arc.
        /// </summary>
        public override IsmCurve2D FlattenedToPlaneNoThrow(IsmPlane3D plane)
        {
            try
            {
                return FlattenedToPlane(plane);
            }
            catch (Exception) 
            {
                IsmPolyline3D polyline = ToDefaultPolyline();
                return polyline.FlattenedToPlane(plane);
            }
        }

        /// <summary>
        /// Routes the base class's generic curve operations to the typed public methods below.
        /// </summary>
        protected override IsmCurve3D Offset_Curve(IsmPoint3D offset)
        {
            return Offset(offset);
        }

        protected override IsmCurve3D Reversed_Curve()
        {
            return Reversed();
        }

        protected override IsmCurve3D Scaled_Curve(double scaleFactor)
        {
            return Scaled(scaleFactor);
        }

        protected override IsmCurve3D InLocalCoordinates_Curve(IsmCoordinateSystem3D coordinateSystem)
        {
            return InLocalCoordinates(coordinateSystem);
        }

        protected override IsmCurve3D InGlobalCoordinates_Curve(IsmCoordinateSystem3D coordinateSystem)
        {
            return InGlobalCoordinates(coordinateSystem);
        }

        #endregion

        #region Public properties.

        public IsmPoint3D Center
        {
            get { return m_center; }
        }

        public double RAxisRadius
        {
            get { return m_rAxisRadius; }
        }

        public double SAxisRadius
        {
            get { return m_sAxisRadius; }
        }

        public IsmPoint3D RAxis
        {
            get { return m_rAxis; }
        }

        public IsmPoint3D SAxis
        {
            get { return m_sAxis; }
        }

        public IsmPoint3D TAxis
        {
            get { return m_tAxis; }
        }

        public double StartAngle
        {
            get { return m_startAngle; }
        }

        public double SweepAngle
        {
            get { return m_sweepAngle; }
        }

        #endregion

        #region Public methods.

        /// <summary>
        /// Translates only the center; the axes and angles are directions and parameters, which a
        /// translation does not change.
        /// </summary>
        public IsmEllipticalArc3D Offset(IsmPoint3D offset)
        {
            return new IsmEllipticalArc3D(Center.Offset(offset), RAxisRadius, SAxisRadius, RAxis, TAxis, StartAngle, SweepAngle);
        }

        /// <summary>
        /// Scales the center position and both radii. A zero or negative factor produces a
        /// non-positive radius, which the constructor rejects.
        /// </summary>
        public IsmEllipticalArc3D Scaled(double scaleFactor)
        {
            return new IsmEllipticalArc3D(Center.Scaled(scaleFactor), RAxisRadius * scaleFactor, SAxisRadius * scaleFactor, RAxis, TAxis, StartAngle, SweepAngle);
        }

        /// <summary>
        /// Runs the same points the other way: it starts where this arc ends and sweeps back. Start
        /// 1.5π with sweep π gives start 2.5π, wrapped to 0.5π, with sweep −π.
        /// </summary>
        public IsmEllipticalArc3D Reversed()
        {
            double twoPI = 2 * Math.PI;

            double startAngle = StartAngle + SweepAngle;
            double sweepAngle = -SweepAngle;

            // A single wrap in each direction is enough here; the constructor normalizes the angle
            // again anyway.
            if (startAngle > twoPI)
            {
                startAngle -= twoPI;
            }

            if (startAngle < 0)
            {
                startAngle += twoPI;
            }

            return new IsmEllipticalArc3D(Center, RAxisRadius, SAxisRadius, RAxis, TAxis, startAngle, sweepAngle);
        }

        /// <summary>
        /// The center maps as a point and the axes as vectors, without translation. The angles are
        /// measured in the arc's own frame, so they carry over unchanged.
        /// </summary>
        public IsmEllipticalArc3D InLocalCoordinates(IsmCoordinateSystem3D coordinateSystem)
        {
            IsmPoint3D center = coordinateSystem.ToLocalCoordinates(Center);
            IsmPoint3D rAxis = coordinateSystem.ToLocalVector(RAxis);
            IsmPoint3D tAxis = coordinateSystem.ToLocalVector(TAxis);

            return new IsmEllipticalArc3D(center, RAxisRadius, SAxisRadius, rAxis, tAxis, StartAngle, SweepAngle);
        }

        public IsmEllipticalArc3D InGlobalCoordinates(IsmCoordinateSystem3D coordinateSystem)
        {
            IsmPoint3D center = coordinateSystem.ToGlobalCoordinates(Center);
            IsmPoint3D rAxis = coordinateSystem.ToGlobalVector(RAxis);
            IsmPoint3D tAxis = coordinateSystem.ToGlobalVector(TAxis);

            return new IsmEllipticalArc3D(center, RAxisRadius, SAxisRadius, rAxis, tAxis, StartAngle, SweepAngle);
        }

        /// <summary>
        /// Builds the library arc on a placement made from the center, the t axis and the r axis.
        /// The constructor calls this last to fill the cache.
        /// </summary>
        EllipticArc GetEllipticArc()
        {
            PlacementZX placement = new PlacementZX(Center.ToDPoint3d(), TAxis.ToDVector3d(), RAxis.ToDVector3d());
            return new EllipticArc(placement, RAxisRadius, SAxisRadius, Angle.FromRadians(StartAngle), Angle.FromRadians(SweepAngle));
        }

        /// <summary>
        /// Closed-form parametric point. Angle 0 gives center + RAxisRadius·RAxis, and π/2 gives
        /// center + SAxisRadius·SAxis; any angle is accepted, including values outside the sweep.
        /// </summary>
        public IsmPoint3D PointFromAngle(double angle)
        {
            double rLength = m_rAxisRadius * Math.Cos(angle);
            double sLength = m_sAxisRadius * Math.Sin(angle);

            double x = m_center.X + (RAxis.X * rLength) + (SAxis.X * sLength);
            double y = m_center.Y + (RAxis.Y * rLength) + (SAxis.Y * sLength);
            double z = m_center.Z + (RAxis.Z * rLength) + (SAxis.Z * sLength);

            return new IsmPoint3D(x, y, z);
        }

        /// <summary>
        /// Converts the point to a fraction on the cached ellipse, then asks the ellipse for the
        /// parameter angle at that fraction.
        /// </summary>
        public double AngleFromPoint(IsmPoint3D point)
        {
            DPoint3d xyz = point.ToDPoint3d();
            return m_cachedEllipse3d.AngleAtFraction(m_cachedEllipse3d.FractionAtPoint(ref xyz)).Radians;
        }

        /// <summary>
        /// Returns the unit tangent for the travel direction. The derivative of PointFromAngle,
        /// −Ra·sinθ·r + Rb·cosθ·s, is written through θ + π/2 because cos(θ + π/2) = −sinθ and
        /// sin(θ + π/2) = cosθ. With θ = 0 and a positive sweep the result is SAxis.
        /// </summary>
        public IsmPoint3D DirectionFromAngle(double angle)
        {
            // The sign of the sweep flips the tangent for arcs that run clockwise about t, so
            // directions follow the arc's traversal.
            double xParm = Math.Sign(SweepAngle);

            // Note: this calculation is a correct derivative of the PointFromAngle()
            // so may not look exactly as you would expect from intuition.
            double thetaP = angle + (Math.PI / 2.0);
            double rLength = xParm * m_rAxisRadius * Math.Cos(thetaP);
            double sLength = xParm * m_sAxisRadius * Math.Sin(thetaP);

            double x = (RAxis.X * rLength) + (SAxis.X * sLength);
            double y = (RAxis.Y * rLength) + (SAxis.Y * sLength);
            double z = (RAxis.Z * rLength) + (SAxis.Z * sLength);

            return new IsmPoint3D(x, y, z).UnitVector();
        }

        /// <summary>
        /// Samples divisions + 1 vertices evenly in parameter angle, not in arc length; divisions
        /// is expected to be at least 1. With 4 divisions the vertices sit at fractions 0, 0.25,
        /// 0.5, 0.75 and 1 of the sweep.
        /// </summary>
        public IsmPolyline3D GeneratePolyline(int divisions)
        {
            int count = divisions + 1;
            IsmPoint3D[] vertices = new IsmPoint3D[count];

            for (int i = 0; i < count; i++)
            {
                double fraction = (double)i / (double)divisions;
                double angle = StartAngle + (fraction * SweepAngle);
                vertices[i] = PointFromAngle(angle);
            }

            // fix up the ends in case of rounding, especially an arc that sweeps all the way around.

            if (SweepAngle == (2.0 * Math.PI))
            {
                // Copies the first vertex into the last for an exact 2π sweep, so the polyline
                // closes exactly despite rounding in cos and sin.
                vertices[count - 1] = vertices[0];
            }

            return new IsmPolyline3D(vertices, IsmPolylineCreationFlags.None);
        }

        #endregion

        #region IIsmEllipticalArc3D Members

        /// <summary>
        /// Each explicit member for the 4.0 interface forwards to the public member of the same
        /// name, so both API versions share one behavior.
        /// </summary>
        Bentley.Structural.Ism.Api_4_0.IIsmPoint3D Bentley.Structural.Ism.Api_4_0.IIsmEllipticalArc3D.Center
        {
            get { return this.Center; }
        }

        Bentley.Structural.Ism.Api_4_0.IIsmEllipticalArc3D Bentley.Structural.Ism.Api_4_0.IIsmEllipticalArc3D.InLocalCoordinates(Bentley.Structural.Ism.Api_4_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InLocalCoordinates(SC.Cast(coordinateSystem));
        }

        Bentley.Structural.Ism.Api_4_0.IIsmEllipticalArc3D Bentley.Structural.Ism.Api_4_0.IIsmEllipticalArc3D.InGlobalCoordinates(Bentley.Structural.Ism.Api_4_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InGlobalCoordinates(SC.Cast(coordinateSystem));
        }

        Bentley.Structural.Ism.Api_4_0.IIsmEllipticalArc3D Bentley.Structural.Ism.Api_4_0.IIsmEllipticalArc3D.Offset(Bentley.Structural.Ism.Api_4_0.IIsmPoint3D distance)
        {
            return this.Offset(SC.Cast(distance));
        }

        double Bentley.Structural.Ism.Api_4_0.IIsmEllipticalArc3D.RAxisRadius
        {
            get { return RAxisRadius; }
        }

        double Bentley.Structural.Ism.Api_4_0.IIsmEllipticalArc3D.SAxisRadius
        {
            get { return SAxisRadius; }
        }

        Bentley.Structural.Ism.Api_4_0.IIsmPoint3D Bentley.Structural.Ism.Api_4_0.IIsmEllipticalArc3D.RAxis
        {
            get { return RAxis; }
        }

        Bentley.Structural.Ism.Api_4_0.IIsmPoint3D Bentley.Structural.Ism.Api_4_0.IIsmEllipticalArc3D.SAxis
        {
            get { return SAxis; }
        }

        Bentley.Structural.Ism.Api_4_0.IIsmPoint3D Bentley.Structural.Ism.Api_4_0.IIsmEllipticalArc3D.TAxis
        {
            get { return TAxis; }
        }

        Bentley.Structural.Ism.Api_4_0.IIsmEllipticalArc3D Bentley.Structural.Ism.Api_4_0.IIsmEllipticalArc3D.Reversed()
        {
            return Reversed();
        }

        Bentley.Structural.Ism.Api_4_0.IIsmEllipticalArc3D Bentley.Structural.Ism.Api_4_0.IIsmEllipticalArc3D.Scaled(double scaleFactor)
        {
            return Scaled(scaleFactor);
        }

        double Bentley.Structural.Ism.Api_4_0.IIsmEllipticalArc3D.StartAngle
        {
            get { return StartAngle; }
        }

        double Bentley.Structural.Ism.Api_4_0.IIsmEllipticalArc3D.SweepAngle
        {
            get { return SweepAngle; }
        }

        #endregion

        #region IIsmEllipticalArc3D Members

        /// <summary>
        /// The 5.0 interface members forward the same way as the 4.0 ones above.
        /// </summary>
        Bentley.Structural.Ism.Api_5_0.IIsmPoint3D Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc3D.Center
        {
            get { return this.Center; }
        }

        Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc3D Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc3D.InLocalCoordinates(Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InLocalCoordinates(SC.Cast(coordinateSystem));
        }

        Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc3D Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc3D.InGlobalCoordinates(Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InGlobalCoordinates(SC.Cast(coordinateSystem));
        }

        Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc3D Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc3D.Offset(Bentley.Structural.Ism.Api_5_0.IIsmPoint3D distance)
        {
            return this.Offset(SC.Cast(distance));
        }

        double Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc3D.RAxisRadius
        {
            get { return RAxisRadius; }
        }

        double Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc3D.SAxisRadius
        {
            get { return SAxisRadius; }
        }

        Bentley.Structural.Ism.Api_5_0.IIsmPoint3D Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc3D.RAxis
        {
            get { return RAxis; }
        }

        Bentley.Structural.Ism.Api_5_0.IIsmPoint3D Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc3D.SAxis
        {
            get { return SAxis; }
        }

        Bentley.Structural.Ism.Api_5_0.IIsmPoint3D Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc3D.TAxis
        {
            get { return TAxis; }
        }

        Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc3D Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc3D.Reversed()
        {
            return Reversed();
        }

        Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc3D Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc3D.Scaled(double scaleFactor)
        {
            return Scaled(scaleFactor);
        }

        double Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc3D.StartAngle
        {
            get { return StartAngle; }
        }

        double Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc3D.SweepAngle
        {
            get { return SweepAngle; }
        }

        #endregion
    }
}

/*
 * Represents a circular arc in 3D as a center, a positive radius, an orthonormal frame of R, S and
 * T axes, a start angle and a signed sweep angle, so that the point at angle a is center +
 * radius·(cos a·R + sin a·S). The constructor validates its inputs and rebuilds the frame, and the
 * factories (from a Bentley ICircularArc and from XML) and the transforms (offset, scale, reverse,
 * mirror, coordinate changes, normalization) pass their results back through it. Curve queries
 * reduce to three helpers: PointFromAngle and DirectionFromAngle map an angle to a position or
 * tangent, and AngleFromPoint maps a position back to an angle. Fields are assigned only in the
 * constructor, and the explicit members for the 3.0, 4.0 and 5.0 interfaces forward to the public
 * members.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using Bentley.Geometry;
using Bentley.Geometry.Common;
using Api_3_0 = Bentley.Structural.Ism.Api_3_0;
using Api_4_0 = Bentley.Structural.Ism.Api_4_0;
using Api_5_0 = Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
    //! IsmCircularArc3D
    /*!
    
     <object class="IsmCircularArc3D" version="1.0">
         <double displayLabel="Radius">0.5</double>
         <double displayLabel="Start Angle">0</double>
         <double displayLabel="Sweep Angle">3.1415926535897931</double>
         <IsmPoint3D displayLabel="Center">
             <double displayLabel="X" units="Meters">5</double>
             <double displayLabel="Y" units="Meters">3</double>
             <double displayLabel="Z" units="Meters">10</double>
         </IsmPoint3D>
         <IsmPoint3D displayLabel="R Axis">
             <double displayLabel="X">1</double>
             <double displayLabel="Y">0</double>
             <double displayLabel="Z">0</double>
         </IsmPoint3D>
         <IsmPoint3D displayLabel="T Axis">
             <double displayLabel="X">0</double>
             <double displayLabel="Y">0</double>
             <double displayLabel="Z">1</double>
         </IsmPoint3D>
     </object>
    
    */

    //!< ![Circular Arc3D.](CircularArc3DFigure.png).

    public class IsmCircularArc3D : IsmCurve3D,
                                    Api_3_0.IIsmCircularArc3D,
                                    Api_4_0.IIsmCircularArc3D,
                                    Api_5_0.IIsmCircularArc3D
    {
        /// <summary>
        /// Center of the circle; PointFromAngle adds the R and S contributions to it, and
        /// AngleFromPoint subtracts it first.
        /// </summary>
        private IsmPoint3D m_center;
        /// <summary>
        /// The constructor rejects values at or below zero.
        /// </summary>
        private double m_radius;
        /// <summary>
        /// Unit vector toward angle zero, recomputed in the constructor as S × T so it is exactly
        /// perpendicular to T.
        /// </summary>
        private IsmPoint3D m_rAxis;
        /// <summary>
        /// Unit vector toward angle π/2, derived as T × R and never taken from a caller.
        /// </summary>
        private IsmPoint3D m_sAxis;
        /// <summary>
        /// Unit normal of the arc plane; positive sweeps turn from R toward S, counterclockwise
        /// when viewed from the tip of T.
        /// </summary>
        private IsmPoint3D m_tAxis;
        /// <summary>
        /// Passed through IsmMath.NormalizeAngle in the constructor, so callers may supply any
        /// start angle.
        /// </summary>
        private double m_startAngle;
        /// <summary>
        /// Signed and stored as given: its sign selects the turning direction and its magnitude may
        /// reach 2π.
        /// </summary>
        private double m_sweepAngle;


        public IsmCircularArc3D(IsmPoint3D center, double radius, IsmPoint3D rAxis, IsmPoint3D tAxis, double startAngle, double sweepAngle)
        {
            // An exact ±2π sweep is accepted and means a full circle; anything larger is rejected
            // before the radius or the axes are examined.
            if (Math.Abs(sweepAngle) > 2 * Math.PI)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("sweepAngle", "The angle must be between -2PI and 2PI (inclusive).");
            }

            // Zero is rejected as well as negatives; Length multiplies by the radius and
            // ToPolyline divides by it.
            if (radius <= 0)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("radius", "The radius must be positive.");
            }

            // Only near-perpendicularity within LooseVectorTolerance is required here; the steps
            // below make the stored axes exactly orthogonal.
            if (!rAxis.IsPerpendicular(tAxis, IsmTolerances.LooseVectorTolerance))
            {
                IsmExceptionHelper.ThrowArgumentInvalid("rAxis and tAxis", "The rAxis and tAxis must be perpendicular.");
            }


            m_center = center;
            m_radius = radius;

            // Example: rAxis (2,0,0) and tAxis (0,0,1) give R (1,0,0), T (0,0,1), S = T × R =
            // (0,1,0), then R = S × T = (1,0,0). When rAxis leans slightly toward T, the second
            // cross product removes that lean while T keeps its direction, so T is the axis the
            // caller fixes exactly.
            m_rAxis = rAxis.UnitVector();
            m_tAxis = tAxis.UnitVector();
            m_sAxis = m_tAxis.CrossProduct(m_rAxis);
            m_sAxis = m_sAxis.UnitVector();
            m_rAxis = m_sAxis.CrossProduct(m_tAxis); // don't need to norm - must be unitized already
            
            m_startAngle = IsmMath.NormalizeAngle(startAngle);
            m_sweepAngle = sweepAngle;
        }

        /// <summary>
        /// Builds an arc from a Bentley geometry ICircularArc by reading its placement at unit
        /// scale. The placement's first vector becomes R, and the cross product of its two vectors
        /// is passed as the normal T; the constructor then recovers S as T × R. Example: vectors
        /// (1,0,0) and (0,1,0) give T (0,0,1) and S (0,1,0), the placement's second vector again.
        /// </summary>
        public static IsmCircularArc3D New(ICircularArc circularArc) 
        {
            IPlacement placement;
            double radius;
            Angle startAngle;
            Angle sweepAngle;
            circularArc.GetCircularArc(out placement, out radius, out startAngle, out sweepAngle);

            DPoint3d center;
            DVector3d rAxis, tAxis;

            placement.GetScaledXYVectors(1, 1, out center, out rAxis, out tAxis);

            IsmPoint3D c = new IsmPoint3D(center);
            IsmPoint3D r = new IsmPoint3D(rAxis);
            IsmPoint3D t = new IsmPoint3D(tAxis);
            IsmPoint3D s = r.CrossProduct(t);


            // Normalized here and again in the constructor; the sweep passes through unchanged, in
            // radians.
            double sA = IsmMath.NormalizeAngle(startAngle.Radians);

            return new IsmCircularArc3D(c, radius, r, s, sA, sweepAngle.Radians);
        }

		/// <summary>
		/// Reads the format ToXml writes: a CircularArc3D element with radius, start and sweep
		/// attributes, parsed with the invariant culture, followed by exactly three point children
		/// in the order center, R axis, T axis. The reader must be positioned on that element; a
		/// missing attribute makes double.Parse throw, and out-of-range values are rejected by the
		/// constructor. The reader ends up past the closing tag.
		/// </summary>
		public static IsmCircularArc3D New(XmlReader reader)
		{
			IsmGeometric.CheckAtElementType(reader, "CircularArc3D");

			double radius = double.Parse(reader["radius"], CultureInfo.InvariantCulture);
			double startAngle = double.Parse(reader["start"], CultureInfo.InvariantCulture);
			double sweepAngle = double.Parse(reader["sweep"], CultureInfo.InvariantCulture);

			// The attributes must be read before ReadStartElement, which moves the reader past the
			// start tag to the first child.
			reader.ReadStartElement();

			IsmPoint3D center = IsmPoint3D.New(reader);
			IsmPoint3D rAxisVector = IsmPoint3D.New(reader);
			IsmPoint3D tAxisVector = IsmPoint3D.New(reader);

			reader.ReadEndElement();

			return new IsmCircularArc3D(center, radius, rAxisVector, tAxisVector, startAngle, sweepAngle);
		}

        #region IsmGeometric

        /// <summary>
        /// Converts to a Bentley geometry CircularArc, giving PlacementZX the center, the T axis
        /// and the R axis, and tags the result with the type name "IsmCircularArc3D".
        /// </summary>
        public override IGeometry CommonGeometry()
        {
            IPlacement placement = new PlacementZX(Center.ToDPoint3d(), TAxis.ToDVector3d(), RAxis.ToDVector3d());

            IGeometry geometry = new CircularArc(placement,
                                                 Radius,
                                                 Angle.FromRadians(StartAngle),
                                                 Angle.FromRadians(SweepAngle));

            IsmGeometryHelper.AddIsmGeometryTag(geometry, "IsmCircularArc3D");

            return geometry;
        }

        /// <summary>
        /// Significant figures are clamped to 1..16 for the G format: 20 gives "G16" and 0 gives
        /// "G1", while the point children receive the unclamped value. The start angle written is
        /// the normalized one and the axes are the stored unit vectors, so New(XmlReader) rebuilds
        /// the same frame; S is not written because it is derived.
        /// </summary>
        public override string ToXml(int significantFigures)
        {
            int sigs = Math.Max(1, Math.Min(16, significantFigures));
            string dStr = "G" + sigs.ToString(CultureInfo.InvariantCulture);

            StringBuilder s = new StringBuilder();

            s.Append("<CircularArc3D ");
            s.Append(string.Format("radius=\"{0}\" ", Radius.ToString(dStr, CultureInfo.InvariantCulture)));
            s.Append(string.Format("start=\"{0}\" ", StartAngle.ToString(dStr, CultureInfo.InvariantCulture)));
            s.Append(string.Format("sweep=\"{0}\" ", SweepAngle.ToString(dStr, CultureInfo.InvariantCulture)));
            s.Append(">");
            // The child order must stay center, R axis, T axis, because New(XmlReader) reads them
            // by position.
            s.Append(m_center.ToXml(significantFigures));
            s.Append(m_rAxis.ToXml(significantFigures));
            s.Append(m_tAxis.ToXml(significantFigures));
            s.Append("</CircularArc3D>");

            return s.ToString();
        }

        /// <summary>
        /// Fills rootNode itself rather than a new child: it sets its displayLabel, then appends
        /// three double elements and three IsmPoint3D elements, matching the layout in the class
        /// documentation.
        /// </summary>
        public override void GetPropertyObjectTreeViewContent(XmlDocument xmlDoc, XmlElement rootNode, int significantFigures, string nameOverride, string userUnit)
        {
            int sigs = Math.Max(1, Math.Min(16, significantFigures));

            string dStr = "G" + sigs.ToString(CultureInfo.InvariantCulture);

            XmlElement doubleObjKeyValue = rootNode;

            // attributes
            XmlAttribute attrNameDescriptor = xmlDoc.CreateAttribute("displayLabel");
            attrNameDescriptor.Value = IsmGeometric.FormatTreeViewContentNodeDisplayLabel(nameOverride, "CircularArc3D");
            doubleObjKeyValue.Attributes.Append(attrNameDescriptor);

            // Parallel arrays with one entry per scalar; the loop count of 3 must match their
            // length.
            string[] descr = { "Radius", "Start Angle", "Sweep Angle" };
            double[] values = { Radius, StartAngle, SweepAngle };
            bool[] isLength = { true, false, false };

            // <double displayLabel="Radius">
            for (int i = 0; i < 3; ++i)
            {
                string strValue = values[i].ToString(dStr, CultureInfo.InvariantCulture);
                // Only the radius carries the user unit, since the angles are in radians: radius
                // 0.5 with unit "m" becomes "0.5 m".
                if (isLength[i] && !string.IsNullOrEmpty(userUnit))
                {
                    strValue = strValue + " " + userUnit;
                }

                XmlElement doubleObj = xmlDoc.CreateElement("double");

                XmlAttribute objDescriptor = xmlDoc.CreateAttribute("displayLabel");
                objDescriptor.Value = descr[i];
                doubleObj.Attributes.Append(objDescriptor);

                XmlText objValue = xmlDoc.CreateTextNode(strValue);

                doubleObj.AppendChild(objValue);

                doubleObjKeyValue.AppendChild(doubleObj);
            }

            // <IsmPoint3D displayLabel="Center"> 
            //    <double displayLabel="X" units="Meters">5</double>

            XmlElement pointObj = xmlDoc.CreateElement("IsmPoint3D");
            XmlElement pointObjR = xmlDoc.CreateElement("IsmPoint3D");
            XmlElement pointObjT = xmlDoc.CreateElement("IsmPoint3D");

            m_center.GetPropertyObjectTreeViewContent(xmlDoc, pointObj, significantFigures, "Center", userUnit);
            // The axes are directions, so they get no unit, while the center gets userUnit.
            m_rAxis.GetPropertyObjectTreeViewContent(xmlDoc, pointObjR, significantFigures, "R Axis", null);
            m_tAxis.GetPropertyObjectTreeViewContent(xmlDoc, pointObjT, significantFigures, "T Axis", null);

            doubleObjKeyValue.AppendChild(pointObj);
            doubleObjKeyValue.AppendChild(pointObjR);
            doubleObjKeyValue.AppendChild(pointObjT);
        }

        /// <summary>
        /// Formatting is delegated to IsmGeometryParser.
        /// </summary>
        public override string UserString(int significantFigures)
        {
            return IsmGeometryParser.ToUserString(this, significantFigures);
        }

        public override Api_5_0.IsmCurve3DType CurveType
        {
            get { return Api_5_0.IsmCurve3DType.CircularArc; }
        }

        #endregion

        #region IsmCurve

        /// <summary>
        /// Arc length is |sweep| × radius, so radius 0.5 and sweep π give about 1.5708. It is zero
        /// for a zero sweep, and PointAlongLength and DirectionAlongLength then divide by it.
        /// </summary>
        public override double Length { get { return Math.Abs(m_sweepAngle) * m_radius; } }

        /// <summary>
        /// StartAngle + SweepAngle may fall outside 0..2π; no wrapping is needed because the
        /// helpers use cosine and sine.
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
        /// Converts the distance to a fraction of Length, so 0 is the start and Length is the end;
        /// for a zero-length arc the ratio becomes infinite or NaN.
        /// </summary>
        public override IsmPoint3D PointAlongLength(double distance)
        {
            double ratio = distance / Length;
            return PointAlongRatio(ratio);
        }

        public override IsmPoint3D DirectionAlongLength(double distance)
        {
            double ratio = distance / Length;

            return DirectionAlongRatio(ratio);
        }

        /// <summary>
        /// Interpolates the angle linearly with no clamping, so ratios outside 0..1 continue around
        /// the circle. Example: start 0, sweep π and ratio 0.5 give angle π/2, the point center +
        /// radius·S.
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
        /// An arc is a single region and is never linear; the base check validates the index first.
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
                IsmExceptionHelper.ThrowArgumentInvalid("index", "Index must be zero for a circular arc.");
            }

            return this;
        }

        /// <summary>
        /// AngleFromPoint projects the point into the arc plane and returns its angle after
        /// IsmMath.NormalizeAngle, and IsmMath.SweepAngleRatio relates that angle to the start and
        /// sweep. Distance from the plane or from the circle does not affect the result.
        /// </summary>
        public override double Ratio(IsmPoint3D point)
        {
            double angle = AngleFromPoint(point);

            double sAngle = StartAngle;
            double sweep = SweepAngle;

            double ratio = IsmMath.SweepAngleRatio(sAngle, sweep, angle);

            return ratio;
        }

        /// <summary>
        /// ClosestArcPoint returns null only when its computation throws, and StartPoint is
        /// returned in that case.
        /// </summary>
        public override IsmPoint3D ClosestPoint(IsmPoint3D point)
        {
            IsmPoint3D closestPoint = ClosestArcPoint(point);

            if (closestPoint == null)
            {
                return StartPoint;
            }

            return closestPoint;
        }

        /// <summary>
        /// The two control points are the endpoints; the center and axes are not exposed as control
        /// points.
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

            if (index == 1)
            {
                return EndPoint;
            }

            // Any index other than 0 or 1 is rejected; the null below is reached only if the
            // helper call returns.
            IsmExceptionHelper.ThrowArgumentInvalid("index", "Index must be 0 or 1.");

            return null;
        }

        /// <summary>
        /// The control-point polyline is just the chord from start to end.
        /// </summary>
        public override IsmPolyline3D ToControlPointPolyline()
        {
            IsmPoint3D[] points = new IsmPoint3D[2] { StartPoint, EndPoint };

            return new IsmPolyline3D(points, IsmPolylineCreationFlags.None);
        }

        /// <summary>
        /// An exact +2π sweep counts as closed without any tolerance.
        /// </summary>
        public override bool IsClosed(double proportionalTolerance, double absoluteTolerance)
        {
            double edgeSweep = SweepAngle;

            if (edgeSweep == (2 * Math.PI))
            {
                return true;
            }

            // Otherwise the sweep magnitude must be within π/10 (about 0.314 rad) of 2π and the
            // endpoints must coincide within the tolerances. The angle test keeps a tiny arc,
            // whose endpoints also coincide, from counting as closed; a sweep of −2π is decided in
            // this branch.
            double tol = Math.PI / 10;

            // Watch out, the sweep may be very close to 2 pi
            if (Math.Abs(Math.Abs(edgeSweep) - (2 * Math.PI)) < tol && StartPoint.Equals(EndPoint, proportionalTolerance, absoluteTolerance))
            {
                return true;
            }

            return false;
        }

        public override bool IsPrimitive { get { return true; } }

        // Only a (nearly) closed arc can be shifted; it is returned unchanged
        public override IsmCurve3D ShiftedToNewStartPoint(int startControlPoint)
        {
            // The threshold is 2π − π/100, about 6.2518 rad; startControlPoint is not consulted.
            if (Math.Abs(SweepAngle) < ((2 * Math.PI) - Math.PI / 100.0d))
            {
                IsmExceptionHelper.ThrowInternalError("IsmCircularArc3D.ShiftedToNewStartPoint - cannot shift unclosed curve.");
            }

            return this;
        }

        /// <summary>
        /// Chooses a uniform division count from two limits on the angle per segment: at most 2π/64
        /// (about 0.0982 rad), and the largest angle whose chord stays within maxError of the arc,
        /// 2·acos(1 − maxError/Radius), which comes from the sagitta r·(1 − cos(θ/2)).
        /// </summary>
        public override IsmPolyline3D ToPolyline(double maxError)
        {
            if (maxError <= 0)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("maxError", "MaxError must be greater than zero.");
            }

            double maxAngle = (2 * Math.PI) / 64.0d;

            double q = 1.0d - maxError / Radius; // can get less than -1 if maximum error is bigger than the radius. acos(-(1 + eps)) = nan

            double chordMaxSegmentAngle = Math.PI;
            // A q at or below zero means maxError reaches the radius; π is used instead of acos,
            // which would return NaN below −1, and the 2π/64 cap then wins in the Min.
            if (q > 0)
                chordMaxSegmentAngle = 2.0d * Math.Acos(q);

            double minAngle = Math.Min(maxAngle, chordMaxSegmentAngle);

            // Example with radius 1 and sweep 1 rad: maxError 0.01 gives a chord angle of about
            // 0.283, so the 0.0982 cap applies and floor(10.19) + 1 = 11 divisions; maxError
            // 0.0001 gives about 0.0283, so floor(35.36) + 1 = 36. The + 1 keeps at least one
            // division for a zero sweep.
            int numDivisions = (int)Math.Floor(Math.Abs(SweepAngle / minAngle)) + 1;

            return GeneratePolyline(numDivisions);
        }

        /// <summary>
        /// The arc is already primitive, so its chain holds only itself.
        /// </summary>
        public override IsmCurveChain3D ToPrimitiveChain()
        {
            IsmCurve3D[] curves = new IsmCurve3D[1] { this };

            return new IsmCurveChain3D(curves);
        }

        #region IsmCurve3D virtual operations

        /// <summary>
        /// Compares sampled shape, not stored parameters: each arc is sampled at five points
        /// (ratios 0, 0.25, 0.5, 0.75 and 1) and the polylines are compared with the given
        /// tolerances. Any other curve type compares unequal, even if it traces the same points.
        /// </summary>
        public override bool Equals(IsmCurve3D other, double proportionalTolerance, double absoluteTolerance)
        {
            IsmCircularArc3D otherArc = other as IsmCircularArc3D;

            if (otherArc == null)
            {
                return false;
            }


            IsmPolyline3D thisPoly = GeneratePolyline(4);
            IsmPolyline3D otherPoly = otherArc.GeneratePolyline(4);

            return thisPoly.Equals(otherPoly, proportionalTolerance, absoluteTolerance);
        }

        public override bool AxesToleranceEquals(IsmCurve3D other, IsmAxesOrientation3D axes, double rAxisTolerance, double sAxisTolerance, double tAxisTolerance)
        {
            IsmCircularArc3D otherArc = other as IsmCircularArc3D;

            if (otherArc == null)
            {
                return false;
            }

            // The axis-tolerance comparisons use 16 divisions, so 17 sample points per arc.
            IsmPolyline3D thisPoly = GeneratePolyline(16);
            IsmPolyline3D otherPoly = otherArc.GeneratePolyline(16);

            return thisPoly.AxesToleranceEquals(otherPoly, axes, rAxisTolerance, sAxisTolerance, tAxisTolerance);
        }

        public override bool TransformedAxesToleranceEquals(IsmCurve3D other, IsmAxesOrientation3D axes, double rAxisTolerance, double sAxisTolerance, double tAxisTolerance)
        {
            IsmCircularArc3D otherArc = other as IsmCircularArc3D;

            if (otherArc == null)
            {
                return false;
            }

            IsmPolyline3D thisPoly = GeneratePolyline(16);
            IsmPolyline3D otherPoly = otherArc.GeneratePolyline(16);

            // The axes are re-oriented from the arc's start tangent to the start direction of the
            // sampled polyline, since the polyline is what is actually compared.
            IsmAxesOrientation3D transformedAxes = axes.ParallelAxesTransform(this.StartDirection, thisPoly.StartDirection);

            return thisPoly.TransformedAxesToleranceEquals(otherPoly, transformedAxes, rAxisTolerance, sAxisTolerance, tAxisTolerance);
        }

        /// <summary>
        /// Mirrors the center and axes, then negates both angles. The constructor rebuilds S as T'
        /// × R', which is the negative of the mirrored S, so negating the angles keeps each traced
        /// point the mirror image. Example in XY: R (1,0,0), T (0,0,1), S (0,1,0) become R'
        /// (1,0,0), T' (0,0,−1), S' (0,−1,0), and R'·cos(−a) + S'·sin(−a) equals R·cos a + S·sin a.
        /// </summary>
        public override IsmCurve3D MirroredAboutXYPlane()
        {
            IsmPoint3D center = Center.MirroredAboutXYPlane();
            IsmPoint3D rAxis = RAxis.MirroredAboutXYPlane();
            IsmPoint3D tAxis = TAxis.MirroredAboutXYPlane();
            double startAngle = -StartAngle;
            double sweepAngle = -SweepAngle;

            return new IsmCircularArc3D(center, Radius, rAxis, tAxis, startAngle, sweepAngle);
        }

        /// <summary>
        /// Same pattern as the XY mirror, applied to the ZX plane.
        /// </summary>
        public override IsmCurve3D MirroredAboutZXPlane()
        {
            IsmPoint3D center = Center.MirroredAboutZXPlane();
            IsmPoint3D rAxis = RAxis.MirroredAboutZXPlane();
            IsmPoint3D tAxis = TAxis.MirroredAboutZXPlane();
            double startAngle = -StartAngle;
            double sweepAngle = -SweepAngle;

            return new IsmCircularArc3D(center, Radius, rAxis, tAxis, startAngle, sweepAngle);
        }

        /// <summary>
        /// Same pattern again, applied to the YZ plane.
        /// </summary>
        public override IsmCurve3D MirroredAboutYZPlane()
        {
            IsmPoint3D center = Center.MirroredAboutYZPlane();
            IsmPoint3D rAxis = RAxis.MirroredAboutYZPlane();
            IsmPoint3D tAxis = TAxis.MirroredAboutYZPlane();
            double startAngle = -StartAngle;
            double sweepAngle = -SweepAngle;

            return new IsmCircularArc3D(center, Radius, rAxis, tAxis, startAngle, sweepAngle);
        }

        /// <summary>
        /// Only an arc whose T axis flattens to exactly zero, that is, points along ±Z, projects to
        /// a circle; any tilt would give an ellipse and is rejected. The 2D start angle is the
        /// angle of the flattened R plus the 3D start angle.
        /// </summary>
        public override IsmCurve2D FlattenedToXYPlane()
        {
            IsmPoint2D flatCenter = Center.FlattenedToXYPlane();
            IsmPoint2D flatR = RAxis.FlattenedToXYPlane();
            IsmPoint2D flatT = TAxis.FlattenedToXYPlane();
            double sweepAngle = SweepAngle;
            double startAngle = StartAngle;

            if (flatT.Magnitude() != 0)
            {
                IsmExceptionHelper.ThrowInvalidOperation("Cannot flatten circular arc into elipse.");
            }

            // With T toward −Z the arc runs clockwise in XY, so both angles are negated. Example:
            // R (0,1,0) and T (0,0,−1) give S (1,0,0), and the point at angle a is (sin a, cos a),
            // which is the 2D angle π/2 − a, the angle of flatR plus −a.
            if (TAxis.Z < 0)
            {
                sweepAngle = -sweepAngle;
                startAngle = -startAngle;
            }

            double flatAngle = flatR.Angle();

            startAngle = IsmMath.NormalizeAngle(flatAngle + startAngle);

            return new IsmCircularArc2D(flatCenter, Radius, startAngle, sweepAngle);
        }

        /// <summary>
        /// Same scheme as the XY flattening, with the Y component of T deciding the orientation.
        /// </summary>
        public override IsmCurve2D FlattenedToZXPlane()
        {
            IsmPoint2D flatCenter = Center.FlattenedToZXPlane();
            IsmPoint2D flatR = RAxis.FlattenedToZXPlane();
            IsmPoint2D flatT = TAxis.FlattenedToZXPlane();
            double sweepAngle = SweepAngle;
            double startAngle = StartAngle;

            if (flatT.Magnitude() != 0)
            {
                IsmExceptionHelper.ThrowInvalidOperation("Cannot flatten circular arc into elipse.");
            }

            if (TAxis.Y < 0)
            {
                sweepAngle = -sweepAngle;
                startAngle = -startAngle;
            }

            double flatAngle = flatR.Angle();

            startAngle = IsmMath.NormalizeAngle(flatAngle + startAngle);

            return new IsmCircularArc2D(flatCenter, Radius, startAngle, sweepAngle);

        }

        /// <summary>
        /// Same scheme, with the X component of T deciding the orientation.
        /// </summary>
        public override IsmCurve2D FlattenedToYZPlane()
        {
            IsmPoint2D flatCenter = Center.FlattenedToYZPlane();
            IsmPoint2D flatR = RAxis.FlattenedToYZPlane();
            IsmPoint2D flatT = TAxis.FlattenedToYZPlane();
            double sweepAngle = SweepAngle;
            double startAngle = StartAngle;

            if (flatT.Magnitude() != 0)
            {
                IsmExceptionHelper.ThrowInvalidOperation("Cannot flatten circular arc into elipse.");
            }

            if (TAxis.X < 0)
            {
                sweepAngle = -sweepAngle;
                startAngle = -startAngle;
            }

            double flatAngle = flatR.Angle();

            startAngle = IsmMath.NormalizeAngle(flatAngle + startAngle);

            return new IsmCircularArc2D(flatCenter, Radius, startAngle, sweepAngle);
        }

        /// <summary>
        /// For an arbitrary plane, R and T are flattened as vectors, so the plane's origin does not
        /// shift them. T may leave a flattened remainder up to IsmTolerances.VectorTolerance, and
        /// its sign against plane.Normal decides whether the angles are negated.
        /// </summary>
        public override IsmCurve2D FlattenedToPlane(IsmPlane3D plane)
        {
            IsmPoint2D flatCenter = Center.FlattenedToPlane(plane);
            IsmPoint2D flatR = RAxis.FlattenedToPlaneVector(plane);
            IsmPoint2D flatT = TAxis.FlattenedToPlaneVector(plane);
            double sweepAngle = SweepAngle;
            double startAngle = StartAngle;

            if (flatT.Magnitude() > IsmTolerances.VectorTolerance)
            {
                IsmExceptionHelper.ThrowInvalidOperation("Cannot flatten circular arc into elipse.");
            }

            if (TAxis.DotProduct(plane.Normal) < 0)
            {
                sweepAngle = -sweepAngle;
                startAngle = -startAngle;
            }

            double flatAngle = flatR.Angle();

            startAngle = IsmMath.NormalizeAngle(flatAngle + startAngle);

            return new IsmCircularArc2D(flatCenter, Radius, startAngle, sweepAngle);
        }

        /// <summary>
        /// Any exception from FlattenedToPlane, not only the ellipse case, leads to flattening
        /// ToDefaultPolyline instead, so callers get a polyline approximation rather than an arc.
        /// </summary>
        public override IsmCurve2D FlattenedToPlaneNoThrow(IsmPlane3D plane)
        {
            try
            {

                return FlattenedToPlane(plane);

            }
            catch (Exception)
            {
                IsmCurve2D flatPoly = ToDefaultPolyline().FlattenedToPlane(plane);
                return flatPoly;
            }
        }


        #endregion

        #region IsmGeometry3D virtual operations

        /// <summary>
        /// These overrides route the base class's generic operations to the typed public methods
        /// below, each of which builds a new arc.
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

        #endregion

        #region Properties & Methods

        public IsmPoint3D Center { get { return m_center; } }
        public double Radius { get { return m_radius; } }
        public IsmPoint3D RAxis { get { return m_rAxis; } }
        /// <summary>
        /// Derived in the constructor as T × R; it cannot be set independently.
        /// </summary>
        public IsmPoint3D SAxis { get { return m_sAxis; } }
        public IsmPoint3D TAxis { get { return m_tAxis; } }
        public double StartAngle { get { return m_startAngle; } }
        public double SweepAngle { get { return m_sweepAngle; } }


        /// <summary>
        /// Translation moves only the center; the axes and angles are unchanged.
        /// </summary>
        public IsmCircularArc3D Offset(IsmPoint3D offset)
        {
            return new IsmCircularArc3D(Center.Offset(offset),
                                         Radius,
                                         RAxis,
                                         TAxis,
                                         StartAngle,
                                         SweepAngle);
        }

        /// <summary>
        /// Multiplies both the center and the radius by the factor; a zero or negative factor
        /// yields a radius that the constructor rejects.
        /// </summary>
        public IsmCircularArc3D Scaled(double scaleFactor)
        {
            return new IsmCircularArc3D(Center.Scaled(scaleFactor),
                                         Radius * scaleFactor,
                                         RAxis,
                                         TAxis,
                                         StartAngle,
                                         SweepAngle);
        }

        /// <summary>
        /// Traces the same points backward: the new start is the old end and the sweep is negated.
        /// Example: start 5 and sweep 2 give 7, wrapped to about 0.717, with sweep −2; start 1 and
        /// sweep −2 give −1, wrapped to about 5.283. The constructor normalizes the start again.
        /// </summary>
        public IsmCircularArc3D Reversed()
        {
            double twoPi = (2 * Math.PI);
            double startAngle = StartAngle + SweepAngle;
            double sweepAngle = -SweepAngle;

            if (startAngle > twoPi)
            {
                startAngle = startAngle - twoPi;
            }

            if (startAngle < 0)
            {
                startAngle = startAngle + twoPi;
            }

            return new IsmCircularArc3D(Center, Radius, RAxis, TAxis, startAngle, sweepAngle);
        }


        /// <summary>
        /// Converts the center as a position and the axes as vectors; the radius and angles are
        /// carried over unchanged.
        /// </summary>
        public IsmCircularArc3D InLocalCoordinates(IsmCoordinateSystem3D coordinateSystem)
        {
            IsmPoint3D center = coordinateSystem.ToLocalCoordinates(this.Center);
            IsmPoint3D rAxis = coordinateSystem.ToLocalVector(this.RAxis);
            IsmPoint3D tAxis = coordinateSystem.ToLocalVector(this.TAxis);
            double radius = this.Radius;
            double startAngle = this.StartAngle;
            double sweepAngle = this.SweepAngle;

            return new IsmCircularArc3D(center, radius, rAxis, tAxis, startAngle, sweepAngle);
        }

        public IsmCircularArc3D InGlobalCoordinates(IsmCoordinateSystem3D coordinateSystem)
        {
            IsmPoint3D center = coordinateSystem.ToGlobalCoordinates(this.Center);
            IsmPoint3D rAxis = coordinateSystem.ToGlobalVector(this.RAxis);
            IsmPoint3D tAxis = coordinateSystem.ToGlobalVector(this.TAxis);
            double radius = this.Radius;
            double startAngle = this.StartAngle;
            double sweepAngle = this.SweepAngle;

            return new IsmCircularArc3D(center, radius, rAxis, tAxis, startAngle, sweepAngle);
        }

        /// <summary>
        /// Returns an arc that traces the same points with a non-negative sweep and a zero start
        /// angle. A negative sweep is removed by flipping T and S and negating both angles, since
        /// R·cos(−a) + (−S)·sin(−a) = R·cos a + S·sin a. A nonzero start is removed by rotating R
        /// to the start direction. When neither change is needed, the same instance is returned.
        /// </summary>
        public IsmCircularArc3D Normalized()
        {
            IsmPoint3D rAxis = RAxis;
            IsmPoint3D sAxis = SAxis;
            IsmPoint3D tAxis = TAxis;

            double startAngle = StartAngle;
            double sweepAngle = SweepAngle;
            bool reverse = sweepAngle < 0;

            if (reverse)
            {
                tAxis = TAxis.Times(-1);
                sAxis = SAxis.Times(-1);
                startAngle = -StartAngle;
                sweepAngle = -SweepAngle;
            }

            bool normStart = startAngle != 0;

            if (normStart)
            {
                double sinStart = Math.Sin(startAngle);
                double cosStart = Math.Cos(startAngle);
                // Example: start π/2 makes R' = S; the constructor then rebuilds S' = T × S = −R,
                // and the point at angle b is S·cos b − R·sin b, which is the old point at b +
                // π/2.
                rAxis = rAxis.Times(cosStart).Plus(sAxis.Times(sinStart));
                startAngle = 0;
            }

            if (!reverse && !normStart)
            {
                return this;
            }

            return new IsmCircularArc3D(Center, Radius, rAxis, tAxis, startAngle, sweepAngle);
        }

        // Returns null if point makes an invalid angle
        public IsmPoint3D ClosestArcPoint(IsmPoint3D point)
        {
            // Takes the circle point at the query's angle in the arc plane; if that angle lies
            // outside the sweep, the endpoint nearer to that circle point is chosen, with ties
            // going to the start. Any exception inside the block yields null.
            try
            {
                double angleRadians = AngleFromPoint(point);

                IsmPoint3D circlePoint = PointFromAngle(angleRadians);

                // Need to check if angleRadians is in the sweeped part of the cricle
                if (IsmMath.AngleInSweep(StartAngle, SweepAngle, angleRadians))
                {
                    return circlePoint;
                }

                IsmPoint3D startPt = StartPoint;
                IsmPoint3D endPt = EndPoint;

                // Distances are measured from the circle point, not from the query point, so a
                // point far off the plane picks its endpoint by angle alone.
                if (startPt.Distance(circlePoint) <= endPt.Distance(circlePoint))
                {
                    return StartPoint;
                }

                return EndPoint;
            }
            catch (Exception)
            {
                return null;
            }
        }

        // Returns null if point makes an invalid angle
        public IsmPoint3D ClosestCirclePoint(IsmPoint3D point)
        {
            // Uses the same projection as ClosestArcPoint but ignores the sweep, so the result may
            // lie on the unswept part of the circle.
            try
            {
                double angleRadians = AngleFromPoint(point);

                return PointFromAngle(angleRadians);
            }
            catch (Exception)
            {
                return null;
            }
        }

        #region Helpers

        /// <summary>
        /// Measures the point's offset from the center along R and S, ignoring any component along
        /// T. A point at the center gives Atan2(0, 0), which is 0. Example: center (5,3,10), R
        /// (1,0,0), S (0,1,0) and point (5,4,10) give components 0 and 1, so the angle is π/2.
        /// </summary>
        private double AngleFromPoint(IsmPoint3D point)
        {
            IsmPoint3D pnt = point.Minus(Center); // the vector from the arc center to the point

            double xComp = RAxis.DotProduct(pnt); // x comp of this vector
            double yComp = SAxis.DotProduct(pnt); // y comp of this vector

            double angleRadians = Math.Atan2(yComp, xComp); // the angle of this vector

            return IsmMath.NormalizeAngle(angleRadians); // [0..2pi]
        }

        /// <summary>
        /// Returns the unit tangent −sin a·R + cos a·S, using cos(a + π/2) = −sin a, multiplied by
        /// the sign of the sweep so it points in the direction of travel. Example: angle 0 gives S
        /// for a positive sweep and −S for a negative one; a zero sweep makes the sign 0 and the
        /// result a zero vector.
        /// </summary>
        private IsmPoint3D DirectionFromAngle(double angle)
        {
            int sweepSign = Math.Sign(SweepAngle);

            double deltaAngle = angle + Math.PI / 2;

            double deltaX = sweepSign * Math.Cos(deltaAngle);
            double deltaY = sweepSign * Math.Sin(deltaAngle);

            // The vector is composed of the X comp of the delta RAxis ^ deltaX
            // and the S axis ^ deltaY

            double xComp = RAxis.X * deltaX + SAxis.X * deltaY;
            double yComp = RAxis.Y * deltaX + SAxis.Y * deltaY;
            double zComp = RAxis.Z * deltaX + SAxis.Z * deltaY;

            return new IsmPoint3D(xComp, yComp, zComp);
        }

        #endregion

        /// <summary>
        /// Accepts any angle, not only those inside the sweep. Example with the documented arc:
        /// center (5,3,10), radius 0.5, R (1,0,0), S (0,1,0) and angle π/2 give (5, 3.5, 10).
        /// </summary>
        public IsmPoint3D PointFromAngle(double angle)
        {
            double deltaR = m_radius * Math.Cos(angle);
            double deltaS = m_radius * Math.Sin(angle);

            // The vector is composed of the R axis multiplied by the delta R 
            //  and the s axis multiplied by the delta s

            double xComp = m_center.X + RAxis.X * deltaR + SAxis.X * deltaS;
            double yComp = m_center.Y + RAxis.Y * deltaR + SAxis.Y * deltaS;
            double zComp = m_center.Z + RAxis.Z * deltaR + SAxis.Z * deltaS;

            return new IsmPoint3D(xComp, yComp, zComp);
        }

        /// <summary>
        /// Samples divisions + 1 points at equal angle steps from start to end. divisions must be
        /// at least 1, since 0 makes the only ratio 0.0 / 0.0, which is NaN. Example: divisions 4
        /// with start 0 and sweep π gives angles 0, π/4, π/2, 3π/4 and π.
        /// </summary>
        public IsmPolyline3D GeneratePolyline(int divisions)
        {
            int numPoints = divisions + 1;

            IsmPoint3D[] points = new IsmPoint3D[numPoints];

            for (int i = 0; i < numPoints; ++i)
            {
                double ratio = (double)i / (double)divisions;
                double angle = StartAngle + ratio * SweepAngle;
                points[i] = PointFromAngle(angle);
            }

            // If the sweep is 2 pi, clean up the last point so it matches the first (floating point pi rounding causes this problem)
            if (SweepAngle == (2 * Math.PI))
            {
                points[numPoints - 1] = points[0];
            }

            return new IsmPolyline3D(points, IsmPolylineCreationFlags.None);
        }

        #endregion

        #region IIsm...

        #region IIsmCircularArc3D

        // IIsmGeometric3D

        Api_3_0.IIsmPoint3D Api_3_0.IIsmCircularArc3D.Center
        {
            // Each explicit Api_3_0 member in this block forwards to the public member of the same
            // name; coordinate-system and point arguments go through SC.Cast first.
            get { return Center; }
        }

        Api_3_0.IIsmCircularArc3D Api_3_0.IIsmCircularArc3D.InLocalCoordinates(Api_3_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InLocalCoordinates(SC.Cast(coordinateSystem));
        }

        Api_3_0.IIsmCircularArc3D Api_3_0.IIsmCircularArc3D.InGlobalCoordinates(Api_3_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InGlobalCoordinates(SC.Cast(coordinateSystem));
        }

        Api_3_0.IIsmCircularArc3D Api_3_0.IIsmCircularArc3D.Normalized()
        {
            return Normalized();
        }

        Api_3_0.IIsmCircularArc3D Api_3_0.IIsmCircularArc3D.Offset(Api_3_0.IIsmPoint3D distance)
        {
            return Offset(SC.Cast(distance));
        }

        double Api_3_0.IIsmCircularArc3D.Radius
        {
            get { return Radius; }
        }

        Api_3_0.IIsmPoint3D Api_3_0.IIsmCircularArc3D.RAxis
        {
            get { return RAxis; }
        }

        Api_3_0.IIsmPoint3D Api_3_0.IIsmCircularArc3D.SAxis
        {
            get { return SAxis; }
        }

        Api_3_0.IIsmPoint3D Api_3_0.IIsmCircularArc3D.TAxis
        {
            get { return TAxis; }
        }

        Api_3_0.IIsmCircularArc3D Api_3_0.IIsmCircularArc3D.Reversed()
        {
            return Reversed();
        }

        Api_3_0.IIsmCircularArc3D Api_3_0.IIsmCircularArc3D.Scaled(double scaleFactor)
        {
            return Scaled(scaleFactor);
        }

        double Api_3_0.IIsmCircularArc3D.StartAngle
        {
            get { return StartAngle; }
        }

        double Api_3_0.IIsmCircularArc3D.SweepAngle
        {
            get { return SweepAngle; }
        }

        // IIsmGeometric3D

        Api_4_0.IIsmPoint3D Api_4_0.IIsmCircularArc3D.Center
        {
            // Each explicit Api_4_0 member in this block forwards to the public member of the same
            // name, in the same way as the 3.0 block.
            get { return Center; }
        }

        Api_4_0.IIsmCircularArc3D Api_4_0.IIsmCircularArc3D.InLocalCoordinates(Api_4_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InLocalCoordinates(SC.Cast(coordinateSystem));
        }

        Api_4_0.IIsmCircularArc3D Api_4_0.IIsmCircularArc3D.InGlobalCoordinates(Api_4_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InGlobalCoordinates(SC.Cast(coordinateSystem));
        }

        Api_4_0.IIsmCircularArc3D Api_4_0.IIsmCircularArc3D.Normalized()
        {
            return Normalized();
        }

        Api_4_0.IIsmCircularArc3D Api_4_0.IIsmCircularArc3D.Offset(Api_4_0.IIsmPoint3D distance)
        {
            return Offset(SC.Cast(distance));
        }

        double Api_4_0.IIsmCircularArc3D.Radius
        {
            get { return Radius; }
        }

        Api_4_0.IIsmPoint3D Api_4_0.IIsmCircularArc3D.RAxis
        {
            get { return RAxis; }
        }

        Api_4_0.IIsmPoint3D Api_4_0.IIsmCircularArc3D.SAxis
        {
            get { return SAxis; }
        }

        Api_4_0.IIsmPoint3D Api_4_0.IIsmCircularArc3D.TAxis
        {
            get { return TAxis; }
        }

        Api_4_0.IIsmCircularArc3D Api_4_0.IIsmCircularArc3D.Reversed()
        {
            return Reversed();
        }

        Api_4_0.IIsmCircularArc3D Api_4_0.IIsmCircularArc3D.Scaled(double scaleFactor)
        {
            return Scaled(scaleFactor);
        }

        double Api_4_0.IIsmCircularArc3D.StartAngle
        {
            get { return StartAngle; }
        }

        double Api_4_0.IIsmCircularArc3D.SweepAngle
        {
            get { return SweepAngle; }
        }

		// IIsmGeometric3D

		Api_5_0.IIsmPoint3D Api_5_0.IIsmCircularArc3D.Center
		{
			// Each explicit Api_5_0 member in this block forwards to the public member of the same
			// name, in the same way as the 3.0 block.
			get { return Center; }
		}

		Api_5_0.IIsmCircularArc3D Api_5_0.IIsmCircularArc3D.InLocalCoordinates(Api_5_0.IIsmCoordinateSystem3D coordinateSystem)
		{
			return InLocalCoordinates(SC.Cast(coordinateSystem));
		}

		Api_5_0.IIsmCircularArc3D Api_5_0.IIsmCircularArc3D.InGlobalCoordinates(Api_5_0.IIsmCoordinateSystem3D coordinateSystem)
		{
			return InGlobalCoordinates(SC.Cast(coordinateSystem));
		}

		Api_5_0.IIsmCircularArc3D Api_5_0.IIsmCircularArc3D.Normalized()
		{
			return Normalized();
		}

		Api_5_0.IIsmCircularArc3D Api_5_0.IIsmCircularArc3D.Offset(Api_5_0.IIsmPoint3D distance)
		{
			return Offset(SC.Cast(distance));
		}

		double Api_5_0.IIsmCircularArc3D.Radius
		{
			get { return Radius; }
		}

		Api_5_0.IIsmPoint3D Api_5_0.IIsmCircularArc3D.RAxis
		{
			get { return RAxis; }
		}

		Api_5_0.IIsmPoint3D Api_5_0.IIsmCircularArc3D.SAxis
		{
			get { return SAxis; }
		}

		Api_5_0.IIsmPoint3D Api_5_0.IIsmCircularArc3D.TAxis
		{
			get { return TAxis; }
		}

		Api_5_0.IIsmCircularArc3D Api_5_0.IIsmCircularArc3D.Reversed()
		{
			return Reversed();
		}

		Api_5_0.IIsmCircularArc3D Api_5_0.IIsmCircularArc3D.Scaled(double scaleFactor)
		{
			return Scaled(scaleFactor);
		}

		double Api_5_0.IIsmCircularArc3D.StartAngle
		{
			get { return StartAngle; }
		}

		double Api_5_0.IIsmCircularArc3D.SweepAngle
		{
			get { return SweepAngle; }
		}

        #endregion

        #endregion
    }
}

using System;
using Bentley.Collections;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Bentley.Geometry.Common
{
    /// <summary>
    ///  Circular arc given by placement, radius, start angle and sweep angle.
    /// </summary>
    [Serializable]
    public class CircularArc : NullGeometry, ICircularArc
    {
        /// <summary>
        /// The arc keeps the placement reference it was given, not its own copy, so changes made
        /// through that object show up in this arc.
        /// </summary>
        private IPlacement mPlacement;
        /// <summary>
        /// The radius is stored unchecked; zero or negative values reach the shared curve helper
        /// unchanged.
        /// </summary>
        private double mRadius;
        private Angle mStartAngle;
        /// <summary>
        /// The sweep is measured from the start angle, so the end direction is start plus sweep;
        /// for example a start of 30 degrees and a sweep of 90 degrees ends at 120 degrees.
        /// </summary>
        private Angle mSweepAngle;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="placement">Center and orientation</param>
        /// <param name="radius">cicle radius.</param>
        /// <param name="startAngle">Angle (in xy plane) from x axis to start.</param>
        /// <param name="sweepAngle">Angle (in xy plane) from start to end.</param>
        public CircularArc([Description("Center and orientation")] IPlacement placement, [Description("cicle radius.")] double radius, [Description("Angle (in xy plane) from x axis to start.")] Angle startAngle, [Description("Angle (in xy plane) from start to end.")] Angle sweepAngle)
        {
            // The constructor does no validation and is the only place fields are set, so an arc
            // is immutable apart from the objects it references.
            mPlacement = placement;
            mRadius = radius;
            mStartAngle = startAngle;
            mSweepAngle = sweepAngle;
        }
        #region ICircularArc Members
        /// <summary>
        /// Get the geometry.
        /// </summary>
        /// <param name="placement">Center and orientation</param>
        /// <param name="radius">cicle radius.</param>
        /// <param name="startAngle">Angle (in xy plane) from x axis to start.</param>
        /// <param name="sweepAngle">Angle (in xy plane) from start to end.</param>
        public void GetCircularArc([Description("Center and orientation")] out IPlacement placement, [Description("cicle radius.")] out double radius, [Description("Angle (in xy plane) from x axis to start.")] out Angle startAngle, [Description("Angle (in xy plane) from start to end.")] out Angle sweepAngle)
        {
            // The getter hands back the stored values and placement reference; it never recomputes
            // them from the curve.
            placement = mPlacement;
            radius = mRadius;
            startAngle = mStartAngle;
            sweepAngle = mSweepAngle;
        }
        #endregion
        #region IExtensibleParametricCurve Members
        #region IParametricCurve Members

        /// <summary>
        /// Evaluate a curve at a given fraction.
        /// For most curve types only 0 &lt;= fraction &lt;= 1 are defined.
        /// Classes like TransitionSpiral allow fractions outside [0..1].
        ///
        /// </summary>
        /// <param name="fraction">
        ///  parameter
        /// </param>
        /// <returns>
        ///  point on the curve.
        /// </returns>
        public DPoint3d PointAtFraction(double fraction)
        { return Bentley.Geometry.Common.Curve.PointAtFraction((ICircularArc)this, fraction); }

        /// <summary>
        /// Evaluate a curve at a given fraction with (optional) derivative vector.
        /// For most curve types only 0 &lt;= fraction &lt;= 1 are defined.
        /// Classes like TransitionSpiral allow fractions outside [0..1].
        ///
        /// </summary>
        /// <param name="fraction">
        ///  parameter
        /// </param>
        /// <param name="derivative">
        ///  OutPut first derivative.
        ///  Curves usually parameterized so the derivative is in distance along the curve units,
        ///  e.g.
        ///  arc curves will have unit-length derivative vectors.
        /// </param>
        /// <returns>
        ///  point on the curve.
        /// </returns>
        public DPoint3d PointAtFraction(double fraction, out DVector3d derivative)
        { return Bentley.Geometry.Common.Curve.PointAtFraction((ICircularArc)this, fraction, out derivative); }

        /// <summary>
        /// Evaluate a curve at a given fraction with (optional) first and second derivatives.
        /// For most curve types only 0 &lt;= fraction &lt;= 1 are defined.
        /// Classes like TransitionSpiral allow fractions outside [0..1].
        ///
        /// </summary>
        /// <param name="fraction">
        /// </param>
        /// <param name="derivative1">
        ///  OutPut first derivative.
        ///  Curves usually parameterized so the derivative is in distance along the curve units,
        ///  e.g.
        ///  arc curves will have unit-length derivative vectors.
        /// </param>
        /// <param name="derivative2">
        ///  OutPut second derivative.
        /// </param>
        /// <returns/>
        public DPoint3d PointAtFraction(double fraction, out DVector3d derivative1, out DVector3d derivative2)
        { return Bentley.Geometry.Common.Curve.PointAtFraction((ICircularArc)this, fraction, out derivative1, out derivative2); }

        /// <summary>
        /// Return the full length of the curve.
        /// Since transition curves can be exceptionally arduous to integrate, this length is usually approximated
        /// to high accuracy via Gaussian integral approximations.
        ///
        /// </summary>
        /// <returns>
        ///  Full length of the curve.
        /// </returns>
        public double Length()
        { return Bentley.Geometry.Common.Curve.Length((ICircularArc)this); }

        /// <summary>
        /// Return the length of the subset of the curve between two fractions.
        /// Since transition curves can be exceptionally arduous to integrate, this length is usually approximated
        /// to high accuracy via Gaussian integral approximations.
        ///
        /// </summary>
        /// <param name="fraction0">
        ///  Start fraction of the integral
        /// </param>
        /// <param name="fraction1">
        ///  End fraction of the integral
        /// </param>
        /// <returns>
        ///  length of the curve subset between the two fractions.
        /// </returns>
        public double Length(double fraction0, double fraction1)
        { return Bentley.Geometry.Common.Curve.Length((ICircularArc)this, fraction0, fraction1); }

        /// <summary>
        /// Return the full length of the curve projected to the xy-plane.
        /// Since transition curves can be exceptionally arduous to integrate, this length is usually approximated
        /// to high accuracy via Gaussian integral approximations.
        ///
        /// </summary>
        /// <returns>
        ///  Full xy-length of the curve.
        /// </returns>
        public double LengthXY()
        { return Bentley.Geometry.Common.Curve.LengthXY((ICircularArc)this); }

        /// <summary>
        /// Return the xy-length of the subset of the curve between two fractions.
        /// Since transition curves can be exceptionally arduous to integrate, this length is usually approximated
        /// to high accuracy via Gaussian integral approximations.
        ///
        /// </summary>
        /// <param name="fraction0">
        ///  Start fraction of the integral
        /// </param>
        /// <param name="fraction1">
        ///  End fraction of the integral
        /// </param>
        /// <returns>
        ///  xy-length of the curve subset between the two fractions.
        /// </returns>
        public double LengthXY(double fraction0, double fraction1)
        { return Bentley.Geometry.Common.Curve.LengthXY((ICircularArc)this, fraction0, fraction1); }

        /// <summary>
        /// Add strokes to caller-supplied linestring.
        /// </summary>
        /// <param name="options">
        ///  Options for curve stroking.
        /// </param>
        /// <param name="collector">
        ///  Interface instance that defines methods to be called during stroking of this curve.
        /// </param>
        public void Stroke(IStrokeOptions options, IStrokeCollector collector)
        { Bentley.Geometry.Common.Curve.Stroke((ICircularArc)this, options, collector); }

        /// <summary>
        /// Return the degree of continuity of derivatives.
        /// </summary>
        public int DegreeOfContinuity()
        { return Bentley.Geometry.Common.Curve.DegreeOfContinuity((ICircularArc)this); }

        #endregion
        #region ICurve Members
        #region IPrimitiveCurve Members
        #endregion
        /// <summary>
        /// Find intersections with a plane.
        /// Return the parameter intervals for portions of the curve on the positive side of the plane.
        /// </summary>
        /// <param name="plane">
        ///  plane for intersection.
        /// </param>
        /// <param name="intervals">
        ///  (preallocated) interval collector.
        /// </param>
        public void AppendPlaneIntersectionIntervals(DPlane3d plane, IList<DInterval1d> intervals)
        { Bentley.Geometry.Common.Curve.AppendPlaneIntersectionIntervals((ICircularArc)this, plane, intervals); }

        /// <summary>
        /// Return the fraction at a distance along a specified curve.
        /// </summary>
        /// <param name="startFraction">
        ///  Start fraction.
        /// </param>
        /// <param name="signedDistance">
        ///  Distance to search.
        /// </param>
        /// <param name="extend">
        ///  Extension mode.
        /// </param>
        /// <param name="resultFraction">
        ///  Fraction result.
        /// </param>
        /// <returns>
        ///  True if any distance was traveled.
        /// </returns>
        public bool FractionAtSignedDistance(double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction)
        { return Bentley.Geometry.Common.Curve.FractionAtSignedDistance((ICircularArc)this, startFraction, signedDistance, extend, out resultFraction); }

        /// <summary>
        /// Return the fraction at a distance from a specified fraction along the xy-projection of the curve.
        /// </summary>
        /// <param name="startFraction">
        ///  Start fraction.
        /// </param>
        /// <param name="signedDistance">
        ///  xy-distance to search.
        /// </param>
        /// <param name="extend">
        ///  Extension mode.
        /// </param>
        /// <param name="resultFraction">
        ///  Fraction result.
        /// </param>
        /// <returns>
        ///  True if any distance was traveled.
        /// </returns>
        public bool FractionAtSignedDistanceXY(double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction)
        { return Bentley.Geometry.Common.Curve.FractionAtSignedDistanceXY((ICircularArc)this, startFraction, signedDistance, extend, out resultFraction); }

        /// <summary>
        /// Search the curve for the point and fraction closest to a space point.
        /// </summary>
        /// <param name="spacePoint">
        ///  Evaluation point.
        /// </param>
        /// <param name="extend">
        ///  Extension mode.
        /// </param>
        /// <param name="fraction">
        ///  (out) Extended fraction coordinate of the evaluation point on the curve.
        /// </param>
        /// <param name="xyz">
        ///  (out) Closest point.
        /// </param>
        public void ClosestPoint(DPoint3d spacePoint, ParameterExtensionCode extend, out double fraction, out DPoint3d xyz)
        { Bentley.Geometry.Common.Curve.ClosestPoint((ICircularArc)this, spacePoint, extend, out fraction, out xyz); }

        /// <summary>
        /// Search the xy-projection of the curve for the point and fraction closest to a space point.
        /// Please see the discussion for ClosestPoint.
        /// </summary>
        /// <param name="spacePoint">
        ///  Evaluation point.
        /// </param>
        /// <param name="extend">
        ///  Extension mode.
        /// </param>
        /// <param name="fraction">
        ///  (out) Extended fraction coordinate of the evaluation point on the curve.
        /// </param>
        /// <param name="xyz">
        ///  (out) Closest point.
        /// </param>
        public void ClosestPointXY(DPoint3d spacePoint, ParameterExtensionCode extend, out double fraction, out DPoint3d xyz)
        { Bentley.Geometry.Common.Curve.ClosestPointXY((ICircularArc)this, spacePoint, extend, out fraction, out xyz); }

        #endregion
        #region IBoundedParametricCurve Members
        /// <summary>
        /// Return the fraction at a distance along the curve with no extensions
        /// Curve is assumed to have a natural start, fixed (by default 1.0) length, and end.
        ///
        /// </summary>
        /// <param name="startFraction">
        ///  Start fraction.
        /// </param>
        /// <param name="signedDistance">
        ///  Distance to search.
        /// </param>
        /// <param name="resultFraction">
        ///  Fraction result.
        /// </param>
        /// <returns>
        ///  True if any distance was traveled.
        /// </returns>
        public bool FractionAtSignedDistance(double startFraction, double signedDistance, out double resultFraction)
        { return Bentley.Geometry.Common.Curve.FractionAtSignedDistance((ICircularArc)this, startFraction, signedDistance, out resultFraction); }

        /// <summary>
        /// Return the fraction at a distance from a specified fraction along the xy-projection of the curve.
        /// Curve is assumed to have a natural start, fixed (by default 1.0) length, and end.
        ///
        /// </summary>
        /// <param name="startFraction">
        ///  Start fraction.
        /// </param>
        /// <param name="signedDistance">
        ///  xy-distance to search.
        /// </param>
        /// <param name="resultFraction">
        ///  Fraction result.
        /// </param>
        /// <returns>
        ///  True if any distance was traveled.
        /// </returns>
        public bool FractionAtSignedDistanceXY(double startFraction, double signedDistance, out double resultFraction)
        { return Bentley.Geometry.Common.Curve.FractionAtSignedDistanceXY((ICircularArc)this, startFraction, signedDistance, out resultFraction); }

        /// <summary>
        /// Search the curve for the point and fraction closest to a space point.
        /// </summary>
        /// <param name="spacePoint">
        ///  Evaluation point.
        /// </param>
        /// <param name="fraction">
        ///  (out) Extended fraction coordinate of the evaluation point on the curve.
        /// </param>
        /// <param name="xyz">
        ///  (out) Closest point.
        /// </param>
        public void ClosestPoint(DPoint3d spacePoint, out double fraction, out DPoint3d xyz)
        { Bentley.Geometry.Common.Curve.ClosestPoint((ICircularArc)this, spacePoint, out fraction, out xyz); }

        /// <summary>
        /// Search the xy-projection of the curve for the point and fraction closest to a space point.
        /// Please see the discussion for ClosestPoint.
        /// </summary>
        /// <param name="spacePoint">
        ///  Evaluation point.
        /// </param>
        /// <param name="fraction">
        ///  (out) Extended fraction coordinate of the evaluation point on the curve.
        /// </param>
        /// <param name="xyz">
        ///  (out) Closest point.
        /// </param>
        public void ClosestPointXY(DPoint3d spacePoint, out double fraction, out DPoint3d xyz)
        { Bentley.Geometry.Common.Curve.ClosestPointXY((ICircularArc)this, spacePoint, out fraction, out xyz); }

        #endregion

        /// <summary>
        /// Determine if the curve, when extended, is periodic from its natural start extended to its natural end.
        ///
        /// </summary>
        /// <param name="period">
        ///  (out) Period length (typically 1.0).
        /// </param>
        /// <returns>
        ///  True if periodic.
        /// </returns>
        public bool IsExtensionPeriodic(out double period)
        { return Bentley.Geometry.Common.Curve.IsExtensionPeriodic((ICircularArc)this, out period); }

        /// <summary>
        /// Determine if the curve is periodic from its natural start to its natural end.
        /// </summary>
        /// <returns>
        ///  True if periodic.
        /// </returns>
        public bool IsPeriodic()
        { return Bentley.Geometry.Common.Curve.IsPeriodic((ICircularArc)this); }

        /// <summary>
        /// Determine if the curve is &quot;closed&quot; from its natural start to its natural end.
        /// For context-free curve objects, this is a simple test as to whether the start and end points coincide.
        /// For context-full curves like Transitions Spirals, the test implicitly includes information such as bearings.
        ///
        /// </summary>
        /// <returns>
        ///  True if closed.
        /// </returns>
        public bool IsClosed()
        { return Bentley.Geometry.Common.Curve.IsClosed((ICircularArc)this); }
        #endregion
    }
}

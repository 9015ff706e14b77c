using System;
using Bentley.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;
#pragma warning disable 1591

namespace Bentley.Geometry.Common
{
    /// <summary>
    ///  Transition spiral data: spiral type, placement, start and end bearing and radius,
    ///  active fraction interval, and geometry.
    /// </summary>
    [Serializable]
    public class TransitionSpiral : NullGeometry, ITransitionSpiralConstruction, ITransitionSpiral
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public TransitionSpiral()
        {
            // do nothing
        }
        /// <summary>
        /// Unlike Spiral, this class also runs curve queries through the shared helper, so the
        /// stored fields are what those queries read.
        /// </summary>
        string mSpiralType;
        IPlacement mPlacement;
        Angle mStartBearing;
        /// <summary>
        /// Radii are stored raw; a zero or infinite radius is not rejected here, and how it is read
        /// is up to the shared helper.
        /// </summary>
        double mStartRadius;
        Angle mEndBearing;
        double mEndRadius;
        /// <summary>
        /// The active fractions are unbounded doubles; nothing forces start below end or both
        /// within [0..1], which fits the note that transition spirals accept fractions outside that
        /// range.
        /// </summary>
        double mActiveStartFraction;
        double mActiveEndFraction;
        IGeometry mGeom;

        #region ITransitionSpiralConstruction Members

        /// <summary>
        /// Get the value of spiralType for this instance.
        /// </summary>
        /// <returns>
        /// the string spiralType.
        /// </returns>
        public string GetSpiralType()
        {
            return mSpiralType;
        }

        /// <summary>
        /// Set the value of spiralType for this instance.
        /// </summary>
        /// <param name="spiralType">
        ///  souce string spiralType for this instance.
        /// </param>
        public bool SetSpiralType(string spiralType)
        {
            mSpiralType = spiralType;
            return true;
        }

        /// <summary>
        /// Get the value of placement for this instance.
        /// </summary>
        /// <returns>
        /// the IPlacement placement.
        /// </returns>
        public IPlacement GetPlacement()
        {
            return mPlacement;
        }

        /// <summary>
        /// Set the value of placement for this instance.
        /// </summary>
        /// <param name="placement">
        ///  souce IPlacement placement for this instance.
        /// </param>
        public bool SetPlacement(IPlacement placement)
        {
            mPlacement = placement;
            return true;
        }

        /// <summary>
        /// Get the value of startBearing for this instance.
        /// </summary>
        /// <returns>
        /// the Angle startBearing.
        /// </returns>
        public Angle GetStartBearing()
        {
            return mStartBearing;
        }

        /// <summary>
        /// Set the value of startBearing for this instance.
        /// </summary>
        /// <param name="startBearing">
        ///  souce Angle startBearing for this instance.
        /// </param>
        public bool SetStartBearing(Angle startBearing)
        {
            mStartBearing = startBearing;
            return true;
        }

        /// <summary>
        /// Get the value of startRadius for this instance.
        /// </summary>
        /// <returns>
        /// the double startRadius.
        /// </returns>
        public double GetStartRadius()
        {
            return mStartRadius;
        }

        /// <summary>
        /// Set the value of startRadius for this instance.
        /// </summary>
        /// <param name="startRadius">
        ///  souce double startRadius for this instance.
        /// </param>
        public bool SetStartRadius(double startRadius)
        {
            mStartRadius = startRadius;
            return true;
        }

        /// <summary>
        /// Get the value of endBearing for this instance.
        /// </summary>
        /// <returns>
        /// the Angle endBearing.
        /// </returns>
        public Angle GetEndBearing()
        {
            return mEndBearing;
        }

        /// <summary>
        /// Set the value of endBearing for this instance.
        /// </summary>
        /// <param name="endBearing">
        ///  souce Angle endBearing for this instance.
        /// </param>
        public bool SetEndBearing(Angle endBearing)
        {
            mEndBearing = endBearing;
            return true;
        }

        /// <summary>
        /// Get the value of endRadius for this instance.
        /// </summary>
        /// <returns>
        /// the double endRadius.
        /// </returns>
        public double GetEndRadius()
        {
            return mEndRadius;
        }

        /// <summary>
        /// Set the value of endRadius for this instance.
        /// </summary>
        /// <param name="endRadius">
        ///  souce double endRadius for this instance.
        /// </param>
        public bool SetEndRadius(double endRadius)
        {
            mEndRadius = endRadius;
            return true;
        }

        /// <summary>
        /// Get the value of activeStartFraction for this instance.
        /// </summary>
        /// <returns>
        /// the double activeStartFraction.
        /// </returns>
        public double GetActiveStartFraction()
        {
            return mActiveStartFraction;
        }

        /// <summary>
        /// Set the value of activeStartFraction for this instance.
        /// </summary>
        /// <param name="activeStartFraction">
        ///  souce double activeStartFraction for this instance.
        /// </param>
        public bool SetActiveStartFraction(double activeStartFraction)
        {
            // Setting one active fraction does not adjust the other, so callers setting both must
            // keep the pair consistent themselves.
            mActiveStartFraction = activeStartFraction;
            return true;
        }

        /// <summary>
        /// Get the value of activeEndFraction for this instance.
        /// </summary>
        /// <returns>
        /// the double activeEndFraction.
        /// </returns>
        public double GetActiveEndFraction()
        {
            return mActiveEndFraction;
        }

        /// <summary>
        /// Set the value of activeEndFraction for this instance.
        /// </summary>
        /// <param name="activeEndFraction">
        ///  souce double activeEndFraction for this instance.
        /// </param>
        public bool SetActiveEndFraction(double activeEndFraction)
        {
            mActiveEndFraction = activeEndFraction;
            return true;
        }

        /// <summary>
        /// Get the value of geometry for this instance.
        /// </summary>
        /// <returns>
        /// the IGeometry geometry.
        /// </returns>
        public IGeometry GetGeometry()
        {
            return mGeom;
        }

        /// <summary>
        /// Set the value of geometry for this instance.
        /// </summary>
        /// <param name="geometry">
        ///  souce IGeometry geometry for this instance.
        /// </param>
        public bool SetGeometry(IGeometry geometry)
        {
            // The geometry reference is replaced, not merged; passing null clears it.
            mGeom = geometry;
            return true;
        }

        /// <summary>
        /// Reports whether the current state is valid.
        /// </summary>
        /// <returns>
        ///  always true.
        /// </returns>
        public bool ValidateConstruction()
        { return true; }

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
        { Bentley.Geometry.Common.Curve.AppendPlaneIntersectionIntervals((ITransitionSpiral)this, plane, intervals); }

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
        { return Bentley.Geometry.Common.Curve.FractionAtSignedDistance((ITransitionSpiral)this, startFraction, signedDistance, extend, out resultFraction); }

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
        { return Bentley.Geometry.Common.Curve.FractionAtSignedDistanceXY((ITransitionSpiral)this, startFraction, signedDistance, extend, out resultFraction); }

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
        { Bentley.Geometry.Common.Curve.ClosestPoint((ITransitionSpiral)this, spacePoint, extend, out fraction, out xyz); }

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
        { Bentley.Geometry.Common.Curve.ClosestPointXY((ITransitionSpiral)this, spacePoint, extend, out fraction, out xyz); }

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
        { return Bentley.Geometry.Common.Curve.FractionAtSignedDistance((ITransitionSpiral)this, startFraction, signedDistance, out resultFraction); }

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
        { return Bentley.Geometry.Common.Curve.FractionAtSignedDistanceXY((ITransitionSpiral)this, startFraction, signedDistance, out resultFraction); }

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
        { Bentley.Geometry.Common.Curve.ClosestPoint((ITransitionSpiral)this, spacePoint, out fraction, out xyz); }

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
        { Bentley.Geometry.Common.Curve.ClosestPointXY((ITransitionSpiral)this, spacePoint, out fraction, out xyz); }

        #endregion
        /// <summary>
        /// Transition spirals accept fractions outside [0..1], so values beyond the ends are passed
        /// to the shared helper as extrapolation, not clamped.
        /// </summary>
        public DPoint3d PointAtFraction(double fraction)
        { return Bentley.Geometry.Common.Curve.PointAtFraction((ITransitionSpiral)this, fraction); }

        /// <summary>
        /// The derivative is in distance along the curve, so it has unit length wherever the
        /// parameterization follows arc length.
        /// </summary>
        public DPoint3d PointAtFraction(double fraction, out DVector3d derivative)
        { return Bentley.Geometry.Common.Curve.PointAtFraction((ITransitionSpiral)this, fraction, out derivative); }

        public DPoint3d PointAtFraction(double fraction, out DVector3d derivative1, out DVector3d derivative2)
        { return Bentley.Geometry.Common.Curve.PointAtFraction((ITransitionSpiral)this, fraction, out derivative1, out derivative2); }

        /// <summary>
        /// The full length comes from the shared helper and is not cached here, so changing the
        /// bearings, radii or active fractions changes the next result.
        /// </summary>
        public double Length()
        { return Bentley.Geometry.Common.Curve.Length((ITransitionSpiral)this); }

        /// <summary>
        /// The length between two fractions is worked out on each call; swapping fraction0 and
        /// fraction1 is left to the helper to handle.
        /// </summary>
        public double Length(double fraction0, double fraction1)
        { return Bentley.Geometry.Common.Curve.Length((ITransitionSpiral)this, fraction0, fraction1); }

        public double LengthXY()
        { return Bentley.Geometry.Common.Curve.LengthXY((ITransitionSpiral)this); }

        public double LengthXY(double fraction0, double fraction1)
        { return Bentley.Geometry.Common.Curve.LengthXY((ITransitionSpiral)this, fraction0, fraction1); }

        /// <summary>
        /// Stroking writes into the caller's collector; this class keeps no stroke state.
        /// </summary>
        public void Stroke(IStrokeOptions options, IStrokeCollector collector)
        { Bentley.Geometry.Common.Curve.Stroke((ITransitionSpiral)this, options, collector); }

        /// <summary>
        /// Continuity is reported by the shared helper for the spiral as a whole and is not derived
        /// from the stored fields here.
        /// </summary>
        public int DegreeOfContinuity()
        { return Bentley.Geometry.Common.Curve.DegreeOfContinuity((ITransitionSpiral)this); }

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
        { return Bentley.Geometry.Common.Curve.IsExtensionPeriodic((ITransitionSpiral)this, out period); }

        /// <summary>
        /// Determine if the curve is periodic from its natural start to its natural end.
        /// </summary>
        /// <returns>
        ///  True if periodic.
        /// </returns>
        public bool IsPeriodic()
        { return Bentley.Geometry.Common.Curve.IsPeriodic((ITransitionSpiral)this); }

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
        { return Bentley.Geometry.Common.Curve.IsClosed((ITransitionSpiral)this); }
    }
}
#pragma warning restore 1591

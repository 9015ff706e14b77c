/*
 * Holds a circular arc as a placement, a radius, a start angle and a sweep angle. All four are set
 * once by the constructor and handed back unchanged by GetCircularArc. Every curve query (point
 * evaluation, length, stroking, plane intersection, closest point, distance-to-fraction and
 * periodicity) is a one-line pass-through to a static Curve method. Each passes this object cast
 * to ICircularArc, so the compiler chooses Curve's circular-arc overload and the real computation
 * lives there rather than here. DispatchToDDHandler uses the same cast to route the arc to the
 * handler's circular-arc method.
 */
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Collections;
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Bentley.GeometryNET;

namespace Bentley.GeometryNET.Common
{
/// <summary>
/// An ellipse, supporting only circular cases.
/// </summary>
[Serializable]
public class CircularArc : NullGeometry, ICircularArc
    {
    /// <summary>
    /// Center and orientation of the arc. Per the constructor's parameter descriptions, both angles
    /// below are measured in this placement's xy plane.
    /// </summary>
    IPlacement mPlacement;
    /// <summary>
    /// Kept exactly as passed in; the shown code never checks its sign or whether it is zero.
    /// </summary>
    double mRadius;
    /// <summary>
    /// Angle from the placement's x axis to the arc's start point.
    /// </summary>
    Angle mStartAngle;
    /// <summary>
    /// Measured from the start angle, not from the x axis, so the end angle is start plus sweep.
    /// For example, a start of 30 degrees and a sweep of 90 degrees end at 120 degrees.
    /// </summary>
    Angle mSweepAngle;

    /// <summary>
    /// Construct from parameters
    /// </summary>
    /// <param name="placement"></param>
    /// <param name="radius"></param>
    /// <param name="startAngle"></param>
    /// <param name="sweepAngle"></param>
    public CircularArc(
        [DescriptionAttribute("Center and orientation")]
        IPlacement placement,
        [DescriptionAttribute("cicle radius.")]
        double radius,
        [DescriptionAttribute("Angle (in xy plane) from x axis to start.")]
        Angle startAngle,
        [DescriptionAttribute("Angle (in xy plane) from start to end.")]
        Angle sweepAngle
        )
    {
    // Values are stored without validation or copying. The caller's placement reference is shared,
    // and a null placement or any radius is accepted here, so any check is left to the code that
    // later reads these fields.
    this.mPlacement = placement;
    this.mRadius = radius;
    this.mStartAngle = startAngle;
    this.mSweepAngle = sweepAngle;
    }


    /// <inheritdoc />
    public void GetCircularArc(
        [DescriptionAttribute("Center and orientation")]
        out IPlacement placement,
        [DescriptionAttribute("cicle radius.")]
        out double radius,
        [DescriptionAttribute("Angle (in xy plane) from x axis to start.")]
        out Angle startAngle,
        [DescriptionAttribute("Angle (in xy plane) from start to end.")]
        out Angle sweepAngle
        )
        {
        // Returns what the constructor stored. The placement comes back as the same object
        // reference, not a copy, so it reflects any change made to that object since construction.
        placement = this.mPlacement;
        radius = this.mRadius;
        startAngle = this.mStartAngle;
        sweepAngle = this.mSweepAngle;
        }


    /// <inheritdoc />
    public override void DispatchToDDHandler (AbstractDDHandler handler)
        {
        // The cast makes overload resolution pick the handler's ICircularArc method rather than
        // any overload matching the concrete type. This completes the double dispatch begun by the
        // virtual call on this object.
        handler.DDHandle ((ICircularArc)this);
        }

    /// <inheritdoc />
    public DPoint3d PointAtFraction (double fraction) { return Curve.PointAtFraction ((ICircularArc)this, fraction); }

    /// <inheritdoc />
    public DPoint3d PointAtFraction (double fraction, out DVector3d derivative) { return Curve.PointAtFraction ((ICircularArc)this, fraction, out derivative); }

    /// <inheritdoc />
    public DPoint3d PointAtFraction (double fraction, out DVector3d derivative1, out DVector3d derivative2) { return Curve.PointAtFraction ((ICircularArc)this, fraction, out derivative1, out derivative2); }

    /// <inheritdoc />
    public double Length () { return Curve.Length ((ICircularArc)this); }

    /// <inheritdoc />
    public double Length (double fraction0, double fraction1) { return Curve.Length ((ICircularArc)this, fraction0, fraction1); }

    /// <inheritdoc />
    public double LengthXY () { return Curve.LengthXY ((ICircularArc)this); }

    /// <inheritdoc />
    public double LengthXY (double fraction0, double fraction1) { return Curve.LengthXY ((ICircularArc)this, fraction0, fraction1); }

    /// <inheritdoc />
    public void Stroke (IStrokeOptions options, IStrokeCollector collector) { Curve.Stroke ((ICircularArc)this, options, collector); }

    /// <inheritdoc />
    public int DegreeOfContinuity () { return Curve.DegreeOfContinuity ((ICircularArc)this); }

    /// <inheritdoc />
    public void AppendPlaneIntersectionIntervals (DPlane3d plane, IList<DSegment1d> intervals) { Curve.AppendPlaneIntersectionIntervals ((ICircularArc)this, plane, intervals); }

    /// <inheritdoc />
    public bool FractionAtSignedDistance (double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction) { return Curve.FractionAtSignedDistance ((ICircularArc)this, startFraction, signedDistance, extend, out resultFraction); }

    /// <inheritdoc />
    public bool FractionAtSignedDistanceXY (double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction) { return Curve.FractionAtSignedDistanceXY ((ICircularArc)this, startFraction, signedDistance, extend, out resultFraction); }

    /// <inheritdoc />
    public void ClosestPoint (DPoint3d spacePoint, ParameterExtensionCode extend, out double fraction, out DPoint3d xyz) { Curve.ClosestPoint ((ICircularArc)this, spacePoint, extend, out fraction, out xyz); }

    /// <inheritdoc />
    public void ClosestPointXY (DPoint3d spacePoint, ParameterExtensionCode extend, out double fraction, out DPoint3d xyz) { Curve.ClosestPointXY ((ICircularArc)this, spacePoint, extend, out fraction, out xyz); }

    /// <inheritdoc />
    public bool FractionAtSignedDistance (double startFraction, double signedDistance, out double resultFraction) { return Curve.FractionAtSignedDistance ((ICircularArc)this, startFraction, signedDistance, out resultFraction); }

    /// <inheritdoc />
    public bool FractionAtSignedDistanceXY (double startFraction, double signedDistance, out double resultFraction) { return Curve.FractionAtSignedDistanceXY ((ICircularArc)this, startFraction, signedDistance, out resultFraction); }

    /// <inheritdoc />
    public void ClosestPoint (DPoint3d spacePoint, out double fraction, out DPoint3d xyz) { Curve.ClosestPoint ((ICircularArc)this, spacePoint, out fraction, out xyz); }

    /// <inheritdoc />
    public void ClosestPointXY (DPoint3d spacePoint, out double fraction, out DPoint3d xyz) { Curve.ClosestPointXY ((ICircularArc)this, spacePoint, out fraction, out xyz); }

    /// <inheritdoc />
    public bool IsExtensionPeriodic (out double period) { return Curve.IsExtensionPeriodic ((ICircularArc)this, out period); }

    /// <inheritdoc />
    public bool IsPeriodic () { return Curve.IsPeriodic ((ICircularArc)this); }

    /// <inheritdoc />
    public bool IsClosed () { return Curve.IsClosed ((ICircularArc)this); }

    }

}

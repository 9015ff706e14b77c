/*
 * Wraps another ICircularArc, reached through Client from the GeometryProxy base, and presents it
 * again as an arc. GetCircularArc and every evaluation method forward to the client. The arc
 * values come straight from Client.GetCircularArc. Calls such as PointAtFraction, Length, Stroke
 * and ClosestPoint pass Client, not the proxy, to the static Curve methods, so their results
 * depend only on the wrapped arc's data. DispatchToDDHandler is the one exception: it hands the
 * proxy itself to the handler. Nothing is cached here, so any change in what the client reports
 * changes every answer the proxy gives.
 */
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

using Bentley.GeometryNET;

namespace Bentley.GeometryNET.Common
{
/// <summary>
/// Declares no fields of its own; all state lives in the wrapped client.
/// </summary>
public class CircularArcProxy: GeometryProxy<ICircularArc>, ICircularArc, IBoundedParametricCurve, IExtensibleParametricCurve
    {
    /// <summary>
    /// Proxy constructor
    /// </summary>
    /// <param name="client"></param>
    public CircularArcProxy (ICircularArc client): base (client)
        {
        }

    /// <inheritdoc />
    public void DispatchToDDHandler (AbstractDDHandler handler)
        {
        // Unlike the evaluation methods, this passes the proxy rather than Client, so the handler
        // sees the wrapper; the cast chooses the handler's ICircularArc overload.
        handler.DDHandle ((ICircularArc)this);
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
        {this.Client.GetCircularArc(out placement, out radius, out startAngle, out sweepAngle);}

    /// <inheritdoc />
    public DPoint3d PointAtFraction (double fraction) { return Curve.PointAtFraction (this.Client, fraction); }

    /// <inheritdoc />
    public DPoint3d PointAtFraction (double fraction, out DVector3d derivative) { return Curve.PointAtFraction (this.Client, fraction, out derivative); }

    /// <inheritdoc />
    public DPoint3d PointAtFraction (double fraction, out DVector3d derivative1, out DVector3d derivative2) { return Curve.PointAtFraction (this.Client, fraction, out derivative1, out derivative2); }

    /// <inheritdoc />
    public double Length () { return Curve.Length (this.Client); }

    /// <inheritdoc />
    public double Length (double fraction0, double fraction1) { return Curve.Length (this.Client, fraction0, fraction1); }

    /// <inheritdoc />
    public double LengthXY () { return Curve.LengthXY (this.Client); }

    /// <inheritdoc />
    public double LengthXY (double fraction0, double fraction1) { return Curve.LengthXY (this.Client, fraction0, fraction1); }

    /// <inheritdoc />
    public void Stroke (IStrokeOptions options, IStrokeCollector collector) { Curve.Stroke (this.Client, options, collector); }

    /// <inheritdoc />
    public int DegreeOfContinuity () { return Curve.DegreeOfContinuity (this.Client); }

    /// <inheritdoc />
    public void AppendPlaneIntersectionIntervals (DPlane3d plane, IList<DSegment1d> intervals) { Curve.AppendPlaneIntersectionIntervals (this.Client, plane, intervals); }

    /// <inheritdoc />
    public bool FractionAtSignedDistance (double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction) { return Curve.FractionAtSignedDistance (this.Client, startFraction, signedDistance, extend, out resultFraction); }

    /// <inheritdoc />
    public bool FractionAtSignedDistanceXY (double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction) { return Curve.FractionAtSignedDistanceXY (this.Client, startFraction, signedDistance, extend, out resultFraction); }

    /// <inheritdoc />
    public void ClosestPoint (DPoint3d spacePoint, ParameterExtensionCode extend, out double fraction, out DPoint3d xyz) { Curve.ClosestPoint (this.Client, spacePoint, extend, out fraction, out xyz); }

    /// <inheritdoc />
    public void ClosestPointXY (DPoint3d spacePoint, ParameterExtensionCode extend, out double fraction, out DPoint3d xyz) { Curve.ClosestPointXY (this.Client, spacePoint, extend, out fraction, out xyz); }

    /// <inheritdoc />
    public bool FractionAtSignedDistance (double startFraction, double signedDistance, out double resultFraction) { return Curve.FractionAtSignedDistance (this.Client, startFraction, signedDistance, out resultFraction); }

    /// <inheritdoc />
    public bool FractionAtSignedDistanceXY (double startFraction, double signedDistance, out double resultFraction) { return Curve.FractionAtSignedDistanceXY (this.Client, startFraction, signedDistance, out resultFraction); }

    /// <inheritdoc />
    public void ClosestPoint (DPoint3d spacePoint, out double fraction, out DPoint3d xyz) { Curve.ClosestPoint (this.Client, spacePoint, out fraction, out xyz); }

    /// <inheritdoc />
    public void ClosestPointXY (DPoint3d spacePoint, out double fraction, out DPoint3d xyz) { Curve.ClosestPointXY (this.Client, spacePoint, out fraction, out xyz); }

    /// <inheritdoc />
    public bool IsExtensionPeriodic (out double period) { return Curve.IsExtensionPeriodic (this.Client, out period); }

    /// <inheritdoc />
    public bool IsPeriodic () { return Curve.IsPeriodic (this.Client); }

    /// <inheritdoc />
    public bool IsClosed () { return Curve.IsClosed (this.Client); }

    }
}

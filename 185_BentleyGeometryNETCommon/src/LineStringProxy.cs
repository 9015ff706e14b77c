using System.Collections.Generic;

namespace Bentley.GeometryNET.Common
    {
    /// <summary>
    /// Presents a curve kind that <see cref="Curve"/> evaluates as a bounded and extensible
    /// parametric curve; every query is delegated to Curve with the client.
    /// </summary>
    public class CurvePrimitiveProxy<TClient> : GeometryProxy<TClient>, IBoundedParametricCurve, IExtensibleParametricCurve
        where TClient : IGeometry
        {
        public CurvePrimitiveProxy (TClient client) : base (client) { }

        public DPoint3d PointAtFraction (double fraction) { return Curve.PointAtFraction (Client, fraction); }
        public DPoint3d PointAtFraction (double fraction, out DVector3d derivative) { return Curve.PointAtFraction (Client, fraction, out derivative); }
        public DPoint3d PointAtFraction (double fraction, out DVector3d derivative1, out DVector3d derivative2) { return Curve.PointAtFraction (Client, fraction, out derivative1, out derivative2); }
        public double Length () { return Curve.Length (Client); }
        public double Length (double fraction0, double fraction1) { return Curve.Length (Client, fraction0, fraction1); }
        public double LengthXY () { return Curve.LengthXY (Client); }
        public double LengthXY (double fraction0, double fraction1) { return Curve.LengthXY (Client, fraction0, fraction1); }
        public void Stroke (IStrokeOptions options, IStrokeCollector collector) { Curve.Stroke (Client, options, collector); }
        public int DegreeOfContinuity () { return Curve.DegreeOfContinuity (Client); }
        public void AppendPlaneIntersectionIntervals (DPlane3d plane, IList<DSegment1d> intervals) { Curve.AppendPlaneIntersectionIntervals (Client, plane, intervals); }
        public bool FractionAtSignedDistance (double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction)
            { return Curve.FractionAtSignedDistance (Client, startFraction, signedDistance, extend, out resultFraction); }
        public bool FractionAtSignedDistanceXY (double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction)
            { return Curve.FractionAtSignedDistanceXY (Client, startFraction, signedDistance, extend, out resultFraction); }
        public bool FractionAtSignedDistance (double startFraction, double signedDistance, out double resultFraction)
            { return Curve.FractionAtSignedDistance (Client, startFraction, signedDistance, out resultFraction); }
        public bool FractionAtSignedDistanceXY (double startFraction, double signedDistance, out double resultFraction)
            { return Curve.FractionAtSignedDistanceXY (Client, startFraction, signedDistance, out resultFraction); }
        public void ClosestPoint (DPoint3d spacePoint, ParameterExtensionCode extend, out double fraction, out DPoint3d xyz) { Curve.ClosestPoint (Client, spacePoint, extend, out fraction, out xyz); }
        public void ClosestPointXY (DPoint3d spacePoint, ParameterExtensionCode extend, out double fraction, out DPoint3d xyz) { Curve.ClosestPointXY (Client, spacePoint, extend, out fraction, out xyz); }
        public void ClosestPoint (DPoint3d spacePoint, out double fraction, out DPoint3d xyz) { Curve.ClosestPoint (Client, spacePoint, out fraction, out xyz); }
        public void ClosestPointXY (DPoint3d spacePoint, out double fraction, out DPoint3d xyz) { Curve.ClosestPointXY (Client, spacePoint, out fraction, out xyz); }
        public bool IsExtensionPeriodic (out double period) { return Curve.IsExtensionPeriodic (Client, out period); }
        public bool IsPeriodic () { return Curve.IsPeriodic (Client); }
        public bool IsClosed () { return Curve.IsClosed (Client); }
        }

    /// <summary>A linestring read through its indexed data, as a parametric curve.</summary>
    public class LineStringProxy : CurvePrimitiveProxy<ILineStringGetIndexedData>
        {
        public LineStringProxy (ILineStringGetIndexedData client) : base (client) { }
        }

    /// <summary>A transition spiral, as a parametric curve.</summary>
    public class SpiralProxy : CurvePrimitiveProxy<ITransitionSpiral>
        {
        public SpiralProxy (ITransitionSpiral client) : base (client) { }
        }
    }

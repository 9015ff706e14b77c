/*
 * Wraps an IEllipticArc client behind the curve interfaces this class lists. GetEllipticArc reads
 * the arc's values straight from the client. Every point, length, stroke, distance, closest-point
 * and periodicity query hands the client, not the proxy, to a static Curve method, so the proxy
 * holds no arc data and computes nothing itself. Only DispatchToDDHandler exposes the proxy
 * object.
 */
using System.ComponentModel;

namespace Bentley.GeometryNET.Common
{
    /// <summary>
    /// EllipticArc
    /// </summary> 
    public class EllipticArcProxy : GeometryProxy<IEllipticArc>, IEllipticArc, IBoundedParametricCurve, IExtensibleParametricCurve
    {
        #region Constructors
        /// <summary>
        /// The client goes to the GeometryProxy base, and every forwarding member below reads it
        /// back through Client.
        /// </summary>
        public EllipticArcProxy(IEllipticArc client) : base(client){}
        #endregion

        /// <summary>
        /// Casting this to IEllipticArc makes the compiler pick the handler's IEllipticArc overload
        /// of DDHandle. The handler receives the proxy rather than the client, so its queries run
        /// through these forwarding members.
        /// </summary>
        public void DispatchToDDHandler(AbstractDDHandler handler) { handler.DDHandle((IEllipticArc)this); }

        /// <summary>
        /// The Description attributes from System.ComponentModel label each out value for tools
        /// that read them by reflection; the values pass through from the client unchanged.
        /// </summary>
        public void GetEllipticArc([Description("Center and orientation")]  out IPlacement placement, 
                                  [Description("radius on X axis of local system.")]  out double radiusA,
                                  [Description("radius on Y axis of local system.")]out double radiusB,
                                  [Description("Parametric angle of start point.")]  out Angle startAngle,
                                  [Description("Parametric angle of end point.")]   out Angle sweepAngle)
        {Client.GetEllipticArc(out placement, out radiusA, out radiusB, out startAngle, out sweepAngle);}
        
        // extension methods defined in IPrimitiveCurve.cs
        public DPoint3d PointAtFraction(double fraction) { return Bentley.GeometryNET.Common.Curve.PointAtFraction(Client, fraction); }
        public DPoint3d PointAtFraction(double fraction, out DVector3d derivative) { return Bentley.GeometryNET.Common.Curve.PointAtFraction(Client, fraction, out derivative); }
        /// <summary>
        /// All three outputs come from one Curve call on the client, so they refer to the same
        /// fraction.
        /// </summary>
        public DPoint3d PointAtFraction(double fraction, out DVector3d derivative1, out DVector3d derivative2) { return Bentley.GeometryNET.Common.Curve.PointAtFraction(Client, fraction, out derivative1, out derivative2); }

        /// <summary>
        /// Nothing is cached here; each call runs Curve.Length on the client again.
        /// </summary>
        public double Length() { return Bentley.GeometryNET.Common.Curve.Length(Client); }
        /// <summary>
        /// The two fractions reach Curve unchanged, so any ordering or range rule is applied there,
        /// not here.
        /// </summary>
        public double Length(double fraction0, double fraction1) { return Bentley.GeometryNET.Common.Curve.Length(Client, fraction0, fraction1); }
        public double LengthXY() { return Bentley.GeometryNET.Common.Curve.LengthXY(Client); }
        public double LengthXY(double fraction0, double fraction1) { return Bentley.GeometryNET.Common.Curve.LengthXY(Client, fraction0, fraction1); }
        /// <summary>
        /// Output goes into the caller's collector, which the proxy neither creates nor clears.
        /// </summary>
        public void Stroke(IStrokeOptions options, IStrokeCollector collector) { Bentley.GeometryNET.Common.Curve.Stroke(Client, options, collector); }

        // extension methods defined in ICurve.cs
        public int DegreeOfContinuity() { return Bentley.GeometryNET.Common.Curve.DegreeOfContinuity(Client); }

        // extension methods defined in ISweepable.cs
        public void AppendPlaneIntersectionIntervals(DPlane3d plane, System.Collections.Generic.IList<DSegment1d> intervals) { Bentley.GeometryNET.Common.Curve.AppendPlaneIntersectionIntervals(Client, plane, intervals); }

        // Extension methods defined in IGeometry.cs
        public bool FractionAtSignedDistance(double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction) { return Bentley.GeometryNET.Common.Curve.FractionAtSignedDistance(Client, startFraction, signedDistance, extend, out resultFraction); }
        public bool FractionAtSignedDistanceXY(double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction) { return Bentley.GeometryNET.Common.Curve.FractionAtSignedDistanceXY(Client, startFraction, signedDistance, extend, out resultFraction); }
        /// <summary>
        /// The extend code is forwarded as given, so Curve decides whether the returned fraction
        /// may leave the arc's bounds.
        /// </summary>
        public void ClosestPoint(DPoint3d spacePoint, ParameterExtensionCode extend, out double fraction, out DPoint3d xyz) { Bentley.GeometryNET.Common.Curve.ClosestPoint(Client, spacePoint, extend, out fraction, out xyz); }
        public void ClosestPointXY(DPoint3d spacePoint, ParameterExtensionCode extend, out double fraction, out DPoint3d xyz) { Bentley.GeometryNET.Common.Curve.ClosestPointXY(Client, spacePoint, extend, out fraction, out xyz); }

        /// <summary>
        /// Overloads without an extension code call their own Curve overloads; the proxy does not
        /// supply a code of its own.
        /// </summary>
        public bool FractionAtSignedDistance(double startFraction, double signedDistance, out double resultFraction) { return Bentley.GeometryNET.Common.Curve.FractionAtSignedDistance(Client, startFraction, signedDistance, out resultFraction); }
        public bool FractionAtSignedDistanceXY(double startFraction, double signedDistance, out double resultFraction) { return Bentley.GeometryNET.Common.Curve.FractionAtSignedDistanceXY(Client, startFraction, signedDistance, out resultFraction); }
        public void ClosestPoint(DPoint3d spacePoint, out double fraction, out DPoint3d xyz) { Bentley.GeometryNET.Common.Curve.ClosestPoint(Client, spacePoint, out fraction, out xyz); }
        public void ClosestPointXY(DPoint3d spacePoint, out double fraction, out DPoint3d xyz) { Bentley.GeometryNET.Common.Curve.ClosestPointXY(Client, spacePoint, out fraction, out xyz); }

        // Extension methods defined in IBoundedCurve.cs
        public bool IsExtensionPeriodic(out double period) { return Bentley.GeometryNET.Common.Curve.IsExtensionPeriodic(Client, out period); }
        public bool IsPeriodic() { return Bentley.GeometryNET.Common.Curve.IsPeriodic(Client); }
        public bool IsClosed() { return Curve.IsClosed(Client); }

    } // EllipticArc
}

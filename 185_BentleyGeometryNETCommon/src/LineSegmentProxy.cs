/*
 * Wraps an ILineSegment client so it can be used through the curve interfaces this class lists.
 * GetLineSegment returns the client's two endpoints directly. Every evaluation, length, stroke,
 * distance, closest-point and periodicity query passes the client to a static Curve method, so the
 * proxy stores no coordinates and does no geometry itself. DispatchToDDHandler is the one member
 * that hands out the proxy.
 */
using System.ComponentModel;

namespace Bentley.GeometryNET.Common
{
    public class LineSegmentProxy : GeometryProxy<ILineSegment>, ILineSegment, IBoundedParametricCurve, IExtensibleParametricCurve
    {
        #region Constructors
        /// <summary>
        /// Keeps nothing beyond what the GeometryProxy base holds; Client in the members below is
        /// the base's view of the wrapped segment.
        /// </summary>
        public LineSegmentProxy(ILineSegment client) : base(client){}
        #endregion

        /// <summary>
        /// The ILineSegment cast selects that overload of DDHandle at compile time, and the handler
        /// gets the proxy, not the client.
        /// </summary>
        public void DispatchToDDHandler(AbstractDDHandler handler) { handler.DDHandle((ILineSegment)this); }

        /// <summary>
        /// Both endpoints come from one call on the client; the Description attributes only label
        /// the parameters and do not change the values.
        /// </summary>
        public void GetLineSegment([Description("Start coordinates.")] out DPoint3d startPoint, [Description("End coordinates.")] out DPoint3d endPoint)
        {Client.GetLineSegment(out startPoint, out endPoint);}

        // extension methods defined in IPrimitiveCurve.cs
        public DPoint3d PointAtFraction(double fraction) { return Bentley.GeometryNET.Common.Curve.PointAtFraction(Client, fraction); }
        public DPoint3d PointAtFraction(double fraction, out DVector3d derivative) { return Bentley.GeometryNET.Common.Curve.PointAtFraction(Client, fraction, out derivative); }
        /// <summary>
        /// The first and second derivatives are filled by the same Curve call on the client as the
        /// returned point.
        /// </summary>
        public DPoint3d PointAtFraction(double fraction, out DVector3d derivative1, out DVector3d derivative2) { return Bentley.GeometryNET.Common.Curve.PointAtFraction(Client, fraction, out derivative1, out derivative2); }

        public double Length() { return Bentley.GeometryNET.Common.Curve.Length(Client); }
        /// <summary>
        /// Fractions are passed to Curve unchanged, so a reversed or out-of-range pair gets
        /// whatever handling Curve.Length gives it.
        /// </summary>
        public double Length(double fraction0, double fraction1) { return Bentley.GeometryNET.Common.Curve.Length(Client, fraction0, fraction1); }
        public double LengthXY() { return Bentley.GeometryNET.Common.Curve.LengthXY(Client); }
        public double LengthXY(double fraction0, double fraction1) { return Bentley.GeometryNET.Common.Curve.LengthXY(Client, fraction0, fraction1); }
        /// <summary>
        /// The caller owns both options and collector; the proxy passes them to Curve without
        /// reading them.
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
        /// Fraction and point are outputs of the same Curve.ClosestPoint call, and extend is passed
        /// through, so any handling of points beyond the ends depends on Curve and the code given.
        /// </summary>
        public void ClosestPoint(DPoint3d spacePoint, ParameterExtensionCode extend, out double fraction, out DPoint3d xyz) { Bentley.GeometryNET.Common.Curve.ClosestPoint(Client, spacePoint, extend, out fraction, out xyz); }
        public void ClosestPointXY(DPoint3d spacePoint, ParameterExtensionCode extend, out double fraction, out DPoint3d xyz) { Bentley.GeometryNET.Common.Curve.ClosestPointXY(Client, spacePoint, extend, out fraction, out xyz); }

        /// <summary>
        /// This overload takes no extension code and reaches a different Curve overload; it does
        /// not fill in a code itself.
        /// </summary>
        public bool FractionAtSignedDistance(double startFraction, double signedDistance, out double resultFraction) { return Bentley.GeometryNET.Common.Curve.FractionAtSignedDistance(Client, startFraction, signedDistance, out resultFraction); }
        public bool FractionAtSignedDistanceXY(double startFraction, double signedDistance, out double resultFraction) { return Bentley.GeometryNET.Common.Curve.FractionAtSignedDistanceXY(Client, startFraction, signedDistance, out resultFraction); }
        public void ClosestPoint(DPoint3d spacePoint, out double fraction, out DPoint3d xyz) { Bentley.GeometryNET.Common.Curve.ClosestPoint(Client, spacePoint, out fraction, out xyz); }
        public void ClosestPointXY(DPoint3d spacePoint, out double fraction, out DPoint3d xyz) { Bentley.GeometryNET.Common.Curve.ClosestPointXY(Client, spacePoint, out fraction, out xyz); }

        // Extension methods defined in IBoundedCurve.cs
        public bool IsExtensionPeriodic(out double period) { return Bentley.GeometryNET.Common.Curve.IsExtensionPeriodic(Client, out period); }
        /// <summary>
        /// The periodicity queries and IsClosed all receive the client rather than the proxy.
        /// </summary>
        public bool IsPeriodic() { return Bentley.GeometryNET.Common.Curve.IsPeriodic(Client); }
        public bool IsClosed() { return Curve.IsClosed(Client); }

    } // LineSegment
}

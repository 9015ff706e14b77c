using Bentley.Geometry;
using System;
using System.Collections.Generic;

namespace Bentley.Geometry.Common
{
    /// <summary>
    /// Implements IBoundedParametricCurve and incorporates a proxy object to delegate the access to the point-sequence.
    /// </summary>
    public class LineStringProxy : GeometryProxy<ILineStringGetIndexedData>, IBoundedParametricCurve, IExtensibleParametricCurve /*delegate to Curve static*/
    {
        /// <summary>
        /// LineStringProxy constructor.
        /// </summary>
        /// <param name="client">Line string data to which queries are delegated</param>
        public LineStringProxy(ILineStringGetIndexedData client) : base(client) { }
        #region IParametricCurve methods
        /// <summary>
        /// Return a point in space on the line string at a fractional position.
        /// <para>
        /// This is a wrapper for the Curve.PointAtFraction static method.
        /// </para></summary>
        /// <param name="fraction">Fraction of the line string at which to evaluate.</param>
        /// <returns>Point at the input fraction.</returns>
        public DPoint3d PointAtFraction(double fraction) { return Curve.PointAtFraction(Client, fraction); }
        /// <summary>
        /// Return a point in space on the line string with the derivative wrt fraction along the curve at the given fraction.
        /// <para>
        /// This is a wrapper for the Curve.PointAtFraction static method.
        /// </para></summary>
        /// <param name="fraction">Fraction of the line string at which to evaluate.</param>
        /// <param name="derivative">Vector derivative DXYZ/dFraction at evaluated point</param>
        /// <returns>Point at the input fraction.</returns>
        public DPoint3d PointAtFraction(double fraction, out DVector3d derivative) { return Curve.PointAtFraction(Client, fraction, out derivative); }
        /// <summary>
        /// Return a point in space on the line string with first and second derivatives wrt fraction along the curve at the given fraction.
        /// <para>
        /// This is a wrapper for the Curve.PointAtFraction static method.
        /// </para></summary>
        /// <param name="fraction">Fraction of the line string at which to evaluate.</param>
        /// <param name="derivative1">First derivative</param>
        /// <param name="derivative2">Second derivative (zero for line strings)</param>
        /// <returns>Point at the input fraction.</returns>
        public DPoint3d PointAtFraction(double fraction, out DVector3d derivative1, out DVector3d derivative2) { return Curve.PointAtFraction(Client, fraction, out derivative1, out derivative2); }
        #endregion IParametricCurve methods
        #region LengthMethods
        /// <summary>
        /// Return the length of the whole line string.
        /// <para>
        /// This is a wrapper for the Curve.Length static method.
        /// </para></summary>
        /// <returns>Length</returns>
        public double Length() { return Curve.Length(Client); }
        /// <summary>
        /// Return the length of the line string between two fractions.
        /// <para>
        /// This is a wrapper for the Curve.Length static method.
        /// </para></summary>
        /// <param name="fraction0">Start fraction</param>
        /// <param name="fraction1">End fraction</param>
        /// <returns>Length</returns>
        public double Length(double fraction0, double fraction1) { return Curve.Length(Client, fraction0, fraction1); }
        /// <summary>
        /// Return the xy-length of the whole line string.
        /// <para>
        /// This is a wrapper for the Curve.LengthXY static method.
        /// </para></summary>
        /// <returns>Length</returns>
        public double LengthXY() { return Curve.LengthXY(Client); }
        /// <summary>
        /// Return the xy-length of the line string between two fractions.
        /// <para>
        /// This is a wrapper for the Curve.LengthXY static method.
        /// </para></summary>
        /// <param name="fraction0">Start fraction</param>
        /// <param name="fraction1">End fraction</param>
        /// <returns>Length</returns>
        public double LengthXY(double fraction0, double fraction1) { return Curve.LengthXY(Client, fraction0, fraction1); }
        #endregion LengthMethods
        #region StrokingMethods
        /// <summary>
        /// Stroke a line string.
        /// <para>
        /// This is a wrapper for the Curve.Stroke static method.
        /// </para></summary>
        /// <param name="options">Stroking options.</param>
        /// <param name="collector">Output points, derivatives, secondDerivatives collected.</param>
        public void Stroke(IStrokeOptions options, IStrokeCollector collector) { Curve.Stroke(Client, options, collector); }
        #endregion StrokingMethods
        #region EntityCurveContentsMethods
        /// <summary>
        /// Query the request entity's degree of continuity (-1 for discontinuous, 0 for geometric, 1 for first derivative, 2 for second derivative, etc).
        /// <para>
        /// This is a wrapper for the Curve.DegreeOfContinuity static method.
        /// </para></summary>
        /// <returns>Continuity degree</returns>
        public int DegreeOfContinuity() { return Curve.DegreeOfContinuity(Client); }

        /// <summary>
        /// Accumulate fractional intervals of plane intersection to given intervals list.
        /// <para>
        /// This is a wrapper for the Curve.AppendPlaneIntersectionIntervals static method.
        /// </para></summary>
        /// <param name="plane">Candidate intersecting plane</param>
        /// <param name="intervals">Intervals of intersection</param>
        public void AppendPlaneIntersectionIntervals(DPlane3d plane, IList<DInterval1d> intervals) { Curve.AppendPlaneIntersectionIntervals((ILineString)Client, plane, intervals); }

        /// <summary>
        /// <para>
        /// @brief </para>Convert an arc length measurement (curve distance) to a fraction.
        /// <para>
        /// @details This is a wrapper for the static Curve.FractionAtSignedDistance method.
        /// </para></summary>
        /// <param name="startFraction">Start fraction</param>
        /// <param name="signedDistance">Signed distance</param>
        /// <param name="extend">Extension code</param>
        /// <param name="resultFraction">Result fraction</param>
        /// <returns>True of successful</returns>
        public bool FractionAtSignedDistance(double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction)
            { return Curve.FractionAtSignedDistance(Client, startFraction, signedDistance, extend, out resultFraction); }

        /// <summary>
        /// <para>
        /// @brief</para> Convert an xy arc length measurement (xy-curve distance) to a fraction.
        /// <para>
        /// @details This is a wrapper for the static Curve.FractionAtSignedDistanceXY method.
        /// </para></summary>
        /// <param name="startFraction">Start fraction</param>
        /// <param name="signedDistance">Signed distance</param>
        /// <param name="extend">Extension code</param>
        /// <param name="resultFraction">Result fraction</param>
        /// <returns>True if successful</returns>
        public bool FractionAtSignedDistanceXY(double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction)
            { return Curve.FractionAtSignedDistanceXY(Client, startFraction, signedDistance, extend, out resultFraction); }

        /// <summary>
        /// <para>
        /// @brief</para> Find the closest point on a curve to a given 3d space point (general 3d), with fraction, fraction fixup, and point output.
        /// <para>
        /// @details This is a wrapper for the static Curve.ClosestPoint method.
        /// </para></summary>
        /// <param name="spacePoint">Spaec point</param>
        /// <param name="extend">Extension code</param>
        /// <param name="fraction">Fraction on representation to search for closest point</param>
        /// <param name="xyz">Point on geometry corresponding to closest point</param>
        public void ClosestPoint(DPoint3d spacePoint, ParameterExtensionCode extend, out double fraction, out DPoint3d xyz)
            { Curve.ClosestPoint(Client, spacePoint, extend, out fraction, out xyz); }

        /// <summary>
        /// <para>
        /// @brief </para>Find the closest point on a curve to a given 3d space point (xy-tolerant), with fraction, fraction fixup, and point output.
        /// <para>
        /// @details This is a wrapper for the static Curve.ClosestPointXY method.
        /// </para></summary>
        /// <param name="spacePoint">Space point</param>
        /// <param name="extend">Extension code</param>
        /// <param name="fraction">Fraction on representation to search for closest point</param>
        /// <param name="xyz">Point on geometry corresponding to closest point</param>
        public void ClosestPointXY(DPoint3d spacePoint, ParameterExtensionCode extend, out double fraction, out DPoint3d xyz)
            { Curve.ClosestPointXY(Client, spacePoint, extend, out fraction, out xyz); }

        /// <summary>
        /// <para>
        /// @brief </para>Convert an arc length measurement (curve distance) to a fraction.
        /// <para>
        /// @details This is a wrapper for the static Curve.FractionAtSignedDistance method.
        /// </para></summary>
        /// <param name="startFraction">Start fraction</param>
        /// <param name="signedDistance">Signed distance</param>
        /// <param name="resultFraction">Result fraction</param>
        /// <returns>True if successful</returns>
        public bool FractionAtSignedDistance(double startFraction, double signedDistance, out double resultFraction)
            { return Curve.FractionAtSignedDistance(Client, startFraction, signedDistance, out resultFraction); }

        /// <summary>
        /// <para>
        /// @brief </para>Convert an xy arc length measurement (xy-curve distance) to a fraction.
        /// <para>
        /// @details This is a wrapper for the static Curve.FractionAtSignedDistanceXY method.
        /// </para></summary>
        /// <param name="startFraction">Start fraction</param>
        /// <param name="signedDistance">Signed distance</param>
        /// <param name="resultFraction">Result fraction</param>
        /// <returns>True if successful</returns>
        public bool FractionAtSignedDistanceXY(double startFraction, double signedDistance, out double resultFraction)
            { return Curve.FractionAtSignedDistanceXY(Client, startFraction, signedDistance, out resultFraction); }

        /// <summary>
        /// <para>
        /// @brief </para>Find the closest point on a curve to a given 3d space point (general 3d), with fraction, fraction fixup, and point output.
        /// <para>
        /// @details This is a wrapper for the static Curve.ClosestPoint method.
        /// </para></summary>
        /// <param name="spacePoint">Space point</param>
        /// <param name="fraction">Fraction on representation to search for closest point</param>
        /// <param name="xyz">Point on geometry corresponding to closest point</param>
        public void ClosestPoint(DPoint3d spacePoint, out double fraction, out DPoint3d xyz)
            { Curve.ClosestPoint(Client, spacePoint, out fraction, out xyz); }

        /// <summary>
        /// <para>
        /// @brief </para>Find the closest point on a curve to a given 3d space point (xy-tolerant), with fraction, fraction fixup, and point output.
        /// <para>
        /// @details This is a wrapper for the static Curve.ClosestPointXY method.
        /// </para></summary>
        /// <param name="spacePoint">Space point</param>
        /// <param name="fraction">Fraction on representation to search for closest point</param>
        /// <param name="xyz">Point on geometry corresponding to closest point</param>
        public void ClosestPointXY(DPoint3d spacePoint, out double fraction, out DPoint3d xyz)
            { Curve.ClosestPointXY(Client, spacePoint, out fraction, out xyz); }

        /// <summary>
        /// <para>
        /// @brief </para>Query if the curve is periodic in extended space.
        /// <para>
        /// @details This is a wrapper for the static Curve.IsExtensionPeriodic method.
        /// </para></summary>
        /// <param name="period">Period for extended space, as a fraction in base parameter space</param>
        /// <returns>True if periodic</returns>
        public bool IsExtensionPeriodic(out double period)
            { return Curve.IsExtensionPeriodic(Client, out period); }

        /// <summary>
        /// <para>
        /// @brief </para>Query if the curve is periodic in base space.
        /// <para>
        /// @details This is a wrapper for the static Curve.IsPeriodic method.
        /// </para></summary>
        /// <returns>True if periodic</returns>
        public bool IsPeriodic()
            { return Curve.IsPeriodic(Client); }

        /// <summary>
        /// <para>
        ///  @brief </para>Query if the curve is physically closed.
        /// <para>
        /// @details This is a wrapper for the static Curve.IsClosed method.
        /// </para></summary>
        /// <returns>True if closed</returns>
        public bool IsClosed()
            { return Curve.IsClosed(Client); }
        #endregion EntityCurveContentsMethods
    }
}

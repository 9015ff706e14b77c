namespace Bentley.GeometryNET.Common
    {
/// <summary>
/// Interface for classes which can supply points (as parameters) at fractional parametric positions
/// along curves, in SOLUTION mode.
/// </summary>
/// <remarks>
///
/// The methods defined here differ from
/// <see cref="IBoundedParametricCurve"/>
///
/// because certain parametric curves have the ability to follow their general inverse definition (e.g.
/// parameter range 0..1 for bezier and b-spline curves) and can have their fraction parameters extended
/// continuously beyond the 0..1 range.
/// <para>
///
/// As with
/// <see cref="IBoundedParametricCurve"/>
/// this method does NOT apply fraction correction from knots vector.
///
/// </para>
/// </remarks>
    public interface IExtensibleParametricCurve
        {

        /// <summary>
        /// Return true if the extended from of the curve is periodic.
        /// </summary>
        /// <param name="period"> [OUT] if part of a periodic containing curve, the period as a multiple of the 0..1 space.</param>
        [System.ComponentModel.Description ("Return true if the extended form of the curve is periodic.")]
        bool IsExtensionPeriodic
            ([System.ComponentModel.Description
            ("If part of a periodic containing curve, the period as a multiple of the 0..1 space.")]
out double period);

/// <summary>
/// Get the closest point and its fractional coordinate.
/// </summary>
/// <param name="spacePoint">point to test</param>
/// <param name="extend">enum for how to extend the curve.</param>
/// <param name="fraction">[OUT] closest point fraction</param>
/// <param name="xyz">[OUT] closest point xyz</param>
        [System.ComponentModel.Description ("Return the closest point and its fractional coordinate.")]
        void ClosestPoint
            (Bentley.GeometryNET.DPoint3d spacePoint, Bentley.GeometryNET.ParameterExtensionCode extend,
            out double fraction, out Bentley.GeometryNET.DPoint3d xyz);

/// <summary>
/// Get the closest point along an extended curve in an xy-view
/// </summary>
/// <param name="spacePoint">point to test</param>
/// <param name="extend">enum for how to extend the curve.</param>
/// <param name="fraction">[OUT] closest point fraction</param>
/// <param name="xyz">[OUT] closest point xyz</param>
        [System.ComponentModel.Description ("Return the closest point, measuring as viewed in the xy plnae, and its fractional coordinate.")]
        void ClosestPointXY
            (Bentley.GeometryNET.DPoint3d spacePoint, Bentley.GeometryNET.ParameterExtensionCode extend,
            out double fraction, out Bentley.GeometryNET.DPoint3d xyz);

/// <summary>
/// Starting at a point on the curve, travel a specified signed distance along the curve
/// (limited to range of the curve.  Return the fraction matching that travel distance and a flag to indicate whether the traveled is in bounds.
/// </summary>
        [System.ComponentModel.Description ("Return the fraction and point reached by moving a signed distance along the curve.\r\n     If distance is too large, return false with the closest endpoint")]
        bool FractionAtSignedDistance
            (double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction);

/// <summary>
/// As in
/// <see cref="FractionAtSignedDistance"/>
/// but measuring distance and xy coordinates in the xy-plane.
/// </summary>
        [System.ComponentModel.Description ("Return the fraction and point reached by moving a signed distance along the curve,\r\n                measuring as viewed in the xy plane.\r\n     If distance is too large, return false with the closest endpoint")]
        bool FractionAtSignedDistanceXY
            (double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction);
        }

    /// <summary>
    /// Geometry that also exposes its underlying native object and supports extension data.
    /// </summary>
    public interface IExtendableGeometry : IGeometry, Bentley.Collections.IExtendable
        {
        object NativeGeometry
            {
            get;
            }
        }

    /// <summary>
    /// Indexed point access; a false return means the index could not be read, with no exception
    /// thrown.
    /// </summary>
    public interface ILineStringGetIndexedData : ILineString
        {
        bool TryGetPoint (int index, out Bentley.GeometryNET.DPoint3d value);
        }

    /// <summary>
    /// Writes a point by index; false means the write was refused.
    /// </summary>
    public interface ILineStringSetIndexedData
        {
        bool TrySetPoint (int index, Bentley.GeometryNET.DPoint3d value);
        }

    /// <summary>
    /// Indexed reads of control points, weights and knots, each returning false on failure.
    /// </summary>
    public interface IBsplineCurveGetIndexedData : IBsplineCurve
        {
        bool TryGetControlPoint (int index, out Bentley.GeometryNET.DPoint3d value);
        bool TryGetWeight (int index, out double value);
        bool TryGetKnot (int index, out double value);
        }

    /// <summary>
    /// Surface form; knots are indexed separately for the U and V directions.
    /// </summary>
    public interface IBsplineSurfaceGetIndexedData : IBsplineSurface
        {
        bool TryGetControlPoint (int index, out Bentley.GeometryNET.DPoint3d value);
        bool TryGetWeight (int index, out double value);
        bool TryGetKnotU (int index, out double value);
        bool TryGetKnotV (int index, out double value);
        }

    /// <summary>
    /// Indexed writes; false means the value was not stored.
    /// </summary>
    public interface IBsplineCurveSetIndexedData
        {
        bool TrySetControlPoint (int index, Bentley.GeometryNET.DPoint3d value);
        bool TrySetWeight (int index, double value);
        bool TrySetKnot (int index, double value);
        }

    public interface IBsplineSurfaceSetIndexedData
        {
        bool TrySetControlPoint (int index, Bentley.GeometryNET.DPoint3d value);
        bool TrySetWeight (int index, double value);
        bool TrySetKnotU (int index, double value);
        bool TrySetKnotV (int index, double value);
        }

    /// <summary>
    /// Indexed reads of the interpolation points and their knots.
    /// </summary>
    public interface IInterpolatingCurveGetIndexedData : IInterpolatingCurve
        {
        bool TryGetPoint (int index, out Bentley.GeometryNET.DPoint3d value);
        bool TryGetKnot (int index, out double value);
        }

    public interface IInterpolatingCurveSetIndexedData
        {
        bool TrySetPoint (int index, Bentley.GeometryNET.DPoint3d value);
        bool TrySetKnot (int index, double value);
        }

    /// <summary>
    /// Each table has its own values and a separate index array into them, so a coord and its coord
    /// index are read through different methods.
    /// </summary>
    public interface IIndexedMeshGetIndexedData : IIndexedMesh
        {
        bool TryGetCoord (int index, out Bentley.GeometryNET.DPoint3d value);
        bool TryGetCoordIndex (int index, out int value);
        bool TryGetParam (int index, out Bentley.GeometryNET.DPoint2d value);
        bool TryGetParamIndex (int index, out int value);
        bool TryGetNormal (int index, out Bentley.GeometryNET.DVector3d value);
        bool TryGetNormalIndex (int index, out int value);
        /// <summary>
        /// Colors are stored as three-component vectors.
        /// </summary>
        bool TryGetColor (int index, out Bentley.GeometryNET.DVector3d value);
        bool TryGetColorIndex (int index, out int value);
        }

    /// <summary>
    /// Writes go to the values and the index arrays separately; keeping the two in step is up to
    /// the caller.
    /// </summary>
    public interface IIndexedMeshSetIndexedData
        {
        bool TrySetCoord (int index, Bentley.GeometryNET.DPoint3d value);
        bool TrySetCoordIndex (int index, int value);
        bool TrySetParam (int index, Bentley.GeometryNET.DPoint2d value);
        bool TrySetParamIndex (int index, int value);
        bool TrySetNormal (int index, Bentley.GeometryNET.DVector3d value);
        bool TrySetNormalIndex (int index, int value);
        bool TrySetColor (int index, Bentley.GeometryNET.DVector3d value);
        bool TrySetColorIndex (int index, int value);
        }

/// <summary>
/// Interface for geometry objects that are B-spline-like in that they have bezier Segments that can be accessed directly.
/// </summary>
/// <remarks>
///
/// Note that the Bezier structures are different in 3-point BSpline and b-spline4dCurves.
/// <para>
///
/// This interface is generic to both.  Users are responsible of using
/// <c> GetPoleLength </c> as appropriate.
/// </para>
/// </remarks>
    public interface IBsplineGetIndexedBezier
        {
        /// <summary>
        /// The geometry whose bezier segments are exposed here.
        /// </summary>
        IGeometry ParentGeometry
            {
            get;
            }

        /// <summary>
        /// Valid bezier indices run from zero to this count minus one.
        /// </summary>
        int GetBezierCount ();

/// <summary>
/// Get the order of the curve
/// </summary>
/// <returns>
/// Get the order of the curve.
/// </returns>
        int GetOrder ();

/// <summary>
/// Copy the inidex <c> bezierIndex</c> bezier into the callers buffer.
/// </summary>
/// <param name="bezierIndex"> index of bezier</param>
/// <param name="points"> Pole buffer for receiving the bezier points</param>
/// <param name="knot0">[OUT] left knot value for bezier</param>
/// <param name="knot1">[OUT] right knot value for bezier</param>
/// <param name="isRational">[OUT] true if rational.  If raitonal, the points are homogeneous point4d's.</param>
/// <param name="order">Number of definition points used.</param>
        bool TryGetIndexedBezier (int bezierIndex, Bentley.GeometryNET.DPoint4d[] points,
             out double knot0, out double knot1, out bool isRational, out int order);

        /// <summary>
        /// Short form that reports only the order and omits the knots and the rational flag; the
        /// buffer must hold at least order points.
        /// </summary>
        bool TryGetIndexedBezier (int bezierIndex, Bentley.GeometryNET.DPoint4d[] points, out int order);

/// <summary>
/// Search for an interval where the knot vector spans the given tanget.
/// <list type="bullet">
/// <item>
/// <description> If the knot appears in a strictly interior interval the callers <c> intervalIndex</c>
///  is set to that index;</description>
/// </item>
/// <item>
/// <description> If the knot equals a start knot the interval to the immediate left of the node is selected. </description>
/// </item>
/// <item>
/// <description> If the knot equals the last knot, the interval to the immediate right of the node is selected.</description>
/// </item>
/// </list>
/// </summary>
/// <param name="targetKnot">given knot value</param>
/// <param name="intervalIndex">[OUT] interval index</param>
/// <param name="knot0">[OUT] start of interval</param>
/// <param name="knot1">[OUT] end of interval</param>
/// <returns> False if the point is extrapolated.
/// </returns>
        bool TryGetIntervalForKnotValue (double targetKnot, out int intervalIndex, out double knot0, out double knot1);

/// <summary>
/// Calculate the knot value at the given overall fraction along the b-spline.
/// </summary>
        double KnotAtFraction (double fraction);

/// <summary>
/// Return the overall parametric fraction corresponding to a knot.
/// </summary>
/// <param name="knot">Given knot value.</param>
        double FractionAtKnot (double knot);
        }
#region enums
    /// <summary>
    /// Enum for in-out two state.
    /// </summary>
    public enum InOnOut
        {
        /// <summary>
        /// Zero marks a classification that has not been made.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// In, On and Out are the results of an inside/on/outside test against a boundary.
        /// </summary>
        In = 1,
        On = 2,
        Out = 3,
        }
/// <summary>
/// Enum for A
/// <see cref="Bentley.GeometryNET.TransformMatrix"/>
/// implied weighting behavior.
/// </summary>
    public enum ScaleMode
        {
/// <summary>
/// scaling is done with scale factor 1.
/// </summary>
        None = 0,

/// <summary>
/// scaling is done from top level geometry.
/// </summary>
        Container = 1,

/// <summary>
/// scaling weights changed by parametric factor.
/// </summary>
        Parametric = 2,

/// <summary>
/// scaling is done from dot product with curve derivative
/// </summary>
        Length = 3,

/// <summary>
/// scaling is done inverse dot product with curve derivative
/// </summary>
        InverseLength = 4,

/// <summary>
/// scaling is done from same dot product used for curve length.
/// </summary>
        Length2 = 5
        }
    #endregion
    }

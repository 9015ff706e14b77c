namespace Bentley.GeometryNET.Common
    {
/// <summary>
/// delegate for callback to require <c> IGeometry </c> objects for streamers that have blocks indexed by 1 to n.
/// The named index is guaranteed to be 1..n, not strictly enforced.
/// </summary>
    public delegate IGeometry D_CreateIndexedGeometry (int index);

    /// <summary>
    /// Reader callback that turns the current XML node into an object, with extra parameters passed
    /// through.
    /// </summary>
    public delegate object D_Deserializer (System.Xml.XmlReader reader, Bentley.Collections.IExtendedParameters parameters);

    /// <summary>
    /// Recursive reader; the result is only meaningful when the return value is true.
    /// </summary>
    internal delegate bool D_RecursiveDeserializer (XmlToCG xmlToCG, out IGeometry result);

/// <summary>
/// Interface for classes which can supply points (as parameters) at fractional parametric positions along curves.
/// </summary>
    public interface IBoundedParametricCurve
        {
/// <summary>
/// Get the x,y,z at a parametric fraction offset along the curve.
/// </summary>
/// <param name="fraction">fractional parameter </param>
/// <returns> point at fraction </returns>
        Bentley.GeometryNET.DPoint3d PointAtFraction (double fraction);

/// <summary>
/// Get the x,y,z and derivative with respect to the parameter at <c> fraction</c> along the parametric curve.
/// </summary>
/// <param name="fraction">fractional parameter</param>
/// <param name="derivative">[out] derivative with respect to parameter.</param>
/// <returns> xyz point at fraction </returns>
        Bentley.GeometryNET.DPoint3d PointAtFraction
            (double fraction, out Bentley.GeometryNET.DVector3d derivative);

/// <summary>
/// Get the x,y,z and first two derivatives with respect to the parameter
/// at <c>fraction</c> along the parametric curve.
/// </summary>
/// <param name="fraction">fractional parameter</param>
/// <param name="derivative1">[out] first derivative with respect to parameter.</param>
/// <param name="derivative2">[out] second derivative with respect to parameter.</param>
/// <returns> xyz point at fraction </returns>
        DPoint3d PointAtFraction (double fraction, out DVector3d derivative1, out DVector3d derivative2);

/// <summary>
/// Get the curve length.
/// </summary>
/// <returns> Length of the parametric curve. </returns>
        double Length ();

        /// <summary>
        /// Get the length of the parametric curve between two fractional parameters.
        /// </summary>
        /// <param name="fraction0" >low fractional parameter </param>
        /// <param name="fraction1">high fractional parameter </param>
        double Length (double fraction0, double fraction1);

/// <summary>
/// Get the length of the curve as viewed in the xy-plane.
/// </summary>
/// <returns>
/// xy length of the parametric curve.
/// </returns>
        [System.ComponentModel.Description ("Return the length of the curve, as viewed in the xy plane.")]
        double LengthXY ();

/// <summary>
/// Get the length of the curve between given fractions as seen in xy-viewed plane.
/// </summary>
/// <remarks>
///    This method makes the approximation that all points have the same z as <c> fraction0</c>
/// point.  Hence while the arc-length calculations are exact for the 2d rectangular coordinates,
/// the possibility of small (or large) z differences makes this answer not exactly the length
/// of the 3d curve between the fractions.
/// </remarks>
/// <param name="fraction0">
/// low fractional parameter
/// </param>
/// <param name="fraction1">
/// high fractional parameter
/// </param>
        [System.ComponentModel.Description ("Return the length of the curve, as viewed in the xy plane.")]
        double LengthXY (double fraction0, double fraction1);

/// <summary>
/// Calculate (in space) the point on the curve closest to given space point.
/// </summary>
/// <param name="fraction">[OUT]fractional parameter of closest point</param>
/// <param name="xyz">[OUT] closest point</param>
        [System.ComponentModel.Description ("Return the closest point and its fractional coordinate.  The curve is NOT extended.")]
        void ClosestPoint (Bentley.GeometryNET.DPoint3d spacePoint, out double fraction, out Bentley.GeometryNET.DPoint3d xyz);

/// <summary>
/// Calculate (within an xy projection) the point on the curve closest to a given space point.
/// </summary>
/// <param name="fraction">[OUT]fractional parameter of closest point</param>
/// <param name="xyz">[OUT] closest point</param>
        [System.ComponentModel.Description ("Return the closest point, measuring as viewed in the xy plnae, and its fractional coordinate.  The curve is NOT extended.")]
        void ClosestPointXY (Bentley.GeometryNET.DPoint3d spacePoint, out double fraction, out Bentley.GeometryNET.DPoint3d xyz);

/// <summary>
/// Starting at a point on the curve, travel a specified signed distance along the curve (limited to range of the curve. Return the fraction matching that travel distance and a flag to indicate whether the traveled is in bounds.
/// </summary>
/// <returns>False if the distance extends to the left of the start, or to the right of the last valid point.</returns>
        [System.ComponentModel.Description ("Return the fraction and point reached by moving a signed distance along the curve.\r\n     If distance is too large, return false with the closest endpoint.")]
        bool FractionAtSignedDistance (double startFraction, double signedDistance, out double resultFraction);

/// <summary>
/// As in
/// <see cref="FractionAtSignedDistance"/>
/// but measuring distance and xy coordinates in the xy-plane.
/// </summary>
        [System.ComponentModel.Description ("Return the fraction and point reached by moving a signed distance along the curve,\r\n     with distance measured as viewed in the xy plane.\r\n     If distance is too large, return false with the closest endpoint.")]
        bool FractionAtSignedDistanceXY (double startFraction, double signedDistance, out double resultFraction);

/// <summary>
/// Calculate intersections with an arbitrarily positioned plane.
/// <para>
/// Do not add intersections with multiplicity.
/// Hence a tangency on an odd degree B-spline must NOT record duplicate intervals at the same fractions.
/// </para>
/// </summary>
/// <param name="plane"> plane in three-space</param>
/// <param name="intervals"> [OUT] array of intervals.</param>
        void AppendPlaneIntersectionIntervals
            (Bentley.GeometryNET.DPlane3d plane, System.Collections.Generic.IList<Bentley.GeometryNET.DSegment1d> intervals);

#region Infrastructure

/// <summary>
///  True if the curve is perioidc.
/// </summary>
/// <remarks>
/// This may be true even if smooth start/end conditions are not met (some nodes and knots may be open).  Even in these cases the fraction evaluation methods (
/// <see cref="PointAtFraction"/>
/// for example) do not impose restrictions such as [0,1] fraction range. Instead they view the curve, in effect, as infinite, detecting recognizable internal breaks and applying appropriate smooth (or discontinuous) continuations across those points.
/// </remarks>
        [System.ComponentModel.Description ("Return true if the curve is true periodic.")]
        bool IsPeriodic ();

/// <summary>
///  True if the curve is periodic or has matching geometric start/end points.
/// </summary>
        [System.ComponentModel.Description ("Return true if the curve has matching start and end, whether or not smoothly matching.")]
        bool IsClosed ();

        /// <summary>
        /// Emits points to the collector under the given stroke limits; the collector's
        /// NeedTangents and NeedDistances decide which extra data it wants.
        /// </summary>
        void Stroke (IStrokeOptions options, IStrokeCollector collector);

        /// <summary>
        /// Order of smoothness across the whole curve.
        /// </summary>
        int DegreeOfContinuity ();
#endregion
        }

    /// <summary>
    /// Receives intersection results between two sets of curves, as single points or overlapping
    /// intervals, each with fractions on both curves.
    /// </summary>
    public interface IIntervalPointPairCollector
        {
/// <summary>
/// Record a hint as to which curve is preferred in the order of the intersection pair.
/// </summary>
/// <param name="objA">[in] A curve, or unused.</param>
/// <param name="objB">[in] A curve, or unused.</param>
        void SetPreferredOrder (object objA, object objB);

/// <summary>
/// Query whether the order of objA and objB is contrary to the most recent order of A and B passed to <c>SetPreferredOrder</c>.
/// </summary>
/// <param name="objA">[in] first object</param>
/// <param name="objB">[in] second object</param>
/// <returns> true if objA and objB appear in opposite order to the most recent 
/// <c> SetPreferredOrder</c> call. </returns>
        bool IsReversedPair (object objA, object objB);

/// <summary>
/// Initialize all data to default.  Tolerances are set so distance tests are disabled.
/// </summary>
        void Clear ();

        /// <summary>
        /// Distance tolerances used when recording pairs; Clear resets them so distance tests are
        /// off.
        /// </summary>
        ToleranceManager Tolerances
            {
            get;
            set;
            }

/// <summary>
/// Save the essential data from the intersection pair to intervals.
/// </summary>
/// <param name="objectA"> object from first set of curves.</param>
/// <param name="fractionA"> start of first fractional interval</param>
/// <param name="pointA"> curve point corresponding to  <c> fractionA</c> on <c>objectA</c></param>
/// <param name="objectB"> object from second set of curves.</param>
/// <param name="fractionB"> start of second fractional interval</param>
/// <param name="pointB"> curve point corresponding to  <c> fractionB</c> on <c>objectB</c></param>
        void Collect
            (object objectA, double fractionA, Bentley.GeometryNET.DPoint3d pointA,
            object objectB, double fractionB, Bentley.GeometryNET.DPoint3d pointB);

/// <summary>
/// Save the essential  data from the intersection of two overlapping intervals to the collector.
/// </summary>
/// <param name="objectA"> first object</param>
/// <param name="intervalA"> fractional start and end along <c> objectA</c>
/// </param>
/// <param name="pointA">Start point of objectA, simply the <c> x0</c> element of <c> intervalA</c></param>
/// <param name="objectB"> second object</param>
/// <param name="intervalB"> fractional start and end along <c> objectB</c>
/// </param>
/// <param name="pointB">Start point of objectA, simply the <c> x0</c> element of <c> intervalB</c></param>
        void Collect
            (object objectA, Bentley.GeometryNET.DSegment1d intervalA, Bentley.GeometryNET.DPoint3d pointA,
            object objectB, Bentley.GeometryNET.DSegment1d intervalB, Bentley.GeometryNET.DPoint3d pointB);
        }

    /// <summary>
    /// Sink for stroked points; the Announce calls bracket each primitive, chain and loop so the
    /// points can be grouped.
    /// </summary>
    public interface IStrokeCollector
        {
        void AddPoint (Bentley.GeometryNET.DPoint3d xyz, double fraction);

        /// <summary>
        /// Used when NeedTangents is true.
        /// </summary>
        void AddPoint (Bentley.GeometryNET.DPoint3d xyz, double fraction, Bentley.GeometryNET.DVector3d tangent);

        /// <summary>
        /// For corners, where the tangents arriving at and leaving the point differ.
        /// </summary>
        void AddPoint
            (Bentley.GeometryNET.DPoint3d xyz, double fraction,
            Bentley.GeometryNET.DVector3d inboundTangent, Bentley.GeometryNET.DVector3d outboundTangent);

        /// <summary>
        /// Used when NeedDistances is true.
        /// </summary>
        void AddDistance (double distance);

        void AnnounceStartPrimitive (IGeometry g);
        void AnnounceEndPrimitive (IGeometry g);
        void AnnounceStartChain (IGeometry g);
        void AnnounceEndChain (IGeometry g);
        void AnnounceStartLoop (IGeometry g);
        void AnnounceEndLoop (IGeometry g);
        bool NeedTangents { get; }
        bool NeedDistances { get; }
        }

    /// <summary>
    /// Limits that together set stroke density; the edge counts bound the number of edges in each
    /// smooth interval regardless of error.
    /// </summary>
    public interface IStrokeOptions
        {
        int MinEdgesInSmoothInterval { get; }
        int MaxEdgesInSmoothInterval { get; }
        /// <summary>
        /// Largest allowed gap between a chord and the curve.
        /// </summary>
        double MaxChordError { get; }
        Bentley.GeometryNET.Angle MaxAngle { get; }
        double MaxEdgeLength { get; }
        }
    }

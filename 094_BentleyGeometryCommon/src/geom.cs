namespace Bentley.Geometry.Common
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Xml.Serialization;
    /// <summary/>
    [Serializable]
    public class EllipticArc : NullGeometry, IEllipticArc
    {
        /// <summary>
        /// The placement is kept by reference and not copied, so changes made to that object later
        /// show up in this arc.
        /// </summary>
        IPlacement mPlacement;
        double mRadiusA;
        double mRadiusB;
        Angle mStartAngle;
        Angle mSweepAngle;
        /// <summary/>
        public EllipticArc(
        [Description("Center and orientation")]IPlacement placement,
        [Description("radius on X axis of local system.")]double radiusA,
        [Description("radius on Y axis of local system.")]double radiusB,
        [Description("Parametric angle of start point.")]Angle startAngle,
        [Description("Parametric angle of end point.")]Angle sweepAngle)
        {
            // Values are stored as given; radii and angles are not checked, so zero or negative
            // radii and any sweep, including zero, are accepted.
            this.mPlacement = placement;
            this.mRadiusA = radiusA;
            this.mRadiusB = radiusB;
            this.mStartAngle = startAngle;
            this.mSweepAngle = sweepAngle;
        }
        /// <summary/>
        public void GetEllipticArc(
        [Description("Center and orientation")]out IPlacement placement,
        [Description("radius on X axis of local system.")]out double radiusA,
        [Description("radius on Y axis of local system.")]out double radiusB,
        [Description("Parametric angle of start point.")]out Angle startAngle,
        [Description("Parametric angle of end point.")]out Angle sweepAngle)
        {
            // The same placement reference passed to the constructor is handed out, not a copy.
            placement = mPlacement;
            radiusA = mRadiusA;
            radiusB = mRadiusB;
            startAngle = mStartAngle;
            sweepAngle = mSweepAngle;
        }
        #region IPrimitiveCurve Members

        /// <summary/>
        public DPoint3d PointAtFraction(double fraction)
        {
            // All curve queries hand this instance to the shared Curve routines, which read the
            // shape back through GetEllipticArc; that getter and the constructor must stay in
            // step.
            return Curve.PointAtFraction(this, fraction);
        }


        /// <summary/>
        public DPoint3d PointAtFraction(double fraction, out DVector3d derivative)
        {
            return Curve.PointAtFraction(this, fraction, out derivative);
        }

        /// <summary/>
        public DPoint3d PointAtFraction(double fraction, out DVector3d derivative1, out DVector3d derivative2)
        {
            return Curve.PointAtFraction(this, fraction, out derivative1, out derivative2);
        }
        /// <summary/>
        public double Length()
        {
            return Curve.Length(this);
        }
        /// <summary/>
        public double Length(double fraction0, double fraction1)
        {
            return Curve.Length(this, fraction0, fraction1);
        }
        /// <summary/>
        public double LengthXY()
        {
            return Curve.LengthXY(this);
        }
        /// <summary/>
        public double LengthXY(double fraction0, double fraction1)
        {
            return Curve.LengthXY(this, fraction0, fraction1);
        }
        /// <summary/>
        public void Stroke(IStrokeOptions options, IStrokeCollector collector)
        {
            Curve.Stroke(this, options, collector);
        }
        /// <summary/>
        public int DegreeOfContinuity()
        {
            return Curve.DegreeOfContinuity(this);
        }
        /// <summary/>
        public void AppendPlaneIntersectionIntervals(DPlane3d plane, IList<DInterval1d> intervals)
        {
            Curve.AppendPlaneIntersectionIntervals(this, plane, intervals);
        }
        #endregion

        #region ICurve Members
        /// <summary/>
        public bool FractionAtSignedDistance(double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction)
        {
            return Curve.FractionAtSignedDistance(this, startFraction, signedDistance, extend, out resultFraction);
        }
        /// <summary/>
        public bool FractionAtSignedDistanceXY(double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction)
        {
            return Curve.FractionAtSignedDistanceXY(this, startFraction, signedDistance, extend, out resultFraction);

        }
        /// <summary/>
        public void ClosestPoint(DPoint3d spacePoint, ParameterExtensionCode extend, out double fraction, out DPoint3d xyz)
        {
            Curve.ClosestPoint(this, spacePoint, extend, out fraction, out xyz);
        }
        /// <summary/>
        public void ClosestPointXY(DPoint3d spacePoint, ParameterExtensionCode extend, out double fraction, out DPoint3d xyz)
        {
            Curve.ClosestPointXY(this, spacePoint, extend, out fraction, out xyz);
        }

        /// <summary/>
        public bool FractionAtSignedDistance(double startFraction, double signedDistance, out double resultFraction)
        {
            return Curve.FractionAtSignedDistance(this, startFraction, signedDistance, out resultFraction);
        }
        /// <summary/>
        public bool FractionAtSignedDistanceXY(double startFraction, double signedDistance, out double resultFraction)
        {
            return Curve.FractionAtSignedDistanceXY(this, startFraction, signedDistance, out resultFraction);
        }
        /// <summary/>
        public void ClosestPoint(DPoint3d spacePoint, out double fraction, out DPoint3d xyz)
        {
            Curve.ClosestPoint(this, spacePoint, out fraction, out xyz);
        }
        /// <summary/>
        public void ClosestPointXY(DPoint3d spacePoint, out double fraction, out DPoint3d xyz)
        {
            Curve.ClosestPointXY(this, spacePoint, out fraction, out xyz);
        }
        #endregion IExtensibleParametricCurve

        #region IBoundedParametricCurve Members
        /// <summary/>
        public bool IsExtensionPeriodic(out double period)
        {
            return Curve.IsExtensionPeriodic(this, out period);
        }
        /// <summary/>
        public bool IsPeriodic()
        {
            return Curve.IsPeriodic(this);
        }
        /// <summary/>
        public bool IsClosed()
        {
            return Curve.IsClosed(this);
        }
        #endregion
    }
    /// <summary/>
    public class EllipticArcProxy : GeometryProxy<IEllipticArc>, IEllipticArc
    {
        /// <summary/>
        public EllipticArcProxy (IEllipticArc client) : base (client) {}
        /// <summary/>
        public void GetEllipticArc(
          [Description("Center and orientation")]out IPlacement placement,
          [Description("radius on X axis of local system.")]out double radiusA,
          [Description("radius on Y axis of local system.")]out double radiusB,
          [Description("Parametric angle of start point.")]out Angle startAngle,
          [Description("Parametric angle of end point.")]out Angle sweepAngle)
        {
            // The proxy keeps no arc data of its own; every value comes from the wrapped client at
            // each call, so changes to the client are seen at once.
            Client.GetEllipticArc(out placement, out radiusA, out radiusB, out startAngle, out sweepAngle);
        }
        #region IPrimitiveCurve Members

        /// <summary/>
        public DPoint3d PointAtFraction(double fraction)
        {
            // Queries pass the client rather than the proxy to Curve, so results are those of the
            // wrapped shape itself.
            return Curve.PointAtFraction(Client, fraction);
        }
        /// <summary/>
        public DPoint3d PointAtFraction(double fraction, out DVector3d derivative)
        {
            return Curve.PointAtFraction(Client, fraction, out derivative);
        }
        /// <summary/>
        public DPoint3d PointAtFraction(double fraction, out DVector3d derivative1, out DVector3d derivative2)
        {
            return Curve.PointAtFraction(Client, fraction, out derivative1, out derivative2);
        }
        /// <summary/>
        public double Length()
        {
            return Curve.Length(Client);
        }
        /// <summary/>
        public double Length(double fraction0, double fraction1)
        {
            return Curve.Length(Client, fraction0, fraction1);
        }
        /// <summary/>
        public double LengthXY()
        {
            return Curve.LengthXY(Client);
        }
        /// <summary/>
        public double LengthXY(double fraction0, double fraction1)
        {
            return Curve.LengthXY(Client, fraction0, fraction1);
        }
        /// <summary/>
        public void Stroke(IStrokeOptions options, IStrokeCollector collector)
        {
            Curve.Stroke(Client, options, collector);
        }
        /// <summary/>
        public int DegreeOfContinuity()
        {
            return Curve.DegreeOfContinuity(Client);
        }
        /// <summary/>
        public void AppendPlaneIntersectionIntervals(DPlane3d plane, IList<DInterval1d> intervals)
        {
            Curve.AppendPlaneIntersectionIntervals(Client, plane, intervals);
        }
        #endregion

        #region ICurve Members
        /// <summary/>
        public bool FractionAtSignedDistance(double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction)
        {
            return Curve.FractionAtSignedDistance(Client, startFraction, signedDistance, extend, out resultFraction);
        }
        /// <summary/>
        public bool FractionAtSignedDistanceXY(double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction)
        {
            return Curve.FractionAtSignedDistanceXY(Client, startFraction, signedDistance, extend, out resultFraction);

        }
        /// <summary/>
        public void ClosestPoint(DPoint3d spacePoint, ParameterExtensionCode extend, out double fraction, out DPoint3d xyz)
        {
            Curve.ClosestPoint(Client, spacePoint, extend, out fraction, out xyz);
        }
        /// <summary/>
        public void ClosestPointXY(DPoint3d spacePoint, ParameterExtensionCode extend, out double fraction, out DPoint3d xyz)
        {
            Curve.ClosestPointXY(Client, spacePoint, extend, out fraction, out xyz);
        }

        /// <summary/>
        public bool FractionAtSignedDistance(double startFraction, double signedDistance, out double resultFraction)
        {
            return Curve.FractionAtSignedDistance(Client, startFraction, signedDistance, out resultFraction);
        }
        /// <summary/>
        public bool FractionAtSignedDistanceXY(double startFraction, double signedDistance, out double resultFraction)
        {
            return Curve.FractionAtSignedDistanceXY(Client, startFraction, signedDistance, out resultFraction);
        }
        /// <summary/>
        public void ClosestPoint(DPoint3d spacePoint, out double fraction, out DPoint3d xyz)
        {
            Curve.ClosestPoint(Client, spacePoint, out fraction, out xyz);
        }
        /// <summary/>
        public void ClosestPointXY(DPoint3d spacePoint, out double fraction, out DPoint3d xyz)
        {
            Curve.ClosestPointXY(Client, spacePoint, out fraction, out xyz);
        }

        #endregion IExtensibleParametricCurve

        #region IBoundedParametricCurve Members
        /// <summary/>
        public bool IsExtensionPeriodic(out double period)
        {
            return Curve.IsExtensionPeriodic(Client, out period);
        }
        /// <summary/>
        public bool IsPeriodic()
        {
            return Curve.IsPeriodic(Client);
        }
        /// <summary/>
        public bool IsClosed()
        {
            return Curve.IsClosed(Client);
        }
        #endregion
    }

    /// <summary/>
    [Serializable]
    public class LineSegment : NullGeometry, ILineSegment {
        /// <summary>
        /// Both endpoints are DPoint3d values held in the segment; equal start and end points are
        /// accepted, giving a zero-length segment.
        /// </summary>
        DPoint3d mStartPoint;
        DPoint3d mEndPoint;
        /// <summary/>
        public LineSegment([Description ("Start coordinates.")]DPoint3d startPoint, [Description ("End coordinates.")]DPoint3d endPoint)
        {
        // Endpoints are stored as given with no check that they differ.
        this.mStartPoint = startPoint;
        this.mEndPoint = endPoint;
        }
        /// <summary/>
        public void GetLineSegment([Description ("Start coordinates.")]out DPoint3d startPoint, [Description ("End coordinates.")]out DPoint3d endPoint)
        {
        startPoint = mStartPoint;
        endPoint = mEndPoint;
        }
        #region IPrimitiveCurve Members

        /// <summary/>
        public DPoint3d PointAtFraction(double fraction)
        {
            // Evaluation is done by the shared Curve routines, which read the endpoints through
            // GetLineSegment.
            return Curve.PointAtFraction (this, fraction);
        }


        /// <summary/>
        public DPoint3d PointAtFraction(double fraction, out DVector3d derivative)
        {
            return Curve.PointAtFraction (this, fraction, out derivative);
        }

        /// <summary/>
        public DPoint3d PointAtFraction(double fraction, out DVector3d derivative1, out DVector3d derivative2)
        {
            return Curve.PointAtFraction (this, fraction, out derivative1, out derivative2);
        }
        /// <summary/>
        public double Length()
        {
            return Curve.Length (this);
        }
        /// <summary/>
        public double Length(double fraction0, double fraction1)
        {
            return Curve.Length (this, fraction0, fraction1);
        }
        /// <summary/>
        public double LengthXY()
        {
            return Curve.LengthXY (this);
        }
        /// <summary/>
        public double LengthXY(double fraction0, double fraction1)
        {
            return Curve.LengthXY (this, fraction0, fraction1);
        }
        /// <summary/>
        public void Stroke(IStrokeOptions options, IStrokeCollector collector)
        {
            Curve.Stroke (this, options, collector);
        }
        /// <summary/>
        public int DegreeOfContinuity()
        {
            return Curve.DegreeOfContinuity (this);
        }
        /// <summary/>
        public void AppendPlaneIntersectionIntervals (DPlane3d plane, IList<DInterval1d> intervals)
        {
            Curve.AppendPlaneIntersectionIntervals (this, plane, intervals);
        }
        #endregion

        #region ICurve Members
        /// <summary/>
        public bool FractionAtSignedDistance (double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction)
        {
            return Curve.FractionAtSignedDistance (this, startFraction, signedDistance, extend, out resultFraction);
        }
        /// <summary/>
        public bool FractionAtSignedDistanceXY (double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction)
        {
            return Curve.FractionAtSignedDistanceXY (this, startFraction, signedDistance, extend, out resultFraction);

        }
        /// <summary/>
        public void ClosestPoint (DPoint3d spacePoint, ParameterExtensionCode extend, out double fraction, out DPoint3d xyz)
        {
            Curve.ClosestPoint (this, spacePoint, extend, out fraction, out xyz);
        }
        /// <summary/>
        public void ClosestPointXY (DPoint3d spacePoint, ParameterExtensionCode extend, out double fraction, out DPoint3d xyz)
        {
            Curve.ClosestPointXY (this, spacePoint, extend, out fraction, out xyz);
        }

        /// <summary/>
        public bool FractionAtSignedDistance (double startFraction, double signedDistance, out double resultFraction)
        {
            return Curve.FractionAtSignedDistance (this, startFraction, signedDistance, out resultFraction);
        }
        /// <summary/>
        public bool FractionAtSignedDistanceXY (double startFraction, double signedDistance, out double resultFraction)
        {
            return Curve.FractionAtSignedDistanceXY (this, startFraction, signedDistance, out resultFraction);
        }
        /// <summary/>
        public void ClosestPoint (DPoint3d spacePoint, out double fraction, out DPoint3d xyz)
        {
            Curve.ClosestPoint (this, spacePoint, out fraction, out xyz);
        }
        /// <summary/>
        public void ClosestPointXY (DPoint3d spacePoint, out double fraction, out DPoint3d xyz)
        {
            Curve.ClosestPointXY (this, spacePoint, out fraction, out xyz);
        }
        #endregion IExtensibleParametricCurve

        #region IBoundedParametricCurve Members
        /// <summary/>
        public bool IsExtensionPeriodic (out double period)
        {
            return Curve.IsExtensionPeriodic (this, out period);
        }
        /// <summary/>
        public bool IsPeriodic ()
        {
            return Curve.IsPeriodic (this);
        }
        /// <summary/>
        public bool IsClosed ()
        {
            return Curve.IsClosed (this);
        }
        #endregion
    }
    /// <summary/>
    public class LineSegmentProxy : GeometryProxy<ILineSegment> , ILineSegment {
    /// <summary/>
    public LineSegmentProxy (ILineSegment client) : base (client) {}
    /// <summary/>
        public void GetLineSegment([Description ("Start coordinates.")]out DPoint3d startPoint, [Description ("End coordinates.")]out DPoint3d endPoint)
    {
        // Endpoints always come from the wrapped client, so the proxy reflects any change to it.
        Client.GetLineSegment (out startPoint, out endPoint);
    }
        #region IPrimitiveCurve Members

        /// <summary/>
        public DPoint3d PointAtFraction(double fraction)
        {
            // The client, not the proxy, is passed to Curve, so results match querying the wrapped
            // segment directly.
            return Curve.PointAtFraction (Client, fraction);
        }
        /// <summary/>
        public DPoint3d PointAtFraction(double fraction, out DVector3d derivative)
        {
            return Curve.PointAtFraction (Client, fraction, out derivative);
        }
        /// <summary/>
        public DPoint3d PointAtFraction(double fraction, out DVector3d derivative1, out DVector3d derivative2)
        {
            return Curve.PointAtFraction (Client, fraction, out derivative1, out derivative2);
        }
        /// <summary/>
        public double Length()
        {
            return Curve.Length (Client);
        }
        /// <summary/>
        public double Length(double fraction0, double fraction1)
        {
            return Curve.Length (Client, fraction0, fraction1);
        }
        /// <summary/>
        public double LengthXY()
        {
            return Curve.LengthXY (Client);
        }
        /// <summary/>
        public double LengthXY(double fraction0, double fraction1)
        {
            return Curve.LengthXY (Client, fraction0, fraction1);
        }
        /// <summary/>
        public void Stroke(IStrokeOptions options, IStrokeCollector collector)
        {
            Curve.Stroke (Client, options, collector);
        }
        /// <summary/>
        public int DegreeOfContinuity()
        {
            return Curve.DegreeOfContinuity (Client);
        }
        /// <summary/>
        public void AppendPlaneIntersectionIntervals (DPlane3d plane, IList<DInterval1d> intervals)
        {
            Curve.AppendPlaneIntersectionIntervals (Client, plane, intervals);
        }
        #endregion

        #region ICurve Members
        /// <summary/>
        public bool FractionAtSignedDistance (double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction)
        {
            return Curve.FractionAtSignedDistance (Client, startFraction, signedDistance, extend, out resultFraction);
        }
        /// <summary/>
        public bool FractionAtSignedDistanceXY (double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction)
        {
            return Curve.FractionAtSignedDistanceXY (Client, startFraction, signedDistance, extend, out resultFraction);

        }
        /// <summary/>
        public void ClosestPoint (DPoint3d spacePoint, ParameterExtensionCode extend, out double fraction, out DPoint3d xyz)
        {
            Curve.ClosestPoint (Client, spacePoint, extend, out fraction, out xyz);
        }
        /// <summary/>
        public void ClosestPointXY (DPoint3d spacePoint, ParameterExtensionCode extend, out double fraction, out DPoint3d xyz)
        {
            Curve.ClosestPointXY (Client, spacePoint, extend, out fraction, out xyz);
        }

        /// <summary/>
        public bool FractionAtSignedDistance (double startFraction, double signedDistance, out double resultFraction)
        {
            return Curve.FractionAtSignedDistance (Client, startFraction, signedDistance, out resultFraction);
        }
        /// <summary/>
        public bool FractionAtSignedDistanceXY (double startFraction, double signedDistance, out double resultFraction)
        {
            return Curve.FractionAtSignedDistanceXY (Client, startFraction, signedDistance, out resultFraction);
        }
        /// <summary/>
        public void ClosestPoint (DPoint3d spacePoint, out double fraction, out DPoint3d xyz)
        {
            Curve.ClosestPoint (Client, spacePoint, out fraction, out xyz);
        }
        /// <summary/>
        public void ClosestPointXY (DPoint3d spacePoint, out double fraction, out DPoint3d xyz)
        {
            Curve.ClosestPointXY (Client, spacePoint, out fraction, out xyz);
        }

        #endregion IExtensibleParametricCurve

        #region IBoundedParametricCurve Members
        /// <summary/>
        public bool IsExtensionPeriodic (out double period)
        {
            return Curve.IsExtensionPeriodic (Client, out period);
        }
        /// <summary/>
        public bool IsPeriodic ()
        {
            return Curve.IsPeriodic (Client);
        }
        /// <summary/>
        public bool IsClosed ()
        {
            return Curve.IsClosed (Client);
        }
        #endregion
    }
    /// <summary>
    /// Curve defined by points -- XYZ
    /// </summary>
    [Serializable]
    public class LineString : NullGeometry, ILineStringConstruction, ILineStringGetIndexedData, ILineString, ILineStringSetIndexedData {

        List<DPoint3d> mPoint;
    /// <summary>
    /// Constructor
    /// </summary>
    public LineString ()
        {
        }

        /// <summary>
        /// Add a single point at the end of the set.
        /// </summary>
        /// <param name="Point">new point</param>
        /// <returns>true</returns>
        public bool AddPoint (DPoint3d Point)
        {
            // The list is created on the first added point, so a LineString that never had a point
            // added holds null rather than an empty list; every reader below must handle that null
            // case.
            if (mPoint == null)
                {
                mPoint = new List<DPoint3d>();
                }
                // Points are kept in insertion order, and duplicates are stored as given with no
                // check.
                mPoint.Add(Point);
            // Always returns true; no point is ever rejected.
            return true;
        }

        /// <summary>
        /// Return number of points in the set.
        /// </summary>
        /// <returns>Number of points being serialized.</returns>
        public int GetPointCount () {
            // A string with no points added reports 0 rather than throwing on the null list.
            return mPoint == null ? 0 : mPoint.Count;
            }

        /// <summary>
        /// Enumerate points of the string.
        /// </summary>
        /// <returns>sequence of point elements.</returns>
        public IEnumerable<DPoint3d> Points()
        {
            // With no points added this yields an empty sequence instead of failing. The sequence
            // reads the live list lazily, so calling AddPoint while enumerating makes List<T>
            // throw on the next step.
            if (mPoint != null)
                {
                foreach (DPoint3d point in mPoint)
                    {
                    yield return point;
                    }
                }
        }

        /// <summary>
        /// Called after the host gui has added its points.
        /// </summary>
        public bool ValidateConstruction ()
            {
            // No check is made on the points, so a string with zero or one point passes
            // construction.
            return true;
            }



        #region ILineStringGetIndexedPoint Members
        /// <summary>
        /// GetIndexedPoint - same as getPoint but with checking
        ///<param name="index" - zero based index of point ></param>
        ///<param name="point" - returned point></param>
        ///<return> true if get was valid; false otherwise ></return>
        /// </summary>
        public bool TryGetPoint (int index, out DPoint3d value)
        {
            // A string with no points added yet fails here with a default (zero) point, so callers
            // must test the return value before using the point.
            if (mPoint == null)
            {
            value = new DPoint3d ();
            return false;
            }
            int n = mPoint.Count;
            // A negative index fails but still hands back the first point, so a caller that
            // ignores the return value gets the nearest end rather than garbage.
            if (index < 0)
            {
                value = new DPoint3d ();
                // This guard skips the clamp on an empty list, leaving the default point;
                // mPoint[0] would throw on an empty list.
                if (0 < n)
            value = mPoint[0];
                return false;
            }
            // An index past the end fails but returns the last point; with 5 points, index 7 gives
            // mPoint[4] and false.
            if (index >= n)
            {
                value = new DPoint3d ();
            // This guard skips the clamp when the list is empty, since mPoint[n - 1] would be
            // mPoint[-1] and throw.
            if (0 < n)
            value = mPoint[n - 1];
                return false;
            }
            // Only an index in 0..n-1 reaches here, and only this path returns true.
            value = mPoint[index];
            return true;
        }
        #endregion

        #region ILineStringSetIndexedPoint Members
        /// <summary>
        /// Sets the point at a specific indexed location.
        ///<param name='index' - Specifies the index into to linestring of the point.  Zero based at the first point
        ///<param name='value' - specifies the coordinates of the point.
        /// </summary>
        public bool TrySetPoint (int index, DPoint3d value)
        {
            // Unlike TryGetPoint, an out-of-range index never writes or clamps; nothing changes
            // and false is returned. Setting cannot grow the string, so new points must go through
            // AddPoint.
            if (mPoint != null && 0 <= index && index < mPoint.Count)
                {
                mPoint[index] = value;
                return true;
                }
            return false;
        }
        #endregion

        #region IPrimitiveCurve Members

        /// <summary>
        /// Return the point on the curve at any fractional position.
        /// fraction inputs of 0.0 and 1.0 produce the curve start and end points.
        /// </summary>

        public DPoint3d PointAtFraction(double fraction)
        {
            // Evaluation is done by the shared Curve routines over the stored points, which they
            // read through the indexed getters and Points; on a string with no points those return
            // zero count and fail, so this class does not treat that case itself.
            return Curve.PointAtFraction (this, fraction);
        }


        /// <summary>
        /// Return the point on the curve and derivative vector (both with respect to fraction parameter).
        /// fraction inputs of 0.0 and 1.0 produce the curve start and end points.
        /// </summary>
        public DPoint3d PointAtFraction(double fraction, out DVector3d derivative)
        {
            return Curve.PointAtFraction (this, fraction, out derivative);
        }

        /// <summary>
        /// Return the point on the curve, 1st and 2nd derivative vectors (both with respect to fraction parameter).
        /// fraction inputs of 0.0 and 1.0 produce the curve start and end points.
        /// </summary>
        public DPoint3d PointAtFraction(double fraction, out DVector3d derivative1, out DVector3d derivative2)
        {
            return Curve.PointAtFraction (this, fraction, out derivative1, out derivative2);
        }
        /// <summary>
        /// Return the length of the instance
        /// </summary>
        /// <returns>Length</returns>
        public double Length()
        {
            return Curve.Length (this);
        }

        /// <summary> 
        /// Return the length between fraction limits
        /// <returns>Length</returns>
        /// </summary>
        public double Length(double fraction0, double fraction1)
        {
            return Curve.Length (this, fraction0, fraction1);
        }

        /// <summary>
        /// Return the planar length of the instance
        /// </summary>
        /// <returns>Length</returns>
        public double LengthXY()
        {
            return Curve.LengthXY (this);
        }
        /// <summary> 
        /// Return the planar length between fraction limits
        /// </summary>
        /// <returns>Length</returns>
        public double LengthXY(double fraction0, double fraction1)
        {
            return Curve.LengthXY (this, fraction0, fraction1);
        }
        /// <summary>
        /// Compute stroke points
        /// </summary>
        /// <param name="options">Stroking options</param>
        /// <param name="collector">Stroke point collector.</param>
        public void Stroke(IStrokeOptions options, IStrokeCollector collector)
        {
            Curve.Stroke(this, options, collector);
        }
        /// <summary>
        /// Return the degree of continuity
        /// </summary>
        /// <returns>Primitive curve degree of continuity</returns>
        public int DegreeOfContinuity()
        {
            return Curve.DegreeOfContinuity (this);
        }

        /// <summary>
        /// Test for intersections with an infinite plane defined by origin and normal.
        /// Return fractional intervals of the curve that are either on or in the direction
        ///   of the normal from the plane.
        /// Interval tests require a strongly ordered curve.
        /// If crossing of the plane is the main interest, the normal can be inverted to
        /// get a complementary set of intervals.
        /// To get crossing only, just find the split points, exclusive the actual fractions at 0 and 1.
        /// </summary>
        /// <param name="intervals">Collector for intervals</param>
        public void AppendPlaneIntersectionIntervals(DPlane3d plane, IList<DInterval1d> intervals)
        {
            // Any found intervals are passed to the given list by the Curve routine; the list is
            // passed straight through and not cleared here.
            Curve.AppendPlaneIntersectionIntervals (this, plane, intervals);
        }
        #endregion

        #region ICurve
        #region IExtensibleParametricCurve
        /// <summary>
        /// Return whether a point at signed distance from start is on the curve.
        /// </summary>
        public bool FractionAtSignedDistance(double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction)
        {
            return Curve.FractionAtSignedDistance (this, startFraction, signedDistance, extend, out resultFraction);
        }

        /// <summary>
        /// Return whether a point at signed xy-distance from start is on the curve.
        /// </summary>
        public bool FractionAtSignedDistanceXY(double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction)
        {
            return Curve.FractionAtSignedDistanceXY (this, startFraction, signedDistance, extend, out resultFraction);

        }
        /// <summary>
        /// Aporixmate closest point on curve.
        /// </summary>
        public void ClosestPoint(DPoint3d spacePoint, ParameterExtensionCode extend, out double fraction, out DPoint3d xyz)
        {
            Curve.ClosestPoint (this, spacePoint, extend, out fraction, out xyz);
        }

        /// <summary>
        /// Approximate closest point on curve, ignoring xy parameter.
        /// </summary>
        public void ClosestPointXY(DPoint3d spacePoint, ParameterExtensionCode extend, out double fraction, out DPoint3d xyz)
        {
            Curve.ClosestPointXY (this, spacePoint, extend, out fraction, out xyz);
        }

        /// <summary>
        /// Return whether a point at signed distance from start is on the curve.
        /// </summary>
        public bool FractionAtSignedDistance(double startFraction, double signedDistance, out double resultFraction)
        {
            return Curve.FractionAtSignedDistance (this, startFraction, signedDistance, out resultFraction);
        }

        /// <summary>
        /// Return whether a point at signed xy-distance from start is on the curve.
        /// </summary>
        public bool FractionAtSignedDistanceXY(double startFraction, double signedDistance, out double resultFraction)
        {
            return Curve.FractionAtSignedDistanceXY (this, startFraction, signedDistance, out resultFraction);
        }
        /// <summary>
        /// Aporixmate closest point on curve.
        /// </summary>
        public void ClosestPoint(DPoint3d spacePoint, out double fraction, out DPoint3d xyz)
        {
            Curve.ClosestPoint (this, spacePoint, out fraction, out xyz);
        }

        /// <summary>
        /// Approximate closest point on curve, ignoring xy parameter.
        /// </summary>
        public void ClosestPointXY(DPoint3d spacePoint, out double fraction, out DPoint3d xyz)
        {
            Curve.ClosestPointXY (this, spacePoint, out fraction, out xyz);
        }
        #endregion  IExtensibleParametricCurve
        #region IBoundedParametricCurve
        /// <summary>
        /// Returns whether the parameterization is periodic and if so providest the period.
        /// </summary>
        /// <returns>True if the curve is periodic</returns>
        public bool IsExtensionPeriodic(out double period)
        {
            return Curve.IsExtensionPeriodic (this, out period);
        }
        /// <summary>
        /// Return true if the parameterization is periodic
        /// </summary>
        /// <returns>Periodicity</returns>
        public bool IsPeriodic()
        {
            return Curve.IsPeriodic (this);
        }
        /// <summary>
        /// Return true if the curve is topologically closed (first and last points the same) whether or
        /// not periodic.
        /// </summary>
        /// <returns>true if closed</returns>
        public bool IsClosed()
        {
            // Closure is judged by the Curve routine from the stored points; this class keeps no
            // closed flag of its own.
            return Curve.IsClosed (this);
        }
        #endregion
        #endregion
    }
}

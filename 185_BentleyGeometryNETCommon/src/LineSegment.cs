/*
 * Stores a straight segment as two points and answers curve queries by passing itself to static
 * Curve methods. The constructor sets both endpoints and GetLineSegment returns them through out
 * parameters. No other member writes them, so a segment keeps the endpoints it was built with.
 * Each query method casts this to ILineSegment so that overload resolution picks the Curve
 * overload written for that interface; the class holds no geometry math of its own.
 * DispatchToDDHandler applies the same cast to reach the ILineSegment overload of DDHandle on the
 * handler it is given.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Bentley.GeometryNET.Common
    {
    /// <summary>
    /// Serializable lets the serializer write both DPoint3d fields. Serializing a segment succeeds
    /// only if DPoint3d is itself a serializable type.
    /// </summary>
    [Serializable]
    //=======================================================================================
    //! @description The LineSegment class defines a geometry type represented by the start and end points of a line segment. 
    //! @bsihierarchy
    //---------------+---------------+---------------+---------------+---------------+-------
    public class LineSegment : NullGeometry, ILineSegment
        {
        /// <summary>
        /// Start and end of the segment. Nothing compares them, so equal points are accepted and
        /// give a zero-length segment.
        /// </summary>
        DPoint3d mStartPoint, mEndPoint;
 
        //----------+---------------+---------------+---------------+---------------+------
        //! @description Create the object with any subset of the properties set.
        //! @bsimethod
        //----------+---------------+---------------+---------------+---------------+------
        public LineSegment
        (
        //! Start coordinates.
        [System.ComponentModel.Description("Start coordinates.")]       Bentley.GeometryNET.DPoint3d startPoint,      
        //! End coordinates.
        [System.ComponentModel.Description("End coordinates.")]         Bentley.GeometryNET.DPoint3d endPoint      
        )
            {
            // The two constructor arguments map straight to the fields: start to mStartPoint and
            // end to mEndPoint. GetLineSegment returns them in the same order, so a round trip
            // through the two methods gives back the same pair.
            mStartPoint = startPoint; 
            // No other member assigns mEndPoint. After this line, both endpoints stay as built for
            // the life of the object.
            mEndPoint   = endPoint;
            }

        //----------+---------------+---------------+---------------+---------------+------
        //! @description The GetLineSegment method returns the start and end points of a line segment.
        //! @bsimethod
        //----------+---------------+---------------+---------------+---------------+------
        public void GetLineSegment
        (
        //! Start coordinates.
        [System.ComponentModel.Description("Start coordinates.")]       out Bentley.GeometryNET.DPoint3d startPoint,      
        //! End coordinates.
        [System.ComponentModel.Description("End coordinates.")]         out Bentley.GeometryNET.DPoint3d endPoint      
        )
            {
            // Out parameters must be assigned before the method returns. Both are set from the
            // fields, returning the endpoints in the order they were given at construction.
            startPoint   = mStartPoint; 
            endPoint     = mEndPoint;
            }

        //! @cond CLASS ONLY
        //! @cond ********** OVERRIDDEN METHODS ************
        public override void DispatchToDDHandler (AbstractDDHandler handler) {handler.DDHandle ((ILineSegment)this);}
        //! @endcond

        //! @cond CURVE ONLY
        //! @cond FOR BACKWARD COMPATIBILITY ONLY
        //! @cond ********** IParametricCurveBaseMethods ************
        //! @internal
        public Bentley.GeometryNET.DPoint3d   PointAtFraction (double fraction) {return Curve.PointAtFraction ((ILineSegment)this, fraction);}
        //! @internal
        public Bentley.GeometryNET.DPoint3d   PointAtFraction (double fraction, out Bentley.GeometryNET.DVector3d derivative) {return Curve.PointAtFraction ((ILineSegment)this, fraction, out derivative);}
        //! @internal
        public Bentley.GeometryNET.DPoint3d   PointAtFraction (double fraction, out Bentley.GeometryNET.DVector3d derivative1, out Bentley.GeometryNET.DVector3d derivative2) {return Curve.PointAtFraction ((ILineSegment)this, fraction, out derivative1, out derivative2);}
    
        //! @internal
        public double  Length () {return Curve.Length ((ILineSegment)this);}
        //! @internal
        public double  Length (double fraction0, double fraction1) { return Curve.Length ((ILineSegment)this, fraction0, fraction1);}
        //! @internal
        public double  LengthXY () { return Curve.LengthXY ((ILineSegment)this);}
        //! @internal
        public double  LengthXY (double fraction0, double fraction1) { return Curve.LengthXY ((ILineSegment)this, fraction0, fraction1);}

        //! @internal
        public void    Stroke (IStrokeOptions options, IStrokeCollector collector) { Curve.Stroke ((ILineSegment)this, options, collector);}
        //! @internal
        public int    DegreeOfContinuity () {return Curve.DegreeOfContinuity ((ILineSegment)this);}

        //! @internal
        public void     AppendPlaneIntersectionIntervals (DPlane3d plane, IList<DSegment1d> intervals) { Curve.AppendPlaneIntersectionIntervals ((ILineSegment)this, plane, intervals);}
        //! @internal
        public bool     FractionAtSignedDistance (double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction) {return Curve.FractionAtSignedDistance ((ILineSegment)this, startFraction, signedDistance, extend, out resultFraction);}
        //! @internal
        public bool     FractionAtSignedDistanceXY (double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction) {return Curve.FractionAtSignedDistanceXY ((ILineSegment)this, startFraction, signedDistance, extend, out resultFraction);}
        //! @internal
        public void     ClosestPoint (DPoint3d spacePoint, ParameterExtensionCode extend, out double fraction, out DPoint3d xyz) {Curve.ClosestPoint ((ILineSegment)this, spacePoint, extend, out fraction, out xyz);}
        //! @internal
        public void     ClosestPointXY (DPoint3d spacePoint, ParameterExtensionCode extend, out double fraction, out DPoint3d xyz) {Curve.ClosestPointXY ((ILineSegment)this, spacePoint, extend, out fraction, out xyz);}
        //! @internal
        public bool     FractionAtSignedDistance (double startFraction, double signedDistance, out double resultFraction) {return Curve.FractionAtSignedDistance ((ILineSegment)this, startFraction, signedDistance, out resultFraction);}
        //! @internal
        public bool     FractionAtSignedDistanceXY (double startFraction, double signedDistance, out double resultFraction) {return Curve.FractionAtSignedDistanceXY ((ILineSegment)this, startFraction, signedDistance, out resultFraction);}
        //! @internal
        public void     ClosestPoint (DPoint3d spacePoint, out double fraction, out DPoint3d xyz) {Curve.ClosestPoint ((ILineSegment)this, spacePoint, out fraction, out xyz);}
        //! @internal
        public void     ClosestPointXY (DPoint3d spacePoint, out double fraction, out DPoint3d xyz) {Curve.ClosestPointXY ((ILineSegment)this, spacePoint, out fraction, out xyz);}
        //! @internal
        public bool     IsExtensionPeriodic (out double period) {return Curve.IsExtensionPeriodic ((ILineSegment)this, out period);}
        //! @internal
        public bool     IsPeriodic () {return Curve.IsPeriodic ((ILineSegment)this);}
        //! @internal
        public bool     IsClosed () {return Curve.IsClosed ((ILineSegment)this);}
        //! @endcond
        //! @endcond
        //! @endcond
        //! @endcond
        }
    }

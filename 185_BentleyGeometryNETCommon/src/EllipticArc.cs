/*
 * Holds an elliptic arc as a placement, two radii, a start angle and a sweep angle, and answers
 * curve queries about it by handing itself to static Curve methods. The constructor fills all five
 * fields and GetEllipticArc reads them back through out parameters. No other member writes them,
 * so an arc keeps the values it was built with. Every query method casts this to IEllipticArc
 * before the call, so the compiler picks the Curve overload that takes that interface, and
 * evaluation, length, stroking and closest-point work all happen there rather than in this class.
 * DispatchToDDHandler uses the same cast to reach the IEllipticArc overload of DDHandle on the
 * handler.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Bentley.GeometryNET.Common
    {
    /// <summary>
    /// Serializable lets the serializer write the fields below. Serializing an arc succeeds only if
    /// the object held in mPlacement is itself of a serializable type, because that reference is
    /// written along with the numbers.
    /// </summary>
    [Serializable]
    //=======================================================================================
    //! @description Geometry type defined by an ellipse and start and sweep angles. 
    //! @bsihierarchy
    //---------------+---------------+---------------+---------------+---------------+-------
    public class EllipticArc : NullGeometry, IEllipticArc
        {
        /// <summary>
        /// Interface-typed reference to the center and orientation supplied at construction.
        /// Nothing checks it, so it can be null if a caller passes null.
        /// </summary>
        IPlacement mPlacement;
        /// <summary>
        /// Radii along the local X and Y axes of the placement, as the constructor's parameter
        /// descriptions state. They are stored without any sign or zero check.
        /// </summary>
        double mRadiusA, mRadiusB;
        /// <summary>
        /// Start angle and sweep of the arc, kept as Angle values exactly as passed in. No
        /// normalization into a fixed range is done here.
        /// </summary>
        Bentley.GeometryNET.Angle mStartAngle, mSweepAngle;
    
        //----------+---------------+---------------+---------------+---------------+------
        //! @description Create the object with any subset of the properties set.
        //! @bsimethod
        //----------+---------------+---------------+---------------+---------------+------
        public EllipticArc
        (
        [System.ComponentModel.Description("Center and orientation")]       IPlacement  placement,      
        [System.ComponentModel.Description("radius on X axis of local system.")]         double      radiusA ,      
        [System.ComponentModel.Description("radius on Y axis of local system.")]         double      radiusB ,    
        [System.ComponentModel.Description("Parametric angle of start point.")]         Bentley.GeometryNET.Angle      startAngle ,
        [System.ComponentModel.Description("Parametric angle of end point.")]           Bentley.GeometryNET.Angle      sweepAngle  
        )
            {
            // The placement reference is kept, not copied. Later changes made through that same
            // object are therefore seen by this arc.
            mPlacement = placement;
            // All four values are stored verbatim, and this constructor does no checking of its
            // own. A zero or negative radius, equal radii, or a sweep of any size are all
            // accepted.
            mRadiusA = radiusA; mRadiusB = radiusB; mStartAngle = startAngle; mSweepAngle = sweepAngle;
            }

        //----------+---------------+---------------+---------------+---------------+------
        //! @description Get the object properties.
        //! @bsimethod
        //----------+---------------+---------------+---------------+---------------+------
        public void GetEllipticArc
        (
        [System.ComponentModel.Description("Center and orientation")]   out IPlacement  placement,      
        [System.ComponentModel.Description("radius on X axis of local system.")]     out double      radiusA ,      
        [System.ComponentModel.Description("radius on Y axis of local system.")]     out double      radiusB ,    
        [System.ComponentModel.Description("Parametric angle of start point.")]     out Bentley.GeometryNET.Angle  startAngle ,
        [System.ComponentModel.Description("Parametric angle of end point.")]       out Bentley.GeometryNET.Angle  sweepAngle  
        )
            {
            // Returns the stored reference, so the caller gets the same IPlacement object this arc
            // uses, not a separate copy.
            placement = mPlacement;
            // The out values are exactly the ones the constructor received. Since the fields are
            // private and no other member returns them, this method is the class's only public way
            // to read the arc's defining data.
            radiusA = mRadiusA; radiusB = mRadiusB; startAngle = mStartAngle; sweepAngle = mSweepAngle;
            }


        //! @cond CLASS ONLY
        //! @cond ********** OVERRIDDEN METHODS **********
        public override void DispatchToDDHandler (AbstractDDHandler handler) {handler.DDHandle ((IEllipticArc)this);}
        //! @endcond

        //! @cond CURVE ONLY
        //! @cond FOR BACKWARD COMPATIBILITY ONLY
        //! @cond ********** IParametricCurveBaseMethods ************
        //! @internal
        public Bentley.GeometryNET.DPoint3d   PointAtFraction (double fraction) {return Curve.PointAtFraction ((IEllipticArc)this, fraction);}
        //! @internal
        public Bentley.GeometryNET.DPoint3d   PointAtFraction (double fraction, out Bentley.GeometryNET.DVector3d derivative) {return Curve.PointAtFraction ((IEllipticArc)this, fraction, out derivative);}
        //! @internal
        public Bentley.GeometryNET.DPoint3d   PointAtFraction (double fraction, out Bentley.GeometryNET.DVector3d derivative1, out Bentley.GeometryNET.DVector3d derivative2) {return Curve.PointAtFraction ((IEllipticArc)this, fraction, out derivative1, out derivative2);}
    
        //! @internal
        public double  Length () {return Curve.Length ((IEllipticArc)this);}
        //! @internal
        public double  Length (double fraction0, double fraction1) { return Curve.Length ((IEllipticArc)this, fraction0, fraction1);}
        //! @internal
        public double  LengthXY () { return Curve.LengthXY ((IEllipticArc)this);}
        //! @internal
        public double  LengthXY (double fraction0, double fraction1) { return Curve.LengthXY ((IEllipticArc)this, fraction0, fraction1);}

        //! @internal
        public void     Stroke (IStrokeOptions options, IStrokeCollector collector) { Curve.Stroke ((IEllipticArc)this, options, collector);}
        //! @internal
        public int    DegreeOfContinuity () {return Curve.DegreeOfContinuity ((IEllipticArc)this);}

        //! @internal
        public void     AppendPlaneIntersectionIntervals (DPlane3d plane, IList<DSegment1d> intervals) { Curve.AppendPlaneIntersectionIntervals ((IEllipticArc)this, plane, intervals);}
        //! @internal
        public bool     FractionAtSignedDistance (double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction) {return Curve.FractionAtSignedDistance ((IEllipticArc)this, startFraction, signedDistance, extend, out resultFraction);}
        //! @internal
        public bool     FractionAtSignedDistanceXY (double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction) {return Curve.FractionAtSignedDistanceXY ((IEllipticArc)this, startFraction, signedDistance, extend, out resultFraction);}
        //! @internal
        public void     ClosestPoint (DPoint3d spacePoint, ParameterExtensionCode extend, out double fraction, out DPoint3d xyz) {Curve.ClosestPoint ((IEllipticArc)this, spacePoint, extend, out fraction, out xyz);}
        //! @internal
        public void     ClosestPointXY (DPoint3d spacePoint, ParameterExtensionCode extend, out double fraction, out DPoint3d xyz) {Curve.ClosestPointXY ((IEllipticArc)this, spacePoint, extend, out fraction, out xyz);}
        //! @internal
        public bool     FractionAtSignedDistance (double startFraction, double signedDistance, out double resultFraction) {return Curve.FractionAtSignedDistance ((IEllipticArc)this, startFraction, signedDistance, out resultFraction);}
        //! @internal
        public bool     FractionAtSignedDistanceXY (double startFraction, double signedDistance, out double resultFraction) {return Curve.FractionAtSignedDistanceXY ((IEllipticArc)this, startFraction, signedDistance, out resultFraction);}
        //! @internal
        public void     ClosestPoint (DPoint3d spacePoint, out double fraction, out DPoint3d xyz) {Curve.ClosestPoint ((IEllipticArc)this, spacePoint, out fraction, out xyz);}
        //! @internal
        public void     ClosestPointXY (DPoint3d spacePoint, out double fraction, out DPoint3d xyz) {Curve.ClosestPointXY ((IEllipticArc)this, spacePoint, out fraction, out xyz);}
        //! @internal
        public bool     IsExtensionPeriodic (out double period) {return Curve.IsExtensionPeriodic ((IEllipticArc)this, out period);}
        //! @internal
        public bool     IsPeriodic () {return Curve.IsPeriodic ((IEllipticArc)this);}
        //! @internal
        public bool     IsClosed () {return Curve.IsClosed ((IEllipticArc)this);}
        //! @endcond
        //! @endcond
        //! @endcond
        //! @endcond
        }
}

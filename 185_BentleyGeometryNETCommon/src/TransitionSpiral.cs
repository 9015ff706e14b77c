/*
 * Holds the construction parameters of a transition spiral as plain fields with paired getters and
 * setters, and answers curve queries by handing itself to static Curve methods. A caller fills the
 * fields through the setters. Point, length, stroke, distance, closest-point and periodicity
 * queries then pass this object, cast to ITransitionSpiral, to Curve. No query method here reads a
 * field directly, and no setter checks its input.
 */
using System;

namespace Bentley.GeometryNET.Common
{
    /// <summary>
    /// Serializers that honour this attribute copy every field, including the IPlacement and
    /// IGeometry references, so their runtime objects must be serializable too.
    /// </summary>
    [Serializable]
    public class TransitionSpiral : NullGeometry, ITransitionSpiralConstruction
    {
        #region ITransitionSpiralConstruction Implementation

        /// <summary>
        /// Starts null and stays null until SetSpiralType is called; GetSpiralType returns whatever
        /// was stored, null included.
        /// </summary>
        string mSpiralType = null;
        public string GetSpiralType() { return mSpiralType; }
        /// <summary>
        /// Each setter in this region stores its argument as given and returns true, so a false
        /// result never comes from this class.
        /// </summary>
        public bool SetSpiralType(string spiralType) { mSpiralType = spiralType; return true;}


        /// <summary>
        /// Kept as the reference the caller passed; nothing is copied here.
        /// </summary>
        IPlacement mPlacement = null;
        public IPlacement GetPlacement() { return mPlacement; }
        public bool SetPlacement(IPlacement placement) { mPlacement = placement; return true;}

        Angle mStartBearing;
        public Angle GetStartBearing() { return mStartBearing; }
        public bool SetStartBearing(Angle startBearing) { mStartBearing = startBearing;  return true;}

        double mStartRadius = 0;
        public double GetStartRadius() { return mStartRadius; }
        public bool SetStartRadius(double startRadius) { mStartRadius = startRadius; return true;}

        Angle mEndBearing;
        public Angle GetEndBearing() { return mEndBearing; }
        public bool SetEndBearing(Angle endBearing) { mEndBearing = endBearing; return true;}

        double mEndRadius = 0;
        public double GetEndRadius() { return mEndRadius; }
        public bool SetEndRadius(double endRadius) { mEndRadius = endRadius; return true;}

        /// <summary>
        /// Both active fractions default to 0, the end one through a double field's default value,
        /// so an unset object reports 0 for start and end.
        /// </summary>
        double mActiveStartFraction = 0;
        public double GetActiveStartFraction() { return mActiveStartFraction; }
        /// <summary>
        /// Nothing checks that the start fraction lies in a range or below the end fraction; the
        /// pair is stored as given.
        /// </summary>
        public bool SetActiveStartFraction(double activeStartFraction) { mActiveStartFraction = activeStartFraction; return true;}

        double mActiveEndFraction;
        public double GetActiveEndFraction() { return mActiveEndFraction; }
        public bool SetActiveEndFraction(double activeEndFraction) { mActiveEndFraction = activeEndFraction; return true;}

        IGeometry mGeom = null;
        public IGeometry GetGeometry() { return mGeom; }
        public bool SetGeometry(IGeometry geometry) { mGeom = geometry; return true;}

        /// <summary>
        /// Returns true without looking at any stored value, so it succeeds even when every field
        /// still holds its default.
        /// </summary>
        public bool ValidateConstruction(){ return true;}

        #endregion

        /// <summary>
        /// Overrides the NullGeometry dispatch; the ITransitionSpiral cast picks that overload of
        /// DDHandle, so the handler sees a spiral.
        /// </summary>
        public override void DispatchToDDHandler(AbstractDDHandler handler) { handler.DDHandle((ITransitionSpiral)this); }

        // extension methods defined in IPrimitiveCurve.cs
        public DPoint3d PointAtFraction(double fraction) { return Curve.PointAtFraction((ITransitionSpiral)this, fraction); }
        /// <summary>
        /// Here and in every query below, the cast to ITransitionSpiral makes the compiler choose
        /// Curve's overload for that interface. The instance itself, not a copy, is passed.
        /// </summary>
        public DPoint3d PointAtFraction(double fraction, out DVector3d derivative) { return Curve.PointAtFraction((ITransitionSpiral)this, fraction, out derivative); }
        public DPoint3d PointAtFraction(double fraction, out DVector3d derivative1, out DVector3d derivative2) { return Curve.PointAtFraction((ITransitionSpiral)this, fraction, out derivative1, out derivative2); }

        /// <summary>
        /// Nothing is cached; each length call goes to Curve again with this object.
        /// </summary>
        public double Length() { return Curve.Length((ITransitionSpiral)this); }
        public double Length(double fraction0, double fraction1) { return Curve.Length((ITransitionSpiral)this, fraction0, fraction1); }
        public double LengthXY() { return Curve.LengthXY((ITransitionSpiral)this); }
        public double LengthXY(double fraction0, double fraction1) { return Curve.LengthXY((ITransitionSpiral)this, fraction0, fraction1); }

        public void Stroke(IStrokeOptions options, IStrokeCollector collector) { Curve.Stroke((ITransitionSpiral)this, options, collector); }

        // extension methods defined in ICurve.cs
        public int DegreeOfContinuity() { return Curve.DegreeOfContinuity((ITransitionSpiral)this); }

        // extension methods defined in ISweepable.cs
        public void AppendPlaneIntersectionIntervals(DPlane3d plane, System.Collections.Generic.IList<DSegment1d> intervals) 
                                            { Curve.AppendPlaneIntersectionIntervals((ITransitionSpiral)this, plane, intervals); }

        // Extension methods defined in IGeometry.cs
        public bool FractionAtSignedDistance(double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction)
                                            { return Curve.FractionAtSignedDistance((ITransitionSpiral)this, startFraction, signedDistance, extend, out resultFraction); }
        public bool FractionAtSignedDistanceXY(double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction)
                                            { return Curve.FractionAtSignedDistanceXY((ITransitionSpiral)this, startFraction, signedDistance, extend, out resultFraction); }
        /// <summary>
        /// The extension code is forwarded, so Curve settles how far the closest-point search may
        /// reach past the ends.
        /// </summary>
        public void ClosestPoint(DPoint3d spacePoint, ParameterExtensionCode extend, out double fraction, out DPoint3d xyz)
                                            { Curve.ClosestPoint((ITransitionSpiral)this, spacePoint, extend, out fraction, out xyz); }
        public void ClosestPointXY(DPoint3d spacePoint, ParameterExtensionCode extend, out double fraction, out DPoint3d xyz)
                                            { Curve.ClosestPointXY((ITransitionSpiral)this, spacePoint, extend, out fraction, out xyz); }

        /// <summary>
        /// Overloads without an extension code call matching Curve overloads rather than supplying
        /// a code here.
        /// </summary>
        public bool FractionAtSignedDistance(double startFraction, double signedDistance, out double resultFraction)
                                            { return Curve.FractionAtSignedDistance((ITransitionSpiral)this, startFraction, signedDistance, out resultFraction); }
        public bool FractionAtSignedDistanceXY(double startFraction, double signedDistance, out double resultFraction)
                                            { return Curve.FractionAtSignedDistanceXY((ITransitionSpiral)this, startFraction, signedDistance, out resultFraction); }
        public void ClosestPoint(DPoint3d spacePoint, out double fraction, out DPoint3d xyz)
                                            { Curve.ClosestPoint((ITransitionSpiral)this, spacePoint, out fraction, out xyz); }
        public void ClosestPointXY(DPoint3d spacePoint, out double fraction, out DPoint3d xyz)
                                            { Curve.ClosestPointXY((ITransitionSpiral)this, spacePoint, out fraction, out xyz); }

        // Extension methods defined in IBoundedCurve.cs
        public bool IsExtensionPeriodic(out double period) { return Curve.IsExtensionPeriodic((ITransitionSpiral)this, out period); }
        /// <summary>
        /// IsPeriodic and IsClosed are separate Curve queries, both given this object cast as
        /// above.
        /// </summary>
        public bool IsPeriodic() { return Curve.IsPeriodic((ITransitionSpiral)this); }
        public bool IsClosed() { return Curve.IsClosed((ITransitionSpiral)this); }

    } // TransitionSpiral
} // Bentley.GeometryNET.Common

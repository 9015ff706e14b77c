using System;

namespace Bentley.Geometry.Common
    {
/// <summary>
/// Context for collecting points defined by stroking.
/// Look for closest point from pre-defined view point.
/// </summary>
public class ClosestStrokeSearcher : IStrokeCollector
    {
    IGeometry        mClosestParent;
    int          mPointCounter;
    DPoint3d mSpacePoint;
    DPoint3d mClosestPoint;
    DSegment3d     mClosestSegment;
    double           mMinDistance;
    double          mClosestFraction;
    bool            mFound;
    bool mXYOnly;
/// <summary>
/// Constructor.
/// </summary>
/// <param name="spacePoint">Space point in which to find the closest point (if the segment contour includes it).</param>
/// <param name="xyOnly">true for xy-only distance (ignoring z).</param>
    public ClosestStrokeSearcher (DPoint3d spacePoint, bool xyOnly)
        {
        this.mSpacePoint = spacePoint;
        this.mMinDistance = Double.MaxValue;
        this.mXYOnly = xyOnly;
        }
    /// <summary>
    /// Copy closest point information to final receiving memory.
    /// </summary>
    /// <param name="parent">parent geometry.</param>
    /// <param name="xyz">closest point (target is part of segment if parameter is in 0..1).</param>
    /// <param name="fraction">Parameter along the segment.</param>
    /// <param name="segment">The closest segment.</param>
    /// <returns></returns>
    public bool GetClosestPoint (out IGeometry parent,
            out DPoint3d xyz,
            out double fraction,
            out DSegment3d segment)
        {
        parent      = mClosestParent;
        xyz         = this.mClosestPoint;
        fraction    = this.mClosestFraction;
        segment     = this.mClosestSegment;
        return mFound;
        }
    /// <summary>
    /// Clear the search state.
    /// </summary>
    public void Reset ()
        {
        this.mCurrentParent = null;
        this.mClosestParent = null;
        this.mClosestPoint = DPoint3d.Zero;
        this.mMinDistance = Double.MaxValue;
        this.mClosestFraction = 0.0;
        this.mSavedPoint = DPoint3d.Zero;
        this.mPointCounter = 0;
        }

    DPoint3d mSavedPoint;
    double           mSavedFraction;
    IGeometry        mCurrentParent;
    /// <summary>
    /// Receive a point from the stroking algorithm.
    /// </summary>
    /// <param name="xyz">point that is target one end of the segment from previous</param>
    /// <param name="fraction">parameter along the surface curve. </param>
    public void AddPoint (DPoint3d xyz, double fraction)
        {
        // The first point of a primitive has no predecessor, so it only gets saved. The counter is
        // zeroed on each primitive start and end, so segments never bridge two primitives.
        if (this.mPointCounter > 0)
            {
            DSegment3d segment = new DSegment3d (ref this.mSavedPoint, ref xyz);
            double fractionAlongSegment;
            DPoint3d closePoint;
            // The segment fraction is clamped on both ends, so the close point always lies within
            // the segment.
            if (this.mXYOnly)
                segment.ClosestFractionAndPointXY (ref this.mSpacePoint, true, true,
                        out fractionAlongSegment, out closePoint);
            else
                segment.ClosestFractionAndPoint (ref this.mSpacePoint, true, true,
                        out fractionAlongSegment, out closePoint);
            // In xy mode the candidates are ranked by their xy distance, ignoring z.
            double d = this.mXYOnly ? mSpacePoint.DistanceXY(ref closePoint) : mSpacePoint.Distance(ref closePoint);
            if (!mFound || d < mMinDistance)
                {
                mMinDistance = d;
                // The segment fraction is mapped back to the curve parameter by linear
                // interpolation between the endpoint fractions. Example: saved 0.2, current 0.4,
                // segment fraction 0.5 gives 0.3.
                mClosestFraction = (1 - fractionAlongSegment) * mSavedFraction
                                        + fractionAlongSegment * fraction;
                this.mClosestPoint = closePoint;
                mClosestParent = mCurrentParent;
                mClosestSegment = segment;
                mFound = true;
                }
            }
        mSavedPoint = xyz;
        mSavedFraction = fraction;
        ++mPointCounter;
        }
        /// <summary>
        /// Receive a point from the stroking algorithm.
        /// </summary>
        /// <param name="xyz">point that is target one end of the segment from previous</param>
        /// <param name="fraction">parameter along the surface curve.</param>
        /// <param name="tangent">Unit tangent vector.</param>
    public void AddPoint (DPoint3d xyz, double fraction, DVector3d tangent)
        {
        this.AddPoint (xyz, fraction);
        }
    /// <summary>
    /// Receive a point from the stroking algorithm.
    /// </summary>
    /// <param name="xyz">point that is target one end of the segment from previous</param>
    /// <param name="fraction">parameter along the surface curve.</param>
    /// <param name="inboundTangent">Tangent arriving at the point.</param>
    /// <param name="outboundTangent">Tangent leaving the point.</param>
    public void AddPoint (DPoint3d xyz, double fraction, DVector3d inboundTangent, DVector3d outboundTangent)
        {
        this.AddPoint (xyz, fraction);
        }
    /// <summary>
    /// Announce a start of a primitive.
    /// </summary>
    /// <param name="g">parent geometry.</param>
    public void AnnounceStartPrimitive (IGeometry g)
        {
        this.mCurrentParent = g;
        this.mPointCounter = 0;
        }
    /// <summary>
    /// Announce the end of a primitive.
    /// </summary>
    /// <param name="g">parent geometry.</param>
    public void AnnounceEndPrimitive (IGeometry g)
        {
        this.mPointCounter = 0;
        this.mCurrentParent = null;
        }
    /// <summary>
    /// Announce a distance traveled between the endpoints of stroking step.
    /// This is the distance traveled from previous stroke point to the most recently announced point.
    /// </summary>
    /// <param name="distance">distance of the current step.</param>
    public void AddDistance (double distance)
        {
        }
    /// <summary>
    /// Start a chain.
    /// </summary>
    /// <param name="g">chain.</param>
    public void AnnounceStartChain (IGeometry g)
        {
        }
    /// <summary>
    /// End a chain.
    /// </summary>
    /// <param name="g">chain.</param>
    public void AnnounceEndChain (IGeometry g)
        {
        }
    /// <summary>
    /// Start a loop.
    /// </summary>
    /// <param name="g">loop.</param>
    public void AnnounceStartLoop (IGeometry g)
        {
        }
        /// <summary>
        /// End a loop.
        /// </summary>
        /// <param name="g">loop.</param>
    public void AnnounceEndLoop (IGeometry g)
        {
        }
    /// <summary>
    /// Whether or not tangents are wanted.
    /// </summary>
    public bool NeedTangents
        {
        // Returning false tells the stroker it may omit tangents; the tangent overloads ignore
        // them anyway.
        get { return false; }
        }
    /// <summary>
    /// Whether or not distances are wanted.
    /// </summary>
    public bool NeedDistances
        {
        get { return false; }
        }
    }
}

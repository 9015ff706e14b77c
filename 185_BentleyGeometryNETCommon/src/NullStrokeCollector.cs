namespace Bentley.GeometryNET.Common
{
/// <summary>
/// A strokecollector that does nothing but maintain
/// enough state to support multi level CurveChains.
/// </summary>
public class NullStrokeCollector : IStrokeCollector
    {
    IGeometry mCurrentParent;
    /// <summary>
    /// The primitive currently being stroked.
    /// </summary>
    public IGeometry CurrentParent
        {
        get
            {
            return mCurrentParent;
            }
        }
    /// <summary>
    /// Zero any accumulations.
    /// </summary>
    virtual public void Clear ()
        {
        // Subclasses that override Clear must call this base method so the current parent is reset
        // as well.
        mCurrentParent = null;
        }

    /// <summary>
    /// Add a point with no derivatives.
    /// </summary>
    /// <param name="xyz"></param>
    /// <param name="fraction"></param>
    virtual public void AddPoint (DPoint3d xyz, double fraction)
        {
        }
    /// <summary>
    /// Add a point with a first derivatives.
    /// Client need only provide one tangent.
    /// </summary>
    /// <param name="xyz"></param>
    /// <param name="fraction"></param>
    /// <param name="tangent"></param>
    virtual public void AddPoint (DPoint3d xyz, double fraction, DVector3d tangent)
        {
        }
    /// <summary>
    /// Add a distance to the accumulated stroke.
    /// </summary>
    /// <param name="distance"></param>
    virtual public void AddDistance (double distance)
        {
        }

    /// <summary>
    /// Add a point with separate inbound and outbound tangents.
    /// </summary>
    /// <param name="xyz"></param>
    /// <param name="fraction"></param>
    /// <param name="inboundTangent"></param>
    /// <param name="outboundTangent"></param>
    virtual public void AddPoint (
                DPoint3d xyz,
                double fraction,
                DVector3d inboundTangent,
                DVector3d outboundTangent)
        {
        }

    /// <summary>
    /// Announce a primitive to be stroked.
    /// </summary>
    /// <param name="g"></param>
    virtual public void AnnounceStartPrimitive (IGeometry g)
        {
        // Only one level is tracked, so a nested start overwrites the outer parent and the end
        // sets it to null rather than restoring it.
        mCurrentParent = g;
        }
    /// <summary>
    /// Announce end of geometry stroking.
    /// </summary>
    /// <param name="g"></param>
    virtual public void AnnounceEndPrimitive (IGeometry g)
        {
        mCurrentParent = null;
        }
    /// <summary>
    /// Announce start of chain.
    /// </summary>
    /// <param name="g"></param>
    virtual public void AnnounceStartChain (IGeometry g)
        {
        }
    /// <summary>
    /// Announce end of chain.
    /// </summary>
    /// <param name="g"></param>
    virtual public void AnnounceEndChain (IGeometry g)
        {
        }
    /// <summary>
    /// Announce start of loop.
    /// </summary>
    /// <param name="g"></param>
    virtual public void AnnounceStartLoop (IGeometry g)
        {
        }
    /// <summary>
    /// Announce end of loop.
    /// </summary>
    /// <param name="g"></param>
    virtual public void AnnounceEndLoop (IGeometry g)
        {
        }


    /// <summary>
    /// Return true if caller must provide tangent information on every point.
    /// </summary>
    virtual public bool NeedTangents
        {
        get
            {
            // False means the stroker may call the overloads without tangents.
            return false;
            }
        }

    /// <summary>
    /// Return true if caller must provide distance information on every point.
    /// </summary>
    virtual public bool NeedDistances
        {
        get
            {
            return false;
            }
        }
    }   //  End class NullStrokeCollector
}

using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

namespace Bentley.GeometryNET.Common
{
/// <summary>
/// A strokecollector that accumulates strokes in C# lists.
/// </summary>
  public class StrokeListCollector : IStrokeCollector
    {
    /// <summary>
    /// Lists other than mPoints may be null; a null list means that data is not recorded.
    /// </summary>
    IList<DPoint3d> mPoints;      // Strokes accumulated so far
    IList<double> mFractions; // corresponding fractions (null if not requested)
    IList<double> mDistances;    // corresponding distances (null if not requested)
    IList<DVector3d> mTangents;    // corresponding tangents (null if not requested)
    IList<DVector3d> mOutboundTangents;    // corresponding tangents (null if not requested)
    IList<IGeometry> mParents;    // corresponding parent object.
    IGeometry mCurrentParent; // Current parent (for finding primitive when iterating inside CurveChains)
    /// <summary>
    /// Constructor for specific target lists.
    /// </summary>
    /// <param name="saveFractions">Save fractions with each stroke</param>
    /// <param name="saveParents">Save the parents of each stroke</param>
    /// <param name="saveTangents"></param>
    /// <param name="saveOutboundTangents"></param>
    public StrokeListCollector (bool saveFractions, bool saveParents, bool saveTangents, bool saveOutboundTangents)
        {
        mPoints = new List<DPoint3d> ();
        if (saveTangents)
            mTangents = new List<DVector3d> ();
        if (saveOutboundTangents)
            mOutboundTangents = new List<DVector3d> ();
        if (saveFractions)
            mFractions = new List<double> ();
        if (saveParents)
            mParents = new List<IGeometry> ();
        // Distances are collected only after Enable("distance") is called.
        mDistances = null;
        }
    /// <summary>
    /// Enable the named option.  Options are:
    /// tangent
    /// fraction
    /// parent
    /// outboundTangent
    /// distance
    /// </summary>
    /// <param name="optionName"></param>
    public void Enable (string optionName)
        {
        // The comparison ignores case. Unknown names are ignored silently, and a null name throws.
        // Enabling an option that is already on replaces its list, which discards data already
        // collected, and enabling one mid-stream leaves that list shorter than Points.
        optionName = optionName.ToLower ();
        if (optionName == "tangent")
            mTangents = new List<DVector3d> ();

        if (optionName == "outboundtangent")
            mOutboundTangents = new List<DVector3d> ();

        if (optionName == "fraction")
            mFractions = new List<double> ();
        if (optionName == "parent")
            mParents = new List<IGeometry> ();
        if (optionName == "distance")
            mDistances = new List<double> ();
        }
    /// <summary>
    /// Accumulated point collection.
    /// </summary>
    public IList<DPoint3d> Points
        {
        get
            {
            return mPoints;
            }
        }
    /// <summary>
    /// Accumulated fraction collection.
    /// </summary>
    public IList<double> Fractions
        {
        get
            {
            return mFractions;
            }
        }
    /// <summary>
    /// Accumulated distance collection.
    /// </summary>
    public IList<double> Distances
        {
        get
            {
            return mDistances;
            }
        }
    /// <summary>
    /// Accumulated tangent collection.
    /// </summary>
    public IList<DVector3d> Tangents
        {
        get
            {
            return mTangents;
            }
        }
    /// <summary>
    /// Accumulated outboundTangent collection.
    /// </summary>
    public IList<DVector3d> OutboundTangents
        {
        get
            {
            return mOutboundTangents;
            }
        }
    /// <summary>
    /// Accumulated parent collection.
    /// </summary>
    public IList<IGeometry> Parents
        {
        get
            {
            return mParents;
            }
        }
    /// <summary>
    /// Clear the accumulated data.
    /// </summary>
    public void Clear ()
        {
        if (mPoints != null)
            mPoints.Clear ();
        if (mFractions != null)
            mFractions.Clear ();
        if (mTangents != null)
            mTangents.Clear ();
        // mPoints is never null once constructed; the check is only defensive.
        if (mOutboundTangents != null)
            mOutboundTangents.Clear ();
        if (mDistances != null)
            mDistances.Clear ();
        if (mParents != null)
            mParents.Clear ();
        }
    /// <summary>
    /// Add a stroke point with a fraction
    /// </summary>
    /// <param name="xyz"></param>
    /// <param name="fraction"></param>
    public void AddPoint (DPoint3d xyz, double fraction)
        {
        // This overload does not record tangents, so if those are enabled their lists
        // can fall out of index alignment with Points.
        mPoints.Add (xyz);
        if (mFractions != null)
              mFractions.Add (fraction);
        if (mParents != null)
            mParents.Add (mCurrentParent);
        }

    /// <summary>
    /// Add a stroke point with fraction and tangent.
    /// </summary>
    /// <param name="xyz"></param>
    /// <param name="fraction"></param>
    /// <param name="tangent"></param>
    public void AddPoint (DPoint3d xyz, double fraction, DVector3d tangent)
        {
        mPoints.Add (xyz);
        if (mFractions != null)
            mFractions.Add (fraction);
        if (mTangents != null)
            mTangents.Add (tangent);
        if (mOutboundTangents != null)
            mOutboundTangents.Add (tangent);
        if (mParents != null)
            mParents.Add (mCurrentParent);
        }

    /// <summary>
    /// Add a stroke point with fraction and inbound and outbound tangents.
    /// </summary>
    /// <param name="xyz"></param>
    /// <param name="fraction"></param>
    /// <param name="inboundTangent"></param>
    /// <param name="outboundTangent"></param>
    public void AddPoint (
                DPoint3d xyz,
                double fraction,
                DVector3d inboundTangent,
                DVector3d outboundTangent)
        {
        mPoints.Add (xyz);
        if (mFractions != null)
            mFractions.Add (fraction);
        // The Tangents list holds the inbound tangents when both are given.
        if (mTangents != null)
            mTangents.Add (inboundTangent);
        if (mOutboundTangents != null)
            mOutboundTangents.Add (outboundTangent);
        if (mParents != null)
            mParents.Add (mCurrentParent);
        }

    /// <summary>
    /// Add the arclength from previous stroke to latest stroke.
    /// </summary>
    /// <param name="distance"></param>
    public void AddDistance (double distance)
        {
        // Distances are appended separately from points, so their alignment with Points depends on
        // the stroker calling this once per point.
        if (mDistances != null)
            mDistances.Add (distance);
        }

    /// <summary>
    /// Announce a primitive to be stroked.
    /// </summary>
    /// <param name="g"></param>
    public void AnnounceStartPrimitive (IGeometry g)
        {
        // Parents recorded by AddPoint take this value; after the end is announced they record
        // null.
        mCurrentParent = g;
        }
    /// <summary>
    /// Announce end of geometry stroking.
    /// </summary>
    /// <param name="g"></param>
    public void AnnounceEndPrimitive (IGeometry g)
        {
        mCurrentParent = null;
        }
    /// <summary>
    /// Announce start of chain.
    /// </summary>
    /// <param name="g"></param>
    public void AnnounceStartChain (IGeometry g)
        {
        }
    /// <summary>
    /// Announce end of chain.
    /// </summary>
    /// <param name="g"></param>
    public void AnnounceEndChain (IGeometry g)
        {
        }
    /// <summary>
    /// Announce start of loop.
    /// </summary>
    /// <param name="g"></param>
    public void AnnounceStartLoop (IGeometry g)
        {
        }
    /// <summary>
    /// Announce end of loop.
    /// </summary>
    /// <param name="g"></param>
    public void AnnounceEndLoop (IGeometry g)
        {
        }


    /// <summary>
    /// Return true if caller must provide tangent information on every point.
    /// </summary>
    public bool NeedTangents
        {
        get
            {
            // Enabling either the inbound or the outbound tangent makes this true.
            return mTangents != null || mOutboundTangents != null;
            }
        }

    /// <summary>
    /// Return true if caller must provide distance information on every point.
    /// </summary>
    public bool NeedDistances
        {
        get
            {
            return mDistances != null;
            }
        }
    }   //  End class StrokeListCollector
}

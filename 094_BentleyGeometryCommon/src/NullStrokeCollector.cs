using System;
using System.Collections.Generic;

using Bentley.Collections;

namespace Bentley.Geometry.Common
    {
    /// <summary>
    /// Implementation of interface that ignores all data from a stroking.
    /// (Though most methods retain the current parent for optional interrogation . . .)
    /// </summary>
    public class NullStrokeCollector : IStrokeCollector
        {
        /// <summary>
        /// Holds the primitive set at the most recent AnnounceStartPrimitive, and null after its
        /// end.
        /// </summary>
        IGeometry mCurrentParent;
        /// <summary>
        /// Return the "current" parent, i.e. the special-parent-usage geometry modified by the most recent announce call.
        /// </summary>
        public
        IGeometry CurrentParent {get{return mCurrentParent;}}

        /// <summary>
        /// Removed all current saved data.
        /// </summary>
        public virtual void Clear()
            {
            mCurrentParent = null;
            }
        /// <summary>
        /// Implementation of IStrokeCollector.AddPoint
        /// </summary>
        /// <param name="xyz">Stroke point</param>
        /// <param name="fraction">Relative position of stroke point</param>
        public virtual void AddPoint(DPoint3d xyz, double fraction)
            {
            }
        /// <summary>
        /// Implementation of IStrokeCollector.Add with inbound tangent
        /// </summary>
        /// <param name="xyz">Stroke Point</param>
        /// <param name="fraction">Relative position of stroke point</param>
        /// <param name="tangent">Inbound tangent to geometry</param>
        public virtual
        void AddPoint(DPoint3d xyz, double fraction, DVector3d tangent)
            {
            }
        /// <summary>
        /// Implementation of IStrokeCollector.AddDistance
        /// </summary>
        /// <param name="distance">distance</param>
        public virtual
        void AddDistance(double distance)
            {
            }
        /// <summary>
        /// Implementation of IStrokeCollector.AddPoint with inbound and outbound tangents.
        /// </summary>
        /// <param name="xyz">Stroke Point</param>
        /// <param name="fraction">Relative position of stroke point</param>
        /// <param name="inboundTangent">Inbound tangent to geometry</param>
        /// <param name="outboundTangent">Outbound tangent to geometry</param>
        public virtual
        void AddPoint(DPoint3d xyz, double fraction, DVector3d inboundTangent, DVector3d outboundTangent)
            {
            }

        /// <summary>
        /// Default handler for starting a primitive.
        /// Override must set f mCurrentParent in its version.
        /// </summary>
        /// <param name="g"></param>
        public
        virtual
        void AnnounceStartPrimitive(IGeometry g)
            {
            // Subclasses that override this must set the parent themselves, because CurrentParent
            // reads this field.
            mCurrentParent = g;
            }

        /// <summary>
        /// Default handler for ending a primitive.
        /// Override must reset memory of mCurrentParent in its version.
        /// </summary>
        /// <param name="g"></param>
        public
        virtual
        void AnnounceEndPrimitive(IGeometry g)
            {
            mCurrentParent = null;
            }

        /// <summary>
        /// Default no-op handler for start chain
        /// </summary>
        /// <param name="g"></param>
        public
        virtual
        void AnnounceStartChain(IGeometry g)
            {
            }
        /// <summary>
        /// Default no-op handler for end chain
        /// </summary>
        /// <param name="g"></param>
        public
        virtual
        void AnnounceEndChain(IGeometry g)
            {
            }

        /// <summary>
        /// Default no-op handler for start loop
        /// </summary>
        /// <param name="g"></param>
        public
        virtual
        void AnnounceStartLoop(IGeometry g)
            {
            }

        /// <summary>
        /// Default no-op handler for end loop
        /// </summary>
        /// <param name="g"></param>
        public
        virtual
        void AnnounceEndLoop(IGeometry g)
            {
            }

        /// <summary>
        /// Return false indicating this handler does not retain tangent data.
        /// </summary>
        public
        virtual
        bool NeedTangents{get{return false;}}

        /// <summary>
        /// returns false, indicating this handler does not retain distances.
        /// </summary>
        public
        virtual
        bool NeedDistances { get { return false; } }
        }
    
    /// <summary>
    /// A StrokeToGeometry accumulates strokes into a geometry construct.
    /// The intent is that this allows primitive 1D shape manipulation between strokes from many
    /// curves.
    /// </summary>
    public class StrokeToGeometry : NullStrokeCollector
        {
        IGroup mGroup;
        /// <summary>
        /// All points go into one line string; no announce call starts a new one, so strokes from
        /// separate curves are joined.
        /// </summary>
        ILineStringConstruction mCurrLineString;
        AbstractFactory mFactory;

        /// <summary>
        /// Default constructor.  (Uses Factory.DefaultFactory for construction)
        /// </summary>
        public StrokeToGeometry ()
            {
            mFactory = Factory.DefaultFactory;
            }

        /// <summary>
        /// Constructor which uses a client-supplied construction factory.
        /// </summary>
        /// <param name="factory">Construction factory</param>
        public StrokeToGeometry (AbstractFactory factory)
            {
            mFactory = factory;
            if (mFactory == null)
                mFactory = Factory.DefaultFactory;
            }

        /// <summary>
        /// Get the geometry constructed by this object, for strokes which have already been announced.
        /// </summary>
        /// <returns>Constructed geometry.</returns>
        public IGeometry PeekGeometry ()
            {
            // mGroup is never assigned in this class, so in practice the line string is returned,
            // or null if no points were added.
            if (mGroup != null)
                return mGroup;
            return mCurrLineString;
            }
        /// <summary>
        /// Clear
        /// </summary>
        public override void Clear()
            {
            base.Clear ();
            mGroup = null;
            mCurrLineString = null;
            }
        /// <summary>
        /// Implement AddPoint
        /// </summary>
        /// <param name="xyz"></param>
        /// <param name="fraction"></param>
        public override void AddPoint(DPoint3d xyz, double fraction)
            {
            // The line string is created lazily, so PeekGeometry returns null until the first
            // point.
            if (mCurrLineString ==null)
                mCurrLineString = mFactory.NewLineString();

            mCurrLineString.AddPoint (xyz);
            }
        }

    /// <summary>
    /// Collect stroke data into parallel lists (saveFractions, saveParents, saveTangents), or just
    /// (xyz) strok data if those flags are false.
    /// </summary>
    public class StrokeListCollector : IStrokeCollector
        {
        #region Fields
        IList<DPoint3d> mPoints;
        IList<double> mFractions;
        IList<double> mDistances;
        IList<DVector3d> mTangents;
        IList<DVector3d> mOutboundTangents;
        IList<IGeometry> mParents;
        IGeometry mCurrentParent;
        #endregion

        /// <summary>
        /// Constructor for collector with options to save different subsets of data fields.
        /// </summary>
        /// <param name="saveFractions">True to save fraction associated with each point.</param>
        /// <param name="saveParents">True to save parent geometry associated with each point.</param>
        /// <param name="saveTangents">True to save a tangent associated with each point.</param>
        /// <param name="saveOutboundTangents">True to save a second tangent associated with each point.</param>
        public StrokeListCollector(bool saveFractions, bool saveParents, bool saveTangents, bool saveOutboundTangents)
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
            // Distances can be switched on only through Enable("distance").
            mDistances = null;
            }

        /// <summary>
        /// Enable one or more new output collection lists.
        /// </summary>
        /// <param name="optionName"></param>
        public void Enable(string optionName)
            {
            // Matching ignores case. An unknown name does nothing, and a null name throws.
            optionName = optionName.ToLower ();
            // Enabling a list that is already on replaces it with an empty one and discards what
            // was collected.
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
        /// Read accessor for points
        /// </summary>
        public IList<DPoint3d> Points {get { return mPoints; }}
        /// <summary>
        /// Read accessor for fractions
        /// </summary>
        public IList<double> Fractions { get { return mFractions; } }
        /// <summary>
        /// Read accessor for distances
        /// </summary>
        public IList<double> Distances { get { return mDistances; } }
        /// <summary>
        /// Read accessor for tangents
        /// </summary>
        public IList<DVector3d> Tangents { get { return mTangents; } }

        /// <summary>
        /// Read accessor for outboundTangents
        /// </summary>
        public IList<DVector3d> OutboundTangents { get { return mOutboundTangents; } }
        /// <summary>
        /// Read accessor for parents
        /// </summary>
        public IList<IGeometry> Parents { get { return mParents; } }
        /// <summary>
        /// Clear all collected data.
        /// </summary>
        public void Clear()
            {
            if (mPoints != null)
                mPoints.Clear ();
            if (mFractions != null)
                mFractions.Clear ();
            if (mDistances != null)
                mDistances.Clear ();
            if (mTangents != null)
                mTangents.Clear ();
            if (mOutboundTangents != null)
                mOutboundTangents.Clear ();
            if (mParents != null)
                mParents.Clear ();
            }
        /// <summary>
        /// Save one point, fraction
        /// </summary>
        /// <param name="xyz"></param>
        /// <param name="fraction"></param>
        public
        void AddPoint(DPoint3d xyz, double fraction)
            {
            // This overload does not record a tangent, so when mixed with the tangent overloads
            // the tangent lists can fall out of step with Points.
            mPoints.Add (xyz);
            if (mFractions != null)
                mFractions.Add (fraction);
            if (mParents != null)
                mParents.Add (mCurrentParent);
            }
        /// <summary>
        /// Save one point fraction tangent
        /// </summary>
        /// <param name="xyz"></param>
        /// <param name="fraction"></param>
        /// <param name="tangent"></param>
        public void AddPoint(DPoint3d xyz, double fraction, DVector3d tangent)
            {
            mPoints.Add (xyz);
            if (mFractions != null)
                mFractions.Add (fraction);
            if (mTangents != null)
                mTangents.Add (tangent);
            // With one tangent, the same vector is stored as both inbound and outbound, which
            // keeps the two lists the same length.
            if (mOutboundTangents != null)
                mOutboundTangents.Add (tangent);
            if (mParents != null)
                mParents.Add (mCurrentParent);
            }

        /// <summary>
        /// Save one point fraction tangent
        /// </summary>
        /// <param name="xyz"></param>
        /// <param name="fraction"></param>
        /// <param name="inboundTangent"></param>
        /// <param name="outboundTangent"></param>
        public
        void AddPoint(DPoint3d xyz, double fraction, DVector3d inboundTangent, DVector3d outboundTangent)
            {
            mPoints.Add (xyz);
            if (mFractions != null)
                mFractions.Add (fraction);
            if (mTangents != null)
                mTangents.Add (inboundTangent);
            if (mOutboundTangents != null)
                mOutboundTangents.Add (outboundTangent);
            if (mParents != null)
                mParents.Add (mCurrentParent);
            }

        /// <summary>
        /// Save a distance
        /// </summary>
        /// <param name="distance"></param>
        public
        void AddDistance(double distance)
            {
            if (mDistances != null)
                mDistances.Add (distance);
            }
        /// <summary>
        /// Announce start of a primitive.
        /// </summary>
        /// <param name="g"></param>
        public
        void AnnounceStartPrimitive(IGeometry g)
            {
            mCurrentParent = g;
            }

        /// <summary>
        /// Announce end of a primitive.
        /// </summary>
        /// <param name="g"></param>
        public
        void AnnounceEndPrimitive(IGeometry g)
            {
            mCurrentParent = null;
            }

        /// <summary>
        /// [No-op] Announce start of a chain.
        /// </summary>
        /// <param name="g"></param>
        public
        void AnnounceStartChain(IGeometry g)
            {
            }

        /// <summary>
        /// [No-op] Announce end of a chain.
        /// </summary>
        /// <param name="g"></param>
        public
        void AnnounceEndChain(IGeometry g)
            {
            }

        /// <summary>
        /// [No-op] Announce star of a loop.
        /// </summary>
        /// <param name="g"></param>
        public
        void AnnounceStartLoop(IGeometry g)
            {
            }

        /// <summary>
        /// [No-op] Announce end of a loop
        /// </summary>
        /// <param name="g"></param>
        public
        void AnnounceEndLoop(IGeometry g)
            {
            }

        /// <summary>
        /// Return true if the list of zero or more tangents has been initialised.  That is, the caller still controls that property.
        /// </summary>
        public
        bool NeedTangents { get { return !(mTangents == null && mOutboundTangents == null); } }

        /// <summary>
        /// Return true if the list of zero or more distances has been initialised.  That is, the caller still controls that property.
        /// </summary>
        public
        bool NeedDistances {get{ return !(mDistances == null);}}
        }
    }

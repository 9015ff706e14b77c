using System;
using System.Collections.Generic;

namespace Bentley.Geometry.Common
{
    /// <summary>
    /// Data container holding a tagged object, an id, a fraction interval and a point.
    /// </summary>
    public class TaggedDInterval1dDPoint3d
    {
        private Object mObject;
        private int mId;
        private DInterval1d mInterval;
        private DPoint3d mPoint;
        #region Properties
        /// <summary>
        /// Simple property get and set accessor for mObject data member.
        /// </summary>
        public Object Object
        {
            get{return mObject;}
            set{mObject=value;}
        }
        /// <summary>
        /// Simple property get and set accessor for mId data member.
        /// </summary>
        public int Id
        {
            get{return mId;}
            set{mId=value;}
        }
        /// <summary>
        /// Simple property get and set accessor for mInterval data member.
        /// </summary>
        public DInterval1d Interval
        {
            get{return mInterval;}
            set{mInterval=value;}
        }
        /// <summary>
        /// Simple property get and set accessor for mPoint data member.
        /// </summary>
        public DPoint3d Point
        {
            get{return mPoint;}
            set{mPoint=value;}
        }
       #endregion
        #region Constructor
        /// <summary>
        /// Constructor to initialize data member.
        /// </summary>
        /// <param name="obj">Tagged object</param>
        /// <param name="id">Id</param>
        /// <param name="interval">Fraction interval</param>
        /// <param name="point">Point</param>
        public TaggedDInterval1dDPoint3d(Object obj, int id, DInterval1d interval, DPoint3d point)
        {
            mObject = obj;
            mId = id;
            mInterval = interval;
            mPoint = point;
        }
        #endregion
    }

    /// <summary>
    /// Pair of tagged interval/point records, e.g. matching data from an intersection of two curves.
    /// </summary>
    public class TaggedDInterval1dDPoint3dPair
    {
        TaggedDInterval1dDPoint3d mDataA;
        TaggedDInterval1dDPoint3d mDataB;
        #region Properties
        /// <summary>
        /// Simple property get and set accessor for mDataA data member.
        /// </summary>
        public TaggedDInterval1dDPoint3d DataA
        {
            get{return mDataA;}
            set{mDataA=value;}
        }
        /// <summary>
        /// Simple property get and set accessor for mDataB data member.
        /// </summary>
        public TaggedDInterval1dDPoint3d DataB
        {
            get{return mDataB;}
            set{mDataB=value;}
        }
        #endregion
        #region Constructors
        /// <summary>
        /// Constructor to initialize data member.
        /// </summary>
        /// <param name="dataA">First record</param>
        /// <param name="dataB">Second record</param>
        public TaggedDInterval1dDPoint3dPair(TaggedDInterval1dDPoint3d dataA, TaggedDInterval1dDPoint3d dataB)
        {
            mDataA = dataA;
            mDataB = dataB;
        }
        /// <summary>
        /// Constructor to initialize data member.
        /// Convenience constructor -- create data containers inline from particular content.
        /// </summary>
        /// <param name="objA">Tagged object A</param>
        /// <param name="idA">Id A</param>
        /// <param name="intervalA">Fraction interval A</param>
        /// <param name="pointA">Point A</param>
        /// <param name="objB">Tagged object B</param>
        /// <param name="idB">Id B</param>
        /// <param name="intervalB">Fraction interval B</param>
        /// <param name="pointB">Point B</param>
        public TaggedDInterval1dDPoint3dPair(Object objA, int idA, DInterval1d intervalA, DPoint3d pointA,
                      Object objB, int idB, DInterval1d intervalB, DPoint3d pointB)
        {
            mDataA = new TaggedDInterval1dDPoint3d(objA, idA, intervalA, pointA);
            mDataB = new TaggedDInterval1dDPoint3d(objB, idB, intervalB, pointB);
        }
        #endregion
    }

    /// <summary>
    /// A class to collects a list of TaggedDInterval1dDPoint3dPair.
    /// </summary>
    public class IntervalPointPairCollector : IIntervalPointPairCollector
    {
        /// <summary>
        /// Returns the interval list.
        /// </summary>
        public List<TaggedDInterval1dDPoint3dPair> IntervalList{get{return mPairs;}}
        /// <summary>
        /// Left null until Tolerances is first read, so a collector follows
        /// ToleranceManager.Default unless given its own manager.
        /// </summary>
        ToleranceManager mToleranceManager;
        /// <summary>
        /// Tolerances used by point searches; defaults to ToleranceManager.Default.
        /// </summary>
        public ToleranceManager Tolerances
        {
            // The first read binds to whatever Default is at that moment; later changes to Default
            // do not affect this collector.
            get{if (mToleranceManager == null)
                    mToleranceManager = ToleranceManager.Default;
                return mToleranceManager;}
            set{mToleranceManager = value;}
        }
        List<TaggedDInterval1dDPoint3dPair> mPairs;
        /// <summary>
        /// Both start null, and IsReversedPair then never reports a reversal, because it requires
        /// the two preferred objects to differ.
        /// </summary>
        Object mObjectA = null;
        Object mObjectB = null;
        /// <summary>
        /// Collector constructor.
        /// </summary>
        public IntervalPointPairCollector()
        {
            mPairs = new List<TaggedDInterval1dDPoint3dPair>();
        }

        /// <summary>
        /// Simple method to clear the mPairs list
        /// </summary>
        public void Clear()
        {
            mPairs.Clear();
        }
        /// <summary>
        /// Simple method that sets mObjectA and mObjectB data members.
        /// </summary>
        /// <param name="objA">Input object A</param>
        /// <param name="objB">Input object B</param>
        public void SetPreferredOrder(Object objA, Object objB)
        {
            // Sets which object should land in DataA. Both Collect overloads swap a pair whose
            // objects arrive in the opposite order.
            mObjectA = objA;
            mObjectB = objB;
        }
        /// <summary>
        /// Simple method that returns boolean value.
        /// </summary>
        /// <param name="objA">Input Object A</param>
        /// <param name="objB">Input object B</param>
        /// <returns>True if the inputs are in reverse of the preferred order.</returns>
        public bool IsReversedPair(Object objA, Object objB)
        {
            // Only an exact swap of the preferred pair counts. Matching uses reference or
            // overloaded == on Object, and any pair involving a third object is kept as given.
            return mObjectA != mObjectB && objA == mObjectB && objB == mObjectA;
        }
        #region Collect(DPoint3d source, double fraction)
        /// <summary>
        /// Collect intersection data using fractions.
        /// </summary>
        /// <param name="objectA">Object from first curve.</param>
        /// <param name="fractionA">Fraction of the petrsected point.</param>
        /// <param name="pointA">Point of intersection on first curve</param>
        /// <param name="objectB">Object from second curve.</param>
        /// <param name="fractionB">Fraction of the petrsected point.</param>
        /// <param name="pointB">Point of intersection on second curve.</param>
        public void Collect (
        Object objectA,
        double fractionA,
        ref DPoint3d pointA,
        Object objectB,
        double fractionB,
        ref DPoint3d pointB)
        {
            // After a swap, each fraction and point stays with its own object, so DataA always
            // describes the preferred first object. The id is always stored as 0.
            if (IsReversedPair(objectA, objectB))
                mPairs.Add(new TaggedDInterval1dDPoint3dPair(
                        objectB, 0, new DInterval1d(fractionB), pointB,
                        objectA, 0, new DInterval1d(fractionA), pointA));
            else
                mPairs.Add(new TaggedDInterval1dDPoint3dPair(
                        objectA, 0, new DInterval1d(fractionA), pointA,
                        objectB, 0, new DInterval1d(fractionB), pointB));
        }
        #endregion Collect(DPoint3d source, double fraction)
        #region Collect(DPoint3d source, DInterval1d intervalA)
        /// <summary>
        /// Collect intersection data using intervals
        /// </summary>
        /// <param name="objectA">Object from first curve.</param>
        /// <param name="intervalA">Interval of the petrsected point.</param>
        /// <param name="pointA">Point of intersection on first curve</param>
        /// <param name="objectB">Object from second curve.</param>
        /// <param name="intervalB">Interval of the petrsected point.</param>
        /// <param name="pointB">Point of intersection on second curve.</param>
        public void Collect (
        Object objectA,
        DInterval1d intervalA,
        ref DPoint3d pointA,
        Object objectB,
        DInterval1d intervalB,
        ref DPoint3d pointB)
        {
            // Same ordering rule as the fraction overload, so pairs from either overload can be
            // compared by DataA and DataB.
            if (IsReversedPair(objectA, objectB))
                mPairs.Add(new TaggedDInterval1dDPoint3dPair(
                        objectB, 0, intervalB, pointB,
                        objectA, 0, intervalA, pointA));
            else
                mPairs.Add(new TaggedDInterval1dDPoint3dPair(
                        objectA, 0, intervalA, pointA,
                        objectB, 0, intervalB, pointB));
        }
        #endregion Collect(DPoint3d source, DInterval1d intervalA)
        /// <summary>
        /// Find a point among the stored points.
        /// </summary>
        /// <param name="xyz">Point to be sought.</param>
        /// <param name="index">Index of the point when found.</param>
        /// <returns>True if a stored point is within tolerance in xy.</returns>
        public bool FindPointXY(DPoint3d xyz, out int index)
        {
            // Compared as squared distances to avoid a square root per pair. The default tolerance
            // of 1e-10 gives 1e-20.
            double tol2 = Tolerances.DistanceToleranceSquared;
            index = 0;
            // Checks only DataA points and returns the first match in insertion order. On a miss,
            // index stays 0, so callers must check the return value.
            for (int i = 0; i < mPairs.Count; i++)
                if (mPairs[i].DataA.Point.DistanceSquaredXY(ref xyz) < tol2)
                {
                    index = i;
                    return true;
                }
            return false;
        }
    }
}

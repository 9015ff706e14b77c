/*
 * Gathers matched points between two objects as pairs of tagged entries, each holding an object,
 * an id of 0, an interval and a point. SetPreferredOrder chooses which object goes on the A side,
 * and each Collect call swaps its arguments when they arrive the other way round before appending.
 * IntervalList hands out the live list itself. FindPointXY searches that list by A-side point
 * using the tolerance from Tolerances.
 */
using System.Collections.Generic;


namespace Bentley.GeometryNET.Common
{
    public class IntervalPointPairCollector : IIntervalPointPairCollector
    {
        ToleranceManager mToleranceManager;

        public ToleranceManager Tolerances
         {
            // The first read takes the shared default manager and keeps that instance. Setting
            // null makes the next read fetch the default again.
            get
            {
               if (mToleranceManager == null) { mToleranceManager = ToleranceManager.Default; }
                return mToleranceManager;
            }
            set { mToleranceManager = value; }
        }  

        List<TaggedDSegment1dDPoint3dPair> mPairs;
        object mObjectA;
        object mObjectB;

        public IntervalPointPairCollector ()
        {
            mPairs = new List<TaggedDSegment1dDPoint3dPair>();
        }

        public List<TaggedDSegment1dDPoint3dPair> IntervalList { get { return mPairs; } }

        public void Clear ()
        {
            mPairs.Clear ();
        }

        public void SetPreferredOrder (object objA, object objB)
        {
            mObjectA = objA;
            mObjectB = objB;
        }

        public bool IsReversedPair (object objA, object objB)
        {
            // Before SetPreferredOrder, both stored objects are null and therefore equal, so no
            // pair counts as reversed.
            return (mObjectA != mObjectB && objA == mObjectB && objB == mObjectA);
        }

        public void Collect (object objectA, double fractionA, DPoint3d pointA, object objectB, double fractionB, DPoint3d pointB)
            {
            if (IsReversedPair(objectA, objectB))
                mPairs.Add(new TaggedDSegment1dDPoint3dPair(objectB, 0, new DSegment1d(fractionB), pointB, objectA, 0, new DSegment1d(fractionA), pointA));
            else
                mPairs.Add(new TaggedDSegment1dDPoint3dPair(objectA, 0, new DSegment1d(fractionA), pointA, objectB, 0, new DSegment1d(fractionB), pointB));
            }

        public void Collect (object objectA, DSegment1d intervalA, DPoint3d pointA, object objectB, DSegment1d intervalB, DPoint3d pointB)
        {
            if (IsReversedPair (objectA, objectB))
                mPairs.Add (new TaggedDSegment1dDPoint3dPair (objectB, 0, intervalB, pointB, objectA, 0, intervalA, pointA));
            else
                mPairs.Add (new TaggedDSegment1dDPoint3dPair (objectA, 0, intervalA, pointA, objectB, 0, intervalB, pointB));
        }

        /// <summary>
        /// Compares only the A-side point, in XY, and needs a squared distance strictly below the
        /// squared tolerance. Returns the first match; index stays 0 when nothing matches.
        /// </summary>
        public bool FindPointXY (DPoint3d  xyz, out int index)
        {
            double tolSq = Tolerances.DistanceToleranceSquared;
            index = 0;
            
            for(int i = 0; i < mPairs.Count; i++)
            {
                if (mPairs[i].DataA.Point.DistanceSquaredXY(xyz) < tolSq)
                {
                    index = i;
                    return true;
                }
            }
            return false;
        }
    }
}

/*
 * Collects single points in insertion order and replays them through Points(), creating the list
 * on the first AddPoint. Before any add, GetPointCount returns 0 and Points yields nothing, so
 * callers never see a null collection.
 */
namespace Bentley.GeometryNET.Common
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class PointChain: NullGeometry, IPointChainConstruction
        {
        List<ISinglePoint> mPoint;
        public PointChain()
            {
            }
        // Implementation of IPointChainConstruction
        public bool AddPoint (ISinglePoint Point)
            {
            if (null == mPoint)
                mPoint = new List<ISinglePoint>();
            // Null and duplicate points are stored as given, and AddPoint always returns true.
            mPoint.Add (Point);
            return true;
            }

        // Implementation of IPointChain
        public int GetPointCount ()
            {
            if (null != mPoint)
                return mPoint.Count;
            else
                return 0;
            }
        /// <summary>
        /// The null check runs on the first MoveNext, because this is a deferred iterator.
        /// </summary>
        public IEnumerable<ISinglePoint> Points()
            {
            if (null != mPoint)
                foreach (ISinglePoint Point in mPoint)
                    yield return Point;
            }

        public bool ValidateConstruction()
            {
            return true;
            }


        public override void DispatchToDDHandler(AbstractDDHandler handler)
            {
            handler.DDHandle(this);
            }
        }
    }

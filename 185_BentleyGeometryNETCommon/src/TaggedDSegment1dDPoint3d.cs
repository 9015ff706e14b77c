/*
 * Mutable holders that tag an interval and a point with an object and an integer id. A pair class
 * joins two such entries into an A side and a B side.
 */
using System;

namespace Bentley.GeometryNET.Common
{
public class TaggedDSegment1dDPoint3d
{
    object mObject;
    int mId;
    DSegment1d mInterval;
    DPoint3d mPoint;

    public object Object { get { return mObject; } set { mObject = value; } }
    public int Id { get { return mId; } set { mId = value; } }
    public DSegment1d Interval { get { return mInterval; } set { mInterval = value; } }
    public DPoint3d Point { get { return mPoint; } set { mPoint = value; } }

    public TaggedDSegment1dDPoint3d (object obj, int id, DSegment1d interval, DPoint3d point)
    {
        mObject = obj;
        mId = id;
        mInterval = interval;
        mPoint = point;
    }
}


public class TaggedDSegment1dDPoint3dPair
{
    TaggedDSegment1dDPoint3d mDataA;
    TaggedDSegment1dDPoint3d mDataB;

    public TaggedDSegment1dDPoint3d DataA { get { return mDataA; } set { mDataA = value; } }
    public TaggedDSegment1dDPoint3d DataB { get { return mDataB; } set { mDataB = value; } }

    public TaggedDSegment1dDPoint3dPair (TaggedDSegment1dDPoint3d dataA, TaggedDSegment1dDPoint3d dataB)
    {
        mDataA = dataA;
        mDataB = dataB;
    }

    /// <summary>
    /// Builds two new entries from the loose values. The other constructor stores the given entries
    /// by reference, so later changes to those entries show through the pair.
    /// </summary>
    public TaggedDSegment1dDPoint3dPair (object objA, int idA, DSegment1d intervalA, DPoint3d pointA, object objB, int idB, DSegment1d intervalB, DPoint3d pointB)
    {
        mDataA = new TaggedDSegment1dDPoint3d (objA, idA, intervalA, pointA);
        mDataB = new TaggedDSegment1dDPoint3d (objB, idB, intervalB, pointB);
    }
}

}

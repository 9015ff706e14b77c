/*
 * Stores an ordered list of 3D points for a polygon whose last point may or may not repeat its
 * first. Edges and point views either add or drop that closure point. The list is created on the
 * first AddPoint, so every reader treats a null list as zero points.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Bentley.GeometryNET.Common
{
  [Serializable]
  public class Polygon : NullGeometry, IPolygonConstruction, IPolygon
  {
    private List<DPoint3d> mPoint;

    //----------------------------------------------------------------------------
    //@Description Creates a default Polygon
    //
    //----------------------------------------------------------------------------
    public Polygon()
    {
    }

    public bool AddPoint(DPoint3d point)
    {
      if (null == mPoint)
        mPoint = new List<DPoint3d>();

      mPoint.Add(point);

      return true;
    }

    public int GetPointCount()
    {
      if (null != mPoint)
        return mPoint.Count;

      return 0;
    }

    public IEnumerable<DPoint3d> Points()
    {
      if (null != mPoint)
      {
        foreach (DPoint3d point in mPoint)
        {
          yield return point;
        }
      }
    }

    public bool ValidateConstruction()
    {
      return true;
    }

    public override void DispatchToDDHandler(AbstractDDHandler handler)
    {
      handler.DDHandle(this);
    }

    public bool HasClosurePoint()
    {
      int n = GetPointCount();
      // Needs at least three points, so a two-point list whose ends match does not count as
      // closed. Closure means exact equality of the first and last points.
      if (n > 2)
      {
        DPoint3d pointN= mPoint[n - 1];
        return mPoint[0].Equals (pointN);
      }
      return false;
    }

    public IEnumerable<DSegment3d> Edges()
    {
      int n = GetPointCount();
      bool hasClosure;
      int numEdge = GetPointCount();
      // For A,B,C,A, n is 4 and closure is found, so the loop alone yields AB, BC and CA. For
      // A,B,C, the loop yields AB and BC, and the final step adds CA.
      if (HasClosurePoint ())
        {
        numEdge = n - 1;
        hasClosure = true;
        }
      else
        {
          hasClosure = false;
        }
      if (numEdge <= 0)
        yield break;

      var pointA = mPoint [0];
      var pointStart = pointA;
      for (int i = 1; i < n; i++)
        {
        var pointB = mPoint[i];
        yield return new DSegment3d(pointA, pointB);
        pointA = pointB;
        }

      if (!hasClosure)
        yield return new DSegment3d(pointA, pointStart);
    }

    public int EdgeCount()
    {
      if (!HasClosurePoint ())
        return GetPointCount ();
      return GetPointCount() - 1;
    }

    public IEnumerable<DPoint3d> PointsWithClosure()
    {
      int n = GetPointCount();
      bool hasClosure = HasClosurePoint();
      if (n <= 0)
        yield break;

      for (int i = 0; i < n; i++)
        yield return mPoint[i];

      // Appends the first point only when the list does not already end with it, so the sequence
      // is closed exactly once.
      if (!hasClosure)
        yield return mPoint[0];
    }

    public int PointCountWithClosure()
    {
      if (!HasClosurePoint())
        return GetPointCount() + 1;
      return GetPointCount();
    }

    public IEnumerable<DPoint3d> PointsNoClosure()
    {
      int n = GetPointCount();
      // Drops the repeated last point so each vertex of the closed shape is listed once.
      if (HasClosurePoint ())
        n--;

      for (int i = 0; i < n; i++)
        yield return mPoint[i];
    }

    public int PointCountNoClosure()
    {
      if (!HasClosurePoint())
        return GetPointCount();
      return GetPointCount() - 1;
    }
  }
}

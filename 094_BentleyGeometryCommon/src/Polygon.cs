/*
 * Stores polygon vertices in insertion order and offers views that treat the polygon as closed,
 * whether or not the caller repeated the first point at the end. HasClosurePoint decides that, and
 * the edge, count and point-sequence methods all consult it, so an explicit closing point is
 * neither doubled nor required. Vertices are only ever appended, and the list is created on the
 * first AddPoint.
 */
using System;
using System.Collections.Generic;

namespace Bentley.Geometry.Common
{
    [Serializable]
    public class Polygon : NullGeometry, IPolygonConstruction, IPolygonTraversal
    {
        private List<DPoint3d> mPoint;

        #region IPolygonConstruction Members

        public Polygon()
        {
        }

        public bool AddPoint(DPoint3d point)
        {
            if (mPoint == null)
            {
                mPoint = new List<DPoint3d>();
            }
            mPoint.Add(point);
            return true;
        }

        public int GetPointCount()
        {
            if (mPoint != null)
            {
                return mPoint.Count;
            }
            return 0;
        }

        public IEnumerable<DPoint3d> Points()
        {
            if (mPoint != null)
            {

                foreach (var curvePtr in mPoint)
                {
                    DPoint3d v = curvePtr;
                    yield return v;
                }
            }
        }

        #endregion

        #region IValidatedConstruction Members

        public bool ValidateConstruction()
        {
            return true;
        }
        
        #endregion

        #region IPolygonTraversal Members
        /// <summary>
        /// Needs at least three points; with two points A, A the repeat is not treated as closure,
        /// so such a list counts as unclosed. Equality is decided by DPoint3d.IsEqual.
        /// </summary>
        public bool HasClosurePoint()
        {
            int nPoint = this.GetPointCount();
            if (nPoint > 2)
            {
                DPoint3d xyzEnd = this.mPoint[nPoint - 1];
                return this.mPoint[0].IsEqual(ref xyzEnd);
            }

            return false;
        }

        /// <summary>
        /// For A, B, C the loop yields AB and BC, and the closing step adds CA; for A, B, C, A the
        /// loop already ends with CA and nothing is added. A single point yields one segment from
        /// the point to itself.
        /// </summary>
        public IEnumerable<DSegment3d> Edges()
        {
            int nPoint = this.GetPointCount();
            bool bHasClosurePoint = this.HasClosurePoint();
            int nEdges = bHasClosurePoint ? nPoint - 1 : nPoint;
            if (nEdges > 0)
            {
                DPoint3d xyz0 = this.mPoint[0];
                DPoint3d xyz1 = xyz0;
                for (int i=1; i<nPoint; i++)
                {
                    DPoint3d xyz2 = this.mPoint[i];
                    yield return new DSegment3d(ref xyz1, ref xyz2);
                    xyz1 = xyz2;
                }

                if (!bHasClosurePoint)
                {
                    yield return new DSegment3d(ref xyz1, ref xyz0);
                }
            }
        }

        public int EdgeCount()
        {
            if (this.HasClosurePoint())
            {
                return this.GetPointCount() - 1;
            }

            return this.GetPointCount();
        }

        public IEnumerable<DPoint3d> PointsWithClosure()
        {
            int nPoint = this.GetPointCount();
            bool bHasClosurePoint = this.HasClosurePoint();
            if (nPoint > 0)
            {
                for (int i=0; i<nPoint; i++)
                {
                    yield return this.mPoint[i];
                }

                // Repeats the first point only when the stored list does not already end with it,
                // so A, B, C yields A, B, C, A.
                if (!bHasClosurePoint)
                {
                    yield return this.mPoint[0];
                }
            }
        }

        public int PointCountWithClosure()
        {
            if (this.HasClosurePoint())
            {
                return this.GetPointCount();
            }

            return this.GetPointCount() + 1;
        }

        /// <summary>
        /// Drops the last stored point when it repeats the first, so A, B, C, A yields A, B, C.
        /// </summary>
        public IEnumerable<DPoint3d> PointsNoClosure()
        {
            int nPoint = this.GetPointCount();
            if (this.HasClosurePoint())
            {
                nPoint--;
            }

            for (int i=0; i<nPoint; i++)
            {
                yield return this.mPoint[i];
            }
        }

        public int PointCountNoClosure()
        {
            if (this.HasClosurePoint())
            {
                return this.GetPointCount() - 1;
            }

            return this.GetPointCount();
        }
        #endregion
    }
}

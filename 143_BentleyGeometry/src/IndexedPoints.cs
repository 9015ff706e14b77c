using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Bentley.Geometry
{
    /// <summary>
    /// Gets to indexed points.
    /// </summary>
    /// <group>Indexed Geometry</group>
    public class IndexedPointsReadonly : IGetIndexedPoints
    {
        /// <summary>
        /// Array of the original point field.
        /// </summary>
        protected DPoint3d[] m_points;
        /// <summary>
        /// constructor.   Adopts the array for read-only access.
        /// </summary>
        /// <param name="points"></param>
        public IndexedPointsReadonly ([Description ("Array to adopt for read-only access.")] DPoint3d[] points)
        {
            // The array is adopted, not copied: later writes through this object or through the
            // caller's array are seen by both.
            m_points = points;
        }
        /// <summary>
        /// Get count of points stored here.
        /// </summary>
        [Description ("Property reader for number of points in array.")]
        public virtual int PointCount
        {
            // Throws if the adopted array was null; a zero-length array gives a count of 0.
            get { return m_points.Length; }
        }
        /// <summary>
        /// Test if indexed
        /// </summary>
        [Description ("Binary indexed test flag.")]
        public bool IsIndexed
        {
            get { return true; }
        }
        #region Indexed Read Access
        /// <summary>
        /// Return a copy of the specified point.
        /// </summary>
        /// <param name="index">index of the desired point</param>
        /// <returns></returns>
        [IndexerName ("Point")]
        public virtual DPoint3d this[[Description ("Point index.")] int index]
        {
            [DebuggerStepThrough]
            [Description ("indexed access to a single point.")]
            get
            {
                // Returns a struct copy, so changing the returned point does not change the stored
                // one. An index outside 0..PointCount-1 throws.
                return m_points[index];
            }
        }
        /// <summary>
        /// Copy a single point out.
        /// <param name="point"></param>
        /// <param name="index"></param>
        /// </summary>
        [DebuggerStepThrough]
        [Description("Copy a single point out.")]
        public virtual void GetPoint
                (
                [Description ("Returned point")]
                        out DPoint3d point,
                [Description ("Point index")]
                int index
                )
        {
            // Same bounds rule as the indexer; the out parameter receives a copy of the stored
            // point.
            point = m_points[index];
        }

        /// <summary>
        /// Return a new managed array containing the entire indexed set.
        /// </summary>
        [DebuggerStepThrough]
        [Description ("Return a new managed array containing the entire indexed set.")]
        public virtual DPoint3d[] GetPoints ()
        {
            DPoint3d[] result;
            int n;
            DPoint3d[] src = m_points;
            n = src.Length;
            // A fresh array, so the caller can change the result without touching the stored
            // points. An empty store gives a zero-length array.
            result = new DPoint3d[n];
            System.Array.Copy (src, 0, result, 0, n);
            return result;
        }
        /// <summary>
        /// Return a managed array built from indexed copy.
        /// </summary>
        /// <param name="startIndex"></param>
        /// <param name="numPoints"></param>
        [DebuggerStepThrough]
        [Description ("Return a new managed array containing a subset of the indexed set.")]
        public virtual DPoint3d[] GetPoints (
                [Description ("Start index.")]
                int startIndex,
                [Description ("Number of points")]
                int numPoints
                )
        {
            DPoint3d[] result;
             // A negative numPoints throws here, before any copy is attempted.
             result = new DPoint3d[numPoints];
            // Throws unless startIndex + numPoints <= PointCount. For example, with 10 points, (8,
            // 2) works but (8, 3) fails.
            System.Array.Copy (m_points, startIndex, result, 0, numPoints);
            return result;
        }
        #endregion  Indexed Access
        
    }
    /// <summary>
    /// Gets to indexed points.
    /// </summary>
    /// <group>Indexed Geometry</group>
    public class IndexedPoints : IndexedPointsReadonly, IIndexedPoints
    {
        /// <summary>
        /// constructor.   Adopts the array for read and write access.
        /// </summary>
        public IndexedPoints (DPoint3d[] points) : base (points) { }
        #region Indexed Access
        /// <summary>
        /// Property setter.
        /// </summary>
        /// <param name="index"></param>
        [IndexerName ("Point")]
        [Description ("Property writer to set the point at an index.")]
        public virtual DPoint3d this[[Description ("Destination index.")] int index]
        {
            // This indexer adds a setter on top of the base getter. Because m_points is shared
            // with whoever supplied the array, writes are visible to them too.
            [param : Description ("Replacement point.")]
            set
            {
                // Stores a copy of the value; the index must be in 0..PointCount-1.
                m_points[index] = value;
            }
        }
        /// <summary>
        /// Copy a single point into the array at a specified index.
        /// </summary>
        /// <param name="point"></param>
        /// <param name="index"></param>
        [DebuggerStepThrough]
        [Description ("Copy to a specific index.")]
        public virtual void SetPoint
                (
                [Description ("Replacement point.")]
                ref DPoint3d point,
                [Description ("Destination index.")]
                int index
                )
        {
            // The point is passed by ref only to avoid copying on the call; it is read, not
            // written.
            m_points[index] = point;
        }
        /// <summary>
        /// Copy an array of points, starting at index 0.
        /// </summary>
        /// <param name="pointArray"></param>
        [Description ("Equivalent to SetPoints(pointArray, 0, pointArray->Length, 0);")]
        public virtual void SetPoints
                (
                [Description ("Source array")]
                DPoint3d[] pointArray
                )
        {
            DPoint3d[] data = m_points;
            // The copy length comes from the destination, not the source. The whole store is
            // overwritten, and pointArray must hold at least PointCount points or Array.Copy
            // throws.
            System.Array.Copy (pointArray, 0, data, 0, data.Length);
            return;
        }

        /// <summary>
        /// Copy a managed array of points to the indexed array starting at index 0.
        /// </summary>
        /// <param name="pointArray">Managed array of points to copy</param>
        /// <param name="srcIndex">first index in the array</param>
        /// <param name="numPoints">number of points to copy</param>
        [DebuggerStepThrough]
        [Description ("Copy a subset from the beginning of an array. Equivalent to SetPoints(pointArray, srcIndex, pointArray->Length, 0);")]
        public virtual void SetPoints
                (
                [Description ("Souce array")]
                DPoint3d[] pointArray,
                [Description ("Start index in source.")]
                int srcIndex,
                [Description ("Number to copy.")]
                int numPoints
                )
        {
            // Writing always begins at destination index 0. Requires srcIndex + numPoints <=
            // pointArray.Length and numPoints <= PointCount.
            System.Array.Copy (pointArray, srcIndex, this.m_points, 0, numPoints);
        }
        /// <summary>
        /// Copy points from a managed array of DPoint3d to the indexed array at a specified destination.
        /// </summary>
        /// <param name="pointArray"></param>
        /// <param name="srcIndex"></param>
        /// <param name="numCopy"></param>
        /// <param name="destIndex"></param>
        [DebuggerStepThrough]
        [Description("Copy numCopy from pointArray at indices srcIndex, srcIndex+1, .... in a managed array to indices destIndex, destIndex+1.")]
        public virtual void SetPoints
                (
                [Description ("Souce array")]
                DPoint3d[] pointArray,
                [Description ("Start index in source.")]
                int srcIndex,
                [Description ("Number to copy.")]
                int numCopy,
                [Description ("Start index in destination.")]
                int destIndex
                )
        {
            // Requires srcIndex + numCopy <= pointArray.Length and destIndex + numCopy <=
            // PointCount. Points outside the written range keep their values.
            System.Array.Copy (pointArray, srcIndex, m_points, destIndex, numCopy);
        }

        #endregion
    }
}

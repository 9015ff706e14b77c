namespace Bentley.Geometry
{
    /// <summary>
    /// Read access to an indexed set of points.
    /// </summary>
    public interface IGetIndexedPoints
    {
        int PointCount { get; }
        DPoint3d this[int index] { get; }
        void GetPoint (out DPoint3d point, int index);
        DPoint3d[] GetPoints ();
    }

    /// <summary>
    /// Read and write access to an indexed set of points.
    /// </summary>
    public interface IIndexedPoints : IGetIndexedPoints
    {
        void SetPoint (ref DPoint3d point, int index);
        void SetPoints (DPoint3d[] pointArray);
    }
}

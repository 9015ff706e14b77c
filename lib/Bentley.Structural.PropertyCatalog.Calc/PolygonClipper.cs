using System;
using Clipper2Lib;

namespace Bentley.Structural.PropertyCatalog.Calc
{
    /// <summary>
    /// Boolean operations on two polygon sets A and B, each given as contours (outer boundaries and openings)
    /// of a known number of points. The work is handed to Clipper2; the result is read back as contours,
    /// each flagged as an opening or not.
    /// </summary>
    public class PolygonClipper : IDisposable
    {
        // Decimal places kept by the clipper: coordinates are section dimensions, in metres at the finest.
        private const int Precision = 8;

        private PathsD _a = new PathsD();
        private PathsD _b = new PathsD();
        private PathsD _result = new PathsD();

        public void AddPolygonA(int conturCount)
        {
            _a = NewPaths(conturCount);
        }

        public void AddPolygonB(int conturCount)
        {
            _b = NewPaths(conturCount);
        }

        public void AddConturA(int contur, bool isOpening, int pointCount)
        {
            _a[contur] = NewPath(pointCount);
        }

        public void AddConturB(int contur, bool isOpening, int pointCount)
        {
            _b[contur] = NewPath(pointCount);
        }

        public void AddConturPointsA(int contur, int point, double x, double y)
        {
            _a[contur][point] = new PointD(x, y);
        }

        public void AddConturPointsB(int contur, int point, double x, double y)
        {
            _b[contur][point] = new PointD(x, y);
        }

        // Openings lie inside their outer contour, so the even-odd rule makes them holes whatever their winding.
        public void PerformIntesection()
        {
            _result = Clipper.BooleanOp(ClipType.Intersection, _a, _b, FillRule.EvenOdd, Precision);
        }

        public void PerformUnion()
        {
            _result = Clipper.BooleanOp(ClipType.Union, _a, _b, FillRule.EvenOdd, Precision);
        }

        public void PerformDifference()
        {
            _result = Clipper.BooleanOp(ClipType.Difference, _a, _b, FillRule.EvenOdd, Precision);
        }

        public int GetResultantConturCount()
        {
            return _result.Count;
        }

        public int GetPointsCount(int contur)
        {
            return _result[contur].Count;
        }

        public void GetCoordinate(int contur, int point, ref double x, ref double y)
        {
            x = _result[contur][point].x;
            y = _result[contur][point].y;
        }

        /// <summary>
        /// 1 for an opening of the result (wound clockwise), 0 for an outer contour.
        /// </summary>
        public int IsOpening(int contur)
        {
            return Clipper.Area(_result[contur]) < 0 ? 1 : 0;
        }

        public void Dispose()
        {
            _a.Clear();
            _b.Clear();
            _result.Clear();
        }

        private static PathsD NewPaths(int count)
        {
            PathsD paths = new PathsD(count);
            for (int i = 0; i < count; i++)
                paths.Add(new PathD());
            return paths;
        }

        private static PathD NewPath(int count)
        {
            PathD path = new PathD(count);
            for (int i = 0; i < count; i++)
                path.Add(new PointD(0, 0));
            return path;
        }
    }
}

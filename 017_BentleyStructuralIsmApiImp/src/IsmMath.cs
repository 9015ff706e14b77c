using System;
using System.Collections.Generic;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// Scalar, angle and point-set helpers of the geometry classes.
    /// </summary>
    public static class IsmMath
    {
        public const double FullCircleInRadians = 2 * Math.PI;
        public const double QuarterCircleInRadians = Math.PI / 2;

        public static double Sqr(double value)
        {
            return value * value;
        }

        /// <summary>
        /// Equal within the absolute tolerance, or within the proportional tolerance of the larger
        /// magnitude.
        /// </summary>
        public static bool DoubleEquals(double a, double b, double proportionalTolerance, double absoluteTolerance)
        {
            double diff = Math.Abs(a - b);
            return diff <= absoluteTolerance || diff <= proportionalTolerance * Math.Max(Math.Abs(a), Math.Abs(b));
        }

        public static bool DoubleEquals(double a, double b, double proportionalTolerance)
        {
            return DoubleEquals(a, b, proportionalTolerance, 0);
        }

        /// <summary>Two unset values are equal; an unset and a set value are not.</summary>
        public static bool DoubleEquals(double? a, double? b, double proportionalTolerance, double absoluteTolerance)
        {
            if (a == null || b == null)
                return a == null && b == null;
            return DoubleEquals(a.Value, b.Value, proportionalTolerance, absoluteTolerance);
        }

        /// <summary>The angle brought into [0, 2 pi).</summary>
        public static double NormalizeAngle(double angle)
        {
            double result = angle % FullCircleInRadians;
            if (result < 0)
                result += FullCircleInRadians;
            return result;
        }

        /// <summary>Whether value lies between the two bounds, inclusive, in either order.</summary>
        public static bool Between(double bound1, double value, double bound2)
        {
            return value >= Math.Min(bound1, bound2) && value <= Math.Max(bound1, bound2);
        }

        /// <summary>
        /// Where the angle falls along the sweep that starts at startAngle, as a ratio of the sweep
        /// (0 at the start, 1 at the end; a negative sweep runs clockwise).
        /// </summary>
        public static double SweepAngleRatio(double startAngle, double sweepAngle, double angle)
        {
            if (sweepAngle == 0)
                return 0;
            double delta = sweepAngle > 0 ? NormalizeAngle(angle - startAngle) : -NormalizeAngle(startAngle - angle);
            return delta / sweepAngle;
        }

        public static bool AngleInSweep(double startAngle, double sweepAngle, double angle)
        {
            if (Math.Abs(sweepAngle) >= FullCircleInRadians)
                return true;
            double ratio = SweepAngleRatio(startAngle, sweepAngle, angle);
            return ratio >= 0 && ratio <= 1;
        }

        public static double ThreePointSignedArea(IsmPoint2D p0, IsmPoint2D p1, IsmPoint2D p2)
        {
            return 0.5 * p1.Minus(p0).CrossProduct(p2.Minus(p0));
        }

        public static double ThreePointArea(IsmPoint3D p0, IsmPoint3D p1, IsmPoint3D p2)
        {
            return 0.5 * p1.Minus(p0).CrossProduct(p2.Minus(p0)).Magnitude();
        }

        /// <summary>The three points of the set that span the largest triangle.</summary>
        public static void FindMaximumAreaTrianglePoints(IList<IsmPoint3D> points, out IsmPoint3D point0, out IsmPoint3D point1, out IsmPoint3D point2)
        {
            point0 = point1 = point2 = null;
            double best = -1;
            for (int i = 0; i < points.Count; i++)
                for (int j = i + 1; j < points.Count; j++)
                    for (int k = j + 1; k < points.Count; k++)
                    {
                        double area = ThreePointArea(points[i], points[j], points[k]);
                        if (area > best)
                        {
                            best = area;
                            point0 = points[i]; point1 = points[j]; point2 = points[k];
                        }
                    }
        }

        /// <summary>
        /// The plane that fits the points best (least squares): its unit normal and D factor
        /// (normal . point on the plane). False for fewer than three points or points on a line.
        /// </summary>
        public static bool FitPlaneToPointsLeastSquares(IList<IsmPoint3D> points, out IsmPoint3D normal, out double dFactor)
        {
            normal = null;
            dFactor = 0;
            if (points == null || points.Count < 3)
                return false;
            double cx = 0, cy = 0, cz = 0;
            foreach (IsmPoint3D p in points) { cx += p.X; cy += p.Y; cz += p.Z; }
            cx /= points.Count; cy /= points.Count; cz /= points.Count;
            double[,] a = new double[3, 3];
            foreach (IsmPoint3D p in points)
            {
                double[] d = { p.X - cx, p.Y - cy, p.Z - cz };
                for (int r = 0; r < 3; r++)
                    for (int c = 0; c < 3; c++)
                        a[r, c] += d[r] * d[c];
            }
            double[] eigenValues;
            double[,] eigenVectors;
            SymmetricEigen(a, out eigenValues, out eigenVectors);
            int min = 0, mid = -1;
            for (int i = 1; i < 3; i++)
                if (eigenValues[i] < eigenValues[min]) min = i;
            for (int i = 0; i < 3; i++)
                if (i != min && (mid < 0 || eigenValues[i] < eigenValues[mid])) mid = i;
            double scale = Math.Max(eigenValues[0], Math.Max(eigenValues[1], eigenValues[2]));
            if (scale <= 0 || eigenValues[mid] <= 1e-12 * scale)
                return false;
            normal = new IsmPoint3D(eigenVectors[0, min], eigenVectors[1, min], eigenVectors[2, min]).UnitVector();
            dFactor = normal.X * cx + normal.Y * cy + normal.Z * cz;
            return true;
        }

        /// <summary>The farthest distance of a point from the best-fit plane; 0 when no plane is defined.</summary>
        public static double MaxDistanceOutOfPlane(IList<IsmPoint3D> points)
        {
            IsmPoint3D normal;
            double dFactor;
            if (!FitPlaneToPointsLeastSquares(points, out normal, out dFactor))
                return 0;
            double max = 0;
            foreach (IsmPoint3D p in points)
                max = Math.Max(max, Math.Abs(normal.DotProduct(p) - dFactor));
            return max;
        }

        // Jacobi rotations on a symmetric 3x3 matrix: eigenvalues, and eigenvectors as columns.
        static void SymmetricEigen(double[,] m, out double[] values, out double[,] vectors)
        {
            double[,] a = (double[,])m.Clone();
            double[,] v = { { 1, 0, 0 }, { 0, 1, 0 }, { 0, 0, 1 } };
            for (int sweep = 0; sweep < 50; sweep++)
            {
                double off = Math.Abs(a[0, 1]) + Math.Abs(a[0, 2]) + Math.Abs(a[1, 2]);
                if (off < 1e-15)
                    break;
                for (int p = 0; p < 2; p++)
                    for (int q = p + 1; q < 3; q++)
                    {
                        if (a[p, q] == 0)
                            continue;
                        double theta = (a[q, q] - a[p, p]) / (2 * a[p, q]);
                        double t = Math.Sign(theta == 0 ? 1 : theta) / (Math.Abs(theta) + Math.Sqrt(theta * theta + 1));
                        double c = 1 / Math.Sqrt(t * t + 1), s = t * c;
                        for (int k = 0; k < 3; k++)
                        {
                            double akp = a[k, p], akq = a[k, q];
                            a[k, p] = c * akp - s * akq;
                            a[k, q] = s * akp + c * akq;
                        }
                        for (int k = 0; k < 3; k++)
                        {
                            double apk = a[p, k], aqk = a[q, k];
                            a[p, k] = c * apk - s * aqk;
                            a[q, k] = s * apk + c * aqk;
                        }
                        for (int k = 0; k < 3; k++)
                        {
                            double vkp = v[k, p], vkq = v[k, q];
                            v[k, p] = c * vkp - s * vkq;
                            v[k, q] = s * vkp + c * vkq;
                        }
                    }
            }
            values = new[] { a[0, 0], a[1, 1], a[2, 2] };
            vectors = v;
        }
    }
}

/*
 * Builds CAxis coordinate frames from points: three points, a least-squares plane through many
 * points, a two-dimensional segment, a line, the first usable points of a polygon, or a plane
 * normal. Every builder except the segment builder ends in the three-point Create, which turns a
 * first direction and a second point into two perpendicular axes plus their cross product. The
 * many-point Create first sums the coordinates with CalculateSums. It then solves the plane's
 * normal equations in up to three orientations. AreValidPoints rejects a frame when any point lies
 * off the fitted plane by Tolerance or more.
 */
using System;
using System.Linq;

namespace Bentley.Structural.PropertyCatalog.Client
{
    public static class AxisBuilder
    {
        /// <summary>
        /// Checks the points' local coordinates against the plane: the Y coordinate when the normal
        /// sits in the second axis slot, otherwise the Z coordinate. A single point at or beyond
        /// Tolerance fails the whole set; an empty array passes.
        /// </summary>
        private static bool AreValidPoints(Point2D[] Points, double Tolerance, bool ChangeNormAxisToY)
        {
            for (int i = 0; i < Points.Length; i++)
            {
                if (ChangeNormAxisToY && (Math.Abs(Points[i].Y) >= Tolerance)) { return false; };
                if (!ChangeNormAxisToY && (Math.Abs(Points[i].Z) >= Tolerance)) { return false; };
            }
            return true;
        }

        /// <summary>
        /// Collects the sums that the least-squares normal equations need: the plain sums, the sums
        /// of squares and the three cross-product sums, all starting from zero.
        /// </summary>
        private static void CalculateSums(Point2D[] Points, out Point2D Sum, out Point2D Sum2, out double SumXY, out double SumXZ, out double SumYZ)
        {
            Sum = Point2D.ZERO;
            Sum2 = Point2D.ZERO;
            SumXY = 0;
            SumXZ = 0;
            SumYZ = 0;
            for (int i = 0; i < Points.Length; i++)
            {
                Sum = Sum + Points[i];
                Sum2.X = Sum2.X + (Points[i].X * Points[i].X);
                Sum2.Y = Sum2.Y + (Points[i].Y * Points[i].Y);
                Sum2.Z = Sum2.Z + (Points[i].Z * Points[i].Z);
                SumXY = SumXY + (Points[i].X * Points[i].Y);
                SumXZ = SumXZ + (Points[i].X * Points[i].Z);
                SumYZ = SumYZ + (Points[i].Y * Points[i].Z);
            }
        }



        /// <summary>
        /// Origin is Point1 and the first axis a runs toward Point2. Point3 only fixes the plane
        /// and which side the second axis points to. Arguments to CAxis are passed as first axis,
        /// second axis, third axis, origin.
        /// </summary>
        public static CAxis Create(Point2D Point1, Point2D Point2, Point2D Point3, bool InvertAxisY)
        {
            double t;
            Point2D a = Point2.DifferenceU(Point1);
            Point2D B = Point3.GetMinus(Point1);
            // t is the dot product of B and a, the length of B's component along a.
            t = B.X * a.X + B.Y * a.Y + B.Z * a.Z;            
            // Subtracting t·a leaves the part of B perpendicular to a (a Gram–Schmidt step), which
            // becomes the in-plane second axis.
            Point2D c = B.DifferenceU(t * a);
            Point2D u = a.CrossBy(c);
            // With unit a and c the cross product has length one. Collinear points leave c with no
            // part off a, so u shrinks and no frame is returned.
            if (u.Length() < 1 - MathEx.ZERO) { return null; };
            // When inverted, the plane normal u takes the second slot and the reversed c the
            // third, so local Y becomes the plane's normal.
            if (InvertAxisY)
            {
                c.Inverted();
                return new CAxis(a, u, c, Point1);
            }
            else
            {
                return new CAxis(a, c, u, Point1);
            }
        }

        public static CAxis Create(Point2D[] Points, double Tolerance, bool ChangeNormAxisToY)
        {
            Point2D Sum, Sum2;
            double SumXY, SumXZ, SumYZ;
            CAxis Result = null;
            if (Points.Length == 3)
            {
                if (ChangeNormAxisToY)
                {
                    AxisBuilder.Create(Points[0], Points[1], Points[2], true);
                }
                else
                {
                    AxisBuilder.Create(Points[0], Points[1], Points[2], false);
                }
            }
            // The sums are computed once and reused by all three plane orientations below.
            CalculateSums(Points, out Sum, out Sum2, out SumXY, out SumXZ, out SumYZ);
            //**************    FRAME:X,Y  ******************
            double[,] a = new double[3, 3];
            double[] b = new double[3];
            double A, B, C;
            bool SolutionOK;
            Point2D P2 = default(Point2D), P3 = default(Point2D), Center = MathXYZ.Average(Points);
            a[0, 0] = Points.Length; a[0, 1] = Sum.X; a[0, 2] = Sum.Y;
            a[1, 0] = Sum.X; a[1, 1] = Sum2.X; a[1, 2] = SumXY;
            a[2, 0] = Sum.Y; a[2, 1] = SumXY; a[2, 2] = Sum2.Y;
            b[0] = Sum.Z; b[1] = SumXZ; b[2] = SumYZ;
            SolutionOK = Matrixes.SolverGaussPivot(ref a, ref b);
            A = b[0]; B = b[1]; C = b[2];
            if (SolutionOK)
            {
                // P2 and P3 are the fitted plane's heights one unit along X and along Y from the
                // center; together with Center they define the frame.
                P2.X = Center.X + 1; P2.Y = Center.Y; P2.Z = A + B * P2.X + C * P2.Y;
                P3.X = Center.X; P3.Y = Center.Y + 1; P3.Z = A + B * P3.X + C * P3.Y;
                if (ChangeNormAxisToY)
                {
                    Result = AxisBuilder.Create(Center, P2, P3, true);
                }
                else
                {
                    Result = AxisBuilder.Create(Center, P2, P3, false);
                }
                // The fit is kept only if every point, taken to local coordinates, lies within
                // Tolerance of the plane. Otherwise the next orientation is tried.
                if ((Result == null) || (!AxisBuilder.AreValidPoints(Result.ToLocal(Points), Tolerance, ChangeNormAxisToY)))
                {
                    Result = null;
                    SolutionOK = false;
                }
            }
            //**************    FRAME:X,Z  ******************
            if (!SolutionOK)
            {
                // Same fit solved for y = A + B·x + C·z, used when the plane cannot be written as
                // a function of x and y, such as a vertical wall.
                a[0, 0] = Points.Length; a[0, 1] = Sum.X; a[0, 2] = Sum.Z;
                a[1, 0] = Sum.X; a[1, 1] = Sum2.X; a[1, 2] = SumXZ;
                a[2, 0] = Sum.Z; a[2, 1] = SumXZ; a[2, 2] = Sum2.Z;
                b[0] = Sum.Y; b[1] = SumXY; b[2] = SumYZ;
                SolutionOK = Matrixes.SolverGaussPivot(ref a, ref b);
                A = b[0]; B = b[1]; C = b[2];
                if (SolutionOK)
                {
                    P2.X = Center.X + 1; P2.Z = Center.Z; P2.Y = A + B * P2.X + C * P2.Z;
                    P3.X = Center.X; P3.Z = Center.Z + 1; P3.Y = A + B * P3.X + C * P3.Z;
                    if (ChangeNormAxisToY)
                    {
                        Result = AxisBuilder.Create(Center, P2, P3, true);
                    }
                    else
                    {
                        Result = AxisBuilder.Create(Center, P2, P3, false);
                    }
                    if ((Result == null) || (!AxisBuilder.AreValidPoints(Result.ToLocal(Points), Tolerance, ChangeNormAxisToY)))
                    {
                        Result = null;
                        SolutionOK = false;
                    }
                }
            }
            //**************    FRAME:Y,Z  ******************
            if (!SolutionOK)
            {
                // Last orientation, x = A + B·y + C·z. Its frame is returned without the tolerance
                // check applied to the first two.
                a[0, 0] = Points.Length; a[0, 1] = Sum.Y; a[0, 2] = Sum.Z;
                a[1, 0] = Sum.Y; a[1, 1] = Sum2.Y; a[1, 2] = SumYZ;
                a[2, 0] = Sum.Z; a[2, 1] = SumYZ; a[2, 2] = Sum2.Z;
                b[0] = Sum.X; b[1] = SumXY; b[2] = SumXZ;
                SolutionOK = Matrixes.SolverGaussPivot(ref a, ref b);
                A = b[0]; B = b[1]; C = b[2];
                if (SolutionOK)
                {
                    P2.Y = Center.Y + 1; P2.Z = Center.Z; P2.X = A + B * P2.Y + C * P2.Z;
                    P3.Y = Center.Y; P3.Z = Center.Z + 1; P3.X = A + B * P3.Y + C * P3.Z;
                    if (ChangeNormAxisToY)
                    {
                        Result = AxisBuilder.Create(Center, P2, P3, true);
                    }
                    else
                    {
                        Result = AxisBuilder.Create(Center, P2, P3, false);
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// Flat frame in the XY plane with origin at the first point and the first axis toward the
        /// second. The third axis is global Z, and the second is Z × X. For (0,0) to (2,0) the axes
        /// are (1,0,0), (0,1,0), (0,0,1). Coincident points return null.
        /// </summary>
        public static CAxis Create(double X1, double Y1, double X2, double Y2)
        {
            Point2D A, B, N;
            Point2D P1 = new Point2D(X1, Y1, 0);
            Point2D P2 = new Point2D(X2, Y2, 0);
            Point2D D = P2.GetMinus(P1);
            if (D.Length() < MathEx.ZERO) { return null; };
            D.Normalized();
            A = D;
            N = Point2D.UNITARY_Z;
            B = N.CrossBy(A);
            return new CAxis(A, B, N, P1); 
        }

        public static CAxis CreateFromLine(Point2D L1, Point2D L2)
        {
            int Limit;
            Point2D P3;
            Limit = (int)Math.Pow(1, 6);
            // A line with equal X and Z runs along global Y, so a Y offset would stay on the line.
            // The third point is moved along −X instead.
            if ((Math.Abs(L1.X - L2.X) < MathEx.ZERO) && (Math.Abs(L1.Z - L2.Z) < MathEx.ZERO))
            {
                P3 = new Point2D(-Limit, 0, 0);
            }
            else
            {
                P3 = new Point2D(0, Limit, 0);
            }
            // The third point gives the three-point Create a point off the line. Because it is
            // passed with InvertAxisY false, the normal is the third axis.
            return AxisBuilder.Create(L1, L2, L1 + P3, false);
        }

        /// <summary>
        /// Walks the polygon cyclically from the index reported by FirstNonConvexIndexInVector, or
        /// from 0 when that index is −1. It keeps the first point, then the next point that differs
        /// from the last kept one, then the next point not collinear with the first two. Fewer than
        /// three points, or no such triple in one lap, returns null.
        /// </summary>
        public static CAxis CreateFrom3FirstPoints(Point2D[] Points)
        {
            int i, kf, Count;
            Point2D[] A = new Point2D[3];
            if (Points.Length < 3) { return null; };
            MathXYZ.FirstNonConvexIndexInVector(Points, out kf);
            if (kf == -1) { kf = 0; };
            Count = 1;
            A[0] = Points[kf];
            for (i = 1; i <= Points.Length - 1; i++)
            {
                if (Count == 3) { break; };
                kf++;
                if (kf == Points.Length) { kf = 0; };
                if (A[Count - 1] != Points[kf])
                {
                    if (Count != 2 || (!MathXYZ.Collinear(A[0], A[1], Points[kf])))
                    {
                        A[Count] = Points[kf];
                        Count++;
                    }
                }
            }
            if (Count < 3) { return null; }
            // The middle kept point becomes the origin and the first axis runs toward the third
            // kept point. The starting point only fixes the plane's side.
            return AxisBuilder.Create(A[1], A[2], A[0], false);
        }

        /// <summary>
        /// Normal receives the global direction of the plane normal through the three points; it
        /// stays zero when they give no frame. The returned frame sits at the global origin with
        /// its first axis in the plane and its second axis along Normal.
        /// </summary>
        public static CAxis CreateFromOrigin(out Point2D Normal, Point2D Point1, Point2D Point2, Point2D Point3, bool Local)
        {
            Point2D Client;
            CAxis X1, Result;
            Normal = Point2D.ZERO;
            X1 = AxisBuilder.Create(Point1, Point2, Point3, false);
            if (X1 == null) { return null; };
            Normal = X1.ToGlobal(Point2D.UNITARY_Z, false);
            if (Local)
            {
                // Local mode aligns the first axis with the direction from Point1 to Point2, which
                // lies in the plane and so is perpendicular to Normal.
                Client = Point2.GetMinus(Point1);
            }
            else
            {
                Point2D GlobalY = Point2D.UNITARY_Y;
                // Global mode takes the in-plane direction perpendicular to global Y. When Normal
                // is parallel to Y that cross product is zero, so global X is used instead.
                Client = Normal.CrossBy(GlobalY);
                if (Client == Point2D.ZERO)
                {
                    GlobalY = Point2D.UNITARY_X;
                    Client = Normal.CrossBy(GlobalY);
                }
            }
            // Passing Normal as the third point makes the perpendicular part of Normal become the
            // frame's second axis.
            Result = AxisBuilder.Create(Point2D.ZERO, Client, Normal, false);
            return Result;
        }
    }
}

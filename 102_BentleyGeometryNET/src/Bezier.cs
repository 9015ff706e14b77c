/*
 * Performs de Casteljau subdivision, forward differencing, derivative evaluation and arc-length
 * stepping on Bernstein Bezier control points held as DPoint3d, DPoint4d or plain double
 * coefficients. The in-place left and right subdivisions are the building blocks.
 * SubdivideToIntervalInPlace chains one of each. EvaluateAndDifferentiateInPlace subdivides at a
 * fraction, forms forward differences with LeftBasedDifferencesInPlace and scales them into
 * derivatives. TryFractionAtSignedDistance runs a bounded Newton iteration on arc length using
 * Length and TryEvaluate. The in-place routines overwrite the arrays they are given, so callers
 * pass copies when the original poles are still needed.
 */
using System;
using System.Linq;
using Bentley.GeometryNET;
namespace Bentley.GeometryNET
    {
    /// <summary>
    /// Methods for operating on Bernstein Bezier coefficients.
    /// </summary>
    public static partial class Bezier
        {
        public static readonly int MaxBezierOrder = 75;
        //Bezier.subdivide - general Bezier subdivision
        public static void Subdivide (DPoint3d [] points, int order, DPoint3d[] left, DPoint3d[] right, double f)
            {
            // De Casteljau split at fraction f. left receives the poles of the part from 0 to f,
            // and right, if not null, receives those from f to 1. Both arrays need at least order
            // entries. left may be the same array as points because it is copied first, but right
            // must be distinct from left.
            int   i, j, ip;
            int   jp;
            double f1 = 1.0 - f;

            for (i = 0; i < order; i++)
                left[i] = points[i];

            ip = 1;
            // Each pass replaces left[ip..order-1] with one more level of blending, and left[ip-1]
            // is already final. The last entry before the pass is the next pole of the right half,
            // filled from the top index down.
            for (jp = order - 1; ip < order; ip++,jp--)
                {
                if (right != null)
                    right[jp] = left[order-1];
                // Descending i lets left[j] still hold the previous level when it is read.
                for (i = order-1, j = i - 1; i >= ip; i--,j--)
                    {
                    left[i].x = left[j].x * f1 + left[i].x * f;
                    left[i].y = left[j].y * f1 + left[i].y * f;
                    left[i].z = left[j].z * f1 + left[i].z * f;
                    }
                }

            // After the last pass left[order-1] is the curve point at f, which is also the first
            // pole of the right half. Example, order 2 with poles a and b at f = 0.25: left is a,
            // 0.75a+0.25b and right is 0.75a+0.25b, b.
            if (right != null)
                right[0] = left[order-1];
            }

        /// <summary>
        /// Replaces coffs with the coefficients of the part from f to 1, still parameterized over
        /// 0..1. Each outer pass blends neighbours upward in index, so coffs[i+1] is read before it
        /// changes, and the number of blended entries shrinks by one per pass. Orders above 100 are
        /// treated as 100. Example, order 2, coefficients 2 and 6, f = 0.25: coffs[0] becomes 3 and
        /// coffs[1] stays 6.
        /// </summary>
        public static void SubdivideToRightInPlace (double[] coffs, int order, double f)
            {
            int   i, j, k;
            double f1 = 1.0 - f;

            if (order > 100)
                order = 100;

            for (j = order - 1, k = order - 1; k > 0; j--,k--)
                {
                for (i = 0; i < j; i++)
                    {
                    int nextI = i + 1;
                    coffs[i] = coffs[nextI] * f + coffs[i] * f1;
                    }
                }
            }

        /// <summary>
        /// Same right-hand subdivision applied alike to x, y, z and w of homogeneous points, with
        /// no cap on order.
        /// </summary>
        public static void SubdivideToRightInPlace (DPoint4d[] points, int order, double f)
            {
            int   i, j, k;
            double f1 = 1.0 - f;

            for (j = order - 1, k = order - 1; k > 0; j--,k--)
                {
                for (i = 0; i < j; i++)
                    {
                    int nextI = i + 1;
                    points[i].x = points[nextI].x * f + points[i].x * f1;
                    points[i].y = points[nextI].y * f + points[i].y * f1;
                    points[i].z = points[nextI].z * f + points[i].z * f1;
                    points[i].w = points[nextI].w * f + points[i].w * f1;
                    }
                }
            }

        /// <summary>
        /// Replaces coffs with the coefficients of the part from 0 to f. Pass j blends from the top
        /// index down to j, so coffs[i-1] still holds the previous level, and coffs[j-1] is final
        /// after pass j. Example, order 2, coefficients 2 and 6, f = 0.25: the result is 2 and 3.
        /// </summary>
        public static void SubdivideToLeftInPlace (double[] coffs, int order, double f)
            {
            int   i, j, k;
            double f1 = 1.0 - f;
            if (order > 100)
                order = 100;

            for (j = 1, k = order - 1; j < order; j++)
                {
                for (i = k; i >= j; i--)
                    {
                    int nextI = i - 1;
                    coffs[i] = coffs[nextI] * f1 + coffs[i] * f;
                    }
                }
            }

        /// <summary>
        /// Homogeneous counterpart of the left-hand subdivision, blending x, y, z and w alike.
        /// </summary>
        public static void SubdivideToLeftInPlace (DPoint4d[] points, int order, double f)
            {
            int   i, j, k;
            double f1 = 1.0 - f;

            for (j = 1, k = order - 1; j < order; j++)
                {
                for (i = k; i >= j; i--)
                    {
                    int nextI = i - 1;
                    points[i].x = points[nextI].x * f1 + points[i].x * f;
                    points[i].y = points[nextI].y * f1 + points[i].y * f;
                    points[i].z = points[nextI].z * f1 + points[i].z * f;
                    points[i].w = points[nextI].w * f1 + points[i].w * f;
                    }
                }
            }

        /*----------------------------------------------------------------------+
        |                                                                       |
        |   Splitting to an arbitrary interval of the curve                     |
        |                                                                       |
        +----------------------------------------------------------------------*/
        public static void SubdivideToIntervalInPlace (DPoint4d[] points, int order, double fraction0, double fraction1)
            {
            // Reduces the poles to the piece between fraction0 and fraction1 with two
            // subdivisions. The second fraction is remapped into the parameter of the piece left
            // by the first. The exact interval 0..1 returns without touching the array.
            double u, t;
            if (fraction0 != 0.0 || fraction1 != 1.0)
                {
                // When fraction1 is below fraction0, the piece is cut in increasing order and its
                // poles are reversed at the end, so the result runs from fraction0 to fraction1.
                bool reverse = fraction1 < fraction0;
                if (reverse)
                    {
                    u = fraction1;
                    t = fraction0;
                    }
                else
                    {
                    u = fraction0;
                    t = fraction1;
                    }

                // For u at most 0.5, the right cut at u comes first and t maps to (t - u)/(1 - u).
                // Otherwise the left cut at t comes first and u maps to u/t. Example, 0.2 to 0.6:
                // after the right cut at 0.2, the new 0..1 stands for 0.2..1 and t becomes 0.4/0.8
                // = 0.5.
                if (u <= 0.5)
                    {
                    Geometry.SafeDivide (out t, t - u, 1.0 - u, 0.0);
                    SubdivideToRightInPlace(points, order, u);
                    SubdivideToLeftInPlace(points, order, t);

                    }
                else
                    {
                    Geometry.SafeDivide (out u, u, t, 0.0);
                    SubdivideToLeftInPlace(points, order, t);
                    SubdivideToRightInPlace(points, order, u);
                    }
                if (reverse)
                    DPoint4d.ReverseInPlace(points, order);
                }
            }

        /// <summary>
        /// Same as bezierDifferences, but working from left to right (upward from lower index to higher in the Bezier coefficients).
        /// If lastDifference is sufficiently large, this produces derivative coefficients------ as least near the start of the
        /// curve--without scaling or forming quotients.
        /// </summary>
        /// <param name="points"></param>
        /// <param name="lastDifference"></param>
        public static void LeftBasedDifferencesInPlace (DPoint4d[] points, int lastDifference)
            {
            // Turns points[k] into the k-th forward difference of the leading poles for k up to
            // lastDifference, leaving points[0] and entries above lastDifference unchanged. The
            // order comes from points.Length, lastDifference is clamped to Length - 1, and zero or
            // negative lastDifference does nothing. Example, poles a, b, c with lastDifference 2:
            // the result is a, b - a, c - 2b + a.
            int   i, j, k;
            int order = points.Length;
            if (lastDifference >= order)
                lastDifference = order - 1;

            for (k = 1; k <= lastDifference; k++)
                {
                // Each pass works from the top down so points[j] still holds the previous pass's
                // value when it is subtracted.
                for (i = lastDifference; i >= k; i--)
                    {
                    j = i - 1;
                    points[i].x -= points[j].x;
                    points[i].y -= points[j].y;
                    points[i].z -= points[j].z;
                    points[i].w -= points[j].w;
                    }
                }

            }

        /// <summary>
        /// Subdivide to compute difference coefficients at u.
        /// If numDerivative is the full curve order, this produces actual derivatives.
        /// Otherwise the higher numbered coefficients are zero.
        /// </summary>
        /// <param name="points"></param>
        /// <param name="order"></param>
        /// <param name="f"></param>
        /// <param name="numDerivative"></param>
        public static void EvaluateAndDifferentiateInPlace (DPoint4d[] points, int order, double f, int numDerivative)
            {
            // Leaves the curve point at f in points[0] and its i-th derivative with respect to the
            // original parameter in points[i] for i up to numDerivative. The subdivision moves f
            // to the start of a piece whose parameter spans s of the original. The i-th forward
            // difference is then scaled by p(p-1)...(p-i+1)/s^i, where p is the degree.
            int   i;
            double xx;
            int   j, p, knot;
            double s;

            // Subdividing toward the nearer end keeps the piece at least half the curve. For f
            // above 0.5 the left piece is reversed so f sits at index 0, and s = -f flips the sign
            // of odd derivatives to match the reversed direction.
            if (f <= 0.5)
                {
                SubdivideToRightInPlace  (points, order, f);
                s = 1.0 - f;
                }
            else
                {
                SubdivideToLeftInPlace  (points, order, f);
                DPoint4d.ReverseInPlace(points, order);
                s = -f;
                }

            LeftBasedDifferencesInPlace  (points, numDerivative);

            p   = order - 1;
            j   = p;
            xx  = 1.0;
            knot = p;

            // Only entries up to the degree p are scaled. Higher entries are overwritten with
            // zeros below, which needs points to have an index numDerivative.
            int numScaled = numDerivative > knot ? knot : numDerivative;

            for (i = 1; i <= numScaled; i++)
                {
                // Example, order 3 and f = 0.25: s = 0.75, so the first difference is scaled by
                // 2/0.75 and the second by 2 * 1/0.5625.
                xx = j * (1.0 / s) * xx;
                j--;
                points[i].x *= xx;
                points[i].y *= xx;
                points[i].z *= xx;
                points[i].w *= xx;
                }

            // Derivatives above the degree are zero.
            for (i = knot + 1; i <= numDerivative; i++)
                points[i] = new DPoint4d (0,0,0,0);
            }

        /// <summary>
        /// In a array of Bezier control points of given order, move from the interior
        /// position given by startFraction to a position displaced by a specified
        /// distance (positive or negative)
        /// </summary>
        /// <param name="points"></param>
        /// <param name="order"></param>
        /// <param name="xyOnly"></param>
        /// <param name="startFraction"></param>
        /// <param name="signedDistance"></param>
        /// <param name="resultFraction"></param>
        /// <param name="resultDistance"></param>
        /// <returns></returns>
        public static bool TryFractionAtSignedDistance
            (
            DPoint4d[] points,
            int order,
            bool xyOnly,
            double startFraction,
            double signedDistance,
            out double resultFraction,
            out double resultDistance
            )
            {
            // Finds the fraction reached by travelling signedDistance along the curve from
            // startFraction, forward for positive values and backward for negative ones. The start
            // is clamped to 0..1 for length measurement. Returns true when the distance is zero,
            // equals the remaining length exactly, or the Newton steps settle. Otherwise
            // resultFraction holds the last estimate and false is returned.
            resultFraction = startFraction;
            resultDistance = 0.0;
            if (signedDistance == 0)
                {
                resultFraction = startFraction;
                resultDistance = 0.0;
                return true;
                }

            // Despite its name, this holds the end fraction in the direction of travel, 1 or 0.
            double endDerivative;
            double startFractionClamped = Geometry.ClampFraction (startFraction);

            if (signedDistance > 0)
                endDerivative = 1.0;
            else
                endDerivative = 0.0;

            double distance = Math.Abs (signedDistance);

            // The maximum signed distance[sic.] is the full distance from start to end of
            //  the bezier.
            double maxDistance = Length (points, order, xyOnly, startFractionClamped, endDerivative);
            // Note the special cases at the start and end fractions.  Due to numerical roundoff,
            //  Newton iterations run from the start or end fraction may be warped.
            if (maxDistance <= distance)
                {
                // When the request reaches or passes the end, the end fraction and the signed
                // available length are returned, with true only for an exact match.
                resultFraction = endDerivative;
                resultDistance = maxDistance;
                if (signedDistance < 0)
                    resultDistance = - maxDistance;
                return maxDistance == distance;
                }

            // The initial guess assumes uniform speed. Example: start 0.2, forward, remaining
            // length 8 and distance 2 give 0.2 + 0.25 * 0.8 = 0.4.
            double newFraction = distance / maxDistance * (endDerivative - startFractionClamped) + startFractionClamped;
            double deltaFraction;
            double fractionForward, fractionBack;
            // The iterate is confined between the start and the end in the direction of travel.
            // These bounds use startFraction unclamped.
            if (signedDistance > 0)
                {
                fractionBack = startFraction;
                fractionForward = 1.0;
                }
            else
                {
                fractionBack = 0;
                fractionForward = startFraction;
                }
            // Counts Newton steps below 1e-10 in total over all iterations, not consecutively.
            int numYZero = 0;
            for (int i = 0; i < 15; i++)
                {
                // The residual is the arc length from the start to the current guess minus the
                // target. The derivative is the curve speed at the guess, measured in xy only when
                // xyOnly is set.
                double localDistance = Length (points, order, xyOnly, startFractionClamped, newFraction);

                DPoint3d xyz;
                DVector3d derivative1, derivative2;
                TryEvaluate (points, order, newFraction, out xyz, out derivative1, out derivative2);
                double localDerivativeMagnitude;
                if (xyOnly)
                    localDerivativeMagnitude = derivative1.MagnitudeXY;
                else
                    localDerivativeMagnitude = derivative1.Magnitude;

                // A zero speed makes SafeDivide fail, and that pass leaves the guess as it is.
                if (Geometry.SafeDivide (out deltaFraction, localDistance - distance, localDerivativeMagnitude, 0.0))
                    {
                    // Moving backward, the fraction decreases as length grows, so the step is
                    // added instead of subtracted.
                    if (signedDistance < 0)
                        newFraction = (deltaFraction + newFraction);
                    else
                        newFraction = (newFraction - deltaFraction);

                    if (newFraction > fractionForward)
                        newFraction = fractionForward;
                    if (newFraction < fractionBack)
                        newFraction = fractionBack;
                    if (Math.Abs (deltaFraction) < 1.0e-10)
                        {
                        numYZero++;
                        }

                    // Accept once the Newton step has been negligible more than twice.
                    if (numYZero > 2)
                        {
                        resultFraction = newFraction;
                        resultDistance = distance;
                        return true;
                        }
                    }
                }

            // After 15 passes without settling, the last guess is returned with the requested
            // distance and false.
            resultFraction = newFraction;
            resultDistance = distance;
            return false;
            }

        /// <summary>
        /// Evaluate bezier length.
        /// </summary>
        /// <param name="points"></param>
        /// <param name="order"></param>
        /// <param name="xyOnly">true to ignore z coordinates</param>
        /// <returns></returns>
        public static double Length
            (
            DPoint4d[] points,
            int order,
            bool xyOnly
            )
            {
            // Length over the whole parameter range 0 to 1.
            return Length (points, order, xyOnly, 0.0, 1.0);
            }

        /// <summary>
        /// Sums the edge lengths of the control polygon and the angles between consecutive edges.
        /// It uses the poles that TryNormalize converts to Cartesian points and skips those it
        /// rejects. Fewer than two accepted poles give length zero, and fewer than three give a
        /// zero turn. Example, poles (0,0), (1,0), (1,1) with unit weights: length 2, turning angle
        /// pi/2.
        /// </summary>
        public static void PolygonProperties (DPoint4d[] points, int order, out double polygonLength, out Angle turningAngle)
            {
            double turnAccum = 0.0;
            int n = 0;
            DPoint3d pointA0 = new DPoint3d (), pointA1 = new DPoint3d (), pointB;
            DVector3d vector01 = new DVector3d();
            DVector3d vector12 = new DVector3d();

            polygonLength = 0.0;
            for (int i = 0; i < order; i++)
                {
                if (DPoint4d.TryNormalize (points[i], out pointB))
                    {
                    if (n == 0)
                        {
                        pointA0 = pointB;
                        n = 1;
                        }
                    else if (n == 1)
                        {
                        pointA1 = pointB;
                        vector01 = pointA1 - pointA0;
                        polygonLength = vector01.Magnitude;
                        n = 2;
                        }
                    else
                        {
                        DVector3d vector12Tmp = pointB - pointA1;
                        vector12 = vector12Tmp;
                        polygonLength += vector12.Magnitude;
                        // Each corner adds the angle from the incoming edge to the outgoing edge.
                        Angle theta = vector01.AngleTo (vector12Tmp);
                        turnAccum += theta.Radians;
                        // Shift the window so the next pole is measured against this edge.
                        pointA0 = pointA1;
                        pointA1 = pointB;
                        vector01 = vector12Tmp;
                        }
                    }
                }
            Angle turningAngle1 = Angle.FromRadians (turnAccum);
            turningAngle = turningAngle1;
            }
        }
    }

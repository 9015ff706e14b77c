namespace Bentley.GeometryNET
{

/// <summary>
/// Static class with methods operating on polynomials in Bezier form:
///   f(u) = sum [ (b[i] * BinomialCoffs[order-1][i]) * (1-u)^(order-1-i) * u^i],
/// where the coffs array (b[i]) has degree = order-1, and u spans [0,1].
/// </summary>
public static partial class Bezier
{
/// <include file='$(SHAREDDOCDIR)GeometryAPI.xml' path='BsplineApiDoc/ThisClass/MaxOrderDoc/*' />
public static readonly int MaxBezierOrder = 75;

#region subdivide

/// <summary>
/// Subdivide at fraction f into left and (optional) right control points.
/// </summary>
/// <param name="points">input control points</param>
/// <param name="order"></param>
/// <param name="left">receives the control points of the left part</param>
/// <param name="right">receives the control points of the right part (may be null)</param>
/// <param name="f"></param>
public static void Subdivide (DPoint3d[] points, int order, DPoint3d[] left, DPoint3d[] right, double f)
    {
    int j, i, end, rightIndex;
    double g;

    // De Casteljau runs in place on left, so left ends as the part over [0,f].
    for (i = 0; i < order; ++i)
        left[i] = points[i];

    g = 1.0 - f;

    // Each pass fixes one more point of the right part. The points are stored from the back,
    // because the last point of each level lies on the right part's control polygon.
    for (j = 1, rightIndex = order - 1; j < order; ++j, --rightIndex)
        {
        if (right != null)
            right[rightIndex] = left[order - 1];

        for (end = order - 1; end >= j; --end)
            {
            i = end - 1;
            DPoint3d w1 = left[end];
            DPoint3d w0 = left[i];

            w1.x = w0.x * g + w1.x * f;
            w1.y = w0.y * g + w1.y * f;
            w1.z = w0.z * g + w1.z * f;
            left[end] = w1;
            }
        }

    // After the final pass, left[order-1] is the curve point at f. It starts the right part.
    if (right != null)
        right[0] = left[order - 1];
    }

/*---------------------------------------------------------------------+
|internal use de casteljau algorithm from initial coefficents         |
|to coefficents of right half                                          |
+---------------------------------------------------------------------*/
/// <summary>
/// Subdivide in place (subject to order limit)
/// </summary>
/// <param name="coffs"></param>
/// <param name="order"></param>
/// <param name="f"></param>
public static void SubdivideToRightInPlace (double[] coffs, int order, double f)
    {
    int         last, end;
    double      g;

    g = 1.0 - f;

    // Work is limited to the first 100 coefficients. Higher entries are left untouched.
    if (order > 100)
        order = 100;

    // Each pass shortens the active range by one. coffs ends holding the part over [f,1].
    for (last = order - 1, end = order - 1; end > 0; --last, --end) 
        for (int i = 0; i < last; ++i)
            {
            int iPlusOne = i+1;
            coffs [i] = coffs [iPlusOne] * f + coffs[i] * g;
            }
    }
/*---------------------------------------------------------------------+
|internal use de casteljau algorithm from initial coefficents         |
|to coefficents of left half                                           |
+---------------------------------------------------------------------*/
/// <summary>
/// A destructive treatment of "subdivide at f to get left curve" with removal of the fixed value coefficients.
/// </summary>
/// <param name="coffs"></param>
/// <param name="order"></param>
/// <param name="f"></param>
public static void SubdivideToLeftInPlace (double[] coffs, int order, double f)
    {
    int j, i, end;
    double g;

    g = 1.0 - f;

    if (order > 100)
        order = 100;

   
    // Each pass settles one more leading coefficient. coffs ends holding the part over [0,f].
    for (j = 1; j < order; ++j)
        for (end = order - 1; end >= j; --end) 
            {
            i = end  - 1;
            coffs [end] = coffs [i] * g + coffs [end] * f;
            }
    }

#endregion

#region subdivide arrays of DPoint4d

/// <summary>
/// Remove the fixed-value coefficients from right to left.
/// </summary>
/// <param name="points"></param>
/// <param name="order"></param>
/// <param name="f"></param>
public static void SubdivideToRightInPlace(DPoint4d[] points, int order, double f)
    {
    int last, end, i;
    double g;

    g = 1.0 - f;

    // Same scheme as the scalar version but with no order cap. points ends as the part over [f,1].
    for (last = order - 1, end = order - 1; last > 0; --last, --end) 
        for (i = 0; i < last; ++i)
            {
            var nextI = i + 1;
            DPoint4d w1 = points[i];
            DPoint4d w0 = points[nextI];

            w1.x = w0.x * f + w1.x * g;
            w1.y = w0.y * f + w1.y * g;
            w1.z = w0.z * f + w1.z * g;
            w1.w = w0.w * f + w1.w * g;
            points[i] = w1;
            }
    }
/// <summary>
/// Zero the fixed-value coefficients from left to right.
/// </summary>
/// <param name="points"></param>
/// <param name="order"></param>
/// <param name="f"></param>
public static void SubdivideToLeftInPlace(DPoint4d[] points, int order, double f)
    {
    int j, i, end;
    double g;

    g = 1.0 - f;

    // points ends as the part over [0,f], with no order cap.
    for (j = 1; j < order; ++j)
        for (end = order - 1; end >= j; --end) 
            {
            i = end  - 1;
            DPoint4d w1 = points[end];
            DPoint4d w0 = points[i];

            w1.x = w0.x * g + w1.x * f;
            w1.y = w0.y * g + w1.y * f;
            w1.z = w0.z * g + w1.z * f;
            w1.w = w0.w * g + w1.w * f;
            points[end] = w1;
            }

    }

/// <summary>
/// Return control points for the bezier that covers [f0,f1] of points on the input bezier.
/// </summary>
/// <param name="points"></param>
/// <param name="order"></param>
/// <param name="fraction0"></param>
/// <param name="fraction1"></param>
public static void SubdivideToIntervalInPlace (DPoint4d[] points, int order, double fraction0, double fraction1)
    {
    // The full interval [0,1] needs no work and leaves the points unchanged.
    if (fraction0 != 0.0 || fraction1 != 1.0)
        {
        bool reverseResultFlag;
        double a0, a1, b0, b1;

        if (fraction1 < fraction0)
            {
            reverseResultFlag = true;
            a0 = fraction1;
            a1 = fraction0;
            }
        else
            {
            reverseResultFlag = false;
            a0 = fraction0;
            a1 = fraction1;
            }
        // Determine the split that leads to lower rounding error ...
        if (a0 <= 0.5)
            {
            // cut out the first part first ....
            Geometry.SafeDivide (out b1, a1 - a0, 1.0 - a0, 0.0);
            // After the first split the surviving curve spans [a0,1] of the original, so the
            // second cut is rescaled into that range. For example, a0=0.2 and a1=0.6 give
            // b1=0.4/0.8=0.5. SafeDivide yields 0 when a0 is 1.
            SubdivideToRightInPlace (points, order, a0);
            SubdivideToLeftInPlace (points, order, b1);
            }
        else
            {
            // cut off the back part first ...
            Geometry.SafeDivide (out b0, a0, a1, 0.0);
            SubdivideToLeftInPlace (points, order, a1);
            // After the left split the curve spans [0,a1], so a0 is rescaled by a1. For example,
            // a0=0.6 and a1=0.8 give b0=0.75.
            SubdivideToRightInPlace (points, order, b0);
            }
            
        // The pieces were cut with the fractions sorted, so a reversed request is restored here by
        // reversing the point order.
        if (reverseResultFlag)
            {
            DPoint4d.ReverseInPlace (points, order);
            }
        }
    }

#endregion

#region evaluate and/or differentiate

/*---------------------------------------------------------------------+
|internal use: replace e 4D points by (high order) differences         |
|such that                                                             |
|   earlier{new}[i] = earlier{old}[i] - earlier{old}[i-1]              |
+---------------------------------------------------------------------*/
/// <summary>
/// Replace points with:
/// <code>
/// earlierNew[i] = earlierOld[i] - earlierOld[i-1]
/// </code>
/// for all derivatives indices from last to first.
/// </summary>
/// <param name="points"></param>
/// <param name="lastDifference"></param>
public static void LeftBasedDifferencesInPlace (DPoint4d[] points, int lastDifference)
    {
    int j, last;
    int numPoints = points.Length;
    // The cap uses the array length, not the order, so entries beyond order take part when
    // lastDifference is that large.
    if (lastDifference >= numPoints)
        lastDifference = numPoints - 1; 

    for (j = 1; j <= lastDifference; ++j)
        for (last = lastDifference; last >= j; --last) 
            {
            int lastMinusOne = last-1;
            DPoint4d w1 = points[last];
            DPoint4d w0 = points[lastMinusOne];

            w1.x = w1.x - w0.x;
            w1.y = w1.y - w0.y;
            w1.z = w1.z - w0.z;
            w1.w = w1.w - w0.w;
            points[last] = w1;
            }

    }

/// <summary>
/// Overwrite the control points (in place) to control the nth derivative over the entire curve, where n is numDerivative.
/// </summary>
/// <param name="points"></param>
/// <param name="order"></param>
/// <param name="f"></param>
/// <param name="numDerivative"></param>
public static void EvaluateAndDifferentiateInPlace (DPoint4d[] points, int order, double f, int numDerivative)
    {
    int last, j;
    double n, g1;


    if (f <= 0.5) 
        {
        // This keeps the piece over [f,1]; points[0] becomes the curve value at f. That piece has
        // length 1-f along the original parameter.
        SubdivideToRightInPlace (points, order, f);
        g1 = 1.0 - f;
        }
    else 
        {
        SubdivideToLeftInPlace (points, order, f);
        // The left piece is reversed so that points[0] is the value at f. Its parameter then runs
        // from f back to 0, a span of -f, which is why g1 is negative.
        DPoint4d.ReverseInPlace (points, order);

        g1 = -f;
        }

    // Point i now holds the i-th forward difference of the piece's control points at its start.
    LeftBasedDifferencesInPlace (points, numDerivative);

    last = order - 1;

    n = 1.0;

    j = last;

    int minDerivIndex, maxDerivIndex;
    minDerivIndex = 1;
    maxDerivIndex = numDerivative;

    if (maxDerivIndex > last)
        maxDerivIndex = last;
    // By the chain rule, derivative i gets the factor degree*(degree-1)*...*(degree-i+1)/g1^i. For
    // example, order 4 and f=0.25 scale the first derivative by 3/0.75=4.
    for (int i = minDerivIndex; i <= maxDerivIndex; ++i) 
        {
        double f1 = 1.0 / g1;
        n = ((double)j--) * f1 * n;
        DPoint4d w = points[i];

        w.x = w.x * n;
        w.y = w.y * n;
        w.z = w.z * n;
        w.w = w.w * n;
        points[i] = w;
        }

    // THEN ZERO THE REST OF THEM
    for (int i = last + 1; i <= numDerivative; ++i) 
        {
        points[i] = DPoint4d.Zero;
        }
    }

/// <summary>
/// try to find a fraction along the Bezier that is a target (unsigned) distance away.
/// returns false if not converged.
/// </summary>
/// <param name="points"></param>
/// <param name="order"></param>
/// <param name="xyOnly"></param>
/// <param name="startFraction"></param>
/// <param name="signedDistance"></param>
/// <param name="resultFraction">computed fraction</param>
/// <param name="resultDistance">computed distance</param>
/// <returns></returns>
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
public static bool TryFractionAtSignedDistance
(
DPoint4d[] points,
int order,
[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool xyOnly,
double startFraction,
double signedDistance,
[System.ComponentModel.Description("computed fraction")] out double resultFraction,
[System.ComponentModel.Description("computed distance")] out double resultDistance
)
    {
    // A zero distance returns startFraction unclamped and does no length work.
    if (signedDistance == 0.0)
        {
        resultFraction = startFraction;
        resultDistance = 0.0;
        return true;
        }

    double fraction0 = Geometry.ClampFraction (startFraction);
    double endFraction = signedDistance > 0.0 ? 1.0 : 0.0;
    double targetDistance = System.Math.Abs (signedDistance);
    double availableDistance = Length (points, order, xyOnly, fraction0, endFraction);

    // When the target is at or past the end, the end fraction is returned with the signed
    // available length. This counts as success only on an exact match.
    if (availableDistance <= targetDistance)
        {
        resultFraction = endFraction;
        resultDistance = availableDistance;
        if (signedDistance < 0.0)
            resultDistance = -availableDistance;
        return availableDistance == targetDistance;
        }

    double lowFraction = 0.0;
    double highFraction = 1.0;
    // The bracket keeps iterates between the start and the end in the travel direction.
    if (signedDistance > 0.0)
        lowFraction = startFraction;
    else
        highFraction = startFraction;

    // Newton iteration starting from the proportional guess ...
    double fraction = targetDistance / availableDistance * (endFraction - fraction0) + fraction0;
    int numConverged = 0;

    for (int iteration = 0; iteration < 15; ++iteration)
        {
        double distance = Length (points, order, xyOnly, fraction0, fraction);
        DPoint3d xyz;
        DVector3d tangent, secondDerivative;
        TryEvaluate (points, order, fraction, out xyz, out tangent, out secondDerivative);
        double speed = xyOnly ? tangent.MagnitudeXY : tangent.Magnitude;
        double delta;

        // This is a Newton step with dLength/dFraction equal to speed. A zero speed skips the
        // update and leaves fraction unchanged for the next pass.
        if (Geometry.SafeDivide (out delta, distance - targetDistance, speed, 0.0))
            {
            // Going backward, the measured length grows as fraction decreases, so the step sign
            // flips.
            if (signedDistance < 0.0)
                fraction += delta;
            else
                fraction -= delta;

            if (fraction > highFraction)
                fraction = highFraction;
            if (fraction < lowFraction)
                fraction = lowFraction;

            if (System.Math.Abs (delta) < 1.0e-10)
                numConverged++;

            // Three steps below 1e-10 are needed, so a single tiny step does not end the search.
            if (numConverged > 2)
                {
                resultFraction = fraction;
                resultDistance = targetDistance;
                return true;
                }
            }
        }

    // Even without convergence, the last iterate is returned, and the reported distance is the
    // target rather than the measured length.
    resultFraction = fraction;
    resultDistance = targetDistance;
    return false;
    }

/// <summary>
/// Return the length of the entire Bezier.
/// </summary>
/// <param name="points"></param>
/// <param name="order"></param>
/// <param name="xyOnly"></param>
/// <returns></returns>
public static double Length (DPoint4d[] points, int order, bool xyOnly)
    {
    return Length (points, order, xyOnly, 0.0, 1.0);
    }

#endregion

#region Arcs

/// <summary>
/// Returns the polygon length and total turning angle around a Bezier control polygon.
/// </summary>
/// <param name="points"></param>
/// <param name="order"></param>
/// <param name="polygonLength">summed edge lengths</param>
/// <param name="turningAngle">summed turning angle</param>
public static void PolygonProperties(DPoint4d[] points, int order, [System.ComponentModel.Description("summed edge lengths")] out double polygonLength, [System.ComponentModel.Description("summed turning angle")] out Angle turningAngle)
    {
    DPoint3d xyz;
    int i;
    DVector3d vector1, vector0, vectorN;

    DPoint3d xyz0, xyz1, xyzN;

    double totalAngle = 0.0;
    polygonLength = 0.0;

    xyz0 = xyz1 = xyzN = DPoint3d.Zero;
    xyz = new DPoint3d();
    vector0 = DVector3d.Zero;

    vectorN = new DVector3d();

    int step = 0;


    for (i = 0; i < order; ++i)
        {
        // Points that fail normalization are skipped and contribute neither length nor angle.
        if (DPoint4d.TryNormalize (points[i], out xyz))
            {
            if (step == 0)
                {
                xyz0 = xyz;
                step = 1;
                }
            else if (step == 1)
                {
                xyz1 = xyz;
                vector0 = xyz - xyz0;
                // With fewer than two usable points the length stays 0. With fewer than three the
                // angle stays 0.
                polygonLength = vector0.Magnitude;
                step = 2;
                }
            else
                {
                vectorN = xyz - xyz1;

                polygonLength += vectorN.Magnitude;
                vector1 = vectorN;
                // Atan2 of the cross magnitude and the dot gives an unsigned angle in [0,pi], so
                // turns never cancel in the sum.
                double radians = Angle.Atan2 (vector0.CrossProductMagnitude (vector1), vector0.DotProduct (vectorN)).Radians;
                totalAngle += radians;
                xyz0 = xyz1;
                xyz1 = xyz;
                vector0 = vectorN;
                }
            }
        }
        turningAngle = Angle.FromRadians (totalAngle);
    }
#endregion
}
}

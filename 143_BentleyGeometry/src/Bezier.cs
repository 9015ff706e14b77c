/*
 * De Casteljau subdivision, differencing and evaluation routines for Bezier control polygons held
 * in arrays, in scalar, 3D and homogeneous 4D forms. Interval extraction and evaluation both cut
 * the polygon in place with the one-sided subdivisions, so the arrays callers pass are
 * overwritten. EvaluateAndDifferentiateInPlace chains a subdivision, LeftBasedDifferencesInPlace
 * and a factorial-style scaling. TryFractionAtSignedDistance runs a Newton search using the Length
 * overload and TryEvaluate.
 */
using System;

namespace Bentley.Geometry
{
public static partial class Bezier
    {
    public static int MaxBezierOrder = 75;
    /// <summary>
    /// Splits the curve at fraction f into left (control points of the 0..f part) and right (the
    /// f..1 part), only reading points. left doubles as the de Casteljau work array, so it and
    /// right need at least order entries, and right may be null when only the left part is wanted.
    /// </summary>
    public static void Subdivide (DPoint3d[] points, int order, DPoint3d[] left, DPoint3d[] right, double f)
	    {
	    int i;
	    int j, k, l;

	    for (j = 0; j < order; j++)
		left[j] = points[j];

	    double g = 1.0 - f;
	    // Before pass k, left's last entry closes the previous de Casteljau level and is a control
	    // point of the right part, stored from the back. Order 2 trace: right[1]=P1, then
	    // left[1]=g*P0+f*P1, which later becomes right[0].
	    for (k = 1; k < order; k++)
		{
		l = order - k;
		if (right != null)
		    right[l] = left[order - 1];

		// Descending i reads left[i-1] before this pass overwrites it.
		for (i = order - 1; i >= k; i--)
		    {
		    int im = (i - 1);
		    left[i].x = left[im].x * g + left[i].x * f;
		    left[i].y = left[im].y * g + left[i].y * f;
		    left[i].z = left[im].z * g + left[i].z * f;
		    }

		}

	    // The last de Casteljau point is the curve point at f, shared as left's last and right's
	    // first control point.
	    if (right != null)
		right[0] = left[order - 1];

	    }

    /// <summary>
    /// After all passes coffs holds the control values of the f..1 part; ascending i reads
    /// coffs[i+1] before it changes, so [a, b] becomes [g*a + f*b, b].
    /// </summary>
    public static void SubdivideToRightInPlace(double[] coffs, int order, double f)
    {
    int i, k, l, im;
    double g = 1.0 - f;

	// Orders above 100 are processed as 100, leaving entries past index 99 as given.
	if (order > 100)
	    order = 100;

	for (k = 1; k < order; k++)
	    {
	    l = order - k;
	    for (i = 0; i < l; i++)
		{
		im = (i + 1);
		coffs[i] = coffs[im] * f + coffs[i] * g;
		}
	    }
    }

    /// <summary>
    /// Same in-place reduction as the scalar overload, on all four homogeneous components and
    /// without the order cap.
    /// </summary>
    public static void SubdivideToRightInPlace(DPoint4d[] points, int order, double f)
    {
    int i, k, l, im;
    double g = 1.0 - f;

	for (k = 1; k < order; k++)
	    {
	    l = order - k;
	    for (i = 0; i < l; i++)
		{
		im = (i + 1);
		points[i].x = (points[im].x * f) + (points[i].x * g);
		points[i].y = (points[im].y * f) + (points[i].y * g);
		points[i].z = (points[im].z * f) + (points[i].z * g);
		points[i].w = (points[im].w * f) + (points[i].w * g);
		}
	    }
    }

    /// <summary>
    /// Keeps the 0..f part: descending i reads coffs[i-1] before it changes, so [a, b] becomes [a,
    /// g*a + f*b].
    /// </summary>
    public static void SubdivideToLeftInPlace(double[] coffs, int order, double f)
    {
    int i, k, km;
    double g = 1.0 - f;

	if (order > 100)
	    order =  100;

	for (k = 1; k < order; k++)
	    {
	    for (i = order - 1; i >= k; i--)
		{
		km = (i - 1);
		coffs[i] = coffs[km] * g + coffs[i] * f;
		}
	    }
    }

    /// <summary>
    /// Homogeneous form of the scalar left subdivision, with no order cap.
    /// </summary>
    public static void SubdivideToLeftInPlace(DPoint4d[] points, int order, double f)
    {
    int i, k, km;
    double g = 1.0 - f;

	for (k = 1; k < order; k++)
	    {
	    for (i = order - 1; i >= k; i--)
		{
		km = (i - 1);
		points[i].x = (points[km].x * g) + (points[i].x * f);
		points[i].y = (points[km].y * g) + (points[i].y * f);
		points[i].z = (points[km].z * g) + (points[i].z * f);
		points[i].w = (points[km].w * g) + (points[i].w * f);
		}
	    }
    }

    /// <summary>
    /// Replaces the polygon with the one for the span between fraction0 and fraction1; exactly 0
    /// and 1 leave it untouched. The second cut's fraction is rescaled into the part kept by the
    /// first cut.
    /// </summary>
    public static void SubdivideToIntervalInPlace(DPoint4d[] points,int order,double fraction0, double fraction1)
	{
	if (fraction0 != 0.0 || fraction1 != 1.0)
	    {
	    double subdivideFraction;
	    bool    needReverse = (fraction1 < fraction0);
	    double u0, u1;

	    if (needReverse)
		{
		u0 = fraction1;
		u1 = fraction0;
		}
	    else
		{
		u0 = fraction0;
		u1 = fraction1;
		}

	    // Example u0=0.2, u1=0.6: keep 0.2..1, where 0.6 maps to 0.4/0.8=0.5, then keep its left
	    // half. The divisor here is at least 0.5, and in the other branch u1 is above 0.5, so
	    // neither division meets zero.
	    if (u0 <= 0.5)
		{
		Geometry.SafeDivide (out subdivideFraction, (u1 - u0), (1.0 - u0), 0.0);
		SubdivideToRightInPlace(points, order, u0);
		SubdivideToLeftInPlace(points, order, subdivideFraction);
		}
	    else
		{
		// Example u0=0.7, u1=0.9: keep 0..0.9, where 0.7 maps to 0.7/0.9, then keep the right
		// part.
		Geometry.SafeDivide (out subdivideFraction, u0, u1, 0.0);
		SubdivideToLeftInPlace(points, order, u1);
		SubdivideToRightInPlace (points, order, subdivideFraction);
		}
	    // A reversed request gets the polygon ordered from fraction0 toward fraction1.
	    if (needReverse)
		DPoint4d.ReverseInPlace(points, order);
	    }
    }

    /// <summary>
    /// Turns entries 1..lastDifference into repeated forward differences, so [P0,P1,P2] with
    /// lastDifference 2 becomes [P0, P1-P0, P2-2P1+P0]. The cap comes from the array length, not an
    /// order.
    /// </summary>
    public static void LeftBasedDifferencesInPlace(DPoint4d[] points, int lastDifference)
	{
	int	i, nPt = points.Length;
	int	k;

	if (lastDifference >= nPt)
	    lastDifference = nPt - 1;

	for (k = 1; k <= lastDifference; k++)
	    {
	    for (i = lastDifference; i >= k; i--)
		{
		int	im = (i - 1);
		points[i].x -= points[im].x;
		points[i].y -= points[im].y;
		points[i].z -= points[im].z;
		points[i].w -= points[im].w;
		}
	    }
	}

    /// <summary>
    /// Leaves points[0] as the homogeneous point at f and points[k] as its k-th derivative with
    /// respect to f. Subdividing moves f to the start of the kept polygon, where that derivative is
    /// degree!/(degree-k)! times the k-th difference over tau^k, tau being the signed parameter
    /// span of the kept part.
    /// </summary>
    public static void EvaluateAndDifferentiateInPlace(DPoint4d[] points, int order , double f, int numDerivative)
	{
	int k, h;
	double currBez, tau;
	int degree, multi;

	if (f <= 0.5)
	    {
	    SubdivideToRightInPlace(points, order, f);
	    tau = 1.0 - f;
	    }
	else
	    {
	    // Above 0.5 the 0..f part is kept and reversed to start at f; its parameter runs backward,
	    // so tau = -f flips the sign of odd derivatives.
	    SubdivideToLeftInPlace(points, order, f);
	    DPoint4d.ReverseInPlace(points, order);
	    tau = -f;
	    }

	LeftBasedDifferencesInPlace(points, numDerivative);
	degree = order - 1;
	multi = degree;
	currBez = 1.0;
	h = degree;
	int numScaled = numDerivative;
	if (numScaled > h)
	    numScaled = h;

	double oneOverTau = 1.0 / tau;
	// currBez builds degree*(degree-1)*.../tau^k step by step; degree 3, f=0.25 gives tau=0.75 and
	// scales 4, 10.667, 14.222.
	for (k = 1; k <= numScaled; k++)
	    {
	    currBez = (multi * oneOverTau) * currBez;
	    multi--;
	    points[k].x *= currBez;
	    points[k].y *= currBez;
	    points[k].z *= currBez;
	    points[k].w *= currBez;
	    }

	// Derivatives above the degree are zero, for entries the array holds.
	for (k = h + 1; k <= numDerivative && k < points.Length; k++)
	    {
	    points[k] = DPoint4d.Zero;
	    }
	}

    /// <summary>
    /// Newton search for the fraction whose arc length from startFraction equals |signedDistance|,
    /// heading toward fraction 1 for positive and toward 0 for negative distances. Returns true on
    /// convergence or an exact boundary match, otherwise false with the last candidate.
    /// </summary>
    public static bool TryFractionAtSignedDistance (DPoint4d[] points, int order, bool xyOnly, double startFraction, double signedDistance, out double resultFraction, out double resultDistance)
	{
	double candidateFraction, absDistance, absCandidateDistance, boundaryFraction;
	double startClampedFraction        = Geometry.ClampFraction (startFraction);
	double dTarget;
	int    totalIterations;
	int    numBisect = 0;

	if (signedDistance == 0.0)
	    {
	    resultFraction = startFraction;
	    resultDistance = 0.0;
	    return true;
	    }

	// Any caller code that knows about the direction of the curve and the
	//  direction in which to measure distances should be sure to provide
	//  positive distances....
	boundaryFraction = (signedDistance > 0.0) ? 1.0 : 0.0;
	absDistance = Math.Abs (signedDistance);
	 // This is the distance we would get if we integrated from the start fraction
	 //  to the far end of the curve.
	absCandidateDistance        = Bezier.Length (points, order, xyOnly, startClampedFraction, boundaryFraction);

	// easy success if the curve is shorter than the target distance....
	if (absCandidateDistance <= absDistance)
	    {
	    resultFraction = boundaryFraction;
	    resultDistance     = absCandidateDistance;
	    if (signedDistance < 0.0)
		resultDistance = - absCandidateDistance;
	    return       absCandidateDistance == absDistance;
	    }

	double loBound     = 0.0;
	double hiBound     = 1.0;

	// The bracket keeps candidates on the requested side of the start.
	if (signedDistance > 0.0)
	    { loBound = startFraction;   }
	else
	    { hiBound = startFraction;}
	// Initial guess is along a straight line from the start point to the boundary,
	//  with fraction proportional to distance along that line.
	candidateFraction = (absDistance / absCandidateDistance) * (boundaryFraction - startClampedFraction) + startClampedFraction;
	for (totalIterations = 0; totalIterations < 15; totalIterations++)
	    {
	    // integrate from start fraction to candidate fraction . . .
	    double candidateDistance     = Bezier.Length (points, order, xyOnly, startClampedFraction, candidateFraction);
	    DVector3d tangentVector, normalVector;
	    DPoint3d curvePoint;

	    Bezier.TryEvaluate (points, order, candidateFraction, out curvePoint, out tangentVector, out normalVector);
	    // Newton correction is 
	    //    (delta distance)/(distance derivative)
	    // The candidate distance derivative per unit fraction is
	    //    the curve tangent.

	    double dsubdu;
	    if (xyOnly)
		dsubdu = tangentVector.MagnitudeXY;
	    else
		dsubdu = tangentVector.Magnitude;

	    // Distance grows with fraction when searching forward and shrinks when searching backward,
	    // hence the opposite correction signs. When SafeDivide reports failure, as with a zero
	    // tangent, the candidate stays unchanged for that iteration. Success needs three steps
	    // under 1e-10, not necessarily consecutive, within 15 iterations, and then reports the
	    // unsigned target distance.
	    if (Geometry.SafeDivide (out dTarget, candidateDistance - absDistance, dsubdu, 0.0))
		{
		if (signedDistance < 0.0)
		    candidateFraction = dTarget + candidateFraction;
		else
		    candidateFraction = candidateFraction - dTarget;

		if (candidateFraction > hiBound)
		    candidateFraction = hiBound;

		if (candidateFraction < loBound)
		    candidateFraction = loBound;


		if (Math.Abs (dTarget) < 1.0e-10)
		    {
		    numBisect ++;
		    if (numBisect > 2)
			{
			resultFraction = candidateFraction;
			resultDistance = absDistance;
			return true;
			}
		    }
		}
	    }

	resultFraction = candidateFraction;
	resultDistance = absDistance;
	return false;
	}

    public static double Length (DPoint4d[] points, int order, bool xyOnly)
	    {
	    return Bezier.Length (points,order, xyOnly, 0.0, 1.0);
	    }

    /// <summary>
    /// Normalizes each homogeneous pole and sums leg lengths and the angles between consecutive
    /// legs, skipping poles that fail TryNormalize. Poles (0,0),(1,0),(1,1) give length 2 and
    /// turning pi/2; fewer than three usable poles give zero turning.
    /// </summary>
    public static void PolygonProperties (DPoint4d[] points, int order, out double polygonLength, out Angle turningAngle)
	{
	double thetaTotal = 0.0;
	int    localNumPoles;
	int    npoleIndex;
	DPoint3d   xyz;
	DPoint3d   xyz0, xyz1;
	DVector3d  v01, v12;

	polygonLength = 0.0;
	xyz1 = xyz = xyz0 = new DPoint3d();
	v12 = v01 = new DVector3d();

	localNumPoles = 0;

	
	for (npoleIndex = 0; npoleIndex < order; npoleIndex++)
	    {
	    if (DPoint4d.TryNormalize (ref points[npoleIndex],out xyz))
		{
		if (localNumPoles == 0)
		    {
		    localNumPoles++;
		    xyz0 = xyz;
		    }
		else if (localNumPoles == 1)
		    {
		    xyz1            = xyz;
		    v01.DifferenceOf(ref xyz1, ref xyz0);
		    polygonLength   = v01.Magnitude;
		    localNumPoles++;
		    }
		else
		    {
		    v12.DifferenceOf(ref xyz, ref xyz1);
		    polygonLength += v12.Magnitude;
		    thetaTotal += v01.AngleTo(ref v12).Radians;
		    // Sliding the pair forward makes each angle lie between adjacent legs.
		    xyz0 = xyz1;
		    xyz1 = xyz;
		    v01 = v12;
		    }
		}
	    }

	Angle a = Angle.FromRadians (thetaTotal);
	turningAngle = a;
	}

    }
}

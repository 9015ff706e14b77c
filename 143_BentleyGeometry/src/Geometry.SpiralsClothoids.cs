/*
 * Models plane spirals whose curvature moves from a start to an end value along the arc. Each
 * subclass sets the shape through normalized curvature and angle functions of fraction, and
 * DClothoid2d supplies the linear case. A setter fixes bearings, curvatures and length, after
 * which angles and curvatures have closed forms. Positions need integration:
 * IntegrateBetweenFractions cuts the range into pieces of limited turning, runs Gaussian
 * quadrature on each, and the accumulator sums weighted unit tangents into an interval sum that
 * AcceptIntervalSum folds into a running global sum. PointAtFraction integrates from fraction 0
 * and maps the local XY displacement through a transform.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml.Serialization;
using Bentley.Geometry.Solvers;
using Bentley.Geometry.Functions;
using Bentley.GeometryNET;

namespace Bentley.Geometry
    {
    /// <summary>
    /// Base class for spirals whose curvature is a function of arc distance.
    /// </summary>
    public abstract class DSpiral2d
	{
	#region private variables
	/// <summary>
	/// Start and end bearings, end curvatures and arc length; the Set methods write all five
	/// together, and every angle and distance conversion reads them.
	/// </summary>
	protected	Angle 	mTheta0;
	protected	Angle	mTheta1;
	protected	double	mCurvature0;
	protected	double	mCurvature1;
	protected	double	mLength;
	#endregion

	/// <summary>
	/// </summary>
	/// <returns>fraction derivative for curvature 
	///     <code>curvature = fractionToCurvatureFunctionDerivative() * (curvature1 - curvature0) + curvature0</code></returns>
	public abstract double FractionToCurvatureFunctionDerivative (double fraction);
	/// <summary>
	/// </summary>
	/// <returns>fraction function for curvature 
	///     <code>curvature = fractionToCurvatureFunction() * (curvature1 - curvature0) + curvature0</code></returns>
	public abstract double                FractionToCurvatureFunction           (double fraction);
	/// <summary>
	/// </summary>
	/// <returns>signed angle from first tangent to position</returns>
	public abstract double FractionToLocalAngleFunction         (double fraction);

	[Description ("Bearing Angle at start of transition")]
	public Angle StartBearing
	    {
	    get {return mTheta0;}
	    }

	[Description ("Curvature at start of transition")]
	public double StartCurvature
	    {
	    get {return mCurvature0;}
	    }

	[Description ("Bearing Angle at end of transition")]
	public Angle EndBearing
	    {
	    get {return mTheta1;}
	    }

	[Description ("Curvature at end of transition")]
	public double EndCurvature
	    {
	    get {return mCurvature1;}
	    }

	[Description ("true curve length")]
	public double Length
	    {
	    get {return mLength;}
	    }

	#region Constructors
	/// <summary>
	/// Until a Set method runs, length is zero and DistanceToFraction returns 0 for any distance.
	/// </summary>
	public DSpiral2d ()
	    {
	    mCurvature1 = 0.0;
	    mCurvature0 = 0.0;
	    mLength = 0.0;
	    mTheta1 = Angle.Zero;
	    mTheta0 = mTheta1;
	    }

	#endregion
	/// <summary>
	/// Target turn per quadrature piece in IntegrateToTarget and IntegrateBetweenFractions; a
	/// smaller value means more pieces.
	/// </summary>
	public static Angle DefaultStrokeAngle
	    {
	    get{
	    return Angle.FromRadians (0.08);
	    }
	    }

	#region Mutators
	/// <summary>
	/// Length is total turn over mean absolute curvature: turning 0.5 rad with curvatures 0 and
	/// 0.01 gives 0.5/0.005 = 100. Two zero curvatures give a zero divisor, and the return value is
	/// SafeDivide's success flag.
	/// </summary>
	public bool		SetBearingCurvatureBearingCurvature
				    (Angle theta0, double curvature0, Angle theta1, double curvature1)
	    {
	    mTheta0 = theta0;
	    mTheta1 = theta1;
	    mCurvature0 = curvature0;
	    mCurvature1 = curvature1;
	    double theta = theta1.Radians - theta0.Radians;
	    double averageCurvature;
	    averageCurvature = (Math.Abs (curvature0) + Math.Abs (curvature1)) * 0.5;

	    return Geometry.SafeDivide(out mLength, Math.Abs(theta), averageCurvature, 0.0);
	    }

	/// <summary>
	/// End bearing is the start bearing plus length times mean absolute curvature. It turns
	/// negative when the mean signed curvature is negative.
	/// </summary>
	public bool		SetBearingCurvatureLengthCurvature
				    (Angle theta0, double curvature0, double length, double curvature1)
	    {
	    double averageCurvature, deltaCurvature;
	    Angle theta1;

	    mTheta0 = theta0;
	    mCurvature0 = curvature0;
	    mCurvature1 = curvature1;
	    // Length 100 with curvatures 0 and 0.01 turns 100*0.005 = 0.5 rad.
	    averageCurvature = (Math.Abs (curvature0) + Math.Abs (curvature1)) * 0.5;
	    mLength = Math.Abs (length);
	    deltaCurvature = mLength * averageCurvature;
	    if (curvature0 + curvature1 < 0.0)
		deltaCurvature = -deltaCurvature;

	    theta1 = Angle.FromRadians (mTheta0.Radians + deltaCurvature);
	    mTheta1 = theta1;
	    return true;
	    }

	#endregion

	#region "locals"
	/// <summary>
	/// Integral of curvature over distance: L*((k1-k0)*g(f) + k0*f), with g the subclass's integral
	/// of its curvature function. Clothoid, L=100, k0=0, k1=0.01, f=1: 100*0.01*0.5 = 0.5 rad,
	/// matching the setters.
	/// </summary>
	public Angle FractionToLocalAngle	(double fraction)
	    {
	    double gFraction = FractionToLocalAngleFunction (fraction);
	    return Angle.FromRadians (((mCurvature1 - mCurvature0) * gFraction + mCurvature0 * fraction) * mLength);
	    }

	public Angle DistanceToLocalAngle	(double distance)
	    {
	    return FractionToLocalAngle (DistanceToFraction(distance));
	    }

	/// <summary>
	/// Interpolates the end curvatures by the subclass function; for a clothoid, fraction 0.5 gives
	/// their midpoint.
	/// </summary>
	public double           FractionToCurvature         (double fraction)
	    {
	    double gFraction = FractionToCurvatureFunction (fraction);
	    return (mCurvature1 - mCurvature0) * gFraction + mCurvature0;
	    }

	public double		DistanceToCurvature         (double distance)
	    {
	    return FractionToCurvature (DistanceToFraction (distance));
	    }

	/// <summary>
	/// Chain rule d/ds = (1/L) d/dfraction, so the fraction rate of the curvature function is
	/// divided by the length.
	/// </summary>
	public double		DistanceToCurvatureDerivative
					(double distance)
	    {
	    double dfdt = FractionToCurvatureFunctionDerivative (DistanceToFraction (distance));
	    return (mCurvature1 - mCurvature0) / mLength * dfdt;
	    }

	/// <summary>
	/// Global bearing is the start bearing plus the turn accumulated since the start.
	/// </summary>
	public Angle		DistanceToGlobalAngle       (double distance)
	    {
	    Angle qLocal = DistanceToLocalAngle (distance);
	    return mTheta0 + qLocal;
	    }

	public Angle FractionToGlobalAngle (double fraction)
	    {
	    Angle qLocal = FractionToLocalAngle (fraction);
	    return mTheta0 + qLocal;
	    }

	public double		FractionToDistance          (double fraction)
	    {
	    return mLength * fraction;
	    }

	/// <summary>
	/// A zero-length spiral maps every distance to fraction 0 instead of dividing by zero.
	/// </summary>
	public double		DistanceToFraction          (double distance)
	    {
	    if (mLength == 0.0)
		return 0.0;
	    return distance / mLength;
	    }

	#endregion


	/// <summary>
	/// Compute the derivatives of position wrt fraction parameter
	///    First derivative wrt fraction is arc length.
	///    Second derivative wrt fraction is normal * curvature
	///    Third derivative is torsion
	/// </summary>
	public bool		FractionToDerivatives 
				    (double fraction, out DVector2d dXdf,
	  out DVector2d ddXdfdf, out DVector2d dddXdfdfdf)
	    {
	    double sinq = 0;
	    double cosq = 0;
	    double dqds, fraction1, fraction2, fraction3;
	    Angle globalAngle;
	    double length = mLength;
	    double distance = mLength * fraction;

	    // fraction1, fraction2 and fraction3 hold the global angle, the curvature and the
	    // curvature rate per distance at this fraction.
	    globalAngle = DistanceToGlobalAngle (distance);
	    fraction1 = globalAngle.Radians;
	    fraction2 = DistanceToCurvature (distance);
	    fraction3 = DistanceToCurvatureDerivative (distance);

	    sinq = Math.Sin (fraction1);
	    cosq = Math.Cos (fraction1);

	    double fractionLength = length * length;

	    // Position is (1,0) for local angle = 0.
	    // So
	    //  ddXdu  = (cos q, sin q)   with q = \int_0^s kappa(s) ds
	    // dddXdudu = (-kappa*sin q, kappa*cos q) 
	    // dddXdududu = (-(kappa^2) * cos q + -kappa'*sinq,
	    //                 -(kappa^2)*sinq + kappa' cos q)
	    dXdf = new DVector2d (cosq, sinq);
	    ddXdfdf = new DVector2d (-sinq * fraction2, cosq * fraction2);
	    double curvatureSquared = fraction2 * fraction2;
	    dddXdfdfdf = new DVector2d (
		(-curvatureSquared * cosq - sinq * fraction3),
		cosq * fraction3 - (curvatureSquared * sinq));

	    // Each differentiation with respect to fraction multiplies by L (d/df = L d/ds), hence the
	    // scales L, L^2 and L^3.
	    dXdf.ScaleInPlace (length);
	    ddXdfdf.ScaleInPlace (fractionLength);
	    dddXdfdfdf.ScaleInPlace (fractionLength * length);

	    return true;
	    }

	/// <summary>
	/// Integrate  w(fraction) * ConstantFunction(fraction) between fractionA and fractionB, adding to global sums.
	/// Target value is initial sum in the accumulator.
	/// </summary>
	public static bool	IntegrateToTarget (DSpiral2d spiral, SpiralAccumulator accumulator,
				    double fractionA, double targetValue, ref double fractionB)
	    {
	    // Marches from fractionA, integrating each segment into the global x sum, and uses the
	    // miss (targetValue - sum.x) over the segment length as a secant-like correction for the
	    // next segment end. Stops with fractionB when a step is shorter than 1e-10 of the base
	    // step, and fails after 500 segments or when SafeDivide reports failure.
	    double length = spiral.mLength;
	    Angle aA = spiral.DistanceToGlobalAngle (length * 0.0);
	    Angle aB = spiral.DistanceToGlobalAngle (length * 1.0);
	    Angle strokeAngle = DSpiral2d.DefaultStrokeAngle;
	    accumulator.InitGlobalSum (0.0, 1.0);

	    // The step count uses the turn over the whole spiral, not from fractionA: 0.5 rad gives
	    // 6.25, rounded up to 7 and made even as 8; zero turning still gives one step.
	    int    numSteps = (int) (Math.Abs (aB.Radians - aA.Radians) / strokeAngle.Radians + 0.9999999999);

	    if (numSteps == 0)
		numSteps = 1;
	    else if ((numSteps & 0x01) != 0)
		numSteps += 1;


	    double clampedDistance0, clampedDistance1;
	    double distance0 = length * 0.0;
	    double distanceStep;

	    clampedDistance1 = length - distance0;
	    distanceStep     = clampedDistance1 / numSteps;
	    double distanceTol = distanceStep * 1.0e-10;

	    // The first segment starts at fractionA's distance and is one base step long.
	    clampedDistance0 = clampedDistance1 * fractionA + distance0;
	    clampedDistance1 = clampedDistance0 + distanceStep;

	    DVector2d sum;
	    double f0, f1;

	    for (int i = 0; i < 500; i++)
		{
		double deltaSegment = clampedDistance1 - clampedDistance0;
		double           distAB;
		double    distA   = deltaSegment * 0.0 + clampedDistance0;
		double    distB   = deltaSegment + clampedDistance0;

		accumulator.InitIntervalSum (distA, distB);
		GaussianQuadrature.Integrate (accumulator, distA, distB, 3, 4);
		// Folding each segment into the global sum makes sum.x the running total over every
		// segment taken so far.
		accumulator.AcceptIntervalSum (
				    spiral.DistanceToFraction (distA),
				    spiral.DistanceToFraction (distB));

		sum = accumulator.GlobalSum;
		if (Geometry.SafeDivide (out f0, targetValue - sum.x, deltaSegment, 0.0))
		    {
		    distAB            = deltaSegment * f0 + clampedDistance1;
		    // For f0 within [-0.1, 1.1] the extrapolated distAB becomes the next segment end;
		    // otherwise the next segment moves one base step toward distAB.
		    if (-0.1 <= f0 && f0 <= 1.1)
			{
			clampedDistance0 = clampedDistance1;
			clampedDistance1 = distAB;
			if (Math.Abs (distAB - clampedDistance0) < distanceTol)
			    {
			    // distance0 is 0, so this is distAB / length.
			    f1 = (distAB - distance0) / length;
			    fractionB = f1;
			    accumulator.AcceptGlobalSum (fractionA, f1);
			    return true;
			    }
			}
		    else
			{
			clampedDistance0 = clampedDistance1;
			if (distAB > clampedDistance1)
			    clampedDistance1 += distanceStep;
			else
			    clampedDistance1 -= distanceStep;
			}
		    }
		else
		    return false;
		}

	    return false;
	    }

	/// <summary>
	/// Integrate w(fraction) * ConstantFunction(fraction) between the fractions.
	/// See documentation in composite pattern IWeightedAccumulator.
	/// </summary>
	/// <param name="spiral">The spiral.</param> 
	/// <param name="accumulator">The accumulator</param>
	/// <param name="startFraction">starting fraction on spiral</param>
	/// <param name="endFraction">ending fraction on spiral</param>
	public static bool	IntegrateBetweenFractions (DSpiral2d spiral, IWeightedAccumulator accumulator,
				double startFraction, double endFraction)
	    {
	    // total and intervalLength are the start and end distances, split into pieces equal in
	    // distance. Example: 0.5 rad of turning gives 0.5/0.08 = 6.25, so 7, then 8 pieces. Equal
	    // fractions give no pieces, only the global init and accept calls.
	    double total = spiral.mLength * startFraction;
	    double totalA;
	    double totalStep;
	    int nStep;
	    int k;
	    double intervalLength = spiral.mLength * endFraction;
	    Angle aB;
	    Angle aTotal = spiral.DistanceToGlobalAngle (total);
	    aB = spiral.DistanceToGlobalAngle (intervalLength);
	    Angle strokeAngle = DSpiral2d.DefaultStrokeAngle;
	    accumulator.InitGlobalSum (startFraction, endFraction);
	    // Each piece turns by at most about 0.08 rad, since the angle span is rounded up. An odd
	    // count is bumped to even. Zero turn between different fractions still takes one piece.
	    nStep = (int) (Math.Abs (aB.Radians - aTotal.Radians) / strokeAngle.Radians + 0.9999999999);
	    if (nStep == 0 && intervalLength != total)
		nStep = 1;
	    if ((nStep & 0x01) != 0)
		nStep += 1;

	    if (nStep > 0)
		totalStep = (intervalLength - total) / nStep;
	    else
		totalStep = 0.0;

	    // Piece k runs from totalA to fractionB, both distances despite the name; the quadrature
	    // samples it through the accumulator, and AcceptIntervalSum gets the piece's fractions so
	    // recording accumulators can log them. Reversed fractions give a negative totalStep.
	    for (k = 0; k < nStep; k++)
		{
		totalA = k * totalStep + total;
		double fractionB = (k + 1) * totalStep + total;
		double intervalStep = fractionB - totalA;
		double	tau0 = intervalStep * 0.0 + totalA;
		double aB1 = intervalStep + totalA;
		accumulator.InitIntervalSum (tau0, aB1);
		GaussianQuadrature.Integrate (accumulator, tau0, aB1, 3, 4);
		accumulator.AcceptIntervalSum (
				    spiral.DistanceToFraction (tau0),
				    spiral.DistanceToFraction (aB1));
		}

	    accumulator.AcceptGlobalSum (startFraction, endFraction);
	    return true;
	    }

	/// <summary>
	/// Stroke the spiral.
	/// ON ENTRY:
	///  vectors is a list to collect relative XY locations at the points.  If not interested,
	///   pass null.
	///  fractions is a list to collect fraction steps.  If not interested, pass null.
	/// </summary>
	/// <param name="spiral">The spiral.</param>
	/// <param name="startFraction">The start fraction.</param>
	/// <param name="endFraction">The end fraction.</param>
	/// <param name="vectors">The vectors.</param>
	/// <param name="fractions">The fractions.</param>
	/// <param name="finalVector">The final vector.</param>
	public static bool		StrokeBetweenFractions  (DSpiral2d spiral, double startFraction, double endFraction,
				IList<DVector2d> vectors,
				IList<double> fractions, out DVector2d finalVector)
	    {
	    // The result is the XY displacement from startFraction to endFraction in the frame where
	    // the spiral starts at the origin. Collected vectors are cumulative displacements per
	    // piece, after a zero vector and fraction 0.0 that InitGlobalSum records.
	    SpiralPositionAccumulator testAccumulator  = new SpiralPositionAccumulator (spiral, vectors, fractions);
	    IntegrateBetweenFractions (spiral, testAccumulator, startFraction, endFraction);
	    finalVector = testAccumulator.GlobalSum;
	    return true;
	    }

	public DPoint3d        PointAtFraction             (double fraction, ref DTransform3d transform, 
						out DVector3d  derivative1, out DVector3d derivative2)
	    {
	    // Integrates from fraction 0 on every call, so the cost grows with the pieces up to
	    // fraction; position and derivatives are found in local XY and mapped through transform.
	    DVector2d uvNow;
	    StrokeBetweenFractions (this, 0.0, fraction, null, null, out uvNow);
	    DPoint3d xyz;
	    xyz = new DPoint3d ();
	    xyz.ProductOf (ref transform, uvNow.x, uvNow.y, 0.0);

	    DVector2d 	  dUV,  ddUVdudv, dddUVdudvdv;
	    FractionToDerivatives (fraction, out dUV, out ddUVdudv, out dddUVdudvdv);
	    derivative1 = new DVector3d ();
	    derivative2 = new DVector3d ();
	    derivative1.ProductOf (ref transform, dUV.x, dUV.y, 0.0);
	    derivative2.ProductOf (ref transform, ddUVdudv.x, ddUVdudv.y, 0.0);


	    return xyz;
	    }

	public DPoint3d        PointAtFraction             (double fraction, ref DTransform3d transform, out DVector3d  derivative1)
	    {
	    DVector2d uvNow;
	    // Same as the overload above without the second derivative.
	    StrokeBetweenFractions (this, 0.0, fraction, null, null, out uvNow);
	    DPoint3d xyz;
	    xyz = new DPoint3d ();
	    xyz.ProductOf (ref transform, uvNow.x, uvNow.y, 0.0);

	    {
	    DVector2d 	  dUV,  ddUVdudv, dddUVdudvdv;
	    FractionToDerivatives (fraction, out dUV, out ddUVdudv, out dddUVdudvdv);
	    derivative1 = new DVector3d ();
	    derivative1.ProductOf (ref transform, dUV.x, dUV.y, 0.0);
	    }


	    return xyz;
	    }

	public DPoint3d        PointAtFraction             (double fraction, ref DTransform3d transform)
	    {
	    DVector2d uvNow;
	    // Position only, by the same integration from fraction 0.
	    StrokeBetweenFractions (this, 0.0, fraction, null, null, out uvNow);
	    DPoint3d xyz;
	    xyz = new DPoint3d ();
	    xyz.ProductOf (ref transform, uvNow.x, uvNow.y, 0.0);

	    return xyz;
	    }

	

	public double          LengthBetweenFractions      (double fractionA, double fractionB, ref DTransform3d transform)
	    {
	    return 0.0;
	    }

	#region accumulators
	public abstract class SpiralAccumulator : IWeightedAccumulator
	{
	/// <summary>
	/// mIntervalSum collects one quadrature piece and mGlobalSum the running total;
	/// AcceptIntervalSum moves the first into the second.
	/// </summary>
	protected DVector2d mGlobalSum;
	protected DVector2d mIntervalSum;
	protected DSpiral2d mSpiral;
	protected IList<DVector2d> mVectors;
	protected IList<double> mFractions;

	[Description("Weighted sum for single integration interval")]
	public DVector2d LocalSum
	    {
	    get{
	    return mIntervalSum;
	    }
	    }

	[Description("Overall sum")]
	public DVector2d GlobalSum
	    {
	    get{
	    return mGlobalSum;
	    }
	    }

	public abstract void EvaluateAndAccumulate (double distance, double w);
	/// <summary>
	/// Initialize the overall sum.
	/// </summary>
	/// <param name="fraction0">start of interval</param>
	/// <param name="fraction1">end of interval</param>
	public virtual void InitGlobalSum (double fraction0, double fraction1)
	    {
	    // The call to AcceptIntervalSum with a zero interval records a zero starting vector and
	    // fraction 0.0 whenever the lists are set.
	    mIntervalSum = DVector2d.Zero;
	    mGlobalSum = mIntervalSum;
	    AcceptIntervalSum (0.0, 0.0);
	    }
	public virtual void InitIntervalSum (double fraction0, double fraction1)
	    {
	    mIntervalSum.y = 0.0;
	    mIntervalSum.x = 0.0;
	    }

	public SpiralAccumulator (DSpiral2d spiral, IList<DVector2d> vectors, IList<double> fractions)
	    {
	    mGlobalSum = DVector2d.Zero;
	    mSpiral = spiral;
	    // InitGlobalSum runs before the lists are assigned, so construction records nothing; a
	    // derived override of AcceptIntervalSum also runs here, before the derived constructor
	    // body.
	    InitGlobalSum (0.0, 0.0);
	    mVectors = vectors;
	    mFractions = fractions;
	    }
	public virtual void AcceptIntervalSum (double fraction0, double fraction1)
	    {
	    // The interval is added before it is cleared, so the appended vector is the updated total.
	    mGlobalSum.AddInPlace (ref mIntervalSum);
	    InitIntervalSum (fraction0, fraction1);
	    IList<double> fractions = mFractions;
	    IList<DVector2d> vectors = mVectors;
	    if (null != vectors)
		vectors.Add (mGlobalSum);
	    if (null != fractions)
		fractions.Add (fraction1);
	    }
	public virtual void AcceptGlobalSum (double fraction0, double fraction1)
	    {
	    }

	}

    public class SpiralPositionAccumulator : SpiralAccumulator
	{
	public SpiralPositionAccumulator (DSpiral2d spiral, IList<DVector2d> vectors, IList<double> fractions)
		: base (spiral, vectors, fractions)
	    {
	    }
	public override void EvaluateAndAccumulate (double distance, double w)
	    {
	    // Adds the weighted unit tangent at this distance; over a piece these sums approximate the
	    // integral of (cos q, sin q) over distance, which is the displacement.
	    Angle aGlobal = mSpiral.DistanceToGlobalAngle (distance);
	    mIntervalSum.x = mIntervalSum.x + aGlobal.Cos * w;
	    mIntervalSum.y = mIntervalSum.y + aGlobal.Sin * w;
	    }
	}

    public class TransformedSpiralPositionAccumulator : SpiralAccumulator
	{
	DTransform3d mTransform;
	IList<DPoint3d> mXYZ;
	public TransformedSpiralPositionAccumulator (DSpiral2d spiral, ref DTransform3d transform, ref DVector2d uv0, IList<DPoint3d> points, IList<double> fractions)
		: base (spiral, null, fractions)
	    {
	    // mGlobalSum is seeded with uv0 after the base constructor; InitGlobalSum sets it back to
	    // zero.
	    mTransform = transform;
	    mGlobalSum = uv0;
	    mXYZ = points;
	    }
	public override void EvaluateAndAccumulate (double distance, double w)
	    {
	    Angle aGlobal = mSpiral.DistanceToGlobalAngle (distance);
	    mIntervalSum.x = mIntervalSum.x + aGlobal.Cos * w;
	    mIntervalSum.y = mIntervalSum.y + aGlobal.Sin * w;
	    }
	public override void AcceptIntervalSum (double fraction0, double fraction1)
	    {
	    // Unlike the base, records the transformed point of the running sum instead of the local
	    // vector, and clears the interval sum last.
	    mGlobalSum.AddInPlace (ref mIntervalSum);
	    IList<double> fractions = mFractions;
	    if (null != fractions)
		fractions.Add (fraction1);
	    if (null != mXYZ)
		{
		DPoint3d xyz = new DPoint3d ();
		xyz.ProductOf (ref mTransform, mGlobalSum.x, mGlobalSum.y, 0.0);
		mXYZ.Add (xyz);
		}
	    InitIntervalSum (fraction0, fraction1);
	    }
	}

    public class TransformedSpiralLengthAccumulator : SpiralAccumulator
	{
	DTransform3d mTransform;
	public TransformedSpiralLengthAccumulator (DSpiral2d spiral, ref DTransform3d transform)
		: base (spiral, null, null)
	    {
	    mTransform = transform;
	    }
	public override void EvaluateAndAccumulate (double distance, double w)
	    {
	    // Integrates the magnitude of the transformed unit tangent into x only, giving the
	    // transformed curve's length; y stays 0.
	    Angle aGlobal = mSpiral.DistanceToGlobalAngle (distance);
	    DVector3d  tangent = new DVector3d ();
	    tangent.ProductOf   (ref mTransform, aGlobal.Cos, aGlobal.Sin, 0.0);
	    mIntervalSum.x = mIntervalSum.x + tangent.Magnitude * w;
	    }
	}
	#endregion
    }

    /// <summary>
    /// Represents a clothoid: spiral with curvature proportional to arc distance.
    /// </summary>
    public class DClothoid2d : DSpiral2d
	{

	#region Constructors

	public DClothoid2d ()
	    {
	    }

	#endregion

	/// <summary>
	/// Curvature is linear in fraction, and its integral f^2/2 gives the local angle, so the full
	/// turn is L*(k0+k1)/2.
	/// </summary>
	public override double FractionToLocalAngleFunction         (double u)
	    {
	    return u * u * 0.5;
	    }
	public override double FractionToCurvatureFunction          (double u)
	    {
	    return u;
	    }

	public override double FractionToCurvatureFunctionDerivative(double u)
	    {
	    return 1.0;
	    }
	}
    }

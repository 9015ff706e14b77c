using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Bentley.GeometryNET
{
public struct Polynomials{
public struct Power{

/// <summary>Form the product of two standard basis polynomials.
///               Returns the degree of the product after eliminating leading true zeros (no tolerance).</summary>
/// <param name="coffP">First factor.   Degree is (coffP.Length-1)</param>
/// <param name="coffQ">Second factor.   Degree is (coffQ.Length-1)</param>
/// <param name="coffPQ">Product array.  Assumed to have been allocated with size at least (degreeP + degreeQ - 1)</param>
[Description("Form the product of two standard basis polynomials.\r\n               Returns the degree of the product after eliminating leading true zeros (no tolerance).")]
public static int Product([Description("First factor.   Degree is (coffP.Length-1)")]double[] coffP, [Description("Second factor.   Degree is (coffQ.Length-1)")]double[] coffQ, [Description("Product array.  Assumed to have been allocated with size at least (degreeP + degreeQ - 1)")]double[] coffPQ)
{
    // The degree passed on is the full length minus one, so trailing zeros in either array are
    // multiplied like any other coefficient and only trimmed from the result.
    return Polynomials.Power.Product(coffP, coffP.Length - 1, coffQ, coffQ.Length - 1, coffPQ);
}

/// <summary>Form the product of two standard basis polynomials.
///               Returns the degree of the product after eliminating leading true zeros (no tolerance).</summary>
/// <param name="coffP">First factor</param>
/// <param name="degreeP">Degree of first factor</param>
/// <param name="coffQ">Second factor</param>
/// <param name="degreeQ">Degree of second factor</param>
/// <param name="coffPQ">Product array.  Assumed to have been allocated with size at least (degreeP + degreeQ - 1)</param>
[Description("Form the product of two standard basis polynomials.\r\n               Returns the degree of the product after eliminating leading true zeros (no tolerance).")]
public static int Product([Description("First factor")]double[] coffP, [Description("Degree of first factor")]int degreeP, [Description("Second factor")]double[] coffQ, [Description("Degree of second factor")]int degreeQ, [Description("Product array.  Assumed to have been allocated with size at least (degreeP + degreeQ - 1)")]double[] coffPQ)
{
    // The product has degreeP + degreeQ + 1 coefficients, so coffPQ needs at least that many slots
    // even though the note above says degreeP + degreeQ - 1.
    int productDegree = degreeP + degreeQ;
    for (int j = 0; j <= productDegree; j++)
        {
        coffPQ[j] = 0.0;
        }
    // Each term of P adds a shifted, scaled copy of Q. For (1 + x)(1 - x), {1,1} times {1,-1}
    // gives {1,0,-1}, degree 2.
    for (int iP = 0; iP <= degreeP; iP++)
        {
        double value = coffP[iP];
        for (int i = 0; i <= degreeQ; i++)
            {
            coffPQ[i + iP] += coffQ[i] * value;
            }
        }
    // Trailing zeros are trimmed by exact comparison only. An all-zero product returns -1.
    while (productDegree >= 0)
        {
        if (coffPQ[productDegree] == 0.0)
            productDegree--;
        else
            break;
        }
    return productDegree;
}

/// <summary>Evaluate a standard basis polynomial.</summary>
/// <param name="coff">Polynomial coefficients</param>
/// <param name="x">Ordinate</param>
[Description("Evaluate a standard basis polynomial.")]
public static double Evaluate([Description("Polynomial coefficients")]double[] coff, [Description("Ordinate")]double x)
{
    int j;
    double evaluate;
    // An empty coff makes nP equal to -1, and the read of coff[nP] then throws.
    int nP = coff.Length - 1;
    
    evaluate = coff[nP];
    j = nP - 1;
    while (j >= 0)
        {
        // This is Horner's rule. For {1,2,3} at x = 2 it gives 3, then 2 + 3*2 = 8, then 1 + 8*2 =
        // 17.
        evaluate = coff[j] + evaluate * x;
        j -= 1;
        }

    return evaluate;
}

/// <summary>Evaluate a standard basis polynomial.</summary>
/// <param name="coff">Polynomial coefficients</param>
/// <param name="degree">Polynomial degree</param>
/// <param name="x">Ordinate</param>
[Description("Evaluate a standard basis polynomial.")]
public static double Evaluate([Description("Polynomial coefficients")]double[] coff, [Description("Polynomial degree")]int degree, [Description("Ordinate")]double x)
{
    // A negative degree stands for the zero polynomial, which evaluates to 0.
    if (degree < 0)
        return 0.0;
    int j;
    double evaluate = coff[degree];
    j = degree - 1;
    while (j >= 0)
        {
        evaluate = coff[j] + evaluate * x;
        j -= 1;
        }

    return evaluate;
}

/// <summary>Sum two polynomials with scale factors.  Returns degree after eliminating leading zeros.</summary>
/// <param name="coffP">First polynomial to scale.</param>
/// <param name="degreeP">Degree for coffP.</param>
/// <param name="scaleP">Scale factor for coffP.</param>
/// <param name="coffQ">Second polynomial to scale.</param>
/// <param name="degreeQ">Degree for coffQ.</param>
/// <param name="scaleQ">Scale factor for coffQ.</param>
/// <param name="coffR">Product coefficients.</param>
[Description("Sum two polynomials with scale factors.  Returns degree after eliminating leading zeros.")]
public static int Sum([Description("First polynomial to scale.")]double[] coffP, [Description("Degree for coffP.")]int degreeP, [Description("Scale factor for coffP.")]double scaleP, [Description("Second polynomial to scale.")]double[] coffQ, [Description("Degree for coffQ.")]int degreeQ, [Description("Scale factor for coffQ.")]double scaleQ, [Description("Product coefficients.")]double[] coffR)
{
    // The coefficients past the shorter degree come from the longer input alone. The returned
    // degree is the larger of the two, and no leading zeros are trimmed, even when they cancel.
    if (degreeP > degreeQ)
        {
        for (int i = 0; i <= degreeQ; i++)
            {
            coffR[i] = coffP[i] * scaleP + coffQ[i] * scaleQ;
            }
        for (int i = degreeQ + 1; i <= degreeP; i++)
            {
            coffR[i] = coffP[i] * scaleP;
            }

        return degreeP;
        }

    for (int i = 0; i <= degreeP; i++)
        {
        coffR[i] = coffP[i] * scaleP + coffQ[i] * scaleQ;
        }
    for (int j = degreeP + 1; j <= degreeQ; j++)
        {
        coffR[j] = coffQ[j] * scaleQ;
        }

    return degreeQ;
}

/// <summary>
/// P must be at least as long as Q, since only coffP is resized by nothing and every Q index is
/// written into it. The return is P's degree after exact trailing zeros are dropped.
/// </summary>
public static int Accumulate([Description("Coefficients of polynomial P")]double[] coffP, [Description("Coefficients of polynomial Q.")]double[] coffQ, [Description("Scale factor to apply to Q.")]double scaleQ)
{
    int degreeP = coffP.Length - 1;
    int degreeQ = coffQ.Length - 1;
    for (int i = 0; i <= degreeQ; i++)
        {
        coffP[i] = coffQ[i] * scaleQ + coffP[i];
        }
    while (degreeP >= 0)
        {
        if (coffP[degreeP] == 0.0)
            degreeP--;
        else
            break;
        }

    return degreeP;
}
public static int ProductWithLinearFactor([Description("Coefficients of (input) polynomial P")]double[] coffP, [Description("Degree of input P")]int degreeP, [Description("Zero of linear factor")]double zero, [Description("Result polynomial")]double[] coffPQ)
{
    // Multiplying by (x - zero) raises the degree by one, so coffPQ needs degreeP + 2 slots.
    int productDegree = degreeP + 1;
    for (int i = 0; i <= degreeP; i++)
        coffPQ[i] = -coffP[i] * zero;
    coffPQ[productDegree] = 0.0;
    for (int i = 0; i <= degreeP; i++)
        {
        // This shifts P up one power, which is the x * P(x) part of the product.
        coffPQ[i + 1] += coffP[i];
        }
    while (productDegree >= 0)
        {
        if (coffPQ[productDegree] == 0.0)
            productDegree--;
        else
            break;
        }
    return productDegree;
}

public static int ProductWithLinearFactorInPlace([Description("Coefficients of (input/output) polynomial P")]double[] coffP, [Description("Degree of input P")]int degreeP, [Description("Zero of linear factor")]double zero)
{
    // The loop runs from the top down so that each coffP[i - 1] is still the input value when it
    // is read. coffP needs a spare slot at degreeP + 1.
    if (degreeP >= 0)
        coffP[degreeP + 1] = coffP[degreeP];

    for (int i = degreeP; i > 0; i--)
        {
        coffP[i] = coffP[i - 1] - (coffP[i] * zero);
        }
    // With degreeP of -1 this still writes coffP[0], and the loop below then trims it back.
    coffP[0] = -(coffP[0] * zero);
    int productDegree = degreeP + 1;
    while (productDegree >= 0)
        {
        if (coffP[productDegree] == 0.0)
            productDegree--;
        else
            break;
        }
    return productDegree;
}

/// <summary>Zero all coefficients in a polynomial.</summary>
/// <param name="coff">Array to zero</param>
[Description("Zero all coefficients in a polynomial.")]
public static void Zero([Description("Array to zero")]double[] coff)
{
    for (int i = 0; i < coff.Length; i++)
        coff[i] = 0.0;
}

public static int Copy([Description("Input coefficients")]double[] inputCoefficients, [Description("Input degree")]int degreeIn, [Description("Output coefficients")]double[] outputCoefficients)
{
    for (int i = 0; i <= degreeIn; i++)
        {
        outputCoefficients[i] = inputCoefficients[i];
        }
    // The tail beyond degreeIn is cleared so that the output holds no leftover terms. degreeIn
    // must be less than outputCoefficients.Length.
    for (int i = degreeIn + 1; i < outputCoefficients.Length; i++)
        {
        outputCoefficients[i] = 0.0;
        }
    int degreeOut = degreeIn;
    while (degreeOut >= 0)
        {
        if (outputCoefficients[degreeOut] == 0.0)
            degreeOut--;
        else
            break;
        }
    return degreeOut;
}
} // End of struct Polynomials#Power

/// <summary>
/// These tables use the half-angle-free substitution in t. For t in [0,1], cosine is C/W =
/// (1-2t)/(1-2t+2t²) and sine is S/W = (2t-2t²)/W. At t = 0 the angle is 0, and at t = 0.5 it is
/// pi/2.
/// </summary>
public struct Trig{

// Standard Basis Coefficients for common (cosine and sine) trignometric combinations.
[Description("Standard Basis coefficients for rational sine numerator.")]
public static double[] S = {
0, 2, -2
};

[Description("Standard Basis coefficients for rational cosine numerator.")]
public static double[] C = {
1, -2
};

[Description("Standard Basis coefficients for rational denominator.")]
public static double[] W = {
1, -2, 2
};

/// <summary>
/// Each product table is the power-basis product of the two factor tables. For example, CW equals C
/// times W: {1,-2} times {1,-2,2} gives {1,-4,6,-4}.
/// </summary>
[Description("Standard Basis coefficients for cosine*weight numerator")]
public static double[] CW = {
1, -4, 6, -4
};

[Description("Standard Basis coefficients for sine*weight numerator")]
public static double[] SW =
{
0, 2, -6, 8, -4
};

[Description("Standard Basis coefficients for sine*cosine numerator")]
public static double[] SC = {
0, 2, -6, 4
};

/// <summary>
/// All quartic tables share the denominator W², so a conic multiplied through by W² becomes a
/// quartic polynomial in t.
/// </summary>
[Description("Standard Basis coefficients for sine^2 numerator")]
public static double[] SS = {
0, 0, 4, -8, 4
};

[Description("Standard Basis coefficients for cosine^2 numerator")]
public static double[] CC = {
1, -4, 4
};

[Description("Standard Basis coefficients for weight^2")]
public static double[] WW = {
1, -4, 8, -8, 4
};

[Description("Standard Basis coefficients for (Math::Cos^2 - sine^2) numerator")]
public static double[] CCminusSS = {
1, -4, 0, 8, -4
};

#region coordinate and tangent solver for various implicit forms
/// <summary>Solve for the angles at which a standard basis trig polynomial is zero.</summary>
/// <param name="coff">Standard Basis Coefficients</param>
/// <param name="nominalDegree">Nominal degree</param>
/// <param name="referenceCoefficient">Callers estimate of a large coefficient (possibly larger than actual coefficients</param>
/// <param name="angles">Solution angles.  Allocated by user</param>
/// <param name="numRoots">Number of roots computed</param>
[return: MarshalAs(UnmanagedType.U1)]
public static bool SolveAngles([Description("Standard Basis Coefficients")]double[] coff, [Description("Nominal degree")]int nominalDegree, [Description("Callers estimate of a large coefficient (possibly larger than actual coefficients")]double referenceCoefficient, 
[Description("Solution angles.  Allocated by user")]Angle[] angles, [Description("Number of roots computed")]out int numRoots)
{
    // The tolerance is scaled to the largest magnitude among the coefficients and the reference,
    // so a leading term that is tiny compared with the data counts as zero.
    double maxCoff = Math.Abs(referenceCoefficient);
    // This holds at most nominalDegree roots, which is enough for the solvers used on degrees up
    // to 4.
    double[] parameters = new double[nominalDegree];
    for (int i = 0; i <= nominalDegree; i++)
        {
        double absCoff = Math.Abs(coff[i]);
        if (absCoff > maxCoff)
            maxCoff = absCoff;
        }
    double tolerance = Geometry.SmallAngle * maxCoff;
    int degree = nominalDegree;
    numRoots = 0;
    while (degree >= 0)
        {
        if (Math.Abs(coff[degree]) <= tolerance)
            degree--;
        else
            break;
        }

    // When every coefficient is negligible, the equation holds at every angle, so it is reported
    // as a failure with no roots.
    if (degree == -1)
        return false;

    bool boolstat = true;
    // Degree 0 is a nonzero constant. It has no roots, so it falls through with numRoots at 0 and
    // a true result.
    if (degree == 1)
        {
        parameters[0] = -(coff[0] / coff[1]);
        numRoots = 1;
        }
    else if (degree == 2)
        numRoots = Roots.SolveQuadric(coff, parameters);
    else if (degree == 3)
        numRoots = Roots.SolveCubic(coff, parameters);
    else if (degree == 4)
        numRoots = Roots.SolveQuartic(coff, parameters);
    else if (degree > 4)
        boolstat = false;

    for (int i = 0; i < numRoots; i++)
        {
        // The angle is recovered from the sine and cosine numerators. Atan2 makes the shared
        // positive denominator W unnecessary.
        angles[i] = Angle.Atan2(Polynomials.Power.Evaluate(S, parameters[i]), Polynomials.Power.Evaluate(C, parameters[i]));
        }

    // A vanished leading coefficient means the parameter at infinity is also a root.
    if (degree < nominalDegree)
        {
        // As t goes to infinity, S/W tends to -1 and C/W tends to 0, so the root at infinity is
        // the angle -pi/2. The angles array therefore needs one slot beyond the finite roots.
        angles[numRoots] = Angle.FromRadians(-0.5 * Math.PI);
        numRoots++;
        }

    return boolstat;
}

/// <summary>Compute intersections of unit circle with implicit conic section.</summary>
/// <param name="axx">xx coefficient</param>
/// <param name="axy">xy coefficient</param>
/// <param name="ayy">yy coefficient</param>
/// <param name="ax">x coefficient</param>
/// <param name="ay">y coefficient</param>
/// <param name="a1">constant coefficient</param>
/// <param name="angles">Solution angles.  Caller allocates to size at least 4.</param>
/// <param name="numAngle">Number of Angles</param>
[Description("Compute intersections of unit circle with implicit conic section.")]
[return: MarshalAs(UnmanagedType.U1)]
public static bool SolveUnitCircleImplicitQuadricIntersection([Description("xx coefficient")]double axx, [Description("xy coefficient")]double axy, [Description("yy coefficient")]double ayy, [Description("x coefficient")]double ax, [Description("y coefficient")]double ay, [Description("constant coefficient")]double a1, 
[Description("Solution angles.  Caller allocates to size at least 4.")]Angle[] angles, [Description("Number of Angles")]out int numAngle)
{
    // The quartic is the conic multiplied through by W². Its constant, x and y terms therefore use
    // WW, CW and SW, so every term has degree 4.
    double[] coff = new double [5];

    Polynomials.Power.Zero(coff);
    Polynomials.Power.Accumulate(coff, Polynomials.Trig.SS, ayy);
    Polynomials.Power.Accumulate(coff, Polynomials.Trig.CC, axx);
    Polynomials.Power.Accumulate(coff, Polynomials.Trig.SC, axy);
    Polynomials.Power.Accumulate(coff, Polynomials.Trig.CW, ax);
    Polynomials.Power.Accumulate(coff, Polynomials.Trig.SW, ay);
    Polynomials.Power.Accumulate(coff, Polynomials.Trig.WW, a1);
    // The largest input coefficient is used as the reference scale, so the tolerance follows the
    // size of the conic rather than the expanded coefficients.
    double maxAbs = 0.0;
    Geometry.UpdateMaxAbs(ref maxAbs, axx);
    Geometry.UpdateMaxAbs(ref maxAbs, ayy);
    Geometry.UpdateMaxAbs(ref maxAbs, axy);
    Geometry.UpdateMaxAbs(ref maxAbs, ax);
    Geometry.UpdateMaxAbs(ref maxAbs, ay);
    Geometry.UpdateMaxAbs(ref maxAbs, a1);
    return Trig.SolveAngles(coff, 4, maxAbs, angles, out numAngle);
}
/// <summary>Intersect a parametric ellipse with a unit circle.</summary>
/// <param name="cx">Center x</param>
/// <param name="cy">Center u</param>
/// <param name="ux">0 Degree vector x</param>
/// <param name="uy">0 Degree vector y</param>
/// <param name="vx">90 Degree vector x</param>
/// <param name="vy">90 Degree vector y</param>
/// <param name="ellipseAngles">Solution angles on ellipse.  Allocated to size at least 4 by caller.</param>
/// <param name="circleAngles">Solution angles on circle.  Allocated to size at least 4 by caller.</param>
/// <param name="numAngle">Number of solution angles.</param>
[Description("Intersect a parametric ellipse with a unit circle.")]
[return: MarshalAs(UnmanagedType.U1)]
public static bool SolveUnitCircleEllipseIntersection([Description("Center x")]double cx, [Description("Center u")]double cy, [Description("0 Degree vector x")]double ux, [Description("0 Degree vector y")]double uy, [Description("90 Degree vector x")]double vx, [Description("90 Degree vector y")]double vy, 
[Description("Solution angles on ellipse.  Allocated to size at least 4 by caller.")]Angle[] ellipseAngles, [Description("Solution angles on circle.  Allocated to size at least 4 by caller.")]Angle[] circleAngles, [Description("Number of solution angles.")]out int numAngle)
{
    double cosine, sine;
    // Substituting the ellipse point C + U cos + V sin into x² + y² - 1 = 0 gives these conic
    // coefficients, taken in the ellipse's own cosine and sine.
    bool boolstat = SolveUnitCircleImplicitQuadricIntersection(
                ux * ux + uy * uy,
                (ux * vx + uy * vy) * 2.0,
                vx * vx + vy * vy,
                (cx * ux + cy * uy) * 2.0,
                (cx * vx + cy * vy) * 2.0,
                cx * cx + cy * cy - 1.0,
                ellipseAngles,
                out numAngle);
    for (int i = 0; i < numAngle; i++)
        {
        cosine = ellipseAngles[i].Cos;
        sine = ellipseAngles[i].Sin;
        // The circle angle is the direction of the ellipse point itself, which lies on the unit
        // circle at a solution.
        circleAngles[i] = Angle.Atan2(cosine * uy + cy + sine * vy, cosine * ux + cx + sine * vx);
        }

    return boolstat;
}
#endregion
} // End of struct Polynomials#Trig
} // End of struct Polynomials
}

using System;
using System.Runtime.InteropServices;                                                                               // for MarshalAsAttribute
using System.ComponentModel;                                                                // for Description and Category attributes

#pragma warning disable 1591    // Disable warning for no xml comments

namespace Bentley.Geometry
    {
    public struct Polynomials
        {
        /// <summary>
        /// Summary operations with  standard basis polynomials.
        ///  A polynomial will usually be expressed by a double[] (array of doubles).
        ///  The array element at index 3 is the coefficient of the degree 3 power.
        /// </summary>
        public struct Power
            {
            /// <summary>
            /// Form the product of two standard basis polynomials.
            ///               Returns the degree of the product after eliminating leading true zeros (no tolerance).
            /// </summary>
            /// <param name = "CoffP">First factor.   Degree is (CoffP.Length-1)</param>
            /// <param name = "CoffQ">Second factor.   Degree is (CoffQ.Length-1)</param>
            /// <param name = "CoffPQ">Product.  (Assumed to be allocated with size at least (DegreeP+DegreeQ+1)</param>
            [Description ("Form the product of two standard basis polynomials.                Returns the degree of the product after eliminating leading true zeros (no tolerance).")]
            public static int Product ([Description ("First factor.   Degree is (CoffP.Length-1)")] double[] CoffP,
                        [Description ("Second factor.   Degree is (CoffQ.Length-1)")] double[] CoffQ,
                        [Description ("Product array.  Assumed to have been allocated with size at least (DegreeP + DegreeQ - 1)")] double[] CoffPQ)
                {
        
                // The degree is taken from the array length, so CoffPQ must hold at least
                // CoffP.Length + CoffQ.Length - 1 entries.
                return Product (CoffP, CoffP.Length - 1, CoffQ, CoffQ.Length - 1, CoffPQ);
                }
            /// <summary>
            /// Form the product of two standard basis polynomials.
            ///               Returns the degree of the product after eliminating leading true zeros (no tolerance).
            /// </summary>
            /// <param name = "CoffP">First factor</param>
            /// <param name = "DegreeP">Degree of first factor</param>
            /// <param name = "CoffQ">Second factor</param>
            /// <param name = "DegreeQ">Degree of second factor</param>
            /// <param name = "CoffPQ">Product.  (Assumed to be allocated with size at least (DegreeP+DegreeQ+1)</param>
            [Description ("Form the product of two standard basis polynomials.                Returns the degree of the product after eliminating leading true zeros (no tolerance).")]
            public static int Product ([Description ("First factor")] double[] CoffP,
                        [Description ("Degree of first factor")] int DegreeP,
                        [Description ("Second factor")] double[] CoffQ,
                        [Description ("Degree of second factor")] int DegreeQ,
                        [Description ("Product array.  Assumed to have been allocated with size at least (DegreeP + DegreeQ - 1)")] double[] CoffPQ)
                {
                // m starts as the full product degree. CoffPQ needs DegreeP + DegreeQ + 1 entries
                // and is cleared first because the loop below adds into it.
                int m = DegreeP + DegreeQ;
                for (int i = 0; i <= m; i++)
                    CoffPQ[i] = 0.0;
        
                // Each P coefficient times each Q coefficient adds into slot i + j. Example: (1 +
                // x)(1 - x) gives [1, 0, -1] and returns 2.
                for (int i = 0; i <= DegreeP; i++)
                    {
                    double a = CoffP[i];
                    for (int j = 0; j <= DegreeQ; j++)
                        CoffPQ[i + j] = CoffQ[j] * a + CoffPQ[i + j];
                    }
                // Exact zeros only, with no tolerance. If every product coefficient is zero, the
                // result is -1.
                while (m >= 0 && CoffPQ[m] == 0)
                    {
                    m--;
                    if (m < 0)
                        break;
                    }
                return m;
                }
            /// <summary>
            /// Evaluate a standard basis polynomial.
            /// </summary>
            /// <param name = "Coff">Polynomial coefficients</param>
            /// <param name = "x">Ordinate</param>
            [Description ("Evaluate a standard basis polynomial.")]
            public static double Evaluate ([Description ("Polynomial coefficients")] double[] Coff, [Description ("Ordinate")] double x)
                {
                // This is Horner's scheme. Example: [1, 2, 3] at x = 2 goes 3, then 2 + 3*2 = 8,
                // then 1 + 8*2 = 17. An empty array fails on the first index.
                int Degree = Coff.Length - 1;
                double r = Coff[Degree];
                for (int i = Degree - 1; i >= 0; i--)
                    r = Coff[i] + r * x;
                return r;
                }
            /// <summary>
            /// Evaluate a standard basis polynomial.
            /// </summary>
            /// <param name = "Coff">Polynomial coefficients</param>
            /// <param name = "degree">Polynomial degree</param>
            /// <param name = "x">Ordinate</param>
            [Description ("Evaluate a standard basis polynomial.")]
            public static double Evaluate ([Description ("Polynomial coefficients")] double[] Coff, [Description ("Polynomial degree")] int degree, [Description ("Ordinate")] double x)
                {
                // A negative degree stands for the zero polynomial, so it evaluates to 0 without
                // touching Coff.
                if (degree < 0)
                    return 0.0;

                double r = Coff[degree];
                for (int i = degree - 1; i >= 0; i--)
                    r = Coff[i] + r * x;
                return r;
                }
            /// <summary>
            /// Sum two polynomials with scale factors.  Returns degree after eliminating leading zeros.
            /// </summary>
            /// <param name = "CoffP">First polynomial to scale.</param>
            /// <param name = "DegreeP">Degree for CoffP.</param> 
            /// <param name = "ScaleP">Scale factor for CoffP.</param> 
            /// <param name = "CoffQ">Second polynomial to scale.</param>
            /// <param name = "DegreeQ">Degree for CoffQ.</param>
            /// <param name = "ScaleQ">Scale factor for CoffQ.</param>
            /// <param name = "CoffR">Product coefficients.</param>
            [Description ("Sum two polynomials with scale factors.  Returns degree after eliminating leading zeros.")]
            public static int Sum ([Description ("First polynomial to scale.")] double[] CoffP,
                        [Description ("Degree for CoffP.")] int DegreeP,
                        [Description ("Scale factor for CoffP.")] double ScaleP,
                        [Description ("Second polynomial to scale.")] double[] CoffQ,
                        [Description ("Degree for CoffQ.")] int DegreeQ,
                        [Description ("Scale factor for CoffQ.")] double ScaleQ,
                        [Description ("Product coefficients.")] double[] CoffR)
                {
                // CoffR needs max(DegreeP, DegreeQ) + 1 entries. Only the overlapping low-order
                // terms mix both inputs, and the tail is copied from the longer one.
                if (DegreeP > DegreeQ)
                    {
                    for (int i = 0; i <= DegreeQ; i++)
                        CoffR[i] = CoffP[i] * ScaleP + CoffQ[i] * ScaleQ;
                    for (int i = (DegreeQ + 1); i <= DegreeP; i++)
                        CoffR[i] = CoffP[i] * ScaleP;
                    return DegreeP;
                    }
        
                // Equal degrees also take this branch. The second loop then runs zero times.
                for (int i = 0; i <= DegreeP; i++)
                    CoffR[i] = CoffP[i] * ScaleP + CoffQ[i] * ScaleQ;
                for (int i = (DegreeP + 1); i <= DegreeQ; i++)
                    CoffR[i] = CoffQ[i] * ScaleQ;
                return DegreeQ;
                }
            /// <summary>
            /// Accumulate Q*scale into P.
        ///        Return the result degree ignoring exact zeros in leading coefficients.
        ///        Both are treated as full degree.
        ///        (Expect Address exceptions if P is smaller than Q)
            /// </summary>
            /// <param name = "CoffP">Coefficients of polynomial P</param>
            /// <param name = "CoffQ">Coefficients of polynomial Q.</param>
            /// <param name = "ScaleQ">Scale factor to apply to Q.</param> 
            [Description ("Accumulate Q*scale into P.        Return the result degree ignoring exact zeros in leading coefficients.        Both are treated as full degree.        (Expect Address exceptions if P is smaller than Q)")]
            public static int Accumulate ([Description ("Coefficients of polynomial P")] double[] CoffP,
                        [Description ("Coefficients of polynomial Q.")] double[] CoffQ,
                        [Description ("Scale factor to apply to Q.")] double ScaleQ)
                {
                // The result degree comes from P's full length. CoffP must be at least as long as
                // CoffQ, because every Q index is written into P.
                int DegreeP = CoffP.Length - 1;
                int DegreeQ = CoffQ.Length - 1;
                for (int i = 0; i <= DegreeQ; i++)
                    CoffP[i] = CoffQ[i] * ScaleQ + CoffP[i];
                // The result is -1 when P ends up all exact zeros.
                while (DegreeP >= 0 && CoffP[DegreeP] == 0)
                    {
                    DegreeP--;
                    if (DegreeP < 0)
                        break;
                    }
                return DegreeP;
                }
            /// <summary>
            /// Compute polynomial PQ as the product of polynomial P with a linear factor (x-a).
        ///        Return the result degree ignoring exact zeros in leading coefficients.    
            /// </summary>
            /// <param name = "CoffP">Coefficients of (input) polynomial P</param>
            /// <param name = "DegreeP">Degree of input P</param> 
            /// <param name = "a">Zero of linear factor</param>
            /// <param name = "CoffPQ">Result polynomial</param>
            [Description ("Compute polynomial PQ as the product of polynomial P with a linear factor (x-a).        Return the result degree ignoring exact zeros in leading coefficients.    ")]
            public static int ProductWithLinearFactor ([Description ("Coefficients of (input) polynomial P")] double[] CoffP,
                        [Description ("Degree of input P")] int DegreeP,
                        [Description ("Zero of linear factor")] double a,
                        [Description ("Result polynomial")] double[] CoffPQ)
                {
                // Multiplying by (x - a) raises the degree by one, so CoffPQ needs DegreeP + 2
                // entries.
                int DegreePQ = DegreeP + 1;
                // The first pass writes -a*P. The second pass adds P shifted up one power, which
                // is the x*P term.
                for (int i = 0; i <= DegreeP; i++)
                    CoffPQ[i] = -CoffP[i] * a;
                CoffPQ[DegreePQ] = 0.0;
                // Example: P = [2, 1] (x + 2) with a = 3 gives [-6, -3, 0], then [-6, -1, 1],
                // which is x^2 - x - 6.
                for (int i = 0; i <= DegreeP; i++)
                    CoffPQ[i + 1] += CoffP[i];
                while (DegreePQ >= 0 && CoffPQ[DegreePQ] == 0)
                    {
                    DegreePQ--;
                    if (DegreePQ < 0)
                        break;
                    }
                return DegreePQ;
                }
            /// <summary>
            /// Update polynomial P in place as the product with a linear factor (x-a).
        ///        Return the result degree ignoring exact zeros in leading coefficients.    
            /// </summary>
            /// <param name = "CoffP">Coefficients of (input/output) polynomial P</param>
            /// <param name = "DegreeP">Degree of input P</param> 
            /// <param name = "a">Zero of linear factor</param>
            [Description ("Update polynomial P in place as the product with a linear factor (x-a).        Return the result degree ignoring exact zeros in leading coefficients.    ")]
            public static int ProductWithLinearFactorInPlace ([Description ("Coefficients of (input/output) polynomial P")] double[] CoffP,
                        [Description ("Degree of input P")] int DegreeP,
                        [Description ("Zero of linear factor")] double a)
                {
                // CoffP needs room for DegreeP + 2 entries. The old leading coefficient moves up
                // to become the new leading term.
                if (DegreeP >= 0)
                  CoffP[DegreeP + 1] = CoffP[DegreeP];
                // The loop walks downward so CoffP[i - 1] is still the input value when it is
                // read. Going upward would read an already updated entry.
                for (int i = DegreeP; i > 0; i--)
                    {
                    CoffP[i] = CoffP[i - 1] - CoffP[i] * a;
                    }
                // The constant term has no lower term to shift in, so it is only scaled by -a.
                CoffP[0] *= -a;
                int DegreePQ = DegreeP + 1;
                while (DegreePQ >= 0 && CoffP[DegreePQ] == 0)
                    {
                    DegreePQ--;
                    if (DegreePQ < 0)
                        break;
                    }
                return DegreePQ;
                }
            /// <summary>
            /// Zero all coefficients in a polynomial.
            /// </summary>
            /// <param name = "Coff">Array to zero</param>
            [Description ("Zero all coefficients in a polynomial.")]
            public static void Zero ([Description ("Array to zero")] double[] Coff)
                {
                for (int i = 0; i < Coff.Length; i++)
                    Coff[i] = 0.0;
                }
            /// <summary>
            /// Copy specified number of coefficients from input to output.
            ///        Zero out higher degree coefficients in the output.
            ///        Returns Highest nonzero degree of output.
            /// </summary>
            /// <param name = "CoffIn">Input coefficients</param>
            /// <param name = "degreeIn">Input degree</param> 
            /// <param name = "CoffOut">Output coefficients</param>
            [Description ("Copy specified number of coefficients from input to output.        Zero out higher degree coefficients in the output.        Returns Highest nonzero degree of output.")]
            public static int Copy ([Description ("Input coefficients")] double[] CoffIn,
                        [Description ("Input degree")] int degreeIn,
                        [Description ("Output coefficients")] double[] CoffOut)
                {
                // CoffOut must hold at least degreeIn + 1 entries. Anything above degreeIn is
                // cleared so stale higher terms cannot survive.
                for (int i = 0; i <= degreeIn; i++)
                    CoffOut[i] = CoffIn[i];
                for (int i = (degreeIn + 1); i < CoffOut.Length; i++)
                    CoffOut[i] = 0.0;
                int j = degreeIn;
                while (j >= 0 && CoffOut[j] == 0)
                    {
                    j--;
                    if (j < 0)
                        break;
                    }
                return j;
                }
            }
        /// <summary>
        /// Familiar trig functions expressed in standard basis form.
        /// </summary>
        public struct Trig
            {
            /// <summary>Standard Basis coefficients for rational sine numerator.</summary>
            [Description ("Standard Basis coefficients for rational sine numerator.")]
            public static double[] S = new double[3] {0.0, 2.0, -2.0};
            /// <summary>Standard Basis coefficients for rational cosine numerator.</summary>
            [Description ("Standard Basis coefficients for rational cosine numerator.")]
            public static double[] C = new double[2] {1.0, -2.0};
            /// <summary>Standard Basis coefficients for rational denominator.</summary>
            [Description ("Standard Basis coefficients for rational denominator.")]
            public static double[] W = new double[3] {1.0, -2.0, 2.0};
            /// <summary>Standard Basis coefficients for cosine*weight numerator</summary>
            [Description ("Standard Basis coefficients for cosine*weight numerator")]
            public static double[] CW = new double[4] {1.0, -4.0, 6.0, -4.0};
            /// <summary>Standard Basis coefficients for sine*weight numerator</summary>
            [Description ("Standard Basis coefficients for sine*weight numerator")]
            public static double[] SW = new double[5] {0.0, 2.0, -6.0, 8.0, -4.0};
            /// <summary>Standard Basis coefficients for sine*cosine numerator</summary>
            [Description ("Standard Basis coefficients for sine*cosine numerator")]
            public static double[] SC = new double[4] {0.0, 2.0, -6.0, 4.0};
            /// <summary>Standard Basis coefficients for sine^2 numerator</summary>
            [Description ("Standard Basis coefficients for sine^2 numerator")]
            public static double[] SS = new double[5] {0.0, 0.0, 4.0, -8.0, 4.0};
            /// <summary>Standard Basis coefficients for cosine^2 numerator</summary>
            [Description ("Standard Basis coefficients for cosine^2 numerator")]
            public static double[] CC = new double[3] {1.0, -4.0, 4.0};
            /// <summary>Standard Basis coefficients for weight^2</summary>
            [Description ("Standard Basis coefficients for weight^2")]
            public static double[] WW = new double[5] {1.0, -4.0, 8.0, -8.0, 4.0};
            /// <summary>Standard Basis coefficients for (cos^2 - sine^2) numerator</summary>
            [Description ("Standard Basis coefficients for (cos^2 - sine^2) numerator")]
            public static double[] CCminusSS = new double[5] {1.0, -4.0, 0.0, 8.0, -4.0};

            /// <summary>
            /// Solve a standard basis polynomial.   Immediately use the roots as ordinates
            ///            in rational polynomials for sine and cosine, and convert to angle via arctan
            /// </summary>
            /// <param name = "Coff">Standard Basis Coefficients</param>
            /// <param name = "nominalDegree">Nominal degree</param>
            /// <param name = "ReferenceCoefficient">Callers estimate of a large coefficient (possibly larger than actual coefficients</param>
            /// <param name = "Angles">Solution angles.  Allocated by user</param>
            /// <param name = "NumRoots">Number of roots computed.</param>
            [Description ("Solve a standard basis polynomial.   Immediately use the roots as ordinates            in rational polynomials for sine and cosine, and convert to angle via arctan")]
            [return: MarshalAs (UnmanagedType.U1)]
            public static bool SolveAngles ([Description ("Standard Basis Coefficients")] double[] Coff,
                        [Description ("Nominal degree")] int nominalDegree,
                        [Description ("Callers estimate of a large coefficient (possibly larger than actual coefficients")] double ReferenceCoefficient,
                        [Description ("Solution angles.  Allocated by user")] Angle[] Angles,
                        [Description ("Number of roots computed.")] out int NumRoots)
                {
            
                // The tolerance scales with the largest magnitude among the caller's reference and
                // the coefficients. Leading terms are judged relative to the whole equation, not
                // to an absolute zero.
                double largestCoffMag = Math.Abs (ReferenceCoefficient);
                for (int i = 0; i <= nominalDegree; i++)
                    {
                    double mag = Math.Abs (Coff[i]);
                    if (mag > largestCoffMag)
                        largestCoffMag = mag;
                    }
        
                double tol = Geometry.SmallAngle * largestCoffMag;
        
                // At most nominalDegree roots can come back.
                double[] roots = new double [nominalDegree];
                int degree = nominalDegree;
                NumRoots = 0;
                // Leading coefficients that are negligible relative to tol are dropped. The loop
                // never lowers the degree below 0.
                while (degree > 0 && Math.Abs (Coff[degree]) <= tol)
                    {
                    degree--;
                    if (degree <= 0)
                        break;
                    }
                bool stat = true;
                if (degree == -1)
                    stat = false;
                else if (degree == 0)
                    stat = true;
                else if (degree == 1)
                    {
                    roots[0] = -Coff[0] / Coff[1];
                    NumRoots = 1;
                    }
                else if (degree == 2)
                    {
                    // Degrees 2 to 4 go to the closed-form solvers. Higher degrees report failure
                    // with no roots.
                    NumRoots = Roots.SolveQuadric (Coff, roots);
                    }
                else if (degree == 3)
                    {
                    NumRoots = Roots.SolveCubic (Coff, roots);
                    }
                else if (degree == 4)
                    {
                    NumRoots = Roots.SolveQuartic (Coff, roots);
                    }
                else
                    stat = false;
        
                for (int i = 0; i < NumRoots; i++)
                    {
                    // Each root t maps to the point (S(t), C(t)). Atan2 needs only the ratio, so
                    // the common denominator W is not evaluated.
                    double s = Polynomials.Power.Evaluate (S, roots[i]);
                    double c = Polynomials.Power.Evaluate (C, roots[i]);
                    Angles[i] = Angle.Atan2 (s, c);
                    }
                // A lost leading degree means a root moved off to infinity in t. As t grows, S
                // dominates and is negative, so that root's angle is -pi/2. Angles needs room for
                // NumRoots + 1 entries in this case.
                if (degree < nominalDegree)
                Angles[NumRoots++] = Angle.FromRadians (Math.PI / -2.0);
                return stat;
                }
            /// <summary>
            /// Compute intersections of unit circle with implicit conic section.
            /// </summary>
            /// <param name = "axx">xx coefficient</param>
            /// <param name = "axy">xy coefficient</param>
            /// <param name = "ayy">yy coefficient</param>
            /// <param name = "ax">x coefficient</param>
            /// <param name = "ay">y coefficient</param>
            /// <param name = "a1">constant coefficient</param>
            /// <param name = "Angles">Solution angles.  Caller allocates to size at least 4.</param>
            /// <param name = "NumAngle">Number of angles</param>
            [Description ("Compute intersections of unit circle with implicit conic section.")]
            [return: MarshalAs (UnmanagedType.U1)]
            public static bool SolveUnitCircleImplicitQuadricIntersection ([Description ("xx coefficient")] double axx,
                        [Description ("xy coefficient")] double axy,
                        [Description ("yy coefficient")] double ayy,
                        [Description ("x coefficient")] double ax,
                        [Description ("y coefficient")] double ay,
                        [Description ("constant coefficient")] double a1,
                        [Description ("Solution angles.  Caller allocates to size at least 4.")] Angle[] Angles,
                        [Description ("Number of angles")] out int NumAngle)
                {
                // The cos/sin terms of the conic are each written over the common denominator W^2.
                // Every numerator has degree at most 4, so the combined equation is a quartic in
                // t.
                double[] Coff = new double [5];
                double[] coffQuarticAsTrig = Coff;
                Polynomials.Power.Zero (coffQuarticAsTrig);
                // Accumulate adds into the existing entries, so the array must be zeroed first.
                // Every Trig array has at most 5 entries, so each one fits.
                Polynomials.Power.Accumulate (coffQuarticAsTrig, SS, ayy);
                Polynomials.Power.Accumulate (coffQuarticAsTrig, CC, axx);
                Polynomials.Power.Accumulate (coffQuarticAsTrig, SC, axy);
                Polynomials.Power.Accumulate (coffQuarticAsTrig, CW, ax);
                Polynomials.Power.Accumulate (coffQuarticAsTrig, SW, ay);
                Polynomials.Power.Accumulate (coffQuarticAsTrig, WW, a1);
                // The largest input magnitude is passed as the reference coefficient. A quartic
                // whose leading term cancels is then judged against the input scale, not against
                // its own small coefficients.
                double a = 0.0;
                Geometry.UpdateMaxAbs (ref a, axx);
                Geometry.UpdateMaxAbs (ref a, ayy);
                Geometry.UpdateMaxAbs (ref a, axy);
                Geometry.UpdateMaxAbs (ref a, ax);
                Geometry.UpdateMaxAbs (ref a, ay);
                Geometry.UpdateMaxAbs (ref a, a1);
                // With nominal degree 4, at most 3 finite roots plus the -pi/2 root, or 4 roots,
                // come back. The 4-entry Angles array is enough.
                return SolveAngles (coffQuarticAsTrig, 4, a, Angles, out NumAngle);
                }
            /// <summary>
            /// Intersect a parametric ellipse with a unit circle.
            /// </summary>
            /// <param name = "cx">Center x</param>
            /// <param name = "cy">Center u</param>
            /// <param name = "ux">0 Degree vector x</param>
            /// <param name = "uy">0 Degree vector y</param>
            /// <param name = "vx">90 Degree vector x</param>
            /// <param name = "vy">90 Degree vector y</param>
            /// <param name = "EllipseAngles">Solution angles on ellipse.  Allocated to size at least 4 by caller.</param>
            /// <param name = "CircleAngles">Solution angles on circle.  Allocated to size at least 4 by caller.</param>
            /// <param name = "NumAngle">Number of solution angles.</param>
            [Description ("Intersect a parametric ellipse with a unit circle.")]
            [return: MarshalAs (UnmanagedType.U1)]
            public static bool SolveUnitCircleEllipseIntersection ([Description ("Center x")] double cx,
                        [Description ("Center u")] double cy,
                        [Description ("0 Degree vector x")] double ux,
                        [Description ("0 Degree vector y")] double uy,
                        [Description ("90 Degree vector x")] double vx,
                        [Description ("90 Degree vector y")] double vy,
                        [Description ("Solution angles on ellipse.  Allocated to size at least 4 by caller.")] Angle[] EllipseAngles,
                        [Description ("Solution angles on circle.  Allocated to size at least 4 by caller.")] Angle[] CircleAngles,
                        [Description ("Number of solution angles.")] out int NumAngle)
                {
                double ss, cc;
                // The ellipse point is c + u cos + v sin. Setting its squared length to 1 gives
                // these conic coefficients in (cos, sin). The constant term subtracts the 1.
                bool stat = SolveUnitCircleImplicitQuadricIntersection (ux * ux + uy * uy, 2.0 * (ux * vx + uy * vy),
                            vx * vx + vy * vy, 2.0 * (cx * ux + cy * uy), 2.0 * (cx * vx + cy * vy), cx * cx + cy * cy - 1.0, EllipseAngles, out NumAngle);
                for (int i = 0; i < NumAngle; i++)
                    {
                    cc = EllipseAngles[i].Cos;
                    ss = EllipseAngles[i].Sin;
                    // The circle angle is the polar angle of the ellipse point found at each
                    // solution.
                    CircleAngles[i] = Angle.Atan2 (cc * uy + ss * vy + cy, cc * ux + ss * vx + cx);
                    }
                return stat;
                }
            }
        }
    }

namespace Bentley.Geometry
  {
  /// <summary>
  /// Summary description for DRange1d.
  /// </summary>
  [Serializable]
  public struct DRange1d
    {
    double m_low, m_high;
    /// <summary> A range that is recognizably empty.</summary>
    public static readonly DRange1d NullRange = new DRange1d();
    /// <summary>
    /// NullRange has low = double.MaxValue and high = double.MinValue, the most negative finite
    /// double. With low above high it is empty, and any Extend replaces both limits.
    /// </summary>
    static DRange1d ()
      {
      NullRange.m_low = double.MaxValue;
      NullRange.m_high = double.MinValue;
      }

    DRange1d (double low, double high)
      {
      m_low = low; m_high = high;

      }

    DRange1d (double value)
      {
      this.m_high = this.m_low = value;
      }


    /// <summary>
    /// Return the low end of the range
    /// </summary>
    public double Low { get { return m_low; } }

    /// <summary>
    /// Return the high end of the range
    /// </summary>
    public double High { get { return m_high; } }

    /// <summary>
    /// Compare with tight limits, for no intervals only
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool operator ==(DRange1d first, DRange1d second)
      {
      // All empty ranges compare equal whatever their stored limits are. Non-empty ranges need
      // exact equality of both ends.
      if (first.IsEmpty)
        return second.IsEmpty;
      return first.m_low == second.m_low && first.m_high == second.m_high;
      }

    /// <summary>
    /// Compare with tight limits, for no intervals only
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool operator !=(DRange1d first, DRange1d second)
      {
      return !(first == second);
      }

    /// <summary>
    /// Compare with tight limits, for no intervals only
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool Equals(DRange1d other)
      {
      return this == other;
      }


    /// <summary>
    /// Compare with tight limits, for no intervals only
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool Equals(DRange1d first, DRange1d second)
      {
      return first == second;
      }

    /// <summary>
    /// HashCode generation
    /// </summary>
    public override Int32 GetHashCode()
      {
      return this.m_high.GetHashCode() + this.m_low.GetHashCode();
      }

    /// <summary>
    /// Reinitialize as empty ranges.
    /// </summary>
    [Description("Reinitialize as empty ranges.")]
    public void InitNull()
      {
      this.m_low = Double.MaxValue;
      this.m_high = Double.MinValue;
      }
    /// <summary>
    /// Extend the range to include another range's limits.
    /// </summary>
    public void Extend(DRange1d other)
      {
      // An empty other range is ignored. Extending by its inverted limits would otherwise create a
      // spurious range.
      if (other.m_low <= other.m_high)
        {
        Extend(other.m_low);
        Extend(other.m_high);
        }
      }


    /// <summary>
    /// Extend the range to include an array of values.
    /// </summary>
    public void Extend(System.Collections.Generic.IList<Double> values)
      {
      foreach (double v in values)
        {
        this.Extend(v);
        }
      }

    /// <summary>
    /// Extend the range to include 3 values.
    /// </summary>
    public void Extend(double a, double b, double c)
      {
      Extend(a);
      Extend(b);
      Extend(c);
      }


    /// <summary>
    /// Extend the range to include 2 values.
    /// </summary>
    public void Extend(double a, double b)
      {
      Extend(a);
      Extend(b);
      }
    /// <summary>
    /// Extend the range to include an individual value.
    /// </summary>
    public void Extend(double a)
      {
      // An empty range is reset to the single value, not compared. Comparing would leave MaxValue
      // or MinValue in place.
      if (m_high < m_low)
        {
        m_low = a;
        m_high = a;
        return;
        }

      if (a < m_low)
        m_low = a;
      if (a > m_high)
        m_high = a;
      }

    /// <summary>
    /// Construct a range that encloses 3 values.
    /// </summary>
    public static DRange1d From(double a, double b, double c)
      {
      // Both limits are set to a first, so the range is no longer empty before the other values
      // are added.
      DRange1d result = DRange1d.NullRange;
      result.m_high = result.m_low = a;
      result.Extend(b);
      result.Extend(c);
      return result;
      }


    /// <summary>
    /// Construct a range that encloses 2 values.
    /// </summary>
    public static DRange1d From(double a, double b)
      {
      DRange1d result = DRange1d.NullRange;
      result.m_high = result.m_low = a;
      result.Extend(b);
      return result;
      }

    /// <summary>
    /// Construct a range containing only the one value.
    /// </summary>
    public static DRange1d From(double a)
      {
      DRange1d result = DRange1d.NullRange;
      result.m_high = result.m_low = a;
      return result;
      }



    /// <summary>
    /// Return true if the range is a "reserved" null range (say from DRange1d.NullRange)
    /// </summary>
    public bool IsExactNull
      {
      // This checks only the exact reserved limits. Other inverted ranges are empty but not exact
      // null.
      [return: MarshalAs(UnmanagedType.U1)]
      get { return m_low == Double.MaxValue && m_high == Double.MinValue; }
      }

    /// <summary>
    /// return true if the range has high and low confused.
    /// </summary>
    public bool IsEmpty
      {
      [return: MarshalAs(UnmanagedType.U1)]
      get { return m_low > m_high; }
      }

    /// <summary>
    /// return true if the range has high and low confused or equal.
    /// </summary>
    public bool IsEmptyOrSinglePoint
      {
      [return: MarshalAs(UnmanagedType.U1)]
      get { return m_low >= m_high; }
      }
    /// <summary>
    /// Return true if the two high and low values are equal.
    /// </summary>
    public bool IsSinglePoint
      {
      [return: MarshalAs(UnmanagedType.U1)]
      get { return m_low == m_high; }
      }


    /// <summary>
    /// return true if the range has high and low properly separated.
    /// </summary>
    public bool IsPositiveLength
      {
      [return: MarshalAs(UnmanagedType.U1)]
      get { return m_low < m_high; }
      }

    /// <summary>
    /// Return the length of the range, or 0 if the range is  null or single valued.
    /// </summary>
    public double Length
      {
      // Empty and single-point ranges both report 0, never a negative length.
      get { return m_high > m_low ? m_high - m_low : 0.0; }
      }

    /// <summary>
    /// Return true if the the test point coordinate is within the range limits, including exact equality to either endpoint.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool Contains(double a)
      {
      // Always false for an empty range, since no value can be both at least low and at most high
      // when low > high.
      return a >= m_low && a <= m_high;
      }

    /// <summary>
    /// Replace with range instersection
    /// </summary>
    public void IntersectInPlace(DRange1d other)
      {
      if (other.m_low > m_low)
        m_low = other.m_low;
      if (other.m_high < m_high)
        m_high = other.m_high;

      // When the intersection turns out inverted, it is normalized to the reserved null limits, so
      // IsExactNull holds afterwards.
      if (m_high < m_low)
        {
        m_low = Double.MaxValue;
        m_high = Double.MinValue;
        }
      }

    /// <summary>
    /// Return the union of the inputs.
    /// </summary>
    public static DRange1d FromUnion(DRange1d rangeA, DRange1d rangeB)
      {
      // If rangeA is empty, Extend(rangeB) replaces it outright, because Extend(double) resets an
      // empty range.
      DRange1d result = rangeA;
      if (!rangeB.IsEmpty)
        result.Extend(rangeB);
      return result;
      }

    /// <summary>
    /// Return the intersection of the inputs.
    /// </summary>
    public static DRange1d FromIntersection(DRange1d rangeA, DRange1d rangeB)
      {
      DRange1d result = rangeA;
      result.IntersectInPlace(rangeB);
      return result;
      }

    /// <summary>
    /// Return true if this interval is a subset of the second.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool IsSubsetOf(DRange1d other)
      {
      if (IsEmpty)
        return true;
      if (other.IsEmpty)
        return false;
      return m_low >= other.m_low && m_high <= other.m_high;
      }


    /// <summary>
    /// Return true if intersection of both ranges is a non-reserved (non-empty) range
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool HasNonemptyIntersectionWith(DRange1d other)
      {
      // Ranges that only touch at one endpoint count as intersecting here, but not in
      // HasPositiveLengthIntersectionWith.
      return !IsEmpty
        && !other.IsEmpty
        && m_low <= other.m_high
        && m_high >= other.m_low;
      }


    /// <summary>
    /// Return true if intersection of both ranges is a range of positive length
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool HasPositiveLengthIntersectionWith(DRange1d other)
      {
      return !IsEmpty
        && !other.IsEmpty
        && m_low < other.m_high
        && m_high > other.m_low;
      }

    /// <summary>
    /// Return the maximum of the two absolute values of range limits.  Return -infinity if range is null.
    /// </summary>
    public double MaxAbs()
      {
      // An empty range returns double.MinValue, the most negative finite double, so it loses any
      // Math.Max comparison.
      if (IsEmpty)
        return Double.MinValue;
      return Math.Max(Math.Abs(m_low), Math.Abs(m_high));
      }



    /// <summary>
    /// Return true if both ranges are empty, or if both have identical low and high values.
    /// Uses exact (==) comparison.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool IsEqualInterval(DRange1d other)
      {
      if (IsEmpty)
        return other.IsEmpty;
      return m_low == other.m_low && m_high == other.m_high;
      }

    /// <summary>
    /// Return true if both the low and high values are identical.
    /// Uses exact (==) comparison.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool IsEqualLowHigh(DRange1d other)
      {
      return m_low == other.m_low && m_high == other.m_high;
      }


    /// <summary>
    /// Shift nonempty range "up" by signed amount.  No-op for empty ranges.
    /// Use m_low and m_high members for more flexible range modifications.
    /// </summary>
    public void ExtendBySignedShift(double shift)
      {
      if (!IsEmpty)
        {
        m_high += shift;
        m_low += shift;
        }
      }


    /// <summary>
    /// Return the interpolation of fraction between nonempty range high and low.
    /// Return as the defaultReturnValue if range is empty.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool FractionToDouble(double fraction, ref double x, double defaultReturnX)
      {
      if (IsEmpty)
        {
        x = defaultReturnX;
        return false;
        }
      // Example: on [2, 6], fraction 0.25 gives 3. Fractions outside 0..1 extrapolate beyond the
      // ends.
      x = (this.m_high - this.m_low) * fraction + this.m_low;
      return true;
      }


    /// <summary>
    /// Compute the fractional coordinate of value x within the interval.
    /// Return default if range is empty or single value.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool DoubleToFraction (double x, double *fraction, double defaultReturnX)
      {
      // Single-point ranges are refused along with empty ones, because the division below would be
      // by zero.
      if (IsEmptyOrSinglePoint)
        {
        *fraction = defaultReturnX;
        return false;
        }
      *fraction = (x - this.m_low) / (this.m_high - this.m_low);
      return true;
      }


    /// <summary>
    /// Return an arbitrary tolerance based on the relative size of the range limits and the input tolerance parameters.
    /// </summary>
    /// <param name="absoluteTolerance">A possibly absolute tolerance value</param>
    /// <param name="localRelativeTolerance">A multiplier pplied to the length of a nonempty range.</param> 
    /// <param name="globalRelativeTolerance">A multiplier applied to the <see cref="MaxAbs()"/> size of a nonempty range.</param>
    public double GetTolerance(double absoluteTolerance, double localRelativeTolerance, double globalRelativeTolerance)
      {
      double a = absoluteTolerance;
      // An empty range has no size, so only the absolute part applies.
      if (IsEmpty)
        return absoluteTolerance;

      // Example: on [-10, 2] with absolute 1e-3, local 1e-6 and global 1e-8, this gives 12e-6 +
      // 1e-3 = 0.001012. Adding 10 * 1e-8 then gives 0.0010121.
      if (localRelativeTolerance > 0.0)
        a = Math.Abs(m_high - m_low) * localRelativeTolerance + absoluteTolerance;

      // Non-positive relative tolerances are skipped, so they never reduce the result.
      if (globalRelativeTolerance > 0.0)
        a = MaxAbs() * globalRelativeTolerance + a;

      return a;
      }


    }
  }

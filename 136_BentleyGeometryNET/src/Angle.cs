#region Using directives

using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

#endregion

namespace Bentley.GeometryNET
{
/// <summary>
/// This is an immutable-style value type that holds only radians. All conversions and
/// normalizations return new values, and nothing wraps automatically.
/// </summary>
[Serializable]
[NameValue ("GCScriptName", "DAngle")]
public struct Angle
    {
    double mRadians;

    [Description ("Conversion factor for degrees to radians.")]
    public static readonly double mDegreesToRadians =  Math.PI / 180.0;

    [Description ("Conversion factor for radians to degrees.")]
    public static readonly double mRadiansToDegrees = 180.0 / Math.PI;

    [Description ("Strongly typed Angle constant for PI radians")]
    public static readonly Angle PI = new Angle (Math.PI);

    [Description ("Strongly typed Angle constant for 2*PI radians")]
    public static readonly Angle TWOPI = new Angle (2.0 * Math.PI);

    [Description ("Strongly typed Angle constant for negative PI radians")]
    public static readonly Angle NEGATIVE_PI = new Angle (-Math.PI);

    [Description ("Strongly typed Angle constant for negative 2*PI radians")]
    public static readonly Angle NEGATIVE_TWOPI = new Angle (-2.0 * Math.PI);

    [Description ("Strongly typed Angle constant for 0")]
    public static readonly Angle Zero = new Angle (0.0);


    /// <summary>
    /// Hash function for the angle
    /// </summary>
    public override int GetHashCode () { return mRadians.GetHashCode (); }

    /// <summary>
    /// Product of Angle and double {LEFT to RIGHT} -- returns an angle
    /// </summary>
    /// <param name="factor">factor </param>
    /// <param name="right"> right operand </param>
    public static Angle operator *([Description ("factor")] double factor, [Description (" right operand")] Angle right)
        {
        Angle tVect;
        tVect.mRadians = right.mRadians * factor;
        return tVect;
        }

    /// <summary>
    /// Product of Angle and double {RIGHT to LEFT} -- returns an angle
    /// </summary>
    /// <param name="left"> left operand </param>
    /// <param name="factor">factor </param>
    public static Angle operator *([Description (" left operand")] Angle left, [Description ("factor")] double factor)
        {
        Angle tVect;
        tVect.mRadians = left.mRadians * factor;
        return tVect;
        }

    /// <summary>
    /// Form the product of an angle and an (unstructured) double {LEFT to RIGHT}  
    /// </summary>
    /// <param name="factor"> factor</param>
    /// <param name="right">right operand</param>
    public static Angle Multiply([Description ("factor")] double factor, [Description (" right operand")] Angle right)
        {
        Angle tVect;
        tVect.mRadians = right.mRadians * factor;
        return tVect;
        }

    /// <summary>
    /// Form the product of an angle and an (unstructured) double {RIGHT to LEFT}  
    /// </summary>
    /// <param name="left">left operand</param>
    /// <param name="factor">factor</param>
    public static Angle Multiply([Description (" left operand")] Angle left, [Description ("factor")] double factor)
        {
        Angle tVect;
        tVect.mRadians = left.mRadians * factor;
        return tVect;
        }

    /// <summary>
    /// Sum of two Angles.
    /// </summary>
    /// <param name="left">left operand </param>
    /// <param name="right"> right operand </param>
    public static Angle operator +([Description (" left operand")] Angle left, [Description (" right operand")] Angle right)
        {
        Angle tVect;
        tVect.mRadians = left.mRadians + right.mRadians;
        return tVect;
        }

    /// <summary>
    /// Sum of origin Angle and termA*scaleA 
    /// </summary>
    /// <param name="origin">base </param>
    /// <param name="termA"> first term </param>
    /// <param name="scaleA">scaleA</param>
    public static Angle Add([Description (" base")] Angle origin, [Description (" first term")] Angle termA,
                            [Description ("scaleA")] double scaleA)
        {
        Angle tVect;
        tVect.mRadians = termA.mRadians * scaleA + origin.mRadians;
        return tVect;
        }

    /// <summary>
    /// Sum of two Angles.
    /// </summary>
    /// <param name="left">left operand </param>
    /// <param name="right"> right operand </param>
    public static Angle Add([Description (" left operand")] Angle left, [Description (" right operand")] Angle right)
        {
        Angle tVect;
        tVect.mRadians = left.mRadians + right.mRadians;
        return tVect;
        }

    /// <summary>
    /// unary minus -- return treatment of Angle as an 1d vector.
    /// </summary>
    /// <param name="term">term</param>
    public static Angle operator - ([Description ("term")] Angle term)
        {
        Angle tVect;
        tVect.mRadians = -term.mRadians;
        return tVect;
        }


    /// <summary>
    /// Difference of two Angles. (Treat as 1d vectors).
    /// </summary>
    /// <param name="left">left operand </param>
    /// <param name="right"> right operand </param>
    public static Angle operator -([Description (" left operand")] Angle left, [Description (" right operand")] Angle right)
        {
        Angle tVect;
        tVect.mRadians = left.mRadians - right.mRadians;
        return tVect;
        }

    /// <summary>
    /// Difference of two Angles. (Treat as 1d vectors).
    /// </summary>
    /// <param name="left">left operand </param>
    /// <param name="right"> right operand </param>
    public static Angle Subtract([Description (" left operand")] Angle left, [Description (" right operand")] Angle right)
        {
        Angle tVect;
        tVect.mRadians = left.mRadians - right.mRadians;
        return tVect;
        }


    /// <summary>
    /// Negate all absolute values  
    /// </summary>
    /// <param name="term">term</param>
    public static Angle Negate([Description ("term")] Angle term)
        {
        Angle tVect;
        tVect.mRadians = -term.mRadians;
        return tVect;
        }

    /// <summary>
    /// Interpolate between two Angles - interpolation preceeds from LEFT to RIGHT.
    /// </summary>
    /// <param name="left">left operand </param>
    /// <param name="fraction">fraction </param>
    /// <param name="right"> right operand </param>
    public static Angle Interpolate([Description (" left operand")] Angle left, [Description ("fraction")] double fraction, [Description (" right operand")] Angle right)
        {
        // Compute left + fraction * (right - left)
        double ax = left.mRadians;
        Angle tVect;
        // This is the same as left + fraction * (right - left). Fraction 0 gives left and 1 gives
        // right, and values outside [0, 1] extrapolate. No wrapping is applied, so interpolating
        // from 0.1 to 6.2 goes the long way round.
        tVect.mRadians = (right.mRadians - ax) * fraction + ax;
        return tVect;
        }

    /// <summary>
    /// equality operator -- return true if all absolute values are equal
    /// </summary>
    /// <param name="left">Angle left of equality </param>
    /// <param name="right">Angle right of equality </param>
    [return: MarshalAs (UnmanagedType.U1)]
    public static bool operator ==([Description ("Angle left of equality")] Angle left, [Description ("Angle right of equality")] Angle right)
        {
        // Comparison is exact, with no tolerance, and 2PI is not equal to 0. NaN is never equal to
        // itself here.
        return left.mRadians == right.mRadians;
        }

    /// <summary>
    /// inequality operator  -- return true if any absolute values differ
    /// </summary>
    /// <param name="left">Angle left of inequality </param>
    /// <param name="right">Angle right of inequality </param>
    [return: MarshalAs (UnmanagedType.U1)]
    public static bool operator !=([Description ("Angle left of inequality")] Angle left, [Description ("Angle right of inequality")] Angle right)
        {
        return !(left == right);
        }

    /// <summary>
    /// Return true if two Angles are isSame.
    /// </summary>
    /// <param name="left">Angle left of equality </param>
    /// <param name="right">Angle right of equality </param>
    [return: MarshalAs (UnmanagedType.U1)]
    public static bool Equals([Description ("Angle left of equality")] Angle left, [Description ("Angle right of equality")] Angle right)
        {
        return left.mRadians == right.mRadians;
        }


    /// <summary>
    /// Return true if this Angle is isSame as other.
    /// </summary>
    /// <param name="other">Angle right of equality </param>
    [return: MarshalAs (UnmanagedType.U1)]
    public bool Equals([Description ("Angle right of equality")] Angle other)
        {
        Angle that = other;
        Angle thes = this;
        return thes.mRadians == that.mRadians;
        }

    /// <summary>
    /// Max absolute difference abcolute value of an Angle
    /// </summary>
    public double MaxAbs()
        {
        double maxAbs = 0.0;
        double Abs;
        Abs = Math.Abs(mRadians);
        // Any value other than a positive absolute value, such as NaN or zero, leaves the 0.0
        // default in place.
        if (Abs > 0.0) maxAbs = Abs;
        return maxAbs;
        }

    /// <summary>
    /// Max absolute difference of two Angles.
    /// </summary>
    /// <param name="right">second operand </param>
    public double MaxAbsDiff([Description ("second operand")] Angle right)
        {
        double maxDiff = 0.0;
        double diff;
        diff = Math.Abs(this.mRadians - right.mRadians);
        // A NaN difference fails the test and reports 0.0.
        if (diff > 0.0) maxDiff = diff;
        return maxDiff;
        }

    /// <summary>
    /// Constructor to initialize Angle in RADIANS
    /// </summary>
    private Angle (double radians)
        {
        this.mRadians = radians;
        }

    /// <summary>
    /// Convert untyped degrees to untyped radians
    /// </summary>
    /// <param name="degrees">Untyped degrees </param>
    [Description ("Convert untyped radians to untyped degrees")]
    public static double DegreesToRadians ([Description ("Untyped degrees")] double degrees)
        {
        return mDegreesToRadians * degrees;
        }

    /// <summary>
    /// Convert untyped radians to untyped degrees
    /// </summary>
    /// <param name="radians">Untyped radians </param>
    [Description ("Convert untyped radians to untyped degrees")]
    public static double RadiansToDegrees ([Description ("Untyped radians")] double radians)
        {
        return mRadiansToDegrees * radians;
        }


    /// <summary>
    /// Evaluate arctan2, given numerator y and denominator x.  
    /// </summary>
    /// <param name="y">Numerator for arctan </param>
    /// <param name="x">Denominator for arctan</param>
    [Description ("Evaluate 2 argument arctan and return as strongly typed Angle.")]
    public static Angle Atan2 ([Description ("Numerator for arctan")] double y, [Description ("Denominator for arctan")] double x)
        {
        Angle result;
        result.mRadians = System.Math.Atan2(y, x);
        return result;
        }

    /// <summary>
    /// Evaluate arccos, returning an Angle.
    /// </summary>
    /// <param name="x">Cosine to invert </param>
    [Description ("Evaluate arccosine and return as strongly typed Angle.")]
    public static Angle Acos([Description ("Cosine to invert")] double x)
        {
        Angle result;
        result.mRadians = System.Math.Acos (x);
        return result;
        }


    /// <summary>
    /// Evaluate arcsine, returning an Angle.
    /// </summary>
    /// <param name="x">Sine to invert </param>
    [Description ("Evaluate arcsine and return as strongly typed Angle.")]
    public static Angle Asin([Description ("Sine to invert")] double x)
        {
        Angle result;
        result.mRadians = System.Math.Asin(x);
        return result;
        }


    /// <summary>
    /// Evaluate arctangent, returning an Angle.
    /// </summary>
    /// <param name="x">Tangent to invert </param>
    [Description ("Evaluate arctan and return as strongly typed Angle.")]
    public static Angle Atan([Description ("Tangent to invert")] double x)
        {
        Angle result;
        result.mRadians = System.Math.Atan(x);
        return result;
        }



    /// <summary>
    /// Promote untyped degrees to strongly typed Angle
    /// </summary>
   /// <param name="degrees">degrees to promote to strongly typed Angle </param>
    [Description ("Convert untyped degrees to typed Angle")]
    public static Angle FromDegrees ([Description ("degrees to promote to strongly typed Angle")] double degrees)
        {
        Angle result;
        double radians = mDegreesToRadians * degrees;
        result.mRadians = radians;
        return result;
        }

    /// <summary>
    /// Promote untyped radians to strongly typed Angle
    /// </summary>
   /// <param name="radians">radians to promote to strongly typed Angle </param>
    [Description ("Convert untyped radians to typed Angle")]
    public static Angle FromRadians ([Description ("radians to promote to strongly typed Angle")] double radians)
        {
        Angle result;
        result.mRadians = radians;
        return result;
        }

    /// <summary>
    /// Return an angle adjusted into the range -PI to +PI    
    /// </summary>
   /// <param name="radians">Angle to normalize</param>
   [Description ("Return an angle adjusted into the range -PI to +PI")]
    public static double NormalizeRadiansAroundZero ([Description ("Angle to normalize")] double radians)
        {
        // Values at or above PI are shifted down by PI, normalized into [0, 2PI), then shifted
        // back, giving [-PI, PI). For example 4.0 rad gives 4.0 - 2PI = -2.2832. PI itself maps to
        // -PI.
        if (radians >= Angle.PI.mRadians)
            {
            return NormalizeRadiansToPositive (radians - Angle.PI.mRadians) - Angle.PI.mRadians;
            }
        else if (radians < Angle.NEGATIVE_PI.mRadians)
            {
            // Values below -PI are mirrored and normalized in the same way. A nonzero remainder is
            // measured back from +PI. A zero remainder (an exact odd multiple of -PI) yields -PI,
            // so the range stays [-PI, PI).
            double positive = NormalizeRadiansToPositive (-radians - Angle.PI.mRadians);
            if (positive > 0.0)
                return Angle.PI.mRadians - positive;
            else
                return Angle.NEGATIVE_PI.mRadians - positive;
            }
        else
            return radians;
        }

    /// <summary>
    /// Return radians adjusted into the range 0 to 2PI
    /// </summary>
    /// <param name="radians">Angle to normalize</param>
    [Description ("Return radians adjusted into the range 0 to 2PI")]
    public static double NormalizeRadiansToPositive ([Description ("Angle to normalize")] double radians)
        {
        // Negative input is mirrored: the positive image is normalized, then subtracted from 2PI
        // so the result stays in [0, 2PI). A result of exactly 0 is returned as is, so that whole
        // negative turns map to 0 rather than to 2PI.
        if (radians < 0.0)
            {
            double positive = NormalizeRadiansToPositive (-radians);
            if (positive > 0.0)
                return Angle.TWOPI.mRadians - positive;
            else
                return positive;
            }
        else if (radians < Angle.TWOPI.mRadians)
            {
            return radians;
            }
        // radians is at least 2PI
        int round = (int) (radians * 0.15915494309189535);
        return radians - ((int) round) * Angle.TWOPI.mRadians;
        }

    /// <summary>
    /// Return an angle adjusted into the range 0 to 2PI
    /// </summary>
    [Description ("Return an angle adjusted into the range 0 to 2PI")]
    public Angle NormalizeToPositive()
        {
        Angle copy;
        copy.mRadians = NormalizeRadiansToPositive (mRadians);
        return copy;
        }

    /// <summary>
    /// Return an angle adjusted into the range -PI to +PI    
    /// </summary>
    [Description ("Return an angle adjusted into the range -PI to +PI")]
    public Angle NormalizeAroundZero()
        {
        Angle copy;
        copy.mRadians = NormalizeRadiansAroundZero (mRadians);
        return copy;
        }

    /// <summary>
    /// return the fractional position of ang.D0 within a sweep.
    /// </summary>
    /// <param name="theta">Angle to fractionalize</param>
    /// <param name="mStartAngle">Start angle</param>
    /// <param name="mSweepAngle">Sweep angle</param>
    [Description ("Return the fractional position of ang angle within a sweep.")]
    public static double AngleToFractionInSweep ([Description ("Angle to fractionalize")] Angle theta,
                                                 [Description ("Start angle")] Angle mStartAngle,
                                                 [Description ("Sweep angle")] Angle mSweepAngle
                                                     )
        {
        double r;
        // If theta lies directly within the sweep, the raw fraction is already in [0, 1] and is
        // returned unchanged. A zero sweep makes SafeDivide fall back to 0.0, and that value
        // passes this test.
        Geometry.SafeDivide (out r, theta.mRadians - mStartAngle.mRadians, mSweepAngle.mRadians, 0.0 );
        if (r >= 0.0 && r <= 1.0)
            return r;

        // So theta is possibly in the "outside" of the sweep.
        double halfSweep = 0.5 * mSweepAngle.mRadians;
        double dtheta = NormalizeRadiansAroundZero (theta.mRadians - (halfSweep + mStartAngle.mRadians));
        double s;
        Geometry.SafeDivide (out s, dtheta, mSweepAngle.mRadians, 0.0 );
        return s + 0.5;
        }


    /// <summary>
    /// Return true if a sweep from startAngle with angluar width sweepAngle contains the instance angle.
    /// </summary>
    /// <param name="startAngle">Start angle</param>
    /// <param name="sweepAngle">Sweep angle</param>
    [Description ("Test if the instance angle is within a sweep")]
    [return: MarshalAs (UnmanagedType.U1)]
    public bool InSweep ([Description ("Start angle")] Angle startAngle, [Description ("Sweep angle")] Angle sweepAngle)
        {
        double sweep = sweepAngle.mRadians;
        double delta = this.mRadians - startAngle.mRadians;
        // A negative sweep is flipped together with the offset so that the tests below only need
        // to handle a forward sweep.
        if (sweep < 0.0)
            {
            delta = -delta;
            sweep = -sweep;
            }

        double smallAngle = Geometry.SmallAngle;
        // This first test catches the case with no wrap needed, with a SmallAngle tolerance at
        // both ends.
        if (delta >= -smallAngle && delta <= sweep + smallAngle)
            return true;

        // After wrapping into [0, 2PI), an offset just under 2PI counts as a hit at the start of
        // the sweep, within tolerance.
        delta = NormalizeRadiansToPositive (delta);
        if (delta <= sweep + smallAngle)
            return true;
        if (delta >= Angle.TWOPI.mRadians - smallAngle)
            return true;

        return false;
        }


    /// <summary>
    /// Evaluate cosine and sine of the angle which is at a (double) fraction on an angular sweep
    /// </summary>
    /// <param name="start">Start angle</param>
    /// <param name="sweep">Sweep angle</param>
    /// <param name="fraction">Position where cosine and sine are to be evaluated</param>
    /// <param name="cosine">Computed cosine</param>
    /// <param name="sine">Computed sine</param>
    [Description ("Return cosine and sine of the angle at fractional position on an angular sweep.")]
    public static void SweepFractionToTrigFuncs (
                                        [Description ("Start of swept angle")] Angle start,
                                        [Description ("Sweep angle")] Angle sweep,
                                        [Description ("Fractional position")] double fraction,
                                        [Description ("Computed cosine")] out double cosine,
                                        [Description ("Computed sine")] out double sine
                                        )
        {
        // The sweep is linear in fraction, so fraction 0 gives start and 1 gives start plus sweep.
        // There is no normalization, because cos and sin are periodic anyway.
        double theta = sweep.mRadians * fraction + start.mRadians;
        cosine = Math.Cos (theta);
        sine = Math.Sin (theta);
        return;
        }

    /// <summary>
    /// return the angle that is the complement of "this" taken in the reverse direction.
    /// </summary>
    [Description ("Return the angle which completes the full circle with opposite sweep direction")]
    public Angle ReverseComplement()
        {
        double theta = this.mRadians;
        // A positive angle steps back one full turn and any other angle steps forward. The result
        // covers the same direction but sweeps the other way. For example, PI/2 gives -3PI/2. Zero
        // gives 2PI.
        return new Angle (theta > 0.0 ? theta - Angle.TWOPI.mRadians : theta + Angle.TWOPI.mRadians);
        }

    /// <summary>
    /// return the angle that is the complement of "this" taken in the forward direction.
    /// </summary>
    [Description ("Return the angle which completes the full circle with same sweep direction")]
    public Angle ForwardComplement()
        {
        double theta = this.mRadians;
        // The result is the remainder of the circle, keeping the sign of the sweep direction. For
        // example, PI/2 gives 3PI/2 and -PI/2 gives -3PI/2. Zero gives -2PI.
        return new Angle (theta > 0.0 ? Angle.TWOPI.mRadians - theta : -Angle.TWOPI.mRadians - theta);
        }


    /// <summary>
    /// Angle in degrees.
    /// </summary>
    [Description ("Angle in Degrees.")]
    public double Degrees
        {
        get
            {
            double theta = this.mRadians;
            return mRadiansToDegrees * theta;
            }

        set
            {
            this.mRadians = mDegreesToRadians * value;
            }
        }

    /// <summary>
    /// Angle in radians.
    /// </summary>
    [Description ("Angle in Radians.")]
    public double Radians
        {
        get
            {
            return mRadians;
            }

        set
            {
            this.mRadians = value;
            }
        }

    /// <summary>
    /// Sine of the angle.
    /// </summary>
    [Description ("Sine of the angle.")]
    public double Sin
        {
        get
            {
            return Math.Sin (this.mRadians);
            }
        }


    /// <summary>
    /// Cosine of the angle.
    /// </summary>
    [Description ("Cosine of the angle.")]
    public double Cos
        {
        get
            {
            return Math.Cos (this.mRadians);
            }
        }

    /// <summary>
    /// Tangent of the angle.
    /// </summary>
    [Description ("Tangent of the angle.")]
    public double Tan
        {
        get
            {
            return Math.Tan ( this.mRadians );
            }
        }

    /// <summary>
    /// Test of the angle is a small angle and should be treated as zero
    /// </summary>
    [Description ("Test if the angle is near zero.  This uses only the absolute value of the angle -- angles near 2PI are NOT normalized back to zero.")]
    public bool IsNearZero
        {
        [return: MarshalAs (UnmanagedType.U1)]
        get
            {
            // Only the raw magnitude is checked, so an angle of 2PI - tiny is not treated as near
            // zero.
            return Math.Abs (this.mRadians) <= Geometry.SmallAngle;
            }
        }

    /// <summary>
    /// Test if two angles are equal within Geometry.SmallAngle, without reducing either by 2PI.
    /// </summary>
    [return: MarshalAs (UnmanagedType.U1)]
    public static bool AlmostEqualNoPeriodShift (Angle a, Angle b)
        {
        return Math.Abs (a.mRadians - b.mRadians) <= Geometry.SmallAngle;
        }

    /// <summary>
    /// Test if the angle is near to 2PI (either sign, or more than a full turn).
    /// </summary>
    [Description ("Test if the angle is near to 2PI.")]
    public bool IsFullCircle
        {
        [return: MarshalAs (UnmanagedType.U1)]
        get
            {
            return Math.Abs (this.mRadians) >= TWOPI.mRadians - Geometry.SmallAngle;
            }
        }


    /// <summary>
    /// Format an Angle as string.
    /// </summary>
    public override String ToString()
        {
        double theta = this.mRadians;
        return String.Format ("<Angle radians=\"{0}\" degrees=\"{1}\"/>",
                      mRadians.ToString (), (mRadiansToDegrees * theta).ToString ());
        }

    /// <summary>
    /// return the cosine and sine of the angle whose cosine and sine (of the double angle) are given.
    /// </summary>
     /// <param name="cosineA">Computed half angle cosine.</param>
     /// <param name="sineA">Computed half angle sine</param>
     /// <param name="cosine2A">original cosine</param>
     /// <param name="sine2A">original sine</param>
     [Description ("Given trig functions (cosine and sine) of some (double) angle 2A, find trig functions  for the angle A.   Inputs are NOT assumed to be a unit vector; they are always normalized internally.")]
    public static void HalfAngleFunctions (
                [Description ("Computed half angle cosine.")] out double cosineA,
                [Description ("Computed half angle cosine")] out double sineA,
                [Description ("original cosine")] double cosine2A,
                [Description ("original sine")] double sine2A
             )
        {
        // The input pair is scaled to unit length first, so any nonzero multiple of (cos 2A, sin
        // 2A) gives the same result. A zero vector has no direction, so A = 0 is returned.
        double r = Math.Sqrt (cosine2A * cosine2A + sine2A * sine2A);
        if (r == 0.0)
            {
            cosineA = 1.0;
            sineA = 0.0;
            }
        else
            {
            double e = 1.0 / r; // scale factor .. do to multiplications instead of 2 divisions.
            double cos2A = e * cosine2A;
            double sin2A = e * sine2A;
            // The branch is chosen so that the square root is always taken of the larger quantity,
            // which is at least 0.5. This keeps the divisor away from zero and keeps precision.
            // With cos2A >= 0, cosA >= sqrt(0.5) and A lies in [-PI/4, PI/4]. For example, (0, 1)
            // gives cosA = sinA = 0.7071.
            if (cos2A >= 0)
                {
                double cosA = Math.Sqrt (0.5 * (cos2A + 1.0));
                cosineA = cosA;
                sineA = sin2A / (2.0 * cosA);
                }
            else
                {
                // The sign of sine follows sin2A, so A lies in (-PI/2, PI/2]. For example, (-1, 0)
                // takes the negative root, giving sineA = -1 and cosineA = 0, so A = -PI/2.
                if (sin2A > 0.0)
                    sineA = Math.Sqrt (0.5 * (1.0 - cos2A));
                else
                    sineA = -Math.Sqrt (0.5 * (1.0 - cos2A));

                // The sine here has magnitude at least sqrt(0.5), so the division cannot blow up.
                cosineA = sin2A / (2.0 * sineA);
                }

            }
        }
    }
}

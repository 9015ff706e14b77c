namespace Bentley.Geometry
{
using System;
using System.ComponentModel;



/// <summary>
/// Strongly typed radian angle.  This is simply a struct so .NET code generation tools
/// directly map it to native code without storage overhead or method invocation.
/// </summary>
[Serializable]
[NameValue ("GCScriptName", "DAngle")]
public struct Angle
    {
    private double mRadians;

    /// <summary>
    /// Conversion factor for degrees to radians.
    /// </summary>
    [Description ("Conversion factor for degrees to radians.")]
    public static double mDegreesToRadians = 0.01745329251994329500;
    /// <summary>
    /// Conversion factor for radians to degrees.
    /// </summary>
    [Description ("Conversion factor for radians to degrees.")]
    public static double mRadiansToDegrees = 57.29577951308232000000;

    /// <summary>
    /// Strongly typed Angle constant for PI radians
    /// </summary>
    [Description ("Strongly typed Angle constant for PI radians")]
    public static Angle PI = new Angle (Math.PI);
    /// <summary>
    /// Strongly typed Angle constant for 2*PI radians
    /// </summary>
    [Description ("Strongly typed Angle constant for 2*PI radians")]
    public static Angle TWOPI = new Angle (Math.PI + Math.PI);
    /// <summary>
    /// Strongly typed Angle constant for negative PI radians
    /// </summary>
    [Description ("Strongly typed Angle constant for negative PI radians")]
    public static Angle NEGATIVE_PI = new Angle (-Math.PI);
    /// <summary>
    /// Strongly typed Angle constant for negative 2*PI radians
    /// </summary>
    [Description ("Strongly typed Angle constant for negative 2*PI radians")]
    public static Angle NEGATIVE_TWOPI = new Angle (-Math.PI - Math.PI);
    /// <summary>
    /// Strongly typed Angle constant for 0 
    /// </summary>
    [Description ("Strongly typed Angle constant for 0")]
    public static Angle Zero = new Angle (0.0);

    /// <summary>
    /// Private so that callers must say whether a number is degrees or radians through FromDegrees
    /// or FromRadians.
    /// </summary>
    private Angle (double radians)
        {
        mRadians = radians;
        }


    /// <summary>
    /// Convert untyped radians to untyped degrees
    /// </summary>
    /// <param name="degrees">Untyped degrees</param>
    /// <returns>Untyped radians</returns> 
    [Description ("Convert untyped radians to untyped degrees")]
    public static double DegreesToRadians ([Description ("Untyped degrees")]double degrees)
        {
        return Angle.mDegreesToRadians * degrees;
        }

    /// <summary>
    /// Convert untyped radians to untyped degrees
    /// </summary>
    /// <param name="Radians">Untyped radians</param>
    /// <returns>Untyped degrees</returns> 
    [Description ("Convert untyped radians to untyped degrees")]
    public static double RadiansToDegrees ([Description ("Untyped radians")]double Radians)
        {
        return Angle.mRadiansToDegrees * Radians;
        }

    /// <summary>
    /// Evaluate 2 argument arctan and return as strongly typed Angle.
    /// </summary>
    /// <param name="y">Numerator for arctan</param>
    /// <param name="x">Denominator for arctan</param>
    /// <returns>Angle</returns>
    [Description ("Evaluate 2 argument arctan and return as strongly typed Angle.")]
    public static Angle Atan2 ([Description ("Numerator for arctan")]double y, [Description ("Denominator for arctan")]double x)
        {
        Angle result;
        result.mRadians = Math.Atan2 (y, x);
        return result;
        }

    /// <summary>
    /// Evaluate arccosine and return as strongly typed Angle.
    /// </summary>
    /// <param name="x">Cosine to invert</param>
    /// <returns>Angle</returns>
    [Description ("Evaluate arccosine and return as strongly typed Angle.")]
    public static Angle Acos ([Description ("Cosine to invert")]double x)
        {
        Angle result;
        result.mRadians = Math.Acos (x);
        return result;
        }

    /// <summary>
    /// Evaluate arcsine and return as strongly typed Angle.
    /// </summary>
    /// <param name="x">Sine to invert</param>
    /// <returns>Angle</returns>
    [Description ("Evaluate arcsine and return as strongly typed Angle.")]
    public static Angle Asin ([Description ("Sine to invert")]double x)
        {
        Angle result;
        result.mRadians = Math.Asin (x);
        return result;
        }

    /// <summary>
    /// Evaluate arctan and return as strongly typed Angle.
    /// </summary>
    /// <param name="x">Tangent to invert</param>
    /// <returns>Angle</returns>
    [Description ("Evaluate arctan and return as strongly typed Angle.")]
    public static Angle Atan ([Description ("Tangent to invert")]double x)
        {
        Angle result;
        result.mRadians = Math.Atan (x);
        return result;
        }

    /// <summary>
    /// Convert untyped degrees to typed Angle
    /// </summary>
    /// <param name="degrees"></param>
    /// <returns>strongly typed Angle</returns>
    [Description ("Convert untyped degrees to typed Angle")]
    public static Angle FromDegrees ([Description ("degrees to promote to strongly typed Angle")] double degrees)
        {
        Angle result;
        double radians = Angle.mDegreesToRadians * degrees;
        result.mRadians = radians;
        return result;
        }

    /// <summary>
    /// Convert untyped radians to typed Angle 
    /// </summary>
    /// <param name="radians"></param>
    /// <returns>strongly typed Angle</returns>
    [Description ("Convert untyped radians to typed Angle")]
    public static Angle FromRadians ([Description ("radians to promote to strongly typed Angle")] double radians)
        {
        Angle result;
        result.mRadians = radians;
        return result;
        }

    /// <summary>
    /// Return the sum of two angles.
    /// </summary>
    /// <param name="angleA">First angle</param>
    /// <param name="angleB">Second angle</param>
    /// <returns>Angle</returns>
    [Description ("Return the sum of two angles.")]
    public static Angle FromSumOf ([Description ("First angle")] Angle angleA, [Description ("Second angle")] Angle angleB)
        {
        Angle result;
        result.mRadians = angleA.mRadians + angleB.mRadians;
        return result;
        }

    /// <summary>
    /// Add a start angle and fraction of sweep
    /// </summary>
    /// <param name="start">Start angle</param>
    /// <param name="sweep">Sweep angle</param>
    /// <param name="fraction">Fraction to be applied to sweep.</param>
    /// <returns>Angle</returns>
    [Description ("Add a start angle and fraction of sweep")]
    public static Angle FromSumOf ([Description ("Start angle")] Angle start, [Description ("Sweep angle")] Angle sweep, [Description ("Fraction to be applied to sweep.")]double fraction)
        {
        Angle result;
        result.mRadians = sweep.mRadians * fraction + start.mRadians;
        return result;
        }

    /// <summary>
    /// Return an angle adjusted into the range -PI to +PI 
    /// </summary>
    /// <param name="radians">Angle to normalize</param>
    /// <returns>Adjusted angle</returns>
    [Description ("Return an angle adjusted into the range -PI to +PI")]
    public static double NormalizeRadiansAroundZero ([Description ("Angle to normalize")]double radians)
        {
        // Shifts by PI, wraps into [0, 2PI), and shifts back. For 4 radians: 4 - PI wraps to about
        // 0.858, minus PI gives about -2.283.
        if (radians >= Math.PI)
            {
            return Angle.NormalizeRadiansToPositive (radians - Math.PI) - Math.PI;
            }
        else if (radians < -Math.PI)
            {
            // Mirrors the input to the positive side so it can be wrapped, then maps the result
            // back. A wrapped value of zero yields -PI, so an input of -3PI returns -PI.
            double perhaps = Angle.NormalizeRadiansToPositive (-radians - Math.PI);
            if (perhaps > 0.0)
                return Math.PI - perhaps;
            return -Math.PI - perhaps;
            }
        return radians;
        }

    /// <summary>
    /// Return radians adjusted into the range 0 to 2PI
    /// </summary>
    /// <param name="radians">Angle to normalize</param>
    /// <returns>Adjusted angle</returns>
    [Description ("Return radians adjusted into the range 0 to 2PI")]
    public static double NormalizeRadiansToPositive ([Description ("Angle to normalize")]double radians)
        {
        // Negative input is wrapped by its absolute value and then reflected. Exact multiples of
        // 2PI give 0, not 2PI.
        if (radians < 0.0)
            {
            double perhaps = Angle.NormalizeRadiansToPositive (-radians);
            if (perhaps > 0.0)
                return Math.PI * 2.0 - perhaps;
            return perhaps;
            }
        else if (radians < Math.PI * 2.0)
            {
            return radians;
            }
        // Removes whole turns by truncating the turn count. For 7 radians, 7/(2PI) truncates to 1,
        // leaving about 0.717. Rounding can leave the result a hair outside [0, 2PI) near a
        // multiple of 2PI.
        return radians - (int)(radians * (0.5 / Math.PI)) * (Math.PI * 2.0);
        }

    /// <summary>
    /// Return an angle adjusted into the range 0 to 2PI
    /// </summary>
    /// <returns>Angle</returns>
    [Description ("Return an angle adjusted into the range 0 to 2PI")]
    public Angle NormalizeToPositive ()
        {
        Angle result;
        result.mRadians = Angle.NormalizeRadiansToPositive (mRadians);
        return result;
        }

    /// <summary>
    /// Return an angle adjusted into the range -PI to +PI 
    /// </summary>
    /// <returns>Angle</returns>
    [Description ("Return an angle adjusted into the range -PI to +PI")]
    public Angle NormalizeAroundZero ()
        {
        Angle result;
        result.mRadians = Angle.NormalizeRadiansAroundZero (mRadians);
        return result;
        }

    /// <summary>
    /// Return the fractional position of ang angle within a sweep.
    /// </summary>
    /// <param name="theta">Angle to fractionalize</param>
    /// <param name="mStartAngle">Start angle</param>
    /// <param name="mSweepAngle">Sweep angle</param>
    /// <returns>Angle</returns>
    [Description ("Return the fractional position of ang angle within a sweep.")]
    public static double AngleToFractionInSweep ([Description ("Angle to fractionalize")]Angle theta,
        [Description ("Start angle")] Angle mStartAngle, [Description ("Sweep angle")] Angle mSweepAngle)
        {
        // A zero sweep gives 0 from SafeDivide, which counts as in range and returns 0.
        double trialU;
        double trialU2;
        Geometry.SafeDivide (out trialU, theta.mRadians - mStartAngle.mRadians, mSweepAngle.mRadians, 0.0);
        // A direct fraction in [0, 1] is taken as is, without any periodic adjustment.
        if (trialU >= 0.0 && trialU <= 1.0)
            return trialU;

        // Otherwise the angle is measured from the sweep midpoint and wrapped to (-PI, PI], so the
        // result is the nearest periodic equivalent. With start 0 and sweep PI/2, theta 2PI gives
        // about 0.5 + 4.71/1.571, wait it wraps to -PI/4, giving fraction 0.
        double zero2ThetaAngle = Angle.NormalizeRadiansAroundZero(theta.mRadians - (mSweepAngle.mRadians * 0.5 + mStartAngle.mRadians));
        
        Geometry.SafeDivide (out trialU2, zero2ThetaAngle, mSweepAngle.mRadians, 0.0);
        return trialU2 + 0.5;
        }

    /// <summary>
    /// Test if the instance angle is within a sweep
    /// </summary>
    /// <param name="StartAngle">Start angle</param>
    /// <param name="SweepAngle">Sweep angle</param>
    /// <returns>true if the instance angle is within a sweep.</returns>
    [Description ("Test if the instance angle is within a sweep")]
    public bool InSweep ([Description ("Start angle")] Angle StartAngle, [Description ("Sweep angle")] Angle SweepAngle)
        {
        // A negative sweep is handled by flipping both the offset and the sweep, so only the
        // positive case is tested below.
        double sweep = SweepAngle.mRadians;
        double a = this.mRadians - StartAngle.mRadians;
        if (sweep < 0)
            {
            a = -a;
            sweep = -sweep;
            }
        double e = Geometry.SmallAngle;
        // The fast path accepts the raw offset within a tolerance of SmallAngle at both ends
        // before any wrapping.
        if (a >= -e && a <= e + sweep)
            {
            return true;
            }
        a = Angle.NormalizeRadiansToPositive (a);
        if (a <= e + sweep)
            {
            return true;
            }

        // A wrapped offset just below 2PI lies within tolerance of the start, so it also counts as
        // inside.
        return a >= Math.PI * 2.0 - e;
        }

    /// <summary>
    /// Return cosine and sine of the angle at fractional position on an angular sweep.
    /// </summary>
    /// <param name="start">Start of swept angle</param>
    /// <param name="sweep">Sweep angle</param>
    /// <param name="fraction">Fractional position</param>
    /// <param name="cosine">Computed cosine</param>
    /// <param name="sine">Computed sine</param>
    [Description ("Return cosine and sine of the angle at fractional position on an angular sweep.")]
    public static void SweepFractionToTrigFuncs ([Description ("Start of swept angle")] Angle start, [Description ("Sweep angle")] Angle sweep,
        [Description ("Fractional position")] double fraction, [Description ("Computed cosine")] out double cosine, [Description ("Computed sine")] out double sine)
        {
        Angle theta = FromSumOf (start, sweep, fraction);
        cosine = theta.Cos;
        sine = theta.Sin;
        }

    /// <summary>
    /// Return the negative of the instance angle.
    /// </summary>
    /// <returns>Negative of the instance angle.</returns>
    [Description ("Return the negative of the instance angle.")]
    public Angle Negation ()
        {
        Angle result;
        result.mRadians = -this.mRadians;
        return result;
        }

    /// <summary>
    /// Negate the instance in place.
    /// </summary>
    [Description ("Negate the instance in place.")]
    public void NegateInPlace ()
        {
        this.mRadians = -this.mRadians;
        }
    /// <summary>
    /// Return the angle which completes the full circle with opposite sweep direction
    /// </summary>
    /// <returns></returns>
    [Description ("Return the angle which completes the full circle with opposite sweep direction")]
    public Angle ReverseComplement ()
        {
        double radians;
        // Zero is treated as non-positive, so a zero angle gives +2PI. For PI/2 the result is
        // -3PI/2.
        if (this.mRadians > 0.0)
            radians = this.mRadians - Math.PI * 2.0;
        else
            radians = this.mRadians + Math.PI * 2.0;

        return Angle.FromRadians (radians);
        }

    /// <summary>
    /// Return the angle which completes the full circle with same sweep direction
    /// </summary>
    /// <returns></returns>
    [Description ("Return the angle which completes the full circle with same sweep direction")]
    public Angle ForwardComplement ()
        {
        double radians;
        // For PI/2 the result is 3PI/2. Zero gives -2PI. The result has the sign the sweep would
        // have going the other way round.
        if (this.mRadians > 0.0)
            radians = Math.PI * 2.0 - this.mRadians;
        else
            radians = -Math.PI * 2.0 - this.mRadians;

        return Angle.FromRadians (radians);
        }
    #region Property Accessors

    /// <summary>
    /// Angle in Degrees.
    /// </summary>
    [Description ("Angle in Degrees.")]
    public double Degrees
        {
        get
            {
            double theta = this.mRadians;
            return Angle.mRadiansToDegrees * theta;
            }

        [param: Description ("Angle in degrees")]
        set
            {
            double theta = Angle.mDegreesToRadians * value;
            this.mRadians = theta;
            }
        }

    /// <summary>
    ///   Angle in Radians.
    /// </summary>
    [Description ("Angle in Radians.")]
    public double Radians
        {
        get
            {
            return this.mRadians;
            }

        [param: Description ("Angle in radians")]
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
            return Math.Tan (this.mRadians);
            }
        }

    /// <summary>
    /// Test if the angle is near zero.  
    /// This uses only the absolute value of the angle -- 
    /// angles near 2PI are NOT normalized back to zero.
    /// </summary>
    [Description ("Test if the angle is near zero.  This uses only the absolute value of the angle -- angles near 2PI are NOT normalized back to zero.")]
    public bool IsNearZero
        {
        get
            {
            // SmallAngle is an absolute tolerance in radians.
            return Math.Abs (mRadians) <= Geometry.SmallAngle;
            }
        }

    /// <summary>
    /// Test if the angle is near to 2PI.
    /// </summary>
    [Description ("Test if the angle is near to 2PI.")]
    public bool IsFullCircle
        {
        get
            {
            // Compares magnitude only, so both +2PI and -2PI count, and so does anything larger
            // than a full turn.
            return Math.Abs (mRadians) >= (Angle.TWOPI.mRadians - Geometry.SmallAngle);
            }
        }

    /// <summary>
    /// Add two Angle values, operating on the raw values without typechecking or conversion.
    /// </summary>
    /// <param name="angleA"></param>
    /// <param name="angleB"></param>
    /// <returns></returns>
    public static Angle operator + (Angle angleA, Angle angleB)
        {
        Angle result;
        result.mRadians = angleA.mRadians + angleB.mRadians;
        return result;
        }

    /// <summary>
    /// Negate an Angle.  Raw negation is used.  No typechecking or conversion is performed.
    /// </summary>
    /// <param name="angle"></param>
    /// <returns></returns>
    public static Angle operator - (Angle angle)
        {
        Angle result;
        result.mRadians = -angle.mRadians;
        return result;
        }

    /// <summary>
    /// Subtract two Angle values, operating on the raw values without typechecking or conversion.
    /// </summary>
    /// <param name="angleA"></param>
    /// <param name="angleB"></param>
    /// <returns></returns>
    public static Angle operator - (Angle angleA, Angle angleB)
        {
        Angle result;
        result.mRadians = angleA.mRadians - angleB.mRadians;
        return result;
        }

    /// <summary>
    /// Multiply an Angle by a scalar factor, operating on the raw values without typechecking or conversion.
    /// </summary>
    /// <param name="angle"></param>
    /// <param name="scale"></param>
    /// <returns></returns>
    public static Angle operator * (Angle angle, double scale)
        {
        Angle result;
        result.mRadians = angle.mRadians * scale;
        return result;
        }

    /// <summary>
    /// Multiply an Angle by a scalar factor, operating on the raw values without typechecking or conversion.
    /// </summary>
    /// <param name="scale"></param>
    /// <param name="angle"></param>
    /// <returns></returns>
    public static Angle operator * (double scale, Angle angle)
        {
        Angle result;
        result.mRadians = angle.mRadians * scale;
        return result;
        }

        #endregion

    /// <summary>
    /// Return the sum of two angles.
    /// </summary>
    /// <param name="angleA">First angle</param>
    /// <param name="angleB">Second angle</param>
    /// <returns>Angle</returns>
    [Description ("Return the sum of two angles.")]
    public static Angle FromInterpolate ([Description ("First angle")] Angle angleA, [Description ("Fractional position")] double fraction, [Description ("Second angle")] Angle angleB)
            {
            Angle result;
            // Linear interpolation of the raw radian values with no wrapping. A fraction of 0
            // gives angleA, and a fraction of 1 gives angleB.
            result.mRadians = angleA.mRadians * (1.0 - fraction) + angleB.mRadians * fraction;
            return result;
            }

    /// <summary>
    /// Return the product of an angle and a double..
    /// </summary>
    /// <param name="angleA">First angle</param>
    /// <param name="angleB">Second angle</param>
    /// <returns>Angle</returns>
    [Description ("Return the product of an angle and a double..")]
    public static Angle FromProductOf ([Description ("Angle to scale")] Angle angle, [Description ("Scale factor")] double factor)
        {
        Angle result;
        result.mRadians = angle.mRadians * factor;
        return result;
        }

    /// <summary>
    /// Return the difference, angleA - angleB.
    /// </summary>
    /// <param name="angleA">First angle</param>
    /// <param name="angleB">angle to subtract</param>
    /// <returns>Angle</returns>
    [Description ("Return the difference, angleA - angleB.")]
    public static Angle FromDifferenceOf ([Description ("First angle")] Angle angleA, [Description ("angle to subtract")] Angle angleB)
        {
        Angle result;
        result.mRadians = angleA.mRadians - angleB.mRadians;
        return result;
        }
    /// <summary>
    /// Return a string with a formatted view of the double value.
    /// </summary>
    /// <returns></returns>
    public override string ToString ()
        {
        return string.Format (
            "<Angle radians=\"{0}\" degrees=\"{1}\"/>",
            this.mRadians.ToString (),
            (Angle.mRadiansToDegrees * this.mRadians).ToString ()
            );
        }
    #region HQuadraticRoots
    static Angle ()
        {
        }
    #region HQuadraticRoots

    /// <summary>
    /// Returns the half angle on the side chosen by the branch, so this is one of the two valid
    /// half angles.
    /// </summary>
    [Description ("Given trig functions (cosine and sine) of some (double) angle 2A, find trig functions  for the angle A.   Inputs are NOT assumed to be a unit vector; they are always normalized internally.")]
    public static void HalfAngleFunctions
        (
        [Description ("Computed half angle cosine.")] out double CosA,
        [Description ("Computed half angle sine.")] out double SinA,
        [Description ("Input (scaled) cosine.")] double Cos2A,
        [Description ("Input (scaled) sine.")] double Sin2A
        )
        {
        double CosA2;
        double sin2;
        double kappa;

        // The inputs are scaled to unit length first. With a zero vector no angle is defined, so
        // the half angle is reported as zero (cosine 1, sine 0).
        double mag = Math.Sqrt (Cos2A * Cos2A + Sin2A * Sin2A);
        if (mag == 0.0)
            {
            CosA = 1.0;
            SinA = 0.0;
            }
        else
            {
            kappa = 1.0 / mag;
            CosA2 = kappa * Cos2A;
            sin2 = kappa * Sin2A;

            // The sign of the double-angle cosine picks which half-angle function comes from a
            // square root. That value is at least sqrt(0.5), so dividing by it to get the other
            // function never divides by a value near zero. The result keeps the half-angle cosine
            // non-negative when the double-angle cosine is non-negative.
            if (CosA2 >= 0.0)
                {
                CosA = Math.Sqrt (0.5 * (CosA2 + 1.0));
                SinA = 0.5 * sin2 / CosA;
                }
            else
                {
                // When sin2 is exactly zero (angle 2A = PI), the sine is taken negative, giving A
                // = -PI/2.
                if (sin2 > 0.0)
                    SinA = Math.Sqrt (0.5 * (1.0 - CosA2));
                else
                    SinA = -Math.Sqrt (0.5 * (1.0 - CosA2));
                CosA = 0.5 * sin2 / SinA;
                }
            }
        }

    #endregion //HQuadraticRoots

    #endregion
    }

}

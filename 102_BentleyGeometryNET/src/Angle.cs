using System;

namespace Bentley.GeometryNET
    {
    /* All angles are defined as changes from from a start direction.
       Start direction for a circular arc is the direction from circle center to arc start.
       Angles are positive in the counterclockwise direction.

       The nature of this is that angles do not need to be normalized to
       the range -PI to PI or 0 to 2PI.  (Who cares if your bearing is 440 degrees?)

       For cases where normalized angles are useful, methods to normalize are
       included.

       To convert an angle from one range to the other, simply add +-2PI as needed.
    */
    /// <summary>
    ///  Lightweight strongly typed radian measure for a rotation.  Explicit methods
    ///   support functions like `Sin,Cos`, normalization etc.
    /// </summary>
    [Serializable]
    [NameValue("GCScriptName", "DAngle")]
    public partial struct Angle
        {
        // smallAngle is not a property of the class -- it should not change (think of large quantities of "intersection" angles)
        // and adding field would push object size over 8 bytes.
        double mRadians;
        /// <summary>Internal constructor -- expose the "radians" code somewhere else so we can change it later.
        /// <param name="radians">Angle in radians.</param>
        /// </summary>
        private Angle (double radians) {mRadians = radians;}

        /// <summary>  Convert untyped degrees to radians</summary>
        /// <param name="degrees">Untyped degrees</param>
        /// <returns>Untyped radians</returns>
        public static double DegreesToRadians (double degrees) {return mDegreesToRadians * degrees; }
    
        /// <summary>  Convert untyped radians to degrees</summary>
        /// <param name="radians">Untyped radians</param>
        /// <returns>Untyped degrees</returns>
        public static double RadiansToDegrees (double radians) { return mRadiansToDegrees * radians; }

        /// <summary>Conversion factor for degrees to radians.</summary>
        public static readonly double mDegreesToRadians = 0.017453292519943295;
        /// <summary>Conversion factor for radians to degrees.</summary>
        public static readonly double mRadiansToDegrees = 57.29577951308232;

        /// <summary>Strongly typed Angle constant for PI radians</summary>
        public static readonly Angle PI = new Angle (Math.PI);

        /// <summary>Strongly typed Angle constant for 2*PI radians</summary>
        public static readonly Angle TWOPI = new Angle (Math.PI * 2.0);

        /// <summary>Strongly typed Angle constant for negative PI radians</summary>
        public static readonly Angle NEGATIVE_PI = new Angle (-Math.PI);

        /// <summary>Strongly typed Angle constant for negative 2*PI radians</summary>
        public static readonly Angle NEGATIVE_TWOPI = new Angle (Math.PI * -2.0);

        /// <summary>Strongly typed Angle constant for 0</summary>
        public static readonly Angle Zero = new Angle (0.0);


        /// <summary>Promote untyped degrees to typed Angle</summary>
        /// <param name="degrees">degrees to promote to strongly typed Angle</param>
        /// <returns>Strongly typed Angle</returns>
        public static Angle FromDegrees (double degrees)
            {
            Angle radians;
            // Example: 180 degrees gives Math.PI within rounding.
            double a = mDegreesToRadians * degrees;
            radians.mRadians = a;
            return radians;
            }

        /// <summary>Promote untyped radians to typed Angle</summary>
        /// <param name="radians">radians to promote to strongly typed Angle</param>
        /// <returns>Strongly typed Angle</returns>
        public static Angle FromRadians (double radians)
            {
            Angle result;
            result.mRadians = radians;
            return result;
            }


        /// <summary>
        /// Return angle adjusted into the range -PI to +PI.
        /// </summary>
        /// <param name="radians">Angle to normalize</param>
        /// <returns></returns>
        public static double NormalizeRadiansAroundZero (double radians)
            {
            const double Pi = Math.PI;

            // PI itself takes this branch and maps to -PI. Example: 3PI/2 gives
            // NormalizeRadiansToPositive(PI/2) - PI = -PI/2.
            if (radians >= Pi)
                {
                radians = NormalizeRadiansToPositive (radians - Pi) - Pi;
                }
            else if (radians < -Pi)
                {
                // The input is mirrored so that the positive-range normalizer does the reduction.
                // Example: -3PI/2 gives a mirrored value of PI/2, and the result is PI - PI/2 =
                // PI/2.
                double positiveEquivalent = NormalizeRadiansToPositive (-radians - Pi);
                // If the mirrored value reduces to exactly 0 (for example -3PI), the result is -PI
                // rather than +PI. This keeps both branches producing values in [-PI, PI).
                if (positiveEquivalent > 0.0)
                    radians = Pi - positiveEquivalent;
                else
                    radians = - Pi - positiveEquivalent;
                }
            return radians;
            }

        /// <summary>
        /// Return angle adjusted into the range 0 to 2PI.
        /// </summary>
        /// <param name="radians">Angle to normalize</param>
        /// <returns></returns>        
        public static double NormalizeRadiansToPositive (double radians)
            {
            const double Pi = Math.PI;
            const double TwoPi = 2.0 * Pi;
            if (radians < 0.0)
                {
                // Negative input is reduced as its mirror image and then reflected back. Example:
                // -1.0 becomes 2PI - 1.0 = 5.2832.
                double positiveEquivalent = NormalizeRadiansToPositive (-radians);
                // An exact multiple of 2PI reduces to 0, and it must stay 0 rather than become
                // 2PI, so the result never reaches 2PI.
                if (positiveEquivalent > 0.0)
                    return TwoPi - positiveEquivalent;
                else
                    return positiveEquivalent;
                }
            // Values already in [0, 2PI) are returned unchanged, so the common case skips the
            // division.
            if (radians < TwoPi)
                return radians;

            // Whole turns are truncated toward zero, which is correct here because radians is
            // known to be at least 2PI. Example: 7.0 radians gives 1 turn and 7.0 - 6.2832 =
            // 0.7168.
            double reducedTurns = (int) (radians * (1.0 / TwoPi));
            return radians - reducedTurns * TwoPi;
            }
        /// <summary>
        /// Return an angle adjusted into the range 0 to 2PI.
        /// </summary>
        /// <returns></returns>
        public Angle NormalizeToPositive ()
            {
            Angle result;
            result.mRadians = NormalizeRadiansToPositive (mRadians);
            return result;
            }

        /// <summary>
        /// Return an angle adjusted into the range -PI to +PI.
        /// </summary>
        /// <returns></returns>
        public Angle NormalizeAroundZero ()
            {
            Angle result;
            result.mRadians = NormalizeRadiansAroundZero (mRadians);
            return result;
            }


        /// <summary>
        /// Return an angle multiplied by a factor.
        /// </summary>
        public static Angle operator * (double factor, Angle right)
            {
            Angle result;
            result.mRadians = right.mRadians * factor;
            return result;
            }
        /// <summary>
        /// Return an angle multiplied by a factor.
        /// </summary>
        public static Angle operator * (Angle left, double factor)
            {
            Angle result;
            result.mRadians = left.mRadians * factor;
            return result;
            }
    
        /// <summary>
        /// Return an angle multiplied by a factor.
        /// </summary>
        public static Angle Multiply (double factor, Angle right)
            {
            Angle result;
            result.mRadians = right.mRadians * factor;
            return result;
            }
        /// <summary>
        /// Return an angle multiplied by a factor.
        /// </summary>
        public static Angle Multiply (Angle left, double factor)
            {
            Angle result;
            result.mRadians = left.mRadians * factor;
            return result;
            }

        /// <summary>
        /// Return the angle which completes the full circle with opposite sweep direction.
        /// </summary>
        /// <returns></returns>
        public Angle ReverseComplement ()
            {
            double r;
            // The result has the opposite sign, so start plus result reaches the same end
            // direction going the other way. Example: 90 degrees gives -270 degrees. Zero is
            // treated as non-positive and gives +2PI.
            if (mRadians > 0.0)
                r = mRadians - 2.0 * Math.PI;
            else
                r = mRadians + 2.0 * Math.PI;
            Angle reverse;
            reverse.mRadians = r;
            return reverse;
            }

        /// <summary>
        /// Return the angle which completes the full circle with same sweep direction.
        /// </summary>
        /// <returns></returns>
        public Angle ForwardComplement ()
            {
            double r;
            // The result keeps the sign of the input, and together the two cover a full turn.
            // Example: 90 degrees gives 270 degrees. Zero gives -2PI.
            if (mRadians > 0.0)
                r = 2.0 * Math.PI - mRadians;
            else
                r = -2.0 * Math.PI - mRadians;
            Angle forward;
            forward.mRadians = r;
            return forward;
            }

        /// <summary>Angle in Degrees.</summary>
        /// <value>Angle in degrees</value>
        public double Degrees { get { double r = mRadians; return mRadiansToDegrees * r; } set { double a = mDegreesToRadians * value; mRadians = a; } }
    
        /// <summary>Angle in Radians.</summary>
        /// <value>Angle in radians</value>
        public double Radians { get { return mRadians; } set { mRadians = value; } }
        /// <summary>Sine of the angle.</summary>
        public double Sin { get {return Math.Sin (mRadians);} }
        /// <summary>Cosine of the angle.</summary>
        public double Cos { get {return Math.Cos (mRadians);} }
        /// <summary>Tangent of the angle.</summary>
        public double Tan { get {return Math.Tan (mRadians);} }

        /// <summary>Test if the angle is near zero.  This uses only the absolute value of the angle -- angles near 2PI are NOT normalized back to zero.</summary>
        public bool IsNearZero
            {
            // The bool is marshalled as a single byte for unmanaged callers. The same applies to
            // the other U1 attributes.
            [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
            get
                {
                // Example: 2PI - 1e-12 is not near zero here, because the angle is not wrapped.
                return Math.Abs (mRadians) <= Geometry.SmallAngle;
                }
            }


        /// <summary>
        /// Return the fractional position of an angle within a sweep.
        /// </summary>
        public static double AngleToFractionInSweep (Angle theta, Angle mStartAngle, Angle mSweepAngle)
            {
            double f;
            Geometry.SafeDivide (out f, theta.mRadians - mStartAngle.mRadians, mSweepAngle.mRadians, 0.0);
            // A fraction already within [0, 1] is returned directly. Angles past the ends are
            // measured from the sweep midpoint instead, so points behind the sweep split evenly
            // between the low and high sides.
            if (f >= 0.0 && f <= 1.0)
                return f;
            // theta is not near the sweep -- return a fraction outside (-inf, 0) U (1, +inf)
            // This middle point outside the sweep is half way around the circle from the middle 
            //   of the sweep....
            double relativeAngle = NormalizeRadiansAroundZero (theta.mRadians - 
                    (0.5 * mSweepAngle.mRadians + mStartAngle.mRadians));
            double fExterior;
            Geometry.SafeDivide (out fExterior, relativeAngle, mSweepAngle.mRadians, 0.0);
            return fExterior + 0.5;
            }

        /// <summary>
        /// Test if an angle is within a sweep.
        /// </summary>
        /// <param name="startAngle"></param>
        /// <param name="sweepAngle"></param>
        /// <returns></returns>
        [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool InSweep (Angle startAngle, Angle sweepAngle)
            {
            double sweep = sweepAngle.mRadians;
            // Double precision shows up a bit in round-trip conversions ...       
            double relativeAngle = mRadians - startAngle.mRadians;
            // A negative sweep is flipped together with the relative angle, so the tests below
            // only need to handle a counterclockwise sweep starting at 0.
            if (sweep < 0.0)
                {
                relativeAngle = -relativeAngle;
                sweep = -sweep;
                }
            double tolerance = Geometry.SmallAngle;
            // The first test works on the raw difference, so no wrap is applied when the angle
            // already lies within the sweep plus or minus the tolerance.
            if (relativeAngle >= - tolerance && relativeAngle <= tolerance + sweep)
                return true;
            // Wrapping catches angles that differ from the sweep by whole turns. Example: start
            // 350 degrees, sweep 20 degrees and angle 5 degrees give a raw difference of -345
            // degrees, which normalizes to 15 degrees and is inside.
            relativeAngle = NormalizeRadiansToPositive (relativeAngle);
            if (relativeAngle <= tolerance + sweep)
                return true;
            // A value just below a full turn counts as touching the start of the sweep.
            if (relativeAngle >= 2.0 * Math.PI - tolerance)
                return true;
            return false;
            }

        /// <summary>
        /// Return cosine and sine of an angle at a fractional position in a sweep.
        /// </summary>
        /// <param name="start">Start angle of the sweep.</param>
        /// <param name="sweep">sweep angle</param>
        /// <param name="fraction">fractional position of the angle</param>
        /// <param name="cosine">computed cosine of thee angle.</param>
        /// <param name="sine">computed sine of thee angle.</param>
        public static void SweepFractionToTrigFuncs (Angle start, Angle sweep, double fraction,
                out double cosine, out double sine)
            {
            // The fraction is not clamped. A fraction of 0 gives the start and 1 gives the end,
            // and values outside [0, 1] extrapolate along the sweep.
            double fullAngle = sweep.mRadians * fraction + start.mRadians;
            cosine = Math.Cos (fullAngle);
            sine = Math.Sin (fullAngle);
            }

        #region Public ToString
       
        /// <summary>
        /// Tostring override for responding to output window
        /// </summary>
        /// <returns></returns>

        public override string ToString ()
            {
            double radians = mRadians;
            // Numbers are formatted with the current culture, so the decimal separator can vary
            // between machines.
            return String.Format ("<Angle radians=\"{0}\" degrees=\"{1}\"/>",
                    mRadians.ToString (),
                    (mRadiansToDegrees * radians).ToString ());
            }

        #endregion

        /// <summary> Test for equality of two angles.  (Currently strict equality)</summary>
        /// <param name="left">Left operand</param>
        /// <param name="right">Right operand</param>
        /// <returns>true if the angles are strict-equal</returns> 
        [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
        public static bool operator == (Angle left, Angle right) { return Equals (left, right); }

        /// <summary> Test for inequality of two angles.  (Currently strict inequality)</summary>
        /// <param name="left">Left operand</param>
        /// <param name="right">Right operand</param>
        /// <returns>true if the angles are strict-unequal</returns> 
        [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
        public static bool operator != (Angle left, Angle right) { return !Equals (left, right); }

        /// <summary> Test for equality of two angles.  (Currently strict equality)</summary>
        /// <param name="left">Left operand</param>
        /// <param name="right">Right operand</param>
        /// <returns>true if the angles are strict-equal</returns> 
        [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
        public static bool Equals (Angle left, Angle right)
            {
            // This is exact comparison with no tolerance, so 0 and 2PI are unequal and NaN never
            // equals itself.
            return left.mRadians == right.mRadians
                ? true
                : false;
            }
        
        /// <summary> Test for equality of two angles.  (Currently strict equality)</summary>
        /// <param name="other">Other angle</param>
        /// <returns>true if the angles are strict-equal</returns> 
        [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool Equals (Angle other) { return Angle.Equals (this, other); }

        /// <summary>
        /// Sum of angles.
        /// </summary>
        /// <param name="left">Left operand</param>
        /// <param name="right">Right operand</param>
        public static Angle operator + (Angle left, Angle right) { Angle result; result.mRadians = left.mRadians + right.mRadians; return result; }

        /// <summary>
        /// Sum of angles.
        /// </summary>
        /// <param name="left">Left operand</param>
        /// <param name="right">Right operand</param>
        public static Angle Add (Angle left, Angle right) { Angle result; result.mRadians = left.mRadians + right.mRadians; return result; }

        /// <summary>
        /// Return start + scale * termA.
        /// </summary>
        /// <param name="origin">Base angle.</param>
        /// <param name="termA"> angle</param>
        /// <param name="scaleA">coefficient</param>
        public static Angle Add (Angle origin, Angle termA, double scaleA)
            {
            Angle result;
            // Example: origin 1.0, termA 0.5 and scaleA 2 give 2.0 radians.
            result.mRadians = termA.mRadians * scaleA + origin.mRadians;
            return result;
            }

        /// <summary>
        /// Unary negate an angle.
        /// </summary>
        public static Angle operator - (Angle term) { Angle result; result.mRadians = - term.mRadians; return result; }

        /// <summary>
        /// Difference of angles.
        /// </summary>
        /// <param name="left">Left operand</param>
        /// <param name="right">Right operand</param>
        public static Angle operator - (Angle left, Angle right) { Angle result; result.mRadians = left.mRadians - right.mRadians; return result; }

        /// <summary>
        /// Difference of angles.
        /// </summary>
        /// <param name="left">Left operand</param>
        /// <param name="right">Right operand</param>
        public static Angle Subtract (Angle left, Angle right) { Angle result; result.mRadians = left.mRadians - right.mRadians; return result; }

        /// <summary>
        /// Negative of given angle.
        /// </summary>
        /// <param name="term">Operand</param>
        public static Angle Negate (Angle term) { Angle result; result.mRadians = - term.mRadians; return result; }

        /// <summary>
        /// Interpolate between arguments.
        /// </summary>
        /// <param name="left">Left operand</param>
        /// <param name="fraction">interpolation factor</param>
        /// <param name="right">Right operand</param>
        public static Angle Interpolate (Angle left, double fraction, Angle right)
            {
            Angle result;
            // This is plain linear interpolation with no wrap. Interpolating from 350 degrees to
            // 10 degrees passes through 180 degrees, not through 0.
            result.mRadians = (right.mRadians - left.mRadians) * fraction + left.mRadians;
            return result;
            }
    
        #region Utilities
        /// <summary>
        /// Maximum absolute value of components.
        /// </summary>
        public double MaxAbs ()
            {
            double value = 0.0;
            // There is only one component, so this is just the absolute value in radians.
            double a = Math.Abs (mRadians); if (a > value) value = a;
            return value;
            }
    
        /// <summary>
        /// Maximum absolute difference between components.
        /// </summary>
        public double MaxAbsDiff (Angle right)
            {
            double value = 0.0;
            // The difference is raw, so 0 and 2PI differ by 2PI here.
            double a = Math.Abs (mRadians - right.mRadians); if (a > value) value = a;
            return value;
            }
        

        #endregion

        /// <summary>
        /// Returns the hash code for this angle
        /// </summary>
        /// <returns>Hash code for this angle</returns>
        public override int GetHashCode ()
            {
            // The hash comes from the same double that Equals compares, so equal angles hash
            // alike.
            return mRadians.GetHashCode ();
            }

        /// <summary>
        /// test that both trig functions are reasonably near zero.
        /// </summary> 
        public bool IsNearWrappedToZero
            {
            [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
            get
                {

                // The angle is compared against +PI and -PI with period shifts of both signs, so
                // that angles wrapped either way are matched.
                if (IsAlmostEqualAllowPeriodShift (Angle.PI,-2.0) || IsAlmostEqualAllowPeriodShift (Angle.PI,2.0)
                    || IsAlmostEqualAllowPeriodShift (NEGATIVE_PI,2.0) || IsAlmostEqualAllowPeriodShift (NEGATIVE_PI,-2.0))
                    return true;
                else
                return false;
                }
            } 

        /// <summary>
        /// This function takes in any angle and rotates it into range -180 degress to 180 degrees of the unit circle.
        /// </summary>
        /// <returns>The angle type whose value lies in the range -PI to PI</returns>
        public Angle AngleWrappedInUnitCircle ()
            {
            Angle normalizedAngle;
            normalizedAngle.mRadians = this.Radians;

            // Each pass removes one turn, so the loop count grows with the magnitude of the angle.
            // After both loops the value lies strictly between -2PI and 2PI.
            while (normalizedAngle.Radians >= 2.0 * Math.PI)
                    normalizedAngle.mRadians = normalizedAngle.mRadians - 2.0 * Math.PI;
            while (normalizedAngle.Radians <= -2.0 * Math.PI)
                normalizedAngle.mRadians = normalizedAngle.mRadians + 2.0 * Math.PI;

            // Values above PI are folded down and values below -PI are folded up, so -PI is left as is. The result range is [-PI,
            // PI], with both ends possible.
            if (normalizedAngle.Radians > Math.PI)
                    normalizedAngle.mRadians = normalizedAngle.mRadians - 2.0 * Math.PI;
            else if (normalizedAngle.Radians < -Math.PI)
                    normalizedAngle.mRadians = normalizedAngle.mRadians + 2.0 * Math.PI;

            return normalizedAngle;
            }

        #region Static System.Math wrappers

        /// <summary>
        /// Evaluate arctanget for the ratio `y/x`
        /// </summary>
        /// <param name="y">Numerator for arctan</param>
        /// <param name="x">Denominator for arctan</param>
        /// <returns>Angle in trig form with cosine x and sine y.</returns>
        public static Angle Atan2 (double y, double x)
            {
            Angle result;
            result.mRadians = Math.Atan2 (y, x);
            return result;
            }
        
        /// <summary>
        /// Evaluate arccosine of <paramref name="x"/>
        /// </summary>
        /// <param name="x">Cosine to invert</param>
        /// <returns></returns>
        public static Angle Acos (double x)
            {
            Angle result;
            result.mRadians = Math.Acos (x);
            return result;
            }

        /// <summary>
        /// Evaluate arcsine of <paramref name="x"/>
        /// </summary>
        /// <param name="x">Sine to invert</param>
        /// <returns></returns>
        public static Angle Asin (double x)
            {
            Angle result;
            result.mRadians = Math.Asin (x);
            return result;
            }

        /// <summary>
        ///  Evaluate arctangent of <paramref name="x"/>.
        /// </summary>
        /// <param name="x">Tangent to invert</param>
        /// <returns></returns>
        public static Angle Atan (double x)
            {
            Angle radians;
            radians.mRadians = Math.Atan (x);
            return radians;
            }
        #endregion

        /// <summary>
        /// Given (scaled) cosine and sine of an angle 2A, compute cosine and sine of the angle A.
        /// The inputs are normalized internally.
        /// </summary>
        /// <param name="cosineA">Computed half angle cosine.</param> 
        /// <param name="sineA">Computed half angle sine.</param> 
        /// <param name="cosine2A">Input (scaled) cosine.</param> 
        /// <param name="sine2A">Input (scaled) sine.</param> 
        public static void HalfAngleFunctions (out double cosineA, out double sineA, double cosine2A, double sine2A)
            {
            double r0 = Math.Sqrt (cosine2A * cosine2A + sine2A * sine2A);
            double c0, c1, c2;
            // A zero-length input vector has no direction, so the result falls back to angle 0.
            if (r0 == 0.0)
                {
                cosineA = 1.0;
                sineA = 0.0;
                }
            else
                {
                // Scaled inputs are reduced to a unit vector before the half-angle formulas are
                // applied. Only the direction of (cosine2A, sine2A) affects the result.
                c2 = 1.0 / r0;
                c0 = cosine2A * c2;
                c1 = sine2A * c2;
                // The branch is chosen so that the divisor is always at least sqrt(0.5) in
                // magnitude. Dividing by a half-angle cosine or sine near zero would lose
                // precision.
                if (c0 >= 0.0)
                    {
                    // Example: inputs (0, 2) normalize to c0 = 0 and c1 = 1. Then c = sqrt(0.5) =
                    // 0.7071, and sineA = 1 / 1.4142 = 0.7071, which is 45 degrees.
                    double c = Math.Sqrt (0.5 * (c0 + 1.0));
                    cosineA = c;
                    sineA = c1 / (2.0 * c);
                    }
                else
                    {
                    // The sign of the half-angle sine follows the sign of the input sine. When c1
                    // is exactly 0 (an input angle of PI), this gives sineA = -1 and cosineA = 0,
                    // that is -PI/2.
                    sineA = (c1 > 0.0) ? Math.Sqrt (0.5 * (1.0 - c0)) : - Math.Sqrt (0.5 * (1.0 - c0));
                    cosineA = c1 / (2.0 * sineA);
                    }                   
                }
            }
        } // struct angle
    } // namespace

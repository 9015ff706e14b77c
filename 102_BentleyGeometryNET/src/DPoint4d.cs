using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Bentley.GeometryNET
{
    /// <summary>
    /// A DPoint4d is a (double x,double y, double z, double w)
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct DPoint4d
        {
        internal double x;
        internal double y;
        internal double z;
        internal double w;

        /// <summary>
        /// The x component
        /// </summary>
        public double X { get { return x; } set { x = value; } }
        /// <summary>
        /// The y component
        /// </summary>
        public double Y { get { return y; } set { y = value; } }
        /// <summary>
        /// The z component
        /// </summary>
        public double Z { get { return z; } set { z = value; } }
        /// <summary>
        /// The w component
        /// </summary>
        public double W { get { return w; } set { w = value; } }
        /// <summary>
        /// A 4d point with zero coordinates.
        /// </summary>
        public static readonly DPoint4d Zero = new DPoint4d (0, 0, 0, 0);

        /// <summary>
        /// Hash code
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode ()
            {
            // XOR of the component hashes, so points that compare equal hash equal, but permuted
            // components also collide: (1,2,0,0) and (2,1,0,0) give the same hash.
            return x.GetHashCode () ^ y.GetHashCode () ^ z.GetHashCode () ^ w.GetHashCode ();
            }


        /// <summary>
        /// Create a scalar multiply.
        /// </summary>
        /// <param name="factor">Input value.</param>
        /// <param name="right">Input value.</param>
        /// <remarks>The other member functions with different names are added because VC and C# disagree
        /// on the requirements for arguments to static member operators.</remarks>
        public static DPoint4d operator * ([Description ("factor")] double factor, [Description (" right operand")] DPoint4d right)
            {
            // Scales all four components, including w, so the Cartesian point x/w, y/w, z/w is
            // unchanged for any nonzero factor; a factor of 0 gives a point with w = 0.
            DPoint4d result = new DPoint4d(right.x * factor, right.y * factor, right.z * factor, right.w * factor);
            return result;
            }

        /// <summary>
        /// Create a scalar multiply.
        /// </summary>
        /// <param name="left">Input value.</param>
        /// <param name="factor">Input value.</param>
        public static DPoint4d operator * ([Description (" left operand")] DPoint4d left, [Description ("factor")] double factor)
            {
            DPoint4d result = new DPoint4d (left.x * factor, left.y * factor, left.z * factor, left.w * factor);
            return result;
            }

        /// <summary>
        /// Create a scalar multiply.
        /// </summary>
        /// <param name="factor">Input value.</param>
        /// <param name="right">Input value.</param>
        public static DPoint4d Multiply ([Description ("factor")] double factor, [Description (" right operand")] DPoint4d right)
            {
            DPoint4d result = new DPoint4d (right.x * factor, right.y * factor, right.z * factor, right.w * factor);
            return result;
            }

        /// <summary>
        /// Create a scalar multiply.
        /// </summary>
        /// <param name="left">Input value.</param>
        /// <param name="factor">Input value.</param>
        public static DPoint4d Multiply ([Description (" left operand")] DPoint4d left, [Description ("factor")] double factor)
            {
            DPoint4d result = new DPoint4d (left.x * factor, left.y * factor, left.z * factor, left.w * factor);
            return result;
            }

        /// <summary>
        /// Vector add
        /// </summary>
        /// <param name="left">left operand </param>
        /// <param name="right">right operand </param>
        public static DPoint4d operator + ([Description (" left operand")] DPoint4d left, [Description (" right operand")] DPoint4d right)
            {
            DPoint4d result = new DPoint4d (left.x + right.x, left.y + right.y, left.z + right.z, left.w + right.w);
            return result;
            }

        /// <summary>An implementation of a axpy (multiply-accumulate) function.  This is offered in C# as the equivalent of the C++ operator DPoint4d*double+DPoint4d.
        /// <code>
        /// DPoint4d Matrix4d.Multiply(DPoint4dArray source)
        /// {
        /// return DPoint4d.Add (source[0], Row0.x, source[1], Row0.y, source[2], Row0.z, source[3], Row0.w);
        /// }
        /// </code>
        /// </summary>
        /// <param name="termA">the first term</param>
        /// <param name="scaleA">the constant multiplying the first term</param>
        /// <param name="termB">second term</param>
        /// <param name="scaleB">scale factor for second term</param>
        /// <param name="termC">3rd term</param>
        /// <param name="scaleC">third scale factor</param>
        /// <param name="termD">fourth term</param>
        /// <param name="scaleD">fourth scale factor</param>
        public static DPoint4d Add (DPoint4d termA, double scaleA, DPoint4d termB, double scaleB, DPoint4d termC, double scaleC, DPoint4d termD, double scaleD)
            {
            // Plain weighted sum of all four components; w is combined like x, y and z, with no
            // normalization.
            DPoint4d result = new DPoint4d (
                termA.x * scaleA + termB.x * scaleB + termC.x * scaleC + termD.x * scaleD,
                termA.y * scaleA + termB.y * scaleB + termC.y * scaleC + termD.y * scaleD,
                termA.z * scaleA + termB.z * scaleB + termC.z * scaleC + termD.z * scaleD,
                termA.w * scaleA + termB.w * scaleB + termC.w * scaleC + termD.w * scaleD);
            return result;
            }

        /// <summary>
        /// Sum  values[indexValue0] * weights[indexWeight0] ..  + values[indexValue0 + n-1] * weights[indexWeight0 + n-1]
        /// </summary>
        public static DPoint4d Add ([Description ("DPoint4d values")] IList<DPoint4d> values, [Description ("indexValue0")] Int32 indexValue0, [Description ("DPoint4d weights")] IList<double> weights, [Description ("indexWeight0")] Int32 indexWeight0, [Description ("n")] Int32 n)
            {
            // With n <= 0 the loop never runs and Zero is returned.
            DPoint4d result = Zero;
            // i walks the weight indices; the value index keeps the fixed offset indexValue0 -
            // indexWeight0. Example: indexValue0 = 5, indexWeight0 = 2, n = 3 sums values[5..7] *
            // weights[2..4].
            for (int i = indexWeight0; n > 0; i++, n--)
                {
                DPoint4d summand = values[indexValue0 - indexWeight0 + i] * weights[i];
                result += summand;
                }

            return result;
            }

        /// <summary>
        /// Sum the products of Points with weights
        /// </summary>
        public static DPoint4d Add ([Description ("DPoint4d values")] IEnumerable<DPoint4d> values, [Description ("DPoint4d weights")] IEnumerable<double> weights)
            {
            // Sums pairs until either sequence ends, so unequal lengths use only the shorter
            // count; an empty sequence gives Zero.
            IEnumerator<DPoint4d> valEnum = values.GetEnumerator ();
            IEnumerator<double> weightEnum = weights.GetEnumerator ();
            DPoint4d result = Zero;
            // values is advanced before weights, and the loop breaks as soon as values runs out,
            // so weights is never read past the last value.
            if (valEnum.MoveNext ())
                {
                while (weightEnum.MoveNext ())
                    {
                    DPoint4d summand = DPoint4d.Multiply (valEnum.Current, weightEnum.Current);
                    result += summand;
                    if (!valEnum.MoveNext ())
                        break;
                    }
                }

            return result;
            }


        /// <summary>An implementation of a axpy (multiply-accumulate) function.  This is offered in C# as the equivalent of the C++ operator DPoint4d*double+DPoint4d.
        /// <code>
        /// DPoint4d Matrix4d.Multiply(DPoint4dArray source)
        /// {
        /// return DPoint4d.Add (source[0], Row0.x, source[1], Row0.y, source[2], Row0.z, source[3], Row0.w);
        /// }
        /// </code>
        /// </summary>
        /// <param name="termA">the first term</param>
        /// <param name="scaleA">the constant multiplying the first term</param>
        /// <param name="termB">second term</param>
        /// <param name="scaleB">scale factor for second term</param>
        /// <param name="termC">3rd term</param>
        /// <param name="scaleC">third scale factor</param>
        public static DPoint4d Add ([Description (" first term")] DPoint4d termA, [Description ("scaleA")] double scaleA, [Description (" second term")] DPoint4d termB, [Description ("scaleB")] double scaleB, [Description (" third term")] DPoint4d termC, [Description ("scaleC")] double scaleC)
            {
            DPoint4d result = new DPoint4d (
                termA.x * scaleA + termB.x * scaleB + termC.x * scaleC,
                termA.y * scaleA + termB.y * scaleB + termC.y * scaleC,
                termA.z * scaleA + termB.z * scaleB + termC.z * scaleC,
                termA.w * scaleA + termB.w * scaleB + termC.w * scaleC);
            return result;
            }


        /// <summary>An implementation of a axpy (multiply-accumulate) function.  This is offered in C# as the equivalent of the C++ operator DPoint4d*double+DPoint4d.
        /// <code>
        /// DPoint4d Matrix4d.Multiply(DPoint4dArray source)
        /// {
        /// return DPoint4d.Add (source[0], Row0.x, source[1], Row0.y, source[2], Row0.z);
        /// }
        /// </code>
        /// </summary>
        /// <param name="termA">first term</param>
        /// <param name="scaleA">scale for first term</param>
        /// <param name="termB">second term</param>
        /// <param name="scaleB">scale for second term</param>
        public static DPoint4d Add ([Description (" first term")] DPoint4d termA, [Description ("scaleA")] double scaleA, [Description (" second term")] DPoint4d termB, [Description ("scaleB")] double scaleB)
            {
            DPoint4d result = new DPoint4d (
                termA.x * scaleA + termB.x * scaleB,
                termA.y * scaleA + termB.y * scaleB,
                termA.z * scaleA + termB.z * scaleB,
                termA.w * scaleA + termB.w * scaleB);
            return result;
            }

        /// <summary>An implementation of a axpy (multiply-accumulate) function.  This is offered in C# as the equivalent of the C++ operator DPoint4d*double+DPoint4d.
        /// <code>
        /// DPoint4d Matrix4d.Multiply(DPoint4dArray source)
        /// {
        /// return DPoint4d.Add (source[0], Row0.x, source[1], Row0.y, source[2], Row0.z, source[3], Row0.w);
        /// }
        /// </code>
        /// </summary>
        /// <param name="origin">origin</param>
        /// <param name="termA">first term</param>
        /// <param name="scaleA">scale for first term</param>
        /// <param name="termB">second term</param>
        /// <param name="scaleB">second scale factor</param>
        /// <param name="termC">third term</param>
        /// <param name="scaleC">third scale factor</param>
        public static DPoint4d Add ([Description (" base")] DPoint4d origin, [Description (" first term")] DPoint4d termA, [Description ("scaleA")] double scaleA, [Description (" second term")] DPoint4d termB, [Description ("scaleB")] double scaleB, [Description (" third term")] DPoint4d termC, [Description ("scaleC")] double scaleC)
            {
            // origin is added once with weight 1, on top of the three scaled terms.
            DPoint4d result = new DPoint4d (
                termA.x * scaleA + termB.x * scaleB + termC.x * scaleC + origin.x,
                termA.y * scaleA + termB.y * scaleB + termC.y * scaleC + origin.y,
                termA.z * scaleA + termB.z * scaleB + termC.z * scaleC + origin.z,
                termA.w * scaleA + termB.w * scaleB + termC.w * scaleC + origin.w);
            return result;
            }

        /// <summary>An implementation of a axpy (multiply-accumulate) function.  This is offered in C# as the equivalent of the C++ operator DPoint4d*double+DPoint4d.
        /// <code>
        /// DPoint4d Matrix4d.Multiply(DPoint4dArray source)
        /// {
        /// return DPoint4d.Add (source[0], Row0.x, source[1], Row0.y, source[2], Row0.z);
        /// }
        /// </code>
        /// </summary>
        /// <param name="origin">origin</param>
        /// <param name="termA">first term</param>
        /// <param name="scaleA">scale for first term</param>
        /// <param name="termB">second term</param>
        /// <param name="scaleB">second scale factor</param>
        public static DPoint4d Add ([Description (" base")] DPoint4d origin, [Description (" first term")] DPoint4d termA, [Description ("scaleA")] double scaleA, [Description (" second term")] DPoint4d termB, [Description ("scaleB")] double scaleB)
            {
            DPoint4d result = new DPoint4d (
                termA.x * scaleA + termB.x * scaleB + origin.x,
                termA.y * scaleA + termB.y * scaleB + origin.y,
                termA.z * scaleA + termB.z * scaleB + origin.z,
                termA.w * scaleA + termB.w * scaleB + origin.w);
            return result;
            }

        /// <summary>An implementation of a axpy (multiply-accumulate) function.  This is offered in C# as the equivalent of the C++ operator DPoint4d*double+DPoint4d.
        /// <code>
        /// DPoint4d Matrix4d.Multiply(DPoint4dArray source)
        /// {
        /// return DPoint4d.Add (source[0], Row0.x, source[1], Row0.y, source[2], Row0.z);
        /// }
        /// </code>
        /// </summary>
        /// <param name="origin">origin</param>
        /// <param name="termA">first term</param>
        /// <param name="scaleA">scale for first term</param>
        public static DPoint4d Add ([Description (" base")] DPoint4d origin, [Description (" first term")] DPoint4d termA, [Description ("scaleA")] double scaleA)
            {
            DPoint4d result = new DPoint4d (
                termA.x * scaleA + origin.x,
                termA.y * scaleA + origin.y,
                termA.z * scaleA + origin.z,
                termA.w * scaleA + origin.w);
            return result;
            }


        /// <summary>
        /// Vector add.
        /// </summary>
        /// <param name="left">left operand</param>
        /// <param name="right">right operand</param>
        public static DPoint4d Add ([Description (" left operand")] DPoint4d left, [Description (" right operand")] DPoint4d right)
            {
            DPoint4d vOut;
            vOut.x = left.x + right.x;
            vOut.y = left.y + right.y;
            vOut.z = left.z + right.z;
            vOut.w = left.w + right.w;
            return vOut;
            }
    


        /// <summary>Negation operator.
        /// </summary>
        /// <param name="term">to be negated</param>
        public static DPoint4d operator - ([Description ("term")] DPoint4d term)
            {
            DPoint4d vOut = new DPoint4d (-term.x, -term.y, -term.z, -term.w);
            return vOut;
            }



        /// <summary>
        /// Vector subtract
        /// </summary>
        /// <param name="left">left operand</param>
        /// <param name="right">right operand</param>
        public static DPoint4d operator - ([Description (" left operand")] DPoint4d left, [Description (" right operand")] DPoint4d right)
            {
            DPoint4d vOut;
            vOut.x = left.x - right.x;
            vOut.y = left.y - right.y;
            vOut.z = left.z - right.z;
            vOut.w = left.w - right.w;
            return vOut;
            }


        /// <summary>
        /// The difference of two Points.
        /// </summary>
        /// <param name="left">left operand</param>
        /// <param name="right">right operand</param>
        public static DPoint4d Subtract ([Description (" left operand")] DPoint4d left, [Description (" right operand")] DPoint4d right)
            {
            DPoint4d vOut;
            vOut.x = left.x - right.x;
            vOut.y = left.y - right.y;
            vOut.z = left.z - right.z;
            vOut.w = left.w - right.w;
            return vOut;
            }

        /// <param name="term">to be negated</param>
        public static DPoint4d Negate ([Description ("term")] DPoint4d term)
            {
            DPoint4d vOut = new DPoint4d (-term.x, -term.y, -term.z, -term.w);
            return vOut;
            }

        /// <summary>
        /// linear interpolation between Points
        /// </summary>
        /// <param name="left">left operand</param>
        /// <param name="fraction">interpolation fraction</param>
        /// <param name="right">right operand</param>
        public static DPoint4d Interpolate ([Description (" left operand")] DPoint4d left, [Description ("fraction")] double fraction, [Description (" right operand")] DPoint4d right)
            {
            DPoint4d vOut;
            vOut.x = (right.x - left.x) * fraction + left.x;
            vOut.y = (right.y - left.y) * fraction + left.y;
            vOut.z = (right.z - left.z) * fraction + left.z;
            vOut.w = (right.w - left.w) * fraction + left.w;
            return vOut;
            }

        /// <summary>
        /// Return true if each coordinate of left and right are within a (scalar) tolerance.
        /// </summary>
        /// <param name="right">right operand </param>
        /// <param name="tolerance">The tolerance </param>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsWithinTolerance ([Description (" right operand")] DPoint4d right, [Description ("tolerance")] double tolerance)
            {
            // Strict comparison: a tolerance of 0 or less is never satisfied, and any NaN
            // component makes the test false.
            return
                System.Math.Abs (x - right.x) < tolerance &&
                System.Math.Abs (y - right.y) < tolerance &&
                System.Math.Abs (z - right.z) < tolerance &&
				System.Math.Abs (w - right.w) < tolerance;
            }

        /// <summary>
        /// Test for exact (bitwise) equality of x,y,z and w.
        /// </summary>
        /// <param name="left">left operand</param>
        /// <param name="right">right operand</param>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool operator == (DPoint4d left, DPoint4d right)
            {
            // Exact floating-point comparison through the static Equals below: 0.0 and -0.0 are
            // equal, and a NaN component makes a point unequal even to itself.
            return Equals (left, right);
            }

        /// <summary>Return true if left.x != right.x or  left.y != right.y or  left.z != right.z or w.
        /// </summary>
        /// <param name="left">Input point</param>
        /// <param name="right">Input point</param>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool operator != (DPoint4d left, DPoint4d right)
            {
            return !Equals (left, right);
            }

        /// <summary>
        /// Test for exact (bitwise) equality of x,y, z, and w.
        /// </summary>
        /// <param name="left">left operand</param>
        /// <param name="right">right operand</param>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool Equals (DPoint4d left, DPoint4d right)
            {
            return left.x == right.x
                && left.y == right.y
                && left.z == right.z
                && left.w == right.w;
            }
        /// <summary>
        /// Test equality, which follows IEquatable standards by handling non-objects.
        /// </summary>
        /// <param name="other">To test for equality</param>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Equals (DPoint4d other)
            {
            return DPoint4d.Equals (this, other);
            }

        /// <summary>
        /// Returns the maximum absolute value of the x,y,z and w components.
        /// </summary>
        public double MaxAbs ()
            {
            double q;
            double max = 0.0;
            // The running max starts at 0 and only grows on a strict greater-than, so a NaN
            // component is skipped rather than returned; the zero point gives 0.
            q = System.Math.Abs (x);        if (q > 0.0) max = q;
            q = System.Math.Abs (y); if (q > max) max = q;
            q = System.Math.Abs (z); if (q > max) max = q;
            q = System.Math.Abs (w); if (q > max) max = q;
            return max;
            }

        /// <summary>
        /// Returns the maximum absolute difference of the x,y,z and w components.
        /// </summary>
        /// <param name="right">Right operand</param>
        public double MaxAbsDiff (DPoint4d right)
            {
            double q;
            double max = 0.0;
            // Same rule as MaxAbs: NaN differences are skipped and identical points give 0.
            q = System.Math.Abs (x - right.x); if (q > 0.0) max = q;
            q = System.Math.Abs (y - right.y); if (q > max) max = q;
            q = System.Math.Abs (z - right.z); if (q > max) max = q;
            q = System.Math.Abs (w - right.w); if (q > max) max = q;
            return max;
            }

        /// <summary>
        /// Constructor sets its own x,y,z,w fields.
        /// </summary>
        /// <param name="ax">X component</param>
        /// <param name="ay">Y component</param>
        /// <param name="az">Z component</param>
        /// <param name="aw">W component</param>
        public DPoint4d ([Description ("x component")] double ax, [Description ("y component")] double ay, [Description ("z component")] double az, [Description ("w component")] double aw)
            {
            x = ax;
            y = ay;
            z = az;
            w = aw;
            }

        /// <param name="pointA">* Start Point</param>
        /// <param name="pointB">* End Point</param>
        /// <param name="distance">* computed distance</param>
        [return: MarshalAs (UnmanagedType.U1)]
        public static bool TryRealDistance ([Description ("Start Point")] DPoint4d pointA, [Description ("End Point")] DPoint4d pointB, [Description ("computed distance")] out double distance)
        {
            // Fast path only when both weights are exactly 1; any other weight, even one within
            // rounding of 1, goes through normalization.
            if (pointA.w == 1.0 && pointB.w == 1.0)
                {
                double dx = pointA.x - pointB.x;
                double dy = pointA.y - pointB.y;
                double dz = pointA.z - pointB.z;
                distance = System.Math.Sqrt (dz * dz + dy * dy + dx * dx);
                return true;
                }

            DPoint3d spacePointA = new DPoint3d();
            DPoint3d spacePointB = new DPoint3d();
            // Fails when either point has w == 0; distance is then set to 0, so callers must check
            // the return value rather than the distance.
            if (TryNormalize (pointA, out spacePointA) && TryNormalize (pointB, out spacePointB))
                {
                distance = spacePointA.Distance (spacePointB);
                return true;
                }
            else
                {
                distance = 0.0;
                return false;
                }
        }
        /// <param name="homogeneousPoint">* Weighted point</param>
        /// <param name="homogeneousDerivative1">* Weighted first derivative</param>
        /// <param name="homogeneousDerivative2">* Weighted second derivative</param>
        /// <param name="cartesianPoint">* normalized point</param>
        /// <param name="cartesianDerivative1">* normalized derivative</param>
        /// <param name="cartesianDerivative2">* normalized second derivative</param>
        [return: MarshalAs (UnmanagedType.U1)]
        public static bool TryNormalize ([Description ("Weighted point")] DPoint4d homogeneousPoint, [Description ("Weighted first derivative")] DPoint4d homogeneousDerivative1, [Description ("Weighted second derivative")] DPoint4d homogeneousDerivative2, [Description ("normalized point")] out DPoint3d cartesianPoint, [Description ("normalized derivative")] out DVector3d cartesianDerivative1, [Description ("normalized second derivative")] out DVector3d cartesianDerivative2)
            {
            double oneOverW;
            double dW1OverW;
            double dW2OverW;
            double w = homogeneousPoint.w;
            double dW1 = homogeneousDerivative1.w;
            double dW2 = homogeneousDerivative2.w;
            bool boolStat;
            // Fast path only for exact w = 1 with zero weight derivatives; then x, y and z are
            // copied unchanged.
            if (w == 1.0 && dW1 == 0.0 && dW2 == 0.0)
                {
                cartesianPoint = DPoint3d.FromRealPart (homogeneousPoint);
                cartesianDerivative1 = DVector3d.FromRealPart (homogeneousDerivative1);
                cartesianDerivative2 = DVector3d.FromRealPart (homogeneousDerivative2);
                return true;
                }
            boolStat = true;
            oneOverW = 1.0;
            // With w == 0 the divisor stays 1 so every out value is still assigned, but the
            // outputs are just the unscaled components and the result is false.
            if (w == 0.0)
                boolStat = false;
            else
                oneOverW = 1.0 / w;

            double wWij = oneOverW * oneOverW;
            // dW1OverW is -w'/w^2, the factor that x picks up in the quotient-rule derivative of
            // x/w.
            dW1OverW = -wWij * dW1;
            dW2OverW = -wWij * dW2 - dW1OverW * dW1 * 2.0 * oneOverW;

            cartesianPoint.x = homogeneousPoint.x * oneOverW;
            cartesianPoint.y = homogeneousPoint.y * oneOverW;
            cartesianPoint.z = homogeneousPoint.z * oneOverW;

            // First derivative of x/w by the quotient rule: x'/w - x*w'/w^2. Example: point
            // (2,0,0,2) with derivative (1,0,0,1) gives 1/2 - 2*1/4 = 0.
            cartesianDerivative1.x = homogeneousPoint.x * dW1OverW + homogeneousDerivative1.x * oneOverW;
            cartesianDerivative1.y = homogeneousPoint.y * dW1OverW + homogeneousDerivative1.y * oneOverW;
            cartesianDerivative1.z = homogeneousPoint.z * dW1OverW + homogeneousDerivative1.z * oneOverW;

            // Gamma is twice dW1OverW and scales the first derivative in the second-derivative
            // sum.
            double Gamma = dW1OverW + dW1OverW;
            cartesianDerivative2.x = homogeneousDerivative1.x * Gamma + homogeneousPoint.x * dW2OverW + homogeneousDerivative2.x * oneOverW;
            cartesianDerivative2.y = homogeneousDerivative1.y * Gamma + homogeneousPoint.y * dW2OverW + homogeneousDerivative2.y * oneOverW;
            cartesianDerivative2.z = homogeneousDerivative1.z * Gamma + homogeneousPoint.z * dW2OverW + homogeneousDerivative2.z * oneOverW;

            return boolStat;
            }

        /// <param name="homogeneousPoint">* Weighted point</param>
        /// <param name="homogeneousDerivative1">* Weighted first derivative</param>
        /// <param name="cartesianPoint">* normalized point</param>
        /// <param name="cartesianDerivative1">* normalized derivative</param>
        [return: MarshalAs (UnmanagedType.U1)]
        public static bool TryNormalize ([Description ("Weighted point")] DPoint4d homogeneousPoint, [Description ("Weighted first derivative")] DPoint4d homogeneousDerivative1, [Description ("normalized point")] out DPoint3d cartesianPoint, [Description ("normalized derivative")] out DVector3d cartesianDerivative1)
            {
            double oneOverW;
            double dW1OverW;
            double w = homogeneousPoint.w;
            double dW1 = homogeneousDerivative1.w;
            bool boolStat;
            // Fast path only for exact w = 1 and zero weight derivative.
            if (w == 1.0 && dW1 == 0.0)
                {
                cartesianPoint = DPoint3d.FromRealPart (homogeneousPoint);
                cartesianDerivative1 = DVector3d.FromRealPart (homogeneousDerivative1);
                return true;
                }
            
            boolStat   = true;
            oneOverW = 1.0;
            // With w == 0 the outputs use a divisor of 1 and the call returns false, so the out
            // values must not be used as Cartesian results.
            if (w == 0.0)
                boolStat = false;
            else
                oneOverW = 1.0 / w;

            // Quotient rule factor -w'/w^2 applied to x in the derivative of x/w.
            dW1OverW = -oneOverW * oneOverW * dW1;

            cartesianPoint.x = homogeneousPoint.x * oneOverW;
            cartesianPoint.y = homogeneousPoint.y * oneOverW;
            cartesianPoint.z = homogeneousPoint.z * oneOverW;

            cartesianDerivative1.x = homogeneousPoint.x * dW1OverW + homogeneousDerivative1.x * oneOverW;
            cartesianDerivative1.y = homogeneousPoint.y * dW1OverW + homogeneousDerivative1.y * oneOverW;
            cartesianDerivative1.z = homogeneousPoint.z * dW1OverW + homogeneousDerivative1.z * oneOverW;

            return boolStat;
            }


        /// <param name="homogeneousPoint">* (weighted) Point to normalize</param>
        /// <param name="cartesianPoint">* normalized point</param>
        [return: MarshalAs (UnmanagedType.U1)]
        public static bool TryNormalize ([Description ("(weighted) Point to normalize")] DPoint4d homogeneousPoint, [Description ("normalized point")] out DPoint3d cartesianPoint)
            {
            double oneOverW;
            double w = homogeneousPoint.w;
            // Exact w = 1 copies x, y, z without dividing.
            if (w == 1.0)
                {
                cartesianPoint = DPoint3d.FromRealPart(homogeneousPoint);
                return true;
                }
            bool boolStat = true;
            oneOverW = 1.0;
            // w == 0 is a point at infinity: x, y, z are copied undivided and false is returned.
            // Very small nonzero w is still divided and can give huge or infinite results.
            if (w == 0.0)
                boolStat = false;
            else
                oneOverW = 1.0 / w;
            cartesianPoint.x = homogeneousPoint.x * oneOverW;
            cartesianPoint.y = homogeneousPoint.y * oneOverW;
            cartesianPoint.z = homogeneousPoint.z * oneOverW;
            return boolStat;
            }
        /// <summary>Return a DPoint4d with xyz components: plane.normal and w component (-(mOrigin.x * mNormal.x + mOrigin.y * mNormal.y + mOrigin.z * mNormal.z)
        /// </summary>
        /// <param name="plane">Plane origin and normal</param>
        public static DPoint4d FromPlane ([Description ("Plane origin and normal")] DPlane3d plane)
            {
            // Plane coefficients (a,b,c,d) with d = -normal.origin; the dot product with (X,Y,Z,1)
            // is 0 on the plane and otherwise the signed distance times the normal's length.
            DPoint4d result = new DPoint4d (plane.mNormal.x, plane.mNormal.y, plane.mNormal.z,
                    -(plane.mOrigin.z * plane.mNormal.z + plane.mOrigin.y * plane.mNormal.y + plane.mOrigin.x * plane.mNormal.x));
            return result;
            }

        /// <param name="pointB">* second factor</param>
        public double DotProduct ([Description ("second factor")] DPoint4d pointB)
            {
            // Full four-component dot product; against a FromPlane result with a point of w = 1 it
            // evaluates the plane equation.
            return w * pointB.w + z * pointB.z + y * pointB.y + x * pointB.x;
            }

        /// <summary>
        /// Reverse consecutive DPoint4d's in narrow memory.
        /// </summary>
        /// <param name="points">* array of points</param>
        /// <param name="count">* count</param>
        public static void ReverseInPlace (DPoint4d [] points, int count)
            {
            int i0 = 0;
            // count <= 1 leaves the array unchanged; only the first count entries are reversed, so
            // count greater than the array length throws.
            int i1 = count - 1;
            for (; i0 < i1; i0++, i1--)
                {
                DPoint4d c = points[i0];
                points[i0] = points[i1];
                points[i1] = c;
                }
            }

        /// <summary>
        ///  Convert the DPoint4d to a string (XML format).
        /// </summary>
        public override string ToString ()
            {
            string result;
            // Invariant culture keeps '.' as the decimal separator on every locale, so the XML
            // text reads back the same everywhere.
            result = String.Format (System.Globalization.CultureInfo.InvariantCulture, "<DPoint4d xyzw=\"{0},{1},{2},{3}\"/>", x, y, z, w);
            return result;
            }
        }
}

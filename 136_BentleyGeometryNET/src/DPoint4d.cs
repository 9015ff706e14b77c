using System;
using System.Collections.Generic;

using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Bentley.GeometryNET
    {
    /// <summary>
    /// A DPoint4d (double component 4D point) is a 4D point with double precision x,y,z,w
    ///       properties.
    /// <para>
    /// x,y,z,w: <c>[double]</c> x, y, z, w coordinates.
    /// </para>
    /// </summary>    
    [Serializable()]
    public struct DPoint4d
        {
        internal double x;
        internal double y;
        internal double z;
        internal double w;

        /// <summary>
        /// Gets or sets the x param.
        /// </summary>
        /// <value>
        /// The x param.
        /// </value>
        public double X
            {
            get
                {
                return x;
                }
            set
                {
                x = value;
                }
            }
        /// <summary>
        /// Gets or sets the y param.
        /// </summary>
        /// <value>
        /// The y param.
        /// </value>
        public double Y
            {
            get
                {
                return y;
                }
            set
                {
                y = value;
                }
            }
        /// <summary>
        /// Gets or sets the z param.
        /// </summary>
        /// <value>
        /// The z param.
        /// </value>
        public double Z
            {
            get
                {
                return z;
                }
            set
                {
                z = value;
                }
            }
        /// <summary>
        /// Gets or sets the w param.
        /// </summary>
        /// <value>
        /// The w param.
        /// </value>
        public double W
            {
            get
                {
                return w;
                }
            set
                {
                w = value;
                }
            }
        /// <summary>
        /// Returns the hash code for the DPoint4d.
        /// </summary>
        /// <returns>
        /// The hash for the DPoint4d.
        /// </returns>
        public override int GetHashCode()
            {
            // XOR of the four component hashes means points that differ only by swapping two
            // equal-valued components hash alike, and (a,a,b,b) hashes as (0,0,0,0) does; equal
            // points still always hash equal.
            return (x.GetHashCode()) ^ (y.GetHashCode()) ^ (z.GetHashCode()) ^ (w.GetHashCode());
            }
        /// <summary>
        /// Operator *
        /// <para>
        /// Multiply a <see cref="Bentley.GeometryNET.DPoint4d">DPoint4d</see> structure by a double. Each coordinate is treated independently and multiplied by the same double.
        /// </para>
        /// </summary>
        /// <param name="factor"><c>[double]</c> double factor</param>
        /// <param name="right"> <c>[Bentley.GeometryNET.DPoint4d]</c> DPoint4d right operand</param>
        /// <returns> <c>[Bentley.GeometryNET.DPoint4d]</c> DPoint4d product</returns>
        public static DPoint4d operator *([Description("factor")] double factor, [Description(" right operand")] DPoint4d right)
            {
            DPoint4d product;
            product.x = right.x * factor;
            product.y = right.y * factor;
            product.z = right.z * factor;
            product.w = right.w * factor;
            return product;
            }
        /// <summary>
        /// Operator *
        /// <para>
        /// Multiply a <see cref="Bentley.GeometryNET.DPoint4d">DPoint4d</see> structure by a double. Each coordinate is treated independently and multiplied by the same double.
        /// </para>
        /// </summary>
        /// <param name="left"> <c>[Bentley.GeometryNET.DPoint4d]</c> DPoint4d left operand</param>
        /// <param name="factor"><c>[double]</c> double factor</param>
        /// <returns> <c>[Bentley.GeometryNET.DPoint4d]</c> DPoint4d product</returns>
        public static DPoint4d operator *([Description(" left operand")] DPoint4d left, [Description("factor")] double factor)
            {
            DPoint4d product;
            product.x = left.x * factor;
            product.y = left.y * factor;
            product.z = left.z * factor;
            product.w = left.w * factor;
            return product;
            }
        /// <summary>
        /// Multiply a <see cref="Bentley.GeometryNET.DPoint4d">DPoint4d</see> structure by a double. Each coordinate is treated independently and multiplied by the same double.
        /// </summary>
        /// <param name="factor"><c>[double]</c> double factor</param>
        /// <param name="right"> <c>[Bentley.GeometryNET.DPoint4d]</c> DPoint4d right operand</param>
        /// <returns> <c>[Bentley.GeometryNET.DPoint4d]</c> DPoint4d product</returns>
        public static DPoint4d Multiply([Description("factor")] double factor, [Description(" right operand")] DPoint4d right)
            {
            DPoint4d product;
            product.x = right.x * factor;
            product.y = right.y * factor;
            product.z = right.z * factor;
            product.w = right.w * factor;
            return product;
            }
        /// <summary>
        /// Multiply a <see cref="Bentley.GeometryNET.DPoint4d">DPoint4d</see> structure by a double. Each coordinate is treated independently and multiplied by the same double.
        /// </summary>
        /// <param name="left"> <c>[Bentley.GeometryNET.DPoint4d]</c> DPoint4d left operand</param>
        /// <param name="factor"><c>[double]</c> double factor</param>
        /// <returns> <c>[Bentley.GeometryNET.DPoint4d]</c> DPoint4d product</returns>
        public static DPoint4d Multiply([Description(" left operand")] DPoint4d left, [Description("factor")] double factor)
            {
            DPoint4d product;
            product.x = left.x * factor;
            product.y = left.y * factor;
            product.z = left.z * factor;
            product.w = left.w * factor;
            return product;
            }
        /// <summary>
        /// Operator +
        /// <para>
        /// Add two <see cref="Bentley.GeometryNET.DPoint4d">DPoint4d</see> structures.
        /// </para>
        /// </summary>
        /// <param name="left"> <c>[Bentley.GeometryNET.DPoint4d]</c> DPoint4d left operand</param>
        /// <param name="right"> <c>[Bentley.GeometryNET.DPoint4d]</c> DPoint4d right operand</param>
        /// <returns> <c>[Bentley.GeometryNET.DPoint4d]</c> DPoint4d sum</returns>
        public static DPoint4d operator +([Description(" left operand")] DPoint4d left, [Description(" right operand")] DPoint4d right)
            {
            DPoint4d sum;
            sum.x = left.x + right.x;
            sum.y = left.y + right.y;
            sum.z = left.z + right.z;
            sum.w = left.w + right.w;
            return sum;
            }
        /// <summary>
        /// Linear combination of 4 point point arguments.
        /// </summary>
        /// <param name="termA"> <c>[Bentley.GeometryNET.DPoint4d]</c> first point to be added</param>
        /// <param name="scaleA"><c>[double]</c> scale for first point</param>
        /// <param name="termB"> <c>[Bentley.GeometryNET.DPoint4d]</c> second point to be added</param>
        /// <param name="scaleB"><c>[double]</c> scale for second point</param>
        /// <param name="termC"> <c>[Bentley.GeometryNET.DPoint4d]</c> third point to be added</param>
        /// <param name="scaleC"><c>[double]</c> scale for third point</param>
        /// <param name="termD"> <c>[Bentley.GeometryNET.DPoint4d]</c> fourth point to be added</param>
        /// <param name="scaleD"><c>[double]</c> scale for fourth point</param>
        /// <returns> <c>[Bentley.GeometryNET.DPoint4d]</c> resulting point (scaleA * termA + scaleB * termB + scaleC * termC + scaleD * termD)</returns>
        public static DPoint4d Add(
        [Description("first point to be added")] DPoint4d termA, [Description("scale for first point")] double scaleA,
        [Description("second point to be added")] DPoint4d termB, [Description("scale for second point")] double scaleB,
        [Description("third point to be added")] DPoint4d termC, [Description("scale for third point")] double scaleC,
        [Description("fourth point to be added")] DPoint4d termD, [Description("scale for fourth point")] double scaleD)
            {
            DPoint4d sum;
            sum.x = termA.x * scaleA + termB.x * scaleB + termC.x * scaleC + termD.x * scaleD;
            sum.y = termA.y * scaleA + termB.y * scaleB + termC.y * scaleC + termD.y * scaleD;
            sum.z = termA.z * scaleA + termB.z * scaleB + termC.z * scaleC + termD.z * scaleD;
            sum.w = termA.w * scaleA + termB.w * scaleB + termC.w * scaleC + termD.w * scaleD;
            return sum;
            }
        /// <summary>
        /// Weighted summation of points with custom indexing.
        /// </summary>
        /// <param name="values"> <c>[Bentley.GeometryNET.DPoint4d]</c> DPoint4d values</param>
        /// <param name="indexValue0"><c>[int]</c> indexValue0</param>
        /// <param name="weights"> <c>[double]</c> weights</param>
        /// <param name="indexWeight0"><c>[int]</c> indexWeight0</param>
        /// <param name="n"><c>[int]</c> n</param>
        /// <returns> <c>[Bentley.GeometryNET.DPoint4d]</c> DPoint4d</returns>
        public static DPoint4d Add(
        [Description("DPoint4d values")] IList<DPoint4d> values, [Description("indexValue0")]int indexValue0,
        [Description("DPoint4d weights")] IList<double> weights, [Description("indexWeight0")] int indexWeight0,
        [Description("n")] int n)
            {
            // Starts from the all-zero point, so n of zero or less returns Zero; indices run from
            // indexValue0 and indexWeight0 up to n-1 past them, and both lists must reach that
            // far.
            DPoint4d sum = DPoint4d.Zero;
            for (int i = 0; i < n; i++)
                sum = values[indexValue0 + i] * weights[indexWeight0 + i] + sum;
            return sum;
            }
        /// <summary>
        /// Weighted summation of points with custom indexing.
        /// </summary>
        /// <param name="values"> <c>[Bentley.GeometryNET.DPoint4d]</c> DPoint4d values</param>
        /// <param name="weights"> <c>[double]</c> weights</param>
        /// <returns> <c>[Bentley.GeometryNET.DPoint4d]</c> DPoint4d</returns>
        public static DPoint4d Add(
        [Description("DPoint4d values")] IEnumerable<DPoint4d> values,
        [Description("DPoint4d weights")] IEnumerable<double> weights)
            {
            // The two sequences are walked in step and the sum stops at the shorter one; an empty
            // values or weights sequence gives Zero.
            IEnumerator<DPoint4d> enumeratorA = values.GetEnumerator();
            IEnumerator<double> enumeratorB = weights.GetEnumerator();
            DPoint4d sum = DPoint4d.Zero;
            // The first point is fetched before any weight, so the loop pairs point k with weight
            // k and never reads a point past the last weight.
            if (enumeratorA.MoveNext())
                {
                while (enumeratorB.MoveNext())
                    {
                    // Uses the weight-on-the-right Multiply overload, which scales all four
                    // components including w.
                    sum = DPoint4d.Add(sum, DPoint4d.Multiply (enumeratorA.Current, enumeratorB.Current));
                    // Leaving here when points run out means no extra weight is consumed beyond
                    // the last point.
                    if (!enumeratorA.MoveNext ())
                        break;
                    }
                }
            return sum;
            }


        /// <summary>
        /// Linear combination of 3 point point arguments.
        /// </summary>
        /// <param name="termA"> <c>[Bentley.GeometryNET.DPoint4d]</c> first term</param>
        /// <param name="scaleA"><c>[double]</c> scaleA</param>
        /// <param name="termB"> <c>[Bentley.GeometryNET.DPoint4d]</c> second term</param>
        /// <param name="scaleB"><c>[double]</c> scaleB</param>
        /// <param name="termC"> <c>[Bentley.GeometryNET.DPoint4d]</c> third term</param>
        /// <param name="scaleC"><c>[double]</c> scaleC</param>
        /// <returns> <c>[Bentley.GeometryNET.DPoint4d]</c> DPoint4d (scaleA * termA + scaleB * termB + scaleC * termC)</returns>
        public static DPoint4d Add(
        [Description("first term")] DPoint4d termA, [Description("scaleA")] double scaleA,
        [Description("second term")] DPoint4d termB, [Description("scaleB")] double scaleB,
        [Description("third term")] DPoint4d termC, [Description("scaleC")] double scaleC)
            {
            DPoint4d sum;
            sum.x = termA.x * scaleA + termB.x * scaleB + termC.x * scaleC;
            sum.y = termA.y * scaleA + termB.y * scaleB + termC.y * scaleC;
            sum.z = termA.z * scaleA + termB.z * scaleB + termC.z * scaleC;
            sum.w = termA.w * scaleA + termB.w * scaleB + termC.w * scaleC;
            return sum;
            }
        /// <summary>
        /// Linear combination of 2 point point arguments.
        /// </summary>
        /// <param name="termA"> <c>[Bentley.GeometryNET.DPoint4d]</c> first term</param>
        /// <param name="scaleA"><c>[double]</c> scaleA</param>
        /// <param name="termB"> <c>[Bentley.GeometryNET.DPoint4d]</c> second term</param>
        /// <param name="scaleB"><c>[double]</c> scaleB</param>
        /// <returns> <c>[Bentley.GeometryNET.DPoint4d]</c> sum  (scaleA * termA + scaleB * termB)</returns>
        public static DPoint4d Add(
        [Description("first term")] DPoint4d termA, [Description("scaleA")] double scaleA,
        [Description("second term")] DPoint4d termB, [Description("scaleB")] double scaleB)
            {
            DPoint4d sum;
            sum.x = termA.x * scaleA + termB.x * scaleB;
            sum.y = termA.y * scaleA + termB.y * scaleB;
            sum.z = termA.z * scaleA + termB.z * scaleB;
            sum.w = termA.w * scaleA + termB.w * scaleB;
            return sum;
            }
        /// <summary>
        /// Linear combination of 3 point point arguments, plus a base point.
        /// </summary>
        /// <param name="origin"> <c>[Bentley.GeometryNET.DPoint4d]</c> base</param>
        /// <param name="termA"> <c>[Bentley.GeometryNET.DPoint4d]</c> first term</param>
        /// <param name="scaleA"><c>[double]</c> scaleA</param>
        /// <param name="termB"> <c>[Bentley.GeometryNET.DPoint4d]</c> second term</param>
        /// <param name="scaleB"><c>[double]</c> scaleB</param>
        /// <param name="termC"> <c>[Bentley.GeometryNET.DPoint4d]</c> third term</param>
        /// <param name="scaleC"><c>[double]</c> scaleC</param>
        /// <returns> <c>[Bentley.GeometryNET.DPoint4d]</c> point = (origin + scaleA * termA + scaleB * termB + scaleC * termC)</returns>
        public static DPoint4d Add(
        [Description("base")] DPoint4d origin,
        [Description("first term")] DPoint4d termA, [Description("scaleA")] double scaleA,
        [Description("second term")] DPoint4d termB, [Description("scaleB")] double scaleB,
        [Description("third term")] DPoint4d termC, [Description("scaleC")] double scaleC)
            {
            DPoint4d sum;
            // The origin is added once, unscaled, in between the scaled terms.
            sum.x = termA.x * scaleA + origin.x + termB.x * scaleB + termC.x * scaleC;
            sum.y = termA.y * scaleA + origin.y + termB.y * scaleB + termC.y * scaleC;
            sum.z = termA.z * scaleA + origin.z + termB.z * scaleB + termC.z * scaleC;
            sum.w = termA.w * scaleA + origin.w + termB.w * scaleB + termC.w * scaleC;
            return sum;
            }
        /// <summary>
        /// Linear combination of 2 point point arguments, plus a base point.
        /// </summary>
        /// <param name="origin"> <c>[Bentley.GeometryNET.DPoint4d]</c> base</param>
        /// <param name="termA"> <c>[Bentley.GeometryNET.DPoint4d]</c> first term</param>
        /// <param name="scaleA"><c>[double]</c> scaleA</param>
        /// <param name="termB"> <c>[Bentley.GeometryNET.DPoint4d]</c> second term</param>
        /// <param name="scaleB"><c>[double]</c> scaleB</param>
        /// <returns > <c>[Bentley.GeometryNET.DPoint4d]</c> point = (origin + scaleA * termA + scaleB * termB)</returns>
        public static DPoint4d Add(
        [Description("base")] DPoint4d origin,
        [Description("first term")] DPoint4d termA, [Description("scaleA")] double scaleA,
        [Description("second term")] DPoint4d termB, [Description("scaleB")] double scaleB)
            {
            DPoint4d sum;
            // As in the three-term form, the origin enters with an implicit scale of one.
            sum.x = termA.x * scaleA + origin.x + termB.x * scaleB;
            sum.y = termA.y * scaleA + origin.y + termB.y * scaleB;
            sum.z = termA.z * scaleA + origin.z + termB.z * scaleB;
            sum.w = termA.w * scaleA + origin.w + termB.w * scaleB;
            return sum;
            }
        /// <summary>
        /// Scaled point argument, plus a base point.
        /// </summary>
        /// <param name="origin"> <c>[Bentley.GeometryNET.DPoint4d]</c> base</param>
        /// <param name="termA"> <c>[Bentley.GeometryNET.DPoint4d]</c> first term</param>
        /// <param name="scaleA"><c>[double]</c> scaleA</param>
        /// <returns > <c>[Bentley.GeometryNET.DPoint4d]</c> point = (origin + scaleA * termA)</returns>
        public static DPoint4d Add(
        [Description(" base")] DPoint4d origin,
        [Description(" first term")] DPoint4d termA, [Description("scaleA")] double scaleA
        )
            {
            DPoint4d sum;
            // With origin (1,1,1,1), termA (2,0,0,0) and scaleA 3 the result is (7,1,1,1).
            sum.x = termA.x * scaleA + origin.x;
            sum.y = termA.y * scaleA + origin.y;
            sum.z = termA.z * scaleA + origin.z;
            sum.w = termA.w * scaleA + origin.w;
            return sum;
            }
        /// <summary>
        /// Operator <see cref="Bentley.GeometryNET.DPoint4d.Add"/> + 
        /// <para>
        /// Add two <see cref="Bentley.GeometryNET.DPoint4d">DPoint4d</see> structures.
        /// </para>
        /// </summary>
        /// <param name="left"> <c>[Bentley.GeometryNET.DPoint4d]</c> DPoint4d left operand</param>
        /// <param name="right"> <c>[Bentley.GeometryNET.DPoint4d]</c> DPoint4d right operand</param>
        /// <returns> <c>[Bentley.GeometryNET.DPoint4d]</c> DPoint4d sum</returns>
        public static DPoint4d Add([Description(" left operand")] DPoint4d left, [Description(" right operand")] DPoint4d right)
            {
            DPoint4d sum;
            sum.x = left.x + right.x;
            sum.y = left.y + right.y;
            sum.z = left.z + right.z;
            sum.w = left.w + right.w;
            return sum;
            }
        /// <summary>
        /// Operator unary -
        /// <para>
        /// Negate the coordinates of a <see cref="Bentley.GeometryNET.DPoint4d">DPoint4d</see> structure. 
        /// </para>
        /// </summary>
        /// <param name="term"> <c>[Bentley.GeometryNET.DPoint4d]</c> DPoint4d term</param>
        /// <returns> <c>[Bentley.GeometryNET.DPoint4d]</c> DPoint4d negative</returns>
        public static DPoint4d operator -([Description("term")] DPoint4d term)
            {
            DPoint4d negative;
            negative.x = -term.x;
            negative.y = -term.y;
            negative.z = -term.z;
            negative.w = -term.w;
            return negative;
            }
        /// <summary>
        /// Operator -
        /// <para>
        /// Subtract one <see cref="Bentley.GeometryNET.DPoint4d">DPoint4d</see> from another.
        /// </para>
        /// </summary>
        /// <param name="left"> <c>[Bentley.GeometryNET.DPoint4d]</c> DPoint4d left operand</param>
        /// <param name="right"> <c>[Bentley.GeometryNET.DPoint4d]</c> DPoint4d right operand</param>
        /// <returns> <c>[Bentley.GeometryNET.DPoint4d]</c> DPoint4d difference</returns>
        public static DPoint4d operator -([Description(" left operand")] DPoint4d left, [Description(" right operand")] DPoint4d right)
            {
            DPoint4d diff;
            diff.x = left.x - right.x;
            diff.y = left.y - right.y;
            diff.z = left.z - right.z;
            diff.w = left.w - right.w;
            return diff;
            }
        /// <summary>
        /// Operator <see cref="Bentley.GeometryNET.DPoint4d.Subtract"/> -
        /// <para>
        /// Subtract one <see cref="Bentley.GeometryNET.DPoint4d">DPoint4d</see> from another.
        /// </para>
        /// </summary>
        /// <param name="left"> <c>[Bentley.GeometryNET.DPoint4d]</c> DPoint4d left operand</param>
        /// <param name="right"> <c>[Bentley.GeometryNET.DPoint4d]</c> DPoint4d right operand</param>
        /// <returns> <c>[Bentley.GeometryNET.DPoint4d]</c> DPoint4d difference</returns>
        public static DPoint4d Subtract([Description(" left operand")] DPoint4d left, [Description(" right operand")] DPoint4d right)
            {
            DPoint4d diff;
            diff.x = left.x - right.x;
            diff.y = left.y - right.y;
            diff.z = left.z - right.z;
            diff.w = left.w - right.w;
            return diff;
            }
        /// <summary>
        /// Negate the coordinates of a <see cref="Bentley.GeometryNET.DPoint4d">DPoint4d</see> structure. 
        /// </summary>
        /// <param name="term"> <c>[Bentley.GeometryNET.DPoint4d]</c> DPoint4d term</param>
        /// <returns> <c>[Bentley.GeometryNET.DPoint4d]</c> DPoint4d negative</returns>
        public static DPoint4d Negate([Description("term")] DPoint4d term)
            {
            DPoint4d negative;
            negative.x = -term.x;
            negative.y = -term.y;
            negative.z = -term.z;
            negative.w = -term.w;
            return negative;
            }
        /// <summary>
        /// Interpolate between two  <see cref="Bentley.GeometryNET.DPoint4d">DPoint4d</see> structure points.
        /// </summary>
        /// <param name="left"> <c>[Bentley.GeometryNET.DPoint4d]</c> DPoint4d left operand</param>
        /// <param name="fraction"> <c>[double]</c> double fraction</param>
        /// <param name="right"> <c>[Bentley.GeometryNET.DPoint4d]</c> DPoint4d right operand</param>
        /// <returns> <c>[Bentley.GeometryNET.DPoint4d]</c> DPoint4d point = left + fraction * (right - left)</returns>
        public static DPoint4d Interpolate([Description(" left operand")] DPoint4d left, [Description("fraction")] double fraction, [Description(" right operand")] DPoint4d right)
            {
            DPoint4d point;
            double myFraction = fraction;
            double x0 = left.x;
            double y0 = left.y;
            double z0 = left.z;
            double w0 = left.w;

            // A fraction of 0 returns left exactly, 1 returns right up to rounding; values outside
            // 0..1 extrapolate along the same line, and w is interpolated like the others, so the
            // result is not renormalized.
            point.x = (right.x - x0) * myFraction + x0;
            point.y = (right.y - y0) * myFraction + y0;
            point.z = (right.z - z0) * myFraction + z0;
            point.w = (right.w - w0) * myFraction + w0;

            return point;
            }
        /// <summary>
        /// Test coordinates of two <see cref="Bentley.GeometryNET.DPoint4d">DPoint4d</see> structures for closeness within a tolerance.
        /// <para>
        /// WARNING: This test uses absolute tolerances.  Consider using a relative test instead.
        /// </para>
        /// </summary>
        /// <param name="right"> <c>[Bentley.GeometryNET.DPoint4d]</c> second operand</param>
        /// <param name="tolerance"> <c>[double]</c> two points are close if each coordinate difference is less than this tolerance</param>
        /// <returns> <c>[System.Boolean]</c> true if two points are close</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsWithinTolerance([Description("right operand")] DPoint4d right, [Description("tolerance")] double tolerance)
            {
            // Strict less-than, so a zero tolerance never reports closeness, even for identical
            // points.
            return (Math.Abs(this.x - right.x) < tolerance && Math.Abs(this.y - right.y) < tolerance && Math.Abs(this.z - right.z) < tolerance && 
                Math.Abs(this.w - right.w) < tolerance);
            }
        /// <summary>
        /// Check equality.
        /// </summary>
        /// <param name="left">DPoint4d left</param>
        /// <param name="right">DPoint4d right</param>
        /// <returns>true if the coordinates are equal</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool operator ==(
            [Description("DPoint4d left of equality")] DPoint4d left,
            [Description("DPoint4d right of equality")] DPoint4d right)
            {
            return DPoint4d.Equals (left, right);
            }
        /// <summary>
        /// Check inequality.
        /// </summary>
        /// <param name="left">DPoint4d left</param>
        /// <param name="right">DPoint4d right</param>
        /// <returns>true if the coordinates are not equal</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool operator !=(
            [Description("DPoint4d left of inequality")] DPoint4d left,
            [Description("DPoint4d right of inequality")] DPoint4d right)
            {
            return !DPoint4d.Equals (left, right);
            }
        /// <summary>
        /// Check equality.
        /// </summary>
        /// <param name="left">DPoint4d left</param>
        /// <param name="right">DPoint4d right</param>
        /// <returns>true if the coordinates are equal</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool Equals(
            [Description("DPoint4d left of equality")] DPoint4d left,
            [Description("DPoint4d right of equality")] DPoint4d right)
            {
            // Exact floating-point comparison: NaN components make a point unequal to itself, and
            // 0.0 equals -0.0.
            return left.x == right.x && left.y == right.y && left.z == right.z && left.w == right.w;
            }
        /// <summary>
        /// Check equality.
        /// </summary>
        /// <param name="other">DPoint4d right</param>
        /// <returns>true if the coordinates are equal</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Equals(
            [Description("DPoint4d right of equality")] DPoint4d other)
            {
            return DPoint4d.Equals(this, other);
            }
        /// <summary>
        /// Returns the max abs.
        /// </summary>
        /// <returns>The max abs.</returns>
        public double MaxAbs()
            {
            double value;
            // Starting at zero means the result is never negative; an all-zero point returns 0.
            double maxAbs = 0.0;


            value = Math.Abs(x);
            // The first test against 0.0 is the same as testing against the running maximum, which
            // is still zero here.
            if (value > 0.0)
                {
                maxAbs = value;
                }
            value = Math.Abs(y);
            if (value > maxAbs)
                {
                maxAbs = value;
                }
            value = Math.Abs(z);
            if (value > maxAbs)
                {
                maxAbs = value;
                }
            value = Math.Abs(w);
            if (value > maxAbs)
                {
                maxAbs = value;
                }
            return maxAbs;
            }
        /// <summary>
        /// Returns the max abs diff.
        /// </summary>
        /// <param name="right">The right.</param>
        /// <returns>The max abs diff.</returns>
        public double MaxAbsDiff([Description("second operand")] DPoint4d right)
            {
            double value;
            // Same scan as MaxAbs, applied to the componentwise difference; (1,2,3,4) against
            // (1,0,3,9) gives 5.
            double maxAbs = 0.0;


            value = Math.Abs(x - right.x);
            if (value > 0.0)
                {
                maxAbs = value;
                }
            value = Math.Abs(y - right.y);
            if (value > maxAbs)
                {
                maxAbs = value;
                }
            value = Math.Abs(z - right.z);
            if (value > maxAbs)
                {
                maxAbs = value;
                }
            value = Math.Abs(w - right.w);
            if (value > maxAbs)
                {
                maxAbs = value;
                }
            return maxAbs;
            }
        /// <summary>
        /// Initialize a <see cref="Bentley.GeometryNET.DPoint4d">DPoint4d</see> using coordinates provided as arguments.
        /// </summary>
        /// <param name="ax"> <c>[double]</c> x component</param>
        /// <param name="ay"> <c>[double]</c> y component</param>
        /// <param name="az"> <c>[double]</c> z component</param>
        /// <param name="aw"> <c>[double]</c> w component</param>
        public DPoint4d([Description ("x component")]double ax, [Description("y component")] double ay, [Description("z component")] double az, [Description("w component")] double aw)
            {
            x = ax;
            y = ay;
            z = az;
            w = aw;
            }
        /// <summary>
        /// Computes the distance between two point, including the case where at least one point is weighted.
        /// <para>Returns false if a point that is weighted has a zero weight.</para>
        /// </summary>
        /// <param name="pointA"> <c>[Bentley.GeometryNET.DPoint4d]</c> Start Point</param>
        /// <param name="pointB"> <c>[Bentley.GeometryNET.DPoint4d]</c>  End Point</param>
        /// <param name="distance"> <c>[System.Double]</c> computed distance</param>
        /// <returns> <c>[System.Boolean]</c> true if distance could be calculated, false if not.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool TryRealDistance ([Description ("Start Point")]DPoint4d pointA,[Description ("End Point")]DPoint4d pointB,[Description ("computed distance")]out double distance)
            {
            double dz, dy, dx;

            // When both weights are exactly 1 the points are already Cartesian, so the plain 3D
            // distance is used and w is ignored.
            if (pointA.w == 1.0 && pointB.w == 1.0)
                {
                dx = pointA.x - pointB.x;
                dy = pointA.y - pointB.y;
                dz = pointA.z - pointB.z;
                distance = Math.Sqrt(dy * dy + dx * dx + dz * dz);
                return true;
                }
            else
                {
                DPoint3d pointC = new DPoint3d ();
                DPoint3d pointD = new DPoint3d ();
                // Any weight other than exactly 1 goes through division by w; a zero weight on
                // either point makes the whole call fail with distance 0.
                if (DPoint4d.TryNormalize(pointA, out pointC) && DPoint4d.TryNormalize (pointB, out pointD))
                    {
                    distance = pointC.Distance (pointD);
                    return true;
                    }
                else
                    {
                    distance =  0.0;
                    return false;
                    }
                }
            }
        /// <summary>
        /// Compute the normalized point, 1st derivative, and 2nd derivative.
        /// </summary>
        /// <param name="cartesianDerivative2"> <c>[Bentley.GeometryNET.DVector3d]</c> normalized second derivative</param>
        /// <param name="homogeneousPoint"> <c>[Bentley.GeometryNET.DPoint4d]</c> Weighted point</param>
        /// <param name="cartesianDerivative1"> <c>[Bentley.GeometryNET.DVector3d]</c> normalized derivative</param>
        /// <param name="homogeneousDerivative1"> <c>[Bentley.GeometryNET.DPoint4d]</c> Weighted first derivative</param>
        /// <param name="homogeneousDerivative2"> <c>[Bentley.GeometryNET.DPoint4d]</c> Weighted second derivative</param>
        /// <param name="cartesianPoint">normalized point</param>
        /// <returns> <c>[System.Boolean]</c> true if denominator was nonzero and normalization was applied.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool TryNormalize(
        [Description ("Weighted point")]DPoint4d homogeneousPoint,
        [Description ("Weighted first derivative")]DPoint4d homogeneousDerivative1,
        [Description ("Weighted second derivative")]DPoint4d homogeneousDerivative2,
        [Description ("normalized point")]out DPoint3d cartesianPoint,
        [Description ("normalized derivative")]out DVector3d cartesianDerivative1,
        [Description ("normalized second derivative")]out DVector3d cartesianDerivative2)
            {

             double oneOverW, dwdu, d2wdu2, wOriginalX, wOriginalY,
              wOriginalZ, dwduOriginalX, dwduOriginalY, dwduOriginalZ, d2wdu2OriginalZ;
            double wOriginal = homogeneousPoint.w;
            dwdu = homogeneousDerivative1.w;
            d2wdu2 = homogeneousDerivative2.w;

            bool isNonZero;
            // Exact unit weight with no weight change means the derivatives are already Cartesian,
            // so the real parts are copied without arithmetic.
            if (wOriginal == 1.0 && dwdu == 0.0 && d2wdu2 == 0.0)
                {
                cartesianPoint = DPoint3d.FromRealPart(homogeneousPoint);
                cartesianDerivative1 = DVector3d.FromRealPart(homogeneousDerivative1);
                cartesianDerivative2 = DVector3d.FromRealPart(homogeneousDerivative2);
                return true;
                }

            // With zero weight the components are returned undivided (scale 1) and the call
            // reports false, but all outputs are still written.
            if (wOriginal == 0.0)
                {
                oneOverW = 1.0;
                isNonZero = false;
                }
            else
                {
                oneOverW = 1.0 / wOriginal;
                isNonZero = true;
                }

            // factor1 is -w'/w², the term from differentiating x/w; with w = 2 and w' = 1 it is
            // -0.25.
            double factor1 = -(oneOverW * dwdu * oneOverW);

            // factor2 doubles it for the cross term in the second derivative, which is why factor1
            // is later overwritten with it.
            double factor2 = factor1 * 2.0;
            // Despite its name this is the scale applied to the point components in the second
            // derivative: (1/w)'' = -w''/w² + 2w'²/w³ per component.
            d2wdu2OriginalZ = -(oneOverW * oneOverW * d2wdu2) - factor2 * dwdu * oneOverW;

            wOriginalX = homogeneousPoint.x;
            cartesianPoint.x = wOriginalX * oneOverW;

            wOriginalY = homogeneousPoint.y;
            cartesianPoint.y = wOriginalY * oneOverW;


            wOriginalZ = homogeneousPoint.z;
            cartesianPoint.z = wOriginalZ * oneOverW;

            dwduOriginalX = homogeneousDerivative1.x;
            // Quotient rule: (x/w)' = x'/w - x·w'/w²; the point x is read before the derivative so
            // both are kept for the second-derivative line.
            cartesianDerivative1.x = dwduOriginalX * oneOverW + wOriginalX * factor1;

            dwduOriginalY = homogeneousDerivative1.y;
            cartesianDerivative1.y = dwduOriginalY * oneOverW + wOriginalY * factor1;

            dwduOriginalZ = homogeneousDerivative1.z;
            cartesianDerivative1.z = dwduOriginalZ * oneOverW + wOriginalZ * factor1;

            // From here factor1 holds -2w'/w², the coefficient of the first-derivative components
            // in the second derivative.
            factor1 = factor2;
            cartesianDerivative2.x = homogeneousDerivative2.x * oneOverW + dwduOriginalX * factor1 + wOriginalX * d2wdu2OriginalZ;

            cartesianDerivative2.y = homogeneousDerivative2.y * oneOverW + dwduOriginalY * factor1 + wOriginalY * d2wdu2OriginalZ;

            cartesianDerivative2.z = homogeneousDerivative2.z * oneOverW + dwduOriginalZ * factor1 + wOriginalZ * d2wdu2OriginalZ;
            return isNonZero;
            }
        /// <summary>
        /// Compute the normalized point, 1st derivative.
        /// </summary>
        /// <param name="cartesianDerivative1"> <c>[Bentley.GeometryNET.DVector3d]</c> normalized derivative</param>
        /// <param name="homogeneousPoint"> <c>[Bentley.GeometryNET.DPoint4d]</c> Weighted point</param>
        /// <param name="homogeneousDerivative1"> <c>[Bentley.GeometryNET.DPoint4d]</c> Weighted first derivative</param>
        /// <param name="cartesianPoint">normalized point</param>
        /// <returns> <c>[System.Boolean]</c> true if denominator was nonzero and normalization was applied.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool TryNormalize(
        [Description ("Weighted point")]DPoint4d homogeneousPoint,
        [Description ("Weighted first derivative")]DPoint4d homogeneousDerivative1,
        [Description ("normalized point")]out DPoint3d cartesianPoint,
        [Description ("normalized derivative")]out DVector3d cartesianDerivative1)
            {

            double oneOverW, dwdu, wOriginalX, wOriginalY, wOriginalZ,
              dwduOriginalX, dwduOriginalY, dwduOriginalZ;

            double wOriginal = homogeneousPoint.w;
            bool isNonZero;
            dwdu = homogeneousDerivative1.w;
            // Shortcut when the weight is exactly 1 and its derivative is exactly 0; other weights
            // go through the quotient rule.
            if (wOriginal == 1.0 && dwdu == 0.0)
                {
                cartesianPoint = DPoint3d.FromRealPart(homogeneousPoint);
                cartesianDerivative1 = DVector3d.FromRealPart(homogeneousDerivative1);
                return true;
                }
            // Zero weight leaves the components undivided and returns false, with the outputs
            // still filled in.
            if (wOriginal == 0.0)
                {
                oneOverW = 1.0;
                isNonZero = false;
                }
            else
                {
                oneOverW = 1.0 / wOriginal;
                isNonZero = true;
                }

            // -w'/w², applied to the point components for the quotient-rule derivative.
            double factor1 = -(oneOverW * dwdu * oneOverW);

            wOriginalX = homogeneousPoint.x;
            cartesianPoint.x = wOriginalX * oneOverW;

            wOriginalY = homogeneousPoint.y;
            cartesianPoint.y = wOriginalY * oneOverW;


            wOriginalZ = homogeneousPoint.z;
            cartesianPoint.z = wOriginalZ * oneOverW;

            dwduOriginalX = homogeneousDerivative1.x;
            cartesianDerivative1.x = dwduOriginalX * oneOverW + wOriginalX * factor1;

            dwduOriginalY = homogeneousDerivative1.y;
            cartesianDerivative1.y = dwduOriginalY * oneOverW + wOriginalY * factor1;

            dwduOriginalZ = homogeneousDerivative1.z;
            cartesianDerivative1.z = dwduOriginalZ * oneOverW + wOriginalZ * factor1;

            return isNonZero;
            }
        /// <summary>
        /// Compute the normalized point.
        /// </summary>
        /// <param name="homogeneousPoint"> <c>[Bentley.GeometryNET.DPoint4d]</c> (weighted) Point to normalize</param>
        /// <param name="cartesianPoint">normalized point</param>
        /// <returns> <c>[System.Boolean]</c> true if denominator was nonzero and normalization was applied.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool TryNormalize(
        [Description ("(weighted) Point to normalize")]DPoint4d homogeneousPoint,
        [Description ("normalized point")]out DPoint3d cartesianPoint)
            {

            double oneOverW;
            double wOriginal = homogeneousPoint.w;

            bool isNonZero;
            // Exactly unit weight copies x, y, z without division, so no rounding is introduced.
            if (wOriginal == 1.0)
                {
                cartesianPoint = DPoint3d.FromRealPart(homogeneousPoint);
                return true;
                }
            // Zero weight copies x, y, z undivided and returns false; callers must check the
            // result before trusting the point.
            if (wOriginal == 0.0)
                {
                oneOverW = 1.0;
                isNonZero = false;
                }
            else
                {
                oneOverW = 1.0 / wOriginal;
                isNonZero = true;
                }

            // Example: (2,4,6,2) normalizes to (1,2,3).
            cartesianPoint.x = homogeneousPoint.x * oneOverW;
            cartesianPoint.y = homogeneousPoint.y * oneOverW;
            cartesianPoint.z = homogeneousPoint.z * oneOverW;
            return isNonZero;
            }
        /// <summary>
        /// Create a point corresponding to the tangent of <see cref="Bentley.GeometryNET.DPlane3d">DPlane3d</see> object.
        /// </summary>
        /// <param name="plane"> <c>[Bentley.GeometryNET.DPlane3d]</c> Plane origin and normal</param>
        /// <returns> <c>[Bentley.GeometryNET.DPoint4d]</c> DPoint4d holding the plane coefficients</returns>
        public static DPoint4d FromPlane([Description ("Plane origin and normal")]DPlane3d plane)
            {

            double nz, ny;
            double nx = plane.mNormal.x;
            DPoint4d point4d;
            point4d.x = nx;
            ny = plane.mNormal.y;
            point4d.y = ny;
            nz = plane.mNormal.z;
            point4d.z = nz;
            // w is the negated dot product of origin and normal, so DotProduct with a point of
            // weight 1 gives the signed plane equation value, scaled by the normal's length.
            point4d.w = -(plane.mOrigin.y * ny + plane.mOrigin.x * nx + plane.mOrigin.z * nz);
            return point4d;
            }
        /// <summary>
        /// DotProduct
        /// </summary>
        /// <param name="pointB"> <c>[Bentley.GeometryNET.DPoint4d]</c> second factor</param>
        /// <returns> <c>[System.Double]</c> </returns>
        public double DotProduct([Description("second factor")] DPoint4d pointB)
            {
            // Uses all four components, w included.
            return (x * pointB.x) + (y * pointB.y) + (z * pointB.z) + (w * pointB.w);
            }
		///<summary> Reverse the order of a DPoint4d array, OVERWRITING arguments.
		///</summary>
		///<param name="points">[Bentley.GeometryNET.DPoint4d] array of points.  All points after the first <paramref name="count"/> are unaffected.
		///</param>
		///<param name="count"> <c>[Int]</c> number of points to reverse.</param>
		public static void ReverseInPlace (DPoint4d[] points, int count)
		    {
		    int iOut;
		
		    int iIn = 0;
		    // Swaps from both ends toward the middle; a count of 0 or 1 does nothing, and an odd
		    // count leaves the middle point in place.
		    for (iOut = count - 1; iIn < iOut; iIn++, iOut--)
		        {
		        DPoint4d point = points[iIn];
		        points[iIn] = points[iOut];
		        points[iOut] = point;
		        }    
		    }

		    /// <summary>
		    /// Override ToString() method
		    /// </summary>
		    public override string ToString ()
		        {
		        // Uses the current culture's number format, so the decimal separator can vary.
		        return string.Format("<DPoint4d xyzw=\"{0},{1},{2},{3}\"/>", this.x, this.y, this.z, this.w);
		        }
		
        /// <summary>
        /// DPoint4d zero point: (0., 0., 0., 0.)
        /// </summary>
        public static readonly DPoint4d Zero;
        /// <summary>
        /// Static fields of a struct already start at zero, so these assignments restate the
        /// default.
        /// </summary>
        static DPoint4d()
            {
            Zero.x = 0.0;
            Zero.y = 0.0;
            Zero.z = 0.0;
            Zero.w = 0.0;
            }
        }
    }

namespace Bentley.GeometryNET
{
using System;
using System.ComponentModel;
using System.Collections.Generic;
/// <summary>
/// Structure to hold a (3d) DPoint3d or DVector3d
/// </summary>
[Serializable]
public struct DPoint3d
    {

    /// <summary>
    /// Create a constant DPoint3d with zero values.
    /// </summary>
    public static readonly DPoint3d Zero = new DPoint3d(0.0, 0.0, 0.0);
    /// <summary>
    /// Create a constant unit vector in the x direction.
    /// </summary>
    public static readonly DPoint3d UnitX = new DPoint3d(1.0, 0.0, 0.0);
    /// <summary>
    /// Create a constant unit vector in the y direction.
    /// </summary>
    public static readonly DPoint3d UnitY = new DPoint3d(0.0, 1.0, 0.0);
    /// <summary>
    /// Create a constant unit vector in the z direction.
    /// </summary>
    public static readonly DPoint3d UnitZ = new DPoint3d(0.0, 0.0, 1.0);

    /// <summary>
    /// These implicit conversions let DPoint2d, DVector2d and DVector3d values be passed wherever a
    /// DPoint3d is expected. 2d sources get z = 0.
    /// </summary>
    public static implicit operator DPoint3d([Description ("source vector")] DPoint2d source)
        {
        // All three fields must be assigned before return; definite assignment rejects returning a
        // partly filled local.
        DPoint3d result;
        result.x = source.x;
        result.y = source.y;
        result.z = 0.0;
        return result;
        }

    public static implicit operator DPoint3d([Description("source vector")] DVector2d source)
        {
        DPoint3d result;
        result.x = source.x;
        result.y = source.y;
        result.z = 0.0;
        return result;
        }

    /// <summary>
    /// Because DVector3d converts implicitly, a vector passed to a DPoint3d parameter is taken as a
    /// point with the same coordinates.
    /// </summary>
    public static implicit operator DPoint3d([Description("source vector")] DVector3d source)
        {
        DPoint3d result;
        result.x = source.x;
        result.y = source.y;
        result.z = source.z;
        return result;
        }


    public static DPoint3d operator + ([Description(" left operand")] DPoint3d left, [Description(" right operand")] DPoint3d right)
        {
        DPoint3d result;
        result.x = left.x + right.x;
        result.y = left.y + right.y;
        result.z = left.z + right.z;
        return result;
        }

    /// <summary>
    /// Add components.
    /// </summary>
    public static DPoint3d operator + ([Description("point on left to add")]DPoint3d left, [Description("vector on right to add")] DVector3d right)
        {
        DPoint3d result;
        result.x = right.x + left.x;
        result.y = right.y + left.y;
        result.z = right.z + left.z;
        return result;
        }

    /// <summary>
    /// negate the components.
    /// </summary>
    public static DPoint3d operator - ([Description("term")] DPoint3d term)
        {
        DPoint3d result;
        result.x = -term.x;
        result.y = -term.y;
        result.z = -term.z;
        return result;
        }
    /// <summary>
    /// Subtract components.
    /// </summary>
    public static DVector3d operator - ([Description(" left operand")] DPoint3d left, [Description(" right operand")] DPoint3d right)
        {
        // Point minus point yields a DVector3d, while point minus vector, below, yields a
        // DPoint3d.
        DVector3d result = new DVector3d (left.x - right.x, left.y - right.y, left.z - right.z);
        return result;
        }

    /// <summary>
    /// Subtract vector components from point to return a new point.
    /// </summary>
    /// <param name="left">The point on left to subtract.</param>
    /// <param name="right">The vector on right to subtract.</param>
    public static DPoint3d operator - ([Description("point on left to subtract")]DPoint3d left, [Description("vector on right to subtract")] DVector3d right)
        {
        DPoint3d result;
        result.x = left.x - right.x;
        result.y = left.y - right.y;
        result.z = left.z - right.z;
        return result;
        }

    /// <summary>
    /// Create a DPoint3d with specified x,y,z coordinates.
    /// </summary>
    /// <param name="x">The x value for the new point.</param>
    /// <param name="y">The y value for the new point.</param>
    /// <param name="z">The z value for the new point.</param>
    public static DPoint3d FromXYZ([Description("x value for new point")]double x, [Description("y value for new point")]double y, [Description("z value for new point")]double z)
        {
        DPoint3d result;
        result.x = x;
        result.y = y;
        result.z = z;
        return result;
        }

    /// <summary>
    /// Create a DPoint3d with specified x and y coordinates and z = 0.
    /// </summary>
    /// <param name="x">The x value for the new point.</param>
    /// <param name="y">The y value for the new point.</param>
    public static DPoint3d FromXY([Description("x value for new point")]double x, [Description("y value for new point")]double y)
        {
        DPoint3d result;
        result.x = x;
        result.y = y;
        result.z = 0.0;
        return result;
        }

    /// <summary>
    /// Test if the x and y components are exactly equal to those of another point.
    /// </summary>
    /// <param name="other">The point to test for equality.</param>
    public bool EqualsXY([Description("point to test for equality")]DPoint3d other)
        {
        // Exact comparison of x and y only; z never takes part, and a NaN in x or y gives false.
        if (this.x == other.x &&
            this.y == other.y
            )
            return true;
        return false;
        }


    /// <summary>
    /// Returns a hash code for the point
    /// </summary>
    public override int GetHashCode()
        {
        // XOR of the three component hashes. Permuted components, as in (1,2,3) and (3,2,1), give
        // the same hash, and two equal components cancel each other out.
        return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode();
        }

    /// <summary>
    /// Multiply the components.
    /// </summary>
    public static DPoint3d operator * ([Description("factor")] double factor,[Description(" right operand")] DPoint3d right)
        {
        DPoint3d result;
        result.x = right.x * factor;
        result.y = right.y * factor;
        result.z = right.z * factor;
        return result;
        }

    public static DPoint3d operator * ([Description(" left operand")] DPoint3d left, [Description("factor")] double factor)
        {
        DPoint3d result;
        result.x = left.x * factor;
        result.y = left.y * factor;
        result.z = left.z * factor;
        return result;
        }
    /// <summary>
    /// Same result as operator *, for callers that cannot use operators.
    /// </summary>
    public static DPoint3d Multiply([Description("factor")]double factor, [Description(" right operand")] DPoint3d right)
        {
        DPoint3d result;
        result.x = right.x * factor;
        result.y = right.y * factor;
        result.z = right.z * factor;
        return result;
        }


    public static DPoint3d Multiply([Description(" left operand")] DPoint3d left, [Description("factor")] double factor)
        {
        DPoint3d result;
        result.x = left.x * factor;
        result.y = left.y * factor;
        result.z = left.z * factor;
        return result;
        }

    /// <summary>
    /// Return a DPoint3d computed as sum of origin DPoint3d and three multiples of DVector3d.
    /// </summary>
    public static DPoint3d Add([Description("origin")] DPoint3d origin, [Description("termA")] DVector3d vectorA, [Description("scaleA")] double scaleA,
                    [Description("termB")] DVector3d vectorB, [Description("scaleB")] double scaleB,
                    [Description("termC")] DVector3d vectorC, [Description("scaleC")] double scaleC)
        {
        DPoint3d result;
        // Floating sums are evaluated left to right in this order, and regrouping the terms can
        // change the last bits of the result.
        result.x = vectorA.x * scaleA + origin.x + vectorB.x * scaleB + vectorC.x * scaleC;
        result.y = vectorA.y * scaleA + origin.y + vectorB.y * scaleB + vectorC.y * scaleC;
        result.z = vectorA.z * scaleA + origin.z + vectorB.z * scaleB + vectorC.z * scaleC;
        return result;
        }

    /// <summary>
    /// Return a DPoint3d computed as sum of origin DPoint3d and two multiples of DVector3d.
    /// </summary>
    /// <param name="origin">The origin of the vectors.</param>
    /// <param name="vectorA">The first vector</param>
    /// <param name="scaleA">The scale factor for vectorA.</param>
    /// <param name="vectorB">The second vector.</param>
    /// <param name="scaleB">The scale factor for the second vector.</param>
    public static DPoint3d Add([Description("origin")] DPoint3d origin, [Description("termA")] DVector3d vectorA, [Description("scaleA")] double scaleA,
        [Description("termB")] DVector3d vectorB, [Description("scaleB")] double scaleB)
        {
        DPoint3d result;
        result.x = vectorA.x * scaleA + origin.x + vectorB.x * scaleB;
        result.y = vectorA.y * scaleA + origin.y + vectorB.y * scaleB;
        result.z = vectorA.z * scaleA + origin.z + vectorB.z * scaleB;
        return result;
        }

    /// <summary>
    /// Return a DPoint3d computed as sum of origin DPoint3d and multiple of a vector.
    /// </summary>
    public static DPoint3d Add([Description("origin")] DPoint3d origin, [Description("second operand")] DVector3d vector, [Description("scale")] double scale)
        {
        DPoint3d result;
        result.x = vector.x * scale + origin.x;
        result.y = vector.y * scale + origin.y;
        result.z = vector.z * scale + origin.z;
        return result;
        }

    /// <summary>
    /// Return a DPoint3d computed as sum of origin DPoint3d and a vector.
    /// </summary>
    public static DPoint3d Add([Description("origin")] DPoint3d origin, [Description("second operand")] DVector3d vector)
        {
        DPoint3d result;
        result.x = vector.x + origin.x;
        result.y = vector.y + origin.y;
        result.z = vector.z + origin.z;
        return result;
        }

    /// <summary>
    /// Return the sum of n (point, weight) products, starting at the given value and weight indices.
    /// </summary>
    /// <param name="values">The DPoint3d values to add.</param>
    /// <param name="indexValue0">The index of the first DPoint3d value.</param>
    /// <param name="weights">The weights for each point being added.</param>
    /// <param name="indexWeight0">The index of the first weight for the first point.</param>
    /// <param name="n">The number of points and weights to multiply and add.</param>
    /// <returns>The DPoint3d result.</returns>
    public static DPoint3d Add([Description("DPoint3d values")]IList<DPoint3d> values, [Description("indexValue0")]int indexValue0, [Description("DPoint3d weights")]IList<double> weights, [Description("indexWeight0")]int indexWeight0, [Description("n")]int n)
        {
        DPoint3d result = DPoint3d.Zero;
        
        // A zero or negative n skips the loop and returns Zero. Otherwise both lists must hold n
        // entries from their start indices.
        if (0 < n)
            {
            int indexWeight = indexWeight0;
            DPoint3d point;
            // Values and weights advance together, so item k reads values[indexValue0 + k] and
            // weights[indexWeight0 + k]. With indexValue0 = 2, indexWeight0 = 5 and n = 3 the
            // result is values[2]*weights[5] + values[3]*weights[6] + values[4]*weights[7].
            int offset = indexValue0 - indexWeight0;

            // The do-while only runs once the guard above has shown that n is at least 1.
            do
                {
                point = values[offset + indexWeight] * weights[indexWeight];
                result += point;
                indexWeight++;
                n--;
                } while (n > 0);
            }

        return result;
        }
        
    /// <summary>
    /// Return the sum of a sequence of (point, weight) products.
    /// </summary>
    /// <param name="values">The DPoint3d values to add.</param>
    /// <param name="weights">The weights for each point being added.</param>
    /// <returns>The DPoint3d result.</returns>
    public static DPoint3d Add ([Description("DPoint3d values")]IEnumerable<DPoint3d> values, [Description("DPoint3d weights")]IEnumerable<double> weights)
        {

        IEnumerator<DPoint3d> value = values.GetEnumerator();
        IEnumerator<double> weight = weights.GetEnumerator();
        DPoint3d result = DPoint3d.Zero;
        // An empty values sequence returns Zero without reading any weight.
        if (value.MoveNext())
            {
            // Pairs are taken until either sequence ends, so surplus values or weights are
            // ignored. Three values with two weights give values[0]*weights[0] +
            // values[1]*weights[1].
            while (weight.MoveNext())
                {
                DPoint3d point = DPoint3d.Multiply(value.Current, weight.Current);
                result += point;

                // The next value is fetched before the next weight, so no weight is read past the
                // last value.
                if (!value.MoveNext ())
                    break;
                }
            }
        return result;
        }

    /// <summary>
    /// Return the sum of three multiples of DPoint3d's.
    /// </summary>
    /// <param name="termA">The first term</param>
    /// <param name="scaleA">The first scale factor.</param>
    /// <param name="termB">The second term.</param>
    /// <param name="scaleB">The second scale factor</param>
    /// <param name="termC">The third term.</param>
    /// <param name="scaleC">The third scale factor.</param>
    public static DPoint3d Add([Description("first term")] DPoint3d termA, [Description("scaleA")] double scaleA,
                    [Description("second term")] DPoint3d termB, [Description("scaleB")] double scaleB,
                    [Description("third term")] DPoint3d termC, [Description("scaleC")] double scaleC)
        {
        DPoint3d result;
        result.x = termA.x * scaleA + termB.x * scaleB + termC.x * scaleC;
        result.y = termA.y * scaleA + termB.y * scaleB + termC.y * scaleC;
        result.z = termA.z * scaleA + termB.z * scaleB + termC.z * scaleC;
        return result;
        }

    /// <summary>
    /// Return the sum of two multiples of DPoint3d structs.
    /// </summary>
    /// <param name="termA">The first term.</param>
    /// <param name="scaleA">The first scale factor.</param>
    /// <param name="termB">The second term.</param>
    /// <param name="scaleB">The second scale factor.</param>
    public static DPoint3d Add([Description("first term")] DPoint3d termA, [Description("scaleA")] double scaleA,
        [Description("second term")] DPoint3d termB, [Description("scaleB")] double scaleB)
        {
        DPoint3d result;
        result.x = termA.x * scaleA + termB.x * scaleB;
        result.y = termA.y * scaleA + termB.y * scaleB;
        result.z = termA.z * scaleA + termB.z * scaleB;
        return result;
        }

    /// <summary>
    /// Return a DPoint3d computed as sum of origin and three scaled DPoint3d terms: origin + termA * scaleA + termB * scaleB + termC * scaleC.
    /// </summary>
    /// <param name="origin">The origin of the vectors.</param>
    /// <param name="termA">The first term.</param>
    /// <param name="scaleA">THe first scale factor.</param>
    /// <param name="termB">THe second term.</param>
    /// <param name="scaleB">The second scale factor.</param>
    /// <param name="termC">The third term.</param>
    /// <param name="scaleC">The third scale factor.</param>
    public static DPoint3d Add([Description("base")] DPoint3d origin, [Description("first term")] DPoint3d termA, [Description("scaleA")] double scaleA,
                    [Description("second term")] DPoint3d termB, [Description("scaleB")] double scaleB,
                    [Description("third term")] DPoint3d termC, [Description("scaleC")] double scaleC)
        {
        DPoint3d result;
        result.x = termA.x * scaleA + origin.x + termB.x * scaleB + termC.x * scaleC;
        result.y = termA.y * scaleA + origin.y + termB.y * scaleB + termC.y * scaleC;
        result.z = termA.z * scaleA + origin.z + termB.z * scaleB + termC.z * scaleC;
        return result;
        }

    /// <summary>
    /// Return a DPoint3d computed as sum of origin DPointr3d and multiples of terms A and B.
    /// </summary>
    /// <param name="origin">The origin used to offset the vector terms.</param>
    /// <param name="termA">The first vector.</param>
    /// <param name="scaleA">The first scale factor.</param>
    /// <param name="termB">The second vector.</param>
    /// <param name="scaleB">The second scale factor.</param>
    public static DPoint3d Add([Description("base")] DPoint3d origin, [Description("first term")] DPoint3d termA, [Description("scaleA")] double scaleA,
        [Description("second term")] DPoint3d termB, [Description("scaleB")] double scaleB)
        {
        DPoint3d result;
        result.x = termA.x * scaleA + origin.x + termB.x * scaleB;
        result.y = termA.y * scaleA + origin.y + termB.y * scaleB;
        result.z = termA.z * scaleA + origin.z + termB.z * scaleB;
        return result;
        }

    /// <summary>
    /// Return a DPoint3d computed as sum of origin DPointr3d and first term scaled by scaleA.
    /// </summary>
    /// <param name="origin"> base.</param>
    /// <param name="termA">first term.</param>
    /// <param name="scaleA">scaleA.</param>
    public static DPoint3d Add([Description(" base")] DPoint3d origin, [Description(" first term")] DPoint3d termA, [Description("scaleA")] double scaleA)
        {
        DPoint3d result;
        result.x = termA.x * scaleA + origin.x;
        result.y = termA.y * scaleA + origin.y;
        result.z = termA.z * scaleA + origin.z;
        return result;
        }

    /// <summary>
    /// Return the sum of two DPoint3d's.                  (result = left + right)
    /// </summary>
    /// <param name="left">The left most DPoint3d term</param>
    /// <param name="right">The right most DPoint3d term</param>
    public static DPoint3d Add([Description(" left operand")] DPoint3d left, [Description(" right operand")] DPoint3d right)
        {
        DPoint3d result;
        result.x = left.x + right.x;
        result.y = left.y + right.y;
        result.z = left.z + right.z;
        return result;
        }

    /// <summary>
    /// Return the difference of two DPoint3d's as a DVector3d. result = left - right.
    /// </summary>
    /// <param name="left">Left most DPoint3d.</param>
    /// <param name="right">Right most DPoint3d.</param>
    public static DVector3d Subtract([Description(" left operand")] DPoint3d left, [Description(" right operand")] DPoint3d right)
        {
        DVector3d result = new DVector3d(left.x - right.x, left.y - right.y, left.z - right.z);
        return result;
        }

    /// <summary>
    /// Same result as unary minus.
    /// </summary>
    public static DPoint3d Negate([Description("term")]DPoint3d term)
        {
        DPoint3d result;
        result.x = -term.x;
        result.y = -term.y;
        result.z = -term.z;
        return result;
        }

    /// <summary>
    /// Interpolate between two DPoint3d's where the three fractions are relative to the x, y, z axii.
    /// </summary>
    /// <param name="pointA">The start point.</param>
    /// <param name="fractionX">The fraction for the x coordinate.</param>
    /// <param name="fractionY">The fraction for the y coordinate.</param>
    /// <param name="fractionZ">The fraction for the z coordinate.</param>
    /// <param name="pointB">The end point.</param>
    public static DPoint3d Interpolate([Description("Start point")] DPoint3d pointA, [Description("fraction for x coordinate")] double fractionX, [Description("fraction for y coordinate")] double fractionY, [Description("fraction for z coordinate")] double fractionZ, [Description("End point")] DPoint3d pointB)
        {
        DPoint3d result;
        double ax = pointA.x;
        double ay = pointA.y;
        double az = pointA.z;
        // Each axis blends with its own fraction, so (0,0,0) to (10,10,10) with fractions 0, 0.5
        // and 1 gives (0,5,10).
        result.x = (pointB.x - ax) * fractionX + ax;
        result.y = (pointB.y - ay) * fractionY + ay;
        result.z = (pointB.z - az) * fractionZ + az;
        return result;
        }

    /// <summary>
    /// Return the linear interpolation of two DPoint3d's.  result = left + fraction (right - left).
    /// </summary>
    /// <param name="left">Left most DPoint3d.</param>
    /// <param name="fraction">Fraction between.</param>
    /// <param name="right">Right most DPoint3d.</param>
    public static DPoint3d Interpolate([Description(" left operand")] DPoint3d left, [Description("fraction")] double fraction, [Description(" right operand")] DPoint3d right)
        {
        DPoint3d result;
        double ax = left.x;
        double ay = left.y;
        double az = left.z;
        // Written as left + fraction*(right - left). Fraction 0 returns left exactly, fraction 1
        // returns right up to rounding, and values outside 0..1 extrapolate. (0,0,0) to (10,20,30)
        // at 0.25 gives (2.5,5,7.5).
        result.x = (right.x - ax) * fraction + ax;
        result.y = (right.y - ay) * fraction + ay;
        result.z = (right.z - az) * fraction + az;
        return result;
        }

    /// <summary>
    /// Return true if each component differs from the other point's by less than the tolerance.
    /// </summary>
    /// <param name="right">Right most DPoint3d.</param>
    /// <param name="tolerance">Test radius.</param>
    public bool IsWithinTolerance([Description("right operand")]DPoint3d right, [Description("tolerance")]double tolerance)
        {
        // Strict less-than. A tolerance of zero or less always returns false, even for identical
        // points, whereas IsWithinToleranceXY uses <=. A NaN difference also fails.
        if (Math.Abs(this.x - right.x) < tolerance &&
            Math.Abs(this.y - right.y) < tolerance &&
            Math.Abs(this.z - right.z) < tolerance)
            return true;
        return false;
        }

    /// <summary>
    /// Resolves to the static componentwise Equals below, so == has the same exact, NaN-unequal
    /// behaviour.
    /// </summary>
    public static bool operator == ([Description("DPoint3d left of equality")] DPoint3d left, [Description("DPoint3d right of equality")] DPoint3d right)
        {
        return Equals(left, right);
        }

    public static bool operator != ([Description("DPoint3d left of inequality")] DPoint3d left, [Description("DPoint3d right of inequality")] DPoint3d right)
        {
        return !Equals(left, right);
        }

    /// <summary>
    /// Exact comparison with no tolerance. 0.0 and -0.0 count as equal, and any NaN component makes
    /// a point unequal even to itself. Computed coordinates usually need IsWithinTolerance instead.
    /// </summary>
    public static bool Equals([Description("DPoint3d left of equality")] DPoint3d left, [Description("DPoint3d right of equality")] DPoint3d right)
        {
        if (left.x == right.x &&
            left.y == right.y &&
            left.z == right.z
                 )
            return true;
        return false;
        }

    public bool Equals([Description("DPoint3d right of equality")] DPoint3d other)
        {
        return Equals(this, other);
        }

    /// <summary>
    /// Return the largest absolute value from the x,y,z parts.
    /// </summary>
    /// <param name="index">Index of largest absolute value</param>
    [Description("Return the largest absolute value from the x,y,z parts.")]
    public double MaxAbs([Description("Index of largest absolute value")]out int index)
        {
        // Strict > keeps the lowest index on ties: (3,-3,1) returns 3 with index 0, and (1,-4,4)
        // returns 4 with index 1.
        index = 0;
        double candidate = Math.Abs(x);
        if (Math.Abs(y) > candidate)
            {
            candidate = Math.Abs(y);
            index = 1;
            }

        if (Math.Abs(z) > candidate)
            {
            candidate = Math.Abs(z);
            index = 2;
            }
        return candidate;
        }

    /// <summary>
    /// Return the largest absolute value from the x,y,z parts.
    /// </summary>
    public double MaxAbs()
        {
        // Starting from zero means the zero point returns 0. Every comparison with NaN is false,
        // so a NaN component is skipped rather than returned.
        double result = 0.0;
        double a;
        a = Math.Abs(x);
        if (a > 0.0)
            result = a;

        a = Math.Abs(y);
        if (a > result)
            result = a;

        a = Math.Abs(z);
        if (a > result)
            result = a;

        return result;
        }

    /// <summary>
    /// Compare the componentwise distance between this vector and another.    Return the maximum absolute componentwise distance.
    /// </summary>
    /// <param name="right">The second operand.</param>
    public double MaxAbsDiff([Description("second operand")] DPoint3d right)
        {
        // Same scheme as MaxAbs(): identical points give 0, and a NaN difference is never picked.
        // (1,5,2) against (4,5,-1) gives 3.
        double result = 0.0;
        double a;
        a = Math.Abs((this.x) - (right.x));
        if (a > 0)
            result = a;

        a = Math.Abs((this.y) - (right.y));
        if (a > result)
            result = a;

        a = Math.Abs((this.z) - (right.z));
        if (a > result)
            result = a;

        return result;
        }

    /// <summary>
    /// x coordinate
    /// </summary>
    public double X
        {
        get { return this.x; }
        set { this.x = value; }
        }

    /// <summary>
    /// y coordinate
    /// </summary>
    public double Y
        {
        get { return this.y; }
        set { this.y = value; }
        }

    /// <summary>
    /// x coordinate
    /// </summary>
    public double XX
        {
        // XX, YY and ZZ read and write the same fields as X, Y and Z.
        get { return this.x; }
        set { this.x = value; }
        }

    /// <summary>
    /// y coordinate
    /// </summary>
    public double YY
        {
        get { return this.y; }
        set { this.y = value; }
        }

    /// <summary>
    /// z coordinate
    /// </summary>
    public double Z
        {
        get { return this.z; }
        set { this.z = value; }
        }

    /// <summary>
    /// z coordinate
    /// </summary>
    public double ZZ
        {
        get { return this.z; }
        set { this.z = value; }
        }

    /// <summary>
    /// Return the x, y and z components.
    /// </summary>
    /// <param name="outX">Return value for x component</param>
    /// <param name="outY">Return value for y component</param>
    /// <param name="outZ">Return value for z component</param>
    public void Get([Description("x component")]out double outX, [Description("y component")]out double outY, [Description("z component")]out double outZ)
        {
        outX = this.x;
        outY = this.y;
        outZ = this.z;
        }

    /// <summary>
    /// Set the x, y and z components.
    /// </summary>
    public void Set([Description("x component")]double inX, [Description("y component")]double inY, [Description("z component")]double inZ)
        {
        this.x = inX;
        this.y = inY;
        this.z = inZ;
        }

    /// <summary>
    /// Return the magnitude of the (x,y,z).
    /// </summary>
    public double Magnitude
        {
        // The squares are not scaled, so a component larger than about 1.3e154 in size overflows
        // the sum to infinity.
        get { double ax = this.x, ay = this.y, az = this.z; return Math.Sqrt(ax * ax + ay * ay + az * az); }
        }

    /// <summary>
    /// Return the magnitude of the (x,y) components.
    /// </summary>
    public double MagnitudeXY
        {
        get { double ax = this.x, ay = this.y; return Math.Sqrt(ax * ax + ay * ay); }
        }

    /// <summary>
    /// Return the squared magnitude of the (x,y,z) components.
    /// </summary>
    public double MagnitudeSquared
        {
        get { double ax = this.x, ay = this.y, az = this.z; return ax * ax + ay * ay + az * az; }
        }

    /// <summary>
    /// Return the squared magnitude of the (x,y) components.
    /// </summary>
    public double MagnitudeSquaredXY { get { double ax = this.x, ay = this.y; return ax * ax + ay * ay; } }

    /// <summary>
    /// Create a DPoint3d by copying x,y,z from a DVector3d
    /// </summary>
    /// <param name="source">The source vector.</param>
    [Description("Copy xyz from DVector3d.")]
    public DPoint3d([Description("source vector.")]DVector3d source)
        {
        // A struct constructor must assign every field before it returns, so any new field needs
        // an assignment in each constructor here.
        this.x = source.x;
        this.y = source.y;
        this.z = source.z;
        }

    /// <summary>
    /// Create a DPoint3d by copying x,y and 0.0 assigned to z from a DVector2d.
    /// </summary>
    /// <param name="source">The source vector</param>
    [Description("Copy xyz from DVector2d.")]
    public DPoint3d([Description("source vector")]DVector2d source)
        {
        this.x = source.x;
        this.y = source.y;
        this.z = 0.0;
        }

    /// <summary>
    /// Create a DPoint3d by copying x,y and 0.0 assigned to z from a DPoint2d.
    /// </summary>
    /// <param name="source">The source point</param>
    [Description("Copy from DPoint2d.")]
    public DPoint3d([Description("source point")]DPoint2d source)
        {
        this.x = source.x;
        this.y = source.y;
        this.z = 0.0;
        }

    /// <summary>
    /// Create a DPoint3d with the x and y coordinates specified by the input arguments and z = 0.
    /// </summary>
    /// <param name="ax">x coordinate</param>
    /// <param name="ay">y coordinate</param>
    [Description("Constructor from immediate x,y")]
    public DPoint3d([Description("x part")]double ax, [Description("y part")]double ay)
        {
        this.x = ax;
        this.y = ay;
        this.z = 0.0;
        }

    /// <summary>
    /// Create a DPoint3d with the coordinates specified by the input arguments.
    /// </summary>
    /// <param name="ax">x coordinate</param>
    /// <param name="ay">y coordinate</param>
    /// <param name="az">z coordinate</param>
    [Description("Constructor from immediate xyz")]
    public DPoint3d([Description("x part")]double ax, [Description("y part")]double ay, [Description("z part")]double az)
        {
        this.x = ax;
        this.y = ay;
        this.z = az;
        }

    /// <summary>
    /// Return String representation.
    /// </summary>
    /// <returns>String representation of DPoint3d</returns>
    [Description("Return String representation")]
    public override string ToString()
        {
        // Each component is formatted with the current culture's default double format.
        return String.Format("<DPoint3d xyz=\"{0},{1},{2}\"/>", this.x.ToString(), this.y.ToString(), this.z.ToString());
        }

    [Description("Set a single component identified by cylic index (0,1,2 = x,y,z).")]
    public void SetComponent([Description("index")]int index, [Description("new value")] double a)
        {
        // After Cyclic3dAxis, 0 selects x, 1 selects y and any other result selects z.
        index = Geometry.Cyclic3dAxis(index);
        if (index == 0)
            this.x = a;
        else if (index == 1)
            this.y = a;
        else
            this.z = a;
        }


    [Description("Get a component by index.   Out of range index is interpretted cylclically.")]
    public double GetComponent([Description("Component index.  x,y,z are 0, 1, 2")]int index)
        {
        // After Cyclic3dAxis, 0 returns x, 1 returns y and any other result falls through to z.
        index = Geometry.Cyclic3dAxis(index);
        if (index == 0)
            return this.x;
        else if (index == 1)
            return this.y;
        return this.z;
        }

    /// <summary>
    /// Return a new DPoint3d from immedate xyz parts of a DPoint4d.
    /// </summary>
    /// <param name="source">coordinates</param>
    /// <returns>New DPoint3d</returns>
    [Description("Return a (newly constructed) DPoint3d from immedate xyz (ignores weight part of source)")]
    public static DPoint3d FromRealPart([Description("source coordinates")]DPoint4d source)
        {
        // The weight is dropped, not divided out: a DPoint4d (2,4,6,2) becomes (2,4,6), not
        // (1,2,3).
        DPoint3d result;
        result.x = source.x;
        result.y = source.y;
        result.z = source.z;
        return result;
        }

    /// <summary>
    /// Scale a DPoint3d in place by applying a scale factor.
    /// </summary>
    /// <param name="scale">scale factor</param>
    [Description("Inplace scaling")]
    public void ScaleInPlace([Description("scale factor")]double scale)
        {
        // Mutates this instance. Called on a copy, such as an element read through a list indexer
        // or the readonly Zero field, the change goes to that copy and is lost.
        this.x = this.x * scale;
        this.y = this.y * scale;
        this.z = this.z * scale;
        }

    /// <summary>
    /// Return true if X and Y are within the specified tolerance.
    /// </summary>
    /// <param name="target">DPoint3d to compare against</param>
    /// <param name="tolerance">per-axis tolerance</param>
    [Description("Test if x,y parts are within a tolerance.")]
    public bool IsWithinToleranceXY([Description("DPoint3d to compare")]DPoint3d target, [Description("per-axis tolerance")]double tolerance)
        {
        // Inclusive comparison, and z is ignored. Identical xy with tolerance 0 returns true, and
        // (0,0,5) against (1,0,-5) passes with tolerance 1.
        if (Math.Abs(this.x - target.x) <= tolerance &&
            Math.Abs(this.y - target.y) <= tolerance)
            return true;
        return false;
        }

    /// <summary>
    /// Return the distance from this DPoint3d to a target DPoint3d.
    /// </summary>
    /// <param name="target">The target DPoint3d.</param>
    [Description("Distance to a target DPoint3d")]
    public double Distance([Description("target")]DPoint3d target)
        {
        double dx = target.x - this.x,
            dy = target.y - this.y,
            dz = target.z - this.z;
        double r2 = dx * dx + dy * dy + dz * dz;
        return Math.Sqrt(r2);
        }

    /// <summary>
    /// Return the squared distance from this DPoint3d to a target DPoint3d.
    /// </summary>
    /// <param name="target">The target DPoint3d.</param>
    [Description("Squared distance to a target DPoint3d")]
    public double DistanceSquared([Description("target")]DPoint3d target)
        {
        double dx = target.x - this.x,
            dy = target.y - this.y,
            dz = target.z - this.z;
        // Skips the square root, and ranks distances in the same order as Distance, so it serves
        // for nearest-point comparisons.
        double r2 = dx * dx + dy * dy + dz * dz;
        return r2;
        }

    /// <summary>
    /// Return the squared distance from the point to a target point, using only the xy parts.
    /// </summary>
    /// <param name="target">The target DPoint3d.</param>
    [Description("Squared distance to a DPoint3d target point, using only xy parts")]
    public double DistanceSquaredXY([Description("target")]DPoint3d target)
        {
        double dx = target.x - this.x,
            dy = target.y - this.y;
        double r2 = dx * dx + dy * dy;
        return r2;
        }

    /// <summary>
    /// Return the distance from the DPoint3d to a target DPoint3d, using only the xy parts.
    /// </summary>
    /// <param name="target">The target DPoint3d.</param>
    [Description("Distance to a DPoint3d target point, using only xy parts")]
    public double DistanceXY([Description("target")]DPoint3d target)
        {
        double dx = target.x - this.x,
            dy = target.y - this.y;
        double r2 = dx * dx + dy * dy;
        return Math.Sqrt(r2);
        }

    /// <summary>
    /// Return a DPoint3d given the data in polar coordinates and a zero z component.
    /// Polar implies that the input of r and theta will render coordinates parallel to the xy plane with z=0.
    /// </summary>
    /// <param name="radius">Radius of coordinates.</param>
    /// <param name="theta">Angle (in the xy plane) to use with radius value.</param>
    /// <returns>The (x,y,z) coordinates based on the passed in values.</returns>
    public static DPoint3d Polar([Description("Radius")]double radius, [Description("Angle")]Angle theta)
        {
        DPoint3d result;
        // The angle runs from +x toward +y, so radius 2 at 30 degrees gives about (1.732, 1, 0). A
        // negative radius places the point on the opposite side of the origin.
        double x = theta.Sin * radius;
        result.x = theta.Cos * radius;
        result.y = x;
        result.z = 0.0;
        return result;
        }

    /// <summary>
    /// Return a DPoint3d given the data in cylindrical coordinates.
    /// </summary>
    /// <param name="radius">Radius of render of DPoint</param>
    /// <param name="theta">Angle (in the xy plane) with which to create the angle; Y up, X right.</param>
    /// <param name="alongAxis">The z coordinate.</param>
    /// <returns>The (x,y,z) coordinates based on the passed in values.</returns>
    public static DPoint3d Cylindrical([Description("Radius")]double radius, [Description("Angle")]Angle theta, [Description("Axial coordinate")]double alongAxis)
        {
        DPoint3d result;
        // Same as Polar, but z is taken from alongAxis instead of 0.
        double x = theta.Sin * radius;
        result.x = theta.Cos * radius;
        result.y = x;
        result.z = alongAxis;
        return result;
        }


    /// <summary>
    /// Return a DPoint3d given the data in spherical coordinates.
    /// </summary>
    /// <param name="radius">The radius of the sphere.</param>
    /// <param name="longitude">Angular posiition in the equatorial plane (around the equator)</param>
    /// <param name="latitude">(angular) position "north" from the equator</param>
    public static DPoint3d Spherical([Description("Sphere Radius")]double radius, [Description("Angle around equator")]Angle longitude, [Description("Angle from equator towards north pole on Z axis")]Angle latitude)
        {
        DPoint3d result;
        double cosLat;
        // cos(latitude) is captured while computing x and reused for y. Latitude 0 lies in the xy
        // plane. Latitude 90 degrees gives (0,0,radius) up to rounding for any longitude. Radius
        // 1, longitude 0, latitude 0 gives (1,0,0).
        result.x = longitude.Cos * radius * (cosLat = latitude.Cos);
        double y = longitude.Sin * radius * cosLat;
        result.z = latitude.Sin * radius;
        result.y = y;
        return result;
        }

    /// <summary>
    /// Return the scalar dot product of the vectors from the instance DPoint3d to each of two target points.
    /// If this DPoint3d is instance point "C" and the target points are "A" and "B", 
    /// the result is vector dotproduct (B-C)dot(A-C)
    /// </summary>
    /// <param name="target1">Target DPoint3d for first vector</param>
    /// <param name="target2">Target DPoint3d for second vector</param>
    [Description("Return dot products of vectors from the instance to target points.")]
    public double DotProductToPoints([Description("Target point for first vector")]DPoint3d target1, [Description("Target point for second vector")]DPoint3d target2)
        {
        double delx, dely, delz;
        double originX = this.x,
            originY = this.y,
            originZ = this.z;
        delx = target1.x - originX;
        dely = target1.y - originY;
        delz = target1.z - originZ;
        // (A-C).(B-C) is zero when the angle at this point is right and negative when it is
        // obtuse. With this point at the origin, A=(1,0,0) and B=(2,3,0) give 2.
        return delx * (target2.x - originX)
            + dely * (target2.y - originY)
            + delz * (target2.z - originZ);
        }

    /// <summary>
    /// Returns the (scalar) cross product of the XY parts of vectors from the instance to two target points.
    /// If this DPoint3d is instance point "C" and the target points are "A" and "B", the result is the (scalar) cross product of vectors (A-C) cross (B-C)
    /// </summary>
    /// <param name="target1">Target DPoint3d for first vector</param>
    /// <param name="target2">Target DPoint3d for second vector</param>
    [Description("Returns the (scalar) cross product of the XY parts of vectors from the instance to two target points.")]
    public double CrossProductToPointsXY([Description("Target point for first vector")]DPoint3d target1, [Description("Target point for second vector")]DPoint3d target2)
        {
        double delx, dely;
        double originX = this.x, originY = this.y;
        delx = target1.x - originX;
        dely = target1.y - originY;
        // z component of (A-C) x (B-C): twice the signed area of triangle C, A, B. It is positive
        // when B lies counterclockwise from A about C seen from +z, and zero when the three are
        // collinear in xy. C=(0,0), A=(1,0), B=(0,1) gives 1.
        return delx * (target2.y - originY) - dely * (target2.x - originX);
        }

    /// <summary>
    /// Returns the dot product of the XY parts of vectors from the instance point to two target points.
    /// </summary>
    /// <param name="target1">The target point for the first vector.</param>
    /// <param name="target2">The target point for the second vector.</param>
    [Description("Returns the dot product of vectors from the instance point to two target points.")]
    public double DotProductToPointsXY([Description("Target point for first vector")]DPoint3d target1, [Description("Target point for second vector")]DPoint3d target2)
        {
        double originX = this.x, originY = this.y;
        double delx = target1.x - originX;
        double dely = target1.y - originY;
        // Same as DotProductToPoints with z ignored.
        return dely * (target2.y - originY) + delx * (target2.x - originX);
        }

    /// <summary>
    /// Returns the (scalar) triple product of vectors from the instance vector to three target points;
    /// If this DPoint3d is instance point "A" and the target points are "B", "C", and "D",
    /// is result is triple product ((B-A) cross (C-A) dot (D-A)
    /// </summary>
    /// <param name="target1">Target point for first vector</param>
    /// <param name="target2">Target point for second vector</param>
    /// <param name="target3">Target point for third vector</param>
    [Description("Returns the (scalar) triple product of vectors from the instance vector to three target points")]
    public double TripleProductToPoints([Description("Target point for first vector")]DPoint3d target1, [Description("Target point for second vector")]DPoint3d target2, [Description("Target point for third vector")]DPoint3d target3)
        {
        DVector3d vector1 = new DVector3d(this, target1);
        DVector3d vector2 = new DVector3d(this, target2);
        DVector3d vector3 = new DVector3d(this, target3);
        return vector1.TripleProduct(vector2, vector3);
        }

    /// <summary>
    /// Form vectors from the origin parameter to the instance and the two boundary vectors.    Also form a vector from that origin to the instance, 
    /// and project it into the plane of the other two vectors.    Test if the test vector is within the smaller angle between the other two vectors.
    /// </summary>
    /// <param name="origin">Origin for vectors</param>
    /// <param name="target1">Target point for first vector.</param>
    /// <param name="target2">Target point for second vector.</param>
    [Description("Form vectors from the origin parameter to the instance point and the two boundary vectors.    Also form a vector from that origin to the instance point, and project it into the plane of the     other two vectors.    Test if the test vector is within the smaller angle between the other two vectors.")]
    public bool IsPointInSmallerSector([Description("Origin for vectors")]DPoint3d origin, [Description("Target point for first vector.")]DPoint3d target1, [Description("Target point for second vector.")]DPoint3d target2)
        {
        DVector3d vector1 = DVector3d.Zero;
        DVector3d vector2 = DVector3d.Zero;
        DVector3d vector3 = DVector3d.Zero;
        // vector2 holds the direction to target1 and vector1 the direction to target2. They are
        // passed in target1, target2 order, so the names do not match argument position. The
        // initial Zero values are always overwritten.
        vector2 = target1 - origin;
        vector1 = target2 - origin;
        vector3 = this - origin;
        return vector3.IsVectorInSmallerSector(vector2, vector1);
        }

    /// <summary>
    /// Form vectors from the origin parameter to the instance and the two boundary vectors.
    /// Also form a vector from that origin to the instance.
    /// Project all three vectors into the plane perpendicular to the up vector.
    /// Test if the vector to the instance is within a CCW sweep from the first vector to the second, with the up vector pointing to the eye.
    /// </summary>
    /// <param name="origin">Origin point</param>
    /// <param name="target0">Target point for first vector</param>
    /// <param name="target1">Target point for second vector</param>
    /// <param name="upVector">Vector from test plane towards eye</param>
    [Description("Form vectors from the origin parameter to the instance point and the two boundary vectors.    Also form a vector from that origin to the instance point.    Project all three vectors into the plane perpendicular to the up vector.    Test if the vector to the instance is within a CCW sweep from the first vector to the second,          with the up vector pointing to the eye.")]
    public bool IsPointInCCWSector([Description("Origin point")]DPoint3d origin, [Description("Target point for first vector")]DPoint3d target0, [Description("Target point for second vector")]DPoint3d target1, [Description("Vector from test plane towards eye")]DVector3d upVector)
        {
        DVector3d vectorU = DVector3d.Zero;
        DVector3d vectorV = DVector3d.Zero;
        DVector3d pointXYZVector = DVector3d.Zero;
        // The order of target0 and target1 sets where the CCW sweep starts and ends, so they are
        // not interchangeable.
        vectorU = target0 - origin;
        vectorV = target1 - origin;
        pointXYZVector = this - origin;
        return pointXYZVector.IsVectorInCCWSector(vectorU, vectorV, upVector);
        }

    /// <summary>
    /// Return the cross product vector of vectors from the instance to two target points.
    /// </summary>
    /// <param name="target1">First target.</param>
    /// <param name="target2">Second target.</param>
    public DVector3d CrossProductToPoints([Description("First target")]DPoint3d target1, [Description("Second target")]DPoint3d target2)
        {
        double x0 = this.x, y0 = this.y, z0 = this.z;
        // Both vectors are target minus instance, so the result is (A-C) x (B-C), and swapping the
        // targets negates it.
        return DVector3d.CrossProduct(target1.x - x0, target1.y - y0, target1.z - z0, target2.x - x0, target2.y - y0, target2.z - z0);
        }




    /// <summary>
    /// The x component.
    /// </summary>
    internal double x;

    /// <summary>
    /// The y component.
    /// </summary>
    internal double y;

    /// <summary>
    /// The z component.
    /// </summary>
    internal double z;
    }
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using Bentley.GeometryNET;
namespace Bentley.GeometryNET
{
    /// <summary>
    /// Structure with 3 double members (x,y,z) for a 3-dimensional vector.
    /// </summary>


    [Serializable]
    public struct DVector3d
    {
        internal double x;
        internal double y;
        internal double z;

#pragma warning disable 1591
        public static readonly DVector3d Zero;
        public static readonly DVector3d UnitX;
        public static readonly DVector3d UnitY;
        public static readonly DVector3d UnitZ;

        public static DVector3d FromXYZ(double x, double y, double z) { DVector3d result = new DVector3d(x, y, z); return result; }
        public static DVector3d FromXY(double x, double y) { DVector3d result = new DVector3d(x, y, 0); return result; }

        /// <summary>
        /// This is an exact comparison of x and y only. z is ignored.
        /// </summary>
        public bool EqualsXY(DVector3d other) { return x == other.x && y == other.y ? true : false; }

        /// <summary>The angle of the xy part of a vector from the positive x axis.</summary>
        public Angle AngleXY { get { return Angle.Atan2(this.y, this.x); } }

        /// <summary>An angle that measures the angle from the XY plane towards the instance point.
        /// @description  0 if Z is zero, 90 degrees if instance point is directly on the positive Z axis.</summary>
        public Angle AngleXYPlaneTowardsZ { get { double r = Math.Sqrt(this.x * this.x + this.y * this.y); return Angle.Atan2(this.z, r); } }

        public override int GetHashCode()
        {
            // XOR of the component hashes agrees with the exact component equality in Equals, so
            // equal vectors always hash the same. Permuted components such as (1,2,3) and (3,2,1)
            // collide.
            return x.GetHashCode() ^ (y.GetHashCode() ^ z.GetHashCode());
        }

        public static DVector3d operator * ([Description("factor")] double factor, [Description(" right operand")] DVector3d right) { DVector3d result = new DVector3d(right.x * factor, right.y * factor, right.z * factor); return result; }
        public static DVector3d operator * ([Description(" left operand")] DVector3d left, [Description("factor")] double factor) { DVector3d result = new DVector3d(left.x * factor, left.y * factor, left.z * factor); return result; }
        public static DVector3d Multiply([Description("factor")] double factor, [Description(" right operand")] DVector3d right) { DVector3d result = new DVector3d(right.x * factor, right.y * factor, right.z * factor); return result; }
        public static DVector3d Multiply([Description(" left operand")] DVector3d left, [Description("factor")] double factor) { DVector3d result = new DVector3d(left.x * factor, left.y * factor, left.z * factor); return result; }

        public static DVector3d operator + ([Description(" left operand")] DVector3d left, [Description(" right operand")] DVector3d right) { DVector3d result = new DVector3d(left.x + right.x, left.y + right.y, left.z + right.z); return result; }
        // A simple sum of a list of values.   indexValue0 and indexWeight0 are start points in those respective lists.
        /// <summary>
        /// Return a sum of n values, weighted by n successive weights.   
        /// </summary>
        /// <param name="values">The values to add.</param>
        /// <param name="indexValue0">The starting position in values.</param>
        /// <param name="weights">The weights to apply to the items (starting at indexWeight0).</param>
        /// <param name="indexWeight0">The weights starting index.</param>
        /// <param name="n">The count.</param>
        /// <returns></returns>
        public static DVector3d Add([Description("DVector3d values")] IList<DVector3d> values, [Description("indexValue0")] int indexValue0, [Description("DVector3d weights")] IList<double> weights, [Description("indexWeight0")] int indexWeight0, [Description("n")] int n)
        {
            DVector3d sum = DVector3d.Zero;
            DVector3d product;
            int iWeight = indexWeight0;
            if (0 < n)
            {
                int delta = indexValue0 - indexWeight0;
                // values is read at an offset delta from the weight index, so the two lists can
                // start at different positions. Both lists must hold n entries from their start
                // index. n <= 0 returns zero.
                for (; n > 0; n--, iWeight++)
                {
                    product = values[delta + iWeight] * weights[iWeight];
                    sum = sum + product;
                }
            }
            return sum;
        }
        /// <summary>
        /// Return the sum of DVector3d weights[i]* values[i].
        /// </summary>
        /// <param name="values"></param>
        /// <param name="weights"></param>
        /// <returns></returns>
        public static DVector3d Add([Description("DVector3d values")] IEnumerable<DVector3d> values, [Description("DVector3d weights")] IEnumerable<double> weights)
        {
            DVector3d sum;
            IEnumerator<DVector3d> e0 = values.GetEnumerator();
            IEnumerator<double> e1 = weights.GetEnumerator();
            sum = DVector3d.Zero;
            // The sum stops when either sequence runs out, so extra values or extra weights are
            // ignored. An empty input gives zero.
            if (e0.MoveNext())
            {
                while (e1.MoveNext())
                {
                    // Each value is multiplied by the weight at the same position in the weights
                    // sequence.
                    DVector3d weightedValue = DVector3d.Multiply(e0.Current, e1.Current);
                    sum = sum + weightedValue;
                    if (!e0.MoveNext()) break;
                }
            }
            return sum;
        }
        /// <summary>Return a weighted sum of 3 <see cref="DVector3d"/> instances.</summary>
        public static DVector3d Add([Description(" first term")] DVector3d termA, [Description("scaleA")] double scaleA,
                                [Description(" second term")] DVector3d termB, [Description("scaleB")] double scaleB,
                                [Description(" third term")] DVector3d termC, [Description("scaleC")] double scaleC)
        {
            DVector3d result = new DVector3d(termA.x * scaleA + termB.x * scaleB + termC.x * scaleC,
                         termA.y * scaleA + termB.y * scaleB + termC.y * scaleC,
                         termA.z * scaleA + termB.z * scaleB + termC.z * scaleC);
            return result;
        }

        /// <summary>Return a weighted sum of 2 <see cref="DVector3d"/> instances.</summary>
        public static DVector3d Add([Description(" first term")] DVector3d termA, [Description("scaleA")] double scaleA,
                                [Description(" second term")] DVector3d termB, [Description("scaleB")] double scaleB)
        {
            DVector3d result = new DVector3d(termA.x * scaleA + termB.x * scaleB,
                         termA.y * scaleA + termB.y * scaleB,
                         termA.z * scaleA + termB.z * scaleB);
            return result;
        }

        /// <summary>Return a weighted sum of an additive base<see cref="DVector3d"/> and 3 other<see cref="DVector3d"/> term with scalar weights.</summary>
        public static DVector3d Add([Description(" base")] DVector3d origin,
                                [Description(" first term")] DVector3d termA, [Description("scaleA")] double scaleA,
                                [Description(" second term")] DVector3d termB, [Description("scaleB")] double scaleB,
                                [Description(" third term")] DVector3d termC, [Description("scaleC")] double scaleC)
        {
            DVector3d result = new DVector3d(termA.x * scaleA + termB.x * scaleB + termC.x * scaleC + origin.x,
                         termA.y * scaleA + termB.y * scaleB + termC.y * scaleC + origin.y,
                         termA.z * scaleA + termB.z * scaleB + termC.z * scaleC + origin.z);
            return result;

        }

        /// <summary>Return a weighted sum of an additive base<see cref="DVector3d"/> and 2 other<see cref="DVector3d"/> terms with scalar weights.</summary>
        public static DVector3d Add([Description(" base")] DVector3d origin,
                                [Description(" first term")] DVector3d termA, [Description("scaleA")] double scaleA,
                                [Description(" second term")] DVector3d termB, [Description("scaleB")] double scaleB)
        {
            DVector3d result = new DVector3d(termA.x * scaleA + termB.x * scaleB + origin.x,
                         termA.y * scaleA + termB.y * scaleB + origin.y,
                         termA.z * scaleA + termB.z * scaleB + origin.z);
            return result;
        }

        /// <summary>Return an affine combination of an additive base<see cref="DVector3d"/>  and one <see cref="DVector3d"/> term with scalar weights.</summary>
        public static DVector3d Add([Description(" base")] DVector3d origin,
                                [Description(" first term")] DVector3d termA, [Description("scaleA")] double scaleA)
        {
            DVector3d result = new DVector3d(termA.x * scaleA + origin.x, termA.y * scaleA + origin.y, termA.z * scaleA + origin.z);
            return result;
        }
        /// <summary>
        /// binary add operator.
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static DVector3d Add([Description(" left operand")] DVector3d left, [Description(" right operand")] DVector3d right)
        {
            DVector3d result = new DVector3d(left.x + right.x, left.y + right.y, left.z + right.z);
            return result;
        }

        /// <summary>
        /// Unary negation operator
        /// </summary>
        /// <param name="term"></param>
        /// <returns></returns>
        public static DVector3d operator - ([Description("term")] DVector3d term)
        {
            DVector3d result = new DVector3d(-term.x, -term.y, -term.z);
            return result;
        }
        /// <summary>
        /// Subtraction operation
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static DVector3d operator - ([Description(" left operand")] DVector3d left, [Description(" right operand")] DVector3d right)
        {
            DVector3d result = new DVector3d(left.x - right.x, left.y - right.y, left.z - right.z);
            return result;
        }
        /// <summary>
        /// Subraction function for use in unmanaged libraries.   Since this is a function, not an operator, it may behave better in Matlab. </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static DVector3d Subtract([Description(" left operand")] DVector3d left, [Description(" right operand")] DVector3d right)
        {
            DVector3d result = new DVector3d(left.x - right.x, left.y - right.y, left.z - right.z);
            return result;
        }

        /// <summary>
        /// Unary negation function for use in unmanaged libraries.   Since this is a function, not an operator, it may behave better in Matlab. 
        /// </summary>
        /// <param name="term"></param>
        /// <returns></returns>
        public static DVector3d Negate([Description("term")] DVector3d term)
        {
            DVector3d result = new DVector3d(-term.x, -term.y, -term.z);
            return result;
        }

        /// <summary>Interpolate between two <see cref="DVector3d"/>s independently in x,y,z</summary>
        /// <param name="vectorA">Start vector (the 0 weight in the combination)</param>
        /// <param name="fractionX">Fraction of x range to take.</param>
        /// <param name="fractionY">Fraction of y range to take.</param>
        /// <param name="fractionZ">Fraction of z range to take.</param>
        /// <param name="vectorB">End vector (the 1 weight in the combination.)</param>
        /// <returns></returns>
        public static DVector3d Interpolate([Description("Start vector")] DVector3d vectorA, [Description("fraction for x coordinate")] double fractionX, [Description("fraction for y coordinate")] double fractionY, [Description("fraction for z coordinate")] double fractionZ, [Description("End vector")] DVector3d vectorB)
        {
            // Each axis uses its own fraction: 0 gives vectorA's component and 1 gives vectorB's.
            // Fractions outside [0,1] extrapolate.
            DVector3d result = new DVector3d
                                (
                                (vectorB.x - vectorA.x) * fractionX + vectorA.x,
                                (vectorB.y - vectorA.y) * fractionY + vectorA.y,
                                (vectorB.z - vectorA.z) * fractionZ + vectorA.z
                                );
            return result;

        }


        /// <summary>Interpolate between two <see cref="DVector3d"/>s </summary>
        /// <param name="left">Start vector (the 0 weight in the combination)</param>
        /// <param name="fraction">Fraction of 
        /// x coordinate range to take (also applied to y an z.</param>

        /// <param name="right">End vector (the 1 weight in the combination.)</param>
        /// <returns></returns>
        public static DVector3d Interpolate([Description(" left operand")] DVector3d left, [Description("fraction")] double fraction, [Description(" right operand")] DVector3d right)
        {
            DVector3d result = new DVector3d
                                (
                                (right.x - left.x) * fraction + left.x,
                                (right.y - left.y) * fraction + left.y,
                                (right.z - left.z) * fraction + left.z
                                );
            return result;
        }


        /// <summary>
        /// Test if x,y,z parts of this vector and <paramref name="right"/> differ by no more than <paramref name="tolerance"/>
        /// </summary>
        /// <param name="right">Test point.</param>
        /// <param name="tolerance">Distance tolerance between instance and <paramref name="right"/>
        /// </param>
        /// <returns>True if the distance is smaller than the tolerance.</returns>
        public bool IsWithinTolerance([Description(" right operand")] DVector3d right, [Description("tolerance")] double tolerance)
        {
            // Every axis must differ by strictly less than the tolerance. This is a per-axis box
            // test, not a distance test, so a tolerance of 0 always fails.
            return Math.Abs(x - right.x) < tolerance
                && Math.Abs(y - right.y) < tolerance
                && Math.Abs(z - right.z) < tolerance;
        }

        /// <summary>Test exact equality (each component equal).</summary>
        public static bool operator ==(DVector3d left, DVector3d right) { return DVector3d.Equals(left, right); }
        /// <summary>Test that any components differ.</summary>
        public static bool operator !=(DVector3d left, DVector3d right) { return !DVector3d.Equals(left, right); }

        /// <summary>Test exact equality (each component equal).</summary>
        public static bool Equals(DVector3d left, DVector3d right) { return left.x == right.x && left.y == right.y && left.z == right.z ? true : false; }

        /// <summary>Test exact equality (each component equal).</summary>
        public bool Equals(DVector3d other) { return DVector3d.Equals(this, other);}
        [Description("Return the largest absolute value from the x,y,z parts.")]

        public double MaxAbs([Description("Index of largest absolute value")] out int index)
        {
            index = 0;
            double result = Math.Abs(x);
            // A strict greater-than means ties keep the lower index. For example, (2,-2,1) gives 2
            // with index 0.
            if (Math.Abs(y) > result)
            {
                result = Math.Abs(y);
                index = 1;
            }

            if (Math.Abs(z) > result)
            {
                result = Math.Abs(z);
                index = 2;
            }
            return result;
        }

        public double MaxAbs()
        {
            double s, maxAbs = 0.0;
            // Comparisons start from 0.0, so a zero vector gives 0.
            s = Math.Abs(this.x); if (s > 0.0) maxAbs = s;
            s = Math.Abs(this.y); if (s > maxAbs) maxAbs = s;
            s = Math.Abs(this.z); if (s > maxAbs) maxAbs = s;
            return maxAbs;
        }

        public double MaxAbsDiff(DVector3d right)
        {
            double s, maxAbs = 0.0;
            // This is the largest per-axis difference (infinity norm), not the Euclidean distance.
            // For example, (1,5,2) against (0,1,2) gives 4.
            s = Math.Abs(this.x - right.x); if (s > 0.0) maxAbs = s;
            s = Math.Abs(this.y - right.y); if (s > maxAbs) maxAbs = s;
            s = Math.Abs(this.z - right.z); if (s > maxAbs) maxAbs = s;
            return maxAbs;
        }

        /// <summary>x part</summary>
        public double X { get { return this.x; } set { this.x = value; } }
        /// <summary>y pary</summary>
        public double Y { get { return this.y; } set { this.y = value; } }
        /// <summary>x part</summary>
        public double XX { get { return this.x; } set { this.x = value; } }
        /// <summary>y pary</summary>
        public double YY { get { return this.y; } set { this.y = value; } }
        /// <summary>z part</summary>
        public double Z { get { return this.z; } set { this.z = value; } }
        /// <summary>alternate access to z part</summary>
        public double ZZ { get { return this.z; } set { this.z = value; } }

        /// <summary>Access all three coordinates at once.</summary>
        /// <param name="outX">x part</param>
        /// <param name="outY">y part</param>
        /// <param name="outZ">z part</param>

        public void Get([Description("x component")] out double outX, [Description("y component")] out double outY, [Description("z component")] out double outZ) { outX = x; outY = y; outZ = z; }

        /// <summary>Access all three coordinates at once.</summary>
        /// <param name="inX">x part</param>
        /// <param name="inY">y part</param>
        /// <param name="inZ">z part</param>
        public void Set([Description("x component")] double inX, [Description("y component")] double inY, [Description("z component")] double inZ) { x = inX; y = inY; z = inZ; }

        /// <summary>Compute the magnitude, i.e. square root of sum of squares of the coordinates.</summary>
        /// <remarks>
        /// The magnitude of the vector defined as the sqrt of the sum of the component values squared.  Due to overflow/underflow potential in intermediate calculations, users are cautioned to review their data set when the magnitude is larger then 10^+150 or smaller then 10^-150.
        /// </remarks>
        public double Magnitude           { get { return Math.Sqrt (x * x + y * y + z * z); } }
        /// <summary>
        /// This is the length of the xy projection. z is ignored.
        /// </summary>
        public double MagnitudeXY         { get { return  Math.Sqrt (x * x + y * y); } }

        /// <summary>Compute square of distance from origin to (x,y,z)</summary>
        public double MagnitudeSquared    { get { return (this.x * this.x + this.y * this.y + this.z * this.z); } }
        public double MagnitudeSquaredXY  { get { return (this.x * this.x + this.y * this.y); } }

        /// <summary>
        /// Construct from a point
        /// </summary>
        /// <param name="source"></param>
        [Description("Copy from a point.")]
        public DVector3d([Description("source Point")] DPoint3d source) { x = source.x; y = source.y; z = source.z; }
        /// <summary>
        /// Construct from a point
        /// </summary>
        /// <param name="source"></param>
        [Description("Copy from a point.")]
        public DVector3d([Description("source point")] DPoint2d source) { x = source.x; y = source.y; z = 0; }
        [Description("Copy from DVector2d.")]
        public DVector3d([Description("source vector")] DVector2d source) { x = source.x; y = source.y; z = 0; }
        [Description("Construct a vector from origin to target")]
        public DVector3d([Description("origin vector")] DVector3d origin, [Description("target vector")] DVector3d target)
        {
            x = target.x - origin.x;
            y = target.y - origin.y;
            z = target.z - origin.z;
        }
        [Description("Construct a vector from origin to target")]
        public DVector3d([Description("origin point")] DPoint3d origin, [Description("target point")] DPoint3d target)
        {
            x = target.x - origin.x;
            y = target.y - origin.y;
            z = target.z - origin.z;
        }
        [Description("Construct a vector from origin to target")]
        public DVector3d([Description("origin point")] DVector2d origin, [Description("target point")] DVector2d target)
        {
            x = target.x - origin.x;
            y = target.y - origin.y;
            z = 0.0;
        }
        [Description("Construct a vector from origin to target")]
        public DVector3d([Description("origin point")] DPoint2d origin, [Description("target point")] DPoint2d target)
        {
            x = target.x - origin.x;
            y = target.y - origin.y;
            z = 0.0;
        }
        [Description("Constructor from immediate x,y")]
        public DVector3d([Description("x part")] double ax, [Description("y part")] double ay)
        {
            x = ax;
            y = ay;
            z = 0.0;

        }
        [Description("Constructor from immediate xyz")]
        public DVector3d([Description("x part")] double ax, [Description("y part")] double ay, [Description("z part")] double az)
        {
            x = ax;
            y = ay;
            z = az;
        }


        [Description("Return String representation")]
        public override string ToString()
        {
            return string.Format("<DVector3d xyz=\"{0},{1},{2}\"/>", this.X.ToString (), this.Y.ToString (), this.Z.ToString() );
        }

       /// <summary>Set a component by index.  Out of range index is interpretted cylclically.</summary>
        /// <param name="index">Component index.  0,1,2=x,y,z. (out of range values repeat cyclically)</param>
        /// <param name="a">new value.</param>
        /// <seealso cref="SetComponent"/> <seealso cref="Geometry.Cyclic3dAxis(int)"/>
        [Description("Set a single component identified by cylic index (0,1,2 = x,y,z).")]
     public void SetComponent([Description("index")] int index, [Description("new value")] double a)
        {
            // The index is reduced to a 0..2 axis before it is used, and anything that is not 0 or
            // 1 is treated as z.
            index = Geometry.Cyclic3dAxis(index);
            if (index == 0)
                x = a;
            else if (index == 1)
                y = a;
            else
                z = a;
        }


        /// <summary>
        /// Get a component by index.   Out of range index is interpretted cylclically.
        /// </summary>
        /// <param name="index">Component index.  x,y,z are 0, 1, 2 (out of grange values repeat cyclacally).</param>
        /// <returns></returns>
        /// <seealso cref="GetComponent"/> <seealso cref="Geometry.Cyclic3dAxis(int)"/>
        [Description("Get a component by index.   Out of range index is interpretted cylclically.")]
        public double GetComponent([Description("Component index.  x,y,z are 0, 1, 2")] int index)
        {
            // The same index reduction as SetComponent, so reads and writes use the same mapping.
            index = Geometry.Cyclic3dAxis(index);
            if (index == 0)
                return x;
            else if (index == 1)
                return y;
            else
                return z;
        }

        /// <summary>
        /// Return a (newly constructed) DVector3d from immedate xyz (ignores weight part of source)
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        [Description("Return a (newly constructed) DVector3d from immedate xyz (ignores weight part of source)")]
        public static DVector3d FromRealPart([Description("source coordinates")] DPoint4d source)
        {
            DVector3d result = new DVector3d(source.x, source.y, source.z);
            return result;
        }

        /// <summary>scale the coordinates of this instance in place.</summary>
        /// <param name="scale">Scale factor</param>
        [Description("Inplace scaling")]
        public void ScaleInPlace([Description("scale factor")] double scale)
        {
            x *= scale;
            y *= scale;
            z *= scale;
        }

        /// <summary>
        /// Test if x,y parts of this vector and <paramref name="target"/> differ by no more than <paramref name="tolerance"/>
        /// </summary>
        /// <param name="target">DVector3d test point.</param>
        /// <param name="tolerance">Per-axis distance tolerance between instance and <paramref name="target"/>.</param>
        /// <returns>True if the distance is smaller than the tolerance.</returns>
        [Description("Test if x,y parts are within a tolerance.")]
        public bool IsWithinToleranceXY([Description("DVector3d to compare")] DVector3d target, [Description("per-axis tolerance")] double tolerance)
        {
            // Unlike IsWithinTolerance, this test is inclusive (<=) and compares only x and y. A
            // tolerance of 0 passes for equal xy parts.
            return Math.Abs(this.x - target.x) <= tolerance
                && Math.Abs(this.y - target.y) <= tolerance;
        }

        /// <summary>
        /// Compute the distance from this instance to a target DVector3d.
        /// </summary>
        /// <param name="target">Second end point</param>
        /// <returns></returns>
        [Description("Distance to a target DVector3d")]
        public double Distance([Description("target")] DVector3d target) { return Math.Sqrt(DistanceSquared(target)); }

        /// <summary>
        /// Compute the square of the distance from this instance to a target DVector3d.
        /// </summary>
        /// <param name="target">Target Point</param>
        /// <returns></returns>
        [Description("Squared distance to a target DVector3d")]
        public double DistanceSquared([Description("target")] DVector3d target)
        {
            double dx = target.x - x;
            double dy = target.y - y;
            double dz = target.z - z;
            return (dx * dx + dy * dy + dz * dz);
        }

        /// <summary>
        /// Compute the square of the distance from this instance to a target DVector3d target point, using only xy parts.
        /// </summary>
        /// <param name="target">Target point</param>
        /// <returns></returns>
        [Description("Squared distance to a DVector3d target point, using only xy parts")]
        public double DistanceSquaredXY([Description("target")] DVector3d target)
        {
            double dx = target.x - x;
            double dy = target.y - y;
            return (dx * dx + dy * dy);
        }

        /// <summary>
        /// Compute the distance from this instance to a target DVector3d target point, using only xy parts
        /// </summary>
        /// <param name="target">Target point</param>
        /// <returns></returns>
        [Description("Distance to a DVector3d target point, using only xy parts")]

        public double DistanceXY([Description("target")] DVector3d target) { return Math.Sqrt(DistanceSquaredXY(target)); }

        /// <summary>Create a vector from polar coordinates.</summary>
        /// <param name="radius">Radius</param>
        /// <param name="theta">Angular coordinate.</param>
        /// <returns></returns>
        public static DVector3d Polar([Description("Radius")] double radius, [Description("Angle")] Angle theta)
        {
            DVector3d xyz = new DVector3d (theta.Cos * radius, theta.Sin * radius);
            return xyz;
        }


        /// <summary>Return a point computed from cylindrical coordinates</summary>
        /// <param name="radius">Radius</param>
        /// <param name="theta">Angular coordinate</param>
        /// <param name="alongAxis">Axial coordinate</param>

        public static DVector3d Cylindrical([Description("Radius")] double radius, [Description("Angle")] Angle theta, [Description("Axial coordinate")] double alongAxis)
        {
            DVector3d xyz = new  DVector3d (
                theta.Cos * radius,
                theta.Sin * radius,
                alongAxis);
            return xyz;
        }


        /// <summary>Return a point computed from spherical coordinates</summary>
        /// <param name="radius">Sphere radius</param>
        /// <param name="longitude">Angle in equatorial plane (from X axis towards Y axis)</param>
        /// <param name="latitude">Angle from equatorial plane towards Z axis</param>
        /// <returns></returns>
        public static DVector3d Spherical
        (
        [Description("Sphere Radius")] double radius,
        [Description("Angle around equator")] Angle longitude,
        [Description("Angle from equator towards north pole on Z axis")] Angle latitude
        )
        {
            // The equatorial radius is r * cos(latitude), so a latitude of 90 degrees gives (0, 0,
            // r) whatever the longitude.
            double a = latitude.Cos;
            DVector3d xyz = new DVector3d (
                longitude.Cos * a * radius,
                longitude.Sin * a * radius,
                latitude.Sin * radius);
            return xyz;

        }

        /// <summary>
        /// Negate the instance vector in place.
        /// </summary>
        [Description("Negate instance vector in place")]
        public void NegateInPlace()
        {
            x = -x;
            y = -y;
            z = -z;
        }

        /// <summary>Try to normalize, i.e. compute parallel vector with magnitude 1</summary>
        /// <param name="result">normalized vector.  If not possible this is returned as zero, and method returns false.</param>
        /// <returns>True if noramlization was possible, i.e. the source vector had nonzero magnitude.</returns>
        [Description("Try to divide by magnitude to get a unit vector.")]
        public bool TryNormalize([Description("normalized vector, but zeros if zero magnitude input")] out DVector3d result)
        {
            double a;
            return TryNormalize(out result, out a);
        }

        /// <summary>Try to normalized, i.e. compute parallel vector with magnitude 1</summary>
        /// <param name ="result">normalized vector.  Or if zero, returns zero and false.</param>
        /// <param name="magnitude">The magnitude Math.Sqrt(x*x + y*y + z*z) of the vector</param>
        /// <returns>True if normalization was possible, i.e. the source vector has nonzero magnitude.</returns>
        [Description("Try to divide by magnitude to get a unit vector.")]
        public bool TryNormalize([Description("normalized vector, but zeros if zero magnitude input")] out DVector3d result, [Description("magnitude of instance vector")] out double magnitude)
        {
            magnitude = this.Magnitude;
            // A positive magnitude is required before dividing. For example, (3,4,0) has magnitude
            // 5 and gives (0.6, 0.8, 0). A zero vector gives a zero result and false.
            if (magnitude > 0)
            {
                double a = 1.0 / magnitude;
                result = new DVector3d(this.x * a, this.y * a, this.z * a);
            }
            else
            {
                result = DVector3d.Zero;
            }
            // The magnitude is returned even on failure, so callers always get the original
            // length.
            return magnitude != 0;
        }

        /// <summary>Try to scale the vector to a caller specified length.</summary>
        /// <param name ="length">The desired length caller wants for the normalized vector, if possible.</param>
        /// <param name ="vector">normal vector of the specified length, or zero and false if not possible.</param>
        /// <param name ="magnitude">The (unscaled) magnitude of the original vector.  magnitude * vector = original vector</param>
        /// <returns>True if scaling was possible, false if original vector was 0.</returns>
        [Description("Try to scale to specified length.")]
        public bool TryScaleToLength([Description("desired length")] double length, [Description("scaled vector, but zeros if zero magnitude input")] out DVector3d vector, [Description("magnitude of instance vector")] out double magnitude)
        {

            magnitude = this.Magnitude;
            if (magnitude > 0.0)
            {
                // One factor, length / magnitude, is applied to all components, which keeps the
                // direction. For example, (0,3,4) scaled to length 10 uses s = 2 and gives
                // (0,6,8).
                double s = length / magnitude;
                vector.x = this.x * s;
                vector.y = this.y * s;
                vector.z = this.z * s;
                return true;
            }
            vector = DVector3d.Zero;
            return false;
        }

        /// <summary>Try to scale the vector to a caller specified length, in place.</summary>
        [Description("Try to scale to specified length.")]
        public bool TryScaleToLengthInPlace([Description("desired length")] double length)
        {
            DVector3d result;
            double magnitude;
            bool ret = TryScaleToLength (length, out result, out magnitude);
            // On failure the instance is set to zero, not left as it was.
            this = result;
            return ret;
        }

        /// <summary>Try to normalize, i.e. compute parallel vector with magnitude 1, in place.</summary>
        [Description("Replace instance vector by unit vector in direction of vector.  Use TryNormalize (out DVector3d, out magnitude) to capture magnitude.")]
        public bool TryNormalizeInPlace()
        {
            double magnitude = this.Magnitude;
            if (magnitude > 0)
            {
                double a = 1.0 / magnitude;
                x *= a;
                y *= a;
                z *= a;
            }
            else
            {
                // A zero-length instance is written as exact zeros.
                this.z = 0.0;
                this.y = 0.0;
                this.x = 0.0;
            }
            return magnitude != 0;
        }

        /// <summary>
        /// Construct a vector from point1 to point2, and normalize to a unit vector.  Return false if the two points are numerically coincident.
        /// </summary>
        /// <param name="unitVector">returned direction vector.   Returns (0,0,0) with a false method result if the points are coincident.</param>
        /// <param name="distance">returned distance between points.</param>
        /// <param name="pointA">Start point.</param>
        /// <param name="pointB">End point.</param>
        /// <returns>false if the points are coincident.</returns>
        [Description("Compute a unit vector from pointA towards pointB.")]
        public static bool TryNormalizeToTarget([Description("Start point")] DPoint3d pointA, [Description("End point")] DPoint3d pointB, [Description("computed unit vector")] out DVector3d unitVector, [Description("distance between points")] out double distance)
        {
            DVector3d direction = pointB - pointA;
            return direction.TryNormalize(out unitVector, out distance);
        }

        /// <summary>
        /// Construct a vector from point1 to point2, and normalize to a unit vector.  Return false if the two points are numerically coincident.
        /// </summary>
        /// <param name="unitVector">returned direction vector.   Returns (0,0,0) with a false method result if the points are coincident.</param>
        /// <param name="pointA">Start point.</param>
        /// <param name="pointB">End point.</param>
        /// <returns>false if the points are coincident.</returns>
        [Description("Compute a unit vector from pointA towards pointB.")]
        public static bool TryNormalizeToTarget([Description("Start point")] DPoint3d pointA, [Description("End point")] DPoint3d pointB, [Description("computed unit vector")] out DVector3d unitVector)
        {
            double d;
            DVector3d direction = pointB - pointA;
            return direction.TryNormalize(out unitVector, out d);
        }


        ///<summary>
        /// Computed the average of two unit vectors.  
        /// </summary>
        /// <remarks> Return <c>false</c> and set a 0 vector as the output if the inputs are parallel or antiparallel.  
        /// </remarks>
        /// <param name="vector">second vector</param>
        /// <param name="bisector">returned bisector</param>
        /// <returns></returns>
        [Description("Compute average of unit vectors in direction of instance, first parameter.  Return false if parallel or antiparallel.")]
        public bool TryNormalizedBisector
                ( [Description("second vector")] DVector3d vector, [Description("normalized bisector, but zeros if inputs are parallel or antiparallel.")] out DVector3d bisector )
        {
            DVector3d vector0 = this;
            DVector3d vector1 = vector;
            // Copies are normalized, so neither the instance nor the argument changes. A zero
            // input fails here, and the short-circuit skips normalizing the second one.
            if (   vector0.TryNormalizeInPlace ()
                && vector1.TryNormalizeInPlace ()
                )
            {
                // Both inputs have unit length before they are added, so the sum bisects the angle
                // no matter how long the inputs were. Opposite unit vectors sum to zero, and the
                // final normalization then returns false.
                bisector = DVector3d.Add (vector0, vector1);
                return bisector.TryNormalizeInPlace ();
            }
            // Every failure path leaves the bisector at zero.
            bisector = DVector3d.Zero;
            return false;
        }

        /// <summary>
        /// Normalize the instance vector in place.
        /// </summary>
        /// <returns>magnitude of teh original vector.</returns>

        [Description("Normalize the instance vector in place.  Return prior magnitude as method value.")]
        public double NormalizeInPlace()
        {
            double magnitude;
            DVector3d normalizedVector;
            if (TryNormalize (out normalizedVector, out magnitude))
            {
                // When normalization fails, the instance becomes zero and the method returns 0.0
                // instead of the magnitude.
                this = normalizedVector;
                return magnitude;
            }
            else
            {
                this = DVector3d.Zero;
                return 0.0;
            }
        }

        /// <summary>
        /// Compute dot product with vector formed from orign and target params.
        /// </summary>
        [Description("Compute dot product with vector formed from orign and target params.")]
        public double DotVectorToTarget([Description("origin for second vector")] DPoint3d origin, [Description("target for second vector")] DPoint3d target)
        {
            return (target.z - origin.z) * z
                 + (target.y - origin.y) * y
                 + (target.x - origin.x) * x;
        }
        /// <summary>
        /// Test if this vector is parallel to another vector, within a relative tolerance.
        /// </summary>
        /// <param name="vector2">Vector for parallelism test.</param>
        /// <returns></returns>
        [Description("Test if instance vector is parallel to parameter vector.")]
        public bool IsParallelTo([Description("Candidate parallel vector")] DVector3d vector2)
        {
            double a0, a1, a2;
            a0 = Geometry.SmallAngle;
            a2 = this.MagnitudeSquared;
            a1 = vector2.MagnitudeSquared;
            // A negative dot product means the vectors point more than 90 degrees apart. They are
            // rejected here, so opposite vectors are not reported as parallel.
            // IsParallelOrOppositeTo leaves this check out.
            if (this.DotProduct(vector2) < 0.0)
                return false;
            DVector3d normal = this.CrossProduct(vector2);
            // This is a relative test: |U x V|^2 <= tol^2 * |U|^2 * |V|^2, that is, sin(angle) <=
            // tol with no square root taken. A zero vector on either side makes both sides zero,
            // so it counts as parallel.
            return normal.MagnitudeSquared <= a0 * a0 * a1 * a2;
        }

        /// <summary>
        /// Test if this vector is parallel or antiparallel to another vector, within a relative tolerance.
        /// </summary>
        /// <param name="vector2">Second vector for parallelism test.</param>
        /// <returns></returns>
        [Description("Test if the instance vector is parallel or opposite to parameter vector.")]
        public bool IsParallelOrOppositeTo([Description("Candidate parallel vector.")] DVector3d vector2)
        {
            double a0, a1, a2;
            a0 = Geometry.SmallAngle;
            a2 = this.MagnitudeSquared;
            a1 = vector2.MagnitudeSquared;
            DVector3d normal = this.CrossProduct(vector2);
            // Without the dot product check, antiparallel vectors also pass. A zero vector passes
            // as well.
            return normal.MagnitudeSquared <= a0 * a0 * a1 * a2;
        }
        /// <summary>
        /// Test if this vector is perpendicular another vector, within a relative tolerance.
        /// </summary>
        /// <param name="vector2">Candidate perpendicular vector.</param>
        /// <returns></returns>
        [Description("Test if instance is perpendicular to parameter vector.")]
        public bool IsPerpendicularTo([Description("Candidate perpendicular vector.")] DVector3d vector2)
        {

            double a0, a1, a2;
            double a3 = this.DotProduct(this);
            a2 = vector2.DotProduct(vector2);
            a1 = this.DotProduct(vector2);
            a0 = Geometry.SmallAngle;
            // This compares (U.V)^2 <= tol^2 * |U|^2 * |V|^2, which means |cos(angle)| <= tol. A
            // zero vector always passes.
            return a1 * a1 <= a0 * a0 * a2 * a3;
            }

        /// <summary>
        /// Replace this vector by a vector perpendicular to the xy projection of another vector.
        /// </summary>
        /// <param name="vector">Parameter vector to construct perpendicular to.</param>
        /// <returns>legitimate result, false if vector with zero length.</returns>
        [Description("Replace instance vector by a vector perpendicular to the xy projection of vector.")]
        public bool UnitPerpendicularXY([Description("Candidate perpendicular vector.")] ref DVector3d vector)
        {
            // The result is the xy part turned 90 degrees counterclockwise, with z cleared. It is
            // assigned before the zero check, so a vector with zero xy still leaves zeros in the
            // instance and returns false.
            x = -vector.y;
            y = vector.x;
            z = 0.0;
            double a0, a1, a2;
            a0 = vector.y;
            a2 = vector.x;
            a1 = a2 * a2 + a0 * a0;
            if (a1 == 0.0)
                return false;
            else
            {
                    // Dividing by the xy length makes the result a unit vector. For example,
                    // (3,4,z) gives (-0.8, 0.6, 0).
                    double k = 1.0 / Math.Sqrt(a1);
                    x *= k;
                    y *= k;
                    return true;
            }
        }

        /// <summary>
        /// Unit vector perpendicular to the xy projection of this vector (rotated 90 degrees CCW, z zero).
        /// </summary>
        /// <returns>false if the xy part has zero length (result is then zero).</returns>
        public bool TryUnitPerpendicularXY(out DVector3d result)
        {
            result = new DVector3d();
            return result.UnitPerpendicularXY(ref this);
        }

        /// <summary>
        /// Return this vector with its xy part rotated 90 degrees counterclockwise; z is unchanged.
        /// </summary>
        public DVector3d Rotate90CCWXY()
        {
            return new DVector3d(-y, x, z);
        }

        /// <summary>
        /// Test if this vector is definitely in the small sector between the lines of two other vectors.
        /// </summary>
        /// <param name="vector0"></param>
        /// <param name="vector1"></param>
        /// <returns></returns>
        [Description("Test if the instance vector is in the smaller sector between the lines of two parameter vectors.")]
        public bool IsVectorInSmallerSector([Description("Vector along first line.")] DVector3d vector0, [Description("Vector along second line.")] DVector3d vector1)
        {
            DVector3d normal = vector0.CrossProduct(vector1);
            // Both triple products must be strictly positive. Vectors exactly on a boundary line,
            // and any input where vector0 and vector1 are parallel (zero normal), return false.
            return vector0.TripleProduct(this, normal) > 0.0
                && this.TripleProduct(vector1, normal) > 0.0;
        }

        /// <summary>
        /// Test if this vector is definitely in the sector swept by CCW rotation from vector0 to vector1, all in the (presumeably perpendicular to upVector) view through upVector.
        /// </summary>
        /// <param name="vector0"></param>
        /// <param name="vector1"></param>
        /// <param name="upVector"></param>
        /// <returns></returns>
        [Description("Test if the instance vector is in the CCW sector from vector0 to vector1 as viewed in plane perpendicular to upVector.")]
        public bool IsVectorInCCWSector
                        ([Description("Start vector")] DVector3d vector0,
                        [Description("End vector")] DVector3d vector1,
                        [Description("Vector normal to plane in which CCW is defined")] DVector3d upVector)
        {

            DVector3d normal = vector0.CrossProduct(vector1);
            // When the normal agrees with upVector, the CCW sweep from vector0 to vector1 is the
            // smaller sector, so the instance must lie strictly inside both half planes. Otherwise
            // the sweep is the larger sector, which is the complement: being outside either half
            // plane is enough.
            if (normal.DotProduct(upVector) > 0.0)
                return vector0.TripleProduct(this, normal) > 0.0
                    && this.TripleProduct(vector1, normal) > 0.0;
            else
                return vector0.TripleProduct(this, normal ) <= 0.0
                    || this.TripleProduct(vector1, normal )<= 0.0;
        }

        /// <summary>
        /// Compute the angle between the xy parts of two vectors.
        /// </summary>
        /// <param name="vector2">Second vector.</param>
        /// <returns></returns>
        [Description("Angle from instance vector to end vector, using only xy parts. Range is -PI to PI.")]
        public Angle AngleToXY ([Description("End Vector")] DVector3d vector2)
        {
            double cross = CrossProductXY(vector2);
            double dot = DotProductXY(vector2);
            // The xy cross term is the sine part and the dot term the cosine part, so a
            // counterclockwise turn from the instance gives a positive angle.
            return Angle.FromRadians (Math.Atan2 (cross, dot));
        }

        /// <summary>
        /// Use a 2x2 xy submatrix to rotate the instance vector.
        /// </summary>
        /// <param name="theta">Angle.</param>
        [Description("Rotate the instance vector in place around the z axis.")]
        public void RotateXY([Description("Angle to rotate.")] Angle theta)
        {
            double theta_s = theta.Sin;
            double theta_c = theta.Cos;
            double x0 = this.x;
            double y0 = this.y;

            // The old x and y are kept in x0 and y0 so the second line does not read the new x. z
            // is unchanged.
            this.x = x0 * theta_c - y0 * theta_s;
            this.y = y0 * theta_c + x0 * theta_s;
        }

        /// <summary>
        /// Use a 2x2 xy submatrix to rotate vector, placing the results in this vector.
        /// </summary>
        /// <param name="vector">Vector to rotate.</param>
        /// <param name="theta">Angle.</param>
        [Description("Replace the instance vector by vector rotated by angle theta around the z axis.")]
        public void RotateXY
                 ([Description("Vector to rotate around z axis.")] ref DVector3d vector,
                [Description("Angle to rotate")] Angle theta)
        {
            double theta_s = theta.Sin;
            double theta_c = theta.Cos;
            double ax = vector.x;
            double ay = vector.y;

            // x, y and z are read out of the ref argument first, so passing the instance itself as
            // the argument still works.
            x = ax * theta_c - ay * theta_s;
            y = ay * theta_c + ax * theta_s;
            z = vector.z;
        }

        /// <summary>
        /// Simultaneously compute  <c> vectorU = </c> (<c>cosTheta*vectorU + sinTheta*vectorV</c>)
        /// and  <c> vectorV = </c> (<c>-sinTheta*vectorU + cosTheta*vectorV</c>)
        ///
        /// </summary>
        /// <param name="c">cos of the angle</param>
        /// <param name="s">sin of the angle</param>
        [Description("Simultaneously replace vectorU by (c*vectorU+s*vectorV), and vectorV by (-s*vectorU + c*vectorV), with both vector specified by components.")]
        public static void GivensRotationInPlace
        (
        [Description("x component of U vector (read/write)")] ref double ux, [Description("y component of U vector (read/write)")] ref double uy, [Description("z component of U vector (read/write)")] ref double uz,
        [Description("x component of V vector (read/write)")] ref double vx, [Description("y component of V vector (read/write)")] ref double vy, [Description("z component of V vector (read/write)")] ref double vz,
        [Description("Cosine of rotation")] double c, [Description("Sine of rotation")] double s
        )
        {
            // The results go into temporaries before any ref parameter is written, because every
            // new component reads the old values of both U and V. When a caller passes the same
            // variable twice, as JacobiStep does with axx, ayx and the others, this ordering is
            // what makes it work.
            DVector3d vectorU;
            DVector3d vectorV;
            vectorU.x = vx * s + c * ux;
            vectorU.y = uy * c + vy * s;
            vectorU.z = uz * c + vz * s;
            vectorV.x = vx * c - s * ux;
            vectorV.y = vy * c - uy * s;
            vectorV.z = uz * (-s) + vz * c;
            ux = vectorU.x;
            uy = vectorU.y;
            uz = vectorU.z;
            vx = vectorV.x;
            vy = vectorV.y;
            vz = vectorV.z;
        }

        /// <summary>
        /// Simultaneously compute  <c> vectorU = </c> (<c>c*vectorU+s*vectorV</c>)
        /// and  <c> vectorV = </c> (<c>-s*vectorU + c*vectorV</c>)
        ///
        /// </summary>
        /// <param name="vectorU">First vector to be modified.</param>
        /// <param name="vectorV">Second vector to be modified.</param>
        [Description("Simultaneously replace vectorU by (c*vectorU+s*vectorV), and vectorV by (-s*vectorU + c*vectorV)")]
        public static void GivensRotationInPlace([Description("U vector to rotate (read/write)")] ref DVector3d vectorU, [Description("V vector to rotate (read/write)")] ref DVector3d vectorV, [Description("Cosine of rotation")] double c, [Description("Sine of rotation")] double s)
        {
            // Temporaries hold both results so that vectorV is computed from the original vectorU
            // and not the rotated one. For example, with c = 0 and s = 1, U = (1,0,0) and V =
            // (0,1,0) become U = (0,1,0) and V = (-1,0,0).
            DVector3d resultU, resultV;
            resultU.x = vectorU.x * c + vectorV.x * s;
            resultU.y = vectorU.y * c + vectorV.y * s;
            resultU.z = vectorU.z * c + vectorV.z * s;
            resultV.x = vectorV.x * c - vectorU.x * s;
            resultV.y = vectorV.y * c - vectorU.y * s;
            resultV.z = vectorV.z * c - vectorU.z * s;
            vectorU = resultU;
            vectorV = resultV;
        }
        /// <summary>
        /// Compute a Givens rotation that orthogoanlizes vectorU, VectorV
        /// </summary>
        /// <param name="vectorU"></param>
        /// <param name="vectorV"></param>
        /// <param name="c"></param>
        /// <param name="s"></param>
        /// <param name="vectorR"></param>
        /// <param name="vectorS"></param>
        /// <remarks>On input the vectors define an ellipse with possible skew and minor/major length ratios.
        /// On return the vectors are perpendicular, and (vectorR, vectorS) have been updated
        /// with the accumulating product of rotations.</remarks>
       [Description("Replace (possibly skewed) vectorU and vectorV by perpendicular major/minor axis vectors for the ellipse they span.  Apply the same Givens rotation to vectorR and vectorS.")]
        public static void ImplicitJacobiStep
        (
        [Description("First vector to orthogonalize.")] ref DVector3d vectorU,
        [Description("Second vector to orthogonalize.")] ref DVector3d vectorV,
        [Description("Computed cosine of rotation angle.")] out double c,
        [Description("Computed sine of rotation angle.")] out double s,
        [Description("Vector to rotate (to indicate evolving composite rotation)")] ref DVector3d vectorR,
        [Description("Vector to rotate (to indciated evolving composite rotation)")] ref DVector3d vectorS
        )
        {
            // The angle comes from |U|^2 - |V|^2 and 2*U.V, the same pair JacobiStep builds from
            // axx - ayy and 2*axy. Applying the rotation makes U and V perpendicular.
            Angle.HalfAngleFunctions(out c, out s,
                        vectorU.DotProduct(vectorU) - vectorV.DotProduct(vectorV),
                        (vectorU.DotProduct(vectorV)) * 2.0);
            // U and V are rotated first and R and S afterwards with the same c and s, so R and S
            // track the rotation that was applied to U and V.
            GivensRotationInPlace(ref vectorU, ref vectorV, c, s);
            GivensRotationInPlace(ref vectorR, ref vectorS, c, s);
        }

        /// <summary>
        /// Apply a two sided jacobi step to the xy rows and columns of a (presumably symmetric) 3x3 matrix.
        /// Also apply rotation to two row vectors, which are usually the rows of an evolving composite rotation
        /// matrix.
        /// </summary>
        /// <param name="axx">(read/write)</param>
        /// <param name="axy">(read/write)</param>
        /// <param name="axz">(read/write)</param>
        /// <param name="ayx">(read/write)</param>
        /// <param name="ayy">(read/write)</param>
        /// <param name="ayz">(read/write)</param>
        /// <param name="azx">(read/write)</param>
        /// <param name="azy">(read/write)</param>
        /// <param name="c">returned cosine of rotation angle.</param>
        /// <param name="s">returned sine of rotation angle.</param>
        /// <param name="vectorR">First vector of Givens rotation.  Usually a row of an evolving rotation matrix.</param>
        /// <param name="vectorS">Second vector of Givens rotation. Usually a row of an evolving rotation matrix.</param>
        [Description("Apply a two sided jacobi step to the xy rows and columns of a (presumably symmetric) 3x3 matrix.Also apply rotation to two row vectors, which are usually the rows of an evolving composite rotation matrix.")]
        public static void JacobiStep
        (
        [Description("xx matrix entry (read/write)")] ref double axx, [Description("xy matrix entry (read/write)")] ref double axy, [Description("xz matrix entry (read/write)")] ref double axz,
        [Description("yx matrix entry (read/write)")] ref double ayx, [Description("yy matrix entry (read/write)")] ref double ayy, [Description("yz matrix entry (read/write)")] ref double ayz,
        [Description("zx matrix entry (read/write)")] ref double azx, [Description("zy matrix entry (read/write)")] ref double azy,
        [Description(" returned cosine of rotation angle.")] out double c,
        [Description(" returned sine of rotation angle.")] out double s,
        [Description("First vector of Givens rotation.  Usually a row of an evolving rotation matrix.")] ref DVector3d vectorR,
        [Description("Second vector of Givens rotation. Usually a row of an evolving rotation matrix.")] ref DVector3d vectorS
        )
        {   Angle.HalfAngleFunctions(out c, out s, axx - ayy, axy * 2.0);
            // The left rotation mixes the x and y rows, passing column entries in the order (xx,
            // yx, zx) against (xy, yy, zy). The right rotation then mixes the x and y columns,
            // using the entries the first call has just updated. Both calls use the same c and s,
            // so the two-sided step stays symmetric. Swapping the call order or the argument order
            // gives a different matrix.
            GivensRotationInPlace(ref axx, ref ayx, ref azx, ref axy, ref ayy, ref azy, c, s);  // On left updates rows passed in
            // axz and ayz are touched only here and azx and azy only in the left step, so the zz
            // entry is never needed. This is why it is not a parameter.
            GivensRotationInPlace(ref axx, ref axy, ref axz, ref ayx, ref ayy, ref ayz, c, s);  // On right updates columns
            // vectorR and vectorS receive the same rotation as the matrix, so they accumulate the
            // composite rotation across repeated steps.
            GivensRotationInPlace(ref vectorR, ref vectorS, c, s);                              // Rotate requested two rows.
        }


        /// <summary>
        /// Compute the cross product of u cross v
        /// </summary>
        /// <param name="ux">x component of u</param>
        /// <param name="uy">y component of u</param>
        /// <param name="uz">z component of u</param>
        /// <param name="vx">x component of v</param>
        /// <param name="vy">y component of v</param>
        /// <param name="vz">z component of v</param>
        /// <returns>the cross product in a DVector3d</returns>
        public static DVector3d CrossProduct(double ux, double uy, double uz, double vx, double vy, double vz)
        {
            DVector3d cross;
            cross.x = uy * vz - uz * vy;
            cross.y = uz * vx - ux * vz;
            cross.z = ux * vy - uy * vx;
            return cross;
        }

        /// <summary>
        /// Compute the cross product of <c>this</c> cross <paramref name="vectorV"/>.
        /// </summary>
        /// <param name="vectorV">The second vector.</param>
        /// <returns>the cross product as a new <see cref="DVector3d"/></returns>
        public DVector3d CrossProduct(DVector3d vectorV)
        {
            return DVector3d.CrossProduct(this.x, this.y, this.z, vectorV.x, vectorV.y, vectorV.z);
        }

        /// <summary>
        /// Compute the z component of the cross product of <c>this</c> vector with <paramref name="vectorV"/>, ignoring the z component
        /// of the instance vector and <paramref name="vectorV"/>.
        /// </summary>
        /// <param name="vectorV">The second vector.</param>
        /// <returns>the z component of the cross product</returns>
        public double CrossProductXY(DVector3d vectorV)
        {
            return x * vectorV.y - y * vectorV.x;
        }


        /// <summary>Compute the magnitude of the cross product between <c>this</c> vector and <paramref name="vectorV"/>.</summary>
        /// <param name="vectorV">The other cross-product vector.</param>
        /// <returns>The magnitude of this cross <paramref name="vectorV"/></returns>

        public double CrossProductMagnitude(DVector3d vectorV)
        {
            DVector3d crossProduct;

            crossProduct.x = y * vectorV.z - z * vectorV.y;
            crossProduct.y = z * vectorV.x - x * vectorV.z;
            crossProduct.z = x * vectorV.y - y * vectorV.x;

            // This is the same as CrossProduct(vectorV).Magnitude, but computed inline without the
            // intermediate call.
            return Math.Sqrt(crossProduct.z * crossProduct.z +
                                crossProduct.y * crossProduct.y +
                                crossProduct.x * crossProduct.x);
        }

        /// <summary>
        /// Compute the (unit) cross product of this vector and <paramref name="vectorV"/>, normalized to a unit vector.
        /// </summary>
        /// <param name="vectorV">Second operand.</param>
        /// <param name="unitVector">normalized (unit length) cross product.</param>
        /// <returns>
        /// True if result is numerically legitimate.</returns>
        public bool TryNormalizedCrossProduct([Description("Second operand")] DVector3d vectorV, [Description("Normalized cross product, or zero vector")] out DVector3d unitVector, [Description("pre-normalization magnitude of cross product")] out double crossMagnitude)
        {
            DVector3d crossProduct = this.CrossProduct(vectorV);
            return crossProduct.TryNormalize(out unitVector, out crossMagnitude);
        }

        /// <summary>
        /// Compute the (unit) cross product of this vector and <paramref name="vectorV"/>, normalized to a unit vector.
        /// </summary>
        /// <param name="vectorV">The second vector.</param>
        /// <param name="unitVector">The normalized (unit length) cross product.</param>
        /// <returns>
        /// True if result is numerically legitimate.</returns>
        public bool TryNormalizedCrossProduct(DVector3d vectorV, [Description("Normalized cross product, or zero vector")] out DVector3d unitVector)
        {
            DVector3d crossProduct = this.CrossProduct(vectorV);
            unitVector = crossProduct;
            return unitVector.TryNormalizeInPlace();
        }

        /// <summary> Compute the cross product of this vector and <paramref name="vectorV"/> and normalize to a sized vector.  </summary>
        /// <param name="vectorV">Second vector.</param>
        /// <param name="length">The desired length for the normalized vector.</param>
        /// <param name="result">The sized vector.</param>
        /// <returns>true unless the cross product is a zero vector.</returns>

        public bool TrySizedCrossProduct([Description("second operand")] DVector3d vectorV, double length, [Description("Normalized cross product, or zero vector")] out DVector3d result)
        {
            double magnitude;
            DVector3d crossProduct = this.CrossProduct(vectorV);
            // The result is false when the cross product is zero. A negative length reverses the
            // direction.
            return crossProduct.TryScaleToLength(length, out result, out magnitude);
        }


        /// <summary> Compute the cross product of this vector and <paramref name="vectorV"/> and scale it to the geometric mean of the two magnitudes.  </summary>
        /// <param name="vectorV">Second vector.</param>
        /// <param name="result">The sized vector.</param>
        /// <returns>true unless the cross product is a zero vector.</returns>

        public bool TryGeometricMeanCrossProduct([Description("second operand")] DVector3d vectorV, [Description("Normalized cross product, or zero vector")] out DVector3d result)
        {
            // The target length is sqrt(|U| * |V|). For example, |U| = 4 and |V| = 9 give a length
            // of 6, whatever the angle between them.
            double magnitude = Math.Sqrt(this.Magnitude * vectorV.Magnitude);
            double magnitude1;
            DVector3d crossProduct = this.CrossProduct(vectorV);
            // A zero cross product (parallel or zero inputs) returns false with a zero result.
            return crossProduct.TryScaleToLength(magnitude, out result, out magnitude1);
        }

        /// <summary>
        /// Compute the dot product between two vectors.
        /// </summary>
        /// <param name="ux">x component of first vector in the dot product</param>
        /// <param name="uy">y component of first vector in the dot product</param>
        /// <param name="uz">z component of first vector in the dot product</param>
        /// <param name="vx">x component of second vector in the dot product</param>
        /// <param name="vy">y component of second vector in the dot product</param>
        /// <param name="vz">z component of second vector in the dot product</param>
        /// <returns>the dot product</returns>
        public static double DotProduct(double ux, double uy, double uz, double vx, double vy, double vz)
        {
            return ux * vx + uy * vy + uz * vz;
        }
        /// <summary>
        /// Compute the dot product between two vectors, ignoring the z components.
        /// </summary>
        /// <param name="vx">x component of second vector in the dot product</param>
        /// <param name="vy">y component of second vector in the dot product</param>
        /// <returns>the dot product</returns>
        public double DotProduct([Description("x component of second vector")]double vx, [Description("y component of second vector")]double vy)
        {
            return this.x * vx + this.y * vy;
        }

        /// <summary>
        /// Compute the dot product between two vectors.
        /// </summary>
        /// <param name="vx">x component of second vector in the dot product</param>
        /// <param name="vy">y component of second vector in the dot product</param>
        /// <param name="vz">z component of second vector in the dot product</param>
        /// <returns>the dot product</returns>
        public double DotProduct(double vx, double vy, double vz)
        {
            return this.x * vx + this.y * vy + this.z * vz;
        }

        /// <summary>
        /// Compute the dot product between <c>this</c> and <paramref name="vectorV"/>
        /// </summary>
        /// <param name="vectorV">the second vector in the dot product</param>
        /// <returns>the dot product</returns>
        public double DotProduct(DVector3d vectorV)
        {
            return this.z * vectorV.z + this.y * vectorV.y + this.x * vectorV.x;
        }
        /// <summary>
        /// Compute the dot product between <c>this</c> and <paramref name="vectorV"/>, ignoring the z components.
        /// </summary>
        /// <param name="vectorV">the second vector in the dot product</param>
        /// <returns>the dot product</returns>
        public double DotProductXY(DVector3d vectorV)
        {
            return this.y * vectorV.y + this.x * vectorV.x;
        }


        /// <summary>
        /// Compute the triple product <c>this</c> Dot( <paramref name="vectorV"/> Cross <paramref name="vectorW"/>).
        /// </summary>
        /// <param name="vectorV">the second vector in the triple product</param>
        /// <param name="vectorW">the third vector in the triple product</param>
        /// <returns>the triple product</returns>

        public double TripleProduct
            (
            [Description("Second vector of triple product")] DVector3d vectorV,
            [Description("Third vector of triple product")] DVector3d vectorW)
        {
            DVector3d u = this,
                        v = vectorV,
                        w = vectorW;

            // These are the components of v x w, written out so that u.(v x w) is formed without
            // building a temporary vector.
            double cross1 = w.z * v.y - v.z * w.y;
            double cross2 = v.z * w.x - w.z * v.x;
            double cross3 = w.y * v.x - v.y * w.x;

            return u.x * cross1 + u.y * cross2 + u.z * cross3;
        }

        /// <summary>Compute the radian measure angle from <c>this</c> vector to <paramref name="vector2"/>, in the range <c>[</c>0, <see cref="Math.PI"/><c>]</c> </summary>
        /// <param name="vector2">The end vector of the angle.</param>
        /// <returns>the angle.</returns>

        public Angle AngleTo([Description("End vector for angle calculation")] DVector3d vector2)
        {
            // atan2 of |cross| and dot gives an angle in [0, PI]. It stays accurate near 0 and PI,
            // where the arccosine of a normalized dot product would not.
            return Angle.Atan2(CrossProductMagnitude(vector2), this.DotProduct(vector2));
        }

        /// <summary>Compute the signed angle from the xy part of <paramref name="vector1"/> to the xy part of <paramref name="vector2"/>, in the range -PI to PI.</summary>
        /// <param name="vector1">The start vector of the angle.</param>
        /// <param name="vector2">The end vector of the angle.</param>
        /// <returns>the angle.</returns>
        public static Angle AngleXYBetween ([Description("start vector for angle calculation")] DVector3d vector1, [Description("End vector for angle calculation")] DVector3d vector2)
            {
            return Angle.Atan2 (vector1.CrossProductXY (vector2), vector1.DotProductXY (vector2));
            }

        /// <summary>Compute the signed rotation from this instance to vector2, with right hand rule applied in specified orientation vector</summary>
        /// <param name="vector2">Second vector.</param>
        /// <param name="orientationVector">Vector for determining right hand rule.</param>
        /// <returns></returns>
        public Angle SignedAngleTo([Description("End vector for rotation.")] DVector3d vector2, [Description("Orientation vector.")] DVector3d orientationVector)
        {
            Angle theta;
            double c, s;
            DVector3d cross;
            cross = this.CrossProduct(vector2);
            s = cross.Magnitude;
            c = this.DotProduct(vector2);
            theta = Angle.FromRadians (Math.Atan2(s, c));
            // The unsigned angle from atan2(|cross|, dot) lies in [0, PI]. It is negated when the
            // cross product points against orientationVector. A zero dot product with the
            // orientation keeps the positive sign.
            if (cross.DotProduct(orientationVector) < 0.0)
                return(-theta);
                return theta;
        }

        /// <summary>Compute the unsigned angle between vectors; return angle in range [0,PI] </summary>
        /// <param name="vector2">Second vector.</param>
        /// <returns></returns>

        public Angle SmallerUnorientedAngleTo([Description("Second vector")] DVector3d vector2)
        {
            Angle theta;
            double c, s;
            s = CrossProductMagnitude(vector2);
            c = this.DotProduct(vector2);
            // Using |dot| folds obtuse angles to their supplement, so the result lies in [0, PI/2]
            // and the direction of each vector does not matter. For example, vectors 120 degrees
            // apart give 60 degrees.
            theta = Angle.Atan2(s, Math.Abs(c));
            return theta;
        }

        /// <summary>Compute the signed angle between projections into a plane; return angle in range (-PI,PI] </summary>
        /// <remarks>Zero result if either vector is parallel to the plane normal.</remarks>
        /// <param name="vector2">The second vector.</param>
        /// <param name="normal">A vector that is taken as normal to the plane.</param>
        /// <returns>The angle</returns>

        public Angle PlanarAngleTo([Description("End vector of rotation")] DVector3d vector2, [Description("Normal to plane in which rotation is measured")] DVector3d normal)
        {
            Angle theta;
            double a, aa;
            DVector3d vector0V, vector1V;
            vector1V = new DVector3d(0.0, 0.0, 0.0);
            aa = normal.DotProduct(normal);
            // A zero normal defines no plane, so the result is zero.
            if (aa == 0.0)
            {
                theta = Angle.FromRadians(0.0);
                return theta;
            }
            a = 1.0 / aa;
            // Each vector has its component along the normal removed by subtracting (v.n / n.n) *
            // n. This projects both vectors into the plane before the signed angle is measured.
            double s0 = -(vector2.DotProduct(normal)) * a;
            vector0V = DVector3d.Add(this, normal, -(this.DotProduct(normal)) * a);
            vector1V = DVector3d.Add(vector2, normal, s0);
            // The angle is signed by the right hand rule about the normal, through SignedAngleTo.
            theta = vector0V.SignedAngleTo(vector1V, normal);
            return theta;
        }

        /// <summary>Compute the unsigned angle between vectors.</summary>
        /// <param name="vector2">Second vector.</param>
        /// <returns>The angle</returns>

        public Angle SmallerUnorientedAngleToXY([Description("Second vector")] DVector3d vector2)
        {
            Angle theta;
            double c, s;
            s = Math.Abs(CrossProductXY(vector2));
            // Both terms are made absolute, so the xy angle lies in [0, PI/2], as in
            // SmallerUnorientedAngleTo.
            c = Math.Abs(DotProductXY(vector2));
            theta = Angle.Atan2(s, c);
            return theta;
        }

        /// <summary>Test if this vector is definitely in the small sector between the lines of two other vectors.</summary>

        public bool IsInSmallerSector([Description("Vector along first line.")] DVector3d vector0, [Description("Vector along second line.")] DVector3d vector1)
        {
            DVector3d normal = vector0.CrossProduct(vector1);
            return vector0.TripleProduct(this, normal) > 0.0
                && this.TripleProduct(vector1, normal) > 0.0;
        }

        /// <summary>
        /// Trys to gets a triad of vectors, each scaled to the magnitude of the instance.
        /// </summary>
        /// <param name="xVector"></param>
        /// <param name="yVector"></param>
        /// <param name="zVector"></param>
        /// <returns></returns>
        public bool TryGetTriad
        (
        [Description("Computed x direction")] out DVector3d xVector,
        [Description("Computed y direction")] out DVector3d yVector,
        [Description("Computed z direction")] out DVector3d zVector)
        {
            xVector = DVector3d.Zero;
            yVector = DVector3d.Zero;
            zVector = this;
            DVector3d alternateAxis = new DVector3d(0.0, 0.0, 0.0);
#pragma warning disable 219
            double magnitude = zVector.Magnitude;
#pragma warning restore 219
            // 0.015625 is 1/64. A z vector whose x and y are both smaller than 1/64 of its length
            // is close to the z axis, so crossing it with the z axis would lose precision and the
            // y axis is used instead. For example, (0.01, 0, 1) picks the y axis, while (0.5, 0,
            // 1) picks the z axis.
            double magH = magnitude * 0.015625;
            if (magnitude == 0.0)
            {
                zVector.z = 1.0;
                magnitude = 1.0;
            }
            alternateAxis.z = 0.0;
            alternateAxis.y = 0.0;
            alternateAxis.x = 0.0;
            // Both |x| and |y| must be under the threshold to switch to the y axis. If either one
            // is large enough, the z axis is far enough from the vector to use.
            if (Math.Abs(zVector.x) < magH && Math.Abs(zVector.y) < magH)
                alternateAxis.y = 1.0;
            else
                alternateAxis.z = 1.0;
            // The x axis is alternateAxis cross z, so it is perpendicular to z. The y axis is z
            // cross x, which makes (x, y, z) right handed.
            xVector = alternateAxis.CrossProduct(zVector);
            yVector = zVector.CrossProduct(xVector);
            // Scaling stops at the first vector that cannot be scaled, and the result is false in
            // that case. Each vector that succeeds gets the length of the instance.
            bool ok = xVector.TryScaleToLengthInPlace(magnitude)
                && yVector.TryScaleToLengthInPlace(magnitude)
                && zVector.TryScaleToLengthInPlace(magnitude);
            return ok;
        }
        /// <summary>
        /// Construct a normalized vector triad, usable (for example) as a rotation matrix.
        /// </summary>
        /// <param name="xVector"></param>
        /// <param name="yVector"></param>
        /// <param name="zVector"></param>
        /// <returns></returns>
        public bool TryGetNormalizedTriad([Description("Computed x direction")] out DVector3d xVector, [Description("Computed y direction")] out DVector3d yVector, [Description("Computed z direction")] out DVector3d zVector)
        {
            bool ok;
            xVector = DVector3d.Zero;
            yVector = DVector3d.Zero;
            zVector = this;
            DVector3d alternateAxis = DVector3d.Zero;
            double magnitude = zVector.Magnitude;
            // The same 1/64 threshold as TryGetTriad chooses between the y and z axes. It is
            // computed from the length of the original instance.
            double magH = magnitude * 0.015625;
            ok = true;
            // A zero instance is replaced by the z axis so that a frame is still produced, but the
            // method result is false.
            if (magnitude == 0.0)
            {
                zVector.z = 1.0;
                magH = 0.015625;
                ok = false;
            }
            alternateAxis.z = 0.0;
            alternateAxis.y = 0.0;
            alternateAxis.x = 0.0;
            if (Math.Abs(zVector.x) < magH && Math.Abs(zVector.y) < magH)
                alternateAxis.y = 1.0;
            else
                alternateAxis.z = 1.0;
            xVector = alternateAxis.CrossProduct(zVector);
            yVector = zVector.CrossProduct(xVector);
            // The normalization results are ignored here. Only the zero-instance test decides the
            // return value.
            xVector.TryNormalizeInPlace();
            yVector.TryNormalizeInPlace();
            zVector.TryNormalizeInPlace();
            return ok;
        }



    
            #pragma warning disable 1591




        /// <summary>
        /// The named constants are assigned once in the static constructor, before any static
        /// member of the struct is used.
        /// </summary>
        static DVector3d ()
            {
                DVector3d _t0_,_t1_,_t2_;
                DVector3d _t3_ = new DVector3d (0, 0, 0);
                Zero = _t3_;

                _t2_ = new DVector3d (1,0,0);
                UnitX = _t2_;
                _t1_ = new DVector3d(0,1,0);
                UnitY = _t1_;
                _t0_ = new DVector3d(0,0,1);
                UnitZ = _t0_;
            }
              #pragma warning restore 1591
    }
}

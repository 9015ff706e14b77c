using System;
using System.Collections.Generic;

namespace Bentley.GeometryNET
    {
    /// <summary>
    /// Vector with x,y components.
    /// </summary>
    [Serializable]
    public struct DVector2d
        {
        internal double x;
        internal double y;
        /// <summary>
        /// Zero vector.
        /// </summary>
        public static readonly DVector2d Zero;
        /// <summary>
        /// Unit vector in +x direction.
        /// </summary>
        public static readonly DVector2d UnitX;
        /// <summary>
        /// Unit vector in +y direction.
        /// </summary>
        public static readonly DVector2d UnitY;

        /// <summary>
        /// Returns a <see cref="Bentley.GeometryNET.DVector2d"/> with the specified coordinates.
        /// </summary>
        /// <param name="x">x value for new vector.</param>
        /// <param name="y">y value for new vector.</param>
        public static DVector2d FromXY(double x, double y)
            {
            DVector2d result;
            result.x = x;
            result.y = y;
            return result;
            }

        /// <summary>
        /// Compute angle from x axis to this vector
        /// </summary>
        public Angle AngleFromX
            {
            get
                {
                return Angle.Atan2 (this.y, this.x);
                }
            }

        /// <summary>
        /// Returns the hash code for this <see cref="Bentley.GeometryNET.DVector2d"/>.
        /// </summary>
        public override int GetHashCode()
            {
            // XOR of the component hashes. Swapped components such as (1,2) and (2,1) collide.
            // Equal values always hash alike, except 0.0 and -0.0, which compare equal but may
            // hash differently.
            return x.GetHashCode() ^ y.GetHashCode();
            }

        /// <summary>
        /// Multiply a vector by a scale factor.
        /// </summary>
        /// <param name="factor">factor.</param>
        /// <param name="right"> right operand.</param>
        public static DVector2d operator *(double factor, DVector2d right)
            {
            DVector2d result;
            result.x = right.x * factor;
            result.y = right.y * factor;
            return result;
            }

        /// <summary>
        /// Multiply a vector by a scale factor.
        /// </summary>
        /// <param name="left"> left operand.</param>
        /// <param name="factor">factor.</param>
        public static DVector2d operator *(DVector2d left, double factor)
            {
            DVector2d result;
            result.x = left.x * factor;
            result.y = left.y * factor;
            return result;
            }

        /// <summary>
        /// Multiply a vector by a scale factor.
        /// </summary>
        /// <param name="factor">factor.</param>
        /// <param name="right"> right operand.</param>
        public static DVector2d Multiply(double factor, DVector2d right)
            {
            DVector2d result;
            result.x = right.x * factor;
            result.y = right.y * factor;
            return result;
            }

        /// <summary>
        /// Multiply a vector by a scale factor.
        /// </summary>
        /// <param name="left"> left operand.</param>
        /// <param name="factor">factor.</param>
        public static DVector2d Multiply(DVector2d left, double factor)
            {
            DVector2d result;
            result.x = left.x * factor;
            result.y = left.y * factor;
            return result;
            }

        /// <summary>
        /// Adds two vectors.
        /// </summary>
        /// <param name="left"> left operand.</param>
        /// <param name="right"> right operand.</param>
        public static DVector2d operator + (DVector2d left, DVector2d right)
            {
            DVector2d result;
            result.x = left.x + right.x;
            result.y = left.y + right.y;
            return result;
            }
        /// <summary>
        /// add scaled sums.
        /// </summary>
        /// <param name="values">DVector2d values.</param>
        /// <param name="indexValue0">indexValue0.</param>
        /// <param name="weights">DVector2d weights.</param>
        /// <param name="indexWeight0">indexWeight0.</param>
        /// <param name="n">n.</param>
        public static DVector2d Add (System.Collections.Generic.IList<DVector2d> values, int indexValue0, System.Collections.Generic.IList<double> weights, int indexWeight0, int n)
            {
            DVector2d result = Zero;
            // n <= 0 returns Zero. Ranges past either list's end are not checked here and fail on
            // the indexer.
            if (0 < n)
                {
                // shift maps a weight index to the matching value index, so values[indexValue0 +
                // j] is paired with weights[indexWeight0 + j] for j in 0..n-1. For example,
                // indexValue0=2 and indexWeight0=0 give shift=2.
                int shift =  indexValue0 - indexWeight0;
                for (int i = indexWeight0, k = n; k-- > 0; i++)
                    {
                    var vector = values[shift + i] * weights[i];
                    result = result + vector;
                    }
                }
            return result;
            }
 
        /// <summary>
        /// add scaled sums.
        /// </summary>
        /// <param name="values">DVector2d values.</param>
        /// <param name="weights">DVector2d weights.</param>
        public static DVector2d Add (IEnumerable<DVector2d> values, IEnumerable<double> weights)
            {
            DVector2d result;
            var enumValues = values.GetEnumerator();
            var enumWeights = weights.GetEnumerator ();
            result = Zero;
            
            // Summation stops at the shorter sequence, so extra values or extra weights are
            // ignored. Either sequence being empty gives Zero.
            if (enumValues.MoveNext())
                {
                while (enumWeights.MoveNext())
                    {
                    var vector = Multiply(enumValues.Current, enumWeights.Current);
                    result = result + vector;
                    if (!enumValues.MoveNext())
                        break;
                    }
                }
            return result;
            }

        /// <summary>
        /// add scaled sums.
        /// </summary>
        /// <param name="termA">first term.</param>
        /// <param name="scaleA">scaleA.</param>
        /// <param name="termB">second term.</param>
        /// <param name="scaleB">scaleB.</param>
        /// <param name="termC">third term.</param>
        /// <param name="scaleC">scaleC.</param>
        public static DVector2d Add (DVector2d termA, double scaleA, DVector2d termB, double scaleB, DVector2d termC, double scaleC)
            {
            DVector2d result;
            result.x = termA.x * scaleA + termB.x * scaleB + termC.x * scaleC;
            result.y = termA.y * scaleA + termB.y * scaleB + termC.y * scaleC;
            return result;
            }
        /// <summary>
        /// Add scaled vectors.
        /// </summary>
        /// <param name="termA">first term.</param>
        /// <param name="scaleA">scaleA.</param>
        /// <param name="termB">second term.</param>
        /// <param name="scaleB">scaleB.</param>
        public static DVector2d Add(DVector2d termA, double scaleA, DVector2d termB, double scaleB)
            {
            DVector2d result;
            result.x = termA.x * scaleA + termB.x * scaleB;
            result.y = termA.y * scaleA + termB.y * scaleB;
            return result;
            }
        /// <summary>
        /// Add scaled vectors.
        /// </summary>
        /// <param name="origin">base.</param>
        /// <param name="termA">first term.</param>
        /// <param name="scaleA">scaleA.</param>
        /// <param name="termB">second term.</param>
        /// <param name="scaleB">scaleB.</param>
        /// <param name="termC">third term.</param>
        /// <param name="scaleC">scaleC.</param>
        public static DVector2d Add (DVector2d origin, DVector2d termA, double scaleA, DVector2d termB, double scaleB, DVector2d termC, double scaleC)
            {
            DVector2d result;
            // Term order differs from the 2-term form, which may change rounding in the last bit
            // but not the mathematical result.
            result.x = termA.x * scaleA + origin.x + termB.x * scaleB + termC.x * scaleC;
            result.y = termA.y * scaleA + origin.y + termB.y * scaleB + termC.y * scaleC;
            return result;
            }
        /// <summary>
        /// Add scaled vectors.
        /// </summary>
        /// <param name="origin">base.</param>
        /// <param name="termA">first term.</param>
        /// <param name="scaleA">scaleA.</param>
        /// <param name="termB">second term.</param>
        /// <param name="scaleB">scaleB.</param>
        public static DVector2d Add(DVector2d origin, DVector2d termA, double scaleA, DVector2d termB, double scaleB)
            {
            DVector2d result;
            result.x = termA.x * scaleA + origin.x + termB.x * scaleB;
            result.y = termA.y * scaleA + origin.y + termB.y * scaleB;
            return result;
            }
        /// <summary>
        /// Add scaled vectors.
        /// </summary>
        /// <param name="origin"> base.</param>
        /// <param name="termA"> first term.</param>
        /// <param name="scaleA">scaleA.</param>
        public static DVector2d Add(DVector2d origin, DVector2d termA, double scaleA)
            {
            DVector2d result;
            result.x = termA.x * scaleA + origin.x;
            result.y = termA.y * scaleA + origin.y;
            return result;
            }
        /// <summary>
        /// Adds two vectors.
        /// </summary>
        /// <param name="left"> left operand.</param>
        /// <param name="right"> right operand.</param>
        public static DVector2d Add(DVector2d left, DVector2d right)
            {
            DVector2d result;
            result.x = left.x + right.x;
            result.y = left.y + right.y;
            return result;
            }
        /// <summary>
        /// Negate a vector.
        /// </summary>
        /// <param name="term">term.</param>
        public static DVector2d operator - (DVector2d term)
            {
            DVector2d result;
            result.x = -term.x;
            result.y = -term.y;
            return result;
            }
        /// <summary>
        /// Subtracts two vectors.
        /// </summary>
        /// <param name="left"> left operand.</param>
        /// <param name="right"> right operand.</param>
        public static DVector2d operator - (DVector2d left, DVector2d right)
            {
            DVector2d result;
            result.x = left.x - right.x;
            result.y = left.y - right.y;
            return result;
            }
        /// <summary>
        /// Subtracts two vectors.
        /// </summary>
        /// <param name="left"> left operand.</param>
        /// <param name="right"> right operand.</param>
        public static DVector2d Subtract(DVector2d left, DVector2d right)
            {
            DVector2d result;
            result.x = left.x - right.x;
            result.y = left.y - right.y;
            return result;
            }
        /// <summary>
        /// Negate a vector.
        /// </summary>
        /// <param name="term">term.</param>
        public static DVector2d Negate(DVector2d term)
            {
            DVector2d result;
            result.x = -term.x;
            result.y = -term.y;
            return result;
            }
        /// <summary>
        /// Interpolate between two vectors.
        /// </summary>
        /// <param name="vectorA">Start.</param>
        /// <param name="fractionX">fraction for x coordinate.</param>
        /// <param name="fractionY">fraction for y coordinate.</param>
        /// <param name="vectorB">End.</param>
        public static DVector2d Interpolate(DVector2d vectorA, double fractionX, double fractionY, DVector2d vectorB)
            {
            DVector2d result;
            var x0 = vectorA.x;
            result.x = (vectorB.x - x0) * fractionX + x0;
            var y0 = vectorA.y;
            result.y = (vectorB.y - y0) * fractionY + y0;
            return result;
            }

        /// <summary>
        /// Interpolate between two vectors.
        /// </summary>
        /// <param name="left"> left operand.</param>
        /// <param name="fraction">fraction.</param>
        /// <param name="right"> right operand.</param>
        public static DVector2d Interpolate(DVector2d left, double fraction, DVector2d right)
            {
            DVector2d result;
            var x0 = left.x;
            result.x = (right.x - x0) * fraction + x0;
            var y0 = left.y;
            result.y = (right.y - y0) * fraction + y0;
            return result;
            }
        /// <summary>
        /// Returns whether two vectors are within a specified tolerance of each other.
        /// </summary>
        /// <param name="right"> right operand.</param>
        /// <param name="tolerance">tolerance.</param>
        public bool IsWithinTolerance(DVector2d right, double tolerance)
            {
            // Strict < on each axis separately, so a difference exactly equal to tolerance fails.
            // A tolerance of 0 never matches, not even for equal vectors.
            return Math.Abs(this.x - right.x) < tolerance
                && Math.Abs(this.y - right.y) < tolerance;
            }
        /// <summary>
        /// Determines whether two specified <see cref="Bentley.GeometryNET.DVector2d"/> have the same value.
        /// </summary>
        /// <param name="left">DVector2d left of equality.</param>
        /// <param name="right">DVector2d right of equality.</param>
        public static bool operator == ( DVector2d left, DVector2d right )
            {
            return Equals (left, right);
            }
        /// <summary>
        /// Determines whether two specified <see cref="Bentley.GeometryNET.DVector2d"/> have different values.
        /// </summary>
        /// <param name="left">DVector2d left of inequality.</param>
        /// <param name="right">DVector2d right of inequality.</param>
        public static bool operator != ( DVector2d left, DVector2d right )
            {
            return ! Equals (left, right);
            }
        /// <summary>
        /// Determines whether two specified <see cref="Bentley.GeometryNET.DVector2d"/> have the same value.
        /// </summary>
        /// <param name="left">DVector2d left of equality.</param>
        /// <param name="right">DVector2d right of equality.</param>
        public static bool Equals(DVector2d left, DVector2d right)
            {
            // Exact floating comparison with no tolerance. NaN components make a vector unequal to
            // itself, and 0.0 equals -0.0.
            return (left.x == right.x && left.y == right.y) ? true : false;
            }
        /// <summary>
        /// Determines whether two specified <see cref="Bentley.GeometryNET.DVector2d"/> have the same value.
        /// </summary>
        /// <param name="other">DVector2d right of equality.</param>
        public bool Equals(DVector2d other)
            {
            return Equals(this, other);
            }
        /// <summary>
        /// Return the largest absolute value from the x,y,z parts.
        /// </summary>
        /// <param name="index">Index of largest absolute value.</param>
        public double MaxAbs(out int index)
            {
            index = 0;
            // Despite its name, biggestSquared holds the absolute value, not a square. Ties keep
            // index 0 because the test uses a strict >.
            double biggestSquared = Math.Abs(this.x);
            if (Math.Abs(this.y) > biggestSquared)
                {
                biggestSquared = Math.Abs(this.y);
                index = 1;
                }
            return biggestSquared;
            }
        /// <summary>
        /// Returns the maximum absolute value from the x,y coordinates.
        /// </summary>
        public double MaxAbs()
            {
            double maxValue = 0.0;
            double value = Math.Abs(this.x);
            // Starting from 0.0 means NaN components are skipped, because NaN > x is false.
            if (value > 0.0) maxValue = value;

            value = Math.Abs(this.y);
            if (value > maxValue) maxValue = value;

            return maxValue;
            }
        /// <summary>
        /// Returns the maximum absolute difference between the x,y coordinates of this instance and a specified <see cref="Bentley.GeometryNET.DVector2d"/>.
        /// </summary>
        /// <param name="right"> second operand.</param>
        public double MaxAbsDiff(DVector2d right)
            {
            double maxValue = 0.0;
            double value = Math.Abs(this.x - right.x);
            // NaN differences are skipped in the same way, so the result is only as large as the
            // non-NaN differences.
            if (value > 0.0) maxValue = value;

            value = Math.Abs(this.y - right.y);
            if (value > maxValue) maxValue = value;

            return maxValue;
            }

        /// <summary>
        /// Gets/Sets the x coordinate.
        /// </summary>
        public double X
            {
            get
                {
                return this.x;
                }

            set
                {
                this.x = value;
                }
            }

        /// <summary>
        /// Gets/Sets the y coordinate.
        /// </summary>
        public double Y
            {
            get
                {
                return this.y;
                }

            set
                {
                this.y = value;
                }
            }
        /// <summary>
        /// Gets/Sets the x coordinate.
        /// </summary>
        public double XX
            {
            get
                {
                return this.x;
                }

            set
                {
                this.x = value;
                }
            }

        /// <summary>
        /// Gets/Sets the y coordinate.
        /// </summary>
        public double YY
            {
            get
                {
                return this.y;
                }

            set
                {
                this.y = value;
                }
            }
        /// <summary>
        ///  Returns the x,y coordinates of a <see cref="Bentley.GeometryNET.DVector2d"/>.
        /// </summary>
        /// <param name="outX">x component.</param>
        /// <param name="outY">y component.</param>
        public void Get (out double outX, out double outY)
            {
            outX = this.x;
            outY = this.y;
            }
        /// <summary>
        ///  Assigns the x,y coordinates to this <see cref="Bentley.GeometryNET.DVector2d"/> instance.
        /// </summary>
        /// <param name="inX">x component.</param>
        /// <param name="inY">y component.</param>
        public void Set (double inX, double inY)
            {
            this.x = inX;
            this.y = inY;
            }
        /// <summary>
        /// Returns the magnitude of a <see cref="Bentley.GeometryNET.DVector2d"/>.
        /// </summary>
        public double Magnitude
            {
            get
                {
                // The components are squared without prescaling, so very large or very small
                // components can overflow to infinity or underflow to 0.
                return Math.Sqrt (this.x*this.x + this.y*this.y);
                }
            }

        /// <summary>
        /// Returns the magnitude of a <see cref="Bentley.GeometryNET.DVector2d"/>.
        /// </summary>
        public double MagnitudeXY
            {
            get
                {
                return Math.Sqrt (this.x*this.x + this.y*this.y);
                }
            }
        /// <summary>
        /// Returns the squared magnitude of a <see cref="Bentley.GeometryNET.DVector2d"/>.
        /// </summary>
        public double MagnitudeSquared
            {
            get
                {
                return this.x*this.x + this.y*this.y;
                }
            }

        /// <summary>
        /// Returns just the square of a <see cref="Bentley.GeometryNET.DVector2d"/> as xy.
        /// </summary>
        public double MagnitudeSquaredXY
            {
            get
                {
                return this.x*this.x + this.y*this.y;
                }
            }
        /// <summary>
        /// Copy from a point.
        /// </summary>
        /// <param name="source">source Point.</param>
        public DVector2d (DPoint3d source)
            {
            this.x = source.x;
            this.y = source.y;
            }
        /// <summary>
        /// Copy from a point.
        /// </summary>
        /// <param name="source">source point.</param>
        public DVector2d (DPoint2d source)
            {
            this.x = source.x;
            this.y = source.y;
            }
        /// <summary>
        /// Copy from DVector3d.
        /// </summary>
        /// <param name="source">source vector.</param>
        public DVector2d (DVector3d source)
            {
            this.x = source.x;
            this.y = source.y;
            }
        /// <summary>
        /// Construct a vector from origin to target
        /// </summary>
        /// <param name="origin">origin vector.</param>
        /// <param name="target">target vector.</param>
        public DVector2d (DVector3d origin, DVector3d target)
            {
            this.x = target.x - origin.x;
            this.y = target.y - origin.y;
            }
        /// <summary>
        /// Construct a vector from origin to target
        /// </summary>
        /// <param name="origin">origin point.</param>
        /// <param name="target">target point.</param>
        public DVector2d (DPoint3d origin, DPoint3d target)
            {
            this.x = target.x - origin.x;
            this.y = target.y - origin.y;
            }
        /// <summary>
        /// Construct a vector from origin to target
        /// </summary>
        /// <param name="origin">origin point .</param>
        /// <param name="target">target point.</param>
        public DVector2d (DVector2d origin, DVector2d target)
            {
            this.x = target.x - origin.x;
            this.y = target.y - origin.y;
            }
        /// <summary>
        /// Construct a vector from origin to target
        /// </summary>
        /// <param name="origin">origin point.</param>
        /// <param name="target">target point.</param>
        public DVector2d (DPoint2d origin, DPoint2d target)
            {
            this.x = target.x - origin.x;
            this.y = target.y - origin.y;
            }
        /// <summary>
        /// Constructor from immediate x,y
        /// </summary>
        /// <param name="ax">x part.</param>
        /// <param name="ay">y part.</param>
        public DVector2d (double ax, double ay)
            {
            this.x = ax;
            this.y = ay;
            }

        /// <summary>
        /// Return String representation
        /// </summary>
        public override string ToString ()
            {
            // Uses the current culture's default formatting, so the decimal separator may change
            // with locale.
            return String.Format("<DVector2d xy=\"{0},{1}\"/>", this.x.ToString (), this.y.ToString ());
            }
        /// <summary>
        /// Set a single component identified by cylic index (0,1,2 = x,y,z).
        /// </summary>
        /// <param name="index">index.</param>
        /// <param name="a">new value.</param>
        public void SetComponent (int index, double a)
            {
            // Any index is reduced cyclically, so negative or large indices never throw. Only axis
            // 0 selects x, and every other axis selects y.
            if (Geometry.Cyclic2dAxis (index) == 0)
                this.x = a;
            else
                this.y = a;
            }
        /// <summary>
        /// Get a component by index.   Out of range index is interpretted cylclically.
        /// </summary>
        /// <param name="index">Component index.  x,y are 0,1.</param>
        public double GetComponent (int index)
            {
            // Reads through the same cyclic reduction as SetComponent, so Get and Set agree for
            // every integer index.
            if (Geometry.Cyclic2dAxis (index) == 0)
                return this.x;
            return this.y;
            }
        /// <summary>
        /// Return a (newly constructed) DVector2d from immedate xyz (ignores weight part of source)
        /// </summary>
        /// <param name="source">source coordinates.</param>
        public static DVector2d FromRealPart (DPoint4d source)
            {
            DVector2d result;
            result.x = source.x;
            result.y = source.y;
            return result;
            }
        /// <summary>
        /// Inplace scaling
        /// </summary>
        /// <param name="scale">scale factor.</param>
        public void ScaleInPlace (double scale)
            {
            this.x = this.x * scale;
            this.y = this.y * scale;
            }
        /// <summary>
        /// Distance to a target DVector2d
        /// </summary>
        /// <param name="target">target.</param>
        public double Distance (DVector2d target)
            {
            var dx = target.x - this.x;
            var dy = target.y - this.y;
            return Math.Sqrt (dx*dx + dy*dy);
            }
        /// <summary>
        /// Squared distance to a target DVector2d
        /// </summary>
        /// <param name="target">target.</param>
        public double DistanceSquared (DVector2d target)
            {
            var dx = target.x - this.x;
            var dy = target.y - this.y;
            return dx*dx + dy*dy;
            }
        /// <summary>
        /// Distance to a DVector2d target point, using only xy parts
        /// </summary>
        /// <param name="target">target.</param>
        public double DistanceXY (DVector2d target)
            {
            var dx = target.x - this.x;
            var dy = target.y - this.y;
            return Math.Sqrt (dx*dx + dy*dy);
            }
        /// <summary>
        /// Construct a vector from polar coordinates.
        /// </summary>
        /// <param name="radius">Radius.</param>
        /// <param name="theta">Angle.</param>
        public static DVector2d Polar (double radius, Angle theta)
            {
            DVector2d result;
            // (radius, theta) maps to (r*cos, r*sin). A negative radius points in the opposite
            // direction, for example Polar(-1, 0) gives (-1, 0).
            var s = theta.Sin * radius;
            result.x = theta.Cos * radius;
            result.y = s;
            return result;
            }
        /// <summary>
        /// Negate instance vector in place
        /// </summary>
        public void NegateInPlace ()
            {
            this.x = -this.x;
            this.y = -this.y;
            }

        /// <summary>
        /// Try to divide by magnitude to get a unit vector.
        /// </summary>
        /// <param name="result">normalized vector, but zeros if zero magnitude input.</param>
        public bool TryNormalize (out DVector2d result)
            {
            double magnitude = 0;
            return TryNormalize (out result, out magnitude);
            }
        /// <summary>
        /// Try to divide by magnitude to get a unit vector.
        /// </summary>
        /// <param name="result">normalized vector, but zeros if zero magnitude input.</param>
        /// <param name="magnitude">magnitude of instance vector.</param>
        public bool TryNormalize (out DVector2d result, out double magnitude)
            {
            // The magnitude out-parameter is set even when normalization fails, so callers always
            // receive 0 for a zero vector.
            var mag = magnitude = this.Magnitude;
            if (mag > 0.0)
                {
                var divM = 1.0/mag;
                result.x = this.x * divM;
                result.y = this.y * divM;
                }
            else
                result = Zero;
            // Returns false only for exactly zero length. Tiny nonzero vectors are still scaled,
            // which may produce large rounding error.
            return magnitude != 0.0;
            }

        /// <summary>
        /// Try to scale to specified length.
        /// </summary>
        /// <param name="length">desired length.</param>
        /// <param name="vector">scaled vector, but zeros if zero magnitude input.</param>
        /// <param name="magnitude">magnitude of instance vector.</param>
        public bool TryScaleToLength (double length, out DVector2d vector, out double magnitude)
            {
            var mag = magnitude = this.Magnitude;
            if (mag > 0)
                {
                // length may be negative, which reverses the direction. For example, (3,4) scaled
                // to length -10 gives (-6,-8).
                var scale = length / mag;
                vector.x = this.x * scale;
                vector.y = this.y * scale;
                return true;
                }
            vector = Zero;
            return false;
            }

        /// <summary>
        /// Try to scale to specified length.
        /// </summary>
        /// <param name="length">desired length.</param>
        public bool TryScaleToLengthInPlace (double length)
            {
            double magnitude;
            DVector2d v = new DVector2d ();
            var result = TryScaleToLength (length, out v, out magnitude);
            // The instance becomes Zero when the magnitude is zero, so the original value is lost
            // even on a false return.
            this = v;
            return result;
            }
        /// <summary>
        /// Replace instance vector by unit vector in direction of vector.  Use TryNormalize (out DVector3d, out magnitude) to capture magnitude.
        /// </summary>
        public bool TryNormalizeInPlace ()
            {
            var length = this.Magnitude;
            if (length > 0.0)
                {
                var inv = 1.0/length;
                this.x *= inv;
                this.y *= inv;
                }
            else
                {
                this.y = 0.0;
                this.x = 0.0;
                }
            // Same zero rule as TryNormalize: the instance is set to Zero and false is returned.
            return length != 0.0;
            }

        /// <summary>
        /// Compute a unit vector from pointA towards pointB.
        /// </summary>
        /// <param name="pointA">Start point.</param>
        /// <param name="pointB">End point.</param>
        /// <param name="unitVector">computed unit vector.</param>
        /// <param name="distance">distance between points.</param>
        public static bool TryNormalizeToTarget (DPoint2d pointA, DPoint2d pointB, out DVector2d unitVector, out double distance)
            {
            var vector = pointB - pointA;
            return vector.TryNormalize (out unitVector, out distance);
            }
        /// <summary>
        /// Compute a unit vector from pointA towards pointB.
        /// </summary>
        /// <param name="pointA">Start point.</param>
        /// <param name="pointB">End point.</param>
        /// <param name="unitVector">computed unit vector.</param>
        public static bool TryNormalizeToTarget (DPoint2d pointA, DPoint2d pointB, out DVector2d unitVector)
            {
            double distance;
            var vector = pointB - pointA;
            return vector.TryNormalize (out unitVector, out distance);
            }
        /// <summary>
        /// Compute average of unit vectors in direction of instance, first parameter.  Return false if parallel or antiparallel.
        /// </summary>
        /// <param name="vector">second vector.</param>
        /// <param name="bisector">normalized bisector, but zeros if inputs are parallel or antiparallel.</param>
        public bool TryNormalizedBisector (DVector2d vector, out DVector2d bisector)
            {
            DVector2d unitU, unitV;
            unitU = this;
            unitV = vector;
            // The instance and the parameter are copied, so neither is changed. The && skips
            // normalizing V when U is zero, but that branch returns Zero anyway.
            if (unitU.TryNormalizeInPlace () && unitV.TryNormalizeInPlace ())
                {
                var sum = DVector2d.Add (unitU, unitV);
                bisector = sum;
                // Antiparallel unit vectors sum to zero, so the final normalize fails and leaves
                // bisector as Zero. For example, (1,0) and (-1,0) give false.
                return bisector.TryNormalizeInPlace ();
                }
            else
                {
                bisector = Zero;
                return false;
                }
            }
        /// <summary>
        /// Normalize the instance vector in place.  Return prior magnitude as method value.
        /// </summary>
        public double NormalizeInPlace ()
            {
            double magnitude;
            DVector2d result = new DVector2d ();
            if (TryNormalize (out result, out magnitude))
                {
                this = result;
                return magnitude;
                }
            else
                this = Zero;
            // A zero vector returns 0.0, which doubles as the failure signal since no separate
            // bool is returned.
            return 0.0;
            }
        /// <summary>
        /// Compute dot product with vector formed from orign and target params.
        /// </summary>
        /// <param name="origin">origin for second vector.</param>
        /// <param name="target">target for second vector.</param>
        public double DotVectorToTarget (DPoint2d origin, DPoint2d target)
            {
            // Computes the difference on the fly, so no DPoint2d subtraction is needed. Returns
            // this · (target - origin).
            return (target.y - origin.y) * this.y + (target.x - origin.x) * this.x;
            }

        /// <summary>
        /// Test if instance vector is parallel to parameter vector.
        /// </summary>
        /// <param name="vector2">Candidate parallel vector.</param>
        public bool IsParallelTo(DVector2d vector2)
            {
            double  a;

            double a0 = MagnitudeSquared;
            double a2 = vector2.MagnitudeSquared;
            double tol = Geometry.SmallAngle;

            // Opposite vectors are rejected here. A zero-length operand gives a dot product of 0,
            // which passes, and the cross test below then accepts it as parallel.
            if (this.DotProduct(vector2) < 0.0)
                return false;

            a = CrossProduct (vector2);
            // Squared form of |cross| <= tol*|a|*|b|, which is sin(angle) <= tol, so no square
            // roots are needed. A zero vector on either side always passes.
            return a * a <= tol * tol * a0 * a2;
            }
        /// <summary>
        /// Test if the instance vector is parallel or opposite to parameter vector.
        /// </summary>
        /// <param name="vector2">Candidate parallel vector.</param>
        public bool IsParallelOrOppositeTo(DVector2d vector2)
            {
            double a;

            double a0 = MagnitudeSquared;
            double a2 = vector2.MagnitudeSquared;
            double tol = Geometry.SmallAngle;

            a = CrossProduct (vector2);
            // Same sin-angle test without the direction check, so antiparallel vectors also pass.
            // A zero operand always passes.
            return (a * a <= tol * tol * a0 * a2) ? true : false;
            }

        /// <summary>
        /// Test if instance is perpendicular to parameter vector.
        /// </summary>
        /// <param name="vector2">Candidate perpendicular vector.</param>
        public bool IsPerpendicularTo(DVector2d vector2)
            {
            double a, a0, a2, aDot;

            a0 = DotProduct (this);
            a2 = vector2.DotProduct (vector2);

            aDot = DotProduct (vector2);
            a = Geometry.SmallAngle;
            // Squared form of |dot| <= tol*|a|*|b|, which is cos(angle) <= tol. A zero vector on
            // either side always counts as perpendicular.
            return (aDot * aDot <= a * a * a0 * a2) ? true : false;
            }

        /// <summary>
        /// Angle from instance vector to end vector, using only xy parts. Range is -PI to PI.
        /// </summary>
        /// <param name="vector2">End Vector.</param>
        public Angle AngleTo (DVector2d vector2)
            {
            var cross = this.CrossProduct (vector2);
            var dot = this.DotProduct (vector2);
            // Using atan2 of cross and dot gives a signed angle in (-PI, PI], positive when
            // vector2 is CCW from the instance. It needs no normalization and stays accurate near
            // 0 and PI.
            return Angle.FromRadians (System.Math.Atan2 (cross, dot));
            }
        /// <summary>
        /// Replace the instance vector by vector rotated by angle theta around the z axis.
        /// </summary>
        /// <param name="theta">Angle to rotate.</param>
        public DVector2d Rotate(Angle theta)
            {
            DVector2d result;
            double v0, v1, s, c;
            s = theta.Sin;
            c = theta.Cos;
            v0 = this.x;
            v1 = this.y;
            // Positive theta turns CCW. Rotating (1,0) by 90 degrees gives (c,s) = (0,1).
            result.x = v0 * c - v1 * s;
            result.y = v1 * c + v0 * s;
            return result;
            }
        /// <summary>
        /// Replace the instance vector by vector rotated by 90 degrees (i.e. couterclockwise) around the z axis.
        /// </summary>
        public DVector2d Rotate90CCW()
            {
            DVector2d result;
            result.x = -this.y;
            result.y = this.x;
            return result;
            }
        /// <summary>
        /// Replace the instance vector by vector rotated by negative 90 degrees (i.e. clockwise) around the z axis.
        /// </summary>
        public DVector2d Rotate90CW()
            {
            DVector2d result;
            result.x = this.y;
            result.y = -this.x;
            return result;
            }
        /// <summary>
        /// Rotate the instance vector in place around the z axis.
        /// </summary>
        /// <param name="theta">Angle to rotate.</param>
        public void RotateInPlace(Angle theta)
            {
            double v0, v1, s, c;
            s = theta.Sin;
            c = theta.Cos;
            // Both old components are read before either is written. Updating x first without v0
            // and v1 would corrupt y.
            v0 = this.x;
            v1 = this.y;
            this.x = v0 * c - v1 * s;
            this.y = v1 * c + v0 * s;
            }
        /// <summary>
        /// Test if the line containing the instance vector is in the smaller sector between the lines containing undirected vector0 and vector1.
        /// </summary>
        /// <param name="vector0">First vector for bounding sectors.</param>
        /// <param name="vector1">Second vector for bounding sectors.</param>
        public bool IsVectorInSmallerSector(DVector2d vector0, DVector2d vector1)
            {
            // A nonnegative cross product means vector1 is CCW from vector0 by at most 180
            // degrees. The smaller sector then runs from vector0 to vector1, otherwise from
            // vector1 to vector0. Boundary vectors count as inside because the tests use >= 0.
            if (vector0.CrossProduct (vector1) >= 0.0)
                {
                return (   vector0.CrossProduct(this) >= 0.0
                        && this.CrossProduct(vector1) >= 0.0)
                            ? true : false;
                }
            else
                {
                return (   vector1.CrossProduct(this) >= 0.0
                        && this.CrossProduct(vector0) >= 0.0 )
                            ? true : false;
                }
            }

        /// <summary>
        /// Test if the instance vector is in the CCW sector from (directed) vector0 to vector1, when viewed with the cross product of 
        ///the two vectors towards eye.
        /// </summary>
        /// <param name="vector0">Vector at start of sector.</param>
        /// <param name="vector1">Vector at end of sector.</param>
        public bool IsVectorInCCWSector(DVector2d vector0, DVector2d vector1)
            {
            // If vector1 is within 180 degrees CCW of vector0, the sector is convex and both
            // half-plane tests must hold.
            if (vector0.CrossProduct (vector1) >= 0.0)
                {
                return (   vector0.CrossProduct(this) >= 0.0
                        && this.CrossProduct (vector1) >= 0.0)
                            ? true : false;
                }
            else
                {
                // A reflex sector (more than 180 degrees CCW) is the union of two half-planes, so
                // only one test has to hold. A parallel vector0 and vector1 take the convex branch
                // above.
                return   (vector0.CrossProduct(this) >= 0.0
                        || this.CrossProduct(vector1) >= 0.0)
                            ? true : false;
                }
            }

        /// <summary>
        /// Simultaneously replace vectorU by (c*vectorU+s*vectorV), and vectorV by (-s*vectorU + c*vectorV), with both vector
        /// specified by components.
        /// </summary>
        /// <param name="ux">x component of U vector (read/write).</param>
        /// <param name="uy">y component of U vector (read/write).</param>
        /// <param name="vx">x component of V vector (read/write).</param>
        /// <param name="vy">y component of V vector (read/write).</param>
        /// <param name="c">Cosine of rotation.</param>
        /// <param name="s">Sine of rotation.</param>
        public static void GivensRotationInPlace(ref double ux, ref double uy, ref double vx, ref double vy, double c, double s)
            {
            double x0, y0, ss, v0;
            DVector2d newU, newV;
            // All four inputs are copied before any output is written. This keeps the result
            // correct when the ref arguments alias each other, for example when ux and vx are the
            // same variable.
            v0 = vx;

            x0 = ux;
            // newU = c*U + s*V and newV = -s*U + c*V. With c=0, s=1, U=(1,0), V=(0,1), this gives
            // newU=(0,1) and newV=(-1,0).
            newU.x = v0 * s + x0 * c;
            y0 = uy;
            ss = vy;
            newU.y = ss * s + y0 * c;
            newV.x = v0 * c - x0 * s;
            newV.y = ss * c - y0 * s;
            ux = newU.x;
            uy = newU.y;
            vx = newV.x;
            vy = newV.y;
            }
        /// <summary>
        /// Simultaneously replace vectorU by (c*vectorU+s*vectorV), and vectorV by (-s*vectorU + c*vectorV)
        /// </summary>
        /// <param name="vectorU">U vector to rotate (read/write)</param>
        /// <param name="vectorV">V vector to rotate (read/write)</param>
        /// <param name="c">Cosine of rotation</param>
        /// <param name="s">Sine of rotation</param>
        public static void GivensRotationInPlace(ref DVector2d vectorU, ref DVector2d vectorV, double c, double s)
            {
            double x0, y0, ss, v0;
            // Copying into temporaries first keeps the simultaneous update correct when vectorU
            // and vectorV are passed as the same variable.
            var tmpU = vectorU;
            var tmpV = vectorV;
            DVector2d newU, newV;
            v0 = tmpV.x;
            x0 = tmpU.x;
            newU.x = v0 * s + x0 * c;
            y0 = tmpU.y;
            ss = tmpV.y;
            newU.y = ss * s + y0 * c;
            newV.x = v0 * c - x0 * s;
            newV.y = ss * c - y0 * s;
            vectorU = newU;
            vectorV = newV;
            }
        /// <summary>
        /// Replace (possibly skewed) vectorU and vectorV by perpendicular major/minor axis vectors for the ellipse they span.  Apply the same Givens
        /// rotation to vectorR and vectorS.
        /// </summary>
        /// <param name="vectorU">First vector to orthogonalize.</param>
        /// <param name="vectorV">Second vector to orthogonalize.</param>
        /// <param name="c">Computed cosine of rotation angle.</param>
        /// <param name="s">Computed sine of rotation angle.</param>
        /// <param name="vectorR">Vector to rotate (to indicate evolving composite rotation)</param>
        /// <param name="vectorS">Vector to rotate (to indciated evolving composite rotation)</param>
        public static void ImplicitJacobiStep(ref DVector2d vectorU, ref DVector2d vectorV, out double c, out double s, ref DVector2d vectorR, ref DVector2d vectorS)
            {
            double aII, aJJ, aIJ;
            aII = vectorU.DotProduct (vectorU);

            aIJ = vectorU.DotProduct(vectorV);
            aJJ = vectorV.DotProduct (vectorV);

            // Half-angle of the 2x2 Gram matrix: with c,s from (aII - aJJ, 2*aIJ), the rotation
            // drives the new dot product of U and V to zero. For example U=(1,0), V=(1,1) gives
            // aII=1, aJJ=2, aIJ=1, so the arguments are (-1, 2).
            Angle.HalfAngleFunctions (out c, out s, aII - aJJ, aIJ * 2.0);
            // U and V are overwritten here, so the Gram entries must be computed before this call
            // and not re-read afterwards.
            GivensRotationInPlace (ref vectorU, ref vectorV, c, s);
            // R and S get exactly the same c,s as U,V. Calling this step repeatedly accumulates
            // the composite rotation in R and S, so they should start as UnitX and UnitY.
            GivensRotationInPlace(ref vectorR, ref vectorS, c, s);
            }

        /// <summary>
        /// Return the instance vector cross product with a second vector.
        /// </summary>
        /// <param name="vectorV">second operand.</param>
        public double CrossProduct(DVector2d vectorV)
            {
            // Positive when vectorV is CCW from the instance. This sign convention underlies the
            // sector, angle and parallel tests above.
            return this.x * vectorV.y - this.y * vectorV.x;
            }
        /// <summary>
        /// Return the instance vector dot product with a second vector (defined by its components.)
        /// </summary>
        /// <param name="vx">x component of second vector.</param>
        /// <param name="vy">y component of second vector.</param>
        public double DotProduct(double vx, double vy)
            {
            return this.x * vx + this.y * vy;
            }
        /// <summary>
        /// Return the instance vector dot product with a second vector.
        /// </summary>
        /// <param name="vectorV">Second vector for dot product.</param>
        public double DotProduct(DVector2d vectorV)
            {
            return this.y * vectorV.y + this.x * vectorV.x;
            }

        /// <summary>
        /// The static fields are readonly, so this is the only place they are set. Zero would
        /// already be (0,0) by default.
        /// </summary>
        static DVector2d()
            {
            Zero.x = 0.0;
            Zero.y = 0.0;

            UnitX.x = 1.0;
            UnitX.y = 0.0;

            UnitY.x = 0.0;
            UnitY.y = 1.0;
            }
        }
    }

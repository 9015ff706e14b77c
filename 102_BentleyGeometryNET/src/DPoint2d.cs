using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;

#pragma warning disable 1591
namespace Bentley.GeometryNET
    {
    [Serializable]
    public struct DPoint2d
    {
    /// <summary>
    /// Fields are internal, so code in the same assembly can write them directly without going
    /// through X, Y or Set.
    /// </summary>
    internal double x;
    internal double y;
    public static readonly DPoint2d Zero;
    public static readonly DPoint2d UnitX;
    public static readonly DPoint2d UnitY;
    /// <summary>
    /// Both fields are assigned before the return, as definite assignment requires for a local
    /// struct built without a constructor.
    /// </summary>
    public static DPoint2d FromXY (double x, double y) {DPoint2d xyz; xyz.x = x; xyz.y = y; return xyz;}

    //! Combine (via XOR) hashcodes of the coordinates.
    public override int GetHashCode ()
        {
        // The value of e is overwritten before use, so the hash depends only on x and y. Points
        // that are equal under == can still hash differently, because 0.0 and -0.0 compare equal
        // but are not guaranteed to have the same hash.
        double e = 0.0;
        double h0 = this.x; double h1 = e;
        h1 = this.y;
        // XOR is symmetric in the two coordinates, so (a,b) and (b,a) always hash alike.
        return h1.GetHashCode () ^ h0.GetHashCode ();
        }


    ///<summary>Return right scaled by factor.</summary>
    public static DPoint2d operator * (
        [Description("factor")]
        double factor,
        [Description (" right operand")]
        DPoint2d right
        )
        {
        DPoint2d xyz;
        xyz.x = right.x * factor;
        xyz.y = right.y * factor;
        return xyz;
        }

        ///<summary>Return left scaled by factor.</summary>
        public static DPoint2d operator *
        (
        [Description(" left operand")]
        DPoint2d left,
        [Description("factor")]
        double factor
        )
            {
            DPoint2d xyz;
            xyz.x = left.x * factor;
            xyz.y = left.y * factor;
            return xyz;
            }

        ///<summary>Return right scaled by factor.</summary>
        public static DPoint2d Multiply
        (
        [Description("factor")]
        double factor,
        [Description(" right operand")]
        DPoint2d right
        )
            {
            DPoint2d xyz;
            xyz.x = right.x * factor;
            xyz.y = right.y * factor;
            return xyz;
            }

        ///<summary>Return left scaled by factor.</summary>
        public static DPoint2d Multiply(
        [Description(" left operand")]
        DPoint2d left,
        [Description("factor")]
        double factor
        )
            {
            DPoint2d xyz;
            xyz.x = left.x * factor;
            xyz.y = left.y * factor;
            return xyz;
            }

        // -- add a vector to a point

        ///<summary>Return the point that results when vector is added to the instance.</summary>
        public static DPoint2d operator + (DPoint2d left, DVector2d right)
            {
            DPoint2d xyz;
            // Adding a DVector2d to a point returns a point. The addition order only changes which
            // operand comes first and does not affect the result.
            xyz.x = right.x + left.x;
            xyz.y = right.y + left.y;
            return xyz;
            }
        ///<summary>Return the point that results by adding the operands.</summary>
        public static DPoint2d operator + (
        [Description(" left operand")]
        DPoint2d left,
        [Description(" right operand")]
        DPoint2d right
        )
            {
            DPoint2d xyz;
            xyz.x = left.x + right.x;
            xyz.y = left.y + right.y;
            return xyz;
            }


        // -- add scaled vectors to a point

        ///<summary>Return the point that results when vectorA * scaleA,  vectorB*scaleB, and vectorC*scaleC are added to the point.</summary>
        public static DPoint2d Add(
        DPoint2d origin,        DVector2d vectorA,        double scaleA,        DVector2d vectorB,        double scaleB,
        DVector2d vectorC,        double scaleC    )
            {
            DPoint2d xyz;
            // Each product is added in order, with origin added last, so rounding may differ
            // slightly from origin + sum taken in another order.
            xyz.x = vectorA.x * scaleA + vectorB.x * scaleB + vectorC.x * scaleC + origin.x;
            xyz.y = vectorA.y * scaleA + vectorB.y * scaleB + vectorC.y * scaleC + origin.y;
            return xyz;
            }

        ///<summary>Return the point that results when vectorA * scaleA and vectorB * scaleB are added to the point.</summary>
        public static DPoint2d Add(
        DPoint2d origin,        DVector2d vectorA,        double scaleA,        DVector2d vectorB,        double scaleB)
            {
            DPoint2d xyz;
            xyz.x = vectorA.x * scaleA + vectorB.x * scaleB + origin.x;
            xyz.y = vectorA.y * scaleA + vectorB.y * scaleB + origin.y;
            return xyz;
            }

        ///<summary>Return the point that results when vector * scale is added to the point.</summary>
        public static DPoint2d Add(
        DPoint2d origin,        DVector2d vector,        double scale    )
            {
            DPoint2d xyz;
            xyz.x = vector.x * scale + origin.x;
            xyz.y = vector.y * scale + origin.y;
            return xyz;
            }
        ///<summary>Return the point that results when vector is added to the point.</summary>
        public static DPoint2d Add(
        DPoint2d origin,        DVector2d vector)
            {
            DPoint2d xyz;
            xyz.x = vector.x + origin.x;
            xyz.y = vector.y + origin.y;
            return xyz;
            }

        ///<summary>Return the sum of n points from values (starting at indexValue0) scaled by the weights (starting at indexWeight0).</summary>
        public static DPoint2d Add(
        [Description("DPoint2d values")]
        IList<DPoint2d> values,
        [Description("indexValue0")]
        int indexValue0,
        [Description("DPoint2d weights")]
        IList<double> weights,
        [Description("indexWeight0")]
        int indexWeight0,
        [Description("n")]
        int n
        )
            {
            DPoint2d sum = DPoint2d.Zero;
            // A zero or negative n returns Zero without touching either list, so empty or short
            // lists are accepted in that case.
            if (0 < n)
                {
                // Walks weights from indexWeight0 and values from indexValue0 together: iValue
                // holds the fixed offset indexValue0 - indexWeight0, so values[iValue + iWeight]
                // reaches indexValue0 + k on step k. Example: indexValue0 = 5, indexWeight0 = 2
                // gives offset 3, so weights[2] pairs with values[5], weights[3] with values[6].
                for (int iWeight = indexWeight0, iValue = indexValue0 - indexWeight0, i = n;    ;)
                    {
                    // Each term goes through Multiply and the + operator, so every weight scales
                    // both coordinates.
                    DPoint2d contribution = DPoint2d.Multiply (values[iValue + iWeight], weights[iWeight]);
                    sum = sum + contribution;
                    ++iWeight;
                    // Counts down from n and stops after exactly n terms. Both lists must hold n
                    // entries past their start indices, or the indexer fails on the first short
                    // one.
                    if (--i <= 0)
                        break;
                    }
                }
            return sum;
            }

        ///<summary>Return the sum of the points from  values with scaling from .weights</summary>
        public static DPoint2d Add(
        [Description("DPoint2d values")]
        IEnumerable<DPoint2d> values,
        [Description("DPoint2d weights")]
        IEnumerable<double> weights
        )
            {
            DPoint2d sum;
            IEnumerator<DPoint2d> valueWalker = values.GetEnumerator ();
            IEnumerator<double> weightWalker = weights.GetEnumerator ();
            sum = DPoint2d.Zero;
            // The value enumerator is advanced before the weight enumerator so the shorter
            // sequence ends the sum. Extra values or extra weights are ignored, and an empty
            // sequence of either kind gives Zero.
            if (valueWalker.MoveNext ())
                {
                while (weightWalker.MoveNext ())
                    {
                    DPoint2d contribution = DPoint2d.Multiply (valueWalker.Current, weightWalker.Current);
                    sum = sum + contribution;
                    // The next value is fetched only after a weight has been consumed. When the
                    // values run out, this exits before another weight is read.
                    if (!valueWalker.MoveNext ())
                        break;
                    }
                }
            return sum;
            }
        //********************************************************************************************
        // Add producing DPoint2d
        //********************************************************************************************
        ///<summary>  returns termA  * scaleA +termB * scaleB +termC * scaleC.</summary>
        public static DPoint2d Add(
        [Description(" first term")]
        DPoint2d termA,
        [Description("scaleA")]
        double scaleA,
        [Description(" second term")]
        DPoint2d termB,
        [Description("scaleB")]
        double scaleB,
        [Description(" third term")]
        DPoint2d termC,
        [Description("scaleC")]
        double scaleC
        )
            {
            DPoint2d result;
            // There is no origin term. Weights that sum to 1 give an affine combination of the
            // three points.
            result.x = termA.x * scaleA + termB.x * scaleB + termC.x * scaleC;
            result.y = termA.y * scaleA + termB.y * scaleB + termC.y * scaleC;
            return result;
            }


        ///<summary>  returns termA  * scaleA +termB * scaleB.</summary>
        public static DPoint2d Add(
        [Description(" first term")]
        DPoint2d termA,
        [Description("scaleA")]
        double scaleA,
        [Description(" second term")]
        DPoint2d termB,
        [Description("scaleB")]
        double scaleB
        )
            {
            DPoint2d result;
            result.x = termA.x * scaleA + termB.x * scaleB;
            result.y = termA.y * scaleA + termB.y * scaleB;
            return result;
            }
        ///<summary>  returns origin + termA  * scaleA +termB * scaleB +termC * scaleC.</summary>
        public static DPoint2d Add(
        [Description(" base")]
        DPoint2d origin,
        [Description(" first term")]
        DPoint2d termA,
        [Description("scaleA")]
        double scaleA,
        [Description(" second term")]
        DPoint2d termB,
        [Description("scaleB")]
        double scaleB,
        [Description(" third term")]
        DPoint2d termC,
        [Description("scaleC")]
        double scaleC
        )
            {
            DPoint2d result;
            result.x = termA.x * scaleA + termB.x * scaleB + termC.x * scaleC + origin.x;
            result.y = termA.y * scaleA + termB.y * scaleB + termC.y * scaleC + origin.y;
            return result;
            }


        ///<summary>  returns origin + termA  * scaleA +termB * scaleB.</summary>
        public static DPoint2d Add(
        [Description(" base")]
        DPoint2d origin,
        [Description(" first term")]
        DPoint2d termA,
        [Description("scaleA")]
        double scaleA,
        [Description(" second term")]
        DPoint2d termB,
        [Description("scaleB")]
        double scaleB
        )
            {
            DPoint2d result;
            result.x = termA.x * scaleA + termB.x * scaleB + origin.x;
            result.y = termA.y * scaleA + termB.y * scaleB + origin.y;
            return result;
            }
        ///<summary>  returns origin + termA  * scaleA.</summary>
        public static DPoint2d Add(
        [Description(" base")]
        DPoint2d origin,
        [Description(" first term")]
        DPoint2d termA,
        [Description("scaleA")]
        double scaleA
        )
            {
            DPoint2d result;
            result.x = termA.x * scaleA + origin.x;
            result.y = termA.y * scaleA + origin.y;
            return result;
            }

        ///<summary>Return the coordinate-wise sum of the input points.</summary>
        public static DPoint2d Add
        (
        [Description(" left operand")]
        DPoint2d left,
        [Description(" right operand")]
        DPoint2d right
        )
            {
            DPoint2d xyz;
            xyz.x = left.x + right.x;
            xyz.y = left.y + right.y;
            return xyz;
            }


        // ----
        // -- subtract a vector from a point

        ///<summary>Return the point that results when vector is subtracted from the instance.</summary>
        public static DPoint2d operator - (DPoint2d left, DVector2d right)
            {
            DPoint2d xyz;
            xyz.x = left.x - right.x;
            xyz.y = left.y - right.y;
            return xyz;
            }

        ///<summary>Return the point that results by negating the term.</summary>
        public static DPoint2d operator - (
        [Description("term")]
        DPoint2d term)
            {
            DPoint2d xyz;
            xyz.x = -term.x;
            xyz.y = -term.y;
            return xyz;
            }
        ///<summary>Return the vector that results by subtracting the operands.</summary>
        public static DVector2d operator - (
        [Description(" left operand")]
        DPoint2d left,
        [Description(" right operand")]
        DPoint2d right
        )
            {
            // The difference of two points is a DVector2d, while subtracting a vector from a point
            // gives a DPoint2d.
            DVector2d xyz = new DVector2d (left.x - right.x, left.y - right.y);
            return xyz;
            }


        // --------------------------------------------------------------

        ///<summary>Return left minus rigt.</summary>
        public static DVector2d Subtract
        (
        [Description(" left operand")]
        DPoint2d left,
        [Description(" right operand")]
        DPoint2d right
        )
            {
            DVector2d xyz = new DVector2d (left.x - right.x, left.y - right.y);
            return xyz;
            }

        ///<summary>Return a point negating the xy parts of the instance.</summary>
        public static DPoint2d Negate
            (
            [Description("term")]
            DPoint2d term
            )
            {
            DPoint2d xyz;
            xyz.x = -term.x;
            xyz.y = -term.y;
            return xyz;
            }

        ///<summary>Return a Point whose value is the weighted interpolation between start Point and end Point (inclusive of the endpoints); that is,
        ///if the fraction is 0.0, the resulting Point is equal to the start Point, and if the fraction is 1.0, 
        ///the resulting Point is equal to the end Point.</summary>
        public static DPoint2d Interpolate([Description("Start point")] DPoint2d pointA, [Description("fraction for x coordinate")]double fractionX, [Description("fraction for y coordinate")]double fractionY, [Description("End point")]DPoint2d pointB)
            {
            DPoint2d xyz;
            // Each axis uses its own fraction. Fractions outside 0..1 extrapolate past the
            // endpoints.
            xyz.x = (pointB.x - pointA.x) * fractionX + pointA.x;
            xyz.y = (pointB.y - pointA.y) * fractionY + pointA.y;
            return xyz;
            }

        ///<summary> Return a point found by interpolating between left and right by distance fraction;  that is,
        ///when fraction is 0.0, result = left; and when fraction is 1.0, result is right.</summary>
        public static DPoint2d Interpolate(
        [Description(" left operand")]
        DPoint2d left,
        [Description("fraction")]
        double fraction,
        [Description(" right operand")]
        DPoint2d right
        )
            {
            DPoint2d xyz;
            // This is written as left + (right - left) * fraction, so fraction 0 returns left
            // exactly. Fraction 1 may differ from right by rounding. Example: left (0,0), right
            // (4,2), fraction 0.5 gives (2,1).
            xyz.x = (right.x - left.x) * fraction + left.x;
            xyz.y = (right.y - left.y) * fraction + left.y;
            return xyz;
            }


        /// <summary>Return true if the coordiantes of left and right are all within tolerance</summary>
        public bool IsWithinTolerance
        (
        [Description(" right operand")]
        DPoint2d right,
        [Description("tolerance")]
        double tolerance
        )
            {
            // The comparison is strict and per axis: a difference exactly equal to tolerance
            // fails, and a zero tolerance rejects even identical points. A NaN coordinate makes
            // the result false.
            return ( (   Math.Abs (x - right.x) < tolerance
                && Math.Abs (y - right.y) < tolerance))
                ;
            }

        /// <summary>Return true if two points have equal coordinates .</summary>
        public static bool operator ==(DPoint2d left, DPoint2d right)
            {
            // This calls the static two-argument Equals declared below, not object.Equals.
            return Equals (left, right);
            }

        /// <summary>Return true if two points differ in any coordinate.</summary>
        public static bool operator !=(DPoint2d left, DPoint2d right)
            {
            return !Equals (left, right);
            }

        /// <summary>Return true if coordinates are exactly equal.</summary>
        public static bool Equals(DPoint2d left, DPoint2d right)
             {
             // Exact floating-point comparison: 0.0 and -0.0 compare equal here, but a NaN
             // coordinate makes a point unequal even to itself.
             return (left.x == right.x && left.y == right.y) ;
             }

        ///<summary> Return true if other has identical coordinates. </summary>
        
        public bool Equals(DPoint2d other)
            {
            return Equals (this, other);
            }
        // ----------------------------------------------------
        //  comparisons   
        // ----------------------------------------------------
        /// <summary>Return the largest absolute value from the x,y parts</summary>
        [Description("Return the largest absolute value from the x,y,z parts.")]
        public double MaxAbs
            (
            [Description("Index of largest absolute value")]
            out int index
            )
            {
            // On a tie the index stays at 0, so x wins when |x| == |y|.
            index = 0;
            double maxValue = Math.Abs (this.x);
            double a = Math.Abs (this.y);
            if (a > maxValue)
                {
                maxValue = a;
                index = 1;
                }
            return maxValue;
            }

        ///<summary>Return the largest absolute value from the x,y parts.</summary>
        public double MaxAbs()
            {
            double v;
            double maxValue = 0.0;
            v = Math.Abs (this.x);
            // The result starts at 0.0 and is replaced only by strictly larger magnitudes, so a
            // NaN coordinate is skipped rather than returned.
            if (v > 0.0)
                maxValue = v;
            v = Math.Abs (this.y);
            if (v > maxValue)
                maxValue = v;
            return maxValue;
            }

        /// <summary>Return the largest absolute value difference between corresponding x,y parts of two points</summary>
        public double MaxAbsDiff(DPoint2d right)
            {
            double v;
            double maxValue = 0.0;
            v = Math.Abs (this.x - right.x);
            // Same rule as MaxAbs: the result is never negative, and a NaN difference is skipped.
            if (v > 0.0)
                maxValue = v;
            v = Math.Abs (this.y - right.y);
            if (v > maxValue)
                maxValue = v;
            return maxValue;
            }
        /// <summary>coordinate access by name (duplicate for alternative names.)</summary>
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
        /// <summary>coordinate access by name (duplicate for alternative names.)</summary>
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
        /// <summary>coordinate access by name (duplicate for alternative names.)</summary>
        public double XX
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
        /// <summary>coordinate access by name (duplicate for alternative names.)</summary>
            public double YY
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

        ///<summary>Copy x,y to double args.</summary>
        public void Get(
            [Description("x component")]        out double outX,
            [Description("y component")]out double outY
            )
            {
                outX = this.x;
                outY = this.y;
            }

        ///<summary>Set x,y parts from double args.</summary>
        public void Set(
            [Description("x component")]
            double inX,
            [Description("y component")]
            double inY
            )
            {
                this.x = inX;
                this.y = inY;
            }

        /// <summary>Return the Magnitude (length) of a vector or Point.  Equivalent to strict mathematical operation "Magnitude",
        /// but also equivalent to strict geometric omeration. "Length of the vector" </summary>
        public double Magnitude
            {
            get
                {
                double b = y;
                double a = x;
                // This is the same formula as MagnitudeXY, because a 2d point has no z part.
                return Math.Sqrt (a * a + b * b);
                }
            }


        /// <summary>Return the Magnitude (length) of a vector or Point in the xy plane only.</summary>
        public double MagnitudeXY
            {
            get
                {
                double b = y;
                double a = x;
                return Math.Sqrt (a * a + b * b);
                }
            }

        /// <summary>Return the Magnitude of a vector or point squared</summary>
        public double MagnitudeSquared
            {
            get
                {
                double b = y;
                double a = x;
                // Example: for (3,4) this gives 25, and Magnitude gives 5.
                return a * a + b * b;
                }
            }

        /// <summary>Return the Magnitude of a vector or point squared in the xy plane.</summary>
        public double MagnitudeSquaredXY
            {
            get
                {
                double b = y;
                double a = x;
                return a * a + b * b;
                }
            }

        /// <summary>copy xy from source.</summary>
        [Description("Copy xyz from DVector3d.")]
        public DPoint2d([Description("source vector.")] DVector3d source) { x = source.x; y = source.y; }

        /// <summary>copy xy from source.</summary>
        [Description("Copy xyz from DVector2d.")]
        public DPoint2d([Description("source vector")] DVector2d source) { x = source.x; y = source.y; }

        /// <summary>copy xy from source.</summary>
        [Description("Copy from DPoint3d.")]
        public DPoint2d([Description("source point")] DPoint3d source) {x = source.x; y = source.y;}


        /// <summary>Initialize DPoint2d xy coordinates from ax, ay.</summary>
        [Description("Constructor from immediate x,y")]
        public DPoint2d([Description("x part")]double ax, [Description("y part")]double ay) { x = ax; y = ay; }


        /// <summary>Return String representation. </summary>
        [Description("Return String representation")]
        override public string ToString()
            {
            double b = y;
            double a = x;
            // Coordinates are formatted with the current culture's double formatting, so the
            // decimal separator can vary.
            return string.Format ("<DPoint2d xy=\"{0},{1}\"/>", a.ToString (), b.ToString ());
            }

        /// <summary> Set a single component identified by cylic index (0,1 = x,y).</summary>
        [Description("Set a single component identified by cylic index (0,1,2 = x,y,z).")]
        public void SetComponent([Description("index")] int index, [Description("new value")]double a)
            {
            // The index is reduced cyclically before use. Every result other than 0 writes y, so
            // any reduced index that is not 0 sets y.
            int i = Geometry.Cyclic2dAxis(index);
            if (i == 0)
                this.x = a;
            else
                this.y = a;
            }

        /// <summary> Get a component by index.   Out of range index is interpretted cylclically.</summary>
        [Description("Get a component by index.   Out of range index is interpretted cylclically.")]
        public double GetComponent([Description("Component index.  x,y are 0,1")]int index)
            {
            // The index is reduced cyclically in the same way as SetComponent, so GetComponent(k)
            // and SetComponent(k, ...) always address the same coordinate.
            int i = Geometry.Cyclic2dAxis(index);
            if (i == 0)
                return this.x;
            return this.y;
            }
        /// <summary>Return a DPoint2d with the xy parts transfered from the real parts of a DPoint4d</summary>
        [Description("Return a (newly constructed) DPoint2d from immedate xyz (ignores weight part of source)")]
        public static DPoint2d FromRealPart(
            [Description("source coordinates")] DPoint4d source)
            {
            DPoint2d destination;
            destination.x = source.x;
            // The weight part is not divided out, so for a weight other than 1 the result is the
            // weighted coordinates, not the projected point.
            destination.y = source.y;
            return destination;
            }

        /// <summary>Scale this DPoint2d by scale.</summary>
        [Description("Inplace scaling")]
        public void ScaleInPlace([Description("scale factor")]double scale)
            {
            // This modifies the instance in place. On a copy held in a readonly field or returned
            // from a property, the change does not reach the original.
            x = x * scale;
            y = y * scale;
            }

        /// <summary>Return the Magnitude of the distance from this DPoint2d to a target.</summary>
        [Description("Distance to a target DPoint2d")]
        public double Distance([Description("target")]DPoint2d target)
            {
            // Computes the squared distance first, so this matches DistanceXY for a 2d point.
            return Math.Sqrt (DistanceSquared (target));
            }

        /// <summary>Return the Magnitude squared of the distance from this DPoint2d to a target.</summary>
        [Description("Squared distance to a target DPoint2d")]
        public double DistanceSquared([Description("target")]DPoint2d target)
            {
            double dx = target.x - this.x;
            double dy = target.y - this.y;
            // Without the square root this keeps ordering by distance and avoids the sqrt cost.
            // The result can overflow to infinity when a coordinate difference is larger than
            // about 1e154.
            return dx * dx + dy * dy;
            }

        /// <summary>Return the Magnitude of the distance from this DPoint2d to a target.  Only xy parts considerd.</summary>
        [Description("Distance to a DPoint2d target point, using only xy parts")]
        public double DistanceXY([Description("target")]DPoint2d target)
            {
            double dx = target.x - this.x;
            double dy = target.y - this.y;
            return Math.Sqrt (dx * dx + dy * dy);
            }

        /// <summary>Return a DPoint2d computed from polar coordinates.</summary>
        public static DPoint2d Polar([Description("Radius")]double radius, [Description("Angle")] Angle theta)
            {
            DPoint2d result;
            // Cos and Sin come from the Angle value. A negative radius mirrors the point through
            // the origin.
            result.x = theta.Cos * radius;
            result.y = theta.Sin * radius;
            return result;
            }


        /// <summary>Return dot products of the vectors (target1 - this) and (target2 - this)</summary>
        [Description("Return dot products of vectors from the instance to target points.")]
        public double DotProductToPoints([Description("Target point for first vector")] DPoint2d target1, [Description("Target point for second vector")] DPoint2d target2)
            {
            // Zero when the two directions from this point are perpendicular. Example: this =
            // (0,0), target1 = (1,0), target2 = (0,1) gives 0.
            return (target1.y - this.y) * (target2.y - this.y) + (target1.x - this.x) * (target2.x - this.x);
            }

        /// <summary>Returns the (scalar) cross product of the vector (target1 - this) x (target2 - this)</summary>
        [Description("Returns the (scalar) cross product of the vectors from the instance to two target points.")]
        public double CrossProductToPoints([Description("Target point for first vector")] DPoint2d target1, [Description("Target point for second vector")] DPoint2d target2)
            {
            // Positive when target2 lies counterclockwise of target1 as seen from this point.
            // Example: this = (0,0), target1 = (1,0), target2 = (0,1) gives 1*1 - 0*0 = 1.
            return (target2.y - this.y) * (target1.x - this.x) - (target1.y - this.y) * (target2.x - this.x);
            }
        /// <summary>
        /// Form vectors from the origin parameter to the instance point and the two boundary vectors.
        /// Also form a vector from that origin to the instance point, and project it into the plane of the 
        ///  other two vectors.
        /// Test if the test vector is within the smaller angle between the other two vectors.
        /// </summary>
        [Description("Form vectors from the origin parameter to the instance point and the two boundary vectors." +
    "    Also form a vector from that origin to the instance point, and project it into the plane of the " +
    "    other two vectors." +
    "    Test if the test vector is within the smaller angle between the other two vectors.")]
        public bool IsPointInSmallerSector(
            [Description("Origin for vectors")] DPoint2d origin,
            [Description("Target point for first vector.")]DPoint2d target1,
            [Description("Target point for second vector.")]DPoint2d target2
            )
            {
            DVector2d A = DVector2d.Zero, B = DVector2d.Zero, test = DVector2d.Zero;
            B = target1 - origin;
            A = target2 - origin;

            test = this - origin;

            // The sector test is made on the vectors from origin, not on the points themselves.
            // The second argument to IsVectorInSmallerSector is the target1 vector, stored in B,
            // and the third is the target2 vector, stored in A.
            return test.IsVectorInSmallerSector (B, A);
            }


        /// <summary>
        /// Form vectors from the origin parameter to the instance point and the two boundary vectors.
        /// Also form a vector from that origin to the instance point.
        /// Project all three vectors into the plane perpendicular to the up vector.
        /// Test if the vector to the instance is within a CCW sweep from the first vector to the second,
        ///       with the up vector pointing to the eye.
        /// </summary>
        [Description("Form vectors from the origin parameter to the instance point and the two boundary vectors." +
    "    Also form a vector from that origin to the instance point." +
    "    Project all three vectors into the plane perpendicular to the up vector." +
    "    Test if the vector to the instance is within a CCW sweep from the first vector to the second," +
    "          with the up vector pointing to the eye.")]
        public bool IsPointInCCWSector(
            [Description("Origin point")] DPoint2d origin,
            [Description("Target point for first vector")]DPoint2d target0,
            [Description("Target point for second vector")]DPoint2d target1
            )
            {
            DVector2d A = DVector2d.Zero, B = DVector2d.Zero, test = DVector2d.Zero;
            B = target0 - origin;
            A = target1 - origin;
            test = this - origin;
            // The CCW sweep starts at target0 (B) and ends at target1 (A), so swapping the two
            // targets tests the complementary sweep.
            return test.IsVectorInCCWSector (B, A);
            }

        /// <summary>
        /// Sets up Zero, UnitX and UnitY once per type. These readonly statics are fields and can
        /// be read like any other value.
        /// </summary>
        static DPoint2d()
            {
            DPoint2d a, b, c;
            a.x = 0.0;
            a.y = 0.0;
            Zero = a;
            b.x = 1.0;
            b.y = 0.0;
            UnitX = b;
            c.x = 0.0;
            c.y = 1.0;
            UnitY = c;
            }
        }
    }

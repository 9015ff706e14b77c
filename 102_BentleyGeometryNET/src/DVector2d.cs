using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Bentley.GeometryNET {
/// <summary>
///   
/// A DVector2d is a two-component vector with double precision
///   Cartesian coordinate parts x,y, no weight.
/// <para>No specific coordinate frame (i.e. global, local) is implied.</para>
/// <para>Many of the methods work with either directed vectors or points.</para>
/// </summary> 
[Serializable]
public struct DVector2d {
    internal double x, y;

    /// <summary>
    /// Return a <see cref="DVector2d" /> from given x and y parts.
    /// </summary>
    public static DVector2d FromXY(double x, double y)
        {
        DVector2d result;
        result.x = x;
        result.y = y;
        return result;
        }
    /// <summary>
    /// A <see cref="DVector2d" /> with zero's for all parts
    /// </summary>
    public static readonly DVector2d Zero;
    /// <summary>
    /// A <see cref="DVector2d" /> with value (1,0).
    /// </summary>
    public static readonly DVector2d UnitX;

    /// <summary>
    /// A <see cref="DVector2d" /> with value (0,1).
    /// </summary>
    public static readonly DVector2d UnitY;

    /// <summary>
    /// Return the Angle of the vector when viewed in the XY plane.
    /// </summary>
    public Angle AngleFromX
        {
        get 
            {
            return Angle.Atan2 (y, x);
            }
        }
    /// <summary>
    /// Hash code, as x,y parts each converted to C# double hash codes.
    /// </summary>
    /// <returns>Hash code for this vector.</returns>
    public override int GetHashCode()
        {
        // Equal vectors give equal hashes, except that 0.0 and -0.0 compare equal but may hash
        // differently. Swapped components such as (a,b) and (b,a) collide.
        return x.GetHashCode() ^ y.GetHashCode();
        }

    /// <summary>
    /// Multiply by a factor.
    /// </summary>
    /// <param name="factor"></param>
    /// <param name="right"> right operand</param>
    /// <returns>Resulting vector.</returns>
    public static DVector2d operator *([Description("factor")] double factor, [Description(" right operand")] DVector2d right)
        {
        DVector2d result;
        result.x = right.x * factor;
        result.y = right.y * factor;
        return result;
        }
    /// <summary>
    /// Return vector scaled by a factor.
    /// </summary>
    /// <param name="left"> left operand</param>
    /// <param name="factor"></param>
    /// <returns>Returns a newly constructed vector.</returns>
    public static DVector2d operator *([Description(" left operand")] DVector2d left, [Description("factor")] double factor)
        {
        DVector2d result;
        result.x = left.x * factor;
        result.y = left.y * factor;
        return result;
        }
    // Compatible synonyms for operators.
    /// <summary>
    /// Return vector scaled by a factor.
    /// </summary>
    /// <param name="factor"></param>
    /// <param name="right"> right operand</param>
    /// <returns>Resulting vector.</returns>
    public static DVector2d Multiply([Description("factor")] double factor, [Description(" right operand")] DVector2d right)
        {
        DVector2d result;
        result.x = right.x * factor;
        result.y = right.y * factor;
        return result;
        }
    /// <summary>
    /// Return vector scaled by a factor.
    /// </summary>
    /// <param name="left"> left operand</param>
    /// <param name="factor"></param>
    /// <returns></returns>
    public static DVector2d Multiply([Description(" left operand")] DVector2d left, [Description("factor")] double factor)
        {
        DVector2d result;
        result.x = left.x * factor;
        result.y = left.y * factor;
        return result;
        }
    /// <summary>
    /// Return the sum of two vectors.
    /// </summary>
    /// <param name="left"> left operand</param>
    /// <param name="right"> right operand</param>
    /// <returns>A newly constructed vector formed by adding the parts of the two operands.</returns>
    public static DVector2d operator +([Description(" left operand")] DVector2d left, [Description(" right operand")] DVector2d right)
        {
        DVector2d result;
        result.x = left.x + right.x;
        result.y = left.y + right.y;
        return result;
        }
    /// <summary>
    /// Return weighted sum of list of vectors.
    /// </summary>
    /// <remarks>
    /// <para> Caller is responsible for ensuring that the index values are within lists values, weights.</para>
    /// </remarks>
    /// <param name="values">DVector2d values</param>
    /// <param name="indexValue0">indexValue0</param>
    /// <param name="weights"> DVector2d weights</param>
    /// <param name="indexWeight0">indexWeight0</param>
    /// <param name="n">n</param>
    /// <returns> DVector2d.Zero if n=0.</returns>
    public static DVector2d Add([Description("DVector2d values")] IList<DVector2d> values, [Description("indexValue0")] int indexValue0, 
                    [Description("DVector2d weights")] IList<double> weights, [Description("indexWeight0")] int indexWeight0, [Description("n")] int n)
        {
        int i, k2;
        DVector2d sum = Zero;

        if ( 0 < n )
            {
            DVector2d product;
            // k2 walks the weights from indexWeight0, while values are read at the same offset
            // from indexValue0. Example: indexValue0=5, indexWeight0=2, n=2 pairs
            // values[5],values[6] with weights[2],weights[3]. A negative n returns Zero, just as
            // n=0 does.
            for( k2 = indexWeight0, i = n; i > 0; k2++, --i)
                {
                product = values[indexValue0 + k2 - indexWeight0] * weights[k2];
                sum = sum + product;
                }
            }
        return sum;
        }
    /// <summary>
    /// Add vectors provided in collections.
    /// </summary>
    /// <param name="values">DVector2d values</param>
    /// <param name="weights"> DVector2d weights</param>
    /// <returns></returns>
    public static DVector2d Add([Description("DVector2d values")] IEnumerable<DVector2d> values, [Description("DVector2d weights")] IEnumerable<double> weights)
        {
        DVector2d sum;
        IEnumerator<DVector2d> enumVectors = values.GetEnumerator();
        IEnumerator<double> enumWeights = weights.GetEnumerator();

        sum = Zero;
        // If values is empty, the weights are never read. Otherwise, a pair is added only while
        // both enumerators still have an element.
        if (enumVectors.MoveNext())
            {
            // Stop at the end of the shorter collection.
            while (enumWeights.MoveNext ())
                {
                DVector2d product = Multiply(enumVectors.Current, enumWeights.Current);
                sum = sum + product;
                if (!enumVectors.MoveNext ())
                    break;
                }
            }
        return sum;
        }
    /// <summary>
    /// Compute weighted sum of up to three vectors.
    /// </summary>
    /// <param name="termA"> first term</param>
    /// <param name="scaleA">scaleA</param>
    /// <param name="termB"> second term</param>
    /// <param name="scaleB">scaleB</param>
    /// <param name="termC"> third term</param>
    /// <param name="scaleC">scaleC</param>
    /// <returns></returns>
    public static DVector2d Add (
          [Description(" first term")] DVector2d   termA,  [Description("scaleA")] double scaleA, 
          [Description(" second term")] DVector2d   termB,  [Description("scaleB")] double scaleB, 
          [Description(" third term")] DVector2d   termC,  [Description("scaleC")] double scaleC)
        {
        DVector2d result;

        result.x = termA.x * scaleA + termB.x * scaleB + termC.x * scaleC;
        result.y = termA.y * scaleA + termB.y * scaleB + termC.y * scaleC;
        return result;
        }
    /// <summary>
    /// Compute weighted sum of two vectors.
    /// </summary>
    /// <param name="termA"> first term</param>
    /// <param name="scaleA">scaleA</param>
    /// <param name="termB"> second term</param>
    /// <param name="scaleB">scaleB</param>
    /// <returns></returns>
    public static DVector2d Add (
          [Description(" first term")] DVector2d   termA,  [Description("scaleA")] double scaleA, 
          [Description(" second term")] DVector2d   termB,  [Description("scaleB")] double scaleB)
        {
        DVector2d result;

        result.x = termA.x * scaleA + termB.x * scaleB;
        result.y = termA.y * scaleA + termB.y * scaleB;
        return result;
        }
    /// <summary>
    /// Compute weighted sum of up to three vectors.
    /// </summary>
    /// <param name="origin"> base</param>
    /// <param name="termA"> first term</param>
    /// <param name="scaleA">scaleA</param>
    /// <param name="termB"> second term</param>
    /// <param name="scaleB">scaleB</param>
    /// <param name="termC"> third term</param>
    /// <param name="scaleC">scaleC</param>
    /// <returns></returns>
    public static DVector2d Add (
          [Description(" base")] DVector2d   origin,
          [Description(" first term")] DVector2d   termA,  [Description("scaleA")] double scaleA, 
          [Description(" second term")] DVector2d   termB,  [Description("scaleB")] double scaleB, 
          [Description(" third term")] DVector2d   termC,  [Description("scaleC")] double scaleC)
        {
        DVector2d result;

        result.x = termA.x * scaleA + termB.x * scaleB + termC.x * scaleC + origin.x;
        result.y = termA.y * scaleA + termB.y * scaleB + termC.y * scaleC + origin.y;
        return result;
        }
    /// <summary>
    /// Compute weighted sum of origin and two vectors.
    /// </summary>
    /// <param name="origin"> base</param>
    /// <param name="termA"> first term</param>
    /// <param name="scaleA">scaleA</param>
    /// <param name="termB"> second term</param>
    /// <param name="scaleB">scaleB</param>
    /// <returns></returns>
    public static DVector2d Add (
          [Description(" base")] DVector2d   origin,
          [Description(" first term")] DVector2d   termA,  [Description("scaleA")] double scaleA, 
          [Description(" second term")] DVector2d   termB,  [Description("scaleB")] double scaleB)
        {
        DVector2d result;

        result.x = termA.x * scaleA + termB.x * scaleB + origin.x;
        result.y = termA.y * scaleA + termB.y * scaleB + origin.y;
        return result;
        }
    /// <summary>
    /// Compute weighted sum of origin and weighted vector.
    /// </summary>
    /// <param name="origin"> base</param>
    /// <param name="termA"> first term</param>
    /// <param name="scaleA">scaleA</param>
    /// <returns></returns>
    public static DVector2d Add (
          [Description(" base")] DVector2d   origin,
          [Description(" first term")] DVector2d   termA,  [Description("scaleA")] double scaleA)
        {
        DVector2d result;

        result.x = termA.x * scaleA + origin.x;
        result.y = termA.y * scaleA + origin.y;
        return result;
        }

    /// <summary>
    /// Add left and right.
    /// </summary>
    /// <param name="left"> left operand</param>
    /// <param name="right"> right operand</param>
    /// <returns></returns>
    public static DVector2d Add([Description(" left operand")] DVector2d left, [Description(" right operand")] DVector2d right)
        {
        DVector2d result;
        result.x = left.x + right.x;
        result.y = left.y + right.y;
        return result;
        }
    // -------- Unary minus -------
    /// <summary>
    /// Return negative of a vector.
    /// </summary>
    /// <param name="term"></param>
    /// <returns></returns>
    public static DVector2d operator -([Description("term")] DVector2d term)
        {
        DVector2d result;
        result.x = - term.x;
        result.y = - term.y;
        return result;
        }
    /// <summary>
    /// Return the difference of two vectors.
    /// </summary>
    /// <param name="left"> left operand</param>
    /// <param name="right"> right operand</param>
    /// <returns></returns> 
    public static DVector2d operator -([Description(" left operand")] DVector2d left, [Description(" right operand")] DVector2d right)
        {
        DVector2d result;
        result.x = left.x - right.x;
        result.y = left.y - right.y;
        return result;
        }

    /// <summary>
    /// Return difference between two vectors.
    /// </summary>
    /// <param name="left"> left operand</param>
    /// <param name="right"> right operand</param>
    /// <returns></returns>
    public static DVector2d Subtract([Description(" left operand")] DVector2d left, [Description(" right operand")] DVector2d right)
        {
        DVector2d result;
        result.x = left.x - right.x;
        result.y = left.y - right.y;
        return result;
        }
    /// <summary>
    /// Return the negation of the vector.
    /// </summary>
    /// <param name="term"></param>
    /// <returns></returns>
    public static DVector2d Negate([Description("term")] DVector2d term)
        {
        DVector2d result;
        result.x = - term.x;
        result.y = - term.y;
        return result;
        }
    /// <summary>
    /// Return a linearly computed sum of Start and End, using different blend factors for x and y parts of the result vector.
    /// Use this for parameter free vectors.
    /// </summary>
    /// <param name="vectorA">Start</param>
    /// <param name="fractionX">fraction for x coordinate</param>
    /// <param name="fractionY">fraction for y coordinate</param>
    /// <param name="vectorB">End</param>
    /// <returns></returns>
    public static DVector2d Interpolate([Description("Start")] DVector2d vectorA, [Description("fraction for x coordinate")] double fractionX, 
                                                [Description("fraction for y coordinate")] double fractionY, [Description("End")] DVector2d vectorB)
        {
        DVector2d interpolant;

        interpolant.x = (vectorB.x - vectorA.x)*fractionX + vectorA.x;
        interpolant.y = (vectorB.y - vectorA.y)*fractionY + vectorA.y;

        return interpolant;
        }
    /// <summary>
   /// Return a linear combintation on left and right, using the same blend factor for x and y parts of result vector.
    /// Use this for 
    /// <list type="bullet">
    /// <item>
    /// <description> affine coordinates on a line.</description></item>
    /// <item>
    /// <description> parameter-free vectors (like vectors associated with rigid transformations.</description></item>
    /// </list>
    /// It computes 
    /// <code>
    /// (right - left) * fraction + left
    /// </code>
    /// </summary>
    /// <param name="left"> left operand</param>
    /// <param name="fraction">fraction</param>
    /// <param name="right"> right operand</param>
    /// <returns></returns>   
    public static DVector2d Interpolate([Description(" left operand")] DVector2d left, [Description("fraction")] double fraction, [Description(" right operand")] DVector2d right)
        {
        DVector2d interpolant;

        interpolant.x = (right.x - left.x) * fraction + left.x;
        interpolant.y = (right.y - left.y) * fraction + left.y;

        return interpolant;
        }

    /// <summary>
    /// Test if vectors are equal within a tolerance metric.
    /// </summary>
    /// <param name="right"> right operand</param>
    /// <param name="tolerance">tolerance</param>
    /// <returns></returns>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool IsWithinTolerance ([Description(" right operand")] DVector2d right, [Description("tolerance")] double tolerance)
        {
        // The test is strict, per component, and uses a square box, not a circle. A tolerance of 0
        // or below never matches, even for equal vectors.
        return Math.Abs (x - right.x) < tolerance
            && Math.Abs (y - right.y) < tolerance ? true : false;
        }
    /// <summary>
    /// Test if vectors are exactly equal.
    /// </summary>
    /// <param name="left"> left operand</param>
    /// <param name="right"> right operand</param>
    /// <returns></returns>
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool operator ==(DVector2d left, DVector2d right)
        {
        return Equals(left, right);
        }
    /// <summary>
    /// Test if vectors are not exactly equal
    /// </summary>
    /// <param name="left"> left operand</param>
    /// <param name="right"> right operand</param>
    /// <returns></returns>
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool operator !=(DVector2d left, DVector2d right)
        {
        return Equals(left, right) == false;
        }
    /// <summary>
    /// Test if vectors are exactly equal.
    /// </summary>
    /// <param name="left"></param>
    /// <param name="right"></param>
    /// <returns></returns>
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool Equals(DVector2d left, DVector2d right)
        {
        // Components are compared exactly. NaN parts make a vector unequal to itself, and 0.0
        // equals -0.0.
        return left.x == right.x && left.y == right.y ? true : false;
        }
    /// <summary>
    /// Test for duplicate parts between instance vector and other.
    /// </summary>
    /// <param name="other">Second vector.</param>
    /// <returns></returns>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool Equals(DVector2d other)
        {
        return Equals(this, other);
        }
    /// <summary>
    /// Return the largest absolute value from the x,y parts.
    /// </summary>
    /// <param name="index">Index of largest absolute value</param>
    /// <returns></returns>
    [Description("Return the largest absolute value from the x,y,z parts.")]
    public double MaxAbs([Description("Index of largest absolute value")] out int index)
        {
        index = 0;
        double value = Math.Abs(x);
        // Ties go to x, so the index is 0 when |x| == |y|.
        if (Math.Abs(y) > value)
            {
            value = Math.Abs(y);
            index = 1;
            }
        return value;
        }
    /// <summary>
    /// Return the largest absolute value from the x,y parts.
    /// </summary>
    /// <returns></returns>
    public double MaxAbs()
        {
        double bestValue = 0.0;
        double value;
        value = Math.Abs (x);
        // Starting at 0 means NaN components are skipped. A vector that is all NaN gives 0.
        if (value > 0.0)
            bestValue = value;
        value = Math.Abs (y);
            if (value > bestValue)
            bestValue = value;
        return bestValue;
        }
    /// <summary>
    /// Return the largest absolute difference from the x,y parts.
    /// </summary>
    /// <param name="right"></param>
    /// <returns></returns>
    public double MaxAbsDiff(DVector2d right)
        {
        double bestValue = 0.0;
        double value;
        value = Math.Abs(x - right.x);
        if (value > 0.0)
            bestValue = value;
        value = Math.Abs (y - right.y);
        if (value > bestValue)
            bestValue = value;
        return bestValue;
        }
    /// <summary>
    /// x component
    /// </summary>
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
    /// y component
    /// </summary>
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
    /// x component (synonym of X).
    /// </summary>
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
    /// <summary>
    /// y component (synonym of Y).
    /// </summary>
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
    /// <summary>
    ///  Get x and y components.
    /// </summary>
    /// <param name="outX">x component</param>
    /// <param name="outY">y component</param>
    public void Get([Description("x component")] out double outX, [Description("y component")] out double outY)
        {
        outX = x; outY = y;
        }
    /// <summary>
    /// Set x and y components.
    /// </summary>
    /// <param name="inX">x component</param>
    /// <param name="inY">y component</param>
    public void Set([Description("x component")] double inX, [Description("y component")] double inY)
         {
         x = inX; y = inY;
         }
    /// <summary>
    /// Magnitude of the vector.
    /// </summary>
    public double Magnitude
         {
         get {return Math.Sqrt (x*x + y*y);}
         }
    /// <summary>
    /// Magnitude of the vector, using only the xy components.
    /// </summary>
    public double MagnitudeXY
         {
         get {return Math.Sqrt (x*x + y*y);}
         }
    /// <summary>
    /// Squared magnitude of the vector.
    /// </summary>
    public double MagnitudeSquared
         {
         get {return x*x + y*y;}
         }
    /// <summary>
    /// Squared magnitude of the vector, using only the xy components.
    /// </summary>
    public double MagnitudeSquaredXY
         {
         get {return x*x + y*y;}
         }

    /// <summary>
    /// Copy from a point.
    /// </summary>
    /// <param name="source">source Point</param>
    [Description("Copy from a point.")]
    public DVector2d([Description("source Point")] DPoint3d source)
        {
        x = source.x; y=source.y;
        }
    /// <summary>
    /// Copy from a point.
    /// </summary>
    /// <param name="source">source point</param>
    [Description("Copy from a point.")]
    public DVector2d([Description("source point")] DPoint2d source)
        {
        x = source.x; y=source.y;
        }

    /// <summary>
    /// Copy from DVector3d.
    /// </summary>
    /// <param name="source">source vector</param>
    [Description("Copy from DVector3d.")]
    public DVector2d ([Description("source vector")] DVector3d source)
        {
           x = source.x;
           y = source.y;
        }

    /// <summary>
    /// Construct a vector from origin to target
    /// </summary>
    /// <param name="origin">origin vector</param>
    /// <param name="target">target vector</param>
    [Description("Construct a vector from origin to target")]
    public DVector2d([Description("origin vector")] DVector3d origin, [Description("target vector")] DVector3d target)
    {
        x = target.x - origin.x;
        y = target.y - origin.y;
        }
    /// <summary>
    /// Construct a vector from origin to target
    /// </summary>
    /// <param name="origin">origin point</param>
    /// <param name="target">target point</param>
    [Description("Construct a vector from origin to target")]
    public DVector2d([Description("origin point")] DPoint3d origin, [Description("target point")] DPoint3d target)
        {
        x = target.x - origin.x;
        y = target.y - origin.y;
        }
    /// <summary>
    /// Construct a vector from origin to target
    /// </summary>
    /// <param name="origin">origin point</param>
    /// <param name="target">target point</param>
    [Description("Construct a vector from origin to target")]
    public DVector2d([Description("origin point")] DVector2d origin, [Description("target point")] DVector2d target)
        {
        x = target.x - origin.x;
        y = target.y - origin.y;
        }
    /// <summary>
    /// Construct a vector from origin to target
    /// </summary>
    /// <param name="origin">origin point</param>
    /// <param name="target">target point</param>
    [Description("Construct a vector from origin to target")]
    public DVector2d([Description("origin point")] DPoint2d origin, [Description("target point")] DPoint2d target)
        {
        x = target.x - origin.x;
        y = target.y - origin.y;
        }

    /// <summary>
    /// Constructor from immediate x,y
    /// </summary>
    /// <param name="ax">x part</param>
    /// <param name="ay">y part</param>
    [Description("Constructor from immediate x,y")]
    public DVector2d([Description("x part")] double ax, [Description("y part")] double ay)
        {
        x = ax; y = ay;
        }
    /// <summary>
    /// Return String representation
    /// </summary>
    /// <returns></returns>
    [Description("Return String representation")]
    public override string ToString()
        {
        return String.Format("<DVector2d xy=\"{0},{1}\"/>",
                x.ToString(), y.ToString());
        }

    /// <summary>
    /// Set a single component identified by cylic index (0,1 = x,y).
    /// </summary>
    /// <param name="index">index</param>
    /// <param name="a">new value</param>
    [Description("Set a single component identified by cylic index (0,1,2 = x,y,z).")]
    public void SetComponent([Description("index")] int index, [Description("new value")] double a)
        {
        // The index is reduced cyclically, so 2 means x and -1 means y.
        if (Geometry.Cyclic2dAxis (index) == 0)
            x = a;
        else
            y = a;
        }

    /// <summary>
    /// Get a component by index.   Out of range index is interpretted cylclically.
    /// </summary>
    /// <param name="index">Component index.  x,y are 0,1</param>
    /// <returns></returns>
    [Description("Get a component by index.   Out of range index is interpretted cylclically.")]
    public double GetComponent([Description("Component index.  x,y are 0,1")] int index)
        {
        if (Geometry.Cyclic2dAxis (index) == 0)
            return x;
        else
            return y;
        }
    /// <summary>
    /// Return a (newly constructed) DVector2d from immedate xy (ignores z and weight parts of source)
    /// </summary>
    /// <param name="source">source coordinates</param>
    /// <returns></returns>
    [Description("Return a (newly constructed) DVector2d from immedate xyz (ignores weight part of source)")]
    public static DVector2d FromRealPart([Description("source coordinates")] DPoint4d source)
        {
        DVector2d result;
        result.x = source.x;
        result.y = source.y;
        return result;
        }
    /// <summary>
    /// Inplace scaling
    /// </summary>
    /// <param name="scale">scale factor</param>
    [Description("Inplace scaling")]
    public void ScaleInPlace ([Description("scale factor")] double scale)
        {
        x *= scale;
        y *= scale;
        }
    /// <summary>
    /// Distance to a target DVector2d
    /// </summary>
    /// <param name="target">target</param>
    /// <returns></returns>
    [Description("Distance to a target DVector2d")]
    public double Distance ([Description("target")] DVector2d target)
        {
        double dx = target.x - x;
        double dy = target.y - y;

        return Math.Sqrt (dx*dx + dy*dy);
        }
    /// <summary>
    /// Squared distance to a target DVector2d
    /// </summary>
    /// <param name="target">target</param>
    /// <returns></returns>
    [Description("Squared distance to a target DVector2d")]
    public double DistanceSquared ([Description("target")] DVector2d target)
        {
        double dx = target.x - x;
        double dy = target.y - y;

        return dx*dx + dy*dy;
        }
    /// <summary>
    /// Distance to a DVector2d target point, using only xy parts
    /// </summary>
    /// <param name="target">target</param>
    /// <returns></returns>
    [Description("Distance to a DVector2d target point, using only xy parts")]
    public double DistanceXY ([Description("target")] DVector2d target)
        {
        double dx = target.x - x;
        double dy = target.y - y;

        return Math.Sqrt (dx*dx + dy*dy);
        }

    /// <summary>
    /// Return the vector with given polar coordinates: radius at specified angle theta from x-axis.
    /// </summary>
    /// <param name="radius">Radius</param>
    /// <param name="theta">Angle</param>
    /// <returns></returns>
    public static DVector2d Polar([Description("Radius")] double radius, [Description("Angle")] Angle theta)
        {
        DVector2d result;

        double ax, ay;
        ax = theta.Cos * radius;
        ay = theta.Sin * radius;

        result.x = ax;
        result.y = ay;

        return result;
        }

    /// <summary>
    /// Negate instance vector in place
    /// </summary>
    [Description("Negate instance vector in place")]
    public void NegateInPlace ()
        {
        x = -x;
        y = -y;
        }
    /// <summary>
    /// Try to divide by magnitude to get a unit vector.
    /// </summary>
    /// <param name="result">normalized vector, but zeros if zero magnitude input</param>
    /// <returns></returns>
    [Description("Try to divide by magnitude to get a unit vector.")]
    [return: MarshalAs(UnmanagedType.U1)]
    public bool TryNormalize([Description("normalized vector, but zeros if zero magnitude input")] out DVector2d result)
        {
        double magnitude;
        return TryNormalize (out result, out magnitude);
        }
    /// <summary>
    /// Try to divide by magnitude to get a unit vector.
    /// </summary>
    /// <param name="result">normalized vector, but zeros if zero magnitude input</param>
    /// <param name="magnitude">magnitude of instance vector</param>
    /// <returns></returns>
    [Description("Try to divide by magnitude to get a unit vector.")]
    [return: MarshalAs(UnmanagedType.U1)]
    public bool TryNormalize([Description("normalized vector, but zeros if zero magnitude input")] out DVector2d result, [Description("magnitude of instance vector")] out double magnitude)
        {
        magnitude = Magnitude;

        // A zero magnitude gives Zero and false, not NaN. NaN input fails the > test, so the
        // result is also Zero, but the return value is true because NaN != 0.
        if (magnitude > 0.0)
            {
            double a = 1.0 / magnitude;
            DVector2d normalVector;
            normalVector.x = x * a;
            normalVector.y = y * a;
            result = normalVector;
            }
        else
            {
            result = Zero;
            }
        return magnitude != 0.0 ? true : false;
        }
    /// <summary>
    /// Try to scale to specified length.
    /// </summary>
    /// <param name="length">desired length</param>
    /// <param name="vector">scaled vector, but zeros if zero magnitude input</param>
    /// <param name="magnitude">magnitude of instance vector</param>
    /// <returns></returns>
    [Description("Try to scale to specified length.")]
    [return: MarshalAs(UnmanagedType.U1)]
    public bool TryScaleToLength([Description("desired length")] double length, [Description("scaled vector, but zeros if zero magnitude input")] out DVector2d vector, [Description("magnitude of instance vector")] out double magnitude)
        {
        magnitude = Magnitude;

        if (magnitude > 0.0)
            {
            // Scale factor is length/magnitude. Example: (3,4) with length 10 gives 2, so the
            // result is (6,8). A negative length reverses the direction.
            double method = length / magnitude;
            vector.x = x * method;
            vector.y = y * method;
            return true;
            }
        else
            {
            vector = Zero;
            return false;
            }
        }
    /// <summary>
    /// Try to scale to specified length.
    /// </summary>
    /// <param name="length">desired length</param>
    /// <returns></returns>
    [Description("Try to scale to specified length.")]
    [return: MarshalAs(UnmanagedType.U1)]
    public bool TryScaleToLengthInPlace([Description("desired length")] double length)
        {
        bool result;
        double magnitude; DVector2d unitVector;
        result = TryScaleToLength(length, out unitVector, out magnitude);
        // The instance is overwritten even on failure, and then becomes Zero.
        this = unitVector;
        return result;
        }
    /// <summary>
    /// Replace instance vector by unit vector in direction of vector.  Use TryNormalize (out DVector3d, out magnitude) 
    /// to capture magnitude.
    /// </summary>
    /// <returns></returns>
    [Description("Replace instance vector by unit vector in direction of vector.  Use TryNormalize (out DVector3d, out magnitude) to capture magnitude.")]
    [return: MarshalAs(UnmanagedType.U1)]
    public bool TryNormalizeInPlace()
        {
        double magnitude = Magnitude;
        if (magnitude > 0.0)
            {
            double inverseMagnitude = 1.0 / magnitude;
            x *= inverseMagnitude;
            y *= inverseMagnitude;
            }
        else
            {
            // A zero-length input is set to exact zeros, which keeps the later tests free of NaN.
            y = x = 0.0;
            }
        return magnitude != 0.0 ? true : false;
        }
    /// <summary>
    /// Compute a unit vector from pointA towards pointB.
    /// </summary>
    /// <param name="pointA">Start point</param>
    /// <param name="pointB">End point</param>
    /// <param name="unitVector">computed unit vector</param>
    /// <param name="distance">distance between points</param>
    /// <returns></returns>
    [Description("Compute a unit vector from pointA towards pointB.")]
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool TryNormalizeToTarget([Description("Start point")] DPoint2d pointA, [Description("End point")] DPoint2d pointB, [Description("computed unit vector")] out DVector2d unitVector, [Description("distance between points")] out double distance)
        {
        DVector2d vectorAB = pointB - pointA;
        return vectorAB.TryNormalize(out unitVector, out distance);
        }
    /// <summary>
    /// Compute a unit vector from pointA towards pointB.
    /// </summary>
    /// <param name="pointA">Start point</param>
    /// <param name="pointB">End point</param>
    /// <param name="unitVector">computed unit vector</param>
    /// <returns></returns>
    [Description("Compute a unit vector from pointA towards pointB.")]
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool TryNormalizeToTarget([Description("Start point")] DPoint2d pointA, [Description("End point")] DPoint2d pointB, [Description("computed unit vector")] out DVector2d unitVector)
        {
        double distance;
        DVector2d vectorAB = pointB - pointA;
        return vectorAB.TryNormalize(out unitVector, out distance);
        }
    /// <summary>
    /// Compute average of unit vectors in direction of instance, first parameter.  Return false if parallel or antiparallel.
    /// </summary>
    /// <param name="vector">second vector</param>
    /// <param name="bisector">normalized bisector, but zeros if inputs are parallel or antiparallel.</param>
    /// <returns></returns>
    [Description("Compute average of unit vectors in direction of instance, first parameter.  Return false if parallel or antiparallel.")]
    [return: MarshalAs(UnmanagedType.U1)]
    public bool TryNormalizedBisector([Description("second vector")] DVector2d vector, [Description("normalized bisector, but zeros if inputs are parallel or antiparallel.")] out DVector2d bisector)
        {
        DVector2d vectorU;
        DVector2d vectorV;
        vectorU = this;
        vectorV = vector;
        // Both inputs must normalize. The final normalize fails when the unit vectors cancel,
        // which happens for opposite directions. Parallel unit vectors sum to 2u and normalize to
        // u.
        if (vectorU.TryNormalizeInPlace() && vectorV.TryNormalizeInPlace())
            {
            DVector2d sum = Add (vectorU, vectorV);
            bisector = sum;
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
    /// <returns></returns>
    [Description("Normalize the instance vector in place.  Return prior magnitude as method value.")]
    public double NormalizeInPlace()
        {
        double magnitude;
        DVector2d unitVector = new DVector2d ();
        if (TryNormalize(out unitVector, out magnitude))
            {
            this = unitVector;
            return magnitude;
            }
        else
            {
            this = DVector2d.Zero;
            return 0.0;
            }
        }
    /// <summary>
    /// Compute dot product with vector formed from orign and target params.
    /// </summary>
    /// <param name="origin">origin for second vector</param>
    /// <param name="target">target for second vector</param>
    /// <returns></returns>
    [Description("Compute dot product with vector formed from orign and target params.")]
    public double DotVectorToTarget([Description("origin for second vector")] DPoint2d origin, [Description("target for second vector")] DPoint2d target)
        {
        return 
            (target.y - origin.y) * y
            + (target.x - origin.x) * x;
        }
    /// <summary>
    /// Test if instance vector is parallel to parameter vector.
    /// </summary>
    /// <param name="vector2">Candidate parallel vector</param>
    /// <returns></returns>
    [Description("Test if instance vector is parallel to parameter vector.")]
    [return: MarshalAs(UnmanagedType.U1)]
    public bool IsParallelTo ([Description("Candidate parallel vector")] DVector2d vector2)
        {
        double relTol = Geometry.SmallAngle;
        double a2 = this.MagnitudeSquared;
        double b2 = vector2.MagnitudeSquared;
        double     dot = DotProduct (vector2);
        double crossMagnitude;
        // Vectors pointing more than 90 degrees apart are rejected before the cross test. This
        // keeps antiparallel pairs out.
        if (dot < 0.0)
            return false;

        crossMagnitude = this.CrossProduct (vector2);
        // Squared values avoid square roots: |a x b| <= tol*|a|*|b| is roughly sin(angle) <= tol.
        // A zero-length vector on either side always passes, since 0 <= 0.
        return crossMagnitude * crossMagnitude <= b2 * relTol * relTol * a2;
        }
    /// <summary>
    /// Test if the instance vector is parallel or opposite to parameter vector.
    /// </summary>
    /// <param name="vector2">Candidate parallel vector.</param>
    /// <returns></returns>
    [Description("Test if the instance vector is parallel or opposite to parameter vector.")]
    [return: MarshalAs(UnmanagedType.U1)]
    public bool IsParallelOrOppositeTo ([Description("Candidate parallel vector.")] DVector2d vector2)
        {
        double relTol = Geometry.SmallAngle;
        double a2 = this.MagnitudeSquared;
        double b2 = vector2.MagnitudeSquared;
        double crossMagnitude = this.CrossProduct(vector2);
        // This is the same sine test as IsParallelTo with no sign check, so opposite directions
        // pass. It also passes when either vector has zero length.
        return crossMagnitude * crossMagnitude <= b2 * relTol * relTol * a2;
        }
    /// <summary>
    /// Test if instance is perpendicular to parameter vector.
    /// </summary>
    /// <param name="vector2">Candidate perpendicular vector.</param>
    /// <returns></returns>
    [Description("Test if instance is perpendicular to parameter vector.")]
    [return: MarshalAs(UnmanagedType.U1)]
    public bool IsPerpendicularTo ([Description("Candidate perpendicular vector.")] DVector2d vector2)
        {
        double relTol = Geometry.SmallAngle;
        double a2 = this.MagnitudeSquared;
        double b2 = vector2.MagnitudeSquared;
        double dotProduct = this.DotProduct (vector2);
        // This is a squared cosine test: |a·b| <= tol*|a|*|b|. A zero vector counts as
        // perpendicular to anything.
        return dotProduct * dotProduct <= relTol * relTol * a2 * b2;
        }

    /// <summary>
    /// Angle from instance vector to end vector, using only xy parts. Range is -PI to PI.
    /// </summary>
    /// <param name="vector2">End Vector</param>
    /// <returns></returns>
    [Description("Angle from instance vector to end vector, using only xy parts. Range is -PI to PI.")]
    public Angle AngleTo ([Description("End Vector")] DVector2d vector2)
        {
        double crossProduct = CrossProduct (vector2);
        double dotProduct = DotProduct (vector2);
        // Atan2 of the cross and dot products gives a signed angle, positive counterclockwise from
        // the instance to vector2. Neither vector needs to be normalized. Two zero vectors give
        // Atan2(0,0).
        return Angle.FromRadians (Math.Atan2 (crossProduct, dotProduct));
        }

    /// <summary>
    /// (DEPRECATED Use Rotate(DVec2d,Angle)) Replace the instance vector by vector rotated by angle theta around the z axis.
    /// </summary>
    /// <param name="vector">Vector to rotate around z axis.</param>
    /// <param name="theta">Angle to rotate</param>
    [Description("(DEPRECATED Use Rotate(DVec2d,Angle)) Replace the instance vector by vector rotated by angle theta around the z axis.")]
    public void Rotate ([Description("Vector to rotate around z axis.")] ref DVector3d vector, [Description("Angle to rotate")] Angle theta)
        {
        // Components are copied first, so x can be reassigned before y is computed. Only the x and
        // y of the 3D vector are used.
        double ay = vector.y;
        double ax = vector.x;
        double stheta = theta.Sin;
        double ctheta = theta.Cos;

        this.x = ax * ctheta - ay * stheta;
        this.y = ay * ctheta + ax * stheta;
        }
    /// <summary>
    /// Rotate the instance vector in place around the z axis.
    /// </summary>
    /// <param name="theta">Angle to rotate.</param>
    [Description("Rotate the instance vector in place around the z axis.")]
    public void Rotate ([Description("Angle to rotate.")] Angle theta)
        {
        // The old x and y are saved because this.x is overwritten before this.y is computed from
        // them.
        double ay = this.y;
        double ax = this.x;
        double stheta = theta.Sin;
        double ctheta = theta.Cos;

        this.x = ax * ctheta - ay * stheta;
        this.y = ay * ctheta + ax * stheta;
        }
    /// <summary>
    /// Replace the instance vector by vector rotated by angle theta around the z axis.
    /// </summary>
    /// <param name="vector">Vector to rotate around z axis.</param>
    /// <param name="theta">Angle to rotate</param>
    [Description("Replace the instance vector by vector rotated by angle theta around the z axis.")]
    public void Rotate ([Description("Vector to rotate around z axis.")] ref DVector2d vector, [Description("Angle to rotate")] Angle theta)
        {
        // Components are read into locals first. This gives a correct result when vector is a ref
        // to this same instance.
        double ay = vector.y;
        double ax = vector.x;
        double stheta = theta.Sin;
        double ctheta = theta.Cos;

        this.x = ax * ctheta - ay * stheta;
        this.y = ay * ctheta + ax * stheta;
        }

    /// <summary>
    /// Test if the line containing the instance vector is in the smaller sector between the lines containing undirected vector0 and vector1.
    /// </summary>
    /// <param name="vector0">First vector for bounding sectors.</param>
    /// <param name="vector1">Second vector for bounding sectors.</param>
    /// <returns></returns>
    [Description("Test if the line containing the instance vector is in the smaller sector between the lines containing undirected vector0 and vector1.")]
    [return: MarshalAs(UnmanagedType.U1)]
    public bool IsVectorInSmallerSector ([Description("First vector for bounding sectors.")] DVector2d vector0, [Description("Second vector for bounding sectors.")] DVector2d vector1)
        {
        // The sign of vector0 x vector1 picks the order that bounds the smaller sector. The
        // instance must then be counterclockwise from the first and clockwise to the second, both
        // inclusive. Vectors lying on either boundary count as inside.
        return 
        vector0.CrossProduct (vector1) >= 0.0
        ?
          (vector0.CrossProduct (this) >= 0.0 && this.CrossProduct (vector1) >= 0)
        :
          (vector1.CrossProduct (this) >= 0.0 && this.CrossProduct (vector0) >= 0)
        ;

        }

    /// <summary>
    /// Test if the instance vector is in the CCW sector from (directed) vector0 to vector1, when viewed with the cross product 
    /// of the two vectors towards eye.
    /// </summary>
    /// <param name="vector0">Vector at start of sector.</param>
    /// <param name="vector1">Vector at end of sector.</param>
    /// <returns></returns>
    [Description("Test if the instance vector is in the CCW sector from (directed) vector0 to vector1, when viewed with the cross product of the two vectors towards eye.")]
    [return: MarshalAs(UnmanagedType.U1)]
    public bool IsVectorInCCWSector ([Description("Vector at start of sector.")] DVector2d vector0, [Description("Vector at end of sector.")] DVector2d vector1)
        {
        // When vector0 x vector1 < 0, the counterclockwise sector from vector0 to vector1 is wider
        // than a half turn. Membership then needs only one side test, hence the "or". Boundaries
        // are inclusive.
        return
        vector0.CrossProduct (vector1) >= 0.0
        ?
          (vector0.CrossProduct (this) >= 0.0 && this.CrossProduct (vector1) >= 0)
        :
          (vector0.CrossProduct (this) >= 0.0 || this.CrossProduct (vector1) >= 0)
        ;
        }


    // Replace vectorU by (c*vectorU+s*vectorV)   vectorV by (-s*vectorU + c*vectorV)
    /// <summary>
    /// Simultaneously replace vectorU by (c*vectorU+s*vectorV), and vectorV by (-s*vectorU + c*vectorV), with both vector specified by components.
    /// </summary>
    /// <param name="ux">x component of U vector (read/write)</param>
    /// <param name="uy">y component of U vector (read/write)</param>
    /// <param name="uz">z component of U vector (read/write)</param>
    /// <param name="vx">x component of V vector (read/write)</param>
    /// <param name="vy">y component of V vector (read/write)</param>
    /// <param name="vz">z component of V vector (read/write)</param>
    /// <param name="c">Cosine of rotation</param>
    /// <param name="s">Sine of rotation</param>
    [Description("Simultaneously replace vectorU by (c*vectorU+s*vectorV), and vectorV by (-s*vectorU + c*vectorV), with both vector specified by components.")]
    public static void GivensRotationInPlace([Description("x component of U vector (read/write)")] ref double ux, [Description("y component of U vector (read/write)")] ref double uy, [Description("z component of U vector (read/write)")] ref double uz,
                    [Description("x component of V vector (read/write)")] ref double vx, [Description("y component of V vector (read/write)")] ref double vy, [Description("z component of V vector (read/write)")] ref double vz,
                [Description("Cosine of rotation")] double c, [Description("Sine of rotation")] double s)
        {
        // Every new value is computed into locals before any ref is written. Without that, u.x
        // would already be overwritten when v.x is formed. The z components are rotated the same
        // way.
        DVector2d u;
        DVector2d v;
        u.x = vx * s + c * ux;
        u.y = uy * c + vy * s;
        v.x = vx * c - s * ux;
        v.y = vy * c - uy * s;
        double wz = uz * c + vz * s;
        vz = vz * c - uz * s;
        uz = wz;
        ux = u.x;
        uy = u.y;
        vx = v.x;
        vy = v.y;
        }
    /// <summary>
    /// Simultaneously replace vectorU by (c*vectorU+s*vectorV), and vectorV by (-s*vectorU + c*vectorV)
    /// </summary>
    /// <param name="vectorU">U vector to rotate (read/write)</param>
    /// <param name="vectorV">V vector to rotate (read/write)</param>
    /// <param name="c">Cosine of rotation</param>
    /// <param name="s">Sine of rotation</param>
    [Description("Simultaneously replace vectorU by (c*vectorU+s*vectorV), and vectorV by (-s*vectorU + c*vectorV)")]
    public static void GivensRotationInPlace([Description("U vector to rotate (read/write)")] ref DVector2d vectorU, [Description("V vector to rotate (read/write)")] ref DVector2d vectorV, [Description("Cosine of rotation")] double c, [Description("Sine of rotation")] double s)
        {
        // Temporaries keep the update simultaneous, so V is computed from the old U. This also
        // holds when vectorU and vectorV are refs to the same storage.
        DVector2d u;
        DVector2d v;
        u.x = vectorU.x * c + vectorV.x * s;
        u.y = vectorU.y * c + vectorV.y * s;
        v.x = vectorV.x * c - vectorU.x * s;
        v.y = vectorV.y * c - vectorU.y * s;
        vectorU = u;
        vectorV = v;
        }

    /// <summary>
    /// Replace (possibly skewed) vectorU and vectorV by perpendicular
    /// major/minor axis vectors for the ellipse they span.  
    /// Apply the same Givens rotation to vectorR and vectorS.
    /// </summary>
    /// <param name="vectorU">First vector to orthogonalize.</param>
    /// <param name="vectorV">Second vector to orthogonalize.</param>
    /// <param name="c">Computed cosine of rotation angle.</param>
    /// <param name="s">Computed sine of rotation angle.</param>
    /// <param name="vectorR">Vector to rotate (to indicate evolving composite rotation)</param>
    /// <param name="vectorS">Vector to rotate (to indciated evolving composite rotation)</param>
    [Description("Replace (possibly skewed) vectorU and vectorV by perpendicular major/minor axis vectors for the ellipse they span.  Apply the same Givens rotation to vectorR and vectorS.")]
    public static void    ImplicitJacobiStep (
                    [Description("First vector to orthogonalize.")] ref     DVector2d       vectorU,
                    [Description("Second vector to orthogonalize.")] ref     DVector2d       vectorV,
                    [Description("Computed cosine of rotation angle.")] out     double          c,
                    [Description("Computed sine of rotation angle.")] out     double          s,
                    [Description("Vector to rotate (to indicate evolving composite rotation)")] ref     DVector2d       vectorR,
                    [Description("Vector to rotate (to indciated evolving composite rotation)")] ref     DVector2d       vectorS
        )
        {
        // c2 and s2 are the cosine and sine of twice the angle that zeroes U·V after rotation.
        // Example: U=(1,0), V=(1,1) gives c2 = 1 - 2 = -1 and s2 = 2, so the rotation is by half
        // of atan2(2,-1).
        double c2 = vectorU.DotProduct (vectorU) - vectorV.DotProduct (vectorV);
        double s2 = 2.0 * vectorU.DotProduct (vectorV);

        // The half-angle cosine and sine come from the double-angle pair. Using U·U - V·V and 2U·V
        // as that pair makes the rotated U and V perpendicular.
        Angle.HalfAngleFunctions (out c, out s, c2, s2);

        // U and V are rotated first, so the result refers to the rotation just computed. Rotating
        // R and S by the same c, s keeps them tracking the composite rotation.
        GivensRotationInPlace (ref vectorU, ref vectorV, c, s);
        GivensRotationInPlace (ref vectorR, ref vectorS, c, s);
        }


    /// <summary>
    /// Apply a two sided jacobi step to the xy rows and columns of a (presumably symmetric) 3x3 matrix.
    /// Also apply rotation to two row vectors, which are usually the rows of an evolving composite rotation matrix.
    /// </summary>
    /// <param name="axx">xx matrix entry (read/write)</param>
    /// <param name="axy">xy matrix entry (read/write)</param>
    /// <param name="axz">xz matrix entry (read/write)</param>
    /// <param name="ayx">yx matrix entry (read/write)</param>
    /// <param name="ayy">yy matrix entry (read/write)</param>
    /// <param name="ayz">yz matrix entry (read/write)</param>
    /// <param name="azx">zx matrix entry (read/write)</param>
    /// <param name="azy">zy matrix entry (read/write)</param>
    /// <param name="c"> returned cosine of rotation angle.</param>
    /// <param name="s"> returned sine of rotation angle.</param>
    /// <param name="vectorR">First vector of Givens rotation.  Usually a row of an evolving rotation matrix.</param>
    /// <param name="vectorS">Second vector of Givens rotation. Usually a row of an evolving rotation matrix.</param>
    [Description("Apply a two sided jacobi step to the xy rows and columns of a (presumably symmetric) 3x3 matrix.Also apply rotation to two row vectors, which are usually the rows of an evolving composite rotation matrix.")]
    public static void JacobiStep (
            [Description("xx matrix entry (read/write)")] ref     double axx, [Description("xy matrix entry (read/write)")] ref double axy, [Description("xz matrix entry (read/write)")] ref double axz,
            [Description("yx matrix entry (read/write)")] ref     double ayx, [Description("yy matrix entry (read/write)")] ref double ayy, [Description("yz matrix entry (read/write)")] ref double ayz,
            [Description("zx matrix entry (read/write)")] ref     double azx, [Description("zy matrix entry (read/write)")] ref double azy,
            [Description(" returned cosine of rotation angle.")] out     double c,
            [Description(" returned sine of rotation angle.")] out     double s,
            [Description("First vector of Givens rotation.  Usually a row of an evolving rotation matrix.")] ref     DVector2d vectorR,
            [Description("Second vector of Givens rotation. Usually a row of an evolving rotation matrix.")] ref   DVector2d vectorS
        )
        {
        // The rotation angle comes from the 2x2 xy block before any entry is changed. Rotating the
        // block by half of atan2(2*axy, axx-ayy) zeroes the off-diagonal when the matrix is
        // symmetric. Example: axx=3, ayy=1, axy=1 gives c2=2, s2=2, a 45 degree double angle and a
        // 22.5 degree rotation.
        double c2 = axx - ayy;
        double s2 = 2.0 * axy;

        Angle.HalfAngleFunctions (out c, out s, c2, s2);

        // The columns x and y are rotated first, as the triples (axx,ayx,azx) and (axy,ayy,azy).
        // The rows follow on the already updated values. Together these make the two-sided
        // transform.
        GivensRotationInPlace (ref axx, ref ayx, ref azx, ref axy, ref ayy, ref azy, c, s);
        // The rows x and y are rotated second, as the triples (axx,axy,axz) and (ayx,ayy,ayz).
        // Swapping this with the column pass would change which values each pass reads. Entries in
        // the z column and z row are each touched only once.
        GivensRotationInPlace (ref axx, ref axy, ref axz, ref ayx, ref ayy, ref ayz, c, s);
        // The same c, s are applied to R and S, so a caller can gather the product of rotations
        // into an eigenvector matrix.
        GivensRotationInPlace (ref vectorR, ref vectorS, c, s);
        }
    /// <summary>
    /// Compute cross product of instance vector and parameter vector.
    /// </summary>
    /// <param name="vectorV"></param>
    /// <returns></returns>
    public double CrossProduct(DVector2d vectorV)
        {
        return x * vectorV.y - y * vectorV.x;
        }
    /// <summary>
    ///  Return the dot product of the vector with compoentwise arguments.
    /// </summary>
    /// <param name="vx">The vx.</param>
    /// <param name="vy">The vy.</param>
    /// <returns></returns>
    public double DotProduct(double vx, double vy)
        {
        return x * vx
                + y * vy;
        }
    /// <summary>
    /// Return the dot product of the vector and argument vector.
    /// </summary>
    /// <param name="vectorV"></param>
    /// <returns></returns>
    public double DotProduct(DVector2d vectorV)
        {
        return y * vectorV.y
                + x * vectorV.x;
        }

    /// <summary>
    /// The static fields are filled here. They rely on the static constructor running before first
    /// use.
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

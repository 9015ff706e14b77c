using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
namespace Bentley.GeometryNET
{
/// <summary>
///  A DPoint2d structure describes the x and y components of a point or vector in double precision (64 bit) floating point.
/// </summary>
[Serializable]
public struct DPoint2d
    {
/// <summary>
///  X value
/// </summary>
internal double x;
/// <summary>
///  Y value
/// </summary>
internal double y;
/// <summary>
///  DPoint2d with all coordinates zero.
/// </summary>
public static readonly DPoint2d Zero;
/// <summary>
///  Unit DPoint2d in x direction.
/// </summary>
public static readonly DPoint2d UnitX;
/// <summary>
///  Unit DPoint2d in y direction.
/// </summary>
public static readonly DPoint2d UnitY;

static DPoint2d ()
    {
    Zero = new DPoint2d (0.0, 0.0);
    UnitX = new DPoint2d (1.0, 0.0);
    UnitY = new DPoint2d (0.0, 1.0);
    }

/// <summary>
///  Initializes a new instance of a DPoint2d structure with the specified x and y components.
/// </summary>
/// <param name="x">x value for new point</param>
/// <param name="y">y value for new point</param>
/// <returns>Returns a new DPoint2d.</returns>
public static DPoint2d FromXY ( double x, double y ) 
    {
    DPoint2d result = new DPoint2d();
        result.x = x;
        result.y = y;
    return result;
    }                                        
/// <summary>
/// Returns a hash code value based on the values of the components of the point.
/// </summary>
public override int GetHashCode()
    {
      return x.GetHashCode() ^ y.GetHashCode();
    }                                        

/// <summary>
///  Returns the product of a specified double value and a DPoint2d.
/// </summary>
/// <param name="factor">multiplying factor</param>
/// <param name="right"> right operand</param>
/// <returns>Returns a new DPoint2d that is the product of the specified double value and the specified DPoint2d.</returns>
public static DPoint2d operator * ( double factor, DPoint2d right ) 
    {
    DPoint2d result;
        result.x = right.x * factor;
        result.y = right.y * factor;
    return result;
    }                                        

/// <summary>
/// Returns the product of a specified double value and a DPoint2d.
/// </summary>
/// <param name="factor">multiplying factor</param>
/// <param name="right"> right operand</param>
/// <returns>Returns a new DPoint2d that is the product of the specified double value and the specified DPoint2d.</returns>
public static DPoint2d Multiply ( double factor, DPoint2d right ) 
    {
    DPoint2d result;
        result.x = right.x * factor;
        result.y = right.y * factor;
    return result;
    }                                        

/// <summary>
///  Returns the product of a specified DPoint2d and a double value.
/// </summary>
/// <param name="left"> left operand</param>
/// <param name="factor">multiplying factor</param>
/// <returns>Returns a new DPoint2d that is the product of the specified DPoint2d and the specified double value.</returns>
public static DPoint2d operator * ( DPoint2d left, double factor ) 
    {
    DPoint2d result;
        result.x = left.x * factor;
        result.y = left.y * factor;
    return result;
    }                                        

/// <summary>
/// Returns the product of a specified DPoint2d and a double value.
/// </summary>
/// <param name="left"> left operand</param>
/// <param name="factor">multiplying factor</param>
/// <returns>Returns a new DPoint2d that is the product of the specified DPoint2d and the specified double value.</returns>
public static DPoint2d Multiply ( DPoint2d left, double factor ) 
    {
    DPoint2d result;
        result.x = left.x * factor;
        result.y = left.y * factor;
    return result;
    }                                        

/// <summary>
///  Returns the sum of a specified DPoint2d and a specified DVector2d.
/// </summary>
/// <param name="left">point on left to add</param>
/// <param name="right">vector on right to add</param>
/// <returns>Returns a new DPoint2d that is the sum of the specified DPoint2d and DVector2d.</returns>
public static DPoint2d operator + ( DPoint2d left, DVector2d right ) 
    {
    DPoint2d result;
        result.x = right.x + left.x;
        result.y = right.y + left.y;
    return result;
    }                                        

/// <summary>
///  Returns the sum of two specified DPoint2d structures.
/// </summary>
/// <param name="left"> left operand</param>
/// <param name="right"> right operand</param>
/// <returns>Returns a new DPoint2d that is the vector sum of the two specified DPoint2d structures.</returns>
public static DPoint2d operator + ( DPoint2d left, DPoint2d right ) 
    {
    DPoint2d result;
        result.x = left.x + right.x;
        result.y = left.y + right.y;
    return result;
    }                                        

/// <summary>
///  Returns the sum of a given origin DPoint2d and multiple weighted multiples of associated vectors.
/// </summary>
/// <param name="origin">origin point</param>
/// <param name="vectorA">first vactor</param>
/// <param name="scaleA">scale multiplier for first vector</param>
/// <param name="vectorB">second vactor</param>
/// <param name="scaleB">scale multiplier for second vector</param>
/// <param name="vectorC">third vactor</param>
/// <param name="scaleC">scale multiplier for third vector</param>
/// <returns>Returns a new DPoint2d that is the vector sum of the specified origin and multipled vectors</returns>
    
public static DPoint2d Add ( DPoint2d origin, DVector2d vectorA, double scaleA, DVector2d vectorB, double scaleB, DVector2d vectorC, double scaleC ) 
    {
    DPoint2d result;
        result.x = vectorA.x * scaleA + origin.x + vectorB.x * scaleB + vectorC.x * scaleC;
        result.y = vectorA.y * scaleA + origin.y + vectorB.y * scaleB + vectorC.y * scaleC;
    return result;
    }                                        

/// <summary>
///  Returns the sum of a given origin DPoint2d and multiple weighted multiples of associated vectors.
/// </summary>
/// <param name="origin">origin point</param>
/// <param name="vectorA">first vactor</param>
/// <param name="scaleA">scale multiplier for first vector</param>
/// <param name="vectorB">second vactor</param>
/// <param name="scaleB">scale multiplier for second vector</param>
/// <returns>Returns a new DPoint2d that is the vector sum of the specified origin and multipled vectors</returns>
public static DPoint2d Add ( DPoint2d origin, DVector2d vectorA, double scaleA, DVector2d vectorB, double scaleB ) 
    {
    DPoint2d result;
        result.x = vectorA.x * scaleA + origin.x + vectorB.x * scaleB;
        result.y = vectorA.y * scaleA + origin.y + vectorB.y * scaleB;
    return result;
    }                                        

/// <summary>
///  Returns the sum of a given origin DPoint2d and a scaled copy of a given DVector2d.
/// </summary>
/// <param name="origin">origin point</param>
/// <param name="vector">first vactor</param>
/// <param name="scale">scale multiplier</param>
/// <returns>Returns a new point created by a scaled DVector2d at the specified DPoint2d.</returns>
public static DPoint2d Add ( DPoint2d origin, DVector2d vector, double scale ) 
    {
    DPoint2d result;
        result.x = vector.x * scale + origin.x;
        result.y = vector.y * scale + origin.y;
    return result;
    }                                        

/// <summary>
/// Returns the sum of a given origin DPoint2d and a copy of a given DVector2d.
/// </summary>
/// <param name="origin">origin point</param>
/// <param name="vector">first vactor</param>
/// <returns>Returns a new point created by a DVector2d at the specified DPoint2d.</returns>
public static DPoint2d Add ( DPoint2d origin, DVector2d vector ) 
    {
    DPoint2d result;
        result.x = vector.x + origin.x;
        result.y = vector.y + origin.y;
    return result;
    }                                        

/// <summary>
///  Add a series of DPoint2d.
/// </summary>
/// <param name="values">DPoint2d values</param>
/// <param name="indexValue0">index of first point</param>
/// <param name="weights">DPoint2d weights</param>
/// <param name="indexWeight0">index of first weight</param>
/// <param name="n">number to absorb</param>
/// <returns>Returns sum of the points with given weights</returns>
public static DPoint2d Add ( IList<DPoint2d> values, int indexValue0, IList<double> weights, int indexWeight0, int n ) 
    {
    DPoint2d sum = Zero;
    for (int i = indexWeight0; n > 0; i++, n--)
       {
       DPoint2d product = values[indexValue0 - indexWeight0 + i] * weights[i];
       sum = sum + product;
       }
    return sum;
    }                                        

/// <summary>
///  Add a series of DPoint2d (enumerable version)
/// </summary>
/// <param name="values">DPoint2d values</param>
/// <param name="weights">DPoint2d weights</param>
/// <returns>Returns sum of the points with given weights</returns>
public static DPoint2d Add ( IEnumerable<DPoint2d> values, IEnumerable<double> weights ) 
    {
    DPoint2d sum;
    IEnumerator<DPoint2d> pointIter = values.GetEnumerator ();
    IEnumerator<double> weightIter = weights.GetEnumerator ();
    sum = Zero;
    if (pointIter.MoveNext ())
        {
        while (weightIter.MoveNext ())
            {
            DPoint2d product = Multiply (pointIter.Current, weightIter.Current);
            sum = sum + product;
            if (!pointIter.MoveNext ())
                break;
            }
        }
    return sum;
    }                                        
/// <summary>
///  Returns the sum of a three scaled DPoint2d.
/// </summary>
/// <param name="termA">first term</param>
/// <param name="scaleA">scale multiplier for first DPoint2d</param>
/// <param name="termB">second term</param>
/// <param name="scaleB">scale multiplier for second term</param>
/// <param name="termC">third term</param>
/// <param name="scaleC">scale multiplier for third term</param>
/// <returns>Returns a new DPoint2d that is the vector sum of the specified DPoint2d structures.</returns>
public static DPoint2d Add ( DPoint2d termA, double scaleA, DPoint2d termB, double scaleB, DPoint2d termC, double scaleC ) 
    {
    DPoint2d result;
        result.x = termA.x * scaleA + termB.x * scaleB + termC.x * scaleC;
        result.y = termA.y * scaleA + termB.y * scaleB + termC.y * scaleC;
    return result;
    }                                        
/// <summary>
///  Returns the sum of the two given DPoint2d, scaling each.
/// </summary>
/// <param name="termA">first term</param>
/// <param name="scaleA">scale multiplier for first DPoint2d</param>
/// <param name="termB">second term</param>
/// <param name="scaleB">scale multiplier for second term</param>
/// <returns>Returns a new DPoint2d that is the vector sum of the specified DPoint2d structures.</returns>
public static DPoint2d Add( DPoint2d termA, double scaleA, DPoint2d termB, double scaleB) 
    {
    DPoint2d result;
        result.x = termA.x * scaleA + termB.x * scaleB;
        result.y = termA.y * scaleA + termB.y * scaleB;
    return result;
    }                                        

/// <summary>
///  Returns the sum of the given base DPoint2d and the given three scaled DPoint2d.
/// </summary>
/// <param name="origin">base</param>
/// <param name="termA">first term</param>
/// <param name="scaleA">scale multiplier for first DPoint2d</param>
/// <param name="termB">second term</param>
/// <param name="scaleB">scale multiplier for second term</param>
/// <param name="termC">third term</param>
/// <param name="scaleC">scale multiplier for third term</param>
/// <returns>Returns a new DPoint2d that is the vector sum of the specified DPoint2d structures.</returns>
public static DPoint2d Add ( DPoint2d origin, DPoint2d termA, double scaleA, DPoint2d termB, double scaleB, DPoint2d termC, double scaleC ) 
    {
    DPoint2d result;
        result.x = termA.x * scaleA + origin.x + termB.x * scaleB + termC.x * scaleC;
        result.y = termA.y * scaleA + origin.y + termB.y * scaleB + termC.y * scaleC;
    return result;
    }                                        
/// <summary>
///  Returns the sum of the given base DPoint2d and the two given scaled DPoint2d.
/// </summary>
/// <param name="origin">base</param>
/// <param name="termA">first term</param>
/// <param name="scaleA">scale multiplier for first DPoint2d</param>
/// <param name="termB">second term</param>
/// <param name="scaleB">scale multiplier for second term</param>
/// <returns>Returns a new DPoint2d that is the vector sum of the specified DPoint2d structures.</returns>
public static DPoint2d Add ( DPoint2d origin, DPoint2d termA, double scaleA, DPoint2d termB, double scaleB ) 
    {
    DPoint2d result;
        result.x = termA.x * scaleA + origin.x + termB.x * scaleB;
        result.y = termA.y * scaleA + origin.y + termB.y * scaleB;
    return result;
    }                                        
/// <summary>
///  Returns the sum of the given base DPoint2d and a single given scaled DPoint2d.
/// </summary>
/// <param name="origin"> base</param>
/// <param name="termA"> first term</param>
/// <param name="scaleA">scale multiplier for first DPoint2d</param>
/// <returns>Returns a new DPoint2d that is the vector sum of the specified DPoint2d structures.</returns>
public static DPoint2d Add ( DPoint2d origin, DPoint2d termA, double scaleA ) 
    {
    DPoint2d result;
        result.x = termA.x * scaleA + origin.x;
        result.y = termA.y * scaleA + origin.y;
    return result;
    }                                        

/// <summary>
///  Returns the sum of two DPoint2d structures.
/// </summary>
/// <param name="left"> left operand</param>
/// <param name="right"> right operand</param>
/// <returns>Returns a new DPoint2d that is the vector sum of the two specified DPoint2d structures.</returns>
public static DPoint2d Add ( DPoint2d left, DPoint2d right ) 
    {
    DPoint2d result;
    result.x = left.x + right.x;
    result.y = left.y + right.y;
    return result;
    }                                        

/// <summary>
///  Returns the difference of a specified DPoint2d from a specified DVector2d.
/// </summary>
/// <param name="left">point on left to subtract</param>
/// <param name="right">vector on right to subtract</param>
/// <returns>Returns a new DPoint2d that is the difference of the specified DPoint2d from the specified DVector2d.</returns>
    
public static DPoint2d operator - ( DPoint2d left, DVector2d right ) 
    {
    DPoint2d result;
        result.x = left.x - right.x;
        result.y = left.y - right.y;
    return result;
    }                                        
/// <summary>
///  Returns the negation of the specified  DPoint2d structure.
/// </summary>
/// <param name="term"> term</param>
/// <returns>Returns a new DPoint2d that is the negation of the specified DPoint2d structure.</returns>
public static DPoint2d operator - ( DPoint2d term ) 
    {
    DPoint2d result;
        result.x = -term.x;
        result.y = -term.y;
    return result;
    }                                        


/// <summary>
///  Returns a DVector2d structure that is the the difference of two DPoint2d structures.
/// </summary>
/// <param name="left"> left operand</param>
/// <param name="right"> right operand</param>
/// <returns>Returns a new DVector2d that is the difference of the two specified DPoint2d structures.</returns>
    
public static DVector2d operator - ( DPoint2d left, DPoint2d right ) 
    {
    DVector2d result = new DVector2d (left.x - right.x, left.y - right.y);
    return result;
    }                                        

/// <summary>
///  Returns a DVector2d structure that is the the difference of two DPoint2d structures.
/// </summary>
/// <param name="left"> left operand</param>
/// <param name="right"> right operand</param>
/// <returns>Returns a new DVector2d that is the difference of the two specified DPoint2d structures.</returns>
    
public static DVector2d Subtract ( DPoint2d left, DPoint2d right ) 
    {
    DVector2d result = new DVector2d (left.x - right.x, left.y - right.y);
    return result;
    }                                        
/// <summary>
///  Returns the negation of the specified DPoint2d structure.
/// </summary>
/// <param name="term"> term</param>
/// <returns>Returns a new DPoint2d that is the negation of the specified DPoint2d structure.</returns>
public static DPoint2d Negate ( DPoint2d term ) 
    {
    DPoint2d result;
        result.x = -term.x;
        result.y = -term.y;
    return result;
    }                                        

/// <summary>
///  Returns an interpolation from on point to another, with separat x and y fractions applied.
/// </summary>
/// <param name="pointA">Start point</param>
/// <param name="fractionX">fraction for x coordinate</param>
/// <param name="fractionY">fraction for y coordinate</param>
/// <param name="pointB">End point</param>
/// <returns>Returns an interpolated DPoint2d </returns>
public static DPoint2d Interpolate ( DPoint2d pointA, double fractionX, double fractionY, DPoint2d pointB ) 
    {
    DPoint2d result;
    double ax, ay;
    ax = pointA.x;
    ay = pointA.y;
    result.x = (pointB.x - ax) * fractionX + ax;
    result.y = (pointB.y - ay) * fractionY + ay;
    return result;
    }                                        

/// <summary>
///  Returns an interpolation from on point to another.
/// </summary>
/// <param name="left"> left operand</param>
/// <param name="fraction">fractional parameter.  fraction = 0 returns left.  fraction = 1 returns right. </param>
/// <param name="right"> right operand</param>
/// <returns>Returns an interpolated DPoint2d </returns>
public static DPoint2d Interpolate ( DPoint2d left, double fraction, DPoint2d right ) 
    {
    DPoint2d result;
    double ax, ay;
    ax = left.x;
    ay = left.y;
    result.x = (right.x - ax) * fraction + ax;
    result.y = (right.y - ay) * fraction + ay;
    return result;
    }                                        
/// <summary>
///  Returns a value that specifies whether this DPoint2d is equivalent to a specified DPoint2d within named tolerance.
/// </summary>
/// <param name="right"> right operand</param>
/// <param name="tolerance"> comparison tolerance.</param>
/// <returns>Returns true if the DPoint2d structure is equal to a specified DPoint2d structure,  within tolerance.</returns>
[return: MarshalAs (UnmanagedType.U1)]
public bool IsWithinTolerance ( DPoint2d right, double tolerance) 
    {
    return Math.Abs (x - right.x) < tolerance && Math.Abs (y - right.y) < tolerance ? true : false;
    }                                        
/// <summary>
///  Returns a value that specifies whether two DPoint2d structures are equivalent.
/// </summary>
/// <param name="left"> left operand</param>
/// <param name="right"> right operand</param>
/// <returns>Returns true if the DPoint2d structure is equal to a specified DPoint2d structure.</returns>
[return: MarshalAs (UnmanagedType.U1)]
public static bool operator  == ( DPoint2d left, DPoint2d right ) 
    {
    return DPoint2d.Equals (left, right);
    }                                        
/// <summary>
///  Returns a value that specifies whether two DPoint2d structures are different.
/// </summary>
/// <param name="left"> left operand</param>
/// <param name="right"> right operand</param>
/// <returns>Returns true if the DPoint2d structure is different from a specified DPoint2d.</returns>
[return: MarshalAs (UnmanagedType.U1)]
public static bool operator  != ( DPoint2d left, DPoint2d right ) 
    {
    return !DPoint2d.Equals (left, right);
    }                                        

/// <summary>
///  Returns a value that specifies whether two DPoint2d structures are equivalent.
/// </summary>
/// <param name="left"> left operand</param>
/// <param name="right"> right operand</param>
/// <returns>Returns true if the DPoint2d structure is equal to a specified DPoint2d structure.</returns>
[return: MarshalAs (UnmanagedType.U1)]
public static bool  Equals ( DPoint2d left, DPoint2d right ) 
    {
    return left.x == right.x && left.y == right.y ? true: false;
    }                                        
/// <summary>
///  Returns a value that specifies whether this DPoint2d is equivalent to a specified DPoint2d.
/// </summary>
/// <param name="other"> right operand</param>
/// <returns>Returns true if the DPoint2d structure is equal to a specified DPoint2d structure.</returns>
[return: MarshalAs (UnmanagedType.U1)]
public bool Equals ( DPoint2d other) 
    {
    return Equals (this, other);
    }                                        
/// <summary>   
///  Returns the largest absolute value from the x,y,z parts.
/// </summary>
/// <param name="index">Index of largest absolute value</param>
/// <returns>Returns the largest absolute value from the x,y,z parts.</returns>
	
public double MaxAbs (out int index) 
    {
    double value;
    index = 0;
    value = Math.Abs (x);
    if (Math.Abs (y) > value)
        {
        value = Math.Abs (y);
        index = 1;
        }
    return value;
    }                                        
/// <summary>   
///  Returns the largest absolute value from the x,y parts.
/// </summary>
/// <returns>Returns the largest absolute value from the x,y parts.</returns>
public double MaxAbs ()
    {
    double max = 0.0;
    double value;
    value = Math.Abs (x);
    if (value > 0.0)
        max = value;

    value = Math.Abs (y);
    if (value > max)
         max = value;
    return max;
    }                                        


/// <summary>   
///  Return the largest absolute value of the difference between `this` vector and the right operand
/// </summary>
/// <param name="right">second operand</param>
/// <returns>Returns the largest absolute value from the difference</returns>
public double MaxAbsDiff( DPoint2d right)
    {
    double max = 0.0;
    double value;
    value = Math.Abs (x - right.x);
    if (value > 0.0)
        max = value;

    value = Math.Abs (y - right.y);
    if (value > max)
         max = value;
    return max;
    }                                        

/// <summary>
/// The x part (same as XX) 
/// </summary>
public double X
{
    get { return x; }
    set { x = value; }
}

/// <summary>
/// The y part (same as YY) 
/// </summary>
public double Y
{
    get { return y; }
    set { y = value; }
}

/// <summary>
/// The xx part (same as X) 
/// </summary>
public double XX
{
    get { return x; }
    set { x = value; }
}

/// <summary>
/// The yy part (same as Y) 
/// </summary>
public double YY
{
    get { return y; }
    set { y = value; }
}

/// <summary>
/// Outputs all components.
/// </summary>
/// <param name="outX">x component</param>
/// <param name="outY">y component</param>
public void Get (out double outX, out double outY)
{
    outX = x;
    outY = y;
}

/// <summary>
/// Sets the values of all fields.
/// </summary>
/// <param name="inX">x component</param>
/// <param name="inY">y component</param>
public void Set (double inX, double inY)
{
    x = inX;
    y = inY;
}

/// <summary>
///  Magnitude of the instance.
/// </summary>
public double Magnitude
    { get 
        {
        double xx = x;
        double yy = y;
        return Math.Sqrt (xx * xx + yy * yy);
        }
    }                                        
 
/// <summary>
///  Magnitude, using only x and y. 
/// </summary>
public double MagnitudeXY
    { get 
        {
        double xx = x;
        double yy = y;
        return Math.Sqrt (xx * xx + yy * yy);
        }
    }                                        
/// <summary>
///  Magnitude squared of the instance.
/// </summary>
public double MagnitudeSquared
    { get 
        {
        double xx = x;
        double yy = y;
        return xx * xx + yy * yy;
        }
    }                                        
/// <summary>
///  Magnitude squared, using only x and y. 
/// </summary>
public double MagnitudeSquaredXY
    { get 
        {
        double xx = x;
        double yy = y;
        return xx * xx + yy * yy;
        }
    }                                        

/// <summary>
/// Constructor from a DVector3d.   The z part is ignored.
/// </summary>
/// <param name="source">source vector.</param>
public DPoint2d (DVector3d source)
{
x = source.x;
y = source.y;
}
/// <summary>
/// Constructor from actual coordinates.
/// </summary>
/// <param name="source">source vector</param>
public DPoint2d (DVector2d source)
{
x = source.x;
y = source.y;
}
/// <summary>
/// Constructor that copies x and y from a DPoint3d.   The z part is ignored.
/// </summary>
/// <param name="source">source point</param>
public DPoint2d (DPoint3d source)
{
x = source.x;
y = source.y;
}
/// <summary>
/// Constructor from immediate coordinates.
/// </summary>
/// <param name="ax">x part</param>
/// <param name="ay">y part</param>
public DPoint2d (double ax, double ay)
{
    x = ax;
    y = ay;
}

 /// <summary>
/// Return String representation
/// </summary>
public override string  ToString ()
    {
    return string.Format ("<DPoint2d xy=\"{0},{1}\"/>", x.ToString (), y.ToString ());
    }                                        

/// <summary>
/// Set a single component identified by cylic index (0,1,2 = x,y,z).
/// </summary>
/// <param name="index">index</param>
/// <param name="a">new value</param>
public void SetComponent (int index, double a)
    {
    
          switch (Geometry.Cyclic2dAxis (index))
            { 
            case 0:
            x = a;
            break;
            default:
            y = a;
            break;
            }
    }                                        

/// <summary>
/// Get a component by index.   Out of range index is interpretted cylclically.
/// </summary>
/// <param name="index">Component index.  x,y are 0,1</param>
    
public double GetComponent (int index)
    {
    return Geometry.Cyclic2dAxis (index) == 0 ? x : y;
    }                                        

/// <summary>
/// Return a (newly constructed) DPoint2d from immedate xyz (ignores weight part of source)
/// </summary>
/// <param name="source">source coordinates</param>
public static DPoint2d  FromRealPart (DPoint4d source)
    {
    DPoint2d result;
    result.x = source.x;
    result.y = source.y;
    return result;
    }                                        

/// <summary>
/// Inplace scaling
/// </summary>
/// <param name="scale">scale factor</param>
public void ScaleInPlace (double scale)
    {
    x *= scale;
    y *= scale;
    }                                        

/// <summary>
/// Distance to a target DPoint2d
/// </summary>
/// <param name="target">target</param>
/// <returns>Returns the distance</returns>
public double Distance (DPoint2d target)
    {
    double dx = target.x - x;
    double dy = target.y - y;
    return Math.Sqrt (dx * dx + dy * dy);
    }                                        

/// <summary>
/// Squared distance to a target DPoint2d
/// </summary>
/// <param name="target">target</param>
/// <returns>Returns the distance</returns>
public double DistanceSquared (DPoint2d target)
    {
    double dx = target.x - x;
    double dy = target.y - y;
    return dx * dx + dy * dy;
    }                                        

/// <summary>
/// Distance to a DPoint2d target point, using only xy parts
/// </summary>
/// <param name="target">target</param>
public double DistanceXY (DPoint2d target)
    {
    double dx = target.x - x;
    double dy = target.y - y;
    return Math.Sqrt (dx * dx + dy * dy);
    }                                        



/// <summary>
/// Create an instance using polar coordinates:  (r, radians)
/// </summary>
/// <param name="radius">Radius</param>
/// <param name="theta">Angle</param>
/// <returns>Returns a DPoint2d with coordinates r * cos (theta), r * sin (theta)</returns>
public static DPoint2d Polar (double radius, Angle theta)
    {
    DPoint2d result;
    double sinTheta = theta.Sin * radius;
    result.x = theta.Cos * radius;
    result.y = sinTheta;
    return result;
    }                                        


/// <summary>
/// Return dot products of vectors from the instance to target points.
/// </summary>
/// <param name="target1">Target point for first vector</param>
/// <param name="target2">Target point for second vector</param>
/// <returns>Returns the sum of the products of the instance-target1 x and y components with       the instnace-target2 x and y components.</returns>
public double DotProductToPoints(DPoint2d target1, DPoint2d target2)
    {
    double ax = x;
    double ay = y;
    return
            (target1.y - ay) * (target2.y - ay)
        +   (target1.x - ax) * (target2.x - ax);
    }                                        

/// <summary>
/// Returns the (scalar) cross product of the vectors from the instance to two target points.
/// </summary>
/// <param name="target1">Target point for first vector</param>
/// <param name="target2">Target point for second vector</param>
/// <returns>Returns the scalar cross product of the instance-target1 x and y components with       the instnace-target2 x and y components.   Return zero if the points are collinear with the instance.       Return a positive value if the turn to target1 is counterclockwise (left turn) relative to instance to target2.        Return negative if the cross product is clockwise (right turn).</returns>
public double CrossProductToPoints(DPoint2d target1, DPoint2d target2)
    {
    double ax = x;
    double ay = y;
    return
        (target1.x - ax) * (target2.y - ay)
    -   (target2.x - ax) * (target1.y - ay);
    }                                        


/// <summary>
/// Form vectors from the origin parameter to the instance point and the two boundary vectors.
///    Also form a vector from that origin to the instance point, and project it into the plane of the 
///    other two vectors.
///    Test if the test vector is within the smaller angle between the other two vectors.
/// </summary>
/// <param name="origin">Origin for vectors</param>
/// <param name="target1">Target point for first vector.</param>
/// <param name="target2">Target point for second vector.</param>
/// <returns>Return true if the vector from origin to the instance point lies within the smaller angle between the vectors to target1 and target2.</returns>
[return: MarshalAs (UnmanagedType.U1)]
public bool IsPointInSmallerSector (DPoint2d origin, DPoint2d target1, DPoint2d target2)
    {
      DVector2d targetVector1;
      DVector2d targetVector2, testVector;
      targetVector1 = target1 - origin;
      targetVector2 = target2 - origin;
      testVector = this - origin;
      return testVector.IsVectorInSmallerSector (targetVector1, targetVector2);
    }                                        

/// <summary>
/// Form vectors from the origin parameter to the instance point and the two boundary vectors.
///    Also form a vector from that origin to the instance point.
///    Project all three vectors into the plane perpendicular to the up vector.
///    Test if the vector to the instance is within a CCW sweep from the first vector to the second,
///          with the up vector pointing to the eye.
/// </summary>
/// <param name="origin">Origin point</param>
/// <param name="target0">Target point for first vector</param>
/// <param name="target1">Target point for second vector</param>
/// <returns>Return true if the point is in the CCW sweep.</returns>
[return: MarshalAs (UnmanagedType.U1)]
public bool IsPointInCCWSector (DPoint2d origin, DPoint2d target0, DPoint2d target1)
    {
      DVector2d targetVector0;
      DVector2d targetVector1, testVector;
      targetVector0 = target0 - origin;
      targetVector1 = target1 - origin;
      testVector = this - origin;
      return testVector.IsVectorInCCWSector (targetVector0, targetVector1);
    }                                        
}
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;

namespace Bentley.GeometryNET

{
 /// <summary>
 /// 3D coordinates for a point or vector.
 /// </summary>
[Serializable] public partial struct DPoint3d
{
internal double x;
internal double y;
internal double z;

/// <summary>
/// Point with all components zero.
/// </summary>
public static readonly DPoint3d Zero;
/// <summary>
/// Unit point along the x axis.
/// </summary>
public static readonly DPoint3d UnitX;
/// <summary>
/// Unit point along the y axis.
/// </summary>
public static readonly DPoint3d UnitY;
/// <summary>
/// Unit point along the z axis.
/// </summary>
public static readonly DPoint3d UnitZ;

/// <summary>
/// Multiply DPoint3d by scalar.
 /// </summary>
public static DPoint3d operator *([Description("factor")]double factor,[Description(" right operand")]DPoint3d right)
{
DPoint3d result = new DPoint3d (right.x * factor, right.y * factor, right.z * factor);
return result;

}

/// <summary>
/// Unary negate on a DPoint3d
 /// </summary>
public static DPoint3d operator -([Description("term")]DPoint3d term)
{
DPoint3d result = new DPoint3d (-term.x, -term.y, -term.z);
return result;
}

public static implicit operator DPoint3d(DPoint2d source)
    {
         // Widening from 2D sets z to 0.0, so going back to 2D and then to 3D again loses any z.
         DPoint3d result = new DPoint3d (source.x, source.y, 0.0);
         return result;
    }

  public static implicit operator DPoint3d(DVector2d source)
    {
         DPoint3d result = new DPoint3d (source.x, source.y, 0.0);
         return result;
    }
  
  /// <summary>
  /// A DVector3d converts implicitly, so vector overloads of methods may resolve to this point form
  /// without a cast.
  /// </summary>
  public static implicit operator DPoint3d(DVector3d source)
    {
         DPoint3d result = new DPoint3d (source.x, source.y, source.z);
         return result;
    }
  
  /// <summary>
    /// Add two DPoint3d
     /// </summary>
    public static DPoint3d operator +([Description(" left operand")]DPoint3d left, [Description(" right operand")]DPoint3d right)
    {
    DPoint3d result = new DPoint3d (left.x + right.x, left.y + right.y, left.z + right.z);
    return result;
    }
    

   /// <summary>
    /// Subtract two DPoint3d
     /// </summary>
    public static DVector3d operator -([Description(" left operand")] DPoint3d left, [Description(" right operand")] DPoint3d right)
    {
        // The difference of two points is returned as a displacement vector, not a point.
        DVector3d result = new DVector3d(left.x - right.x, left.y - right.y, left.z - right.z);
        return result;
    }
 
 /// <summary>
    /// Add a DVector3d to a DPoint3d, return a DPoint3d.
     /// </summary>
    public static DPoint3d operator +(DPoint3d left, DVector3d right)
    {
    // Point plus vector stays a point, while point minus point further up gives a DVector3d.
    DPoint3d result = new DPoint3d (right.x + left.x, right.y + left.y, right.z + left.z);
    return result;
    }
    
   /// <summary>
    /// Subtract a DVector3d from a DPoint3d, return a DPoint3d.
     /// </summary>
    public static DPoint3d operator -(DPoint3d left, DVector3d right)
    {
        DPoint3d result = new DPoint3d(left.x - right.x, left.y - right.y, left.z - right.z);
        return result;
    }
 
public static DPoint3d FromXYZ(double x, double y, double z)
        {
            DPoint3d result = new DPoint3d (x, y, z);
        return result;
        }

public static DPoint3d FromXY(double x, double y)
        {
            DPoint3d result = new DPoint3d (x, y, 0.0);
        return result;
        }
 
    /// <summary>
    /// Test for equality.
     /// </summary>
    [return:MarshalAs(UnmanagedType.U1)]
    public bool EqualsXY(DPoint3d other)
    {
    // Exact comparison of x and y only; z is ignored, so (1,2,5) and (1,2,9) count as equal here.
    return x == other.x && y == other.y;
    }

    
  public override int GetHashCode()
        {
            // Consistent with Equals, since equal components give equal hashes. XOR is symmetric,
            // so points that differ only by swapping components, such as (1,2,3) and (3,2,1),
            // share a hash.
            return x.GetHashCode () ^ (y.GetHashCode () ^ z.GetHashCode ());
        }
 /// <summary>
    /// Multiply DPoint3d by scalar.
     /// </summary>
    public static DPoint3d operator *([Description(" left operand")]DPoint3d left, [Description("factor")]double factor)
    {
    DPoint3d result = new DPoint3d (left.x * factor, left.y * factor, left.z * factor);
    return result;
    

    }
     /// <summary>
    /// Multiply DPoint3d by scalar.
     /// </summary>
    public static DPoint3d Multiply([Description("factor")]double factor,[Description(" right operand")]DPoint3d right)
    {
        return right * factor;
    }

    /// <summary>
    /// Multiply DPoint3d by scalar.
     /// </summary>
    public static DPoint3d Multiply([Description(" left operand")]DPoint3d left, [Description("factor")]double factor)
    {
        return left * factor;

    }

    public static DPoint3d Add(DPoint3d origin, DVector3d vectorA, double scaleA, DVector3d vectorB, double scaleB, DVector3d vectorC, double scaleC)
    {
        // The result is origin + scaleA*vectorA + scaleB*vectorB + scaleC*vectorC, evaluated per
        // axis.
        DPoint3d result = new DPoint3d(vectorA.x * scaleA + vectorB.x * scaleB + vectorC.x * scaleC + origin.x,
          vectorA.y * scaleA + vectorB.y * scaleB + vectorC.y * scaleC + origin.y,
          vectorA.z * scaleA + vectorB.z * scaleB + vectorC.z * scaleC + origin.z
          );
       return result;
    }
 
    public static DPoint3d Add (DPoint3d origin, DVector3d vectorA, double scaleA, DVector3d vectorB, double scaleB)
    {
        DPoint3d result = new DPoint3d(vectorA.x * scaleA + vectorB.x * scaleB + origin.x,
          vectorA.y * scaleA + vectorB.y * scaleB + origin.y,
          vectorA.z * scaleA + vectorB.z * scaleB + origin.z
          );
       return result;
    }
 
    public static DPoint3d Add (DPoint3d origin, DVector3d vector, double scale)
    {
        DPoint3d result = new DPoint3d(vector.x * scale + origin.x,
          vector.y * scale + origin.y,
          vector.z * scale + origin.z
          );
       return result;
    }
 
    public static DPoint3d Add (DPoint3d origin, DVector3d vector)
    {
        DPoint3d result = new DPoint3d(vector.x + origin.x,
          vector.y + origin.y,
          vector.z + origin.z
          );
       return result;
    }
 
 /// <summary>
 /// Return a weighted sum of DPoint3d's.
/// </summary>
  public static DPoint3d Add([Description("DPoint3d values")]IList<DPoint3d> values, [Description("indexValue0")]int indexValue0, [Description("DPoint3d weights")]IList<double>weights, [Description("indexWeight0")]int indexWeight0, [Description("n")]int n)
  {
    DPoint3d result = DPoint3d.Zero;
    // For n of zero or less the loop body never runs and the result stays Zero; the do/while below
    // would otherwise run once even for n = 0.
    if (n > 0)
      {
      int iWeight0 = indexWeight0;
      // di is the fixed offset from a weight index to its value index, so one counter walks both
      // lists; e.g. indexValue0 = 5, indexWeight0 = 2 gives di = 3 and weight[2] pairs with
      // value[5].
      int di = indexValue0 - indexWeight0;
      int aN = n;
      // Runs exactly n times; each index must be valid in its list, or the list indexer throws
      // partway through.
      do
            {
            // Each step reads values[indexValue0 + k] and weights[indexWeight0 + k] for k = 0 ..
            // n-1.
            DPoint3d xyzA = values[di + iWeight0] * weights[iWeight0];
            result += xyzA;
            iWeight0++;
            }
            while (--aN > 0);
      }
   return result;
  }

/// <summary>
 /// Return a weighted sum of DPoint3d's.
/// </summary>
  public static DPoint3d Add([Description("DPoint3d values")]IEnumerable<DPoint3d> values, [Description("DPoint3d weights")]IEnumerable<double> weights)
  {
  // Neither enumerator is disposed here.
  IEnumerator<DPoint3d> valueEnumerator = values.GetEnumerator();
      IEnumerator<double> weightEnumerator = weights.GetEnumerator();
      DPoint3d result = DPoint3d.Zero;

      // The value enumerator is advanced first so an empty values sequence returns Zero without
      // reading any weight.
      if (valueEnumerator.MoveNext())
        { // We have (at least) one value to process.
          // Stops at the shorter of the two sequences: extra weights are never paired, and extra
          // values are dropped when the weights run out.
          while (weightEnumerator.MoveNext())
            {
              DPoint3d term = DPoint3d.Multiply(valueEnumerator.Current, weightEnumerator.Current);
              result += term;
              // The next value is fetched only after its weight was consumed, so values and
              // weights stay paired in order.
              if (!valueEnumerator.MoveNext())
                break;
            }
        }
      return result;
  
  }
  /// <summary>
  /// Return weighted sum of three DPoint3d values
  /// </summary>
  public static DPoint3d Add([Description(" first term")]DPoint3d termA, [Description("scaleA")]double scaleA, [Description(" second term")]DPoint3d termB, [Description("scaleB")]double scaleB, [Description(" third term")]DPoint3d termC, [Description("scaleC")]double scaleC)
  {
    // No origin term here: with weights that sum to 1 the result is an affine combination, for
    // example a barycentric point.
    DPoint3d result = new DPoint3d(termA.x * scaleA + termB.x * scaleB + termC.x * scaleC,
        termA.y * scaleA + termB.y * scaleB + termC.y * scaleC,
        termA.z * scaleA + termB.z * scaleB + termC.z * scaleC);
    return result;
  }
 /// <summary>
  /// Return weighted sum of two DPoint3d values
  /// </summary>
  public static DPoint3d Add([Description(" first term")]DPoint3d termA, [Description("scaleA")]double scaleA, [Description(" second term")]DPoint3d termB, [Description("scaleB")]double scaleB)
  {
    DPoint3d result = new DPoint3d(termA.x * scaleA + termB.x * scaleB,
        termA.y * scaleA + termB.y * scaleB,
        termA.z * scaleA + termB.z * scaleB);
    return result;
  }
 
 /// <summary>
  /// Return base DPoint3d origin plus scaled value of three DPoint3d values.
  /// </summary>
  public static DPoint3d Add([Description(" base")]DPoint3d origin, [Description(" first term")]DPoint3d termA, [Description("scaleA")]double scaleA, [Description(" second term")]DPoint3d termB, [Description("scaleB")]double scaleB, [Description(" third term")]DPoint3d termC, [Description("scaleC")]double scaleC)
  {
    DPoint3d result = new DPoint3d(termA.x * scaleA + termB.x * scaleB + termC.x * scaleC + origin.x,
        termA.y * scaleA + termB.y * scaleB + termC.y * scaleC + origin.y,
        termA.z * scaleA + termB.z * scaleB + termC.z * scaleC+ origin.z);
    return result;
  }
 
/// <summary>
  /// Return base DPoint3d origin plus scaled value of two DPoint3d values.
  /// </summary>
  public static DPoint3d Add([Description(" base")]DPoint3d origin, [Description(" first term")]DPoint3d termA, [Description("scaleA")]double scaleA, [Description(" second term")]DPoint3d termB, [Description("scaleB")]double scaleB)
  {
   DPoint3d result = new DPoint3d(termA.x * scaleA + termB.x * scaleB + origin.x,
        termA.y * scaleA + termB.y * scaleB + origin.y,
        termA.z * scaleA + termB.z * scaleB+ origin.z);
    return result;
  }
 
/// <summary>
  /// Return base DPoint3d origin plus scaled value of one DPoint3d values.
  /// </summary>
  public static DPoint3d Add([Description(" base")]DPoint3d origin, [Description(" first term")]DPoint3d termA, [Description("scaleA")]double scaleA)
  {
   DPoint3d result = new DPoint3d(termA.x * scaleA + origin.x,
        termA.y * scaleA + origin.y,
        termA.z * scaleA + origin.z);
    return result;
  }
 
  /// <summary>
    /// Add two DPoint3d
     /// </summary>
    public static DPoint3d Add([Description(" left operand")]DPoint3d left, [Description(" right operand")]DPoint3d right)
    {
    return left + right;
    }
    
    
    
  /// <summary>
    /// Subtract two DPoint3d
     /// </summary>
    public static DVector3d Subtract([Description(" left operand")] DPoint3d left, [Description(" right operand")] DPoint3d right)
    {
        return left - right;
    }
    

 /// <summary>
 /// Unary negate on a DPoint3d
 /// </summary>
public static DPoint3d Negate([Description("term")]DPoint3d term)
{
DPoint3d result = new DPoint3d (- term.x, - term.y, - term.z);
return result;
}
 /// <summary>
    /// Interpolate between two DPoint3d based on parameter independently applied in x, y, and z.
     /// </summary>
    public static DPoint3d Interpolate([Description("Start point")]DPoint3d pointA, [Description("fraction for x coordinate")]double fractionX, [Description("fraction for y coordinate")]double fractionY, [Description("fraction for z coordinate")]double fractionZ, [Description("End point")]DPoint3d pointB)
    { 
    // Each axis uses its own fraction; a fraction of 0 keeps pointA's part and 1 gives pointB's,
    // while values outside 0..1 extrapolate.
    DPoint3d result = new DPoint3d ((pointB.x - pointA.x) * fractionX + pointA.x, (pointB.y - pointA.y) * fractionY + pointA.y, (pointB.z - pointA.z) * fractionZ + pointA.z);
    return result;
    }
  /// <summary>
    /// Interpolate between two DPoint3d based on single parameter 0.0 &lt;= fraction &lt;= 1.0
     /// </summary>
    public static DPoint3d Interpolate([Description(" left operand")]DPoint3d left,[Description("fraction")]double fraction, [Description(" right operand")]DPoint3d right)
    { 
   // The result is left + fraction * (right - left); for left x = 2, right x = 6 and fraction 0.25
   // it gives x = 3. Fractions outside 0..1 extrapolate rather than clamp.
   DPoint3d result = new DPoint3d ((right.x - left.x) * fraction + left.x, (right.y - left.y) * fraction + left.y, (right.z - left.z) * fraction + left.z);
    return result;
    }
    /// <summary>Compare, using by absolute differences.</summary>
  [return:MarshalAs(UnmanagedType.U1)]
  public bool IsWithinTolerance([Description(" right operand")]DPoint3d right, [Description("tolerance")]double tolerance)
    {
   // Strict less-than on each axis, so a tolerance of zero never returns true, even for identical
   // points; IsWithinToleranceXY uses less-or-equal instead.
   if  (Math.Abs(x - right.x) < tolerance
    && Math.Abs(y - right.y) < tolerance
    && Math.Abs (z - right.z) < tolerance
    )
        return true;
        else
        return false;
           
    }

    
     /// <summary>
     /// Compare DPoint3d for equality
     /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool operator == (DPoint3d left, DPoint3d right) {
        return DPoint3d.Equals(left, right);
    }

     /// <summary>
     /// Test for equality of corresponding components left and right DPoint3d.
     /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool operator != (DPoint3d left, DPoint3d right) {
        return !DPoint3d.Equals(left, right);
    }

 /// <summary>
     /// Test if left and right have equal x,y,z parts.
     /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool Equals(DPoint3d left, DPoint3d right) {
        // Exact floating-point comparison of all three parts. A NaN part makes the points unequal
        // even to themselves, and 0.0 equals -0.0.
        return left.x == right.x
                && left.y == right.y
                && left.z == right.z;
    }

    /// <summary>Compare, using == for corresponding parts.</summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool Equals(DPoint3d other) {
        return DPoint3d.Equals(this, other);
    }
    

/// <summary>
/// Return the largest absolute value from the x,y,z parts.
/// </summary>
#pragma warning disable 1573
    /// <param name="index">[out] Index of largest absolute value</param>
#pragma warning restore 1573
[Description("Return the largest absolute value from the x,y,z parts.")]
public double MaxAbs([Description("Index of largest absolute value")] out int index)
   {
   // Ties keep the earlier index, since only a strictly larger value replaces the current one; for
   // (3,-3,1) index is 0 and the result is 3.
   index = 0;
   double a =  Math.Abs (x);
   if (Math.Abs(y) > a)
        {
        a = Math.Abs (y);
        index = 1;
        }
    if (Math.Abs(z) > a)
        {
        a = Math.Abs (z);
        index = 2;
        }
    return a;
    }

/// <summary>
/// Return the largest absolute value from the x,y,z parts.
/// </summary>
public double MaxAbs ()
   {
   // Starting at 0.0 and using strict greater-than means NaN parts never win, so (NaN, 2, 1) gives
   // 2.
   double result = 0.0;
   double a = Math.Abs (x);
   if (a > 0.0)
        result = a;
   a = Math.Abs (y);
   if (a > result)
        result = a;
   a = Math.Abs (z);
   if (a > result)
        result = a;
    return result;
    }
public double MaxAbsDiff (DPoint3d right)
    {
    // Same scan as MaxAbs applied to the component differences, which gives the largest
    // single-axis gap; for (1,5,2) against (4,4,4) the result is 3.
    double result = 0.0;
    double a = Math.Abs (x - right.x);
    if (a > 0.0)
        result = a;
    a = Math.Abs (y - right.y);
    if (a > result)
        result = a;
    a = Math.Abs (z - right.z);
    if (a > result)
        result = a;
    return result;
    }
    }
 
 /// <summary> defines primary 3D point and vector structures.
/// </summary>
/// <seealso cref="Bentley.GeometryNET.DVector3d " />
#pragma warning disable 1584,1587,1572,1573
/// <seealso cref="Bentley.GeometryNET.DRay3d " />
/// <seealso cref="Bentley.GeometryNET.DSegment3d " />
/// <seealso cref="Bentley.GeometryNET.DConic4d " />
/// <seealso cref="Bentley.GeometryNET.DPoint4d " />
/// <seealso cref="Bentley.GeometryNET.DPlane3d " />
/// <seealso cref="Bentley.GeometryNET.DPlane3dByNormalAndPoints " />
/// <seealso cref="Bentley.GeometryNET.DSegment3dIterative " />
/// <seealso cref="Bentley.GeometryNET.DMatrix3d " />
/// <seealso cref="Bentley.GeometryNET.DVector2d " />
/// <seealso cref="Bentley.GeometryNET.DPoint2d " />
/// <seealso cref="Bentley.GeometryNET.DRange3d " />
/// <seealso cref="Bentley.GeometryNET.YawPitchRollAngles" />
#pragma warning restore 1584,1587,1572,1573
  partial struct DPoint3d
    {   
   /// <summary>
    /// Set the x component.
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
/// Get or set the x component.
/// </summary>
#pragma warning disable 1587
[return:System.ComponentModel.DescriptionAttribute(" x component of point or vector")]
[param:System.ComponentModel.DescriptionAttribute(" x component of point or vector")]
#pragma warning restore 1587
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
    /// Set the y component.
    /// </summary>
#pragma warning disable 1587 
    /// <param name="value">[in] y component of point or vector</param>
#pragma warning restore 1587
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
/// Get or set y component.
/// </summary>
#pragma warning disable 1587
[return:System.ComponentModel.DescriptionAttribute(" x component of point or vector")]
[param:System.ComponentModel.DescriptionAttribute(" x component of point or vector")]
#pragma warning restore 1587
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
/// Get or set z component
/// </summary>
#pragma warning disable 1587
[return:System.ComponentModel.DescriptionAttribute(" x component of point or vector")]
[param:System.ComponentModel.DescriptionAttribute(" x component of point or vector")]
#pragma warning restore 1587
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
    /// Set the z component.
    /// </summary>
#pragma warning disable 1587 
    /// <param name="value">[in] z component of point or vector</param>
#pragma warning restore 1587
public double ZZ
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
/// copy 3 components to caller's variables.
/// </summary>
    /// <param name="outX">[out] x component </param>
    /// <param name="outY">[out] y component </param>
    /// <param name="outZ">[out] z component </param>
public void Get([Description("x component")]out double outX,[Description("y component")] out double outY, [Description("z component")]out double outZ)
        {
        outX = x;
        outY = y;
        outZ = z;
        }
 /// <summary>
/// set the, X,Y,Z components.
/// </summary>
    public void Set([Description("x component")]double inX,[Description("y component")] double inY, [Description("z component")]double inZ)
        {
        x = inX;
        y = inY;
        z = inZ;
        }
 /// <summary> 
 /// Return The magnitude of the instance vector or point treated as a Cartesian point.
 /// </summary>
public double Magnitude
    {
    get
        {
#pragma warning disable 3242
        // For very large parts the squares can overflow to infinity before the square root is
        // taken.
        return Math.Sqrt (x * x + y * y + z * z);
#pragma warning restore 3242
        }
    }
/// <summary> 
 /// Return The magnitude of the xy parts of the instance vector or point treated as a Cartesian point.
 /// </summary>
public double MagnitudeXY
    {
    get
        {
#pragma warning disable 3242
        return Math.Sqrt (x * x + y * y);
#pragma warning restore 3242
        }
    }
/// <summary>
       ///  Return The squared magnitude of the instance vector or point treated as a Cartesian point.
       /// </summary>
public double MagnitudeSquared
    {
    get
        {
        // No square root is taken, which makes this cheaper for comparing lengths; compare it
        // against a squared threshold.
        return x * x + y * y + z * z;
        }
    }
 /// <summary>
       ///  Return The squared magnitude of the xy parts of the instance vector or point treated as a Cartesian point.
       /// </summary>
public double MagnitudeSquaredXY
    {
    get
        {
        return x * x + y * y;
        }
    }  
    /// <summary>
       /// Copy components from a DVector3d.
/// </summary>
       /// <param name="source"> [in] source vector.</param>
    [Description("Copy xyz from DVector3d.")]
    public DPoint3d([Description("source vector.")]DVector3d source)
        {
        x = source.x;
        y = source.y;
        z = source.z;
        }
/// <summary>
       /// Copy xyz from a DVector2d.
/// </summary>
       /// <param name="source"> [in] source vector.</param>
       [Description("Copy xyz from DVector2d.")]
       public DPoint3d([Description("source vector")]DVector2d source)
        {
        x = source.x;
        y = source.y;
        z = 0.0;
        }

/// <summary>
       /// Copy from a DPoint2d.
/// </summary>
       /// <param name="source"> [in] source point.</param>
       [Description("Copy from DPoint2d.")]
       public DPoint3d([Description("source point")]DPoint2d source)
        {
        x = source.x;
        y = source.y;
        z = 0.0;
        }

/// <summary>
       /// Set components from immediate xy values.
/// </summary>
       /// <param name="ax"> [in] x part.</param>
    /// <param name="ay"> [in] y part.</param>
       [Description("Constructor from immediate x,y")]
       public DPoint3d([Description("x part")]double ax, [Description("y part")]double ay)
        {
        x = ax;
        y = ay;
        z = 0.0;
        }
/// <summary> 
/// Set compoenents from immedate xyz.
/// </summary>
    /// <param name="ax"> [in] x part.</param>
    /// <param name="ay"> [in] y part.</param>
    /// <param name="az"> [in] z part.</param>
       [Description("Constructor from immediate xyz")]
       public DPoint3d([Description("x part")]double ax, [Description("y part")]double ay, [Description("z part")]double az)
        {
        x = ax;
        y = ay;
        z = az;
        }

/// <summary>
       /// Return String representation.
       /// </summary>
       [Description("Return String representation")]
       public override string ToString ()
            {
            // The parts use the default ToString, so the decimal separator follows the current
            // culture and a comma there would collide with the list commas.
            return string.Format ( "<DPoint3d xyz=\"{0},{1},{2}\"/>", x.ToString (), y.ToString (), z.ToString ());
            }
    


      /// <summary>
      /// Set a single component identified by cylic index (0,1,2 = x,y,z).
        /// </summary>
      [Description("Set a single component identified by cylic index (0,1,2 = x,y,z).")]
      public void SetComponent([Description("index")]int index, [Description("new value")]double a)   
            {
            // The index is first reduced into 0..2 by Geometry.Cyclic3dAxis, so any other value
            // still writes exactly one of x, y or z.
            index = Geometry.Cyclic3dAxis (index);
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
 /// <param name="index">[in] Component index.  x,y,z are 0, 1, 2</param>
      [Description("Get a component by index.   Out of range index is interpretted cylclically.")]
      public double GetComponent([Description("Component index.  x,y,z are 0, 1, 2")]int index)
         {
            // Reduced the same way as in SetComponent, so reads and writes agree on which part an
            // index names.
            index = Geometry.Cyclic3dAxis (index);
            if (index == 0)
                 return x;
            if (index == 1)
                 return y;
            return z;
        }
     /// <summary>
     /// return a (newly constructed) DPoint3d from immedate xyz (ignores weight part of source)
        /// </summary>
	 /// <param name="source">[in] source coordinates</param>
    [Description("Return a (newly constructed) DPoint3d from immedate xyz (ignores weight part of source)")]
    public static DPoint3d FromRealPart([Description("source coordinates")]DPoint4d source)
      {
            // The weight part of the DPoint4d is dropped and x,y,z are copied unchanged, with no
            // division by the weight.
            DPoint3d result = new DPoint3d(source.x, source.y, source.z);
        return result;
      }

   /// <summary>
      /// Inplace scaling
        /// </summary>
	 /// <param name="scale">[in] scale factor</param>
   [Description("Inplace scaling")]
   public void ScaleInPlace([Description("scale factor")]double scale)
      {
            // Changes this value in place, which only affects a variable; applied to a copy, such
            // as a value read from a property, the change is lost.
            x = x * scale;
            y = y * scale;
            z = z * scale;
        }

   /// <summary>
      /// Test if x,y parts are within a tolerance.
        /// </summary>
   [Description("Test if x,y parts are within a tolerance.")]
   [return:MarshalAs (UnmanagedType.U1)]
   public bool IsWithinToleranceXY([Description("DPoint3d to compare")]DPoint3d target, [Description("per-axis tolerance")]double tolerance)
    {
    // Less-or-equal on each axis, so identical xy parts pass even with a tolerance of zero; z is
    // not compared.
    if   (Math.Abs (x - target.x) <= tolerance
        && Math.Abs (y - target.y) <= tolerance
        )
        return true;
    return false;
    }

  /// <summary>
    /// Return distance to a target DPoint3d
    /// </summary>
    [Description("Distance to a target DPoint3d")]
    public double Distance([Description("target")]DPoint3d target)
       {
		double dx = target.x - x;
        double dy = target.y - y;
        double dz = target.z - z;
        // Sums in z, y, x order; the value is the same as Magnitude of the difference vector.
        return System.Math.Sqrt (dz * dz + dy * dy + dx * dx);
       }
  /// <summary>
     /// Return squared distance to a target DPoint3d
     /// </summary>
	 [Description("Squared distance to a target DPoint3d")]
	 public double DistanceSquared([Description("target")]DPoint3d target)
        {
        double dx = target.x - x;
        double dy = target.y - y;
        double dz = target.z - z;
        return dz * dz + dy * dy + dx * dx;
        }
/// <summary>
    /// Return squared distance to a DPoint3d target point, using only xy parts
     /// </summary>
    [Description("Squared distance to a DPoint3d target point, using only xy parts")]
    public double DistanceSquaredXY([Description("target")]DPoint3d target)
        {
        double dx = target.x - x;
        double dy = target.y - y;
        return dy * dy + dx * dx;
        }
/// <summary>
    /// Return  distance to a DPoint3d target point, using only xy parts
     /// </summary>
    [Description("Distance to a DPoint3d target point, using only xy parts")]
    public double DistanceXY([Description("target")]DPoint3d target)
        {
		double dx = target.x - x;
        double dy = target.y - y;
        return System.Math.Sqrt (dy * dy + dx * dx);
        }
            

/// <summary>
    /// Create a DPoint3d from polar coordinates.
     /// </summary>
    /// <param name="radius">[in] Radius (xy projection)</param>
    /// <param name="theta">[in] Angle in XY plane</param>
     public static DPoint3d Polar([Description("Radius")]double radius, [Description("Angle")]Angle theta)
    {
        // z is left at zero by the two-argument constructor.
        DPoint3d result = new DPoint3d(theta.Cos * radius, theta.Sin * radius);
        return result;
	}
 /// <summary>
    /// Create a DPoint3d from cylindrical coordinates.
     /// </summary>
    /// <param name="radius">[in] Radius (xy projection)</param>
    /// <param name="theta">[in] Angle in XY plane</param>
    /// <param name="alongAxis">[in] coordinate along axis</param>
     public static DPoint3d Cylindrical([Description("Radius")]double radius, [Description("Angle")]Angle theta, [Description("Axial coordinate")]double alongAxis)
    {
        DPoint3d result = new DPoint3d(theta.Cos * radius, theta.Sin * radius, alongAxis);
        return result;
	}
/// <summary>
    /// Create a DPoint3d from spherical coordinates.
     /// </summary>
    /// <param name="radius">[in] Sphere Radius </param>
    /// <param name="latitude">[in] Angle from equator towards north pole on z axis</param>
    /// <param name="longitude">[in] Angle around equator</param>
     public static DPoint3d Spherical([Description("Sphere Radius")]double radius, [Description("Angle around equator")]Angle longitude, [Description("Angle from equator towards north pole on Z axis")]Angle latitude)
    {
        // The cosine of latitude scales the equatorial radius: latitude 0 lies on the xy circle
        // and latitude 90 degrees gives (0,0,radius) whatever the longitude.
        double cosH = latitude.Cos;
        DPoint3d result = new DPoint3d(
                longitude.Cos * cosH * radius,
                longitude.Sin * cosH * radius,
                latitude.Sin * radius);
        return result;
	}

    /// <summary>
     /// Return (3D) dot product of coffset vectors towards two target points.
        /// </summary>
	/// <param name="target1">[in] First target.  </param>
	/// <param name="target2">[in] Second target.  </param>
    [Description("Return dot products of vectors from the instance to target points.")]
    public double DotProductToPoints([Description("Target point for first vector")]DPoint3d target1, [Description("Target point for second vector")]DPoint3d target2)
        {
#pragma warning disable 3242
        // Both vectors start at the instance; the result is positive when the targets lie on the
        // same side within 90 degrees and zero when the vectors are perpendicular.
        return (target1.z - z) * (target2.z - z)
             + (target1.y - y) * (target2.y - y)
             + (target1.x - x) * (target2.x - x);
#pragma warning restore 3242
        }
   /// <summary>
   /// Returns the (scalar) cross product of the xy parts of vectors from the instance to two target points.
        /// </summary>
    /// <param name="target1">[in] target point for first vector </param>
    /// <param name="target2">[in] target point for second vector </param>
     [Description("Returns the (scalar) cross product of the XY parts of vectors from the instance to two target points.")]
     public  double CrossProductToPointsXY([Description("Target point for first vector")]DPoint3d target1, [Description("Target point for second vector")]DPoint3d target2)
        {
#pragma warning disable 3242
        // This is the z of (target1 - this) x (target2 - this); it is positive when target2 lies
        // counterclockwise of target1 as seen from +z. Swapping the targets flips the sign.
        return  (target2.y - y) * (target1.x - x)
            - (target1.y - y) * (target2.x - x);
#pragma warning restore 3242
        }
    /// <summary>
   /// Returns the dot product of vectors from the instance point to two target points.
        /// </summary>
    /// <param name="target1">[in] target point for first vector </param>
    /// <param name="target2">[in] target point for second vector </param>
     [Description("Returns the dot product of vectors from the instance point to two target points.")]
     public  double DotProductToPointsXY([Description("Target point for first vector")]DPoint3d target1, [Description("Target point for second vector")]DPoint3d target2)
        {
#pragma warning disable 3242
        return  (target1.y - y) * (target2.y - y)
              + (target1.x - x) * (target2.x - x);
#pragma warning restore 3242
        }
    /// <summary>
    /// Returns the (scalar) triple product of vectors from the instance vector to three target points
     /// </summary>
    /// <param name="target1">[in] Target point for first vector.</param>
    /// <param name="target2">[in] Target point for second vector </param>
    /// <param name="target3">[in] Target point for third vector </param>
     [Description("Returns the (scalar) triple product of vectors from the instance vector to three target points")]
     public double TripleProductToPoints([Description("Target point for first vector")]DPoint3d target1, [Description("Target point for second vector")]DPoint3d target2, [Description("Target point for third vector")]DPoint3d target3)
        {
        // All three vectors are measured from the instance, so the result is the signed volume of
        // the parallelepiped they span, which is six times the tetrahedron volume.
        return new DVector3d(this, target1).TripleProduct(new DVector3d(this, target2), new DVector3d(this, target3));
        }
    /// <summary>
   /// Form vectors from the origin parameter to the instance point and the two boundary vectors.
    ///  Also form a vector from that origin to the instance point, and project it into the plane of the
    ///  other two vectors.
    ///  Test if the test vector is within the smaller angle between the other two vectors.
        /// </summary>
    /// <param name="origin">[in] Origin for vectors to target.</param>
    /// <param name="target1">[in] Target point for first vector.</param>
    /// <param name="target2">[in] Target point for second vector.</param>
    [Description("Form vectors from the origin parameter to the instance point and the two boundary vectors.    Also form a vector from that origin to the instance point, and project it into the plane of the     other two vectors.    Test if the test vector is within the smaller angle between the other two vectors.")]
    [return:MarshalAs (UnmanagedType.U1)]
    public bool IsPointInSmallerSector([Description("Origin for vectors")]DPoint3d origin, [Description("Target point for first vector.")]DPoint3d target1, [Description("Target point for second vector.")]DPoint3d target2)
        {
        DVector3d vector0, vector1, vectorQ;
        // All vectors share origin as their base; the sector test itself is done by DVector3d.
        vector0 = target1 - origin;
        vector1 = target2 - origin;
        vectorQ = this - origin;
        return vectorQ.IsVectorInSmallerSector (vector0, vector1);
        }
    /// <summary>
   /// Form vectors from the origin parameter to the instance point and the two boundary vectors.
    ///  Also form a vector from that origin to the instance point.
    ///  Project all three vectors into the plane perpendicular to the up vector.
    ///  Test if the vector to the instance is within a CCW sweep from the first vector to the second,
    ///      with the up vector pointing to the eye.
        /// </summary>
    /// <param name="origin">[in] Origin point.</param>
    /// <param name="target0">[in] Target point for first vector.</param>
    /// <param name="target1">[in] Target point for second vector.</param>
    /// <param name="upVector">[in] Vector from test plane towards eye.</param>
   [Description("Form vectors from the origin parameter to the instance point and the two boundary vectors.    Also form a vector from that origin to the instance point.    Project all three vectors into the plane perpendicular to the up vector.    Test if the vector to the instance is within a CCW sweep from the first vector to the second,          with the up vector pointing to the eye.")]
   [return:MarshalAs (UnmanagedType.U1)]

    public bool IsPointInCCWSector(
        [Description("Origin point")]DPoint3d origin,
        [Description("Target point for first vector")]DPoint3d target0,
        [Description("Target point for second vector")]DPoint3d target1,
        [Description("Vector from test plane towards eye")]DVector3d upVector)
        {
        DVector3d vector0, vector1, vectorQ;
        // The up vector picks which side counts as counterclockwise, and the test is done by
        // DVector3d.
        vector0 = target0 - origin;
        vector1 = target1 - origin;
        vectorQ = this - origin;
        return vectorQ.IsVectorInCCWSector(vector0, vector1, upVector);
    }

    /// <summary>
   /// Computes the vector cross product of vectors from the instance to two target points.
        /// </summary>
    /// <param name="target1">[in] First target</param>
    /// <param name="target2">[in] Second target</param>
    /// <returns>Cross product vector.</returns>
    public DVector3d CrossProductToPoints([Description("First target")]DPoint3d target1, [Description("Second target")]DPoint3d target2)
        {
        // Argument order sets the direction: (target1 - this) x (target2 - this), and swapping the
        // targets reverses the result.
        return DVector3d.CrossProduct
                    (
                    target1.x - x, target1.y - y, target1.z - z,
                    target2.x - x, target2.y - y, target2.z - z
                    );
  }

    /// <summary>
    /// The static constructor fills the readonly constants once, before any static member of the
    /// type is first used.
    /// </summary>
    static DPoint3d()
        {
        Zero = new DPoint3d (0.0, 0.0, 0.0);
        UnitX = new DPoint3d (1.0, 0.0, 0.0);
        UnitY = new DPoint3d (0.0, 1.0, 0.0);
        UnitZ = new DPoint3d (0.0, 0.0, 1.0);
        }

}

} // namespace Bentley.GeometryNET

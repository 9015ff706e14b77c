using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.ComponentModel;  // for Description tags
namespace Bentley.GeometryNET
{
///<summary>
///<para>
/// A transform defined with double precision coordinates,
/// structured as a matrix part and a translation part.
///</para>
///<para>
/// The DTransform3d is treated as a 3 x 4 matrix.
///</para>
///</summary>
///<remarks>
/// Notes for layout in memory.   MSDN documentation of DllImport structure behavior says that
/// in .NET,
/// * Structures might not be aligned as you expect.  To ensure that data is marshaled correctly,
///   you must sometimes set the pack value of the structure by using the StructLayoutAttribute class.
///</remarks>
[StructLayout (LayoutKind.Sequential), Serializable]
public struct DTransform3d
{

/// <summary>
/// part of matrix component
/// </summary>
internal double coffxx;
/// <summary>
/// part of matrix component
/// </summary>
internal double coffxy;
/// <summary>
/// part of matrix component
/// </summary>
internal double coffxz;
/// <summary>
/// part of matrix component
/// </summary>
internal double coffxw;
/// <summary>
/// part of matrix component
/// </summary>
internal double coffyx;
/// <summary>
/// part of matrix component
/// </summary>
internal double coffyy;
/// <summary>
/// part of matrix component
/// </summary>
internal double coffyz;
/// <summary>
/// part of matrix component
/// </summary>
internal double coffyw;
/// <summary>
/// part of matrix component
/// </summary>
internal double coffzx;
/// <summary>
/// part of matrix component
/// </summary>
internal double coffzy;
/// <summary>
/// part of matrix component
/// </summary>
internal double coffzz;
/// <summary>
/// part of matrix component
/// </summary>
internal double coffzw;
/// <summary>
/// Get a hash code suitable for use in C# dictionaries and hash tables.
/// </summary>
/// <returns>A hash code for the current DTransform3d.</returns>
public override int GetHashCode()
{
double axx = coffxx;
double axy = coffxy;
double axz = coffxz;
double axw = coffxw;
double ayx = coffyx;
double ayy = coffyy;
double ayz = coffyz;
double ayw = coffyw;
double azx = coffzx;
double azy = coffzy;
double azz = coffzz;
double azw = coffzw;
// Each entry's hash is XORed into the running value. Transforms that are equal under Equals have
// identical entries and therefore the same hash. XOR does not depend on the order of the entries.
int h1 = axx.GetHashCode ();
int h2 = axy.GetHashCode () ^ h1;
int h3 = axz.GetHashCode () ^ h2;
int h4 = axw.GetHashCode () ^ h3;
int h5 = ayx.GetHashCode () ^ h4;
int h6 = ayy.GetHashCode () ^ h5;
int h7 = ayz.GetHashCode () ^ h6;
int h8 = ayw.GetHashCode () ^ h7;
int h9 = azx.GetHashCode () ^ h8;
int h10 = azy.GetHashCode () ^ h9;
int h11 = azz.GetHashCode () ^ h10;
int h12 = azw.GetHashCode () ^ h11;
return h12;
}
#region Operators


#region Operators with return type DRay3d

 /// <summary>
 /// Apply a transform to a ray
 /// </summary>
 /// <param name="transform">transform</param>
 /// <param name="ray">ray to multiply</param>
 /// <returns></returns>
public static DRay3d operator * ([Description ("transform")] DTransform3d transform, [Description ("ray to multiply")] DRay3d ray)
    {
    // Which MultiplyInPlace overload runs depends on the declared type of each field. The point
    // overload adds the translation, and the vector overload ignores it.
    DRay3d result = ray;
    transform.MultiplyInPlace (ref result.mOrigin);
    transform.MultiplyInPlace (ref result.mDirection);
    return result;
    }

#endregion

#region Operators with return type DSegment3d

 /// <summary>
 /// Apply a transform to a segment
 /// </summary>
 /// <param name="transform">transform</param>
 /// <param name="segment">segment to multiply</param>
 /// <returns>Transformed segment</returns>
public static DSegment3d operator * ([Description ("transform")] DTransform3d transform, [Description ("segment to multiply")] DSegment3d segment)
    {
    // Both endpoints get the full transform, including translation, so a shifted segment keeps its
    // length and direction.
    DSegment3d result = segment;
    transform.MultiplyInPlace (ref result.mStartPoint);
    transform.MultiplyInPlace (ref result.mEndPoint);
    return result;
    }

#endregion

#region Operators with return type DEllipse3d

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Apply a transform to an ellipse
 /// </summary>
 /// <param name="transform">transform</param>
 /// <param name="ellipse">ellipse to multiply</param>
 /// <returns>Transformed ellipse</returns>
public static DEllipse3d operator * ([Description("transform")] DTransform3d transform, [Description ("ellipse to multiply")] DEllipse3d ellipse)
    {
    // The center and both axis vectors are transformed separately. After a non-uniform scale or
    // skew, the two transformed axis vectors need not be perpendicular or of equal length, even if
    // they were before.
    DEllipse3d result = ellipse;
    transform.MultiplyInPlace (ref result.mCenter);
    transform.MultiplyInPlace (ref result.mVector0);
    transform.MultiplyInPlace (ref result.mVector90);
    return result;
    }


#endregion

#region Operators with return type DTransform3d


/*-----------------------------------------------------------------*/
 /// <summary>
 /// Matrix multiply transformA * matrixB
 /// </summary>
 /// <param name="transformA">First factor.</param>
 /// <param name="matrixB">Second factor.</param>
 /// <returns>Product</returns>
public static DTransform3d operator * ([Description ("First factor.")] DTransform3d transformA, [Description ("Second factor.")] DMatrix3d matrixB)
    {
    // matrixB has no translation, so the product keeps transformA's translation unchanged. Only
    // the 3x3 parts are multiplied.
    DTransform3d transformC = new DTransform3d();
    transformC.coffxx = matrixB.coffzx * transformA.coffxz + matrixB.coffyx * transformA.coffxy + matrixB.coffxx * transformA.coffxx;
    transformC.coffxy = matrixB.coffzy * transformA.coffxz + matrixB.coffyy * transformA.coffxy + matrixB.coffxy * transformA.coffxx;
    transformC.coffxz = matrixB.coffzz * transformA.coffxz + matrixB.coffyz * transformA.coffxy + matrixB.coffxz * transformA.coffxx;
    transformC.coffyx = transformA.coffyz * matrixB.coffzx + transformA.coffyy * matrixB.coffyx + transformA.coffyx * matrixB.coffxx;
    transformC.coffyy = transformA.coffyz * matrixB.coffzy + transformA.coffyy * matrixB.coffyy + transformA.coffyx * matrixB.coffxy;
    transformC.coffyz = transformA.coffyz * matrixB.coffzz + transformA.coffyy * matrixB.coffyz + transformA.coffyx * matrixB.coffxz;
    transformC.coffzx = transformA.coffzz * matrixB.coffzx + transformA.coffzy * matrixB.coffyx + transformA.coffzx * matrixB.coffxx;
    transformC.coffzy = transformA.coffzz * matrixB.coffzy + transformA.coffzy * matrixB.coffyy + transformA.coffzx * matrixB.coffxy;
    transformC.coffzz = transformA.coffzz * matrixB.coffzz + transformA.coffzy * matrixB.coffyz + transformA.coffzx * matrixB.coffxz;
    transformC.coffxw = transformA.coffxw;
    transformC.coffyw = transformA.coffyw;
    transformC.coffzw = transformA.coffzw;
    return transformC;
    }

 /// <summary>
 /// Matrix multiply matrixA * transformB
 /// </summary>
 /// <param name="matrixA">First factor; promoted to transform for use in the product.</param>
 /// <param name="transformB">Second factor.</param>
 /// <returns>Product</returns>
public static DTransform3d operator * ([Description ("First factor; promoted to transform for use in the product.")] DMatrix3d matrixA, [Description ("Second factor.")] DTransform3d transformB)
    {
    DTransform3d transformC = new DTransform3d();
    transformC.coffxx = transformB.coffzx * matrixA.coffxz + transformB.coffyx * matrixA.coffxy + matrixA.coffxx * transformB.coffxx;
    transformC.coffxy = transformB.coffzy * matrixA.coffxz + transformB.coffyy * matrixA.coffxy + transformB.coffxy * matrixA.coffxx;
    transformC.coffxz = transformB.coffzz * matrixA.coffxz + transformB.coffyz * matrixA.coffxy + transformB.coffxz * matrixA.coffxx;
    transformC.coffyx = matrixA.coffyz * transformB.coffzx + matrixA.coffyy * transformB.coffyx + matrixA.coffyx * transformB.coffxx;
    transformC.coffyy = matrixA.coffyz * transformB.coffzy + matrixA.coffyy * transformB.coffyy + matrixA.coffyx * transformB.coffxy;
    transformC.coffyz = matrixA.coffyz * transformB.coffzz + matrixA.coffyy * transformB.coffyz + matrixA.coffyx * transformB.coffxz;
    transformC.coffzx = matrixA.coffzz * transformB.coffzx + matrixA.coffzy * transformB.coffyx + matrixA.coffzx * transformB.coffxx;
    transformC.coffzy = matrixA.coffzz * transformB.coffzy + matrixA.coffzy * transformB.coffyy + matrixA.coffzx * transformB.coffxy;
    transformC.coffzz = matrixA.coffzz * transformB.coffzz + matrixA.coffzy * transformB.coffyz + matrixA.coffzx * transformB.coffxz;
    // matrixA is treated as a transform with zero translation, so transformB's translation is
    // rotated or scaled by matrixA.
    transformC.coffxw = transformB.coffzw * matrixA.coffxz + transformB.coffyw * matrixA.coffxy + transformB.coffxw * matrixA.coffxx;
    transformC.coffyw = transformB.coffzw * matrixA.coffyz + transformB.coffyw * matrixA.coffyy + transformB.coffxw * matrixA.coffyx;
    transformC.coffzw = transformB.coffzw * matrixA.coffzz + transformB.coffyw * matrixA.coffzy + transformB.coffxw * matrixA.coffzx;
    return transformC;
    }

 /// <summary>
 /// Matrix multiply transformA * transformB
 /// </summary>
 /// <param name="transformA">First factor.</param>
 /// <param name="transformB">Second factor.</param>
 /// <returns>Product</returns>
public static DTransform3d operator * ([Description ("First factor.")] DTransform3d transformA, [Description ("Second factor.")] DTransform3d transformB)
    {
    DTransform3d transformC = new DTransform3d();
    transformC.coffxx = transformB.coffzx * transformA.coffxz + transformB.coffyx * transformA.coffxy + transformA.coffxx * transformB.coffxx;
    transformC.coffxy = transformB.coffzy * transformA.coffxz + transformB.coffyy * transformA.coffxy + transformB.coffxy * transformA.coffxx;
    transformC.coffxz = transformB.coffzz * transformA.coffxz + transformB.coffyz * transformA.coffxy + transformB.coffxz * transformA.coffxx;
    transformC.coffyx = transformA.coffyz * transformB.coffzx + transformA.coffyy * transformB.coffyx + transformA.coffyx * transformB.coffxx;
    transformC.coffyy = transformA.coffyz * transformB.coffzy + transformA.coffyy * transformB.coffyy + transformA.coffyx * transformB.coffxy;
    transformC.coffyz = transformB.coffzz * transformA.coffyz + transformB.coffyz * transformA.coffyy + transformB.coffxz * transformA.coffyx;
    transformC.coffzx = transformA.coffzz * transformB.coffzx + transformA.coffzy * transformB.coffyx + transformA.coffzx * transformB.coffxx;
    transformC.coffzy = transformA.coffzz * transformB.coffzy + transformA.coffzy * transformB.coffyy + transformA.coffzx * transformB.coffxy;
    transformC.coffzz = transformA.coffzz * transformB.coffzz + transformB.coffyz * transformA.coffzy + transformA.coffzx * transformB.coffxz;
    // The trailing + transformA.coffxw (and the matching y and z terms) is A's own translation.
    // Dropping it would lose A's shift whenever B has any translation.
    transformC.coffxw = transformB.coffzw * transformA.coffxz + transformB.coffyw * transformA.coffxy + transformB.coffxw * transformA.coffxx + transformA.coffxw;
    transformC.coffyw = transformB.coffzw * transformA.coffyz + transformB.coffyw * transformA.coffyy + transformB.coffxw * transformA.coffyx + transformA.coffyw;
    transformC.coffzw = transformB.coffzw * transformA.coffzz + transformB.coffyw * transformA.coffzy + transformB.coffxw * transformA.coffzx + transformA.coffzw;
    return transformC;
    }

 /// <summary>
 /// Return product between transform and vector, without the
 ///       translation component of transform.
 /// </summary>
 /// <param name="transform">left operand</param>
 /// <param name="vector">right operand</param>
 /// <returns>product</returns>
public static DVector3d operator * (DTransform3d transform, DVector3d vector)
    {
    // The translation is ignored because a vector is a difference of points and is unaffected by a
    // shift.
    DVector3d product = new DVector3d(
        transform.coffxz * vector.z + transform.coffxy * vector.y + transform.coffxx * vector.x,
        transform.coffyz * vector.z + transform.coffyy * vector.y + transform.coffyx * vector.x,
        vector.z * transform.coffzz + vector.y * transform.coffzy + vector.x * transform.coffzx);
    return product;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Return product between transform and point, including the translation
 ///       component of the transform.
 /// </summary>
 /// <param name="transform">left operand</param>
 /// <param name="point">right operand</param>
 /// <returns>product</returns>
public static DPoint3d operator * (DTransform3d transform, DPoint3d point)
    {
    // The translation is added because a point is a position.
    DPoint3d product = new DPoint3d(
        transform.coffxz * point.z + transform.coffxy * point.y + transform.coffxx * point.x + transform.coffxw,
        transform.coffyz * point.z + transform.coffyy * point.y + transform.coffyx * point.x + transform.coffyw,
        point.z * transform.coffzz + point.y * transform.coffzy + point.x * transform.coffzx + transform.coffzw);
    return product;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Return a transform with all elements multiplied by factor.
 /// </summary>
 /// <param name="factor">factor</param>
 /// <param name="right">right operand</param>
 /// <returns>product</returns>
public static DTransform3d operator * ([Description ("factor")] double factor, [Description(" right operand")] DTransform3d right)
    {
    // Every entry, including the translation, is multiplied. For a factor of 2, this is not the
    // same as applying a scale by 2 after the transform.
    DTransform3d result = new DTransform3d(
        right.coffxx * factor,
        right.coffxy * factor,
        right.coffxz * factor,
        right.coffxw * factor,
        right.coffyx * factor,
        right.coffyy * factor,
        right.coffyz * factor,
        right.coffyw * factor,
        right.coffzx * factor,
        right.coffzy * factor,
        right.coffzz * factor,
        right.coffzw * factor);
    return result;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Return a transform with all elements multiplied by factor.
 /// </summary>
 /// <param name="left">left operand</param>
 /// <param name="factor">factor</param>
 /// <returns>product</returns>
public static DTransform3d operator * ([Description (" left operand")] DTransform3d left, [Description ("factor")] double factor)
    {
    DTransform3d result = new DTransform3d(
        left.coffxx * factor,
        left.coffxy * factor,
        left.coffxz * factor,
        left.coffxw * factor,
        left.coffyx * factor,
        left.coffyy * factor,
        left.coffyz * factor,
        left.coffyw * factor,
        left.coffzx * factor,
        left.coffzy * factor,
        left.coffzz * factor,
        left.coffzw * factor);
    return result;
    }

/*-----------------------------------------------------------------*/

 /// <summary>
 /// Return product between matrixA and matrixB.
 /// The translation terms (4th column) of the result are always zero.
 /// </summary>
 /// <param name="matrixA">First factor.</param>
 /// <param name="matrixB">Second factor.</param>
 /// <returns>Product</returns>
public static DTransform3d Multiply ([Description("First factor.")] DMatrix3d matrixA, [Description ("Second factor.")] DMatrix3d matrixB)
    {
    // Both factors are pure matrices, so the product's translation column is always zero.
    DTransform3d matrixC = new DTransform3d();
    matrixC.coffxx = matrixB.coffzx * matrixA.coffxz + matrixB.coffyx * matrixA.coffxy + matrixA.coffxx * matrixB.coffxx;
    matrixC.coffxy = matrixB.coffzy * matrixA.coffxz + matrixB.coffyy * matrixA.coffxy + matrixB.coffxy * matrixA.coffxx;
    matrixC.coffxz = matrixB.coffzz * matrixA.coffxz + matrixB.coffyz * matrixA.coffxy + matrixB.coffxz * matrixA.coffxx;
    matrixC.coffyx = matrixA.coffyz * matrixB.coffzx + matrixA.coffyy * matrixB.coffyx + matrixA.coffyx * matrixB.coffxx;
    matrixC.coffyy = matrixA.coffyz * matrixB.coffzy + matrixA.coffyy * matrixB.coffyy + matrixA.coffyx * matrixB.coffxy;
    matrixC.coffyz = matrixB.coffzz * matrixA.coffyz + matrixB.coffyz * matrixA.coffyy + matrixB.coffxz * matrixA.coffyx;
    matrixC.coffzx = matrixA.coffzz * matrixB.coffzx + matrixA.coffzy * matrixB.coffyx + matrixA.coffzx * matrixB.coffxx;
    matrixC.coffzy = matrixA.coffzz * matrixB.coffzy + matrixA.coffzy * matrixB.coffyy + matrixA.coffzx * matrixB.coffxy;
    matrixC.coffzz = matrixA.coffzz * matrixB.coffzz + matrixB.coffyz * matrixA.coffzy + matrixA.coffzx * matrixB.coffxz;
    matrixC.coffxw = 0.0;
    matrixC.coffyw = 0.0;
    matrixC.coffzw = 0.0;
    return matrixC;
    }

/*-----------------------------------------------------------------*/

 /// <summary>
 ///  Return product between transformA and matrixB.
 /// </summary>
 /// <param name="transformA">First factor.</param>
 /// <param name="matrixB">Second factor.</param>
 /// <returns></returns>
public static DTransform3d Multiply ([Description ("First factor.")] DTransform3d transformA, [Description("Second factor.")] DMatrix3d matrixB)
    {
    // Same product as the transform * matrix operator: transformA's translation is kept as is.
    DTransform3d transformC = new DTransform3d();
    transformC.coffxx = matrixB.coffzx * transformA.coffxz + matrixB.coffyx * transformA.coffxy + matrixB.coffxx * transformA.coffxx;
    transformC.coffxy = matrixB.coffzy * transformA.coffxz + matrixB.coffyy * transformA.coffxy + matrixB.coffxy * transformA.coffxx;
    transformC.coffxz = matrixB.coffzz * transformA.coffxz + matrixB.coffyz * transformA.coffxy + matrixB.coffxz * transformA.coffxx;
    transformC.coffyx = transformA.coffyz * matrixB.coffzx + transformA.coffyy * matrixB.coffyx + transformA.coffyx * matrixB.coffxx;
    transformC.coffyy = transformA.coffyz * matrixB.coffzy + transformA.coffyy * matrixB.coffyy + transformA.coffyx * matrixB.coffxy;
    transformC.coffyz = transformA.coffyz * matrixB.coffzz + transformA.coffyy * matrixB.coffyz + transformA.coffyx * matrixB.coffxz;
    transformC.coffzx = transformA.coffzz * matrixB.coffzx + transformA.coffzy * matrixB.coffyx + transformA.coffzx * matrixB.coffxx;
    transformC.coffzy = transformA.coffzz * matrixB.coffzy + transformA.coffzy * matrixB.coffyy + transformA.coffzx * matrixB.coffxy;
    transformC.coffzz = transformA.coffzz * matrixB.coffzz + transformA.coffzy * matrixB.coffyz + transformA.coffzx * matrixB.coffxz;
    transformC.coffxw = transformA.coffxw;
    transformC.coffyw = transformA.coffyw;
    transformC.coffzw = transformA.coffzw;
    return transformC;
    }

/*-----------------------------------------------------------------*/

 /// <summary>
 /// Return product between matrixA and transformB.
 /// </summary>
 /// <param name="matrixA">First factor.</param>
 /// <param name="transformB">Second factor.</param>
 /// <returns>Product</returns>
public static DTransform3d Multiply ([Description ("First factor.")] DMatrix3d matrixA, [Description ("Second factor.")] DTransform3d transformB)
    {
    DTransform3d transformC = new DTransform3d();
    transformC.coffxx = transformB.coffzx * matrixA.coffxz + transformB.coffyx * matrixA.coffxy + matrixA.coffxx * transformB.coffxx;
    transformC.coffxy = transformB.coffzy * matrixA.coffxz + transformB.coffyy * matrixA.coffxy + transformB.coffxy * matrixA.coffxx;
    transformC.coffxz = transformB.coffzz * matrixA.coffxz + transformB.coffyz * matrixA.coffxy + transformB.coffxz * matrixA.coffxx;
    transformC.coffyx = matrixA.coffyz * transformB.coffzx + matrixA.coffyy * transformB.coffyx + matrixA.coffyx * transformB.coffxx;
    transformC.coffyy = matrixA.coffyz * transformB.coffzy + matrixA.coffyy * transformB.coffyy + matrixA.coffyx * transformB.coffxy;
    transformC.coffyz = matrixA.coffyz * transformB.coffzz + matrixA.coffyy * transformB.coffyz + matrixA.coffyx * transformB.coffxz;
    transformC.coffzx = matrixA.coffzz * transformB.coffzx + matrixA.coffzy * transformB.coffyx + matrixA.coffzx * transformB.coffxx;
    transformC.coffzy = matrixA.coffzz * transformB.coffzy + matrixA.coffzy * transformB.coffyy + matrixA.coffzx * transformB.coffxy;
    transformC.coffzz = matrixA.coffzz * transformB.coffzz + matrixA.coffzy * transformB.coffyz + matrixA.coffzx * transformB.coffxz;
    // Same product as the matrix * transform operator: transformB's translation is multiplied by
    // matrixA.
    transformC.coffxw = transformB.coffzw * matrixA.coffxz + transformB.coffyw * matrixA.coffxy + transformB.coffxw * matrixA.coffxx;
    transformC.coffyw = transformB.coffzw * matrixA.coffyz + transformB.coffyw * matrixA.coffyy + transformB.coffxw * matrixA.coffyx;
    transformC.coffzw = transformB.coffzw * matrixA.coffzz + transformB.coffyw * matrixA.coffzy + transformB.coffxw * matrixA.coffzx;
    return transformC;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Return product between transformA and transformB.
 /// </summary>
 /// <param name="transformA">First factor.</param>
 /// <param name="transformB">Second factor.</param>
 /// <returns>Product</returns>
public static DTransform3d Multiply ([Description ("First factor.")] DTransform3d transformA, [Description ("Second factor.")] DTransform3d transformB)
    {
    // Same product as the transform * transform operator: the matrix parts multiply, and the
    // translation is A.M * B.t + A.t.
    DTransform3d transformC = new DTransform3d();
    transformC.coffxx = transformB.coffzx * transformA.coffxz + transformB.coffyx * transformA.coffxy + transformA.coffxx * transformB.coffxx;
    transformC.coffxy = transformB.coffzy * transformA.coffxz + transformB.coffyy * transformA.coffxy + transformB.coffxy * transformA.coffxx;
    transformC.coffxz = transformB.coffzz * transformA.coffxz + transformB.coffyz * transformA.coffxy + transformB.coffxz * transformA.coffxx;
    transformC.coffyx = transformA.coffyz * transformB.coffzx + transformA.coffyy * transformB.coffyx + transformA.coffyx * transformB.coffxx;
    transformC.coffyy = transformA.coffyz * transformB.coffzy + transformA.coffyy * transformB.coffyy + transformA.coffyx * transformB.coffxy;
    transformC.coffyz = transformB.coffzz * transformA.coffyz + transformB.coffyz * transformA.coffyy + transformB.coffxz * transformA.coffyx;
    transformC.coffzx = transformA.coffzz * transformB.coffzx + transformA.coffzy * transformB.coffyx + transformA.coffzx * transformB.coffxx;
    transformC.coffzy = transformA.coffzz * transformB.coffzy + transformA.coffzy * transformB.coffyy + transformA.coffzx * transformB.coffxy;
    transformC.coffzz = transformA.coffzz * transformB.coffzz + transformB.coffyz * transformA.coffzy + transformA.coffzx * transformB.coffxz;
    transformC.coffxw = transformB.coffzw * transformA.coffxz + transformB.coffyw * transformA.coffxy + transformB.coffxw * transformA.coffxx + transformA.coffxw;
    transformC.coffyw = transformB.coffzw * transformA.coffyz + transformB.coffyw * transformA.coffyy + transformB.coffxw * transformA.coffyx + transformA.coffyw;
    transformC.coffzw = transformB.coffzw * transformA.coffzz + transformB.coffyw * transformA.coffzy + transformB.coffxw * transformA.coffzx + transformA.coffzw;
    return transformC;
    }

 /// <summary>
 /// Multiply a point.
 /// </summary>
 /// <param name="point">Transformed point</param>
 /// <param name="pointIn">Original point</param>

[Description ("Multiply a point.")]
public void Multiply ([Description ("Transformed point")] ref DPoint3d point, [Description("Original point")] ref DPoint3d pointIn)
    {
    point.x = (pointIn.z * this.coffxz) + (pointIn.y * this.coffxy) + (pointIn.x * this.coffxx) + this.coffxw;
    point.y = (pointIn.z * this.coffyz) + (pointIn.y * this.coffyy) + (pointIn.x * this.coffyx) + this.coffyw;
    point.z = (pointIn.z * this.coffzz) + (pointIn.y * this.coffzy) + (pointIn.x * this.coffzx) + this.coffzw;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// <para>
 /// Multiply a vector.
 /// </para>
 /// <para>
 /// This uses only the matrix part of a DTransform3d.
 ///    The translation part of the DTransform3d is only added by the
 ///     corresponding Multiply method with a Point argument.
 /// </para>
 /// </summary>
 /// <param name="vector">Original vector</param>
 /// <returns>Transformed vector</returns>
[Description ("Multiply a vector." +
"This uses only the matrix part of a DTransform3d." +
    "     The translation part of the DTransform3d is only added by the " +
     "     corresponding Multiply method with a Point argument.")]
public DVector3d Multiply ([Description ("Original vector")] DVector3d vector)
    {
    DVector3d product = new DVector3d (
        this.coffxz * vector.z + this.coffxy * vector.y + this.coffxx * vector.x,
        this.coffyz * vector.z + this.coffyy * vector.y + this.coffyx * vector.x,
        this.coffzz * vector.z + this.coffzy * vector.y + this.coffzx * vector.x);
    return product;
    }

// The remaining DoubleMath methods (not operators)

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Return a transform with all elements multiplied by factor.
 /// </summary>
 /// <param name="factor">factor</param>
 /// <param name="right">right operand</param>
 /// <returns>product</returns>
public static DTransform3d Multiply ([Description ("factor")] double factor, [Description (" right operand")] DTransform3d right)
    {
    DTransform3d result = new DTransform3d(
        right.coffxx * factor,
        right.coffxy * factor,
        right.coffxz * factor,
        right.coffxw * factor,
        right.coffyx * factor,
        right.coffyy * factor,
        right.coffyz * factor,
        right.coffyw * factor,
        right.coffzx * factor,
        right.coffzy * factor,
        right.coffzz * factor,
        right.coffzw * factor);
    return result;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Return a transform with all elements multiplied by factor.
 /// </summary>
 /// <param name="left">left operand</param>
 /// <param name="factor">factor</param>
 /// <returns>product</returns>
public static DTransform3d Multiply ([Description (" left operand")] DTransform3d left, [Description ("factor")] double factor)
    {
    DTransform3d result = new DTransform3d(
        left.coffxx * factor,
        left.coffxy * factor,
        left.coffxz * factor,
        left.coffxw * factor,
        left.coffyx * factor,
        left.coffyy * factor,
        left.coffyz * factor,
        left.coffyw * factor,
        left.coffzx * factor,
        left.coffzy * factor,
        left.coffzz * factor,
        left.coffzw * factor);
    return result;
    }


/*-----------------------------------------------------------------*/
 /// <summary>
 /// element by element sum.
 /// </summary>
 /// <param name="left">left operand</param>
 /// <param name="right">right operand</param>
 /// <returns>product</returns>
public static DTransform3d operator + ([Description (" left operand")] DTransform3d left, [Description (" right operand")] DTransform3d right)
    {
    DTransform3d result = new DTransform3d(
        left.coffxx + right.coffxx,
        left.coffxy + right.coffxy,
        left.coffxz + right.coffxz,
        left.coffxw + right.coffxw,
        left.coffyx + right.coffyx,
        left.coffyy + right.coffyy,
        left.coffyz + right.coffyz,
        left.coffyw + right.coffyw,
        left.coffzx + right.coffzx,
        left.coffzy + right.coffzy,
        left.coffzz + right.coffzz,
        left.coffzw + right.coffzw);
        return result;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// <para>
 /// Add several transforms, using scale factors.
 /// </para>
 /// <para>
 /// The scale factors in the weights array are used to do a scaling process: For
 ///   each index, the value transform[i] is scaled by weight[i].  Then all scaled
 ///   values are added.
 /// </para>
 /// </summary>
 /// <param name="values">DTransform3d values</param>
 /// <param name="indexValue0">indexValue0</param>
 /// <param name="weights">DTransform3d weights</param>
 /// <param name="indexWeight0">indexWeight0</param>
 /// <param name="n">n</param>
 /// <returns>double addition as described</returns>
public static DTransform3d Add ([Description ("DTransform3d values")] IList<DTransform3d> values, [Description ("indexValue0")] Int32 indexValue0, [Description ("DTransform3d weights")] IList<double> weights, [Description ("indexWeight0")] Int32 indexWeight0, [Description ("n")] Int32 n)
    {
    // Zero is the additive identity for the sum.
    DTransform3d sum = DTransform3d.Zero;

    // i walks the weights starting at indexWeight0. The value index is i shifted by indexValue0 -
    // indexWeight0, so both lists advance together. For example, indexValue0 = 5, indexWeight0 = 2
    // and n = 2 pair values[5] with weights[2] and values[6] with weights[3]. With n of zero or
    // less the loop body never runs and Zero is returned.
    for (Int32 i = indexWeight0, j = n; j > 0; i++, j--)
        {
        // Every one of the 12 entries is scaled, translation included, so this is a plain linear
        // combination of the arrays, not a blend of geometric transforms.
        DTransform3d scaled = values[(indexValue0 - indexWeight0) + i] * weights[i];
        sum += scaled;
        }

    return sum;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// <para>
 /// Add several transforms, using scale factors.
 /// </para>
 /// <para>
 /// The scale factors in the weights array are used to do a scaling process: For
 ///   each index, the value transform[i] is scaled by weight[i].  Then all scaled
 ///   values are added.
 /// </para>
 /// </summary>
 /// <param name="values">DTransform3d values</param>
 /// <param name="weights">DTransform3d weights</param>
 /// <returns>double addition as described</returns>
public static DTransform3d Add ([Description ("DTransform3d values")] IEnumerable<DTransform3d> values, [Description ("DTransform3d weights")] IEnumerable<double> weights)
    {
    var value = values.GetEnumerator ();
    var weight = weights.GetEnumerator ();
    DTransform3d sum = DTransform3d.Zero;

    // Pairs are taken in step, and the sum stops at the shorter sequence. If either sequence is
    // empty, the result is Zero. The value enumerator is advanced first so that an empty values
    // sequence never consumes a weight.
    if (value.MoveNext ())
        {
        while (weight.MoveNext ())
            {
            DTransform3d scaled = DTransform3d.Multiply (value.Current, weight.Current);
            sum += scaled;
            if (!value.MoveNext ())
                {
                break;
                }
            }
        }

    return sum;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Return scaled DTransform3d sum: <c>(scaleA * termA + scaleB * termB + scaleC * termC )</c>
 /// </summary>
 /// <param name="termA">first term</param>
 /// <param name="scaleA">scaleA</param>
 /// <param name="termB">second term</param>
 /// <param name="scaleB">scaleB</param>
 /// <param name="termC">third term</param>
 /// <param name="scaleC">scaleC</param>
 /// <returns>double addition as described</returns>
public static DTransform3d Add ([Description (" first term")] DTransform3d termA, [Description ("scaleA")] double scaleA, [Description (" second term")] DTransform3d termB, [Description ("scaleB")] double scaleB, [Description (" third term")] DTransform3d termC, [Description ("scaleC")] double scaleC)
    {
    DTransform3d sum = new DTransform3d(
        (termA.coffxx * scaleA) + (termB.coffxx * scaleB) + (termC.coffxx * scaleC),
        (termA.coffxy * scaleA) + (termB.coffxy * scaleB) + (termC.coffxy * scaleC),
        (termA.coffxz * scaleA) + (termB.coffxz * scaleB) + (termC.coffxz * scaleC),
        (termA.coffxw * scaleA) + (termB.coffxw * scaleB) + (termC.coffxw * scaleC),
        (termA.coffyx * scaleA) + (termB.coffyx * scaleB) + (termC.coffyx * scaleC),
        (termA.coffyy * scaleA) + (termB.coffyy * scaleB) + (termC.coffyy * scaleC),
        (termA.coffyz * scaleA) + (termB.coffyz * scaleB) + (termC.coffyz * scaleC),
        (termA.coffyw * scaleA) + (termB.coffyw * scaleB) + (termC.coffyw * scaleC),
        (termA.coffzx * scaleA) + (termB.coffzx * scaleB) + (termC.coffzx * scaleC),
        (termA.coffzy * scaleA) + (termB.coffzy * scaleB) + (termC.coffzy * scaleC),
        (termA.coffzz * scaleA) + (termB.coffzz * scaleB) + (termC.coffzz * scaleC),
        (termA.coffzw * scaleA) + (termB.coffzw * scaleB) + (termC.coffzw * scaleC));
    return sum;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Return scaled DTransform3d sum: <c>(scaleA * termA + scaleB * termB)</c>
 /// </summary>
 /// <param name="termA">first term</param>
 /// <param name="scaleA">scaleA</param>
 /// <param name="termB">second term</param>
 /// <param name="scaleB">scaleB</param>
 /// <returns>double addition as described</returns>
public static DTransform3d Add ([Description (" first term")] DTransform3d termA, [Description ("scaleA")] double scaleA, [Description (" second term")] DTransform3d termB, [Description ("scaleB")] double scaleB)
    {
    DTransform3d sum = new DTransform3d(
        (termA.coffxx * scaleA) + (termB.coffxx * scaleB),
        (termA.coffxy * scaleA) + (termB.coffxy * scaleB),
        (termA.coffxz * scaleA) + (termB.coffxz * scaleB),
        (termA.coffxw * scaleA) + (termB.coffxw * scaleB),
        (termA.coffyx * scaleA) + (termB.coffyx * scaleB),
        (termA.coffyy * scaleA) + (termB.coffyy * scaleB),
        (termA.coffyz * scaleA) + (termB.coffyz * scaleB),
        (termA.coffyw * scaleA) + (termB.coffyw * scaleB),
        (termA.coffzx * scaleA) + (termB.coffzx * scaleB),
        (termA.coffzy * scaleA) + (termB.coffzy * scaleB),
        (termA.coffzz * scaleA) + (termB.coffzz * scaleB),
        (termA.coffzw * scaleA) + (termB.coffzw * scaleB));
    return sum;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// <para>
 /// Return scaled DTransform3d sum: origin + (scaleA * termA + scaleB * termB +
 ///   scaleC * termC )
 /// </para>
 /// </summary>
 /// <param name="origin"> base</param>
 /// <param name="termA">first term</param>
 /// <param name="scaleA">scaleA</param>
 /// <param name="termB">second term</param>
 /// <param name="scaleB">scaleB</param>
 /// <param name="termC">third term</param>
 /// <param name="scaleC">scaleC</param>
 /// <returns>double addition as described</returns>
public static DTransform3d Add ([Description (" base")] DTransform3d origin, [Description (" first term")] DTransform3d termA, [Description ("scaleA")] double scaleA, [Description (" second term")] DTransform3d termB, [Description ("scaleB")] double scaleB, [Description (" third term")] DTransform3d termC, [Description ("scaleC")] double scaleC)
    {
    DTransform3d sum = new DTransform3d(
        (termA.coffxx * scaleA) + (termB.coffxx * scaleB) + (termC.coffxx * scaleC) + origin.coffxx,
        (termA.coffxy * scaleA) + (termB.coffxy * scaleB) + (termC.coffxy * scaleC) + origin.coffxy,
        (termA.coffxz * scaleA) + (termB.coffxz * scaleB) + (termC.coffxz * scaleC) + origin.coffxz,
        (termA.coffxw * scaleA) + (termB.coffxw * scaleB) + (termC.coffxw * scaleC) + origin.coffxw,
        (termA.coffyx * scaleA) + (termB.coffyx * scaleB) + (termC.coffyx * scaleC) + origin.coffyx,
        (termA.coffyy * scaleA) + (termB.coffyy * scaleB) + (termC.coffyy * scaleC) + origin.coffyy,
        (termA.coffyz * scaleA) + (termB.coffyz * scaleB) + (termC.coffyz * scaleC) + origin.coffyz,
        (termA.coffyw * scaleA) + (termB.coffyw * scaleB) + (termC.coffyw * scaleC) + origin.coffyw,
        (termA.coffzx * scaleA) + (termB.coffzx * scaleB) + (termC.coffzx * scaleC) + origin.coffzx,
        (termA.coffzy * scaleA) + (termB.coffzy * scaleB) + (termC.coffzy * scaleC) + origin.coffzy,
        (termA.coffzz * scaleA) + (termB.coffzz * scaleB) + (termC.coffzz * scaleC) + origin.coffzz,
        (termA.coffzw * scaleA) + (termB.coffzw * scaleB) + (termC.coffzw * scaleC) + origin.coffzw);
    return sum;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// <para>
 /// Return scaled DTransform3d sum: origin + (scaleA * termA + scaleB * termB)
 /// </para>
 /// </summary>
 /// <param name="origin"> base</param>
 /// <param name="termA">first term</param>
 /// <param name="scaleA">scaleA</param>
 /// <param name="termB">second term</param>
 /// <param name="scaleB">scaleB</param>
 /// <returns>double addition as described</returns>
public static DTransform3d Add ([Description (" base")] DTransform3d origin, [Description(" first term")] DTransform3d termA, [Description ("scaleA")] double scaleA, [Description (" second term")] DTransform3d termB, [Description ("scaleB")] double scaleB)
    {
    DTransform3d sum = new DTransform3d(
        (termA.coffxx * scaleA) + (termB.coffxx * scaleB) + origin.coffxx,
        (termA.coffxy * scaleA) + (termB.coffxy * scaleB) + origin.coffxy,
        (termA.coffxz * scaleA) + (termB.coffxz * scaleB) + origin.coffxz,
        (termA.coffxw * scaleA) + (termB.coffxw * scaleB) + origin.coffxw,
        (termA.coffyx * scaleA) + (termB.coffyx * scaleB) + origin.coffyx,
        (termA.coffyy * scaleA) + (termB.coffyy * scaleB) + origin.coffyy,
        (termA.coffyz * scaleA) + (termB.coffyz * scaleB) + origin.coffyz,
        (termA.coffyw * scaleA) + (termB.coffyw * scaleB) + origin.coffyw,
        (termA.coffzx * scaleA) + (termB.coffzx * scaleB) + origin.coffzx,
        (termA.coffzy * scaleA) + (termB.coffzy * scaleB) + origin.coffzy,
        (termA.coffzz * scaleA) + (termB.coffzz * scaleB) + origin.coffzz,
        (termA.coffzw * scaleA) + (termB.coffzw * scaleB) + origin.coffzw);
    return sum;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// <para>
 /// Return scaled DTransform3d sum: origin + (scaleA * termA)
 /// </para>
 /// </summary>
 /// <param name="origin"> base</param>
 /// <param name="termA">first term</param>
 /// <param name="scaleA">scaleA</param>
 /// <returns>double addition as described</returns>
public static DTransform3d Add ([Description (" base")] DTransform3d origin, [Description (" first term")] DTransform3d termA, [Description ("scaleA")] double scaleA)
    {
    DTransform3d sum = new DTransform3d(
        (termA.coffxx * scaleA) + origin.coffxx,
        (termA.coffxy * scaleA) + origin.coffxy,
        (termA.coffxz * scaleA) + origin.coffxz,
        (termA.coffxw * scaleA) + origin.coffxw,
        (termA.coffyx * scaleA) + origin.coffyx,
        (termA.coffyy * scaleA) + origin.coffyy,
        (termA.coffyz * scaleA) + origin.coffyz,
        (termA.coffyw * scaleA) + origin.coffyw,
        (termA.coffzx * scaleA) + origin.coffzx,
        (termA.coffzy * scaleA) + origin.coffzy,
        (termA.coffzz * scaleA) + origin.coffzz,
        (termA.coffzw * scaleA) + origin.coffzw);
    return sum;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// element by element sum.
 /// </summary>
 /// <param name="left">left operand</param>
 /// <param name="right">right operand</param>
 /// <returns>product</returns>
public static DTransform3d Add ([Description (" left operand")] DTransform3d left, [Description (" right operand")] DTransform3d right)
    {
    DTransform3d result = new DTransform3d(
        left.coffxx + right.coffxx,
        left.coffxy + right.coffxy,
        left.coffxz + right.coffxz,
        left.coffxw + right.coffxw,
        left.coffyx + right.coffyx,
        left.coffyy + right.coffyy,
        left.coffyz + right.coffyz,
        left.coffyw + right.coffyw,
        left.coffzx + right.coffzx,
        left.coffzy + right.coffzy,
        left.coffzz + right.coffzz,
        left.coffzw + right.coffzw);
    return result;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// unary negation
 /// </summary>
 /// <param name="term">term</param>
 /// <returns>double addition as described</returns>
public static DTransform3d operator - ([Description ("term")] DTransform3d term)
    {
    DTransform3d result = new DTransform3d(
        -term.coffxx,
        -term.coffxy,
        -term.coffxz,
        -term.coffxw,
        -term.coffyx,
        -term.coffyy,
        -term.coffyz,
        -term.coffyw,
        -term.coffzx,
        -term.coffzy,
        -term.coffzz,
        -term.coffzw);
    return result;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// element by element difference.
 /// </summary>
 /// <param name="left">left operand</param>
 /// <param name="right">right operand</param>
 /// <returns>double subtraction as described</returns>
public static DTransform3d operator - ([Description (" left operand")] DTransform3d left, [Description (" right operand")] DTransform3d right)
    {
    DTransform3d result = new DTransform3d(
        left.coffxx - right.coffxx,
        left.coffxy - right.coffxy,
        left.coffxz - right.coffxz,
        left.coffxw - right.coffxw,
        left.coffyx - right.coffyx,
        left.coffyy - right.coffyy,
        left.coffyz - right.coffyz,
        left.coffyw - right.coffyw,
        left.coffzx - right.coffzx,
        left.coffzy - right.coffzy,
        left.coffzz - right.coffzz,
        left.coffzw - right.coffzw);

    return result;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// element by element difference.
 /// </summary>
 /// <param name="left">left operand</param>
 /// <param name="right">right operand</param>
 /// <returns>double subtraction as described</returns>
public static DTransform3d Subtract ([Description (" left operand")] DTransform3d left, [Description (" right operand")] DTransform3d right)
    {
    DTransform3d result = new DTransform3d(
        left.coffxx - right.coffxx,
        left.coffxy - right.coffxy,
        left.coffxz - right.coffxz,
        left.coffxw - right.coffxw,
        left.coffyx - right.coffyx,
        left.coffyy - right.coffyy,
        left.coffyz - right.coffyz,
        left.coffyw - right.coffyw,
        left.coffzx - right.coffzx,
        left.coffzy - right.coffzy,
        left.coffzz - right.coffzz,
        left.coffzw - right.coffzw);

    return result;
    }

/*-----------------------------------------------------------------*/

 /// <summary>
 /// return unary negation
 /// </summary>
 /// <param name="term">term</param>
 /// <returns>double subtraction as described</returns>
public static DTransform3d Negate ([Description ("term")] DTransform3d term)
    {
    DTransform3d result = new DTransform3d(
        -term.coffxx,
        -term.coffxy,
        -term.coffxz,
        -term.coffxw,
        -term.coffyx,
        -term.coffyy,
        -term.coffyz,
        -term.coffyw,
        -term.coffzx,
        -term.coffzy,
        -term.coffzz,
        -term.coffzw);

    return result;
    }

/*-----------------------------------------------------------------*/
 /// <returns>double interpolation</returns>
public static DTransform3d Interpolate ([Description (" left operand")] DTransform3d left,
                                       [Description ("fraction")] double fraction,
                                       [Description (" right operand")] DTransform3d right)
    {

    // Each entry is left + fraction * (right - left): fraction 0 gives left, 1 gives right, and
    // values outside 0..1 extrapolate. Interpolating two rotations entry by entry does not in
    // general give a rotation.
    DTransform3d result = new DTransform3d(
        (right.coffxx - left.coffxx) * fraction + left.coffxx,
        (right.coffxy - left.coffxy) * fraction + left.coffxy,
        (right.coffxz - left.coffxz) * fraction + left.coffxz,
        (right.coffxw - left.coffxw) * fraction + left.coffxw,
        (right.coffyx - left.coffyx) * fraction + left.coffyx,
        (right.coffyy - left.coffyy) * fraction + left.coffyy,
        (right.coffyz - left.coffyz) * fraction + left.coffyz,
        (right.coffyw - left.coffyw) * fraction + left.coffyw,
        (right.coffzx - left.coffzx) * fraction + left.coffzx,
        (right.coffzy - left.coffzy) * fraction + left.coffzy,
        (right.coffzz - left.coffzz) * fraction + left.coffzz,
        (right.coffzw - left.coffzw) * fraction + left.coffzw);

    return result;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Test if difference is within tolerance.
 /// </summary>
 /// <param name="right">right operand</param>
 /// <param name="tolerance">tolerance</param>
 /// <returns>bool within tolerance.</returns>
[return : MarshalAs (UnmanagedType.U1)]
public bool IsWithinTolerance ([Description (" right operand")] DTransform3d right, [Description ("tolerance")] double tolerance)
    {
    // The comparison is strict, so a tolerance of 0 or less always returns false, even for
    // identical transforms. The same bound applies to matrix and translation entries, so
    // mixed-unit data may need a tolerance sized for the larger of the two.
    bool result = Math.Abs (this.coffxx - right.coffxx) < tolerance &&
       Math.Abs (this.coffxy - right.coffxy) < tolerance &&
       Math.Abs (this.coffxz - right.coffxz) < tolerance &&
       Math.Abs (this.coffxw - right.coffxw) < tolerance &&
       Math.Abs (this.coffyx - right.coffyx) < tolerance &&
       Math.Abs (this.coffyy - right.coffyy) < tolerance &&
       Math.Abs (this.coffyz - right.coffyz) < tolerance &&
       Math.Abs (this.coffyw - right.coffyw) < tolerance &&
       Math.Abs (this.coffzx - right.coffzx) < tolerance &&
       Math.Abs (this.coffzy - right.coffzy) < tolerance &&
       Math.Abs (this.coffzz - right.coffzz) < tolerance &&
       Math.Abs (this.coffzw - right.coffzw) < tolerance;
    return result;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Test for exact equality between all components.
 /// </summary>
 /// <param name="left">left operand</param>
 /// <param name="right">right operand</param>
 /// <returns>True if regions are equal.</returns>
[return : MarshalAs (UnmanagedType.U1)]
public static bool operator == (DTransform3d left, DTransform3d right)
    {
    // Exact comparison, same rules as Equals, including NaN never comparing equal.
    return DTransform3d.Equals (left, right);
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Test for exact inequality between all components.
 /// </summary>
 /// <param name="left">left operand</param>
 /// <param name="right">right operand</param>
 /// <returns>True if regions are not equal.</returns>
[return : MarshalAs (UnmanagedType.U1)]
public static bool operator != (DTransform3d left, DTransform3d right)
    {
    return !DTransform3d.Equals (left, right);
    }


/*-----------------------------------------------------------------*/
 /// <summary>
 /// Test for exact equality between all components.
 /// </summary>
 /// <param name="left">first region</param>
 /// <param name="right">second region</param>
 /// <returns>True if regions are equal.</returns>
[return : MarshalAs (UnmanagedType.U1)]
public static bool Equals (DTransform3d left, DTransform3d right)
    {
    // Comparison is exact, with no tolerance. A NaN in any entry makes the transform unequal to
    // every transform, including itself.
    bool result = left.coffxx == right.coffxx &&
        left.coffxy == right.coffxy &&
        left.coffxz == right.coffxz &&
        left.coffxw == right.coffxw &&
        left.coffyx == right.coffyx &&
        left.coffyy == right.coffyy &&
        left.coffyz == right.coffyz &&
        left.coffyw == right.coffyw &&
        left.coffzx == right.coffzx &&
        left.coffzy == right.coffzy &&
        left.coffzz == right.coffzz &&
        left.coffzw == right.coffzw;
    return result;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Test for exact equality between all components.
 /// </summary>
 /// <param name="other">Transform to compare to this one.</param>
 /// <returns>True if regions are equal.</returns>
[return : MarshalAs (UnmanagedType.U1)]
public bool Equals (DTransform3d other)
    {
    return Equals (this, other);
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Return the maximum absolute value of any entry.
 /// </summary>
 /// <returns></returns>
public double MaxAbs ()
    {
    double maxAbs;
    double term;
    // The result starts at 0, so an all-zero transform returns 0. NaN entries never pass the >
    // test and are skipped.
    maxAbs = 0.0;
    term = Math.Abs (this.coffxx);
    if (term > 0.0) maxAbs = term;
    term = Math.Abs (this.coffxy);
    if (term > maxAbs) maxAbs = term;
    term = Math.Abs (this.coffxz);
    if (term > maxAbs) maxAbs = term;
    term = Math.Abs (this.coffxw);
    if (term > maxAbs) maxAbs = term;
    term = Math.Abs (this.coffyx);
    if (term > maxAbs) maxAbs = term;
    term = Math.Abs (this.coffyy);
    if (term > maxAbs) maxAbs = term;
    term = Math.Abs (this.coffyz);
    if (term > maxAbs) maxAbs = term;
    term = Math.Abs (this.coffyw);
    if (term > maxAbs) maxAbs = term;
    term = Math.Abs (this.coffzx);
    if (term > maxAbs) maxAbs = term;
    term = Math.Abs (this.coffzy);
    if (term > maxAbs) maxAbs = term;
    term = Math.Abs (this.coffzz);
    if (term > maxAbs) maxAbs = term;
    term = Math.Abs (this.coffzw);
    if (term > maxAbs) maxAbs = term;
    return maxAbs;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Return the maximum absolute difference between the coordinates
 /// of the input transforms.
 /// </summary>
 /// <param name="right">Transform to compare to this one</param>
 /// <returns></returns>
public double MaxAbsDiff (DTransform3d right)
    {
    double maxAbs;
    double term;
    // Starts at 0, so identical transforms return 0. Translation differences count the same as
    // matrix differences.
    maxAbs = 0.0;
    term = Math.Abs (this.coffxx - right.coffxx);
    if (term > 0.0) maxAbs = term;
    term = Math.Abs (this.coffxy - right.coffxy);
    if (term > maxAbs) maxAbs = term;
    term = Math.Abs (this.coffxz - right.coffxz);
    if (term > maxAbs) maxAbs = term;
    term = Math.Abs (this.coffxw - right.coffxw);
    if (term > maxAbs) maxAbs = term;
    term = Math.Abs (this.coffyx - right.coffyx);
    if (term > maxAbs) maxAbs = term;
    term = Math.Abs (this.coffyy - right.coffyy);
    if (term > maxAbs) maxAbs = term;
    term = Math.Abs (this.coffyz - right.coffyz);
    if (term > maxAbs) maxAbs = term;
    term = Math.Abs (this.coffyw - right.coffyw);
    if (term > maxAbs) maxAbs = term;
    term = Math.Abs (this.coffzx - right.coffzx);
    if (term > maxAbs) maxAbs = term;
    term = Math.Abs (this.coffzy - right.coffzy);
    if (term > maxAbs) maxAbs = term;
    term = Math.Abs (this.coffzz - right.coffzz);
    if (term > maxAbs) maxAbs = term;
    term = Math.Abs (this.coffzw - right.coffzw);
    if (term > maxAbs) maxAbs = term;
    return maxAbs;
    }

#endregion

#endregion

#region Constructor and properties


#region Constructors

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Constructor with explicit values for all 9 matrix entries, in row major order.
 /// </summary>
 /// <param name="axx">xx entry</param>
 /// <param name="axy">xy entry</param>
 /// <param name="axz">xz entry</param>
 /// <param name="ayx">yx entry</param>
 /// <param name="ayy">yy entry</param>
 /// <param name="ayz">yz entry</param>
 /// <param name="azx">xz entry</param>
 /// <param name="azy">zy entry</param>
 /// <param name="azz">zz entry</param>
[Description("Constructor with explicit values for all 9 matrix entries, in row major order.")]
public DTransform3d 
        ([Description("xx entry")] double axx, 
         [Description("xy entry")] double axy, 
         [Description("xz entry")] double axz, 
         [Description("yx entry")] double ayx, 
         [Description("yy entry")] double ayy, 
         [Description("yz entry")] double ayz, 
         [Description("xz entry")] double azx, 
         [Description("zy entry")] double azy, 
         [Description("zz entry")] double azz
        )
    {
    // The nine-argument form leaves the translation at zero. It is selected only by argument
    // count, so passing 9 values when 12 were meant silently drops the shift.
    this.coffxx = axx;
    this.coffxy = axy;
    this.coffxz = axz;
    this.coffyx = ayx;
    this.coffyy = ayy;
    this.coffyz = ayz;
    this.coffzx = azx;
    this.coffzy = azy;
    this.coffzz = azz;
    this.coffxw = 0.0;
    this.coffyw = 0.0;
    this.coffzw = 0.0;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Constructor with explicit values for all 12 matrix-and-translation entries.
 /// </summary>
 /// <param name="axx">xx matrix entry</param>
 /// <param name="axy">xy matrix entry</param>
 /// <param name="axz">xz matrix entry</param>
 /// <param name="axw">x entry in translation.</param>
 /// <param name="ayx">yx matrix entry</param>
 /// <param name="ayy">yy matrix entry</param>
 /// <param name="ayz">yz matrix entry</param>
 /// <param name="ayw">y entry in translation.</param>
 /// <param name="azx">zx matrix entry</param>
 /// <param name="azy">zy matrix entry</param>
 /// <param name="azz">zz matrix entry</param>
 /// <param name="azw">z entry in translation.</param>
public DTransform3d 
        (
        [Description("xx matrix entry")] double axx, 
        [Description("xy matrix entry")] double axy, 
        [Description("xz matrix entry")] double axz, 
        [Description("x entry in translation.")] double axw, 
        [Description("yx matrix entry")] double ayx, 
        [Description("yy matrix entry")] double ayy, 
        [Description("yz matrix entry")] double ayz, 
        [Description("y entry in translation.")] double ayw, 
        [Description("zx matrix entry")] double azx, 
        [Description("zy matrix entry")] double azy, 
        [Description("zz matrix entry")] double azz, 
        [Description("z entry in translation.")] double azw
        )
    {
    // Argument order is row by row, with each row's translation entry last: xx, xy, xz, xw, then
    // y, then z.
    this.coffxx = axx;
    this.coffxy = axy;
    this.coffxz = axz;
    this.coffxw = axw;
    
    this.coffyx = ayx;
    this.coffyy = ayy;
    this.coffyz = ayz;
    this.coffyw = ayw;
    
    this.coffzx = azx;
    this.coffzy = azy;
    this.coffzz = azz;
    this.coffzw = azw;
    }

// DMatrix Conversion
 /// <summary>
 /// Constructor with translation part initialized to zero.
 /// </summary>
 /// <param name="matrix">Matrix to copy into the transform.</param>
public DTransform3d ([Description("Matrix to copy into the transform.")] DMatrix3d matrix)
    {
    // Only the nine matrix entries are copied; the translation is set to zero.
    this.coffxx = matrix.coffxx;
    this.coffxy = matrix.coffxy;
    this.coffxz = matrix.coffxz;
    this.coffyx = matrix.coffyx;
    this.coffyy = matrix.coffyy;
    this.coffyz = matrix.coffyz;
    this.coffzx = matrix.coffzx;
    this.coffzy = matrix.coffzy;
    this.coffzz = matrix.coffzz;
    this.coffxw = 0.0;
    this.coffyw = 0.0;
    this.coffzw = 0.0;
    }

#endregion


#region Properties

/*-----------------------------------------------------------------*/
/// <summary>
/// Gets/Sets the value of the translation part of the transform.
/// </summary>
public DPoint3d Translation
    {
    get
        {
        DPoint3d translation = new DPoint3d (this.coffxw, this.coffyw, this.coffzw);
        return translation;
        }

    set
        {
        this.coffxw = value.x;
        this.coffyw = value.y;
        this.coffzw = value.z;
        }
    }

//*-----------------------------------------------------------------*//
 /// <summary>
 /// Access the translation part of the instance as a vector.
 /// This is the same as the point, but is in the form needed for
 /// selected matrix algorithms.
 /// </summary>
public DVector3d TranslationAsDVector3d
    {
    get
        {
        DVector3d translation = new DVector3d (this.coffxw, this.coffyw, this.coffzw);
        return translation;
        }

    set
        {
        this.coffxw = value.x;
        this.coffyw = value.y;
        this.coffzw = value.z;
        }
    }

/*-----------------------------------------------------------------*/
/// <summary>
///    Gets/sets the matrix part of the transform.
/// </summary>
public DMatrix3d Matrix
    {
    get
        {
        DMatrix3d matrix = new DMatrix3d (this.coffxx,
                this.coffxy,
                this.coffxz,
                this.coffyx,
                this.coffyy,
                this.coffyz,
                this.coffzx,
                this.coffzy,
                this.coffzz);
            return matrix;
        }

    set
        {
        // Setting the matrix part leaves the translation unchanged.
        this.coffxx = value.coffxx;
        this.coffxy = value.coffxy;
        this.coffxz = value.coffxz;
        this.coffyx = value.coffyx;
        this.coffyy = value.coffyy;
        this.coffyz = value.coffyz;
        this.coffzx = value.coffzx;
        this.coffzy = value.coffzy;
        this.coffzz = value.coffzz;
        }
    }

/*-----------------------------------------------------------------*/
/// <summary>
/// Gets/sets the transpose of the matrix part of the instance.
/// </summary>
public DMatrix3d MatrixTranspose

    {
    get
        {
        DMatrix3d transpose = new DMatrix3d (
            this.coffxx,
            this.coffyx,
            this.coffzx,
            this.coffxy,
            this.coffyy,
            this.coffzy,
            this.coffxz,
            this.coffyz,
            this.coffzz);

        return transpose;
        }

    set
        {
        // The setter stores the transpose of value, so reading MatrixTranspose back returns the
        // value that was set.
        this.coffxx = value.coffxx;
        this.coffyx = value.coffxy;
        this.coffzx = value.coffxz;

        this.coffxy = value.coffyx;
        this.coffyy = value.coffyy;
        this.coffzy = value.coffyz;

        this.coffxz = value.coffzx;
        this.coffyz = value.coffzy;
        this.coffzz = value.coffzz;
        }
    }
/*-----------------------------------------------------------------*/
 /// <summary>
 /// Return the x row of the matrix representation.
 /// </summary>
public DVector3d RowX
    {
    get
        {
        DVector3d row = new DVector3d (this.coffxx, this.coffxy, this.coffxz);
        return row;
        }
    }

 /// <summary>
 /// Return the y row of the matrix representation.
 /// </summary>
public DVector3d RowY
    {
    get
        {
        DVector3d row = new DVector3d (this.coffyx, this.coffyy, this.coffyz);
        return row;
        }
    }

 /// <summary>
 /// Return the z row of the matrix representation.
 /// </summary>
public DVector3d RowZ
    {
    get
        {
        DVector3d row = new DVector3d (this.coffzx, this.coffzy, this.coffzz);
        return row;
        }
    }

 /// <summary>
 /// Return the x column of the matrix representation.
 /// </summary>
public DVector3d ColumnX
    {
    get
        {
        DVector3d column = new DVector3d (this.coffxx, this.coffyx, this.coffzx);
        return column;
        }
    }
/*-----------------------------------------------------------------*/
 /// <summary>
 /// Return the y column of the matrix representation.
 /// </summary>
public DVector3d ColumnY
    {
    get
        {
        DVector3d column = new DVector3d (this.coffxy, this.coffyy, this.coffzy);
        return column;
        }
    }

 /// <summary>
 /// Return the z column of the matrix representation.
 /// </summary>
public DVector3d ColumnZ
    {
    get
        {
        DVector3d column = new DVector3d (this.coffxz, this.coffyz, this.coffzz);
        return column;
        }
    }
/*-----------------------------------------------------------------*/
/// <summary>
/// Get a specified row of the matrix as a vector
/// </summary>
public DVector3d GetRow ([Description ("Row index (0..2, interpretted cyclically)")] int row)
    {
    // The row index is reduced cyclically, so 3 reads row 0 and -1 reads row 2.
    row = Geometry.Cyclic3dAxis(row);
    DVector3d result;
    result = new DVector3d ();
    if(row == 0)
        {
        result.x = this.coffxx;
        result.y = this.coffxy;
        result.z = this.coffxz;
        }
    else if (row == 1)
        {
        result.x = this.coffyx;
        result.y = this.coffyy;
        result.z = this.coffyz;
        }
    else
        {
        result.x = this.coffzx;
        result.y = this.coffzy;
        result.z = this.coffzz;
        }
    return result;
    }

/*-----------------------------------------------------------------*/
/// <summary>
/// Get a specified column of the matrix as a vector
/// </summary>
public DVector3d GetColumn ([Description ("Column index (0..2, interpretted cyclically)")] int col)
    {
    // The column index is reduced cyclically over three columns, so the translation column cannot
    // be reached here.
    col = Geometry.Cyclic3dAxis(col);
    DVector3d result;
    result = new DVector3d ();
    if(col == 0)
        {
        result.x = this.coffxx;
        result.y = this.coffyx;
        result.z = this.coffzx;
        }
    else if (col == 1)
        {
        result.x = this.coffxy;
        result.y = this.coffyy;
        result.z = this.coffzy;
        }
    else
        {
        result.x = this.coffxz;
        result.y = this.coffyz;
        result.z = this.coffzz;
        }
    return result;
    }

/*-----------------------------------------------------------------*/
/// <summary>
/// Set a specified row of the matrix as a vector
/// </summary>
public void SetRow ([Description ("Row index (0..2, interpretted cyclically)")] int row, [Description ("value")] DVector3d value)
    {
    // Cyclic reduction as in GetRow. Only matrix entries are written; the translation is
    // untouched.
    row = Geometry.Cyclic3dAxis(row);
    if(row == 0)
        {
        this.coffxx = value.x;
        this.coffxy = value.y;
        this.coffxz = value.z;
        }
    else if (row == 1)
        {
        this.coffyx = value.x;
        this.coffyy = value.y;
        this.coffyz = value.z;
        }
    else
        {
        this.coffzx = value.x;
        this.coffzy = value.y;
        this.coffzz = value.z;
        }
    }

/*-----------------------------------------------------------------*/
/// <summary>
/// Set a specified column of the matrix as a vector
/// </summary>
public void SetColumn ([Description ("Column index (0..2, interpretted cyclically)")] int col, [Description ("value")] DVector3d value)
    {
    // Cyclic over three columns, so only the matrix part is written.
    col = Geometry.Cyclic3dAxis(col);
    if(col == 0)
        {
        this.coffxx = value.x;
        this.coffyx = value.y;
        this.coffzx = value.z;
        }
    else if (col == 1)
        {
        this.coffxy = value.x;
        this.coffyy = value.y;
        this.coffzy = value.z;
        }
    else
        {
        this.coffxz = value.x;
        this.coffyz = value.y;
        this.coffzz = value.z;
        }
    }

 /// <summary>
 /// Set all nine matrix entries, from a specified set of columns.
 /// </summary>
public void SetColumns ([Description ("Column 0")] DVector3d column0,
                     [Description ("Column 1")] DVector3d column1,
                     [Description ("Column 2")] DVector3d column2)
    {
    // Each argument fills one column. For example, column0 = (1, 2, 3) sets xx = 1, yx = 2 and zx
    // = 3. The translation is kept.
    coffxx = column0.x;
    coffxy = column1.x;
    coffxz = column2.x;

    coffyx = column0.y;
    coffyy = column1.y;
    coffyz = column2.y;

    coffzx = column0.z;
    coffzy = column1.z;
    coffzz = column2.z;
    }

 /// <summary>
 /// Set all nine matrix entries, from a specified set of rows.
 /// </summary>
public void SetRows ([Description ("Row 0")] DVector3d row0,
                  [Description ("Row 1")] DVector3d row1,
                  [Description ("Row 2")] DVector3d row2)
    {
    // Each argument fills one row. The translation column is kept.
    coffxx = row0.x;
    coffxy = row0.y;
    coffxz = row0.z;

    coffyx = row1.x;
    coffyy = row1.y;
    coffyz = row1.z;

    coffzx = row2.x;
    coffzy = row2.y;
    coffzz = row2.z;
    }

/*-----------------------------------------------------------------*/
/// <summary>
/// Get a specified entry of the transform; column index 3 selects the translation part.
/// </summary>
/// <param name="row">Row index</param>
/// <param name="col">Column index</param>
/// <returns>Entry at specified location.</returns>
public double GetEntry ([Description ("Row index (0..2, interpretted cyclically)")] int row,
        [Description ("Column index (0..2, interpretted cyclically)")] int col)
    {
    // The row index is reduced over three rows and the column index over four. Column 3 selects
    // the translation entry, so column 4 wraps back to 0.
    row = Geometry.Cyclic3dAxis(row);
    col = Geometry.Cyclic4dAxis(col);
    double result;
    if(row == 0)
        {
        if(col == 0)
            result = this.coffxx;
        else if (col == 1)
            result = this.coffxy;
        else if (col == 2)
            result = this.coffxz;
        else
            result = this.coffxw;
        }
    else if (row == 1)
        {
        if(col == 0)
            result = this.coffyx;
        else if (col == 1)
            result = this.coffyy;
        else if (col == 2)
            result = this.coffyz;
        else
            result = this.coffyw;
        }
    else
        {
        if(col == 0)
            result = this.coffzx;
        else if (col == 1)
            result = this.coffzy;
        else if (col == 2)
            result = this.coffzz;
        else
            result = this.coffzw;
        }
    return result;
    }

/*-----------------------------------------------------------------*/
/// <summary>
/// Set a specified entry of the transform; column index 3 selects the translation part.
/// </summary>
public void SetEntry ([Description ("Row index (0..s, interpretted cyclically)")] int row,
         [Description ("Column index (0..3, interpretted cyclically)")] int col, 
         [Description ("value:")] double value)
    {
    // Same index rules as GetEntry: a column index of 3 writes the translation entry.
    row = Geometry.Cyclic3dAxis(row);
    col = Geometry.Cyclic4dAxis(col);

    if(row == 0)
        {
        if (col == 0)
            coffxx = value;
        else if (col == 1)
            coffxy = value;
        else if (col == 2)
            coffxz = value;
        else
            coffxw = value;
        }
    else if (row == 1)
        {
        if (col == 0)
            coffyx = value;
        else if (col == 1)
            coffyy = value;
        else if (col == 2)
            coffyz = value;
        else
            coffyw = value;
        }
    else
        {
        if (col == 0)
            coffzx = value;
        else if (col == 1)
            coffzy = value;
        else if (col == 2)
            coffzz = value;
        else
            coffzw = value;
        }
    }

/// <summary>
/// Format for user display.
/// </summary>
/// <returns>String containing this instances characteristics.</returns>
public override String ToString ()
    {
    // Rows are listed with their translation entry fourth, matching the 12-argument constructor
    // order.
    return String.Format ("<DTransform3d\n rowX=\"{0},{1},{2},{3}\"\n rowY=\"{4},{5},{6},{7}\"\n rowZ=\"{8},{9},{10},{11}\" />",
        coffxx, coffxy, coffxz, coffxw,
        coffyx, coffyy, coffyz, coffyw,
        coffzx, coffzy, coffzz, coffzw);
    }

#endregion

#endregion

#region Builders and other const methods


#region Builders other than Multipliers

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Construct a pure scaling with distinct x,y,z scale factors.
 /// </summary>
 /// <param name="ax">x scale factor</param>
 /// <param name="ay">y scale factor</param>
 /// <param name="az">z scale factor</param>
 /// <returns>Constructed transformation.</returns>
[Description ("Construct a pure scaling with distinct x,y,z scale factors.")]
public static DTransform3d Scale ([Description("x scale factor")] double ax, [Description("y scale factor")] double ay, [Description("z scale factor")] double az)
    {
    // The translation is zero, so the scale is about the origin. Use FromUniformScaleAndFixedPoint
    // to scale about another point.
    DTransform3d result = new DTransform3d(ax, 0.0, 0.0, 0.0, ay, 0.0, 0.0, 0.0, az);
    return result;
    }

 /// <summary>
 /// Construct a pure scale
 /// </summary>
 /// <param name="factor">scale factor</param>
 /// <returns>Constructed transformation.</returns>
[Description ("Construct a pure scale ")]
public static DTransform3d Scale ([Description("scale factor")] double factor)
    {
    // A factor of -1 gives a point reflection through the origin, and 0 collapses everything to
    // the origin.
    DTransform3d result = new DTransform3d(factor, 0.0, 0.0, 0.0, factor, 0.0, 0.0, 0.0, factor);
    return result;
    }

/*-----------------------------------------------------------------*/
/// <summary>
/// Get all entries.
/// </summary>
[Description ("Get all entries.")]
public void Get ([Description ("xx entry")] out double axx, [Description ("xy entry")] out double axy, [Description("xy entry")] out double axz, [Description("xw entry")] out double axw, [Description("yx entry")] out double ayx, [Description("yy entry")] out double ayy,
            [Description("yz entry")] out double ayz, [Description("yw entry")] out double ayw, [Description("zx entry")] out double azx, [Description("zy entry")] out double azy, [Description("zz entry")] out double azz, [Description("zw entry")] out double azw)
    {
    axx = this.coffxx;
    axy = this.coffxy;
    axz = this.coffxz;

    ayx = this.coffyx;
    ayy = this.coffyy;
    ayz = this.coffyz;

    azx = this.coffzx;
    azy = this.coffzy;
    azz = this.coffzz;

    axw = this.coffxw;
    ayw = this.coffyw;
    azw = this.coffzw;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Initialize a matrix representing rotation around a vector.
 /// The translation part of the transform is set to zero.
 /// </summary>
 /// <param name="axis">Axis of rotation</param>
 /// <param name="angle">Angle to rotate</param>
[Description ("Initialize a matrix representing rotation around a vector." +
"The translation part of the transform is set to zero.")]
public static DTransform3d Rotation ([Description("Axis of rotation")] DVector3d axis, [Description("Angle to rotate")] Angle angle)
    {
    DTransform3d result = DTransform3d.Identity;
    // Variable roles: mcc holds cos(angle), ss holds sin(angle), and cc holds 1 - cos(angle). s
    // first holds the angle in radians and is reused further down as a temporary.
    double a, c, s, x, y, z, xys, yzs, xzs, cc, ss, mcc;

    s = angle.Radians;
    // Cos and sin are taken once, before normalizing, so the zero-axis exit still costs only one
    // normalization attempt.
    mcc = Math.Cos(s);
    ss = Math.Sin(s);
    cc = 1.0 - mcc;

    DVector3d normal = axis;
    // NormalizeInPlace both scales the axis to unit length and returns the original length. A zero
    // axis has no direction to rotate about, so the identity is returned unchanged rather than
    // producing NaNs from a 0/0 normalization.
    if (normal.NormalizeInPlace () == 0.0)
        return result;

    x = normal.x;
    // The first pass fills the symmetric part (1 - cos) * n nᵀ. The xy, xz and yz products are
    // stored once and copied to the mirrored entries, so the matrix stays exactly symmetric before
    // the skew terms are added.
    result.coffxx = x*x*cc;
    xys = normal.y*normal.x*cc;
    result.coffxy = xys;
    xzs = normal.z*normal.x*cc;
    result.coffxz = xzs;

    result.coffyx = xys;
    y = normal.y;
    result.coffyy = y*y*cc;
    yzs = normal.z*normal.y*cc;
    result.coffyz = yzs;

    result.coffzx = xzs;
    result.coffzy = yzs;
    z = normal.z;
    result.coffzz = z*z*cc;

    // The second pass adds cos on the diagonal and the skew-symmetric sin * [n]x terms (Rodrigues'
    // rotation formula). Signs follow the right-hand rule: for axis (0, 0, 1) and 90 degrees, (1,
    // 0, 0) maps to (0, 1, 0).
    result.coffxx += mcc;
    a =  normal.z * ss;
    result.coffxy -= a;
    c = normal.y * ss;
    result.coffxz += c;

    result.coffyx += a;
    result.coffyy += mcc;
    // s is reused here; the angle in radians is no longer needed once cos and sin are taken.
    s = normal.x * ss;
    result.coffyz -= s;

    result.coffzx -= c;
    result.coffzy += s;
    result.coffzz += mcc;

    return result;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Initialize a matrix representing rotation around a vector.
 /// The translation part of the transform is set to zero.
 /// </summary>
[Description ("Initialize a matrix representing rotation around a vector." +
"The translation part of the transform is set to zero.")]
public static DTransform3d Rotation ([Description("Select x,y, or z axis")] int axisIndex, [Description("Angle to rotate")] Angle angle)
    {
    // The axis index is reduced cyclically, so 3 selects x again and -1 selects z, as for the
    // other index-taking members of this struct.
    axisIndex = Geometry.Cyclic3dAxis (axisIndex);
    double c = angle.Cos;
    double s = angle.Sin;
    if (axisIndex == 0)
        {
        // Rotation about x turns y toward z: with a 90 degree angle, (0, 1, 0) maps to (0, 0, 1).
        DTransform3d result = new DTransform3d(
                1.0, 0.0, 0.0, 0.0,
                0.0,   c,  -s, 0.0,
                0.0,   s,   c, 0.0);
        return result;
        }
    else if (axisIndex == 1)
        {
        // For the y axis the sine signs are placed so that z turns toward x, keeping the
        // right-hand rule: with a 90 degree angle, (0, 0, 1) maps to (1, 0, 0).
        DTransform3d result = new DTransform3d(
                c, 0.0,   s, 0.0,
                0.0, 1.0,0.0, 0.0,
               -s, 0.0,   c, 0.0);
        return result;
        }
    else
        {
        // Rotation about z turns x toward y: with a 90 degree angle, (1, 0, 0) maps to (0, 1, 0).
        DTransform3d result = new DTransform3d(
                 c,  -s, 0.0, 0.0,
                 s,   c, 0.0, 0.0,
               0.0, 0.0, 1.0, 0.0);
        return result;
        }
    }


/*-----------------------------------------------------------------*/
 /// <summary>
 /// Initialize as a directional scale.
 /// The translation part of the transform is set to zero.
 /// Returns false and uniform scale in all directions if the
 /// vector is zero.
 /// </summary>
 /// <param name="direction">Scaling direction</param>
 /// <param name="scale">scale factor.  May be negative to achieve mirroring.</param>
 /// <param name="result">constructed directional scale.</param>
[return : MarshalAs (UnmanagedType.U1)]
[Description ("Initialize as a directional scale." +
"The translation part of the transform is set to zero." +
"Returns false and uniform scale in all directions if the " +
"vector is zero.")]
public static bool TryDirectionalScale ([Description ("Scaling direction")] DVector3d direction, [Description ("scale factor.  May be negative to achieve mirroring.")] double scale, [Description ("constructed directional scale.")] out DTransform3d result)
    {
    // result starts as the identity, and only the outer-product increments are added to it in the
    // success branch.
    result = DTransform3d.Identity;
    double a,db,dc,dd,de,df,dg;
    double origMag;
    DVector3d unitVector;
    DTransform3d defaultResult;

    // The matrix built here is I + (scale - 1) u uᵀ for the unit direction u. Components along u
    // are multiplied by scale, and components perpendicular to u are kept. For direction (0, 0, 2)
    // and scale 3, only the zz entry changes, from 1 to 3. A scale of -1 gives a mirror through
    // the plane perpendicular to u.
    if (direction.TryNormalize (out unitVector, out origMag))
        {
        a = scale - 1.0;
        dg = unitVector.x;
        result.coffxx += dg * dg * a;
        dd = unitVector.y * unitVector.x * a;
        result.coffxy += dd;
        dc = unitVector.z * unitVector.x * a;
        result.coffxz += dc;
        result.coffyx += dd;
        df = unitVector.y;
        result.coffyy += df * df * a;
        db = unitVector.z * unitVector.y * a;
        result.coffyz += db;
        result.coffzx += dc;
        result.coffzy += db;
        de = unitVector.z;
        result.coffzz += de *de * a;
        return true;
        }
    else
        {
        // A direction that cannot be normalized falls back to a uniform scale in every direction,
        // so the out value is still usable. The false return marks that fallback.
        defaultResult = DTransform3d.Scale (scale);
        result = defaultResult;
        return false;
        }
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// <para>
 /// Multiply a point, placeing ther result back into the point.
 /// </para>
 /// <para>
 /// Replace "point" with its image through the transformation.
/// </para>
 /// </summary>
 /// <param name="point">Point to multiply and replace.</param>

[Description ("Multiply a point, placeing ther result back into the point.")]
public void MultiplyInPlace ([Description ("Point to multiply and replace.")] ref DPoint3d point)
    {
    // The copy is required because point.x is overwritten before the y and z rows are computed.
    // Without it, later rows would read the new x.
    DPoint3d comp = point;
    point.x = (comp.z * this.coffxz) + (comp.y * this.coffxy) + (comp.x * this.coffxx) + this.coffxw;
    point.y = (comp.z * this.coffyz) + (comp.y * this.coffyy) + (comp.x * this.coffyx) + this.coffyw;
    point.z = (comp.z * this.coffzz) + (comp.y * this.coffzy) + (comp.x * this.coffzx) + this.coffzw;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Multiply a vector in place. This uses only the matrix part of a
 ///     DTransform3d.
 ///     The translation part of the DTransform3d is only added by the
 ///      corresponding Multiply method with a Point argument.
 /// </summary>
 /// <param name="vector">Vector to multiply and replace</param>
[Description ("Multiply a vector in place. " +
"This uses only the matrix part of a DTransform3d." +
    "     The translation part of the DTransform3d is only added by the " +
     "     corresponding Multiply method with a Point argument.")]
public void MultiplyInPlace ([Description ("Vector to multiply and replace")] ref DVector3d vector)
    {
    // Copying before writing keeps y and z computed from the original x.
    DVector3d comp = vector;
    vector.x = (comp.z * this.coffxz) + (comp.y * this.coffxy) + (comp.x * this.coffxx);
    vector.y = (comp.z * this.coffyz) + (comp.y * this.coffyy) + (comp.x * this.coffyx);
    vector.z = (comp.z * this.coffzz) + (comp.y * this.coffzy) + (comp.x * this.coffzx);
    }
/*-----------------------------------------------------------------*/
 /// <summary>
 /// Multiply the transposed matrix times a vector in place. This uses only the matrix part of a
 ///     DTransform3d.
 ///     The translation part of the DTransform3d is only added by the
 ///      corresponding Multiply method with a Point argument.
 /// </summary>
 /// <param name="vector">Vector to multiply and replace</param>
[Description ("Multiply the transposed matrix times a vector in place. " +
"This uses only the matrix part of a DTransform3d." +
    "     The translation part of the DTransform3d is only added by the " +
     "     corresponding Multiply method with a Point argument.")]
public void MultiplyTransposeInPlace ([Description ("Vector to multiply and replace")] ref DVector3d vector)
    {
    // Transpose multiply reads down the columns (xx, yx, zx, ...). The copy keeps later rows
    // reading the original components.
    DVector3d comp = vector;
    vector.x = (comp.z * this.coffzx) + (comp.y * this.coffyx) + (comp.x * this.coffxx);
    vector.y = (comp.z * this.coffzy) + (comp.y * this.coffyy) + (comp.x * this.coffxy);
    vector.z = (comp.z * this.coffzz) + (comp.y * this.coffyz) + (comp.x * this.coffxz);
    }
/// <summary>
/// Multiply points in place.
/// </summary>
/// <param name="source">points to transform.</param>
[Description ("Multiply points in place.")]
public void MultiplyArrayInPlace ([Description ("points to transform.")] IList<DPoint3d> source)
    {
    int i, n;
    n = source.Count;
    DPoint3d point, comp;
    point = new DPoint3d ();
    comp = new DPoint3d ();
    for (i = 0; i < n; i++)
        {
        // Each element is read out, transformed and written back through the indexer because IList
        // of a struct returns copies. Changing a local copy alone would leave the list untouched.
        point = source[i];
        comp.x = (point.z * this.coffxz) + (point.y * this.coffxy) + (point.x * this.coffxx) + this.coffxw;
        comp.y = (point.z * this.coffyz) + (point.y * this.coffyy) + (point.x * this.coffyx) + this.coffyw;
        comp.z = (point.z * this.coffzz) + (point.y * this.coffzy) + (point.x * this.coffzx) + this.coffzw;
        source[i] = comp;
        }

    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// <para>
 /// Multiply vectors in place. This uses only the matrix part of a
 ///     DTransform3d.
 ///     The translation part of the DTransform3d is only added by the
 ///      corresponding Multiply method with a Point argument.
 /// </para>
 ///
 /// </summary>
 /// <param name="source">vectors to transform.</param>
[Description ("Multiply vectors in place. This uses only the matrix part of a DTransform3d." +
"     The translation part of the DTransform3d is only added by the " +
 "     corresponding Multiply method with a Point argument.")]
public void MultiplyArrayInPlace ([Description ("vectors to transform.")] IList<DVector3d> source)
    {
    int i, n;
    n = source.Count;
    DVector3d vector, comp;
    vector = new DVector3d ();
    comp = new DVector3d ();
    for (i = 0; i < n; i++)
        {
        // Read, transform and write back by index, as for points, without adding translation.
        vector = source[i];
        comp.x = (vector.z * this.coffxz) + (vector.y * this.coffxy) + (vector.x * this.coffxx);
        comp.y = (vector.z * this.coffyz) + (vector.y * this.coffyy) + (vector.x * this.coffyx);
        comp.z = (vector.z * this.coffzz) + (vector.y * this.coffzy) + (vector.x * this.coffzx);
        source[i] = comp;
        }
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// <para>
 /// Multiply the transpose of the matrix times vectors in place. This uses only the matrix part of a
 ///     DTransform3d.
 ///     The translation part of the DTransform3d is only added by the
 ///      corresponding Multiply method with a Point argument.
 /// </para>
 ///
 /// </summary>
 /// <param name="source">vectors to transform.</param>
[Description ("Multiply the transpose of the matrix times vectors in place. " +
"This uses only the matrix part of a DTransform3d." +
"     The translation part of the DTransform3d is only added by the " +
 "     corresponding Multiply method with a Point argument.")]
public void MultiplyTransposeArrayInPlace ([Description ("vectors to transform.")] IList<DVector3d> source)
    {
    int i, n;
    n = source.Count;
    DVector3d vector, comp;
    vector = new DVector3d ();
    comp = new DVector3d ();
    for (i = 0; i < n; i++)
        {
        // Transpose rows are the matrix columns. The translation is not used.
        vector = source[i];
        comp.x = (vector.z * this.coffzx) + (vector.y * this.coffyx) + (vector.x * this.coffxx);
        comp.y = (vector.z * this.coffzy) + (vector.y * this.coffyy) + (vector.x * this.coffxy);
        comp.z = (vector.z * this.coffzz) + (vector.y * this.coffyz) + (vector.x * this.coffxz);
        source[i] = comp;
        }
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Multiply weighted points in place.
 /// </summary>
 /// <param name="points">Points to transform</param>
 /// <param name="weights">Corresponding weights</param>
[Description ("Multiply weighted points in place.")]
public void MultiplyWeightedArrayInPlace ([Description ("Points to transform")] IList<DPoint3d> points, [Description ("Corresponding weights")] IList<Double> weights)
    {
    // A null weights list means unweighted points, which take the ordinary path with full
    // translation.
    if (null == weights)
        this.MultiplyArrayInPlace (points);
    else
        {
        int i;
        double weight;
        int n;
        n = points.Count;
        DPoint3d point, comp;
        point = new DPoint3d ();
        comp = new DPoint3d ();
        for (i = 0; i < n; i++)
            {
            point = points[i];
            weight = weights[i];
            // Weighted points store (w*x, w*y, w*z). The translation must be scaled by the same w
            // so the result is still a weighted point. With w = 1 this matches the unweighted
            // multiply. The weights list must have at least as many entries as points, or the
            // indexer throws.
            comp.x = (point.z * this.coffxz) + (point.y * this.coffxy) + (point.x * this.coffxx) + (this.coffxw * weight);
            comp.y = (point.z * this.coffyz) + (point.y * this.coffyy) + (point.x * this.coffyx) + (this.coffyw * weight);
            comp.z = (point.z * this.coffzz) + (point.y * this.coffzy) + (point.x * this.coffzx) + (this.coffzw * weight);
            points[i] = comp;
            }
        }
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// <para>
 /// Multiply the transpose of the matrix times a vector.
 /// This uses only the matrix part of a DTransform3d.
///     The translation part of the DTransform3d is only added by the
///      corresponding Multiply method with a Point argument.
 /// </para>
 /// </summary>
 /// <param name="vector">right side of multiplication</param>
 /// <returns>Matrix transpose times vector</returns>
[Description("Multiply the transposed matrix times a vector." +
"This uses only the matrix part of a DTransform3d." +
    "     The translation part of the DTransform3d is only added by the " +
     "     corresponding Multiply method with a Point argument.")]
    public DVector3d MultiplyTranspose ([Description ("right side of multiplication")] DVector3d vector)
    {
    DVector3d result;
    result = new DVector3d ();
    // Transpose multiply uses the matrix columns as rows and never uses the translation.
    result.x = (this.coffzx * vector.z) + (this.coffyx * vector.y) + (this.coffxx * vector.x);
    result.y = (this.coffzy * vector.z) + (this.coffyy * vector.y) + (this.coffxy * vector.x);
    result.z = (this.coffzz * vector.z) + (this.coffyz * vector.y) + (this.coffxz * vector.x);
    return result;
    }

/// <summary>
/// Multiply points.
/// </summary>
/// <param name="result">Transformed points</param>
/// <param name="source">Original points.</param>
[Description ("Multiply points.")]
public void MultiplyArray ([Description ("Transformed points")] IList<DPoint3d> result, [Description ("Original points.")] IEnumerable<DPoint3d> source)
    {
    IEnumerator<DPoint3d> e;
    DPoint3d point, comp;
    point = new DPoint3d ();
    comp = new DPoint3d ();
    // result is cleared before source is read. If result and source are the same list, the source
    // is emptied first and nothing is produced, so callers must pass distinct collections.
    result.Clear ();
    e = source.GetEnumerator ();
    try
        {
        while (e.MoveNext ())
            {
            point = e.Current;
            comp.x = (point.z * this.coffxz) + (point.y * this.coffxy) + (point.x * this.coffxx) + this.coffxw;
            comp.y = (point.z * this.coffyz) + (point.y * this.coffyy) + (point.x * this.coffyx) + this.coffyw;
            comp.z = (point.z * this.coffzz) + (point.y * this.coffzy) + (point.x * this.coffzx) + this.coffzw;
            result.Add (comp);
            }
        }
    finally
        {
        if (e != null) e.Dispose ();
        }
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// <para>
 /// Multiply vectors.
 /// This uses only the matrix part of a DTransform3d.
 /// </para>
 /// </summary>
 /// <param name="source">Original vectors</param>
 /// <param name="result">Transformed vectors</param>
  [Description ("Multiply vectors." +
  "This uses only the matrix part of a DTransform3d." +
    "     The translation part of the DTransform3d is only added by the " +
     "     corresponding Multiply method with a Point argument.")]
public void MultiplyArray ([Description ("Transformed vectors")] IList<DVector3d> result, [Description ("Original vectors")] IEnumerable<DVector3d> source)
    {
    IEnumerator<DVector3d> e;
    DVector3d source0, comp;
    source0 = new DVector3d ();
    comp = new DVector3d ();
    // As for the point version, result is cleared before reading source, so the two must be
    // distinct collections.
    result.Clear ();
    e = source.GetEnumerator ();
    try
        {
        while (e.MoveNext ())
            {
            source0 = e.Current;
            comp.x = (source0.z * this.coffxz) + (source0.y * this.coffxy) + (source0.x * this.coffxx);
            comp.y = (source0.z * this.coffyz) + (source0.y * this.coffyy) + (source0.x * this.coffyx);
            comp.z = (source0.z * this.coffzz) + (source0.y * this.coffzy) + (source0.x * this.coffzx);
            result.Add (comp);
            }
        }
    finally
        {
        if (e != null) e.Dispose ();
        }
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Multiply the transposed matrix times vectors.
 /// This uses only the matrix part of a DTransform3d.
///     The translation part of the DTransform3d is only added by the
///      corresponding Multiply method with a Point argument.
 /// </summary>
 /// <param name="result">Transformed Vectors</param>
 /// <param name="source">Original vectors</param>
[Description("Multiply the transposed matrix times vectors." +
"This uses only the matrix part of a DTransform3d." +
    "     The translation part of the DTransform3d is only added by the " +
     "     corresponding Multiply method with a Point argument.")]
public void MultiplyTransposeArray ([Description ("Transformed Vectors")] IList<DVector3d> result, [Description("Original vectors")] IEnumerable<DVector3d> source)
    {
    IEnumerator<DVector3d> e;
    DVector3d source0 = new DVector3d ();
    DVector3d comp = new DVector3d ();
    // result is cleared before reading source, so the two must be distinct collections.
    result.Clear ();
    e = source.GetEnumerator ();
    try
        {
        while (e.MoveNext ())
            {
            source0 = e.Current;
            comp.x = (source0.z * this.coffzx) + (source0.y * this.coffyx) + (source0.x * this.coffxx);
            comp.y = (source0.z * this.coffzy) + (source0.y * this.coffyy) + (source0.x * this.coffxy);
            comp.z = (source0.z * this.coffzz) + (source0.y * this.coffyz) + (source0.x * this.coffxz);
            result.Add (comp);
            }
        }
    finally
        {
        if (e != null) e.Dispose ();
        }
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// <para>
 /// Multiply weighted points.
 /// </para>
 /// </summary>
 /// <param name="source">Original points</param>
 /// <param name="result">Transformed points; these have the same weights as the corresponding input points.</param>
 /// <param name="weights">weights</param>
[Description ("Multiply weighted points.")]
public void MultiplyWeightedArray ([Description ("Transformed points; these have the same weights as the corresponding input points.")] IList<DPoint3d> result, [Description("Original points")] IEnumerable<DPoint3d> source, [Description("weights")] IEnumerable<Double> weights)
    {
    double weight;
    // result is cleared before either sequence is read, so result must not be one of the inputs.
    result.Clear ();
    var point = source.GetEnumerator ();
    var w = weights.GetEnumerator ();
    DPoint3d source0;
    DPoint3d comp;
    source0 = new DPoint3d ();
    comp = new DPoint3d ();
    // Points and weights are paired in step, and output stops at the shorter sequence. Each
    // translation term is scaled by the point's weight, as in the in-place version.
    if (point.MoveNext ())
        {
        while (w.MoveNext ())
            {
            source0 = point.Current;
            weight = w.Current;
            comp.x = (source0.z * this.coffxz) + (source0.y * this.coffxy) + (source0.x * this.coffxx) + (this.coffxw * weight);
            comp.y = (source0.z * this.coffyz) + (source0.y * this.coffyy) + (source0.x * this.coffyx) + (this.coffyw * weight);
            comp.z = (source0.z * this.coffzz) + (source0.y * this.coffzy) + (source0.x * this.coffzx) + (this.coffzw * weight);
            result.Add (comp);
            if (!point.MoveNext ())
                {
                break;
                }
            }
        }
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Returns the sum of squared entries.
 /// </summary>
[Description ("Returns the sum of squared entries.")]
public double SumSquares ()
    {
    double a, b, c, d, e, f, g, h, i, j, k, l;
    a = this.coffxx;    b = this.coffxy;    c = this.coffxz;    d = this.coffxw;
    e = this.coffyx;    f = this.coffyy;    g = this.coffyz;    h = this.coffyw;
    i = this.coffzx;    j = this.coffzy;    k = this.coffzz;    l = this.coffzw;
    // All 12 entries are included, so translation magnitude affects the sum as much as the matrix
    // entries do.
    return a*a + b*b +  c*c + d*d + e*e + f*f + g*g + h*h + i*i + j*j +  k*k + l*l;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Returns the sum of squares of the diagonal entries
 ///  of the matrix part.
 /// </summary>
[Description ("Returns the sum of squares of the diagonal entries " +
" of the matrix part.")]
public double SumDiagonalSquares ()
    {
    double a = this.coffxx;
    double b = this.coffyy;
    double c = this.coffzz;
    return a*a + b*b + c*c;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Computes the sum of squares of the off-diagonal entries
 ///  of the matrix part, including the translation entries.
 /// </summary>
[Description ("Computes the sum of squares of the off-diagonal entries " +
" of the matrix part.")]
public double SumOffDiagonalSquares ()
    {
    // The translation entries g, h and i are counted together with the six off-diagonal matrix
    // entries.
    double a = this.coffxy;
    double b = this.coffxz;
    double c = this.coffyx;
    double d = this.coffyz;
    double e = this.coffzx;
    double f = this.coffzy;
    double g = this.coffxw;
    double h = this.coffyw;
    double i = this.coffzw;
    return a*a + b*b + c*c + d*d + e*e + f*f + g*g + h*h + i*i;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Returns the range of the absolute values of the
 /// diagonal entries
 ///  of the matrix part.
 /// </summary>
 /// <param name="aMin">Minumum absolute value.</param>
 /// <param name="aMax">Maximum absolute value.</param>
[Description ("Returns the range of the absolute values of the " +
"diagonal entries " +
" of the matrix part.")]
public void DiagonalAbsRange ([Description ("Minumum absolute value.")] out double aMin, [Description("Maximum absolute value.")] out double aMax)
    {
    double a = Math.Abs (this.coffxx);
    // Both bounds start at |xx|, so a single update per remaining diagonal entry gives the full
    // range.
    aMax = aMin = a;
    Geometry.UpdateMinMax (ref aMin, ref aMax, Math.Abs (this.coffyy));
    Geometry.UpdateMinMax (ref aMin, ref aMax, Math.Abs (this.coffzz));
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Compute the minimum and maximum signed range of diagonal entries.
 /// </summary>
 /// <param name="aMin">Signed minimum on diagonal</param>
 /// <param name="aMax">Signed maximum on diagonal</param>
[Description ("Compute the minimum and maximum signed range of diagonal entries.")]
public void DiagonalSignedRange ([Description("Signed minimum on diagonal")] out double aMin, [Description("Signed maximum on diagonal")] out double aMax)
    {
    double a = this.coffxx;
    // Both bounds start at the signed xx entry. The translation column is not part of the
    // diagonal.
    aMax = aMin = a;
    Geometry.UpdateMinMax (ref aMin, ref aMax, this.coffyy);
    Geometry.UpdateMinMax (ref aMin, ref aMax, this.coffzz);
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Compute the minimum and maximum absolute values of off-diagonal entries.
 /// </summary>
 /// <param name="minValue">Minimum absolute off-diagonal</param>
 /// <param name="maxValue">Maximum absolute off-diagonal</param>
[Description ("Compute the minimum and maximum absolute values of off-diagonal entries.")]
public void OffDiagonalAbsRange ([Description ("Minimum absolute off-diagonal")] out double minValue, [Description("Maximum absolute off-diagonal")] out double maxValue)
    {
    // The range is seeded with |coffxy|, so updating again with coffxy leaves it unchanged. The
    // translation entries are included with the off-diagonal matrix entries.
    double maxValue0 = Math.Abs (this.coffxy);
    double minValue0 = maxValue0;
    Geometry.UpdateMinMax (ref minValue0, ref maxValue0, Math.Abs (this.coffxy));
    Geometry.UpdateMinMax (ref minValue0, ref maxValue0, Math.Abs (this.coffxz));
    Geometry.UpdateMinMax (ref minValue0, ref maxValue0, Math.Abs (this.coffyx));
    Geometry.UpdateMinMax (ref minValue0, ref maxValue0, Math.Abs (this.coffyz));
    Geometry.UpdateMinMax (ref minValue0, ref maxValue0, Math.Abs (this.coffzx));
    Geometry.UpdateMinMax (ref minValue0, ref maxValue0, Math.Abs (this.coffzy));
    Geometry.UpdateMinMax (ref minValue0, ref maxValue0, Math.Abs (this.coffxw));
    Geometry.UpdateMinMax (ref minValue0, ref maxValue0, Math.Abs (this.coffyw));
    Geometry.UpdateMinMax (ref minValue0, ref maxValue0, Math.Abs (this.coffzw));
    minValue = minValue0;
    maxValue = maxValue0;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Compute the minimum and maximum signed range of off-diagonal entries.
 /// </summary>
 /// <param name="minValue">Signed minimum off diagonal.</param>
 /// <param name="maxValue">Signed maximum off diagonal.</param>
[Description ("Compute the minimum and maximum signed range of off-diagonal entries.")]
public void OffDiagonalSignedRange ([Description ("Signed minimum off diagonal.")] out double minValue, [Description ("Signed maximum off diagonal.")] out double maxValue)
    {
    // Seeded with coffxy, so the repeated update is neutral. Translation entries take part in the
    // signed range as well.
    double maxValue0 = this.coffxy;
    double minValue0 = maxValue0;
    Geometry.UpdateMinMax (ref minValue0, ref maxValue0, this.coffxy);
    Geometry.UpdateMinMax (ref minValue0, ref maxValue0, this.coffxz);
    Geometry.UpdateMinMax (ref minValue0, ref maxValue0, this.coffyx);
    Geometry.UpdateMinMax (ref minValue0, ref maxValue0, this.coffyz);
    Geometry.UpdateMinMax (ref minValue0, ref maxValue0, this.coffzx);
    Geometry.UpdateMinMax (ref minValue0, ref maxValue0, this.coffzy);
    Geometry.UpdateMinMax (ref minValue0, ref maxValue0, this.coffxw);
    Geometry.UpdateMinMax (ref minValue0, ref maxValue0, this.coffyw);
    Geometry.UpdateMinMax (ref minValue0, ref maxValue0, this.coffzw);
    minValue = minValue0;
    maxValue = maxValue0;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Multiply a vector.
 /// This uses only the matrix part of a DTransform3d.
 ///     The translation part of the DTransform3d is only added by the
 ///      corresponding Multiply method with coordinates of a point.
 /// </summary>
 /// <param name="ax">vector x component</param>
 /// <param name="ay">vector y component</param>
 /// <param name="az">vector z component</param>
 /// <returns>Transformed vector</returns>
public DVector3d MultiplyVector ([Description ("vector x component")] double ax, [Description ("vector y component")] double ay, [Description ("vector z component")] double az)
    {
    DVector3d product = new DVector3d (
        this.coffxx * ax + this.coffxy * ay + this.coffxz * az,
        this.coffyx * ax + this.coffyy * ay + this.coffyz * az,
        this.coffzx * ax + this.coffzy * ay +  this.coffzz * az);
    return product;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Multiply a point.
 /// </summary>
 /// <param name="ax">point x component</param>
 /// <param name="ay">point y component</param>
 /// <param name="az">point z component</param>
 /// <returns>Transformed point</returns>
public DPoint3d MultiplyPoint ([Description ("point x component")] double ax, [Description ("point y component")] double ay, [Description ("point z component")] double az)
    {
    DPoint3d product = new DPoint3d (
        this.coffxx * ax + this.coffxy * ay + this.coffxz * az + this.coffxw,
        this.coffyx * ax + this.coffyy * ay + this.coffyz * az + this.coffyw,
             this.coffzx * ax + this.coffzy * ay + this.coffzz * az + this.coffzw);
    return product;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Returns a transform based on a matrix and translation.
 /// </summary>
 /// <param name="matrix">Matrix part</param>
 /// <param name="vector">Translation part</param>
 /// <returns>Transform with input elements</returns>
public static DTransform3d FromMatrixAndTranslation ([Description("Matrix part")] DMatrix3d matrix, [Description("Translation part")] DVector3d vector)
    {
    DTransform3d result = new DTransform3d (
            matrix.coffxx, matrix.coffxy, matrix.coffxz, vector.x,
            matrix.coffyx, matrix.coffyy, matrix.coffyz, vector.y,
            matrix.coffzx, matrix.coffzy, matrix.coffzz, vector.z);
    return result;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Returns a transform based on a matrix and translation.
 /// </summary>
 /// <param name="matrix">Matrix part</param>
 /// <param name="point">Translation part</param>
 /// <returns>Transform with input elements</returns>
public static DTransform3d FromMatrixAndTranslation ([Description("Matrix part")] DMatrix3d matrix, [Description("Translation part")] DPoint3d point)
    {
    DTransform3d result = new DTransform3d (
        matrix.coffxx, matrix.coffxy, matrix.coffxz, point.x,
        matrix.coffyx, matrix.coffyy, matrix.coffyz, point.y,
        matrix.coffzx, matrix.coffzy, matrix.coffzz, point.z);
    return result;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Returns a transformation with given translation part, and identity
 /// matrix part.
 /// </summary>
 /// <param name="x">x translation</param>
 /// <param name="y">y translation</param>
 /// <param name="z">z translation</param>
 /// <returns>Transform with input elements</returns>
public static DTransform3d FromTranslation ([Description("x translation")] double x, [Description("y translation")] double y, [Description("z translation")] double z)
    {
    // The identity matrix part means vectors are unaffected. Only points move by (x, y, z).
    DTransform3d result = new DTransform3d (
        1.0, 0.0, 0.0, x,
        0.0, 1.0, 0.0, y,
             0.0, 0.0, 1.0, z);
    return result;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Returns a transformation with given translation part, and identity
 /// matrix part.
 /// </summary>
 /// <param name="vector">Translation part</param>
 /// <returns>Transform described above</returns>
public static DTransform3d FromTranslation ([Description("Translation part")] DVector3d vector)
    {
    DTransform3d result = new DTransform3d (
        1.0, 0.0, 0.0, vector.x,
        0.0, 1.0, 0.0, vector.y,
             0.0, 0.0, 1.0, vector.z);
    return result;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Returns a transformation with given translation part, and identity
 /// matrix part.
 /// </summary>
 /// <param name="point">Translation part</param>
 /// <returns>Transformation described above</returns>
public static DTransform3d FromTranslation ([Description("Translation part")] DPoint3d point)
    {
    DTransform3d result = new DTransform3d (
        1.0, 0.0, 0.0, point.x,
        0.0, 1.0, 0.0, point.y,
             0.0, 0.0, 1.0, point.z);
    return result;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Compute the inverse transform.
 /// Returns false and identity if the matrix part is singular.
 /// </summary>
 /// <param name="result"> inverse or identity</param>
[return : MarshalAs (UnmanagedType.U1)]
public bool TryInvert ([Description ("inverse or identity")] out DTransform3d result)
    {
    // Assigned first so the out parameter holds the identity on the failure path.
    result = DTransform3d.Identity;
    DMatrix3d matrixInv;
    DVector3d shift;
    DTransform3d result1;
    matrixInv = new DMatrix3d ();
    DMatrix3d matrix = this.Matrix;
    // A singular matrix part leaves result as the identity set above and returns false, so the out
    // value is defined on every path.
    if (matrix.TryInvert (out matrixInv))
        {
        DVector3d userShift = this.TranslationAsDVector3d;
        // The inverse translation is -M⁻¹ * t. For the identity matrix with translation (3, 0, 0),
        // the inverse translation is (-3, 0, 0).
        shift = -matrixInv * userShift;
        result1 = FromMatrixAndTranslation (matrixInv, shift);
        result = result1;
        return true;
        }
    return false;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Return a transform with given origin,  with its columns created from the
 ///     given vectors.
 /// </summary>
 /// <param name="origin">Copied to translation part of instance.</param>
 /// <param name="xVector">Copied to x column of matrix part.</param>
 /// <param name="yVector">Copied to y column of matrix part.</param>
 /// <param name="zVector">Copied to z column of matrix part.</param>
public static DTransform3d FromOriginAndColumnPoints ([Description ("Copied to translation part of instance.")] DPoint3d origin,
                                 [Description ("Copied to x column of matrix part.")] DVector3d xVector,
                                 [Description ("Copied to y column of matrix part.")] DVector3d yVector,
                                 [Description ("Copied to z column of matrix part.")] DVector3d zVector)
    {
    // The vectors become columns, not rows. xVector is the image of local (1, 0, 0) relative to
    // the origin.
    DTransform3d result = new DTransform3d (
        xVector.x, yVector.x, zVector.x, origin.x,
        xVector.y, yVector.y, zVector.y, origin.y,
        xVector.z, yVector.z, zVector.z, origin.z);
    return result;
    }

/*-----------------------------------------------------------------*/
/// <summary>
/// <para>
/// Returns a transform defining a target frame based on vectors VectorX and
///   vectorY.
/// </para>
/// <para>
///The translation part of localToWorld is the point argument, as is the
///   negative of the translation part of worldToLocal.
/// </para>
/// <para>
///The matrix part (both local to world and world to local) is created from the
///   vectors.
/// </para>
/// </summary>
/// <param name="origin">origin of orthgonal frame.</param>
/// <param name="vectorX">target of x axis</param>
/// <param name="vectorY">Point on positive y part of xy plane.</param>
/// <param name="localToWorld">Transform from local frame to world</param>
/// <param name="worldToLocal">Transform from world to local frame</param>
[return : MarshalAs (UnmanagedType.U1)]
public static bool TryOrthogonalFrameFromOriginAndXYVectors ([Description ("origin of orthgonal frame.")] DPoint3d origin, [Description("target of x axis")] DVector3d vectorX, [Description("Point on positive y part of xy plane.")] DVector3d vectorY, [Description("Transform from local frame to world")] out DTransform3d localToWorld, [Description("Transform from world to local frame")] out DTransform3d worldToLocal)
     {
     bool boolStat;
     DMatrix3d matrix;
     matrix = new DMatrix3d ();
     boolStat = DMatrix3d.TryOrthogonalFrameFromXYVectors (vectorX, vectorY, out matrix);
     DTransform3d localToWorld1 = DTransform3d.FromMatrixAndTranslation (matrix, origin);
     localToWorld = localToWorld1;
     // The inverse frame is taken by transposing rather than by a general inversion. That is exact
     // when the status is true and the matrix is orthonormal. On a false status both outputs are
     // still assigned from whatever matrix the frame builder produced.
     DTransform3d worldToLocal1 = DTransform3d.FromPseudoInverse (localToWorld);
     worldToLocal = worldToLocal1;
     return boolStat;
     }

 /// <summary>
 /// Returns a transform defining a target frame based on vectors vectorZ and vectorX.
 /// </summary>
 /// <param name="origin">origin of orthgonal frame.</param>
 /// <param name="vectorZ">target of z axis</param>
 /// <param name="vectorX">Vector to positive x part of zx plane.</param>
 /// <param name="localToWorld">Transform from local frame to world</param>
 /// <param name="worldToLocal">Transform from world to local frame</param>
 /// <returns></returns>
[return : MarshalAs (UnmanagedType.U1)]
public static bool TryOrthogonalFrameFromOriginAndXZVectors ([Description ("origin of orthgonal frame.")] DPoint3d origin, [Description("target of z axis")] DVector3d vectorZ, [Description("Vector to positive x part of zx plane.")] DVector3d vectorX, [Description("Transform from local frame to world")] out DTransform3d localToWorld, [Description("Transform from world to local frame")] out DTransform3d worldToLocal)
    {
    bool boolStat;
    DMatrix3d matrix;
    matrix = new DMatrix3d ();
    boolStat = DMatrix3d.TryOrthogonalFrameFromZXVectors (vectorZ, vectorX, out matrix);
    DTransform3d localToWorld1 = DTransform3d.FromMatrixAndTranslation (matrix, origin);
    localToWorld = localToWorld1;
    // As for the XY frame, the world-to-local transform is the transpose-based inverse. It is
    // exact only when the frame builder produced an orthonormal matrix.
    DTransform3d worldToLocal1 = DTransform3d.FromPseudoInverse (localToWorld);
    worldToLocal = worldToLocal1;
    return boolStat;
    }

/*-----------------------------------------------------------------*/
/// <summary>
/// <para>
/// Returns a pseudo inverse of the transform.
/// If the transform has a pure orthogonal matrix part, the pseudo inverse is the true inverse.
/// </para>
/// </summary>
/// <param name="transform">Caller promises that this has orthogonal matrix part</param>
/// <returns>Pseudo-inverse of transform</returns>
public static DTransform3d FromPseudoInverse ([Description ("Caller promises that this has orthogonal matrix part")] DTransform3d transform)
    {
    DMatrix3d transpose;
    DVector3d tuv;
    // The pseudo inverse is the transpose of the matrix part, with translation -Mᵀ * t. This
    // equals the true inverse only when the matrix part is orthonormal. For a uniform scale by 2,
    // this gives 2 again, not 0.5.
    var matrix0 = new DMatrix3d(transform);
    var matrix1 = matrix0;
    transpose = matrix1.Transpose ();
    // The translation is negated before multiplying: the inverse must first remove the shift t and
    // then apply Mᵀ.
    tuv = DMatrix3d.Multiply (transpose,  -transform.coffxw, -transform.coffyw, -transform.coffzw);
    return FromMatrixAndTranslation (transpose, tuv);
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Contruct the transform that has
 /// * A given matrix part (appropriate, e.g., for rotation, skew, uniform scale
 ///   or mirres) and
 /// * The specified fixed point.
 /// </summary>
 /// <param name="matrix">matrix part</param>
 /// <param name="fixedPoint">fixed point of result transformation</param>
 /// <returns></returns>
public static DTransform3d FromMatrixAndFixedPoint ([Description ("matrix part")] DMatrix3d matrix, [Description ("fixed point of result transformation")] DPoint3d fixedPoint)
    {
    DPoint3d tuv;
    // The translation is fixedPoint - M * fixedPoint, which makes the fixed point map to itself.
    // For example, M = 2I and fixed point (1, 1, 1) give translation (-1, -1, -1), and (1, 1, 1)
    // maps to 2 - 1 = 1 in each coordinate.
    DVector3d rux = DMatrix3d.Multiply (matrix, fixedPoint.x, fixedPoint.y, fixedPoint.z);
    tuv = fixedPoint - rux;
    DTransform3d result = DTransform3d.FromMatrixAndTranslation (matrix, tuv);
    return result;
    }


/*-----------------------------------------------------------------*/
 /// <summary>
 /// Return a transform with its column matrix vectors determined by
 ///    target points.
 /// </summary>
 /// <param name="origin">origin</param>
 /// <param name="xTarget">X axis target point.</param>
 /// <param name="yTarget">Y axis target point.</param>
 /// <param name="zTarget">Z axis target point.</param>
public static DTransform3d FromOriginAndColumnTargets ([Description ("origin")] DPoint3d origin,
                                [Description ("X axis target point.")] DPoint3d xTarget,
                                [Description ("Y axis target point.")] DPoint3d yTarget,
                                [Description ("Z axis target point.")] DPoint3d zTarget)
    {
    // The columns are target minus origin, so local (1, 0, 0) maps to xTarget exactly. For
    // example, origin (1, 1, 1) and xTarget (3, 1, 1) give an x column of (2, 0, 0).
    DTransform3d result = new DTransform3d (
        xTarget.x - origin.x,
        yTarget.x - origin.x,
        zTarget.x - origin.x,
        origin.x,
        xTarget.y - origin.y,
        yTarget.y - origin.y,
        zTarget.y - origin.y,
        origin.y,
        xTarget.z - origin.z,
        yTarget.z - origin.z,
        zTarget.z - origin.z,
        origin.z);
    return result;
    }


/*-----------------------------------------------------------------*/
 /// <summary>
 /// Returns a transform with a rotation about a line
 /// </summary>
 /// <param name="pointOnLine">Any point on the line.</param>
 /// <param name="axis">Rotation axis</param>
 /// <param name="angle">Rotation angle</param>
public static DTransform3d FromRotationAroundLine ([Description ("Any point on the line.")] DPoint3d pointOnLine,
                                [Description ("Rotation axis")] DVector3d axis,
                                [Description ("Rotation angle")] Angle angle)
    {
    // The rotation matrix is applied about pointOnLine instead of the origin. Any point on the
    // line gives the same transform because all of them are fixed by the rotation.
    return FromMatrixAndFixedPoint (DMatrix3d.Rotation (axis, angle), pointOnLine);
    }


/*-----------------------------------------------------------------*/
 /// <summary>
 /// Return a transform that directional scales about a point in a specified direction.
 /// </summary>
 /// <param name="pointOnPlane">Any point on the plane.</param>
 /// <param name="vector">Vector in direction of the scale.</param>
 /// <param name="scale">Scale factor.</param>
 /// <param name="result">computed transform</param>
 /// <returns></returns>
[return : MarshalAs (UnmanagedType.U1)]
public static bool TryFixedPointAndDirectionalScale ([Description ("Any point on the plane.")] DPoint3d pointOnPlane,
                                [Description ("Vector in direction of the scale.")] DVector3d vector,
                                [Description ("Scale factor.")] double scale,
                                [Description ("computed transform")] out DTransform3d result)
    {
    bool stat;
    DMatrix3d matrix = DMatrix3d.Identity;
    // The transform is built from the matrix even when the directional scale reports failure, so
    // result is always assigned. The status is what tells the caller the direction was unusable.
    stat = DMatrix3d.TryDirectionalScale (vector, scale, out matrix);
    DTransform3d result1 = FromMatrixAndFixedPoint (matrix, pointOnPlane);
    result = result1;
    return stat;
    }


/*-----------------------------------------------------------------*/
 /// <summary>
 /// Contruct the transform that reflects from point0 and point1 maps
 ///      point1 exactly to point0.
 /// </summary>
 /// <param name="point0">First mirrored point.</param>
 /// <param name="point1">Second mirrored point.</param>
 /// <param name="result">Mirror transformation</param>
[return : MarshalAs (UnmanagedType.U1)]
public static bool TryMirrorPointToPoint ([Description ("First mirrored point.")] DPoint3d point0, [Description("Second mirrored point.")] DPoint3d point1, [Description("Mirror transformation")] out DTransform3d result)
    {
    DPoint3d point2;
    bool stat;
    // The midpoint is the fixed point of the mirror. The mirror plane passes through it,
    // perpendicular to point0 to point1. With point0 (0, 0, 0) and point1 (2, 0, 0), the result
    // maps x to 2 - x, so each point lands on the other.
    point2 = DPoint3d.Interpolate (point0, 0.5, point1);
    DVector3d vector01 = new DVector3d (point2, point1);
    DMatrix3d m;
    // A scale of -1 along the joining direction is a reflection. The status from the directional
    // scale is returned as is, so coincident points give false.
    stat = DMatrix3d.TryDirectionalScale (vector01, -1.0, out m);
    DTransform3d result1 = FromMatrixAndFixedPoint (m, point2);
    result = result1;
    return stat;
    }


/*-----------------------------------------------------------------*/
 /// <summary>
 /// Return a transform with all matrix entries equal to scale factors,
 /// and with the desired fixed point.
 /// </summary>
 /// <param name="fixedPoint">Fixed point of scaling.</param>
 /// <param name="scale">Scale factor.</param>
public static DTransform3d FromUniformScaleAndFixedPoint ([Description ("Fixed point of scaling.")] DPoint3d fixedPoint, [Description ("Scale factor.")] double scale)
    {
    // Uniform scale about fixedPoint. For fixed point (1, 0, 0) and scale 2, (2, 0, 0) maps to (3,
    // 0, 0).
    return DTransform3d.FromMatrixAndFixedPoint (DMatrix3d.Scale (scale), fixedPoint);
    }

/// <summary>
/// Return the x part of produce between the transform and input point
/// </summary>
/// <param name="x">x part of (weighted) point to transform.</param>
/// <param name="y">y part of (weighted) point to transform.</param>
/// <param name="z">z part of (weighted) point to transform.</param>
/// <param name="w">w part of (weighted) point to transform.</param>
/// <returns>first row of transformation applied to input point.</returns>
public double MultiplyX ([Description("x part of (weighted) point to transform.")] double x, [Description("y part of (weighted) point to transform.")] double y, [Description("z part of (weighted) point to transform.")] double z, [Description("w part of (weighted) point to transform.")] double w)
    {
    // w multiplies the translation entry. w = 1 gives an ordinary point, and w = 0 gives a vector
    // with no translation.
    return this.coffxx * x + this.coffxy * y + this.coffxz * z + this.coffxw * w;
    }

 /// <summary>
 /// Return the x part of produce between the transform and input point
 /// </summary>
 /// <param name="point">Point to transform</param>
 /// <returns>first row of transformation applied to input point.</returns>
public double MultiplyX ([Description ("Point to transform")] DPoint3d point)
    {
    // This is the x row with the translation added, equal to the x of transform * point.
    return this.coffxz * point.z + this.coffxy * point.y + this.coffxx * point.x + this.coffxw;
    }

/// <summary>
/// Return the y part of produce between the transform and input point
///  </summary>
/// <param name="x">x part of (weighted) point to transform.</param>
/// <param name="y">y part of (weighted) point to transform.</param>
/// <param name="z">z part of (weighted) point to transform.</param>
/// <param name="w">w part of (weighted) point to transform.</param>
/// <returns>Y row of transformation applied to input components.</returns>
public double MultiplyY ([Description("x part of (weighted) point to transform.")] double x, [Description("y part of (weighted) point to transform.")] double y, [Description("z part of (weighted) point to transform.")] double z, [Description("w part of (weighted) point to transform.")] double w)
    {
    // w scales the translation, so w = 0 gives the vector product.
    return this.coffyx * x + this.coffyy * y + this.coffyz * z + this.coffyw * w;
    }

 /// <summary>
 /// Return the y part of produce between the transform and input point
 /// </summary>
 /// <param name="point">Point to transform</param>
 /// <returns>Y row of transformation applied to input components.</returns>
 public double MultiplyY ([Description ("Point to transform")] DPoint3d point)
    {
    return this.coffyz * point.z + this.coffyy * point.y + this.coffyx * point.x + this.coffyw;
    }

 /// <summary>
 /// <para>
/// Return the z part of produce between the transform and input point
 /// </para>
/// </summary>
/// <param name="x">x part of (weighted) point to transform.</param>
/// <param name="y">y part of (weighted) point to transform.</param>
/// <param name="z">z part of (weighted) point to transform.</param>
/// <param name="w">w part of (weighted) point to transform.</param>
/// <returns> z part of transformation applied to input components.</returns>
public double MultiplyZ ([Description("x part of (weighted) point to transform.")] double x, [Description("y part of (weighted) point to transform.")] double y, [Description("z part of (weighted) point to transform.")] double z, [Description("w part of (weighted) point to transform.")] double w)
    {
    // w scales the translation, so w = 0 gives the vector product.
    return this.coffzx * x + this.coffzy * y + this.coffzz * z + this.coffzw * w;
    }

/// <summary>
/// Return the z part of produce between the transform and input point
/// </summary>
/// <param name="point">Point to transform</param>
/// <returns>Z Row of transformation applied to input point.</returns>
public double MultiplyZ ([Description ("Point to transform")] DPoint3d point)
    {
    return this.coffzz * point.z + this.coffzy * point.y + this.coffzx * point.x + this.coffzw;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Return a transform with specified xy slices of matrix and translation part, i.e. with zero
 /// z-related rows and columns.
 /// Return true if the 2x2 submatrix is nonsingular, in which case the local to world transform
 /// and its inverse are returned.
 /// If the submatrix is singular, false is returned, a uniform scaled identity is returned
 /// as the local to world transform, and the transform that expands the origin back to the
 /// the negative xy shift is returned.
 /// </summary>
 /// <param name="axx">xx entry</param>
 /// <param name="axy">xy entry</param>
 /// <param name="axw">xw entry</param>
 /// <param name="ayx">yx entry</param>
 /// <param name="ayy">yy entry</param>
 /// <param name="ayw">yw entry</param>
 /// <param name="localToWorld">Transform</param>
 /// <param name="worldToLocal">inverse transform</param>
 /// <param name="condition">condition number. 0 for singular matrix, 1 for orthogonal.</param>
[return : MarshalAs (UnmanagedType.U1)]
public static bool TryXYWithInverse ([Description ("xx entry")] double axx, [Description ("xy entry")] double axy, [Description ("xw entry")] double axw, [Description ("yx entry")] double ayx, [Description ("yy entry")] double ayy, [Description ("yw entry")] double ayw, [Description ("Transform")] out DTransform3d localToWorld, [Description ("inverse transform")] out DTransform3d worldToLocal, [Description ("condition number. 0 for singular matrix, 1 for orthogonal.")] out double condition)
    {
    double det = axx * ayy - axy * ayx;
    double scale = axx * axx + axy * axy + ayx * ayx + ayy * ayy;
    double det1;
    // localToWorld is built before the singularity test, so it is returned even when the result is
    // false.
    localToWorld = new DTransform3d (axx, axy, 0, axw, ayx, ayy, 0, ayw, 0, 0, 1, 0);

    // The singularity test is relative: |det| is compared with TightRelTol times the sum of
    // squared entries, so it does not depend on the units of the input. An all-zero block gives
    // det = 0 and scale = 0; the test 0 <= 0 holds, so that case always lands in this branch.
    if (Math.Abs (det) <= Geometry.TightRelTol * scale)
        {
        det1 = 0.0;
        if (scale != 0.0)
            {
            // Guarded by scale != 0 so an all-zero block reports condition 0 instead of dividing 0
            // by 0. For a rotation block, det = 1 and scale = 2, so the value is 1. For the nearly
            // singular [[1, 0], [0, 1e-20]], the value is about 2e-20.
            det1 = Math.Abs (det / scale * 2.0);
            }
        condition = det1;
        // In the singular case the returned inverse only undoes the xy shift. It is not an inverse
        // of localToWorld's matrix part, and callers must check the false return before using it
        // for anything else.
        worldToLocal = new DTransform3d (1, 0, 0, -axw, 0, 1, 0, -ayw, 0, 0, 1, 0);
        return false;
        }

    double a;
    // Order matters here. The determinant and the condition number use the raw entries, so they
    // are computed before the four entries are scaled by 1/det. The translation formula below then
    // relies on the entries already being scaled.
    a = 1 / det;
    // Condition is 2|det| / (sum of squares). Any rotation or mirror block gives exactly 1. A
    // uniform scale by s gives 2s² / 2s² = 1. Stretching one axis by 10 gives 2*10 / 101, about
    // 0.198.
    condition = Math.Abs (det / scale) * 2.0;
    axx *= a;
    axy *= a;
    ayx *= a;
    ayy *= a;
    // This is the inverse of the 2x2 block [[axx, axy], [ayx, ayy]], written as the cofactor form
    // [[ayy, -axy], [-ayx, axx]] / det with the entries already divided by det. The translation
    // column is -inverse * (axw, ayw), so a world point at the local origin (axw, ayw) maps back
    // to zero. The z row stays identity, so z passes through unchanged.
    worldToLocal = new DTransform3d (
            ayy, -axy, 0, axy * ayw - axw * ayy,
            -ayx, axx, 0, axw * ayx - axx * ayw,
            0, 0, 1, 0);
    return true;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// Return a transform with given origin whose matrix columns are xDir, yDir and the unit z vector,
 /// together with an inverse computed from the xy parts of xDir and yDir.
 /// If that xy part is singular, false is returned and the inverse only removes the origin shift.
 /// </summary>
 /// <param name="origin">Origin of local frame</param>
 /// <param name="xDir">x axis of local frame.</param>
 /// <param name="yDir">y axis of local frame.</param>
 /// <param name="localToWorld">Local to world transform.</param>
 /// <param name="worldToLocal">Inverse transform</param>
 /// <param name="condition">Condition number. 0 is singular, 1 is perfect orthogonal.</param>
[return : MarshalAs (UnmanagedType.U1)]
public static bool TryZProjectionWithInverse ([Description ("Origin of local frame")] DPoint3d origin,
                                [Description ("x axis of local frame.")] DVector3d xDir,
                                [Description ("y axis of local frame.")] DVector3d yDir,
                                [Description ("Local to world transform. The given xvector and yvector appear as matrix columns, and the origin as the translation part.")] out DTransform3d localToWorld,
                                [Description ("Inverse transform")] out DTransform3d worldToLocal,
                                [Description ("Condition number. 0 is singular, 1 is perfect orthogonal.")] out double condition)
    {

    // Only the x and y parts of xDir and yDir decide invertibility, because the third matrix
    // column is always the unit z vector. The z parts of xDir and yDir are folded into the
    // inverse's z row below.
    double det = yDir.y * xDir.x - xDir.y * yDir.x;
    double scale = xDir.y * xDir.y + yDir.x * yDir.x + xDir.x * xDir.x + yDir.y * yDir.y;
    double det1, uyx, uyy, uxx, uxy, a, xz, yz;
    // The third column is fixed as unit z, so localToWorld carries local z straight into world z
    // on top of the xDir and yDir contributions.
    localToWorld = FromOriginAndColumnPoints (origin, xDir, yDir, DVector3d.UnitZ);

    // Same relative test as TryXYWithInverse. Zero-length xy parts of both directions give scale 0
    // and always take this branch.
    if (Math.Abs (det) <= Geometry.TightRelTol * scale)
        {
        det1 = 0;
        if (scale != 0.0)
            {
            det1 = Math.Abs (det / scale * 2.0);
            }
        condition = det1;
        // The fallback inverse only removes the origin, including its z part. The returned false
        // is the only signal that the matrix part was not inverted.
        worldToLocal = new DTransform3d (1, 0, 0, -origin.x, 0, 1, 0, -origin.y, 0, 0, 1, -origin.z);
        return false;
        }

    a = 1 / det;
    condition = Math.Abs (det / scale) * 2.0;
    // These four values are the inverse of the 2x2 block whose columns are the xy parts of xDir
    // and yDir. uyy and uyx form the first row, which recovers the local x coordinate. uxy and uxx
    // form the second row, which recovers local y.
    uyy = yDir.y * a;
    uyx = -yDir.x * a;
    uxy = -xDir.y * a;
    uxx = xDir.x * a;
    // localToWorld adds u*xDir.z + v*yDir.z to world z. The inverse z row subtracts that again: yz
    // and xz are the world-x and world-y coefficients of that correction, expressed through the
    // inverted 2x2 rows. Without them, local z would come back shifted for tilted xDir or yDir.
    yz = -(yDir.z * uxy + xDir.z * uyy);
    xz = -(yDir.z * uxx + xDir.z * uyx);
    // Each translation entry is minus the row applied to the origin, so the origin maps to local
    // (0, 0, 0). The z row also subtracts origin.z because the third column carries z straight
    // through.
    worldToLocal = new DTransform3d (
            uyy, uyx, 0, -(origin.y * uyx + origin.x * uyy),
            uxy, uxx, 0, -(origin.y * uxx + origin.x * uxy),
            yz, xz, 1, -(origin.y * xz + origin.x * yz + origin.z));
    return true;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// <para>
 /// multiply a point by the pseudo inverse of the transformation:
 /// * If the transform matrix is an (axis independent) scale, translate, mirror,
 ///   or orthogonal rotation, the output is the transform of the point.
 /// * If the tranform has a matrixx part with extreme Y scale and X skew, input points far away
 ///     in X return points that are far away in Y.
 /// </para>
 /// </summary>
 /// <param name="x">x coordinate of input point</param>
 /// <param name="y">y coordinate of input point</param>
 /// <param name="z">z coordinate of input point</param>
 /// <returns>image of point in the inverse matrix transformation.</returns>
public DPoint3d MultiplyPseudoInverse ([Description ("x coordinate of input point")] double x, [Description ("y coordinate of input point")] double y, [Description ("z coordinate of input point")] double z)
    {
    DVector3d tuv;
    // The translation is removed first, then the transpose of the matrix part is applied, as in
    // FromPseudoInverse. For a pure rotation plus shift this recovers the original point exactly.
    // For a scale by 2 it scales by 2 again instead of by 0.5.
    tuv = new DVector3d (x - this.coffxw, y - this.coffyw, z - this.coffzw);
    DPoint3d result;
    result = new DPoint3d ();
    var tuv0 = tuv;
    result.x = (tuv0.z * this.coffzx) + (tuv0.y * this.coffyx) + (tuv0.x * this.coffxx);
    result.y = (tuv0.z * this.coffzy) + (tuv0.y * this.coffyy) + (tuv0.x * this.coffxy);
    result.z = (tuv0.z * this.coffzz) + (tuv0.y * this.coffyz) + (tuv0.x * this.coffxz);
    return result;
    }

/*-----------------------------------------------------------------*/
 /// <summary>
 /// <para>
 /// multiply a point by the pseudo inverse of the transformation:
 /// * If the transform matrix is an (axis independent) scale, translate, mirror,
 ///   or orthogonal rotation, the output is the transform of the point.
 /// * If the tranform has a matrixx part with extreme Y scale and X skew, input points far away
 ///     in X return points that are far away in Y.
 /// </para>
 /// </summary>
 /// <param name="point">point to transform</param>
 /// <returns>image of point in the inverse matrix transformation.</returns>
public DPoint3d MultiplyPseudoInverse ([Description ("point to transform")] DPoint3d point)
    {
    DVector3d tuv;
    // Same computation as the coordinate overload: subtract the translation, then multiply by the
    // transpose.
    tuv = new DVector3d (point.x - this.coffxw, point.y - this.coffyw, point.z - this.coffzw);
    DPoint3d result;
    result = new DPoint3d ();
    var tuv0 = tuv;
    result.x = (tuv0.z * this.coffzx) + (tuv0.y * this.coffyx) + (tuv0.x * this.coffxx);
    result.y = (tuv0.z * this.coffzy) + (tuv0.y * this.coffyy) + (tuv0.x * this.coffxy);
    result.z = (tuv0.z * this.coffzz) + (tuv0.y * this.coffyz) + (tuv0.x * this.coffxz);
    return result;
    }

/// <summary>
/// The identity transform.
/// </summary>
public static readonly DTransform3d Identity = Scale (1.0);

/// <summary>
/// The transform with all entries zero.
/// </summary>
public static readonly DTransform3d Zero = Scale (0.0);

#endregion

#endregion
}

/* end struct DTransform3d */

}  // end Bentley.GeometryNET namespace

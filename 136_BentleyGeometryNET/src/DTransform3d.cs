using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.InteropServices;
namespace Bentley.GeometryNET
{
    /// <summary>
    /// Transformation using a 4 column matrix with the fourth column logically (0,0,0,1).
    /// <para>
    /// That is:</para>
    /// <para>
    ///  Matrix[ coffiy] contains 3 rows M0, M1, M2 (i = 0 to 2, j = 0 to 3)</para>
    /// <para>
    /// Transforming is done by M*P, where P is the column vector [x,y,z,1]. Thus points are assumed to have weight 1, not 0.</para>
    /// <para>
    /// closest to this are OpenGL's transpose, RenderMan.</para>
    /// <para>
    /// Universal reference: [Foley, vanDam] Computer Graphics, Principles and Practice (2nd edition).</para>
    /// </summary>
    [Serializable]
    public struct DTransform3d
    {
        internal double coffxx; 
        internal double coffxy; 
        internal double coffxz; 
        internal double coffxw;  

        internal double coffyx;   
        internal double coffyy; 
        internal double coffyz;   
        internal double coffyw; 

        internal double coffzx;  
        internal double coffzy;  
        internal double coffzz;    
        internal double coffzw;   

        /// <summary>
        /// Return the combined hashcode from all entries in the transform.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // XOR of the per-entry hashes is consistent with Equals for ordinary values.
            // Transforms whose entries are swapped between positions can hash the same.
            return coffxx.GetHashCode ()
                ^ coffxy.GetHashCode ()
                ^ coffxz.GetHashCode ()
                ^ coffxw.GetHashCode ()
                ^ coffyx.GetHashCode ()
                ^ coffyy.GetHashCode ()
                ^ coffyz.GetHashCode ()
                ^ coffyw.GetHashCode ()
                ^ coffzx.GetHashCode ()
                ^ coffzy.GetHashCode ()
                ^ coffzz.GetHashCode ()
                ^ coffzw.GetHashCode ();
        }
        /// <summary>
        /// Multiplys a ray by this transform
        /// </summary>
        /// <param name="transform">transform to be used for multiplication</param> 
        /// <param name = "ray">ray to be multiplied</param> 
        /// <returns></returns> 
        public static DRay3d operator *
                    (
                    [System.ComponentModel.Description("transform")] DTransform3d transform,
                    [System.ComponentModel.Description("ray to multiply")] DRay3d ray
                    )
            {
            // The origin is moved as a point, with translation. The direction is moved as a
            // vector, with the matrix only, so its length can change under scaling.
            DRay3d retVal = ray;
            transform.MultiplyInPlace (ref retVal.mOrigin);
            transform.MultiplyInPlace (ref retVal.mDirection);
            return retVal;
            }

        /// <summary>
        /// Multiplies a segment by this transform
        /// </summary>
        /// <param name="transform">transform to be used for multiplication</param> 
        /// <param name = "segment">segment to be multiplied</param> 
        /// <returns></returns> 
        public static DSegment3d operator *
                    (
                    [System.ComponentModel.Description("transform")] DTransform3d transform,
                    [System.ComponentModel.Description("segment to multiply")] DSegment3d segment
                    )
            {
            // Both endpoints are transformed as points, with translation.
            DSegment3d retVal = segment;
            transform.MultiplyInPlace (ref retVal.mStartPoint);
            transform.MultiplyInPlace (ref retVal.mEndPoint);
            return retVal;
            }

        /// <summary>
        /// Multiplies an ellipse by this transform
        /// </summary>
        /// <param name="transform">transform to be used for multiplication</param> 
        /// <param name = "ellipse">ellipse to be multiplied</param> 
        /// <returns></returns> 
        public static DEllipse3d operator *
                    (
                    [System.ComponentModel.Description("transform")] DTransform3d transform,
                    [System.ComponentModel.Description("ellipse to multiply")] DEllipse3d ellipse
                    )
            {
            // The center takes the translation. Both axis vectors use only the matrix part, so a
            // non-uniform scale can skew the ellipse.
            DEllipse3d retVal = ellipse;
            transform.MultiplyInPlace (ref retVal.mCenter);
            transform.MultiplyInPlace (ref retVal.mVector0);
            transform.MultiplyInPlace (ref retVal.mVector90);
            return retVal;
            }
        /// <summary>
        /// Transform multiplication operator.
        /// </summary>
        /// <param name="transformA">First factor.</param> 
        /// <param name="matrixB">Second factor.</param> 
        /// <returns></returns>
        public static DTransform3d operator *(
                    [System.ComponentModel.Description("First factor.")] DTransform3d transformA,
                    [System.ComponentModel.Description("Second factor.")] DMatrix3d matrixB
                    )
            {
            DTransform3d transformAB;
            double coffxx0, coffxy0, coffxz0,  
            coffyx0, coffyy0, coffyz0,  
            coffzx0, coffzy0, coffzz0;  
            transformAB = new DTransform3d();
            coffxx0 = transformA.coffxx;
            coffxy0 = transformA.coffxy;
            coffxz0 = transformA.coffxz;

            coffyx0 = transformA.coffyx;
            coffyy0 = transformA.coffyy;
            coffyz0 = transformA.coffyz;

            coffzx0 = transformA.coffzx;
            coffzy0 = transformA.coffzy;
            coffzz0 = transformA.coffzz;

            transformAB.coffxx = coffxx0 * matrixB.coffxx + coffxy0 * matrixB.coffyx + coffxz0 * matrixB.coffzx;
            transformAB.coffxy = coffxx0 * matrixB.coffxy + coffxy0 * matrixB.coffyy + coffxz0 * matrixB.coffzy;
            transformAB.coffxz = coffxx0 * matrixB.coffxz + coffxy0 * matrixB.coffyz + coffxz0 * matrixB.coffzz;

            transformAB.coffyx = coffyx0 * matrixB.coffxx + coffyy0 * matrixB.coffyx + coffyz0 * matrixB.coffzx;
            transformAB.coffyy = coffyx0 * matrixB.coffxy + coffyy0 * matrixB.coffyy + coffyz0 * matrixB.coffzy;
            transformAB.coffyz = coffyx0 * matrixB.coffxz + coffyy0 * matrixB.coffyz + coffyz0 * matrixB.coffzz;

            transformAB.coffzx = coffzx0 * matrixB.coffxx + coffzy0 * matrixB.coffyx + coffzz0 * matrixB.coffzx;
            transformAB.coffzy = coffzx0 * matrixB.coffxy + coffzy0 * matrixB.coffyy + coffzz0 * matrixB.coffzy;
            transformAB.coffzz = coffzx0 * matrixB.coffxz + coffzy0 * matrixB.coffyz + coffzz0 * matrixB.coffzz;
            // A matrix on the right has no translation, so A's translation passes through
            // unchanged. The result is MA*MB with tA.
            transformAB.coffxw = transformA.coffxw;
            transformAB.coffyw = transformA.coffyw;
            transformAB.coffzw = transformA.coffzw;
            return transformAB;
            }
        /// <summary>
        /// Transform multiplication operator.
        /// </summary>
        /// <param name="matrixA">First factor; promoted to transform for use in the product.</param> 
        /// <param name="transformB">Second factor.</param> 
        /// <returns></returns> 
        public static DTransform3d operator *(
                    [System.ComponentModel.Description("First factor; promoted to transform for use in the product.")] DMatrix3d matrixA,
                    [System.ComponentModel.Description("Second factor.")] DTransform3d transformB
                    )
            {
            DTransform3d transformAB;
            double coffxx0, coffxy0, coffxz0,
            coffyx0, coffyy0, coffyz0,
            coffzx0, coffzy0, coffzz0;  
            double coffxw0, coffyw0, coffzw0;   

            transformAB = new DTransform3d();
            coffxx0 = transformB.coffxx;
            coffxy0 = transformB.coffxy;
            coffxz0 = transformB.coffxz;

            coffyx0 = transformB.coffyx;
            coffyy0 = transformB.coffyy;
            coffyz0 = transformB.coffyz;
            

            coffzx0 = transformB.coffzx;
            coffzy0 = transformB.coffzy;
            coffzz0 = transformB.coffzz;

            transformAB.coffxx = coffxx0 * matrixA.coffxx + coffyx0 * matrixA.coffxy + coffzx0 * matrixA.coffxz;
            transformAB.coffxy = coffxy0 * matrixA.coffxx + coffyy0 * matrixA.coffxy + coffzy0 * matrixA.coffxz;
            transformAB.coffxz = coffxz0 * matrixA.coffxx + coffyz0 * matrixA.coffxy + coffzz0 * matrixA.coffxz;

            transformAB.coffyx = coffxx0 * matrixA.coffyx + coffyx0 * matrixA.coffyy + coffzx0 * matrixA.coffyz;
            transformAB.coffyy = coffxy0 * matrixA.coffyx + coffyy0 * matrixA.coffyy + coffzy0 * matrixA.coffyz;
            transformAB.coffyz = coffxz0 * matrixA.coffyx + coffyz0 * matrixA.coffyy + coffzz0 * matrixA.coffyz;

            transformAB.coffzx = coffxx0 * matrixA.coffzx + coffyx0 * matrixA.coffzy + coffzx0 * matrixA.coffzz;
            transformAB.coffzy = coffxy0 * matrixA.coffzx + coffyy0 * matrixA.coffzy + coffzy0 * matrixA.coffzz;
            transformAB.coffzz = coffxz0 * matrixA.coffzx + coffyz0 * matrixA.coffzy + coffzz0 * matrixA.coffzz;

            coffxw0 = transformB.coffxw;
            coffyw0 = transformB.coffyw;
            coffzw0 = transformB.coffzw;

            // The matrix on the left also rotates B's translation. A promoted matrix has zero
            // translation, so nothing is added.
            transformAB.coffxw = coffxw0 * matrixA.coffxx + coffyw0 * matrixA.coffxy + coffzw0 * matrixA.coffxz;
            transformAB.coffyw = coffxw0 * matrixA.coffyx + coffyw0 * matrixA.coffyy + coffzw0 * matrixA.coffyz;
            transformAB.coffzw = coffxw0 * matrixA.coffzx + coffyw0 * matrixA.coffzy + coffzw0 * matrixA.coffzz;
            return transformAB;
            }

        /// <summary>
        /// Transform multiplication operator.
        /// </summary>
        /// <param name="transformA">First factor.</param> 
        /// <param name="transformB">Second factor.</param> 
        /// <returns></returns> 
        public static DTransform3d operator *(
                        [System.ComponentModel.Description("First factor.")] DTransform3d transformA,
                        [System.ComponentModel.Description("Second factor.")] DTransform3d transformB
                        )
            {
            DTransform3d transformAB;
            double coffxx0, coffxy0, coffxz0,
             coffyx0, coffyy0, coffyz0,
             coffzx0, coffzy0, coffzz0;
            double coffxw0, coffyw0, coffzw0;

            transformAB = new DTransform3d();
            coffxx0 = transformB.coffxx;
            coffxy0 = transformB.coffxy;
            coffxz0 = transformB.coffxz;

            coffyx0 = transformB.coffyx;
            coffyy0 = transformB.coffyy;
            coffyz0 = transformB.coffyz;

            coffzx0 = transformB.coffzx;
            coffzy0 = transformB.coffzy;
            coffzz0 = transformB.coffzz;

            // The B entries are read from locals so the product formula stays in the same shape as
            // the matrix-times-transform case.
            transformAB.coffxx = coffxx0 * transformA.coffxx + coffyx0 * transformA.coffxy + coffzx0 * transformA.coffxz;
            transformAB.coffxy = coffxy0 * transformA.coffxx + coffyy0 * transformA.coffxy + coffzy0 * transformA.coffxz;
            transformAB.coffxz = coffxz0 * transformA.coffxx + coffyz0 * transformA.coffxy + coffzz0 * transformA.coffxz;

            transformAB.coffyx = coffxx0 * transformA.coffyx + coffyx0 * transformA.coffyy + coffzx0 * transformA.coffyz;
            transformAB.coffyy = coffxy0 * transformA.coffyx + coffyy0 * transformA.coffyy + coffzy0 * transformA.coffyz;
            transformAB.coffyz = coffxz0 * transformA.coffyx + coffyz0 * transformA.coffyy + coffzz0 * transformA.coffyz;

            transformAB.coffzx = coffxx0 * transformA.coffzx + coffyx0 * transformA.coffzy + coffzx0 * transformA.coffzz;
            transformAB.coffzy = coffxy0 * transformA.coffzx + coffyy0 * transformA.coffzy + coffzy0 * transformA.coffzz;
            transformAB.coffzz = coffxz0 * transformA.coffzx + coffyz0 * transformA.coffzy + coffzz0 * transformA.coffzz;

            coffxw0 = transformB.coffxw;
            coffyw0 = transformB.coffyw;
            coffzw0 = transformB.coffzw;

            // Composition A*B applies B first: the translation is tA + MA*tB. Matrix entries are
            // row(A)·column(B), written with B's entries cached.
            transformAB.coffxw = transformA.coffxw + coffxw0 * transformA.coffxx + coffyw0 * transformA.coffxy + coffzw0 * transformA.coffxz;
            transformAB.coffyw = transformA.coffyw + coffxw0 * transformA.coffyx + coffyw0 * transformA.coffyy + coffzw0 * transformA.coffyz;
            transformAB.coffzw = transformA.coffzw + coffxw0 * transformA.coffzx + coffyw0 * transformA.coffzy + coffzw0 * transformA.coffzz;
            return transformAB;
            }
        /// <summary>
        /// Transform multiplication operator.
        /// </summary>
        /// <param name="transform">first factor</param> 
        /// <param name="vector">second factor</param> 
        /// <returns></returns>
        public static DVector3d operator *(
                [System.ComponentModel.Description("first factor")] DTransform3d transform,
                [System.ComponentModel.Description("second factor")] DVector3d vector
                )
            {
            Double vx, vy, vz;
            vy = vector.y; vx = vector.x; vz = vector.z;
            DVector3d product = new DVector3d(
                transform.coffxx * vx + transform.coffxy * vy + transform.coffxz * vz,
                transform.coffyx * vx + transform.coffyy * vy + transform.coffyz * vz,
                transform.coffzx * vx + transform.coffzy * vy + transform.coffzz * vz
                );
            return product;
            }

        /// <summary>
        /// Transform multiplication operator.
        /// <para>The fourth column of the transform is added.</para>
        /// </summary> 
        /// <param name="transform">first factor</param> 
        /// <param name="point">second factor</param> 
        /// <returns></returns>
        public static DPoint3d operator *(
                        [System.ComponentModel.Description("first factor")] DTransform3d transform,
                        [System.ComponentModel.Description("second factor")] DPoint3d point
                        )
            {
            Double vx, vy, vz;
            vy = point.y; vx = point.x; vz = point.z;
            DPoint3d product = new DPoint3d(
                transform.coffxx * vx + transform.coffxy * vy + transform.coffxz * vz + 1 * transform.coffxw,
                transform.coffyx * vx + transform.coffyy * vy + transform.coffyz * vz + 1 * transform.coffyw,
                transform.coffzx * vx + transform.coffzy * vy + transform.coffzz * vz + 1 * transform.coffzw
                );
            return product;
            }

        /// <summary>
        /// Transform multiplication operator.
        /// </summary> 
        /// <param name="factor">factor</param> 
        /// <param name="right"> right operand</param>
        public static DTransform3d operator *(
                        [System.ComponentModel.Description("factor")] double factor,
                        [System.ComponentModel.Description(" right operand")] DTransform3d right)
            {
            // Every entry is scaled, including the translation. For example, 2*T doubles both the
            // matrix and the offset.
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
            right.coffzw * factor
            );
            return result;
            }
        /// <summary>
        /// Transform multiplication operator.
        /// </summary> 
        /// <param name="left"> left operand</param>
        /// <param name="factor">factor</param> 
        public static DTransform3d operator *(
                        [System.ComponentModel.Description(" left operand")] DTransform3d left,
                        [System.ComponentModel.Description("factor")] double factor)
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
            left.coffzw * factor
            );
            return result;
            }
        /// <summary>
        /// Multiply two matrices.
        /// </summary>
        /// <param name="matrixA">First factor.</param> 
        /// <param name="matrixB">Second factor.</param> 
        /// <returns>The product of matrix A and matrix B.</returns>
        public static DTransform3d Multiply(
                        [System.ComponentModel.Description("First factor.")] DMatrix3d matrixA,
                        [System.ComponentModel.Description("Second factor.")] DMatrix3d matrixB)
            {
            DTransform3d transformAB;
            double coffxx0, coffxy0, coffxz0,
            coffyx0, coffyy0, coffyz0,
            coffzx0, coffzy0, coffzz0;
            transformAB = new DTransform3d();
            coffxx0 = matrixA.coffxx;
            coffxy0 = matrixA.coffxy;
            coffxz0 = matrixA.coffxz;
            coffyx0 = matrixA.coffyx;
            coffyy0 = matrixA.coffyy;
            coffyz0 = matrixA.coffyz;
            coffzx0 = matrixA.coffzx;
            coffzy0 = matrixA.coffzy;
            coffzz0 = matrixA.coffzz;

            transformAB.coffxx = coffxx0 * matrixB.coffxx + coffxy0 * matrixB.coffyx + coffxz0 * matrixB.coffzx;
            transformAB.coffxy = coffxx0 * matrixB.coffxy + coffxy0 * matrixB.coffyy + coffxz0 * matrixB.coffzy;
            transformAB.coffxz = coffxx0 * matrixB.coffxz + coffxy0 * matrixB.coffyz + coffxz0 * matrixB.coffzz;
            transformAB.coffyx = coffyx0 * matrixB.coffxx + coffyy0 * matrixB.coffyx + coffyz0 * matrixB.coffzx;
            transformAB.coffyy = coffyx0 * matrixB.coffxy + coffyy0 * matrixB.coffyy + coffyz0 * matrixB.coffzy;
            transformAB.coffyz = coffyx0 * matrixB.coffxz + coffyy0 * matrixB.coffyz + coffyz0 * matrixB.coffzz;
            transformAB.coffzx = coffzx0 * matrixB.coffxx + coffzy0 * matrixB.coffyx + coffzz0 * matrixB.coffzx;
            transformAB.coffzy = coffzx0 * matrixB.coffxy + coffzy0 * matrixB.coffyy + coffzz0 * matrixB.coffzy;
            transformAB.coffzz = coffzx0 * matrixB.coffxz + coffzy0 * matrixB.coffyz + coffzz0 * matrixB.coffzz;
            // The product of two matrices is a transform with zero translation.
            transformAB.coffxw = 0.0;
            transformAB.coffyw = 0.0;
            transformAB.coffzw = 0.0;
            return transformAB;
            }
        /// <summary>
        /// Multiply a point.
        /// </summary>
        /// <param name="point">Transformed point</param> 
        /// <param name="pointIn">Original point</param>
        [System.ComponentModel.Description("Multiply a point.")]
        public void Multiply([System.ComponentModel.Description("Transformed point")] out DPoint3d point, [System.ComponentModel.Description("Original point")] DPoint3d pointIn)
            {
            Double vx, vy, vz;
            vy = pointIn.y; vx = pointIn.x; vz = pointIn.z;
            point.x = coffxx * vx + coffxy * vy + coffxz * vz + 1 * coffxw;
            point.y = coffyx * vx + coffyy * vy + coffyz * vz + 1 * coffyw;
            point.z = coffzx * vx + coffzy * vy + coffzz * vz + 1 * coffzw;
            }

        /// <summary>
        /// Transform multiplication operator.
        /// </summary>
        /// <param name="transformA">First factor.</param> 
        /// <param name="matrixB">Second factor.</param> 
        /// <returns></returns>
        public static DTransform3d Multiply(
            [System.ComponentModel.Description("First factor.")] DTransform3d transformA,
            [System.ComponentModel.Description("Second factor.")] DMatrix3d matrixB
            )
            {
            DTransform3d transformAB;
            double coffxx0, coffxy0, coffxz0,  
            coffyx0, coffyy0, coffyz0,  
            coffzx0, coffzy0, coffzz0;  
            transformAB = new DTransform3d();
            coffxx0 = transformA.coffxx;
            coffxy0 = transformA.coffxy;
            coffxz0 = transformA.coffxz;

            coffyx0 = transformA.coffyx;
            coffyy0 = transformA.coffyy;
            coffyz0 = transformA.coffyz;

            coffzx0 = transformA.coffzx;
            coffzy0 = transformA.coffzy;
            coffzz0 = transformA.coffzz;

            transformAB.coffxx = coffxx0 * matrixB.coffxx + coffxy0 * matrixB.coffyx + coffxz0 * matrixB.coffzx;
            transformAB.coffxy = coffxx0 * matrixB.coffxy + coffxy0 * matrixB.coffyy + coffxz0 * matrixB.coffzy;
            transformAB.coffxz = coffxx0 * matrixB.coffxz + coffxy0 * matrixB.coffyz + coffxz0 * matrixB.coffzz;

            transformAB.coffyx = coffyx0 * matrixB.coffxx + coffyy0 * matrixB.coffyx + coffyz0 * matrixB.coffzx;
            transformAB.coffyy = coffyx0 * matrixB.coffxy + coffyy0 * matrixB.coffyy + coffyz0 * matrixB.coffzy;
            transformAB.coffyz = coffyx0 * matrixB.coffxz + coffyy0 * matrixB.coffyz + coffyz0 * matrixB.coffzz;

            transformAB.coffzx = coffzx0 * matrixB.coffxx + coffzy0 * matrixB.coffyx + coffzz0 * matrixB.coffzx;
            transformAB.coffzy = coffzx0 * matrixB.coffxy + coffzy0 * matrixB.coffyy + coffzz0 * matrixB.coffzy;
            transformAB.coffzz = coffzx0 * matrixB.coffxz + coffzy0 * matrixB.coffyz + coffzz0 * matrixB.coffzz;
            // Same as the transform*matrix operator: the translation is A's, unchanged.
            transformAB.coffxw = transformA.coffxw;
            transformAB.coffyw = transformA.coffyw;
            transformAB.coffzw = transformA.coffzw;
            return transformAB;
            }

        /// <summary>
        /// Transform multiplication operator.
        /// </summary>
        /// <param name="matrixA">First factor; promoted to transform for use in the product.</param> 
        /// <param name="transformB">Second factor.</param> 
        /// <returns></returns>
        public static DTransform3d Multiply(
            [System.ComponentModel.Description("First factor.")] DMatrix3d matrixA,
            [System.ComponentModel.Description("Second factor.")] DTransform3d transformB
            )
            {
            DTransform3d transformAB;
            double coffxx0, coffxy0, coffxz0,  
            coffyx0, coffyy0, coffyz0,  
            coffzx0, coffzy0, coffzz0;  
            double coffxw0, coffyw0, coffzw0;   

            transformAB = new DTransform3d();
            coffxx0 = transformB.coffxx;
            coffxy0 = transformB.coffxy;
            coffxz0 = transformB.coffxz;

            coffyx0 = transformB.coffyx;
            coffyy0 = transformB.coffyy;
            coffyz0 = transformB.coffyz;
            

            coffzx0 = transformB.coffzx;
            coffzy0 = transformB.coffzy;
            coffzz0 = transformB.coffzz;

            transformAB.coffxx = coffxx0 * matrixA.coffxx + coffyx0 * matrixA.coffxy + coffzx0 * matrixA.coffxz;
            transformAB.coffxy = coffxy0 * matrixA.coffxx + coffyy0 * matrixA.coffxy + coffzy0 * matrixA.coffxz;
            transformAB.coffxz = coffxz0 * matrixA.coffxx + coffyz0 * matrixA.coffxy + coffzz0 * matrixA.coffxz;

            transformAB.coffyx = coffxx0 * matrixA.coffyx + coffyx0 * matrixA.coffyy + coffzx0 * matrixA.coffyz;
            transformAB.coffyy = coffxy0 * matrixA.coffyx + coffyy0 * matrixA.coffyy + coffzy0 * matrixA.coffyz;
            transformAB.coffyz = coffxz0 * matrixA.coffyx + coffyz0 * matrixA.coffyy + coffzz0 * matrixA.coffyz;

            transformAB.coffzx = coffxx0 * matrixA.coffzx + coffyx0 * matrixA.coffzy + coffzx0 * matrixA.coffzz;
            transformAB.coffzy = coffxy0 * matrixA.coffzx + coffyy0 * matrixA.coffzy + coffzy0 * matrixA.coffzz;
            transformAB.coffzz = coffxz0 * matrixA.coffzx + coffyz0 * matrixA.coffzy + coffzz0 * matrixA.coffzz;

            coffxw0 = transformB.coffxw;
            coffyw0 = transformB.coffyw;
            coffzw0 = transformB.coffzw;

            // Same as the matrix*transform operator: the matrix rotates B's translation.
            transformAB.coffxw = coffxw0 * matrixA.coffxx + coffyw0 * matrixA.coffxy + coffzw0 * matrixA.coffxz;
            transformAB.coffyw = coffxw0 * matrixA.coffyx + coffyw0 * matrixA.coffyy + coffzw0 * matrixA.coffyz;
            transformAB.coffzw = coffxw0 * matrixA.coffzx + coffyw0 * matrixA.coffzy + coffzw0 * matrixA.coffzz;
            return transformAB;
            }

        /// <summary>
        /// Transform multiplication operator.
        /// </summary>
        /// <param name="transformA">First factor.</param> 
        /// <param name="transformB">Second factor.</param> 
        /// <returns></returns> 
        public static DTransform3d Multiply(
                        [System.ComponentModel.Description("First factor.")] DTransform3d transformA,
                        [System.ComponentModel.Description("Second factor.")] DTransform3d transformB
                        )
            {
            DTransform3d transformAB;
            double coffxx0, coffxy0, coffxz0,
             coffyx0, coffyy0, coffyz0,
             coffzx0, coffzy0, coffzz0;
            double coffxw0, coffyw0, coffzw0;

            transformAB = new DTransform3d();
            coffxx0 = transformB.coffxx;
            coffxy0 = transformB.coffxy;
            coffxz0 = transformB.coffxz;

            coffyx0 = transformB.coffyx;
            coffyy0 = transformB.coffyy;
            coffyz0 = transformB.coffyz;

            coffzx0 = transformB.coffzx;
            coffzy0 = transformB.coffzy;
            coffzz0 = transformB.coffzz;

            transformAB.coffxx = coffxx0 * transformA.coffxx + coffyx0 * transformA.coffxy + coffzx0 * transformA.coffxz;
            transformAB.coffxy = coffxy0 * transformA.coffxx + coffyy0 * transformA.coffxy + coffzy0 * transformA.coffxz;
            transformAB.coffxz = coffxz0 * transformA.coffxx + coffyz0 * transformA.coffxy + coffzz0 * transformA.coffxz;

            transformAB.coffyx = coffxx0 * transformA.coffyx + coffyx0 * transformA.coffyy + coffzx0 * transformA.coffyz;
            transformAB.coffyy = coffxy0 * transformA.coffyx + coffyy0 * transformA.coffyy + coffzy0 * transformA.coffyz;
            transformAB.coffyz = coffxz0 * transformA.coffyx + coffyz0 * transformA.coffyy + coffzz0 * transformA.coffyz;

            transformAB.coffzx = coffxx0 * transformA.coffzx + coffyx0 * transformA.coffzy + coffzx0 * transformA.coffzz;
            transformAB.coffzy = coffxy0 * transformA.coffzx + coffyy0 * transformA.coffzy + coffzy0 * transformA.coffzz;
            transformAB.coffzz = coffxz0 * transformA.coffzx + coffyz0 * transformA.coffzy + coffzz0 * transformA.coffzz;

            coffxw0 = transformB.coffxw;
            coffyw0 = transformB.coffyw;
            coffzw0 = transformB.coffzw;

            // Same as the transform*transform operator: B is applied first, and the translation is
            // tA + MA*tB.
            transformAB.coffxw = transformA.coffxw + coffxw0 * transformA.coffxx + coffyw0 * transformA.coffxy + coffzw0 * transformA.coffxz;
            transformAB.coffyw = transformA.coffyw + coffxw0 * transformA.coffyx + coffyw0 * transformA.coffyy + coffzw0 * transformA.coffyz;
            transformAB.coffzw = transformA.coffzw + coffxw0 * transformA.coffzx + coffyw0 * transformA.coffzy + coffzw0 * transformA.coffzz;
            return transformAB;
            }
        /// <summary>
        /// Multiply a vector.
        /// <para>This uses only the matrix part of a DTransform3d.</para>
        /// <para> The translation part of the DTransform3d is only added by the 
        /// corresponding Multiply method with a Point argument.</para>
        /// </summary> 
        /// <param name="vector">Original vector</param>
        [System.ComponentModel.Description("Multiply a vector.This uses only the matrix part of a DTransform3d. " +
    "    The translation part of the DTransform3d is only added by the  " +
    "    corresponding Multiply method with a Point argument.")]
        public DVector3d Multiply(
            [System.ComponentModel.Description("Original vector")] DVector3d vector
        )
            {
            Double vx, vy, vz;
            vy = vector.y; vx = vector.x; vz = vector.z;
            DVector3d product = new DVector3d(
                (coffxx * vx + coffxy * vy + coffxz * vz),
                (coffyx * vx + coffyy * vy + coffyz * vz),
                (coffzx * vx + coffzy * vy + coffzz * vz)
                );
            return product;
            }

        /// <summary>
        /// Multiply a ray [origin,direction].
        /// </summary> 
        /// <param name="ray">Resulting ray.</param>
        /// <param name="transform">Transform to apply to ray.</param>
        public void Multiply(
            ref DRay3d ray,
            DTransform3d transform)
            {
            // The target point is transformed and the ray is rebuilt from the two images. This
            // matches sending the direction through the matrix part only.
            DPoint3d newStart, newEnd;
            transform.Multiply(out newStart, ray.mOrigin);
            transform.Multiply(out newEnd, ray.Target);
            ray.Init(newStart, newEnd);
            }

        /// <summary>
        /// Multiply a segment.
        /// </summary> 
        /// <param name="segment">Resulting segment.</param>
        /// <param name="transform">Transform to apply to the segment.</param>
        public void Multiply(
                    ref DSegment3d segment,
                    DTransform3d transform)
            {
            transform.Multiply(out segment.mStartPoint, segment.mStartPoint);
            transform.Multiply(out segment.mEndPoint, segment.mEndPoint);
            }

        /// <summary>
        /// Transform multiplication operator.
        /// </summary> 
        /// <param name="factor">factor</param> 
        /// <param name="right"> right operand</param>
        public static DTransform3d Multiply(
                        [System.ComponentModel.Description("factor")] double factor,
                        [System.ComponentModel.Description(" right operand")] DTransform3d right)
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
            right.coffzw * factor
            );
            return result;
            }
        /// <summary>
        /// Transform multiplication operator.
        /// </summary> 
        /// <param name="left"> left operand</param>
        /// <param name="factor">factor</param> 
        public static DTransform3d Multiply(
                        [System.ComponentModel.Description(" left operand")] DTransform3d left,
                        [System.ComponentModel.Description("factor")] double factor)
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
            left.coffzw * factor
            );
            return result;
            }


        /// <summary>
        /// Transform addition operator.
        /// </summary> 
        /// <param name="left"> left operand</param>
        /// <param name="right"> right operand</param>
        public static DTransform3d operator +(
                        [System.ComponentModel.Description(" left operand")] DTransform3d left,
                        [System.ComponentModel.Description(" right operand")] DTransform3d right)
            {
            // Entry-wise sum of all twelve entries, translation included. The result is not a
            // composition.
            DTransform3d result = new DTransform3d(
                left.coffxx + right.coffxx,        left.coffxy + right.coffxy,        left.coffxz + right.coffxz,        left.coffxw + right.coffxw,        
                left.coffyx + right.coffyx,        left.coffyy + right.coffyy,        left.coffyz + right.coffyz,        left.coffyw + right.coffyw,        
                left.coffzx + right.coffzx,        left.coffzy + right.coffzy,        left.coffzz + right.coffzz,        left.coffzw + right.coffzw
                );
            return result;
            }

        /// <summary>
        /// Weighted add of a number of DTransform3ds.
        /// </summary>
        /// <param name="values">values</param>
        /// <param name="indexValue0">first index to use in values</param>
        /// <param name="weights">weights</param>
        /// <param name="indexWeight0">first index to use from weights</param>
        /// <param name="n">number to add</param>
        /// <returns></returns>
        public static DTransform3d Add(
        [System.ComponentModel.Description("DTransform3d values")] IList<DTransform3d> values,
        [System.ComponentModel.Description("indexValue0")] int indexValue0,
        [System.ComponentModel.Description("DTransform3d weights")] IList<double>   weights,
        [System.ComponentModel.Description("indexWeight0")] int indexWeight0,
        [System.ComponentModel.Description("n")] int n
        )
            {
            // Sum starts at Zero, so n <= 0 returns the all-zero transform. Indices run from the
            // given start offsets through offset + n - 1 and must be in range.
            DTransform3d sum = DTransform3d.Zero;
            DTransform3d term;
            int i;
            for (i = 0; i < n; i++)
                {
                term = values[indexValue0 + i] * weights[indexWeight0 + i];
                sum = sum + term;
                }
            return sum;
            }
        /// <summary>
        /// Weighted add of a number of DTransform3ds.
        /// </summary>
        /// <param name="values">values</param>
        /// <param name="weights">weights</param>
        /// <returns></returns>
        public static DTransform3d Add(
        [System.ComponentModel.Description("DTransform3d values")] IEnumerable<DTransform3d> values,
        [System.ComponentModel.Description("DTransform3d weights")] IEnumerable<double>   weights
        )
            {
            DTransform3d sum;
            IEnumerator<DTransform3d> valueEnumerator = values.GetEnumerator();
            IEnumerator<double> weightEnumerator = weights.GetEnumerator();
            sum = DTransform3d.Zero;
            // The pairing stops at the shorter of values and weights. With either sequence empty,
            // Zero is returned.
            if (valueEnumerator.MoveNext ())
            {
            while (weightEnumerator.MoveNext())
                {
                DTransform3d term = DTransform3d.Multiply (valueEnumerator.Current, weightEnumerator.Current);
                sum = sum + term;
                // The next value is fetched after each weight, keeping each value paired with its
                // own weight.
                if (!valueEnumerator.MoveNext())
                    break;
                }
            }
            return sum;
            }

        /// <summary>
        /// Return the sum of three scaled DTransform3ds.
        /// </summary> 
        /// <param name="termA">first term</param> 
        /// <param name="scaleA">scaleA</param>
        /// <param name="termB">second term</param> 
        /// <param name="scaleB">scaleB</param>
        /// <param name="termC">third term</param> 
        /// <param name="scaleC">scaleC</param>
        public static DTransform3d Add(
                        [System.ComponentModel.Description("first term")] DTransform3d termA,
                        [System.ComponentModel.Description("scaleA")] double scaleA,
                        [System.ComponentModel.Description("second term")] DTransform3d termB,
                        [System.ComponentModel.Description("scaleB")] double scaleB,
                        [System.ComponentModel.Description("third term")] DTransform3d termC,
                        [System.ComponentModel.Description("scaleC")] double scaleC
                        )
            {
            DTransform3d result = new DTransform3d(
                termA.coffxx * scaleA + termB.coffxx * scaleB + termC.coffxx * scaleC,        termA.coffxy * scaleA + termB.coffxy * scaleB + termC.coffxy * scaleC,        termA.coffxz * scaleA + termB.coffxz * scaleB + termC.coffxz * scaleC,        termA.coffxw * scaleA + termB.coffxw * scaleB + termC.coffxw * scaleC,        
                termA.coffyx * scaleA + termB.coffyx * scaleB + termC.coffyx * scaleC,        termA.coffyy * scaleA + termB.coffyy * scaleB + termC.coffyy * scaleC,        termA.coffyz * scaleA + termB.coffyz * scaleB + termC.coffyz * scaleC,        termA.coffyw * scaleA + termB.coffyw * scaleB + termC.coffyw * scaleC,        
                termA.coffzx * scaleA + termB.coffzx * scaleB + termC.coffzx * scaleC,        termA.coffzy * scaleA + termB.coffzy * scaleB + termC.coffzy * scaleC,        termA.coffzz * scaleA + termB.coffzz * scaleB + termC.coffzz * scaleC,        termA.coffzw * scaleA + termB.coffzw * scaleB + termC.coffzw * scaleC

                );
            return result;
            }
        /// <summary>
        /// Return the sum of two scaled DTransform3ds.
        /// </summary> 
        /// <param name="termA">first term</param> 
        /// <param name="scaleA">scaleA</param>
        /// <param name="termB">second term</param> 
        /// <param name="scaleB">scaleB</param>
        public static DTransform3d Add(
                        [System.ComponentModel.Description("first term")] DTransform3d termA,
                        [System.ComponentModel.Description("scaleA")] double scaleA,
                        [System.ComponentModel.Description("second term")] DTransform3d termB,
                        [System.ComponentModel.Description("scaleB")] double scaleB
                        )
            {
            DTransform3d result = new DTransform3d(
                termA.coffxx * scaleA + termB.coffxx * scaleB,        termA.coffxy * scaleA + termB.coffxy * scaleB,        termA.coffxz * scaleA + termB.coffxz * scaleB,        termA.coffxw * scaleA + termB.coffxw * scaleB,        
                termA.coffyx * scaleA + termB.coffyx * scaleB,        termA.coffyy * scaleA + termB.coffyy * scaleB,        termA.coffyz * scaleA + termB.coffyz * scaleB,        termA.coffyw * scaleA + termB.coffyw * scaleB,        
                termA.coffzx * scaleA + termB.coffzx * scaleB,        termA.coffzy * scaleA + termB.coffzy * scaleB,        termA.coffzz * scaleA + termB.coffzz * scaleB,        termA.coffzw * scaleA + termB.coffzw * scaleB
                );
            return result;
            }

        /// <summary>
        /// Return the sum of a DTransform3d with three scaled DTransform3ds.
        /// </summary> 
        /// <param name="origin">base</param> 
        /// <param name="termA">first term</param> 
        /// <param name="scaleA">scaleA</param>
        /// <param name="termB">second term</param> 
        /// <param name="scaleB">scaleB</param>
        /// <param name="termC">third term</param> 
        /// <param name="scaleC">scaleC</param>
        public static DTransform3d Add(
                        [System.ComponentModel.Description("base")] DTransform3d origin,
                        [System.ComponentModel.Description("first term")] DTransform3d termA,
                        [System.ComponentModel.Description("scaleA")] double scaleA,
                        [System.ComponentModel.Description("second term")] DTransform3d termB,
                        [System.ComponentModel.Description("scaleB")] double scaleB,
                        [System.ComponentModel.Description("third term")] DTransform3d termC,
                        [System.ComponentModel.Description("scaleC")] double scaleC
                        )
            {
            DTransform3d result = new DTransform3d(
                termA.coffxx * scaleA + origin.coffxx + termB.coffxx * scaleB + termC.coffxx * scaleC,        termA.coffxy * scaleA + origin.coffxy + termB.coffxy * scaleB + termC.coffxy * scaleC,        termA.coffxz * scaleA + origin.coffxz + termB.coffxz * scaleB + termC.coffxz * scaleC,        termA.coffxw * scaleA + origin.coffxw + termB.coffxw * scaleB + termC.coffxw * scaleC,        
                termA.coffyx * scaleA + origin.coffyx + termB.coffyx * scaleB + termC.coffyx * scaleC,        termA.coffyy * scaleA + origin.coffyy + termB.coffyy * scaleB + termC.coffyy * scaleC,        termA.coffyz * scaleA + origin.coffyz + termB.coffyz * scaleB + termC.coffyz * scaleC,        termA.coffyw * scaleA + origin.coffyw + termB.coffyw * scaleB + termC.coffyw * scaleC,        
                termA.coffzx * scaleA + origin.coffzx + termB.coffzx * scaleB + termC.coffzx * scaleC,        termA.coffzy * scaleA + origin.coffzy + termB.coffzy * scaleB + termC.coffzy * scaleC,        termA.coffzz * scaleA + origin.coffzz + termB.coffzz * scaleB + termC.coffzz * scaleC,        termA.coffzw * scaleA + origin.coffzw + termB.coffzw * scaleB + termC.coffzw * scaleC
                );
            return result;
            }

        /// <summary>
        /// Return the sum of a DTransform3d with two scaled DTransform3ds.
        /// </summary> 
        /// <param name="origin">base</param> 
        /// <param name="termA">first term</param> 
        /// <param name="scaleA">scaleA</param>
        /// <param name="termB">second term</param> 
        /// <param name="scaleB">scaleB</param>
        public static DTransform3d Add(
                            [System.ComponentModel.Description("base")] DTransform3d origin,
                            [System.ComponentModel.Description("first term")] DTransform3d termA,
                            [System.ComponentModel.Description("scaleA")] double scaleA,
                            [System.ComponentModel.Description("second term")] DTransform3d termB,
                            [System.ComponentModel.Description("scaleB")] double scaleB
                        )
            {
            DTransform3d result = new DTransform3d(
                termA.coffxx * scaleA + origin.coffxx + termB.coffxx * scaleB,        termA.coffxy * scaleA + origin.coffxy + termB.coffxy * scaleB,        termA.coffxz * scaleA + origin.coffxz + termB.coffxz * scaleB,        termA.coffxw * scaleA + origin.coffxw + termB.coffxw * scaleB,        
                termA.coffyx * scaleA + origin.coffyx + termB.coffyx * scaleB,        termA.coffyy * scaleA + origin.coffyy + termB.coffyy * scaleB,        termA.coffyz * scaleA + origin.coffyz + termB.coffyz * scaleB,        termA.coffyw * scaleA + origin.coffyw + termB.coffyw * scaleB,        
                termA.coffzx * scaleA + origin.coffzx + termB.coffzx * scaleB,        termA.coffzy * scaleA + origin.coffzy + termB.coffzy * scaleB,        termA.coffzz * scaleA + origin.coffzz + termB.coffzz * scaleB,        termA.coffzw * scaleA + origin.coffzw + termB.coffzw * scaleB
                );
            return result;
            }

        /// <summary>
        /// Return the sum of a DTransform3d with one scaled DTransform3d.
        /// </summary> 
        /// <param name="origin"> base</param> 
        /// <param name="termA"> first term</param> 
        /// <param name="scaleA">scaleA</param>
        public static DTransform3d Add(
                            [System.ComponentModel.Description(" base")] DTransform3d origin,
                            [System.ComponentModel.Description(" first term")] DTransform3d termA,
                            [System.ComponentModel.Description("scaleA")] double scaleA
                        )
            {
            DTransform3d result = new DTransform3d(
                termA.coffxx * scaleA + origin.coffxx,        termA.coffxy * scaleA + origin.coffxy,        termA.coffxz * scaleA + origin.coffxz,        termA.coffxw * scaleA + origin.coffxw,        
                termA.coffyx * scaleA + origin.coffyx,        termA.coffyy * scaleA + origin.coffyy,        termA.coffyz * scaleA + origin.coffyz,        termA.coffyw * scaleA + origin.coffyw,        
                termA.coffzx * scaleA + origin.coffzx,        termA.coffzy * scaleA + origin.coffzy,        termA.coffzz * scaleA + origin.coffzz,        termA.coffzw * scaleA + origin.coffzw
                );
            return result;
            }

        /// <summary>
        /// Return the sum of two DTransform3ds.
        /// </summary> 
        /// <param name="left"> left operand</param>
        /// <param name="right"> right operand</param>
        public static DTransform3d Add(
                        [System.ComponentModel.Description(" left operand")] DTransform3d left,
                        [System.ComponentModel.Description(" right operand")] DTransform3d right)
            {
            DTransform3d result = new DTransform3d(
                left.coffxx + right.coffxx,        left.coffxy + right.coffxy,        left.coffxz + right.coffxz,        left.coffxw + right.coffxw,        
                left.coffyx + right.coffyx,        left.coffyy + right.coffyy,        left.coffyz + right.coffyz,        left.coffyw + right.coffyw,        
                left.coffzx + right.coffzx,        left.coffzy + right.coffzy,        left.coffzz + right.coffzz,        left.coffzw + right.coffzw
                );
            return result;
            }


        /// <summary>
        /// Transform subtraction operator.
        /// </summary> 
        /// <param name="left"> left operand</param>
        /// <param name="right"> right operand</param>
        public static DTransform3d operator -(
                        [System.ComponentModel.Description(" left operand")] DTransform3d left,
                        [System.ComponentModel.Description(" right operand")] DTransform3d right)
            {
            DTransform3d result = new DTransform3d(
                left.coffxx - right.coffxx,        left.coffxy - right.coffxy,        left.coffxz - right.coffxz,        left.coffxw - right.coffxw,        
                left.coffyx - right.coffyx,        left.coffyy - right.coffyy,        left.coffyz - right.coffyz,        left.coffyw - right.coffyw,        
                left.coffzx - right.coffzx,        left.coffzy - right.coffzy,        left.coffzz - right.coffzz,        left.coffzw - right.coffzw
                );
            return result;
            }

        /// <summary>
        /// Return the negation of a DTransform3d.
        /// </summary> 
        /// <param name="term"> term to be negated</param>
        public static DTransform3d operator -(
                        [System.ComponentModel.Description("term")] DTransform3d term)
            {
            DTransform3d result = new DTransform3d(
                -term.coffxx,        -term.coffxy,        -term.coffxz,        -term.coffxw,        
                -term.coffyx,        -term.coffyy,        -term.coffyz,        -term.coffyw,        
                -term.coffzx,        -term.coffzy,        -term.coffzz,        -term.coffzw
                );
            return result;
            }

        /// <summary>
        /// Transform subtraction operator.
        /// </summary> 
        /// <param name="left"> left operand</param>
        /// <param name="right"> right operand</param>
        public static DTransform3d Subtract(
            [System.ComponentModel.Description(" left operand")] DTransform3d left,
            [System.ComponentModel.Description(" right operand")] DTransform3d right
            )
            {
            DTransform3d result = new DTransform3d(
                left.coffxx - right.coffxx,        left.coffxy - right.coffxy,        left.coffxz - right.coffxz,        left.coffxw - right.coffxw,        
                left.coffyx - right.coffyx,        left.coffyy - right.coffyy,        left.coffyz - right.coffyz,        left.coffyw - right.coffyw,        
                left.coffzx - right.coffzx,        left.coffzy - right.coffzy,        left.coffzz - right.coffzz,        left.coffzw - right.coffzw
                );
            return result;
            }
        /// <summary>
        /// Return the negation of a DTransform3d.
        /// </summary> 
        /// <param name="term"> term to be negated</param>
        public static DTransform3d Negate(
                        [System.ComponentModel.Description("term")] DTransform3d term)
            {
            DTransform3d result = new DTransform3d(
                -term.coffxx,        -term.coffxy,        -term.coffxz,        -term.coffxw,        
                -term.coffyx,        -term.coffyy,        -term.coffyz,        -term.coffyw,        
                -term.coffzx,        -term.coffzy,        -term.coffzz,        -term.coffzw
                );
            return result;
            }

        /// <summary>
        /// Interpolate DTransform3d "left" and "right" by "fraction"
        /// The fraction is applied directly to the entries in the DTransform3ds, with no constraints (e.g. no attempt to interpolate in a group).
        /// <para>Returns</para>
        /// </summary> 
        /// <param name="left"> left operand</param> 
        /// <param name="fraction">fraction</param> 
        /// <param name="right"> right operand</param>
        public static DTransform3d Interpolate(
                        [System.ComponentModel.Description(" left operand")] DTransform3d left,
                        [System.ComponentModel.Description("fraction")] double fraction,
                        [System.ComponentModel.Description(" right operand")] DTransform3d right
                        )
            {
            double dzw, dzz, dzy, dzx,
             dyw, dyz, dyy, dyx,
             dxw, dxz, dxy, dxx;
            dzw = left.coffzw;
            dzz = left.coffzz;
            dzy = left.coffzy;
            dzx = left.coffzx;
            dyw = left.coffyw;
            dyz = left.coffyz;
            dyy = left.coffyy;
            dyx = left.coffyx;
            dxw = left.coffxw;
            dxz = left.coffxz;
            dxy = left.coffxy;
            dxx = left.coffxx;
    
            // This is linear per-entry blending. Fraction 0 gives left and 1 gives right, and
            // values outside that range extrapolate. The rotation part between two rotations is
            // generally not a rotation.
            DTransform3d result = new DTransform3d(
            (right.coffxx - dxx)*fraction + dxx,        (right.coffxy - dxy)*fraction + dxy,        (right.coffxz - dxz)*fraction + dxz,        (right.coffxw - dxw)*fraction + dxw,        
            (right.coffyx - dyx)*fraction + dyx,        (right.coffyy - dyy)*fraction + dyy,        (right.coffyz - dyz)*fraction + dyz,        (right.coffyw - dyw)*fraction + dyw,        
            (right.coffzx - dzx)*fraction + dzx,        (right.coffzy - dzy)*fraction + dzy,        (right.coffzz - dzz)*fraction + dzz,        (right.coffzw - dzw)*fraction + dzw
            );
            return result;
            }
        /// <summary>
        /// Returns if the right side of the transform expression is the same as the left side, within a specified tolerance.
        /// <para>The entries in the DTransform3ds are compared directly, with no more elaborate checks (such as comparison of 
        /// the transformed images of arbitrary geometry)</para>
        /// </summary> 
        /// <param name="right">right side of equality</param> 
        /// <param name="tolerance">tolerance for evaluating whether the two DTransform3ds are the same</param> 
        /// <returns>Boolean value, true if the DTransform3ds are approximately equal within the given tolerance, false otherwise</returns>
        [ return:  System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1) ] 
        public bool IsWithinTolerance(
        [ System.ComponentModel.Description("right operand") ] DTransform3d right,
        [ System.ComponentModel.Description("tolerance") ] double tolerance)
            {
            // The comparison is strict and per entry, so a tolerance of 0 always returns false,
            // and NaN entries fail.
            return
                    (System.Math.Abs(coffxx - right.coffxx) < tolerance)            &&         (System.Math.Abs(coffxy - right.coffxy) < tolerance)            &&         (System.Math.Abs(coffxz - right.coffxz) < tolerance)            &&         (System.Math.Abs(coffxw - right.coffxw) < tolerance)            &&
                    (System.Math.Abs(coffyx - right.coffyx) < tolerance)            &&         (System.Math.Abs(coffyy - right.coffyy) < tolerance)            &&         (System.Math.Abs(coffyz - right.coffyz) < tolerance)            &&         (System.Math.Abs(coffyw - right.coffyw) < tolerance)            &&
                    (System.Math.Abs(coffzx - right.coffzx) < tolerance)            &&         (System.Math.Abs(coffzy - right.coffzy) < tolerance)            &&         (System.Math.Abs(coffzz - right.coffzz) < tolerance)            &&         (System.Math.Abs(coffzw - right.coffzw) < tolerance)
                   ;
            }

        /// <summary>
        /// Returns if the two transform expressions are exactly the same.
        /// <para>The entries in the DTransform3ds are compared directly, with no more elaborate checks (such as comparison of 
        /// the transformed images of arbitrary geometry)</para>
        /// </summary> 
        /// <param name="left">DTransform3d left of equality</param> 
        /// <param name="right">DTransform3d right of equality</param> 
        /// <returns>boolean value, true if the DTransform3ds are exactly the same, false otherwise</returns>
        [ return:  System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1) ] 
        public static bool operator ==(
        [ System.ComponentModel.Description("DTransform3d left of equality") ] DTransform3d left,
        [ System.ComponentModel.Description("DTransform3d right of equality") ] DTransform3d right)
            {
            // Equality is exact per-entry comparison, not tolerance based. Use IsWithinTolerance
            // for approximate tests.
            return Equals (left, right);
            }

        /// <summary>
        /// Returns if the transform expressions are different (that is, whether the left side does not equal the right side of the !=operator).
        /// </summary> 
        /// <param name="left">DTransform3d left of inequality</param> 
        /// <param name="right">DTransform3d right of inequality</param> 
        /// <returns>boolean value, true if the DTransform3ds differ, false otherwise</returns>
        [ return:  System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1) ] 
        public static bool operator !=(
        [ System.ComponentModel.Description("DTransform3d left of inequality") ] DTransform3d left,
        [ System.ComponentModel.Description("DTransform3d right of inequality") ] DTransform3d right)
            {
            return ! Equals (left, right);
            }

        /// <summary>
        /// Returns if the two matrix expressions are exactly the same (that is, whether the left side equals the right side of the ==operator).
        /// <para>The entries in the DTransform3ds are compared directly, with no more elaborate checks (such as comparison of 
        /// the transformed images of arbitrary geometry)</para>
        /// </summary> 
        /// <param name="left">DTransform3d left of equality</param> 
        /// <param name="right">DTransform3d right of equality</param> 
        /// <returns>boolean value, true if the DTransform3ds are exactly the same, false otherwise</returns>
        [ return:  System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1) ] 
        public static bool Equals(
        [ System.ComponentModel.Description("DTransform3d left of equality") ] DTransform3d left,
        [ System.ComponentModel.Description("DTransform3d right of equality") ] DTransform3d right)
            {
            // This is exact floating-point comparison. NaN never equals itself, and 0.0 equals
            // -0.0.
            return
                    (left.coffxx == right.coffxx)            &&         (left.coffxy == right.coffxy)            &&         (left.coffxz == right.coffxz)            &&         (left.coffxw == right.coffxw)            &&
                    (left.coffyx == right.coffyx)            &&         (left.coffyy == right.coffyy)            &&         (left.coffyz == right.coffyz)            &&         (left.coffyw == right.coffyw)            &&
                    (left.coffzx == right.coffzx)            &&         (left.coffzy == right.coffzy)            &&         (left.coffzz == right.coffzz)            &&         (left.coffzw == right.coffzw)
                   ;
            }

        /// <summary>
        /// Returns if the right side of the transform expressions is exactly the same as the left side.
        /// <para>The entries in the DTransform3ds are compared directly, with no more elaborate checks (such as comparison of 
        /// the transformed images of arbitrary geometry)</para>
        /// </summary> 
        /// <param name="other">DTransform3d right of equality</param> 
        /// <returns>boolean value, true if the DTransform3ds are exactly the same, false otherwise</returns>
        [ return:  System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1) ] 
        public bool Equals(
        [ System.ComponentModel.Description("DTransform3d right of equality") ] DTransform3d other)
            {
            return
                Equals(this, other);
            }

        /// <summary>
        /// Returns max absolute of entries.
        /// </summary>
        public double MaxAbs ()
            {
            double abs;
            double result = 0.0;
            // Starting at 0 and comparing against 0 makes an all-zero or NaN-filled transform
            // return 0.
            abs = System.Math.Abs (coffxx);if (abs > 0.0) result = abs;
            abs = System.Math.Abs (coffxy);if (abs > result) result = abs;
            abs = System.Math.Abs (coffxz);if (abs > result) result = abs;
            abs = System.Math.Abs (coffxw);if (abs > result) result = abs;

            abs = System.Math.Abs (coffyx);if (abs > result) result = abs;
            abs = System.Math.Abs (coffyy);if (abs > result) result = abs;
            abs = System.Math.Abs (coffyz);if (abs > result) result = abs;
            abs = System.Math.Abs (coffyw);if (abs > result) result = abs;

            abs = System.Math.Abs (coffzx);if (abs > result) result = abs;
            abs = System.Math.Abs (coffzy);if (abs > result) result = abs;
            abs = System.Math.Abs (coffzz);if (abs > result) result = abs;
            abs = System.Math.Abs (coffzw);if (abs > result) result = abs;
            return result;
            }

        /// <summary>
        /// Returns max absolute of differences.
        /// </summary>
        /// <param name="right">second operand</param> 
        public double MaxAbsDiff (
        [ System.ComponentModel.Description("second operand") ] DTransform3d right
        )
            {
            double abs;
            double result = 0.0;
            // All twelve entries are compared, including translation. This matches
            // IsWithinTolerance but returns the largest gap instead of a bool.
            abs = System.Math.Abs (coffxx - right.coffxx);if (abs > result) result = abs;
            abs = System.Math.Abs (coffxy - right.coffxy);if (abs > result) result = abs;
            abs = System.Math.Abs (coffxz - right.coffxz);if (abs > result) result = abs;
            abs = System.Math.Abs (coffxw - right.coffxw);if (abs > result) result = abs;

            abs = System.Math.Abs (coffyx - right.coffyx);if (abs > result) result = abs;
            abs = System.Math.Abs (coffyy - right.coffyy);if (abs > result) result = abs;
            abs = System.Math.Abs (coffyz - right.coffyz);if (abs > result) result = abs;
            abs = System.Math.Abs (coffyw - right.coffyw);if (abs > result) result = abs;

            abs = System.Math.Abs (coffzx - right.coffzx);if (abs > result) result = abs;
            abs = System.Math.Abs (coffzy - right.coffzy);if (abs > result) result = abs;
            abs = System.Math.Abs (coffzz - right.coffzz);if (abs > result) result = abs;
            abs = System.Math.Abs (coffzw - right.coffzw);if (abs > result) result = abs;
            return result;
            }

       /// <summary>
        /// Returns the transform as a string XML text format.
        /// </summary>
        public override String ToString()
            {
            // The numbers use the current culture's ToString, so the decimal separator can vary by
            // locale.
            return "<DTransform3d\n" + 
            " rowX=\"" + coffxx.ToString () + "," + coffxy.ToString () + "," 
               + coffxz.ToString () + "," + coffxw.ToString () + "\"\n" +
            " rowY=\"" + coffyx.ToString () + "," + coffyy.ToString () + "," 
            + coffyz.ToString () + "," + coffyw.ToString () + "\"\n" +
            " rowZ=\"" + coffzx.ToString () + "," 
                + coffzy.ToString () + "," + coffzz.ToString () + "," 
                + coffzw.ToString () + "\""
            + " />";
            }

        /// <summary>
        /// X row vector (with no translation)
        /// </summary>
        public DVector3d RowX
            {
            get
                {
                return new DVector3d (coffxx, coffxy, coffxz);
                }
            }

        /// <summary>
        /// Y row vector (with no translation)
        /// </summary>
        public DVector3d RowY
            {
            get
                {
                return new DVector3d (coffyx, coffyy, coffyz);
                }
            }

        /// <summary>
        /// Z row vector (with no translation)
        /// </summary>
        public DVector3d RowZ
            {
            get
                {
                return new DVector3d (coffzx, coffzy, coffzz);
                }
            }

        /// <summary>
        /// X column vector (with no translation)
        /// </summary>
        public DVector3d ColumnX
            {
            get
                {
                return new DVector3d (coffxx, coffyx, coffzx);
                }
            }

        /// <summary>
        /// Y column vector (with no translation)
        /// </summary>
        public DVector3d ColumnY
            {
            get
                {
                return new DVector3d (coffxy, coffyy, coffzy);
                }
            }

        /// <summary>
        /// Z column vector (with no translation)
        /// </summary>
        public DVector3d ColumnZ
            {
            get
                {
                return new DVector3d (coffxz, coffyz, coffzz);
                }
            }

        /// <summary>
        /// Returns the three row vectors (with no translation)
        /// </summary>
        /// <param name="rowX">Returned X row</param>
        /// <param name="rowY">Returned Y row</param>
        /// <param name="rowZ">Returned Z row</param>
        public void GetRows ([System.ComponentModel.Description("Returned X row")] out DVector3d rowX,
                                [System.ComponentModel.Description("Returned Y row")] out DVector3d rowY,
                                [System.ComponentModel.Description("Returned Z row")] out DVector3d rowZ)
            {
            rowX.x = coffxx;rowX.y = coffxy;rowX.z = coffxz;
            rowY.x = coffyx;rowY.y = coffyy;rowY.z = coffyz;
            rowZ.x = coffzx;rowZ.y = coffzy;rowZ.z = coffzz;
            }

        /// <summary>
        /// Returns the three column vectors (with no translation)
        /// </summary>
        /// <param name="colX">Returned X column</param>
        /// <param name="colY">Returned Y column</param>
        /// <param name="colZ">Returned Z column</param>
        public void GetColumns ([System.ComponentModel.Description("Returned X row")] out DVector3d colX,
                                [System.ComponentModel.Description("Returned Y row")] out DVector3d colY,
                                [System.ComponentModel.Description("Returned Z row")] out DVector3d colZ)
            {
            colX.x = coffxx;colX.y = coffyx;colX.z = coffzx;
            colY.x = coffxy;colY.y = coffyy;colY.z = coffzy;
            colZ.x = coffxz;colZ.y = coffyz;colZ.z = coffzz;
            }


        /// <summary>
        /// Accept row vectors into the matrix parts.
        /// </summary>
        /// <param name="rowX">Returned X row</param>
        /// <param name="rowY">Returned Y row</param>
        /// <param name="rowZ">Returned Z row</param>
        public void SetRows ([System.ComponentModel.Description("Returned X row")] DVector3d rowX,
                                [System.ComponentModel.Description("Returned Y row")] DVector3d rowY,
                                [System.ComponentModel.Description("Returned Z row")] DVector3d rowZ)
            {
            coffxx = rowX.x;coffxy = rowX.y;coffxz = rowX.z;
            coffyx = rowY.x;coffyy = rowY.y;coffyz = rowY.z;
            coffzx = rowZ.x;coffzy = rowZ.y;coffzz = rowZ.z;
            }

        /// <summary>
        /// Accept column vectors into the matrix parts.
        /// </summary>
        /// <param name="colX">Returned X row</param>
        /// <param name="colY">Returned Y row</param>
        /// <param name="colZ">Returned Z row</param>
        public void SetColumns ([System.ComponentModel.Description("Returned X row")] DVector3d colX,
                                [System.ComponentModel.Description("Returned Y row")] DVector3d colY,
                                [System.ComponentModel.Description("Returned Z row")] DVector3d colZ)
            {
            coffxx = colX.x; coffyx = colX.y; coffzx = colX.z;
            coffxy = colY.x; coffyy = colY.y; coffzy = colY.z;
            coffxz = colZ.x; coffyz = colZ.y; coffzz = colZ.z;
            }


        /// <summary>
        /// Returns a row vector
        /// </summary>
        /// <param name="row">Row index (0..3, interpretted cyclically)</param>
        public DVector3d GetRow (
        [ System.ComponentModel.Description("Row index (0..3, interpretted cyclically)") ] int row)
            {
            // Row index wraps cyclically over 0..2. The translation is never returned as a row, so
            // the result is always a 3-vector without the w entry.
            row = Geometry.Cyclic3dAxis (row);
            DVector3d result;
            result = new DVector3d();
            if (row == 0)
                {
                result.x = coffxx;result.y = coffxy;result.z = coffxz;
                }
            else if (row == 1)
                {
                result.x = coffyx;result.y = coffyy;result.z = coffyz;
                }
            else
                {
                result.x = coffzx;result.y = coffzy;result.z = coffzz;
                }
            return result;
            }

        /// <summary>
        /// Returns a column vector
        /// </summary>
        /// <param name="col">Column index (0..3, interpretted cyclically)</param>
        public DVector3d GetColumn (
        [ System.ComponentModel.Description("Column index (0..3, interpretted cyclically)") ] int col)
            {
            // Column index wraps over 0..2 only, so the translation column cannot be read here.
            col = Geometry.Cyclic3dAxis (col);
            DVector3d result = new DVector3d ();
            if (col == 0)
                {
                result.x = coffxx;result.y = coffyx;result.z = coffzx;
                }
            else if (col == 1)
                {
                result.x = coffxy;result.y = coffyy;result.z = coffzy;
                }
            else
                {
                result.x = coffxz;result.y = coffyz;result.z = coffzz;
                }
            return result;
            }

        /// <summary>
        /// Stores into a row
        /// </summary>
        /// <param name="row">Row index (0..3, interpretted cyclically)</param>
        /// <param name="value">value</param>
        public void SetRow (
        [ System.ComponentModel.Description("Row index (0..3, interpretted cyclically)") ] int row,
        [ System.ComponentModel.Description("value") ] DVector3d value)
            {
            // Row index wraps cyclically, and only the three matrix entries of the row are
            // written.
            row = Geometry.Cyclic3dAxis (row);
            if (row == 0)
                {
                coffxx = value.x; coffxy = value.y; coffxz = value.z;
                }
            else if (row == 1)
                {
                coffyx = value.x; coffyy = value.y; coffyz = value.z;
                }
            else
                {
                coffzx = value.x; coffzy = value.y; coffzz = value.z;
                }
            }

        /// <summary>
        /// Stores into a column
        /// </summary>
        /// <param name="col">Column index (0..3, interpretted cyclically)</param>
        /// <param name="value">value</param>
        public void SetColumn (
        [ System.ComponentModel.Description("Column index (0..3, interpretted cyclically)") ] int col,
        [ System.ComponentModel.Description("value") ] DVector3d value)
            {
            // Column index wraps over 0..2, and the translation column is never written here.
            col = Geometry.Cyclic3dAxis (col);
            if (col == 0)
                {
                coffxx = value.x; coffyx = value.y; coffzx = value.z;
                }
            else if (col == 1)
                {
                coffxy = value.x; coffyy = value.y; coffzy = value.z;
                }
            else
                {
                coffxz = value.x; coffyz = value.y; coffzz = value.z;
                }
            }
        /// <summary>
        /// Returns an entry.
        /// </summary>
        /// <param name="row">Row index (0..3, interpretted cyclically)</param>
        /// <param name="col">Column index (0..3, interpretted cyclically)</param>
        public double GetEntry (
        [ System.ComponentModel.Description("Row index (0..3, interpretted cyclically)") ] int row,
        [ System.ComponentModel.Description("Column index (0..3, interpretted cyclically)") ] int col)
            {
            // Rows wrap over 3 and columns over 4, so col 3 gives the translation entry of that
            // row.
            row = Geometry.Cyclic3dAxis (row);
            col = Geometry.Cyclic4dAxis (col);
            double result;
            if (row == 0)
                {
                if (col == 0)
                    result = coffxx;
                else if (col == 1)
                    result = coffxy;
                else if (col == 2)
                    result = coffxz;
                else
                    result = coffxw;
                }
            else if (row == 1)
                {
                if (col == 0)
                    result = coffyx;
                else if (col == 1)
                    result = coffyy;
                else if (col == 2)
                    result = coffyz;
                else
                    result = coffyw;
                }
            else
                {
                if (col == 0)
                    result = coffzx;
                else if (col == 1)
                    result = coffzy;
                else if (col == 2)
                    result = coffzz;
                else
                    result = coffzw;
                }
            return result;
            }
        /// <summary>
        /// Stores an entry at row and col.
        /// </summary>
        /// <param name="row">Row index (0..3, interpretted cyclically)</param>
        /// <param name="col">Column index (0..SELECT_2D_3D(3)(4), interpretted cyclically)</param>
        /// <param name="value">value:</param>
        public void SetEntry (
        [ System.ComponentModel.Description("Row index (0..3, interpretted cyclically)") ] int row,
        [ System.ComponentModel.Description("Column index (0..SELECT2D3D(3)(4), interpretted cyclically)") ] int col,
        [ System.ComponentModel.Description("value:") ] double value)
            {
            // Same wrapping as GetEntry: col 3 writes the translation.
            row = Geometry.Cyclic3dAxis (row);
            col = Geometry.Cyclic4dAxis (col);
            if (row == 0)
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
        /// Identity transformation: it leaves a point, vector, or geometric body transformed by this transformation unchanged.
        /// </summary>
        public static readonly Bentley.GeometryNET.DTransform3d Identity = DTransform3d.Scale (1.0);


        /// <summary>
        /// Transformation with Zero as its argument leaves all points transformed to the origin(0,0,0).
        ///<remarks>Transform with null argument that leaves all points transformed at
        /// origin.</remarks>
        /// </summary>
        public static readonly Bentley.GeometryNET.DTransform3d Zero = DTransform3d.Scale (0.0);

        /// <summary>
        /// Construct a pure scale 
        /// </summary> 
        /// <param name="xScale">x direction scale factor</param> 
        /// <param name="yScale">y direction scale factor</param>
        /// <param name="zScale">z direction scale factor</param>
        [System.ComponentModel.Description("Construct a pure scale ")]
        public static DTransform3d Scale(
                    [System.ComponentModel.Description("x direction scale factor") ] double xScale, 
                    [System.ComponentModel.Description("y direction scale factor")] double yScale,
                    [System.ComponentModel.Description("z direction scale factor") ] double zScale)
            {
            DTransform3d result;
            result = new DTransform3d(xScale, 0.0, 0.0, 0.0, 0.0, yScale, 0.0, 0.0, 0.0, 0.0, zScale, 0.0);
            return result;
            }


        /// <summary>
        /// Construct a pure scale 
        /// </summary> 
        /// <param name="factor">scale factor</param> 
        [System.ComponentModel.Description("Construct a pure scale ")]
        public static DTransform3d Scale(
                    [System.ComponentModel.Description("scale factor") ] double factor)
            {
            DTransform3d result;
            result = new DTransform3d(factor, 0.0, 0.0, 0.0, 0.0, factor, 0.0, 0.0, 0.0, 0.0, factor, 0.0);
            return result;
            }


        /// <summary>
        /// Initialize as a directional scale.
        /// The translation part of the transform is set to zero.
        /// <para>Returns false and uniform scale in all directions if the vector is zero.</para>
        /// </summary>
        /// <param name="direction">Scaling direction</param>
        /// <param name="scale">scale factor.  May be negative to achieve mirroring.</param>
        /// <param name="result">constructed directional scale.</param>
        [ return:  System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1) ] 
        [System.ComponentModel.Description("Initialize as a directional scale." +
        "The translation part of the transform is set to zero." +
        "Returns false and uniform scale in all directions if the vector is zero.")]
        public static bool TryDirectionalScale(
                            [System.ComponentModel.Description("Scaling direction")] DVector3d direction,
                            [System.ComponentModel.Description("scale factor.  May be negative to achieve mirroring.")] double scale,
                            [System.ComponentModel.Description("constructed directional scale.")] out DTransform3d result
                        )
            {
            // Starting from identity is required, because the loop adds the rank-one term to it
            // with +=.
            result = DTransform3d.Identity;
            double dscale, u, v,w000;
            DVector3d unitDirection;
            // dscale receives the length here but is overwritten just below. Only unitDirection is
            // used.
            if (direction.TryNormalize (out unitDirection, out dscale))
                {
                // The matrix is I + (scale-1) u u^T. It scales by "scale" along u and leaves the
                // perpendicular plane unchanged. For example, u=(1,0,0) and scale=3 give coffxx=3,
                // with other entries as identity.
                dscale = scale - 1.0;
                w000 = unitDirection.x * dscale;
                result.coffxx += w000 * unitDirection.x;
                result.coffxy += unitDirection.y * w000;
                result.coffxz += unitDirection.z * w000;
                v = unitDirection.y * dscale;
                result.coffyx += v * unitDirection.x;
                result.coffyy += v * unitDirection.y;
                result.coffyz += v * unitDirection.z;
                u = unitDirection.z * dscale;
                result.coffzx += u * unitDirection.x;
                result.coffzy += u * unitDirection.y;
                result.coffzz += u * unitDirection.z;
                return true;
                }
            else
                {
                // For a zero direction the result is a uniform scale with no translation, and the
                // method returns false.
                DTransform3d uniformScale = DTransform3d.Scale (scale);
                result = uniformScale;
                return false;
                }
            }


        /// <summary>
        /// Gets the values of each of the entries in the transform.
        /// <para>
        /// ([0][0], [0][1], [0][2], [0][3], [1][0], [1][1], [1][2], [1][3], [2][0], [2][1], [2][2], [2][3] )
        /// </para>
        /// </summary>
        /// <param name="axx">xx entry</param>
        /// <param name="axy">xy entry</param>
        /// <param name="axz">xz entry</param>
        /// <param name="axw">xw entry</param>
        /// <param name="ayx">yx entry</param>
        /// <param name="ayy">yy entry</param>
        /// <param name="ayz">yz entry</param>
        /// <param name="ayw">yw entry</param>
        /// <param name="azx">zx entry</param>
        /// <param name="azy">zy entry</param>
        /// <param name="azz">zz entry</param>
        /// <param name="azw">zw entry</param>
    public void Get (
            [System.ComponentModel.Description ("xx entry")] out double axx,
            [System.ComponentModel.Description ("xy entry")] out double axy,
            [System.ComponentModel.Description ("xz entry")] out double axz,
            [System.ComponentModel.Description ("xw entry")] out double axw,
            [System.ComponentModel.Description ("yx entry")] out double ayx,
            [System.ComponentModel.Description ("yy entry")] out double ayy,
            [System.ComponentModel.Description ("yz entry")] out double ayz,
            [System.ComponentModel.Description ("yw entry")] out double ayw,
            [System.ComponentModel.Description ("zx entry")] out double azx,
            [System.ComponentModel.Description ("zy entry")] out double azy,
            [System.ComponentModel.Description ("zz entry")] out double azz,
            [System.ComponentModel.Description ("zw entry")] out double azw
            )
        {
        axx = this.coffxx;
        axy = this.coffxy;
        axz = this.coffxz;
        axw = this.coffxw;
        ayx = this.coffyx;
        ayy = this.coffyy;
        ayz = this.coffyz;
        ayw = this.coffyw;
        azx = this.coffzx;
        azy = this.coffzy;
        azz = this.coffzz;
        azw = this.coffzw;
        }


        /// <summary>
        /// Constructor from given matrix, with zero translation
        /// </summary>
        /// <param name="matrix">Matrix to copy into the transform.</param>
        [System.ComponentModel.Description("Constructor from given matrix, with zero translation")]
        public DTransform3d(
                [System.ComponentModel.Description("Matrix to copy into the transform.")] DMatrix3d matrix)
            {
            // Translation is explicitly zeroed.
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

        /// <summary>
        /// constructor for transform without translation data
        /// </summary>
        public DTransform3d(
                [System.ComponentModel.Description ("xx entry")] double axx,
                [System.ComponentModel.Description ("xy entry")] double axy,
                [System.ComponentModel.Description ("xz entry")] double axz,
                [System.ComponentModel.Description ("yx entry")] double ayx,
                [System.ComponentModel.Description ("yy entry")] double ayy,
                [System.ComponentModel.Description ("yz entry")] double ayz,
                [System.ComponentModel.Description ("zx entry")] double azx,
                [System.ComponentModel.Description ("zy entry")] double azy,
                [System.ComponentModel.Description ("zz entry")] double azz)
            {
            this.coffxx = axx;
            this.coffxy = axy;
            this.coffxz = axz;

            this.coffyx = ayx;
            this.coffyy = ayy;
            this.coffyz = ayz;

            this.coffzx = azx;
            this.coffzy = azy;
            this.coffzz = azz;
            // Translation is explicitly zeroed.
            this.coffxw = 0.0;
            this.coffyw = 0.0;
            this.coffzw = 0.0;
            }

        /// <summary>
        /// constructor for transform with translation data
        /// </summary>
        public DTransform3d(
                [System.ComponentModel.Description ("xx entry")] double axx,
                [System.ComponentModel.Description ("xy entry")] double axy,
                [System.ComponentModel.Description ("xz entry")] double axz,
                [System.ComponentModel.Description ("xw entry")] double axw,
                [System.ComponentModel.Description ("yx entry")] double ayx,
                [System.ComponentModel.Description ("yy entry")] double ayy,
                [System.ComponentModel.Description ("yz entry")] double ayz,
                [System.ComponentModel.Description ("yw entry")] double ayw,
                [System.ComponentModel.Description ("zx entry")] double azx,
                [System.ComponentModel.Description ("zy entry")] double azy,
                [System.ComponentModel.Description ("zz entry")] double azz,
                [System.ComponentModel.Description ("zw entry")] double azw)
            {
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
        

        /// <summary>
        /// Returns the sum of squares of the diagonal entries 
        /// of the matrix part.
        /// </summary>
        [System.ComponentModel.Description("Returns the sum of squares of the diagonal entries " +
 " of the matrix part.")]
        public double SumDiagonalSquares ()
            {
            double dxx, dyy, dzz;
            dxx = this.coffxx;
            dyy = this.coffyy;
            dzz = this.coffzz;
            return dxx * dxx + dyy * dyy + dzz * dzz;
            }

        /// <summary>
        /// Computes the sum of squares of the off-diagonal entries 
        /// of the matrix part.
        /// </summary>
        [System.ComponentModel.Description("Computes the sum of squares of the off-diagonal entries " +
 " of the matrix part.")]
        public double SumOffDiagonalSquares ()
            {
            double dxy, dxz;
            double dyx, dyz;
            double dzx, dzy;
            double dxw, dyw, dzw;
            dxy = this.coffxy;
            dxz = this.coffxz;
            dyx = this.coffyx;
            dyz = this.coffyz;

            dzx = this.coffzx;
            dzy = this.coffzy;

            dxw = this.coffxw;
            dyw = this.coffyw;
            dzw = this.coffzw;
 
            // This sum includes the three translation entries as well as the six off-diagonal
            // matrix entries.
            return  dxy * dxy + dxz * dxz
                    + dyx * dyx  + dyz * dyz
                    + dzx * dzx + dzy * dzy
                    + dxw * dxw + dyw * dyw + dzw * dzw;
            }

        /// <summary>
        /// Returns the range of the absolute values of the diagonal entries 
        /// of the matrix part.
        /// </summary>
        /// <param name="aMin">Minumum absolute value.</param>
        /// <param name="aMax">Maximum absolute value.</param>
        [System.ComponentModel.Description("Returns the range of the absolute values of the diagonal entries " +
 " of the matrix part.")]
        public void DiagonalAbsRange (
            [System.ComponentModel.Description("Minumum absolute value.")] out double aMin,
            [System.ComponentModel.Description("Maximum absolute value.")] out double aMax
            )
            {
            // Diagonal magnitudes ignore sign. For example, (2,-5,1) gives a min of 1 and a max of
            // 5.
            double a = System.Math.Abs (this.coffxx);
            aMax = a;
            aMin = a;
            Geometry.UpdateMinMax (ref aMin, ref aMax, System.Math.Abs (coffyy));
            Geometry.UpdateMinMax (ref aMin, ref aMax, System.Math.Abs (coffzz));
            }

        /// <summary>
        /// Compute the minimum and maximum signed range of diagonal entries.
        /// </summary>
        /// <param name="aMin">Signed minimum on diagonal</param>
        /// <param name="aMax">Signed maximum on diagonal</param>
        [System.ComponentModel.Description("Compute the minimum and maximum signed range of diagonal entries.")]
        public void DiagonalSignedRange (
            [System.ComponentModel.Description("Signed minimum on diagonal")] out double aMin,
            [System.ComponentModel.Description("Signed maximum on diagonal")] out double aMax
        )
            {
            double a = this.coffxx;
            aMax = a;
            aMin = a;
            Geometry.UpdateMinMax (ref aMin, ref aMax, this.coffyy);
            Geometry.UpdateMinMax (ref aMin, ref aMax, this.coffzz);
            }

        /// <summary>
        /// Compute the minimum and maximum absolute values of off-diagonal entries.
        /// </summary>
        /// <param name="minValue">Minimum absolute off-diagonal</param>
        /// <param name="maxValue">Maximum absolute off-diagonal</param>
        [System.ComponentModel.Description("Compute the minimum and maximum absolute values of off-diagonal entries.")]
        public void OffDiagonalAbsRange (
            [System.ComponentModel.Description("Minimum absolute off-diagonal")] out double minValue,
            [System.ComponentModel.Description("Maximum absolute off-diagonal")] out double maxValue
            )
            {
            // The translation entries also take part in this range.
            double a = System.Math.Abs (this.coffxy);
            double minV = a;
            double maxV = a;
            Geometry.UpdateMinMax (ref minV, ref maxV, System.Math.Abs (this.coffxy));
            Geometry.UpdateMinMax (ref minV, ref maxV, System.Math.Abs (this.coffxz));
            Geometry.UpdateMinMax (ref minV, ref maxV, System.Math.Abs (this.coffyx));
            Geometry.UpdateMinMax (ref minV, ref maxV, System.Math.Abs (this.coffyz));
            Geometry.UpdateMinMax (ref minV, ref maxV, System.Math.Abs (this.coffzx));
            Geometry.UpdateMinMax (ref minV, ref maxV, System.Math.Abs (this.coffzy));
            Geometry.UpdateMinMax (ref minV, ref maxV, System.Math.Abs (this.coffxw));
            Geometry.UpdateMinMax (ref minV, ref maxV, System.Math.Abs (this.coffyw));
            Geometry.UpdateMinMax (ref minV, ref maxV, System.Math.Abs (this.coffzw));
            minValue = minV;
            maxValue = maxV;
            }

        /// <summary>
        /// Compute the minimum and maximum signed range of off-diagonal entries.
        /// </summary>
        /// <param name="minValue">Signed minimum off diagonal.</param>
        /// <param name="maxValue">Signed maximum off diagonal.</param>
        [System.ComponentModel.Description("Compute the minimum and maximum signed range of off-diagonal entries.")]
        public void OffDiagonalSignedRange (
            [System.ComponentModel.Description("Signed minimum off diagonal.")] out double minValue,
            [System.ComponentModel.Description("Signed maximum off diagonal.")] out double maxValue
        )
            {
            // The range also covers the three translation entries.
            double a = this.coffxy;
            double minV = a;
            double maxV = a;
            Geometry.UpdateMinMax (ref minV, ref maxV, this.coffxy);
            Geometry.UpdateMinMax (ref minV, ref maxV, this.coffxz);
            Geometry.UpdateMinMax (ref minV, ref maxV, this.coffyx);
            Geometry.UpdateMinMax (ref minV, ref maxV, this.coffyz);
            Geometry.UpdateMinMax (ref minV, ref maxV, this.coffzx);
            Geometry.UpdateMinMax (ref minV, ref maxV, this.coffzy);
            Geometry.UpdateMinMax (ref minV, ref maxV, this.coffxw);
            Geometry.UpdateMinMax (ref minV, ref maxV, this.coffyw);
            Geometry.UpdateMinMax (ref minV, ref maxV, this.coffzw);
            minValue = minV;
            maxValue = maxV;
            }

        /// <summary>
        /// Test if the matrix is an identity
        /// </summary>
        [return:  System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        [System.ComponentModel.Description("Test if the matrix is an identity")]
        public bool IsIdentity ()
            {
            // One absolute tolerance is used for all entries, translation included. The result is
            // not scaled by the transform's size.
            double tol = Geometry.SmallAngle;
            if (System.Math.Abs (this.coffxx - 1.0) > tol)
                return false;
            if (System.Math.Abs (this.coffyy - 1.0) > tol)
                return false;
            if (System.Math.Abs (this.coffzz - 1.0) > tol)
                return false;
            if (System.Math.Abs (this.coffxy) > tol)
                return false;
            if (System.Math.Abs (this.coffxz) > tol)
                return false;
            if (System.Math.Abs (this.coffyx) > tol)
                return false;
            if (System.Math.Abs (this.coffyz) > tol)
                return false;
            if (System.Math.Abs (this.coffzx) > tol)
                return false;
            if (System.Math.Abs (this.coffzy) > tol)
                return false;
            if (System.Math.Abs (this.coffxw) > tol)
                return false;
            if (System.Math.Abs (this.coffyw) > tol)
                return false;
            if (System.Math.Abs (this.coffzw) > tol)
                return false;
            return true;
            }

        /// <summary>
        /// Test if all zeros, using the same tolerance used in testing for identity matrix.
        /// </summary>
        [return:  System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        [System.ComponentModel.Description("Test if all zeros, using the same tolerance used in testing for identity matrix.")]
        public bool IsZero ()
            {
            // Only the nine matrix entries are tested. Translation is not examined.
            double tol = Geometry.SmallAngle;
            if (System.Math.Abs (this.coffxx) > tol)
                return false;
            if (System.Math.Abs (this.coffxy) > tol)
                return false;
            if (System.Math.Abs (this.coffxz) > tol)
                return false;
            if (System.Math.Abs (this.coffyx) > tol)
                return false;
            if (System.Math.Abs (this.coffyy) > tol)
                return false;
            if (System.Math.Abs (this.coffyz) > tol)
                return false;
            if (System.Math.Abs (this.coffzx) > tol)
                return false;
            if (System.Math.Abs (this.coffzy) > tol)
                return false;
            if (System.Math.Abs (this.coffzz) > tol)
                return false;
            return true;
            }

        /// <summary>
        /// Test if all off-diagonal entries are small compared to the largest diagonal entry.
        /// </summary>
        [return:  System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        [System.ComponentModel.Description("Test if all off-diagonal entries are small compared to the largest diagonal entry.")]
        public bool IsDiagonal ()
        {
        double minDiag, maxDiag, minOffDiag, maxOffDiag;
        DiagonalAbsRange (out minDiag, out maxDiag);
        OffDiagonalAbsRange (out minOffDiag, out maxOffDiag);
        // The off-diagonal range also includes the three translation entries. A nonzero
        // translation therefore counts as off-diagonal here.
        if (maxOffDiag < Geometry.TightRelTol * maxDiag)
                    return true;
        else
                    return false;
        }

        /// <summary>
        /// Test if the matrix is just a uniform scale, i.e. identical diagonal entries and all others zero.
        /// </summary>
        [return:  System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        [System.ComponentModel.Description("Test if the matrix is just a uniform scale, i.e. identical diagonal entries and all others zero.")]
        public bool IsUniformScale (
            [System.ComponentModel.Description("Max Diagonal value")] out double maxDiagonal
        )
        {
        double minDiag, maxDiag, minOffDiag, maxOffDiag;
        DiagonalAbsRange (out minDiag, out maxDiag);
        OffDiagonalAbsRange (out minOffDiag, out maxOffDiag);
        // Both conditions are relative to the largest diagonal magnitude. Signs are ignored, so
        // diag(2,-2,2) counts as uniform. maxDiagonal is set on both paths.
        if (     maxOffDiag < Geometry.TightRelTol * maxDiag
            && (maxDiag - minDiag) < Geometry.TightRelTol * maxDiag)
            {
            maxDiagonal = maxDiag;
            return true;
            }
        else
            {
            maxDiagonal = maxDiag;
            return false;
            }
        }

        /// <summary>
        /// Returns the sum of squared entries.
        /// </summary>
        [System.ComponentModel.Description("Returns the sum of squared entries.")]
        public double SumSquares ()
            {
            double dxx, dyy, dzz;
            double dxy, dxz;
            double dyx, dyz;
            double dzx, dzy;
            double dxw, dyw, dzw;
            dxx = this.coffxx;dxy = this.coffxy;dxz = this.coffxz;dxw = this.coffxw;
            dyx = this.coffyx;dyy = this.coffyy;dyz = this.coffyz;dyw = this.coffyw;
            dzx = this.coffzx;dzy = this.coffzy;dzz = this.coffzz;dzw = this.coffzw;
            return dxx * dxx + dyy * dyy + dzz * dzz
                    + dxy * dxy + dxz * dxz
                    + dyx * dyx + dyz * dyz
                    + dzx * dzx + dzy * dzy
                    + dxw * dxw + dyw * dyw + dzw * dzw;
            }

        /// <summary>
        /// Multiply a point, placing the result back into the point.
        /// </summary>
        /// <param name="point">Point to multiply and replace.</param>
        [System.ComponentModel.Description ("Multiply a point, placeing ther result back into the point.")]
        public void MultiplyInPlace ([System.ComponentModel.Description ("Point to multiply and replace.")] ref DPoint3d point)
        {
            Double vx, vy, vz;
            // The input is copied first so that every output component uses the original
            // coordinates, not ones already overwritten.
            DPoint3d pt0 = point;
            vy = pt0.y; vx = pt0.x; vz = pt0.z;
            point.x = coffxx * vx + coffxy * vy + coffxz * vz + 1 * coffxw;
            point.y = coffyx * vx + coffyy * vy + coffyz * vz + 1 * coffyw;
            point.z = coffzx * vx + coffzy * vy + coffzz * vz + 1 * coffzw;
        }

        /// <summary>
        /// Multiply a vector in place.
        /// <para>This uses only the matrix part of a DTransform3d.</para>
        /// <para> The translation part of the DTransform3d is only added by the 
        /// corresponding Multiply method with a Point argument.</para>
        /// </summary> 
        /// <param name="vector">Vector to multiply and replace</param>
        [System.ComponentModel.Description("Multiply a vector in place. This uses only the matrix part of a DTransform3d. " +
    "    The translation part of the DTransform3d is only added by the  " +
    "    corresponding Multiply method with a Point argument.")]
        public void MultiplyInPlace([System.ComponentModel.Description("Vector to multiply and replace")] ref DVector3d vector)
        {
            Double vx, vy, vz;
            // The input is copied so the later components read original values.
            DVector3d vect0 = vector;
            vy = vect0.y; vx = vect0.x; vz = vect0.z;
            vector.x = (coffxx * vx + coffxy * vy + coffxz * vz);
            vector.y = (coffyx * vx + coffyy * vy + coffyz * vz);
            vector.z = (coffzx * vx + coffzy * vy + coffzz * vz);
        }

        /// <summary>
        /// Multiply the transposed matrix times a vector in place.
        /// <para>This uses only the matrix part of a DTransform3d.</para>
        /// <para> The translation part of the DTransform3d is only added by the 
        /// corresponding Multiply method with a Point argument.</para>
        /// </summary> 
        /// <param name="vector">Vector to multiply and replace</param>
        [System.ComponentModel.Description("Multiply the transposed matrix times a vector in place. This uses only the matrix part of a DTransform3d. " +
    "    The translation part of the DTransform3d is only added by the  " +
    "    corresponding Multiply method with a Point argument.")]
        public void MultiplyTransposeInPlace(
            [System.ComponentModel.Description("Vector to multiply and replace")] ref DVector3d vector)
            {
            Double vx, vy, vz;
            // The transpose uses columns as rows. For an orthogonal matrix part this is the
            // inverse rotation.
            DVector3d vect0 = vector;
            vy = vect0.y; vx = vect0.x; vz = vect0.z;
            vector.x = (coffxx * vx + coffyx * vy + coffzx * vz);
            vector.y = (coffxy * vx + coffyy * vy + coffzy * vz);
            vector.z = (coffxz * vx + coffyz * vy + coffzz * vz);
            }

        /// <summary>
        /// Multiply the transpose of the matrix times vectors in place.
        /// <para>This uses only the matrix part of a DTransform3d.</para>
        /// <para> The translation part of the DTransform3d is only added by the 
        /// corresponding Multiply method with a Point argument.</para>
        /// </summary> 
        /// <param name="source">vectors to transform.</param>
        [System.ComponentModel.Description("Multiply the transpose of the matrix times vectors in place. This uses only the matrix part of a DTransform3d. " +
    "    The translation part of the DTransform3d is only added by the  " +
    "    corresponding Multiply method with a Point argument.")]
        public void MultiplyTransposeArrayInPlace(
        [System.ComponentModel.Description("vectors to transform.")] IList<DVector3d> source)
            {
            int i;
            double vx, vy, vz;
            int n;
            DVector3d vIn, vOut;
            vIn = new DVector3d(); vOut = new DVector3d();
            i = 0;
            n = source.Count;
        // An empty list does nothing. The do-while runs only after this count check.
        if (i < n)
                {
                do
                {
                vIn = source[i];
                vy = vIn.y; vx = vIn.x; vz = vIn.z;
                vOut.x = coffxx * vx + coffyx * vy + coffzx * vz;
                vOut.y = coffxy * vx + coffyy * vy + coffzy * vz;
                vOut.z = coffxz * vx + coffyz * vy + coffzz * vz;
                source[i] = vOut;
                i++;
                }
                while (i < n);
                }
            }

        /// <summary>
        /// Multiply points in place.
        /// </summary>
        /// <param name="source">points to transform.</param>
        [System.ComponentModel.Description("Multiply points in place.")]
        public void MultiplyArrayInPlace(
        [System.ComponentModel.Description("points to transform.")] IList<DPoint3d> source)
            {
            int i;
            double vx, vy, vz;
            int n;
            DPoint3d vIn, vOut;
            vIn = new DPoint3d(); vOut = new DPoint3d();
            i = 0;
            n = source.Count;
            // An empty list does nothing. Points get the translation, and the list is updated
            // entry by entry.
            if (i < n)
                {
                do
                {
                vIn = source[i];
                vy = vIn.y; vx = vIn.x; vz = vIn.z;
                vOut.x = coffxx * vx + coffxy * vy + coffxz * vz + 1 * coffxw;
                vOut.y = coffyx * vx + coffyy * vy + coffyz * vz + 1 * coffyw;
                vOut.z = coffzx * vx + coffzy * vy + coffzz * vz + 1 * coffzw;
                source[i] = vOut;
                i++;
                }
                while (i < n);
                }
            }

        /// <summary>
        /// Multiply vectors in place.
        /// <para>This uses only the matrix part of a DTransform3d.</para>
        /// <para> The translation part of the DTransform3d is only added by the 
        /// corresponding Multiply method with a Point argument.</para>
        /// </summary>
        /// <param name="source">vectors to transform.</param>
        [System.ComponentModel.Description("Multiply vectors in place. This uses only the matrix part of a DTransform3d. " +
    "    The translation part of the DTransform3d is only added by the  " +
    "    corresponding Multiply method with a Point argument.")]
        public void MultiplyArrayInPlace(
        [System.ComponentModel.Description("vectors to transform.")] IList<DVector3d> source)
            {
            int i;
            double vx, vy, vz;
            int n;
            DVector3d vIn, vOut;
            vIn = new DVector3d(); vOut = new DVector3d();
            i = 0;n = source.Count;
            if (i < n)
                {
                do
                    {
                    vIn = source[i];
                    vy = vIn.y; vx = vIn.x; vz = vIn.z;
                    vOut.x = coffxx * vx + coffxy * vy + coffxz * vz;
                    vOut.y = coffyx * vx + coffyy * vy + coffyz * vz;
                    vOut.z = coffzx * vx + coffzy * vy + coffzz * vz;
                    source[i] = vOut;
                    i++;
                    }while (i < n);
                }
            }

        /// <summary>
        /// Multiply the transposed matrix times a vector.
        /// This uses only the matrix part of a DTransform3d.
        /// <para> The translation part of the DTransform3d is only added by the 
        /// corresponding Multiply method with a Point argument.</para>
        /// </summary> 
        /// <param name="vector">right side of multiplication</param>
        [System.ComponentModel.Description("Multiply the transposed matrix times a vector.This uses only the matrix part of a DTransform3d. " +
    "    The translation part of the DTransform3d is only added by the  " +
    "    corresponding Multiply method with a Point argument.")]
        public DVector3d MultiplyTranspose (
            [System.ComponentModel.Description("right side of multiplication")] DVector3d vector
        )
        {
        double vx, vy, vz;
        DVector3d product;
        product = new DVector3d ();
        vy = vector.y; vx = vector.x; vz = vector.z;
        product.x = (coffxx * vx + coffyx * vy + coffzx * vz);
        product.y = (coffxy * vx + coffyy * vy + coffzy * vz);
        product.z = (coffxz * vx + coffyz * vy + coffzz * vz);
        return product;
        }


        /// <summary>
        /// Multiply points.
        /// </summary>
        /// <param name="result">Transformed points</param>
        /// <param name="source">Original points.</param>
        [System.ComponentModel.Description("Multiply points.")]
        public void MultiplyArray(
            [System.ComponentModel.Description("Transformed points")] IList<DPoint3d> result,
            [System.ComponentModel.Description("Original points.")] IEnumerable<DPoint3d> source
        )
            {
            IEnumerator<DPoint3d> enumerator;
            double vx, vy, vz;
            DPoint3d vIn, vOut;
            vIn = new DPoint3d(); vOut = new DPoint3d();
            // result is cleared first, so it ends up holding exactly one image per source point,
            // in order.
            result.Clear ();
            enumerator = source.GetEnumerator ();
            try
                {
                while (enumerator.MoveNext())
                {
                    vIn = enumerator.Current;
                vy = vIn.y; vx = vIn.x; vz = vIn.z;
                vOut.x = coffxx * vx + coffxy * vy + coffxz * vz + 1 * coffxw;
                vOut.y = coffyx * vx + coffyy * vy + coffyz * vz + 1 * coffyw;
                vOut.z = coffzx * vx + coffzy * vy + coffzz * vz + 1 * coffzw;
                result.Add (vOut);
                }
                }
            finally
                {
                // The enumerator is disposed even if result.Add throws.
                if (enumerator != null)
                    {
                    enumerator.Dispose ();
                    }
                }
            }

        /// <summary>
        /// Multiply vectors.
        /// This uses only the matrix part of a DTransform3d.
        /// <para> The translation part of the DTransform3d is only added by the 
        /// corresponding Multiply method with a Point argument.</para>
        /// </summary>
        /// <param name="result">Transformed vectors</param>
        /// <param name="source">Original vectors</param>
        [System.ComponentModel.Description("Multiply vectors.This uses only the matrix part of a DTransform3d. " +
    "    The translation part of the DTransform3d is only added by the  " +
    "    corresponding Multiply method with a Point argument.")]
        public void MultiplyArray (
            [System.ComponentModel.Description("Transformed vectors")] IList<DVector3d> result,
            [System.ComponentModel.Description("Original vectors")] IEnumerable<DVector3d> source
            )
            {
            IEnumerator<DVector3d> enumerator;
            double vx, vy, vz;
            DVector3d vIn, vOut;
            vIn = new DVector3d (); 
            vOut = new DVector3d ();
            // Existing content of result is dropped before filling.
            result.Clear ();
            enumerator = source.GetEnumerator ();
            try
                {
                while (enumerator.MoveNext ())
                    {
                    vIn = enumerator.Current;
                    vy = vIn.y; vx = vIn.x; vz = vIn.z;
                    vOut.x = coffxx * vx + coffxy * vy + coffxz * vz;
                    vOut.y = coffyx * vx + coffyy * vy + coffyz * vz;
                    vOut.z = coffzx * vx + coffzy * vy + coffzz * vz;
                    result.Add (vOut);
                    }
                }
            finally
                {
                if (enumerator != null)
                    {
                    enumerator.Dispose ();
                    }
                }
            }

        /// <summary>
        /// Multiply the transposed matrix times vectors.
        /// This uses only the matrix part of a DTransform3d.
        ///  The translation part of the DTransform3d is only added by the 
        /// corresponding Multiply method with a Point argument.
        /// </summary>
        /// <param name="result">Transformed Vectors</param>
        /// <param name="source">Original vectors</param>
        [System.ComponentModel.Description("Multiply the transposed matrix times vectors.This uses only the matrix part of a DTransform3d. " +
    "    The translation part of the DTransform3d is only added by the  " +
    "    corresponding Multiply method with a Point argument.")]
        public void MultiplyTransposeArray ([System.ComponentModel.Description("Transformed Vectors")] IList<DVector3d> result,
            [System.ComponentModel.Description("Original vectors")] IEnumerable<DVector3d> source)
        {
        IEnumerator<DVector3d> enumerator;
        double vx, vy, vz;
        DVector3d
            vIn,
            vOut;
        vIn = new DVector3d ();vOut = new DVector3d ();
        // Existing content of result is dropped before filling.
        result.Clear ();
        enumerator = source.GetEnumerator ();
        try
            {
        while (enumerator.MoveNext())
            {
            vIn = enumerator.Current;
            vy = vIn.y; vx = vIn.x; vz = vIn.z;
            vOut.x = coffxx * vx + coffyx * vy + coffzx * vz;
            vOut.y = coffxy * vx + coffyy * vy + coffzy * vz;
            vOut.z = coffxz * vx + coffyz * vy + coffzz * vz;
            result.Add (vOut);
            }
            }
        finally
            {
            if (enumerator != null)
                {
                enumerator.Dispose ();
                }
            }
        }


        /// <summary>
        /// Returns the translation component of Transform as a DPoint3d.
        /// </summary>
        public DPoint3d Translation
            {
            get
                {
                DPoint3d result;
                result = new DPoint3d (coffxw, coffyw, coffzw);
                return result;
                }
            set
                {
                // Setting the translation leaves the matrix part unchanged.
                this.coffxw = value.x;
                this.coffyw = value.y;
                this.coffzw = value.z;
                }
            }

        /// <summary>
        /// Returns the translation component of the Transform as a DVector3d.
        /// </summary>
        public DVector3d TranslationAsDVector3d
            {
            get
                {
                DVector3d result;
                result = new DVector3d (coffxw, coffyw, coffzw);
                return result;
                }
            set
                {
                this.coffxw = value.x;
                this.coffyw = value.y;
                this.coffzw = value.z;
                }
            }

        /// <summary>
        /// Returns the matrix component of the Transform as a DMatrix3d.
        /// <para>Remember that the matrix part is not stored in column major
        /// form so the matrix needs to be transposed for display by OpenGL.</para>
        /// </summary>
        /// <returns>The 3 by 3 matrix part of the DTransform3d.</returns>
        public DMatrix3d Matrix
            {
            get
                {
                // The entries are copied row by row into the matrix, and translation is excluded.
                DMatrix3d result = new DMatrix3d (
                        this.coffxx, this.coffxy, this.coffxz,
                        this.coffyx, this.coffyy, this.coffyz,
                        this.coffzx, this.coffzy, this.coffzz);
                return result;
                }
            set
                {
                // The setter replaces only the nine matrix entries. Translation is kept.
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

        /// <summary>
        /// Returns the transpose of the matrix component of the Transform
        /// as a DMatrix3d.
        /// </summary>
        /// <returns>The transpose of the 3 by 3 matrix part of the DTransform3d.</returns>
        public DMatrix3d MatrixTranspose
            {
            get
                {
                DMatrix3d result = new DMatrix3d (
                        this.coffxx, this.coffyx, this.coffzx,
                        this.coffxy, this.coffyy, this.coffzy,
                        this.coffxz, this.coffyz, this.coffzz);
                return result;
                }
            set
                {
                // The value is stored transposed, so the getter returns the same matrix back.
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


        /// <summary>
        /// Returns the product of the matrix argument and the 
        /// column vector.
        /// </summary>
        /// <param name="ax">vector x component</param>
        /// <param name="ay">vector y component</param>
        /// <param name="az">vector z component</param>
        /// <returns>The product of the matrix (argument) and the column vector.</returns>
        public DVector3d MultiplyVector ( [System.ComponentModel.Description ("vector x component")]double ax,
                                         [System.ComponentModel.Description ("vector y component")]double ay,
                                         [System.ComponentModel.Description ("vector z component")]double az
                                         )
            {
            DVector3d result = new DVector3d (
                                    this.coffxx * ax  + coffxy * ay + coffxz * az,
                                    this.coffyx * ax  + coffyy * ay + coffyz * az,
                                    this.coffzx * ax  + coffzy * ay + coffzz * az
                                                );
            return result;
            }

        /// <summary>
        /// Returns the transformed point.
        /// </summary>
        /// <param name="ax">point x component</param>
        /// <param name="ay">point y component</param>
        /// <param name="az">point z component</param>
        /// <returns> The transformed point.</returns>
        public DPoint3d MultiplyPoint ([System.ComponentModel.Description ("point x component")]double ax,
                                      [System.ComponentModel.Description ("point y component")]double ay,
                                      [System.ComponentModel.Description ("point z component")]double az
                                      )
            {
            DPoint3d result = new DPoint3d (
                                    this.coffxx * ax  + coffxy * ay + coffxz * az     + 1 * coffxw,
                                    this.coffyx * ax  + coffyy * ay + coffyz * az     + 1 * coffyw,
                                    this.coffzx * ax  + coffzy * ay + coffzz * az     + 1 * coffzw
                                                );
            return result;
            }

        /// <summary>
        /// Initialize from a 3x3 matrix and a 3x1 translation vector.
        /// </summary>
        /// <param name="matrix">matrix part</param>
        /// <param name="vector">translation part</param>
        public static DTransform3d FromMatrixAndTranslation ([System.ComponentModel.Description ("Matrix part")] DMatrix3d matrix,
                                          [System.ComponentModel.Description ("Translation part")]DVector3d vector)
            {
            // The matrix rows are kept as rows, and the vector becomes the fourth column.
            return new DTransform3d(
                matrix.coffxx, matrix.coffxy, matrix.coffxz, vector.x,
                matrix.coffyx, matrix.coffyy, matrix.coffyz, vector.y,
                matrix.coffzx, matrix.coffzy, matrix.coffzz, vector.z
                );
            }

        /// <summary>
        /// Initialize from a 3x3 matrix and a 3x1 translation point.
        /// </summary>
        /// <param name="matrix">matrix part</param>
        /// <param name="point">translation part</param>
        public static DTransform3d FromMatrixAndTranslation ([System.ComponentModel.Description ("Matrix part")] DMatrix3d matrix,
                                            [System.ComponentModel.Description ("Translation part")]DPoint3d point)
            {
            return new DTransform3d(
                matrix.coffxx, matrix.coffxy, matrix.coffxz, point.x,
                matrix.coffyx, matrix.coffyy, matrix.coffyz, point.y,
                matrix.coffzx, matrix.coffzy, matrix.coffzz, point.z
                );
            }


        /// <summary>
        /// Initialize from a 3x1 translation vector.
        /// The matrix part is initialized as the identity.
        /// </summary>
        /// <param name="x">x translation</param>
        /// <param name="y">y translation</param>
        /// <param name="z">z translation</param>
        public static DTransform3d FromTranslation (
               [System.ComponentModel.Description ("x translation")]double x,
               [System.ComponentModel.Description ("y translation")]double y,
               [System.ComponentModel.Description ("z translation")]double z)
            {
            // The matrix part is identity, so points shift by (x,y,z) and vectors are unchanged.
            return new DTransform3d(
                1.0, 0.0, 0.0, x,
                0.0, 1.0, 0.0, y,
                0.0, 0.0, 1.0, z
                );
            }



        /// <summary>
        /// Initialize from a 3x1 translation vector.
        /// The matrix part is initialized as the identity.
        /// </summary>
        /// <param name="vector">translation part</param>
        public static DTransform3d FromTranslation ([System.ComponentModel.Description ("Translation part")]DVector3d vector)
            {
            return new DTransform3d(
                1.0, 0.0, 0.0, vector.x,
                0.0, 1.0, 0.0, vector.y,
                0.0, 0.0, 1.0, vector.z
                );
        }

        /// <summary>
        /// Initialize from a 3x1 translation point.
        /// The matrix part is initialized as the identity.
        /// </summary>
        /// <param name="point">translation part</param>
        public static DTransform3d FromTranslation ([System.ComponentModel.Description ("Translation part")]DPoint3d point)
            {
            return new DTransform3d(
                1.0, 0.0, 0.0, point.x,
                0.0, 1.0, 0.0, point.y,
                0.0, 0.0, 1.0, point.z
                );
        }

        /// <summary>
        /// Multiply weighted points in place.
        /// </summary>
        /// <param name="points">Points to transform</param>
        /// <param name="weights">Corresponding weights</param>
        //  The inputs are weighted.  This is to
        //  not confuse in interpretting an input point (x,y,z)
        //  and a weight w as (x/w,y/w,z/w,1)!!!
        [System.ComponentModel.Description("Multiply weighted points in place.")]
        public void MultiplyWeightedArrayInPlace (
        [System.ComponentModel.Description ("Points to transform")]IList<DPoint3d> points,
               [System.ComponentModel.Description ("Corresponding weights")]IList<double> weights
            )
            {
            // A null weights list means every weight is 1, handled by the plain point path.
            if (null == weights)
                this.MultiplyArrayInPlace (points);
            else
                {
                int i;
                double vx, vy, vz, vw;
                int n;
                DPoint3d vIn, vOut;
                vIn = new DPoint3d (); vOut = new DPoint3d ();
                i = 0; n = points.Count;
                if (i < n)
                    {
                    do
                    {
                        vIn = points[i];
                        // weights must have at least as many entries as points, since it is
                        // indexed in step with them.
                        vw = weights[i];
                        vy = vIn.y; vx = vIn.x; vz = vIn.z;
                        // Each point is treated as weighted (wx,wy,wz,w), so the translation is
                        // scaled by its weight and the weight itself is unchanged. For example,
                        // w=0 applies no translation, like a vector.
                        vOut.x = coffxx * vx + coffxy * vy + coffxz * vz + coffxw * vw;
                        vOut.y = coffyx * vx + coffyy * vy + coffyz * vz + coffyw * vw;
                        vOut.z = coffzx * vx + coffzy * vy + coffzz * vz + coffzw * vw;
                        points[i] = vOut;
                        i++;
                    }while (i < n);
                    }
                }
            }

        /// <summary>
        /// Multiply weighted points.
        /// </summary>
        /// <param name="result">Transformed points; these have the same weights as the corresponding input points.</param>
        /// <param name="source">Original points</param>
        /// <param name="weights">weights</param>
        //  The inputs are weighted.  This is to
        //  not confuse in interpretting an input point (x,y,z)
        //  and a weight w as (x/w,y/w,z/w,1)!!!
        [System.ComponentModel.Description("Multiply weighted points.")]
        public void MultiplyWeightedArray(
            [System.ComponentModel.Description("Transformed points; these have the same weights as the corresponding input points.")] IList<DPoint3d> result,
            [System.ComponentModel.Description("Original points")] IEnumerable<DPoint3d> source,
            [System.ComponentModel.Description("weights")] IEnumerable<double> weights
        )
            {
            double vx, vy, vz, vw;
            IEnumerator<DPoint3d> pointEnumerator;
            IEnumerator<double> weightEnumerator;
            DPoint3d
                vIn, vOut;
            vIn = new DPoint3d (); vOut = new DPoint3d ();
            result.Clear ();
            pointEnumerator = source.GetEnumerator ();
            weightEnumerator = weights.GetEnumerator ();
            // Output stops at whichever sequence is shorter. An empty source gives an empty
            // result.
            if (pointEnumerator.MoveNext ())
                {
                while (weightEnumerator.MoveNext ())
                    {
                    vIn = pointEnumerator.Current;
                    vw = weightEnumerator.Current;
                    vy = vIn.y; vx = vIn.x; vz = vIn.z;
                    vOut.x = coffxx * vx + coffxy * vy + coffxz * vz + coffxw * vw;
                    vOut.y = coffyx * vx + coffyy * vy + coffyz * vz + coffyw * vw;
                    vOut.z = coffzx * vx + coffzy * vy + coffzz * vz + coffzw * vw;
                    result.Add (vOut);
                    // The next point is fetched only after a weight is consumed, so the two
                    // enumerators stay paired one to one.
                    if (!pointEnumerator.MoveNext ())
                        break;
                    }
                }
            }

        /// <summary>
        /// Initialize a matrix representing rotation around a vector.
        /// The translation part of the transform is set to zero.
        /// </summary>
        /// <param name="axis">Axis of rotation</param>
        /// <param name="angle">Angle to rotate</param>
        [System.ComponentModel.Description("Initialize a matrix representing rotation around a vector." +
        "The translation part of the transform is set to zero.")]
        public static DTransform3d Rotation([System.ComponentModel.Description("Axis of rotation")] DVector3d axis, 
        [System.ComponentModel.Description("Angle to rotate")] Angle angle)
            {
            // Starting from Identity keeps the translation at zero, because only the nine matrix
            // entries are overwritten below.
            DTransform3d result = Identity;
            double radians, cc, ss, cc1;
            double z00, z01, z02, z10, z11, z12, z20,
            z21, z22;
            radians = angle.Radians;
            cc = System.Math.Cos (radians);
            ss = System.Math.Sin (radians);
            cc1 = 1 - cc;
            DVector3d axis1 = axis;
            // A zero axis returns identity without rotating. NormalizeInPlace returns the original
            // length, and only exactly 0.0 triggers this path.
            if (0.0 == axis1.NormalizeInPlace ())
                return result;
            // Rodrigues form: R = cos*I + (1-cos) a a^T + sin [a]x. The symmetric part is filled
            // first, then the skew terms are added.
            z00 = axis1.x * axis1.x * cc1;
            z10 = axis1.y * axis1.x * cc1;
            z20 = axis1.z * axis1.x * cc1;
            z01 = z10;
            z11 = axis1.y * axis1.y * cc1;
            z21 = axis1.z * axis1.y * cc1;
            z02 = z20;
            z12 = z21;
            z22 = axis1.z * axis1.z * cc1;
            z00 += cc;z01 -= axis1.z * ss;z02 += axis1.y * ss;
            z10 += axis1.z * ss;z11 += cc;z12 -= axis1.x * ss;
            z20 -= axis1.y * ss;z21 += axis1.x * ss;z22 += cc;
            result.coffxx = z00;
            result.coffxy = z01;
            result.coffxz = z02;

            result.coffyx = z10;
            result.coffyy = z11;
            result.coffyz = z12;

            result.coffzx = z20;
            result.coffzy = z21;
            result.coffzz = z22;
            return result;
        }

        /// <summary>
        /// Initialize a matrix representing rotation around a vector.
        /// The translation part of the transform is set to zero.
        /// </summary>
        /// <param name="axisIndex">Select x,y, or z axis</param>
        /// <param name="angle">Angle to rotate</param>
        [System.ComponentModel.Description("Initialize a matrix representing rotation around a vector." +
        "The translation part of the transform is set to zero.")]
        public static DTransform3d Rotation([System.ComponentModel.Description("Select x,y, or z axis")] int axisIndex,
        [System.ComponentModel.Description("Angle to rotate")] Angle angle)
            {
            DTransform3d result;
            // Axis index wraps cyclically, so 3 selects x and -1 selects z.
            axisIndex = Geometry.Cyclic3dAxis (axisIndex);
            double cc, ss;
            cc = angle.Cos;
            ss = angle.Sin;
            // These are right-handed rotations. For example, about z by 90 degrees, (1,0,0) goes
            // to (0,1,0).
            if (axisIndex == 0)
                {
                result = new DTransform3d(
                            1.0, 0.0, 0.0, 
                            0.0, cc, -ss, 
                            0.0, ss, cc);
                return result;
                }
            else if (axisIndex == 1)
                {
                result = new DTransform3d(
                            cc,  0.0,    ss, 
                            0.0,  1.0,   0.0, 
                            -ss,  0.0,   cc);
                return result;
                }
            else
                {
                result = new DTransform3d(
                            cc,  -ss,    0.0, 
                            ss,  cc,     0.0, 
                            0.0,  0.0,   1.0);
                return result;
                }
            }

        /// <summary>
        /// Invert this transform.
        /// </summary>
        /// <param name="result">The inverse of the transform, or an identity transform if the transform is singular.</param>
        [return:  System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool TryInvert ([System.ComponentModel.Description ("inverse or identity")] out DTransform3d result)
            {
            // result is preset to identity so the out value is defined even when the matrix part
            // is singular.
            result = DTransform3d.Identity;
            DMatrix3d inverse;
            DVector3d tranVector, minusInverseTimesTran;
            DTransform3d target;

            DMatrix3d matVec = this.Matrix;
            inverse = new DMatrix3d ();
            // Singularity is decided entirely by DMatrix3d.TryInvert. The translation never
            // affects success.
            if (matVec.TryInvert (out inverse))
                {
                tranVector = this.TranslationAsDVector3d;
                // For y = M x + t, the inverse is x = M^-1 y - M^-1 t, which gives this
                // translation. For example, M = 2I and t=(2,0,0) gives an inverse translation of
                // (-1,0,0).
                minusInverseTimesTran = -inverse * tranVector;
                target = FromMatrixAndTranslation (inverse, minusInverseTimesTran);
                result = target;
                return true;
                }
            else
                {
                return false;
                }
            }


        /// <summary>
        /// Initialize from four vectors.
        /// </summary>
        /// <param name="origin">Copied to translation part of instance.</param>
        /// <param name="xVector">Copied to x column of matrix part.</param>
        /// <param name="yVector">Copied to y column of matrix part.</param>
        /// <param name="zVector">Copied to z column of matrix part.</param>
        public static DTransform3d FromOriginAndColumnPoints (
                [System.ComponentModel.Description ("Copied to translation part of instance.")] DPoint3d origin,
                [System.ComponentModel.Description ("Copied to x column of matrix part.")] DVector3d xVector,
                [System.ComponentModel.Description ("Copied to y column of matrix part.")] DVector3d yVector,
                [System.ComponentModel.Description ("Copied to z column of matrix part.")] DVector3d zVector
                )
            {
            return FromOriginAndColumns (origin, xVector, yVector, zVector);
            }

        /// <summary>
        /// Initialize from four vectors.
        /// </summary>
        /// <param name="origin">Copied to translation part of instance.</param>
        /// <param name="xVector">Copied to x column of matrix part.</param>
        /// <param name="yVector">Copied to y column of matrix part.</param>
        /// <param name="zVector">Copied to z column of matrix part.</param>
        public static DTransform3d FromOriginAndColumns (
                    [System.ComponentModel.Description ("Copied to translation part of instance.")]DPoint3d origin,
                    [System.ComponentModel.Description ("Copied to x column of matrix part.")]DVector3d xVector,
                    [System.ComponentModel.Description ("Copied to y column of matrix part.")]DVector3d yVector,
                    [System.ComponentModel.Description ("Copied to z column of matrix part.")]DVector3d zVector
                    )
            {
            // Vectors go in as columns, not rows: the x column (coffxx, coffyx, coffzx) is
            // xVector.
            return new DTransform3d(
                                    xVector.x, yVector.x, zVector.x, origin.x,
                                    xVector.y, yVector.y, zVector.y, origin.y,
                                    xVector.z, yVector.z, zVector.z, origin.z
                                    );
            }


        /// <summary>
        /// create an orthogonal coordinate system from an origin and xy vectors.
        /// </summary>
        /// <param name="origin">origin of orthgonal frame.</param>
        /// <param name="vectorX">target of x axis</param>
        /// <param name="vectorY">Point on positive y part of xy plane.</param>
        /// <param name="localToWorld">Transform from local frame to world</param>
        /// <param name="worldToLocal">Transform from world to local frame</param>
        [return:  System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public static bool TryOrthogonalFrameFromOriginAndXYVectors (
                [System.ComponentModel.Description ("origin of orthgonal frame.")]DPoint3d origin,
                [System.ComponentModel.Description ("target of x axis")]DVector3d vectorX,
                [System.ComponentModel.Description ("Point on positive y part of xy plane.")]DVector3d vectorY,
                [System.ComponentModel.Description ("Transform from local frame to world")] out Bentley.GeometryNET.DTransform3d localToWorld,
                [System.ComponentModel.Description ("Transform from world to local frame")] out Bentley.GeometryNET.DTransform3d worldToLocal
                )
            {
            bool stat;
            DMatrix3d matrix = new DMatrix3d ();
            // The frame's orthogonality comes from the DMatrix3d call. Its status is returned, and
            // the transforms are built regardless.
            stat = DMatrix3d.TryOrthogonalFrameFromXYVectors (
                        vectorX, vectorY, out matrix);
            localToWorld = DTransform3d.FromMatrixAndTranslation (matrix, origin);
            // worldToLocal uses the transpose shortcut, which relies on the matrix from
            // TryOrthogonalFrameFromXYVectors being orthogonal. Both outputs are assigned even
            // when stat is false.
            worldToLocal = FromPseudoInverse (localToWorld);
            return stat;
            }

        /// <summary>
        /// create an orthogonal coordinate system from an origin, a z vector and a vector towards the positive x part of the zx plane.
        /// </summary>
        [return:  System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public static bool TryOrthogonalFrameFromOriginAndZXVectors (DPoint3d origin, DVector3d vectorZ, DVector3d vectorX,
                out DTransform3d localToWorld, out DTransform3d worldToLocal)
            {
            bool stat = DMatrix3d.TryOrthogonalFrameFromZXVectors (vectorZ, vectorX, out DMatrix3d matrix);
            localToWorld = DTransform3d.FromMatrixAndTranslation (matrix, origin);
            worldToLocal = FromPseudoInverse (localToWorld);
            return stat;
            }

        /// <summary>
        /// Invert an orthogonal matrix.
        /// <para>No tests are done to ensure the transform is orthogonal.</para>
        /// </summary>
        /// <param name="transform">Caller promises that this has orthogonal matrix part</param>
        public static DTransform3d FromPseudoInverse ([System.ComponentModel.Description ("Caller promises that this has orthogonal matrix part")]DTransform3d transform)
            {
            // Assumes an orthogonal matrix part: its transpose is then its inverse, and no check
            // is made. For other matrices the result is not an inverse.
            DMatrix3d target = new DMatrix3d (transform);
            target = target.Transpose();
            // The new translation is -R^T t, the transpose applied to the negated translation.
            DVector3d trans = DMatrix3d.Multiply (target, -transform.coffxw, -transform.coffyw, -transform.coffzw);
            return FromMatrixAndTranslation (target, trans);
            }

        /// <summary>
        /// Initialize a transformation with a given matrix and a fixed point.
        /// </summary>
        /// <param name="matrix">matrix part</param>
        /// <param name="fixedPoint">fixed point of result transformation</param>
        public static DTransform3d FromMatrixAndFixedPoint (
            [System.ComponentModel.Description ("matrix part")] DMatrix3d matrix,
            [System.ComponentModel.Description ("fixed point of result transformation")]DPoint3d fixedPoint
            )
            {
            DVector3d productVector;
            DPoint3d translationPoint;
            // Translation t = F - M F makes M F + t = F, so the fixed point maps to itself. For
            // example, M = 2I and F=(1,0,0) gives t=(-1,0,0).
            productVector = DMatrix3d.Multiply (matrix, fixedPoint.x, fixedPoint.y, fixedPoint.z);
            translationPoint = fixedPoint - productVector;
            return FromMatrixAndTranslation (matrix, translationPoint);
            }

        /// <summary>
        /// Construct a frame transformation with origin at a given point and axis column
        /// vectors directed toward three given points.
        /// </summary>
        /// <param name="origin">origin</param>
        /// <param name="xTarget">X axis target point.</param>
        /// <param name="yTarget">Y axis target point.</param>
        /// <param name="zTarget">Z axis target point.</param>
        public static DTransform3d FromOriginAndColumnTargets (
                [System.ComponentModel.Description ("origin")] DPoint3d origin,
                [System.ComponentModel.Description ("X axis target point.")] DPoint3d xTarget,
                [System.ComponentModel.Description ("Y axis target point.")] DPoint3d yTarget,
                [System.ComponentModel.Description ("Z axis target point.")] DPoint3d zTarget
                )
            {
            double X0 = origin.x;
            double Y0 = origin.y;
            double Z0 = origin.z;
            // Columns are target - origin, so the local unit point (1,0,0) maps to xTarget. For
            // example, origin (1,1,1) and xTarget (3,1,1) give an x column of (2,0,0).
            DTransform3d result = new DTransform3d(
                    xTarget.x - X0, yTarget.x - X0, zTarget.x - X0, X0,
                    xTarget.y - Y0, yTarget.y - Y0, zTarget.y - Y0, Y0,
                    xTarget.z - Z0, yTarget.z - Z0, zTarget.z - Z0, Z0
                    );
            return result;
            }

        /// <summary>
        /// Return a transform representing rotation around a specified line.
        /// </summary>
        /// <param name="pointOnLine">Any point on the line.</param>
        /// <param name="axis">Rotation axis</param>
        /// <param name="angle">Rotation angle</param>
        public static DTransform3d FromRotationAroundLine (
                [System.ComponentModel.Description ("Any point on the line.")] DPoint3d pointOnLine,
                [System.ComponentModel.Description ("Rotation axis")] DVector3d axis,
                [System.ComponentModel.Description ("Rotation angle")] Angle angle
                )
            {
            // The rotation is built about the origin, then shifted so that pointOnLine stays
            // fixed.
            DMatrix3d rotate = DMatrix3d.Rotation (axis, angle);
            return DTransform3d.FromMatrixAndFixedPoint (rotate, pointOnLine);
            }


        /// <summary>
        /// Return a transform representing scaling around a specified fixed point.
        /// </summary>
        /// <param name="pointOnPlane">Any point on the plane.</param>
        /// <param name="vector">Vector in direction of the scale.</param>
        /// <param name="scale">Scale factor.</param>
        /// <param name="result">computed transform</param>
        [return:  System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public static bool TryFixedPointAndDirectionalScale (
                            [System.ComponentModel.Description ("Any point on the plane.")]DPoint3d pointOnPlane,
                            [System.ComponentModel.Description ("Vector in direction of the scale.")]DVector3d vector,
                            [System.ComponentModel.Description ("Scale factor.")]double scale,
                            [System.ComponentModel.Description ("computed transform")]out DTransform3d result
        )
            {
            bool stat;
            DMatrix3d matrix = DMatrix3d.Identity;
            // The status comes from the matrix step alone. result is assigned in both cases.
            stat = DMatrix3d.TryDirectionalScale (vector, scale, out matrix);
            result = FromMatrixAndFixedPoint (matrix, pointOnPlane);
            return stat;
            }

        /// <summary>
        /// Return a transform that mirrors across a plane through a mirroring point.
        /// </summary>
        /// <param name="point0">First mirrored point.</param>
        /// <param name="point1">Second mirrored point.</param>
        /// <param name="result">Mirror transformation</param>
        [return:  System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public static bool TryMirrorPointToPoint (
                        [System.ComponentModel.Description ("First mirrored point.")]DPoint3d point0,
                        [System.ComponentModel.Description ("Second mirrored point.")]DPoint3d point1,
                        [System.ComponentModel.Description ("Mirror transformation")]out DTransform3d result
                        )
            {
            DPoint3d centerPoint;
            bool isNonTrivial;
            DVector3d scaleDirection;
            DMatrix3d matrix = DMatrix3d.Identity;
            // The mirror plane passes through the midpoint with normal point1 - point0, so point0
            // and point1 swap under the result.
            centerPoint = DPoint3d.Interpolate (point0, 0.5, point1);
            scaleDirection = new DVector3d (centerPoint, point1);
            // A scale of -1 along the direction is a reflection. When the two points coincide the
            // direction is zero, and the false status from TryDirectionalScale is passed on.
            isNonTrivial = DMatrix3d.TryDirectionalScale (scaleDirection, -1.0, out matrix);
            DTransform3d target = FromMatrixAndFixedPoint (matrix, centerPoint);
            result = target;
            return isNonTrivial;
            }

        /// <summary>
        /// Return a transform representing uniform scaling in all directions about a specified fixed point.
        /// </summary>
        /// <param name="fixedPoint">Fixed point of scaling.</param>
        /// <param name="scale">Scale factor.</param>
        public static DTransform3d FromUniformScaleAndFixedPoint (
                [System.ComponentModel.Description ("Fixed point of scaling.")]DPoint3d fixedPoint,
                [System.ComponentModel.Description ("Scale factor.")]double scale
                )
            {
            // The scale is centered on fixedPoint, so that point stays put. For example, with a
            // scale of 2 about (1,0,0), the origin maps to (-1,0,0).
            return DTransform3d.FromMatrixAndFixedPoint (DMatrix3d.Scale (scale), fixedPoint);
            }

        /// <summary>
        /// Compute the weighted(scaled) coordinate from dot products of the input x with the three transform rows.
        /// </summary>
        /// <param name="point">Point to transform</param>
        public double MultiplyX ([System.ComponentModel.Description ("Point to transform")]DPoint3d point)
            {
            // For a point, w is taken as 1, so the full translation entry is added.
            return coffxx * point.x + coffxy * point.y + coffxz * point.z + coffxw;
            }

        /// <summary>
        /// Compute the weighted(scaled) coordinate from dot products of the input (x,y,z,w) with the three transform rows.
        /// </summary>
        /// <param name="x">x part of (weighted) point to transform.</param>
        /// <param name="y">y part of (weighted) point to transform.</param>
        /// <param name="z">z part of (weighted) point to transform.</param>
        /// <param name="w">w part of (weighted) point to transform.</param>
        public double MultiplyX
            (
            [System.ComponentModel.Description ("x part of (weighted) point to transform.")] double x,
            [System.ComponentModel.Description ("y part of (weighted) point to transform.")] double y,
            [System.ComponentModel.Description ("z part of (weighted) point to transform.")] double z,
            [System.ComponentModel.Description ("w part of (weighted) point to transform.")] double w
            )
            {
            // Passing w=0 gives the vector result, and w=1 gives the point result.
            return coffxx * x + coffxy * y + coffxz * z + coffxw * w;
            }

        /// <summary>
        /// Compute the weighted(scaled) coordinate from dot products of the input x with the three transform rows.
        /// </summary>
        /// <param name="point">Point to transform</param>
        public double MultiplyY ([System.ComponentModel.Description ("Point to transform")]DPoint3d point)
            {
            return coffyy * point.y + coffyx * point.x + coffyz * point.z + coffyw;
            }

        /// <summary>
        /// Compute the weighted(scaled) coordinate from dot products of the input (x,y,z,w) with the three transform rows.
        /// </summary>
        /// <param name="x">x part of (weighted) point to transform.</param>
        /// <param name="y">y part of (weighted) point to transform.</param>
        /// <param name="z">z part of (weighted) point to transform.</param>
        /// <param name="w">w part of (weighted) point to transform.</param>
        public double MultiplyY
            (
            [System.ComponentModel.Description ("x part of (weighted) point to transform.")] double x,
            [System.ComponentModel.Description ("y part of (weighted) point to transform.")] double y,
            [System.ComponentModel.Description ("z part of (weighted) point to transform.")] double z,
            [System.ComponentModel.Description ("w part of (weighted) point to transform.")] double w
            )
            {
            return coffyx * x + coffyy * y + coffyz * z + coffyw * w;
            }

        /// <summary>
        /// Compute the weighted(scaled) coordinate from dot products of the input x with the three transform rows.
        /// </summary>
        /// <param name="point">Point to transform</param>
        public double MultiplyZ ([System.ComponentModel.Description ("Point to transform")]DPoint3d point)
            {
            return coffzy * point.y + coffzx * point.x + coffzz * point.z + coffzw;
            }

        /// <summary>
        /// Compute the weighted(scaled) coordinate from dot products of the input (x,y,z,w) with the three transform rows.
        /// </summary>
        /// <param name="x">x part of (weighted) point to transform.</param>
        /// <param name="y">y part of (weighted) point to transform.</param>
        /// <param name="z">z part of (weighted) point to transform.</param>
        /// <param name="w">w part of (weighted) point to transform.</param>
        public double MultiplyZ
            (
            [System.ComponentModel.Description ("x part of (weighted) point to transform.")] double x,
            [System.ComponentModel.Description ("y part of (weighted) point to transform.")] double y,
            [System.ComponentModel.Description ("z part of (weighted) point to transform.")] double z,
            [System.ComponentModel.Description ("w part of (weighted) point to transform.")] double w
            )
            {
            return coffzx * x + coffzy * y + coffzz * z + coffzw * w;
            }

        /// <summary>
        /// Returns a transform and its inverse initialized by projecting xy data with planar local to world transform.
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
        [return:  System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public static bool TryXYWithInverse (
                    [System.ComponentModel.Description ("xx entry")]double axx,
                    [System.ComponentModel.Description ("xy entry")]double axy,
                    [System.ComponentModel.Description ("xw entry")]double axw,
                    [System.ComponentModel.Description ("yx entry")]double ayx,
                    [System.ComponentModel.Description ("yy entry")]double ayy,
                    [System.ComponentModel.Description ("yw entry")]double ayw,
                    [System.ComponentModel.Description ("Transform")] out DTransform3d localToWorld,
                    [System.ComponentModel.Description ("inverse transform")] out DTransform3d worldToLocal,
                    [System.ComponentModel.Description ("condition number. 0 for singular matrix, 1 for orthogonal.")]out double condition
                    )
            {
            double dot;
            double det = axx * ayy - axy * ayx;
            double sum = axx * axx + axy * axy + ayx * ayx + ayy * ayy;
            localToWorld = new DTransform3d (
                axx, axy, 0.0, axw,
                ayx, ayy, 0.0, ayw,
                0.0, 0.0, 1.0, 0.0
                );
            // The singularity test is relative to the squared size of the 2x2 block, so scaling
            // all four entries by k does not change the outcome. When sum is 0, any det passes
            // this test.
            if (System.Math.Abs (det) <= Geometry.TightRelTol * sum)
                {
                // The sum == 0 guard avoids 0/0 when all four xy entries are zero.
                condition = (sum == 0.0) ? 0.0 : System.Math.Abs (det * 2.0 / sum);// Always small;
                // On failure the inverse is only the negated translation with an identity matrix,
                // and the method returns false. Callers must check the result before trusting
                // worldToLocal.
                worldToLocal = new DTransform3d (
                    1.0, 0.0, 0.0, -axw,
                    0.0, 1.0, 0.0, -ayw,
                    0.0, 0.0, 1.0, 0.0
                    );
                return false;
                }
            // The reciprocal determinant is stored in "dot" so the four matrix entries can each be
            // scaled by one multiply.
            dot = 1.0 / det;
            // condition = 2|det|/sum is 1 for a rotation, since det=1 and sum=2, and falls toward
            // 0 as the xy part nears singular.
            condition = System.Math.Abs (det / sum) * 2.0;
            axx = dot * axx;axy = dot * axy;ayx = dot * ayx;ayy = dot * ayy;
            // With the entries pre-divided by det, the 2x2 inverse is [ayy, -axy; -ayx, axx], and
            // the translation is that inverse applied to -(axw, ayw). For example, axx=2, ayy=4,
            // axy=ayx=0 gives det=8, diagonal 0.5 and 0.25, and translation (-axw/2, -ayw/4).
            worldToLocal = new DTransform3d (
                ayy, -axy, 0.0, axy * ayw - axw * ayy,
                -ayx, axx, 0.0, axw * ayx - axx * ayw,
                0.0, 0.0, 1.0, 0.0
                );
            return true;
            }

       /// <summary>
        /// Returns a transform and its inverse initialized by projecting points perpendicular to plane containing given origin and directions.
        /// <para>
        /// Local system coordinates correspond to artificial x and y coordinates from, respectively, xDir and yDir.
        /// Local z is orthogonal to x and y.
        ///  World points project onto local coordinates as artificial (x, y) coordinates.</para>
        /// </summary>
        /// <param name="origin">Origin of local frame</param>
        /// <param name="xDir">x axis of local frame.</param>
        /// <param name="yDir">y axis of local frame.</param>
        /// <param name="localToWorld">Local to world transform. The given xvector and yvector appear as matrix columns, and the origin as the translation part.</param>
        ///  <param name="worldToLocal">Inverse transform</param>
        ///  <param name="condition">Condition number. 0 is singular, 1 is perfect orthogonal.</param>
        [return:  System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public static bool TryZProjectionWithInverse (
                [System.ComponentModel.Description ("Origin of local frame")]DPoint3d origin,
                [System.ComponentModel.Description ("x axis of local frame.")]DVector3d xDir,
                [System.ComponentModel.Description ("y axis of local frame.")]DVector3d yDir,
                [System.ComponentModel.Description ("Local to world transform. The given xvector and yvector appear as matrix columns, and the origin as the translation part.")] out DTransform3d localToWorld,
                [System.ComponentModel.Description ("Inverse transform")] out DTransform3d worldToLocal,
                [System.ComponentModel.Description ("Condition number. 0 is singular, 1 is perfect orthogonal.")] out double condition
                )
            {
            double dot;
            double det = xDir.x * yDir.y - xDir.y * yDir.x;
            double sum = xDir.x * xDir.x + xDir.y * xDir.y + yDir.x * yDir.x + yDir.y * yDir.y;
            // The z column of localToWorld is always the unit z vector, so local z moves straight
            // along world z whatever xDir.z and yDir.z are.
            localToWorld = DTransform3d.FromOriginAndColumns(
                                        origin, xDir, yDir, DVector3d.UnitZ);
            // As in TryXYWithInverse, only the xy components of xDir and yDir decide singularity.
            // Their z components play no part in this test.
            if (System.Math.Abs (det) <= Geometry.TightRelTol * sum)
                {
                condition = (sum == 0.0) ? 0.0 : System.Math.Abs (det * 2.0 / sum);// Always small;
                // On failure worldToLocal is a pure translation by -origin, and the method returns
                // false.
                worldToLocal = new DTransform3d (
                    1.0, 0.0, 0.0, -origin.x,
                    0.0, 1.0, 0.0, -origin.y,
                    0.0, 0.0, 1.0, -origin.z
                    );
                return false;
                }
            dot = 1.0 / det;
            condition = System.Math.Abs (det / sum) * 2.0;
            double dxx, dxy, dxw, dyx, dyy, dyw, dzz, dzx, dzy, dzw;
            // These are the entries of the inverse of the 2x2 xy block, scaled by 1/det.
            dyy = yDir.y * dot;
            dyx = -yDir.x * dot;
            dxy = -xDir.y * dot;
            dxx = xDir.x * dot;
            dzz = yDir.z;
            dzx = xDir.z;
            // Builds the z row of worldToLocal, which removes the z that the x and y columns
            // contribute.
            dzy = -(dzx * dyy + dzz * dxy);
            dzw = -(dzx * dyx + dzz * dxx);
            dxw = origin.x;
            dyw = origin.y;
            // The translation column is the matrix part applied to -origin.
            worldToLocal = new DTransform3d (
                dyy, dyx, 0.0, -(dxw * dyy + dyw * dyx),
                dxy, dxx, 0.0, -(dxw * dxy + dyw * dxx),
                dzy, dzw, 1.0, -(origin.z + (dxw * dzy + dyw * dzw))
                );
            return true;
            }

        /// <summary>
        /// Multiply the pseudo inverse of a transform times a 3D point.
        /// </summary>
        /// <param name="x">x coordinate of input point</param>
        /// <param name="y">y coordinate of input point</param>
        /// <param name="z">z coordinate of input point</param>
        /// <remarks> This is equivalent to
        /// <para>(1) Invering a transform matrix</para>
        /// <para>(2) Express the point relative to the translation.</para>
        /// <para>(3) Transform the point through the pseudo inverse</para>
        /// </remarks>
        public DPoint3d MultiplyPseudoInverse ([System.ComponentModel.Description ("x coordinate of input point")]double x,
                                    [System.ComponentModel.Description ("y coordinate of input point")]double y,
                                    [System.ComponentModel.Description ("z coordinate of input point")]double z)
            {
            double v1x, v1y, v1z;
            double v2x, v2y, v2z;
            DVector3d vIn;
            DPoint3d result;
            result = new DPoint3d ();
            // Subtracting the translation and then applying the transpose inverts the transform
            // exactly only when the matrix part is orthogonal. Otherwise this is M^T (p - t).
            vIn = new DVector3d(
                x - this.coffxw,
                y - this.coffyw,
                z - this.coffzw
                );
            v1y = vIn.y; v1x = vIn.x; v1z = vIn.z;
            v2x = this.coffxx * v1x + this.coffyx * v1y + this.coffzx * v1z;
            v2y = this.coffxy * v1x + this.coffyy * v1y + this.coffzy * v1z;
            v2z = this.coffxz * v1x + this.coffyz * v1y + this.coffzz * v1z;
           result = new DPoint3d(v2x,v2y,v2z);
            return result;
            }

        /// <summary>
        /// Multiply the pseudo inverse of a transform times a 3D point.
        /// </summary>
        /// <param name="point">point to transform</param>
        /// <remarks> This is equivalent to
        /// <para>(1) Inverting a transform matrix</para>
        /// <para>(2) Expressing the point relative to the translation.</para>
        /// <para>(3) Transforming the point through the pseudo inverse</para>
        /// </remarks>
        public DPoint3d MultiplyPseudoInverse ([System.ComponentModel.Description ("point to transform")] DPoint3d point)
            {
            double v1x, v1y, v1z;
            double v2x, v2y, v2z;
            DVector3d vIn;
            DPoint3d result;
            result = new DPoint3d ();
            // This is the same as the x,y,z overload: M^T (p - t).
            vIn = new DVector3d(
                                    point.x - this.coffxw,
                                    point.y - this.coffyw,
                                    point.z - this.coffzw
                                    );
            v1y = vIn.y; v1x = vIn.x; v1z = vIn.z;
            v2x = this.coffxx * v1x + this.coffyx * v1y + this.coffzx * v1z;
            v2y = this.coffxy * v1x + this.coffyy * v1y + this.coffzy * v1z;
            v2z = this.coffxz * v1x + this.coffyz * v1y + this.coffzz * v1z;
            result = new DPoint3d(v2x,v2y,v2z);
            return result;
            }
    }
}

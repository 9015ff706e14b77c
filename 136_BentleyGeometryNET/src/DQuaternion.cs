using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Bentley.GeometryNET
{
    /// <summary>
    /// Structure for quaternions in x,y,z,w order in the components.  This is a non-class version of quaternions.  Mostly, quaternions are treated in a single instance, and would have no include identity.  However, some constructs (e.g. parameterizing SRT transforms) benefit from a quaternion valued "zero instance" as a default so properties are not indeterminate.  A static DQuaternion.Identity is offered for this purpose.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct DQuaternion
    {  // STATICS
        /// <summary>
        /// (Static) Identity quaternion.
        /// </summary>
        public static readonly DQuaternion Identity = new DQuaternion(0,0,0,1);

        // Creation Methods
        /// <summary>
        /// Returns a quaternion given by separate x,y,z,w values.
        /// </summary>
        /// <param name="x">x component </param>
        /// <param name="y">y component </param>
        /// <param name="z">z component </param>
        /// <param name="w">w component </param>
        [Description ("Returns a quaternion given by separate x,y,z,w values.")]
        public static DQuaternion FromComponents ([Description ("x component")] double x, [Description ("y component")] double y, [Description ("z component")] double z, [Description ("w component")] double w) {return new DQuaternion (x,y,z,w);}

        /// <summary>
        /// Returns a quaternion given by vector and weight.
        /// </summary>
        /// <param name="vector">vector part</param>
        /// <param name="w">vector part.</param>
        [Description ("Returns a quaternion given by vector and weight.")]
        public static DQuaternion FromVectorAndWeight ([Description ("vector part")] DVector3d vector, [Description ("vector part.")] double w) {return new DQuaternion (vector.x, vector.y, vector.z, w);}
        /// <summary>
        /// Returns a quaternion representing rotation by specified angle about specified axis.
        /// </summary>
        /// <param name="vector">vector part </param>
        /// <param name="angle">angle of rotatioin.</param>
        [Description ("Returns a quaternion representing rotation by specified angle about specified axis.")]
        public static DQuaternion FromAxisAndAngle ([Description ("vector part")] DVector3d vector, [Description ("angle of rotatioin.")] Angle angle)
            {
            // Quaternion components hold the half-angle: rotating 180 degrees gives w = cos 90 = 0
            // and a vector part equal to the unit axis.
            double theta = angle.Radians * 0.5;
            DQuaternion q;
            double cc = System.Math.Cos (theta);
            double ss = System.Math.Sin (theta);

            DVector3d unitVector = vector;
            // The axis is normalized so the result has unit magnitude for any nonzero axis length;
            // only the axis direction matters.
            unitVector.NormalizeInPlace ();
            q = new DQuaternion (unitVector.x * ss, unitVector.y * ss, unitVector.z * ss, cc);
            return q;
            }
 
        /// <summary>
        /// Replace instance contents by x,y,z,w values.
        /// </summary>
        /// <param name="x">x component</param>
        /// <param name="y">y component</param>
        /// <param name="z">z component</param>
        /// <param name="w">w component</param>
        [Description ("Replace instance contents by x,y,z,w values.")]
        public void SetComponents ([Description ("x component")] double x, [Description ("y component")] double y, [Description ("z component")] double z, [Description ("w component")] double w)
            {
            mVector.x = x;
            mVector.y = y;
            mVector.z = z;
            mW = w;
            }

        /// <summary>
        /// Replace instance contents by vector and weight.
        /// </summary>
        /// <param name="vector"> vector part. </param>
        /// <param name="w"> vector part.</param>
        [Description ("Replace instance contents by vector and weight.")]
        public void SetVectorAndWeight ([Description ("vector part.")] DVector3d vector, [Description ("vector part.")] double w)
            {
            mVector = vector;
            mW = w;
            }

        /// <summary>
        /// Internal constructor for members -- used by Identity.
        /// </summary>
        /// <param name="x">x component</param>
        /// <param name="y">y component</param>
        /// <param name="z">z component</param>
        /// <param name="w">w component</param>
        private DQuaternion (double x, double y, double z, double w)
            {
            mVector.x = x;
            mVector.y = y;
            mVector.z = z;
            mW = w;
            }

        /// <summary>
        /// Returns xml string with the x,y,z,w components.
        /// </summary>
        [Description ("Returns xml string ")]
        public override string ToString()
        {
            // The four components are written in x,y,z,w order, matching the field layout and
            // FromComponents.
            return string.Format("<DQuaternion xyzw=\"{0},{1},{2},{3}\"/>", mVector.x, mVector.y, mVector.z, mW);
        }

        ///<summary>
        /// X Component
        ///</summary>
        [Description ("X Component")]
        public double X
            { get {return mVector.x;} set {mVector.x = value;}}
        ///<summary>
        /// Y Component
        ///</summary>
        [Description ("Y Component")]
        public double Y
            { get {return mVector.y;} set {mVector.y = value;}}
        ///<summary>
        /// Z Component
        ///</summary>
        [Description ("Z Component")]
        public double Z
            { get {return mVector.z;} set {mVector.z = value;}}
        ///<summary>
        /// W  Component
        ///</summary>
        [Description ("WeightComponent")]
        public double W
            { get {return mW;} set {mW = value;}}
        /// <summary>
        /// Vector part as DVector3d
        /// </summary>
        [Description ("Vector part")]
        public DVector3d Vector
            {
            get{return mVector;}
            set{mVector = value;}
            }
        /// <summary>
        /// Angle of rotation in the quaternion.
        /// </summary>
        public Angle Angle
            {
            get
                {
                double axisLength = mVector.Magnitude;
                // Because Atan2 uses the vector length, which is never negative, as its first
                // argument, the half-angle lies in 0..pi and the returned angle lies in 0..2pi.
                // The result does not depend on the overall scale of the quaternion.
                double theta = System.Math.Atan2 (axisLength, mW) * 2.0;
                return Angle.FromRadians (theta);
                }
            }
        /// <summary>
        /// magnitude of quaternion (sqrt of sum of squared components.)
        /// </summary>
        [Description ("Magnitude of all 4 parts of the quaternion")]
        public double Magnitude
            {
            get
                {
                double ax, ay, az, aw;
                ay = mVector.y;
                ax = mVector.x;
                az = mVector.z;
                aw = mW;
                return System.Math.Sqrt (ax * ax + ay * ay + az * az + aw * aw);
                }
            }

        /// <summary>
        /// Property read for 3x3 matrix form of quaternion.  This includes the quaternion scale factor.
        /// </summary>
        [Description ("Property read for 3x3 matrix form of quaternion.  This includes the quaternion scale factor.")]
        public DMatrix3d AsDMatrix3d
            {
            get
                {
                //scale = sqrt (ww + xx + yy + zz)
                double xx, yy, zz, qq, xy, zx, xq, yz, yq, zq;
                
                double x = X;
                double y = Y;
                double z = Z;
                double q = W;
                xx = x*x;            
                yy = y*y;            
                zz = z*z;            
                qq = q*q;            

                xy = x*y;
                yz = y*z;
                zx = z*x;

                xq = x*q;
                yq = y*q;
                zq = z*q;

                // This is the standard rotation matrix of a quaternion without dividing by the
                // squared magnitude. A non-unit quaternion therefore yields a rotation scaled by
                // the squared magnitude; q = (0,0,0,2), for example, gives 4 times the identity.
                DMatrix3d matrix = new DMatrix3d(
                    qq +xx - yy - zz,2*(xy - zq),  2*(zx + yq),  
                    2*(zq + xy),  qq + yy - xx - zz,2*(yz - xq),  
                    2*(zx - yq),  2*(xq + yz),  qq + zz - xx - yy
                    );
                return matrix;
                }
            }

        /// <summary>
        /// Unit vector on rotation axis.
        /// </summary>
        [Description ("Unit vector on rotation axis.")]
        public DVector3d NormalizedAxis
            {
            get
                {
                double axisLength = mVector.Magnitude;
                double ax = mVector.x;
                double ay = mVector.y;
                double az = mVector.z;
                // This divides only when the division is judged safe, so a zero vector part, as in
                // Identity, does not produce NaN components.
                Geometry.SafeDivideInPlace (ref ax, ref ay, ref az, axisLength);
                return new DVector3d (ax, ay, az);
                }
            }
        ///<summary>
        /// Return a quaternion (as function value) with vector part negated.
        ///</summary>
        [Description ("Return a quaternion (as function value) with vector part negated.")]
        public DQuaternion Conjugate ()
            {
            DQuaternion quat;
            quat = new DQuaternion (-mVector.x, -mVector.y, -mVector.z, mW);
            return quat;
            }


        /// <summary>
        /// Divide all components by magnitude.  Return prior magnitude
        /// </summary>
        [Description ("Divide all components by magnitude.  Return prior magnitude")]
        public double NormalizeInPlace ()
            {
            double mx, my, mz, mq;
            double magnitude  = Magnitude;
            mx = mVector.x;
            my = mVector.y;
            mz = mVector.z;
            mq = mW;
            // When the magnitude is too small to divide by, the components are left unchanged and
            // 0 is returned instead of the prior magnitude, so callers can detect the failure.
            if (Geometry.SafeDivideInPlace (ref mx, ref my, ref mz, ref mq, magnitude))
                {
                mVector.x = mx;
                mVector.y = my;
                mVector.z = mz;
                mW = mq;
                return magnitude;
                }
            return 0.0;
            }
 
        /// <summary>
        /// Negate the vector part in place.
        /// </summary>
        [Description ("Negate the vector part in place.")]
        public void ConjugateInPlace ()
            {
            mVector.x = -mVector.x;
            mVector.y = -mVector.y;
            mVector.z = -mVector.z;
            }
        /// <summary>
        /// Replace instance contents by product of two parameters
        /// </summary>
        [Description ("Replace instance contents by product of two parameters")]
        public void ProductOf([Description ("First factor")]DQuaternion quat0, [Description ("Second factor")] DQuaternion quat1)
            {
            DVector3d vector;
            // The vector part of the product is v0 x v1 + w1 v0 + w0 v1 and the scalar part is w0
            // w1 - v0.v1. The cross product makes the order of the factors significant.
            vector = DVector3d.Add (quat0.mVector.CrossProduct (quat1.mVector), quat0.mVector, quat1.mW, quat1.mVector, quat0.mW);
            double newW = quat0.mW * quat1.mW;
            mW = newW - quat0.mVector.DotProduct (quat1.mVector);
            // mVector is assigned last and mW is computed only from the parameters, so calling
            // this with the instance itself as an argument works because the parameters are
            // copies.
            mVector = vector;
            }
   
        /// <summary>
        /// Replace the instance quaternion with conjugate of input (i.e. vector part negated).
        /// </summary>
        /// <param name="quat">(Input) quaternion to conjugate.</param>
        [Description ("Replace the instance quaternion with conjugate of input (i.e. vector part negated).")]
        public void ConjugateOf ([Description ("(Input) quaternion to conjugate.")] DQuaternion quat)
            {
            this.mVector.x = -quat.mVector.x;
            this.mVector.y = -quat.mVector.y;
            this.mVector.z = -quat.mVector.z;
            this.mW = quat.mW;
            }
 
        /// <summary>
        /// Property read to test if the quaternion induces no rotation or scaling.
        /// </summary>
        [Description ("Property read to test if the quaternion induces no rotation or scaling.")]
        public bool IsIdentity
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                {
                double epsilon = Geometry.SmallAngle;
                // Both w = 1 and w = -1 pass the test, because q and -q represent the same
                // rotation. The same angle tolerance is applied to every component.
                return
                      (System.Math.Abs (System.Math.Abs (mW) - 1.0) <= epsilon)
                      && System.Math.Abs (mVector.x) <= epsilon
                      && System.Math.Abs (mVector.y) <= epsilon
                      && System.Math.Abs (mVector.z) <= epsilon;
                }
            }
        /// <summary>
        /// (Static) Returns quaternion of rotation from vectorU to vectorV
        /// </summary>
        /// <param name="vectorU">Start vector</param>
        /// <param name="vectorV">Final vector</param>
        [Description ("Return quaternion of rotation from vectorU to vectorV")]
        public static DQuaternion FromRotationBetweenVectors ([Description ("Start vector")] DVector3d vectorU, [Description ("Final vector")] DVector3d vectorV)
            {
            double theta;
            DVector3d CrossVector;
            DVector3d uHatVector, vHatVector;
            double uMag, vMag, vCrossMag;
            double vDot;

            if (   vectorU.TryNormalize (out uHatVector, out uMag)
                && vectorV.TryNormalize (out vHatVector, out vMag))
                {
                CrossVector = new DVector3d ();
                CrossVector = uHatVector.CrossProduct (vHatVector);
                vDot = uHatVector.DotProduct (vHatVector);
                vCrossMag = CrossVector.NormalizeInPlace ();
                // The cross product is treated as zero relative to the dot product, so vectors
                // that are nearly parallel or nearly opposite take the special branches instead of
                // an axis that is numerically meaningless.
                if (System.Math.Abs (vCrossMag) <= System.Math.Abs (vDot) * Geometry.SmallAngle)
                    {
                    // For opposite vectors any axis perpendicular to u gives a 180 degree
                    // rotation; the tangent of the triad built from u is used so the same input
                    // always produces the same axis.
                    if (vDot < 0.0)
                        {
                        // Return a 180 degree rotation about an unchosen unit vector,  which we choose by interest in a repetable result.
                        DVector3d uTangentVector, uBinormalVector, uBCrossProduct;
                        DQuaternion q;
                        uHatVector.TryGetTriad (out uTangentVector, out uBinormalVector, out uBCrossProduct);
                        // A weight of 0 makes this a half-turn: w = cos(180/2) = 0 and the vector
                        // part is the unit tangent times sin 90 = 1.
                        q = FromVectorAndWeight(uTangentVector, 0.0);
                        return q;
                        }
                    return Identity;
                    }
                else
                    {
                    // Atan2 of the sine and cosine of the angle between the unit vectors recovers
                    // the full 0..pi range, unlike an arccos of the dot product, which loses
                    // accuracy near 0 and pi.
                    theta = System.Math.Atan2 (vCrossMag, vDot);
                    Angle angle = Angle.FromRadians (theta);
                    // The normalized cross product is the rotation axis; its direction makes the
                    // rotation carry u toward v.
                    return FromAxisAndAngle (CrossVector, angle);
                    }
                }
            // When either vector has zero length no rotation is defined, and Identity is returned
            // rather than a failure.
            return Identity;
            }

        /// <summary>  Return the quaternion form of a pure rotation matrix.
        /// </summary>
        /// <param name="matrix">Matrix to convert</param>
        /// <param name="result">Computed quaternion</param>
        /// <param name="inverse">True to return the inverse quaternion</param>
        /// <returns>True if the matrix is a true pure rotation</returns>
        [Description ("Return the quaternion form of a pure rotation matrix.")]
        [return: MarshalAs (UnmanagedType.U1)]
        public static bool TryByRotMatrix ([Description ("Matrix to convert")] DMatrix3d matrix,
                                          [MarshalAs (UnmanagedType.U1)][Description ("True to return the inverse quaternion")] bool inverse,
                                            [Description ("Computed quaternion")] out DQuaternion result)
            {
            
            DVector3d axis;
            Angle angle;
            // When the matrix cannot be read as an axis and angle, the result is still assigned
            // Identity so the out parameter never holds an indeterminate value, and false is
            // returned.
            if (!matrix.ToAxisAndAngleOfRotation(out axis, out angle))
                {
                result = Identity;
                return false;
                }
            else
                {
                // The matrix angle is halved because a unit quaternion stores cos and sin of half
                // the rotation angle; a 90 degree matrix rotation gives w = cos 45 = 0.7071 and a
                // vector part of axis times 0.7071.
                Angle halfangle = 0.5 * angle;
                double cc = halfangle.Cos;
                double ss = halfangle.Sin;
                double w;
                // The sign of w alone selects between the quaternion and its inverse: negating w
                // is the same as negating the vector part up to an overall sign, and q and -q
                // describe the same rotation.
                if (inverse)
                    w = - cc;
                else
                    w = cc;
                
                result = new DQuaternion (axis.x * ss, axis.y * ss, axis.z * ss, w);
                return true;
                }
            }
        #region MEMBERS
        /// <summary>  The x component is a direction vector times sin (angle/2).  
        /// </summary>
        DVector3d mVector;
        /// <summary>  The w component is cos (angle/2)  (When vector part is normalized)
        /// </summary>
        double mW;
        #endregion MEMBERS
        }	// END STRUCT
	}	// END NAMESPACE

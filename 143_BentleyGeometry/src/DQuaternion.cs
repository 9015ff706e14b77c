using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace Bentley.Geometry
{
    /// <summary>
    /// Quaternion.
    /// </summary>
    /// <group>Transformations</group>
    [ComVisible (true)]
    [GuidAttribute ("CB374902-0C5F-47e2-94AD-254AD4C52892")]
    [Serializable]
    public struct DQuaternion
    {
        DVector3d mVector;
        double mW;
        /// <summary>
        /// property access to double w component.
        /// </summary>
        [Description("WeightComponent")]
        public double W
        {
            [DebuggerStepThrough]
            get { return mW; }
            [DebuggerStepThrough]
            set { mW = value; }
        }
        /// <summary>
        /// property access to double X component.
        /// </summary>
        [Description("X Component")]
        public double X
        {
            [DebuggerStepThrough]
            get { return mVector.x; }
            [DebuggerStepThrough]
            set { mVector.x = value; }
        }
        /// <summary>
        /// property access to double y component.
        /// </summary>
        [Description("Y Component")]
        public double Y
        {
            [DebuggerStepThrough]
            get { return mVector.y; }
            [DebuggerStepThrough]
            set { mVector.y = value; }
        }
        /// <summary>
        /// property access to double z component.
        /// </summary>
        [Description("Z Component")]
        public double Z
        {
            [DebuggerStepThrough]
            get { return mVector.z; }
            [DebuggerStepThrough]
            set { mVector.z = value; }
        }
        /// <summary>
        /// Property access to (aka ignore w)  vector part of the quaternion.
        /// </summary>
        [Description("Vector part")]
        public DVector3d Vector
        {
            [DebuggerStepThrough]
            get { return mVector; }
            [DebuggerStepThrough]
            set { mVector = value; }
        }
        /// <summary>
        /// Property accessor for rotation angle.
        /// </summary>
        [Description("Rotation angle")]
        public Angle Angle
        {
            get
            {
                // For a unit quaternion (s*u, c) with c = cos(a/2) and s = sin(a/2), atan2(|v|, w)
                // gives a/2, so doubling it recovers the angle. Scale does not matter because
                // atan2 uses only the ratio. The result lies in [0, 2*pi], since |v| >= 0.
                return Angle.FromRadians (System.Math.Atan2 (mVector.Magnitude, mW) * 2.0);
            }
        }
        /// <summary>
        /// Property accessor for 4-component magnitude.
        /// </summary>
        [Description("Magnitude of all 4 parts of the quaternion")]
        public double Magnitude
        {
            get
            {
                double x, y, z, w;
                z = mVector.z;
                y = mVector.y;
                x = mVector.x;
                w = mW;
                // This is the full 4-component norm, unlike Vector.Magnitude, which skips w.
                return System.Math.Sqrt (w*w + x*x + y*y + z*z);
            }
        }
        /// <summary>
        /// Convert to a rotation 3x3 matrix with multiplier.
        /// </summary>
        [Description("Property read for 3x3 matrix form of quaternion.  This includes the quaternion scale factor.")]
        public DMatrix3d AsDMatrix3d
        {
            [DebuggerStepThrough]
            get
            {
                double xx, xy, xz, xw;
                double yy, yz, yw;
                double zz, zw;
                double ww;
                double x, y, z, w;
                z = mVector.z;
                y = mVector.y;
                x = mVector.x;
                w = mW;
                xx = x * x;
                xy = x * y;
                xz = x * z;
                xw = x * w;

                yy = y * y;
                yz = y * z;
                yw = y * w;

                zz = z * z;
                zw = z * w;

                ww = w * w;

                // Each diagonal entry is ww + (own square) - (other two squares). The matrix
                // carries a factor of |q|^2, so it is a pure rotation only when the quaternion is
                // normalized. For example, (0,0,0,2) gives 4 times the identity.
                return new DMatrix3d
                          ( ww +  xx - yy - zz,      2.0 * (xy - zw),   2.0 * (yw + xz),
                          2.0 * (xy + zw),           ww + yy - xx - zz, 2.0 * (yz - xw),
                          2.0 * (xz - yw),           2.0 * (yz + xw),   ww + zz - xx - yy
                          );
            }
        }
        
        /// <summary>
        /// return a unit vector on the rotation axis.
        /// </summary>
        [Description("Unit vector on rotation axis.")]
        public DVector3d NormalizedAxis
        {
            [DebuggerStepThrough]
            get
            {
                double mag = mVector.Magnitude;
                double x = mVector.x;
                double y = mVector.y;
                double z = mVector.z;
                // SafeDivideInPlace guards a zero vector part, as with Identity, where there is no
                // axis to report.
                Geometry.SafeDivideInPlace (ref x, ref y, ref z, mag);
                return new DVector3d (x, y, z);
            }
        }
        /// <summary>
        /// Test if this quaternion is identity (i.e. induces neither rotation nor scaling)
        /// </summary>
        [Description("Property read to test if the quaternion induces no rotation or scaling.")]
        public bool IsIdentity
        {
            [return: MarshalAs (UnmanagedType.U1)]
            get
            {
                double smallAngle = Geometry.SmallAngle;
                // |w| is compared with 1, so both (0,0,0,1) and (0,0,0,-1) count as identity; they
                // describe the same rotation. A scaled quaternion such as w = 2 does not pass.
                if (System.Math.Abs (System.Math.Abs (mW) - 1.0) <= smallAngle
                    && System.Math.Abs (mVector.x) <= smallAngle
                    && System.Math.Abs (mVector.y) <= smallAngle
                    && System.Math.Abs (mVector.z) <= smallAngle
                    )
                    return true;
                return false;
            }
        }
        /// <summary>
        /// Return the conjugate (i.e. w unchanged, vector part negated).
        /// </summary>
        [Description("Return a quaternion (as function value) with vector part negated.")]
        public DQuaternion Conjugate ()
        {
            DQuaternion result = new DQuaternion 
                    (
                    -mVector.x, -mVector.y, -mVector.z, mW
                    );
            return result;
        }
        /// <summary>
        /// Replace the instance quaternion with the conjugate (i.e. w unchanged, vector part negated) of another one.
        /// </summary>
        /// <param name="quat"></param>
        [DebuggerStepThrough]
        [Description("Replace the instance quaternion with conjugate of input (i.e. vector part negated).")]
        public void ConjugateOf
                (
                [Description ("(Input) quaternion to conjugate.")]
                    ref DQuaternion quat
                )
        {
            // Each field is read from quat before it is written, so this works even when quat
            // refers to this instance.
            mVector.x = - quat.mVector.x;
            mVector.y = - quat.mVector.y;
            mVector.z = - quat.mVector.z;
            mW = quat.mW;
        }
        /// <summary>
        /// Create quaternion from x,y,z,w values.
        /// </summary>
        /// <param name="x">x component</param>
        /// <param name="y">y component</param>
        /// <param name="z">z component</param>
        /// <param name="w">w component</param>
        [Description("Replace instance contents by x,y,z,w values.")]
        public void SetComponents
                (
                [Description("x component")]
                double x,
                [Description("y component")]
                double y,
                [Description("z component")]
                double z,
                [Description("w component")]
                double w
                )
        {
            mVector.x = x;
            mVector.y = y;
            mVector.z = z;
            mW = w;
        }
        /// <summary>
        /// Create quaternion from vector and weight.
        /// </summary>
        /// <param name="vec">vector component</param>
        /// <param name="w">w component</param>
        [Description("Replace instance contents by vector and weight.")]
        public void SetVectorAndWeight
                (
                [Description("vector part.")]
                ref DVector3d vec,
                [Description("w component")]
                double w
                )
        {
            mVector = vec;
            mW = w;
        }
        private DQuaternion
                (
                double x,
                double y,
                double z,
                double w
                )
        {
            mVector.x = x;
            mVector.y = y;
            mVector.z = z;
            mW = w;
        }
        /// <summary>
        /// Return xml string
        /// </summary>
        /// <returns></returns>
        [Description("Returns xml string ")]
        public override string ToString()
        {
            return String.Format ("<DQuaternion xyzw=\"{0},{1},{2},{3}\"/>",
                    mVector.x, mVector.y, mVector.z, mW
                    );
        }
        /// <summary>
        /// Factory method to construct from (x,y,z,w) components.
        /// </summary>
        [Description("Returns a quaternion given by separate x,y,z,w values.")]
        static public DQuaternion FromComponents
                (
                [Description("x component")]
                double x,
                [Description("y component")]
                double y,
                [Description("z component")]
                double z,
                [Description("w component")]
                double w
                )
        {
            DQuaternion result = new DQuaternion (x, y, z, w);
            return result;
        }
        /// <summary>
        /// Factory method to construct from a vector and a weight.
        /// </summary>
        [Description("Returns a quaternion given by vector and weight.")]
        static public DQuaternion FromVectorAndWeight
                (
                [Description("vector part.")]
                ref DVector3d vector,
                [Description("w component")]
                double w
                )
        {
            DQuaternion result = new DQuaternion
                    (
                    vector.x,
                    vector.y,
                    vector.z,
                    w
                    );
            return result;
        }
        /// <summary>
        /// Factory method to construct from vector and double.
        /// </summary>
        /// <param name="vector">Axis of rotation</param>
        /// <param name="angle">Angle to rotate around axis</param>
        /// <returns>A rotation quaternion</returns>
        [Description("Returns a quaternion representing rotation by specified angle about specified axis.")]
        static public DQuaternion FromAxisAndAngle
                (
                [Description("Rotation axis")]
                ref DVector3d vector,
                [Description("Rotation angle")]
                Angle angle
                )
        {
            double c, s;
            double halfAngle = angle.Radians * 0.5;
            DQuaternion result;
            c = System.Math.Cos (halfAngle);
            s = System.Math.Sin (halfAngle);
            DVector3d u = vector;
            // The axis is normalized on a copy, so the caller's vector is left unchanged even
            // though it is passed by ref. This keeps the result a unit quaternion for any nonzero
            // axis length. For example, axis (0,0,2) at 90 degrees gives (0, 0, 0.7071, 0.7071).
            u.NormalizeInPlace ();
            result = new DQuaternion (u.x * s, u.y * s, u.z * s, c);
            return result;
        }
 #region ArithmeticOperations
        /// <summary>
        /// Normalize a quaternion to magnitude 1
        /// </summary>
        /// <returns>the prior magnitude</returns>
        [Description("Divide all components by magnitude.  Return prior magnitude")]
        public double NormalizeInPlace()
        {
            double mag = Magnitude;
            double x = mVector.x;
            double y = mVector.y;
            double z = mVector.z;
            double w = mW;
            // Components are written back only if the division succeeded. Otherwise the instance
            // keeps its old values and the method returns 0, which is how callers can tell that
            // the magnitude was zero.
            if (Geometry.SafeDivideInPlace(ref x, ref y, ref z, ref w, mag))
            {
                mVector.x = x;
                mVector.y = y;
                mVector.z = z;
                mW = w;
                return mag;
            }
            return 0.0;
        }

        /// <summary>
        /// Create the conjugate of this quaternion
        /// </summary>
        [Description("Negate the vector part in place.")]
        public void ConjugateInPlace()
        {
            mVector.x = - mVector.x;
            mVector.y = - mVector.y;
            mVector.z = - mVector.z;
        }
        /// <summary>
        /// Optimized quaternion multiplication
        /// </summary>
        /// <param name="Quat0">first quaternion</param>
        /// <param name="Quat1">second quaternion</param>
        [Description("Replace instance contents by product of two parameters")]
        public void ProductOf
        (
        [Description("First factor")]
                ref DQuaternion Quat0,
        [Description("Second factor")]
            ref DQuaternion Quat1
        )
        { 
            DVector3d crossProduct = new DVector3d ();
            crossProduct.CrossProduct (ref Quat0.mVector, ref Quat1.mVector);
            double w = Quat0.mW * Quat1.mW - Quat0.mVector.DotProduct (ref Quat1.mVector);
            // This is the Hamilton product: vector = v0 x v1 + w1*v0 + w0*v1, and w = w0*w1 -
            // v0.v1. The order of factors matters because the cross product is not commutative.
            mVector.SumOf (ref crossProduct, ref Quat0.mVector, Quat1.mW, ref Quat1.mVector, Quat0.mW);
            // Both factors are read in full before mW is written. The dot product is taken
            // before mVector is replaced, so this instance may also be Quat0 or Quat1.
            mW = w;
        }
        /// <summary>
        /// Define quaternion to carry vectorU to vectorV.  If one or both vectors are zero, return as zero.
        /// If vectors are parallel but in opposite directions, any rotation axis perpendicualr to the vectors is valid.
        /// </summary>
        /// <param name="vectorU"></param>
        /// <param name="vectorV"></param>
        /// <returns></returns>
        [Description("Return quaternion of rotation from vectorU to vectorV")]
        static public DQuaternion FromRotationBetweenVectors
                (
                [Description("Start vector")]
                ref DVector3d vectorU,
                [Description("Final vector")]
                ref DVector3d vectorV
                )
        {
            double magU, magV;
            DVector3d unitU = new DVector3d();
            DVector3d unitV = new DVector3d();
            // The && short-circuits, so magV is computed only when vectorU is nonzero. If either
            // vector is zero, the result falls through to Identity, not to a zero quaternion.
            if (0.0 != (magU = unitU.Normalize (ref vectorU))
                && 0.0 != (magV = unitV.Normalize (ref vectorV)))
            {
                DVector3d axis = new DVector3d();
                axis.CrossProduct (ref unitU, ref unitV);
                double cc = unitU.DotProduct (ref unitV);
                // ss is sin(theta) because both inputs are unit vectors; NormalizeInPlace returns
                // the length before normalizing.
                double ss = axis.NormalizeInPlace ();
                // This tests for near-parallel vectors: the sine is tiny compared with the cosine.
                if (System.Math.Abs (ss) <= System.Math.Abs (cc) * Geometry.SmallAngle)
                {
                    if (cc < 0.0)
                    {
                        DVector3d vector0, vector90, vector180;
                        unitU.GetTriad (out vector0, out vector90, out vector180);
                        // For opposite vectors, a 180-degree turn about any perpendicular axis
                        // works. A quaternion of (axis, 0) is that half turn; this assumes
                        // GetTriad's first output is a unit vector perpendicular to unitU.
                        return DQuaternion.FromVectorAndWeight (ref vector0, 0.0);
                    }
                    else
                        return DQuaternion.Identity;
                }
                // atan2 keeps the angle in [0, pi], and the axis from the cross product already
                // gives the turning direction.
                Angle theta = Angle.FromRadians (System.Math.Atan2 (ss, cc));
                return DQuaternion.FromAxisAndAngle (ref axis, theta);
            }
            return DQuaternion.Identity;
        }
      
/// <summary>
        /// allow access to quaternion identity
        /// </summary>
        static public DQuaternion Identity;
        static DQuaternion ()
        {
            // The static constructor sets this up; Identity is a public writable field, so any
            // code can change it for every later user.
            Identity = new DQuaternion (0.0, 0.0, 0.0, 1.0);
        }
       #endregion

    }
}

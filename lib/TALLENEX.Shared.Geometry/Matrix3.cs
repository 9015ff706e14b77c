/*
 * Builds and applies 3x3 and 2x2 matrices held by value, with vectors as columns. EulerAnglesXYZ
 * composes three single-axis rotations from Rotation with the 3x3 product, and the matrix-vector
 * products then apply the result to a vector; Matrix2 does the same in the plane. A new matrix of
 * either kind is all zeros, so Identity sets only the diagonal.
 */
using System;

namespace TALLENEX.Shared.Geometry
{
    /// <summary>
    /// A 3x3 rotation/scale held by value; vectors are columns.
    /// </summary>
    [Serializable]
    public struct Matrix3
    {
        public double M11, M12, M13;
        public double M21, M22, M23;
        public double M31, M32, M33;

        public static Matrix3 Identity
        {
            get
            {
                Matrix3 m = new Matrix3();
                m.M11 = m.M22 = m.M33 = 1;
                return m;
            }
        }

        /// <summary>
        /// The rotation about X by x, then Y by y, then Z by z (radians).
        /// </summary>
        public static Matrix3 EulerAnglesXYZ(double x, double y, double z)
        {
            // The rightmost factor acts first on a column vector, so x turns first, then y, then
            // z. For example, x = π/2 with y = z = 0 takes (0, 1, 0) to (0, 0, 1).
            return Rotation(2, z) * Rotation(1, y) * Rotation(0, x);
        }

        /// <summary>
        /// Axis 0 is X and 1 is Y; any other value, not only 2, gives a turn about Z.
        /// </summary>
        private static Matrix3 Rotation(int axis, double angle)
        {
            double c = Math.Cos(angle), s = Math.Sin(angle);
            Matrix3 m = Identity;
            switch (axis)
            {
                case 0: m.M22 = c; m.M23 = -s; m.M32 = s; m.M33 = c; break;
                // About Y the sine signs sit the other way round from X and Z, which keeps every
                // turn right-handed about its own axis.
                case 1: m.M11 = c; m.M13 = s; m.M31 = -s; m.M33 = c; break;
                default: m.M11 = c; m.M12 = -s; m.M21 = s; m.M22 = c; break;
            }
            return m;
        }

        /// <summary>
        /// Each entry is row i of a times column j of b, so the product applies b first, then a;
        /// swapping the operands generally gives a different matrix.
        /// </summary>
        public static Matrix3 operator *(Matrix3 a, Matrix3 b)
        {
            Matrix3 r = new Matrix3();
            r.M11 = a.M11 * b.M11 + a.M12 * b.M21 + a.M13 * b.M31;
            r.M12 = a.M11 * b.M12 + a.M12 * b.M22 + a.M13 * b.M32;
            r.M13 = a.M11 * b.M13 + a.M12 * b.M23 + a.M13 * b.M33;
            r.M21 = a.M21 * b.M11 + a.M22 * b.M21 + a.M23 * b.M31;
            r.M22 = a.M21 * b.M12 + a.M22 * b.M22 + a.M23 * b.M32;
            r.M23 = a.M21 * b.M13 + a.M22 * b.M23 + a.M23 * b.M33;
            r.M31 = a.M31 * b.M11 + a.M32 * b.M21 + a.M33 * b.M31;
            r.M32 = a.M31 * b.M12 + a.M32 * b.M22 + a.M33 * b.M32;
            r.M33 = a.M31 * b.M13 + a.M32 * b.M23 + a.M33 * b.M33;
            return r;
        }

        public static Vector3 operator *(Matrix3 m, Vector3 v)
        {
            return new Vector3(m.M11 * v.X + m.M12 * v.Y + m.M13 * v.Z, m.M21 * v.X + m.M22 * v.Y + m.M23 * v.Z, m.M31 * v.X + m.M32 * v.Y + m.M33 * v.Z);
        }
    }

    /// <summary>
    /// A 2x2 rotation/scale held by value; vectors are columns.
    /// </summary>
    [Serializable]
    public struct Matrix2
    {
        public double M11, M12;
        public double M21, M22;

        public static Matrix2 Identity
        {
            get
            {
                Matrix2 m = new Matrix2();
                m.M11 = m.M22 = 1;
                return m;
            }
        }

        /// <summary>
        /// The counter-clockwise rotation by the angle in radians.
        /// </summary>
        public static Matrix2 Rotation(double angle)
        {
            Matrix2 m = new Matrix2();
            m.M11 = m.M22 = Math.Cos(angle);
            // With M21 = sin and M12 = -sin, a quarter turn of π/2 takes (1, 0) to (0, 1).
            m.M21 = Math.Sin(angle);
            m.M12 = -m.M21;
            return m;
        }

        public static Vector2 operator *(Matrix2 m, Vector2 v)
        {
            return new Vector2(m.M11 * v.X + m.M12 * v.Y, m.M21 * v.X + m.M22 * v.Y);
        }
    }
}

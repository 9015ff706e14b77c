/*
 * Adds to the 4x4 transform a view of its 3x3 rotation and scale, composition of transforms,
 * transformation of directions, and inversion. Multiplication and Inverse both unpack the matrix
 * into a 4x4 array with ToArray, work on that copy, and pack the result back with FromArray. The
 * two helpers must therefore keep the same row-major index order.
 */
namespace TALLENEX.Shared.Geometry
{
    public partial struct Matrix4
    {
        /// <summary>
        /// The rotation and scale part (top left 3x3); setting it leaves the translation and the
        /// bottom row alone.
        /// </summary>
        public Matrix3 Matrix3
        {
            get
            {
                Matrix3 m = new Matrix3();
                m.M11 = M11; m.M12 = M12; m.M13 = M13;
                m.M21 = M21; m.M22 = M22; m.M23 = M23;
                m.M31 = M31; m.M32 = M32; m.M33 = M33;
                return m;
            }
            set
            {
                M11 = value.M11; M12 = value.M12; M13 = value.M13;
                M21 = value.M21; M22 = value.M22; M23 = value.M23;
                M31 = value.M31; M32 = value.M32; M33 = value.M33;
            }
        }

        /// <summary>
        /// The transform applying b first, then a.
        /// </summary>
        public static Matrix4 operator *(Matrix4 a, Matrix4 b)
        {
            // The result array starts zeroed, so the += sums build each entry from nothing.
            double[,] x = a.ToArray(), y = b.ToArray(), r = new double[4, 4];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++)
                        r[i, j] += x[i, k] * y[k, j];
            return FromArray(r);
        }

        /// <summary>
        /// The direction a vector takes under the transform (no translation).
        /// </summary>
        public Vector3 TransformVector(Vector3 v)
        {
            // The translation column and the bottom row are left out, and no division by the
            // weight is made.
            return new Vector3(M11 * v.X + M12 * v.Y + M13 * v.Z, M21 * v.X + M22 * v.Y + M23 * v.Z, M31 * v.X + M32 * v.Y + M33 * v.Z);
        }

        /// <summary>
        /// The inverse transform, by Gauss-Jordan elimination; a singular matrix gives the
        /// identity.
        /// </summary>
        public Matrix4 Inverse()
        {
            // Each row operation below is applied to both arrays, turning m into the identity and
            // inv into the inverse.
            double[,] m = ToArray(), inv = Identity.ToArray();
            for (int c = 0; c < 4; c++)
            {
                // Partial pivoting picks the row at or below c with the largest entry in column c,
                // which avoids dividing by a tiny pivot.
                int p = c;
                for (int r = c + 1; r < 4; r++)
                    if (System.Math.Abs(m[r, c]) > System.Math.Abs(m[p, c])) p = r;
                // The threshold is absolute, so a uniform scale of 1e-16 is treated as singular
                // even though it can be inverted.
                if (System.Math.Abs(m[p, c]) < 1e-15)
                    return Identity;
                for (int k = 0; k < 4; k++)
                {
                    double t = m[c, k]; m[c, k] = m[p, k]; m[p, k] = t;
                    t = inv[c, k]; inv[c, k] = inv[p, k]; inv[p, k] = t;
                }
                // The pivot is saved first because m[c, c] becomes 1 partway through the division
                // loop.
                double d = m[c, c];
                for (int k = 0; k < 4; k++) { m[c, k] /= d; inv[c, k] /= d; }
                // Column c is cleared from the rows above as well as below, so no
                // back-substitution is needed afterwards.
                for (int r = 0; r < 4; r++)
                {
                    if (r == c) continue;
                    // f is read before the loop because m[r, c] itself becomes zero when k reaches
                    // c.
                    double f = m[r, c];
                    for (int k = 0; k < 4; k++) { m[r, k] -= f * m[c, k]; inv[r, k] -= f * inv[c, k]; }
                }
            }
            return FromArray(inv);
        }

        /// <summary>
        /// Entry [i, j] holds field M(i+1)(j+1), the order FromArray reads back.
        /// </summary>
        private double[,] ToArray()
        {
            return new double[,] { { M11, M12, M13, M14 }, { M21, M22, M23, M24 }, { M31, M32, M33, M34 }, { M41, M42, M43, M44 } };
        }

        private static Matrix4 FromArray(double[,] r)
        {
            Matrix4 m = new Matrix4();
            m.M11 = r[0, 0]; m.M12 = r[0, 1]; m.M13 = r[0, 2]; m.M14 = r[0, 3];
            m.M21 = r[1, 0]; m.M22 = r[1, 1]; m.M23 = r[1, 2]; m.M24 = r[1, 3];
            m.M31 = r[2, 0]; m.M32 = r[2, 1]; m.M33 = r[2, 2]; m.M34 = r[2, 3];
            m.M41 = r[3, 0]; m.M42 = r[3, 1]; m.M43 = r[3, 2]; m.M44 = r[3, 3];
            return m;
        }
    }
}

using System;

namespace TALLENEX.Shared.Geometry
{
    /// <summary>
    /// A 4x4 transformation held by value. Points are columns: the translation sits in
    /// M14, M24 and M34, and the bottom row gives the homogeneous weight.
    /// </summary>
    [Serializable]
    public partial struct Matrix4
    {
        public double M11, M12, M13, M14;
        public double M21, M22, M23, M24;
        public double M31, M32, M33, M34;
        public double M41, M42, M43, M44;

        public static Matrix4 Identity
        {
            get
            {
                Matrix4 m = new Matrix4();
                m.M11 = m.M22 = m.M33 = m.M44 = 1;
                return m;
            }
        }

        /// <summary>
        /// Transforms a point, dividing by the weight when the bottom row is not (0, 0, 0, 1).
        /// </summary>
        public static Vector3 operator *(Matrix4 m, Vector3 p)
        {
            double w = m.M41 * p.X + m.M42 * p.Y + m.M43 * p.Z + m.M44;
            return new Vector3(m.M11 * p.X + m.M12 * p.Y + m.M13 * p.Z + m.M14,
                               m.M21 * p.X + m.M22 * p.Y + m.M23 * p.Z + m.M24,
                               m.M31 * p.X + m.M32 * p.Y + m.M33 * p.Z + m.M34) / w;
        }
    }
}

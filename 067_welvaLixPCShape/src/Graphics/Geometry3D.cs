/*
 * Vectors, points, a quaternion built from an axis and an angle, and an affine matrix for row
 * vectors, with the arithmetic between them. A point minus a point gives a vector, and a point
 * plus a vector gives a point. A matrix moves a point with its offset but a vector without it. A
 * rotation enters a matrix as a quaternion: FromQuaternion turns it into a matrix that keeps a
 * chosen centre fixed, and Append multiplies it on after the transform already held, so each later
 * call acts after the earlier ones. All four types are structs, so passing one copies it.
 */
using System;

namespace welvaLix.PC.Shape.Graphics
{
    /// <summary>
    /// A displacement in 3-D space. Angles are in degrees; transforms use row vectors (v * M).
    /// </summary>
    public struct Vector3D
    {
        public double X;
        public double Y;
        public double Z;

        public Vector3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);

        /// <summary>
        /// Divides each component by the length in place. A zero vector gets NaN in every component
        /// (0/0).
        /// </summary>
        public void Normalize()
        {
            double len = Length;
            X /= len;
            Y /= len;
            Z /= len;
        }

        public void Negate()
        {
            X = -X;
            Y = -Y;
            Z = -Z;
        }

        public static double DotProduct(Vector3D a, Vector3D b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;

        /// <summary>
        /// Right-handed: (1,0,0) crossed with (0,1,0) gives (0,0,1).
        /// </summary>
        public static Vector3D CrossProduct(Vector3D a, Vector3D b) =>
            new Vector3D(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);

        /// <summary>The angle from a to b in degrees, 0 to 180.</summary>
        public static double AngleBetween(Vector3D a, Vector3D b)
        {
            // a and b are copies here, so normalizing them leaves the caller's vectors unchanged.
            a.Normalize();
            b.Normalize();
            // For unit vectors |a-b| = 2 sin(θ/2), so θ = 2 asin(|a-b|/2). Past 90° the formula
            // uses -a-b, whose length is 2 cos(θ/2). Example: (1,0,0) and (0,1,0) give a dot
            // product of 0, |a-b|/2 = 0.7071 and asin = π/4, so θ = π/2, which is 90 degrees.
            double theta = DotProduct(a, b) < 0
                ? Math.PI - 2.0 * Math.Asin((-a - b).Length / 2.0)
                : 2.0 * Math.Asin((a - b).Length / 2.0);
            return theta * (180.0 / Math.PI);
        }

        public static Point3D Add(Vector3D v, Point3D p) => p + v;
        public static Vector3D Subtract(Vector3D a, Vector3D b) => a - b;
        public static Vector3D Multiply(Vector3D v, double s) => v * s;

        public static Vector3D operator +(Vector3D a, Vector3D b) => new Vector3D(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Point3D operator +(Vector3D v, Point3D p) => p + v;
        public static Vector3D operator -(Vector3D a, Vector3D b) => new Vector3D(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3D operator -(Vector3D v) => new Vector3D(-v.X, -v.Y, -v.Z);
        public static Vector3D operator *(Vector3D v, double s) => new Vector3D(v.X * s, v.Y * s, v.Z * s);
        public static Vector3D operator *(Vector3D v, Matrix3D m) => m.Transform(v);
        /// <summary>
        /// Exact comparison of doubles: two results that differ only by rounding are not equal.
        /// </summary>
        public static bool operator ==(Vector3D a, Vector3D b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public static bool operator !=(Vector3D a, Vector3D b) => !(a == b);

        public override bool Equals(object o) => o is Vector3D v && this == v;
        /// <summary>
        /// Equal vectors give equal hashes because each uses the same three component hashes.
        /// </summary>
        public override int GetHashCode() => X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode();
        public override string ToString() => X + "," + Y + "," + Z;
    }

    /// <summary>A position in 3-D space.</summary>
    public struct Point3D
    {
        public double X;
        public double Y;
        public double Z;

        public Point3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Point3D Add(Point3D p, Vector3D v) => p + v;
        public static Vector3D Subtract(Point3D a, Point3D b) => a - b;

        public static Point3D operator +(Point3D p, Vector3D v) => new Point3D(p.X + v.X, p.Y + v.Y, p.Z + v.Z);
        public static Point3D operator -(Point3D p, Vector3D v) => new Point3D(p.X - v.X, p.Y - v.Y, p.Z - v.Z);
        public static Vector3D operator -(Point3D a, Point3D b) => new Vector3D(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static bool operator ==(Point3D a, Point3D b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public static bool operator !=(Point3D a, Point3D b) => !(a == b);

        public override bool Equals(object o) => o is Point3D p && this == p;
        public override int GetHashCode() => X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode();
        public override string ToString() => X + "," + Y + "," + Z;
    }

    /// <summary>A rotation: built from an axis and an angle in degrees.</summary>
    public struct Quaternion
    {
        public double X;
        public double Y;
        public double Z;
        public double W;

        public Quaternion(Vector3D axisOfRotation, double angleInDegrees)
        {
            // Dividing the sine by the axis length makes any non-zero axis act as a unit one.
            // Example: axis (0,0,2) at 90° gives half = π/4, s = 0.7071/2, Z = 0.7071 and W =
            // 0.7071.
            double len = axisOfRotation.Length;
            if (len == 0)
                throw new InvalidOperationException("Zero axis of rotation.");
            // Half the angle in radians, since degrees × π/180 / 2 = degrees × π/360.
            double half = angleInDegrees * (Math.PI / 360.0);
            double s = Math.Sin(half) / len;
            X = axisOfRotation.X * s;
            Y = axisOfRotation.Y * s;
            Z = axisOfRotation.Z * s;
            W = Math.Cos(half);
        }
    }

    /// <summary>
    /// A 3-D affine transform for row vectors (p * M). Its default value is the identity.
    /// </summary>
    public struct Matrix3D
    {
        // Stored as differences from the identity, so that default(Matrix3D) is the identity.
        private double d11, m12, m13, m21, d22, m23, m31, m32, d33, ox, oy, oz;

        /// <summary>
        /// Every stored difference is 0, so the all-zero struct is the identity.
        /// </summary>
        public static Matrix3D Identity => default(Matrix3D);

        public bool IsIdentity =>
            d11 == 0 && m12 == 0 && m13 == 0 && m21 == 0 && d22 == 0 && m23 == 0 &&
            m31 == 0 && m32 == 0 && d33 == 0 && ox == 0 && oy == 0 && oz == 0;

        public void SetIdentity() => this = default(Matrix3D);

        /// <summary>Appends a rotation about the origin.</summary>
        public void Rotate(Quaternion q) => Append(FromQuaternion(q, new Point3D()));

        /// <summary>Appends a rotation about the given centre.</summary>
        public void RotateAt(Quaternion q, Point3D center) => Append(FromQuaternion(q, center));

        /// <summary>Appends a translation.</summary>
        public void Translate(Vector3D offset)
        {
            // The offset is added after the linear part in Transform(Point), so a translation acts
            // after every earlier step.
            ox += offset.X;
            oy += offset.Y;
            oz += offset.Z;
        }

        public Point3D Transform(Point3D p)
        {
            // The linear part goes through the vector overload, and only then is the offset added.
            Vector3D v = Transform(new Vector3D(p.X, p.Y, p.Z));
            return new Point3D(v.X + ox, v.Y + oy, v.Z + oz);
        }

        /// <summary>
        /// Row vector times the 3×3 part, with the 1 added back to each diagonal term.
        /// </summary>
        public Vector3D Transform(Vector3D v) =>
            new Vector3D(v.X * (d11 + 1) + v.Y * m21 + v.Z * m31,
                         v.X * m12 + v.Y * (d22 + 1) + v.Z * m32,
                         v.X * m13 + v.Y * m23 + v.Z * (d33 + 1));

        private static Matrix3D FromQuaternion(Quaternion q, Point3D c)
        {
            // Products for the rotation matrix, each diagonal term minus 1. For 90° about Z, q =
            // (0,0,0.7071,0.7071) gives m12 = 1, m21 = -1 and d11 = d22 = -1, so (1,0,0) maps to
            // (0,1,0).
            double xx = q.X * q.X, yy = q.Y * q.Y, zz = q.Z * q.Z;
            double xy = q.X * q.Y, xz = q.X * q.Z, yz = q.Y * q.Z;
            double wx = q.W * q.X, wy = q.W * q.Y, wz = q.W * q.Z;
            var m = new Matrix3D
            {
                d11 = -2 * (yy + zz), m12 = 2 * (xy + wz), m13 = 2 * (xz - wy),
                m21 = 2 * (xy - wz), d22 = -2 * (xx + zz), m23 = 2 * (yz + wx),
                m31 = 2 * (xz + wy), m32 = 2 * (yz - wx), d33 = -2 * (xx + yy)
            };
            // Keep the centre fixed: offset = c - c * M.
            Vector3D r = m.Transform(new Vector3D(c.X, c.Y, c.Z));
            // Example: a 90° turn about Z centred at (1,0,0) maps the centre to (0,1,0), so the
            // offset is (1,-1,0), and (1,0,0) ends at (0,1,0)+(1,-1,0) = (1,0,0).
            m.ox = c.X - r.X;
            m.oy = c.Y - r.Y;
            m.oz = c.Z - r.Z;
            return m;
        }

        // this = this * b
        private void Append(Matrix3D b)
        {
            // Each row of this matrix, with its 1 restored, is carried through b's linear part,
            // which gives the rows of this × b.
            Vector3D r1 = b.Transform(new Vector3D(d11 + 1, m12, m13));
            Vector3D r2 = b.Transform(new Vector3D(m21, d22 + 1, m23));
            Vector3D r3 = b.Transform(new Vector3D(m31, m32, d33 + 1));
            // The old offset goes through b as a point, so b's own offset is added as well.
            Point3D o = b.Transform(new Point3D(ox, oy, oz));
            d11 = r1.X - 1; m12 = r1.Y; m13 = r1.Z;
            m21 = r2.X; d22 = r2.Y - 1; m23 = r2.Z;
            m31 = r3.X; m32 = r3.Y; d33 = r3.Z - 1;
            ox = o.X; oy = o.Y; oz = o.Z;
        }
    }
}

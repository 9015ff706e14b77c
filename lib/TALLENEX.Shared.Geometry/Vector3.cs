using System;

namespace TALLENEX.Shared.Geometry
{
    /// <summary>
    /// A 3D point or direction held by value, so copies never share their coordinates.
    /// </summary>
    [Serializable]
    public partial struct Vector3
    {
        public double X;
        public double Y;
        public double Z;

        public static readonly Vector3 Zero = new Vector3(0, 0, 0);

        public Vector3(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// Coordinate by index: 0 is X, 1 is Y, 2 is Z.
        /// </summary>
        public double this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0: return X;
                    case 1: return Y;
                    case 2: return Z;
                    default: throw new IndexOutOfRangeException("Vector3 index must be 0, 1 or 2");
                }
            }
            set
            {
                switch (index)
                {
                    case 0: X = value; break;
                    case 1: Y = value; break;
                    case 2: Z = value; break;
                    default: throw new IndexOutOfRangeException("Vector3 index must be 0, 1 or 2");
                }
            }
        }

        public double Length
        {
            get { return Math.Sqrt(this % this); }
        }

        public double DistanceToPoint(Vector3 other)
        {
            return (other - this).Length;
        }

        /// <summary>
        /// The same direction with length 1; a zero vector has no direction and gives NaN parts.
        /// </summary>
        public Vector3 GetNormalizedCopy()
        {
            return this / Length;
        }

        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }

        /// <summary>
        /// A unit vector at right angles to this one (which must not be zero), crossed with the
        /// world axis the vector leans on least.
        /// </summary>
        internal Vector3 GetPerpendicular()
        {
            Vector3 axis = Math.Abs(X) <= Math.Abs(Y) && Math.Abs(X) <= Math.Abs(Z) ? new Vector3(1, 0, 0)
                : (Math.Abs(Y) <= Math.Abs(Z) ? new Vector3(0, 1, 0) : new Vector3(0, 0, 1));
            return Cross(this, axis).GetNormalizedCopy();
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }

        public static Vector3 operator -(Vector3 v)
        {
            return new Vector3(-v.X, -v.Y, -v.Z);
        }

        public static Vector3 operator *(Vector3 v, double factor)
        {
            return new Vector3(v.X * factor, v.Y * factor, v.Z * factor);
        }

        public static Vector3 operator *(double factor, Vector3 v)
        {
            return v * factor;
        }

        public static Vector3 operator /(Vector3 v, double divisor)
        {
            return new Vector3(v.X / divisor, v.Y / divisor, v.Z / divisor);
        }

        /// <summary>
        /// Dot product.
        /// </summary>
        public static double operator %(Vector3 a, Vector3 b)
        {
            return a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        }

        public override string ToString()
        {
            return "(" + X + ", " + Y + ", " + Z + ")";
        }
    }
}

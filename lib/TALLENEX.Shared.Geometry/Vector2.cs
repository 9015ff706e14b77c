using System;

namespace TALLENEX.Shared.Geometry
{
    /// <summary>
    /// A 2D point or direction held by value, so copies never share their coordinates.
    /// </summary>
    [Serializable]
    public partial struct Vector2
    {
        public double X;
        public double Y;

        public static readonly Vector2 Zero = new Vector2(0, 0);

        public Vector2(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double Length
        {
            get { return Math.Sqrt(X * X + Y * Y); }
        }

        public double DistanceToPoint(Vector2 other)
        {
            return (other - this).Length;
        }

        /// <summary>
        /// The same direction with length 1; a zero vector has no direction and gives NaN parts.
        /// </summary>
        public Vector2 GetNormalizedCopy()
        {
            return this / Length;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.X + b.X, a.Y + b.Y);
        }

        public static Vector2 operator -(Vector2 a, Vector2 b)
        {
            return new Vector2(a.X - b.X, a.Y - b.Y);
        }

        public static Vector2 operator *(Vector2 v, double factor)
        {
            return new Vector2(v.X * factor, v.Y * factor);
        }

        public static Vector2 operator *(double factor, Vector2 v)
        {
            return v * factor;
        }

        public static Vector2 operator /(Vector2 v, double divisor)
        {
            return new Vector2(v.X / divisor, v.Y / divisor);
        }

        /// <summary>
        /// Exact comparison of both coordinates, with no tolerance.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b)
        {
            return a.X == b.X && a.Y == b.Y;
        }

        public static bool operator !=(Vector2 a, Vector2 b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is Vector2 && this == (Vector2)obj;
        }

        public override int GetHashCode()
        {
            return X.GetHashCode() ^ (Y.GetHashCode() * 397);
        }
    }
}

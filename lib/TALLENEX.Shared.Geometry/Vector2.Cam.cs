using System;
using System.Drawing;

namespace TALLENEX.Shared.Geometry
{
    public partial struct Vector2
    {
        public static readonly Vector2 XAxis = new Vector2(1, 0);
        public static readonly Vector2 YAxis = new Vector2(0, 1);

        public Vector2(Vector2 other)
        {
            X = other.X;
            Y = other.Y;
        }

        public Vector2(PointF point)
        {
            X = point.X;
            Y = point.Y;
        }

        public double LengthSquared()
        {
            return X * X + Y * Y;
        }

        /// <summary>Scales this vector to length 1; a zero vector is left as it is.</summary>
        public void Normalize()
        {
            double length = Length;
            if (length > 0)
            {
                X /= length;
                Y /= length;
            }
        }

        /// <summary>
        /// The angle from this direction to the other, in degrees from -180 to 180, positive
        /// anticlockwise. Example: the X axis to the Y axis gives 90.
        /// </summary>
        public double AngleWithVector(Vector2 other)
        {
            double angle = Math.Atan2(other.Y, other.X) - Math.Atan2(Y, X);
            if (angle > Math.PI)
            {
                angle -= 2 * Math.PI;
            }
            else if (angle <= -Math.PI)
            {
                angle += 2 * Math.PI;
            }

            return angle * 180.0 / Math.PI;
        }

        /// <summary>The dot product.</summary>
        public double Dot(Vector2 other)
        {
            return X * other.X + Y * other.Y;
        }

        public static Vector2 operator -(Vector2 v)
        {
            return new Vector2(-v.X, -v.Y);
        }

        /// <summary>Dot product, as for Vector3.</summary>
        public static double operator %(Vector2 a, Vector2 b)
        {
            return a.X * b.X + a.Y * b.Y;
        }

        /// <summary>The 2D cross product a.X * b.Y - a.Y * b.X: positive when b turns anticlockwise from a.</summary>
        public double Cross(Vector2 other)
        {
            return X * other.Y - Y * other.X;
        }

        /// <summary>The 2D cross product, as Cross.</summary>
        public static double operator *(Vector2 a, Vector2 b)
        {
            return a.Cross(b);
        }

        public static implicit operator Vector2(PointF point)
        {
            return new Vector2(point.X, point.Y);
        }

        public static implicit operator PointF(Vector2 v)
        {
            return new PointF((float)v.X, (float)v.Y);
        }

        public override string ToString()
        {
            return "(" + X + ", " + Y + ")";
        }
    }
}

using System;

namespace TALLENEX.StruCam
{
    /// <summary>
    /// A mutable 2D point or offset. It is a class, so a Pair handed to a ProfilePoint or a curve
    /// is shared, and changing X or Y through one holder changes it for all.
    /// </summary>
    [Serializable]
    public class Pair
    {
        public Pair()
        {
        }

        public Pair(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// A separate copy of another pair.
        /// </summary>
        public Pair(Pair other)
        {
            X = other.X;
            Y = other.Y;
        }

        public double X { get; set; }

        public double Y { get; set; }

        /// <summary>
        /// Distance from the origin, which for a difference of two points is the distance between
        /// them.
        /// </summary>
        public double Length
        {
            get { return Math.Sqrt(X * X + Y * Y); }
        }

        public void Set(double x, double y)
        {
            X = x;
            Y = y;
        }

        public void Get(out double x, out double y)
        {
            x = X;
            y = Y;
        }

        public static Pair operator +(Pair a, Pair b)
        {
            return new Pair(a.X + b.X, a.Y + b.Y);
        }

        public static Pair operator -(Pair a, Pair b)
        {
            return new Pair(a.X - b.X, a.Y - b.Y);
        }

        public static Pair operator *(double factor, Pair p)
        {
            return new Pair(factor * p.X, factor * p.Y);
        }
    }
}

using System.Collections.Generic;

namespace TALLENEX.Shared.Geometry
{
    /// <summary>
    /// An axis-aligned bounding box. A new box with no points is empty: it meets nothing until
    /// points are added.
    /// </summary>
    public partial class Box
    {
        public Box()
        {
            MinPoint = new Vector3(double.MaxValue, double.MaxValue, double.MaxValue);
            MaxPoint = new Vector3(double.MinValue, double.MinValue, double.MinValue);
        }

        public Box(Vector3 minPoint, Vector3 maxPoint)
        {
            MinPoint = minPoint;
            MaxPoint = maxPoint;
        }

        public Vector3 MinPoint { get; set; }

        public Vector3 MaxPoint { get; set; }

        /// <summary>
        /// Grows the box to take in the point.
        /// </summary>
        public void Add(Vector3 point)
        {
            Vector3 min = MinPoint, max = MaxPoint;
            for (int i = 0; i < 3; i++)
            {
                if (point[i] < min[i]) min[i] = point[i];
                if (point[i] > max[i]) max[i] = point[i];
            }
            MinPoint = min;
            MaxPoint = max;
        }

        /// <summary>
        /// Moves every side outwards by the amount; a negative amount shrinks the box.
        /// </summary>
        public void Inflate(double amount)
        {
            Vector3 delta = new Vector3(amount, amount, amount);
            MinPoint = MinPoint - delta;
            MaxPoint = MaxPoint + delta;
        }

        /// <summary>
        /// True when the boxes share at least one point; boxes that only touch intersect.
        /// </summary>
        public bool Intersects(Box other)
        {
            for (int i = 0; i < 3; i++)
            {
                if (MinPoint[i] > other.MaxPoint[i] || other.MinPoint[i] > MaxPoint[i])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The eight corners of the box.
        /// </summary>
        public IEnumerable<Vector3> GetBoundaryVertices()
        {
            for (int i = 0; i < 8; i++)
                yield return new Vector3((i & 1) == 0 ? MinPoint.X : MaxPoint.X,
                                         (i & 2) == 0 ? MinPoint.Y : MaxPoint.Y,
                                         (i & 4) == 0 ? MinPoint.Z : MaxPoint.Z);
        }
    }
}

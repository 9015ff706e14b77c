using System;

namespace TALLENEX.Shared.Geometry
{
    /// <summary>
    /// A half line from Origin along Direction.
    /// </summary>
    public class Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            Origin = origin;
            Direction = direction;
        }

        public Vector3 Origin { get; private set; }

        public Vector3 Direction { get; private set; }

        /// <summary>
        /// True when the ray meets the box (slab test); distance is the ray parameter where it
        /// enters, 0 when it starts inside.
        /// </summary>
        public bool Intersects(Box box, out double distance)
        {
            double near = 0, far = double.MaxValue;
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(Direction[i]) < 1e-15)
                {
                    if (Origin[i] < box.MinPoint[i] || Origin[i] > box.MaxPoint[i])
                        return false;
                    continue;
                }
                double t1 = (box.MinPoint[i] - Origin[i]) / Direction[i];
                double t2 = (box.MaxPoint[i] - Origin[i]) / Direction[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far)
                    return false;
            }
            distance = near;
            return true;
        }
    }
}

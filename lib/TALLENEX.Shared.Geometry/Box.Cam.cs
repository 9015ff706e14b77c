namespace TALLENEX.Shared.Geometry
{
    public partial class Box
    {
        /// <summary>
        /// The middle of the box.
        /// </summary>
        public Vector3 Centre
        {
            get { return (MinPoint + MaxPoint) * 0.5; }
        }

        /// <summary>
        /// Grows the box to take in the other box; an empty other box changes nothing.
        /// </summary>
        public void Expand(Box other)
        {
            if (other.MinPoint.X > other.MaxPoint.X)
                return;
            Add(other.MinPoint);
            Add(other.MaxPoint);
        }

        /// <summary>
        /// The axis-aligned box holding the eight transformed corners of this box.
        /// </summary>
        public Box GetTransformedBox(Matrix4 transform)
        {
            Box box = new Box();
            if (MinPoint.X > MaxPoint.X)
                return box;
            foreach (Vector3 corner in GetBoundaryVertices())
                box.Add(transform * corner);
            return box;
        }
    }
}

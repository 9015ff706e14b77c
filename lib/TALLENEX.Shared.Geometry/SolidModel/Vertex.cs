namespace TALLENEX.Shared.Geometry.SolidModel
{
    public partial class Vertex
    {
        public Vertex(Vector3 position)
        {
            Position = position;
        }

        public Vector3 Position { get; set; }

        /// <summary>
        /// True when the two vertices stand within Intersect.LinearTolerance of each other.
        /// </summary>
        public bool Compare(Vertex other)
        {
            return Position.DistanceToPoint(other.Position) <= Intersect.LinearTolerance;
        }
    }
}

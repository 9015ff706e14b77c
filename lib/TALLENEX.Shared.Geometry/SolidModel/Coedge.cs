namespace TALLENEX.Shared.Geometry.SolidModel
{
    /// <summary>
    /// One use of an edge by a loop. Faces on either side of an edge share the Edge; each has
    /// its own Coedge, running the edge's way (Forward) or against it (Reversed).
    /// </summary>
    public class Coedge
    {
        public enum Direction
        {
            Forward,
            Reversed
        }

        public Coedge(Loop loop, Edge edge, Direction orientation)
        {
            Loop = loop;
            Edge = edge;
            Orientation = orientation;
        }

        /// <summary>
        /// The loop holding this coedge; the loop sets it when built.
        /// </summary>
        public Loop Loop { get; internal set; }

        public Edge Edge { get; private set; }

        public Direction Orientation { get; private set; }

        public Vertex StartVertex
        {
            get { return Orientation == Direction.Reversed ? Edge.EndVertex : Edge.StartVertex; }
        }

        public Vertex EndVertex
        {
            get { return Orientation == Direction.Reversed ? Edge.StartVertex : Edge.EndVertex; }
        }
    }
}

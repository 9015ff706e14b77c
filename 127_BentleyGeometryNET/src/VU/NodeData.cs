/*
 * Groups a graph, a node handle and its coordinates with spare double and int values, which the
 * constructor sets to zero. NodeData is a struct, so every setter changes only the copy it is
 * called on.
 */
namespace Bentley.GeometryNET.VU
    {
    /// <summary>A graph node with its coordinates and user values.</summary>
    public partial struct NodeData
        {
        private DPoint3d mXYZ;
        private Node mNode;
        private Graph mGraph;
        private double mDValue;
        private int mIValue;

        /// <summary>
        /// DValue and IValue must be assigned here because a struct constructor has to set every
        /// field.
        /// </summary>
        public NodeData (Graph graph, Node node, DPoint3d xyz)
            {
            mGraph = graph;
            mNode = node;
            mXYZ = xyz;
            mDValue = 0.0;
            mIValue = 0;
            }

        public DPoint3d XYZ
            {
            get { return mXYZ; }
            set { mXYZ = value; }
            }

        public double DValue
            {
            get { return mDValue; }
            set { mDValue = value; }
            }

        public int IValue
            {
            get { return mIValue; }
            set { mIValue = value; }
            }

        public Node Node
            {
            get { return mNode; }
            set { mNode = value; }
            }

        public Graph Graph
            {
            get { return mGraph; }
            set { mGraph = value; }
            }

        /// <summary>
        /// X, Y and Z read and write the components of mXYZ, so changing X keeps Y and Z.
        /// </summary>
        public double X
            {
            get { return mXYZ.X; }
            set { mXYZ.X = value; }
            }

        public double Y
            {
            get { return mXYZ.Y; }
            set { mXYZ.Y = value; }
            }

        public double Z
            {
            get { return mXYZ.Z; }
            set { mXYZ.Z = value; }
            }
        }
    }

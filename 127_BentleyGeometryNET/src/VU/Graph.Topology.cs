namespace Bentley.GeometryNET.VU
{
    using System.Collections.Generic;

    public partial class Graph
    {
        /// <summary>Copies the nodes of a native node array into a managed list.</summary>
        private static unsafe IList<Node> CollectNodesFromNativeArray(Bentley.vuArray* array)
        {
            List<Node> list = new List<Node>();
            for (int i = 0; i < Module1.vuArray_getCount(array); i++)
            {
                list.Add(new Node(Module1.vuArray_getNode(array, i)));
            }
            return list;
        }

        /// <summary>One node per face loop.</summary>
        public unsafe IEnumerable<Node> Faces()
        {
            Bentley.vuArray* numPtr = Module1.xl(this.mGraph);
            Module1.vuArray_collectFaces(numPtr, this.mGraph);
            IList<Node> list = CollectNodesFromNativeArray(numPtr);
            Module1.xp(this.mGraph, numPtr);
            return list;
        }

        /// <summary>The nodes of the face loop, starting at startNode.</summary>
        public unsafe IEnumerable<Node> NodesAroundFace(Node startNode)
        {
            List<Node> list = new List<Node>();
            Bentley.VuNode* pNode = startNode.m_pNode;
            do
            {
                list.Add(new Node(pNode));
                pNode = Module1.xd(pNode);
            }
            while (pNode != startNode.m_pNode);
            return list;
        }

        /// <summary>The nodes of the vertex loop, starting at startNode.</summary>
        public unsafe IEnumerable<Node> NodesAroundVertex(Node startNode)
        {
            List<Node> list = new List<Node>();
            Bentley.VuNode* pNode = startNode.m_pNode;
            do
            {
                list.Add(new Node(pNode));
                pNode = Module1.xf(pNode);
            }
            while (pNode != startNode.m_pNode);
            return list;
        }

        /// <summary>
        /// Inserts a vertex at xyz into the edge leaving node (a null node starts a new one-edge
        /// loop); returns the new node on node's side, which gets leftMask (its mate rightMask).
        /// </summary>
        public unsafe Node SplitEdge(Node node, Bentley.GeometryNET.DPoint3d xyz, Mask leftMask, Mask rightMask)
        {
            Bentley.DPoint3d point = new Bentley.DPoint3d { x = xyz.X, y = xyz.Y, z = xyz.Z };
            return new Node(Module1.vu_splitEdge(this.mGraph, node.m_pNode, &point, leftMask.mask, rightMask.mask));
        }

        /// <summary>A new edge from xyzA (nodeA) to xyzB (nodeB).</summary>
        public unsafe void CreateEdge(Bentley.GeometryNET.DPoint3d xyzA, Bentley.GeometryNET.DPoint3d xyzB, out Node nodeA, out Node nodeB)
        {
            Bentley.DPoint3d pointA = new Bentley.DPoint3d { x = xyzA.X, y = xyzA.Y, z = xyzA.Z };
            Bentley.DPoint3d pointB = new Bentley.DPoint3d { x = xyzB.X, y = xyzB.Y, z = xyzB.Z };
            Bentley.VuNode* a, b;
            Module1.vu_makePair(this.mGraph, &pointA, &pointB, &a, &b);
            nodeA = new Node(a);
            nodeB = new Node(b);
        }

        public unsafe void GetXYZ(Node node, out Bentley.GeometryNET.DPoint3d xyz)
        {
            Bentley.DPoint3d point;
            Module1.vu_getDPoint3d(&point, node.m_pNode);
            xyz = new Bentley.GeometryNET.DPoint3d(point.x, point.y, point.z);
        }
    }

    public partial struct NodeData
    {
        /// <summary>Data of the node, with the node's coordinates.</summary>
        public NodeData(Graph graph, Node node)
            : this(graph, node, default(DPoint3d))
        {
            DPoint3d xyz;
            graph.GetXYZ(node, out xyz);
            mXYZ = xyz;
        }
    }

    public partial class GraphWriter
    {
        /// <summary>One line per node: description, padded id, coordinates and mask bits.</summary>
        public unsafe void ShowNode(Graph graph, Node node, string description, int fieldWidth)
        {
            DPoint3d xyz;
            graph.GetXYZ(node, out xyz);
            Mask mask = new Mask(Module1.xr(node.m_pNode, Mask.ALL.mask));
            this.mWriter.WriteLine("(NODE " + description + FormatNodeId(graph.NodeId(node), fieldWidth)
                + " (XYZ " + xyz.X + " " + xyz.Y + " " + xyz.Z + ") (Mask " + mask.BitString(Mask.BlockSelect.ALL) + "))");
        }
    }
}

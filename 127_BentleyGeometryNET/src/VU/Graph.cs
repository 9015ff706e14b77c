/*
 * Wraps a native VU graph handle held in mGraph and exposes traversal, mask, tag, coordinate,
 * counting, stack and cleanup operations as thin calls into Module1. Nodes are returned as Node
 * values wrapping native node pointers, so they are only meaningful while the graph they came from
 * is alive. The node-listing methods borrow a native array from the graph, fill it, build a
 * managed list from it and hand the array back before returning. Free, also reached through
 * Dispose, releases the handle once and nulls it, and the other graph-level methods expect a live
 * handle.
 */
namespace Bentley.GeometryNET.VU
{
    using System;
    using System.Collections.Generic;

    public partial class Graph : IDisposable
    {
        /// <summary>
        /// Native graph handle, set in the constructor and set to null by Free, which is how a
        /// repeated Free knows to skip the native release.
        /// </summary>
        internal unsafe Bentley._VuSet* mGraph;

        internal unsafe Graph()
        {
            Bentley._VuSet* graphHandle = Module1.adb(0);
            this.mGraph = graphHandle;
            Module1.abs(graphHandle, true);
            Module1.aim(this.mGraph, -1);
        }

        public static Graph CreateGraph()
        {
            return new Graph();
        }

        /// <summary>
        /// Releases the native graph at most once: the handle is nulled after the release, so a
        /// second Free or a later Dispose does nothing. A null graph argument throws
        /// NullReferenceException on the first line.
        /// </summary>
        public static unsafe void Free(Graph graph)
        {
            Bentley._VuSet* graphHandle = graph.mGraph;
            if (graphHandle != null)
            {
                Module1.aij(graphHandle);
                graph.mGraph = (Bentley._VuSet*)0;
            }
        }

        private void Release()
        {
            Free(this);
        }

        public unsafe void FreeMarkedEdges(Mask mask)
        {
            Module1.wr(this.mGraph, mask.mask);
        }

        public unsafe void FreeNonMarkedEdges(Mask mask)
        {
            Module1.ahh(this.mGraph, mask.mask);
        }

        public unsafe void ReInitialize()
        {
            Module1.xb(this.mGraph);
        }

        /// <summary>
        /// The native array is borrowed from the graph, filled, and read into a managed list while
        /// it is still held, and it is handed back before the list is returned. Vertices,
        /// MaskedNodes and UnMaskedNodes follow the same borrow, fill, read, return order and
        /// differ only in the fill call.
        /// </summary>
        public unsafe IEnumerable<Node> AllNodes()
        {
            Bentley.vuArray* nodeArray = Module1.xl(this.mGraph);
            Module1.xm(nodeArray, this.mGraph);
            System.Collections.Generic.IList<Node> nodes = CollectNodesFromNativeArray(nodeArray);
            Module1.xp(this.mGraph, nodeArray);
            return nodes;
        }

        public unsafe IEnumerable<Node> Vertices()
        {
            Bentley.vuArray* nodeArray = Module1.xl(this.mGraph);
            Module1.ade(nodeArray, this.mGraph);
            System.Collections.Generic.IList<Node> nodes = CollectNodesFromNativeArray(nodeArray);
            Module1.xp(this.mGraph, nodeArray);
            return nodes;
        }

        public unsafe IEnumerable<Node> MaskedNodes(Mask mask)
        {
            Bentley.vuArray* nodeArray = Module1.xl(this.mGraph);
            Module1.acw(nodeArray, this.mGraph, mask.mask);
            System.Collections.Generic.IList<Node> nodes = CollectNodesFromNativeArray(nodeArray);
            Module1.xp(this.mGraph, nodeArray);
            return nodes;
        }

        public unsafe IEnumerable<Node> UnMaskedNodes(Mask mask)
        {
            Bentley.vuArray* nodeArray = Module1.xl(this.mGraph);
            Module1.aik(nodeArray, this.mGraph, mask.mask);
            System.Collections.Generic.IList<Node> nodes = CollectNodesFromNativeArray(nodeArray);
            Module1.xp(this.mGraph, nodeArray);
            return nodes;
        }

        /// <summary>
        /// Walks the face with the same native step FaceSuccessor uses, beginning at startNode. The
        /// do-while records startNode first, so there is always at least one entry, and the walk
        /// stops when the raw pointer comes back to startNode's.
        /// </summary>
        public unsafe IEnumerable<NodeData> NodeDataAroundFace(Node startNode)
        {
            Bentley.VuNode* pNode;
            System.Collections.Generic.List<NodeData> nodeData = new System.Collections.Generic.List<NodeData>();
            pNode = startNode.m_pNode;
            do
            {
                NodeData data = new NodeData(this, new Node(pNode));
                nodeData.Add(data);
                pNode = Module1.xd(pNode);
            }
            while (pNode != startNode.m_pNode);
            return nodeData;
        }

        /// <summary>
        /// Tests nodes in face order, starting with startNode itself, and returns the first one
        /// that satisfies the condition. After each step the new node is compared with startNode,
        /// so a full lap with no match returns NullNode. A start with a null pointer also gives
        /// NullNode without calling the condition. For example, on a four-node face where nothing
        /// matches, the condition runs four times before NullNode is returned.
        /// </summary>
        public unsafe Node SearchAroundFace(Node startNode, INodeSearchCondition condition)
        {
            if (startNode.m_pNode != null)
            {
                Node node = startNode;
                while (!condition.TestNode(this, node))
                {
                    node = new Node(Module1.xd(node.m_pNode));
                    if (node == startNode)
                    {
                        return Node.NullNode;
                    }
                }
                return node;
            }
            return Node.NullNode;
        }

        /// <summary>
        /// Same lap-and-stop rule as SearchAroundFace, but each step is the one FacePredecessor
        /// takes.
        /// </summary>
        public unsafe Node SearchAroundFaceReversed(Node startNode, INodeSearchCondition condition)
        {
            if (startNode.m_pNode != null)
            {
                Node node = startNode;
                while (!condition.TestNode(this, node))
                {
                    node = new Node(Module1.aih(node.m_pNode));
                    if (node == startNode)
                    {
                        return Node.NullNode;
                    }
                }
                return node;
            }
            return Node.NullNode;
        }

        /// <summary>
        /// Same lap-and-stop rule as SearchAroundFace, but each step is the one VertexSuccessor
        /// takes.
        /// </summary>
        public unsafe Node SearchAroundVertex(Node startNode, INodeSearchCondition condition)
        {
            if (startNode.m_pNode != null)
            {
                Node node = startNode;
                while (!condition.TestNode(this, node))
                {
                    node = new Node(Module1.xf(node.m_pNode));
                    if (node == startNode)
                    {
                        return Node.NullNode;
                    }
                }
                return node;
            }
            return Node.NullNode;
        }

        /// <summary>
        /// Same lap-and-stop rule as SearchAroundFace, but each step is the one VertexPredecessor
        /// takes.
        /// </summary>
        public unsafe Node SearchAroundVertexReversed(Node startNode, INodeSearchCondition condition)
        {
            if (startNode.m_pNode != null)
            {
                Node node = startNode;
                while (!condition.TestNode(this, node))
                {
                    node = new Node(Module1.xe(node.m_pNode));
                    if (node == startNode)
                    {
                        return Node.NullNode;
                    }
                }
                return node;
            }
            return Node.NullNode;
        }

        /// <summary>
        /// Always requests the full merge type; no other merge type is reachable through this
        /// wrapper.
        /// </summary>
        public unsafe void Merge()
        {
            Module1.xa(this.mGraph, Bentley.vumergetype.VU_MERGE_FULL);
        }

        public unsafe void Regularize()
        {
            Module1.wz(this.mGraph);
        }

        public unsafe bool MarkParity(Mask exteriorMask, Mask parityMask, Mask boundaryMask)
        {
            return Module1.wy(this.mGraph, exteriorMask.mask, parityMask.mask, boundaryMask.mask);
        }

        public unsafe void RemoveNonBlockingEdges(Mask barrierMask)
        {
            Module1.wt(this.mGraph, barrierMask.mask);
        }

        /// <summary>
        /// Peels dangling edges repeatedly. Every node that is alone at its vertex, meaning
        /// VertexSuccessor returns the node itself, seeds a worklist, and each removal can expose
        /// the next node along a chain.
        /// </summary>
        public unsafe void RemoveDanglingEdges()
        {
            System.Collections.Generic.List<Node> danglingNodes = new System.Collections.Generic.List<Node>();
            // A fresh mask is borrowed and cleared across the whole graph, so the final free only
            // removes edges marked during this pass.
            Mask mask = new Mask(Module1.xk(this.mGraph));
            Module1.xj(this.mGraph, mask.mask);
            foreach (Node current in this.AllNodes())
            {
                if (this.VertexSuccessor(current) == current)
                {
                    danglingNodes.Add(current);
                }
            }
            // The worklist is processed last-in, first-out.
            while (danglingNodes.Count > 0)
            {
                int index = danglingNodes.Count - 1;
                Node danglingNode = danglingNodes[index];
                danglingNodes.RemoveAt(index);
                // node is the face successor of the lone node, and successor is the next node
                // around node's vertex.
                Node node = new Node(Module1.xd(danglingNode.m_pNode));
                Node successor = new Node(Module1.xf(node.m_pNode));
                // When node is also alone at its vertex, the entry is dropped without being
                // marked, so an edge that is isolated at both ends stays in the graph.
                if (successor != node)
                {
                    // Twists node with successor through the same call VertexTwist makes, then
                    // marks around the dangling node's face through the same call
                    // SetMaskAroundFace makes.
                    Module1.wq(this.mGraph, node.m_pNode, successor.m_pNode);
                    Module1.xg(danglingNode.m_pNode, mask.mask);
                    Node newSuccessor = new Node(Module1.xf(node.m_pNode));
                    // If the twist leaves node alone at its vertex, node is now dangling as well,
                    // so it is pushed for a later pass.
                    if (newSuccessor == node)
                    {
                        danglingNodes.Add(node);
                    }
                }
            }
            // Marked edges are freed, as FreeMarkedEdges does, before the mask is returned, as
            // DropMask does. The order matters because the mask is what identifies those edges.
            Module1.wr(this.mGraph, mask.mask);
            Module1.ws(this.mGraph, mask.mask);
        }

        public unsafe Node FaceSuccessor(Node node)
        {
            Node node2 = new Node(Module1.xd(node.m_pNode));
            return node2;
        }

        public unsafe Node VertexSuccessor(Node node)
        {
            Node node2 = new Node(Module1.xf(node.m_pNode));
            return node2;
        }

        public unsafe Node FacePredecessor(Node node)
        {
            Node node2 = new Node(Module1.aih(node.m_pNode));
            return node2;
        }

        public unsafe Node VertexPredecessor(Node node)
        {
            Node node2 = new Node(Module1.xe(node.m_pNode));
            return node2;
        }

        public unsafe Node EdgeMate(Node node)
        {
            Node node2 = new Node(Module1.xs(node.m_pNode));
            return node2;
        }

        /// <summary>
        /// GraphWriter uses this same native count to size its node-id column.
        /// </summary>
        public unsafe int CountTotalNodes()
        {
            return Module1.wv(this.mGraph);
        }

        public unsafe int CountAroundVertex(Node node, Mask mask)
        {
            return Module1.adt(node.m_pNode, mask.mask);
        }

        public unsafe int CountAroundVertex(Node node)
        {
            return Module1.acz(node.m_pNode);
        }

        public unsafe int CountAroundFace(Node node, Mask mask)
        {
            return Module1.acu(node.m_pNode, mask.mask);
        }

        public unsafe int CountAroundFace(Node node)
        {
            return Module1.xh(node.m_pNode);
        }

        public unsafe int CountMateMaskAroundVertex(Node node, Mask mask)
        {
            return Module1.acs(node.m_pNode, mask.mask);
        }

        public unsafe int CountMateMaskAroundFace(Node node, Mask mask)
        {
            return Module1.ail(node.m_pNode, mask.mask);
        }

        /// <summary>
        /// Each grabbed mask should be returned with DropMask, which is how RemoveDanglingEdges
        /// pairs its own grab.
        /// </summary>
        public unsafe Mask GrabMask()
        {
            Mask mask = new Mask(Module1.xk(this.mGraph));
            return mask;
        }

        public unsafe void DropMask(Mask mask)
        {
            Module1.ws(this.mGraph, mask.mask);
        }

        public unsafe Mask GetMask(Node node, Mask mask)
        {
            Mask mask2 = new Mask(Module1.xr(node.m_pNode, mask.mask));
            return mask2;
        }

        /// <summary>
        /// Any nonzero result from the query that GetMask uses becomes true.
        /// </summary>
        public unsafe bool GetMaskAsBool(Node node, Mask mask)
        {
            int maskBit;
            if (Module1.xr(node.m_pNode, mask.mask) == 0)
            {
                maskBit = 0;
            }
            else
            {
                maskBit = 1;
            }
            return (0 != maskBit);
        }

        /// <summary>
        /// The bool is converted to 0 or 1 for the native call.
        /// </summary>
        public unsafe void SetMask(Node node, Mask mask, bool state)
        {
            int stateValue;
            if (!state)
            {
                stateValue = 0;
            }
            else
            {
                stateValue = 1;
            }
            Module1.xc(node.m_pNode, mask.mask, stateValue);
        }

        public unsafe void SetMask(Node node, Mask mask)
        {
            Module1.xv(node.m_pNode, mask.mask);
        }

        public unsafe void SetMask(Mask mask)
        {
            Module1.aaa(this.mGraph, mask.mask);
        }

        public unsafe void SetTag(Node node, int value)
        {
            Module1.ain(node.m_pNode, value);
        }

        public unsafe int GetTag(Node node)
        {
            return Module1.zs(node.m_pNode);
        }

        public unsafe void SetMaskAroundFace(Node node, Mask mask)
        {
            Module1.xg(node.m_pNode, mask.mask);
        }

        public unsafe void SetMaskAroundVertex(Node node, Mask mask)
        {
            Module1.aig(node.m_pNode, mask.mask);
        }

        public unsafe void SetMaskAroundEdge(Node node, Mask mask)
        {
            Module1.aji(node.m_pNode, mask.mask);
        }

        public unsafe void ClearMask(Node node, Mask mask)
        {
            Module1.xq(node.m_pNode, mask.mask);
        }

        public unsafe void ClearMask(Mask mask)
        {
            Module1.xj(this.mGraph, mask.mask);
        }

        public unsafe int NodeId(Node node)
        {
            return Module1.wx(node.m_pNode);
        }

        public unsafe void SetXYZ(Node node, double x, double y, double z)
        {
            Module1.xu(node.m_pNode, x, y, z);
        }

        public unsafe void SetXYZAroundVertex(Node node, double x, double y, double z)
        {
            Module1.zr(node.m_pNode, x, y, z);
        }

        public unsafe double FaceArea(Node node)
        {
            return Module1.wu(node.m_pNode);
        }

        /// <summary>
        /// Sums FaceArea over the nodes yielded by Faces(). With enable true, it counts faces where
        /// at least one node carries the mask; with enable false, faces where none does. For
        /// example, faces of area 2 and 3 with only the first one masked give 2 for true and 3 for
        /// false.
        /// </summary>
        public unsafe double SumFaceAreas(Mask mask, bool enable)
        {
            double totalArea = 0.0;
            if (enable)
            {
                foreach (Node node in this.Faces())
                {
                    if (this.CountAroundFace(node, mask) != 0)
                    {
                        totalArea = Module1.wu(node.m_pNode) + totalArea;
                    }
                }
            }
            else
            {
                foreach (Node node in this.Faces())
                {
                    if (this.CountAroundFace(node, mask) == 0)
                    {
                        totalArea = Module1.wu(node.m_pNode) + totalArea;
                    }
                }
            }
            return totalArea;
        }

        public unsafe void VertexTwist(Node nodeA, Node nodeB)
        {
            Module1.wq(this.mGraph, nodeA.m_pNode, nodeB.m_pNode);
        }

        /// <summary>
        /// Builds the edge through the plain CreateEdge overload, then applies maskA to nodeA and
        /// maskB to nodeB through the call that SetMask(node, mask) uses.
        /// </summary>
        public unsafe void CreateEdge(Bentley.GeometryNET.DPoint3d xyzA, Mask maskA, Bentley.GeometryNET.DPoint3d xyzB, Mask maskB, out Node nodeA, out Node nodeB)
        {
            this.CreateEdge(xyzA, xyzB, out nodeA, out nodeB);
            Module1.xv(nodeA.m_pNode, maskA.mask);
            Module1.xv(nodeB.m_pNode, maskB.mask);
        }

        public unsafe void PushToStack()
        {
            Module1.zt(this.mGraph);
        }

        public unsafe void PushCopyToStack()
        {
            Module1.zq(this.mGraph);
        }

        public unsafe void PopStack(int n)
        {
            Module1.act(this.mGraph, n);
        }

        public unsafe void PopStack()
        {
            Module1.ahg(this.mGraph);
        }

        public unsafe void PopStackAll()
        {
            Module1.acy(this.mGraph);
        }

        public unsafe void ExchangeStack()
        {
            Module1.ada(this.mGraph);
        }

        public unsafe int StackSize()
        {
            return Module1.ads(this.mGraph);
        }

        /// <summary>
        /// The native graph is freed only when disposing is true; with false, nothing is released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Free(this);
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}

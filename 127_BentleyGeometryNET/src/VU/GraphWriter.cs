/*
 * Renders a Graph as nested parenthesized text on a TextWriter, which is standard output unless
 * one is supplied. Face and vertex dumps size a node-id column from the graph's total node count
 * and pad each id with leading spaces to that width. They write one entry per node yielded by the
 * graph's NodesAroundFace or NodesAroundVertex.
 */
namespace Bentley.GeometryNET.VU
{
    using System;
    using System.IO;
    using System.Text;

    public partial class GraphWriter
    {
        private TextWriter mWriter;

        public GraphWriter(TextWriter writer)
        {
            this.mWriter = writer;
        }

        public GraphWriter()
        {
            this.mWriter = Console.Out;
        }

        /// <summary>
        /// The width starts at 2 and grows by one for each power of ten, starting at 100, that is
        /// below the node count. For example, 50 nodes give 2, 150 give 3, 1000 give 3 and 1001
        /// give 4.
        /// </summary>
        private static unsafe int MinCharactersForFormattedNodeId(Graph graph)
        {
            int nodeCount = Module1.wv(graph.mGraph);
            int fieldWidth = 2;
            for (int i = 100; i < nodeCount; i *= 10)
            {
                fieldWidth++;
            }
            return fieldWidth;
        }

        public static string FormatNodeId(string name, int nodeId, int fieldWidth)
        {
            return (" (" + name + FormatNodeId(nodeId, fieldWidth) + ")");
        }

        /// <summary>
        /// Left-pads with spaces and never truncates: 7 at width 3 becomes "  7", while 12345 at
        /// width 3 is left unchanged.
        /// </summary>
        public static string FormatNodeId(int nodeId, int fieldWidth)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(nodeId);
            char[] chars = new char[] { ' ' };
            while (builder.Length < fieldWidth)
            {
                builder.Insert(0, chars);
            }
            return builder.ToString();
        }

        public void ShowNode(Graph graph, Node node, string description)
        {
            this.ShowNode(graph, node, description, 3);
        }

        /// <summary>
        /// Writes the header with area and edge count as one line, then shows each node at the
        /// computed width. By contrast, the three-argument ShowNode always uses width 3.
        /// </summary>
        public unsafe void ShowFace(Graph graph, Node startNode, string description)
        {
            int edgeCount = Module1.xh(startNode.m_pNode);
            double area = Module1.wu(startNode.m_pNode);
            string closeParen = ")";
            this.mWriter.WriteLine("(FACE " + description + " (Area " + area + closeParen + " (Edges " + edgeCount + closeParen);
            int minCharactersForFormattedNodeId = MinCharactersForFormattedNodeId(graph);
            foreach (Node node in graph.NodesAroundFace(startNode))
            {
                this.ShowNode(graph, node, "    ", minCharactersForFormattedNodeId);
            }
        }

        public unsafe void ShowFaceIds(Graph graph, Node startNode, string description)
        {
            this.mWriter.Write("(FACE " + description);
            int minCharactersForFormattedNodeId = MinCharactersForFormattedNodeId(graph);
            foreach (Node node in graph.NodesAroundFace(startNode))
            {
                this.mWriter.Write(" " + FormatNodeId(graph.NodeId(node), minCharactersForFormattedNodeId));
            }
            this.mWriter.WriteLine(")");
        }

        /// <summary>
        /// Writes the GRAPH opener without a newline, then each face through ShowFace with the
        /// label FACE, then the closing parenthesis.
        /// </summary>
        public void ShowAll(Graph graph, string description)
        {
            this.mWriter.Write("(GRAPH " + description);
            foreach (Node node in graph.Faces())
            {
                this.ShowFace(graph, node, "FACE");
            }
            this.mWriter.WriteLine(")");
        }

        public unsafe void ShowVertexIds(Graph graph, Node startNode, string description)
        {
            this.mWriter.Write("(VERTEX " + description);
            int minCharactersForFormattedNodeId = MinCharactersForFormattedNodeId(graph);
            foreach (Node node in graph.NodesAroundVertex(startNode))
            {
                this.mWriter.Write(" " + FormatNodeId(graph.NodeId(node), minCharactersForFormattedNodeId));
            }
            this.mWriter.WriteLine(")");
        }
    }
}

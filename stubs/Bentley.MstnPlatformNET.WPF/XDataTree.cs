// Stands in for the CAD host's data-tree API (Bentley.MstnPlatformNET.XDataTree): the simple tree nodes that the host
// makes of the XData trees in the design libraries (tasks, tool boxes, templates) and the processor of those trees,
// over Bentley.DgnPlatformNET's XDataTree nodes.
using System;
using System.Collections.Generic;

namespace Bentley.MstnPlatformNET.XDataTree
    {
    public enum ReturnStatus { SUCCESS = 0, ERROR = 1 }

    /// <summary>A node of a data tree: its name, label and child nodes.</summary>
    public partial class SimpleDataTreeNode
        {
        private readonly List<SimpleDataTreeNode> m_nodes = new List<SimpleDataTreeNode> ();

        public SimpleDataTreeNode (string name) { Name = name; Label = name; }

        public string Name { get; set; }
        public string Label { get; set; }
        public IList<SimpleDataTreeNode> Nodes { get { return m_nodes; } }
        }

    public static partial class UserInterfaceMgr { }
    public static partial class XDataTreeSessionMgr { }

    /// <summary>Processes the data trees of the design libraries.</summary>
    public partial class DataTreesProcessor
        {
        }
    }

// Stands in for DevExpress.XtraTreeList of DevExpress WinForms (not served by NuGet): an unbound tree list on a
// framework TreeView. Nodes carry an id, their cell values and a tag; the first column's value is the shown text.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsBehavior
    {
        public bool AutoChangeParent { get; set; } = true;
        public bool AutoNodeHeight { get; set; } = true;
        public bool AutoSelectAllInEditor { get; set; } = true;
        public bool CloseEditorOnLostFocus { get; set; } = true;
        public bool Editable { get; set; } = true;
        public bool ImmediateEditor { get; set; } = true;
        public bool ResizeNodes { get; set; } = true;
    }
    public class TreeListOptionsSelection { public bool EnableAppearanceFocusedCell { get; set; } = true; }
    public class TreeListOptionsView
    {
        public bool ShowColumns { get; set; } = true;
        public bool ShowFocusedFrame { get; set; } = true;
        public bool ShowHorzLines { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public bool ShowVertLines { get; set; } = true;
    }

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeListNode node) { Node = node; }
        public TreeListNode Node { get; }
    }
    public delegate void NodeEventHandler(object sender, NodeEventArgs e);

    public class TreeListHitInfo
    {
        public TreeListNode Node { get; internal set; }
    }

    public class TreeList : Control, ISupportInitialize
    {
        private readonly TreeView _view = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
        private readonly Dictionary<int, TreeListNode> _byId = new Dictionary<int, TreeListNode>();
        private int _nextId;

        public event NodeEventHandler AfterExpand;

        public TreeList()
        {
            Nodes = new TreeListNodes(this, null, _view.Nodes);
            Controls.Add(_view);
            _view.AfterExpand += (s, e) => AfterExpand?.Invoke(this, new NodeEventArgs((TreeListNode)e.Node.Tag));
            _view.DoubleClick += (s, e) => OnDoubleClick(e);
            _view.MouseDown += (s, e) =>
            {
                TreeNode hit = _view.GetNodeAt(e.Location);
                if (hit != null) _view.SelectedNode = hit;
                OnMouseDown(e);
            };
        }

        public TreeListNodes Nodes { get; }
        /// <summary>
        /// Columns and the option sets are only stored. In this stub the TreeView shows one text
        /// per node and has no in-place editing, whereas the real TreeList draws a column per field
        /// and follows these options.
        /// </summary>
        public TreeListColumnCollection Columns { get; } = new TreeListColumnCollection();
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();

        /// <summary>An ImageList whose images the nodes show by their image indexes.</summary>
        public object SelectImageList
        {
            // Any value other than an ImageList clears the images here, while the real TreeList
            // also accepts DevExpress image collections.
            get { return _view.ImageList; }
            set { _view.ImageList = value as ImageList; }
        }

        public TreeListNode FocusedNode
        {
            get { return _view.SelectedNode == null ? null : (TreeListNode)_view.SelectedNode.Tag; }
            set { _view.SelectedNode = value == null ? null : value.TreeNode; }
        }

        public TreeListNode FindNodeByID(int id) { TreeListNode node; return _byId.TryGetValue(id, out node) ? node : null; }

        /// <summary>Appends a node under the node with the parent id (-1: a root node).</summary>
        public TreeListNode AppendNode(object nodeData, int parentNodeId, int imageIndex, int selectImageIndex, int stateImageIndex)
        {
            TreeListNode parent = FindNodeByID(parentNodeId);
            TreeListNode node = (parent == null ? Nodes : parent.Nodes).Append(nodeData, _nextId++);
            // Negative indexes become 0, so a node asked to show no image shows the first one; the
            // real TreeList treats -1 as no image. The state image index is ignored here.
            node.TreeNode.ImageIndex = Math.Max(imageIndex, 0);
            node.TreeNode.SelectedImageIndex = Math.Max(selectImageIndex, 0);
            _byId[node.Id] = node;
            return node;
        }

        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode, object tag)
        {
            TreeListNode node = AppendNode(nodeData, parentNode == null ? -1 : parentNode.Id, -1, -1, -1);
            node.Tag = tag;
            return node;
        }

        public TreeListHitInfo CalcHitInfo(Point point)
        {
            TreeNode hit = _view.GetNodeAt(point);
            return new TreeListHitInfo { Node = hit == null ? null : (TreeListNode)hit.Tag };
        }

        public void CollapseAll() { _view.CollapseAll(); }
        public void BeginUnboundLoad() { _view.BeginUpdate(); }
        public void EndUnboundLoad() { _view.EndUpdate(); }
        public void BeginInit() { }
        public void EndInit() { }

        internal void Forget(TreeListNode node)
        {
            _byId.Remove(node.Id);
            foreach (TreeListNode child in node.Nodes) Forget(child);
        }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode
    {
        internal readonly TreeNode TreeNode;
        private readonly object[] _data;

        internal TreeListNode(TreeList tree, TreeListNode parent, object nodeData, int id)
        {
            TreeList = tree;
            ParentNode = parent;
            Id = id;
            _data = nodeData as object[] ?? new object[] { nodeData };
            TreeNode = new TreeNode(_data.Length > 0 && _data[0] != null ? _data[0].ToString() : "") { Tag = this };
            Nodes = new TreeListNodes(tree, this, TreeNode.Nodes);
        }

        public TreeList TreeList { get; }
        public int Id { get; }
        public TreeListNode ParentNode { get; }
        public TreeListNodes Nodes { get; }
        public object Tag { get; set; }
        public bool HasChildren { get { return Nodes.Count > 0; } }
        public bool Expanded { get { return TreeNode.IsExpanded; } set { if (value) TreeNode.Expand(); else TreeNode.Collapse(); } }
        public TreeListNode LastNode { get { return Nodes.Count == 0 ? null : Nodes[Nodes.Count - 1]; } }

        public object GetValue(int column) { return column < _data.Length ? _data[column] : null; }
        public string GetDisplayText(int column) { object v = GetValue(column); return v == null ? "" : v.ToString(); }
    }

    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        private readonly TreeList _tree;
        private readonly TreeListNode _owner;
        private readonly TreeNodeCollection _treeNodes;
        private readonly List<TreeListNode> _nodes = new List<TreeListNode>();

        internal TreeListNodes(TreeList tree, TreeListNode owner, TreeNodeCollection treeNodes) { _tree = tree; _owner = owner; _treeNodes = treeNodes; }

        public int Count { get { return _nodes.Count; } }
        public TreeListNode this[int index] { get { return _nodes[index]; } }
        public TreeListNode ParentNode { get { return _owner; } }
        public int IndexOf(TreeListNode node) { return _nodes.IndexOf(node); }

        internal TreeListNode Append(object nodeData, int id)
        {
            TreeListNode node = new TreeListNode(_tree, _owner, nodeData, id);
            _nodes.Add(node);
            _treeNodes.Add(node.TreeNode);
            return node;
        }

        public void Remove(TreeListNode node)
        {
            if (!_nodes.Remove(node)) return;
            _tree.Forget(node);
            _treeNodes.Remove(node.TreeNode);
        }

        public void Clear()
        {
            foreach (TreeListNode node in _nodes) _tree.Forget(node);
            _nodes.Clear();
            _treeNodes.Clear();
        }

        public IEnumerator<TreeListNode> GetEnumerator() { return _nodes.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumn
    {
        public string Caption { get; set; }
        public string FieldName { get; set; }
        public int VisibleIndex { get; set; } = -1;
        public bool Visible { get { return VisibleIndex >= 0; } set { VisibleIndex = value ? Math.Max(VisibleIndex, 0) : -1; } }
    }

    public class TreeListColumnCollection : List<TreeListColumn>
    {
        public TreeListColumn Add() { TreeListColumn column = new TreeListColumn(); Add(column); return column; }
    }
}

using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Bentley.Transformation.Denormalization
    {
    /// <summary>
    /// The tree of classes a configuration denormalizes: the top-level nodes with their related, roll-up and
    /// recursive children. Serialized as the list of its top-level nodes.
    /// </summary>
    public class DenormalizationTree : IEnumerable<DenormalizationTreeNode>
        {
        List<DenormalizationTreeNode> m_nodes = new List<DenormalizationTreeNode>();

        /// <summary>The node the query starts from (the first top-level node), or null for an empty tree.</summary>
        [XmlIgnore]
        public DenormalizationTreeNode root
            {
            get { return m_nodes.FirstOrDefault(); }
            }

        /// <summary>Adds a top-level node.</summary>
        public void Add(DenormalizationTreeNode node)
            {
            node.Parent = null;
            m_nodes.Add(node);
            }

        public IEnumerator<DenormalizationTreeNode> GetEnumerator()
            {
            return m_nodes.GetEnumerator();
            }

        IEnumerator IEnumerable.GetEnumerator()
            {
            return GetEnumerator();
            }

        /// <summary>All nodes, depth-first, parents before children.</summary>
        public List<DenormalizationTreeNode> GetAllNodes()
            {
            return m_nodes.SelectMany(n => n.GetAllNodes(true)).ToList();
            }

        /// <summary>All nodes except roll-up nodes and what lies under them.</summary>
        public List<DenormalizationTreeNode> GetAllNodesExcludeRollup()
            {
            return m_nodes.SelectMany(n => n.GetAllNodes(false)).ToList();
            }

        /// <summary>The class data of every node, in the order of GetAllNodes.</summary>
        public List<DenormalizationClass> GetAllClasses()
            {
            return GetAllNodes().Select(n => n.ClassData).ToList();
            }

        /// <summary>Restores the parent links, which are not serialized.</summary>
        public void RebuildParents()
            {
            foreach (DenormalizationTreeNode node in m_nodes)
                node.RebuildParents(null);
            }

        internal void Compress()
            {
            foreach (DenormalizationClass data in GetAllClasses())
                data.Compress();
            }
        }

    /// <summary>One class of the denormalization tree and how it is reached from its parent.</summary>
    public class DenormalizationTreeNode
        {
        [XmlElement("ClassData")]
        public DenormalizationClass ClassData;

        /// <summary>Rows without an instance of this class are dropped.</summary>
        [XmlElement("Required")]
        public bool Required;

        /// <summary>Relationship class name from the parent; null resolves it from the schemas.</summary>
        [XmlElement("ParentRelationship")]
        public string ParentRelationship;

        [XmlElement("IsRecursive")]
        public bool isRecursive;

        [XmlElement("RecursiveRelation")]
        public List<string> RecursiveRelations = new List<string>();

        [XmlElement("FilterRecursiveDuplicates")]
        public bool FilterRecursiveDuplicates;

        [XmlElement("Node")]
        public List<DenormalizationTreeNode> Children = new List<DenormalizationTreeNode>();

        [XmlIgnore]
        public DenormalizationTreeNode Parent;

        public DenormalizationTreeNode()
            {
            }

        public DenormalizationTreeNode(DenormalizationClass data)
            {
            ClassData = data;
            }

        /// <summary>Deep copy; the copy's children point at the copy.</summary>
        public DenormalizationTreeNode(DenormalizationTreeNode copy)
            {
            ClassData = null == copy.ClassData ? null : new DenormalizationClass(copy.ClassData);
            Required = copy.Required;
            ParentRelationship = copy.ParentRelationship;
            isRecursive = copy.isRecursive;
            RecursiveRelations = new List<string>(copy.RecursiveRelations);
            FilterRecursiveDuplicates = copy.FilterRecursiveDuplicates;
            foreach (DenormalizationTreeNode child in copy.Children)
                AddChild(new DenormalizationTreeNode(child));
            }

        [XmlIgnore]
        public bool IsRollup
            {
            get { return null != ClassData && ClassData.IsRollUp; }
            }

        [XmlIgnore]
        public bool IsRelationshipRollup
            {
            get { return null != ClassData && ClassData.IsRollUpRelationship; }
            }

        public void AddChild(DenormalizationTreeNode child)
            {
            child.Parent = this;
            Children.Add(child);
            }

        public List<string> GetRecursiveRelations()
            {
            return RecursiveRelations;
            }

        internal IEnumerable<DenormalizationTreeNode> GetAllNodes(bool includeRollups)
            {
            if (!includeRollups && IsRollup)
                yield break;
            yield return this;
            foreach (DenormalizationTreeNode child in Children)
                foreach (DenormalizationTreeNode node in child.GetAllNodes(includeRollups))
                    yield return node;
            }

        /// <summary>The classes from this node up to the root when this node's class is the one named, else null.</summary>
        public List<DenormalizationClass> GetClassPath(string classname)
            {
            if (null == ClassData || ClassData.ClassName != classname)
                return null;
            List<DenormalizationClass> path = new List<DenormalizationClass>();
            for (DenormalizationTreeNode node = this; null != node; node = node.Parent)
                path.Add(node.ClassData);
            return path;
            }

        internal void RebuildParents(DenormalizationTreeNode parent)
            {
            Parent = parent;
            foreach (DenormalizationTreeNode child in Children)
                child.RebuildParents(this);
            }
        }
    }

/*
 * Turns a denormalization tree into a flat, index-addressed list of settings nodes. The
 * constructor builds a DenormSettingsNode tree from the tree root. Each node resolves its
 * ECClasses, its recursive relationships and the relationship to its parent through the Model.
 * Rollup children are folded into their node, and relationship rollups are grouped into combined
 * child nodes. The tree is then flattened in depth-first pre-order, so index 0 is the root, and
 * parent and child positions are precomputed. The public methods take such an index and read that
 * node's classes, relationship, required flag and extracted property aliases.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Bentley.ECObjects.Schema;

namespace Bentley.Transformation.Denormalization
{
    internal class DenormSettings
    {
        /// <summary>
        /// Nodes in the pre-order produced by GetAllNodes; every index taken by the public methods
        /// refers to a position in this list.
        /// </summary>
        List<DenormSettingsNode> DenormalizationNodes;
        DenormSettingsNode DenormalizationRoot;

        /// <summary>
        /// parentIndex[i] is the position of node i's parent, or -1 for the root because
        /// IndexOf(null) finds nothing; childrenIndex[i] lists the children's positions in
        /// ChildNodes order.
        /// </summary>
        List<int> parentIndex;
        List<List<int>> childrenIndex;

        public DenormSettings(Model model, DenormalizationTree denormTree)
        {
            DenormalizationRoot = new DenormSettingsNode(model, denormTree.root);
            DenormalizationNodes = new List<DenormSettingsNode>(DenormalizationRoot.GetAllNodes());

            parentIndex = new List<int>();
            childrenIndex = new List<List<int>>();

            for (int i = 0; i < DenormalizationNodes.Count; i++)
            {
                DenormSettingsNode parent = DenormalizationNodes[i].ParentNode;
                // IndexOf matches by reference, since DenormSettingsNode does not override Equals.
                parentIndex.Add(DenormalizationNodes.IndexOf(parent));

                List<int> indexOfChildren = new List<int>();

                foreach (DenormSettingsNode child in DenormalizationNodes[i].ChildNodes)
                {
                    indexOfChildren.Add(DenormalizationNodes.IndexOf(child));
                }

                childrenIndex.Add(indexOfChildren);
            }
        }

        public int Count
        {
            get { return DenormalizationNodes.Count; }
        }

        /// <summary>
        /// Polymorphic lookup: yields the settings of every stored class for which
        /// ecclass.Is(storedClass) holds, not only an exact key match.
        /// </summary>
        public IEnumerable<DenormalizationClass> GetClasses(int index, IECClass ecclass)
        {
            return DenormalizationNodes[index].GetClasses(ecclass, true);
        }

        public IEnumerable<DenormalizationClass> GetClasses(int index)
        {
            return DenormalizationNodes[index].GetClasses();
        }

        public ICollection<IECClass> GetECClasses(int index)
        {
            return DenormalizationNodes[index].TargetClasses;
        }

        public ICollection<IECClass> GetSourceClasses(int index)
        {
            return DenormalizationNodes[index].ParentClasses;
        }

        public int GetParentIndex(int index)
        {
            return parentIndex[index];
        }

        public List<int> GetChildrenIndex(int index)
        {
            return childrenIndex[index];
        }

        /// <summary>
        /// True when any node holds at least one recursive relationship entry.
        /// </summary>
        public Boolean IsRecursive()
        {
            foreach (DenormSettingsNode node in DenormalizationNodes)
            {
                if (node.IsRecursive()) return true;
            }
            return false;
        }

        public Boolean IsRecursive(int index)
        {
            if (DenormalizationNodes[index].IsRecursive()) return true;
            return false;
        }

        /// <summary>
        /// True when any node has RecursiveFilterDuplicates set.
        /// </summary>
        public Boolean IsRecursiveFilter()
        {
            foreach (DenormSettingsNode node in DenormalizationNodes)
            {
                if (node.RecursiveFilterDuplicates) return true;
            }
            return false;
        }

        public Boolean IsRecursiveFilter(int index)
        {
            if (DenormalizationNodes[index].RecursiveFilterDuplicates) return true;
            return false;
        }


        public List<IECRelationshipClass> GetRecursiveRelations(int index)
        {
            return DenormalizationNodes[index].RecursiveRelations;
        }

        /// <summary>
        /// For the root node, relation is null and direction is Forward.
        /// </summary>
        public void GetParentRelationship(int index, out IECRelationshipClass relation, out DenormQueryDirection direction)
        {
            relation = DenormalizationNodes[index].Relationship;
            direction = DenormalizationNodes[index].QueryDirection;
        }

        public bool InstanceRequired(int index)
        {
            return DenormalizationNodes[index].RequiredInstance;
        }

        /// <summary>
        /// Merges alias -&gt; property-name lists from every class at the node that matches ecclass
        /// polymorphically, keeping only names the given class actually has.
        /// </summary>
        public Dictionary<string, List<string>> GetExtractedProperties(int index, IECClass ecclass)
        {
            Dictionary<string, List<string>> dict = new Dictionary<string, List<string>>();

            foreach (DenormalizationClass denormClass in GetClasses(index, ecclass))
            {
                Dictionary<string, List<string>> propertyList = denormClass.GetAllPropertiesDictionary();

                foreach (KeyValuePair<string, List<string>> pair in propertyList)
                {
                    string alias = pair.Key;

                    List<string> p = pair.Value;

                    foreach (string name in p)
                    {
                        // A null indexer result means ecclass has no property of that name, so the
                        // name is skipped. An alias gets an entry only when at least one of its
                        // names survives. Example: alias "Size" -> ["Width", "Depth"] on a class
                        // with only Width gives {"Size": ["Width"]}.
                        if (ecclass[name] == null)
                        {
                            continue;
                        }                     

                        // Names are appended across all matching classes without removing repeats,
                        // so a name listed by two matching classes appears twice.
                        if (!dict.ContainsKey(pair.Key)) dict.Add(alias, new List<string>());
                        dict[alias].Add(name);
                    }
                }
            }

            return dict;
        }

        /// <summary>
        /// Variant without a class: takes every class at the node and keeps every name, whether or
        /// not any class defines it.
        /// </summary>
        public Dictionary<string, List<string>> GetExtractedProperties(int index)
        {
            Dictionary<string, List<string>> dict = new Dictionary<string, List<string>>();

            foreach (DenormalizationClass denormClass in GetClasses(index))
            {
                Dictionary<string, List<string>> propertyList = denormClass.GetAllPropertiesDictionary();

                foreach (KeyValuePair<string, List<string>> pair in propertyList)
                {
                    string alias = pair.Key;

                    List<string> p = pair.Value;

                    foreach (string name in p)
                    {
                        if (!dict.ContainsKey(pair.Key)) dict.Add(alias, new List<string>());
                        dict[alias].Add(name);
                    }
                }
            }

            return dict;
        }

        /// <summary>
        /// Distinct headers in first-seen order, taken only from matching classes that have
        /// ShowClassName set.
        /// </summary>
        public List<string> GetExtractedClassNameHeaders(int index, IECClass ecclass)
        {
            List<string> list = new List<string>();

            foreach (DenormalizationClass denormClass in GetClasses(index, ecclass))
            {
                if (denormClass.ShowClassName && !list.Contains(denormClass.ClassNameHeader)) list.Add(denormClass.ClassNameHeader);
            }

            return list;
        }

        public List<string> GetExtractedClassNameHeaders(int index)
        {
            List<string> list = new List<string>();

            foreach (DenormalizationClass denormClass in GetClasses(index))
            {
                if (denormClass.ShowClassName && !list.Contains(denormClass.ClassNameHeader)) list.Add(denormClass.ClassNameHeader);
            }

            return list;
        }

        /// <summary>
        /// One settings node. It stands either for a single tree node or for a group of
        /// relationship-rollup tree nodes combined by the list constructor.
        /// </summary>
        internal class DenormSettingsNode
        {
            internal IECRelationshipClass Relationship
            {
                get;
                private set;
            }
            internal DenormQueryDirection QueryDirection
            {
                get;
                private set;
            }
            internal List<IECClass> TargetClasses
            {
                get;
                private set;
            }
            internal List<IECClass> ParentClasses
            {
                get;
                private set;
            }
            internal bool RequiredInstance
            {
                get;
                private set;
            }
            /// <summary>
            /// Maps each resolved ECClass to the DenormalizationClass holding its extraction
            /// settings; later additions skip classes already present.
            /// </summary>
            internal Dictionary<IECClass, DenormalizationClass> Properties
            {
                get;
                private set;
            }
            internal List<IECRelationshipClass> RecursiveRelations
            {
                get;
                private set;
            }
            internal Boolean RecursiveFilterDuplicates
            {
                get;
                private set;
            }
            /// <summary>
            /// Set only by AddChild; stays null for the root.
            /// </summary>
            internal DenormSettingsNode ParentNode
            {
                get;
                private set;
            }
            internal List<DenormSettingsNode> ChildNodes
            {
                get;
                private set;
            }

            /// <summary>
            /// Gives every collection an empty instance so later code can add to them without null
            /// checks; both other constructors chain to it.
            /// </summary>
            internal DenormSettingsNode()
            {
                TargetClasses = new List<IECClass>();
                ParentClasses = new List<IECClass>();
                ChildNodes = new List<DenormSettingsNode>();
                Properties = new Dictionary<IECClass, DenormalizationClass>();
                RecursiveRelations = new List<IECRelationshipClass>();
            }

            /// <summary>
            /// Builds a node from one tree node: stores its class settings and recursion data,
            /// resolves the relationship to the parent tree node, then builds children.
            /// </summary>
            internal DenormSettingsNode(Model model, DenormalizationTreeNode node) : this()
            {
                DenormalizationClass data = node.ClassData;
                IECClass ecclass = model.GetECClass(data);

                RequiredInstance = node.Required;

                // When the class does not resolve, the node holds no class settings of its own.
                if (ecclass != null)
                    Properties.Add(ecclass, data);

                // Each relationship name is resolved through the Model; any entry makes
                // IsRecursive report true.
                if (node.isRecursive)
                {
                    foreach (string relation in node.GetRecursiveRelations())
                    {
                        RecursiveRelations.Add(model.GetRelationshipClass(relation));
                    }
                    RecursiveFilterDuplicates = node.FilterRecursiveDuplicates;
                }

                // A tree root has no relationship to walk, so the direction is fixed to Forward.
                if (node.Parent == null)
                {
                    Relationship = null;
                    QueryDirection = DenormQueryDirection.Forward;
                }
                else
                {
                    DenormalizationClass parentData = node.Parent.ClassData;
                    IECClass parentClass = model.GetECClass(parentData);

                    IECRelationshipClass relation;
                    DenormQueryDirection direction;
                    // RelationSearch returns the relationship and direction linking the parent's
                    // class to this class, guided by the ParentRelationship name; the first
                    // argument is passed as null.
                    model.RelationSearch(null, parentClass, ecclass, node.ParentRelationship, out relation, out direction);

                    Relationship = relation;
                    QueryDirection = direction;

                    // ParentClasses holds at most one class, and only when the parent's class
                    // resolves.
                    if (parentClass != null)
                        ParentClasses.Add(parentClass);
                }

                InitializeChildren(model, node);
            }

            /// <summary>
            /// Builds one node from a group of tree nodes that InitializeChildren groups by shared
            /// parent and relationship name.
            /// </summary>
            internal DenormSettingsNode(Model model, List<DenormalizationTreeNode> nodes) : this()
            {
                // An empty list leaves only the defaults from the base constructor.
                if (nodes.Count <= 0)
                    return;
                
                DenormalizationTreeNode initNode = null;
                IECClass initECClass = null;
                RequiredInstance = false;

                foreach (DenormalizationTreeNode node in nodes)
                {
                    DenormalizationClass data = node.ClassData;
                    IECClass ecclass = model.GetECClass(node);
                    
                    // The first tree node for each class supplies that class's settings.
                    if (ecclass != null && !Properties.ContainsKey(ecclass))
                        Properties.Add(ecclass, node.ClassData);

                    // The first tree node in the list supplies the class and parent used for the
                    // relationship lookup below.
                    if (initNode == null)
                    {
                        initECClass = ecclass;
                        initNode = node;
                    }

                    // The combined node is required when any grouped tree node is required.
                    RequiredInstance |= node.Required;

                    if (node.isRecursive)
                    {
                        foreach (string relation in node.GetRecursiveRelations())
                        {
                            RecursiveRelations.Add(model.GetRelationshipClass(relation));
                        }
                        // The flag is taken from initNode's setting whenever a member is
                        // recursive.
                        RecursiveFilterDuplicates |= initNode.FilterRecursiveDuplicates;
                    }

                }
                // initNode is non-null here: the list has at least one item and the first
                // iteration assigns it.
                if (initNode.Parent == null)
                {
                    Relationship = null;
                    QueryDirection = DenormQueryDirection.Forward;
                }
                else
                {
                    DenormalizationClass parentData = initNode.Parent.ClassData;
                    IECClass parentClass = model.GetECClass(parentData);

                    IECRelationshipClass relation;
                    DenormQueryDirection direction;
                    model.RelationSearch(null, parentClass, initECClass, initNode.ParentRelationship, out relation, out direction);

                    Relationship = relation;
                    QueryDirection = direction;

                    if (parentClass != null)
                        ParentClasses.Add(parentClass);
                }

                InitializeChildren(model, nodes);
            }

            private void InitializeChildren(Model model, DenormalizationTreeNode node)
            {
                InitializeChildren(model, new List<DenormalizationTreeNode>() { node });
            }

            /// <summary>
            /// Sorts the children of each given tree node. Rollup descendants are folded into this
            /// node's target classes and properties. Ordinary children become separate child nodes.
            /// Relationship rollups are grouped into combined child nodes.
            /// </summary>
            private void InitializeChildren(Model model, IEnumerable<DenormalizationTreeNode> nodes)
            {
                List<DenormalizationTreeNode> properties = new List<DenormalizationTreeNode>();

                List<DenormalizationTreeNode> rollups = new List<DenormalizationTreeNode>();
                List<DenormalizationTreeNode> relationRollups = new List<DenormalizationTreeNode>();
                List<DenormalizationTreeNode> other = new List<DenormalizationTreeNode>();
                List<DenormalizationTreeNode> denormNodes = new List<DenormalizationTreeNode>();

                foreach (DenormalizationTreeNode node in nodes)
                {
                    // ExtractChildren receives properties as its first collection and rollups as
                    // its second. So every rollup descendant, at any depth, goes into properties,
                    // and only the required ones go into rollups. relationRollups and other
                    // collect non-rollup children, including those found under rollups.
                    ExtractChildren(node, properties, rollups, relationRollups, other);

                    // With no required rollups the tree node itself supplies the target class;
                    // otherwise the required rollups replace it. Example: rollup children A
                    // (required) and B (not) give TargetClasses from A only, while Properties gets
                    // both. Clearing keeps one node's rollups out of the next.
                    if (rollups.Count <= 0)
                    {
                        denormNodes.Add(node);
                    }
                    else
                    {
                        denormNodes.AddRange(rollups);
                        rollups.Clear();
                    }
                }

                foreach (DenormalizationTreeNode denormnode in denormNodes)
                {
                    IECClass ecclass = model.GetECClass(denormnode);

                    if (ecclass != null)
                        TargetClasses.Add(ecclass);
                }

                // Rollup settings are added only for classes not yet present, so entries already
                // stored for a class are kept.
                foreach (DenormalizationTreeNode property in properties)
                {
                    IECClass ecclass = model.GetECClass(property);
                    if (ecclass != null && !Properties.ContainsKey(ecclass))
                        Properties.Add(ecclass, property.ClassData);
                }

                // Each ordinary child becomes its own node, and a required child also marks this
                // node as required.
                foreach (DenormalizationTreeNode rest in other)
                {
                    DenormSettingsNode child = new DenormSettingsNode(model, rest);

                    if (child.RequiredInstance)
                        RequiredInstance = true;

                    AddChild(child);
                }

                if (relationRollups.Count > 0)
                {
                    Dictionary<DenormalizationTreeNode, Dictionary<string, List<DenormalizationTreeNode>>> mapping = new Dictionary<DenormalizationTreeNode, Dictionary<string, List<DenormalizationTreeNode>>>();

                    // Groups by parent tree node, then by relationship name. Example: three
                    // relationship rollups under one parent, two via "R1" and one via "R2", become
                    // two child nodes.
                    foreach (DenormalizationTreeNode relationNodes in relationRollups)
                    {
                        DenormalizationTreeNode parent = relationNodes.Parent;
                        string relationString = relationNodes.ParentRelationship;                                               

                        // Without a named relationship, the one resolved by the Model supplies the
                        // key, or an empty string when none is found, so all such unresolved nodes
                        // under one parent share a group.
                        if (relationString == null)
                        {
                            IECRelationshipClass relationship;
                            DenormQueryDirection direction;

                            model.GetRelationship(relationNodes, out relationship, out direction);

                            if (relationship != null)
                                relationString = relationship.Name;
                            else
                                relationString = "";

                        }

                        if (!mapping.ContainsKey(parent))
                            mapping.Add(parent, new Dictionary<string, List<DenormalizationTreeNode>>());

                        Dictionary<string, List<DenormalizationTreeNode>> list = mapping[parent];

                        if (!list.ContainsKey(relationString))
                            list.Add(relationString, new List<DenormalizationTreeNode>());

                        list[relationString].Add(relationNodes);
                    }

                    foreach (var outerPair in mapping)
                    {
                        foreach (var pair in outerPair.Value)
                        {
                            DenormSettingsNode child = new DenormSettingsNode(model, pair.Value);
                            AddChild(child);
                        }
                    }
                }
            }

            /// <summary>
            /// Walks the direct children of node and descends only into rollups. Relationship
            /// rollups and other children are collected without visiting their own children.
            /// </summary>
            static void ExtractChildren(DenormalizationTreeNode node, ICollection<DenormalizationTreeNode> rollups, ICollection<DenormalizationTreeNode> targetClasses,
                ICollection<DenormalizationTreeNode> relationRollups, ICollection<DenormalizationTreeNode> other)
            {
                foreach (DenormalizationTreeNode child in node.Children)
                {
                    if (child.IsRollup)
                    {
                        rollups.Add(child);

                        if (child.Required)
                            targetClasses.Add(child);
                        
                        ExtractChildren(child, rollups, targetClasses, relationRollups, other);
                        continue;
                    }
                    
                    if (child.IsRelationshipRollup)
                    {
                        relationRollups.Add(child);
                        continue;
                    }

                    other.Add(child);
                    
                }
            }

            /// <summary>
            /// True when RecursiveRelations holds any entry.
            /// </summary>
            internal Boolean IsRecursive()
            {
                return RecursiveRelations.Count > 0;
            }

            /// <summary>
            /// Sets the back-link that DenormSettings uses to compute parent indices.
            /// </summary>
            internal void AddChild(DenormSettingsNode node)
            {
                ChildNodes.Add(node);
                node.ParentNode = this;
            }

            /// <summary>
            /// Depth-first pre-order through nested iterators: a node comes before its descendants,
            /// and children follow ChildNodes order. Example: root with children A (which has A1)
            /// and B yields root, A, A1, B.
            /// </summary>
            internal IEnumerable<DenormSettingsNode> GetAllNodes()
            {
                yield return this;

                foreach (DenormSettingsNode node in ChildNodes)
                {
                    foreach (DenormSettingsNode item in node.GetAllNodes())
                        yield return item;
                }
            }

            /// <summary>
            /// Non-polymorphic: exact key only. Polymorphic: every stored class for which
            /// cls.Is(key) holds, in dictionary enumeration order.
            /// </summary>
            internal IEnumerable<DenormalizationClass> GetClasses(IECClass cls, Boolean polymorphic)
            {
                if (!polymorphic)
                {
                    if (Properties.ContainsKey(cls))
                        yield return Properties[cls];
                }
                else
                {
                    foreach(var item in Properties)
                    {
                        if (cls.Is(item.Key))
                            yield return Properties[item.Key];
                    }
                }
            }

            internal IEnumerable<DenormalizationClass> GetClasses()
            {
                foreach (var item in Properties)
                {
                    yield return Properties[item.Key];
                }
            }

        }

    }

}

using System.Collections;
using System.Collections.Generic;
using System;

namespace Bentley.Transformation.Denormalization
        {
        /// <summary>Defines the relationships between classes used by a denormalization </summary>
        /// <typeparam name="T"></typeparam>
    public class TreeNode<T> : IEnumerable<T>
        {
        /// <summary>
        /// The 'core' behavior -- a Generic Type valued container for the tree
        /// </summary>
        public T Value { get; set; }

        /// <summary>
        /// Identifier of this node
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// Father of this child 
        /// </summary>
        public TreeNode<T> Father { get; set; }

        /// <summary>
        /// children of Node
        /// </summary>
        public List<TreeNode<T>> Children { get; set; }

        /// <summary>Constructor</summary>
        /// <param name="initial">Initial value</param>
        /// <param name="instanceid">Identifier of the node</param>
        public TreeNode(T initial, string instanceid)
            {
            // A new node is always a root with no children, and Add sets Father.
            Value = initial;
            id = instanceid;
            Father = null;
            Children = new List<TreeNode<T>>();
            }

        /// <summary>Constructor with a default value</summary>
        /// <param name="instanceid">Identifier of the node</param>
        public TreeNode(string instanceid)
            : this(default(T), instanceid)
            {
            }

        /// <summary>Copy constructor</summary>
        /// <param name="node">Node to copy into this instance</param>
        public TreeNode(TreeNode<T> node)
            : this(node.Value, node.id)
            {
            }

        /// <summary>Find a leaf path's node from some other node</summary>
        /// <param name="instanceid">identifier to search for</param>
        /// <returns>TreeNode which has the identifier or null if it is not found</returns>
        public TreeNode<T> SearchLeaf(string instanceid)
            {
            // Only leaves are compared, so an inner node with a matching id is never returned.
            if (!IsLeaf())
                {
                foreach (var child in Children)
                    {
                    var result = child.SearchLeaf(instanceid);
                    if (result != null)
                        {
                        return result;
                        }
                    }
                }
            else if (id.Equals(instanceid))
                {
                return this;
                }

            return null;
            }

        /// <summary>Find TreeNode in the receiver and all its descendants</summary>
        /// <param name="instanceid">identifier to search for</param>
        /// <returns>TreeNode which has the identifier or null if it is not found</returns>
        public TreeNode<T> Search(string instanceid)
            {
            // Depth-first, in child order. Throws if id is null.
            if (id.Equals(instanceid))
                {
                return this;
                }

            foreach (var child in Children)
                {
                var result = child.Search(instanceid);
                if (result != null)
                    {
                    return result;
                    }
                }

            return null;
            }

        /// <summary>Find all TreeNode instances in the receiver and all its descendants </summary>
        /// <param name="instanceid">identifier to search for</param>
        /// <returns>List of paths that have the identifier (usually, inter-compatible schema)</returns>
        public List<TreeNode<T>> SearchAll(string instanceid)
            {
            // A matching node ends that branch, so descendants with the same id are not reported.
            if (id.Equals(instanceid))
                {
                // terminal path, ignore others upstream
                return new List<TreeNode<T>> { this };
                }

            List<TreeNode<T>> allPaths = new List<TreeNode<T>>();
            foreach (TreeNode<T> child in Children)
                {
                List<TreeNode<T>> thisPath = child.SearchAll(instanceid);
                allPaths.AddRange(thisPath);
                // continue for all paths
                }
            return allPaths;
            }

        /// <summary>Follow a path of identifiers down from the receiver</summary>
        /// <param name="path">identifiers of the nodes along the path</param>
        /// <returns>The node at the end of the path or null if the path does not exist</returns>
        public TreeNode<T> SearchBranch(IEnumerable<string> path)
            {
            // Path ids are matched below the receiver, whose own id is not checked. An empty path
            // returns the receiver.
            TreeNode<T> current = this;
            foreach (var step in path)
                {
                bool found = false;
                foreach (var child in current.Children)
                    {
                    if (child.id == step)
                        {
                        found = true;
                        current = child;
                        break;
                        }
                    }

                if (!found)
                    return null;
                }
            return current;
            }

        /// <summary>Follow a path of identifiers down from the receiver, creating the missing nodes</summary>
        /// <param name="ids">identifiers of the nodes along the path</param>
        /// <returns>The node at the end of the path</returns>
        public TreeNode<T> AddBranch(IEnumerable<string> ids)
            {
            // Like SearchBranch, but missing steps are created with default values. Calling it
            // twice with the same ids adds nothing new.
            TreeNode<T> current = this;
            foreach (var step in ids)
                {
                bool found = false;
                foreach (var child in current.Children)
                    {
                    if (child.id == step)
                        {
                        found = true;
                        current = child;
                        break;
                        }
                    }

                if (!found)
                    {
                    var node = new TreeNode<T>(step);
                    current.Add(node);
                    current = node;
                    }
                }
            return current;
            }

        /// <summary>Generates all full (leaf-to-root) paths</summary>
        /// <returns>An IEnumerable of the path TreeNode lists</returns>
        public IEnumerable<List<TreeNode<T>>> GetAllPaths()
            {
            // Each path runs from this node down to a leaf (root first). New lists are built per
            // call, so Insert does not affect other paths.
            if (0 == Children.Count)
                {
                yield return new List<TreeNode<T>> { this };
                }
            else
                {
                foreach (var child in Children)
                    {
                    foreach (var path in child.GetAllPaths())
                        {
                        path.Insert(0, this);
                        yield return path;
                        }
                    }
                }
            }

        /// <summary>Find all TreeNode instances of a node for some identifier in the receiver and all its descendants </summary>
        /// <param name="instanceid">identifier to search for</param>
        /// <param name="level"><b>out</b> list for the Levels of the found nodes </param>
        /// <returns>List of all the found instances</returns>
        public List<TreeNode<T>> SearchAll(string instanceid, out List<int> level)
            {
            List<TreeNode<T>> results = this.SearchAll(instanceid);
            level = new List<int>(results.Count);
            foreach (var node in results)
                {
                // Level is measured from the true root, not from the receiver.
                level.Add(node.GetDistanceFromRoot());
                }
            return results;
            }

        /// <summary>Add all TreeNode's at a given Level</summary>
        /// <param name="level">Level to insert at </param>
        /// <param name="initial">Value for the <b>private</b> instance</param>
        /// <param name="instanceid">Identifier for the new nodes</param>
        public void AddToAllAtLevel(int level, T initial, string instanceid)
            {
            // terminal path, set the value
            if (level <= 0)
                {
                this.Add(initial, instanceid);
                }
            else
                {
                foreach (TreeNode<T> child in Children)
                    {
                    child.AddToAllAtLevel(level - 1, initial, instanceid);
                    }
                }
            }

        /// <summary>Insert these nodes (as copies) at the leaf of this</summary>
        /// <param name="nodes">Nodes to insert</param>
        public void AddToAllAtBottom(IEnumerable<TreeNode<T>> nodes)
            {
            // terminal path, set the value
            if (this.IsLeaf() )
                {
                // Every leaf gets its own shallow copies, so no node has two fathers. Copies drop
                // the children of the inserted nodes.
                foreach (Denormalization.TreeNode<T> node in nodes)
                    {
                    this.Add(new TreeNode<T>(node));
                    }
                }
            else
                {
                foreach (TreeNode<T> child in Children)
                    {
                    child.AddToAllAtBottom(nodes);
                    }
                }
            }

        /// <summary>Get the number of Levels in the tree under this (including self)</summary>
        /// <returns>Count of Levels (1 == self)</returns>
        public int GetLevels()
            {
            // A leaf gives 1. A node with a two-level child gives 3.
            int levels = 0;
            foreach (TreeNode<T> child in Children)
                {
                levels = Math.Max(levels, child.GetLevels() );
                }
            return levels + 1;
            }

        /// <summary>Get the Level/distance that this is from the Root</summary>
        /// <returns>Number of Levels away to get the root</returns>
        public int GetDistanceFromRoot()
            {
            TreeNode<T> current = this;
            int level = 0;
            while (current.Father != null)
                {
                current = current.Father;
                level++;
                }
            return level;
            }

        /// <summary>Remove the supplied pattern from the denormalization chain (terminating, no repeats)  </summary>
        /// <param name="instanceid">identifier to delete</param>
        /// <returns>Parent in which the deletion occurred</returns>
        public TreeNode<T> Delete(string instanceid)
            {
            // The matching node returns itself. The caller that finds result.id equal to its
            // child's id removes that child.
            if (id.Equals(instanceid))
                {
                return this;
                }

            for (int i = 0; i < Children.Count; i++)
                {
                var child = Children[i];
                var result = child.Delete(instanceid);
                if (null != result)
                    {
                    if (result.id.Equals(child.id))
                        {
                        // Removes the matched child at index i from this node's children; result
                        // is the matched node itself.
                        Children.RemoveAt(i);
                        }
                    return result;
                    }
                }
            return null;
            }

        /// <summary>
        /// Is this a leaf (i.e. a non-expanded) node in this tree
        /// </summary>
        /// <returns>Is the receiver a Leaf</returns>
        public Boolean IsLeaf()
            {
            return this.Children.Count == 0;
            }

        /// <summary>
        ///  Add a child to the receiver
        /// </summary>
        /// <param name="child"><b>TreeNode</b> to add</param>
        public void Add(TreeNode<T> child)
            {
            this.Children.Add(child);
            child.Father = this;
            }

        /// <summary>
        /// Create a new child to this node and place it in children
        /// </summary>
        /// <param name="initial">Value of the new node</param>
        /// <param name="instanceid">Identifier of the new node</param>
        public void Add(T initial, string instanceid)
            {
            this.Add(new TreeNode<T>(initial, instanceid));
            }

        /// <summary>
        /// Get the father of this
        /// </summary>
        /// <returns>The father or null if its root</returns>
        public TreeNode<T> GetFather()
            {
            return this.Father;
            }

        /// <summary>
        /// Set the father of this
        /// </summary>
        /// <param name="newParent">The father or null if its root</param>
        public void SetFather(TreeNode<T> newParent)
            {
            this.Father = newParent;
            }

        /// <summary>
        /// Return the value associated with this tree node
        /// </summary>
        /// <returns>the value associated with this tree node</returns>
        public T GetValue()
            {
            return this.Value;
            }

        /// <summary>
        /// Return the children (if any) associated with this tree node
        /// </summary>
        /// <returns>a list containing the children (if any) associated with this tree node</returns>
        public List<TreeNode<T>> GetChildren()
            {
            return Children;
            }

        /// <summary>
        /// Return the distance between this node and the root.
        /// </summary>
        /// <returns>Return the distance between this node and the root.</returns>
        public int GetDistanceToRoot()
            {
            // Same count as GetDistanceFromRoot.
            TreeNode<T> temp = this.GetFather();
            int distanceCount = 0;
            while (null != temp)
                {
                temp = temp.GetFather();
                distanceCount++;
                }

            return distanceCount;
            }

        /// <summary>
        /// Determine if the given value is in the current node or any of its children
        /// </summary>
        /// <param name="value">Value to search for</param>
        /// <returns>Value is in this or it's children</returns>
        public bool Contains(T value)
            {
            // A null Value matches only a null value.
            if (null == Value ? null == value : Value.Equals(value))
                return true;

            foreach (var child in Children)
                {
                if (child.Contains(value))
                    return true;
                }

            return false;
            }

        /// <summary>
        /// Determine if the given value is in the current node or any of its parents
        /// </summary>
        /// <param name="value">Value to search for</param>
        /// <returns>Value is in this or it's parents</returns>
        public bool ContainsInParents(T value)
            {
            var current = this;

            do
                {
                // Walks from this node up to the root, same null rule as Contains.
                if (null == current.Value ? null == value : current.Value.Equals(value))
                    return true;

                current = current.Father;
                } while (null != current);

            return false;
            }

        #region IEnumerable<T> Members
        /// <summary>
        /// return the node iterator
        /// </summary>
        /// <returns>The enumerator for the nodes in this container</returns>
        public IEnumerator<T> GetEnumerator()
            {
            return this.GetIterator().GetEnumerator();
            }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Return the node content iterator
        /// </summary>
        /// <returns>The enumerator for the content in this container</returns>
        IEnumerator IEnumerable.GetEnumerator()
            {
            return this.GetIterator().GetEnumerator();
            }

        #endregion

        /// <summary>
        /// Iterator for the node set
        /// </summary>
        /// <returns>A enumerable object that contains the node objects</returns>
        private IEnumerable<T> GetIterator()
            {
            // Pre-order: this value first, then each child's subtree in order.
            yield return this.Value;

            foreach (TreeNode<T> child in Children)
                {
                foreach (T node in child.GetIterator())
                    {
                    yield return node;
                    }
                }
            }
        }
    }

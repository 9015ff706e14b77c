using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

using Bentley.Exceptions;
using Bentley.Logging;

namespace Bentley.ECObjects.Schema
{
    #region SchemaGraph

    /// <summary>
    /// A graph of ECSchems with nodes that provide additional information about the schemas.
    /// </summary>
    

    [System.Diagnostics.DebuggerDisplay("#Nodes={Count}")]
    public sealed class SchemaGraph : IList<SchemaGraphNode>, IDictionary<IECSchema, SchemaGraphNode>
    {
        /// <summary>
        /// Nodes are keyed by their primary schema, so each primary schema occurs at most once and
        /// adding a second node with the same key throws from the keyed collection.
        /// </summary>
        private SchemaKeyedCollection m_schemaContainers;
        private SchemaGraphOptions m_graphOptions;

        #region "Constructors"

        ///<summary>Initializes a new instance of the <see cref="SchemaGraph" /> class.</summary>
        public SchemaGraph()
        {
            m_schemaContainers = new SchemaKeyedCollection();
            // A graph always starts with default options; the Options setter ignores null, so
            // m_graphOptions is never null.
            m_graphOptions = SchemaGraphOptions.Default();
        }

        ///<summary>Creates a new instance of the <see cref="SchemaGraph" /> class, adding the specified schema containers.</summary>
        ///<param name="schemaContainers">A collection of schema containers to add to the graph.</param>
        public SchemaGraph(IEnumerable<SchemaGraphNode> schemaContainers)
            : this()
        {
            AddNodes(schemaContainers);
        }

        ///<summary>Creates a new instance of the <see cref="SchemaGraph" /> class, adding the specified schema containers.</summary>
        ///<param name="schemaContainers">A collection of schema containers to add to the graph.</param>
        public SchemaGraph(params SchemaGraphNode[] schemaContainers)
            : this()
        {
            AddNodes(schemaContainers);
        }

        /// <summary>
        /// A null sequence adds nothing, while a null node inside the sequence is passed straight
        /// to Add.
        /// </summary>
        private void AddNodes(IEnumerable<SchemaGraphNode> schemaContainers)
        {
            if (null != schemaContainers)
            {
                foreach (SchemaGraphNode schemaContainer in schemaContainers)
                    this.Add(schemaContainer);
            }
        }

        #endregion

        #region "Properties"

        ///<summary>Gets the collection of nodes contained in the graph, keyed by <see cref="PrimarySchema"></see>.</summary>
        internal SchemaKeyedCollection SchemaCollection
        {
            get
            {
                return m_schemaContainers;
            }
        }

        ///<summary>Gets an enumerable collection of all schemas including all primary/parent and supplemental/child/secondary schemas.</summary>
        public IEnumerable<IECSchema> AllSchemas
        {
            // Each node yields its primary schema first, then its supplemental schemas, so the
            // order follows node order in the graph.
            get
            {
                foreach(SchemaGraphNode node in SchemaCollection)
                {
                    yield return node.PrimarySchema;
                    if(node.HasSupplementalSchema)
                    {
                        foreach(IECSchema schema in node.SupplementalSchemas)
                        {
                            yield return schema;
                        }
                    }
                }
            }
        }
        ///<summary>Gets an enumerable collection of the primary/parent schemas only.</summary>
        public IEnumerable<IECSchema> PrimarySchemas
        {
            get
            {
                foreach(SchemaGraphNode node in SchemaCollection)
                {
                    yield return node.PrimarySchema;
                }
            }
        }

        ///<summary>Determines whether a schema is present in the graph.</summary>
        ///<param name="schema">The schema to search for.</param>
        public bool Contains(IECSchema schema)
        {
            return this.SchemaCollection.Contains(schema);
        }

        ///<summary>Gets the graph node for the specified schema.</summary>
        public SchemaGraphNode this[IECSchema schema]
        {
            get
            {
                return SchemaCollection[schema];
            }
        }

        ///<summary>Gets a collection node matching the full schema name.</summary>
        ///<param name="schemaFullName">The full schema name in SCHEMANAME.VERSIONMAJOR.VERSIONMINOR format.</param>
        public SchemaGraphNode this[string schemaFullName]
        {
            // This is a linear scan comparing against the exact full name string, so the cost
            // grows with the node count and a name with different case or version format returns
            // null.
            get
            {
                foreach (SchemaGraphNode node in this)
                {
                    if (schemaFullName == node.PrimarySchema.FullName)
                        return node;
                }

                return null;
            }
        }

        ///<summary>Attempts to retrieve a node from the graph based on the schema's string name.</summary>
        ///<param name="schemaFullName">The full schema name in SCHEMANAME.VERSIONMAJOR.VERSIONMINOR format.</param>
        ///<param name="value">The retrieved value.</param>
        ///<returns>Returns true if the value was retrieved and is valid.</returns>
        public bool TryGetValue(string schemaFullName, out SchemaGraphNode value)
        {
            // Unlike the schema indexer, a miss here yields null instead of throwing, so a false
            // return is the only failure signal.
            value = this[schemaFullName];
            return null != value;
        }
        
        ///<summary>Attempts to retrieve a node from the graph based on the schema name.</summary>
        ///<param name="schemaName">The schema name.</param>
        ///<param name="value">The retrieved value.</param>
        ///<returns>Returns true if the value was retrieved and is valid.</returns>
        public bool TryGetValueByName(string schemaName, out SchemaGraphNode value)
        {
            value = null;
            // When several versions of a schema share one name, the first node in graph order is
            // returned and later versions are never reached.
            foreach (SchemaGraphNode node in this)
            {
                if (schemaName == node.PrimarySchema.Name)
                {
                    value = node;
                    break;
                }
            }

            return null != value;
        }


        /// <summary>
        /// Gets an enumerable collection of the SchemaGraphNodes in the graph.
        /// </summary>
        public ICollection<SchemaGraphNode> Nodes
        {
            get
            {
                // The graph itself is returned, so changes made through this collection change the
                // graph directly.
                return this;
            }
        }
        /// <summary>
        /// Get or set the global graph options.  This establishes the default options used during population of the graph.
        /// </summary>
        /// <remarks>
        /// Setting the options to null leaves the current options unchanged.</remarks>
        public SchemaGraphOptions Options
        {
            get
            {
                return m_graphOptions;
            }
            set
            {
                if(null != value)
                {
                    m_graphOptions = value;
                }
            }
        }

        int IList<SchemaGraphNode>.IndexOf(SchemaGraphNode item)
        {
            return SchemaCollection.IndexOf(item);
        }

        /// <summary>
        /// Inserting at an index still goes through the keyed collection, so a duplicate primary
        /// schema throws here just as it does in Add.
        /// </summary>
        void IList<SchemaGraphNode>.Insert(int index, SchemaGraphNode item)
        {
            SchemaCollection.Insert(index, item);
        }

        void IList<SchemaGraphNode>.RemoveAt(int index)
        {
            SchemaCollection.RemoveAt(index);
        }

        SchemaGraphNode IList<SchemaGraphNode>.this[int index]
        {
            get
            {
                return this.SchemaCollection[index];
            }
            set
            {
                // Replacing by index also re-keys the slot by the new node's primary schema, and
                // that key must not already be used by another node.
                this.SchemaCollection[index] = value;
            }
        }

        /// <summary>
        /// Adds a node to the graph.
        /// </summary>
        public void Add(SchemaGraphNode item)
        {
            // The node is keyed by its PrimarySchema at the moment of adding, so changing a node's
            // primary schema afterwards leaves the stored key stale.
            this.m_schemaContainers.Add(item);
        }

        /// <summary>
        /// Removes all nodes from the graph.
        /// </summary>
        public void Clear()
        {
            SchemaCollection.Clear();
        }

        /// <summary>
        /// Determines whether the graph contains the specified node.
        /// </summary>
        public bool Contains(SchemaGraphNode item)
        {
            return SchemaCollection.Contains(item);
        }

        /// <summary>
        /// Copies the nodes of the graph to an array.
        /// </summary>
        public void CopyTo(SchemaGraphNode[] array, int arrayIndex)
        {
            SchemaCollection.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Gets the number of nodes in the graph.
        /// </summary>
        public int Count
        {
            get
            {
                return SchemaCollection.Count;
            }
        }

        /// <summary>
        /// Gets whether the graph is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Removes the specified node from the graph.
        /// </summary>
        public bool Remove(SchemaGraphNode item)
        {
            return SchemaCollection.Remove(item);
        }

        /// <summary>
        /// Gets an enumerator for the schema container nodes.
        /// </summary>
        public IEnumerator<SchemaGraphNode> GetEnumerator()
        {
            return SchemaCollection.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return SchemaCollection.GetEnumerator();
        }

        /// <summary>
        /// Removes the graph node containing the specified key's (schema) value from the graph.
        /// </summary>
        /// <param name="key">The schema of the node to remove.</param>
        public bool Remove(IECSchema key)
        {
            return SchemaCollection.Remove(key);
        }

        /// <summary>Attempts to retrieve the <see cref="SchemaGraphNode"/> based on the specified key.</summary>
        /// <param name="key">The <see cref="IECSchema"/> key of the item.</param>
        /// <param name="value">When this method returns contains the <see cref="SchemaGraphNode"/> associated with the specified schema, if the node was found.</param>
        /// <returns>Returns true if the node was located, otherwise false.</returns>
        public bool TryGetValue(IECSchema key, out SchemaGraphNode value)
        {
            // Checking Contains first means a missing key returns false instead of letting the
            // keyed indexer throw.
            if (this.Contains(key))
            {
                value = this[key];
                return true;
            }
            value = null;
            return false;
        }

        SchemaGraphNode IDictionary<IECSchema, SchemaGraphNode>.this[IECSchema schema]
        {
            get
            {
                return this.SchemaCollection[schema];
            }
            // Setting removes any existing node for the key and then adds the value under the
            // value's own primary schema, so the result can end up stored under a different key
            // than the one in the indexer.
            set
            {
                SchemaCollection.Remove(schema);
                SchemaCollection.Add(value);
            }
        }

        bool IDictionary<IECSchema, SchemaGraphNode>.ContainsKey(IECSchema key)
        {
            return this.Contains(key);
        }

        void IDictionary<IECSchema, SchemaGraphNode>.Add(IECSchema key, SchemaGraphNode value)
        {
            if (value == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("value"));
            }

            // Keys are compared by reference, not by schema name or version, because the
            // dictionary key has to be exactly the object the node is keyed by.
            if (!object.ReferenceEquals(key, value.PrimarySchema))
            {
                throw ThrowingPolicy.Apply(
                    new ProgrammerException("The key and the value.PrimarySchema are not the same memory reference."));
            }

            this.Add(value);
        }

        /// <summary>
        /// Each read builds a new snapshot, so later changes to the graph do not show up in a
        /// collection already returned.
        /// </summary>
        ICollection<IECSchema> IDictionary<IECSchema, SchemaGraphNode>.Keys
        {
            get
            {
                ICollection<IECSchema> keyCollection = new Collection<IECSchema>();

                foreach (SchemaGraphNode node in this)
                    keyCollection.Add(node.PrimarySchema);

                return keyCollection;
            }
        }

        ICollection<SchemaGraphNode> IDictionary<IECSchema, SchemaGraphNode>.Values
        {
            get
            {
                return this;
            }
        }

        void ICollection<KeyValuePair<IECSchema, SchemaGraphNode>>.Add(KeyValuePair<IECSchema, SchemaGraphNode> item)
        {
            if (!object.ReferenceEquals(item.Key, item.Value.PrimarySchema))
            {
                throw ThrowingPolicy.Apply(
                        new ProgrammerException("The key and the value.PrimarySchema are not the same memory reference."));
            }

            this.Add(item.Value);
        }

        void ICollection<KeyValuePair<IECSchema, SchemaGraphNode>>.Clear()
        {
            this.Clear();
        }

        bool ICollection<KeyValuePair<IECSchema, SchemaGraphNode>>.Contains(KeyValuePair<IECSchema, SchemaGraphNode> item)
        {
            // The pair has to be consistent before the lookup; only the key is then checked, so
            // any node with that primary schema counts as a match.
            if (!object.ReferenceEquals(item.Key, item.Value.PrimarySchema))
            {
                throw ThrowingPolicy.Apply(
                        new ProgrammerException("The key and the value.PrimarySchema are not the same memory reference."));
            }

            return this.Contains(item.Key);
        }

        void ICollection<KeyValuePair<IECSchema, SchemaGraphNode>>.CopyTo(KeyValuePair<IECSchema, SchemaGraphNode>[] array, int arrayIndex)
        {
            throw ThrowingPolicy.Apply(new ProgrammerException("The method or operation is not implemented."));
        }

        int ICollection<KeyValuePair<IECSchema, SchemaGraphNode>>.Count
        {
            get
            {
                return this.Count;
            }
        }

        bool ICollection<KeyValuePair<IECSchema, SchemaGraphNode>>.IsReadOnly
        {
            get
            {
                return this.IsReadOnly;
            }
        }

        bool ICollection<KeyValuePair<IECSchema, SchemaGraphNode>>.Remove(KeyValuePair<IECSchema, SchemaGraphNode> item)
        {
            if (!object.ReferenceEquals(item.Key, item.Value.PrimarySchema))
            {
                throw ThrowingPolicy.Apply(
                    new ProgrammerException("The key and the value.PrimarySchema are not the same memory reference."));
            }

            // Removal is by key, so it removes whatever node is stored for that schema, not
            // necessarily the node object given in the pair.
            return this.Remove(item.Value.PrimarySchema);

        }

        IEnumerator<KeyValuePair<IECSchema, SchemaGraphNode>> IEnumerable<KeyValuePair<IECSchema, SchemaGraphNode>>.GetEnumerator()
        {
            foreach (SchemaGraphNode node in this)
            {
                yield return new KeyValuePair<IECSchema, SchemaGraphNode>(node.PrimarySchema, node);
            }
        }  

        #endregion
    }


    internal class SchemaKeyedCollection : KeyedCollection<IECSchema, SchemaGraphNode>
    {
        protected override IECSchema GetKeyForItem(SchemaGraphNode item)
        {
            return item.PrimarySchema;
        }

        public SchemaKeyedCollection()
            : base()
        {
        }
    }
    #endregion
}

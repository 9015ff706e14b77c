using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using System.Collections.ObjectModel;
using Bentley.ECObjects.XML;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;
using Bentley.Collections;

namespace Bentley.ECObjects.Transformation
{
    /// <summary>
    /// A dictionary of schemas keyed by their <see cref="IECSchema"/>
    /// </summary>
    /// <remarks>
    /// Schemas can be searched
    /// </remarks>
    [DebuggerDisplay("#Nodes={Count}")]
    public sealed class SchemaGraphNodeDictionary : IList<SchemaGraphNode>, IDictionary<IECSchema, SchemaGraphNode>
    {
        #region Constructor
        /// <summary>
        /// Keyed by each node's PrimarySchema, so two nodes with the same primary schema cannot
        /// both be held; adding a duplicate key throws from the KeyedCollection.
        /// </summary>
        private SchemaKeyedCollection m_schemaContainers;
        /// <summary>
        /// Initializes a new instance of the <see cref="SchemaGraphNodeDictionary"/> class.
        /// </summary>
        public SchemaGraphNodeDictionary()
        {
            m_schemaContainers = new SchemaKeyedCollection();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SchemaGraphNodeDictionary"/> class.
        /// </summary>
        /// <param name="schemaContainers">The schema containers to be stored in the dictionary.</param>
        public SchemaGraphNodeDictionary(IEnumerable<SchemaGraphNode> schemaContainers)
            : this()
        {
            // A null sequence is accepted and leaves the dictionary empty; any null or duplicate
            // node inside it fails in Add.
            AddNodes(schemaContainers);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SchemaGraphNodeDictionary"/> class.
        /// </summary>
        /// <param name="schemaContainers">The schema containers to be stored in the dictionary.</param>
        public SchemaGraphNodeDictionary(params SchemaGraphNode[] schemaContainers)
            : this()
        {
            AddNodes(schemaContainers);
        }

        /// <summary>
        /// Shared by both list constructors. Nodes are added one at a time in enumeration order, so
        /// a failure part way leaves the earlier nodes in place.
        /// </summary>
        private void AddNodes(IEnumerable<SchemaGraphNode> schemaContainers)
        {
            if (null != schemaContainers)
            {
                foreach (SchemaGraphNode item in schemaContainers)
                {
                    Add(item);
                }
            }
        }
        #endregion

        internal SchemaKeyedCollection SchemaCollection
        {
            get { return m_schemaContainers; }
        }

        ///<summary>
        /// Returns whether the dictionary contains the specified schema
        ///</summary>
        /// <param name="schema">the schema to search for in the dictionary</param>
        public bool Contains(IECSchema schema)
        {
            return SchemaCollection.Contains(schema);
        }

        /// <summary>
        /// Returns the schema container for the provided schema
        /// </summary>
        /// <param name="schema"></param>
        /// <returns></returns>
        public SchemaGraphNode this[IECSchema schema]
        {
            // Lookup uses the KeyedCollection's key comparison on the schema and throws
            // KeyNotFoundException when absent, unlike the string indexer which returns null.
            get { return SchemaCollection[schema]; }
        }

        /// <summary>
        /// Returns the <see cref="SchemaGraphNode"/> for the schema with the specified <see cref="C:FullName"/>
        /// </summary>
        public SchemaGraphNode this[string schemaFullName]
        {
            // Linear scan over all nodes comparing full names by ordinal string equality. The
            // first match in insertion order wins and null is returned when nothing matches.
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

        /// <summary>
        /// Returns whether the node was retrieved by its schemaFullName
        /// </summary>
        /// <param name="schemaFullName"></param>
        /// <param name="value"></param>
        public bool TryGetValue(string schemaFullName, out SchemaGraphNode value)
        {
            // Null means not found, so a lookup by full name cannot tell a missing node from a
            // stored null entry.
            value = this[schemaFullName];
            return (null != value);
        }

        /// <summary>
        /// Returns whether the node was retrieved by its name
        /// </summary>
        /// <param name="schemaName"></param>
        /// <param name="value"></param>
        public bool TryGetValueByName(string schemaName, out SchemaGraphNode value)
        {
            value = null;
            // Matches on the short name only, so when several nodes share a name but differ in
            // full name, the first in insertion order is returned.
            foreach (SchemaGraphNode schema in this)
            {
                if (schemaName == schema.PrimarySchema.Name)
                {
                    value = schema;
                    break;
                }
            }
            
            return (null != value);
        }

        #region ICollection<SchemaGraphNode> Members

        /// <summary>
        /// Returns the collection of schema graph nodes
        /// </summary>
        public ICollection<SchemaGraphNode> Nodes
        {
            // Returns this same object, so changes through Nodes change the dictionary directly.
            get { return this; }
        }

        int IList<SchemaGraphNode>.IndexOf(SchemaGraphNode item)
        {
            return SchemaCollection.IndexOf(item);
        }

        void IList<SchemaGraphNode>.Insert(int index, SchemaGraphNode item)
        {
            // Inserting at an index still enforces the unique-key rule of the keyed collection.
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
                return SchemaCollection[index];
            }
            set
            {
                // Replacing by index also rekeys the slot to the new node's primary schema and
                // throws if that schema is already held at another index.
                SchemaCollection[index] = value;
            }
        }

        /// <summary>
        /// Adds the schema to the dictionary
        /// </summary>
        /// <param name="item">the schemacontainer to add</param>
        public void Add(SchemaGraphNode item)
        {
            // The key is taken from item.PrimarySchema; a node whose primary schema is null or
            // already present fails here.
            m_schemaContainers.Add(item);
        }

        /// <summary>
        /// Clears the dictionary of all schemaContainers
        /// </summary>
        public void Clear()
        {
            SchemaCollection.Clear();
        }

        /// <summary>
        /// Returns whether an item is contained in the dictionary
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool Contains(SchemaGraphNode item)
        {
            return SchemaCollection.Contains(item);
        }

        ///<summary>
        /// Copies the collection of nodes to array with the given start index.
        ///</summary>
        /// <param name="array"></param>
        /// <param name="arrayIndex"></param>
        public void CopyTo(SchemaGraphNode[] array, int arrayIndex)
        {
            SchemaCollection.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Returns the number of nodes in the dictionary
        /// </summary>
        public int Count
        {
            get { return SchemaCollection.Count; }
        }

        /// <summary>
        /// Returns whether the collection is read-only
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Removes the given schema graph node from the collection
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool Remove(SchemaGraphNode item)
        {
            return SchemaCollection.Remove(item);
        }

        /// <summary>
        /// Returns an enumerator that iterates through the schema graph nodes.
        /// </summary>
        /// <returns></returns>
        public IEnumerator<SchemaGraphNode> GetEnumerator()
        {
            return SchemaCollection.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns></returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return SchemaCollection.GetEnumerator();
        }

        #endregion

        #region IDictionary<IECSchema, SchemaGraphNode>
        /// <summary>
        /// Removes the node for the given schema
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool Remove(IECSchema key)
        {
            // Removes by schema key; returns false when no node has that primary schema.
            return SchemaCollection.Remove(key);
        }

        /// <summary>
        /// Tries to return the schema
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool TryGetValue(IECSchema key, out SchemaGraphNode value)
        {
            // Two lookups are made here. The check comes first because the schema indexer throws
            // for a missing key.
            if (this.Contains(key))
            {
                value = this[key];
                return true;
            }

            value = null;
            return false;
        }

        /// <summary>
        /// Returns the schema container for the given schema, and set the schemaContainer for the given schema
        /// </summary>
        /// <param name="schema"></param>
        /// <returns></returns>
        SchemaGraphNode IDictionary<IECSchema, SchemaGraphNode>.this[IECSchema schema]
        {
            get 
            {
                return SchemaCollection[schema];
            }
            set
            {
                // The setter removes first so it can replace an existing entry. The node is keyed
                // by value.PrimarySchema, not by the schema argument, so a value with a different
                // primary schema is stored under that other key.
                SchemaCollection.Remove(schema);
                SchemaCollection.Add(value);
            }
        }

        /// <summary>
        /// Determines whether the dictionary contains the specified key.
        /// </summary>
        /// <param name="key"></param>
        bool IDictionary<IECSchema, SchemaGraphNode>.ContainsKey(IECSchema key)
        {
            return Contains(key);
        }
                
        /// <summary>
        /// Adds the specified node, which must have the key as its primary schema
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        void IDictionary<IECSchema, SchemaGraphNode>.Add(IECSchema key, SchemaGraphNode value)
        {
            // The node itself is the stored item and its PrimarySchema is the real key, so the key
            // argument must be that very object.
            if (null == value)
                throw ThrowingPolicy.Apply(new ArgumentNullException("value"));

            //Not sure if the schemaContainer should always be the same object as the schema... For now the keys need to be the same.
            if (!Object.ReferenceEquals(key, value.PrimarySchema))
                throw ThrowingPolicy.Apply(new ProgrammerException("The key and the value.PrimarySchema are not the same memory reference."));

            // Throws if a node for this schema is already present, as IDictionary.Add requires.
            Add(value);
        }

        /// <summary>
        /// Returns the primary schemas of all nodes
        /// </summary>
        System.Collections.Generic.ICollection<IECSchema> System.Collections.Generic.IDictionary<IECSchema,SchemaGraphNode>.Keys
        {
            get 
            {
                // Builds a fresh snapshot list on each call, so later changes to the dictionary
                // are not reflected in it.
                Collection<IECSchema> schemaCollection = new Collection<IECSchema>();
                foreach(SchemaGraphNode node in this)
                    schemaCollection.Add(node.PrimarySchema);
                return schemaCollection;
            }
        }

        ICollection<SchemaGraphNode> System.Collections.Generic.IDictionary<IECSchema, SchemaGraphNode>.Values
        {
            get 
            {
                // Values is the live dictionary itself, not a copy.
                return this;
            }
        }
        #endregion

        #region ICollection<KeyValuePair<IECSchema, SchemaGraphNode> Members
        /// <summary>
        /// The pair's key must be the same object as the node's primary schema, because only the
        /// node is stored.
        /// </summary>
        void ICollection<KeyValuePair<IECSchema, SchemaGraphNode>>.Add(KeyValuePair<IECSchema, SchemaGraphNode> item)
        {
            //Not sure if the schemaContainer should always be the same object as the schema... For now the keys need to be the same.
            if (!Object.ReferenceEquals(item.Key, item.Value.PrimarySchema))
                throw ThrowingPolicy.Apply(new ProgrammerException("The key and the value.PrimarySchema are not the same memory reference."));

            Add(item.Value);
        }

        void ICollection<KeyValuePair<IECSchema, SchemaGraphNode>>.Clear()
        {
            Clear();
        }

        bool ICollection<KeyValuePair<IECSchema, SchemaGraphNode>>.Contains(KeyValuePair<IECSchema, SchemaGraphNode> item)
        {
            //Not sure if the schemaContainer should always be the same object as the schema... For now the keys need to be the same.
            if (!Object.ReferenceEquals(item.Key, item.Value.PrimarySchema))
                throw ThrowingPolicy.Apply(new ProgrammerException("The key and the value.PrimarySchema are not the same memory reference."));

            // Only the key is checked for membership. Since key and value are tied by reference
            // above, this matches the pair.
            return Contains(item.Key);
        }

        void ICollection<KeyValuePair<IECSchema, SchemaGraphNode>>.CopyTo(KeyValuePair<IECSchema, SchemaGraphNode>[] array, int arrayIndex)
        {
            // Copying key/value pairs into an array is not supported and always throws.
            throw ThrowingPolicy.Apply(new ProgrammerException("The method or operation is not implemented."));
        }

        int ICollection<KeyValuePair<IECSchema, SchemaGraphNode>>.Count
        {
            get { return Count; }
        }

        bool ICollection<KeyValuePair<IECSchema, SchemaGraphNode>>.IsReadOnly
        {
            get { return IsReadOnly; }
        }

        bool ICollection<KeyValuePair<IECSchema, SchemaGraphNode>>.Remove(KeyValuePair<IECSchema, SchemaGraphNode> item)
        {
            //Not sure if the schemaContainer should always be the same object as the schema... For now the keys need to be the same.
            if (!Object.ReferenceEquals(item.Key, item.Value.PrimarySchema))
                throw ThrowingPolicy.Apply(new ProgrammerException("The key and the value.PrimarySchema are not the same memory reference."));

            // Removes by key after confirming that the pair's key and value agree.
            return Remove(item.Value.PrimarySchema);
        }
        #endregion

        #region IEnumerable<KeyValuePair<IECSchema,SchemaGraphNode>> Members
        IEnumerator<KeyValuePair<IECSchema, SchemaGraphNode>> IEnumerable<KeyValuePair<IECSchema, SchemaGraphNode>>.GetEnumerator()
        {
            foreach (SchemaGraphNode node in this)
            {
                // Pairs are built on the fly from each node's primary schema, in collection order.
                KeyValuePair<IECSchema, SchemaGraphNode> item = new KeyValuePair<IECSchema, SchemaGraphNode>(node.PrimarySchema, node);
                yield return item;
            }
        }
        #endregion
    }

    internal class SchemaKeyedCollection : KeyedCollection<IECSchema, SchemaGraphNode>
    {
        /// <summary>
        /// Primary schema is the key; it must be set before the node is added and must not change
        /// while the node is stored.
        /// </summary>
        protected override IECSchema GetKeyForItem(SchemaGraphNode item)
        {
            return item.PrimarySchema;
        }
    }
}

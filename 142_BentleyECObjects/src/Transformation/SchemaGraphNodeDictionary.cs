using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Transformation
{
    /// <summary>
    /// A dictionary of graph nodes, also encompassing the IList interface.
    /// </summary>


    [System.Diagnostics.DebuggerDisplay("#Nodes={Count}")]
    public sealed class SchemaGraphNodeDictionary : IList<SchemaGraphNode>, IDictionary<IECSchema, SchemaGraphNode>
    {
        /// <summary>
        /// Constructs an empty <see cref="SchemaGraphNodeDictionary"/> dictionary.
        /// </summary>
        public SchemaGraphNodeDictionary()
        { 
            // Storage is keyed by the primary schema; lookups by name scan linearly.
            m_schemaContainers = new SchemaKeyedCollection();
        }

        /// <summary>
        /// Constructs a <see cref="SchemaGraphNodeDictionary"/> dictionary from the given collection of <see cref="SchemaGraphNode"/>s.
        /// </summary>
        /// <param name="schemaContainers">The nodes from which to construct the dictionary.</param>
        public SchemaGraphNodeDictionary(IEnumerable<SchemaGraphNode> schemaContainers)
            : this()
        {
            // A null sequence gives an empty dictionary instead of an error.
            AddNodes(schemaContainers);
        }
        
        /// <summary>
        /// Constructs a <see cref="SchemaGraphNodeDictionary"/> dictionary from the given array of <see cref="SchemaGraphNode"/>s.
        /// </summary>
        /// <param name="schemaContainers">The nodes from which to construct the dictionary.</param>
        public SchemaGraphNodeDictionary(params SchemaGraphNode[] schemaContainers)
            : this()
        {
            AddNodes(schemaContainers);
        }

        private void AddNodes(IEnumerable<SchemaGraphNode> schemaContainers)
        {
            if (null != schemaContainers)
            {
                foreach (SchemaGraphNode schemaContainer in schemaContainers)
                {
                    Add(schemaContainer);
                }
            }
        }

        /// <summary>
        /// Every member delegates to this collection, so its keying on PrimarySchema rules both the
        /// list and the dictionary views.
        /// </summary>
        internal SchemaKeyedCollection SchemaCollection { get { return m_schemaContainers; } }

        #region IDictionary Interface

        /// <summary>
        /// Whether or not this <see cref="SchemaGraphNodeDictionary"/> contains the given schema.
        /// </summary>
        public bool Contains (IECSchema schema)
        {
            // Lookup goes by the KeyedCollection key, the node's PrimarySchema, using the key
            // comparer of IECSchema.
            return SchemaCollection.Contains(schema);
        }

        /// <summary>
        /// Gets the <see cref="SchemaGraphNode"/> with the given schema.
        /// </summary>
        /// <param name="schema">The primary schema of the node to be retrieved.</param>
        /// <returns></returns>
        public SchemaGraphNode this[Bentley.ECObjects.Schema.IECSchema schema]
        {
            // This throws when the schema is absent; TryGetValue avoids that.
            get { return SchemaCollection[schema]; }
        }

        /// <summary>
        /// Gets the <see cref="SchemaGraphNode"/> with the given schema full name.
        /// </summary>
        /// <param name="schemaFullName">The <see cref="IECSchema.FullName"/> that corresponds to the <see cref="IECNamed"/> to be retrieved.</param>
        /// <returns></returns>
        public SchemaGraphNode this[string schemaFullName]
        {
            get
            {
                // A linear scan that compares FullName by ordinal string equality and returns the
                // first match or null.
                foreach (SchemaGraphNode node in this)
                {
                    if (schemaFullName == node.PrimarySchema.FullName)
                        return node;
                }

                return null;
            }
        }

        /// <summary>
        /// Attempts to get a value from the collection that has the specified full name.
        /// </summary>
        /// <param name="schemaFullName">The name of the value to find.</param>
        /// <param name="value">The value that matches the specified name if found.</param>
        /// <returns>Returns true if the named value was found in the collection.</returns>
        public bool TryGetValue(string schemaFullName, out SchemaGraphNode value)
        {
            value = this[schemaFullName];
            return null != value;
        }

        /// <summary>
        /// Attempts to get a value from the collection that has the name.
        /// </summary>
        /// <param name="schemaName">The name of the value to find.</param>
        /// <param name="value">The value that matches the specified name if found.</param>
        /// <returns>Returns true if the named value was found in the collection.</returns>
        public bool TryGetValueByName(string schemaName, out SchemaGraphNode value)
        {
            value = null;
            // Several nodes can share a Name across versions; only the first one in list order is
            // returned.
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
        /// The collection of <see cref="SchemaGraphNode"/>s that make up this <see cref="SchemaGraphNodeDictionary"/>.
        /// </summary>
        public ICollection<SchemaGraphNode> Nodes { get { return this; } }
        #endregion

        #region IList<SchemaGraphNode> Members

        int IList<SchemaGraphNode>.IndexOf(SchemaGraphNode item)
        {
            return SchemaCollection.IndexOf(item);
        }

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
                return SchemaCollection[index];
            }
            set
            {
                // The KeyedCollection re-keys the slot from the new node's PrimarySchema.
                SchemaCollection[index] = value;
            }
        }

        #endregion

        #region ICollection<SchemaGraphNode> Members

        /// <summary>
        /// Adds the given node to the dictionary.
        /// </summary>
        /// <param name="item"></param>
        public void Add(SchemaGraphNode item)
        {
            m_schemaContainers.Add(item);
        }

        /// <summary>
        /// Clears all the nodes from the dictionary.
        /// </summary>
        public void Clear()
        {
            SchemaCollection.Clear();
        }

        /// <summary>
        /// Gets whether or not the given node is contained within this dictionary.
        /// </summary>
        /// <param name="item"></param>
        public bool Contains(SchemaGraphNode item)
        {
            return SchemaCollection.Contains(item);
        }

        /// <summary>
        /// Copies the nodes within the current dictionary to the supplied array.
        /// </summary>
        /// <param name="array">The array into which the nodes should be placed.</param>
        /// <param name="arrayIndex">The index at which the nodes should be placed in the supplied array.</param>
        public void CopyTo(SchemaGraphNode[] array, int arrayIndex)
        {
            SchemaCollection.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// The current number of nodes in this dictionary.
        /// </summary>
        public int Count
        {
            get { return SchemaCollection.Count; }
        }

        /// <summary>
        /// Whether or not the current collection is considered read-only.  Always returns false.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Removes the supplied node from the collection.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool Remove(SchemaGraphNode item)
        {
            return SchemaCollection.Remove(item);
        }

        #endregion

        #region IEnumerable<SchemaGraphNode> Members

        /// <summary>
        /// Gets an enumerator to enumerate over the nodes.
        /// </summary>
        /// <returns></returns>
        public IEnumerator<SchemaGraphNode> GetEnumerator()
        {
            return SchemaCollection.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return SchemaCollection.GetEnumerator();
        }

        #endregion

        #region IDictionary<IECSchema, SchemaGraphNode> Members

        /// <summary>
        /// Removes the <see cref="SchemaGraphNode"/> with the given schema from this dictionary.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool Remove(IECSchema key)
        {
            return SchemaCollection.Remove(key);
        }

        /// <summary>
        /// Attempts to get a <see cref="SchemaGraphNode"/> from the <see cref="SchemaGraphNodeDictionary"/> with the given <see cref="IECSchema"/>.
        /// </summary>
        /// <param name="key">The schema whose node is to be found.</param>
        /// <param name="value">The node that matches the given schema.</param>
        /// <returns></returns>
        public bool TryGetValue(IECSchema key, out SchemaGraphNode value)
        {
            if (Contains(key))
            {
                value = this[key];
                return true;
            }
            else
            {
                value = null;
                return false;
            }
        }

        SchemaGraphNode IDictionary<IECSchema, SchemaGraphNode>.this[IECSchema schema]
        {
            get
            {
                return SchemaCollection[schema];
                
            }
            set
            {
                // This setter ignores the given key for insertion: it removes that key, then adds
                // the value under its own PrimarySchema.
                SchemaCollection.Remove(schema);
                SchemaCollection.Add(value);
            }
        }

        bool IDictionary<IECSchema, SchemaGraphNode>.ContainsKey(IECSchema key)
        {
            return Contains(key);
        }

        void IDictionary<IECSchema, SchemaGraphNode>.Add(IECSchema key, SchemaGraphNode value)
        {
            if (null == value)
                { throw ThrowingPolicy.Apply(new ArgumentNullException("value")); }
            // The key must be the very same instance as value.PrimarySchema, because storage is
            // keyed by that schema.
            if (!object.ReferenceEquals(key, value.PrimarySchema))
                { throw ThrowingPolicy.Apply(new ProgrammerException("The key and the value.PrimarySchema are not the same memory reference.")); }

            Add(value);
        }

        ICollection<IECSchema> IDictionary<IECSchema, SchemaGraphNode>.Keys
        {
            get
            {
                // Keys is a fresh snapshot, so changing it does not alter the dictionary.
                Collection<IECSchema> returnValue = new Collection<IECSchema>();
                
                foreach (SchemaGraphNode node in this)
                    { returnValue.Add(node.PrimarySchema); }
                return returnValue;
            }
        }

        ICollection<SchemaGraphNode> IDictionary<IECSchema, SchemaGraphNode>.Values
        {
            get { return this; }
        }

        #endregion

        #region ICollection<KeyValuePair<IECSchema,SchemaGraphNode>> Members

        void ICollection<KeyValuePair<IECSchema, SchemaGraphNode>>.Add(KeyValuePair<IECSchema, SchemaGraphNode> item)
        {
            // Pairs must key by the same instance as the node's PrimarySchema.
            if (!object.ReferenceEquals(item.Key, item.Value.PrimarySchema))
                { throw ThrowingPolicy.Apply(new ProgrammerException("The key and the value.PrimarySchema are not the same memory reference.")); }

            Add(item.Value);
        }

        void ICollection<KeyValuePair<IECSchema, SchemaGraphNode>>.Clear()
        {
            Clear();
        }

        bool ICollection<KeyValuePair<IECSchema, SchemaGraphNode>>.Contains(KeyValuePair<IECSchema, SchemaGraphNode> item)
        {
            if (!object.ReferenceEquals(item.Key, item.Value.PrimarySchema))
                { throw ThrowingPolicy.Apply(new ProgrammerException("The key and the value.PrimarySchema are not the same memory reference.")); }

            return Contains(item.Key);
        }

        void ICollection<KeyValuePair<IECSchema, SchemaGraphNode>>.CopyTo(KeyValuePair<IECSchema, SchemaGraphNode>[] array, int arrayIndex)
        {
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
            if (!object.ReferenceEquals(item.Key, item.Value.PrimarySchema))
                { throw ThrowingPolicy.Apply(new ProgrammerException("The key and the value.PrimarySchema are not the same memory reference.")); }

            // Removal goes by the node's schema, which the check above makes identical to the key.
            return Remove(item.Value.PrimarySchema);
        }

        #endregion

        #region IEnumerable<KeyValuePair<IECSchema,SchemaGraphNode>> Members

        IEnumerator<KeyValuePair<IECSchema, SchemaGraphNode>> IEnumerable<KeyValuePair<IECSchema, SchemaGraphNode>>.GetEnumerator()
        {
            // Pairs are made lazily from the live list, so changing the dictionary while
            // enumerating them hits the underlying enumerator.
            foreach (SchemaGraphNode node in this)
                { yield return new KeyValuePair<IECSchema, SchemaGraphNode>(node.PrimarySchema, node); }
        }
        #endregion

        #region data

        private SchemaKeyedCollection m_schemaContainers;

        #endregion
    }

    /// <summary>
    /// A <see cref="KeyedCollection{TKey,TItem}"/> of <see cref="SchemaGraphNode"/>s.
    /// </summary>
    internal class SchemaKeyedCollection : KeyedCollection<IECSchema, SchemaGraphNode>
    {
        /// <summary>
        /// Gets the key of the given item.
        /// </summary>
        protected override IECSchema GetKeyForItem(SchemaGraphNode item)
        {
            return item.PrimarySchema;
        }
    }
}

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
    public sealed partial class SchemaGraphNodeDictionary : IList<SchemaGraphNode>, IDictionary<IECSchema, SchemaGraphNode>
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
        /// Whether or not the current collection is considered read-only.  Always returns false.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        #endregion
        #region IEnumerable<SchemaGraphNode> Members
        #endregion
        #region IEnumerable Members
        #endregion
        #region IDictionary<IECSchema, SchemaGraphNode> Members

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

        bool IDictionary<IECSchema, SchemaGraphNode>.ContainsKey(IECSchema key)
        {
            return Contains(key);
        }

        public ICollection<IECSchema> Keys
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

        void ICollection<KeyValuePair<IECSchema, SchemaGraphNode>>.CopyTo(KeyValuePair<IECSchema, SchemaGraphNode>[] array, int arrayIndex)
        {
            throw ThrowingPolicy.Apply(new ProgrammerException("The method or operation is not implemented."));
        }

        int ICollection<KeyValuePair<IECSchema, SchemaGraphNode>>.Count
        {
            get { return Count; }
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
        #endregion

        #region data

        private SchemaKeyedCollection m_schemaContainers;

        #endregion
    }

    /// <summary>
    /// A <see cref="KeyedCollection{TKey,TItem}"/> of <see cref="SchemaGraphNode"/>s.
    /// </summary>
    internal partial class SchemaKeyedCollection : KeyedCollection<IECSchema, SchemaGraphNode>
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

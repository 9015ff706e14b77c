using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Transformation
    {
    /// <summary>
    /// Maintains a list of <see cref="SchemaGraphNode"/>s and provides indexed access by <see cref="IECSchema"/> instance as well as full name.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay ("#Nodes={Count}")]
    public sealed class SchemaGraphNodeDictionary : IList<SchemaGraphNode>, IDictionary<IECSchema, SchemaGraphNode>
        {
        #region Fields
        /// <summary>
        /// Backing store keyed by each node's primary schema, so a schema can be looked up in
        /// constant time and never appears twice as a primary key.
        /// </summary>
        private SchemaKeyedCollection m_schemaContainers; 
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SchemaGraphNodeDictionary"/> class.
        /// </summary>
        public SchemaGraphNodeDictionary () { m_schemaContainers = new SchemaKeyedCollection (); }
        /// <summary>
        /// A null sequence yields an empty dictionary rather than an exception.
        /// </summary>
        public SchemaGraphNodeDictionary (IEnumerable<SchemaGraphNode> schemaContainers) : this () { AddNodes (schemaContainers); }
        public SchemaGraphNodeDictionary (params SchemaGraphNode[] schemaContainers) : this () { AddNodes (schemaContainers); }
        /// <summary>
        /// Nodes are added one by one through Add, so a second node with the same primary schema
        /// makes the keyed collection throw partway through, leaving the earlier nodes added.
        /// </summary>
        private void AddNodes (IEnumerable<SchemaGraphNode> schemaContainers) {
            if (null != schemaContainers) {
                foreach (SchemaGraphNode s in schemaContainers)
                    Add (s);
                }
            } 
        #endregion

        #region Properties
        internal SchemaKeyedCollection SchemaCollection { get { return m_schemaContainers; } }
        /// <summary>
        /// Gets an <see cref="IEnumerable&lt;IECSchema&gt;"/> of all schemas stored in this dictionary. This includes
        /// both primary and supplemental schemas.
        /// </summary>
        /// <value>All schemas.</value>
        public IEnumerable<IECSchema> AllSchemas {
            get {
                // Each primary schema is yielded before its supplemental schemas, in node order; a
                // schema that is supplemental to several nodes is yielded once per node.
                foreach (SchemaGraphNode sgn in this.SchemaCollection) {
                    yield return sgn.PrimarySchema;
                    if (sgn.HasSupplementalSchema) {
                        foreach (IECSchema supplementalSchema in sgn.SupplementalSchemas)
                            yield return supplementalSchema;
                        }
                    }
                }
            }
        /// <summary>
        /// Determines whether a specific schema is part of this <see cref="SchemaGraphNodeDictionary"/>.
        /// </summary>
        /// <param name="schema">The schema.</param>
        /// <returns>
        /// 	<c>true</c> if dictionary contains the specified schema; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains (IECSchema schema) {
            // Only primary schemas are keys, so a schema present only as a supplemental schema
            // gives false here.
            return this.SchemaCollection.Contains (schema);
            }
        /// <summary>
        /// Gets the <see cref="SchemaGraphNode"/> associated with the specified primary schema.
        /// </summary>
        public SchemaGraphNode this[IECSchema schema] { get { return this.SchemaCollection[schema]; } }
        /// <summary>
        /// Attempts to locate a <see cref="SchemaGraphNode"/> by schema full name.
        /// </summary>
        /// <param name="schemaFullName">Full name of the schema.</param>
        /// <value>If a schema with the specified full name exists in this dictionary, hte corresponding <see cref="SchemaGraphNode"/> 
        /// otherwise <see langword="null"/>. </value>
        /// <remarks>Since the full name for the <see cref="IECSchema"/> implementations 
        /// is actually a concatenation of strings, this operation is a little more expensive than 
        /// retreiving by <see cref="SchemaGraphNode.PrimarySchema"/>.</remarks>
        public SchemaGraphNode this[String schemaFullName] {
            // This is a linear scan comparing full names, and the first match wins; a null or
            // unknown name returns null instead of throwing.
            get {
                foreach (SchemaGraphNode sgn in this)
                    if (schemaFullName == sgn.PrimarySchema.FullName)
                        return sgn;
                return null;
                }
            }
        /// <summary>
        /// Attempts to locate a <see cref="SchemaGraphNode"/> by schema full name.
        /// </summary>
        /// <param name="schemaFullName">Full name of the schema.</param>
        /// <param name="value">The node associated with the supplied name, <see langword="null"/>, if not found.</param>
        /// <returns><see langword="true" /> if found, <see langword="false" /> otherwise.</returns>
        public bool TryGetValue (string schemaFullName, out SchemaGraphNode value) {
            // Unlike the schema-keyed overload, a miss here is detected through the null result of
            // the name indexer.
            value = this[schemaFullName];
            return null != value;
            }
        /// <summary>
        /// Attempts to locate a <see cref="SchemaGraphNode"/> by schema name.
        /// </summary>
        /// <param name="schemaName">Full name of the schema.</param>
        /// <param name="value">The node associated with the supplied name, <see langword="null"/>, if not found.</param>
        /// <returns><see langword="true" /> if found, <see langword="false" /> otherwise.</returns>
        /// <remarks>
        /// This method ignores the <see cref="IECNamedPath.Path">path</see> part of the supplied schema name and only considers 
        /// the name part of the <paramref name="schemaName"/>'s name part. Use this method cautiously since there might be multiple
        /// schemas in a dictionary having the same name.
        /// </remarks>
        public bool TryGetValueByName (string schemaName, out SchemaGraphNode value) {
            // Comparison is by Name only and is case sensitive; with several schemas sharing a
            // name, the first in collection order is returned.
            value = null;
            foreach (SchemaGraphNode sgn in this) {
                if (schemaName == sgn.PrimarySchema.Name) {
                    value = sgn;
                    break;
                    }
                }
            return null != value;
            }
        /// <summary>
        /// Gets the nodes.
        /// </summary>
        /// <remarks>This is convenient for data-bind.</remarks>
        /// <value>The nodes.</value>
        public ICollection<SchemaGraphNode> Nodes {
            get {
                // This returns the dictionary itself, not a copy, so changes made through it
                // affect this instance.
                return this;
                }
            }
        #endregion
        #region IList<SchemaGraphNode> Members

        int IList<SchemaGraphNode>.IndexOf (SchemaGraphNode item) { return this.SchemaCollection.IndexOf(item); }
        void IList<SchemaGraphNode>.Insert (int index, SchemaGraphNode item) { this.SchemaCollection.Insert(index, item); }
        void IList<SchemaGraphNode>.RemoveAt (int index) { this.SchemaCollection.RemoveAt(index); }
        /// <summary>
        /// Setting by index goes through the keyed collection, which replaces the key as well; a
        /// value whose primary schema is already held at another index throws.
        /// </summary>
        SchemaGraphNode IList<SchemaGraphNode>.this[int index] { get { return this.SchemaCollection[index]; } set { this.SchemaCollection[index] = value; } } 
        #endregion
        #region ICollection<SchemaGraphNode> Members
        /// <summary>
        /// A duplicate primary schema or a null node throws from the keyed collection.
        /// </summary>
        public void Add (SchemaGraphNode item) { m_schemaContainers.Add (item); }

        /// <summary>
        /// <see cref="Clear()"/>
        /// </summary>
        public void Clear () { this.SchemaCollection.Clear (); }

        public bool Contains (SchemaGraphNode item) { return this.SchemaCollection.Contains (item); }
        public void CopyTo (SchemaGraphNode[] array, int arrayIndex) { this.SchemaCollection.CopyTo (array, arrayIndex); }
        public int Count { get { return this.SchemaCollection.Count; } }
        /// <summary>
        /// The collection is always writable through every interface view.
        /// </summary>
        public bool IsReadOnly { get { return false; } }
        public bool Remove (SchemaGraphNode item) { return this.SchemaCollection.Remove (item); }
        #endregion
        #region IEnumerable<SchemaGraphNode> Members

        public IEnumerator<SchemaGraphNode> GetEnumerator () { return this.SchemaCollection.GetEnumerator (); }

        #endregion
        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator () { return this.SchemaCollection.GetEnumerator (); }

        #endregion
        #region IDictionary<IECSchema,SchemaGraphNode> Members
        public bool Remove (IECSchema key) { return this.SchemaCollection.Remove (key); }
        public bool TryGetValue (IECSchema key, out SchemaGraphNode value) {
            // Checking Contains first avoids the KeyNotFoundException that the schema indexer
            // throws on a miss.
            if (Contains (key)) {
                value = this[key];
                return true;
                }
            value = null;
            return false;
            }
        /// <summary>
        /// The setter removes and re-adds, so the node moves to the end of the list order; the key
        /// argument is used only for removal, and the new entry is keyed by value.PrimarySchema.
        /// </summary>
        SchemaGraphNode IDictionary<IECSchema, SchemaGraphNode>.this[IECSchema schema]
            {
            get { return this.SchemaCollection[schema]; }
            set { 
                this.SchemaCollection.Remove (schema);
                this.SchemaCollection.Add (value);
                }
            }

        bool IDictionary<IECSchema, SchemaGraphNode>.ContainsKey (IECSchema key) { return Contains (key); }

        void IDictionary<IECSchema, SchemaGraphNode>.Add (IECSchema key, SchemaGraphNode value) {
            if (null == value)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("value"));

            // Keys are derived from the node, so a pair whose key is not the very same object as
            // its PrimarySchema is rejected; reference equality is required, not equal content.
            if (!Object.ReferenceEquals (key, value.PrimarySchema))
                throw ThrowingPolicy.Apply (new ProgrammerException ("The key and the value.PrimarySchema are not the same memory reference."));

            this.Add (value);
            }

        ICollection<IECSchema> IDictionary<IECSchema, SchemaGraphNode>.Keys {
            get {
                // This is a fresh snapshot, so later changes to the dictionary do not show up in
                // it and edits to it do not affect the dictionary.
                Collection<IECSchema> keys = new Collection<IECSchema> ();
                foreach (SchemaGraphNode sgn in this)
                    keys.Add (sgn.PrimarySchema);
                return keys;
                }
            }

        /// <summary>
        /// This is a live view, the dictionary itself.
        /// </summary>
        ICollection<SchemaGraphNode> IDictionary<IECSchema, SchemaGraphNode>.Values { get { return this; } }

        #endregion
        #region ICollection<KeyValuePair<IECSchema,SchemaGraphNode>> Members

        void ICollection<KeyValuePair<IECSchema, SchemaGraphNode>>.Add (KeyValuePair<IECSchema, SchemaGraphNode> item) {
            // This has the same key/value identity rule as IDictionary.Add, but a null Value
            // throws a NullReferenceException here instead of an ArgumentNullException.
            if (!Object.ReferenceEquals (item.Key, item.Value.PrimarySchema))
                throw ThrowingPolicy.Apply (new ProgrammerException ("The key and the value.PrimarySchema are not the same memory reference."));

            this.Add (item.Value);
            }

        void ICollection<KeyValuePair<IECSchema, SchemaGraphNode>>.Clear () { this.Clear (); }

        bool ICollection<KeyValuePair<IECSchema, SchemaGraphNode>>.Contains (KeyValuePair<IECSchema, SchemaGraphNode> item) {
            if (!Object.ReferenceEquals (item.Key, item.Value.PrimarySchema))
                throw ThrowingPolicy.Apply (new ProgrammerException ("The key and the value.PrimarySchema are not the same memory reference."));

            // Membership is decided by the key alone once the identity check has passed.
            return this.Contains (item.Key);
            }

        void ICollection<KeyValuePair<IECSchema, SchemaGraphNode>>.CopyTo (KeyValuePair<IECSchema, SchemaGraphNode>[] array, int arrayIndex) { throw ThrowingPolicy.Apply (new ProgrammerException ("The method or operation is not implemented.")); }

        int ICollection<KeyValuePair<IECSchema, SchemaGraphNode>>.Count { get { return Count; } }

        bool ICollection<KeyValuePair<IECSchema, SchemaGraphNode>>.IsReadOnly { get { return this.IsReadOnly; } }

        bool ICollection<KeyValuePair<IECSchema, SchemaGraphNode>>.Remove (KeyValuePair<IECSchema, SchemaGraphNode> item) {
            if (!Object.ReferenceEquals (item.Key, item.Value.PrimarySchema))
                throw ThrowingPolicy.Apply (new ProgrammerException ("The key and the value.PrimarySchema are not the same memory reference."));

            // The node is removed through its own primary schema, which the check above has made
            // identical to item.Key.
            return Remove (item.Value.PrimarySchema);
            }

        #endregion
        #region IEnumerable<KeyValuePair<IECSchema,SchemaGraphNode>> Members

        /// <summary>
        /// Each pair is built on the fly with the node's primary schema as its key, in list order.
        /// </summary>
        IEnumerator<KeyValuePair<IECSchema, SchemaGraphNode>> IEnumerable<KeyValuePair<IECSchema, SchemaGraphNode>>.GetEnumerator () { foreach (SchemaGraphNode schemaContainer in this) yield return new KeyValuePair<IECSchema, SchemaGraphNode> (schemaContainer.PrimarySchema, schemaContainer); }

        #endregion
        }
     /// <summary>
     /// Keys come from the item, so a node's PrimarySchema must not change while the node is
     /// stored, or lookups by schema go stale.
     /// </summary>
     internal class SchemaKeyedCollection : KeyedCollection<IECSchema, SchemaGraphNode> {
        protected override IECSchema GetKeyForItem (SchemaGraphNode item) {
            return item.PrimarySchema;
            }
        }
    }

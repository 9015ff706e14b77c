/*
 * Exposes a set of SchemaGraphNode objects both as a list and as a dictionary keyed by IECSchema,
 * with most members forwarding straight to the backing SchemaCollection. The positional members
 * and the key-value-pair members are explicit interface implementations, so callers reach them
 * only through an IList or IDictionary cast. Before deferring to the node-based methods, the
 * dictionary-style adds and the pair Contains require the key to be the very object held as the
 * node's PrimarySchema.
 */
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
    public sealed partial class SchemaGraphNodeDictionary : IList<SchemaGraphNode>, IDictionary<IECSchema, SchemaGraphNode>
        {

        #region Fields
        #endregion
        #region Constructors
        #endregion
        #region Properties
        /// <summary>
        /// Gets an <see cref="IEnumerable&lt;IECSchema&gt;"/> of all schemas stored in this dictionary. This includes
        /// both primary and supplemental schemas.
        /// </summary>
        /// <value>All schemas.</value>
        public IEnumerable<IECSchema> AllSchemas {
            // Lazily walks the nodes in collection order, yielding each primary schema followed by
            // its supplemental schemas. For node A with supplementals S1 and S2, followed by node
            // B, the sequence is A, S1, S2, B. Being an iterator, it reads the collection only
            // when enumerated.
            get {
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
            return this.SchemaCollection.Contains (schema);
            }
        #endregion
        #region IList<SchemaGraphNode> Members

        /// <summary>
        /// These IList members pass indexes straight to the backing collection, so that
        /// collection's own range checks decide what an out-of-range index does.
        /// </summary>
        int IList<SchemaGraphNode>.IndexOf (SchemaGraphNode item) { return this.SchemaCollection.IndexOf(item); }
        void IList<SchemaGraphNode>.Insert (int index, SchemaGraphNode item) { this.SchemaCollection.Insert(index, item); }
        void IList<SchemaGraphNode>.RemoveAt (int index) { this.SchemaCollection.RemoveAt(index); }
        SchemaGraphNode IList<SchemaGraphNode>.this[int index] { get { return this.SchemaCollection[index]; } set { this.SchemaCollection[index] = value; } } 

        #endregion
        #region ICollection<SchemaGraphNode> Members

        /// <summary>
        /// <see cref="Clear()"/>
        /// </summary>
        public void Clear () { this.SchemaCollection.Clear (); }

        public bool Contains (SchemaGraphNode item) { return this.SchemaCollection.Contains (item); }
        public void CopyTo (SchemaGraphNode[] array, int arrayIndex) { this.SchemaCollection.CopyTo (array, arrayIndex); }
        public int Count { get { return this.SchemaCollection.Count; } }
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
        SchemaGraphNode IDictionary<IECSchema, SchemaGraphNode>.this[IECSchema schema]
            {
            get { return this.SchemaCollection[schema]; }
            // The setter removes any node stored for the schema before adding the new one, so an
            // assignment replaces the entry instead of leaving two nodes for the same schema.
            set { 
                this.SchemaCollection.Remove (schema);
                this.SchemaCollection.Add (value);
                }
            }

        /// <summary>
        /// Rejects a null node, then requires the key to be the same object as the node's
        /// PrimarySchema. Two distinct schema objects with equal names still fail, because
        /// ReferenceEquals compares identity.
        /// </summary>
        void IDictionary<IECSchema, SchemaGraphNode>.Add (IECSchema key, SchemaGraphNode value) {
            if (null == value)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("value"));

            if (!Object.ReferenceEquals (key, value.PrimarySchema))
                throw ThrowingPolicy.Apply (new ProgrammerException ("The key and the value.PrimarySchema are not the same memory reference."));

            this.Add (value);
            }

        #endregion
        #region ICollection<KeyValuePair<IECSchema,SchemaGraphNode>> Members

        void ICollection<KeyValuePair<IECSchema, SchemaGraphNode>>.Add (KeyValuePair<IECSchema, SchemaGraphNode> item) {
            // The pair form applies the same identity rule as the two-argument Add, then adds only
            // the node, since the key is implied by it.
            if (!Object.ReferenceEquals (item.Key, item.Value.PrimarySchema))
                throw ThrowingPolicy.Apply (new ProgrammerException ("The key and the value.PrimarySchema are not the same memory reference."));

            this.Add (item.Value);
            }

        void ICollection<KeyValuePair<IECSchema, SchemaGraphNode>>.Clear () { this.Clear (); }

        bool ICollection<KeyValuePair<IECSchema, SchemaGraphNode>>.Contains (KeyValuePair<IECSchema, SchemaGraphNode> item) {
            if (!Object.ReferenceEquals (item.Key, item.Value.PrimarySchema))
                throw ThrowingPolicy.Apply (new ProgrammerException ("The key and the value.PrimarySchema are not the same memory reference."));

            // Once the pair is known to be consistent, only the key is looked up. This returns
            // true for any stored node with that schema, even one that is not the same object as
            // item.Value.
            return this.Contains (item.Key);
            }

        bool ICollection<KeyValuePair<IECSchema, SchemaGraphNode>>.IsReadOnly { get { return this.IsReadOnly; } }

        #endregion
        #region IEnumerable<KeyValuePair<IECSchema,SchemaGraphNode>> Members

        /// <summary>
        /// Pairs are built on the fly from each node, using its PrimarySchema as the key, and
        /// enumeration goes through this class's public enumerator.
        /// </summary>
        IEnumerator<KeyValuePair<IECSchema, SchemaGraphNode>> IEnumerable<KeyValuePair<IECSchema, SchemaGraphNode>>.GetEnumerator () { foreach (SchemaGraphNode schemaContainer in this) yield return new KeyValuePair<IECSchema, SchemaGraphNode> (schemaContainer.PrimarySchema, schemaContainer); }

        #endregion
        }
     internal partial class SchemaKeyedCollection : KeyedCollection<IECSchema, SchemaGraphNode> {
        }
    }

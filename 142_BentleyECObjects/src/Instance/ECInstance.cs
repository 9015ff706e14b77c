using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Bentley.Collections;
using Bentley.Geometry.Common;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Handler for ECPropertyValue changing or being changed.
    /// </summary>
    public delegate void ECPropertyValueChangedHandler (object sender, ECPropertyValueChangedEventArgs args);

    /// <summary>
    /// Handler for array property value ArrayCount changing or being changed.
    /// </summary>
    public delegate void ECArrayCountChangedHandler (object sender, ECArrayCountChangedEventArgs args);

    /// <summary>
    /// Handler for ReferenceObject changing
    /// </summary>
    public delegate void ECReferenceObjectChangedHandler (object sender, EventArgs e);

    /// <summary>
    /// The ECInstance class represents instances for use in .NET with an IECClass.
    /// </summary>
    [Serializable]
    [DebuggerDisplay ("ECInstance: ECClass={ClassDefinition.Name}, InstanceId={InstanceId}, ContainsValues={ContainsValues}")]
    [DebuggerTypeProxy (typeof (ECInstanceDebugView))]
    [SerializeExtendedDataAttribute]
    public class ECInstance :
        ECMutableInstance,
        IECInstance,
        IECNamedValueContainer,
        IECValueContainer,
        IEnumerable<IECPropertyValue>,
        IEnumerable,
        IECDump,
        ICloneable,
        IExtendable,
        IECTrimToSize
        {
        #region Private and Internal Members

        /// <summary>
        /// Created on demand by PropertyValueCollectionWriteable. It stays null until the first
        /// write or lookup that may create values.
        /// </summary>
        private ECPropertyValueCollection m_valueCollection;
        private OptimizedDictionary<object> m_extendedData;

        /// <summary>
        /// Underlying instance Id of the instance.
        /// </summary>
        protected internal string m_instanceId;
        private bool m_isReadOnly;
        private object m_referenceObject;
        private IECNamed m_enabler;
        private IECRelationshipInstanceCollection m_relatedInstances;

        private ECPropertyValueChangedHandler ECPropertyValueChangedHandlerCollection;
        private ECArrayCountChangedHandler ECArrayCountChangedHandlerCollection;
        private ECReferenceObjectChangedHandler ECReferenceObjectChangedHandlerCollection;
        #endregion

        #region Constructor

        /// <summary>
        /// Creates an ECInstance for the specified IECClass.
        /// </summary>
        /// <param name="classDefinition">The ECClass of the instance.</param>
        protected internal ECInstance (IECClass classDefinition)
            {
            // Every instance needs a class, since names, lookup and enumeration all go through
            // ClassDefinition.
            if (classDefinition == null)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "classDefinition");

            m_classDefinition = classDefinition;
            m_instanceId = String.Empty;
            }

        /// <summary>
        /// Creates an ECInstance for the specified IECClass.
        /// </summary>
        /// <param name="classDefinition">The ECClass of the instance.</param>
        /// <param name="initialPropertyValueCount">The initial capacity of the property value collection.</param>
        protected internal ECInstance (IECClass classDefinition, int initialPropertyValueCount) : this (classDefinition)
            {
            // Presizes the collection only for a positive count. Zero or a negative count leaves
            // it to be created on demand.
            if (0 < initialPropertyValueCount)
                ECPropertyValueCollection.GetToAddAndSetNamedValues (initialPropertyValueCount, ref m_valueCollection);
            }

        /// <summary>
        /// Creates a value object for each property of this instance's class
        /// </summary>
        public void CreateAllPropertyValues ()
            {
            // Adds a value for every property with no check for values that already exist, so it
            // is meant to be called on an instance that has no values yet.
            IECClass calcType = ClassDefinition;
            foreach (IECProperty prop in calcType)
                PropertyValueCollectionWriteable.Add (prop.CreateValue (this));
            }
        #endregion

        #region Methods and Properties for managing the Underlying Property Value Collection
        /// <summary>
        /// Gets IWriteablePropertyValueCollection interface to the underlying property value collection, creating and initializing the collection if needed.
        /// </summary>
        internal IWriteablePropertyValueCollection PropertyValueCollectionWriteable
            {
            // Creates the collection if it is null and stores it back through ref, so even
            // read-style calls such as FindPropertyValue can allocate it.
            get { return ECPropertyValueCollection.GetToAddAndSetNamedValues (ref m_valueCollection); }
            }

        /// <summary>
        /// IReadAndRemoveNamedValues interface to the underlying property value collection.
        /// </summary>
        public IReadAndRemoveNamedValues<IECPropertyValue> PropertyValueCollection
            {
            // Passes the current, possibly null, collection without creating it. ContainsValues,
            // TrimToSize and enumeration rely on the returned object being usable when no values
            // exist yet.
            get { return ECPropertyValueCollection.GetToReadAndRemoveNamedValues (m_valueCollection); }
            }
        #endregion

        #region ECInstance Properties and Methods
        /// <summary>
        /// The unique identifier for this instance.
        /// </summary>
        public virtual string InstanceId
            {
            [System.Diagnostics.DebuggerStepThrough]
            get { return m_instanceId; }
            set { m_instanceId = value; }
            }

        /// <summary>
        /// Returns true if this instance has any ECPropertyValues.
        /// </summary>
        public virtual bool ContainsValues
            {
            get { return PropertyValueCollection.Count > 0; }
            }

        /// <summary>
        /// Removes the specified IECPropertyValue from this instance.
        /// </summary>
        /// <param name="propVal">Property value to remove.</param>
        public virtual void RemoveValue (IECPropertyValue propVal)
            {
            PropertyValueCollectionWriteable.Remove (propVal);
            }

        /// <summary>
        /// State of being ReadOnly (True == instance cannot be modified).
        /// </summary>
        public virtual bool IsReadOnly
            {
            get { return m_isReadOnly; }
            set { m_isReadOnly = value; }
            }

        /// <summary>
        /// Gets or sets an object that can be virtually related to this instance.
        /// </summary>
        public object ReferenceObject
            {
            get { return m_referenceObject; }
            set { m_referenceObject = value; }
            }

        /// <summary>
        /// Native application object that creates and manages this ECInstance.
        /// </summary>
        public IECNamed Enabler
            {
            get{return m_enabler;}
            set { m_enabler = value; }
            }
        #endregion

        #region Extended Data

        /// <summary>
        /// Read-Only IAddAndSetNamedValues collection of extended data
        /// </summary>
        public IAddAndSetNamedValues<object> ExtendedDataValueSetter
            {
            get { return OptimizedDictionary<object>.GetToAddAndSetNamedValues (ref m_extendedData); }
            }

        /// <summary>
        /// Read-Only IReadAndRemoveNamedValues collection of extended data. NULL if there are no extended data values.
        /// </summary>
        public IReadAndRemoveNamedValues<object> ExtendedData
            {
            get { return OptimizedDictionary<object>.GetToReadAndRemoveNamedValues (m_extendedData); }
            }

        #endregion

        /// <summary>
        /// Trims the underlying property value collection to its current size.
        /// </summary>
        public virtual void TrimToSize ()
            {
            if (PropertyValueCollection.Count > 0)
                ((IECTrimToSize) PropertyValueCollection).TrimToSize ();
            }

        #region ECInstance Events
        /// <summary>
        /// Event generated when ECPropertyvalue changed
        /// </summary>
        public event ECPropertyValueChangedHandler ECPropertyValueChanged
            {
            // Synchronized add and remove lock the instance while changing the delegate. Raising
            // the event reads the field without that lock.
            [MethodImpl (MethodImplOptions.Synchronized)]
            add { ECPropertyValueChangedHandlerCollection += value; }
            [MethodImpl (MethodImplOptions.Synchronized)]
            remove { ECPropertyValueChangedHandlerCollection -= value; }
            }

        /// <summary>
        /// Raise an ECPropertyValueChanged event.
        /// </summary>
        /// <param name="changedPropVal"></param>
        public void OnECPropertyValueChanged (IECPropertyValue changedPropVal)
            {
            // Handlers are invoked synchronously on the thread that made the change.
            if (ECPropertyValueChangedHandlerCollection != null)
                ECPropertyValueChangedHandlerCollection (this, new ECPropertyValueChangedEventArgs (changedPropVal));
            }

        /// <summary>
        /// Event generated when ECArrayCountChanged
        /// </summary>
        public event ECArrayCountChangedHandler ECArrayCountChanged
            {
            [MethodImpl (MethodImplOptions.Synchronized)]
            add { ECArrayCountChangedHandlerCollection += value; }
            [MethodImpl (MethodImplOptions.Synchronized)]
            remove { ECArrayCountChangedHandlerCollection -= value; }
            }

        /// <summary>
        /// Raise an ECArrayCountChanged event.
        /// </summary>
        /// <param name="changedArray"></param>
        public void OnECArrayCountChanged (IECArrayValue changedArray)
            {
            if (ECArrayCountChangedHandlerCollection != null)
                ECArrayCountChangedHandlerCollection (this, new ECArrayCountChangedEventArgs (changedArray));
            }

        /// <summary>
        /// Event generated when ReferenceObject property changed
        /// </summary>
        public event ECReferenceObjectChangedHandler ECReferenceObjectChanged
            {
            [MethodImpl (MethodImplOptions.Synchronized)]
            add { ECReferenceObjectChangedHandlerCollection += value; }
            [MethodImpl (MethodImplOptions.Synchronized)]
            remove { ECReferenceObjectChangedHandlerCollection -= value; }
            }

        /// <summary>
        /// Raise an ECReferenceObjectChanged event.
        /// </summary>
        public void OnECReferenceObjectChanged ()
            {
            if (ECReferenceObjectChangedHandlerCollection != null)
                ECReferenceObjectChangedHandlerCollection (this, EventArgs.Empty);
            }

        #region ECInstance Events Support
        /// <summary>
        /// Clear all events attached to this ECInstance
        /// </summary>
        public void ClearInstanceChangedEvents ()
            {
            // Drops every subscriber. Clone also calls this path for the copy, so subscribers
            // never carry over to a clone.
            ECPropertyValueChangedHandlerCollection = null;
            ECArrayCountChangedHandlerCollection = null;
            ECReferenceObjectChangedHandlerCollection = null;
            }
        #endregion
        #endregion

        #region IECInstance Methods

        /// <summary>
        /// Optional hook function allows an application to customize RelationshipInstanceCollection.
        /// </summary>
        /// <param name="collection">The collection to customize.</param>
        protected virtual void OnRelationshipInstanceCollectionCreate (ECRelationshipInstanceCollection collection)
            {
            }

        /// <summary>
        /// Gets the RelationshipInstances related to this ECInstance.
        /// </summary>
        /// <returns></returns>
        public virtual IECRelationshipInstanceCollection GetRelationshipInstances ()
            {
            // Created lazily on first request, and the hook runs once per instance right after
            // creation.
            if (null == m_relatedInstances)
                {
                m_relatedInstances = new ECRelationshipInstanceCollection (this);
                OnRelationshipInstanceCollectionCreate (m_relatedInstances as ECRelationshipInstanceCollection);
                }
            return m_relatedInstances;
            }

        #endregion

        #region IECNamedValueContainer Methods

        /// <summary>
        /// Gets the IECPropertyValue for an ECProperty accessor.
        /// If the accessor cannot be resolved, a ECObjectsException.PropertyNotFound exception will be thrown.
        /// </summary>
        /// <param name="accessor">Accessor to the value container.</param>
        /// <returns>IECPropertyValue that represents the property accessed.</returns>
        public virtual IECPropertyValue this[string accessor]
            {
            get
                {
                IECPropertyValue value;
                // Passes true for property, struct and array creation, so indexing creates missing
                // values and throws only when the accessor cannot be resolved against the class.
                if (null == (value = FindPropertyValue (accessor, true, true, true)))
                    throw new ECObjectsException.PropertyNotFound (ClassDefinition, accessor);

                return value;
                }
            }

        /// <summary>
        /// Gets the IECPropertyValue for this ECInstance without creating a value if it does not already exist.
        /// </summary>
        /// <param name="accessor">Accessor for the value to find.</param>
        /// <returns>IECPropertyValue or null if the value does not already exist.</returns>
        public virtual IECPropertyValue GetPropertyValue (string accessor)
            {
            // Passes false for all creation flags, so a missing value returns null and nothing is
            // added to the collection.
            return FindPropertyValue (accessor, false, false, false);
            }

        /// <summary>
        /// Gets the IECPropertyValue for this ECInstance, optionally creating the property, structs and arrays on the path if not found.
        /// </summary>
        /// <param name="accessor">Accessor for the value to find.</param>
        /// <param name="createPropertyIfNotFound">Option to create the property if not found.</param>
        /// <param name="createStructIfNotFound">Option to create structs on path, if not found.</param>
        /// <param name="createArrayIfNotFound">Option to create arrays on path, if not found.</param>
        /// <returns>IECPropertyValue or null if the value does not exist and was not created.</returns>
        public virtual IECPropertyValue FindPropertyValue (string accessor, bool createPropertyIfNotFound, bool createStructIfNotFound, bool createArrayIfNotFound)
            {
            return PropertyValueCollectionWriteable.FindPropertyValue (accessor, ClassDefinition, createPropertyIfNotFound, createStructIfNotFound, createArrayIfNotFound, this);
            }

        /// <summary>
        /// Gets the class that defines this instance
        /// </summary>
        public virtual IECClass ClassDefinition
            {
            [System.Diagnostics.DebuggerStepThrough]
            get { return m_classDefinition; }
            }
        #endregion

        #region IEnumerable Methods

        /// <summary>
        /// Gets an enumerator over all values on this instance (similar to enumerating a STL map).
        /// This method returns only the values that are instantly available by enumerating the underlying data collection.
        /// </summary>
        /// <returns>IEnumerator for IProperty elements.</returns>
        /// <seealso cref="GetEnumerator(bool)">GetEnumerator(bool includeAll)</seealso>
        public virtual IEnumerator<IECPropertyValue> GetEnumerator ()
            {
            return PropertyValueCollection.Values.GetEnumerator ();
            }

        /// <summary>
        /// Gets an enumerator over all values on this instance (similar to enumerating an STL map).
        /// </summary>
        /// <param name="includeAll">If set to "true" return an enumerator for all defined properties, not just those on the underlying data collection.</param>
        /// <returns>IECPropertyValue enumerator.</returns>
        public virtual IEnumerator<IECPropertyValue> GetEnumerator (bool includeAll)
            {
            // With includeAll, properties that have no stored value are also yielded: structs and
            // arrays are created, and primitives appear as null values.
            if (includeAll)
                return new ECAllValuesEnumerator (this, ClassDefinition);

            return PropertyValueCollection.Values.GetEnumerator ();
            }

        /// <summary>
        /// Called when foreach discovers a IEnumerable interface on this instance.
        /// </summary>
        /// <returns>An enumerator for all native ECPropertyValues.</returns>
        IEnumerator IEnumerable.GetEnumerator ()
            {
            return GetEnumerator ();
            }

        #endregion

        /// <summary>
        /// Gets the value for the specified accessor as a string.
        /// </summary>
        /// <param name="accessString">The access string for the property value to retrieve.</param>
        /// <returns>The string value of the property value.</returns>
        public string GetAsString (string accessString)
            {
            // Reading through the indexer creates the value if it is missing. The getter may then
            // throw if that value is null.
            return this[accessString].StringValue;
            }

        /// <summary>
        /// Sets the value for the specified accessor to a string.
        /// </summary>
        /// <param name="accessString">The access string for the property value to set.</param>
        /// <param name="value">The string value to set.</param>
        public void SetAsString (string accessString, string value)
            {
            this[accessString].StringValue = value;
            }

        /// <summary>
        /// Creates a deep copy of this instance.
        /// </summary>
        /// <returns></returns>
        public virtual object Clone ()
            {
            // MemberwiseClone copies every field by reference. The lines below then detach the
            // copy's events, extended data, values and relationships from the original.
            ECInstance newInstance = this.MemberwiseClone () as ECInstance;
            // Read-only is cleared first so that cloning the values and relationships into the
            // copy can write to it. The original flag is restored at the end.
            newInstance.IsReadOnly = false; // the FAST cast to as ECInstance might return ReadOnlyECInstance...make sure we can write to the new instance
            newInstance.InstanceId = this.InstanceId;
            // Extended data is not copied, so the clone starts with none.
            newInstance.m_extendedData = null;
            newInstance.ECPropertyValueChangedHandlerCollection = null;
            newInstance.ECArrayCountChangedHandlerCollection = null;
            newInstance.ECReferenceObjectChangedHandlerCollection = null;

            // The value collection is cloned with the new instance as owner, so the copied values
            // refer to the copy.
            if (null != m_valueCollection)
                newInstance.m_valueCollection = m_valueCollection.Clone (newInstance);

            // relationships are not in-situ references - make copies here also
            if (null != m_relatedInstances)
                newInstance.m_relatedInstances = m_relatedInstances.Clone (newInstance);

            // Read-only is restored only after the copies have been populated.
            newInstance.IsReadOnly = this.IsReadOnly;
            return newInstance as IECInstance;
            }

        /// <summary>
        /// Dump the contents of an ECInstance to a text writer.
        /// </summary>
        /// <param name="output">The output text writer.</param>
        /// <param name="linePrefix">Prefix to use for each line while dumping. May be null, in which case a string of zero length is used.</param>
        public virtual void Dump (System.IO.TextWriter output, string linePrefix)
            {
            if (null == output)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "output");

            if (null == linePrefix)
                linePrefix = "";

            output.WriteLine ("{0}IECInstance of Class {1}", linePrefix, m_classDefinition.Name);
            output.WriteLine (linePrefix + "IECInstance.InstanceId = <" + InstanceId + ">");
            output.WriteLine (linePrefix + "Component Property Values:");

            DumpProperties (output, linePrefix, this);
            }

        /// <summary>
        /// Writes one line per value. Complex values are then dumped recursively with four more
        /// spaces of indent. Null primitives print as NULL instead of reading StringValue, which
        /// throws for a null value.
        /// </summary>
        internal static void DumpProperties (System.IO.TextWriter output, string linePrefix, IEnumerable<IECPropertyValue> container)
            {
            int index = 0;
            foreach (IECPropertyValue propVal in container)
                {
                IECProperty prop = propVal.Property;

                if (propVal.IsPrimitive)
                    {
                    output.WriteLine ("{0}[\"{1}\"], Type = {2}, Value = {3}", linePrefix, propVal.AccessString, prop.Type.Name, propVal.IsNull ? "NULL" : propVal.StringValue);
                    }
                else
                    {
                    output.WriteLine ("{0}[\"{1}\"], Type = {2}, Complex", linePrefix, propVal.AccessString, prop.Type.Name);
                    (propVal as IECDump).Dump (output, linePrefix + "    ");
                    }
                index++;
                }
            }

        /// <summary>
        /// Composes a string of diagnostic information that identifies the instance.
        /// </summary>
        /// <returns>A string containing the ECClass name and the instanceId.</returns>
        public override string ToString ()
            {
            return "{" + ClassDefinition.Name + "(" + InstanceId + ")}";
            }

        /// <summary>
        /// Separators for access strings: '.' for struct members and '[' for array indexes.
        /// </summary>
        internal static char[] s_splitChars = new char[] { '.', '[' };

        #region ECInstanceDebugView

        internal class ECInstanceDebugView
            {
            ECInstance m_instance;
            public ECInstanceDebugView (ECInstance instance) { m_instance = instance; }

            public string InstanceId { get { return m_instance.InstanceId; } }

            [DebuggerBrowsable (DebuggerBrowsableState.RootHidden)]
            public KeyValuePropertyPair[] PropertyValues
                {
                get
                    {
                    // The array is sized from the count of non-null values. If enumerating the
                    // instance yields more than that count, the loop overruns the array.
                    KeyValuePropertyPair[] kvp = new KeyValuePropertyPair[ECInstanceHelper.CountNonNullECPropertyValues (m_instance)];

                    int i = 0;
                    foreach (ECPropertyValue ecProp in m_instance)
                        {
                        kvp[i] = new KeyValuePropertyPair (ecProp.Property, ecProp);
                        i++;
                        }

                    return kvp;
                    }
                }

            public IReadAndRemoveNamedValues<object> ExtendedData { get { return m_instance.ExtendedData; } }

            public IECClass ClassDefinition { get { return m_instance.ClassDefinition; } }

            public override string ToString ()
                {
                return "{" + ClassDefinition.Name + "(" + InstanceId + ")}";
                }

            [DebuggerDisplay ("{value.NativeValue}", Name = "{key.Name}")]
            internal class KeyValuePropertyPair
                {
                [DebuggerBrowsable (DebuggerBrowsableState.Never)]
                IECProperty key;

                [DebuggerBrowsable (DebuggerBrowsableState.RootHidden)]
                IECPropertyValue value;

                public KeyValuePropertyPair (
                    IECProperty key,
                    IECPropertyValue value)
                    {
                    this.value = value;
                    this.key = key;
                    }
                }
            }
        #endregion
        }

    }

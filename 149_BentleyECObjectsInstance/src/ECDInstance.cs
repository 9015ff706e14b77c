/*
 * Implements an EC instance that relies on a subclass for Clone and for the ECDValueContainer used
 * to resolve struct array entries. It holds a class layout, which maps access strings to property
 * indices, and a per-property flags holder that records which properties are loaded. The
 * constructor sets the layout first, reusing one cached on the class, and only then builds the
 * flags holder from it. Lookups by access string go through ECDValue, or through the ad hoc helper
 * when ad hoc properties are requested. Enumeration builds ECDValue wrappers from the layout's
 * index lists, filtered by the IsLoaded flag, and change notifications are delegate fields that
 * the event accessors update under a lock on the instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Bentley.ECObjects.Schema;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.ECObjectsException;
using System.IO;

namespace Bentley.ECObjects.Instance
    {
    public abstract class ECDInstance : IECInstance, IGenerateAllPropertyValues
        {
        #region Private Fields

        /// <summary>
        /// Holds the IsLoaded bit and any other per-property bits, indexed by the property indices
        /// of m_classLayout; it is created in the constructor from that layout.
        /// </summary>
        private PerPropertyFlagsHolder m_perPropertyFlagsHolder;
        /// <summary>
        /// Maps access strings to property indices and layouts; it can be the same object for every
        /// instance of one class, because it is cached in the class's extended data.
        /// </summary>
        private ClassLayout m_classLayout;
        private IECClass m_classDefinition;
        private IECNamed m_enabler;

        private Collections.OptimizedDictionary<object> m_extendedData;
        private object m_referenceObject;
        private bool m_isReadOnly;
        /// <summary>
        /// Bit 0 backs IsPartiallyLoaded and bit 1 backs IsHiddenInstance; other bits are only
        /// stored, exposed through UsageBitmask and copied by CopyTo.
        /// </summary>
        private UInt16 m_usageBitmask;

        /// <summary>
        /// Created on the first call to GetRelationshipInstances and cloned for the target in
        /// CopyTo.
        /// </summary>
        private IECRelationshipInstanceCollection m_relatedInstances;

        #endregion // Private Fields

        #region Public Events

        public delegate void ECArrayCountChangedHandler(object sender, ECArrayCountChangedEventArgs args);
        /// <summary>
        /// These delegate fields are public; the event accessors below combine into them under a
        /// lock, and ClearInstanceChangedEvents resets them directly.
        /// </summary>
        public ECArrayCountChangedHandler _ECArrayCountChanged;

        public delegate void ECPropertyValueChangedHandler(object sender, ECPropertyValueChangedEventArgs args);
        public ECPropertyValueChangedHandler _ECPropertyValueChanged;

        public delegate void ECReferenceObjectChangedHandler(object sender, EventArgs args);
        public ECReferenceObjectChangedHandler _ECReferenceObjectChanged;

        #endregion // Public Events

        #region Construction / Destruction

        protected internal abstract IECDValueContainer ECDValueContainer { get; }

        public abstract object Clone();

        /// <summary>
        /// Looks up a layout cached on the class under ClassLayoutKey; on a miss it builds one and
        /// stores it back, so later instances of the same class reuse that layout object instead of
        /// rebuilding it.
        /// </summary>
        void InitClassLayout(IECClass ecClass)
            {
            if (!ecClass.ExtendedData.TryGetValueAs (ClassLayout.ClassLayoutKey, out m_classLayout))
                {
                ClassLayout newClassLayout = ClassLayout.BuildFromClass(ecClass);
                m_classLayout = newClassLayout;
                ecClass.ExtendedDataValueSetter[ClassLayout.ClassLayoutKey] = newClassLayout;    // cache the class layout for future use
                }
            }

        IEnumerable<IECAdhocProperties> m_adhocContainers;

        /// <summary>
        /// Computed on first use from this instance and then kept; the constructor sets it to null
        /// so the lookup waits until ad hoc access is actually needed.
        /// </summary>
        IEnumerable<IECAdhocProperties> AdhocContainers
            {
            get
                {
                if (m_adhocContainers == null)
                    m_adhocContainers = AdhocPropertyHelper.GetAdhocProperties (this);

                return m_adhocContainers;
                }
            }

        [SuppressMessage ("Microsoft.Performance", "CA1805:DoNotInitializeUnnecessarily")]
        protected ECDInstance(IECClass ecClass, ClassLayout classLayout)
            {
            m_classDefinition = ecClass;
            m_usageBitmask = 0;

            // A layout passed in is used as is; a null one falls back to the class's cached or
            // newly built layout.
            if (null == classLayout)
                {
                InitClassLayout(ecClass);
                }
            else
                {
                m_classLayout = classLayout;
                }

            // Instances start with an empty id rather than null, so Dump and ToString print an
            // empty id until one is assigned.
            m_instanceId = string.Empty;

            m_adhocContainers = null;

            // Must stay after the layout assignment above, since the flags holder is built from
            // m_classLayout, which is still null before it.
            m_perPropertyFlagsHolder = new PerPropertyFlagsHolder(m_classLayout);
            }
        #endregion // Construction / Destruction

        #region Public Events

        /// <summary>
        /// Called once, right after GetRelationshipInstances creates the collection; the base does
        /// nothing, so overriding classes can populate or observe the new collection.
        /// </summary>
        protected virtual void OnRelationshipInstanceCollectionCreate(ECRelationshipInstanceCollection collection)
            {
            return;
            }

        #endregion // Public Events

        #region Virtual Interface Implementation

        /// <summary>
        /// With includeAdhoc the helper also searches the ad hoc containers from AdhocContainers;
        /// otherwise the call is the same as the four-argument overload.
        /// </summary>
        public virtual IECPropertyValue FindPropertyValue(string accessor, [MarshalAs (UnmanagedType.U1)] bool createPropertyIfNotFound, [MarshalAs (UnmanagedType.U1)] bool createStructIfNotFound, [MarshalAs (UnmanagedType.U1)] bool createArrayIfNotFound, [MarshalAs (UnmanagedType.U1)] bool includeAdhoc)
            {
            if (includeAdhoc)
                return AdhocPropertyHelper.FindPropertyValue (this, AdhocContainers, accessor, createPropertyIfNotFound, createStructIfNotFound, createArrayIfNotFound, includeAdhoc);
            else
                return this.FindPropertyValue (accessor, createPropertyIfNotFound, createStructIfNotFound, createArrayIfNotFound);
            }


        /// <summary>
        /// Resolves the access string against this instance with no parent value; the create flags
        /// let a missing property, struct or array be created instead of yielding null.
        /// </summary>
        public virtual IECPropertyValue FindPropertyValue(string accessor, [MarshalAs(UnmanagedType.U1)] bool createPropertyIfNotFound, [MarshalAs(UnmanagedType.U1)] bool createStructIfNotFound, [MarshalAs(UnmanagedType.U1)] bool createArrayIfNotFound)
            {
            return ECDValue.FindPropertyValue(this, null, accessor, createPropertyIfNotFound, createStructIfNotFound, createArrayIfNotFound);
            }

        /// <summary>
        /// The ad hoc helper receives the cached ad hoc containers together with both flags and
        /// does the enumeration.
        /// </summary>
        public virtual IEnumerator<IECPropertyValue> GetEnumerator([MarshalAs (UnmanagedType.U1)] bool includeAll, [MarshalAs (UnmanagedType.U1)] bool includeAdhoc)
            {
            return AdhocPropertyHelper.GetEnumerator (this, AdhocContainers, includeAll, includeAdhoc);
            }

        /// <summary>
        /// Builds a fresh collection of ECDValue wrappers for the top-level properties and
        /// enumerates it; with includeAll true, unloaded properties are included and, as a side
        /// effect of GetPropertyValues, become flagged as loaded.
        /// </summary>
        public virtual IEnumerator<IECPropertyValue> GetEnumerator([MarshalAs (UnmanagedType.U1)] bool includeAll)
            {
            Collection<ECDValue> props = GetPropertyValues(null, includeAll);
            return new ECDValueEnumerator(props.GetEnumerator());
            }

        /// <summary>
        /// The default enumeration yields only properties whose IsLoaded bit is set.
        /// </summary>
        public virtual IEnumerator<IECPropertyValue> GetEnumerator()
            {
            return GetEnumerator(false);
            }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
            return GetEnumerator();
            }

        /// <summary>
        /// Creates a StandaloneECDInstance of the given class; the count argument is not used.
        /// </summary>
        public virtual IECInstance CreateInstance(IECClass ecClass, int initialPropertyValueCount)
            {
            return new StandaloneECDInstance(ecClass);
            }

        /// <summary>
        /// Invokes the delegate field directly with this instance as sender when any handler is
        /// registered.
        /// </summary>
        public virtual void OnECArrayCountChanged(IECArrayValue changedArray)
            {
            if (_ECArrayCountChanged != null)
                _ECArrayCountChanged(this, new ECArrayCountChangedEventArgs(changedArray));
            }

        public virtual void OnECPropertyValueChanged(IECPropertyValue changedPropVal)
            {
            if (_ECPropertyValueChanged != null)
                _ECPropertyValueChanged(this, new ECPropertyValueChangedEventArgs(changedPropVal));
            }

        public virtual void OnECReferenceObjectChanged()
            {
            if (_ECReferenceObjectChanged != null)
                _ECReferenceObjectChanged(this, EventArgs.Empty);
            }

        /// <summary>
        /// Writes a header with the class name and the id in angle brackets, then one line per
        /// property through DumpProperties; a null prefix is treated as empty and a null writer
        /// throws.
        /// </summary>
        public virtual void Dump(TextWriter output, string linePrefix)
            {
            if (output == null)
                {
                throw new ArgumentError("CantBeNullExceptionMessage", "output");
                }

            if (linePrefix == null)
                {
                linePrefix = "";
                }

            output.WriteLine("{0}IECInstance of Class {1}", linePrefix, m_classDefinition.Name);
            output.WriteLine(linePrefix + "IECInstance.InstanceId = <" + InstanceId + ">");
            output.WriteLine(linePrefix + "Component Property Values:");
            DumpProperties(output, linePrefix, this);
            }

        /// <summary>
        /// Goes through the indexer, so a missing property is created where possible and a lookup
        /// that still returns null throws PropertyNotFound.
        /// </summary>
        public virtual string GetAsString(string accessString)
            {
            return this[accessString].StringValue;
            }

        /// <summary>
        /// Unlike the indexer, creates nothing and returns null when the access string is not
        /// found.
        /// </summary>
        public virtual IECPropertyValue GetPropertyValue(string accessor)
            {
            return FindPropertyValue(accessor, false, false, false);
            }

        /// <summary>
        /// Creates the collection bound to this instance on the first call, runs the creation hook
        /// once, and returns the same collection on later calls.
        /// </summary>
        public virtual IECRelationshipInstanceCollection GetRelationshipInstances()
            {
            if (m_relatedInstances == null)
                {
                ECRelationshipInstanceCollection newCollection = new ECRelationshipInstanceCollection(this);
                m_relatedInstances = newCollection;

                OnRelationshipInstanceCollectionCreate(newCollection as ECRelationshipInstanceCollection);
                }
            return m_relatedInstances;
            }

        /// <summary>
        /// Only clears the property's IsLoaded bit, so later enumeration without includeAll skips
        /// it; the stored value is not touched here, and values that are not ECDValue are ignored.
        /// </summary>
        public virtual void RemoveValue(IECPropertyValue propVal)
            {
            ECDValue propertyValue = propVal as ECDValue;
            if (null != propertyValue)
                {
                PropertyLayout propertyLayout = propertyValue.Layout;
                m_perPropertyFlagsHolder.SetPerPropertyBit(PropertyFlagIndex.IsLoaded, propertyLayout.m_propertyIndex, false);
                }
            }

        /// <summary>
        /// Goes through the indexer like GetAsString, so an access string that cannot be resolved
        /// throws PropertyNotFound.
        /// </summary>
        public virtual void SetAsString(string accessString, string value)
            {
            this[accessString].StringValue = value;
            }

        /// <summary>
        /// Flags every index the layout lists under parent index 0; unlike
        /// MarkAllPropertiesLoaded(0), it does not descend into struct members, and a failed index
        /// lookup leaves all flags unchanged.
        /// </summary>
        public virtual void GenerateAllPropertyValues()
            {
            // we want to iterate over list of properties in the class layout
            // and flag all of them as loaded, so that clients can iterate over them later, if they'd like
            List<UInt32> allPropertyIndexList = null;
            if (ECOStatus.Success == m_classLayout.GetPropertyIndices(ref allPropertyIndexList, 0))
                {
                foreach (UInt32 index in allPropertyIndexList)
                    {
                    m_perPropertyFlagsHolder.SetPerPropertyBit(PropertyFlagIndex.IsLoaded, index, true);
                    }
                }
            }

        /// <summary>thread-safe</summary>
        public virtual event ECArrayCountChangedHandler ECArrayCountChanged
            {
            // Each accessor locks on this instance, so concurrent subscribe and unsubscribe calls
            // do not overwrite each other's result; removing a handler that is not registered
            // leaves the list unchanged.
            add
                {
                lock (this)
                    {
                    _ECArrayCountChanged = (ECArrayCountChangedHandler) Delegate.Combine (_ECArrayCountChanged, value);
                    }
                }
            remove
                {
                lock (this)
                    {
                    _ECArrayCountChanged = (ECArrayCountChangedHandler) Delegate.Remove (_ECArrayCountChanged, value);
                    }
                }
            }
        /// <summary>
        /// Invokes the handlers with a sender chosen by the caller, whereas OnECArrayCountChanged
        /// always passes this instance.
        /// </summary>
        protected virtual void raise_ECArrayCountChanged(object sender, ECArrayCountChangedEventArgs args)
            {
            if (null != _ECArrayCountChanged)
                {
                _ECArrayCountChanged(sender, args);
                }
            }


        /// <summary>thread-safe</summary>
        public virtual event ECPropertyValueChangedHandler ECPropertyValueChanged
            {
            // Locks on this instance, like the other event accessors.
            add
                {
                lock (this)
                    {
                    _ECPropertyValueChanged = (ECPropertyValueChangedHandler) Delegate.Combine (_ECPropertyValueChanged, value);
                    }
                }
            remove
                {
                lock (this)
                    {
                    _ECPropertyValueChanged = (ECPropertyValueChangedHandler) Delegate.Remove (_ECPropertyValueChanged, value);
                    }
                }
            }
        /// <summary>
        /// Same as raise_ECArrayCountChanged, for property value changes.
        /// </summary>
        protected virtual void raise_ECPropertyValueChanged(object sender, ECPropertyValueChangedEventArgs args)
            {
            if (null != _ECPropertyValueChanged)
                {
                _ECPropertyValueChanged(sender, args);
                }
            }

        /// <summary>thread-safe</summary>
        public virtual event ECReferenceObjectChangedHandler ECReferenceObjectChanged
            {
            // Locks on this instance, like the other event accessors.
            add
                {
                lock (this)
                    {
                    _ECReferenceObjectChanged = (ECReferenceObjectChangedHandler) Delegate.Combine (_ECReferenceObjectChanged, value);
                    }
                }
            remove
                {
                lock (this)
                    {
                    _ECReferenceObjectChanged = (ECReferenceObjectChangedHandler) Delegate.Remove (_ECReferenceObjectChanged, value);
                    }
                }
            }
        /// <summary>
        /// Same pattern as the other raise methods, with caller-supplied sender and arguments.
        /// </summary>
        protected virtual void raise_ECReferenceObjectChanged(object sender, EventArgs args)
            {
            if (null != _ECReferenceObjectChanged)
                {
                _ECReferenceObjectChanged(sender, args);
                }
            }

        #endregion // Virtual Interface Implementation

        /// <summary>
        /// Removes every handler at once by nulling the fields; CopyTo calls this on the target
        /// instance.
        /// </summary>
        public virtual void ClearInstanceChangedEvents()
            {
            // The interface implementation events can only be cleared by the class which declares them
            _ECArrayCountChanged = null;
            _ECPropertyValueChanged = null;
            _ECReferenceObjectChanged = null;
            }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public ClassLayout GetClassLayout()
            {
            return m_classLayout;
            }

        [return: MarshalAs (UnmanagedType.U1)]
        public bool IsPerPropertyBitSet(PropertyFlagIndex bitIndex, string accessor)
            {
            bool isBitSet;

            UInt32 propertyIndex = 0;
            ClassLayout classLayout = m_classLayout;
            // An access string that the layout does not know yields false instead of an error
            // status.
            if (ECOStatus.Success == classLayout.GetPropertyIndex(ref propertyIndex, accessor))
                {
                isBitSet = m_perPropertyFlagsHolder.IsPerPropertyBitSet(bitIndex, propertyIndex);
                }
            else
                {
                isBitSet = false;
                }

            return isBitSet;

            }

        [return: MarshalAs (UnmanagedType.U1)]
        public bool IsPerPropertyBitSet(PropertyFlagIndex bitIndex, UInt32 propertyIndex)
            {
            return m_perPropertyFlagsHolder.IsPerPropertyBitSet(bitIndex, propertyIndex);
            }

        [return: MarshalAs (UnmanagedType.U1)]
        public bool IsAnyPerPropertyBitSet(PropertyFlagIndex bitIndex)
            {
            return m_perPropertyFlagsHolder.IsAnyPerPropertyBitSet(bitIndex);
            }
        /// <summary>
        /// Returns the lookup status when the access string is unknown, otherwise the status
        /// returned by the flags holder.
        /// </summary>
        public ECOStatus SetPerPropertyBit(PropertyFlagIndex bitIndex, string accessor, [MarshalAs (UnmanagedType.U1)] bool setBit)
            {
            ECOStatus status;

            UInt32 propertyIndex = 0;
            status = m_classLayout.GetPropertyIndex(ref propertyIndex, accessor);
            if (ECOStatus.Success == status)
                {
                status = m_perPropertyFlagsHolder.SetPerPropertyBit(bitIndex, propertyIndex, setBit);
                }

            return status;
            }

        public ECOStatus SetPerPropertyBit(PropertyFlagIndex bitIndex, UInt32 propertyIndex, [MarshalAs (UnmanagedType.U1)] bool setBit)
            {
            return m_perPropertyFlagsHolder.SetPerPropertyBit(bitIndex, propertyIndex, setBit);
            }

        public ECOStatus SetBitForAllProperties(PropertyFlagIndex bitIndex, [MarshalAs (UnmanagedType.U1)] bool setBit)
            {
            return m_perPropertyFlagsHolder.SetBitForAllProperties(bitIndex, setBit);
            }

        /// <summary>
        /// A null pointer is treated as nothing to load and reports Success without touching the
        /// current flags.
        /// </summary>
        public unsafe ECOStatus SetInstancePerPropertyFlagsData(byte* perPropertyFlagsDataAddress, int numBitsPerProperty, int numPerPropertyFlagsEntries)
            {
            if (IntPtr.Zero == new IntPtr(perPropertyFlagsDataAddress))
                {
                return ECOStatus.Success;
                }

            return m_perPropertyFlagsHolder.SetInstancePerPropertyFlagsData(perPropertyFlagsDataAddress, numBitsPerProperty, numPerPropertyFlagsEntries);
            }

        public void ClearPerPropertyFlags()
            {
            m_perPropertyFlagsHolder.ClearAllFlags();
            }

        public void DumpPerPropertyFlags(TextWriter output, string linePrefix)
            {
            m_perPropertyFlagsHolder.Dump(output, linePrefix);
            }

        /// <summary>
        /// Returns the holder's array itself, so writes to it change this instance's flags.
        /// </summary>
        public byte[] GetPerPropertyFlagsDataBuffer()
            {
            return m_perPropertyFlagsHolder.DataBuffer;
            }

        public UInt16 UsageBitmask
            {
            set
                {
                m_usageBitmask = value;
                }

            get
                {
                return m_usageBitmask;
                }
            }

        /// <summary>
        /// Backed by bit 1 (value 2) of m_usageBitmask: for a mask of 3, setting false gives 3
        /// &amp; ~2 = 1, and the getter shifts right once and tests the low bit.
        /// </summary>
        public bool IsHiddenInstance
            {
            [param: MarshalAs (UnmanagedType.U1)]
            set
                {
                if (value)
                    m_usageBitmask = (UInt16) (m_usageBitmask | 2);
                else
                    m_usageBitmask = (UInt16) (m_usageBitmask & ~2);
                }

            [return: MarshalAs (UnmanagedType.U1)]
            get
                {
                return ((((m_usageBitmask) >> 1)) & 1) != 0;
                }
            }

        /// <summary>
        /// Backed by bit 0 (value 1); setting or clearing it leaves the hidden bit and all other
        /// bits as they were.
        /// </summary>
        public bool IsPartiallyLoaded
            {
            [param: MarshalAs (UnmanagedType.U1)]
            set
                {
                if (value)
                    m_usageBitmask = (UInt16) (m_usageBitmask | 1);
                else
                    m_usageBitmask = (UInt16) (m_usageBitmask & ~1);
                }

            [return: MarshalAs (UnmanagedType.U1)]
            get
                {
                return (m_usageBitmask & 1) != 0;
                }
            }

        public int NumBitsPerProperty
            {
            get
                {
                return m_perPropertyFlagsHolder.NumBitsPerProperty;
                }
            }

        public int PerPropertyFlagsCount
            {
            get
                {
                return m_perPropertyFlagsHolder.NumEntries;
                }
            }

        /// <summary>
        /// Get the checksum of the ClassLayout of this ECInstance
        /// </summary>
        public virtual UInt32 ClassLayoutChecksum
            {
            get
                {
                // Delegates to the layout's checksum, so instances that share one layout report
                // the same value.
                return m_classLayout.GetChecksum();
                }
            }

        public virtual IECNamed Enabler
            {
            get
                {
                return m_enabler;
                }
            set
                {
                m_enabler = value;
                }
            }

        /// <summary>
        /// True once any property has its IsLoaded bit set, for example through MarkPropertyLoaded,
        /// GenerateAllPropertyValues or an includeAll enumeration.
        /// </summary>
        public virtual bool ContainsValues
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                {
                return m_perPropertyFlagsHolder.IsAnyPerPropertyBitSet(PropertyFlagIndex.IsLoaded);
                }
            }

        /// <summary>
        /// A read view over the extended data dictionary, which may not exist yet; the setter view
        /// below passes the field by reference, so the helper can store a dictionary into it.
        /// </summary>
        public virtual Bentley.Collections.IReadAndRemoveNamedValues<object> ExtendedData
            {
            get
                {
                return Collections.OptimizedDictionary<object>.GetToReadAndRemoveNamedValues(m_extendedData);
                }
            }

        public virtual Bentley.Collections.IAddAndSetNamedValues<object> ExtendedDataValueSetter
            {
            get
                {
                return Collections.OptimizedDictionary<object>.GetToAddAndSetNamedValues (ref m_extendedData);
                }
            }

        public virtual object ReferenceObject
            {
            get
                {
                return m_referenceObject;
                }
            set
                {
                m_referenceObject = value;
                }
            }

        public virtual IECClass ClassDefinition
            {
            get
                {
                return m_classDefinition;
                }
            }

        /// <summary>
        /// Creates missing properties, structs and arrays during lookup and throws PropertyNotFound
        /// only when even that yields null.
        /// </summary>
        public virtual IECPropertyValue this[string value]
            {
            get
                {
                IECPropertyValue propertyValue = FindPropertyValue(value, true, true, true);
                if (propertyValue == null)
                    {
                    throw new PropertyNotFound(this.ClassDefinition, value);
                    }

                return propertyValue;
                }
            }

        /// <summary>
        /// Protected internal, so subclasses and this assembly can set the id without calling the
        /// virtual InstanceId setter.
        /// </summary>
        protected internal String m_instanceId;

        public virtual String InstanceId
            {
            get
                {
                return m_instanceId;
                }
            set
                {
                m_instanceId = value;
                }
            }

        public virtual bool IsReadOnly
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                {
                return m_isReadOnly;
                }
            [param: MarshalAs (UnmanagedType.U1)]
            set
                {
                m_isReadOnly = value;
                }
            }

        /// <summary>
        /// Flags every property listed under parentIndex as loaded and recurses into each struct
        /// member's children, so a call with 0 marks the whole tree; failed lookups are skipped
        /// silently.
        /// </summary>
        public void MarkAllPropertiesLoaded(UInt32 parentIndex)
            {
            List<UInt32> propertyIndexList = null;
            if (ECOStatus.Success == m_classLayout.GetPropertyIndices(ref propertyIndexList, parentIndex))
                {
                foreach (UInt32 propertyIndex in propertyIndexList)
                    {
                    m_perPropertyFlagsHolder.SetPerPropertyBit(PropertyFlagIndex.IsLoaded, propertyIndex, true);

                    PropertyLayout propertyLayout = null;
                    if (ECOStatus.Success == m_classLayout.GetPropertyLayoutByIndex(ref propertyLayout, propertyIndex) && propertyLayout.IsStruct)
                        {
                        MarkAllPropertiesLoaded(propertyIndex);
                        }
                    }
                }
            }

        /// <summary>
        /// Marks the property and, through SetIsLoadedFlag, each enclosing struct as loaded; it
        /// returns the layout lookup status, so an unknown access string changes nothing.
        /// </summary>
        public ECOStatus MarkPropertyLoaded(string accessor)
            {
            PropertyLayout propertyLayout = null;
            ECOStatus status = m_classLayout.GetPropertyLayout(ref propertyLayout, accessor);
            if (ECOStatus.Success == status)
                {
                SetIsLoadedFlag(propertyLayout);
                }

            return status;
            }

        #region Internal Methods

        /// <summary>
        /// Writes each primitive as one line with its type and value, printing NULL for a null
        /// value; any other value gets a header line marked Complex and then dumps itself with the
        /// prefix indented by four spaces.
        /// </summary>
        internal static void DumpProperties(TextWriter output, string linePrefix, IEnumerable<IECPropertyValue> container)
            {
            foreach (IECPropertyValue propVal in container)
                {
                IECProperty propDef = propVal.Property;
                if (propVal.IsPrimitive)
                    {
                    String valToStr;
                    if (propVal.IsNull)
                        valToStr = "NULL";
                    else
                        valToStr = propVal.StringValue;
                    output.WriteLine("{0}[\"{1}\"], Type = {2}, Value = {3}", linePrefix, propVal.AccessString, propDef.Type.Name, valToStr);
                    }
                else
                    {
                    output.WriteLine("{0}[\"{1}\"], Type = {2}, Complex", linePrefix, propVal.AccessString, propDef.Type.Name);
                    propVal.Dump(output, linePrefix + "    ");
                    }
                }
            }

        [return: MarshalAs (UnmanagedType.U1)]
        internal bool InstanceContainsValues()
            {
            return m_perPropertyFlagsHolder.IsAnyPerPropertyBitSet(PropertyFlagIndex.IsLoaded);
            }

        /// <summary>
        /// Copies the read-only flag, the id and the usage bits, and gives the target its own clone
        /// of the relationship collection, bound to the target.
        /// </summary>
        protected internal void CopyTo(ECDInstance other)
            {
            other.IsReadOnly = IsReadOnly;
            other.InstanceId = InstanceId;

            other.m_usageBitmask = m_usageBitmask;

            IECRelationshipInstanceCollection thisRelNavInstances = m_relatedInstances;

            if (null != thisRelNavInstances)
                other.m_relatedInstances = thisRelNavInstances.Clone(other);

            other.ClearInstanceChangedEvents(); // The new memory needs to be cleared of events
            }


        #endregion // Internal Methods

        [SuppressMessage ("Microsoft.Naming", "CA1726:UsePreferredTerms")]
        protected internal PerPropertyFlagsHolder PerPropertyFlags
            {
            get
                {
                return m_perPropertyFlagsHolder;
                }
            }

        /// <summary>
        /// Returns 0 when there is no holder; otherwise returns the holder's buffer length, which
        /// is also 0 when its buffer is null.
        /// </summary>
        protected internal int GetPerPropertyFlagsSize()
            {
            PerPropertyFlagsHolder perPropertyFlagsHolder = m_perPropertyFlagsHolder;
            if (null == perPropertyFlagsHolder)
                {
                return 0;
                }

            return perPropertyFlagsHolder.BufferSize;
            }

        /// <summary>
        /// Reads the IsLoaded bit through the index stored in the value's layout, so no lookup by
        /// access string is needed.
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        protected internal bool IsPropertyLoaded(ECDValue propertyValue)
            {
            uint propertyIndex = propertyValue.Layout.m_propertyIndex;
            return m_perPropertyFlagsHolder.IsPerPropertyBitSet(PropertyFlagIndex.IsLoaded, propertyIndex);
            }

        /// <summary>
        /// Sets the property's IsLoaded bit, then walks up through m_parentStructIndex, flagging
        /// each enclosing struct until a parent index of 0 ends the walk; for a property at index 5
        /// inside a struct at index 2 whose parent index is 0, bits 5 and 2 are set.
        /// </summary>
        [SuppressMessage ("Microsoft.Naming", "CA1726:UsePreferredTerms")]
        protected internal void SetIsLoadedFlag(PropertyLayout propertyLayout)
            {
            PropertyLayout parentStruct = null;
            m_perPropertyFlagsHolder.SetPerPropertyBit(PropertyFlagIndex.IsLoaded, propertyLayout.m_propertyIndex, true);

            uint parentIndex = propertyLayout.m_parentStructIndex;
            if (parentIndex > 0)
                {
                parentStruct = null;
                if (ECOStatus.Success == m_classLayout.GetPropertyLayoutByIndex(ref parentStruct, parentIndex))
                    {
                    SetIsLoadedFlag(parentStruct);
                    }
                }
            }

        /// <summary>
        /// Builds ECDValue wrappers for the children of propertyValue, or for the top-level
        /// properties when it is null. Array values yield one entry per element, and struct array
        /// entries are resolved to the instance holding that entry and use its layout. Only loaded
        /// properties are returned unless includeNullValues is true; in that case unloaded ones are
        /// included and flagged as loaded.
        /// </summary>
        protected internal Collection<ECDValue> GetPropertyValues(ECDValue propertyValue, [MarshalAs (UnmanagedType.U1)] bool includeNullValues)
            {
            Collection<ECDValue> values = new Collection<ECDValue>();
            ClassLayout effectiveClassLayout = m_classLayout;
            uint parentIndex = 0;
            IECClass effectiveInstanceType = null;
            PropertyLayout propertyLayout = null;
            ECDInstance effectiveInstance = this;

            #region Determine if this instance is an actual ECInstance
            // determine if this object is an actual ECInstance or is one of our other objects proxying as an actual ECInstance.
            if (null != propertyValue && propertyValue.IsArray)
                {
                // For an array with Count 3, entries are created for indices 0, 1 and 2 and
                // returned without consulting IsLoaded; an array value of neither type yields an
                // empty collection.
                if (propertyValue is ECDArrayValue)
                    {
                    int arrayCount = ((ECDArrayValue) propertyValue).Count;
                    if (0 == arrayCount)
                        {
                        return values;
                        }

                    for (int ii = 0; ii < arrayCount; ++ii)
                        {
                        ECDValue arrayEntryValue = ECDValue.CreatePropertyValue(this, propertyValue.Layout, ii, propertyValue, effectiveInstanceType);
                        if (null != arrayEntryValue)
                            {
                            values.Add(arrayEntryValue);
                            }
                        }
                    }
                else if (propertyValue is ECDStructArrayValue)
                    {
                    int arrayCount = ((ECDStructArrayValue) propertyValue).Count;
                    if (0 == arrayCount)
                        {
                        return values;
                        }

                    for (int ii = 0; ii < arrayCount; ++ii)
                        {
                        ECDValue structArrayEntryValue = ECDValue.CreatePropertyValue(this, propertyValue.Layout, ii, propertyValue, effectiveInstanceType);
                        if (null != structArrayEntryValue)
                            {
                            values.Add(structArrayEntryValue);
                            }
                        }
                    }

                return values;
                }
            else
                {
                ECDStructArrayEntryValue structArrayEntryValue = propertyValue as ECDStructArrayEntryValue;
                if (null != structArrayEntryValue)
                    {
                    // The entry's values live in a separate instance obtained from the container;
                    // when that is null, nothing is returned.
                    effectiveInstance = ECDValueContainer.GetStructArrayValue(structArrayEntryValue.ParentArrayPropertyValue, structArrayEntryValue.ArrayIndex);
                    if (null == effectiveInstance)
                        {
                        return values;
                        }

                    effectiveClassLayout = effectiveInstance.m_classLayout;
                    }
                else
                    {
                    // Null means the top level, which is listed under parent index 0; otherwise
                    // the value's own index selects its members.
                    parentIndex = (null == propertyValue) ? (uint) 0 : effectiveClassLayout.GetPropertyIndex(propertyValue.Layout);
                    // For a struct value, parentIndex still selects the struct's members, but the
                    // members are created with the struct's parent as their parent value.
                    if (propertyValue is ECDStructValue)
                        {
                        ECDValue parentPropertyValue = propertyValue.ParentPropertyValue;
                        if (null != parentPropertyValue)
                            {
                            propertyValue = parentPropertyValue;
                            }
                        }
                    }
                }
            #endregion

            List<UInt32> propertyIndexList = null;
            // If the layout cannot list the children, an empty collection is returned.
            if (ECOStatus.Success != effectiveClassLayout.GetPropertyIndices(ref propertyIndexList, parentIndex))
                {
                return values;
                }

            foreach (UInt32 propertyIndex in propertyIndexList)
                {
                if (false == effectiveInstance.m_perPropertyFlagsHolder.IsPerPropertyBitSet(PropertyFlagIndex.IsLoaded, propertyIndex))
                    {
                    if (false == includeNullValues)
                        {
                        // if we only want loaded properties and this one's isLoaded flag is false, skip it.
                        continue;
                        }
                    else
                        {
                        // if we're including null values, and we found one (that's not flagged as loaded)
                        // then set isLoaded afterwards so any consumers don't get fooled into thinking it really was loaded to begin with.
                        effectiveInstance.m_perPropertyFlagsHolder.SetPerPropertyBit(PropertyFlagIndex.IsLoaded, propertyIndex, true);
                        }
                    }

                propertyLayout = null;
                if (ECOStatus.Success == effectiveClassLayout.GetPropertyLayoutByIndex(ref propertyLayout, propertyIndex))
                    {
                    // Index -1 is passed here, where the array branch above passes each element's
                    // index.
                    ECDValue tempValue = ECDValue.CreatePropertyValue(effectiveInstance, propertyLayout, -1, propertyValue, effectiveInstanceType);
                    if (null != tempValue)
                        {
                        values.Add(tempValue);
                        }
                    }
                }
            return values;
            }

        protected internal Collection<ECDValue> GetPropertyValues([MarshalAs (UnmanagedType.U1)] bool includeNullValues)
            {
            return GetPropertyValues(null, includeNullValues);
            }

        /// <summary>
        /// Formats as braces around the class name and the id in parentheses, for example
        /// {Pipe(42)} for class Pipe with id 42.
        /// </summary>
        public override string ToString()
            {
            return "{" + this.ClassDefinition.Name + "(" + InstanceId + ")}";
            }

        }   // ECDInstance


    }

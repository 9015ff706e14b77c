using System;
using System.Collections.Generic;
using System.IO;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

using Bentley.Collections;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Used for managing per-property flags added to ECDInstances.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flag", Justification = "Flags is better than Flag.")]
    public partial class PerPropertyFlagsHolder
        {
        #region private members

        /// <summary>
        /// Number of properties in the class layout.
        /// </summary>
        private int m_numProperties;

        /// <summary>
        /// Number of bits per property to use.
        /// </summary>
        private byte m_numBitsPerProperty;

        /// <summary>
        /// Number of 32-bit entries used to hold the per-property flags.
        /// </summary>
        private uint m_numPerPropertyFlagsEntries;

        /// <summary>
        /// Buffer holding the per-property flags.
        /// </summary>
        private byte[] m_perPropertyFlags;

        /// <summary>
        /// Whether the number of PropertyFlagIndex values has been determined.
        /// </summary>
        private static bool s_propertyFlagIndexCountDetermined;

        /// <summary>
        /// Number of PropertyFlagIndex values.
        /// </summary>
        private static byte s_propertyFlagIndexCount;

        /// <summary>
        /// Maximum number of bits used per property.
        /// </summary>
        private const byte MAX_NUM_BITS_PER_PROPERTY = 16;

        #endregion

        #region public members

        /// <summary>
        /// Number of bits in each per-property flags entry.
        /// </summary>
        internal static readonly uint BITS_PER_FLAGSBITMASK = 32;  // 32 bits in an unsigned int

        /// <summary>
        /// Initializes per property flags array based on property count in the class layout.
        /// </summary>
        /// <param name="classLayout"></param>
        /// <returns></returns>
        private void InitializePerPropertyFlags(ClassLayout classLayout)
            {
            // The flag count comes from the PropertyFlagIndex enum and is cached once for all
            // holders, since it cannot change at run time.
            if (false == s_propertyFlagIndexCountDetermined)
                {
                // The cached flag is set before the count is read; the finally block below resets
                // it if reading the enum throws, so a later construction tries again instead of
                // using a count of zero.
                s_propertyFlagIndexCountDetermined = true;
                bool succeeded = false;
                try
                    {
                    // The cast to byte assumes the enum has fewer than 256 values; the cap below
                    // then limits the bits actually used.
                    s_propertyFlagIndexCount = (byte)Enum.GetValues(typeof(PropertyFlagIndex)).Length;
                    succeeded = true;
                    }
                finally
                    {
                    // Any exception leaves the count undetermined
                    if (!succeeded)
                        {
                        s_propertyFlagIndexCountDetermined = false;
                        }
                    }
                }

            // No more than 16 bits per property are kept; enum values past the 16th get no
            // storage.
            if (s_propertyFlagIndexCount > MAX_NUM_BITS_PER_PROPERTY)
                m_numBitsPerProperty = MAX_NUM_BITS_PER_PROPERTY;
            else
                m_numBitsPerProperty = s_propertyFlagIndexCount;

            UInt32 numProperties = classLayout.GetPropertyCount();
            // The uint count is stored as int; the check below treats a count that turns negative
            // as empty.
            m_numProperties = (int)numProperties;

            byte numBitsPerProperty = m_numBitsPerProperty;
            // With no flag bits or no properties there is no buffer at all, so BufferSize reports
            // 0 and DataBuffer returns null; callers of the raw buffer must expect null.
            if (numBitsPerProperty > 0 && (int)numProperties > 0)
                {
                // Sizes the buffer in whole 32-bit entries with one entry of headroom: (32 + bits
                // * properties) / 32. Example: 10 properties at 3 bits need 30 bits, giving (32 +
                // 30) / 32 = 1 entry; 11 properties need 33 bits, giving (32 + 33) / 32 = 2
                // entries. An exact multiple of 32 bits still gets one extra entry, e.g. 32 bits
                // gives 2.
                UInt32 numPerPropertyFlagsEntries = (PerPropertyFlagsHolder.BITS_PER_FLAGSBITMASK + (uint)(numBitsPerProperty * numProperties)) / PerPropertyFlagsHolder.BITS_PER_FLAGSBITMASK;
                m_numPerPropertyFlagsEntries = numPerPropertyFlagsEntries;

                // Each entry is four bytes, so 2 entries give an 8-byte array; all flags start
                // cleared.
                int numBytes = (int)(numPerPropertyFlagsEntries * 4); // UInt32 is 4 bytes
                m_perPropertyFlags = new byte[numBytes];
                }
            else
                {
                m_numPerPropertyFlagsEntries = 0;
                m_perPropertyFlags = null;
                }
            }

        #endregion

        #region Internal Properties
        internal int BufferSize
            {
            get
                {
                byte[] perPropertyFlags = m_perPropertyFlags;
                if (null == perPropertyFlags)
                    return 0;
                return perPropertyFlags.Length;
                }
            }

        internal int NumBitsPerProperty
            {
            get
                {
                return m_numBitsPerProperty;
                }
            }

        internal byte[] DataBuffer
            {
            get
                {
                return m_perPropertyFlags;
                }
            }

        internal int NumEntries
            {
            get
                {
                return (int)m_numPerPropertyFlagsEntries;
                }
            }
        #endregion

        #region public instance methods

        /// <summary>
        /// Construcs PerPropertyFlagsHolder based on layout.
        /// </summary>
        /// <param name="numPerPropertyFlagsEntries"></param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "0#")]
        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "flags", Justification = "Flags is better than flags.")]
        public PerPropertyFlagsHolder(ClassLayout numPerPropertyFlagsEntries)
            {
            InitializePerPropertyFlags(numPerPropertyFlagsEntries);
            }

        /// <summary>
        /// Sets bit for all properties on the per property flags.
        /// </summary>
        /// <param name="bitIndex"></param>
        /// <param name="setBit"></param>
        /// <returns></returns>
        public Bentley.ECObjects.Instance.ECOStatus SetBitForAllProperties(PropertyFlagIndex bitIndex, [MarshalAs(UnmanagedType.U1)] bool setBit)
            {
            // Stops at the first failing property and returns its status, so properties before it
            // keep the new value and those after it are left unchanged.
            for (uint index = 0; index < (uint)m_numProperties; ++index)
                {
                Bentley.ECObjects.Instance.ECOStatus status = SetPerPropertyBit(bitIndex, (UInt32)index, setBit);
                if (Bentley.ECObjects.Instance.ECOStatus.Success != status)
                    return status;
                }
            return Bentley.ECObjects.Instance.ECOStatus.Success;
            }

        #endregion

        }

    /// <summary>
    /// Represents an IECInstance
    /// </summary>
    public abstract class ECDInstance : IECInstance, IGenerateAllPropertyValues
        {
        #region private members

        /// <summary>
        /// per-property instance flags. Constructed upon ClassLayout construction.
        /// </summary>
        private PerPropertyFlagsHolder m_perPropertyFlagsHolder;

        /// <summary>
        /// The ClassLayout for the class of this instance.  Retrieved out of ECClass extended data.
        /// </summary>
        private ClassLayout m_classLayout;

        /// <summary>
        /// The ECClass of this instance
        /// </summary>
        private IECClass m_classDefinition;

        /// <summary>
        /// IECNamed object designed to be used to extend ECInstance usage from the outside.
        /// </summary>
        private IECNamed m_enabler;

        /// <summary>
        /// The extended data of this instance.
        /// </summary>
        private OptimizedDictionary<object> m_extendedData;

        /// <summary>
        /// A field for a reference object, typically used to store a parent instance in hierarchical instances.
        /// </summary>
        private object m_referenceObject;

        private bool m_isReadOnly;

        /// <summary>
        /// Bit 0 = partiallyLoaded. Bit 1 = hiddenInstance
        /// </summary>
        private ushort m_usageBitmask;
        #endregion

        #region protected members

        /// <summary>
        /// Back pointer to the IECRelationshipInstanceCollection created on the instance.
        /// </summary>
        private IECRelationshipInstanceCollection m_relatedInstances;

        /// <summary>
        /// The instanceId for this ECInstance.
        /// </summary>
        protected internal string m_instanceId;
        #endregion

        #region Events
        public ECArrayCountChangedHandler _ECArrayCountChanged;
        public ECPropertyValueChangedHandler _ECPropertyValueChanged;
        public ECReferenceObjectChangedHandler _ECReferenceObjectChanged;
        #endregion

        /// <summary>
        /// Returns the value container of this instance.
        /// </summary>
        protected internal abstract IECDValueContainer ECDValueContainer { get; }

        /// <summary>
        /// Clones the current instance context.
        /// </summary>
        /// <returns></returns>
        public abstract object Clone();

        #region private instance methods

        /// <summary>
        /// Initializes class layout for this instance.
        /// </summary>
        /// <param name="ecClass"></param>
        /// <returns></returns>
        private void InitClassLayout(IECClass ecClass)
            {
            ClassLayout propertyLayouts;
            // The layout is cached in the class's extended data, so it is built once per class and
            // shared by every instance made without an explicit layout.
            if (!ecClass.ExtendedData.TryGetValueAs<ClassLayout>(ClassLayout.ClassLayoutKey, out m_classLayout))
                {
                propertyLayouts = ClassLayout.BuildFromClass(ecClass, 0, 0);
                m_classLayout = propertyLayouts;
                // Storing the built layout lets later instances of the same class reuse it instead
                // of building it again.
                ecClass.ExtendedDataValueSetter[ClassLayout.ClassLayoutKey] = propertyLayouts;
                }
            }

        #endregion
        #region protected\internal instance methods

        internal static void DumpProperties(TextWriter output, String linePrefix, IEnumerable<IECPropertyValue> container)
            {
            int entryIndex = 0;
            foreach (IECPropertyValue fieldValue in container)
                {
                IECProperty field = fieldValue.Property;
                if (fieldValue.IsPrimitive)
                    {
                    // Primitive values print "NULL" when null, so a null value can be told apart
                    // from an empty string.
                    output.WriteLine("{0}[\"{1}\"], Type = {2}, Value = {3}", linePrefix, fieldValue.AccessString, field.Type.Name, fieldValue.IsNull ? "NULL" : fieldValue.StringValue);
                    }
                else
                    {
                    output.WriteLine("{0}[\"{1}\"], Type = {2}, Complex", linePrefix, fieldValue.AccessString, field.Type.Name);
                    IECDump complexValue = fieldValue;
                    // Complex values are dumped one level deeper, with four extra spaces of indent
                    // for each level.
                    if (null != complexValue)
                        {
                        complexValue.Dump(output, linePrefix + "    ");
                        }
                    }
                ++entryIndex;
                }
            }

        [return: MarshalAs(UnmanagedType.U1)]
        internal bool InstanceContainsValues()
            {
            return m_perPropertyFlagsHolder.IsAnyPerPropertyBitSet(PropertyFlagIndex.IsLoaded);
            }

        protected internal void CopyTo(ECDInstance other)
            {
            other.IsReadOnly = IsReadOnly;
            other.InstanceId = InstanceId;
            // The hidden and partially loaded bits go with the copy; per-property flags and
            // extended data are not copied here.
            other.m_usageBitmask = m_usageBitmask;

            IECRelationshipInstanceCollection relInstColl = m_relatedInstances;
            if (null != relInstColl)
                other.m_relatedInstances = relInstColl.Clone(other);

            // The copy starts with no event handlers, so listeners on this instance are not told
            // about changes to the copy.
            other.ClearInstanceChangedEvents();
            }

        /// <summary>
        /// Returns instance's per-property flags.  
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flags", Justification = "Flags is better than Flag.")]
        protected internal PerPropertyFlagsHolder PerPropertyFlags
            {
            get
                {
                return m_perPropertyFlagsHolder;
                }
            }

        /// <summary>
        /// returns per-property flags buffer size
        /// </summary>
        /// <returns></returns>
        protected internal int GetPerPropertyFlagsSize()
            {
            PerPropertyFlagsHolder holder = m_perPropertyFlagsHolder;
            if (null == holder)
                return 0;
            return holder.BufferSize;
            }

        /// <summary>
        /// Checks the value of per-property flag for isLoaded
        /// </summary>
        /// <param name="propertyValue"></param>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        protected internal bool IsPropertyLoaded(ECDValue propertyValue)
            {
            UInt32 propertyIndex = propertyValue.Layout.m_propertyIndex;
            return m_perPropertyFlagsHolder.IsPerPropertyBitSet(PropertyFlagIndex.IsLoaded, propertyIndex);
            }

        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "structIndex", Justification = "Index is required.")]
        protected internal void SetIsLoadedFlag(PropertyLayout propertyLayout)
            {
            PropertyLayout parentLayout = null;
            // Marks this property first, then walks up the parent struct chain so every containing
            // struct is also marked loaded. A parent struct index of 0 ends the walk, so index 0
            // is never treated as a parent.
            m_perPropertyFlagsHolder.SetPerPropertyBit(PropertyFlagIndex.IsLoaded, propertyLayout.m_propertyIndex, true);
            UInt32 structIndex = propertyLayout.m_parentStructIndex;
            // If the parent layout cannot be found, the walk stops quietly at the current level.
            if (structIndex > 0 && Bentley.ECObjects.Instance.ECOStatus.Success == m_classLayout.GetPropertyLayoutByIndex(ref parentLayout, structIndex))
                {
                SetIsLoadedFlag(parentLayout);
                }
            }

        /// <summary>
        /// Returns list of all property values for the container's property layout
        /// </summary>
        /// <param name="propertyValue">property value container</param>
        /// <param name="includeNullValues"></param>
        /// <returns></returns>
        protected internal Collection<ECDValue> GetPropertyValues(ECDValue propertyValue, [MarshalAs(UnmanagedType.U1)] bool includeNullValues)
            {
            Collection<ECDValue> returnValues = new Collection<ECDValue>();
            ClassLayout propertyLayouts = m_classLayout;
            IECClass collectionClass = null;

            ECDInstance propInstance = this;
            uint parentIndex = 0;

            // Arrays give one value per element, with the element index as the array index, and
            // return without looking at the loaded flags; an empty array gives an empty list.
            if (null != propertyValue && propertyValue.IsArray)
                {
                ECDArrayValue arrayVal = propertyValue as ECDArrayValue;
                if (null != arrayVal)
                    {
                    int count = arrayVal.Count;
                    if (0 == count)
                        {
                        return returnValues;
                        }
                    for (int i = 0; i < count; ++i)
                        {
                        ECDValue newFieldValue = ECDValue.CreatePropertyValue(this, propertyValue.Layout, i, propertyValue, collectionClass);
                        if (null != newFieldValue)
                            {
                            returnValues.Add(newFieldValue);
                            }
                        }
                    return returnValues;
                    }

                ECDStructArrayValue arrayOfStructs = propertyValue as ECDStructArrayValue;
                if (null != arrayOfStructs)
                    {
                    int count = arrayOfStructs.Count;
                    if (0 == count)
                        {
                        return returnValues;
                        }
                    for (int i = 0; i < count; ++i)
                        {
                        ECDValue newFieldValue = ECDValue.CreatePropertyValue(this, propertyValue.Layout, i, propertyValue, collectionClass);
                        if (null != newFieldValue)
                            returnValues.Add(newFieldValue);
                        }
                    return returnValues;
                    }

                // An array value that is neither a primitive array nor a struct array gives an
                // empty list.
                return returnValues;
                }

            ECDStructArrayEntryValue structArrayEntry = propertyValue as ECDStructArrayEntryValue;

            // A struct array entry keeps its members in its own instance, so the flags and layout
            // used below are taken from that instance rather than from this one.
            if (null != structArrayEntry)
                {
                propInstance = ECDValueContainer.GetStructArrayValue(structArrayEntry.ParentArrayPropertyValue, structArrayEntry.ArrayIndex);
                if (null == propInstance)
                    {
                    // An entry that has no stored struct instance gives an empty list.
                    return returnValues;
                    }
                propertyLayouts = propInstance.m_classLayout;
                }
            else
                {
                // With no value given, index 0 selects the top-level properties; otherwise the
                // members under the given property's index are listed.
                parentIndex = (null == propertyValue) ? 0 : propertyLayouts.GetPropertyIndex(propertyValue.Layout);
                // For a struct value its own parent becomes the parent passed to the new values,
                // when it has one.
                if (null != (propertyValue as ECDStructValue))
                    {
                    ECDValue parent = propertyValue.ParentPropertyValue;
                    if (null != parent)
                        propertyValue = parent;
                    }
                }
            List<UInt32> piv = null;
            if (ECOStatus.Success != propertyLayouts.GetPropertyIndices(ref piv, parentIndex))
                return returnValues;
            foreach (UInt32 index in piv)
                {
                // Properties not yet loaded are skipped unless null values were asked for; asking
                // for them marks each such property loaded as a side effect, so later calls and
                // ContainsValues see it as present.
                if (false == propInstance.m_perPropertyFlagsHolder.IsPerPropertyBitSet(PropertyFlagIndex.IsLoaded, index))
                    {
                    if (!includeNullValues)
                        continue;
                    propInstance.m_perPropertyFlagsHolder.SetPerPropertyBit(PropertyFlagIndex.IsLoaded, index, true);
                    }
                PropertyLayout curLayout = null;
                if (ECOStatus.Success == propertyLayouts.GetPropertyLayoutByIndex(ref curLayout, index))
                    {
                    // An array index of -1 makes a plain member value rather than an array
                    // element.
                    ECDValue newFieldValue = ECDValue.CreatePropertyValue(propInstance, curLayout, -1, propertyValue, collectionClass);
                    if (null != newFieldValue)
                        {
                        returnValues.Add(newFieldValue);
                        }
                    }

                }

            return returnValues;
            }

        protected internal Collection<ECDValue> GetPropertyValues([MarshalAs(UnmanagedType.U1)] bool includeNullValues)
            {
            return GetPropertyValues(null, includeNullValues);
            }

        [SuppressMessage("Microsoft.Performance", "CA1805:DoNotInitializeUnnecessarily", MessageId = "Usage")]
        protected ECDInstance(IECClass ecClass, ClassLayout classLayout)
            {
            m_classDefinition = ecClass;
            m_usageBitmask = 0;
            if (null == classLayout)
                {
                InitClassLayout(ecClass);
                }
            else
                {
                m_classLayout = classLayout;
                }
            // A new instance starts with an empty id, not null.
            m_instanceId = String.Empty;
            // The flags holder is sized from the layout, so this must come after the layout is
            // chosen; a layout added to later leaves this holder at its old size.
            m_perPropertyFlagsHolder = new PerPropertyFlagsHolder(m_classLayout);
            }

        protected virtual void OnRelationshipInstanceCollectionCreate(ECRelationshipInstanceCollection collection)
            {
            }
        #endregion

        #region public instance methods

        #region IECInstance Methods

        public virtual IECPropertyValue FindPropertyValue(String accessor, [MarshalAs(UnmanagedType.U1)] bool createPropertyIfNotFound, [MarshalAs(UnmanagedType.U1)] bool createStructIfNotFound, [MarshalAs(UnmanagedType.U1)] bool createArrayIfNotFound)
            {
            return Bentley.ECObjects.Instance.ECDValue.FindPropertyValue(this, null, accessor, createPropertyIfNotFound, createStructIfNotFound, createArrayIfNotFound);
            }

        public virtual IEnumerator<IECPropertyValue> GetEnumerator([MarshalAs(UnmanagedType.U1)] bool includeAll)
            {
            return new ECDValueEnumerator(GetPropertyValues(null, includeAll).GetEnumerator());
            }

        public virtual IEnumerator<IECPropertyValue> GetEnumerator()
            {
            return GetEnumerator(false);
            }

        public virtual System.Collections.IEnumerator EnumerableGetEnumerator()
            {
            return GetEnumerator();
            }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
            return this.EnumerableGetEnumerator();
            }

        public virtual IECInstance CreateInstance(IECClass ecClass, int initialPropertyValueCount)
            {
            // Always makes a StandaloneECDInstance of the given class; the initial count is not
            // used.
            return new StandaloneECDInstance(ecClass);
            }

        public virtual void OnECArrayCountChanged(IECArrayValue changedArray)
            {
            // Each raise method checks for handlers first, so a change with no listeners is a
            // no-op.
            if (null != _ECArrayCountChanged)
                {
                _ECArrayCountChanged(this, new ECArrayCountChangedEventArgs(changedArray));
                }
            }
        public virtual void OnECPropertyValueChanged(IECPropertyValue changedPropVal)
            {
            if (null != _ECPropertyValueChanged)
                {
                _ECPropertyValueChanged(this, new ECPropertyValueChangedEventArgs(changedPropVal));
                }
            }

        public virtual void OnECReferenceObjectChanged()
            {
            if (null != _ECReferenceObjectChanged)
                {
                _ECReferenceObjectChanged(this, EventArgs.Empty);
                }
            }

        public virtual void Dump(TextWriter output, String linePrefix)
            {
            // A null prefix is treated as empty; a null writer is an error.
            if (output == null)
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "output");
            if (linePrefix == null)
                linePrefix = "";

            output.WriteLine("{0}IECInstance of Class {1}", linePrefix, m_classDefinition.Name);
            output.WriteLine(linePrefix + "IECInstance.InstanceId = <" + InstanceId + ">");
            output.WriteLine(linePrefix + "Component Property Values:");
            DumpProperties(output, linePrefix, this);
            }

        /// <summary>
        /// Returns the specified property's value as a <see cref="System.String"/>.
        /// </summary>
        /// <param name="accessString">The access string for the desired property.</param>
        /// <returns>
        /// The value of the specified property.
        /// </returns>
        public virtual String GetAsString(String accessString)
            {
            // Goes through the indexer, so a missing property, struct or array is created, and an
            // access string that cannot be resolved throws.
            return this[accessString].StringValue;
            }

        public virtual IECPropertyValue GetPropertyValue(String accessor)
            {
            // Unlike the indexer, this never creates anything and returns whatever the lookup
            // gives, which can be null.
            return FindPropertyValue(accessor, false, false, false);
            }

        public virtual IECRelationshipInstanceCollection GetRelationshipInstances()
            {
            // The collection is made on first request and the creation hook runs once per
            // instance; a collection copied in by CopyTo does not trigger the hook.
            if (m_relatedInstances == null)
                {
                ECRelationshipInstanceCollection newColl = new ECRelationshipInstanceCollection(this);
                m_relatedInstances = newColl;
                OnRelationshipInstanceCollectionCreate(newColl as ECRelationshipInstanceCollection);
                }
            return m_relatedInstances;
            }

        public virtual void RemoveValue(IECPropertyValue propVal)
            {
            // Only ECDValue arguments are handled; anything else is ignored. Removing only clears
            // the loaded flag, so the value drops out of enumeration but its stored data is not
            // touched here.
            ECDValue propValue = propVal as ECDValue;
            if (null != propValue)
                {
                PropertyLayout propertyLayout = propValue.Layout;
                m_perPropertyFlagsHolder.SetPerPropertyBit(PropertyFlagIndex.IsLoaded, propertyLayout.m_propertyIndex, false);
                }
            }
        public virtual void SetAsString(String accessString, String value)
            {
            this[accessString].StringValue = value;
            }

        /// <summary>
        /// This method marks all top-level properties of the ECInstance as loaded.
        /// 
        /// WARNING: Should only be used internally by objects that need to ensure all properties are generated for a class.
        /// </summary>
        public virtual void GenerateAllPropertyValues()
            {
            List<uint> propertyIndices = null;
            // Only top-level properties, under parent index 0, are marked; struct members stay as
            // they are. MarkAllPropertiesLoaded marks members too.
            if (ECOStatus.Success == m_classLayout.GetPropertyIndices(ref propertyIndices, 0))
                {
                foreach (UInt32 propertyIndex in propertyIndices)
                    {
                    m_perPropertyFlagsHolder.SetPerPropertyBit(PropertyFlagIndex.IsLoaded, propertyIndex, true);
                    }
                }
            }

        #endregion

        #endregion

        #region events
        public virtual event ECArrayCountChangedHandler ECArrayCountChanged
            {
            add
                {
                // Handlers are combined and removed under a lock on the instance so that
                // concurrent subscriptions are not lost.
                lock (this)
                    {
                    _ECArrayCountChanged = (ECArrayCountChangedHandler)Delegate.Combine(_ECArrayCountChanged, value);
                    }
                }
            remove
                {
                lock (this)
                    {
                    _ECArrayCountChanged = (ECArrayCountChangedHandler)Delegate.Remove(_ECArrayCountChanged, value);
                    }
                }
            }
        protected virtual void raise_ECArrayCountChanged(object sender, ECArrayCountChangedEventArgs args)
            {
            if (null != _ECArrayCountChanged)
                {
                _ECArrayCountChanged(sender, args);
                }
            }

        public virtual event ECPropertyValueChangedHandler ECPropertyValueChanged
            {
            add
                {
                lock (this)
                    {
                    _ECPropertyValueChanged = (ECPropertyValueChangedHandler)Delegate.Combine(_ECPropertyValueChanged, value);
                    }
                }
            remove
                {
                lock (this)
                    {
                    _ECPropertyValueChanged = (ECPropertyValueChangedHandler)Delegate.Remove(_ECPropertyValueChanged, value);
                    }
                }
            }
        protected virtual void raise_ECPropertyValueChanged(object sender, ECPropertyValueChangedEventArgs args)
            {
            if (null != _ECPropertyValueChanged)
                {
                _ECPropertyValueChanged(sender, args);
                }
            }

        public virtual event ECReferenceObjectChangedHandler ECReferenceObjectChanged
            {
            add
                {
                lock (this)
                    {
                    _ECReferenceObjectChanged = (ECReferenceObjectChangedHandler)Delegate.Combine(_ECReferenceObjectChanged, value);
                    }
                }
            remove
                {
                lock (this)
                    {
                    _ECReferenceObjectChanged = (ECReferenceObjectChangedHandler)Delegate.Remove(_ECReferenceObjectChanged, value);
                    }
                }
            }
        protected virtual void raise_ECReferenceObjectChanged(object sender, EventArgs args)
            {
            if (null != _ECReferenceObjectChanged)
                {
                _ECReferenceObjectChanged(sender, args);
                }
            }

        public virtual void ClearInstanceChangedEvents()
            {
            // Drops every subscriber to all three events at once.
            _ECArrayCountChanged = null;
            _ECPropertyValueChanged = null;
            _ECReferenceObjectChanged = null;
            }
        #endregion

        #region public properties
        /// <summary>
        /// The class layout
        /// </summary>
        /// <returns>The class layout for this instance</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public ClassLayout GetClassLayout()
            {
            return m_classLayout;
            }

        /// <summary>
        /// Checks whether given per property bit index is set for the specific property in ECInstance.
        /// </summary>
        /// <param name="bitIndex">bitIndex to check for</param>
        /// <param name="accessor">given property name</param>
        /// <returns>returns true</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsPerPropertyBitSet(PropertyFlagIndex bitIndex, String accessor)
            {
            UInt32 index = 0;
            ClassLayout propertyLayouts = m_classLayout;
            // An accessor that does not resolve to a property gives false rather than an error.
            if (ECOStatus.Success == propertyLayouts.GetPropertyIndex(ref index, accessor))
                return m_perPropertyFlagsHolder.IsPerPropertyBitSet(bitIndex, index);
            return false;
            }

        /// <summary>
        /// Checks whether given per property bit index is set for the specific property in ECInstance.
        /// </summary>
        /// <param name="bitIndex">bitIndex to check for</param>
        /// <param name="propertyIndex">given property index</param>
        /// <returns>returns true</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsPerPropertyBitSet(PropertyFlagIndex bitIndex, uint propertyIndex)
            {
            return m_perPropertyFlagsHolder.IsPerPropertyBitSet(bitIndex, propertyIndex);
            }

        /// <summary>
        /// Returns true if the per property property bit index is set for any property in the instance
        /// </summary>
        /// <param name="bitIndex">bitIndex to check for</param>
        /// <returns>returns true</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsAnyPerPropertyBitSet(PropertyFlagIndex bitIndex)
            {
            return m_perPropertyFlagsHolder.IsAnyPerPropertyBitSet(bitIndex);
            }

        /// <summary>
        /// Sets the bit index for a specific property in the ECInstance.
        /// </summary>
        /// <param name="bitIndex">bitIndex to set</param>
        /// <param name="accessor">given property name</param>
        /// <param name="setBit">whether to set the bit</param>
        /// <returns>returns true</returns>
        public ECOStatus SetPerPropertyBit(PropertyFlagIndex bitIndex, string accessor, [MarshalAs(UnmanagedType.U1)] bool setBit)
            {
            UInt32 index = 0;
            // The status from the name lookup is returned as is when the name does not resolve,
            // and no flag changes.
            ECOStatus status = m_classLayout.GetPropertyIndex(ref index, accessor);
            if (ECOStatus.Success == status)
                status = m_perPropertyFlagsHolder.SetPerPropertyBit(bitIndex, index, setBit);
            return status;
            }
        /// <summary>
        /// Sets the bit index for a specific property in the ECInstance.
        /// </summary>
        /// <param name="bitIndex">bitIndex to set</param>
        /// <param name="propertyIndex">given property index</param>
        /// <param name="setBit">whether to set the bit</param>
        /// <returns>returns true</returns>
        public ECOStatus SetPerPropertyBit(PropertyFlagIndex bitIndex, UInt32 propertyIndex, [MarshalAs(UnmanagedType.U1)] bool setBit)
            {
            return m_perPropertyFlagsHolder.SetPerPropertyBit(bitIndex, propertyIndex, setBit);
            }

        /// <summary>
        /// Sets bit for all properties on the per property flags.
        /// </summary>
        /// <param name="bitIndex"></param>
        /// <param name="setBit"></param>
        /// <returns></returns>
        public ECOStatus SetBitForAllProperties(PropertyFlagIndex bitIndex, [MarshalAs(UnmanagedType.U1)] bool setBit)
            {
            return m_perPropertyFlagsHolder.SetBitForAllProperties(bitIndex, setBit);
            }

        /// <summary>
        /// Clears all per-property flags.
        /// </summary> 
        public void ClearPerPropertyFlags()
            {
            m_perPropertyFlagsHolder.ClearAllFlags();
            }

        /// <summary>
        /// Dumps all per-property flags.
        /// </summary>
        /// <param name="output"></param>
        /// <param name="linePrefix"></param>
        public void DumpPerPropertyFlags(TextWriter output, string linePrefix)
            {
            m_perPropertyFlagsHolder.Dump(output, linePrefix);
            }

        /// <summary>
        /// Retrieves the data buffer of the PerPropertyFlagsHolder
        /// </summary>
        /// <returns>the per-property flags buffer</returns>
        public byte[] GetPerPropertyFlagsDataBuffer()
            {
            return m_perPropertyFlagsHolder.DataBuffer;
            }

        /// <summary>
        /// Gets the bitmask that reflects computed partiallyLoaded and hiddenInstance states for this ECInstance
        /// </summary>
        public ushort UsageBitmask
            {
            get
                {
                return m_usageBitmask;
                }
            set
                {
                m_usageBitmask = value;
                }
            }

        /// <summary>
        /// Is this instances a hidden instance or not
        /// - HiddenInstances refer to class associations and groups
        /// - Hidden instances wrap the 'non-ECInstance' that actually participates in the relationship or group.
        /// </summary>
        public bool IsHiddenInstance
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                // Bit 1 holds the hidden state; bit 0 holds partially loaded, as in the two masks
                // below.
                return (byte)((m_usageBitmask >> 1) & 1) != 0;
                }
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                // Setting or clearing bit 1 leaves bit 0 and any higher bits as they are.
                if (value)
                    m_usageBitmask |= 2;
                else
                    m_usageBitmask &= 0xfffd;
                }
            }

        /// <summary>
        /// Is this instance partially loaded or fully loaded?
        /// </summary>
        public bool IsPartiallyLoaded
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return ((byte)(m_usageBitmask & 1)) != 0;
                }
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                // Setting or clearing bit 0 leaves the hidden bit and higher bits as they are.
                if (value)
                    m_usageBitmask |= 1;
                else
                    m_usageBitmask &= 0xfffe;
                }
            }

        /// <summary>
        /// Access to the number of bits per property.
        /// </summary>
        public int NumBitsPerProperty
            {
            get
                {
                return m_perPropertyFlagsHolder.NumBitsPerProperty;
                }
            }

        /// <summary>
        /// Access to the number of per-property flags entries.
        /// </summary>
        public int PerPropertyFlagsCount
            {
            get
                {
                return m_perPropertyFlagsHolder.NumEntries;
                }
            }

        /// <summary>
        /// Returns the checksum of the class layout.
        /// </summary>
        /// <value></value>
        public virtual uint ClassLayoutChecksum
            {
            get
                {
                return m_classLayout.GetChecksum();
                }
            }

        /// <summary>
        /// Gets the value of the Enabler property.
        /// </summary>
        /// <value></value>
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
        /// returns whether or not this ECInstance contains any property values.
        /// </summary>
        /// <returns>true if it contains values else, false.</returns>
        public virtual bool ContainsValues
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                // True as soon as any property has its loaded bit set, including properties marked
                // loaded only by enumeration with null values included.
                return m_perPropertyFlagsHolder.IsAnyPerPropertyBitSet(PropertyFlagIndex.IsLoaded);
                }
            }

        /// <summary>
        /// Returns the instances extended data.
        /// </summary>
        /// <value></value>
        public virtual IReadAndRemoveNamedValues<object> ExtendedData
            {
            get
                {
                // Reading extended data never creates the dictionary; only the setter path below
                // may create it, which is why it passes the field by reference.
                return OptimizedDictionary<object>.GetToReadAndRemoveNamedValues(m_extendedData);
                }
            }

        /// <summary>
        /// Gets the ExtendedData for addition/setting directly.
        /// </summary>
        /// <value></value>
        public virtual IAddAndSetNamedValues<object> ExtendedDataValueSetter
            {
            get
                {
                return OptimizedDictionary<object>.GetToAddAndSetNamedValues(ref m_extendedData);
                }
            }

        /// <summary>
        /// Gets or sets the value of the ReferenceObject property.
        /// </summary>
        /// <value></value>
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

        /// <summary>
        /// Gets the value of the ClassDefinition property.
        /// </summary>
        /// <value>The value of the ClassDefinition property.</value>
        public virtual IECClass ClassDefinition
            {
            get
                {
                return m_classDefinition;
                }
            }

        /// <summary>
        /// Gets the property value at the specified access string, creating it if needed.
        /// </summary>
        /// <param name="value">The access string.</param>
        /// <returns>The <see cref="IECPropertyValue"/> corresponding to the specified access string.</returns>
        public virtual IECPropertyValue this[String value]
            {
            get
                {
                // Asks for creation of missing properties, structs and arrays, so reading through
                // the indexer can add values; only an access string the lookup cannot resolve
                // throws.
                IECPropertyValue returnValue = FindPropertyValue(value, true, true, true);
                if (returnValue == null)
                    {
                    throw new ECObjectsException.PropertyNotFound(ClassDefinition, value);
                    }

                return returnValue;
                }
            }

        /// <summary>
        /// returns the instance id associated to this instance.
        /// </summary>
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
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return m_isReadOnly;
                }
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                m_isReadOnly = value;
                }
            }

        #region Exposed internally for un-exposed reasons in the native code.
        /// <summary>
        /// This method marks all properties loaded for this instance
        /// 
        /// WARNING: This method is meant for internal use.
        /// </summary>
        public void MarkAllPropertiesLoaded(uint parentIndex)
            {
            PropertyLayout layout = null;

            ClassLayout propertyLayouts = m_classLayout;
            List<UInt32> propertyIndices = null;
            // Marks every property under the given parent and recurses into struct members, so
            // passing 0 marks the whole instance. A property index of 0 is never a parent here.
            if (ECOStatus.Success == propertyLayouts.GetPropertyIndices(ref propertyIndices, parentIndex))
                {
                foreach (UInt32 propertyIndex in propertyIndices)
                    {
                    m_perPropertyFlagsHolder.SetPerPropertyBit(PropertyFlagIndex.IsLoaded, propertyIndex, true); // property itself
                    propertyLayouts = m_classLayout;
                    // Recursion happens only for struct layouts; array properties are marked but
                    // their elements are not walked.
                    if (ECOStatus.Success == propertyLayouts.GetPropertyLayoutByIndex(ref layout, propertyIndex) && layout.IsStruct)
                        {
                        MarkAllPropertiesLoaded(propertyIndex);
                        }
                    }
                }

            }

        /// <summary>
        /// This method returns a string representation of the instance.
        /// 
        /// WARNING: This method is meant for internal use.
        /// </summary>
        public override string ToString()
            {
            // Shows the class name and instance id as {Class(id)}; an empty id gives {Class()}.
            return "{" + ClassDefinition.Name + "(" + InstanceId + ")}";
            }

        #endregion

        #endregion
        }
    }

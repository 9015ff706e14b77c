using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.Collections;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// A strongly typed wrapper around a <c>ECStructValue</c>.
    /// </summary>
    /// <remarks>
    /// Access to this class's properties when <see cref="IsNull"/> is <c>true</c> results in 
    /// <see cref="ECObjectsException.ValueIsNull"/> being thrown.
    /// </remarks>
    [Serializable()]
    public class ECStructValue : ECPropertyValue, IECStructValue, IECTrimToSize
        {
        ECPropertyValueCollection m_valueCollection;
        IECClass m_classDefinition;
        
        internal protected void ChangeClass (IECClass newClass)
            {
            // Changing the class alters Type and ClassDefinition, and so how later lookups resolve
            // member names; stored member values are kept.
            m_classDefinition = newClass;
            }

        /// <summary>
        /// Construct an ECStructValue from the ECProperty &amp; ECValueContainer
        /// </summary>
        /// <param name="property"></param>
        /// <param name="container"></param>
        /// <param name="arrayIndex"></param>
        /// <remarks>
        /// When calling this constructor, it is expected that the <see cref="ECStructValue.Type"/> is not set so it 
        /// returns the <see cref="IECProperty.Type"/> and doesn't fail</remarks>
        public ECStructValue (IECProperty property, IECValueContainer container, int arrayIndex) : base (property, container, arrayIndex)
            {
            }

        /// <summary>
        /// Construct an ECStructValue from the ECProperty &amp; ECValueContainer
        /// </summary>
        /// <param name="property"></param>
        /// <param name="container"></param>
        /// <param name="arrayIndex"></param>
        /// <param name="classDefinition"></param>
        /// <remarks>
        /// The classDefintion will be returned in preference to the value returned from <see cref="IECProperty.Type"/>.</remarks>
        public ECStructValue (IECProperty property, IECValueContainer container, int arrayIndex, IECClass classDefinition) : base (property, container, arrayIndex)
            {
            m_classDefinition = classDefinition;
            }

        /// <summary>
        /// Reading this property allocates the collection on first use, so it is used only on paths
        /// that may add or remove members.
        /// </summary>
        private IWriteablePropertyValueCollection PropertyValueCollectionWriteable
            {
            get
                {
                return ECPropertyValueCollection.GetToAddAndSetNamedValues (ref m_valueCollection);
                }
            }

        private IReadAndRemoveNamedValues<IECPropertyValue> PropertyValueCollection
            {
            get
                {
                // This does not allocate, so read-only paths on an untouched struct create no
                // collection.
                return ECPropertyValueCollection.GetToReadAndRemoveNamedValues (m_valueCollection);
                }
            }
        #region ECPropertyValue overrides
        #region IECStructValue Members

        /// <summary>
        /// Gets whether the <see cref="IECPropertyValue"/> is of type <b>Struct</b>.
        /// </summary>
        /// <value>
        /// <b>True</b> if the <see cref="IECPropertyValue"/> is of type <b>Struct</b>. <b>False</b> otherwise.
        /// </value>
        public override bool IsStruct { get { return true; } }

        /// <summary>
        /// Gets whether the <see cref="IECPropertyValue"/> is NULL.
        /// </summary>
        /// <value>
        /// <b>True</b> if the <see cref="IECPropertyValue"/> is does not contain a value. <b>False</b> otherwise.
        /// </value>
        public override bool IsNull { get { return false; } }

        /// <summary>
        /// Sets the <see cref="IECPropertyValue"/> to NULL.
        /// </summary>
        /// <remarks>
        /// After calling this method, <see cref="IsNull"/> will return <b>true</b> and
        /// <see cref="ECPropertyValue.LastSetFromNative"/> will return <b>true</b>.
        /// </remarks>
        public override void SetToNull ()
            {
            // A struct value is never null, so this deliberately does nothing and IsNull stays
            // false.
            return;
            }

        /// <summary>
        /// Gets the containing values or null. 
        /// </summary>
        /// <value>
        /// An <see cref="IECValueContainer"/> if this is a composite type
        /// or null if this represents a native value.
        /// </value>
        public override IECValueContainer ContainedValues
            {
            get { return this; }
            }
        #endregion IECPropertyValue Overrides

        /// <summary>
        /// Gets or sets the struct value as an object.
        /// </summary>
        /// <value>
        /// An object of the type specified by <see cref="IECPropertyValue.Type"/>.
        /// </value>
        /// <exception cref="ECOM.ECObjectsException.CantConvert">Thrown if you attempt to set the value as an object.</exception>
        public override object NativeValue
            {
            get
                {
                // The struct returns itself as its native value, since it is its own container of
                // members.
                return this.ContainedValues;
                }
            set 
                {
                throw new ECObjectsException.CantConvert ("object", Property.Type.Name);
                }
            }

        /// <summary>
        /// Gets the <see cref="IECType"/> which defines this IECPropertyValue
        /// </summary>
        /// <value>
        /// The <see cref="IECClass"/> of the value (as opposed to the <see cref="IECProperty"/>).
        /// </value>
        public override IECType Type
            {
            get
                {
                // When no explicit class was given, the property's type is used, which is the
                // declared struct class.
                if (m_classDefinition == null)
                    return base.Type;
                else
                    return m_classDefinition;
                }
            }

        /// <summary>
        /// Trim the value collection
        /// </summary>
        public virtual void TrimToSize ()
            {
            // The count check avoids trimming an empty or never-allocated collection.
            if (PropertyValueCollection.Count > 0)
                ((IECTrimToSize) PropertyValueCollection).TrimToSize ();
            }
        #endregion ECPropertyValue overrides

        #region IECStructValue Members

        /// <summary>
        /// Removes the specified member from the structure.
        /// </summary>
        /// <remarks>
        /// Contained values of the member will be discarded.
        /// </remarks>
        public void RemoveValue (IECPropertyValue propertyValue)
            {
            // The early return keeps removal from an untouched struct from allocating an empty
            // collection.
            if (PropertyValueCollection.Count == 0)
                return;

            PropertyValueCollectionWriteable.Remove (propertyValue);            
            }

        /// <summary>
        /// Gets a <see cref="IECPropertyValue"/> struct member, struct array member, array struct member or array of struct arrays by 
        /// accessing only the value containers and not looking at the schema.
        /// </summary>
        /// <param name="memberIdentifier">Specifies the member to find.  Since this is a struct type, <paramref name="memberIdentifier"/> is expected to be in the format
        /// <para>substructarray</para>
        /// where substructarray is a member composed of an array or structs or a struct.
        /// </param>
        /// <value>
        /// The <see cref="IECPropertyValue"/> for the <paramref name="memberIdentifier"/> specified.
        /// </value>
        /// <returns></returns>
        /// <remarks>
        /// This indexer throws if the struct member is not found.  Use one of the FindPropertyValue or GetPropertyValue methods if you want to avoid this exception.
        /// </remarks>
        public virtual IECPropertyValue this [string accessor]
            {
            get
                {
                // accessString here is one-dimensional
                // access to members, either 'foo' or 'foo.bar' or 'foo[4]' type formats

                IECPropertyValue retVal;
                // The error names the owning instance's class, not this struct's class, and it
                // assumes the instance is a named value container.
                if (null == (retVal = FindPropertyValue (accessor, true, true, true)))
                    throw new ECObjectsException.PropertyNotFound (((IECNamedValueContainer) Instance).ClassDefinition, accessor);

                return retVal;
                }
            }

        /// <summary>
        /// Gets a <see cref="IECPropertyValue"/> struct member, struct array member, array struct member or array of struct arrays by 
        /// accessing only the value containers and not looking at the schema.  If the member is not found, null is returned.
        /// </summary>
        /// <param name="memberIdentifier">Specifies the member to find.  Since this is a struct type, <paramref name="memberIdentifier"/> is expected to be in the format
        /// <para>substructarray</para>
        /// where substructarray is a member composed of an array/struct or is a struct itself.
        /// </param>
        /// <value>
        /// The <see cref="IECPropertyValue"/> for the <paramref name="memberIdentifier"/> specified or <c>null</c> if the <paramref name="memberIdentifier"/> wasn't 
        /// recognized or the member can't be found.
        /// </value>
        /// <returns></returns>
        /// <remarks>
        /// This method returns <c>null</c> if the struct member is not found.  
        /// </remarks>
        public virtual IECPropertyValue GetPropertyValue (string accessor)
            {
            return FindPropertyValue (accessor, false, false, false);
            }

        /// <summary>
        /// Find property value
        /// </summary>
        /// <param name="accessor"></param>
        /// <param name="createPropertyIfNotFound"></param>
        /// <param name="createStructIfNotFound"></param>
        /// <param name="createArrayIfNotFound"></param>
        /// <returns></returns>
        public virtual IECPropertyValue FindPropertyValue (string accessor, bool createPropertyIfNotFound, bool createStructIfNotFound, bool createArrayIfNotFound)
            {
            // A pure lookup on an empty struct returns null here instead of allocating a
            // collection just to search it.
            if ((PropertyValueCollection.Count == 0) && (!createPropertyIfNotFound && !createStructIfNotFound && ! createArrayIfNotFound))
                return null;            
          
            // Any create flag causes the collection to be allocated even if nothing ends up being
            // added.
            return PropertyValueCollectionWriteable.FindPropertyValue (accessor, ClassDefinition, createPropertyIfNotFound, createStructIfNotFound, createArrayIfNotFound, this);
            }
        #endregion

        #region IEnumerable<IECPropertyValue> Members

        /// <summary>
        /// Returns a strongly typed enumerator
        /// </summary>
        /// <returns>A strongly typed enumerator</returns>
        public virtual IEnumerator<IECPropertyValue> GetEnumerator ()
            {
            return PropertyValueCollection.Values.GetEnumerator();
            }

        /// <summary>
        /// Returns a strongly typed enumerator, optionally including all of the defined properties in the instance
        /// </summary>
        /// <param name="includeAll">whether to return everything (undefined properties too)</param>
        /// <returns></returns>
        public virtual IEnumerator<IECPropertyValue> GetEnumerator (bool includeAll)
            {
            // includeAll also yields members defined by the class that have no stored value yet.
            if (includeAll)
                return new ECAllValuesEnumerator (this, ClassDefinition);
            else
                return PropertyValueCollection.Values.GetEnumerator ();
            }

        IEnumerator IEnumerable.GetEnumerator ()
            {
            return GetEnumerator ();
            }
        #endregion

        /// <summary>
        /// Gets the defining <see cref="IECClass"/> of this structure.
        /// </summary>
        /// <value>
        /// The <see cref="IECClass"/> defining the structure... which is the same as <see cref="ECPropertyValue.Type"/>.
        /// </value>
        public virtual IECClass ClassDefinition
            {
            get
                {
                return Type as IECClass;
                }
            }

        /// <summary>
        /// Gets a value from an accessor string as a <c>String</c>.
        /// </summary>
        /// <param name="accessString">The accessor string.</param>
        /// <returns>The value of the accessor string as a <c>String</c>.</returns>
        /// <exception cref="ECObjectsException.ObjectExpectedException">Thrown if the value of one of the contained entries is <b>null</b>.</exception>
        /// <exception cref="ECObjectsException.CantConvert">Thrown if the value could not be converted to the requested type.</exception>
        /// <deprecated> Use indexer, GetPropertyValue or FindPropertyValue instead.</deprecated>
        public string GetAsString (string accessString)
            {
            // Uses the creating indexer, so reading a missing member creates it, and throws if it
            // cannot be found.
            return this[ accessString ].StringValue;
            }

        /// <summary>
        /// Sets a value from an accessor string as a <c>String</c>.
        /// </summary>
        /// <param name="accessString">The accessor string.</param>
        /// <param name="value">The new value for the accessor string as a <c>String</c>.</param>
        /// <exception cref="ECObjectsException.ObjectExpectedException">Thrown if the value of one of the contained entries is <b>null</b>.</exception>
        /// <exception cref="ECObjectsException.CantConvert">Thrown if the value could not be converted to the requested type.</exception>
        /// <deprecated> Use indexer, GetPropertyValue or FindPropertyValue instead.</deprecated>
        public void SetAsString (string accessString, string value)
            {
            // Missing members along the path are created before the value is set.
            this[ accessString ].StringValue = value;
            }

        /// <summary>
        /// Logs information about the item
        /// </summary>
        /// <param name="output"></param>
        /// <param name="linePrefix"></param>
        public override void Dump (TextWriter output, string linePrefix)
            {
            base.Dump (output, linePrefix);
            ECInstance.DumpProperties (output, linePrefix, this);
            }

        /// <summary>
        /// Creates a copy of this struct value, with copies of its members, owned by the given container.
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        public override IECPropertyValue Clone (IECValueContainer container)
            {
            ECStructValue theValue = this.MemberwiseClone () as ECStructValue;
            // The struct is reattached before its members are cloned so that the member clones are
            // owned by the copy, not the original.
            theValue.Container = container;
            if (null != m_valueCollection)
                theValue.m_valueCollection = m_valueCollection.Clone (theValue);
            return theValue;
            }
        }



    /// <summary>
    /// ECPropertyValueCollection
    /// </summary>
    [Serializable]
    internal class ECPropertyValueCollection : OptimizedDictionary <IECPropertyValue>, IECTrimToSize, IWriteablePropertyValueCollection
        {
        public static IReadAndRemoveNamedValues<IECPropertyValue> GetToReadAndRemoveNamedValues (ECPropertyValueCollection propValueCollection)
            {
            if (null != propValueCollection)
                return propValueCollection;
            // A missing collection is read through a shared empty view, so callers need no null
            // checks.
            return OptimizedDictionary<IECPropertyValue>.GetToReadAndRemoveNamedValues (null);
            }

        public static IWriteablePropertyValueCollection GetToAddAndSetNamedValues (ref ECPropertyValueCollection propValueCollection)
            {
            return GetToAddAndSetNamedValues (0, ref propValueCollection);
            }

        public static IWriteablePropertyValueCollection GetToAddAndSetNamedValues (int size, ref ECPropertyValueCollection propValueCollection)
            {
            if (null != propValueCollection)
                return propValueCollection;            
            else
                return propValueCollection = new ECPropertyValueCollection (size);
            }

        /// <summary>
        /// Creates an empty collection
        /// </summary>
        protected ECPropertyValueCollection ()
            {
            }

        /// <summary>
        /// Specializes the collection with an estimated initial size
        /// </summary>
        /// <param name="size"></param>
        protected ECPropertyValueCollection (int size) : base (size)
            {
            }

        /// <summary>
        /// Adds an entry to the end of the entry list
        /// </summary>
        /// <param name="newEntry"></param>
        public virtual void Add (IECPropertyValue newEntry)
            {
            if (null == newEntry)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "newEntry");

            // Entries are keyed by property name, so adding a second value for the same property
            // replaces the first.
            this[ newEntry.Property.Name ] = newEntry;
            }

        /// <summary>
        /// ForceAdd
        /// </summary>
        /// <param name="newEntry"></param>
        public void ForceAdd (IECPropertyValue newEntry)
            {
            ForceAdd (newEntry.Property.Name, newEntry);
            }

        /// <summary>
        /// Remove
        /// </summary>
        /// <param name="entry"></param>
        public virtual void Remove (IECPropertyValue entry)
            {
            if (null == entry)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "entry");

            Remove (entry.Property.Name);
            }

        /// <summary>
        /// Trim to size
        /// </summary>
        public override void TrimToSize ()
            {
            IECTrimToSize ttz;

            // Nested values are trimmed first, then this dictionary's own storage.
            foreach (IECPropertyValue entry in Values)
                {
                if (null != (ttz = entry as IECTrimToSize))
                    ttz.TrimToSize ();
                }

            base.TrimToSize ();
            }

        private IECPropertyValue FindInArray (string accessString)
            {
            foreach (IECPropertyValue curr in this.Values)
                {
                // This is an ordinal, case-sensitive name comparison in the current culture's sort
                // order, not a keyed lookup.
                if (curr.Property.Name.CompareTo (accessString) == 0)
                    {
                    return curr;
                    }
                }
            return null;
            }

        /// <summary>
        /// Find PropertyValue
        /// </summary>
        /// <param name="accessString"></param>
        /// <param name="classDefinition"></param>
        /// <param name="createPropertyIfNotFound"></param>
        /// <param name="createStructIfNotFound"></param>
        /// <param name="createArrayIfNotFound"></param>
        /// <param name="container"></param>
        /// <returns></returns>
        public IECPropertyValue FindPropertyValue (string accessString, IECClass classDefinition, bool createPropertyIfNotFound, bool createStructIfNotFound, bool createArrayIfNotFound, IECValueContainer container)
            {            
            string subName = null;
            bool hasSubName = false;
            bool hasSubArray = false;
            
            if (null == accessString)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "accessString");

            if (string.Empty == accessString)
                throw new ECObjectsException.ArgumentError ("CantBeEmptyExceptionMessage", "accessString");
            
            // This handles subscripted accessString such as Bar.Bas[3] 
            accessString = ParseAccessString (accessString, ref subName, ref hasSubName, ref hasSubArray);
            
            // First see if this has already been set.  If so, we can just return a pointer to the ecvalue.
            
            IECPropertyValue propValue;
            // An existing value is always returned regardless of the create flags; only missing
            // members go through the creation rules below.
            if (!this.TryGetValueAs<IECPropertyValue>(accessString, out propValue))
                {                
                IECProperty childProperty;
                bool indexCreateStructValue = false;
                bool indexCreateArrayValue = false;
    
                // First, see if there's a child with the name we've been given
                if (null != (childProperty = classDefinition[ accessString ]))
                    {
                    IECType childType = childProperty.Type;
    
                    // We're only interested if it is an array or struct - otherwise just return a non-found
                    if (childType is ECArrayType)
                        indexCreateArrayValue = true;
                    else if (childType is ECClass || hasSubName)
                        indexCreateStructValue = true;
                        
                    // A calculated property is always created, whatever the create flags say.
                    CalculatedECPropertySpecification calculatedECPropertySpec = CalculatedECPropertySpecification.Get (childProperty);
                    // Calculated properties bypass all create flags, so even GetPropertyValue
                    // creates them.
                    bool createRequiredProperty = null != calculatedECPropertySpec;

                    if ((indexCreateStructValue && createStructIfNotFound != false) ||
                        (indexCreateArrayValue && createArrayIfNotFound != false) ||
                        (!indexCreateStructValue && !indexCreateArrayValue && createPropertyIfNotFound != false) || createRequiredProperty)                        
                        {
                        if (null != (propValue = childProperty.CreateValue (container)))
                            {
                            // ForceAdd stores the value under the property's name, so the next
                            // lookup of the same name finds this value.
                            this.ForceAdd (propValue);

                            // If we just created a property value for a calculated ECProperty, then we must also create 
                            // property values the CalculatedECPropertySpecification says are required to calculate the 
                            // original property's value.
                            if (createRequiredProperty)
                                CreatePropertyValuesForRequiredPropertiesInSpec (calculatedECPropertySpec, classDefinition, container);  
                        }
                        else
                            {
                            return null;
                            }                            
                        }
                    else
                        {
                        return null;
                        }
                    }
                else
                    {
                    // A name the class does not define is reported as not found, whatever the
                    // create flags.
                    return null;
                    }
                }

            if (null == propValue)
                return null;
            
            if (propValue.IsStruct)
                {
                if (hasSubName)
                    {
                    // If we're looking for an array in a sub-struct, then set the index to create array to true.
                    return ((IECStructValue) propValue).FindPropertyValue (subName, createStructIfNotFound != false ? createStructIfNotFound : createPropertyIfNotFound, createStructIfNotFound, createStructIfNotFound != false ? createStructIfNotFound : createArrayIfNotFound);
                    }
                else if (hasSubArray) // Simple sub struct value
                    {
                    // An index on a struct, as in "Foo[2]" where Foo is a struct, is rejected.
                    return null; // Asked for an array index on a struct value - which is not valid, so fail
                    }
                }
            else if (propValue.IsArray)
                {
                if (hasSubArray)
                    {
                    // subName keeps the bracket, for example "[3].X", which is the form
                    // ECArrayValue.FindPropertyValue expects.
                    return ((IECArrayValue) propValue).FindPropertyValue (subName, createArrayIfNotFound != false ? createArrayIfNotFound : createPropertyIfNotFound, createArrayIfNotFound != false ? createArrayIfNotFound : createStructIfNotFound, createArrayIfNotFound);
                    }
                else if (hasSubName) // A non-specific sub name than an array
                    {

                    // A dotted name after an array, as in "Items.X", is rejected; the index must
                    // come first.
                    return null; // Asked for a non-index on an array value - which is not valid, so fail
                    }
                }
            else if (propValue is IECPrimitiveStructValue)
                {
                if (hasSubName || hasSubArray)
                    return ((IECPrimitiveStructValue) propValue)[ subName ];
                }

            return propValue;
            }

        static internal string ParseAccessString (string accessString, ref string subName, ref bool subStruct, ref bool subArray)
            {
            string prefix = accessString;

            int index;
            // Only the first split character counts, so in "A.B[2]" the name is "A" and the rest,
            // "B[2]", is resolved one level down.
            if (-1 != (index = accessString.IndexOfAny (ECInstance.s_splitChars)))
                {
                if ('.' == accessString[ index ])
                    {
                    subName = accessString.Substring (index + 1);
                    prefix = accessString.Substring (0, index);
                    subStruct = true;
                    }
                else
                    {
                    // For an index the subName keeps the '[' so that "Items[3].X" yields "Items"
                    // and "[3].X".
                    subName = accessString.Substring (index);
                    prefix = accessString.Substring (0, index);
                    subArray = true;
                    }
                }
            
            return prefix;
            }

        #region Clone
        public ECPropertyValueCollection Clone (IECValueContainer container)
            {
            ECPropertyValueCollection theClone = this.MemberwiseClone () as ECPropertyValueCollection;
            // The member-wise copy shares the original's storage, so it is emptied and refilled
            // with cloned values, all owned by the given container.
            theClone.Clear ();
            foreach (IECPropertyValue value in this.Values)
                theClone[value.Property.Name] = value.Clone (container);
            return theClone;
            }
        #endregion
        #region Helper Methods
        /// <summary>
        /// Creates property values for all required properties indicated by a CalculatedECPropertySpecification object.
        /// </summary>
        /// <param name="spec"></param>
        /// <param name="classDefinition"></param>
        /// <param name="container"></param>
        private void CreatePropertyValuesForRequiredPropertiesInSpec (CalculatedECPropertySpecification spec, IECClass classDefinition, IECValueContainer container)
            {
            if (null == spec || null == spec.RequiredPropertyCollection || null == classDefinition)
                return;

            foreach (CalculatedECPropertyRequiredPropertyAccessor accessor in spec.RequiredPropertyCollection)
                {
                CalculatedECPropertySpecification nestedSpec = CalculatedECPropertySpecification.Get (accessor.Property);
                if (null != nestedSpec)
                    {
                    // To prevent infinite recursion for relative accessors we will not evaluate required accessors of required calculated properties in related instances.
                    if (accessor.IsRelatedProperty)
                        CreatePropertyValuesForRequiredPropertiesInRelatedCalculatedPropertySpec (nestedSpec, classDefinition, container);
                    else
                    // Only evaluate a nested spec if it is in this same instance.  
                         FindPropertyValue (accessor.Property.Name, classDefinition, false, false, false, container); // dont create it if not found
                    }
                }
            }

        private void CreatePropertyValuesForRequiredPropertiesInRelatedCalculatedPropertySpec (CalculatedECPropertySpecification spec, IECClass classDefinition, IECValueContainer container)
            {
            if (null == spec || null == spec.RequiredPropertyCollection || null == classDefinition)
                return;

            foreach (CalculatedECPropertyRequiredPropertyAccessor accessor in spec.RequiredPropertyCollection)
                {
                CalculatedECPropertySpecification nestedSpec = CalculatedECPropertySpecification.Get (accessor.Property);
                if (null != nestedSpec)
                    {
                    // To prevent infinite recursion for relative accessors we will not evaluate required accessors of related calculated properties.
                    if (accessor.IsRelatedProperty && accessor.Property == classDefinition[ accessor.Property.Name ])
                        FindPropertyValue (accessor.Property.Name, classDefinition, false, false, false, container); // dont create it if not found
                    else
                        CreatePropertyValuesForRequiredPropertiesInRelatedCalculatedPropertySpec (nestedSpec, classDefinition, container);
                    }
                }
            }
        #endregion
        }
    }

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Bentley.Exceptions;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// This specialization of ECDValue for EC array available all the methods defined in ECDValue and in addition defines
    /// the methods to access array elements.
    /// </summary>
    public class ECDStructArrayValue : ECDValue, IECStructArrayValue
        {
        private bool m_isFixedSize;

        internal Collection<ECDValue> GetPropertyValues ([MarshalAs (UnmanagedType.U1)] bool includeNullValues)
            {
            return BaseECDInstance.GetPropertyValues (this, includeNullValues);
            }

        public ECDStructArrayValue (ECDInstance instance, IECProperty ecProperty, PropertyLayout propertyLayout, Int32 arrayIndex, ECDValue parentPropertyValue)
            : base (instance, ecProperty, propertyLayout, arrayIndex, parentPropertyValue)
            {
            // Read once from the layout. When it is set, Add, InsertAt and the growing indexer
            // refuse to change the count.
            m_isFixedSize = Layout.IsFixedCountArray;
            }

        #region IECPropertyValue Implementation
        /// <summary>
        /// Gets and sets a native .Net object known to the EC system as a primitive type holding an object of a type compatible with the receipient
        /// Accessing the value of a struct or array value within an EC Instance will throw an ECObjectsException, callers can differentiate between
        /// primitive and complex values by looking at the IsStruct, IsArray, IsPrimitive attributes of this value
        /// </summary>
        /// <exception cref="ECObjectsException.CantConvert">if value type is incompatible with native type</exception>
        public override Object NativeValue
            {
            // A struct array has no native value, so both reading and writing always throw.
            get { throw new ECObjectsException.CantConvert ((Property.Type as IECNamed).Name, "object"); }
            set { throw new ECObjectsException.CantConvert ("object", (Property.Type as IECNamed).Name); }
            }

        /// <summary>
        /// Determine if the value represents a EC Primitive
        /// </summary>
        public override bool IsPrimitive
            {
            [return: MarshalAs (UnmanagedType.U1)] get { return false; }
            }

        /// <summary>
        /// Determine if the value represents a EC Struct
        /// </summary>
        public override bool IsStruct
            {
            [return: MarshalAs (UnmanagedType.U1)] get { return false; }
            }

        /// <summary>
        /// Determine if the value represents a EC Array
        /// </summary>
        public override bool IsArray
            {
            [return: MarshalAs (UnmanagedType.U1)] get { return true; }
            }

        /// <summary>
        /// Determine if the value is null. 
        /// Arrays and Structs cant be null, so this method always returns false.
        /// </summary>
        public override bool IsNull
            {
            [return: MarshalAs (UnmanagedType.U1)] get { return false; }
            }

        /// <summary>
        /// Get whatever value this is as a values container
        /// </summary>
        public override IECValueContainer ContainedValues => this;

        /// <summary>
        /// Returns an instance of IECType, where the actual class implementing it depends upon the kind
        /// of property value
        /// </summary>
        public override IECType Type => Property.Type;
        #endregion IECPropertyValue Implementation

        #region IECStructArrayValue Implementation
        /// <summary>
        /// Virtual method which appends a new empty value to the back of the array. 
        /// </summary>
        public virtual IECPropertyValue Add ()
            {
            // Checked before the entry is created, so a fixed-size array never grows through this
            // method.
            if (IsFixedSize)
                throw new ECObjectsException.ArrayFixedSize (Property.Name);

            // Index Count addresses the slot after the last element. No explicit struct class is
            // given.
            ECDStructArrayEntryValue newMember = ECDValueContainer.GetStructArrayEntry (this, Count, true, null);
            // The count-changed notification is raised only when an entry was produced. A null
            // entry goes back to the caller without notification.
            if (null != newMember)
                Instance.OnECArrayCountChanged (this);
            return newMember;
            }

        /// <summary>
        /// Virtual method which appends a new instance of struct type named by the parameter.
        /// The type name MUST be the name of a type from the same schema in which the type of the array belon, e.g. if we have an array of struct01, then params must be "struct01".
        /// </summary>
        /// <exception cref="ECObjectsException.ArrayFixedSize">Thrown if the array is fixed size</exception>
        public virtual IECStructValue Add (String memberType)
            {
            // The name is first resolved in the instance class's schema, including referenced
            // schemas. Only if that fails is it compared, case-sensitively, with the array's own
            // element type. An unmatched name returns null rather than throwing.
            IECClass structType = Instance.ClassDefinition.Schema.GetClass (memberType, SchemaReferenceSearchType.Referenced);
            if (null != structType)
                return Add (structType);

            IECArrayType arrayType = Type as IECArrayType;
            if (null != arrayType)
                structType = arrayType.ElementType as IECClass;
            if (null != structType && string.Equals (structType.Name, memberType))
                return Add (structType);

            return null;
            }

        /// <summary>
        /// Virtual method which appends a new instance of a structTypeto the back of the array. 
        /// </summary>
        public virtual IECStructValue Add (IECClass memberType)
            {
            if (IsFixedSize)
                throw new ECObjectsException.ArrayFixedSize (Property.Name);

            ECDStructArrayEntryValue newMember = ECDValueContainer.GetStructArrayEntry (this, Count, true, memberType);
            if (null != newMember)
                Instance.OnECArrayCountChanged (this);
            return newMember;
            }

        /// <summary>
        /// Gets a property value that is contained within this struct.
        /// </summary>
        /// <param name="accessor">The accessor string for the property to be found</param>
        /// <returns>property or struct value</returns>
        /// <exception cref="ECObjectsException.PropertyNotFound">Thrown when the access string does not correspond to a property in the class from which this struct came</exception>
        public virtual IECPropertyValue this [String accessor]
            {
            get
                {
                // All three create flags are true, so reading through this indexer can add
                // entries. It throws only when the lookup still yields null, as for an accessor
                // not starting with '['.
                IECPropertyValue value = FindPropertyValue (accessor, true, true, true);
                if (null == value)
                    throw new ECObjectsException.PropertyNotFound (Instance.ClassDefinition, accessor);
                return value;
                }
            }

        /// <summary>
        /// Virtual indexing operator. 
        /// If <c>index</c> is beyond the end of the array, the array is grown to hold it.
        /// </summary>
        /// <param name="index">index of element to retrive</param>
        /// <returns>Element at <c>i</c></returns>
        /// <exception cref="ECObjectsException.ArrayFixedSize">Thrown if <c>index</c> is beyond the end of a fixed size array</exception>
        public virtual IECPropertyValue this [Int32 index]
            {
            get
                {
                Int32 count = (Int32) Count;
                Int32 lastIndex;

                // Reading past the end grows the array instead of failing. Only a fixed-size array
                // throws here.
                if (index >= count)
                    {
                    if (IsFixedSize)
                        throw new ECObjectsException.ArrayFixedSize (Property.Name);

                    lastIndex = (Int32) count - 1;
                    if (lastIndex < index)
                        {
                        // Grows by appending until the requested index exists. For example, with a
                        // count of 3 and an index of 5, lastIndex is 2, so three Adds create
                        // entries 3, 4 and 5 and the count becomes 6. An empty array asked for
                        // index 0 gets one Add. Each Add raises its own count-changed
                        // notification.
                        for (Int32 newIndex = index - lastIndex; 0 < newIndex; newIndex--)
                            Add ();
                        }
                    }

                return CreatePropertyValue (BaseECDInstance, Layout, index, this, null);
                }
            }
        #endregion IECStructArrayValue Implementation

        #region IECArrayValue Implementation
        /// <summary>
        /// Determine if the array is fixed size. Element cannot be added or removed.
        /// </summary>
        public virtual Boolean IsFixedSize
            {
            [return: MarshalAs (UnmanagedType.U1)] get { return m_isFixedSize; }
            }

        /// <summary>
        /// Removes all elements from the array. if the array is fixed-size, we only null out the values in the array
        /// example: for binary Value array, removing the value, will set the value to null, whereas for struct array, it will set all the properties to null
        /// </summary>
        public virtual void Clear ()
            {
            // No fixed-size check is made here, and the notification is raised unconditionally
            // after ClearArray returns.
            ECDValueContainer.ClearArray (this);
            Instance.OnECArrayCountChanged (this);
            }

        /// <summary>
        /// Remove the array element at <c>index</c>
        /// </summary>
        /// <param name="index">index of element to remove</param>
        /// <exception cref="ECObjectsException.OutOfBounds">Thrown if <c>index</c> is greater than the size of the array</exception>
        /// <exception cref="ECObjectsException.ArrayFixedSize">Thrown if the array is fixed size</exception>
        public virtual void RemoveAt (Int32 index)
            {
            // No bounds or fixed-size check is made here. The notification is raised after every
            // call that returns.
            ECDValueContainer.RemoveArrayElement (this, index);
            Instance.OnECArrayCountChanged (this);
            }

        /// <summary>
        /// Inserts as new default value into the array at <c>index</c>.
        /// Returns a new instance of the proper type for an element in this array. If the array is an array of primitives, the returned member will hold a default primitive, if
        /// the array is an array of structs, the returned member will hold a new instance of a struct.
        /// Callers can use the comparator pattern (IsStruct, IsArray, etc) to determine which type is returned.
        /// </summary>
        /// <param name="index">index to insert</param>
        /// <returns>An instance of a proper </returns>
        /// <exception cref="ECObjectsException.ArrayFixedSize">Thrown if the array is fixed size</exception>
        public virtual IECPropertyValue InsertAt (Int32 index)
            {
            // Appending at Count is routed to Add before the fixed-size check. Add makes the same
            // check, so a fixed-size array still throws.
            if (index == Count)
                return Add ();

            if (IsFixedSize)
                throw new ECObjectsException.ArrayFixedSize (Property.Name);

            // Valid insert positions here are 0 through Count - 1. Negative indexes and those
            // beyond Count throw OutOfBounds.
            if (index >= 0 && index < Count)
                {
                ECDStructArrayEntryValue newMember = null;

                // The element is inserted before its entry is fetched at the same index. If
                // insertion does not succeed, null is returned and no notification is raised.
                if (ECOStatus.Success == ECDValueContainer.InsertArrayElement (this, index))
                    {
                    newMember = ECDValueContainer.GetStructArrayEntry (this, index, true, null);
                    Instance.OnECArrayCountChanged (this);
                    }

                return newMember;
                }

            throw new ECObjectsException.OutOfBounds (Property.Name);
            }
        #endregion IECArrayValue Implementation

        #region IECValueContainer Implementation
        /// <summary>
        /// Enumerates the non-null properties in this container.
        /// </summary>
        public virtual IEnumerator<IECPropertyValue> GetEnumerator ()
            {
            // Null values are left out. Use the includeAll overload to get them.
            return new ECDValueEnumerator (BaseECDInstance.GetPropertyValues (this, false).GetEnumerator ());
            }

        /// <summary>
        /// Enumerates the properties in this container. Containers are only capable of enumerating non-null properties, this method will return null properties.
        /// </summary>
        /// <param name="includeAll"></param>
        public virtual IEnumerator<IECPropertyValue> GetEnumerator ([MarshalAs (UnmanagedType.U1)] Boolean includeAll)
            {
			return new ECDValueEnumerator (BaseECDInstance.GetPropertyValues (this, includeAll).GetEnumerator ());
            }

        /// <summary>
        /// Removes a value from a container. value MUST be a value from the array.
        /// </summary>
        public virtual void RemoveValue (IECPropertyValue propertyValue)
            {
            // Values from another container, or whose index lies outside the current count, are
            // ignored without error.
            if (propertyValue.Container == this)
                {
                Int32 count = (Int32) Count;

                if (0 < count)
                    {
                    Int32 index = propertyValue.ArrayIndex;

                    if (index >= 0 && index < count)
                        RemoveAt (index);
                    }
                }
            }

        /// <summary>
        /// Returns an IECPropertyValue accessible by name within this container.
        /// Callers must pass an access string of the form:
        ///     [&lt;idx&gt;].foo[idx2].fooBar
        /// </summary>
        /// <param name="accessor">The accessor string for the property to be found</param>
        /// <returns>The value or null if no property with the given propertyValue name can be found</returns>
        /// <exception cref="ArgumentException">accessString is an empty string</exception>
        /// <exception cref="ArgumentNullException">accessString is null</exception>
        public virtual IECPropertyValue GetPropertyValue (String accessor)
            {
            // Creates nothing, so a missing entry gives null.
            return FindPropertyValue (accessor, false, false, false);
            }

        /// <summary>
        /// Returns an IECPropertyValue accessible by name, optionally creating values as needed
        /// Callers must pass an access string of the form:
        ///     [&lt;idx&gt;].foo[idx2].fooBar
        /// </summary>
        /// <param name="accessor">The accessor string for the property to be found/created</param>
        /// <returns>The value or null if no property with the given propertyValue name can be found</returns>
        /// <exception cref="ArgumentException">String to be parsed is empty</exception>
        /// <exception cref="ArgumentNullException">String to be parsed is null</exception>
        public virtual IECPropertyValue FindPropertyValue (String accessor, [MarshalAs (UnmanagedType.U1)] Boolean createPropertyIfNotFound, [MarshalAs (UnmanagedType.U1)] Boolean createStructIfNotFound, [MarshalAs (UnmanagedType.U1)] Boolean createArrayIfNotFound)
            {
            if (null == accessor)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "accessString");
            else if (accessor.Length == 0)
                throw new ECObjectsException.ArgumentError ("CantBeEmptyExceptionMessage", "accessString");

            // Past the null and empty checks, an accessor with no leading '[' or no ']' yields
            // null rather than an exception.
            if ('[' != accessor [0])
                return null;

            Int32 rbidx = accessor.IndexOf (']');
            if (-1 == rbidx)
                return null;

            ECDStructArrayEntryValue structVal = null;
            String suffix = null;
            Boolean hasDot = false;

            // For example, with "[2].foo[1].bar" the first ']' is at position 2, indexStr is "2",
            // and the suffix after the dot is "foo[1].bar". Both "[2]" and "[2]." yield the entry
            // itself. Text after ']' that does not start with '.' is ignored.
            String indexStr = accessor.Substring (1, rbidx - 1);
            rbidx += 1;
            if (accessor.Length > rbidx && '.' == accessor [rbidx])
                {
                suffix = accessor.Substring (rbidx + 1);
                hasDot = (0 < suffix.Length);
                }

            Int32 arrayIndex;
            // NumberStyles.None accepts plain digits only. A sign, spaces, "[]" or a value beyond
            // Int32 fails to parse, which is logged, and null is returned rather than thrown.
            if (!Int32.TryParse (indexStr, NumberStyles.None, CultureInfo.InvariantCulture, out arrayIndex))
                {
                ECObjects.Logger.error ("Unable to parse array index in access string \"" + accessor + "\"");
                return null;
                }

            // Only createPropertyIfNotFound decides whether the entry is created here. The struct
            // and array flags only reach the lookup of the suffix.
            structVal = ECDValueContainer.GetStructArrayEntry (this, arrayIndex, createPropertyIfNotFound, null);
            if (hasDot && null != structVal)
                return structVal.FindPropertyValue (suffix, createPropertyIfNotFound, createStructIfNotFound, createArrayIfNotFound);

            return structVal;
            }

        /// <summary>
        /// Number of elements within the array.
        /// </summary>
        public virtual Int32 Count => ECDValueContainer.GetArraySize (this);
        #endregion IECValueContainer Implementation

        #region ICollection<IECPropertyValue> Implementation
        /// <summary>
        /// Not supported. ICollection<IECPropertyValue> interface binding only support indexers requied for subscrpit operations
        /// </summary>
        public virtual Object SyncRoot => this;

        /// <summary>
        /// Not supported. ICollection<IECPropertyValue> interface binding only support indexers requied for subscrpit operations
        /// </summary>
        public virtual Boolean IsSynchronized
            {
            [return: MarshalAs (UnmanagedType.U1)] get { return false; }
            }

        /// <summary>
        /// Not supported for struct arrays.
        /// </summary>
        /// <exception cref="System.NotImplementedException">Always thrown; copying is supported only for native-backed array properties with primitive element types</exception>
        public virtual void CopyTo (Array target, Int32 index)
            {
            // Always throws, since copying struct entries into an array is not offered.
            throw ThrowingPolicy.Apply (new NotImplementedException ("CopyTo only supported for primitive native-backed array properties"));
            }
        #endregion ICollection<IECPropertyValue> Implementation

        #region IEnumerable Implementation
        /// <summary>
        /// Not supported. IEnumerable interface is not supported. Call the IECInstance GetEnumerator() method directly instead
        /// </summary>
        public virtual System.Collections.IEnumerator GetEnumerator2 ()
            {
            // The non-generic enumeration reuses the generic one, so it also skips null values.
            return GetEnumerator ();
            }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
            {
            return GetEnumerator2 ();
            }
        #endregion IEnumerable Implementation

        /// <summary>
        /// Dumps the ECInstance to the specified target.
        /// </summary>
        /// <param name="output">The output.</param>
        /// <param name="linePrefix">The line prefix.</param>
        public override void Dump (TextWriter output, String linePrefix)
            {
            base.Dump (output, linePrefix);

            // A null prefix is printed as nothing.
            if (null == linePrefix)
                linePrefix = "";

            IECArrayType arrayType = Type as IECArrayType;
            output.WriteLine ("{0}ElementType {1}", linePrefix, arrayType.ElementType.Name);

            output.WriteLine ("{0}Array Elements : ", linePrefix);
            Int32 idx = 0;

            // idx counts printed elements. It matches each element's array index only when the
            // enumeration skips no null values.
            foreach (IECPropertyValue propValue in this)
                {
                String nextLinePrefix = linePrefix + "  [" + idx + "]";
                propValue.Dump (output, nextLinePrefix);
                idx += 1;
                }
            }
        }
    }

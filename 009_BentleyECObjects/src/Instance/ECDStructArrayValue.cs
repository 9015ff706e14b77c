using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Xml.Xsl;

using System.Collections;
using System.Collections.Generic;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.Exceptions;
using ustring = System.String;


namespace Bentley.ECObjects.Instance
{
    /// <summary>
    /// An array of structs.
    /// </summary>
    public class ECDStructArrayValue : ECDValue, IECStructArrayValue
        {
        /// <summary>
        /// Cached once from the layout's fixed-count flag; every Add and InsertAt path checks it
        /// before the array can grow.
        /// </summary>
        private bool m_isFixedSize;

        /// <summary>
        /// Null entries are included only when includeNullValues is true; the public enumerators
        /// pass false unless the caller asks for all.
        /// </summary>
        internal Collection<ECDValue> GetPropertyValues(bool includeNullValues)
        {
            return BaseECDInstance.GetPropertyValues(this, includeNullValues);
        }

        /// <summary>
        /// Construct an Array with the specified index and things...
        /// </summary>
        public ECDStructArrayValue (ECDInstance instance, IECProperty ecProperty, PropertyLayout propertyLayout, int arrayIndex, ECDValue parentPropertyValue)
            : base (instance, ecProperty, propertyLayout, arrayIndex, parentPropertyValue)
            {
            // Fixed-count arrays refuse Add, InsertAt and growth through the integer indexer, so
            // this value decides which of those calls throw.
            m_isFixedSize = Layout.IsFixedCountArray;
            }

        #region IECPropertyValue Members
        /// <summary>
        /// The native value is not available for struct arrays; both the getter and the setter throw.
        /// </summary>
        public override object NativeValue
            {
            // not valid for array properties
            get
                {
                // A struct array has no single native value, so reading it throws a conversion
                // error naming the property type.
                throw new ECObjectsException.CantConvert (Property.Type.Name, "object");
                }
            set
                {
                // Setting fails the same way, so callers must edit members through Add, InsertAt,
                // RemoveAt or the indexers.
                throw new ECObjectsException.CantConvert ("object", Property.Type.Name);
                }
            }

        /// <summary>
        /// Checks if value is primitive
        /// </summary>
        public override bool IsPrimitive
            {
            get { return false; }
            }
        /// <summary>
        /// Checks if value is a struct
        /// </summary>
        public override bool IsStruct
            {
            // This false refers to the array value itself; each of its entries is a struct.
            get { return false; }
            }
        /// <summary>
        /// Checks if value is an array
        /// </summary>
        public override bool IsArray
            {
            get { return true; }
            }
        /// <summary>
        /// Checks if value is null
        /// </summary>
        public override bool IsNull
            {
            // The array value is never reported as null, even when it has no entries.
            get { return false; }
            }

        /// <summary>
        /// Container to get the contained values from -- should always return itself since it is in fact the container
        /// </summary>
        public override IECValueContainer ContainedValues
            {
            // Access strings and enumeration resolve against this object, because the array is its
            // own container.
            get { return this; }
            }
        /// <summary>
        /// The type corresponding to the value.
        /// </summary>
        public override IECType Type
            {
            get { return Property.Type; }
            }
        #endregion

        #region IECStructArrayValue Members

        /// <summary>
        /// Adds a StructValue to the array using the type of the elements of the array. Default values will be populated in the member properties
        /// </summary>
        /// <returns> A structValue with default values corresponding to the element type of the array, null if the method fails. </returns>
        /// <exception cref="ECObjectsException.ArrayFixedSize"> Thrown if the array size is fixed.
        /// <exception cref="ECObjectsException.PropertyNotFound"> Thrown when the Member type defined in the array does not exist.
        /// <exception cref="ECObjectsException.ArgumentError"> Thrown when the Member type defined provided does not match the member type the array supports
        public virtual IECPropertyValue Add()
            {
            // Checked before anything is created, so a fixed-count array is never left with a
            // half-added entry.
            if (IsFixedSize)

                throw new ECObjectsException.ArrayFixedSize((Property as IECNamed).Name);

            // The new entry goes at position Count, which appends it. Passing true creates the
            // entry, and a null member type means the array's own element type is used.
            ECDStructArrayEntryValue memberValue = ECDValueContainer.GetStructArrayEntry(this, this.Count, true, null);

            if (null != memberValue)
                {
                // Listeners hear about the count change only when an entry was actually created; a
                // null result leaves the array as it was and raises nothing.
                BaseECDInstance.OnECArrayCountChanged(this);
                }

            return memberValue;
            }

        /// <summary>
        /// Add a StructValue of the specified type to the array. Default values will be populated in the member properties (in similar fashion
        /// if the member is a struct itself).
        /// </summary>
        /// <param name="memberType">The string representation of the member type.</param>
        /// <returns>A StructValue compliant with the member type, null if the method fails.</returns>
        /// <exception cref="ECObjectsException.PropertyNotFound"> Thrown when the Member type defined in the array does not exist
        /// <exception cref="ECObjectsException.ArrayFixedSize"> Thrown if the array size is fixed.
        /// <exception cref="ECObjectsException.ArgumentError"> Thrown when the Member type defined provided does not match the member type the array supports
        /// <exception cref="ECObjectsException.PropertyNotFound"> Thrown when the Member property is not found under the array's parent class
        public virtual IECStructValue Add(string memberType)
            {
            // Names resolve first through the instance's schema, including its base-class search,
            // and only then against the array's declared element type.
            IECClass ecClass = (Instance as IECNamedValueContainer).ClassDefinition.Schema.GetClass(memberType, SchemaReferenceSearchType.BaseClasses);

            if (null != ecClass)
                return Add(ecClass);

            IECArrayType ecArrayType = Type as IECArrayType;

            if (null != ecArrayType)
                ecClass = ecArrayType.ElementType as IECClass;

            // The fallback accepts only an exact, case-sensitive match on the element class name;
            // any other name returns null instead of throwing.
            if ((null != ecClass) && (System.String.Equals(ecClass.Name, memberType)))
                return Add(ecClass);

            return null;
            }

        /// <summary>
        /// Add a StructValue of the specified type to the array. Default values will be populated in the member properties (in similar fashion
        /// if the member is a struct itself).
        /// </summary>
        /// <param name="memberType"> The IECClass definition of the member to be added to the array.</param>
        /// <returns> A StructValue compliant with the member class type, null if the method fails.</returns>
        /// <exception cref="ECObjectsException.PropertyNotFound"> Thrown when the Member type defined in the array does not exist
        /// <exception cref="ECObjectsException.ArrayFixedSize"> Thrown if the array size is fixed.
        /// <exception cref="ECObjectsException.ArgumentError"> Thrown when the Member type defined provided does not match the member type the array supports
        /// <exception cref="ECObjectsException.PropertyNotFound"> Thrown when the Member property is not found under the array's parent class
        public virtual IECStructValue Add(IECClass memberType)
            {
            if (IsFixedSize)

                throw new ECObjectsException.ArrayFixedSize((Property as IECNamed).Name);

            // Same append rule as Add(), except the entry is built for the given class rather than
            // the declared element type.
            ECDStructArrayEntryValue memberValue = ECDValueContainer.GetStructArrayEntry(this, this.Count, true, memberType);

            if (null != memberValue)
                {
                BaseECDInstance.OnECArrayCountChanged(this);
                }

            return memberValue;
            }

        /// <summary>
        /// Retrieves the property value identified by an access string, creating properties, structs and arrays as needed.
        /// </summary>
        /// <param name="accessor">Access string of the value, starting with an index in square brackets.</param>
        /// <returns>The value found for the access string.</returns>
        /// <exception cref="ECObjectsException.PropertyNotFound"> Thrown when no value can be found for the access string.</exception>
        public virtual IECPropertyValue this[string accessor]
            {
            get
                {
                // All three creation flags are true, so reading through this indexer can create
                // the entry and anything nested along the access string.
                IECPropertyValue memberValue = this.FindPropertyValue(accessor, true, true, true);

                // A null result, such as a string that does not start with '[' or an index that
                // cannot be parsed, becomes an exception here instead of being returned.
                if (null == memberValue)
                    throw new ECObjectsException.PropertyNotFound((Instance as IECNamedValueContainer).ClassDefinition, accessor);

                return memberValue;
                }
            }
        /// <summary>
        /// Retrieves the array member at a specified index. No default values will be added - The member properties may contain no values
        /// A check function is available to determine if the property has value. Use IECInstance.IsPropertyNull for this.
        /// </summary>
        /// <param name="index">Zero-based index into the array.</param>
        /// <returns>The value at the corresponding index. If the index is larger than the array size and the array is resizeable, the proper number of elements will be appended
        /// to the array and for the new elements, the function behaves as it did for the previous index.
        /// If the index is larger than the array size and the array is not resizeable, the function throws an exception
        /// <exception cref="QueryOutOfBoundsException"> Thrown when index is out of bounds
        /// <exception cref="ECObjectsException.ArrayFixedSize"> Thrown when the specified index is out of bounds and the array size is fixed.
        public virtual IECPropertyValue this[int index]
            {
            get
                {
                int arraySize = this.Count;
                // Only indexes at or past the current count need growing; smaller indexes are read
                // in place.
                if (index >= arraySize)
                    {
                    if (IsFixedSize)
                        {
                        throw new ECObjectsException.ArrayFixedSize((Property as IECNamed).Name);
                        }

                    // Index of the last existing entry, or -1 when the array is empty.
                    int added = arraySize - 1;

                    if (added < index)
                        {
                        // Number of entries to append so that index becomes valid. For example,
                        // with Count 2 and index 4, added is 1 and delta is 3, so entries 2, 3 and
                        // 4 are appended. Each Add raises its own count-change notification.
                        int delta = index - added;
                        do
                            {
                            // add our all previous entries that are not in the array yet
                            Add();
                            --delta;
                            } while (delta > 0);
                        }
                    }

                // A fresh value object is built for the slot on every access, so two reads of the
                // same index can give two distinct wrapper objects.
                return ECDValue.CreatePropertyValue(this.BaseECDInstance, this.Layout, index, this, null);
                }
            }

        /// <summary>
        /// Checks if an array has fixed number of members.
        /// </summary>
        /// <returns>True - Array is fixed size (cannot add more elements).</returns>
        public virtual bool IsFixedSize
            {
            get { return m_isFixedSize; }
            }

        /// <summary>
        /// Clears the array.
        /// </summary>
        public virtual void Clear()
            {
            // Clearing always raises the count-change notification, even when the array was
            // already empty.
            ECDValueContainer.ClearArray (this);
            BaseECDInstance.OnECArrayCountChanged(this);
            }

        /// <summary>
        /// Removes the element at the specified index. All subsequent elements are moved one index towards zero.
        /// </summary>
        /// <param name="index">The index to remove.</param>
        /// <exception cref="ECObjectsException.OutOfBounds"> Thrown when specified index is greater than the size of array.
        /// <exception cref="ECObjectsException.ArrayFixedSize">Thrown if the array size is fixed.
        public virtual void RemoveAt(int index)
            {
            // Range and fixed-size checks take place inside the container call. The notification
            // is raised only if that call returns without throwing.
            ECDValueContainer.RemoveArrayElement (this, index);
            BaseECDInstance.OnECArrayCountChanged(this);
            }

        /// <summary>
        /// Inserts a new StructValue at the specified index with the corresponding member value type.  If the specified index is one larger than the size of the array, a new StructValue is appended to the array.
        /// </summary>
        /// <param name="index">Zero-based index. All following values are moved upwards one index.</param>
        /// <exception cref="ECObjectsException.ArrayFixedSize">Thrown if the array size is already at its max limits, or if we are trying to insert elements into a fixed size array.
        /// <exception cref="ECObjectsException.OutOfBounds"> Thrown if specified index is not in the range 0 to ArraySize.
        public virtual IECPropertyValue InsertAt(int index)
            {
            // Inserting at Count is handled as an append, so Add's fixed-size check and its
            // notification apply.
            if (index == this.Count)
                {
                return Add();
                }

            if (IsFixedSize)
                {
                throw new ECObjectsException.ArrayFixedSize((Property as IECNamed).Name);
                }
            else if (index >= 0 && index < Count)
                {
                ECDStructArrayEntryValue structArrayEntryValue = null;

                // Room is opened at index first, and only then is the entry there created. If the
                // insert does not succeed, null is returned and no notification is raised.
                if (ECOStatus.Success == ECDValueContainer.InsertArrayElement (this, index))
                    {
                    structArrayEntryValue = ECDValueContainer.GetStructArrayEntry (this, index, true, null);
                    BaseECDInstance.OnECArrayCountChanged(this);
                    }

                return structArrayEntryValue;
                }

            // Reached for a negative index or one greater than Count on a resizable array.
            throw new ECObjectsException.OutOfBounds((Property as IECNamed).Name);
            }

        /// <summary>
        /// Gets an Enumerator for this container.
        /// </summary>
        public virtual IEnumerator<IECPropertyValue> GetEnumerator()
            {
            return new ECDValueEnumerator(this.BaseECDInstance.GetPropertyValues(this, false).GetEnumerator());
            }

        /// <summary>
        /// Gets an Enumerator for this container.
        /// </summary>
        public virtual IEnumerator<IECPropertyValue> GetEnumerator(bool includeAll)
            {
            return new ECDValueEnumerator(this.BaseECDInstance.GetPropertyValues(this, includeAll).GetEnumerator());
            }

        /// <summary>
        /// Removes a value contained in this IECValueContainer.
        /// If the value was not located in the container no action is taken.
        /// When a value is removed from an array, all the items in the array are shifted down and the size of the array reduced by one.
        /// </summary>
        /// <param name="propertyValue">The value to be removed.</param>
        public virtual void RemoveValue(IECPropertyValue propertyValue)
            {
            // Values that belong to another container are ignored without error.
            if (propertyValue.Container == this)
                {
                // must be an element of the array

                int count = Count;
                // The index is checked against the live count, so a value whose index no longer
                // lies within the array is skipped instead of raising RemoveAt's out-of-bounds
                // error.
                if (count > 0)
                    {
                    int arrayIndex = propertyValue.ArrayIndex;
                    if (arrayIndex >= 0 && arrayIndex < count)
                        {
                        RemoveAt(arrayIndex);
                        }
                    }
                }
            }

        /// <summary>
        /// Retrieves a property value contained in this value container.
        /// This method will return null if the property value is not found in the container.
        /// </summary>
        /// <param name="accessor">Name of the value to retrieve, as defined by its access string.</param>
        /// <remarks>An array element is accessed by enclosing its index in square brackets ('[' ']') as in "myNestedStructValue.myPrimitiveArray[3]".</remarks>
        /// <remarks>A struct is access by name with no additional delimiters as in "myNestedStruct.myStruct".</remarks>
        /// <remarks>Nesting is accomplished using a '.' (period) as a delimiter as in "myNestedStruct.myPrimitiveArray[0].myNestedStruct.myArrayOfStructs[3].myProperty"</remarks>
        public virtual IECPropertyValue GetPropertyValue(string accessor)
            {
            // no creation for this one
            return FindPropertyValue(accessor, false, false, false);
            }

        /// <summary>
        /// Retrieves a property value contained in this value container.
        /// The second boolean parameter determines whether to create a "default" property on access. Values retrieved in this manner will not be
        /// "explicitly set" for the instance -- SetValue must be called with a non-default value before the value is written.
        /// </summary>
        /// <param name="accessor">Name of the value to retrieve, as defined by its access string.</param>
        /// <param name="createPropertyIfNotFound">Whether a property should be created if not found.</param>
        /// <param name="createStructIfNotFound">Whether a struct should be created if not found.</param>
        /// <param name="createArrayIfNotFound">Whether an array should be created if not found.</param>
        /// <remarks>An array element is accessed by enclosing its index in square brackets ('[' ']') as in "myNestedStructValue.myPrimitiveArray[3]".</remarks>
        /// <remarks>A struct is access by name with no additional delimiters as in "myNestedStruct.myStruct".</remarks>
        /// <remarks>Nesting is accomplished using a '.' (period) as a delimiter as in "myNestedStruct.myPrimitiveArray[0].myNestedStruct.myArrayOfStructs[3].myProperty"</remarks>
        public virtual IECPropertyValue FindPropertyValue(string accessor, bool createPropertyIfNotFound, bool createStructIfNotFound, bool createArrayIfNotFound)
            {

            // the first character of an array member is this:
            string arrayEntryPropertyDelimiter    = "[";
            // the second delimiter is the closing array-indexer marker
            string arrayEntryPropertyEndDelimiter = "]";
            // the third delimiter indicates that another property is following
            string arrayEntryCompoundPropertyDelimiter = ".";

            // Only the form "[n]" or "[n].rest" is accepted at this level; the argument names in
            // these errors refer to the access string.
            if (null == accessor)
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "accessString");

            if (0 == accessor.Length)
                throw new ECObjectsException.ArgumentError("CantBeEmptyExceptionMessage", "accessString");

            // An accessor that starts with anything other than '[' returns null instead of
            // throwing, so callers must handle a null result.
            if (accessor[0] != arrayEntryPropertyDelimiter[0])
                return null;   // this is not possible -- the struct array can only have entries identified by index position

            // search for the index end delimiter
            int closeBracket = accessor.IndexOf(arrayEntryPropertyEndDelimiter);

            if (-1 == closeBracket)
                return null; // this is not possible -- the struct array can only have entries identified by index position

            bool foundDelimiter = false;
            string arrayEntry = null;

            // Takes the text between the brackets. For "[3].name", closeBracket is 2 and
            // embeddedAccessString is "3".
            string embeddedAccessString = accessor.Substring(1, closeBracket - 1);

            closeBracket++; // now pointing to the character after the end-delimiter

            // Only a '.' right after ']' starts a nested path; any other text after the bracket is
            // ignored. For "[3].name", arrayEntry becomes "name".
            if (accessor.Length > closeBracket && arrayEntryCompoundPropertyDelimiter[0] == accessor[closeBracket])
                {
                arrayEntry = accessor.Substring(closeBracket + 1);
                // A trailing "." with nothing after it counts as no nested path, so the entry
                // itself is returned.
                foundDelimiter = arrayEntry.Length > 0;
                }

            int arrayIndex;

            // NumberStyles.None rejects signs, whitespace and separators, so "-1" or " 3" fail to
            // parse and the entry index can never be negative.
            if (!int.TryParse(embeddedAccessString,
                              System.Globalization.NumberStyles.None,
                              CultureInfo.InvariantCulture,
                              out arrayIndex))
                {
                ECObjects.Logger.error("Unable to parse array index in access string \"" + accessor + "\"");
                return null;
                }

            // Entries are created only when createPropertyIfNotFound is true; otherwise a missing
            // entry comes back as null.
            ECDStructArrayEntryValue ecdEntryValue = ECDValueContainer.GetStructArrayEntry(this, arrayIndex, createPropertyIfNotFound, null);

            if (foundDelimiter && null != ecdEntryValue)
                {
                // The rest of the path resolves inside the entry, and the same creation flags are
                // passed on to that lookup.
                return ecdEntryValue.FindPropertyValue(arrayEntry, createPropertyIfNotFound, createStructIfNotFound, createArrayIfNotFound);
                }

            return ecdEntryValue;
            }

        /// <summary>
        /// Gets the number of elements in the array.
        /// </summary>
        public virtual int Count { get { return ECDValueContainer.GetArraySize (this); } }

        /// <summary>
        /// Returns the synchronization root for this object.
        /// </summary>
        public virtual object SyncRoot { get { return this; } }

        /// <summary>
        /// Returns whether this class is syncronized (thread-safe)
        /// </summary>
        public virtual bool IsSynchronized { get { return false; } }

        /// <summary>
        /// Copies the elements of the ArrayList to an Array, starting at a particular Array index
        /// </summary>
        /// <param name="target">Array to copy to</param>
        /// <param name="index">Starting index</param>
        public virtual void CopyTo(System.Array target, int index)
            {
            // Always throws; struct arrays do not support copying into a System.Array.
            throw ThrowingPolicy.Apply(new NotImplementedException("CopyTo only supported for primitive native-backed array properties"));
            }

        #endregion
        #region IEnumerable Members

        /// <summary>
        /// Creates an enumerator
        /// </summary>
        /// <returns>A Non-Typesafe enumerator</returns>
        /// 
        public virtual IEnumerator GetEnumerator2()
            {
            // Non-generic enumeration yields the same sequence as the generic enumerator, which
            // leaves out null entries.
            return this.GetEnumerator();    // defined by IEnumerator<IECPropertyValue
            }
        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Explicit implementation of the non-generic method.
        /// </summary>
        /// <returns></returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
            return this.GetEnumerator2();
            }

        #endregion

        public override void Dump(TextWriter output, string linePrefix)
            {
            base.Dump(output, linePrefix);

            // A null prefix is replaced only after base.Dump has already received it unchanged.
            if (null == linePrefix)
                linePrefix = "";

            IECArrayType ecArrayType = Type as IECArrayType;
            output.WriteLine("{0}ElementType {1}", linePrefix, ecArrayType.ElementType.Name);
            output.WriteLine("{0}Array Elements : ", linePrefix);

            int index = 0;
            using (IEnumerator<IECPropertyValue> iEnumerator = this.GetEnumerator())
                {
                while (iEnumerator.MoveNext())
                    {
                    IECPropertyValue ecPropertyValue = iEnumerator.Current;

                    // Each element's lines are prefixed with its position in the enumeration. Null
                    // entries are skipped, so this number can differ from the element's array
                    // index.
                    string newLinePrefix = linePrefix + "  [" + index + "]";

                    ecPropertyValue.Dump(output, newLinePrefix);

                    ++index;
                    }
                }
            }
        }
}

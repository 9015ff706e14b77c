using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Array property value that reads and changes the array stored in the owning instance; fixed
    /// or variable size comes from the layout flags.
    /// </summary>
    public class ECDArrayValue : ECDValue, IECArrayValue
        {
        private bool m_isFixedSize;
        internal Collection<ECDValue> GetPropertyValues(bool includeNullValues)
            {
            return BaseECDInstance.GetPropertyValues(this, includeNullValues);
            }

        /// <summary>
        /// Creates a new ArrayValue.
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="ecProperty"></param>
        /// <param name="propertyLayout"></param>
        /// <param name="arrayIndex"></param>
        /// <param name="parentPropertyValue"></param>
        public ECDArrayValue(ECDInstance instance, IECProperty ecProperty, PropertyLayout propertyLayout, int arrayIndex, ECDValue parentPropertyValue) : base(instance, ecProperty, propertyLayout, arrayIndex, parentPropertyValue)
            {
            // Bit 1 -- 0 indicates a variable size array, 1 a fixed size array.
            int typeFlags = (int) this.Layout.m_typeFlags >> 1 & 1;
            // Cached once; the layout flags are not read again, so a layout changed after
            // construction is not reflected.
            m_isFixedSize = (typeFlags != 0);
            }

        #region IECPropertyValue Members

        /// <override></summary>
        public override object NativeValue { get { throw new ECObjectsException.CantConvert((Property.Type as IECNamed).Name, "object"); } set { throw new ECObjectsException.CantConvert("object", (Property.Type as IECNamed).Name); } }

        /// <override></summary>
        public override bool IsPrimitive { get { return false; } }
        /// <override></summary>
        public override bool IsStruct { get { return false; } }
        /// <override></summary>
        public override bool IsArray { get { return true; } }
        /// <override></summary>
        public override bool IsNull { get { return false; } }
        
        /// <override></summary>
        public override IECValueContainer ContainedValues { get { return this; } }

        /// <override></summary>
        public override IECType Type { get { return Property.Type; } }

        /// <override></summary>
        public override void SetToNull()
            {
            // An array cannot be set to null.
            }

        /// <override></summary>
        public override void SetArrayIndex(int arrayIndex)
            {
            // The documentation says that you cannot not call SetArrayIndex on an array type.
            if (Bentley.ECObjects.ECObjects.Logger.isSeverityEnabled(Bentley.Logging.SEVERITY.DEBUG))
                {
                // Only logs the caller's stack so wrong calls can be traced; the index of an array
                // value never changes.
                StackTrace st = new StackTrace();
                Bentley.ECObjects.ECObjects.Logger.debug("ECDArrayValue.SetArrayIndex() was incorrectly called from the following.\n" + st.ToString());             
                }
            }

        #endregion // IECPropertyValue Members

        #region IECStructValue Members

        /// <summary>
        /// Gets or sets the property value with the given accessor.
        /// </summary>
        /// <param name="accessor">AccessString.</param>
        /// <returns>The property value of the property specified by the accessor. Never returns NULL.</returns>
        /// <exception cref="ECObjectsException.PropertyNotFound">Thrown if the schema does not contain the property.</exception>
        /// <exception cref="ECObjectsException.InvalidType">Thrown if this container is a primitive or array type.</exception>
        public virtual IECPropertyValue this[string accessor] 
            {
            get 
                { 
                IECPropertyValue returnValue = FindPropertyValue(accessor, true, true, true);
                if (null == returnValue)
                    throw new ECObjectsException.PropertyNotFound(((IECNamedValueContainer)Instance).ClassDefinition, accessor);
                return returnValue;
                }
            }

        /// <summary>
        /// Gets the value at the given array index.  Getting the value will cause the array size to be increased if
        /// the index is greater than the current size.  If the array is fixed size an exception is thrown.
        /// Example:
        /// IECPropertyValue pv = array.GetValueAt( 3 );
        /// </summary>
        /// <param name="index">0 based index.</param>
        /// <returns>The value at the given index.</returns>
        /// <exception cref="ECObjectsException.ArrayFixedSize"></exception>
        public virtual IECPropertyValue this[int index] 
            {
            get 
                {
                // Reading past the end grows a variable-size array; for example with Count 2 and
                // index 4, three entries are added so that index 4 exists.
                int circa = Count;
                if (index >= circa)
                    {
                    if (IsFixedSize)
                        throw new ECObjectsException.ArrayFixedSize(Property.Name);

                    // Since index is at least Count here, stepOne is always less than index and
                    // the loop runs index - Count + 1 times.
                    int stepOne = circa - 1;
                    if (stepOne < index)
                        {
                        int stepTwo = index - stepOne;
                        do
                            {
                            Add();
                            --stepTwo;
                            }
                        while (stepTwo > 0);
                        }
                    }
                // In range, or now grown into range; a fixed-size array has already thrown for an
                // index at or past Count.
                return ECDValue.CreatePropertyValue(this.BaseECDInstance, this.Layout, index, this, null);
                }
            }

        /// <summary>
        /// Returns TRUE if the array is fixed in size. If a member is set at an index that is larger than the array size an exception is thrown. 
        /// </summary>
        public virtual bool IsFixedSize { get { return m_isFixedSize; } }

        /// <summary>
        /// Removes all entries from the array, leaving the array with size 0. An exception is thrown if the array is fixed size.
        /// </summary>
        /// <exception cref="ECObjectsException.ArrayFixedSize"></exception>
        public virtual void Clear()
            {
            // Listeners are told of the size change after the storage is cleared.
            ECDValueContainer.ClearArray(this);
            this.Instance.OnECArrayCountChanged(this);
            }
        /// <summary>
        /// Adds a new value to the end of the array, incrementing the size of the array. An exception is thrown if the array is fixed size.
        /// </summary>
        /// <exception cref="ECObjectsException.ArrayFixedSize"></exception>
        public virtual IECPropertyValue Add()
            {
            if (IsFixedSize)
                throw new ECObjectsException.ArrayFixedSize(Property.Name);

            // Appends at index Count, which creates the entry; listeners are notified only if one
            // was created.
            IECPropertyValue newValue = ECDValueContainer.GetPrimitiveArrayEntry(this, Count, true);
            if (null != newValue)
                this.Instance.OnECArrayCountChanged(this);
            
            return newValue;
            }
        /// <summary>
        /// Remove the value at the given index. An exception is thrown if the array is fixed size.
        /// </summary>
        /// <param name="index">0 based index.</param>
        /// <exception cref="ECObjectsException.ArrayFixedSize"></exception>
        /// <exception cref="ECObjectsException.OutOfBounds"></exception>
        public virtual void RemoveAt(int index) 
            { 
            ECDValueContainer.RemoveArrayElement(this, index); 
            this.Instance.OnECArrayCountChanged(this);
            }
        /// <summary>
        /// Inserts a new value at the given index. An exception is thrown if the array is fixed size.
        /// </summary>
        /// <param name="index">0 based index.</param>
        /// <exception cref="ECObjectsException.ArrayFixedSize"></exception>
        /// <exception cref="ECObjectsException.OutOfBounds"></exception>
        public virtual IECPropertyValue InsertAt(int index) 
            {
            // Inserting at Count is an append and is checked for fixed size by Add.
            if (index == Count)
                return Add();

            if (IsFixedSize)
                throw new ECObjectsException.ArrayFixedSize(Property.Name);

            ECDValue returnValue = null;
            // Valid insert positions run from 0 to Count - 1 here; a negative index or one past
            // Count throws OutOfBounds.
            if (index >= 0 && index < Count)
                {
                if (ECOStatus.Success == ECDValueContainer.InsertArrayElement(this, index))
                    {
                    // Returns the new entry at the position where it was inserted; it stays null
                    // if the insert fails, and then no change is reported.
                    returnValue = ECDValueContainer.GetPrimitiveArrayEntry(this, index, true);
                    this.Instance.OnECArrayCountChanged(this);
                    }
                return returnValue;
                }
            throw new ECObjectsException.OutOfBounds(Property.Name);
            }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// Nonnull Values.
        /// </summary>
        /// <returns>An IEnumerator object that can be used to iterate through the collection.</returns>
        public virtual IEnumerator<IECPropertyValue> GetEnumerator() { return new ECDValueEnumerator(this.BaseECDInstance.GetPropertyValues(this, false).GetEnumerator()); }
        /// <summary>
        /// Returns an enumerator that iterates through a collection. 
        /// </summary>
        /// <param name="includeAll">Iterate all values or only non-null values.</param>
        /// <returns>An IEnumerator object that can be used to iterate through the collection.</returns>
        public virtual IEnumerator<IECPropertyValue> GetEnumerator(bool includeAll) { return new ECDValueEnumerator(this.BaseECDInstance.GetPropertyValues(this, includeAll).GetEnumerator()); }
        /// <summary>
        /// Attempts to remove the corresponding value from the IECValueContainer.
        /// </summary>
        /// <param name="propertyValue">The property to remove.</param>
        /// <remarks>It is an error to try to remove a struct or array entry. If the container is a struct or primitive type does nothing.</remarks>
        public virtual void RemoveValue(IECPropertyValue propertyValue) { if (propertyValue.Container == this) RemoveAt(propertyValue.ArrayIndex); }
        public virtual IECPropertyValue GetPropertyValue(string accessor) { return FindPropertyValue(accessor, false, false, false); }
        public virtual IECPropertyValue FindPropertyValue(string accessor, bool createPropertyIfNotFound, bool createStructIfNotFound, bool createArrayIfNotFound) 
            {
            // A null or empty accessor throws, while one that is merely malformed returns null.
            if (null == accessor)
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "accessString");
            if (0 == accessor.Length)
                throw new ECObjectsException.ArgumentError("CantBeEmptyExceptionMessage", "accessString");

            // If it doesn't start with '[' it can't be for an array element.
            if (accessor[0] != '[')
                return null;
            
            // Accepts only the exact form "[n]"; anything after the closing bracket returns null.
            int closingBracketPos = accessor.IndexOf(']');
            if (-1 == closingBracketPos)
                return null;
            
            int result;
            string indexString = accessor.Substring(1, closingBracketPos - 1);
            if (accessor.Length > closingBracketPos + 1)
                return null;

            // NumberStyles.None rejects signs, spaces and separators, so "[-1]" and "[ 2]" fail;
            // an index larger than an int also fails.
            if (!int.TryParse(indexString, NumberStyles.None, CultureInfo.InvariantCulture, out result))
                {
                Bentley.ECObjects.ECObjects.Logger.error("Unable to parse array index in access string \"" + accessor + "\"");
                return null;
                }
            
            // The index is not checked against Count, so range handling is left to the value
            // creation.
            return ECDValue.CreatePropertyValue(this.BaseECDInstance, this.Layout, result, this, null);
            }

        #endregion

        #region ICollection Members

        /// <summary>
        /// Gets the number of elements currently in the array.
        /// </summary>
        /// <returns>Size of the array.</returns>
        public virtual int Count { get { return ECDValueContainer.GetArraySize(this); } }
        /// <remarks>ECDArrayValue isn't thread safe, so this is just this.</remarks>
        public virtual object SyncRoot { get { return this; } }
        /// <remarks>ECDArrayValue isn't thread safe so this is always false. If you need access to an array in a thread safe manner see the IECValueContainerSync interface.</remarks>
        public virtual bool IsSynchronized { get { return false; } }
        public virtual void CopyTo(Array target, int index)
            {
            if (target == null)
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "target");
            if (index < 0)
                throw new ECObjectsException.ArgumentError("OutOfRangeExceptionMessage", "targetIndex");
            // Every element must fit: for example with a target of length 5 and Count 3, the
            // largest valid index is 2.
            if (target.Rank != 1 || index > target.Length || index + this.Count > target.Length)
                throw new ECObjectsException.ArgumentError("IncorrectArrayExceptionMessage", "target");

            int counter = 0;
            // Only int, string and object targets are supported; any other element type throws
            // InvalidCastException.
            System.Type elementType = target.GetType().GetElementType();

            if (elementType == typeof(int))
                {
                // Enumeration skips null values, so null entries are not copied and later elements
                // shift toward index.
                foreach (IECPropertyValue value in this)
                    target.SetValue(value.IntValue, counter++ + index);
                }
            else if (elementType == typeof(string))
                {
                foreach (IECPropertyValue value in this)
                    target.SetValue(value.StringValue, counter++ + index);
                }
            else if (elementType == typeof(object))
                {
                foreach (IECPropertyValue value in this)
                    target.SetValue(value.NativeValue, counter++ + index);
                }
            else
                {
                throw new InvalidCastException();
                }
            }
        #endregion

        #region IEnumerator Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }

        #endregion

        #region IDump Members
        /// <override></summary>
        public override void Dump(System.IO.TextWriter output, string linePrefix)
            {
            base.Dump(output, linePrefix);
            
            if (null == linePrefix)
                linePrefix = "";

            IECArrayType arrayType = Type as IECArrayType;
            
            // Assumes Type is an array type whose element type is named.
            output.WriteLine("{0}ElementType {1}", linePrefix, (arrayType.ElementType as IECNamed).Name);
            output.WriteLine("{0}Array Elements : ", linePrefix);            
            int index = 0;
            // Enumeration skips null entries, so the printed numbers run in order and can differ
            // from the real array indexes.
            foreach (IECPropertyValue val in this)
                {
                string elPrefix = linePrefix + "  [" + index + "]";
                output.WriteLine("{0} : {1}", elPrefix, val.StringValue);
                ++index;
                }
            }
        #endregion
        }
    }

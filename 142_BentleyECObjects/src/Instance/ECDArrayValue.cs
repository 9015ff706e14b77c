/*
 * Presents one array property of an in-memory EC instance as a collection of property values that
 * can be read by index. It holds no element data itself. Count, Add, Clear, RemoveAt and
 * enumeration all call back into BaseECDInstance, so each call sees the instance's current state.
 * Elements are reached through the integer indexer, which grows a non-fixed array on demand, or
 * through "[n]" access strings parsed in FindPropertyValue. Both hand out values built by
 * ECDValue.CreatePropertyValue with this array as parent. The array node has no scalar value of
 * its own: NativeValue throws, IsNull is always false, and CopyTo converts elements into an Int32,
 * String or Object array.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

using Bentley.Serialization;
using Bentley.Collections;
using Bentley.ECObjects.Supplemental;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Properties;
using Bentley.Exceptions;
using Bentley.ECObjects.Serialization;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Array node in the value tree; it is its own IECValueContainer, so ContainedValues returns
    /// this.
    /// </summary>
    public class ECDArrayValue : ECDValue, IECArrayValue
        {
        /// <summary>
        /// Delegates to the owning instance and passes includeNullValues straight through; this
        /// flag is the only difference between the two GetEnumerator overloads.
        /// </summary>
        internal List<ECDValue> GetPropertyValues([MarshalAs(UnmanagedType.U1)] bool includeNullValues)
            {
            return BaseECDInstance.GetPropertyValues(this, includeNullValues);
            }

        /// <summary>
        /// Read once in the constructor from the owning instance and not updated afterwards, so Add
        /// and the growing indexer use the setting as it was when this object was created.
        /// </summary>
        private bool m_isFixedSize;
        
        public ECDArrayValue (ECDInstance instance, IECProperty ecProperty, PropertyLayout propertyLayout, int arrayIndex, ECDValue parentPropertyValue)
            : base (instance, ecProperty, propertyLayout, arrayIndex, parentPropertyValue)
            {
            m_isFixedSize = instance.IsFixedSizeArray (this);
            }

        public override object NativeValue
            {
            get
                {
                // Throws in both directions, because an array has no single native value; elements
                // are reached through the indexers or by enumeration.
                throw new ECObjectsException.CantConvert(this.Property.Type.Name, "object");
                }
            
            set
                {
                throw new ECObjectsException.CantConvert("object", this.Property.Type.Name);
                }
            }

        public override bool IsPrimitive
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return false; }
            }

        public override bool IsStruct
            {
            [return: MarshalAs(UnmanagedType.U1)] 
            get { return false; }
            }

        public override bool IsArray
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return true; }
            }

        /// <summary>
        /// Always false, so an array node never reports null, and SetToNull below leaves it
        /// unchanged.
        /// </summary>
        public override bool IsNull
            {
            [return: MarshalAs(UnmanagedType.U1)] 
            get { return false; }
            }

        public override IECValueContainer ContainedValues
            {
            get { return this; }
            }

        public override Bentley.ECObjects.Schema.IECType Type
            {
            get { return this.Property.Type; }
            }

        public override void SetToNull()
            { 
            }

        /// <summary>
        /// Any call is treated as misuse: the index is not stored, and when debug logging is on,
        /// the caller's stack trace is written to the log.
        /// </summary>
        public override void SetArrayIndex(int arrayIndex)
            {
            if (ECObjects.Logger.isSeverityEnabled(Bentley.Logging.SEVERITY.DEBUG))
                {
                StackTrace stackTrace = new StackTrace();
                ECObjects.Logger.debug(String.Format(CultureInfo.InvariantCulture, "ECDArrayValue.SetArrayIndex() was incorrectly called from the following.\n{0}", stackTrace.ToString()));
                }
            }

        public override IECPropertyValue Clone(IECValueContainer container)
            {
            return null;
            }

        #region IECValueContainer Members
        public virtual IECPropertyValue this[string accessor]
            {
            get
                {
                // Uses FindPropertyValue with every create flag set and turns a null result into
                // PropertyNotFound. A null result means the access string is not of the form
                // "[n]". The exception is reported against the owning instance's class.
                IECPropertyValue nodeProperty = FindPropertyValue(accessor, true, true, true);
                if (null == nodeProperty)
                    {
                    throw new ECObjectsException.PropertyNotFound(((IECNamedValueContainer)this.Instance).ClassDefinition, accessor);
                    }
                return nodeProperty;
                }
            }
        #endregion

        #region IECArrayValue Members

        /// <summary>
        /// Gets the <see cref="Bentley.ECObjects.Instance.IECPropertyValue"/> at the specified index.
        /// </summary>
        /// <param name="index"> Index.</param>
        public virtual IECPropertyValue this[int index]
            {
            get 
                {
                // Reading past the end grows the array instead of throwing, unless it is fixed
                // size. Example: Count 3 and index 5 give oldLength 2 and numExtraElements 3, so
                // Add runs three times and Count becomes 6, which makes index 5 valid. When index
                // equals Count, one element is added. A negative index skips growth and goes
                // straight to CreatePropertyValue.
                int count = Count;

                if (index >= count)
                    {
                    if (IsFixedSize)
                        {
                        throw new ECObjectsException.ArrayFixedSize (this.Property.Name);
                        }
                    
                    int oldLength = count - 1;

                    if (oldLength < index)
                        {
                        int numExtraElements = index - oldLength;
                        do
                            {
                            this.Add();
                            } while (--numExtraElements > 0);
                        }
                    }

                return ECDValue.CreatePropertyValue (this.BaseECDInstance, this.Layout, index, this, null);
                }
            }

        public virtual bool IsFixedSize
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return m_isFixedSize; }
            }

        public virtual void Clear()
            {
            // Removes every element starting at index 0 through the owning instance; Count is read
            // once, before any removal.
            BaseECDInstance.RemoveArrayElements(this.Layout, 0, (UInt32)this.Count);
            }

        public virtual IECPropertyValue Add()
            {
            // Appends at index Count by asking the instance for a primitive array entry with
            // creation enabled. The count-changed notification is raised only when an entry comes
            // back; a null result is returned to the caller as is.
            if (IsFixedSize)
                {
                throw new ECObjectsException.ArrayFixedSize (this.Property.Name);
                }
            int index = Count;
            IECPropertyValue value = this.BaseECDInstance.GetPrimitiveArrayEntry (this, index, true);
            if (null != value)
                {
                BaseECDInstance.OnECArrayCountChanged (this); 
                }
            return value;
            }

        public virtual void RemoveAt(int index)
            {
            // Removes one element; the index is cast to UInt32, so no sign check happens here.
            BaseECDInstance.RemoveArrayElements (this.Layout, (UInt32)index, 1);
            }

        #endregion

        #region IEnumerable Member

        public virtual IEnumerator<IECPropertyValue> GetEnumerator()
            {
            // Passes false, so this enumerator, and everything built on it (CopyTo, Dump,
            // foreach), uses GetPropertyValues with includeNullValues false.
            List<ECDValue> memValues = this.GetPropertyValues(false);
            return new ECDValueEnumerator (memValues.GetEnumerator()); 
            }

        public virtual IEnumerator<IECPropertyValue> GetEnumerator([MarshalAs(UnmanagedType.U1)] bool includeAll)
            {
            List<ECDValue> memValues = this.GetPropertyValues(includeAll);
            return new ECDValueEnumerator (memValues.GetEnumerator()); 
            }

        public virtual void RemoveValue(IECPropertyValue propertyValue)
            {
            // Only values whose Container is this array are removed, by their ArrayIndex; values
            // from other containers are ignored without error.
            if (propertyValue.Container == this)
                {
                this.RemoveAt(propertyValue.ArrayIndex);
                }
            }

        public virtual IECPropertyValue GetPropertyValue(string accessor)
            {
            // Lookup with every create flag false. FindPropertyValue below does not consult those
            // flags, so the result matches the string indexer except that null is returned instead
            // of an exception.
            return FindPropertyValue (accessor, false, false, false);
            }

        public virtual IECPropertyValue FindPropertyValue(string accessor, [MarshalAs(UnmanagedType.U1)] bool createPropertyIfNotFound, [MarshalAs(UnmanagedType.U1)] bool createStructIfNotFound, [MarshalAs(UnmanagedType.U1)] bool createArrayIfNotFound)
            {
            // Accepts only a bare "[n]" access string. Example: "[3]" gives rBracket 2 and num
            // "3"; the length 3 is not greater than rBracket + 1, so index 3 is parsed. "[3].Name"
            // returns null because text follows the bracket. "[-1]", "[ 3]" and "[]" fail TryParse
            // with NumberStyles.None, which allows digits only, and are logged as errors. Unlike
            // the integer indexer, this path does not bounds-check the index or grow the array.
            if (null == accessor)
                {
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "accessString");
                }

            if (0 == accessor.Length)
                {
                throw new ECObjectsException.ArgumentError("CantBeEmptyExceptionMessage", "accessString");
                }

            if (accessor[0] != '[')
                {
                return null;
                }

            int rBracket = accessor.IndexOf(']');
            if (-1 == rBracket)
                {
                return null;
                }

            int index;
            string num = accessor.Substring(1, rBracket - 1);
            if (accessor.Length > (rBracket + 1))
                {
                return null;
                }

            if (!Int32.TryParse( num, NumberStyles.None, CultureInfo.InvariantCulture, out index))
                {
                ECObjects.Logger.error("Unable to parse array index in access string \"" + accessor + "\"");
                return null;
                }

            return CreatePropertyValue(this.BaseECDInstance, this.Layout, index, this, null);
            }

        #endregion

        public virtual int Count
            {
            // Asked from the instance on every read, so it changes as Add, Clear and RemoveAt run.
            get { return this.BaseECDInstance.GetArraySize (this); }
            }

        public virtual object SyncRoot
            {
            get { return this; }
            }

        public virtual bool IsSynchronized
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get { return false; }
            }

        public virtual void CopyTo(Array target, int index)
            {
            // Validates before writing anything. Only one-dimensional arrays are accepted, and
            // Count + index must fit. Example: Count 3 copied into a 5-slot array at index 2
            // passes, since 3 + 2 = 5, while index 3 throws.
            if (target == null)
                {
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "target");
                }
            if (index < 0)
                {
                throw new ECObjectsException.ArgumentError("OutOfRangeExceptionMessage", "targetIndex");
                }
            if (target.Rank != 1 || index > target.Length || (Count + index) > target.Length)
                {
                throw new ECObjectsException.ArgumentError("IncorrectArrayExceptionMessage", "target");
                }

            // x counts the elements written, so the k-th enumerated element lands at target[index
            // + k]. The branch depends on the target's element type: Int32 takes IntValue, String
            // takes StringValue and Object takes NativeValue. Any other element type throws
            // InvalidCastException before anything is written.
            int x = 0;
            // Test for type
            if (typeof (Int32) == target.GetType().GetElementType())
                {
                using (IEnumerator<IECPropertyValue> enumerator = GetEnumerator())
                    {
                    while (enumerator.MoveNext())
                        {
                        IECPropertyValue propertyValue = enumerator.Current;
                        target.SetValue (propertyValue.IntValue, x++ + index);
                        }
                    }
                }
            else if (typeof (String) == target.GetType().GetElementType())
                {
                using (IEnumerator<IECPropertyValue> enumerator = GetEnumerator())
                    {
                    while (enumerator.MoveNext())
                        {
                        IECPropertyValue propertyValue = enumerator.Current;
                        target.SetValue (propertyValue.StringValue, x++ + index);
                        }
                    }
                }
            else if (typeof (Object) == target.GetType().GetElementType())
                {
                using (IEnumerator<IECPropertyValue> enumerator = GetEnumerator())
                    {
                    while (enumerator.MoveNext())
                        {
                        IECPropertyValue propertyValue = enumerator.Current;
                        target.SetValue (propertyValue.NativeValue, x++ + index);
                        }
                    }
                }
            else
                {
                throw new InvalidCastException();
                }
            }

        #region IEnumerable Member


        public virtual IEnumerator GetEnumerator2()
            {
            // Non-generic enumeration is routed to the generic GetEnumerator, so both yield the
            // same elements.
            return this.GetEnumerator();
            }

        IEnumerator IEnumerable.GetEnumerator()
            {
            return this.GetEnumerator2 ();
            }
        #endregion
        
        public override void Dump(TextWriter output, string linePrefix)
            {
            // After the base dump, prints the element type taken from the array type, then one
            // line per enumerated element with its position in the enumeration, such as "  [0] :
            // text". A null linePrefix is treated as empty.
            base.Dump(output, linePrefix);

            if (null == linePrefix) linePrefix = "";
            
            IECArrayType ts = this.Type as IECArrayType;
            output.WriteLine ("{0}ElementType {1}", linePrefix, ts.ElementType.Name);
            
            output.WriteLine ("{0}Array Elements : ", linePrefix);
            int index = 0;
            foreach (IECPropertyValue eh in this)
                {
                String indexString = linePrefix + "  [" + index + "]";
                output.WriteLine ("{0} : {1}", indexString, eh.StringValue);
                ++index;
                }
            }
        }
    }

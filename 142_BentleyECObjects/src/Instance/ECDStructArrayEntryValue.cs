/*
 * Represents one element of a struct array as a container of named property values. The struct
 * class is passed in through the constructor and is reported as both Type and ClassDefinition.
 * Lookups first load the element's own instance from the owning instance's memory at this layout
 * and array index. They then search that instance with this entry as parent. Enumeration and
 * dumping go through the owning instance, with this entry passed in as the node.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;

using Bentley.Serialization;
using Bentley.ECObjects.Supplemental;
using Bentley.Geometry.Common;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Formatting;
using Bentley.ECObjects.Properties;
using Bentley.ECObjects.Instance;
using Bentley.Collections;
using Bentley.Exceptions;


namespace Bentley.ECObjects.Instance
    {
    public class ECDStructArrayEntryValue : ECDValue, IECStructValue
        {
        internal List<ECDValue> GetPropertyValues([MarshalAs(UnmanagedType.U1)] bool includeNullValues)
            {
            return BaseECDInstance.GetPropertyValues(this, includeNullValues);
            }

        /// <summary>
        /// Class of the struct element, set once at construction and returned by Type and
        /// ClassDefinition.
        /// </summary>
        private IECClass m_type;

        public ECDStructArrayEntryValue(ECDInstance instance, IECProperty ecProperty, PropertyLayout propertyLayout, int arrayIndex, ECDValue parentPropertyValue, IECClass type)
            : base (instance, ecProperty, propertyLayout, arrayIndex, parentPropertyValue)
            {
            m_type = type;
            }

        public override object NativeValue
            {
            get
                {
                // Returns this entry itself as its container; assigning a native value always
                // throws CantConvert.
                return this.ContainedValues;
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
            get { return true; }
            }

        public override bool IsNull
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return false; }
            }

        public override IECValueContainer ContainedValues
            {
            get { return this; }
            }

        public override IECType Type
            {
            get { return this.m_type; }
            }

        #region IECValueContainer Members
        public virtual IECClass ClassDefinition
            {
            get { return this.m_type; }
            }

        public virtual string GetAsString(string accessString)
            {
            // Goes through the string indexer, so a missing property throws PropertyNotFound
            // instead of returning null; SetAsString behaves the same way.
            return this[accessString].StringValue;
            }

        public virtual void SetAsString(string accessString, string value)
            {
            this[accessString].StringValue = value;
            }

        public virtual IECPropertyValue this[string accessor]
            {
            get
                {
                // All create flags are set. A null result throws PropertyNotFound naming the
                // owning instance's class, not m_type.
                IECPropertyValue nodeProperty = FindPropertyValue(accessor, true, true, true);
                if (null == nodeProperty)
                    {
                    throw new ECObjectsException.PropertyNotFound(((IECNamedValueContainer)this.Instance).ClassDefinition, accessor);
                    }
                return nodeProperty;
                }
            }

        public virtual IEnumerator<IECPropertyValue> GetEnumerator()
            {
            // Passes false for includeNullValues; the overload below lets the caller choose.
            List<ECDValue> memValues = this.GetPropertyValues(false);
            return new ECDValueEnumerator (memValues.GetEnumerator()); 
            }

        public virtual IEnumerator<IECPropertyValue> GetEnumerator([MarshalAs(UnmanagedType.U1)] bool includeAll)
            {
            List<ECDValue> memValues = this.GetPropertyValues(includeAll);
            return new ECDValueEnumerator (memValues.GetEnumerator()); 
            }

        /// <summary>
        /// Does nothing; no value is removed from a struct entry through this method.
        /// </summary>
        public virtual void RemoveValue(IECPropertyValue propertyValue)
            {
            }

        public virtual IECPropertyValue GetPropertyValue(string accessor)
            {
            return FindPropertyValue(accessor, false, false, false);
            }

        public virtual IECPropertyValue FindPropertyValue(string accessor, [MarshalAs(UnmanagedType.U1)] bool createPropertyIfNotFound, [MarshalAs(UnmanagedType.U1)] bool createStructIfNotFound, [MarshalAs(UnmanagedType.U1)] bool createArrayIfNotFound)
            {
            // Need to get the value from nativepersistence
            Object structValue;
            // Loads the struct element's instance at this ArrayIndex. Any status other than
            // Success returns null, which the string indexer turns into PropertyNotFound. A loaded
            // object that is not an ECDInstance is passed on as null.
            if (ECOStatus.Success != BaseECDInstance.GetStructArrayValueFromMemory (out structValue, this.Layout, (UInt32)this.ArrayIndex))
                {
                return null;
                }
            return ECDValue.FindPropertyValue(structValue as ECDInstance, this, accessor, createPropertyIfNotFound, createStructIfNotFound, createArrayIfNotFound);
            }
        #endregion

        #region IEnumerable Member


        public virtual IEnumerator GetEnumerator2()
            {
            return this.GetEnumerator();
            }

        IEnumerator IEnumerable.GetEnumerator()
            {
            return this.GetEnumerator2 ();
            }
        #endregion

        public override void Dump(TextWriter output, string linePrefix)
            {
            // Prints the base details first, then this entry's properties.
            base.Dump(output, linePrefix);

            DumpProperties (output, linePrefix, this);
            }
        }
    }

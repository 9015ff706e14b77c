/*
 * Represents an embedded struct property of an instance as a container of its member values.
 * Unlike a struct array entry, it loads no separate instance. Lookups search BaseECDInstance
 * directly with this value as the parent node, and enumeration asks the same instance for values
 * under this node. Its class is the property's type, cast to IECClass each time it is asked for.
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
using Bentley.ECObjects.XML;
using Bentley.Exceptions;
using Bentley.ECObjects.Serialization;

namespace Bentley.ECObjects.Instance
    {
    internal class ECDStructValue : ECDValue, IECStructValue
        {
        internal List<ECDValue> GetPropertyValues([MarshalAs(UnmanagedType.U1)] bool includeNullValues)
            {
            return BaseECDInstance.GetPropertyValues(this, includeNullValues);
            }

        public ECDStructValue (ECDInstance instance, IECProperty ecProperty, PropertyLayout propertyLayout, int arrayIndex, ECDValue parentPropertyValue)
            : base(instance, ecProperty, propertyLayout, arrayIndex, parentPropertyValue)
            {
            }

        public override object NativeValue
            {
            get
                {
                // The struct node is its own container, so NativeValue returns this; setting it
                // always throws CantConvert.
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
            // Always false, so a struct value never reports null.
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
        #region IECValueContainer Member

        public virtual Bentley.ECObjects.Schema.IECClass ClassDefinition
            {
            // Casts the property type, so a property whose type is not an IECClass throws
            // InvalidCastException here.
            get { return (IECClass)this.Type; }
            }

        public virtual string GetAsString(string accessString)
            {
            // Goes through the indexer, so missing members throw PropertyNotFound; SetAsString
            // behaves the same way.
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
                // All create flags are set; a null result throws PropertyNotFound against the
                // owning instance's class.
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
        /// Does nothing; no member is removed through this method.
        /// </summary>
        public virtual void RemoveValue(IECPropertyValue propertyValue)
            {
            }

        public virtual IECPropertyValue GetPropertyValue(string accessor)
            {
            return FindPropertyValue (accessor, false, false, false);
            }

        public virtual IECPropertyValue FindPropertyValue(string accessor, [MarshalAs(UnmanagedType.U1)] bool createPropertyIfNotFound, [MarshalAs(UnmanagedType.U1)] bool createStructIfNotFound, [MarshalAs(UnmanagedType.U1)] bool createArrayIfNotFound)
            {
            // Searches the owning instance directly, passing this value as the parent node along
            // with the caller's create flags.
            return ECDValue.FindPropertyValue(this.BaseECDInstance, this, accessor, createPropertyIfNotFound, createStructIfNotFound, createArrayIfNotFound);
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
            // Prints the base details first, then every member property via DumpProperties.
            base.Dump(output, linePrefix);

            DumpProperties (output, linePrefix, this);
            }
        }
    }

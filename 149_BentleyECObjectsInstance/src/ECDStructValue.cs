using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Value of a struct property; it is also the container for the struct's members, which are
    /// looked up through the owning instance.
    /// </summary>
    internal class ECDStructValue : ECDValue, IECStructValue
        {
        internal Collection<ECDValue> GetPropertyValues(bool includeNullValues)
            {
            // Member values come from the owning instance's storage; this object keeps none of its
            // own.
            return BaseECDInstance.GetPropertyValues(this, includeNullValues);
            }

        /// <summary>
        /// Creates a new StructValue
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="ecProperty"></param>
        /// <param name="propertyLayout"></param>
        /// <param name="arrayIndex"></param>
        /// <param name="parentPropertyValue"></param>
        public ECDStructValue(ECDInstance instance, IECProperty ecProperty, PropertyLayout propertyLayout, int arrayIndex, ECDValue parentPropertyValue) : base(instance, ecProperty, propertyLayout, arrayIndex, parentPropertyValue)
            {
            }

        #region IECStructValue Members

        /// <override></summary>
        public override object NativeValue { get { return ContainedValues; } set { throw new ECObjectsException.CantConvert("object", (Property.Type as IECNamed).Name); } }

        /// <summary>
        /// A struct is never null and exposes itself as its contained values, so callers can always
        /// descend into it.
        /// </summary>
        public override bool IsPrimitive { get { return false; } }
        public override bool IsStruct { get { return true; } }
        public override bool IsNull { get { return false; } }
        public override IECValueContainer ContainedValues { get { return this; } }
        public override IECType Type { get { return Property.Type; } }
        /// <summary>
        /// The cast assumes the property type of a struct property is a class.
        /// </summary>
        public virtual IECClass ClassDefinition { get { return (IECClass)Type; } }

        /// <summary>
        /// Gets the value for the value pointed to by accessString.
        /// </summary>
        /// <param name="accessString">String representing the access to the value</param>
        public virtual string GetAsString(string accessString) { return this[accessString].StringValue; }
        /// <summary>
        /// Sets the value pointed to by accessString
        /// </summary>
        /// <param name="accessString">String representing the access to the value</param>
        /// <param name="value">to set</param>
        /// <exception cref="ECObjectsException.InvalidType">Thrown if property name is invalid or of the incorrect type</exception>
        public virtual void SetAsString(string accessString, string value) { this[accessString].StringValue = value; }
        /// <summary>
        /// Gets or sets the property value with the given accessor.
        /// </summary>
        /// <param name="accessor">AccessString.</param>
        /// <returns>The property value of the property specified by the accessor. Never returns NULL.</returns>
        /// <exception cref="ECObjectsException.PropertyNotFound">Thrown if the schema does not contain the property.</exception>
        public virtual IECPropertyValue this[string accessor]
            {
            get 
                { 
                // Creates missing members, structs and arrays on the way, so a null result means
                // the access string names nothing in the class.
                IECPropertyValue returnValue = FindPropertyValue(accessor, true, true, true);
                if (null == returnValue)
                    throw new ECObjectsException.PropertyNotFound(this.ClassDefinition, accessor);
                return returnValue;
                }
            }
        /// <summary>
        /// return an Enumerator that iterates through a collection.
        /// Nonnull Values.
        /// </summary>
        /// <returns>An IEnumerator object that can be used to iterate through the collection.</returns>
        public virtual IEnumerator<IECPropertyValue> GetEnumerator() { return new ECDValueEnumerator(this.BaseECDInstance.GetPropertyValues(this, false).GetEnumerator()); }
        /// <summary>
        /// return an Enumerator that iterates through a collection. 
        /// </summary>
        /// <param name="includeAll">Iterate all values or only non-null values.</param>
        /// <returns>An IEnumerator object that can be used to iterate through the collection.</returns>
        public virtual IEnumerator<IECPropertyValue> GetEnumerator(bool includeAll) { return new ECDValueEnumerator(this.BaseECDInstance.GetPropertyValues(this, includeAll).GetEnumerator()); }
        /// <summary>
        /// Attempts to remove the corresponding value from the IECValueContainer.
        /// </summary>
        /// <param name="propertyValue">The property to remove.</param>
        /// <remarks>It is an error to try to remove a struct or array entry. If the container is a struct or primitive type does nothing.</remarks>
        public virtual void RemoveValue(IECPropertyValue propertyValue) { /* Structs can't remove properties. */ }
        /// <summary>
        /// Lookup only; unlike the indexer, it creates nothing and may return null.
        /// </summary>
        public virtual IECPropertyValue GetPropertyValue(string accessor) { return FindPropertyValue(accessor, false, false, false); }
        /// <summary>
        /// Resolves against the whole owning instance with this struct as the starting container.
        /// </summary>
        public virtual IECPropertyValue FindPropertyValue(string accessor, bool createPropertyIfNotFound, bool createStructIfNotFound, bool createArrayIfNotFound) { return ECDValue.FindPropertyValue(BaseECDInstance, this, accessor, createPropertyIfNotFound, createStructIfNotFound, createArrayIfNotFound); }

        #endregion

        #region IEnumerator Members

        /// <summary>
        /// The non-generic enumerator yields only non-null values, the same as the generic one
        /// without arguments.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }

        #endregion

        #region IESDump Members
        /// <override></summary>
        public override void Dump(TextWriter output, string linePrefix)
            {
            // The header comes from the base class, then one entry per member.
            base.Dump(output, linePrefix);
            ECDValue.DumpProperties(output, linePrefix, this);
            }
        #endregion
        }
    }

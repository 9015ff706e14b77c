using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// One struct entry of a struct array; its members are stored in a separate instance kept by
    /// the parent array at this entry's index.
    /// </summary>
    public class ECDStructArrayEntryValue : ECDValue, IECStructValue
        {
        private IECClass    m_type;

        internal Collection<ECDValue> GetPropertyValues(bool includeNullValues)
            {
            return BaseECDInstance.GetPropertyValues(this, includeNullValues);
            }

        public ECDStructArrayEntryValue(ECDInstance instance, IECProperty ecProperty, PropertyLayout propertyLayout, int arrayIndex, ECDValue parentPropertyValue, IECClass type) : base (instance, ecProperty, propertyLayout, arrayIndex, parentPropertyValue)
            {
            // The entry's class is passed in, not taken from the property, so entries can carry
            // their own class.
            m_type = type;
            }

        /// <summary>
        /// Accessor for the ECDStructArrayValue that contains this struct array entry.
        /// </summary>
        public ECDStructArrayValue ParentArrayPropertyValue { get { return ParentPropertyValue as ECDStructArrayValue; } }

        #region IECValueContainer Members

        /// <override></summary>
        public override object NativeValue { get { return ContainedValues; } set { throw new ECObjectsException.CantConvert("object", (Property.Type as IECNamed).Name); } }

        /// <override></summary>
        public override bool IsPrimitive { get { return false; } }
        /// <override></summary>
        public override bool IsStruct { get { return true; } }
        /// <override></summary>
        public override bool IsNull { get { return false; } }
        /// <override></summary>
        public override IECValueContainer ContainedValues { get { return this; } }
        /// <override></summary>
        public override IECType Type { get { return m_type; } }
        /// <summary>
        /// Gets the IECClass of this struct value container.
        /// </summary>
        public virtual IECClass ClassDefinition { get { return m_type; } }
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
            // Creates missing members on the way, so a null result means the entry's class has no
            // such member, or there is no struct instance at this index.
            get 
                { 
                IECPropertyValue returnValue = FindPropertyValue(accessor, true, true, true);
                if (null == returnValue)
                    throw new ECObjectsException.PropertyNotFound(m_type, accessor);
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
        public virtual IECPropertyValue GetPropertyValue(string accessor) { return FindPropertyValue(accessor, false, false, false); }
        public virtual IECPropertyValue FindPropertyValue(string accessor, bool createPropertyIfNotFound, bool createStructIfNotFound, bool createArrayIfNotFound)
            {
            // If the parent is not a struct array value, parent is null and is passed on as is.
            ECDStructArrayValue parent = ParentPropertyValue as ECDStructArrayValue;
            ECDInstance structInstance = ECDValueContainer.GetStructArrayValue(parent, ArrayIndex);
            // An entry without a stored struct instance finds nothing, so the indexer throws
            // PropertyNotFound for it.
            return (null != structInstance) ? ECDValue.FindPropertyValue(structInstance, this, accessor, createPropertyIfNotFound, createStructIfNotFound, createArrayIfNotFound) : null;
            }

        #endregion

        #region IEnumerator Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }

        #endregion

        #region IDump Members
        /// <override></summary>
        public override void Dump(TextWriter output, string linePrefix)
            {
            base.Dump(output, linePrefix);
            // Lists the entry's members after the base header.
            ECDValue.DumpProperties(output, linePrefix, this);
            }
        #endregion
        }
    }

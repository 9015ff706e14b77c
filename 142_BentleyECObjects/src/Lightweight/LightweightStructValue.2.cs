using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Lightweight
{
    /// <summary>
    /// A struct value inside a lightweight instance or array element, enumerated with its own array
    /// index so member values address the right element.
    /// </summary>
    public class LightweightStructValue : ECStructValue, IECLightweightNamedContainer
    {
        //***** Public Methods ****

        public LightweightStructValue(IECValueContainer container, IECProperty property, int arrayIndex)
            : base(property, container, arrayIndex)
        {
        }

        /// <summary>
        /// Unlike the overload below, this one always uses the lightweight enumerator, even when
        /// the owning instance is not lightweight.
        /// </summary>
        public override IEnumerator<IECPropertyValue> GetEnumerator()
        {
            return new LightweightEnumerator(this, ClassDefinition, false, ArrayIndex);
        }

        /// <summary>
        /// Falls back to the base enumerator when the owning instance is not a LightweightInstance.
        /// </summary>
        public override IEnumerator<IECPropertyValue> GetEnumerator(bool includeAll)
        {
            LightweightInstance LWInstance = this.LWInstance;
            if (null != LWInstance)
                {
                return new LightweightEnumerator(this, ClassDefinition, includeAll, ArrayIndex);
                }
            return base.GetEnumerator(includeAll);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public override IECPropertyValue FindPropertyValue(string accessString, bool createPropertyIfNotFound, bool createStructIfNotFound, bool createArrayIfNotFound)
        {
            // If we haven't pre-computed a non-persisted property, look for it
            IECPropertyValue pv = base.FindPropertyValue(accessString, createPropertyIfNotFound, createStructIfNotFound, createArrayIfNotFound);
            if (null != pv)
                {
                return pv;
                }

            // Computed values will already be returned by the base class. 
            // Transient values are handled via Type.CreateValue.
            //
            // See if the Enabler has a native (not necessarily native type) property by this name
            // and create a value if so.
            //
            LightweightProperty property = this.ClassDefinition[accessString] as LightweightProperty;
            // Only primitive-typed lightweight properties get a value created on demand; struct or
            // array members that the base lookup misses yield null.
            if (null != property && property.Type is IECPrimitiveType)
                {
                return property.CreateValue(this);
                }

            // If not, punt
            return null;
            }

        public override IECPropertyValue GetPropertyValue(string accessString)
        {
            // Lookup by access string never creates plain properties, but it may create structs
            // and arrays.
            return this.FindPropertyValue(accessString, false, true, true);
        }

        //==============================================================================
        //  ECLightweight methods
        //==============================================================================
        //
        public LightweightInstance LWInstance
        {
            get { return Instance as LightweightInstance; }
        }
    }
}

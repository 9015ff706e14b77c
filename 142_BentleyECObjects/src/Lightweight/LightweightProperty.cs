/*
 * Attaches an opaque per-property data object to a named lightweight property; LightweightValue
 * passes that object to every type callback.
 */
using System;

namespace Bentley.ECObjects.Lightweight
{
    public class LightweightProperty : Schema.ECProperty
    {
        internal object m_propertyData;

        //***** Public Methods ****

        public LightweightProperty(string propertyName, IECLightweightType propertyType, object propertyData)
            : base(propertyName, propertyType)
        {
            m_propertyData = propertyData;
        }

        public object PropertyData
        {
            get { return m_propertyData; }
            set { m_propertyData = value; }
        }

        public override bool ReadOnlyPerInstance
        {
            // True exactly when the property's lightweight type supplies a read-only delegate;
            // array types never do.
            get { return !(null == ((IECLightweightType)Type).IsReadOnlyDelegate); }
        }
    }
}

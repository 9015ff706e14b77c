/*
 * An ECInstance that also carries one IECProperty; its relationship queries go to the collection
 * below, and struct values it finds are rewrapped so lookups through them keep using
 * FindPropertyValue.
 */
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Internal
    {
    public class ECExpressionECInstance : ECInstance
        {
        private IECProperty m_ECProperty;

        public ECExpressionECInstance (IECClass ecClass, IECProperty  ecProperty) 
            : base (ecClass)
            {
            ECProperty = ecProperty;
            }

        public IECProperty ECProperty
            {
            get { return m_ECProperty; }
            set
                {
                // A null assignment is ignored, so the property set in the constructor stays in
                // place.
                if (null != value)
                    m_ECProperty = value;
                }
            }

        public override IECRelationshipInstanceCollection GetRelationshipInstances ()
            {
            return new ECExpressionECRelationshipInstanceCollection (this);
            }

        public override IECPropertyValue GetPropertyValue (string accessor)
            {
            IECPropertyValue pv = FindPropertyValue (accessor, true, true, true);

            // The struct is rebuilt from the same property, container and array index, so member
            // lookups on it reach the ECExpressionECStructValue override.
            if (pv is ECStructValue)
                {
                ECExpressionECStructValue structValue = new ECExpressionECStructValue (pv.Property, pv.Container, pv.ArrayIndex);
                return structValue;
                }

            return pv;
            }
        }
    }

using System.Diagnostics;
using System.Collections.Generic;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Lightweight
{
    /// <summary>
    /// An instance whose property values are read and written through type delegates using the
    /// caller's instanceData object. ArrayIndex is always -1, so top-level values carry no array
    /// position.
    /// </summary>
    public class LightweightInstance : ECInstance, IECLightweightNamedContainer
    {
        internal object m_instanceData;

        //***** Public Methods ****

        internal LightweightInstance(LightweightClass lwClass, object instanceData)
            : base(lwClass)
        {
            m_instanceData = instanceData;
        }

        public override IEnumerator<IECPropertyValue> GetEnumerator()
        {
            return new LightweightEnumerator(this, ClassDefinition, false, -1);
        }

        public override IEnumerator<IECPropertyValue> GetEnumerator(bool includeAll)
        {
            return new LightweightEnumerator(this, ClassDefinition, includeAll, -1);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public override IECPropertyValue GetPropertyValue(string accessString)
        {
            return this.FindPropertyValue(accessString, false, true, true);
        }

        public override IECPropertyValue this[string accessString]
        {
            // The indexer creates missing properties, unlike GetPropertyValue.
            get { return this.FindPropertyValue(accessString, true, true, true); }
        }

        /// <summary>
        /// LightweightInstances are defined by their Class and instanceData. If instanceData is null,
        /// returns a "virtual" instance, which corresponds to no particular real instance and can have
        /// property values set on it. This is used, for example, to find out the default value of a
        /// property without creating useless instances in the object model.
        /// </summary>
        public override IECPropertyValue FindPropertyValue(string accessString, bool createPropertyIfNotFound, bool createStructIfNotFound, bool createArrayIfNotFound)
        {
            //
            //  First look for this property on the current lightweight instance
            //
            IECPropertyValue pv = base.FindPropertyValue(accessString, false, createStructIfNotFound, createArrayIfNotFound);
            // The base lookup is told never to create a plain property; creation is decided below
            // so lightweight properties get delegate-backed values instead of stored ones.
            if (null != pv)
                {
                return pv;
                }

            //
            // Now see if the class, with a abstract property definition or a derivable non-
            // abstract property definition, will find a value.
            //
            IECProperty property = ClassDefinition[accessString];
            if (null != property)
                {
                // Lightweight properties get a fresh value on every lookup and are never added to
                // the stored collection, so nothing is cached between calls.
                if (property is LightweightProperty)
                    {
                    return property.CreateValue(this);
                    }

                //
                //  Treat it as a native ECProperty. That may be desireable in some API built on top of
                //  the lightweights, such as the RelationshipParameters used on either side of a relationship
                //  created through the managed API.
                //
                if (createPropertyIfNotFound)
                    {
                    // Non-lightweight properties are created only when asked, and ForceAdd stores
                    // them so that later lookups find them through the base class.
                    IECPropertyValue value = property.CreateValue(this);
                    ((ECPropertyValueCollection)PropertyValueCollectionWriteable).ForceAdd(value);
                    return value;
                    }
                }
            return null;
        }

        //==============================================================================
        //  ECLightweight methods
        //==============================================================================
        //
        public LightweightInstance LWInstance
        {
            get { return this; }
        }

        public int ArrayIndex
        {
            get { return -1; }
        }
        public object InstanceData
        {
            get { return m_instanceData; }
            set { m_instanceData = value; }
        }

        /// <summary>
        /// A class-level read-only delegate decides per instance and is called with null property
        /// data, index -1 and no value; without one the base rule applies.
        /// </summary>
        public override bool IsReadOnly
        {
            get
            {
                LightweightClass lwClass;
                if (null != (lwClass = ClassDefinition as LightweightClass))
                {
                    ReadOnlyDelegate isReadOnlyDelegate;
                    if (null != (isReadOnlyDelegate = lwClass.IsReadOnlyDelegate))
                    {
                        return isReadOnlyDelegate(InstanceData, null, -1, null);
                    }
                }

                return base.IsReadOnly;
            }
        }
    }
}

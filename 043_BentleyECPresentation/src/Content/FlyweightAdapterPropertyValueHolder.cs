/*
 * Caches, per flyweight adapter instance, the value of one named field, so repeated requests for
 * the same container element reuse the value read the first time. GetPropertyValue gets the
 * adapter at an index from the container. If that adapter was seen before, it returns the cached
 * value; otherwise it reads adapter[fieldName], stores it and returns it.
 */
using System;
using System.Collections.Generic;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;
using Bentley.EC.Presentation.Data;

using Bentley.Exceptions;

namespace Bentley.EC.Presentation.Content
    {
    public class FlyweightAdapterPropertyValueHolder
        {
        /// <summary>
        /// Keyed by the adapter object under its own Equals/GetHashCode; nothing removes entries,
        /// so the map grows with each distinct adapter returned by the container.
        /// </summary>
        private Dictionary<IECInstance, IECPropertyValue> m_adapterPropertyValueMap = new Dictionary<IECInstance, IECPropertyValue>();
        private ContentServicePageableContainer m_container;
        private string m_fieldName;

        public FlyweightAdapterPropertyValueHolder(ContentServicePageableContainer container, string fieldName)
            {
            if (null == container)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("container"));
                }
            if (null == fieldName)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("fieldName"));
                }
            m_container = container;
            m_fieldName = fieldName;
            }

        public IECPropertyValue GetPropertyValue(int index)
            {
            IECInstance adapter = m_container.GetElementAsFlyweightAdapterInstance(index);
            if (null == adapter)
                {
                return null;
                }
            IECPropertyValue propValue = null;
            if(m_adapterPropertyValueMap.TryGetValue(adapter, out propValue))
                {
                return propValue;
                }
            propValue = adapter[m_fieldName];
            m_adapterPropertyValueMap[adapter] = propValue;
            return propValue;
            }
        }
    }

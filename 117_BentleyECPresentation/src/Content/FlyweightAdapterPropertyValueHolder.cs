using System;
using System.Collections.Generic;
using System.Linq;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;
using Bentley.Exceptions;

namespace Bentley.EC.Presentation.Content
    {
    /// <summary>
    /// This class wraps a <see cref="ContentServicePageableContainer"/> such that one
    /// per-instance adapter property value can be accessed for all instances in the 
    /// container. This is used for sorting, as a simple example.
    /// </summary>
    /// <remarks>
    /// The property for all adapters in the container are the same, so one instance's
    /// property can be obtained, and this class steps through the instances, obtaining
    /// the corresponding PropertyValue for each instance. Property values are cached per adapter.
    /// </remarks>
    public class FlyweightAdapterPropertyValueHolder
        {
        /// <summary>
        /// Keyed by adapter instance, so one cached value is kept for each distinct adapter
        /// returned by the container, not for each index.
        /// </summary>
        private ContentServicePageableContainer m_container;
        private Dictionary<IECInstance, IECPropertyValue> m_adapterPropertyValueMap = new Dictionary<IECInstance, IECPropertyValue>();

        private string m_fieldName;

        /// <summary>
        /// Keeps a map of per-display field property name to property values for all the
        /// instances.
        /// </summary>
        public FlyweightAdapterPropertyValueHolder (ContentServicePageableContainer container, string fieldName)
            {
            if (null == container)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("container"));
            if (null == fieldName)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("fieldName"));

            m_container = container;
            m_fieldName = fieldName;
            }

        /// <summary>
        /// Gets the specified field property value. This is typically used for property
        /// value comparisons, for example, for sorting.
        /// </summary>
        /// <param name="index">The index of the instance to obtain the property value from</param>
        /// <returns></returns>
        public IECPropertyValue GetPropertyValue (int index)
            {
            // A null adapter for an index gives a null value and is not cached.
            IECInstance adapter = m_container.GetElementAsFlyweightAdapterInstance (index);
            if (null == adapter)
                return null;

            IECPropertyValue v = null;
            // A cached entry is returned even when the stored value is null, so the field lookup
            // runs at most once for each adapter.
            if (m_adapterPropertyValueMap.TryGetValue (adapter, out v))
                return v;

            // The indexer result is cached as is, including null.
            v = adapter[m_fieldName];
            m_adapterPropertyValueMap[adapter] = v;
            return v;
            }
        }
    }

/*
 * Wraps a named value container and reads property values from it lazily, caching each one in a
 * field the caller owns. It also finds a custom attribute instance of a given class on a custom
 * attribute container.
 */
using System.Collections.Generic;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects
    {
    /// <summary>
    /// Represents an object that is backed by an ECInstance.
    /// </summary>
    public class ECInstanceBackedObject
        {
        internal IECNamedValueContainer m_backingInstance;

        /// <summary>
        /// The caller passes its own cache field by ref. Only when that field is null is the value
        /// fetched from the backing container by accessor and stored there, so later calls skip the
        /// lookup. A null result is fetched again on the next call.
        /// </summary>
        internal IECPropertyValue GetProperty (ref IECPropertyValue propertyValue, string accessor)
            {
            if (null == propertyValue)
                propertyValue = m_backingInstance [accessor];

            return propertyValue;
            }

        internal static IECInstance GetInstanceFromContainer (IECCustomAttributeContainer container, IECClass classOfInstance, bool checkBaseContainers)
            {
            // With checkBaseContainers set, the search goes to GetCustomAttributes. Otherwise only
            // the local attributes are scanned, and the first whose class equals classOfInstance
            // is returned. A null local list, or no match, gives null.
            if (checkBaseContainers)
                return container.GetCustomAttributes (classOfInstance);

            IList<IECInstance> localAttributes = container.GetLocalCustomAttributes ();
            if (null == localAttributes)
                return null;

            foreach (IECInstance attribute in localAttributes)
                {
                if (ECClassHelper.AreEqual (classOfInstance, attribute.ClassDefinition))
                    return attribute;
                }

            return null;
            }

        internal IECNamedValueContainer BackingInstance
            {
            get { return m_backingInstance; }
            }
        }
    }

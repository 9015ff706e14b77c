/*
 * Reads property values from a wrapped named-value container, holding each one in a slot the
 * caller owns so that it is fetched only once. A static helper finds the custom-attribute instance
 * of a given class on a container. It either uses the container's own lookup, which also searches
 * base containers, or scans only the container's direct attribute list.
 */
using System.Collections.Generic;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Transformation
    {
    public class ECInstanceBackedObject
        {
        #region Members
        internal IECNamedValueContainer m_backingInstance;
        #endregion
        #region Internal Methods

        /// <summary>
        /// If the supplied propertyValue is null, it is obtained from the backing instance using the accessor;
        /// otherwise the supplied property value object is used.
        /// </summary>
        /// <param name="propertyValue">The element instance container.</param>
        /// <param name="accessor">The accessor.</param>
        internal IECPropertyValue GetProperty (ref IECPropertyValue propertyValue, string accessor) {
            // A null slot means the value has not been fetched yet; once set through the ref
            // parameter, later calls return it without touching the backing instance.
            if (propertyValue == null) {
                propertyValue = m_backingInstance[accessor];
                }
            return propertyValue;
            }
        #endregion
        internal static IECInstance GetInstanceFromContainer (IECCustomAttributeContainer container, IECClass classOfInstance, bool checkBaseContainers) {
            if (checkBaseContainers)
                return container.GetCustomAttributes (classOfInstance);
            else {
                IList<IECInstance> instances = container.GetCustomAttributeList ();
                // A null attribute list and a list with no matching class both give null.
                if (null == instances)
                    return null;
                foreach (IECInstance instance in instances) {
                    // Class equality goes through ECClassHelper.AreEqual, and the first match
                    // wins.
                    if (ECClassHelper.AreEqual (classOfInstance, instance.ClassDefinition)) {
                        return instance;
                        }
                    }
            
                }
            return null;
            }
        internal IECNamedValueContainer BackingInstance { get { return m_backingInstance; } }
        #region Public Properties

        #endregion
        #region Public Constructors
        #endregion
        }
    }

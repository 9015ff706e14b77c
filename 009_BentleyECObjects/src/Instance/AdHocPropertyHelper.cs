using System;
using System.Linq;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Standards;
using Bentley.Collections;

namespace Bentley.ECObjects.Instance
    {

    /// <summary>
    /// Helper class for IECInstances that allows checking if an IECInstance supports adhoc properties
    /// and gets the adhoc properties from the instance. 
    /// </summary>
    public static class AdhocPropertyHelper
        {
        /// <summary>
        /// Determines whether the IECInstance has properties that meet the critieria to be an adhoc
        /// conatainer.
        /// </summary>
        /// <param name="instance">The instance to test</param>
        /// <returns>True if the instance supports adhoc properties</returns>
        /// <remarks><para>
        /// The instance supports adhoc properties if it has any array properties that 
        /// meet these conditions:
        /// </para>
        /// <para>
        /// 1) The struct array is a custom struct array
        /// 2) It's item type is an extendent of ICustomAttributeContainer
        /// 3) The extendent has the 'AdhocPropertyContainerDefinition' ECCustomAttribute configured to describe how properties are stored in the struct array.
        /// </para>
        /// </remarks>
        public static bool SupportsAdhocProperties(IECInstance instance)
            {
            // The list of container names is cached on the class, so this check scans the
            // properties only once per class.
            return GetAdhocContainerPropertyNames(instance.ClassDefinition).Count > 0;
            }

        /// <summary>
        /// Determines whether the IECInstance has a property of the specified name that meets the critieria to be an adhoc
        /// container.
        /// </summary>
        /// <param name="instance">The instance to test</param>
        /// <param name="containerName">The specific property name to test</param>
        /// <returns>True if the instance supports the specified named as an adhoc container</returns>
        /// <remarks><para>
        /// The instance supports adhoc properties if the named property meets
        /// these conditions:
        /// </para>
        /// <para>
        /// 1) The struct array is a custom struct array
        /// 2) It's item type is an extendent of ICustomAttributeContainer
        /// 3) The extendent has the 'AdhocPropertyContainerDefinition' ECCustomAttribute configured to describe how properties are stored in the struct array.
        /// </para>
        /// </remarks>
        public static bool SupportsAdhocContainer(IECInstance instance, string containerName)
            {
            // Exact, case-sensitive name match; a null containerName throws inside the lambda when
            // at least one container exists.
            return !(null == GetAdhocContainerPropertyNames(instance.ClassDefinition).Where(x => x.Equals(containerName)).FirstOrDefault());
            }

        private static System.Collections.Generic.IList<string> GetAdhocContainerPropertyNames(IECClass ecClass)
            {
            System.Collections.Generic.IList<string> adhocContainerNames;
            // The result is cached in the class's extended data, so later schema changes to the
            // class are not picked up.
            if (!ecClass.ExtendedData.TryGetValueAs("AdhocContainerPropertyNames", out adhocContainerNames))
                {
                adhocContainerNames = new System.Collections.Generic.List<string>();

                // Passes true to Properties, so containers among those listed with it are found
                // too.
                foreach (IECProperty property in ecClass.Properties(true))
                    {
                    IECArrayType arrayType = property.Type as IECArrayType;
                    IECClass elementType = arrayType != null ? arrayType.ElementType as IECClass : null;
                    AdhocPropertyContainerDefinition definition = elementType != null ? EncapsulatedECCustomAttribute<IExtensibleMetadata, AdhocPropertyContainerDefinition>.Get(elementType) : null;
                    if (definition != null)
                        {
                        adhocContainerNames.Add(property.Name);
                        }

                    }
                ecClass.ExtendedDataValueSetter["AdhocContainerPropertyNames"] = adhocContainerNames;
                }
            return adhocContainerNames;
            }


        /// <summary>
        /// Gets a collection of IECAdhocProperties objects that allow reading and writing adhoc properties from an IECInstance
        /// </summary>
        /// <param name="instance">The instance to inspect for adhoc properties.</param>
        /// <returns>An colleciton of IECAdhocProperties objects that giving access to the IECInstance properties</returns>
        /// <remarks><para>
        /// Adhoc properties are defined by a struct array property with specific characteristics. An instance can have zero to many such
        /// properties. This method finds all the adhoc containers defined on the instance and returns an
        /// accessor for each.
        /// </para></remarks>
        public static System.Collections.Generic.IEnumerable<IECAdhocProperties> GetAdhocProperties(IECInstance instance)
            {

            System.Collections.Generic.IList<IECAdhocProperties> adhocContainers = new System.Collections.Generic.List<IECAdhocProperties>();
            foreach (string containerName in GetAdhocContainerPropertyNames(instance.ClassDefinition))
                {
                // Each accessor subscribes to the instance's array-count event, so every call adds
                // new handlers.
                ECAdhocProperties container = new ECAdhocProperties(instance, containerName);
                adhocContainers.Add(container);
                }
            return adhocContainers;
            }

        /// <summary>
        /// Finds a property value in the instance, optionally searching the adhoc containers when it is not found
        /// </summary>
        /// <returns>The property value, or null if it was not found</returns>
        public static IECPropertyValue FindPropertyValue(IECInstance instance, System.Collections.Generic.IEnumerable<IECAdhocProperties> adhocContainers, string accessor,
            bool createPropertyIfNotFound, bool createStructIfNotFound, bool createArrayIfNotFound, bool includeAdhoc)
            {
            // Regular properties take precedence; adhoc containers are searched only when the
            // normal lookup returns null.
            IECPropertyValue propertyValue = instance.FindPropertyValue(accessor, createPropertyIfNotFound, createStructIfNotFound, createArrayIfNotFound);
            if (propertyValue == null)
                {
                if (includeAdhoc)
                    {
                    if (adhocContainers != null)
                        {
                        // Containers are searched in order and the first match wins when several
                        // hold the same name.
                        foreach (IECAdhocProperties container in adhocContainers)
                            {
                            propertyValue = container.GetValue(accessor);
                            if (propertyValue != null)
                                break;
                            }
                        }
                    }
                }
            return propertyValue;
            }

        /// <summary>
        /// Gets an enumerator for iterating throuhg all property values in the instance
        /// </summary>
        /// <returns>IEnumerator of IECPropertyValue items</returns>
        public static System.Collections.Generic.IEnumerator<IECPropertyValue> GetEnumerator(IECInstance instance, System.Collections.Generic.IEnumerable<IECAdhocProperties> adhocContainers, bool includeAll, bool includeAdhoc)
            {
            if (includeAdhoc && adhocContainers != null)
                {
                return new ECValuesEnumeratorWithAdhoc(instance, adhocContainers, includeAll);
                }
            return instance.GetEnumerator(includeAll);
            }

        /// <summary>
        /// Constructs a new IECAdhocValue using an existing struct container
        /// </summary>
        public static IECAdhocValue CreateAdhocValue(IECInstance instance, string containerName, IECStructValue backingValue)
            {
            // Builds a full accessor just to read the definition; it throws if the container is
            // missing or not configured.
            ECAdhocProperties props = new ECAdhocProperties(instance, containerName);
            return new ECAdhocValue(instance, props.AdhocDefinition, backingValue);
            }
        }
    }

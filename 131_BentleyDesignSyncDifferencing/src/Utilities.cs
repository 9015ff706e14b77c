/*
 * Reads property values from an EC instance for the differencing code, and looks up the name of
 * the sync ID property for the instance's class. When a non-null value's property carries a
 * StandardValues custom attribute with a ValueMap array, the stored value is matched by string
 * against each entry's Value, and that entry's DisplayString is returned instead. Otherwise the
 * raw property value comes back.
 */
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.DesignSync.Differencing
    {
    internal static class Utilities
        {
        /// <summary>
        ///Returns syncId property name of an IECInstance which corresponds to its underlying ECClass
        ///</summary>
        /// <returns>Property name of the syncid property.</returns>
        public static string GetSyncIDPropertyName (IECInstance ecInstance)
            {
            string syncIDPropName = null;
            // The name depends only on the instance's class definition, not on its values.
            syncIDPropName = ECExchange.Synchronization.SyncIDAccessor.GetSyncIDProperty(ecInstance.ClassDefinition);
            return syncIDPropName;
            }

        /// <summary>
        /// This overload never asks for a missing property value to be created.
        /// </summary>
        public static IECPropertyValue GetECPropertyValue(IECInstance ecInstance, string propertyName, bool isForGetter)
            {
            return GetECPropertyValue(ecInstance, propertyName, isForGetter, false);
            }

        public static IECPropertyValue GetECPropertyValue(IECInstance ecInstance, string propertyName, bool isForGetter, bool createIfNotFound)
            {
            // A null instance or name yields null rather than an exception.
            if (null == ecInstance || null == propertyName)
                return null;

            IECPropertyValue propertyValue = ecInstance.FindPropertyValue(propertyName, createIfNotFound, createIfNotFound, createIfNotFound);

            if (null == propertyValue)
                return null;

            // A null value is returned as null to getters. Other callers get the value object back
            // as it is, before any mapping.
            if (propertyValue.IsNull)
                {
                if (isForGetter)
                    return null;
                }

            // No need to interpret IsNull properties in Standard Value Conversion
            if (propertyValue.IsNull)
                return propertyValue;

            IECInstance attribute = propertyValue.Property.GetCustomAttributes("StandardValues");
            if (null == attribute)
                return propertyValue;
                
            IECArrayValue valueMapArray = attribute["ValueMap"] as IECArrayValue;
            if (null == valueMapArray)
                return propertyValue;

            // Example: a stored "2" that matches an entry with Value "2" and DisplayString "High"
            // returns the DisplayString value, not "2". The first matching entry wins.
            foreach (IECPropertyValue arrayMemberPropertyValue in valueMapArray)
                {
                // Each array member must be a struct value, or this cast throws.
                IECStructValue arrayMemberStructValue = (IECStructValue)arrayMemberPropertyValue;
                string value = arrayMemberStructValue["Value"].StringValue;

                if (value == propertyValue.StringValue)
                    {
                    IECPropertyValue displayStringMemberPropertyValue = arrayMemberStructValue["DisplayString"];
                    return displayStringMemberPropertyValue;
                    }
                }

            // No entry matched, so the unmapped value is returned.
            return propertyValue;
            }
        }
    }

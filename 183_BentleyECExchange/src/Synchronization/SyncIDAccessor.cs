using System;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.Exceptions;

namespace Bentley.ECExchange.Synchronization
{
    /// <summary>
    /// This class is designed for:
    /// 1. Storing and retriving external synchronization ID of an ECInstance
    /// 2. Defining of a property of an ECClass, which stores the synchronization ID of the
    /// ECInstance of the class
    /// </summary>
    public sealed class SyncIDAccessor
    {
        #region SyncIDAccessor constants
        /// <summary>
        /// The synchronization custom attribute
        /// </summary>
        public const String cSyncIDAttribute = "SyncIDSpecification";

        /// <summary>
        /// Sets the name of a property, which stores the synchronization ID
        /// </summary>
        public const String cSyncIDPropertyName = "Property";
        #endregion

        #region GetSyncID routine
        /// <summary>
        /// Retrieves the synchronization ID of an ECInstance
        /// </summary>
        /// <param name="instance">ECInstance, the synchronization ID of which is retrived</param>
        /// <returns>The synchronization ID of an ECInstance, or NULL if the value of (or, if the
        /// specimen has not set the property name, which stores the synchronization ID, for)
        /// the specimen's sunchronization ID property is invalid</returns>
        public static String GetSyncID(IECInstance instance)
        {
			return GetSyncID(instance, false);
        }

		/// <summary>
		/// Retrieves the synchronization ID of an ECInstance
		/// </summary>
		/// <param name="instance">ECInstance, the synchronization ID of which is retrived</param>
		/// <param name="handleReferenceTypeRelationships">If true, relationships can be represent
		/// a reference link of one instance to another, and the reference links of source instance
		/// should be compared with the reference links of the corresponding target instance</param>
		/// <returns>The synchronization ID of an ECInstance, or NULL if the value of (or, if the
		/// specimen has not set the property name, which stores the synchronization ID, for)
		/// the specimen's sunchronization ID property is invalid</returns>
		public static String GetSyncID(IECInstance instance, bool handleReferenceTypeRelationships)
		{
			// A reference type relationship has no sync id of its own; its id is the length of the
			// source id, a colon, the source id and the target id, e.g. "A1" and "B2" give "2:A1B2".
			// If either end has no sync id, the relationship has none either.
			if (handleReferenceTypeRelationships)
			{
				IECRelationshipInstance relationship = instance as IECRelationshipInstance;
				if (relationship != null && RelationshipTypeAccessor.IsOfReferenceType(relationship))
					return JoinSyncIDs(GetSyncID(relationship.Source), GetSyncID(relationship.Target));
			}

			// Without the flag, relationships are read like ordinary instances through their class
			// attribute.
			String syncIdProperty = GetSyncIDProperty(instance.ClassDefinition);

            if (syncIdProperty != null)
            {
                // A missing or null property value gives null rather than an empty string.
                IECPropertyValue propertyValue = instance.FindPropertyValue(syncIdProperty, false, false, false);
                if (propertyValue != null && !propertyValue.IsNull)
                    return propertyValue.StringValue;
            }

            return null;
        }

        private static String JoinSyncIDs(String sourceID, String targetID)
        {
            if (sourceID == null || targetID == null)
                return null;
            return sourceID.Length.ToString(System.Globalization.CultureInfo.InvariantCulture) + ":" + sourceID + targetID;
        }
        #endregion

        #region SetSyncID routine
        /// <summary>
        /// Sets the synchronization ID for an ECInstance
        /// </summary>
        /// <param name="instance">ECInstance, for which the synchronization ID value is assigned</param>
        /// <param name="syncID">The synchronization ID value for the specimen</param>
        /// <exception cref="ArgumentNullException">The input instance is null</exception>
        /// <exception cref="SyncIDPropertyNotDefined">The class of the instance has not defined
        /// any property, which is suitable for storing the synchronization ID</exception>
        public static void SetSyncID(IECInstance instance, String syncID)
        {
            if (instance == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("instance"));

            String syncIdProperty = GetSyncIDProperty(instance.ClassDefinition);
            if (syncIdProperty == null)
                throw ThrowingPolicy.Apply(new SyncIDPropertyNotDefined(instance.ClassDefinition));

            // Writes through the indexer, so the named property must exist on the class.
            instance[syncIdProperty].StringValue = syncID;
        }
        #endregion

        #region GetSyncIDProperty routine
        /// <summary>
        /// Retrieves the sync ID property name for the ECClass, from the
        /// custom class attributes
        /// </summary>
        /// <param name="ecClass">ECClass, the synchronization ID property name of which is retrived</param>
        /// <returns>The synchronization ID property name, or NULL if the class does not define
        /// the property, which can be used for synchronization ID value, or this property is ambigious</returns>
        public static String GetSyncIDProperty(IECClass ecClass)
        {
            // The property name comes from the class custom attribute, not from the class
            // properties themselves.
            IECInstance customAttributes = ecClass.GetCustomAttributes(cSyncIDAttribute);
            String syncIdPropertyName = null;
            if (customAttributes != null)
            {
                IECPropertyValue propertyValue = customAttributes.FindPropertyValue(cSyncIDPropertyName, false, false, false);
                if (propertyValue != null && !propertyValue.IsNull && !String.IsNullOrEmpty(propertyValue.StringValue))
                {
                    syncIdPropertyName = propertyValue.StringValue;
                }
            }
            // An empty property name in the attribute is treated the same as no attribute.
            if (String.IsNullOrEmpty(syncIdPropertyName))
            {
                return null;
            }

            return syncIdPropertyName;
        }
        #endregion

        #region HasSyncIDProperty routine
        /// <returns>True if the ecClass has defined the property name,
        /// which is used to store the synchronization ID</returns>
        public static bool HasSyncIDProperty(IECClass ecClass)
        {
            return GetSyncIDProperty(ecClass) != null;
        }
        #endregion
    }
}

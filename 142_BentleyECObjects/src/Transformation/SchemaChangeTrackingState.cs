using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using System.Collections;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.Collections;
using System.Globalization;
using Bentley.Exceptions;

#region SchemaChangeTrackingState helper class

namespace Bentley.ECObjects.Transformation
    {
    /// <summary>
    /// Defines a base class for objects that are intended to be wrappers around an IECInstance or IECCustomAttributeContainer.
    /// Facilitates code that takes business logic and plumbs it onto an IECInstance so the business objects don't need to know
    /// about IECInstance; or that allows programmers to wrap an IECInstance for their particular business needs.
    /// </summary>
    public class ECInstanceBackedObject
        {
        internal IECNamedValueContainer m_backingInstance; //This should always be initialized by instances that derive from this class.

        /// <summary>
        /// Lazy lookup: the property value is fetched from the backing instance only while the
        /// caller's cache field is null, then reused on later calls. The field is passed by ref so
        /// the cache sticks to the caller's member.
        /// </summary>
        internal IECPropertyValue GetProperty (ref IECPropertyValue propertyValue, string accessor)
            {                                           
            if (null == propertyValue)
                propertyValue = m_backingInstance[accessor];

            return propertyValue;
            }

        /// <summary>
        /// Returns the first custom attribute of the given class, or null. With checkBaseContainers
        /// the container's own lookup is used, which also finds attributes on base containers.
        /// Without it, only attributes set directly on this container count.
        /// </summary>
        internal static IECInstance GetInstanceFromContainer (IECCustomAttributeContainer container, IECClass classOfInstance, bool checkBaseContainers)
            {
            if (checkBaseContainers)
                return container.GetCustomAttributes (classOfInstance); // This searches up the inheritance tree so if it is on a base class then it will be found.

            // This gets the IECInstance that is explitly set on this class and not on base classes.

            // We're assuming that the container is not null at this point since we throw if container is null while instantiating new objects.
            IList<IECInstance> customAttributes = container.GetPrimaryCustomAttributeList();

            // A container with no primary custom attributes yields null rather than an empty
            // search.
            if (null == customAttributes)
                return null;

            foreach (IECInstance customAttributeInstance in customAttributes)
                {
                if (ECClassHelper.AreEqual (classOfInstance, customAttributeInstance.ClassDefinition))
                    return customAttributeInstance;
                }

            return null;
            }

        /// <summary>
        /// The instance backing this object.
        /// </summary>
        internal IECNamedValueContainer BackingInstance
            {
            get
                {
                return m_backingInstance;
                }
            }
        }

    /// <summary>
    /// Typed view over a SchemaChangeTrackingState custom attribute. It keeps a list of
    /// SchemaFinalizationInfo wrappers alongside the FinalizationHistory array. Entries are added
    /// and removed in both so that index i in the list matches index i in the array.
    /// </summary>
    partial class SchemaChangeTrackingState : ECInstanceBackedObject, IEnumerable<SchemaFinalizationInfo>, IEnumerable
        {

        /// <summary>
        /// Rebuilds the typed list from the FinalizationHistory array in array order, so the last
        /// list entry is the most recent finalization.
        /// </summary>
        void CreatePreviousFinalizationListFromArray ()
            {
            m_schemaFinalizationEntries = new List<SchemaFinalizationInfo> ();

            // Convert the property values for the entries we've made to staticly typed objects.
            m_schemaFinalizationHistoryArray = m_backingInstance["FinalizationHistory"] as IECArrayValue;
            foreach (IECPropertyValue previousFinalizationPropertyValue in m_schemaFinalizationHistoryArray)
                {
                IECStructValue structFinalizationInfoValue = previousFinalizationPropertyValue as IECStructValue;
                m_schemaFinalizationEntries.Add (new SchemaFinalizationInfo (structFinalizationInfoValue));
                }
            }

        /// <summary>
        /// The IECClass that represents a SchemaChangeTrackingState instance.
        /// </summary>
        public static IECClass ECClass
            {
            get
                {
                return s_changeTrackingStateClass;
                }
            }

        /// <summary>
        /// The name of the IECClass that represents a SchemaChangeTrackingState instance.
        /// </summary>
        internal static string ECClassName
            {
            get
                {
                return s_changeTrackingStateClass.Name;
                }
            }

        /// <summary>
        /// Full name of the schema the last time the state finalzied it's version.
        /// </summary>
        public string SchemaFullNameAtEditingStart
            {
            get
                {
                return ECInstanceHelper.GetPropertyStringValue (GetProperty (ref m_schemaFullNameAtEditingStart, "SchemaFullNameAtEditingStart"), string.Empty);
                }
            set
                {
                GetProperty (ref m_schemaFullNameAtEditingStart, "SchemaFullNameAtEditingStart").StringValue = value;
                }
            }

        /// <summary>
        /// Retrieves the schema name key of a finalization entry, counting back from the last entry by the given number of entries.
        /// </summary>
        /// <param name="numberOfPreviousKeysToSkip">How many indexes from the end should be skipped ( -1 from .Count ) to get to the previous schema/ecdb version.</param>
        /// <param name="schemaFullNameKey">The sanitized name of the schema's version.</param>
        /// <returns>True if an entry exists at that position.</returns>
        public bool TryGetFinalizedSchemaNameKey (int numberOfPreviousKeysToSkip, out string schemaFullNameKey)
            {
            // Index counted back from the end. With 3 entries, skip 0 gives index 2, the latest,
            // and skip 2 gives index 0. A negative skip can push the index past the end, which the
            // upper-bound check rejects.
            int schemaFinalizationIndex = m_schemaFinalizationEntries.Count - 1 - numberOfPreviousKeysToSkip;

            if ((0 > schemaFinalizationIndex)
                || (schemaFinalizationIndex >= m_schemaFinalizationEntries.Count))
                {
                schemaFullNameKey = null;
                return false;
                }

            schemaFullNameKey = m_schemaFinalizationEntries[schemaFinalizationIndex].SchemaFullNameKey;

            return true;
            }

        /// <summary>
        /// Adds a new finalization entry to the history.
        /// </summary>
        /// <param name="schemaFullNameKey">The sanitized name of the schema's version.</param>
        /// <param name="finalizationDate">The date finalized.</param>
        public void AddFinalizationInfo (string schemaFullNameKey, DateTime finalizationDate)
            {
            // A struct slot is appended to the backing array first, so the new wrapper writes
            // straight into the persisted history.
            IECStructValue structFinalizationInfoValue = m_schemaFinalizationHistoryArray.Add () as IECStructValue;
            SchemaFinalizationInfo newEntry = new SchemaFinalizationInfo (structFinalizationInfoValue);

            // Added to the typed list at the same position as the array slot, keeping the two
            // indices aligned.
            m_schemaFinalizationEntries.Add (newEntry);

            newEntry.SchemaFullNameKey = schemaFullNameKey;
            newEntry.FinalizationDate = finalizationDate;
            }

        /// <summary>
        /// Removes the last finalization entry.
        /// </summary>
        /// <returns>The removed schema finalization info, or null if there are no entries.</returns>
        public SchemaFinalizationInfo GetAndRemoveLastFinalizedSchemaNameKey ()
            {
            // An empty history returns null instead of throwing.
            if (m_schemaFinalizationEntries.Count < 1)
                {
                return null;
                }

            int removalIndex = m_schemaFinalizationEntries.Count - 1;
            SchemaFinalizationInfo lastFinalizationInfo = m_schemaFinalizationEntries[removalIndex];

            // Both the list entry and the array slot at the same index are removed, so the two
            // collections stay aligned.
            m_schemaFinalizationEntries.Remove (lastFinalizationInfo);
            m_schemaFinalizationHistoryArray.RemoveAt (removalIndex);

            return lastFinalizationInfo;
            }

        /// <summary>
        /// Returns if there are schema finalization entries.
        /// </summary>
        public bool HasFinalizationEntries
            {
            get
                {
                return m_schemaFinalizationEntries.Count > 0;
                }
            }

        #region IEnumerable<SchemaFinalizationInfo> Members

        /// <summary>
        /// Enumerates the cached wrappers oldest first, in array order.
        /// </summary>
        public IEnumerator<SchemaFinalizationInfo> GetEnumerator ()
            {
            foreach (SchemaFinalizationInfo finalizationInfo in m_schemaFinalizationEntries)
                yield return finalizationInfo;
            }

        #endregion
        #region IEnumerable Members

        #endregion
        }
    }
#endregion

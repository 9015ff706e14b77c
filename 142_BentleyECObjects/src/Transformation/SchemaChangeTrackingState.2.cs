using System;
using System.Collections.Generic;
using Bentley.Exceptions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using BI = Bentley.ECObjects.Instance;
using System.Collections;
using Bentley.ECObjects.Standards;
using System.Globalization;

namespace Bentley.ECObjects.Transformation
    {
    /// <summary>
    /// Wraps the SchemaChangeTrackingState custom attribute instance and mirrors its
    /// FinalizationHistory array as a list of SchemaFinalizationInfo, in the same order. Every
    /// change to the history must go through this class so the list and the array stay
    /// index-aligned.
    /// </summary>
    internal class SchemaChangeTrackingState : ECInstanceBackedObject, IEnumerable<SchemaFinalizationInfo>
        {
        private static IECClass s_changeTrackingStateClass = (IECClass)StandardSchemas.Bentley_Standard_CustomAttributes ["SchemaChangeTrackingState"];

        private IECPropertyValue    m_isFinalizedForRelease;
        private IECPropertyValue    m_trackingEnabled;
        private IECPropertyValue    m_schemaFullNameAtEditingStart;
        private IECArrayValue       m_schemaFinalizationHistoryArray;
        private List<SchemaFinalizationInfo> m_schemaFinalizationEntries;

        /// <summary>
        /// Creates the little instrument from the Bentley_Standard_CustomAttributes Schema.
        /// </summary>
        public SchemaChangeTrackingState (IECNamedValueContainer  changeTrackingStateAttribute)
            {
            if (null == changeTrackingStateAttribute)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("changeTrackingStateAttribute"));
            // Rejects instances of any other class, because the property names read below are only
            // defined on SchemaChangeTrackingState.
            if (!ECClassHelper.AreEqual (s_changeTrackingStateClass, changeTrackingStateAttribute.ClassDefinition))
                {
                throw ThrowingPolicy.Apply (new ProgrammerException (string.Format (CultureInfo.CurrentCulture, "Expected the class '{0}' but got '{1}'",
                s_changeTrackingStateClass.Name,
                changeTrackingStateAttribute.ClassDefinition.Name)));
                }
            m_backingInstance = changeTrackingStateAttribute;
            CreatePreviousFinalizationListFromArray ();
            }

        /// <summary>
        /// Looks for the change tracking custom attribute on the schema, attaching a new one if none is found.
        /// </summary>
        public SchemaChangeTrackingState (IECSchema schema)
            {
            if (null == schema)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("schema"));
            // The false argument is passed through to GetInstanceFromContainer unchanged; a new
            // attribute is created and attached only when this lookup returns null.
            m_backingInstance = GetInstanceFromContainer ((IECCustomAttributeContainer)schema, s_changeTrackingStateClass, false);
            if (null == m_backingInstance)
                {
                m_backingInstance = s_changeTrackingStateClass.CreateInstance ();
                // Attaching the new instance to the schema right away means that later property
                // writes through this wrapper land on the schema.
                schema.SetCustomAttribute (m_backingInstance as IECInstance);
                }
            CreatePreviousFinalizationListFromArray ();
            }

        /// <summary>
        /// Rebuilds the mirror list from the backing array, so entries appear in array order, with
        /// the oldest finalization first. An empty array gives an empty list.
        /// </summary>
        private void CreatePreviousFinalizationListFromArray ()
            {
            m_schemaFinalizationEntries = new List<SchemaFinalizationInfo> ();
            m_schemaFinalizationHistoryArray = m_backingInstance ["FinalizationHistory"] as IECArrayValue;
            foreach (IECPropertyValue prop in m_schemaFinalizationHistoryArray)
                {
                IECStructValue sval = prop as IECStructValue;
                m_schemaFinalizationEntries.Add (new SchemaFinalizationInfo (sval));
                }
            }

        public static IECClass ECClass
            {
            get
                {
                return s_changeTrackingStateClass;
                }
            }
        internal static string ECClassName
            {
            get
                {
                return s_changeTrackingStateClass.Name;
                }
            }

        public bool IsFinalizedForRelease
            {
            get
                {
                // A missing or null value reads as false.
                return BI.ECInstanceHelper.GetPropertyBoolValue (GetProperty (ref m_isFinalizedForRelease, "IsFinalizedForRelease"), false);
                }
            set
                {
                GetProperty (ref m_isFinalizedForRelease, "IsFinalizedForRelease").NativeValue = value;
                }
            }

        public bool TrackingEnabled
            {
            get
                {
                return BI.ECInstanceHelper.GetPropertyBoolValue (GetProperty (ref m_trackingEnabled, "TrackingEnabled"), false);
                }
            set
                {
                GetProperty (ref m_trackingEnabled, "TrackingEnabled").NativeValue = value;
                }
            }

        public string SchemaFullNameAtEditingStart
            {
            get
                {
                // A missing value reads as an empty string, never null.
                return BI.ECInstanceHelper.GetPropertyStringValue (GetProperty (ref m_schemaFullNameAtEditingStart, "SchemaFullNameAtEditingStart"), "");
                }
            set
                {
                GetProperty (ref m_schemaFullNameAtEditingStart, "SchemaFullNameAtEditingStart").StringValue = value;
                }
            }

        /// <summary>
        /// Counts back from the newest entry. With 3 entries, skip 0 gives index 2 (the newest) and
        /// skip 2 gives index 0. A negative skip or a skip of 3 or more falls outside the range and
        /// returns false with a null key.
        /// </summary>
        public bool TryGetFinalizedSchemaNameKey (int numberOfPreviousKeysToSkip, out string schemaFullNameKey)
            {
            int index = m_schemaFinalizationEntries.Count - 1 - numberOfPreviousKeysToSkip;
            if (index < 0 || index >= m_schemaFinalizationEntries.Count)
                {
                schemaFullNameKey = null;
                return false;
                }
            schemaFullNameKey = m_schemaFinalizationEntries [index].SchemaFullNameKey;
            return true;
            }

        /// <summary>
        /// The new array element is appended first and then wrapped, so the list entry and the
        /// array element share the same index. The key and date are written through the wrapper
        /// into that element.
        /// </summary>
        public void AddFinalizationInfo (string schemaFullNameKey, System.DateTime finalizationDate)
            {
            SchemaFinalizationInfo info;
            IECStructValue sval = m_schemaFinalizationHistoryArray.Add () as IECStructValue;
            info = new SchemaFinalizationInfo (sval);
            m_schemaFinalizationEntries.Add (info);
            info.SchemaFullNameKey = schemaFullNameKey;
            info.FinalizationDate = finalizationDate;
            }

        /// <summary>
        /// Returns null when the history is empty. Otherwise the list entry and the array element
        /// at the same last index are removed together, which keeps both collections aligned.
        /// </summary>
        public SchemaFinalizationInfo GetAndRemoveLastFinalizedSchemaNameKey ()
            {
            if (m_schemaFinalizationEntries.Count < 1)
                {
                return null;
                }
            SchemaFinalizationInfo result;
            int lastIndex = m_schemaFinalizationEntries.Count - 1;
            result = m_schemaFinalizationEntries [lastIndex];
            // Remove matches by equality and takes the first match. If an earlier entry is
            // considered equal to the last, that earlier one is removed instead of the last.
            m_schemaFinalizationEntries.Remove (result);
            m_schemaFinalizationHistoryArray.RemoveAt (lastIndex);
            return result;
            }

        public bool HasFinalizationEntries
            {
            get
                {
                return m_schemaFinalizationEntries.Count > 0;
                }
            }

        public IEnumerator<SchemaFinalizationInfo> GetEnumerator ()
            {
            foreach (SchemaFinalizationInfo skd in m_schemaFinalizationEntries)
                yield return skd;
            }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
            {
            return GetEnumerator ();
            }
        }
    }

/*
 * Wraps the SchemaChangeTrackingState custom attribute instance of a schema and mirrors its
 * FinalizationHistory struct array as a list of SchemaFinalizationInfo wrappers.
 * ObtainTrackingState returns the object already cached in the schema's named values, or builds
 * one that finds or creates the attribute instance, sets it on the schema and caches itself. The
 * list and the array are kept index for index: AddFinalizationInfo appends to both, and
 * GetAndRemoveLastFinalizedSchemaNameKey removes from both at the same index. The last entry is
 * treated as the most recent finalization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Collections;
using Bentley.Collections;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.Exceptions;
using Bentley.Logging;
using Bentley.ECObjects.XML;
using Bentley.ECObjects.Standards;
using Bentley.ECObjects.Expressions;

namespace Bentley.ECObjects.Transformation
    {
    /// <summary>
    /// Wrapper class around the 'SchemaChangeTrackingState' custom attribute that can applied to IECSchemas
    /// to illustrate whether it is safe to change an ECSchema the next time it is edited.
    /// </summary>
    /// <remarks>
    /// Knows how to create itself (including the ECInstance) to be applied to an ECSchema, but ArrayProperties
    /// do not automatically create array entries for you, so we have to add an entry to the list manually (see AddFinalizationInfo).
    /// </remarks>
    internal class SchemaChangeTrackingState:ECInstanceBackedObject, IEnumerable<SchemaFinalizationInfo>
        {
        /// <summary>
        /// Resolved once from the standard custom attributes schema; both constructors check
        /// incoming classes against it.
        /// </summary>
        static IECClass s_changeTrackingStateClass = StandardSchemas.Bentley_Standard_CustomAttributes["SchemaChangeTrackingState"];

        /// <summary>
        /// Each of these property value fields is passed by ref to the base GetProperty together
        /// with the property name.
        /// </summary>
        private IECPropertyValue m_isFinalizedForRelease;
        private IECPropertyValue m_trackingEnabled;
        private IECPropertyValue m_schemaFullNameAtEditingStart;
        private IECArrayValue    m_schemaFinalizationHistoryArray;
        /// <summary>
        /// Parallel to m_schemaFinalizationHistoryArray: entry i wraps array element i, which the
        /// index-based lookups and removals rely on.
        /// </summary>
        private List<SchemaFinalizationInfo> m_schemaFinalizationEntries;

        /// <summary>
        /// Constructs this SchemaChangeTrackingState from a custom attribute container
        /// of the class 'SchemaChangeTrackingState'
        /// </summary>
        /// <param name="changeTrackingStateAttribute"></param>
        public SchemaChangeTrackingState( IECNamedValueContainer changeTrackingStateAttribute )
            {
            if( null == changeTrackingStateAttribute )
                throw ThrowingPolicy.Apply(new ArgumentNullException( "changeTrackingStateAttribute" ));
            // Rejects containers of any other class, so the property names read later exist on the
            // backing instance.
            if( !ECClassHelper.AreEqual( s_changeTrackingStateClass, changeTrackingStateAttribute.ClassDefinition ) )
                throw ThrowingPolicy.Apply(new ProgrammerException( String.Format( System.Globalization.CultureInfo.CurrentCulture, "Expected the class '{0}' but got '{1}'", s_changeTrackingStateClass.Name, changeTrackingStateAttribute.ClassDefinition.Name ) ));
            this.m_backingInstance = changeTrackingStateAttribute;
            this.CreatePreviousFinalizationListFromArray();
            }
        
        /// <summary>
        /// Unlike the public constructor, this one attaches the attribute to the schema when it is
        /// absent and registers itself so that ObtainTrackingState finds it.
        /// </summary>
        internal SchemaChangeTrackingState( IECSchema schema )
            {
            if (null == schema)
                throw ThrowingPolicy.Apply(new ArgumentNullException("schema"));

            // A null result means the schema has no such attribute yet, so a fresh instance is
            // created and set on the schema.
            this.m_backingInstance = GetInstanceFromContainer(schema, s_changeTrackingStateClass, false);
            if (null == this.m_backingInstance)
                {
                this.m_backingInstance = s_changeTrackingStateClass.CreateInstance();
                schema.SetCustomAttribute(m_backingInstance as IECInstance);
                }
            
            this.CreatePreviousFinalizationListFromArray();
            // Caching here makes later ObtainTrackingState calls on the same schema return this
            // object instead of building a second wrapper over the same instance.
            NamedValueAccessor<SchemaChangeTrackingStateAccessor, SchemaChangeTrackingState>.SetIn(schema, this);
            }

        public static SchemaChangeTrackingState ObtainTrackingState(IECSchema schema)
            {
            if (null == schema)
                throw ThrowingPolicy.Apply(new ArgumentNullException("schema"));

            SchemaChangeTrackingState changeTrackState;
            // Only the first call for a schema builds a new object; the constructor registers it,
            // so later calls take the TryGetFrom path.
            if (!NamedValueAccessor<SchemaChangeTrackingStateAccessor, SchemaChangeTrackingState>.TryGetFrom(schema, out changeTrackState))
                changeTrackState = new SchemaChangeTrackingState(schema);

            return changeTrackState;
            }


        #region Helper methods
        
        /// <summary>
        /// Rebuilds the list from the current contents of FinalizationHistory, one wrapper per
        /// element in array order. An element that is not a struct value reaches the
        /// SchemaFinalizationInfo constructor as null, and the constructor throws.
        /// </summary>
        private void CreatePreviousFinalizationListFromArray()
            {
            m_schemaFinalizationEntries = new List<SchemaFinalizationInfo>();
            m_schemaFinalizationHistoryArray = this.m_backingInstance["FinalizationHistory"] as IECArrayValue;

            foreach (IECPropertyValue entry in m_schemaFinalizationHistoryArray)
                {
                IECStructValue val = entry as IECStructValue;
                m_schemaFinalizationEntries.Add( new SchemaFinalizationInfo( val ) );
                }
            }
        
        #endregion

        #region Public Interface

        /// <summary>
        /// Gets the ECClass definition for the Custom Attribute class SchemaChangeTrackingState
        /// </summary>
        public static IECClass ECClass
            {
            get { return s_changeTrackingStateClass; }
            }

        internal static string ECClassName
            {
            get { return s_changeTrackingStateClass.Name; }
            }

        /// <summary>
        /// Gets or sets whether this schema has been released to confirm that it has been finished
        /// in the current editing scope.
        /// </summary>
        public bool IsFinalizedForRelease
            {
            // Falls back to false through the default argument of GetPropertyBoolValue.
            get { return ECInstanceHelper.GetPropertyBoolValue(GetProperty(ref this.m_isFinalizedForRelease, "IsFinalizedForRelease"), false); }
            set { GetProperty(ref this.m_isFinalizedForRelease, "IsFinalizedForRelease").NativeValue = value; }
            }

        public bool TrackingEnabled
            {
            get { return ECInstanceHelper.GetPropertyBoolValue(GetProperty(ref this.m_trackingEnabled, "TrackingEnabled"), false); }
            set { GetProperty(ref this.m_trackingEnabled, "TrackingEnabled").NativeValue = value; }
            }

        public string SchemaFullNameAtEditingStart
            {
            // Falls back to an empty string through the default argument.
            get { return ECInstanceHelper.GetPropertyStringValue(GetProperty(ref this.m_schemaFullNameAtEditingStart, "SchemaFullNameAtEditingStart"), ""); }
            set { GetProperty(ref this.m_schemaFullNameAtEditingStart, "SchemaFullNameAtEditingStart").StringValue = value; }
            }

        public bool TryGetFinalizedSchemaNameKey( int numberOfPreviousKeysToSkip, out string schemaFullNameKey )
            {
            // The entries are ordered so that the last one represents the most recent
            int ix = m_schemaFinalizationEntries.Count - 1 - numberOfPreviousKeysToSkip;
            // With three entries, skipping 0 gives index 2 (the most recent) and skipping 2 gives
            // index 0. Skipping 3 gives -1, and a negative skip such as -1 gives 3. Both of these
            // are out of range and return false with a null key.
            if (ix < 0 || ix >= m_schemaFinalizationEntries.Count)
                {
                schemaFullNameKey = null;
                return false;
                }
            schemaFullNameKey = this.m_schemaFinalizationEntries[ix].SchemaFullNameKey;
            return true;
            }

        /// <summary>
        /// The array element is added first because array properties do not create entries on their
        /// own. The wrapper then writes the key and date straight into that element.
        /// </summary>
        public void AddFinalizationInfo( string schemaFullNameKey, DateTime finalizationDate )
            {
            IECStructValue structValue = m_schemaFinalizationHistoryArray.Add() as IECStructValue;
            SchemaFinalizationInfo newHistoryEntry = new SchemaFinalizationInfo(structValue);
            m_schemaFinalizationEntries.Add( newHistoryEntry );
            newHistoryEntry.SchemaFullNameKey = schemaFullNameKey;
            newHistoryEntry.FinalizationDate = finalizationDate;
            }

        public SchemaFinalizationInfo GetAndRemoveLastFinalizedSchemaNameKey()
            {
            // Returns null on an empty history; otherwise it pops the most recent entry.
            if (m_schemaFinalizationEntries.Count < 1)
                return null;

            int ix = m_schemaFinalizationEntries.Count - 1;
            SchemaFinalizationInfo finalizationInfo = m_schemaFinalizationEntries[ix];
            m_schemaFinalizationEntries.Remove(finalizationInfo);
            // Removing at the same index from the array keeps the persisted history in step with
            // the list.
            m_schemaFinalizationHistoryArray.RemoveAt(ix);
            return finalizationInfo;
            }

        public bool HasFinalizationEntries
            {
            get { return m_schemaFinalizationEntries.Count > 0; }
            }

        /// <summary>
        /// Yields entries oldest first, in array order.
        /// </summary>
        public IEnumerator<SchemaFinalizationInfo> GetEnumerator()
            {
            foreach( SchemaFinalizationInfo info in m_schemaFinalizationEntries )
                yield return info;
            }

        IEnumerator IEnumerable.GetEnumerator()
            {
            return this.GetEnumerator();
            }

        #endregion
        }
    }

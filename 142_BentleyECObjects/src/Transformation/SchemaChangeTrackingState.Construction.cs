/*
 * Wraps the SchemaChangeTrackingState custom-attribute instance from
 * Bentley_Standard_CustomAttributes, either one handed in or the one found on a schema, which is
 * created and attached if the schema has none. Both constructors first set m_backingInstance and
 * then call CreatePreviousFinalizationListFromArray. The two boolean properties read and write
 * named properties of that instance through GetProperty, passing their own field by reference, and
 * reads fall back to false. Enumeration over SchemaFinalizationInfo goes through the generic
 * GetEnumerator, which the non-generic one forwards to.
 */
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
    internal partial class SchemaChangeTrackingState : ECInstanceBackedObject, IEnumerable<SchemaFinalizationInfo>
        {
        /// <summary>
        /// Looked up once by name in the standard custom-attribute schema; the first constructor
        /// checks incoming instances against it, and the schema constructor uses it to find or
        /// create the attribute.
        /// </summary>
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
            // Null input and instances of any other class are both rejected before any state is
            // set, and the message names the expected and actual class.
            if (null == changeTrackingStateAttribute)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("changeTrackingStateAttribute"));
            if (!ECClassHelper.AreEqual (s_changeTrackingStateClass, changeTrackingStateAttribute.ClassDefinition))
                {
                throw ThrowingPolicy.Apply (new ProgrammerException (string.Format (CultureInfo.CurrentCulture, "Expected the class '{0}' but got '{1}'",
                s_changeTrackingStateClass.Name,
                changeTrackingStateAttribute.ClassDefinition.Name)));
                }
            // Assigned before CreatePreviousFinalizationListFromArray runs, the same order the
            // schema constructor keeps.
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
            m_backingInstance = GetInstanceFromContainer ((IECCustomAttributeContainer)schema, s_changeTrackingStateClass, false);
            // When the schema carries no such attribute, a new instance is created and attached to
            // the schema, so constructing this object can modify the schema.
            if (null == m_backingInstance)
                {
                m_backingInstance = s_changeTrackingStateClass.CreateInstance ();
                schema.SetCustomAttribute (m_backingInstance as IECInstance);
                }
            CreatePreviousFinalizationListFromArray ();
            }

        public bool IsFinalizedForRelease
            {
            get
                {
                // False is the default handed to GetPropertyBoolValue; the getter and the setter
                // reach the property value through the same field.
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

        /// <summary>
        /// The non-generic enumerator forwards to the generic GetEnumerator, so both yield the same
        /// sequence.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
            {
            return GetEnumerator ();
            }
        }
    }

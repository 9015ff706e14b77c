/*
 * Wraps one SchemaFinalizationInfo instance from Bentley_Standard_CustomAttributes, checking its
 * class when constructed, and exposes its FinalizationDate and SchemaFullNameKey properties as
 * typed get/set accessors. Each accessor reaches its property value through GetProperty, passing
 * its own field by reference and the property name.
 */
using System;
using Bentley.Exceptions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using BI = Bentley.ECObjects.Instance;
using System.Globalization;
using Bentley.ECObjects.Standards;

namespace Bentley.ECObjects.Transformation
    {
    internal partial class SchemaFinalizationInfo : ECInstanceBackedObject
        {
        private static IECClass s_schemaFinalizationInfo = (IECClass)StandardSchemas.Bentley_Standard_CustomAttributes ["SchemaFinalizationInfo"];
        private IECPropertyValue m_finalizationDate;
        private IECPropertyValue m_schemaFullNameKey;
        /// <summary>
        /// Creates the little instrument from the Bentley_Standard_CustomAttributes Schema.
        /// </summary>
        public SchemaFinalizationInfo (IECNamedValueContainer schemaFinalizationEntry)
            {
            // Null input and instances of any other class are rejected; the message names the
            // expected and actual class.
            if (null == schemaFinalizationEntry)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("schemaFinalizationEntry"));
            if (!ECClassHelper.AreEqual (s_schemaFinalizationInfo, schemaFinalizationEntry.ClassDefinition))
                {
                throw ThrowingPolicy.Apply (new ProgrammerException (string.Format (CultureInfo.CurrentCulture, "Expected the class '{0}' but got '{1}'",
                s_schemaFinalizationInfo.Name,
                schemaFinalizationEntry.ClassDefinition.Name)));
                }
            // The instance is stored as given, with no list or other state built from it.
            m_backingInstance = schemaFinalizationEntry;
            }

        public System.DateTime FinalizationDate
            {
            get
                {
                // The value is unboxed straight to DateTime with no default, so the property must
                // hold a DateTime when read.
                return (System.DateTime)GetProperty (ref m_finalizationDate, "FinalizationDate").NativeValue;
                }
            set
                {
                GetProperty (ref m_finalizationDate, "FinalizationDate").NativeValue = value;
                }
            }

        public string SchemaFullNameKey
            {
            get
                {
                // Null is the fallback passed to GetPropertyStringValue, unlike the date getter,
                // which has none.
                return BI.ECInstanceHelper.GetPropertyStringValue (GetProperty (ref m_schemaFullNameKey, "SchemaFullNameKey"), null);
                }
            set
                {
                // The setter writes StringValue directly, while the getter reads through the
                // helper.
                GetProperty (ref m_schemaFullNameKey, "SchemaFullNameKey").StringValue = value;
                }
            }
        }
    }

using System;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Collections;
using Bentley.ECObjects.Standards;
using System.Globalization;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Transformation
    {
    /// <summary>
    /// Typed view over one SchemaFinalizationInfo struct entry of the finalization history array.
    /// </summary>
    class SchemaFinalizationInfo : ECInstanceBackedObject
        {
        IECPropertyValue m_finalizationDate;
        IECPropertyValue m_schemaFullNameKey;

        static IECClass s_schemaFinalizationInfo = StandardSchemas.Bentley_Standard_CustomAttributes["SchemaFinalizationInfo"];

        internal static IECClass ECClass
            {
            get
                {
                return s_schemaFinalizationInfo;
                }
            }

        /// <summary>
        /// Constructs a new SchemaFinalizationInfo based on a previously finalized entry of a SchemaFinalizationInfo structure.
        /// </summary>
        /// <param name="schemaFinalizationEntry">must be a SchemaFinalizationInfo struct value.</param>
        public SchemaFinalizationInfo (IECNamedValueContainer schemaFinalizationEntry)
            {
            // Null and class checks come first, so property access later can assume the struct has
            // FinalizationDate and SchemaFullNameKey.
            if (null == schemaFinalizationEntry)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("schemaFinalizationEntry"));

            if (!ECClassHelper.AreEqual (s_schemaFinalizationInfo, schemaFinalizationEntry.ClassDefinition))
                throw ThrowingPolicy.Apply (new ProgrammerException (string.Format (CultureInfo.CurrentCulture, "Expected the class '{0}' but got '{1}'", s_schemaFinalizationInfo.Name, schemaFinalizationEntry.ClassDefinition.Name)));

            m_backingInstance = schemaFinalizationEntry;
            }

        /// <summary>
        /// The date when the schema referenced by the version key was finalized.
        /// </summary>
        public DateTime FinalizationDate
            {
            get
                {
                // Direct cast of NativeValue. The getter throws if the stored value is null or not
                // a DateTime, unlike the string property, which has a default.
                return (DateTime) GetProperty (ref m_finalizationDate, "FinalizationDate").NativeValue;
                }
            set
                {
                GetProperty (ref m_finalizationDate, "FinalizationDate").NativeValue = value;
                }
            }

        /// <summary>
        /// The key the represents the version of this schema in the ECDb.
        /// </summary>
        public string SchemaFullNameKey
            {
            get
                {
                // Uses null rather than an empty string as the fallback, so callers can tell an
                // unset key from a set one.
                return ECInstanceHelper.GetPropertyStringValue (GetProperty (ref m_schemaFullNameKey, "SchemaFullNameKey"), null);
                }
            set
                {
                GetProperty (ref m_schemaFullNameKey, "SchemaFullNameKey").StringValue = value;
                }
            }
        }
    }

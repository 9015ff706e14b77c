/*
 * Wraps one SchemaFinalizationInfo struct element of a FinalizationHistory array. Reads and writes
 * of its key and date go straight to that element.
 */
using System;
using System.Xml.Serialization;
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
    internal class SchemaFinalizationInfo:ECInstanceBackedObject
        {
        private static IECClass s_schemaFinalizationInfo = StandardSchemas.Bentley_Standard_CustomAttributes["SchemaFinalizationInfo"];
        private IECPropertyValue m_finalizationDate;
        private IECPropertyValue m_schemaFullNameKey;

        internal static IECClass ECClass
            {
            get { return s_schemaFinalizationInfo; }
            }

        public SchemaFinalizationInfo( IECNamedValueContainer schemaFinalizationEntry )
            {
            if (null == schemaFinalizationEntry)
                throw ThrowingPolicy.Apply(new ArgumentNullException("schemaFinalizationEntry"));

            // Only a container of the SchemaFinalizationInfo class is accepted, so
            // FinalizationDate and SchemaFullNameKey exist on it.
            if (!ECClassHelper.AreEqual(s_schemaFinalizationInfo, schemaFinalizationEntry.ClassDefinition))
                throw ThrowingPolicy.Apply(new ProgrammerException(String.Format(System.Globalization.CultureInfo.CurrentCulture, "Expected the class '{0}' but got '{1}'", s_schemaFinalizationInfo.Name, schemaFinalizationEntry.ClassDefinition.Name)));
            m_backingInstance = schemaFinalizationEntry;
            }

        public DateTime FinalizationDate
            {
            // Unboxes NativeValue directly with no default, so the date must already be set.
            // SchemaFullNameKey, by contrast, falls back to null.
            get { return (DateTime)GetProperty(ref m_finalizationDate, "FinalizationDate").NativeValue; }
            set { GetProperty(ref m_finalizationDate, "FinalizationDate").NativeValue = value; }
            }

        public string SchemaFullNameKey
            {
            get { return ECInstanceHelper.GetPropertyStringValue(GetProperty(ref this.m_schemaFullNameKey, "SchemaFullNameKey"), null); }
            set { GetProperty(ref this.m_schemaFullNameKey, "SchemaFullNameKey").StringValue = value; }
            }
        }
    }

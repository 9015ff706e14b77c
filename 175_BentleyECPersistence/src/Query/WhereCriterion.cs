/*
 * Base for the parts of an ECQuery where clause: it holds a case-sensitivity flag that defaults to
 * true, an optional extended-data dictionary, and reads and writes a WhereCriterion element whose
 * only child is that dictionary. ToECSql returns ToString() unless a derived class overrides it.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using Bentley.Serialization;
using Bentley.Exceptions;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.ECObjectsException;
using Bentley.ECObjects.Instance;

namespace Bentley.EC.Persistence.Query
    {
    /// <summary>
    ///  Serializable Object that acts as base class for all classes that contribute to the Where Clause of an ECQuery
    /// </summary>
    public abstract class WhereCriterion : IXmlSerializableWithContext, Bentley.Collections.IExtendable
        {
        private static string XmlElementName                                  = "WhereCriterion";

        /// <summary>
        /// Defaults to true; the setter is internal and the property is virtual, and the flag is
        /// neither written nor read as XML, so it returns to true after a round trip.
        /// </summary>
        private bool m_isCaseSensitive = true;
        private Bentley.Collections.OptimizedDictionary<object>	m_extendedData;

        #region IExtendable
        public Bentley.Collections.IAddAndSetNamedValues<object> ExtendedDataValueSetter
            {
            get { return Bentley.Collections.OptimizedDictionary<object>.GetToAddAndSetNamedValues (ref m_extendedData); }
            }
        public Bentley.Collections.IReadAndRemoveNamedValues<object> ExtendedData
            {
            get { return Bentley.Collections.OptimizedDictionary<object>.GetToReadAndRemoveNamedValues (m_extendedData); }
            }
        #endregion

        public virtual bool IsCaseSensitive
            {
            get { return m_isCaseSensitive; }
            internal set { m_isCaseSensitive = value; }
            }
        /// <summary>
        /// Reads a single child after the start tag and keeps it only when it is an
        /// OptimizedDictionary; an empty element leaves the extended data unchanged.
        /// </summary>
        public virtual void ReadXml (XmlReader reader, Bentley.Collections.IExtendedParameters parameters)
            {
            if (reader == null)
                throw new ArgumentNullException ("reader").Apply();

            XmlHelper.MoveToExpectedElement (reader, XmlElementName);
            if (reader.IsEmptyElement)
                {
                reader.Skip();
                return;
                }

            if (XmlHelper.ReadStartElementAndCheckForEnd (reader, XmlElementName))
                return;

            object obj = DynamicXmlSerializer.Deserialize (reader, parameters);
            var dictionary = obj as Bentley.Collections.OptimizedDictionary<object>;
            if (dictionary != null)
                m_extendedData = dictionary;

            XmlHelper.ReadEndElement (reader, XmlElementName);
            }
        public virtual void WriteXml (XmlWriter writer, Bentley.Collections.IExtendedParameters parameters)
            {
            if (writer == null)
                throw new ArgumentNullException ("writer").Apply();

            writer.WriteStartElement (XmlElementName, ECQuery.XmlNamespace_1_0);
            DynamicXmlSerializer.WriteTypeAttribute (writer, this);
            if (m_extendedData != null)
                {
                DynamicXmlSerializer.Serialize (writer, parameters, m_extendedData);
                }
            writer.WriteEndElement();
            }

        /// <summary>
        /// Default ignores both the class and the alias map and returns ToString().
        /// </summary>
        public virtual string ToECSql (IECClass ecClass, Dictionary<string, string> classToAliasMap)
            {
            return ToString();
            }
        }
}

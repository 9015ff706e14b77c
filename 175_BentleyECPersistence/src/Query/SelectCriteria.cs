/*
 * Defines the XML-serializable select clauses of an ECQuery: an abstract base holding the chosen
 * properties, the select-all and distinct flags and an optional extended-data dictionary, plus
 * three derived forms. Each derived ReadXml and WriteXml wraps the base's own
 * AbstractSelectCriteria element inside an element of its own name, so a SelectCriteria is written
 * as an outer SelectCriteria element holding the base element followed by nested related-instance
 * criteria. RelatedInstanceSelectCriteria adds a QueryRelatedClassSpecifier and an optional
 * PropertyOnlySelectCriteria for the relationship's own properties. While writing, it changes the
 * class context in the shared parameters so that nested content is serialized against the related
 * class and then the relationship class. Reading resolves schema, class and property names through
 * the schema context taken from the parameters, and throws when a name cannot be resolved.
 */
using System;
using System.Xml;
using System.Collections.Generic;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using static Bentley.ECObjects.ECObjectsException;
using Bentley.ECObjects.Instance;

using Bentley.Serialization;

using Bentley.Exceptions;
using Bentley.EC.Persistence.Query;


namespace Bentley.EC.Persistence.Query
    {
    /// <summary>
    /// Serializable Object that represents select criteria for an ECQuery. 
    /// </summary>
    public abstract class AbstractSelectCriteria : IXmlSerializableWithContext, Bentley.Collections.IExtendable
        {
        /// <summary>
        /// Null when select-all is on, or when no list has been requested yet; the
        /// SelectedProperties getter creates an empty list on demand only in the second case.
        /// </summary>
        private List<IECProperty>	    m_selectedProperties;
        private bool				    m_selectAllProperties;
        private bool						m_selectDistinctValues;
        /// <summary>
        /// Stays null until a value is added through ExtendedDataValueSetter or a dictionary is
        /// read from XML; WriteXml emits extended data only when this is non-null.
        /// </summary>
        private Bentley.Collections.OptimizedDictionary<object>		m_extendedData;

        /// <summary>
        /// Element and attribute names used by the base element; each derived class has its own
        /// private XmlElementName for its wrapper element, so base and derived names never clash.
        /// </summary>
        private static string XmlElementName								= "AbstractSelectCriteria";
        private static string XmlAttributeSelectAllProperties				= "selectAllProperties";
        private static string XmlAttributeSelectDistinctValues				= "selectDistinctValues";
        private static string XmlElementPropertyReference					= "ECPropertyReference";
        private static string XmlAttributeSchemaName						= "ecSchema";
        private static string XmlAttributeClassName							= "ecClass";
        private static string XmlAttributePropertyName						= "ecProperty";
       
        /// <summary>
        /// A supplied list and select-all are mutually exclusive, because setting
        /// SelectAllProperties to true discards the list; only a null list passes with true, so
        /// even an empty list together with true throws.
        /// </summary>
        protected AbstractSelectCriteria (List<IECProperty> selectedProperties, bool selectAllProperties)
            {
            if (selectedProperties != null && selectAllProperties)
                throw new ProgrammerException ("You can not specify a set of properties and set selectAllProperties to true").Apply();

            m_selectedProperties = selectedProperties;
            SelectAllProperties = selectAllProperties;
            }
        #region IExtendable
        /// <summary>
        /// Passes the field by reference, so the dictionary helper is able to assign the stored
        /// dictionary; ExtendedData passes it by value and cannot change the field.
        /// </summary>
        public Bentley.Collections.IAddAndSetNamedValues<object> ExtendedDataValueSetter
            {
            get { return Bentley.Collections.OptimizedDictionary<object>.GetToAddAndSetNamedValues (ref m_extendedData); }
            }
        public Bentley.Collections.IReadAndRemoveNamedValues<object> ExtendedData
            {
            get { return Bentley.Collections.OptimizedDictionary<object>.GetToReadAndRemoveNamedValues (m_extendedData); }
            }
        #endregion
        #region Public Properties
        /// <summary>
        /// Properties to be selected by the query.
        /// </summary>
        public List<IECProperty> SelectedProperties
            {
            // Creates an empty list only when select-all is off; with select-all on this returns
            // null, e.g. new SelectCriteria(true).SelectedProperties is null.
            get
                {
                if (m_selectedProperties == null && (!m_selectAllProperties))
                    m_selectedProperties = new List<IECProperty>();

                return m_selectedProperties;
                }
            // Does not touch the select-all flag, so assigning a list while select-all is true
            // leaves both set, and WriteXml then writes selectAllProperties="true" along with the
            // property references.
            set { m_selectedProperties = value; }
            }
        /// <summary>
        /// Indicates whether to automatically select all properties belonging to the ECClass.
        /// </summary>
        public bool SelectAllProperties
            {
            get { return m_selectAllProperties; }
            // Setting true drops any selected properties; setting false leaves the field null, so
            // the next SelectedProperties get creates an empty list.
            set
                {
                if (value == true)
                    {
                    m_selectedProperties = null;
                    }

                m_selectAllProperties = value;
                }
            }
        /// <summary>
        /// When true the result entries should be distinct.
        /// </summary>
        public bool SelectDistinctValues
            {
            get { return m_selectDistinctValues; }
            set { m_selectDistinctValues = value; }
            }
        #endregion
        /// <summary>
        /// Reads the AbstractSelectCriteria element. It takes the two flags from attributes,
        /// resolves each ECPropertyReference child into an IECProperty and appends it, and hands
        /// every other child to the dynamic serializer.
        /// </summary>
        public virtual void ReadXml (XmlReader reader, Bentley.Collections.IExtendedParameters parameters)
            {
            if (reader == null)
                throw new ArgumentNullException ("reader").Apply();

            XmlHelper.MoveToExpectedElement (reader, XmlElementName);
            string allPropsValue = reader.GetAttribute (XmlAttributeSelectAllProperties);
            // Written to the fields, not through the properties, so reading
            // selectAllProperties="true" does not clear properties already in the list; an absent
            // attribute keeps the current value.
            if (allPropsValue != null)
                m_selectAllProperties = XmlConvert.ToBoolean (allPropsValue);

            string distinctValuesStr = reader.GetAttribute (XmlAttributeSelectDistinctValues);
            if (distinctValuesStr != null)
                m_selectDistinctValues = XmlConvert.ToBoolean (distinctValuesStr);

            // An empty element carries only attributes, so Skip moves past it and no schema
            // context is needed.
            if (reader.IsEmptyElement)
                {
                reader.Skip();
                return;
                }

            var schemaContext = QueryDeserializationSchemaContext.ResolveSchemaContext (parameters);

            if (XmlHelper.ReadStartElementAndCheckForEnd (reader, XmlElementName))
                return;

            while (reader.IsStartElement())
                {
                if (reader.IsStartElement (XmlElementPropertyReference))
                    {
                    string ecSchemaName = reader.GetAttribute (XmlAttributeSchemaName);
                    if (ecSchemaName == null)
                        throw new XmlFormatError (XmlElementPropertyReference + " does not contain " + XmlAttributeSchemaName + " attribute", reader).Apply();

                    string ecClassName = reader.GetAttribute (XmlAttributeClassName);
                    if (ecClassName == null)
                        throw new XmlFormatError (XmlElementPropertyReference + " does not contain " + XmlAttributeClassName + " attribute", reader).Apply();

                    string ecPropertyName = reader.GetAttribute (XmlAttributePropertyName);
                    if (ecPropertyName == null)
                        throw new XmlFormatError (XmlElementPropertyReference + " does not contain " + XmlAttributePropertyName + " attribute", reader).Apply();

                    // The schema must match the name exactly, and WriteXml writes it as
                    // Schema.FullName; schema, class and property are looked up in that order, and
                    // the first one missing throws its own not-found exception and aborts the
                    // read.
                    var schema = ECObjects.ECObjects.LocateSchema (ecSchemaName, SchemaMatchType.Exact, null, schemaContext);
                    if (schema == null)
                        throw new SchemaNotFound (ecSchemaName).Apply();

                    IECClass ecClass = schema[ecClassName];
                    if (ecClass == null)
                        throw new ClassNotFound (ecClassName).Apply();

                    IECProperty ecProperty = ecClass[ecPropertyName];
                    if (ecProperty == null)
                        throw new PropertyNotFound (ecPropertyName).Apply();

                    // Added through the getter, which creates the list on first use when
                    // select-all is off.
                    SelectedProperties.Add (ecProperty);

                    // Skip moves past the whole reference element, including any content inside
                    // it.
                    reader.Skip();
                    }
                else
                    {
                    // The dynamic serializer consumes any other child element; only an
                    // OptimizedDictionary result is kept as extended data, a later dictionary
                    // replaces an earlier one, and all other results are discarded.
                    object extendedDataObj = DynamicXmlSerializer.Deserialize (reader, parameters);
                    var dictionary = extendedDataObj as Bentley.Collections.OptimizedDictionary<object>;
                    if (dictionary != null)
                        m_extendedData = dictionary;
                    }
                // Skips whitespace and comments so the loop test sees either the next child
                // element or the closing tag.
                reader.MoveToContent();
                }

            XmlHelper.ReadEndElement (reader, XmlElementName);
            }
        /// <summary>
        /// Attributes go out before any child element, as XmlWriter requires. Each property
        /// reference records the property's declaring class (ClassDefinition) and that class's
        /// schema full name, which is exactly what ReadXml looks up again.
        /// </summary>
        public virtual void WriteXml (XmlWriter writer, Bentley.Collections.IExtendedParameters parameters)
            {
            if (writer == null)
                throw new ArgumentNullException ("writer").Apply();

            writer.WriteStartElement (XmlElementName, ECQuery.XmlNamespace_1_0);
            writer.WriteAttributeString (XmlAttributeSelectAllProperties, XmlConvert.ToString (m_selectAllProperties));
            writer.WriteAttributeString (XmlAttributeSelectDistinctValues, XmlConvert.ToString (m_selectDistinctValues));
            DynamicXmlSerializer.WriteTypeAttribute (writer, this);

            // No references are written for a null or empty list, so reading the result gives an
            // empty list when select-all is off.
            if (m_selectedProperties != null && m_selectedProperties.Count > 0)
                {
                foreach (IECProperty ecProperty in m_selectedProperties)
                    {
                    writer.WriteStartElement (XmlElementPropertyReference);
                    writer.WriteAttributeString (XmlAttributeSchemaName, ecProperty.ClassDefinition.Schema.FullName);
                    writer.WriteAttributeString (XmlAttributeClassName, ecProperty.ClassDefinition.Name);
                    writer.WriteAttributeString (XmlAttributePropertyName, ecProperty.Name);
                    writer.WriteEndElement();
                    }
                }

            if (m_extendedData != null)
                DynamicXmlSerializer.Serialize (writer, parameters, m_extendedData);

            writer.WriteEndElement();
            }
        }

    /// <summary>
    /// A select clause with properties only and no nested related instances;
    /// RelatedInstanceSelectCriteria uses it for the properties of the relationship instance.
    /// </summary>
    public class PropertyOnlySelectCriteria : AbstractSelectCriteria
        {
        private static string XmlElementName                  = "PropertyOnlySelectCriteria";
        
        /// <summary>
        /// Default is select-all off, with the property list created lazily when first read.
        /// </summary>
        public PropertyOnlySelectCriteria () : this (false)
            {
            
            }
        public PropertyOnlySelectCriteria (bool selectAllProperties) : base (null, selectAllProperties)
            {
            
            }
        public PropertyOnlySelectCriteria (List<IECProperty> selectedProperties) : base (selectedProperties, false)
            {
            
            }
        /// <summary>
        /// Reads the outer PropertyOnlySelectCriteria wrapper, delegates the inner
        /// AbstractSelectCriteria element to the base, then consumes the wrapper's closing tag; an
        /// empty wrapper leaves every setting at its default.
        /// </summary>
        public override void ReadXml (XmlReader reader, Bentley.Collections.IExtendedParameters parameters)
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

            base.ReadXml (reader, parameters);

            XmlHelper.ReadEndElement (reader, XmlElementName);
            }
        /// <summary>
        /// Mirrors ReadXml: the wrapper element and type attribute, then the complete base element
        /// nested inside.
        /// </summary>
        public override void WriteXml (XmlWriter writer, Bentley.Collections.IExtendedParameters parameters)
            {
            if (writer == null)
                throw new ArgumentNullException ("writer").Apply();

            writer.WriteStartElement (XmlElementName, ECQuery.XmlNamespace_1_0);
            DynamicXmlSerializer.WriteTypeAttribute (writer, this);
            base.WriteXml (writer, parameters);

            writer.WriteEndElement();
            }
        }

    /// <summary>
    /// Adds a list of related-instance criteria, each selecting instances reached through a
    /// relationship; these can nest to any depth, because RelatedInstanceSelectCriteria is itself a
    /// SelectCriteria.
    /// </summary>
    public class SelectCriteria : AbstractSelectCriteria
        {
        private List<RelatedInstanceSelectCriteria> m_selectedRelatedInstances;

        private static string XmlElementName                                = "SelectCriteria";

        public SelectCriteria () : base (null, false)
            {
            }
        public SelectCriteria (bool selectAllProperties) : base (null, selectAllProperties)
            {
            }
        public SelectCriteria (bool selectAllProperties, List<RelatedInstanceSelectCriteria> selectedRelatedInstances) : base (null, selectAllProperties)
            {
            SelectedRelatedInstances = selectedRelatedInstances;
            }
        public SelectCriteria (List<IECProperty> selectedProperties) : base (selectedProperties, false)
            {
            }
        public SelectCriteria (List<IECProperty> selectedProperties, List<RelatedInstanceSelectCriteria> selectedRelatedInstances) : base (selectedProperties, false)
            {
            SelectedRelatedInstances = selectedRelatedInstances;
            }
        /// <summary>
        /// The getter creates the list on demand and the setter rejects null, so this never returns
        /// null; the constructors that take a list go through the setter, so passing a null list
        /// throws ArgumentNullException.
        /// </summary>
        public List<RelatedInstanceSelectCriteria> SelectedRelatedInstances
            {
            get
                {
                if (m_selectedRelatedInstances == null)
                    m_selectedRelatedInstances = new List<RelatedInstanceSelectCriteria>();
                return m_selectedRelatedInstances;
                }
            set
                {
                if (value == null)
                    throw new ArgumentNullException ("value").Apply();
                m_selectedRelatedInstances = value;
                }
            }
        /// <summary>
        /// After the base element, each remaining child is deserialized dynamically and appended
        /// when it is a RelatedInstanceSelectCriteria; any other result is dropped without error.
        /// </summary>
        public override void ReadXml (XmlReader reader, Bentley.Collections.IExtendedParameters parameters)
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

            base.ReadXml (reader, parameters);

            while (reader.IsStartElement())
                {
                var selectCrit = DynamicXmlSerializer.Deserialize (reader, parameters) as RelatedInstanceSelectCriteria;
                if (null != selectCrit)
                    this.SelectedRelatedInstances.Add (selectCrit);

                reader.MoveToContent();
                }

            XmlHelper.ReadEndElement (reader, XmlElementName);
            }
        public override void WriteXml (XmlWriter writer, Bentley.Collections.IExtendedParameters parameters)
            {
            if (writer == null)
                throw new ArgumentNullException ("writer").Apply();

            writer.WriteStartElement (XmlElementName, ECQuery.XmlNamespace_1_0);
            
			DynamicXmlSerializer.WriteTypeAttribute (writer, this);
            
			base.WriteXml (writer, parameters);

            // Reads the field instead of the property, so writing does not create an empty list.
            if (m_selectedRelatedInstances != null)
                foreach (RelatedInstanceSelectCriteria criteria in m_selectedRelatedInstances)
                    DynamicXmlSerializer.Serialize (writer, parameters, criteria);

            writer.WriteEndElement();
            }
        }


    /// <summary>
    /// Selects instances related to the outer query class through the relationship described by
    /// RelatedClassSpecifier; the inherited properties and nested criteria apply to the related
    /// class.
    /// </summary>
    public class RelatedInstanceSelectCriteria : SelectCriteria
        {
        private QueryRelatedClassSpecifier m_relatedClassSpecifier;
        private PropertyOnlySelectCriteria m_relationshipSelectClause;

		private static string XmlElementName                                    = "RelatedInstanceSelectCriteria";

        /// <summary>
        /// Leaves RelatedClassSpecifier null until ReadXml assigns it.
        /// </summary>
        private RelatedInstanceSelectCriteria ()
            {
            }
        public RelatedInstanceSelectCriteria (QueryRelatedClassSpecifier relatedClassSpecifier, bool selectAllProperties) : base (selectAllProperties)
            {
            RelatedClassSpecifier = relatedClassSpecifier;
            }
        public RelatedInstanceSelectCriteria (QueryRelatedClassSpecifier relatedClassSpecifier, List<IECProperty> selectedProperties) : base (selectedProperties)
            {
            RelatedClassSpecifier = relatedClassSpecifier;
            }
        public RelatedInstanceSelectCriteria (QueryRelatedClassSpecifier relatedClassSpecifier, bool selectAllProperties, List<RelatedInstanceSelectCriteria> selectedRelatedInstances) : base (selectAllProperties, selectedRelatedInstances)
            {
            RelatedClassSpecifier = relatedClassSpecifier;
            }
        public RelatedInstanceSelectCriteria (QueryRelatedClassSpecifier relatedClassSpecifier, List<IECProperty> selectedProperties, List<RelatedInstanceSelectCriteria> selectedRelatedInstances) : base (selectedProperties, selectedRelatedInstances)
            {
            RelatedClassSpecifier = relatedClassSpecifier;
            }
        /// <summary>
        /// The private setter rejects null, so every public constructor requires a specifier;
        /// ReadXml assigns the field directly.
        /// </summary>
        public QueryRelatedClassSpecifier RelatedClassSpecifier
            {
            get { return m_relatedClassSpecifier; }
            private set
                {
                if (value == null)
                    throw new ArgumentNullException ("value").Apply();
                m_relatedClassSpecifier = value;
                }
            }
        /// <summary>
        /// Optional; when null, no properties of the relationship instance are written.
        /// </summary>
        public PropertyOnlySelectCriteria RelationshipInstanceSelectClause
            {
            get { return m_relationshipSelectClause; }
            set { m_relationshipSelectClause = value; }
            }
        /// <summary>
        /// Reads the wrapper, then the whole inherited SelectCriteria element, then any remaining
        /// children; the specifier and the relationship clause are recognized by type, in either
        /// order, and any other child is discarded.
        /// </summary>
        public override void ReadXml (XmlReader reader, Bentley.Collections.IExtendedParameters parameters)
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

            base.ReadXml (reader, parameters);

            while (reader.IsStartElement())
                {
                object obj = DynamicXmlSerializer.Deserialize (reader, parameters);
                if (obj is QueryRelatedClassSpecifier)
                    m_relatedClassSpecifier = (QueryRelatedClassSpecifier)obj;
                else if (obj is PropertyOnlySelectCriteria)
                    m_relationshipSelectClause = (PropertyOnlySelectCriteria)obj;

                reader.MoveToContent();
                }

            XmlHelper.ReadEndElement (reader, XmlElementName);
            }
        /// <summary>
        /// For a chain A -&gt; R1 -&gt; B -&gt; R2 -&gt; C, the outer criteria set the context to
        /// B, the nested criteria set it to C and then R2 and restore B, and the outer criteria
        /// then set R1.
        /// </summary>
        public override void WriteXml (XmlWriter writer, Bentley.Collections.IExtendedParameters parameters)
            {
            if (writer == null)
                throw new ArgumentNullException ("writer").Apply();

            writer.WriteStartElement (XmlElementName, ECQuery.XmlNamespace_1_0);
            DynamicXmlSerializer.WriteTypeAttribute (writer, this);

            //One desperate hack for this thing. In order to give the serialization of the filter the correct context for the "child" class,
            // the child class needs to be set on the parameters otherwise the aliases can not be generated

            //First store the prior class context -- if it existed
            IECClass priorClassContext = null;
            // Reports whether the parameters already held a class context; priorClassContext is
            // only meaningful when this is true.
            bool hadPriorClassContext = Bentley.Collections.NamedValueAccessor<QuerySerializationClassContext, IECClass>.TryGetFrom (parameters, out priorClassContext);

            //Now, the SelectCriteria above and the filter below are against the RelatedClass of the the RelatedClassSpecifier
            Bentley.Collections.NamedValueAccessor<QuerySerializationClassContext, IECClass>.SetIn (parameters, RelatedClassSpecifier.RelatedClass);
            // Writes the SelectCriteria element with the related class as context, so the selected
            // properties and any nested related-instance criteria all resolve against that class.
            base.WriteXml (writer, parameters);

            if (m_relatedClassSpecifier != null)
                DynamicXmlSerializer.Serialize (writer, parameters, m_relatedClassSpecifier);

            //Set the parameters to the RelatonshipClass, which the RelationshipInstanceSelectClause is selecting properties from
            Bentley.Collections.NamedValueAccessor<QuerySerializationClassContext, IECClass>.SetIn (parameters, RelatedClassSpecifier.RelationshipClass);
            if (m_relationshipSelectClause != null)
                DynamicXmlSerializer.Serialize (writer, parameters, m_relationshipSelectClause);

            writer.WriteEndElement();

            // Only a prior value is put back; when the parameters held no class context before,
            // the relationship class stays set after this method returns.
            if (hadPriorClassContext)
                Bentley.Collections.NamedValueAccessor<QuerySerializationClassContext, IECClass>.SetIn (parameters, priorClassContext);

            }
        } //RelatedInstanceSelectCriteria

    } //Namespace

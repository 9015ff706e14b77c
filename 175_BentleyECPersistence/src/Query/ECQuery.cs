/*
 * Holds a query over ECInstances that is not tied to any data source: an ordered list of search
 * classes, each with a polymorphic flag, plus select criteria, where criteria, an optional
 * order-by, a result limit, a case-sensitivity flag, a substring pre-filter and extended data.
 * WriteXml writes the scalar settings as attributes and each search class as a child element, then
 * hands the clauses to DynamicXmlSerializer; ReadXml reverses this and resolves schema and class
 * names against a schema context. PrepareForExecution scans the select clause and its direct
 * related criteria for calculated properties and adds the properties they require, creating
 * related select criteria when needed. ToECSqlString renders one search class as ECSQL text. It
 * resets m_joinAliasCount, lets BuildJoinString fill an alias map, and then passes that map to the
 * where clause. The case-sensitivity flag is copied into the where clause by the IsCaseSensitive
 * setter, by the WhereClause setter and at the end of ReadXml.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Text;

using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.ECObjects.Standards;
using Bentley.Exceptions;
using Bentley.Serialization;
using Bentley.Collections;

namespace Bentley.EC.Persistence.Query
    {
    /// <summary>
    /// A class serializable as XML that represents a query over a set of ECInstances.
    /// An ECQuery is not tied to any underlying data source. 
    /// </summary>
    public class ECQuery : IXmlSerializableWithContext, IExtendable
        {
        /// <summary>
        /// Each instance starts with a fresh random identifier; the constructors that take a Guid
        /// overwrite it after any chained constructor has run.
        /// </summary>
        private Guid m_guid = Guid.NewGuid();
        /// <summary>
        /// Order matters: ToECSqlString picks one entry by index, and ToString names only the first
        /// entry.
        /// </summary>
        private IList<SearchClass> m_searchClasses = new List<SearchClass>();
        private SelectCriteria m_selectClause = new SelectCriteria();
        private WhereCriteria m_whereClause = new WhereCriteria();
        private int m_limit = -1; /// negative value yields all records;
        /// <summary>
        /// Starts true; it is copied into the where clause whenever either this flag or the where
        /// clause is replaced.
        /// </summary>
        private bool m_isCaseSensitive = true;
        /// <summary>
        /// Stays null until OrderBy is read or set; WriteXml tests this field, not the property, so
        /// an order-by that was never touched is not serialized.
        /// </summary>
        private OrderByCriterion m_sort;
        string m_substringPreFilter;
        /// <summary>
        /// Stays null until ExtendedDataValueSetter passes it by reference; WriteXml skips it while
        /// it is null.
        /// </summary>
        private OptimizedDictionary<object> m_extendedData;
        /// <summary>
        /// Alias counter shared by ToECSqlString and BuildJoinString; it is reset to zero per ECSQL
        /// string and advanced once per related criterion, so each rel N and c N+1 pair is unique
        /// within that string.
        /// </summary>
        private int m_joinAliasCount;

        /// <summary> Constructs a new ECQuery </summary>
        public ECQuery () {}

        /// <summary> 
        /// Constructs a new ECQuery to return instances of an <see cref="IECClass"/> 
        /// </summary>
        /// <param name="guid">Application assigned identifier for this ECQuery</param>
        /// <param name="searchClass">Class to retrieve instances for.</param>
        public ECQuery (Guid guid, IECClass searchClass)
            {
            // Null is rejected before the identifier is assigned, so a failed call leaves no
            // partly built state behind.
            if (null == searchClass)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("searchClass", "Cannot be null"));
            m_guid = guid;
            // Added as non-polymorphic, so ToECSqlString renders it with ONLY and matches just
            // that exact class.
            AddSearchClass (searchClass);
            }

        /// <summary> 
        /// Constructs a new ECQuery to return instances of an <see cref="IECClass"/> 
        /// </summary>
        /// <param name="ecClasses">Class to retrieve instances for.</param>
        public ECQuery (IList<IECClass> ecClasses)
            {
            if (null == ecClasses)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("ecClasses", "Cannot be null"));
            // Each class is added as non-polymorphic. A null entry makes AddSearchClass throw, but
            // only after the entries before it have been added.
            foreach (IECClass ecClass in ecClasses)
                AddSearchClass (ecClass);
            }

        /// <summary> 
        /// Constructs a new ECQuery to return instances of an <see cref="IECClass"/> 
        /// </summary>
        /// <param name="guid">Application assigned identifier for this ECQuery</param>
        /// <param name="ecClasses">Class to retrieve instances for.</param>
        public ECQuery (Guid guid, IList<IECClass> ecClasses)
            : this (ecClasses)
            {
            // Runs after the chained constructor has filled the search classes, replacing the
            // random identifier.
            m_guid = guid;
            }

        /// <summary> 
        /// Constructs a new ECQuery to return instances of an <see cref="IECClass"/> 
        /// </summary>
        /// <param name="ecClasses">Class(s) to retrieve instances for.</param>
        public ECQuery (params IECClass[] ecClasses)
            : this (ecClasses as IList<IECClass>)
            {
            }

        /// <summary> 
        /// Constructs a new ECQuery to return instances of an <see cref="IECClass"/> 
        /// </summary>
        /// <param name="searchClasses">Class to retrieve instances for.</param>
        public ECQuery (IList<SearchClass> searchClasses)
            {
            if (null == searchClasses)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("searchClasses", "Cannot be null"));
            // Entries are copied one by one into this query's own list, with no null or duplicate
            // check, so later changes to the caller's list do not reach the query.
            foreach (SearchClass searchClass in searchClasses)
                m_searchClasses.Add (searchClass);
            }

        /// <summary> 
        /// Constructs a new ECQuery to return instances of an <see cref="IECClass"/> 
        /// </summary>
        /// <param name="searchClasses">Class(s) to retrieve instances for.</param>
        public ECQuery(params SearchClass[] searchClasses)
            : this(searchClasses as IList<SearchClass>)
            {
            }

        /// <summary> 
        /// Constructs a new ECQuery to return instances of an <see cref="IECClass"/> 
        /// </summary>
        /// <param name="guid">Application assigned identifier for this ECQuery</param>
        /// <param name="searchClasses">Class to retrieve instances for.</param>
        public ECQuery (Guid guid, IList<SearchClass> searchClasses)
            : this (searchClasses)
            {
            // Assigned after the chained constructor has copied the search classes.
            m_guid = guid;
            }

        /// <summary> 
        /// Construct a new ECQuery to return <see cref="IECInstance"/>s from an ID and monikers
        /// </summary>
        /// <param name="monikers">The monikers to find.</param>
        public ECQuery (MonikerExpression monikers)
            {
            if (null == monikers)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("monikers", "Cannot be null"));
            // The search class list stays empty, so the query is defined only by the moniker
            // criterion, and ToString reports "unspecified ECClass".
            WhereClause.Add(monikers);
            }

        /// <summary> returns true if the supplied search class already exists in this ECQuery </summary>
        public bool ContainsSearchClass (IECClass searchClass)
            {
            if (null == searchClass)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("searchClass", "Cannot be null"));
            foreach (SearchClass current in SearchClasses)
                {
                // Each SearchClass is compared against a bare IECClass, so the result depends on
                // how SearchClass.Equals handles that argument type.
                if (current.Equals (searchClass))
                    return true;
                }

            return false;
            }

        /// <summary>  Adds a search class to this ECQuery. </summary>
        public void AddSearchClass (IECClass searchClass)
            {
            // Defaults to non-polymorphic.
            AddSearchClass (searchClass, false);
            }

        /// <summary> Adds a search class to this ECQuery. </summary>
        public void AddSearchClass (IECClass searchClass, bool isPolymorphic)
            {
            if (null == searchClass)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("searchClass", "Cannot be null"));

            // There is no duplicate check: adding the same class twice gives two entries, and
            // ToECSqlString can render each one by its index.
            m_searchClasses.Add (new SearchClass (searchClass, isPolymorphic));
            }

        ///<summary> 
        /// Gives access for adding and setting named values in the extended data of this ECQuery.
        ///</summary>
        public IAddAndSetNamedValues<object> ExtendedDataValueSetter
            {
            // The field is passed by reference so the helper can create the dictionary on the
            // first write and store it back here.
            get { return OptimizedDictionary<object>.GetToAddAndSetNamedValues(ref m_extendedData); }
            }

        ///<summary> 
        /// Gives access for reading and removing named values in the extended data of this ECQuery.
        ///</summary>
        public IReadAndRemoveNamedValues<object> ExtendedData
            {
            // The field is passed by value, so this accessor cannot assign the backing dictionary.
            get { return OptimizedDictionary<object>.GetToReadAndRemoveNamedValues(m_extendedData); }
            }

        /// <summary> Application assigned identifier for this ECQuery </summary>
        public Guid ID
            {
            get { return m_guid; }
            set { m_guid = value; }
            }

        /// <summary> Specify a limit on the number of instances to be returned. A negative value yields all results. </summary>
        public int MaxResults
            {
            [DebuggerStepThrough]
            get { return m_limit; }
            [DebuggerStepThrough]
            set { m_limit = value; }
            }

        /// <summary> Number of leading results to skip, for paging together with MaxResults; zero skips none. </summary>
        public int ResultRangeOffset { get; set; }

        /// <summary> Whether string values in the order-by are compared naturally ("a2" before "a10"). </summary>
        public bool IsNaturalSortedQuery { get; set; }

        /// <summary> Determines whether queries containing strings shall be case sensitive </summary>
        public bool IsCaseSensitive
            {
            get
                {
                return m_isCaseSensitive;
                }
            set
                {
                m_isCaseSensitive = value;
                // The where clause can be null after WhereClause was set to null; the flag is then
                // only kept here until a clause is assigned.
                if (null != m_whereClause)
                    m_whereClause.IsCaseSensitive = value;
                }
            }

        ///<summary> The query class(es) that are being asked for. </summary>
        public IList<SearchClass> SearchClasses
            {
            [DebuggerStepThrough]
            get { return m_searchClasses; }
            }

        /// <summary> The <see cref="IECClass">IECClasses</see> to search for. </summary>
        public IEnumerable<IECClass> Classes
            {
            get
                {
                // Yields lazily from the live list, so adding or removing search classes while
                // this is being enumerated makes the list enumerator throw.
                foreach (SearchClass searchClass in m_searchClasses)
                    yield return searchClass.Class;
                }
            }
		
        /// <summary>
        /// The <see cref="SelectCriteria"/>. That defines one or more criteria that must be met perform a Where statement.
        /// </summary>
        public SelectCriteria SelectClause
            {
            [DebuggerStepThrough]
            get { return m_selectClause; }
            }

        /// <summary>
        /// The <see cref="WhereCriteria"/>. That defines one or more criteria that must be met perform a Where statement.
        /// </summary>
        public WhereCriteria WhereClause
            {
            [DebuggerStepThrough]
            get { return m_whereClause; }
            [DebuggerStepThrough]
            set
                {
                m_whereClause = value;
                // Copies this query's case flag into the new clause so the two agree; a null
                // clause is stored as given.
                if (null != m_whereClause)
                    m_whereClause.IsCaseSensitive = IsCaseSensitive;
                }
            }
		
        /// <summary> Substring used to pre-filter instances by their property values </summary>
        public string SubstringPropertyValuePreFilter
            {
            [DebuggerStepThrough]
            get { return m_substringPreFilter; }
            [DebuggerStepThrough]
            set { m_substringPreFilter = value; }
            }
        /// <summary> The sort order of the results; created on first access </summary>
        public OrderByCriterion OrderBy
            {
            get 
                {
                // Lazy creation means any read, including the one in ToString and ToECSqlString,
                // leaves m_sort non-null, and a later WriteXml then writes an order-by element
                // even if it is empty.
                if(null == m_sort)
                    m_sort = new OrderByCriterion();
                return m_sort;
                }
            set { m_sort = value; }
            }

        #region IXmlSerializableWithContext Members

        internal static string XmlNamespace_1_0 = "http://www.schemas.example/schemas/ECQuery.1.0";
        static string XmlElementName = "ECQuery";
        static string XmlAttributeID = "id";
        static string XmlAttributeMaxResults = "maxResults";
        static string XmlElementSearchClass = "SearchClass";
        /// <summary>
        /// An older element name that ReadXml still accepts alongside SearchClass; WriteXml never
        /// writes it.
        /// </summary>
        static string XmlElementOldForClass = "ForClass";
        static string XmlAttributeECClass = "ecClass";
        static string XmlAttributeECSchema = "ecSchema";
        static string XmlAttributeIsPolymorphic = "isPolymorphic";
        static string XmlAttributeSubstringPreFilter = "substringPreFilter";
        static string XmlAttributeIsCaseSensitive = "isCaseSensitive";

        /// <summary> Write Xml </summary>
        public void WriteXml (XmlWriter writer, IExtendedParameters parameters)
            {
            if (null == writer)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("writer"));

            // All attributes must be written right after the start element and before any child
            // element is opened.
            writer.WriteStartElement (XmlElementName, XmlNamespace_1_0);
            DynamicXmlSerializer.WriteTypeAttribute (writer, this);
            writer.WriteAttributeString (XmlAttributeID, XmlConvert.ToString (ID));
            // An unlimited query is written as its negative value, which ReadXml reads back
            // unchanged.
            writer.WriteAttributeString (XmlAttributeMaxResults, XmlConvert.ToString(MaxResults));
            if (!string.IsNullOrEmpty (SubstringPropertyValuePreFilter))
                writer.WriteAttributeString (XmlAttributeSubstringPreFilter, SubstringPropertyValuePreFilter);
            // Always written, so a reader does not fall back to its default.
            writer.WriteAttributeString (XmlAttributeIsCaseSensitive, XmlConvert.ToString (IsCaseSensitive));

            // A parameter set is created when none is given so the class context below has
            // somewhere to be stored.
            if (null == parameters)
                parameters = ExtendedParameters.Create();

            // The context is cleared first and then set for each search class; after the loop it
            // still holds the last class, and that is what select, where and order-by
            // serialization see.
            QuerySerializationClassContext.SetIn(parameters, null);
            foreach (SearchClass searchClass in m_searchClasses)
                {
                QuerySerializationClassContext.SetIn(parameters, searchClass.Class);
                writer.WriteStartElement (XmlElementSearchClass);
                // Writes the full schema name together with the short class name; ReadXml looks
                // the schema up by this text with SchemaMatchType.Latest.
                writer.WriteAttributeString (XmlAttributeECSchema, searchClass.Class.Schema.FullName);
                writer.WriteAttributeString (XmlAttributeECClass, searchClass.Class.Name);
                writer.WriteAttributeString (XmlAttributeIsPolymorphic, XmlConvert.ToString (searchClass.IsPolymorphic));
                writer.WriteEndElement();
                }
            // Select and where are always written, even when empty, while order-by and extended
            // data are written only when their fields are non-null.
            DynamicXmlSerializer.Serialize (writer, parameters, SelectClause);
            DynamicXmlSerializer.Serialize(writer, parameters, WhereClause);
            if (null != m_sort)
                DynamicXmlSerializer.Serialize (writer, parameters, m_sort);
            if (null != m_extendedData)
                DynamicXmlSerializer.Serialize(writer, parameters, m_extendedData);
            writer.WriteEndElement();
            }

        /// <summary> reads Xml </summary>
        public void ReadXml (XmlReader reader, object schemaContext, IExtendedParameters parameters)
            {
            if (null == reader)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("reader"));

            XmlHelper.MoveToExpectedElement(reader, XmlElementName);

            // A missing id attribute leaves the current ID in place, which for a new instance is
            // its random identifier.
            string idString = reader.GetAttribute (XmlAttributeID);
            if (null != idString)
                this.ID = XmlConvert.ToGuid (idString);
            string maxResults = reader.GetAttribute(XmlAttributeMaxResults);
            if (null != maxResults)
                MaxResults = XmlConvert.ToInt32(maxResults);
            string isCaseSensitive = reader.GetAttribute (XmlAttributeIsCaseSensitive);
            if(null != isCaseSensitive)
                {
                // Sets the field directly rather than through the setter; the where clause is
                // synchronized after the children are read. A value that cannot be parsed falls
                // back to true.
                try { m_isCaseSensitive  = XmlConvert.ToBoolean(isCaseSensitive); }
                catch (FormatException) { m_isCaseSensitive = true; }
                }
            string preFilter = reader.GetAttribute(XmlAttributeSubstringPreFilter);
            // An empty attribute is treated like a missing one and leaves the current pre-filter
            // in place.
            if (!string.IsNullOrEmpty(preFilter))
                SubstringPropertyValuePreFilter = preFilter;
            // Root-level isPolymorphic, ecSchema and ecClass attributes form a one-class shorthand
            // that is read before the child elements.
            bool isPolymorphic = false;
            string isPolyString = reader.GetAttribute (XmlAttributeIsPolymorphic);
            if (null != isPolyString)
                isPolymorphic = XmlConvert.ToBoolean (isPolyString);

            // When the caller gives no schema context, one is resolved from the parameters and
            // used for every schema lookup below.
            if (null == schemaContext)
                schemaContext = QueryDeserializationSchemaContext.ResolveSchemaContext(parameters);

            string ecSchemaAttribute = reader.GetAttribute (XmlAttributeECSchema);
            if (ecSchemaAttribute != null)
                {
                // Takes the latest matching schema version; if none is found, SchemaNotFound is
                // thrown.
                IECSchema schema = ECObjects.ECObjects.LocateSchema (ecSchemaAttribute, SchemaMatchType.Latest, null, schemaContext);
                if (null == schema)
                    throw ThrowingPolicy.Apply(new ECObjectsException.SchemaNotFound (ecSchemaAttribute));

                string forClassAttribute = reader.GetAttribute (XmlAttributeECClass);
                if (null != forClassAttribute)
                    {
                    // A root ecClass without ecSchema is ignored, but a class missing from a
                    // located schema throws ClassNotFound.
                    IECClass forClass = schema.GetClass (forClassAttribute);
                    if (null == forClass)
                        throw ThrowingPolicy.Apply(new ECObjectsException.ClassNotFound (forClassAttribute, null, ecSchemaAttribute));
                    SearchClass searchClass = new SearchClass (forClass, isPolymorphic);
                    // Appended to the existing list, so reading into a query that already has
                    // search classes adds to them rather than replacing them.
                    SearchClasses.Add (searchClass);
                    }

                }

            // A self-closing ECQuery element has no children; Skip consumes it and the method
            // returns before the child loop and the end-element read.
            if (reader.IsEmptyElement)
                {
                reader.Skip();
                return;
                }
            // Read out Start element
            if (XmlHelper.ReadStartElementAndCheckForEnd(reader, XmlElementName))
                return;

            while (reader.IsStartElement())
                {
                // Both the current and the older element names are read the same way.
                if (reader.IsStartElement (XmlElementSearchClass) || reader.IsStartElement (XmlElementOldForClass))
                    {
                    // Reset for each child so a missing attribute means non-polymorphic instead of
                    // carrying over the root or previous value.
                    isPolymorphic = false;
                    ecSchemaAttribute = reader.GetAttribute (XmlAttributeECSchema);
                    // Unlike the root shorthand, a child element must carry both ecSchema and
                    // ecClass, or XmlFormatError is thrown.
                    if (null == ecSchemaAttribute)
                        throw ThrowingPolicy.Apply(new XmlFormatError (XmlElementSearchClass + " does not contain " + XmlAttributeECSchema + " attribute", reader));

                    IECSchema schema = ECObjects.ECObjects.LocateSchema (ecSchemaAttribute, SchemaMatchType.Latest, null, schemaContext);
                    if (null == schema)
                        throw ThrowingPolicy.Apply(new ECObjectsException.SchemaNotFound (ecSchemaAttribute));

                    string forClassAttribute = reader.GetAttribute (XmlAttributeECClass);
                    if (null == forClassAttribute)
                        throw ThrowingPolicy.Apply(new XmlFormatError (XmlElementSearchClass + " does not contain " + XmlAttributeECClass + " attribute", reader));

                    isPolyString = reader.GetAttribute (XmlAttributeIsPolymorphic);
                    if (null != isPolyString)
                        isPolymorphic = XmlConvert.ToBoolean (isPolyString);

                    // Looks the class up through the schema indexer, while the root shorthand uses
                    // GetClass; a null result throws ClassNotFound either way.
                    IECClass forClass = schema[forClassAttribute];
                    if (null == forClass)
                        throw ThrowingPolicy.Apply(new ECObjectsException.ClassNotFound (forClassAttribute));

                    SearchClass searchClass = new SearchClass (forClass, isPolymorphic);
                    SearchClasses.Add(searchClass);
                    // Skip moves past the whole SearchClass element, including any content it has.
                    reader.Skip();
                    }
                else
                    {
                    // <xs:element name="SelectClause" type="SelectClause" minOccurs="0" />
                    // <xs:element name="WhereClause" type="WhereClause" minOccurs="0" />
                    // <xs:element name="OrderBy" type="OrderByClause" minOccurs="0" /> 
                    object xmlObject = DynamicXmlSerializer.Deserialize (reader, parameters);

                    if (xmlObject is SelectCriteria)
                        m_selectClause = (SelectCriteria)xmlObject;

                    else if (xmlObject is WhereCriteria)
                        m_whereClause = (WhereCriteria)xmlObject;

                    else if (xmlObject is OrderByCriterion)
                        m_sort = (OrderByCriterion) xmlObject;

                    else if (xmlObject is OptimizedDictionary<object>)
                        m_extendedData = (OptimizedDictionary<object>) xmlObject;
                    }

                // Steps over whitespace to the next element; the loop ends when the closing
                // ECQuery tag is reached.
                reader.MoveToContent ();
                }

            // The where clause may have been replaced by a deserialized one, so the query's flag
            // is copied into it here.
            if (null != m_whereClause)
                m_whereClause.IsCaseSensitive = IsCaseSensitive;
            XmlHelper.ReadEndElement (reader, XmlElementName);
            }

        /// <summary> Reads Xml </summary>
        public void ReadXml (XmlReader reader, IExtendedParameters parameters)
            {
            // A null schema context makes the full overload resolve one from the parameters.
            ReadXml (reader, null, parameters);
            }


        /// <summary>
        /// Gets/sets whether or not this ECQuery is preparation is disable
        /// before execution. 
        /// If false, ECPersistence automatically synchronizes the SelectCriteria and
        /// ECCalculatedProperty Specification at the time of execution.
        /// If true, the user must explicitly synchronize the SelectCriteria and
        /// ECCalculatedProperty Specification by calling ECQuery.PrepareForExecution()
        /// </summary>
        public bool DisablePrepareForExecution { get; set; }

        /// <summary>
        /// Synchronizes the SelectCriteria and ECCalculatedProperty Specification by adding
        /// the required properties to the SelectCriteria
        /// </summary>
        public void PrepareForExecution ()
            {
            // Unforced, so it does nothing while DisablePrepareForExecution is true.
            PrepareForExecution (false);
            }

        /// <summary>
        /// Synchronizes the SelectCriteria and ECCalculatedProperty Specification by adding
        /// the required properties to the SelectCriteria
        /// </summary>
        public void PrepareForExecution (bool force)
            {
            // Passing force runs preparation even when automatic preparation has been disabled.
            if (DisablePrepareForExecution && !force)
                return;

            // Null entries are removed first so the scans and Contains checks below never meet a
            // null property or criteria.
            ClearNullSelectProperties(SelectClause);

            // dictionary to reduce calculated property lookup cost. dictionary key is class, value is calculated properties 
            var calculatedPropertyCacheForEachClass = new Dictionary<IECClass, List<IECProperty>>();

            // The same cache is passed to every scan in this call, so each class's properties are
            // searched for calculated specifications at most once.
            IList<IECProperty> calculatedProperties = GetCalculatedPropertyListFromSelectClause(SelectClause, calculatedPropertyCacheForEachClass);

            ProcessCalculatedProperties(calculatedProperties, SelectClause);

            // The snapshot is taken after the top-level pass, so it includes any related criteria
            // that pass created; criteria nested inside them are not visited by this loop.
            IList<RelatedInstanceSelectCriteria> newSelectCriterias = new List<RelatedInstanceSelectCriteria>();

            foreach (RelatedInstanceSelectCriteria relatedInstanceSelectCriteria in SelectClause.SelectedRelatedInstances)
                {
                newSelectCriterias.Add(relatedInstanceSelectCriteria); 
                }

            foreach (RelatedInstanceSelectCriteria relatedInstanceSelectCriteria in newSelectCriterias)
                {
                // Each related criteria is scanned on its own, so the properties it adds land in
                // that criteria's lists and not in the top-level clause.
                calculatedProperties = GetCalculatedPropertyListFromSelectClause(relatedInstanceSelectCriteria, calculatedPropertyCacheForEachClass);
                ProcessCalculatedProperties(calculatedProperties, relatedInstanceSelectCriteria);
                }
            }

     
        /// <summary>
        /// Recurses through related criteria, which are themselves SelectCriteria, so null
        /// properties and null criteria are removed at every nesting level.
        /// </summary>
        private static void ClearNullSelectProperties (AbstractSelectCriteria absSelectClause)
            {
            if (null == absSelectClause)
                return;

            if (null != absSelectClause.SelectedProperties)
        {
                absSelectClause.SelectedProperties.RemoveAll (delegate (IECProperty prop) { return null == prop; });
                }

            SelectCriteria selectCriteria = absSelectClause as SelectCriteria;
            if (null != selectCriteria && null != selectCriteria.SelectedRelatedInstances)
        {
                // Null criteria are removed before the loop so the recursion is never given null.
                selectCriteria.SelectedRelatedInstances.RemoveAll (delegate (RelatedInstanceSelectCriteria relCriteria) { return null == relCriteria; });
                foreach (RelatedInstanceSelectCriteria selectCriteria2 in selectCriteria.SelectedRelatedInstances)
                    ClearNullSelectProperties (selectCriteria2);
                }
            }

        /// <summary>
        /// If reading a property's calculated specification or building its requirements throws
        /// CalculatedECPropertyException, the error is logged and the remaining properties are
        /// still processed, so one bad specification does not stop preparation.
        /// </summary>
        private void ProcessCalculatedProperties (IList<IECProperty> propertiesToCheck, SelectCriteria givenSelectClause)
            {
            foreach (IECProperty iecProperty in propertiesToCheck)
                {
                CalculatedECPropertySpecification calculatedPropertySpecification = null;

                try
                    {
                    calculatedPropertySpecification = EncapsulatedECCustomAttribute<IECProperty, CalculatedECPropertySpecification>.Get(iecProperty);
                    if (calculatedPropertySpecification != null)
                        BuildSelectClause(calculatedPropertySpecification, givenSelectClause);
                    }
                catch (CalculatedECPropertyException e) 
                    {
                    Logger.Instance.error(e.Message);
                    }
                }
            }

       
        /// <summary>
        /// Returns the properties carrying a calculated specification that this clause will fetch,
        /// or an empty list when it selects nothing.
        /// </summary>
        private IList<IECProperty> GetCalculatedPropertyListFromSelectClause (SelectCriteria givenSelectClause, Dictionary<IECClass, List<IECProperty>> calculatedPropertyCacheForEachClass)
            {
            IList<IECProperty> calculatedPropertiesFromPropertyList;

            //check selected properties
            if (!givenSelectClause.SelectAllProperties && givenSelectClause.SelectedProperties.Count > 0)
                {
                // With an explicit property list, only the listed properties are checked, in their
                // order; a property listed twice appears twice.
                calculatedPropertiesFromPropertyList = new List<IECProperty>();
                foreach (IECProperty itemecProperty in givenSelectClause.SelectedProperties)
                    {
                    if (EncapsulatedECCustomAttribute<IECProperty, CalculatedECPropertySpecification>.ExistsOn(itemecProperty))
                        calculatedPropertiesFromPropertyList.Add(itemecProperty);
                    }
                }

                //selecting all properties
            else if (givenSelectClause.SelectAllProperties)
                {
                // With select-all, every property of the classes in scope is a candidate.
                calculatedPropertiesFromPropertyList = new List<IECProperty>();
                List<IECClass> listOfClasses = new List<IECClass>();

                
                // A related criteria with SelectAllProperties takes its properties from the
                // related class in either direction. Otherwise the query's search classes are
                // scanned.
                RelatedInstanceSelectCriteria relatedSelectCriteria = givenSelectClause as RelatedInstanceSelectCriteria;
                // A related criteria draws only on its related class, not on the query's search
                // classes.
                if (null != relatedSelectCriteria)
                    {
                    IECClass relatedClass = relatedSelectCriteria.RelatedClassSpecifier.RelatedClass;
                    listOfClasses.Add(relatedClass);
                    }
                else
                    {
                    foreach (SearchClass searchClass in this.SearchClasses)
                        {
                        listOfClasses.Add(searchClass.Class);
                        }
                    }

                foreach (IECClass ecclass in listOfClasses)
                    {
                    /// caching to HAVE better performance
                    List<IECProperty> theCalculatedPropertiesForAClass = null;
                    // Example: with search classes A and B, the first call scans both; a related
                    // criteria whose related class is A then reuses A's cached list without
                    // scanning again.
                    if (!calculatedPropertyCacheForEachClass.ContainsKey(ecclass))
                        {
                        theCalculatedPropertiesForAClass = new List<IECProperty>();

                        foreach (IECProperty ecProperty in ecclass)
                            {
                            if (EncapsulatedECCustomAttribute<IECProperty, CalculatedECPropertySpecification>.ExistsOn(ecProperty))
                                theCalculatedPropertiesForAClass.Add(ecProperty);
                            }
                        calculatedPropertyCacheForEachClass.Add(ecclass, theCalculatedPropertiesForAClass);
                        }
                    // The list is read back from the cache on both paths, whether it was just
                    // built or already present.
                    theCalculatedPropertiesForAClass = calculatedPropertyCacheForEachClass[ecclass];

                    // The Contains check removes duplicates when several classes share the same
                    // property object.
                    foreach (IECProperty ecproperty in theCalculatedPropertiesForAClass)
                        if (!calculatedPropertiesFromPropertyList.Contains(ecproperty))
                            calculatedPropertiesFromPropertyList.Add(ecproperty);

                    }
                }

            else
                calculatedPropertiesFromPropertyList = new List<IECProperty>();
            // The else branch gives an empty list when the clause neither selects all properties
            // nor lists any.
            return calculatedPropertiesFromPropertyList;
            }

     
        /// <summary>
        /// Adds each property the specification requires. A local one is added to the clause
        /// itself, and a related one is added at the end of a chain of related criteria that is
        /// found or created. Recursion happens only for related required properties that are
        /// themselves calculated.
        /// </summary>
        private void BuildSelectClause (CalculatedECPropertySpecification givenPropertySpecification, SelectCriteria givenSelectClause)
            {

            foreach (CalculatedECPropertyRequiredPropertyAccessor requiredPropertyAccessor in givenPropertySpecification.RequiredPropertyCollection)
                {
                // Related requirements are always processed. Local ones are processed only when
                // the clause lists properties explicitly and lacks that one, since select-all
                // already covers it.
                if (requiredPropertyAccessor.IsRelatedProperty
                    || (!givenSelectClause.SelectAllProperties && !givenSelectClause.SelectedProperties.Contains(requiredPropertyAccessor.Property)))
                    {
                    if (!requiredPropertyAccessor.IsRelatedProperty)
                        {
                        if (!givenSelectClause.SelectedProperties.Contains(requiredPropertyAccessor.Property))
                            givenSelectClause.SelectedProperties.Add(requiredPropertyAccessor.Property);
                        }

                    else
                        {
                        RelatedInstanceSelectCriteria relatedInstanceSelectCriteria = null;

                        // Starts from the given clause's related list and goes one level deeper
                        // for each specifier in the path.
                        List<RelatedInstanceSelectCriteria> instanceSelectCriteriaList = givenSelectClause.SelectedRelatedInstances;

                        foreach (RelatedClassSpecifier relatedClassSpecifier in requiredPropertyAccessor.RelatedPropertySpecifiers)
                            {
                            // Existing matching criteria are reused so repeated requirements along
                            // the same path share one chain.
                            relatedInstanceSelectCriteria = QueryHelper.FindRelatedSelectCriteria(instanceSelectCriteriaList, relatedClassSpecifier);
                            if (relatedInstanceSelectCriteria == null)
                                {
                                // A missing step is built from the specifier's relationship class,
                                // direction and related class, then appended so later requirements
                                // find and reuse it.
                                QueryRelatedClassSpecifier relatedClassSpec = new QueryRelatedClassSpecifier(relatedClassSpecifier.RelationshipClass, false, relatedClassSpecifier.RelatedDirection, relatedClassSpecifier.RelatedClass, true);

                                relatedInstanceSelectCriteria = new RelatedInstanceSelectCriteria(relatedClassSpec,false);

                                instanceSelectCriteriaList.Add(relatedInstanceSelectCriteria);
                                }
                            // Descends into the criteria just found or created for the next
                            // specifier in the path.
                            instanceSelectCriteriaList = relatedInstanceSelectCriteria.SelectedRelatedInstances;
                            }

                        // The property goes to the innermost criteria of the path, unless that
                        // criteria already selects all properties.
                        if (!relatedInstanceSelectCriteria.SelectAllProperties && !relatedInstanceSelectCriteria.SelectedProperties.Contains(requiredPropertyAccessor.Property))
                            relatedInstanceSelectCriteria.SelectedProperties.Add(requiredPropertyAccessor.Property);


                        // The calculated related property's own requirements are resolved relative
                        // to this related criteria, so their paths nest beneath it.
                        SelectCriteria newSelectCriteria = relatedInstanceSelectCriteria;
                        /// building the select clause with recursive calls
                        if (requiredPropertyAccessor.IsCalculatedProperty)
                            BuildSelectClause(requiredPropertyAccessor.CalculatedPropertyRequirements, newSelectCriteria);
                        }
                    }
                }
            }

        #endregion

        #region Object Overrides
        /// <summary> ToString </summary>
        public override string ToString ()
            {
            string searchClassString;
            // Example: two search classes whose first is polymorphic Pipe give "Pipe (polymorphic)
            // plus 1 additional ECClasses".
            if (1 == SearchClasses.Count)
                searchClassString = SearchClasses[0].Class.Name + (SearchClasses[0].IsPolymorphic ? " (polymorphic)" : "");
            else if (1 < SearchClasses.Count)
                searchClassString = SearchClasses[0].Class.Name + (SearchClasses[0].IsPolymorphic ? " (polymorphic) plus " : " plus ") + (SearchClasses.Count - 1) + " additional ECClasses";
            else
                searchClassString = "unspecified ECClass";

            if (SelectClause.SelectAllProperties)
                searchClassString += " (SelectAllProperties)";
            else
                {
                searchClassString += " (Select ";
                if (SelectClause.SelectDistinctValues)
                    searchClassString += "DISTINCT ";
                // Shows only the number of selected properties, not their names.
                searchClassString += SelectClause.SelectedProperties.Count + " Properties)";
                }
            if (SelectClause.SelectedRelatedInstances.Count > 0)
                searchClassString += " (Select " + SelectClause.SelectedRelatedInstances.Count + " related)";

            // Only null is left out; an empty pre-filter is still shown as ''.
            if (null != SubstringPropertyValuePreFilter)
                searchClassString += " {SubstringPropertyValuePreFilter = '" + SubstringPropertyValuePreFilter + "'}";

            if (WhereClause.Count > 0)
            {
            searchClassString +=  " (" + WhereClause.Count + " where criteria)";
            }

            // Reads the OrderBy property, so m_sort is non-null after any call to ToString.
            if (OrderBy.Count > 0)
            {
            searchClassString += " Order By: " + OrderBy.ToString();
            }


            return "{ECQuery: Find " + searchClassString + " ID=" + ID + " }";
            }

        /// <summary> Returns an ecsql string </summary>
        public string ToECSqlString (int index)
            {
            // An instance-count query ignores index and returns the count form with no schema
            // context, which can be null.
            if (InstanceCountHelper.IsInstanceCountQuery(this))
                return ToInstanceCountECSqlString(null);

            // An index past the end gives an empty string; a negative index makes the list indexer
            // throw.
            if (index >= SearchClasses.Count)
                {
                return "";
                }

            StringBuilder builder = new StringBuilder ();
            builder.Append (BuildSelectString (index));
            // Example: a non-polymorphic class Pipe in schema Plant gives "FROM ONLY
            // [Plant].[Pipe] c0 "; polymorphic omits ONLY.
            builder.AppendFormat ("FROM {0}[{1}].[{2}] c0 ", (SearchClasses [index].IsPolymorphic) ? "" : "ONLY ",SearchClasses[index].Class.Schema.Name, SearchClasses[index].Class.Name);
            // Dictionary containing SchemaName.ClassName to Alias mappings
            Dictionary<string, string> classToAliasMap = new Dictionary<string, string> ();
            // The search class is aliased c0 under its "SchemaName.ClassName" key, and the where
            // clause looks classes up by that key.
            classToAliasMap[SearchClasses [index].Class.Schema.Name + "." + SearchClasses [index].Class.Name] = "c0";

            // StringBuilder to hold the join string
            StringBuilder joinString = new StringBuilder ();
            // Reset on every call so the aliases in each string start again at rel0 and c1.
            m_joinAliasCount = 0;
            // Depth 0 makes the top-level joins start from the c0 search class alias.
            BuildJoinString (joinString, WhereClause, 0, classToAliasMap);
            
            if (joinString.Length > 0)
                builder.Append (joinString.ToString ());
            // The where text is built after the joins because it needs the aliases BuildJoinString
            // added to the map.
            string whereString = this.WhereClause.ToECSql (this.SearchClasses[index].Class, classToAliasMap);
            if (!string.IsNullOrEmpty (whereString))
                builder.AppendFormat ("WHERE {0} ", whereString.Replace("ECInstanceID", "ECInstanceId"));

            // Reading OrderBy creates an empty criterion if none exists; an empty result adds no
            // ORDER BY.
            var orderBy = OrderBy.ToECSqlString();
            if (!string.IsNullOrEmpty(orderBy))
                builder.AppendFormat ("ORDER BY {0} ", orderBy);

            // Result shape: "SELECT DISTINCT c0.[ECInstanceId], c0.GetECClassId() as ECClassId ,
            // c0.[Name] FROM ONLY [Plant].[Pipe] c0 WHERE ... ORDER BY ... ", with each part
            // followed by a space.
            return builder.ToString ();
            }

        /// <summary> Returns an ecsql <b>instance-count</b> query </summary>
        public string ToInstanceCountECSqlString (object schemaContext)
            {
            IECClass [] classes;

            // Returns null when the where clause does not limit the query to a known set of
            // classes.
            if (!InstanceCountHelper.IsClassConstrained(schemaContext, WhereClause, out classes ))
                return null;

            var builder = new StringBuilder();
            foreach (var ecClass in classes)
                {
                // A separator is added before every class but the first.
                if (builder.Length != 0)
                    builder.AppendLine("UNION ALL ");
                // Example: classes A and B in schema S give "SELECT COUNT(*), 'A' as ClassName,
                // 'S' as SchemaName FROM ONLY [S].[A] ", then "UNION ALL ", then the same for B,
                // each on its own line.
                builder.AppendLine(string.Format (CultureInfo.InvariantCulture, "SELECT COUNT(*), '{0}' as ClassName, '{1}' as SchemaName FROM ONLY [{1}].[{0}] ", ecClass.Name, ecClass.Schema.Name));
                }

            return builder.ToString();
            }
        #endregion

        /// <summary>
        /// Always starts with the instance id and class id columns and always uses DISTINCT,
        /// whatever SelectDistinctValues says.
        /// </summary>
        String BuildSelectString (int index)
            {
            IEnumerable<IECProperty> iecPropertyList;
            // With select-all, the search class itself is enumerated as its property list.
            if (SelectClause.SelectAllProperties)
                iecPropertyList = SearchClasses[index].Class;
            else
                iecPropertyList = SelectClause.SelectedProperties;
            
            StringBuilder selectString = new StringBuilder ();

            string className = SearchClasses [index].Class.Name;
            selectString.AppendFormat (CultureInfo.InvariantCulture, "SELECT DISTINCT c0.[ECInstanceId], c0.GetECClassId() as ECClassId ", className);
            foreach (IECProperty property in iecPropertyList)
            {
                // Properties the search class cannot find by name are skipped, so properties that
                // belong to another search class drop out for this index.
                if (null == SearchClasses [index].Class [property.Name])
                    continue;
                selectString.Append(", ");
                // Each column is bracketed and qualified with the c0 alias.
                selectString.AppendFormat ("c0.[{1}] ", className, property.Name);
            }

            return selectString.ToString ();
            }

        /// <summary>
        /// Handles only entries that are RelatedCriterion; other criteria add nothing here. The
        /// depth parameter carries the alias number of the class being joined from, not the nesting
        /// level, so a criterion nested under c3 joins from c3.
        /// </summary>
        void BuildJoinString (StringBuilder joinString, WhereCriteria criteria, int depth, Dictionary<string, string> classToAliasMap)
            {
            int i;
            for (i = 0; i < criteria.Count; i++)
                {
                RelatedCriterion relatedCriterion = criteria[i] as RelatedCriterion;
                if (null != relatedCriterion )
                    {
                    string direction;
                    string relDirection;
                    // Forward means the class being joined from is the relationship's source and
                    // the related class is its target; backward swaps the two.
                    if (relatedCriterion.RelatedClassSpecifier.RelatedDirection == RelatedInstanceDirection.Forward)
                        {
                        direction = "Source";
                        relDirection = "Target";
                        }
                    else
                        {
                        direction = "Target";
                        relDirection = "Source";
                        }

                    // Example: the first forward criterion at depth 0 takes index 0 and gives
                    // "INNER JOIN [S].[R] rel0 ON c0.ECInstanceId = rel0.SourceECInstanceId ...",
                    // then "INNER JOIN [S].[B] c1 ON c1.ECInstanceId = rel0.TargetECInstanceId
                    // ...". A criterion nested under it takes index 1 and gives rel1 and c2,
                    // joined from c1.
                    int joinIndex = m_joinAliasCount++;
                    joinString.AppendFormat (CultureInfo.InvariantCulture, "INNER JOIN [{0}].[{1}] rel{4} ON c{2}.ECInstanceId = rel{4}.{3}ECInstanceId AND c{2}.GetECClassId() = rel{4}.{3}ECClassId ", 
                        relatedCriterion.RelatedClassSpecifier.RelationshipClass.Schema.Name, relatedCriterion.RelatedClassSpecifier.RelationshipClass.Name, depth, direction, joinIndex);
                    joinString.AppendFormat (CultureInfo.InvariantCulture, "INNER JOIN [{0}].[{1}] c{2} ON c{2}.ECInstanceId = rel{3}.{4}ECInstanceId AND c{2}.GetECClassId() = rel{3}.{4}ECClassId ",
                        relatedCriterion.RelatedClassSpecifier.RelatedClass.Schema.Name, relatedCriterion.RelatedClassSpecifier.RelatedClass.Name, joinIndex + 1, joinIndex, relDirection);
                    // Aliases are keyed by "SchemaName.ClassName", so a class met twice keeps only
                    // its last alias, and a related class equal to the search class replaces
                    // "c0".
                    classToAliasMap[relatedCriterion.RelatedClassSpecifier.RelationshipClass.Schema.Name + "." + relatedCriterion.RelatedClassSpecifier.RelationshipClass.Name] = "rel" + joinIndex.ToString(CultureInfo.InvariantCulture);
                    // The related class is registered under the alias one above the relationship's
                    // index, matching the second join.
                    classToAliasMap[relatedCriterion.RelatedClassSpecifier.RelatedClass.Schema.Name + "." + relatedCriterion.RelatedClassSpecifier.RelatedClass.Name] = "c" + (joinIndex + 1).ToString(CultureInfo.InvariantCulture);
                    // Each join takes a new alias index, so sibling criteria all join from the
                    // parent alias and nested criteria join from their own related class alias.
                    BuildJoinString( joinString, relatedCriterion.RelatedWhereCriteria, joinIndex + 1, classToAliasMap );
                    }
                }
            }
        }
    }

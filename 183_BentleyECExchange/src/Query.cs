using System; 
using System.Collections.Generic; 
using System.Globalization; 
using System.IO; 
using System.Xml; 
using Bentley.Collections; 
using Bentley.ECObjects; 
using Bentley.ECObjects.Schema; 
using Bentley.EC.Persistence; 
using Bentley.EC.Persistence.Query; 
using Bentley.ECObjects.Instance; 
using Bentley.ECObjects.Standards; 
using Bentley.Exceptions; 
using Bentley.ECSystem.Repository;

namespace Bentley.ECExchange
    {
    /// <remarks>
    /// Several Query methods specify an ECSchemaContext parameter. This parameter provides a context for deserializing ECQuery information from XML. The
    /// ECSchemaContext may provide a XML DOM that contains necessary ECSchema information referenced in the ECQuery, or it may provide the RepositoryConnection
    /// that contains the required ECSchemas in its ECSchemaCache. If neither is specified, the default ECSchemaContext instance is used. If that instance is unable
    /// to resolve the requested ECSchema, an ECException is thrown indicating such.
    /// </remarks>
    public class Query : IECNamed, IECDescribed, ICloneable
        {
        /// <summary>
        /// Name of this query; the constructors and the Name setter reject null or empty values.
        /// </summary>
        string m_name;
        string m_displayLabel;
        string m_description;
        /// <summary>
        /// Name of the parent query; null means unrelated, and a value equal to m_name makes the
        /// query recursive.
        /// </summary>
        string m_relatedToQuery;
        string m_relatedRelationship;
        string m_relatedSchema;
        string m_relatedTargetClass;
        RelatedInstanceDirection m_relatedDirection;
        /// <summary>
        /// Replaced only by a positive value passed to AddRelationship; 0 passed there keeps the
        /// current limit.
        /// </summary>
        uint m_maxRecursionLevel = 100;     // default is no more than 100 nested recursions
        /// <summary>
        /// The query is stored only as XML and is rebuilt on every GetECQuery call, so each caller
        /// gets a fresh ECQuery that it may modify without affecting this instance.
        /// </summary>
        string m_serializedECQuery;
        QueryCollection m_collection;

        #region Constructors
        /// <summary>
        /// Constructs a new Query instance
        /// </summary>
        /// <param name="name">The name of this Query</param>
        /// <param name="description">A localizable description for this Query. May be specified as empty string, but not as null</param>
        /// <param name="query">A serialized form of an ECQuery object, as might be returned from Query::ECQueryString.</param>
        /// <exception cref="System.ArgumentNullException">If <paramref name="name"/> is null.</exception>
        /// <exception cref="System.ArgumentNullException">If <paramref name="query"/> is null.</exception>
        public Query (string name, string description, string query)
            {
            // Empty strings are rejected as well as null, though both are reported as
            // ArgumentNullException.
            if (string.IsNullOrEmpty (name))
                throw ThrowingPolicy.Apply (new ArgumentNullException ("name"));
            if (string.IsNullOrEmpty (query))
                throw ThrowingPolicy.Apply (new ArgumentNullException ("query"));

            m_name = name;
            m_description = description;
            m_serializedECQuery = query;
            }

        /// <summary>
        /// Constructs a new Query instance
        /// </summary>
        /// <param name="name">The name of this QueryEntry</param>
        /// <param name="description">A localizable description for this Query. May be specified as empty string, but not as null</param>
        /// <param name="ecQuery">An EC Persistence Query, for which this Query will act as a wrapper.</param>
        /// <exception cref="System.ArgumentNullException">If <paramref name="name"/> is null.</exception>
        /// <exception cref="System.ArgumentNullException">If <paramref name="ecQuery"/> is null.</exception>
        public Query (string name, string description, ECQuery ecQuery)
            {
            if (string.IsNullOrEmpty (name))
                throw ThrowingPolicy.Apply (new ArgumentNullException ("name"));
            if (null == ecQuery)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("ecQuery"));

            m_name = name;
            m_description = description;
            // Serialized at once, so later changes to ecQuery do not show in this Query.
            m_serializedECQuery = ECQueryToXml (ecQuery);
            }
        #endregion

        /// <summary>
        /// Gets the serialized string version of the ECQuery
        /// </summary>
        /// <value>
        /// The ECQueryString property returns a serialized string of a 
        /// Bentley.EC.Persistance.Query.ECQuery object. The onject can 
        /// then be deserialized using the Query.GetECQuery() method.
        /// </value>
        public string ECQueryString
            {
            get { return m_serializedECQuery; }
            }

        /// <summary>
        /// Maximum recurstion level
        /// </summary>
        /// <value>
        /// Gets or sets the Maximum Recursion Level of the Query.
        /// A value of 0 means that no limit exists.
        /// Default value is 100.
        /// </value>
        public uint MaxRecursionLevel
            {
            get
                {
                return m_maxRecursionLevel;
                }
            set
                {
                m_maxRecursionLevel = value;
                }
            }

        /// <summary>
        /// Gets the Query's ECQuery
        /// </summary>
        /// <returns>A Bentley.EC.Persistence.ECQuery instance.</returns>
        /// <remarks>Use the ECQuery.ToECInstanceList() to run the ECQuery and retreive instances.</remarks>
        public ECQuery GetECQuery (IExtendedParameters schemaContext)
            {
            return (XmlToECQuery (schemaContext));
            }

        /// <summary>
        /// Convenience overload which creates an ECSchemaContext using the specified RepositoryConnection and returns this query set' ECQuery.
        /// </summary>
        /// <param name="connection">The connection to use to resolve EC schemas.</param>
        /// <returns>A Bentley.EC.Persistence.ECQuery instance.</returns>

        public ECQuery GetECQuery (RepositoryConnection connection)
            {
            return GetECQuery (GetSchemaContext (connection));
            }

        /// <summary>
        /// Validates whether the data in this instance can be successfully executed against the specified connection.
        /// </summary>
        /// <remarks>
        /// This check validates that:
        /// 1) The ECQuery can be instantiated and its schema is found in the specified connections ECSchemaCache
        /// <seealso cref="ValidateAgainstConnections() ValidateAgainstConnections" />
        /// 
        /// </remarks>
        public void ValidateAgainstConnection (RepositoryConnection connection)
            {
            ValidateAgainstConnection (null, connection);
            }

        /// <summary>
        /// A null persistenceService means the default service is used for the schema check.
        /// </summary>
        internal void ValidateAgainstConnection (PersistenceService persistenceService, RepositoryConnection connection)
            {
            if (null == connection)
                throw new ArgumentNullException ("sourceConnection");

            ECQuery ec;
            try
                {
                ec = GetECQuery (connection);
                }
            catch (Exception e)
                {
                // Any failure to rebuild the ECQuery is rethrown as a validation error naming this
                // query, with the cause's message appended.
                throw new QueryValidationException (string.Format (CultureInfo.InvariantCulture, LocalizedStrings.ErrorRetrievingECQueryFromQuery0 + e.Message, Name));
                }

            ValidateECQueryAgainstConnection (persistenceService, Name, ec, connection);
            }

        /// <summary>
        /// Validates whether the data in this instance can be successfully executed against two sepecified connections.
        /// </summary>
        /// <remarks>
        /// Performs a similar function as ValidateAgainstConnection, except that two connections are specified:
        /// 1) The first connection (sourceConnection) is used for validation as per ValidateAgainstConnection.
        /// 2) The second connection (targetConnection) is used to validate that the required ECSchemas are available for importing into the connection.
        /// <seealso cref="ValidateAgainstConnection ValidateAgainstConnection" />
        /// </remarks>
        public void ValidateAgainstConnections (RepositoryConnection sourceConnection, RepositoryConnection targetConnection)
            {
            ValidateAgainstConnections (null, null, sourceConnection, targetConnection);
            }

        /// <summary>
        /// The source is always validated first; the target is checked only when one is given.
        /// </summary>
        internal void ValidateAgainstConnections (PersistenceService sourcePersistenceService, PersistenceService targetPersistenceService, RepositoryConnection sourceConnection, RepositoryConnection targetConnection)
            {
            ValidateAgainstConnection (sourcePersistenceService, sourceConnection);
            if (null != targetConnection)
                {
                // When schemas are imported during the exchange, the target is not required to
                // have them yet, so the schema check is skipped.
                if (null == m_collection || null == m_collection._owner || !m_collection._owner.Options.ImportSchemas) // assume that any schemas will be made available on target during exchange
                    ValidateECQueryAgainstConnection (targetPersistenceService, Name, GetECQuery (sourceConnection), targetConnection);

                // Comparing differences means running the query on the target too, so it must also
                // deserialize and validate there.
                if (null != m_collection && null != m_collection._owner && m_collection._owner.Options.CommitOnlyDifferences && !m_collection._owner.Options.ImportSchemas)
                    ValidateAgainstConnection (targetPersistenceService, targetConnection);
                }
            }

        /// <summary>
        /// Wraps the connection's schema context in extended parameters so deserialization can
        /// resolve schemas cached by that connection.
        /// </summary>
        private static IExtendedParameters GetSchemaContext (RepositoryConnection connection)
            {
            var context = ExtendedParameters.Create ();
            NamedValueAccessor<QueryDeserializationSchemaContext, object>.SetIn (context, PersistenceServiceFactory.GetService ().GetSchemaContext (connection));

            return context;
            }

        /// <summary>
        /// Checks each schema used by the query's classes against the connection with an exact
        /// version match; standard schemas are assumed present and skipped.
        /// </summary>
        private static void ValidateECQueryAgainstConnection (PersistenceService persistenceService, string queryName, ECQuery ecQuery, RepositoryConnection connection)
            {
            PersistenceService service = persistenceService ?? PersistenceServiceFactory.GetService ();
            List<string> usedSchemas = GetUsedSchemas (ecQuery);
            string name;
            int verMajor, verMinor;
            foreach (string schema in usedSchemas)
                {
                // Splits a full schema name into its name and major and minor versions for the
                // exact-match lookup.
                ECObjects.ECObjects.ParseFullSchemaName (out name, out verMajor, out verMinor, schema);
                if (!StandardSchemas.IsStandardSchema (name))
                    {
                    string missing = service.SupportsSchema (connection, connection.RepositoryIdentifier.ECPluginID, name, verMajor, verMinor, SchemaMatchType.Exact);
                    if (string.IsNullOrEmpty (missing))
                        throw new QueryValidationException (string.Format (CultureInfo.InvariantCulture, LocalizedStrings.Schema0UsedInQuery1IsNotSupportedBy2, schema, queryName, connection.RepositoryIdentifier.DisplayLabel));
                    }
                }
            }

        /// <summary>
        /// Returns each distinct full schema name of the query's classes once, in first-seen order.
        /// </summary>
        private static List<string> GetUsedSchemas (ECQuery ecQuery)
            {
            List<string> usedSchemas = new List<string> ();
            foreach (IECClass c in ecQuery.Classes)
                if (!usedSchemas.Contains (c.Schema.FullName))
                    usedSchemas.Add (c.Schema.FullName);
            return usedSchemas;
            }

        public ECQuery GetModifiedECQuery (RepositoryConnection connection, List<string> instanceIds)
            {
            return GetModifiedECQuery (GetSchemaContext (connection), instanceIds);
            }

        /// <summary>
        /// Narrows the stored query to the given instance ids, for use after the parent or previous
        /// query has run. An unrelated query comes back unchanged.
        /// </summary>
        public ECQuery GetModifiedECQuery (IExtendedParameters schemaContext, List<string> instanceIds)
            {
            if (null == instanceIds)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("instanceIds"));

            // An empty list is rejected because an id filter with no ids would select nothing.
            if (instanceIds.Count < 1)
                throw ThrowingPolicy.Apply (new ArgumentException (LocalizedStrings.EmptyListOfECInstanceIds));

            ECQuery ecQuery = XmlToECQuery (schemaContext);

            // Recursive queries drop their original filter entirely; each pass selects exactly the
            // ids found by the pass before.
            if (IsRecursive)
                {
                // Replace WHERE clause with list of ECInstanceIds from previous query.
                ecQuery.WhereClause.Clear ();
                ecQuery.WhereClause.Add (new ECInstanceIdExpression (instanceIds.ToArray ()));
                }
            else if (IsRelated)
                {
                // Add to WHERE clause a list of ECInstanceIds from previous query.
                if (ecQuery.WhereClause.Count > 0)
                    {
                    WhereCriteria wc = ecQuery.WhereClause;
                    ecQuery.WhereClause = new WhereCriteria ();
                    ecQuery.WhereClause.Add (wc);
                    }

                ecQuery.WhereClause.Add (new ECInstanceIdExpression (instanceIds.ToArray ()));
                }

            return ecQuery;
            }

        /// <summary>
        /// Gets the Query's ECQuery without an ECSchemaContext. 
        /// </summary>
        /// <returns>A Bentley.EC.Persistence.ECQuery instance</returns>
        /// <remarks>This version of the function will not resolve ECSchemas that are included via reference
        /// in the ECQuery for the Query. This has been deprecated, and GetECQuery(ECSchemaContext) should be used
        /// instead.
        /// </remarks>
        public ECQuery GetECQuery ()
            {
            return GetECQuery ((IExtendedParameters)null);
            }

        internal QueryCollection Collection
            {
            get { return m_collection; }
            set
                {
                m_collection = value;
                }
            }

        /// <summary>
        /// Gets the name of the QueryEntry that defines the parent Query to this instance. 
        /// </summary>
        public String RelatedToQuery
            {
            get { return m_relatedToQuery; }
            }

        /// <summary>
        /// Gets the name of the ECRelationshipClass that joins this Query to the RelatedToQuery.
        /// </summary>
        public String RelatedQueryRelationship
            {
            get { return m_relatedRelationship; }
            }

        /// <summary>
        /// Gets the name of the target class in the joining relationship that is selected (i.e., belongs to this Query instance).
        /// </summary>
        public String RelatedQueryTargetClass
            {
            get { return m_relatedTargetClass; }
            }

        /// <summary>
        /// Gets the name of the ECSchema that contains the related ECClasses for this query.
        /// </summary>
        public String RelatedQuerySchema
            {
            get { return m_relatedSchema; }
            }

        /// <summary>
        /// Gets the Bentley.ECObjects.Instance.RelatedInstanceDirection between the source and target of a relationship.
        /// </summary>
        public RelatedInstanceDirection RelatedQueryDirection
            {
            get { return m_relatedDirection; }
            }

        /// <summary>
        /// Gets the string version of the RelatedInstanceDirection between the source and target of a relationship.
        /// </summary>
        public String RelatedQueryDirectionAsString
            {
            get { return m_relatedDirection.ToString (); }
            }

        /// <summary>
        /// True when the parent query is this query itself. A null relation is never recursive,
        /// because Name is never null.
        /// </summary>
        public Boolean IsRecursive
            {
            get { return m_relatedToQuery == Name; }
            }

        /// <summary>
        /// Links this query to a parent query through a relationship. Passing this query's own name
        /// as the parent makes it recursive.
        /// </summary>
        public void AddRelationship (string relatedToQuery, string relationship, string ecschemaName, RelatedInstanceDirection direction, string targetClass, uint maxRecursionLevel)
            {
            // Tests relationship rather than relatedToQuery, so a null parent name passes this
            // check.
            if (string.IsNullOrEmpty (relationship))
                throw ThrowingPolicy.Apply (new ArgumentNullException ("relatedToQuery"));

            if (string.IsNullOrEmpty (relationship))
                throw ThrowingPolicy.Apply (new ArgumentNullException ("relationship"));

            if (string.IsNullOrEmpty (ecschemaName))
                throw ThrowingPolicy.Apply (new ArgumentNullException ("ecschemaName"));

            if (string.IsNullOrEmpty (targetClass))
                throw ThrowingPolicy.Apply (new ArgumentNullException ("targetClass"));

            m_relatedToQuery = relatedToQuery;
            m_relatedRelationship = relationship;
            m_relatedSchema = ecschemaName;
            m_relatedDirection = direction;
            m_relatedTargetClass = targetClass;
            // 0 keeps the current limit instead of switching to unlimited.
            if (maxRecursionLevel > 0)
                m_maxRecursionLevel = maxRecursionLevel;
            }

        public void AddRelationship (string parentQuery, RelatedInstanceSelectCriteria relation)
            {
            // Passes 0 for the limit, so the current MaxRecursionLevel is kept.
            AddRelationship (parentQuery, relation.RelatedClassSpecifier.RelationshipClass.Name, relation.RelatedClassSpecifier.RelatedClass.Schema.FullName, relation.RelatedClassSpecifier.RelatedDirection, relation.RelatedClassSpecifier.RelatedClass.Name, 0);
            }

        /// <summary>
        /// Removes any relationship with a parent Query previously established by a call to AddRelationship()
        /// </summary>
        public void RemoveRelationship ()
            {
            // The direction and recursion limit are left as they were; IsRelated becomes false
            // because the parent name is null.
            m_relatedToQuery = null;
            m_relatedRelationship = null;
            m_relatedSchema = null;
            m_relatedTargetClass = null;
            }

        /// <summary>
        /// Specifies whether or not this query bears a relationship with another query.
        /// </summary>
        public bool IsRelated
            {
            get { return (null != m_relatedToQuery); }
            }

        /// <summary>
        /// Gets a list of Query instances in the same owning QueryCollection that are related to this query.
        /// </summary>
        /// <param name="includeIndirectChildren">If true, recurses through the linked list of Queries and returns entity queries' children.
        /// If false, returns only child queries, and not children of children.</param>
        /// <returns>A list of Query instances</returns>
        /// <exception cref="System.ArgumentException">If this query is not part of a QueryCollection.</exception>
        public List<Query> GetChildQueries (bool includeIndirectChildren)
            {
            if (null == Collection)
                throw new ArgumentException (LocalizedStrings.QueryDoesnTBelongToAnyCollection);

            List<Query> queries = new List<Query> ();
            Collection.GetChildQueries (Name, queries, includeIndirectChildren);
            return queries;
            }

        /// <summary>
        /// Gets a list of the Query instances in the same owning QueryCollection that are directly related to this query.
        /// </summary>
        /// <returns>A list of Query instances</returns>
        /// <exception cref="System.ArgumentException">If this query is not part of a QueryCollection.</exception>
        public List<Query> GetChildQueries ()
            {
            return GetChildQueries (false);
            }

        /// <summary>
        /// Finds all relationships/classes in the specified Query instance that can be added as relationships
        /// in a child query. It searches for Related classes in the ECQuery which aren't further related to another
        /// Related class. These are those that can be added to a child query.
        /// </summary>
        public List<RelatedInstanceSelectCriteria> FindChildQueryEntryPoints (IExtendedParameters schemaContext)
            {
            ECQuery ecQuery = GetECQuery (schemaContext);
            List<RelatedInstanceSelectCriteria> relations = new List<RelatedInstanceSelectCriteria> ();
            FindLeafRelatedInstanceSelectCriteria (ecQuery.SelectClause.SelectedRelatedInstances, relations);

            return relations;
            }

        /// <summary>
        /// Only child entry points whose related class and polymorphic flag both match the first
        /// search class are kept, because those lead back to this query's own class. Assumes at
        /// least one search class.
        /// </summary>
        public List<RelatedInstanceSelectCriteria> FindRecursionEntryPoints (IExtendedParameters schemaContext)
            {
            List<RelatedInstanceSelectCriteria> foundRelations = new List<RelatedInstanceSelectCriteria> ();

            List<RelatedInstanceSelectCriteria> childRelations = FindChildQueryEntryPoints (schemaContext);

            // Recursion entry points as those that point back to the first search class in the query
            ECQuery q = GetECQuery (schemaContext);
            foreach (RelatedInstanceSelectCriteria criteria in childRelations)
                if (q.SearchClasses[0].Class == criteria.RelatedClassSpecifier.RelatedClass && q.SearchClasses[0].IsPolymorphic == criteria.RelatedClassSpecifier.IsRelatedPolyMorphic)
                    foundRelations.Add (criteria);

            return foundRelations;
            }

        /// <summary>
        /// Synchronizes the child query's polymorphic flags with the ecQuery
        /// </summary>
        /// <param name="childQuery">Query to modify</param>
        public void SynchronizeRelatedClassPolymorphism (Query childQuery, IExtendedParameters schemaContext)
            {
            if (null == childQuery)
                throw new ArgumentNullException ("childQuery");

            // The child must be in the same, non-null collection and name this query as its
            // parent.
            if (childQuery.m_collection != m_collection || null == m_collection || childQuery.RelatedToQuery != Name)
                throw new ProgrammerException (string.Format (CultureInfo.InvariantCulture, LocalizedStrings.Query0IsNotChildQueryOf1, childQuery.Name, Name));

            // Find entry points in both Queries
            ECQuery parentEC = GetECQuery (schemaContext);
            ECQuery childEC = childQuery.GetECQuery (schemaContext);

            List<RelatedInstanceSelectCriteria> srcEntryPoints = new List<RelatedInstanceSelectCriteria> ();
            FindLeafRelatedInstanceSelectCriteria (parentEC.SelectClause.SelectedRelatedInstances, srcEntryPoints);

            foreach (RelatedInstanceSelectCriteria srcCriteria in srcEntryPoints)
                {
                if (childQuery.IsMatch (srcCriteria))
                    {
                    // remarks: it's poor design to tie RelationshipClass.IsPolyMorphic to RelatedClassSpecifier.IsRelationshipClassPolyMorphic and it's
                    // also pretty arbitrary not to do so in all cases. Here we go ahead and set all the flags, because
                    // we don't have any more specific indication as to what the relationship was/is intended to be.
                    srcCriteria.RelatedClassSpecifier.IsRelatedPolyMorphic = srcCriteria.RelatedClassSpecifier.IsRelationshipPolyMorphic = childEC.SearchClasses[0].IsPolymorphic;
                    }
                }

            // Only the parent's stored XML is rewritten; the child query is left untouched.
            m_serializedECQuery = ECQueryToXml (parentEC);
            }

        /// <summary>
        /// Syncrhonizes all child queries by making each child query's Class label selection consistent with the IsPolymorphic flag of the relationship used to 
        /// join the query with respect to this Query. Any invalid relationships are ignored, and therefore will not be modified.
        /// </summary>
        public void SynchronizeRelatedClassesPolymorphism (IExtendedParameters schemaContext)
            {
            foreach (Query relatedQuery in GetChildQueries (false))
                {
                try
                    {
                    // Any exception, from validation or from synchronizing, skips that child
                    // silently.
                    relatedQuery.ValidateRelationship (schemaContext);  // validate that the relationship is valid (skips queries with invalid relationships)
                    SynchronizeRelatedClassPolymorphism (relatedQuery, schemaContext);
                    }
                catch (Exception)
                    {
                    // no-op; skip queries with invalid relationship
                    }
                }
            }

        /// <summary>
        /// Validates the relationship in this query set against the queries defined in the owning collection.
        /// </summary>
        /// <exception cref="Bentley.EC.ECException">A class or relationship is not defined.</exception>
        public void ValidateRelationship (IExtendedParameters schemaContext)
            {
            // An unrelated query has nothing to validate.
            if (!IsRelated)
                return;

            if (IsRecursive)
                {
                // A recursive query is checked against its own entry points and needs no
                // collection.
                List<RelatedInstanceSelectCriteria> recursionPoints = FindRecursionEntryPoints (schemaContext);
                foreach (RelatedInstanceSelectCriteria criteria in recursionPoints)
                    {
                    if (IsMatch (criteria))
                        return;
                    }

                throw new QueryValidationException (string.Format (CultureInfo.InvariantCulture, LocalizedStrings.RecursiveRelationship01IsInvalidInQuery2, RelatedQueryRelationship, RelatedQueryTargetClass, Name));
                }

            if (null == Collection)
                throw new ProgrammerException (string.Format (CultureInfo.InvariantCulture, LocalizedStrings.Query0IsNotContainedInCollection, Name));

            Query parentQuery = Collection[RelatedToQuery];
            if (null == parentQuery)
                throw new QueryValidationException (string.Format (CultureInfo.InvariantCulture, LocalizedStrings.ParentQuery0ofQuery1NotFound, RelatedToQuery, Name));

            List<RelatedInstanceSelectCriteria> entryPoints = parentQuery.FindChildQueryEntryPoints (schemaContext);
            foreach (RelatedInstanceSelectCriteria criteria in entryPoints)
                {
                if (IsMatch (criteria))
                    return;
                }

            throw new QueryValidationException (string.Format (CultureInfo.InvariantCulture, LocalizedStrings.ChildQuery0HasInvalidRelationship12WithQuery3, Name, RelatedQueryRelationship, RelatedQueryTargetClass, parentQuery.Name));
            }

        /// <summary>
        /// Matches on relationship name, target class name, schema full name and direction;
        /// polymorphism is not compared.
        /// </summary>
        private bool IsMatch (RelatedInstanceSelectCriteria relation)
            {
            return (relation.RelatedClassSpecifier.RelationshipClass.Name == RelatedQueryRelationship && relation.RelatedClassSpecifier.RelatedClass.Name == RelatedQueryTargetClass && relation.RelatedClassSpecifier.RelatedClass.Schema.FullName == RelatedQuerySchema && relation.RelatedClassSpecifier.RelatedDirection == RelatedQueryDirection);
            }

        // Collects into outList every RelatedInstanceSelectCriteria of inList and its descendants that has no child relations.
        private static void FindLeafRelatedInstanceSelectCriteria (List<RelatedInstanceSelectCriteria> inList, List<RelatedInstanceSelectCriteria> outList)
            {
            foreach (RelatedInstanceSelectCriteria criteria in inList)
                {
                if (0 == criteria.SelectedRelatedInstances.Count)
                    outList.Add (criteria);
                }

            foreach (RelatedInstanceSelectCriteria criteria in inList)
                {
                if (criteria.SelectedRelatedInstances.Count > 0)
                    FindLeafRelatedInstanceSelectCriteria (criteria.SelectedRelatedInstances, outList);
                }
            }

        /// <summary>
        /// Specifies the unqiue name of the Query
        /// </summary>
        /// <value>
        /// A value specifying the unique name of the Query</value>
        public String Name
            {
            get
                {
                return m_name;
                }

            set
                {
                if (string.IsNullOrEmpty (value))
                    throw new ArgumentException ();
                // The collection is told before the name changes, so it still sees the old name
                // and can reject the change or update its keys.
                if (null != Collection)
                    Collection.QueryRenaming (this, value);
                // A recursive query points to itself by name, so its parent link is moved to the
                // new name to keep it recursive.
                if (IsRecursive)
                    AddRelationship (value, m_relatedRelationship, m_relatedSchema, m_relatedDirection, m_relatedTargetClass, MaxRecursionLevel);

                m_name = value;
                }
            }

        /// <summary>
        /// Gets or sets the localizable display label.
        /// </summary>
        public String DisplayLabel
            {
            // A null label is replaced by and stored as an empty string, so the getter never
            // returns null.
            get
                {
                if (null == m_displayLabel)
                    m_displayLabel = string.Empty;
                return m_displayLabel;
                }

            set
                {
                m_displayLabel = value;
                }
            }

        /// <summary>
        /// Gets or sets the localizable description.
        /// </summary>
        public String Description
            {
            get
                {
                if (null == m_description)
                    m_description = string.Empty;
                return m_description;
                }

            set
                {
                m_description = value;
                }
            }

        #region ICloneable Members

        /// <summary>
        /// Clones the Query object
        /// </summary>
        /// <returns>A clone of this Query object.</returns>
        public object Clone ()
            {
            // A new Query is built from the same XML, so the copy starts with no collection and
            // must be added to one separately.
            string query = string.Copy (m_serializedECQuery);
            Query q = new Query (Name, Description, query);
            if (IsRelated)
                {
                // Restores the parent link and recursion limit; a limit of 0 leaves the copy at
                // the default of 100.
                q.AddRelationship (RelatedToQuery, RelatedQueryRelationship, RelatedQuerySchema, RelatedQueryDirection, RelatedQueryTargetClass, MaxRecursionLevel);
                }

            return q;
            }

        #endregion

        private static string ECQueryToXml (ECQuery ecQuery)
            {
            if (null == ecQuery)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("ecQuery"));

            // serialize it to string
            StringWriter sw = new StringWriter (CultureInfo.InvariantCulture);

            // The text is read from the StringWriter before the writer is closed.
            XmlWriter writer = new XmlTextWriter (sw);

            ecQuery.WriteXml (writer, ExtendedParameters.Create ());
            string query = sw.ToString ();
            writer.Close ();

            return query;
            }

        private ECQuery XmlToECQuery (IExtendedParameters schemaContext)
            {
            StringReader sr = new StringReader (m_serializedECQuery);
            XmlTextReader qreader = new XmlTextReader (sr);
            // A null resolver stops the reader from resolving external DTDs or entities while it
            // parses the stored XML.
            qreader.XmlResolver = null;
            try
                {
                return Serialization.DynamicXmlSerializer.Deserialize (qreader, schemaContext) as ECQuery;
                }
            catch (Exception e)
                {
                string msg = string.Format (CultureInfo.InvariantCulture, LocalizedStrings.CannotDeserializeECQuery0, e.Message);
                // Adds a hint about supplying a schema context only when no context, or an empty
                // one, was given, since missing schemas are the likely cause.
                if (null == schemaContext || 0 == schemaContext.Count)
                    msg += "\n " + LocalizedStrings.TryToProvideSchemaContextOrRepositoryConnection;

                throw new Exception (msg);
                }
            }
        }
    }

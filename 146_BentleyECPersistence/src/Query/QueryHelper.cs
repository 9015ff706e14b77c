using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Collections;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Standards;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem;
using Bentley.Exceptions;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;

namespace Bentley.EC.Persistence.Query
    {
	/// <summary>
	/// Contains methods that help construct sub queries for an ECQuery's WhereClause and SelectClause
	/// 
	/// WhereRelatedAccessorPropertyExpressions 
	/// 
	///     Contructs a RelatedCriterion on the WhereClause using a property accessor.  This method parses the property accessors and verifies
	///     that property expression is valid against the Search.Classes defined in the query.  Different versions of the method allow you
	///     to specify default schema information to be used in cases where the ECClasses referenced in the property accessor don't include
	///     schema information.
	///      
	///  WhereRelatedPropertyExpressions
	///  
	///     Contructs a RelatedCriterion on the WhereClause by specifiying the relationship class and direction along with class used to
	///     define constraints on values for the related instances' properties.  This method verifies that property expression is valid 
	///     against the Search.Classes defined in the query.  Different versions of the method allow you to specify default schema information 
	///     to be used in cases where the ECClasses referenced in the property accessor don't include schema information.
	///     
	///  SelectRelatedProperties
	///  
	///     Contructs related structures in the SelectClause based on property accessors.  Also provides support for structures that use aliases
	///     instead of class names in property accessors.
	///     
	///  SelectAllRelatedInstances
	///  
	///     Contructs a selected list of all related instances to all depths and to the desired depth.
	///     
	///  ExpandSelectAllCriteria
	///  
	///     Expands SelectAllProperties in the top criteria only, or all criteria as needed.
	///     
	///  SetPolymorphic
	///  
	///     Sets the IsPolymorphis attribute of Search Classes to the desired state, either as a group or by class sequence.
	/// </summary>
	public static class QueryHelper
	{
        static Bentley.Logging.ILogger s_log = Bentley.ECSystem.Logging.LoggerManager.CreateLogger(typeof (QueryHelper).FullName);
        static Func<Bentley.ECObjects.Instance.IECInstance, Bentley.ECObjects.Instance.IECInstance> identity = x => x;
        #region public static ECQuery CreateQuery...

        /// <summary>
		/// Create a query for a single ECClass and its polymorphically derived ECClasses
		/// </summary>
		/// <param name="schema"></param>
		/// <param name="searchClassNames"></param>
		/// <returns></returns>
		public static ECQuery CreateQuery(IECSchema schema, params string[] searchClassNames)
		{
            return CreateQuery(schema, null, false, searchClassNames);
		}

        /// <summary>
        /// Create a query for a single ECClass and its polymorphically derived ECClasses
        /// </summary>
        /// <param name="schema"></param>
        /// <param name="searchClassNames"></param>
        /// <returns></returns>
        public static ECQuery CreateQuery(IECSchema schema, bool isPolymorphic, params string[] searchClassNames)
        {
            // This overload resolves through the schemaContext-based overload with a null context,
            // and then sets the polymorphic flag on every search class.
            ECQuery query = CreateQuery(schema, searchClassNames);
            SetPolymorphic(query, isPolymorphic);
            return query;
        }

        /// <summary>
        /// Create a query for a single ECClass with control over whether or not polymorphically derived ECClasses should also be searched
        /// </summary>
        /// <param name="schema"></param>
        /// <param name="isPolymorphic">Set to true to include polymorphically derived ECClasses in the search
        /// Set to false to exclude polymorphically derived ECClasses from the search</param>
        /// <param name="searchClassNames"></param>
        /// <returns></returns>
        public static ECQuery CreateQuery(IECSchema schema, bool isPolymorphic, bool selectAllProperties, params string[] searchClassNames)
        {
            ECQuery query = CreateQuery(schema, null, selectAllProperties, searchClassNames);
            SetPolymorphic(query, isPolymorphic);
            return query;
        }

        /// <summary>
        /// Create a query for a set of ECClasses resolved by their full class names
        /// </summary>
        /// <param name="schema"></param>
        /// <param name="schemaContext">Used to resolve the ECClasses referenced by the full class names</param>
        /// <param name="FullClassNames"></param>
        /// <returns></returns>
        public static ECQuery CreateQuery(IECSchema schema, object schemaContext, params string[] FullClassNames)
        {
            return CreateQuery(schema, schemaContext, false, FullClassNames);
        }

        /// <summary>
        /// Resolves each full class name through schemaContext, with schema as the fallback. Every
        /// name becomes a search class, in the order given.
        /// </summary>
        public static ECQuery CreateQuery(IECSchema schema, object schemaContext, bool selectAllProperties, params string[] FullClassNames)
        {
            if (null == schema)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("schema")));

            if (null == FullClassNames || 0 == FullClassNames.Length)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("FullClassNames")));

            List<IECClass> ecClasses = new List<IECClass>();
            foreach (string fullClassName in FullClassNames)
            {
                IECClass ecClass = ECObjects.ECObjects.ResolveClass(fullClassName, schemaContext, schema);
                ecClasses.Add(ecClass);
            }
            ECQuery queryTemp = new ECQuery(ecClasses);
            queryTemp.SelectClause.SelectAllProperties = selectAllProperties;
            return queryTemp;
        }
		/// <summary>
        /// Create a query for a keys from a single ECClass
		/// </summary>
		/// <param name="schema"></param>
		/// <param name="searchClassNames"></param>
		/// <returns></returns>
		public static ECQuery CreateQuery(IList<ECKey> keys, IECSchema schema)
		{
			return CreateQuery(keys, schema, true);
		}

        /// <summary>
        /// Create a query for a keys from a single ECClass
        /// </summary>
        /// <param name="schema"></param>
        /// <param name="searchClassNames"></param>
        /// <returns></returns>
        public static ECQuery CreateQuery(IList<ECKey> keys, IECSchema schema, bool selectAllProperties)
        {
            // At least one key is required. All keys must share the class of the first key,
            // because only one search class is created.
            if (null == keys)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("keys", "Cannot be null")));
            
            if (1 > keys.Count)
                throw (ThrowingPolicy.Apply(new System.ArgumentOutOfRangeException("keys", "keys.Count should be >=0")));

            string className = keys[0].ClassName;
            IECClass ecClass = schema.GetClass(className);
            if (null == ecClass)
                throw (ThrowingPolicy.Apply(new ProgrammerException("ECClass "+className+" was not found in the supplied ECSchema")));

            ECQuery ecQuery = null;
            int keyCount = keys.Count;
            string[] searchKeys = new string[keyCount];
            for (int keyIndex = 0; keyIndex < keyCount; keyIndex++)
            {
                if (className != keys[keyIndex].ClassName)
                {
                    throw (ThrowingPolicy.Apply(new ProgrammerException("key["+keyIndex+"] is has ClassName '"
                                +keys[keyIndex].ClassName+"' where ClassName '"+className+"' was expected")));
                }

                searchKeys[keyIndex] = keys[keyIndex].InstanceId;
            }
            // The class is looked up again by name through the schema-based overload. The earlier
            // GetClass call only serves to check that it exists.
            ecQuery = CreateQuery (schema, new string[] { className });

            ecQuery.WhereClause.Add(new ECInstanceIdExpression (searchKeys));
            ecQuery.SelectClause.SelectAllProperties = selectAllProperties;

            return ecQuery;
        }

        /// <summary>
        /// Create an ECQuery based on one to many ECKey queries.  If the schemaContext does not contain an ECSchema based on the ECKeys, a schema referenced by the ECKey are searched for in the current Application Folder.
        /// </summary>
        /// <param name="schemaContext">The schemaContext is used to locate the ECSchema to use for each ECKey.  If the schemaContext does not contain a requested schema, a subsequent search will occur in the AppFolder.</param>
        /// <param name="keys">A set of ECKeys.</param>
        /// <returns>A valid ECQuery.  If the passed in set of ECKeys can not be used to construct an ECQuery, a null is returned.</returns>
        public static ECQuery CreateQuery(object schemaContext, params ECKey[] keys)
        {
            return CreateQuery(schemaContext, false, keys);
        }
        /// <summary>
        /// Create an ECQuery based on one to many ECKey queries.  If the schemaContext does not contain an ECSchema based on the ECKeys, a schema referenced by the ECKey are searched for in the current Application Folder.
        /// </summary>
        /// <param name="schemaContext">The schemaContext is used to locate the ECSchema to use for each ECKey.  If the schemaContext does not contain a requested schema, a subsequent search will occur in the AppFolder.</param>
        /// <param name="selectAllProperties">If true, properties will be selected while running the query.</param>
        /// <param name="keys">A set of ECKeys.</param>
        /// <returns>A valid ECQuery.  If the passed in set of ECKeys can not be used to construct an ECQuery, a null is returned.</returns>
        public static ECQuery CreateQuery(object schemaContext, bool selectAllProperties, params ECKey[] keys)
        {
            // An empty key array does not throw. It returns null, because no search class is ever
            // created.
            if (null == keys)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("keys", "Cannot be null")));
                        
            ECQuery ecQuery = null;
            foreach (ECKey ecKey in keys)
            {
                var schema = ECObjects.ECObjects.LocateSchema (ecKey.SchemaName, SchemaMatchType.Latest, null, schemaContext);
                if (null == schema)
                    throw (ThrowingPolicy.Apply(new ProgrammerException("ECKey " + ecKey + " does not contain valid schema")));

                IECClass ecClass = schema.GetClass(ecKey.ClassName);
                    
                if (null == ecClass)
                    throw (ThrowingPolicy.Apply(new ProgrammerException("ECClass " + ecKey.ClassName + " was not found in the supplied ECSchema")));
                
                if (null == ecQuery)
                {
                    ecQuery = new ECQuery(ecClass); 
                }
                else
                {
                    // Keys of the same class add that class only once. Keys of different classes
                    // or schemas each add another search class.
                    if (!ecQuery.ContainsSearchClass (ecClass))
                        ecQuery.AddSearchClass(ecClass);
                }              
            }

            if (null != ecQuery)
            {
                // The key expression is built from the full key set, not one per class, so each
                // key is matched by its own schema and class.
                ecQuery.WhereClause.Add(new ECKeyExpression(keys));
                ecQuery.SelectClause.SelectAllProperties = selectAllProperties;
            }

            return ecQuery;
        }
		/// <summary>
		/// Create a query for an IECInstance based on its InstanceId
		/// </summary>
		/// <param name="instance"></param>
		/// <returns></returns>
		public static ECQuery CreateQueryForInstanceId (IECInstance instance)
		{
            return CreateQueryForInstanceId (instance, false);
		}

        /// <summary>
        /// Create a query for an IECInstance based on its InstanceId
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="selectAllProperties">Sets the SELECT A+LL flag in the query.  Typically set to false beucase usually this method is used to check for existence.</param>
        /// <returns></returns>
        public static ECQuery CreateQueryForInstanceId(IECInstance instance, bool selectAllProperties)
        {
            if (null == instance)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("instance")));

            return CreateQueryForInstanceId(instance.ClassDefinition, instance.InstanceId, selectAllProperties);
        }

        /// <summary>
        /// Create an ECQuery for an ECClass and its InstanceId
        /// </summary>
        /// <param name="ecClass">IECClass to search for</param>
        /// <param name="instanceId">InstanceId for search instance</param>
        /// <param name="selectAllProperties">Sets the SELECT A+LL flag in the query.</param>
        /// <returns>ECQuery with the appropriate WhereCriteria to match to an instanceId.</returns>
        public static ECQuery CreateQueryForInstanceId(IECClass ecClass, string instanceId, bool selectAllProperties)
        {
            ECQuery ecQuery = new ECQuery(ecClass);
            ecQuery.WhereClause.Add(new ECInstanceIdExpression(instanceId));
            ecQuery.SelectClause.SelectAllProperties = selectAllProperties;
            return ecQuery;
        }

		/// <summary>
		/// Lookup a match on a RelatedClassSpecifier within a list of RelatedInstanceSelectCriteria
		/// </summary>
		/// <param name="relatedSelectCriteria">The list of RelatedInstanceSelectCriteria to search</param>
		/// <param name="specifier">The RelatedClassSpecifier to search for</param>
		/// <returns>If the specifier is found, it returns the RelatedInstanceSelectCriteria object that matched.  Else, it returns null.</returns>
        public static RelatedInstanceSelectCriteria FindRelatedSelectCriteria (List<RelatedInstanceSelectCriteria> relatedSelectCriteria, RelatedClassSpecifier specifier)
		{
            if (null == relatedSelectCriteria)
                throw(ThrowingPolicy.Apply(new System.ArgumentNullException("relatedSelectCriteria")));

            if (null == specifier)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("specifier")));

            foreach (RelatedInstanceSelectCriteria relatedCriteria in relatedSelectCriteria)
            {
                RelatedClassSpecifier relatedClassSpecifier = relatedCriteria.RelatedClassSpecifier;
                if (relatedClassSpecifier.RelationshipClass.Schema.Name == specifier.RelationshipClass.Schema.Name
                    && relatedClassSpecifier.RelationshipClass.Name == specifier.RelationshipClass.Name
                    && relatedClassSpecifier.RelatedDirection == specifier.RelatedDirection
                    && relatedClassSpecifier.RelatedClass.Schema.Name == specifier.RelatedClass.Schema.Name
                    && relatedClassSpecifier.RelatedClass.Name == specifier.RelatedClass.Name)
                {
                    return relatedCriteria;
                }                    
            }

			return null;
		}   

        /// <summary>
        /// Follows specifierPath from selectClause and reuses existing related criteria until one
        /// is missing. From that point it creates a new criterion for each remaining step, since
        /// nothing deeper can exist below one that was just created. The property is then added to
        /// the last criterion. An empty path adds it to selectClause itself.
        /// </summary>
        private static void AddPropertyToSelectClause(SelectCriteria selectClause, List<RelatedClassSpecifier> specifierPath, IECProperty property)
		{
            if (null == selectClause)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("selectClause")));

            SelectCriteria currentCriteria = selectClause;
			bool foundSucccessfullyThroughoutPath = true;

            foreach (RelatedClassSpecifier specifier in specifierPath)
			{
				if (foundSucccessfullyThroughoutPath)
				{
					RelatedInstanceSelectCriteria relatedCriteria = QueryHelper.FindRelatedSelectCriteria(currentCriteria.SelectedRelatedInstances, specifier);
					if (null == relatedCriteria)
					{
						foundSucccessfullyThroughoutPath = false;
					}
					else
					{
						currentCriteria = relatedCriteria;
					}
				}

				if (!foundSucccessfullyThroughoutPath)
				{
					RelatedInstanceSelectCriteria relatedCriteria = new RelatedInstanceSelectCriteria(new QueryRelatedClassSpecifier(specifier.RelationshipClass, specifier.RelatedDirection, specifier.RelatedClass), false);
					currentCriteria.SelectedRelatedInstances.Add(relatedCriteria);
					currentCriteria = relatedCriteria;
				}
			}

            // An explicit property list replaces select-all on this criterion. Without this, the
            // added property would have no effect.
            if (currentCriteria.SelectAllProperties)
                currentCriteria.SelectAllProperties = false;

			currentCriteria.SelectedProperties.Add(property);
		}

        private static void GetAddPropertyToSelectCriteria (IECClass contextClass, SelectCriteria selectClause, object schemaContext, string propertyAccessor)
        {
            IECProperty property = null;
            List<RelatedClassSpecifier> specifierPath = null;

            ECRelationshipUtility.ParseRelatedPropertyAccessor(propertyAccessor, contextClass, schemaContext, out specifierPath, out property);
            if (null == property)
                throw (ThrowingPolicy.Apply(new ECObjects.ECObjectsException.PropertyNotFound(propertyAccessor)));

            AddPropertyToSelectClause(selectClause, specifierPath, property);
        }
        #endregion

        #region Search Class Polymorphism Control
        /// <summary>
        /// Sets the IsPolymorphic attribute of all Search Classes to the specifed state.
        /// </summary>
        /// <param name="query">The query to set the .SearchClasses[ ].IsPolymorphic attribute on.</param>
        /// <param name="isPolymorphic">The state to set for all SearchClasses.</param>
        public static void SetPolymorphic(ECQuery query, bool isPolymorphic)
        {
            if (null == query)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("query")));

            foreach (SearchClass searchClass in query.SearchClasses)
                searchClass.IsPolymorphic = isPolymorphic;
        }

        /// <summary>
        /// Sets the IsPolymorphic attribute of a group of ECClasses within a valid ECQuery.SearchClasses to the specifed state.
        /// </summary>
        /// <param name="query">The query to set the .SearchClasses[ ].IsPolymorphic attribute on.</param>
        /// <param name="isPolymorphic">The state to set for all ECClasses specifed in params.</param>
        /// <param name="classes">Set of ECClasses to set the IsPolymorphic state for.</param>
        public static void SetPolymorphic(ECQuery query, bool isPolymorphic, params IECClass[] classes)
        {
            if (null == query)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("query")));

            if (null == classes)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("classes")));

            foreach (IECClass ecClass in classes)
            {
                foreach (SearchClass searchClass in query.SearchClasses)
                {
                    // Each class in the list updates only the first search class that equals it.
                    if (searchClass.Equals(ecClass))
                    {
                        searchClass.IsPolymorphic = isPolymorphic;
                        break;
                    }
                }
            }
        }
        #endregion

        #region public static void SelectProperties ...

        /// <summary>
		/// Exposed function for adding a set of properties to an ECQuery.SelectClause
		/// </summary>
		/// <param name="query"></param>
		/// <param name="propertyAccessors"></param>
		public static void SelectProperties(ECQuery query, params string [] propertyAccessors)
        {
            SelectProperties(query, null, propertyAccessors);
		}

        /// <summary>
        /// Exposed function for adding a set of properties to an ECQuery.SelectClause
        /// </summary>
        /// <param name="query"></param>
        /// <param name="propertyAccessors"></param>
        public static void SelectProperties(ECQuery query, object schemaContext, params string [] propertyAccessors)
		{
            if (null == query)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("query")));
            if (null == propertyAccessors)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("propertyAccessors")));

			List<RelatedClassSpecifier> specifierPath;
			IECProperty property;
            foreach (string propertyAccessor in propertyAccessors)
            {
                // Accessors are parsed against the first search class only. A plain property must
                // then exist on every search class. A related accessor needs its first
                // relationship to be common to all of them.
                ECRelationshipUtility.ParseRelatedPropertyAccessor(propertyAccessor, query.SearchClasses[0].Class, schemaContext, out specifierPath, out property);
                if (null == property)
                    throw (ThrowingPolicy.Apply(new ECObjects.ECObjectsException.PropertyNotFound(propertyAccessor)));

                if (0 == specifierPath.Count)
                {
                    if (!ECClassHelper.Contains( query.Classes, property))
                        throw (ThrowingPolicy.Apply(new ECObjects.ECObjectsException.PropertyNotFound(propertyAccessor)));

                    AddPropertyToSelectClause(query.SelectClause, specifierPath, property);
                }
                else
                {
                    if (!ECClassHelper.IsRelationshipClassCommon (query.Classes, specifierPath[0]))
                        throw (ThrowingPolicy.Apply(new ProgrammerException("RelationshipClasses must be common to all SearchClasses")));

                    AddPropertyToSelectClause(query.SelectClause, specifierPath, property);
                }
            }
		}

        /// <summary>
        /// This method handles the processing of select related criteria from a relationship specifier 
        /// and set what the class context is for the select related criteria.
        /// </summary>
        /// <param name="specifier"></param>
        /// <param name="classContext"></param>
        /// <param name="currentCriteria"></param>
		private static void ConstructRelatedSelectCriteria (RelatedClassSpecifier specifier, out IECClass classContext, ref SelectCriteria currentCriteria)
		{
			ConstructRelatedSelectCriteria(new List<RelatedClassSpecifier>( 1) { specifier }, out classContext, ref currentCriteria);
		}

        /// <summary>
        /// This method handles the processing of select related criteria from a relationship path traversal and
        /// set what the class context is for the select related criteria.
        /// </summary>
        /// <param name="specifierPath"></param>
        /// <param name="classContext"></param>
        /// <param name="currentCriteria"></param>
        private static void ConstructRelatedSelectCriteria (List<RelatedClassSpecifier> specifierPath, out IECClass classContext, ref SelectCriteria currentCriteria)
		{
			bool foundSucccessfullyThroughoutPath = true;
			classContext = null;

            foreach (RelatedClassSpecifier specifier in specifierPath)
			{
				if (foundSucccessfullyThroughoutPath)
				{
					RelatedInstanceSelectCriteria relatedCriteria = QueryHelper.FindRelatedSelectCriteria(currentCriteria.SelectedRelatedInstances, specifier);
					if (null == relatedCriteria)
					{
						foundSucccessfullyThroughoutPath = false;
					}
					else
					{
						classContext = relatedCriteria.RelatedClassSpecifier.RelatedClass;
						currentCriteria = relatedCriteria;
					}
				}

				if (!foundSucccessfullyThroughoutPath)
				{
                    RelatedInstanceSelectCriteria relatedCriteria = new RelatedInstanceSelectCriteria(new QueryRelatedClassSpecifier(specifier.RelationshipClass, specifier.RelatedDirection, specifier.RelatedClass), false);
					currentCriteria.SelectedRelatedInstances.Add(relatedCriteria);
					currentCriteria = relatedCriteria;
					classContext = relatedCriteria.RelatedClassSpecifier.RelatedClass;
				}
			}
		}


        /// <summary>
        /// Exposed function for adding a set of properties to an ECQuery property query of another instance type
        /// </summary>
        /// <param name="query"></param>
        /// <param name="relatedClassAccessor"></param>
        /// <param name="propertyAccessors"></param>
        public static void SelectRelatedProperties(ECQuery query, string relatedClassAccessor, params string[] propertyAccessors)
        {
            SelectRelatedProperties(query, null, relatedClassAccessor, propertyAccessors);
        }

        /// <summary>
        /// Splits the part before the first '.' at the first ":0:" (forward) or ":1:" (backward).
        /// The direction marker must have at least one character in front of it. Example:
        /// "Rel:1:Target.Prop" gives relationship "Rel", direction Backward and related class
        /// "Target". ":0:" is checked first, so it wins when both markers appear.
        /// </summary>
        private static void ParseRelatedClassAccessorString(string relatedClassAccessor,out string relationshipClass,out RelatedInstanceDirection relationshipDirection ,out string relatedClass)
        {
            string relationshipString = relatedClassAccessor;
            relationshipClass = "";
            relatedClass = "";

            int indexOfDot = relatedClassAccessor.IndexOf(".", StringComparison.Ordinal);
            if (indexOfDot > -1)
                relationshipString = relatedClassAccessor.Substring(0, indexOfDot);   // get just the relationship string e.g. "RelName:1:RelatedClass"
        
            int indexOfDirectionString = relationshipString.IndexOf(":0:", StringComparison.Ordinal);  // see if the string has direction ":0:" in it
            if (indexOfDirectionString > 0)
            {
                relationshipDirection = RelatedInstanceDirection.Forward;
            }
            else
            {
                indexOfDirectionString = relationshipString.IndexOf(":1:", StringComparison.Ordinal);  // see if the string has direction ":1:" in it
                if (indexOfDirectionString > 0)
                {
                    relationshipDirection = RelatedInstanceDirection.Backward;
                }
                else
                {
                    throw new ECObjects.ECObjectsException.ArgumentError("InvalidRelationshipAccessorExceptionMessage", relatedClassAccessor);
                }
            }

            relationshipClass = relationshipString.Substring (0, indexOfDirectionString);      // get the relationship class by name
            relatedClass = relationshipString.Substring (indexOfDirectionString + 3);      
        }

        /// <summary>
        /// Returns the first schema in the list that either has the given name, or contains a class
        /// with the given name. So when schemaName is null, the match is made by class name only. A
        /// name match found earlier in the list can come before an exact schema-name match found
        /// later.
        /// </summary>
        private static IECSchema FindSchemaInQuery (IList<IECSchema> schemas, string schemaName, string className)
        {
            if (null == className)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("className")));

            foreach (IECSchema lkschema in schemas)
            {
                if (null != schemaName && lkschema.Name == schemaName)
                {
                    return lkschema;
                }
                else if (null != lkschema.GetClass(className))
                {
                    return lkschema;
                }
            }        
            return null;
        }

        private static void GetRelatedClassSpecifierSchemas(IList<IECSchema> schemas, string fullRelationshipClassName, string fullRelatedClassName, out IECSchema relationshipSchema, out IECSchema relatedClassSchema)
        {
            relationshipSchema = null;
            relatedClassSchema = null;
            string className;
            String schemaNameRel, schemaNameRelated;


            ECObjects.ECObjects.ParseClassName(out className,out schemaNameRel,fullRelationshipClassName);
            string classNameRelated;
            ECObjects.ECObjects.ParseClassName(out classNameRelated,out schemaNameRelated,fullRelatedClassName);

            relationshipSchema = FindSchemaInQuery(schemas, schemaNameRel, className);
            relatedClassSchema = FindSchemaInQuery(schemas, schemaNameRelated, classNameRelated);
        }

        private static void GetRelatedClassSpecifierSchemas(IList<IECSchema> schemas, string relatedClassAccessor, out IECSchema relationshipSchema, out IECSchema relatedClassSchema)
        {
            relationshipSchema = null;
            relatedClassSchema = null;
            RelatedInstanceDirection relDirection;
            string relClass, reClass;
            ParseRelatedClassAccessorString(relatedClassAccessor, out relClass, out relDirection, out reClass);
            GetRelatedClassSpecifierSchemas(schemas, relClass, reClass, out relationshipSchema, out relatedClassSchema);

        }

        /// <summary>
        /// Exposed function for adding a set of properties to an ECQuery property query of another instance type
        /// </summary>
        /// <param name="query"></param>
        /// <param name="schemaContext">if not null this schema is required to be the source of the ECRelationshipClass
        /// </param>
        /// <param name="relatedClassAccessor">Related Class Accessor must be in the 
        /// format "RelationshipClassName:DIR:RelatedClassName" where DIR is either 
        /// ':0:' for forward and ':1:' for backwards.</param>
        /// <param name="propertyAccessors"></param>
        public static void SelectRelatedProperties(ECQuery query, object schemaContext, string relatedClassAccessor, params string[] propertyAccessors)
        {
            if (null == query)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("query")));

            if (null == query.SearchClasses)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("query", "query.SearchClasses can not be null")));

            if (null == propertyAccessors)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("propertyAccessors")));
            IECSchema contextSchema = null;
            IList<IECSchema> schemas = GetSearchClassSchemas(query);
            if (query.SearchClasses.Count == 1)
            {
                contextSchema = schemas[0];
            }
            else
            {
                IECSchema relSchema, relatedClassSchema;
                relSchema = relatedClassSchema = null;
                GetRelatedClassSpecifierSchemas(schemas, relatedClassAccessor, out relSchema, out relatedClassSchema);
                if (relSchema != null)
                {
                    contextSchema = relSchema;
                }
                else
                    contextSchema = relatedClassSchema;
            }
            if (null == contextSchema)
                throw (ThrowingPolicy.Apply(new ECObjects.ECObjectsException.SchemaNotFound("RelatedClassAccessorString does not contain schema definition")));

            List<RelatedClassSpecifier> specifierPath;
            ECRelationshipUtility.ParseRelatedClassAccessor(relatedClassAccessor, contextSchema, schemaContext, out specifierPath);

            // Only the first step of the path is checked as being common to all search classes.
            // Deeper steps start from the related class.
            if (!ECClassHelper.IsRelationshipClassCommon(query.Classes, specifierPath[0]))
                throw (ThrowingPolicy.Apply(new ProgrammerException("RelationshipClasses must be common to all SearchClasses")));

            IECClass classContext;
            SelectCriteria currentCriteria = query.SelectClause;
            ConstructRelatedSelectCriteria(specifierPath, out classContext, ref currentCriteria);

            foreach (string propertyAccessor in propertyAccessors)
            {
                GetAddPropertyToSelectCriteria(classContext, currentCriteria, schemaContext, propertyAccessor);
            }
        }
		/// <summary>
		/// Exposed function for adding a set of properties to an ECQuery.SelectClause of a related instance
		/// </summary>
		/// <param name="query"></param>
		/// <param name="relationshipClass"></param>
		/// <param name="relationshipDirection"></param>
		/// <param name="relatedClass"></param>
		/// <param name="propertyAccessors"></param>
        public static void SelectRelatedProperties(ECQuery query, string relationshipClass, RelatedInstanceDirection relationshipDirection, string relatedClass, params string [] propertyAccessors)
		{
            SelectRelatedProperties(query, null, relationshipClass, relationshipDirection, relatedClass, propertyAccessors);
        }

        /// <summary>
        /// Exposed function for adding a set of properties to an ECQuery.SelectClause of a related instance
        /// </summary>
        /// <param name="query"></param>
        /// <param name="relationshipClass"></param>
        /// <param name="relationshipDirection"></param>
        /// <param name="relatedClass"></param>
        /// <param name="propertyAccessors"></param>
        public static void SelectRelatedProperties(ECQuery query, object schemaContext, string relationshipClass, RelatedInstanceDirection relationshipDirection, string relatedClass, params string [] propertyAccessors)
        {
            if (null == query)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("query")));
            if (null == query.SearchClasses)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("query", "query.SearchClasses can not be null")));
            if (null == relationshipClass)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("relationshipClass")));
            if (null == relatedClass)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("relatedClass")));
            if (null == propertyAccessors)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("propertyAccessors")));

            IECSchema contextSchema = null;
            IList<IECSchema> schemas = GetSearchClassSchemas(query);
            if (query.SearchClasses.Count == 1)
            {
                contextSchema = schemas[0];
            }
            else
            {
                IECSchema relSchema, relatedClassSchema;
                relSchema = relatedClassSchema = null;

                GetRelatedClassSpecifierSchemas(schemas, relationshipClass, relatedClass, out relSchema, out relatedClassSchema);
                if (relSchema != null)
                    contextSchema = relSchema;
                else
                    contextSchema = relatedClassSchema;
            }
            if (null == contextSchema)
                throw (ThrowingPolicy.Apply(new ECObjects.ECObjectsException.SchemaNotFound("RelatedClassAccessorString does not contain schema definition")));

            QueryRelatedClassSpecifier queryRelatedClassSpecifier = new QueryRelatedClassSpecifier(contextSchema, schemaContext, relationshipClass, relationshipDirection, relatedClass);
            // The common-relationship check runs only when there are several search classes,
            // unlike the accessor-based overloads, which always check.
            if (query.SearchClasses.Count > 1 && !ECClassHelper.IsRelationshipClassCommon(query.Classes, queryRelatedClassSpecifier))
                throw (ThrowingPolicy.Apply(new ProgrammerException("RelationshipClasses must be common to all SearchClasses")));

            // Only the top level of the select clause is searched, because this overload builds a
            // path with a single step.
            RelatedInstanceSelectCriteria relatedCriteria = QueryHelper.FindRelatedSelectCriteria(query.SelectClause.SelectedRelatedInstances, queryRelatedClassSpecifier);
			IECClass classContext;
			SelectCriteria currentCriteria;
			if (null != relatedCriteria)
			{
				classContext = relatedCriteria.RelatedClassSpecifier.RelatedClass;
				currentCriteria = relatedCriteria;
			}
			else
			{
                RelatedInstanceSelectCriteria newRelatedCriteria = new RelatedInstanceSelectCriteria(queryRelatedClassSpecifier, false);
                query.SelectClause.SelectedRelatedInstances.Add(newRelatedCriteria);
                classContext = newRelatedCriteria.RelatedClassSpecifier.RelatedClass;
				currentCriteria = newRelatedCriteria;
			}

            foreach (string propertyAccessor in propertyAccessors)
            {
                GetAddPropertyToSelectCriteria(classContext, currentCriteria, schemaContext, propertyAccessor);
            }
        }

        /// <summary>
        /// Selects all properties for a related class determined by the supplied schemaContext and parsed using ECKeyRelatedAccessorParser.
        /// </summary>
        /// <param name="query"></param>
        /// <param name="relatedClassAccessor"></param>
        /// <param name="selectAllProperties"></param>
        public static void SelectRelatedProperties(ECQuery query, string relatedClassAccessor, bool selectAllProperties)
        {
            SelectRelatedProperties(query, null, relatedClassAccessor, selectAllProperties);
        }

        /// <summary>
        /// Selects all properties for a related class determined by the supplied schemaContext and parsed using ECKeyRelatedAccessorParser.
        /// </summary>
        /// <param name="query"></param>
        /// <param name="schemaContext"></param>
        /// <param name="relatedClassAccessor"></param>
        /// <param name="selectAllProperties"></param>
        public static void SelectRelatedProperties(ECQuery query, object schemaContext, string relatedClassAccessor, bool selectAllProperties)
        {
            if (null == query)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("query")));
            if (null == query.SearchClasses)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("query", "query.SearchClasses can not be null")));
            if (null == relatedClassAccessor)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("relatedClassAccessor")));

            IECSchema contextSchema = null;
            IList<IECSchema> schemas = GetSearchClassSchemas(query);
            if (query.SearchClasses.Count == 1)
            {
                contextSchema = schemas[0];
            }
            else
            {

                IECSchema relSchema, relatedClassSchema;
                relSchema = relatedClassSchema = null;

                GetRelatedClassSpecifierSchemas(schemas, relatedClassAccessor, out relSchema, out relatedClassSchema);
                if (relSchema != null)
                    contextSchema = relSchema;
                else
                    contextSchema = relatedClassSchema;
            }
            if (null == contextSchema)
                throw (ThrowingPolicy.Apply(new ECObjects.ECObjectsException.SchemaNotFound("RelatedClassAccessorString does not contain schema definition")));

            List<RelatedClassSpecifier> specifierPath;
            ECRelationshipUtility.ParseRelatedClassAccessor(relatedClassAccessor, contextSchema, schemaContext, out specifierPath);

            if (!ECClassHelper.IsRelationshipClassCommon(query.Classes, specifierPath[0]))
                throw (ThrowingPolicy.Apply(new ProgrammerException("RelationshipClasses must be common to all SearchClasses")));

            IECClass classContext;
            SelectCriteria currentCriteria = query.SelectClause;
            ConstructRelatedSelectCriteria(specifierPath, out classContext, ref currentCriteria);

            currentCriteria.SelectAllProperties = selectAllProperties;
        }
        #endregion

        #region SelectAllRelatedInstances
        /// <summary>
        /// This method will modify the ECQuery.Select.SelectAlRelatedInstances to all depths.
        /// </summary>
        /// <param name="query">ECQuery to modify</param>
        /// <param name="selectAllProperties">true to set SelectAllProperties or false otherwise.</param>
        /// <param name="maxDepth">The max depth on which to recurse.  Negative one will select all related instances to all depths. Zero will select no related instances.  
        /// One will select all instances related to current class. Etc...</param>
        public static void SelectAllRelatedInstances(ECQuery query, bool selectAllProperties, int maxDepth)
        {
            SelectAllRelatedInstances(query, selectAllProperties, maxDepth, true);
        }
        /// <summary>
        /// This method will modify the ECQuery.Select.SelectAlRelatedInstances to all depths.
        /// </summary>
        /// <param name="query">ECQuery to modify</param>
        /// <param name="selectAllProperties">true to set SelectAllProperties or false otherwise.</param>
        /// <param name="maxDepth">The max depth on which to recurse.  Negative one will select all related instances to all depths. Zero will select no related instances.  
        /// One will select all instances related to current class. Etc...</param>
        /// <param name="removeInverseJSpaceRelatedCriteria">Set to true to have inverse JSpace relationships removed as the related criteria is setup.
        /// If a relationship class is found that has an InverseJSpaceName set and has a recognized direction, the inverse class is automatically removed.
        /// </param>
        public static void SelectAllRelatedInstances(ECQuery query, bool selectAllProperties, int maxDepth, bool removeInverseJSpaceRelatedCriteria)
        {
            if (null == query)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("query")));
            if (null == query.SearchClasses)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("query", "query.SearchClasses can not be null")));

            IList<IECSchema> schemas = GetSearchClassSchemas(query);
            foreach (IECSchema schema in schemas)
                SelectAllRelatedInstances(query, schema, selectAllProperties, maxDepth, removeInverseJSpaceRelatedCriteria);
        }

        /// <summary>
        /// This method will modify the ECQuery.Select.SelectAlRelatedInstances to all depths.
        /// </summary>
        /// <param name="query">ECQuery to modify</param>
        /// <param name="schema">The schema to select related instances from. All related instances are selected from this schema only if it is not already selected.  In order to be considered
        /// to be selected a relationship must be in this schema and have at least one end that is a class in this schema.  If a relationship is in this schema and the other end is a class in
        /// a different schema, all of the instances of the class not in this schema will be selected if at least one of the instances of the class from this schema are selected.  </param>
        /// <param name="selectAllProperties">true to set SelectAllProperties or false otherwise.</param>
        /// <param name="maxDepth">The max depth on which to recurse.  Negative one will select all related instances to all depths. Zero will select no related instances.  
        /// One will select all instances related to current class. Etc...</param>
        public static void SelectAllRelatedInstances(ECQuery query, IECSchema schema, bool selectAllProperties, int maxDepth)
        {
           SelectAllRelatedInstances(query, schema, selectAllProperties, maxDepth, true);
        }

        /// <summary>
        /// This method will modify the ECQuery.Select.SelectAlRelatedInstances to all depths.
        /// </summary>
        /// <param name="query">ECQuery to modify</param>
        /// <param name="schema">The schema to select related instances from. All related instances are selected from this schema only if it is not already selected.  In order to be considered
        /// to be selected a relationship must be in this schema and have at least one end that is a class in this schema.  If a relationship is in this schema and the other end is a class in
        /// a different schema, all of the instances of the class not in this schema will be selected if at least one of the instances of the class from this schema are selected.  </param>
        /// <param name="selectAllProperties">true to set SelectAllProperties or false otherwise.</param>
        /// <param name="maxDepth">The max depth on which to recurse.  Negative one will select all related instances to all depths. Zero will select no related instances.  
        /// One will select all instances related to current class. Etc...</param>
        /// <param name="removeInverseJSpaceRelatedCriteria">Set to true to have inverse JSpace relationships removed as the related criteria is setup.
        /// If a relationship class is found that has an InverseJSpaceName set and has a recognized direction, the inverse class is automatically removed.
        /// </param>
        public static void SelectAllRelatedInstances(ECQuery query, IECSchema schema, bool selectAllProperties, int maxDepth, bool removeInverseJSpaceRelatedCriteria)
        {
            SelectAllRelatedInstances(query, null, null, 0, false, schema, selectAllProperties, maxDepth, removeInverseJSpaceRelatedCriteria);
        }

        /// <summary>
        /// This method will modify the ECQuery.Select.SelectAlRelatedInstances, optionally restricted to a set of relationship classes,
        /// a set of related classes, a direction and visible relationships only.
        /// </summary>
        /// <param name="query">ECQuery to modify</param>
        /// <param name="relationshipClassesToSelect">If not null or empty, only these relationship classes are followed before the max depth is reached.</param>
        /// <param name="relatedClassesToSelect">If not null or empty, the related classes to select at the max depth.</param>
        /// <param name="requiredDirection">Zero follows both directions, one follows forward relationships only and two follows backward relationships only.</param>
        /// <param name="visibleOnly">Set to true to skip relationships and related classes that are hidden.</param>
        /// <param name="schema">The schema to select related instances from.</param>
        /// <param name="selectAllProperties">true to set SelectAllProperties or false otherwise.</param>
        /// <param name="maxDepth">The max depth on which to recurse.  Negative one will select all related instances to all depths. Zero will select no related instances.  
        /// One will select all instances related to current class. Etc...</param>
        /// <param name="removeInverseJSpaceRelatedCriteria">Set to true to have inverse JSpace relationships removed as the related criteria is setup.</param>
        public static void SelectAllRelatedInstances(ECQuery query, ICollection<IECRelationshipClass> relationshipClassesToSelect, ICollection<IECClass> relatedClassesToSelect, int requiredDirection, bool visibleOnly, IECSchema schema, bool selectAllProperties, int maxDepth, bool removeInverseJSpaceRelatedCriteria)
        {
            if (null == query)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("query")));
            if (null == query.SearchClasses)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("query", "query.SearchClasses can not be null")));

            Stack<IECClass> classStack = new Stack<IECClass>();
            foreach (SearchClass searchClass in query.SearchClasses)
            {
                SelectAllRelatedInstances(null, relationshipClassesToSelect, relatedClassesToSelect, requiredDirection, visibleOnly, null, searchClass.Class, searchClass.IsPolymorphic, query.SelectClause, schema, selectAllProperties, maxDepth, classStack, "");
            }

            if (removeInverseJSpaceRelatedCriteria)
                RemoveInverseJSpaceRelatedCriteria(query);
        }


        /// <summary>
        /// Like the general walk, but follows only Holding or Embedding relationships, and only in
        /// their strength direction. Unlike that walk, relationships are not pushed onto
        /// classStack. ecClass is pushed while its relationships are walked, so a path that leads
        /// back to it ends at the Contains check.
        /// </summary>
        private static void SelectLogicalChildInstances(RepositoryConnection connection, Dictionary<IECSchema, Dictionary<IECClass, bool>> connectionSelectableClasses,  IECClass ecClass, bool isPolymorphic,
                                             SelectCriteria selectCriteria, IECSchema schema, bool selectAllProperties, int maxDepth, Stack<IECClass> classStack, string padding)
        {
            if (0 == maxDepth)
                return;

            // Adjust the value of MaxDepth in the next recursion iteration
            if (maxDepth > 0)
                maxDepth--;
            if (classStack.Count == 0)
                s_log.trace("Selecting all related instances for " + ecClass.Name + " to depth " + maxDepth);

            // -- Done when have recursive loop
            if (classStack.Contains(ecClass))
                return;

            classStack.Push(ecClass);

            Dictionary<IECClass, bool> schemaSelectableClsses = GetSelectableClassesForSchema(connection, schema, connectionSelectableClasses);

            IECRelationshipClass[] relationshipClasses = schema.GetRelationshipClasses();
            foreach (IECRelationshipClass rel in relationshipClasses)
            {
                if (!classStack.Contains(rel) && IsClassSelectable(rel, schemaSelectableClsses))
                {
                    if (rel.Strength == StrengthType.Holding || rel.Strength == StrengthType.Embedding)
                    {
                        if (rel.StrengthDirection == RelatedInstanceDirection.Forward)
                        {
                            if (ECClassHelper.IsClassSupported(ecClass, isPolymorphic, rel, RelationshipEndpoint.Source))
                            {
                                SelectAllRelatedInstancesViaRelation(connection, null, null, 0, false, connectionSelectableClasses, rel, rel.Target, RelatedInstanceDirection.Forward, ecClass, selectCriteria, schema, selectAllProperties, maxDepth, classStack, padding, true);
                            }
                        }
                        else
                        {
                            if (ECClassHelper.IsClassSupported(ecClass, isPolymorphic, rel, RelationshipEndpoint.Target))
                            {
                                SelectAllRelatedInstancesViaRelation(connection, null, null, 0, false, connectionSelectableClasses, rel, rel.Source, RelatedInstanceDirection.Backward, ecClass, selectCriteria, schema, selectAllProperties, maxDepth, classStack, padding, true);
                            }
                        }
                    }
                }
            }
            classStack.Pop();
        }
        /// <summary>
        /// This method will modify the ECQuery.Select.SelectAlRelatedInstances to all depths.
        /// </summary>
        /// <param name="query">ECQuery to modify</param>
        /// <param name="connection">Connection to verify classes against to determine what is selectable.  If null, everything is considered selectable.</param>
        /// <param name="selectAllProperties">true to set SelectAllProperties or false otherwise.</param>
        /// <param name="maxDepth">The max depth on which to recurse.  Negative one will select all related instances to all depths. Zero will select no related instances.  
        /// One will select all instances related to current class. Etc...</param>
        public static void SelectAllRelatedInstances(ECQuery query, RepositoryConnection connection, bool selectAllProperties, int maxDepth)
        {
            SelectAllRelatedInstances(query, connection, selectAllProperties, maxDepth, true);
        }

        /// <summary>
        /// This method will modify the ECQuery.Select.SelectAlRelatedInstances to all depths.
        /// </summary>
        /// <param name="query">ECQuery to modify</param>
        /// <param name="connection">Connection to verify classes against to determine what is selectable.  If null, everything is considered selectable.</param>
        /// <param name="selectAllProperties">true to set SelectAllProperties or false otherwise.</param>
        /// <param name="maxDepth">The max depth on which to recurse.  Negative one will select all related instances to all depths. Zero will select no related instances.  
        /// One will select all instances related to current class. Etc...</param>
        /// <param name="removeInverseJSpaceRelatedCriteria">Set to true to have inverse JSpace relationships removed as the related criteria is setup.
        /// If a relationship class is found that has an InverseJSpaceName set and has a recognized direction, the inverse class is automatically removed.
        /// </param>
        public static void SelectAllRelatedInstances(ECQuery query, RepositoryConnection connection, bool selectAllProperties, int maxDepth, bool removeInverseJSpaceRelatedCriteria)
        {
            if (null == query)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("query")));
            if (null == query.SearchClasses)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("query", "query.SearchClasses can not be null")));
            if (null == connection)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("connection")));

            IList<IECSchema> schemas = GetSearchClassSchemas(query);
            foreach (IECSchema schema in schemas)
                SelectAllRelatedInstances(query, connection, schema, selectAllProperties, maxDepth, removeInverseJSpaceRelatedCriteria);
        }

        /// <summary>
        /// Expand related instances for any relationship which references a search class.
        /// Related instances are expanded in a logical order, i.e. children are expanded
        /// before parents.  Note that expanding the child instances has no effect, but
        /// ensures that logical root instances (instances which are not the children in
        /// any logical relationship where the search class is a parent) are expanded.
        /// </summary>
        /// <param name="query">ECQuery to modify</param>
        /// <param name="connection">Connection to verify classes against to determine what is selectable.</param>
        /// <param name="selectAllProperties">true to set SelectAllProperties or false otherwise.</param>
        /// <param name="depth">The recursion depth to use when expanding the instances.</param>
        public static void SelectLogicalChildInstances(ECQuery query, RepositoryConnection connection, bool selectAllProperties, int depth)
        {
            if (null == query)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("query")));
            if (null == query.SearchClasses)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("query", "query.SearchClasses can not be null")));
            if (null == connection)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("connection")));

            IList<IECSchema> schemas = GetSearchClassSchemas(query);

            foreach (IECSchema schema in schemas)
            {
                Stack<IECClass> classStack = new Stack<IECClass>();
                Dictionary<IECSchema, Dictionary<IECClass, bool>> connectionSelectableClasses = new Dictionary<IECSchema, Dictionary<IECClass, bool>>();
                foreach (SearchClass searchClass in query.SearchClasses)
                {
                    SelectLogicalChildInstances(connection, connectionSelectableClasses, searchClass.Class, searchClass.IsPolymorphic,
                        query.SelectClause, schema, selectAllProperties, depth, classStack, "");
                }
            }

            RemoveInverseJSpaceRelatedCriteria(query);
        }

        /// <summary>
        /// This method will modify the ECQuery.Select.SelectAlRelatedInstances to all depths.
        /// </summary>
        /// <param name="query">ECQuery to modify</param>
        /// <param name="connection">Connection to verify classes against to determine what is selectable.  If null, everything is considered selectable.</param>
        /// <param name="schema">The schema to select related instances from. All related instances are selected from this schema only if it is not already selected.  In order to be considered
        /// to be selected a relationship must be in this schema and have at least one end that is a class in this schema.  If a relationship is in this schema and the other end is a class in
        /// a different schema, all of the instances of the class not in this schema will be selected if at least one of the instances of the class from this schema are selected.  </param>
        /// <param name="selectAllProperties">true to set SelectAllProperties or false otherwise.</param>
        /// <param name="maxDepth">The max depth on which to recurse.  Negative one will select all related instances to all depths. Zero will select no related instances.  
        /// One will select all instances related to current class. Etc...</param>
        public static void SelectAllRelatedInstances(ECQuery query, RepositoryConnection connection, IECSchema schema, bool selectAllProperties, int maxDepth)
        {
            SelectAllRelatedInstances(query, connection, schema, selectAllProperties, maxDepth, true);
        }

        /// <summary>
        /// This method will modify the ECQuery.Select.SelectAlRelatedInstances to all depths.
        /// </summary>
        /// <param name="query">ECQuery to modify</param>
        /// <param name="connection">Connection to verify classes against to determine what is selectable.  If null, everything is considered selectable.</param>
        /// <param name="schema">The schema to select related instances from. All related instances are selected from this schema only if it is not already selected.  In order to be considered
        /// to be selected a relationship must be in this schema and have at least one end that is a class in this schema.  If a relationship is in this schema and the other end is a class in
        /// a different schema, all of the instances of the class not in this schema will be selected if at least one of the instances of the class from this schema are selected.  </param>
        /// <param name="selectAllProperties">true to set SelectAllProperties or false otherwise.</param>
        /// <param name="maxDepth">The max depth on which to recurse.  Negative one will select all related instances to all depths. Zero will select no related instances.  
        /// One will select all instances related to current class. Etc...</param>
        /// <param name="removeInverseJSpaceRelatedCriteria">Set to true to have inverse JSpace relationships removed as the related criteria is setup.
        /// If a relationship class is found that has an InverseJSpaceName set and has a recognized direction, the inverse class is automatically removed.
        /// </param>
        public static void SelectAllRelatedInstances(ECQuery query, RepositoryConnection connection, IECSchema schema, bool selectAllProperties, int maxDepth, bool removeInverseJSpaceRelatedCriteria)
        {
            if (null == query)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("query")));
            if (null == query.SearchClasses)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("query", "query.SearchClasses can not be null")));
            if (null == connection)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("connection")));

            Stack<IECClass> classStack = new Stack<IECClass>();
            Dictionary<IECSchema, Dictionary<IECClass, bool>> connectionSelectableClasses = new Dictionary<IECSchema, Dictionary<IECClass, bool>>();
            foreach (SearchClass searchClass in query.SearchClasses)
            {
                SelectAllRelatedInstances(connection, null, null, 0, false, connectionSelectableClasses, searchClass.Class, searchClass.IsPolymorphic, query.SelectClause, schema, selectAllProperties, maxDepth, classStack, "");
            }

            if (removeInverseJSpaceRelatedCriteria)
                RemoveInverseJSpaceRelatedCriteria(query);
        }

        /// <summary>
        /// Returns null when there is no connection, which IsClassSelectable treats as "everything
        /// is selectable". Otherwise it asks the persistence service once per schema for the
        /// classes that support Selectable or SelectablePolymorphically, and caches the result in
        /// connectionSelectableClasses.
        /// </summary>
        private static Dictionary<IECClass, bool> GetSelectableClassesForSchema(RepositoryConnection connection, IECSchema schema, Dictionary<IECSchema, Dictionary<IECClass, bool>> connectionSelectableClasses)
        {
            if (null == connection)
                return null;

            Dictionary<IECClass, bool> schemaSelectableClasses;
            if (!connectionSelectableClasses.TryGetValue(schema, out schemaSelectableClasses))
            {
                schemaSelectableClasses = new Dictionary<IECClass, bool>();
                // The entry is stored before it is filled, so later calls for the same schema
                // reuse this dictionary and do not query the service again.
                connectionSelectableClasses[schema] = schemaSelectableClasses;

                List<IECSchema> schemaList = new List<IECSchema>();
                schemaList.Add(schema);

                IEnumerable<IECClass> selectableClasses = PersistenceServiceFactory.GetService().GetClassesSupportingPolicyAssertions(connection, schemaList, null,
                    PersistenceServicePolicy.PolicyAssertionNames.Selectable);
                foreach (IECClass cls in selectableClasses)
                    schemaSelectableClasses[cls] = true;

                selectableClasses = PersistenceServiceFactory.GetService().GetClassesSupportingPolicyAssertions(connection, schemaList, null,
                    PersistenceServicePolicy.PolicyAssertionNames.SelectablePolymorphically);
                foreach (IECClass cls in selectableClasses)
                    schemaSelectableClasses[cls] = true;    
            }
            return schemaSelectableClasses;
        }

        private static bool IsClassSelectable(IECClass ecClass, Dictionary<IECClass, bool> schemaSelectableClsses)
        {
            if (null == schemaSelectableClsses || schemaSelectableClsses.ContainsKey(ecClass))
                return true;

            return false;
        }

        /// <summary>
        /// Walks every relationship class in the schema and adds a related select criterion for
        /// each end that ecClass can play, then calls itself on the related class. maxDepth is
        /// reduced before the relationships are visited. A negative maxDepth never reaches zero, so
        /// the walk goes to all depths. A maxDepth of 0 at entry adds nothing. classStack holds the
        /// classes and relationships on the current path, which stops cycles.
        /// </summary>
        private static void SelectAllRelatedInstances(RepositoryConnection connection, ICollection<IECRelationshipClass> relationshipClassesToSelect, ICollection<IECClass> relatedClassesToSelect, int requiredDirection, bool visibleOnly, Dictionary<IECSchema, Dictionary<IECClass, bool>> connectionSelectableClasses, IECClass ecClass, bool isPolymorphic,
                                             SelectCriteria selectCriteria, IECSchema schema, bool selectAllProperties, int maxDepth, Stack<IECClass> classStack, string padding)
        {
            if (0 == maxDepth)
                return;

            // Adjust the value of MaxDepth in the next recursion iteration
            if (maxDepth > 0)
                maxDepth--;
            // The log message is written only for the root call, when the path stack is still
            // empty.
            if (classStack.Count == 0)
                s_log.trace("Selecting all related instances for " + ecClass.Name + " to depth " + maxDepth);

            // -- Done when have recursive loop
            if (classStack.Contains(ecClass))
                return;

            // Pushed before the relationships are walked, so a path that leads back to this class
            // ends at the Contains check above.
            classStack.Push(ecClass);

            Dictionary<IECClass, bool> schemaSelectableClsses = GetSelectableClassesForSchema(connection, schema, connectionSelectableClasses);

            IECRelationshipClass[] relationshipClasses = schema.GetRelationshipClasses();
            foreach (IECRelationshipClass rel in relationshipClasses)
            {
                // When a set of relationships to follow is given, relationships outside it are
                // skipped only at the last level. Every relationship is still walked at the levels
                // before that.
                if (null != relationshipClassesToSelect && 0 < relationshipClassesToSelect.Count) // rel to select supplied
                {
                    if (!relationshipClassesToSelect.Contains(rel) && 0 == maxDepth)
                        continue;
                }
                else // if rel to select not supplied
                {
                    if (visibleOnly && 0 == maxDepth)    // we can skip over child nodes that are not visible, but need all non visible child nodes at maxDepth to determine if we can contract the query.
                    {
                        DisplayOptions displayOptions = EncapsulatedECCustomAttribute<IExtensibleMetadata, DisplayOptions>.Get(rel);
                        if (null != displayOptions && displayOptions.Hidden)
                            continue;
                    }
                }

                if (!classStack.Contains(rel) && IsClassSelectable(rel, schemaSelectableClsses))
                {
                    classStack.Push(rel);
                    // requiredDirection: 2 blocks forward traversal (source end) and 1 blocks
                    // backward traversal (target end). Any other value allows both.
                    bool upDir = (2 != requiredDirection);
                    bool downDir = (1 != requiredDirection);
                    if (upDir && ECClassHelper.IsClassSupported(ecClass, isPolymorphic, rel, RelationshipEndpoint.Source))
                        SelectAllRelatedInstancesViaRelation(connection, relationshipClassesToSelect, relatedClassesToSelect, requiredDirection, visibleOnly, connectionSelectableClasses, rel, rel.Target, RelatedInstanceDirection.Forward, ecClass, selectCriteria, schema, selectAllProperties, maxDepth, classStack, padding, false);
                    if (downDir && ECClassHelper.IsClassSupported(ecClass, isPolymorphic, rel, RelationshipEndpoint.Target))
                        SelectAllRelatedInstancesViaRelation(connection, relationshipClassesToSelect, relatedClassesToSelect, requiredDirection, visibleOnly, connectionSelectableClasses, rel, rel.Source, RelatedInstanceDirection.Backward, ecClass, selectCriteria, schema, selectAllProperties, maxDepth, classStack, padding, false);
                    classStack.Pop();
                }
            }
            // Pops ecClass. Every relationship push inside the loop was already matched by its own
            // pop.
            classStack.Pop();

            // contract RSC to avoid empty RSC on max depth
            int index;
            // When filtering was requested and there are levels still to go, related selections
            // that ended up with no nested selection are removed. These come from branches that
            // found nothing matching deeper down. The loop runs backwards so removing an entry
            // does not shift the ones not yet checked.
            if ((null != relationshipClassesToSelect && 0 < relationshipClassesToSelect.Count) || (null != relatedClassesToSelect && 0 < relatedClassesToSelect.Count) || visibleOnly)
            {
                if (maxDepth > 0)
                {
                    for (index = selectCriteria.SelectedRelatedInstances.Count - 1; index >= 0; index--)
                    {
                        if (0 >= selectCriteria.SelectedRelatedInstances[index].SelectedRelatedInstances.Count)
                            selectCriteria.SelectedRelatedInstances.Remove(selectCriteria.SelectedRelatedInstances[index]);
                    }
                }
            }
        }

        /// <summary>
        /// Handles each selectable class in the relationship constraint. At the last level, when
        /// related classes are requested, each requested class that matches the constraint class is
        /// used instead. A match means the constraint class is AnyClass, or the requested class
        /// derives from it when the constraint is polymorphic, or is the same class otherwise.
        /// </summary>
        private static void SelectAllRelatedInstancesViaRelation(RepositoryConnection connection, ICollection<IECRelationshipClass> relationshipClassesToSelect, ICollection<IECClass> relatedClassesToSelect, int requiredDirection, bool visibleOnly, Dictionary<IECSchema, Dictionary<IECClass, bool>> connectionSelectableClasses, IECRelationshipClass relationshipClass, IECRelationshipConstraint constraint, RelatedInstanceDirection relationDirection, IECClass ecClass,
                                             SelectCriteria selectCriteria, IECSchema schema, bool selectAllProperties, int maxDepth, Stack<IECClass> classStack, string padding, bool selectOnlyLogicalChildren)
        {
            foreach (IECRelationshipConstraintClass constraintClass in constraint.GetClasses())
            {
                // Selectability is checked against the schema of the constraint class, which may
                // not be the schema being walked. The cache holds the results per schema.
                Dictionary<IECClass, bool> schemaSelectableClsses = GetSelectableClassesForSchema(connection, constraintClass.Class.Schema, connectionSelectableClasses);
                if (IsClassSelectable(constraintClass.Class, schemaSelectableClsses))
                {
                    IECClass cls = constraintClass.Class;

                    // if caller provided related classes, we want to propagate all more generic classes (subclasses constraints) to the maxdepth
                    // e.g. if query wants related class IDevice, and we have sub class ILight, we shouldn't only return down ILight, but should
                    // also return IDevice down all depths since IDevice to IDevice relationships are valid.
                    if (null != relatedClassesToSelect && 0 < relatedClassesToSelect.Count && 0 == maxDepth)
                    {
                        foreach (IECClass each in relatedClassesToSelect)
                        {
                            if (StandardClassesHelper.AnyClass == cls || (constraint.IsPolymorphic ? each.Is(cls) : each == cls))
                            {
                                SelectAllRelatedInstancesViaRelation(connection, relationshipClassesToSelect, relatedClassesToSelect, requiredDirection, visibleOnly, connectionSelectableClasses, relationshipClass, each, constraint, relationDirection, ecClass, selectCriteria, schema, selectAllProperties, maxDepth, classStack, padding, selectOnlyLogicalChildren);
                            }
                        }
                    }
                    else
                    {

                        if (visibleOnly && 0 == maxDepth)    // we can skip over child nodes that are not visible, but need all non visible child nodes at maxDepth to determine if we can contract the query.
                        {
                            DisplayOptions displayOptions = EncapsulatedECCustomAttribute<IExtensibleMetadata, DisplayOptions>.Get(cls);
                            if (null != displayOptions && displayOptions.HideRelated)
                                continue;
                        }

                        SelectAllRelatedInstancesViaRelation(connection, relationshipClassesToSelect, relatedClassesToSelect, requiredDirection, visibleOnly, connectionSelectableClasses, relationshipClass, cls, constraint, relationDirection, ecClass, selectCriteria, schema, selectAllProperties, maxDepth, classStack, padding, selectOnlyLogicalChildren);
                    }
                }
            }
        }

        /// <summary>
        /// Finds or adds the related select criterion for one relationship step, sets
        /// SelectAllProperties on it and marks it polymorphic when the constraint is. It then
        /// continues the walk from the related class, with the same depth and path stack.
        /// </summary>
        private static void SelectAllRelatedInstancesViaRelation(RepositoryConnection connection, ICollection<IECRelationshipClass> relationshipClassesToSelect, ICollection<IECClass> relatedClassesToSelect, int requiredDirection, bool visibleOnly, Dictionary<IECSchema, Dictionary<IECClass, bool>> connectionSelectableClasses, IECRelationshipClass relationshipClass, IECClass relatedClass, IECRelationshipConstraint constraint, RelatedInstanceDirection relationDirection, IECClass ecClass,
                                             SelectCriteria selectCriteria, IECSchema schema, bool selectAllProperties, int maxDepth, Stack<IECClass> classStack, string padding, bool selectOnlyLogicalChildren)
        {
            RelatedClassSpecifier specifier = new RelatedClassSpecifier(relationshipClass, relationDirection, relatedClass);
            s_log.trace(padding + specifier);

            SelectCriteria currentCriteria = selectCriteria;
            IECClass classContextCurrent = ecClass;

            bool isRelatedPolymorphic = false;
            // classContextCurrent is replaced with the related class of the criterion that was
            // found or created, so the recursion continues from that end of the relationship.
            ConstructRelatedSelectCriteria(specifier, out classContextCurrent, ref currentCriteria);
            currentCriteria.SelectAllProperties = selectAllProperties;

            RelatedInstanceSelectCriteria relatedSelectCriteria = currentCriteria as RelatedInstanceSelectCriteria;
            // The cast gives null only if no related criterion was built, which happens when
            // nothing was added to the path.
            if (constraint.IsPolymorphic && null != relatedSelectCriteria)
            {
                isRelatedPolymorphic = true;
                relatedSelectCriteria.RelatedClassSpecifier.IsRelatedPolyMorphic = isRelatedPolymorphic;
            }

            if (selectOnlyLogicalChildren)
            {
                // Can't easily combine these, because query.SelectAllRelatedInstances wants to support
                // selecting all instances in a schema (regardless of logical relationships), but
                // the selection code only deals with relationships between an instance and its 
                // children/parents
                SelectLogicalChildInstances(connection, connectionSelectableClasses, classContextCurrent, isRelatedPolymorphic, currentCriteria, schema, selectAllProperties, maxDepth, classStack, padding + "    ");
            }
            else
            {
                SelectAllRelatedInstances(connection, relationshipClassesToSelect, relatedClassesToSelect, requiredDirection, visibleOnly, connectionSelectableClasses, classContextCurrent, isRelatedPolymorphic, currentCriteria, schema, selectAllProperties, maxDepth, classStack, padding + "    ");
            }
        }

        #endregion

        #region Add WhereClause expression functions
        /// <summary>
        /// Every key must name the same class and schema as every search class. So with two
        /// different search classes, no non-empty key set passes.
        /// </summary>
        static bool ValidECKeyExpression(IList<IECClass> searchClasses, ECKeyExpression eckeyExpression)
        {
            foreach (ECKey key in eckeyExpression.ECKeySet)
            {
                foreach (IECClass ecClass in searchClasses)
                {
                    if (ecClass.Name != key.ClassName || ecClass.Schema.Name != key.SchemaName)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the LogicalOperator at index and moves index past it. Throws when index is out
        /// of range or that item is not a LogicalOperator.
        /// </summary>
        private static LogicalOperator ReadLogicalOperator(object[] propertyExpressions, ref int index)
        {
            if (null == propertyExpressions)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("propertyExpressions")));
            if (index >= propertyExpressions.Length)
                throw (ThrowingPolicy.Apply(new System.ArgumentOutOfRangeException("index")));
            if (!(propertyExpressions[index] is LogicalOperator))
                throw (ThrowingPolicy.Apply(new ProgrammerException("The object at index " + index + " is not a LogicalOperator")));

            return (LogicalOperator)propertyExpressions[index++];
        }
        /// <summary>
        /// Reads the triple at index: a property (an IECProperty, or a name looked up on the first
        /// search class), a RelationalOperator, and a comparison value. It then moves index forward
        /// by 3. A property given by name must exist on every search class.
        /// </summary>
        private static PropertyExpression ReadPropertyExpression
            (IList<IECClass> searchClasses, object[] propertyExpressions, ref int index)
        {
            if (null == searchClasses)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("searchClasses")));
            if (null == propertyExpressions)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("propertyExpressions")));
            // At least three items must remain from index. For example, with Length 5 the largest
            // valid index is 2.
            if (index > propertyExpressions.Length - 3)
                throw (ThrowingPolicy.Apply(new ProgrammerException("Index " + index + " can not point to the start of a property expression.")));
            if (!(propertyExpressions[index + 1] is RelationalOperator))
                throw (ThrowingPolicy.Apply(new ProgrammerException("Index " + index + " does not point to the start of a valid property expression.")));

            IECProperty property = propertyExpressions[index] as IECProperty;

            if (null == property)
            {
                property = searchClasses[0][propertyExpressions[index].ToString()];
                if (null == property)
                {
                    throw (ThrowingPolicy.Apply(new ECObjects.ECObjectsException.PropertyNotFound(propertyExpressions[index].ToString())));
                }

                if (!ECClassHelper.Contains(searchClasses, property))
                    throw (ThrowingPolicy.Apply(new ProgrammerException("Property not common to all classes.")));
            }

            RelationalOperator relationalOperator = (RelationalOperator)propertyExpressions[index + 1];
            PropertyExpression returnExpression;
            object comparisonValue = propertyExpressions[index + 2];

            if (comparisonValue is IECProperty)
            {
                returnExpression = new PropertyExpression(relationalOperator, property, (IECProperty)comparisonValue);
            }
            else if (comparisonValue is IECPropertyValue)
            {
                returnExpression = new PropertyExpression(relationalOperator, property, (IECPropertyValue)comparisonValue);
            }
            else if (comparisonValue is double
                || comparisonValue is float
                || comparisonValue is long
                || comparisonValue is int
                || comparisonValue is short
                )
            {
                returnExpression = new PropertyExpression(relationalOperator, property, comparisonValue);
            }
            else
            { 
                returnExpression = new PropertyExpression(relationalOperator, property, comparisonValue.ToString());
            }

            index = index + 3;

            return returnExpression;
        }

        /// <summary>
        /// Filters the query to instances related through relatedVia to one of the given instance
        /// ids of objectOfClass. The relationship must be common to all search classes.
        /// </summary>
        public static void WhereRelatedToSpecificInstances
            (ECQuery query, IECRelationshipClass relatedVia, 
             bool isRelationshipPolymorphic, RelatedInstanceDirection instanceRelationshipDirection, IECClass objectOfClass, bool isRelatedPolyMorphic,
            params string[] relatedInstanceIds)
        {
            if (null == query)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("query")));
            if (null == relatedVia)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("relatedVia")));
            if (null == objectOfClass)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("objectOfClass")));
            if (null == relatedInstanceIds)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("relatedInstanceIds")));

            RelatedClassSpecifier specifier = new RelatedClassSpecifier(relatedVia, instanceRelationshipDirection, objectOfClass);
            if (!ECClassHelper.IsRelationshipClassCommon(query.Classes, specifier))
                throw (ThrowingPolicy.Apply(new ProgrammerException("RelationshipClasses must be common to all SearchClasses")));

            QueryRelatedClassSpecifier querySpecifier = new QueryRelatedClassSpecifier(relatedVia, isRelationshipPolymorphic, instanceRelationshipDirection, objectOfClass, isRelatedPolyMorphic);
            WhereCriteria criteria = new WhereCriteria();
            criteria.Add(new ECInstanceIdExpression(relatedInstanceIds));

            RelatedCriterion relatedCriteria = new RelatedCriterion(querySpecifier, criteria);
            query.WhereClause.Add(relatedCriteria);
        }

        public static void WhereRelatedToSpecificInstances
            (ECQuery query, IECRelationshipClass relatedVia, RelatedInstanceDirection instanceRelationshipDirection, 
            IECClass objectOfClass,
            params string[] relatedInstanceIds)
        {
            WhereRelatedToSpecificInstances(query, relatedVia, false, instanceRelationshipDirection, objectOfClass, false, relatedInstanceIds);
        }

        public static void WherePropertyExpressions(ECQuery query, params object[] propertyExpressions)
        {
            if (null == query)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("query")));

            IList<IECClass> searchClasses = new List<IECClass>(query.Classes);

            WherePropertyExpressions(searchClasses, query.WhereClause, propertyExpressions);
        }

        /// <summary>
        /// Constructs a where criteria for a query.
        /// </summary>
        /// <param name="query">ECQuery that where clause criteria are to be applied to.</param>
        /// <param name="schemaContext">The schema is used to resolve property accessor schema information.  If schemas are
        /// not fully qualified when the database being queried is an older version.  If schemaContext is passed, an attempt
        /// is made to resolve the schema information from the cache of schema supplied by the caller.</param>
        /// <param name="defaultSchema">The default schema for the class and properties used in the related class accessor and
        /// property expressions.  If this is supplied and an expression is not fully qualified; the defaultSchema is used to attempt
        /// to resolve the property expression classes.</param>
        /// <param name="relatedClassAccessor">The related class accessor is a string that describes the relationship between the search
        /// class (i.e. the search class of the query) and the related class used to construct the property expressions.</param>
        /// <param name="propertyExpressions">A set of property expressions that describe filters for properties in the related class.</param>
        /// <returns></returns>
        public static RelatedCriterion WhereRelatedAccessorPropertyExpressions(ECQuery query, object schemaContext,
            IECSchema defaultSchema, string relatedClassAccessor,
            params object[] propertyExpressions)
        {
            // Builds a chain of nested RelatedCriterion objects, one for each path step, each
            // placed inside the previous one's WhereCriteria. The property expressions are applied
            // to the innermost one, and that innermost criterion is returned. Only the first step
            // is checked as common to the search classes. That check runs after the chain has
            // already been added to the query.
            List<RelatedClassSpecifier> specifierPath;
            ECRelationshipUtility.ParseRelatedClassAccessor(relatedClassAccessor, defaultSchema, schemaContext, out specifierPath);
            if (0 == specifierPath.Count)
                throw (ThrowingPolicy.Apply(new System.ArgumentException("Relationship specifiers could not be parsed", "relatedClassAccessor")));

            RelatedCriterion currentCriterion = null;
            WhereCriteria workingWhereClause = query.WhereClause;

            foreach (RelatedClassSpecifier specifier in specifierPath)
            {
                currentCriterion = new RelatedCriterion(new QueryRelatedClassSpecifier(specifier.RelationshipClass, specifier.RelatedDirection, specifier.RelatedClass), new WhereCriteria());
                workingWhereClause.Add(currentCriterion);
                workingWhereClause = currentCriterion.RelatedWhereCriteria;
            }

            if (!ECClassHelper.IsRelationshipClassCommon(query.Classes, specifierPath[0]))
                throw (ThrowingPolicy.Apply(new ProgrammerException("RelationshipClasses must be common to all SearchClasses")));

            IList<IECClass> classes = new List<IECClass>();
            // The property expressions are resolved against the related class of the last path
            // step, not against the search classes.
            classes.Add(specifierPath[specifierPath.Count - 1].RelatedClass);

            WherePropertyExpressions(classes, currentCriterion.RelatedWhereCriteria, propertyExpressions);

            return currentCriterion;
        }

        /// <summary>
        /// Constructs a where criteria for a query.
        /// </summary>
        /// <param name="query">ECQuery that where clause criteria are to be applied to.</param>
        /// <param name="defaultSchema">The default schema for the class and properties used in the related class accessor and
        /// property expressions.  If this is supplied and an expression is not fully qualified; the defaultSchema is used to attempt
        /// to resolve the property expression classes.</param>
        /// <param name="relatedClassAccessor">The related class accessor is a string that describes the relationship between the search
        /// class (i.e. the search class of the query) and the related class used to construct the property expressions.</param>
        /// <param name="propertyExpressions">A set of property expressions that describe filters for properties in the related class.</param>
        /// <returns></returns>
        public static RelatedCriterion WhereRelatedAccessorPropertyExpressions(ECQuery query, IECSchema defaultSchema,
            string relatedClassAccessor,
            params object[] propertyExpressions)
        {
            return WhereRelatedAccessorPropertyExpressions(query, null, defaultSchema, relatedClassAccessor, propertyExpressions);
        }

        /// <summary>
        /// Builds the criterion and fills it fully before adding it to criteria, so a failed check
        /// or bad expression leaves criteria unchanged.
        /// </summary>
        static RelatedCriterion WhereRelatedPropertyExpressions(WhereCriteria criteria, IECSchema defaultSchema, object schemaContext,
            string relationshipClass, RelatedInstanceDirection relationshipDirection, string relatedClass, 
            IEnumerable<IECClass> searchClasses, 
            params object[] propertyExpressions)
        {
            QueryRelatedClassSpecifier specifier = new QueryRelatedClassSpecifier(defaultSchema, schemaContext, relationshipClass, relationshipDirection, relatedClass);
            RelatedCriterion currentCriterion = new RelatedCriterion(specifier, new WhereCriteria());

            if (!ECClassHelper.IsRelationshipClassCommon(searchClasses, specifier))
                throw (ThrowingPolicy.Apply(new ProgrammerException("RelationshipClasses must be common to all SearchClasses")));

            IList<IECClass> classes = new List<IECClass>();
            classes.Add(specifier.RelatedClass);

            WherePropertyExpressions(classes, currentCriterion.RelatedWhereCriteria, propertyExpressions);

            criteria.Add(currentCriterion);
            return currentCriterion;
        }

        /// <summary>
        /// Constructs a where criteria for a query.
        /// </summary>
        /// <param name="query">ECQuery that where clause criteria are to be applied to.</param>
        /// <param name="defaultSchema">The default schema for the class and properties used in the related class accessor and
        /// property expressions.  If this is supplied and an expression is not fully qualified; the defaultSchema is used to attempt
        /// to resolve the property expression classes.</param>
        /// <param name="relationshipClass">The related class accessor is a string that describes the relationship between the search
        /// class (i.e. the search class of the query) and the related class used to construct the property expressions.</param>
        /// <param name="relationshipDirection"></param>
        /// <param name="relatedClass"></param>
        /// <param name="propertyExpressions">A set of property expressions that describe filters for properties in the related class.</param>
        /// <returns></returns>
        public static RelatedCriterion WhereRelatedPropertyExpressions(ECQuery query, IECSchema defaultSchema,
            string relationshipClass, RelatedInstanceDirection relationshipDirection, string relatedClass,
            params object[] propertyExpressions)
        {
           return WhereRelatedPropertyExpressions(query, defaultSchema, null, relationshipClass, relationshipDirection, relatedClass, propertyExpressions);
        }

        /// <summary>
        /// Constructs a where criteria for a query.
        /// </summary>
        /// <param name="query">ECQuery that where clause criteria are to be applied to.</param>
        /// <param name="defaultSchema">The default schema for the class and properties used in the related class accessor and
        /// property expressions.  If this is supplied and an expression is not fully qualified; the defaultSchema is used to attempt
        /// to resolve the property expression classes.</param>
        /// <param name="schemaContext">The schema is used to resolve property accessor schema information.  If schemas are
        /// not fully qualified when the database being queried is an older version.  If schemaContext is passed, an attempt
        /// is made to resolve the schema information from the cache of schema supplied by the caller.</param>
        /// <param name="relationshipClass">The related class accessor is a string that describes the relationship between the search
        /// class (i.e. the search class of the query) and the related class used to construct the property expressions.</param>
        /// <param name="relationshipDirection"></param>
        /// <param name="relatedClass"></param>
        /// <param name="propertyExpressions">A set of property expressions that describe filters for properties in the related class.</param>
        /// <returns></returns>
        public static RelatedCriterion WhereRelatedPropertyExpressions(ECQuery query, IECSchema defaultSchema, object schemaContext,
            string relationshipClass, RelatedInstanceDirection relationshipDirection, string relatedClass,
            params object[] propertyExpressions)
        {
            WhereCriteria workingWhereClause = query.WhereClause;
            RelatedCriterion relatedCriterion = WhereRelatedPropertyExpressions(workingWhereClause, defaultSchema, schemaContext, relationshipClass, relationshipDirection, relatedClass, query.Classes, propertyExpressions);
            return relatedCriterion;
        }
        #endregion 

        #region Expande SelectAll
        /// <summary>
        /// Keeps any select-all flags on polymorphic classes, because skipPolymorphicClasses is
        /// passed as false.
        /// </summary>
        public static void ExpandSelectAllCriteria(ECQuery query, bool expandNestedSelectAll)
        {
            ExpandSelectAllCriteria(query, expandNestedSelectAll, false);
        }
        /// <summary>
        /// The effect of this method is to expand a "select *" criteria to all properties supported in
        /// the query.  The typical use of this method is to support getting all structure values for
        /// a query where structs need to be summarized as a string.
        /// </summary>
        /// <param name="query"></param>
        /// <param name="expandNestedSelectAll"></param>
        /// <param name="skipPolymorphicClasses">Set if you want to bypass explicitly specifying properties on polymorphic classes</param>
        public static void ExpandSelectAllCriteria(ECQuery query, bool expandNestedSelectAll, bool skipPolymorphicClasses)
        {
            if (null == query)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("query")));

            // The flag is cleared on the top level, but kept when a polymorphic search class is
            // skipped, so the properties of derived classes are not lost.
            bool selectAll = query.SelectClause.SelectAllProperties;
            query.SelectClause.SelectAllProperties = false;

            SelectCriteria criteria = query.SelectClause;
            if (selectAll)
            {
                List<string> names = new List<string>();

                foreach (SearchClass searchClass in query.SearchClasses)
                {
                    if (!searchClass.IsPolymorphic || !skipPolymorphicClasses)
                    {
                        foreach (IECProperty property in searchClass.Class)
                        {
                            // Names are compared case-insensitively, so a property name shared by
                            // several search classes is listed once, using the first class's
                            // property.
                            if (!names.Contains(property.Name.ToUpperInvariant()))
                            {
                                names.Add(property.Name.ToUpperInvariant());
                                criteria.SelectedProperties.Add(property);
                            }
                        }
                    }
                    else
                        query.SelectClause.SelectAllProperties = true;
                }
            }

            if (expandNestedSelectAll)
            {
                foreach (RelatedInstanceSelectCriteria relatedCriteria in criteria.SelectedRelatedInstances)
                    ExpandSelectAllCriteria(relatedCriteria, expandNestedSelectAll, skipPolymorphicClasses);
            }
        }

        /// <summary>
        /// The effect of this method is to expand a "select *" criteria to all properties supported in
        /// the query.  The typical use of this method is to support getting all structure values for
        /// a query where structs need to be summarized as a string.
        /// </summary>
        /// <param name="relatedCriteria"></param>
        /// <param name="expandNestedSelectAll"></param>
		public static void ExpandSelectAllCriteria(RelatedInstanceSelectCriteria relatedCriteria, bool expandNestedSelectAll)
		{
            if (null == relatedCriteria)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("relatedCriteria")));

            ExpandSelectAllCriteria(relatedCriteria.RelatedClassSpecifier.RelatedClass, relatedCriteria.RelatedClassSpecifier.IsRelatedPolyMorphic, relatedCriteria, expandNestedSelectAll, false);
		}

        /// <summary>
        /// The effect of this method is to expand a "select *" criteria to all properties supported in
        /// the query.  The typical use of this method is to support getting all structure values for
        /// a query where structs need to be summarized as a string.
        /// </summary>
        /// <param name="relatedCriteria"></param>
        /// <param name="expandNestedSelectAll"></param>
        /// <param name="skipPolymorphicClasses">Set if you want to bypass explicitly specifying properties on polymorphic classes</param>
        public static void ExpandSelectAllCriteria(RelatedInstanceSelectCriteria relatedCriteria, bool expandNestedSelectAll, bool skipPolymorphicClasses)
        {
            if (null == relatedCriteria)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("relatedCriteria")));

            ExpandSelectAllCriteria(relatedCriteria.RelatedClassSpecifier.RelatedClass, relatedCriteria.RelatedClassSpecifier.IsRelatedPolyMorphic, relatedCriteria, expandNestedSelectAll, skipPolymorphicClasses);
        }

        static void ExpandSelectAllCriteria(IECClass ecClass, bool isClassPolymorphic, SelectCriteria criteria, bool expandNestedSelectAll, bool skipPolymorphicClasses)
        {
            if (null == ecClass)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("ecClass")));
            if (null == criteria)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("criteria")));

            // A polymorphic class keeps its select-all flag when skipping is requested, so the
            // properties of derived classes are not lost.
            if (criteria.SelectAllProperties)
            {
                if (!isClassPolymorphic || !skipPolymorphicClasses)
                {
                    criteria.SelectAllProperties = false;

                    foreach (IECProperty property in ecClass)
                        criteria.SelectedProperties.Add(property);
                }
            }


            if (expandNestedSelectAll)
            {
                foreach (RelatedInstanceSelectCriteria relatedCriteria in criteria.SelectedRelatedInstances)
                    ExpandSelectAllCriteria(relatedCriteria, expandNestedSelectAll, skipPolymorphicClasses);
            }
        }

        #endregion

        #region GetSearchClasses
        /// <summary>
        /// Gets a list of IECSchemas referenced by the search classes.
        /// </summary>
        /// <param name="query">ECQuery to parse search classes from</param>
        /// <returns>A list of IECSchemas</returns>
        static IList<IECSchema> GetSearchClassSchemas(ECQuery query)
        {
            IList<IECSchema> searchSchemas = new List<IECSchema>();
            foreach (SearchClass sc in query.SearchClasses)
            {
                AddBaseClassSchemaToList(sc.Class, searchSchemas);
            }

            return searchSchemas;
        }

        /// <summary>
        /// Adds the class's schema, then calls itself on each base class, so the schemas that base
        /// classes come from are included too. Each schema is listed once, in the order it is first
        /// met.
        /// </summary>
        private static void AddBaseClassSchemaToList(IECClass ecClass, IList<IECSchema> schemaList)
        {
            if (null == schemaList || null == ecClass)
                return;

            if (!schemaList.Contains (ecClass.Schema))
                schemaList.Add (ecClass.Schema);

            if (null != ecClass.BaseClasses)
            {
                foreach (IECClass baseClass in  ecClass.BaseClasses)
                    AddBaseClassSchemaToList(baseClass, schemaList);                
            }
        }
        #endregion

        #region RemoveInverseJSpaceRelatedCriteria

        /// <summary>
        /// Goes through the top-level related selections. For each relationship that declares an
        /// inverse name, it marks for removal up to two other selections whose relationship name
        /// ends with "_HAS_" plus that inverse name. Marked selections are skipped later as sources
        /// and as candidates, so two relationships that are inverses of each other cannot remove
        /// each other. Only the first level of SelectedRelatedInstances is looked at.
        /// </summary>
        static void RemoveInverseJSpaceRelatedCriteria(ECQuery query)
        {
            List<RelatedInstanceSelectCriteria> criteriaList = query.SelectClause.SelectedRelatedInstances;
            // Removals are collected first and applied after the loops, because criteriaList is
            // still being enumerated at this point.
            Dictionary<RelatedInstanceSelectCriteria, string> toRemove = new Dictionary<RelatedInstanceSelectCriteria, string>();

            foreach (RelatedInstanceSelectCriteria criteria in criteriaList)
            {
                if (!toRemove.ContainsKey(criteria))
                {
                    // Get the inverse relationship name 
                    string inverseName = GetInverseJSpaceRelationshipName(criteria.RelatedClassSpecifier.RelationshipClass);
                    if (!String.IsNullOrEmpty(inverseName))
                    {
                        int numFound = 0;
                        foreach (RelatedInstanceSelectCriteria inverseCriteria in criteriaList)
                        {
                            if (!toRemove.ContainsKey(inverseCriteria))
                            {
                                if (!object.ReferenceEquals(criteria, inverseCriteria))
                                {
                                    // Note:  check the relationship name.  This method needs a better way to check the TRUE name of the relationship
                                    string testRelationshipName = inverseCriteria.RelatedClassSpecifier.RelationshipClass.Name;
                                    if (testRelationshipName.EndsWith("_HAS_" + inverseName, StringComparison.Ordinal))
                                    {
                                        // Add the inverse criteria to the list to remove
                                        toRemove.Add(inverseCriteria, null);

                                        // Just need to find the 1st(inverse) and 2nd (return) criteria
                                        numFound++;
                                        if (numFound >= 2)
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // remove the criteria from the list
            foreach (RelatedInstanceSelectCriteria criteria in toRemove.Keys)
                criteriaList.Remove(criteria);
        }

        /// <summary>
        /// Reads the InverseName value from the "Relationship" struct of the JS_ClassProperties
        /// custom attribute. Returns null at the first level that is missing.
        /// </summary>
        private static string GetInverseJSpaceRelationshipName(IECRelationshipClass relClass)
        {
            if (null == relClass)
                return null;

            IECInstance customAttribute = relClass.GetCustomAttributes("JS_ClassProperties");
            if (null == customAttribute)
                return null;

            IECStructValue relStructValue = customAttribute["Relationship"] as IECStructValue;
            if (null == relStructValue)
                return null;

            IECPropertyValue inverseNameValue = relStructValue["InverseName"];
            if (null == inverseNameValue)
                return null;

            return inverseNameValue.StringValue;
        }

        #endregion

        #region Results Reordering Methods

        /// <summary>
        /// Sort Query Results using the default persistence service
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="query"></param>
        /// <param name="results"></param>
        /// <param name="providerId"></param>
        public static void SortQueryResults(RepositoryConnection connection, ECQuery query, ref QueryResults results, string providerId)
        {
            SortQueryResults(PersistenceServiceFactory.GetService(), connection, query, ref results, providerId);
        }
        /// <summary>
        /// Sort Query Results given a provider that may not be default 
        /// </summary>
        /// <param name="service"></param>
        /// <param name="connection"></param>
        /// <param name="query"></param>
        /// <param name="results"></param>
        internal  static void SortQueryResults(PersistenceService service, RepositoryConnection connection, ECQuery query, ref QueryResults results, string providerId)
        {
            // Nothing happens when there is no ORDER BY, or when the provider can sort by itself.
            // Only in the remaining cases are the results sorted in memory.
            if (null == query || null == query.OrderBy || 0 == query.OrderBy.Count)
                return;

            PersistenceServicePolicy policy = service.GetProviderPolicy(providerId, null, PersistenceServicePolicy.PolicyAssertionNames.SortableQueries);
            if (policy.SortableQueries.Supported)
                return;

            SortQueryResultsInMemory(connection, query, ref results);
        }

        internal static void SortQueryResultsInMemory(RepositoryConnection connection, ECQuery query, ref QueryResults results)
        {
            // ToList reads every result, so this step loads the whole result set into memory.
            IList<IECInstance> unsortedResults = results.ToList();
            
            // If there is no sorting that needs to be done, or if there is less than one instance, just return.
            if (unsortedResults.Count <= 1)
                return;

            object schemaContext = PersistenceServiceFactory.GetService().GetSchemaContext(connection);

            unsortedResults = SortQueryResultsInMemory(unsortedResults, schemaContext, query);
            QueryResults newResults = new QueryResults(connection, unsortedResults.Count, results.QuerySettings, new ListBasedRandomCursorDataSupplier<IECInstance>(unsortedResults), query);
            // The old results are disposed only after their instances have been copied into the
            // new list-based results.
            results.Dispose();
            results = newResults;
        }

        /// <summary>
        /// sorts the given list of IECInstances according to the query.
        /// </summary>
        /// <param name="unsortedInstances"></param>
        /// <returns></returns>
        internal static IList<IECInstance> SortQueryResultsInMemory (IList<IECInstance> unsortedInstances, object schemaContext, ECQuery query)
        {
            // If there is no sorting that needs to be done, or if there is less than one instance, just return.
            if (null == query || null == query.OrderBy || 0 == query.OrderBy.Count ||
                    null == unsortedInstances || unsortedInstances.Count <= 1)
                return unsortedInstances;

            // The identity key selector makes the comparer compare whole instances against the
            // ORDER BY criteria. OrderBy is a stable sort, so instances that compare equal keep
            // their order.
            var sortedInstances = unsortedInstances.OrderBy (identity, new OrderByCriterionComparer (query.OrderBy, schemaContext, query.IsNaturalSortedQuery, true)).ToList();
            return sortedInstances;
        }
        #endregion

        #region CreateWhereCriteriaForStringFilter, etc...

        /// <summary>
        /// Splits a filter string into top-level pieces: whole parenthesised groups, single
        /// operator characters ('&amp;', '|', '-') and the plain text between them. Range
        /// expressions are first swapped out for a placeholder so their characters are not read as
        /// operators, then put back in the order they were found. For example "a&amp;(b|c)-d" gives
        /// "a", "&amp;", "(b|c)", "-", "d".
        /// </summary>
        static List<string> SplitFilterStringIntoSubFiltersAndOperators (string filterString)
        {
            List<string> subFilterStrings = new List<string>();

            // exctract the ranges first
            List<System.Text.RegularExpressions.Match> rangeMatches = null;
            filterString = FilterExpressions.StringFilter.ExtractRangeExpressions(filterString, out rangeMatches);

            for (int i=0;i<filterString.Length;i++)
            {
                char c = filterString[i];

                if ('(' == c  && ! IsEscaped (i, filterString))
                {
                    // If no matching close brace exists, GetMatchingCloseBrace returns -1 and this
                    // Substring call throws.
                    int matchingCloseBrace = GetMatchingCloseBrace(i, filterString);
                    subFilterStrings.Add(filterString.Substring(i, matchingCloseBrace - i + 1));
                    i = matchingCloseBrace;
                }
                else if (IsStringFilterOperator(c) && ! IsEscaped (i, filterString))
                {
                    subFilterStrings.Add(c.ToString());
                }
                else
                {
                    int start = i;
                    // The scan starts one past the current character, so a leading character that
                    // is neither '(' nor an operator, such as an escaped one, always stays in this
                    // piece.
                    i++;
                    for (; i < filterString.Length; i++)
                    {
                        if ((IsStringFilterOperator(filterString[i]) || '(' == filterString[i]) && ! IsEscaped (i, filterString))
                            break;
                    }

                    subFilterStrings.Add(filterString.Substring(start, i - start));
                    // Steps back one so the outer loop's increment lands on the operator or brace
                    // that ended this piece.
                    i--;
                }
            }

            // unexclude the ranges (if we found any in the first place)
            if (null != rangeMatches && 0 < rangeMatches.Count)
            {
                int matchIndex = 0;
                for (int i = 0; i < subFilterStrings.Count; i++)
                {
                    bool changed = false;
                    string newString = string.Empty;
                    int rangeStart = 0;
                    // Each placeholder takes the next range match in turn. This only works because
                    // placeholders appear in the same left-to-right order as the matches.
                    int rangeIndex = subFilterStrings[i].IndexOf("@@RangeExpPlaceHolder@@", rangeStart, StringComparison.Ordinal);
                    while (-1 < rangeIndex)
                    {
                        changed = true;

                        // get the 1st part of the string
                        int length = rangeIndex - rangeStart;
                        if (0 < length)
                            newString += subFilterStrings[i].Substring(rangeStart, length);

                        // get the range
                        newString += rangeMatches[matchIndex].Value;
                        ++matchIndex;

                        // update range start index and find the next range
                        rangeStart = rangeIndex + "@@RangeExpPlaceHolder@@".Length;
                        rangeIndex = subFilterStrings[i].IndexOf("@@RangeExpPlaceHolder@@", rangeStart, StringComparison.Ordinal);
                    }

                    // get the last part of the string
                    if (rangeStart < subFilterStrings[i].Length)
                        newString += subFilterStrings[i].Substring(rangeStart);

                    if (changed)
                        subFilterStrings[i] = newString;

                    // Stops once every range has been put back, so later pieces are not scanned.
                    if (matchIndex >= rangeMatches.Count)
                        break;
                }
            }

            return subFilterStrings;
        }

        static bool IsStringFilterOperator (string filterOperator)
        {
            if (string.IsNullOrEmpty(filterOperator) || 1 != filterOperator.Length)
                return false;

            return IsStringFilterOperator(filterOperator[0]);
        }

        static bool IsStringFilterOperator (char filterOperator)
        {
            if ('&' == filterOperator || '|' == filterOperator || '-' == filterOperator)
                return true;
            
            return false;
        }

        /// <summary>
        /// Returns the index of the ')' that closes the '(' at openBrace, counting nesting levels.
        /// Characters escaped with a backslash are ignored. Returns -1 when the braces are
        /// unbalanced.
        /// </summary>
        private static int GetMatchingCloseBrace(int openBrace, string stringToSearch)
        {
            int braceNestLevel = 0;
            for (int i = openBrace; i < stringToSearch.Length; i++)
            {
                char c = stringToSearch[i];
                if ('(' == c && ! IsEscaped (i, stringToSearch))
                {
                    braceNestLevel++;
                }
                else if (')' == c && ! IsEscaped (i, stringToSearch))
                {
                    // Level 1 means this ')' closes the brace the scan started on, because that
                    // brace was counted first.
                    if (1 == braceNestLevel)
                    {
                        return i;
                    }
                    else
                    {
                        braceNestLevel--;
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Removes parentheses that do not group operands. These are: a ')' with no open brace
        /// before it, a pair whose ')' is followed by something other than an operator, and any '('
        /// left without a match. A pair stays when an operator comes right before its '('. Example:
        /// "(a)" becomes "a", while "x&amp;(a|b)" is kept as it is.
        /// </summary>
        static string StripExtraParenthesis (string filterString)
        {
            var openBraces = new List<int>();
            for (int i = 0; i < filterString.Length; i++)
            {
                char c = filterString[i];
                if ('(' == c && !IsEscaped(i, filterString))
                {
                    openBraces.Add(i);
                }
                else if (')' == c && !IsEscaped(i, filterString))
                {
                    bool shouldRemove = false;

                    int openBracePosition = -1;
                    if (0 == openBraces.Count)
                    {
                        shouldRemove = true;
                    }
                    else
                    {
                        openBracePosition = openBraces[openBraces.Count - 1];
                    }

                    if (!shouldRemove)
                    {
                        if (filterString.Length > i + 1)
                        {
                            char nextChar = filterString[i + 1];
                            if (!IsStringFilterOperator(nextChar))
                            {
                                shouldRemove = true;
                            }
                        }

                        // An operator just before the '(' keeps the pair even when the text after
                        // the ')' would otherwise remove it.
                        if (openBracePosition - 1 > -1)
                        {
                            char endChar = filterString[openBracePosition - 1];
                            if (IsStringFilterOperator(endChar))
                            {
                                shouldRemove = false;
                            }
                        }
                        else if (i == filterString.Length - 1)
                        {
                            shouldRemove = true;
                        }
                    }

                    if (shouldRemove)
                    {
                        if (i > -1 && i < filterString.Length)
                            filterString = filterString.Remove(i, 1);

                        if (openBracePosition > -1 && openBracePosition < filterString.Length)
                            filterString = filterString.Remove(openBracePosition, 1);

                        // Two characters were removed, so the index steps back by two. The next
                        // increment then reads the character that moved into the slot after the
                        // removed ')'. Brace positions already in openBraces are not shifted.
                        i = i - 2;
                    }

                    // When openBraces is empty, this removes the value -1, which is not in the
                    // list, so nothing happens.
                    openBraces.Remove(openBracePosition);
                }
            }

            // remaining braces should be removed because they do not have a matching closing brace.
            int openBracesCount = openBraces.Count;
            // Removes the leftover braces from the last one back to the first, so removing one
            // does not shift the positions of those before it.
            while (0 < openBracesCount)
            {
                int openBracePosition = openBraces[openBracesCount - 1];
                if (openBracePosition > -1 && openBracePosition < filterString.Length)
                    filterString = filterString.Remove(openBracePosition, 1);

                openBraces.RemoveAt(openBracesCount - 1);
                openBracesCount = openBraces.Count;
            }
            return filterString;
        }

        /// <summary>
        /// A character counts as escaped only when the character right before it is a backslash. A
        /// backslash that is itself escaped is not treated specially.
        /// </summary>
        private static bool IsEscaped(int indexOfCharacterToCheck, string stringToCheck)
        {
            if (0 == indexOfCharacterToCheck)
                return false;

            char prevChar = stringToCheck[indexOfCharacterToCheck - 1];
            if ('\\' == prevChar)
                return true;

            return false;
        }

        /// <summary>
        /// Builds a criterion from a filter string, calling itself for each sub-filter. A single
        /// piece becomes a LIKE expression, or NOTLIKE when notOperator is set. Several pieces
        /// become a WhereCriteria where each operand is combined with the one before it by the
        /// operator in front of it: '|' gives OR, '&amp;' gives AND, and '-' negates that operand.
        /// </summary>
        static WhereCriterion ProcessStringFilter (IECProperty property, string filterString, bool notOperator)
        {
            filterString = StripExtraParenthesis(filterString);
            List<string> subFilterStrings = SplitFilterStringIntoSubFiltersAndOperators(filterString);
            if (subFilterStrings.Count > 1)
            {
                WhereCriteria whereCriteria = new WhereCriteria();
                for (int i = 0; i < subFilterStrings.Count; i++)
                {
                    string op = subFilterStrings[i];
                    if (!IsStringFilterOperator(op))
                    {
                        // The negation passed in by the caller applies to every operand inside
                        // this group.
                        bool shouldNot = notOperator;
                        bool foundOperator = false;
                        char filterOperator = '\0';
                        if (i > 0 && IsStringFilterOperator(subFilterStrings[i - 1]))
                        {
                            foundOperator = true;
                            filterOperator = subFilterStrings[i - 1][0];
                            if ('-' == filterOperator)
                                shouldNot = true;
                        }

                        whereCriteria.Add(ProcessStringFilter(property, op, shouldNot));

                        // No logical operator is set before a negated operand. Operands with no
                        // operator in front of them also keep the WhereCriteria default.
                        if (1 < whereCriteria.Count && !shouldNot) // if should not, we're not going to or anything
                        {
                            if (foundOperator)
                            {
                                if ('|' == filterOperator)
                                {
                                    whereCriteria.SetLogicalOperatorBefore(whereCriteria.Count - 1, LogicalOperator.OR);
                                }
                                else
                                {
                                    whereCriteria.SetLogicalOperatorBefore(whereCriteria.Count - 1, LogicalOperator.AND);
                                }
                            }
                        }
                    }
                }

                return whereCriteria;
            }
            else
            {
                FilterExpression filterExpression = null;
                if (notOperator)
                {
                    filterExpression = new FilterExpression(RelationalOperator.NOTLIKE, property, filterString);
                }
                else
                {
                    filterExpression = new FilterExpression(RelationalOperator.LIKE, property, filterString);
                }

                return filterExpression;
            }
        }

        /// <summary>
        /// A value wrapped in double quotes is matched exactly with EQ once the quotes are removed.
        /// Any other value is parsed as a filter expression. Only LIKE and NOTLIKE are accepted as
        /// the operator.
        /// </summary>
        public static WhereCriteria CreateWhereCriteriaForStringFilter(IECProperty property, string filterValue, RelationalOperator relationalOperator)
        {
            if (null == filterValue)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("filterValue")));
            if (RelationalOperator.NOTLIKE != relationalOperator && RelationalOperator.LIKE != relationalOperator)
                throw (ThrowingPolicy.Apply(new System.ArgumentException("Expecting RelationalOperator.LIKE or RelationalOperator.NOTLIKE", "relationalOperator")));

            WhereCriteria whereCriteria = new WhereCriteria();
            // A value that is a single '"' passes both checks. Substring(1, -1) then throws.
            if (filterValue.StartsWith("\"", StringComparison.CurrentCulture) && filterValue.EndsWith("\"", StringComparison.CurrentCulture))
            {
                FilterExpression filterExpression = new FilterExpression(RelationalOperator.EQ, property, filterValue.Substring(1, filterValue.Length - 2));
                whereCriteria.Add(filterExpression);
            }
            else
            {
                WhereCriterion ref1MonikerFilter = ProcessStringFilter(property, 
                                                                        filterValue,
                                                                        RelationalOperator.NOTLIKE == relationalOperator);
                if (null != ref1MonikerFilter)
                    whereCriteria.Add(ref1MonikerFilter);
            }

            return whereCriteria;
        }

        public static WhereCriteria CreateWhereCriteriaForStringFilter (IECProperty property, string filterValue)
        {
            return CreateWhereCriteriaForStringFilter(property, filterValue, RelationalOperator.LIKE);
        }

        #endregion

        /// <summary>
        /// Reads a flat list in this form: an optional leading LogicalOperator, then items that are
        /// ECKeyExpression, ECInstanceIdExpression, MonikerExpression or a property triple, with a
        /// LogicalOperator after each triple except the last. For example {prop, EQ, 5, AND,
        /// "Name", LIKE, "a%"}.
        /// </summary>
        private static void WherePropertyExpressions(IList<IECClass> searchClasses,
            WhereCriteria whereClause,
            params object[] propertyExpressions)
        {
            if (null == searchClasses)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("searchClasses")));
            if (null == whereClause)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("whereClause")));
            if (null == propertyExpressions)
                throw (ThrowingPolicy.Apply(new System.ArgumentNullException("propertyExpressions")));

            int index = 0;
            LogicalOperator? logicalOperator = null;

            // An empty array throws IndexOutOfRangeException here, before the loop starts.
            if (propertyExpressions[index] is LogicalOperator)
                logicalOperator = ReadLogicalOperator(propertyExpressions, ref index);

            while (index < propertyExpressions.Length)
            {
                if (propertyExpressions[index] is ECKeyExpression)
                {
                    if (QueryHelper.ValidECKeyExpression(searchClasses, propertyExpressions[index] as ECKeyExpression))
                    {
                        // The key expression is added as given. It is not copied.
                        whereClause.Add(propertyExpressions[index] as ECKeyExpression);
                        index++;
                    }
                    else
                    {
                        throw (ThrowingPolicy.Apply(new ProgrammerException(" This ECKeyExpression is not valid for this ECQuery.")));
                    }
                }
                else if (propertyExpressions[index] is ECInstanceIdExpression)
                {
                    // An instance id does not say which class it belongs to, so it is only
                    // accepted when there is a single search class.
                    if (1 == searchClasses.Count)
                    {
                        whereClause.Add(propertyExpressions[index] as ECInstanceIdExpression);
                        index++;
                    }
                    else
                        throw (ThrowingPolicy.Apply(new ProgrammerException(" ECInstanceIdExpressions not valid for multi-class queries.")));
                }
                else if (propertyExpressions[index] is MonikerExpression)
                {
                    whereClause.Add(propertyExpressions[index] as MonikerExpression);
                    index++;
                }
                else
                {
                    PropertyExpression propertyExpression = QueryHelper.ReadPropertyExpression(searchClasses, propertyExpressions, ref index);
                    whereClause.Add(propertyExpression);

                    if (logicalOperator != null)
                    {
                        // The operator read after the previous triple applies to the triple just
                        // added. A leading operator applies to the first triple.
                        whereClause.SetLogicalOperatorBefore(whereClause.Count - 1, (LogicalOperator)logicalOperator);
                    }

                    if (index < propertyExpressions.Length)
                        logicalOperator = QueryHelper.ReadLogicalOperator(propertyExpressions, ref index);
                }
            }
        }
	}
}

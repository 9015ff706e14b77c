using System;
using System.Collections.Generic;

using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Logging;
using Bentley.ECSystem.Repository;
using Bentley.Exceptions;

using Bentley.Logging;

using Bentley.FilterExpressions;
using System.Text.RegularExpressions;

namespace Bentley.EC.Persistence.Query
    {
    /// <summary>
    /// A collection of helper methods for query related functionality.
    /// </summary>
    public static class QueryHelper
        {
        private static ILogger s_log = LoggerManager.CreateLogger (typeof (QueryHelper).FullName);
        /// <summary>Creates an ECQuery that searches for instances of the supplied class names. </summary>
        /// <param name="schema">ECSchema containing all of the supplied class names.  All the searchClassNames must be a member of this schema</param>
        /// <param name="searchClassNames">Unqualifed class name of the class(es) to search against.</param>
        /// <returns>A ecQuery that contains the supplied ecSchema, a searchClass for each of the supplied searchClassName, and a selectClause that contains all of the ECProperties in each search class.</returns>
        public static ECQuery CreateQuery (IECSchema schema, params string[] searchClassNames)
            {
            return CreateQuery (schema, null, false, searchClassNames);
            }

        /// <summary>
        /// Creates an ECQuery for multiple supplied class names.
        /// </summary>
        /// <param name="schema">ECSchema containing all of the supplied class names.  All the searchClassNames must be a member of this schema</param>
        /// <param name="isPolymorphic">True if the search should be performed on derived classes as well as the supplied searchClassNames.  False for no polymorphic search.</param>
        /// <param name="searchClassNames">Unqualifed class name of the class(es) to search against.</param>
        /// <returns>A ecQuery that contains the supplied ecSchema, a searchClass for each of the supplied searchClassName, and 
        /// a selectClause that contains all of the ECProperties in each search class.</returns>
        public static ECQuery CreateQuery (IECSchema schema, bool isPolymorphic, params string[] searchClassNames)
            {
            ECQuery ecQuery = CreateQuery (schema, searchClassNames);
            SetPolymorphic (ecQuery, isPolymorphic);
            return ecQuery;
            }

        /// <summary>
        /// Creates an ECQuery for multiple supplied class names and can explicitly state whether to bring back all properties or none.
        /// </summary>
        /// <param name="schema">ECSchema containing all of the supplied class names.  All the searchClassNames must be a member of this schema</param>
        /// <param name="isPolymorphic">True if the search should be performed on derived classes as well as the supplied searchClassNames.  False for no polymorphic search.</param>
        /// <param name="selectAllProperties">True to bring back all properties for the queried classes, false for no properties.</param>
        /// <param name="searchClassNames">Unqualifed class name of the class(es) to search against.</param>
        public static ECQuery CreateQuery (IECSchema schema, bool isPolymorphic, bool selectAllProperties, params string[] searchClassNames)
            {
            ECQuery ecQuery = CreateQuery (schema, null, selectAllProperties, searchClassNames);
            SetPolymorphic (ecQuery, isPolymorphic);
            return ecQuery;
            }

        /// <summary>
        /// Creates a query using FullClassNames to search for all instances of the supplied classes.  Including rows from all SearchClasses in the results.
        /// </summary>
        /// <param name="schema">ECSchema containing all of the supplied class names.  All the FullClassNames must be a member of this schema</param>
        /// <param name="schemaContext">It is used to then search for a schema with the className supplied in the FullyQualifiedClassNamesList. </param>
        /// <param name="FullClassNames">'LocalSchemaName:UnqualifedClassName' of the class(es) to search against.</param>
        /// <returns>A ecQuery that contains the supplied ecSchema, a searchClass for each of the 'LocalSchemaName:UnqualifedClassName' instances in the searchClassNames, and a selectClause that contains all of the ECProperties in each search class.</returns>
        public static ECQuery CreateQuery (IECSchema schema, object schemaContext, params string[] FullClassNames)
            {
            return CreateQuery (schema, schemaContext, false, FullClassNames);
            }

        /// <summary>
        /// Creates a query using FullClassNames to search for all instances of the supplied classes.  Including rows from all SearchClasses in the results.
        /// </summary>
        /// <param name="schema">ECSchema containing all of the supplied class names.  All the FullClassNames must be a member of this schema</param>
        /// <param name="schemaContext">It is used to then search for a schema with the className supplied in the FullyQualifiedClassNamesList. </param>
        /// <param name="selectAllProperties">True to bring back all properties for the queried classes, false for no properties.</param>
        /// <param name="FullClassNames">'LocalSchemaName:UnqualifedClassName' of the class(es) to search against.</param>
        /// <returns>A ecQuery that contains the supplied ecSchema, a searchClass for each of the 'LocalSchemaName:UnqualifedClassName' instances in the searchClassNames, and a selectClause that contains all of the ECProperties in each search class.</returns>
        public static ECQuery CreateQuery (IECSchema schema, object schemaContext, bool selectAllProperties, params string[] FullClassNames)
            {
            if (null==schema)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("schema"));

            if(null==FullClassNames || 0==FullClassNames.Length)
                throw ThrowingPolicy.Apply (new ArgumentNullException("FullClassNames"));
            
            List<IECClass> ecClassList = new List<IECClass>();

            foreach (string s in FullClassNames)
                {
                // Each name is resolved through the schema context with the given schema as the
                // default; a name that fails to resolve is added to the list as ResolveClass
                // returns it.
                IECClass ecClass = ECObjects.ECObjects.ResolveClass(s, schemaContext, schema);
                ecClassList.Add(ecClass);
                }

            // The search classes are built with no explicit polymorphic setting; callers that need
            // one call SetPolymorphic on the result.
            return new ECQuery(ecClassList) { SelectClause = {SelectAllProperties = selectAllProperties} };
            }

        /// <summary>
        /// Create an ECQuery given a list of keys that match the following criteria :
        /// 1. All keys match the same instance class.
        /// 2. All keys are in the given ecSchema.
        /// 3. keys.count >= 1
        /// </summary>
        /// <param name="keys">The keys.</param>
        /// <param name="schema">The schema.</param>
        public static ECQuery CreateQuery (IList<ECKey> keys, IECSchema schema)
            {
            return CreateQuery (keys, schema, true);
            }

        /// <summary>
        /// Create an ECQuery given a list of keys that match the following criteria :
        /// 1. All keys match the same instance class.
        /// 2. All keys are in the given ecSchema.
        /// 3. keys.count >= 1
        /// </summary>
        /// <param name="keys">The list of ECKeys to look up in the QueryResult .</param>
        /// <param name="schema">The ECSchema instance.</param>
        /// <param name="selectAllProperties">Whether to select all properties of the results.  Set to false if the query should not return any properties.</param>
        public static ECQuery CreateQuery (IList<ECKey> keys, IECSchema schema, bool selectAllProperties)
            {
            if (null == keys)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("keys", "Cannot be null"));

            if (keys.Count < 1)
                throw ThrowingPolicy.Apply (new ArgumentOutOfRangeException ("keys", "keys.Count should be >=0"));

            // The class of the first key sets the class for the whole query; every other key must
            // name the same class, but the schema name in each key is not compared.
            string firstClassName = keys[0].ClassName;
            IECClass firstClass = schema.GetClass (firstClassName);

            if (null == firstClass)
                throw ThrowingPolicy.Apply (new ProgrammerException("ECClass " + firstClassName + " was not found in the supplied ECSchema"));

            ECQuery query = null;

            int keysCount = keys.Count;
            string[] instanceIdsToBeExtracted = new string[keysCount];

            for (int i = 0; i < keysCount; i++)
                {
                    if (firstClassName != keys[i].ClassName)
                        throw ThrowingPolicy.Apply(new ProgrammerException("key[" + i + "] is has ClassName '" + keys[i].ClassName + "' where ClassName '" + firstClassName + "' was expected"));

                    instanceIdsToBeExtracted[i] = keys[i].InstanceId;
                }

            query = CreateQuery (schema, new string[] { firstClassName });
            query.WhereClause.Add (new ECInstanceIdExpression (instanceIdsToBeExtracted));
            query.SelectClause.SelectAllProperties = selectAllProperties;

            return query;
            }

        /// <summary>
        /// Create an ECQuery given a list of keys that match the following criteria :
        /// 1. All keys match the same instance class.
        /// 2. All keys are in the given ecSchema.
        /// 3. keys.count >= 1
        /// </summary>
        /// <param name="keys">The list of ECKeys to look up in the QueryResult .</param>
        public static ECQuery CreateQuery (object schemaContext, params ECKey[] keys)
            {
            return CreateQuery (schemaContext, false, keys);
            }

        /// <summary>
        /// Create an ECQuery given a list of keys that match the following criteria :
        /// 1. All keys match the same instance class.
        /// 2. All keys are in the given ecSchema.
        /// 3. keys.count >= 1
        /// </summary>
        /// <param name="keys">The list of ECKeys to look up in the QueryResult .</param>
        /// <param name="selectAllProperties">Whether to select all properties of the results.  Set to false if the query should not return any properties.</param>
        public static ECQuery CreateQuery (object schemaContext, bool selectAllProperties, params ECKey[] keys)
            {
            if (null == keys)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("keys", "Cannot be null"));

            ECQuery query = null;

            // Each key's schema is located from the schema context, and each distinct class
            // becomes a search class; an empty array returns null rather than a query.
            foreach( ECKey key in keys )
            {
              IECSchema ecSchema = ECObjects.ECObjects.LocateSchema(key.SchemaName, SchemaMatchType.LatestCompatible, null, schemaContext);
              if( null == ecSchema )
                throw ThrowingPolicy.Apply (new ProgrammerException("ECKey " + key + " does not contain valid schema" ));

              IECClass firstClass = ecSchema.GetClass (key.ClassName);
              if( null == firstClass )
                throw ThrowingPolicy.Apply (new ProgrammerException("ECClass " + key.ClassName + " was not found in the supplied ECSchema"));

              if( null == query )
                query = new ECQuery(new IECClass[] {firstClass});
              else if (!query.ContainsSearchClass(firstClass))
                query.AddSearchClass(firstClass);
            }

            if( null != query )
            {
                    // All keys go into one key expression added once, after every class has been
                    // resolved.
                    query.WhereClause.Add(new ECKeyExpression(keys));
                    query.SelectClause.SelectAllProperties = selectAllProperties;
            }

            return query;
            }

        /// <summary>
        /// Create an ECQuery that selects all properties from the instance's source class. The where clause will be formed with an ECKey expression
        /// and will include the instance in the result.
        /// </summary>
        /// <param name="instance">An instance will be used for constructing the query for its Instance Id.</param>
        public static ECQuery CreateQueryForInstanceId (IECInstance instance)
            {
            return CreateQueryForInstanceId (instance, false);
            }

        /// <summary>
        /// Create an ECQuery that uses the passed in ecInstance.InstanceId to generate a new query with a where clause that will return the same instance based on InstanceId.
        /// </summary>
        /// <param name="instance">An instance cannot be null.</param>
        /// <param name="selectAllProperties">True to bring back all properties for the queried classes, false for no properties.</param>
        public static ECQuery CreateQueryForInstanceId (IECInstance instance, bool selectAllProperties)
            {
            if (null == instance)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("instance"));

            return CreateQueryForInstanceId (instance.ClassDefinition, instance.InstanceId, selectAllProperties);
            }

        /// <summary>
        /// Create an ECQuery given an ecClass & instanceId.
        /// </summary>
        /// <param name="ecClass">An ecClass cannot be null.</param>
        /// <param name="instanceId">An instanceId cannot be null</param>
        /// <param name="selectAllProperties">True to bring back all properties for the queried classes, false for no properties.</param>
        public static ECQuery CreateQueryForInstanceId (IECClass ecClass, string instanceId, bool selectAllProperties)
            {
            // Neither ecClass nor instanceId is checked here, so null values go straight into the
            // query.
            ECQuery query = new ECQuery (new IECClass[] { ecClass });

            query.WhereClause.Add (new ECInstanceIdExpression (new string[] { instanceId }));
            query.SelectClause.SelectAllProperties = selectAllProperties;

            return query;
            }

        /// <summary>
        /// Find the supplied relationshipClass in the supplied relatedSelectCriteria.  Null will be returned if
        /// no RelatedInstanceSelectCriteria can be found.
        /// </summary>
        /// <param name="relatedSelectCriteria">An List<RelatedInstanceSelectCriteria> cannot not be null.</param>
        /// <param name="specifier">An RelatedClassSpecifier cannot be null.</param>
        public static RelatedInstanceSelectCriteria FindRelatedSelectCriteria (List<RelatedInstanceSelectCriteria> relatedSelectCriteria, RelatedClassSpecifier specifier)
            {
            if (null == relatedSelectCriteria)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("relatedSelectCriteria"));

            if (null == specifier)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("specifier"));

            foreach (RelatedInstanceSelectCriteria criteria in relatedSelectCriteria)
                {
                RelatedClassSpecifier candidate = criteria.RelatedClassSpecifier;
                // Two specifiers match by schema and class names plus direction, not by reference,
                // so a criteria built from a separately loaded copy of the same schema is still
                // found. Only the first match is returned.
                if (candidate.RelationshipClass.Schema.Name == specifier.RelationshipClass.Schema.Name &&
                    candidate.RelationshipClass.Name == specifier.RelationshipClass.Name &&
                    candidate.RelatedDirection == specifier.RelatedDirection &&
                    candidate.RelatedClass.Schema.Name == specifier.RelatedClass.Schema.Name &&
                    candidate.RelatedClass.Name == specifier.RelatedClass.Name)
                    return criteria;
                }

            return null;
            }

        /// <summary>
        /// Adds property to the select class and all parent select criteria OF not partof current criteria
        /// </summary>
        /// <param name="selectClause"></param>
        /// <param name="specifierPath"></param>
        /// <param name="property"></param>
        private static void AddPropertyToSelectClause (SelectCriteria selectClause, List<RelatedClassSpecifier> specifierPath, IECProperty property)
            {
            if (null == selectClause)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("selectClause"));

            SelectCriteria currentCriteria = selectClause;

            bool isImpliedCriteria = true;

            foreach (RelatedClassSpecifier specifier in specifierPath)
                {
                if (isImpliedCriteria)
                    {
                    SelectCriteria found = FindRelatedSelectCriteria (currentCriteria.SelectedRelatedInstances, specifier);
                    if (null == found)
                        isImpliedCriteria = false;
                    else
                        currentCriteria = found;
                    }

                if (!isImpliedCriteria)
                    {
                    RelatedInstanceSelectCriteria newCriteria = new RelatedInstanceSelectCriteria(new QueryRelatedClassSpecifier(specifier.RelationshipClass, specifier.RelatedDirection, specifier.RelatedClass), false);
                    currentCriteria.SelectedRelatedInstances.Add (newCriteria);
                    currentCriteria = newCriteria;
                    }
                }

            // Adding an explicit property turns off select-all on that criteria, so the query
            // returns only the listed properties from then on.
            if (currentCriteria.SelectAllProperties)
                currentCriteria.SelectAllProperties = false;
            currentCriteria.SelectedProperties.Add (property);
            }

        private static void GetAddPropertyToSelectCriteria (IECClass contextClass,
            SelectCriteria selectClause, object schemaContext, string propertyAccessor)
            {
            List<RelatedClassSpecifier> relatedClassSpecifiers = null;
            IECProperty property = null;

            ECRelationshipUtility.ParseRelatedPropertyAccessor (propertyAccessor, contextClass, schemaContext, out relatedClassSpecifiers, out property);
            if (null == property)
                throw ThrowingPolicy.Apply (new ECObjectsException.PropertyNotFound (propertyAccessor));

            AddPropertyToSelectClause (selectClause, relatedClassSpecifiers, property);
            }

        /// <summary>
        /// Goes through all of the search criteria in the supplied ECQuery.  If the isPolymorphic is set to true then class and derived
        /// classes will be searched against.  If False then only the supplied class will be searched against.
        /// </summary>
        /// <param name="query">The ECQuery you wish to update it's search behavior.</param>
        /// <param name="isPolymorphic">true to search entire ClassList of instances for criteria's primary ECClass in a polymorphic manner; false to search only the ClassList of instances for all SelectCriteria's primary ECClass. (default is false).</param>
        public static void SetPolymorphic (ECQuery query, bool isPolymorphic)
            {
            if (null == query)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("query"));

            // Changes every search class, including ones added after the query was created.
            foreach (SearchClass searchClass in query.SearchClasses)
                {
                searchClass.IsPolymorphic = isPolymorphic;
                }
            }

        /// <summary>
        /// Goes through all of the supplied IECClasses in the SearchClass of the ECQuery.  If the isPolymorphic is set to true then class and derived
        /// classes will be searched against.  If False then only the supplied class will be searched against.
        /// </summary>
        /// <param name="query">The ECQuery you wish to update it's search behavior.</param>
        /// <param name="isPolymorphic">true to search entire ClassList of instances for criteria's primary ECClass in a polymorphic manner; false to search only the ClassList of instances for all SelectCriteria's primary ECClass. (default is false).</param>
        /// <param name="classes">The classes to be updated in the query.</param>
        public static void SetPolymorphic (ECQuery query, bool isPolymorphic, params IECClass[] classes)
            {
            if (null == query)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("query"));

            if (null == classes)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("classes"));

            foreach (IECClass ecClass in classes)
                {
                foreach (SearchClass searchClass in query.SearchClasses)
                    {
                    // Stops at the first matching search class, so a class listed twice in the
                    // query is updated only in its first entry.
                    if (searchClass.Equals (ecClass))
                        {
                        searchClass.IsPolymorphic = isPolymorphic;
                        break;
                        }
                    }
                }
            }

        /// <summary>
        /// Adds the list of propertyAccessors to the query's SelectClause.  If a supplied property accessor is a slash ("/)
        /// delimited property access string then generate and add all related inferred SelectCriteria's and the add the 
        /// actual supplied property accessor last.
        /// </summary>
        /// <param name="query">An ECQuery cannot be null.</param>
        /// <param name="propertyAccessors">propertyAccessors cannot be null.</param>
        public static void SelectProperties (ECQuery query, params string[] propertyAccessors)
            {
            SelectProperties (query, null, propertyAccessors);
            }

        /// <summary>
        /// Adds the list of propertyAccessors to the query's SelectClause.  If a supplied property accessor is a slash ("/)
        /// delimited property access string then generate and add all related inferred SelectCriteria's and the add the 
        /// actual supplied property accessor last.
        /// </summary>
        /// <param name="query">An ECQuery cannot be null.</param>
        /// <param name="schemaContext">
        /// A SchemaContext describing additional schemas and their associated assemblies to search when resolving classes that are not part of your query, but are required in order to resolve. 
        /// You can pass anything as long as ECSchemaReferenceLocaterManager can handle it.
        /// </param>
        /// <param name="propertyAccessors">propertyAccessors cannot be null.</param>
        public static void SelectProperties (ECQuery query, object schemaContext, params string[] propertyAccessors)
            {
            if (null == query)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("query"));

            if (null == propertyAccessors)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("propertyAccessors"));

            List<RelatedClassSpecifier> relatedClassSpecifiers = null;
            IECProperty property = null;

            foreach (string propertyAccessor in propertyAccessors)
                {
                // Accessors are resolved against the first search class only; a property with no
                // path must then exist on all search classes, and a related path must start with a
                // relationship common to all of them.
                ECRelationshipUtility.ParseRelatedPropertyAccessor (propertyAccessor, query.SearchClasses[0].Class, schemaContext, out relatedClassSpecifiers, out property);

                if (null == property)
                    throw ThrowingPolicy.Apply (new ECObjectsException.PropertyNotFound (propertyAccessor));

                if (0 == relatedClassSpecifiers.Count)
                    {
                    if (!ECClassHelper.Contains (query.Classes, property))
                        throw ThrowingPolicy.Apply (new ECObjectsException.PropertyNotFound (propertyAccessor));
                    AddPropertyToSelectClause (query.SelectClause, relatedClassSpecifiers, property);
                    }
                else
                    {
                    if (!ECClassHelper.IsRelationshipClassCommon (query.Classes, relatedClassSpecifiers[0]))
                        throw ThrowingPolicy.Apply (new ProgrammerException ("RelationshipClasses must be common to all SearchClasses"));
                    AddPropertyToSelectClause (query.SelectClause, relatedClassSpecifiers, property);
                    }
                }
            }

        /// <summary>
        /// Single-step form of the path builder, used by the related-instance walk for each
        /// relationship it follows.
        /// </summary>
        private static void ConstructRelatedSelectCriteria (RelatedClassSpecifier specifier, out IECClass classContext, ref SelectCriteria currentCriteria)
            {
            ConstructRelatedSelectCriteria (new List<RelatedClassSpecifier> (1) { specifier }, out classContext, ref currentCriteria);
            }

        /// <summary>
        /// classContext ends as the related class of the last step, or null for an empty path, and
        /// currentCriteria ends as that step's criteria.
        /// </summary>
        private static void ConstructRelatedSelectCriteria (List<RelatedClassSpecifier> specifierPath, out IECClass classContext, ref SelectCriteria currentCriteria)
            {
            bool isImpliedCriteria = true;
            classContext = null;

            foreach (RelatedClassSpecifier specifier in specifierPath)
                {
                if (isImpliedCriteria)
                    {
                    RelatedInstanceSelectCriteria found = FindRelatedSelectCriteria(currentCriteria.SelectedRelatedInstances, specifier);
                    if (null == found)
                        isImpliedCriteria = false;
                    else
                        {
                        classContext = found.RelatedClassSpecifier.RelatedClass;
                        currentCriteria = found;
                        }
                    }

                if (!isImpliedCriteria)
                    {
                    RelatedInstanceSelectCriteria newCriteria = new RelatedInstanceSelectCriteria(new QueryRelatedClassSpecifier(specifier.RelationshipClass, specifier.RelatedDirection, specifier.RelatedClass), false);
                    currentCriteria.SelectedRelatedInstances.Add (newCriteria);
                    currentCriteria = newCriteria;
                    classContext = newCriteria.RelatedClassSpecifier.RelatedClass;
                    }
                }
            }

        /// <summary>
        /// Adds the list of propertyAccessors to the query's SelectClause using the supplied context IECClass.  
        /// This method is primarily used by the property code generation.
        /// </summary>
        /// <param name="query">An ECQuery cannot be null.</param>
        /// <param name="relatedClassAccessor">A slash ("/) delimited ECRelationshipUtility relationship specifier.</param>
        /// <param name="propertyAccessors">propertyAccessors cannot be null.</param>       
        public static void SelectRelatedProperties (ECQuery query, string relatedClassAccessor, params string[] propertyAccessors)
            {
            SelectRelatedProperties (query, null, relatedClassAccessor, propertyAccessors);
            }

        /// <summary>
        /// The accessor is read as "Relationship:0:Related" for forward and
        /// "Relationship:1:Related" for backward; only the text before the first '.' is looked at.
        /// For "Rel:1:Target.Name" the results are "Rel", Backward and "Target".
        /// </summary>
        private static void ParseRelatedClassAccessorString (string relatedClassAccessor, out string relationshipClass, out RelatedInstanceDirection relationshipDirection, out string relatedClass)
            {
            //get only the relationship direction attribute in the accessor string.
            string relationAccessor = relatedClassAccessor;
            relationshipClass = "";
            relatedClass = "";
            int index2 = relatedClassAccessor.IndexOf(".", StringComparison.Ordinal);
            if (index2 > -1)
                relationAccessor = relatedClassAccessor.Substring(0, index2);

            int index = relationAccessor.IndexOf(":0:", StringComparison.Ordinal);
            // The marker must not be at position 0, so a relationship name of at least one
            // character is required before it.
            if (index > 0)
                relationshipDirection = RelatedInstanceDirection.Forward;
            else
                {
                index = relationAccessor.IndexOf(":1:", StringComparison.Ordinal);
                if (index > 0)
                    relationshipDirection = RelatedInstanceDirection.Backward;
                else
                    throw new ECObjectsException.ArgumentError("InvalidRelationshipAccessorExceptionMessage", relatedClassAccessor);
                }

            relationshipClass = relationAccessor.Substring(0, index);
            // Three characters are skipped to remove the two colons and the direction digit
            // between the names.
            relatedClass = relationAccessor.Substring(index + 3); //+3 to remove the direction
            }

        /// <summary>
        /// Returns the first schema whose name matches when a name is given, otherwise the first
        /// schema that defines the class; the class test also runs for each schema when the name
        /// does not match, so a class found in an earlier schema wins over a later schema with a
        /// matching name.
        /// </summary>
        private static IECSchema FindSchemaInQuery(IList<IECSchema> schemas, string schemaName, string className)
            {
            if (null == className)
                throw ThrowingPolicy.Apply(new ArgumentNullException("className"));

            foreach (IECSchema schema in schemas)
                {
                if (null != schemaName && schema.Name == schemaName)
                    {
                    return schema;
                    }

                if (null != schema.GetClass(className))
                    {
                    return schema;
                    }
                }

            return null;
            }

        private static void GetRelatedClassSpecifierSchemas(IList<IECSchema> schemas, string fullRelationshipClassName,
            string fullRelatedClassName, out IECSchema relationshipSchema, out IECSchema relatedClassSchema)
            {
            relationshipSchema = null;
            relatedClassSchema = null;

            string relationshipClass;
            string relationshipSchemaName;
            // ParseClassName may leave the schema name null for an unqualified name, and
            // FindSchemaInQuery then matches by class name only.
            ECObjects.ECObjects.ParseClassName(out relationshipClass, out relationshipSchemaName, fullRelationshipClassName);

            string relatedClass;
            string relatedClassSchemaName;
            ECObjects.ECObjects.ParseClassName(out relatedClass, out relatedClassSchemaName, fullRelatedClassName);

            relationshipSchema = FindSchemaInQuery(schemas, relationshipSchemaName, relationshipClass);
            relatedClassSchema = FindSchemaInQuery(schemas, relatedClassSchemaName, relatedClass);
            }

        private static void GetRelatedClassSpecifierSchemas(IList<IECSchema> schemas, string relatedClassAccessor,
            out IECSchema relationshipSchema, out IECSchema relatedClassSchema)
            {
            relationshipSchema = null;
            relatedClassSchema = null;

            RelatedInstanceDirection relationshipDirection;
            string relationshipClass;
            string relatedClass;
            ParseRelatedClassAccessorString(relatedClassAccessor, out relationshipClass, out relationshipDirection, out relatedClass);

            GetRelatedClassSpecifierSchemas(schemas, relationshipClass, relatedClass, out relationshipSchema, out relatedClassSchema);
            }


        /// <summary>
        /// Adds the list of propertyAccessors to the query's SelectClause using the supplied context IECClass.  
        /// This method is primarily used by the property code generation.
        /// </summary>
        /// <param name="query">An ECQuery cannot be null.</param>
        /// <param name="relatedClassAccessor">A slash ("/) delimited ECRelationshipUtility relationship specifier.</param>
        /// <param name="propertyAccessors">propertyAccessors cannot be null.</param>
        public static void SelectRelatedProperties (ECQuery query, object schemaContext, string relatedClassAccessor, params string[] propertyAccessors)
            {
            if (null == query)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("query"));
            if (query.SearchClasses == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException("query", "query.SearchClasses can not be null"));
                
            if (null == propertyAccessors)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("propertyAccessors"));

            // With a single search class its own schema is used directly and the schema part of
            // the accessor is ignored; with several, the schema is looked up from the relationship
            // class name first and from the related class name after that.
            IECSchema schema = null;
            IList<IECSchema> schemas = GetSearchClassSchemas(query);
            // If there is only one search class then see if the related schema name is blank
            // or is same as the search class schema name
            if (query.SearchClasses.Count == 1)
                {
                schema = schemas[0];
                }
            else
                {
                IECSchema relationshipSchema = null;
                IECSchema relatedClassSchema = null;
                GetRelatedClassSpecifierSchemas(schemas, relatedClassAccessor, out relationshipSchema, out relatedClassSchema);
                if (null != relationshipSchema)
                    schema = relationshipSchema;
                else
                    schema = relatedClassSchema;
                }

            if (null == schema)
                throw ThrowingPolicy.Apply(new ECObjectsException.SchemaNotFound("RelatedClassAccessorString does not contain schema definition"));

            List<RelatedClassSpecifier> relatedClassSpecifiers;
            ECRelationshipUtility.ParseRelatedClassAccessor(relatedClassAccessor, schema, schemaContext, out relatedClassSpecifiers);

            // Only the first specifier in the path is checked; later steps start from related
            // classes rather than the search classes.
            if (!ECClassHelper.IsRelationshipClassCommon(query.Classes, relatedClassSpecifiers[0]))
                throw ThrowingPolicy.Apply(new ProgrammerException("RelationshipClasses must be common to all SearchClasses"));

            IECClass contextClass;
            SelectCriteria currentCriteria = query.SelectClause;
            // Steps already present in the select tree are reused and only the missing tail is
            // created, so repeated calls with the same path share one branch.
            ConstructRelatedSelectCriteria(relatedClassSpecifiers, out contextClass, ref currentCriteria);

            foreach (string propertyAccessor in propertyAccessors)
                GetAddPropertyToSelectCriteria(contextClass, currentCriteria, schemaContext, propertyAccessor);
            }

        /// <summary>
        /// Constructs the specifier path in the supplied query and then add each of the supplied property accessors.
        /// </summary>
        public static void SelectRelatedProperties (ECQuery query, string relationshipClass, RelatedInstanceDirection relationshipDirection, string relatedClass, params string[] propertyAccessors)
            {
            SelectRelatedProperties (query, null, relationshipClass, relationshipDirection, relatedClass, propertyAccessors);
            }

        /// <summary>
        /// Constructs the specifier path in the supplied query and then add each of the supplied property accessors.
        /// </summary>
        public static void SelectRelatedProperties (ECQuery query, object schemaContext, string relationshipClass, RelatedInstanceDirection relationshipDirection, string relatedClass, params string[] propertyAccessors)
            {
            if (null == query)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("query"));
            if (query.SearchClasses == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("query", "query.SearchClasses can not be null"));
            if (null == relationshipClass)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("relationshipClass"));
            if (null == relatedClass)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("relatedClass"));
            if (null == propertyAccessors)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("propertyAccessors"));

            // Find schema
            IECSchema schema = null;
            IList<IECSchema> schemas = GetSearchClassSchemas(query);
            // If there is only one search class then see if the related schema name is blank
            // or is same as the search class schema name
            if (query.SearchClasses.Count == 1)
                {
                schema = schemas[0];
                }
            else
                {
                IECSchema relationshipSchema = null;
                IECSchema relatedClassSchema = null;
                GetRelatedClassSpecifierSchemas(schemas, relationshipClass, relatedClass, out relationshipSchema, out relatedClassSchema);
                if (null != relationshipSchema)
                    schema = relationshipSchema;
                else
                    schema = relatedClassSchema;
                }

            if (null == schema)
                throw ThrowingPolicy.Apply(new ECObjectsException.SchemaNotFound("RelatedClassAccessorString does not contain schema definition"));

            QueryRelatedClassSpecifier specifier = new QueryRelatedClassSpecifier(schema, schemaContext, relationshipClass, relationshipDirection, relatedClass);

            //verify that the type of relationship can belong to all of the query's SearchClasses.
            if (query.SearchClasses.Count > 1)
                if (!ECClassHelper.IsRelationshipClassCommon (query.Classes, specifier))
                    throw ThrowingPolicy.Apply (new ProgrammerException ("RelationshipClasses must be common to all SearchClasses"));

            //see if we have already have a select criteria to contain ths property
            RelatedInstanceSelectCriteria criteria = FindRelatedSelectCriteria (query.SelectClause.SelectedRelatedInstances, specifier);

            IECClass contextClass;
            SelectCriteria currentCriteria;
            if (null != criteria)
                {
                contextClass = criteria.RelatedClassSpecifier.RelatedClass;
                currentCriteria = criteria;
                }
            else
                {
                RelatedInstanceSelectCriteria currentRelatedCriteria = new RelatedInstanceSelectCriteria(specifier, false);
                query.SelectClause.SelectedRelatedInstances.Add (currentRelatedCriteria);
                contextClass = currentRelatedCriteria.RelatedClassSpecifier.RelatedClass;
                currentCriteria = currentRelatedCriteria;
                }

            foreach (string propertyAccessor in propertyAccessors)
                GetAddPropertyToSelectCriteria (contextClass, currentCriteria, schemaContext, propertyAccessor);
            }

        /// <summary>
        /// Use the supplied relatedClassAccessor to construct the SelectCriteria chain from the lastmost linked SelectCriteria
        /// to the supplied Where Criteria's EcClass. If a SelectAllProperties flag is passed in during the time of construction
        /// of the new Related SelectCriteria, (only the last criteria can have this flag because its the only one that
        /// requires properties to be selected from it), place it there, and then set each of the criteria to use
        /// SelectAllProperties = false.
        /// </summary>
        /// <param name="query">An ECQuery cannot be null.</param>
        /// <param name="relatedClassAccessor">A slash ("/) delimited ECRelationshipUtility relationship specifier.</param>
        public static void SelectRelatedProperties (ECQuery query, string relatedClassAccessor, bool selectAllProperties)
            {
            SelectRelatedProperties (query, null, relatedClassAccessor, selectAllProperties);
            }

        /// <summary>
        /// Use the supplied relatedClassAccessor to construct the SelectCriteria chain from the lastmost linked SelectCriteria
        /// to the supplied Where Criteria's EcClass. If a SelectAllProperties flag is passed in during the time of construction
        /// of the new Related SelectCriteria, (only the last criteria can have this flag because its the only one that
        /// requires properties to be selected from it), place it there, and then set each of the criteria to use
        /// SelectAllProperties = false.
        /// </summary>
        /// <param name="query">An ECQuery cannot be null.</param>
        /// <param name="relatedClassAccessor">A slash ("/) delimited ECRelationshipUtility relationship specifier.</param>
        public static void SelectRelatedProperties (ECQuery query, object schemaContext, string relatedClassAccessor, bool selectAllProperties)
            {
            if (null == query)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("query"));
            if (query.SearchClasses == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("query", "query.SearchClasses can not be null"));
            if (null == relatedClassAccessor)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("relatedClassAccessor"));

            IECSchema schema = null;
            IList<IECSchema> schemas = GetSearchClassSchemas(query);
            // If there is only one search class then see if the related schema name is blank
            // or is same as the search class schema name
            if (query.SearchClasses.Count == 1)
                {
                schema = schemas[0];
                }
            else
                {
                IECSchema relationshipSchema = null;
                IECSchema relatedClassSchema = null;
                GetRelatedClassSpecifierSchemas(schemas, relatedClassAccessor, out relationshipSchema, out relatedClassSchema);
                if (null != relationshipSchema)
                    schema = relationshipSchema;
                else
                    schema = relatedClassSchema;
                }

            if (null == schema)
                throw ThrowingPolicy.Apply(new ECObjectsException.SchemaNotFound("RelatedClassAccessorString does not contain schema definition"));

            List<RelatedClassSpecifier> relatedClassSpecifiers;
            ECRelationshipUtility.ParseRelatedClassAccessor (relatedClassAccessor, schema, schemaContext, out relatedClassSpecifiers);

            //verify that the type of relationship can belong to all of the query's SearchClasses.
            if (!ECClassHelper.IsRelationshipClassCommon (query.Classes, relatedClassSpecifiers[0]))
                throw ThrowingPolicy.Apply (new ProgrammerException ("RelationshipClasses must be common to all SearchClasses"));

            IECClass contextClass;
            SelectCriteria currentCriteria = query.SelectClause;
            ConstructRelatedSelectCriteria (relatedClassSpecifiers, out contextClass, ref currentCriteria);

            // The flag is set on the last criteria in the path only; the intermediate criteria
            // keep false from when they were created.
            currentCriteria.SelectAllProperties = selectAllProperties;
            }

        /// <summary>
        /// Add a SelectCriterion for all related instances for first SearchClass for the related query.
        /// </summary>
        /// <param name="query">An ECQuery cannot be null.</param>
        /// <param name="selectAllProperties">If true, any existing WhereCriteria in the related query will be removed.</param>
        /// <param name="maxDepth">
        /// The maximum depth to search based on the relationship. A value of -1 implies infinite depth, while a value of 
        /// 1 implies no recursion and a value of 0 implies this search is not to be performed.
        /// </param>
        public static void SelectAllRelatedInstances(ECQuery query, bool selectAllProperties, int maxDepth)
            {
            SelectAllRelatedInstances(query, selectAllProperties, maxDepth, true);
            }

        /// <summary>
        /// Adds all related instances for all SearchClasses of the supplied query.
        /// </summary>
        /// <param name="query">An ECQuery cannot be null.</param>
        /// <param name="selectAllProperties">If true, any existing WhereCriteria in the related query will be removed.</param>
        /// <param name="maxDepth">
        /// The maximum depth to search based on the relationship. A value of -1 implies infinite depth, while a value of 
        /// 1 implies no recursion and a value of 0 implies this search is not to be performed.
        /// </param>
        /// <param name="removeInverseJSpaceRelatedCriteria">Removes secondary relationship criteria for JSpace schemas</param>
        public static void SelectAllRelatedInstances(ECQuery query, bool selectAllProperties, int maxDepth, bool removeInverseJSpaceRelatedCriteria)
            {
            if (null == query)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("query"));

            if (query.SearchClasses == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("query", "query.SearchClasses can not be null"));

            IList<IECSchema> searchClassSchemas = QueryHelper.GetSearchClassSchemas(query);
            foreach (IECSchema schema in searchClassSchemas)
                {
                SelectAllRelatedInstances(query, schema, selectAllProperties, maxDepth, removeInverseJSpaceRelatedCriteria);
                }
            }

        /// <summary>
        /// Adds all related instances for a class in the given schema for all SearchClasses of the supplied query.
        /// </summary>
        /// <param name="query">An ECQuery cannot be null.</param>
        /// <param name="schema">Only follow relationships to classes in or derived from the specified schema.</param>
        /// <param name="selectAllProperties">If true, any existing WhereCriteria in the related query will be removed.</param>
        /// <param name="maxDepth">
        /// The maximum depth to search based on the relationship. A value of -1 implies infinite depth, while a value of 
        /// 1 implies no recursion and a value of 0 implies this search is not to be performed.
        /// </param>
        public static void SelectAllRelatedInstances(ECQuery query, IECSchema schema, bool selectAllProperties, int maxDepth)
            {
            SelectAllRelatedInstances(query, schema, selectAllProperties, maxDepth, true);
            }

        /// <summary>
        /// Adds all related instances for all SearchClasses and the specified schema for the supplied query.
        /// </summary>
        /// <param name="query">An ECQuery cannot be null.</param>
        /// <param name="schema">Only follow relationships to classes in or derived from the specified schema.</param>
        /// <param name="selectAllProperties">If true, any existing WhereCriteria in the related query will be removed.</param>
        /// <param name="maxDepth">
        /// The maximum depth to search based on the relationship. A value of -1 implies infinite depth, while a value of 
        /// 1 implies no recursion and a value of 0 implies this search is not to be performed.
        /// </param>
        /// <param name="removeInverseJSpaceRelatedCriteria">Removes secondary relationship criteria for JSpace schemas</param>
        public static void SelectAllRelatedInstances (ECQuery query, IECSchema schema, bool selectAllProperties, int maxDepth, bool removeInverseJSpaceRelatedCriteria)
            {
            if (null == query)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("query"));

            if (query.SearchClasses == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("query", "query.SearchClasses can not be null"));

            // One stack is shared across all search classes; each walk pops everything it pushes,
            // so the stack is empty again before the next search class.
            Stack<IECClass> classStack = new Stack<IECClass> ();

            // Get the list of related ecclasses
            foreach(SearchClass currents in query.SearchClasses )
            {
                SelectAllRelatedInstances (null, null, currents.Class, currents.IsPolymorphic, query.SelectClause, schema, selectAllProperties, maxDepth, classStack, "");
            }

            // Removal runs once after every search class has been walked so duplicates added by
            // different search classes are also found.
            if (removeInverseJSpaceRelatedCriteria)
                RemoveInverseJSpaceRelatedCriteria(query);
            }

        /// <summary>
        /// Adds all related instances for first SearchClass for the related query.
        /// Does not include logically related instances
        /// </summary>
        /// <param name="query">An ECQuery cannot be null.</param>
        /// <param name="connection">A connection to check the selectable hints against.</param>
        /// <param name="selectAllProperties">If true, any existing WhereCriteria in the related query will be removed.</param>
        /// <param name="maxDepth">
        /// The maximum depth to search based on the relationship. A value of -1 implies infinite depth, while a value of 
        /// 1 implies no recursion and a value of 0 implies this search is not to be performed.
        /// </param>
        public static void SelectAllRelatedInstances(ECQuery query, RepositoryConnection connection, bool selectAllProperties, int maxDepth)
            {
            SelectAllRelatedInstances(query, connection, selectAllProperties, maxDepth, true);
            }

        /// <summary>
        /// Adds all related instances for all SearchClasses of the supplied query.
        /// Does not include logically related instances
        /// </summary>
        /// <param name="query">An ECQuery cannot be null.</param>
        /// <param name="connection">A connection to check the selectable hints against.</param>
        /// <param name="selectAllProperties">If true, any existing WhereCriteria in the related query will be removed.</param>
        /// <param name="maxDepth">
        /// The maximum depth to search based on the relationship. A value of -1 implies infinite depth, while a value of 
        /// 1 implies no recursion and a value of 0 implies this search is not to be performed.
        /// </param>
        /// <param name="removeInverseJSpaceRelatedCriteria">Removes secondary relationship criteria for JSpace schemas</param>
        public static void SelectAllRelatedInstances(ECQuery query, RepositoryConnection connection, bool selectAllProperties, int maxDepth, bool removeInverseJSpaceRelatedCriteria)
            {
            if (null == query)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("query"));

            if (query.SearchClasses == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("query", "query.SearchClasses can not be null"));

            if(null==connection)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));

            IList<IECSchema> searchClassSchemas = QueryHelper.GetSearchClassSchemas(query);
            foreach (IECSchema schema in searchClassSchemas)
                {
                SelectAllRelatedInstances(query, connection, schema, selectAllProperties, maxDepth, removeInverseJSpaceRelatedCriteria);
                }
            }

        /// <summary>
        /// Adds all related instances for all SearchClasses of the supplied query.
        /// Does not include logically related instances
        /// </summary>
        /// <param name="query">An ECQuery cannot be null.</param>
        /// <param name="connection">A connection to check the selectable hints against.</param>
        /// <param name="selectAllProperties">If true, any existing WhereCriteria in the related query will be removed.</param>
        /// <param name="depth">
        /// The maximum depth to search based on the relationship. A value of -1 implies infinite depth, while a value of 
        /// 1 implies no recursion and a value of 0 implies this search is not to be performed.
        /// </param>
        public static void SelectLogicalChildInstances(ECQuery query, RepositoryConnection connection, bool selectAllProperties, int depth)
            {
            if (null == query)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("query"));

            if (query.SearchClasses == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("query", "query.SearchClasses can not be null"));

            if(null==connection)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));

            IList<IECSchema> searchClassSchemas = QueryHelper.GetSearchClassSchemas(query);
            foreach (IECSchema schema in searchClassSchemas)
                {
                // A fresh stack and cache are made for each schema; unlike the walks for all
                // related instances, the inverse criteria are always removed here.
                Stack<IECClass> classStack = new Stack<IECClass>();
                Dictionary<IECSchema, Dictionary<IECClass, bool>> connectionSelectableClasses = new Dictionary<IECSchema, Dictionary<IECClass, bool>>();
                foreach (SearchClass searchClass in query.SearchClasses)
                    {
                    SelectLogicalChildInstances(connection, connectionSelectableClasses, searchClass.Class, searchClass.IsPolymorphic, query.SelectClause, schema, selectAllProperties, depth, classStack, "");
                    }
                }

            RemoveInverseJSpaceRelatedCriteria(query);
            }

        /// <summary>
        /// Like the walk for all related instances but follows only Embedding and Holding
        /// relationships, and only in their strength direction. This version pushes ecClass while
        /// its relationships are visited but never the relationship, so a class already on the
        /// current path is not followed again.
        /// </summary>
        private static void SelectLogicalChildInstances(RepositoryConnection connection, Dictionary<IECSchema, Dictionary<IECClass, bool>> connectionSelectableClasses, IECClass ecClass, bool isPolymorphic, SelectCriteria selectCriteria, IECSchema schema, bool selectAllProperties, int maxDepth, Stack<IECClass> classStack, string padding)
            {
            // Zero or less ends the processing
            if (maxDepth == 0)
                return;
            // Reduce max depth for the next round of searching
            if (maxDepth > 0)
                maxDepth--;

            if (0 == classStack.Count)
                s_log.trace ("Selecting all related instances for " + ecClass.Name + " to depth " + maxDepth);

            // Track classes we've seen already to avoid infinite loops
            if (classStack.Contains(ecClass))
                return;

            classStack.Push(ecClass);

            Dictionary<IECClass, bool> schemaSelectableClsses = GetSelectableClassesForSchema(connection, schema, connectionSelectableClasses);

            IECRelationshipClass[] allRelationshipClasses = schema.GetRelationshipClasses();

            foreach (IECRelationshipClass relationship in allRelationshipClasses)
                {
                // Skip classes we've seen already to avoid infinite loops
                if (!classStack.Contains(relationship) && IsClassSelectable(relationship, schemaSelectableClsses))
                    {
                    if (relationship.Strength == StrengthType.Embedding || relationship.Strength == StrengthType.Holding)
                        {
                        if (relationship.StrengthDirection == RelatedInstanceDirection.Forward)
                            {
                            // Check if the source side has any related constraint
                            if (ECClassHelper.IsClassSupported(ecClass, isPolymorphic, relationship, RelationshipEndpoint.Source))
                                {
                                SelectAllRelatedInstancesViaRelation(connection, connectionSelectableClasses, relationship, relationship.Target, RelatedInstanceDirection.Forward, ecClass, selectCriteria, schema, selectAllProperties, maxDepth, classStack, padding, true);
                                }
                            }
                        else
                            {
                            // Check if the target side has any related constraint
                            if (ECClassHelper.IsClassSupported(ecClass, isPolymorphic, relationship, RelationshipEndpoint.Target))
                                {
                                SelectAllRelatedInstancesViaRelation(connection, connectionSelectableClasses, relationship, relationship.Source, RelatedInstanceDirection.Backward, ecClass, selectCriteria, schema, selectAllProperties, maxDepth, classStack, padding, true);
                                }
                            }
                        }
                    }
                }
            classStack.Pop();
            }

        /// <summary>
        /// Adds all related instances for a class in the given schema for all SearchClasses of the supplied query.
        /// Does not include logically related instances
        /// </summary>
        /// <param name="query">An ECQuery cannot be null.</param>
        /// <param name="connection">A connection to check the selectable hints against.</param>
        /// <param name="schema">Only follow relationships to classes in or derived from the specified schema.</param>
        /// <param name="selectAllProperties">If true, any existing WhereCriteria in the related query will be removed.</param>
        /// <param name="maxDepth">
        /// The maximum depth to search based on the relationship. A value of -1 implies infinite depth, while a value of 
        /// 1 implies no recursion and a value of 0 implies this search is not to be performed.
        /// </param>
        public static void SelectAllRelatedInstances(ECQuery query, RepositoryConnection connection, IECSchema schema, bool selectAllProperties, int maxDepth)
            {
            SelectAllRelatedInstances(query, connection, schema, selectAllProperties, maxDepth, true);
            }

        /// <summary>
        /// Adds all related instances for a class in the given schema for all SearchClasses of the supplied query.
        /// Does not include logically related instances
        /// </summary>
        /// <param name="query">An ECQuery cannot be null.</param>
        /// <param name="connection">A connection to check the selectable hints against.</param>
        /// <param name="schema">Only follow relationships to classes in or derived from the specified schema.</param>
        /// <param name="selectAllProperties">If true, any existing WhereCriteria in the related query will be removed.</param>
        /// <param name="maxDepth">
        /// The maximum depth to search based on the relationship. A value of -1 implies infinite depth, while a value of 
        /// 1 implies no recursion and a value of 0 implies this search is not to be performed.
        /// </param>
        /// <param name="removeInverseJSpaceRelatedCriteria">Removes secondary relationship criteria for JSpace schemas</param>
        public static void SelectAllRelatedInstances (ECQuery query, RepositoryConnection connection, IECSchema schema, bool selectAllProperties, int maxDepth, bool removeInverseJSpaceRelatedCriteria)
            {
            if (null == query)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("query"));

            if (query.SearchClasses == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("query", "query.SearchClasses can not be null"));

            if (null == connection)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));

            Stack<IECClass> classStack = new Stack<IECClass> ();
            Dictionary<IECSchema, Dictionary<IECClass, bool>> connectionSelectableClasses = new Dictionary<IECSchema, Dictionary<IECClass, bool>> ();

            // Get the list of related ecclasses
            foreach (SearchClass currents in query.SearchClasses)
            {
                SelectAllRelatedInstances (connection, connectionSelectableClasses, currents.Class, currents.IsPolymorphic, query.SelectClause, schema, selectAllProperties, maxDepth, classStack, "");
            }

            if (removeInverseJSpaceRelatedCriteria)
                RemoveInverseJSpaceRelatedCriteria(query);
            }

        /// <summary>
        /// Returns null when there is no connection, which IsClassSelectable treats as every class
        /// being selectable. Otherwise the selectable set for each schema is fetched from the
        /// persistence service once and cached in the dictionary the caller passes in, so each
        /// schema costs two service calls at most per top-level call.
        /// </summary>
        private static Dictionary<IECClass, bool> GetSelectableClassesForSchema(RepositoryConnection connection, IECSchema schema, Dictionary<IECSchema, Dictionary<IECClass, bool>> connectionSelectableClasses)
            {
            if (null == connection)
                return null;

            Dictionary<IECClass, bool> schemaSelectableClsses;
            if (!connectionSelectableClasses.TryGetValue(schema, out schemaSelectableClsses))
                {
                schemaSelectableClsses = new Dictionary<IECClass, bool>();
                connectionSelectableClasses[schema] = schemaSelectableClsses;
                List<IECSchema> schemaList = new List<IECSchema>() { schema };

                // Classes carrying either the Selectable or the SelectablePolymorphically
                // assertion are both counted as selectable; the bool value is always true and only
                // the key is read.
                IEnumerable<IECClass> hintBasedClasses = PersistenceServiceFactory.GetService().GetClassesSupportingPolicyAssertions(connection, schemaList, null, PersistenceServicePolicy.PolicyAssertionNames.Selectable);
                foreach (IECClass ecClass in hintBasedClasses)
                    schemaSelectableClsses[ecClass] = true;

                hintBasedClasses = PersistenceServiceFactory.GetService().GetClassesSupportingPolicyAssertions(connection, schemaList, null, PersistenceServicePolicy.PolicyAssertionNames.SelectablePolymorphically);
                foreach (IECClass ecClass in hintBasedClasses)
                    schemaSelectableClsses[ecClass] = true;

                }
            return schemaSelectableClsses;
            }

        private static bool IsClassSelectable(IECClass ecClass, Dictionary<IECClass, bool> schemaSelectableClsses)
            {
            if (null == schemaSelectableClsses || schemaSelectableClsses.ContainsKey(ecClass))
                return true;
            
            return false;
            }

        /// <summary>
        /// Depth-first walk over every relationship in the schema that touches ecClass on either
        /// end. The stack holds the classes and relationships on the current path, so a class or
        /// relationship already on the path is not followed again, which stops cycles.
        /// </summary>
        private static void SelectAllRelatedInstances(RepositoryConnection connection, Dictionary<IECSchema, Dictionary<IECClass, bool>> connectionSelectableClasses, IECClass ecClass, bool isPolymorphic, SelectCriteria selectCriteria, IECSchema schema, bool selectAllProperties, int maxDepth, Stack<IECClass> classStack, string padding)
            {
            // Zero or less ends the processing
            if (maxDepth == 0)
                return;
            // Reduce max depth for the next round of searching
            if (maxDepth > 0)
                maxDepth--;

            // The trace is written only at the top of a walk, when nothing has been pushed yet.
            if (0 == classStack.Count)
                s_log.trace ("Selecting all related instances for " + ecClass.Name + " to depth " + maxDepth);

            // Track classes we've seen already to avoid infinite loops
            if (classStack.Contains(ecClass))
                return;

            // The class must be pushed before its relationships are visited and popped at the end,
            // so a class is blocked only while it is on the current path and can be reached again
            // by another branch.
            classStack.Push(ecClass);

            Dictionary<IECClass, bool> schemaSelectableClsses = GetSelectableClassesForSchema(connection, schema, connectionSelectableClasses);

            IECRelationshipClass[] allRelationshipClasses = schema.GetRelationshipClasses();

            foreach (IECRelationshipClass relationship in allRelationshipClasses)
                {
                // Skip classes we've seen already to avoid infinite loops
                if (!classStack.Contains(relationship) && IsClassSelectable(relationship, schemaSelectableClsses))
                    {
                    // The relationship stays on the stack during both directions so recursion
                    // cannot take the same relationship back the other way.
                    classStack.Push(relationship);
                    // Check if the source side has any related constraint
                    if (ECClassHelper.IsClassSupported (ecClass, isPolymorphic, relationship, RelationshipEndpoint.Source))
                        {
                        SelectAllRelatedInstancesViaRelation(connection, connectionSelectableClasses, relationship, relationship.Target, RelatedInstanceDirection.Forward, ecClass, selectCriteria, schema, selectAllProperties, maxDepth, classStack, padding, false);
                        }

                    // Check if the target side has any related constraint
                    if (ECClassHelper.IsClassSupported (ecClass, isPolymorphic, relationship, RelationshipEndpoint.Target))
                        {
                        SelectAllRelatedInstancesViaRelation(connection, connectionSelectableClasses, relationship, relationship.Source, RelatedInstanceDirection.Backward, ecClass, selectCriteria, schema, selectAllProperties, maxDepth, classStack, padding, false);
                        }

                    classStack.Pop();
                    }

                }
            classStack.Pop();
            }

        /// <summary>
        /// For each class at the far end of the constraint that is selectable in its own schema,
        /// adds or reuses the related select criteria and recurses from that class with the related
        /// criteria as the new parent.
        /// </summary>
        static private void SelectAllRelatedInstancesViaRelation(RepositoryConnection connection, Dictionary<IECSchema, Dictionary<IECClass, bool>> connectionSelectableClasses, IECRelationshipClass relationshipClass, IECRelationshipConstraint constraint,
            RelatedInstanceDirection relationDirection, IECClass ecClass, SelectCriteria selectCriteria, IECSchema schema,
            bool selectAllProperties, int maxDepth, Stack<IECClass> classStack, string padding, bool selectOnlyLogicalChildren)
            {
            foreach (IECRelationshipConstraintClass constraintClass in constraint.GetClasses())
                {
                Dictionary<IECClass, bool> constraintSchemaSelectableClsses = GetSelectableClassesForSchema(connection, constraintClass.Class.Schema, connectionSelectableClasses);
                if (IsClassSelectable(constraintClass.Class, constraintSchemaSelectableClsses))
                    {
                    IECClass currentClass = ecClass;
                    SelectCriteria currentCriteria = selectCriteria;
                    RelatedClassSpecifier specifier = new RelatedClassSpecifier(relationshipClass, relationDirection, constraintClass.Class);
                    s_log.trace(padding + specifier.ToString());
                    // An existing criteria with the same relationship, direction and related class
                    // is reused, so walking again from several search classes does not add
                    // duplicate branches.
                    ConstructRelatedSelectCriteria(specifier, out currentClass, ref currentCriteria);

                    // This overwrites the flag on a reused criteria as well, so any properties
                    // chosen earlier on that branch stop being limited to the explicit list when
                    // selectAllProperties is true.
                    currentCriteria.SelectAllProperties = selectAllProperties;

                    // Only set if polymorphic is true
                    bool isPolymorphic = false;
                    RelatedInstanceSelectCriteria relatedCriteria = currentCriteria as RelatedInstanceSelectCriteria;
                    // The recursion is polymorphic only when the constraint is; the search class's
                    // own polymorphic flag is not carried down.
                    if (constraint.IsPolymorphic && null != relatedCriteria)
                        {
                        isPolymorphic = true;
                        relatedCriteria.RelatedClassSpecifier.IsRelatedPolyMorphic = isPolymorphic;
                        }

                    if (selectOnlyLogicalChildren)
                        SelectLogicalChildInstances(connection, connectionSelectableClasses, currentClass, isPolymorphic, currentCriteria, schema, selectAllProperties, maxDepth, classStack, padding + "    ");
                    else
                        SelectAllRelatedInstances(connection, connectionSelectableClasses, currentClass, isPolymorphic, currentCriteria, schema, selectAllProperties, maxDepth, classStack, padding + "    ");
                    }
                }
            }

        /// <summary>
        /// Every key is compared with every search class, so the result is true only when each key
        /// matches all the search classes; an empty key set is always valid.
        /// </summary>
        private static bool ValidECKeyExpression(IList<IECClass> searchClasses, ECKeyExpression eckeyExpression)
            {
            foreach (ECKey key in eckeyExpression.ECKeySet)
                {
                foreach (IECClass ecClass in searchClasses)
                    {
                    if (ecClass.Name != key.ClassName || ecClass.Schema.Name != key.SchemaName)
                        return false;
                    }
                }
            return true;
            }

        /// <summary>
        /// Reads one LogicalOperator and moves the index past it; any other object at the index
        /// throws, so operators and expressions must strictly alternate.
        /// </summary>
        private static LogicalOperator ReadLogicalOperator(object[] propertyExpressions, ref int index)
            {
            if (null == propertyExpressions)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("propertyExpressions"));

            if (index >= propertyExpressions.Length)
                throw ThrowingPolicy.Apply (new ArgumentOutOfRangeException ("index"));

            if (!(propertyExpressions[index] is LogicalOperator))
                throw ThrowingPolicy.Apply (new ProgrammerException ("The object at index " + index + " is not a LogicalOperator"));

            // The post-increment returns the item at the old index and leaves index pointing to
            // the next element.
            return (LogicalOperator)propertyExpressions[index++];
            }

        /// <summary>
        /// Reads one triple of property, relational operator and value starting at index, and moves
        /// index three places on.
        /// </summary>
        private static PropertyExpression ReadPropertyExpression(IList<IECClass> searchClasses, object[] propertyExpressions, ref int index)
            {
            if (null == searchClasses)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("searchClasses"));

            if (null == propertyExpressions)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("propertyExpressions"));

            // At least three elements must remain from index; for a length of 5, index 2 is the
            // last valid start.
            if (index > propertyExpressions.Length - 3)
                throw ThrowingPolicy.Apply (new ProgrammerException ("Index " + index + " can not point to the start of a property expression."));

            if (!(propertyExpressions[index + 1] is RelationalOperator))
                throw ThrowingPolicy.Apply (new ProgrammerException ("Index " + index + " does not point to the start of a valid property expression."));

            //it is a presentation criteria description i.e. "PostalAddress:Street"
            IECProperty property = propertyExpressions[index] as IECProperty;
            //Sometimes we might want to query properties that is not included in our original search classes, for example, query on all the container for any file that
            //has a certain name. the file class might not has container property, if the container class is a common one, then it should still be eligible criteria for
            //the our query for Containers. In the above situation we should not throw out the query, which this code does.
            if (null == property)
                {
                // When the first element is not an IECProperty, its text is looked up as a
                // property name on the first search class only, and the found property must then
                // exist on all search classes.
                property = searchClasses[0][propertyExpressions[index].ToString()];
                if(null == property)
                    {
                    throw ThrowingPolicy.Apply (new ECObjectsException.PropertyNotFound(propertyExpressions[index].ToString()));
                    }
                //The property must be common to all search classes, because at some point 
                //in the query we need to put the search property and search values into where clause, currently there is no way for us to determine which class
                //this search property belongs to, therefore it might fail in the process of abovement.
                if (!ECClassHelper.Contains(searchClasses, property))
                    throw ThrowingPolicy.Apply (new ProgrammerException ("Property not common to all classes."));
                }
            
            RelationalOperator relationalOperator = (RelationalOperator)propertyExpressions[index + 1];

            PropertyExpression pe;

            object value = propertyExpressions[index + 2];

            // Properties and property values are passed through as they are, numeric primitives
            // keep their boxed type, and anything else is turned into text with ToString; a null
            // value throws at ToString.
            if (value is IECProperty)
                pe = new PropertyExpression(relationalOperator, property, (IECProperty)propertyExpressions[index + 2]);
            else if (value is IECPropertyValue)
                pe = new PropertyExpression(relationalOperator, property, (IECPropertyValue)propertyExpressions[index + 2]);
            else if (value is double || value is float || value is long || value is int || value is short)
                pe = new PropertyExpression(relationalOperator, property, value);
            else
                pe = new PropertyExpression(relationalOperator, property, value.ToString());

            index = index + 3;

            return pe;
            }

        /// <summary>
        /// Walks the expression list in order: key, instance-id and moniker expressions are added
        /// as they are, and every other position must start a property triple that may be followed
        /// by a logical operator.
        /// </summary>
        private static void WherePropertyExpressions(IList<IECClass> searchClasses, WhereCriteria whereClause, params object[] propertyExpressions)
            {
            if (null == searchClasses)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("searchClasses"));

            if (null == whereClause)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("whereClause"));

            if (null == propertyExpressions)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("propertyExpressions"));

            int index = 0;

            LogicalOperator? nextLogicalOp = null;

            //first property may begin with a logical operator.
            if (propertyExpressions[0] is LogicalOperator)
                nextLogicalOp = ReadLogicalOperator(propertyExpressions, ref index);

            while (index < propertyExpressions.Length)
                {
                if (propertyExpressions[index] is ECKeyExpression)
                    {
                    // The key set must name exactly the search class, by name and schema, for
                    // every key; with several search classes any key fails unless all the classes
                    // share that name and schema.
                    if (ValidECKeyExpression (searchClasses, propertyExpressions[index] as ECKeyExpression))
                        {
                        whereClause.Add ((ECKeyExpression)propertyExpressions[index]);
                        index++;
                        }
                    else
                        throw ThrowingPolicy.Apply (new ProgrammerException (" This ECKeyExpression is not valid for this ECQuery."));
                    }
                else if (propertyExpressions[index] is ECInstanceIdExpression)
                    {
                    // Instance ids carry no class, so they are accepted only when there is a
                    // single search class.
                    if (searchClasses.Count == 1)
                        {
                        whereClause.Add ((ECInstanceIdExpression)propertyExpressions[index]);
                        index++;
                        }
                    else
                        throw ThrowingPolicy.Apply (new ProgrammerException (" ECInstanceIdExpressions not valid for multi-class queries."));
                    }
                else if (propertyExpressions[index] is MonikerExpression)
                    {
                    whereClause.Add ((MonikerExpression)propertyExpressions[index]);
                    index++;
                    }
                else
                    {
                    PropertyExpression pe = ReadPropertyExpression(searchClasses, propertyExpressions, ref index);
                    whereClause.Add (pe);

                    // The operator read after the previous triple, or the leading one, links this
                    // expression to the one before it; key, id and moniker entries never read or
                    // consume an operator.
                    if (nextLogicalOp.HasValue)
                        whereClause.SetLogicalOperatorBefore (whereClause.Count - 1, nextLogicalOp.Value);

                    // A trailing operator is required between triples; anything else after a
                    // triple throws in ReadLogicalOperator.
                    if (index < propertyExpressions.Length)
                        nextLogicalOp = ReadLogicalOperator(propertyExpressions, ref index);
                    }

                }
            }

        /// <summary>
        /// Add a new RelatedCriterion criteria with the supplied ECRelationshipSpecifier values, and then
        /// add a where criteria that searches that class for the supplied list of instance ids.
        /// </summary>
        public static void WhereRelatedToSpecificInstances(ECQuery query, IECRelationshipClass relatedVia, bool isRelationshipPolymorphic, RelatedInstanceDirection instanceRelationshipDirection, IECClass objectOfClass, bool isRelatedPolyMorphic, params string[] relatedInstanceIds)
            {
            if (null == query)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("query"));

            if (null == relatedVia)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("relatedVia"));

            if (null == objectOfClass)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("objectOfClass"));

            if (null == relatedInstanceIds)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("relatedInstanceIds"));
            
            RelatedClassSpecifier specifier = new RelatedClassSpecifier(relatedVia, instanceRelationshipDirection, objectOfClass);
                                                                        
            if (!ECClassHelper.IsRelationshipClassCommon (query.Classes, specifier))
                throw ThrowingPolicy.Apply (new ProgrammerException ("RelationshipClasses must be common to all SearchClasses"));

            // The common-relationship check uses a plain specifier, while the criterion itself
            // carries the two polymorphic flags given by the caller.
            QueryRelatedClassSpecifier querySpecifier = new QueryRelatedClassSpecifier(relatedVia, isRelationshipPolymorphic, instanceRelationshipDirection, objectOfClass, isRelatedPolyMorphic);
                                                                                       
            WhereCriteria whereCriteria = new WhereCriteria ();
            // The ids constrain the related end, not the queried class; an empty array is accepted
            // and gives an id expression with no ids.
            whereCriteria.Add (new ECInstanceIdExpression (relatedInstanceIds));

            RelatedCriterion relatedCriterion = new RelatedCriterion(querySpecifier, whereCriteria);

            query.WhereClause.Add (relatedCriterion);
            }

        /// <summary>
        /// Calls WhereRelatedToSpecificInstances(query, relatedVia, false, instanceRelationshipDirection, objectOfClass, false,  relatedInstanceIds);
        /// </summary>
        public static void WhereRelatedToSpecificInstances (ECQuery query, IECRelationshipClass relatedVia, RelatedInstanceDirection instanceRelationshipDirection, IECClass objectOfClass, params string[] relatedInstanceIds)
            {
            WhereRelatedToSpecificInstances (query, relatedVia, false, instanceRelationshipDirection, objectOfClass, false, relatedInstanceIds);
            }

        ///<summary>
        /// This method can be used to add property expressions to the where clause of the query without the caller needing the
        ///     relevant EC classes
        ///
        /// The paramaters to this method are: a series of expressions in Reverse Polish notation. 
        ///     WherePropertyExpressions (query, 
        ///         IECProperty, RelationalOperator, object, LogicalOperator, ECKeyExpression, LogicalOperator, IECProperty, RelationalOperator, IECPropertyValue);
        /// where: 
        ///     query is a valid ECQuery
        ///     IECProperty, RelationalOperator, object - a valid IECProperty on the SearchClass of the ECQuery followed by 
        ///         a relational operator and a value to look for on that IECProperty.
        ///     LogicalOperator - an optional logical operator, if provided this will be joined to the next where criterion 
        ///     ECKeyExpression - an ECKeyExpression to add to the query's where criteria.  The ECKeyExpression must be valid against
        ///         the query's SearchClass (i.e. must be an ECKeyExpression on the ECSearch class.)
        /// </summary>
        public static void WherePropertyExpressions (ECQuery query, params object[] propertyExpressions)
            {
            if (null == query)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("query"));

            List<IECClass> searchClasses = new List<IECClass> (query.Classes);

            WherePropertyExpressions (searchClasses, query.WhereClause, propertyExpressions);
            }

        /// <summary>
        /// Builds a chain of nested related criteria, one level per specifier in the accessor, and
        /// applies the property expressions to the innermost level, whose criterion is returned.
        /// </summary>
        public static RelatedCriterion WhereRelatedAccessorPropertyExpressions (ECQuery query, object schemaContext, IECSchema defaultSchema, string relatedClassAccessor, params object[] propertyExpressions)
            {
            List<RelatedClassSpecifier> ReturnValue;
            ECRelationshipUtility.ParseRelatedClassAccessor (relatedClassAccessor, defaultSchema, schemaContext, out ReturnValue);

            if (0 == ReturnValue.Count)
                throw ThrowingPolicy.Apply (new ArgumentException ("Relationship specifiers could not be parsed", "relatedClassAccessor"));

            RelatedCriterion newRelatedCriterion = null;
            WhereCriteria whereCriteria = query.WhereClause;

            foreach (RelatedClassSpecifier specifier in ReturnValue)
                {
                newRelatedCriterion =
                    new RelatedCriterion(new QueryRelatedClassSpecifier(specifier.RelationshipClass, specifier.RelatedDirection, specifier.RelatedClass), new WhereCriteria());
                whereCriteria.Add (newRelatedCriterion);
                // Each new criterion is placed inside the previous one's where criteria, so the
                // chain follows the path of the accessor.
                whereCriteria = newRelatedCriterion.RelatedWhereCriteria;
                }

            // The check runs after the chain has already been added to the query's where clause,
            // so on failure the query has been changed before the exception is thrown.
            if (!ECClassHelper.IsRelationshipClassCommon (query.Classes, ReturnValue[0]))
                throw ThrowingPolicy.Apply (new ProgrammerException ("RelationshipClasses must be common to all SearchClasses"));

            IList<IECClass> searchClasses = new List<IECClass>();
            // Property expressions resolve against the last related class in the path, the class
            // whose instances the innermost criterion filters.
            searchClasses.Add(ReturnValue[ReturnValue.Count - 1].RelatedClass); //valid for all of them => last one cannot be null

            WherePropertyExpressions(searchClasses, newRelatedCriterion.RelatedWhereCriteria, propertyExpressions);
            
            return newRelatedCriterion;
            }

        /// <summary>
        /// Use the supplied relationship class, direction, and related class to form a related constraint such that
        /// any additional property expressions are used to further query the related class 
        /// </summary>
        public static RelatedCriterion WhereRelatedAccessorPropertyExpressions (ECQuery query, IECSchema defaultSchema, string relatedClassAccessor, params object[] propertyExpressions)
            {
            return WhereRelatedAccessorPropertyExpressions (query, null, defaultSchema, relatedClassAccessor, propertyExpressions);
            }
        
        /// <summary>
        /// The relationship must be common to all search classes; the property expressions are
        /// built against the related class and the criterion is added to the caller's criteria only
        /// after all of them have parsed.
        /// </summary>
        private static RelatedCriterion  WhereRelatedPropertyExpressions (WhereCriteria criteria, IECSchema defaultSchema, 
            object schemaContext, string relationshipClass, RelatedInstanceDirection relationshipDirection, string relatedClass,
            IEnumerable<IECClass> searchClasses, params object[] propertyExpressions)
            {
            QueryRelatedClassSpecifier relatedClassSpecifier = new QueryRelatedClassSpecifier(defaultSchema, schemaContext, relationshipClass, relationshipDirection, relatedClass);
            RelatedCriterion newRelatedCriterion = new RelatedCriterion(relatedClassSpecifier, new WhereCriteria ());
                
            //Make sure for the relationship class you are looking for is common to all of your query classes.
            if (!ECClassHelper.IsRelationshipClassCommon(searchClasses, relatedClassSpecifier))
                throw ThrowingPolicy.Apply (new ProgrammerException ("RelationshipClasses must be common to all SearchClasses"));

            IList<IECClass> classesToSearch = new List<IECClass>();
            classesToSearch.Add(relatedClassSpecifier.RelatedClass);
            
            WherePropertyExpressions(classesToSearch, newRelatedCriterion.RelatedWhereCriteria, propertyExpressions);

            criteria.Add (newRelatedCriterion);
            
            return newRelatedCriterion;
            }

        /// <summary>
        /// Use the supplied relationship class, direction, and related class to form a related constraint such that
        /// any additioanl property expressions are used to further query the related class 
        /// </summary>
        public static RelatedCriterion  WhereRelatedPropertyExpressions (ECQuery query, IECSchema defaultSchema, 
            string relationshipClass, RelatedInstanceDirection relationshipDirection, string relatedClass,
            params object[] propertyExpressions)
            {
            return WhereRelatedPropertyExpressions (query, defaultSchema, null, relationshipClass, relationshipDirection, relatedClass, propertyExpressions);
            }

        /// <summary>
        /// Use the supplied relationship class, direction, and related class to form a related constraint such that
        /// any additioanl property expressions are used to further query the related class 
        /// </summary>
        public static RelatedCriterion  WhereRelatedPropertyExpressions (ECQuery query, IECSchema defaultSchema,
            object schemaContext, string relationshipClass, RelatedInstanceDirection relationshipDirection, string relatedClass,
            params object[] propertyExpressions)
            {
            WhereCriteria criteria = query.WhereClause;
            RelatedCriterion newRelatedCriterion = WhereRelatedPropertyExpressions (criteria, defaultSchema, schemaContext, relationshipClass,
                relationshipDirection, relatedClass, query.Classes, propertyExpressions);
            
            return newRelatedCriterion;
            }

        /// <summary>
        /// Expands the query's SelectAllProperties into explicit selected properties, optionally also for the nested related criteria.
        /// </summary>
        /// <param name="query"></param>
        public static void ExpandSelectAllCriteria (ECQuery query, bool expandNestedSelectAll)
            {
            ExpandSelectAllCriteria (query, expandNestedSelectAll, false);
            }

        /// <summary>
        /// Expands the query's SelectAllProperties into explicit selected properties, optionally skipping polymorphic search classes
        /// and optionally also for the nested related criteria.
        /// </summary>
        /// <param name="query"></param>
        public static void ExpandSelectAllCriteria (ECQuery query, bool expandNestedSelectAll, bool skipPolymorphicClasses)
            {
            if (null == query)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("query"));

            // The flag is read and cleared before expansion; when it was already false nothing is
            // added at this level, though nested criteria can still be expanded.
            bool selectAllProperties = query.SelectClause.SelectAllProperties;
            query.SelectClause.SelectAllProperties = false;

            SelectCriteria criteria = query.SelectClause;

            if (selectAllProperties)
                {
                List<string> alreadyAdded = new List<string>();

                // Need to support select all properties against base class or all if polymorphic
                foreach (SearchClass searchClass in query.SearchClasses)
                    {
                    if (!searchClass.IsPolymorphic || !skipPolymorphicClasses)
                        {
                        // With skipPolymorphicClasses set, a polymorphic search class adds none of
                        // its properties even though the flag has already been cleared, so that
                        // class returns no properties.
                        foreach (IECProperty prop in searchClass.Class)
                            {
                            // Names are compared without case so a property present on several
                            // search classes is added once, from the first class that has it.
                            if (!alreadyAdded.Contains(prop.Name.ToUpperInvariant()))
                                {
                                alreadyAdded.Add(prop.Name.ToUpperInvariant());
                                criteria.SelectedProperties.Add(prop);
                                }
                            }
                        }
                    }

                // CodeGen uses select all related to see if a particular related property suuport select, and it expects SelectClause to be empty
                // after SelectAllProperties is set to false.  Hence ExpandSelectAllCriteria (expandNestedSelectAll) and recursion is not done for the
                // SelectClause.  Though that may be inconsistent with what is said about RelatedInstanceSelectCriteria, the return type of query results are dependent on SelectClause.
                // Hence, recursion over children RelatedInstanceSelectCriteria are done for SelectClause.SelectedRelatedInstances separately below.
                }

            if (expandNestedSelectAll)
                {
                foreach (RelatedInstanceSelectCriteria selectRelated in criteria.SelectedRelatedInstances)
                    ExpandSelectAllCriteria(selectRelated, expandNestedSelectAll, skipPolymorphicClasses);
                }
            }

        /// <summary>
        /// Determines if RelatedInstanceSelectCriteria contains a non empty SelectClause.  If yes then call ExpandSelectAllCriteria (false), if not then
        /// call ExpandSelectAllCriteria (true).
        /// </summary>
        /// <param name="relatedCriteria"></param>
        public static void ExpandSelectAllCriteria (RelatedInstanceSelectCriteria relatedCriteria, bool expandNestedSelectAll)
            {
            if (null == relatedCriteria)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("relatedCriteria"));

            // Nested criteria are expanded against the related class of their specifier, using its
            // related-polymorphic flag.
            ExpandSelectAllCriteria (relatedCriteria.RelatedClassSpecifier.RelatedClass, relatedCriteria.RelatedClassSpecifier.IsRelatedPolyMorphic, relatedCriteria, expandNestedSelectAll, false);
            }

        /// <summary>
        /// Determines if RelatedInstanceSelectCriteria contains a non empty SelectClause.  If yes then returns.  If not then
        /// adds each Select Class Property to the empty SelectClause.
        /// </summary>
        /// <param name="relatedCriteria"></param>
        public static void ExpandSelectAllCriteria (RelatedInstanceSelectCriteria relatedCriteria, bool expandNestedSelectAll, bool skipPolymorphicClasses)
            {
            if (null == relatedCriteria)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("relatedCriteria"));

            ExpandSelectAllCriteria (relatedCriteria.RelatedClassSpecifier.RelatedClass, relatedCriteria.RelatedClassSpecifier.IsRelatedPolyMorphic, relatedCriteria, expandNestedSelectAll, skipPolymorphicClasses);
            }

        /// <summary>
        /// Determines if RelatedInstanceSelectCriteria contains a non empty SelectClause.  If yes then returns.  If not then
        /// adds each ecClass's Property to the empty SelectClause.
        /// </summary>
        private static void ExpandSelectAllCriteria (IECClass ecClass, bool isClassPolymorphic, SelectCriteria criteria, bool expandNestedSelectAll, bool skipPolymorphicClasses)
            {
            if (null == ecClass)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("ecClass"));

            if (null == criteria)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("criteria"));

            // When the class is polymorphic and skipping is asked for, the criteria keeps
            // SelectAllProperties true instead of being expanded.
            if (criteria.SelectAllProperties)
                {
                // If we're not polymorphic, or we've not been told to skip polymorhphic classes,
                // expand our properties.
                if (!isClassPolymorphic || !skipPolymorphicClasses)
                    {
                    criteria.SelectAllProperties = false;

                    //we know that the EC Class implements the ienumerable interface, as per specified by EC spec
                    foreach (IECProperty ecProperty in ecClass)
                        criteria.SelectedProperties.Add(ecProperty);
                    }
                }

            if (expandNestedSelectAll)
                {
                // recursive step
                foreach (RelatedInstanceSelectCriteria selectRelated in criteria.SelectedRelatedInstances)
                    ExpandSelectAllCriteria(selectRelated, expandNestedSelectAll, skipPolymorphicClasses);
                }
            }

        /// <summary>
        /// Get the schemas referenced in an ECQuery excluding relationship schema and related class schemas
        /// </summary>
        /// <param name="query">The query</param>
        /// <returns>List of schemas referenced in the ECQuery</returns>
        static private IList<IECSchema> GetSearchClassSchemas(ECQuery query)
            {
            // The first schema in the list is that of the first search class, which is what the
            // single-class branches of SelectRelatedProperties take as their schema.
            IList<IECSchema> schemas = new List<IECSchema>();
            foreach (SearchClass searchClass in query.SearchClasses)
                {
                AddBaseClassSchemaToList(searchClass.Class, schemas);
                }
            return schemas;
            }

        /// <summary>
        /// Recurses up all base classes so a schema that holds only an ancestor of a search class
        /// is still listed; Contains keeps each schema only once, in order of first appearance.
        /// </summary>
        private static void AddBaseClassSchemaToList(IECClass ecClass, IList<IECSchema> schemaList)
            {
            if (null == schemaList || null == ecClass)
                return;

            if (!schemaList.Contains(ecClass.Schema))
                schemaList.Add(ecClass.Schema);

            if (null!=ecClass.BaseClasses)
                {
                foreach (IECClass ecBaseClass in ecClass.BaseClasses)
                    {
                    AddBaseClassSchemaToList(ecBaseClass, schemaList);
                    }
                }
            }

        // Check for repeated related criteria that are identical except that the relationship name ends in "_HAS_<inverseName>".
        // Remove the inverse and keep the other one
        private static void RemoveInverseJSpaceRelatedCriteria(ECQuery query)
            {
            // Removal works on the top level of related criteria only; nested criteria are not
            // checked.
            List<RelatedInstanceSelectCriteria> selectRelatedInstances = query.SelectClause.SelectedRelatedInstances;

            Dictionary<RelatedInstanceSelectCriteria, string> removedCriteria = new Dictionary<RelatedInstanceSelectCriteria, string>();

            foreach (RelatedInstanceSelectCriteria relatedSelCriteria in selectRelatedInstances)
                {
                // skip over removed criteria
                if (removedCriteria.ContainsKey(relatedSelCriteria))
                    continue;

                string inverseJSpaceRelationshipName = GetInverseJSpaceRelationshipName(relatedSelCriteria.RelatedClassSpecifier.RelationshipClass);
                // Only relationships carrying the JS_ClassProperties attribute with a
                // Relationship.InverseName value start a search for inverse duplicates.
                if (!string.IsNullOrEmpty(inverseJSpaceRelationshipName))
                    {
                    // look for other relationship criteria referring to the same class and relationship direction
                    int duplicateOtherCriteria = 0;
                    foreach (RelatedInstanceSelectCriteria relatedSelCriteria2 in selectRelatedInstances)
                        {
                        // skip the same criteria as well as removed criteria; 
                        // we cannot remove a related criteria from the list while performing the outer loop on it.
                        if (removedCriteria.ContainsKey(relatedSelCriteria2) || object.ReferenceEquals(relatedSelCriteria, relatedSelCriteria2))
                            continue;

                        string relationshipName = relatedSelCriteria2.RelatedClassSpecifier.RelationshipClass.Name;
                        // See if the relationship name ends in "_HAS_<inverseName>"
                        if (relationshipName.EndsWith("_HAS_" + inverseJSpaceRelationshipName, System.StringComparison.Ordinal))
                            {
                            removedCriteria.Add(relatedSelCriteria2, null);
                            duplicateOtherCriteria++;
                            // Check only a max of two because that is what we should expect in JSpace for HAS* relationships.
                            // In the case of two criteria, we have found the case in point (which is removed) and the case that we should retain 
                            if (2 <= duplicateOtherCriteria)
                                break;
                            }
                        }
                    }
                }

            foreach (RelatedInstanceSelectCriteria relatedCriterionToRemove in removedCriteria.Keys)
                selectRelatedInstances.Remove(relatedCriterionToRemove);
            }

        // Get the "_HAS_<inverseName>" suffix for relationshipName (if any)
        private static string GetInverseJSpaceRelationshipName(IECRelationshipClass relClass)
            {
            // Returns null unless the attribute, its Relationship struct and the InverseName value
            // all exist; an empty string is also treated as no name by the caller.
            if (null == relClass)
                return null;

            IECInstance jsClassProperties = relClass.GetCustomAttributes("JS_ClassProperties");
            if (null == jsClassProperties)
                return null;

            IECStructValue jsRelationship = jsClassProperties["Relationship"] as IECStructValue;
            if (null == jsRelationship)
                return null;

            IECPropertyValue pvInverseName = jsRelationship["InverseName"];
            if (null == pvInverseName)
                return null;

            return pvInverseName.StringValue;
            }

        // Returns a cleaned up filter collection.
        private static List<string> SplitFilterStringIntoSubFiltersAndOperators(string filterString)
            {
            List<string> finalFilterStringList = new List<string>();

            // Replace range expressions with tokens and keep a record of the regular expression matches.
            List<Match> rangeExpressionMatches = null;
            // Range expressions are swapped for placeholder tokens before scanning so their
            // characters are not read as operators or braces; the matches are kept in order and
            // put back one by one after splitting.
            filterString = StringFilter.ExtractRangeExpressions(filterString, out rangeExpressionMatches);

            // For each character in the string...
            for (int i = 0; i < filterString.Length; ++i)
                {
                char currentChar = filterString[i];
                if ('(' == currentChar && !IsEscaped(i, filterString))
                    {
                    int indexOfMatchingCloseBrace = GetMatchingCloseBrace(i, filterString);
                    // The whole braced group, braces included, becomes one part. For "a&(b|c)" the
                    // parts are "a", "&", "(b|c)". If no matching close brace exists,
                    // GetMatchingCloseBrace returns -1 and the Substring length turns negative, so
                    // the split relies on StripExtraParenthesis having balanced the braces first.
                    finalFilterStringList.Add(filterString.Substring(i, (indexOfMatchingCloseBrace - i) + 1));
                    i = indexOfMatchingCloseBrace;
                    }
                else if (IsStringFilterOperator(currentChar) && !IsEscaped(i, filterString))
                    {
                    finalFilterStringList.Add(currentChar.ToString());
                    }
                else
                    {
                    int startOfSubFilter = i;
                    ++i;
                    for (; i < filterString.Length; ++i)
                        {
                        if ((IsStringFilterOperator(filterString[i]) || filterString[i] == '(') && !IsEscaped(i, filterString))
                            break;
                        }

                    finalFilterStringList.Add(filterString.Substring(startOfSubFilter, (i - startOfSubFilter)));
                    // The inner loop stops on the operator or brace that ends this part; stepping
                    // back one lets the outer loop's increment land on that character so it is
                    // handled as a part of its own.
                    --i;
                    } // else
                } // for 

            // Subsitute back range expressions.
            if (null != rangeExpressionMatches && (0 < rangeExpressionMatches.Count))
                {
                int rangeMatchIndex = 0;
                int numberOfStringFilters = finalFilterStringList.Count;
                for (int i = 0; i < numberOfStringFilters; ++i)
                    {
                    bool foundRangeExpressios = false;
                    string strToAdd = string.Empty;
                    int startCharIndex = 0;
                    // Tokens are replaced in the same order the ranges were extracted, so
                    // rangeMatchIndex walks the match list across all parts rather than restarting
                    // for each part.
                    int indexOfRangeToken = finalFilterStringList[i].IndexOf("@@RangeExpPlaceHolder@@", startCharIndex, System.StringComparison.Ordinal);
                    while (-1 < indexOfRangeToken)
                        {
                        foundRangeExpressios = true;
                        int charsBeforeToken = indexOfRangeToken - startCharIndex;
                        if (0 < charsBeforeToken)
                            strToAdd += finalFilterStringList[i].Substring(startCharIndex, charsBeforeToken);

                        strToAdd += rangeExpressionMatches[rangeMatchIndex].Value;
                        ++rangeMatchIndex;
                        startCharIndex = indexOfRangeToken + "@@RangeExpPlaceHolder@@".Length;
                        indexOfRangeToken = finalFilterStringList[i].IndexOf("@@RangeExpPlaceHolder@@", startCharIndex, System.StringComparison.Ordinal);
                        }

                    // add the rest of the string
                    if (startCharIndex < finalFilterStringList[i].Length)
                        strToAdd += finalFilterStringList[i].Substring(startCharIndex);

                    if (foundRangeExpressios)
                        finalFilterStringList[i] = strToAdd;

                    // Once every extracted range has been put back, the remaining parts cannot
                    // hold tokens, so the loop stops early.
                    if (rangeMatchIndex >= rangeExpressionMatches.Count)
                        break;
                    }
                }

            return finalFilterStringList;
            }

        // Returns true if the supplied string is one of the string filter operators: &, -, |.
        private static bool IsStringFilterOperator(string filterOperator)
            {
            if (string.IsNullOrEmpty(filterOperator) || (1 != filterOperator.Length))
                return false;

            return IsStringFilterOperator(filterOperator[0]);
            }

        // Returns true if the supplied char is one of the string filter operators: &, -, |.
        private static bool IsStringFilterOperator(char filterOperator)
            {
            if (('&' == filterOperator) || ('|' == filterOperator) || ('-' == filterOperator))
                return true;

            return false;
            }

        // Starting at index openBrace, find index of matching close brace or -1
        private static int GetMatchingCloseBrace(int openBrace, string stringToSearch)
            {
            // Nesting is counted from the open brace itself, so the close brace that brings it
            // back to one level is the match. In "(a(b)c)" starting at 0, the brace at 4 closes
            // the inner pair and 6 is returned.
            int nesting = 0;
            for (int i = openBrace; i < stringToSearch.Length; ++i)
                {
                char current = stringToSearch[i];
                if ('(' == current && !IsEscaped(i, stringToSearch))
                    ++nesting;
                else if (')' == current && !IsEscaped(i, stringToSearch))
                    {
                    if (1 == nesting)
                        return i;

                    --nesting;
                    }
                }

            // Returned when the braces never balance; callers that take a substring from this
            // value must not receive it.
            return -1;
            }

        private static string StripExtraParenthesis(string filterString)
            {
            //contains the index values for the characters that make up matching pairs.
            //for example if were iterating over the string: "abc(d&(ef))" 
            //then this list container would have {3, 6} and {5, 8} added to it
            List<int> matchingListContainer = new List<int>();

            //look for any parenthesis that were unnecessary.
            for (int i = 0; i < filterString.Length; i++)
                {
                Char currentChar = filterString[i];

                // If we've got a non-escaped open parenthesis just store the indexoff the character in a stack (list)
                if ('(' == currentChar && !IsEscaped(i, filterString))
                    {
                    // The list acts as a stack of open-brace positions; the last entry is always
                    // the innermost brace still open.
                    matchingListContainer.Add (i);
                    }
                // If we've got a non-escaped close parenthesis, we need to figure out if it was necessary or not.
                else if (')' == currentChar && !IsEscaped(i, filterString))
                    {
                    //We'll do some checks on the string and remove the parenthesis as applicable.
                    bool removeExtraParenthesis = false;
                    int indexOfOpenParen = -1;

                    //If there are more ')' than '(' indices then this must be unncessary,
                    //just set the flag and move along.
                    if (0 >= matchingListContainer.Count)
                        {
                        removeExtraParenthesis = true;
                        }
                    else
                        {
                        indexOfOpenParen = matchingListContainer[matchingListContainer.Count - 1];
                        }

                    //Check for extraneous parenthesis if we haven't already flagged it as extraneous.
                    if (false == removeExtraParenthesis)
                        {
                        //At this point we need to determine if our parenthesis start and end with logical operators, or just the beginning of the string/end of the string.
                        //If both the opening and closing parenthesis start and end with a logical operator, then we can throw out
                        //both parenthesis, because they're completely unnecessary.
                        //This allows us to know that queries from properties like FileName = '*test3' will not be passed to the lowerlevel
                        //search operators with unneceesary parenthesis.
                        if (filterString.Length > (i + 1))
                            {
                            Char charAfterCloseParen = filterString[i + 1];
                            if (false == IsStringFilterOperator(charAfterCloseParen))
                                {
                                removeExtraParenthesis = true;
                                }
                            }

                        if (-1 < (indexOfOpenParen - 1))
                            {
                            Char charBeforeParen = filterString[indexOfOpenParen - 1];
                            if (IsStringFilterOperator(charBeforeParen))
                                {
                                removeExtraParenthesis = false;
                                }
                            }
                        else if (i == filterString.Length - 1)
                            {
                            removeExtraParenthesis = true;
                            }
                        }


                    //If we've flagged this combination of chars for being superfluous, remove them from the string.
                    if (true == removeExtraParenthesis)
                        {
                        // The close brace is removed first because it sits later in the string;
                        // removing the open brace first would shift the close brace one place left
                        // and the wrong character would be removed.
                        if ((i > -1) && (i < filterString.Length))
                            filterString = filterString.Remove (i, 1);

                        if ((indexOfOpenParen > -1) && (indexOfOpenParen < filterString.Length))
                            filterString = filterString.Remove (indexOfOpenParen, 1);

                        //Since the string is now two chars shorter, decrement our iterator by two.

                        i -= 2;
                        }

                    // Remove deletes by value, so this pops the innermost open-brace index; with
                    // -1 nothing in the list matches and nothing is removed.
                    matchingListContainer.Remove (indexOfOpenParen);
                    }
                }

            //If there are any '(' chars that don't have a matching ')' then we should remove those parens.
            int matchingListContainerCount = matchingListContainer.Count;
            // Open braces left without a match are removed from the last one backward so the
            // earlier stored indexes stay valid while the string shrinks.
            while (0 < matchingListContainerCount)
                {
                int indexToRemove = matchingListContainer[matchingListContainerCount - 1];
                if ((indexToRemove > -1) && (indexToRemove < filterString.Length))
                    filterString = filterString.Remove (indexToRemove, 1);

                matchingListContainer.RemoveAt (matchingListContainerCount - 1);
                matchingListContainerCount = matchingListContainer.Count;
                }

            return filterString;
            }

        // Check for an escape char preceding the char at indexOfCharacterToCheck in the given string
        private static bool IsEscaped(int indexOfCharacterToCheck, string stringToCheck)
            {
            // The first character has nothing before it and so is never escaped. Only the single
            // preceding character is checked, so a doubled backslash still counts as escaping what
            // follows.
            if (0 == indexOfCharacterToCheck)
                return false;

            char charBeforeChar = stringToCheck[indexOfCharacterToCheck - 1];
            if ('\\' == charBeforeChar)
                return true;
            else
                return false;
            }
            
        private static WhereCriterion ProcessStringFilter(IECProperty property, string filterString, bool notOperator)
            {
            // For the case when filterString starts and ends with open and close braces which are only for grouping.
            // Helps us by taking apart a string such as: "(test3*|!test6*&(testing01-testing05))".
            // Normally the code will not take the "_&(testing" & "05))" apart correctly because it expects those opening and closing 
            // braces to surround their own sub filters.
            // If sub-filters must have multiple open and closing braces this step should not happen
            filterString = StripExtraParenthesis(filterString);

            List<string> stringParts = SplitFilterStringIntoSubFiltersAndOperators(filterString);
            // One part means no operator and no group is left, so the recursion ends in a single
            // LIKE or NOTLIKE expression.
            if (1 < stringParts.Count)
                {
                WhereCriteria nestedCriterion = new WhereCriteria();

                for (int i = 0; i < stringParts.Count; ++i)
                    {
                    string currentPart = stringParts[i];
                    if (!IsStringFilterOperator(currentPart))
                        {
                        bool negateFilter = notOperator;
                        bool followsLogicalOperator = false;
                        string logicalOperator = string.Empty;

                        // A part preceded by '-' is negated, and the negation passes down into
                        // every expression inside that part. For "test*-test3*" the second part
                        // becomes NOT LIKE 'test3*'.
                        if ((0 < i) && (IsStringFilterOperator(stringParts[i - 1])))
                            {
                            followsLogicalOperator = true;
                            logicalOperator = stringParts[i - 1];
                            // logicalOperatorPrecedingPart should be either |, & or -
                            if (('-' == logicalOperator[0]))
                                {
                                // if the logical operator that precedes this part
                                // is a minus sign, then we need to negate the result
                                // of this part.
                                negateFilter = true;
                                }
                            }

                        // Each sub-filter is processed again so that braced groups such as "(b|c)"
                        // are split into their own nested criteria.
                        WhereCriterion nestedCriterionPart = ProcessStringFilter(property, currentPart, negateFilter);
                        nestedCriterion.Add(nestedCriterionPart);

                        // If we just added our second part to the query, and our first part is not a negated
                        // criterion.  We only need to compare it to all other parts because the query syntax
                        // seems to be interpreted the same as PQL: Conjunctive Normal Form - http://en.wikipedia.org/wiki/Conjunctive_normal_form
                        // e.g. The query, testing + -test3, becomes:
                        //      ((name like 'test%' and not(name like 'test3%'))
                        if ((1 < nestedCriterion.Count) && !(negateFilter))
                            {
                            if (followsLogicalOperator) // logicalOperatorPrecedingPart = '|' or '&'
                                {
                                if ('|' == logicalOperator[0])
                                    nestedCriterion.SetLogicalOperatorBefore(nestedCriterion.Count - 1, LogicalOperator.OR);
                                else
                                    nestedCriterion.SetLogicalOperatorBefore(nestedCriterion.Count - 1, LogicalOperator.AND);
                                }
                            }
                        }
                    }

                return nestedCriterion;
                }
            else
                {
                FilterExpression criterion = null;
                if (notOperator)
                    criterion = new FilterExpression(RelationalOperator.NOTLIKE, property, filterString);
                else
                    criterion = new FilterExpression(RelationalOperator.LIKE, property, filterString);

                return criterion;
                }
            }

        /// <summary>
        /// Creates WhereCriteria based off of the supplied filterString and the supplied property.
        /// The filterString can be:
        /// 1. a simple value (i.e. Value) 
        /// where compares all shorter length instances of Value VALUE Value1 Value_
        ///   
        /// 2. or it can contain any number of one or more g_ wilcards (i.e. Val*One) 
        /// where compares zero to n shorter length instances Val/ Val1 Value1One, Vaone
        ///   
        /// 3. or it can contain a special subset of storage operators (i.e. Val*One&*Va*)
        /// where compares all shorter length instances matching Val/ Val1 Value1One, Vaone AND All entities containing 
        /// Val0..nOne and Va0..nOne
        ///   
        /// 4. or more complex sets of &|- (i.e. Val*One&(*ue|*hree)&!Value3) where 
        /// Value3 has no results, but Values, ValThree do.
        /// 
        /// For normal string operations do not use the & or | or - characters unless you are prepared to use the 
        /// above string storage operators.
        /// 
        /// &,|, and - are logical (&) and, (|) or, and (-) minus operators.  You can construct a filterString value
        /// that can mix the usage of wildcard search values and use &, -, and | to create more complex filter
        /// expressions.  The operators will be used in the exact order that you type them with no nesting capabilities.
        /// 
        /// For example Val*One&*Value&(One|Two)-Value1 will:
        /// 1. Select all instances containing the values Value & ValOne
        /// 2. found in step 1 AND in the set define by (One | TwoOne), 
        /// 3. from step 2 REMOVE any instances named Value1 but NOT Value2.OneValue2One or Value3OneValue3, etc ...
        /// </summary>
        /// <param name="property">An IECProperty</param>
        /// <param name="filterValue">The text to parse the filter operators off of.</param>
        /// <returns>WhereCriteria with multiple WhereCriterion in it.</returns>
        public static WhereCriteria CreateWhereCriteriaForStringFilter (IECProperty property, string filterValue, RelationalOperator relationalOperator)
            {
            if (null == filterValue)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("filterValue"));

            // Only LIKE and NOTLIKE are accepted because the parsed filter is built solely from
            // these two operators, plus EQ for quoted values.
            if ((RelationalOperator.NOTLIKE != relationalOperator) && (RelationalOperator.LIKE != relationalOperator))
                throw ThrowingPolicy.Apply (new ArgumentException ("Expecting RelationalOperator.LIKE or RelationalOperator.NOTLIKE", "relationalOperator"));
            
            WhereCriteria criteria = new WhereCriteria();

            // A value wrapped in double quotes is matched exactly with EQ and the quotes are
            // stripped, so no wildcard or operator inside it is parsed. For "\"a&b\"" the
            // criterion is EQ "a&b". The checks use the current culture.
            if ((filterValue.StartsWith ("\"", StringComparison.CurrentCulture)) && (filterValue.EndsWith ("\"", StringComparison.CurrentCulture)))
                {
                FilterExpression filter = new FilterExpression(RelationalOperator.EQ, property, filterValue.Substring(1, filterValue.Length-2));
                criteria.Add (filter);
                }
            else
                {
                // NOTLIKE sets the starting negation, which every leaf expression of the parsed
                // filter inherits.
                WhereCriterion nestedCriterion = ProcessStringFilter(property, filterValue, (RelationalOperator.NOTLIKE == relationalOperator));
                if (null != nestedCriterion)
                    criteria.Add(nestedCriterion);
                }

            return criteria;
            }

        /// <summary>
        /// Creates WhereCriteria based off of the supplied filterString and the supplied property.
        /// For complete documentation on the string filter operators please see the comment for:
        /// CreateWhereCriteriaForStringFilter (IECProperty property, string filterValue, RelationalOperator relationalOperator)
        /// </summary>
        /// <param name="property">An IECProperty</param>
        /// <param name="filterValue">The text to parse the filter operators off of.</param>
        public static WhereCriteria CreateWhereCriteriaForStringFilter (IECProperty property, string filterValue)
            {
            return CreateWhereCriteriaForStringFilter(property, filterValue, RelationalOperator.LIKE);
            }
        }
    }

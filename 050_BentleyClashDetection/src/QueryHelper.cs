using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.ECSystem;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Persistence;
using Bentley.DGNECPlugin;
using Bentley.Logging;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Standards;
using Bentley.ECObjects;
using Bentley.Rules;
using Bentley.Collections;
using Bentley.Ustn;

namespace Bentley.ClashDetection
    {
    ///<summary>Helper class to perform Data and Relationship queries in an ECRelationshipConstraint</summary>
    public partial class QueryHelper
        {
        static RepositoryConnection        s_connectionAll = null;
        static RepositoryConnection        s_connectionOnlyEngineeringContent = null;
        static unsafe DgnModelRef*         s_connectionModelRef = null;

        static Bentley.Logging.ILogger     s_logger              = Bentley.Logging.LoggerRegistry.CreateLogger ("ustation.ClashDetection.Utility");

        static object                      s_schemaContext = null;

        #region Access to connections

        /// <summary>
        /// Closes the connection to the active mstn file. Should call this before saving the active settings which
        /// appends EC stuff to the active file. If it doesn't, the EC stuff will get appended twice and force the repository
        /// to get synched up. But it's dirty bit is gone because the settings are sometimes saved after this call.
        /// </summary>
        public static unsafe void CloseConnection()
            {
            bool connectionWasClosed = false;

            RepositoryConnectionService repoConnectionService = RepositoryConnectionServiceFactory.GetService();

            // The engineering-content connection is closed first, then the all-content one. Each
            // field is nulled after it is closed, so a second call does nothing and logs nothing.
            if (null != s_connectionOnlyEngineeringContent)
                {
                repoConnectionService.Close (s_connectionOnlyEngineeringContent, null);
                s_connectionOnlyEngineeringContent = null;
                connectionWasClosed = true;
                }

            if (null != s_connectionAll)
                {
                repoConnectionService.Close (s_connectionAll, null);
                s_connectionAll = null;
                connectionWasClosed = true;
                }

            // The remembered model ref is always cleared, even when no connection was open. This
            // lets the next connection bind to whatever model is passed in.
            s_connectionModelRef = null;

            if (connectionWasClosed)
                {
                s_logger.trace ("QueryHelper::CloseConnection() -- Closing the connection");
                }
            }

        /// <summary>
        /// Get all the EC instances associated with the element. Needs a Bentley.Ustn.DgnModelRef or a HitPath to work.
        /// This is used in context when hosting this C# code in VBA as it is easier to pass across the boundary. VBA does
        /// not recognize declarations of unmanagedType pointers in signatures and intellisense does not work very well. (Common
        /// in C# for any shared library in C/C++.
        /// </summary>
        public static unsafe IList<IECInstance> GetInstancesOnElement (IElementRef* elemRef, DgnModelRef* modelRef, bool onlyEngineeringContent, int relationDepth)
            {
            IntPtr modelRefIntPtr;
            IntPtr elemRefIntPtr;

            // The raw pointers are wrapped as IntPtr so the overload below can be called without
            // pointer types.
            modelRefIntPtr = new IntPtr (modelRef);
            elemRefIntPtr  = new IntPtr (elemRef);

            return GetInstancesOnElement(elemRefIntPtr, modelRefIntPtr, onlyEngineeringContent, relationDepth);
            }

        public static IList<IECInstance> GetInstancesOnElement(IntPtr elemRef, IntPtr modelRef, bool onlyEngineeringContent, int relationDepth)
            {
            // This uses the connection chosen by onlyEngineeringContent, which is null unless it
            // has been opened. Both load modifiers are None, and relationDepth sets how far
            // related instances are followed.
            return DgnECPersistence.GetAllInstancesOnElement(QueryHelper.GetConnection(onlyEngineeringContent), elemRef, modelRef,
                                                             LoadModifiers.None, LoadModifiers.None, relationDepth, null);
            }

        #endregion

        public static object GetSchemaContext()
            {
            return s_schemaContext;
            }

        /// <summary>
        /// Get all the instances attached to a particular element
        /// </summary>
        public static unsafe IList<IECInstance> GetInstancesOnElementByQuery(IElementRef* elemRef, DgnModelRef* modelRef, bool onlyEngineeringContent)
            {
            ECQuery query = new ECQuery();
            // AnyClass with all properties selected means every instance on the element, of any
            // class, is fetched.
            query.AddSearchClass(StandardClassesHelper.AnyClass);
            query.SelectClause.SelectAllProperties = true;

            return GetInstancesOnElementByQuery(elemRef, modelRef, query, onlyEngineeringContent);
            }

        /// <summary>
        /// Returns the appropriate connection based on the parameter
        /// licenseEnforced    : Restrict queries to Engineering Content
        /// licenseNotEnforced : Properties will come back for non engineering elements as well. 
        ///                      Some plugins need information on non engineering elements as well - ie. Piping will need to store ports on the nozzle
        ///                      which are not engineering content. In order to achieve this, we would need unenforced license for the Piping plugin
        /// </summary>
        public static RepositoryConnection GetConnection(bool onlyEngineeringContent)
            {
            // This may return null when the requested connection has not been opened or has been
            // closed. The caller must handle that.
            if (onlyEngineeringContent)
                return s_connectionOnlyEngineeringContent;
            else 
                return s_connectionAll;
            }

        /// <summary>
        /// Find the schema that is in the dgn.
        /// </summary>
        public static IECSchema LocateSchemaInDgnRepository(String schemaName, bool searchOnlyEngineeringContent)
            {
            // No null check is made here, so the connection passed to LocateSchema may be null.
            RepositoryConnection connection = GetConnection(searchOnlyEngineeringContent);

            return PersistenceServiceFactory.GetService().LocateSchema(connection, schemaName, SchemaMatchType.Identical);
            }

        /// <summary>
        /// Get the full names of the schemas that are in the dgn.
        /// </summary>
        public static List<String> GetSchemaFullNamesInDgnRepository(bool searchOnlyEngineeringContent)
            {
            RepositoryConnection connection = GetConnection (searchOnlyEngineeringContent);
            // A null list here means there is no connection, which is different from an empty list
            // for a connection with no schemas.
            if (connection == null)
                return null;
            
            // The second argument to GetConnectionSchemas is passed as true.
            IList<IECSchema> schemaList = PersistenceServiceFactory.GetService().GetConnectionSchemas (connection, true);

            List<String> strList = new List<String>();
            foreach (IECSchema schema in schemaList)
                strList.Add (schema.FullName);

            return strList;
            }

        public static IECInstance GetInstanceFromList(IList<IECInstance> instanceList, IECClass classDefinition)
            {
            if (instanceList == null)
                return null;

            foreach(IECInstance instance in instanceList )
                {
                // The first instance whose class is, or derives from, classDefinition is returned,
                // so the list order decides the result when several match.
                if (instance.ClassDefinition.Is(classDefinition))
                    return instance;
                }
            
            // Couldn't find the instance
            return null;
            }

        public static void GetRelatedInstances (ref List<IECInstance> instanceList, IECInstance sourceInstance, IECClass ecClass, string relatedAccessorProperty)
            {
            ECQuery query = new ECQuery();
            
            query.SearchClasses.Add (new SearchClass (ecClass, true));
            
            // This builds where criteria that tie the search class, through the related accessor
            // property, to the one source instance id. The schema context is whatever value
            // s_schemaContext holds at call time.
            Bentley.EC.Persistence.Query.QueryHelper.WhereRelatedAccessorPropertyExpressions (query, QueryHelper.s_schemaContext, null, relatedAccessorProperty, new
                                                                        ECInstanceIdExpression (new string[] { sourceInstance.InstanceId }));
            foreach(SearchClass searchClass in query.SearchClasses)
                searchClass.IsPolymorphic = true;
            
            // The criteria added above are then forced to be polymorphic, both the related end and
            // the relationship, including nested ones.
            SetIsPolymorphic (query.WhereClause);

            // This always uses the engineering-content connection, whichever connection the caller
            // used to get sourceInstance.
            RepositoryConnection connection = s_connectionOnlyEngineeringContent;

            ExecuteQuery (instanceList, connection, query);
            }

        public static IEnumerable<IECInstance> GetRelatedInstances (IECInstance sourceInstance, IECRelationshipClass relClass, IECClass sourceClass, IECClass targetClass)
            {
            IEnumerable<IECInstance> ret;

            IECRelationshipInstanceCollection relInstances = sourceInstance.GetRelationshipInstances();
            if (null == relInstances)
                return null;
            // Only forward relationships from sourceInstance to targetClass are followed. The
            // relClass and targetClass arguments are used; sourceClass is not.
            ret = relInstances.GetRelatedInstances(relClass, RelatedInstanceDirection.Forward, targetClass);
            if (null == ret)
                return null;

            return ret;
            }

        public static IECClass GetClassFromAccessString (string classAccessString)
            {
            if (classAccessString == null)
                return null;

            // The class is resolved against s_schemaContext, so the result depends on that context
            // being set first.
            ClassContainer classContainer = ClassAccessHelper.Current.GetOrCreateClassContainer(null, classAccessString, s_schemaContext);
            if (null == classContainer)
                return null;

            return classContainer.Class;
            }

        public static ECQuery ConstructQueryForClass (IECClass ecClass)
            {
            ECQuery ecQuery;

            if (null == ecClass)
                return null;
                
            ecQuery = new ECQuery();

            ecQuery.SearchClasses.Add (new SearchClass (ecClass, true));

            return ecQuery;
            }

        public static ECQuery ConstructQueryForProperty (IECProperty ecProperty)
            {
            ECQuery ecQuery;
            
            if (null == ecProperty)
                return null;
                
            ecQuery = new ECQuery ();

            ecQuery.SearchClasses.Add (new SearchClass (ecProperty.ClassDefinition, true));
            ecQuery.SelectClause.SelectedProperties.Add (ecProperty);

            return ecQuery;
            }

        public static ECQuery ConstructQueryForRelationship (IECRelationshipClass relClass, IECClass sourceClass, IECProperty targetProperty)
            {
            ECQuery ecQuery;
            
            ecQuery = new ECQuery();

            ecQuery.SearchClasses.Add (new SearchClass (sourceClass, true));

            // targetProperty sets both the target class, through its ClassDefinition, and the one
            // related property that is selected. The relationship and the target class are
            // polymorphic.
            QueryRelatedClassSpecifier relatedClassSpec1 = new QueryRelatedClassSpecifier (relClass, true, RelatedInstanceDirection.Forward, targetProperty.ClassDefinition, true);
            RelatedCriterion relatedCriterion = new RelatedCriterion (relatedClassSpec1);

            ecQuery.WhereClause.Add(relatedCriterion);
            
            // Add here the select rel........................
            RelatedInstanceSelectCriteria selectCriteria = new RelatedInstanceSelectCriteria (relatedClassSpec1, false);
            selectCriteria.SelectedProperties.Add (targetProperty);
            ecQuery.SelectClause.SelectedRelatedInstances.Add (selectCriteria);

            return ecQuery;
            }

        /// <summary>
        /// sourceClasses and targetClasses must not be null. An empty targetClasses list gives a
        /// query with no relationship filter and no related selection.
        /// </summary>
        public static ECQuery ConstructQueryForRelationship (IECRelationshipClass relClass, List<IECClass> sourceClasses, List<IECClass> targetClasses, bool includeAllProperties)
            {
            ECQuery query = new ECQuery();

            foreach (IECClass sourceClass in sourceClasses)
                {
                query.SearchClasses.Add (new SearchClass (sourceClass, true));
                }

            if (true == includeAllProperties)
                query.SelectClause.SelectAllProperties = true;

            // i counts the related criteria added so far. It is the index of the criterion just
            // added once i > 0.
            int i = 0;
            foreach (IECClass targetClass in targetClasses)
                {
                QueryRelatedClassSpecifier relatedClassSpec1 = new QueryRelatedClassSpecifier (relClass, true, RelatedInstanceDirection.Forward, targetClass, true);
                RelatedCriterion relatedCriterion = new RelatedCriterion (relatedClassSpec1);

                query.WhereClause.Add(relatedCriterion);
                if (i > 0)
                    {
                    // WhereClause.SetLogicalOperatorBefore joins each later criterion to the one
                    // before it with OR, so an instance matches if it relates to any of the target
                    // classes. The first criterion has no operator before it. For example, three
                    // targets give c0 OR c1 OR c2.
                    query.WhereClause.SetLogicalOperatorBefore (i, LogicalOperator.OR);
                    }
                i++;
                
                // Add here the select rel........................
                RelatedInstanceSelectCriteria selectCriteria = new RelatedInstanceSelectCriteria (relatedClassSpec1, false);
                if (true == includeAllProperties)
                    selectCriteria.SelectAllProperties = true;

                query.SelectClause.SelectedRelatedInstances.Add (selectCriteria);
                }
            return query;
            }

        public static List<IECClass> CollectConstraintClasses(IECRelationshipConstraint relConstraint)
            {
            List<IECClass> ecClasses = new List<IECClass>();

            if (null != relConstraint)
                {
                IECRelationshipConstraintClass[] relConstraintClasses = relConstraint.GetClasses();

                if (relConstraintClasses != null)
                    {
                    for (int i = 0; i < relConstraintClasses.Length; i++)
                        {
                        IECRelationshipConstraintClass constraintClass =  relConstraintClasses[i];

                        ecClasses.Add (constraintClass.Class);
                        }
                    }
                }
            // An empty or null constraint falls back to AnyClass, so callers always get at least
            // one class to search.
            if (0 == ecClasses.Count)
                ecClasses.Add (StandardClassesHelper.AnyClass);

            return ecClasses;
            }

        private static unsafe RepositoryConnection CreateConnectionToModel(DgnModelRef* modelRef, PropertyEnablerSearchSupportOptions propertyEnablerOptions)
            {
            DgnECConnectionOptions options = new DgnECConnectionOptions();
            RepositoryConnection connection = null;

            // Only the active model is searched; reference models are left out of this connection.
            options.ReferenceModelScope = ReferenceModelScopeOptions.None;                  // MicroStation Selection takes care of reference.. we don't care about it

            options.DiscoverComponentTypes = DiscoverComponentTypesOptions.None;              // This is probably doing more than needed. We should tailor make our discovery if it impacts performance
            options.AllowEditing = true;                                                               // Support Editing
            options.ChangeNotifications = false;                                                       // PropertyManager takes care of notifying others of changes.

            options.PropertyEnablerSearchSupport = propertyEnablerOptions;                    // Identify PIete, NonPIete and Other elements.

            ConnectionInfo connectionInfo = options.ConnectionInfoObject;

            //modelRef will come as a parameter.. this should not be stored as ExtendedParameters as this gets prepended with a "**" and is not passed on to Delegate
            IExtendedParameters extendedParameters = ExtendedParameters.Create();
            IntPtr              modelRefIntPtr = new IntPtr(modelRef);
            // The model ref pointer is passed as an extended parameter and is also the connection
            // location, so the connection is bound to this one model.
            extendedParameters.Add (DgnECPersistence.ConnectionExtendedParameterKey_DgnModelRefP_as_IntPtr, modelRefIntPtr);
            // The flag is stored as true, which turns off the repository's own automatic close.
            // The static fields then hold the connection until CloseConnection releases it.
            extendedParameters.Add (DgnECPersistence.DgnRepositoryConnectionDisableAutomaticClose, true); //EC takes care of closing the connection..

            ECSession session = SessionManager.CreateSession();

            RepositoryConnectionService service = RepositoryConnectionServiceFactory.GetService();


            connection = null;
            string exceptionMessage = null;
            Exception exception = null;
            try
                {
                // An exception from Open is caught and kept only for its message. The method then
                // reports the error and returns null rather than throwing.
                connection = service.Open (session, DgnECPersistence.PluginID, DgnECPersistence.ConnectionLocation_DgnModelRefP_as_IntPtr, connectionInfo, extendedParameters);
                }
            catch (Exception e)
                {
                exception = e;
                exceptionMessage = exception.Message;
                }

            // A failed open shows a localized error, but s_connectionModelRef is still set below.
            // So it records the model even when no connection exists.
            if (null == connection)
                Utility.ShowLocalizedErrorMessage (Utility.GetLocalizedString("Message_UnexpectedErrorConnectingToModel"),
                                                    exceptionMessage, false);
            
            // Keep track of the model this is connected to
            s_connectionModelRef = modelRef;

            return connection;
            }

        private static void SetIsPolymorphic(WhereCriteria whereClause)
            {
            if (null != whereClause)
                {
                for (int i = 0; i < whereClause.Count; i++)
                    {
                    RelatedCriterion relatedCrit = whereClause[i] as RelatedCriterion;
                    if (null != relatedCrit)
                        {
                        // A related criterion is made polymorphic on both the related class and
                        // the relationship class. This lets subclasses of either one match.
                        relatedCrit.RelatedClassSpecifier.IsRelatedPolyMorphic = true;
                        relatedCrit.RelatedClassSpecifier.IsRelationshipPolyMorphic = true;
                        // The recursion walks the nested where clauses of the related end and of
                        // the relationship itself, so criteria at every depth are changed. A null
                        // clause ends that branch.
                        SetIsPolymorphic(relatedCrit.RelatedWhereCriteria);
                        SetIsPolymorphic(relatedCrit.RelationshipWhereCriteria);
                        }
                    }
                }
            }

        private static void ExecuteQuery (List<IECInstance> instanceList, RepositoryConnection connection, ECQuery query)
            {
            PersistenceService persistence = PersistenceServiceFactory.GetService();

            // Only the first 10 results are requested from the service; any later matches are not
            // read.
            QueryResults results = persistence.ExecuteQuery(connection, query, 10);
            // The results are read here, before the null check below, so a null result would fail
            // on this line and never reach the Dispose.
            instanceList.AddRange(results.ElementsInAllPages);

            if (null != results)
                results.Dispose();
            }
        }
    }

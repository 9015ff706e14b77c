using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Type = System.Type;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Units.Core;
using Bentley.ECObjects.Units;
using Bentley.EC.Persistence.Query;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// Implementation of the EC Schema loading and update.
    /// </summary>
    public static class IsmSchema
    {
        #region Private Static Fields

        private static IsmSchemaLocater s_ismSchemaLocater = null;
        private static IECSchema s_externalSchema = null;
        private static IECSchema s_cachedSchema = null;

        /// <summary>
        /// Holds the exception of a failed initialization attempt.
        /// It is unrecoverable until the process loading the library is restarted.
        /// </summary>
        private static Exception s_initializationException = null;

        #endregion


        #region Getting information

        public static string EcSchemaName
        {
            get
            {
                string envVariable = Environment.GetEnvironmentVariable("ISM_ECSCHEMA_FULLNAME");
                if (String.IsNullOrEmpty(envVariable))
                {
                    return "IntegratedStructuralModel";
                }
                else
                {
                    return envVariable;
                }
            }
        }

        public static int EcSchemaMajorVersion { get { return 5; } }
        public static int EcSchemaMinorVersion { get { return 0; } }
        public static string EcDSSchemaName { get { return "DesignSync"; } }
        public static string EcImodelSchemaName { get { return "IsmImodel"; } }

        #endregion


        #region Static Constructor

        // Runs when the class is accessed for the first time.
        static IsmSchema()
        {
            // Exceptions won't be thrown to the application in a static constructor,
            // but we absolutely don't want to keep this library installed.
            // So we catch all exceptions, log them, and rethrow at user API time.
            try
            {
                // Any exception here is stored rather than propagated, so the type stays usable
                // and each guarded public call reports the same stored failure.
                InternalInitialize();
            }
            catch(Exception e)
            {
                s_initializationException = e;
                IsmLogger.error("Swallowing exception in IsmSchema static constructor (exception details below)");
                IsmLogger.error(e);
            }
        }

        /// <summary>
        /// Forces static initialization of IsmSchema to be run
        /// </summary>
        internal static void ForceInitialization()
        {
        }

        private static void EnsureInitialized()
        {
            // Once set, the stored exception is never cleared, so every later guarded call fails
            // for the life of the process.
            if (IsmSchema.s_initializationException != null)
            {
                // A re-initialization was attempted and is unrecoverable.
                string why = "Previous IsmSchema initialization failed.";
                // The original failure is kept as the inner exception so the root cause reaches
                // the caller.
                IsmExceptionHelper.Throw(new Exception(why, s_initializationException));
            }
        }

        #endregion


        #region Public Static Methods
        ///////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Gets the schema to use for this session.
        /// </summary>
        /// <returns>Defined schema.</returns>
        public static IECSchema GetSchema()
        {
            EnsureInitialized();
            // An assigned external schema always wins over the one cached at initialization;
            // clearing ExternalSchema falls back to the cached one.
            return IsmSchema.ExternalSchema ?? IsmSchema.s_cachedSchema;
        }

        /// <summary>
        /// Get the DesignSync schema referenced by the ISM schema being used.
        /// </summary>
        public static IECSchema GetDesignSyncSchema()
        {
            IECSchema ismSchema = IsmSchema.GetSchema();
            if (null == ismSchema)
                return null;

            IECSchema[] referencedSchemas = ismSchema.GetReferencedSchemas();
            foreach (IECSchema referencedSchema in referencedSchemas)
            {
                // Matching is by name only, so the first referenced schema named DesignSync is
                // returned whatever its version.
                if (referencedSchema.Name == EcDSSchemaName)
                {
                    return referencedSchema;
                }
            }

            // Reaching here means no reference matched; the return below only runs if the helper
            // does not throw.
            IsmExceptionHelper.ThrowInternalError("Failed to get DesignSync schema from ISM schema referenced schemas list");
            return null;
        }

        public static IECSchema GetImodelSchema()
        {
            // This does not call EnsureInitialized, so it relies on the locater having been
            // created by the static constructor.
            return s_ismSchemaLocater.LocateSchema(
                EcImodelSchemaName,
                IsmSchema.EcSchemaMajorVersion,
                IsmSchema.EcSchemaMinorVersion,
                SchemaMatchType.LatestReadCompatible);
        }
        
        public static IECSchema GetHistoricSchema(int majorVersion, int minorVersion)
        {
            // We know about a limited number of historic schemas
            const int sm_firstSupportedVersionMajor = 1;
            const int sm_currentSchemaVersionMajor = 5;
            const int sm_currentSchemaVersionMinor = 0;

            // Only majors 1 through 5 with minor 0 are accepted, e.g. 3.0 passes, while 3.1 or 6.0
            // fail.
            if (majorVersion < sm_firstSupportedVersionMajor ||
                majorVersion > sm_currentSchemaVersionMajor ||
                minorVersion != sm_currentSchemaVersionMinor)
            {
                string message = string.Format("Trying to read unknown historic schema version {0}.{1}", majorVersion, minorVersion);
                IsmExceptionHelper.ThrowInternalError(message);
            }

            // The same schema name is looked up with the requested version, read-compatibly, so a
            // later compatible minor may be returned.
            return s_ismSchemaLocater.LocateSchema(
                EcSchemaName, majorVersion, minorVersion,
                SchemaMatchType.LatestReadCompatible);
        }

        private static void InternalInitialize()
        {
            // Find the schema
            s_ismSchemaLocater = new IsmSchemaLocater(true);

            // Read the schema
            IECSchema ecSchema = null;
            // When an external schema was assigned before first use, the ISM schema is taken from
            // it or its references; otherwise the installed current version is located.
            if(null != ExternalSchema) // User assigned one
                ecSchema = GetReferencedIsmSchema(ExternalSchema);
            else // get the current version
            {
                ecSchema = s_ismSchemaLocater.LocateSchema(
                    EcSchemaName, EcSchemaMajorVersion, EcSchemaMinorVersion,
                    SchemaMatchType.LatestReadCompatible);
                if (null == ecSchema)
                    IsmExceptionHelper.ThrowInternalError("Unable to locate ECSchema " + EcSchemaName);
            }
            
            // Cached before InitializeForSchema runs, so a failure in class or property
            // initialization still leaves this value set, though EnsureInitialized will then
            // reject every guarded call.
            s_cachedSchema = ecSchema;

            // Do additional initialization on the classes and properties
            InitializeForSchema(ecSchema);
        }

        private static void InitializeForSchema(IECSchema schema)
        {
            // Additional initialization for the schema and each of its classes
            foreach (IECClass ecClass in schema)
            {
                InitializeForClass(ecClass);
            }
        }

        private static void InitializeForClass(IECClass ecClass)
        {
            // Additional initialization for each property
            foreach (IECProperty ecProperty in ecClass)
            {
                InitializeForProperty(ecProperty);
            }

            // Call the domain-class InitializeClass method on class instantiation,
            // since it caches some digested versions of IsmEcAttributes for
            // efficiency, and just collects exceptions about the schema definition
            // if any are found.
            if (ecClass.IsDomainClass)
            {
                // Only concrete domain classes are tied to a C# type; abstract ones are skipped.
                IIsmClassAttributes ismEcAttributes = IsmEcAttributeFactory.Get(ecClass);
                if(ismEcAttributes.IsConcrete)
                {
                    // Find the corresponding C# class and run its static
                    // initialization, which includes calling
                    // InitializeClass() and collecting exceptions on
                    // misconfigured ISM type classes.
                    string ecName = ismEcAttributes.IsmTypeName;
                    // The ISM type name is turned into a class name in this assembly; the class
                    // must exist and expose a public static InitializeClass, or the lookup result
                    // is null and the next calls fail.
                    string classFullName = IsmTypeUtilities.TypeNameToFullClassName(ecName);

                    // Invoke its static InitializeClass method
                    Assembly executingAssembly = Assembly.GetExecutingAssembly();
                    Type type = executingAssembly.GetType(classFullName);
                    MethodInfo mi = type.GetMethod("InitializeClass");
                    // Static invocation with no arguments; any exception it throws aborts
                    // initialization and is stored by the static constructor.
                    mi.Invoke(null, null);
                }
            }
        }
        
        private static void InitializeForProperty(IECProperty ecProperty)
        {
            // Install strict enforcement of minimum and maximum values
            IIsmPropertyAttributes ismEcAttributes = IsmEcAttributeFactory.Get(ecProperty);

            // A validator is only installed when at least one bound is defined; properties with no
            // bounds keep their current validator.
            bool hasMin = ismEcAttributes.MinimumValue.HasValue,
                hasMax = ismEcAttributes.MaximumValue.HasValue;

            if(hasMin || hasMax)
            {
                // Install min max
                IsmPropertyValidator validator = new IsmPropertyValidator(
                    ismEcAttributes.MinimumValue, ismEcAttributes.EqualMinimumValueOk,
                    ismEcAttributes.MaximumValue, ismEcAttributes.EqualMaximumValueOk);
                // The validator is captured once per property, so the bounds read now stay fixed
                // for the life of the process.
                ecProperty.Validator = delegate(IECPropertyValue propertyValue, object nativeValue)
                {
                    validator.CheckValue(propertyValue, nativeValue);
                };
            }
        }

        #endregion


        #region Schema Locating Methods

        public static IECSchema ExternalSchema
        {
            get
            {
                return s_externalSchema;
            }

            set
            {
                // Assigning null only clears the override and never throws, so GetSchema falls
                // back to the cached schema.
                if (value == null)
                {
                    // clear the old value, don't try to find a new one
                    s_externalSchema = null;
                    return;
                }

                // Validate before saving new value,
                // so you don't override a working external schema with a bad one,
                // and leave the API in a non-working state.
                // ismSchemaLocater may assume external schema is valid. 
                IECSchema newIsmEcSchema = GetReferencedIsmSchema(value);
                if(null == newIsmEcSchema)
                {
                    IsmExceptionHelper.ThrowInternalError(
                        String.Format("External schema '{0}' is not valid for ISM",
                        value.FullName));
                }
                s_externalSchema = value;
            }
        }

        // look for the ISM schema in the specified EC schema or its referenced schemas
        private static IECSchema GetReferencedIsmSchema(IECSchema schema)
        {
            if (schema == null)
                return null;

            // 0 or 1 elements
            List<IECSchema> schemasToSearch = new List<IECSchema>() { schema };
            // The given schema itself is searched first, then its direct references; references of
            // references are not searched.
            schemasToSearch.AddRange(schema.GetReferencedSchemas());

            // Name comparison is ordinal and case-sensitive, and both major and minor must equal
            // the current version, e.g. only 5.0.
            return schemasToSearch.Where(candidateSchema => {
                    return String.Compare(candidateSchema.Name, EcSchemaName, StringComparison.Ordinal) == 0;
                }).Where(candidateSchema => {
                    return candidateSchema.VersionMajor == IsmSchema.EcSchemaMajorVersion;
                }).Where(candidateSchema => {
                    return candidateSchema.VersionMinor == IsmSchema.EcSchemaMinorVersion;
                }).FirstOrDefault();
        }

        #endregion

        

        #region Mapping Methods - Type and Property Name Maps

        /// <summary>
        /// Get the ISM Type Name corresponding to the specified EC Class
        /// if none is defined using the custom attributes, it logs an error
        /// and returns EC Class Name instead.
        /// </summary>
        /// <param name="ecClass">The EC class.</param>
        /// <returns>ISM Type Name if defined, ecClass.Name otherwise.</returns>
        public static string GetIsmTypeName(IECClass ecClass)
        {
            EnsureInitialized();

            IIsmClassAttributes ismClassAttributes = IsmEcAttributeFactory.Get(ecClass);
            // A non-concrete class has no ISM type name, so this is treated as an internal error.
            if (!ismClassAttributes.IsConcrete)
            {
                IsmExceptionHelper.ThrowInternalError
                    ("IsmTypeName missing on EC Class \"" + ecClass.Name + "\"");
            }

            return ismClassAttributes.IsmTypeName;
        }

        /// <summary>
        /// Returns the display label for the Type specified. Use this for
        /// user-interface strings for the IsmTypes, i.e. in a dropdown.
        /// </summary>
        ///<param name="ecClass">The EC class.</param>
        /// <returns>The formal display label defined in the ECClass, or IsmTypeName if one 
        /// can't be found.</returns>
        /// <remarks>If this fails, it does not throw, but rather returns ISM Type Name
        /// and logs an error.</remarks>
        public static string GetIsmTypeDisplayLabel(IECClass ecClass)
        {
            EnsureInitialized();

            // An empty or null display label falls back to the ISM type name, which throws for
            // non-concrete classes.
            string displayLabel = ecClass.DisplayLabel;

            // Use display label defined in ECClass
            if (!String.IsNullOrEmpty(displayLabel))
                return displayLabel;

            return GetIsmTypeName(ecClass); // not terribly user friendly, but better than nothing...
        }

        /// <summary>
        /// Get the enumerated ISM type corresponding to specified EC Class.
        /// </summary>
        /// <param name="ecClass">The schema class to find the ISM type for.</param>
        /// <returns>IsmObjectType corresponding to the specified schema class.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods.")]
        public static Structural.Ism.Api_5_0.IsmObjectType GetIsmType(IECClass ecClass)
        {
            EnsureInitialized();

            string ismTypeName = GetIsmTypeName(ecClass);
            Structural.Ism.Api_5_0.IsmObjectType type = IsmTypeUtilities.TypeNameToType(ismTypeName);
            return type;
        }

        /// <summary>
        /// Find the ISM Property Name corresponding to the specified EC Property.
        /// </summary>
        /// <param name="ecProperty">The EC property to get the ISM property name for.</param>
        /// <returns>Name of the ISM Property corresponding to specified schema property.</returns>
        /// <remarks>Since we use the EC defined name directly, this simply returns the EC
        /// Property Name.</remarks>
        public static string GetIsmPropertyName(IECProperty ecProperty)
        {
            EnsureInitialized();

            return ecProperty.Name;
        }

        /// <summary>
        /// Translates a property name specified by the user as corresponding to the ISM API,
        /// into a property name used by the EC Schema.
        /// </summary>
        /// <param name="ismPropertyName">Property name on the ISM.</param>
        /// <returns>Corresponding EC schema property name.</returns>
        public static string EcPropertyNameFromIsmPropertyName(string ismPropertyName)
        {
            EnsureInitialized();

            // Since we fully utilize the existing attributes to get these values,
            // we simply return the property name unchanged.
            return ismPropertyName;
        }
        #endregion


        #region Queries

        /// <summary>
        /// Generates the ECQuery needed to select all instances of the specified IsmTypes,
        /// using the current schema.
        /// </summary>
        /// <param name="ismTypeNames">List of ISM Type Names.</param>
        /// <returns>ECQuery selecting all properties and relationships for the specified
        /// ISM Type Names and their subclasses.</returns>
        public static List<ECQuery> GetIsmObjectECQueries(IEnumerable<string> ismTypeNames)
        {
            EnsureInitialized();
            return GetIsmObjectECQueries(ismTypeNames, IsmSchema.GetSchema());
        }

        /// <summary>
        /// Generates the ECQuery needed to select all instances of the specified IsmTypes,
        /// using the specified schema.
        /// </summary>
        /// <param name="ismTypeNames">List of ISM Type Names.</param>
        /// <param name="ismSchema">Schema to use.</param>
        /// <returns>ECQuery selecting all properties and relationships for the specified
        /// ISM type names and their subclasses.</returns>
        public static List<ECQuery> GetIsmObjectECQueries(
            IEnumerable<string> ismTypeNames, IECSchema ismSchema)
        {
            EnsureInitialized();
            return GetIsmObjectECQueries(ismSchema, ismTypeNames, false);
        }

        public static List<ECQuery> GetIsmCustomDataECQueries(IECSchema ismSchema)
        {
            ECQuery[] customDataQueries = new ECQuery[] 
                {
                    QueryHelper.CreateQuery(ismSchema, false, true, "IsmCustomData"),
                };

            return customDataQueries.ToList();
        }

        // This function returns a list of ECQueries in which each one is only responsible for 
        // selecting instances of a single ismtypename. The "related instance select criteria" 
        // in each normal query only selects instances of other ism typenames related to the 
        // particular instance of that typename.
        //
        // The include reverse relationships caller should only use when compiling targeted queries for a 
        // list of ismtypenames. This is because the query will query for related instances of any
        // related instances of a ismtypename. Since we only want instances of the passed in ismtypenames,
        // we have to filter them accordingly.
        //
        // For example, "Section" is the only typename that has Analysis models in an IsModel. To get all 
        // Analysis models for an IsModel, we must query for all typenames' related instances and 
        // filter out those related to the sections.
        private static List<ECQuery> GetIsmObjectECQueries(
            IECSchema schema, IEnumerable<string> ismTypeNames, bool includeReverseRelationships)
        {
            // ToDictionary throws on duplicate names, so the list must not repeat a type name. A
            // null list means every concrete type is included.
            Dictionary<string, int> ismTypeNameTable = ismTypeNames == null ? null :
                ismTypeNames.ToDictionary(n => n, n => 1);

            List<ECQuery> queries = new List<ECQuery>();

            // Go through all the domain (not relationship) classes
            foreach (IECClass ecClass in schema.GetDomainClasses())
            {
                // Relationship classes can appear among domain classes and are skipped so only
                // object classes get a query.
                if (ecClass is IECRelationshipClass) continue; // skip embedded relationships

                IIsmClassAttributes ismAttributes = IsmEcAttributeFactory.Get(ecClass);
                if (!ismAttributes.IsConcrete) continue;
                
                // if a type name list was given to this method, then skip the type names that are not in the list
                string ismTypeName = ismAttributes.IsmTypeName;
                if (ismTypeNameTable != null && !ismTypeNameTable.ContainsKey(ismTypeName))
                    continue;

                // create a query that selects instances of only this ismTypeName
                // build a list of more related instances that need selecting
                ECQuery q = new ECQuery();
                queries.Add(q);
                // The search class is non-polymorphic, so each query returns instances of exactly
                // this class; subclasses get their own queries.
                q.AddSearchClass(ecClass, false); 
                q.SelectClause.SelectAllProperties = true;

                // This array is the same for every class and could be fetched once outside the
                // loop.
                IECRelationshipClass[] allRelationships = schema.GetRelationshipClasses();

                foreach (IECRelationshipClass ecRelationship in allRelationships)
                {
                    IECRelationshipConstraint source = ecRelationship.Source;
                    IECRelationshipConstraint target = ecRelationship.Target;
                    bool sourceSupportsThisClass = source.SupportsClass(ecClass);
                    bool targetSupportsThisClass = target.SupportsClass(ecClass);

                    // Without reverse relationships, only relationships whose source accepts this
                    // class are considered; with them, target-side relationships also count.
                    if (!sourceSupportsThisClass && 
                        !(includeReverseRelationships && targetSupportsThisClass))
                    {
                        continue;
                    }

                    // go through all the relationship classes that this one can be connected to
                    foreach (IECClass candidateClassMaybeTarget in schema)
                    {
                        bool sourceSupportsThis = source.SupportsClass(candidateClassMaybeTarget);
                        bool targetSupportsThis = target.SupportsClass(candidateClassMaybeTarget);

                        // candidateClass could be supported by source, target, or neither. 
                        if (!targetSupportsThis && 
                            !(includeReverseRelationships && sourceSupportsThis))
                        {
                            continue; // not connected either direction
                        }

                        // check if the potential connection class is an ISM type
                        IIsmClassAttributes candidateAttributes =
                            IsmEcAttributeFactory.Get(candidateClassMaybeTarget);
                        if (!candidateAttributes.IsConcrete) continue;

                        string candidateIsmTypeName = candidateAttributes.IsmTypeName;
                        if (ismTypeNameTable != null && !ismTypeNameTable.ContainsKey(candidateIsmTypeName))
                            continue; // not looking for this ISM type

                        // we now know that this ecClass and candidateissmtype are related somehow
                        // candidateIsmClass is known to be an ISM type matching our list
                        // so we NEED TO GATHER RELATED INSTANCES of this types queried

                        if (sourceSupportsThisClass)
                        {
                            // A forward select is only added when this class is a source and the
                            // candidate a target of the same relationship.
                            if (targetSupportsThis) // normal connections from this class
                            {
                                RelatedInstanceSelectCriteria relatedInstances =
                                    new RelatedInstanceSelectCriteria(
                                        new QueryRelatedClassSpecifier(ecRelationship, 
                                        RelatedInstanceDirection.Forward, candidateClassMaybeTarget), true);
                                q.SelectClause.SelectedRelatedInstances.Add(relatedInstances);
                            }
                        }

                        // must query in reverse direction if this class is a target for relationship, too
                        if (includeReverseRelationships)
                        {
                            if (targetSupportsThisClass)
                            {
                                // A class linked to itself is not selected backward, since the
                                // forward select already covers it.
                                if (sourceSupportsThis && !ecClass.Equals(candidateClassMaybeTarget))
                                {
                                    RelatedInstanceSelectCriteria srcRelatedInstances =
                                        new RelatedInstanceSelectCriteria(
                                           new QueryRelatedClassSpecifier(ecRelationship,
                                            RelatedInstanceDirection.Backward, candidateClassMaybeTarget), true);
                                    q.SelectClause.SelectedRelatedInstances.Add(srcRelatedInstances);
                                }
                            }
                        }
                    }
                }
            }

            return queries;
        }

        private static List<ECQuery> GenerateIsmObjectECQueriesPolymorphic(IECSchema schema, bool includeReverseRelationships)
        {
            // A single polymorphic query on IsmObject covers all subclasses, with related
            // instances one level deep.
            ECQuery polymorphicQuery = QueryHelper.CreateQuery(schema, true, true, "IsmObject");
            QueryHelper.SelectAllRelatedInstances(polymorphicQuery, true, 1);

            if (!includeReverseRelationships)
            {
                // Backward selects are removed so only forward relationships remain unless reverse
                // ones were requested.
                polymorphicQuery.SelectClause.SelectedRelatedInstances.RemoveAll(
                    delegate(RelatedInstanceSelectCriteria c)
                    {
                        return RelatedInstanceDirection.Backward == c.RelatedClassSpecifier.RelatedDirection;
                    });
            }

            return (new ECQuery[] { polymorphicQuery }.ToList());
        }

        /// <summary>
        /// Gets the ECQueries needed to select the element ID, SyncInfo attributes, and ISM type
        /// for each instance in the ISM.
        /// </summary>
        /// <returns>List of ECQueries that return just a single property on each instance, namely the element Id.</returns>
        public static IList<ECQuery> GetIdOnlyQueries()
        {
            EnsureInitialized();
            return GetIdOnlyQueries(IsmSchema.GetSchema());
        }

        // For each concrete type in the schema, there will be a query that selects the Id property only.
        // that way, schema does all the searching for query and heavy lifting
        public static IList<ECQuery> GetIdOnlyQueries(IECSchema ismSchema)
        {
            EnsureInitialized();
            return GenerateIdOnlyQueries(ismSchema);
        }

        // For each concrete type in the schema, there will be a query that selects the Id property only.
        private static IList<ECQuery> GenerateIdOnlyQueries(IECSchema ecSchema)
        {
            // The schema must contain IsmObject with an Id property; the indexer result is used
            // without a null check.
            IECClass idClass = ecSchema["IsmObject"];
            IECProperty idProp = idClass["Id"];

            IList<ECQuery> queries = new List<ECQuery>();

            IECClass[] domainClasses = ecSchema.GetDomainClasses();
            foreach (IECClass ecClass in domainClasses)
            {
                if (ecClass is IECRelationshipClass) continue; 

                IIsmClassAttributes ismAttributes = IsmEcAttributeFactory.Get(ecClass);
                if(!ismAttributes.IsConcrete) continue;

                ECQuery query = new ECQuery();
                queries.Add(query);

                query.AddSearchClass(ecClass, false);
                // Only the Id property is selected, which is defined on IsmObject and is used for
                // every concrete subclass.
                query.SelectClause.SelectedProperties.Add(idProp);
            }

            return queries;
        }
        #endregion


        #region Version Control
        public static bool IsCurrentVersion(IECSchema ecSchema)
        {
            IsmExceptionHelper.CheckForNullArgument(ecSchema, "ecSchema");
            return EcSchemaMajorVersion == ecSchema.VersionMajor &&
                EcSchemaMinorVersion == ecSchema.VersionMinor;
        }

        public static bool IsHistoricalVersion(IECSchema ecSchema)
        {
            IsmExceptionHelper.CheckForNullArgument(ecSchema, "ecSchema");
                // A schema is historical when its version is below 5.0, e.g. 4.7 or 3.0; a version
                // equal to or above 5.0 is not.
                return ecSchema.VersionMajor < EcSchemaMajorVersion ||
                       ecSchema.VersionMajor == EcSchemaMajorVersion &&
                       ecSchema.VersionMinor < EcSchemaMinorVersion;
        }

        /// <summary>
        /// Returns true for any known version of ISM schema files except schemas
        /// that are past the end (usually newer than the last change recognized
        /// by the API).
        /// </summary>
        public static bool IsSupportedVersion(IECSchema ecSchema)
        {
            IsmExceptionHelper.CheckForNullArgument(ecSchema, "ecSchema");
            // Anything newer than the current version, e.g. 5.1 or 6.0, is unsupported.
            return IsCurrentVersion(ecSchema) || IsHistoricalVersion(ecSchema);
        }

        /// <summary>
        /// Returns a simplified text string for the version -- e.g. 3.0.
        /// </summary>
        public static string GetVersionString(IECSchema ecSchema)
        {
            IsmExceptionHelper.CheckForNullArgument(ecSchema, "ecSchema");
            // Version numbers are plain integers, e.g. 3 and 0 give 3.0.
            return String.Format("{0:D}.{1:D}", ecSchema.VersionMajor, ecSchema.VersionMinor);
        }

        ///////////////////////////////////////////////////////////////////////////

        // Returns true if this is an ISM EC Schema using the legacy structure of ISM 1.8 or earlier
        // -- the one that used ECAttributes "ISM_DEF" instead of SMC CAs "IsmClassAttributes" and
        // with properties defined on interleaved mixin classes with reverse relationships.
        public static bool UsesLegacyEcAttributes(IECSchema ecSchema)
        {
            IsmExceptionHelper.CheckForNullArgument(ecSchema, "ecSchema");
            // The name comparison is exact, so only the ISM schema name qualifies; majors 1
            // through 4 are legacy.
            return ecSchema.Name.Equals(EcSchemaName) && ecSchema.VersionMajor < 5;
        }
        #endregion

        #region Debug Code

        /// <summary>
        /// Compiled in only when DEBUG is defined; calls from other builds are removed.
        /// </summary>
        [Conditional("DEBUG")]
        private static void Debug_CheckSchema(IECSchema schema)
        {
            var classes = schema.GetDomainClasses();
            foreach (IECClass ecClass in classes)
            {
                if (ecClass is IECRelationshipClass)
                    Debug_CheckRelationshipClass((IECRelationshipClass)ecClass);
                else
                    Debug_CheckRegularClass(ecClass);
            }
        }

        /// <summary>
        /// These checks run only when DEBUG_SMC is defined, which is separate from DEBUG.
        /// </summary>
        [Conditional("DEBUG_SMC")]
        private static void Debug_CheckRelationshipClass(IECRelationshipClass ecClass)
        {
            var cas = ecClass.GetCustomAttributeList();
            foreach (IECInstance ca in cas)
            {
                switch (ca.ClassDefinition.Name)
                {
                    case "StandardValues":
                    case "SyncIDSpecification":
                    case "IsmRelationshipAttributes":
                    case "ReferenceTypeRelationship":
                    case "DesignSyncRelationshipAttributes":
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Verify that attributes correspond in reasonable ways to properties in ECClass
        /// </summary>
        [Conditional("DEBUG_SMC")]
        private static void Debug_CheckRegularClass(IECClass ecClass)
        {
            var units = IsmUnits.GetUnitsManager();

            foreach (IECProperty ecProperty in ecClass)
            {
                Unit ismUnit = units.GetUnit(ecProperty);

                string typeName = ecProperty.Type.Name;
                bool isGeometryType = typeName.Equals("Bentley.Geometry.Common.IGeometry"),
                    isRealType = typeName.Equals("double");
                if (typeName.Equals("ECArray"))
                {
                    IECArrayType arrayType = (IECArrayType)ecProperty.Type;
                    IECType elementType = arrayType.ElementType;
                    typeName = elementType.Name;
                    isGeometryType = typeName.Equals("Bentley.Geometry.Common.IGeometry");
                    isRealType = typeName.Equals("double");
                }
                if (isGeometryType || isRealType) // lengths, areas, etc.
                {
                    var attrs = IsmEcAttributeFactory.Get(ecProperty);
                }
            }
        }

#pragma warning disable 1591, 693
        /// <exclude />
        /// <summary>
        /// Confirm that the enum is mapped the same way as the EC StandardValues property
        /// </summary>
        /// <param name="ecProperty">Property which must be an enum whose StandardValues list we are verifying</param>
        /// <param name="enumType">The types of the enum that must match standard values</param>
        [Conditional("DEBUG")]
        public static void Debug_CheckEnumProperty(IECProperty ecProperty, Type enumType)
        {
            var propType = ecProperty.Type;
            var typeName = propType.Name;

            // enum (lower-case)-> value
            var enumNameValue = new Dictionary<string, int>(); // EnumType instances
            var enums = Enum.GetValues(enumType);
            foreach (var v in enums)
            {
                int value = (int)v;
                string name = Enum.GetName(enumType, v);
                // Enum names are lower-cased so they can be compared with the normalized schema
                // display strings below.
                name = name.ToLowerInvariant();
                enumNameValue[name] = value;
            }

            var schemaNameValue = new Dictionary<string, int>(); // EC custom attributes

            var cas = ecProperty.GetCustomAttributes("StandardValues");
            if (cas != null)
            {
                var mustBo = cas["MustBeFromList"];
                bool requirePickOne = mustBo.IsNull;

                // custom map ... use map
                var valueMap = (IECArrayValue)cas["ValueMap"];
                // A property whose StandardValues has no value map is left unchecked.
                if (valueMap.IsNull)
                    return;
                foreach (IECStructValue map in valueMap)
                {
                    var displayString = map.GetAsString("DisplayString");
                    var value = (int)map["Value"].NativeValue;

                    // Normalize the display string to the enum naming style:
                    // lower case, no spaces, and dots turned into underscores.
                    var lower = displayString.ToLowerInvariant();
                    lower = lower.Replace(" ", "");
                    lower = lower.Replace(".", "_");

                    // A display string like "Old Type (Deprecated)" becomes "deprecated_oldtype",
                    // matching the enum naming style.
                    if (lower.Contains("(deprecated)"))
                    {
                        lower = lower.Replace("(deprecated)", "");
                        lower = "deprecated_" + lower;
                    }

                    schemaNameValue[lower] = value;
                }
            }
        }

        [Conditional("DEBUG")]
        private static void Debug_CheckEnumStandardValues(
            Dictionary<string, int> enumNameValue,
            Dictionary<string, int> schemaNameValue,
            Type enumType)
        {
            foreach (var e in enumNameValue.Keys)
            {
                if (!schemaNameValue.ContainsKey(e))
                {
                    switch (e)
                    {
                        case "unset":
                        case "radial":
                        case "circular":
                        case "custom":
                            break;
                        default:
                            break;
                    }
                }
            }
            foreach (var s in schemaNameValue.Keys)
            {
                if (!enumNameValue.ContainsKey(s))
                {
                    // extra schema values are acceptable
                }
            }
        }


        /// <summary>
        /// When the schema is loaded, trace out all the tolerances it has determined
        /// that it will use for each property in each class.
        /// </summary>
        [Conditional("DEBUG")]
        public static void Debug_TraceTolerances(IECSchema schema)
        {
            EnsureInitialized();
            var units = IsmUnits.GetUnitsManager();
            Trace.WriteLine("TOLERANCES IN USE");
            Trace.WriteLine("-----------------");
            Trace.Indent();
            var classes = schema.GetDomainClasses();
            foreach (var ecClass in classes)
            {
                if (ecClass is IECRelationshipClass)
                    continue;
                // Custom data classes are skipped since their properties carry no unit tolerances.
                if (ecClass.Name.StartsWith("IsmCustom"))
                    continue;
                Trace.WriteLine(ecClass.Name + ":");
                Trace.Indent();

                foreach (var ecProperty in ecClass)
                {
                    var propType = ecProperty.Type;
                    var typeName = propType.Name;
                    if (typeName.Equals("ECArray"))
                    {
                        var arrayType = (IECArrayType)propType;
                        typeName = arrayType.ElementType.Name;
                    }
                    // Non-numeric types have no tolerance, so they are skipped before any output
                    // for the property.
                    switch (typeName)
                    {
                        case "int":
                        case "boolean":
                        case "dateTime":
                        case "string":
                        case "IsmCustomProperty":
                        case "IsmAutoChangeReject":
                            continue;
                    }

                    Trace.Write((ecProperty.Name + " tolerance = ").PadLeft(30));

                    var tolerance = IsmUnits.GetComparisonTolerance(ecProperty);
                    Unit unit = units.GetUnit(ecProperty);
                    string unitName;
                    if (unit != null)
                        unitName = unit.Name;
                    else
                        unitName = "";
                    Trace.Write(tolerance.ToString().PadLeft(10) + " " + unitName + " ");

                    string userUnitName;
                    double userUnitToTolUnitFactor;
                    IsmUnits.GetUserUnit(ecProperty, out userUnitName, out userUnitToTolUnitFactor);
                    // An empty user unit name means no conversion is available, so only the
                    // tolerance in the internal unit is written.
                    if (userUnitName.Equals(""))
                        Trace.WriteLine("");
                    else
                    {
                        IsmUnits.GetUserUnit(ecProperty, out userUnitName, out userUnitToTolUnitFactor);
                        // The factor scales the tolerance into the user unit, e.g. a tolerance of
                        // 0.001 with a factor of 1000 prints 1.
                        Trace.WriteLine("(" + (tolerance * userUnitToTolUnitFactor) + " " + userUnitName + ")");
                    }
                }
                Trace.Unindent();
            }
            Trace.Unindent();
        }
        #endregion
    }
}

using System;
using System.Reflection;
using System.Collections.Generic;                     
using Bentley.Exceptions;
using Bentley.Diagnostics;
using Bentley.Collections;
using Bentley.ECSystem;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.Units.Core;
using Bentley.ECExchange.Units;


namespace Bentley.ECExchange
{
    /// <summary>
    /// DefinitionAnalyzer helps with assessment of similarities and differences between elements of the data
    /// source and the data destination.
    /// </summary>
    public class DefinitionAnalyzer : IDisposable
    {
        static RepositoryConnectionService m_repositoryConnectionService = RepositoryConnectionServiceFactory.GetService();

        // data members           
        Definition m_definition;
        ECSession m_temporarySession;

        RepositoryConnection m_sourceConnection;
        RepositoryConnection m_targetConnection;

        PersistenceService m_persistenceService; 
        bool m_needToCloseSourceConection;
        bool m_needToCloseTargetConection;
        ExchangeUnitsManager m_unitsManager = new ExchangeUnitsManager();
        ECSchemaAnalyzer m_schemaAnalyzer;
        Dictionary<string, SchemaInfo> m_schemaInfos = new Dictionary<string, SchemaInfo>();     

        /// <summary>
        /// CTOR
        /// </summary>                                                
        /// <exception cref="DefinitionAnalyzerException">Thrown when a problem is encountered</exception>
        public DefinitionAnalyzer(Definition definition, RepositoryConnection sourceConnection, RepositoryConnection targetConnection)
        {
            m_definition = definition;
            // Validation runs before anything is opened, so an invalid definition leaves no
            // session or connection behind.
            m_definition.Validate(null, null, false);  // validate the definition

            // The session must exist before ConnectToSource and ConnectToTarget, which open their
            // connections in it.
            m_temporarySession = SessionManager.CreateSession();
            
            try
            {
                // A connection passed in by the caller stays owned by the caller: the close flag is
                // not set, so Dispose leaves it open.
                if (sourceConnection != null)
                    m_sourceConnection = sourceConnection;
                else
                    ConnectToSource();

                // The target is connected after the source; if this throws, the source connection and
                // the session opened above are closed by the catch below before the exception is
                // passed on.
                if (targetConnection != null)
                    m_targetConnection = targetConnection;
                else
                    ConnectToTarget();

                // get the information about common schemas and classes
                DetermineCommonSchemas();

                // create the units mananagers to translate unit names into Unit objects
                m_unitsManager.CreateUnitsManagers(m_sourceConnection, m_targetConnection);
            }
            catch
            {
                Dispose();
                throw;
            }
        }  
     
        /// <summary>
        /// Releases all resources used by the DefinitionAnalyzer. This IS needed.
        /// </summary>
        public void Dispose()
        {
            // Only connections this object opened itself are closed, as shown by the flags set in
            // ConnectToSource and ConnectToTarget.
            if (m_needToCloseSourceConection)
                m_repositoryConnectionService.Close(m_sourceConnection, null);
            if (m_needToCloseTargetConection)
                m_repositoryConnectionService.Close(m_targetConnection, null);

            // The session is closed last, after the connections opened in it.
            SessionManager.CloseSession(m_temporarySession);
        }

        /// <summary>
        /// CTOR
        /// </summary>
        /// <exception cref="DefinitionAnalyzerException">Thrown when a problem is encountered</exception>
        public DefinitionAnalyzer(Definition definition)
            : this(definition, null, null)
        {
        }


        #region "common names"
        /// <summary>
        /// Get a collection of ECSchema names that are common for both ECSchemaContexts
        /// </summary>
        /// <returns>collection of ECSchema names. Name is the schema's short name. </returns>
        public string[] GetCommonSchemaNames()
        {
            // Names come back in the dictionary's enumeration order, which is not guaranteed to be
            // sorted.
            string[] schemaNames = new string[m_schemaInfos.Count];
            m_schemaInfos.Keys.CopyTo(schemaNames, 0);
            return schemaNames;
        }

        /// <summary>
        /// Get a collection of ECClass names 
        /// </summary>
        /// <param name="schemaName">ece schema name. Name is the schema's  short name</param>
        /// <returns>collection of ECClass names that are common for both ECSchemaContexts. Name is the class's  short name</returns>
        public string[] GetCommonClassNames(string schemaName)
        {
            // Unknown schema names give null, not an empty array; callers must check for null.
            if (!(m_schemaInfos.ContainsKey(schemaName)))
                return null;

            SchemaInfo sInf = m_schemaInfos[schemaName];

            // Reading CommonClassInfos may start the lazy fill, which asks for a policy for every
            // class in both repositories on the first call for this schema.
            string[] classNames = new string[sInf.CommonClassInfos.Count];
            sInf.CommonClassInfos.Keys.CopyTo(classNames, 0);

            return classNames;
        }


        /// <summary>
        /// Get the ECSchema from source repository
        /// </summary>
        /// <param name="schemaName">ece schema name. Name is the schema's short name.</param>
        /// <returns></returns>
        public IECSchema GetSourceSchema(string schemaName)
        {
            if (!(m_schemaInfos.ContainsKey(schemaName)))
                return null;
            return m_schemaInfos[schemaName].SourceSchema;
        }

        /// <summary>
        /// Get the ECSchema from target repository
        /// </summary>
        /// <param name="schemaName">ece schema name. Name is the schema's short name</param>
        /// <returns></returns>
        public IECSchema GetTargetSchema(string schemaName)
        {
            if (!(m_schemaInfos.ContainsKey(schemaName)))
                return null;
            return m_schemaInfos[schemaName].TargetSchema;
        }

        /// <summary>
        /// Get the collection of source ECClasses that have their counterparts in the target ECSchema
        /// </summary>
        /// <param name="schemaName">ece schema name. Name is the schema's  short name</param>
        /// <returns>collection of ECClass names common for both repositories. Name is the class's  short name</returns>
        public IECClass[] GetSourceClasses(string schemaName)
        {
            if (!(m_schemaInfos.ContainsKey(schemaName)))
                return null;

            SchemaInfo sInf = m_schemaInfos[schemaName];

            List<IECClass> classes = new List<IECClass>();
            // The order matches GetCommonClassNames and GetTargetClasses, since all three walk the
            // same dictionary keys.
            foreach (string className in sInf.CommonClassInfos.Keys)
                classes.Add(sInf.SourceSchema.GetClass(className));

            return classes.ToArray();
        }

        /// <summary>
        /// Get the collection of target ECClasses that have their counterparts in the source ECSchema
        /// </summary>
        /// <param name="schemaName">ece schema name. Name is the schema's  short name</param>
        /// <returns>collection of ECClass names common for both repositories. Name is the class's  short name</returns>
        public IECClass[] GetTargetClasses(string schemaName)
        {
            if (!(m_schemaInfos.ContainsKey(schemaName)))
                return null;

            SchemaInfo sInf = m_schemaInfos[schemaName];

            List<IECClass> classes = new List<IECClass>();
            foreach (string className in sInf.CommonClassInfos.Keys)
                classes.Add(sInf.TargetSchema.GetClass(className));

            return classes.ToArray();
        }              
        #endregion



        // returns the information about the compatibility of the corresponding ECClasses, namely
        //  -- in each of them what abilities are supported 
        //  -- for each pair of properties determine if the types and units are compatible
        public ClassInfo EstimateClassCompatibility(string schemaName, string className)
        {
            ClassInfo cInfo = null;
            IECClass srcClass = null;
            IECClass tgtClass = null;
            // Classes that are not common, or whose schema is not common, fall through to a
            // one-off ClassInfo that is not cached, so its properties are rebuilt on every call.
            if (!m_schemaInfos.ContainsKey(schemaName) || !m_schemaInfos[schemaName].CommonClassInfos.ContainsKey(className))
            {
                //The passed in class may NOT be common to both repositories.                
                IECSchema sourceSchema = this.GetSourceSchema(schemaName);
                IECSchema targetSchema = this.GetTargetSchema(schemaName);
                //For this class to get ECProperties both repositories must have the schema in question
                if (null == sourceSchema || null == targetSchema)
                    return new ClassInfo(schemaName, className);
                srcClass = sourceSchema.GetClass(className);
                tgtClass = targetSchema.GetClass(className);

                PersistenceServicePolicy sourcePolicy = null;
                // A side that lacks the class keeps a null policy, which ClassInfo turns into an
                // empty policy, so that side reports no support.
                if (null != srcClass)
                    sourcePolicy = m_persistenceService.GetClassPolicy(m_sourceConnection, srcClass,null);

                PersistenceServicePolicy targetPolicy = null;
                if (null != tgtClass)
                    targetPolicy = m_persistenceService.GetClassPolicy(m_targetConnection, tgtClass,null);

                cInfo = new ClassInfo(schemaName, className, sourcePolicy, targetPolicy);

            }          
            else
            {
                cInfo = m_schemaInfos[schemaName].CommonClassInfos[className];
                srcClass = m_schemaInfos[schemaName].SourceSchema.GetClass(className);
                tgtClass = m_schemaInfos[schemaName].TargetSchema.GetClass(className);
            }                                  
           
            // This check only catches a null ClassInfo; neither branch above leaves cInfo null.
            if (null == cInfo)
                return new ClassInfo(schemaName, className);

            // check if the property info has been used before; if no, fill it
            if (cInfo.Properties.Count == 0)
            {                                                                                
                // add properties with types and units
                if (null != srcClass)
                {
                    // The true argument appears to include inherited properties; the target side
                    // uses the same flag so both sides are compared alike.
                    IEnumerator<IECProperty> srcPropsEnumerator = srcClass.GetEnumerator(true);
                    while (srcPropsEnumerator.MoveNext())
                    {
                        IECProperty prop = srcPropsEnumerator.Current;
                        // Units are looked up by the schema, class and property names as given, so
                        // a name used only on one side gets units only on that side.
                        cInfo.AddSourceProperty(prop, GetSourceUnits(schemaName, className, prop.Name));
                    }
                }
                
                if (null != tgtClass)
                {
                    IEnumerator<IECProperty> tgtPropsEnumerator = tgtClass.GetEnumerator(true);
                    while (tgtPropsEnumerator.MoveNext())
                    {
                        IECProperty prop = tgtPropsEnumerator.Current;
                        cInfo.AddTargetProperty(prop, GetTargetUnits(schemaName, className, prop.Name));
                    }
                }
            }                       
            return cInfo;
        }

		/// <summary>
		/// looks at the search classes of the query and the classes of its related instance criteria and collects
		/// the names of those classes (and their derived classes where polymorphic) that belong to the specified schema
		/// </summary>
		/// <returns>
		/// the distinct names of the classes of the specified schema that the query uses
		/// </returns>
		/// <param name='q'>
		/// Instance of the Query class
		/// </param>
		/// <param name='currentSchema'>
		/// The name of the schema whose classes are collected
		/// </param>
        public List<string> GetQueryClasses(Query q, string currentSchema)
        {            	
            List<string> classesCache = new List<string>();
            // The analyzer is built once from the source versions of the common schemas, so
            // derived classes are found only within those schemas.
            if (m_schemaAnalyzer == null)
            {
#pragma warning disable 612,618
                List<IECSchema> schemas = new List<IECSchema>();
                foreach (string name in GetCommonSchemaNames())
                {
                    schemas.Add(GetSourceSchema(name));
                } 
                m_schemaAnalyzer = new ECSchemaAnalyzer(schemas.ToArray());
#pragma warning restore 612,618
            }

            // The query is resolved against the source connection, so class names come from the
            // source schemas.
            ECQuery eq = q.GetECQuery(m_sourceConnection);
            foreach(SearchClass sc in eq.SearchClasses)
            {
                // Schema names are compared with ordinal string equality, so a case difference
                // drops the class.
                if (currentSchema == sc.Class.Schema.Name)
                    classesCache.Add(sc.Class.Name);
                // Polymorphic search classes also bring in their derived classes, filtered to
                // currentSchema.
                if(sc.IsPolymorphic)
                {
                    AddDerivedClasses(sc.Class, currentSchema, classesCache);
                }
            }                
            // Related-instance criteria are walked recursively, adding both the related class and
            // the relationship class when they belong to currentSchema.
            AddRelatedeClasses(eq.SelectClause.SelectedRelatedInstances, currentSchema, classesCache);
            List<string> finalList = new List<string>();
            // Duplicates are dropped with List.Contains, keeping first-seen order; this costs
            // O(n²) in the number of names collected.
            foreach (string c in classesCache)
            {
                if (!finalList.Contains(c))
                    finalList.Add(c);
            }
            return finalList;
        }

        private void AddDerivedClasses(IECClass cls, string currentSchema, List<string> classesCache)
        {
#pragma warning disable 612,618            
            // GetClassDescriptor is looked up by the class's own schema name; a class whose schema
            // was not passed to the analyzer gives whatever that call returns for an unknown
            // schema.
            foreach(IECClass derivedClass in m_schemaAnalyzer.GetClassDescriptor(cls.Schema.Name, cls.Name).GetDerivedClasses())
#pragma warning restore 612,618
            {
                if (currentSchema == derivedClass.Schema.Name)
                    classesCache.Add(derivedClass.Name);
            }
        }
        private void AddRelatedeClasses(List<RelatedInstanceSelectCriteria> iRisc, string currentSchema, List<string> classesCache)
        {
            foreach(RelatedInstanceSelectCriteria risc in iRisc)
            {
                if (currentSchema == risc.RelatedClassSpecifier.RelatedClass.Schema.Name)
                    classesCache.Add(risc.RelatedClassSpecifier.RelatedClass.Name);
                if (currentSchema == risc.RelatedClassSpecifier.RelationshipClass.Schema.Name)
                    classesCache.Add(risc.RelatedClassSpecifier.RelationshipClass.Name);
                if(risc.RelatedClassSpecifier.IsRelatedPolyMorphic)
                {
                    AddDerivedClasses(risc.RelatedClassSpecifier.RelatedClass, currentSchema, classesCache);
                }
                if (risc.RelatedClassSpecifier.IsRelationshipPolyMorphic)
                {
                    AddDerivedClasses(risc.RelatedClassSpecifier.RelationshipClass, currentSchema, classesCache);
                }
                // Recursion depth follows the nesting of the related-instance criteria; an empty
                // list ends it.
                AddRelatedeClasses(risc.SelectedRelatedInstances, currentSchema, classesCache);
            }            
        }

        #region "units estimator"        

        private Unit GetSourceUnits(string schemaName, string className, string propertyName)
        {
            // Without a units manager on the source side every property gets null units, which
            // counts as compatible only if the target side is null too.
            if (!m_unitsManager.SourceRepositoryHasUnitsManager)
                return null;

            Unit units = null;
            // A units manager alone is not enough; the repository must also declare units support.
            if (m_unitsManager.SourceRepositoryUnitsPolicy.SupportsUnits.Supported)
            {
                units = m_unitsManager.GetUnitFromManager(ExchangeUnitsManager.UnitsManagerRepositoryType.Source, schemaName, className, propertyName);                
            }                              

            return units;         
        }

        private Unit GetTargetUnits(string schemaName, string className, string propertyName)
        {
            if (!m_unitsManager.TargetRepositoryHasUnitsManager)
                return null;

            Unit units = null;
            if (m_unitsManager.TargetRepositoryUnitsPolicy.SupportsUnits.Supported)
            {
                units = m_unitsManager.GetUnitFromManager(ExchangeUnitsManager.UnitsManagerRepositoryType.Target, schemaName, className, propertyName);
            }

            return units;        
        }
        #endregion

        #region "connection management"
        void ConnectToSource()
        {
            try
            {
                m_sourceConnection = m_repositoryConnectionService.Open(m_temporarySession,
                        m_definition.Source.RepositoryIdentifier.ECPluginID,
                        m_definition.Source.RepositoryIdentifier.Location,
                        m_definition.Source.ConnectionInfo,
                        null);
                    m_needToCloseSourceConection = true;
            }
            catch (Exception e)
            {
                // Only the message of the inner exception is kept, not the exception itself, so
                // its type and stack are lost.
                throw new DefinitionAnalyzerException(LocalizedStrings.CannotConnectToTheSourceRepositoryDueToTheFollowingReason + e.Message);
            }
        }

        void ConnectToTarget()
        {
            try
            {
                m_targetConnection = m_repositoryConnectionService.Open(m_temporarySession,
                        m_definition.Target.RepositoryIdentifier.ECPluginID,
                        m_definition.Target.RepositoryIdentifier.Location,
                        m_definition.Target.ConnectionInfo,
                        null);
                m_needToCloseTargetConection = true;
                
            }
            catch (Exception e)
            {
                string s = string.Empty;
                // Only a missing location gets the extra hint, added on a new line after the
                // reason.
                if (e is LocationNotFoundException)
                {
                    s = "\n" + LocalizedStrings.MakeSureThatTheTargetRepositoryLocationIsSpecifiedCorrectly;
                }
                throw new DefinitionAnalyzerException(LocalizedStrings.CanTConnectToTheTargetRepositoryDueToTheFollowingReason + e.Message + s);
            }
        }
        #endregion


        #region "schemas determination"

        void DetermineCommonSchemas()
        {
            // The persistence service must be set here, before any class policy is requested;
            // EstimateClassCompatibility and DetermineCommonClasses both use it.
            m_persistenceService = PersistenceServiceFactory.GetService();

            //Find out what ECSchemas are supported by both source and target repository
            List<string> srcShortNames = new List<string>();
            // Full names carry a version; only the short name is kept, and each short name is
            // listed once even when the source holds several versions of one schema.
            foreach(string fullName in m_persistenceService.GetSchemaFullNames(m_sourceConnection))
            {                
                string schemaName;
                int versionRead;
                int versionMinor;
                // versionRead and versionMinor are parsed but not used.
                ECObjects.ECObjects.ParseFullSchemaName(out schemaName, out versionRead, out versionMinor, fullName);
                if (!srcShortNames.Contains(schemaName))
                    srcShortNames.Add(schemaName);
            }

            List<string> tgtShortNames = new List<string>();
            foreach(string fullName in m_persistenceService.GetSchemaFullNames(m_targetConnection))
            {                
                string schemaName;
                int versionRead;
                int versionMinor;
                ECObjects.ECObjects.ParseFullSchemaName(out schemaName, out versionRead, out versionMinor, fullName);
                tgtShortNames.Add(schemaName);
            }

            foreach (string shortName in srcShortNames)
            {
                // A schema counts as common when its short name appears on both sides, whatever
                // its version; List.Contains makes this a linear scan per source schema.
                if (tgtShortNames.Contains(shortName))
                {
                    object srcContext = m_persistenceService.GetSchemaContext(m_sourceConnection);
                    // LatestWriteCompatible picks a version by short name only, so the source and
                    // target may hold different versions of the schema; the class comparison below
                    // runs on whatever versions are found.
                    IECSchema srcSchema = ECObjects.ECObjects.LocateSchema(shortName, SchemaMatchType.LatestWriteCompatible, null, srcContext);
                    if (null == srcSchema)
                        throw new ECObjects.ECObjectsException.SchemaNotFound(shortName); 

                    object tgtContext = m_persistenceService.GetSchemaContext(m_targetConnection);
                    IECSchema tgtSchema = ECObjects.ECObjects.LocateSchema(shortName, SchemaMatchType.LatestWriteCompatible, null, tgtContext);
                    if (null == tgtSchema)
                        throw new ECObjects.ECObjectsException.SchemaNotFound(shortName);

                    SchemaInfo sInf = new SchemaInfo(srcSchema, tgtSchema);
                    // The handler fills the common classes on the first read of CommonClassInfos;
                    // without this subscription every schema would report an empty class list.
                    sInf.FillMyCommonClasses += new EventHandler(schemaInfo_FillMyCommonClasses);
                    // The key is the target schema's name, while the match was done on the parsed
                    // short name. Every public lookup uses this key, so a second schema with the
                    // same name would make Add throw.
                    m_schemaInfos.Add(tgtSchema.Name, sInf);
                }
            }
        }

        void schemaInfo_FillMyCommonClasses(object sender, EventArgs e)
        {
            SchemaInfo sInf = sender as SchemaInfo;
            if (null != sInf)
                DetermineCommonClasses(sInf);
        }

        void DetermineCommonClasses(SchemaInfo sInf)
        {
            // prepare the data: determine the ECClasses and their policies that are available in both repositories
            foreach (IECClass srcClass in sInf.SourceSchema)
            {
                IECClass tgtClass = sInf.TargetSchema.GetClass(srcClass.Name);
                if (null != tgtClass)
                {
                    PersistenceServicePolicy sourcePolicy = m_persistenceService.GetClassPolicy(m_sourceConnection, srcClass,null);
                    PersistenceServicePolicy targetPolicy = m_persistenceService.GetClassPolicy(m_targetConnection, tgtClass,null);

                    sInf.AddClass(srcClass.Name, sourcePolicy, targetPolicy);
                }
            }
        }
        #endregion

    }

    /// <summary>
    /// DefinitionAnalyzerException class
    /// </summary>
    [Serializable]
    public class DefinitionAnalyzerException : System.Exception
    {
        /// <summary>
        /// CTOR
        /// </summary>
        /// <param name="message">message</param>
        public DefinitionAnalyzerException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// CTOR
        /// </summary>
        public DefinitionAnalyzerException()
            : base()
        {
        }
        /// <summary>
        /// CTOR
        /// </summary>
        /// <param name="message">message</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public DefinitionAnalyzerException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// CTOR
        /// </summary>
        /// <param name="serializationInfo">SerializationInfo</param>
        /// <param name="streamingContext">StreamingContext</param>
        protected DefinitionAnalyzerException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }

   
    /// <summary>
    /// PropertyInfo class
    /// </summary>
    public class PropertyInfo
    {
        /// <summary>
        /// SourceType
        /// </summary>
        public IECType SourceType = null; 

        /// <summary>
        /// SourceTypeName
        /// </summary>
        /// <value>The source type name.</value>
        public string SourceTypeName
        {
            get
            {
                if (null != SourceType)
                    return SourceType.Name;
                return "";
            }
        }

        /// <summary>
        /// SourceUnits
        /// </summary>
        public Unit SourceUnits = null;

        /// <summary>
        /// SourceUnitName
        /// </summary>
        /// <value>The source unit name.</value>
        public string SourceUnitName
        {
            get
            {
                // Units are reported only when the property exists on this side; a unit without a
                // type gives an empty name.
                if (null == SourceType)
                    return "";
                if (null == SourceUnits)
                    return "";

                return SourceUnits.Name;
            }
        }


        /// <summary>
        /// TargetType
        /// </summary>
        public IECType TargetType = null;

        /// <summary>
        /// TargetTypeName
        /// </summary>
        /// <value>The target type name.</value>
        public string TargetTypeName
        {
            get 
            {
                if (null != TargetType)
                    return TargetType.Name;
                return "";
            }
        }

        /// <summary>
        /// TargetUnits
        /// </summary>
        public Unit TargetUnits = null;

        /// <summary>
        /// TargetUnitName
        /// </summary>
        /// <value>The target unit name.</value>
        public string TargetUnitName
        {
            get
            {
                if (null == TargetType)
                    return "";
                if (null == TargetUnits)
                    return "";

                return TargetUnits.Name;
            }
        }

        /// <summary>
        /// SupportedBy
        /// </summary>
        /// <value>The supported by.</value>
        public RepositoryPairPolicyAssertionSupport SupportedBy
        {
            get
            {
                // Support comes only from whether a type was recorded for each side; a property
                // seen only in the source gives SOURCE.
                if (null != SourceType && null != TargetType)
                    return RepositoryPairPolicyAssertionSupport.BOTH;
                if (null != SourceType)
                    return RepositoryPairPolicyAssertionSupport.SOURCE;
                if (null != TargetType)
                    return RepositoryPairPolicyAssertionSupport.TARGET;

                return RepositoryPairPolicyAssertionSupport.NONE;
            }
        }

        /// <summary>
        /// UnitsSupportedBy
        /// </summary>
        /// <value>The units supported by.</value>
        public RepositoryPairPolicyAssertionSupport UnitsSupportedBy
        {
            get
            {
                if (null != SourceUnits && null != TargetUnits)
                    return RepositoryPairPolicyAssertionSupport.BOTH;
                if (null != SourceUnits)
                    return RepositoryPairPolicyAssertionSupport.SOURCE;
                if (null != TargetUnits)
                    return RepositoryPairPolicyAssertionSupport.TARGET;

                return RepositoryPairPolicyAssertionSupport.NONE;
            }
        }

        /// <summary>
        /// IsCompletelyCompatible
        /// </summary>
        /// <value>Whether the two properties are completely compatible, such that there won't be data
        /// loss when moving data from one to the other.</value>
        public bool IsCompletelyCompatible
        {
            get
            {
                return AreTypesCompatible && AreUnitsCompatible;
            }
        }

        /// <summary>
        /// AreTypesCompatible
        /// </summary>
        /// <value>Whether the two property types are compatible, such that there won't be data
        /// loss when moving data from one to the other.</value>
        public bool AreTypesCompatible
        {
            get
            {
                // A property missing from both sides counts as compatible. A property present on
                // only one side never does.
                if (null == SourceType && null == TargetType)
                    return true;

                // The check runs one way: the source type must be able to override the target
                // type. Swapping the roles can change the result.
                if (null != SourceType && null != TargetType && SourceType.CanOverride(TargetType))
                   return true;

                return false;
            }
        }

        /// <summary>
        /// AreUnitsCompatible
        /// </summary>
        /// <value>Whether the two property units are compatible, such that there won't be data
        /// loss when moving data from one to the other.</value>
        public bool AreUnitsCompatible
        {
            get
            {
                // No units on either side counts as compatible, so unitless properties pass. Units
                // on only one side fail.
                if (null == SourceUnits && null == TargetUnits)
                    return true;

                if (null != SourceUnits && null != TargetUnits && SourceUnits.CanConvertBetween(TargetUnits))
                    return true;

                return false;
            }
        }

    }

    /// <summary>
    /// ClassInfo class
    /// </summary>
    public class ClassInfo
    {
        PersistenceServicePolicy m_sourcePolicies;
        PersistenceServicePolicy m_targetPolicies;
        
        string m_schemaName;
        string m_className;

        /// <summary>
        /// CTOR
        /// </summary>
        /// <param name="schemaName">Schema Name</param>
        /// <param name="className">Class Name</param>        
        public ClassInfo(string schemaName, string className)
            : this(schemaName, className, null, null)
        {
        }

        Dictionary<string, PropertyInfo> m_properties = new Dictionary<string, PropertyInfo>();

        /// <summary>
        /// CTOR
        /// </summary>
        /// <param name="schemaName">Schema Name</param>
        /// <param name="className">Class Name</param>
        /// <param name="sourcePolicies">Source Policy</param>
        /// <param name="targetPolicies">Target Policy</param>
        public ClassInfo(string schemaName, string className, PersistenceServicePolicy sourcePolicies, PersistenceServicePolicy targetPolicies)
        {
            m_schemaName = schemaName;
            m_className = className;
            // A null policy is replaced by an empty one, so GetPolicySupport and the IsSupportedBy
            // properties never hit a null reference.
            if (null != sourcePolicies)
                m_sourcePolicies = sourcePolicies;
            else
                m_sourcePolicies = new PersistenceServicePolicy();

            if (null != targetPolicies)
                m_targetPolicies = targetPolicies;
            else
                m_targetPolicies = new PersistenceServicePolicy();
        }

        /// <summary>
        /// SchemaShortName
        /// </summary>
        public string SchemaShortName
        {
            get { return m_schemaName; }
        }

        /// <summary>
        /// ClassName
        /// </summary>
        public string ClassName
        {
            get { return m_className; }
        }

        /// <summary>
        /// SourcePolicies
        /// </summary>
        public PersistenceServicePolicy SourcePolicies
        {
            get { return m_sourcePolicies; }
        }

        /// <summary>
        /// TargetPolicies
        /// </summary>
        public PersistenceServicePolicy TargetPolicies
        {
            get { return m_targetPolicies; }
        }

        /// <summary>
        /// Properties
        /// </summary>
        public Dictionary<string, PropertyInfo> Properties
        {
            get { return m_properties; }
        }

        /// <summary>
        /// GetPolicySupport
        /// </summary>
        /// <param name="assertionName">assertion name</param>
        /// <returns>RepositoryPairPolicyAssertionSupport</returns>
        public RepositoryPairPolicyAssertionSupport GetPolicySupport(string assertionName)
        {
            bool sourceSupports = false;
            bool targetSupports = false;

            // Assertions missing from a policy count as not supported.
            if (SourcePolicies.ContainsAssertionValue(assertionName))
                sourceSupports = SourcePolicies.GetAssertionValue(assertionName).Supported;
            if (TargetPolicies.ContainsAssertionValue(assertionName))
                targetSupports = TargetPolicies.GetAssertionValue(assertionName).Supported;

            if (sourceSupports)
            {
                if (targetSupports)
                    return RepositoryPairPolicyAssertionSupport.BOTH;
                else
                    return RepositoryPairPolicyAssertionSupport.SOURCE;
            }
            if (targetSupports)
                return RepositoryPairPolicyAssertionSupport.TARGET;
           
            return RepositoryPairPolicyAssertionSupport.NONE;         
        }
        
        /// <summary>
        /// Check if the policy supports Selectable, Insertable, Updateable or Deleteable
        /// </summary>
        /// <param name="policy"></param>
        /// <returns></returns>
        public static bool IsAnyActionPolicySupported(PersistenceServicePolicy policy)
        {
            // Each assertion is read only after its presence is checked, because a policy may not
            // contain it.
            if (policy.ContainsAssertionValue(PersistenceServicePolicy.PolicyAssertionNames.Selectable) && 
                policy.Selectable.Supported)    
                return true;
            if (policy.ContainsAssertionValue(PersistenceServicePolicy.PolicyAssertionNames.Insertable) &&
                policy.Insertable.Supported)
                return true;
            if (policy.ContainsAssertionValue(PersistenceServicePolicy.PolicyAssertionNames.Updateable) &&
                policy.Updateable.Supported)
                return true;
            if (policy.ContainsAssertionValue(PersistenceServicePolicy.PolicyAssertionNames.Deleteable) &&
                policy.Deleteable.Supported)
                return true;

            return false;
        }

        /// <summary>
        /// Get if current source ECClass is supported by a repository
        /// </summary>
        public bool IsSupportedBySource
        {
            get { return IsAnyActionPolicySupported(SourcePolicies); }

            
        }

        /// <summary>
        /// Get if current target ECClass is supported by a repository
        /// </summary>
        public bool IsSupportedByTarget
        {
            get { return IsAnyActionPolicySupported(TargetPolicies); }
        }

        /// <summary>
        /// Get in what repository is present current source ECClass
        /// </summary>
        public RepositoryPairPolicyAssertionSupport PresentInRepository
        {
            // Here "present" means the class supports at least one of select, insert, update or
            // delete, not that it exists in the schema.
            get
            {
                bool srcSupp = IsSupportedBySource;
                bool tgtSupp = IsSupportedByTarget;
                if (srcSupp)
                {
                    if (tgtSupp)
                        return RepositoryPairPolicyAssertionSupport.BOTH;
                    else
                        return RepositoryPairPolicyAssertionSupport.SOURCE;
                }
                if (tgtSupp)
                    return RepositoryPairPolicyAssertionSupport.TARGET;
                return RepositoryPairPolicyAssertionSupport.NONE;
            }
        }        

        /// <summary>
        /// Build in memory representation of source class properties
        /// </summary>
        /// <param name="property"></param>
        /// <param name="units"></param>
        public void AddSourceProperty(IECProperty property, Unit units)
        {
            PropertyInfo pInfo;
            // Source and target properties with the same name share one entry; the key comparison
            // is case-sensitive, so names differing only in case stay apart.
            if (m_properties.ContainsKey(property.Name))
            {
                pInfo = m_properties[property.Name];
                pInfo.SourceType = property.Type;
            }
            else
            {
                pInfo = new PropertyInfo(); 
                pInfo.SourceType = property.Type;                                    
                m_properties.Add(property.Name, pInfo);
            }
            // Units are set on both paths. Adding the same property again overwrites the type and
            // units from the earlier call.
            pInfo.SourceUnits = units;
        }

        /// <summary>
        /// Build in memory representation of target class properties
        /// </summary>
        /// <param name="property"></param>
        /// <param name="units"></param>
        public void AddTargetProperty(IECProperty property, Unit units)
        {
            PropertyInfo pInfo;
            if (m_properties.ContainsKey(property.Name))
            {
                pInfo = m_properties[property.Name];
                pInfo.TargetType = property.Type;
            }
            else
            {
                pInfo = new PropertyInfo();
                pInfo.TargetType = property.Type;
                m_properties.Add(property.Name, pInfo);
            }
            pInfo.TargetUnits = units;
        }

        /// <summary>
        /// Get the number of properties in source class that are completely compatible with its counterpart in the target class
        /// </summary>
        /// <returns></returns>
        public int NumberOfCompatibleProperties()
        {
            int total = 0;
            // Properties present on neither side can't occur here, so only entries with both types
            // and matching units are counted. For example, 5 shared properties, one with
            // incompatible units, plus 2 source-only ones give 4.
            foreach (KeyValuePair<string, PropertyInfo> pair in m_properties)
            {
                if (pair.Value.IsCompletelyCompatible)
                    total++;
            }
            return total;
        }
        
    }

    // internal class to aggregate the information about a pair of corresponding ECSchemas
    class SchemaInfo
    {
        IECSchema m_srcSchema;
        IECSchema m_tgtSchema;
        Dictionary<string, ClassInfo> m_classInfos = null;

        public event EventHandler FillMyCommonClasses;

        public SchemaInfo(IECSchema srcSchema, IECSchema tgtSchema)
        {
            m_srcSchema = srcSchema;
            m_tgtSchema = tgtSchema;
        }

        public IECSchema SourceSchema
        {
            get { return m_srcSchema; }
        }

        public IECSchema TargetSchema
        {
            get { return m_tgtSchema; }
        }

        public Dictionary<string, ClassInfo> CommonClassInfos
        {
            get
            {
                // Common classes are worked out lazily on first access, not when the SchemaInfo is
                // built, so schemas that are never asked about never cost a policy lookup per
                // class.
                if (null == m_classInfos)
                {
                    // The dictionary is assigned before the event is raised because
                    // DetermineCommonClasses calls AddClass, which writes into m_classInfos;
                    // raising first would hit a null dictionary. It also means the fill runs at
                    // most once, even if it finds no classes or throws partway, since the next
                    // read sees a non-null dictionary.
                    m_classInfos = new Dictionary<string, ClassInfo>();
                    // With no subscriber the dictionary stays empty for good, so the schema
                    // reports no common classes.
                    if (null != FillMyCommonClasses)
                        FillMyCommonClasses(this, new EventArgs());
                }
                return m_classInfos;
            }
        }

        public void AddClass(string className, PersistenceServicePolicy sourcePolicies, PersistenceServicePolicy targetPolicies)
        {
            // This must only be called while the lazy fill is running, after m_classInfos has been
            // created; before that it is null. A duplicate class name would make Add throw.
            m_classInfos.Add(className, new ClassInfo(m_srcSchema.Name, className, sourcePolicies, targetPolicies));
        }
    }


}

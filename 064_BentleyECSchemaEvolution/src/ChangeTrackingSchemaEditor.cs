using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;

using Bentley.EC.ClassEditor;
using Bentley.EC.Plugin;
using Bentley.EC.ClassEditor.Persistence;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.ECObjects.Transformation;
using SchemaGraphFactory = Bentley.ECObjects.Transformation.SchemaGraphFactory;
using SchemaGraphNode = Bentley.ECObjects.Transformation.SchemaGraphNode;
using Bentley.ECObjects.Units;
using Bentley.ECSystem.Operations;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;

using Bentley.Collections;
using Bentley.Exceptions;

namespace Bentley.EC.SchemaEvolution
    {
    /// <summary>
    /// (EXPERIMENTAL) Class used for editing ECSchemas and tracking the changes made for use in versioning an ECSchema.
    /// </summary>
    public class ChangeTrackingSchemaEditor
        {
        /// <summary>
        /// Revision key used by rollback when a schema has no tracking state, meaning its first
        /// tracked revision.
        /// </summary>
        static string s_firstRevisionTag = "FirstChangeTrackedRevision!";
        private CustomAttributeClassAndPropertyReferenceHelper m_caClassAndPropertyRefHelper; // helper for looking up custom attributes that reference other schema elements
        private RepositoryConnection m_metaSchemaConnection;      // connection to our repository containing all the schemas at the start of editing
        private SchemaGraphNodeDictionary m_schemaGraphNodes;     // schema graph of supplied schemas
        private bool m_schemaGraphStale;                          // flag to mark that the schema graph needs to be rebuilt
        private ECSession m_session;                              // ECSession used to open the connection since we own our own session
        private PersistenceService m_persistenceService;          // private persistence service
        private RepositoryConnectionService m_connectionService;  // private repository connection service
        private Dictionary<string, bool> m_schemaIsSupplemented;    // true if the schema is supplemented.
        string m_changeTrackingSupplementalNamePostFix = SupplementalSchemaMetaData.StandardPurpose.ChangeTracking; // used when creating a change tracking supplemental schema
        /// <summary>
        /// Precedence given to the change tracking supplemental when it is created.
        /// </summary>
        int m_changeTrackingSupplementalPrecedence = 42000;       // used when creating a change tracking supplemental schema
        private TrackingAttributeSaveLocation m_trackingAttributeSaveLocation; // how/where to save change tracking info

        private IECSchema m_metaSchemaSchema;                     // the MetaSchema ECSchema
        private IECRelationshipClass m_classHasProperty;          // the MetaSchema ECRelationshipClass ClassHasProperty
        private IECRelationshipClass m_classHasLocalProperty;     // the MetaSchema ECRelationshipClass ClassHasLocalProperty
        private IECClass m_propertyDefClass;                      // the MetaSchema ECClass ECPropertyDef
        private IECClass m_classDefClass;                         // the MetaSchema ECClass ECClassDef
        private IECClass m_relClassDefClass;                      // the MetaSchema ECClass ECRelationshipClassDef
        private IECClass m_supplementalSchemaDefClass;            // the MetaSchema ECClass ECSupplementalSchemaDef
        private IECRelationshipClass m_supplementedSchemaHasSupplemental; // the MetaSchema ECRelationshipClass SupplementedSchemaHasSupplementalSchema
        private IECProperty m_propertyNameProp;                   // the MetaSchema ECProperty for the Name of a ECPropertyDef instance
        private IECProperty m_propertyDisplayLabelProp;           // the MetaSchema ECProperty for the DisplayLabel of a ECPropertyDef instance
        private IECProperty m_propertyTypeProp;                   // the MetaSchema ECProperty for the TypeName of a ECPropertyDef instance
        private IECClass m_schemaDefClass;                        // the MetaSchema ECClass ECSchemaDef
        private IECProperty m_schemaNameProp;                     // the MetaSchema ECProperty for the Name of a ECSchemaDef instance
        private IECRelationshipClass m_customAttributeContainerHasLocalAttribute; // the MetaSchema ECRelationshipClass CustomAttributeContainerHasLocalCustomAttribute
        private IECClass m_customAttributeContainerDefClass;      // the MetaSchema ECClass CustomAttributeContainerDef

        /// <summary>
        /// Initializes a new instance of the ChangeTrackingSchemaEditor class.
        /// </summary>
        /// <param name="schemaGraph">The schema graph to edit.</param>
        /// <param name="attributeSaveLocation">Save tracking attributes in the changed schemas.</param>
        /// <exception cref="ArgumentNullException">Thrown if the schemaGraph is null.</exception>
        public ChangeTrackingSchemaEditor (SchemaGraphNodeDictionary schemaGraph, TrackingAttributeSaveLocation attributeSaveLocation)
            {
            if (null == schemaGraph)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException("schemaGraph"));
                }

            this.AttributeSaveLocation = attributeSaveLocation;
            this.SetupSchemasForTracking (schemaGraph);
            this.OpenConnection ();
            }

        /// <summary>
        /// Initializes a new instance of the ChangeTrackingSchemaEditor class.
        /// </summary>
        /// <param name="schemaGraph">The schema graph to edit.</param>
        /// <exception cref="ArgumentNullException">Thrown if the schemaGraph is null.</exception>
        public ChangeTrackingSchemaEditor (SchemaGraphNodeDictionary schemaGraph)
        : this (schemaGraph, TrackingAttributeSaveLocation.SupplementalSchema)
            {
            }

        /// <summary>
        /// Initializes a new instance of the ChangeTrackingSchemaEditor class.
        /// </summary>
        /// <param name="schemasToEdit">The schemas to edit.</param>
        /// <exception cref="ArgumentNullException">Thrown if the schemasToEdit is null.</exception>
        public ChangeTrackingSchemaEditor (IEnumerable<IECSchema> schemasToEdit)
        : this (SchemaGraphFactory.Create (schemasToEdit))
            {
            }

        /// <summary>
        /// Initializes a new instance of the ChangeTrackingSchemaEditor class.
        /// </summary>
        /// <param name="schemasToEdit">The schemas to edit.</param>
        /// <param name="attributeSaveLocation">Save tracking attributes in the changed schemas.</param>
        /// <exception cref="ArgumentNullException">Thrown if the schemasToEdit is null.</exception>
        public ChangeTrackingSchemaEditor(TrackingAttributeSaveLocation attributeSaveLocation, params IECSchema[] schemasToEdit)
        : this (SchemaGraphFactory.Create (schemasToEdit), attributeSaveLocation)
            {
            }

        /// <summary>
        /// Initializes a new instance of the ChangeTrackingSchemaEditor class.
        /// </summary>
        /// <param name="schemasToEdit">The schemas to edit.</param>
        /// <exception cref="ArgumentNullException">Thrown if the schemasToEdit is null.</exception>
        public ChangeTrackingSchemaEditor(params IECSchema[] schemasToEdit)
            : this (SchemaGraphFactory.Create (schemasToEdit))
            {
            }

        /// <summary>
        /// Initializes a new instance of the ChangeTrackingSchemaEditor class.
        /// </summary>
        /// <param name="connection">The repository connection for editing the schemas in the repository.</param>
        /// <param name="attributeSaveLocation">Save tracking entries into a normal schema that uses our schema connection.</param>
        public ChangeTrackingSchemaEditor (RepositoryConnection connection, TrackingAttributeSaveLocation attributeSaveLocation)
            {
            this.AttributeSaveLocation = attributeSaveLocation;

            if (null == connection)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));
                }

            // need to get the connection service to check the state
            List<RepositoryConnectionProvider> providers = new List<RepositoryConnectionProvider>();
            ECCEReposConnProv ecCeReposConnProv = new ECCEReposConnProv();
            providers.Add (ecCeReposConnProv);

            RepositoryConnectionService connectionService = RepositoryConnectionServiceFactory.GetPrivateService (providers);
            // An existing connection must already be open; this editor does not open or close it.
            if (connectionService.GetState (connection, null) != ConnectionState.Open)
                {
                throw ThrowingPolicy.Apply (new ProgrammerException ("Repository connection not open."));
                }

            // also need to control persistence service
            List<PersistenceProvider> providers2 = new List<PersistenceProvider>();
            ECPersistenceProvider ecPersistenceProv = new ECPersistenceProvider();
            providers2.Add (ecPersistenceProv);

            this.m_persistenceService = PersistenceServiceFactory.GetPrivateService (providers2);

            this.m_metaSchemaConnection = connection;
            this.m_session = connection.Session;

            // The MetaSchema classes must be located before the schemas can be queried.
            this.Setup ();

            // get all the schemas in this connection
            List<IECSchema> schemasInEditor = new List<IECSchema>();
            ECQuery schemaDefQuery = QueryHelper.CreateQuery (this.m_metaSchemaSchema, "ECSchemaDef");
            this.AddSchemasFoundByQuery (schemaDefQuery, ref schemasInEditor);

            ECQuery suppSchemaDefQuery = QueryHelper.CreateQuery (this.m_metaSchemaSchema, "ECSupplementalSchemaDef");
            this.AddSchemasFoundByQuery (suppSchemaDefQuery, ref schemasInEditor);

            // set up everything as if we had created it internally
            SchemaGraphNodeDictionary schemaGraph = SchemaGraphFactory.Create (schemasInEditor, SchemaGraphFactorySupplementalMode.PreferChanged);
            this.SetupSchemasForTracking (schemaGraph);

            // cache whether or not we have any supplementals
            this.FillIsSupplementedDictionary ();
            }

        /// <summary>
        /// Initializes a new instance of the ChangeTrackingSchemaEditor class.
        /// </summary>
        /// <param name="connection">The repository connection for editing the schemas in the repository.</param>
        public ChangeTrackingSchemaEditor (RepositoryConnection connection)
        : this (connection, TrackingAttributeSaveLocation.SupplementalSchema)
            {
            }

        #region Constructor Utility Methods
        /// <summary>
        /// Uses the specified query to locate schemas in the MetaSchema repository connection.
        /// </summary>
        /// <param name="query">A query that locates ECSchemaDef or ECSupplementalSchemaDef instances.</param>
        /// <param name="schemas">The located schemas.</param>
        private void AddSchemasFoundByQuery (ECQuery query, ref List<IECSchema> schemas)
            {
            using (QueryResults results = this.m_persistenceService.ExecuteQuery (this.m_metaSchemaConnection, query))
                {
                foreach (IECInstance instance in results.ElementsInAllPages)
                    {
                    // Schema definitions and supplemental definitions are both loaded as schemas,
                    // so the graph can pair them.
                    schemas.Add (ECPersistenceUtility.GetSchema (this.m_metaSchemaConnection.Session, instance.InstanceId, true));
                    }
                }
            }

        /// <summary>
        /// Sets up the file by extracting all the information from the supplied IECSchemas.
        /// </summary>
        /// <param name="schemaGraph">Schema nodes containing the primary and supplemental schemas that will be tracked.</param>
        private void SetupSchemasForTracking (SchemaGraphNodeDictionary schemaGraph)
            {
            this.m_schemaGraphNodes = schemaGraph;

            // mark all the schemas as currently tracking changes
            if (this.AttributeSaveLocation != TrackingAttributeSaveLocation.DoNotSave)
                {
                foreach (SchemaGraphNode node in this.m_schemaGraphNodes)
                    {
                    // A supplemental whose primary is not in the graph has nothing to track.
                    if (node.IsLonesomeSupplemental)
                        {
                        continue;
                        }

                    SchemaChangeTrackingState state = new SchemaChangeTrackingState (node.PrimarySchema);
                    state.TrackingEnabled = true;

                    // An editing-start name kept from an earlier session is preserved, so
                    // unfinalized edits stay under their first revision key.
                    if (string.IsNullOrEmpty (state.SchemaFullNameAtEditingStart))
                        {
                        state.SchemaFullNameAtEditingStart = node.PrimarySchema.FullName;
                        }
                    }
                }

            // The reference helper is built from the initial graph only, so schemas added later
            // are not covered by it.
            this.m_caClassAndPropertyRefHelper = new CustomAttributeClassAndPropertyReferenceHelper (this.m_schemaGraphNodes.Keys);
            }

        /// <summary>
        /// Opens a connection to a MetaSchema mode of the ECRepositorySchemaPlugin that has all the supplied IECSchemas as MetaSchema instances.
        /// </summary>
        private void OpenConnection ()
            {
            // need to control persistence service
            List<PersistenceProvider> providers = new List<PersistenceProvider>();
            ECPersistenceProvider ecPersistenceProv = new ECPersistenceProvider();
            providers.Add (ecPersistenceProv);

            this.m_persistenceService = PersistenceServiceFactory.GetPrivateService (providers);

            // need to make our own connection service
            List<RepositoryConnectionProvider> providers2 = new List<RepositoryConnectionProvider>();
            ECCEReposConnProv ecCeReposConnProv = new ECCEReposConnProv();
            providers2.Add (ecCeReposConnProv);

            this.m_connectionService = RepositoryConnectionServiceFactory.GetPrivateService (providers2);

            // open the connection using a version of the MetaSchemaPlugin
            ConnectionInfo info = new ConnectionInfo (4);
            info.Fields[0] = new ConnectionFieldInfo ("username", "admin");
            info.Fields[1] = new ConnectionFieldInfo ("password", "admin");
            info.Fields[2] = new ConnectionFieldInfo ("SerializeSchemaOnEveryCommit", "false");
            info.Fields[3] = new ConnectionFieldInfo ("SchemasInExtendedParameters", "true");

            this.m_session = SessionManager.CreateSession ();

            // the MetaSchemaPlugin needs to have Bentley_Standard_CustomAttributes in the SchemaGraph since that dependency is not in the first version of the tracking schemas
            if (!this.m_schemaGraphNodes.Contains (StandardSchemas.Bentley_Standard_CustomAttributes))
                {
                this.m_schemaGraphNodes.Add (new SchemaGraphNode (StandardSchemas.Bentley_Standard_CustomAttributes));
                }

            IExtendedParameters parms = ExtendedParameters.Create ("SchemasInExtendedParameters", this.m_schemaGraphNodes);
            this.m_metaSchemaConnection = this.m_connectionService.Open (this.m_session, "Bentley.EC.ClassEditor.ECPlugin", "ECRepositoryConnectionProvider", info, parms);

            // Setup must follow Open, because it queries the new connection.
            this.Setup ();
            this.FillIsSupplementedDictionary ();
            }

        /// <summary>
        /// Populates the m_schemaIsSupplemented dictionary with the knowledge or not if a schema has any supplemental schemas.
        /// </summary>
        private void FillIsSupplementedDictionary ()
            {
            this.m_schemaIsSupplemented = new Dictionary<string, bool>();
            foreach (SchemaGraphNode node in this.m_schemaGraphNodes)
                {
                // A primary that appears in several nodes is recorded once, using the first node's
                // value.
                if (!this.m_schemaIsSupplemented.ContainsKey (node.PrimarySchema.FullName))
                    {
                    this.m_schemaIsSupplemented.Add (node.PrimarySchema.FullName, node.SupplementalSchemas.Count > 0);
                    }
                }
            }

        /// <summary>
        /// Performs the last part of construction that is common between both constructors by locating expected parts of the MetaSchema in the repository.
        /// </summary>
        private void Setup ()
            {
            // locate all the expected classes in the MetaSchema
            this.m_metaSchemaSchema = this.m_persistenceService.LocateSchema (this.m_metaSchemaConnection, "MetaSchema.01.00", SchemaMatchType.LatestCompatible);
            // Without a compatible MetaSchema none of the class lookups below can work.
            if (null == this.m_metaSchemaSchema)
                {
                string errorString = string.Format (CultureInfo.CurrentCulture, "The connection '{0}:{1}' does not support the MetaSchema ECSchema", this.m_metaSchemaConnection.RepositoryIdentifier.ECPluginID, this.m_metaSchemaConnection.RepositoryIdentifier.Location);
                throw ThrowingPolicy.Apply (new ProgrammerException (errorString));
                }

            this.m_classHasProperty = this.m_metaSchemaSchema["ClassHasProperty"] as IECRelationshipClass;
            this.m_classHasLocalProperty = this.m_metaSchemaSchema["ClassHasLocalProperty"] as IECRelationshipClass;
            this.m_classDefClass = this.m_metaSchemaSchema["ECClassDef"];
            this.m_relClassDefClass = this.m_metaSchemaSchema["ECRelationshipClassDef"];
            this.m_propertyDefClass = this.m_metaSchemaSchema["ECPropertyDef"];
            this.m_propertyNameProp = this.m_propertyDefClass["Name"];
            this.m_propertyDisplayLabelProp = this.m_propertyDefClass["DisplayLabel"];
            this.m_propertyTypeProp = this.m_propertyDefClass["TypeName"];
            this.m_supplementalSchemaDefClass = this.m_metaSchemaSchema["ECSupplementalSchemaDef"];
            this.m_supplementedSchemaHasSupplemental = this.m_metaSchemaSchema["SupplementedSchemaHasSupplementalSchema"] as IECRelationshipClass;
            this.m_schemaDefClass = this.m_metaSchemaSchema["ECSchemaDef"];
            this.m_schemaNameProp = this.m_schemaDefClass["Name"];
            this.m_customAttributeContainerHasLocalAttribute = this.m_metaSchemaSchema["CustomAttributeContainerHasLocalCustomAttribute"] as IECRelationshipClass;
            this.m_customAttributeContainerDefClass = this.m_metaSchemaSchema["CustomAttributeContainerDef"];

            ECClassEditorWorkspace classEditorWorkspace = this.GetClassEditorWorkspace ();
            IECSchema standardCA = StandardSchemas.Bentley_Standard_CustomAttributes;
            // The standard custom attributes schema is added once, so the editor can create
            // tracking attributes that use it.
            if (classEditorWorkspace.GetSchemaFromWholeList (standardCA.FullName) == null)
                {
                classEditorWorkspace.AddNewNormalSchema (standardCA);
                }
            }


        #endregion Constructor Utility Methods

        /// <summary>
        /// Gets or sets how tracking attributes will be saved.
        /// </summary>
        /// <value>Where tracking attributes will be saved.</value>
        public TrackingAttributeSaveLocation AttributeSaveLocation
            {
            get
                {
                return this.m_trackingAttributeSaveLocation;
                }

            set
                {
                this.m_trackingAttributeSaveLocation = value;
                }
            }

        #region public destructors
        /// <summary>
        /// Destructor.
        /// </summary>
        ~ChangeTrackingSchemaEditor ()
            {
            // The finalizer closes only connections opened by this editor; a connection passed to
            // the constructor leaves the service null and stays open.
            if (null != this.m_metaSchemaConnection && null != this.m_connectionService)
                {
                this.m_connectionService.Close (this.m_metaSchemaConnection, null);
                }
            }

        #endregion public destructors

        #region Public Renaming SchemaMembers

        /// <summary>
        /// Changes the display label of the specified schema.
        /// </summary>
        /// <param name="schemaFullName">Full name of the schema.</param>
        /// <param name="newDisplayLabel">The new display label of the schema.</param>
        /// <returns>True if the schema was successfully relabeled.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the schemaFullName or newDisplayLabel are not supplied.</exception>
        /// <exception cref="ECObjectsException.SchemaNotFound">Thrown if the schemaFullName does not exist in the connection.</exception>
        public bool RelabelSchema (string schemaFullName, string newDisplayLabel)
            {
            // The schema name argument is empty because only the display label changes.
            return this.RenameSchema (schemaFullName, string.Empty, newDisplayLabel, true);
            }

        /// <summary>
        /// Changes the display label of the specified class.
        /// </summary>
        /// <param name="schemaFullName">Full name of the schema that contains the class.</param>
        /// <param name="className">The name of the class to relabel.</param>
        /// <param name="newDisplayLabel">The new display label of the class.</param>
        /// <returns>True if the class was successfully relabeled.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the schemaFullName, className or newDisplayLabel are not supplied.</exception>
        /// <exception cref="ECObjectsException.SchemaNotFound">Thrown if the schemaFullName does not exist.</exception>
        /// <exception cref="ECObjectsException.ClassNotFound">Thrown if the class is not found in the specified schema.</exception>
        public bool RelabelClass (string schemaFullName, string className, string newDisplayLabel)
            {
            return this.RenameClass (schemaFullName, className, className, newDisplayLabel, true);
            }

        /// <summary>
        /// Changes the display label of the specified property.
        /// </summary>
        /// <param name="schemaFullName">Full name of the schema that contains the property.</param>
        /// <param name="containingClassName">Name of the containing class.</param>
        /// <param name="propertyName">The name of the property to relabel.</param>
        /// <param name="newDisplayLabel">The new display name of the property.</param>
        /// <returns>True if the property was successfully relabeled.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the schemaFullName, containingClassName, propertyName or newDisplayLabel are not supplied.</exception>
        /// <exception cref="ECObjectsException.SchemaNotFound">Thrown if the schemaFullName does not exist.</exception>
        /// <exception cref="ECObjectsException.ClassNotFound">Thrown if the containing class is not found in the specified schema.</exception>
        public bool RelabelProperty (string schemaFullName, string containingClassName, string propertyName, string newDisplayLabel)
            {
            // Relabelling defaults to the whole inheritance hierarchy, without requiring matching
            // labels.
            return this.RenameProperty (schemaFullName, containingClassName, propertyName, string.Empty, newDisplayLabel, true, false, InheritanceTraversalOption.BaseAndDerived);
            }

        /// <summary>
        /// Changes the display label of the specified property, using the specified InheritanceTraversalOption and option for forcing all properties to be treated the same.
        /// </summary>
        /// <param name="schemaFullName">Full name of the schema that contains the property.</param>
        /// <param name="containingClassName">Name of the containing class.</param>
        /// <param name="propertyName">The name of the property to relabel.</param>
        /// <param name="newDisplayLabel">The new display name of the property.</param>
        /// <param name="traversalOptions">What parts of the inheritance hierarchy will be affected.</param>
        /// <param name="restrictToPropertiesSharingDisplayLabels">Whether or not to restrict traversal to only the classes that have properties with the same display label as the property with the specified name.</param>
        /// <returns>True if the property was successfully relabeled.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the schemaFullName, containingClassName, propertyName or newDisplayLabel are not supplied.</exception>
        /// <exception cref="ECObjectsException.SchemaNotFound">Thrown if the schemaFullName does not exist.</exception>
        /// <exception cref="ECObjectsException.ClassNotFound">Thrown if the containing class is not found in the specified schema.</exception>
        public bool RelabelProperty (string schemaFullName, string containingClassName, string propertyName, string newDisplayLabel, InheritanceTraversalOption traversalOptions, bool restrictToPropertiesSharingDisplayLabels)
            {
            return this.RenameProperty (schemaFullName, containingClassName, propertyName, string.Empty, newDisplayLabel, true, restrictToPropertiesSharingDisplayLabels, traversalOptions);
            }

        /// <summary>
        /// Changes the Name and Display Label of the specified schema.
        /// </summary>
        /// <param name="oldSchemaFullName">Full name of the schema to rename.</param>
        /// <param name="newSchemaName">The new name of the schema.</param>
        /// <param name="newDisplayLabel">The new display label of the schema.</param>
        /// <returns>True if the schema was successfully renamed.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the oldSchemaFullName or newDisplayLabel are not supplied.</exception>
        /// <exception cref="ECObjectsException.SchemaNotFound">Thrown if the oldSchemaFullName does not exist in the connection.</exception>
        public bool RenameSchema (string oldSchemaFullName, string newSchemaName, string newDisplayLabel)
            {
            return this.RenameSchema (oldSchemaFullName, newSchemaName, newDisplayLabel, false);
            }

        /// <summary>
        /// Changes both the Name and Display Label of the specified schema.
        /// </summary>
        /// <param name="oldSchemaFullName">Full name of the schema to rename.</param>
        /// <param name="newSchemaName">The new name and display label of the schema.</param>
        /// <returns>True if the schema was successfully renamed.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the oldSchemaFullName or newDisplayLabel are not supplied.</exception>
        /// <exception cref="ECObjectsException.SchemaNotFound">Thrown if the oldSchemaFullName does not exist in the connection.</exception>
        public bool RenameSchema (string oldSchemaFullName, string newSchemaName)
            {
            return this.RenameSchema (oldSchemaFullName, newSchemaName, newSchemaName, false);
            }

        /// <summary>
        /// Changes the Name and Display Label of the specified schema.
        /// </summary>
        /// <param name="oldSchemaFullName">Full name of the schema to rename.</param>
        /// <param name="newSchemaName">The new name of the schema.</param>
        /// <param name="newDisplayLabel">The new display label of the schema.</param>
        /// <param name="onlyChangeDisplayLabel">Whether or not only the display label is to be changed.</param>
        /// <returns>True if the schema was successfully renamed.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the oldSchemaFullName or newDisplayLabel are not supplied.</exception>
        /// <exception cref="ECObjectsException.SchemaNotFound">Thrown if the oldSchemaFullName does not exist in the connection.</exception>
        private bool RenameSchema (string oldSchemaFullName, string newSchemaName, string newDisplayLabel, bool onlyChangeDisplayLabel)
            {
            if (string.IsNullOrEmpty (oldSchemaFullName))
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("oldSchemaFullName"));
                }

            if (string.IsNullOrEmpty (newDisplayLabel))
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("newDisplayLabel"));
                }

            // Relabelling skips validation because the name passed is empty.
            if (!onlyChangeDisplayLabel)
                {
                ECNameValidation.Validate (newSchemaName);
                }

            bool saveTrackingAttributes = this.ShouldSaveTrackingAttributes (oldSchemaFullName);
            string instanceId = InstanceIdWrapper.CreateInstanceID (oldSchemaFullName, string.Empty, string.Empty, this.IsSupplemented (oldSchemaFullName));

            ECQuery query = ECQueryUtility.CreateQueryForInstance (instanceId, "ECSchemaDef");
            // The tracking state is always selected, so GetSchemaFullNameKey sees the current
            // editing-start name.
            this.AddSchemaChangeTrackingStatusAttribute(query);

            // we need to get the old tracking attribute so we can append to it
            if (saveTrackingAttributes && !onlyChangeDisplayLabel)
                {
                this.AddChangeTrackingAttributeToQuery (query);
                }

            IECInstance schemaDef = this.QueryForInstance (query);
            if (null == schemaDef)
                {
                throw ThrowingPolicy.Apply (new ECObjectsException.SchemaNotFound (oldSchemaFullName));
                }

            // The revision key must be read before the rename, while the old full name is still in
            // the graph.
            string currentRevisionTag = this.GetSchemaFullNameKey (oldSchemaFullName, IsSupplemental(oldSchemaFullName));

            // extract the schema name before creating new schema, so that we can update supplementals with new schema name
            string oldSchemaName;
            int ignore;
            // Supplementals are found by the bare schema name, so the version numbers are parsed
            // and dropped.
            Bentley.ECObjects.ECObjects.ParseFullSchemaName (out oldSchemaName, out ignore, out ignore, oldSchemaFullName);

            // create a change set
            bool previousNameCollectionCreated = false;
            IECInstance previousNameCollection = null;

            if (saveTrackingAttributes)
                {
                previousNameCollection = this.SetPreviousNamesEntry (schemaDef, false /* renamed, not new */, currentRevisionTag, oldSchemaName, out previousNameCollectionCreated);
                }

            // persist the rename
            using (ChangeSet changeSet = new ChangeSet())
                {
                if (saveTrackingAttributes)
                    {
                    // The collection is added as new and then marked modified when it already
                    // existed, so a single code path covers both cases.
                    changeSet.Add (previousNameCollection, ChangeSetElementState.New);

                    if (!previousNameCollectionCreated)
                        {
                        // if the previousNameCollection is pre-existing, we must mark it as modified
                        changeSet.MarkModified (previousNameCollection);
                        }
                    }

                if (!onlyChangeDisplayLabel)
                    {
                    // need to update all the supplementals owned by the renamed primary schema
                    this.UpdateSupplementalSchemas (newSchemaName, oldSchemaName, changeSet);
                    }

                // finally, update the primary schema
                changeSet.Add (schemaDef);

                if (!onlyChangeDisplayLabel)
                    {
                    schemaDef.SetAsString ("Name", newSchemaName);
                    }

                schemaDef.SetAsString ("DisplayLabel", newDisplayLabel);
                this.CommitChangeSet (changeSet);
                }

            return true;
            }

        /// <summary>
        /// Updates the supplemental schemas.
        /// </summary>
        /// <param name="newSchemaName">The new name of supplemental's primary schema.</param>
        /// <param name="oldSchemaName">The previous name of the supplemental's primary schema.</param>
        /// <param name="changeSet">The change set to put any new instances in.</param>
        /// <exception cref="SupplementalSchemaMetaDataMissingException">Thrown if any of the supplemental schemas do not have supplemental schema metadata.</exception>
        private void UpdateSupplementalSchemas (string newSchemaName, string oldSchemaName, ChangeSet changeSet)
            {
            // find all the supplemental schemas
            List<IECInstance> schemas = this.GetSupplementalSchemasForPrimary (oldSchemaName);

            foreach (IECInstance supplementalSchema in schemas)
                {
                string supplementalInstanceId = supplementalSchema.GetAsString ("Name");

                string schemaNamespacePrefix;
                string schemaName;
                string schemaFullName;

                InstanceIdWrapper.ParseInstanceID (supplementalSchema.InstanceId, out schemaNamespacePrefix, out schemaName, out schemaFullName);

                // first update the custom attribute instances of the supplemental's metadata
                string customAttributeInstanceId = InstanceIdWrapper.CreateCustomAttributeInstanceID (schemaNamespacePrefix, schemaName, schemaFullName, StandardSchemas.Bentley_Standard_CustomAttributes.FullName, StandardClassesHelper.SupplementalSchemaMetadata.Name);
                ECQuery query = ECQueryUtility.CreateQueryForInstance (customAttributeInstanceId, "CustomAttributeContainerDef");
                IECInstance supplementalSchemaMetaData = this.QueryForInstance (query);

                // A supplemental without metadata stops the rename before anything is committed.
                if (null == supplementalSchemaMetaData)
                    {
                    string supplementalSchemaName = supplementalInstanceId;
                    throw ThrowingPolicy.Apply (new SupplementalSchemaMetaDataMissingException (supplementalSchemaName));
                    }

                // add it to the change set
                changeSet.Add (supplementalSchemaMetaData, ChangeSetElementState.Existing);

                // update the attribute
                supplementalSchemaMetaData.SetAsString ("PrimarySchemaName", newSchemaName);

                // now the supplemental schemas as well
                changeSet.Add (supplementalSchema, ChangeSetElementState.Existing);

                // Every occurrence of the old name is replaced, so a supplemental name that
                // contains it twice changes twice.
                string newSupplementalName = supplementalInstanceId.Replace (oldSchemaName, newSchemaName);
                supplementalSchema.SetAsString ("Name", newSupplementalName);
                supplementalSchema.SetAsString ("DisplayLabel", newSupplementalName);
                }
            }

        /// <summary>
        /// Gets the supplemental schemas for the specified primary schema in this repository connection.
        /// </summary>
        /// <param name="oldSchemaName">Name of the schema to query on.</param>
        /// <returns>The supplemental schema instances that have a PrimarySchemaName == <paramref name="oldSchemaName"/>.</returns>
        private List<IECInstance> GetSupplementalSchemasForPrimary (string oldSchemaName)
            {
            // ECQuery to select all supplemental schemas whose primary schema name matches the supplied name
            List<IECInstance> schemasToFind = new List<IECInstance>();
            ECQuery query = new ECQuery (this.m_supplementalSchemaDefClass);
            query.SelectClause.SelectAllProperties = true;
            QueryRelatedClassSpecifier supplementalsRelationship = new QueryRelatedClassSpecifier (this.m_supplementedSchemaHasSupplemental, RelatedInstanceDirection.Backward, this.m_schemaDefClass);
            RelatedCriterion supplementalsWithNameCriterion = new RelatedCriterion (supplementalsRelationship, new WhereCriteria (new PropertyExpression (RelationalOperator.EQ, this.m_schemaNameProp, oldSchemaName)));
            query.WhereClause.Add (supplementalsWithNameCriterion);
            using (QueryResults results = this.m_persistenceService.ExecuteQuery (this.m_metaSchemaConnection, query))
                {
                if (null != results)
                    {
                    foreach (IECInstance result in results.ElementsInAllPages)
                        {
                        schemasToFind.Add (result);
                        }
                    }
                }

            return schemasToFind;
            }

        /// <summary>
        /// Changes the Name and DisplayLabel of the specified class.
        /// </summary>
        /// <param name="schemaFullName">Full name of the schema that contains the class.</param>
        /// <param name="oldClassName">The old name of the class.  This not change if the new Name and old Name are the same.</param>
        /// <param name="newClassName">The new name of the class.</param>
        /// <param name="newDisplayLabel">The new display label of the class.</param>
        /// <returns>True if the class was successfully renamed.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the schemaFullName, oldClassName or newDisplayLabel are not supplied.</exception>
        /// <exception cref="ECObjectsException.SchemaNotFound">Thrown if the schemaFullName does not exist.</exception>
        /// <exception cref="ECObjectsException.ClassNotFound">Thrown if the class is not found in the specified schema.</exception>
        public bool RenameClass (string schemaFullName, string oldClassName, string newClassName, string newDisplayLabel)
            {
            return this.RenameClass (schemaFullName, oldClassName, newClassName, newDisplayLabel, false);
            }
        /// <summary>
        /// Changes the Name and DisplayLabel of the specified class.
        /// </summary>
        /// <param name="schemaFullName">Full name of the schema that contains the class.</param>
        /// <param name="oldClassName">The old name of the class.  This not change if the new Name and old Name are the same.</param>
        /// <param name="newClassName">The new name of the class.</param>
        /// <returns>True if the class was successfully renamed.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the schemaFullName, oldClassName or newDisplayLabel are not supplied.</exception>
        /// <exception cref="ECObjectsException.SchemaNotFound">Thrown if the schemaFullName does not exist.</exception>
        /// <exception cref="ECObjectsException.ClassNotFound">Thrown if the class is not found in the specified schema.</exception>
        public bool RenameClass (string schemaFullName, string oldClassName, string newClassName)
            {
            return this.RenameClass (schemaFullName, oldClassName, newClassName, newClassName, false);
            }

        /// <summary>
        /// Changes the Name and DisplayLabel of the specified class.
        /// </summary>
        /// <param name="schemaFullName">Full name of the schema that contains the class.</param>
        /// <param name="oldClassName">The old name of the class.  This not change if the new Name and old Name are the same.</param>
        /// <param name="newClassName">The new name of the class.</param>
        /// <param name="newDisplayLabel">The new display label of the class.</param>
        /// <param name="onlyChangeDisplayLabel">if set to <c>true</c> [only change display label].</param>
        /// <returns>True if the class was successfully renamed.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the schemaFullName, oldClassName or newDisplayLabel are not supplied.</exception>
        /// <exception cref="ECObjectsException.SchemaNotFound">Thrown if the schemaFullName does not exist.</exception>
        /// <exception cref="ECObjectsException.ClassNotFound">Thrown if the class is not found in the specified schema.</exception>
        private bool RenameClass (string schemaFullName, string oldClassName, string newClassName, string newDisplayLabel, bool onlyChangeDisplayLabel)
            {
            if (string.IsNullOrEmpty (schemaFullName))
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("schemaFullName"));
                }

            if (string.IsNullOrEmpty (oldClassName))
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("oldClassName"));
                }

            if (string.IsNullOrEmpty (newDisplayLabel))
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("newDisplayLabel"));
                }

            bool saveTrackingAttributes = this.ShouldSaveTrackingAttributes (schemaFullName);
            // The name comparison is case sensitive, so a change in case counts as a rename.
            bool renamed = oldClassName != newClassName;

            if (renamed && !onlyChangeDisplayLabel)
                {
                ECNameValidation.Validate (newClassName);
                }

            string instanceId = InstanceIdWrapper.CreateInstanceID (schemaFullName, oldClassName, string.Empty, this.IsSupplemented(schemaFullName));
            ECQuery query = ECQueryUtility.CreateQueryForInstance (instanceId, "ECClassDef");
            // Polymorphic search so that relationship class definitions are also found.
            query.SearchClasses[0].IsPolymorphic = true;

            if (saveTrackingAttributes)
                {
                if (renamed && !onlyChangeDisplayLabel)
                    {
                    // we need to get the old tracking attribute so we can append to it
                    this.AddChangeTrackingAttributeToQuery (query);
                    }
                }

            IECInstance classDef = this.QueryForInstance (query);
            if (null == classDef)
                {
                throw ThrowingPolicy.Apply (new ECObjectsException.ClassNotFound (oldClassName, schemaFullName));
                }

            string currentRevisionTag = this.GetSchemaFullNameKey (schemaFullName, IsSupplemental (schemaFullName));

            // if changing name, attempt to find any CustomAttributes that may reference this class and update the references
            bool previousNameCollectionCreated = false;
            IECInstance previousNameCollection = null;
            // Calculated property specifications are updated before the class rename is committed.
            if (renamed && !onlyChangeDisplayLabel)
                {
                // update the tracking attributes
                if (saveTrackingAttributes)
                    {
                    previousNameCollection = this.SetPreviousNamesEntry (classDef, false /* renamed, not new */, currentRevisionTag, oldClassName, out previousNameCollectionCreated);
                    }

                // update any calculated property specifications that reference the renamed class
                IECInstance[] classDefs = { classDef };
                // A null old property name marks a class rename for this operation.
                this.UpdateCalculatedECPropertySpecifications (classDefs, null, newClassName);
                }

            // persist the rename
            ChangeSet changeSet = new ChangeSet();
            try
                {
                changeSet.Add (classDef);

                classDef.SetAsString ("DisplayLabel", newDisplayLabel);
                if (renamed && !onlyChangeDisplayLabel)
                    {
                    classDef.SetAsString ("Name", newClassName);

                    if (saveTrackingAttributes)
                        {
                        // The collection is added as new and then marked modified when it already
                        // existed, the same pattern as in the schema rename.
                        changeSet.Add (previousNameCollection, ChangeSetElementState.New);

                        if (!previousNameCollectionCreated)
                            {
                            // if the previousNameCollection is pre-existing, we must mark it as modified
                            changeSet.MarkModified (previousNameCollection);
                            }
                        }

                    // CA instances can be added to the schema. Any of those local CAs that reference the type by name will be broken and needs to be updated.
                    // CA instances can also be added to any local structures, which could also have references to the class being renamed
                    this.UpdateStandardClassReferences (schemaFullName, oldClassName, newClassName, changeSet);
                    }

                this.CommitChangeSet (changeSet);
                }
            finally
                {
                // The change set is never null here; the check only guards the Dispose call.
                if (null != changeSet)
                    {
                    changeSet.Dispose ();
                    }
                }

            return true;
            }

        /// <summary>
        /// Updates the custom attributes such that they match the new class name.
        /// </summary>
        /// <param name="schemaFullName">Full name of the schema.</param>
        /// <param name="oldClassName">The old name of the class.</param>
        /// <param name="newClassName">The new name of the class.</param>
        /// <param name="changeSet">The change set to which the instances will be added.  Changes to instances will automatically be recorded in the changeSet.</param>
        private void UpdateStandardClassReferences (string schemaFullName, string oldClassName, string newClassName, ChangeSet changeSet)
            {
            // Nothing refers to a class by an unchanged name.
            if (oldClassName == newClassName)
                {
                return;
                }

            ECQuery query = new ECQuery (this.m_customAttributeContainerDefClass);
            // Only custom attribute containers of the class's own schema are checked, so
            // references from other schemas are not updated.
            ECInstanceIdExpression whereCriterion = new ECInstanceIdExpression (InstanceIdWrapper.CreateInstanceID (schemaFullName, null, null, this.IsSupplemented(schemaFullName)));
            query.WhereClause.Add (whereCriterion);

            using (QueryResults results = this.m_persistenceService.ExecuteQuery (this.m_metaSchemaConnection, query))
                {
                // no references in this schema
                if (null == results || results.Count == 0)
                    {
                    return;
                    }

                // handle the one-to-many struct-in-class relationship
                foreach (IECInstance resultInstance in results.ElementsInAllPages)
                    {
                    // determine which properties can match the className
                    List<string> stringPropertiesToCheck = null;
                    if (this.m_caClassAndPropertyRefHelper.PropertiesReferencingAClass.TryGetValue (resultInstance.ClassDefinition, out stringPropertiesToCheck))
                        {
                        // rename the references
                        RenameReferences (resultInstance, stringPropertiesToCheck, oldClassName, newClassName, changeSet);
                        }
                    }
                }
            }

        /// <summary>
        /// Changes the Name and DisplayLabel of the specified property.
        /// </summary>
        /// <param name="schemaFullName">Full name of the schema that contains the property.</param>
        /// <param name="containingClassName">Name of the containing class.</param>
        /// <param name="oldPropertyName">Old name of the property to rename.</param>
        /// <param name="newPropertyName">New name of the property.</param>
        /// <returns>True if the property was successfully renamed.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the schemaFullName, containingClassName, oldPropertyName or newDisplayLabel are not supplied.</exception>
        /// <exception cref="ECObjectsException.SchemaNotFound">Thrown if the schemaFullName does not exist.</exception>
        /// <exception cref="ECObjectsException.ClassNotFound">Thrown if the containing class is not found in the specified schema.</exception>
        /// <remarks>Only properties whose direct base property is inherited from the class and schema specified are affected.</remarks>
        public bool RenameProperty (string schemaFullName, string containingClassName, string oldPropertyName, string newPropertyName)
            {
            return this.RenameProperty (schemaFullName, containingClassName, oldPropertyName, newPropertyName, newPropertyName, false, false, InheritanceTraversalOption.BaseAndDerived);
            }

        /// <summary>
        /// Changes the Name and DisplayLabel of the specified property.
        /// </summary>
        /// <param name="schemaFullName">Full name of the schema that contains the property.</param>
        /// <param name="containingClassName">Name of the containing class.</param>
        /// <param name="oldPropertyName">Old name of the property to rename.</param>
        /// <param name="newPropertyName">New name of the property.</param>
        /// <param name="newDisplayLabel">The new display name of the property.</param>
        /// <returns>True if the property was successfully renamed.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the schemaFullName, containingClassName, oldPropertyName or newDisplayLabel are not supplied.</exception>
        /// <exception cref="ECObjectsException.SchemaNotFound">Thrown if the schemaFullName does not exist.</exception>
        /// <exception cref="ECObjectsException.ClassNotFound">Thrown if the containing class is not found in the specified schema.</exception>
        /// <remarks>Only properties whose direct base property is inherited from the class and schema specified are affected.</remarks>
        public bool RenameProperty (string schemaFullName, string containingClassName, string oldPropertyName, string newPropertyName, string newDisplayLabel)
            {
            return this.RenameProperty (schemaFullName, containingClassName, oldPropertyName, newPropertyName, newDisplayLabel, false, false, InheritanceTraversalOption.BaseAndDerived);
            }

        /// <summary>
        /// Changes the Name and DisplayLabel of the specified property.
        /// </summary>
        /// <param name="schemaFullName">Full name of the schema that contains the property.</param>
        /// <param name="containingClassName">Name of the containing class.</param>
        /// <param name="oldPropertyName">Old name of the property to rename.</param>
        /// <param name="newPropertyName">New name of the property.</param>
        /// <param name="newDisplayLabel">The new display name of the property.</param>
        /// <param name="onlyChangeDisplayLabel">If set to <c>true</c> only relabel the property.</param>
        /// <param name="restrictToPropertiesSharingDisplayLabels">If set to <c>true</c> affect only properties that all have the same display label as the named property.</param>
        /// <param name="traversalOptions">Indicates which sections of the inheritance hierarchy will be affected..</param>
        /// <returns>True if the property was successfully renamed.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the schemaFullName, containingClassName, oldPropertyName or newDisplayLabel are not supplied.</exception>
        /// <exception cref="ECObjectsException.SchemaNotFound">Thrown if the schemaFullName does not exist.</exception>
        /// <exception cref="ECObjectsException.ClassNotFound">Thrown if the containing class is not found in the specified schema.</exception>
        private bool RenameProperty (string schemaFullName, string containingClassName, string oldPropertyName, string newPropertyName, string newDisplayLabel, bool onlyChangeDisplayLabel, bool restrictToPropertiesSharingDisplayLabels, InheritanceTraversalOption traversalOptions)
            {
            if (string.IsNullOrEmpty (schemaFullName))
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("schemaFullName"));
                }

            if (string.IsNullOrEmpty (containingClassName))
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("containingClassName"));
                }

            if (string.IsNullOrEmpty (oldPropertyName))
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("oldPropertyName"));
                }

            if (string.IsNullOrEmpty (newDisplayLabel))
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("newDisplayLabel"));
                }

            // A rename counts only when the name actually differs, so passing the same name only
            // relabels.
            bool renameProperty = !onlyChangeDisplayLabel && oldPropertyName != newPropertyName;
            if (renameProperty)
                {
                ECNameValidation.Validate (newPropertyName);
                }

            Dictionary<string, IECInstance> nameLocatedInstances = null;
            bool saveTrackingAttributes = this.ShouldSaveTrackingAttributes (schemaFullName);

            // Tracking attributes are selected only when they will be written, so the query stays
            // smaller otherwise.
            nameLocatedInstances = this.GetClassesDefiningProperty (schemaFullName, containingClassName, oldPropertyName, traversalOptions, restrictToPropertiesSharingDisplayLabels, saveTrackingAttributes);
            Dictionary<string, IECInstance>.ValueCollection nameLocatedClasses = nameLocatedInstances.Values;
            List<IECInstance> instancesToRename = new List<IECInstance>(this.GetPropertyDefs(nameLocatedClasses, oldPropertyName));

            if (renameProperty)
                {
                // Calculated property references are updated before the definitions are renamed,
                // while the old name can still be found.
                this.UpdateCalculatedECPropertySpecifications (nameLocatedInstances.Values, oldPropertyName, newPropertyName);
                }

            this.RenameProperties (oldPropertyName, newPropertyName, newDisplayLabel, onlyChangeDisplayLabel, saveTrackingAttributes, instancesToRename);

            // Custom attribute references and stored value keys are refreshed only after the
            // rename is committed.
            if (renameProperty)
                {
                // may be renaming a CA class
                this.UpdateStandardPropertyReferences (nameLocatedInstances.Values, oldPropertyName, newPropertyName);

                // may be renaming a property that is used in CA instances
                this.UpdateCustomAttributesAfterPropertyNameChange (nameLocatedInstances.Values);
                }

            // Returns false when no class in the hierarchy defines the property locally, so
            // nothing was changed.
            return instancesToRename.Count > 0;
            }

        /// <summary>
        /// Supplemental schemas never get their own tracking attributes, whatever the save
        /// location.
        /// </summary>
        private bool ShouldSaveTrackingAttributes (string schemaFullName)
            {
            return (this.AttributeSaveLocation != TrackingAttributeSaveLocation.DoNotSave && !IsSupplemental (schemaFullName));
            }

        /// <summary>
        /// Updates references to a renamed type or property.
        /// </summary>
        /// <param name="locatedClasses">The located classes.</param>
        /// <param name="oldPropertyName">Old name of the property.</param>
        /// <param name="newName">New name of the property.</param>
        private void UpdateCalculatedECPropertySpecifications (IEnumerable<IECInstance> locatedClasses, string oldPropertyName, string newName)
            {
            this.m_persistenceService.ExecuteOperations (
                this.m_metaSchemaConnection,
                new ECQuery (),
                "Custom Operation to update CalculatedECPropertySpecifications after class or property rename",
                OperationSequenceHelper.CreateSequence (new UpdateCalculatedECPropertyReferencesOperation (locatedClasses, oldPropertyName, newName)),
                LoadModifiers.None,
                WriteModifiers.None,
                null,
                null);
            }

        /// <summary>
        /// Removes any Calculated ECProperty Specifications that may become invalid due to the removal of a property.
        /// </summary>
        /// <param name="locatedClasses">The located classes.</param>
        /// <param name="oldPropertyName">The old name of the property being removed.</param>
        private void RemoveInvalidCalculatedECPropertySpecifications (IEnumerable<IECInstance> locatedClasses, string oldPropertyName)
            {
            this.m_persistenceService.ExecuteOperations (
                this.m_metaSchemaConnection,
                new ECQuery(),
                "Custom Operation to update CalculatedECPropertySpecifications after class or property rename",
                OperationSequenceHelper.CreateSequence (new UpdateCalculatedECPropertyReferencesOperation (locatedClasses, oldPropertyName, null, true)),
                LoadModifiers.None,
                WriteModifiers.None,
                null,
                null);
            }

        /// <summary>
        /// Updates any Custom Attribute instances that may be using the specified properties and may have the instance keys in them.
        /// </summary>
        /// <param name="locatedClasses">The located classes.</param>
        private void UpdateCustomAttributesAfterPropertyNameChange (IEnumerable<IECInstance> locatedClasses)
            {
            ECQuery query = new ECQuery();
            foreach (IECInstance classDef in locatedClasses)
                {
                if (IsCustomAttributeClass (classDef))
                    {
                    IECClass caClass = this.GetClassFromClassDef (classDef);
                    if (null == caClass)
                        {
                        // Without a loaded class the key refresh cannot be set up for that custom
                        // attribute.
                        throw ThrowingPolicy.Apply (new ECObjectsException.ClassNotFound (classDef.InstanceId));
                        }

                    query.AddSearchClass (caClass);
                    }
                }

            // When no renamed class is a custom attribute class, the query has no search classes.
            this.m_persistenceService.ExecuteOperations (
                this.m_metaSchemaConnection,
                query,
                "Custom Operation to refresh the keys for property values whose properties have been renamed.",
                OperationSequenceHelper.CreateSequence (new RefreshPropertyValueKeysOperation()),
                LoadModifiers.None,
                WriteModifiers.None,
                null,
                null);
            }

        /// <summary>
        /// Updates any references for custom attribute classes to reference the new property name instead of the old one.
        /// </summary>
        /// <param name="locatedClasses">The located classes.</param>
        /// <param name="oldPropertyName">Old name of the property.</param>
        /// <param name="newPropertyName">New name of the property.</param>
        private void UpdateStandardPropertyReferences (IEnumerable<IECInstance> locatedClasses, string oldPropertyName, string newPropertyName)
            {
            ECQuery caQuery = new ECQuery (this.m_customAttributeContainerDefClass);
            foreach (IECInstance foundClassDef in locatedClasses)
                {
                ECInstanceIdExpression caWhere = new ECInstanceIdExpression (foundClassDef.InstanceId);
                caQuery.WhereClause.Add (caWhere);
                }

            // Starts at 1 because the first where criterion has no operator before it; the rest
            // are joined with Or.
            for (int i = 1; i < caQuery.WhereClause.Count; i++)
                {
                caQuery.WhereClause.SetLogicalOperatorBefore (i, LogicalOperator.OR);
                }

            using (QueryResults results = this.m_persistenceService.ExecuteQuery (this.m_metaSchemaConnection, caQuery))
                {
                // no references in this schema
                if (null == results || results.Count == 0)
                    {
                    return;
                    }

                // modify them all at once
                using (ChangeSet changeSet = new ChangeSet())
                    {
                    foreach (IECInstance resultInstance in results.ElementsInAllPages)
                        {
                        // determine which properties can match the className
                        List<string> stringPropertiesToCheck = null;
                        if (this.m_caClassAndPropertyRefHelper.PropertiesReferencingAProperty.TryGetValue (resultInstance.ClassDefinition, out stringPropertiesToCheck))
                            {
                            // rename the references
                            RenameReferences (resultInstance, stringPropertiesToCheck, oldPropertyName, newPropertyName, changeSet);
                            }
                        }

                    this.CommitChangeSet (changeSet);
                    }
                }
            }

        /// <summary>
        /// Renames any custom attribute instance properties whose value matches the <c>oldName</c> and whose property is in the given list of keys.
        /// </summary>
        /// <param name="caInstance">The custom attribute instance.</param>
        /// <param name="referenceProps">The reference properties.</param>
        /// <param name="oldName">The existing name of the class or property to reference.</param>
        /// <param name="newName">The new name of the class or property to reference.</param>
        /// <param name="changeSet">The change set to add the instance to if the instance is modified.</param>
        private static void RenameReferences (IECInstance caInstance, List<string> referenceProps, string oldName, string newName, ChangeSet changeSet)
            {
            foreach (string prop in referenceProps)
                {
                // find the property with the specified name
                IECPropertyValue propertyValue = caInstance.FindPropertyValue (prop, false, false, false);

                // if not null, and value matches old name, we need to modify it and re-save it
                if (null != propertyValue && !propertyValue.IsNull && propertyValue.StringValue == oldName)
                    {
                    // ChangeSet will throw if it is added twice
                    if (null == changeSet.FindInstance (new ECKey (caInstance)))
                        {
                        changeSet.Add (caInstance, ChangeSetElementState.Existing);
                        }

                    propertyValue.StringValue = newName;
                    }
                }
            }

        /// <summary>
        /// Renames all the specified instances.
        /// </summary>
        /// <param name="oldPropertyName">Old name of the property.</param>
        /// <param name="newPropertyName">New name of the property.</param>
        /// <param name="newDisplaylabel">The new display name of the property.</param>
        /// <param name="onlyChangeDisplayLabel">If set to <c>true</c> only relabel the properties.</param>
        /// <param name="trackChanges">If set to <c>true</c>, track the changes.</param>
        /// <param name="instancesToRename">The property definitions to rename.</param>
        private void RenameProperties (string oldPropertyName, string newPropertyName, string newDisplaylabel, bool onlyChangeDisplayLabel, bool trackChanges, IEnumerable<IECInstance> instancesToRename)
            {
            using (ChangeSet changes = new ChangeSet())
                {
                foreach (IECInstance currentInstance in instancesToRename)
                    {
                    string schemaFullName;
                    string ignore;
                    InstanceIdWrapper.ParseInstanceID (currentInstance.InstanceId, out schemaFullName, out ignore, out ignore);

                    // The revision key is taken per property, because traversal can reach classes
                    // in other schemas.
                    string graphNodeKey = this.GetSchemaFullNameKey (schemaFullName, IsSupplemental (schemaFullName));
                    // Relabels never add previous-name entries, because the name is unchanged.
                    if (trackChanges && !onlyChangeDisplayLabel)
                        {
                        // need to add the old name
                        bool ignored;
                        IECInstance previousNameCollection = this.SetPreviousNamesEntry (currentInstance, false /* renamed, not new */, graphNodeKey, oldPropertyName, out ignored);
                        changes.Add (previousNameCollection, ChangeSetElementState.New);

                        // An existing collection is already stored, so it must be marked modified
                        // to be written back.
                        if (!ignored)
                            {
                            changes.MarkModified (previousNameCollection);
                            }
                        }

                    changes.Add (currentInstance, ChangeSetElementState.Existing);

                    if (!onlyChangeDisplayLabel)
                        {
                        currentInstance.SetAsString ("Name", newPropertyName);
                        }

                    currentInstance.SetAsString ("DisplayLabel", newDisplaylabel);
                    }

                this.CommitChangeSet (changes);
                }
            }

        /// <summary>
        /// Gets the key to use when adding new previous names entries.
        /// </summary>
        /// <param name="schemaFullName">Full name of the schema.</param>
        /// <param name="isSupplemental">if set to <c>true</c> [then get the key of a supplemental schema full name].</param>
        /// <returns>
        /// The key to use when adding previous names entries.
        /// </returns>
        /// <exception cref="ECObjectsException.SchemaNotFound">
        /// If the specified schema is not found.
        /// </exception>
        private string GetSchemaFullNameKey (string schemaFullName, bool isSupplemental)
            {
            // Without tracking, the current full name serves as the key directly and the graph is
            // not searched.
            if (this.AttributeSaveLocation == TrackingAttributeSaveLocation.DoNotSave)
                {
                return schemaFullName;
                }

            SchemaChangeTrackingState tally = null;

            // supplemental cases
            foreach (SchemaGraphNode node in this.SchemaGraph.Nodes)
                {
                if (isSupplemental)
                    {
                    foreach (IECSchema supplementalSchema in node.SupplementalSchemas)
                        {
                        if (string.Equals (schemaFullName, supplementalSchema.FullName))
                            {
                            // track the supplemental
                            tally = new SchemaChangeTrackingState (supplementalSchema);
                            // An empty editing-start name means this is the first edit since
                            // finalization, so the current name is taken as the revision key.
                            if (string.IsNullOrEmpty (tally.SchemaFullNameAtEditingStart))
                                {
                                tally.SchemaFullNameAtEditingStart = schemaFullName;
                                }

                            return tally.SchemaFullNameAtEditingStart;
                            }
                        }
                    }

                if (string.Equals (schemaFullName, node.PrimarySchema.FullName))
                    {
                    // track the primary schema
                    tally = new SchemaChangeTrackingState (node.PrimarySchema);
                    if (string.IsNullOrEmpty (tally.SchemaFullNameAtEditingStart))
                        {
                        tally.SchemaFullNameAtEditingStart = schemaFullName;
                        }

                    return tally.SchemaFullNameAtEditingStart;
                    }
                }

            // A name that is neither a primary nor a listed supplemental cannot be given a
            // revision key.
            throw ThrowingPolicy.Apply (new ECObjectsException.SchemaNotFound (schemaFullName, this.m_metaSchemaConnection.RepositoryIdentifier.Location));
            }

        #endregion

        #region Removing SchemaMembers

        /// <summary>
        /// Removes a property from the specified ECClass in the minimal way.
        /// </summary>
        /// <param name="schemaFullName">Full name of the schema that contains the class.</param>
        /// <param name="className">Name of the class to remove the property from.</param>
        /// <param name="propertyName">Name of the property to remove from the class.</param>
        /// <param name="traversalOptions">What parts of the inheritance hierarchy will be affected.</param>
        /// <returns>True if any persisted class or structure gets any property removed.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the schemaFullName, className, or propertyName are not supplied.</exception>
        /// <exception cref="ECObjectsException.SchemaNotFound">Thrown if the schemaFullName does not exist.</exception>
        /// <exception cref="ECObjectsException.ClassNotFound">Thrown if the containing class is not found in the specified schema.</exception>
        public bool RemoveProperty (string schemaFullName, string className, string propertyName, InheritanceTraversalOption traversalOptions)
            {
            return this.RemoveProperty (schemaFullName, className, propertyName, traversalOptions, false);
            }

        /// <summary>
        /// Removes a property from the specified ECClass in the minimal way.
        /// </summary>
        /// <param name="schemaFullName">Full name of the schema that contains the class.</param>
        /// <param name="className">Name of the class to remove the property from.</param>
        /// <param name="propertyName">Name of the property to remove from the class.</param>
        /// <param name="traversalOptions">What parts of the inheritance hierarchy will be affected.</param>
        /// <param name="removeAffectedCalculatedECProperties">if set to <c>true</c> [then remove all CalculatedECPropertySpecifications that end up invalid due to removing this property].</param>
        /// <returns>True if any persisted class or structure gets any property removed.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the schemaFullName, className, or propertyName are not supplied.</exception>
        /// <exception cref="ECObjectsException.SchemaNotFound">Thrown if the schemaFullName does not exist.</exception>
        /// <exception cref="ECObjectsException.ClassNotFound">Thrown if the containing class is not found in the specified schema.</exception>
        public bool RemoveProperty (string schemaFullName, string className, string propertyName, InheritanceTraversalOption traversalOptions, bool removeAffectedCalculatedECProperties)
            {
            if (string.IsNullOrEmpty (schemaFullName))
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("schemaFullName"));
                }

            if (string.IsNullOrEmpty (className))
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("className"));
                }

            if (string.IsNullOrEmpty (propertyName))
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("propertyName"));
                }

            // BaseAndDerived walks down to derived classes, while NoTraversal walks base classes
            // instead.
            bool checkDerivedClasses = traversalOptions == InheritanceTraversalOption.BaseAndDerived;
            bool checkBaseClasses = traversalOptions == InheritanceTraversalOption.NoTraversal;

            IECInstance classAndPropertiesDef = this.GetClassDef (schemaFullName, className, true, true, false);
            Dictionary<string, IECInstance> modifiedClassDefFamily = new Dictionary<string, IECInstance>();
            Dictionary<string, PropertyAccessorList> modifiedCAClassDefs = new Dictionary<string, PropertyAccessorList>();
            Dictionary<string, IECInstance> modifiedStructDefs = new Dictionary<string, IECInstance>();
            Dictionary<string, PropertyAccessorList> classDefsUsingStructType = new Dictionary<string, PropertyAccessorList>();
            Dictionary<string, string> schemaNamespaceMap = new Dictionary<string, string>();
            this.FindModifiedClassDefs (classAndPropertiesDef, false, false, checkDerivedClasses, checkBaseClasses, ref modifiedClassDefFamily, ref modifiedCAClassDefs, ref modifiedStructDefs, ref classDefsUsingStructType, ref schemaNamespaceMap, propertyName);

            if (removeAffectedCalculatedECProperties)
                {
                this.RemoveInvalidCalculatedECPropertySpecifications (modifiedClassDefFamily.Values, propertyName);
                }

            // Custom attribute values are cleared before the property definitions are deleted;
            // instances of the custom attribute classes themselves are never deleted here.
            this.RemoveCustomAttributeValues (classAndPropertiesDef, modifiedCAClassDefs, false);

            // The named class is always included, even when traversal stopped at an override.
            if (!modifiedClassDefFamily.ContainsKey (classAndPropertiesDef.InstanceId))
                {
                modifiedClassDefFamily.Add (classAndPropertiesDef.InstanceId, classAndPropertiesDef);
                }

            List<IECInstance> propertyDefsToBeDeleted = new List<IECInstance> (this.GetPropertyDefs (modifiedClassDefFamily.Values, propertyName));
            this.CommitInstances (propertyDefsToBeDeleted, ChangeSetElementState.Deleted);
            // Returns false when no class in the family defined the property locally, so nothing
            // was deleted.
            return propertyDefsToBeDeleted.Count > 0;
            }

        /// <summary>
        /// Removes the specified class in the minimal way.
        /// </summary>
        /// <param name="schemaFullName">Full name of the schema that contains the class.</param>
        /// <param name="className">Name of the class to remove from the schema.</param>
        /// <param name="removeDerivedClasses">If true, also remove derived classes.</param>
        /// <returns>True if any persisted class or structure gets any property removed.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the schemaFullName or className are not supplied.</exception>
        /// <exception cref="ECObjectsException.SchemaNotFound">Thrown if the schemaFullName does not exist.</exception>
        /// <exception cref="ECObjectsException.ClassNotFound">Thrown if the containing class is not found in the specified schema.</exception>
        public bool RemoveClass (string schemaFullName, string className, bool removeDerivedClasses)
            {
            // Calculated property specifications are left untouched by default.
            return this.RemoveClass (schemaFullName, className, removeDerivedClasses, false);
            }

        /// <summary>
        /// Removes the specified class in the minimal way.
        /// </summary>
        /// <param name="schemaFullName">Full name of the schema that contains the class.</param>
        /// <param name="className">Name of the class to remove from the schema.</param>
        /// <param name="removeDerivedClasses">If true, also remove derived classes.</param>
        /// <param name="removeAffectedCalculatedECPropertySpecifications">if set to <c>true</c> [then remove all CalculatedECPropertySpecifications that end up invalid due to removing this class].</param>
        /// <returns>True if any persisted class or structure gets any property removed.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the schemaFullName or className are not supplied.</exception>
        /// <exception cref="ECObjectsException.SchemaNotFound">Thrown if the schemaFullName does not exist.</exception>
        /// <exception cref="ECObjectsException.ClassNotFound">Thrown if the containing class is not found in the specified schema.</exception>
        public bool RemoveClass (string schemaFullName, string className, bool removeDerivedClasses, bool removeAffectedCalculatedECPropertySpecifications)
            {
            if (string.IsNullOrEmpty (schemaFullName))
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("schemaFullName"));
                }

            if (string.IsNullOrEmpty (className))
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("className"));
                }

            IECInstance classDef = this.GetClassDef (schemaFullName, className, false, false, false);
            if (null == classDef)
                {
                throw ThrowingPolicy.Apply (new ECObjectsException.ClassNotFound (className, schemaFullName));
                }

            Dictionary<string, IECInstance> modifiedClassDefFamily = new Dictionary<string, IECInstance>();
            Dictionary<string, PropertyAccessorList> modifiedCAClassDefs = new Dictionary<string, PropertyAccessorList>();
            Dictionary<string, IECInstance> modifiedStructDefs = new Dictionary<string, IECInstance>();
            Dictionary<string, PropertyAccessorList> classDefsUsingStructType = new Dictionary<string, PropertyAccessorList>();
            Dictionary<string, string> schemaNamespaceMap = new Dictionary<string, string>();
            this.FindModifiedClassDefs (classDef, true, removeDerivedClasses, false, false, ref modifiedClassDefFamily, ref modifiedCAClassDefs, ref modifiedStructDefs, ref classDefsUsingStructType, ref schemaNamespaceMap);

            this.RemoveCustomAttributeValues (classDef, modifiedCAClassDefs, true);

            // need to remove all the struct definitions that are of the removed types, which includes all removed classes' structs
            // this must be called BEFORE RemovePropertiesInheritedFromBaseClass, because that may remove the instances this method needs
            this.RemoveStructPropertyDefs (classDef, modifiedClassDefFamily, removeDerivedClasses, ref schemaNamespaceMap);

            if (removeDerivedClasses)
                {
                if (removeAffectedCalculatedECPropertySpecifications)
                    {
                    this.RemoveInvalidCalculatedECPropertySpecifications (modifiedClassDefFamily.Values, string.Empty);
                    }

                // Every class found in the family is deleted together with the removed class.
                this.CommitInstances (modifiedClassDefFamily.Values, ChangeSetElementState.Deleted);
                }
            else
                {
                if (removeAffectedCalculatedECPropertySpecifications)
                    {
                    IECInstance[] classToRemove = { classDef };
                    this.RemoveInvalidCalculatedECPropertySpecifications (classToRemove, string.Empty);
                    }

                // Derived classes are kept, but their local copies of properties first defined on
                // the removed class go.
                this.RemovePropertiesInheritedFromBaseClass (classDef, modifiedClassDefFamily.Values);
                this.RemoveInstance (classDef);
                }

            // Returns true whenever the class existed, even if no property was removed.
            return true;
            }

        /// <summary>
        /// Removes a property from the specified ECClass in the minimal way.
        /// </summary>
        /// <param name="schemaFullName">Full name of the schema that contains the class.</param>
        /// <param name="containingClassName">Name of the class to remove the property from.</param>
        /// <param name="propertyName">Name of the property to remove from the class.</param>
        /// <returns>True if any persisted class or structure gets any property removed.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the schemaFullName, containingClassName, or propertyName are not supplied.</exception>
        /// <exception cref="ECObjectsException.SchemaNotFound">Thrown if the schemaFullName does not exist.</exception>
        /// <exception cref="ECObjectsException.ClassNotFound">Thrown if the containing class is not found in the specified schema.</exception>
        public bool RemoveProperty (string schemaFullName, string containingClassName, string propertyName)
            {
            // Removes the property from the class and from all derived classes.
            return this.RemoveProperty (schemaFullName, containingClassName, propertyName, InheritanceTraversalOption.BaseAndDerived);
            }

        /// <summary>
        /// Removes properties inherited from the specified classes in the minimal way.
        /// </summary>
        /// <param name="classToRemove">Class to remove the properties from if they are local to that class.</param>
        /// <param name="derivedClasses">The classes to remove the inherited properties from.</param>
        private void RemovePropertiesInheritedFromBaseClass (IECInstance classToRemove, IEnumerable<IECInstance> derivedClasses)
            {
            List<string> propertiesDefinedInClassToRemove = this.GetPropertiesDefinedInThisClass (classToRemove);
            List<IECInstance> propertiesToRemove = new List<IECInstance>();

            foreach (IECInstance derivedClass in derivedClasses)
                {
                foreach (IECInstance locatedClassPropertyDef in derivedClass.GetRelationshipInstances().GetRelatedInstances (this.m_classHasLocalProperty, RelatedInstanceDirection.Forward, this.m_propertyDefClass))
                    {
                    if (PropertyNameMatches (locatedClassPropertyDef, propertiesDefinedInClassToRemove))
                        {
                        propertiesToRemove.Add (locatedClassPropertyDef);
                        }
                    }
                }

            // remove all the properties that should no longer exist
            this.CommitInstances (propertiesToRemove, ChangeSetElementState.Deleted);
            }

        /// <summary>
        /// Determines whether or not the propertyDef matches any of the properties in the given set of properties to remove.
        /// </summary>
        /// <param name="propertyDef">The property definition.</param>
        /// <param name="propertiesToRemove">The properties to remove.</param>
        /// <returns>
        ///  <c>true</c> if <c>propertyDef</c> matches one of the properties in <c>propertiesToRemove</c>; otherwise <c>false</c>.
        /// </returns>
        private static bool PropertyNameMatches (IECInstance propertyDef, List<string> propertiesToRemove)
            {
            string propertyName = ECInstanceHelper.GetInstanceStringValue (propertyDef, "Name", string.Empty);
            foreach (string name in propertiesToRemove)
                {
                if (string.Equals (propertyName, name))
                    {
                    return true;
                    }
                }

            return false;
            }

        /// <summary>
        /// Removes the struct property definitions that are of the specified struct type.
        /// </summary>
        /// <param name="classToRemove">The struct that is being removed.</param>
        /// <param name="derivedClasses">The derived classes.</param>
        /// <param name="removeDerivedClasses">If set to <c>true</c> the derived classes are to be removed.</param>
        /// <param name="schemaNamespaceMap">The schema namespace map.</param>
        private void RemoveStructPropertyDefs (IECInstance classToRemove, Dictionary<string, IECInstance> derivedClasses, bool removeDerivedClasses, ref Dictionary<string, string> schemaNamespaceMap)
            {
            List<string> instanceClassNamesToRemove = new List<string>();
            // Only struct classes can appear as property types, so other classes give no type
            // names to remove.
            if (IsStructClass (classToRemove))
                {
                instanceClassNamesToRemove.Add (this.ConstructTypeName (classToRemove, ref schemaNamespaceMap));
                }
            
            if (removeDerivedClasses)
                {
                foreach (IECInstance derivedClass in derivedClasses.Values)
                    {
                    if (IsStructClass (classToRemove))
                        {
                        instanceClassNamesToRemove.Add (this.ConstructTypeName (derivedClass, ref schemaNamespaceMap));
                        }
                    }
                }
            
            this.RemoveStructPropertiesUsingTypes (instanceClassNamesToRemove.ToArray());
            }

        /// <summary>
        /// Removes the properties whose type name is in the given type names.
        /// </summary>
        /// <param name="structTypesToRemove">Array of struct type names to remove.</param>
        private void RemoveStructPropertiesUsingTypes (params string[] structTypesToRemove)
            {
            ECQuery query = new ECQuery (this.m_propertyDefClass);
            PropertyExpression typeExpression = new PropertyExpression (this.m_propertyTypeProp, structTypesToRemove);
            query.WhereClause.Add (typeExpression);

            // Results are fetched in pages of 1000, and every page is deleted.
            using (QueryResults results = this.m_persistenceService.ExecuteQuery (this.m_metaSchemaConnection, query, 1000))
                {
                this.CommitInstances (results.ElementsInAllPages, ChangeSetElementState.Deleted);
                }
            }

        /// <summary>
        /// Removes any custom attribute values referencing the specified class and / or associated properties.
        /// </summary>
        /// <param name="classToRemove">The class being removed.</param>
        /// <param name="modifiedCAClassDefs">Custom attribute classes whose instances contain references to the removed classes or properties.</param>
        /// <param name="removeInstances">If true, also collect the instances of a removed custom attribute class.</param>
        private void RemoveCustomAttributeValues (IECInstance classToRemove, Dictionary<string, PropertyAccessorList> modifiedCAClassDefs, bool removeInstances)
            {
            List<IECInstance> caInstancesToRemove = new List<IECInstance>();
            Dictionary<PropertyAccessorList, List<IECInstance>> caInstancesWithProperties = new Dictionary<PropertyAccessorList, List<IECInstance>>();

            // collect the instances of a removed custom attribute type
            if (removeInstances && IsCustomAttributeClass (classToRemove))
                {
                // if this class is a custom attribute, it may be referenced by any other schema in this context
                caInstancesToRemove.AddRange (this.GetCustomAttributesOfClass (classToRemove));
                }

            foreach (PropertyAccessorList propertiesToCheck in modifiedCAClassDefs.Values)
                {
                // A custom attribute class with no affected properties is skipped, so its
                // instances are not queried.
                if (propertiesToCheck.Count > 0)
                    {
                    caInstancesWithProperties.Add (propertiesToCheck, this.GetCustomAttributesOfClass (propertiesToCheck.ContainingClassDef));
                    }
                }

            // remove
            List<IECInstance> changedInstances = new List<IECInstance>();
            foreach (KeyValuePair<PropertyAccessorList, List<IECInstance>> caInstances in caInstancesWithProperties)
                {
                foreach (IECInstance caToFix in caInstances.Value)
                    {
                    bool caNeedsToBeUpdated = false;

                    foreach (string propertyName in caInstances.Key)
                        {
                        IECPropertyValue propertyValue = caToFix.GetPropertyValue (propertyName);
                        // Only values actually present are removed; an instance with none of the
                        // properties is not changed.
                        if (null != propertyValue)
                            {
                            propertyValue.Container.RemoveValue (propertyValue);
                            caNeedsToBeUpdated = true;
                            }
                        }

                    if (caNeedsToBeUpdated)
                        {
                        changedInstances.Add (caToFix);
                        }
                    }
                }

            // need to 1-delete and then 2-recreate the changed instances, because adding otherwise matching instances
            // causes PRIMARY KEY FAILED ON INSERT errors when trying to insert duplicate canonical names.
            this.CommitInstances (changedInstances, ChangeSetElementState.Deleted);
            this.CommitInstances (changedInstances, ChangeSetElementState.New);
            }

        #endregion

        #region Adding SchemaMembers

        /// <summary>
        /// Adds the schema to the workspace with the specified properties.
        /// </summary>
        /// <param name="schemaName">Name of the schema.</param>
        /// <param name="schemaDisplayLabel">The display name of the schema.</param>
        /// <param name="namespacePrefix">The namespace prefix of the schema.</param>
        /// <param name="versionMajor">The major version number of the schema.</param>
        /// <param name="versionMinor">The minor version number of the schema.</param>
        public void AddSchema (string schemaName, string schemaDisplayLabel, string namespacePrefix, int versionMajor, int versionMinor)
            {
            ECClassEditorWorkspace classEditorWorkspace = this.GetClassEditorWorkspace ();

            IECSchema newSchema = null;
            string failureMessage = null;
            // On failure the workspace's message is put into the exception; on success the schema
            // joins the graph, so later lookups for it succeed.
            if (classEditorWorkspace.TryCreateAndAddNewSchema (schemaName, versionMajor, versionMinor, namespacePrefix, schemaDisplayLabel, string.Empty, out newSchema, out failureMessage))
                {
                this.m_schemaGraphNodes.Add (new SchemaGraphNode (newSchema));
                return;
                }

            string errorString = string.Format (CultureInfo.CurrentCulture, "Failed to create the schema '{0}' because: '{1}'", schemaName, failureMessage);
            throw ThrowingPolicy.Apply (new ProgrammerException (errorString));
            }

        /// <summary>
        /// Adds the class to the workspace with the specified properties in the specified schema.
        /// </summary>
        /// <param name="schemaFullName">Full name of the schema that contains the class.</param>
        /// <param name="className">The new name of the class.</param>
        /// <param name="classDisplayLabel">The new display name of the class.</param>
        /// <param name="isRelationshipClass">True if the class is a relationship class.</param>
        /// <param name="isDomainClass">True if the class is a domain class.</param>
        /// <param name="isStruct">True if the class is a struct.</param>
        /// <param name="isCustomAttributeClass">True if the class is a custom attribute class.</param>
        /// <exception cref="ArgumentNullException">Thrown if the schemaFullName or className are not supplied.</exception>
        /// <exception cref="ECObjectsException.SchemaNotFound">Thrown if the schemaFullName does not exist.</exception>
        public void AddClass (string schemaFullName, string className, string classDisplayLabel, bool isRelationshipClass, bool isDomainClass, bool isStruct, bool isCustomAttributeClass)
            {
            if (string.IsNullOrEmpty (schemaFullName))
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("schemaFullName"));
                }

            if (string.IsNullOrEmpty (className))
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("className"));
                }

            ECNameValidation.Validate (className);

            string newClassInstanceId = InstanceIdWrapper.CreateInstanceID (schemaFullName, className, string.Empty, this.IsSupplemented(schemaFullName));
            IECInstance classDef = null;
            if (isRelationshipClass)
                {
                classDef = this.m_relClassDefClass.CreateInstance();
                }
            else
                {
                classDef = this.m_classDefClass.CreateInstance();
                }

            classDef.InstanceId = newClassInstanceId;
            classDef.SetAsString ("Name", className);
            classDef.SetAsString ("Schema", schemaFullName);
            classDef.SetAsString ("DisplayLabel", classDisplayLabel);
            classDef["IsCustomAttributeClass"].NativeValue = isCustomAttributeClass;
            classDef["IsDomainClass"].NativeValue = isDomainClass;
            classDef["IsRelationshipClass"].NativeValue = isRelationshipClass;
            classDef["IsStruct"].NativeValue = isStruct;
            // New classes start without base classes; inheritance is not set up here.
            classDef["HasBaseClasses"].NativeValue = false;

            classDef.SetAsString ("Description", string.Empty);

            bool saveTrackingAttributes = this.ShouldSaveTrackingAttributes (schemaFullName);
            // The revision key is looked up even without tracking, so an unknown schema throws
            // before anything is written.
            string currentRevisionTag = this.GetSchemaFullNameKey (schemaFullName, IsSupplemental (schemaFullName));

            IECInstance previousNames = null;
            if (saveTrackingAttributes)
                {
                previousNames = this.SetAsNewEntry (classDef, currentRevisionTag);
                }

            using (ChangeSet changes = new ChangeSet())
                {
                changes.Add (classDef, ChangeSetElementState.New);

                if (saveTrackingAttributes)
                    {
                    changes.Add (previousNames, ChangeSetElementState.New);
                    }

                this.CommitChangeSet (changes);
                }
            }

        /// <summary>
        /// Adds the specified property to the specified ECClass.
        /// </summary>
        /// <param name="schemaFullName">Full name of the schema that contains the class.</param>
        /// <param name="className">Name of the class to add the property to.</param>
        /// <param name="propertyName">Name of the property to add to the class.</param>
        /// <param name="propertyDisplayLabel">The display label of the property to add to the class.</param>
        /// <param name="propertyType">Type of the property.</param>
        public void AddProperty (string schemaFullName, string className, string propertyName, string propertyDisplayLabel, IECType propertyType)
            {
            if (null == propertyType)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("propertyType"));
                }

            this.AddProperty (schemaFullName, className, propertyName, propertyDisplayLabel, propertyType.Name, false, 0, 0, false);
            }

        /// <summary>
        /// Adds the specified array property to the specified ECClass.
        /// </summary>
        /// <param name="schemaFullName">Full name of the schema that contains the class.</param>
        /// <param name="className">Name of the class to add the property to.</param>
        /// <param name="propertyName">Name of the property to add to the class.</param>
        /// <param name="propertyDisplayLabel">The display label of the property to add to the class.</param>
        /// <param name="propertyType">Type of the property.</param>
        /// <param name="minOccurs">The minimum occurances of the array.</param>
        /// <param name="maxOccurs">The maximum occurances of the array.</param>
        /// <param name="isUnboundedArray">If <c>true</c> the array is unbounded.</param>
        public void AddArrayProperty (string schemaFullName, string className, string propertyName, string propertyDisplayLabel, IECType propertyType, uint minOccurs, uint maxOccurs, bool isUnboundedArray)
            {
            if (null == propertyType)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("propertyType"));
                }

            this.AddProperty (schemaFullName, className, propertyName, propertyDisplayLabel, propertyType.Name, true, minOccurs, maxOccurs, isUnboundedArray);
            }

        /// <summary>
        /// Adds the property to the workspace with the specified properties.
        /// </summary>
        /// <param name="schemaFullName">Full name of the schema that contains the class.</param>
        /// <param name="className">The name of the class to add te property to.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="propertyDisplayLabel">The display label of the property.</param>
        /// <param name="typeName">Name of the type to create the property with.</param>
        /// <param name="isArray">If this property is an array, <c>true</c>.</param>
        /// <param name="minOccurs">The minimum occurances of the array.</param>
        /// <param name="maxOccurs">The maximum occurances of the array.</param>
        /// <param name="isUnboundedArray">If <c>true</c> the array is unbounded.</param>
        /// <exception cref="ArgumentNullException">Thrown if the schemaFullName, className or propertyName are not supplied.</exception>
        /// <exception cref="ECObjectsException.SchemaNotFound">Thrown if the schemaFullName is not found.</exception>
        private void AddProperty (string schemaFullName, string className, string propertyName, string propertyDisplayLabel, string typeName, bool isArray, uint minOccurs, uint maxOccurs, bool isUnboundedArray)
            {
            if (string.IsNullOrEmpty (schemaFullName))
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("schemaFullName"));
                }

            if (string.IsNullOrEmpty (className))
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("className"));
                }

            if (string.IsNullOrEmpty (propertyName))
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("propertyName"));
                }

            ECNameValidation.Validate (propertyName);

            string newPropInstanceId = InstanceIdWrapper.CreateInstanceID (schemaFullName, className, propertyName, this.IsSupplemented(schemaFullName));
            IECInstance propDef = this.m_propertyDefClass.CreateInstance();
            propDef.InstanceId = newPropInstanceId;
            propDef.SetAsString ("Name", propertyName);
            propDef.SetAsString ("TypeName", typeName);
            propDef.SetAsString ("DisplayLabel", propertyDisplayLabel);
            propDef["IsArray"].NativeValue = isArray;
            if (isArray)
                {
                // Numbers are written with the invariant culture so that stored values do not
                // depend on the machine's locale.
                propDef.SetAsString ("MinOccurs", minOccurs.ToString (CultureInfo.InvariantCulture));
                if (!isUnboundedArray)
                    {
                    propDef.SetAsString ("MaxOccurs", maxOccurs.ToString (CultureInfo.InvariantCulture));
                    }
                else
                    {
                    // An unbounded array is stored with the literal "unbounded" instead of a
                    // number.
                    propDef.SetAsString ("MaxOccurs", "unbounded");
                    }
                }
            else
                {
                // A non-array property is stored with exactly one occurrence.
                propDef.SetAsString ("MinOccurs", "1");
                propDef.SetAsString ("MaxOccurs", "1");
                }

            bool saveTrackingAttributes = this.ShouldSaveTrackingAttributes (schemaFullName);
            string currentRevisionTag = this.GetSchemaFullNameKey (schemaFullName, IsSupplemental (schemaFullName));
            IECInstance previousNames = null;
            if (saveTrackingAttributes)
                {
                previousNames = this.SetAsNewEntry (propDef, currentRevisionTag);
                }

            using (ChangeSet changes = new ChangeSet())
                {
                changes.Add (propDef, ChangeSetElementState.New);
                if (saveTrackingAttributes)
                    {
                    changes.Add (previousNames, ChangeSetElementState.New);
                    }

                this.CommitChangeSet (changes);
                }
            }

        #endregion

        #region Bulk Changes

        /// <summary>
        /// Changes the primitive type of a given property in a class to a new type.
        /// </summary>
        /// <param name="schemaFullName">Full name of the schema.</param>
        /// <param name="className">Name of the class.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="newType">The new type of the property.</param>
        /// <param name="allowTypeChangeRequiringDataTransformation">if set to <c>true</c>, changing the type of this property will mark it to be transformed during schema consolidation.</param>
        /// <returns>true if the type of the property was changed.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the schemaFullName, className, propertyName or newType are not supplied.</exception>
        /// <exception cref="ECObjectsException.SchemaNotFound">Thrown if the schemaFullName is not found.</exception>
        /// <exception cref="ECObjectsException.ClassNotFound">Thrown if the class is not found in the specified schema.</exception>
        public bool ChangePropertyType (string schemaFullName, string className, string propertyName, IECPrimitiveType newType, bool allowTypeChangeRequiringDataTransformation)
            {
            if (string.IsNullOrEmpty (schemaFullName))
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("schemaFullName"));
                }

            if (string.IsNullOrEmpty (className))
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("className"));
                }

            if (string.IsNullOrEmpty (propertyName))
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("propertyName"));
                }

            if (null == newType)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("newType"));
                }

            Dictionary<string, IECInstance> nameLocatedClasses = null;

            // Change tracking attributes are always selected here, even though no previous-name
            // entry is written for a type change.
            nameLocatedClasses = this.GetClassesDefiningProperty (schemaFullName, className, propertyName, InheritanceTraversalOption.BaseAndDerived, false, true);

            // If the type name is the same, and the property container class is the same, and the classes are the same, then no changes are necessary
            Dictionary<string, IECInstance>.ValueCollection classesContainingMatchingProperties = nameLocatedClasses.Values;
            List<IECInstance> desiredProperties = new List<IECInstance>(this.GetPropertyDefs(classesContainingMatchingProperties, propertyName));

            // if no instances found, return false
            if (desiredProperties.Count <= 0)
                {
                return false;
                }

            // if the property is already of the correct type, return false
            IECType currentType = GetPropertyType (desiredProperties);
            if (ECTypeHelper.AreEqual (currentType, newType))
                {
                return false;
                }

            // if types are compatible, or we are allowed to transform the data, then yay!
            bool typeChangeRequiresDataTransformation = false;

            // check to see if the existing type can be changed to the new type
            if (!PropertyTypeChangeSupported (currentType, newType /* desired type */, out typeChangeRequiresDataTransformation))
                {
                return false;
                }
            
            // if the type change was not compatible, then make sure we are allowed to do a transformation
            if (!allowTypeChangeRequiringDataTransformation)
                {
                if (typeChangeRequiresDataTransformation)
                    {
                    return false;
                    }
                }

            // change to new type
            this.ChangePropertiesToNewType (desiredProperties, newType, typeChangeRequiresDataTransformation);
            return true;
            }

        /// <summary>
        /// Gets the type of the first of the located properties.
        /// </summary>
        /// <param name="locatedProperties">The located property definitions.</param>
        /// <returns>The known type named by the first property definition, or null if there are none.</returns>
        private static IECType GetPropertyType (List<IECInstance> locatedProperties)
            {
            if (null == locatedProperties || locatedProperties.Count == 0)
                {
                return null;
                }

            IECInstance firstProperty = locatedProperties[0];
            string typeName = firstProperty["TypeName"].StringValue;
            return Bentley.ECObjects.ECObjects.GetKnownType (typeName);
            }

        /// <summary>
        /// Determines whether the current type can be changed to the new type.
        /// </summary>
        /// <param name="currentType">The current type of the property.</param>
        /// <param name="newType">The desired type of the property.</param>
        /// <param name="typeChangeRequiresDataTransformation">Set to <c>true</c> if the existing data must be transformed.</param>
        /// <returns>True if the type change is supported.</returns>
        private static bool PropertyTypeChangeSupported (IECType currentType, IECType newType, out bool typeChangeRequiresDataTransformation)
            {
            typeChangeRequiresDataTransformation = false;
            // Checks run from the cheapest to the most costly change, and only the last one
            // requires a data transformation.
            if (PrimitiveTypeChangeHelper.TypesAreCompatible (currentType, newType))
                {
                return true;
                }

            if (PrimitiveTypeChangeHelper.TypesAreConvertible (currentType, newType))
                {
                return true;
                }

            if (PrimitiveTypeChangeHelper.TypesAreTransformable (currentType, newType))
                {
                typeChangeRequiresDataTransformation = true;
                return true;
                }

            return false;
            }

        /// <summary>
        /// Changes the properties to new type.
        /// </summary>
        /// <param name="locatedProperties">The located properties that need updating.  The is no root ECClass derived type check.</param>
        /// <param name="newType">The new type.</param>
        /// <param name="typeChangeRequiresDataTransformation">if set to <c>true</c> [type change requires data transformation].</param>
        private void ChangePropertiesToNewType (List<IECInstance> locatedProperties, IECType newType, bool typeChangeRequiresDataTransformation)
            {
            using (ChangeSet changeSet = new ChangeSet())
                {
                foreach (IECInstance propertyDef in locatedProperties)
                    {
                    changeSet.Add (propertyDef);

                    propertyDef["TypeName"].StringValue = newType.Name;
                    if (typeChangeRequiresDataTransformation)
                        {
                        // Each property needing a transform gets a new transformation attribute
                        // whose id is built from the property definition's id.
                        PropertyTransformationExpression ca = new PropertyTransformationExpression ();
                        IECInstance customAttributeInstance = ca.CreatePopulatedCustomAttributeInstance ();
                        customAttributeInstance.InstanceId = InstanceIdWrapper.CreateCustomAttributeInstanceID (propertyDef.InstanceId, customAttributeInstance.ClassDefinition.Schema.FullName, customAttributeInstance.ClassDefinition.Name);
                        changeSet.Add (customAttributeInstance, ChangeSetElementState.New);
                        }
                    }

                this.CommitChangeSet (changeSet);
                }
            }

        #endregion

        #region Schema Finalizing And Versioning

        /// <summary>
        /// Applies the changes from the schema graph to this instance so that persisted storage will match.
        /// </summary>
        /// <param name="updatedSchemaGraph">The updated schema graph.</param>
        /// <returns>A collection of schema maps devolved from a comparison of the passed in updatedSchemaGraph with the persisted schemas.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the updatedSchemaGraph is null.</exception>
        public SchemaMapCollection ApplyChangesFromSchemaGraph (SchemaGraphNodeDictionary updatedSchemaGraph)
            {
            if (null == updatedSchemaGraph)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("updatedSchemaGraph"));
                }

            SchemaMapCollection maps = SchemaMapFactory.GenerateSchemaMaps (this.SchemaGraph, updatedSchemaGraph);
            this.ApplyChangesFromSchemaMaps (maps);
            return maps;
            }

        /// <summary>
        /// Applies the changes from schema maps this instance so that persisted storage will match.
        /// </summary>
        /// <param name="updatedMapCollection">The collection containing updated schema maps.</param>
        /// <exception cref="ArgumentNullException">Thrown if the updatedMapCollection is null.</exception>
        public void ApplyChangesFromSchemaMaps (SchemaMapCollection updatedMapCollection)
            {
            if (null == updatedMapCollection)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("updatedMapCollection"));
                }

            foreach (SchemaMap map in updatedMapCollection)
                {
                // Only schemas that survive, already existed and need a transform are replayed;
                // discarded and new schemas are skipped entirely.
                if (map.MappingType != MappingType.Discard && map.MappingType != MappingType.New && map.RequiresTransform)
                    {
                    foreach (ClassMap cMap in map.AllMappings)
                        {
                        if (!cMap.RequiresTransform)
                            {
                            continue;
                            }

                        // the full source schema name is needed for renaming in the supplemental schema graph.
                        // the full source and target schema names are needed for the new supplemental schemas.
                        IECClass originalClass = map.SourceSchema[cMap.SourceClassName];
                        IECClass updatedClass = map.TargetSchema[cMap.TargetClassName];

                        // A new class is added to the source schema's full name, because the
                        // schema rename is applied last, after all classes and properties.
                        if (cMap.MappingType == MappingType.New)
                            {
                            this.AddClass (cMap.SourceSchemaFullName, cMap.TargetClassName, updatedClass.DisplayLabel, updatedClass is IECRelationshipClass, updatedClass.IsDomainClass, updatedClass.IsStruct, updatedClass.IsCustomAttribute);
                            }
                        else
                            {
                            // the source schema must not be used based on .RequiresTransform, so might as well check for both classes non-null (ModifiedButNotUpdated can be returned for .Original when the .Updated schema is missing the renamed class
                            if (null == originalClass || null == updatedClass)
                                {
                                continue;
                                }

                            if (cMap.MappingType == MappingType.Modified)
                                {
                                this.RenameClass (map.SourceSchemaFullName, cMap.SourceClassName, cMap.TargetClassName, updatedClass.DisplayLabel);
                                }
                            else if (cMap.MappingType == MappingType.Discard)
                                {
                                // if deleting, all properties should be deleted already
                                this.RemoveClass (map.SourceSchemaFullName, cMap.SourceClassName, false);
                                // The class is gone, so its property mappings must not be
                                // processed.
                                continue;
                                }
                            }

                        foreach (PropertyMap pMap in cMap.AllPropertyMappings)
                            {
                            if (!pMap.RequiresTransform)
                                {
                                continue;
                                }

                            // Properties are looked up by source name in the original class and by
                            // target name in the updated class, because a rename can change the
                            // name.
                            IECProperty oldProp = null == originalClass ? null : originalClass[pMap.SourcePropertyName];
                            IECProperty newProp = updatedClass[pMap.TargetPropertyName];

                            if (pMap.MappingType == MappingType.New)
                                {
                                IECArrayType arrType = newProp.Type as IECArrayType;
                                if (null == arrType)
                                    {
                                    this.AddProperty (map.SourceSchemaFullName, cMap.TargetClassName, pMap.TargetPropertyName, newProp.DisplayLabel, newProp.Type);
                                    }
                                else
                                    {
                                    // An unbounded array is recognised by a maximum of
                                    // uint.MaxValue.
                                    this.AddArrayProperty (map.SourceSchemaFullName, cMap.TargetClassName, pMap.TargetPropertyName, newProp.DisplayLabel, arrType.ElementType, arrType.MinOccurs, arrType.MaxOccurs, arrType.MaxOccurs == uint.MaxValue);
                                    }
                                }
                            else
                                {
                                if (null == oldProp)
                                    {
                                    continue;
                                    }

                                if (pMap.MappingType == MappingType.Modified)
                                    {
                                    // The target class name is used because the class rename above
                                    // has already been committed.
                                    this.RenameProperty (map.SourceSchemaFullName, cMap.TargetClassName, pMap.SourcePropertyName, pMap.TargetPropertyName, newProp.DisplayLabel);
                                    }
                                else if (pMap.MappingType == MappingType.Discard)
                                    {
                                    this.RemoveProperty (map.SourceSchemaFullName, cMap.TargetClassName, pMap.SourcePropertyName);
                                    }
                                }

                            // The type change runs after the rename, so it addresses the property
                            // by its new name; only primitive target types are handled.
                            if (!ECTypeHelper.AreEqual (pMap.SourcePropertyType, pMap.TargetPropertyType) && ECTypeHelper.IsPrimitive (pMap.TargetPropertyType))
                                {
                                // Data transformation is always allowed here, because the target
                                // schema already holds the new type.
                                this.ChangePropertyType (map.SourceSchemaFullName, cMap.TargetClassName, pMap.TargetPropertyName, pMap.TargetPropertyType as IECPrimitiveType, true);
                                }
                            }
                        }

                    // The schema is renamed last so that all the calls above can still address it
                    // by its source full name.
                    if (map.MappingType == MappingType.Modified)
                        {
                        // A rename has to use the name and display label of the target schema, not
                        // only the display label.
                        this.RenameSchema (map.SourceSchemaFullName, map.TargetSchema.Name, map.TargetSchema.DisplayLabel);
                        }
                    }
                }
            }

        /// <summary>
        /// Commit the changes resulting from the last finalization. This rolls back the changes made to the SchemaChangeTrackingState and the associated PreviousNameCollections.
        /// </summary>
        public void RollbackFinalization ()
            {
            using (ChangeSet changeSet = new ChangeSet())
                {
                foreach (SchemaGraphNode node in this.SchemaGraph)
                    {
                    if (StandardSchemas.IsStandardSchema (node.PrimarySchema.Name))
                        {
                        continue;
                        }

                    IECInstance schemaInstance = this.GetSchemaInstance (node.PrimarySchema.FullName);
                    string rolledBackRevisionTag = this.RemoveMostRecentFinalizationInfoAndRollback (schemaInstance, changeSet);

                    // if the rolled back revision had no renames, or element creation, this will find no collections to remove entries from.
                    this.FindAllPreviousNamesWithSchemaFullNameAndRollback (rolledBackRevisionTag, changeSet);
                    }

                this.CommitChangeSet (changeSet);
                }
            }

        /// <summary>
        /// Marks the current state of the schemas as needing versioning if their ECVersion changes.  Updates the new schemas in place.
        /// </summary>
        public void FinalizeGraph ()
            {
            using (ChangeSet changeSet = new ChangeSet())
                {
                foreach (SchemaGraphNode node in this.SchemaGraph)
                    {
                    if (StandardSchemas.IsStandardSchema (node.PrimarySchema.Name))
                        {
                        continue;
                        }

                    IECInstance schemaInstance = this.GetSchemaInstance (node.PrimarySchema.FullName);
                    changeSet.Add (schemaInstance, ChangeSetElementState.Existing);
                    // Supplementals are finalized inside this call and added to the same change
                    // set.
                    this.SetSchemaChangeTrackingState (schemaInstance, changeSet, true);
                    // The units manager for the schema is dropped so it is rebuilt from the
                    // finalized schema.
                    ECSchemaUnitsManager.RemoveManagerForSchema (node.PrimarySchema);
                    }

                this.CommitChangeSet (changeSet);
                }

            this.FinalizePreviousNameCollections ();
            }

        /// <summary>
        /// Marks the current state of the schemas as needing versioning if an element is deleted or if an element with a finalized name is changed.
        /// Versions the eligible changed schemas, even if no official transformation instructions are made for the finalized schemas.
        /// This causes all application schemas to be versioned when only one of them is finalized.
        /// </summary>
        /// <param name="originalSchemaGraph">The original schema graph containing the original schemas.</param>
        /// <returns>A collection of schema maps indicating the changes and the finalized / versioned schemas.</returns>
        public SchemaMapCollection FinalizeAndAutoVersion (SchemaGraphNodeDictionary originalSchemaGraph)
            {
            SchemaMapCollection maps = SchemaMapFactory.GenerateSchemaMaps (originalSchemaGraph, this.m_schemaGraphNodes);

            bool versionsChanged = false;

            // always finalize all the currently used schemas, indiscriminately of versioning
            using (ChangeSet changeSet = new ChangeSet())
                {
                foreach (SchemaMap map in maps)
                    {
                    // A discarded schema has no target, and standard schemas are never finalized
                    // or versioned.
                    if (null == map.TargetSchema || StandardSchemas.IsStandardSchema (map.TargetSchema.Name))
                        {
                        continue;
                        }

                    IECInstance modifiedSchemaInstance = this.GetSchemaInstance (map.TargetSchemaFullName);
                    changeSet.Add (modifiedSchemaInstance, ChangeSetElementState.Existing);
                    this.SetSchemaChangeTrackingState (modifiedSchemaInstance, changeSet, true);
                    versionsChanged |= VersionSchema (map, modifiedSchemaInstance);
                    ECSchemaUnitsManager.RemoveManagerForSchema (map.TargetSchema);
                    }

                this.CommitChangeSet (changeSet);
                }

            this.FinalizePreviousNameCollections ();

            // since versions changed, need to recompute the schema map for the return
            if (versionsChanged)
                {
                maps = SchemaMapFactory.GenerateSchemaMaps (originalSchemaGraph, this.m_schemaGraphNodes);
                }

            return maps;
            }

        /// <summary>
        /// Determines whether or not the schema needs version needs to be incremented.
        /// </summary>
        /// <param name="map">The map to analyze for versioning.</param>
        /// <param name="schemaInstance">The schema instance that may need to be updated.</param>
        /// <returns>True if the version needs to be updated.</returns>
        private static bool VersionSchema (SchemaMap map, IECInstance schemaInstance)
            {
            // modified schema maps are not versioned here
            if (MappingType.Modified == map.MappingType)
                {
                return false;
                }

            if (null == map.SourceSchema || null == map.TargetSchema)
                {
                return false;
                }

            // the majorVersion has to be checked separately because it should trump the minor version change.
            bool majorVersionChanged = map.SourceSchema.VersionMajor < map.TargetSchema.VersionMajor;
            bool minorVersionChanged = map.SourceSchema.VersionMinor < map.TargetSchema.VersionMinor;
            // A transform with an unchanged major version forces a major bump, for example 02.03
            // becomes 03.00.
            if (!majorVersionChanged && map.RequiresTransform)
                {
                // if there is a transform necessary, and the version was not changed, increment the schema version.
                return IncrementMajorVersion (map, schemaInstance);
                }
            else
                {
                // New elements alone raise only the minor version, and only when neither number
                // has changed yet.
                if (!majorVersionChanged && !minorVersionChanged && map.HasNewElements)
                    {
                    return IncrementMinorVersion (map, schemaInstance);
                    }
                }

            return false;
            }

        #region Schema Instance Editing For Versioning

        /// <summary>
        /// Finalizes the created and renamed elements for the next revision. Previous revisions are no longer editable through this interface.
        /// </summary>
        private void FinalizePreviousNameCollections ()
            {
            // collect the data about all the created and renamed elements
            using (ChangeSet changeSet = new ChangeSet())
                {
                List<IECInstance> previousNamesCopies = this.GetCustomAttributesOfClass (PreviousNameCollection.ECClass);
                changeSet.Add (previousNamesCopies, ChangeSetElementState.Existing);

                // set all the collections to no longer track the editing state
                foreach (IECInstance previousName in previousNamesCopies)
                    {
                    // Resetting the flag closes the current revision, so the next rename of an
                    // element adds a new entry instead of updating this one.
                    previousName["PreviousNameAlreadySaved"].NativeValue = false;
                    }

                this.CommitChangeSet (changeSet);
                }
            }

        /// <summary>
        /// Sets the change tracking state of the schema instance.
        /// </summary>
        /// <param name="schemaInstance">The schema instance.</param>
        /// <param name="changeSet">The change set to contain the changes to instances.</param>
        /// <param name="finalizing">if set to <c>true</c> then the change tracking state will be changes to finalizing.</param>
        private void SetSchemaChangeTrackingState (IECInstance schemaInstance, ChangeSet changeSet, bool finalizing)
            {
            // the schema instance will have the ChangeTrackingState, so finalize that
            IEnumerable<IECInstance> stateArray = schemaInstance.GetRelationshipInstances().GetRelatedInstances (this.m_customAttributeContainerHasLocalAttribute, RelatedInstanceDirection.Forward, SchemaChangeTrackingState.ECClass);
            foreach (IECInstance state in stateArray)
                {
                changeSet.Add (state, ChangeSetElementState.Existing);

                // if finalizing, move the last change entry to a finalized entry and reset the head.
                SchemaChangeTrackingState tally = new SchemaChangeTrackingState (state);

                tally.IsFinalizedForRelease = finalizing;
                if (finalizing)
                    {
                    // The editing-start name is archived as a finalization entry and then cleared,
                    // so the next edit starts a new revision key.
                    tally.AddFinalizationInfo (tally.SchemaFullNameAtEditingStart, DateTime.Now);
                    tally.SchemaFullNameAtEditingStart = string.Empty;
                    }
                }

            // since this schema is finalizing its version number, all the supplementals need to finalize the version number as well.
            string name = schemaInstance["Name"].StringValue;
            int versionMajor = schemaInstance["VersionMajor"].IntValue;
            int versionMinor = schemaInstance["VersionMinor"].IntValue;
            string fullSchemaName = Bentley.ECObjects.ECObjects.FormatFullSchemaName (name, versionMajor, versionMinor);
            List<IECInstance> supplementalSchemas = this.GetSupplementalSchemasForPrimary (name);
            foreach (IECInstance suppSchemaInstance in supplementalSchemas)
                {
                changeSet.Add (suppSchemaInstance, ChangeSetElementState.Existing);
                // Supplementals are finalized recursively through the same method, so their own
                // supplementals are handled too.
                this.SetSchemaChangeTrackingState (suppSchemaInstance, changeSet, finalizing);
                }
            }

        /// <summary>
        /// Removes the most recent finalization info and rolls back those changes.
        /// </summary>
        /// <param name="schemaInstance">The schema instance to modify.</param>
        /// <param name="changeSet">The change set to put the rolled back schema instance and its supplementals into.</param>
        /// <returns>The rolled back schema instance's schemaFullNameKey (aka revision tag)</returns>
        private string RemoveMostRecentFinalizationInfoAndRollback (IECInstance schemaInstance, ChangeSet changeSet)
            {
            //// All state related CAs should be related instances of the schema.
            //// All that is needed to be known is the key of the finalized schema, and that a rollback is being done.
            IEnumerable<IECInstance> stateArray = schemaInstance.GetRelationshipInstances().GetRelatedInstances (this.m_customAttributeContainerHasLocalAttribute, RelatedInstanceDirection.Forward, SchemaChangeTrackingState.ECClass);
            foreach (IECInstance state in stateArray)
                {
                changeSet.Add (state, ChangeSetElementState.Existing);
                SchemaChangeTrackingState tally = new SchemaChangeTrackingState (state);

                if (null != tally)
                    {
                    tally.IsFinalizedForRelease = false;

                    SchemaFinalizationInfo info = tally.GetAndRemoveLastFinalizedSchemaNameKey ();
                    // The popped key becomes the editing-start name again, so later edits are
                    // recorded under the revision that was just rolled back.
                    tally.SchemaFullNameAtEditingStart = info.SchemaFullNameKey;

                    // only return the first returned state, and ignore others
                    return info.SchemaFullNameKey;
                    }
                }

            // no tracking state was found, so this is the first tracked revision
            return s_firstRevisionTag;
            }

        /// <summary>
        /// Finds the previous name instances with the specified schema full name and rolls them back.
        /// </summary>
        /// <param name="schemaFullNameKey">The schema full name key.</param>
        /// <param name="changeSet">The change set to hold any changed previous names collections.</param>
        private void FindAllPreviousNamesWithSchemaFullNameAndRollback (string schemaFullNameKey, ChangeSet changeSet)
            {
            ECQuery query = new ECQuery (PreviousNameCollection.ECClass);
            using (QueryResults results = this.m_persistenceService.ExecuteQuery (this.m_metaSchemaConnection, query))
                {
                if (null == results)
                    {
                    return;
                    }

                foreach (IECInstance instance in results.ElementsInAllPages)
                    {
                    PreviousNameCollection collection = new PreviousNameCollection (instance);

                    // Every previous-name collection in the connection is scanned, so the cost
                    // grows with the number of tracked elements.
                    if (collection.ContainsKey (schemaFullNameKey))
                        {
                        changeSet.Add (instance, ChangeSetElementState.Existing);
                        // Setting the flag back reopens entries of the rolled-back revision for
                        // editing.
                        instance["PreviousNameAlreadySaved"].NativeValue = true;
                        }
                    }
                }
            }

        /// <summary>
        /// Increments the major version number, and resets the minor version number to zero.
        /// </summary>
        /// <param name="map">The schema map containing information about the differences between the original and updated schemas.</param>
        /// <param name="schemaInstance">The schema instance to increment the major version number of.</param>
        /// <returns>True if the schema version changed.</returns>
        private static bool IncrementMajorVersion (SchemaMap map, IECInstance schemaInstance)
            {
            IECPropertyValue majorVersionNumber = schemaInstance["VersionMajor"];
            // Only bumps when the instance is not already ahead of the source, so running
            // finalization twice does not add two to the major version.
            if (majorVersionNumber.IntValue <= map.SourceSchema.VersionMajor)
                {
                // With a source of 04.07, the instance becomes 05.00.
                majorVersionNumber.IntValue = 1 + map.SourceSchema.VersionMajor;
                schemaInstance["VersionMinor"].IntValue = 0;
                return true;
                }

            return false;
            }

        /// <summary>
        /// Increments the minor version number if the schema instance's major version number has not already been changed since the start of the latest editing session.
        /// </summary>
        /// <param name="map">The schema map containing information about the differences between the original and updated schemas.</param>
        /// <param name="schemaInstance">The schema instance to increment the minor version number of, if necessary.</param>
        /// <returns>True if the schema version changed.</returns>
        private static bool IncrementMinorVersion (SchemaMap map, IECInstance schemaInstance)
            {
            bool versionChanged = false;
            IECPropertyValue majorVersionNumber = schemaInstance["VersionMajor"];
            IECPropertyValue minorVersionNumber = schemaInstance["VersionMinor"];
            // When the major version is already ahead, the minor version is left alone, because
            // the major bump already covers the change.
            if (majorVersionNumber.IntValue <= map.SourceSchema.VersionMajor)
                {
                // Resetting the major version to the source value counts as a change only when it
                // actually moves; for example 05 back to 04 returns true.
                versionChanged = !(majorVersionNumber.IntValue == map.SourceSchema.VersionMajor);
                majorVersionNumber.IntValue = map.SourceSchema.VersionMajor;
                if (minorVersionNumber.IntValue <= map.SourceSchema.VersionMinor)
                    {
                    // With a source of 04.07, the instance becomes 04.08.
                    minorVersionNumber.IntValue = 1 + map.SourceSchema.VersionMinor;

                    versionChanged = true;
                    }
                }

            return versionChanged;
            }

        /// <summary>
        /// Gets the ECSchemaDef instance of the specified schema, including its change tracking state.
        /// </summary>
        /// <param name="schemaFullName">Full name of the schema.</param>
        /// <returns>The schema instance.</returns>
        /// <exception cref="ECObjectsException.SchemaNotFound">Thrown if the schema is not found.</exception>
        private IECInstance GetSchemaInstance (string schemaFullName)
            {
            string instanceId = InstanceIdWrapper.CreateInstanceID (schemaFullName, string.Empty, string.Empty, this.IsSupplemented (schemaFullName));
            ECQuery query = QueryHelper.CreateQueryForInstanceId (this.m_schemaDefClass, instanceId, true);
            this.AddSchemaChangeTrackingStatusAttribute (query);

            IECInstance schemaInstance = this.QueryForInstance (query);
            if (null == schemaInstance)
                {
                throw ThrowingPolicy.Apply (new ECObjectsException.SchemaNotFound (schemaFullName, this.m_metaSchemaConnection.RepositoryIdentifier.Location));
                }

            return schemaInstance;
            }

        /// <summary>
        /// Modifies the query to add in the schema change tracking state attribute.
        /// </summary>
        /// <param name="schemaQuery">The query for a schema instance.</param>
        private void AddSchemaChangeTrackingStatusAttribute (ECQuery schemaQuery)
            {
            QueryRelatedClassSpecifier stateClassSpecifier = new QueryRelatedClassSpecifier (this.m_customAttributeContainerHasLocalAttribute, RelatedInstanceDirection.Forward, SchemaChangeTrackingState.ECClass);
            schemaQuery.SelectClause.SelectedRelatedInstances.Add (new RelatedInstanceSelectCriteria (stateClassSpecifier, true));
            }

        #endregion Schema Instance Editing For Versioning

        #endregion

        #region public helper properties

        /// <summary>
        /// Gets the schema graph used to represent the schemas handled by this class.
        /// </summary>
        /// <value>
        /// The schema graph contains all the schemas final values.  It is automatically updated if schemas are added to this editor instance.
        /// </value>
        public SchemaGraphNodeDictionary SchemaGraph
            {
            get
                {
                // The graph is rebuilt from every schema in the workspace, so it includes tracking
                // supplementals created during editing.
                if (this.m_schemaGraphStale)
                    {
                    ECClassEditorWorkspace classEditorWorkspace = this.GetClassEditorWorkspace();

                    this.m_schemaGraphNodes = SchemaGraphFactory.Create (classEditorWorkspace.AllSchemas);
                    }

                return this.m_schemaGraphNodes;
                }
            }

        #endregion public helper properties

        #region private helper methods

        #region Query Utilities

        /// <summary>
        /// Given a class, property path and property value, locates all the class defs that have this property (NOT property def) in the path defined by the input parameters.
        /// </summary>
        /// <param name="schemaFullName">Full name of the schema that the class resides in.</param>
        /// <param name="className">Name of the class containing the specified property.</param>
        /// <param name="propertyName">Name of the property in the class.</param>
        /// <param name="traversalOptions">Indicates where in the inheritance hierarchy matches may be found.</param>
        /// <param name="derivedPropertiesMustHaveCommonDisplayLabel">Whether or not derived properties that share <c>propertyName</c> need to have a common display label.</param>
        /// <param name="selectChangeTrackingAttributes">if set to <c>true</c> [select change tracking attributes].</param>
        /// <returns>
        /// A collection of all the class defs that meet the criteria.
        /// </returns>
        private Dictionary<string, IECInstance> GetClassesDefiningProperty (string schemaFullName, string className, string propertyName, InheritanceTraversalOption traversalOptions, bool derivedPropertiesMustHaveCommonDisplayLabel, bool selectChangeTrackingAttributes)
            {
            Dictionary<string, IECInstance> locatedClasses = new Dictionary<string, IECInstance>();

            IECInstance classDef = this.GetClassDef (schemaFullName, className, true, true, selectChangeTrackingAttributes);
            locatedClasses.Add (classDef.InstanceId, classDef);

            bool checkDerivedClasses = traversalOptions == InheritanceTraversalOption.BaseAndDerived;

            if (traversalOptions != InheritanceTraversalOption.NoTraversal)
                {
                // need this to get our derived and base classes
                this.GetBaseAndDerivedClassesWithCommonPropertiesRecursive(classDef, checkDerivedClasses, derivedPropertiesMustHaveCommonDisplayLabel, selectChangeTrackingAttributes, true, true, false, ref locatedClasses, propertyName);
                }

            return locatedClasses;
            }

        #endregion Query Utilities

        #region Recursive Queries

        /// <summary>
        /// Given a class def, locates all the property defs with the specified name that are locally defined by this class and / or become definitions for derived classes.
        /// </summary>
        /// <param name="classDef">The class def to modify.</param>
        /// <param name="removeClass">if set to <c>true</c> [remove class].</param>
        /// <param name="removeDerivedClasses">if set to <c>true</c> then remove derived classes.</param>
        /// <param name="includeBaseClasses">if set to <c>true</c> then traverse base classes.</param>
        /// <param name="stopOnFirstPropertyOverride">if set to <c>true</c> [stop on first property override].</param>
        /// <param name="classDefFamily">The collection of located class definitions.</param>
        /// <param name="modifiedCAClassDefs">The custom attribute class definitions that were modified.</param>
        /// <param name="modifiedStructDefs">The ECClass that were modified which denote structs.</param>
        /// <param name="classDefsUsingStructType">All instances of class definitions that contain a reference to a struct in <c>structDefFamily</c>.</param>
        /// <param name="schemaNamespaceMap">The schema namespace map.</param>
        /// <param name="propertiesToRemove">The name of the property whose location in superclasses and subclasses is to be located.</param>
        private void FindModifiedClassDefs (IECInstance classDef, bool removeClass, bool removeDerivedClasses, bool includeBaseClasses, bool stopOnFirstPropertyOverride, ref Dictionary<string, IECInstance> classDefFamily, ref Dictionary<string, PropertyAccessorList> modifiedCAClassDefs, ref Dictionary<string, IECInstance> modifiedStructDefs, ref Dictionary<string, PropertyAccessorList> classDefsUsingStructType, ref Dictionary<string, string> schemaNamespaceMap, params string[] propertiesToRemove)
            {
            // remove instances of all classes whose namespace prefix:className type names match the type name of this struct.  Do not verify / check where the instances are used.
            // once the struct is no longer used, it can be completely deleted from the repository.
            bool selectAllProps = !removeDerivedClasses;
            this.GetBaseAndDerivedClassesWithCommonPropertiesRecursive (
                classDef,
                includeBaseClasses,               // if derived, don't find base classes or base properties, there will not be any to find if the class properties are being removed.
                false,              // do not find only properties with common display labels
                false,              // do not get change tracking attributes
                selectAllProps,     // select all properties in the classes if deleting all instances
                true,               // always select only local properties
                stopOnFirstPropertyOverride,
                ref classDefFamily,
                propertiesToRemove);

            List<string> propertyNamesToRemove = null;
            if (null != propertiesToRemove && propertiesToRemove.Length > 0)
                {
                propertyNamesToRemove = new List<string>();
                propertyNamesToRemove.AddRange (propertiesToRemove);
                }
            else
                {
                // A struct class may have properties with matching names local to that struct or one of its base classes, which are not related to properties of the same name in other classes that use the struct
                // therefore, this will remove only the properties defined on this class, and then remove them from any derived classes if they match the name of the properties defined locally to this class.
                if (selectAllProps)
                    {
                    propertyNamesToRemove = this.GetPropertiesDefinedInThisClass (classDef);
                    }
                else
                    {
                    propertyNamesToRemove = new List<string>();
                    }
                }

            // The starting class is added after traversal so that the struct users of the whole
            // family are collected in one pass.
            if (!classDefFamily.ContainsKey (classDef.InstanceId))
                {
                classDefFamily.Add (classDef.InstanceId, classDef);
                }

            // find the top level classes that use those classes, avoiding duplicates
            this.FindUsesOfClass (classDef, removeClass, ref modifiedCAClassDefs, ref modifiedStructDefs, ref classDefsUsingStructType, propertyNamesToRemove, classDefFamily, ref schemaNamespaceMap);

            // if I'm a struct, and it's removing all my users, add all my users
            foreach (IECInstance derivedClassInstance in classDefFamily.Values)
                {
                this.FindUsesOfClass (derivedClassInstance, removeDerivedClasses, ref modifiedCAClassDefs, ref modifiedStructDefs, ref classDefsUsingStructType, propertyNamesToRemove, classDefFamily, ref schemaNamespaceMap);
                }
            }

        /// <summary>
        /// Gets the properties defined only in this class.
        /// </summary>
        /// <param name="classToRemove">The class to remove.</param>
        /// <returns>A list of properties defined only in this class.</returns>
        private List<string> GetPropertiesDefinedInThisClass (IECInstance classToRemove)
            {
            // only get the properties local to this class that do not have base properties that may be used with other classes
            List<IECInstance> properties = this.GetLocalPropertyInstances (classToRemove, null, false);
            List<string> propertyNamesToRemove = new List<string>();

            // this will get all local properties with matching Names to the local properties, some of which may have bases
            foreach (IECInstance propertyDef in properties)
                {
                // Properties that override a base property are left out, because the base
                // definition may still be used by other classes.
                if (propertyDef["BaseProperty"].IsNull)
                    {
                    IECPropertyValue nameProperty = propertyDef["Name"];
                    propertyNamesToRemove.Add (nameProperty.StringValue);
                    }
                }

            return propertyNamesToRemove;
            }

        /// <summary>
        /// Process containing struct classDefs and all the classDefs that have a StructArray or StructProperty 
        /// with a type name conforming to (namespacePrefix + ":" + ecClassDefName) of containing classDef or
        /// containing a property that matches the provided propertyName array.
        /// </summary>
        /// <param name="classDef">The class containing the structs, properties, or items whose usage is to be found.</param>
        /// <param name="classBeingRemoved">If <c>true</c>, the class is being removed, so all its uses are affected.</param>
        /// <param name="modifiedCAClassDefs">The custom attribute class definitions that were modified.</param>
        /// <param name="visitedStructDefs">The struct class definitions that were modified.</param>
        /// <param name="classDefsUsingStructType">The class definitions that use a struct.</param>
        /// <param name="propertyNames">The property Names.</param>
        /// <param name="classesDefiningPropertyNames">The class definitions that directly define the property.</param>
        /// <param name="schemaNamespaceMap">The schema namespace map.</param>
        private void FindUsesOfClass (IECInstance classDef, bool classBeingRemoved, ref Dictionary<string, PropertyAccessorList> modifiedCAClassDefs, ref Dictionary<string, IECInstance> visitedStructDefs, ref Dictionary<string, PropertyAccessorList> classDefsUsingStructType, IEnumerable<string> propertyNames, Dictionary<string, IECInstance> classesDefiningPropertyNames, ref Dictionary<string, string> schemaNamespaceMap)
            {
            // this should be determined before the struct in the AddStructUsers so that all the classes in this pass will not be re-added.
            if (IsStructClass (classDef))
                {
                if (!visitedStructDefs.ContainsKey (classDef.InstanceId))
                    {
                    visitedStructDefs.Add (classDef.InstanceId, classDef);
                    }

                foreach (KeyValuePair<IECInstance, List<string>> structInClassDef in this.GetClassDefsUsingStructClassDef (classDef, schemaNamespaceMap))
                    {
                    PropertyAccessorList propertiesToTraverse = null;
                    if (!classDefsUsingStructType.TryGetValue (structInClassDef.Key.InstanceId, out propertiesToTraverse))
                        {
                        propertiesToTraverse = new PropertyAccessorList (structInClassDef.Key);
                        classDefsUsingStructType.Add (structInClassDef.Key.InstanceId, propertiesToTraverse);
                        }

                    bool structMatches = true;
                    // Each use location produces a dotted path such as "Pos.X" for every removed
                    // property name.
                    foreach (string location in structInClassDef.Value)
                        {
                        foreach (string propertyName in propertyNames)
                            {
                            structMatches = false;
                            string propertyPath = location + "." + propertyName;
                            if (!propertiesToTraverse.Contains (propertyPath))
                                {
                                propertiesToTraverse.Add (propertyPath);
                                }

                            // A class that both uses the struct and defines the property directly
                            // also gets the bare property name.
                            if (classesDefiningPropertyNames.ContainsKey (structInClassDef.Key.InstanceId))
                                {
                                if (!propertiesToTraverse.Contains (propertyName))
                                    {
                                    propertiesToTraverse.Add (propertyName);
                                    }
                                }
                            }

                        // if the struct really is used, but not against any of the properties (such as when the class is being removed), then handle that
                        if (structMatches || classBeingRemoved)
                            {
                            if (!propertiesToTraverse.Contains (location))
                                {
                                propertiesToTraverse.Add (location);
                                }
                            }
                        }

                    // traverse struct definitions first, and then the classdefs
                    if (!visitedStructDefs.ContainsKey (structInClassDef.Key.InstanceId))
                        {
                        this.FindUsesOfClass (structInClassDef.Key, false, ref modifiedCAClassDefs, ref visitedStructDefs, ref classDefsUsingStructType, propertiesToTraverse, classesDefiningPropertyNames, ref schemaNamespaceMap);
                        }
                    }
                }

            // wait for structs first
            if (IsCustomAttributeClass (classDef))
                {
                // Only the first entry for a custom attribute class is kept; later passes do not
                // widen or narrow it.
                if (!modifiedCAClassDefs.ContainsKey (classDef.InstanceId))
                    {
                    PropertyAccessorList caPropertiesAndClasses = null;
                    // A removed class affects every property of its instances; otherwise only the
                    // named properties are affected.
                    if (classBeingRemoved)
                        {
                        // if the class is being removed, then everything is affected.
                        caPropertiesAndClasses = new PropertyAccessorList (classDef);
                        }
                    else
                        {
                        // can only remove the instances of the specified properties of the specified classesDefiningPropertyNames
                        caPropertiesAndClasses = new PropertyAccessorList (classDef, propertyNames);
                        }

                    modifiedCAClassDefs.Add (classDef.InstanceId, caPropertiesAndClasses);
                    }
                }
            }

        /// <summary>
        /// Gets the class defs using struct class def.
        /// </summary>
        /// <param name="structClassDef">The struct class definition.</param>
        /// <param name="schemaNamespaceMap">The schema namespace map.</param>
        /// <returns>A collection of all the class defs that contain a property of the given structClassDef, and in what property they appear, in a safe for long form</returns>
        private Dictionary<IECInstance, List<string>> GetClassDefsUsingStructClassDef (IECInstance structClassDef, Dictionary<string, string> schemaNamespaceMap)
            {
            Dictionary<IECInstance, List<string>> classDefsAndPropLists = new Dictionary<IECInstance, List<string>>();

            // get the type name that would be used for structs
            string instancePropertyType = this.ConstructTypeName (structClassDef, ref schemaNamespaceMap);

            // get the classDefs that use that type name
            foreach (IECInstance classDef in this.GetClassesUsingStructType (instancePropertyType))
                {
                // determine the properties of this classDef that use the specified type name
                classDefsAndPropLists.Add (classDef, this.GetPropertiesThatUseStructType (classDef, instancePropertyType));
                }

            return classDefsAndPropLists;
            }

        /// <summary>
        /// Gets the properties that use struct type with the specified name.
        /// </summary>
        /// <param name="classDef">The class def whose properties will be checked.</param>
        /// <param name="typeNames">The type name we are looking for.</param>
        /// <returns>A collection of all the class defs that contain a property of the given structClassDef, and in what property they appear, in a dotted list form</returns>
        private List<string> GetPropertiesThatUseStructType (IECInstance classDef, params string[] typeNames)
            {
            List<string> properties = new List<string>();

            IEnumerable<IECInstance> propertyDefs = classDef.GetRelationshipInstances().GetRelatedInstances (this.m_classHasProperty, RelatedInstanceDirection.Forward, this.m_propertyDefClass);

            foreach (IECInstance propertyDef in propertyDefs)
                {
                // only handle those properties that have a TypeName=instancePropertyType (struct or struct array)
                string propertyType = ECInstanceHelper.GetInstanceStringValue (propertyDef, "TypeName", string.Empty);
                foreach (string type in typeNames)
                    {
                    if (string.Equals (type, propertyType))
                        {
                        properties.Add (ECInstanceHelper.GetInstanceStringValue (propertyDef, "Name", string.Empty));
                        }
                    }
                }

            return properties;
            }

        /// <summary>
        /// Gets the classes using struct type of the given name.
        /// </summary>
        /// <param name="typeNames">The names of the types.</param>
        /// <returns>list of class defs that define a struct or struct array of the specified type.</returns>
        private IEnumerable<IECInstance> GetClassesUsingStructType (params string[] typeNames)
            {
            // get results
            List<IECInstance> classDefsUsingType = new List<IECInstance>();
            ECQuery query = this.CreateQueryForClassesWithPropertiesOfType (typeNames);
            using (QueryResults results = this.m_persistenceService.ExecuteQuery (this.m_metaSchemaConnection, query))
                {
                if (null == results)
                    {
                    return classDefsUsingType;
                    }

                foreach (IECInstance classDef in results.ElementsInAllPages)
                    {
                    classDefsUsingType.Add (classDef);
                    }
                }

            return classDefsUsingType;
            }

        /// <summary>
        /// Creates a new query for classes with any number of properties of a given type (type name string).
        /// </summary>
        /// <param name="structTypesToRemove">The struct types to remove.</param>
        /// <returns>ECQuery that will retrieve all the classDef instances that have the specified property types.</returns>
        private ECQuery CreateQueryForClassesWithPropertiesOfType (IEnumerable<string> structTypesToRemove)
            {
            ECQuery query = new ECQuery (this.m_classDefClass);

            AddWhereCriteriaForProperties (query, this.m_propertyTypeProp, structTypesToRemove);
            // All properties, inherited as well as local, are selected so the struct types can be
            // read from the results.
            AddSelectCriteriaForClassProperties (query, false /* select the change tracking attributes? */, false /* get properties instead of local properties */);
            query.SelectClause.SelectAllProperties = true;
            return query;
            }

        /// <summary>
        /// Gets all the instances of type CustomAttributeContainerDef for a given custom attribute classDef.
        /// </summary>
        /// <param name="caClassDef">The CA class def.</param>
        /// <returns>A collection of all the instances of the specified custom attribute.</returns>
        private List<IECInstance> GetCustomAttributesOfClass (IECInstance caClassDef)
            {
            IECClass classInstance = this.GetClassFromClassDef (caClassDef);
            if (null == classInstance)
                {
                throw ThrowingPolicy.Apply (new ECObjectsException.ClassNotFound (caClassDef.InstanceId));
                }

            return this.GetCustomAttributesOfClass (classInstance);
            }

        /// <summary>
        /// Gets all the instances of type CustomAttributeContainerDef for a given custom attribute class.
        /// </summary>
        /// <param name="caClass">The CA class.</param>
        /// <returns>A collection of all the instances of the specified custom attribute.</returns>
        private List<IECInstance> GetCustomAttributesOfClass (IECClass caClass)
            {
            ECQuery query = new ECQuery();
            query.AddSearchClass (caClass);
            query.SelectClause.SelectAllProperties = true;

            using (QueryResults results = this.m_persistenceService.ExecuteQuery (this.m_metaSchemaConnection, query))
                {
                if (null == results)
                    {
                    return new List<IECInstance>();
                    }

                return new List<IECInstance> (results.ElementsInAllPages);
                }
            }

        /// <summary>
        /// Executes the specified query and returns the first result.
        /// </summary>
        /// <param name="query">The query to execute to locate an instance.</param>
        /// <returns>First result, if any.</returns>
        private IECInstance QueryForInstance (ECQuery query)
            {
            using (QueryResults results = this.m_persistenceService.ExecuteQuery (this.m_metaSchemaConnection, query))
                {
                if (null == results || results.Count < 1)
                    {
                    return null;
                    }

                // Returns only the first result; any further matches are ignored.
                return results[0];
                }
            }

        /// <summary>
        /// Modifies the query to add in the change tracking attributes
        /// </summary>
        /// <param name="queryForInstance">The query for instance.</param>
        private void AddChangeTrackingAttributeToQuery (ECQuery queryForInstance)
            {
            QueryRelatedClassSpecifier caClassSpecifier = new QueryRelatedClassSpecifier (this.m_customAttributeContainerHasLocalAttribute, RelatedInstanceDirection.Forward, PreviousNameCollection.ECClass);
            queryForInstance.SelectClause.SelectedRelatedInstances.Add (new RelatedInstanceSelectCriteria (caClassSpecifier, true));
            }

        /// <summary>
        /// Gets a single class def for the specified class, using this session to dramatically increase performance.
        /// </summary>
        /// <param name="schemaFullName">Full name</param>
        /// <param name="className">Name of the class to get the class def for.</param>
        /// <param name="selectProperties">if set to <c>true</c> [select properties].</param>
        /// <param name="onlySelectLocalProperties">if set to <c>false</c> then properties of the class are traversed.</param>
        /// <param name="selectChangeTrackingAttribute">if set to <c>true</c> [set the select criteria to include change tracking attributes].</param>
        /// <returns>
        /// The class def, if found.
        /// </returns>
        /// <exception cref="ECObjectsException.ClassNotFound">Thrown if the containing class is not found in the specified schema.</exception>
        private IECInstance GetClassDef (string schemaFullName, string className, bool selectProperties, bool onlySelectLocalProperties, bool selectChangeTrackingAttribute)
            {
            string classInstanceId = InstanceIdWrapper.CreateInstanceID (schemaFullName, className, string.Empty, this.IsSupplemented(schemaFullName));
            ECQuery query = ECQueryUtility.CreateQueryForInstance (classInstanceId, "ECClassDef");
            // Polymorphic search so that relationship class definitions are also found.
            query.SearchClasses[0].IsPolymorphic = true;
            if (selectProperties)
                {
                AddSelectCriteriaForClassProperties (query, selectChangeTrackingAttribute, onlySelectLocalProperties);
                }
            else if (selectChangeTrackingAttribute)
                {
                this.AddChangeTrackingAttributeToQuery (query);
                }

            IECInstance classDef = this.QueryForInstance (query);
            if (null == classDef)
                {
                throw ThrowingPolicy.Apply (new ECObjectsException.ClassNotFound (className, schemaFullName));
                }

            return classDef;
            }

        /// <summary>
        /// Recursively finds the base and derived classes both with and without a common list of properties using the MetaSchema values in the connection.
        /// </summary>
        /// <param name="classDef">The class instance to find derived classes of.</param>
        /// <param name="includeBaseClasses">if set to <c>true</c> [then also traverse the base classes of classDef].</param>
        /// <param name="derivedPropertiesMustHaveCommonDisplayLabel">if set to <c>true</c> all properties of the classes being returned with matching <c>propertyValues</c> need to have a common display label.</param>
        /// <param name="selectChangeTrackingAttributes">if set to <c>true</c> [select change tracking attributes].</param>
        /// <param name="selectProperties">if set to <c>true</c> [find properties instead of returning just ECClasses].</param>
        /// <param name="onlySelectLocalProperties">If properties are being selected, select only local properties instead of just the properties whose display label match those of the inital query if <c>derivedPropertiesMustHaveCommonDisplayLabel</c> is <c>true</c>.</param>
        /// <param name="stopOnFirstPropertyOverride">If set to <c>true</c> break this branch of the inheritance hierarchy on the first occurrence of the main search property being overriden.</param>
        /// <param name="locatedClasses">A collection of all the class definitions with matching properties.</param>
        /// <param name="propertyNames">The names of the properties whose owner ECClass definitions are being sought.</param>
        private void GetBaseAndDerivedClassesWithCommonPropertiesRecursive (IECInstance classDef, bool includeBaseClasses, bool derivedPropertiesMustHaveCommonDisplayLabel, bool selectChangeTrackingAttributes, bool selectProperties, bool onlySelectLocalProperties, bool stopOnFirstPropertyOverride, ref Dictionary<string, IECInstance> locatedClasses, params string[] propertyNames)
            {
            if (null == locatedClasses)
                {
                locatedClasses = new Dictionary<string, IECInstance>();
                }

            // find all the direct derived classes
            string instanceId = classDef.InstanceId;

            bool shouldPopulateProperties = false;
            ECQuery derivedClassQuery = ECQueryUtility.CreateQueryForDerivedClasses (instanceId, shouldPopulateProperties, ((IECNamedValueContainer)classDef).ClassDefinition.Name);

            if (selectProperties)
                {
                AddSelectCriteriaForClassProperties (derivedClassQuery, selectChangeTrackingAttributes, onlySelectLocalProperties);
                }
            else if (selectChangeTrackingAttributes)
                {
                this.AddChangeTrackingAttributeToQuery (derivedClassQuery);
                }

            // Derived classes are restricted to those whose property carries the same display
            // label and name as the property in this class.
            if (derivedPropertiesMustHaveCommonDisplayLabel && null != propertyNames)
                {
                this.AddDisplayLabelCriteria (derivedClassQuery, classDef.InstanceId, propertyNames);
                }

            this.AddUniqueClassesWithCommonProperty (derivedClassQuery, includeBaseClasses, derivedPropertiesMustHaveCommonDisplayLabel, selectChangeTrackingAttributes, selectProperties, stopOnFirstPropertyOverride, ref locatedClasses, propertyNames);

            // find all the direct base classes
            if (includeBaseClasses)
                {
                ECQuery baseClassQuery = ECQueryUtility.CreateQueryForBaseClasses (classDef.InstanceId, false, "ECClassDef");
                // When property names are given, base classes are filtered to those having one of
                // them; change tracking attributes are then added only through the property
                // selection below.
                if (null != propertyNames)
                    {
                    // we can do significant compression if we provide a property name to search for
                    this.AddWhereCriteriaForProperties (baseClassQuery, this.m_propertyNameProp, propertyNames);
                    }
                else if (selectChangeTrackingAttributes)
                    {
                    // we can always select the attributes that tracks the neccesary information
                    AddChangeTrackingAttributeToQuery (baseClassQuery);
                    }

                if (selectProperties)
                    {
                    AddSelectCriteriaForClassProperties (baseClassQuery, selectChangeTrackingAttributes, true);
                    }

                this.AddUniqueClassesWithCommonProperty (baseClassQuery, includeBaseClasses, derivedPropertiesMustHaveCommonDisplayLabel, selectChangeTrackingAttributes, selectProperties, stopOnFirstPropertyOverride, ref locatedClasses, propertyNames);
                }
            }

        /// <summary>
        /// Adds the where criteria for properties.
        /// </summary>
        /// <param name="queryForBaseClasses">The query for base classes.</param>
        /// <param name="property">The property for which to base the search.</param>
        /// <param name="propertyValues">The property values that the specified property may be.</param>
        private void AddWhereCriteriaForProperties (ECQuery queryForBaseClasses, IECProperty property, IEnumerable<string> propertyValues)
            {
            QueryRelatedClassSpecifier propertyRelatedClass = new QueryRelatedClassSpecifier (this.m_classHasProperty, RelatedInstanceDirection.Forward, this.m_propertyDefClass);
            foreach (string propString in propertyValues)
                {
                RelatedCriterion propertyNameCriterion = new RelatedCriterion (propertyRelatedClass, new WhereCriteria (new PropertyExpression (RelationalOperator.EQ, property, propString)));
                int idx = queryForBaseClasses.WhereClause.Add (propertyNameCriterion);
                // The first criterion has no operator before it; each later one is joined with Or,
                // so a class matches any of the values.
                if (idx > 0)
                    {
                    queryForBaseClasses.WhereClause.SetLogicalOperatorBefore (idx, LogicalOperator.OR);
                    }
                }
            }

        /// <summary>
        /// Adds the unique classes with common property to the locatedClasses collection.
        /// </summary>
        /// <param name="queryForDerivedClasses">The query for derived classes.</param>
        /// <param name="includeBaseClasses">if set to <c>true</c> [include base classes].</param>
        /// <param name="derivedPropertiesMustHaveCommonDisplayLabel">if set to <c>true</c> [derived properties must have common display label].</param>
        /// <param name="selectChangeTrackingAttributes">if set to <c>true</c> [select change tracking attributes].</param>
        /// <param name="selectProperties">if set to <c>true</c> [select properties].</param>
        /// <param name="stopOnFirstPropertyOverride">If set to <c>true</c> break this branch of the inheritance hierarchy on the first occurrence of the main search property being overriden.</param>
        /// <param name="locatedClasses">The located classes.</param>
        /// <param name="propertyNames">The property names.</param>
        private void AddUniqueClassesWithCommonProperty (ECQuery queryForDerivedClasses, bool includeBaseClasses, bool derivedPropertiesMustHaveCommonDisplayLabel, bool selectChangeTrackingAttributes, bool selectProperties, bool stopOnFirstPropertyOverride, ref Dictionary<string, IECInstance> locatedClasses, string[] propertyNames)
            {
            using (QueryResults results = this.m_persistenceService.ExecuteQuery (this.m_metaSchemaConnection, queryForDerivedClasses))
                {
                if (null != results)
                    {
                    foreach (IECInstance resultInstance in results.ElementsInAllPages)
                        {
                        // When stopOnFirstPropertyOverride is set, a class that redefines the
                        // property locally ends its branch, and its subclasses are not visited.
                        if (!stopOnFirstPropertyOverride || !this.ClassOverridesProperty (resultInstance, propertyNames))
                            {
                            // The dictionary check stops the recursion from looping when base and
                            // derived traversal reach the same class twice.
                            if (!locatedClasses.ContainsKey (resultInstance.InstanceId))
                                {
                                locatedClasses.Add (resultInstance.InstanceId, resultInstance);

                                // Recursive calls always select only local properties, whatever
                                // the top-level call asked for.
                                this.GetBaseAndDerivedClassesWithCommonPropertiesRecursive (resultInstance, includeBaseClasses, derivedPropertiesMustHaveCommonDisplayLabel, selectChangeTrackingAttributes, selectProperties, true, stopOnFirstPropertyOverride, ref locatedClasses, propertyNames);
                                }
                            }
                        }
                    }
                }
            }

        private bool ClassOverridesProperty (IECInstance classToAdd, string[] propertyNames)
            {
            IEnumerable<IECInstance> propertyDefs = classToAdd.GetRelationshipInstances().GetRelatedInstances (this.m_classHasLocalProperty, RelatedInstanceDirection.Forward, this.m_propertyDefClass);
            foreach (IECInstance propertyDef in propertyDefs)
                {
                foreach (string prop in propertyNames)
                    {
                    if (string.Equals (prop, ECInstanceHelper.GetInstanceStringValue (propertyDef, "Name", string.Empty)))
                        {
                        return true;
                        }
                    }
                }

            return false;
            }

        /// <summary>
        /// Add the select criteria for the class properties to the query.
        /// </summary>
        /// <param name="queryForDerivedClasses">The query for derived classes.</param>
        /// <param name="selectChangeTrackingAttributes">if set to <c>true</c> [then select the change tracking attributes].</param>
        /// <param name="onlySelectLocalProperties">if set to <c>false</c> [then select all properties].</param>
        private void AddSelectCriteriaForClassProperties (ECQuery queryForDerivedClasses, bool selectChangeTrackingAttributes, bool onlySelectLocalProperties)
            {
            QueryRelatedClassSpecifier propertyClassSpecifier = null;
            if (onlySelectLocalProperties)
                {
                propertyClassSpecifier = new QueryRelatedClassSpecifier (this.m_classHasLocalProperty, RelatedInstanceDirection.Forward, this.m_propertyDefClass);
                }
            else
                {
                propertyClassSpecifier = new QueryRelatedClassSpecifier (this.m_classHasProperty, RelatedInstanceDirection.Forward, this.m_propertyDefClass);
                }

            RelatedInstanceSelectCriteria classHasLocalPropertyCriteria = new RelatedInstanceSelectCriteria (propertyClassSpecifier, true);
            if (selectChangeTrackingAttributes)
                {
                QueryRelatedClassSpecifier caClassSpecifier = new QueryRelatedClassSpecifier (this.m_customAttributeContainerHasLocalAttribute, RelatedInstanceDirection.Forward, PreviousNameCollection.ECClass);
                classHasLocalPropertyCriteria.SelectedRelatedInstances.Add (new RelatedInstanceSelectCriteria (caClassSpecifier, true));
                }

            queryForDerivedClasses.SelectClause.SelectedRelatedInstances.Add (classHasLocalPropertyCriteria);
            }

        /// <summary>
        /// Adds the display label criteria to the derived class query.
        /// </summary>
        /// <param name="queryForDerivedClasses">The query for derived classes.</param>
        /// <param name="classInstanceId">The class instance id.</param>
        /// <param name="propertyNames">The property names.</param>
        private void AddDisplayLabelCriteria (ECQuery queryForDerivedClasses, string classInstanceId, params string[] propertyNames)
            {
            foreach (string propertyName in propertyNames)
                {
                // find the display label of the above property
                string propertyInstanceId = InstanceIdWrapper.CreateInstanceID (classInstanceId, propertyName);
                ECQuery newQuery = QueryHelper.CreateQueryForInstanceId (this.m_propertyDefClass, propertyInstanceId, true);

                IECInstance propertyDef = this.QueryForInstance (newQuery);
                string displayLabel = string.Empty;
                IECPropertyValue displayLabelValue = propertyDef["DisplayLabel"];
                // A missing display label falls back to the property name, which matches how
                // labels are compared in the criterion below.
                displayLabel = displayLabelValue.IsNull ? propertyDef["Name"].StringValue : displayLabelValue.StringValue;

                // add display label traversal of the class hierarchy - NOTE: this creates false positives!
                QueryRelatedClassSpecifier descendantPropertyClassSpecifier = new QueryRelatedClassSpecifier (this.m_classHasProperty, RelatedInstanceDirection.Forward, this.m_propertyDefClass);
                RelatedCriterion displayLabelCriterion = new RelatedCriterion (descendantPropertyClassSpecifier, new WhereCriteria (new PropertyExpression (RelationalOperator.EQ, this.m_propertyDisplayLabelProp, displayLabel)));

                displayLabelCriterion.RelatedWhereCriteria.Add (new PropertyExpression (RelationalOperator.EQ, this.m_propertyNameProp, propertyName));

                queryForDerivedClasses.WhereClause.Add (displayLabelCriterion);
                }
            }

        /// <summary>
        /// Gets the property defs.
        /// </summary>
        /// <param name="classesWithProperties">The classes with properties.</param>
        /// <param name="propertyNames">The property names.</param>
        /// <returns>The property defs.</returns>
        private IEnumerable<IECInstance> GetPropertyDefs (IEnumerable<IECInstance> classesWithProperties, params string[] propertyNames)
            {
            Dictionary<string, IECInstance> locatedClassDefs = new Dictionary<string, IECInstance>();
            foreach (IECInstance classWithProperty in classesWithProperties)
                {
                IEnumerable<IECInstance> propertyDefs = classWithProperty.GetRelationshipInstances().GetRelatedInstances (this.m_classHasLocalProperty, RelatedInstanceDirection.Forward, this.m_propertyDefClass);
                foreach (IECInstance propertyDef in propertyDefs)
                    {
                    foreach (string propertyName in propertyNames)
                        {
                        // The break stops a single property definition from being added twice when
                        // the same name is passed twice.
                        if (propertyDef["Name"].StringValue == propertyName)
                            {
                            // Two classes sharing one property definition instance would add the
                            // same id twice and throw.
                            locatedClassDefs.Add (propertyDef.InstanceId, propertyDef);
                            break;
                            }
                        }
                    }
                }

            return locatedClassDefs.Values;
            }

        /// <summary>
        /// Gets the local property defs, noting that a class property def may have a base with the same name, and simply Local won't always get the one with the result you expect.
        /// </summary>
        /// <param name="classDef">The class def whose properties are being found.</param>
        /// <param name="propertyName">Name of the local property, if only retrieving one property.</param>
        /// <param name="selectChangeTrackingAttributes">if set to <c>true</c> [then also retrieve the change tracking attributes].</param>
        /// <returns>local property instances.</returns>
        private List<IECInstance> GetLocalPropertyInstances (IECInstance classDef, string propertyName, bool selectChangeTrackingAttributes)
            {
            List<IECInstance> foundInstances = new List<IECInstance>();

            ECQuery propertyDefQuery = ECQueryUtility.CreateQueryForLocalClassProperties (classDef.InstanceId);
            if (selectChangeTrackingAttributes)
                {
                this.AddChangeTrackingAttributeToQuery (propertyDefQuery);
                }

            if (!string.IsNullOrEmpty (propertyName))
                {
                propertyDefQuery.WhereClause.Add (new PropertyExpression (RelationalOperator.EQ, this.m_propertyNameProp, propertyName));
                }

            // need to collect only unique instances
            Dictionary<string, IECInstance> foundNameInstances = new Dictionary<string, IECInstance>();

            using (QueryResults results = this.m_persistenceService.ExecuteQuery (this.m_metaSchemaConnection, propertyDefQuery))
                {
                if (null == results)
                    {
                    return foundInstances;
                    }

                foreach (IECInstance resultInstance in results.ElementsInAllPages)
                    {
                    // Add throws on a duplicate id, so the query must return each local property
                    // only once.
                    foundNameInstances.Add (resultInstance.InstanceId, resultInstance);
                    }
                }

            foundInstances.AddRange (foundNameInstances.Values);

            // this will find localProperties, regardless of whether or not they override a base property with the same value
            return foundInstances;
            }

        /// <summary>
        /// Commits the instances to the repository in a change set with the specified state.
        /// </summary>
        /// <param name="instancesToCommit">The instances to commit.</param>
        /// <param name="instanceState">State of the instances.</param>
        private void CommitInstances (IEnumerable<IECInstance> instancesToCommit, ChangeSetElementState instanceState)
            {
            using (ChangeSet changes = new ChangeSet())
                {
                foreach (IECInstance instanceToCommit in instancesToCommit)
                    {
                    changes.Add (instanceToCommit, instanceState);
                    }

                this.CommitChangeSet (changes);
                }
            }

        /// <summary>
        /// Removes the instance from the repository.
        /// </summary>
        /// <param name="instanceToRemove">The instance to remove.</param>
        private void RemoveInstance (IECInstance instanceToRemove)
            {
            using (ChangeSet changes = new ChangeSet())
                {
                changes.Add (instanceToRemove, ChangeSetElementState.Deleted);
                this.CommitChangeSet (changes);
                }
            }

        /// <summary>
        /// Commits a change set to the persistence storage for the ChangeTrackingSchemaEditor.
        /// </summary>
        /// <param name="changeSet">The change set to commit.</param>
        private void CommitChangeSet (ChangeSet changeSet)
            {
            this.m_persistenceService.CommitChangeSet (this.m_metaSchemaConnection, changeSet);
            }

        #endregion Recursive Queries

        #region Instance Utilities

        /// <summary>
        /// Combines the name of the specified instance's schema, namespace prefix and class,
        /// </summary>
        /// <param name="removedClass">The class to combine the full name and namespace prefix of.</param>
        /// <param name="schemaNamespaceMap">The map of schema names to namespace prefix values.</param>
        /// <returns>
        /// The combined name of the class, schema and namespace prefix.
        /// </returns>
        private string ConstructTypeName (IECInstance removedClass, ref Dictionary<string, string> schemaNamespaceMap)
            {
            string fullTrimmedSchemaName = ECInstanceHelper.GetInstanceStringValue (removedClass, "Schema", string.Empty);

            // TrimSchemaName
            string trimmedSchemaName;
            int ignore;
            Bentley.ECObjects.ECObjects.ParseFullSchemaName (out trimmedSchemaName, out ignore, out ignore, fullTrimmedSchemaName);

            string namespacePrefix = null;
            // The namespace prefix is cached per schema name, so each schema definition is queried
            // once during a removal.
            if (!schemaNamespaceMap.TryGetValue (trimmedSchemaName, out namespacePrefix))
                {
                // try to get the struct's namespacePrefix:name from the SchemaDef
                // locate the schemaInstance instance
                ECQuery schemaQuery = new ECQuery (this.m_schemaDefClass);
                PropertyExpression schemaFilter = new PropertyExpression (RelationalOperator.EQ, this.m_schemaNameProp, trimmedSchemaName);
                schemaQuery.WhereClause.Add (schemaFilter);
                schemaQuery.SelectClause.SelectAllProperties = true;

                IECInstance schemaInstance = this.QueryForInstance (schemaQuery);
                if (null == schemaInstance)
                    {
                    throw ThrowingPolicy.Apply (new ECObjectsException.SchemaNotFound (trimmedSchemaName, "MetaSchemaPlugin"));
                    }

                namespacePrefix = ECInstanceHelper.GetInstanceStringValue (schemaInstance, "NameSpacePrefix", string.Empty);

                // we need the old schema's namespace prefix since old values must still be read.
                schemaNamespaceMap.Add (trimmedSchemaName, namespacePrefix);
                }

            // Struct property types are stored as prefix:class, for example "abc:Point" for class
            // Point in a schema with prefix "abc".
            return namespacePrefix + ":" + ECInstanceHelper.GetInstanceStringValue (removedClass, "Name", string.Empty);
            }

        /// <summary>
        /// Gets the ECClass from persistent storage if it exists, using the underlying local structure if possible..
        /// </summary>
        /// <param name="caClassDef">The CA class def.</param>
        /// <returns>The located ECClass.</returns>
        /// <exception cref="ECObjectsException.ClassNotFound">Thrown if the containing class is not found in the specified schema.</exception>
        /// <exception cref="ECObjectsException.SchemaNotFound">Thrown if the schemaFullName is not found.</exception>
        private IECClass GetClassFromClassDef (IECInstance caClassDef)
            {
            string fullSchemaName = ECInstanceHelper.GetInstanceStringValue (caClassDef, "Schema", string.Empty);
            // Only primary schemas are searched, so a class defined in a supplemental is not
            // found.
            SchemaGraphNode node = this.m_schemaGraphNodes[fullSchemaName];
            if (null == node)
                {
                throw ThrowingPolicy.Apply (new ECObjectsException.SchemaNotFound (fullSchemaName, "ChangeTrackingSchemaEditor"));
                }

            IECSchema schema = node.PrimarySchema;
            string className = ECInstanceHelper.GetInstanceStringValue (caClassDef, "Name", string.Empty);
            IECClass classInstance = schema[className];
            if (null == classInstance)
                {
                throw ThrowingPolicy.Apply (new ECObjectsException.ClassNotFound (className, fullSchemaName));
                }

            return classInstance;
            }

        /// <summary>
        /// Determines whether or not the specified classDef is a struct by examining the flag in its instance.
        /// </summary>
        /// <param name="classDef">The class instance to examine.</param>
        /// <returns>True if the class is a structure, false otherwise.</returns>
        private static bool IsStructClass (IECInstance classDef)
            {
            return ECInstanceHelper.GetInstanceBoolValue (classDef, "IsStruct", false);
            }

        /// <summary>
        /// Determines whether or not the specified classDef is a custom attribute, by examining the flag in its instance.
        /// </summary>
        /// <param name="classDef">The class instance to examine.</param>
        /// <returns>True if the class is a custom attribute, false otherwise.</returns>
        private static bool IsCustomAttributeClass (IECInstance classDef)
            {
            return ECInstanceHelper.GetInstanceBoolValue (classDef, "IsCustomAttributeClass", false);
            }

        /// <summary>
        /// If the given schema is a primary schema with supplementals, this value will be true.
        /// </summary>
        /// <param name="schemaFullName">Full name of the schema.</param>
        /// <returns>
        /// True if there are supplemental schemas that have a 1-1 relationship to this primary schema.
        /// </returns>
        private bool IsSupplemented (string schemaFullName)
            {
            bool isSupplemented = false;
            // An unknown schema name yields false, because TryGetValue leaves the default value.
            this.m_schemaIsSupplemented.TryGetValue (schemaFullName, out isSupplemented);
            return isSupplemented;
            }

        /// <summary>
        /// Indicates whether the specified schema full name denotes a supplemental schema.
        /// </summary>
        /// <param name="schemaFullName">Full name of the schema.</param>
        /// <returns>
        /// True if the schema full name contains the supplemental marker.
        /// </returns>
        private static bool IsSupplemental (string schemaFullName)
            {
            // Supplemental status is decided only by this marker in the full name, so a primary
            // schema whose name contains it is treated as supplemental.
            return schemaFullName.Contains ("_Supplemental_");
            }

        /// <summary>
        /// Records the element as newly created in its previous names tracking attribute.
        /// </summary>
        /// <param name="newElement">The new element to add tracking data for.</param>
        /// <param name="schemaFullNameKey">The schema full name key.</param>
        /// <returns>
        /// The previousNames custom attribute instance that should be inserted into the schema libraries containing the newElement container.
        /// </returns>
        private IECInstance SetAsNewEntry (IECInstance newElement, string schemaFullNameKey)
            {
            bool ignored;
            return SetPreviousNamesEntry (newElement, true, schemaFullNameKey, string.Empty, out ignored);
            }

        /// <summary>
        /// Gets the custom attribute instance in <c>renamedElement</c> that tracks the previous name at the time of editing.
        /// </summary>
        /// <param name="renamedElement">The renamed CA instance.</param>
        /// <param name="isNewElement">if set to <c>true</c> [is new element].</param>
        /// <param name="schemaFullNameKey">The schema full name key.</param>
        /// <param name="oldName">The old name of the element.</param>
        /// <param name="previousNamesArrayCreated">if set to <c>true</c> then the previous names array was created.</param>
        /// <returns>The previousNames custom attribute instance that should be inserted into the schema libraries containing the renamedElement container.</returns>
        private IECInstance SetPreviousNamesEntry (IECInstance renamedElement, bool isNewElement, string schemaFullNameKey, string oldName, out bool previousNamesArrayCreated)
            {
            previousNamesArrayCreated = false;

            // create the PreviousNames custom attribute only if doesn't exist
            List<IECInstance> previousNameArray = new List<IECInstance> (renamedElement.GetRelationshipInstances().GetRelatedInstances (this.m_customAttributeContainerHasLocalAttribute, RelatedInstanceDirection.Forward, PreviousNameCollection.ECClass));

            IECInstance previousNamesInstance = null;

            // don't create a CA that already exists - some issue with equals and PrimitiveValues not being equal
            if (previousNameArray.Count == 1)
                {
                previousNamesInstance = previousNameArray[0];
                }
            else
                {
                string customAttributeInstanceId = renamedElement.InstanceId;
                // In SupplementalSchema mode the tracking attribute is placed in a change tracking
                // supplemental rather than on the element's own schema; supplemental schema
                // definitions keep their own id.
                if (this.AttributeSaveLocation == TrackingAttributeSaveLocation.SupplementalSchema && this.RenamedElementIsNotASupplementalSchema(renamedElement))
                    {
                    // supplementals will also use the supplemental schema; need to get the ID for the PersistenceManager to create
                    string supplementalSchemaFullName;
                    string trimmedSchemaName;
                    string className;
                    string propertyName;
                    InstanceIdWrapper.ParseInstanceID (renamedElement.InstanceId, out trimmedSchemaName, out className, out propertyName);
                    bool trackingSupplementalCreated;
                    this.ObtainTrackingSupplementalFullName (trimmedSchemaName, out supplementalSchemaFullName, out trackingSupplementalCreated);
                    
                    // A supplemental created just now can leave the element with an unsupplemented
                    // id, so the id is switched before the attribute id is built from it.
                    if (trackingSupplementalCreated)
                        {
                        // the instanceID will probably be supplemented already, but there are exceptions
                        MakeIdSupplemented (renamedElement);
                        }

                    customAttributeInstanceId = InstanceIdWrapper.CreateInstanceID (supplementalSchemaFullName, className, propertyName, true);
                    }

                // ECPersistenceUtility will find or create as needed
                previousNamesInstance = ECPersistenceUtility.CreateCustomAttribute (this.m_session, customAttributeInstanceId, PreviousNameCollection.ECClass);
                previousNamesArrayCreated = true;
                }

            PreviousNameCollection previousNames = new PreviousNameCollection (previousNamesInstance);
            previousNames.AddPreviousNameEntry (oldName, schemaFullNameKey, isNewElement);

            return previousNamesInstance;
            }

        /// <summary>
        /// Determines whether the metaInstance does not define an ECSupplementalSchemaDef.
        /// </summary>
        /// <param name="renamedElement">The meta-instance, an instance of some class in MetaSchema.01.00 / ECSchema.01.00.</param>
        /// <returns>
        /// True if the metaInstance is not of class ECSupplementalSchemaDef.
        /// </returns>
        private bool RenamedElementIsNotASupplementalSchema (IECInstance renamedElement)
            {
            return (!ECClassHelper.AreEqual (this.m_supplementalSchemaDefClass, ((IECNamedValueContainer)renamedElement).ClassDefinition));
            }

        /// <summary>
        /// Makes the EC supplemental id.
        /// </summary>
        /// <param name="ecInstance">The EC instance.</param>
        private static void MakeIdSupplemented (IECInstance ecInstance)
            {
            // Only a leading "N" prefix is replaced with "S"; ids with any other prefix are left
            // unchanged.
            if (ecInstance.InstanceId.StartsWith ("N", StringComparison.OrdinalIgnoreCase))
                {
                // TrimStart removes every leading 'N', not just the first one.
                ecInstance.InstanceId = "S" + ecInstance.InstanceId.TrimStart ('N');
                }
            }

        /// <summary>
        /// Finds or creates the :change tracking supplemental for the schemaFullName name suppeld.
        /// </summary>
        /// <param name="schemaFullName">Full name of the schema to create a supplemental for.</param>
        /// <param name="trackingSupplementalFullName">Full name of the supplemental schema to add to the schema.</param>
        /// <param name="trackingSupplementalCreated">If set to <c>true</c> [then the change tracking supplemental was created. Use this as a kludge to find out if the schemaId needs to be converted from MakeIdSupplemental.]</param>
        private void ObtainTrackingSupplementalFullName (string schemaFullName, out string trackingSupplementalFullName, out bool trackingSupplementalCreated)
            {
            string primarySchemaName;
            int versionMajor;
            int versionMinor;
            Bentley.ECObjects.ECObjects.ParseFullSchemaName (out primarySchemaName, out versionMajor, out versionMinor, schemaFullName);

            string trackingSupplementalName = ECSchemaHelper.ConstructSupplementalSchemaName (primarySchemaName, this.m_changeTrackingSupplementalNamePostFix);
            // The tracking supplemental is always version 01.00, whatever version the primary
            // schema has.
            trackingSupplementalFullName = Bentley.ECObjects.ECObjects.FormatFullSchemaName (trackingSupplementalName, 1, 0);

            // if the :ChangeTracking supplemental schema is already in the repository, use its ID for the new SchemaHasPreviousName ECCA
            // but we need to make sure it is not already known, else we will overwrite an existing instance.
            ECClassEditorWorkspace classEditorWorkspace = this.GetClassEditorWorkspace();

            IECSchema trackingSupplementalSchema = classEditorWorkspace.GetSchemaFromWholeList (trackingSupplementalFullName);
            if (null == trackingSupplementalSchema)
                {
                // if not, we need to make a new :ChangeTracking supplemental; the instanceID is the same as schema in the library
                trackingSupplementalCreated = true;

                trackingSupplementalSchema = ECSchemaHelper.ConstructSupplementalSchema (trackingSupplementalName, 1, 0, trackingSupplementalName, this.m_changeTrackingSupplementalPrecedence, this.m_changeTrackingSupplementalNamePostFix, false, primarySchemaName, versionMajor, versionMinor);

                // set the schema as supplementing schemaFullName.
                classEditorWorkspace.AddSupplementalsToSchema (schemaFullName, trackingSupplementalSchema);
                // Marking the primary as supplemented changes how later instance ids for it are
                // built, and the stale flag makes SchemaGraph rebuild from the workspace.
                this.m_schemaIsSupplemented[schemaFullName] = true;
                this.m_schemaGraphStale = true;
                }
            else
                {
                trackingSupplementalCreated = false;
                }
            }

        /// <summary>
        /// Gets the ECClassEditorWorkspace of the current connection's session.
        /// </summary>
        /// <returns>A non-null ECClassEditorWorkspace.</returns>
        private ECClassEditorWorkspace GetClassEditorWorkspace ()
            {
            // The workspace lives in the session of the connection, so both constructors reach it
            // the same way.
            ECClassEditorWorkspace workspace = this.m_metaSchemaConnection.Session["ECClassEditorWorkspaceKey"] as ECClassEditorWorkspace;

            if (null == workspace)
                {
                throw ThrowingPolicy.Apply (new ProgrammerException ("Failed to find the ECClassEditorWorkspace for the current MetaSchemaPlugin connection."));
                }

            return workspace;
            }

        #endregion Instance Utilities

        #endregion private helper methods
        }
    }

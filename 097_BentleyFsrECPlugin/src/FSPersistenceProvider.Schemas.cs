using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Transformation;
using SchemaGraphNode = Bentley.ECObjects.Transformation.SchemaGraphNode;
using Bentley.ECObjects.Units;
using Bentley.ECObjects.XML;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence;
using Bentley.Exceptions;
using Bentley.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using Bentley.ECSystem;
using Bentley.ECSystem.Logging;
using Bentley.EC.Plugin;
using Bentley.ECObjects.Standards;

using String = System.String;

namespace Bentley.FsrECPlugin
    {
    /// <summary>
    /// Provides persistence services implemented in a FSR(File System Repository).
    /// </summary>
    /// <remarks>
    /// FSR is an abbreviation for File System Repository.
    /// </remarks>
    public partial class FSPersistenceProvider : PersistenceProvider
        {
        #region Private members

        // Note that we only use one schema map: the SupplementalSchemaMap. Even if the schema requiring the
        // unit supplementation does not contain any units, it may declare supplemental properties that do
        // reference units. Since the unit supplementation can produce a supplemental schema that is
        // c-schema incompatible with the original, we have only one supplementation model.
        private void UpdateSchemaGraph
            (
            RepositoryConnection connection,
            SchemaGraphNodeDictionary sourceSchemas,
            SchemaGraphNodeDictionary targetSchemas,
            SchemaMapCollection schemaMaps,
            bool deleteSchemasMarkedForDeletion,
            String path
            )
            {
            // Cache the instances to improve the performance of transformation
            InstanceCache instanceCache = InstanceCache.GetInstance (connection);

            // We will need to remove the old source schemas once the transform is done
            List<string> schemaFullNamesMarkedForDeletion = new List<string>();

            // Iterate over the target schemas and write those marked for add and in turn their associated supplemental schemas
            SupplementedSchemaBuilder builder = new SupplementedSchemaBuilder();
            // Maps are processed in collection order. A relationship whose endpoints live in
            // another schema can only resolve them if that schema's map came earlier.
            foreach (IECSchemaMap map in schemaMaps)
                {
                SchemaMap schemaMap = (SchemaMap) map;
                // Any Undefined map aborts the whole update. Maps before it may already have been
                // written to disk, because each one is flushed on its own.
                if (MappingType.Undefined == schemaMap.MappingType)
                    {
                    throw ThrowingPolicy.Apply (new ProgrammerException ("UpdateSchema failed because there was an undefined schema mapping."));
                    }
                else if (MappingType.Exclude != schemaMap.MappingType && (MappingType.UseSourceSchema != schemaMap.MappingType || schemaMap.RequiresTransform))
                    {
                    // A transform into a schema with the same full name would overwrite the source
                    // schema file and then delete it as "old", so this combination is rejected up
                    // front.
                    if (schemaMap.RequiresTransform && schemaMap.SourceSchemaFullName == schemaMap.TargetSchemaFullName)
                        {
                        throw ThrowingPolicy.Apply (new ProgrammerException (
                            String.Format (CultureInfo.CurrentCulture, "UpdateSchema failed because the schema '{0}' requires transformation but the source and target have the same name and version.", schemaMap.SourceSchemaFullName)));
                        }

                    // Archived mappings write nothing and transform nothing. Their source schema
                    // is only removed, and only when the caller asked for deletion.
                    if (MappingType.MapToArchivedSchema == schemaMap.MappingType)
                        {
                        if (deleteSchemasMarkedForDeletion)
                            schemaFullNamesMarkedForDeletion.Add (schemaMap.SourceSchemaFullName);
                        }
                    else
                        {
                        // The target schema is written to disk before instances are transformed,
                        // so the written instances always have their schema file present.
                        IECSchema target = SerializeAndSupplementTargetSchema (connection, targetSchemas, path, builder, schemaMap);
                        // The returned schema is the supplemented one when supplementals exist.
                        // Target classes are therefore resolved against the merged schema,
                        // including supplemental properties.
                        IECSchema source = ObtainSourceSchema (connection, sourceSchemas, schemaMap.SourceSchemaFullName);
                        // Relationship instances are transformed after ordinary instances, because
                        // GetTransformedInstance looks up the already-transformed endpoints in the
                        // cache by target class and instance id.
                        TransformInstances (instanceCache, schemaMap, schemaMaps, target, source);
                        TransformRelationshipInstances (instanceCache, schemaMap, schemaMaps, target, source);
                        // The source is queued for deletion even when
                        // deleteSchemasMarkedForDeletion is false. After a transform its instances
                        // have moved to the target schema.
                        schemaFullNamesMarkedForDeletion.Add (source.FullName);

                        // We do everything in memory so we do not run out of scope if there are many parent instances with many children.
                        instanceCache.Write ();
                        }
                    }
                }

            // We no longer need to cache instances so we can remove the cache.
            InstanceCache.ClearInstanceCache (connection);

            // Delete schemas and instances marked for deletion
            foreach (String fullName in schemaFullNamesMarkedForDeletion)
                {
                // Deletion runs last so that every map can still read any source schema during
                // transformation. A schema listed twice finds nothing left to delete the second
                // time.
                DeleteSchemaAndInstances (path, fullName, true);
                }
            }

        private static void TransformInstances(InstanceCache cache, SchemaMap map, SchemaMapCollection schemaMaps, IECSchema targetSchema, IECSchema sourceSchema)
            {
            foreach (ClassMap classMap in map.ClassMappings)
                {
                if (MappingType.Undefined == classMap.MappingType)
                    {
                    throw ThrowingPolicy.Apply (new ProgrammerException ("UpdateSchema failed because there was an undefined ClassMap for the schema " + map.SourceSchemaFullName));
                    }
                else if (MappingType.Exclude != classMap.MappingType)
                    {
                    // First get the source class
                    IECClass sourceClass = sourceSchema.GetClass (classMap.SourceClassName);
                    if (null == sourceClass)
                        throw ThrowingPolicy.Apply (new ECObjectsException.ClassNotFound (classMap.SourceClassName, map.SourceSchemaFullName));
                        
                    // If we are doing an import and delete, we should delete the instances of this type
                    if (MappingType.MapToArchivedClass == classMap.MappingType)
                        cache.RemoveInstancesOfClass (sourceClass);

                    // Second get the source instances
                    SortedList<string, IECInstance> sourceInstances = cache.Get (sourceClass);
                    // An empty or missing set of source instances skips the target class lookup. A
                    // missing target class is only an error when there is data to move.
                    if (null != sourceInstances && sourceInstances.Count > 0)
                        {
                        // If we are mapping to the target then we need to create it in what is now the target schema
                        IECClass targetClass = targetSchema.GetClass (classMap.TargetClassName);
                        if (null == targetClass)
                            throw ThrowingPolicy.Apply (new ECObjectsException.ClassNotFound (classMap.TargetClassName, map.TargetSchemaFullName));
       
                        // We copy the collection to a list because transformation adds and removes instances from the instance cache.
                        List<IECInstance> instancesToTransform = new List<IECInstance>(sourceInstances.Values);
                        // The loop runs over a snapshot because Set and RemoveInstance change the
                        // cache's collection for this class while iterating. Enumerating the live
                        // collection would fail or skip instances.
                        foreach (IECInstance sourceInstance in instancesToTransform)
                            {
                            // Third target instance must be created
                            IECInstance targetInstance = targetClass.CreateInstance();

                            // Fourth transform
                            InstanceTransformation.Transform(classMap, sourceInstance, targetInstance, schemaMaps, true);

                            // Fifth write
                            cache.Set (targetInstance);
                            
                            // Sixth erase the old instance
                            cache.RemoveInstance (sourceInstance);
                            }
                        }
                    }
                }
            }
        
        private static void TransformRelationshipInstances(InstanceCache cache, SchemaMap map, SchemaMapCollection schemaMaps, IECSchema targetSchema, IECSchema sourceSchema)
            {
            foreach (ClassMap classMap in map.RelationshipMappings)
                {
                if (MappingType.Undefined == classMap.MappingType)
                    {
                    throw ThrowingPolicy.Apply (new ProgrammerException ("UpdateSchema failed because there was an undefined ClassMap for the schema " + map.SourceSchemaFullName));
                    }
                else if (MappingType.Exclude != classMap.MappingType)
                    {
                    // First try to get the source relationship class
                    IECRelationshipClass sourceRelationshipClass = sourceSchema.GetClass (classMap.SourceClassName) as IECRelationshipClass;
                    if (null == sourceRelationshipClass)
                        throw ThrowingPolicy.Apply (new ECObjectsException.ClassNotFound (classMap.SourceClassName, map.SourceSchemaFullName));
                        
                    // If we are doing an import and delete, we should delete the instances of this type
                    if (MappingType.MapToArchivedClass == classMap.MappingType)
                        cache.RemoveInstancesOfClass (sourceRelationshipClass);

                    // Try to get the source relationship instance
                    ICollection<IECInstance> sourceRelationshipInstances = cache.GetRelationshipInstances (sourceRelationshipClass);
                    if (null != sourceRelationshipInstances && sourceRelationshipInstances.Count > 0)
                        {
                        // If we are mapping to the target then we need to create it in what is now the target schema
                        IECRelationshipClass targetClass = targetSchema.GetClass (classMap.TargetClassName) as IECRelationshipClass;
                        if (null == targetClass)
                            throw ThrowingPolicy.Apply (new ECObjectsException.ClassNotFound (classMap.TargetClassName, map.TargetSchemaFullName));
       
                        // We copy the collection to a list because transformation adds and removes instances from the instance cache.
                        List<IECInstance> relationshipInstancesToTransform = new List<IECInstance> (sourceRelationshipInstances);
                        foreach (IECInstance relationshipInstance in relationshipInstancesToTransform)
                            {
                            IECRelationshipInstance sourceRelationshipInstance = relationshipInstance as IECRelationshipInstance;

                            IECRelationshipInstance targetInstance = targetClass.CreateInstance() as IECRelationshipInstance;
                            InstanceTransformation.Transform(classMap, relationshipInstance, targetInstance, schemaMaps, true);
                            
                            // Our new instance will point at the instances in our new schema.
                            targetInstance.Source = GetTransformedInstance (sourceRelationshipInstance.Source, schemaMaps, cache);
                            // Each endpoint is resolved separately. An endpoint whose schema or
                            // class has no mapping keeps pointing at the original instance.
                            targetInstance.Target = GetTransformedInstance (sourceRelationshipInstance.Target, schemaMaps, cache);

                            cache.Set (targetInstance);
                            cache.RemoveInstance (relationshipInstance);
                            }
                        }
                    }
                }
            }

        private static IECInstance GetTransformedInstance (IECInstance untransformedInstance, SchemaMapCollection schemaMaps, InstanceCache cache)
            {
            IECSchemaMap map = null;
            // If the endpoint's schema has no map, the schema is not being updated, so the
            // untransformed instance is still the current one.
            if (!schemaMaps.TryGetMapWithSourceSchemaName (untransformedInstance.ClassDefinition.Schema.FullName, out map))
                return untransformedInstance;

            // We are sure we see all instances because we transform instances in order.
            ClassMap classMap = map.GetClassMapping (untransformedInstance.ClassDefinition.Name);
            if (null == classMap)
                return untransformedInstance;

            // Return the transformed instance.
            return cache.GetInstance (((SchemaMap) map).TargetSchema[classMap.TargetClassName], untransformedInstance.InstanceId);
            }
        
        private static IECSchema SerializeAndSupplementTargetSchema(RepositoryConnection connection, SchemaGraphNodeDictionary targetSchemas, String path, SupplementedSchemaBuilder builder, SchemaMap map)
            {
            SchemaGraphNode targetSchema = targetSchemas[map.TargetSchemaFullName];
            if (null == targetSchema)
                throw ThrowingPolicy.Apply (new ECObjectsException.SchemaNotFound (map.TargetSchemaFullName));

            // Standard schemas are still supplemented and mapped below. Only their files are kept
            // out of the repository folder.
            Boolean isStandardClassAndShouldNotBeSerialized = StandardSchemas.SchemaShouldNotBeImported (targetSchema.PrimarySchema.FullName);

            if (!isStandardClassAndShouldNotBeSerialized)
                SaveSchemaToDisk (connection, path, targetSchema.PrimarySchema, "UpdateSchema");

            IECSchema supplementedSchema = null;
            if (targetSchema.HasSupplementalSchema)
                {
                supplementedSchema = builder.BuildSchema (targetSchema.PrimarySchema, targetSchema.SupplementalSchemas);

                // Make sure we remember the supplementation.
                SupplementalSchemaMap supplementalMap = SupplementalSchemaMap.GetInstance(connection);
                // The supplemental mapping is recorded on the connection whether or not the files
                // are written. This is the single SupplementalSchemaMap described above.
                supplementalMap.AddMappingForSchema (supplementedSchema);

                // We don't want to serialize standard schemas that we're only importing to map them back to used schemas in 2.0 documents.
                if (!isStandardClassAndShouldNotBeSerialized)
                    {
                    foreach (IECSchema schema in targetSchema.SupplementalSchemas)
                        SaveSchemaToDisk (connection, path, schema, "UpdateSchema");
                    }
                }
            else
                supplementedSchema = targetSchema.PrimarySchema;

            return supplementedSchema;
            }

        private IECSchema ObtainSourceSchema (RepositoryConnection connection, SchemaGraphNodeDictionary sourceSchemas, String sourceSchemaFullName)
            {
            IECSchema source = null;
            SchemaGraphNode sourceSchema = null;
            // The caller's source graph is preferred. A null dictionary or an absent entry falls
            // back to the schema already stored in the repository.
            if (null == sourceSchemas || null == (sourceSchema = sourceSchemas[sourceSchemaFullName]))
                source = GetSchema (connection, sourceSchemaFullName);
            else
                source = sourceSchema.PrimarySchema;

            if (null == source)
                throw ThrowingPolicy.Apply (new ECObjectsException.SchemaNotFound (sourceSchemaFullName, connection.RepositoryIdentifier.Location));

            return source;
            }
        
        private static void DeleteSchemaAndInstances(String path, string schemaFullName, bool deleteInstances)
            {
            // delete the schema file and the instances if they were declared in the xml archive
            String schemaPath = Path.Combine(path, schemaFullName + ".ecschema.xml");
            // File.Delete does not throw when the file is absent; an absent instance folder is
            // skipped.
            File.Delete(schemaPath);
            if (deleteInstances)
                {
                String instancePath = Path.Combine(path, schemaFullName); 
                // The instance folder shares the schema's full name, without the ".ecschema.xml"
                // suffix, beside the schema file. For example, "Pipes.01.00" maps to
                // "Pipes.01.00.ecschema.xml" and folder "Pipes.01.00".
                if (Directory.Exists(instancePath))
                    Directory.Delete(instancePath, /* recursive delete */ true);
                }
            }

        private static string SaveSchemaToDisk(RepositoryConnection connection, string path, IECSchema schema, string methodNameOfCaller)
            {
            // The file name is the schema full name plus ".ecschema.xml", the same name
            // DeleteSchemaAndInstances builds, so the two must stay in step.
            string fileName = Path.Combine(path, schema.FullName + ".ecschema.xml");

            s_log.LogSessionMessage (connection.Session, SEVERITY.LOG_DEBUG, string.Format (CultureInfo.CurrentCulture, "FSPersistenceProvider.{0} '{1}' to {2}", methodNameOfCaller, schema.FullName, fileName));

            // Write the xml content into a file.
            using (FileStream stream = SharedDocument.Open (fileName, FileMode.Create, FileAccess.ReadWrite))
            using (ECSchemaXmlStreamWriter writer = new ECSchemaXmlStreamWriter (stream))
                {
                writer.Serialize (schema);
                }

            // give caller the opportunity to find out exactly the path to where the schema file was placed.
            return fileName;
            }

        #endregion

        #region Public methods

        /// <summary>
        /// Imports the specified <paramref name="schema"/> into the repository.
        /// </summary>
        /// <param name="connection">The handle to the repository.</param>
        /// <param name="schema">The schema to import.</param>
        /// <param name="extendedParameters">Extended parameters</param>
        public override void ImportSchema (RepositoryConnection connection, IECSchema schema, IExtendedParameters extendedParameters)
            {
            if (null == connection)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));

            if (null == schema)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("schema"));

            FSRepositoryProvider repositoryProvider = new FSRepositoryProvider();
            if (!repositoryProvider.SupportsConnection (connection))
                {
                throw ThrowingPolicy.Apply (new NotSupportedException ("The FSRECPlugin does not support schema import against the specified repository"));
                }

            // The enum is compared as an int so that any state other than Open, including an
            // unknown value, is treated as closed.
            if ((int) ConnectionState.Open != (int)repositoryProvider.GetState (connection, null))
                throw ThrowingPolicy.Apply (new ClosedRepositoryException (connection.Session, connection.RepositoryIdentifier));

            String metaDataPath = repositoryProvider.GetRepositoryMetaDataPath (connection.RepositoryIdentifier);
            // The null check is kept as a logged fatal guard. It reports the same
            // closed-repository error a caller would get from the state check.
            if (null == metaDataPath)
                {
                s_log.LogSessionMessage (connection.Session, SEVERITY.LOG_FATAL, "FSRepositoryProvider.GetOpenRepositoryMetaDataPath returned null.  This is unexpected because the method should throw an exception if the repository is not open.");
                throw ThrowingPolicy.Apply (new ClosedRepositoryException (connection.Session, connection.RepositoryIdentifier));
                }

            // Serialize and save the schema in the repository.
            SaveSchemaToDisk (connection, metaDataPath, schema, "ImportSchema");

            SupplementalSchemaMetaData metaData = null;
            // A supplemented schema is mapped from itself. A schema that only carries supplemental
            // metadata is mapped by its metadata under its own full name.
            if (schema.IsSupplemented)
                {
                // Save off the supplemental-to-standard mapping.
                SupplementalSchemaMap map = SupplementalSchemaMap.GetInstance (connection);
                map.AddMappingForSchema (schema);
                }
            else if (SupplementalSchemaMetaData.TryGetFromSchema (schema, out metaData))
                {
                // Save off the supplemental-to-standard mapping
                SupplementalSchemaMap map = SupplementalSchemaMap.GetInstance (connection);
                map.AddMappingForSchema (metaData, schema.FullName);
                }

            // If the schema is the Units Schema or a units customization schema, we need to reload the unit schema
            if (UnitInitialization.IsUnitCustomizationSchema (schema.Name))
                // Insures that we perform a full reinitialization
                UnitInitialization.LoadUnitsFrameworkCustomizations (schema);

            // Remove all cached schema-dependent instances. ImportSchema is reading, then writing, but reading will 
            // populate the cache with invalid instances if called after.
            InstanceCache.ClearInstanceCache (connection);
            }

        /// <summary>
        /// Populates the persistence services policy object for the specified policy assertions.
        /// </summary>
        /// <param name="policy">The persistence services policy object.</param>
        /// <param name="policyAssertions">The provider policy assertion names.</param>
        /// <param name="extendedParameters">Extended parameters</param>
        public override void GetProviderPolicy (PersistenceServicePolicy policy, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            // Only the assertions asked for are set. Names this provider does not know leave the
            // policy untouched, and an empty collection sets nothing.
            foreach (String policyName in policyAssertions)
                {
                if (policyName == PersistenceServicePolicy.PolicyAssertionNames.Deleteable)
                    policy.Deleteable = new DeleteablePolicyAssertion (true);
                else if (policyName == PersistenceServicePolicy.PolicyAssertionNames.FileBackable)
                    policy.FileBackable = new FileBackedPolicyAssertion (true);
                else if (policyName == PersistenceServicePolicy.PolicyAssertionNames.FolderBackable)
                    policy.FolderBackable = new FolderBackedPolicyAssertion (true);
                else if (policyName == PersistenceServicePolicy.PolicyAssertionNames.Insertable)
                    policy.Insertable = new InsertablePolicyAssertion (true);
                else if (policyName == PersistenceServicePolicy.PolicyAssertionNames.SchemaImport)
                    policy.SchemaImport = new SchemaImportPolicyAssertion (true);
                else if (policyName == PersistenceServicePolicy.PolicyAssertionNames.Selectable)
                    policy.Selectable = new SelectablePolicyAssertion (true);
                else if (policyName == PersistenceServicePolicy.PolicyAssertionNames.SelectablePolymorphically)
                    policy.SelectablePolymorphically = new SelectablePolymorphicallyPolicyAssertion (true);
                else if (policyName == PersistenceServicePolicy.PolicyAssertionNames.SupportsFilterExpressions)
                    policy.SupportsFilterExpressions = new SupportsFilterExpressionsPolicyAssertion (true);
                else if (policyName == PersistenceServicePolicy.PolicyAssertionNames.SupportsMaxResults)
                    policy.SupportsMaxResults = new SupportsMaxResultsPolicyAssertion (true);
                else if (policyName == PersistenceServicePolicy.PolicyAssertionNames.SupportsMonikers)
                    policy.SupportsMonikers = new MonikerPolicyAssertion (true, true);
                else if (policyName == PersistenceServicePolicy.PolicyAssertionNames.SupportsMultipleSearchClasses)
                    policy.SupportsMultipleSearchClasses = new SupportsMultipleSearchClassesPolicyAssertion (true);
                else if (policyName == PersistenceServicePolicy.PolicyAssertionNames.SupportsOrderedRelationships)
                    policy.SupportsOrderedRelationships = new SupportsOrderedRelationshipsPolicyAssertion (true);
                else if (policyName == PersistenceServicePolicy.PolicyAssertionNames.SupportsSupplementedSchemas)
                    {
                    // Supplementals for custom purposes and units are imported, matching the unit
                    // supplementation in UpdateSchemaGraph. Localization and user supplementals
                    // are not.
                    SupportsSupplementedSchemasPolicyAssertion supplementedSchemaPolicy = new SupportsSupplementedSchemasPolicyAssertion (true);
                    supplementedSchemaPolicy.ImportsSupplementalSchemasForCustomPurposes = true;
                    supplementedSchemaPolicy.ImportsSupplementalSchemasForLocalization = false;
                    supplementedSchemaPolicy.ImportsSupplementalSchemasForUnits = true;
                    supplementedSchemaPolicy.ImportsSupplementalSchemasForUser = false;
                    policy.SupportsSupplementedSchemas = supplementedSchemaPolicy;
                    }
                else if (policyName == PersistenceServicePolicy.PolicyAssertionNames.SupportsUnits)
                    {
                    SupportsUnitsPolicyAssertion unitPolicy = new SupportsUnitsPolicyAssertion (true);
                    unitPolicy.UnitsPerDimension = true;
                    unitPolicy.UnitsPerKindOfQuantity = true;
                    unitPolicy.UnitsPerProperty = true;
                    unitPolicy.UnitsPerPropertyValue = true;
                    policy.SupportsUnits = unitPolicy;
                    }
                else if (policyName == PersistenceServicePolicy.PolicyAssertionNames.Updateable)
                    policy.Updateable = new UpdateablePolicyAssertion (true);
                else if (policyName == PersistenceServicePolicy.PolicyAssertionNames.SupportsGlobalId)
                    policy.SupportsGlobalId = new SupportsGlobalIdPolicyAssertion (true);
                else if (policyName == PersistenceServicePolicy.PolicyAssertionNames.SupportsInstanceChangeEvents)
                    {
                    InstanceChangeEventsPolicyAssertion instChangeEventPolicy = new InstanceChangeEventsPolicyAssertion (true);
                    instChangeEventPolicy.SupportsInstancesInEvents = true;
                    instChangeEventPolicy.SupportsInstanceChangePreviewEvents = true;
                    instChangeEventPolicy.SupportsInstanceChangingEvents = true;
                    instChangeEventPolicy.GeneratesPropertyValueDifferences = true;
                    instChangeEventPolicy.PerformsRelationshipModificationAsDeleteFollowedByAdd = false;
                    instChangeEventPolicy.SupportsDependencyEvents = false;
                    instChangeEventPolicy.SupportsResourceChangeEvents = false;
                    instChangeEventPolicy.SupportsUndoRedoEvents = false;
                    policy.SupportsInstanceChangeEvents = instChangeEventPolicy;
                    }
                else if (policyName == PersistenceServicePolicy.PolicyAssertionNames.SupportsUnitExtensionSchemas)
                    policy.SupportsUnitExtensionSchemas = new SupportsUnitExtensionSchemasPolicyAssertion (true);
                }
            }

        /// <summary>
        /// Populates the persistence services policy object for the specified repository and set of policy assertions.
        /// </summary>
        /// <param name="policy">The persistence services policy object.</param>
        /// <param name="repositoryIdentifier">The identifier of the repository.</param>
        /// <param name="policyAssertions">The repository policy assertion names.</param>
        /// <param name="extendedParameters">Extended parameters</param>
        public override void GetRepositoryPolicy (PersistenceServicePolicy policy, RepositoryIdentifier repositoryIdentifier, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            // If the Location starts with one of our root FSR string, then allow to get the policy for further validation
            FSRepositoryProvider repositoryProvider = new FSRepositoryProvider();
            // The plugin id must match exactly and the location must already exist. Otherwise the
            // policy is returned unchanged so other plugins can answer.
            if (repositoryIdentifier.ECPluginID != "Bentley.FsrECPlugin" || !repositoryProvider.IsExistingFSRLocation(repositoryIdentifier.Location))
                return;     // Not FSR plugin, return withoust setting a policy

            // The repository policy is the same as the provider policy.
            GetProviderPolicy(policy, policyAssertions, extendedParameters);    // We don't have any repository-specific features in this build
            }

        /// <summary>
        /// Populates the persistence services policy object for the specified repository connection and set of
        /// policy assertions.
        /// </summary>
        /// <param name="policy">The persistence services policy object.</param>
        /// <param name="repositoryConnection">The repository connection.</param>
        /// <param name="policyAssertions">The repository policy assertion names.</param>
        /// <param name="extendedParameters">Extended parameters</param>
        public override void GetRepositoryConnectionPolicy (PersistenceServicePolicy policy, RepositoryConnection repositoryConnection, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            // The connection policy reduces to the repository policy for the connection's
            // identifier.
            GetRepositoryPolicy (policy, repositoryConnection.RepositoryIdentifier, policyAssertions, extendedParameters);
            }

        /// <summary>
        /// Populates the persistence services policy object for the specified connection, schema class, and set of policyASsertions.
        /// </summary>
        /// <param name="policy">The persistence services policy object.</param>
        /// <param name="repositoryConnection">The repository connection.</param>
        /// <param name="ecClass">The schema class.</param>
        /// <param name="policyAssertions">The schema class policy assertion names.</param>
        /// <param name="extendedParameters">Extended parameters</param>
        public override void GetClassPolicy (PersistenceServicePolicy policy, RepositoryConnection repositoryConnection, IECClass ecClass, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            FSRepositoryProvider repositoryProvider = new FSRepositoryProvider();
            if (repositoryConnection.RepositoryIdentifier.ECPluginID != "Bentley.FsrECPlugin" || !repositoryProvider.IsExistingFSRLocation(repositoryConnection.RepositoryIdentifier.Location))
                return;     // Not FSR plugin, return withoust setting a policy

            // Classes the provider cannot store get no policy at all.
            if (!SupportsObjectType (repositoryConnection, ecClass))
                return;

            // The instance count class has specific support because it is queryable
            if (ECClassHelper.AreEqual (ecClass, StandardClassesHelper.InstanceCountClass))
                {
                BuildInstanceCountPolicy (policy, policyAssertions);
                return;
                }

            // Schemas declaring supplemental schemas are not supported
            if (!ClassesSchemaIsSupplemental (ecClass))
                {
                // Only the Folder class can be folder-backed and only the Document class can be
                // file-backed. Every other class gets neither.
                if (ECClassHelper.AreEqual (ecClass, RepositoryStandardClassesHelper.FolderClass (repositoryConnection)))
                    BuildClassPolicy (policy, policyAssertions, false, true);
                else if (ECClassHelper.AreEqual (ecClass, RepositoryStandardClassesHelper.DocumentClass (repositoryConnection)))
                    BuildClassPolicy (policy, policyAssertions, true, false);
                else
                    BuildClassPolicy (policy, policyAssertions, false, false);
                }
            }

        /// <summary>
        /// The instance count class is read-only. It can only be selected and limited by max
        /// results.
        /// </summary>
        private static void BuildInstanceCountPolicy (PersistenceServicePolicy policy,
            ICollection<string> policyAssertions)
            {
            foreach (String policyName in policyAssertions)
                {
                if (policyName == PersistenceServicePolicy.PolicyAssertionNames.Selectable)
                    policy.Selectable = new SelectablePolicyAssertion (true);
                else if (policyName == PersistenceServicePolicy.PolicyAssertionNames.SupportsMaxResults)
                    policy.SupportsMaxResults = new SupportsMaxResultsPolicyAssertion (true);
                }
            }

        /// <summary>
        /// The rest mirrors GetProviderPolicy, except that it leaves out global id, change events,
        /// multiple search classes and ordered relationships.
        /// </summary>
        private void BuildClassPolicy (PersistenceServicePolicy policy, ICollection<string> policyAssertions, Boolean isFileBackable, Boolean isFolderBackable)
            {
            foreach (String policyName in policyAssertions)
                {
                if (policyName == PersistenceServicePolicy.PolicyAssertionNames.Deleteable)
                    policy.Deleteable = new DeleteablePolicyAssertion (true);
                else if (policyName == PersistenceServicePolicy.PolicyAssertionNames.FileBackable && isFileBackable)
                    policy.FileBackable = new FileBackedPolicyAssertion (true);
                else if (policyName == PersistenceServicePolicy.PolicyAssertionNames.FolderBackable && isFolderBackable)
                    policy.FolderBackable = new FolderBackedPolicyAssertion (true);
                else if (policyName == PersistenceServicePolicy.PolicyAssertionNames.Insertable)
                    policy.Insertable = new InsertablePolicyAssertion (true);
                else if (policyName == PersistenceServicePolicy.PolicyAssertionNames.SchemaImport)
                    policy.SchemaImport = new SchemaImportPolicyAssertion (true);
                else if (policyName == PersistenceServicePolicy.PolicyAssertionNames.Selectable)
                    policy.Selectable = new SelectablePolicyAssertion (true);
                else if (policyName == PersistenceServicePolicy.PolicyAssertionNames.SelectablePolymorphically)
                    policy.SelectablePolymorphically = new SelectablePolymorphicallyPolicyAssertion (true);
                else if (policyName == PersistenceServicePolicy.PolicyAssertionNames.SupportsFilterExpressions)
                    policy.SupportsFilterExpressions = new SupportsFilterExpressionsPolicyAssertion (true);
                else if (policyName == PersistenceServicePolicy.PolicyAssertionNames.SupportsMaxResults)
                    policy.SupportsMaxResults = new SupportsMaxResultsPolicyAssertion (true);
                else if (policyName == PersistenceServicePolicy.PolicyAssertionNames.SupportsMonikers)
                    policy.SupportsMonikers = new MonikerPolicyAssertion (true, true);
                else if (policyName == PersistenceServicePolicy.PolicyAssertionNames.SupportsSupplementedSchemas)
                    {
                    SupportsSupplementedSchemasPolicyAssertion supplementedSchemaPolicy = new SupportsSupplementedSchemasPolicyAssertion (true);
                    supplementedSchemaPolicy.ImportsSupplementalSchemasForCustomPurposes = true;
                    supplementedSchemaPolicy.ImportsSupplementalSchemasForLocalization = false;
                    supplementedSchemaPolicy.ImportsSupplementalSchemasForUnits = true;
                    supplementedSchemaPolicy.ImportsSupplementalSchemasForUser = false;
                    policy.SupportsSupplementedSchemas = supplementedSchemaPolicy;
                    }
                else if (policyName == PersistenceServicePolicy.PolicyAssertionNames.SupportsUnits)
                    {
                    SupportsUnitsPolicyAssertion unitPolicy = new SupportsUnitsPolicyAssertion (true);
                    unitPolicy.UnitsPerDimension = true;
                    unitPolicy.UnitsPerKindOfQuantity = true;
                    unitPolicy.UnitsPerProperty = true;
                    unitPolicy.UnitsPerPropertyValue = true;
                    policy.SupportsUnits = unitPolicy;
                    }
                else if (policyName == PersistenceServicePolicy.PolicyAssertionNames.Updateable)
                    policy.Updateable = new UpdateablePolicyAssertion (true);
                }
            }

        private Boolean ClassesSchemaIsSupplemental (IECClass ecClass)
            {
            SupplementalSchemaMetaData metaData = null;
            // The metadata value is discarded. Only whether the schema carries supplemental
            // metadata matters.
            return SupplementalSchemaMetaData.TryGetFromSchema (ecClass.Schema, out metaData);
            }

        #endregion
        }
    }

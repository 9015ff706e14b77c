/*
 * Upgrades an ISM repository file, removes its protection, and rewrites the ISM instances in its
 * default model as instances of the IModel schema. The public Transform reopens the file through
 * DgnPlatform, opens an EC connection to the default model, queries the ISM instances and writes
 * them back as modified. The private Transform then builds a change set of new IModel instances,
 * imports the IModel schema and commits the changes. The views are created after that, and the
 * file is saved last. The extended data key "ISM_ORIGINAL_INSTANCE" links each new instance to its
 * source instance. CreateTransformedChangeSet uses this link to rebuild relationships, and
 * GetElementForInstance uses it to choose the element each inserted instance is written to.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Common = Bentley.Structural.Ism.ApiImp;

using Bentley.Collections;
using Bentley.DgnECPlugin;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.DgnPlatformNET.Elements;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Operations;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Operations;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using DgnECConnectionOptions = Bentley.DgnECPlugin.DgnECConnectionOptions;
using ReferencedModelScopeOption = Bentley.DgnECPlugin.ReferencedModelScopeOption;
using DiscoverComponentTypesOption = Bentley.DgnECPlugin.DiscoverComponentTypesOption;
using DgnRepositoryConnection = Bentley.DgnECPlugin.DgnRepositoryConnection;
using DgnRepositoryConnectionAccessor = Bentley.DgnECPlugin.DgnRepositoryConnectionAccessor;

namespace Bentley.Structural.Ism.DgnRepository
    {
    using DgnFile = Bentley.DgnPlatformNET.DgnFile;
    /// <summary>
    /// Provide methods to transform an ISM repository into instances of the IModel schema.
    /// </summary>
    public static partial class IsmImodelTransformer
        {
        #region // PUBLIC METHODS
        /// <summary>
        /// Upgrades the repository, removes its protection, and rewrites all ISM instances and their relationships
        /// as instances of the IModel schema. Custom properties are turned into real properties with escaped names.
        /// Finally the standard views are created and the file is saved.
        /// </summary>
        public static void Transform(string targetPath)
            {
            // The returned flag is ignored: a repository that is already current is left as it is,
            // and an older one is replaced by its upgraded copy before the file is opened here.
            IsmDgnRepositoryUpgrader.Upgrade(targetPath);

            // The repository is disposed before the file is loaded again below, so the protection
            // change is done through its own connection, which is then released.
            using (IsmDgnRepository repository = new IsmDgnRepository(targetPath))
                {
                repository.OpenConnection(false);
                Support.IsmDigitalRights.UnprotectDgnFile (repository.DgnFile);

                }//End using

            // These are declared outside the try block so the finally block can release whichever
            // ones were created. Each null check covers a throw that happens before the value is
            // assigned.
            DgnFileOwner dgnFileOwner = null;
            ECSession session = null;
            RepositoryConnection connection = null;
            try
                {
                StatusInt status;
                DgnDocument dgnDocument = DgnDocument.CreateForLocalFile(targetPath);
                dgnFileOwner = DgnFile.Create(dgnDocument, DgnFileOpenMode.ReadWrite);
                DgnFile dgnFile = dgnFileOwner.DgnFile;
                DgnFileStatus openStatus = dgnFile.LoadDgnFile(out status);
                // Loading counts as failed if either the returned file status or the out status is
                // not a success.
                if (openStatus != DgnFileStatus.Success || StatusInt.Success != status)
                    {
                    string error = string.Format(Resources.ERROR_DgnFailedToCreate, targetPath);
                    Common.IsmExceptionHelper.Throw(error);
                    }

                // Only the default model is loaded; its model section is filled next, before the
                // EC connection is opened on it.
                DgnModel dgnModel = dgnFile.LoadRootModelById(out status, dgnFile.DefaultModelId, false, false, false);
                if (StatusInt.Success != status)
                    {
                    string statusClause = string.Format(Resources.ERROR_StatusClause, status.ToString());
                    string error = string.Format(Resources.ERROR_ModelCannotBeLoaded, targetPath, statusClause);
                    Common.IsmExceptionHelper.Throw(error);
                    }

                status = dgnFile.FillSectionsInModel(dgnModel, DgnModelSections.Model);
                if (StatusInt.Success != status)
                    {
                    string statusClause = string.Format(Resources.ERROR_StatusClause, status.ToString());
                    string error = string.Format(Resources.ERROR_ModelCannotBeLoaded, targetPath, statusClause);
                    Common.IsmExceptionHelper.Throw(error);
                    }

                // The options turn off reference model scope, component type discovery and
                // property enabler search, so the connection works on this model alone.
                var options = new DgnECConnectionOptions()
                    {
                    ReferenceModelScope = ReferencedModelScopeOption.None,
                    DiscoverComponentTypes = DiscoverComponentTypesOption.None,
                    PropertyEnablerSearchSupport = PropertyEnablerSearchSupportOption.None
                    };

                session = SessionManager.CreateSession();
                connection = DgnECPluginHelper.OpenConnectionToDgnModel(session, dgnModel, options.ConnectionInfoObject, null);

                // The query results are held in a list because the same instances are first
                // written back unchanged as Modified and then read again by the transform.
                var instances = QueryIsmInstances(connection);
                using (var changeSet = new ChangeSet())
                    {
                    foreach (var instance in instances)
                        {
                        changeSet.Add(instance, ChangeSetElementState.Modified);
                        }
                    PersistenceServiceFactory.GetService().CommitChangeSet(connection, changeSet);
                    }//End using

                // BEGIN TRANSFORM
                Transform(instances, connection);

                // Views are added only after the transformed instances are committed.
                CreateViews(dgnModel);

                // Writes the accumulated changes to the file; the finally block only releases the
                // connection, the session and the file.
                dgnFile.ProcessChanges(DgnSaveReason.ApplInitiated);
                }
            finally
                {
                if (connection != null)
                    {
                    RepositoryConnectionServiceFactory.GetService().Close(connection, null);
                    }
                if (session != null)
                    {
                    SessionManager.CloseSession(session);
                    }
                if (dgnFileOwner != null)
                    {
                    dgnFileOwner.Dispose();
                    }
                }
            }
        #endregion //End Public Methods

        #region //PRIVATE METHODS
        /// <summary>
        /// Imports the IModel schema into the file and commits the transformed instances.
        /// </summary>
        private static void Transform(IList<IECInstance> instances, RepositoryConnection connection)
            {
            DgnRepositoryConnection dgnConnection = null;
            // The DGN-specific connection is needed for its DgnFile, which is where the schema is
            // imported.
            if (!NamedValueAccessor<DgnRepositoryConnectionAccessor, DgnRepositoryConnection>.TryGetFrom(connection.ExtendedData, out dgnConnection))
                {
                Common.IsmExceptionHelper.ThrowInternalError("Failed to get DgnRepositoryConnection object");
                }
            var importingSchema = Common.IsmSchema.GetImodelSchema();

            using (var changeSet = new ChangeSet())
                {
                // Building the change set needs only the in-memory IModel schema. The schema is
                // imported into the file before the commit, which is the step that writes the new
                // instances.
                CreateTransformedChangeSet(instances, importingSchema, changeSet);

                //Schema Importing
                var status = DgnECManager.ImportSchema(importingSchema, dgnConnection.DgnFile);
                if (status != SchemaImportStatus.Success)
                    {
                    string statusClause = string.Format(Resources.ERROR_StatusClause, status.ToString("G"));
                    string error = string.Format(Resources.ERROR_SchemaCannotBeSaved, dgnConnection.DgnFile.GetFileName(), statusClause);
                    Common.IsmExceptionHelper.Throw(error);
                    }

                //Hook up our method for returning an element for an instance....
                GetElementForInstance elementHandler = new GetElementForInstance(GetElementForInstance);
                // The delegate must be registered before the commit, because the commit's insert
                // operations ask it which element to use.
                DgnECPluginHelper.SetElementForInstanceDelegate(connection, elementHandler);
                PersistenceServiceFactory.GetService().CommitChangeSet(connection, changeSet);
                }
            }

        /// <summary>
        /// Works in two passes over srcDstMap, which maps each source InstanceId to its transformed
        /// copy. The first pass creates every copy, so the second pass can resolve both ends of any
        /// relationship. For example, if A (id 1) is the source of relationship R to B (id 2),
        /// visiting A' creates R' with Source map[1] = A' and Target map[2] = B'. Visiting B' skips
        /// R because B is not its source, so R' is created once. A related instance that is missing
        /// from srcInstances makes the map lookup throw KeyNotFoundException.
        /// </summary>
        private static void CreateTransformedChangeSet(IList<IECInstance> srcInstances, IECSchema imodelSchema, ChangeSet cs)
            {
            var srcDstMap = new Dictionary<string, IECInstance>(srcInstances.Count);
            // Holds one "Class_Property" string for every property of every ISM class (for
            // example, class Beam with property Name gives "Beam_Name"). The set is passed to each
            // property value transform.
            var allowedIdCollisions = new HashSet<string>(Common.IsmSchema.GetSchema()
                .GetClasses()
                .SelectMany(ecClass => ((IEnumerable<IECProperty>)ecClass).Select(ecProperty => string.Format("{0}_{1}", ecClass.Name, ecProperty.Name))));

            IsmPropertyValueTransformer propertyValueTransformer = new IsmPropertyValueTransformer(imodelSchema);

            // Create new, transformed instances
            foreach (var srcInstance in srcInstances)
                {
                // The class is looked up by the same name in the IModel schema itself, not in the
                // schemas it references.
                var transformedClass = imodelSchema.GetClass(srcInstance.ClassDefinition.Name, SchemaReferenceSearchType.Local);
                var transformedInstance = transformedClass.CreateInstance();
                ECInstanceHelper.CopyInstanceData(srcInstance, transformedInstance, ECInstanceHelper.GetAsPropertyAccessors(srcInstance));
                // A fresh GUID replaces the id, so source ids serve only as keys in srcDstMap.
                transformedInstance.InstanceId = Guid.NewGuid().ToString("D");
                // The source instance is kept here for the relationship pass and for
                // GetElementForInstance.
                transformedInstance.ExtendedDataValueSetter.Add("ISM_ORIGINAL_INSTANCE", srcInstance);
                srcDstMap[srcInstance.InstanceId] = transformedInstance;

                // Runs after the property data has been copied, so it works on the values taken
                // from the source.
                propertyValueTransformer.Transform(transformedInstance, allowedIdCollisions);
                cs.Add(transformedInstance, ChangeSetElementState.New, false);
                }
            // Create new, transformed relationships
            foreach (var transformedInstance in srcDstMap.Values)
                {
                var srcInstance = (IECInstance)transformedInstance.ExtendedData["ISM_ORIGINAL_INSTANCE"];
                foreach (var relatedSrcInstance in srcInstance.GetRelationshipInstances())
                    {
                    // A relationship is rebuilt only from its source end, so each one is created
                    // once even though both ends list it.
                    if (relatedSrcInstance.Source == srcInstance)
                        {
                        var transformedRelClass = imodelSchema.GetClass(relatedSrcInstance.ClassDefinition.Name, SchemaReferenceSearchType.Local);
                        var transformedRelInstance = (IECRelationshipInstance)transformedRelClass.CreateInstance();
                        transformedRelInstance.InstanceId = Guid.NewGuid().ToString("D");
                        transformedRelInstance.Source = srcDstMap[relatedSrcInstance.Source.InstanceId];
                        transformedRelInstance.Target = srcDstMap[relatedSrcInstance.Target.InstanceId];

                        // The new relationship is added to the relationship lists of both
                        // transformed ends, matching how it appears in the source.
                        transformedRelInstance.Source.GetRelationshipInstances().Add(transformedRelInstance);
                        transformedRelInstance.Target.GetRelationshipInstances().Add(transformedRelInstance);
                        }

                    }

                // Relationship-valued properties are filled only when the transformed instance's
                // class belongs to the IModel schema.
                var isIMNamespace = transformedInstance.ClassDefinition.Schema.FullName == imodelSchema.FullName;
                if (isIMNamespace)
                    {
                    foreach (var relatedSrcInstance in srcInstance.GetRelationshipInstances())
                        {
                        // The relationship class attributes give the property name to use on each
                        // end.
                        var relAttributes = Common.IsmEcAttributeFactory.Get(((IECRelationshipClass)relatedSrcInstance.ClassDefinition));
                        if (relatedSrcInstance.Source == srcInstance)
                            {
                            // At the source end, the property named by SourcePropertyName receives
                            // the transformed target. At the target end, TargetPropertyName
                            // receives the transformed source. A relationship from an instance to
                            // itself sets both properties.
                            SetRelationshipPropertyValue(transformedInstance, relAttributes.SourcePropertyName, srcDstMap[relatedSrcInstance.Target.InstanceId]);
                            }

                        if (relatedSrcInstance.Target == srcInstance)
                            {
                            SetRelationshipPropertyValue(transformedInstance, relAttributes.TargetPropertyName, srcDstMap[relatedSrcInstance.Source.InstanceId]);
                            }
                        }
                    }
                }
            }
        /// <summary>
        /// Returns the object tag of the instance, or its user type name when it has no tag.
        /// </summary>
        /// <param name="ecInstance"></param>
        /// <returns></returns>
        private static string GetRelatedObjectAsPropertyLabel(IECInstance ecInstance)
            {
            var tag = Common.IsmUiUtilities.ObjectTag(ecInstance);
            // An empty tag is treated the same as a missing one and falls back to the user type
            // name.
            if (!string.IsNullOrEmpty(tag))
                {
                return tag;
                }
            return Common.IsmUiUtilities.GetUserTypeName(ecInstance);
            }
        /// <summary>
        /// Queries all instances of the ISM schema classes, including their related instances.
        /// </summary>
        /// <returns></returns>
        private static IList<IECInstance> QueryIsmInstances(RepositoryConnection connection)
            {
            // Restricts the query to the plugin of this connection.
            var filter = new ProviderFilter(true, new string[] { connection.RepositoryIdentifier.ECPluginID });
            var extendedParams = NamedValueAccessor<ProviderFilter, ProviderFilter>.CreateExtendedParametersContaining(filter);

            ECQuery query = new ECQuery(Common.IsmSchema.GetSchema().GetClasses());
            query.SelectClause.SelectAllProperties = true;

            // Related instances are loaded one level deep, which the transform needs to read
            // GetRelationshipInstances on each source.
            QueryHelper.SelectAllRelatedInstances(query, true, 1);
            PageableContainer<IECInstance> results = PersistenceServiceFactory.GetService().ExecuteQuery(connection, query, -1, LoadModifiers.None, extendedParams);

            // Every page is read into one list, so callers can iterate the results more than once.
            var queriedInstances = results.ElementsInAllPages.ToList();
            return queriedInstances;
            }
        /// <summary>
        /// For insert operations, returns the element of the original instance (or of the instance itself) so that
        /// the transformed instance is written to the same element.
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="instanceOperation"></param>
        /// <returns></returns>
        private static Element GetElementForInstance(IECInstance instance, ECOperation instanceOperation)
            {
            // For any operation other than an insert, null is returned.
            var insertOperation = instanceOperation as InsertOperation;
            if (insertOperation != null)
                {
                if (instance.ExtendedData.ContainsKey("ISM_ORIGINAL_INSTANCE") == true)
                    {
                    // The stored original is cast to DgnECDInstance, so the new instance is
                    // written to the element of the ISM instance it came from.
                    var originalDGnEcDInstance = (DgnECDInstance)instance.ExtendedData["ISM_ORIGINAL_INSTANCE"];
                    return originalDGnEcDInstance.Element;
                    }

                // Without a stored original, an instance that is itself a DgnECDInstance keeps its
                // own element.
                var dgnEcDInstance = instance as DgnECDInstance;
                if (dgnEcDInstance != null)
                    {
                    return dgnEcDInstance.Element;
                    }
                }
            return null;
            }

        private static void CreateViews(DgnModel dgnModel)
            {
            // The default view is set up first. The eight standard views follow in the listed
            // order, and the physical model view is created last.
            IsmDgnModelViews.SetupDefaultView(dgnModel);

            StandardView[] views = new StandardView[]
            {
                StandardView.Top,
                StandardView.Bottom,
                StandardView.Left,
                StandardView.Right,
                StandardView.Front,
                StandardView.Back,
                StandardView.Iso,
                StandardView.RightIso
            };

            foreach (StandardView view in views)
                IsmDgnModelViews.CreateStandardView(dgnModel, view);
            IsmDgnModelViews.CreatePhysicalModelView(dgnModel);
            }
        #endregion //End Private Methods
        }//End Class
    }

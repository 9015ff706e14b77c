/*
 * Converts structural model data between DGN repositories, file-system repositories and TXR files,
 * and turns an accepted change set into TXR outputs. Each converter checks its path arguments,
 * reads instances from the source and writes or commits them to the target inside using blocks, so
 * every repository it opens is disposed even when a step throws. DgnToTxr goes through
 * CreateFilteredModel and WriteModelToTxr rather than copying instances straight across.
 * UpdateApplicationParseChangeSet splits a change set into deleted, added and modified instances,
 * commits it, and then writes three Id-only TXRs plus a full export of the working repository. All
 * four files go to fresh temporary paths returned through out parameters, and nothing here deletes
 * them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Bentley.DesignSync.Interfaces;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EC.Persistence;
using Bentley.Structural.Ism.Api_5_0;
using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.DgnRepository;
using Bentley.Structural.Ism.SynchronizerSupport;
using Bentley.EC.Persistence.Query;

namespace Bentley.Structural.Ism.Engine.Tasks
    {
    static class ExchangeUtilities
        {
        public static void DgnToTxr
            (
            string dgnPath,
            string filterDllPath,
            string filterClassName,
            string filterInitializer,
            string txrPath,
            EcInstanceIdHandling instanceIdHandling
            )
            {
            // Only the two paths are checked; the filter arguments may be null, as
            // UpdateApplicationParseChangeSet passes them.
            IsmExceptionHelper.CheckForNullArgument (dgnPath, "dgnPath");
            IsmExceptionHelper.CheckForNullArgument (txrPath, "txrPath");

            using (var ismRepository = new IsmDgnRepository (dgnPath))
                {
                // The model is built with LeaveUntouched, so instance ids read from the DGN are
                // carried into the TXR as they are.
                IsmModel sourceModel = CreateFilteredModel
                    (
                    ismRepository,
                    filterDllPath, 
                    filterClassName, 
                    filterInitializer, 
                    EcInstanceIdHandling.LeaveUntouched
                    );
                WriteModelToTxr (sourceModel, txrPath);
                }
            }

        public static void TxrToDgn
            (
            string txrPath,
            string targetDgnPath,
            string historyLogMessage,
            bool skipModelUpdateAfterCommit
            )
            {
            IsmExceptionHelper.CheckForNullArgument (txrPath, "txrPath");
            IsmExceptionHelper.CheckForNullArgument (targetDgnPath, "targetDgnPath");

            using (var ismRepository = new IsmDgnRepository (targetDgnPath))
                {
                // The instances are committed straight into the repository at targetDgnPath;
                // unlike FsrToDgn, no CreateRepository call is made first.
                var instanceList = IsmTxrIO.ReadTxr (txrPath, true);
                ismRepository.CommitInstances (instanceList, skipModelUpdateAfterCommit, true, historyLogMessage, false);
                }
            }

        public static void FsrToTxr
            (
            string fsrPath,
            string txrPath
            )
            {
            IsmExceptionHelper.CheckForNullArgument (fsrPath, "fsrPath");
            IsmExceptionHelper.CheckForNullArgument (txrPath, "txrPath");

            using (var ismRepository = new IsmFileSystemRepository (fsrPath))
                {
                var instanceList = ismRepository.Read (null, true);
                IsmTxrIO.WriteTxr (txrPath, instanceList, true);
                }
            }

        public static void TxrToFsr
            (
            string txrPath,
            string fsrPath
            )
            {
            IsmExceptionHelper.CheckForNullArgument (fsrPath, "fsrPath");
            IsmExceptionHelper.CheckForNullArgument (txrPath, "txrPath");

            // The TXR is read before the repository is opened, so a missing or unreadable TXR
            // fails before anything is created at fsrPath.
            var instanceList = IsmTxrIO.ReadTxr (txrPath, true);

            using (var ismRepository = new IsmFileSystemRepository (fsrPath))
                {
                // The target repository is created before the commit, because CommitInstances
                // writes into it.
                ismRepository.CreateRepository (true);
                ismRepository.CommitInstances (instanceList, true, true, null, false);
                }
            }
        
   
		public static void DgnToFsr
			(
			string dgnPath,
			string fsrPath
			)
			{
            IsmExceptionHelper.CheckForNullArgument (dgnPath, "dgnPath");
            IsmExceptionHelper.CheckForNullArgument (fsrPath, "fsrPath");

            using (var ismRepository = new IsmDgnRepository (dgnPath))
                {
                // Read from file
                ismRepository.OpenConnection (true);
                // The instance list is read while the DGN connection is still open and then
                // committed into the FSR before the outer using block closes it.
                var instanceList = ismRepository.Read (null, true);

                // Write to fsr
                using (var ismRepository2 = new IsmFileSystemRepository (fsrPath))
                    {
                    ismRepository2.CreateRepository (true);
                    ismRepository2.CommitInstances (instanceList, true, true, null, false);
                    }
                }   
            }

		public static void FsrToDgn
			(
			string sourceFsrPath,
			string targetDgnPath,
			string historyLogMessage
			)
			{
            IsmExceptionHelper.CheckForNullArgument (sourceFsrPath, "sourceFsrPath");
            IsmExceptionHelper.CheckForNullArgument (targetDgnPath, "targetDgnPath");

            using (var ismRepository1 = new IsmFileSystemRepository (sourceFsrPath))
                {
                // Read from fsr
                ismRepository1.OpenConnection (true);
                var instanceList = ismRepository1.Read (null, true);

                // Write to file
                using (var ismRepository2 = new IsmDgnRepository (targetDgnPath))
                    {
                    // The target DGN is created before the commit, and historyLogMessage is passed
                    // to the commit alongside the instances.
                    ismRepository2.CreateRepository (true);
                    ismRepository2.CommitInstances (instanceList, true, true, historyLogMessage, false);
                    }
                }
			}

        public static IsmModel CreateFilteredModel
            (
            IsmEcRepository ismEcRepository,
            string filterDllPath,
            string filterClassName,
            string filterInitializer,
            EcInstanceIdHandling instanceIdHandling
            )
            {
            // The filter is built from the DLL path, class name and initializer; its pre-filter
            // type list then limits which types are loaded into the model.
            IsmModelFilter ismFilter = new IsmModelFilter (filterDllPath, filterClassName, filterInitializer);

            // Validate filter DLL
            IList<string> preFilterTypeNames = IsmTypeUtilities.TypesToTypeNames (ismFilter.GetPreFilterTypeList ());

            // Create model
            IsmModel model = IsmModel.CreateFromRepository (ismEcRepository, preFilterTypeNames, instanceIdHandling);

            // The second, model-level filtering pass runs only when the filter reports an
            // effective filter; otherwise the model is returned as loaded by the type list.
            if (ismFilter.HasEffectiveFilter)
                {
                // Apply the filter
                ismFilter.FilterModel (IsmApiImplementation.GetApi (), model);
                }

            return model;
            }

        public static void UpdateApplicationParseChangeSet
            (
            IsmDgnRepository workingRepository,
            ChangeSet acceptedChangeSet,
            Dictionary<string,string> targetInstanceSyncIdToIsmId,
            out string updatedAppTxrPath,
            out string addedObjectsTxrPath,
            out string deletedObjectsTxrPath,
            out string modifiedObjectsTxrPath
            )
            {
            // Parse it out into EC instances
            var deletedInstances = new List<IECInstance>();
            // The three lists start empty, so a null or change-free change set still produces
            // three empty TXRs and a full export of the working repository.
            var addedInstances = new List<IECInstance>();
            var modifiedInstances = new List<IECInstance>();
            if (acceptedChangeSet != null && acceptedChangeSet.HasChanges)
                {
                // The lists are copied out of the change set before it is committed. Added takes
                // only new elements and modified takes only modified ones, because each excludes
                // the other two states and existing elements.
                deletedInstances = new List<IECInstance> (acceptedChangeSet.GetEnumerable (ChangeSetEnumeratorFlags.ExcludeNonDeletedElements));
                addedInstances = new List<IECInstance> (acceptedChangeSet.GetEnumerable (ChangeSetEnumeratorFlags.ExcludeModifiedElements | ChangeSetEnumeratorFlags.ExcludeExistingElements | ChangeSetEnumeratorFlags.ExcludeDeletedElements));
                modifiedInstances = new List<IECInstance> (acceptedChangeSet.GetEnumerable (ChangeSetEnumeratorFlags.ExcludeNewElements | ChangeSetEnumeratorFlags.ExcludeExistingElements | ChangeSetEnumeratorFlags.ExcludeDeletedElements));

                // Commit ChangeSet
                workingRepository.CommitChangeSet (acceptedChangeSet, false, null, false);
                }

            // Relationship instances are taken out of the deleted and added lists, so those lists
            // keep only objects; the modified list is not culled.
            var addedAndDeletedRelationshipInstances = CullRelationshipInstances (deletedInstances);
            addedAndDeletedRelationshipInstances.AddRange (CullRelationshipInstances (addedInstances));

            // This has to run after culling, so that each source object of an added or deleted
            // relationship that is not already listed is reported as modified.
            ExpandModifiedInstanceConsideringRelationships (modifiedInstances, addedInstances, deletedInstances, addedAndDeletedRelationshipInstances);

            // Create updated application data (use IsmChange ids for added/deleted objects)
            addedObjectsTxrPath = IsmUtilities.GenerateRandomTempPath ();
            deletedObjectsTxrPath = IsmUtilities.GenerateRandomTempPath ();
            modifiedObjectsTxrPath = IsmUtilities.GenerateRandomTempPath ();

            // Added and deleted objects pass no map, so their ISM ids come from their own Id
            // property; only modified objects are looked up through the sync id map.
            WriteIdsToTxr (addedObjectsTxrPath, addedInstances, null);
            WriteIdsToTxr (deletedObjectsTxrPath, deletedInstances, null);
            WriteIdsToTxr (modifiedObjectsTxrPath, modifiedInstances, targetInstanceSyncIdToIsmId);

            // Create an application data TXR
            updatedAppTxrPath = IsmUtilities.GenerateRandomTempPath ();
            // This export runs after CommitChangeSet, so the application TXR reflects the working
            // repository with the accepted changes applied. It uses no filter and keeps instance
            // ids as they are.
            DgnToTxr
                (
                workingRepository.Path,
                null,
                null,
                null,
                updatedAppTxrPath,
                EcInstanceIdHandling.LeaveUntouched
                );
            }

        /// <summary>Remove relationship instances from the list of instances, and return the relationship instances.</summary>
        static List<IECRelationshipInstance> CullRelationshipInstances (List<IECInstance> instances)
            {
            // The list is walked from the end so that RemoveAt never shifts an index not yet
            // visited. For example, [A, R1, B, R2] leaves instances as [A, B] and returns [R2,
            // R1], in reverse order.
            var relationshipInstances = new List<IECRelationshipInstance> ();
            for (var ii = instances.Count -1; 0 <= ii; ii--)
                {
                var instance = instances[ii];
                var relationshipInstance = instance as IECRelationshipInstance;
                if (relationshipInstance != null)
                    {
                    relationshipInstances.Add (relationshipInstance);
                    instances.RemoveAt (ii);
                    }
                }

            return relationshipInstances;
            }

        static void ExpandModifiedInstanceConsideringRelationships
            (
            List<IECInstance> modifiedInstances,
            List<IECInstance> newInstances,
            List<IECInstance> deletedInstances,
            List<IECRelationshipInstance> addedAndDeletedRelationships
            )
            {
            // Create a map of instances that are already in the list
            var instancesInList = new List<IECInstance>[] {newInstances, deletedInstances, modifiedInstances};
            // The dictionary serves only as a set keyed by InstanceId; the stored value is never
            // read. It stops the same source object from being added twice and stops objects
            // already listed as new, deleted or modified from being added again.
            var mapInstanceInList = new Dictionary<string,int>();
            foreach (var instances in instancesInList)
                {
                foreach (var instance in instances)
                    mapInstanceInList[instance.InstanceId] = 1;
                }

            foreach (var relInstance in addedAndDeletedRelationships)
                {
                string sourceProperty;
                string targetProperty;
                // Only relationships for which the helper reports a source-side property add their
                // source object; the target is never added here, and the returned property names
                // are not used.
                bool isSourceProperty = IsmUiUtilities.IsPropertyForSource (relInstance, out sourceProperty, out targetProperty);
                if (isSourceProperty)
                    {
                    // Is the source object in the list already?
                    var sourceObject = relInstance.Source;
                    var sourceId = sourceObject.InstanceId;
                    if (!mapInstanceInList.ContainsKey (sourceId))
                        {
                        // Nope. Add it to the list
                        modifiedInstances.Add (sourceObject);
                        // The id is recorded straight away, so a second relationship with the same
                        // source object does not add it again.
                        mapInstanceInList[sourceId] = 1;
                        }
                    }
                }
            }

        static void WriteIdsToTxr (string txrPath, IEnumerable<IECInstance> instances, Dictionary<string, string> instanceIdToIsmId)
            {
            var instancesUsingIsmId = new List<IECInstance>();

            foreach (var instance in instances)
                {
                var instanceId = instance.InstanceId;
                string id = null;

                // If a mapping from instance ID to ISM Id was provided, use that to get the ISM ID
                if (instanceIdToIsmId != null)
                    {
                    // Use the sync ID to look up the ISM Id
                    var syncId = instance.GetPropertyValue ("SyncId").StringValue;
                    // A sync id that is missing from the map is not an error here; the code falls
                    // back to the object's Id property below.
                    if (instanceIdToIsmId.ContainsKey (syncId))
                        id = instanceIdToIsmId[syncId];
                    }

                // If we could not get the ISM ID from syncId, try the Id property
                if (id == null)
                    {
                    var propValue = instance.GetPropertyValue ("Id");
                    if (propValue != null)
                        id = propValue.StringValue;
                    }

                // An object for which neither the map nor its Id property yields a value is passed
                // to ThrowInternalError, with its InstanceId in the message.
                if (id == null)
                    IsmExceptionHelper.ThrowInternalError (System.String.Format ("Failed to get Id for object with InstanceId={0}", instanceId));

                // Create a copy of the instance but do not copy values
                var copyInstance = instance.ClassDefinition.CreateInstance ();
                // The copy carries only the class, the InstanceId and the resolved Id. For
                // example, SyncId "s1" mapped to "42" gives a bare instance whose Id is "42", with
                // no other property values.
                copyInstance.InstanceId = instanceId;
                copyInstance.SetAsString ("Id", id);
                instancesUsingIsmId.Add (copyInstance);
                }

            IsmTxrIO.WriteTxr (txrPath, instancesUsingIsmId, true);
            }


        static void WriteModelToTxr (IsmModel model, string txrPath)
            {
            // IsmModel contains EC instances, but instance copy crashes my out on relationship instances.
            // Fixing this crash would take me quite a bit of time. So, I'm just going to eliminate the issue.
            // 1) Copy all non-relationship instances
            // 2) Copy relationship instance data and link copies of source and target objects

                // Copy EC instances
                var instances = model.CreateEcInstanceList (false);
                var txrList = new List<IECInstance> ();
                foreach (var instance in instances)
                    {
                    // The first pass copies every non-relationship instance by listing each
                    // property's access string and copying exactly those values into a new
                    // instance of the same class.
                    var copyInstance = instance.ClassDefinition.CreateInstance ();

                    var propertiesNamesList = new List<string>();
                    foreach (IECPropertyValue propValue in instance)
                        propertiesNamesList.Add (propValue.AccessString);

                    ECInstanceHelper.CopyInstanceData (instance, copyInstance, propertiesNamesList);
                    txrList.Add (copyInstance);
                    }

                // Copy relationship instance data
                    {
                    var emptyPropertyNameList = new List<string>();
                    foreach (var sourceInstance in instances)
                        foreach (var rel in sourceInstance.GetRelationshipInstances())
                            {
                            // Each relationship is copied only from the instance it starts at, so
                            // a relationship reached again from its target's side is not written
                            // twice.
                            if (rel.Source != sourceInstance)
                                continue;

                            // Copy instance data
                            var instance = rel.ClassDefinition.CreateInstance ();
                            var relInstance = instance as IECRelationshipInstance;
                            if (relInstance != null)
                                {
                                // The empty name list copies no property values onto the new
                                // relationship, so only its class and its Source and Target end up
                                // in the TXR.
                                ECInstanceHelper.CopyInstanceData (rel, relInstance, emptyPropertyNameList);
                                // Source and Target are set to the same instances the model's
                                // relationship uses, not to the copies made in the first pass.
                                relInstance.Source = rel.Source;
                                relInstance.Target = rel.Target;
                                txrList.Add (relInstance);
                                }
                            }
                    }

                // The object copies come first in the list, followed by all of the relationship
                // copies.
                IsmTxrIO.WriteTxr (txrPath, txrList, true);
            }
        }
    }

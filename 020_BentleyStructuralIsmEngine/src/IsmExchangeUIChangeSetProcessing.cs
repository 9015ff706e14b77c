using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.EC.Persistence;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.Structural.Ism.Engine
{
    /// <summary>
    /// Does useful magic hacking to do what we need to do...
    /// </summary>
    internal static class IsmExchangeUIChangeSetProcessing
    {
        /// <summary>
        /// The intention is to get the accepted change set in a form we can push back to the 
        /// switch application to take over into its ModelSource
        /// </summary>
        /// <param name="fullChangeSet"></param>
        /// <param name="acceptedChangeSet"></param>
        /// <returns></returns>
        public static Bentley.EC.Persistence.ChangeSet GetChangeSetToCommit(ChangeSet fullChangeSet, ChangeSet acceptedChangeSet)
        {
            // A new empty set is returned when nothing was accepted; the method never returns
            // null.
            ChangeSet changeSetToCommit = new ChangeSet();

            // quick checks, nothing to do
            if (null == acceptedChangeSet || !acceptedChangeSet.HasChanges)
            {
                return changeSetToCommit;
            }

            // Build dictionary of all instances to cross reference from in-memory instances that will 
            // be passed back eventually instead of instances passed and returned from UI
            Dictionary<string, IECInstance> allInstances = acceptedChangeSet.ToDictionary(
                i => GetStableSyncId(i), /* works for both entity and relationship instances! */
                i => i);                // in-memory instances that will be modified and passed back to origin application


            // Find all instances that were originally added, but that form part of the root of deleted 
            // hierachy (i.e. the full change set has added instance that is either no longer acepted, or missing from the accepted set)
            // NOTE: deleting the parent of an added object is not actually picked up (since add is not yet a state recognized by differltaool)
            // For now, we process the deleted root *only*
            // 
            // NOTE: since we are dealing with added instances, we can ignore relationship instances
            HashSet<string> rootOfDeletedExplicitlyAddedHierachy = new HashSet<string>();
            // Collects the sync ids of entity instances whose accepted state differs from the full
            // set: New in the full set and present among the accepted ones, or Deleted in the full
            // set and missing from them. Relationships touching these ids skip the usual
            // acceptance check below.
            foreach (var instance in fullChangeSet)
            {
                if (!(instance is IECRelationshipInstance))
                {
                    string syncId = GetStableSyncId(instance);
                    ChangeSetElementState chgState = fullChangeSet.GetState(instance);
                    // ignore modified, ignore existing but check only for added and deleted
                    if (chgState == ChangeSetElementState.New)
                    {
                        if (allInstances.ContainsKey(syncId))
                        {
                            rootOfDeletedExplicitlyAddedHierachy.Add(syncId);
                        }
                    }
                    else if (chgState == ChangeSetElementState.Deleted)
                    {
                        if (!allInstances.ContainsKey(syncId))
                        {
                            rootOfDeletedExplicitlyAddedHierachy.Add(syncId);
                        }
                    }
                }
            }


            // NEXT: put the changed instances into the change set, re-attaching them to their source elements in our 
            // ModelSource (i.e. to what we matched when changeset was originally presented to UI)
            foreach (var instance in acceptedChangeSet)
            {
                if (!(instance is IECRelationshipInstance))
                {
                    List<IECPropertyValue> properties = new List<IECPropertyValue>();

                    var enumerator = acceptedChangeSet.GetChangedPropertiesEnumerator(instance);
                    while (enumerator.MoveNext())
                    {
                        properties.Add(enumerator.Current);
                    }

                    // Add the new/modified/deleted instance
                    // Note we don't want to treat any instance as being existing - trust the change state passed back from the UI.
                    // Since they are not automatically treated as existing we do not have to do anything with the ModifiedProps
                    changeSetToCommit.Add(instance, acceptedChangeSet.GetState(instance), addRelationships: false);

                    if (properties.Count > 0)
                    {
                        // Only the properties that the accepted set enumerates as changed are
                        // marked modified, and only when there are any.
                        changeSetToCommit.MarkModified(instance, properties);
                    }
                }
            }

            // Finally - also add any relationship instance that was added or change in an acceptable/desirable fashion
            // Note that changeSet.Add() with no specified state will take the state from IECInstance.ChangeState,
            // which could work well when handling additions (since only added/replaced relationship instances should 
            // make it to ECDbChangeSet).
            // Each member of ECDbChangeSet should be of type IECRelationshipInstance, and with ECInstanceId set and present in the ECDbDataSource.
            // If not something is very wrong...

            // NOTE: since we are dealing only with added, modified or deleted *relationship* instances, we ignore non-relationship instances
            foreach (var instance in fullChangeSet)
            {
                IECRelationshipInstance relInstance = instance as IECRelationshipInstance;
                if (null != relInstance)
                {
                    ChangeSetElementState chgState = fullChangeSet.GetState(relInstance);
                    bool isAdded = chgState == ChangeSetElementState.New;
                    bool isDeleted = chgState == ChangeSetElementState.Deleted;

                    if (isAdded || isDeleted)
                    {
                        IECRelationshipInstance instanceToAdd = null;

                        string relInstanceSyncId = GetStableSyncId(relInstance);
                        string relInstSourceSyncId = GetStableSyncId(relInstance.Source);
                        string relInstTargetSyncId = GetStableSyncId(relInstance.Target);

                        bool skipTheNonAcceptableCheck =
                            rootOfDeletedExplicitlyAddedHierachy.Contains(relInstSourceSyncId) ||
                            rootOfDeletedExplicitlyAddedHierachy.Contains(relInstTargetSyncId);

                        if (skipTheNonAcceptableCheck)
                        {
                            // Only added relationship instances are taken over here
                            if (isAdded)
                            {
                                if (allInstances.ContainsKey(relInstanceSyncId))
                                {
                                    // This is the case where a user took part of a user created hierarchy and 
                                    // undid one particular relationshup instance from what we had.
                                    instanceToAdd = allInstances[relInstanceSyncId] as IECRelationshipInstance;
                                }
                                else
                                {
                                    IECInstance added;
                                    IECInstance addedToSource;
                                    // Both ends must be among the accepted instances; otherwise
                                    // nothing is added for this relationship.
                                    if (allInstances.TryGetValue(relInstSourceSyncId, out added) && allInstances.TryGetValue(relInstTargetSyncId, out addedToSource))
                                    {
                                        // The normal case of UI adding an instance and allowing reject to remove the new relationship instance...
                                        // The only possible issue here is trying to find the instance by its ECInstanceId
                                        // in our in-memory DB and finding one that has a different ClassId
                                        // This probably means someone has been playing with both DLLs

                                        // use clone of relationship created by UI... but change its source & target
                                        instanceToAdd = relInstance.Clone() as IECRelationshipInstance;
                                        instanceToAdd.Source = added;
                                        instanceToAdd.Target = addedToSource;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Otherwise take over the accepted instance, if there is one
                            if (allInstances.ContainsKey(relInstanceSyncId))
                            {
                                instanceToAdd = allInstances[relInstanceSyncId] as IECRelationshipInstance;
                            }
                        }

                        // if we decide to add it, must still add the deleted one we got from UI
                        if (null != instanceToAdd)
                        {
                            // Added with the state from the full change set, even when the
                            // instance was taken from the accepted set.
                            changeSetToCommit.Add(instanceToAdd, chgState);
                        }
                    }
                }
            }

            // Done
            return changeSetToCommit;
        }

        private static string GetStableSyncId(IECInstance instance)
        {
            // IMPORTANT - This method has been modified to work for both entity and relationship instances.
            // Unfortunately, ECDb GetElementByPrimaryKey() mechanism is not available to query relationship instances, so we 
            // use SyncId to cross reference to our in-memory model graphs.
            // For relationship instances since we don't know the source and target of the relationship instance we return sourceSyncId + targetSyncId (and assume is stable...)
            if (instance is IECRelationshipInstance)
            {
                IECRelationshipInstance relInstance = instance as IECRelationshipInstance;
                // Source and Target are assumed to be non-null here; a relationship missing either
                // end fails with a null reference.
                string relInstSourceSyncId = relInstance.Source.GetAsString("SyncId");
                string relInstTargetSyncId = relInstance.Target.GetAsString("SyncId");
                // For example, class "R" with source "A" and target "B" gives "R|A|B", so two
                // relationships of different classes between the same pair keep their own keys.
                return String.Format("{0}|{1}|{2}", relInstance.ClassDefinition.Name, relInstSourceSyncId, relInstTargetSyncId);
            }

            string syncId = instance.GetAsString("SyncId");

            return syncId;
        }
    }
}

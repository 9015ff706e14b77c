/*
 * Wraps an ObjectSetComparer that has SyncID enabled so that its source-versus-target diff can be
 * read through the SourceObjectSet interface, and builds ChangeSets from that diff. Per-key
 * statuses and per-status instance key lists are fetched from the comparer once and then served
 * from dictionaries. CreateChangeSet first handles always-rejected items when that option is on.
 * It then processes either every changed key or only the caller's Accepted and Partial items, and
 * in both cases non-relationship instances go before relationships. Each added non-relationship
 * copy is recorded in m_instanceCache, so relationship endpoints can be pointed at those copies.
 * SourceObjectSetHelper builds always-rejected sync keys and moves RejectAlwaysChangeStatus
 * instances into a ChangeSet of their own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Bentley.DesignSync.Interfaces;
using Bentley.EC.Persistence;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.ECExchange.Differencing;
using Bentley.Logging;
using Bentley.Exceptions;

namespace Bentley.DesignSync.Differencing
    {
    /// <summary>
    /// Source ObjectSetComparer class. 
    /// </summary>
    internal class SourceObjectSetComparer : SourceObjectSet
        {
        #region "member variables"
        /// <summary>
        /// Supplies the source set, the target set, statuses, key lists and sync keys for every
        /// query here; the constructor accepts it only when AppliesSyncID is true.
        /// </summary>
        private ObjectSetComparer m_objectSetComparer;
        /// <summary>
        /// Decides whether two property values differ; it is the comparer's own InstanceComparer
        /// when it has one, otherwise a default InstanceComparer.
        /// </summary>
        private InstanceComparer m_instanceComparer;
        /// <summary>
        /// Maps a key to the copy added to the current ChangeSet, for non-relationship instances
        /// only. It is recreated at the start of each CreateChangeSet call, so endpoint lookups
        /// only find copies made in that call. Adding the same key twice in one call makes
        /// Dictionary.Add throw.
        /// </summary>
        private Dictionary<IECKey, IECInstance> m_instanceCache;
        /// <summary>
        /// Holds instance key lists by status. Each list is filled on the first request for that
        /// status and never refreshed, so later calls return the first answer.
        /// </summary>
        private Dictionary<DiffStatus, List<ECKey>> m_keysWithStatusMap;
        /// <summary>
        /// Holds statuses by key. Each entry is filled on the first GetStatus call for that key and
        /// never refreshed.
        /// </summary>
        private Dictionary<IECKey, DiffStatus> m_ecKeyDiffStatusMap;
        #endregion "member variables"

        #region Constructor
        /// <summary>
        /// Constructor to initialize source object set comparer that compares source set against target set
        /// </summary>
        /// <param name="objectSetComparer">ObjectSetComparer Object</param>
        public SourceObjectSetComparer(ObjectSetComparer objectSetComparer, IAlwaysRejectedResults alwaysRejectedResults)
            : base(alwaysRejectedResults)
            {
            m_logger.debug("In SourceObjectSetComparer constructor ...");
            // Checked before any field is assigned, so a comparer without SyncID is rejected at
            // once; the exception passes through ThrowingPolicy.Apply before it is thrown.
            if (!objectSetComparer.AppliesSyncID)
                {
                m_logger.error("ObjectSetComparer must have SyncID enabled");
                throw ThrowingPolicy.Apply(new InvalidOperationException("ObjectSetComparer must have SyncID enabled"));
                }

            m_objectSetComparer = objectSetComparer;

            m_instanceComparer = null;
            // Uses the comparer's InstanceComparer when it has one; a null there falls through to
            // a freshly built default.
            m_instanceComparer = objectSetComparer.InstanceComparer;
            if (m_instanceComparer == null)
                {
                m_instanceComparer = new InstanceComparer();
                }
            m_keysWithStatusMap = new Dictionary<DiffStatus, List<ECKey>>();
            m_ecKeyDiffStatusMap = new Dictionary<IECKey, DiffStatus>();
            // Runs last, after both status dictionaries have been created.
            FillInternalDictionaries();
            }
        #endregion Constructor

        #region Public Methods
        /// <summary>
        /// GetInstanceKeysWithStatus Method
        /// </summary>
        /// <param name="diffStatus"></param>
        /// <returns></returns>
        public override IList<ECKey> GetInstanceKeysWithStatus(DiffStatus diffStatus)
            {
            m_logger.debug("In GetInstanceKeysWithStatus method ...");

            List<ECKey> ecKeyStatusList = null;
            // A cache hit returns a new list built by ToList, so a caller changing the result
            // cannot alter the cached list.
            if (m_keysWithStatusMap.TryGetValue(diffStatus, out ecKeyStatusList))
                {
                return ecKeyStatusList.ToList();
                }

            // On a cache miss the comparer is asked once and its list is stored. For example, two
            // calls for Modified query the comparer only on the first call.
            ecKeyStatusList = m_objectSetComparer.GetInstanceKeysWithStatus(diffStatus);
            m_keysWithStatusMap.Add(diffStatus, ecKeyStatusList);
            return ecKeyStatusList.ToList();
            }

        /// <summary>
        /// GetRelationshipeKeysWithStatus Method
        /// </summary>
        /// <param name="diffStatus"></param>
        /// <returns></returns>
        public override IList<ECKey> GetRelationshipKeysWithStatus(DiffStatus diffStatus)
            {
            m_logger.debug("In GetRelationshipKeysWithStatus method ...");
            // Relationship key lists are not cached; each call goes straight to the comparer.
            return m_objectSetComparer.GetRelationshipKeysWithStatus(diffStatus);
            }

        /// <summary>
        /// GetInstance Method
        /// </summary>
        /// <param name="ecKey"></param>
        /// <returns></returns>
        public override IECInstance GetInstance(IECKey ecKey)
            {
            m_logger.debug("In GetInstance method ...");
            IECInstance instance = null;
            // For Deleted or NonExisting the instance is read from the target set. Every other
            // status, including New and Modified, reads the source set.
            DiffStatus status = GetStatus(ecKey);
            // The key must really be an ECKey; any other IECKey makes this cast throw
            // InvalidCastException.
            ECKey key = (ECKey) ecKey;
            if (status == DiffStatus.Deleted || status == DiffStatus.NonExisting)
                {
                instance = m_objectSetComparer.TargetSet.GetInstance(key);
                }
            else
                {
                instance = m_objectSetComparer.SourceSet.GetInstance(key);
                }
            return instance;          
            }
      
        /// <summary>
        /// Get the Source Instance
        /// </summary>
        /// <param name="ecKey"></param>
        /// <returns></returns>
        public override IECInstance GetSourceInstance(IECKey ecKey)
            {
            m_logger.debug("In GetSourceInstance method ...");
            // Returns null when no comparer has been set.
            if (m_objectSetComparer == null)
                {
                return null;
                }

            IECInstance instance = null;
            ECKey key = (ECKey)ecKey;
            DiffStatus status = GetStatus(key);
            // Deleted keys give null without touching the source set; NonExisting keys are still
            // looked up in the source set.
            if (status != DiffStatus.Deleted)
                {
                instance = m_objectSetComparer.SourceSet.GetInstance(key);                
                }
            return instance;
            }

        /// <summary>
        /// Get the Target Instance
        /// </summary>
        /// <param name="ecKey"></param>
        /// <returns></returns>
        public override IECInstance GetTargetInstance(IECKey ecKey)
            {
            m_logger.debug("In GetTargetInstance method ...");
            if (m_objectSetComparer == null)
                {
                return null;
                }

            IECInstance instance = null;
            ECKey key = (ECKey)ecKey;
            DiffStatus status = GetStatus(key);
            // New keys give null without touching the target set; every other status, Deleted
            // included, reads the target set.
            if (status != DiffStatus.New)
                {
                instance = m_objectSetComparer.TargetSet.GetInstance(key);                
                }
            return instance;
            }

        /// <summary>
        /// GetStatus for an ECInstance
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public override DiffStatus GetStatus(IECKey key)
            {
            // Serves the cached status. On a miss the comparer is asked, and its answer is stored
            // before being returned.
            if (m_ecKeyDiffStatusMap.ContainsKey(key))
                {
                return m_ecKeyDiffStatusMap[key];
                }

            // The cast needs an ECKey, as in GetInstance.
            DiffStatus diffStatus = m_objectSetComparer.GetStatus((ECKey)key);
            m_ecKeyDiffStatusMap.Add(key, diffStatus);
            return diffStatus;
            }

        /// <summary>
        /// GetECPropertyValue Method
        /// </summary>
        /// <param name="ecKey"></param>
        /// <param name="propertyName"></param>
        /// <param name="propValueVersion"></param>
        /// <returns></returns>
        public override IECPropertyValue GetECPropertyValue(IECKey ecKey, string propertyName, PropertyValueVersion propValueVersion)
            {
            m_logger.debug("In GetECPropertyValue method ...");
            IECInstance instance = null;
            IECPropertyValue ecPropertyValue = null;

            // PropertyValueVersion.Source reads the source instance; any other version value reads
            // the target instance.
            if (propValueVersion == PropertyValueVersion.Source)
                {
                instance = GetSourceInstance(ecKey);                
                }
            else
                {
                instance = GetTargetInstance(ecKey);                
                }
            // A null instance, such as the source side of a Deleted key, gives a null property
            // value rather than an exception.
            if (instance != null)
                {
                ecPropertyValue = Utilities.GetECPropertyValue(instance, propertyName, false);           
                }
            return ecPropertyValue;
            }

        /// <summary>
        /// IsPropertyModified Method
        /// </summary>
        /// <param name="ecKey"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public override bool IsPropertyModified(IECKey ecKey, string propertyName)
            {
            m_logger.debug("In IsPropertyModified method ...");
            // For a New key the target side is null, and for a Deleted key the source side is
            // null; both are passed on to Utilities.GetECPropertyValue as they are.
            IECInstance sourceInstance = GetSourceInstance(ecKey);
            IECInstance targetInstance = GetTargetInstance(ecKey);
            
            IECPropertyValue sourceValue = Utilities.GetECPropertyValue(sourceInstance, propertyName, false);
            IECPropertyValue targetValue = Utilities.GetECPropertyValue(targetInstance, propertyName, false);

            // A property counts as modified when InstanceComparer.Compare returns false for the
            // pair.
            return IsPropertyModified(sourceValue, targetValue);
            }

        /// <summary>
        /// Create a ChangeSet object containing all differences between two ECDb sets
        /// </summary>
        /// <param name="baselineEnabled">flag for the changeset to capture original values</param>
        /// <returns></returns>
        public override ChangeSet CreateChangeSet(bool baselineEnabled)
            {
            // A null status list makes the overload below process every changed key as accepted.
            return CreateChangeSet(baselineEnabled, null);
            }

        /// <summary>
        /// Create a ChangeSet object containing all differences between two ECDb sets
        /// </summary>
        /// <param name="baselineEnabled">flag for the changeset to capture original values</param>
        /// <param name="objectStatusItems">IObjectStatus objects for synchronization</param>
        /// <returns></returns>
        public override ChangeSet CreateChangeSet(bool baselineEnabled, IEnumerable<IObjectStatus> objectStatusItems)
            {
            m_logger.debug("In CreateChangeSet method ...");

            // The cache starts empty for each ChangeSet, so endpoint copies from an earlier call
            // are never reused.
            m_instanceCache = new Dictionary<IECKey, IECInstance>();
            ChangeSet changeset = new ChangeSet(baselineEnabled);

            // Always-rejected items go into the same ChangeSet before any regular item is
            // processed.
            if (AlwaysRejectOptionEnabled)
                {
                ProcessAlwaysRejectedInstances(objectStatusItems, changeset);                
                }

            // No status list means processing the whole diff; otherwise only the listed items are
            // processed.
            if (objectStatusItems == null)
                {
                ProcessAllItems(changeset);
                }
            else
                {
                ProcessItemsBasedOnStatus(objectStatusItems, changeset);
                }
            return changeset;
            }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Process all the items for changeset creation
        /// </summary>
        /// <param name="changeset">Changeset</param>
        private void ProcessAllItems(ChangeSet changeset)
            {
            //add parent items - to name systems
            List<ECKey> ecKeyList = GetAllChangedNonRelationshipKeys();

            // Non-relationship keys are handled first, so their copies are already in
            // m_instanceCache when relationships resolve their endpoints below.
            foreach (ECKey ecKey in ecKeyList)
                {
                IECInstance instance = GetInstance(ecKey);

                if (instance != null)
                    {
                    // On this path every item is accepted as a whole. The cast to ObjectStatus is
                    // needed because ProcessInstanceForChangeSet takes that concrete type.
                    ObjectStatus diffItem = (ObjectStatus)CreateObjectStatusInstance(ecKey);
                    diffItem.AcceptedState = AcceptState.Accepted;

                    ProcessInstanceForChangeSet(diffItem, ecKey, changeset);
                    }
                }

            //add relationship items
            List<ECKey> changedKeyList = GetAllChangedRelationshipKeys();

            // Relationship keys are handled only after all other instances have been added.
            foreach (ECKey ecKey in changedKeyList)
                {
                IECInstance instance = GetInstance(ecKey);

                if (instance != null)
                    {
                    IObjectStatus diffItem = CreateObjectStatusInstance(ecKey);
                    diffItem.AcceptedState = AcceptState.Accepted;
                    // No status item is passed for relationships on this path, so CopyInstance and
                    // GetModifiedPropertyNames receive null for them.
                    ProcessInstanceForChangeSet(null, ecKey, changeset);
                    }
                }
         }

        /// <summary>
        /// Process items of changeset based on the status marked
        /// </summary>
        /// <param name="diffItemList">Diff Item List</param>
        /// <param name="changeset">Changeset</param>
        private void ProcessItemsBasedOnStatus(IEnumerable<IObjectStatus> diffItemList, ChangeSet changeset)
            {
            // Relationship items are held back and processed after the loop, so their endpoints
            // can be matched to copies already in the ChangeSet.
            List<IObjectStatus> relationshipDiffItemList = new List<IObjectStatus>();

            foreach (IObjectStatus diffItem in diffItemList)
                {
                // Only Accepted and Partial items are used; items in any other accept state are
                // skipped.
                if (diffItem.AcceptedState == AcceptState.Accepted || diffItem.AcceptedState == AcceptState.Partial)
                    {
                    IECInstance instance = GetInstance(diffItem.ECKey);
                    // An instance that is not found is null and not a relationship, so it goes
                    // through the first pass, where ProcessInstanceForChangeSet returns without
                    // adding anything.
                    if (!(instance is IECRelationshipInstance))
                        {
                        // Callers must pass ObjectStatus objects; another IObjectStatus
                        // implementation makes this cast throw.
                        ProcessInstanceForChangeSet((ObjectStatus)diffItem, (ECKey)diffItem.ECKey, changeset);
                        }
                    else
                        {
                        relationshipDiffItemList.Add(diffItem);
                        }
                    }
                }
            // Runs only after every non-relationship item has been added and cached.
            foreach (IObjectStatus diffItem in relationshipDiffItemList)
                {                
                ProcessInstanceForChangeSet((ObjectStatus)diffItem, (ECKey)diffItem.ECKey, changeset);
                }
            }

        /// <summary>
        /// Process Instance For ChangeSet creation
        /// </summary>
        /// <param name="diffItem">Diff Item</param>
        /// <param name="ecKey">ECKey</param>
        /// <param name="changeSet">ChangeSet</param>
        private void ProcessInstanceForChangeSet(ObjectStatus diffItem, ECKey ecKey, ChangeSet changeSet)
            {
            m_logger.debug("In ProcessInstanceForChangeSet method ...");
            IECInstance copiedInstance = null;
            IECInstance originalInstance = null;
            // The status comes straight from the comparer here, while GetInstance below goes
            // through the cached GetStatus.
            DiffStatus diffStatus = m_objectSetComparer.GetStatus(ecKey);

            originalInstance = GetInstance(ecKey);

            // Keys with no instance in the set chosen by GetInstance add nothing.
            if (originalInstance == null)
                {
                return;
                }

            // Added Instance
            if (GetChangeSetStateFromDiffStatus(diffStatus) == ChangeSetElementState.New)
                {
                m_logger.debug("New instance with InstanceID : " + originalInstance.InstanceId);
                // The copy is what goes into the ChangeSet; the original stays in its set and is
                // passed on for constraint resolution and the preprocess handler.
                copiedInstance = CopyInstance(originalInstance, diffItem, true);
                if (SetGuidForNewInstanceIds)
                    {
                    // With SetGuidForNewInstanceIds on, the new element gets a fresh GUID string
                    // as its InstanceId instead of the copied one.
                    copiedInstance.InstanceId = System.Guid.NewGuid().ToString();
                    }

                // For new instances the handler receives (copy, source original, null); the
                // Modified branch passes (copy, source, target) and the Deleted branch passes
                // (copy, null, target-side original).
                if (ChangeSetPreprocessHandler != null)
                    {
                    // call preprocess event handler, if more fields need to be added to the instance
                    ChangeSetPreprocessHandler(copiedInstance, originalInstance, null);
                    }
                AddToChangeSet(changeSet, originalInstance, copiedInstance, ecKey, ChangeSetElementState.New);
                }
            // Modified Instance
            else if (GetChangeSetStateFromDiffStatus(diffStatus) == ChangeSetElementState.Modified)
                {
                m_logger.debug("Modified instance with InstanceID : " + originalInstance.InstanceId);                
                ChangeSetElementState modifiedState = ChangeSetElementState.Modified;
                // The target instance is used without a null check, so a key that maps to Modified
                // must exist in the target set.
                IECInstance targetECInstance = m_objectSetComparer.TargetSet.GetInstance(ecKey);
                IECInstance sourceECInstance = originalInstance;
                // A fresh, empty instance of the target class; only the properties copied in below
                // get values.
                copiedInstance = targetECInstance.ClassDefinition.CreateInstance();

                // when preserving original values, we need to include all changed properties even if the
                // final value and original value are identical
                List<string> changedPropertyNames = GetModifiedPropertyNames(targetECInstance, sourceECInstance, diffItem);
                foreach (var propName in changedPropertyNames)
                    {
                    sourceECInstance.FindPropertyValue(propName, true, true, true);
                    }

                // With baselines on, the target values of the changed properties are copied in
                // first, so the element records the original values before the final values
                // replace them.
                if (changeSet.BaselinesEnabled)
                    {
                    // copy all the original values from the target instance first so we have baseline values in every member
                    // assume that initially any array in the target instance is NOT NULL so all the members exist
                    ECInstanceHelper.CopyInstanceData(targetECInstance, copiedInstance, changedPropertyNames);
                    }

                string syncIDName = null;
                syncIDName = Utilities.GetSyncIDPropertyName(copiedInstance);
                // When the sync ID property did not change, its target value is still copied in,
                // so the element carries the sync ID in every case.
                if ((syncIDName != null) && !changedPropertyNames.Contains(syncIDName))
                    {
                    // when preserving original values, we need to always include the syncID
                    ECInstanceHelper.CopyInstanceData(targetECInstance, copiedInstance, new string[] { syncIDName });
                    }

                string labelPropertyName = null;
                labelPropertyName = InstanceLabel.GetPropertyName(copiedInstance.ClassDefinition);
                // The label property is copied from the target only when it is unchanged and the
                // target actually has a value for it.
                if ((labelPropertyName != null) && !changedPropertyNames.Contains(labelPropertyName) &&
                    targetECInstance.GetPropertyValue(labelPropertyName) != null)
                    {
                    // when preserving original values, we need to always include the instancelabel
                    ECInstanceHelper.CopyInstanceData(targetECInstance, copiedInstance, new string[] { labelPropertyName });
                    }

                // With no changed property the element is added as Existing instead of Modified.
                // For example, a Modified key whose only differences are excluded properties gives
                // an empty list here.
                if (changedPropertyNames.Count == 0)
                    {
                    modifiedState = ChangeSetElementState.Existing;
                    }
                // The element is added before the source values are written; the steps below keep
                // working on copiedInstance after it is in the ChangeSet.
                AddToChangeSet(changeSet, sourceECInstance, copiedInstance, ecKey, modifiedState);

                // Array and struct values holding baseline data are removed, so the source copy
                // below writes into empty collections.
                if (changeSet.BaselinesEnabled)
                    {
                    // when preserving original values, clear out all collections in the final instance prior to
                    // copying the final data [destination instance must have empty collections]
                    foreach (var propertyName in changedPropertyNames)
                        {
                        // Each value removed here is an array or struct of a changed property;
                        // simple values keep their baseline and are overwritten by the copy.
                        IECPropertyValue pv = copiedInstance.FindPropertyValue(propertyName, true, true, true);
                        if (pv.IsArray || pv.IsStruct)
                            {
                            copiedInstance.RemoveValue(pv);
                            }
                        }
                    }

                // copy all the changed values
                ECInstanceHelper.CopyInstanceData(sourceECInstance, copiedInstance, changedPropertyNames);
                // The element keeps the target instance's InstanceId, not the source one, so it
                // addresses the target-side instance; only the New branch can get a GUID instead.
                copiedInstance.InstanceId = targetECInstance.InstanceId;

                // when not preserving original values, only include the changed values to set
                // this will implicitly set all properties on this changeset element to be the same as the original
                if (!changeSet.BaselinesEnabled)
                    {
                    // Without baselines, MarkModified is given exactly the changed property
                    // values. For example, if only one property changed, the list holds one value
                    // and every other property is treated as equal to the original.
                    List<IECPropertyValue> changedProperties = new List<IECPropertyValue>();
                    foreach (var propertyName in changedPropertyNames)
                        {
                        changedProperties.Add(copiedInstance.FindPropertyValue(propertyName, true, true, true));
                        }
                    changeSet.MarkModified(copiedInstance, changedProperties);
                    }

                // Runs after the final values are in place, comparing them with the target
                // instance so that shrunken arrays can be detected.
                if (HandleArraysAsBlobs) 
                    { 
                    // detect array reductions before blob array is created
                    HandleInstanceArraySizeReductions(copiedInstance, targetECInstance, changedPropertyNames); 
                    }

                if (ChangeSetPreprocessHandler != null)
                    {
                    // call preprocess event handler, if more fields need to be added to the instance
                    ChangeSetPreprocessHandler(copiedInstance, sourceECInstance, targetECInstance);
                    }
                }
            // Deleted Instance
            else if (GetChangeSetStateFromDiffStatus(diffStatus) == ChangeSetElementState.Deleted)
                {
                // Deleted instances are copied with false as the third argument, unlike new
                // instances, and the copy is added in the Deleted state.
                m_logger.debug("Deleted instance with InstanceId : " + originalInstance.InstanceId);
                copiedInstance = CopyInstance(originalInstance, diffItem, false);

                if (ChangeSetPreprocessHandler != null)
                    {
                    // call preprocess event handler, if more fields need to be added to the instance
                    ChangeSetPreprocessHandler(copiedInstance, null, originalInstance);
                    }
                AddToChangeSet(changeSet, originalInstance, copiedInstance, ecKey, ChangeSetElementState.Deleted);
                }
            }

        /// <summary>
        /// Records top-level struct arrays that are shorter in the changeset copy than in the
        /// target instance, then hands nested arrays to the recursive helper. For example, a
        /// changed struct array with 3 target members and 2 copy members adds its name as an
        /// ACCESSOR element. The names end up in the copy's extended data under
        /// KEY_STRUCTARRAY_ACCESSORS.
        /// </summary>
        private void HandleInstanceArraySizeReductions(IECInstance instanceForCS, IECInstance targetECInstance, List<string> propertyNames)
            {
            List<string> structArrayList = new List<string>();
            foreach (var propName in propertyNames)
                {
                IECPropertyValue targetValue = targetECInstance.GetPropertyValue(propName);
                IECPropertyValue sourceValue = instanceForCS.FindPropertyValue(propName, false, false, true);
                // Properties missing on either side are skipped.
                if (targetValue != null && sourceValue != null)
                    {
                    IECStructArrayValue targetStructArrayValue = targetValue as IECStructArrayValue;
                    IECStructArrayValue sourceStructArrayValue = sourceValue as IECStructArrayValue;
                    if ((targetStructArrayValue != null) && (sourceStructArrayValue != null))
                        {
                        // Only a strictly smaller member count is recorded; equal or larger arrays
                        // are left alone.
                        if (sourceStructArrayValue.Count < targetStructArrayValue.Count)
                            {
                            structArrayList.Add(propName);
                            }
                        }
                    }
                }
            if (structArrayList.Count > 0)
                {
                XElement accessorsList = new XElement("STRUCTARRAY_LIST", structArrayList.Select(x => new XElement("ACCESSOR", x)));
                if (!accessorsList.IsEmpty)
                    {
                    // The XML is stored as its string form rather than as an XElement.
                    instanceForCS.ExtendedDataValueSetter.Add("KEY_STRUCTARRAY_ACCESSORS", accessorsList.ToString()); // when writing to custom xml, write output string instead of XML. otherwise get implicit conversion
                    }
                }           
            // Runs for every changed property whether or not any top-level reduction was found,
            // and may add members to non-struct arrays in instanceForCS.
            HandleContainerArraySizeReductions(instanceForCS, targetECInstance, propertyNames);
            }

        /// <summary>
        /// Walks the named properties of two matching containers. Pairs of structs are searched
        /// recursively, and struct arrays are compared member by member over the indexes both sides
        /// have. Any other array on the source side gets empty members added until it is as long as
        /// the target array. For example, a primitive array with 2 source members and 4 target
        /// members ends with 4 source members.
        /// </summary>
        private void HandleContainerArraySizeReductions(IECValueContainer sourceContainer, IECValueContainer targetContainer, List<string> propertyNames)
            {
            foreach (var propName in propertyNames)
                {
                IECPropertyValue targetValue = targetContainer.GetPropertyValue(propName);
                IECPropertyValue sourceValue = sourceContainer.FindPropertyValue(propName, false, false, true);
                if (targetValue != null && sourceValue != null)
                    {
                    IECStructValue targetStruct = targetValue as IECStructValue;
                    IECStructValue sourceStruct = sourceValue as IECStructValue;
                    if (targetStruct != null && sourceStruct != null)
                        {
                        CheckStructForArraySizeReductions(sourceStruct, targetStruct);
                        }
                    IECArrayValue targetArray = targetValue as IECArrayValue;
                    IECArrayValue sourceArray = sourceValue as IECArrayValue;
                    if ((targetArray != null) && (sourceArray != null))
                        {
                        // An empty target array cannot be longer than the source, so that property
                        // is skipped.
                        if (targetArray.Count == 0)
                            {
                            // if target array is empty, will not detect a reduction in size
                            continue;
                            }
                        IECStructArrayValue targetStructArray = targetValue as IECStructArrayValue;
                        IECStructArrayValue sourceStructArray = sourceValue as IECStructArrayValue;
                        if ((targetStructArray != null) && (sourceStructArray != null))
                            {
                            // check every array member
                            for (int ix = 0; ix < sourceStructArray.Count; ix++)
                                {
                                // Source members at indexes past the end of the target array have
                                // no counterpart and are not checked.
                                if (ix < targetStructArray.Count)
                                    {
                                    CheckStructForArraySizeReductions((IECStructValue)sourceStructArray[ix], (IECStructValue)targetStructArray[ix]);
                                    }
                                }
                            }
                        else
                            {
                            // Each Add appends one member to the source array, so the loop ends
                            // exactly when both counts are equal.
                            while (sourceArray.Count < targetArray.Count)
                                {
                                // extend source array to match target array
                                sourceArray.Add();
                                }
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Collects the member names of the target struct and checks those members recursively, so
        /// structs nested at any depth are reached. Members that exist only on the source struct
        /// are not visited.
        /// </summary>
        private void CheckStructForArraySizeReductions(IECStructValue sourceStructValue, IECStructValue targetStructValue)
            {
            if (targetStructValue != null && sourceStructValue != null)
                {
                List<string> memberNamesList = new List<string>();
                // get array of all container property names
                var iter = targetStructValue.GetEnumerator(true);
                while (iter.MoveNext())
                    {
                    memberNamesList.Add(iter.Current.Property.Name);
                    }

                // check everything in the struct
                HandleContainerArraySizeReductions(sourceStructValue, targetStructValue, memberNamesList);
                }
            }

        /// <summary>
        /// Add ECInstance to Changed Set
        /// </summary>
        /// <param name="changeSet">ChangeSet</param>
        /// <param name="originalInstance">Original Instance</param>
        /// <param name="copiedInstance">Copied Instance</param>
        /// <param name="ecKey">ECKey</param>
        /// <param name="changeSetElementState">Change Set State</param>
        private void AddToChangeSet(ChangeSet changeSet, IECInstance originalInstance, IECInstance copiedInstance,
                                    IECKey ecKey, ChangeSetElementState changeSetElementState)
            {
            m_logger.debug("In AddToChangeSet method ...");
            // Relationship copies get their endpoints set from the original relationship; other
            // copies are recorded in the cache so later relationships can point at them.
            IECRelationshipInstance copiedRelationshipInstance = (copiedInstance as IECRelationshipInstance);
            if (copiedRelationshipInstance != null)
                {
                IECRelationshipInstance originalRelationshipInstance = (originalInstance as IECRelationshipInstance);
                SetConstraints(originalRelationshipInstance, copiedRelationshipInstance);
                }
            else
                {
                // Relationship copies are never cached, so GetConstraintInstance can return only
                // non-relationship copies from this cache.
                m_instanceCache.Add(ecKey, copiedInstance);
                }
            changeSet.Add(copiedInstance, changeSetElementState);
            }

        /// <summary>
        /// Set Constraints in Relationship Instances
        /// </summary>
        /// <param name="originalRelationship">Original Relationship Instance</param>
        /// <param name="newRelationship">New Relationship Instance</param>
        private void SetConstraints(IECRelationshipInstance originalRelationship, IECRelationshipInstance newRelationship)
            {
            m_logger.debug("In SetConstraints method ...");
 
            // Each endpoint is found through the comparer's sync key for the original
            // relationship's end, not by that end's own identity.
            IECInstance sourceInstance = GetConstraintInstance(m_objectSetComparer.GetSyncKey(originalRelationship.Source));
            IECInstance targetInstance = GetConstraintInstance(m_objectSetComparer.GetSyncKey(originalRelationship.Target));

            // An endpoint that cannot be found in the cache or in either set leaves that end of
            // the copy as it was.
            if (sourceInstance != null)
                { 
                newRelationship.Source = sourceInstance;
                }
            if (targetInstance != null)
                { 
                newRelationship.Target = targetInstance;
                }
            }

        /// <summary>
        /// Returns constraint instance
        /// </summary>
        /// <param name="constraintKey">Ec Key for the constraint instance</param>
        /// <returns></returns>
        private IECInstance GetConstraintInstance(ECKey constraintKey)
            {
            m_logger.debug("In GetConstraintInstance method ...");
            IECInstance instance;
            // A cache hit returns the copy already in the ChangeSet, so the relationship points at
            // that same element.
            if (m_instanceCache.TryGetValue(constraintKey, out instance))
                {
                return instance;
                }
            
            // The target set is searched before the source set; the source set is used only when
            // the target has no instance for the key.
            instance = m_objectSetComparer.TargetSet.Instances.GetInstance(constraintKey);
            if (instance == null)
                {
                instance = m_objectSetComparer.SourceSet.Instances.GetInstance(constraintKey);
                }
            if (instance != null)
                {
                m_logger.debug("Constraint not found in ChangeSet, using instance from target or source set");
                // The instance is cloned and the clone's relationship instances are cleared before
                // it is returned. The clone is not cached, so each lookup of the same key clones
                // again.
                IECInstance copiedInstance = (IECInstance) instance.Clone();
                copiedInstance.GetRelationshipInstances().Clear();
                return copiedInstance;
                }
            return null;
            }

        /// <summary>
        /// GetRelationship End Point Method
        /// </summary>
        /// <param name="ecKey"></param>
        /// <param name="endPoint">0 - Source, non-zero - Target</param>
        /// <param name="propValueVersion"></param>
        /// <returns></returns>
        public override IECInstance GetRelationshipEndPoint(IECKey ecKey, ECRelationshipEnd endPoint, PropertyValueVersion propValueVersion)
            {
            m_logger.debug("In GetRelationshipEndPoint method ...");
            IECInstance instance = null;
            var key = (ECKey) ecKey;
            // Throws when neither set has a relationship under this key, so ordinary instance keys
            // are rejected.
            if ((m_objectSetComparer.SourceSet.Relationships[key] == null) && (m_objectSetComparer.TargetSet.Relationships[key] == null))
                {
                throw new ArgumentException("Endpoint can only be provided for Relationship Instance");                
                }

            // Source reads the source set's relationship and any other version reads the target's.
            // A relationship missing from the chosen set returns null even when the other set has
            // it.
            if (propValueVersion == PropertyValueVersion.Source)
                {
                var relationship = m_objectSetComparer.SourceSet.Relationships[key];
                var relationshipInstance = relationship != null ? relationship.Instance as IECRelationshipInstance : null;
                if (relationshipInstance == null)
                    {
                    return null;
                    }
                 // ECRelationshipEnd.Source returns the Source end; any other value returns the
                 // Target end.
                 if (endPoint == ECRelationshipEnd.Source) 
                    {
                    instance = relationshipInstance.Source;
                    }
                else
                    {
                    instance = relationshipInstance.Target;
                    }
                }
            else
                {
                var relationship = m_objectSetComparer.TargetSet.Relationships[key];
                var relationshipInstance = relationship != null ? relationship.Instance as IECRelationshipInstance : null;
                if (relationshipInstance == null)
                    {
                    return null;
                    }
                if (endPoint == ECRelationshipEnd.Source)
                    {
                    instance = relationshipInstance.Source;
                    }
                else
                    {
                    instance = relationshipInstance.Target;
                    }                
                }
            return instance;
            }

        /// <summary>
        /// Passes the comparer's list through unchanged, with no caching.
        /// </summary>
        protected internal override IList<ECKey> GetAllInstanceKeys()
            {
            return m_objectSetComparer.GetAllInstanceKeys();
            }

        /// <summary>
        /// Passes the comparer's list through unchanged, with no caching.
        /// </summary>
        protected internal override IList<ECKey> GetAllRelationshipKeys()
            {
            return m_objectSetComparer.GetAllRelationshipKeys();
            }

        /// <summary>
        ///  Whether a property value was modified or not between the source property value and the target property value.
        /// </summary>
        /// <param name="newECPropertyValue">Source property value.</param>
        /// <param name="oldECPropertyValue">Target property value.</param>
        /// <returns>True/False</returns>
        private bool IsPropertyModified(IECPropertyValue newECPropertyValue, IECPropertyValue oldECPropertyValue)
            {
            m_logger.debug("In IsPropertyModified method ...");
            // Compare returns true for equal values, so its result is inverted.
            bool isModified = !m_instanceComparer.Compare(newECPropertyValue, oldECPropertyValue);

            return isModified;
            }

        /// <summary>
        /// Gets the list of property names that were modified between target instance and source instance.
        /// </summary>
        /// <param name="targetECInstance">Target instance</param>
        /// <param name="sourceECInstance">Source instance</param>
        /// <param name="diffItem">Diff Item</param>
        /// <returns>List of property names.</returns>
        private List<string> GetModifiedPropertyNames(IECInstance targetECInstance, IECInstance sourceECInstance, IObjectStatus diffItem)
            {
            m_logger.debug("In GetModifiedPropertyNames method ...");
            List<string> propertyNames = new List<string>();

            // Only properties of the source instance's class are checked; a property defined only
            // on the target class never appears in the result.
            foreach (IECProperty prop in sourceECInstance.ClassDefinition)
                {
                IECPropertyValue sourceValue = Utilities.GetECPropertyValue(sourceECInstance, prop.Name, false);
                // Exclusion is decided from the status item and the source value before the target
                // value is read, so excluded properties never reach the comparer.
                if (IsPropertyExcludedFromChangeSet(diffItem, prop.Name, sourceValue))
                    {
                    continue;
                    }

                IECPropertyValue targetValue = Utilities.GetECPropertyValue(targetECInstance, prop.Name, false);
                if (IsPropertyModified(sourceValue, targetValue))
                    {
                    propertyNames.Add(prop.Name);
                    }
                }
            return propertyNames;
            }

        #endregion "Private Methods"
        }

    /// <summary>
    /// helper methods
    /// </summary>
    public static class SourceObjectSetHelper
        {
        public static string GetAlwaysRejectedSyncKey(IECKey ecKey, string applicationName)
            {
            // The key's string form is followed by a colon and the application name. For example,
            // application name AppA gives the key text plus ":AppA"; a null or empty name gives
            // the key text alone.
            string syncID = ecKey.ToString();
            if (!string.IsNullOrEmpty(applicationName))
                {
                syncID += ":" + applicationName;                
                }
            return syncID;
            }

        /// <summary>
        /// Extract all RejectAlways instances from the given changeSet
        /// Cannot have all Rejected changes in changeSet as it is a validation process
        /// so extract all RejectAlways instances in a new changeSet
        /// </summary>
        /// <param name="sourceChangeSet">Source Change Set</param>
        /// <param name="updateSourceChangeSet">True - Remove RejectAlways instances from source changeSet; False - Don't remove RejectAlways instances from source changeSet.</param>
        /// <returns></returns>
        public static ChangeSet ExtractRejectAlwaysInstances(ChangeSet sourceChangeSet, bool updateSourceChangeSet)
            {
            // Collects every RejectAlwaysChangeStatus instance found in the source ChangeSet,
            // keeping each one's state.
            ChangeSet rejectAlwaysChangeSet = new ChangeSet();
            // Removals are collected and applied after the loop, so the source ChangeSet is not
            // changed while it is being enumerated.
            List<IECInstance> instanceToBeRemoved = new List<IECInstance>();
            foreach (IECInstance instance in sourceChangeSet)
                {
                // Check whether the change is marked as RejectAlways or not
                if (instance.ClassDefinition.Name == "RejectAlwaysChangeStatus")
                    {
                    IECInstance newInstance = null;
                    ChangeSetElementState instanceState = sourceChangeSet.GetState(instance);
                    var modifiedProperties = new List<IECPropertyValue>();
                    // Only Modified instances carry a changed-property list; other states add the
                    // instance alone.
                    if (instanceState == ChangeSetElementState.Modified)
                        {
                        // extract states for modified properties
                        IEnumerator changedPropertyenumerator = sourceChangeSet.GetChangedPropertiesEnumerator(instance);
                        // The enumerator is reset before reading, so every changed property is
                        // collected from the start.
                        changedPropertyenumerator.Reset();
                        while (changedPropertyenumerator.MoveNext())
                            {
                            var pv = changedPropertyenumerator.Current as IECPropertyValue;
                            modifiedProperties.Add(pv);
                            }
                        }

                    // With updateSourceChangeSet true the same instance object moves to the new
                    // ChangeSet and is removed from the source ChangeSet below. With false, a new
                    // instance holding copies of all its property data is added and the source
                    // ChangeSet is left as it was.
                    if (updateSourceChangeSet)
                        {
                        newInstance = instance;
                        instanceToBeRemoved.Add(instance);
                        }
                    else
                        {
                        newInstance = instance.ClassDefinition.CreateInstance();
                        ECInstanceHelper.CopyInstanceData(instance, newInstance, ECInstanceHelper.GetAsPropertyAccessors(instance));
                        }
                
                    // The new ChangeSet keeps each instance's original state, such as New,
                    // Modified or Deleted.
                    rejectAlwaysChangeSet.Add(newInstance, instanceState);
                    // after instance add, add changed properties
                    if (modifiedProperties.Count > 0)
                        {
                        rejectAlwaysChangeSet.MarkModified(newInstance, modifiedProperties); // must add all together with MarkModified api, not individually
                        }
                    }
                }
            // Runs only when updateSourceChangeSet was true; otherwise the list is empty.
            foreach (IECInstance instance in instanceToBeRemoved)
                {
                sourceChangeSet.Remove(instance);
                }
            return rejectAlwaysChangeSet;
            }
        }
    }

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECExchange;
using Bentley.ECExchange.Differencing;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Operations;

using Bentley.DesignSync.Interfaces;

namespace Bentley.DesignSync.Differencing
    {
    /// <summary>
    /// This class creates a source InstanceSet object from a ChangeSet object.
    /// </summary>
    internal class SourceChangeSet : SourceObjectSet
        {
        #region Member Variables

        private ChangeSet m_changeSet;

        // The instance cache is a dictionary of a ECKey and the object
        // The key is an ECKey. We use this created key to reduce the frequency at which the ToString is
        // called on the PropertyValue.
        IDictionary<ECKey, IECInstance> m_instanceCache;

        #endregion

        #region Construction

        /// <summary>
        /// A public constructor for the SourceChangeSet class
        /// </summary>
        public SourceChangeSet (ChangeSet changeSet, 
                                IAlwaysRejectedResults alwaysRejectedResults)
            : base (alwaysRejectedResults)
            {
            m_logger.info ("In SourceChangeSet constructor ...");
            m_changeSet = changeSet;
            // The capacity is set to the change set count because the cache holds one entry per
            // instance in the change set.
            m_instanceCache = new Dictionary<ECKey, IECInstance> (changeSet.Count);
            FillInternalDictionaries ();
            // This runs after FillInternalDictionaries and after m_changeSet is assigned, because
            // it enumerates m_changeSet directly.
            FillDictionaryWithChangeSet ();
            }

        #endregion

        #region SourceObjectSet public methods

        /// <summary>
        /// This method gets all the instances in the changeset with the provided status
        /// </summary>
        /// <returns> List of ECKeys of all Instances with the given Status </returns>
        /// <param name="diffStatus">the interested instance state</param>
        public override IList<ECKey> GetInstanceKeysWithStatus (DiffStatus diffStatus)
            {
            m_logger.info ("In GetInstanceKeysWithStatus method ...");
            List<ECKey> filteredInstanceKeyList = new List<ECKey> ();

            IEnumerable enumerableChangeSetWithStatus = this.GetEnumerableChangeSetWithStatus (diffStatus);
            foreach (IECInstance eachInstance in enumerableChangeSetWithStatus)
                {
                // Relationship instances are left out here; GetRelationshipKeysWithStatus returns
                // them instead.
                if (!(eachInstance is IECRelationshipInstance))
                    {
                    // Instance keys use false as the third argument, the same form the cache uses,
                    // so these keys can be looked up with GetInstance.
                    filteredInstanceKeyList.Add (Bentley.ECExchange.Differencing.Utility.GetSyncKey(eachInstance, true, false));
                    }
                }
            return filteredInstanceKeyList;
            }

        public override IList<ECKey> GetRelationshipKeysWithStatus (DiffStatus diffStatus)
            {
            m_logger.info ("In GetRelationshipKeysWithStatus method ...");
            List<ECKey> filteredInstanceKeyList = new List<ECKey> ();
            IEnumerable enumerableChangeSetWithStatus = GetEnumerableChangeSetWithStatus (diffStatus);

            foreach (IECInstance eachInstance in enumerableChangeSetWithStatus)
                {
                if (eachInstance is IECRelationshipInstance)
                    filteredInstanceKeyList.Add (Bentley.ECExchange.Differencing.Utility.GetSyncKey (eachInstance, true, false));
                }
            return filteredInstanceKeyList;
            }

        /// <summary>
        /// This function returns the Target instance.
        /// </summary>
        /// <param name="ecKey">Key of the Instance.</param>
        public override IECInstance GetInstance (IECKey ecKey)
            {
            m_logger.info("In GetInstance method ...");
            IECInstance targetInstance = null;
            // The cast requires the concrete ECKey type; any other IECKey implementation throws
            // InvalidCastException. A key that is not cached leaves targetInstance null.
            m_instanceCache.TryGetValue((ECKey)ecKey, out targetInstance);
            DiffStatus diffStatus = this.GetStatus(ecKey);

            // Rejected comes from a Removed state and Unchanged from any state not mapped below,
            // so these callers get the baseline copy rather than the tracked instance. New and
            // Modified instances are returned as tracked.
            if (diffStatus == DiffStatus.Deleted || diffStatus == DiffStatus.Equal)
                {
                targetInstance = m_changeSet.GetBaseline(targetInstance);
                }
            return targetInstance;
            }

        public override IECInstance GetSourceInstance (IECKey ecKey)
            {
            m_logger.info("In GetSourceInstance method ...");
            // Not applicable
            return null;
            }

        public override IECInstance GetTargetInstance (IECKey ecKey)
            {
            m_logger.info("In GetTargetInstance method ...");
            // Not applicable
            return null;
            }

        /// <summary>
        /// Returns the last resolution state of the given instance
        /// </summary>
        /// <param name="ecKey">This is the key of the instance</param>
        /// <returns>This function returns the values of enum DiffStatus</returns>
        public override DiffStatus GetStatus (IECKey ecKey)
            {
            m_logger.info("In GetStatus method ...");
            IECInstance instance = null;
            m_instanceCache.TryGetValue((ECKey)ecKey, out instance);

            // A key not found in the cache reports Unresolved rather than Unchanged, so a missing
            // entry is never mistaken for an untouched one.
            if (instance == null)
                {
                return DiffStatus.NonExisting; // We do not want to accept the same instance first from target
                                                // and secondly from source
                }
            ChangeSetElementState state = (ChangeSetElementState)m_changeSet.GetState (instance);
            return GetDiffStatusFromChangeSetState (state);
            }

        public override IECPropertyValue GetECPropertyValue (IECKey ecKey, 
                                                             string propertyName, 
                                                             PropertyValueVersion propValueVersion)
            {
            m_logger.info("In GetECPropertyValue method ...");
            IECPropertyValue propValue = null;
            IECInstance instance = null;
            m_instanceCache.TryGetValue((ECKey)ecKey, out instance);
            if (instance == null)
                {
                return null;
                }
            // Current reads the tracked instance. Any other version needs baselines, and it
            // returns null when baselines are disabled or no baseline exists.
            if (propValueVersion == PropertyValueVersion.Source)
                {
                // Get modified value from changeset or the unmodified value from the baseline
                propValue = Utilities.GetECPropertyValue (instance, propertyName, false);
                }
            else if (m_changeSet.BaselinesEnabled)
                {
                IECInstance origInstance = m_changeSet.GetBaseline (instance);
                if (origInstance != null)
                    propValue = Utilities.GetECPropertyValue (origInstance, propertyName, false);
                }
            return propValue;
            }

        public override IECInstance GetRelationshipEndPoint (IECKey ecKey, 
                                                             ECRelationshipEnd endPoint, 
                                                             PropertyValueVersion propValueVersion)
            {
            m_logger.info("In GetRelationshipEndPoint method ...");
            throw new System.NotImplementedException ("Yet to work on this for ChangeSet");
            }

        public override bool IsPropertyModified (IECKey ecKey, string propertyName)
            {
            m_logger.info("In IsPropertyModified method ...");
            bool retVal = false;
            DiffStatus state = this.GetStatus(ecKey);

            // New (Accepted) and Removed (Rejected) instances report every property as modified.
            // Only Conflicted, which comes from Modified, checks the changed-property list. Any
            // other status returns false.
            switch (state)
                {
                case DiffStatus.New:
                    retVal = true;
                    break;
                case DiffStatus.Deleted:
                    retVal = true;
                    break;
                case DiffStatus.Modified:
                    // For a Conflicted status GetInstance returns the tracked instance, not the
                    // baseline, so the change set can enumerate its changed properties.
                    IECInstance instance = this.GetInstance(ecKey);
                    IEnumerator<IECPropertyValue> enumProp = m_changeSet.GetChangedPropertiesEnumerator(instance);
                    while (enumProp.MoveNext())
                        {
                        IECPropertyValue propValue = enumProp.Current;
                        // Properties are matched by Name only, not by access string.
                        if (propValue.Property.Name == propertyName)
                            {
                            retVal = true;
                            break;
                            }
                        }
                    break;
                }
            return retVal;
            }

        /// <summary>
        /// This function returns an insync ChangeSet from the source object set
        /// </summary>
        /// <param name="baselineEnabled">True if baselines should be enabled</param>
        /// <remarks>
        /// If we are enabling baselines, we ensure that the ChangeSet passed contains baselines.
        /// If we are not enabling, we ensure that the ChangeSet passed has baselines but they are disabled.
        /// </remarks>
        public override ChangeSet CreateChangeSet (bool baselineEnabled)
            {
            return CreateChangeSet (baselineEnabled, null);
            }

        public override ChangeSet CreateChangeSet (bool baselineEnabled, IEnumerable<IObjectStatus> objectStatusItems)
            {
            m_logger.info("In GetChangeSet method ...");
            // This check runs before the output set is built, so a request for baselines on a
            // source without them throws before any work is done.
            if (baselineEnabled && !m_changeSet.BaselinesEnabled)
                {
                m_logger.error("Baselines not enabled on source ChangeSet");
                throw Exceptions.ThrowingPolicy.Apply (new System.NotSupportedException ("Baselines not enabled on source ChangeSet"));
                }

            ChangeSet insyncChangeSet = new Bentley.EC.Persistence.ChangeSet(baselineEnabled);

            // Always accepted items are to be populated in the ChangeSet - No matter if the item was accepted in the columnar 
            // differencing UI.This is important for selective synchronization also 
            if (AlwaysRejectOptionEnabled)
                {
                this.ProcessAlwaysRejectedInstances (objectStatusItems, insyncChangeSet);
                }

            // A null status list means every changed key is treated as accepted. Otherwise only
            // the statuses passed in decide.
            if (objectStatusItems == null)
                {
                ProcessAllItems (baselineEnabled, insyncChangeSet);
                }
            else
                {
                ProcessItemsBasedOnStatus (baselineEnabled, objectStatusItems, insyncChangeSet);
                }
            return insyncChangeSet;
            }

        private void ProcessAllItems (bool baselineEnabled, ChangeSet changeset)
            {
            List<ECKey> allKeys = this.GetAllChangedKeys ();
            foreach (ECKey eachKey in allKeys)
                {
                // Since the IECInstance and the propertyValue structures in DSC are attached to a ugly change tracker thingy,
                // we cannot clone them.So, We create a columnar instance if the user wants  to see this value
                // This shouldnt be much of a performance hit currently since the Get calls in EC dont have a huge overhead
                IECInstance entryA = this.GetInstance (eachKey);
                if (entryA != null) 
                    {
                    // The cast requires CreateObjectStatusInstance to return an ObjectStatus.
                    // Forcing Accepted lets the shared per-instance code process it like a
                    // user-accepted item.
                    ObjectStatus diffItem = (ObjectStatus) this.CreateObjectStatusInstance (eachKey);
                    diffItem.AcceptedState = AcceptState.Accepted;
                    if (baselineEnabled)
                        {
                        this.ProcessInstanceBaselineEnabled (changeset, diffItem);
                        }
                    else
                        {
                        this.ProcessInstanceBaselineDisabled (changeset, diffItem);
                        }
                    }
                }
            }

        private void ProcessItemsBasedOnStatus (bool baselineEnabled, IEnumerable<IObjectStatus> objectStatusItems, ChangeSet changeset)
            {
            m_logger.debug ("in ProcessItemsBasedOnStatus");
            foreach (IObjectStatus entry in objectStatusItems)
                {
                // Each entry must be an ObjectStatus. A different IObjectStatus implementation
                // yields null here, and the next line throws NullReferenceException.
                ObjectStatus diffItem = entry as ObjectStatus;
                // Only Accepted and RejectedAlways items are written to the output; every other
                // accept state is skipped.
                if ( diffItem.AcceptedState == AcceptState.Accepted || diffItem.AcceptedState == AcceptState.AlwaysRejected )
                    {
                    if (baselineEnabled)
                        {
                        this.ProcessInstanceBaselineEnabled (changeset, diffItem);
                        }
                    else
                        {
                        this.ProcessInstanceBaselineDisabled (changeset, diffItem);
                        }
                    }
                }
            }

        private void ProcessInstanceBaselineEnabled (ChangeSet changeset, ObjectStatus diffItem)
            {
            ECKey ecKey = (ECKey)diffItem.ECKey;
            // Get the IECInstance or the IECRelationshipInstance from the changeset since Binding
            //  cannot be guaranteed if the item is a relationship or element. This will limit the code change
            // on the client side
            IECInstance instance = this.GetInstance (ecKey);

            // Keys with no cached instance are skipped silently.
            if (instance == null)
                return;
            ChangeSetElementState changeSetElementState = m_changeSet.GetState(instance);

            // The changeset contains only the modified properties of an ECInstance
            if (changeSetElementState == ChangeSetElementState.Modified)
                {
                m_logger.debug ("Instance modified. InstanceId : " + instance.InstanceId);
                
                // The base line ECInstance gives the original value of all properties in the changeset
                IECInstance baseECInstance = this.m_changeSet.GetBaseline (instance).Clone() as IECInstance;
                
                if (baseECInstance == null)
                    {
                    return;
                    }
                // The clone is added before its values are overwritten, so the output holds the
                // baseline values with the accepted changes applied on top.
                changeset.Add (baseECInstance);
                IEnumerator<IECPropertyValue> enumerator = m_changeSet.GetChangedPropertiesEnumerator(instance);
                while (enumerator.MoveNext())
                    {
                    IECPropertyValue eachProperty = enumerator.Current;
                    string propertyAccessString = eachProperty.AccessString;
                    // Excluded properties keep their baseline value in the clone.
                    if (! (this.IsPropertyExcludedFromChangeSet (diffItem, propertyAccessString, eachProperty)) )
                        {
                        // The string form is copied when it exists. The native value is used only
                        // when StringValue is null.
                        if (eachProperty.StringValue != null)
                            {
                            baseECInstance.FindPropertyValue(propertyAccessString, true, true, true).StringValue = eachProperty.StringValue;
                            }
                        else
                            {
                            baseECInstance.FindPropertyValue(propertyAccessString, true, true, true).NativeValue = eachProperty.NativeValue;
                            }
                        }
                    }
                return;
                }
            else if (changeSetElementState == ChangeSetElementState.New)
                {
                // The copy is made before relationships are updated and before the id may be
                // replaced, so relationships are re-pointed to the object that is actually added.
                m_logger.debug ("New instance with InstanceID : " + instance.InstanceId);
                // Create a columnar instance first so that we can turn off the ECClassTracking if it is enabled
                // We need to specifically turn off the tracking since we use the IECInstance to verify if the object already 
                // exists in the PW ECDataset or not. If the IECInstance is in an unchanged state then the ECSchema class is left
                // unchanged and when Sychronization update call gets invoked, it could possibly update the wrong record.
                IECInstance newInstance = this.CopyInstance (instance, diffItem, true);
                this.UpdateRelationshipsInvolvingObject (instance, newInstance);
                // Replacing the id comes after relationships are updated. Any relationship logic
                // keyed on the old id therefore still sees the original id.
                if (this.SetGuidForNewInstanceIds)
                    {
                    newInstance.InstanceId = Guid.NewGuid().ToString();
                    }
                changeset.Add( newInstance, changeSetElementState);
                return;
                }
            else
                {
                // Any state other than Modified or New reaches this branch, and the tracked
                // instance is added with its own state unchanged.
                m_logger.debug ("Deleted instance with InstanceID :: " + instance.InstanceId);                
                }
            changeset.Add (instance, changeSetElementState);

            }

        private void ProcessInstanceBaselineDisabled (ChangeSet changeset, IObjectStatus colDiffItem)
            {
            ObjectStatus diffItem = colDiffItem as ObjectStatus;
            ECKey ecKey = (ECKey)diffItem.ECKey;

            IECInstance sourceInstance = this.GetInstance (ecKey);

            if (sourceInstance == null)
                return;
            ChangeSetElementState changeSetElementState = m_changeSet.GetState(sourceInstance);
            if (changeSetElementState == ChangeSetElementState.Modified)
                {
                // With baselines disabled, no baseline copy is built. Only the non-excluded
                // changed values are recorded against the tracked instance through MarkModified.
                List<IECPropertyValue> propValuesList = new List<IECPropertyValue>();
                // Add the changed properties to the changeset
                IEnumerator<IECPropertyValue> enumerator = m_changeSet.GetChangedPropertiesEnumerator(sourceInstance);
                while (enumerator.MoveNext())
                    {
                    if (!(this.IsPropertyExcludedFromChangeSet (diffItem, enumerator.Current.AccessString, enumerator.Current)))
                        {
                        propValuesList.Add (enumerator.Current);
                        }                    
                    }
                changeset.MarkModified( sourceInstance, propValuesList);
                return;
                }
            else if (changeSetElementState == ChangeSetElementState.New)
                {
                m_logger.debug ("New instance with InstanceID : " + sourceInstance.InstanceId);
                // Create a columnar instance first so that we can turn off the ECClassTracking if it is enabled
                // We need to specifically turn off the tracking since we use the IECInstance to verify if the object already 
                // exists in the PW ECDataset or not. If the IECInstance is in an unchanged state then the ECSchema class is left
                // unchanged and when Sychronization update call gets invoked, it could possibly update the wrong record.
                IECInstance newInstance = this.CopyInstance (sourceInstance, diffItem, true);
                this.UpdateRelationshipsInvolvingObject (sourceInstance, newInstance);
                if (this.SetGuidForNewInstanceIds)
                    {
                    newInstance.InstanceId = Guid.NewGuid().ToString();
                    }
                changeset.Add(newInstance, changeSetElementState);
                return;
                }
            else
                {
                m_logger.debug ("Deleted instance with InstanceID : " + sourceInstance.InstanceId);
                }
            // This runs only for states other than Modified and New, which return above.
            changeset.Add(sourceInstance, changeSetElementState);
            }

        /// <summary>
        /// The cache is split by runtime type. Everything that is not an IECRelationshipInstance
        /// counts as an instance key.
        /// </summary>
        protected internal override IList<ECKey> GetAllInstanceKeys()
            {
            // Get instance keys of instances(not relationship)
            IList<ECKey> instanceList = new List<ECKey> ();
            foreach (KeyValuePair<ECKey, IECInstance> keyvaluepair in m_instanceCache)
                {
                IECRelationshipInstance ecRelInstance = keyvaluepair.Value as IECRelationshipInstance;
                if (ecRelInstance == null)
                    {
                    instanceList.Add (keyvaluepair.Key);
                    }
                }
            return instanceList;
            }

        /// <summary>
        /// This returns the complement of GetAllInstanceKeys over the same cache.
        /// </summary>
        protected internal override IList<ECKey> GetAllRelationshipKeys()
            {
            // Get instance keys of relationship instances
            IList<ECKey> instanceList = new List<ECKey>();
            foreach (KeyValuePair<ECKey, IECInstance> keyvaluepair in m_instanceCache)
                {
                IECRelationshipInstance ecRelInstance = keyvaluepair.Value as IECRelationshipInstance;
                if (ecRelInstance != null)
                    {
                    instanceList.Add(keyvaluepair.Key);
                    }
                }
            return instanceList;
            }

        #endregion

        #region Helper Methods

        /// <summary>
        /// This function Fills the instance HashTable with the instances from the 
        /// change set.
        /// </summary>
        private void FillDictionaryWithChangeSet()
            {
            foreach (IECInstance compositeInstance in m_changeSet)
                {
                // Dictionary.Add throws ArgumentException on a duplicate key, so two instances
                // that yield the same sync key make the constructor fail. Relationship instances
                // are keyed here the same way as plain instances, with the third argument false.
                m_instanceCache.Add (Bentley.ECExchange.Differencing.Utility.GetSyncKey (compositeInstance, true, false), 
                                     compositeInstance);
                }
            }

        /// <summary>
        /// This converts the ChangeSetElementState to DiffStatus.
        /// Since ChangeSetElementState has an extra state its not a direct conversion
        /// </summary>
        private static DiffStatus GetDiffStatusFromChangeSetState (ChangeSetElementState changeState)
            {
            // Mapping: New becomes Accepted, Removed becomes Rejected and Modified becomes
            // Conflicted. Every other state falls through to Unchanged.
            DiffStatus returnValue = DiffStatus.Equal;
            switch (changeState)
                {
                case ChangeSetElementState.New:
                    returnValue = DiffStatus.New;
                    break;
                case ChangeSetElementState.Deleted:
                    returnValue = DiffStatus.Deleted;
                    break;
                case ChangeSetElementState.Modified:
                    returnValue = DiffStatus.Modified;
                break;
				}
            return returnValue;
            }

        // Since we dont have a query mechanism on the ChangeSet  , we loop through the ChangeSet, get the diffStatus
        // This is probably where the implementes like Microstation can provide their own query mechanism to handle data a little
        // better
        private IEnumerable GetEnumerableChangeSetWithStatus (DiffStatus diffStatus)
            {
            m_logger.info("In GetEnumerableChangeSetWithStatus method ...");

            IEnumerable enumerableChangeSet = null;

            // Each status selects the matching change set filter. Unresolved and any other status
            // enumerate everything.
            switch (diffStatus)
                {
                case DiffStatus.New:
                    enumerableChangeSet = m_changeSet.GetEnumerable(ChangeSetEnumeratorFlags.ExcludeModifiedElements | ChangeSetEnumeratorFlags.ExcludeExistingElements | ChangeSetEnumeratorFlags.ExcludeDeletedElements);
                    break;
                case DiffStatus.Modified:
                    enumerableChangeSet = m_changeSet.GetEnumerable(ChangeSetEnumeratorFlags.ExcludeNewElements | ChangeSetEnumeratorFlags.ExcludeExistingElements | ChangeSetEnumeratorFlags.ExcludeDeletedElements);
                    break;
                case DiffStatus.Deleted:
                    enumerableChangeSet = m_changeSet.GetEnumerable(ChangeSetEnumeratorFlags.ExcludeNonDeletedElements);
                    break;
                case DiffStatus.Equal:
                    enumerableChangeSet = m_changeSet.GetEnumerable(ChangeSetEnumeratorFlags.ExcludeNewElements | ChangeSetEnumeratorFlags.ExcludeModifiedElements | ChangeSetEnumeratorFlags.ExcludeDeletedElements);
                    break;
                default:
                    enumerableChangeSet = m_changeSet.GetEnumerable(ChangeSetEnumeratorFlags.None);
                    break;
                }
            return enumerableChangeSet;
            }

        #endregion
        }
    }

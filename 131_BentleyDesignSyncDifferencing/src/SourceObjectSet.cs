/*
 * Keeps the shared bookkeeping for a differenced set of ECInstances whose key lists, statuses and
 * instance lookups come from derived classes. After statuses are decided, FillInternalDictionaries
 * indexes every relationship by sync key and maps each endpoint instance to the relationships
 * touching it, so UpdateRelationshipsInvolvingObject can re-point new or deleted relationships
 * when an endpoint is replaced. Stored "always rejected" decisions are loaded in the constructor,
 * used by CreateObjectStatusInstance to seed each object's accept state, and reconciled with the
 * current decisions by ProcessAlwaysRejectedInstances, which adds New, Modified or Deleted records
 * to a change set without storing them. IsPropertyExcludedFromChangeSet decides which properties
 * CopyInstance carries into a change set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Bentley.ECObjects.Schema;
using Bentley.ECExchange;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem.Repository;
using Bentley.DesignSync.Interfaces;
using Bentley.ECExchange.Differencing;
using Bentley.EC.Persistence;

using Bentley.DesignSync.Support;
using Bentley.ECSystem.Logging;
using Bentley.Logging;


namespace Bentley.DesignSync.Differencing
{
    // Instance of this class manages a set of ECInstances.
    internal abstract partial class SourceObjectSet : ISourceObjectSet
    {
        /// <summary>
        /// Each instance creates its own logger under the "DesignSync.Differencing" category.
        /// </summary>
        protected internal Bentley.Logging.ILogger m_logger = Bentley.ECSystem.Logging.LoggerManager.CreateLogger("DesignSync.Differencing");

        /// <summary>
        /// Keyed by the relationship's sync key (GetSyncKey with both flags true); each value pairs
        /// the relationship instance with its diff status at fill time.
        /// </summary>
        private IDictionary<IECKey, DiffedRelationship>             m_relationshipCache;
        /// <summary>
        /// Keyed by an endpoint instance's sync key; each value lists the sync keys of the
        /// relationships that use that instance as source or target, with no repeats.
        /// </summary>
        private IDictionary<IECKey, IList<ECKey>>                   m_instanceMap;
        /// <summary>
        /// Stored always-rejected records keyed by their "SyncKey" property, which matches the key
        /// GetAlwaysRejectedSyncKey builds from an ECKey and the application name.
        /// </summary>
        private IDictionary<string, IECInstance>                    m_AlwaysRejectedCache;
        /// <summary>
        /// Loaded lazily on the first always-rejected record built, then reused.
        /// </summary>
        private IECSchema                                           m_designSyncSchema;

        private bool                                                m_ignoreNullValuesDefault;
        private bool                                                m_alwaysRejectOptionEnabled;
        
        private ChangeSetPreprocessor                               m_changeSetPreprocessHandler;
        /// <summary>
        /// Stays empty unless the constructor receives always-rejected results; it is part of every
        /// always-rejected sync key.
        /// </summary>
        private string                                              m_applicationName                   = "";
        private bool                                                m_setGUIDForNewInstanceIDs          = true;
        private bool                                                m_handleArraysAsBlobs               = true;
        
        /// <summary>
        /// Derived classes supply the keys and statuses; FillInternalDictionary and the
        /// GetAllChanged methods are built only from these abstract members.
        /// </summary>
        protected internal abstract IList<ECKey> GetAllInstanceKeys();
        protected internal abstract IList<ECKey> GetAllRelationshipKeys();
        public abstract ChangeSet CreateChangeSet( bool baselineEnabled );
        public abstract ChangeSet CreateChangeSet( bool baselineEnabled, IEnumerable<IObjectStatus> objectStatusItems );
        public abstract IECPropertyValue    GetECPropertyValue( IECKey ecKey, string propertyName, PropertyValueVersion propValueVersion);
        public abstract IECInstance         GetInstance( IECKey ecKey );
        public abstract IECInstance         GetSourceInstance( IECKey ecKey );
        public abstract IECInstance         GetTargetInstance( IECKey ecKey );
        public abstract IList<ECKey>        GetInstanceKeysWithStatus( DiffStatus diffStatus );
        public abstract IList<ECKey>        GetRelationshipKeysWithStatus( DiffStatus diffStatus );
        public abstract DiffStatus          GetStatus(IECKey key);
        public abstract bool                IsPropertyModified( IECKey ecKey, string propertyName );
        public abstract IECInstance GetRelationshipEndPoint(IECKey ecKey, ECRelationshipEnd endPoint, PropertyValueVersion propValueVersion);

        /// <summary>
        /// A null argument leaves the always-reject option off, the application name empty and the
        /// rejected cache empty, so CreateObjectStatusInstance then always starts objects as
        /// Undecided.
        /// </summary>
        internal SourceObjectSet( IAlwaysRejectedResults alwaysRejectedResults )
        {
            m_logger.info("In SourceObjectSet constructor");
            m_relationshipCache     = new Dictionary<IECKey, DiffedRelationship>();
            m_instanceMap           = new Dictionary<IECKey, IList<ECKey>>();
            m_AlwaysRejectedCache   = new Dictionary<string, IECInstance>();

            if ( alwaysRejectedResults != null )
            {
                // Enabled before the cache is filled; ProcessAlwaysRejectedInstances and
                // CreateObjectStatusInstance both check this flag.
                this.AlwaysRejectOptionEnabled = true;
                m_applicationName = alwaysRejectedResults.GetApplicationName();
                this.FillAlwaysRejectedDictionary( alwaysRejectedResults.GetAlwaysRejectedInstances() );
            }            
        }

        #region "Protected methods"


        /// <summary>
        /// A null list is ignored; each stored record is indexed by its SyncKey value, and
        /// Dictionary.Add throws ArgumentException if two records carry the same key.
        /// </summary>
        private void FillAlwaysRejectedDictionary( IEnumerable<IECInstance> alwaysRejectedList )
        {
            if ( alwaysRejectedList == null )
            {
                return;
            }
            foreach ( IECInstance instance in alwaysRejectedList)
            {
                string syncKey = Bentley.DesignSync.Support.Utility.GetECPropertyValueAsString( instance, "SyncKey", "" );
                m_AlwaysRejectedCache.Add( syncKey, instance );
            }
        }

        // We need to fill this dictionary after the items are marked for Commit/Rollback
        private void FillInternalDictionary()
        {
            foreach ( ECKey key in this.GetAllRelationshipKeys() )
            {
                IECRelationshipInstance relInst = this.GetInstance( key ) as IECRelationshipInstance;
                ECKey syncKey = Bentley.ECExchange.Differencing.Utility.GetSyncKey( relInst, true, true );
                // The status is captured now, so later status changes are not reflected in the
                // cached DiffedRelationship.
                DiffStatus status = this.GetStatus( key );

                m_relationshipCache.Add( syncKey, new DiffedRelationship( relInst , status) );

                // Both ends are recorded; a relationship whose source and target have the same
                // sync key is listed only once thanks to the duplicate check below.
                UpdateInstanceMap( relInst.Source, syncKey );
                UpdateInstanceMap( relInst.Target, syncKey );
            }
        }

        /// <summary>
        /// For example, if instance A is the source of R1 and the target of R2, two calls leave A's
        /// entry as [R1, R2]; calling again with R1 leaves it unchanged.
        /// </summary>
        private void UpdateInstanceMap( IECInstance inst, ECKey relKey)
        {
            // Unordered list of Ids of all relationships to which this instance is either a source or target
            ECKey key = Bentley.ECExchange.Differencing.Utility.GetSyncKey( inst, true, true );

            if ( m_instanceMap.ContainsKey( key ) )
            {
                if ( !m_instanceMap[key].Contains( relKey ) )
                {
                    m_instanceMap[key].Add( relKey );
                }
            }
            else
            {
                List<ECKey> existingRelKeys = new List<ECKey>();
                existingRelKeys.Add(relKey);

                m_instanceMap.Add( key, existingRelKeys );
            }
        }

        /// <summary>
        /// Builds a RejectAlwaysChangeStatus record for one object status, or returns null when the
        /// object is not wholly always-rejected and has no always-rejected properties. For example,
        /// an Accepted object with two always-rejected property names yields a record with
        /// AlwaysRejected false and two accessor entries; an AlwaysRejected object with none yields
        /// AlwaysRejected true and an empty accessor array.
        /// </summary>
        private IECInstance CreateAlwaysRejectedStatusItem( ObjectStatus diffItem )
        {
            IList<string> alwaysRejPropNames = diffItem.GetAlwaysRejectedPropertyNames();
            if ( diffItem.AcceptedState != AcceptState.AlwaysRejected && alwaysRejPropNames.Count == 0)
            {
                return null;
            }

            bool alwaysRejected = false;
            if ( diffItem.AcceptedState == AcceptState.AlwaysRejected )
            {
                alwaysRejected = true;
            }
            if ( m_designSyncSchema == null)
            {
                m_designSyncSchema = Bentley.DesignSync.Support.Utility.GetDesignSyncSchema();
            }

            // Create the alwaysRejected Instance
            IECInstance alwaysRejInst = m_designSyncSchema.GetClass("RejectAlwaysChangeStatus").CreateInstance();
            // Uses the same key format as the cache lookups, so this record and any stored one for
            // the same object compare as the same item.
            string syncKey = SourceObjectSetHelper.GetAlwaysRejectedSyncKey(diffItem.ECKey, m_applicationName );

            Bentley.DesignSync.Support.Utility.SetECPropertyValueAsString(alwaysRejInst, "ApplicationName", m_applicationName );
            Bentley.DesignSync.Support.Utility.SetECPropertyValueAsString(alwaysRejInst, "SyncKey", syncKey );
            Bentley.DesignSync.Support.Utility.SetECPropertyValueAsBool(alwaysRejInst, "AlwaysRejected", alwaysRejected );

            int accessorCount = 0;
            // Each name is written at the next array index in the order
            // GetAlwaysRejectedPropertyNames returns them.
            foreach (string accessor in alwaysRejPropNames)
            {
                ((IECArrayValue)alwaysRejInst["AlwaysRejectedPropertyAccessors"])[accessorCount].StringValue = accessor;
                accessorCount++;
            }
            return alwaysRejInst;
        }

        // this method inspects the Status objects to determine which instances need to be added to the always-rejected
        // so they can be stored in a later step
        // NOTE: The method does not store the instances to the repository, because it could be that the caller may not want to
        //       store - forexample during a Diff operation without a Decide step.
        protected internal void ProcessAlwaysRejectedInstances( IEnumerable<IObjectStatus> objectStatusItems , ChangeSet changeSet )
        {
            // With no statuses or with the option off, nothing is added to the change set.
            if ( objectStatusItems == null || ! this.AlwaysRejectOptionEnabled )
            {
                return;
            }

            IList<IECInstance> rejAlwaysChangeList      = new List<IECInstance>();
            IList<IECInstance> destRejAlwaysChangeList  = new List<IECInstance>();

            // Every status is cast to ObjectStatus, so the enumeration must contain only that
            // concrete type.
            foreach ( IObjectStatus diffItem in objectStatusItems )
            {
                IECInstance rejAlways      = CreateAlwaysRejectedStatusItem( (ObjectStatus) diffItem );
                IECInstance destRejAlways  = null;
                string rejectedSyncKey = SourceObjectSetHelper.GetAlwaysRejectedSyncKey(diffItem.ECKey, m_applicationName);
                // TryGetValue leaves destRejAlways null when no stored record exists for this
                // object.
                m_AlwaysRejectedCache.TryGetValue( rejectedSyncKey, out destRejAlways);
                
                if ( rejAlways != null )
                {
                    rejAlwaysChangeList.Add( rejAlways );
                }
                if ( destRejAlways != null )
                {
                    destRejAlwaysChangeList.Add( destRejAlways );
                }
            }

            // No current decisions and no stored records for these objects means there is nothing
            // to reconcile.
            if ( rejAlwaysChangeList.Count == 0 && destRejAlwaysChangeList.Count == 0)
            {
                return;
            }

            // The current decisions form the source side and the stored records the target side,
            // so the comparer pairs them by key and reports only what differs.
            ObjectSetComparer comparer = new ObjectSetComparer(new HashedObjectSet(null, true, /*includeRelated:*/false, rejAlwaysChangeList, false), new HashedObjectSet(null, true, /*includeRelated:*/false, destRejAlwaysChangeList, false));

            List<ECKey> inDestNotInSource = comparer.GetChangedItemsKeys();

            foreach ( ECKey itemKey in inDestNotInSource )
            {
                ComparedPair pair = comparer.GetPair(itemKey);
                DiffStatus diffStatus = pair.Status;
                IECInstance compareInstance;
                // A record that is only in the current decisions (the source side) is written as
                // New. A changed record is written from the stored (target) side, keeping its id.
                // A record that is only stored is marked Deleted, so a decision the user has
                // withdrawn is removed from the repository.
                if (DiffStatus.New == diffStatus)
                {
                    compareInstance = pair.Source.Instance;
                }
                else if ((DiffStatus.Modified == diffStatus) || (DiffStatus.Deleted == diffStatus))
                {
                    compareInstance = pair.Target.Instance;
                }
                else
                {
                    // should never be reached - it's possible the unchanged status could be set if the code is changed to pull all items
                    continue;
                }
                // The change-set state comes straight from the diff status: New, Modified or
                // Deleted.
                changeSet.Add(compareInstance, GetChangeSetStateFromDiffStatus(diffStatus));

                // if modified, we need to clear out any stale data
                if (diffStatus == DiffStatus.Modified)
                {
                    string currentId = compareInstance.InstanceId;
                    IList<string> allAccessors = new List<string>(ECInstanceDifferences.GetInstanceDifferences(pair.Source.Instance, compareInstance).DifferenceAccessStrings);
                    ECInstanceHelper.CopyInstanceData(pair.Source.Instance, compareInstance, allAccessors);
                    compareInstance.InstanceId = currentId;
                }
            }
        }

        #endregion

        /// <summary>
        /// Maps New, Deleted and Modified to the matching change-set state; any other status, such
        /// as Unchanged, becomes Existing.
        /// </summary>
        protected internal static ChangeSetElementState GetChangeSetStateFromDiffStatus(DiffStatus diffStatus)
        {
            ChangeSetElementState state = ChangeSetElementState.Existing;

            if (DiffStatus.New == diffStatus)
            {
                state = ChangeSetElementState.New;
            }
            else if (DiffStatus.Deleted == diffStatus)
            {
                state = ChangeSetElementState.Deleted;
            }
            else if (DiffStatus.Modified == diffStatus)
            {
                state = ChangeSetElementState.Modified;
            }
            return state;
        }

        #region "Protected methods"
        /// <summary>
        /// Must run after items are marked for commit or rollback, because the cached relationships
        /// keep the statuses read at this point.
        /// </summary>
        protected internal void FillInternalDictionaries()
        {
            FillInternalDictionary();
        }

        /// <summary>
        /// When an endpoint instance is replaced, re-points the New or Deleted relationships that
        /// referenced it so they hold the updated instance. Modified and unchanged relationships
        /// are left as they are, and relationship instances themselves are ignored.
        /// </summary>
        protected internal void UpdateRelationshipsInvolvingObject(IECInstance origECInstance, IECInstance updatedECInstance)
        {
            if ( m_instanceMap == null)
            {
                return;
            }

            if (origECInstance is IECRelationshipInstance)
            {
                return;
            }
           
             IList<ECKey> syncKeys;

            // The lookup uses the same sync-key form as UpdateInstanceMap; an instance with no
            // recorded relationships returns without changes.
            if (!m_instanceMap.TryGetValue(Bentley.ECExchange.Differencing.Utility.GetSyncKey(origECInstance, true, true), out syncKeys))
            {
                return;
            }

             foreach (ECKey syncKey in syncKeys)
            {
                DiffedRelationship diffedRel = m_relationshipCache[syncKey];
                if (diffedRel != null)
                {
                    if (diffedRel.Status == DiffStatus.Deleted || diffedRel.Status == DiffStatus.New)
                    {
                        // The relationship is fetched from the source side, and each end is
                        // matched by InstanceId, so either or both ends may be replaced.
                        IECRelationshipInstance relInst = GetSourceInstance( diffedRel.RelationshipKey) as IECRelationshipInstance;

                        if (relInst != null )
                        {
                            if ( relInst.Source.InstanceId == origECInstance.InstanceId)
                            {
                                relInst.Source = updatedECInstance;
                            }
                            if ( relInst.Target.InstanceId == origECInstance.InstanceId)
                            {
                                relInst.Target = updatedECInstance;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects the top-level property names of the class, dropping those the decision excludes
        /// when excludeRejectedProperties is true, then copies only those into a fresh instance.
        /// With a null diffItem no property is excluded.
        /// </summary>
        internal IECInstance CopyInstance( IECInstance fromInstance, IObjectStatus diffItem, bool excludeRejectedProperties )
        {
            List<string> propertyNames = new List<string>();

            if ( excludeRejectedProperties )
            {
                foreach ( IECProperty property in fromInstance.ClassDefinition )
                {
                    if (! this.IsPropertyExcludedFromChangeSet( diffItem, property.Name) )
                    {
                        propertyNames.Add(property.Name);
                    }
                }
            }
            else
            {
                foreach ( IECProperty property in fromInstance.ClassDefinition )
                {
                    propertyNames.Add( property.Name );
                }
            }

            return CopyInstance(fromInstance, propertyNames);
        }

        /// <summary>
        /// Creates a new instance of the same class and copies only the listed accessors; this code
        /// does not set the copy's InstanceId.
        /// </summary>
        internal static IECInstance CopyInstance( IECInstance fromInstance, IEnumerable<string> propertyAccessors )
        {
            IECInstance copyInstance = fromInstance.ClassDefinition.CreateInstance();
            ECInstanceHelper.CopyInstanceData(fromInstance,copyInstance,propertyAccessors);
            return copyInstance;
        }

        /// <summary>
        /// A property with no status entry, or an Accepted one, is kept; Rejected and
        /// AlwaysRejected are dropped. Undecided is dropped unless CommitUndecidedProperties is
        /// true, and because that auto-property starts false, undecided properties are excluded by
        /// default. Any other state is kept.
        /// </summary>
        internal bool IsPropertyExcludedFromChangeSet(IObjectStatus diffItem, string propertyName)
        {
            if ( diffItem == null)
            {
                return false;
            }

            IPropertyStatus propertyStatus;
            if ( diffItem.TryGetValue( propertyName, out propertyStatus))
            {
                if ( propertyStatus.AcceptedState == AcceptState.Accepted )
                {
                    return false;
                }
                if ( propertyStatus.AcceptedState == AcceptState.Rejected || propertyStatus.AcceptedState == AcceptState.AlwaysRejected)
                {
                    return true;
                }
                // If the property is still marked undecided but the user has specified that undecided properties should
                // be rejected we reject the property and set it's state - maybe later we can specify which sets of Undecided 
                // properties should be rejected/accepted.
                if ( this.CommitUndecidedProperties == false && propertyStatus.AcceptedState == AcceptState.Undecided)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds one rule before the general one: when IgnoreNullValuesDefault is on and the
        /// property has no status entry, a null or missing source value is excluded. For example,
        /// an unlisted property whose source value IsNull is dropped, while a listed one falls
        /// through to the status checks.
        /// </summary>
        internal bool IsPropertyExcludedFromChangeSet(IObjectStatus diffItem, string propertyName, IECPropertyValue sourcePropertyValue)
        {
            // special scenario ..
            if (this.IgnoreNullValuesDefault && ( ! diffItem.Contains(propertyName)))
            {
                if (sourcePropertyValue == null || sourcePropertyValue.IsNull)
                {
                    return true;
                }
            }
            return this.IsPropertyExcludedFromChangeSet( diffItem, propertyName );
        }

        /// <summary>
        /// Relationship keys come first, then instance keys; keys are appended as returned, with no
        /// removal of repeats.
        /// </summary>
        internal List<ECKey> GetAllChangedKeys()
        {
            List<ECKey> diffedRels = GetAllChangedRelationshipKeys();
            diffedRels.AddRange(GetAllChangedNonRelationshipKeys());
            return diffedRels;
        }

        /// <summary>
        /// Concatenates Deleted, then New, then Modified keys.
        /// </summary>
        internal List<ECKey> GetAllChangedNonRelationshipKeys()
        {
            List<ECKey> allChanged = new List<ECKey>();
            allChanged.AddRange(GetInstanceKeysWithStatus(DiffStatus.Deleted));
            allChanged.AddRange(GetInstanceKeysWithStatus(DiffStatus.New));
            allChanged.AddRange(GetInstanceKeysWithStatus(DiffStatus.Modified));
            return allChanged;
        }

        /// <summary>
        /// Concatenates Modified, then Deleted, then New keys.
        /// </summary>
        internal List<ECKey> GetAllChangedRelationshipKeys()
        {
            List<ECKey> diffedRels = new List<ECKey>();
            diffedRels.AddRange(GetRelationshipKeysWithStatus(DiffStatus.Modified));
            diffedRels.AddRange(GetRelationshipKeysWithStatus(DiffStatus.Deleted));
            diffedRels.AddRange(GetRelationshipKeysWithStatus(DiffStatus.New));
            return diffedRels;
        }

        // Querying the text schema requires enumerators which in turn affect performance drastically - hence we cache this
        // information.
        // this method tries to return the map for a given instance in the local map that was built by us.
        public List<ECKey> TryGetCachedMapForInstanceKey(IECKey instanceKey)
        {
            // The key must be in the sync-key form used by UpdateInstanceMap, or nothing is found.
            IList<ECKey> relKeys = null;
            m_instanceMap.TryGetValue( instanceKey, out relKeys); // no assert on fail - we might have orphan instances - not likely but might occur.
            if (relKeys == null)
            {
                relKeys = new List<ECKey>();
            }

            // A new list is returned every time, so callers may change it without altering the
            // cached map; an unknown key yields an empty list.
            List<ECKey> returnList = new List<ECKey>();
            foreach ( ECKey ecKey in relKeys)
            {
                returnList.Add(ecKey);
            }
            return returnList;
        }
        #endregion


        #region "ISourceObjectSet methods"

        public ChangeSetPreprocessor ChangeSetPreprocessHandler
        {
            get { return m_changeSetPreprocessHandler; }
            set { m_changeSetPreprocessHandler = value; }
        }

        /// <summary>
        /// Objects start Undecided unless the always-reject option is on and a stored record exists
        /// for them. A stored record makes the whole object AlwaysRejected when its AlwaysRejected
        /// flag is true or it lists any property accessors, so a record naming only "Width" still
        /// marks the object AlwaysRejected and adds a "Width" property status of AlwaysRejected.
        /// </summary>
        public IObjectStatus CreateObjectStatusInstance(IECKey ecKey)
        {
            AcceptState initialAcceptKeyValue = AcceptState.Undecided;
            string rejectedSyncKey = SourceObjectSetHelper.GetAlwaysRejectedSyncKey(ecKey, m_applicationName);

            if ((this.AlwaysRejectOptionEnabled) && (m_AlwaysRejectedCache.ContainsKey(rejectedSyncKey)))
            {
                IECInstance alwaysRejInst = m_AlwaysRejectedCache[rejectedSyncKey];

                IECArrayValue rejPropAccessorsArray = ((IECValueContainer)alwaysRejInst).GetPropertyValue("AlwaysRejectedPropertyAccessors") as IECArrayValue;
                bool globalAlwaysRejected = Bentley.DesignSync.Support.Utility.GetECPropertyValueAsBool(alwaysRejInst, "AlwaysRejected", false);

                if (globalAlwaysRejected)
                {
                    initialAcceptKeyValue = AcceptState.AlwaysRejected;
                }
                else if (rejPropAccessorsArray != null && rejPropAccessorsArray.Count > 0)
                {
                    initialAcceptKeyValue = AcceptState.AlwaysRejected;
                }
                ObjectStatus instStatus = new ObjectStatus(ecKey, initialAcceptKeyValue );

                if (rejPropAccessorsArray != null)
                {
                    // Each listed accessor is added as an AlwaysRejected property status, or an
                    // existing entry for it is switched to AlwaysRejected.
                    foreach (IECPropertyValue propVal in ((IECPropertyValue)rejPropAccessorsArray).ContainedValues)
                    {
                        if (!instStatus.Contains(propVal.StringValue))
                        {
                            instStatus.Add(propVal.StringValue, false, AcceptState.AlwaysRejected, false);
                        }
                        else
                        {
                            instStatus[propVal.StringValue].SetAcceptedState(AcceptState.AlwaysRejected, false);
                        }
                    }
                }
                return instStatus;
            }
            else
            {
                return new ObjectStatus(ecKey, initialAcceptKeyValue );
            }
        }

        /// <summary>
        /// Returns an empty string both when no value is found and when the value is null, so
        /// callers cannot tell those cases from a genuinely empty string.
        /// </summary>
        public string GetPropertyStringValue(IECKey ecKey, string propertyName, PropertyValueVersion propValueVersion )
        {
            m_logger.info("In GetPropertyStringValue method ...");

            string propValue = string.Empty;
            IECPropertyValue propVal = null;
                propVal = GetECPropertyValue( ecKey, propertyName, propValueVersion);
                if (propVal != null && !propVal.IsNull)
                {
                    propValue = propVal.StringValue;
                }
            
            return propValue;
        }

        public bool IgnoreNullValuesDefault
        {
            get { return m_ignoreNullValuesDefault; }
            set { m_ignoreNullValuesDefault = value; }
        }

        public bool SetGuidForNewInstanceIds
        {
            get { return m_setGUIDForNewInstanceIDs; }
            set { m_setGUIDForNewInstanceIDs = value; }
        }

        public bool AlwaysRejectOptionEnabled
        {
            get { return m_alwaysRejectOptionEnabled; }
            // Only this assembly and derived classes can change it; the constructor turns it on
            // when always-rejected results are supplied.
            protected internal set { m_alwaysRejectOptionEnabled = value; }
        }

        /// <summary>
        /// Defaults to false, which makes IsPropertyExcludedFromChangeSet drop undecided
        /// properties.
        /// </summary>
        public bool CommitUndecidedProperties { get; set; }

        public bool HandleArraysAsBlobs
        {
            get { return m_handleArraysAsBlobs; }
            set { m_handleArraysAsBlobs = value; }
        }

        #endregion
    }
}

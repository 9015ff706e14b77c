/*
 * Relays DgnEC change notifications to EC repository connections as instance-changed events.
 * DgnECPluginListener receives instance and relationship change records for DGN files. It first
 * hands them to the direct listeners of its current InstanceChangeEventContext. It then raises an
 * InstanceChangedEvent for each other connection stored on the affected files that listens to
 * change events; for instance changes, the connection must also share the records' path-based id
 * scheme. Instance changes reach those connections through DelayloadedChangeCollection, which
 * turns DgnEC records into InstanceChangeRecords and queries the repository only for instances the
 * records do not already carry. RelationInstanceKey and RelatedInfoKey are value keys that compare
 * relationships and related-class lookups by their names.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.InteropServices;
using System.Linq;
using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECSystem.Configuration;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Extensibility;
#pragma warning disable 1591 // Warning CS1591: Missing XML comment for publicly visible type or member
namespace Bentley.DgnPlatformNET.DgnEC
    {
    /// <summary>
    /// Event arguments carrying a relationship instance.
    /// </summary>
    public class DgnECRelationshipInstanceEventArgs : IECRelationshipInstanceEventArgs
        {
        #region Member Variable
        private IECRelationshipInstance m_relation = null;
        #endregion

        #region Constractor with Parameter
        /// <summary>
        /// Creates the event arguments for the given relationship instance.
        /// </summary>
        public DgnECRelationshipInstanceEventArgs (IECRelationshipInstance relation)
            {
            // Stores the reference as given; a null relation is accepted and is then what Instance
            // returns.
            m_relation = relation;
            }
        #endregion

        #region Public Property
        /// <summary>
        /// Returns the instance.
        /// </summary>
        public virtual IECRelationshipInstance Instance
            {
            get
                {
                return m_relation;
                }
            }
        #endregion
        }
    }

namespace Bentley.DgnPlatformNET.DgnEC
    {
    /// <summary>
    /// The change callbacks fan out first to the event context's direct listeners and then to
    /// repository connections. The context is set through SetInstanceChangeEventContext and is read
    /// again at each step of each callback.
    /// </summary>
    internal class DgnECPluginListener : IDgnECNetChangeListener
        {
        private bool m_isHandled = false;
        /// <summary>
        /// Context whose direct listeners are served first. While it is null, no direct listeners
        /// run and no connection is skipped in the broadcast loops.
        /// </summary>
        private InstanceChangeEventContext m_instanceEventContext = null;

        private void SetRelatedCriteria(ref IDgnECInstance instance)
            {
            instance.SelectClause = new SelectCriteria();
            DgnSelectAllRelationshipsAccessor.SetIn(instance.SelectClause.ExtendedDataValueSetter, true);
            }

        public virtual bool IsHandled
            {
            // Marshalled as a one-byte bool for the native caller, matching the I1 attribute on
            // the setter.
            [return: MarshalAs(UnmanagedType.I1)]
            get
                {
                return m_isHandled;
                }
            [param: MarshalAs(UnmanagedType.I1)]
            set
                {
                m_isHandled = value;
                }
            }

        /// <summary>
        /// Always -1 for this listener.
        /// </summary>
        public virtual int GetPriority()
            {
            return -1;
            }

        /// <summary>
        /// Accepts every class and transaction type, so filtering happens later for each connection
        /// through InstanceChangeEventOptions and the id-scheme check.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        public virtual bool AcceptChangeFor(IECClass ecClass, ChangeClassification transactionType)
            {
            return true;
            }

        /// <summary>
        /// Notifies the context's direct listeners with each record, then builds one delay-loaded
        /// change collection and one InstanceChangedEvent for each other matching connection of the
        /// file.
        /// </summary>
        public virtual void DgnECInstancesChanged(IList<DgnInstanceChangeRecord> changeRecords, DgnFile file, ChangeClassification transactionType)
            {
            DgnInstanceChangeRecord changeRecord;

            //Before querying the connections, check for direct listeners hooked to the primary file
            InstanceChangeEventContext eventContext = m_instanceEventContext;
            DgnRepositoryConnection repositoryConnection = null;
            // Direct listeners are served only when the context exists and has at least one
            // changed listener, and only if its connection unwraps to a DgnRepositoryConnection
            // whose scope kind matches the records.
            if (null != eventContext && eventContext.HaveAtLeastOneChangedListener)
                {
                repositoryConnection = null;
                if (NamedValueAccessor<DgnRepositoryConnectionAccessor, DgnRepositoryConnection>.TryGetFrom(m_instanceEventContext.Connection, out repositoryConnection))
                    {
                    bool pathBasedConnection = (repositoryConnection.ConnectionOptions.ConnectionScope == ConnectionScopeOption.Path);
                    // Only the first record is checked, so the list must be non-empty and all
                    // records are taken to share its id scheme. A Path-scope connection needs
                    // path-based ids, and any other scope needs non-path ids.
                    if (pathBasedConnection == changeRecords[0].HasPathBasedInstanceIds)
                        {
                        // Use all of the changeRecords not just the last.
                        foreach (DgnInstanceChangeRecord changeRec in changeRecords)
                            {
                            changeRecord = changeRec;
                            if (changeRecord.ChangeState == ChangeSetElementState.Deleted)
                                {
                                // If instance was deleted, can't select on it so create our own InstanceChangeRecord
                                InstanceChangeRecord deletedChangeRecord = new InstanceChangeRecord(changeRecord.ChangeState, changeRecord.ClassOfChange, changeRecord.DeletedInstanceId);
                                // The manager receives the pre-change id and the class; the record
                                // is built from DeletedInstanceId for that purpose.
                                m_instanceEventContext.ChangeEventManager.OnInstanceDeleted(deletedChangeRecord.InstanceIdBeforeChange, changeRecord.ClassOfChange);
                                }
                            else
                                {
                                // If the instance has been modified, it's orbit relationships must be loaded from the db, if they are not already
                                // present.
                                changeRecord.AfterChange.SelectClause = new SelectCriteria();
                                // A fresh SelectCriteria replaces any select clause already on the
                                // after-change instance before the all-relationships flag is set.
                                DgnSelectAllRelationshipsAccessor.SetIn(changeRecord.AfterChange.SelectClause.ExtendedDataValueSetter, true);
                                // If instance was modified, just re-use the after change info included in the DgnEC change record
                                m_instanceEventContext.ChangeEventManager.OnInstanceChanged(changeRecord.AfterChange, null, changeRecord.ChangeState);
                                }
                            }
                        }
                    }
                }

            unsafe
                {
                // Connections are read from the file's application data. When no list is stored,
                // nothing is broadcast, though direct listeners above may already have run.
                IList<RepositoryConnection> repositoryConnections = GetConnections(file);
                if (repositoryConnections == null)
                    return;

                foreach (RepositoryConnection reposConn in repositoryConnections)
                    {
                    // The context is re-read for each connection, and its own connection is
                    // skipped because it was handled above.
                    eventContext = m_instanceEventContext;
                    if (null != eventContext && reposConn == eventContext.Connection)
                        continue;

                    // Connections that have not opted in to instance change events are passed
                    // over.
                    InstanceChangeEventOptions instanceChangeOptions = InstanceChangeEventOptions.GetInstanceChangeEventOptions(reposConn);
                    if (!instanceChangeOptions.ListenToInstanceChangeEvents)
                        continue;

                    repositoryConnection = null;
                    if (!NamedValueAccessor<DgnRepositoryConnectionAccessor, DgnRepositoryConnection>.TryGetFrom(reposConn, out repositoryConnection))
                        continue;

                    bool pathBasedConnection = (repositoryConnection.ConnectionOptions.ConnectionScope == ConnectionScopeOption.Path);
                    // Same id-scheme rule as for direct listeners: the connection's Path scope
                    // must match the first record's HasPathBasedInstanceIds.
                    if (changeRecords[0].HasPathBasedInstanceIds != pathBasedConnection)
                        continue;

                    // A new collection is built for each connection because it queries that
                    // connection's scope. Copying it into a List enumerates it, so any lazy load
                    // happens here, before the event is triggered.
                    DelayloadedChangeCollection changeTracker = new DelayloadedChangeCollection(repositoryConnection, changeRecords);
                    // The event carries instance records only; the relationship list is null.
                    InstanceChangedEvent priorityEvent = new InstanceChangedEvent(new InstanceChangedEventArguments(reposConn, transactionType, new List<InstanceChangeRecord>(changeTracker), null), null);
                    priorityEvent.Trigger(false);
                    }
                }
            }

        /// <summary>
        /// Notifies direct listeners, then merges the connections of all given files and sends each
        /// listening connection one event of relationship records.
        /// </summary>
        public virtual void RelationshipsChanged(IList<DgnRelationChangeRecord> changeRecords, IList<DgnFile> files, ChangeClassification transactionType)
            {
            // Currently, we don't need to support direct listeners on relationship changes since that would be for relationships between
            // references, and we don't support directly caching those.

            //Before querying the connections, check for direct listeners hooked to the primary file
            InstanceChangeEventContext eventContext = m_instanceEventContext;
            // Unlike the instance path, no connection unwrapping or id-scheme check is made before
            // direct listeners are notified.
            if (null != eventContext && eventContext.HaveAtLeastOneChangedListener)
                {
                foreach (DgnRelationChangeRecord changeRecord in changeRecords)
                    {
                    // Deleted relationships are reported from their before-change state, since no
                    // after state exists; others use the after-change state with the record's own
                    // state.
                    if (changeRecord.ChangeState == ChangeSetElementState.Deleted)
                        m_instanceEventContext.ChangeEventManager.OnRelationshipChanged(changeRecord.BeforeChange, ChangeSetElementState.Deleted, transactionType);
                    else
                        m_instanceEventContext.ChangeEventManager.OnRelationshipChanged(changeRecord.AfterChange, changeRecord.ChangeState, transactionType);
                    }
                }

            unsafe
                {
                // Connections of all files are merged into one list in first-seen order, so a
                // connection shared by several files is notified once.
                IList<RepositoryConnection> setOfConnections = new List<RepositoryConnection>();
                foreach (DgnFile file in files)
                    {
                    {
                    IList<RepositoryConnection> connections = GetConnections(file);
                    if (connections == null)
                        continue;

                    foreach (RepositoryConnection connection in connections)
                        {
                        if (!setOfConnections.Contains(connection))
                            setOfConnections.Add(connection);
                        }
                    }
                    }

                foreach (RepositoryConnection reposConn in setOfConnections)
                    {
                    eventContext = m_instanceEventContext;
                    // The context's own connection is skipped because its direct listeners were
                    // served above.
                    if (null != eventContext && reposConn == eventContext.Connection)
                        continue;

                    InstanceChangeEventOptions instanceChangeOptions = InstanceChangeEventOptions.GetInstanceChangeEventOptions(reposConn);
                    if (!instanceChangeOptions.ListenToInstanceChangeEvents)
                        continue;

                    // Relationship records are rebuilt for each connection from the same
                    // DgnRelationChangeRecords, without any path-based id check.
                    List<RelationshipChangeRecord> relationshipChangeRecord = new List<RelationshipChangeRecord>();
                    foreach (DgnRelationChangeRecord changeRecord in changeRecords)
                        {
                        // Target comes from the after state and source and relation id from the
                        // before state; when one side is missing, the other side supplies those
                        // fields.
                        var afterInfo = changeRecord.AfterChangeRelationInfo ?? changeRecord.BeforeChangeRelationInfo;
                        var beforeInfo = changeRecord.BeforeChangeRelationInfo ?? changeRecord.AfterChangeRelationInfo;
                        // Example: for a new relationship with only after info, beforeInfo falls
                        // back to that after info, so source, source id and relation id all come
                        // from it. When both sides are null, every field stays null.
                        IECClass TargetClass = (null == afterInfo) ? null : afterInfo.Target;
                        string TargetInstanceId = (null == afterInfo) ? null : afterInfo.TargetId;
                        IECClass SourceClass = (null == beforeInfo) ? null : beforeInfo.Source;
                        string SourceInstanceId = (null == beforeInfo) ? null : beforeInfo.SourceId;
                        string relationInstanceId = (null == beforeInfo) ? null : beforeInfo.RelationId;

                        RelationshipChangeRecord relationChangeRec = new RelationshipChangeRecord(changeRecord.ChangeState, changeRecord.ClassOfChange, relationInstanceId, SourceInstanceId, SourceClass, TargetInstanceId, TargetClass);
                        relationshipChangeRecord.Add(relationChangeRec);
                        }

                    // The event carries relationship records only; the instance list is null.
                    InstanceChangedEvent priorityEvent = new InstanceChangedEvent(new InstanceChangedEventArguments(reposConn, transactionType, null, relationshipChangeRecord), null);
                    priorityEvent.Trigger(false);
                    }
                }
            }

        /// <summary>
        /// Maps the native file pointer to its managed DgnFile first and returns null when none
        /// exists; otherwise behaves like the managed overload.
        /// </summary>
        public static unsafe IList<RepositoryConnection> GetConnections(Bentley.DgnPlatform.DgnFile* nativeFile)
            {
            DgnFile managedFile = DgnFile.FindManagedDgnFile(nativeFile);
            if (null == managedFile)
                return null;

            IList<RepositoryConnection> connections = managedFile.FindApplicationData(DgnECManager.RepositoryConnectionKey) as IList<RepositoryConnection>;
            return null == connections ? null : new List<RepositoryConnection>(connections);
            }

        /// <summary>
        /// Returns a new list copied from the list stored under
        /// DgnECManager.RepositoryConnectionKey, so callers can loop over it even if the stored
        /// list changes. Returns null when nothing of that list type is stored.
        /// </summary>
        public static IList<RepositoryConnection> GetConnections(DgnFile managedFile)
            {
            IList<RepositoryConnection> connections = managedFile.FindApplicationData(DgnECManager.RepositoryConnectionKey) as IList<RepositoryConnection>;
            return null == connections ? null : new List<RepositoryConnection>(connections);
            }

        /// <summary>
        /// Replacing a context flushes the old one: event suppression is turned off on its manager
        /// and its pending instance changed event is triggered as a Do change before the new
        /// context is stored. Passing null clears the context without that flush.
        /// </summary>
        public void SetInstanceChangeEventContext(InstanceChangeEventContext context)
            {
            if (context != null)
                {
                InstanceChangeEventContext oldContext = m_instanceEventContext;
                if (oldContext != null)
                    {
                    oldContext.ChangeEventManager.SuppressEventTrigger = false;
                    m_instanceEventContext.ChangeEventManager.TriggerInstanceChangedEvent(ChangeClassification.Do);
                    m_instanceEventContext = null;
                    }
                }

            m_instanceEventContext = context;
            }
        }

    /// <summary>
    /// Read-only collection that converts DgnEC change records into InstanceChangeRecords on the
    /// first enumeration and keeps the result in m_changes for later enumerations.
    /// </summary>
    internal class DelayloadedChangeCollection : IReadOnlyCollection<InstanceChangeRecord>
        {
        /// <summary>
        /// Number of input change records, fixed in the constructor; Count reports this value.
        /// </summary>
        private int m_count = 0;
        private List<DgnInstanceChangeRecord> m_changeRecords = null;
        /// <summary>
        /// Built records; null until the first enumeration.
        /// </summary>
        private List<InstanceChangeRecord> m_changes = null;
        private DgnRepositoryConnection m_connection = null;

        /// <summary>
        /// Loads full instances for records whose after-change instance was not valid, using a
        /// single query. The query has one search class per record and an instance-id filter
        /// listing all their after-change ids, and each found instance becomes a record with the
        /// given state. Empty input or a missing scope adds nothing.
        /// </summary>
        private void CreateChangeRecords(ChangeSetElementState state, List<DgnInstanceChangeRecord> records)
            {
            if (records.Count == 0)
                return;

            FindInstancesScope scope = m_connection.GetScope(DgnECHostType.Unknown);
            if (scope == null)
                return;

            ECQuery query = new ECQuery();
            List<string> ids = new List<string>();
                {
                foreach (DgnInstanceChangeRecord changeRecord in records)
                    {
                    query.SearchClasses.Add(new SearchClass(changeRecord.ClassOfChange));
                    ids.Add(changeRecord.AfterChangeInstanceId);
                    }
                }

            query.SelectClause.SelectAllProperties = true;

            ECInstanceIdExpression instanceIdWhere = new ECInstanceIdExpression(ids.ToArray());
            query.WhereClause.Add(instanceIdWhere);

            // The query results, not the input records, decide what is added, so an id that is not
            // found adds no record.
            DgnECInstanceCollection selected = DgnECManager.Manager.FindInstances(scope, query);
            foreach (IDgnECInstance instance in selected)
                {
                // Each loaded instance is marked to load all its relationships, like instances
                // already carried by the records. NamedGroupElement instances also get
                // AreChildrenValid set to false on the record's extended data.
                instance.SelectClause = new SelectCriteria();
                DgnSelectAllRelationshipsAccessor.SetIn(instance.SelectClause.ExtendedDataValueSetter, true);
                InstanceChangeRecord instanceChangeRecord = new InstanceChangeRecord(state, instance.InstanceId, instance);
						//only do this for named groups
						if (instance.ClassDefinition.Name.Equals("NamedGroupElement"))	
							AreChildrenValidAccessor.SetIn(instanceChangeRecord.ExtendedDataValueSetter, false);	
                m_changes.Add(instanceChangeRecord);
                }

            // The result collection is disposed once its instances have been wrapped.
            if (null != selected)
                ((IDisposable)selected).Dispose();
            }

        /// <summary>
        /// Eager loading happens only for a non-empty record list with path-based ids, judged by
        /// the first record, on a Path-scope connection to a DWG-format file.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        private bool CanLoadAllChanges()
            {
            if (null == m_connection || null == m_changeRecords || m_changeRecords.Count == 0)
                return false;

            if (!m_changeRecords[0].HasPathBasedInstanceIds)
                return false;

            if (m_connection.ConnectionOptions.ConnectionScope != ConnectionScopeOption.Path)
                return false;

            return m_connection.DgnFile.IsFormatDwg;
            }

        /// <summary>
        /// Copies the records so later changes to the caller's list do not affect this collection.
        /// It then loads at once when CanLoadAllChanges allows it; otherwise loading waits for the
        /// first enumeration.
        /// </summary>
        public DelayloadedChangeCollection(DgnRepositoryConnection connection, IList<DgnInstanceChangeRecord> changeRecords)
            {
            m_connection = connection;
            m_changeRecords = new List<DgnInstanceChangeRecord>(changeRecords);
            m_count = m_changeRecords.Count;

            if (CanLoadAllChanges())
                    GetEnumerator();
            }

        /// <summary>
        /// Non-generic enumeration goes through the same cached generic enumerator.
        /// </summary>
        public virtual IEnumerator RawGetEnumerator()
        {
            return GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return RawGetEnumerator();
        }

        /// <summary>
        /// On the first call, deleted records and records with a valid after-change instance are
        /// converted directly. The rest are grouped by after-change id and loaded from the
        /// repository in two batches, New then Modified. Records still in the Existing state are
        /// not loaded.
        /// </summary>
        public virtual IEnumerator<InstanceChangeRecord> GetEnumerator()
            {
            if (null == m_changes && null != m_connection)
                {
                m_changes = new List<InstanceChangeRecord>();
                Dictionary<string, DgnInstanceChangeRecord> remainingChanges = new Dictionary<string, DgnInstanceChangeRecord>();
                foreach (DgnInstanceChangeRecord changeRecord in m_changeRecords)
                    {
                    if (changeRecord.ChangeState == ChangeSetElementState.Deleted)
                        {
                        // If instance was deleted, can't select on it so create our own InstanceChangeRecord
                        InstanceChangeRecord deletedChangeRecord = new InstanceChangeRecord(changeRecord.ChangeState, changeRecord.ClassOfChange, changeRecord.DeletedInstanceId);
                        m_changes.Add(deletedChangeRecord);
                        }
                    else if (changeRecord.IsAfterChangeInstanceValid)
                        {
                        changeRecord.AfterChange.SelectClause = new SelectCriteria();
                        DgnSelectAllRelationshipsAccessor.SetIn(changeRecord.AfterChange.SelectClause.ExtendedDataValueSetter, true);
                        InstanceChangeRecord instanceChangeRecord = new InstanceChangeRecord(changeRecord.ChangeState, changeRecord.AfterChange.InstanceId, changeRecord.AfterChange);

									//only do this for named groups
									if (changeRecord.AfterChange.ClassDefinition.Name.Equals("NamedGroupElement"))	
										AreChildrenValidAccessor.SetIn(instanceChangeRecord.ExtendedDataValueSetter, false);	
									m_changes.Add(instanceChangeRecord);
                        }
                    else if (remainingChanges.ContainsKey(changeRecord.AfterChangeInstanceId))
                        {
                        // For a repeated id, a later record replaces the stored one only when the
                        // stored record is Existing. Example: Existing then Modified for id 7
                        // keeps Modified, while Modified then New keeps Modified.
                        if (remainingChanges[changeRecord.AfterChangeInstanceId].ChangeState == ChangeSetElementState.Existing)
                            remainingChanges[changeRecord.AfterChangeInstanceId] = changeRecord; // Use the current changerecord instead
                        }
                    else
                        {
                        remainingChanges.Add(changeRecord.AfterChangeInstanceId, changeRecord);
                        }
                    }

                if (remainingChanges.Count > 0 && null != m_connection)
                    {
                    List<DgnInstanceChangeRecord> inserted = new List<DgnInstanceChangeRecord>();
                    List<DgnInstanceChangeRecord> updated = new List<DgnInstanceChangeRecord>();
                    foreach (DgnInstanceChangeRecord remainingChange in remainingChanges.Values)
                        {
                        // States other than New and Modified fall into neither list and produce no
                        // record.
                        if (remainingChange.ChangeState == ChangeSetElementState.New)
                            inserted.Add(remainingChange);
                        else if (remainingChange.ChangeState == ChangeSetElementState.Modified)
                            updated.Add(remainingChange);
                        }

                    CreateChangeRecords(ChangeSetElementState.New, inserted);
                    CreateChangeRecords(ChangeSetElementState.Modified, updated);
                    }
                }

            return m_changes.GetEnumerator();
            }

        /// <summary>
        /// Reports the input record count set in the constructor, not the size of m_changes.
        /// </summary>
        public virtual int Count
            {
            get
                {
                return m_count;
                }
            }
        }
    }

namespace Bentley.DgnPlatformNET.DgnEC
    {
    /// <summary>
    /// Class RelationInstanceKey
    /// </summary>
    internal class RelationInstanceKey : IEqualityComparer<RelationInstanceKey>
        {
        private string m_className = null;
        private string m_instanceId = null;

        /// <summary>
        /// Keys on class name and instance id. A relation whose id is not fully qualified gets a
        /// random GUID instead, so its key never equals a key built from any other call, even for
        /// the same relation.
        /// </summary>
        public RelationInstanceKey (IECRelationshipInstance relation)
            {
            m_className = relation.ClassDefinition.Name;
            bool fullyQualified = (DgnECManager.IsFullyQualifiedInstanceId(relation.InstanceId));
            if (fullyQualified)
                m_instanceId = relation.InstanceId;
            else
                {
                System.Guid guid = Guid.NewGuid();
                m_instanceId = guid.ToString();
                }
            }

        public string ClassName
            {
            get
                {
                return m_className;
                }
            }

        public string InstanceId
            {
            get
                {
                return m_instanceId;
                }
            }

        [return: MarshalAs(UnmanagedType.I1)]
        public override bool Equals (object x)
            {
            RelationInstanceKey other = x as RelationInstanceKey;
            return null != other && Equals (this, other);
            }

        [return: MarshalAs(UnmanagedType.I1)]
        public virtual bool Equals (RelationInstanceKey x, RelationInstanceKey y)
            {
            // Ordinal string comparison of class name and instance id.
            bool        retVal = (x.m_className == y.m_className) &&
                                    (x.m_instanceId == y.m_instanceId);
            return retVal;
            }

        public override int GetHashCode ()
            {
            // Sum of the two string hashes, so equal keys always give equal hashes.
            return this.m_instanceId.GetHashCode () + this.m_className.GetHashCode ();
            }

        /// <summary>
        /// The IEqualityComparer form delegates to the key's own hash.
        /// </summary>
        public virtual int GetHashCode(RelationInstanceKey obj)
            {
            return obj.GetHashCode();
            }

        public override string ToString ()
            {
            // Formats as class name, " $ ", instance id, for example "Foo $ 12".
            return string.Format ("{0} $ {1}", this.m_className, this.m_instanceId);
            }
        }
    }

namespace Bentley.DgnPlatformNET.DgnEC
    {
    /// <summary>
    /// Class RelatedInfoKey
    /// </summary>
    internal class RelatedInfoKey : IEqualityComparer<RelatedInfoKey>
        {
        private string m_relationClassName = null;
        private string m_relationSchemaName = null;
        private string m_direction = null;
        private string m_relatedClassName = null;
        private string m_relatedSchemaName = null;

        /// <summary>
        /// Builds the key from the relationship class name and its schema's full name, the
        /// direction's enum name, and the related class name with its schema's full name.
        /// </summary>
        public RelatedInfoKey (IECRelationshipClass relationClass, RelatedInstanceDirection direction, IECClass toClass)
            {
            m_relationClassName = relationClass.Name;
            m_relationSchemaName = ((IECClass) relationClass).Schema.FullName;
            m_direction = direction.ToString ();
            m_relatedClassName = toClass.Name;
            m_relatedSchemaName = toClass.Schema.FullName;
            }

        public string RelationClassName
            {
            get
                {
                return m_relationClassName;
                }
            }

        public string RelationSchemaName
            {
            get
                {
                return m_relationSchemaName;
                }
            }

        public string Direction
            {
            get
                {
                return m_direction;
                }
            }

        public string RelatedClassName
            {
            get
                {
                return m_relatedClassName;
                }
            }

        public string RelatedSchemaName
            {
            get
                {
                return m_relatedSchemaName;
                }
            }

        [return: MarshalAs(UnmanagedType.I1)]
        public override bool Equals (object x)
            {
            RelatedInfoKey other = x as RelatedInfoKey;
            return null != other && Equals (this, other);
            }

        [return: MarshalAs(UnmanagedType.I1)]
        public virtual bool Equals (RelatedInfoKey x, RelatedInfoKey y)
            {
            // All five strings must match ordinally for two keys to be equal.
            return (string.Equals (x.m_relationClassName, y.m_relationClassName) &&
                    string.Equals (x.m_relationSchemaName, y.m_relationSchemaName) &&
                    string.Equals (x.m_direction, y.m_direction) &&
                    string.Equals (x.m_relatedClassName, y.m_relatedClassName) &&
                    string.Equals (x.m_relatedSchemaName, y.m_relatedSchemaName));
            }

        public override int GetHashCode ()
            {
            // Sum of the five string hashes, consistent with the five-field equality above.
            return this.m_relationClassName.GetHashCode ()
                + this.m_relationSchemaName.GetHashCode ()
                + this.m_direction.GetHashCode ()
                + this.m_relatedClassName.GetHashCode ()
                + this.m_relatedSchemaName.GetHashCode ();
            }

        public virtual int GetHashCode(RelatedInfoKey obj)
            {
            return obj.GetHashCode();
            }

        public override string ToString ()
            {
            // Schema names are left out of the text, so two unequal keys can print the same.
            return string.Format ("{0} $ {1} $ {2}", this.m_relationClassName, this.m_direction, this.m_relatedClassName);
            }
        }
    }

#pragma warning restore 1591 // Warning CS1591: Missing XML comment for publicly visible type or member

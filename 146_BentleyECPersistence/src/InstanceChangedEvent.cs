using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.Exceptions;
using Bentley.GeometryNET;
using Bentley.Collections;

namespace Bentley.EC.Persistence
    {
    /// <summary>
    /// A class that contains all the information for changes to <see cref="IECInstance"/> and <see cref="IECRelationshipInstance"/> objects
    /// that have been committed.
    /// </summary>
    public class InstanceChangedEventArguments
        {
        /// <summary>
        /// Either the supplied record lists or the changed instances and relationships are set,
        /// never both; the record getters fall back to generating from the instances only when the
        /// supplied list is null.
        /// </summary>
        private RepositoryConnection m_connection;
        private ChangeClassification m_changeClassification;
        private IEnumerable<InstanceChangeRecord> m_instanceChangeRecords;
        private IEnumerable<RelationshipChangeRecord> m_relationshipChangeRecords;
        private IEnumerable<IECInstance> m_changedInstances;
        private IEnumerable<IECRelationshipInstance> m_changedRelationshipInstances;
        private ChangeSetElementState m_changeState;

        /// <summary>
        /// Constructor for an <see cref="InstanceChangedEventArguments"/> instance using existing change records.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="changeClassification"></param>
        /// <param name="instanceChangeRecords"></param>
        /// <param name="relationshipChangeRecords"></param>
        public InstanceChangedEventArguments (RepositoryConnection connection, ChangeClassification changeClassification,
                                              IEnumerable<InstanceChangeRecord> instanceChangeRecords, IEnumerable<RelationshipChangeRecord> relationshipChangeRecords)
            {
            // The connection is required, so every constructor rejects a null connection with
            // ArgumentNullException.
            InitializeFields (connection, changeClassification, instanceChangeRecords, relationshipChangeRecords);
            }

        /// <summary>
        /// Constructor for an <see cref="InstanceChangedEventArguments"/> instance without change records.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="changeClassification"></param>
        public InstanceChangedEventArguments (RepositoryConnection connection, ChangeClassification changeClassification)
            {
            // Both record lists stay null and no changed instances are set, so
            // InstanceChangeRecords and RelationshipChangeRecords yield empty sequences.
            InitializeFields (connection, changeClassification, null, null);
            }

        /// <summary>
        /// Constructor for an <see cref="InstanceChangedEventArguments"/> instance whose change records are generated
        /// from the changed instances and relationships, all sharing the same change state.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="changeClassification"></param>
        /// <param name="changedInstances"></param>
        /// <param name="changedRelationships"></param>
        /// <param name="changeState"></param>
        public InstanceChangedEventArguments (RepositoryConnection connection, ChangeClassification changeClassification,
                                              IEnumerable<IECInstance> changedInstances, IEnumerable<IECRelationshipInstance> changedRelationships,
                                              ChangeSetElementState changeState)
            {
            // This check repeats the one in InitializeFields because this constructor sets the
            // instance fields instead and does not call it.
            if (connection == null)
                {
                throw ThrowingPolicy.Apply<ArgumentNullException> (new ArgumentNullException ("connection"));
                }

            m_connection = connection;
            m_changeClassification = changeClassification;
            // The collections are kept as given, not copied, and are enumerated lazily on each
            // read of the record properties.
            m_changedInstances = changedInstances;
            m_changedRelationshipInstances = changedRelationships;
            // One state applies to every instance and relationship, so a mixed batch needs the
            // constructor that takes explicit records.
            m_changeState = changeState;
            }

        private void InitializeFields (RepositoryConnection connection, ChangeClassification changeClassification,
                                       IEnumerable<InstanceChangeRecord> instanceChangeRecords, IEnumerable<RelationshipChangeRecord> relationshipChangeRecords)
            {
            if (connection == null)
                {
                throw ThrowingPolicy.Apply<ArgumentNullException> (new ArgumentNullException ("connection"));
                }

            m_connection = connection;
            m_changeClassification = changeClassification;
            m_instanceChangeRecords = instanceChangeRecords;
            m_relationshipChangeRecords = relationshipChangeRecords;
            }

        /// <summary>
        /// Gets the connection on which the changes took place.
        /// </summary>
        public RepositoryConnection Connection
            {
            get { return m_connection; }
            }

        /// <summary>
        /// Gets the classification of the change.
        /// </summary>
        public ChangeClassification ChangeClassification
            {
            get { return m_changeClassification; }
            }

        /// <summary>
        /// Gets the instance change records, generating them from the changed instances if none were supplied.
        /// </summary>
        public IEnumerable<InstanceChangeRecord> InstanceChangeRecords
            {
            get
                {
                // An empty supplied list is still returned as is; only a null list triggers
                // generation.
                if (m_instanceChangeRecords != null)
                    {
                    return m_instanceChangeRecords;
                    }

                // Each enumeration builds fresh record objects, so two reads of this property give
                // distinct records for the same instance.
                return GeneratedInstanceChangeRecords;
                }
            }

        private IEnumerable<InstanceChangeRecord> GeneratedInstanceChangeRecords
            {
            get
                {
                // A null instance collection yields an empty sequence rather than failing.
                if (m_changedInstances == null)
                    {
                    yield break;
                    }

                foreach (IECInstance instance in m_changedInstances)
                    {
                    // Deleted records are built from class and id alone, because the public
                    // instance-taking constructor throws ProgrammerException for the Deleted
                    // state.
                    if (m_changeState != ChangeSetElementState.Deleted)
                        {
                        // Property differences are passed as null because no before-state is known
                        // here.
                        yield return new InstanceChangeRecord (m_changeState, instance.InstanceId, instance, (IList<PropertyValueDifference>)null);
                        }
                    else
                        {
                        // The class comes from the instance itself, so a Deleted record still
                        // names its class even though it holds no instance.
                        yield return new InstanceChangeRecord (m_changeState, ((IECNamedValueContainer)instance).ClassDefinition, instance.InstanceId);
                        }
                    }
                }
            }

        /// <summary>
        /// Gets the relationship change records, generating them from the changed relationships if none were supplied.
        /// </summary>
        public IEnumerable<RelationshipChangeRecord> RelationshipChangeRecords
            {
            get
                {
                // An empty supplied list is returned as is; only null falls back to generated
                // records.
                if (m_relationshipChangeRecords != null)
                    {
                    return m_relationshipChangeRecords;
                    }

                return GeneratedRelationshipChangeRecords;
                }
            }

        private IEnumerable<RelationshipChangeRecord> GeneratedRelationshipChangeRecords
            {
            get
                {
                if (m_changedRelationshipInstances == null)
                    {
                    yield break;
                    }

                foreach (IECRelationshipInstance relationship in m_changedRelationshipInstances)
                    {
                    // Deleted relationships are recorded by ids and classes of the relationship,
                    // source and target rather than by the live instance.
                    if (m_changeState != ChangeSetElementState.Deleted)
                        {
                        yield return new RelationshipChangeRecord (m_changeState, relationship);
                        }
                    else
                        {
                        // The relationship class is read with "as", so a class that is not an
                        // IECRelationshipClass is passed on as null.
                        yield return new RelationshipChangeRecord (m_changeState,
                                                                   ((IECNamedValueContainer)relationship).ClassDefinition as IECRelationshipClass,
                                                                   ((IECInstance)relationship).InstanceId,
                                                                   relationship.Source.InstanceId, ((IECNamedValueContainer)relationship.Source).ClassDefinition,
                                                                   relationship.Target.InstanceId, ((IECNamedValueContainer)relationship.Target).ClassDefinition);
                        }
                    }
                }
            }
        }

    /// <summary>
    /// A class that contains all the information for a change to an <see cref="IECInstance"/> or an <see cref="IECRelationshipInstance"/>
    /// that is taking place.
    /// </summary>
    public class InstanceChangingEventArguments : BaseInstanceChangeEventArguments
        {
        /// <summary>
        /// Any of these three may be null; the base constructor receives only the connection and
        /// classification.
        /// </summary>
        private IECInstance m_previousStateOfInstance;

        private InstanceChangeRecord m_instanceChangeRecord;

        private RelationshipChangeRecord m_relationshipChangeRecord;

        /// <summary>
        /// Constructor for an <see cref="InstanceChangingEventArguments"/> instance.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="changeClassification"></param>
        /// <param name="instanceChangeRecord"></param>
        /// <param name="relationshipChangeRecord"></param>
        /// <param name="previousStateOfInstance"></param>
        public InstanceChangingEventArguments(RepositoryConnection connection, ChangeClassification changeClassification,
                                              InstanceChangeRecord instanceChangeRecord, RelationshipChangeRecord relationshipChangeRecord,
                                              IECInstance previousStateOfInstance)
            : base(connection, changeClassification)
            {
            m_instanceChangeRecord = instanceChangeRecord;
            m_relationshipChangeRecord = relationshipChangeRecord;
            m_previousStateOfInstance = previousStateOfInstance;
            }

        /// <summary>
        /// Gets the InstanceChangeRecord.
        /// </summary>
        public InstanceChangeRecord InstanceChangeRecord
            {
            get { return m_instanceChangeRecord; }
            }

        /// <summary>
        /// Gets the relationship change
        /// </summary>
        public RelationshipChangeRecord RelationshipChangeRecord
            {
            get { return m_relationshipChangeRecord; }
            }

        /// <summary>
        /// Gets the state of the instance before the change.
        /// </summary>
        public IECInstance PreviousStateOfInstance
            {
            get { return m_previousStateOfInstance; }
            }
        }

    /// <summary>
    /// A class that contains all the information for a previewed change to an <see cref="IECInstance"/> or an <see cref="IECRelationshipInstance"/>
    /// </summary>
    public class InstanceChangePreviewEventArguments : BaseInstanceChangeEventArguments
        {
        /// <summary>
        /// Listeners set this flag during the preview event; it starts false.
        /// </summary>
        private bool m_excludeFromChangeManagementConsideration;

        private InstanceChangeRecord m_instanceChangeRecordPreview;

        private RelationshipChangeRecord m_relationshipChangeRecordPreview;

        /// <summary>
        /// Constructor for an <see cref="InstanceChangePreviewEventArguments"/> instance.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="changeClassification"></param>
        /// <param name="instanceChangeRecordPreview"></param>
        /// <param name="relationshipChangeRecordPreview"></param>
        public InstanceChangePreviewEventArguments(RepositoryConnection connection, ChangeClassification changeClassification,
                                                           InstanceChangeRecord instanceChangeRecordPreview, RelationshipChangeRecord relationshipChangeRecordPreview)
            : base(connection, changeClassification)
            {
            m_instanceChangeRecordPreview = instanceChangeRecordPreview;
            m_relationshipChangeRecordPreview = relationshipChangeRecordPreview;
            }

        /// <summary>
        /// Gets and sets the value of whether to exclude this instance in the control manager.
        /// </summary>
        public bool ExcludeFromChangeManagementConsideration
            {
            get { return m_excludeFromChangeManagementConsideration; }
            set { m_excludeFromChangeManagementConsideration = value; }
            }

        /// <summary>
        /// Gets the InstanceChangeRecord.
        /// </summary>
        public InstanceChangeRecord InstanceChangeRecordPreview
            {
            get { return m_instanceChangeRecordPreview; }
            }

        /// <summary>
        /// Gets the relationship change
        /// </summary>
        public RelationshipChangeRecord RelationshipChangeRecordPreview
            {
            get { return m_relationshipChangeRecordPreview; }
            }
        }
    }

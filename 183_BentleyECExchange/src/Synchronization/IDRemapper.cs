using System;
using System.Collections.Generic;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.Exceptions;
using Bentley.EC.Persistence;

namespace Bentley.ECExchange.Synchronization
{
    /// <summary>
    /// This class is designed to set the each one instance Id in the input instance collection
    /// to the instance Id of the corresponding instance in another repository. The corresponding
    /// instances are determined by means of the Synchronization ID value that is stored in
    /// each instance in its own manner. It is necessary to create an object of this class and
    /// to call its Process method for the each transferred instance group. The transferred
    /// instances should be linked together by relationships. Broken links are not taken into
    /// account.
    /// </summary>
    /// <example>
    /// ECInstanceCollection transferredInstances = null;
    /// ECInstanceCollection targetInstances = null;
    /// using (RepositoryConnection sourceRepositoryConnection = sourceConnection.Connect())
    /// {
    ///     transferredInstances = sourceRepositoryConnection.GetECInstanceCollection("Select * From BMVSIS:DMS Where (WellID = 'A231')");
    /// }
    /// using (RepositoryConnection targetRepositoryConnection = targetConnection.Connect())
    /// {
    ///     targetInstances = targetRepositoryConnection.GetECInstanceCollection("Select * From BMVSIS:DMS Where (WellID = 'A231')");
    /// }
    /// IDRemapper remapper = new IDRemapper(new SyncIDMap(targetInstances, true), true);
    /// remapper.Process(transferredInstances);
    /// importer.ImportData(transferredInstances);
    /// </example>
    public class IDRemapper
    {
        #region IDRemapper fields
		/// <summary>
		/// The source of synchronization IDs
		/// </summary>
		private readonly IInstanceIDProvider _index;
		/// <summary>
		/// The flag, which can be set to true to take into account relationships, which
		/// represent references.
		/// </summary>
		private readonly bool _handleReferenceTypeRelationships;
		/// <summary>
		/// This objects is utilized to mark an input instances, which has been already processed
		/// </summary>
		private readonly ProcessedInstanceTracker _processedTracker = new ProcessedInstanceTracker();
        #endregion

        #region Constructors
        /// <summary>
		/// Instantiate IDRemapper object with source of synchronization IDs
		/// </summary>
		/// <param name="idProvider">The source of synchronization IDs</param>
		/// <param name="handleReferenceTypeRelationships">If true, relationships can be represent
		/// a reference link of one instance to another, and the reference links of source instance
		/// should be compared with the reference links of the corresponding target instance</param>
        public IDRemapper(IInstanceIDProvider idProvider, bool handleReferenceTypeRelationships)
        {
            // Note that this call's result is not thrown, unlike the other ThrowingPolicy calls
            // here.
            if (idProvider == null)
                ThrowingPolicy.Apply(new NullReferenceException("idProvider"));

			_handleReferenceTypeRelationships = handleReferenceTypeRelationships;
			_index = idProvider;
        }
        #endregion

        #region Process routine
        /// <summary>
        /// Process the input instance, if this instance has been not processed yet
        /// </summary>
        /// <param name="instance">The transferred instance, which will be processed for
        /// instance Id modification</param>
        /// <param name="processRelated">Is true, if the input instance must be processed together with all related instances</param>
        public void Process(IECInstance instance, bool processRelated)
        {
            // The tracker stops endless recursion through relationship cycles and keeps each
            // instance from being remapped twice.
            if (_processedTracker.IsProcessed(instance))
                return;
            _processedTracker.MarkProcessed(instance);

            // Retrieve the syncID of the instance
            String syncId = SyncIDAccessor.GetSyncID(instance, _handleReferenceTypeRelationships);
            if (!String.IsNullOrEmpty(syncId))
            {
                // Find the instance id of the instance with corresponding syncID in the target repository
                String instanceId = _index.GetInstanceID(instance.ClassDefinition, syncId);
                // A matching target instance keeps the exchange updating that record instead of
                // creating a duplicate.
                if (instanceId != null)
                {
                    // It is a good news, that the instance exists in the target repository
                    instance.InstanceId = instanceId;
                }
                else
                {
                    // It is a bad news, that there is not any instance with this sync id in the target repository yet
                    // A new instance id will be assigned
                    AssignInstanceIdValue(instance, syncId);
                }
            }
            else if (SyncIDAccessor.HasSyncIDProperty(instance.ClassDefinition))
            {
                // It means that an instance does not have correct value in this property
                throw ThrowingPolicy.Apply(new SyncIDMissedException(instance));
            }

            // Process related instances, if this instance has been not processed yet
            // If this option is not specified, another process call should be invoked to take into
            // account these instances
            if (processRelated)
                foreach (IECRelationshipInstance relationship in instance.GetRelationshipInstances())
                {
                    // Picks the other end of the relationship, whichever side this instance is on.
                    IECInstance relatedInstance = ReferenceEquals(instance, relationship.Source) ? relationship.Target : relationship.Source;
                    // The relationship is remapped without following its own relationships; the
                    // related instance is then walked in full.
                    Process(relationship, false);
                    Process(relatedInstance, true);
                }
        }

        /// <summary>
        /// Process the input instance, if this instance has been not processed yet
        /// </summary>
        /// <param name="instance">The transferred instance, which will be processed for
        /// instance Id modification</param>
        public void Process(IECInstance instance)
        {
            Process(instance, true);
        }

        /// <summary>
        /// Process the instances, which have been not processed yet
        /// </summary>
        /// <param name="instances">The collection of transferred instances, which will be processed for
        /// instance Id modification</param>
        /// <param name="processRelated">Is true, if the input instance must be processed together with all related instances</param>
        public void Process(IEnumerable<IECInstance> instances, bool processRelated)
        {
            foreach (IECInstance instance in instances)
                Process(instance, processRelated);
        }

        /// <summary>
        /// Process the instances, which have been not processed yet
        /// </summary>
        /// <param name="instances">The collection of transferred instances, which will be processed for
        /// instance Id modification</param>
        public void Process(IEnumerable<IECInstance> instances)
        {
            Process(instances, true);
        }
        #endregion

        #region AssignInstanceId event
        /// <summary>
        /// The action is used when the instance id of a transferred instance is changed.
        /// </summary>
        public event EventHandler<AssignInstanceIdEventArgs> AssignInstanceId;

        /// <summary>
        /// The routine is used when the instance id of a transferred instance is changed.
        /// It invokes the action subscribed to AssignInstanceId event and
        /// changes the instance id to syncId, if the event is not handled by an action or
        /// no one action is subscribed to this event
        /// </summary>
        /// <param name="instance">The transferred IECInstance object, which instance id value will be changed</param>
        /// <param name="syncId">The syncId value, if the action subscribed to the event does not handle
        /// this event</param>
        private void AssignInstanceIdValue(IECInstance instance, String syncId)
        {
            // The handler is copied to a local so a subscriber leaving between the null check and
            // the call cannot cause a null call.
            EventHandler<AssignInstanceIdEventArgs> assignInstanceId = AssignInstanceId;

            if (assignInstanceId != null)
            {
                AssignInstanceIdEventArgs eventArgs = new AssignInstanceIdEventArgs(instance, syncId);
                assignInstanceId(this, eventArgs);
                // A handler that sets Handled owns the new id; otherwise the sync id itself
                // becomes the instance id.
                if (eventArgs.Handled)
                    return;
            }

            instance.InstanceId = syncId;
        }
        #endregion
    }

    /// <summary>
    /// Describes the AssignInstanceId event data
    /// </summary>
    public class AssignInstanceIdEventArgs : EventArgs
    {
        #region AssignInstanceIdEventArgs fields
        /// <summary>
        /// The transferred IECInstance object, which instance id value will be changed
        /// </summary>
        private readonly IECInstance m_instance;

        /// <summary>
        /// A value to assign to the instance id property in the instance, if it is not
        /// actually assigned by the event subscriber 
        /// </summary>
        private readonly String m_syncID;

        /// <summary>
        /// Becomes true, if the event is handled
        /// </summary>
        private bool m_handled;
        #endregion

        #region AssignInstanceIdEventArgs initialization
        /// <summary>
        /// Instantiates the event data using
        /// </summary>
        /// <param name="instance">The transferred IECInstance object, which instance id value will be changed</param>
        /// <param name="syncID">A value to assign to the instance id property in the instance, 
        /// if it is not actually assigned by event subscriber</param>
        public AssignInstanceIdEventArgs(IECInstance instance, String syncID)
        {
            if (instance == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("instance"));

            m_instance = instance;
            // Null is stored as the empty string, so SyncID never returns null.
            m_syncID = String.IsNullOrEmpty(syncID) ? String.Empty : syncID;
        }
        #endregion

        #region AssignInstanceIdEventArgs properties
        /// <summary>
        /// Gets the IECInstance object
        /// </summary>
        public IECInstance Instance
        {
            get { return m_instance; }
        }

        /// <summary>
        /// Get the synce ID value
        /// </summary>
        public String SyncID
        {
            get { return m_syncID; }
        }

        /// <summary>
        /// Gets or sets the flag, which becames true, if the event is handled
        /// </summary>
        public bool Handled
        {
            get { return m_handled; }
            set { m_handled = value; }
        }
        #endregion
    }
}

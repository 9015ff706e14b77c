using System;
using System.Collections.Generic;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.EC.Persistence;
using Bentley.Exceptions;

namespace Bentley.ECExchange.Synchronization
{
    /// <summary>
    /// The objects of this class stores the instance Ids of ECInstance objects along
    /// with the synchronization Ids of the instances.
    /// </summary>
    public class SyncIDMap : IInstanceIDProvider
    {
        #region SyncIDMap fields
        /// <summary>
        /// The map of synchronization Id and instance Id pairs.
        /// </summary>
        private Dictionary<string, string> _instanceIds = new Dictionary<string, string>(1000);

        /// <summary>
        /// This objects is utilized to mark an input instances, which has been already processed
        /// </summary>
        private ProcessedInstanceTracker _processedTracker = new ProcessedInstanceTracker();

        /// <summary>
        /// The flag, which can be set to true to take into account relationships, which
        /// represent references.
        /// </summary>
        private bool _handleReferenceTypeRelationships;
        #endregion

        #region SyncIDMap construction
        /// <summary>
        /// Constructs empty SyncIDMap
        /// </summary>
        public SyncIDMap()
        {
        }

        /// <summary>
        /// Constructs empty SyncIDMap with settings for the reference type relationships
        /// </summary>
        /// <param name="handleReferenceTypeRelationships">
        /// True to take into account the instances, which are linked with relationships, which represent references.
        /// For instance, when such relationship is added, the pairs of instances, which should be
        /// refered by the relationship are marked as refered in the map too.
        /// </param>
        public SyncIDMap(bool handleReferenceTypeRelationships)
        {
            // Must match the flag used by the IDRemapper reading this map, or relationship keys
            // will not line up.
            _handleReferenceTypeRelationships = handleReferenceTypeRelationships;
        }

        /// <summary>
        /// Constructs SyncIDMap with an instance collection
        /// </summary>
        /// <param name="instances">The instance collection, which stores pairs of
        /// instance Id and synchronization Id of instances, which are mapped when the
        /// object is instantiated</param>
        /// <param name="handleReferenceTypeRelationships">
        /// True to take into account the instances, which are linked with relationships, which represent references.
        /// For instance, when such relationship is added, the pairs of instances, which should be
        /// refered by the relationship are marked as refered in the map too.
        /// </param>
        public SyncIDMap(IEnumerable<IECInstance> instances, bool handleReferenceTypeRelationships)
            : this(handleReferenceTypeRelationships)
        {
            AddRange(instances);
        }
        #endregion

        #region Collection modification (Add, AddRange)
        /// <summary>
        /// Adds the pairs of instance id, synchronization id for an ECInstance
        /// to the collection. Only a unique pair is added, if two instances have the
        /// same synchronization id value, the first instance will be stored as
        /// a represent of the instance with the synchronization id. 
        /// </summary>
        /// <param name="instance">ECInstnace, the pair of instance Id, synchronization Id values of which is stored in the collection</param>
        public void Add(IECInstance instance)
        {
            Add(instance, true);
        }

        /// <summary>
        /// Adds the pairs of instance id, synchronization id for an ECInstance
        /// to the collection. Only a unique pair is added, if two instances have the
        /// same synchronization id value, the first instance will be stored as
        /// a represent of the instance with the synchronization id. 
        /// </summary>
        /// <param name="instance">ECInstnace, the pair of instance Id, synchronization Id values of which is stored in the collection</param>
        /// <param name="addRelated">Is true, if the input instance must be processed together with all related instances</param>
        public void Add(IECInstance instance, bool addRelated)
        {
            // Prevents cycles through relationships and repeated adds of the same instance.
            if (_processedTracker.IsProcessed(instance))
                return;

            _processedTracker.MarkProcessed(instance);
            String syncID = SyncIDAccessor.GetSyncID(instance, _handleReferenceTypeRelationships);
            // Instances whose class declares no sync id property are skipped without error but
            // their relationships are still followed.
            if (!String.IsNullOrEmpty(syncID))
            {
                Add(instance.ClassDefinition, syncID, instance.InstanceId);
            }
            else if (SyncIDAccessor.HasSyncIDProperty(instance.ClassDefinition))
            {
                // It means that an instance does not have correct value in this property
                throw ThrowingPolicy.Apply(new SyncIDMissedException(instance));
            }
            // Related instances are reached through relationships in both directions so a whole
            // linked group is mapped from one start.
            if (addRelated)
            {
                foreach (IECRelationshipInstance relationship in instance.GetRelationshipInstances())
                {
                    // Takes the end that is not this instance.
                    IECInstance relatedInstance = ReferenceEquals(instance, relationship.Source) ? relationship.Target : relationship.Source;
                    Add(relationship, false);
                    Add(relatedInstance, true);
                }
            }
        }

        /// <summary>
        /// Manual adding of an instance with an instance id, sync id order, when it is
        /// necessary to add more pairs at once. Duplicates are ignored.
        /// </summary>
        /// <param name="ecClass">The input instance class name of which is a part of the key</param>
        /// <param name="syncID">The input instance's synchronization Id</param>
        /// <param name="instanceId">The input instance's instance Id</param>
        public void Add(IECClass ecClass, String syncID, String instanceId)
        {
            string key = GetKey(ecClass, syncID);
            // First added wins; a later instance with the same class and sync id is ignored.
            if (!_instanceIds.ContainsKey(key))
            {
                _instanceIds.Add(GetKey(ecClass, syncID), instanceId);
            }
        }

        /// <summary>
        /// Adds the instances to the map.
        /// </summary>
        /// <param name="instances">A collection of ECInstances, which must be added to the map.</param>
        public void AddRange(IEnumerable<IECInstance> instances)
        {
            foreach (IECInstance instance in instances)
            {
                Add(instance, true);
            }
        }
        #endregion

        #region Collection search - Contains, GetInstanceID
        /// <summary>
        /// Checks, whether an instance with the provided synchronization Id exists in the map or not
        /// </summary>
        /// <param name="ecClass">The class, which contains a instance with the specified synchronization identificator</param>
        /// <param name="syncID">An instance sunchronization Id, for which we are checking the existance</param>
        /// <returns>True if an instance with the provided synchronization Id exists in the map</returns>
        public bool Contains(IECClass ecClass, String syncID)
        {
            return _instanceIds.ContainsKey(GetKey(ecClass, syncID));
        }

        /// <summary>
        /// Gets an instance Id of the instance, which has the provided instance class and synchronization Id
        /// </summary>
        /// <param name="ecClass">A class of the instance, for which the instance Id must be found</param>
        /// <param name="syncID">A synchronization Id of the instance, which instance Id is found</param>
        /// <returns>The instance id of the instance, or NULL of the instance has not been
        /// added to the map</returns>
        public String GetInstanceID(IECClass ecClass, String syncID)
        {
            String instanceId;
            // TryGetValue leaves instanceId null when the key is absent, which is the documented
            // not-found result.
            _instanceIds.TryGetValue(GetKey(ecClass, syncID), out instanceId);
            return instanceId;
        }

        /// <summary>
        /// Gets an instance Id of the instance, which has the provided instance class and synchronization Id
        /// </summary>
        /// <param name="instance">An instance, for which the instance Id must be found</param>
        /// <returns>The instance id of the instance, or NULL of the instance has not been
        /// added to the map</returns>
        public String GetInstanceID(IECInstance instance)
        {
            // Uses the same reference relationship setting as when instances are added.
            String syncID = SyncIDAccessor.GetSyncID(instance, _handleReferenceTypeRelationships);
            if (syncID != null)
                return GetInstanceID(instance.ClassDefinition, syncID);
            else
                return null;
        }
        #endregion

        #region Collection state - Count
        /// <summary>
        /// Gets the number of instances, which are added to the map
        /// </summary>
        public int Count
        {
            get { return _instanceIds.Count; }
        }
        #endregion

        #region Settings properties - HandlesReferenceTypeRelationships
        /// <summary>
        /// Show, whether True to take into account the instances,
        /// which are linked with relationships, which represent
        /// references.
        /// </summary>
        public bool HandlesReferenceTypeRelationships
        {
            get { return _handleReferenceTypeRelationships; }
        }
        #endregion

        #region Internal data - converter synchronization ID to instance key
        /// <summary>
        /// Creates a key for the class & syncID pair, to be used as the key of the map _instanceIds
        /// </summary>
        /// <param name="ecClass">An instance class, for which a key is calculated.</param>
        /// <param name="syncID">A syncID of the instance, for which a key is calculated.</param>
        /// <returns>Returns a unique key for the input parameters</returns>
        private static string GetKey(IECClass ecClass, string syncID)
        {
            // Parts are joined with a separator, so schema, class and sync id stay distinct.
            return (ecClass.Schema != null ? ecClass.Schema.Name : "") + ":" + ecClass.Name + ":" + syncID;
        }
        #endregion
    }
}

using Bentley.ECExchange;
using Bentley.ECExchange.Differencing;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.DesignSync.Differencing
    {
    /// <summary>
    /// Computes a hash/key of an ECInstance used in the comparison process to match instances between source and target object sets.
    /// This hash is unique to an object based on its properties.   A PostHashComputed event is fired to provide user feedback
    /// while computing instance hash values.
    /// </summary>
    public class DesignSyncInstanceHasher : InstanceHasher
        {
        private bool m_applySyncId = true;

        /// <summary>
        /// Initializes a new instance of the DesignSyncInstanceHasher class.
        /// </summary>
        /// <param name="applySyncId">Indicates whether to match connector SyncId or the combination of all properties.</param>
        public DesignSyncInstanceHasher (bool applySyncId)
            {
            // The flag is only stored here; GetHashValue does not read it.
            m_applySyncId = applySyncId;
            }

        /// <summary>
        /// Fires after a hash value is computed for an ECInstance.
        /// </summary>
        public event HashComputedEventHandler PostHashComputed;

        /// <summary>
        /// Returns a hash value for an ECInstance
        /// </summary>
        /// <param name="instance"></param>
        /// <returns></returns>
        public override string GetHashValue (IECInstance instance)
            {
            // Instances that produce equal keys are matched between the source and target sets, so
            // the key must stay stable for an unchanged instance.
            string key = base.GetHashValue (instance);

            // Unlike the comparer events, an exception thrown by a PostHashComputed handler
            // propagates out of GetHashValue.
            if (PostHashComputed != null)
                PostHashComputed ();

            return key;
            }
        }
    }

using System;

using Bentley.Exceptions;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECExchange.Synchronization;

namespace Bentley.ECExchange.Differencing
{
    /// <summary>
    /// Implements IInstanceIDProvider in terms of sync IDs.
    /// </summary>
    /// <seealso cref="MergeOptions.InstanceIdProvider"/>
    public class OriginIDProvider : IInstanceIDProvider
    {
        // fields ///////////////////////////////////////////////////////////////

        private HashedObjectSet _objects;

        // functions ////////////////////////////////////////////////////////////

        /// <summary>
        /// Create an instance of this class.
        /// </summary>
        /// <param name="objects">Used to convert sync IDs to instance IDs</param>
        public OriginIDProvider (HashedObjectSet objects)
        {
            // The null check goes through ThrowingPolicy and its result is not thrown here. If the
            // policy returns without throwing, a null set is stored.
            if (objects == null) {ThrowingPolicy.Apply (new ArgumentNullException ("objects"));}
            this._objects = objects;
        }

        /// <summary>
        /// See <see cref="IInstanceIDProvider.GetInstanceID" />.
        /// </summary>
        public string GetInstanceID (IECClass ecClass, string syncID)
        {
            // The sync ID takes the place of the instance ID in the key. So the lookup finds the
            // local instance that was recorded under that sync ID, within the same schema and
            // class.
            ECKey key = new ECKey (ecClass.Schema.Name, ecClass.Name, syncID);
            HashedInstanceCollection.Entry entry = this._objects.GetEntry (key);
            // Returns null when no instance is recorded under that sync ID.
            return (entry == null) ? null : entry.Instance.InstanceId;
        }
    }
}

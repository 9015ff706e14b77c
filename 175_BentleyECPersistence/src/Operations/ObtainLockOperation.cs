using System.Runtime.Serialization;
using Bentley.Collections;

namespace Bentley.EC.Persistence.Operations
    {
    /// <summary>
    /// Specifies for a lockable resource to be locked.
    /// </summary>
    [DataContract]
    public class ObtainLockOperation : PersistenceOperation
        {
        /// <summary>
        /// Defaults to false, meaning an exclusive lock. The only way to set it is the two-argument
        /// constructor, and there is no setter, so the value cannot change after construction.
        /// </summary>
        [DataMember(Name = "ShareLockIfSupported")] bool m_shareLockIfSupported = false;

        /// <summary>
        /// Initializes a new obtain lock operation.
        /// </summary>
        public ObtainLockOperation () { }

        /// <summary>
        /// Initializes a new obtain lock operation with the specified parameters.
        /// </summary>
        /// <param name="shareLockIfSupported">
        /// Whether to request a shared lock, that permits multiple instances (those not associated with each other) to acquire a lock for the same resource.
        /// It also permits read operations but not write or delete operations on the same resource as long as they are associated with a lock, and therefore 
        /// does not require checking out the resource during commits. This shared lock might not be supported by some resource providers and if so, the lock operation 
        /// will fail (if not ignored). Note that in order to perform a write/delete operation against a resource for which a shared lock is held, the lock must be promoted 
        /// to exclusive by re-using the share lock operation. If other instances are currently associated with a shared lock on the resource, the promote will fail.
        /// By default, false.
        /// </param>
        public ObtainLockOperation (bool shareLockIfSupported, bool ignoreIfNotSupported) : base(ignoreIfNotSupported) { m_shareLockIfSupported = shareLockIfSupported; }

        /// <summary>
        /// Whether to request a shared lock, that
        /// permits multiple instances (those not associated with each other) to acquire a lock for the same resource. It also permits
        /// read operations but not write or delete operations on the same resource as long as they are associated with a lock, and therefore 
        /// does not require checking out the resource during commits. This shared lock might not be supported by some resource providers and 
        /// if so, the lock operation 
        /// will fail (if not ignored). Note that in order to perform a write/delete operation against a resource for which a shared lock is 
        /// held, the lock must be promoted to exclusive by re-using the share lock operation. If other instances are currently associated with 
        /// a shared lock on the resource, the promote will fail.
        /// By default, false.
        /// </summary>
        public bool ShareLockIfSupported { get { return m_shareLockIfSupported; } }
        }
    }

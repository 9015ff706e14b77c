using System.Runtime.Serialization;
using Bentley.Collections;

namespace Bentley.EC.Persistence.Operations
    {
    /// <summary>
    /// Specifies actions to be performed against existent or pending (explicit) locks of instances.
    /// </summary>
    [DataContract]
    public class ManageLockOperation : PersistenceOperation
        {
        /// <summary>
        /// All three flags default to false, so the parameterless constructor, which also backs the
        /// shared ManageLock instance, asks for no release and no promotion. The flags are fixed
        /// after construction because there are no setters.
        /// </summary>
        [DataMember(Name = "ReleaseLock")] bool m_releaseLock = false;
        [DataMember(Name = "PromotePrivateWorkingCopy")] bool m_promotePrivateWorkingCopy = false;
        /// <summary>
        /// When true and no lock is held, the operation returns silently with no side effect
        /// instead of acting on explicit locks.
        /// </summary>
        [DataMember(Name = "OnlyExecuteIfLockHeld")] bool m_onlyExecuteIfLockHeld = false;

        /// <summary>
        /// Initializes a new manage lock operation.
        /// </summary>
        public ManageLockOperation () { }

        /// <summary>
        /// Initializes a new manage lock operation with the specified parameters.
        /// </summary>
        /// <param name="releaseLock">
        /// <para>
        /// Whether to release the current lock on the locked instance, or remove explicit locks on the instance if it does not already have a lock associated.
        /// When an instance is associated with a shared lock, the shared lock is released. When multiple instances share the same lock, the lock will still be maintained on the 
        /// data store as long as at least one other instance who shares the lock is still holding on to the lock. In the case of exclusive lock on a lockable resource, after this 
        /// operation is processed, it is no longer locked. However, the instance can choose to keep a private working copy (which is available for read but further write operations will require that 
        /// you re-obtain a lock on the resource), or choose to promote the private working copy and make local changes available to other users’ working directory without locking the resource.</para>
        /// <para>
        /// Reason to keep a private working copy of an instance upon lock release is if you want to provide a user with read-only access of an instance that he/she already has edited. 
        /// This way you can avoid that user from having a copy of the locked resource in their working directory anymore which they could otherwise easily use to access the content 
        /// without locking.
        /// </para>
        /// <para>
        /// Note that if you choose to ‘promote’ a private working copy to public, it will expose the in-progress change of the resource to other users who can not lock the resource at that point in time.
        /// By default, false.
        /// </para>
        /// </param>
        /// <param name="promotePrivateWorkingCopy">Whether to promote the private working copy of the instance to public availability.
        /// This has the consequence that your locally made changes will become inadvertently available to other users in their working directory while the resource is still locked by you.
        /// Consider using this in combination with the releaseLock option.
        /// By default, false.
        /// </param>
        /// <param name="onlyExecuteIfLockHeld">if no lock is held, this operation will return silently with no side effect.</param>
        /// <param name="ignoreIfNotSupported">
        /// Whether to ignore the operation if it is not supported by the underlying resource provider. When false, 
        /// trying to perform a non-supported operation will generate an exception.
        /// </param>
        public ManageLockOperation (bool releaseLock, bool promotePrivateWorkingCopy, bool onlyExecuteIfLockHeld, bool ignoreIfNotSupported) : base(ignoreIfNotSupported) 
            {
            // The flags are independent. Promotion without release exposes in-progress changes
            // while the lock is still held.
            m_releaseLock = releaseLock;
            m_promotePrivateWorkingCopy = promotePrivateWorkingCopy;
            m_onlyExecuteIfLockHeld = onlyExecuteIfLockHeld;
            }

        /// <summary>
        /// <para>
        /// Whether to release the current lock on the locked instance, or remove explicit locks on the instance if it does not already have a lock associated.
        /// When an instance is associated with a shared lock, the shared lock is released. When multiple instances share the same lock, the lock will still be maintained on the 
        /// data store as long as at least one other instance who shares the lock is still holding on to the lock. In the case of exclusive lock on a lockable resource, after this 
        /// operation is processed, it is no longer locked. However, the instance can choose to keep a private working copy (which is available for read but further write operations will require that 
        /// you re-obtain a lock on the resource), or choose to promote the private working copy and make local changes available to other users’ working directory without locking the resource.</para>
        /// <para>
        /// Reason to keep a private working copy of an instance upon lock release is if you want to provide a user with read-only access of an instance that he/she already has edited. 
        /// This way you can avoid that user from having a copy of the locked resource in their working directory anymore which they could otherwise easily use to access the content 
        /// without locking.
        /// </para>
        /// <para>
        /// Note that if you choose to ‘promote’ a private working copy to public, it will expose the in-progress change of the resource to other users who can not lock the resource at that point in time.
        /// By default, false.
        /// </para>
        /// </summary>
        public bool ReleaseLock { get { return m_releaseLock; } }
        
        /// <summary>
        /// Whether to promote the private working copy of the instance to public availability.
        /// This has the consequence that your locally made changes will become inadvertently available to other users in their working directory while the resource is still locked by you.
        /// Consider using this in combination with the releaseLock option.
        /// By default, false.
        /// </summary>
        public bool PromotePrivateWorkingCopy { get { return m_promotePrivateWorkingCopy; } }

        /// <summary>
        /// if no lock is held, this operation will return silently with no side effect.
        /// </summary>
        public bool OnlyExecuteIfLockHeld { get { return m_onlyExecuteIfLockHeld; } }
        }
    }

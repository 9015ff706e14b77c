using System;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem.Repository;
using Bentley.ECObjects.Schema;
using Bentley.Collections;

namespace Bentley.EC.Persistence
    {
    /// <summary>
    /// This is derived from ECKey, but compares based on the
    /// Unique instance id policy of the repository, if one exists.
    /// </summary>
    public class PolicyBasedECKey : ECKey
        {
        /// <summary>
        /// A null connection means full-key comparison, because UniqueInstanceId is then false.
        /// </summary>
        private RepositoryConnection    m_connection;
        private bool?                   m_uniqueInstanceId = null;

        /// <summary>
        /// Default constructor
        /// </summary>
        public PolicyBasedECKey ()
            {
            }

        /// <summary>
        /// Initializes the instance based on the values in another ECKey
        /// </summary>
        public PolicyBasedECKey (RepositoryConnection connection, IECKey key)
            :this(connection, key.SchemaName, key.ClassName, key.InstanceId)
            {
            }

        /// <summary>
        /// Initializes a new instance of the ECKey class using the specified string values
        /// </summary>
        /// <param name="schemaName">The Schema Name</param>
        /// <param name="className">The Class Name</param>
        /// <param name="instanceId">The Instance Id</param>
        public PolicyBasedECKey(RepositoryConnection connection, String schemaName, string className, string instanceId)
            :base (schemaName, className, instanceId)
            {
            m_connection = connection;
            }

        /// <summary>
        /// Initializes the instance based on the values in an ECInstance
        /// </summary>
        /// <param name="instance">The Instance to use to obtain the ECKey</param>
        public PolicyBasedECKey(RepositoryConnection connection, IECInstance instance)
            :base (instance)
            {
            m_connection = connection;
            }

        // Initialized lazily
        private bool UniqueInstanceId
            {
            get 
                {
                // Resolved once and cached; later changes to the repository policy do not affect
                // this key.
                if (!m_uniqueInstanceId.HasValue)
                    {
                    if (null != m_connection)
                        {
                        PersistenceServicePolicy policy;
                        // Caches the policy in the connection's extended data so other keys on the
                        // same connection skip the service call.
                        if (!PersistenceServicePolicyAccessor.TryGetFrom (m_connection.ExtendedData, out policy))
                            {
                            policy = PersistenceServiceFactory.GetService().GetRepositoryConnectionPolicy (m_connection, null);
                            PersistenceServicePolicyAccessor.SetIn (m_connection.ExtendedDataValueSetter, policy);
                            }
                            
                        m_uniqueInstanceId = policy.EnsuresUniqueInstanceIds.Supported;
                        }
                    else  
                        m_uniqueInstanceId = false;       
                    }

                return m_uniqueInstanceId.Value;
                }
            }

        /// <summary>
        /// Determines whether the specified Object is equal to the current PolicyBasedECKey 
        /// If the repository is known to enforce a unique instance id policy, this only compares the instance IDs ignoring the schema name, and class name.
        /// Otherwise compares based on SchemaName, ClassName and InstanceId.
        /// </summary>
        /// <param name="obj">The Object to compare with the current PolicyBasedECKey</param>
        /// <returns><b>true</b> if the specified Object is equal to the current PolicyBasedECKey; otherwise, <b>false</b>.</returns>
        public override bool Equals(object obj)
            {
            // A key with a null InstanceId always falls back to base comparison, even under a
            // unique-id policy.
            if (null != this.InstanceId && UniqueInstanceId)
                {
                IECKey typedKy = obj as IECKey;            
                if (null == typedKy)
                    return false;
                
                // Ignores schema and class, so keys "S:A:1" and "T:B:1" are equal when ids are
                // unique. The comparison is not symmetric with a plain ECKey, which still compares
                // all three.
                return this.InstanceId.Equals(typedKy.InstanceId);
                }
            
            return base.Equals (obj);                
            }

        /// <summary>
        /// Serves as a hash function for a particular type, suitable for use in hashing algorithms and data structures like a hashtable.
        /// Returns InstanceId.GetHashCode() if the repository is known to enforce a unique instance id policy.
        /// Otherwise, returns a hash code based on the SchemaName, ClassName and InstanceId.
        /// </summary>
        /// <returns>A hash code for the current PolicyBasedECKey.</returns>
        public override int GetHashCode()
            {
            // Must follow the same branch as Equals so equal keys hash alike within a hashed
            // collection.
            if (null != this.InstanceId && UniqueInstanceId)
                return InstanceId.GetHashCode();
                
            return base.GetHashCode ();
            }
        }
    }

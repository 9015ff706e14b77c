/*
 * Adapts a repository connection to DesignSyncConnection and derives two policy flags from the
 * repository's schemas. GetPolicy asks whether any primary schema defines a TransactionLog class
 * and whether any defines a RejectAlwaysChangeStatus class. Each answer is computed once per
 * instance and cached in a nullable field, so later policies reuse it even if the schemas change.
 * The other five revision features are always reported as unsupported, and ImportDesignSyncSchema
 * is overridden to do nothing.
 */
using System;

using Interfaces = Bentley.DesignSync.Interfaces;

using ECO = Bentley.ECObjects.Instance;
using Bentley.ECSystem;
using Bentley.ECSystem.Operations;
using Bentley.ECSystem.Repository;
using ECS = Bentley.ECSystem;
using ECP = Bentley.EC.Persistence;

namespace Bentley.DesignSync
{
    internal class SQLDesignSyncConnection : DesignSyncConnection
    {
        /// <summary>
        /// Null means not yet looked up; after the first GetPolicy call, each field holds the
        /// cached answer for this connection object.
        /// </summary>
        private bool? m_transactionLogClassExists = null;
        private bool? m_alwaysRejectedStatusClassExists = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="SQLDesignSyncConnection"/> class.
        /// </summary>
        /// <param name="hostManager">The host manager functions as a factory for different hosting applications.</param>
        /// <param name="connection">The connection.</param>
        internal SQLDesignSyncConnection(Interfaces.IHostAppDesignSyncConnection hostManager, RepositoryConnection connection)
            : base(hostManager, connection)
        {
        }

        public override DesignSyncPolicy GetPolicy()
        {
            DesignSyncPolicy policy = new DesignSyncPolicy(ECS.ECPolicyEnforcement.None);
            bool supportsTransactionLog = TransactionLogClassExists();
            bool supportsAlwaysRejected = AlwaysRejectedClassExists();

            policy.SupportsTransactionLog = new PolicyAssertion(supportsTransactionLog);
            policy.SupportsAlwaysRejectedOption = new PolicyAssertion(supportsAlwaysRejected);
            policy.SupportsRevisionDifferencing = new PolicyAssertion(false);
            policy.SupportsViewRevisionData = new PolicyAssertion(false);
            policy.SupportsRevisionRecover = new PolicyAssertion(false);
            policy.SupportsRevisionUpdate = new PolicyAssertion(false);
            policy.SupportsRevisionMerge = new PolicyAssertion(false);
            policy.SetReadOnly();
            return policy;
        }

        /// <summary>
        /// The first call runs DiscoverClass and stores its result, so the schema scan for this
        /// class name happens at most once per instance.
        /// </summary>
        private bool TransactionLogClassExists()
        {
            if (null == m_transactionLogClassExists)
            {
                m_transactionLogClassExists = DiscoverClass("TransactionLog");
            }
            return m_transactionLogClassExists.Value;
        }

        private bool AlwaysRejectedClassExists()
        {
            if(null == m_alwaysRejectedStatusClassExists)
            {
                m_alwaysRejectedStatusClassExists = DiscoverClass("RejectAlwaysChangeStatus");
            }
            return m_alwaysRejectedStatusClassExists.Value;
        }

        /// <summary>
        /// Returns true as soon as a primary schema with a class of exactly this name is found, and
        /// false when there are no schemas or none of them contains it.
        /// </summary>
        private bool DiscoverClass(string className)
        {
            Logger.debug("In DiscoverTransactionLogSchema method");

            // Look at the metatdata to discover DesignSync. 
            var schemaFullNames = ECP.PersistenceServiceFactory.GetService().GetSchemaFullNames(this.Connection);
            var schemaContext = ECP.PersistenceServiceFactory.GetService().GetSchemaContext(Connection);

            // The names are sorted in place, so schemas are always scanned in the same order.
            Array.Sort(schemaFullNames);
            foreach (string schemaFullName in schemaFullNames)
            {
                ECObjects.Schema.IECSchema primarySchema = null;
                // Exact match on the full name; a schema the context cannot locate comes back null
                // and is skipped.
                primarySchema = ECObjects.ECObjects.LocateSchema(schemaFullName, ECObjects.Schema.SchemaMatchType.Exact, null, schemaContext);

                // We don't need to consider references schema because the schemas will be checked for designSync on the schema node in the loop.
                if (primarySchema != null && DesignSyncHelper.IsPrimarySchema(primarySchema))
                {
                    Logger.debug("Scanning schema : " + schemaFullName + " for TransactionLog class");

                    ECObjects.Schema.IECClass transactionLogClass = null;

                    // A null result means this schema has no class of that name, and the scan
                    // moves on to the next schema.
                    transactionLogClass = primarySchema.GetClass(className);
                    if (transactionLogClass != null)                        
                    {
                        //class found
                        return true;
                    }
                }
            }
            return false;
        }

        protected internal override void ImportDesignSyncSchema()
        {
            // We support DesignSync schema 
            // we won't import the schema.
        }
    }
}

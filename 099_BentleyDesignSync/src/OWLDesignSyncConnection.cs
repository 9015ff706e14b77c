using System.Collections.Generic;

using Interfaces=Bentley.DesignSync.Interfaces;

using ECO = Bentley.ECObjects.Instance;
using Bentley.ECSystem;
using Bentley.ECSystem.Operations;
using Bentley.ECSystem.Repository;
using ECS = Bentley.ECSystem;
using ECP=Bentley.EC.Persistence;

namespace Bentley.DesignSync
{
    /// <summary>
    /// Connection for this back end. It declares no DesignSync capabilities at all.
    /// </summary>
    internal class OWLDesignSyncConnection : DesignSyncConnection
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OWLDesignSyncConnection"/> class.
        /// </summary>
        /// <param name="hostManager">The host manager functions as a factory for different hosting applications.</param>
        /// <param name="connection">The connection.</param>
        internal OWLDesignSyncConnection(Interfaces.IHostAppDesignSyncConnection hostManager, RepositoryConnection connection)
            : base(hostManager, connection)
        {
        }

        /// <summary>
        /// Every capability is false, so callers must not offer transaction logs, revisions or
        /// rejection options.
        /// </summary>
        public override DesignSyncPolicy GetPolicy()
        {
            DesignSyncPolicy policy = new DesignSyncPolicy(ECS.ECPolicyEnforcement.None);
            policy.SupportsTransactionLog = new PolicyAssertion(false);
            policy.SupportsAlwaysRejectedOption = new PolicyAssertion(false);
            policy.SupportsRevisionDifferencing = new PolicyAssertion(false);
            policy.SupportsViewRevisionData = new PolicyAssertion(false);
            policy.SupportsRevisionRecover = new PolicyAssertion(false);
            policy.SupportsRevisionUpdate = new PolicyAssertion(false);
            policy.SupportsRevisionMerge = new PolicyAssertion(false);
            policy.SetReadOnly();
            return policy;
        }

        /// <summary>
        /// QueryAlls the specified schema names list.
        /// </summary>
        /// <param name="schemaNamesList">The schema names list.</param>
        /// <returns></returns>
        public override IList<ECO.IECInstance> QueryAll(string[] schemaNamesList, Interfaces.ITransformHandler transformHandler)
        {
            Logger.info("In QueryAll method ...");
            // Only the instances are listed, without property values.
            bool loadPropertyValues = false;

            return DesignSyncHelper.QueryAll(Connection, schemaNamesList, transformHandler, loadPropertyValues);
        }
    }
}

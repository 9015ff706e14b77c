/*
 * Adapts a file-system resource repository connection to DesignSyncConnection. GetPolicy reports
 * support for the transaction log, the always-rejected option, revision differencing and revision
 * update, and no support for viewing revision data, recovery or merge. GetRevision copies the
 * connection's working directory to a new folder under the temp path, opens a second connection on
 * that copy and reverts the copy to the requested revision, so the live working directory is left
 * as it was. QueryAll forwards to DesignSyncHelper.QueryAll without loading property values.
 */
using System.Collections.Generic;

using Interfaces = Bentley.DesignSync.Interfaces;

using ECO = Bentley.ECObjects.Instance;
using Bentley.ECSystem;
using Bentley.ECSystem.Operations;
using ECS = Bentley.ECSystem;
using ECP = Bentley.EC.Persistence;
using Bentley.EC.Persistence.FileSystemResource;
using Bentley.DesignSync.Support;
using System.IO;
using Bentley.ECSystem.Repository;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;
using FSR = Bentley.EC.Persistence.FileSystemResource;

namespace Bentley.DesignSync
{
    internal class FSRDesignSyncConnection : DesignSyncConnection
    {
        /// <summary>
        /// Provider ID passed to DesignSyncHelper.Open when GetRevision opens the copied working
        /// directory.
        /// </summary>
        private const string FSR_PROVIDERID = "Bentley.FsrECPlugin";
        /// <summary>
        /// Holds the same connection object the base class receives; it is kept here to reach its
        /// ExtendedData and Session.
        /// </summary>
        private RepositoryConnection m_fsrRepositoryConnection;
        /// <summary>
        /// Initializes a new instance of the <see cref="FSRDesignSyncConnection"/> class.
        /// </summary>
        /// <param name="hostManager">The host manager functions as a factory for different hosting applications.</param>
        /// <param name="connection">The connection.</param>
        internal FSRDesignSyncConnection(Interfaces.IHostAppDesignSyncConnection hostManager, RepositoryConnection connection)
            : base(hostManager, connection)
        {
            m_fsrRepositoryConnection = connection as RepositoryConnection;
        }

        public override DesignSyncPolicy GetPolicy()
        {
            DesignSyncPolicy policy = new DesignSyncPolicy(ECS.ECPolicyEnforcement.None);
            policy.SupportsTransactionLog = new PolicyAssertion(true);
            policy.SupportsAlwaysRejectedOption = new PolicyAssertion(true);
            policy.SupportsRevisionDifferencing = new PolicyAssertion(true);
            policy.SupportsViewRevisionData = new PolicyAssertion(false);
            policy.SupportsRevisionRecover = new PolicyAssertion(false);
            policy.SupportsRevisionUpdate = new PolicyAssertion(true);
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
            // Instances are fetched without their property values.
            bool loadPropertyValues = false;

            return DesignSyncHelper.QueryAll(Connection, schemaNamesList, transformHandler, loadPropertyValues);
        }

        /// <summary>
        /// Gets the revision.
        /// </summary>
        /// <param name="revision">The revision.</param>
        /// <returns></returns>
        public override DesignSyncConnection GetRevision(string revision)
        {
            // The working directory is stored in the connection's extended data under the full
            // type name of WorkingDirectory; if that entry is missing, workingDir is null and
            // reading Path throws.
            WorkingDirectory workingDir = m_fsrRepositoryConnection.ExtendedData[typeof(WorkingDirectory).FullName] as WorkingDirectory;
            string sourceDirectory = workingDir.Path;
            // Path.GetTempPath ends with a directory separator, so appending a random name yields
            // a new subfolder path inside the temp folder.
            string destinationDirectory = Path.GetTempPath() + Path.GetRandomFileName();

            // If the random path already exists, it is deleted with its contents and recreated, so
            // the copy starts from an empty folder.
            if (Directory.Exists(destinationDirectory))
            {
                Directory.Delete(destinationDirectory, true);
                Directory.CreateDirectory(destinationDirectory);
            }
            Utility.DirectoryCopy(sourceDirectory, destinationDirectory, true);

            // The copy is opened as a new connection on the same session as this one.
            RepositoryConnection revisionConnection = DesignSyncHelper.Open(m_fsrRepositoryConnection.Session,
                                    FSR_PROVIDERID, destinationDirectory,
                                     new ConnectionInfo(), true);

            // The new connection is wrapped through the factory with the same host manager, and
            // the revert runs on that copy, never on this connection's working directory.
            var designSyncConnection = DesignSyncConnectionServiceFactory.CreateInstance(HostManager, revisionConnection);
            designSyncConnection.RevertToRevisionNumber(revision);
            return designSyncConnection;
        }
    }
}

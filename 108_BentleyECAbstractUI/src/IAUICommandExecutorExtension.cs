using Bentley.ECSystem.Repository;
using Bentley.Collections;

namespace Bentley.EC.AbstractUI
    {
    /// <summary>
    /// Base contract for running a command by its identifier against a repository connection; the
    /// connectionless variant extends it.
    /// </summary>
    public interface IAUICommandExecutorExtension
        {
        /// <summary>
        /// Execute a command based on a connection. Connections become irrelevant in multi-attach scenarios, so an inactive
        /// connection will be passed in and connectionless multi-attach enabled UI will ignore the connection passed and 
        /// instead use the activeRepositoryConnection (not the inactive connection)
        /// </summary>
        bool ExecuteCommand (RepositoryConnection connection, string commandID, IExtendedParameters parameters);
        }
    }

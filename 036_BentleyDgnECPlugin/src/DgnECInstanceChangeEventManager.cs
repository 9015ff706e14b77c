/*
 * Gives the DGN plugin an instance change event manager bound to a repository connection and the
 * plugin's logger.
 */
using Bentley.EC.Persistence;
using Bentley.ECSystem.Repository;

namespace Bentley.DgnECPlugin
    {
    public class DgnECInstanceChangeEventManager : InstanceChangeEventManager
        {
        public DgnECInstanceChangeEventManager (RepositoryConnection connection) : base (connection, Log.Logger) {}
        }
    }

/*
 * Records installs and uninstalls of server products by product ID and reports how many are
 * recorded, passing each call straight to IDbManager after a trace log entry.
 */
using Bentley.Licensing.Database;
using Common.Logging;

namespace Bentley.Licensing.LicenseManagement.Handlers
{
    public class ServerProductHandler
    {
        private readonly IDbManager _dbManager;
        private static readonly ILog Logger = LogManager.GetLogger<ServerProductHandler>();

        public ServerProductHandler(IDbManager dbManager) {
            _dbManager = dbManager;
        }

        public void TrackInstall(int pID) {
            Logger.Trace($"Inserting into ServerProducts table : {pID}");
            _dbManager.AddServerProduct(pID);
        }

        public void TrackUninstall(int pID) {
            Logger.Trace($"Removing from ServerProducts table : {pID}");
            _dbManager.RemoveServerProduct(pID);
        }

        /// <summary>
        /// The count is read from the database on every call; nothing is cached here.
        /// </summary>
        public int ServerProductCount() {
            return  _dbManager.ServerProductCount();
        }
    }
}

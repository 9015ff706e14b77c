/*
 * Runs one update check at a time against the shared update database and session model. The
 * constructor initializes the database and attaches a handler to the model's package-detected
 * event. CheckUpdates takes a static lock, optionally shows the updates window, replaces any
 * started but idle session with a new one built from the database settings, then starts the check.
 * The handler lifts a detected package's state to its stored setting when that setting is higher.
 */
using System;
using System.Runtime.Remoting.Contexts;
using Bentley.Update.Client;
using Bentley.Update.Data;
using Bentley.Update.Data.DatabaseSchema;
using Common.Logging;
namespace Bentley.Connect.Client.Framework
{
    /// <summary>
    /// Update Client Initialization
    /// </summary>
    public class UpdateClientManager
    {
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(UpdateClientManager));
        /// <summary>
        /// Static, so the lock is shared by every instance and concurrent CheckUpdates calls
        /// exclude each other.
        /// </summary>
        private static object s_updateClientLaunchCall = new object();
        /// <summary>
        /// Update Client Manager initializing Update Client Framework
        /// </summary>
        public UpdateClientManager()
        {
            Bentley.Update.Data.Database.INSTANCE.Initialize();
            // Each constructed manager adds its own handler, so every instance handles each
            // detection event.
            UpdateClientModel.Model.CheckUpdatePackageDetected += Model_CheckUpdatePackageDetectedInitialize;
        }
        /// <param name="upgradeCode"></param>
        /// <param name="showUpdatesUI">true to show Updates window</param>
        /// <param name="attributes">for example  PackageAttribute.Advertise | DependencyAttribute.ClosePackageApp</param>
        public bool CheckUpdates(string upgradeCode, bool showUpdatesUI, uint attributes)
        {
            bool isTaken = false;
            // Waits up to two seconds; if another call still holds the lock, isTaken stays false.
            System.Threading.Monitor.TryEnter(s_updateClientLaunchCall, TimeSpan.FromSeconds(2), ref isTaken);

            if (!isTaken)
            {
                s_logger.InfoFormat("UpdateClientManager::CheckUpdates (): Cannot win the lock for s_updateClientLaunchCall. Hence returning");
                return false;
            }
            try
            {
                if (showUpdatesUI)
                {
                    // If necessary shows Updates window content
                    using (ExternalViewManager manager = new ExternalViewManager())
                    {
                        manager.ViewCreator.ShowUpdatesWindow();
                    }
                }


                // A busy session is left alone; the finally block still releases the lock.
                if (UpdateClientModel.Model.IsSessionWorking)
                    return false;

                // Closes the idle started session so StartSession begins from a fresh one.
                if (UpdateClientModel.Model.IsSessionStarted)
                    UpdateClientModel.Model.CloseSession(true, true);

                // Creates new updates session starting scanning for packages and detects dependency hierarchy
                UpdateClientModel.Model.StartSession(Bentley.Update.Data.Database.INSTANCE.Settings);

                UpdateClientModel.Model.CheckUpdates();
                s_logger.InfoFormat("UpdateClientManager::CheckUpdates: UpgradeCode={0}, attributes={1}", upgradeCode, attributes);
                return true;
            }
            finally
            {
                System.Threading.Monitor.Exit(s_updateClientLaunchCall);
            }
        }
        private void Model_CheckUpdatePackageDetectedInitialize(object sender, CheckUpdateDetectedArgs e)
        {
            IPackageSetting packageSetting = Bentley.Update.Data.Database.INSTANCE.Settings.GetPackageSetting(e.UpdateId);
            // Keeps the larger value, compared as integers: stored 3 and detected 1 gives e.State
            // 3, while stored 1 and detected 3 leaves it unchanged.
            if (packageSetting.State > (int) e.State)  e.State = (State) packageSetting.State;
        }
    }
}

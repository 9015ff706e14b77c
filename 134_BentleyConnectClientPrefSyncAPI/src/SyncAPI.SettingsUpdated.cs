using System;

namespace Bentley.Connect.Client.PrefSyncAPI
{
    /// <summary>
    /// Written from the client service (053), which tells its listeners when a product's managed settings were updated:
    /// raised when newer settings than the product's reach the cache (the status turns to refresh needed).
    /// </summary>
    public partial class SyncAPI
    {
        public static event Action<SettingsUpdatedEventArgs> SettingsUpdatedEvent;

        private static void OnSettingsUpdated(string productId, string productVersion, string projectId)
        {
            SettingsUpdatedEvent?.Invoke(new SettingsUpdatedEventArgs { ProductId = productId, Version = productVersion, Project = projectId });
        }
    }

    /// <summary>The product, version and project (or user) whose settings were updated.</summary>
    public class SettingsUpdatedEventArgs : EventArgs
    {
        public string ProductId { get; set; }
        public string Version { get; set; }
        public string Project { get; set; }
    }
}

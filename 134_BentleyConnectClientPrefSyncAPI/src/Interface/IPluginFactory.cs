using System;

namespace Bentley.Connect.Client.PrefSyncAPI.Interface
{    
    /// <summary>
    /// Builds the plugin for a product and version; GetPlugin may return null when none exists, in
    /// which case SyncManager queues no job.
    /// </summary>
    public interface IPluginFactory
    {
        /// <summary>
        /// This method act as a factory to create all interface plugins
        /// </summary>
        /// <param name="productId"> Application Id</param>
        /// <param name="productVersion"> Version Id</param>
        /// <returns>
        /// Object of type IRoamingProfilePlugin
        /// </returns>
        IRoamingProfilePlugin GetPlugin(SyncAPI syncAPI, string productId, string productVersion);
    }
}

namespace Bentley.Connect.Client.PrefSyncAPI
{
    using Bentley.Connect.Client.PrefSyncAPI.Interface;

    /// <summary>
    /// Generic plugin factory 
    /// </summary>
    public class GenericPluginFactory : IPluginFactory
    {
        /// <summary>
        /// Gets the Plugin Given product id and version
        /// </summary>
        /// <param name="syncAPI">SyncAPI object</param>
        /// <param name="productId">Product id of application</param>
        /// <param name="productVersion">Production Version of Product Id</param>
        /// <returns>Generic plugin object</returns>
        public IRoamingProfilePlugin GetPlugin(SyncAPI syncAPI, string productId, string productVersion)
        {
            // A product's own plug-in, loaded by PluginManager from the add-in folder, comes first;
            // otherwise the generic plug-in type, a new instance on each call.
            PluginManager pluginManager = new PluginManager();
            pluginManager.LoadPlugins(syncAPI, null);
            IRoamingProfilePlugin plugin = null;
            foreach (var app in pluginManager.Plugins ?? new System.Collections.Generic.List<PrefSyncPlugin.Interface.V1_0.IRoamingProfileApp>())
                if (plugin == null && app.GetAvailablePlugins().TryGetValue(System.Tuple.Create(productId, productVersion), out var found))
                    plugin = found;
            return plugin ?? new GenericPlugin(syncAPI, productId, productVersion);
        }
    }
}

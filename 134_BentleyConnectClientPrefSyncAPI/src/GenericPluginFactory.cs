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
            // The same plug-in type is returned for every product and version; a new instance is
            // created on each call.
            return new GenericPlugin(syncAPI, productId, productVersion);
        }
    }
}

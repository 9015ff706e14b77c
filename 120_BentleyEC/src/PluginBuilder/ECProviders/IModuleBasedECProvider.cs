using Bentley.EC.Plugin;

namespace Bentley.EC.PluginBuilder.ECProviders
    {
    /// <summary>
    /// Marks an ECProvider as being initialized with an ECRepositoryPlugin.
    /// </summary>
    /// <remarks>Repository modules typically need to customize their ECProvider to their repository and as such need
    /// to have access to the functionality in their repository plugin.  As such this interface provides a reference to the
    /// parent plugin.</remarks>
    public interface IModuleBasedECProvider : IECProvider
        {
        /// <summary>
        /// Initializes the provider with it's parent ECPlugin.
        /// </summary>
        /// <param name="parentECPlugin">The plugin that contains this ECProvider.</param>
        void Initialize (ECPlugin parentECPlugin);
        }
    }

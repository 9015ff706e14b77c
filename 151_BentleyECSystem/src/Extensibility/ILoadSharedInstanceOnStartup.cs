using Bentley.Plugins;

namespace Bentley.ECSystem.Extensibility
    {
    /// <summary>
    /// Interface for a class that, if it is part of an extension that is shared instance (INewPluginAssembly AppScope is SharedInstance),
    /// that is to be initialized when a to-be-shared instance is created.
    /// </summary>
    public interface ILoadSharedInstanceOnStartup
        {
        /// <summary>
        /// Called after the shared instance has been loaded.
        /// </summary>
        void OnLoaded ();
        }
    }

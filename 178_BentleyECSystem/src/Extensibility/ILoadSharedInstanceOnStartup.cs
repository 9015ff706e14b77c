namespace Bentley.ECSystem.Extensibility
    {
    /// <summary>
    /// Plugins that implement this interface will be notified when they are loaded into the shared instance domain.
    /// </summary>
    public interface ILoadSharedInstanceOnStartup
        {
        /// <summary>
        /// A plugin which implements this interface will be notified each time it is loaded into the shared instance
        /// domain.  This is useful for shared instance plugins that need to manually synchronize state.
        /// </summary>
        void OnLoaded ();
        } // ILoadSharedInstanceonStartup
    }

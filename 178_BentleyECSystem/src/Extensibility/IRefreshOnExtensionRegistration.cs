namespace Bentley.ECSystem.Extensibility
    {
    /// <summary>
    /// Plugins that implement this interface are automatically invoked after the ExtensionInformation is refreshed.
    /// This is particularly useful for the ECSchemaCache plugin that needs refreshed to include new schema in the
    /// assignment tables.
    /// </summary>
    public interface IRefreshOnExtensionRegistration
        {
        /// <summary>
        /// A plugin which implements this interface will be notified each time a new extension is installed.  Plugins
        /// may use this mechanism to keep in-memory cached lists of extensions available.
        /// </summary>
        void OnExtensionRegistered();
        } // IRefreshOnExtensionRegistration
    }

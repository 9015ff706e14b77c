using System.Collections.Generic;

namespace Bentley.Connect.Client.PrefSyncAPI.Interface
{
    /// <summary>
    /// SyncPlugin interface to implemented by each plugin independently
    /// </summary>
    public interface IRoamingProfilePlugin
    {
        /// <summary>
        /// Gets the product id associated with the plugin
        /// </summary>
        string GetProductId();

        /// <summary>
        /// Gets the product version this plugin responds to
        /// </summary>
        string GetProductVersion();

        /// <summary>
        /// Checks if the preferences is upToDate
        /// </summary>
        /// <param name="projectId">
        /// Project Guid in scope defaulted as null
        /// </param>
        /// <returns>
        /// Boolean status of the operation
        /// </returns>
        bool IsUpToDate(string projectId = null);

        /// <summary>
        /// Syncs Preferences with the cloud
        /// </summary>
        /// <param name="projectId">
        /// Project Guid in scope defaulted as null
        /// </param>
        /// <returns>
        /// Boolean status of the operation
        /// </returns>
        bool Sync(string projectId = null);

        /// <summary>
        /// Pulls Preferences from the cloud - no Pref file is generated and all pref files corresponding to the pref is downloaded
        /// </summary>
        /// <param name="projectId">
        /// Project Guid in scope defaulted as null
        /// </param>
        /// <returns>
        /// Boolean status of the operation
        /// </returns>
        bool Pull(string projectId = null);

        /// <summary>
        /// Pushes a Pre file and all the corresponding files from a local folder to the cloud
        /// </summary>
        ///  <param name="projectId">
        /// Project Guid in scope defaulted as null
        /// </param>
        /// <param name="filePaths">
        /// List of files that have been changed and to be updated is specified. If not specified all files corresponding
        /// to the product will be sent up which could lead to resource and time constect
        /// </param>
        /// <returns>
        /// Boolean status of the operation
        /// </returns>
        bool Push(string projectId = null,List<string> filePaths = null);

        /// <summary>
        /// Refreshes the cache with all the preferenes that are in the cloud. All the preference files will be downloaded.
        /// </summary>
        /// <param name="projectId">
        /// Project Guid in scope defaulted as null
        /// </param>
        /// <returns>
        /// Boolean status of the operation
        /// </returns>
        bool RefreshPrefsFromCache(string projectId = null);

        /// <summary>
        /// Refreshes the cache with blobs corresponding to the Pref of a product with a specific version
        /// </summary>
        /// <param name="projectId">
        /// Project Guid in scope defaulted as null
        /// </param>
        /// <returns>
        /// Boolean status of the operation
        /// </returns>
        bool RefreshPrefBlobsFromCache(string projectId = null);
    }
}

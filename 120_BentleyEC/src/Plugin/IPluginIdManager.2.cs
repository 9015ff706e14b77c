using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;

namespace Bentley.EC.Plugin
    {
    /// <summary>
    /// Gives a plug-in its id and decides whether identifiers, connections, repository identifiers
    /// or raw strings belong to it. Every IsMatchingPluginId overload answers the same ownership
    /// question for a different carrier, so a connection manager can reject a connection opened by
    /// another plug-in.
    /// </summary>
    public interface IPluginIdManager
        {
        /// <summary>
        /// Id of the Plugin
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Create a ECPluginIdentifier using the id of the plugin and session id
        /// </summary>
        /// <param name="session"></param>
        ECPluginIdentifier CreatePluginIdentifier (ECSession session);

        /// <summary>
        /// Returns true if the given ECPluginIdentifier's id looks like this plug-in.
        /// </summary>
        bool IsMatchingPluginId (ECPluginIdentifier pluginIdentifier);

        /// <summary>
        /// Returns true if the PluginId on the RepositoryConnection matches that of this plug-in.
        /// </summary>
        bool IsMatchingPluginId (RepositoryConnection repositoryConnection);

        /// <summary>
        /// Returns true if the PluginId on the RepositoryIdentifier matches that of this plug-in.
        /// </summary>
        bool IsMatchingPluginId (RepositoryIdentifier repositoryIdentifier);

        /// <summary>
        /// Returns true if the given string looks like this plug-in's id.
        /// </summary>
        bool IsMatchingPluginId (string pluginId);
        }
    }

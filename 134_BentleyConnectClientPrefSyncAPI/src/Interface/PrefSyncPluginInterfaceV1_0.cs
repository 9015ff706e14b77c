using System;
using System.Collections.Generic;

namespace Bentley.Connect.Client.PrefSyncPlugin.Interface.V1_0
{
    /// <summary>
    /// A product's sync application, exported to PluginManager (MEF): lists the sync plug-ins of the product's
    /// installed versions, keyed by (product id, product version).
    /// </summary>
    public interface IRoamingProfileApp
    {
        Dictionary<Tuple<string, string>, IRoamingProfilePlugin> GetAvailablePlugins();
    }

    /// <summary>
    /// The plug-in interface under the version 1.0 name that plug-ins implement: the sync API's own
    /// IRoamingProfilePlugin, which the sync manager and job queue call.
    /// </summary>
    public interface IRoamingProfilePlugin : Bentley.Connect.Client.PrefSyncAPI.Interface.IRoamingProfilePlugin
    {
    }
}

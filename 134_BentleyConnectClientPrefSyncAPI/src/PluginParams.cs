using System.ComponentModel.Composition;

namespace Bentley.Connect.Client.PrefSyncAPI
{
    /// <summary>
    /// Expose this parameter class so that we can pass this type as a param to the plugin class
    /// </summary>
    [Export]
    public class PluginParams
    {
        /// <summary>
        /// Handed to every add-in that imports this class.
        /// </summary>
        private SyncAPI m_syncAPI;

        public SyncAPI GetSyncAPI()
        {
            return m_syncAPI;
        }

        public PluginParams(SyncAPI syncAPI)
        {
            m_syncAPI = syncAPI;
        }
    }
}

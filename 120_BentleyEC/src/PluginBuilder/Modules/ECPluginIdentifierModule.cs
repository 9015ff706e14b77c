using Bentley.ECSystem;
using Bentley.ECSystem.Session;
using System;

namespace Bentley.EC.PluginBuilder.Modules
{
    /// <summary>
    /// This module provides the functionality needed by <see cref="ECPlugin.GetECPluginIdentifier"/>.
    /// </summary>
    public sealed class ECPluginIdentifierModule : ECModule
    {
        private readonly Func<ECSession, string> m_pluginDisplayNameFactory;

        /// <summary>
        /// Basic constructor (uses default logic).
        /// </summary>
        public ECPluginIdentifierModule()
        {
        }

        /// <summary>
        /// Constructor accepting an ECPluginIdentifier factory.  <see cref="ECPlugin.GetECPluginIdentifier"/> will use the results of this
        /// factory instead of the default implementation.
        /// </summary>
        public ECPluginIdentifierModule(Func<ECSession, string> pluginDisplayNameFactory)
        {
            m_pluginDisplayNameFactory = pluginDisplayNameFactory;
        }

        public ECPluginIdentifier GetECPluginIdentifier(ECSession ecSession)
        {
            string pluginId = ParentECPlugin.ECPluginId;
            // The plugin id is the default display name; a factory, if given, replaces it, and
            // whatever it returns, null included, is used.
            string pluginDisplayName = pluginId;

            if (null != m_pluginDisplayNameFactory)
                pluginDisplayName = m_pluginDisplayNameFactory(ecSession);

            ECPluginIdentifier ecPluginIdentifier = new ECPluginIdentifier(pluginId, pluginDisplayName);
            // The image module is optional; a missing module or a blank moniker leaves
            // ImageMoniker unset.
            ImageModule imageModule = ParentECPlugin.GetModule<ImageModule>();

            if (null != imageModule)
            {
                string pluginIconMoniker = imageModule.GetECPluginImageMoniker(ecSession);

                if (!string.IsNullOrWhiteSpace(pluginIconMoniker))
                    ecPluginIdentifier.ImageMoniker = pluginIconMoniker;
            }

            return ecPluginIdentifier;
        }
    }
}

/*
 * Supplies the configurable image provider with a fixed plugin identifier and offers a lazily
 * created shared instance through Instance.
 */
using System;

namespace Bentley.DgnECPlugin
{
    [System.CLSCompliant(false)]
    [Bentley.ECSystem.Extensibility.ECExtension()]
    public class DgnECImageProvider : ConfigurableECPlugin.ConfigurableImageProvider
    {
        private static DgnECImageProvider s_instance;
        private Bentley.ECSystem.ECPluginIdentifier m_ecpluginIdentifier;

        /// <summary>
        /// The identifier is built from the same two strings as in the content and navigation
        /// providers, so all three report one plugin identity.
        /// </summary>
        public DgnECImageProvider()
        {
            // we need one for all our Dgn ECPlugins.
            this.m_ecpluginIdentifier = new Bentley.ECSystem.ECPluginIdentifier("Bentley.DgnECPlugin3", "Dgn");
        }

        public static DgnECImageProvider Instance
        {
            get
            {
                // The shared instance is created only on the first read of Instance.
                if (s_instance == null)
                {
                    s_instance = new DgnECImageProvider();
                }
                return s_instance;
            }
        }
        public override Bentley.ECSystem.ECPluginIdentifier GetECPluginIdentifier(Bentley.ECSystem.Session.ECSession session)
        {
            // The session argument is ignored, so the result is the same for every session.
            return m_ecpluginIdentifier;
        }
    }
}

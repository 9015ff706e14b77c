/*
 * Supplies the configurable content provider with a fixed plugin identifier and offers a lazily
 * created shared instance through Instance.
 */
namespace Bentley.DgnECPlugin
{

    [System.CLSCompliant(false)]
    [Bentley.ECSystem.Extensibility.ECExtension()]
    public class DgnECContentProvider : ConfigurableECPlugin.ConfigurableContentProvider
    {
        private static DgnECContentProvider s_instance;
        private Bentley.ECSystem.ECPluginIdentifier m_ecpluginIdentifier;
        
        public static DgnECContentProvider Instance
        {
            get
            {
                // The shared instance is created on first read, while the public constructor still
                // allows separate instances.
                if (s_instance == null)
                {
                    s_instance = new DgnECContentProvider();
                }
                return s_instance;
            }
        }

        /// <summary>
        /// Every Dgn provider shown builds its identifier from the same two strings, so all of them
        /// report one plugin identity.
        /// </summary>
        public DgnECContentProvider()
        {
            // we need one for all our Dgn ECPlugins.
            this.m_ecpluginIdentifier = new Bentley.ECSystem.ECPluginIdentifier("Bentley.DgnECPlugin3", "Dgn");
        }

        public override Bentley.ECSystem.ECPluginIdentifier GetECPluginIdentifier(Bentley.ECSystem.Session.ECSession session)
        {
            // Returns the same identifier whatever session is passed.
            return m_ecpluginIdentifier;
        }
    }
}

/*
 * Registers as an extension a navigation provider that reports one fixed ECPlugin identifier for
 * every session and accepts a connection only when the DGN connection provider expects it to open.
 */
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using System;

namespace Bentley.DgnECPlugin
{
    [System.CLSCompliant(false)]
    [Bentley.ECSystem.Extensibility.ECExtension()]
    public class DgnECNavigationProvider : ConfigurableECPlugin.ConfigurableNavigationProvider
    {
        private static DgnECNavigationProvider s_instance;
        private Bentley.ECSystem.ECPluginIdentifier m_ecpluginIdentifier;

        public static DgnECNavigationProvider Instance
        {
            get
            {
                // Creates one shared instance on first access; the public constructor still allows
                // more instances to be made.
                if (s_instance == null)
                {
                    s_instance = new DgnECNavigationProvider();
                }
                return s_instance;
            }
        }


        public DgnECNavigationProvider()
        {
            // we need one for all our Dgn ECPlugins.
            this.m_ecpluginIdentifier = new Bentley.ECSystem.ECPluginIdentifier("Bentley.DgnECPlugin3", "Dgn");
        }

        public override Bentley.ECSystem.ECPluginIdentifier GetECPluginIdentifier(Bentley.ECSystem.Session.ECSession session)
        {
            // The session is ignored; every call returns the same identifier.
            return m_ecpluginIdentifier;
        }

        public override bool IsConnectionSupported(RepositoryConnection connection)
        {
            // The decision is left entirely to the connection provider's check.
            if (!DgnECRepositoryConnectionProvider.ExpectOpenIfConnectedToDgn (connection))
                {
                return false;
        }
            return true;
        }
    }
}

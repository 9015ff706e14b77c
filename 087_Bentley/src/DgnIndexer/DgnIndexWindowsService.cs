using System;
using System.Collections.Generic;
using System.ServiceProcess;
using System.Reflection;
using System.IO;
using System.Configuration;

using System.ServiceModel;


using System.Xml;
using Bentley.ECSystem.Extensibility;

namespace Bentley.DgnIndexer
{
    /// <summary>
    /// Service handling DGN indexing. This service can:
    /// 1. Respond to wcf messages relating to DGN indexing.
    /// 2. Respond to a wcf messages to share its configuration.
    /// 3. Run "pushed through" indexing for a particular DGN file.
    /// 4. Service the message queue watching for DGN files to index.
    /// 5. Watch directories for added/deleted/changed DGN files to index.
    /// </summary>
    public partial class DgnIndexWindowsService : ServiceBase
    {
        private ServiceHost m_serviceHost;
        unsafe private DirectoryWatcherService* m_dirWatcher;

        /// <summary>
        /// Get the relevant nodes from the config file.
        /// </summary>
        /// <param name="dbNode">The node for the database location.</param>
        /// <param name="directoryNodes">The directories to be indexed.</param>
        /// <returns>false if the xml file cannot be found or cannot be parsed.
        /// If one of the expected nodes in the config file cannot be found then
        /// false is returned, with the relevant node left as null.</returns>
        static private bool GetConfigNodes(
            ref XmlNode dbNode,
            ref XmlNodeList directoryNodes)
        {
            // The path may come from the environment, app settings or the default, so it is
            // checked before loading.
            string  configLocation = GetConfigLocation();
            if (!File.Exists(configLocation))
            {
                return false;
            }

            XmlDocument doc = new XmlDocument();
            doc.Load(configLocation);

            // Exactly one DbLocation is required; zero or several both fail, leaving both out
            // parameters as they were.
            XmlNodeList databaseNodes = doc.SelectNodes(
                    "//configuration//DgnIndexerSection//DbLocation");
            if (1 != databaseNodes.Count)
            {
                return false;
            }

            dbNode = databaseNodes[0];

            // An empty directory list still counts as success, so callers must cope with a list of
            // zero nodes.
            directoryNodes = doc.SelectNodes(
                    "//configuration//DgnIndexerSection//DirectoryList//Directory");

            return true;
        }

        /// <summary>
        /// Get the list of DGN extensions to index from the config file.
        /// </summary>
        static public List <string> GetExtensionList()
        {
            // Unlike GetConfigNodes this does not check the file exists, so a missing or malformed
            // file throws from Load.
            string configLocation = GetConfigLocation();

            XmlDocument doc = new XmlDocument();
            doc.Load (configLocation);
            // Each Name under FileTypes gives one entry, taken verbatim from InnerText; duplicates
            // and empty names are kept.
            XmlNodeList fileTypesNodes =
                            doc.SelectNodes ("//configuration//DgnIndexerSection//FileTypes/Name");

            List <string>    extensions = new List<string>();
            foreach (XmlNode node in fileTypesNodes)
            {
                extensions.Add (node.InnerText);
            }
            return extensions;
        }

        /// <summary>
        /// Get the location of the config file. The name can be overriden in
        /// the app.config file, that this service was started with. Otherwise
        /// the default name is used.
        /// </summary>
        /// <returns>The full path of the config file to read.</returns>
        static public string GetConfigLocation()
        {
            // First check any environment variable.
            string location = Environment.GetEnvironmentVariable("DGNIndexerConfigFile");
            // The environment variable takes precedence over app.config, and an empty value falls
            // through to the next source.
            if (!string.IsNullOrEmpty(location))
            {
                return location;
            }

            location = ConfigurationManager.AppSettings["DGNIndexerConfigFile"];

            // Use a default if not found.
            if (string.IsNullOrEmpty(location))
            {
                // The default sits beside the executing assembly, so it follows wherever the
                // service binary is installed.
                location =
                        Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) 
                                + @"\dgnindexerconfig.xml";
            }

            return location;
        }

        /// <summary>
        /// Stop this service.
        /// </summary>
        unsafe protected override void OnStop()
        {
            // The host is closed before the watcher is torn down, so no incoming call reaches a
            // watcher being destroyed.
            if (null != m_serviceHost)
            {
                m_serviceHost.Close();
                ((IDisposable)m_serviceHost).Dispose();
                m_serviceHost = null;
            }

            // The pointer is compared as an integer; after teardown it is set to null so a second
            // stop does nothing.
            if (0 != (long) m_dirWatcher)   // TFS#24182
            {
                JNRINDEX.StopWatchingDirectories (m_dirWatcher);
                if (null != m_dirWatcher)
                {
                    JNRINDEX.DestroyDirectoryWatcher (m_dirWatcher);
                    JNRINDEX.delete (m_dirWatcher);     // TFS#24258
                }
                m_dirWatcher = null;
            }

            // Extension shutdown runs last, after both the host and the watcher are released.
            ExtensionDirectory.Shutdown();
            base.OnStop();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        unsafe public DgnIndexWindowsService()
        {
            m_serviceHost = null;
            m_dirWatcher = null;

            // If setting the name throws, the finally block disposes the partly built service
            // before the exception propagates.
            bool initialized = false;
            try
            {
                ServiceName = "DgnIndexingService";
                initialized = true;
            }
            finally
            {
                if (!initialized)
                {
                    Dispose(true);
                }
            }
        }

        /// <summary>
        /// Entry point of the app.
        /// </summary>
        static unsafe public void Main()
        {
            ServiceBase.Run(new DgnIndexWindowsService());
        }
    }
}

/*
 * Finds extension parts in an "extensions" folder next to the executing assembly using MEF, and
 * exposes them as a count and a list. The constructor stores the client-functionality object in a
 * static property. LoadExtensions then builds a directory catalog and registers that object as an
 * export so extension parts can import it. It then composes this instance, which fills
 * m_extensions. Until composition succeeds, AvailableNumberOfExtensions returns 0 and Extensions
 * returns null.
 */
using Common.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Reflection;
using Bentley.Connect.Client.Extensibility.Contracts;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Select.Shareable;
using System.Linq;

namespace Bentley.Connect.Client.Extensibility
{
    public class ExtensionManager
    {
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(ExtensionManager));

        /// <summary>
        /// Class containing methods available to Extensions
        /// </summary>
        private static IExposedBentleyClientFunctionality IBentleyClient { get; set; }

        /// <summary>
        /// MEF fills this during ComposeParts in LoadExtensions; it stays null if the extensions
        /// folder is missing or composition throws.
        /// </summary>
        [ImportMany(typeof(IBentleyClientExtension))]
        private IEnumerable<IBentleyClientExtension> m_extensions = null;

        /// <summary>
        /// Constructor for Extension Manager
        /// </summary>
        /// <param name="iBentleyClient"> - Class exposing client methods for extensions</param>
        public ExtensionManager(IExposedBentleyClientFunctionality iBentleyClient)
        {
            // The property is static, so constructing another ExtensionManager replaces the object
            // handed to extensions for every instance.
            IBentleyClient = iBentleyClient;
        }

        /// <summary>
        /// Loads all available extensions in specified directories, and uses them to
        /// popuulate Extensions property.
        /// </summary>
        public void LoadExtensions()
        {
            AggregateCatalog dynamicCatalog = new AggregateCatalog();
            string binDir = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
            string extensionDir = Path.Combine(binDir, "extensions");

            if (!Directory.Exists(extensionDir))
            {
                s_logger.DebugFormat("Extension directory[{0}] does not exist. Exiting extension loading procedure.",
                    extensionDir);
                return;
            }

            dynamicCatalog.Catalogs.Add(new DirectoryCatalog(extensionDir));

            try
            {
                var container = new CompositionContainer(dynamicCatalog);
                // This registration has to happen before ComposeParts, so that extension parts
                // importing IExposedBentleyClientFunctionality can be satisfied by the stored
                // object.
                container.ComposeExportedValue<IExposedBentleyClientFunctionality>(IBentleyClient);
                container.ComposeParts(this);
            }
            catch (Exception ex)
            {
                // Composition failures are logged and not rethrown, so m_extensions keeps its
                // previous value.
                s_logger.ErrorFormat("{0}() encountered an exception during load process -{1}",
                    MethodBase.GetCurrentMethod().Name, ex.Message);

                // A type-load failure carries one loader exception per type that could not load,
                // and each is logged on its own.
                if (ex is ReflectionTypeLoadException)
                    (ex as ReflectionTypeLoadException).LoaderExceptions.ForEach(le =>
                    {
                        s_logger.DebugFormat(le.PrintAllExceptions());
                    });

                s_logger.DebugFormat(ex.PrintAllExceptions());
            }
        }

        /// <summary>
        /// Returns count of available extensions.
        /// </summary>
        public int AvailableNumberOfExtensions => m_extensions?.Count() ?? 0;

        /// <summary>
        /// List of available extensions
        /// </summary>
        public List<IBentleyClientExtension> Extensions => this.m_extensions?.ToList();
    }
}

/*
 * Finds and loads plugin assemblies that export IRoamingProfileApp and exposes them as a list and
 * a count. LoadPlugins picks the folder: either the given directory or a "roamingprofiles" folder
 * beside this assembly. It returns early, after a debug log, if that folder is missing. Otherwise
 * LoadCatalog loads every file it is given into one aggregate catalog, skipping any file that
 * fails to load. It then composes this object, which fills m_plugins.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;

using Bentley.Connect.Client.PrefSyncPlugin.Interface.V1_0;
using Bentley.Select.Shareable.Logging.V1;

namespace Bentley.Connect.Client.PrefSyncAPI
{
    internal class PluginManager
    {
        /// <summary>
        /// Stays null until composition succeeds.
        /// </summary>
        [ImportMany(typeof(IRoamingProfileApp))]
        IEnumerable<IRoamingProfileApp> m_plugins = null;

        private void LoadCatalog(String directory, SyncAPI syncAPI)
        {
            AggregateCatalog aggregratedCatalog = new AggregateCatalog();
            List<FileInfo> f = new List<FileInfo>();
            Utilities.GetAllFiles(directory, ref f);

            foreach (var dll in f)
            {
                try
                {
                    AssemblyCatalog c = new AssemblyCatalog(Assembly.LoadFile(dll.FullName));
                    // Listing the parts here means an assembly whose types cannot be read throws
                    // inside this try and is skipped, instead of being added to the catalog.
                    var x = c.Parts.ToArray();
                    aggregratedCatalog.Catalogs.Add(c);
                }
                catch (Exception e)
                {
                    //fail silently if cannot load external assemblies
                    LoggerManager.GetLogger().Debug("Gathering Plugins threw an error {0}", e.Message);
                }
            }

            //get the container from the catalog
            try
            {
                CompositionContainer c = new CompositionContainer(aggregratedCatalog);
                PluginParams param = new PluginParams(syncAPI);
                // Exports a PluginParams that wraps the SyncAPI, so parts that import PluginParams
                // can receive it.
                c.ComposeExportedValue<PluginParams>(param);
                // Fills m_plugins; if this throws, the exception is only logged.
                c.ComposeParts(this);
            }
            catch (Exception e)
            {
                //fail silently if cannot load external assemblies
                LoggerManager.GetLogger().Debug("Loading Plugins Threw Exception: {0}", e.Message);
            }
        }

        public int PluginsCount
        {
            get
            {
                // Reports 0 when nothing has been composed.
                return null != m_plugins ? m_plugins.Count() : 0;
            }
        }

        public List<IRoamingProfileApp> Plugins
        {
            get
            {
                // Unlike PluginsCount, this returns null rather than an empty list when nothing
                // has been composed, and it builds a new list on every call.
                return (null != m_plugins) ? m_plugins.ToList() : null;
            }
        }

        public void LoadPlugins(SyncAPI syncAPI, String directory)
        {
            String filePath = String.Empty;

            if (String.IsNullOrEmpty(directory))
            {
                // Turns the CodeBase URI into a file-system path before taking its folder.
                var assemblyFolder = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
                filePath = Path.Combine(assemblyFolder, "roamingprofiles");

                //was the plugin directory created
                if (!Directory.Exists(filePath))
                {
                    LoggerManager.GetLogger().Debug("Internal Plugins directory[{0}] does not exist. Cannot load Plugins", filePath);
                    return;
                }
            }
            else
            {
                //a custom plugin directory that does not exist cannot be loaded; log and return.
                filePath = directory;
                if (!Directory.Exists(directory))
                {
                    LoggerManager.GetLogger().Debug("Custom Specified Plugin directory[{0}] does not exist. Cannot load Plugins", directory);
                    return;
                }
            }

            //load all plugins in dir specified
            this.LoadCatalog(filePath, syncAPI);
        }
    }
}

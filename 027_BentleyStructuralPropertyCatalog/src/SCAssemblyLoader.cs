using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Diagnostics;
namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// This is a helper class used to dynamically create assemblies based on source template files.  
    /// Assemblies are loaded and placed into memory for quick access.  
    /// It has methods to load cached plugin assemblies, instantiate extension objects and remove plugins from memory.
    /// </summary>
    /// 
    internal static class SCAssemblyLoader 
    {
        #region SECTION EXTENSION MODULE LOADER
        
        /// <summary>
        /// Returns null when no assembly can be had for the plugin or no instance of the plugin
        /// class can be made; callers must check for null.
        /// </summary>
        internal static SpcSectionExtension GetExtensibilityObject(SpcSectionTemplate template)
        {
            SpcCatalogManager scCatalogManager = template.CatalogManager;
            SpcSectionExtension scSectionExtensionObject = null;
            Assembly plugin = null;

            //Check to see if the Section Extension code has been modified

            if (!template.IsCodeBehindUpToDate())
            {
                // Dropping the cached entry first makes the lookup below miss, so the load path
                // reads the assembly again. The assembly already loaded stays in the AppDomain,
                // because .NET Framework cannot unload a single assembly.
                RemoveSectionPlugin(template);
            }

            // The dictionary is keyed by plugin name only, so two templates with the same
            // PluginName share one assembly.
            if (scCatalogManager.SectionAssemblies.ContainsKey(template.PluginName))
            {
                plugin = scCatalogManager.SectionAssemblies[template.PluginName];
            }
            else
            {
                //The Cached Assembly Doesn't Exist
                if (LoadSectionPlugin(template))
                {
                    // Safe to index here because a true return from LoadSectionPlugin means the
                    // entry was just added under this key.
                    plugin = scCatalogManager.SectionAssemblies[template.PluginName];
                }
            }

            // Stays null when loading failed; the method then returns null without tracing
            // anything more, since the load step already traced its error.
            if (plugin != null)
            {
                //Create the section property extension

                scSectionExtensionObject = (SpcSectionExtension)plugin.CreateInstance("Bentley.Structural.PropertyCatalog.Plugins." + template.PluginName);

                // CreateInstance returns null when no type with that full name exists in the
                // assembly. A type that exists but is not an SpcSectionExtension throws
                // InvalidCastException on the cast above instead.
                if (scSectionExtensionObject != null)
                {
                    //Add the template specific properties to the extensibility object 

                    foreach (SpcProperty scProperty in template.Properties.Values)
                    {
                        // Every template property is passed to the new object, so the extension
                        // sees the template's current values each time an object is made.
                        scSectionExtensionObject.AddProperty(scProperty);
                    }
                }

                else
                {
                    //Could not create an instance of the object
                    Trace.WriteLine("Extension Object Creation Failure");
                }
            }

            // A new extension object is made on every call; only the assembly is cached.
            return scSectionExtensionObject;
        }

        /// <summary>
        /// Builds the assembly through the template when needed, then loads it into memory and
        /// records it under the plugin name. Returns false on any failure rather than throwing.
        /// </summary>
        internal static bool LoadSectionPlugin(SpcSectionTemplate scSectionTemplate)
        {
            SpcCatalogManager scCatalogManager = scSectionTemplate.CatalogManager;
            bool bLoaded = false;

            // Every exception is caught here, including a duplicate key from Add if the name is
            // already present, so callers only see the false result.
            try
            {
                //Get the path to the cached assembly file

                string pluginAssemblyFilePath = scSectionTemplate.CacheLocation + "Assembly\\" + scSectionTemplate.PluginAssemblyName;

                //Cached Assembly does not exist
                //Create the Assembly

                if (!scSectionTemplate.CanLoadAssembly)
                {
                    // CreateHelperAssembly is expected to write the file at the cache path;
                    // CanLoadAssembly is checked again below in case building failed.
                    scSectionTemplate.CreateHelperAssembly();
                }

                // When the assembly still cannot be loaded, nothing is traced and false is
                // returned.
                if (scSectionTemplate.CanLoadAssembly)
                {
                    // Load the assembly
                    Assembly loadedAssembly = Assembly.Load(File.ReadAllBytes(pluginAssemblyFilePath));

                    // Validate the assembly
                    if (loadedAssembly != null)
                    {
                        // Add to Assembly Dictionary (keyed by Plugin Name)
                        scCatalogManager.SectionAssemblies.Add(scSectionTemplate.PluginName, loadedAssembly);

                        // The assembly is loaded from a byte array, so it has no file location and
                        // the file on disk stays unlocked; it can be rebuilt while the plugin is
                        // in use.
                        bLoaded = true;
                    }
                }
            }

            catch (Exception Err)
            {
                //Assembly did not load

                string sErrorMessage = "Assembly loading error : " + Err.Message;
                // Only the message goes to the trace; the stack trace is lost.
                Trace.WriteLine(sErrorMessage);

                // Set again here because Add may have thrown after the assembly was loaded.
                bLoaded = false;
            }

            return bLoaded;
        }

        /// <summary>
        /// Only forgets the cached reference; the next GetExtensibilityObject call loads a fresh
        /// copy. Does nothing if the name is absent.
        /// </summary>
        internal static void RemoveSectionPlugin(SpcSectionTemplate template)
        {
            SpcCatalogManager scCatalogManager = template.CatalogManager;

            // Remove the plugin assembly from memory

            if (scCatalogManager.SectionAssemblies.ContainsKey(template.PluginName))
            {
                scCatalogManager.SectionAssemblies.Remove(template.PluginName);
            }
        }
            
        #endregion 

        #region MATERIAL EXTENSION MODULE LOADER
        
        /// <summary>
        /// Same flow as LoadSectionPlugin, but for material assemblies. A null assembly result is
        /// traced here.
        /// </summary>
        internal static bool LoadMaterialPlugin(SpcMaterialTemplate template)
        {
            bool bLoaded = false;
            SpcCatalogManager scCatalogManager = template.CatalogManager;

            //  Load plugin assembly from class cache assembly directory
            try
            {
                //  Get the path to the cached assembly file
                string pluginAssemblyFilePath = template.CacheLocation + "Assembly\\" + template.PluginAssemblyName;

                // Cached Assembly does not exist so create it.

                if (!template.CanLoadAssembly)
                {
                    // Writes the plugin file that the read below expects at
                    // pluginAssemblyFilePath.
                    template.CreateHelperAssembly();
                }

                if (template.CanLoadAssembly)
                {
                    // Load the assembly
                    Assembly loadedAssembly = Assembly.Load(File.ReadAllBytes(pluginAssemblyFilePath));

                    // Validate the assembly
                    if (loadedAssembly != null)
                    {
                        // Add to Assembly Dictionary (keyed by Plugin Name)
                        scCatalogManager.MaterialAssemblies.Add(template.PluginName, loadedAssembly);

                        bLoaded = true;
                    }

                    else
                    {
                        Trace.WriteLine("Assembly Loading Failure");
                    }
                }
            }

            catch (Exception Err)
            {
                //  Assembly did not load

                string sErrorMessage = "Assembly loading error : " + Err.Message;
                Trace.WriteLine(sErrorMessage);
                bLoaded = false;
            }

            return bLoaded;
        }


        /// <summary>
        /// Unlike the section path, this does not check IsCodeBehindUpToDate, so a cached material
        /// assembly is reused until RemoveMaterialPlugin is called.
        /// </summary>
        internal static SpcMaterialExtension GetExtensibilityObject(SpcMaterialTemplate template)
        {
            // A null PluginName would make ContainsKey throw, so a template with no plugin simply
            // gets no extension object.
            if (template.PluginName == null)
            {
                return null;
            }

            SpcMaterialExtension scMaterialExtensionObject = null;
            Assembly plugin = null;
            SpcCatalogManager scCatalogManager = template.CatalogManager;
            
            if (scCatalogManager.MaterialAssemblies.ContainsKey(template.PluginName))
            {
                plugin = scCatalogManager.MaterialAssemblies[template.PluginName];
            }
            else
            {
                //Cached Assembly Doesn't Exist
                if (LoadMaterialPlugin(template))
                {
                    // Present because LoadMaterialPlugin only returns true after adding this key.
                    plugin = scCatalogManager.MaterialAssemblies[template.PluginName];
                }
            }
            
            if (plugin != null)
            {
                //Create the material extension

                scMaterialExtensionObject = (SpcMaterialExtension)plugin.CreateInstance("Bentley.Structural.PropertyCatalog.Plugins." + template.PluginName);
                
                // Null when the assembly has no type named after PluginName in the plugins
                // namespace.
                if (scMaterialExtensionObject != null)
                {
                    //Add the template specific properties to the extensibility object 
                    
                    foreach (SpcProperty scProperty in template.Properties.Values)
                    {
                        scMaterialExtensionObject.AddProperty(scProperty);
                    }
                }

                else
                {
                    //Could not create an instance of the object
                    Trace.WriteLine("Extension Object Creation Failure");
                }
            }

            // Null when there is no plugin, loading failed, or no instance could be created.
            return scMaterialExtensionObject;
        }

        /// <summary>
        /// Leaves the loaded assembly in the AppDomain; only the dictionary entry goes.
        /// </summary>
        internal static void RemoveMaterialPlugin(SpcMaterialTemplate template)
        {
            SpcCatalogManager scCatalogManager = template.CatalogManager;

            // Remove the plugin assembly from memory

            if (scCatalogManager.MaterialAssemblies.ContainsKey(template.PluginName))
            {
                scCatalogManager.MaterialAssemblies.Remove(template.PluginName);
            }
        }

        #endregion 

        #region JOIST EXTENSION MODULE LOADER
        
        /// <summary>
        /// Same steps as the section version, against JoistAssemblies, with the stale entry dropped
        /// first when the code behind has changed.
        /// </summary>
        internal static CMSJoistExtension GetExtensibilityObject(CMSJoistTemplate template)
        {
            CMSJoistExtension scJoistExtensionObject = null;
            Assembly plugin = null;
            SpcCatalogManager scCatalogManager = template.CatalogManager;

            //Check to see if the Code Behind Code has been modified

            if (!template.IsCodeBehindUpToDate())
            {
                // Must run before the lookup below, or the out-of-date assembly would be returned
                // from the cache.
                RemoveJoistPlugin(template);
            }

            if (scCatalogManager.JoistAssemblies.ContainsKey(template.PluginName))
            {
                plugin = scCatalogManager.JoistAssemblies[template.PluginName];
            }
            else
            {
                //Cached Assembly Doesn't Exist
                if (LoadJoistPlugin(template))
                {
                    plugin = scCatalogManager.JoistAssemblies[template.PluginName];
                }
            }
            
            if (plugin != null)
            {
                //Create the joist extension

                scJoistExtensionObject = (CMSJoistExtension)plugin.CreateInstance("Bentley.Structural.PropertyCatalog.Plugins." + template.PluginName);
                
                if (scJoistExtensionObject != null)
                {
                    //Add the template specific properties to the extensibility object 
                    
                    foreach (SpcProperty scProperty in template.Properties.Values)
                    {
                        scJoistExtensionObject.AddProperty(scProperty);
                    }
                }

                else
                {
                    //Could not create an instance of the object
                    Trace.WriteLine("Extension Object Creation Failure");
                }
            }

            // Null when no assembly or instance could be had.
            return scJoistExtensionObject;
        }

        /// <summary>
        /// Unlike the other loaders, this one reads the file even when CanLoadAssembly is still
        /// false after CreateHelperAssembly. A missing file then throws and is caught below, giving
        /// false.
        /// </summary>
        internal static bool LoadJoistPlugin(CMSJoistTemplate template)
        {
            bool bLoaded = false;
            SpcCatalogManager scCatalogManager = template.CatalogManager;

            //  Load plugin assembly from class cache assembly directory
            try
            {
                //  Get the path to the cached assembly file
                string pluginAssemblyFilePath = template.CacheLocation + "Assembly\\" + template.PluginAssemblyName;

                // Cached Assembly does not exist so create the Assembly.

                if (!template.CanLoadAssembly)
                {
                    // Expected to produce the file read next.
                    template.CreateHelperAssembly();
                }

                // Load the assembly
                Assembly loadedAssembly = Assembly.Load(File.ReadAllBytes(pluginAssemblyFilePath));

                // Validate the assembly
                if (loadedAssembly != null)
                {
                    // Add to Joist Dictionary (keyed by Plugin Name)
                    scCatalogManager.JoistAssemblies.Add(template.PluginName, loadedAssembly);

                    bLoaded = true;
                }
            }

            catch (Exception Err)
            {
                //  Assembly did not load
                string sErrorMessage = "Assembly loading error : " + Err.Message;
                Trace.WriteLine(sErrorMessage);
                bLoaded = false;
            }
            return bLoaded;
        }


        /// <summary>
        /// Does nothing when no entry exists for the plugin name.
        /// </summary>
        internal static void RemoveJoistPlugin(CMSJoistTemplate template)
        {
            SpcCatalogManager scCatalogManager = template.CatalogManager;
            if (scCatalogManager.JoistAssemblies.ContainsKey(template.PluginName))
            {
                scCatalogManager.JoistAssemblies.Remove(template.PluginName);
            }
        }

        #endregion
        
        #region METAL DECK EXTENSION MODULE LOADER
        
        /// <summary>
        /// Same flow as LoadSectionPlugin, storing into MetaldeckAssemblies.
        /// </summary>
        internal static bool LoadMetalDeckPlugin(CMSMetalDeckTemplate template)
        {
            bool bLoaded = false;
            SpcCatalogManager scCatalogManager = template.CatalogManager;

            //  Load plugin assembly from class cache assembly directory
            try
            {
                //  Get the path to the cached assembly file
                string pluginAssemblyFilePath = template.CacheLocation + "Assembly\\" + template.PluginAssemblyName;

                // Cached Assembly does not exist so create the Assembly.

                if (!template.CanLoadAssembly)
                {
                    // Builds the cached file when it cannot yet be loaded.
                    template.CreateHelperAssembly();
                }

                // When building failed, returns false without tracing.
                if (template.CanLoadAssembly)
                {
                    // Load the assembly
                    Assembly loadedAssembly = Assembly.Load(File.ReadAllBytes(pluginAssemblyFilePath));

                    // Validate the assembly
                    if (loadedAssembly != null)
                    {
                        // Add to MetalDeck Dictionary (keyed by Plugin Name)
                        scCatalogManager.MetaldeckAssemblies.Add(template.PluginName, loadedAssembly);

                        bLoaded = true;
                    }
                }
            }

            catch (Exception Err)
            {
                //  Assembly did not load
                string sErrorMessage = "Assembly loading error : " + Err.Message;
                Trace.WriteLine(sErrorMessage);
                bLoaded = false;
            }

            return bLoaded;
        }


        /// <summary>
        /// Refreshes the cached assembly when the code behind is stale, then makes a new extension
        /// fed with all template properties. Returns null on any failure.
        /// </summary>
        internal static CMSMetalDeckExtension GetExtensibilityObject(CMSMetalDeckTemplate template)
        {
            CMSMetalDeckExtension scMetalDeckExtensionObject = null;
            Assembly plugin = null;

            SpcCatalogManager scCatalogManager = template.CatalogManager;

            //Check to see if the Code Behind Code has been modified

            if (!template.IsCodeBehindUpToDate())
            {
                // Removing the entry here forces LoadMetalDeckPlugin to run below.
                RemoveMetalDeckPlugin(template);
            }

            if (scCatalogManager.MetaldeckAssemblies.ContainsKey(template.PluginName))
            {
                plugin = scCatalogManager.MetaldeckAssemblies[template.PluginName];
            }
            else
            {
                //Cached Assembly Doesn't Exist
                if (LoadMetalDeckPlugin(template))
                {
                    plugin = scCatalogManager.MetaldeckAssemblies[template.PluginName];
                }
            }
            
            if (plugin != null)
            {
                //Create the metal deck extension
                scMetalDeckExtensionObject = (CMSMetalDeckExtension)plugin.CreateInstance("Bentley.Structural.PropertyCatalog.Plugins." + template.PluginName);
                
                // Null when the plugin type is absent from the assembly.
                if (scMetalDeckExtensionObject != null)
                {
                    //Add the template specific properties to the extensibility object 
                    
                    foreach (SpcProperty scProperty in template.Properties.Values)
                    {
                        scMetalDeckExtensionObject.AddProperty(scProperty);
                    }
                }

                else
                {
                    //Could not create an instance of the object
                    Trace.WriteLine("Extension Object Creation Failure");
                }
            }

            return scMetalDeckExtensionObject;
        }

        /// <summary>
        /// Only the dictionary reference is removed.
        /// </summary>
        internal static void RemoveMetalDeckPlugin(CMSMetalDeckTemplate template)
        {
            SpcCatalogManager scCatalogManager = template.CatalogManager;

            // Remove the plugin assembly from memory

            if (scCatalogManager.MetaldeckAssemblies.ContainsKey(template.PluginName))
            {
                scCatalogManager.MetaldeckAssemblies.Remove(template.PluginName);
            }
        }

        #endregion

        #region ANTENNA EXTENSION MODULE LOADER
        /// <summary>
        /// Same flow as LoadMaterialPlugin, storing into AntennaAssemblies.
        /// </summary>
        internal static bool LoadAntennaPlugin(CMSAntennaTemplate template)
        {
            bool bLoaded = false;
            SpcCatalogManager scCatalogManager = template.CatalogManager;

            try
            {
                //Get the path to the cached assembly file
                string pluginAssemblyFilePath = template.CacheLocation + "Assembly\\" + template.PluginAssemblyName;
               
                //Cached Assembly does not exist so create it.
                if (!template.CanLoadAssembly)
                {
                    // Expected to write the file at the cache path.
                    template.CreateHelperAssembly();
                }

                if (template.CanLoadAssembly)
                {
                    //Load the assembly
                    Assembly loadedAssembly = Assembly.Load(File.ReadAllBytes(pluginAssemblyFilePath));

                    //Validate the assembly
                    if (loadedAssembly != null)
                    {
                        // Add to Antenna Dictionary (keyed by Plugin Name)
                        scCatalogManager.AntennaAssemblies.Add(template.PluginName, loadedAssembly);
                        bLoaded = true;
                    }

                    else
                    {
                        Trace.WriteLine("Assembly Loading Failure");
                    }
                }
            }

            catch (Exception Err)
            {
                //Assembly did not load
                string sErrorMessage = "Assembly loading error : " + Err.Message;
                Trace.WriteLine(sErrorMessage);
                bLoaded = false;
            }

            return bLoaded;
        }


        /// <summary>
        /// Like the material version, this has no staleness check, so the cached assembly stays
        /// until RemoveAntennaPlugin is called.
        /// </summary>
        internal static CMSAntennaExtension GetExtensibilityObject(CMSAntennaTemplate template)
        {
            // Guards the dictionary calls, which throw on a null key.
            if (template.PluginName == null)
            {
                return null;
            }

            CMSAntennaExtension scAntennaExtensionObject = null;
            Assembly plugin = null;

            SpcCatalogManager scCatalogManager = template.CatalogManager;

            if (scCatalogManager.AntennaAssemblies.ContainsKey(template.PluginName))
            {
                plugin = scCatalogManager.AntennaAssemblies[template.PluginName];
            }
            else
            {
                //Cached Assembly Doesn't Exist
                if (LoadAntennaPlugin(template))
                {
                    // Safe because a true return means the key was just added.
                    plugin = scCatalogManager.AntennaAssemblies[template.PluginName];
                }
            }
            
            if (plugin != null)
            {
                //Create the antenna extension
                scAntennaExtensionObject = (CMSAntennaExtension)plugin.CreateInstance("Bentley.Structural.PropertyCatalog.Plugins." + template.PluginName);
                
                // Null when the plugin class is not found in the assembly.
                if (scAntennaExtensionObject != null)
                {
                    //Add the template specific properties to the extensibility object 
                    foreach (SpcProperty scProperty in template.Properties.Values)
                    {
                        scAntennaExtensionObject.AddProperty(scProperty);
                    }
                }
                else
                {
                    //Could not create an instance of the object
                    Trace.WriteLine("Extension Object Creation Failure");
                }
            }

            return scAntennaExtensionObject;
        }

        /// <summary>
        /// No effect when the name is not cached.
        /// </summary>
        internal static void RemoveAntennaPlugin(CMSAntennaTemplate template)
        {
            SpcCatalogManager scCatalogManager = template.CatalogManager;

            // Remove the plugin assembly from memory
            if (scCatalogManager.AntennaAssemblies.ContainsKey(template.PluginName))
            {
                scCatalogManager.AntennaAssemblies.Remove(template.PluginName);
            }
        }
                
        #endregion 

        #region PipeSupport EXTENSION MODULE LOADER
        
        /// <summary>
        /// Same steps as the section version, using PipeSupportAssemblies.
        /// </summary>
        internal static CMSPipeSupportExtension GetExtensibilityObject(CMSPipeSupportTemplate template)
        {
            SpcCatalogManager scCatalogManager = template.CatalogManager;
            CMSPipeSupportExtension scPipeSupportExtensionObject = null;
            Assembly plugin = null;

            //Check to see if the Pipe Support Extension code has been modified

            if (!template.IsCodeBehindUpToDate())
            {
                // Must happen before the lookup so the stale assembly is not reused.
                RemovePipeSupportPlugin(template);
            }

            if (scCatalogManager.PipeSupportAssemblies.ContainsKey(template.PluginName))
            {
                plugin = scCatalogManager.PipeSupportAssemblies[template.PluginName];
            }
            else
            {
                //The Cached Assembly Doesn't Exist
                if (LoadPipeSupportPlugin(template))
                {
                    plugin = scCatalogManager.PipeSupportAssemblies[template.PluginName];
                }
            }

            if (plugin != null)
            {
                //Create the pipe support extension
                scPipeSupportExtensionObject = (CMSPipeSupportExtension)plugin.CreateInstance("Bentley.Structural.PropertyCatalog.Plugins." + template.PluginName);

                if (scPipeSupportExtensionObject != null)
                {
                    //Add the template specific properties to the extensibility object 

                    foreach (SpcProperty scProperty in template.Properties.Values)
                    {
                        scPipeSupportExtensionObject.AddProperty(scProperty);
                    }
                }

                else
                {
                    //Could not create an instance of the object
                    Trace.WriteLine("Extension Object Creation Failure");
                }
            }

            return scPipeSupportExtensionObject;
        }
                
        /// <summary>
        /// Same flow as LoadSectionPlugin, storing into PipeSupportAssemblies.
        /// </summary>
        internal static bool LoadPipeSupportPlugin(CMSPipeSupportTemplate scPipeSupportTemplate)
        {
            SpcCatalogManager scCatalogManager = scPipeSupportTemplate.CatalogManager;
            bool bLoaded = false;
            try
            {
                //Get the path to the cached assembly file

                string pluginAssemblyFilePath = scPipeSupportTemplate.CacheLocation + "Assembly\\" + scPipeSupportTemplate.PluginAssemblyName;

                //Cached Assembly does not exist
                //Create the Assembly
                if (!scPipeSupportTemplate.CanLoadAssembly)
                {
                    // Builds the file that the read below expects.
                    scPipeSupportTemplate.CreateHelperAssembly();
                }
                if (scPipeSupportTemplate.CanLoadAssembly)
                {
                    // Load the assembly
                    Assembly loadedAssembly = Assembly.Load(File.ReadAllBytes(pluginAssemblyFilePath));
                    // Validate the assembly
                    if (loadedAssembly != null)
                    {
                        // Add to Assembly Dictionary (keyed by Plugin Name)
                        scCatalogManager.PipeSupportAssemblies.Add(scPipeSupportTemplate.PluginName, loadedAssembly);
                        bLoaded = true;
                    }
                }
            }

            catch (Exception Err)
            {
                //Assembly did not load
                string sErrorMessage = "Assembly loading error : " + Err.Message;
                Trace.WriteLine(sErrorMessage);

                bLoaded = false;
            }
            return bLoaded;
        }

        /// <summary>
        /// The loaded assembly stays in the AppDomain; only the cache entry is dropped.
        /// </summary>
        internal static void RemovePipeSupportPlugin(CMSPipeSupportTemplate template)
        {
            SpcCatalogManager scCatalogManager = template.CatalogManager;

            // Remove the plugin assembly from memory

            if (scCatalogManager.PipeSupportAssemblies.ContainsKey(template.PluginName))
            {
                scCatalogManager.PipeSupportAssemblies.Remove(template.PluginName);
            }
        }
            
        #endregion 
    }
}

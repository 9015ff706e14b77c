using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Configuration;
using System.Xml;
using System.Xml.XPath;
using System.Windows.Forms;
using Bentley.Exceptions;

namespace Bentley.ExtensionDiscovery
{
    /// <summary>
    /// This class initializes the first time it is used.  This provides a mechanism
    /// for other SearchProviders to be used.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The SearchManager manages the list of search providers.
    /// It is initially populated with the providers specified in the config file
    /// (the registry provider is <see cref="RegistrySearch"/>).  It can be populated with
    /// additional search providers by calling <see cref="SearchManager.RegisterSearchProvider(string, string)"/>
    /// or by specifying a select node in the config file.
    /// </para>
    /// <para>
    /// To specify a provider in the configuration file, use the following:
    /// </para>
    /// <example>
    /// <para>
    /// configSection
    /// </para> 
    /// <code>
    ///  &lt;section name="ExtensionDiscovery" type="System.Xml.XmlDocument"/&gt;
    /// </code>
    /// <para>
    ///  section
    /// </para> 
    /// <code>
    ///    &lt;ExtensionDiscovery&gt;
    ///        &lt;extensionProviders&gt;
    ///            &lt;provider providerId="Bentley.ExtensionDiscovery.RegistrySearch" assemblyName="ExtensionDiscovery.dll" /&gt;
    ///        &lt;/extensionProviders&gt;
    ///    &lt;/ExtensionDiscovery&gt;
    /// </code>
    /// <para>
    /// Note that the assemblyName can be an assembly path, an assembly name,
    /// or an assembly full name.  The search provider registered in this assembly is
    /// actually <c>Bentley.ExtensionDiscovery.RegistrySearch</c>.
    /// </para>
    /// </example>
    /// </remarks>
    public static class SearchManager
    {
        /// <summary>
        /// The registry is built once, on first use of the class, from the ExtensionDiscovery
        /// config section; a provider that fails to load there makes the type initializer throw, so
        /// every later use of SearchManager fails as well.
        /// </summary>
        static private Dictionary<string, SearchProvider> s_registeredSearchProviders = InitializeSearchProviders();
        static private Predicate<ExtensionDescriptor> s_extensionFilter;

        static private Dictionary<string, SearchProvider> InitializeSearchProviders()
        {
            Dictionary<string, SearchProvider> searchProviderRegistry = new Dictionary<string, SearchProvider>();
            XmlNode extensionDiscoveryXmlNode =
                ConfigurationManager.GetSection("ExtensionDiscovery") as XmlNode;
            if (extensionDiscoveryXmlNode != null)
            {
                XmlNodeList xmlNodeList =
                    extensionDiscoveryXmlNode.SelectNodes("//extensionProviders/provider");
                if (xmlNodeList != null)
                {
                    foreach (XmlNode xmlNode in xmlNodeList)
                    {
                        // Entries missing either attribute are skipped without error.
                        if (xmlNode.Attributes["providerId"] != null &&
                            xmlNode.Attributes["assemblyName"] != null)
                        {
                            string providerId = xmlNode.Attributes["providerId"].Value;
                            string assemblyName = xmlNode.Attributes["assemblyName"].Value;
                            if (providerId != null && assemblyName != null)
                            {
                                RegisterSearchProvider(providerId, assemblyName, searchProviderRegistry);
                            }
                        }
                    }
                }
            }
            return searchProviderRegistry;
        }
        
        /// <summary>
        /// Returns the extension filter.
        /// </summary>
        static public Predicate<ExtensionDescriptor> ExtensionFilter
        {
            get { return s_extensionFilter; }
            set { s_extensionFilter = value; }
        }
        
        /// <summary>
        /// This is now the preferred mechanism for registering SearchProviders
        /// </summary>
        /// <param name="providerId">the id of the provider (generally the fully qualified class name)</param>
        /// <param name="assemblyName">the name of the assembly</param>
        static public void RegisterSearchProvider(string providerId, string assemblyName)
        {
            RegisterSearchProvider(providerId, assemblyName, s_registeredSearchProviders);
        }

        /// <summary>
        /// This is now the preferred mechanism for registering SearchProviders
        /// </summary>
        /// <param name="providerId">the id of the provider (generally the fully qualified class name)</param>
        /// <param name="assemblyName">the name of the assembly</param>
        static private void RegisterSearchProvider(string providerId, string assemblyName, Dictionary<string, SearchProvider> searchProviderRegistry)
        {
            if (string.IsNullOrEmpty(providerId))
                throw ThrowingPolicy.Apply(new ArgumentNullException("providerId"));
            if (string.IsNullOrEmpty(assemblyName))
                throw ThrowingPolicy.Apply(new ArgumentNullException("assemblyName"));

            // Registering an id a second time does nothing, even if the assembly differs; the
            // first registration stays.
            if (searchProviderRegistry.ContainsKey(providerId))
                return;//already registered so nothing to do

            Assembly assembly = LoadSearchAssembly(assemblyName);
            
            // providerId must be the full type name, namespace included, for GetType to find it.
            Type type = assembly.GetType(providerId);
            if (null == type)
            {
                throw ThrowingPolicy.Apply
                    (new EnvironmentalException(
                    string.Format(System.Globalization.CultureInfo.InvariantCulture, 
                        "A SearchProvider named '{0}' was not found in '{1}'", providerId, assemblyName)));
            }
            
            SearchProvider searchProvider =
                Activator.CreateInstance(type) as SearchProvider;
            
            // A type that is not a SearchProvider is skipped without error, so a wrong id fails
            // quietly here but loudly when the type is missing.
            if (searchProvider == null)
                return;
            
            searchProviderRegistry.Add(providerId, searchProvider);
        }

        /// <summary>
        /// This is useful if a providerId is in a secondary (e.g. delay loadable)
        /// assembly.</summary>
        /// <param name="providerId">the id of the provider (generally the fully qualified class name)</param>
        /// <param name="assembly">the name of the assembly that contains the providerId</param>
        static public void RegisterSearchProvider(string providerId, Assembly assembly)
        {
            if (string.IsNullOrEmpty(providerId))
                throw ThrowingPolicy.Apply(new ArgumentNullException("providerId"));
            if (null == assembly)
                throw ThrowingPolicy.Apply(new ArgumentNullException("assembly")); ;

            if (s_registeredSearchProviders.ContainsKey(providerId))
                return;//already registered so nothing to do

            Type type = assembly.GetType(providerId);
            if (null == type)
            {
                throw ThrowingPolicy.Apply
                    (new EnvironmentalException(
                    string.Format(System.Globalization.CultureInfo.InvariantCulture,
                        "A SearchProvider named '{0}' was not found in '{1}'", providerId, assembly.GetName())));
            }

            SearchProvider searchProvider =
                Activator.CreateInstance(type) as SearchProvider;

            if (searchProvider == null)
                return;

            s_registeredSearchProviders.Add(providerId, searchProvider);
        }
        
        /// <summary>
        /// This method unregisters a SearchProvider.
        /// </summary>
        /// <param name="providerId">the id of the provider (generally the fully qualified class name)</param>
        static public void UnregisterSearchProvider(string providerId)
        {
            if (string.IsNullOrEmpty(providerId))
                throw ThrowingPolicy.Apply(new ArgumentNullException("providerId"));

            // Removing an id that is not registered does nothing.
            s_registeredSearchProviders.Remove(providerId);
        }

        static private ICollection<string> GetProviderIds()
        {
            return s_registeredSearchProviders.Keys;
        }

        static private SearchProvider GetSearchProvider(string providerId)
        {
            return s_registeredSearchProviders[providerId];
        }
        
        /// <summary>
        /// Finds extensions filtered by file exclusion lists.
        /// </summary>
        /// <param name="category">specifies the category of extension</param>
        /// <param name="compatibility">specifies the compatibility level
        /// of extensions to return</param>
        /// <returns>The list contains the full path to each extension.
        /// If no extensions are found, then null is returned.</returns>
        static public IList<string> FindExtensions(string category, string compatibility)
        {
            return FindExtensions(category, compatibility, null);
        }

        /// <summary>
        /// Finds extensions filtered by file exclusion lists, and custom filter if specified.
        /// </summary>
        /// <param name="category">specifies the category of extension</param>
        /// <param name="compatibility">specifies the compatibility level
        /// of extensions to return</param>
        /// <param name="extensionFilter">custom filter</param>
        /// <returns>The list contains the full path to each extension.
        /// If no extensions are found, then null is returned.</returns>
        static public IList<string> FindExtensions(string category,
            string compatibility,
            Predicate<ExtensionDescriptor> extensionFilter)
        {
            return FindExtensions(category, compatibility, extensionFilter, false);
        }

        /// <summary>
        /// Finds extensions filtered by file exclusion lists, and custom filter if specified (e.g. as prescribed with SetExtensionFilter).
        /// </summary>
        /// <param name="category">specifies the category of extension</param>
        /// <param name="compatibility">specifies the compatibility level
        /// of extensions to return</param>
        /// <param name="extensionFilter">custom filter</param>
        /// <param name="prioritizeApplicationPath">when two assemblies have the same version, this prioritizes
        ///     the one in the application path. Note that this doesn't impact when two versions are different.
        ///     The one with the greater version will win in that case</param>
        /// <returns>The list contains the full path to each extension.
        /// If no extensions are found, then null is returned.</returns>
        static public IList<string> FindExtensions(string category,
            string compatibility,
            Predicate<ExtensionDescriptor> extensionFilter,
            bool prioritizeApplicationPath)
        {
            if (category == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("category"));
            if (category.Trim().Length == 0)
                throw ThrowingPolicy.Apply(new ArgumentException("category is empty"));
            if (compatibility == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("compatibility"));

            List<string> returnList = new List<string>();
            ICollection<string> providerIds = GetProviderIds();
            foreach (string providerId in providerIds)
            {
                SearchProvider currentProvider = GetSearchProvider(providerId);
                // The category is trimmed before it reaches each provider, so " Tools " and
                // "Tools" search alike; compatibility is passed as given and may be empty.
                IList<ExtensionDescriptor> extensionList = currentProvider.FindExtensions(category.Trim(), compatibility);
                if (extensionList != null)
                {
                    // Upper-cased so it compares equal to the upper-cased directory paths in the
                    // sort, whatever their case.
                    string executablePath = Path.GetDirectoryName(Application.ExecutablePath).ToUpperInvariant();

                    List<ExtensionDescriptor> sortedList = new List<ExtensionDescriptor>(extensionList);
                    sortedList.Sort(delegate(ExtensionDescriptor lhs, ExtensionDescriptor rhs)
                    {
                        string tilde1 = Path.GetFileName(lhs.Location).ToUpperInvariant();
                        string tilde2 = Path.GetFileName(rhs.Location).ToUpperInvariant();
                        int compareResult = Comparer.Default.Compare(tilde1, tilde2);

                        //if the file names are the same, check application path
                        //and then version to sort better
                        if (0 == compareResult)
                        {
                            // The application folder wins only between copies with the same file
                            // name; if neither copy is in that folder, the version comparison
                            // below decides.
                            if (prioritizeApplicationPath)
                            {
                                string directoryPath1 = Path.GetDirectoryName(lhs.Location).ToUpperInvariant();
                                string directoryPath2 = Path.GetDirectoryName(rhs.Location).ToUpperInvariant();

                                // check directory paths
                                if (directoryPath1 != directoryPath2)
                                {
                                    // if either are in the application directory, it wins over all
                                    if (directoryPath1 == executablePath)
                                        return -1;
                                    if (directoryPath2 == executablePath)
                                        return +1;
                                }
                            }

                            // When the directories differ but neither is the application folder,
                            // or the directories are equal, the order falls back to the version.
                            compareResult = Comparer.Default.Compare(lhs.AssemblyVersion, rhs.AssemblyVersion);
                        }

                        // Negating makes the sort descending: file names run Z to A, and within
                        // one name the higher version (or the copy in the application folder)
                        // comes first, so the dedup loop below keeps that copy.
                        return -compareResult;  // higher versions are considered as "less" and appear first in sorted lists
                    });

                    // The list is sorted so that the first copy of each file name seen is the
                    // preferred one; later copies with the same name are dropped here, and so are
                    // copies found by any later provider.
                    foreach (ExtensionDescriptor extensionPair in sortedList)
                    {
                        // Convert each assembly to upper case for matching purposes
                        // Strip off the path from the assembly and see if this assembly is the same.
                        // In the case where the same assembly exists in multiple locations, the
                        // logic don't know which is the right one to return.  Just return one of them
                        // in order to avoid duplicate assembly conflicts
                        string assembly = extensionPair.Location.ToUpperInvariant();
                        string assemblyFileName = Path.GetFileName(assembly);
                        bool assemblyAlreadyInList = false;
                        // Names are compared case-insensitively because both sides were
                        // upper-cased; two different folders holding "A.DLL" and "a.dll" count as
                        // one extension.
                        foreach (string existingAssembly in returnList)
                        {
                            string existingAssemblyFileName = Path.GetFileName(existingAssembly);
                            if (assemblyFileName == existingAssemblyFileName)
                            {
                                //assembly already exists in list.
                                assemblyAlreadyInList = true;
                                break;
                            }
                        }
                        if (!assemblyAlreadyInList)
                        {
                            bool includeExtensionInList = true;

                            // The global filter runs first and the per-call filter only if it
                            // passed, so both must accept an extension for it to be returned.
                            if (s_extensionFilter != null)
                                includeExtensionInList = s_extensionFilter(extensionPair);

                            if (includeExtensionInList && extensionFilter != null)
                                includeExtensionInList = extensionFilter(extensionPair);

                            if (includeExtensionInList)
                                returnList.Add(assembly);
                        }
                    }
                }
            }

            // An empty result is returned as null, never as an empty list, so callers must check
            // for null.
            if (returnList.Count > 0)
                return returnList;
            else
                return null;
        }

        internal static string ResolvePath(string path)
        {
            if (null == path)
                return null; //Can't do anything with null string
            
            // A path with no '%' is left as it is; otherwise variables such as %ProgramFiles% are
            // expanded first, so the ':' test below sees the expanded path.
            if (-1 != path.IndexOf("%", StringComparison.OrdinalIgnoreCase))
            {
                path = Environment.ExpandEnvironmentVariables(path);
            }
            // A path without a drive colon is treated as relative to the application base, e.g.
            // "ExtensionDiscovery.dll" becomes "<ApplicationBase>\ExtensionDiscovery.dll".
            if (-1 == path.IndexOf(":", StringComparison.OrdinalIgnoreCase))
            {
                path = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + @"\" + path;
            }
            return path;
        }
        
        static private Assembly LoadSearchAssembly(string path)
        {
            string givenName = path;
            path = ResolvePath(path);
            if (null == path)
                return null;
            path = path.ToUpperInvariant();
            // An existing file is loaded by its assembly name, not from its path; otherwise the
            // file name without extension is used as a simple assembly name for the normal probe,
            // and an assembly full name is loaded as given.
            if (File.Exists(path))
            {
                AssemblyName name = AssemblyName.GetAssemblyName(path);
                return Assembly.Load(name);
            }
            else
            {
                if (-1 != givenName.IndexOf(",", StringComparison.Ordinal))
                    return Assembly.Load(givenName);
                string name = Path.GetFileNameWithoutExtension(path);
                return Assembly.Load(name);
            }
        }
    }
}

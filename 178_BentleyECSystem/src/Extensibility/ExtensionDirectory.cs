using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.ServiceModel.Description;
using System.Text;
using System.Xml;
using Bentley.Collections;
using Bentley.General;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Configuration;
using Bentley.ECSystem.Logging;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.ServiceModel;
using Bentley.Exceptions;
using Bentley.ExtensionDiscovery;
using Bentley.Serialization;
using System.ServiceModel;


namespace Bentley.ECSystem.Extensibility
    {
    /// <summary>
    /// Pre-load and query extensions based on interface the they implement.
    /// </summary>
    /// <see>
    /// 	<cref>ExtensionInterfaceDirectoryTest</cref>
    /// </see>
    public static class ExtensionDirectory
        {
        private const string SYSTEM_NAMESPACE = "System";
        private const string INITIALIZATION_CONFIG_VAR = "EC_ExplicitInitializationRequired";
        private const string EXTENSION_DISCOVERY_CATEGORY = "ECFramework";
        private const string EXTENSION_DISCOVERY_COMPATIBILITY = "08.11.00.00";

        private static Dictionary<Type, List<Type>> m_interfaceMap = new Dictionary<Type, List<Type>>();
        // Paths and names match exactly: two files whose names differ only in case (036's Bentley.DgnECPlugin, 135's Bentley.DGNECPlugin) are two assemblies.
        private static Dictionary<String, Assembly> m_loadMap = new Dictionary<string, Assembly> ( StringComparer.Ordinal );
        private static Dictionary<string, Assembly> m_loadNameMap = new Dictionary<string, Assembly> ( StringComparer.Ordinal );
        private static Dictionary<Type, object> m_sharedTypeMap = new Dictionary<Type, object>();
        private static List<string> m_supportingPaths = new List<string>();
        private static List<string> m_suppressResolveList = new List<string>();
        private static object m_initializationMutexLock = new object();
        private static object m_clearMutexLock = new object();
        private static bool m_bInitialized;
        private static List<ServiceHost> s_serviceHosts = new List<ServiceHost>();

        /// <summary>
        /// Resets the object to its original state.  Intended for testing.
        /// </summary>
        internal static void ClearForTestingPurposes ( )
            {
            lock ( m_clearMutexLock )
                {
                m_bInitialized = false;
                m_interfaceMap.Clear ( );
                m_loadMap.Clear ( );
                m_loadNameMap.Clear ( );
                m_sharedTypeMap.Clear ( );
                m_supportingPaths.Clear ( );
                m_suppressResolveList.Clear ( );
                }
            }

        /// <summary>
        /// Programmatically loads extensions from the specified assembly path.
        /// </summary>
        /// <param name="assemblyPath">Path to the assembly containing extensions.</param>
        /// <returns>The extension assembly that has been loaded.</returns>
        public static Assembly LoadExtension ( string assemblyPath )
            {
            var extensionAssembly = LoadExtensionAssembly ( assemblyPath, null );

            // Only listeners that were already created are notified, because false means no new
            // instances are constructed here.
            IRefreshOnExtensionRegistration[] extensionInstances = (IRefreshOnExtensionRegistration[]) GetSharedImplementationsOfType ( typeof (IRefreshOnExtensionRegistration), false ).ToArray(typeof (IRefreshOnExtensionRegistration) );
            for ( int ii = 0; ii < extensionInstances.Length; ++ii )
                {
                IRefreshOnExtensionRegistration item = extensionInstances[ii];
                item.OnExtensionRegistered ( );
                }

            // Hooks are registered again after every load, so handlers from the new assembly are
            // picked up.
            RegisterGlobalEventHooks();
            return extensionAssembly;
            }

        /// <summary>
        /// Initializes particular extension classes to launch global listensers.
        /// </summary>
        private static void RegisterGlobalEventHooks ( )
            {
            IEventHookHandler[] eventHandlers = (IEventHookHandler[]) GetSharedImplementationsOf ( typeof ( IEventHookHandler ) );
            if ( eventHandlers != null && eventHandlers.Length > 0 )
                {
                foreach ( IEventHookHandler handler in eventHandlers )
                    {
                    EventHookManager.RegisterEventHook ( handler );
                    }
                }
            }

        /// <summary>
        /// Initializes interface map with interfaces found in extensions.
        /// </summary>
        /// <remarks>
        /// This method will attempt to find a configuration file for the current application domain, and load extensions specified in the configuration file.
        /// 
        /// To defer initialization of the extension directory, specify the following configuration variable in the application setting section:
        /// <code>
        /// &lt;add key="EC_ExplicitInitializationRequired" value="True|False"/&gt;
        /// </code>
        /// </remarks>
        public static void Initialize ( )
            {
            if ( m_bInitialized )
                {
                return;
                }
            // The flag is checked again inside the lock so that two threads racing past the first
            // check run the body only once.
            lock ( m_initializationMutexLock )
                {
                if ( m_bInitialized )
                    {
                    return;
                    }

                // The flag is set before any loading, not after. Loading fires the resolve handler
                // and the extension constructors, and these call back into members that run
                // EnforceInitialized (GetAssembly, for example). If the flag were set last, those
                // calls would throw. It also stays set when the body fails, so a failed
                // initialization is never retried.
                m_bInitialized = true;
                try	
                    {
                    // The handler is hooked before the first load, so dependencies of the core
                    // assemblies can already be found in the supporting paths.
                    AppDomain.CurrentDomain.AssemblyResolve += SupportingPathResolveHandler;

                    LoadSystemAssembly ( "Bentley.ECSystem.dll" ); // must load first since the rest of the core assemblies depend on this.
                    LoadSystemAssembly ( "Bentley.EC.Persistence.dll" ); // must load second since Bentley.EC.Presentation3.RelatedItems depends on Bentley.EC.Persistence3.dll
                    LoadSystemAssembly ( "Bentley.EC.Presentation.dll" );

                    // The probing directories are added to Path before any configured extension
                    // loads, so their native dependencies can be found.
                    ApplyProbingPath ( AppDomain.CurrentDomain.SetupInformation.ConfigurationFile );

                    XmlNodeList extensionNodes = ConfigurationRoot.SelectNodes("./Extensions/Extension");
                    if ( extensionNodes != null )
                        {
                        foreach ( XmlNode extensionNode in extensionNodes )
                            {
                            // Only Extension elements that carry an assemblyPath are loaded. Their
                            // supportingPathList is applied first, so the resolve handler can
                            // already see those directories while that assembly loads.
                            if ( extensionNode.LocalName == "Extension" && extensionNode.Attributes["assemblyPath"] != null )
                                {
                                if ( extensionNode.Attributes[ "supportingPathList" ] != null )
                                    {
                                    AddSupportingPaths ( extensionNode.Attributes[ "supportingPathList" ].Value );
                                    }
                                // Configured extensions pass their node, so its suppress and
                                // restrict rules apply. A missing file is treated as an error
                                // here, while discovered ones below are not.
                                LoadExtensionAssembly ( extensionNode.Attributes["assemblyPath"].Value, extensionNode );
                                }
                            }
                        }
                        // Extensions can be must be either explicitly in the config file "as above", or register with ExtensionDiscovery.
                        IList<string> foundExtensions = SearchManager.FindExtensions ( EXTENSION_DISCOVERY_CATEGORY,
                                                                                       EXTENSION_DISCOVERY_COMPATIBILITY,
                                                                                       null,
                                                                                       true );
                        if ( foundExtensions != null )
                            {
                            foreach ( string extensionPath in foundExtensions )
                                {
                                // Discovered extensions have no configuration node, so every
                                // interface they implement is mapped, and a missing file is only
                                // logged.
                                LoadExtensionAssembly ( extensionPath, null, false );
                                }
                            }

                    LoadExtensionsBesideProgram ( );

                    Logger.Instance.info ( "Extension interfaces initialized" );

                        // In case anyone is listening, dump all the interface/implementation pairs we found
                    if ( Logger.Instance.isSeverityEnabled ( Bentley.Logging.SEVERITY.LOG_DEBUG ) )
                      {
                      // Entries that are null or have no implementers are skipped, so the dump
                      // lists only the pairs that can actually be served.
                      foreach ( KeyValuePair<Type, List<Type>> pair in m_interfaceMap )
                          {
                          if ( pair.Value == null || pair.Value.Count == 0 || pair.Key == null )
                              {
                              continue;
                              }
                          Logger.Instance.debug ( "Types implementing: '{0}': {1}", pair.Key.Name, string.Join ( ", ", pair.Value.Select ( t => t.Name ) ) );
                          }
                      if ( m_supportingPaths != null && m_supportingPaths.Count > 0 )
                          {
                          Logger.Instance.debug ( "Supporting extension paths: {0}", string.Join ( ",\n ", m_supportingPaths ) );
                          }
                      }

                      // Event hooks are registered only after every assembly is mapped, so
                      // handlers from any extension are found.
                      RegisterGlobalEventHooks();
                      // Ensure Object space is initialized.
                      ECObjects.ECObjects.Initialize();
                      ConfigureDynamicXmlSerializer();
                      ExtensionDirectoryLoadedEvent e = new ExtensionDirectoryLoadedEvent(m_loadMap.Values, m_interfaceMap.Keys, m_supportingPaths);
                      // The event reports the assemblies, interfaces and supporting paths as they
                      // stand once everything has loaded.
                      e.Trigger(false);
                   }
                catch ( Exception eX )
                    {
                    // Any failure above ends up here. The directory stays marked initialized with
                    // whatever was mapped before the failure.
                    const string MSGID = "Failed to initialize extension directory" + "\n";
                    string errorMessage = MSGID + eX;
                    // Writing to the event log can fail, for example when creating the source
                    // needs rights the process lacks. That failure is swallowed so the logger call
                    // below still runs.
                    try
                        {
                        if ( !EventLog.SourceExists ( "ECOM" ) )
                            {
                            EventLog.CreateEventSource ( "ECOM", "Application" );
                            }

                        EventLog.WriteEntry ( "ECOM", errorMessage, EventLogEntryType.Error );
                        }
                    catch
                        {
                        }
                    LoggerManager.LogErrorAndAssert ( Logger.Instance, errorMessage, false );
                    }
                }
            }

        /// <summary>
        /// Adds each directory from the config file's runtime probing privatePath to the process
        /// Path variable. It does nothing when there is no config file, no probing element, or an
        /// empty value.
        /// </summary>
        private static void ApplyProbingPath ( string configurationFileName )
            {
            if ( String.IsNullOrEmpty ( configurationFileName ) )
                {
                return;
                }
            if ( !File.Exists ( configurationFileName ) )
                {
                return;
                }

            XmlDocument cfgFile = new XmlDocument();
            cfgFile.Load ( configurationFileName );

            XmlNamespaceManager nsMgr = new XmlNamespaceManager(cfgFile.NameTable);
            // The assemblyBinding elements live in this XML namespace, so the query must use the
            // prefix to match them.
            nsMgr.AddNamespace ( "asm", "urn:schemas-microsoft-com:asm.v1" );

            XmlNode probingPathNode = cfgFile.DocumentElement.SelectSingleNode ( "./runtime/asm:assemblyBinding/asm:probing/@privatePath", nsMgr );
            if ( probingPathNode == null )
                {
                return;
                }
            if ( probingPathNode.Value.Length == 0 )
                {
                return;
                }

            string pathEnvVariable = Environment.GetEnvironmentVariable ( "Path" ) ?? "";
            // Empty entries are dropped, so a value such as "bin;;lib" yields two directories.
            string[] probingPaths = probingPathNode.Value.Split ( new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries );
            foreach ( string probingPath in probingPaths )
                {
                // Relative entries are resolved against the current directory. An entry D becomes
                // ";<full D>\" with a leading separator and a trailing backslash. Since the check
                // below looks for that whole string, a directory already in Path without a
                // trailing backslash is appended a second time.
                string fullProbingPath = ";" + System.IO.Path.GetFullPath ( probingPath );
                if ( !fullProbingPath.EndsWith ( "\\", StringComparison.Ordinal ) )
                    {
                    fullProbingPath += "\\";
                    }
                // The match is a case-insensitive substring test, so a directory already present
                // in any casing is not added again.
                if ( !pathEnvVariable.ToUpperInvariant ( ).Contains ( fullProbingPath.ToUpperInvariant ( ) ) )
                    {
                    pathEnvVariable += fullProbingPath;
                    }
                }
            Environment.SetEnvironmentVariable ( "Path", pathEnvVariable );
            }

        /// <summary>
        /// Maps older assembly and namespace names to current ones, so serialized data that names
        /// older assemblies can still be read. This runs once, at the end of Initialize.
        /// </summary>
        private static void ConfigureDynamicXmlSerializer ( )
            {
            DynamicXmlSerializer.AddAssemblyConversion ( "Bentley.EC.AbstractUI", "Bentley.EC.AbstractUI" );
            DynamicXmlSerializer.AddAssemblyConversion ( "Bentley.EC.Controls", "Bentley.EC.Controls" );
            DynamicXmlSerializer.AddAssemblyConversion ( "Bentley.EC.ObjectSpaces", "Bentley.EC.Persistence" );
            DynamicXmlSerializer.AddAssemblyConversion ( "Bentley.EC.Presentation", "Bentley.EC.Presentation" );
            DynamicXmlSerializer.AddAssemblyConversion ( "Bentley.ECObjects", "Bentley.ECObjects" );
            DynamicXmlSerializer.AddAssemblyConversion ( "Bentley.ECSystem", "Bentley.ECSystem" );
            DynamicXmlSerializer.AddAssemblyConversion ( "Bentley.Geometry", "Bentley.Geometry" );
            DynamicXmlSerializer.AddAssemblyConversion ( "Bentley.EC.AbstractUI.2.0", "Bentley.EC.AbstractUI" );
            DynamicXmlSerializer.AddAssemblyConversion ( "Bentley.ECControls.2.0", "Bentley.EC.Controls" );
            DynamicXmlSerializer.AddAssemblyConversion ( "Bentley.EC.Persistence.2.0", "Bentley.EC.Persistence" );
            DynamicXmlSerializer.AddAssemblyConversion ( "Bentley.EC.Presentation.2.0", "Bentley.EC.Presentation" );
            DynamicXmlSerializer.AddAssemblyConversion ( "Bentley.ECObjects.2.0", "Bentley.ECObjects" );
            DynamicXmlSerializer.AddAssemblyConversion ( "Bentley.ECSystem.2.0", "Bentley.ECSystem" );
            DynamicXmlSerializer.AddAssemblyConversion ( "Bentley.Geometry.2.0", "Bentley.Geometry" );
            DynamicXmlSerializer.AddAssemblyConversion ( "Bentley.Platform2", "Bentley.Platform" );
            DynamicXmlSerializer.AddAssemblyConversion ( "Bentley.UI2", "Bentley.UI" );
            DynamicXmlSerializer.AddAssemblyConversion ( "Bentley.Units2", "Bentley.Units" );
            DynamicXmlSerializer.AddAssemblyConversion ( "Bentley.Rules3", "Bentley.Rules" );
            DynamicXmlSerializer.AddAssemblyConversion ( "Bentley.Exceptions2", "Bentley.Exceptions" );

            DynamicXmlSerializer.AddNamespaceConversion ( "Bentley.EC.ObjectSpaces", "Bentley.EC.Persistence" );
            // Before each deserialization, the current repository connection is put into the
            // extended parameters. The ambient connection context is tried first, then the current
            // operation extension. Values the caller already placed are never overwritten. When
            // neither source has a connection, nothing is set.
            DynamicXmlSerializer.BeforeDeserializationEvent += delegate ( object o, BeforeDeserializationEventArgs e )
            {
            RepositoryConnection connection = RepositoryConnectionContext.Connection;
            if ( null == connection )
               {
                RepositoryConnectionOperationExtension extension = RepositoryConnectionOperationExtension.Current;
                if ( null != extension )
                   {
                    connection = extension.Connection;
                   } 
               }
            if ( null != connection )
               {
                if ( !RepositoryConnectionAccessor.IsContainedIn ( e.ExtendedParameters))
                   {
                    RepositoryConnectionAccessor.SetIn ( e.ExtendedParameters, connection );
                   }

                if ( !SchemaContextAccessor.IsContainedIn ( e.ExtendedParameters ))
                   {
                    // The schema context is taken from the same connection object.
                    SchemaContextAccessor.SetIn ( e.ExtendedParameters, connection );
                   }
               }
            }; 

            DynamicXmlSerializer.ObjectSurrogateList.Add ( new ECSystemObjectSurrogate() );
            }
        
        /// <summary>
        /// Creates a ServiceHost and leaves it open.
        /// </summary>
        /// <param name="serviceInstance">An instance.</param>
        /// <example>
        /// ExtensionDirectory.StartWcfServiceHosting ( new MyService() );
        /// </example>
        public static void StartWcfServiceHosting ( object serviceInstance )
            {
            ServiceHost host = new ServiceHost ( serviceInstance );
            InitializeServiceHost ( host );
            }
        
        /// <summary>
        /// Creates a ServiceHost and leaves it open.
        /// </summary>
        /// <param name="type">A type.</param>
        /// <example>
        /// ExtensionDirectory.StartWcfServiceHosting ( typeof ( MyService ) );
        /// </example>
        public static void StartWcfServiceHosting ( Type type )
            {
            ServiceHost host = new ServiceHost ( type );
            InitializeServiceHost ( host );
            }

        /// <summary>
        /// Surrogates are set on every endpoint contract before Open, because WCF does not allow
        /// the description to be changed once the host is open. The host is added to the list only
        /// if Open succeeds, so Shutdown never sees a host that failed to open.
        /// </summary>
        private static void InitializeServiceHost ( ServiceHost host )
            {
            foreach ( ServiceEndpoint endpoint in host.Description.Endpoints )
                {
                DynamicTypeSurrogate.SetSurrogateOnAllOperations ( endpoint.Contract );
                }

            // Subscribing before Open means a close from any source, not only Shutdown, flags the
            // callback storage.
            host.Closing += ServiceHostClosing;
            host.Open ( );
            
            s_serviceHosts.Add ( host );
            }

        private static void ServiceHostClosing ( object sender, EventArgs e )
            {
            ClientCallbackStorage storage = ( ( ServiceHost ) sender ).Extensions.Find<ClientCallbackStorage> ( );
            if ( storage != null )
                {
                // The shutdown flag is set before the callbacks run, so they can tell this
                // invocation is caused by shutdown.
                storage.ServerIsShuttingDown = true;
                storage.InvokeCallbacks ( );
                }
            }

        /// <summary>
        /// Guards every public query. The static constructor usually runs Initialize, so this only
        /// throws when implicit initialization was turned off by configuration and Initialize has
        /// not been called.
        /// </summary>
        private static void EnforceInitialized ( )
            {
            if ( !m_bInitialized )
                {
                throw ThrowingPolicy.Apply ( new ProgrammerException ( "The ECOM ExtensionDirectory must be initialized before invoking any methods." ) );
                }
            }

        internal static void TryImplicitInitialize()
            {
            string strConfigVariable = ConfigurationManager.AppSettings[ INITIALIZATION_CONFIG_VAR ];
            bool configBool;
            // Only a value that parses as true defers initialization. A missing or unparsable
            // value, or false, initializes right away.
            if ( strConfigVariable != null && Boolean.TryParse ( strConfigVariable, out configBool ) )
                {
                if ( configBool )
                    {
                    // Factory auto init is disabled
                    return;
                    }
                }

            Initialize ( );
            }

        /// <summary>
        /// The first access to any member triggers implicit initialization. This includes the
        /// resolve handler and ClearForTestingPurposes.
        /// </summary>
        static ExtensionDirectory()
            {
            TryImplicitInitialize ( );
            }

        /// <summary>
        /// Resolution order is: an assembly this directory already loaded with the same simple
        /// name, then nothing for names on the suppress list, then the first supporting directory
        /// that holds a matching file. Returning null lets the runtime's normal failure happen.
        /// </summary>
        static System.Reflection.Assembly SupportingPathResolveHandler ( object sender, ResolveEventArgs args )
            {
            // Lookups use the simple name, so any version of an already-loaded assembly with that
            // name is returned.
            var assemblyName = new AssemblyName(args.Name);
            System.Reflection.Assembly assembly = GetAssembly ( assemblyName.Name );
            if ( assembly != null )
                {
                return assembly;
                }
            if ( m_suppressResolveList.Contains ( assemblyName.Name ) )
                {
                return null;
                }
            string filePath = null;
            // Directories are tried in the order they were added.
            foreach ( string directory in m_supportingPaths )
                {
                if ( TryGetAssemblyPath ( assemblyName, directory, out filePath ) )
                    {
                    return System.Reflection.Assembly.LoadFrom ( filePath );
                    }
                }
            return null;
            }

        /// <summary>
        /// The candidate file is always "&lt;simple name&gt;.dll" in the given directory. It is
        /// accepted only if its identity matches the request according to
        /// ReferenceMatchesDefinition. A file with the right name but the wrong identity gives
        /// false, while still setting the out path.
        /// </summary>
        static bool TryGetAssemblyPath ( AssemblyName assemblyName, string directory, out string assemblyPath )
            {
            assemblyPath = Path.Combine ( directory, assemblyName.Name + ".dll" );
            if ( !File.Exists ( assemblyPath ) )
                {
                return false;
                }
            var candidateName = AssemblyName.GetAssemblyName ( assemblyPath );
            return AssemblyName.ReferenceMatchesDefinition ( candidateName, assemblyName );
            }

        /// <summary>
        /// Each entry is resolved through the configuration root. Entries that do not resolve or do
        /// not exist are skipped. Directories are stored uppercased, with duplicates dropped, in
        /// the order first seen.
        /// </summary>
        static void AddSupportingPaths ( string pathList )
            {
            if ( pathList == null )
                {
                return;
                }
            foreach ( string directory in pathList.Split ( ';' ) )
                {
                string resolvedDirectory = ConfigurationRoot.ResolvePath ( directory );
                if ( resolvedDirectory == null )
                    {
                    continue;
                    }
                // Uppercasing first makes FullName uppercase, so the Contains check below catches
                // duplicates that differ only in case.
                var dir = new DirectoryInfo ( resolvedDirectory ); // not upper-cased: that names no folder on a case-sensitive file system
                if ( dir.Exists )
                    {
                    if ( !m_supportingPaths.Contains ( dir.FullName, StringComparer.OrdinalIgnoreCase ) )
                        {
                        m_supportingPaths.Add ( dir.FullName );
                        }
                    }
                }
            }

        /// <summary>
        /// Looks up the cache by path first, then by assembly full name. A match by full name is
        /// stored under the new path as well, so the next lookup by that path hits directly. The
        /// path must name an existing file: GetAssemblyName throws for a file that is not an
        /// assembly.
        /// </summary>
        private static Assembly GetLoadedAssembly(string path)
            {
            if (path == null)
                {
                return null;
                }
            // path stays as given: an upper-cased path names no file on a case-sensitive file system

            if (m_loadMap.ContainsKey(path))
                {
                return m_loadMap[path];
                }

            // It's also possible that the file is already loaded under a different path. (These Extension files may have been loaded by bootstrapping assemblies that invokes assembly entry points.)
            AssemblyName requestedAssem = AssemblyName.GetAssemblyName(path);
            if (requestedAssem != null)
                {
                foreach (Assembly assem in m_loadMap.Values)
                    {
                    if (assem.FullName == requestedAssem.FullName)
                        {
                        // When we find that it has already been loaded, return it.
                        m_loadMap[path] = assem;
                        m_loadNameMap[requestedAssem.Name] = assem;
                        return assem;
                        }
                    }
                }
            // We did not find it.
            return null;
            }

        /// <summary>
        /// Only the first type is checked. It must be an interface or abstract. Concrete types are
        /// rejected with a logged error, and nothing is registered, removed or reported.
        /// </summary>
        private static Boolean ParametersAreValid(string forWhat, Type interfaceType, Type implementingType)
            {
            // The first argument must be an interface or an astract base type.
            // Validate that the types supplied are actually what their names imply.
            if (!interfaceType.IsInterface && !interfaceType.IsAbstract)
                {
                string errMsg =
                    "An attempt has been made to " + forWhat + " a type (" + interfaceType.AssemblyQualifiedName +
                    ") that is neither an interface nor an abstract class to the extension directory. implementingType=" +
                    implementingType.AssemblyQualifiedName;
                LoggerManager.LogErrorAndAssert(Logger.Instance, errMsg);
                return false;
                }
            return true;
            }

        /// <summary>
        /// Programmatically registers an interface and its implementing type.
        /// <para> Returns with no error messages logged if the interface implementation has already been added.</para>
        /// </summary>
        /// <param name="interfaceType">Type of interface.</param>
        /// <param name="implementingType">Type of interface implementing type.</param>
        public static void AddInterfaceImplementation(Type interfaceType, Type implementingType)
            {
            EnforceInitialized();
            if (!ParametersAreValid("register", interfaceType, implementingType))
                {
                return;
                }

            // Implementers are stored per key in the order they were added, and duplicates are
            // ignored. That order is the order of the instances returned by the Get methods.
            List<Type> implementers;
            if (m_interfaceMap.ContainsKey(interfaceType))
                {
                implementers = m_interfaceMap[interfaceType];
                }
            else
                {
                implementers = new List<Type>();
                m_interfaceMap[interfaceType] = implementers;
                }

            if (!implementers.Contains(implementingType))
                {
                implementers.Add(implementingType);
                if (Logger.Instance.isSeverityEnabled(Bentley.Logging.SEVERITY.LOG_TRACE))
                    {
                    Logger.Instance.trace(String.Format(CultureInfo.InvariantCulture, "New '{0}' implementation of '{1}' interface was added to extensions",
                                                        implementingType.FullName, interfaceType.FullName));
                    }
                }
            }

        /// <summary>
        /// Remove the programmatic registration of a type of interface. This is done automatically when an assembly referencing a plugin is unloaded. 
        /// However, if a plugin is capable of being partially unloaded and reloaded by a host assembly, it should have the ability to unregister the type. 
        /// </summary>
        /// <param name="interfaceType">Type of interface.</param>
        /// <param name="implementingType">Type of interface implementing type.</param>
        public static void RemoveInterfaceImplementation(Type interfaceType, Type implementingType)
            {
            // Removing an implementer that is missing only logs a warning, so unregistering twice
            // is harmless.
            EnforceInitialized();
            if (!ParametersAreValid("unregister", interfaceType, implementingType))
                {
                return;
                }

            if (!m_interfaceMap.ContainsKey(interfaceType))
                {
                Logger.Instance.warning("Attempted to unregister a type (" + implementingType.AssemblyQualifiedName +
                                        ") for an interface (" + interfaceType.AssemblyQualifiedName + ") that is not registered.");
                return;
                }

            List<Type> implementers = m_interfaceMap[interfaceType];
            if (!implementers.Contains(implementingType))
                {
                Logger.Instance.warning("Attempted to unregister a type (" + implementingType.AssemblyQualifiedName +
                                        ") that is not registered... from an interface (" + interfaceType.AssemblyQualifiedName + ").");
                return;
                }

            implementers.Remove(implementingType);
            // The key is dropped when its last implementer goes, so GetImplementationsOf returns
            // null for it again rather than an empty array.
            if ( implementers.Count == 0 )
                {
                m_interfaceMap.Remove ( interfaceType );
                }
            if (Logger.Instance.isSeverityEnabled ( Bentley.Logging.SEVERITY.LOG_TRACE ) )
                {
                Logger.Instance.trace(String.Format(CultureInfo.InvariantCulture, "'{0}' implementation of '{1}' interface was removed from extensions",
                                                    implementingType.FullName, interfaceType.FullName));
                }
            }

        /// <summary>
        /// Determines whether an assembly implements a particular interface type.
        /// </summary>
        /// <param name="interfaceType">Type of interface.</param>
        /// <param name="implementingType">Type of interface implementing type.</param>
        /// <returns>True if and only if <paramref name="implementingType"/> implements <paramref name="interfaceType"/></returns>
        public static bool ContainsInterfaceImplementation(Type interfaceType, Type implementingType)
            {
            EnforceInitialized();
            if (!ParametersAreValid("check registration of", interfaceType, implementingType))
                {
                return false;
                }

            if (!m_interfaceMap.ContainsKey(interfaceType))
                {
                return false;
                }

            List<Type> implementers = m_interfaceMap[interfaceType];
            if (!implementers.Contains(implementingType))
                {
                return false;
                }

            return true;
            }

        /// <summary>
        /// Applies the configuration node's filter before registering. An interface listed under
        /// mode="suppress" is skipped. When any mode="restrict" list exists, only the interfaces it
        /// names are registered. With a null node, everything is registered.
        /// </summary>
        private static void AddInterfaceImplementation(Type interfaceType, Type implementingType, XmlNode node)
            {
            if (node != null)
                {
                XmlNode suppressed = node.SelectSingleNode(
                    string.Format(CultureInfo.InvariantCulture, "./Interfaces[@mode=\"suppress\"]/Interface[@name=\"{0}\"]", interfaceType.FullName));
                if (suppressed != null)
                    {
                    // ignore (user is specifically supressing support for this interface)
                    return;
                    }

                XmlNode restricted = node.SelectSingleNode(
                    string.Format(CultureInfo.InvariantCulture, "./Interfaces[@mode=\"restrict\"]/Interface[@name=\"{0}\"]", interfaceType.FullName));
                if (restricted == null)
                    {
                    restricted = node.SelectSingleNode("./Interfaces[@mode=\"restrict\"]");
                    if (restricted != null)
                        {
                        // ignore (user set up restriction but it doesn't match this interface)
                        return;
                        }
                    }
                }

            AddInterfaceImplementation(interfaceType, implementingType);
            }

        /// <summary>
        /// Maps each type against all of its non-System interfaces and abstract base classes.
        /// Callers pass only ECExtension-attributed types, and null entries are skipped.
        /// </summary>
        private static void MapTypes(System.Type[] types, XmlNode node)
            {

            if (types == null)
                {
                return;
                }
            for (int ii = 0; ii < types.Length; ii++) // types contains ALL of the .NET types, not just ECExtensions !
                {
                System.Type type = types[ii];
                if (null == type)
                    {
                    continue;
                    }

                MapInterfacesOfType(type, node);
                MapAbstractBaseClassesOfType(type, node);

                // If the implementing type is an ILoadSharedInstanceOnStartup, and there are one or more providers
                // that want to get access at startup of each class that implements ILoadSharedInstanceOnStartup, then
                // we will create an instance of that class now.

                if (typeof(ILoadSharedInstanceOnStartup).IsAssignableFrom(type))
                    {
                    // construct it
                    object instance = ConstructInstanceOf(type);
                    if (instance != null)
                        {
                        m_sharedTypeMap[type] = instance;
                        ((ILoadSharedInstanceOnStartup)instance).OnLoaded();
                        }
                    }
                }
            }

        private static void MapInterfacesOfType(Type implementingType, XmlNode node)
            {
            Type[] interfaces = implementingType.GetInterfaces();
            if (interfaces == null)
                {
                return;
                }

            foreach (Type interfaceType in interfaces)
                {
                // ignore system interfaces
                if (interfaceType.Namespace.StartsWith(SYSTEM_NAMESPACE, StringComparison.Ordinal))
                    {
                    continue;
                    }
                AddInterfaceImplementation(interfaceType, implementingType, node);
                }
            }

        /// <summary>
        /// Walks up the base chain and registers every abstract ancestor as a key for the
        /// implementing type. The walk stops at the first class in a System namespace, so nothing
        /// above that class is visited.
        /// </summary>
        private static void RecurseAndMapAbstractBaseClassesOfType(Type implementingType, Type potentiallyAbstractType, XmlNode node)
            {
            if (potentiallyAbstractType == null)
                {
                return;
                }

            // ignore system classes
            if (potentiallyAbstractType.Namespace.StartsWith(SYSTEM_NAMESPACE, StringComparison.Ordinal))
                {
                return;
                }

            // This must be in the tree after we check that we are not in the SYSTEM_NAMESPACE
            // Otherwise SecurityException is thrown from the CLR because AbstractUI and Presentation extension assemblies are full trust, but the type "object" is not.
            if (potentiallyAbstractType.IsAbstract)
                {
                AddInterfaceImplementation(potentiallyAbstractType, implementingType, node);
                }

            RecurseAndMapAbstractBaseClassesOfType(implementingType, potentiallyAbstractType.BaseType, node);
            }
        
        private static void MapAbstractBaseClassesOfType(Type implementingType, XmlNode node)
            {
            RecurseAndMapAbstractBaseClassesOfType(implementingType, implementingType.BaseType, node);
            }

        private static void LoadSystemAssembly(string path)
            {
            LoadExtensionAssembly(path, null, false);
            }
        private static Assembly LoadExtensionAssembly(string path, XmlNode node)
            {
            return LoadExtensionAssembly ( path, node, true ); 
            }
        /// <summary>
        /// When some types fail to load, the types that did load are still returned, and the failed
        /// slots are null. Callers must skip null entries.
        /// </summary>
        private static Type[] GetTypesFromAssembly ( Assembly loadedAssem )
            {// As we are loading ALL the assemblies, with potentially incomplete digital signatures,
            //  we may catch assemblies with classes that don't load up -- In case someone is paying
            //  attention, this is a good place to start analyzing the problem assemblies.
            try
                {
                return loadedAssem.GetTypes ( );
                }
            catch ( ReflectionTypeLoadException rtle )
                {
                StringBuilder sb = new StringBuilder("The following types failed to load from ");
                sb.Append(loadedAssem.Location);
                sb.Append(" within the process ");
                sb.Append(  Process.GetCurrentProcess().MainModule.ModuleName );
                sb.Append(":");
                foreach ( Exception ex in rtle.LoaderExceptions )
                    {
                    sb.Append("\n");
                    if ( ex != null )
                        {
                        TypeLoadException tle = ex as TypeLoadException;
                        if ( tle != null )
                            {
                            sb.Append(tle.TypeName + " - " + tle.Message);
                            continue;
                            }
                        sb.Append(ex.Message);
                        }
                    }
                return rtle.Types;
                }     
            }
        /// <summary>
        /// Every failure inside is caught and logged, so this never throws. It returns the
        /// assembly, or null when loading failed before the assembly was obtained.
        /// </summary>
        private static Assembly LoadExtensionAssembly(string path, XmlNode node, bool bMustExist)
            {
            Assembly loadedAssem = null;
            try
                {
                path = ConfigurationRoot.ResolvePath(path);
                if (path == null)
                    {
                    Logger.Instance.error("Failed to load specified assembly because the path does not exist.\n  path: " + path);
                    return null;
                    }

                if (Logger.Instance.isSeverityEnabled(Bentley.Logging.SEVERITY.LOG_TRACE))
                    {
                    Logger.Instance.trace("Loading extensions from assembly: " + path);
                    }

                // Paths are uppercased before they are used as cache keys, matching how
                // GetLoadedAssembly normalizes them.
                // path stays as given (see GetLoadedAssembly)

                if (File.Exists(path))
                    {
                    loadedAssem = GetLoadedAssembly(path);
                    if (null != loadedAssem)
                        {
                        // Already loaded and mapped, so it is not processed again.
                        return loadedAssem;
                        }

                    if (null == loadedAssem)
                        {
                        // not already loaded, load it
                        AssemblyName assemName = AssemblyName.GetAssemblyName(path);
                        // The full name is recorded before the Load call, so the resolve handler
                        // returns null for it instead of probing supporting paths.
                        m_suppressResolveList.Add(assemName.FullName);
                        loadedAssem = System.Reflection.Assembly.Load(assemName);
                        if (loadedAssem.GetName().Name != assemName.Name)
                            loadedAssem = LoadFromOwnFile(path, assemName);
                        m_loadNameMap[assemName.Name] = loadedAssem;
                        }
                    }
                else
                    {
                    // The path is not a valid file name.  Maybe it's a valid assembly name?  try to seed our cache with that.
                    var asmNameWithoutExtension = Path.GetFileNameWithoutExtension(path);
                    try
                        {
                        loadedAssem = Assembly.Load(asmNameWithoutExtension);
                        }
                    catch (FileNotFoundException)
                        {
                        Logger.Instance.warning("Requested extension assembly " + path + " was not found.");
                        if (bMustExist)
                            {
                            throw;
                            }
                        return null;
                        }
                    m_loadNameMap[asmNameWithoutExtension] = loadedAssem;
                    }

                // The assembly's own directory is added to Path, with a trailing backslash, so
                // native libraries beside it can be found. The match is a case-insensitive
                // substring test.
                string filePath = FileUtilities.FilePathOfAssembly(loadedAssem);
                string dirStr = Path.GetDirectoryName(filePath) + "\\";
                string pathEnvVar = Environment.GetEnvironmentVariable("Path") ?? "";
                if (!pathEnvVar.ToUpperInvariant().Contains(dirStr.ToUpperInvariant()))
                    {
                    pathEnvVar = pathEnvVar + ";" + dirStr;
                    Environment.SetEnvironmentVariable("Path", pathEnvVar);
                    }

                // Save it off, so if the assembly is (re)loaded later we don't have to process it again.
                m_loadMap[path] = loadedAssem;

                // If the 'path' supplied above is not the full path, such as in the case where it only contains the file name and extension,
                // then the Assembly.Load that happend above will still have loaded the assemblies full path, and the file needs to be added
                // so that it's entire assembly is loaded; this prevents the need to load the assembly more than once.
                string referenceAssemblyFullPath = FileUtilities.FilePathOfAssembly(loadedAssem);
                m_loadMap[referenceAssemblyFullPath] = loadedAssem;

                Type[] types = GetTypesFromAssembly(loadedAssem);

                // Only types that carry ECExtensionAttribute are mapped. All other types in the
                // assembly are ignored.
                Type[] extensionTypes = GetECExtensionTypes(types);

                MapTypes(extensionTypes, node);
                }
            catch (Exception e)
                {
                Logger.Instance.error("Failed to initialize extension assembly.\n  path: " + path + "\n" + e.ToString()); // NOT Include stack trace because this is an error facing the Administrator who can't do much with it anyway.
                }

            return loadedAssem;
            }

        /// <summary>
        /// Loads the extension assemblies installed beside the program: the assemblies that reference this one in the
        /// application's folder, in the folder this assembly was loaded from, and in the folder of each assembly
        /// already loaded that references this one (a test runner loads test assemblies from their own folders).
        /// This stands where installation registered the plug-ins with ExtensionDiscovery.
        /// </summary>
        private static void LoadExtensionsBesideProgram ( )
            {
            List<string> directories = new List<string> ( );
            directories.Add ( AppDomain.CurrentDomain.BaseDirectory );
            foreach ( Assembly loaded in AppDomain.CurrentDomain.GetAssemblies ( ) )
                {
                if ( loaded == typeof ( ExtensionDirectory ).Assembly || ReferencesThisAssembly ( loaded ) )
                    directories.Add ( Path.GetDirectoryName ( FileUtilities.FilePathOfAssembly ( loaded ) ) );
                }
            foreach ( string directory in directories.Where ( d => !String.IsNullOrEmpty ( d ) ).Select ( d => Path.GetFullPath ( d ).TrimEnd ( Path.DirectorySeparatorChar ) ).Distinct ( StringComparer.OrdinalIgnoreCase ) )
                {
                foreach ( string file in FindExtensionAssembliesIn ( directory ) )
                    LoadExtensionAssembly ( file, null, false );
                }
            AppDomain.CurrentDomain.AssemblyLoad += ExtensionAssemblyLoaded;
            }

        /// <summary>
        /// When an assembly that references this one is loaded after initialization (a plug-in, or a test assembly
        /// beside its plug-ins), the extension assemblies of its folder are loaded as LoadExtension does.
        /// </summary>
        private static void ExtensionAssemblyLoaded ( object sender, AssemblyLoadEventArgs args )
            {
            if ( s_findingExtensions || s_loadingExtensions || !ReferencesThisAssembly ( args.LoadedAssembly ) || m_loadNameMap.ContainsKey ( args.LoadedAssembly.GetName ( ).Name ) )
                return;
            lock ( m_initializationMutexLock )
                {
                s_loadingExtensions = true;
                try
                    {
                    string file = FileUtilities.FilePathOfAssembly ( args.LoadedAssembly );
                    if ( !String.IsNullOrEmpty ( file ) )
                        foreach ( string extensionFile in FindExtensionAssembliesIn ( Path.GetDirectoryName ( file ) ) )
                            LoadExtension ( extensionFile );
                    }
                catch ( Exception e )
                    {
                    // the load that raised the event must not fail because of its extensions
                    Logger.Instance.error ( "Failed to load the extensions beside " + args.LoadedAssembly.FullName + "\n" + e );
                    }
                finally
                    {
                    s_loadingExtensions = false;
                    }
                }
            }

        private static bool s_findingExtensions;
        private static bool s_loadingExtensions;

        private static bool ReferencesThisAssembly ( Assembly assembly )
            {
            try
                {
                string thisName = typeof ( ExtensionDirectory ).Assembly.GetName ( ).Name;
                return !assembly.IsDynamic && assembly.GetReferencedAssemblies ( ).Any ( r => r.Name == thisName );
                }
            catch ( Exception )
                {
                return false;
                }
            }

        /// <summary>
        /// The assemblies of the folder that reference this one and are not loaded as extensions yet.
        /// </summary>
        private static List<string> FindExtensionAssembliesIn ( string directory )
            {
            List<string> found = new List<string> ( );
            if ( !Directory.Exists ( directory ) )
                return found;
            s_findingExtensions = true;
            try
                {
                foreach ( string file in Directory.GetFiles ( directory, "*.dll" ) )
                    {
                    try
                        {
                        AssemblyName name = AssemblyName.GetAssemblyName ( file );
                        if ( m_loadNameMap.ContainsKey ( name.Name ) )
                            continue;
                        Assembly assembly = AppDomain.CurrentDomain.GetAssemblies ( ).FirstOrDefault ( a => a.GetName ( ).Name == name.Name ) ?? LoadFromOwnFile ( file, name );
                        if ( ReferencesThisAssembly ( assembly ) )
                            found.Add ( file );
                        }
                    catch ( Exception e )
                        {
                        // not a managed assembly, or one that can't be loaded here
                        Logger.Instance.trace ( "Skipped " + file + ": " + e.Message );
                        }
                    }
                }
            finally
                {
                s_findingExtensions = false;
                }
            return found;
            }

        /// <summary>
        /// Mono hands back a loaded assembly whose simple name differs only in case: a file that such an assembly has
        /// the name of, or that a loaded assembly references by such a name, is loaded as its own assembly.
        /// </summary>
        private static Assembly LoadFromOwnFile ( string file, AssemblyName name )
            {
            bool namesake = AppDomain.CurrentDomain.GetAssemblies ( ).Any ( a => !a.IsDynamic && a.GetReferencedAssemblies ( ).Concat ( new[] { a.GetName ( ) } )
                .Any ( r => r.Name != name.Name && String.Equals ( r.Name, name.Name, StringComparison.OrdinalIgnoreCase ) ) );
            if ( !namesake )
                return Assembly.LoadFrom ( file );
            // loaded already (by the discovery of its folder), or from its own file; in an application domain of its own
            // Mono's LoadFile hands back the namesake too, and then the file's bytes are loaded
            Assembly own = AppDomain.CurrentDomain.GetAssemblies ( ).FirstOrDefault ( a => a.GetName ( ).Name == name.Name ) ?? Assembly.LoadFile ( file );
            return own.GetName ( ).Name == name.Name ? own : Assembly.Load ( File.ReadAllBytes ( file ) );
            }

        /// <summary>
        /// Gracefullt notify listeners that we are about to shut down.
        /// Subsequent calls to the ExtenesionDirectory will no longer work.
        /// </summary>
        public static void Shutdown ( )
            {
            // Hosts are closed before the shutdown event, so listeners see the services already
            // stopped. Hosts that are not open are skipped. The list is not emptied, and the
            // directory stays initialized.
            EnforceInitialized ( );
            foreach ( ServiceHost host in s_serviceHosts )
                {
                if ( host.State == CommunicationState.Opened )
                    {
                    host.Close ( );
                    }
                }

            ExtensionDirectoryShuttingDownEvent e = new ExtensionDirectoryShuttingDownEvent();
            e.Trigger(false);
            }
        
        /// <summary>
        /// Constructor parameters come from the configuration's TypeSetting element whose type
        /// attribute equals the type's full name. When there is none, a null node is passed.
        /// </summary>
        private static object ConstructInstanceOf(Type type)
            {
            XmlNode configNode = ConfigurationRoot.SelectNode(
                string.Format(CultureInfo.InvariantCulture, "./Extensions/Extension/TypeSetting[@type = \"{0}\"]/Parameters", type.FullName));

            return Utility.ConstructInstanceOf(type, configNode);
            }

        /// <summary>
        /// Returns a list of instances of implementing classes of type T, one instance for each implementer.
        /// Each instanec is constructed each time this method is invoked = you don't get "shared" instances.
        /// </summary>
        /// <typeparam name="T">The interface type for which implementers are to be constructed.</typeparam>
        /// <returns>A list of implementing class instances, one instance per implementer each time the method is invoked.</returns>
        public static IEnumerable<T> GetPrivateImplementationsOf<T>()
            {
            ArrayList implementers = GetPrivateImplemenationsOfType(typeof(T));
            List<T> stuff = new List<T>(implementers.Count);
            foreach (T python in implementers)
                {
                stuff.Add(python);
                }
            return stuff;
            }

        /// <summary>
        /// Returns a list of instances of implementing classes of type inType, one instance for each implementer.
        /// Each instanec is constructed each time this method is invoked = you don't get "shared" instances.
        /// </summary>
        /// <param name="inType">The interface type for which implementers are to be constructed.</param>
        /// <returns>A list of implementing class instances, one instance per implementer each time the method is invoked.</returns>
        public static System.Array GetPrivateImplementationsOf(Type inType)
            {
            ArrayList implementers = GetPrivateImplemenationsOfType(inType);
            return implementers.ToArray(inType);
            }

        /// <summary>
        /// Returns a new instance per call for each concrete implementer, in registration order.
        /// When the type is not a key, a class type is treated as its own single implementer, and
        /// an interface yields an empty list. Abstract implementers are skipped, and so are
        /// constructions that return null.
        /// </summary>
        private static ArrayList GetPrivateImplemenationsOfType(Type inType)
            {
            EnforceInitialized();
            if (inType == null)
                {
                throw new ArgumentNullException("inType");
                }

            List<Type> implTypes;
            if (m_interfaceMap.ContainsKey(inType))
                {
                implTypes = m_interfaceMap[inType];
                }
            else if (inType.IsClass)
                {
                implTypes = new List<Type>(1);
                implTypes.Add(inType);
                }
            else
                {
                implTypes = new List<Type>(0);
                }

            var implInstances = new ArrayList(implTypes.Count);
            for (int ii = 0; ii < implTypes.Count; ii++)
                {
                if (!implTypes[ii].IsAbstract)
                    {
                    object instance = ConstructInstanceOf(implTypes[ii]);
                    if (instance != null)
                        {
                        implInstances.Add(instance);
                        }
                    }
                }
            return implInstances;
            }

        /// <summary>
        /// Returns a list of the single-instance implemenation of interface T, constructing new instances as necessary.
        /// </summary>
        /// <typeparam name="T">The interface type for which implementers are to be constructed.</typeparam>
        /// <returns>A list of implementing class instances, one instance per implementing registered find the given interface type.</returns>
        /// <remarks>
        /// 1. You will always get the "same" instances each time.
        /// 2. If an instance does not already exist, it will be constructed for you.
        /// </remarks>
        public static IEnumerable<T> GetSharedImplementationsOf<T>()
            {
            ArrayList implementers = GetSharedImplementationsOfType(typeof(T), true);
            List<T> stuff = new List<T>(implementers.Count);
            foreach (T python in implementers)
                {
                stuff.Add(python);
                }
            return stuff;
            }

        /// <summary>
        /// Returns a list of the single-instance implemenation of interface inType, constructing new instances as necessary.
        /// </summary>
        /// <param name="inType">The interface type for which implementers are to be constructed.</param>
        /// <returns>A list of implementing class instances, one instance per implementing registered find the given interface type.</returns>
        /// <remarks>
        /// 1. You will always get the "same" instances each time.
        /// 2. If an instance does not already exist, it will be constructed for you.
        /// </remarks>
        public static System.Array GetSharedImplementationsOf(Type inType)
            {
            // Unlike the private variant, this null check runs before EnforceInitialized.
            if (inType == null)
                {
                throw new ArgumentNullException("inType");
                }

            ArrayList implementers = GetSharedImplementationsOfType(inType, true);
            return implementers.ToArray(inType);
            }

        /// <summary>
        /// Instances are cached per implementing type, not per requested interface. A type
        /// registered under several interfaces therefore returns the same object for each. When
        /// initializeIfNotLoaded is false, only instances that already exist are returned.
        /// LoadExtension relies on this so it notifies only refresh listeners that were already
        /// created. A failure for one type is logged and that type is skipped, so the others are
        /// still returned. The shared map has no lock.
        /// </summary>
        private static ArrayList GetSharedImplementationsOfType(Type inType, Boolean initializeIfNotLoaded)
            {
            EnforceInitialized();

            List<Type> implTypes;
            if (m_interfaceMap.ContainsKey(inType))
                {
                implTypes = m_interfaceMap[inType];
                }
            else if (inType.IsClass)
                {
                implTypes = new List<Type>(1);
                implTypes.Add(inType);
                }
            else
                {
                implTypes = new List<Type>(0);
                }

            // A registered implementation that another one derives from comes before it, so the derived one refines the
            // base's result (a view provider and the configurable one it extends).
            var ordered = new List<Type>(implTypes.Count);
            foreach (Type type in implTypes)
                foreach (Type baseType in implTypes.Where(b => b.IsAssignableFrom(type)).OrderBy(b => implTypes.Count(a => a.IsAssignableFrom(b))))
                    if (!ordered.Contains(baseType))
                        ordered.Add(baseType);
            implTypes = ordered;
            var implInstances = new ArrayList(implTypes.Count);
            for (int ii = 0; ii < implTypes.Count; ii++)
                {
                if (!implTypes[ii].IsAbstract)
                    {
                    try
                        {
                        if (m_sharedTypeMap.ContainsKey(implTypes[ii]))
                            {
                            implInstances.Add(m_sharedTypeMap[implTypes[ii]]);
                            }
                        else if (initializeIfNotLoaded)
                            {
                            Type type = implTypes[ii];
                            if (null == type)
                                {
                                continue;
                                }
                            
                            object instance = ConstructInstanceOf(implTypes[ii]);
                            if (instance != null)
                                {
                                m_sharedTypeMap[implTypes[ii]] = instance;
                                implInstances.Add(instance);
                                }
                            }
                        }
                    catch (Exception e)
                        {
                        Logger.Instance.error("Failed to get shared implementations of '" + inType.AssemblyQualifiedName + "'\n" + e.ToString()); // NOT Include stack trace because this is an error facing the Administrator who can't do much with it anyway.
                        }
                    }
                }
            return implInstances;
            }

        /// <summary>
        /// Returns an Array of types t that implement the given interface type.
        /// </summary>
        /// <param name="interfaceType">interface for which implementing types are requested</param>
        /// <returns>Array of types for the automatically-generated Face Impl</returns>
        public static System.Type[] GetImplementationsOf(System.Type interfaceType)
            {
            EnforceInitialized();
            if (interfaceType == null)
                {
                throw new ArgumentNullException("interfaceType");
                }

            // Returns null, not an empty array, for an interface with no registrations. The array
            // is a copy, so changing it does not affect the directory.
            if (!m_interfaceMap.ContainsKey(interfaceType))
                {
                return null;
                }

            return m_interfaceMap[interfaceType].ToArray();
            }

        private static Type[] GetECExtensionTypes(Type[] potentialExtensionTypes)
            {
            // We need to filter out only the interface/class pairs that define ECExtensions
            // In some cases there may be no found implementations
            ArrayList list = new ArrayList();
            foreach (Type knownType in potentialExtensionTypes)
                {
                if (null == knownType)
                    {
                    continue;
                    }
                object[] attribs = knownType.GetCustomAttributes(typeof(ECExtensionAttribute), false);
                if (attribs.Length > 0)
                    {
                    list.Add(knownType);
                    }
                }
            // Types that failed to load arrive as null and are skipped. The result may be empty.
            return (Type[])list.ToArray(typeof(Type));
            }

        /// <summary>
        /// Returns an Assembly from the cache of loaded assemblies, assuming there is one with the given name.
        /// </summary>
        /// <param name="assemblyName">The simple name of the Assembly being requested.</param>
        /// <returns>An assembly, if an Assembly with the given simple name is found, otherwise null.</returns>
        public static System.Reflection.Assembly GetAssembly(string assemblyName)
            {
            EnforceInitialized();
            Assembly found = null;
            m_loadNameMap.TryGetValue(assemblyName, out found); // Doesn't throw KeyNotFoundException if key is not found.
            return found;
            }

        /// <summary>
        /// Returns an enumeration of the different Assembies that have been loaded into the ECOM.
        /// Subsequent calls to the ExtenesionDirectory will no longer work after Shutdown invoked.
        /// </summary>
        public static System.Collections.IEnumerable GetAssemblies()
            {
            EnforceInitialized();
            // Returns the live collection of values, not a copy, so a later load during
            // enumeration makes the enumerator throw.
            return m_loadNameMap.Values;
            }

        internal static IEnumerable<Object> GetSharedImplementations()
            {
            EnforceInitialized();
            return m_sharedTypeMap.Values;
            }
        }
    }

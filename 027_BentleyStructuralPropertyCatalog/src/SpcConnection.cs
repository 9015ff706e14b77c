/*
 * Keeps a per-AppDomain table of registered clients and opens catalog managers for them.
 * Registering first installs, once per AppDomain, an assembly resolver that searches the server's
 * implementation folder. That folder comes from the SPC_SERVER_DIR variable or the registry, plus
 * the API version and process bitness. Connect needs an ID returned by an earlier RegisterClient
 * call. It builds a cache folder for the application and client-assembly version, can switch the
 * client into fixed-unit mode, and returns an initialized SpcCatalogManager, or null on any
 * failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Bentley.Structural.PropertyCatalog.Client
{
    public static class SpcConnection
    {
        public static void InitializeClientDomain()
        {
            // Setup returns at once when the current AppDomain already has a resolver, so every
            // RegisterClient call can invoke this. It throws when no server installation is found.
            SPCSetupAssemblyResolver.Setup();
        }

        /// <summary>
        /// Uses the literal unit-system and convention values "USCU" and "SCORE"; the overloads
        /// below let the caller choose them.
        /// </summary>
        public static string RegisterClient(string appName, string culture)
        {
            InitializeClientDomain();

            SpcClientInfo clientInfo = new SpcClientInfo(appName, culture, "USCU", "SCORE");
            // Dictionary.Add throws ArgumentException if an entry with the same ID is already
            // registered.
            _connectionsFromSameProcess.Add(clientInfo.ID, clientInfo);
            return clientInfo.ID;
        }

        public static string RegisterClient(string appName, string culture, string unitSystemID)
        {
            InitializeClientDomain();

            SpcClientInfo clientInfo = new SpcClientInfo(appName, culture, unitSystemID, "SCORE");
            _connectionsFromSameProcess.Add(clientInfo.ID, clientInfo);
            return clientInfo.ID;
        }

        /// <summary>
        /// Reports the version of the assembly holding this class, the same value Connect puts into
        /// the cache folder path.
        /// </summary>
        public static string GetSpcClientVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
        public static string RegisterClient(string appName, string culture, string unitSystemID, string engineeringConventionID)
        {
            InitializeClientDomain();

            SpcClientInfo clientInfo = new SpcClientInfo(appName, culture, unitSystemID, engineeringConventionID);
            _connectionsFromSameProcess.Add(clientInfo.ID, clientInfo);
            return clientInfo.ID;
        }
        /// <summary>
        /// Each Connect overload creates a new SpcCatalogManager, so two calls with the same ID
        /// give two independent managers sharing one SpcClientInfo.
        /// </summary>
        public static SpcCatalogManager Connect(string strClientID, string catalogVersion)
        {
            SpcClientInfo clientInfo = null;
            // An unknown or removed ID gives null rather than an exception. A null ID still throws
            // ArgumentNullException from TryGetValue.
            if (!_connectionsFromSameProcess.TryGetValue(strClientID, out clientInfo))
                return null;

            string strCurrentAssemblyVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            // Create the local cache path
            string strCachePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
            // Adds a trailing backslash so the format below can append the folder names directly.
            // Indexing the last character assumes the returned folder path is not empty.
            if (strCachePath[strCachePath.Length - 1] != '\\')
                strCachePath += "\\";

            // Nests the application name and then the assembly version under the base folder. A
            // new client assembly version therefore starts with an empty cache folder.
            strCachePath = string.Format("{0}Bentley\\SPCCache\\{1}\\{2}\\",strCachePath, clientInfo.AppName, strCurrentAssemblyVersion);

            if (!Directory.Exists(strCachePath))
            {
                // Any exception from CreateDirectory, for example a denied path or an AppName with
                // characters invalid in a path, ends up as a null return.
                try
                {
                    Directory.CreateDirectory(strCachePath);
                }
                catch
                {
                    return null;
                }
            }

            SpcCatalogManager catalogManager = new SpcCatalogManager();

            // When Initialize fails, the new manager is dropped and the caller only sees null.
            if (!catalogManager.Initialize(clientInfo, catalogVersion, clientInfo.Culture, strCachePath, clientInfo.UnitSystemID, 
                clientInfo.EngineeringConventionID, clientInfo.Filter, true))
                return null;

            return catalogManager;
        }
        /// <summary>
        /// Same as the basic Connect, but the client is switched to fixed units with the angle unit
        /// set to "deg".
        /// </summary>
        public static SpcCatalogManager Connect(string strClientID, string catalogVersion, string lengthUnit, string forceUnit, string timeUnit, string temperatureUnit)
        {
            SpcClientInfo clientInfo = null;
            if (!_connectionsFromSameProcess.TryGetValue(strClientID, out clientInfo))
                return null;

            string strCurrentAssemblyVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            // Create the local cache path
            string strCachePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
            if (strCachePath[strCachePath.Length - 1] != '\\')
                strCachePath += "\\";

            strCachePath = string.Format("{0}Bentley\\SPCCache\\{1}\\{2}\\", strCachePath, clientInfo.AppName, strCurrentAssemblyVersion);

            if (!Directory.Exists(strCachePath))
            {
                try
                {
                    Directory.CreateDirectory(strCachePath);
                }
                catch
                {
                    return null;
                }
            }

            SpcCatalogManager catalogManager = new SpcCatalogManager();

            // Enable the fixed unit mode
            string angleUnit = "deg";
            // This call runs on the registered SpcClientInfo object itself. Whatever it sets stays
            // with this client ID for later Connect calls, and it happens before Initialize, so it
            // stays even if Initialize fails.
            clientInfo.ActivateFixedUnitMode(lengthUnit, forceUnit, timeUnit, temperatureUnit, angleUnit);

            if (!catalogManager.Initialize(clientInfo, catalogVersion, clientInfo.Culture, strCachePath, clientInfo.UnitSystemID,
                clientInfo.EngineeringConventionID, clientInfo.Filter, true))
                return null;

            return catalogManager;
        }
        /// <summary>
        /// Same as the previous overload, except the caller supplies the angle unit.
        /// </summary>
        public static SpcCatalogManager Connect(string strClientID, string catalogVersion, string lengthUnit, string forceUnit, string timeUnit, string temperatureUnit, string angleUnit)
        {
            SpcClientInfo clientInfo = null;
            if (!_connectionsFromSameProcess.TryGetValue(strClientID, out clientInfo))
                return null;

            string strCurrentAssemblyVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            // Create the local cache path
            string strCachePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
            if (strCachePath[strCachePath.Length - 1] != '\\')
                strCachePath += "\\";

            strCachePath = string.Format("{0}Bentley\\SPCCache\\{1}\\{2}\\", strCachePath, clientInfo.AppName, strCurrentAssemblyVersion);

            if (!Directory.Exists(strCachePath))
            {
                try
                {
                    Directory.CreateDirectory(strCachePath);
                }
                catch
                {
                    return null;
                }
            }

            SpcCatalogManager catalogManager = new SpcCatalogManager();

            // Enable the fixed unit mode
            clientInfo.ActivateFixedUnitMode(lengthUnit, forceUnit, timeUnit, temperatureUnit, angleUnit);

            if (!catalogManager.Initialize(clientInfo, catalogVersion, clientInfo.Culture, strCachePath, clientInfo.UnitSystemID,
                clientInfo.EngineeringConventionID, clientInfo.Filter, true))
                return null;

            return catalogManager;
        }

        public static SpcClientInfo GetClientInfo(string clientID)
        {
            SpcClientInfo info = null;
            if (!_connectionsFromSameProcess.TryGetValue(clientID, out info))
                return null;
            return info;
        }

        /// <summary>
        /// Only drops the ID from the table. Later Connect or GetClientInfo calls with it return
        /// null, and managers already returned keep their reference to the SpcClientInfo.
        /// </summary>
        internal static void RemoveClient(string strID)
        {
            _connectionsFromSameProcess.Remove(strID);
        }

        /// <summary>
        /// Hands out the live dictionary itself, not a copy, so callers see later registrations and
        /// can change the table.
        /// </summary>
        internal static Dictionary<string, SpcClientInfo> GetConnections()
        {
            return _connectionsFromSameProcess;
        }

        /// <summary>
        /// Static, so one table per AppDomain. Every RegisterClient, Connect, RemoveClient and
        /// GetClientInfo call goes through it.
        /// </summary>
        private static Dictionary<string, SpcClientInfo> _connectionsFromSameProcess = new Dictionary<string, SpcClientInfo>();
        /// <summary>
        /// Used as a folder name in the implementation path built by Setup.
        /// </summary>
        internal static String s_ScoreAPIVersion = "5.0";

        internal static class SPCSetupAssemblyResolver
        {
            /// <summary>
            /// Keyed by AppDomain.Id, so each domain gets at most one resolver, and Remove can find
            /// and deactivate it.
            /// </summary>
            private static Dictionary<int, SPCAssemblyResolver> s_assemblyResolvers = new Dictionary<int, SPCAssemblyResolver>();

            private enum ProcessArchitecture : short
            {
                Undefined=0,
                x86,
                x64
            }

            /// <summary>
            /// Pointer size 4 means x86 and 8 means x64. Any other size throws rather than guessing
            /// a folder.
            /// </summary>
            private static bool IsCurrentProcessx64Bit()
            {
                ProcessArchitecture bitness = ProcessArchitecture.Undefined;
                if (IntPtr.Size == 4)
                {
                    bitness = ProcessArchitecture.x86;
                }
                else if (IntPtr.Size == 8)
                {
                    bitness = ProcessArchitecture.x64;
                }
                if (bitness == ProcessArchitecture.Undefined)
                {
                    throw new Exception(string.Format("Unsupported process architecture detected!"));
                }

                return bitness == ProcessArchitecture.x64 ? true : false;
            }


            internal static void Setup()
            {

                int appId = AppDomain.CurrentDomain.Id;

                if (s_assemblyResolvers.ContainsKey(appId))
                    return;

                bool bIs64BitCurrentProcess = IsCurrentProcessx64Bit() ;
                // Lookup order: the environment variable is used as is; otherwise the native
                // registry view is read, and then the Wow6432Node view, but only for a 64-bit
                // process.
                string strSPCServerPath = System.Environment.GetEnvironmentVariable("SPC_SERVER_DIR");
                if (string.IsNullOrEmpty(strSPCServerPath))
                {
                    // try to get the server directory

                    string strTarget = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Bentley\SPCServer", "Path", null) as String;
                    if (string.IsNullOrEmpty(strTarget))
                    {
                        if (bIs64BitCurrentProcess)
                        {
                            // A 64-bit process reading HKLM\SOFTWARE does not see the Wow6432Node
                            // entries, so those are read here explicitly.
                            strTarget = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Bentley\SPCServer", "Path", null) as String;
                        }
                    }
                    if (!string.IsNullOrEmpty(strTarget))
                    {
                        // The registry value is treated as a file path and its last segment is
                        // stripped. For example, D:\Srv\Host.exe gives D:\Srv.
                        strSPCServerPath = Path.GetDirectoryName(strTarget);
                    }
                    if (string.IsNullOrEmpty(strSPCServerPath))
                    {
                        throw new Exception("SPC Server path not found. Please check the SPC Server installation.");
                    }
                }

                // Picks the Winx64 or Winx86 folder to match the bitness of the current process.
                string strArchitectureSuffix = bIs64BitCurrentProcess ? "Winx64" : "Winx86";


                // With the server path D:\Srv, a 64-bit process gets
                // D:\Srv\Implementation\5.0\Winx64\.
                string strImplementationPath = Path.Combine(strSPCServerPath, "Implementation\\" + s_ScoreAPIVersion + "\\" + strArchitectureSuffix + "\\");
                DirectoryInfo impDir = new DirectoryInfo(strImplementationPath);
                // If the architecture folder is missing, the resolver falls back to its parent,
                // the version folder. That fallback is accepted only for 32-bit processes;
                // otherwise, or if the parent is also missing, it throws.
                if (!impDir.Exists)
                {
                    // Maybe is an old installation. So the new structure does not exist
                    if (impDir.Parent != null && impDir.Parent.Exists)
                    {
                        if (bIs64BitCurrentProcess)
                        {
                            // no 64 bit support in this installation
                            throw new Exception("Installed SPC Server version does not support 64-bit processes. Please update SPC Server installation.");
                        }
                        else
                        {
                            // use the path
                            strImplementationPath = impDir.Parent.FullName;
                        }

                    }
                    else
                    {
                        throw new Exception("SPC Server path not found. Please check the SPC Server installation.");
                    }
                }


                // The search path is added before activation, so the folder is already in place
                // when the resolver starts handling loads.
                SPCAssemblyResolver Resolver = new SPCAssemblyResolver();
                Resolver.AddSearchPath(strImplementationPath);
                Resolver.Activate();


                // The resolver is recorded only after activation succeeds. If anything above
                // throws, nothing is stored and the next Setup call tries again.
                s_assemblyResolvers[appId] = Resolver;

            }

            /// <summary>
            /// Deactivates and forgets this domain's resolver, so a later Setup call redoes the
            /// server lookup. Does nothing if none was installed.
            /// </summary>
            internal static void Remove()
            {
                int appId = AppDomain.CurrentDomain.Id;

                if (s_assemblyResolvers.ContainsKey(appId) == false)
                    return;

                SPCAssemblyResolver Resolver = s_assemblyResolvers[appId];

                Resolver.DeActivate();

                s_assemblyResolvers.Remove(appId);

            }

        }
    }
}

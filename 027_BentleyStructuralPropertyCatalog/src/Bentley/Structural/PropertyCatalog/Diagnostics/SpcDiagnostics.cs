/*
 * Gathers a text report about the property catalog client and sends it line by line through the
 * OnDiagnosticsMessage event. RunDiagnostics is the single public entry point. It first reports
 * the client assembly and its local DLL cache, either in-process or through SpcDllDiag in a
 * temporary AppDomain. It then lists every registered client connection with its error stack, and
 * finally queries the Windows service and the server for version, catalog versions and cultures.
 * Each stage turns its exceptions into messages instead of throwing, so a caller gets one report
 * even when the service is missing or unreachable.
 */
using System;
using System.Collections.Generic;
using Bentley.Structural.PropertyCatalog.Client;
using System.Reflection;
using System.IO;

using System.ServiceProcess;

namespace Bentley.Structural.PropertyCatalog.Diagnostics
{
    public class SpcDiagnostics
    {
        /// <summary>
        /// When true, RunDiagnostics uses SpcDllDiag in a separate AppDomain, which also loads each
        /// cached DLL and lists its references. The default false path only lists cached file
        /// names.
        /// </summary>
        public bool RunLoadDCachedDLLDiag = false;

        public delegate void DiagnosticsMessageHandler(string msg);
        public event DiagnosticsMessageHandler OnDiagnosticsMessage;

        /// <summary>
        /// Messages raised while no handler is attached are dropped, so subscribe before calling
        /// RunDiagnostics.
        /// </summary>
        public void RaiseDiagnosticsMessage(string msg)
        {
            if (OnDiagnosticsMessage != null)
                OnDiagnosticsMessage(msg);
        }



        private void RunServerDiagnostics()
        {
            
            ServiceController sc = null;
            SpcAdminClient spcClient = null;
            try
            {
                // Reading Status for a service name that isn't installed throws; that lands in the
                // outer catch below and is reported as message plus stack trace.
                sc = new ServiceController("Bentley Property Catalog Service");
                RaiseDiagnosticsMessage("Spc Service Status : " + sc.Status.ToString());

                spcClient = new SpcAdminClient();
                // The inner try keeps a connection or query failure apart from the service lookup,
                // so the service status already reported stays in the output.
                try
                {
                    spcClient.Connect();

                    RaiseDiagnosticsMessage("Server Version : " + spcClient.GetSPCServerVersion());

                    RaiseDiagnosticsMessage("Available Catalog Versions : ");
                    string[] versions = spcClient.GetAllAvailableCatalogVersions();
                    // Each catalog version is followed by its own culture list, which gives a
                    // two-level indented listing.
                    foreach (string iVersion in versions)
                    {
                        RaiseDiagnosticsMessage("----> " + iVersion);

                        RaiseDiagnosticsMessage("----> Available cultures : ");
                        string[] cultures = spcClient.GetAllAvailableCultures(iVersion);
                        foreach (string culture in cultures)
                        {
                            RaiseDiagnosticsMessage("---------> " + culture);
                        }
                    }
                    spcClient.Close();
                }
                catch (Exception ex)
                {
                    RaiseDiagnosticsMessage(ex.Message);
                    RaiseDiagnosticsMessage(ex.StackTrace);
                }                
            }
            catch (Exception ex1)
            {
                RaiseDiagnosticsMessage(ex1.Message);
                RaiseDiagnosticsMessage(ex1.StackTrace);
            }
        }

        private void RunClientDllDiagnostics(string appName)
        {           
            // The executing assembly is the one that holds this class, so its version selects the
            // versioned cache folder below.
            string curAssemblyVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            RaiseDiagnosticsMessage("Loaded SPC Client Assembly : " + Assembly.GetExecutingAssembly().FullName);
            System.Diagnostics.FileVersionInfo fv = System.Diagnostics.FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            RaiseDiagnosticsMessage("Loaded SPC Client File Version : " + fv.FileVersion);
            //retrieve the referenced assemblies
            AssemblyName[] referencedAssemblies = Assembly.GetExecutingAssembly().GetReferencedAssemblies();

            // Display each name and the version of each assembly.
            foreach (AssemblyName assembly in referencedAssemblies)
            {
                RaiseDiagnosticsMessage("-------> " + assembly.ToString());
            }

            //print details of all local cached assemblies. this will give the version numbers of all DLLs that has referenced the SPC.
            string localAppDataDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // Makes sure there is a trailing separator before the fixed subpath is appended.
            if (localAppDataDir[localAppDataDir.Length - 1] != '\\')
                localAppDataDir += "\\";

            string cacheDirectory = localAppDataDir + "Bentley\\SPCCache\\" + appName + "\\" + curAssemblyVersion + "\\";
            RaiseDiagnosticsMessage("Cache Directory : " + cacheDirectory);

            // A missing folder ends the report early; the Assembly subfolder is only checked when
            // the cache folder exists.
            if (!Directory.Exists(cacheDirectory))
            {
                RaiseDiagnosticsMessage("Cache Directory does not exists, will be created at the time of initialization");
                return;
            }

            string assemblyCacheDirectory = cacheDirectory + "Assembly\\";
            RaiseDiagnosticsMessage("Assembly Cache Directory : " + assemblyCacheDirectory);

            if (!Directory.Exists(assemblyCacheDirectory))
            {
                RaiseDiagnosticsMessage("Assembley Cache Directory does not exists, will be created at the time of initialization");
                return;
            }

            // Only file names are listed here; the files aren't loaded, unlike the AppDomain path
            // in SpcDllDiag.
            string[] assemblyDLLs = Directory.GetFiles(assemblyCacheDirectory, "*.dll");
            
            RaiseDiagnosticsMessage("List of cache files .....");

            foreach (string dll in assemblyDLLs)
            {
                RaiseDiagnosticsMessage(Path.GetFileName(dll));
            }
        }

        private void RunConnectionDiagnostics()
        {
            string msg;
            // The count covers every entry the connection registry returns, whatever its state.
            Dictionary<string, SpcClientInfo> connList = SpcConnection.GetConnections();
            msg = "No Of SPC Clients [Active / Inactive]: " + connList.Count.ToString();
            RaiseDiagnosticsMessage(msg);

            foreach (SpcClientInfo clientInfo in connList.Values)
            {
                RaiseDiagnosticsMessage("======== Client Info start =======");

                msg = "Client ID : " + clientInfo.ID;
                RaiseDiagnosticsMessage(msg);

                msg = "Client App : " + clientInfo.AppName;
                RaiseDiagnosticsMessage(msg);

                msg = "Requested Culture : " + clientInfo.Culture;
                RaiseDiagnosticsMessage(msg);

                msg = "Engineering Convention : " + clientInfo.EngineeringConventionID;
                RaiseDiagnosticsMessage(msg);

                msg = "Fixed Unit Mode : " + clientInfo.IsFixedUnitMode().ToString();
                RaiseDiagnosticsMessage(msg);

                msg = "No of Errors in Stack : " + clientInfo.ErrorStack.ErrorCount.ToString();
                RaiseDiagnosticsMessage(msg);

                msg = "No of Warnings in Stack : " + clientInfo.ErrorStack.WarningCount.ToString();
                RaiseDiagnosticsMessage(msg);

                // Each entry prints as type, code and message, after the summary counts above.
                foreach (SpcError err in clientInfo.ErrorStack.ErrorsAndWarnings)
                {
                    msg = "---------->" + err.ErrorType.ToString() + " : " + err.ErrorCode + " : " + err.ErrorMessage;
                    RaiseDiagnosticsMessage(msg);
                }


                RaiseDiagnosticsMessage("======== Client Info end =======");
            }
        }

        /// <summary>
        /// Runs the three stages in a fixed order: DLL and cache, then connections, then server. A
        /// failure that escapes a stage skips the stages after it and is reported with its message
        /// only.
        /// </summary>
        public void RunDiagnostics(string appName)
        {
            //dll want to run the diagnostics from cache without influence of the load anomaly
            try
            {
                if (RunLoadDCachedDLLDiag)
                {
                    // Loading cached DLLs into a separate domain lets AppDomain.Unload drop them
                    // again afterwards, since an assembly loaded into a domain stays loaded until
                    // that domain is unloaded.
                    AppDomain ad2 = AppDomain.CreateDomain("AD #2");
                    // SpcDllDiag derives from MarshalByRefObject, so this returns a proxy and the
                    // call below runs inside the new domain; only the string array comes back.
                    SpcDllDiag spcDllDiagnostics = (SpcDllDiag)ad2.CreateInstanceAndUnwrap(
                                System.Reflection.Assembly.GetExecutingAssembly().GetName().ToString(), typeof(SpcDllDiag).FullName);

                    String[] msgs = spcDllDiagnostics.RunClientDllDiagnostics(appName);
                    foreach (String msg in msgs)
                        RaiseDiagnosticsMessage(msg);
                    AppDomain.Unload(ad2);
                }
                else
                    RunClientDllDiagnostics(appName);

                
                RunConnectionDiagnostics();
                RunServerDiagnostics();
            }
            catch (Exception ex)
            {
                RaiseDiagnosticsMessage("Internal Diagnostics Error : " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the four-part version of the assembly that contains this class.
        /// </summary>
        public static string GetSpcClientVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        public static string GetApiVersion()
        {
            return SpcConnection.s_ScoreAPIVersion;
        }
    }
}

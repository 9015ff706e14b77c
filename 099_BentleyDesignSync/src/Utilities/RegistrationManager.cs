using System.Collections.Generic;
using Microsoft.Win32;
using System.Diagnostics;
using System;
using System.IO;
using System.Reflection;

namespace Bentley.DesignSync.Utilities
{
    //! Class utility to handle registrations of DesignSync applications.
    public class RegistrationManager
    {
        /// <summary>
        /// Determines if the process is a UstationBased Process such as Designer or other Microstation based application
        /// </summary>
        public static bool IsUstationBasedProcess
        {
            get
            {
                if (!s_IsMicrostationBasedProc.HasValue)
                {
                    s_IsMicrostationBasedProc = new Nullable<bool>(IsMicrostatioBasedProc());
                }
                return s_IsMicrostationBasedProc.Value;
            }
        }

        /// <summary>
        /// Registration manager handles the path resolution for the DesignSync processes
        /// This handles types resolution for managed assemblies in PW and PWSA
        /// </summary>
        static RegistrationManager()
        {
            s_selfInstance = new RegistrationManager();
            s_resolverPath = new List<string>();
            // The resolver is hooked once for each AppDomain, in the static constructor, so it is
            // active as soon as any member of this class is first used.
            System.AppDomain.CurrentDomain.AssemblyResolve += s_selfInstance.CurrentDomain_TypeResolve;
        }

        private RegistrationManager()
        {
        }

        /// <summary>
        /// Function to handles assembly resolution in a managed process. This is necessary if the PW is installed
        /// in a location different than the process exe.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private Assembly CurrentDomain_TypeResolve(object sender, ResolveEventArgs args)
        {
            // ensure that paths are registered
            if (s_resolverPath.Count == 0)
            {
                // Probe paths are filled lazily on the first failed resolution. If no registry
                // path exists, they are looked up again on every request.
                PushPWPath();
            }

            // Paths are tried in the order they were added, and the first match wins. In each
            // folder a .dll is preferred over an .exe.
            foreach (string path in s_resolverPath)
            {
                ParsedAssemblyName resolveRequestEntry = new ParsedAssemblyName(args.Name);
                string pathOfAssembly = Path.Combine(path, resolveRequestEntry.TextName);
                string completeAssemblePath = String.Empty;
                if (!File.Exists(pathOfAssembly + ".dll"))
                {
                    if (!File.Exists(pathOfAssembly + ".exe"))
                    {
                        continue;
                    }
                    else
                    {
                        completeAssemblePath = pathOfAssembly + ".exe";
                    }
                }
                else
                {
                    completeAssemblePath = pathOfAssembly + ".dll";
                }
                try
                {
                    Assembly loadedAssembly = Assembly.LoadFrom(completeAssemblePath);
                    return loadedAssembly;
                }
                catch
                {
                    // A load failure propagates instead of moving on to the next folder.
                    throw;
                }
            }
            // Returning null lets the runtime's normal resolution failure happen.
            return null;
        }

        /// <summary>
        /// Adds a path to the list of paths to use for assembly resolution
        /// </summary>
        /// <param name="path"></param>
        public static void AddAssemblyResolverPath(string path)
        {
            // Folders that do not exist are ignored. Paths are stored in full form so the same
            // folder cannot be added twice under different spellings.
            if(!Directory.Exists(path))
                return;

            string fullPath = Path.GetFullPath(path);
            if (!s_resolverPath.Contains(fullPath))
                s_resolverPath.Add(fullPath);
        }

        /// <summary>
        /// Determine the PWPATH and push to the managed part and native part:
        /// 1st the PW 08.11 PATH from past
        /// PW 08.11 bin
        /// 08.11 ....Explorer
        /// Note: Prioritize 8.11 over 9.2 for DesignSync.
        /// 
        /// Ref, Design Sync One Click installer pushes registry for 9.2.2 thru MSI and the incremental patch that we supply is node incremental
        /// to the MSI, so we need following code to prioritize 8.11 paths
        /// </summary>
        public static void PushPWPath()
        {
            // try to resolve via the 08.11 paths this is set by the one-click installer
            string fuec811Path = GetPWPathFromCurrentLogic(false);
            if (!String.IsNullOrEmpty(fuec811Path))
            {
                AddAssemblyResolverPath(fuec811Path);
                AddToProcessPath(fuec811Path);
            }

            // try to resolve via 08.11 ..... special key added by DesignSync installation
            string fuec811MergePath = GetPWPathFromCurrentLogic(true);
            if (!String.IsNullOrEmpty(fuec811MergePath))
            {
                AddAssemblyResolverPath(fuec811MergePath);
                AddToProcessPath(fuec811MergePath);
            }

            // try to resolve via the 08.11 Explorer path
            string explorerPath = GetPWPathExplorerPath();
            if (!String.IsNullOrEmpty(explorerPath))
            {
                AddAssemblyResolverPath(explorerPath);
                AddToProcessPath(explorerPath);
            }
        }

        /// <summary>
        /// Add a path to the PATH environment variable of the process.
        /// </summary>
        /// <param name="path"></param>
        private static void AddToProcessPath(string path)
        {
            try
            {
                string processEnvironmentPaths = System.Environment.GetEnvironmentVariable("PATH", System.EnvironmentVariableTarget.Process);
                if (!String.IsNullOrEmpty(path))
                {
                    bool isPathPresent = false;
                    string fullPath = Path.GetFullPath(path);
                    string[] delArray = { ";" };
                    // Assumes PATH is set. A null value throws, and that is rethrown as
                    // ArgumentException.
                    string[] paths = processEnvironmentPaths.Split(delArray, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string tempPath in paths)
                    {
                        if (!String.IsNullOrEmpty(tempPath))
                        {
                            string fullPathString = Path.GetFullPath(tempPath);
                            // An ordinal, case-sensitive comparison, so the same folder written in
                            // a different case gets appended again.
                            if (fullPathString.CompareTo(fullPath) == 0)
                            {
                                isPathPresent = true;
                                break;
                            }
                        }
                    }
                    if (!isPathPresent)
                    {
                        string newPath = processEnvironmentPaths + ";" + fullPath;
                        // This call with no target changes only this process's PATH, so native
                        // DLLs in these folders can be loaded here.
                        System.Environment.SetEnvironmentVariable("PATH", newPath);
                    }
                }
            }
            catch (Exception e)
            {
                throw new ArgumentException(e.ToString());
            }
        }

        /// <summary>
        /// Get the PW Explorer 08.11 bin path from the registry.
        /// </summary>
        /// <returns></returns>
        private static string GetPWPathExplorerPath()
        {
            string pwPath = String.Empty;
            RegistryKey bentleyRootKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Bentley\ProjectWise Explorer");
            if (bentleyRootKey != null)
            {
                RegistryKey key = bentleyRootKey.OpenSubKey("08.11");
                if (key != null)
                {
                    // When the Path value is missing it falls back to "C:\", which gives
                    // "C:\bin\". That fallback assumes the stored value ends with a separator.
                    pwPath = Path.GetFullPath(key.GetValue(@"Path", @"C:\").ToString());
                    pwPath += @"bin\";
                }
            }
            return pwPath;
        }

        /// <summary>
        /// Get the PW path from newer 08.11 logic in registry.
        /// </summary>
        /// <param name="mergeModuleLogic"></param>
        /// <returns></returns>
        private static string GetPWPathFromCurrentLogic(bool mergeModuleLogic)
        {
            string pwPath = String.Empty;
            RegistryKey bentleyRootKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Bentley\ProjectWise");
            if (bentleyRootKey != null)
            {
                RegistryKey key = bentleyRootKey.OpenSubKey("08.11");
                if (key != null)
                {
                    if (mergeModuleLogic)
                    {
                        pwPath = Path.GetFullPath(key.GetValue(@"ClientLibraries", @"C:\").ToString());
                    }
                    else
                    {
                        pwPath = Path.GetFullPath(key.GetValue(@"Path", @"C:\").ToString());
                        pwPath += @"bin\";
                    }
                }
            }
            return pwPath;
        }

        private class ParsedAssemblyName
        {
            public string TextName;
            public string Culture
            {
                get
                {
                    return m_culture;
                }
            }

            public string ProcessorArchitecture
            {
                get
                {
                    return m_processorArchitecture;
                }
            }

            public string PublicKeyToken
            {
                get
                {
                    return m_publicKeyToken;
                }
            }

            public string Version
            {
                get
                {
                    return m_version;
                }
            }

            public ParsedAssemblyName(string displayName)
            {
                string[] expressions = displayName.Split(",".ToCharArray());
                TextName = expressions[0];

                char[] equalDelmiter = "=".ToCharArray();
                for (int i = 1; i < expressions.Length; i++)
                {
                    string[] attributes = expressions[i].Split(equalDelmiter);
                    string attribName = attributes[0].Trim();
                    // Any part without '=' makes attributes[1] throw IndexOutOfRangeException.
                    string attributeValue = attributes[1].Trim();
                    if (0 == string.Compare("PublicKeyToken", attribName, true))
                    {
                        m_publicKeyToken = attributeValue;
                    }
                    else if (0 == string.Compare("Culture", attribName, true))
                    {
                        m_culture = attributeValue;
                    }
                    else if (0 == string.Compare("Version", attribName, true))
                    {
                        m_version = attributeValue;
                    }
                    else if (0 == string.Compare("ProcessorArchitecture", attribName, true))
                    {
                        m_processorArchitecture = attributeValue;
                    }
                }
            }

            public override string ToString()
            {
                string result = string.Copy(TextName);
                if (Culture != null)
                {
                    result = string.Format("{0}, Culture={1}", result, Culture);
                }
                if (PublicKeyToken != null)
                {
                    result = string.Format("{0}, PublicKeyToken={1}", result, PublicKeyToken);
                }
                if (Version != null)
                {
                    result = string.Format("{0}, Version={1}", result, Version);
                }
                if (ProcessorArchitecture != null)
                {
                    result = string.Format("{0}, ProcessorArchitecture={1}", result, ProcessorArchitecture);
                }

                return result;
            }

            private string m_culture;
            private string m_processorArchitecture;
            private string m_publicKeyToken;
            private string m_version;
        }

        /// <summary>
        /// Determines if this is a microstation based process
        /// </summary>
        /// <returns></returns>
        private static bool IsMicrostatioBasedProc()
        {
            Process currentProc = Process.GetCurrentProcess();
            ProcessModuleCollection modules = currentProc.Modules;
            foreach (ProcessModule module in modules)
            {
                // The process counts as hosted when ustation.dll is loaded. The answer is cached
                // in IsUstationBasedProcess, so a later load of that module is never seen.
                if (module.ModuleName.Trim().Equals("ustation.dll", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        private static RegistrationManager s_selfInstance;
        private static bool? s_IsMicrostationBasedProc;
        private static List<string> s_resolverPath;
    }
}

/*
 * Resolves assemblies the runtime could not bind on its own by hooking AppDomain.AssemblyResolve.
 * ParsedAssemblyName splits a display name into a simple name plus optional culture, public key
 * token, version and processor architecture, and IsMatch treats any part missing on either side as
 * a wildcard. When the event fires, IsmAssemblyResolver parses the requested name and returns an
 * already loaded assembly that matches. Otherwise it scans its search directories, in the order
 * they were added, for a matching .dll or .exe. An activation count decides when the handler is
 * attached or detached, and one lock guards the count, the path list and each resolve.
 */
namespace Bentley.Structural.Ism.EntryPoint_1_0
{
    using System;
    using System.Reflection;
    using System.IO;
    using System.Globalization;
    using System.Collections.Generic;

    /// <summary>
    /// Holds the parts of an assembly display name as raw strings; any part absent from the input
    /// stays null, which IsMatch and ToString rely on.
    /// </summary>
    internal class ParsedAssemblyName
    {
        private string m_culture;
        private string m_publicKeyToken;
        private string m_version;
        private string m_processorArchitecture;
        private string m_textName; // assembly name without version, culture and public key token

        public string Culture { get { return m_culture; } }
        public string PublicKeyToken { get { return m_publicKeyToken; } }
        public string Version { get { return m_version; } }
        public string ProcessorArchitecture { get { return m_processorArchitecture; } }
        public string TextName { get { return m_textName; } }

        public ParsedAssemblyName (string displayName)
        {
            // In case of GAC MSIL, ISM dlls are regular assembly names : "Bentley.Structural.Ism.ApiImp, Version=X.Y.Z.W, Culture=neutral, PublicKeyToken=..., ProcessorArchitecture=MSIL"
            // In case of GAC x64 prerequesites, ISM dlls are full path name : "F:\ISM_1_7_1_1\x64\Bentley.Structural.Ism.ApiImp.dll"
            //  String.Split(char) will keep the full path name unchanged, ignoring the comma character.

            char[] splitChar = { ',' };
            string[] partsOfName = displayName.Split(splitChar);
            m_textName = partsOfName[0];

            char[] equalChar = { '=' };

            // Starts at 1 because part 0 is always the simple name.
            for (int i = 1; i < partsOfName.Length; i++)
            {
                string[] keyValue = partsOfName[i].Split(equalChar); // Something like PublicKeyToken=esxw324ae

                string key = keyValue[0].Trim();
                string value = keyValue[1].Trim();

                // Keys are matched case-insensitively against the property names, so
                // "publickeytoken" and "PublicKeyToken" both set the token. Unrecognised keys are
                // ignored, and a repeated key keeps the last value.
                if (string.Compare(nameof(this.PublicKeyToken), key, true, CultureInfo.InvariantCulture) == 0)
                {
                    m_publicKeyToken = value;
                }
                else if (string.Compare(nameof(this.Culture), key, true, CultureInfo.InvariantCulture) == 0)
                {
                    m_culture = value;
                }
                else if (string.Compare(nameof(this.Version), key, true, CultureInfo.InvariantCulture) == 0)
                {
                    m_version = value;
                }
                else if (string.Compare(nameof(this.ProcessorArchitecture), key, true, CultureInfo.InvariantCulture) == 0)
                {
                    m_processorArchitecture = value;
                }
            }
        }

        public override string ToString()
        {
            string s = this.TextName;

            if (this.Culture != null)
            {
                s = string.Format("{0}, {1}={2}", s, nameof(this.Culture), this.Culture);
            }

            if (this.PublicKeyToken != null)
            {
                s = string.Format("{0}, {1}={2}", s, nameof(this.PublicKeyToken), this.PublicKeyToken);
            }

            if (this.Version != null)
            {
                s = string.Format("{0}, {1}={2}", s, nameof(this.Version), this.Version);
            }

            if (this.ProcessorArchitecture != null)
            {
                s = string.Format("{0}, {1}={2}", s, nameof(this.ProcessorArchitecture), this.ProcessorArchitecture);
            }

            return s;
        }

        // Returns whether this assembly name is satisfied by another assembly name (which may have some missing parts)
        public bool IsMatch (ParsedAssemblyName name2Test)
        {
            if (null != name2Test)
            {
                if (string.Compare(this.TextName, name2Test.TextName, true, CultureInfo.InvariantCulture) == 0)
                {
                    if ((null == this.Culture) || (null == name2Test.Culture) || (string.Compare(this.Culture, name2Test.Culture, true, CultureInfo.InvariantCulture) == 0))
                    {
                        if ((null == this.PublicKeyToken) || null == name2Test.PublicKeyToken || (0 == string.Compare(this.PublicKeyToken, name2Test.PublicKeyToken, true, CultureInfo.InvariantCulture)))
                        {
                            if ((null == this.Version) || null == name2Test.Version || (0 == string.Compare(this.Version, name2Test.Version, true, CultureInfo.InvariantCulture)))
                            {
                                if ((null == this.ProcessorArchitecture) || null == name2Test.ProcessorArchitecture || (0 == string.Compare(this.ProcessorArchitecture, name2Test.ProcessorArchitecture, true, CultureInfo.InvariantCulture)))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }
    }

    /// <summary>
    /// An AssemblyResolver for assemblies required by the ISM, especially the ISM User API Implementation assembly.
    /// Specific search paths can be added if a respective .NET environment configuration is not possible or convenient.
    /// 
    /// For debugging/diagnostics transparency, log messages are traced with System.Diagnostics.Trace,
    /// which enables output in the Output window of Visual Studio.
    /// </summary>
    internal class IsmAssemblyResolver
    {
        /// <summary>
        /// Created lazily by DefaultResolver. Its activation is managed only there, so Activate and
        /// DeActivate refuse it.
        /// </summary>
        static IsmAssemblyResolver s_defaultAssemblyResolver;

        /// <summary>
        /// Guards the activation count, the search path list and the whole of each resolve.
        /// </summary>
        private object m_lock;
        /// <summary>
        /// Kept as one delegate instance so that the later -= removes exactly the handler that +=
        /// attached.
        /// </summary>
        private ResolveEventHandler m_assemblyResolveEventHandler;
        /// <summary>
        /// The number of outstanding activations. The handler is attached to the current AppDomain
        /// only while this is positive.
        /// </summary>
        int m_activationCount;
        /// <summary>
        /// Directories are searched in insertion order, and the first matching file wins.
        /// </summary>
        private IList<string> m_searchPaths;

        public IsmAssemblyResolver()
        {
            m_lock = new object();
            m_activationCount = 0;
            m_searchPaths = new List<string>();
            m_assemblyResolveEventHandler = new ResolveEventHandler(AssemblyResolveEventHandler);
        }

        public static IsmAssemblyResolver DefaultResolver()
        {
            // On first use, creates the shared resolver and activates it once. This check is not
            // inside a lock.
            if (s_defaultAssemblyResolver == null)
            {
                s_defaultAssemblyResolver = new IsmAssemblyResolver();
                s_defaultAssemblyResolver.InternalActivate();
            }

            return s_defaultAssemblyResolver;
        }

        private void InternalActivate()
        {
            lock (m_lock)
            {
                ++m_activationCount;
                // Only the transition from 0 to 1 subscribes, so repeated activations do not
                // attach duplicate handlers.
                if (m_activationCount == 1)
                {
                    AppDomain.CurrentDomain.AssemblyResolve += m_assemblyResolveEventHandler;
                }
            }
        }

        private void InternalDeActivate()
        {
            lock (m_lock)
            {
                --m_activationCount;
                if (m_activationCount == 0)
                {
                    AppDomain.CurrentDomain.AssemblyResolve -= m_assemblyResolveEventHandler;
                }

                // The check runs after the decrement, so an extra DeActivate leaves the count
                // negative as well as throwing.
                if (m_activationCount < 0)
                {
                    throw new Exception("IsmAssemblyResolver DeActivate called more times than Activate");
                }
            }
        }

        public void Activate()
        {
            if (this == s_defaultAssemblyResolver)
            {
                throw new Exception("IsmAssemblyResolver.Activate cannot be called for the DefaultResolver.");
            }

            InternalActivate();
        }

        public void DeActivate()
        {
            if (this == s_defaultAssemblyResolver)
            {
                throw new Exception("IsmAssemblyResolver.Activate cannot be called for the DefaultResolver.");
            }

            InternalDeActivate();
        }

        public void AddSearchPath(string fullPath)
        {
            lock (m_lock)
            {
                if (null == fullPath)
                {
                    throw new Exception("Cannot add null search path");
                }

                // Duplicate paths are not filtered; a directory added twice is scanned twice.
                m_searchPaths.Add(fullPath);
            }
        }

        public void RemoveSearchPath(string fullPath)
        {
            lock (m_lock)
            {
                if (null == fullPath)
                {
                    throw new Exception("Cannot remove null search path");
                }

                // List.Remove drops only the first equal entry and does nothing if the path is
                // absent.
                m_searchPaths.Remove(fullPath);
            }
        }

        /// <summary>
        /// This AssemblyResolveEventHandler is called when Microsoft .NET framework cannot automatically resolve an assembly
        /// </summary>
        private Assembly AssemblyResolveEventHandler (object sender, ResolveEventArgs args)
        {
            // Monitor locks are reentrant, so a nested resolve raised on this thread while loading
            // does not deadlock.
            lock (m_lock)
            {
                ParsedAssemblyName desiredAssemblyName = new ParsedAssemblyName(args.Name);

                // Check if the assembly is already in the assembly resolver's domain
                Assembly assembly = FindLoadedAssembly(desiredAssemblyName);

                if (null != assembly)
                {
                    return assembly;
                }

                // Returning null from an AssemblyResolve handler tells the runtime this resolver
                // could not supply the assembly.
                return LoadAssembly(desiredAssemblyName);
            }
        }

        /// <summary>
        /// Tries to find an already loaded assembly with this name
        /// </summary>
        /// <returns>null if not found</returns>
        private Assembly FindLoadedAssembly (ParsedAssemblyName desiredAssemblyName)
        {
            AppDomain domain = AppDomain.CurrentDomain;
            // Returns the first loaded assembly whose full name satisfies IsMatch, in the order
            // GetAssemblies reports them.
            foreach (Assembly assemblyInAppDomain in domain.GetAssemblies())
            {
                ParsedAssemblyName assemblyNameInAppDomain = new ParsedAssemblyName(assemblyInAppDomain.FullName);
                if (assemblyNameInAppDomain.IsMatch(desiredAssemblyName))
                {
                    return assemblyInAppDomain;
                }
            }
            return null;
        }

        /// <summary>
        /// Tries to load an assembly with this name
        /// </summary>
        /// <returns>null if it fails to load the assembly</returns>
        private Assembly LoadAssembly (ParsedAssemblyName parsedAssemblyName)
        {
            string exeFileName = parsedAssemblyName.TextName + ".exe";
            string dllFileName = parsedAssemblyName.TextName + ".dll";

            for (int iS = 0; iS < m_searchPaths.Count; iS++)
            {
                string dirPath = m_searchPaths[iS];

                if (Directory.Exists(dirPath))
                {
                    // Get all assemblies in directory
                    foreach (string filePath in Directory.GetFiles(dirPath))
                    {
                        // Only a file named exactly TextName + ".dll" or ".exe" is considered,
                        // compared ignoring case.
                        string fileName = Path.GetFileName(filePath);

                        // Get the assembly files only
                        if (0 == string.Compare(exeFileName, fileName, true, CultureInfo.InvariantCulture) || 0 == string.Compare(dllFileName, fileName, true, CultureInfo.InvariantCulture))
                        {
                            try
                            {
                                // GetAssemblyName reads the file's identity without loading it. It
                                // throws for files that are not managed assemblies, which the
                                // catch below skips.
                                AssemblyName parsedNameOfAssemblyInDir = AssemblyName.GetAssemblyName(filePath);
                                ParsedAssemblyName assemblyNameInDir = new ParsedAssemblyName(parsedNameOfAssemblyInDir.FullName);
                                // A file whose culture, token, version or architecture conflicts
                                // with the request is skipped, and the scan moves on to the next
                                // file.
                                if (!assemblyNameInDir.IsMatch(parsedAssemblyName))
                                {
                                    continue;
                                }
                            }
                            catch (Exception)
                            {
                                continue;
                            }

                            // Load it into the domain
                            Assembly loadedAssembly = Assembly.LoadFrom(filePath);
                            return loadedAssembly;
                        }
                    }
                }
            }

            // Reached when no directory held a matching file; the failure is only traced, not
            // thrown.
            System.Diagnostics.Trace.WriteLine("IsmAssemblyResolver failed to find \"" + parsedAssemblyName.TextName + "\"");
            return null;
        }
    }
}

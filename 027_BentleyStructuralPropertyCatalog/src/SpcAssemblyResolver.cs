using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Diagnostics;
using System.Globalization;

namespace Bentley.Structural.PropertyCatalog.Client
{
    internal class ParsedAssemblyName
    {
        private string m_culture;
        private string m_publicKeyToken;
        private string m_version;
        private string m_processorArchitecture;
        private string m_textName;

        public string Culture { get { return m_culture; } }
        public string PublicKeyToken { get { return m_publicKeyToken; } }
        public string Version { get { return m_version; } }
        public string ProcessorArchitecture { get { return m_processorArchitecture; } }
        public string TextName { get { return m_textName; } }

        public ParsedAssemblyName(string displayName)
        {
            char[] separators = { ',' };
            string[] parts = displayName.Split(separators);

            m_textName = parts[0];

            char[] equalSeparator = { '=' };

            for (int i = 1; i < parts.Length; ++i)
            {
                string[] nameValue = parts[i].Split(equalSeparator);
                string name = nameValue[0].Trim();
                string value = nameValue[1].Trim();

                if (0 == string.Compare("PublicKeyToken", name, true,
                    CultureInfo.InvariantCulture))
                {
                    m_publicKeyToken = value;
                }
                else if (0 == string.Compare("Culture", name, true,
                    CultureInfo.InvariantCulture))
                {
                    m_culture = value;
                }
                else if (0 == string.Compare("Version", name, true,
                    CultureInfo.InvariantCulture))
                {
                    m_version = value;
                }
                else if (0 == string.Compare("ProcessorArchitecture", name, true, CultureInfo.InvariantCulture))
                {
                    m_processorArchitecture = value;
                }
            }
        }

        public override string ToString()
        {
            // Rebuilds a display name in a fixed order (Culture, PublicKeyToken, Version,
            // ProcessorArchitecture), leaving out any field that is null.
            string str = TextName;
            if (Culture != null)
            {
                str = string.Format("{0}, Culture={1}", str, Culture);
            }
            if (PublicKeyToken != null)
            {
                str = string.Format("{0}, PublicKeyToken={1}", str, PublicKeyToken);
            }
            if (Version != null)
            {
                str = string.Format("{0}, Version={1}", str, Version);
            }
            if (ProcessorArchitecture != null)
            {
                str = string.Format("{0}, ProcessorArchitecture={1}", str, ProcessorArchitecture);
            }
            return str;
        }

        public bool IsMatch(ParsedAssemblyName name2Test)
        {
            if (name2Test != null)
            {
                if (0 == string.Compare(this.TextName, name2Test.TextName, true, CultureInfo.InvariantCulture))
                {
                    if ((this.Culture == null) ||
                        (name2Test.Culture == null) ||
                        (0 == string.Compare(this.Culture, name2Test.Culture, true, CultureInfo.InvariantCulture)))
                    {
                        if ((this.PublicKeyToken == null) ||
                            (name2Test.PublicKeyToken == null) ||
                            (0 == string.Compare(this.PublicKeyToken, name2Test.PublicKeyToken, true, CultureInfo.InvariantCulture)))
                        {
                            if ((this.Version == null) ||
                                (name2Test.Version == null) ||
                                (0 == string.Compare(this.Version, name2Test.Version, true, CultureInfo.InvariantCulture)))
                            {
                                if ((this.ProcessorArchitecture == null) ||
                                    (name2Test.ProcessorArchitecture == null) ||
                                    (0 == string.Compare(this.ProcessorArchitecture, name2Test.ProcessorArchitecture, true, CultureInfo.InvariantCulture)))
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

    internal class SPCAssemblyResolver
    {
        /// <summary>
        /// Created and activated by the first DefaultResolver call, then shared.
        /// </summary>
        private static SPCAssemblyResolver s_defaultAssemblyResolver = null;

        /// <summary>
        /// Guards the activation count and the search path list, and is held for the whole search
        /// in the resolve handler.
        /// </summary>
        private object m_lock;

        private ResolveEventHandler m_assemblyResolveEventHandler;

        /// <summary>
        /// Number of unmatched activations; the handler is attached while it is above zero.
        /// </summary>
        private int m_activationCount;

        /// <summary>
        /// Searched in insertion order; duplicates are allowed.
        /// </summary>
        private IList<String> m_searchPaths;

        public SPCAssemblyResolver()
        {
            this.m_lock = new object();
            this.m_activationCount = 0;
            this.m_searchPaths = new List<string>();
            this.m_assemblyResolveEventHandler = new
                ResolveEventHandler(this.AssemblyResolveEventHandler);
        }

        public static SPCAssemblyResolver DefaultResolver()
        {
            if (s_defaultAssemblyResolver == null)
            {
                // The default instance is activated once here and never through Activate, which it
                // rejects.
                s_defaultAssemblyResolver = new SPCAssemblyResolver();
                s_defaultAssemblyResolver.InternalActivate();
            }
            return s_defaultAssemblyResolver;
        }

        private void InternalActivate()
        {
            lock (this.m_lock)
            {
                this.m_activationCount++;
                // Only the first activation attaches the handler, so several activations never add
                // it twice.
                if (m_activationCount == 1)
                {
                    AppDomain.CurrentDomain.AssemblyResolve += this.m_assemblyResolveEventHandler;
                }
            }
        }

        private void InternalDeActivate()
        {
            lock (this.m_lock)
            {
                this.m_activationCount--;
                // The handler is detached when the count returns to zero. A further call drops the
                // count below zero and throws, leaving the count negative.
                if (this.m_activationCount == 0)
                {
                    AppDomain.CurrentDomain.AssemblyResolve -= this.m_assemblyResolveEventHandler;
                }
                if (this.m_activationCount < 0)
                {
                    throw new Exception("SPCAssemblyResolver DeActivate called more times than Activate");
                }
            }
        }

        public void Activate()
        {
            // The default resolver stays active for the life of the application domain.
            if (this == s_defaultAssemblyResolver)
            {
                throw new Exception("SPCAssemblyResolver.Activate cannot be called for the DefaultResolver.");
            }
            this.InternalActivate();
        }

        public void DeActivate()
        {
            if (this == s_defaultAssemblyResolver)
            {
                throw new Exception("SPCAssemblyResolver.Activate cannot be called for the DefaultResolver.");
            }
            this.InternalDeActivate();
        }

        public void AddSearchPath(string fullPath)
        {
            lock (this.m_lock)
            {
                if (fullPath == null)
                {
                    throw new Exception("Cannot add null search path");
                }

                // Paths are not checked for existence here; directories that do not exist are
                // skipped during the search.
                m_searchPaths.Add(fullPath);
            }
        }

        public void RemoveSearchPath(string fullPath)
        {
            lock (this.m_lock)
            {
                if (fullPath == null)
                {
                    throw new Exception("Cannot remove null search path");
                }

                // Removes only the first matching entry, so a path added twice stays searched
                // once.
                m_searchPaths.Remove(fullPath);
            }
        }

        private Assembly AssemblyResolveEventHandler(object sender, ResolveEventArgs args)
        {
            // Holding the lock during the search makes concurrent path changes wait until
            // resolution finishes.
            lock (this.m_lock)
            {
                ParsedAssemblyName name = new ParsedAssemblyName(args.Name);

                Assembly foundAssembly = this.LoadAssembly(name);

                return foundAssembly;
            }
        }

        /// <summary>
        /// Returns the first file, in search path order, named TextName.exe or TextName.dll
        /// (ignoring case) whose assembly name matches the request. A file whose name cannot be
        /// read is skipped. When nothing matches it writes a trace line and returns null, leaving
        /// resolution to other handlers or to failure.
        /// </summary>
        private Assembly LoadAssembly(ParsedAssemblyName parsedAssemblyName)
        {
            string exeName = parsedAssemblyName.TextName + ".exe";
            string dllName = parsedAssemblyName.TextName + ".dll";

            //Search the search path for an assembly that matches the input name!
            for (int i = 0; i < m_searchPaths.Count; ++i)
            {
                string searchPath = m_searchPaths[i];
                if (Directory.Exists(searchPath))
                {
                    string[] files = Directory.GetFiles(searchPath);
                    for (int j = 0; j < files.Length; ++j)
                    {
                        string candidateFullPath = files[j];
                        string fileName = Path.GetFileName(candidateFullPath);
                        if ((0 == string.Compare(exeName, fileName, true,
                            CultureInfo.InvariantCulture))
                            || (0 == string.Compare(dllName, fileName, true,
                            CultureInfo.InvariantCulture)))
                        {
                            try
                            {
                                // Reading the name from the file does not load the assembly, so a
                                // mismatch costs no load.
                                AssemblyName foundAssemblyName = AssemblyName.GetAssemblyName(candidateFullPath);
                                ParsedAssemblyName foundParsedAssemblyName =
                                    new ParsedAssemblyName(foundAssemblyName.FullName);
                                if (!foundParsedAssemblyName.IsMatch(parsedAssemblyName))
                                {
                                    continue;
                                }
                            }
                            catch (Exception)
                            {
                                continue;
                            }

                            // Only a candidate that passed the name check reaches LoadFrom.
                            Assembly assembly = Assembly.LoadFrom(candidateFullPath);
                            return assembly;
                        }
                    }
                }
            }

            Trace.WriteLine("SPCAssemblyResolver failed to find \"" + parsedAssemblyName.TextName + "\"");

            return null;
        }
    }
}

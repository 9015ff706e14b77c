/*
 * Supplies the expression evaluator with a global "System" namespace of symbols and manages the
 * providers that publish symbols into each evaluation. ECGlobalSymbolProvider builds nested
 * contexts (DateTime, Environment, Math, Path, String) whose symbols bind names to static methods
 * or constant values, and it backs the String symbols with its own null-tolerant helpers.
 * ECSymbolProviderManager keeps a list of providers; for every evaluation it creates a fresh
 * context over a shared static context, lets each provider publish into it, runs the evaluator,
 * and then calls SymbolUsageComplete on each provider. Symbol documentation is read from embedded,
 * optionally deflated XML resources, localized through a resource manager, and can be rendered to
 * HTML with an embedded XSL stylesheet.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using System.Reflection;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Globalization;
using System.IO.Compression;
using System.Resources;

namespace Bentley.ECObjects.Expressions
    {
    public class ECGlobalSymbolProvider : IECSymbolProvider
        {
        #region IECSymbolProvider Members

        /// <summary>
        /// Provider names are matched case-insensitively by the manager, so this string is also the
        /// key that stops a second instance of this provider from being registered.
        /// </summary>
        public string Name
            {
            get
                {
                return "ECGlobalSymbolProvider";
                }
            }

        /// <summary>
        /// Writes one SymbolProvider element named after the file name of the executing assembly;
        /// its children are copied from the root of the SymbolsDoc.xml resource with tokens
        /// localized from LocalizableStrings, and the element is closed even if that resource is
        /// missing.
        /// </summary>
        public void DocumentSymbols(XmlTextWriter writer)
            {
            System.Reflection.Assembly assemblyContainingCode = Assembly.GetExecutingAssembly();

            writer.WriteStartElement("SymbolProvider");
            writer.WriteAttributeString("name", Path.GetFileName(assemblyContainingCode.Location));

            ECSymbolProviderManager.AddSymbolDocumentationFromResource(writer, "SymbolsDoc.xml", 
                                                "LocalizableStrings",
                                                assemblyContainingCode);

            writer.WriteEndElement();
            }

        /// <summary>
        /// A null requiredSymbolSets publishes every set; otherwise only the exact names listed
        /// ("System.DateTime", "System.Environment", "System.Math", "System.Path", "System.String")
        /// are published. For example, a collection holding only "System.Math" yields System.Math.*
        /// and nothing else. The "System" namespace is added to the current context only when at
        /// least one set was selected, and all contexts are rebuilt on each call.
        /// </summary>
        public void PublishSymbols(ref ECContext currentContext, object contextObject, StringCollection requiredSymbolSets)
            {
            bool foundInterestingSymbols = false;

            ECContext systemContext = new ECContext();
            NamespaceSymbol system = new NamespaceSymbol("System", systemContext);

            if (requiredSymbolSets == null || requiredSymbolSets.Contains("System.DateTime"))
                {
                PublishSystemDateTimeGlobals(systemContext);
                foundInterestingSymbols = true;
                }

            if (requiredSymbolSets == null || requiredSymbolSets.Contains("System.Environment"))
                {
                PublishSystemEnvironmentGlobals(systemContext);
                foundInterestingSymbols = true;
                }

            if (requiredSymbolSets == null || requiredSymbolSets.Contains("System.Math"))
                {
                PublishSystemMathGlobals(systemContext);
                foundInterestingSymbols = true;
                }

            if (requiredSymbolSets == null || requiredSymbolSets.Contains("System.Path"))
                {
                PublishSystemPathGlobals(systemContext);
                foundInterestingSymbols = true;
                }

            if (requiredSymbolSets == null || requiredSymbolSets.Contains("System.String"))
                {
                PublishSystemStringGlobals(systemContext);
                foundInterestingSymbols = true;
                }

            // Skipping the add when nothing matched keeps an empty "System" namespace from being
            // published into the caller's context.
            if (foundInterestingSymbols)
                {
                currentContext.AddSymbol(system);
                }
            }

        /// <summary>
        /// Nothing is published that needs cleanup, so there is nothing to release here.
        /// </summary>
        public void SymbolUsageComplete(StringCollection contextStrings)
            {
            }

        #endregion

        /// <summary>
        /// A null or empty name yields an empty string, but a name with no matching variable passes
        /// through to Environment.GetEnvironmentVariable, which returns null.
        /// </summary>
        static public string GetEnvironmentVariable(string envVar)
            {
            if (string.IsNullOrEmpty(envVar))
                return string.Empty;

            return System.Environment.GetEnvironmentVariable(envVar);
            }

        /// <summary>
        /// Publishes System.Environment symbols. UserName and CurrentDirectory are bound to the
        /// compiler-generated property getters (get_UserName, get_CurrentDirectory), so each use
        /// reads the current value; GetEnvironmentVariable is routed to the null-tolerant wrapper
        /// in this class instead of System.Environment.
        /// </summary>
        static void PublishSystemEnvironmentGlobals(ECContext systemContext)
            {
            ECContext env = new ECContext();
            NamespaceSymbol environment = new NamespaceSymbol("Environment", env);
            systemContext.AddSymbol(environment);

            TypeIdentifier sysEnvTypeId = new TypeIdentifier(typeof(System.Environment));
            TypeIdentifier globalProvTypeId = new TypeIdentifier(typeof(ECGlobalSymbolProvider));

            env.AddSymbol(new StaticMethodSymbol("UserName", sysEnvTypeId, "get_UserName"));
            env.AddSymbol(new StaticMethodSymbol("GetEnvironmentVariable", globalProvTypeId, "GetEnvironmentVariable"));
            env.AddSymbol(new StaticMethodSymbol("ExpandEnvironmentVariables", sysEnvTypeId, "ExpandEnvironmentVariables"));
            env.AddSymbol(new StaticMethodSymbol("CurrentDirectory", sysEnvTypeId, "get_CurrentDirectory"));
            }

        /// <summary>
        /// Every String symbol is bound to a static helper in this class rather than to
        /// System.String, so the expression name must match a public static method here; renaming
        /// one of those helpers breaks its symbol.
        /// </summary>
        static void PublishSystemStringGlobals(ECContext systemContext)
            {
            ECContext stringContext = new ECContext();
            NamespaceSymbol stringSymbol = new NamespaceSymbol("String", stringContext);
            systemContext.AddSymbol(stringSymbol);

            TypeIdentifier globalTypeId = new TypeIdentifier(typeof(ECGlobalSymbolProvider));

            stringContext.AddSymbol(new StaticMethodSymbol("Length", globalTypeId, "Length"));
            stringContext.AddSymbol(new StaticMethodSymbol("Compare", globalTypeId, "Compare"));
            stringContext.AddSymbol(new StaticMethodSymbol("CompareI", globalTypeId, "CompareI"));
            stringContext.AddSymbol(new StaticMethodSymbol("Substring", globalTypeId, "Substring"));
            stringContext.AddSymbol(new StaticMethodSymbol("ToLower", globalTypeId, "ToLower"));
            stringContext.AddSymbol(new StaticMethodSymbol("ToUpper", globalTypeId, "ToUpper"));
            stringContext.AddSymbol(new StaticMethodSymbol("Trim", globalTypeId, "Trim"));
            stringContext.AddSymbol(new StaticMethodSymbol("IndexOf", globalTypeId, "IndexOf"));
            stringContext.AddSymbol(new StaticMethodSymbol("LastIndexOf", globalTypeId, "LastIndexOf"));
            stringContext.AddSymbol(new StaticMethodSymbol("Contains", globalTypeId, "Contains"));
            stringContext.AddSymbol(new StaticMethodSymbol("ContainsI", globalTypeId, "ContainsI"));
            stringContext.AddSymbol(new StaticMethodSymbol("ToString", globalTypeId, "ToString"));
            stringContext.AddSymbol(new StaticMethodSymbol("Format", globalTypeId, "Format"));
            }

        /// <summary>
        /// Null becomes an empty string instead of the text of a null reference.
        /// </summary>
        static public string ToString(object val)
            {
            if(null == val)
                return string.Empty;
            return val.ToString();
            }
        /// <summary>
        /// Null counts as length zero, so expressions can test emptiness without a separate null
        /// check.
        /// </summary>
        static public int Length(string stringVal)
            {
            if (null == stringVal)
                return 0;
            return stringVal.Length;
            }
        /// <summary>
        /// A null source string reports -1, the same as "not found".
        /// </summary>
        static public int IndexOf(string stringVal, string token)
            {
            if (null == stringVal)
                return -1;
            return stringVal.IndexOf(token);
            }
        static public int LastIndexOf(string stringVal, string token)
            {
            if (null == stringVal)
                return -1;
            return stringVal.LastIndexOf(token);
            }
        static public bool Contains(string stringVal, string token)
            {
            if (null == stringVal)
                return false;
            return stringVal.IndexOf(token) >= 0;
            }
        /// <summary>
        /// Case-insensitive containment done by upper-casing both strings before searching; a null
        /// source string gives false.
        /// </summary>
        static public bool ContainsI(string stringVal, string token)
            {
            if (null == stringVal)
                return false;
            string strUpper = stringVal.ToUpper();
            string tokenUpper = null;
            
            if (null != token)
                tokenUpper = token.ToUpper();

            return strUpper.IndexOf(tokenUpper) >= 0;
            }
        /// <summary>
        /// Returns equality as a bool, not an ordering: two nulls are equal, one null is unequal,
        /// otherwise string.Compare (culture-sensitive, case-sensitive) must return zero.
        /// </summary>
        static public bool Compare(string string1Val, string string2Val)
            {
            if (null == string1Val && null == string2Val)
                return true;

            if (null == string1Val || null == string2Val)
                return false;
            
            return 0 == string.Compare(string1Val, string2Val);
            }
        /// <summary>
        /// Same null rules as Compare, but the final comparison ignores case, so "Abc" and "aBC"
        /// are equal.
        /// </summary>
        static public bool CompareI(string string1Val, string string2Val)
            {
            if (null == string1Val && null == string2Val)
                return true;

            if (null == string1Val || null == string2Val)
                return false;

            return 0 == string.Compare(string1Val, string2Val, true);
            }
        /// <summary>
        /// A length of -1 means "to the end": Substring("abcdef", 2, -1) gives "cdef", while
        /// Substring("abcdef", 2, 3) gives "cde". Other out-of-range values go straight to
        /// String.Substring. A null source gives an empty string.
        /// </summary>
        static public string Substring(string stringVal, int startIndex, int length)
            {
            if (null == stringVal)
                return string.Empty;

            if (-1 == length)
                return stringVal.Substring(startIndex);
            return stringVal.Substring(startIndex, length);
            }
        static public string ToLower(string stringVal)
            {
            if (null == stringVal)
                return string.Empty;
            return stringVal.ToLower();
            }
        static public string ToUpper(string stringVal)
            {
            if (null == stringVal)
                return string.Empty;
            return stringVal.ToUpper();
            }
        static public string Trim(string stringVal)
            {
            if (null == stringVal)
                return string.Empty;
            return stringVal.Trim();
            }
        /// <summary>
        /// The Format overloads take one to four arguments; each returns an empty string for a null
        /// format and otherwise defers to string.Format.
        /// </summary>
        static public string Format(string format, object arg0)
            {
            if (null == format)
                return string.Empty;
            return string.Format(format, arg0);
            }
        static public string Format(string format, object arg0, object arg1)
            {
            if (null == format)
                return string.Empty;
            return string.Format(format, arg0, arg1);
            }
        static public string Format(string format, object arg0, object arg1, object arg2)
            {
            if (null == format)
                return string.Empty;
            return string.Format(format, arg0, arg1, arg2);
            }
        static public string Format(string format, object arg0, object arg1, object arg2, object arg3)
            {
            if (null == format)
                return string.Empty;
            return string.Format(format, arg0, arg1, arg2, arg3);
            }
        /// <summary>
        /// Path symbols bind directly to System.IO.Path methods of the same name, so their
        /// behaviour on null or invalid paths is that of System.IO.Path.
        /// </summary>
        static void PublishSystemPathGlobals(ECContext systemContext)
            {
            ECContext path = new ECContext();
            NamespaceSymbol pathSymbol = new NamespaceSymbol("Path", path);
            systemContext.AddSymbol(pathSymbol);

            TypeIdentifier pathTypeId = new TypeIdentifier(typeof(System.IO.Path));

            path.AddSymbol(new StaticMethodSymbol("GetFileName", pathTypeId, "GetFileName"));
            path.AddSymbol(new StaticMethodSymbol("GetDirectoryName", pathTypeId, "GetDirectoryName"));
            path.AddSymbol(new StaticMethodSymbol("GetExtension", pathTypeId, "GetExtension"));
            path.AddSymbol(new StaticMethodSymbol("GetFullPath", pathTypeId, "GetFullPath"));
            path.AddSymbol(new StaticMethodSymbol("GetFileNameWithoutExtension", pathTypeId, "GetFileNameWithoutExtension"));
            path.AddSymbol(new StaticMethodSymbol("Combine", pathTypeId, "Combine"));
            }

        /// <summary>
        /// Thin wrappers that forward to System.Math; the Math namespace published below binds to
        /// System.Math itself, not to these.
        /// </summary>
        [CLSCompliant(false)]
        [Obsolete("This class is obsolete; use System.Math.Sin instead")]
        public static double _Sin(double angleRadianValue)
            {
            return System.Math.Sin(angleRadianValue);
            }
        [Obsolete("This class is obsolete; use System.Math.Abs instead")] [CLSCompliant(false)]
        public static double _Abs(double doubleValue)
            {
            return System.Math.Abs(doubleValue);
            }
        [Obsolete("This class is obsolete; use System.Math.Ceiling instead")] [CLSCompliant(false)]
        public static double _Ceiling(double doubleValue)
            {
            return System.Math.Ceiling(doubleValue);
            }
        [Obsolete("This class is obsolete; use System.Math.Floor instead")] [CLSCompliant(false)]
        public static double _Floor(double doubleValue)
            {
            return System.Math.Floor(doubleValue);
            }
        [Obsolete("This class is obsolete; use System.Math.Max instead")] [CLSCompliant(false)]
        public static double _Max(double value1, double value2)
            {
            return System.Math.Max(value1, value2);
            }
        [Obsolete("This class is obsolete; use System.Math.Min instead")] [CLSCompliant(false)]
        public static double _Min(double value1, double value2)
            {
            return System.Math.Min(value1, value2);
            }
        [Obsolete("This class is obsolete; use System.Math.Round instead")] [CLSCompliant(false)]
        public static double _Round(double value1)
            {
            return System.Math.Round(value1);
            }
        [Obsolete("This class is obsolete; use System.Math.Log instead")] [CLSCompliant(false)]
        public static double _Log(double value1)
            {
            return System.Math.Log(value1);
            }

        /// <summary>
        /// E and PI are published as fixed values; every other Math name is bound to the
        /// System.Math method of the same name.
        /// </summary>
        static void PublishSystemMathGlobals(ECContext systemContext)
            {
            ECContext mathContext = new ECContext();
            NamespaceSymbol mathSymbol = new NamespaceSymbol("Math", mathContext);
            systemContext.AddSymbol(mathSymbol);

            TypeIdentifier mathTypeId = new TypeIdentifier(typeof(System.Math));

            mathContext.AddSymbol(new ValueSymbol("E", System.Math.E));
            mathContext.AddSymbol(new ValueSymbol("PI", System.Math.PI));
            mathContext.AddSymbol(new StaticMethodSymbol("Acos", mathTypeId, "Acos"));
            mathContext.AddSymbol(new StaticMethodSymbol("Asin", mathTypeId, "Asin"));
            mathContext.AddSymbol(new StaticMethodSymbol("Atan", mathTypeId, "Atan"));
            mathContext.AddSymbol(new StaticMethodSymbol("Atan2", mathTypeId, "Atan2"));
            mathContext.AddSymbol(new StaticMethodSymbol("BigMul", mathTypeId, "BigMul"));
            mathContext.AddSymbol(new StaticMethodSymbol("Cos", mathTypeId, "Cos"));
            mathContext.AddSymbol(new StaticMethodSymbol("Cosh", mathTypeId, "Cosh"));
            mathContext.AddSymbol(new StaticMethodSymbol("Exp", mathTypeId, "Exp"));
            mathContext.AddSymbol(new StaticMethodSymbol("IEEERemainder", mathTypeId, "IEEERemainder"));
            mathContext.AddSymbol(new StaticMethodSymbol("Abs", mathTypeId, "Abs"));
            mathContext.AddSymbol(new StaticMethodSymbol("Floor", mathTypeId, "Floor"));
            mathContext.AddSymbol(new StaticMethodSymbol("Ceiling", mathTypeId, "Ceiling"));
            mathContext.AddSymbol(new StaticMethodSymbol("Log", mathTypeId, "Log"));
            mathContext.AddSymbol(new StaticMethodSymbol("Max", mathTypeId, "Max"));
            mathContext.AddSymbol(new StaticMethodSymbol("Min", mathTypeId, "Min"));
            mathContext.AddSymbol(new StaticMethodSymbol("Round", mathTypeId, "Round"));
            mathContext.AddSymbol(new StaticMethodSymbol("Pow", mathTypeId, "Pow"));
            mathContext.AddSymbol(new StaticMethodSymbol("Log10", mathTypeId, "Log10"));
            mathContext.AddSymbol(new StaticMethodSymbol("Sin", mathTypeId, "Sin"));
            mathContext.AddSymbol(new StaticMethodSymbol("Sinh", mathTypeId, "Sinh"));
            mathContext.AddSymbol(new StaticMethodSymbol("Sqrt", mathTypeId, "Sqrt"));
            mathContext.AddSymbol(new StaticMethodSymbol("Tan", mathTypeId, "Tan"));
            mathContext.AddSymbol(new StaticMethodSymbol("Tanh", mathTypeId, "Tanh"));

            }

        /// <summary>
        /// Now is bound to the DateTime.Now getter, so every evaluation that reads it gets the
        /// current time at that moment.
        /// </summary>
        static void PublishSystemDateTimeGlobals(ECContext systemContext)
            {
            ECContext dateTimeContext = new ECContext();
            NamespaceSymbol dateTime = new NamespaceSymbol("DateTime", dateTimeContext);
            systemContext.AddSymbol(dateTime);

            TypeIdentifier dtTypeId = new TypeIdentifier(typeof(System.DateTime));

            dateTimeContext.AddSymbol(new StaticMethodSymbol("Now", dtTypeId, "get_Now"));
            }
        }

    public class ECSymbolProviderManager
        {
        /// <summary>
        /// Created lazily by GlobalSymbolProviderManager on first access and then shared.
        /// </summary>
        static ECSymbolProviderManager s_globalSymbolProviderManager = null;
        /// <summary>
        /// Registered providers in the order they were added; publishing and completion calls run
        /// in this order.
        /// </summary>
        List<IECSymbolProvider> m_symbolProviders;
        /// <summary>
        /// Parent for every per-evaluation context, built once over ECContext.Globals.
        /// </summary>
        ECContext m_staticContext;

        /// <summary>
        /// Returns the shared manager, creating it on first use; that constructor registers
        /// ECGlobalSymbolProvider.
        /// </summary>
        static public ECSymbolProviderManager GlobalSymbolProviderManager
            {
            get
                {
                if (null == s_globalSymbolProviderManager)
                    {
                    s_globalSymbolProviderManager = new ECSymbolProviderManager();
                    }

                return s_globalSymbolProviderManager;
                }
            }
        /// <summary>
        /// Looks up an embedded resource by the file-name part of filename, then by that name plus
        /// ".Deflate", then as a path on disk. For "SymbolsDoc.xml" the lookups are
        /// "SymbolsDoc.xml", then "SymbolsDoc.xml.Deflate"; if the second is found, the returned
        /// stream decompresses it. Returns null when none is found or the file can't be opened, and
        /// the caller owns and must close the stream.
        /// </summary>
        static private System.IO.Stream GetStreamFromManifestElseCodebase(string filename, System.Reflection.Assembly assembly)
            {
            string resName = Path.GetFileName(filename);
            System.IO.Stream stream = assembly.GetManifestResourceStream(resName);
            string extension = Path.GetExtension(resName);

            // If not found try appending a ".Deflate" to the string.
            if (null == stream &&
                string.Compare(extension, ".Deflate", true, CultureInfo.InvariantCulture) != 0)
                {
                string resNameDeflate = resName + ".Deflate";
                stream = assembly.GetManifestResourceStream(resNameDeflate);
                if (null != stream)
                    resName = resNameDeflate;
                }

            if (null != stream)
                {
                // If the resource has an extension of ".Deflate", put a deflate
                // stream around it and return that.
                string resourceExtension = System.IO.Path.GetExtension(resName);
                // The name may have changed to the ".Deflate" variant above, so the extension is
                // read again from resName rather than reused.
                if (string.Compare(resourceExtension, ".Deflate") == 0)
                    {
                    stream.ReadByte(); // Skip two bytes
                    stream.ReadByte();
                    stream = new DeflateStream(stream, CompressionMode.Decompress);
                    }
                }
            else  // else check to see if we actually passed in a real codebase path.
                {
                // File errors are swallowed so a bad path yields null like a missing resource.
                try
                    {
                    if (File.Exists(filename))
                        stream = new FileStream(filename, FileMode.Open, FileAccess.Read);
                    }
                catch (Exception)
                    {
                    stream = null;
                    }
                }

            return stream;
            }

        /// <summary>
        /// Loads the XML documentation, replaces each element whose text is exactly a _[token]_
        /// with the localized string for that token, and writes the inner XML of the top-level
        /// "root" element raw into writer. Nothing is written if the stream can't be found, and any
        /// exception during loading or processing is swallowed.
        /// </summary>
        static public void AddSymbolDocumentationFromResource(XmlTextWriter writer, string xmlFileName,
                                        string localizableStringsResxName, System.Reflection.Assembly assembly)
            {
            // If we have a resx tag that corresponds to a resource key, use the resource that corresponds to that key.
            ResourceManager resourceManager = null;
            // With no resx name there is no resource manager, and tokens stay in the output
            // unchanged.
            if (!string.IsNullOrEmpty(localizableStringsResxName))
                {
                resourceManager = new ResourceManager(localizableStringsResxName, assembly);
                }

            System.IO.Stream fileStream = GetStreamFromManifestElseCodebase(xmlFileName, assembly);
            if (null == fileStream)
                return;

            XmlDocument doc = new XmlDocument();
            // Setting XmlResolver to null stops the document from resolving external entities or
            // DTDs while it loads.
            doc.XmlResolver = null;
            try
                {
                doc.Load(fileStream);

                // Now find each element whose value is of the form _[tokenname]_ and replace it with the resource from the .resx file extracted
                // from the token within it.

                XmlNodeList tokenNodes = doc.SelectNodes("//*[starts-with(., '_[')]");
                // An element's string value includes its descendants' text, so ancestors of a
                // token element can also match the XPath; the check below keeps only elements
                // whose whole text is one token.
                foreach (XmlNode elemNode in tokenNodes)
                    {
                    // This is redundant, but just for clarity & safety.
                    if (elemNode.InnerText.StartsWith("_[") && elemNode.InnerText.EndsWith("]_"))
                        {
                        // Strips the two-character markers from each end: "_[Abc]_" has length 7,
                        // so Substring(2, 3) gives "Abc".
                        string tokenName = elemNode.InnerText.Substring(2, elemNode.InnerText.Length - 4);
                        if (null != resourceManager)
                            {
                            string localizedString;
                            // A token with no resource string is left as it was.
                            if (null != (localizedString = resourceManager.GetString(tokenName)))
                                {
                                // When replacing hte resx in the element, convert the "character entities" to plain characters.
                                elemNode.InnerXml = localizedString;
                                }
                            }
                        }
                    }
                
                // Only an element named "root" at the top level is copied; a document with another
                // root element writes nothing.
                XmlNode rootNode = doc.SelectSingleNode("root");
                if(null != rootNode)
                    writer.WriteRaw(rootNode.InnerXml);

                fileStream.Close();
                }
            catch
                {
                }
            }

        /// <summary>
        /// Renders symbol documentation to HTML with the SymbolReport.xsl stylesheet, found the
        /// same way as other resources. With no stylesheet it returns without creating a file. A
        /// null or empty htmlFileName becomes expression_symbols.html in the local user temporary
        /// path; when openHtmlDoc is true the file is opened through the shell.
        /// </summary>
        static public void ReportSymbols(string htmlFileName, System.Xml.XPath.IXPathNavigable symbolsNavigator, bool openHtmlDoc)
            {
            System.Xml.Xsl.XslCompiledTransform xslTransform = new System.Xml.Xsl.XslCompiledTransform();

            const string XSLTRANSFORMFILE = "SymbolReport.xsl";

            System.Reflection.Assembly assemblyContainingCode = System.Reflection.Assembly.GetExecutingAssembly();
            System.IO.Stream xslFileStream = GetStreamFromManifestElseCodebase(XSLTRANSFORMFILE, assemblyContainingCode);
            if (null == xslFileStream)
                return;

            if (string.IsNullOrEmpty(htmlFileName))
                htmlFileName = Path.Combine(Bentley.General.Switchboard.StandardFileLocations.LocalUserTemporaryPath, "expression_symbols.html");
            
            System.Xml.XmlTextReader xslFile = new System.Xml.XmlTextReader(xslFileStream);
            // A null resolver stops the stylesheet from loading external resources.
            xslFile.XmlResolver = null;
            xslTransform.Load(xslFile);

            System.Xml.Xsl.XsltArgumentList xslParams = new System.Xml.Xsl.XsltArgumentList();

            // The report title is passed as a stylesheet parameter with the empty namespace URI,
            // so the XSL must declare a parameter named XSL_ReportTitle to use it.
            xslParams.AddParam("XSL_ReportTitle", string.Empty, ECObjects.GetLocalizedString("XSL_ReportTitle"));

            System.Xml.XmlTextWriter writer = new System.Xml.XmlTextWriter(htmlFileName, System.Text.Encoding.Unicode);

            xslTransform.Transform(symbolsNavigator, xslParams, writer);
            // The writer is flushed and closed before the shell opens the file, so the viewer sees
            // the complete document.
            writer.Flush();
            writer.Close();

            if (openHtmlDoc)
                {
                System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo(htmlFileName);
                startInfo.UseShellExecute = true;

                System.Diagnostics.Process p = new System.Diagnostics.Process 
                                                    { StartInfo = startInfo };

                p.Start();
                }

            xslFile.Close();
            }


        /// <summary>
        /// The list is created on first add. A provider whose name matches an existing one,
        /// ignoring case, is silently ignored rather than replacing it.
        /// </summary>
        public void AddSymbolsProvider(IECSymbolProvider provider)
            {
            if (null == m_symbolProviders)
                m_symbolProviders = new List<IECSymbolProvider>();

            if (null == FindSymbolsProviderByName(provider.Name))
                m_symbolProviders.Add(provider);
            }

        /// <summary>
        /// Returns the first provider whose name matches ignoring case, or null.
        /// </summary>
        public IECSymbolProvider FindSymbolsProviderByName(string providerName)
            {
            foreach (IECSymbolProvider provider in m_symbolProviders)
                {
                if (0 == string.Compare(provider.Name, providerName, true))
                    return provider;
                }

            return null;
            }

        /// <summary>
        /// Unknown names are ignored.
        /// </summary>
        public void RemoveSymbolsProvider(string providerName)
            {
            IECSymbolProvider provider;
            if (null != (provider = FindSymbolsProviderByName(providerName)))
                m_symbolProviders.Remove(provider);
            }

        /// <summary>
        /// The list is created by AddSymbolsProvider, so every constructed manager starts with
        /// ECGlobalSymbolProvider registered and a non-null list.
        /// </summary>
        public ECSymbolProviderManager()
            {
            m_staticContext = new ECContext(ECContext.Globals);
            AddSymbolsProvider(new ECGlobalSymbolProvider());
            }

        /// <summary>
        /// Builds a fresh context over the static context, lets every provider publish into it, and
        /// evaluates the expression as a value. Any exception is swallowed and yields null, so null
        /// means either a failed evaluation or a null value. SymbolUsageComplete runs for each
        /// provider in both cases.
        /// </summary>
        public object EvaluateExpression(string expression, object contextObject, StringCollection requiredSymbolSets)
            {
            ECContext expressionContext = new ECContext(m_staticContext);
            // The context is passed by value here, so if a provider replaces it through its ref
            // parameter, the evaluator below still gets the original context object.
            PublishSymbols(expressionContext, contextObject, requiredSymbolSets);
            
            ECEvaluator evaluator = new ECEvaluator(expressionContext);
            object result = null;

            try
                {
                ECEvaluationResult evalResult = evaluator.EvaluateValueExpression(expression);
                result = evalResult.ExpressionValue;
                }
            catch (Exception)
                {
                result = null;
                }

            // Runs after success or failure, since the exception is caught above, so providers can
            // release anything they published for this evaluation.
            foreach (IECSymbolProvider provider in m_symbolProviders)
                {
                provider.SymbolUsageComplete(requiredSymbolSets);
                }
            
            return result;
            }

        /// <summary>
        /// Providers run in registration order and share one ref variable, so a context replaced by
        /// one provider is what the next provider receives; the caller's variable is not changed.
        /// </summary>
        public void PublishSymbols(ECContext expressionContext, object contextObject, StringCollection requiredSymbolSets)
            {
            foreach (IECSymbolProvider provider in m_symbolProviders)
                {
                provider.PublishSymbols(ref expressionContext, contextObject, requiredSymbolSets);
                }
            }

        /// <summary>
        /// Each provider writes its own documentation fragment; callers must supply any enclosing
        /// element.
        /// </summary>
        public void GetDocumentedSymbols(XmlTextWriter writer)
            {
            foreach (IECSymbolProvider provider in m_symbolProviders)
                {
                provider.DocumentSymbols(writer);
                }
            }

        /// <summary>
        /// Same flow as EvaluateExpression, but the expression is evaluated as an assignment.
        /// Publishing is done inline on the local variable, so a context replaced by a provider
        /// through ref is the one handed to the evaluator. Failures again yield null.
        /// </summary>
        public object ProcessAssignmentExpression(string expression, object contextObject, StringCollection requiredSymbolSets)
            {
            ECContext expressionContext = new ECContext(m_staticContext);
            foreach (IECSymbolProvider provider in m_symbolProviders)
                {
                provider.PublishSymbols(ref expressionContext, contextObject, requiredSymbolSets);
                }

            ECEvaluator evaluator = new ECEvaluator(expressionContext);
            object result = null;

            try
                {
                ECEvaluationResult evalResult = evaluator.EvaluateAssignmentExpression(expression);
                result = evalResult.ExpressionValue;
                }
            catch (Exception)
                {
                result = null;
                }

            foreach (IECSymbolProvider provider in m_symbolProviders)
                {
                provider.SymbolUsageComplete(requiredSymbolSets);
                }

            return result;
            }
        }
    }

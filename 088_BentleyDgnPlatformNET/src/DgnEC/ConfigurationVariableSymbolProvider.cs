using System;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Collections.Generic;
using System.Collections.Specialized;
using Bentley.ECObjects.Expressions;
using System.Reflection;
using Bentley.DgnPlatformNET;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.ECObjects.Instance;

#pragma warning disable 1591

namespace Bentley.DgnPlatformNET.DgnEC
    {

    #region class Expressions.ECObjects.ECSymbols.ConfigurationVariableSymbolProvider
    /// <summary>
    /// An implementation of an ECSymbol Provider, an ECSymbol Provider is responsible for
    /// adding to the ECContext functions that can be called from the CommonXml, expression evalutor.
    /// This class provides configuration variable based expression evaluator functions.
    /// </summary>
    internal class ConfigurationVariableSymbolProvider : IECSymbolProvider, IExpressionBuilderPublisher
        {
        #region Instance variables
        /// <summary>
        /// This value is matched exactly and case-sensitively by ProvidesSymbol, and it also names
        /// the namespace.
        /// </summary>
        private string m_symbolSet = "MSTNvariable";
        private static object s_methodSymbolLock = new object();
        private string GetLocalTempDirectoryBaseNameMethodName = "GetLocalTempDirectoryBaseName";
        private static StaticMethodSymbol s_getLocalTempDirectoryBaseNameMethodSymbol = null;
        private string GetVariableMethodName = "GetVariable";
        private static StaticMethodSymbol s_getVariableMethodSymbol = null;
        private string IsVariableDefinedMethodName = "IsVariableDefined";
        private static StaticMethodSymbol s_isvariabledefinedMethodSymbol = null;
        private string GetLocalTemporaryDirectoryMethodName = "GetLocalTemporaryDirectory";
        private static StaticMethodSymbol s_getlocaltemporarydirectoryMethodSymbol = null;
        private string GetNameForTemporaryFileMethodName = "GetNameForTemporaryFile";
        private static StaticMethodSymbol s_getnamefortemporaryfileMethodSymbol = null;
        private string IsVariableDefinedAndTrueMethodName = "IsVariableDefinedAndTrue";
        private static StaticMethodSymbol s_isvariabledefinedandtrueMethodSymbol = null;
        private string IsVariableDefinedAndFalseMethodName = "IsVariableDefinedAndFalse";
        private static StaticMethodSymbol s_isvariabledefinedandfalseMethodSymbol = null;
        #endregion

        #region IECSymbolProvider Members
        /// <summary>
        /// Returns the name uniquely identifying this Symbol Provider
        /// </summary>
        public virtual string Name
            {
            get
                {
                return "ConfigurationVariableSymbolProvider";
                }
            }

        /// <summary>
        /// Tests whether the ECSymbolProvider has provides a symbol declaration for a symbol of a given name
        /// </summary>
        /// <param name="symbol">Name of the symbol to test for a provider for</param>
        /// <returns>True if this ECSymbolProvider can declare the given symbol</returns>
        public virtual bool ProvidesSymbol(string symbol)
            {
            return symbol == m_symbolSet;
            }

        /// <summary>
        /// Adds to the given XML writer the documentation for this symbol provider.
        /// This method calls XML writer so that the start element added to the writer has a
        /// "name" attribute that is the value returned by the Name property of this provider. The
        /// XML inside that start element should follow the documentation XML schema and
        /// completely describe the symbol being provided, but the outer XML element for documentation
        /// is added by the caller.
        /// </summary>
        /// <param name="xwriter">The XmlTextWriter that the xml document will be written to</param>
        public virtual void DocumentSymbols(XmlTextWriter xwriter)
            {
            // The documentation element is named by the provider Name, and its "name" attribute
            // holds the file name of this assembly, not the provider name.
            Assembly thisAsm = Assembly.GetAssembly(this.GetType());
            xwriter.WriteStartElement(this.Name);
            xwriter.WriteAttributeString("name", Path.GetFileName(thisAsm.Location));
            // The help text comes from an embedded resource in this assembly, so the resource name
            // must stay in step with the file that is embedded.
            ECSymbolProviderManager.AddSymbolDocumentationFromResource(xwriter,
                                                "ConfigurationVariableSymbolDoc.xml", "LocalizableStrings", thisAsm);
            xwriter.WriteEndElement();
            }

        /// <summary>
        /// Indication that the client is done collecting ECSymbol Documentation for all publishable symbol Sets returned
        /// by all implementation of GetListOfPublishSymbolSet method on this interface.
        /// This indication can be used by the provider to release any resources allocated during support of the
        /// interface.
        /// </summary>
        /// <param name="requiredSymbolSets"></param>
        public virtual void SymbolUsageComplete(StringCollection requiredSymbolSets)
            {
            //nothing to release
            }

        /// <summary>
        /// Called to add the symbols supplied by this provider into the supplied evaluation context, this will
        /// only be called if the Expression Evaluator library calls one of the TryEvaluate,
        /// TryEvaluateValueExpression, or SymbolUsed methods, and asks for symbols defined in your DLL through
        /// those methods.
        /// </summary>
        /// <param name="context">Context to add symbols to</param>
        /// <param name="contextObject">The calling context object object</param>
        /// <param name="requiredSymbolSets">Indicates the sets of symbols that the calling context requires (mat be null)</param>
        public virtual void PublishSymbols(ref ECContext context, object contextObject, StringCollection requiredSymbolSets)
            {
            // A null set list means publish everything. A fresh namespace object is built on each
            // call, while the method symbols inside it are shared statics.
            if (null == requiredSymbolSets || requiredSymbolSets.Contains(m_symbolSet))
                {
                TypeIdentifier configurationVariableSupportType = new TypeIdentifier(typeof(ConfigurationVariableSymbolHelper));
                lock (s_methodSymbolLock)
                    {
                    // All seven symbols are assigned together under the lock, so checking only the
                    // first one is enough to know the group is built.
                    if (null == s_getLocalTempDirectoryBaseNameMethodSymbol)
                        {
                        string getLocalTempDirectoryBaseNameMethodName = GetLocalTempDirectoryBaseNameMethodName;
                        s_getLocalTempDirectoryBaseNameMethodSymbol = new StaticMethodSymbol(getLocalTempDirectoryBaseNameMethodName, configurationVariableSupportType, getLocalTempDirectoryBaseNameMethodName);
                        string getVariableMethodName = GetVariableMethodName;
                        s_getVariableMethodSymbol = new StaticMethodSymbol(getVariableMethodName, configurationVariableSupportType, getVariableMethodName);
                        string isVariableDefinedMethodName = IsVariableDefinedMethodName;
                        s_isvariabledefinedMethodSymbol = new StaticMethodSymbol(isVariableDefinedMethodName, configurationVariableSupportType, isVariableDefinedMethodName);
                        string getLocalTemporaryDirectoryMethodName = GetLocalTemporaryDirectoryMethodName;
                        s_getlocaltemporarydirectoryMethodSymbol = new StaticMethodSymbol(getLocalTemporaryDirectoryMethodName, configurationVariableSupportType, getLocalTemporaryDirectoryMethodName);
                        string getNameForTemporaryFileMethodName = GetNameForTemporaryFileMethodName;
                        s_getnamefortemporaryfileMethodSymbol = new StaticMethodSymbol(getNameForTemporaryFileMethodName, configurationVariableSupportType, getNameForTemporaryFileMethodName);
                        string isVariableDefinedAndTrueMethodName = IsVariableDefinedAndTrueMethodName;
                        s_isvariabledefinedandtrueMethodSymbol = new StaticMethodSymbol(isVariableDefinedAndTrueMethodName, configurationVariableSupportType, isVariableDefinedAndTrueMethodName);
                        string isVariableDefinedAndFalseMethodName = IsVariableDefinedAndFalseMethodName;
                        s_isvariabledefinedandfalseMethodSymbol = new StaticMethodSymbol(isVariableDefinedAndFalseMethodName, configurationVariableSupportType, isVariableDefinedAndFalseMethodName);
                        }
                    }

                // Unlike the Items provider, these symbols go into a private context wrapped in a
                // namespace, so expressions must call them with the prefix, as in
                // MSTNvariable.GetVariable("NAME").
                ECContext accessorContext = new ECContext();
                accessorContext.AddSymbol(s_getLocalTempDirectoryBaseNameMethodSymbol);
                accessorContext.AddSymbol(s_getVariableMethodSymbol);
                accessorContext.AddSymbol(s_isvariabledefinedMethodSymbol);
                accessorContext.AddSymbol(s_getlocaltemporarydirectoryMethodSymbol);
                accessorContext.AddSymbol(s_getnamefortemporaryfileMethodSymbol);
                accessorContext.AddSymbol(s_isvariabledefinedandtrueMethodSymbol);
                accessorContext.AddSymbol(s_isvariabledefinedandfalseMethodSymbol);

                // The namespace name is the symbol set name, so renaming m_symbolSet changes both
                // what ProvidesSymbol matches and the prefix used in expressions.
                NamespaceSymbol ns = new NamespaceSymbol(m_symbolSet, accessorContext);
                context.AddSymbol(ns);
                }
            }

        /// <summary>Returns a list of symbols that this symbol provider provides</summary>
        /// <returns>List of symbols (IList<string>) provided by this symbol provider</returns>
        public virtual IList<string> GetListOfPublishSymbolSet()
            {
            IList<string> ownedSymbolSets = new List<string>();
            ownedSymbolSets.Add(m_symbolSet);
            return ownedSymbolSets;
            }
        #endregion

        }
    #endregion

    #region ConfigurationVariableSymbolHelper class
    /// <summary>
    /// Each function passes its arguments straight to ConfigurationManager, and the method names
    /// must match the names given to the symbols because they are bound by name.
    /// </summary>
    internal class ConfigurationVariableSymbolHelper
        {
        /// <summary>'
        /// Get the name of the base (rightmost part) of the path specified by MS_TMPDIR, or empty string if MS_TMPDIR is not defined. [MSTNvariable.GetLocalTempDirectoryBaseName()]<br />
        /// <br />
        /// DATE | VERSION | COMMENTS<br />
        /// 2016 | 01.00.36 | Initial version<br />
        /// </summary>
        /// <returns></returns>
        /// <Group>MSTNvariable</Group>
        public static string GetLocalTempDirectoryBaseName()
            {
            return ConfigurationManager.GetLocalTemporaryDirectoryBaseName();
            }
        /// <summary>
        /// Get the "local temporary" directory for this user and session (or an optional subdirectory under it). The directory is guaranteed to exist, or Null if it could not be created. [MSTNvariable.GetLocalTemporaryDirectory(subDirectoryName)]<br />
        /// <br />
        /// DATE | VERSION | COMMENTS<br />
        /// 2016 | 01.00.36 | Initial version<br />
        /// </summary>
        /// <param name="subDirectoryName">(Input) if not empty, this is the name of a subdirectory to include under the default temporary root directory</param>
        /// <returns></returns>
        /// <Group>MSTNvariable</Group>
        public static string GetLocalTemporaryDirectory(string subDirectoryName)
            {
            return ConfigurationManager.GetLocalTemporaryDirectory(subDirectoryName);
            }
        /// <summary>
        /// The value of the configuration variable specified by configurationVariableName.  Returns Or Empty String if the variable is not defined. [MSTNvariable.GetVariable(configurationVariableName)]<br />
        /// <br />
        /// DATE | VERSION | COMMENTS<br />
        /// 2016 | 01.00.36 | Initial version<br />
        /// </summary>
        /// <param name="configurationVariableName">(Input) configurationVariableName</param>
        /// <returns></returns>
        /// <Group>MSTNvariable</Group>
        public static string GetVariable(string configurationVariableName)
            {
            return ConfigurationManager.GetVariable(configurationVariableName);
            }
        /// <summary>
        /// True if the configuration variable specified by configurationVariableName is defined, otherwise false. [MSTNvariable.IsVariableDefined(configurationVariableName)]<br />
        /// <br />
        /// DATE | VERSION | COMMENTS<br />
        /// 2016 | 01.00.36 | Initial version<br />
        /// </summary>
        /// <param name="configurationVariableName">(Input) configurationVariableName</param>
        /// <returns></returns>
        /// <Group>MSTNvariable</Group>
        public static bool IsVariableDefined(string configurationVariableName)
            {
            return ConfigurationManager.IsVariableDefined(configurationVariableName);
            }
        /// <summary>
        /// Return a unique name Relative given relative path and prefix of a file that the caller can write into. [MSTNvariable.GetNameForTemporaryFile(partialPathName, prefix)]<br />
        /// <br />
        /// DATE | VERSION | COMMENTS<br />
        /// 2016 | 01.00.36 | Initial version<br />
        /// </summary>
        /// <param name="partialPathName">(Input) contains relative path under temp directory for the file, for example "subdirectoryname\\".        Absolute path names are not allowed and relative path are chopped to accept at most one subdirectory, for example as suggested above.  Can be empty string.</param>
        /// <param name="prefix">(Input) prefix for the name of a temporary file (should not include characters illegal in Windows file names)</param>
        /// <returns></returns>
        /// <Group>MSTNvariable</Group>
        public static string GetNameForTemporaryFile(string partialPathName, string prefix)
            {
            // Arguments are passed through as given. Any checks on absolute paths or subdirectory
            // depth are made by ConfigurationManager, not here.
            return ConfigurationManager.GetNameForTemporaryFile(partialPathName, prefix);
            }
        /// <summary>
        /// True if the configuration variable specified by configurationVariableName is defined and "true", otherwise false. [MSTNvariable.IsVariableDefinedAndTrue(configurationVariableName)]<br />
        /// <br />
        /// DATE | VERSION | COMMENTS<br />
        /// 2016 | 01.00.36 | Initial version<br />
        /// </summary>
        /// <param name="configurationVariableName">(Input) configurationVariableName</param>
        /// <returns></returns>
        /// <Group>MSTNvariable</Group>
        public static bool IsVariableDefinedAndTrue(string configurationVariableName)
            {
            return ConfigurationManager.IsVariableDefinedAndTrue(configurationVariableName);
            }
        /// <summary>
        /// True if the configuration variable specified by configurationVariableName is defined and "false", otherwise false. [MSTNvariable.IsVariableDefinedAndFalse(configurationVariableName)]<br />
        /// <br />
        /// DATE | VERSION | COMMENTS<br />
        /// 2016 | 01.00.36 | Initial version<br />
        /// </summary>
        /// <param name="configurationVariableName">(Input) configurationVariableName</param>
        /// <returns></returns>
        /// <Group>MSTNvariable</Group>
        public static bool IsVariableDefinedAndFalse(string configurationVariableName)
            {
            return ConfigurationManager.IsVariableDefinedAndFalse(configurationVariableName);
            }
        }
    #endregion


}

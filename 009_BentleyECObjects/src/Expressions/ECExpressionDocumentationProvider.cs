using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using Bentley.ECObjects.Schema;


namespace Bentley.ECObjects.Expressions
    {
     /// <summary>
    ///  container for documentation per ECExpression operator
    /// </summary>
    public class ECExpressionDocumentationContainer
        {
        private string m_symbolName;
        private string m_symbolSetName;
        private bool m_isAccessor;
        private bool m_isRelatedSpecifier;
        private bool m_hasOptionalParameter;
        private IList<ECExpressionDocumentationParameter> m_parameters;

        /// <summary>
        /// default constructor to build container
        /// </summary>
        public ECExpressionDocumentationContainer ()
            {
            }

        /// <summary>
        /// constructor initializer for instance of this container
        /// </summary>
        /// <param name="symbolName"></param>
        /// <param name="symbolSetName"></param>
        /// <param name="isAccessor"></param>
        /// <param name="isRelatedSpecifier"></param>
        /// <param name="hasOptionalParameter"></param>
        /// <param name="parameters"></param>
        public ECExpressionDocumentationContainer(String symbolName, String symbolSetName, bool isAccessor, bool isRelatedSpecifier, bool hasOptionalParameter, params ECExpressionDocumentationParameter[] parameters)
            : this(symbolName, symbolSetName, isAccessor, isRelatedSpecifier, hasOptionalParameter, (IEnumerable<ECExpressionDocumentationParameter>)parameters)
            {

            }

        /// <summary>
        /// constructor initializer for instance of this container
        /// </summary>
        /// <param name="symbolName"></param>
        /// <param name="symbolSetName"></param>
        /// <param name="isAccessor"></param>
        /// <param name="isRelatedSpecifier"></param>
        /// <param name="hasOptionalParameter"></param>
        /// <param name="parameters"></param>
        public ECExpressionDocumentationContainer(String symbolName, String symbolSetName, bool isAccessor, bool isRelatedSpecifier, bool hasOptionalParameter, IEnumerable<ECExpressionDocumentationParameter> parameters)
            {
            SymbolName = symbolName;
            SymbolSetName = symbolSetName;
            IsAccessor = isAccessor;
            IsRelatedSpecifier = isRelatedSpecifier;
            HasOptionalParameter = hasOptionalParameter;
            // A null parameters sequence throws here; an empty one leaves Parameters empty.
            foreach (ECExpressionDocumentationParameter param in parameters)
                {
                Parameters.Add(param);
                }
            }

        /// <summary>
        /// constructor initializer for instance of this container
        /// </summary>
        /// <param name="container"></param>
        public ECExpressionDocumentationContainer (ECExpressionDocumentationContainer container)
            {
            SymbolName = container.SymbolName;
            SymbolSetName = container.SymbolSetName;
            IsAccessor = container.IsAccessor;
            IsRelatedSpecifier = container.IsRelatedSpecifier;
            HasOptionalParameter = container.HasOptionalParameter;
            // Shares the source's parameter list rather than copying it, so adding a parameter to
            // either container shows up in both.
            Parameters = container.Parameters;
            }

        /// <summary>
        /// name of the symbol
        /// </summary>
        public string SymbolName
            {
            get
                {
                // Replacing a missing name with an empty string on first read means callers never
                // see null from this property.
                if (null == m_symbolName)
                    {
                    m_symbolName = "";
                    }

                return m_symbolName;
                }

            set
                {
                // A null assignment is ignored and keeps the previous name, so the property cannot
                // be set back to null.
                if (null != value)
                    {
                    m_symbolName = value;
                    }
                }
            }

        /// <summary>
        /// Gets or sets the name of the symbol set.
        /// </summary>
        public string SymbolSetName
            {
            get
                {
                if (null == m_symbolSetName)
                    {
                    m_symbolSetName = "";
                    }

                return m_symbolSetName;
                }

            set
                {
                // Same null rule as SymbolName: null is ignored and reads return an empty string.
                if (null != value)
                    {
                    m_symbolSetName = value;
                    }
                }
            }

        /// <summary>
        ///  false is default and only overrides for symbols that have this documentation property defined as 'true'
        /// </summary>
        public bool IsAccessor
            {
            get { return m_isAccessor; }

            set { m_isAccessor = value; }
            }

        /// <summary>
        /// used for Property menu to identify to build another context menu of related class prefix
        /// </summary>
        public bool IsRelatedSpecifier
            {
            get { return m_isRelatedSpecifier; }

            set { m_isRelatedSpecifier = value; }
            }

        /// <summary>
        /// defines if the method is using an optional ECExpressions parameter in Additional Info section
        /// </summary>
        public bool HasOptionalParameter
            {
            get { return m_hasOptionalParameter; }

            set { m_hasOptionalParameter = value; }
            }

        /// <summary>
        /// list of parameters in for a given method.
        /// </summary>
        public IList<ECExpressionDocumentationParameter> Parameters
            {
            get
                {
                if (null == m_parameters)
                    {
                    m_parameters = new List<ECExpressionDocumentationParameter>();
                    }

                return m_parameters;
                }

            // A null value is ignored, which keeps the lazily created list in place.
            private set
                {
                if (null != value)
                    {
                    m_parameters = value;
                    }
                }
            }
        }

     /// <summary>
     ///  container for documentation per ECExpression operator
     /// </summary>
    public class ECExpressionDocumentationParameter
        {
        private string m_name;
        private string m_type;

        /// <summary>
        /// default constructor
        /// </summary>
        public ECExpressionDocumentationParameter ()
            {
            }

        /// <summary>
        /// constructor for initializing the parameter container
        /// </summary>
        /// <param name="name"></param>
        /// <param name="type"></param>
        public ECExpressionDocumentationParameter (string name, string type)
            {
            Name = name;
            ParameterType = type;
            }

        /// <summary>
        /// Gets or sets the name of the parameter.
        /// </summary>
        public string Name
            {
            get
                {
                if (null == m_name)
                    {
                    m_name = "";
                    }

                return m_name;
                }

            set
                {
                if (null != value)
                    {
                    m_name = value;
                    }
                }
            }

        /// <summary>
        /// Gets or sets the type of the parameter.
        /// </summary>
        public string ParameterType
            {
            get
                {
                if (null == this.m_type)
                    {
                    m_type = string.Empty;
                    }

                return m_type;
                }

            set
                {
                if (null != value)
                    {
                    m_type = value;
                    }
                }
            }
        }

    /// <summary>
    /// Parses the Provider Documentation
    /// </summary>
    public sealed class ECExpressionDocumentationProvider
        {
        /// <summary>
        /// These caches are static and only ever grow; nothing shown removes entries, and there is
        /// no locking around them.
        /// </summary>
        private static List<string> m_providerNames = new List<string>();
        private static List<string> m_symbolSetNames = new List<string> ();
        /// <summary>
        /// Keyed by symbol name alone, so two symbol sets documenting the same name keep only the
        /// first entry that was parsed.
        /// </summary>
        private static Dictionary<string, ECExpressionDocumentationContainer> m_documentationCache = new Dictionary<string, ECExpressionDocumentationContainer>();
        private static List<string> m_documentationPropertyCache = new List<string>();

        private ECExpressionDocumentationProvider(){}

        private const string SYMBOLSET_TAG = "Set";
        private const string SYMBOL_TAG = "Symbol";
        private const string PARAMETER_TAG = "Parameter";
        private const string TYPE_TAG = "Type";
        private const string NAME_TAG = "Name";
        private const string ACCESSOR_TAG = "IsPropertyAccessor";
        private const string RELATEDSPECIFIER_TAG = "IsRelatedSpecifier";
        private const string OPTIONALPARAMETER_TAG = "AdditionalInfo";

        /// <summary>
        /// Initializes documentation cache
        /// </summary>
        /// <param name="symbolProvider">IECSymbolProvider instance</param>
        public static void CacheDocumentationFromSymbolProvider(IECSymbolProvider symbolProvider)
            {
            // Each provider is parsed once per process, keyed by its Name, so two providers with
            // the same name leave the second one undocumented.
            if (m_providerNames.Contains (symbolProvider.Name) == false)
                {
                string documentation = GetDocumentationStringFromProvider (symbolProvider);
                ParseAndCacheDocumentation (documentation);
                // The name is recorded only after parsing succeeds, so a provider whose XML fails
                // to parse is tried again on the next call.
                m_providerNames.Add (symbolProvider.Name);
                }
            }

        /// <summary>
        /// Initializes documentation cache
        /// </summary>
        /// <param name="props">The properties to cache.</param>
        public static void CachePropertyDocumentation(IEnumerable<IECProperty> props)
            {
            List<string> query = new List<string>();
            foreach (IECProperty prop in props)
                {
                // Only the bare property name is checked against the cache, but struct properties
                // are stored as "Class.Prop", so a struct property can be added again on each
                // call.
                if (!m_documentationPropertyCache.Contains (prop.Name))
                    {
                    IECClass propClass = prop.ClassDefinition;
                    if (propClass.IsStruct && propClass.Schema != null)
                        {
                        // Struct properties are qualified with their class, for example "Pt.X", so
                        // they stay apart from a plain property named X.
                        query.Add (propClass.ToString () + "." + prop.Name);
                        }
                    else
                        {
                        query.Add (prop.Name);
                        }
                    }
                }
            // Entries are added only after the loop, so duplicate names within the same call are
            // all added.
            m_documentationPropertyCache.AddRange (query);
            }

        private static string GetDocumentationStringFromProvider(IECSymbolProvider symbolProvider)
            {
            // The writer is disposed before ToString, so the XML end tags are flushed into the
            // buffer first.
            using (System.IO.StringWriter SW = new System.IO.StringWriter(CultureInfo.CurrentCulture)) // CA requires IFormatProvider
                {
                using (XmlTextWriter writer = new XmlTextWriter (SW))
                    {
                    symbolProvider.DocumentSymbols (writer);
                    }

                return SW.ToString();
                }
            }

        /// <summary>
        /// Gets the number of documented parameters of the symbol.
        /// </summary>
        /// <param name="symbol"></param>
        /// <returns>The parameter count, or -1 if the symbol is not documented.</returns>
        public static int GetParameterCountFor(string symbol)
            {
            ECExpressionDocumentationContainer container = null;
            if (!m_documentationCache.TryGetValue(symbol, out container))
                {
                // -1 tells an undocumented symbol apart from a documented one that takes no
                // parameters.
                return -1;
                }

            return container.Parameters.Count;
            }

        /// <summary>
        /// Gets a value indicating whether or not the property is the symbol set name.
        /// </summary>
        /// <value>
        /// <c>true</c> if [saw symbol set name]; otherwise, <c>false</c>.
        /// </value>
        public static bool FindSymbolSetName(string symbol)
            {
            // Exact, case-sensitive match against "Set.Symbol" strings such as "Math.Sqrt".
            return m_symbolSetNames.IndexOf (symbol) >= 0;
            }

        /// <summary>
        /// Gets a value indicating whether or not the property is the spot lookup property.
        /// </summary>
        /// <value>
        /// <c>true</c> if [saw symbol set name]; otherwise, <c>false</c>.
        /// </value>
        public static bool FindPropertyDocument(string symbol)
            {
            string encodedName = symbol;
            // The encoded form lets names that were made valid for schemas still match cached
            // property names.
            ECNameValidation.EncodeToValidName (ref encodedName, true);
            // This is a substring test, so a cached "X" matches any symbol that contains X; the
            // symbol must also contain "this" or "Column".
            return (m_documentationPropertyCache.Exists (delegate(string x) { return symbol.Contains (x); })
            || m_documentationPropertyCache.Exists (delegate(string x) { return encodedName.Contains (x); }))
            && (symbol.Contains ("this") || symbol.Contains ("Column"));
            }

        /// <summary>
        /// Determines whether [this instance is document chunk available].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [this instance is document chunk available]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsDocumentCacheAvailable ()
            {
            return m_documentationCache.Count > 0;
            }

        /// <summary>
        /// determine if the symbol is an accessor type
        /// </summary>
        /// <param name="symbol"></param>
        /// <returns></returns>
        public static bool IsAccessorNeeded(string symbol)
            {
            ECExpressionDocumentationContainer container = null;
            if (!m_documentationCache.TryGetValue(symbol, out container))
                {
                return false;
                }

            return container.IsAccessor;
            }

        /// <summary>
        ///  determine if the symbol is an optional parameter
        /// </summary>
        /// <param name="symbol"></param>
        /// <returns></returns>
        public static Boolean HasOptionalParameter(String symbol)
            {
            ECExpressionDocumentationContainer container = null;
            if (!m_documentationCache.TryGetValue(symbol, out container))
                {
                return false;
                }

            return container.HasOptionalParameter;
            }

        /// <summary>
        /// determine if the symbol is a related specifier
        /// </summary>
        /// <param name="symbol"></param>
        /// <returns></returns>
        public static bool IsRelatedSpecifier(String symbol)
            {
            ECExpressionDocumentationContainer container = null;
            if (!m_documentationCache.TryGetValue(symbol, out container))
                {
                return false;
                }

            return container.IsRelatedSpecifier;
            }

        /// <summary>
        /// gets the name of the symbol set the symbol belongs to
        /// </summary>
        /// <param name="symbol"></param>
        /// <returns></returns>
        public static string GetSymbolSetName(string symbol)
            {
            ECExpressionDocumentationContainer container = null;
            if (!m_documentationCache.TryGetValue(symbol, out container))
                {
                return "";
                }

            // The ECObjects set is written as "this" in expressions, so that prefix is returned in
            // its place.
            if (container.SymbolSetName == "ECObjects")
                {
                return "this";
                }

            return container.SymbolSetName;
            }

         /// <summary>
        /// This will iterate the documentation, parse it and add it to the cache
        /// </summary>
        private static void ParseAndCacheDocumentation(string documentation)
            {
            // A provider that writes nothing is skipped rather than given to the XML reader.
            if (documentation.Length == 0)
                {
                return;
                }

            string nodeName = "";
            ECExpressionDocumentationContainer containerItem = null;
            ECExpressionDocumentationParameter containerdocParameter = null;

            // Setting XmlResolver to null stops external entities or DTDs in the documentation
            // from being resolved.
            using (XmlReader reader = new XmlTextReader (new StringReader (documentation)) { XmlResolver = null })
                {
                while (reader.Read())
                    {
                    if (reader.NodeType == XmlNodeType.Element) // The node is an element
                        {
                        // The last element name is kept so that the text nodes after it know which
                        // field they fill.
                        nodeName = reader.Name;
                        switch (nodeName)
                            {
                            case SYMBOL_TAG:
                                containerItem = new ECExpressionDocumentationContainer ();
                                break;
                            case PARAMETER_TAG:
                                containerdocParameter = new ECExpressionDocumentationParameter ();
                                break;
                            // AdditionalInfo only needs to be present; its content is not read.
                            // Outside a Symbol it is ignored.
                            case OPTIONALPARAMETER_TAG:
                                if (containerItem == null)
                                    {
                                    break;
                                    }

                                containerItem.HasOptionalParameter = true;
                                break;
                            }
                        }
                    else if (reader.NodeType == XmlNodeType.Text) // The node is a text node
                        {
                        switch (nodeName)
                            {
                            case NAME_TAG:
                                // A Name outside any Parameter element names the symbol itself;
                                // containerItem is assumed to exist there.
                                if (containerdocParameter == null)
                                    {
                                    containerItem.SymbolName = reader.Value; // Schema Name
                                    }
                                else
                                    {
                                    containerdocParameter.Name = reader.Value; // Property name
                                    }

                                break;
                            case SYMBOLSET_TAG:
                                containerItem.SymbolSetName = reader.Value; // i.e., $ECObjects$ , or $Math$ 
                                break;
                            case TYPE_TAG: // i.e., int, var, string, etc
                                containerdocParameter.ParameterType = reader.Value;
                                break;
                            case ACCESSOR_TAG:
                                // Convert.ToBoolean accepts only "True" or "False", in any case;
                                // other text throws a FormatException and stops the parse.
                                containerItem.IsAccessor = Convert.ToBoolean(reader.Value, CultureInfo.CurrentCulture);
                                break;
                            case RELATEDSPECIFIER_TAG:
                                containerItem.IsRelatedSpecifier = Convert.ToBoolean(reader.Value, CultureInfo.CurrentCulture);
                                break;
                            }
                        }
                    else if (reader.NodeType == XmlNodeType.EndElement) // The node is an end element node
                        {
                        switch (reader.Name)
                            {
                            case PARAMETER_TAG:
                                if (containerdocParameter == null)
                                    {
                                    // continue moves on to the next node; the two paths behave the
                                    // same way as break would here.
                                    continue;
                                    }

                                containerItem.Parameters.Add (containerdocParameter);
                                containerdocParameter = null;
                                continue;

                            case SYMBOL_TAG:
                                string Symbol = containerItem.SymbolName;
                                // The first definition of a symbol name wins, and later ones are
                                // dropped from the cache.
                                if (m_documentationCache.ContainsKey (Symbol) == false)
                                    {
                                    m_documentationCache.Add (Symbol, containerItem);
                                    }

                                string SymbolSet = containerItem.SymbolSetName + "." + containerItem.SymbolName; // i.e. Math.Sqrt
                                // Unlike the cache, this list records every symbol, including
                                // duplicates.
                                m_symbolSetNames.Add (SymbolSet);
                                // Both are reset so that a stray Name after the end tag cannot
                                // attach to the finished symbol.
                                containerdocParameter = null;
                                containerItem = null;
                                break;
                            }
                        }
                    }
                }
            }
        }
    }

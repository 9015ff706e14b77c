/*
 * Collects documentation for expression symbols and EC properties, and serves it as tooltip text
 * under the keys the editor looks up. A symbol provider writes its documentation as XML into a
 * string. ParseAndCacheDocumentation walks that XML with a streaming reader, and turns each
 * finished Symbol element into an ECDocumentationContainer stored in m_documentationCache.
 * Properties are kept apart in m_documentationPropertyCache and turned into a short type-and-label
 * banner only when asked for. Lookups try the symbol cache first and fall back to the property
 * cache, while GenerateBoldedDocumentationRun lays out a container as WPF inlines so the current
 * argument can be bold.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using Bentley.ECObjects;
using Bentley.ECObjects.Expressions;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using System.Windows.Controls;
using System.Windows.Documents;
using Bentley.UI;

namespace Bentley.EC.Controls.WPF
    {
    /// <summary>
    /// The ECDocumentationProvider is in charge of retrieving the banner information provided by an <see cref="IECSymbolProvider"/>. The first thing that happens is the
    /// banner information for the <c>IECSymbolProvider</c> is retrieved. That text is then parsed by the <c>XmlReader</c> for the required tokens. The <c>XmlReader</c>, 
    /// checks each <c>Element</c> and adds the information to more temporary <see cref="ECDocumentationContainer"/> and <see cref="ECDocumentationParameter"/> depending on if it 
    /// is a <c>Parameter</c> or not. On an <c>Element</c> type of <c>EndElement</c>, the <c>XmlReader</c> will check if it is finished with a <c>Parameter</c>, and columnate it
    /// to the temporary <c>ECDocumentationContainer</c>. If the <c>Element</c> was a <c>Symbol</c>, it means the temporary <c>ECDocumentationContainer</c> was describing a symbol and it will be added to the cache.
    /// Another function of note is <c>GenerateBoldedDocumentationRun</c>, which is used to generate <see cref="Run"/>s
    /// that are the correct color and have bolded text over the selected argument in the current function. 
    /// <c>GeneratePropertyDocumentationString</c> is used to generate the property banners. 
    /// </summary> 
    public class ECDocumentationProvider
        {
        /// <summary>
        /// Element names that open a new object while parsing. Any other element is read, but text
        /// inside an unknown element matches no case and is dropped.
        /// </summary>
        private const string SYMBOL_TAG = "Symbol";
        private const string PARAMETER_TAG = "Parameter";
        private const string EXAMPLE_TAG = "Example";
        
        /// <summary>
        /// Tags that carry text. Set, Returns, Expression and Result always go to the open symbol
        /// and Type always to the open parameter, while Name and Description go to the parameter
        /// when one is open and otherwise to the symbol.
        /// </summary>
        private const string SET_TAG = "Set";
        private const string NAME_TAG = "Name";
        private const string RETURNS_TAG = "Returns";
        private const string DESCRIPTION_TAG = "Description";
        private const string TYPE_TAG = "Type";
        private const string EXPRESSION_TAG = "Expression";
        private const string RESULT_TAG = "Result";

        /// <summary>
        /// Symbol cache, keyed "Set.Name" for ordinary symbols or "provider.Name(type, type)" for
        /// ECObjects methods. The first entry stored under a key is kept.
        /// </summary>
        private Dictionary<string, ECDocumentationContainer> m_documentationCache;
        /// <summary>
        /// Property cache, keyed "Schema:Class.Property", or "Class.Property" when the class has no
        /// schema.
        /// </summary>
        private Dictionary<string, IECProperty> m_documentationPropertyCache;

        /// <summary>
        /// Basic Constructor
        /// </summary>
        public ECDocumentationProvider()
            {
            m_documentationCache = new Dictionary<string, ECDocumentationContainer>();
            m_documentationPropertyCache = new Dictionary<string, IECProperty>();
            }

        /// <summary>
        /// Takes a banner getting string from a specified provider, and caches it to the documentation provider
        /// </summary>
        public void CacheDocumentationFromSymbolProvider(IECSymbolProvider symbolProvider)
            {
            // The provider's XML is produced and parsed in one pass, and a provider that writes no
            // text adds nothing.
            string documentationString = GetDocumentationStringFromProvider(symbolProvider);
            ParseAndCacheDocumentation(documentationString, symbolProvider.Name);
           }

        /// <summary>
        /// Caches the given properties as banners in the documentation cache, replacing the previously cached properties
        /// </summary>
        public void CachePropertyDocumentation(IECProperty[] props)
            {
            // The new entries are built in a temporary dictionary and swapped in only at the end.
            // If two properties produce the same key, Dictionary.Add throws ArgumentException and
            // the previous cache stays as it was.
            Dictionary<string, IECProperty> tempPropertyCache = new Dictionary<string, IECProperty>();
            string key;
            foreach (IECProperty prop in props)
                {
                // For example, property Width on class Box in schema Shapes gives the key
                // "Shapes:Box.Width".
                if (null != prop.ClassDefinition.Schema)
                    key = prop.ClassDefinition.Schema.Name +":"+ prop.ClassDefinition.Name + "." + prop.Name;
                else
                    key = prop.ClassDefinition.Name + "." + prop.Name;
                tempPropertyCache.Add(key, prop);
                }
                
            m_documentationPropertyCache = tempPropertyCache;
            }

        /// <summary>
        /// Appends the information to the DocumentationPropertyCache in a safe way
        /// to preserve caches
        /// </summary>
        public void AddPropertyDocumentationToCache(IEnumerable<IECProperty> props)
            {
            string key;
            foreach (IECProperty prop in props)
                {
                IECClass propClass = prop.ClassDefinition;
                if (null != propClass.Schema)
                    key = propClass.Schema.Name + ":" + propClass.Name + "." + prop.Name;
                else
                    key = propClass.Name + "." + prop.Name;
                
                // Unlike CachePropertyDocumentation, existing entries are kept and only new keys
                // are added, so the first property stored under a key wins and duplicates never
                // throw.
                if (!m_documentationPropertyCache.ContainsKey(key))
                    m_documentationPropertyCache.Add(key, prop);

                // For a struct class with a schema, a "Schema:Class" key is also added. It holds a
                // new ECProperty built from the class name and class, so a lookup by the struct's
                // own name still yields a banner.
                if (propClass.IsStruct)
                    if(null != propClass.Schema && !m_documentationPropertyCache.ContainsKey(propClass.Schema.Name + ":" + propClass.Name))
                        m_documentationPropertyCache.Add(propClass.Schema.Name + ":" + propClass.Name, new ECProperty(propClass.Name, propClass));
                }
            }

        private static string GetDocumentationStringFromProvider(IECSymbolProvider symbolProvider)
            {
            // The inner using closes the XML writer before ToString runs, so its buffered output
            // is already in the string.
            using (StringWriter writer = new StringWriter(CultureInfo.CurrentCulture))
                {
                using (XmlTextWriter xmlWriter = new XmlTextWriter(writer))
                    {
                    symbolProvider.DocumentSymbols(xmlWriter);
                    }

                return writer.ToString();
                }
            }
        /// <summary>
        /// Gets the string from the documentation cache of the provided symbol set
        /// </summary>
        public string GetDocumentationStringFor(string symbolSet)
            {
            ECDocumentationContainer ecDocumentationToShow;
            // Symbol documentation wins when a key is in both caches. An unknown key gives an
            // empty string, not null.
            if (m_documentationCache.TryGetValue(symbolSet, out ecDocumentationToShow))
                {
                return ecDocumentationToShow.FullDocumentation;
                }

            IECProperty prop;
            if (m_documentationPropertyCache.TryGetValue(symbolSet, out prop))
                {
                return GeneratePropertyDocumentationString(prop);
                }

            return "";
            }

        /// <summary>
        /// Gets the <see cref="ECDocumentationContainer"/> information for the provided symbol set string
        /// </summary>
        public ECDocumentationContainer GetDocumentationContainerFor(string symbolSet)
            {
            ECDocumentationContainer ecDocumentationContainer;
            // The cached object itself is returned, so changes made to it alter what later lookups
            // show.
            if (m_documentationCache.TryGetValue(symbolSet, out ecDocumentationContainer))
                {
                return ecDocumentationContainer;
                }
            return null;
            }

        /// <summary>
        /// Gets the bolded runs for the formatted currently selected paramter on a function
        /// </summary>
        public static TextBlock GenerateBoldedDocumentationRun(ECDocumentationContainer container, int argumentNumber)
            {
            // A null container yields an empty TextBlock rather than null.
            TextBlock toolTipTextBlock = new TextBlock();

            if (null != container)
                {       
                // Uses the same layout as ECDocumentationContainer's FullDocumentation, including
                // "this." for an empty set, but is built from inlines so single parts can be
                // formatted.
                if (container.SymbolSet.Length == 0)
                    toolTipTextBlock.Inlines.Add(container.Returns + @" this." + container.SymbolName + @"(");
                else
                    toolTipTextBlock.Inlines.Add(container.Returns + @" " + container.SymbolSet + @"." + container.SymbolName + @"(");
                
                for (int i = 0; i < container.Parameters.Count; i++)
                    {
                    // Only the parameter whose index equals argumentNumber is bold, both in the
                    // signature and in the parameter list, and a negative or too large
                    // argumentNumber bolds nothing. For example, with parameters a and b and
                    // argumentNumber 1, "b" is bold in both places.
                    if (i == argumentNumber)
                        toolTipTextBlock.Inlines.Add(new Bold(new Run(container.Parameters[i].ParameterType + " " + container.Parameters[i].Name)));
                    else
                        toolTipTextBlock.Inlines.Add(container.Parameters[i].ParameterType + " " + container.Parameters[i].Name);

                    if (i + 1 < container.Parameters.Count)
                        toolTipTextBlock.Inlines.Add(", ");
                    }

                toolTipTextBlock.Inlines.Add(")" + Environment.NewLine + container.Description);

                if (container.Parameters.Count > 0)
                    toolTipTextBlock.Inlines.Add(Environment.NewLine);

                for (int i = 0; i < container.Parameters.Count; i++)
                    {
                    if (i == argumentNumber)
                        toolTipTextBlock.Inlines.Add(new Bold(new Run("\t" + container.Parameters[i].Name + ": " + container.Parameters[i].Description)));
                    else
                        toolTipTextBlock.Inlines.Add("\t" + container.Parameters[i].Name + ": " + container.Parameters[i].Description);

                    if (i + 1 < container.Parameters.Count)
                        toolTipTextBlock.Inlines.Add(Environment.NewLine);
                    }
                if (container.ExampleExpression.Length > 0)
                    toolTipTextBlock.Inlines.Add(Environment.NewLine + Environment.NewLine + LocalizedStrings.Example + Environment.NewLine + "\t" + container.ExampleExpression);
                }
            
            return toolTipTextBlock;
            }

        private static string GeneratePropertyDocumentationString(IECProperty prop)
            {
            StringBuilder generatedDocumentationString = new StringBuilder();

            IECType primType;
            // For arrays the element type's name plus "[]" is shown, so an array property labelled
            // Counts with element type T reads "T[] Counts".
            if (ECTypeHelper.IsArray(prop.Type, out primType))
                {
                generatedDocumentationString.Append(primType.Name + "[] " + prop.DisplayLabel);
                }
            else
                {
                generatedDocumentationString.Append(prop.Type.Name + " " + prop.DisplayLabel);
                }

            // The description goes on its own line after a literal CR LF, and an empty or null
            // description leaves just the type and label.
            if (!string.IsNullOrEmpty(prop.Description))
                {
                generatedDocumentationString.Append("\r\n" + prop.Description);
                }

            return generatedDocumentationString.ToString();
            }

        private void ParseAndCacheDocumentation(string documentation, string symbolProviderName)
            {
            // An empty string holds no XML to read, so nothing is cached.
            if(documentation.Length == 0)
                return;

            // currentTag holds the most recently opened element and is not reset on end tags, so
            // each text node is routed by the innermost element opened before it.
            string currentTag = "";
            ECDocumentationContainer documentationToAdd = null;
            ECDocumentationParameter parameterToAdd = null;

            // DTDs are ignored and no resolver is set, so no external entity or document is
            // fetched while reading. Whitespace-only nodes between elements arrive as Whitespace
            // rather than Text, so they fall through every branch.
            using (XmlReader reader = new XmlTextReader(new StringReader(documentation)) { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null })
                {
                while (reader.Read())
                    {
                    if (reader.NodeType == XmlNodeType.Element)
                        {
                        currentTag = reader.Name;
                        switch (currentTag)
                            {
                            case SYMBOL_TAG :
                                documentationToAdd = new ECDocumentationContainer();
                                break;
                            case PARAMETER_TAG :
                                parameterToAdd = new ECDocumentationParameter();
                                break;
                            // Opening an Example drops any parameter still open. A Name or
                            // Description met after this goes to the symbol, and that parameter's
                            // end tag then adds nothing.
                            case EXAMPLE_TAG:
                                parameterToAdd = null;
                                break;
                            }
                        }
                    else if (reader.NodeType == XmlNodeType.Text)
                        {
                        switch (currentTag)
                            {
                            // Set, Returns, Expression and Result need an open Symbol element, and
                            // text for them outside one throws NullReferenceException.
                            case SET_TAG :
                                string setName = reader.Value;
                                documentationToAdd.SymbolSet = setName;
                                break;
                            case NAME_TAG:
                                if (null == parameterToAdd)
                                    documentationToAdd.SymbolName = reader.Value;
                                else
                                    parameterToAdd.Name = reader.Value;
                                break;
                            case RETURNS_TAG:
                                documentationToAdd.Returns = reader.Value;
                                break;
                            case DESCRIPTION_TAG:
                                if (null == parameterToAdd)
                                    documentationToAdd.Description = reader.Value;
                                else
                                    parameterToAdd.Description = reader.Value;
                                break;
                            // Type is valid only inside a Parameter. Outside one, parameterToAdd
                            // is null and this assignment throws.
                            case TYPE_TAG:
                                parameterToAdd.ParameterType = reader.Value;
                                break;
                            case EXPRESSION_TAG:
                                documentationToAdd.ExampleExpression = reader.Value;
                                break;
                            case RESULT_TAG:
                                documentationToAdd.ExampleResult = reader.Value;
                                break;
                            }
                        }
                    else if (reader.NodeType == XmlNodeType.EndElement)
                        {
                        switch (reader.Name)
                            {
                            case PARAMETER_TAG:
                                // A parameter already dropped by an Example is not added.
                                if(null == parameterToAdd)
                                    break;
                                documentationToAdd.Parameters.Add(parameterToAdd);
                                parameterToAdd = null;
                                break;
                            case SYMBOL_TAG:
                                string cacheKey;
                                // ECObjects symbols are keyed with their parameter types, so
                                // overloads of one name get separate entries, and an ECObjects
                                // symbol with no name is thrown away. Other sets use "Set.Name",
                                // such as "Math.Abs", so overloads there all map to the first one
                                // read.
                                if (documentationToAdd.SymbolSet.Equals("ECObjects"))
                                    {
                                    if (documentationToAdd.SymbolName.Length > 0)
                                        {
                                        cacheKey = CreateMethodKey(documentationToAdd, symbolProviderName);
                                        if (!m_documentationCache.ContainsKey(cacheKey))
                                            m_documentationCache.Add(cacheKey, documentationToAdd);
                                        }
                                    }
                                else
                                    {
                                    cacheKey = documentationToAdd.SymbolSet + "." + documentationToAdd.SymbolName;
                                    if (!m_documentationCache.ContainsKey(cacheKey))
                                        m_documentationCache.Add(cacheKey, documentationToAdd);
                                    }
                                // Both are cleared so that later text cannot change a symbol that
                                // is already cached.
                                parameterToAdd = null;
                                documentationToAdd = null;
                                break;
                            }
                        }
                    }

                }
            }

        /// <summary>
        /// Joins the lowercased parameter types with ", " behind the provider's name, not the
        /// SymbolSet. For example, provider P, symbol Format and types "String" and "Int32" give
        /// "P.Format(string, int32)", and no parameters give "P.Format()".
        /// </summary>
        private static string CreateMethodKey(ECDocumentationContainer container, string symbolProvider)
            {
            string methodKey = "";
            foreach (ECDocumentationParameter p in container.Parameters)
                {
                if (String.IsNullOrEmpty(methodKey))
                    methodKey += p.ParameterType.ToLower(CultureInfo.CurrentCulture);
                else
                    methodKey = methodKey + ", " + p.ParameterType.ToLower(CultureInfo.CurrentCulture);
                }
            return symbolProvider+ "." + container.SymbolName + "(" + methodKey + ")";
            }

        /// <summary>
        /// Given a symbol provider, it returns the name of that provider as known by this documentation provider. 
        /// </summary>
        /// <param name="symbol">The symbol set as entered by the user</param>
        /// <returns>The name of a symbol provider</returns>
        public string GetProvidersSymbolSet(string symbol)
            {
            ECDocumentationContainer container;
            // Maps a cache key back to the set stored in its container. ECObjects method keys
            // begin with the provider name, yet they return "ECObjects", and an unknown key
            // returns null.
            if (m_documentationCache.TryGetValue(symbol, out container))
                {
                return container.SymbolSet;
                }
            return null;
            }

        }
    }

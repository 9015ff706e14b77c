using System;
using System.Collections.Specialized;
using System.Xml;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Units.Core;
using Bentley.ECObjects.Units;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Expressions
    {
    /// <summary>
    /// Represents an EC property symbol provider
    /// </summary>
    public class ECPropertyValueSymbolProvider : IECSymbolProvider
        {
        public const string SymbolSet = "Property";

        public const string StringValueMethodName = "AsString";
        public const string DoubleValueMethodName = "AsDouble";
        public const string NameMethodName = "Name";
        public const string UnitNameMethodName = "UnitName";

        /// <summary>
        /// Guards the one-time creation of the shared namespace context and its method symbols.
        /// </summary>
        private static object s_lock = new object();

        private static ECContext s_propertyValueNamespaceContext;
        private static NamespaceSymbol s_propertyValueNamespaceSymbol;
        private static PropertyValueMethodSymbol s_stringValueMethodSymbol;
        private static PropertyValueMethodSymbol s_doubleValueMethodSymbol;
        private static PropertyValueMethodSymbol s_nameMethodSymbol;
        private static PropertyValueMethodSymbol s_unitNameMethodsymbol;

        private string m_providerName;

        /// <summary>
        /// Constructs an ECSymbolProvider Object.
        /// </summary>
        public ECPropertyValueSymbolProvider ()
            {
            m_providerName = "ECPropertyValueSymbolProvider";
            }

        /// <summary>
        /// Constructs an ECSymbolProvider Object.
        /// </summary>
        /// <param name="providerName">The unique name for the symbol set. This name will be used by the <see cref="ECExpressions.FormatString"/> object to assemble related symbol providers</param>
        public ECPropertyValueSymbolProvider (string providerName)
            {
            m_providerName = providerName;
            }

        /// <summary>
        /// Null until symbols have been published at least once.
        /// </summary>
        internal static NamespaceSymbol PropertyNamespaceSymbol
            {
            get { return s_propertyValueNamespaceSymbol; }
            }

        /// <summary>
        /// Part of ECSymbol Provider implementation. You should never need to call this; it is called
        /// internally by ECExpression during Parse.
        /// </summary>
        /// <param name="context">The context to adorn with symbols</param>
        /// <param name="requiredSymbolSets">The symbol sets to provide, if not supplied; provide all sets</param>
        public void PublishSymbols (ref ECContext context, object contextObject, StringCollection requiredSymbolSets)
            {
            if (((null == requiredSymbolSets) || requiredSymbolSets.Contains (SymbolSet)))
                {
                PublishPropertyValueSymbols (ref context, contextObject);
                }
            }

        /// <summary>
        /// The four property methods sit inside a "Property" namespace symbol rather than directly
        /// on the caller's context.
        /// </summary>
        private static void PublishPropertyValueSymbols (ref ECContext context, object contextObject)
            {
            // Setup a property value 'namespace' context
            if (null == s_propertyValueNamespaceContext)
                {
                // Double-checked creation: the context is assigned first, so a thread passing the
                // outer test without the lock could see it before its symbols are added.
                lock (s_lock) // Prevent multiple threads from attempting to create the context and add symbols to it.
                    {
                    if (null == s_propertyValueNamespaceContext)
                        {
                        s_propertyValueNamespaceContext = new ECContext();
                        s_propertyValueNamespaceSymbol = new NamespaceSymbol (SymbolSet, s_propertyValueNamespaceContext);

                        TypeIdentifier helperType = new TypeIdentifier (typeof (ECPropertyValueSymbolsHelper));
                        s_stringValueMethodSymbol = new PropertyValueMethodSymbol (StringValueMethodName, helperType, StringValueMethodName);
                        s_doubleValueMethodSymbol = new PropertyValueMethodSymbol (DoubleValueMethodName, helperType, DoubleValueMethodName);
                        s_nameMethodSymbol = new PropertyValueMethodSymbol (NameMethodName, helperType, NameMethodName);
                        s_unitNameMethodsymbol = new PropertyValueMethodSymbol (UnitNameMethodName, helperType, UnitNameMethodName);
                        s_propertyValueNamespaceContext.AddSymbol (s_stringValueMethodSymbol);
                        s_propertyValueNamespaceContext.AddSymbol (s_doubleValueMethodSymbol);
                        s_propertyValueNamespaceContext.AddSymbol (s_nameMethodSymbol);
                        s_propertyValueNamespaceContext.AddSymbol (s_unitNameMethodsymbol);
                        }
                    }
                }
            // The same namespace symbol instance is added to every context.
            context.AddSymbol (s_propertyValueNamespaceSymbol);
            }

        /// <summary>
        /// Part of ECSymbol Provider implementation. You should never need to call this.
        /// </summary>
        /// <param name="requiredSymbolSets"></param>
        /// <remarks>
        /// Called when expression parsing is complete and the named symbol sets being built by the provider have been requested, 
        /// possibly returning control from the provider to the expression evaluator.
        /// </remarks>
        public void SymbolUsageComplete (StringCollection requiredSymbolSets)
            {
            }

        /// <summary>
        /// Provides the name of the SymbolProvider
        /// symbol set.
        /// </summary>
        public string Name
            {
            get
                {
                return m_providerName;
                }
            }

        /// <summary>
        /// Writes the documentation of the symbols provided by this provider. This provider writes none.
        /// </summary>
        /// <param name="xwriter">The writer receiving the documentation</param>
        public void DocumentSymbols (XmlTextWriter xwriter)
            {
            }
        }
    }

using System;
using System.Collections.Specialized;
using System.Xml;
using Bentley.ECObjects.Expressions;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Transformation
    {
    /// <summary>
    /// Provides symbols for evaluating <see cref="PropertyTransformationExpression"/>s and <see cref="PropertyValueConversionExpression"/>s.
    /// </summary>
    public class TransformationSymbolProvider : IECSymbolProvider
        {
        /// <summary>
        /// The name of the symbol set associated with this symbol provider.
        /// </summary>
        public const string SymbolSet                       = "Transform";
        /// <summary>
        /// The name of the GetParsed method.
        /// </summary>
        public const string GetParsedMethodName             = "GetParsed";
        /// <summary>
        /// The name of the GetMappedValue method.
        /// </summary>
        public const string GetMappedValueMethodName        = "GetMappedValue";
        /// <summary>
        /// The name of the Replace method.
        /// </summary>
        public const string ReplaceMethodName               = "Replace";
        /// <summary>
        /// The name of the ConvertFromUnit method.
        /// </summary>
        public const string ConvertFromUnitMethodName       = "ConvertFromUnit";
        /// <summary>
        /// The name of the SourceValue symbol.
        /// </summary>
        public const string SourceValueSymbolName           = "SourceValue";
        /// <summary>
        /// The name of the TargetValue symbol.
        /// </summary>
        public const string TargetValueSymbolName           = "TargetValue";
        /// <summary>
        /// The name of the PropertyMap symbol.
        /// </summary>
        public const string PropertyMapSymbolName           = "PropertyMap";

        /// <summary>
        /// Static and shared by all providers, so the namespace and its method symbols are built
        /// once per process.
        /// </summary>
        private static ECContext                            s_transformContext;
        private static volatile bool                        s_symbolsPublished;
        private static NamespaceSymbol                      s_transformNamespaceSymbol;
        private static StaticMethodWithContextSymbol        s_getParsedMethodSymbol;
        private static StaticMethodWithContextSymbol        s_getMappedValue;
        private static StaticMethodWithContextSymbol        s_replace;                 
        private static StaticMethodWithContextSymbol        s_convertFromUnit;
        
        /// <summary>
        /// Guards the one-time build; the outer flag check skips locking after the first call.
        /// </summary>
        private static object                               s_lock = new object ();
        private string                                      m_providerName;
        
        /// <summary>
        /// Creates a TransformationSymbolProvider with default property values.
        /// </summary>
        public TransformationSymbolProvider ()
            {
            // Used as the provider's Name.
            m_providerName = "TransformationSymbolProvider";
            }

        /// <summary>
        /// Creates a TransformationSymbolProvider with a name.
        /// </summary>
        /// <param name="providerName">The name for this symbol provider.  Cannot be null or empty.</param>
        public TransformationSymbolProvider (string providerName)
            {
            // A named provider needs a non-empty name; the default constructor supplies one.
            if (String.IsNullOrEmpty (providerName))
                throw ThrowingPolicy.Apply (new ArgumentNullException ("providerName"));

            m_providerName = providerName;
            }
            
        /// <summary>
        /// Publishes symbols for transformation expressions.
        /// </summary>
        /// <param name="context">The context to publish the symbols to.</param>
        /// <param name="contextObject">An object that the context is using.  This can be null.</param>
        /// <param name="requiredSymbolSets">The names of all the symbol sets being requested.  If this is null, the implementing symbol provider should publish all symbols it's capable of publishing.</param>
        public void PublishSymbols (ref ECContext context, object contextObject, StringCollection requiredSymbolSets)
            {
            // A null set list means publish everything this provider offers.
            if (null == requiredSymbolSets || requiredSymbolSets.Contains (SymbolSet))
                {
                PublishTransformSymbols (ref context);
                }
            }

        private static void PublishTransformSymbols (ref ECContext context)
            {
            // Double-checked locking; s_symbolsPublished is set only after the build below is
            // complete, so no thread adds a null or partly built namespace symbol.
            if (!s_symbolsPublished)
                {
                lock (s_lock)
                    {
                    if (!s_symbolsPublished)
                        {
                        s_transformContext = new ECContext ();
                        TypeIdentifier transformationSymbolTypeIdentifier = new TypeIdentifier (typeof (TransformationSymbolHelper));

                        // Expressions reach the helpers under the namespace named by SymbolSet.
                        s_transformNamespaceSymbol = new NamespaceSymbol (SymbolSet, s_transformContext);
                        s_getParsedMethodSymbol = new StaticMethodWithContextSymbol (GetParsedMethodName, transformationSymbolTypeIdentifier, GetParsedMethodName);
                        s_getMappedValue = new StaticMethodWithContextSymbol (GetMappedValueMethodName, transformationSymbolTypeIdentifier, GetMappedValueMethodName);
                        s_replace = new StaticMethodWithContextSymbol (ReplaceMethodName, transformationSymbolTypeIdentifier, ReplaceMethodName);
                        // Each symbol binds by name to a static method of the helper type, so
                        // renaming a helper method breaks its expression name.
                        s_convertFromUnit = new StaticMethodWithContextSymbol (ConvertFromUnitMethodName, transformationSymbolTypeIdentifier, ConvertFromUnitMethodName);

                        s_transformContext.AddSymbol (s_getParsedMethodSymbol);
                        s_transformContext.AddSymbol (s_getMappedValue);
                        s_transformContext.AddSymbol (s_replace);
                        s_transformContext.AddSymbol (s_convertFromUnit);

                        // Registers the named policies the helpers throw through; until this runs,
                        // those helpers are thrown under policy names that are not yet registered.
                        ExceptionPolicyConfiguration.AddHandlingPolicy ("SilentExceptionHandler", new SilentExceptionHandler ());
                        ExceptionPolicyConfiguration.AddThrowingPolicy ("SilentExceptionThrower", new SilentExceptionThrower ());
                        s_symbolsPublished = true;
                        }
                    }
                }
                
            // Runs on every call, adding the shared namespace to the caller's context.
            context.AddSymbol (s_transformNamespaceSymbol);
            }
        
        // Nothing that needs to be done here.
        /// <summary>
        /// Called by ECEvaluator to notify symbol providers when usage of the listed symbol sets is complete.
        /// </summary>
        /// <param name="requiredSymbolSets">The names of both symbol set needed, and those in use.</param>
        public void SymbolUsageComplete (StringCollection requiredSymbolSets)
            { 
            }
            
        /// <summary>
        /// Gets the name of this symbol provider.
        /// </summary>
        public string Name
            {
            get
                {
                return m_providerName;
                }
            }
        
        /// <summary>
        /// Outputs an xml document representing the symbols provided by this symbol provider.
        /// </summary>
        /// <param name="xwriter">The writer to output the xml document to.</param>
        public void DocumentSymbols (XmlTextWriter xwriter)
            {
            }
        }
    }

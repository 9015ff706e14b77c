/*
 * Supplies the "Transform" symbol set to the EC expression system. When asked to publish, and the
 * requested sets are null or include "Transform", it builds a shared context once per process
 * under a lock. That context holds four static method symbols, each bound to the same-named method
 * on TransformationSymbolHelper, and is wrapped in a namespace symbol; the same step also
 * registers two silent exception policies. Every later publish call only adds that shared
 * namespace symbol to the caller's context, and DocumentSymbols writes XML documentation taken
 * from an embedded resource.
 */
using System;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Expressions;

using ECObjectsException = Bentley.ECObjects.ECObjectsException;

using System.Xml;
using System.Collections.Specialized;

using System.Resources;
using System.Runtime.InteropServices;
using Bentley.Exceptions;
using System.Reflection;


namespace Bentley.ECObjects.Transformation
    {
    public class TransformationSymbolProvider : IECSymbolProvider
        {
        /// <summary>
        /// The only symbol set this provider answers for; PublishSymbols and ProvidesSymbol both
        /// compare against this value.
        /// </summary>
        public const string SymbolSet = "Transform";
        public const string GetParsedMethodName = "GetParsed";
        public const string GetMappedValueMethodName = "GetMappedValue";
        public const string ReplaceMethodName = "Replace";
        public const string ConvertFromUnitMethodName = "ConvertFromUnit";

        public const string SourceValueSymbolName = "SourceValue";
        public const string TargetValueSymbolName = "TargetValue";
        public const string PropertyMapSymbolName = "PropertyMap";

        /// <summary>
        /// Guards the one-time build in PublishTransformSymbols; the static symbols below are
        /// shared by every instance and every caller's context.
        /// </summary>
        private static Object s_lock = new Object ();
        private static ECContext s_transformContext;
        /// <summary>
        /// Volatile so the unlocked first check in PublishTransformSymbols reads the latest value
        /// written by the thread that finished the build.
        /// </summary>
        private static volatile bool s_symbolsPublished;
        private static NamespaceSymbol s_transformNamespaceSymbol;
        private static StaticMethodWithContextSymbol s_getParsedMethodSymbol;
        private static StaticMethodWithContextSymbol s_getMappedValue;
        private static StaticMethodWithContextSymbol s_replace;
        private static StaticMethodWithContextSymbol s_convertFromUnit;

        private string m_providerName;

        public TransformationSymbolProvider ()
            {            
            m_providerName = "TransformationSymbolProvider";
            }

        public TransformationSymbolProvider (string providerName)
            {
            // Empty names are rejected as well as null ones, and both are reported as
            // ArgumentNullException through ThrowingPolicy.
            if (String.IsNullOrEmpty(providerName))
                {
                ArgumentNullException exception = new ArgumentNullException("providerName");
                throw ThrowingPolicy.Apply(exception);
                }

            m_providerName = providerName;
            }

        #region IECSymbolProvider Members

        public void PublishSymbols (ref ECContext context, object contextObject, StringCollection requiredSymbolSets)
            {
            // A null list means every set is wanted, so the namespace is published; otherwise it
            // is published only when "Transform" is listed.
            if (requiredSymbolSets == null || requiredSymbolSets.Contains(TransformationSymbolProvider.SymbolSet))
                {
                PublishTransformSymbols(ref context);
                }
            }

        private static void PublishTransformSymbols (ref ECContext context)
            {
            // Double-checked locking: once published, callers skip the lock, and the second check
            // stops a thread that waited on the lock from building everything again.
            if (!s_symbolsPublished)
                {
                lock (s_lock)
                    {
                    if (!s_symbolsPublished)
                        {
                        // s_symbolsPublished is set only after everything below has run, so no
                        // thread publishes s_transformNamespaceSymbol before it is complete.
                        s_transformContext = new ECContext();

                        // Each method symbol below binds a script-visible name to the static
                        // method of the same name on this helper type.
                        TypeIdentifier typeOfTransformEnvironment = new TypeIdentifier(typeof(TransformationSymbolHelper));

                        s_transformNamespaceSymbol = new NamespaceSymbol(TransformationSymbolProvider.SymbolSet, s_transformContext);

                        s_getParsedMethodSymbol = new StaticMethodWithContextSymbol(GetParsedMethodName,
                                                        typeOfTransformEnvironment, GetParsedMethodName);

                        s_getMappedValue = new StaticMethodWithContextSymbol(GetMappedValueMethodName,
                                                        typeOfTransformEnvironment, GetMappedValueMethodName);

                        s_replace = new StaticMethodWithContextSymbol(ReplaceMethodName,
                                                        typeOfTransformEnvironment, ReplaceMethodName);

                        s_convertFromUnit = new StaticMethodWithContextSymbol(ConvertFromUnitMethodName,
                                                        typeOfTransformEnvironment, ConvertFromUnitMethodName);

                        // The methods go into the private transform context, not the caller's, so
                        // scripts reach them through the "Transform" namespace.
                        s_transformContext.AddSymbol(s_getParsedMethodSymbol);
                        s_transformContext.AddSymbol(s_getMappedValue);
                        s_transformContext.AddSymbol(s_replace);
                        s_transformContext.AddSymbol(s_convertFromUnit);

                        // Registered inside the one-time block, so these policies are added only
                        // once per process.
                        ExceptionPolicyConfiguration.AddHandlingPolicy("SilentExceptionHandler", new SilentExceptionHandler());
                        ExceptionPolicyConfiguration.AddThrowingPolicy("SilentExceptionThrower", new SilentExceptionThrower());
                        s_symbolsPublished = true;
                        }
                    }
                }

            // Runs on every call, outside the lock, so each caller's context receives the same
            // shared namespace object.
            context.AddSymbol(s_transformNamespaceSymbol);
            }

        /// <summary>
        /// Nothing is released here; the static symbols stay built for the life of the process.
        /// </summary>
        public void SymbolUsageComplete (StringCollection requiredSymbolSets)
            {
            }

        public bool ProvidesSymbol (string symbol)
            {
            // Exact, case-sensitive match against "Transform" only; no other name is reported as
            // provided.
            return (symbol == TransformationSymbolProvider.SymbolSet);
            }

        public string Name
            {
            get 
                {
                return m_providerName;
                } 
            }

        #endregion

       #region IDocumentItems Members

        public void DocumentSymbols (XmlTextWriter xwriter)
            {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            xwriter.WriteStartElement("SymbolProvider");

            // Only the file name of the assembly's location is written, without its directory.
            string assemblyName = System.IO.Path.GetFileName(executingAssembly.Location);
            xwriter.WriteAttributeString("name", assemblyName);

            // Reads the "TransformSymbolsDoc.xml" resource from this assembly and writes its
            // documentation inside the open SymbolProvider element, which the next line closes.
            Bentley.ECObjects.Expressions.ECSymbolProviderManager.AddSymbolDocumentationFromResource(xwriter, "TransformSymbolsDoc.xml", "Bentley.ECObjects.LocalizableStrings", executingAssembly);
            xwriter.WriteEndElement();
            }

        #endregion
        }
    }

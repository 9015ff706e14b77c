/*
 * Publishes one expression function, IsActiveModelMarkupTemplate, to the expression evaluator. The
 * constructor registers the instance with ExpressionEvaluator. PublishSymbols builds a fresh child
 * context holding a static-method symbol bound to this class and attaches it to the caller's
 * context under a namespace symbol named Markup. DocumentSymbols writes a SymbolProvider element
 * naming the assembly file and fills it with documentation read from embedded resources.
 */
using System.IO;
using System.Collections.Specialized;
using System.Reflection;
using System.Xml;
using Bentley.ECObjects;
using Bentley.ECObjects.Expressions;
using Bentley.Expressions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.Markup
    {
    /// <summary>
    /// Loaded on startup via the InstanceOnLoad attribute that exposes markup related expressions appropriate to be used directly in Commands, Dgnps, Addins and other contexts
    /// </summary>
    [InstanceOnLoad]
    public sealed class MarkupSymbolProvider : IECSymbolProvider
        {
        public MarkupSymbolProvider ()
            {
            // Registration happens in the constructor, so each constructed instance adds itself to
            // the evaluator's providers.
            ExpressionEvaluator.AddSymbolsProvider (this);
            }

        public void PublishSymbols (ref ECContext context, object contextObject, StringCollection requiredSymbolSets)
            {
            string          functionName;
            ECContext       symbolContext = new ECContext ();
                
    #pragma warning disable 618 // TypeIdentifier in src/MarkupSymbolProvider.cs(38.20): is depreciated but still the right type to use...
            // The type identifier lets the static-method symbol find the method on this class by
            // name.
            TypeIdentifier  markupType = new TypeIdentifier (typeof (MarkupSymbolProvider));
    #pragma warning restore 618

            functionName = "IsActiveModelMarkupTemplate";
            // The symbol name and the bound method name are the same string, so renaming the C#
            // method requires changing functionName too.
            symbolContext.AddSymbol (new StaticMethodSymbol (functionName, markupType, functionName));

            context.AddSymbol (new NamespaceSymbol ("Markup", symbolContext));
            }

        /// <summary>
        /// No state is kept between publishing and usage completion, so there is nothing to release
        /// here.
        /// </summary>
        public void SymbolUsageComplete (StringCollection requiredSymbolSets) {}

        public string Name {get {return "Bentley.Markup.MarkupSymbolProvider";}}

        public void DocumentSymbols (XmlTextWriter  writer)
            {
            Assembly    assm = Assembly.GetExecutingAssembly ();
            writer.WriteStartElement ("SymbolProvider");
            // The name attribute is the executing assembly's file name without its directory.
            writer.WriteAttributeString ("name", Path.GetFileName (assm.Location));
            // Both names must match a resource embedded in this assembly for documentation to be
            // found.
            ECSymbolProviderManager.AddSymbolDocumentationFromResource (writer, "Bentley.Markup.MarkupSymbolProvider.Documentation.xml", "Bentley.Markup.MarkupSymbolProvider.Documentation", assm);
            writer.WriteEndElement ();
            }

        /// <summary>
        /// determines whether the active model is a markup template
        /// </summary>
        /// <returns>True if the active model is a markup template</returns>
        public static unsafe bool IsActiveModelMarkupTemplate ()
            {
            Bentley.Ustn.DgnModelRef*   model = Module1.DgnModelRefCurrent ();
            // The null check comes before the template query, so when there is no current model
            // the result is false.
            if ((null != model) && Module1.IsModelMarkupTemplate (model))
                return true;

            return false;
            }
        }
    }

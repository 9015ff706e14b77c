/*
 * Publishes three static methods of this class to the EC expression engine under a namespace
 * symbol named BRCM. It also writes symbol documentation taken from an embedded resource. It
 * answers false to every ProvidesSymbol query and keeps no state between calls.
 */
using Bentley.ECObjects.Expressions;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Xml;

namespace Bentley.RCM.TDS
{
    [Bentley.Expressions.InstanceOnLoad]
    public sealed class BRCMSymbolProvider : Bentley.ECObjects.Expressions.IECSymbolProvider
    {
        public BRCMSymbolProvider()
        {
        }

        public void PublishSymbols(ref Bentley.ECObjects.Expressions.ECContext context, object contextObject, StringCollection requiredSymbolSets)
        {
            string s;
            const string markupEditingNamespaceIdentifier = "BRCM";
            Bentley.ECObjects.Expressions.ECContext namespaceContext = new Bentley.ECObjects.Expressions.ECContext ();
            // Each symbol binds its name to a static method of the same name on
            // BRCMSymbolProvider, so the symbol string and the method name must stay identical.
            var ti = new Bentley.ECObjects.Expressions.TypeIdentifier (typeof (BRCMSymbolProvider));

            s = "ContainRacewayElement";
            namespaceContext.AddSymbol (new Bentley.ECObjects.Expressions.StaticMethodSymbol (s, ti, s));

            s = "ContainDuctbankElement";
            namespaceContext.AddSymbol (new Bentley.ECObjects.Expressions.StaticMethodSymbol (s, ti, s));
  
            s = "ContainTrenchElement";
            namespaceContext.AddSymbol(new Bentley.ECObjects.Expressions.StaticMethodSymbol (s, ti, s));

            // after all symbols have been introduced to namespaceContext, we
            // bind it to the parameter context here, then return to the caller.
            context.AddSymbol (new Bentley.ECObjects.Expressions.NamespaceSymbol (markupEditingNamespaceIdentifier, namespaceContext));
        }

        public void SymbolUsageComplete(StringCollection requiredSymbolSets)
        {
        }

        public bool ProvidesSymbol(string symbol)
        {
            // Returns false for every name, whatever symbols were published.
            return false;
        }

        public string Name
        {
            get { return "BRCMSymbolProvider"; }
        }

        public void DocumentSymbols(XmlTextWriter writer)
        {
            System.Reflection.Assembly markupAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            writer.WriteStartElement("SymbolProvider");
            // The attribute holds only the file name of the executing assembly, not its full path.
            writer.WriteAttributeString ("name", System.IO.Path.GetFileName (markupAssembly.Location));
            // Documentation is read from a resource in this same assembly, so the resource must be
            // embedded under that name.
            Bentley.ECObjects.Expressions.ECSymbolProviderManager.AddSymbolDocumentationFromResource (writer, "Bentley.BRCM.Documentation.xml", "Bentley.Markup.MarkupSymbolProvider.Documentation", markupAssembly);
            writer.WriteEndElement ();
        }
    }
}

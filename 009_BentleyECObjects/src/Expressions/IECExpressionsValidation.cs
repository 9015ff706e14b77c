using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Expressions
    {
    /// <summary>
    /// Provides a mechanism to determine if an introspection method should appear in the ECPropertyGrid and other contexts.
    /// </summary>
    public interface IValidateSymbolForIntellisense
        {
        /// <summary>
        /// This method will determine if a method symbol should be added to the intellisense datasource.
        /// Please note that this will test the return type of the method as well.
        /// In other words, if the method returns a collection that is no allowable for the context of the
        /// calling symbol, do not return it here.
        /// </summary>
        /// <param name="context">The symbol context.</param>
        /// <param name="method">The method symbol.</param>
        /// <param name="accessor">The accessor for the method symbol.</param>
        /// <returns>True if the method should be added to the intellisense datasource, otherwise false.</returns>
        bool CanShowMethodSymbol (ECContext context, MethodSymbol method, string accessor);

        /// <summary>
        /// Gets the list of classes that need intellisense methods added to the autocomplete dictionary from this implementation
        /// </summary> 
        System.Collections.Generic.IList<string> DeclaringTypeNames { get; }

        /// <summary>
        /// determine if the property is mulitple value (collection)
        /// </summary>
        /// <returns>bool</returns>
        bool IsInstanceListSymbol ();
        }

    /// <summary>
    /// Filters the symbols collected for auto-completion.
    /// </summary>
    public interface IAutoCompleteSymbolFilter
        {
        /// <summary>
        /// filter collected symbol names with context symbols
        /// </summary>
        /// <param name="symbol">symbol</param>
        bool CanFilterSymbol(Symbol symbol);  
        }

    /// <summary>
    /// Publishes the symbol sets that are offered by the expression builder.
    /// </summary>
    public interface IExpressionBuilderPublisher
        {
        /// <summary>
        /// Gets the names of the symbol sets to publish.
        /// </summary>
        /// <returns>The list of symbol set names.</returns>
        System.Collections.Generic.IList<string> GetListOfPublishSymbolSet ();
        }
    }

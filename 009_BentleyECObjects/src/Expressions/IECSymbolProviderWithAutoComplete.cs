using System.Collections.Generic;

namespace Bentley.ECObjects.Expressions
{
/// <summary>
/// Adds value suggestions to a symbol provider. Both methods may return null, so callers must
/// handle it. For equality, null also means the symbol was not found, so null alone does not tell
/// an unknown symbol from one with no choices.
/// </summary>
public interface IECSymbolProviderWithAutoComplete : IECSymbolProvider
    {
    /// <summary>
    /// Get the allowed values for the specified parameter of the specified symbol used in an Expression. 
    /// </summary>
    /// <param name="symbol">Symbol (function or method name) whose parameter choices are to be returned.</param>
    /// <param name="parameterIndex">0-based index of the parameter being evaluated.</param>
    /// <param name="context">Supplies additional information about the context in which the expression is being parsed or evaluated.</param>
    /// <returns>List of allowable parameter values. May return null. Maybe never return an empty list.</returns>
    ICollection<string> GetAutoCompleteChoicesForParameter(string symbol, int parameterIndex, ECContext context);

    /// <summary>
    /// Get the allowed values that can be used in an equality operation with the specified symbol.
    /// </summary>
    /// <returns>List of allowable values. May return null when symbol is found but no get-autocomplete choices can be determined.
    /// Must return null when symbol is not found in table of IECSymbolProvidingObject's</returns>
    /// <param name="symbol">Symbol (function, method or property name) whose parameter choices are to be returned.</param>
    /// <param name="context">Supplies additional information about the context in which the expression is being parsed or evaluated.</param>
    ICollection<string> GetAutoCompleteChoicesForEquality(string symbol, ECContext context);
    }
}

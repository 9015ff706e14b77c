using System;
using System.Collections.Specialized;
using System.Xml;

namespace Bentley.ECObjects.Expressions
    {
    /// <summary>
    /// Interface for adding functions to a symbol table for any undefined function calls found by the ECFormatInstanceControler
    /// </summary>
    public interface IECSymbolProvider
        {
        #region Simple Properties

        /// <summary>
        /// Range (SeletionScope) name being used
        /// </summary>
        string Name { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Publishes the symbols in this interface to the given symbol table.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="contextObject"></param>
        /// <param name="requiredSymbolSets">List of symbol tables needed by the expressions that need to be compiled.</param>
        void PublishSymbols(ref ECContext context, object contextObject, StringCollection requiredSymbolSets);

        /// <summary>
        /// Called after PublishSymbols to give the SymbolProvider a chance to clean up.
        /// </summary>
        /// <param name="requiredSymbolSets">List of symbol tables needed by the expressions that need to be compiled.</param>
        void SymbolUsageComplete(StringCollection requiredSymbolSets);

        ///<summary>
        ///Writes documentation of the symbols.
        ///</summary>
        void DocumentSymbols(XmlTextWriter xwriter);

        #endregion
        }
    }

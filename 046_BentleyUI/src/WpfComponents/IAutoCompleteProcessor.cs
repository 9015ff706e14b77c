namespace Bentley.UI.WpfComponents
    {
    using System.Collections.ObjectModel;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;

    /// <summary>
    /// The language service behind an AutoCompleteTextEditor: it splits the text into contexts, supplies the
    /// completion lists and documentation, classifies symbols for colouring and builds the document shown.
    /// </summary>
    public interface IAutoCompleteProcessor
        {
        string GetContextFromText (string text, int caretIndex);
        ObservableCollection<AutoCompleteListEntry> GetListFromContext (string context);
        ObservableCollection<AutoCompleteListEntry> GetListForLiterals (Run run);
        ObservableCollection<AutoCompleteListEntry> GetFilteredList (ObservableCollection<AutoCompleteListEntry> unfilteredAutoCompleteList);
        int IndexOfMostRecentContextBreakingCharacter (string text);
        string GetDocumentationFor (string symbolSet);
        string GetDocumentationWithRun (Run currentRun);
        TextBlock GetDocumentationForMethod (Run runDotNode, Run currentNode, bool isNewParameter);
        bool IsInsideMethodCall (Run run);
        bool IsContextBreakingCharacter (char character);
        bool IsKnownSpecialSymbol (string symbol);
        bool IsRootSymbol (string symbol);
        bool IsArithmeticSymbol (string symbol);
        bool IsValueSymbol (string symbol);
        bool IsQuoteSymbol (string symbol);
        bool IsClassSymbol (string symbol);
        bool IsNodeRun (Run run);
        FlowDocument CreateFlowDocument (string text, MouseEventHandler mouseEvent);
        bool RunContainsError (Run run);
        }
    }

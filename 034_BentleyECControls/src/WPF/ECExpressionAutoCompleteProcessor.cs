using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Bentley.ECObjects;
using Bentley.ECObjects.Expressions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Internal;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;
using Bentley.UI.WpfComponents;

namespace Bentley.EC.Controls.WPF
    {
    /// <summary>
    /// Document service for ecexpression fields. Implements the <see cref="IAutoCompleteProcessor"/> interface.
    /// </summary>
    public class ECExpressionAutoCompleteProcessor : IAutoCompleteProcessor
        {
        // member variables
        private ECContext m_currentContext;
        private string m_currentSymbolSet;
        private ECEvaluator m_evaluator;
        private string m_filterString;
        private bool m_stringLiteralAutoComplete;
        private ECDocumentationProvider m_documentationProvider;
        private string m_docAccessor;


        // Symbols for the autocomplete list. These must be kept updated with our evaluation syntax
        private readonly string[] CLASS_SYMBOLS = new string[] { "ECRelationshipClass", "DirectionIndicator", "ECClass" };
        private readonly string[] ARITHMETIC_SYMBOLS = new string[] { "+", "-", "/", "\\", "&", "*", "=<", ">=", "<", ">", "==", "!=", "->", "mod" }; // "-" and ">" are not contiguous
        private readonly string[] VALUE_SYMBOLS = new string[] { "true", "false", "IIf", "IfNull", "where", "is", "for", "and" };
        private readonly char[] CONTEXT_BREAKING_CHARS = new char[] { '.', '(', ')', '[', ']', '{', '}', ':', ';', '\n', '\t', '\r', '"', ' ' };
        private IList<string> rootSymbols = new List<string> { "System", "SourceValue", "Related" };

        /// <summary>
        /// Default constructor that will initialize with the globals context
        /// </summary>
        public ECExpressionAutoCompleteProcessor ()
            {
            }

        /// <summary>
        /// Constructor that initializes with a current context
        /// </summary>
        /// <param name="context">our current context</param>
        public ECExpressionAutoCompleteProcessor (ECContext context)
            {
            if (context == null)
                {
                throw (ThrowingPolicy.Apply(new ArgumentNullException("context")));
                }
            CurrentContext = context;
            }

        /// <summary>
        /// Gets the context from text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="caretIndex">Index of the caret.</param>
        /// <returns>a string containing the context</returns>
        public string GetContextFromText (string text, int caretIndex)
            {
            try
                {
                // Container for holding where all the parenthesis start and end.
                // Key: The index of the parenthesis in the text.
                // Value: If the parenthesis was an opening or closing bracket.
                var parenthesisContainer = new Dictionary<int, char>();
                var bracketContainer = new Dictionary<int, char>();
                var curlyBracketContainer = new Dictionary<int, char>();

                // Container for starting indices of the namespaces
                var namespaceNodeStack = new Stack();

                // Containers for holding where spaces are between text
                var arrayStack = new Stack();
                var curlyBracketStack = new Stack();
                var whitespaceStack = new Stack();
                IList<int> quotes = new List<int>();

                // Container for indices of where spaces occur in the text
                var spaceStack = new Stack();

                var index = 0;
                foreach (var symbol in text)
                    {
                    // once we've reached the index just stop the loop
                    if (index == text.Length)
                        {
                        break;
                        }

                    // Whitespace inside an open string literal (an odd number of quotes so far)
                    // does not split the context.
                    if (char.IsWhiteSpace(symbol) && MostRecentQuoteIsClosed(quotes))
                        {
                        // Inside an unclosed (, [ or {, whitespace only limits the context within
                        // that group, so it is recorded for ShrinkContextStartIfNecessary to use.
                        if (namespaceNodeStack.Count > 0 || arrayStack.Count > 0 || curlyBracketStack.Count > 0)
                            {
                            // only want the content to the preceding space otherwise
                            whitespaceStack.Push(index);
                            }
                        else
                            {
                            // if we are not in an expression that we need the whole context
                            // to understand and the only thing after the whitespace is text 
                            // want to autocomplete the following text therefore only the text
                            // after the space is relevant.
                            var nextIndex = index + 1;
                            // The empty block after this for loop does nothing; the loop itself
                            // skips runs of whitespace.
                            for (; nextIndex < text.Length && char.IsWhiteSpace(text[nextIndex]); nextIndex++);
                                {
                                }
                            // A word start is recorded only if non-whitespace follows and it is
                            // not an opening bracket. Otherwise "Foo (" would cut the context
                            // between the name and its arguments.
                            if (nextIndex < text.Length && text[nextIndex] != '(' && text[nextIndex] != '[' && text[nextIndex] != '{')
                                {
                                spaceStack.Push(index + 1);
                                }
                            }
                        }
                    else if (symbol == '(' || symbol == ')')
                        {
                        parenthesisContainer.Add(index, symbol);
                        if (symbol == '(')
                            {
                            namespaceNodeStack.Push(index);
                            }
                        else
                            {
                            if (namespaceNodeStack.Count > 0)
                                {
                                namespaceNodeStack.Pop();
                                }
                            }
                        }
                    else if (symbol == '[' || symbol == ']')
                        {
                        bracketContainer.Add(index, symbol);
                        if (symbol == '[')
                            {
                            arrayStack.Push(index);
                            }
                        else
                            {
                            if (arrayStack.Count > 0)
                                {
                                arrayStack.Pop();
                                }
                            }
                        }
                    else if (symbol == '{' || symbol == '}')
                        {
                        curlyBracketContainer.Add(index, symbol);
                        if (symbol == '{')
                            {
                            curlyBracketStack.Push(index);
                            }
                        else
                            {
                            if (curlyBracketStack.Count > 0)
                                {
                                curlyBracketStack.Pop();
                                }
                            }
                        }
                    else if (symbol == '"')
                        {
                        quotes.Add(index);
                        }
                    index++;
                    }

                // get the start and end indices for the context
                int contextStart;
                int contextEnd = caretIndex;

                // Get the boundary for the start of the context
                SetInitialContextBounds(spaceStack, caretIndex, out contextStart);
                ShrinkContextStartIfNecessary(parenthesisContainer, whitespaceStack, '(', caretIndex, ref contextStart);
                ShrinkContextStartIfNecessary(bracketContainer, whitespaceStack, '[', caretIndex, ref contextStart);
                ShrinkContextStartIfNecessary(curlyBracketContainer, whitespaceStack, '{', caretIndex, ref contextStart);
                if(contextEnd >= text.Length)
                    {
                    contextEnd = text.Length;
                    }
                var context = text.Substring(contextStart, contextEnd - contextStart);
                return context;
                }
            catch (Exception ex)
                {
                HandlingPolicy.Apply(ex);
                return "";
                }
            }

        /// <summary>
        /// Pops word starts from the most recent back and takes the first one before the caret. If
        /// there is none, the context starts at 0.
        /// </summary>
        private static void SetInitialContextBounds (Stack namespaceNodeStartIndices, int caretIndex, out int contextStart)
            {
            contextStart = 0;
            while (namespaceNodeStartIndices.Count > 0)
                {
                int index = (int) namespaceNodeStartIndices.Pop();
                if (index < caretIndex)
                    {
                    contextStart = index;
                    return;
                    }
                }
            }

        /// <summary>
        /// Checks if the care is in a parenthesis which is in a namespace. Thus the context would just be what is in the parenthesis. 
        /// </summary>
        /// <param name="container">The container which holds the indices of all of the parenthesis.</param>
        /// <param name="caretIndex">Index of the caret.</param>
        /// <param name="contextStart">The context start index.</param>
        private static void ShrinkContextStartIfNecessary (Dictionary<int, char> container, Stack whitespace, char openingCharacter, int caretIndex, ref int contextStart)
            {
            var namespaceNodeStartIndices = new Stack();
            foreach (var keyValuePair in container)
                {
                if (keyValuePair.Value == openingCharacter && keyValuePair.Key < caretIndex)
                    {
                    namespaceNodeStartIndices.Push(keyValuePair.Key);
                    }
                else if (namespaceNodeStartIndices.Count > 0)
                    {
                    var namespaceStartIndex = (int) namespaceNodeStartIndices.Pop();
                    if (namespaceStartIndex < caretIndex && caretIndex <= keyValuePair.Key)
                        {
                        contextStart = namespaceStartIndex + 1;
                        // This pops from the shared whitespace stack, so entries removed here are
                        // gone for the later calls that handle other bracket kinds.
                        while (whitespace.Count > 0)
                            {
                            var lastWhitespaceIndex = (int) whitespace.Pop();
                            if (lastWhitespaceIndex < caretIndex && lastWhitespaceIndex >= namespaceStartIndex)
                                {
                                contextStart = lastWhitespaceIndex + 1;
                                break;
                                }
                            }
                        return;
                        }
                    }
                }
            }

        /// <summary>
        /// Used to figure out if we are in front of, or behind an open quote
        /// </summary>
        /// <param name="quotes">list of all quotes in order</param>
        /// <returns><c>true</c> if the most recent quote is a closing quote</returns>
        private static bool MostRecentQuoteIsClosed (IList<int> quotes)
            {
            //the only way to have an open quote is odd number of quotes
            if (quotes.Count % 2 == 0)
                {
                return true;
                }
            return false;
            }

        /// <summary>
        /// Gets the auto complete entry list from context.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>a list of auto complete entries</returns>
        public ObservableCollection<AutoCompleteListEntry> GetListFromContext (string context)
            {
            var autoCompleteList = GetIntellisenseList(context);
            var autoCompleteEntryList = new ObservableCollection<AutoCompleteListEntry>();
            // Composite List of Iterating Classes
            foreach (var entry in autoCompleteList)
                {
                //adds documentation for properties to a cache - so the documentation can be gotten later on
                if (entry.Property != null)
                    {
                    DocumentationProvider.AddPropertyDocumentationToCache(new List<IECProperty> { entry.Property });
                    }
                autoCompleteEntryList.Add(new AutoCompleteListEntry(entry.AutoCompleteEntrySymbol.Name, entry.DocumentationAccessor));
                }

            return autoCompleteEntryList;
            }

        /// <summary>
        /// Gets the list for literals.
        /// </summary>
        /// <param name="run">The run.</param>
        /// <returns>A list of possible String Literals</returns>
        public ObservableCollection<AutoCompleteListEntry> GetListForLiterals (Run run)
            {
            var currentRun = run as NodeRun;
            if (currentRun == null)
                {
                return new ObservableCollection<AutoCompleteListEntry>();
                }
            // set the filter string to the Text, removing quotes from it.
            FilterString = run.Text.Substring(1, run.Text.Length - 2);
            var currentNode = currentRun.Node;
            var parent = currentNode.Parent as LBracketNode;
            var argNode = currentNode.Parent as ArgumentTreeNode;
            var comparisonNode = currentNode.Parent as ComparisonNode;

            // we know the first one is the left child
            CallNode methodNode = null;
            int argumentNum = 0;
            if (argNode != null)
                {
                Node tempNode = argNode.Parent;
                // Climbs from the argument list to the enclosing call. If there is no CallNode
                // above it, this reaches a null parent and throws.
                while ((methodNode = tempNode as CallNode) == null)
                    {
                    tempNode = tempNode.Parent;
                    }
                // methodNode.Left is the callee, so the index counts the arguments before the
                // current one.
                argumentNum = GetMethodArgumentNumber(currentNode, methodNode.Left, argNode);
                }
            else
                {
                methodNode = currentNode.Parent as CallNode;
                }

            ObservableCollection<AutoCompleteListEntry> autoCompleteList;
            if (methodNode != null)
                {
                autoCompleteList = GetAutoCompleteListForStringParameter(methodNode.Left, argumentNum);
                }
            else if (comparisonNode != null)
                {
                autoCompleteList = GetAutoCompleteListForStringValue(comparisonNode.Left);
                }
            else if (parent != null)
                {
                autoCompleteList = GetAutoCompleteListForStringAccessor(parent);
                }
            else
                {
                autoCompleteList = new ObservableCollection<AutoCompleteListEntry>();
                }
            return autoCompleteList;
            }

        /// <summary>
        /// Gets the filtered list.
        /// </summary>
        /// <param name="unfilteredAutoCompleteList">the list to be filtered</param>
        /// <returns>A list of auto complete list entries that are filtered by the text to the left of the caret</returns>
        public ObservableCollection<AutoCompleteListEntry> GetFilteredList (ObservableCollection<AutoCompleteListEntry> unfilteredAutoCompleteList)
            {
            // if just a "." there was no filter string
            if (FilterString.Equals("."))
                {
                return unfilteredAutoCompleteList;
                }
            var filteredList = new ObservableCollection<AutoCompleteListEntry>();
            var addedItems = new List<string>();
            foreach (var item in unfilteredAutoCompleteList)
                {
                // do not add it twice - this should not happen, but jic.
                if (CultureInfo.CurrentCulture.CompareInfo.IndexOf(item.ToString(), FilterString, CompareOptions.IgnoreCase) != -1 && !addedItems.Contains(item.ToString()))
                    {
                    filteredList.Add(item);
                    addedItems.Add(item.ToString());
                    }

                }
            return filteredList;
            }

        /// <summary>
        /// This is used to get the symbol that is at the caret index
        /// </summary>
        /// <param name="text">the text</param>
        /// <param name="index">the caret index</param>
        /// <returns>The symbol at the caret</returns>
        public string GetSymbolAtIndex (string text, int index)
            {
            if (index < 0)
                {
                return "";
                }
            // Clamped so that a caret just past the end still reads the last symbol.
            if (index >= text.Length)
                {
                index = text.Length - 1;
                }
            if (index < 0)
                {
                return "";
                }

            var guard = index + 1; // +1 in case we are at the end or beginning of text
            // NOTE: We don't care about any part of the text AFTER the index. Only BEFORE.
            // find the symbol to the left side of the caret;
            var firstChar = 0;
            var lastChar = text.Length - 1;
            // Index 0 is never examined, so a symbol at the start of the text begins at 0 even if
            // text[0] is a breaking character.
            while (--guard > 0)
                {
                if (text[guard] != '.' && CONTEXT_BREAKING_CHARS.Contains(text[guard]))
                    {
                    firstChar = guard + 1;
                    break;
                    }
                }
            guard = index - 1;
            while (++guard < text.Length)
                {
                if (CONTEXT_BREAKING_CHARS.Contains(text[guard]))
                    {
                    lastChar = guard;
                    break;
                    }
                }
            // If the caret is on a breaking character with nothing before it, the result is empty.
            if (firstChar < lastChar)
                {
                return text.Substring(firstChar, lastChar - firstChar);
                }
            return "";

            }

        /// <summary>
        /// Returns the INDEX of the first (so the last) occurence of one of the <see cref="CONTEXT_BREAKING_CHARS"/> characters.
        /// </summary>
        /// <param name="text">the text to find the character</param>
        /// <returns>the index. If nothing found, returns 0.</returns>
        public int IndexOfMostRecentContextBreakingCharacter (string text)
            {
            var size = text.Length;
            while (--size >= 0)
                {
                if (CONTEXT_BREAKING_CHARS.Contains(text[size]))
                    {
                    return size + 1;
                    }
                }
            return 0;
            }

        /// <summary>
        /// Used to get the documentation.
        /// </summary>
        /// <param name="symbolSet">the symbol set.</param>
        /// <returns>the documentation as a <c>string</c></returns>
        public string GetDocumentationFor (string symbolSet)
            {
            string doc = "";
            try
                {
                doc = DocumentationProvider.GetDocumentationStringFor(CurrentSymbolSet + symbolSet);
                }
            catch (Exception ex)
                {
                HandlingPolicy.Apply(ex);
                }
            return doc;
            }

        public string GetDocumentationWithRun (Run currentRun)
            {
            var pivotMasterRun = currentRun as NodeRun;
            if (pivotMasterRun == null || pivotMasterRun.Node == null)
                {
                return "";
                }
            var symbolSet = GetSymbolSetWithNode(pivotMasterRun.Node);
            return DocumentationProvider.GetDocumentationStringFor(symbolSet);
            }

        /// <summary>
        /// Gets the auto complete list for string parameter.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="param">The param.</param>
        /// <returns>the list to be autocompleted </returns>
        public ObservableCollection<AutoCompleteListEntry> GetAutoCompleteListForStringParameter (Node node, int param)
            {
            var autoCompleteList = new ObservableCollection<AutoCompleteListEntry>();
            if (node == null)
                {
                return autoCompleteList;
                }
            var fullSymbolSet = GetSymbolSetWithNode(node);
            var providerName = DocumentationProvider.GetProvidersSymbolSet(fullSymbolSet);
            var provider = ECSymbolProviderManager.GlobalSymbolProviderManager.FindSymbolsProviderBySymbolSet(providerName) as IECSymbolProviderWithAutoComplete;
            if (provider != null)
                {
                var allMappedClasses = provider.GetAutoCompleteChoicesForParameter(node.NodeValue, param, CurrentContext);
                foreach (var entry in allMappedClasses)
                    {
                    autoCompleteList.Add(new AutoCompleteListEntry(entry, ""));
                    }
                }
            return autoCompleteList;
            }

        /// <summary>
        /// Gets the auto complete list for string value.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>the list to be autocompleted</returns>
        public ObservableCollection<AutoCompleteListEntry> GetAutoCompleteListForStringValue (Node node)
            {
            var autoCompleteList = new ObservableCollection<AutoCompleteListEntry>();
            // This writes a debug dump of the tree to a fixed local path on every call.
            ECEvaluator.PrintExpressionTree(node, "c:/bsw/topaz3/node.tree");

            BinaryNode binaryNode;
            // Descends to the rightmost operand of a comparison chain, but follows the left
            // (callee) side of a call, so that completion uses the symbol whose value is being
            // compared.
            while ((binaryNode = node as BinaryNode) != null)
                {
                if (binaryNode is CallNode)
                    {
                    node = binaryNode.Left;
                    continue;
                    }
                node = binaryNode.Right;
                }
            if (node == null)
                {
                return autoCompleteList;
                }

            var fullSymbolSet = GetSymbolSetWithNode(node);
            var providerName = DocumentationProvider.GetProvidersSymbolSet(fullSymbolSet);
            var provider = ECSymbolProviderManager.GlobalSymbolProviderManager.FindSymbolsProviderBySymbolSet(providerName) as IECSymbolProviderWithAutoComplete;
            if (provider != null)
                {
                var dotNode = node as DotNode;
                ECContext context;
                if (dotNode != null)
                    {
                    // will be used to eventually get the new TempInstance context for the path selector
                    context = GetContextForNode(dotNode.Container);
                    }
                else
                    {
                    context = CurrentContext;
                    }
                var allMappedClasses = provider.GetAutoCompleteChoicesForEquality(node.NodeValue, context);
                foreach (var entry in allMappedClasses)
                    {
                    autoCompleteList.Add(new AutoCompleteListEntry(entry, ""));
                    }
                }
            return autoCompleteList;
            }

        /// <summary>
        /// Goes through dot chains to their root. Calls are evaluated. Other nodes are looked up by
        /// name and turned into a nested context.
        /// </summary>
        private ECContext GetContextForNode (Node node)
            {
            DotNode dotNode;
            if ((dotNode = node as DotNode) != null)
                {
                return GetContextForNode(dotNode.Container);
                }
            if (node is CallNode)
                {
                return GetContextUsingEvaluation(node);
                }
            return GetContextForSymbol(CurrentContext.Find(node.NodeValue, true), CurrentContext);
            }

        /// <summary>
        /// Gets the auto complete list for string accessor.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>the list to be autocompleted</returns>
        public ObservableCollection<AutoCompleteListEntry> GetAutoCompleteListForStringAccessor (LBracketNode node)
            {
            // The in-order list is taken before the container is detached. Detaching it (setting
            // Parent to null) makes later climbs to the top of the tree stop at the accessor
            // expression. This changes the parsed tree for good.
            var orderedNodes = node.Container.InOrder();
            node.Container.Parent = null;
            // While the flag is set, methods are left out and choices are the members of the last
            // symbol. The flag must be cleared afterwards or ordinary completion would be
            // affected.
            m_stringLiteralAutoComplete = true;
            var availableOptions = GetAutoCompleteChoices(orderedNodes);
            m_stringLiteralAutoComplete = false;
            var autoCompleteList = new ObservableCollection<AutoCompleteListEntry>();
            foreach (var entry in availableOptions)
                {
                //adds documentation for properties to a cache - so the documentation can be gotten later on
                if (entry.Property != null)
                    {
                    DocumentationProvider.AddPropertyDocumentationToCache(new List<IECProperty> { entry.Property });
                    }
                autoCompleteList.Add(new AutoCompleteListEntry(entry.AutoCompleteEntrySymbol.Name, entry.DocumentationAccessor));
                }
            return autoCompleteList;
            }

        /// <summary>
        /// Builds the documentation key: a method signature when the node is a callee, otherwise
        /// "Schema:Class.member" from evaluation, or the dotted node text as a fallback. Errors are
        /// reported and give an empty string.
        /// </summary>
        private string GetSymbolSetWithNode (Node node)
            {
            var symbolSet = "";
            //  gets the symbol set which for a symbol
            try
                {
                var dotNode = node as DotNode;
                if (node.Parent is CallNode)
                    {
                    symbolSet = GetMethodSymbolSet(node);
                    }
                else if (dotNode != null && dotNode.Container is CallNode)
                    {
                    symbolSet = GetSchemaAndClassFromEvaluation(dotNode.Container, node, true);
                    }
                else if (dotNode != null && dotNode.Parent is LBracketNode)
                    {
                    symbolSet = GetSchemaAndClassFromEvaluation(dotNode.Parent, node, true);
                    }
                else
                    {
                    symbolSet = GetSchemaAndClassFromEvaluation(node, node, false);
                    }
                }
            catch (Exception ex)
                {
                HandlingPolicy.Apply(ex);
                }
            return symbolSet;
            }

        private string GetMethodSymbolSet (Node methodNode)
            {
            var options = EvaluationOptions.CreateLegacyOptions();
            options.EvaluationThrowsExceptions = false;
            options.AllowNull = true;
            ECEvaluationResult result;
            var dotNode = methodNode as DotNode;
            if (dotNode != null)
                {
                result = dotNode.GetReference(CurrentContext, true, options);
                }
            else
                {
                result = methodNode.GetReference(CurrentContext, options);
                }
            // The cast throws if the reference is not a method; GetSymbolSetWithNode catches that.
            var staticSymbol = (MethodSymbol) result.Symbol;

            return CreateMethodSymbolSet(staticSymbol, methodNode, methodNode.NodeValue);
            }

        private string GetSchemaAndClassFromEvaluation (Node exprTree, Node currentNode, bool isArray)
            {
            var options = EvaluationOptions.CreateLegacyOptions();
            options.EvaluationThrowsExceptions = false;
            options.AllowNull = true;
            var result = ECEvaluator.Evaluate(exprTree, CurrentContext, options);
            IECClass classType = null;
            if (result.Category == ResultCategory.PropertyValueClass)
                {
                // Only the first instance's class is used; an empty instance list would throw
                // here.
                classType = result.InstanceList[0].ClassDefinition;
                }
            else if (result.Category == ResultCategory.ArrayValue ||
                     result.Category == ResultCategory.PropertyValue ||
                     result.Category == ResultCategory.StructValue)
                {
                if (result.ExpressionECType != null)
                    {
                    var superType = result.ExpressionECType.GetType();
                    // For array or struct results the provider's class is used, because the
                    // expression type alone names the member type rather than the class that owns
                    // the member.
                    if (isArray ||
                        ((typeof (IECArrayType).IsAssignableFrom(superType) ||
                          typeof (IECClass).IsAssignableFrom(superType)) &&
                         result.Category == ResultCategory.StructValue))
                        {
                        classType = result.ProviderClassDefinition;
                        }
                    else if (typeof (IECClass).IsAssignableFrom(superType))
                        {
                        classType = (IECClass) result.ExpressionECType;
                        }
                    else if (typeof (IECArrayType).IsAssignableFrom(superType))
                        {
                        classType = ((IECArrayType) result.ExpressionECType).ElementType as IECClass;
                        }
                    }
                }
            else if (result.FirstNullProperty != null)
                {
                classType = result.FirstNullProperty.ClassDefinition;
                }
            string symbolSet;
            if (classType != null)
                {
                // Caches every property of the resolved class, so later lookups by
                // "Schema:Class.prop" can find them.
                DocumentationProvider.AddPropertyDocumentationToCache(classType.Properties(true));
                if (classType.Schema != null)
                    {
                    symbolSet = classType.Schema.Name + ":" + classType.Name;
                    }
                else
                    {
                    symbolSet = classType.Name;
                    }
                if (currentNode is DotNode)
                    {
                    symbolSet = symbolSet + "." + currentNode.NodeValue;
                    }
                }
            else
                {
                symbolSet = GetSymbolSetFromInOrderNodes(currentNode);
                }
            return symbolSet;
            }

        /// <summary>
        /// Gets the symbol set from in order nodes.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>the symbol set</returns>
        public static string GetSymbolSetFromInOrderNodes (Node node)
            {
            var lst = new List<Node>(node.InOrder());
            var symbolSet = "";
            //concatenate node values in order to form string
            foreach (var item in lst)
                {
                if (item is DotNode)
                    {
                    symbolSet = symbolSet + "." + item.NodeValue;
                    }
                else
                    {
                    symbolSet = symbolSet + item.NodeValue;
                    }
                }
            return symbolSet;
            }

        /// <summary>
        /// Gets the documentation for a method - used to display the documentation for the next parameter
        /// </summary>
        /// <param name="runDotNode">The run dot node.</param>
        /// <param name="currentNode">The current node.</param>
        /// <param name="isNewParameter">if true, the new parameter doc should be shown (i.e. if user just typed a comma)</param>
        /// <returns>a <c>TextBlock</c> with the documentation to show</returns>
        public TextBlock GetDocumentationForMethod (Run runDotNode, Run currentNode, bool isNewParameter)
            {
            var block = new TextBlock();
            var node = currentNode as NodeRun;
            var dotNode = runDotNode as NodeRun;
            try
                {
                if (node.Node != null && dotNode != null)
                    {
                    var parents = node.Node.GetParents();
                    // parents[0] and parents[1] are indexed without checking the count, so a node
                    // with fewer than two ancestors throws. The catch below turns that into an
                    // empty block. In the error case the parameter index is the number of commas
                    // typed so far.
                    if (parents[0] is ErrorNode && parents[1] is CallNode)
                        {
                        block = ECDocumentationProvider.GenerateBoldedDocumentationRun(
                            DocumentationProvider.GetDocumentationContainerFor(GetSymbolSetWithNode(((CallNode) parents[1]).Left)),
                            parents[0].NodeValue.Count(x => x == ','));
                        }
                    else if (node.Text == ")" && node.Node is CallNode)
                        {
                        // On ")" the argument count is the depth of the nested argument-list
                        // chain, plus one when a new parameter has just been started.
                        var numCommas = isNewParameter ? 1 : 0;
                        var argNode = ((CallNode) node.Node).Right as ArgumentTreeNode;
                        while (argNode != null)
                            {
                            numCommas++;
                            argNode = argNode.Left as ArgumentTreeNode;
                            }
                        block = ECDocumentationProvider.GenerateBoldedDocumentationRun(DocumentationProvider.GetDocumentationContainerFor(GetSymbolSetWithNode(dotNode.Node)), numCommas);
                        }
                    else
                        {
                        var parm = isNewParameter ? 1 : 0;
                        for (var i = 0; i < parents.Count; i++)
                            {
                            if (parents[i] is ArgumentTreeNode)
                                {
                                parm = GetMethodArgumentNumber(node.Node, dotNode.Node, (ArgumentTreeNode) parents[i]);
                                // If this is a new parameter being typed, therefore the next index will be used
                                if (isNewParameter)
                                    {
                                    parm++;
                                    }
                                break;
                                }
                            }
                        block = ECDocumentationProvider.GenerateBoldedDocumentationRun(DocumentationProvider.GetDocumentationContainerFor(GetSymbolSetWithNode(dotNode.Node)), parm);
                        }
                    }
                }
            catch
                {
                return new TextBlock();
                }

            return block;
            }

        /// <summary>
        /// Gets the index of the argument we are currently at.
        /// </summary>
        /// <param name="currentNode">The current node.</param>
        /// <param name="dotNode">The dot node.</param>
        /// <param name="node">The method node.</param>
        /// <returns>the index of the argument. (0-indexed) </returns>
        public static int GetMethodArgumentNumber (Node currentNode, Node dotNode, ArgumentTreeNode node)
            {
            var parm = 0;
            var nodes = node.Right.InOrder();
            foreach (var n in nodes)
                {
                if (dotNode == n)
                    {
                    break;
                    }
                if (currentNode == n)
                    {
                    parm = 1;
                    break;
                    }
                }
            node = node.Left as ArgumentTreeNode;
            while (node != null)
                {
                parm++;
                node = node.Left as ArgumentTreeNode;
                }
            return parm;
            }

        /// <summary>
        /// Determines whether the specified run is inside method call (aka inside parentheses).
        /// </summary>
        /// <param name="run">The run.</param>
        /// <returns>
        ///   <c>true</c> if the specified run is inside method call; otherwise, <c>false</c>.
        /// </returns>
        public bool IsInsideMethodCall (Run run)
            {
            var nodeRun = run as NodeRun;
            if (nodeRun != null && nodeRun.Node != null)
                {
                var parents = nodeRun.Node.GetParents();
                for (var i = 0; i < parents.Count; i++)
                    {
                    if (parents[i] is CallNode)
                        {
                        return true;
                        }
                    }
                }
            return false;
            }

        /// <summary>
        /// Determines whether the specified character is a character which breaks the context (as in does not allow a property to be evaluated).
        /// </summary>
        /// <param name="character">The character.</param>
        /// <returns>
        ///   <c>true</c> if the specified character breaks context; otherwise, <c>false</c>.
        /// </returns>
        public bool IsContextBreakingCharacter (char character)
            {
            // Digits also count here, so a number cannot start a property completion.
            if (CONTEXT_BREAKING_CHARS.Contains(character) || char.IsDigit(character))
                {
                return true;
                }
            return false;
            }

        /// <summary>
        /// Determines whether [is known special symbol] [the specified symbol].
        /// </summary>
        /// <param name="symbol">The symbol.</param>
        /// <returns>
        ///   <c>true</c> if [is known special symbol] [the specified symbol]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsKnownSpecialSymbol (string symbol)
            {
            if (IsRootSymbol(symbol) || IsArithmeticSymbol(symbol) || IsValueSymbol(symbol)
                || IsQuoteSymbol(symbol) || IsClassSymbol(symbol))
                {
                return true;
                }
            return false;
            }

        /// <summary>
        /// Determines whether symbol is a root symbol.
        /// </summary>
        /// <param name="symbol">The symbol.</param>
        /// <returns>
        ///   <c>true</c> if [is root symbol] [the specified symbol]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsRootSymbol (string symbol)
            {
            if (rootSymbols.Contains(symbol))
                {
                return true;
                }
            return false;
            }

        /// <summary>
        /// Determines whether symbol is an arithmetic symbol.
        /// </summary>
        /// <param name="symbol">The symbol.</param>
        /// <returns>
        ///   <c>true</c> if [is arithmetic symbol] [the specified symbol]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsArithmeticSymbol (string symbol)
            {
            if (ARITHMETIC_SYMBOLS.Contains(symbol))
                {
                return true;
                }
            return false;
            }

        /// <summary>
        /// Determines whether symbol is a value symbol.
        /// </summary>
        /// <param name="symbol">The symbol.</param>
        /// <returns>
        ///   <c>true</c> if [is value symbol] [the specified symbol]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsValueSymbol (string symbol)
            {
            if (VALUE_SYMBOLS.Contains(symbol))
                {
                return true;
                }
            return false;
            }

        /// <summary>
        /// Determines whether symbol is a quote symbol.
        /// </summary>
        /// <param name="symbol">The symbol.</param>
        /// <returns>
        ///   <c>true</c> if [is quote symbol] [the specified symbol]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsQuoteSymbol (string symbol)
            {
            // Needs both ends quoted. A single "\"" counts, since its first and last characters
            // are the same quote.
            if (symbol.Count() > 0 && symbol[0] == '"' && symbol[symbol.Count() - 1] == '"')
                {
                return true;
                }
            return false;
            }

        /// <summary>
        /// Determines whether symbol is a class symbol.
        /// </summary>
        /// <param name="symbol">The symbol.</param>
        /// <returns>
        ///   <c>true</c> if [is class symbol] [the specified symbol]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsClassSymbol (string symbol)
            {
            if (CLASS_SYMBOLS.Contains(symbol))
                {
                return true;
                }
            return false;
            }

        /// <summary>
        /// Checks if is node run.
        /// </summary>
        /// <param name="run">The run.</param>
        /// <returns>whether a run is a NodeRun</returns>
        public bool IsNodeRun (Run run)
            {
            var nodeRun = run as NodeRun;

            return nodeRun != null && nodeRun.Node != null;
            }

        /// <summary>
        /// Creates the flow document for display in the richtext editor.
        /// </summary>
        /// <param name="text">The text to be paresed into the flow document.</param>
        /// <param name="mouseEvent">The mouse event.</param>
        /// <returns>the <c>FlowDocument</c> of the text</returns>
        public FlowDocument CreateFlowDocument (string text, MouseEventHandler mouseEvent)
            {
            // Only interested in the Nodes, so parsing errors don't matter.
            Evaluator.Options.ParsingThrowsExceptions = false;
            var resultNode = Evaluator.ParseValueExpression(text);

            var doc = new FlowDocument();
            var paragraph = new Paragraph();
            var callNodes = new Stack<Node>();

            var index = 0;

            // The runs follow the in-order node sequence. Each run consumes text from the front,
            // so text always starts just after the last emitted node.
            var nodes = resultNode.InOrder();
            foreach (var node in nodes)
                {
                var nodeValue = node.NodeValue;
                // Nodes with no text, such as structural nodes, produce no run.
                if (string.IsNullOrEmpty(nodeValue))
                    {
                    continue;
                    }
                var length = nodeValue.Length;

                // Get the index of where we need to start the text run
                index = GetNextNodeRunIndex(node, text);

                // Create a run with the new node value - checking if there is any previous text that we need to
                // prepend to it.
                if (index > 0)
                    {
                    // NOTE: This can only happen if remaining text includes open brackets that this node is closing, so we 
                    // add a run for those first.
                    AddNodesForClosingParentheses(ref text, ref index, ref callNodes, ref paragraph, mouseEvent);

                    // This is happening in the case where we skipped some text in order to find our node value.
                    if (index > 0)
                        {
                        // This is where we would put any text that came before our node text (which could be present because the parser doesn't 
                        // necessarily pass though all of the text - because parsing errors.
                        paragraph.Inlines.Add(new NodeRun(text.Substring(0, index)));
                        // Set this for the next run.
                        text = text.Substring(index);
                        }
                    // The index is computed again against the shortened text. After the prefix is
                    // cut, a match is at 0, which for special nodes gives their sentinel.
                    index = GetNextNodeRunIndex(node, text);
                    }

                // This must come after the second index lookup, because that lookup is what can
                // return the sentinel values handled here.
                UpdateForSpecialNodeCases(ref text, ref index, ref callNodes, ref length, node);
                paragraph.Inlines.Add(new NodeRun(text.Substring(index, length), node, mouseEvent));
                // Everything up to the end of this node is consumed, so the next search cannot
                // match this node's text again.
                text = text.Substring(index + length);
                }
            // Trailing text not covered by any node, such as unmatched parentheses or text the
            // parser skipped, still becomes runs, so the document shows all of the input.
            if (!string.IsNullOrEmpty(text))
                {
                index = text.Length;
                AddNodesForClosingParentheses(ref text, ref index, ref callNodes, ref paragraph, mouseEvent);

                var finalRun = new NodeRun(text);
                paragraph.Inlines.Add(finalRun);
                }
            doc.Blocks.Add(paragraph);

            return doc;
            }

        /// <summary>
        /// Negative indices from GetNextNodeRunIndex are sentinels meaning the node text starts at
        /// position 0 and needs a special length. -1 means the value was not found, so the rest of
        /// the text becomes one run. -2 is a point literal whose length runs to its closing brace.
        /// -3 is a date/time literal of '@' plus its tick digits. -5 is a call node, which is also
        /// pushed so its closing parenthesis can later be linked to it.
        /// </summary>
        private static void UpdateForSpecialNodeCases (ref string text, ref int index, ref Stack<Node> callNodes, ref int length, Node node)
            {
            switch (index)
                {
                case -1:
                    HandlingPolicy.Apply(new ECObjectsException("Node value not found, this is a bug, probably wth the parser."));
                    length = text.Length;
                    index = 0;
                    break;
                case -2: // special case where index reveses that it is a point 2d
                    // Scanning starts after the opening brace at 0. The returned value is one past
                    // the closing brace, so it is used directly as a length.
                    length = GetClosingCurlyBrace(text, 1);
                    index = 0;
                    break;
                case -3: // special case where index reverses that it is a daetime
                    var dateTimeNode = node as DateTimeLiteralNode;
                    // Length is the tick count's digits plus one for the leading '@'; for example
                    // ticks 12345 give "@12345", length 6.
                    length = dateTimeNode.Value.Ticks.ToString(System.Globalization.CultureInfo.CurrentCulture).Length + 1;
                    index = 0;
                    break;
                case -5: // special case where index indicates that it is a call node - so we want to store it
                    var callNode = node as CallNode;
                    callNodes.Push(callNode);
                    length = callNode.NodeValue.Length;
                    index = 0;
                    break;
                }
            }

        /// <summary>
        /// Each ')' in the text before index gets its own run, tied to the most recently opened
        /// call node (LIFO), so nested calls close in order. Text before the ')' goes into a plain
        /// run. index is reduced by the same amount as is cut from text, so it keeps pointing at
        /// the same character.
        /// </summary>
        private static void AddNodesForClosingParentheses (ref string text, ref int index, ref Stack<Node> callNodes, ref Paragraph p,
                                                           MouseEventHandler mouseEvent)
            {
            // store off any closing parenthesis
            while (text.Substring(0, index).Contains(')'))
                {
                // If there are more ')' than recorded calls, the rest are left in the text to be
                // emitted as plain text.
                if (callNodes.Count <= 0)
                    {
                    break;
                    }

                var closingParen = text.IndexOf(')');
                if (closingParen > 0)
                    {
                    p.Inlines.Add(new NodeRun(text.Substring(0, closingParen)));
                    text = text.Substring(closingParen);
                    index = index - closingParen;
                    }
                p.Inlines.Add(new NodeRun(text.Substring(0, 1), callNodes.Pop(), mouseEvent));
                text = text.Substring(1);
                closingParen = text.IndexOf(')');
                index = index - 1;
                }
            }

        /// <summary>
        /// A result of 0 is never returned for the special node kinds: a match at position 0 is
        /// turned into its negative sentinel, and any other position (including -1 for not found)
        /// is returned as is, so the caller first emits the skipped text and then asks again.
        /// </summary>
        private static int GetNextNodeRunIndex (Node n, string text)
            {
            int index;

            var p2dNode = n as Point2DLiteralNode;
            if (p2dNode != null)
                {
                index = text.IndexOf("{", StringComparison.Ordinal);
                if (index != 0)
                    {
                    return index;
                    }
                return -2;
                }

            var p3dNode = n as Point3DLiteralNode;
            if (p3dNode != null)
                {
                index = text.IndexOf("{", StringComparison.Ordinal);
                if (index != 0)
                    {
                    return index;
                    }
                return -2;
                }

            var dateNode = n as DateTimeLiteralNode;
            if (dateNode != null)
                {
                index = text.IndexOf("@" + dateNode.Value.Ticks, StringComparison.Ordinal);
                if (index != 0)
                    {
                    return index;
                    }
                return -3;
                }
            var method = n as CallNode;
            if (method != null)
                {
                index = text.IndexOf(n.NodeValue, StringComparison.Ordinal);
                if (index != 0)
                    {
                    return index;
                    }
                return -5;
                }
            // Plain nodes match case-insensitively, because the node value may differ in case from
            // what was typed.
            return text.IndexOf(n.NodeValue, StringComparison.OrdinalIgnoreCase);
            }

        /// <summary>
        /// Runs the contains error.
        /// </summary>
        /// <param name="run">The run.</param>
        /// <returns>whether the run is an error node (or contains invalid syntax for the ECExpression language)</returns>
        public bool RunContainsError (Run run)
            {
            var nodeRun = run as NodeRun;
            if (nodeRun == null)
                {
                return false;
                }
            var errorNode = nodeRun.Node as ErrorNode;
            if (errorNode == null)
                {
                return false;
                }
            return true;
            }

        /// <summary>
        /// Gets the closing curly brace.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="start">The start.</param>
        /// <returns>the index of the closing bracket of the identified set</returns>
        private static int GetClosingCurlyBrace (string text, int start)
            {
            // Once an inner '{' is seen, open stays true, so the loop runs to the end of the text
            // and throws IndexOutOfRangeException. Only flat point literals end normally.
            bool open = false;
            while (text[start] != '}' || open)
                {
                if (text[start++] == '{')
                    {
                    open = true;
                    }
                }

            start = start + 1;

            return start;
            }

        /// <summary>
        /// Gets the context for a symbol - if a namespace symbol then its namespace context, if a
        /// property value symbol as long as the property value is a struct, the property will be
        /// returned, otherwise the current context will be returned.
        /// </summary>
        /// <param name="symbol">The symbol.</param>
        /// <param name="context">The context.</param>
        /// <returns>the <c>ECContext</c> found in the <c>Symbol</c></returns>
        private static ECContext GetContextForSymbol (Symbol symbol, ECContext context)
            {
            ECContext newContext;
            var namespaceSymbol = symbol as NamespaceSymbol;
            var propertyValueSymbol = symbol as PropertyValueSymbol;
            var instanceListSymbol = symbol as InstanceListSymbol;
            if (namespaceSymbol != null)
                {
                newContext = namespaceSymbol.NamedContext;
                }
            else if (propertyValueSymbol != null)
                {
                if (propertyValueSymbol.PropertyValue != null && ECTypeHelper.IsStruct(propertyValueSymbol.PropertyValue.Property.Type))
                    {
                    var classDefinition = ((IECStructValue) propertyValueSymbol.PropertyValue).ClassDefinition;
                    // Wraps the struct's class in a placeholder instance so that later lookups see
                    // the struct's members as an instance list.
                    var tempInstance = new ECExpressionECInstance(classDefinition, propertyValueSymbol.PropertyValue.Property) { InstanceId = "TempInstance" };
                    var list = new ECInstanceList(1);
                    list.Add(tempInstance);
                    newContext = new ECContext(context, list);
                    }
                else
                    {
                    return context;
                    }
                }
            else if (instanceListSymbol != null)
                {
                newContext = new ECContext(context, instanceListSymbol.InstanceList);
                }
            else
                {
                return context;
                }
            return newContext;
            }

        /// <summary>
        /// Gets the auto complete list for symbol.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="nss">The NSS.</param>
        /// <returns>a list of autocomplete entries</returns>
        private IList<ECExpressionAutoCompleteEntryInfo> GetAutoCompleteListForSymbol (ECContext context, NamespaceSymbol nss)
            {
            IList<ECExpressionAutoCompleteEntryInfo> autoCompleteList = new List<ECExpressionAutoCompleteEntryInfo>();
            var symbolTypesToInclude = new List<Type> { typeof(StaticMethodSymbol), typeof(StaticMethodWithContextSymbol), typeof(NamespaceSymbol), typeof(PropertyValueSymbol), typeof(ValueSymbol), typeof(InstanceListSymbol) };
            AddContextSymbolsToAutoCompleteList(context, ref autoCompleteList, symbolTypesToInclude);
            return autoCompleteList;
            }

        /// <summary>
        /// Gets the auto complete list for symbol.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="ils">The ils.</param>
        /// <returns>a list of autocomplete entries</returns>
        private IList<ECExpressionAutoCompleteEntryInfo> GetAutoCompleteListForSymbol (ECContext context, InstanceListSymbol ils)
            {
            IList<ECExpressionAutoCompleteEntryInfo> autoCompleteList = new List<ECExpressionAutoCompleteEntryInfo>();
            // add all of the Instance Properties
            foreach (var instance in ils.InstanceList)
                {
                // a bit hacky - but the way ProperyValueSymbol is handled - its type is InstanceList - and because the instance being iterated over
                // does not need a given type as part of it - it knows the property, so we get the property and check it against the list to not duplicate
                var ecExpressionECInstance = instance as ECExpressionECInstance;
                IECProperty propertyToIgnore = null;
                if (ecExpressionECInstance != null)
                    {
                    propertyToIgnore = ecExpressionECInstance.ECProperty;
                    }

                var properties = instance.ClassDefinition.Properties(true);
                foreach (var prop in properties)
                    {
                    if (propertyToIgnore == prop)
                        {
                        continue;
                        }
                    autoCompleteList.Add(new ECExpressionAutoCompleteEntryInfo(new PropertyValueSymbol(prop.Name, null), ECExpressionAutoCompleteEntryInfo.CreateDocumentationAccessor(prop), prop));
                    }
                var symbolTypesToInclude = new List<Type> { typeof(InstanceListMethodSymbol) };
                AddContextSymbolsToAutoCompleteList(context, ref autoCompleteList, symbolTypesToInclude);
                }
            return autoCompleteList;
            }

        /// <summary>
        /// Gets the auto complete list for symbol.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="nss">The NSS.</param>
        /// <returns>a list of autocomplete entries</returns>
        private IList<ECExpressionAutoCompleteEntryInfo> GetAutoCompleteListForSymbol (ECContext context, PropertyValueSymbol nss)
            {
            IList<ECExpressionAutoCompleteEntryInfo> autoCompleteList = new List<ECExpressionAutoCompleteEntryInfo>();
            // for struct values
            //  need to get all of the properties and display them as well.
            if (ECTypeHelper.IsStruct(nss.PropertyValue.Type))
                {
                // add support for structs
                var properties = ((IECClass) nss.PropertyValue.Type).Properties(true);

                foreach (var prop in properties)
                    {
                    autoCompleteList.Add(new ECExpressionAutoCompleteEntryInfo(new PropertyValueSymbol(prop.Name, null), ECExpressionAutoCompleteEntryInfo.CreateDocumentationAccessor(prop), prop));
                    }
                }

            else if (ECTypeHelper.IsPrimitive(nss.PropertyValue.Type))
                {
                // add the property method around it.
                var propertyNamespaceSymbol = context.Find("Property", true);
                if (propertyNamespaceSymbol != null)
                    {
                    var newNss = propertyNamespaceSymbol as NamespaceSymbol;
                    if (newNss != null)
                        {
                        var symbolTypesToInclude = new List<Type> { typeof(PropertyValueMethodSymbol) };
                        AddContextSymbolsToAutoCompleteList(newNss.NamedContext, ref autoCompleteList, symbolTypesToInclude);
                        }
                    }
                }
            return autoCompleteList;
            }

        /// <summary>
        /// Gets the auto complete list for a symbol.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="symbol">The symbol.</param>
        /// <returns>a list of autocomplete entries</returns>
        public IList<ECExpressionAutoCompleteEntryInfo> GetAutoCompleteListForSymbol (ECContext context, Symbol symbol)
            {
            var nss = symbol as NamespaceSymbol;
            var ils = symbol as InstanceListSymbol;
            var pvSymbol = symbol as PropertyValueSymbol;
            if (nss != null)
                {
                return GetAutoCompleteListForSymbol(context, nss);
                }
            if (ils != null)
                {
                return GetAutoCompleteListForSymbol(context, ils);
                }
            if (pvSymbol != null)
                {
                return GetAutoCompleteListForSymbol(context, pvSymbol);
                }
            return new List<ECExpressionAutoCompleteEntryInfo>();
            }

        /// <summary>
        /// Creates the method symbol set.
        /// </summary>
        /// <param name="symbol">The symbol.</param>
        /// <param name="methodNode">The method node.</param>
        /// <param name="docAccessor">The doc accessor.</param>
        /// <returns>The symbol set for the documentation provider</returns>
        private static string CreateMethodSymbolSet (MethodSymbol symbol, Node methodNode, string docAccessor)
            {
            if (symbol is StaticMethodSymbol)
                {
                if (methodNode == null)
                    {
                    return docAccessor;
                    }
                return GetSymbolSetFromInOrderNodes(methodNode);
                }

            string fullSymbolSet;
            try
                {
                fullSymbolSet = "";
                // Reflection is used to build a signature. Any failure falls back to the symbol's
                // full name plus its name.
                var methodInfo = symbol.GetMethodInfo(null);
                var parameterInfo = methodInfo.GetParameters();
                var ils = symbol as InstanceListMethodSymbol;

                var parameters = "";
                foreach (var parameter in parameterInfo)
                    {
                    // Instance List method symbols don't need to show the first parameter - which
                    // is always just an instance.
                    if (ils != null && parameter == parameterInfo[0])
                        {
                        continue;
                        }
                    if (String.IsNullOrEmpty(parameters))
                        {
                        parameters += parameter.ParameterType.Name.ToLower(CultureInfo.CurrentCulture);
                        }
                    else
                        {
                        parameters = parameters + ", " + parameter.ParameterType.Name.ToLower(CultureInfo.CurrentCulture);
                        }
                    }
                if (ils != null && !String.IsNullOrEmpty(symbol.DeclaringTypeName))
                    {
                    fullSymbolSet = symbol.DeclaringTypeName + "." + symbol.Name + "(" + parameters + ")";
                    }
                else
                    {
                    fullSymbolSet = methodInfo.DeclaringType.Name + "." + symbol.Name + "(" + parameters + ")";
                    }
                }
            catch
                {
                fullSymbolSet = symbol.FullName + "." + symbol.Name;
                }
            return fullSymbolSet;
            }

        /// <summary>
        /// Adds the context symbols to auto complete list.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="autoCompleteList">The list.</param>
        /// <param name="symbolTypesToInclude">The symbol types to include.</param>
        private void AddContextSymbolsToAutoCompleteList (ECContext context, ref IList<ECExpressionAutoCompleteEntryInfo> autoCompleteList, List<Type> symbolTypesToInclude)
            {
            // iterate over all of the symbols in this context
            if (context.Dictionary != null)
                {
                var iter = context.Dictionary.GetEnumerator();
                while (iter.MoveNext())
                    {
                    var de = (DictionaryEntry) iter.Current;
                    var symbol = de.Value as Symbol;
                    var method = symbol as MethodSymbol;
                    // don't include any methods if we are autocompleting for a string literal
                    if (m_stringLiteralAutoComplete && method != null)
                        {
                        continue;
                        }
                    if (!symbolTypesToInclude.Contains(symbol.GetType()))
                        {
                        continue;
                        }
                    string docAccessor;
                    if (String.IsNullOrEmpty(m_docAccessor))
                        {
                        docAccessor = symbol.Name;
                        }
                    else
                        {
                        docAccessor = m_docAccessor + "." + symbol.Name;
                        }
                    if (method != null)
                        {
                        autoCompleteList.Add(new ECExpressionAutoCompleteEntryInfo(symbol, CreateMethodSymbolSet(method, null, docAccessor)));
                        }
                    else
                        {
                        autoCompleteList.Add(new ECExpressionAutoCompleteEntryInfo(symbol, docAccessor));
                        }
                    }
                }
            // If context has an outer context, then recurse!
            if (context.Outer != null)
                {
                AddContextSymbolsToAutoCompleteList(context.Outer, ref autoCompleteList, symbolTypesToInclude);
                }
            }

        /// <summary>
        /// Mirrors the category handling of GetAutoCompleteUsingEvaluation but returns only the
        /// context. A failed evaluation, or a category not handled, gives an empty context.
        /// </summary>
        private ECContext GetContextUsingEvaluation (Node methodNode)
            {
            var options = EvaluationOptions.CreateLegacyOptions();
            options.EvaluationThrowsExceptions = false;
            options.AllowNull = true;
            ECEvaluationResult result;
            try
                {
                result = ECEvaluator.Evaluate(methodNode, CurrentContext, options);
                }
            catch (Exception)
                {
                return new ECContext();
                }

            switch (result.Category)
                {
                case (ResultCategory.PropertyValueClass):
                    var instances = result.InstanceList;
                    return new ECContext(CurrentContext.Outer, instances);
                case (ResultCategory.StructValue):
                    if (result.PropertyECType != null)
                        {
                        if (ECTypeHelper.IsStruct(result.PropertyECType) || ECTypeHelper.IsStructArray(result.PropertyECType))
                            {
                            return new ECContext(CurrentContext);
                            }
                        }
                    break;
                case (ResultCategory.StringValue):
                    {
                    if (result.PropertyECType != null && ECTypeHelper.IsPrimitive(result.PropertyECType))
                        {
                        // Determine if methodNode was property name + another word
                        var lBracket = methodNode as LBracketNode;
                        var dotNode = methodNode as DotNode;
                        // Assumes FirstNullProperty is set for string results from primitives. If
                        // it is null this throws.
                        var propertyName = result.FirstNullProperty.Name;
                        if (lBracket != null)
                            {
                            var index = lBracket.Index.NodeValue;
                            if (lBracket.Index is StringLiteralNode)
                                {
                                // Strip of quotation marks
                                index = index.Substring(1, index.Length - 2);
                                }
                            if (lBracket.Index is IntegerLiteralNode || propertyName == index)
                                {
                                return new ECContext(CurrentContext);
                                }
                            }
                        else if (dotNode != null)
                            {
                            var name = dotNode.NodeValue;
                            if (propertyName == name)
                                {
                                return new ECContext(CurrentContext);
                                }
                            }
                        }
                    break;
                    }
                case (ResultCategory.InstanceValue):
                case (ResultCategory.PropertyValue):
                case (ResultCategory.ArrayValue):
                    return new ECContext(CurrentContext);
                }
            return new ECContext();
            }

        /// <summary>
        /// Gets the auto complete using evaluation.
        /// </summary>
        /// <param name="methodNode">The method symbol.</param>
        /// <param name="orderedExpressionSymbols">The ordered expression symbols.</param>
        /// <returns>the list of autocomplete entries</returns>
        private IList<ECExpressionAutoCompleteEntryInfo> GetAutoCompleteUsingEvaluation (Node methodNode, ref IList<Node> orderedExpressionSymbols)
            {
            // remove the first node - it was already accounted for
            // find the node which is the parent of the state Node
            methodNode = GetTopOfNodeTree(methodNode);
            var dotNode = methodNode as DotNode;
            if (dotNode != null)
                {
                methodNode = dotNode.Container;
                }
            while (orderedExpressionSymbols.Count != 0 && methodNode.Parent != orderedExpressionSymbols[0])
                {
                orderedExpressionSymbols.RemoveAt(0);
                }
            var options = EvaluationOptions.CreateLegacyOptions();
            options.EvaluationThrowsExceptions = false;
            options.AllowNull = true;
            ECEvaluationResult result;
            try
                {
                result = ECEvaluator.Evaluate(methodNode, CurrentContext, options);
                }
            catch (Exception)
                {
                return new List<ECExpressionAutoCompleteEntryInfo>();
                }
            ECContext context;
            switch (result.Category)
                {
                case (ResultCategory.PropertyValueClass):
                    var instances = result.InstanceList;
                    // The result instances become an unnamed instance list whose members are
                    // suggested next.
                    var ils = new InstanceListSymbol("", instances);
                    context = new ECContext(CurrentContext.Outer, instances);
                    return GetAutoCompleteChoicesForNextSymbol(ils, context, ref orderedExpressionSymbols);
                case (ResultCategory.StructValue):
                    if (result.PropertyECType != null)
                        {
                        if (ECTypeHelper.IsStruct(result.PropertyECType) || ECTypeHelper.IsStructArray(result.PropertyECType))
                            {
                            context = new ECContext(CurrentContext);
                            var pvs = new PropertyValueSymbol("result", result.PropertyValue);
                            return GetAutoCompleteChoicesForNextSymbol(pvs, context, ref orderedExpressionSymbols);
                            }
                        }
                    break;
                case (ResultCategory.StringValue):
                    {
                    if (result.PropertyECType != null && ECTypeHelper.IsPrimitive(result.PropertyECType))
                        {
                        // Determine if methodNode was property name + another word
                        var lBracket = methodNode as LBracketNode;
                        dotNode = methodNode as DotNode;
                        var propertyName = result.FirstNullProperty.Name;
                        if (lBracket != null)
                            {
                            var index = lBracket.Index.NodeValue;
                            if (lBracket.Index is StringLiteralNode)
                                {
                                // Strip of quotation marks
                                index = index.Substring(1, index.Length - 2);
                                }
                            if (lBracket.Index is IntegerLiteralNode || propertyName == index)
                                {
                                context = new ECContext(CurrentContext);
                                var pvs = new PropertyValueSymbol("result", result.PropertyValue);
                                return GetAutoCompleteChoicesForNextSymbol(pvs, context, ref orderedExpressionSymbols);
                                }
                            }
                        else if (dotNode != null)
                            {
                            var name = dotNode.NodeValue;
                            if (propertyName == name)
                                {
                                context = new ECContext(CurrentContext);
                                var pvs = new PropertyValueSymbol("result", result.PropertyValue);
                                return GetAutoCompleteChoicesForNextSymbol(pvs, context, ref orderedExpressionSymbols);
                                }
                            }
                        }
                    break;
                    }
                case (ResultCategory.InstanceValue):
                case (ResultCategory.PropertyValue):
                case (ResultCategory.ArrayValue):
                    {
                    context = new ECContext(CurrentContext);
                    var pvs = new PropertyValueSymbol("result", result.PropertyValue);
                    return GetAutoCompleteChoicesForNextSymbol(pvs, context, ref orderedExpressionSymbols);
                    }
                }
            return new List<ECExpressionAutoCompleteEntryInfo>();
            }

        /// <summary>
        /// Gets the auto complete choices for next symbol.
        /// </summary>
        /// <param name="previousSymbol">The previous symbol.</param>
        /// <param name="context">The context.</param>
        /// <param name="orderedExpressionSymbols">The ordered expression symbols.</param>
        /// <returns>the list for autocomplete</returns>
        private IList<ECExpressionAutoCompleteEntryInfo> GetAutoCompleteChoicesForNextSymbol (Symbol previousSymbol, ECContext context, ref IList<Node> orderedExpressionSymbols)
            {
            // Only autocomplete for the last node
            if (orderedExpressionSymbols.Count == 0)
                {
                // This determines what auto complete list to display.
                if (m_stringLiteralAutoComplete)
                    {
                    return GetAutoCompleteListForSymbol(context, previousSymbol);
                    }

                return new List<ECExpressionAutoCompleteEntryInfo> { new ECExpressionAutoCompleteEntryInfo(previousSymbol) };
                }

            ECContext newContext;
            var node = orderedExpressionSymbols[0];
            orderedExpressionSymbols.RemoveAt(0);

            var lBracket = node as LBracketNode;
            var methodNode = node as CallNode;
            var symbol = context.Find(node.NodeValue, true);
            if (lBracket != null)
                {
                // Will always only have one symbol
                return GetAutoCompleteUsingEvaluation(node, ref orderedExpressionSymbols);
                }
            if (methodNode != null)
                {
                if (previousSymbol is MethodSymbol)
                    {
                    return GetAutoCompleteUsingEvaluation(node, ref orderedExpressionSymbols);
                    }
                return new List<ECExpressionAutoCompleteEntryInfo>();
                }
            // An unknown name, usually a partly typed member, offers the previous symbol's members
            // for filtering.
            if (symbol == null)
                {
                return GetAutoCompleteListForSymbol(context, previousSymbol);
                }
            if (string.IsNullOrEmpty(m_docAccessor))
                {
                m_docAccessor = symbol.Name;
                }
            else
                {
                m_docAccessor = m_docAccessor + "." + symbol.Name;
                }
            newContext = GetContextForSymbol(symbol, context);
            // we need to create the new context.
            return GetAutoCompleteChoicesForNextSymbol(symbol, newContext, ref orderedExpressionSymbols);
            }

        /// <summary>
        /// Gets the auto complete choices.
        /// </summary>
        /// <param name="orderedExpressionSymbols">The ordered expression symbols.</param>
        /// <returns>the possible options to auto complete the list</returns>
        public IList<ECExpressionAutoCompleteEntryInfo> GetAutoCompleteChoices (IList<Node> orderedExpressionSymbols)
            {
            IList<ECExpressionAutoCompleteEntryInfo> autoCompleteList;
            m_docAccessor = null;
            if (orderedExpressionSymbols.Count == 0)
                {
                // Default - show all possible root symbols
                autoCompleteList = new List<ECExpressionAutoCompleteEntryInfo>();
                var symbolTypesToInclude = new List<Type> { typeof(NamespaceSymbol), typeof(InstanceListSymbol), typeof(PropertyValueSymbol), typeof(ValueSymbol), typeof(StaticMethodSymbol) };
                AddContextSymbolsToAutoCompleteList(CurrentContext, ref autoCompleteList, symbolTypesToInclude);
                return autoCompleteList;
                }

            // if context is null (following an error) check if the current node exists (Test for things like DateTim(Now,1)
            var node = orderedExpressionSymbols[0];
            orderedExpressionSymbols.RemoveAt(0);
            var symbol = CurrentContext.Find(node.NodeValue, true);
            if (symbol == null)
                {
                autoCompleteList = new List<ECExpressionAutoCompleteEntryInfo>();
                // Error nodes are left out, so malformed input such as "DateTim(Now,1)" shows no
                // suggestions.
                if (node is ErrorNode)
                    {
                    return autoCompleteList;
                    }
                // If the symbol was not found, add in all the possible options
                if (orderedExpressionSymbols.Count == 0)
                    {
                    var symbolTypesToInclude = new List<Type> { typeof(NamespaceSymbol), typeof(InstanceListSymbol), typeof(PropertyValueSymbol), typeof(ValueSymbol), typeof(StaticMethodSymbol) };
                    AddContextSymbolsToAutoCompleteList(CurrentContext, ref autoCompleteList, symbolTypesToInclude);
                    }
                }
            else
                {
                // Sets the documentation path fresh for each request, so entries from an earlier
                // request do not carry over.
                m_docAccessor = symbol.Name;
                autoCompleteList = GetAutoCompleteChoicesForNextSymbol(symbol, GetContextForSymbol(symbol, CurrentContext), ref orderedExpressionSymbols);
                }
            if (orderedExpressionSymbols.Count != 0)
                {
                autoCompleteList = new List<ECExpressionAutoCompleteEntryInfo>();
                }
            return autoCompleteList;
            }

        /// <summary>
        /// Returns nothing after a trailing space or newline, after "..", or for an empty context.
        /// Otherwise the last parsed node's text becomes the filter.
        /// </summary>
        private IList<ECExpressionAutoCompleteEntryInfo> GetIntellisenseList (string context)
            {
            // Prevents that the auto complete list pops up after hitting space bar
            if (context.EndsWith(" ", StringComparison.Ordinal))
                {
                return new List<ECExpressionAutoCompleteEntryInfo>();
                }

            // Prevents that the auto complete list pops up after entering two dots in a row
            if (context.Contains(".."))
                {
                return new List<ECExpressionAutoCompleteEntryInfo>();
                }

            if (context.EndsWith("\n", StringComparison.Ordinal))
                {
                return new List<ECExpressionAutoCompleteEntryInfo>();
                }

            // If context is empty, no intellisense needed.
            if (string.IsNullOrEmpty(context))
                {
                return new List<ECExpressionAutoCompleteEntryInfo>();
                }

            // Only interested in the Nodes, so parsing errors don't matter.
            Evaluator.Options.ParsingThrowsExceptions = false;
            var result = Evaluator.ParseValueExpression(context);

            // Checks if Node tree was successfully parsed. Otherwise returns list of object of type ECExpressionAutoCompleteEntryInfo 
            var orderedExpressionSymbols = result.InOrder();
            if (orderedExpressionSymbols != null && orderedExpressionSymbols.Count > 0)
                {
                // set the filter string
                FilterString = orderedExpressionSymbols[orderedExpressionSymbols.Count - 1].NodeValue;
                return GetAutoCompleteChoices(orderedExpressionSymbols);
                }
            return new List<ECExpressionAutoCompleteEntryInfo>();
            }

        /// <summary>
        /// Gets the top of node tree.
        /// </summary>
        /// <param name="n">The n.</param>
        /// <returns>the top parent node</returns>
        private static Node GetTopOfNodeTree (Node n)
            {
            while (n.Parent != null)
                {
                n = n.Parent;
                }
            return n;
            }

        /// <summary>
        /// A null filter reads back as empty; an empty filter matches every entry.
        /// </summary>
        private string FilterString
            {
            get
                {
                if (m_filterString == null)
                    {
                    m_filterString = "";
                    }
                return m_filterString;
                }
            set
                {
                m_filterString = value;
                }
            }

        public string CurrentSymbolSet
            {
            get
                {
                if (m_currentSymbolSet == null)
                    {
                    m_currentSymbolSet = "";
                    }
                return m_currentSymbolSet;
                }
            set
                {
                // Null is ignored, so the property never returns null.
                if (value != null)
                    {
                    m_currentSymbolSet = value;
                    }
                }
            }

        public ECEvaluator Evaluator
            {
            get
                {
                if (m_evaluator == null)
                    {
                    m_evaluator = new ECEvaluator(CurrentContext);
                    }
                return m_evaluator;
                }
            set
                {
                if (value != null)
                    {
                    m_evaluator = value;
                    }
                }
            }

        public ECDocumentationProvider DocumentationProvider
            {
            get
                {
                // Created on first read, so callers always get a provider even if none was
                // assigned; assigning null is ignored.
                if (m_documentationProvider == null)
                    {
                    m_documentationProvider = new ECDocumentationProvider();
                    }
                return m_documentationProvider;
                }
            set
                {
                if (value != null)
                    {
                    m_documentationProvider = value;
                    }
                }
            }

        /// <summary>
        /// Gets or Sets the current context
        /// </summary>
        /// <value>The current context to Get or Set</value>
        public ECContext CurrentContext
            {
            get
                {
                if (m_currentContext == null)
                    {
                    // Created on first read, with the globals as its outer scope.
                    m_currentContext = new ECContext(ECContext.Globals);
                    }
                return m_currentContext;
                }
            set
                {
                if (value != null)
                    {
                    m_currentContext = value;
                    // The evaluator is replaced along with the context so parsing uses the new
                    // symbols.
                    Evaluator = new ECEvaluator(m_currentContext);
                    }
                }
            }
        }
    }

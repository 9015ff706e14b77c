using Bentley.Exceptions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Bentley.UI.WpfComponents
    {
    /// <summary>
    /// This code will be responsible for syntax highlighting, autocompletion, and for the intellisense boxes
    /// Interaction logic for AutoCompleteTextEditor.xaml
    /// </summary>
    [ComVisible(false)]
    public partial class AutoCompleteTextEditor : 
    UserControl, INotifyPropertyChanged
        {
        readonly string TAB = "    ";
        readonly string ROOT_SYMBOL_COLOR = "#0000FF";
        readonly string ARITHMETIC_SYMBOL_COLOR = "#2B91AF";
        readonly string VALUE_SYMBOL_COLOR = "#0000FF";
        readonly string QUOTE_SYMBOL_COLOR = "#A31515";
        readonly string CLASS_SYMBOL_COLOR = "#AF00DB";

        private string m_text;
        private UserControl userControl;
        private System.Windows.Forms.Form mainWindow;

        /// <summary>
        /// Creates a new AutoCompleteTextEditor.
        /// </summary>
        /// <param name="processor">The processor to handle the data updates from this editor.</param>
        public AutoCompleteTextEditor(IAutoCompleteProcessor processor)
            {
            this.InitializeComponent();
            this.AutoCompleteProcessor = processor;
            this.AutoCompleteList = new ObservableCollection<AutoCompleteListEntry>();
            }

        /// <summary>
        /// Creates a new AutoCompleteTextEditor.
        /// </summary>
        /// <param name="processor">The processor to handle the data updates from this editor.</param>
        /// <param name="userControl">The main user control. Use this or at least mainWindow to make sure tooltips work correctly on other monitors.</param>
        /// <param name="mainWindow">The main window form. Use this or at least userControl to make sure tooltips work correctly on other monitors.</param>
        public AutoCompleteTextEditor(IAutoCompleteProcessor processor, UserControl userControl, System.Windows.Forms.Form mainWindow)
            {
            this.InitializeComponent();
            this.userControl = userControl;
            this.mainWindow = mainWindow;
            this.AutoCompleteProcessor = processor;
            this.AutoCompleteList = new ObservableCollection<AutoCompleteListEntry>();
            }

        #region Events
        /// <summary>
        /// The event raised when properties of this class change.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This is the private member property raising changed events.
        /// </summary>
        /// <param name="name">The name of the property that has been changed.</param>
        protected void OnPropertyChanged(String name)
            {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (null != handler)
                handler(this, new PropertyChangedEventArgs(name));
            }
        #endregion

        #region Public Properties
        // The text that the user has entered. Setting it will synchronize the text 
        // without refreshing the autocomplete list.
        public string Text
            {
            get
                {
                string returnCopy = new TextRange(
                    autoCompleteTextEditor.Document.ContentStart,
                    autoCompleteTextEditor.Document.ContentEnd)
                    .Text;

                if (returnCopy.EndsWith("\r\n", StringComparison.CurrentCulture))
                    returnCopy = returnCopy.Substring(0, returnCopy.Length - 2);

                return returnCopy;
                }

            set
                {
                // Make sure the TextChanged event doesn't do anything
                m_ignoreTextChange = true;

                try
                    {
                    CreateFlowDocument(value);
                    }
                catch (System.Exception e)
                    {
                    m_ignoreTextChange = false;
                    HandlingPolicy.Apply(e);
                    }
                }
            }

        // The visibility of the autocomplete box
        public Visibility AutoCompleteBoxVisibility
            {
            get
                {
                return m_autoCompleteBoxVisibility;
                }

            set
                {
                if (this.m_autoCompleteBoxVisibility != value)
                    {
                    this.m_autoCompleteBoxVisibility = value;
                    this.OnPropertyChanged("AutoCompleteBoxVisibility");
                    }
                }
            }

        // The selected item on the autocomplete box, bound to the combo box
        public AutoCompleteListEntry AutoCompleteBoxSelectedItem
            {
            get
                {
                return this.m_selectedItem;
                }

            set
                {
                if (this.m_selectedItem != value)
                    {
                    // Always update the internal selected item, but don't do anything else
                    this.m_selectedItem = value;
                    this.OnPropertyChanged("AutoCompleteBoxSelectedItem");
                    }
                }
            }

        // Used to position the autocomplete box with respect to the carat
        public Thickness AutoCompleteBoxMargin
            {
            get
                {
                return m_autoCompleteBoxMargin;
                }

            set
                {
                if (m_autoCompleteBoxMargin != value)
                    {
                    this.m_autoCompleteBoxMargin = value;
                    this.OnPropertyChanged("AutoCompleteBoxMargin");
                    }
                }
            }

        // Creates autocomplete suggestions based on input
        public IAutoCompleteProcessor AutoCompleteProcessor { get; set; }

        // Gives the currently selection start, get and set
        public int SelectionStart
            {
            get
                {
                TextPointer docStart = this.autoCompleteTextEditor.Document.ContentStart;
                TextSelection selection = this.autoCompleteTextEditor.Selection;
                TextPointer start = selection.Start;
                TextRange rangeToCaret = new TextRange(docStart, start);
                return rangeToCaret.Text.Length;
                }
            set
                {
                TextPointer docStart = this.autoCompleteTextEditor.Document.ContentStart;
                TextPointer docEnd = this.autoCompleteTextEditor.Document.ContentEnd;
                TextRange range = new TextRange(docStart, docEnd);
                if (value > range.Text.Length)
                    value = range.Text.Length;

                try
                    {
                    SetCursorPosition(range.Text.Substring(0, value));
                    }
                catch (System.Exception e)
                    {
                    HandlingPolicy.Apply(e);
                    }
                }
            }

        // Gives the currently selection end, get only
        public int SelectionEnd
            {
            get
                {
                TextPointer docStart = this.autoCompleteTextEditor.Document.ContentStart;
                TextSelection selection = this.autoCompleteTextEditor.Selection;
                TextPointer end = selection.End;
                TextRange rangeToCaret = new TextRange(docStart, end);
                return rangeToCaret.Text.Length;
                }
            }

        // Gives the substring from 0 to SelectionStart; calculated based on
        // punctuation and end of the last key.
        string m_context = "";
        public string Context
            {
            get
                {
                return this.m_context;
                }

            set
                {
                if (!this.m_context.Equals(value))
                    {
                    this.m_context = value;
                    }
                }
            }

        // The list of entries for the autocomplete box, based on context
        ObservableCollection<AutoCompleteListEntry> m_autoCompleteList;
        public ObservableCollection<AutoCompleteListEntry> AutoCompleteList
            {
            get
                {
                if (m_autoCompleteList == null)
                    m_autoCompleteList = new ObservableCollection<AutoCompleteListEntry>();
                return this.m_autoCompleteList;
                }

            private set
                {
                if (this.m_autoCompleteList != value)
                    {
                    this.m_autoCompleteList = value;
                    this.OnPropertyChanged("AutoCompleteList");
                    }
                }
            }

        // Documentation for the currently selected autocomplete box item
        string m_documentation;
        public string Documentation
            {
            get
                {
                if (m_documentation != null && m_documentation.Length == 0)
                    m_documentation = null;
                return this.m_documentation;
                }

            private set
                {
                if (this.m_documentation != value)
                    {
                    this.m_documentation = value;
                    this.OnPropertyChanged("Documentation");
                    }
                }
            }

        private bool m_ignoreTextChange;
        private Visibility m_autoCompleteBoxVisibility = System.Windows.Visibility.Hidden;
        private Thickness m_autoCompleteBoxMargin;
        private AutoCompleteListEntry m_selectedItem;

        // Get the AutoCompleteTextEditor RichTextBox
        public RichTextBox TextBox
            {
            get
                {
                return autoCompleteTextEditor;
                }
            }
        #endregion Public Properties

        #region UI Events
        // Event for when the text changes. Changes to other properties not caught here. 
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
            {
            if (this.m_ignoreTextChange)
                {
                this.m_ignoreTextChange = false;
                return;
                }

            EditorTextChanged();
            }

        // Event for when a key is released
        bool m_leftShiftDown;
        bool m_rightShiftDown;
        private void TextBox_KeyUp(object sender, KeyEventArgs e)
            {
            if (e.Key == Key.LeftShift)
                m_leftShiftDown = false;
            else if (e.Key == Key.RightShift)
                m_rightShiftDown = false;

            // Backspacing
            if (methodPopup.IsOpen)
                if (e.Key == Key.Back)
                    {
                    //Handle backspace in the middle of argument listing to continue arg syntax/documentation
                    CreateParameterTooltip(Key.Back);
                    //Clears list of possible definition names
                    EditorTextChanged();
                    }
            }

        // The text the user has because of a completion or a backspace
        int m_caretOffset;
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
            {
            try
                {
                if (SelectionStart != SelectionEnd)
                    m_caretOffset = -1;
                else
                    m_caretOffset = 0;

                switch (e.Key)
                    {
                    case Key.LeftShift:
                        m_leftShiftDown = true;
                        break;
                    case Key.RightShift:
                        m_rightShiftDown = true;
                        break;
                    #region Syntax Characters
                    // Transfer the intellisense selection to the editor when parenthesis are entered
                    // Commas and periods dont complete intellisense
                    case Key.D9: // Left Parenthesis
                        if (LeftParenthesisEntered(e))
                            {
                            e.Handled = true;

                            // Escape any previous autocompletion if there is any beore a node
                            if (AutoCompleteBoxVisibility == Visibility.Visible && SelectionStart > 0 &&
                                !AutoCompleteProcessor.IsContextBreakingCharacter(Text[SelectionStart - 1]))
                                {
                                InsertSelectedAutoCompleteItemIntoEditor();
                                AutoCompleteBoxVisibility = Visibility.Hidden;
                                HideAutoCompleteTooltip();
                                }

                            m_caretOffset--;
                            InsertTextAtIndex(SelectionStart, SelectionEnd, "()");

                            // Reset the caret offset for cursor positioning
                            m_caretOffset = 0;

                            // Only show if not in quotes
                            if (!IsInsideQuotes(SelectionStart))
                                CreateParameterTooltip(Key.D9);
                            }
                        break;
                    // Don't show autocomplete box when typing commas, rather not at all
                    case Key.OemComma:
                        if (!IsInsideQuotes(SelectionStart) && AutoCompleteProcessor.IsInsideMethodCall(GetRun(autoCompleteTextEditor.Selection.Start)))
                            CreateParameterTooltip(Key.OemComma);
                        break;
                    // Send params to method tooltip if completing method call
                    case Key.D0: // Right Parenthesis
                        if (RightParenthesisEntered(e))
                            {
                            ClosingCharacterKeyPressed(')', ref e);

                            // Only show if not in quotes
                            if (!IsInsideQuotes(SelectionStart))
                                CreateParameterTooltip(Key.D0);
                            }
                        break;
                    case Key.Tab:
                        e.Handled = true;
                        this.InsertTextAtIndex(SelectionStart, SelectionEnd, TAB);
                        break;
                    // User must be able to open square brackets
                    case Key.Oem4: // Left brace
                        if (LeftSquigglyEntered(e))
                            {
                            e.Handled = true;
                            this.m_caretOffset--;
                            this.InsertTextAtIndex(SelectionStart, SelectionEnd, "{}");
                            }
                        if (LeftBracketEntered(e))
                            {
                            e.Handled = true;
                            this.m_caretOffset--;
                            this.InsertTextAtIndex(SelectionStart, SelectionEnd, "[]");
                            }
                        break;
                    case Key.Oem6: // Right brace
                        if (RightSquigglyEntered(e))
                            {
                            ClosingCharacterKeyPressed('}', ref e);
                            }
                        if (RightBracketEntered(e))
                            {
                            ClosingCharacterKeyPressed(']', ref e);
                            }
                        break;
                    // Auto-completes quotes 
                    case Key.Oem7:
                        if (!IsInsideQuotes(SelectionStart))
                            {
                            // We need auto-complete to take precendence if user needs to double tab
                            // to close comment.
                            e.Handled = true;

                            // Make sure we are not in the middle of a comment already if there was no
                            // auto-complete (inserted end quote).
                            if (SelectionStart < Text.Length && Text[SelectionStart] == '"')
                                SelectionStart++;
                            else if (NumberOfQuotesBeforeIndex(Text, SelectionStart) % 2 == 0)
                                {
                                m_caretOffset--;
                                InsertTextAtIndex(SelectionStart, SelectionEnd, "\"\"");
                                }

                            // When there are an odd amount of quotes, let the tab complete as a quote
                            else
                                e.Handled = false;
                            }

                        // Let the user slip out of quotes if they wish
                        else
                            {
                            //Obfuscating the other signs inside quotes by making them a part of a comment should be possible
                            e.Handled = false;

                            // User is trying to escape quote
                            if (SelectionStart < Text.Length && Text[SelectionStart - 1] != '\\' && Text[SelectionStart] == '"')
                                {
                                e.Handled = true;
                                SelectionStart++;
                                }
                            }
                        break;
                    #endregion
                    // Backspacing
                    case Key.Back:
                        PerformBackSpace(ref e);
                        break;
                    // Any other key
                    default:
                        if (AutoCompleteBoxVisibility == Visibility.Visible)
                            KeysDownDuringAutoComplete(ref e);
                        else if (methodPopup.IsOpen)
                            KeysDownDuringToolTip(ref e);
                        else e.Handled = false;
                        break;
                    }
                }
            catch (System.Exception exception)
                {
                e.Handled = false;
                HandlingPolicy.Apply(exception);
                };
            }

        // Event for when a key is pressed during tooltip
        void KeysDownDuringToolTip(ref KeyEventArgs e)
            {
            // handle tooltip specific
            switch (e.Key)
                {
                case Key.Escape:
                    HideParameterTooltip();
                    break;
                case Key.Left:
                    CreateParameterTooltip(Key.Left);
                    break;
                case Key.Right:
                    CreateParameterTooltip(Key.Right);
                    break;
                case Key.Up:
                case Key.Down:
                    HideParameterTooltip();
                    break;

                default:
                    break;
                }
            }

        // Event for when a key is pressed during autocomplete
        void KeysDownDuringAutoComplete(ref KeyEventArgs e)
            {

            e.Handled = true;

            // if a valid item is selected and an autocomplete key (space, period, etc) is pressed, 
            // then insert that item then the key, and clear respective lists
            switch (e.Key)
                {
                case Key.Down:
                    this.MoveAutoCompleteBoxSelectionDown();
                    break;
                case Key.Up:
                    this.MoveAutoCompleteBoxSelectionUp();
                    break;
                case Key.Space:
                    this.InsertSelectedAutoCompleteItemIntoEditor(" ");
                    break;
                case Key.OemPeriod:
                    this.InsertSelectedAutoCompleteItemIntoEditor(".");
                    break;
                case Key.Return:
                    this.InsertSelectedAutoCompleteItemIntoEditor();
                    AutoCompleteBoxVisibility = Visibility.Hidden;
                    this.HideAutoCompleteTooltip();
                    break;
                case Key.Tab:
                    this.InsertSelectedAutoCompleteItemIntoEditor();
                    AutoCompleteBoxVisibility = Visibility.Hidden;
                    this.HideAutoCompleteTooltip();
                    break;
                case Key.Left:
                    AutoCompleteBoxVisibility = Visibility.Hidden;
                    this.HideAutoCompleteTooltip();
                    e.Handled = false;
                    if (methodPopup.IsOpen)
                        CreateParameterTooltip(Key.Left);
                    else if (this.SelectionStart > 0)
                        {
                        e.Handled = true;
                        this.SelectionStart--;
                        }
                    break;
                case Key.Right:
                    AutoCompleteBoxVisibility = Visibility.Hidden;
                    this.HideAutoCompleteTooltip();
                    e.Handled = false;
                    if (methodPopup.IsOpen)
                        CreateParameterTooltip(Key.Right);
                    else if (this.SelectionStart < Text.Length - 1)
                        {
                        e.Handled = true;
                        this.SelectionStart++;
                        }
                    break;
                case Key.Escape:
                    if (autoCompletePopup.IsOpen)
                        this.HideAutoCompleteTooltip();
                    else
                        AutoCompleteBoxVisibility = Visibility.Hidden;
                    break;
                default:
                    e.Handled = false;
                    break;
                }
            }

        // Events for moving the cursor or otherwise clicking somewhere where the 
        // tooltips don't close, cancelling them if they are open.
        private void autoCompleteTextEditor_MouseDown(object sender, MouseButtonEventArgs e)
            {
            if (AutoCompleteBoxVisibility == Visibility.Visible)
                {
                this.AutoCompleteBoxVisibility = Visibility.Hidden;
                this.HideAutoCompleteTooltip();
                }
            this.HideParameterTooltip();
            }

        // Insert the autocomplete value into the box
        private void autoCompleteBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
            {
            this.InsertSelectedAutoCompleteItemIntoEditor();
            AutoCompleteBoxVisibility = Visibility.Hidden;
            }

        // When auto complete box selection changes scrolldown
        private void autoCompleteBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
            {
            ListBox box = sender as ListBox;
            if (box != null)
                if (box.SelectedIndex >= 0)
                    box.ScrollIntoView(box.Items[box.SelectedIndex]);
            }

        private void autoCompleteItem_MouseEnter(object sender, MouseEventArgs e)
            {
            ListBoxItem item = sender as ListBoxItem;
            if (item == null)
                return;
            AutoCompleteListEntry entry = item.Content as AutoCompleteListEntry;
            if (entry == null)
                return;
            String documentation = AutoCompleteProcessor.GetDocumentationFor(entry.DisplayName);
            if (!String.IsNullOrEmpty(documentation))
                this.Documentation = documentation;
            }

        // Run event for when a run is hovered over
        private void autoCompleteEditorRun_MouseEnter(object sender, MouseEventArgs e)
            {
            Run run = sender as Run;
            string tip = this.AutoCompleteProcessor.GetDocumentationWithRun(run);
            if (!String.IsNullOrEmpty(tip))
                run.ToolTip = tip;
            else
                run.ToolTip = null;
            }

        // Event for when the user switches to a different program, 
        // making sure tooltips don't cover it up
        private void Current_Deactivated(object sender, EventArgs e)
            {
            methodPopup.IsOpen = false;
            }
        #endregion

        #region Private Methods
        // Creates a list of entries to go into the autocomplete list box, based on context
        private void EditorTextChanged()
            {
            #region Context
            // Get the last symbol from the context substring being right of caret;
            // set it as the context.
            TextPointer docStart = this.autoCompleteTextEditor.Document.ContentStart;
            TextSelection selection = this.autoCompleteTextEditor.Selection;
            TextPointer start = selection.Start;
            TextRange rangeToCaret = new TextRange(docStart, start);
            this.Context = this.AutoCompleteProcessor.GetContextFromText(Text, rangeToCaret.Text.Length);
            #endregion

            try
                {
                if (String.IsNullOrEmpty(this.Context))
                    this.AutoCompleteList = new ObservableCollection<AutoCompleteListEntry>();

                // Handle case where context is in quotes
                else if (this.Context[0] == '"')
                    this.AutoCompleteList = this.AutoCompleteProcessor.GetListForLiterals(this.GetRun(this.GetCursorPosition(Text.Substring(0, SelectionStart))));
                else
                    this.AutoCompleteList = this.AutoCompleteProcessor.GetListFromContext(m_context);

                // And filter based on last symbol
                AutoCompleteList = AutoCompleteProcessor.GetFilteredList(AutoCompleteList);
                this.SortAutoCompleteList();

                this.UpdateAutoCompleteBoxLocation();
                this.RefreshComboBox();
                this.SyntaxHighlight();
                }
            catch (System.Exception e)
                {
                HandlingPolicy.Apply(e);
                this.AutoCompleteList = new ObservableCollection<AutoCompleteListEntry>();
                autoCompleteBox.Visibility = Visibility.Hidden;
                }
            }

        // Sort the list
        private void SortAutoCompleteList()
            {
            IOrderedEnumerable<AutoCompleteListEntry> sortedList = this.AutoCompleteList.OrderBy(entry => entry.ToString());
            AutoCompleteList = new ObservableCollection<AutoCompleteListEntry>(sortedList);
            }

        // Change the currently selected element of the auto complete box
        private void MoveAutoCompleteBoxSelectionDown()
            {
            int index = AutoCompleteList.IndexOf(AutoCompleteBoxSelectedItem);
            if (index < AutoCompleteList.Count - 1 && index >= 0)
                {
                AutoCompleteBoxSelectedItem = AutoCompleteList[index + 1];
                ShowAutoCompleteTooltip();
                }
            }

        // Change the currently selected element of the auto complete box
        private void MoveAutoCompleteBoxSelectionUp()
            {
            int index = AutoCompleteList.IndexOf(AutoCompleteBoxSelectedItem);
            if (index <= AutoCompleteList.Count && index > 0)
                {
                AutoCompleteBoxSelectedItem = AutoCompleteList[index - 1];
                ShowAutoCompleteTooltip();
                }
            }

        // Helper method to insert text and update array / text
        private void InsertTextAtIndex(int start, int end, string newText)
            {
            int size = end - start;
            if (size + start > Text.Length)
                size = Text.Length - start;
            string toReturn = Text.Remove(start, size);
            Text = toReturn.Insert(start, newText);
            SelectionStart = start + newText.Length;

            this.AutoCompleteList = new ObservableCollection<AutoCompleteListEntry>();
            AutoCompleteBoxVisibility = Visibility.Hidden;
            this.HideAutoCompleteTooltip();
            this.EditorTextChanged();
            }

        // puts the selected autocomplete item into the text
        private void InsertSelectedAutoCompleteItemIntoEditor(String concatString = "")
            {
            TextPointer docStart = this.autoCompleteTextEditor.Document.ContentStart;
            TextSelection selection = this.autoCompleteTextEditor.Selection;
            TextPointer start = selection.Start;
            TextRange rangeToCaret = new TextRange(docStart, start);
            m_ignoreTextChange = true;

            int stopIndex = rangeToCaret.Text.Length;
            if (stopIndex > Text.Length)
                stopIndex = Text.Length;
            try
                {
                int caretIndex = AutoCompleteProcessor.IndexOfMostRecentContextBreakingCharacter(
                    Text.Substring(0, stopIndex));
                //Handle replacing the incomplete definition name with selected definition name in text
                int backspaceOffset = rangeToCaret.Text.Length - caretIndex;
                m_caretOffset = 0;
                InsertTextAtIndex(caretIndex, caretIndex + backspaceOffset, AutoCompleteBoxSelectedItem.DisplayName + concatString);

                }
            catch (Exception e)
                {
                m_caretOffset = 0;
                HandlingPolicy.Apply(e);
                }
            }

        // Set the editor caret position from a string. The position will be
        // at the end of that string. Called when the editor changes.
        private void SetCursorPosition(String matchString)
            {
            autoCompleteTextEditor.CaretPosition = GetCursorPosition(matchString);
            }

        // Returns a cursor position at the end of the given string
        private TextPointer GetCursorPosition(String matchString)
            {
            string allTextSoFar = "";
            for (var pointer = autoCompleteTextEditor.Document.ContentStart; pointer.CompareTo(autoCompleteTextEditor.Document.ContentEnd) < 0; pointer = pointer.GetNextContextPosition(LogicalDirection.Forward))
                {
                var type = pointer.GetPointerContext(LogicalDirection.Backward);
                if (type == TextPointerContext.ElementStart && pointer.Parent is Run)
                    {
                    m_text = ((Run)pointer.Parent).Text;
                    if (m_text.Length > 0)
                        {
                        var prevLength = allTextSoFar.Length;
                        allTextSoFar += m_text;
                        if (allTextSoFar.Length > matchString.Length && allTextSoFar.StartsWith(matchString, StringComparison.CurrentCulture))
                            return ((Run)pointer.Parent).ContentStart.GetPositionAtOffset(matchString.Length - prevLength + m_caretOffset, LogicalDirection.Backward);
                        if (allTextSoFar == matchString) return ((Run)pointer.Parent).ContentStart.GetPositionAtOffset(m_text.Length + m_caretOffset, LogicalDirection.Backward);
                        }
                    }
                }
            return autoCompleteTextEditor.Document.ContentStart;
            }

        // Gets whether or not we're inside quotes based on runs
        private bool IsInsideQuotes(int index)
            {
            //Add text until we recieve the text i.e 'Get text before index'.
            //Then 'Get runs' until we have a run that exceeds the Index.
            //Check if between two Start quotes = ' and End quotes '.
            String textBeforeIndex = Text.Substring(0, index);
            string textSoFar = "";
            string lastElement = "";

            for (var pointer = autoCompleteTextEditor.Document.ContentStart; pointer.CompareTo(autoCompleteTextEditor.Document.ContentEnd) < 0; pointer = pointer.GetNextContextPosition(LogicalDirection.Forward))
                {
                var type = pointer.GetPointerContext(LogicalDirection.Backward);
                if (type == TextPointerContext.ElementStart && pointer.Parent is Run)
                    {
                    lastElement = ((Run)pointer.Parent).Text;
                    if (lastElement.Length > 0)
                        {
                        textSoFar += lastElement;
                        if (textSoFar.Length > textBeforeIndex.Length && textSoFar.StartsWith(textBeforeIndex, StringComparison.CurrentCulture))
                            return StartsAndEndsWithQuotes(lastElement);
                        }
                    }
                }
            return false;
            }

        // Helper method to tell if a text is starting and ending with quotes
        static bool StartsAndEndsWithQuotes(string text)
            {
            return text.StartsWith("\"", StringComparison.CurrentCulture) && text.EndsWith("\"", StringComparison.CurrentCulture);
            }
        #endregion

        #region Autocomplete Stuff
        private void ShowAutoCompleteTooltip()
            {
            // Get the current autocomplete box item's data context
            ListBoxItem boxItem = this.autoCompleteBox.ItemContainerGenerator.ContainerFromItem(this.AutoCompleteBoxSelectedItem) as ListBoxItem;
            if (boxItem == null)
                {
                this.HideAutoCompleteTooltip();
                return;
                }
            AutoCompleteListEntry entry = boxItem.Content as AutoCompleteListEntry;
            if (entry == null)
                {
                this.HideAutoCompleteTooltip();
                return;
                }

            // Set the content of the tooltip
            string documentation = AutoCompleteProcessor.GetDocumentationFor(entry.DocumentationAccessor);
            if (!String.IsNullOrWhiteSpace(documentation))
                {
                TextBlock content = new TextBlock();
                content.Inlines.Add(documentation);
                content.Background = Brushes.LightGray;
                content.Foreground = Brushes.Black;
                content.Padding = new Thickness(6);
                autoCompletePopup.Child = content;

                // Set the placement and locations
                autoCompletePopup.Placement = PlacementMode.Relative;

                if(System.Windows.Application.Current != null && System.Windows.Application.Current.MainWindow != null)
                    {
                    autoCompletePopup.PlacementTarget = (Panel)System.Windows.Application.Current.MainWindow.Content;
                    }
                else
                    {
                    autoCompletePopup.PlacementTarget = userControl;
                    }
                this.autoCompleteBox.UpdateLayout();
                content.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
                content.UpdateLayout();
                this.PositionAutoCompleteTooltip(boxItem, content);
                autoCompletePopup.IsOpen = true;
                return;
                }

            this.HideAutoCompleteTooltip();
            }

        // Position the autocomplete tooltip to the right of the auto complete box
        private void PositionAutoCompleteTooltip(ListBoxItem boxItem, TextBlock content)
            {
            // Determine where the box is for relativity
            Point position = boxItem.TranslatePoint(new Point(0, 0), Window.GetWindow(boxItem));

            // Get the absolute position of the box
            Point screenPosition = boxItem.PointToScreen(new Point(0, 0));
            screenPosition = UpdatePointBasedOnCurrentMonitor(screenPosition);

            // Get the width of the monitor (coordinates are monitor specific in wpf, would need to use .net form)
            double monitorWidth = this.GetScreen().Bounds.Width;
            double boxWidth, contentWidth;

            // Use the pixel size, since we want to know correct sizes with DPI scaling off
            contentWidth = GetElementPixelSize(content, true).Width;
            boxWidth = GetElementPixelSize(this.autoCompleteBox, false).Width;
            /* 
             * Currently, we are mostly correct with positioning, but there are a few 
             * conditions specified below.
             * 1. If the window froms hang off the right of the screen, then position to the left.
             * 2. If the window doesn't hang off the right side of the screen, unless it
             * hangs off the left of the screen
             */
            // Layout to the left 
            if (contentWidth > (monitorWidth - (screenPosition.X + boxWidth)))
                {
                // If the content will hang off the left side of the screen, bad time
                // We probably need a better condition than just this, but it suffices for now
                // This should fix side - overlap though
                if (contentWidth > (screenPosition.X - 3))
                    {
                    this.autoCompletePopup.HorizontalOffset = position.X + this.autoCompleteBox.ActualWidth;
                    this.autoCompletePopup.VerticalOffset = this.AutoCompleteBoxMargin.Top + this.autoCompleteBox.ActualHeight;
                    }
                else
                    {
                    this.autoCompletePopup.HorizontalOffset = position.X - content.DesiredSize.Width - 3;
                    this.autoCompletePopup.VerticalOffset = position.Y;
                    }
                }

            // Layout to the right
            else
                {
                this.autoCompletePopup.HorizontalOffset = position.X + this.autoCompleteBox.ActualWidth;
                this.autoCompletePopup.VerticalOffset = position.Y;
                }
            }

        // Compute the correct absolute location of the point based on the current monitor size.
        private Point UpdatePointBasedOnCurrentMonitor(Point p)
            {
            System.Windows.Forms.Screen current = GetScreen();
            if (!current.Primary) // compute absolute position on 2nd monitor
                p.X -= (current.Bounds.X);
            return p;
            }
        // Get the screen of the parent window
        private System.Windows.Forms.Screen GetScreen()
            {
            if(System.Windows.Application.Current != null && System.Windows.Application.Current.MainWindow != null)
                {
                return System.Windows.Forms.Screen
                    .FromHandle(
                        new System.Windows.Interop.WindowInteropHelper(
                            System.Windows.Application.Current.MainWindow).Handle);
                }
            return System.Windows.Forms.Screen.FromHandle(mainWindow.Handle);
            }

        // Gets the actual pixel size of an element regardless of dpi setting.
        // Modified from http://stackoverflow.com/questions/6401196/wpf-uielement-actual-size-is-not-returning-actual-size
        public static Size GetElementPixelSize(UIElement element, bool useDesired)
            {
            Matrix transformToDevice;
            var source = PresentationSource.FromVisual(element);
            if (source != null)
                transformToDevice = source.CompositionTarget.TransformToDevice;
            else
                using (var source1 = new HwndSource(new HwndSourceParameters()))
                    transformToDevice = source1.CompositionTarget.TransformToDevice;

            if(useDesired)
                return (Size)transformToDevice.Transform((Vector)element.DesiredSize);
            return (Size)transformToDevice.Transform((Vector)element.RenderSize);
            }

        // Hide the autocomplete tooltip
        private void HideAutoCompleteTooltip()
            {
            this.autoCompletePopup.IsOpen = false;
            }

        // Reposition the autocomplete box
        private void UpdateAutoCompleteBoxLocation()
            {
            // Set to a constant for now, we might remove the ability to alter this later.
            // We also don't want the tooltip to overlap the context methods tooltip.
            this.autoCompleteBox.MaxHeight = 120;

            // Get the caret position
            Rect rec = autoCompleteTextEditor.CaretPosition.GetCharacterRect(LogicalDirection.Forward);

            // If context methods are showing, we want autocomplete positioned right
            // next to the first word in the context methods tooltip
            double left;
            if (this.methodPopup.IsOpen)
                left = this.methodPopup.HorizontalOffset - 1;
            else
                left = rec.X - 1;

            // We don't want to take this into account when measuring autocomplete box size
            autoCompleteBox.Visibility = Visibility.Hidden;
            AutoCompleteBoxMargin = new Thickness(0, 0, 0, 0);
            this.autoCompleteBox.UpdateLayout();

            // Compute whether or not the autocomplete box will collide with the right of the editor,
            // and move it to accomodate
            double boxWidth = this.autoCompleteBox.ActualWidth;
            double rightOffset = this.autoCompleteTextEditor.ActualWidth - left;
            if (rightOffset < boxWidth)
                {
                // Allow a small buffer so autocomplete box will never touch the very side of editor
                double newLeft = this.autoCompleteTextEditor.ActualWidth - boxWidth - 3;
                if (newLeft >= 0)
                    left = newLeft;
                }

            // If context methods are showing, we want autocomplete positioned right
            // next to the first word in the context methods tooltip
            double top;
            if (this.methodPopup.IsOpen)
                top = this.methodPopup.VerticalOffset + this.methodPopup.Child.RenderSize.Height - 1;
            else
                top = rec.Y - 1;

            // Compute whether or not the autocomplete box will collide with the buttom of the editor,
            // and move it to accomodate
            double boxHeight = this.autoCompleteBox.ActualHeight;
            double bottomOffset = this.autoCompleteTextEditor.ActualHeight - top;
            if (bottomOffset < boxHeight)
                {
                // Allow a small buffer so autocomplete box will never touch the very side of editor
                double newTop = this.autoCompleteTextEditor.ActualHeight - boxHeight - bottomOffset - 3;
                if (newTop >= 0)
                    top = newTop;
                else if (top > bottomOffset)
                    {
                    this.autoCompleteBox.MaxHeight = top;
                    top = 0;
                    }
                else
                    {
                    this.autoCompleteBox.MaxHeight = bottomOffset;
                    top = rec.Y + rec.Height;
                    }
                }
            else if(!this.methodPopup.IsOpen)
                top += rec.Height;

            this.AutoCompleteBoxMargin = new Thickness(left, top, 0, 0);
            }

        // Refresh the combo box
        private void RefreshComboBox()
            {
            // Start as 0
            if (AutoCompleteList.Count > 0)
                {
                // Set the items being to the first element
                this.AutoCompleteBoxSelectedItem = this.AutoCompleteList[0];
                // Show the box
                AutoCompleteBoxVisibility = Visibility.Visible;
                this.ShowAutoCompleteTooltip();
                }
            // If there are no items, hide
            else
                {
                AutoCompleteBoxVisibility = Visibility.Hidden;
                this.HideAutoCompleteTooltip();
                }
            }

        // returns the current run from cursor position
        public Run GetRun(TextPointer cursorPos)
            {
            for (var pointer = cursorPos; pointer.CompareTo(autoCompleteTextEditor.Document.ContentEnd) < 0; pointer = pointer.GetNextContextPosition(LogicalDirection.Forward))
                {
                if (pointer.Parent is Run)
                    return (Run)pointer.Parent;
                }
            return null;
            }
        #endregion

        #region Syntax Highlight
        /// <summary>
        /// Applies syntax highlighting and error underlining to the runs of the editor document.
        /// </summary>
        public void SyntaxHighlight()
            {
            if (autoCompleteTextEditor.Document == null)
                return;
            autoCompleteTextEditor.TextChanged -= TextBox_TextChanged;

            for (var pointer = autoCompleteTextEditor.Document.ContentStart; pointer.CompareTo(autoCompleteTextEditor.Document.ContentEnd) < 0;
                pointer = pointer.GetNextContextPosition(LogicalDirection.Forward))
                {
                var type = pointer.GetPointerContext(LogicalDirection.Backward);

                //Getting pointers to the run and its text if relevant, for highlighting
                if (type == TextPointerContext.ElementStart && pointer.Parent is Run)
                    {
                    Run run = (Run)pointer.Parent;
                    var str = run.Text;
                    if (str.Length > 0) //Outies at index 0 when Runs are joined
                        {
                        TextRange wordRange = new TextRange(run.ContentStart, run.ContentEnd);

                        // Arithmetic Operators
                        if (AutoCompleteProcessor.IsKnownSpecialSymbol(str))
                            {
                            // We don't want to try to get the color if the runs were joined
                            if (AutoCompleteProcessor.IsRootSymbol(str))
                                wordRange.ApplyPropertyValue(TextElement.ForegroundProperty,
                                    (SolidColorBrush)new BrushConverter().ConvertFrom(ROOT_SYMBOL_COLOR));
                            else if (AutoCompleteProcessor.IsArithmeticSymbol(str))
                                wordRange.ApplyPropertyValue(TextElement.ForegroundProperty,
                                    (SolidColorBrush)new BrushConverter().ConvertFrom(ARITHMETIC_SYMBOL_COLOR));
                            else if (AutoCompleteProcessor.IsValueSymbol(str))
                                wordRange.ApplyPropertyValue(TextElement.ForegroundProperty,
                                    (SolidColorBrush)new BrushConverter().ConvertFrom(VALUE_SYMBOL_COLOR));
                            else if (AutoCompleteProcessor.IsQuoteSymbol(str))
                                wordRange.ApplyPropertyValue(TextElement.ForegroundProperty,
                                    (SolidColorBrush)new BrushConverter().ConvertFrom(QUOTE_SYMBOL_COLOR));
                            else if (AutoCompleteProcessor.IsClassSymbol(str))
                                wordRange.ApplyPropertyValue(TextElement.ForegroundProperty,
                                    (SolidColorBrush)new BrushConverter().ConvertFrom(CLASS_SYMBOL_COLOR));
                            }

                        if (AutoCompleteProcessor.RunContainsError(run))
                            {
                            TextDecoration decor = new TextDecoration();
                            decor.Location = TextDecorationLocation.Underline;
                            Pen pen = new Pen();
                            pen.Thickness = 3;
                            VisualBrush brush = new VisualBrush();
                            brush.Viewbox = new Rect(0, 0, 3, 2);
                            brush.ViewboxUnits = BrushMappingMode.Absolute;
                            brush.Viewport = new Rect(0, 0.8, 6, 4);
                            brush.ViewportUnits = BrushMappingMode.Absolute;
                            brush.TileMode = TileMode.Tile;
                            Path path = new Path();
                            path.Stroke = Brushes.Red;
                            path.StrokeThickness = 0.2;
                            path.StrokeEndLineCap = PenLineCap.Square;
                            path.StrokeStartLineCap = PenLineCap.Square;
                            path.Data = Geometry.Parse("M 0,1 C 1,0 2,2 3,1");
                            brush.Visual = path;
                            pen.Brush = brush;
                            decor.Pen = pen;
                            TextDecorationCollection decorations = new TextDecorationCollection();
                            decorations.Add(decor);
                            wordRange.ApplyPropertyValue(Inline.TextDecorationsProperty, decorations);
                            }
                        }
                    }
                }
            autoCompleteTextEditor.TextChanged += TextBox_TextChanged;
            }
        #endregion

        /// <summary>
        /// Replaces the editor document with one created by the processor from the given text.
        /// </summary>
        /// <param name="text"></param>
        internal void CreateFlowDocument(string text)
            {
            autoCompleteTextEditor.Document.IsEnabled = true; // otherwise initializing manager strips content if non-empty, like if previously edited
            autoCompleteTextEditor.Document = AutoCompleteProcessor.CreateFlowDocument(text, this.autoCompleteEditorRun_MouseEnter);
            }
        #region Intellisense
        // Function to create the parameter tooltip
        void CreateParameterTooltip(Key key)
            {
            // This is needed or else the text might be stale.
            this.RefreshText();
            bool isComma = false;

            // These wont' exist in cases where we are trying to close a method manually.
            Run cursorRun = new Run();
            Run closestDotNode = new Run();

            // Find intersect cursor position runs
            if (key == Key.Right)
                {
                // make sure right is an incremental position of cursor when user operates arrow key
                if (this.SelectionStart + 1 <= Text.Length)
                    {
                    cursorRun = GetRun(GetCursorPosition(Text.Substring(0, this.SelectionStart + 1)));
                    closestDotNode = GetDotNodeRun(SelectionStart);
                    }
                else
                    {
                    this.HideParameterTooltip();
                    return;
                    }
                }
            else if (key == Key.Left)
                {
                // make sure left is incremental left from its position when user operates arrow key
                cursorRun = GetRun(GetCursorPosition(this.Text.Substring(0, this.SelectionStart - 1)));
                closestDotNode = GetDotNodeRun(SelectionStart - 2);
                }
            else
                {
                cursorRun = GetRun(autoCompleteTextEditor.Selection.Start);
                closestDotNode = GetDotNodeRun(SelectionStart - 1);
                }


            if (key == Key.OemComma || cursorRun.Text == ",")
                isComma = true;

            // Checks whether we are within a method call
            bool insideClosedMethod = false;
            if (cursorRun.Text == ")" || key == Key.D0) // trying to close a method
                {
                // Ensure we are inside either a previously closed parenthesis or are backspacing (not manually closing)
                // Key.Back is necessary to make sure we aren't inside a method at all
                if (key == Key.OemComma || key == Key.Back)
                    {
                    cursorRun = GetRun(GetCursorPosition(this.Text.Substring(0, SelectionStart + 1)));
                    insideClosedMethod = true;
                    }
                }

            // Was unable to get the correct syntax/method for a nested method for some reason
            if (!insideClosedMethod && (cursorRun.Text == ")" || key == Key.D0))
                {
                cursorRun = new Run();

                // Handling multiple closing parenthesis (closing more than one method call)
                int i = 0;
                if (key == Key.D0)
                    i = 1;
                else if (key == Key.Right)
                    i = 2;

                // Make sure this is still within the bounds of the string
                if (this.SelectionStart + i <= this.Text.Length)
                    {
                    cursorRun = GetRun(GetCursorPosition(this.Text.Substring(0, SelectionStart + i)));
                    closestDotNode = GetDotNodeRun(this.SelectionStart + i - 2);
                    }
                else
                    {
                    this.HideParameterTooltip();
                    return;
                    }
                }

            // Make sure we have a cursor run
            if (AutoCompleteProcessor.IsNodeRun(cursorRun))
                {
                TextBlock content = AutoCompleteProcessor.GetDocumentationForMethod(closestDotNode, cursorRun, isComma);

                // Show only if the tooltip would have text
                if (content.Inlines.Count > 0)
                    this.ShowParameterTooltip(content);
                else
                    this.HideParameterTooltip();
                }
            }

        // This method will return the closest node run based on the desired index
        Run GetDotNodeRun(int index)
            {
            // Keep a stack to see if we're in a method name
            Stack<String> stack = new Stack<String>();
            String str = this.Text;

            //Start from the closest point and go backwards
            for (; index >= 0; index--)
                {
                // Ensure this isn't the paren for the method we're examining
                if (str[index] == '(' && stack.Count == 0)
                    return GetRun(GetCursorPosition(this.Text.Substring(0, index)));

                // Inner open parens
                if (str[index] == '(')
                    stack.Pop();

                // Inner closed parens
                else if (str[index] == ')')
                    stack.Push(")");
                }

            // Stack was empty for some reason
            return new Run();
            }

        // Show the method tooltip
        private void ShowParameterTooltip(TextBlock content)
            {
            if(System.Windows.Application.Current != null)
                System.Windows.Application.Current.Deactivated += this.Current_Deactivated;
            content.Background = Brushes.LightGray;
            content.Foreground = Brushes.Black;
            content.Padding = new Thickness(6);

            methodPopup.Child = content;

            methodPopup.Placement = PlacementMode.Relative;
            methodPopup.PlacementTarget = autoCompleteTextEditor;
            // Update the context methods tooltip position based on cursor when displayed
            Rect rec = autoCompleteTextEditor.CaretPosition.GetCharacterRect(LogicalDirection.Forward);
            methodPopup.HorizontalOffset = rec.X;
            methodPopup.VerticalOffset = rec.Y + rec.Height + 3;
            methodPopup.IsOpen = true;
            }

        // Hide the tooltip
        private void HideParameterTooltip()
            {
            methodPopup.IsOpen = false;
            }

        // Helper method to refresh text after moving the text pointer. This will strip colors, 
        // but keeps the text synced.
        void RefreshText()
            {
            int newStart = this.SelectionStart;
            this.Text = Text;
            this.SelectionStart = newStart;
            this.SyntaxHighlight();
            }
        #endregion

        #region Parenthesis/Brackets
        void ClosingCharacterKeyPressed(char closingCharacter, ref KeyEventArgs e)
            {
            //Handle dual '}' or ')' p
            if (this.SelectionStart < Text.Length && Text[SelectionStart] == closingCharacter)
                {
                e.Handled = true;
                int startingPosition = this.SelectionStart;
                m_caretOffset = 0;
                while (this.SelectionStart == startingPosition)
                    this.SelectionStart++;
                }
            this.AutoCompleteBoxVisibility = Visibility.Hidden;
            this.HideAutoCompleteTooltip();
            }
        #endregion

        #region Backspacing
        void PerformBackSpace(ref KeyEventArgs e)
            {
            // A fix for removing empty parentheses, when they are entered with auto-close
            if (IndexIsInsideEmptyEnclosingCharacters(SelectionStart) && SelectionStart == SelectionEnd)
                {
                e.Handled = true;
                StringBuilder myText = new StringBuilder(Text);
                myText.Remove(SelectionStart - 1, 2);
                int store = this.SelectionStart - 1;
                Text = myText.ToString();
                SelectionStart = store;
                EditorTextChanged();//this will clear definion name auto complete
                }
            }

        // Helper method to test if the index is between an empty pair of enclosing characters
        bool IndexIsInsideEmptyEnclosingCharacters(int index)
            {
            // Check to see if we're inside empty parentheses or brackets or sqares or quotes
            // by looking at the start and end characters
            if (index != Text.Length && index > 0)
                if ((Text[index - 1] == '(' && Text[index] == ')')
                    || (Text[index - 1] == '[' && Text[index] == ']')
                    || (Text[index - 1] == '{' && Text[index] == '}')
                    || (Text[index - 1] == '"' && Text[index] == '"'))
                    {
                    return true;
                    }
            return false;
            }
        #endregion

        #region Brackets
        static int NumberOfQuotesBeforeIndex(String text, int caret)
            {
            int i = -1;
            int result = 0;
            if (caret > text.Length)
                caret = text.Length;
            while (++i < caret)
                if (text[i] == '\"')
                    result++;
            return result;
            }

        bool LeftParenthesisEntered(KeyEventArgs e)
            {
            // Make sure the left parenthesis is being pressed correctly
            if (e.Key == Key.D9 &&
                (m_leftShiftDown || m_rightShiftDown) &&
                ((e.KeyStates & KeyStates.Down) > 0))
                {
                return true;
                }

            return false;
            }

        bool RightParenthesisEntered(KeyEventArgs e)
            {
            // Make sure the right parenthesis is being pressed correctly
            if (e.Key == Key.D0 &&
                (m_leftShiftDown || m_rightShiftDown) &&
                ((e.KeyStates & KeyStates.Down) > 0))
                {
                return true;
                }

            return false;
            }

        bool LeftBracketEntered(KeyEventArgs e)
            {
            if (e.Key == Key.Oem4 &&
                !m_leftShiftDown &&
                !m_rightShiftDown &&
                ((e.KeyStates & KeyStates.Down) > 0))
                {
                return true;
                }

            return false;
            }

        bool RightBracketEntered(KeyEventArgs e)
            {
            if (e.Key == Key.Oem6 &&
                !m_leftShiftDown &&
                !m_rightShiftDown &&
                ((e.KeyStates & KeyStates.Down) > 0))
                {
                return true;
                }

            return false;
            }

        bool LeftSquigglyEntered(KeyEventArgs e)
            {
            if (e.Key == Key.Oem4)
                {
                if ((m_leftShiftDown || m_rightShiftDown) &&
                    ((e.KeyStates & KeyStates.Down) > 0))
                    {
                    return true;
                    }
                }

            return false;
            }

        bool RightSquigglyEntered(KeyEventArgs e)
            {
            if (e.Key == Key.Oem6)
                {
                if ((m_leftShiftDown || m_rightShiftDown) &&
                    ((e.KeyStates & KeyStates.Down) > 0))
                    {
                    return true;
                    }
                }

            return false;
            }
        #endregion
        }
    }

using System.Windows;
using Bentley.ECObjects.Expressions;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.UI.WpfComponents;

namespace Bentley.EC.Controls.WPF
    {
    /// <summary>
    /// Interaction logic for ECExpressionTextBox.xaml
    /// </summary>
    public partial class ECExpressionTextBox
        {
        /// <summary>
        /// Constructor for ECExpressionTextBox.
        /// </summary>
        public ECExpressionTextBox()
            {
            InitializeComponent();

            // The processor must exist before the editor, because AutoCompleteTextEditor is built
            // from it.
            AutoCompleteProcessor = new ECExpressionAutoCompleteProcessor();
            TextEditor = new AutoCompleteTextEditor(AutoCompleteProcessor);

            Content = TextEditor;
            }

        /// <summary>
        /// Constructor for ECExpressionTextBox.
        /// </summary>
        /// <param name="context">ECContext to use instead of the default one.</param>
        public ECExpressionTextBox(ECContext context)
            {
            InitializeComponent();
            // The context passed in is handed to the processor in place of the default one.
            AutoCompleteProcessor = new ECExpressionAutoCompleteProcessor(context);
            TextEditor = new AutoCompleteTextEditor(AutoCompleteProcessor);

            Content = TextEditor;
            }

        /// <summary>
        /// Sets the currently displayed ECExpression in the text box.
        /// </summary>
        /// <param name="ecExpression">The ECExpression or string you'd like to show in the text box.</param>
        public void SetExpression(string ecExpression)
            {
            // Resets the caret and hides the auto-complete box before replacing the text, then
            // reapplies highlighting to the new text.
            TextEditor.SelectionStart = 0;
            TextEditor.AutoCompleteBoxVisibility = Visibility.Collapsed;
            TextEditor.Text = ecExpression;
            TextEditor.SyntaxHighlight();
            }

        /// <summary>
        /// The AutoCompleteProcessor created for this TextBox. Used to publish symbols and determine methods to display.
        /// </summary>
        public ECExpressionAutoCompleteProcessor AutoCompleteProcessor { get; protected set; }

        /// <summary>
        /// Clears the contents of the the TextBox.
        /// </summary>
        public void ClearTextBox()
            {
            // Unlike SetExpression, this does not reapply syntax highlighting after clearing.
            TextEditor.SelectionStart = 0;
            TextEditor.Text = "";
            TextEditor.AutoCompleteBoxVisibility = Visibility.Collapsed;
            }

        /// <summary>
        /// The internal <c>AutoCompleteTextEditor</c> for the ECExpression. 
        /// </summary>
        public AutoCompleteTextEditor TextEditor { get; set; }
        }
    }

/*
 * Hosts an autocomplete text editor for editing the expression of a calculated EC property. Both
 * constructors run Init, which creates a CalculatedECPropertyAutoCompleteProcessor, wraps it in an
 * AutoCompleteTextEditorForEB and makes that editor the control's content. The control and the
 * editor share that processor. A property given to the constructor or to CalculatedECProperty goes
 * through SetProperty, which passes it to the processor and loads the processor's expression into
 * the editor with syntax highlighting.
 */
using System.Windows;
using System.Windows.Controls;
using Bentley.UI.WpfComponents;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Expressions;

namespace Bentley.EC.Controls.WPF
    {
    /// <summary>
    /// Interaction logic for CalculatedECPropertyTextBoxForEB.xaml
    /// </summary>
    public partial class CalculatedECPropertyTextBoxForEB : UserControl
        {
        public CalculatedECPropertyTextBoxForEB()
            {
            InitializeComponent();
            Init(null);
            }

        public CalculatedECPropertyTextBoxForEB(IECProperty calculatedECProperty)
            {
            InitializeComponent();
            Init(calculatedECProperty);
            }

        /// <summary>
        /// Forwards to the processor; it returns null, and assignments are ignored, while no
        /// processor exists.
        /// </summary>
        public IAutoCompleteSymbolFilter AutoCompleteSymbolFilter
            {
            get
                {
                if (null != this.AutoCompleteProcessor)
                    return this.AutoCompleteProcessor.AutoCompleteSymbolFilter;
                else
                    return null;
                }

            set
                {
                if (null != this.AutoCompleteProcessor)
                    this.AutoCompleteProcessor.AutoCompleteSymbolFilter = value;
                }
            }

        private void Init(IECProperty calculatedECProperty)
            {
            if (null == calculatedECProperty)
                this.AutoCompleteProcessor = new CalculatedECPropertyAutoCompleteProcessor();
            else
                this.AutoCompleteProcessor = new CalculatedECPropertyAutoCompleteProcessor(calculatedECProperty);
            this.TextEditor = new AutoCompleteTextEditorForEB(this.AutoCompleteProcessor);

            this.Content = this.TextEditor;

            // SetProperty writes to TextEditor, so it can only run here, after the editor has been
            // created; with a null property no expression is loaded.
            if (null != calculatedECProperty)
                SetProperty(calculatedECProperty);
            }

        private void SetProperty(IECProperty calculatedECProperty)
            {
            this.AutoCompleteProcessor.CalculatedECProperty = calculatedECProperty;
            this.TextEditor.SelectionStart = 0;
            this.TextEditor.AutoCompleteBoxVisibility = Visibility.Hidden;
            // Runs after the processor has received the property, and the text is read back
            // through the processor rather than from the property itself.
            this.TextEditor.Text = this.AutoCompleteProcessor.CalculatedSpecification.ECExpression;
            this.TextEditor.SyntaxHighlight();
            }

        public IECProperty CalculatedECProperty
            {
            get
                {
                var v = this.AutoCompleteProcessor;
                if (null == v)
                    return null;
                else
                    return v.CalculatedECProperty;
                }

            set
                {
                // A null assignment is ignored, which leaves the current property and the editor
                // text unchanged.
                if (null != value)
                    SetProperty(value);
                }
            }


        public CalculatedECPropertyAutoCompleteProcessor AutoCompleteProcessor { get; protected set; }
        public AutoCompleteTextEditorForEB TextEditor { get; set; }

        /// <summary>
        /// Empties the editor and hides the suggestion box, but leaves the processor's property in
        /// place.
        /// </summary>
        public void ClearTextBox()
            {
            this.TextEditor.SelectionStart = 0;
            this.TextEditor.Text = "";
            this.TextEditor.AutoCompleteBoxVisibility = Visibility.Hidden;
            }
        }
    }

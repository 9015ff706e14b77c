using Bentley.ECObjects.Expressions;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.UI.WpfComponents;
using Bentley.ECObjects.Instance;

namespace Bentley.EC.Controls.WPF
    {
    /// <summary>
    /// Interaction logic for CalculatedECPropertyTextBox.xaml
    /// </summary>
    public partial class CalculatedECPropertyTextBox
        {
        /// <summary>
        /// Constructor for CalculatedECPropertyTextBox.
        /// </summary>
        public CalculatedECPropertyTextBox()
            {
            InitializeComponent();
            // A null argument makes Init use the internal parameterless processor, which builds no
            // context until a property is assigned.
            Init(null);
            }

        /// <summary>
        /// Constructor for CalculatedECPropertyTextBox.
        /// </summary>
        /// <param name="calculatedECProperty">IECProperty that has the CustomAttribute CalculatedECPropertySpecification applied to it.</param>
        public CalculatedECPropertyTextBox(IECProperty calculatedECProperty)
            {
            InitializeComponent();
            Init(calculatedECProperty);
            }

        /// <summary>
        /// The processor must exist before the editor is built, because AutoCompleteTextEditor
        /// takes it in its constructor. The property is applied last, once the editor exists, since
        /// SetProperty writes to TextEditor.
        /// </summary>
        private void Init(IECProperty calculatedECProperty)
            {
            if (null == calculatedECProperty)
                AutoCompleteProcessor = new CalculatedECPropertyAutoCompleteProcessor();
            else
                AutoCompleteProcessor = new CalculatedECPropertyAutoCompleteProcessor(calculatedECProperty);

            TextEditor = new AutoCompleteTextEditor(AutoCompleteProcessor);

            Content = TextEditor;

            if (null != calculatedECProperty)
                SetProperty(calculatedECProperty);
            }

        /// <summary>
        /// The processor's property is assigned first, because CalculatedSpecification is filled in
        /// by that setter and is read below.
        /// </summary>
        private void SetProperty(IECProperty calculatedECProperty)
            {
            AutoCompleteProcessor.CalculatedECProperty = calculatedECProperty;
            TextEditor.SelectionStart = 0;
            TextEditor.AutoCompleteBoxVisibility = System.Windows.Visibility.Collapsed;
            
            // The editor starts out showing the expression stored in the property's
            // CalculatedECPropertySpecification.
            TextEditor.Text = AutoCompleteProcessor.CalculatedSpecification.ECExpression;
            TextEditor.SyntaxHighlight();
            }

        /// <summary>
        /// The calculated IECProperty the TextBox is dealing with.
        /// </summary>
        public IECProperty CalculatedECProperty
            {
            get
                {
                if (null != AutoCompleteProcessor)
                    return AutoCompleteProcessor.CalculatedECProperty;

                return null;
                }

            set
                {
                // Null is ignored, so there is no way to clear the property through this setter.
                if (null != value)
                    {
                    SetProperty(value);
                    }
                }
            }

        /// <summary>
        /// The AutoCompleteProcessor created for this TextBox. Used to publish symbols and determine methods to display.
        /// </summary>
        public CalculatedECPropertyAutoCompleteProcessor AutoCompleteProcessor { get; protected set; }

        /// <summary>
        /// The internal <c>AutoCompleteTextEditor</c> for the calculated ECProperty. 
        /// </summary>
        public AutoCompleteTextEditor TextEditor { get; set; }

        /// <summary>
        /// Clears the contents of the the TextBox.
        /// </summary>
        public void ClearTextBox()
            {
            TextEditor.SelectionStart = 0;
            TextEditor.Text = "";
            TextEditor.AutoCompleteBoxVisibility = System.Windows.Visibility.Collapsed;
            }
        }
    }

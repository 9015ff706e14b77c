/*
 * Hosts an auto-completing text editor for a property's transformation expression. The editor is
 * driven by a TransformationExpressionAutoCompleteProcessor and loads the expression stored on the
 * property. Property and source class changes are passed on to the processor, and the editor text
 * is reloaded after each one.
 */
using System.Windows.Controls;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Transformation;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Expressions;
using Bentley.Exceptions;
using Bentley.ECObjects.Standards;
using System.Windows.Markup;
using Bentley.UI.WpfComponents;
using Bentley.ECObjects.Internal;

namespace Bentley.EC.Controls.WPF
    {
    public partial class TransformationExpressionTextBox : UserControl, IComponentConnector
        {
        /// <summary>
        /// This processor starts empty, so no expression text appears until both a property and a
        /// source class are assigned.
        /// </summary>
        public TransformationExpressionTextBox()
            {
            InitializeComponent();
            this.AutoCompleteProcessor = new TransformationExpressionAutoCompleteProcessor();
            Init();
            }

        public TransformationExpressionTextBox (IECProperty transformationProperty, IECClass sourceClass, IECSchema sourceSchema, IECSchema targetSchema)
            {
            InitializeComponent();
            // The processor is created before Init because the editor is built around it.
            this.AutoCompleteProcessor = new TransformationExpressionAutoCompleteProcessor(transformationProperty, sourceClass, sourceSchema, targetSchema);
            Init();
            }

        private void Init()
            {
            this.TextEditor = new AutoCompleteTextEditor(this.AutoCompleteProcessor);
            // The editor becomes the whole content of the control.
            this.Content = this.TextEditor;
            SetUpTextEditor();
            }

        private void SetUpTextEditor()
			{
				this.TextEditor.SelectionStart = 0;
				this.TextEditor.AutoCompleteBoxVisibility = System.Windows.Visibility.Hidden;
				
				// The expression is null until the processor has both a property and a source
				// class; until then the editor text is left as it is.
				if( null != this.AutoCompleteProcessor.TransformationExpression)
				{
					this.TextEditor.Text = this.AutoCompleteProcessor.TransformationExpression.TransformationECExpression;
					this.TextEditor.SyntaxHighlight();
				}
			}

        public IECProperty TransformationProperty
			{
			get
			{
					return this.AutoCompleteProcessor.TransformationProperty;
			}
			set
			{
				// A null value is not forwarded, but the editor text is still reloaded from the
				// processor.
				if (value != null)
						this.AutoCompleteProcessor.TransformationProperty = value;
				SetUpTextEditor();

			}
		}

        public IECClass SourceClass
			{
            get
                {
                    return this.AutoCompleteProcessor.SourceClass;
                }
                set
                {
                    if (value != null)
                        this.AutoCompleteProcessor.SourceClass = value;
                    SetUpTextEditor();
                }
        }

        public TransformationExpressionAutoCompleteProcessor AutoCompleteProcessor { get; protected set; }

        public AutoCompleteTextEditor TextEditor { get; set; }

        /// <summary>
        /// Only the editor is reset; the processor and its expression stay unchanged.
        /// </summary>
        public void ClearTextBox()
            {
            TextEditor.SelectionStart = 0;
            TextEditor.Text = "";
            TextEditor.AutoCompleteBoxVisibility = System.Windows.Visibility.Hidden;
            }
        }
    }

using System;
using System.Drawing;
using System.Windows.Forms;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;
using Bentley.FilterExpressions;
using Bentley.Rules;
using Bentley.Rules.UI;

namespace Bentley.ScheduleLinker
{
   /// <summary>
   /// Selector that prompts the user for input to be used for evaluating a string parameter.
   /// </summary>
   public class FilterExpressionReplacementSelector : System.Windows.Forms.Form, IRuleParameterValueSelector
    {
        #region Private Fields
            /// <summary>
            /// CONTEXT_TYPE.  The context type that we use to make the determination on whether this
            /// replacement selector is supported.
            /// </summary>
            private const string CONTEXT_TYPE = "FilterExpressionType";

            /// <summary>
            /// m_filterControl.  Control to enter and filter comparison value.
            /// </summary>
            private Bentley.EC.Controls.FilterControl m_filterControl;

            /// <summary>
            /// m_expressionLabel.  Label for the m_filterControl control.
            /// </summary>
            private System.Windows.Forms.Label m_expressionLabel;

            /// <summary>
            /// m_tryItTextBox.  Textbox control to "try" the filter against.
            /// </summary>
            private TextBox m_tryItTextBox;

            /// <summary>
            /// m_tryItLabel.  Label for the m_tryItTextBox control.
            /// </summary>
            private System.Windows.Forms.Label m_tryItLabel;

            /// <summary>
            /// m_okButton.  Press this to indicate you have completed selecting your filter.
            /// </summary>
            private Button m_okButton;

            /// <summary>
            /// m_cancelButton.  Press this button to cancel any filter selection.
            /// </summary>
            private Button m_cancelButton;

            /// <summary>
            /// m_buttonPanel.  Panel that holds the Ok and Cancel buttons.
            /// </summary>
            private FlowLayoutPanel m_buttonPanel;

            /// <summary>
            /// Shown over the sample text box once a filter compiles and sample text is entered;
            /// only one of the two pictures is ever visible, and both sit at the same location.
            /// </summary>
            private PictureBox m_verifiedPBox;
            private PictureBox m_unverifiedPBox;

            /// <summary>
            /// m_okToolTip.  Tool tip that is shown when Ok button is not enabled.
            /// </summary>
            private ToolTip m_okToolTip;

            /// <summary>
            /// m_replacement.  The Value container that gets sent by MicroStation's RuleEditor
            /// when it wants the replacement selector to prompt the user for a new replacement.
            /// </summary>
            private IECNamedValueContainer m_replacement;

            /// <summary>
            /// m_isMouseOverOkButton.  Used by event handler to determine if the mouse pointer is
            /// over the ok button.
            /// </summary>
            private bool m_isMouseOverOkButton;
        #endregion

        #region InitializeComponent
            /// <summary>
            /// InitializeComponent
            /// </summary>
            private void InitializeComponent()
            {
                this.SuspendLayout();
                //
                // m_expressionLabel
                //
                m_expressionLabel = new System.Windows.Forms.Label();
                m_expressionLabel.AutoSize = true;
                m_expressionLabel.Location = new Point(9,9);
                m_expressionLabel.Name = "m_expressionLabel";
                m_expressionLabel.Size = Localization.GetSize("FilterExpressionSelector_ExpressionLable_Size");
                m_expressionLabel.TabIndex = 1;
                m_expressionLabel.Text = Localization.GetString("Lable_Expression");
                //
                // m_filterControl
                //
                m_filterControl = new Bentley.EC.Controls.FilterControl();
                m_filterControl.Location = new Point(12, 30);
                m_filterControl.Name = "m_filterControl";
                m_filterControl.Size = new Size(190, 20); 
                m_filterControl.TabIndex = 1;
                m_filterControl.BackColor = this.BackColor;
                m_filterControl.TextBox.TextChanged += new EventHandler(OnFilterControlTextChanged); 
                //
                // m_tryItLabel
                //
                m_tryItLabel = new System.Windows.Forms.Label();
                m_tryItLabel.AutoSize = true;
                m_tryItLabel.Location = new Point(9,65);
                m_tryItLabel.Name = "m_tryItLabel";
                m_tryItLabel.Size = Localization.GetSize("FilterExpressionSelector_TryItLable_Size");
                m_tryItLabel.TabIndex = 2;
                m_tryItLabel.Text = Localization.GetString("Lable_TryIt");
                //
                // m_tryItTextBox
                //
                m_tryItTextBox = new System.Windows.Forms.TextBox();
                m_tryItTextBox.Location = new Point(12, 87);
                m_tryItTextBox.Name = "m_tryItTextBox";
                m_tryItTextBox.Size = new Size(167, 20);
                m_tryItTextBox.TabIndex = 2;
                m_tryItTextBox.TextChanged += new System.EventHandler(this.OnTryItTextChanged);
                //
                // m_verifiedPBox
                //
                m_verifiedPBox = new PictureBox();
                m_verifiedPBox.Location = new Point(185, 90);
                m_verifiedPBox.Name = "m_verifiedPBox";
                m_verifiedPBox.Size = new Size(16, 16);
                m_verifiedPBox.Image = MicroStation.WinForms.Controls.MSWinFormUtilities.GetMSIconFromNameAsBitmap("Verified", new Size(16, 16));
                m_verifiedPBox.BorderStyle = BorderStyle.None;
                m_verifiedPBox.Visible = false;
                //
                // m_unverifiedPBox
                //
                m_unverifiedPBox = new PictureBox();
                m_unverifiedPBox.Location = new Point(185, 90);
                m_unverifiedPBox.Name = "m_verifiedPBox";
                m_unverifiedPBox.Size = new Size(16, 16);
                m_unverifiedPBox.Image = MicroStation.WinForms.Controls.MSWinFormUtilities.GetMSIconFromNameAsBitmap("Unverified", new Size(16,16));
                m_unverifiedPBox.BorderStyle = BorderStyle.None;
                m_unverifiedPBox.Visible = false;
                //
                // m_okButton
                //
                Size buttonSize = Localization.GetSize("ReplacementSelector_Buttons_Size");
                m_okButton = new Button();
                m_okButton.Enabled = false;
                m_okButton.Size = buttonSize;
                m_okButton.TabIndex = 3;
                m_okButton.Text = Localization.GetString("Button_Ok");
                m_okButton.UseVisualStyleBackColor = true;
                m_okButton.Click += new System.EventHandler(this.OkButtonClick);
                //
                // m_cancelButton
                //
                m_cancelButton = new System.Windows.Forms.Button();
                m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                m_cancelButton.Size = buttonSize;
                m_cancelButton.TabIndex = 4;
                m_cancelButton.Text = Localization.GetString("Button_Cancel");
                m_cancelButton.UseVisualStyleBackColor = true;
                //
                // m_buttonPanel
                //
                m_buttonPanel = new System.Windows.Forms.FlowLayoutPanel();
                m_buttonPanel.SuspendLayout();
                m_buttonPanel.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
                m_buttonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
                m_buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
                m_buttonPanel.AutoSize = true;
                m_buttonPanel.WrapContents = false;
                m_buttonPanel.MouseMove += new MouseEventHandler(OnButtonPanelMouseMovement);
                m_buttonPanel.Controls.Add(m_cancelButton);
                m_buttonPanel.Controls.Add(m_okButton);
                m_buttonPanel.ResumeLayout();
                //
                // m_okToolTip
                //
                m_okToolTip = new System.Windows.Forms.ToolTip();
                m_okToolTip.ShowAlways = true;
                m_okToolTip.SetToolTip(m_okButton, String.Empty);
                //
                // FilterExpressionSelector
                //
                this.Controls.Add(m_filterControl);
                this.Controls.Add(m_expressionLabel);
                this.Controls.Add(m_tryItLabel);
                this.Controls.Add(m_tryItTextBox);
                this.Controls.Add(m_verifiedPBox);
                this.Controls.Add(m_unverifiedPBox);
                this.Controls.Add(m_buttonPanel);
                this.AcceptButton = m_okButton;
                this.CancelButton = m_cancelButton;
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
                this.MinimizeBox = false;
                this.MaximizeBox = false;
                this.Name = "FilterExpressionReplacementSelector";
                this.Text = Localization.GetString("Title_FilterExpressionReplacementSelector");
                this.ClientSize = Localization.GetSize("FilterExpressionReplacementSelector_Size");
                this.DockPadding.All = 8;

                DisableTryItControls();
                this.ResumeLayout(false);
                this.PerformLayout();
            }
        #endregion

        #region DisableTryItControls
            /// <summary>
            /// Disables controls that facilitate a test of the evaluation of the expression.
            /// </summary>
            private void DisableTryItControls()
            {
                // Called from InitializeComponent before the form is shown, so all controls used
                // here must already be created at that point.
                m_tryItLabel.Enabled = false;
                m_tryItTextBox.Enabled = false;
                // Hides both indicators so a stale pass or fail mark is not left beside a disabled
                // sample box.
                ResetTryItVerified();
            }
        #endregion

        #region EnableTryItControls
            /// <summary>
            /// Enables controls that facilitate a test of the evaluation of the expression.
            /// </summary>
            private void EnableTryItControls()
            {
                m_tryItLabel.Enabled = true;
                m_tryItTextBox.Enabled = true;
            }
        #endregion

        #region ResetTryItVerified
        /// <summary>
        /// Hides both indicators; used when there is no sample text or no valid expression to test
        /// against.
        /// </summary>
        private void ResetTryItVerified()
        {
            m_verifiedPBox.Visible = false;
            m_unverifiedPBox.Visible = false;
        }
        #endregion

        #region SetTryItVerified
        /// <summary>
        /// Shows the pass indicator and hides the fail indicator so exactly one is visible.
        /// </summary>
        private void SetTryItVerified()
        {
            m_verifiedPBox.Visible = true;
            m_unverifiedPBox.Visible = false;
        }
        #endregion

        #region SetTryItUnverified
        /// <summary>
        /// Shows the fail indicator and hides the pass indicator so exactly one is visible.
        /// </summary>
        private void SetTryItUnverified()
        {
            m_verifiedPBox.Visible = false;
            m_unverifiedPBox.Visible = true;
        }
        #endregion

        #region OkButtonClick
        /// <summary>
        /// Handles the click event occurring on the Ok button.
        /// </summary>
        /// <param name="obj">Sender of the event.</param>
        /// <param name="args">Extra data for the event.</param>
        private void OkButtonClick(object obj, System.EventArgs args)
        {
            String expressionDisplayValue = m_filterControl.TextBox.Text;
            // The stored parameter value is the literal form, while the raw text is kept as the
            // display value; SetParameterInfo converts back with the same flag, so both calls must
            // agree on it.
            String literalString = SelectorHelper.ConvertToLiteralString(expressionDisplayValue, true);
        
            // A failed assignment closes the dialog with Cancel rather than leaving it open, so
            // the caller sees no change.
            if (ParameterSelectorHelper.TrySetParameterValue(ref m_replacement, literalString, expressionDisplayValue))
            {
                DialogResult = DialogResult.OK;
            }
            else
            {
                DialogResult = DialogResult.Cancel;
            }

            Close();
        }
        #endregion

        #region OnFilterControlTextChanged
        /// <summary>
        /// Event handler that updates the state of the form if the text changes.
        /// </summary>
        /// <param name="obj">Sender of the event.</param>
        /// <param name="args">Extra data for the event.</param>
        private void OnFilterControlTextChanged(object obj, System.EventArgs args)
        {
            // A StringFilter that can be constructed is treated as a valid expression; the
            // constructor throwing is the only validation signal.
            StringFilter filter = null;
            Exception exception = null;
            String expressionText = m_filterControl.TextBox.Text;
            
            if (!String.IsNullOrEmpty(expressionText))
            {
                try
                {
                    filter = new StringFilter(expressionText);
                    // Clearing the tooltip stops an old parse error from showing once the
                    // expression becomes valid.
                    m_okToolTip.SetToolTip(m_okButton, String.Empty);
                    m_okButton.Enabled = true;
                    EnableTryItControls();
                    // Retests the existing sample text, since its pass or fail state depends on
                    // the new expression.
                    VerifyTryItText();
                }
                catch (Exception e)
                {
                    exception = e;
                    // The parse error message becomes the Ok button's tooltip, which the panel
                    // mouse handler shows while the button is disabled.
                    m_okToolTip.SetToolTip(m_okButton, exception.Message);
                    m_okButton.Enabled = false;
                    DisableTryItControls();
                }
            }
            else
            {
                // An empty expression disables Ok without an error tooltip, and any earlier error
                // text is left in place.
                m_okButton.Enabled = false;
                DisableTryItControls();
            }
        }
        #endregion

        #region OnTryItTextChanged
        private void OnTryItTextChanged(object obj, System.EventArgs args)
        {
            VerifyTryItText();
        }
        #endregion

        #region VerifyTryItText
        private void VerifyTryItText()
        {
            if (String.IsNullOrEmpty(m_tryItTextBox.Text))
            {
                ResetTryItVerified();
            }
            else
            {
                // Reparsed on every change; this only runs while the sample box is enabled, which
                // happens after the same text has parsed once. Enabling the box elsewhere would
                // let this throw on a bad expression.
                StringFilter filter = new StringFilter(m_filterControl.TextBox.Text);

                if (filter.Pass(m_tryItTextBox.Text))
                {
                    SetTryItVerified();
                } 
                else 
                {
                    SetTryItUnverified();
                }
            }
        }
        #endregion

        #region OnButtonPanelMouseMovement
        /// <summary>
        /// Event handler that updates the state of the form if the mouse moves within
        /// the button panel.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Additional data for the event.</param>
        private void OnButtonPanelMouseMovement(object sender, MouseEventArgs e)
        {
            bool wasMouseOverOkButton = m_isMouseOverOkButton;

            Point mousePosition = e.Location;
            Button buttonUnderMouse = m_okButton;

            // Mouse events go to the panel, not to the disabled button, so hit testing on the
            // panel is the only way to detect hovering over it.
            bool isMouseOverOkButton = (buttonUnderMouse == m_buttonPanel.GetChildAtPoint(mousePosition));

            m_isMouseOverOkButton = isMouseOverOkButton;

            // Acts only on enter or leave transitions so the tooltip is not shown again on every
            // mouse move.
            if (wasMouseOverOkButton != isMouseOverOkButton)
            {
                if (!isMouseOverOkButton)
                {
                    m_okToolTip.Hide(buttonUnderMouse);
                }
                else if (!buttonUnderMouse.Enabled)
                {
                    String toolTip = m_okToolTip.GetToolTip(m_okButton);

                    // Shown by hand because a disabled control does not show its own tooltip; the
                    // extra 10 pixels push it below the pointer.
                    m_okToolTip.Show(toolTip, m_okButton, m_okButton.Width / 2, m_okButton.Height / 2 + 10);
                }
            }
        }
        #endregion

        #region GetParameterDisplayLabel
        /// <summary>
        /// Gets the display value for the Parameter based on the arguments.
        /// </summary>
        /// <param name="parameter">Parameter to get display value for.</param>
        /// <param name="parameterId">Id of parameter to get display value for.</param>
        /// <param name="contextType">Context type of the parameter.</param>
        /// <param name="typeName">Type name of the parameter to get a display value for.</param>
        /// <returns>The display value for the parameter.</returns>
        private static String GetParameterDisplayLabel(IECNamedValueContainer parameter, int parameterId, String contextType, String typeName)
        {
            String rawValue = null;

            // Returns null when the container has no starting value, instead of converting a
            // missing string.
            if (!ParameterSelectorHelper.TryGetStartingValue(parameter, ref rawValue))
            {
                return null;
            }
            
            return SelectorHelper.ConvertFromLiteralString(rawValue, true);
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructs an FilterExpressionReplacementSelector.
        /// </summary>
        public FilterExpressionReplacementSelector()
        {
            // This call is required for a Windows Form.
            bool hasInitialized = false;

            // If InitializeComponent throws part way, the controls already created are disposed
            // before the exception leaves the constructor.
            try
            {
                InitializeComponent();
                hasInitialized = true;
            }
            finally
            {
                if (!hasInitialized)
                {
                    Dispose(true);
                }
            }
        }
        #endregion

        #region IRuleParameterValueSelector

        #region SupportsContextType
            /// <summary>
            /// Returns whether this selector supports the specified context type. 
            /// </summary>
            /// <param name="replacementContextType">Context type to query support for.</param>
            /// <returns>True, if supported.</returns>
            public virtual bool SupportsContextType(string replacementContextType)
            {
                // Exact, case-sensitive comparison; a null context type never matches.
                return String.Equals(replacementContextType, CONTEXT_TYPE);
            }
        #endregion

        #region SupportsType
        /// <summary>
        /// Determines if the selector supports the given parameter type name.
        /// </summary>
        /// <param name="parameterType">Assembly-qualified type name to test for support.</param>
        /// <returns>True if this selector supports an object with the supplied type name.</returns>
        public virtual bool SupportsType(string parameterType)
        {
            // Only string parameters can be edited, because the filter expression is text.
            Type[] supportedTypes = new Type[] {typeof(String)};
            return RuleEditorHelper.TypeNameMatchesSupportedType(parameterType, supportedTypes);
        }
        #endregion

        #region SetParameterInfo
        /// <summary>
        /// Set the parameter info that the selector should use for the currently selected parameter. 
        /// Called before PromptUser is called, to allow the selector to customize itself for the parameter
        /// to be edited (or assigned to).
        /// </summary>
        /// <param name="connection">Repository connection, if one exists (may be null).</param>
        /// <param name="rule">Rule being edited. This rule is necessary to be able to obtain other parameter definitions on the rule in order to support evaluation string paramters. (May be null.)</param>
        /// <param name="replacementStatement">A ValueContainer that wraps the current replacement information.</param>
        /// <param name="replacementContextType">Context type of the replacement parameter.</param>
        /// <param name="replacementContext">Context of the replacement parameter.</param>
        /// <param name="replacementTypeName">Type name of the replacement parameter.</param>
        /// <param name="replacementRequiresAssignment">Flag indicating the replacement must occur, ie there is not a "reset replacement" option.</param>
        public virtual void SetParameterInfo(RepositoryConnection connection, ECRule rule, IECNamedValueContainer replacementStatement, String replacementContextType, String replacementContext, String replacementTypeName, bool replacementRequiresAssignment)
        {
            // Kept so OkButtonClick can write the new value back into the same container that the
            // rule editor passed in.
            m_replacement = replacementStatement;
            String existingValue = null;

            if(ParameterSelectorHelper.TryGetStartingValue(replacementStatement, ref existingValue))
            {
                 // Setting the text raises OnFilterControlTextChanged, which validates the
                 // existing expression and enables Ok if it parses.
                 m_filterControl.TextBox.Text = SelectorHelper.ConvertFromLiteralString(existingValue, true);
            }
        }
        #endregion

        #region ParameterInstance
        /// <summary>
        /// Gets the IECNamedValueContainer for the parameter.the selector is working with.
        /// </summary>
        public virtual IECNamedValueContainer ParameterInstance
        {
            get
            {
                return m_replacement;
            }
        }
        #endregion

        #region RequiresConnection
        /// <summary>
        /// Gets whether this Selector requires a connection (set via SetParameterInfo) to operate.
        /// This flag is used to determine whether the selector should be used in a preview mode versus 
        /// via promptuser.
        /// </summary>
        public virtual bool RequiresConnection
        {
            get
            {
                // This selector works without a repository connection, so a null connection in
                // SetParameterInfo is accepted.
                return false;
            }
        }
        #endregion

        #region ShowAdvancedConfigurationOptions
        /// <summary>
        /// Gets or sets whether the selector should display advanced configuration options, so that 
        /// power users can control the underlying replacement process.
        /// </summary>
        public virtual bool ShowAdvancedConfigurationOptions
        {
            get
            {
                //return false indicating the selector does not support advanced settings
                return false;
            }
            // Ignored because advanced options are not supported.
            set 
            {
            }
        }

        #endregion


        #endregion

    }
} // End namespace

using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Workflow.ComponentModel.Compiler;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;
using Bentley.MicroStation.WinForms;
using Bentley.Rules;
using Bentley.Rules.UI;

namespace Bentley.ScheduleLinker
{
    /// <summary>
    /// The tool's primary interface.  It is this dialog's responsibility to
    /// show the user which rules are available.
    /// </summary>
    internal sealed class ScheduleLinkerDialog : MicroStation.WinForms.Adapter
    {
        /// <summary>
        /// Single open dialog; null means closed. It is set by OpenDialog and cleared when the form
        /// closes.
        /// </summary>
        private static ScheduleLinkerDialog s_instance = null;

        private RuleEditorControl m_ruleEditor = null;
        private Button m_processButton = null;
        private Button m_closeButton = null;
        private ToolTip m_processToolTip = null;
        private FlowLayoutPanel m_buttonPanel = null;
        private Label m_disabledMessage = null;
        private bool m_isMouseOverProcessButton = false;

        #region Constructor

        /// <summary>
        /// Constructs the ScheduleLinkerDialog
        /// </summary>
        private ScheduleLinkerDialog()
        {
            bool success = false;

            try
            {
                // Sizes
                Size buttonSize = Localization.GetSize("ScheduleLinkerDialog_Buttons_Size");
                
                // ToolTip
                m_processToolTip = new ToolTip();
                m_isMouseOverProcessButton = false;

                // Rule Editor
                m_ruleEditor = new RuleEditorControl();
                m_ruleEditor.Dock = DockStyle.Fill;
                m_ruleEditor.ShowRuleSets = false;
                m_ruleEditor.RuleSetEditingEnabled = false;
                m_ruleEditor.RuleCreationAndAdvancedEditingEnabled = false;
                m_ruleEditor.NewRuleFromTemplatesEnabled = true;
                // Rules are checked against TaskRuleSubject.
                m_ruleEditor.ValidationType = typeof(TaskRuleSubject);
                m_ruleEditor.RuleOrRuleSetChanged += new EventHandler<RuleOrRuleSetChangedEventArgs>(OnRuleOrRuleSetChanged);
                m_ruleEditor.ShowRuleDeletionWarning = false;

                // Close Button
                m_closeButton = new Button();
                m_closeButton.SuspendLayout();
                m_closeButton.Text = Localization.GetString("Button_Close");
                m_closeButton.Size = buttonSize;
                // Closing is handled by Module1 rather than by this form, so the close button
                // follows the add-in's own close path.
                m_closeButton.Click += new EventHandler(Module1.onCloseButtonClick);
                m_closeButton.ResumeLayout();

                // Process Button
                m_processButton = new Button();
                m_processButton.SuspendLayout();
                m_processButton.Image = MicroStation.WinForms.Controls.MSWinFormUtilities.GetMSIconFromNameAsBitmap("Process", new Size(16, 16));
                m_processButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
                m_processButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                // Only the left padding changes, which moves the icon in from the edge; the other
                // sides keep their default values.
                m_processButton.Padding = new Padding(8, m_processButton.Padding.Top, m_processButton.Padding.Right, m_processButton.Padding.Bottom);
                m_processButton.Text = Localization.GetString("Button_Process");
                m_processButton.Click += new EventHandler(OnProcessButtonClick);
                m_processButton.Size = buttonSize;
                m_processButton.ResumeLayout();

                // Button Panel
                m_buttonPanel = new FlowLayoutPanel();
                m_buttonPanel.SuspendLayout();
                m_buttonPanel.Padding = new Padding(0, 8, 0, 0);
                m_buttonPanel.FlowDirection = FlowDirection.RightToLeft;
                m_buttonPanel.Dock = DockStyle.Bottom;
                m_buttonPanel.AutoSize = true;
                m_buttonPanel.WrapContents = false;
                m_buttonPanel.MouseMove += new MouseEventHandler(this.OnButtonPanelMouseMovement);
                m_buttonPanel.Controls.Add(m_closeButton);
                // With RightToLeft flow the first control added appears rightmost, so Close is on
                // the right and Process is to its left.
                m_buttonPanel.Controls.Add(m_processButton);
                m_buttonPanel.ResumeLayout();

                // Disabled Panel
                m_disabledMessage = new Label();
                m_disabledMessage.SuspendLayout();
                m_disabledMessage.Dock = DockStyle.Fill;
                m_disabledMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                m_disabledMessage.Visible = false;
                m_disabledMessage.Text = Localization.GetString("Message_NoSchedule");
                m_disabledMessage.ResumeLayout();

                // This Dialog
                this.SuspendLayout();
                this.Text = Localization.GetString("Title_ScheduleLinkerDialog");
                this.Controls.Add(m_ruleEditor);
                this.Controls.Add(m_disabledMessage);
                this.Controls.Add(m_buttonPanel);
                this.DockPadding.All = 8;
                this.MinimumSize = Localization.GetSize("ScheduleLinkerDialog_Size");
                this.MaximizeBox = false;
                this.MinimizeBox = false;
                this.ResumeLayout();

                // Become part of the add-in's lifetime.
                this.AttachAsTopLevelForm(ScheduleLinkerAddIn.Instance, true);
                
                // Initial Message
                SetDisabledMessage(Localization.GetString("Message_Initializing"));
                success = true;
            }
            finally
            {
                if (!success)
                {
                    Dispose(true);
                }
            }
        }

        #endregion

        #region Other Private Methods

        #region LoadTemplateRules

        /// <summary>
        /// Loads the rules that will be made available as templates.
        /// </summary>
        private void LoadTemplateRules()
        {
            Bentley.Rules.ECRuleSet templateRuleSet = Utility.GetTemplateRules();

            if (null != templateRuleSet)
            {
                m_ruleEditor.AddRuleSetAsTemplate(templateRuleSet);
            }
        }
        #endregion

        #region InitializeECConnection

        /// <summary>
        /// Initializes the EC connection
        /// </summary>
        private void InitializeECConnection()
        {
            RepositoryConnection repositoryConnection = Utility.OpenECRepositoryConnection();
            
            if (null == repositoryConnection)
            {
                ScheduleLinkerAddIn.Log.warning(Localization.GetString("Log_FailedConnectingToECRepository"));
            }

            // Assigned even when null, so a failed open clears any earlier connection instead of
            // keeping it.
            ECPersistenceContext.Current.Base.Connection = repositoryConnection;
        }

        #endregion

        #region UpdateProcessButtonState

        /// <summary>
        /// Updates the state of the Process button based on an Active Linker.
        /// </summary>
        private void UpdateProcessButtonState()
        {
            if (IsDisabled)
            {
                m_processButton.Enabled = false;
                m_processToolTip.SetToolTip(m_processButton, String.Empty);
            }
            else
            {
                // Filled by Validate; its entries build the tooltip that explains why Process is
                // disabled.
                ValidationErrorCollection errors = new ValidationErrorCollection();
                ScheduleLinker linker = ActiveLinker.GetLinker();

                if (null == linker)
                {
                    m_processButton.Enabled = false;
                }
                else
                {
                    m_processButton.Enabled = linker.Validate(errors);

                    if (m_processButton.Enabled)
                    {
                        m_processToolTip.Hide(m_processButton);
                        m_processToolTip.SetToolTip(m_processButton, String.Empty);
                    }
                    else
                    {
                        StringBuilder message = new StringBuilder();

                        message.Append(Localization.GetString("ToolTip_DisabledProcessButton"));

                        // A single error goes on the same line; several errors are listed one per
                        // line with bullets.
                        if (1 == errors.Count)
                        {
                            message.Append(" ");
                            message.Append(errors[0].ErrorText);
                        }
                        else
                        {
                            foreach(ValidationError error in errors)
                            {
                                message.Append("\n    * ");
                                message.Append(error.ErrorText);
                            }
                        }

                        m_processToolTip.SetToolTip(m_processButton, message.ToString());
                    }
                }
            } 
        }
        #endregion

        #endregion

        #region Event Handlers

        #region OnActiveLinkerChanged

        /// <summary>
        /// Handles the active linker changed event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event Args.</param>
        private void OnActiveLinkerChanged(object sender, EventArgs e)
        {
            // A change this dialog reported itself only needs the button state refreshed;
            // reloading the editor would drop what the user is editing.
            if (this == sender)
            {
                UpdateProcessButtonState();
            }
            else
            {
                // EventHandler delegates compare equal when they share target and method, so this
                // new instance unsubscribes the one added earlier. Unsubscribing before Clear and
                // AddRuleSet keeps those calls from echoing back as changes.
                EventHandler<RuleOrRuleSetChangedEventArgs> ruleSetChangedHandler = new EventHandler<RuleOrRuleSetChangedEventArgs>(OnRuleOrRuleSetChanged);
                m_ruleEditor.RuleOrRuleSetChanged -= ruleSetChangedHandler;
                m_ruleEditor.Clear();
                ScheduleLinker linker = ActiveLinker.GetLinker();

                if (null == linker)
                {
                    SetDisabledMessage(Localization.GetString("Message_NoSchedule"));
                } 
                else 
                {
                    m_ruleEditor.AddRuleSet(linker.RuleSet);
                    // Subscribed again only when a linker exists, so edits cannot be reported
                    // while no schedule is loaded.
                    m_ruleEditor.RuleOrRuleSetChanged += ruleSetChangedHandler;
                    // Clearing the message re-enables the dialog and recomputes the Process button
                    // state.
                    SetDisabledMessage(null);
                }
            }
        }
        #endregion
    
        #region OnRuleOrRuleSetChanged

        /// <summary>
        /// Handles the rules changed event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event Args.</param>
        private void OnRuleOrRuleSetChanged(object sender, RuleOrRuleSetChangedEventArgs e)
        {
            // Passes this dialog as sender so OnActiveLinkerChanged only refreshes the button
            // instead of reloading the editor.
            ActiveLinker.NotifyOfChange(this);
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
            bool wasMouseOverProcessButton = m_isMouseOverProcessButton;

            Point mousePosition = e.Location;
            Button buttonUnderMouse = m_processButton;

            // Disabled buttons pass their mouse events to the panel, so the panel has to detect
            // hovering over Process.
            bool isMouseOverProcessButton = (buttonUnderMouse == m_buttonPanel.GetChildAtPoint(mousePosition));

            m_isMouseOverProcessButton = isMouseOverProcessButton;

            if (wasMouseOverProcessButton != isMouseOverProcessButton)
            {
                if (!isMouseOverProcessButton)
                {
                    m_processToolTip.Hide(buttonUnderMouse);
                }
                else if(!buttonUnderMouse.Enabled)
                {
                    String toolTip = m_processToolTip.GetToolTip(m_processButton);
                    // Shown by hand because a disabled button does not show its tooltip.
                    m_processToolTip.Show(toolTip, m_processButton, m_processButton.Width / 2, m_processButton.Height / 2);
                }
            }
        }
        #endregion

        #region OnProcessButtonClick

        /// <summary>
        /// Handles the click event occurring on the Process button.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="args">Extra data for the event.</param>
        private void OnProcessButtonClick(object sender, System.EventArgs args)
        {
            // The listener is created before the keyin is sent so it records the result of this
            // processing run.
            using (LinkingResultListener listener = new LinkingResultListener())
            {
                m_processButton.Enabled = false;

                Utility.SendSynchronizedKeyin("ANIMATOR SCHEDULE LINKER PROCESS");
                
                // Re-enabled before checking the result so the user can retry after a failure.
                m_processButton.Enabled = true;

                if (!listener.Success)
                {
                    return;
                }

                // The dialog closes only after a successful run.
                Close();
            }
        }
        #endregion

        #endregion

        #region SetDisabledMessage
        /// <summary>
        /// Assigns/Clears the disabled message and associated state.
        /// </summary>
        /// <param name="message">A null string clears the message.  Any other string sets it.</param>
        void SetDisabledMessage(String message)
        {
            bool showRuleEditor;

            // An empty string also clears the message, the same as null.
            if (String.IsNullOrEmpty(message))
            {
                showRuleEditor = true;
                m_disabledMessage.Text = String.Empty;
            }
            else
            {
                showRuleEditor = false;
                m_disabledMessage.Text = message;
            }

            m_ruleEditor.Visible = showRuleEditor;
            m_disabledMessage.Visible = !showRuleEditor;

            UpdateProcessButtonState();
        }

        /// <summary>
        /// Queries whether the dialog is currently disabled.
        /// </summary>
        bool IsDisabled
        {
            get
            {
                // The disabled state is defined by the message text, so it must be cleared
                // whenever the editor is shown.
                return !String.IsNullOrEmpty(m_disabledMessage.Text);
            }
        }
        #endregion
    
        #region Public Methods and Properties

        #region OnFormClosed

        /// <summary>
        /// The override for the OnClose event.
        /// </summary>
        /// <remarks>This should never be called directly.  It is called by the framework
        /// when the form is closed (whether the user closes it or the dialog is closed
        /// through its <see cref="CloseDialog"/> method).  It should <i>not</i> be invoked
        /// directly.
        /// </remarks>
        protected override sealed void OnFormClosed(FormClosedEventArgs e)
        {
            ScheduleLinkerAddIn.Log.trace("ScheduleLinkerDialog::OnFormClosed");
            // Ends the editing session started in OnShown.
            ActiveLinker.EndEditing();
            
            if (this != null)
            {
                Dispose();
            }
            
            // Clearing the instance here covers closes by the user as well as CloseDialog.
            ScheduleLinkerDialog.s_instance = null;
        }
        #endregion

        #region OnShown
        /// <summary>
        /// Initializes the dialog when the dialog becomes visible to the user.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected override sealed void OnShown(EventArgs e)
        {
            // Run the code of the base class first
            base.OnShown(e);

            // Have something visible while initialization is happening.
            this.Refresh();
            
            // Switch the cursor to a wait cursor while we are loading
            Cursor originalCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            // The connection has to be open before the template rules and the linker are loaded.
            InitializeECConnection();
            LoadTemplateRules();
            ActiveLinker.BeginEditing();
            ActiveLinker.Changed += new EventHandler(OnActiveLinkerChanged);
            // A null sender means the change did not come from this dialog, which forces a full
            // load of the editor from the current linker.
            OnActiveLinkerChanged(null, null);

            // Set the cursor back to its original when we are done loading.
            Cursor.Current = originalCursor;
        }
        #endregion

        #region IsOpen

        /// <summary>
        /// Queries whether the dialog is currently open.
        /// </summary>
        public static bool IsOpen
        {
            get
            {
                return (null != s_instance);
            }
        }
        #endregion
    
        #region OpenDialog

        /// <summary>
        /// Opens the dialog.
        /// </summary>
        public static void OpenDialog()
        {
            if (!IsOpen)
            {
                s_instance = new ScheduleLinkerDialog();
            }
            // When a dialog is already open, it is shown again rather than a second one being
            // created.
            s_instance.Show();
        }
        #endregion

        #region ToggleDialog

        /// <summary>
        /// Toggles the dialog's visibility state.
        /// </summary>
        public static void ToggleDialog()
        {
            if (ScheduleLinkerDialog.IsOpen)
            {
                CloseDialog();
            }
            else
            {
                OpenDialog();
            }
        }
        #endregion

        #region CloseDialog

        /// <summary>
        /// Closes the dialog.
        /// </summary>
        public static void CloseDialog()
        {
            if (ScheduleLinkerDialog.IsOpen)
            {
                s_instance.Close();
                // The instance is already cleared by OnFormClosed; clearing it here as well leaves
                // IsOpen false if the close does not raise that event.
                ScheduleLinkerDialog.s_instance = null;
            }
        }
        #endregion
    
        #endregion
    }
}

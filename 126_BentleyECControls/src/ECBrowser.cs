namespace Bentley.EC.Controls
{
    #region Using directives

    using System;
    using System.Windows.Forms;

    using Bentley.Collections;
    using Bentley.ECSystem.Extensibility;
    using Bentley.ECSystem.Repository;
    using Bentley.ECSystem.Session;

    #endregion

    /// <summary>
    /// Form that hosts one ECBrowserControl; its public members pass straight through to that
    /// control.
    /// </summary>
    public class ECBrowser : Form, IEventHookHandler
    {

        #region Constants

        /// <summary>
        /// Public identifier strings for other code to use; nothing in this class reads them.
        /// </summary>
        public static readonly string ECBrowserId = "EngineeringContentBrowserIdentificator";
        public static readonly string ECBrowserTreeSupplierFilter = "ECBrowserTreeSupplierFilter";
        #endregion

        private ECBrowserControl m_ecBrowserControl;
        private System.ComponentModel.IContainer m_components;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ECBrowser()
        {
            // InitializeComponent runs before the control is added, so resource layout applies to
            // the form first.
            InitializeComponent();

            m_ecBrowserControl = new ECBrowserControl();

            // The browser control is added to Controls and so is disposed with the form, while
            // m_components stays null.
            Controls.Add(m_ecBrowserControl);
        }

        /// <summary>
        /// ECBrowser constructor.
        /// </summary>
        /// <param name="extendedParameters">Extended parameters to associate with the ECBrowser control.</param>
        public ECBrowser(IExtendedParameters extendedParameters)
        {
            InitializeComponent();

            m_ecBrowserControl = new ECBrowserControl(extendedParameters);

            Controls.Add(m_ecBrowserControl);
        }

        /// <summary>
        /// ECBrowser constructor.
        /// </summary>
        /// <param name="session">ECSession in which the ECBrowser is created. Popup windows created use the same session.</param>
        /// <param name="extendedParameters">Extended parameters to associate with the ECBrowser control.</param>
        public ECBrowser(ECSession session, IExtendedParameters extendedParameters)
        {
            InitializeComponent();

            m_ecBrowserControl = new ECBrowserControl(session, extendedParameters);

            Controls.Add(m_ecBrowserControl);
        }

        /// <summary>
        /// ECBrowser constructor.
        /// </summary>
        /// <param name="contentForm">The form type to show in the details pane instead of the default selection pane.</param>
        public ECBrowser(Form contentForm)
        {
            InitializeComponent();

            // The form is passed as a Control; SetFormForDetails accepts a form type or a
            // UserControl type.
            m_ecBrowserControl = new ECBrowserControl((Control)contentForm);

            Controls.Add(m_ecBrowserControl);
        }

        /// <summary>
        /// ECBrowser constructor.
        /// </summary>
        /// <param name="contentForm">The form type to show in the details pane instead of the default selection pane.</param>
        /// <param name="extendedParameters">Extended parameters to associate with the ECBrowser control.</param>
        public ECBrowser(Form contentForm, IExtendedParameters extendedParameters)
        {
            InitializeComponent();

            m_ecBrowserControl = new ECBrowserControl((Control)contentForm, extendedParameters);

            Controls.Add(m_ecBrowserControl);
        }
        /// <summary>
        /// ECBrowser constructor.
        /// </summary>
        /// <param name="session">ECSession in which the ECBrowser is created. Popup windows created use the same session.</param>
        /// <param name="contentForm">The form type to show in the details pane instead of the default selection pane.</param>
        /// <param name="extendedParameters">Extended parameters to associate with the ECBrowser control.</param>
        public ECBrowser(ECSession session, Form contentForm, IExtendedParameters extendedParameters)
        {
            InitializeComponent();

            m_ecBrowserControl = new ECBrowserControl(session, (Control)contentForm, extendedParameters);

            Controls.Add(m_ecBrowserControl);
        }

        /// <summary>
        /// Sets the form for details panel.
        /// </summary>
        /// <param name="contentForm">The control type of the contentForm. This must be either a form type or a UserControl type.</param>
        public void SetFormForDetails(Control contentForm)
        {
            m_ecBrowserControl.SetFormForDetails(contentForm);
        }

        /// <summary>
        /// The extended parameters for this Browser instance
        /// </summary>
        public IExtendedParameters ExtendedParameters
        {
            get
            {
                return m_ecBrowserControl.ExtendedParameters;
            }
        }

        /// <summary>
        /// Reloads all tree definitions.
        /// </summary>
        public void ReloadTreeDefinitions()
        {
            m_ecBrowserControl.ReloadTreeDefinitions();
        }

        /// <summary>
        /// Browser control.
        /// </summary>
        public ECBrowserControl ECBControl
        {
            get
            {
                return m_ecBrowserControl;
            }
        }

        /// <summary>
        /// Types of application for which this control can receive events.
        /// </summary>
        public string[] ApplicationTypes
        {
            get
            {
                // Null application types and a callback that always returns false mean the form
                // takes no events itself.
                return null;
            }
        }

        /// <summary>
        /// The callback to be called when an event is received.
        /// </summary>
        /// <param name="application">The application type from which the event has been received.</param>
        /// <param name="hookCode">The ID of the event.</param>
        /// <param name="args">Arguments for the event.</param>
        /// <param name="returnCode">Value which can be set by the event handler to have the event fired again.</param>
        /// <returns>Specifies true if the event was consumed by this handler.</returns>
        public bool EventCallback( string application, int hookCode, object args, ref int returnCode )
        {
            return false;
        }

        /// <summary>
        /// Removes all the loaded tree definition 
        /// </summary>
        public void RemoveAllTreeDefinitions()
        {
            m_ecBrowserControl.RemoveAllTreeDefinitions();
        }

        /// <summary>
        /// Moves the tree definition up in the loaded list
        /// </summary>
        /// <param name="treeDefinition">The treeDefinition to be moved up</param>
        public void MoveUpInList(TreeDefinition treeDefinition)
        {
            m_ecBrowserControl.MoveUpInList( treeDefinition);
        }

        /// <summary>
        /// Moves the tree definition down in the loaded list
        /// </summary>
        /// <param name="treeDefinition">The treeDefinition to be moved down</param>
        public void MoveDownInList(TreeDefinition treeDefinition)
        {
            m_ecBrowserControl.MoveDownInList(treeDefinition);
        }

        /// <summary>
        /// Remove tree definition from the list of loaded tree definition.
        /// </summary>
        /// <param name="treeDefinition">TreeDefinition to be removed</param>
        public void RemoveTreeDefinition( TreeDefinition treeDefinition )
        {
            m_ecBrowserControl.RemoveTreeDefinition( treeDefinition );
        }
        /// <summary>
        /// Remove tree definition from the list of loaded tree definition.
        /// </summary>
        /// <param name="treeDefinition">TreeDefinition to be removed</param>
        /// <param name="configurator">The configurator which is trying to do the removal.</param>
        public void RemoveTreeDefinition(TreeDefinition treeDefinition, object configurator)
        {
            // The configurator argument is ignored; removal is the same as the single-argument
            // overload.
            RemoveTreeDefinition(treeDefinition);
        }

        /// <summary>
        /// Handle create, modify and delete buttons click
        /// </summary>
        public void OnButtonClick(object sender, EventArgs e)
        {
            m_ecBrowserControl.OnButtonClick(sender, e);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // m_components is never assigned, so this branch does not run; the base call disposes
            // the child controls.
            if (disposing && m_components != null)
            {
                m_components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ECBrowser));
            this.SuspendLayout();
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ECBrowser";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
        }

    }
}

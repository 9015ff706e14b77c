namespace Bentley.EC.Controls
{
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Bentley.Collections;
    using Bentley.ECSystem.Session;
    using Bentley.UI.Attributes;

    /// <summary>
    /// EC browser which shows a list of TreeViews for browing ECInstances.
    /// </summary>
    [DialogInformation(
        OpenKeyin = "NEEDSWORK_OPENKEYIN", 
        CloseKeyin = "", 
        EnglishTitle = "EC Browser", 
        FeatureTrackingId = "00000000-0000-0000-0000-000000000000", 
        SourceFile = "$Source: ecservices/controls/navigation/ECBrowser.cs $")]
    public class ECBrowser : Form
    {
        #region "Public fields"

        /// <summary>
        /// Identificator for use in extended parameters to identify if it is a calling ECBrowser
        /// </summary>
        public static readonly string ECBrowserId = "EngineeringContentBrowserIdentificator";

        /// <summary>
        /// Identificator for adding extended parameters for TreeSupplierFilter to be used in GetTreeDefinitions. If defined in Extended parameters the separator thats divides tree suppliers in the filter has to be ';'.
        /// </summary>
        public static readonly string ECBrowserTreeSupplierFilter = "ECBrowserTreeSupplierFilter";

        #endregion

        #region "Private fields"

        /// <summary>
        /// All browsing happens inside this control, and the form only hosts it.
        /// </summary>
        private ECBrowserControl m_ecBrowserControl;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer m_components;

        #endregion

        #region "Constructors"

        /// <summary>
        /// Initializes a new instance of the <see cref="ECBrowser" /> class using the <see cref="ECSession.Instance" /> and passing the extendedParameters to Tree Creator. So TreeConstructor should know these extended parameters
        /// </summary>
        /// <param name="extendedParameters">Extended Parameters to be used by the ECBrowser and passed also to TreeCreator, which should know these parameters. Mainly for primarySchemaCheck.</param>
        public ECBrowser(IExtendedParameters extendedParameters)
        {
            // The resources are applied before the control is added. The open is recorded only
            // after the control is in place, and every constructor follows this same order.
            this.InitializeComponent();
            m_ecBrowserControl = new ECBrowserControl(extendedParameters);
            this.Controls.Add(m_ecBrowserControl);
            DialogInformation.FeatureTrackOpen(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ECBrowser" /> class
        /// </summary>
        public ECBrowser()
        {
            this.InitializeComponent();
            m_ecBrowserControl = new ECBrowserControl();
            this.Controls.Add(m_ecBrowserControl);
            DialogInformation.FeatureTrackOpen(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ECBrowser" /> class
        /// </summary>
        /// <param name="session">The session to use</param>
        /// <param name="extendedParameters">The extended parameters</param>
        public ECBrowser(ECSession session, IExtendedParameters extendedParameters)
        {
            this.InitializeComponent();
            m_ecBrowserControl = new ECBrowserControl(session, extendedParameters);
            this.Controls.Add(m_ecBrowserControl);
            DialogInformation.FeatureTrackOpen(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ECBrowser" /> class  The Browser will open the initial RepositoryConnection with the initial treeDefinition.
        /// If one of the parameters is null, then the default OpenRepositoryControl will open which will let the user select the connection.
        /// </summary>
        /// <param name="treeDefinitions">If defined it will display the set of treeDefinitions</param>
        /// <param name="session">The session to use</param>
        /// <param name="extendedParameters">The extended parameters</param>
        public ECBrowser(ECSession session, IEnumerable<TreeDefinition> treeDefinitions, IExtendedParameters extendedParameters)
        {
            this.InitializeComponent();
            // The tree definitions are passed through to the control unchanged.
            m_ecBrowserControl = new ECBrowserControl(session, null, treeDefinitions, extendedParameters);
            this.Controls.Add(m_ecBrowserControl);
            DialogInformation.FeatureTrackOpen(this);
        }

        #endregion

        #region "Properties"
        /// <summary>
        /// Gets Data Browser UserControl
        /// </summary>
        public ECBrowserControl ECBControl
        {
            // Callers configure browsing through this control, because the form itself exposes
            // nothing else.
            get { return this.m_ecBrowserControl; }
        }
        #endregion

        #region "Methods"

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // m_components stays null unless a container was assigned. The browser control is a
            // child in Controls, so base.Dispose disposes it.
            if (disposing && (this.m_components != null))
            {
                this.m_components.Dispose();
            }

            // This runs for both true and false, so the base cleanup is never skipped.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ECBrowser));
            this.SuspendLayout();
            // 
            // ECBrowser
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ECBrowser";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
        }
        #endregion
    }
}

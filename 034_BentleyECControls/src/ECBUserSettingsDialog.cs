//---------------------------------------------------------------------------------------------------------------------

using System;
using System.Windows.Forms;

using Bentley.Collections;
using Bentley.ECSystem;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Extensibility;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.UI;
using Bentley.EC.Presentation.Navigation;

using Bentley.UI;
using Bentley.UI.Attributes;
using Bentley.UI.Controls.WinForms;

using Bentley.Exceptions;

using Array = System.Array;
using MulticastDelegate = System.MulticastDelegate;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Shows the user settings gathered from several settings providers in one property pane, then
    /// commits or cancels them through those same providers when the form closes. The constructor
    /// registers three provider implementations, asks all providers for their settings as one
    /// instance list set, and hands that set to the pane. The form's height follows the pane: the
    /// size handler runs once after loading and again whenever a group panel's client size changes.
    /// Closing with OK saves the shared settings set through the providers; every other way of
    /// closing passes it to the providers' cancel step.
    /// </summary>
    [DialogInformation (
        OpenKeyin = "NEEDSWORK_OPENKEYIN",
        CloseKeyin = "",
        FeatureTrackingId = "00000000-0000-0000-0000-000000000000",
        EnglishTitle = "ECB User Settings",
        SourceFile = "$Source: ecservices/controls/navigation/ECBUserSettingsDialog.cs $")]
    public class ECBUserSettingsDialog : Form
    {
        #region -- Methods --

        #region - Methods: Construction -

        //-----------------------------------------------------------------------------------------------------------------

        public ECBUserSettingsDialog (ECSession session, Bentley.Collections.IExtendedParameters extendedParameters)
            {
            // Only the session is required; extendedParameters may be null and is passed unchanged
            // to every provider call.
            if (session == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("session"));

            m_session = session;
            m_extendedParameters = extendedParameters;

            // The ratio of the screen's horizontal DPI to 96 gives the scale factor. For example,
            // 144 DPI gives 1.5 and 96 DPI gives 1.0.
            m_dpiFactor = this.CreateGraphics().DpiX / 96.0f;
            // Reserves room below the pane for the buttons: 63 pixels scaled by DPI, plus the gap
            // between the window's top edge and the top of its client area in screen coordinates,
            // which is the title bar and border. For example, at a factor of 1.5 with a 31 pixel
            // gap, 94.5 + 31 = 125.5, which is truncated to 125. This is measured before
            // InitializeComponent applies the form's resources.
            m_buttonOffset = (int) (63.0d * m_dpiFactor + this.RectangleToScreen (this.ClientRectangle).Top - this.Top);
            InitializeComponent();
            // Get the settings from the dialog plugin
            ExtensionDirectory.AddInterfaceImplementation (typeof (IECBUserSettingsProvider), typeof (Bentley.EC.Controls.ECBrowserUserSettingsProvider));
            // The providers must be registered before GetSettingsFromAllProviders below, or they
            // contribute nothing to the set.
            ExtensionDirectory.AddInterfaceImplementation (typeof (IECBUserSettingsProvider), typeof (Bentley.EC.Controls.ECPropertyPanelUserSettingsProvider));
            ExtensionDirectory.AddInterfaceImplementation (typeof (IECBUserSettingsProvider), typeof (TreeDefinitionlUserSettingsProvider));

            // Keeps the dialog above other windows while it is open.
            TopMost = true;
            // This set is kept in m_settings and given back to the providers on close. If it is
            // null, the pane keeps the empty set created in InitializeComponent.
            m_settings = IECBUserSettingsProvider.GetSettingsFromAllProviders (m_session, m_extendedParameters);
            if (null != m_settings)
                m_propertyPane.SetInstanceListSet (m_settings);
            // The handler ignores its arguments, so it is called directly to size the form to the
            // loaded content before any group panel raises an event.
            propertyPane_SizeChanged (null, null);

            // Subscribes after SetInstanceListSet so the group panels of the loaded settings
            // exist; only the panels present at this point are hooked.
            foreach (var groupPanel in m_propertyPane.GroupPanels)
                groupPanel.ClientSizeChanged += propertyPane_SizeChanged;

            DialogInformation.FeatureTrackOpen (this);
            }
        //-----------------------------------------------------------------------------------------------------------------

        /// <summary>   
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
            {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ECBUserSettingsDialog));
            this.m_buttonCancel = new System.Windows.Forms.Button();
            this.m_buttonOK = new System.Windows.Forms.Button();
            this.m_propertyPane = new ECPropertyPane (new ECInstanceListSet(), /*filterList*/ null, /*menuProviders*/ null, /*header*/ null, /*adaptMenusAndTools*/ true, /*hideRootNodeFilter*/ true, /*allowComplexValues*/ true, /*complexValueEditorColumnTitle*/ null, 200);
            this.SuspendLayout();
            // 
            // propertyPane
            // 
            resources.ApplyResources(this.m_propertyPane, "m_propertyPane");
            this.m_propertyPane.SplitterSizingOption = MultiPropertyGrid.SplitterSizingType.FixedLeftColumn;
            this.m_propertyPane.AutoSize = true;
            this.m_propertyPane.MaximumSize = new System.Drawing.Size(381, 518);
            // 
            // m_buttonCancel
            // 
            resources.ApplyResources(this.m_buttonCancel, "m_buttonCancel");
            this.m_buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_buttonCancel.UseVisualStyleBackColor = true;
            this.m_buttonCancel.Click += new System.EventHandler(buttonCancel_Click);
            // 
            // m_buttonOK
            // 
            resources.ApplyResources(this.m_buttonOK, "m_buttonOK");
            this.m_buttonOK.UseVisualStyleBackColor = true;
            this.m_buttonOK.Click += new System.EventHandler(buttonOK_Click);
            // 
            // ECBUserSettingsDialog
            // 
            resources.ApplyResources(this, "$this");
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this_FormClosed);
            this.AcceptButton = this.m_buttonOK;
            this.CancelButton = this.m_buttonCancel;
            this.Controls.Add(this.m_propertyPane);
            this.Controls.Add(this.m_buttonOK);
            this.Controls.Add(this.m_buttonCancel);
            this.ResumeLayout(false);
            this.PerformLayout();
            }

        #endregion
        //-----------------------------------------------------------------------------------------------------------------

        #region - Methods: Event Handling -

        private void buttonOK_Click (Object sender, EventArgs e)
            {
            // DialogResult must be set before Close so that this_FormClosed sees OK and saves.
            this.DialogResult = DialogResult.OK;
            this.Close();
            }
        //-----------------------------------------------------------------------------------------------------------------

        private void buttonCancel_Click (Object sender, EventArgs e)
            {
            // Closing with Cancel leads this_FormClosed to the providers' cancel step.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
            }
        //-----------------------------------------------------------------------------------------------------------------

        private void propertyPane_SizeChanged (Object sender, EventArgs e)
            {
            // If the pane's natural height fits under its 518 pixel maximum, the form uses that
            // height plus the button offset. Otherwise it uses the pane's current height, which
            // MaximumSize bounds. For example, a natural height of 300 with an offset of 125 gives
            // 425, and a natural height of 700 gives at most 518 + 125 = 643.
            this.Height = m_propertyPane.NaturalHeight < m_propertyPane.MaximumSize.Height ? m_propertyPane.NaturalHeight + m_buttonOffset : m_propertyPane.Height + m_buttonOffset;
            }
        //-----------------------------------------------------------------------------------------------------------------

        private void this_FormClosed (Object sender, FormClosedEventArgs e)
            {
            // Any result other than OK cancels, including closing from the title bar. The same
            // m_settings set returned by the providers is given back to them.
            if (DialogResult == DialogResult.OK)
                IECBUserSettingsProvider.SaveSettingsForAllProviders (m_session, m_settings, m_extendedParameters);
            else
                IECBUserSettingsProvider.CancelSettingsForAllProviders (m_session, m_settings, m_extendedParameters);
            }

        #endregion
        //-----------------------------------------------------------------------------------------------------------------

        #region - Methods: Implementation -

        protected override void Dispose (Boolean disposing)
            {
            // components is only initialized to null in this class, so only the base disposal does
            // work here.
            if (disposing && (components != null))
                components.Dispose ();

            base.Dispose (disposing);
            }

        #endregion
        #endregion

        #region -- Attributes --

        //-----------------------------------------------------------------------------------------------------------------

        #region - Attributes: Data -

        private ECSession                           m_session               = null;
        /// <summary>
        /// Settings set shared between the constructor, which loads it, and this_FormClosed, which
        /// saves or cancels it.
        /// </summary>
        private ECInstanceListSet                   m_settings              = null;
        private IExtendedParameters                 m_extendedParameters    = null;
        /// <summary>
        /// Adjusted to fixed coordinates by DPI factor
        /// </summary>
        private Int32                               m_buttonOffset;
        /// <summary>
        /// DPI factor: 1.0f at 96 DPI (normal resolution), else larger accordingly
        /// </summary>
        private Double                              m_dpiFactor;

        #endregion

        #region - Attributes: Construction -

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button m_buttonCancel;
        private System.Windows.Forms.Button m_buttonOK;
        /// <summary>
        /// Its MaximumSize of 381 by 518 bounds the height computed in propertyPane_SizeChanged.
        /// </summary>
        private ECPropertyPane m_propertyPane;
        
        #endregion

        #endregion
        }
    }

// The browser control's members of the other framework version (126's ECBrowserControl) that the DgnNavigator (162,
// ItemsTabPanel and DgnNavigatorControl) calls: a browser that shows the content of its selected node in a content
// control placed in a given details form (126 takes the form in its constructor), read-only or not, with export on or off.
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Bentley.Collections;
using Bentley.ECSystem.Session;

// The navigator reads the browser's active tree definition.
[assembly: InternalsVisibleTo ("Bentley.DgnNavigator")]

namespace Bentley.EC.Controls
    {
    public partial class ECBrowserControl
        {
        private Control m_contentForm;
        private ContentControl m_contentControl;
        private bool m_isBuiltInToolStripVisible = true;
        private bool m_disableExportFunctionality;
        private bool m_readOnly;

        /// <summary>
        /// Places the browser's content control (the content of the node selected in its trees, on its event hub) in the
        /// given details form; it is made on the first call.
        /// </summary>
        public void SetFormForDetails (Control contentForm)
            {
            if (null == m_contentControl)
                {
                m_contentControl = new ContentControl ();
                m_contentControl.Session = Session;
                m_contentControl.EventHub = EventHub;
                m_contentControl.RetainPreviousViewState = true;
                m_contentControl.UseEventExtendedParameters = true;
                m_contentControl.Dock = DockStyle.Fill;
                m_contentControl.ReadOnly = m_readOnly;
                m_contentControl.DisableExportFunctionality = m_disableExportFunctionality;
                }
            if (null != m_contentForm)
                m_contentForm.Controls.Remove (m_contentControl);
            m_contentForm = contentForm;
            if (null != contentForm)
                contentForm.Controls.Add (m_contentControl);
            }

        /// <summary>The form the content control is placed in.</summary>
        public Control FormForDetails
            {
            get { return m_contentForm; }
            }

        /// <summary>The content control of the selected node (null for a browser made without a details form).</summary>
        public ContentControl ContentControl
            {
            get { return m_contentControl; }
            }

        /// <summary>Whether the browser's own tool strip shows (this version has none of its own).</summary>
        public bool IsBuiltInToolStripVisible
            {
            get { return m_isBuiltInToolStripVisible; }
            set { m_isBuiltInToolStripVisible = value; }
            }

        /// <summary>Whether exporting the content is turned off, in the active tree and the content control.</summary>
        public bool DisableExportFunctionality
            {
            get { return m_disableExportFunctionality; }
            set
                {
                m_disableExportFunctionality = value;
                if (null != m_contentControl)
                    m_contentControl.DisableExportFunctionality = value;
                }
            }

        /// <summary>Whether the content can't be edited through the browser's content control.</summary>
        public bool ReadOnly
            {
            get { return m_readOnly; }
            set
                {
                m_readOnly = value;
                if (null != m_contentControl)
                    m_contentControl.ReadOnly = value;
                }
            }
        }
    }

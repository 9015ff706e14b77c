/*
 * Hosts the clash results viewer as a single dialog inside MicroStation, filling it with one
 * results control whose menu strip becomes the dialog's main menu. CreateInstance returns the
 * existing dialog or builds one, and Dispose clears it so the next call creates a fresh dialog.
 */
using System.Windows.Forms;
using Bentley.MicroStation.WinForms;
using Bentley.ResourceManagement;
using Bentley.UI.Controls.WinForms;
using Bentley.EC.Presentation;
using Bentley.EC.Persistence;

namespace Bentley.ClashDetection
{    
    #region ReviewDialog
    public class ReviewDialog : MicroStation.WinForms.Adapter
    {

        #region Static Members

        /// <summary>
        /// The one live dialog; set by CreateInstance and reset to null in Dispose.
        /// </summary>
        private static ReviewDialog s_instance = null;
        #endregion

        #region Private Member Variables

        private IMatchLifetime m_toplevelAddin;
        private System.ComponentModel.IContainer components;        
        private ResultsContentControl m_resultsContentControl;

        #endregion
        
        #region Constructors

        public ReviewDialog(IMatchLifetime toplevelAddin)
        {
            // Must be assigned before InitializeComponent, which passes this field to the results
            // control's constructor.
            m_toplevelAddin = toplevelAddin;
            InitializeComponent();
        }

        /// <summary>
        /// Only the first call after disposal uses hostingAddIn; later calls return the existing
        /// dialog and ignore the argument.
        /// </summary>
        public static ReviewDialog CreateInstance(MicroStation.AddIn hostingAddIn)
        {
            if (s_instance == null)
            {
                s_instance = new ReviewDialog(hostingAddIn);
                s_instance.AttachAsTopLevelForm(hostingAddIn, true);
            }

            return s_instance;
        }

        #endregion

        #region Component Designer Code

        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
            // Cleared after base disposal so a closed dialog is never handed out again.
            s_instance = null;
        }
        
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.m_resultsContentControl = new ResultsContentControl(m_toplevelAddin);
            this.Controls.Add(this.m_resultsContentControl);
            this.m_resultsContentControl.Dock = DockStyle.Fill;

            BentleyMenuStrip resultsMenuStrip = this.m_resultsContentControl.ResultsMenuStrip;
            this.MainMenuStrip = resultsMenuStrip;

            this.ResumeLayout();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns whatever the results control reports for loading this report and active group.
        /// </summary>
        public bool Initialize(InterferenceReport report, InterferenceResultGroup activeGroup)
        {
            return m_resultsContentControl.Initialize(report, activeGroup);
        }

        #endregion
    }

    #endregion    
}

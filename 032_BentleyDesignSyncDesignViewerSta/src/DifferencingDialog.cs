// The differencing dialog that the audit trail (007, IDifferencingDialog) shows, which the viewer hands in: 007's
// differencing navigator with its differencing control alone (no design-file view); Update gives the accepted changes.
using System.Windows.Forms;
using Bentley.DesignSync.Differencing;
using Bentley.DesignSync.Interfaces;
using Bentley.EC.Persistence;

namespace Bentley.DesignSync.DesignViewer.Starter
{
    public class DifferencingDialog : Form, IDifferencingDialog
    {
        readonly DgnDifferencingNavigatorControl m_navigator = new DgnDifferencingNavigatorControl { Dock = DockStyle.Fill };
        ChangeSet m_changeSet;

        public DifferencingDialog()
        {
            Text = DesignViewerStarterStrings.DIFFERENCES_STRING;
            Width = 900;
            Height = 600;
            m_navigator.Initialize();
            m_navigator.VisibleNavigatorControl = false;
            m_navigator.VisibleDifferencingControl = true;
            m_navigator.DiffControl.AcceptButtonClicked += delegate (ChangeSet changeSet, System.ComponentModel.CancelEventArgs cancel)
            {
                m_changeSet = changeSet;
                DialogResult = DialogResult.OK;
            };
            m_navigator.DiffControl.RejectButtonClicked += delegate { DialogResult = DialogResult.Cancel; };
            Controls.Add(m_navigator);
        }

        /// <summary>The differencing control the dialog shows.</summary>
        public Controls.IDifferencingControlBase DiffControl
        {
            get { return m_navigator.DiffControl; }
        }

        public void Initialize(IHostAppDifferencingControl hostApp, ChangeSet cs, DifferencingControlDisplayMode displayMode)
        {
            Initialize(hostApp, DifferencingSourceServiceFactory.CreateInstance(cs), displayMode);
        }

        public void Initialize(IHostAppDifferencingControl hostApp, ISourceObjectSet sourceObjectSet, DifferencingControlDisplayMode displayMode)
        {
            m_changeSet = null;
            m_navigator.DiffControl.InitializeControl(hostApp, sourceObjectSet, displayMode);
        }

        public void Initialize(IHostAppDifferencingControl hostAppDiffControl, DesignSyncConnection consensusConnection, ISourceObjectSet sourceObjectSet,
            DifferencingControlDisplayMode displayMode, bool applicationUpdateMode)
        {
            Initialize(hostAppDiffControl, sourceObjectSet, displayMode);
        }

        public void Initialize(IHostAppDifferencingControl hostAppDiffControl, DesignSyncConnection newRevisionConnection, DesignSyncConnection oldRevisionConnection,
            ISourceObjectSet sourceObjectSet, DifferencingControlDisplayMode displayMode, bool applicationUpdateMode)
        {
            Initialize(hostAppDiffControl, sourceObjectSet, displayMode);
        }

        /// <summary>The changes accepted with Update; null when the dialog was closed or cancelled.</summary>
        public ChangeSet GetChangeSet()
        {
            return DialogResult == DialogResult.OK ? m_changeSet : null;
        }

        public void ShowDifferencingDialog()
        {
            ShowDialog();
        }
    }
}

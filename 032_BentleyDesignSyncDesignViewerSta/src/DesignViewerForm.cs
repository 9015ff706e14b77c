// The viewer's main window (the product's form is in no part), written from what Program.Main hands it and what the
// DesignSync viewer (007) offers: a file-system EC repository to open, and 007's audit trail of its revisions, whose
// View, Difference, Update With and Undo To run through the differencing dialog below.
using System;
using System.IO;
using System.Windows.Forms;
using Bentley.DesignSync.Interfaces;
using Bentley.EC.Controls;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;

namespace Bentley.DesignSync.DesignViewer.Starter
{
    public class DesignViewerForm : Form
    {
        const string FSR_PROVIDERID = "Bentley.FsrECPlugin";

        readonly IHostAppAuditTrail m_hostAuditTrail;
        readonly IHostAppDifferencingControl m_hostDiffControl;
        readonly ECSession m_session = SessionManager.CreateSession();
        readonly TextBox m_location;
        AuditTrailControl m_auditTrailControl;

        public DesignViewerForm(IHostAppAuditTrail hostAuditTrail, IHostAppDifferencingControl hostDiffControl)
        {
            m_hostAuditTrail = hostAuditTrail;
            m_hostDiffControl = hostDiffControl;
            Width = 800;
            Height = 500;
            if (null != hostDiffControl.Settings.ImageService)
                Icon = hostDiffControl.Settings.ImageService.ApplicationIcon;

            var top = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, WrapContents = false };
            top.Controls.Add(new Label { Text = DesignViewerStarterStrings.REPOSITORY_STRING, AutoSize = true, Anchor = AnchorStyles.Left });
            m_location = new TextBox { Width = 500 };
            top.Controls.Add(m_location);
            var open = new Button { Text = DesignViewerStarterStrings.OPEN_STRING, AutoSize = true };
            open.Click += delegate
            {
                try
                {
                    OpenRepository(m_location.Text);
                }
                catch (Exception error)
                {
                    MessageBox.Show(this, error.Message, DesignViewerStarterStrings.DESIGNVIEWER_STRING, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            };
            top.Controls.Add(open);
            AcceptButton = open;
            Controls.Add(top);
        }

        /// <summary>The audit trail of the open repository; null until one is opened.</summary>
        public AuditTrailControl AuditTrail
        {
            get { return m_auditTrailControl; }
        }

        /// <summary>
        /// Opens the repository at the location and shows its revisions. A location that can't be opened throws with the
        /// repository plug-in's message, which the Open button shows; the window asks for no other location.
        /// </summary>
        public DesignSyncConnection OpenRepository(string location)
        {
            var opener = new OpenRepositoryControl { Session = m_session, DisplayWorkingDirectoryLocations = true, SuppressGui = true };
            RepositoryConnection connection = opener.Open(FSR_PROVIDERID, false, location, new ConnectionInfo(), true, false);

            DesignSyncConnection designSyncConnection = DesignSyncConnectionServiceFactory.CreateInstance(new ConnectionHost(), connection);
            if (null != m_auditTrailControl)
            {
                Controls.Remove(m_auditTrailControl);
                m_auditTrailControl.Dispose();
            }
            // The audit trail sits on the form itself, which its Close button closes.
            m_auditTrailControl = new AuditTrailControl { Dock = DockStyle.Fill };
            m_auditTrailControl.Initialize(m_hostAuditTrail, m_hostDiffControl, new DifferencingDialog(), designSyncConnection);
            m_auditTrailControl.DisplayChangeSetInfo(designSyncConnection.GetAllTransactionLogInstances());
            Controls.Add(m_auditTrailControl);
            m_auditTrailControl.BringToFront();
            m_auditTrailControl.RefreshControl();
            Text = DesignViewerStarterStrings.DESIGNVIEWER_STRING + " - " + location;
            return designSyncConnection;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                SessionManager.CloseSession(m_session);
            base.Dispose(disposing);
        }

        /// <summary>The viewer as the host of its repository connections: revisions are logged under the user's name.</summary>
        class ConnectionHost : IHostAppDesignSyncConnection
        {
            public override string GetWorkingDirectory()
            {
                return Path.GetTempPath();
            }

            public override bool CreateTransactionLogEntries
            {
                get { return true; }
            }

            public override bool MandateCommitMessages
            {
                get { return false; }
            }

            public override string GetUserName()
            {
                return Environment.UserName;
            }
        }
    }
}

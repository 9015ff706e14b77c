/*
 * Describes one navigation tree over a DGN repository connection, named after the connection's
 * display label, or "DGN" when no connection is given. Activate reopens the connection through the
 * connection service when it is null or closed, and EventCallback refreshes the tree after a
 * refresh-connection event for this same connection. ApplicationTypes extends the base list of
 * application keys with the instance-changed and repository event keys. The definition offers no
 * options control, no connection editing and no instance to save.
 */
#region Using directives

using System;
using System.Windows.Forms;

using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Persistence;
using Bentley.EC.Controls;
using Bentley.Exceptions;


#endregion

namespace Bentley.DgnECPlugin
{
    [CLSCompliant(false)]
    public class DgnTreeDefinition : TreeDefinition
    {

        #region private variables
        private bool m_isDefaultTreeDefinition;
        private string[] m_appTypes;
        #endregion private variables

        #region constructors
        public DgnTreeDefinition(ECSession session, RepositoryConnection connection, bool isDefaultTreeDefinition, IExtendedParameters extendedParameters)
            : base(string.Empty, connection, true, extendedParameters)
        {
             TreeName = null == connection ? "DGN" : this.Connection.DisplayLabel;
             m_isDefaultTreeDefinition = isDefaultTreeDefinition;
             // The built tree definition has no details-pane list style, ad-hoc query or header switch to set.
             this.AllowDrag = false;
             // Disposing the tree leaves its connection open.
             this.CloseConnectionOnDispose = false;
        }
        #endregion constructors

        #region public
        public override bool IsDefaultTreeDefinition
        {
            get
            {
                return m_isDefaultTreeDefinition;
            }
        }

        /// <summary>
        /// No options control is returned, whatever apply button is passed in.
        /// </summary>
        public Control GetOptionsControl(Control applyButton)
        {
            return null;
        }

        public void AcceptOptions()
        {
        }

        /// <summary>
        /// Null here means the tree definition has no instance to persist.
        /// </summary>
        public override IECInstance GetInstanceToSave(RepositoryConnection connection)
        {
            return null;
        }

        public override void Activate()
        {
            ECSession session = this.Session;
            if (null == session)
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));

            // The reopen reads the repository identifier and connection info from the current
            // Connection object and opens a new connection with them.
            if (this.IsConnectionNullOrClosed)
            {
                RepositoryConnectionService service = RepositoryConnectionServiceFactory.GetService();
                RepositoryConnection newConnection = null;
                newConnection = service.Open(session, this.Connection.RepositoryIdentifier, this.Connection.ConnectionInfo, null);

                // When Open returns null the tree keeps its old connection and no exception is
                // raised.
                if (newConnection != null)
                {
                    this.SetConnection(newConnection);
                    this.NavigationTreeControl.ShowToolTips = true;
                    bool isNewConnection = true;
                    // After a reconnect RepopulateTreeNodes ends up false.
                    this.NavigationTreeControl.RepopulateTreeNodes = !isNewConnection;
                }
            }
        }

        public override void EditConnection()
        {
        }

        #endregion public

        #region protected

        public override string[] ApplicationTypes
        {
            get
            {
                // Built on the first read and cached, so later changes in base.ApplicationTypes
                // are not picked up; for example, a base list of 3 keys gives 5 entries, with the
                // instance-changed key at index 3 and the repository event key at index 4.
                if (null == m_appTypes)
                {
                    string[] baseAppTypes = base.ApplicationTypes;
                    m_appTypes = new string[baseAppTypes.Length + 2];
                    Array.Copy(baseAppTypes, m_appTypes, baseAppTypes.Length);
                    m_appTypes[baseAppTypes.Length] = InstanceChangedEvent.ApplicationKey;
                    m_appTypes[baseAppTypes.Length + 1] = RepositoryEvent.APPLICATION;
                }
                return m_appTypes;
            }
        }

        public override bool EventCallback(string application, int hookCode, object args, ref int returnCode)
        {
            // if it is a base tree definition method return
            bool ret = base.EventCallback(application, hookCode, args, ref returnCode);

            // On a null or closed connection the base result is returned and no repository event
            // is handled.
            if (this.IsConnectionNullOrClosed)
                return ret;

            if (application == RepositoryEvent.APPLICATION)
            {
                switch (hookCode)
                {
                    case RefreshConnectionPostEvent.EVENTCODE:
                        {
                            RepositoryConnection connection = ((RefreshConnectionPostEvent)args).RepositoryConnection;
                            // Refresh events for any other connection leave this tree alone.
                            if (this.Connection != connection)
                                return ret;

                            this.Refresh();
                            // True is returned for a handled refresh whatever the base callback
                            // returned.
                            return true;
                        }
                }
            }
            return ret;

        }

        #endregion protected

    }
}

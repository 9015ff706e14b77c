using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Bentley.Collections;
using Bentley.ECSystem;
using Bentley.ECSystem.Authentication;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;

namespace Bentley.EC.Controls
	{
	/// <summary>
	/// A form that allows the user to select a <see cref="RepositoryConnection"/> from a list of currently
	/// open connections.
	/// </summary>
	/// <remarks>
	/// Additionally, the user can select a connection by opening a new iModel or PM repository using the Open
	/// link at the bottom of the form. The link is only visible if the Session property is set to a 
	/// valid <see cref="ECSession"/> instance. The link can be used to open a previously open connection or
	/// a new connection.
	/// </remarks>
	public partial class SelectRepositoryConnectionForm : Form
		{

        #region Constructors

        /// <summary>
        /// Constructs the <see cref="SelectRepositoryConnectionForm"/>.
        /// </summary>
        /// <param name="session">The session that the form will use to get a list of open connections and additionally open connections if 
        /// the user chooses. The connection can be loaded in a <b>pure local</b> or in a jobscope/bambi context. </param>
        public SelectRepositoryConnectionForm(ECSession session)
            {
            InitializeComponent();

            m_session = session;
            // The list is filled from the connections the session currently has open; the second
            // argument is passed as null.
            Initialize(RepositoryConnectionServiceFactory.GetService().GetOpenConnections(m_session, null));
            }

        /// <summary>
        /// Constructs the <see cref="SelectRepositoryConnectionForm"/>.
        /// </summary>
        /// <param name="connections">A list of connections to populate the list with.</param>
        public SelectRepositoryConnectionForm(IEnumerable<RepositoryConnection> connections)
            {
            InitializeComponent();
            Initialize(connections);
            }

        /// <summary>
        /// Constructs the <see cref="SelectRepositoryConnectionForm"/>.
        /// </summary>
        /// <param name="session">The session that the form will use to get a list of open connections and additionally open connections if 
        /// the user chooses. The connection can be loaded in a <b>pure local</b> or in a jobscope/bambi context.</param>
        /// <param name="connections">A list of connections to populate the list with.</param>
        public SelectRepositoryConnectionForm(ECSession session, IEnumerable<RepositoryConnection> connections)
            : this(connections)
            {
            // The field is set directly rather than through Session, so the link's visibility is
            // left to Form_Load.
            m_session = session;
            }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the currently selected <see cref="RepositoryConnection"/>.
        /// </summary>
        public RepositoryConnection SelectedConnection
            {
            get 
                { 
                // Nodes carry their RepositoryConnection in Tag; with nothing selected this
                // returns null.
                return (m_treeView.SelectedNode != null) ? m_treeView.SelectedNode.Tag as RepositoryConnection : null; 
                }

            set
                {
                // Only top-level nodes are searched, and Tag is matched by reference; a value
                // found in no node, including null, leaves the selection unchanged.
                foreach (TreeNode node in m_treeView.Nodes)
                    {
                    if (node.Tag == value)
                        {
                        m_treeView.SelectedNode = node;
                        m_treeView.Focus();
                        break;
                        }
                    }
                }
            }

        /// <summary>
        /// Gets or sets the <see cref="ECSession"/> to use for opening new <see cref="RepositoryConnection"/>s using
        /// the <see cref="OpenRepositoryControl"/>.
        /// </summary>
        public ECSession Session
            {
            get 
                { 
                return m_session; 
                }

            set
                {
                m_session = value;
                m_linkLabel.Visible = (m_session != null);
                }
            }

        #endregion

        #region Private Methods

        /// <summary>
        /// Event handler.
        /// </summary>
        private void Form_Load(object sender, EventArgs e)
            {
            // The constructors assign m_session without going through Session, so the link's
            // visibility is first set here.
            m_linkLabel.Visible = (m_session != null);
            }
        
        /// <summary>
        /// Event handler.
        /// </summary>
        private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
            {
            OpenRepositoryControl open = new OpenRepositoryControl();
            open.Session = m_session;
            open.DisplayWorkingDirectoryLocations = true;

            RepositoryConnection connection = open.Open();
            // A null result leaves the list and the selection unchanged.
            if (null != connection)
                {
                AddConnectionToList(connection);
                // Must follow AddConnectionToList, since the setter only selects nodes already in
                // the tree.
                SelectedConnection = connection;
                }
            }

        /// <summary>
        /// Event handler.
        /// </summary>
        private void list_DoubleClick(object sender, EventArgs e)
            {
            // A double-click with no connection selected leaves the dialog open.
            if (SelectedConnection == null)
                return;

            this.DialogResult = DialogResult.OK;
            this.Close();
            }

        /// <summary>
        /// Event handler.
        /// </summary>
        private void list_AfterSelect(object sender, TreeViewEventArgs e)
            {
            // OK is re-evaluated on every selection change and is enabled only while the selected
            // node holds a connection.
            m_buttonOk.Enabled = (SelectedConnection != null);
            }

        /// <summary>
        /// Initialize the form with the list of connections.
        /// </summary>
        private void Initialize(IEnumerable<RepositoryConnection> connections)
            {
            // A null sequence throws here; enumeration order does not matter because the tree
            // sorts nodes by text.
            foreach (RepositoryConnection connection in connections)
                AddConnectionToList(connection);
            }

        /// <summary>
        /// Adds the connection to the list.
        /// </summary>
        private void AddConnectionToList(RepositoryConnection connection)
            {
            // The tree is sorted, so this text also decides where the node appears.
            TreeNode item = new TreeNode(connection.ToString());
            item.Tag = connection;
            // The same image is used selected and unselected, so the icon does not change on
            // selection.
            item.ImageIndex = item.SelectedImageIndex = ImageServiceImageList.GetImageIndex(connection, connection.RepositoryIdentifier.ImageMoniker);

            m_treeView.Nodes.Add(item);
            }

        #endregion

        private ECSession m_session;
		}
	}

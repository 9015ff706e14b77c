using System;
using System.Windows.Forms;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.Collections;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.EC.Persistence.Query;
using Bentley.Exceptions;
namespace Bentley.EC.Controls {
    /// <summary>
    /// An implementation of a tree definition specifically for using a connectiong to a repository and querying that repository for default content.
    /// </summary>
    public class CustomTreeDefinition : TreeDefinition {
        /// <summary>
        /// Every custom tree is built with its root node hidden.
        /// </summary>
        private const bool HIDE_ROOT_NODE = true;
        private RepositoryIdentifier m_repositoryIdentifier;

        /// <summary>
        /// Creates a new CustomTreeDefinition object using the given RepositoryIdentifier.
        /// </summary>
        /// <param name="session">An active ECSession object.</param>
        /// <param name="name">The name to display for the TreeDefinition in the TreeView.</param>
        /// <param name="repositoryIdentifier">The repository identifier to use when connecting to a repository.</param>
        /// <param name="extendedParameters"></param>
        public CustomTreeDefinition (ECSession session, string name, RepositoryIdentifier repositoryIdentifier, IExtendedParameters extendedParameters)
            : base(session, name, repositoryIdentifier, HIDE_ROOT_NODE, extendedParameters) {
            if (repositoryIdentifier == null) {
                throw ThrowingPolicy.Apply(new ArgumentNullException("repositoryIdentifier"));
            }
            m_repositoryIdentifier = repositoryIdentifier;
            // Each constructor stores the identifier and enables ad hoc queries, so all four
            // overloads leave the object in the same state.
            SupportsAdHocQueries = true;
        }

        /// <summary>
        /// Creates a new CustomTreeDefinition object using the given RepositoryIdentifier.
        /// </summary>
        /// <param name="session">An active ECSession object.</param>
        /// <param name="name">The name to display for the TreeDefinition in the TreeView.</param>
        /// <param name="repositoryIdentifier">The repository identifier to use when connecting to a repository.</param>
        /// <param name="allowMultiSelect">Whether or not the tree can select multiple classes when new tabs are created from it.</param>
        /// <param name="extendedParameters"></param>
        public CustomTreeDefinition (ECSession session, string name, RepositoryIdentifier repositoryIdentifier, bool allowMultiSelect, IExtendedParameters extendedParameters)
            : base(session, name, repositoryIdentifier, HIDE_ROOT_NODE, allowMultiSelect, extendedParameters) {
            if (repositoryIdentifier == null) {
                throw ThrowingPolicy.Apply(new ArgumentNullException("repositoryIdentifier"));
            }
            m_repositoryIdentifier = repositoryIdentifier;
            SupportsAdHocQueries = true;
        }

        /// <summary>
        /// Creates a new CustomTreeDefinition object using the given RepositoryConnection.
        /// </summary>
        /// <param name="session">An active ECSession object.</param>
        /// <param name="name">The name to display for the TreeDefinition in the TreeView.</param>
        /// <param name="connection">The open repository connection to the repository from which to load data.</param>
        /// <param name="extendedParameters"></param>
        public CustomTreeDefinition (ECSession session, string name, RepositoryConnection connection, IExtendedParameters extendedParameters)
            : base(session, name, connection, HIDE_ROOT_NODE, extendedParameters) {
            if (connection == null) {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            }
            // The identifier is taken from the connection so the tree can reconnect later by
            // plugin ID and location.
            m_repositoryIdentifier = connection.RepositoryIdentifier;
            SupportsAdHocQueries = true;
        }

        /// <summary>
        /// Creates a new CustomTreeDefinition object using the given RepositoryConnection.
        /// </summary>
        /// <param name="session">An active ECSession object.</param>
        /// <param name="name">The name to display for the TreeDefinition in the TreeView.</param>
        /// <param name="connection">The open repository connection to the repository from which to load data.</param>
        /// <param name="allowMultiSelect">Whether or not the tree can select multiple classes when new tabs are created from it.</param>
        /// <param name="extendedParameters"></param>       
        public CustomTreeDefinition (ECSession session, string name, RepositoryConnection connection, bool allowMultiSelect, IExtendedParameters extendedParameters)
            : base(session, name, connection, HIDE_ROOT_NODE, allowMultiSelect, extendedParameters) {
            if (connection == null) {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            }
            m_repositoryIdentifier = connection.RepositoryIdentifier;
            SupportsAdHocQueries = true;
        }

        /// <summary>
        /// Always false for this type of tree definition.
        /// </summary>
        public override bool IsDefaultTreeDefinition {
            get {
                return false;
            }
        }

        /// <summary>
        /// Always true for this type of tree definition.
        /// </summary>
        protected override bool ShowWaitFormDuringRefresh {
            get {
                return true;
            }
        }

        /// <summary>
        /// Always returns null for this type of tree definition.
        /// </summary>
        /// <param name="applyButton"></param>
        /// <returns></returns>
        public override Control GetOptionsControl (Control applyButton) {
            return null;
        }

        /// <summary>
        /// Always a no-op for this type of tree definition.
        /// </summary>
        public override void AcceptOptions () {
            return;
        }

        /// <summary>
        /// Prompts the user to pick a different connection via a UI and attempts to created a new CustomTreeDefinition based off of that choice.
        /// </summary>
        public override void EditConnection () {
            // With no connection yet, editing falls back to a normal activation that opens a fresh
            // connection.
            if (Connection == null) {
                Activate(Session);
                return;
            }
            OpenRepositoryControl control = new OpenRepositoryControl();
            control.Session = Session;
            RepositoryConnection connection = null;
            try {
                // Passes the current connection info so the dialog opens pre-filled for the same
                // plugin and location.
                connection = control.Open(m_repositoryIdentifier.ECPluginID, false, m_repositoryIdentifier.Location, Connection.ConnectionInfo, false, false);
            }
            catch (Exception e) {
                // Connection failures are reported through the error event rather than thrown, and
                // the existing connection is kept.
                FireErrorEvent(LocalizedStrings.CustomTreeSupplier_CouldNotConnectToRepository + e.Message);
            }

            if (connection != null) {
                SetConnection(connection);
            }
        }

        /// <summary>
        /// Returns an IECInstance representing this CustomTreeDefinition, so that it may be saved.
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public override IECInstance GetInstanceToSave (RepositoryConnection connection) {
            // Fetching the class may import the CustomTreeSupplier schema into the target
            // repository first.
            IECClass sourceClass = TreeDefinitionHelper.GetClassFromSchemaInRepository(connection, CustomTreeSupplierSchemaHelper.LocalSchema, CustomTreeSupplierSchemaHelper.TREE_DEFINITION_ECCLASS_NAME);
            IECInstance theInstance = sourceClass.CreateInstance();
            theInstance[CustomTreeSupplierSchemaHelper.CONFIGURATION_INSTANCE_TREEID].StringValue = TreeID;
            theInstance[CustomTreeSupplierSchemaHelper.CONFIGURATION_INSTANCE_NAME].StringValue = TreeName;
            // Always saved as 0, in line with IsDefaultTreeDefinition always being false for this
            // type.
            theInstance[CustomTreeSupplierSchemaHelper.CONFIGURATION_INSTANCE_ISDEFAULT].IntValue = 0;
            theInstance[CustomTreeSupplierSchemaHelper.CONFIGURATION_INSTANCE_LOCATION].StringValue = m_repositoryIdentifier.Location;
            theInstance[CustomTreeSupplierSchemaHelper.CONFIGURATION_INSTANCE_DESCRIPTION].StringValue = m_repositoryIdentifier.Description;
            theInstance[CustomTreeSupplierSchemaHelper.CONFIGURATION_INSTANCE_DISPLAYLABEL].StringValue = m_repositoryIdentifier.DisplayLabel;
            theInstance[CustomTreeSupplierSchemaHelper.CONFIGURATION_INSTANCE_ECPLUGINID].StringValue = m_repositoryIdentifier.ECPluginID;
            theInstance[CustomTreeSupplierSchemaHelper.CONFIGURATION_INSTANCE_IMAGEMONIKER].StringValue = m_repositoryIdentifier.ImageMoniker;
            return theInstance;
        }

        /// <summary>
        /// Checks the given session to see if it already has a connection to the current repository.  If not, opens a connection.
        /// </summary>
        /// <param name="session">An active ECSession.</param>
        public override void Activate (ECSession session) {
            if (session == null) {
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));
            }
            // Only opens a new connection when none exists or the current one is closed. An open
            // connection is reused.
            if (IsConnectionNullOrClosed) {
                OpenRepositoryControl control = new OpenRepositoryControl();
                control.Session = session;
                RepositoryConnection connection = null;
                try {
                    // Passes null connection info, so the open uses only the saved plugin ID and
                    // location.
                    connection = control.Open(m_repositoryIdentifier.ECPluginID, false, m_repositoryIdentifier.Location, null, false, false);
                }
                catch (Exception e) {
                    FireErrorEvent(LocalizedStrings.CustomTreeSupplier_CouldNotConnectToRepository + e.Message);
                }
                if (connection != null) {
                    SetConnection(connection);
                }
            }
        }
    }
}

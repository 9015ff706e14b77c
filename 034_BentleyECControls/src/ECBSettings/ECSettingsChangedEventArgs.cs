using System;
using System.Collections.Generic;

using Bentley.Exceptions;
using Bentley.EC.Persistence;
using Bentley.ECSystem.Repository;

namespace Bentley.EC.Controls.ECBSettings
{
    /// <summary>
    /// Provides data for the settings changed event.
    /// </summary>
    internal class ECSettingsChangedEventArgs :EventArgs
    {
        // The state which indicates which command is performed
        private ChangeSetElementState m_state;
        // RepositoryConncetion of those stored Settings Item
        private RepositoryConnection m_connection;
        // The collection of settings added or removed
        private IEnumerable<ECSettingsItem> m_settings;
        /// <summary>
        /// Initializes a new instance of the <see cref="ECSettingsChangedEventArgs"/> class.
        /// </summary>
        /// <param name="state">The state of ChangeSetElementState indicates which command is performed.</param>
        /// <param name="connection">The RepositoryConnection of those settings item.</param>
        /// <param name="settings">The list settings item is added or delected.</param>
        /// <exception type="ArgumentNullException"><paramref name="settings"/> is null.</exception>
        public ECSettingsChangedEventArgs(ChangeSetElementState state, RepositoryConnection connection,IEnumerable<ECSettingsItem> settings)
        {
            // Both the settings and the connection must be non-null; the state is a value type and
            // needs no check.
            if (null == settings)
                throw ThrowingPolicy.Apply(new ArgumentNullException("settings"));
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

            m_state = state;
            m_connection = connection;
            // The sequence is kept as given, not copied, so listeners see whatever the caller
            // passed; NotifyListeners passes a fresh list.
            m_settings = settings;
        }

        /// <summary>
        /// Gets the state which indicates which command is performed.
        /// </summary>
        /// <value>The ChangeSetElementState indicates which command is performed.</value>
        public ChangeSetElementState State
        {
            get { return m_state; }
        }

        /// <summary>
        /// Gets the RepositoryConnection of those settings item .
        /// </summary>
        /// <value>The repositoryConnection of those changed settings.</value>
        public RepositoryConnection Connection
        {
            get { return m_connection; }
        }

        /// <summary>
        /// Gets the collection of settings added or removed.
        /// </summary>
        /// <value>The collection of settings added or removed.</value>
        public IEnumerable<ECSettingsItem> Settings
        {
            get { return m_settings; }
        }
    }
}

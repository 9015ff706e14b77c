/*
 * Carries the details of a settings change to event handlers: the change-set state applied, the
 * repository connection it was made on, and the settings items affected. The constructor rejects a
 * null item sequence or a null connection through ThrowingPolicy, so handlers can read Connection
 * and Settings without null checks. The state is stored as given. Settings returns the same
 * sequence the raiser passed in.
 */
using System;
using System.Collections.Generic;

using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence;
using Bentley.Exceptions;

namespace Bentley.EC.Controls.ECBSettings
    {
    /// <summary>
    /// The EventArgs of ECSettingsChanged event.
    /// </summary>
    internal class ECSettingsChangedEventArgs : EventArgs
        {
        ChangeSetElementState m_state;
        RepositoryConnection m_connection;
        IEnumerable<ECSettingsItem> m_settings;

        public ECSettingsChangedEventArgs (ChangeSetElementState state, RepositoryConnection connection, IEnumerable<ECSettingsItem> settings)
            {
            // Settings is checked before connection, so when both are null the reported parameter
            // name is "settings".
            if (null == settings)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("settings"));
            if (null == connection)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));

            this.m_state = state;
            this.m_connection = connection;
            this.m_settings = settings;
            }

        /// <summary>
        /// Gets the state of settings changes.
        /// </summary>
        public ChangeSetElementState State
            {
            get
                {
                return this.m_state;
                }
            }

        /// <summary>
        /// Gets the RepositoryConnection where the settings changes were made.
        /// </summary>
        public RepositoryConnection Connection
            {
            get
                {
                return this.m_connection;
                }
            }

        /// <summary>
        /// Gets the settings changed.
        /// </summary>
        public IEnumerable<ECSettingsItem> Settings
            {
            get
                {
                return this.m_settings;
                }
            }
        }
    }

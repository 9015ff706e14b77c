using System;
using System.Diagnostics;

using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

using Bentley.Exceptions;

namespace Bentley.EC.Persistence
	{
    /// <summary>
    /// Base for InstanceChanged Event Arguments
    /// </summary>
    public class BaseInstanceChangeEventArguments                 
        {
        private RepositoryConnection m_connection;
        private ChangeClassification m_changeClassification;

        /// <summary>
        /// Stores the connection and the ChangeClassification
        /// </summary>
        /// <param name="connection">The connection associated with the change event</param>
        /// <param name="changeClassification">Classification of the triggering change</param>
        public BaseInstanceChangeEventArguments(RepositoryConnection connection, ChangeClassification changeClassification)
            {
            // Every change event needs a connection; the manager passes its own, so a manager
            // without one throws when raising events.
            if (connection == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
                }
            m_connection = connection;
            m_changeClassification = changeClassification;
            }

        /// <summary>
        /// Gets the connection associated with this InstanceChange event
        /// </summary>
        public RepositoryConnection Connection
            {
            [DebuggerStepThrough]
            get { return m_connection; }
            }

        /// <summary>
        /// Indicates whether this change event was triggered due to an undo or redo event.
        /// </summary>
        public ChangeClassification ChangeClassification
            {
            [DebuggerStepThrough]
            get { return m_changeClassification; }
            }

        }
    }

using System;
using System.Collections.Generic;
using Bentley.Collections;
using Bentley.Exceptions;

namespace Bentley.ECSystem.Repository
    {
	/// <summary>
	/// Provides configuration options for the repository change event mechanism.
	/// </summary>
	public class RepositoryChangeEventOptions : NamedValueAccessor<RepositoryChangeEventOptions, RepositoryChangeEventOptions>
        {
        /// <summary>
        /// Holds one values entry per id; the options listen if any entry does.
        /// </summary>
        private IDictionary<string, RepositoryChangeEventOptionsValues> m_optionsById;

        private RepositoryChangeEventOptions()
            {
            m_optionsById = new Dictionary<string, RepositoryChangeEventOptionsValues>();
            }

        /// <summary>
        /// Control whether or not this plug-in process repository change events from other plugins.
        /// </summary>
        public bool ListenToRepositoryChangeEvents
            {
            get
                {
                // With no entries registered, listening is off.
                if (m_optionsById.Keys.Count <= 0)
                    return false;

                foreach (RepositoryChangeEventOptionsValues optionsValues in m_optionsById.Values)
                    {
                    if (optionsValues.ListenToRepositoryChangeEvents)
                        return true;
                    }

                return false;
                }
            }

        /// <summary>
        /// Get RepositoryChangeEventOptions for a connection.
        /// </summary>
        /// <param name="repositoryConnection"></param>
        /// <returns></returns>
        public static RepositoryChangeEventOptions GetRepositoryChangeEventOptions(RepositoryConnection repositoryConnection)
            {
            if (null == repositoryConnection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("repositoryConnection"));
            RepositoryChangeEventOptions options = null;
            // The options are stored in the connection's extended data so every caller for the
            // same connection shares one instance.
            TryGetFrom(repositoryConnection.ExtendedData, out options);
            if (null == options)
                {
                options = new RepositoryChangeEventOptions();
                // Created empty on first request and stored, so ListenToRepositoryChangeEvents
                // stays false until values are added.
                SetIn(repositoryConnection.ExtendedDataValueSetter, options);
                }

            return options;
            }

        }

    /// <summary>
    /// Control individual behaviors of a repository change event mechanism.
    /// </summary>
    public class RepositoryChangeEventOptionsValues
        {
        private bool m_listenToRepositoryChangeEvents;

        /// <summary>
        /// Control whether or not repository change events from other connections will be received.
        /// </summary>
        public bool ListenToRepositoryChangeEvents
            {
            [System.Diagnostics.DebuggerStepThrough]
            get { return m_listenToRepositoryChangeEvents; }
            [System.Diagnostics.DebuggerStepThrough]
            set { m_listenToRepositoryChangeEvents = value; }
            }
        }
    }

/*
 * Pairs a repository connection with a change event manager and caches whether change events are
 * being listened to. The manager is either passed in or built from the connection on first use of
 * ChangeEventManager. HaveAtLeastOneChangedListener reads the manager's options once and then
 * keeps returning that cached answer. Disposing clears whichever manager the context holds at that
 * moment.
 */
using System;

namespace Bentley.ECSystem.Repository
    {
    #region RepositoryChangeEventContext

    /// <summary>
    /// When in synchronous mode, gets passed to all synchronous event handlers and when in asynchronous mode, gets filled with any exceptions thown in related event handlers.
    /// </summary>
    public class RepositoryChangeEventContext : IDisposable
        {
        private RepositoryConnection m_connection;
        private bool m_checkedForChangedListeners = false;
        private bool m_haveAtLeastOneChangedListener = false;

        private RepositoryChangeEventManager m_changeEventManager;

        private bool m_disposed = false;

        public bool HaveAtLeastOneChangedListener
            {
            get
                {
                // The options are read only on the first call per context, so a later change to
                // ListenToRepositoryChangeEvents is not seen here; this read also creates the
                // manager if none exists yet.
                if (!m_checkedForChangedListeners)
                    {
                    m_haveAtLeastOneChangedListener = ChangeEventManager.CurrentRepositoryChangeEventOptions.ListenToRepositoryChangeEvents;
                    m_checkedForChangedListeners = true;
                    }
                return m_haveAtLeastOneChangedListener;
                }
            }

        public RepositoryChangeEventManager ChangeEventManager
            {
            get
                {
                if (m_changeEventManager == null)
                    {
                    m_changeEventManager = new RepositoryChangeEventManager (m_connection);
                    }
                
                return m_changeEventManager;
                }
            }

        public RepositoryChangeEventContext (RepositoryConnection connection) : this (connection, null)
            {
            }

        public RepositoryChangeEventContext (RepositoryConnection connection, RepositoryChangeEventManager manager)
            {
            m_changeEventManager = manager;
            m_connection = connection;
            }

        public void Dispose ()
            {
            Dispose (true);
            GC.SuppressFinalize (this);
            }

        /// <summary>
        /// Only the first call clears the manager, and only when disposing is true; a manager never
        /// created stays null and nothing is cleared. The disposed flag is set in every case.
        /// </summary>
        protected virtual void Dispose (bool disposing)
            {
            if (!this.m_disposed)
                {
                if (disposing)
                    {
                    if (m_changeEventManager != null)
                        {
                        m_changeEventManager.Clear ();
                        }
                    }
                }
            this.m_disposed = true;
            }
        }

    #endregion
    }

using System;

using Bentley.Collections;
using Bentley.ECSystem.Repository;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem.DataAccess;

namespace Bentley.EC.Persistence
    {
    /// <summary>
    /// Object used to store information about context in which particular instance was fired.
    /// </summary>
    public class InstanceChangeEventContext : IDisposable
        {
        private RepositoryConnection        m_connection;
        /// <summary>
        /// Each check-flag pair caches one lookup of the listener options, so the aggregate loop
        /// runs at most once per context. Listeners added later are not seen.
        /// </summary>
        private bool                        m_checkedForChangePreviewListeners;
        private bool                        m_haveAtLeastOneChangePreviewListener;
        private bool                        m_checkedForChangeingListeners;
        private bool                        m_haveAtLeastOneChangingListener;
        private bool                        m_checkedForChangedListeners;
        private bool                        m_haveAtLeastOneChangedListener;
        private InstanceChangeEventManager  m_changeEventManager;
        private bool                        m_disposed;

        /// <summary>
        /// True if there is at least one listener for change preview events.
        /// </summary>
        public bool HaveAtLeastOneChangePreviewListener
            {
            get
                {
                if (false == m_checkedForChangePreviewListeners)
                    {
                    m_haveAtLeastOneChangePreviewListener = this.ChangeEventManager.CurrentInstanceChangeEventOptions.ListenToInstanceChangePreviewEvents;
                    m_checkedForChangePreviewListeners = true;
                    }
                return m_haveAtLeastOneChangePreviewListener;
                }
            }

        /// <summary>
        /// True if there is at least one listener for changing events.
        /// </summary>
        public bool HaveAtLeastOneChangingListener
            {
            get
                {
                if (false == m_checkedForChangeingListeners)
                    {
                    m_haveAtLeastOneChangingListener = this.ChangeEventManager.CurrentInstanceChangeEventOptions.ListenToInstanceChangingEvents;
                    m_checkedForChangeingListeners = true;
                    }
                return m_haveAtLeastOneChangingListener;
                }
            }
        
        /// <summary>
        /// True if there is at least one listener for changed events.
        /// </summary>
        public bool HaveAtLeastOneChangedListener
            {
            get
                {
                if (false == m_checkedForChangedListeners)
                    {
                    m_haveAtLeastOneChangedListener = this.ChangeEventManager.CurrentInstanceChangeEventOptions.ListenToInstanceChangeEvents;
                    m_checkedForChangedListeners = true;
                    }
                return m_haveAtLeastOneChangedListener;
                }
            }

        /// <summary>
        /// Constructor
        /// </summary>
        public InstanceChangeEventContext(RepositoryConnection connection)
            {
            m_connection = connection;
            }

        /// <summary>
        /// Change event manager
        /// </summary>
        public InstanceChangeEventManager ChangeEventManager
            {
            get
                {
                // The manager is created on first access. Dispose clears it only if it was
                // created.
                if (null == m_changeEventManager)
                    {
                    m_changeEventManager = new InstanceChangeEventManager(m_connection);
                    }
                return m_changeEventManager;
                }
            }

        /// <summary>
        /// IDispose method.
        /// </summary>
        public void Dispose()
            {
            Dispose(true);
            GC.SuppressFinalize(this);
            }

        /// <summary>
        /// Overloaded IDispose method.
        /// </summary>
        protected virtual void Dispose(bool disposing)
            {
            // The first Dispose call clears the manager. Later calls do nothing.
            if (false == m_disposed)
                {
                if (disposing)
                    {
                    // dispose all managed resources
                    if (null != (m_changeEventManager))
                        m_changeEventManager.Clear();
                    }
                }

            // object is disposed
            m_disposed = true;
            }
        }
    }

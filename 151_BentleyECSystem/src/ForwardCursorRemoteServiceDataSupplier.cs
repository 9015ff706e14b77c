using System;
using System.Collections;
using System.Collections.Generic;

using Bentley.Exceptions;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.ServiceModel;
using Bentley.ECSystem.Session;

namespace Bentley.ECSystem
    {
    /// <summary>
    /// Provides access to a forward-only cursor on a remotely hosted container.
    /// </summary>
    /// <typeparam name="T">The type of items the container supports.</typeparam>
    public class ForwardCursorRemoteServiceDataSupplier<T> : IPageableContainerDataSupplier<T>
        {
        #region Private Data

        private bool m_disposed;
        private RepositoryConnection m_connection;
        private PageableContainerServiceWCFClient m_wcfClient;

        #endregion

        #region Public Constructors
        /// <summary>
        ///     Creates a new instance of a ForwardCursorRemoteServiceDataSupplier
        /// </summary>
        public ForwardCursorRemoteServiceDataSupplier (ECSession session, RepositoryConnection connection, string containerId)
            {
            m_wcfClient = new PageableContainerServiceWCFClient();
            m_connection = connection;

            // An explicit session takes priority over the connection's own session; the connection
            // is passed through in both cases.
            if (session != null)
                m_wcfClient.Attach(session, connection, containerId);
            else if (connection != null)
                m_wcfClient.Attach(connection.Session, connection, containerId);
            else
                throw ThrowingPolicy.Apply(new Bentley.Exceptions.ProgrammerException("Can not attach PageableContainer to a remote service because it is not associated with an ECSession or RepositoryConnection"));
            }
        #endregion

        #region Public Properties
        /// <summary>
        /// The current items.
        /// </summary>
        public IEnumerable<T> Items
            {
            get
                {
                if (m_disposed)
                    throw new ObjectDisposedException("ForwardCursorRemoteServiceDataSupplier");

                // The page count is read once when enumeration starts; the service cursor is then
                // rewound to the first page, and pages are walked by calling NextPage.
                int pageCount = m_wcfClient.PageCount();
                m_wcfClient.FirstPage();
                RepositoryConnectionContext connContext = null;

                try
                    {
                    for (int p = 0; p < pageCount; p++)
                        {
                        // The connection context is held only while a page is fetched, not while
                        // its items are yielded to the caller.
                        if (m_connection != null)
                            connContext = new RepositoryConnectionContext(m_connection);

                        IEnumerable items = m_wcfClient.ElementsInCurrentPage();

                        // Disposed here, but still referenced, so the finally block disposes the
                        // last context again when enumeration ends.
                        if (connContext != null)
                            connContext.Dispose();

                        foreach (T item in items)
                            yield return item;

                        // Only called after the caller consumed every item of the page; stopping
                        // early leaves the remote cursor on the current page.
                        m_wcfClient.NextPage();
                        }
                    }
                finally
                    {
                    if (connContext != null)
                        connContext.Dispose();
                    }
                }
            }
        #endregion

        #region Disposer/Destructor
        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        public void Dispose ()
            {
            Dispose(true);
            GC.SuppressFinalize(this);
            }

        /// <summary>
        /// Override for the IDisposable method that performs the actual shutdown.
        /// </summary>
        /// <remarks>
        /// This method is invoked by the public Dispose() method and the destructor.
        /// </remarks>
        /// <param name="disposing">True when being called through IDisposable, false when being called by the destructor.</param>
        protected virtual void Dispose (bool disposing)
            {
            if (disposing)
                {
                if (m_wcfClient != null)
                    {
                    try
                        {
                        m_wcfClient.Close();
                        }
                    catch
                        {
                        // Close can fail on a faulted channel; Abort then releases the channel
                        // without throwing.
                        m_wcfClient.Abort();    // aborts the channel and releases all resources.
                        }

                    m_wcfClient = null;
                    }
                }

            m_disposed = true;
            }
        #endregion
        }
    }

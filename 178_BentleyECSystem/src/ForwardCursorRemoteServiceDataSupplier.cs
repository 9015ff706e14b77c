using System;
using System.Collections.Generic;
using Bentley.ECSystem.ServiceModel;
using Bentley.Exceptions;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Repository;

namespace Bentley.ECSystem
    {
    /// <summary>
    /// This data supplier works as a forwards only cursor. 
    /// If you need to implement random access, then you have to use IPageableContainerRandomAccessDataSupplier instead.
    /// </summary>
    /// <seealso cref="IPageableContainerDataSupplier"/>
    /// <seealso cref="IPageableContainerRandomAccessDataSupplier"/>
    /// <seealso cref="PageableContainerDataTableDataSupplier"/>
    public class ForwardCursorRemoteServiceDataSupplier<T> : IPageableContainerDataSupplier<T>
        {
        private bool m_disposed         =       false;
        /// <summary>
        /// Optional; when set, a connection context is opened around each page fetch.
        /// </summary>
        private RepositoryConnection m_connection = null;


        private PageableContainerServiceWCFClient m_wcfClient;

        #region Constructor
        /// <summary>
        /// Constructs a ForwardCursorRemoteServiceDataSupplier. 
        /// </summary>
        /// <remarks>
        /// ForwardCursorRemoteServiceDataSupplier requires an ECSession or a Repository Connection. You must have an ECSession to access 
        /// any EC functionality, so usually, you should instead use the constructor that takes the ECSession object.
        /// </remarks>
        /// <param name="session">An ECSession containing a repository connection. May be null if connection is not null.</param>
        /// <param name="connection">A connection to the data repository (must be specified if session is null).</param>
        /// <param name="containerId">Unique id that identifies the container</param>
        public ForwardCursorRemoteServiceDataSupplier(ECSession session, RepositoryConnection connection, String containerId)
            {
            // Either the session or the connection must be non-null, or the constructor throws
            // after the client has been created.
            m_wcfClient     =   new PageableContainerServiceWCFClient();
            m_connection    =   connection;
            if (session != null)
                m_wcfClient.Attach(session, connection, containerId);
            else
                {
                if (connection != null)
                    m_wcfClient.Attach(connection.Session, connection, containerId);
                else
                    throw ThrowingPolicy.Apply(new ProgrammerException("Can not attach PageableContainer to a remote service because it is not associated with an ECSession or RepositoryConnection"));
                }
            }
        #endregion


        #region IPageableContainerDataSupplier members
        /// <summary>
        /// Returns an enumerator of all the items in the data supplier.
        /// </summary>
        public System.Collections.Generic.IEnumerable<T> Items
            {
            get
                {
                if (m_disposed)
                    throw new ObjectDisposedException("ForwardCursorRemoteServiceDataSupplier");
                //> We use the count of pages to provide the loop limits. We just dont know if the count will
                //  stay stable.
                Int32 pageCount             =   m_wcfClient.PageCount();
                m_wcfClient.FirstPage();
                //> If there are more than 1, one update will have to be done after the initial retrieval is processed.
                RepositoryConnectionContext context  =   null;
                try
                    {
                    // Each enumeration starts from the first page, so enumerating twice, or after
                    // a pass that stopped early, reads the same pages again.
                    for(int i=0;i<pageCount;i++)
                        {
                        //New implementations of the service agent open the proper connection at the time of operation.
                        //Thus we open the connection prior to each operation, regardless of the presence of a connection
                        if (m_connection != null)
                            context     =   new RepositoryConnectionContext(m_connection);
                        //> Elements on the current page will be refreshed with fresh data
                        System.Collections.IEnumerable elements   =   m_wcfClient.ElementsInCurrentPage();
                        // The context is disposed before elements are yielded, so no connection
                        // stays open while the caller handles a page.
                        if (context != null)
                            context.Dispose();

                        foreach (T element in elements)
                            {
                            // Each element is cast to T, so a type mismatch throws
                            // InvalidCastException during enumeration.
                            yield return element;
                            }

                        //> If there is more than 1 page of results, then we cycle to the next page on each iteration.
                        //  The reason for this is because future references to any item can result in the updating
                        //  of the element reference provided by the current call to GetItems
                        m_wcfClient.NextPage();
                        }
                    }
                finally
                    {
                    // Runs when enumeration is abandoned or throws between opening a context and
                    // disposing it.
                    if (context != null)
                        context.Dispose();
                    }
                }
            }
        #endregion


        #region IDisposable members
        /// <summary>
        /// Releases resources associated with this instance. If this object owns unmanaged resources, those resources are released here. 
        /// If references to other managed objects are held, release those references as well.
        /// </summary>
        public void Dispose()
            {
            Dispose(true);
            System.GC.SuppressFinalize(this);
            }


        /// <summary>
        /// Releases resources associated with this instance. If disposing is true, managed resources can be released. Otherwise only unmanaged resources should be released by 
        /// this method. The base class releases only resources it owns. If descendent classes own resources they should release those resources 
        /// explicitly in this method.
        /// </summary>
        /// <param name="disposing">Specifies whether the Dispose method id being called because the user explicitly disposed the object (or called the implementation class methods), 
        /// or the Garbage Collector is disposing the object because it has been determined to be inaccessible.</param>
        protected virtual void Dispose(bool disposing)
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
                        // Close can throw on a faulted channel; Abort then tears down the channel
                        // without a graceful close.
                        m_wcfClient.Abort();
                        }
                    m_wcfClient = null;
                    }
                }
            // Set even when called with disposing false, so later use of Items throws
            // ObjectDisposedException.
            m_disposed                          =   true;
            }
        #endregion
        }
    }

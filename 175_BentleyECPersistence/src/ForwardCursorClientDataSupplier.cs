/*
 * Turns a paged container that is reached through IPersistenceServiceContractCallback into a plain
 * sequence of T. The constructor stores the connection, container ID, callback and page count.
 * Items then asks the callback for the current page that many times and yields each element.
 * Dispose only marks the object, so any enumeration that starts afterwards throws
 * ObjectDisposedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using System.Xml.Serialization;

using Bentley;
using Bentley.Collections;
using Bentley.Exceptions;
using Bentley.ECObjects;
using Bentley.ECObjects.XML;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

using Bentley.EC.Persistence;

namespace Bentley.EC.Persistence
{      
    internal class ForwardCursorClientDataSupplier<T>:
        Bentley.ECSystem.IPageableContainerDataSupplier<T>, IDisposable
        {
        private bool                m_disposed = false;
        private IPersistenceServiceContractCallback m_callback;
        private ECSystem.Repository.RepositoryConnection m_connection;
        private string              m_containerID;
        private int                 m_numPages;
        
        /// <summary>
        /// Checks the arguments in this order: callback, then containerId, then connection;
        /// numPages is never checked.
        /// </summary>
        public ForwardCursorClientDataSupplier (ECSystem.Repository.RepositoryConnection connection, string containerId, IPersistenceServiceContractCallback callback, int numPages)
            {
            if (null == callback)
               {
               // Marks the half-built object disposed before throwing; because of the throw, the
               // caller never gets a reference to it.
               Dispose();
               throw ThrowingPolicy.Apply (new ArgumentNullException ("callback"));
               }
   
            if (null == containerId)
               {
               Dispose();
               throw ThrowingPolicy.Apply (new ArgumentNullException ("containerId"));
               }
            if (null == connection)
                {
                Dispose();
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));
                }

            m_callback = callback;
            m_containerID = containerId;
            m_connection = connection;
            m_numPages = numPages;
            }

        #region IPageableContainerDataSupplier<T> Members

        public IEnumerable<T> Items
            {
            get
                {
                // Items is an iterator, so this check and every callback call run only when
                // enumeration starts, not when the property is read.
                if (m_disposed)
                    {
                    throw new ObjectDisposedException ("ForwardCursorClientDataSupplier");
                    }

                // A page count of zero or less yields nothing; with 3 the callback is asked three
                // times for the container's current page.
                for (int i = 0; i < m_numPages; i++)
                    {
                    // Each page comes back as a non-generic IEnumerable, and the foreach casts
                    // every element to T, so an element of another type throws
                    // InvalidCastException.
                    IEnumerable pageCache = m_callback.GetPageableContainerCurrentPage (m_connection, m_containerID);

                    // Provide the application's IEnumerator the data (yield return).
                    foreach (T contentElement in pageCache)
                        {
                        yield return contentElement;
                        }
                    }
                }
                
            }

        #endregion

        #region IDisposable Members

        public void Dispose()
            {
            Dispose (true);
            GC.SuppressFinalize (this);
            }

        protected virtual void Dispose (bool disposing)
            {
            // Only sets the flag that Items checks; nothing else is released.
            m_disposed = true;
            }

        #endregion
        }
}

using System;
using System.Collections.Generic;

using Bentley.Exceptions;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.ServiceModel;
using Bentley.ECSystem.Session;

namespace Bentley.ECSystem
    {
    /// <summary>
    /// Provides access to a forward-only cursor on a locally available IEnumerable.
    /// </summary>
    /// <typeparam name="T">The type of items the container supports.</typeparam>
    public class ForwardCursorDataSupplier<T> : IPageableContainerDataSupplier<T>
        {
        #region Private Data

        private bool m_disposed;
        private IEnumerable<T> m_items;
        /// <summary>
        /// Null when the single-argument constructor was used; then Dispose releases nothing
        /// besides marking the instance.
        /// </summary>
        private IDisposable m_disposableSource;

        #endregion

        #region Public Constructors
        /// <summary>
        /// Creates a new instance of a ForwardCursorDataSupplier
        /// </summary>
        /// <param name="items">
        /// An IEnumerable of items
        /// </param>
        public ForwardCursorDataSupplier (IEnumerable<T> items)
            {
            if (items == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("items"));

            m_items = items;
            }

        /// <summary>
        /// Creates a new instance of a ForwardCursorDataSupplier
        /// </summary>
        /// <param name="items">
        /// An IEnumerable of items
        /// </param>
        /// <param name="disposableSource">
        /// An IDisposable that should be disposed of when consumption of the items is complete.
        /// </param>
        public ForwardCursorDataSupplier (IEnumerable<T> items, IDisposable disposableSource)
            {
            if (items == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("items"));

            if (disposableSource == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("disposableSource"));

            m_items = items;
            m_disposableSource = disposableSource;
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
                    throw new ObjectDisposedException("ForwardCursorDataSupplier");

                // Returns the same enumerable each time, so it can be read repeatedly until
                // disposal.
                return m_items;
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
                if (m_disposableSource != null)
                    {
                    // Cleared after disposal so a second Dispose call does not dispose the source
                    // twice.
                    m_disposableSource.Dispose();
                    m_disposableSource = null;
                    }
                }

            m_disposed = true;
            }
        #endregion
        }
    }

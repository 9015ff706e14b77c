using System;
using System.Collections.Generic;

using Bentley.Exceptions;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.ServiceModel;
using Bentley.ECSystem.Session;

namespace Bentley.ECSystem
    {
    /// <summary>
    /// Provides access to a forward-only cursor on one or more IPageableContainerDataSuppliers (which may be local or remote).
    /// </summary>
    /// <typeparam name="T">The type of items the container supports.</typeparam>
    public class AggregateForwardCursorDataSupplier<T> : IPageableContainerDataSupplier<T>
        {
        #region Private Data
        private bool m_disposed;
        private IEnumerable<IPageableContainerDataSupplier<T>> m_suppliers;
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
                    throw new ObjectDisposedException("AggregateForwardCursorDataSupplier");

                // Each supplier is disposed as soon as its items are used up. A supplier is not
                // disposed if enumeration stops early, until Dispose runs.
                foreach (IPageableContainerDataSupplier<T> supplier in m_suppliers)
                    {
                    foreach (T element in supplier.Items)
                        yield return element;

                    supplier.Dispose();
                    }
                }
            }
        #endregion

        #region Public Constructors
        /// <summary>
        /// Creates a new instance of a AggregateForwardCursorDataSupplier
        /// </summary>
        public AggregateForwardCursorDataSupplier (IEnumerable<IPageableContainerDataSupplier<T>> suppliers)
            {
            // Marking the instance disposed before throwing keeps its finalizer-free state
            // consistent; m_suppliers is still null, so nothing is released.
            if (suppliers == null)
                {
                Dispose();
                throw ThrowingPolicy.Apply(new ArgumentNullException("suppliers"));
                }

            m_suppliers = suppliers;
            }

        /// <summary>
        /// Creates a new instance of a AggregateForwardCursorDataSupplier
        /// </summary>
        public AggregateForwardCursorDataSupplier (params IPageableContainerDataSupplier<T> [] suppliers) : this((IEnumerable<IPageableContainerDataSupplier<T>>) suppliers)
            {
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
                if (m_suppliers != null)
                    {
                    // Disposes every supplier again, including ones already disposed during
                    // enumeration, so suppliers must tolerate repeated Dispose.
                    foreach (IPageableContainerDataSupplier<T> supplier in m_suppliers)
                        {
                        supplier.Dispose();
                        }

                    if (m_suppliers is IDisposable)
                        ((IDisposable)m_suppliers).Dispose();

                    m_suppliers = null;
                    }
                }

            // Set also when called with disposing false, so Items then throws
            // ObjectDisposedException.
            m_disposed = true;
            }
        #endregion
        }
    }

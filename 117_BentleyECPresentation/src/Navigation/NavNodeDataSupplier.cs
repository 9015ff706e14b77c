using System;
using System.Collections.Generic;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence.Query;
using Bentley.ECSystem.Session;
using Bentley.Collections;

using Bentley.EC.Presentation.Navigation;

namespace Bentley.EC.Presentation.Navigation
    {
    internal class NavNodeDataSupplier : IPageableContainerDataSupplier<NavNode>
        {
        RepositoryConnection m_repositoryConnection;
        IPageableContainerDataSupplier<NavNode> m_supplier;

        public NavNodeDataSupplier(RepositoryConnection connection, IPageableContainerDataSupplier<NavNode> supplier)
            {
            m_repositoryConnection = connection;
            m_supplier = supplier;
            }

        #region IPageableContainerDataSupplier<NavNode> Members

        /// <summary>
        /// Gets the items in this supplier.
        /// </summary>
        public IEnumerable<NavNode> Items
        {
            get 
            {
                // After Dispose the wrapped supplier is null and the sequence is empty.
                if (null == m_supplier)
                    yield break;

                // Each node is stamped with this connection as it is enumerated, so nodes change
                // only when the sequence is actually iterated.
                foreach (NavNode environment in m_supplier.Items)
                {
                    environment.Connection = m_repositoryConnection;
                    yield return environment;
                }
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Dispose method from IDisposable
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Explicit Virtual Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
            {
            // Disposes the wrapped supplier exactly once, then clears it so later enumeration
            // yields nothing.
            if (disposing && null != m_supplier)
                {
                    m_supplier.Dispose();
                    m_supplier = null;
                }
            }

        #endregion
        }

    /// <summary>
    /// NavNodeDataSupplier implementation that supports random access, if the Object Services implementation supports it
    /// </summary>
    internal class NavNodeRandomAccessDataSupplier : NavNodeDataSupplier, IPageableContainerRandomAccessDataSupplier<NavNode>, IIndexedDataSupplier<NavNode>
        {
        /// <summary>
        /// These fields shadow the base class fields so that the random-access interface of the
        /// supplier is available. The base Dispose clears only its own copy, so this m_supplier
        /// stays set after disposal.
        /// </summary>
        RepositoryConnection m_repositoryConnection;
        IPageableContainerRandomAccessDataSupplier<NavNode> m_supplier;

        public NavNodeRandomAccessDataSupplier(RepositoryConnection connection, IPageableContainerRandomAccessDataSupplier<NavNode> supplier) : base(connection, supplier)
            {
            m_repositoryConnection = connection;
            m_supplier = supplier;
            }

       /// <summary>
       /// Throws if the supplier passed in was null.
       /// </summary>
       public int Count {get {return m_supplier.Count;}}

        public IEnumerable<NavNode> ItemsInRange(int index, int count)
        {
            if (null == m_supplier)
                yield break;

            // As in Items, nodes from the range are given this connection lazily, while they are
            // enumerated.
            foreach (NavNode environment in m_supplier.ItemsInRange(index, count))
            {
                environment.Connection = m_repositoryConnection;
                yield return environment;
            }
        }

        /// <summary>
        /// Returns the index of the specified item, if the wrapped supplier can determine it
        /// </summary>
        /// <param name="item">Item to find</param>
        /// <param name="index">out paramerter that will get the correct index, or -1 if not found</param>
        /// <returns>true if the index was determined, otherwise returns false</returns>
        public bool TryGetIndex(NavNode item, out int index)
            {
            index = -1;

            // Indexing works only if the wrapped supplier also implements IIndexedDataSupplier;
            // otherwise index stays -1 and the result is false.
            IIndexedDataSupplier<NavNode> indexedSupplier = m_supplier as IIndexedDataSupplier<NavNode>;
            if (null != indexedSupplier)
                {
                if (indexedSupplier.TryGetIndex(item, out index))
                    return true;
                }

            return false;
            }
        }
    }

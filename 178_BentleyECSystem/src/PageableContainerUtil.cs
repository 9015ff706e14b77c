using System;
using System.Collections;
using System.Collections.Generic;
using Bentley.ECSystem.Session;
using System.Collections.Concurrent;
using System.Linq;
using Bentley.Exceptions;

namespace Bentley.ECSystem
    {
    /// <summary>
    /// Data supplier that takes another list of suppliers and aggregates them as one.
    /// </summary>
    public class AggregateForwardCursorDataSupplier<T> : IPageableContainerDataSupplier<T>, IDisposable
        {
        /// <summary>
        /// Set once disposed; Items checks it before starting to enumerate.
        /// </summary>
        private bool m_disposed;
        private IEnumerable<IPageableContainerDataSupplier<T>> m_suppliers;

        /// <summary>
        /// Initializes a new instance of the <see cref="AggregateForwardCursorDataSupplier&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="suppliers">The data suppliers.</param>
        public AggregateForwardCursorDataSupplier (IEnumerable<IPageableContainerDataSupplier<T>> suppliers)
            {
            // Dispose is called before throwing, and with m_suppliers still null it only sets
            // m_disposed.
            if (null == suppliers)
                {
                Dispose ();
                throw ThrowingPolicy.Apply (new ArgumentNullException ("suppliers"));
                }

            // The sequence is stored as given and enumerated again on each pass, so a lazy
            // sequence is re-evaluated every time.
            m_suppliers = suppliers;
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="AggregateForwardCursorDataSupplier&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="suppliers">The data suppliers.</param>
        public AggregateForwardCursorDataSupplier (params IPageableContainerDataSupplier<T>[] suppliers) :this((IEnumerable<IPageableContainerDataSupplier<T>>)suppliers)
            {
            }

        #region IPageableContainerDataSupplier<T> Members

        /// <summary>
        /// Gets the items.
        /// </summary>
        /// <value>
        /// The items.
        /// </value>
        public IEnumerable<T> Items
            {
            get
                {
                // Because Items is an iterator, this check runs on the first MoveNext, not when
                // the property is read.
                if (m_disposed)
                    throw new ObjectDisposedException ("AggregateForwardCursorDataSupplier");

                // Suppliers are read in order; each is fully drained before the next is started.
                foreach (var supplier in m_suppliers)
                    {
                    foreach (var item in supplier.Items)
                        {
                        yield return item;
                        }

                    // A supplier is disposed as soon as its items are exhausted. If the caller
                    // stops early, the current supplier stays open until this object is disposed.
                    supplier.Dispose ();
                    }
                }
            }
#endregion

        #region IDisposable Members

        /// <summary>
        /// Dispose of the data supplier
        /// </summary>
        public void Dispose ()
            {
            Dispose (true);
            GC.SuppressFinalize (this);
            }

        /// <summary>
        /// Calls Dispose on each of the suppliers, if needed, and sets the IEnumerable to null
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose (bool disposing)
            {
            // Disposes every supplier, including ones Items already disposed, so supplier Dispose
            // calls must tolerate being repeated.
            if (disposing && null != m_suppliers)
                {
                foreach (var supplier in m_suppliers)
                    {
                    supplier.Dispose ();
                    }

                // A suppliers collection that is itself disposable is disposed too, after its
                // members.
                if (m_suppliers is IDisposable)
                    {
                    ((IDisposable)m_suppliers).Dispose ();
                    }

                // Clearing the reference makes a second Dispose skip the loop.
                m_suppliers = null;
                }

            m_disposed = true;
            }
#endregion
        }

    /// <summary>
    /// Data supplier that takes another list of suppliers and aggregates them as one.
    /// </summary>
    public class AggregateRandomAccessDataSupplier<T> : IPageableContainerRandomAccessDataSupplier<T>
        {
        /// <summary>
        /// Suppliers are treated as consecutive segments of one index space, in enumeration order.
        /// </summary>
        private IEnumerable<IPageableContainerRandomAccessDataSupplier<T>> m_suppliers;

        /// <summary>
        /// Initializes a new instance of the <see cref="AggregateRandomAccessDataSupplier&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="suppliers">The data suppliers.</param>
        public AggregateRandomAccessDataSupplier (IEnumerable<IPageableContainerRandomAccessDataSupplier<T>> suppliers)
            {
            if (null == suppliers)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("suppliers"));
                }

            m_suppliers = suppliers;
            }

        #region IPageableContainerDataSupplier<T> Members

        /// <summary>
        /// Gets the number of items.
        /// </summary>
        /// <value>
        /// The count.
        /// </value>
        public int Count
            {
            get
                {
                int count = 0;
                // Count is recomputed from every supplier on each read, with no caching.
                foreach (var supplier in m_suppliers)
                    {
                    count += supplier.Count;
                    }
                return count;
                }
            }

        /// <summary>
        /// Gets a sequence of items within the specified range.
        /// </summary>
        /// <param name="index">The index to start iterating through the collection.</param>
        /// <param name="count">The number of items to return.</param>
        /// <returns>A sequence of items</returns>
        public IEnumerable<T> ItemsInRange (int index, int count)
            {
            // Holds the number of items in the suppliers before the current one, i.e. the global
            // index where that supplier starts.
            int itemsSkipped = 0;

            foreach (var supplier in m_suppliers)
                {
                // Empty suppliers add nothing to the global index and are skipped.
                if (0 >= supplier.Count)
                    continue;

                // The requested start lies past this supplier. With counts 3 and 5 and index 4,
                // the first supplier covers 0..2 and is skipped, so itemsSkipped becomes 3.
                if (index > itemsSkipped + supplier.Count - 1)
                    {
                    itemsSkipped += supplier.Count;
                    continue;
                    }

                // Converts to a supplier-relative index: 4 - 3 = 1 in the example above.
                int localIndex = index - itemsSkipped;
                // Clips the request to what this supplier holds. With count 5 and localIndex 1,
                // asking for 10 yields 4.
                int localCount = localIndex + count > supplier.Count ? supplier.Count - localIndex : count;

                //This call needs to be indexed off the start of the individual supplier
                foreach (var item in supplier.ItemsInRange (localIndex, localCount))
                    {
                    yield return item;
                    }

                itemsSkipped += supplier.Count;
                // Moves the start forward by the amount served, so it lands at the next supplier's
                // first global index.
                index += localCount;
                count -= localCount;

                // Stops once the request is satisfied, without asking Count of the remaining
                // suppliers.
                if (0 >= count)
                    break;
                }
            }

        /// <summary>
        /// Gets the items.
        /// </summary>
        /// <value>
        /// The items.
        /// </value>
        public IEnumerable<T> Items
            {
            get
                {
                // Count is read when Items is read, not when it is enumerated.
                return ItemsInRange (0, Count);
                }
            }

        #endregion

        #region IDisposable Members

            /// <summary>
            /// Dispose of the data supplier
            /// </summary>
            public void Dispose ()
                {
                Dispose (true);
                GC.SuppressFinalize (this);
                }

            /// <summary>
            /// Calls Dispose on each of the suppliers, if needed, and sets the IEnumerable to null
            /// </summary>
            /// <param name="disposing"></param>
            protected virtual void Dispose (bool disposing)
                {
                if (disposing && null != m_suppliers)
                    {
                    foreach (var supplier in m_suppliers)
                        {
                        supplier.Dispose ();
                        }

                    if (m_suppliers is IDisposable)
                        {
                        ((IDisposable)m_suppliers).Dispose ();
                        }

                    m_suppliers = null;
                    }

                }

            #endregion
        }

    /// <summary>
    /// Concrete implementation that wraps an <see cref="System.Collections.Generic.IEnumerable&lt;T&gt;"/> instance.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ForwardCursorDataSupplier<T> : IPageableContainerDataSupplier<T>
        {
        /// <summary>
        /// Set once disposed; Items throws after that.
        /// </summary>
        private bool m_disposed;
        private IEnumerable<T> m_items;

        // If we create an IPageableContainer to which we pass an enumerable whose underlying data supplier is
        // another IPageableContainerDataSupplier, we need to dispose of that other data supplier when we dispose
        // of the container, possibly by way of disposing of that data supplier itself.
        // This member is optional and is not used when using the one-parameter constructor below.
        private IDisposable m_disposableSource;

        /// <summary>
        /// Initializes a new instance of the <see cref="ForwardCursorDataSupplier&lt;TItemType&gt;"/> class.  This constructor
        /// is for the case where the enumerable instance does not encapsulate other data sources that need to be disposed of.
        /// </summary>
        public ForwardCursorDataSupplier (IEnumerable<T> items)
            {
            if (null == items)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("items"));

            m_items = items;
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="ForwardCursorDataSupplier&lt;TItemType&gt;"/> class.  Use this
        /// constructor when the enumerable encapuslates an object that needs to be disposed of in addition to the
        /// enumerable itself.
        /// </summary>
        public ForwardCursorDataSupplier (IEnumerable<T> items, IDisposable disposableSource)
            {
            if (null == items)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("items"));

            if (null == disposableSource)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("disposableSource"));

            m_items = items;
            m_disposableSource = disposableSource;
            }

        #region IPageableContainerDataSupplier<T> Members

        /// <summary>
        /// Returns a reference to the enumerable used to construct the object.
        /// </summary>
        public IEnumerable<T> Items
            {
            get
                {
                if (m_disposed)
                    throw new ObjectDisposedException("ForwardCursorDataSupplier");

                // The stored enumerable is returned as is, with no wrapping, so enumeration after
                // disposal is not blocked.
                return m_items;
                }
            }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Dispose of the data supplier
        /// </summary>
        public void Dispose ()
            {
            Dispose (true);
            GC.SuppressFinalize (this);
            }

        /// <summary>
        /// Calls Dispose on the underlying disposable source, if needed.  This is the case when the object encapsulates
        /// another IPageableContainerDataSupplier. 
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose (bool disposing)
            {
            // Only the extra source is disposed; the items enumerable itself is never disposed
            // here.
            if (disposing && null != m_disposableSource)
                {
                m_disposableSource.Dispose ();
                // Cleared so a repeated Dispose does not dispose the source twice.
                m_disposableSource = null;
                }

            m_disposed = true;
            }

        #endregion
        }
    }

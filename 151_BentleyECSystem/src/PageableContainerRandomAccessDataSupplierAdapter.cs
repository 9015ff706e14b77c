using Bentley.ECSystem.Repository;
using Bentley.Exceptions;
using System;
using System.Collections.Generic;
using Bentley.ECSystem;

namespace Bentley.ECSystem
    {
    /// <summary>
    /// Adapts a <see cref="IPageableContainerRandomAccessDataSupplier{TAdaptedType}"/> by converting values of one type into another.
    /// </summary>
    /// <typeparam name="T">The type of this data supplier.</typeparam>
    /// <typeparam name="TAdaptedType">The type of the supplier being adapted.</typeparam>
    public class PageableContainerRandomAccessDataSupplierAdapter<T, TAdaptedType> : IPageableContainerRandomAccessDataSupplier<T>
    where T : class
        {

        #region Private fields

        /// <summary>
        /// The adapter owns this supplier: disposing the adapter disposes it too, so callers must
        /// not keep using it afterwards.
        /// </summary>
        private IPageableContainerRandomAccessDataSupplier<TAdaptedType> m_adaptedSupplier;

        #endregion Private fields

        #region Construction and Destruction

        /// <summary>
        /// Initializes a new instance of the <see cref="PageableContainerRandomAccessDataSupplierAdapter&lt;T, TAdaptedType&gt;"/> class.
        /// </summary>
        /// <param name="adaptedSupplier">The adapted supplier.</param>
        public PageableContainerRandomAccessDataSupplierAdapter (IPageableContainerRandomAccessDataSupplier<TAdaptedType> adaptedSupplier)
            {
            if (adaptedSupplier == null)
                {
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("adaptedSupplier"));
                }

            m_adaptedSupplier = adaptedSupplier;
            }

        /// <summary>
        /// Implementation of the dispose pattern.
        /// </summary>
        /// <param name="disposing">
        /// true if the object is being disposed from dispose, false if being disposed from the destructor.
        /// </param>
        protected virtual void Dispose (bool disposing)
            {
            // Only the explicit Dispose path touches the supplier; a false call leaves it alone.
            if (disposing)
                {
                if (m_adaptedSupplier != null)
                    {
                    // A second Dispose call reaches the supplier again, since the field is never
                    // cleared.
                    m_adaptedSupplier.Dispose();
                    }
                }
            }

        #endregion Construction and Destruction


        #region Private methods

        /// <summary>
        /// Convert from the adapted type to the adapting type, catching exceptions and doing some minimal checking.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>The result of calling Convert</returns>
        protected virtual T Convert (TAdaptedType item)
            {
            // A null item passes through as null; only a non-null item that is not a T raises
            // InvalidCastException, naming both type names.
            T convertedItem = item as T;
            if (convertedItem == null && item != null)
                {
                throw ThrowingPolicy.Apply (new InvalidCastException("Unable to cast object of type '" + typeof (TAdaptedType).Name + "' to type '" + typeof (T).Name + "'."));
                }

            return convertedItem;
            }

        #endregion Private methods

        #region IPageableContainerRandomAccessDataSupplier<T> Members

        /// <summary>
        /// Enumerable page of values of the container starting at given index and containing up to specified count elements.
        /// </summary>
        /// <param name="index">
        /// The index of the first item in the page
        /// </param>
        /// <param name="count">
        /// The maximum number of items in the requested page.
        /// </param>
        /// <returns>
        /// IEnumerable&lt;T&gt; over this range
        /// </returns>
        public IEnumerable<T> ItemsInRange (int index, int count)
            {
            // Index and count go to the adapted supplier unchanged, so paging limits and range
            // checks are its own.
            IEnumerable<TAdaptedType> items = m_adaptedSupplier.ItemsInRange (index, count);

            // Because this is an iterator, nothing is fetched until enumeration starts, and each
            // item is converted as it is read; a bad item fails mid-enumeration after earlier
            // items were yielded.
            foreach (TAdaptedType item in items)
                {
                yield return Convert (item);
                }
            }

        /// <summary>
        /// Gets an IEnumerable of all instances of the container.
        /// </summary>
        /// <value>
        /// IEnumerable&lt;T&gt; over all instances of the container.
        /// </value>
        public IEnumerable<T> Items
            {
            get
                {
                // Each enumeration of this property asks the adapted supplier for its Items again.
                IEnumerable<TAdaptedType> items = m_adaptedSupplier.Items;

                foreach (TAdaptedType item in items)
                    {
                    yield return Convert (item);
                    }
                }
            }

        #endregion IPageableContainerRandomAccessDataSupplier<T> Members

        #region IDisposable Members

        /// <summary>
        /// Public dispose method.
        /// </summary>
        public void Dispose ()
            {
            Dispose (true);
            // Disposal has already released the supplier, so any finalizer pass is skipped.
            GC.SuppressFinalize(this);
            }

        #endregion IDisposable Members
        }
    }

using Bentley.Exceptions;
using System;

namespace Bentley.ECSystem
    {
    /// <summary>
    /// Provides the ability to adapt one type to another.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="TAdaptedType"></typeparam>
    public class PageableContainerRandomAccessDataSupplierAdapter<T, TAdaptedType> : IPageableContainerRandomAccessDataSupplier<T>
        where T : class
        {
        #region Private Fields
        /// <summary>
        /// This supplier is owned by the adapter and is disposed together with it.
        /// </summary>
        private IPageableContainerRandomAccessDataSupplier<TAdaptedType> m_adaptedSupplier;
        #endregion


        #region Constructor
        /// <summary>
        /// Constructs a data supplier that adapts elements of one type to another.
        /// </summary>
        /// <param name="adaptedSupplier"></param>
        public PageableContainerRandomAccessDataSupplierAdapter(IPageableContainerRandomAccessDataSupplier<TAdaptedType> adaptedSupplier)
            {

            if (adaptedSupplier == null)
                {
                    throw ThrowingPolicy.Apply(new ArgumentNullException("adaptedSupplier"));
                }


            m_adaptedSupplier = adaptedSupplier;
            }
        #endregion


        #region IPageableContainerRandomAccessDataSupplier implementation
        /// <summary>
        /// Returns the number of items in the data supplier
        /// </summary>
        public int Count
            {
            get
                {
                return m_adaptedSupplier.Count;
                }
            }


        /// <summary>
        /// Returns a sequence of count items starting at index.
        /// </summary>
        /// <param name="index">The index of the start of the sequence</param>
        /// <param name="count">The number of items to return</param>
        /// <returns></returns>
        public System.Collections.Generic.IEnumerable<T> ItemsInRange(int index, int count)
            {
                // The range request is passed on unchanged; index and count are checked only by
                // the adapted supplier.
                System.Collections.Generic.IEnumerable<TAdaptedType> items = m_adaptedSupplier.ItemsInRange(index, count);
                foreach (TAdaptedType item in items)
                {
                    // The iterator is lazy, so a cast failure shows up during enumeration, not
                    // when ItemsInRange is called.
                    yield return Convert(item);
                }
            }
        #endregion


        #region IPageableContainerDataSupplier implementation
        /// <summary>
        /// Returns an enumerator of all the items in the data supplier.
        /// </summary>
        public System.Collections.Generic.IEnumerable<T> Items
            {
            get
                {
                System.Collections.Generic.IEnumerable<TAdaptedType> items = m_adaptedSupplier.Items;
                foreach (TAdaptedType item in items)
                    {
                    yield return Convert(item);
                    }
                }
            }
        #endregion


        #region IDisposable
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
        /// Releases resources associated with this instance. If disposing is true, managed resources can be released. Otherwise only unmanaged 
        /// resources should be released by this method. The base class releases only resources it owns. If descendent classes own resources 
        /// they should release those resources explicitly in this method.
        /// </summary>
        /// <param name="disposing">Specifies whether the Dispose method id being called because the user explicitly disposed the object (or called the implementation 
        /// class methods), or the Garbage Collector is disposing the object because it has been determined to be inaccessible.</param>
        protected virtual void Dispose(bool disposing)
            {
            if (disposing)
                {
                // Disposing twice also disposes the adapted supplier twice.
                if (m_adaptedSupplier != null)
                    m_adaptedSupplier.Dispose();
                }
            }
        #endregion


        #region Protected Members
        /// <summary>
        /// Convert an item from one type to a second type, e.g. class User (TAdaptedType) to User (T).
        /// </summary>
        /// <param name="item">The item to be converted</param>
        /// <returns>The converted item</returns>
        protected virtual T Convert(TAdaptedType item)
            {
            T localItem         =   item as T;
            // Null items pass through as null; only non-null items of an unrelated type throw.
            if ( localItem == null && item != null )
                {
                    throw ThrowingPolicy.Apply(new InvalidCastException("Unable to cast object of type '" + typeof(TAdaptedType).Name + "' to type '" + typeof(T).Name + "'."));
                }
            return localItem;
            }
        #endregion
        }
    }

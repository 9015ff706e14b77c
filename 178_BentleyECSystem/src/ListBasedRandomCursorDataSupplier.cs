using System;
using System.Collections;
using System.Collections.Generic;
using Bentley.Exceptions;

namespace Bentley.ECSystem
    {
    /// <summary>
    /// List-backed data supplier that supports iterating through ranges.
    /// </summary>
    /// <remarks>
    /// This class is sealed and tracks "OwnershipModel.EncapsulateReferenceToCallerOwnedEntity" one could say it's wrapping ListProperty
    /// </remarks>
    public sealed class ListBasedRandomCursorDataSupplier<T> : IPageableContainerRandomAccessDataSupplier<T>
        {
        private readonly IList<T> m_items;

        /// <summary>
        /// Initializes a new instance of the <see cref="ListBasedRandomCursorDataSupplier&lt;TItemType&gt;"/> class.
        /// </summary>
        public ListBasedRandomCursorDataSupplier (IList<T> items)
            {
            if (null == items)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("items"));

            m_items = items;
            }

        #region IPageableContainerDataSupplier<T> Members

        /// <summary>
        /// Gets the items.
        /// </summary>
        /// <value>
        /// The items.
        /// </value>
        public IEnumerable<T>  ItemsInRange (int index, int count)
            {
            // A count of zero or less yields nothing.
            if (count > 0)
                {
                var itemsUpperBoundIndex = m_items.Count - 1;

                // Ranges that run past the end are truncated rather than rejected. With 5 items,
                // index 3 and count 10, items 3 and 4 are returned.
                var requestedIndexUpperBound = index + count - 1;
                // A negative index is not checked and will throw from the list indexer.
                for (var i = index; i <= requestedIndexUpperBound; ++i)
                    {
                    if (i > itemsUpperBoundIndex)
                        break;
                    yield return m_items[i];
                    }
                }
            }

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
                return m_items.Count;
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
                // Returns the caller's list itself, so changes to it show up here.
                return m_items;
                }
            }

        #endregion

        public T GetRawElement (int index)
            {
            // Not bounds-checked beyond what the list indexer does itself.
            return m_items[index];
            }

        #region IDisposable Members

        /// <summary>
        /// Dereference the references held.  Does not dispose the objects because they are owned
        /// by our client.
        /// </summary>
        public void Dispose ()
            {
            }

        #endregion
        }
    }

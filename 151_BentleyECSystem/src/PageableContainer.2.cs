using System;
using System.Collections;
using System.Collections.Generic;

using System.Linq;

using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

using Bentley.Exceptions;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.ServiceModel;


using Bentley.ECSystem.Query;

namespace Bentley.ECSystem
{
    /// <summary>
    /// Provides a generic paginated container that holds objects of any type.
    /// </summary>
    /// <typeparam name="T">The type of the objects to be contained.</typeparam>
    /// <remarks>PageableContainer holds objects of any type. The objects are loaded via a
    /// data supplier (IPageableContainerDataSupplier). PageableContainer is typically used
    /// as a datasource for grids and other controls that can take advantage of pagination and 
    /// virtualization. Once a page has been loaded, all successive accesses of individual objects
    /// in the container are performed quickly.
    /// </remarks>
    [DataContract]
    public class PageableContainer<T> : IPageableContainerRandomAccessDataSupplier<T>, IPageableContainerDataSupplier<T>, IPageableContainer, IDisposable
    {
        /// <summary>
        /// Key under which the session stores the ArrayList of every open container;
        /// SystemHookHandler reads the same key to dispose leftovers when the session closes.
        /// </summary>
        internal const string SESSION_ALLCONTAINERS = "Bentley.ECSystem.PageableContainer:allContainers";
        private const int DEFAULT_PAGE_SIZE = 50;

        #region private properties

        /// <summary>
        /// Not a DataMember, so it is rebuilt empty after deserialization and every page is
        /// reloaded from the supplier on first access.
        /// </summary>
        T[] m_elements;                 // actual array holding all the elements

        [DataMember]
        private int m_elementCount;       // total count of elements     -- same as m_elements.Length but useful when percolated through WCF

        [DataMember]
        private int m_pageSize = DEFAULT_PAGE_SIZE; // size of pagination, number of elements per page

        private int m_currentPageIndex; // current page index (zero-based)
        /// <summary>
        /// One bit per page; a set bit means that page's slice of m_elements is filled and LoadPage
        /// returns without touching the supplier.
        /// </summary>
        private BitArray m_pageLoadedBitMap; // Location of bitmap showing load status of corresponding Page

        [DataMember]
        private string m_id = System.Guid.NewGuid().ToString();     // unigue id for this container. For now it is a Guid (support for WCF contracts)

        private bool m_disposed;                // Indicates the state of the object

        /// <summary>
        /// Used only by the forward-only path: pages after this index are still unread from the
        /// shared enumerator, so loading page 3 when this is 0 reads pages 1, 2 and 3 in order.
        /// </summary>
        private int m_lastPageLoaded = -1;               // Zero-based index of last page loaded

        OnElementLoadHandler<T> m_onElementLoad;   // events for Element loading. Can perform translation before grid is populated
        public event OnElementLoadHandler<T> OnElementLoad
        {
            // Synchronized accessors lock the instance, so concurrent subscribe and unsubscribe
            // calls do not lose a handler from the multicast delegate.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_onElementLoad += value; }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_onElementLoad -= value; }
        }

        private IPageableContainerDataSupplier<T> m_supplier;             // Object to acquire data from (database, file, webservice, etc.)
        /// <summary>
        /// Forward-only enumerators cannot seek, so the same enumerator must survive across
        /// LoadPage calls; recreating it would restart reading at element zero.
        /// </summary>
        private IEnumerator<T> m_supplierAllElementsEnumerator; // current enumerator for m_supplier used if m_supplier does not implement IPageableContainerRandomAccessDataSupplier

        private PageableContainerServiceWCFClient m_wcfClient; // Client-side communication interface with PageableContainerService

        [DataMember]
        private RepositoryConnection m_connection;             // RepositoryConnection with which this pageable container is associated. May be null.

        [DataMember]
        private ECSession m_session;                           // ECSession with which this pageable container is associated. 

        static object m_mutex = new object();
        #endregion

        #region Constructor

        /// <summary>
        /// Instantiates a PageableContainer that will acquire data from the given IPageableContainerDataSupplier<T>.
        /// </summary>
        /// <param name="connection">A RepositoryConnection with which the PageableContainer will be associated. The connection may not be null.</param>
        /// <param name="elementCount">Total number of elements to be held in the container.</param>
        /// <param name="pageSize">Size of each page. May be zero to indicate that a default pagesize.</param>
        /// <param name="supplier">An IPageableContainerDataSupplier.</param>
        public PageableContainer(RepositoryConnection connection, int elementCount, int pageSize, IPageableContainerDataSupplier<T> supplier)
        {
            // Validate parameters.
            if (null == connection)
            {
                // Dispose runs before the throw so the half-built object is marked disposed;
                // m_session is still null here, so no session list is touched.
                Dispose();
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            }
            if (null == supplier)
            {
                Dispose();
                throw ThrowingPolicy.Apply(new ArgumentNullException("supplier"));
            }
            this.m_connection = connection;
            m_supplier = supplier;
            Initialize(connection.Session, elementCount, pageSize);
        }

        /// <summary>
        /// Instantiates a PageableContainer that will acquire data from the given IPageableContainerDataSupplier<T>.
        /// </summary>
        /// <param name="session">An ECSession with which the PageableContainer will be associated. The session may not be null.</param>
        /// <param name="elementCount">Total number of elements to be held in the container.</param>
        /// <param name="pageSize">Size of each page. May be zero to indicate that a default pagesize.</param>
        /// <param name="supplier">An IPageableContainerDataSupplier.</param>
        public PageableContainer(ECSession session, int elementCount, int pageSize, IPageableContainerDataSupplier<T> supplier)
        {
            if (null == supplier)
            {
                Dispose();
                throw ThrowingPolicy.Apply(new ArgumentNullException("supplier"));
            }
            this.m_supplier = supplier;
            Initialize(session, elementCount, pageSize);
        }

        /// <summary>
        /// Runs after WCF fills the DataMember fields, rebuilding the element array and bitmap from
        /// the transmitted count and page size and registering the copy in its session.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            Initialize();
        }

        /// <summary>
        /// Precondition: m_session, m_elementCount and m_pageSize are already set, because
        /// PageCount sizes the bitmap from them.
        /// </summary>
        private void Initialize()
        {
            // Initialize private properties
            m_elements = new T[m_elementCount];
            m_pageLoadedBitMap = new BitArray(PageCount, false);

            // add this container to the list referenced by the ECSession
            ArrayList containers = m_session[SESSION_ALLCONTAINERS] as ArrayList;
            if (containers == null)
            {
                // The lock guards only creating and storing a new list; the inner check tests the
                // local variable again, not the session entry.
                lock (m_mutex)
                {
                    if (containers == null)
                    {
                        containers = new ArrayList();
                        m_session[SESSION_ALLCONTAINERS] = containers;
                    }
                }
            }
            // Every constructed or deserialized container is registered here; Dispose removes it
            // again, and otherwise it stays referenced until the session closes.
            containers.Add(this);
        }

        private void Initialize(ECSession session, int elementCount, int pageSize)
        {
            if (null == session)
            {
                throw new ArgumentNullException("session");
            }

            // Setup default properties if necessary
            if (0 == pageSize)
            {
                pageSize = DEFAULT_PAGE_SIZE;
            }

            // Validate parameters.
            m_session = session;

            m_elementCount = elementCount;
            m_pageSize = pageSize;
            Initialize();
        }

        protected PageableContainerServiceWCFClient ServiceClient
        {
            get { return m_wcfClient; }
            set { m_wcfClient = value; }
        }

        /// <summary>
        /// Replaces the local supplier with a forward-cursor remote one and resets m_lastPageLoaded
        /// so the remote stream is read again from the first page.
        /// </summary>
        public virtual void AttachToRemoteService()
        {
            m_wcfClient = new PageableContainerServiceWCFClient();
            m_supplier = new ForwardCursorRemoteServiceDataSupplier<T>(Session, Connection, ID);
            m_lastPageLoaded = -1;
            // The session is preferred; the connection's session is used only when no session is
            // set.
            if (Session != null)
            {
                m_wcfClient.Attach(Session, Connection, ID);
            }
            else if (Connection != null)
            {
                m_wcfClient.Attach(Connection.Session, Connection, ID);
            }
            else
            {
                throw ThrowingPolicy.Apply(new ProgrammerException("Can not attach PageableContainer to a remote service because it is not associated with an ECSession or RepositoryConnection"));
            }
        }


        #endregion

        #region Public Properties

        /// <summary>
        /// Unique ID for this PageableContainer.
        /// </summary>
        public string ID
        {
            get
            {
                if (m_disposed)
                    throw new ObjectDisposedException("PageableContainer");
                return m_id;
            }
        }

        /// <summary>
        /// RepositoryConnection with which this PageableContainer is associated. May be null.
        /// </summary>
        public RepositoryConnection Connection
        {
            get
            {
                if (m_disposed)
                    throw new ObjectDisposedException("PageableContainer");
                return m_connection;
            }
            set
            {
                m_connection = value;
            }
        }

        /// <summary>
        /// ECSession with which this PageableContainer is associated.
        /// </summary>
        public ECSession Session
        {
            get
            {
                if (m_disposed)
                    throw new ObjectDisposedException("PageableContainer");
                return m_session;
            }
        }

        #endregion

        #region Public Methods


        /// <summary>
        /// Returns the element of specified index.
        /// </summary>
        /// <param name="elementIndex">Zero-based index into container</param>
        /// <returns>Element of specified index</returns>
        /// <remarks>If this is the first time an element from a page is being requested the
        /// PageableContainer will access the data from its IPageableContainerDataSupplier.</remarks>
        public T GetElement(int elementIndex)
        {
            if (m_disposed)
                throw new ObjectDisposedException("PageableContainer");
                
            // The bound is the total count, not the page size, so any element can be reached
            // regardless of the current page.
            if (elementIndex < 0 || elementIndex >= Count)
            {
                throw new ArgumentOutOfRangeException("elementIndex", elementIndex, "");
            }
            LoadPage(GetPageIndex(elementIndex));
            return (m_elements[elementIndex]);
        }

        #region non generic versions of GetElement
        object IPageableContainer.GetElement(int elementIndex)
    {
            return GetElement(elementIndex);
    }

        object IPageableContainer.this[ int  i]
        {
            get { return this[i]; }

        }
        #endregion
        #endregion

        #region Public Properties and Indexers

        /// <summary>
        /// Returns an element in the current page. 
        /// </summary>
        /// <param name="i">Zero based index into the current page.</param>
        public T this[int i]
        {
            get
            {
                if (m_disposed)
                    throw new ObjectDisposedException("PageableContainer");
                // Range is checked against PageSize, so on a short last page an index past the
                // real data is clamped by GetElementContainerIndex and returns the final element
                // again.
                if (i < 0 || i >= PageSize)
                {
                    throw new ArgumentOutOfRangeException("i", i, "");
                }
                LoadPage(m_currentPageIndex);
                return (m_elements[GetElementContainerIndex(m_currentPageIndex, i)]);
            }
        }

        /// <summary>
        /// Returns an IEnumerable over the non-null elements in the current page.
        /// </summary>
        public IEnumerable<T> ElementsInCurrentPage
        {
            get
            {
                if (m_disposed)
                    throw new ObjectDisposedException("PageableContainer");
                // Guard for an empty container: with Count 0 the index helper would produce -1.
                if (Count > 0)
                {
                    var firstElementIndex = GetElementContainerIndex(CurrentPage, 0);
                    for (int i = firstElementIndex; i < firstElementIndex + PageSize && i < Count; ++i)
                    {
                        var element = GetElement(i);
                        if (element != null)
                            yield return element;
                    }
                }
            }
        }

        IEnumerable IPageableContainer.ElementsInCurrentPage
        {
            // Copied into a List so the non-generic caller gets every page loaded eagerly rather
            // than a lazy iterator.
            get { return new List<T>(ElementsInCurrentPage); }
   }


        /// <summary>
        /// Returns an IEnumerable over all the non-null elements in all the pages.
        /// </summary>
        public IEnumerable<T> ElementsInAllPages
        {
            get
            {
                if (m_disposed)
                    throw new ObjectDisposedException("PageableContainer");
                for (int i = 0; i < Count; ++i)
            {
                    var element = GetElement(i);
                    if (element != null)
                        yield return element;
                }
            }
        }

        IEnumerable IPageableContainer.ElementsInAllPages
        {
            get { return new List<T>(ElementsInAllPages); }

        }



        /// <summary>
        /// Returns an IEnumerable over all the elements in all the pages.
        /// </summary>
        IEnumerable<T> IPageableContainerDataSupplier<T>.Items
        {
            get { return ElementsInAllPages; }
        }

        public IEnumerable<T> ItemsInRange(int index, int count)
        {
            if (m_disposed)
                throw new ObjectDisposedException("PageableContainer");
            // No bounds of its own; each index is checked by GetElement, so a range running past
            // Count throws partway through iteration.
            for (int i = 0; i < count; ++i)
            {
                yield return GetElement(index + i);
}
        }

        #endregion


        #region Pagination Control

        /// <summary>
        /// Goto first page.
        /// </summary>
        public virtual void FirstPage()
        {
            if (m_disposed)
                throw new ObjectDisposedException("PageableContainer");
            m_currentPageIndex = 0;
        }

        /// <summary>
        /// Goto last page.
        /// </summary>
        public virtual void LastPage()
        {
            if (m_disposed)
                throw new ObjectDisposedException("PageableContainer");
            // With no pages PageCount is 0, so the index stays at 0 instead of becoming -1.
            m_currentPageIndex = PageCount - 1 >= 0 ? PageCount - 1 : 0;
        }

        /// <summary>
        /// Goto the next page.
        /// </summary>
        public virtual void NextPage()
        {
            if (m_disposed)
                throw new ObjectDisposedException("PageableContainer");
            // Stays on the last page at the end; with an empty container this yields -1.
            m_currentPageIndex = m_currentPageIndex + 1 < PageCount
                ? m_currentPageIndex + 1 : PageCount - 1;
        }

        /// <summary>
        /// Goto the previous page.
        /// </summary>
        public virtual void PreviousPage()
        {
            if (m_disposed)
                throw new ObjectDisposedException("PageableContainer");
            m_currentPageIndex = m_currentPageIndex - 1 > 0 ? m_currentPageIndex - 1 : 0;
        }

        /// <summary>
        /// Goto specific page.
        /// </summary>
        /// <param name="index"></param>
        public virtual void GotoPage(int index)
        {
            if (m_disposed)
                throw new ObjectDisposedException("PageableContainer");
            if (index < 0 || index >= PageCount)
            {
                throw new ArgumentOutOfRangeException("index", index, "");
            }
            m_currentPageIndex = index;
        }

        #endregion

        #region Read-only Properties

        /// <summary>
        /// Total element count in the container.
        /// </summary>
        public virtual int Count
        {
            get
            {
                if (m_disposed)
                    throw new ObjectDisposedException("PageableContainer");
                return m_elementCount;
            }
        }

        /// <summary>
        /// Current page index. Zero-based.
        /// </summary>
        public virtual int CurrentPage
        {
            get
            {
                if (m_disposed)
                    throw new ObjectDisposedException("PageableContainer");
                return m_currentPageIndex;
            }
        }

        /// <summary>
        /// Total number of pages.
        /// </summary>
        public virtual int PageCount
        {
            get
            {
                if (m_disposed)
                    throw new ObjectDisposedException("PageableContainer");
                // Ceiling division: 101 elements at 50 per page give 3 pages. NaN arises only for
                // 0 divided by 0, when both count and page size are zero.
                double count = Math.Ceiling(Count / (double)PageSize);
                return double.IsNaN(count) ? 0 : (int)count;
            }
        }

        /// <summary>
        /// Returns the size of a page of results.
        /// </summary>
        public virtual int PageSize
        {
            get
            {
                if (m_disposed)
                    throw new ObjectDisposedException("PageableContainer");
                // A negative page size means a single page holding all elements.
                if (m_pageSize < 0)
                {
                    return Count;
                }
                return m_pageSize;
            }
        }

        #endregion

        #region Private Methods
        private int GetElementContainerIndex(int pageIndex, int elementPageIndex)
        {
            int startIndex = pageIndex * PageSize;
            int rawContainerIndex = startIndex + elementPageIndex;
            // Clamps to the last element, so index 55 in a 52-element container maps to 51; with
            // Count 0 the result is -1.
            return rawContainerIndex >= Count ? Count - 1 : rawContainerIndex;
        }

        private int GetPageIndex(int elementContainerIndex)
        {
            return elementContainerIndex / PageSize;
        }



        /// <summary>
        /// Handlers see the element, but the original reference is stored; a handler can only
        /// change the element by mutating it.
        /// </summary>
        protected virtual T OnElementLoaded(T element)
        {
            if (m_onElementLoad != null)
                m_onElementLoad(this, new ElementLoadedEventArgs<T>(element));
            return element;
            }


        private void LoadPageFromEnumerator(int pageIndex, IEnumerator<T> enumerator)
        {
            int firstElementIndex = GetElementContainerIndex(pageIndex, 0);
            for (int i = firstElementIndex; i < firstElementIndex + PageSize && i < Count; ++i)
            {
                // If the supplier yields fewer items than Count, the remaining slots keep
                // default(T), yet the page is still marked loaded.
                if (enumerator.MoveNext())
                {
                    var current = enumerator.Current;
                    m_elements[i] = OnElementLoaded(current);
                }
            }
            m_pageLoadedBitMap.Set(pageIndex, true);
            OnPageLoaded(pageIndex);
    }

        protected virtual void OnPageLoaded(int pageIndex)
        {
}

            void LoadPage(int pageIndex)
            {
                if (pageIndex < 0 || pageIndex >= PageCount)
                {
                    throw new ArgumentOutOfRangeException("pageIndex", pageIndex, "");
                }

                // Already-loaded pages return before the supplier is checked, so cached pages
                // still work after the supplier has been disposed.
                if (m_pageLoadedBitMap.Get(pageIndex))
                    return;

                if (m_supplier != null && m_supplier is IPageableContainerRandomAccessDataSupplier<T>)
                {
                    var supplier = m_supplier as IPageableContainerRandomAccessDataSupplier<T>;

                    var firstDataIndex = pageIndex * PageSize;
                    // The last page may be short: Count 120, PageSize 50, page 2 starts at 100 and
                    // requests 20 items.
                    var dataCount = firstDataIndex + PageSize <= Count ? PageSize : Count - firstDataIndex;
                    LoadPageFromEnumerator(pageIndex, supplier.ItemsInRange(firstDataIndex, dataCount).GetEnumerator());
                    return;
     }
                else
                {
                    // Forward-only suppliers must be read sequentially, so every skipped page up
                    // to the requested one is loaded on the way.
                    for (int i = m_lastPageLoaded + 1; i <= pageIndex; ++i)
                    {
                    if (m_supplierAllElementsEnumerator == null)
                    {
                            m_supplierAllElementsEnumerator = m_supplier.Items.GetEnumerator();
                    }
                        LoadPageFromEnumerator(i, m_supplierAllElementsEnumerator);
                                m_lastPageLoaded = pageIndex;
                    }
        }

                // Last page? Dispose m_supplier if applicable
                if (pageIndex == PageCount - 1)
                {
                    if (m_supplier != null && CanDisposeSupplierEarly)
                    {
                        m_supplier.Dispose();
                        m_supplier = null;
                    }
                    if (m_supplierAllElementsEnumerator != null)
                    {
                        m_supplierAllElementsEnumerator.Dispose();
                        m_supplierAllElementsEnumerator = null;
                    }
                }
        }

        #endregion

        #region Dispose Logic
        protected bool Disposed { get { return m_disposed; } }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
        }

            protected virtual void Dispose(bool disposing)
            {
                // Guard makes repeated Dispose calls harmless.
                if (!m_disposed)
                {
                    if (disposing)
                    {
                    // Skips unregistering from a session that is no longer valid.
                    if (m_session != null && m_session.IsValid)
                    {
                        // remove this container from the list referenced by the ECSession
                        ArrayList containers = m_session[SESSION_ALLCONTAINERS] as ArrayList;
                        if (containers != null)
                        {
                            containers.Remove(this);
                        }
                    }

                    // Dispose of managed resources
                    if (m_supplier != null)
                    {
                        m_supplier.Dispose();
                        m_supplier = null;
                    }

                    // Dispose of managed resources
                    if (null != m_wcfClient)
                    {
                        // Close can throw when the channel is faulted; Abort then tears it down
                        // without the graceful handshake.
                        try
                        {
                            m_wcfClient.Close();
                        }
                        catch
                        {
                            m_wcfClient.Abort();
                        }
                        m_wcfClient = null;
                    }
                }

            m_disposed = true;
            }
        }

        /// <summary>
        /// Returns whether the supplier can be disposed after loading the last page.
        /// </summary>
        protected virtual bool CanDisposeSupplierEarly
        {
            get { return true; }
        }

        #endregion
    }
}

using System;
using System.Linq;
using System.Configuration;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using System.ServiceModel;
using System.Xml.Serialization;

using Bentley.ECSystem;
using Bentley.ECSystem.ServiceModel;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.Exceptions;
using System.Runtime.Serialization;

namespace Bentley.ECSystem
{
    /// <summary>
    /// collection of data accessible also as pages with a size specified by PageSize
    /// supports local enumerator and remote control by WCF internal class
    /// </summary>
    [DataContract]
    public class PageableContainer<T> : IPageableContainerRandomAccessDataSupplier<T>, IPageableContainerDataSupplier<T>, IPageableContainer, IDisposable, IEnumerable<T>
        {
        internal const string SESSION_ALLCONTAINERS = "Bentley.ECSystem.PageableContainer:allContainers";

        Dictionary<int, T> m_elementsCache;

        [DataMember]
        int m_elementCount;

        int m_currentPageIndex;
        int m_numberOfPreviousPagesToCache;
        List<int> m_cachedPages;

        PageCachingMode m_pageCachingMode;
        bool m_unsizedMode;
        bool m_disposed;
        private event OnElementLoadHandler<T> OnElementLoadEvent;
        private const int DEFAULT_PAGE_SIZE = 50;

        public event OnElementLoadHandler<T> OnElementLoad
        {
            add { OnElementLoadEvent += value; }
            remove { OnElementLoadEvent -= value; }
        }

        IPageableContainerDataSupplier<T> m_supplier;

        System.Collections.Generic.IEnumerator<T> m_supplierAllElementsEnumerator;
        PageableContainerServiceWCFClient m_wcfClient;

        [DataMember]
        RepositoryConnection m_connection;

        [DataMember]
        ECSession m_session;

        /// <summary>
        /// unique ID of this object
        /// as guid string, useful for remote service cal support
        /// </summary>
        [DataMember]
        string m_id = Guid.NewGuid ().ToString ();

        [DataMember]
        int m_pageSize = DEFAULT_PAGE_SIZE;

        int m_lastPageLoaded = -1;

        /// <summary>
        /// constructor - use for cases when the total number of elements in the data supplier is known in advance
        /// </summary>
        public PageableContainer (Repository.RepositoryConnection connection, params T[] data)
            : this (connection, new List<T> (data))
            {
            }

        /// <summary>
        /// constructor - use for cases when the total number of elements in the data supplier is known in advance
        /// </summary>
        public PageableContainer (Repository.RepositoryConnection connection, System.Collections.Generic.IList<T> data)
            {
            if (connection == null)
                {
                // Dispose is called before throwing so the partially built object is marked
                // disposed. With no session set, it skips the registry.
                Dispose ();
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));
                }

            if (data == null)
                {
                Dispose ();
                throw ThrowingPolicy.Apply (new ArgumentNullException ("data"));
                }

            m_connection = connection;
            m_supplier = new ListBasedRandomCursorDataSupplier<T> (data);

            // The whole list is one page, and -1 caches all pages. An empty list gives page size
            // 0, which becomes the default of 50.
            Initialize (connection.Session, data.Count, data.Count, -1);
            }

        /// <summary>
        /// constructor - use for cases when the total number of elements in the data supplier is known in advance
        /// </summary>
        public PageableContainer (Repository.RepositoryConnection connection, int elementCount, int pageSize, int numberOfPreviousPagesToCache, IPageableContainerDataSupplier<T> supplier)
            {
            if (connection == null)
                {
                Dispose ();
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));
                }

            if (supplier == null)
                {
                Dispose ();
                throw ThrowingPolicy.Apply (new ArgumentNullException ("supplier"));
                }

            m_connection = connection;
            m_supplier = supplier;

            Initialize (connection.Session, elementCount, pageSize, numberOfPreviousPagesToCache);
            }

        /// <summary>
        /// constructor - use for cases when the total number of elements in the data supplier is known in advance
        /// </summary>
        public PageableContainer (Session.ECSession session, int elementCount, int pageSize, int numberOfPreviousPagesToCache, IPageableContainerDataSupplier<T> supplier)
            {
            if (supplier == null)
                {
                Dispose ();
                throw ThrowingPolicy.Apply (new ArgumentNullException ("supplier"));
                }

            m_supplier = supplier;

            Initialize (session, elementCount, pageSize, numberOfPreviousPagesToCache);
            }

        /// <summary>
        /// constructor - use for cases when the total number of elements in the data supplier is known in advance
        /// </summary>
        public PageableContainer (Repository.RepositoryConnection connection, int elementCount, int pageSize, IPageableContainerDataSupplier<T> supplier)
            {
            if (connection == null)
                {
                Dispose ();
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));
                }

            if (supplier == null)
                {
                Dispose ();
                throw ThrowingPolicy.Apply (new ArgumentNullException ("supplier"));
                }

            m_connection = connection;
            m_supplier = supplier;

            Initialize (connection.Session, elementCount, pageSize, -1);
            }

        /// <summary>
        /// constructor - use for cases when the total number of elements in the data supplier is known in advance
        /// </summary>
        public PageableContainer (Session.ECSession session, int elementCount, int pageSize, IPageableContainerDataSupplier<T> supplier)
            {
            if (supplier == null)
                {
                Dispose ();
                throw ThrowingPolicy.Apply (new ArgumentNullException ("supplier"));
                }

            m_supplier = supplier;

            Initialize (session, elementCount, pageSize, -1);
            }

        [System.Runtime.Serialization.OnDeserialized]
        private void OnDeserialized (StreamingContext context)
            {
            // Deserialization does not run the constructors, so the element cache and page list
            // are rebuilt here. The container is also registered again under its serialized m_id
            // in the session.
            Initialize ();
            }

        private void Initialize ()
            {
            ClearPageCache();
            var allContainers = m_session[SESSION_ALLCONTAINERS] as ConcurrentDictionary<string, IPageableContainer>;

            if (null == allContainers)
                {
                lock (m_mutex)
                    {
                    // The registry is looked up a second time inside the lock. This stops two
                    // threads that both saw null from each creating a dictionary, where one would
                    // overwrite the other in the session.
                    if (null == (allContainers = m_session[SESSION_ALLCONTAINERS] as ConcurrentDictionary<string, IPageableContainer>))
                        {
                        allContainers = new ConcurrentDictionary<string, IPageableContainer>();
                        m_session[SESSION_ALLCONTAINERS] = allContainers;
                        }
                    }
                }

            // AddOrUpdate replaces any entry that already has this ID. A deserialized copy
            // therefore takes the place of an earlier instance with the same ID.
            allContainers.AddOrUpdate(ID, this, (id, existing) => this);
            }
            
        protected void ClearPageCache()
            {
            m_elementsCache = new Dictionary<int, T> ();
            m_cachedPages = new List<int> ();
            // -1 means no page has been read, so forward loading starts at page 0.
            m_lastPageLoaded = -1;

            // Disposing the enumerator releases the forward-only read position. The next load
            // starts from a new enumeration.
            if (m_supplierAllElementsEnumerator != null)
                {
                m_supplierAllElementsEnumerator.Dispose ();
                m_supplierAllElementsEnumerator = null;
                }
            }

        private void Initialize (ECSession session, int elementCount, int pageSize, int numberOfPreviousPagesToCache)
            {
            if (session == null)
                throw new ArgumentNullException ("session");

            // Zero selects the default size of 50. A negative value is kept, and PageSize then
            // interprets it.
            if (pageSize == 0)
                pageSize = DEFAULT_PAGE_SIZE;

            m_session = session;

            m_elementCount = elementCount;
            m_pageSize = pageSize;

            // A negative count switches the container permanently into forward-only unsized mode.
            if (m_elementCount < 0)
                m_unsizedMode = true;

            // This must run after m_elementCount, m_pageSize and m_unsizedMode are set, because
            // the setter reads PageCount and clears the cache. For example, 120 elements with a
            // page size of 50 give a PageCount of 3, so a request for 5 previous pages becomes
            // AllPages with the value stored as 3.
            NumberOfPreviousPagesToCache = numberOfPreviousPagesToCache;

            Initialize();
            }

        /// <summary>
        /// WCF service client
        /// </summary>
        protected PageableContainerServiceWCFClient ServiceClient
            {
            get { return m_wcfClient; }
            set { m_wcfClient = value; }
            }

        /// <summary>
        /// create connection to remote method invoking WCF server
        /// </summary>
        public virtual void AttachToRemoteService ()
            {
            m_wcfClient = new PageableContainerServiceWCFClient ();
            m_supplier = new ForwardCursorRemoteServiceDataSupplier<T> (Session, Connection, ID);
            // The new remote supplier is forward-only, so loading restarts from the first page.
            // Pages already cached are kept.
            m_lastPageLoaded = -1;
            if (m_supplierAllElementsEnumerator != null)
                {
                m_supplierAllElementsEnumerator.Dispose ();
                m_supplierAllElementsEnumerator = null;
                }

            if (null != Session)
            {
                m_wcfClient.Attach(Session, Connection, ID);
            }
            else if (Connection != null)
            {
                m_wcfClient.Attach(Connection.Session, Connection, ID);
            }
            else
            {
                // Attaching needs a session, taken directly or from the connection.
                throw ThrowingPolicy.Apply (new ProgrammerException ("Can not attach PageableContainer to a remote service because it is not associated with an ECSession or RepositoryConnection"));
            }
            }

        /// <summary>
        /// unique ID for this PageableContainer
        /// </summary>
        public string ID
            {
            get
            {
                if (m_disposed)
                {
                    throw new System.ObjectDisposedException ("PageableContainer");
                }
                return m_id;
            }
        }

        /// <summary>
        /// RepositoryConnection used by this PageableContainer
        /// </summary>
        public RepositoryConnection Connection
            {
            get
            {
                if (m_disposed)
                {
                    throw new System.ObjectDisposedException ("PageableContainer");
                }
                return m_connection;
            }
            set { m_connection = value; }
            }
        /// <summary>
        /// ECSession used by this PageableContainer
        /// </summary>
        public ECSession Session { get {
                if (m_disposed)
                {
                    throw new System.ObjectDisposedException ("PageableContainer");
                }
                return m_session; } }

        /// <summary>
        /// get an element in the collection
        /// </summary>
        public T GetElement (int elementIndex)
            {
            if (m_disposed)
                throw new System.ObjectDisposedException ("PageableContainer");
            // In unsized mode there is no upper bound check. An index past the end returns
            // default(T) through TryGetValue.
            if (elementIndex < 0 || (!m_unsizedMode && elementIndex >= Count))
                throw new ArgumentOutOfRangeException ("elementIndex", elementIndex, "");

            int pageIndex = GetPageIndex (elementIndex);
            LoadPage (pageIndex);
            T theElement;
            m_elementsCache.TryGetValue (elementIndex, out theElement);
            return theElement;
            }

        /// <summary>
        /// similar to GetElement but returns the element if it exists and false if it does not. Does not throw an exception
        /// </summary>
        public bool TryGetElement (int elementIndex, out T element)
            {
            if (m_disposed)
                throw new System.ObjectDisposedException ("PageableContainer");
            // Unlike GetElement, there is no upper bound check here. A page that cannot be loaded
            // or an index that has no element gives false.
            if (elementIndex < 0)
                throw ThrowingPolicy.Apply (new ArgumentOutOfRangeException ("elementIndex", elementIndex, ""));

            int pageIndex = GetPageIndex (elementIndex);
            if (!LoadPage (pageIndex))
                {
                element = default (T);
                return false;
                }

            return m_elementsCache.TryGetValue (elementIndex, out element);
            }

        /// <summary>
        /// implementation
        /// </summary>
        object IPageableContainer.GetElement (int elementIndex)
            {
            return GetElement (elementIndex);
            }

        /// <summary>
        /// current page index accessor
        /// </summary>
        public T this[int i]
            {
            get
            {
                if (m_disposed)
                {
                    throw new System.ObjectDisposedException ("PageableContainer");
                }
                // i is a position within the current page, not an index into the whole collection.
                if (i < 0 || i >= PageSize)
                    throw new ArgumentOutOfRangeException ("i", i, "");

                LoadPage (m_currentPageIndex);
                // In sized mode the computed index is clamped to Count - 1. For example, with
                // Count 120, page size 50, current page 2 and i = 30, the index is 130, which is
                // read as element 119.
                int elementIndex = GetElementContainerIndex (m_currentPageIndex, i);
                T theElement;
                m_elementsCache.TryGetValue (elementIndex, out theElement);
                return theElement;
            }
        }

        /// <summary>
        /// implementation
        /// </summary>
        object IPageableContainer.this[int i]
            {
            get { return this[i]; }
            }

        /// <summary>
        /// enumerable on *only* the elements in the *current* page
        /// </summary>
        public IEnumerable<T> ElementsInCurrentPage
            {
            get
            {
                if (m_disposed)
                    throw new System.ObjectDisposedException ("PageableContainer");

                if (m_unsizedMode || Count > 0)
                {
                    int pageIndex = CurrentPage;
                    int elementIndex = GetElementContainerIndex (pageIndex, 0);
                    int prevIndex = elementIndex;

                    // Iteration is bounded by the page start plus PageSize, and by Count in sized
                    // mode. It stops early if a load fails.
                    for (; elementIndex < prevIndex + PageSize && (m_unsizedMode || elementIndex < Count); elementIndex++)
                    {
                        T element;
                        if (!TryGetElement (elementIndex, out element))
                            break;

                        // Null elements are skipped, so a page can yield fewer than PageSize
                        // items.
                        if (element != null)
                            yield return element;
                    }
                }

                yield break;
            }
        }

        /// <summary>
        /// enumerable on *only* the elements in the *current* page - implementation
        /// </summary>
        IEnumerable IPageableContainer.ElementsInCurrentPage
            {
            // The elements are copied into a list so the non-generic caller gets a materialized
            // snapshot.
            get { return new List<T> (ElementsInCurrentPage); }
            }

        /// <summary>
        /// enumerable to *all* the pages in the collection
        /// </summary>
        public IEnumerable<T> ElementsInAllPages
            {
            get { return this; }
            }

        /// <summary>
        /// enumerable to *all* the pages in the collection - implementation
        /// </summary>
        IEnumerable IPageableContainer.ElementsInAllPages
            {
            get { return this; }
            }

        IEnumerable<T> IPageableContainerDataSupplier<T>.Items
            {
            get { return ElementsInAllPages; }
            }

        /// <summary>
        /// enumerator on items starting at some index and fetching subsequent items up to the specified count
        /// cannot be used with ForwardCursorDataSupplier since it may not be possible to "jump" ahead and it cannot be used for random access 
        /// unless the wrapped data supplier supports IPageableContainerRandomAccessDataSupplier 
        /// </summary>
        public IEnumerable<T> ItemsInRange (int index, int count)
            {
            if (m_disposed)
                throw new System.ObjectDisposedException ("PageableContainer");

            int elementCount = 0;

            for (elementCount = 0; elementCount < count; elementCount++)
                {
                T element;
                // A failed load ends the range early, so fewer than count items may be returned.
                if (!TryGetElement (index + elementCount, out element))
                    break;

                yield return element;
                }

            yield break;
            }

        /// <summary>
        /// page navigation methods
        /// </summary>
        public virtual void FirstPage ()
            {
            if (m_disposed)
                throw new System.ObjectDisposedException ("PageableContainer");
            m_currentPageIndex = 0;
            }

        /// <summary>
        /// page navigation methods
        /// </summary>
        public virtual void LastPage ()
            {
            if (m_disposed)
                throw new System.ObjectDisposedException ("PageableContainer");

            if (m_unsizedMode)
                {
                // Unsized mode has no known end. Each following page is loaded until a load
                // returns false, so the cost grows with the size of the data.
                while (LoadPage (m_currentPageIndex + 1))
                    m_currentPageIndex++;
                }
            else
                m_currentPageIndex = PageCount - 1 >= 0 ? PageCount - 1 : 0;
            }

        /// <summary>
        /// page navigation methods
        /// </summary>
        public virtual void NextPage ()
            {
            if (m_disposed)
                throw new System.ObjectDisposedException ("PageableContainer");

            // In unsized mode the page advances only if the next page yields elements.
            if (m_unsizedMode)
                {
                if (LoadPage (m_currentPageIndex + 1))
                    m_currentPageIndex++;
                }
            else
                m_currentPageIndex = (m_currentPageIndex + 1 < PageCount ? m_currentPageIndex + 1 : PageCount - 1);
            }

        /// <summary>
        /// page navigation methods
        /// </summary>
        public virtual void PreviousPage ()
            {
            if (m_disposed)
                throw new System.ObjectDisposedException ("PageableContainer");
            // Moving back clamps at page 0.
            m_currentPageIndex = (m_currentPageIndex - 1 > 0 ? m_currentPageIndex - 1 : 0);
            }

        /// <summary>
        /// page navigation methods
        /// </summary>
        public virtual void GotoPage (int index)
            {
            if (m_disposed)
                throw new System.ObjectDisposedException ("PageableContainer");

            if (index < 0 || (!m_unsizedMode && index >= PageCount))
                throw new ArgumentOutOfRangeException ("index", index, "");

            if (m_unsizedMode)
                {
                // In unsized mode a page index is valid only if the page actually loads, and that
                // load puts it into the cache.
                if (!LoadPage (index))
                    throw new ArgumentOutOfRangeException ("index", index, "");
                }

            m_currentPageIndex = index;
            }

        /// <summary>
        /// No. of elements - 
        /// a negative number is interpreted as unsized. An unsized PageableContainer is a type of a 
        /// forward-only PagableContainer.  In this mode GetElement() has forward-only
        /// behavior, NextPage can be used to progress forward only, LastPage will attempt to
        /// enumerate all of the elements until it finds the "last" page.  Elements are loaded
        /// on a by-need basis and Count returns the negative number.
        /// </summary>
        public virtual int Count
            {
            get
            {
                if (m_disposed)
                {
                    throw new System.ObjectDisposedException ("PageableContainer");
                }
                return m_elementCount;
            }
            }

        /// <summary>
        /// index of the current page - the current page is used when querying the data using this[] accessor
        /// </summary>
        public virtual int CurrentPage { get{
                if (m_disposed)
                {
                    throw new System.ObjectDisposedException ("PageableContainer");
                }
                return m_currentPageIndex;
            } }

        /// <summary>
        /// total number of pages
        /// </summary>
        public virtual int PageCount
            {
            get
            {
                if (m_disposed)
                    throw new System.ObjectDisposedException ("PageableContainer");

                if (m_unsizedMode)
                {
                    return -1;
                }
                else
                {
                    // For example, 120 elements with a page size of 50 give Ceiling(2.4) = 3
                    // pages. NaN comes only from 0 / 0, which happens when the page size was
                    // negative and Count is 0.
                    double result = Math.Ceiling ((double)Count / (double)PageSize);

                    if (double.IsNaN (result))
                        return 0;
                    else
                        return (int)result;
                }
            }
            }

        /// <summary>
        /// number of elements in one page - 
        /// if a negative number was used in the constructor then one page will be the number of elements in the collection, or, int.MaxValue if the count is unspecified and thus
        /// the entire collection is the first page
        /// a zero value is interpreted to use the default page size.
        /// </summary>
        public virtual int PageSize
            {
            get
            {
                if (m_disposed)
                    throw new System.ObjectDisposedException ("PageableContainer");

                // A negative page size means a single page holding everything: Count when sized,
                // int.MaxValue when unsized.
                if (m_pageSize < 0)
                {
                    if (m_unsizedMode)
                        return int.MaxValue;
                    else
                        return Count;
                }
                else
                    return m_pageSize;
            }
            }

        /// <summary>
        /// returns how the paging is configured
        /// </summary>
        public PageCachingMode CachingMode { get { return m_pageCachingMode; } }

        /// <summary>
        /// Specifies the number of pages that should be kept in the page cache.
        /// You can use zero to indicate that only the current page should be stored - useful when
        /// paging through an unsized data set and where backing up is not required.  Any number
        /// not less than the PageCount will set the PageCachingMode to AllPages.  Useful for cases
        /// where the pages will be index to in a non-sequential order.  If a negative value or PageCount is supplied
        /// then the PageCachingMode is set to AllPages.
        /// Setting this value will clear the cache.
        /// </summary>
        public int NumberOfPreviousPagesToCache
            {
            get { return m_numberOfPreviousPagesToCache; }
            set { SetNumberOfPreviousPagesToCache (value); }
            }

        private void SetNumberOfPreviousPagesToCache (int numberOfPreviousPagesToCache)
            {
            ClearPageCache ();

            // Negative values, and in sized mode any value of at least PageCount, select AllPages.
            // Zero keeps only the current page.
            if (numberOfPreviousPagesToCache < 0 || (!m_unsizedMode && numberOfPreviousPagesToCache >= PageCount))
                {
                m_pageCachingMode = PageCachingMode.AllPages;
                m_numberOfPreviousPagesToCache = PageCount;
                }
            else if (numberOfPreviousPagesToCache == 0)
                {
                m_pageCachingMode = PageCachingMode.CurrentPageOnly;
                m_numberOfPreviousPagesToCache = 0;
                }
            else
                {
                m_pageCachingMode = PageCachingMode.RecentPages;
                m_numberOfPreviousPagesToCache = numberOfPreviousPagesToCache;
                }
            }

        /// <summary>
        /// returns true if the backing supplier implements the RandomAccess interface
        /// </summary>
        public bool HasRandomAccessDataSupplier
            {
            get { return m_supplier != null && m_supplier is IPageableContainerRandomAccessDataSupplier<T>; }
            }

        private int GetElementContainerIndex (int pageIndex, int elementPageIndex)
            {
            // For example, page 2 with a page size of 50 starts at element 100.
            int pageStart = pageIndex * PageSize;
            int elementIndex = pageStart + elementPageIndex;

            if (m_unsizedMode)
            {
                return elementIndex;
            }
            else
            {
                if (elementIndex >= Count && Count > 0)
                    return Count - 1;
                else
                    return elementIndex;
            }
        }

        private int GetPageIndex (int elementContainerIndex)
            {
            int pageSize = PageSize;
            // PageSize is zero only when m_pageSize is negative and Count is 0. In that case
            // everything maps to page 0.
            if (pageSize == 0)
                return 0;
            return elementContainerIndex / pageSize;
            }

        protected virtual T OnElementLoaded (T element)
            {
            if (OnElementLoadEvent != null)
                OnElementLoadEvent (this, new ElementLoadedEventArgs<T> (element));
            return element;
            }

        /// <summary>
        /// returns true if any elements were loaded
        /// </summary>
        private bool LoadPageFromEnumerator (int pageIndex, System.Collections.Generic.IEnumerator<T> enumerator)
            {
            int elementContainerIndex = GetElementContainerIndex (pageIndex, 0);

            // Eviction happens before loading, so a page read never shares the cache with more
            // pages than the mode allows.
            if (m_pageCachingMode == PageCachingMode.CurrentPageOnly)
                {
                m_elementsCache.Clear ();
                m_cachedPages.Clear ();
                }
            else if (m_pageCachingMode == PageCachingMode.RecentPages && m_cachedPages.Count >= m_numberOfPreviousPagesToCache + 1)
                {
                int pageToRemove = m_cachedPages[0];
                int containerIndexOffset = pageToRemove * PageSize;
                m_cachedPages.RemoveAt (0);

                // This removes the whole index range of the evicted page. For example, evicting
                // page 2 with a page size of 50 removes keys 100 to 149.
                for (int i = 0; i < PageSize; i++)
                    m_elementsCache.Remove (i + containerIndexOffset);
                }

            bool loadedElements = false;

            // Loading stops at the end of the page, at Count in sized mode, or when the enumerator
            // runs out.
            for (int i = elementContainerIndex; i < elementContainerIndex + PageSize && (m_unsizedMode || i < Count); i++)
                {
                if (!enumerator.MoveNext ())
                    break;

                T element = enumerator.Current;
                m_elementsCache[i] = OnElementLoaded (element);
                loadedElements = true;
                }

            // The page is recorded as cached even when the enumerator gave no elements. A later
            // request for it then returns true without touching the supplier.
            m_cachedPages.Add (pageIndex);
            OnPageLoaded (pageIndex);

            return loadedElements;
            }
        /// <summary>
        /// opportunity for a subclass to adjust the page contents after the page is loaded
        /// </summary>
        protected virtual void OnPageLoaded (int pageIndex)
            {
            }

        /// <summary>
        /// returns true of the page was loaded successfully
        /// </summary>
        private bool LoadPage (int pageIndex)
            {
            if (pageIndex < 0 || (!m_unsizedMode && pageIndex > PageCount))
                throw new ArgumentOutOfRangeException ("pageIndex", pageIndex, "");

            // On a cache hit the page moves to the end of the list, so eviction removes the least
            // recently used page instead of the first one loaded.
            if (m_cachedPages.Contains (pageIndex))
            {
                if (m_pageCachingMode == PageCachingMode.RecentPages)
                {
                    // moves the page to a more current 
                    m_cachedPages.Remove (pageIndex);
                    m_cachedPages.Add (pageIndex);
                }
                return true;
            }

            bool loadedElements = false;

            if (m_supplier != null && m_supplier is IPageableContainerRandomAccessDataSupplier<T>)
            {
                IPageableContainerRandomAccessDataSupplier<T> randomSupplier = m_supplier as IPageableContainerRandomAccessDataSupplier<T>;

                int elementContainerIndex = GetElementContainerIndex (pageIndex, 0);
                System.Collections.Generic.IEnumerator<T> enumerator = null;

                try
                {
                    int remainingElementCount;

                    if (m_unsizedMode)
                    {
                        remainingElementCount = PageSize;
                    }
                    else
                    {
                        // Only the elements that exist are requested for the final page. For
                        // example, with Count 120 and page size 50, page 2 starts at 100 and asks
                        // for 20 elements.
                        remainingElementCount = (elementContainerIndex + PageSize <= Count) ? PageSize : Count - elementContainerIndex;
                    }

                    // A new range enumerator is made for each page and disposed in the finally
                    // block, even if loading throws.
                    enumerator = randomSupplier.ItemsInRange (elementContainerIndex, remainingElementCount).GetEnumerator ();
                    loadedElements = LoadPageFromEnumerator(pageIndex, enumerator);

                    if (loadedElements)
                    {
                        m_lastPageLoaded = pageIndex; 
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        enumerator.Dispose ();
                        enumerator = null;
                    }
                }
            }
            else
            {
                // A forward-only supplier cannot seek backwards. Asking for a page before the last
                // one loaded restarts from a fresh Items enumeration on the next load.
                if (pageIndex < m_lastPageLoaded)
                {
                    // using unsupported go back
                    m_lastPageLoaded = -1;
                    m_supplierAllElementsEnumerator = null;
                }

                // Every page between the last one loaded and the requested one is read in order,
                // so the shared enumerator stays aligned with page boundaries. Those intermediate
                // pages pass through the cache and may be evicted again under RecentPages or
                // CurrentPageOnly.
                for (int i = m_lastPageLoaded + 1; i <= pageIndex; i++)
                {
                    if (m_supplierAllElementsEnumerator == null)
                    {
                        if(m_supplier == null)
                        {
                            return false;
                        }

                        m_supplierAllElementsEnumerator = m_supplier.Items.GetEnumerator ();
                    }

                    loadedElements = LoadPageFromEnumerator(i, m_supplierAllElementsEnumerator);
                    if (loadedElements)
                    {
                        m_lastPageLoaded = pageIndex; 
                    }
                }

                // Once the last page has been read, the supplier is no longer needed when every
                // page stays cached. CanDisposeSupplierEarly decides whether it is released; the
                // enumerator is always released.
                if (pageIndex == (PageCount - 1))
                {
                    // we are done, cleanup data supplier
                    if (m_supplier != null && CanDisposeSupplierEarly)
                    {
                        m_supplier.Dispose ();
                        m_supplier = null;
                    }

                    if (m_supplierAllElementsEnumerator != null)
                    {
                        m_supplierAllElementsEnumerator.Dispose ();
                        m_supplierAllElementsEnumerator = null;
                    }
                }
            }

            return loadedElements;
            }

        /// <summary>
        /// has this object been disposed
        /// </summary>
        public bool Disposed
            {
            get { return m_disposed; }
            }

        public void Dispose ()
            {
            Dispose (true);
            GC.SuppressFinalize ((object)this);
            }

        static object m_mutex = new object();
        static object m_disposeMutex = new object();

        /// <summary>
        /// cleanup
        /// </summary>
        protected virtual void Dispose(bool disposing)
            {
            if (m_disposed) return;

            if(disposing)
            {
                // The registry is only touched while the session is still valid.
                if (m_session != null && m_session.IsValid)
                {
                    var allContainers = m_session[SESSION_ALLCONTAINERS] as ConcurrentDictionary<string, IPageableContainer>;

                    if (null != allContainers)
                    {
                        lock (m_disposeMutex)
                        {
                            IPageableContainer removedContainer = null;
                            // ID is read before m_disposed is set, so its disposed check does not
                            // throw here.
                            allContainers.TryRemove(ID, out removedContainer);
                        } 
                    }
                }

                if(m_supplier != null)
                {
                    m_supplier.Dispose();
                    m_supplier = null;
                }

                if(m_supplierAllElementsEnumerator != null)
                {
                    m_supplierAllElementsEnumerator.Dispose();
                    m_supplierAllElementsEnumerator = null;
                }

                if (m_wcfClient != null)
                {
                    try
                    {
                        // Close can throw on a faulted channel, and Abort then tears the channel
                        // down without a graceful shutdown.
                        m_wcfClient.Close();
                    }
                    catch
                    {
                        m_wcfClient.Abort();
                    }
                    m_wcfClient = null;
                }
            }
            // The flag is set even when disposing is false, so the object cannot be used
            // afterwards.
            m_disposed = true;
            }

        /// <summary>
        /// base class checks to see if IPageableContainerDataSupplier<T> can be safely disposed when an IEnumerable is created using
        /// all of the pages AND PageCachingMode.AllPages is used.  In this mode the data source *may* be shared by multiple method calls
        /// so it is not safe to dispose it if it might be needed again.  Use with caution if overriding.
        /// </summary>
        protected virtual bool CanDisposeSupplierEarly
            {
            // Only AllPages keeps every page, so no later load needs the supplier again.
            get { return CachingMode == PageCachingMode.AllPages; }
            }

        /// <summary>
        /// enumerator on all elements in all pages in the collection
        /// iteration stops when either the total Count is reached or no further element can be loaded; null elements are skipped
        /// </summary>
        public IEnumerator<T> GetEnumerator ()
            {
            if (m_disposed)
                throw new System.ObjectDisposedException ("PageableContainer");

            // In unsized mode the loop ends only at the first element that cannot be loaded.
            for (int i = 0; m_unsizedMode || i < Count; i++)
                {
                T element;
                if (!TryGetElement (i, out element))
                    break;

                if (element != null)
                    yield return element;
                }

            yield break;
            }

        /// <summary>
        /// implementation
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator ()
            {
            return GetEnumerator ();
            }
        }

} //end namespace Bentley.ECSystem

namespace Bentley.ECSystem
    {
    /// <summary>
    /// Defines paging and caching modes that can be used on a PageableContainer.
    /// </summary>
    public enum PageCachingMode
        {
        /// <summary>
        /// Identical to the default behavior of the PageableContainer prior to the caching mode being added.
        /// In All Pages mode, you access the entire container at once, but are not limited to pages of "all" values
        /// which are cached after they are first retrieved, but are not stored only one value at a time as they are
        /// retrieved.
        /// If you need to access all of the values frequently over short spans of time, or retrieve all the values once
        /// and run a number of queries against them that check all the values, there is no particular advantage from
        /// choosing one mode over the other, but you are required to create a PageableContainerServicePage that begins
        /// at 0 and has a size at least equal to Count in order to retrieve all the values.
        /// </summary>
        AllPages = 0,

        /// <summary>
        /// In the new Current Page Only mode, a single page size and index is established before the container is returned
        /// to the user, and then the user can loop over a finite set of values with ever having to re-request page of
        /// data - and the caching mechanism only stores one page and throws away the previous page when a new page is
        /// requested.  This mode is the best mode for displaying small amounts of data at a time in controls or sets that
        /// allow the user to page through the container page-by-page.  Another reason to use this page is when you need
        /// to loop over all the values, and can do so one page at a time (the page size can even be 1), and you do not
        /// need or do not want the memory consumption of the AllPages mode.  Local memory consumption is still reduced with
        /// a large container that is queried a page at a time.
        /// Other notes about using the PageCachingMode.CurrentPageOnly:
        ///     You must provide a servicePage argument to the query that has size 1 or greater.  If you provide
        ///     size 0 or null, the mode will revert to AllPages.  If you provide a Page with size greater the 1, you will
        ///     still have to accept the "loss" of the other pages if you again request a different page from the container.
        ///     If you are only viewing a limited amount of data in a UI control and want to let the user scroll or page through
        ///     the container but only need to see, for example, 15 values per page at a time, you should still provide a
        ///     ServicePage with size 100 in a situation where you query multiple time: in one query you sort the entire container,
        ///     in another you query it with a WHERE clause to reduce it to the results the user wants, and in the final query
        ///     you request the specific dataset the user wants.  That will ensure that you only cache 100 values during any
        ///     given query (steps) to get the values for the control.
        /// </summary>
        CurrentPageOnly = 1,

        /// <summary>
        /// In the new Recent Pages mode, you can ask for any number of pages - if you ask for a lot of pages all at once,
        /// you could exceed the size of the recent pages cache, so only use this if you know for a fact that you only
        /// want to request a small number of pages - only a few different pages.  If you request a page that is older
        /// than the recent pages cache can hold, the pages will be returned, but they will be created by reading values
        /// from the supplier container again, instead of being retrieved from the supplier cache.
        /// Note that if the container is AllPages, the dataset used to create the next newest pages, will be the container
        /// itself (cached in memory), so subsequent calls are very efficient and don't require reading values from the
        /// supplier container again.
        /// </summary>
        RecentPages = 2
        }
    }

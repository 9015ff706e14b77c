using System;
using System.Collections.Generic;
using System.Collections;

using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;

using ECData = System.Data;

namespace Bentley.ECSystem
    {
    /// <summary>
    /// The modes of caching pages used in PageableContainers
    /// </summary>
    public enum PageCachingMode
        {
        /// <summary>
        /// Cache all pages when the container is created.  I/O is faster with this selection, but memory usage is
        /// higher.
        /// </summary>
        AllPages,

        /// <summary>
        /// Only cache the page being displayed.  As the user moves to a new page, the container will discard its
        /// reference to the old page (which will make it available to the garbage collector) and create a new active
        /// page.  Conserves memory, but I/O is slower.
        /// </summary>
        CurrentPageOnly,

        /// <summary>
        /// Allow the container to dynamically swap pages in and out of local memory.  When a request is made to a
        /// page not in memory, the PageableContainer will remove the oldest cached page and load in the new page.  Very
        /// memory efficient, but thrashing can occur requiring unnecessary IO if the pages are requested in a random
        /// pattern.  Performs best when the pages are read mostly in sequential patterns.
        /// </summary>
        RecentPages
        }

    /// <summary>
    /// Used to indicate policy on when to enforce opt-in policies.
    /// </summary>
    public enum ECPolicyEnforcement
        {
        /// <summary>
        /// Opt-in policies are not checked at all.
        /// </summary>
        None,           // Never verify opt-in policies

        /// <summary>
        /// Only policies that a user has opted into are checked.
        /// </summary>
        OptInOnly,      // Only verify user opt-ins.

        /// <summary>
        /// Every policy is checked (the DesignSync policies, 008, use it).
        /// </summary>
        Strict
        }

    /// <summary>
    /// A TopLinkContainer designed to work with the SelectionSetContainer from the Object Services library
    /// and the Model Derived Table Query tool.  Internally stores a list of rows from the SelectionSet.  The rows are
    /// ECObjects, which allows the column metadata to be retrieved and deliver details and drilldowns of the ECElements
    /// represented in the SelectionSet.
    /// </summary>
    public interface IPageableContainer : IDisposable
        {   
        /// <summary>
        /// Creates client-side proxy over example LocalQueryExtension hosted in an Bentley.ECSystem.Extensions namespace
        /// </summary>
        void AttachToRemoteService();

		/// <summary>
		/// GUID component for the container.  For internal use only.  This GUID allows related identifiers to be
		/// strewn about a database at large, that can be ferreted out enmasse should an entire database be purged.  When
		/// there are container-specific tables or information in the repository specific to a container, that information
		/// will be segregated by this ID.  Loaded by ID from the requesting plugin, and stored in the container itself
		/// to avoid excessive calls to the repository* plugin GetPluginIDFromName method.
		/// </summary>
        string ID { get; }

        /// <summary>
        /// The repository connection associated with this container.
        /// </summary>
        RepositoryConnection Connection { get; set; }

        /// <summary>
        /// The session on which this container lives.
        /// </summary>
        ECSession Session { get; }

        /// <summary>
        /// Gets the element at elementIndex in the source enumerable to which the container is attached
        /// </summary>
        /// <param name="elementIndex"></param>
        /// <returns></returns>
        object GetElement(int elementIndex);

        /// <summary>
        /// Gets element of the container on current page, indexing based on current page
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        object this[int i] { get; }

        /// <summary>
        /// IEnumerable of all elements in the current page of the container
        /// </summary>
        IEnumerable ElementsInCurrentPage { get; }

        /// <summary>
        /// IEnumerable of all pages of the container
        /// </summary>
        IEnumerable ElementsInAllPages { get; }

        /// <summary>
        /// Moves the container to the first page
        /// </summary>
        void FirstPage();

        /// <summary>
        /// Moves the container to the last page
        /// </summary>
        void LastPage();

        /// <summary>
        /// Moves the container to the next page if possible
        /// </summary>
        void NextPage();

        /// <summary>
        /// Moves the container to the previous page if possible
        /// </summary>
        void PreviousPage();

        /// <summary>
        /// Moves the container to the page index
        /// </summary>
        void GotoPage(int index);
        
        /// <summary>
        /// Number of elements in all pages
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Index of current page in [FirstPage, LastPage]
        /// </summary>
        int CurrentPage { get; }

        /// <summary>
        /// The total number of pages in the container
        /// </summary>
        int PageCount { get; }

        /// <summary>
        /// The number of elements to display at once in each page
        /// </summary>
        int PageSize { get; }
        }

    /// <summary>
    /// Adds DataSet snapshots for callers, such as service clients, that cannot hold ECObject rows
    /// directly.
    /// </summary>
    public interface IPageableContainerExposingDataSets : IPageableContainer
        {
        /// <summary>
        ///  Provides a System.Data.DataSet/System.Data.DataTable collection containing the results of all pages in the container for client/server scenarios.
        /// </summary>
        /// <returns></returns>
        ECData.DataSet    GetAllAsDataSet ();

        /// <summary>
        /// Provides a System.Data.DataSet/System.Data.DataTable collection containing the results of all pages in the container for client/server scenarios.
        /// </summary>
        /// <returns></returns>
        ECData.DataSet    GetPageAsDataSet ();
        }

    /// <summary>
    /// Not derived from IPageableContainer, so an implementer must be cast separately to reach
    /// paging members.
    /// </summary>
    public interface IPageableContainerExposingFormattedValueDataSets : IDisposable
        {
        /// <summary>
        ///  Provides a System.Data.DataSet/System.Data.DataTable collection containing the results of all pages in the container for client/server scenarios using formatted ECValues for each cell
        /// </summary>
        /// <returns></returns>
        ECData.DataSet    GetAllAsFormattedValuesDataSet ();

        /// <summary>
        /// Provides a System.Data.DataSet/System.Data.DataTable collection containing the results of all pages in the container for client/server scenarios using formatted ECValues for each cell
        /// </summary>
        /// <returns></returns>
        ECData.DataSet    GetPageAsFormattedValuesDataSet ();
        }

	#region IPageableContainerDataSupplier<T>
    /// <summary>
    /// Base supplier; Items enumerates everything, and random access is offered by the derived
    /// interface.
    /// </summary>
    public interface IPageableContainerDataSupplier<T> : IDisposable
        {
        /// <summary>
        ///  Retrieves the data as an IEnumberable.
        /// </summary>
        /// <returns></returns>
        IEnumerable<T> Items { get; }
        }

	/// <summary>
	/// Equivalent of a service-friendly IEnumerable which allows querying of ranges of datum independent of enumerating
	/// properties.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public interface IPageableContainerRandomAccessDataSupplier<T> : IPageableContainerDataSupplier<T>
		{
		/// <summary>
		/// Gets the number of elements the provider has available
		/// </summary>
		int Count { get; }

		/// <summary>
		/// Returns the given range from the supplier.  If the range exceeds the available range of the supplier, then
		/// the supplier should respond with either exactly the count of available elements or zero.  (I.E. the supplier
		/// is not allowed to supply out-of-range results).
		/// </summary>
		/// <param name="index">The starting point in the supplier.</param>
		/// <param name="count">The number of elements to retrieve, if possible.</param>
		/// <returns>An IEnumerable of results from the supplier.  The number of items returned may be less than the
		/// requested range if the supplier encountered the end of the data, but will never exceed the requested range.
		/// </returns>
		IEnumerable<T> ItemsInRange (int index, int count);

		} // IPageableContainerRandomAccessDataSupplier<T> 
	#endregion IPageableContainerDataSupplier<T>
    }

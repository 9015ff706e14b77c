/*
 * Holds the search-results page's search text and content type, both decoded from the navigation
 * parameter. The constructor and each PageChanged event call SetContentType. It acts only while
 * the current page key is SearchResults and otherwise leaves the previous values in place.
 */
using Bentley.Connect.Client.Helpers;
using Bentley.Connect.Client.Service.Interface;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.ComponentModel;
using System.Security.Policy;

using static Bentley.Connect.Client.Service.Server.Services;

namespace Bentley.Connect.Client.ViewModel.Productivity
{
    /// <summary>
    /// SearchResultsViewModel
    /// </summary>
    public class SearchResultsViewModel : ViewModelBase, INotifyPropertyChanged, IDisposable
    {
        #region Private Fields
        private static readonly global::Common.Logging.ILog s_logger = global::Common.Logging.LogManager.GetLogger(typeof(ProductivityControlViewModel));

        private IAuthenticatedViewNavigation _service;
        string contentType;

        private string searchedText;

        int callingProductId;

        private bool disposed = false;
        #endregion

        #region Constructor
        /// <summary>
        /// SearchResultsViewModel
        /// </summary>
        public SearchResultsViewModel(IAuthenticatedViewNavigation service)
        {
            _service = service;
            SetContentType();
            ((AuthenticatedViewNavigationService)_service).PageChanged += SearchResultsViewModel_PageChanged;
        }

        private void SearchResultsViewModel_PageChanged(object sender, EventArgs e)
        {
            SetContentType();
        }

        private void SetContentType()
        {
            try
            {
                // Compares against the enum name, so the page key must be exactly "SearchResults".
                if (((AuthenticatedViewNavigationService)_service).CurrentPageKey.Equals(CC_ContentType.SearchResults.ToString()))
                {
                    // The parameter is read as search text and content type joined by '_'; a null
                    // parameter becomes an empty string, which splits into one part and changes
                    // nothing.
                    string param = Convert.ToString(((AuthenticatedViewNavigationService)_service).Parameter);
                    string[] parameterSplit = param.Split('_');
                    // At least two parts are needed: the first becomes the search text and the
                    // second the content type, and any later parts are ignored. E.g.
                    // "valve_AccountContent" gives "valve" and "AccountContent", while "a_b_c"
                    // gives "a" and "b".
                    if (parameterSplit.Length > 0 && parameterSplit.Length >= 2)
                    {
                        SearchedText = parameterSplit[0];
                        ContentType = parameterSplit[1];
                    }
                }
            }
            catch (Exception ex)
            {
                // A null CurrentPageKey or any other failure is logged rather than thrown back to
                // the PageChanged raiser.
                s_logger.Error("error in SetContentType " + ex);
            }
        }

        /// <summary>
        /// The content type of the search results.
        /// </summary>
        public string ContentType
        {
            get
            {
                return contentType;
            }
            set
            {
                if (value == null)
                    return;
                contentType = value;
                RaisePropertyChanged("ContentType");
            }
        }

        public string SearchedText { 
            get 
            {
                return searchedText;
            }
            set 
            {
                // Null is ignored without a notification, matching the ContentType setter.
                if(value != null) 
                {
                    searchedText = value;
                    RaisePropertyChanged("SearchedText");
                }
            }
        }

        public int CallingProductId
        {
            get { return callingProductId; }
            set
            {
                // Unchanged values raise no notification.
                if (value == callingProductId)
                    return;
                callingProductId = value;
                RaisePropertyChanged("CallingProductId");
            }
        }
        #endregion
        #region Disposable

        /// <summary>
        /// Dispose method of the class
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Method containing code that can dispose
        /// </summary>
        /// <param name="disposing">flag whether to dispose</param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated calls do nothing; the disposing branch holds no work.
            if (!disposed)
            {
                if (disposing)
                {

                }

                disposed = true;
            }
        }
        #endregion

    }
}

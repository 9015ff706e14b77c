/*
 * Keeps the account-content page's state in step with navigation. At construction and after each
 * PageChanged event from the navigation service, SetCallingProductId reads the current page key
 * and parameter. It acts only when the page is the account-content page: it selects the product
 * whose id was passed, records and reloads a new search string, or falls back to selecting the
 * first product. Search text lives in the base class: SetTextSearched stores it without a change
 * notification, while the TextSearched setter raises one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Connect.Client.Service.Interface;
using GalaSoft.MvvmLight;
using System.ComponentModel;
using Bentley.Connect.Client.Helpers;
using Bentley.Connect.Advisor.UI.Models;
using Bentley.Connect.Client.Service.Server;

using static Bentley.Connect.Client.Service.Server.Services;

namespace Bentley.Connect.Client.ViewModel.Productivity
{
    /// <summary>
    /// The view model for Account Content.
    /// </summary>
    public class AccountContentViewModel :SearchViewModelBase, INotifyPropertyChanged, IDisposable
    {
        #region Private Fields

        private static readonly global::Common.Logging.ILog s_logger = global::Common.Logging.LogManager.GetLogger(typeof(ProductivityControlViewModel));

        private IAuthenticatedViewNavigation _service;
        private string contentType;

        int callingProductId;
        
        private List<CallingProductInformation> productList = new List<CallingProductInformation>();
        private bool disposed = false;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="AccountContentViewModel"/> class.
        /// </summary>
        public AccountContentViewModel(IAuthenticatedViewNavigation service)
        {
            _service = service;
            // Set before SetCallingProductId, which compares CurrentPageKey with this value; with
            // the field still null that comparison is false and the first call does nothing.
            ContentType = CC_ContentType.AccountContent.ToString();
            SetCallingProductId();
            // Replaces the list after the first SetCallingProductId, so any selection made during
            // construction applies only to the initial empty list.
            ProductList = new List<CallingProductInformation>();
            ((AuthenticatedViewNavigationService)_service).PageChanged += AccountContentViewModel_PageChanged;
        }

        #endregion

        #region Methods

        private void AccountContentViewModel_PageChanged(object sender, EventArgs e)
        {

            SetCallingProductId();
        }

        private void SetCallingProductId()
        {
            try
            {
                if (((AuthenticatedViewNavigationService)_service).CurrentPageKey.Equals(contentType))
                {
                    object parameter = ((AuthenticatedViewNavigationService)_service).Parameter;
                    if (parameter != null && parameter is ProductInfoEventArgs)
                    {
                        // Writes the field rather than CallingProductId, so no notification is
                        // raised for the id. Each product's Selected flag is then set so only the
                        // matching id is true; e.g. id 7 selects the entry with ProductId 7 and
                        // clears all others.
                        callingProductId = ((ProductInfoEventArgs)parameter).ProductID;
                        foreach (CallingProductInformation x in productList)
                        {
                            x.Selected = (x.ProductId == callingProductId);
                        }
                        // Goes through the TextSearched setter, so clearing the search text is
                        // announced to bindings.
                        TextSearched = "";
                    }
                    else if (parameter == null || parameter is string)
                    {
                        // Convert.ToString turns a null parameter into an empty string, which
                        // falls to the else branch and clears the stored text without a
                        // notification.
                        string parameterString = Convert.ToString(parameter);
                        if (!string.IsNullOrEmpty(parameterString) && !string.IsNullOrWhiteSpace(parameterString)
                             && !parameterString.Equals(TextSearched))
                        {
                            // A non-blank string that differs from the current text is stored and
                            // the same page is reloaded with it. E.g. with TextSearched "" a
                            // parameter "pump" stores "pump" and reloads, and a later PageChanged
                            // carrying "pump" again takes the else branch without reloading.
                            SetTextSearched(parameterString);
                            Bentley.Connect.Advisor.UI.Helpers.PageReloadHelper.ReloadSamePage(ContentType, parameterString);
                        }
                        else
                        {
                            SetTextSearched(parameterString);
                        }
                        
                    }
                    else
                    {
                        // Any other parameter type leaves an existing selection alone and selects
                        // the first product only when none is selected.
                        if (productList != null && productList.Count > 0 && !productList.Any(x => x.Selected))
                        {
                            productList[0].Selected = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures, such as a null CurrentPageKey, are logged rather than propagated to
                // the event raiser.
                s_logger.Error("error in SetCallingProductId " + ex);               
            }
        }

        #endregion


        #region Properties
        /// <summary>
        /// The content type of the page.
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

        public List<CallingProductInformation> ProductList
        {
            get
            {
                return productList;
            }
            set
            {
                if (value == null)
                    return;
                productList = value;
                RaisePropertyChanged("ProductList");
            }
        }

        public int CallingProductId
        {
            get { return callingProductId; }
            set
            {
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
            // The flag makes repeated calls do nothing; the disposing branch has no work to do.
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

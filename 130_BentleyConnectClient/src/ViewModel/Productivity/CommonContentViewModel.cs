/*
 * Drives the common-content page. It holds the displayed content name, content type and search
 * text, and sets the Selected flags of the calling-product list from the parameter the navigation
 * service carries. The constructor seeds name and type from a CC_Info parameter, takes the calling
 * products and runs SetCallingProductId once. It then subscribes to PageChanged, so the same
 * routine runs after every page change. SetCallingProductId acts only while "CommonContent" is the
 * current page key, and it branches on the parameter's type. Dispose detaches the handler from the
 * shared navigation service.
 */
using Autofac;
using Bentley.Connect.Advisor.UI.Helpers;
using Bentley.Connect.Advisor.UI.Models;
using Bentley.Connect.Client.Helpers;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using static Bentley.Connect.Client.Service.Server.Services;

namespace Bentley.Connect.Client.ViewModel.Productivity
{
    public class CommonContentViewModel : SearchViewModelBase, INotifyPropertyChanged, IDisposable
    {
        #region private variable declaration

        private static readonly global::Common.Logging.ILog s_logger = global::Common.Logging.LogManager.GetLogger(typeof(CommonContentViewModel));
        /// <summary>
        /// Authenticated view navigation service.
        /// </summary>
        private IAuthenticatedViewNavigation _service;
        private string m_contentName;
        private string contentType;
        /// <summary>
        /// Starts as an empty list, and the ProductList setter ignores null, so the foreach and Any
        /// calls in SetCallingProductId never get a null list from this class.
        /// </summary>
        private List<Bentley.Connect.Advisor.UI.Models.CallingProductInformation> productList = new List<Bentley.Connect.Advisor.UI.Models.CallingProductInformation>();
        bool disposed = false;

        #endregion private variable declaration

        #region Constructor
        public CommonContentViewModel(IAuthenticatedViewNavigation authenticatedservice)
        {
            _service = authenticatedservice;
            // Reads the parameter of the navigation that created this instance. Only a CC_Info
            // seeds name and type here; every other parameter kind is left to SetCallingProductId.
            var passingParameter = (authenticatedservice as AuthenticatedViewNavigationService).Parameter;
            if (passingParameter is CC_Info)
            {
                ContentName = (passingParameter as CC_Info).Name;
                ContentType = (passingParameter as CC_Info).ContentType;
            }
            // Assigned before SetCallingProductId, so product selection in the constructor's call
            // runs over the calling products.
            ProductList = InstalledProductInformation.CallingProducts;
            // Covers the navigation already under way when the instance is created. Later
            // navigations reach the same method through the PageChanged handler below.
            SetCallingProductId();
            ((AuthenticatedViewNavigationService)_service).PageChanged += CommonContentViewModel_PageChanged;
        }

        private void CommonContentViewModel_PageChanged(object sender, EventArgs e)
        {
            SetCallingProductId();
        }
        #endregion Constructor

        #region Public Properties

        public string ContentName
        {
            get
            {
                return m_contentName;
            }
            set
            {
                this.m_contentName = value;
                this.RaisePropertyChanged("ContentName");
            }
        }

        public string ContentType
        {
            get
            {
                return contentType;
            }
            set
            {
                // Null is ignored, so a CC_Info carrying a null ContentType keeps the previous
                // type and raises no notification.
                if (value != null)
                {
                    contentType = value;
                    RaisePropertyChanged("ContentType");
                }
            }
        }
        public List<Bentley.Connect.Advisor.UI.Models.CallingProductInformation> ProductList
        {
            get
            {
                return productList;
            }
            set
            {
                if (value != null)
                {
                    productList = value;
                    RaisePropertyChanged("ProductList");
                }
            }

        }
        /// <summary>
        /// Applies the current navigation parameter to this view model. A ProductInfoEventArgs with
        /// ProductID 7 marks only products with ProductId 7 as selected and clears the search text.
        /// A CC_Info updates name, type and search, or reloads the page. Null or a string becomes
        /// the search text. Any other type only makes sure one product is selected.
        /// </summary>
        private void SetCallingProductId()
        {
            try
            {
                if (((AuthenticatedViewNavigationService)_service).CurrentPageKey.Equals("CommonContent"))
                {
                    var passingParameter = ((AuthenticatedViewNavigationService)_service).Parameter;
                    if (passingParameter != null && passingParameter is ProductInfoEventArgs)
                    {
                        int productId = ((ProductInfoEventArgs)passingParameter).ProductID;
                        foreach (var product in productList)
                        {
                            product.Selected = product.ProductId == productId ? true : false;
                        }
                        TextSearched = "";
                    }
                    else if (passingParameter != null && passingParameter is CC_Info)
                    {
                        string contentType = ((CC_Info)passingParameter).ContentType;
                        string searchString = ((CC_Info)passingParameter).TextSearched;
                        string contentName = ((CC_Info)passingParameter).Name;
                        // A null TextSearched marks the first CC_Info arrival. Name and type go
                        // through their properties, so each raises its change notification.
                        if (TextSearched == null)
                        {
                            ContentName = contentName;
                            ContentType = contentType;
                            TextSearched = searchString;
                        }
                        else if ((ContentType != contentType) || (TextSearched != searchString))
                        {
                            // Reached when the content type or the search text differs from the
                            // current state; the name alone is not compared. Example: current type
                            // "A" with search "pipe", incoming "A" with "valve", reloads the page
                            // with "valve". The field is set directly, so no ContentType
                            // notification is raised before the reload. If both match, nothing
                            // changes.
                            this.contentType = contentType;
                            SetTextSearched(searchString);
                            PageReloadHelper.ReloadSamePage(contentType, searchString, contentName);
                            return;
                        }
                    }
                    else if (passingParameter == null || passingParameter is string)
                    {
                        // Convert.ToString returns an empty string for a null object, so a null
                        // parameter clears the search text rather than setting it to null.
                        TextSearched = Convert.ToString(passingParameter);
                    }
                    else
                    {
                        // Fallback for any other parameter type. With a non-empty list and no
                        // product selected, the first product becomes selected; an empty list is
                        // left alone.
                        if (productList != null && productList.Count > 0 && !productList.Any(x => x.Selected == true))
                        {
                            productList[0].Selected = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The exception stops the update wherever it happened and is not rethrown, so
                // navigation goes on with whatever state was already set.
                s_logger.Error("error in SetCallingProductId " + e.ToString());
            }
        }

        #endregion

        #region Dispose 
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Get rid of managed resources 
                    var navigationService = _service as AuthenticatedViewNavigationService;
                    if (navigationService != null)
                    {
                        // The navigation service is registered as a single instance and outlives
                        // this view model, so without this its PageChanged event would keep
                        // calling into a disposed object.
                        navigationService.PageChanged -= CommonContentViewModel_PageChanged;
                    }
                }
                // Get rid of unmanaged resources 
                this.disposed = true;
            }
        }

        #endregion
    }
}

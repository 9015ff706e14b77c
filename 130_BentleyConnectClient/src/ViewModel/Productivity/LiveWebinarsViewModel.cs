/*
 * Keeps the calling-product list and search text of the live webinars page in step with the
 * navigation service. The constructor sets the page's content type, loads the installed calling
 * products, applies the current navigation parameter once, and then reapplies it on every
 * PageChanged event. The parameter is only acted on while the service's current page key equals
 * this page's content type. It can select a single product by ID, set or clear the inherited
 * search text, or fall back to selecting the first product.
 */
using Bentley.Connect.Advisor.UI.Helpers;
using Bentley.Connect.Advisor.UI.Models;
using Bentley.Connect.Client.Helpers;
using Bentley.Connect.Client.Service.Interface;
using Bentley.Connect.Client.Service.Server;
using Common.Logging;
using GalaSoft.MvvmLight;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using static Bentley.Connect.Client.Service.Server.Services;

namespace Bentley.Connect.Client.ViewModel.Productivity
{
    /// <summary>
    /// ViewModel for Productivity page
    /// </summary>
    public class LiveWebinarsViewModel : SearchViewModelBase, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Navigation service that supplies the current page key and parameter read by
        /// SetCallingProductId, and raises PageChanged.
        /// </summary>
        private IAuthenticatedViewNavigation _service;

        private static readonly ILog s_logger = LogManager.GetLogger(typeof(LiveWebinarsViewModel));
        private string contentType;
        private List<CallingProductInformation> productList = new List<CallingProductInformation>();
        private bool disposed = false;
        public LiveWebinarsViewModel(IAuthenticatedViewNavigation authenticatedservice)
        {
            _service = authenticatedservice;
            // Must be assigned before SetCallingProductId runs, because that method compares
            // contentType with the service's current page key.
            ContentType = CC_ContentType.LiveWebinars.ToString();
            ProductList = InstalledProductInformation.CallingProducts;
            SetCallingProductId();
            // The handler is attached only after the first selection pass, so each later page
            // change reruns the same logic against the new parameter.
            _service.PageChanged += LiveWebinarsViewModel_PageChanged;
        }

        private void LiveWebinarsViewModel_PageChanged(object sender, EventArgs e)
        {
            SetCallingProductId();
        }

        /// <summary>
        /// Content type information
        /// </summary>
        public string ContentType
        {
            get
            {
                return contentType;
            }
            set
            {
                if (value != null)
                {
                    contentType = value;
                    RaisePropertyChanged("ContentType");
                }
            }
        }

        /// <summary>
        /// List of calling products
        /// </summary>
        public List<CallingProductInformation> ProductList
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

        private void SetCallingProductId()
        {
            try
            {
                // A null CurrentPageKey throws here. The catch block below only logs it, so no
                // selection change is made.
                if (_service.CurrentPageKey.Equals(contentType))
                {
                    object parameter = _service.Parameter;
                    // For example, with ProductID 5 and products whose IDs are 3 and 5, only the
                    // product with ID 5 ends up Selected and every other product is cleared. The
                    // search text is then emptied.
                    if (parameter != null && parameter is ProductInfoEventArgs)
                    {
                        int productid = ((ProductInfoEventArgs)parameter).ProductID;
                        foreach (CallingProductInformation callingProduct in productList)
                        {
                            callingProduct.Selected = callingProduct.ProductId == productid ? true : false;
                        }
                        TextSearched = "";
                    }
                    else if (parameter == null || parameter is string)
                    {
                        // Convert.ToString(null) gives an empty string, so a missing parameter
                        // clears the search text, while a string parameter becomes the search
                        // text.
                        TextSearched = Convert.ToString(parameter);
                    }
                    else
                    {
                        //Based on Application, select the first product from the product list.
                        if (productList != null && productList.Count > 0 && !productList.Any(x => x.Selected))
                        {
                            productList[0].Selected = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so construction and page changes never throw
                // from here.
                s_logger.Error("error in SetCallingProductId " + ex.ToString());
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed flag makes repeated Dispose calls do nothing after the first one.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Clean up managed elements
                }
                disposed = true;
            }
        }
    }
}

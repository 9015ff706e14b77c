/*
 * Exposes the installed calling products to the on-demand webinars page, marking as selected the
 * product named by the navigation service's current parameter. Unlike the live webinars view
 * model, it does not react to page-change events. Instead, the selection is recomputed every time
 * the ProductList getter is read, based on whatever parameter the service holds at that moment.
 * Nothing here checks the current page key or touches search text.
 */
using Bentley.Connect.Advisor.UI.Models;
using Bentley.Connect.Client.Helpers;
using Bentley.Connect.Client.Service.Interface;
using Bentley.Connect.Client.Service.Server;
using Common.Logging;
using GalaSoft.MvvmLight;
using System;
using System.Collections.Generic;
using System.ComponentModel;

using static Bentley.Connect.Client.Service.Server.Services;

namespace Bentley.Connect.Client.ViewModel.Productivity
{
    /// <summary>
    /// ViewModel for Productivity page
    /// </summary>
    public class OnDemandWebinarsViewModel : ViewModelBase, INotifyPropertyChanged, IDisposable
    {
        private IAuthenticatedViewNavigation _service;

        private static readonly ILog s_logger = LogManager.GetLogger(typeof(OnDemandWebinarsViewModel));
        private string contentType;
        private List<CallingProductInformation> productList = new List<CallingProductInformation>();
        private bool disposed = false;
        public OnDemandWebinarsViewModel(IAuthenticatedViewNavigation authenticatedservice)
        {
            _service = authenticatedservice;
            ContentType = CC_ContentType.OnDemandWebinars.ToString();
            ProductList = InstalledProductInformation.CallingProducts;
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
                try
                {
                    // Selection is applied as a side effect of reading the property. Any binding
                    // or code that reads ProductList re-marks the products from the service's
                    // current parameter.
                    ProductInfoEventArgs productArgs = null;
                    object parameters = _service.Parameter;

                    string categoryID = string.Empty;
                    if (parameters != null && parameters is ProductInfoEventArgs)
                    {
                        productArgs = (ProductInfoEventArgs)_service.Parameter;
                    }

                    // When the parameter is null or of another type, existing Selected flags are
                    // left exactly as they were.
                    if (productArgs != null)
                    {

                        // For example, with ProductID 7 and products whose IDs are 2 and 7, only
                        // the product with ID 7 ends up Selected.
                        foreach (CallingProductInformation callingProduct in productList)
                        {
                            if (callingProduct.ProductId == productArgs.ProductID)
                            {
                                callingProduct.Selected = true;
                            }
                            else
                            {
                                callingProduct.Selected = false;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged and swallowed, and the list is still returned, possibly
                    // with only part of the selection updated.
                    s_logger.ErrorFormat("Error in OnDemandWebinarsViewModel for product list", ex);
                }
                return productList;
            }
            set
            {
                // Assigning null is ignored and keeps the previous list without raising a change
                // notification.
                if (value != null)
                {
                    productList = value;
                    RaisePropertyChanged("ProductList");
                }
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

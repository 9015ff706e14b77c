/*
 * Drives the instructor-led on-demand training page, keeping the Selected flags of the
 * calling-product list and the search text in step with the navigation parameter. The constructor
 * fixes ContentType to the enum member's name, loads the calling products, applies the current
 * parameter once and subscribes to PageChanged so later navigations are applied too.
 * SetCallingProductId acts only while the current page key equals ContentType.
 */
using Bentley.Connect.Advisor.UI.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Bentley.Connect.Client.Helpers;

using static Bentley.Connect.Client.Service.Server.Services;

namespace Bentley.Connect.Client.ViewModel.Productivity
{
    public class InstructorLedOnDemandTrainingViewModel : SearchViewModelBase, INotifyPropertyChanged, IDisposable
    {
        private static readonly global::Common.Logging.ILog s_logger = global::Common.Logging.LogManager.GetLogger(typeof(InstructorLedOnDemandTrainingViewModel));
        #region  private variable declaration

        /// <summary>
        /// Authenticated view navigation service.
        /// </summary>
        private IAuthenticatedViewNavigation _service;
        private string contentType;
        /// <summary>
        /// Starts empty, and the setter ignores null, so SetCallingProductId never iterates a null
        /// list.
        /// </summary>
        private List<Bentley.Connect.Advisor.UI.Models.CallingProductInformation> productList = new List<Bentley.Connect.Advisor.UI.Models.CallingProductInformation>();
        bool disposed = false;

        #endregion private variable declaration

        #region Constructor
        public InstructorLedOnDemandTrainingViewModel(IAuthenticatedViewNavigation authenticatedservice)
        {
            _service = authenticatedservice;
            // The enum name must equal the "InstructorLedOnDemandTraining" key that
            // ViewModelLocator configures, because SetCallingProductId compares the current page
            // key against this value.
            ContentType = CC_ContentType.InstructorLedOnDemandTraining.ToString();
            // Assigned before SetCallingProductId, so product selection in the constructor's call
            // runs over the calling products.
            ProductList = InstalledProductInformation.CallingProducts;
            // Runs only after ContentType is set, because the page-key check inside depends on it.
            SetCallingProductId();
            ((AuthenticatedViewNavigationService)_service).PageChanged += InstructorLedOnDemandTrainingViewModel_PageChanged;
        }
        #endregion Constructor

        private void InstructorLedOnDemandTrainingViewModel_PageChanged(object sender, EventArgs e)
        {
            SetCallingProductId();
        }
        #region Public Properties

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
        /// Has no CC_Info branch. A ProductInfoEventArgs selects the product with the matching
        /// ProductId and clears the search text. Null or a string becomes the search text. Anything
        /// else only makes sure a product is selected.
        /// </summary>
        private void SetCallingProductId()
        {
            try
            {
                if (((AuthenticatedViewNavigationService)_service).CurrentPageKey.Equals(contentType))
                {
                    var passingParameter = ((AuthenticatedViewNavigationService)_service).Parameter;
                    if (passingParameter != null && passingParameter is ProductInfoEventArgs)
                    {
                        int productId = ((ProductInfoEventArgs)passingParameter).ProductID;
                        foreach (var product in productList)
                        {
                            // Example: ProductID 3 over products 1, 3 and 5 leaves only product 3
                            // selected; with no match, none is selected.
                            product.Selected = product.ProductId == productId ? true : false;
                        }
                        TextSearched = "";
                    }
                    else if (passingParameter == null || passingParameter is string)
                    {
                        // A null parameter becomes an empty string through Convert.ToString.
                        TextSearched = Convert.ToString(passingParameter);
                    }
                    else
                    {
                        // Selects the first product only when the list is non-empty and nothing is
                        // selected yet.
                        if (productList != null && productList.Count > 0 && !productList.Any(x => x.Selected == true))
                        {
                            productList[0].Selected = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Logged and swallowed, so a failure midway leaves the earlier steps applied.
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
                }
                // Get rid of unmanaged resources 
                this.disposed = true;
            }
        }

        #endregion
    }
}

using System.Collections.Generic;
using Bentley.Licensing.Client.API.V1;
using Product = Bentley.Licensing.LicenseTool.Utils.Model.Product;

namespace Bentley.Licensing.LicenseTool.Utils.ModelLoaders
{
    /// <summary>
    /// Builds the product status rows: each product the service offers on this machine, with its licence status as
    /// the service gives it now, the last version run and the days before it is disabled.
    /// </summary>
    internal class ProductLoader
    {
        public IEnumerable<Product> LoadProductData()
        {
            var data = new List<Product>();
            using (var serviceClient = new ServiceClientAPI())
            {
                var imsId = serviceClient.GetUserId();
                foreach (var product in serviceClient.GetAvailableProducts())
                {
                    LicenseStatusCode status = serviceClient.GetStatus(product.Id, product.FeatureString);
                    data.Add(new Product
                    {
                        Id = product.Id,
                        ProductName = product.Name,
                        FeatureString = product.FeatureString,
                        LastVersion = serviceClient.GetLastVersionRun(product.Id, product.FeatureString, imsId),
                        PreviousStatus = StatusText(status, true),
                        DaysBeforeDisabled = serviceClient.GetDaysUntilDisabled(product.Id, product.FeatureString),
                        StatusDescription = StatusText(status, false)
                    });
                }
            }
            return data;
        }

        /// <summary>The status column's short text, or its description.</summary>
        internal static string StatusText(LicenseStatusCode status, bool shortText)
        {
            string[] keys;
            switch (status)
            {
                case LicenseStatusCode.Ok: keys = new[] { "ProductStatus_OkStatus", "ProductStatus_LicenseOK" }; break;
                case LicenseStatusCode.Offline: keys = new[] { "ProductStatus_OfflineStatus", "ProductStatus_LicenseOffline" }; break;
                case LicenseStatusCode.Expired: keys = new[] { "ProductStatus_ExpiredStatus", "ProductStatus_LicenseExpired" }; break;
                case LicenseStatusCode.AccessDenied: keys = new[] { "ProductStatus_AccessDeniedStatus", "ProductStatus_LicenseAccessDenied" }; break;
                case LicenseStatusCode.DisabledByLogSend: keys = new[] { "ProductStatus_DisabledByLogSendStatus", "ProductStatus_LicenseDisLogSend" }; break;
                case LicenseStatusCode.DisabledByPolicy: keys = new[] { "ProductStatus_DisabledByPolicyStatus", "ProductStatus_LicenseDisPolicy" }; break;
                case LicenseStatusCode.PreActivation: keys = new[] { "ProductStatus_PreActivationStatus", "ProductStatus_LicensePreActivation" }; break;
                case LicenseStatusCode.Trial: keys = new[] { "ProductStatus_TrialStatus", "ProductStatus_Trial" }; break;
                case LicenseStatusCode.Evaluation: keys = new[] { "ProductStatus_EvaluationStatus", "ProductStatus_Eval" }; break;
                case LicenseStatusCode.Checkout: keys = new[] { "ProductStatus_CheckoutStatus", "ProductStatus_CheckedOut" }; break;
                case LicenseStatusCode.NotEntitled: keys = new[] { "ProductStatus_NotEntitledStatus", "ProductStatus_NotEntitled" }; break;
                case LicenseStatusCode.Error: keys = new[] { "ProductStatus_ErrorStatus", "ProductStatus_LicenseError" }; break;
                default: keys = new[] { "ProductStatus_Unknown", "ProductStatus_Unknown" }; break;
            }
            return Properties.Resources.ResourceManager.GetString(shortText ? keys[0] : keys[1], Properties.Resources.Culture);
        }
    }
}

/*
 * Builds the available-product rows. It fetches non-cloud checkout offers and recently used
 * product ids from ServiceClientAPI and closes the client. It then maps each offer to an
 * AvailableProduct.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Resources;
using Bentley.Licensing.Client.API.V1;
using Bentley.Licensing.Common;
using Bentley.Licensing.LicenseTool.Utils.Model;

namespace Bentley.Licensing.LicenseTool.Utils.ModelLoaders
{
    internal class AvailableProductLoader
    {
        public IEnumerable<AvailableProduct> LoadData()
        {
            IList<AvailableProduct> data = new List<AvailableProduct>();
            List<AvailableCheckoutResponse> responses = new List<AvailableCheckoutResponse>();
            List<int> recentlyUsedIds = new List<int>();

            using (var serviceClient = new ServiceClientAPI())
            {
                responses = serviceClient.GetAllAvailableNonCloud();
                // Sorted ids; each offer that matches one removes it, so with ids [5] and two
                // offers for product 5 only the first offer gets the mark.
                recentlyUsedIds = serviceClient.GetRecentlyUsed().OrderBy(x => x).ToList();
            }

            foreach (var entry in responses)
            {
                var recentlyUsed = recentlyUsedIds.Contains(entry.ProductID);
                if (recentlyUsed)
                    recentlyUsedIds.Remove(entry.ProductID);
                // NumAvailable: Max -1 with Available -1 gives the Unlimited text; Max 10 with
                // Available 3 gives "3"; Max -1 with Available 2 gives "2".
                var newEntry = new AvailableProduct
                {
                    Id = entry.ProductID,
                    ProductName = entry.ProductName,
                    FeatureString = entry.FeatureString,
                    NumAvailable = entry.MaxQuantity == -1 && entry.AvailableQuantity == -1 ? Properties.Resources.Unlimited : entry.AvailableQuantity.ToString(),
                    RecentlyUsed = recentlyUsed ? "✓" : string.Empty,
                    MaxQuantity = entry.MaxQuantity,
                    PractitionerLicenseId = entry.PractitionerId,
                    CappedPractitioner = entry.CappedPractitioner
                };
                data.Add(newEntry);

                DateTime result;
                // The parse result is ignored; on failure result is DateTime.MinValue, and
                // SpecifyKind only relabels the value as UTC without shifting it.
                DateTime.TryParse(entry.CheckoutMaxDate, out result);
                data.Last().CheckoutMaxDate = DateTime.SpecifyKind(result, DateTimeKind.Utc);
            }

            return data;
        }
    }
}

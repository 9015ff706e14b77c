/*
 * Checks the cloud token for a product and feature, and creates and removes fake usage ids.
 */
using System;

namespace Bentley.Licensing.LicenseManagement.Interfaces
{
    public interface ICloudTokenHandler
    {
        bool ValidCloudToken(int productId, string featureString = "");
        Guid GenerateFakeUsageId();
        bool RemoveFakeUsageId(Guid usageId);
    }
}

/*
 * Records feature use either for the license client itself or for a given product id.
 */
using System;

namespace Bentley.Licensing.LicenseManagement.Interfaces
{
    public interface IFeatureTracking
    {
        void MarkFeature(Guid featureId, Guid imsId);

        void MarkFeatureForProduct(Guid featureId, Guid imsId, int productId);
    }
}

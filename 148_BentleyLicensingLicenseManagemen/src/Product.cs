/*
 * Describes a licensed product by id, feature string, version, name and practitioner license data.
 */
using Bentley.Cloud.ThickClient;
using System;

namespace Bentley.Licensing.LicenseManagement
{
    public class Product
    {
        private string _featureString;
        public int Id { get; set; }

        public string FeatureString {
            get => _featureString;
            // Stored lowercased with the invariant culture, so "ABC" becomes "abc"; null stays
            // null.
            set => _featureString = value?.ToLowerInvariant();
        }

        public Bentley.Cloud.ThickClient.Version Version { get; set; }

        public string Name { get; set; }

        public Guid PractitionerLicenseId { get; set; }

        public bool CappedPractitioner { get; set; }
    }
}

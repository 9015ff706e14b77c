/*
 * Serializable record of one license checkout: product and feature, policy token and certificate
 * bytes, version, expiry and practitioner details.
 */
using System;

namespace Bentley.Licensing.Database
{
    [Serializable]
    public class CheckoutRecord
    {
        public Guid ImsId { get; set; }
        public int ProductId { get; set; }
        private string _featureString;
        public string FeatureString
        {
            get { return _featureString; }
            // Stored lowercased with the invariant culture, so assigning "ABC" reads back as
            // "abc"; assigning null throws.
            set { _featureString = value.ToLowerInvariant(); }
        }
        public byte[] PolicyJwt { get; set; }
        public string Version { get; set; }
        public DateTime ExpirationDate { get; set; }
        public byte[] Cert { get; set; }
        public DateTime? LastUpdateTime { get; set; }
        public bool CappedPractitioner { get; set; }
        public Guid PractitionerId { get; set; }
    }
}

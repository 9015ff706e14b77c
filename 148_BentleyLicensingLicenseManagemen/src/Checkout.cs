/*
 * Describes one license checkout: user, product, feature, policy token, version, expiry,
 * certificate, machine and practitioner details.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using Common.Logging;

namespace Bentley.Licensing.LicenseManagement
{
	public class Checkout
	{
		public Guid ImsId { get; set; }
		public int ProductId { get; set; }

		public string ProductName { get; set; }

		private string _featureString = null;
		/// <summary>
		/// The setter lower-cases the value so comparisons ignore case, and assigning null throws
		/// because ToLowerInvariant is called on it.
		/// </summary>
		public string FeatureString
		{
			get { return _featureString; }
			set { _featureString = value.ToLowerInvariant(); }
		}
		public string PolicyJwt { get; set; }

		public string Version { get; set; }

		public DateTime ExpirationDate { get; set; }

		public DateTime? LastUpdateTime { get; set; }

		public X509Certificate2 Cert { get; set; }

		public string Machine { get; set; }

		public bool CappedPractitioner { get; set; }

		public Guid PractitionerId { get; set; }
	}
}

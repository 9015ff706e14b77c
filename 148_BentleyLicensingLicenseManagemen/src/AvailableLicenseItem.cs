/*
 * Extends Product with the number of licenses available, the current usage count and the maximum
 * quantity.
 */
using Common.Logging;
using Bentley.Licensing.Database;
using Bentley.Licensing.Common;

namespace Bentley.Licensing.LicenseManagement
{
	public class AvailableLicenseItem : Product
	{
		public int NumAvailable { get; set; }

		public int CurrentUsageCount { get; set; }

		public int MaxQuantity { get; set; }
	}
}

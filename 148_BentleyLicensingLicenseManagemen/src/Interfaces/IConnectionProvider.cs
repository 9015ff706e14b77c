/*
 * Contract for connectivity and login checks, and for finding the current user id for a process,
 * where 0 is the default. It also fetches valid usage countries and sends the product-started
 * notification.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Bentley.Licensing.LicenseManagement.Interfaces
{
    public interface IConnectionProvider
    {
        bool IsLiveReportingPathAvailable();
        bool IsLoggedInAndConnected();
        Guid GetCurrentUserId(int processId = 0);
        Task<List<string>> GetValidUsageCountries();
        void NotifyCCProductStarted(Product product, LicenseStatus status, Guid imsId);
    }
}

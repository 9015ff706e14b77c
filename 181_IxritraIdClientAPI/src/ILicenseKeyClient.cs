/*
 * Declares one lookup that returns a product string and a LicenseStatus for a key and a build
 * date.
 */
using System;
using System.Threading.Tasks;

namespace Ixritra.Id.Client.API
{
    public interface ILicenseKeyClient : IBaseClient
    {
        Task<Tuple<string, LicenseKeyClient.LicenseStatus>> GetProductAndStatusAsync(SessionToken sessionId, string key, DateTime buildDate);
    }
}

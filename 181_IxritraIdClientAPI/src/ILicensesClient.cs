/*
 * Declares one fetch of a LicenseToken by entitlement Guid and license name.
 */
using System;
using System.Threading.Tasks;

namespace Ixritra.Id.Client.API
{
    public interface ILicensesClient : IBaseClient
    {
        Task<Ixritra.Id.Client.API.DataContracts.LicenseToken> GetLicenseToken(SessionToken sessionToken, Guid entitlement_id, string license_name);
    }
}

using Bentley.UsageLogging.ApiContracts.Posting;
using System;
using System.Threading.Tasks;

namespace Bentley.Licensing.LicenseManagement.Interfaces
{
    /// <summary>
    /// Provides a <see cref="IPostingServiceClient"/> and <see cref="IPostingServiceClientSAML"/> with access key methods executed with a OIDC token.
    /// </summary>
    public interface IPostingServiceClientExtra
    {
        /// <summary>
        /// Posts a usage log with an access key, authorized by an OIDC token; remoteSid is optional
        /// and defaults to null.
        /// </summary>
        Task<AccessKeyLogPostingResponse> OIDCPostClientLogAsync(string OIDCToken, UsageLogEntry logData, string accessKey, string remoteSid = null);
        /// <summary>
        /// SAML counterpart of OIDCPostClientLogAsync with the same parameters.
        /// </summary>
        Task<AccessKeyLogPostingResponse> SAMLPostClientLogAsync(string SAMLToken, UsageLogEntry logData, string accessKey, string remoteSid = null);
        /// <summary>
        /// Reads the IMS id carried in an OIDC token.
        /// </summary>
        Guid GetIMSFromOIDCToken(string OIDCToken);
        /// <summary>
        /// Reads the IMS id carried in a SAML token.
        /// </summary>
        Guid GetIMSFromSAMLToken(string SAMLToken);
    }
}

/*
 * Asynchronously returns a client-credentials OIDC token as a string.
 */
using System.Threading.Tasks;

namespace Bentley.SES.Core.Abstractions.Interfaces
{
    public interface ICommonClientCredentialOidcTokenProvider
    {

        Task<string> GetClientCredentialsToken();
    }
}

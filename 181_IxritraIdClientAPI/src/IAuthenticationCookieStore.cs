/*
 * Declares a store that writes cookies into a caller-supplied CookieContainer asynchronously.
 */
using System.Net;
using System.Threading.Tasks;

namespace Ixritra.Id.Client.API
{
    public interface IAuthenticationCookieStore
    {
        Task GetCookiesAsync(bool httpOnly, CookieContainer cookieJar);
    }
}

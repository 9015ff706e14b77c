/*
 * Wraps CentralClient construction behind two overloads that return it as ICentralClient; callers
 * either give the base path themselves or get the fixed path "/central".
 */
namespace Garsavia.Central.Client.API
{
    public static class CentralClientFactory
    {
        /// <param name="token">authorisation token</param>
        public static ICentralClient CreateClient(string uri, string base_path, string token, string userAgent = "")
        {
            return new CentralClient(uri, base_path, token, userAgent);
        }

        /// <param name="token">authorisation token</param>
        /// <param name="userAgent">optional: override default userAgent</param>
        public static ICentralClient CreateClient(string uri, string token, bool useNewResponseMessage = true, string userAgent = "")
        {
            // Only this overload passes the useNewResponseMessage flag, which is true unless the
            // caller sets it.
            return new CentralClient(uri, "/central", token, useNewResponseMessage, userAgent);
        }
    }
}

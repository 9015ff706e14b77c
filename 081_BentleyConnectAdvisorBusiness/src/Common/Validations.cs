using System;

namespace Bentley.Connect.Advisor.Business.Common
{
    /// <summary>
    /// Class Validations.
    /// </summary>
    public class Validations
    {
        /// <summary>
        /// Validates the URL.
        /// </summary>
        /// <param name="url">The URL.</param>
        /// <returns><c>true</c> if URL valid, <c>false</c> otherwise.</returns>
        public static bool ValidateUrl(string url)
        {
            bool isValid = false;

            // Null or empty input fails without parsing. Relative paths also fail, and so do
            // absolute URIs whose scheme is not http or https, such as file or ftp.
            if (!string.IsNullOrEmpty(url)
                && Uri.TryCreate(url, UriKind.Absolute, out Uri uriResult))
            {
                if (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps)
                {
                    isValid = true;
                }
            }

            return isValid;
        }
    }
}

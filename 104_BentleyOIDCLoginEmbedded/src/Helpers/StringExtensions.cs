using System;

namespace Bentley.OIDC.Login.Embedded.Helpers {
    public static class StringExtensions {
        /// <summary>
        /// Make sure string contains forward slash at the end
        /// </summary>
        /// <param name="target">Target string</param>
        /// <returns>url with "/" at the end</returns>
        public static string AppendForwardSlash(this string target) {
            string result = target;
            // Throws on a null target; "a" becomes "a/", while "a/" is returned unchanged.
            if(!target.EndsWith("/")) {
                result = target + "/";
            }
            return result;
        }
    }
}

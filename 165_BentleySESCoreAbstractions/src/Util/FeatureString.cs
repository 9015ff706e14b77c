/*
 * Compares feature strings case-insensitively with null treated as empty, and decides whether a
 * child feature string falls under a master one.
 */
using System;

namespace Bentley.SES.Core.Abstractions.Util
{
    public static class FeatureString
    {
        public static bool Equal(string featureString1, string featureString2)
        {
            featureString1 = featureString1 ?? string.Empty;
            featureString2 = featureString2 ?? string.Empty;

            return string.Equals(featureString1, featureString2, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A non-blank child matches an equal master or an empty master, e.g. master null with
        /// child "ABC" is true. A blank child matches only an equal master, so master "ABC" with
        /// child null is false, and master "" with child "  " is also false.
        /// </summary>
        public static bool MatchWithMaster(string masterFeatureString, string childFeatureString)
        {
            if (!string.IsNullOrWhiteSpace(childFeatureString))
            {
                return Equal(masterFeatureString, childFeatureString) || Equal(masterFeatureString, string.Empty);
            }

            return Equal(masterFeatureString, childFeatureString);
        }
    }
}

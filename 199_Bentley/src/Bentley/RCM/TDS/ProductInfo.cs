/*
 * Builds the executing assembly's four-part version as a string on the first call and caches it,
 * next to two public static settings that start unset.
 */
using System;
using System.Reflection;

namespace Bentley.RCM.TDS
{
    #region Product Info Class

    public class ProductInfo
    {
        private static string _productVersion = null;
        public static string getProductVersion()
        {
            if (null == _productVersion)
            {
                Version ver = Assembly.GetExecutingAssembly().GetName().Version;
                _productVersion = string.Format(
                                             "{0}.{1}.{2}.{3}",
                                             ver.Major.ToString("00"), ver.Minor.ToString("00"), ver.Build.ToString("00"), ver.Revision.ToString("00")
                                             );
            }
            return _productVersion;
        }

        public static bool s_IsConfigured = false;

        public static Guid s_UsageGuid = Guid.Empty;
    }
    #endregion
}

using Bentley.Cloud.ThickClient;
using Common.Logging;
using System;
using VersionWithoutChecks = Bentley.Cloud.ThickClient.Version;

namespace Bentley.Licensing.Database
{
    public static class DatabaseExtensions
    {
        static private ILog s_logger = LogManager.GetLogger(nameof(DatabaseExtensions));

        public static Guid ConvertToGuid(this byte[] byteArray)
        {
            if (null == byteArray)
                {
                return Guid.Empty;
                }

            try
                {
                // The Guid constructor needs exactly 16 bytes; any other length throws, and the
                // result falls through to Guid.Empty.
                return new Guid(byteArray);
                }
            catch (Exception e)
                {
                s_logger.DebugFormat("Exception converting byteArray to guid - {0}", e.Message);
                }

            return Guid.Empty;
            }

        public static VersionWithoutChecks ConvertToVersion(this string version)
        {
            try
                {
                return new VersionWithoutChecks(version ?? "0");
                }
            catch { }

            // return default version
            return new VersionWithoutChecks(0, 0, 0, 0);
        }
    }
}

/*
 * Reads one bundle's descriptive values from a registry subkey into read-only properties and
 * decides from them whether the bundle can be matched against others. The constructor opens the
 * subkey named by subkeyName under rootKey, reads the name, version, custom relationship GUID and
 * build type, then closes the subkey. IsRelatedBundle then compares the stored GUID with a
 * caller's relationship GUID.
 */
using System;


namespace WixInstallBA
{
    public class RelatedBundle
    {
        public string BundleName { get; private set; }
        public Version BundleVersion { get; private set; }
        public Guid RelatedBundleGuid { get; private set; }
        public BentleyBuildType BuildType { get; private set; }
        public bool IsValidBundle { get; private set; }
        public string BundleId { get; private set; }

        private static string _regName_BundleName = "BeBundleName";
        private static string _regName_BundleVersion = "BeBundleVersion";
        private static string _regName_CustomRelatedGuid = "BeCustomRelatedBundleGuid";
        private static string _regName_BuildType = "BeBuildType";

        /// <summary>
        /// Matching is by prefix and ignores case, so "Beta2" maps to BETA and "RELEASE-candidate"
        /// to RELEASE; anything else, including null, yields UNKNOWN.
        /// </summary>
        public static BentleyBuildType GetBuildType(string buildType)
        {
            if(buildType == null)
            {
                return BentleyBuildType.UNKNOWN;
            }

            if (buildType.StartsWith("beta", StringComparison.InvariantCultureIgnoreCase))
            {
                return BentleyBuildType.BETA;
            }
            else if (buildType.StartsWith("release", StringComparison.InvariantCultureIgnoreCase))
            {
                return BentleyBuildType.RELEASE;
            }
            return BentleyBuildType.UNKNOWN;
        }

        public RelatedBundle(RegistryKeyX rootKey, string subkeyName)
        {
            IsValidBundle = false;
            BuildType = BentleyBuildType.UNKNOWN;

            if (rootKey == null)
            {
                return;
            }

            var subkey = rootKey.OpenSubKey(subkeyName, REGOPTIONS.Read);
            BundleId = subkeyName;
            // A value stored with a non-string kind comes back from GetValue as a boxed int or
            // null, so the as-cast leaves BundleName null.
            BundleName = subkey.GetValue(_regName_BundleName) as string;
            // Each conversion has its own try, so a missing or malformed value leaves only that
            // property at its default and the other reads still run; for example "1.2.x" makes new
            // Version throw, and BundleVersion stays null.
            try { BundleVersion = new Version(subkey.GetValue(_regName_BundleVersion) as string); } catch { };
            try { RelatedBundleGuid = new Guid(subkey.GetValue(_regName_CustomRelatedGuid) as string); } catch { };
            try { BuildType = GetBuildType(subkey.GetValue(_regName_BuildType) as string); } catch { };

            if (BuildType != BentleyBuildType.UNKNOWN && RelatedBundleGuid != null)
            {
                IsValidBundle = true;
            }

            subkey.Close();
        }

        public bool IsRelatedBundle(Guid customRelatioshipGuid)
        {
            if (RelatedBundleGuid == null)
            {
                return false;
            }
            if (RelatedBundleGuid == customRelatioshipGuid)
            {
                return true;
            }
            return false;
        }
    }
}

/*
 * Defines two serializable data objects returned by the IDbManager queries: ProductInfo describes
 * a product and UsageInfo a single usage. Both lowercase their feature string on every set, like
 * the stored model rows, and use Guid and Version types where those rows hold byte arrays and
 * strings. UsageInfo also carries fields with no counterpart column in the Usage row.
 */
using System;
using System.Collections.Generic;
using Version = Bentley.Cloud.ThickClient.Version;

namespace Bentley.Licensing.Database
{
    [Serializable]
    public class ProductInfo
    {
        public int Id { get; set; }

        private string _featureString;
        public string FeatureString { get => _featureString; set => _featureString = value?.ToLowerInvariant(); }

        public Version Version { get; set; }

        public string Name { get; set; }

        public string UserName { get; set; }

        public Guid ImsId { get; set; }

        public int LastLicenseStatus { get; set; }

        public DateTime? LastUsageRecordingTime { get; set; }
    }

    [Serializable]
    public class UsageInfo
    {
        public Guid UsageId { get; set; }

        public Guid SessionId { get; set; }

        public Guid ImsId { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        private string _featureString;
        /// <summary>
        /// Lowercased on set like the other feature strings, so it matches the lowercase values
        /// kept in the tables.
        /// </summary>
        public string FeatureString { get => _featureString; set => _featureString = value?.ToLowerInvariant(); }

        public string HostSid { get; set; }

        public int LogVersion { get; set; }

        public int ProductId { get; set; }

        public Version ProductVersion { get; set; }

        public Guid ProjectId { get; set; }

        public string UserSid { get; set; }

        public string UserName { get; set; }

        public int ReportPathType { get; set; }

        /// <summary>
        /// A bool here, while the Usage row keeps MarkedForDeletion as an int.
        /// </summary>
        public bool MarkedForDeletion { get; set; }

        public int ProcessId { get; set; }

        public string EntitlementProjectId { get; set; }

        public string UseNamedAccessKey { get; set; }

        public string UsageType { get; set; }

        public int ProductType { get; set; }

        /// <summary>
        /// UserSID and UserSid are two names for one value; setting either changes both.
        /// </summary>
        public string UserSID { get => UserSid; set => UserSid = value; }

        /// <summary>
        /// MachineSID is an alias of HostSid, so the two always read the same.
        /// </summary>
        public string MachineSID { get => HostSid; set => HostSid = value; }

        /// <summary>
        /// Filled from the stored policy when the usage is posted; not kept in the database.
        /// </summary>
        public long UltimateId { get; set; }
        public int MasterId { get; set; }
        public int RetryAttempts { get; set; }
        public string CountryIso { get; set; }
        public Guid SecurableId { get; set; }
        public Guid PrincipalId { get; set; }
        public Guid PolicyId { get; set; }
        public Dictionary<string, string> AdditionalUlasInfo { get; set; }
    }
}

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Bentley.Licensing.Common;
using Bentley.Cloud.ThickClient.Util;

namespace Bentley.Licensing.LicenseManagement
{
    // Do not change this file name or namespace, this causes renaming issue with xml serialize error, it binding effect with service proxy reference code

    /// <summary>
    /// Represents a client->license service request for acquire or renew license.
    /// </summary>
    public class UsageRecord : BaseDisposable
    {
        /// <summary>
        /// Stored lower-cased. Compare values against the lower-cased form.
        /// </summary>
        private string _featureString;

        /// <summary>
        /// Constructor.
        /// </summary>
        public UsageRecord()
        {
            // Created empty so callers can add attributes without a null check. The setter can
            // still replace the dictionary or set it to null.
            ClientAttributes = new ConcurrentDictionary<string, Tuple<string, string>>();
        }

        /// <summary>
        /// The unique id of customer.
        /// </summary>
        public Guid UsageId { get; set; }

        /// <summary>
        /// An yet to be defined authorization code that uniquely identifies a customer. Currently passed as Key.
        /// </summary>
        public int ProductId { get; set; }

        /// <summary>
        /// To ascertain compatibility
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// The machine config string that uniquely identifies the customer machine.
        /// </summary>
        public string FeatureString
        {
            get => _featureString;
            // A null value stays null. Any other value is lower-cased with the invariant culture,
            // so the result does not depend on the machine's locale.
            set => _featureString = value?.ToLowerInvariant();
        }

        /// <summary>
        /// A list of client machine attributes to be sent as part of ping request.
        /// </summary>
        public ConcurrentDictionary<string, Tuple<string, string>> ClientAttributes { get; set; }

        /// <summary>
        /// The current date time of the local machine.
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// The l service uses this to adjust for clock drift.
        /// </summary>
        public DateTime EndTime { get; set; }

        /// <summary>
        /// The user's windows user name.
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// The user's SID identifier
        /// </summary>
        public string UserSID { get; set; }

        /// <summary>
        /// The user's local machine name that identifies the client machine.
        /// </summary>
        public string MachineName { get; set; }

        /// <summary>
        /// The user's machine sid
        /// the SID of machine on which client running
        /// </summary>
        public string MachineSID { get; set; }

        /// <summary>
        /// Process ID of running app for capturing usage
        /// </summary>
        public int ProcessId { get; set; }

        /// <summary>
        /// Session Id identifying this usage, for duplication detection
        /// </summary>
        public Guid SessionId { get; set; }

        /// <summary>
        /// Set by the caller. Nothing in this class reads it.
        /// </summary>
        public int LogVersion { get; set; }

        /// <summary>
        /// Posted with project id usage log posted
        /// </summary>
        public Guid ProjectId { get; set; }

        /// <summary>
        /// Apps will pass file id (cloud) or imodelfileref
        /// </summary>
		public Guid DocumentId { get; set; }

        /// <summary>
        /// FileId, iModelId
        /// </summary>
        public Guid ImsId { get; set; }

        /// <summary>
        /// Copied as set by the caller. This class does not check it.
        /// </summary>
        public ProductType ProductType { get; set; }

        /// <summary>
        /// Copied as set by the caller. This class does not check it.
        /// </summary>
        public ReportPathType ReportPathType { get; set; }

        /// <summary>
        /// For new project
        /// 1-Default, 2-License Not Found, 3-Wrong Entitlement, 4-License Expired, 20-SupplementalLicenseNotFound, 90-Unexpected Error, 99-Feature Not Found
        /// </summary>
        public LicenseStatus LastLicenseStatus { get; set; }

        /// <summary>
        /// A plain string, unlike ProjectId, which is a Guid. No format is enforced.
        /// </summary>
        public string EntitlementProjectId { get; set; }

        /// <summary>
        /// License: cloud, buddi, site, enterprise
        /// </summary>
        public string UsageType { get; set; }

        /// <summary>
        /// NamedKeyId generated during ACS login including Named Key checkout reason
        /// </summary>
        public string UseNamedAccessKey { get; set; }

        /// <summary>
        /// Additional info for buddi license
        /// </summary>
        public long UltimateId { get; set; }

        /// <summary>
        /// To find split license
        /// </summary>
        public int MasterId { get; set; }

        /// <summary>
        /// Retried after app restart of queued transactions during disconnect
        /// </summary>
        public int RetryAttempts { get; set; }

        /// <summary>
        /// From user profile
        /// </summary>
        public string CountryIso { get; set; }

        /// <summary>
        /// From response after transaction retrieval.
        /// </summary>
        public Guid SecurableId { get; set; }

        /// <summary>
        /// From response after transaction retrieval.
        /// </summary>
        public Guid PrincipalId { get; set; }
       
        /// <summary>
        /// From response after transaction retrieval. Not PROPERTY_POLICIES
        /// </summary>
        public Guid PolicyId { get; set; }

        /// <summary>
        /// Additional info/ custom properties, will be sent in vic usage
        /// </summary>
        public Dictionary<string, string> AdditionalUlasInfo { get; set; }
    }
}

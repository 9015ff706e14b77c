namespace Bentley.UsageLogging.ApiContracts.Posting
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Newtonsoft.Json;

    /// <summary>
    /// Describes a usage log entry.
    /// </summary>
    public interface IUsageLogEntry
    {
        /// <summary>
        /// Gets or sets the Bentley ID that identifies the context that usage is to be tracked against.
        /// <example>For example, LicenseId, PrincipaId or CAD ID (i.e. Ultimate Id).</example>
        /// </summary>
        /// <value>A Bentley ID that identifies the context that usage is to be tracked against.</value>
        long UltimateId { get; set; }

        /// <summary>
        /// Gets or sets a string identifying the device for activation related usage.
        /// This field is intended for clients using license management version &lt; 6.0.0.
        /// For clients using license management version &gt;= 6.0.0 should use ProductId.
        /// </summary>
        /// <value>A string identifying the device for activation related usage.</value>
        string PrincipalId { get; set; }

        /// <summary>
        /// Gets or sets a GUID identifying ordering entity (ex. user, site) associated with this usage.
        /// </summary>
        Guid ImsUserId { get; set; }

        /// <summary>
        /// Gets or sets the host computer name.
        /// It will be the local computer name.
        /// </summary>
        string HostName { get; set; }

        /// <summary>
        /// Gets or sets the host SID.
        /// It will be a Base64 encoded string of the SID of the local computer.
        /// Example: Base64 encoded string of: [S-1-2-3-4, N-1, D-DOMAIN].
        /// <remarks>This is NOT a Microsoft SID.</remarks>
        /// </summary>
        string HostSid { get; set; }

        /// <summary>
        /// Gets or sets the user name.
        /// It will be the name populated in the UserName key located in the registry.
        /// </summary>
        string UserName { get; set; }

        /// <summary>
        /// Gets or sets the user SID.
        /// It will be a Base64 encoded string. The pre-image is created from serializing
        /// the user SID. format: [SID (S-1-2-3-4), Name (N-1), Domain (D-DOMAIN)]
        /// <remarks>This is NOT a Microsoft SID.</remarks>
        /// </summary>
        string UserSid { get; set; }

        /// <summary>
        /// Gets or sets the policy file identifier.
        /// This is from the licensing lib and used for mapping the log to the license used.
        /// </summary>
        Guid PolicyFileId { get; set; }

        /// <summary>
        /// Gets or sets optional PolicyServer SecurableId that identifies the product in the context of a license.
        /// </summary>
        string SecurableId { get; set; }

        /// <summary>
        /// Gets or sets the product id from ProductList (i.e. license management).
        /// </summary>
        int ProductId { get; set; }

        /// <summary>
        /// Gets or sets the master ID. Master ID is the ProductID of the master product.
        /// </summary>
        int MasterId { get; set; }

        /// <summary>
        /// Gets or sets client id (i.e. GUID) for the RtM license management version 6.0.0 Beta 14 and after
        /// Upcoming `BeYou` device ID is sent without hyphens. The API will send a GUID if there is one.
        /// </summary>
        string ClientId { get; set; }

        /// <summary>
        /// Gets or sets the feature string (product feature). A product is made up of many features.
        /// E.g. XM.PACEWORKER.ENABLED or ACCELERATOR.PROCESSSIMULATION.ENABLED.
        /// Acceptable pattern: ^.+(\.(ENABLED|DISABLED))$
        /// This field is intended for client using license management version &lt; 6.0.0.
        /// For client using license management version &gt;= 6.0.0 should use LogCompositeFeature string.
        /// </summary>
        string FeatureString { get; set; }

        /// <summary>
        /// Gets or sets the version from license management service (optional).
        ///  A version which represents the server version, or the version that the server supports/prefers.
        /// </summary>
        long Version { get; set; }

        /// <summary>
        /// Gets or sets optional MicroStation or other product workspace/project id.
        /// </summary>
        Guid ProjectId { get; set; }

        /// <summary>
        /// Gets or sets uniquely identifies an application's activity. Must be a valid GUID.
        /// </summary>
        Guid CorrelationId { get; set; }

        /// <summary>
        /// Gets or sets usage tracking timestamp.
        /// </summary>
        /// <value>
        /// Log event time
        /// </value>
        DateTime EventTimeUtc { get; set; }

        /// <summary>
        /// Gets or sets the logging format version number of the log data.
        /// </summary>
        double LogVersion { get; set; }

        /// <summary>
        /// Gets or sets the source of the usage/feature logs.
        /// Identified by the client based off its own internal logic, this field dictates usage reporting.
        /// </summary>
        LogPostingSource LogSource { get; set; }

        /// <summary>
        /// Gets or set a country ISO code for usage.
        /// </summary>
        string CountryIso { get; set; }

        /// <summary>
        /// Gets or sets the usage type (e.g. Production, Trial, Beta, HomeUse, PreActivation, Evaluation, Academic, Practitioner, NonProduction).
        /// </summary>
        string UsageType { get; set; }

        /// <summary>
        /// Gets or sets optional application specific usage log attributes.
        /// </summary>
        /// <remarks>Attribute collection keys can consist of a maximum of 50 characters.</remarks>
        [JsonProperty("uAttributes")]
        [DataMember(Name = "uAttributes")]
        IDictionary<string, string> UsageLogAttributes { get; set; }
    }
}

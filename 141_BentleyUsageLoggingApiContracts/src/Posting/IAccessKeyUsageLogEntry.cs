namespace Bentley.UsageLogging.ApiContracts.Posting
{
    /// <summary>
    /// Describes a wrapper object which additionally contains an access key.
    /// </summary>
    public interface IAccessKeyUsageLogEntry
    {
        /// <summary>
        /// Gets or sets an information contained in usage log.
        /// </summary>
        UsageLogEntry UsageLog { get; set; }

        /// <summary>
        /// Gets or sets the name of the access key to be verified.
        /// </summary>
        string AccessKey { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the base64 encoded string of the serialized SID.
        /// </summary>
        string RemoteSid { get; set; }

        /// <summary>
        /// Enable or disable IMSId validation.
        /// </summary>
        bool DisableImsIdValidation { get; set; }
    }
}

namespace Bentley.UsageLogging.ApiContracts.Posting
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Describes a feature log entry.
    /// </summary>
    public interface IFeatureLogEntry : IUsageLogEntry
    {
        /// <summary>
        /// Gets or sets a guid that identifies a specific feature (i.e. feature guid).
        /// </summary>
        /// <value>A guid that identifies a specific feature.</value>
        Guid FeatureId { get; set; }

        /// <summary>
        /// Gets or sets the start date of the feature usage.
        /// </summary>
        DateTime StartDateZ { get; set; }

        /// <summary>
        /// Gets or sets the end date of the feature usage.
        /// </summary>
        DateTime EndDateZ { get; set; }

        /// <summary>
        /// Gets or sets optional user data for sequence record.
        /// </summary>
        IList<FeatureLogEntryAttribute> UserData { get; set; }

        /// <summary>
        /// Gets or sets a flag that indicates a record is chargeable
        /// </summary>
        bool IsChargeable { get; set; }
    }
}

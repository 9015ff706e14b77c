namespace Bentley.UsageLogging.ApiContracts.Posting
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// An enumeration over the types of usage data.
    /// </summary>
    public enum UsageType
    {
        /// <summary>
        /// Indicates the usage is of a production system.
        /// </summary>
        Production,

        /// <summary>
        /// Indicates the usage is of the trial system.
        /// </summary>
        Trial,

        /// <summary>
        /// Indicates the usage is of the beta (i.e. pre RTM) system.
        /// </summary>
        Beta,

        /// <summary>
        /// Indicates non commercial use
        /// </summary>
        HomeUse,

        /// <summary>
        /// Indicates the usage is of the preactivated (same as trial with limited command access) software.
        /// </summary>
        PreActivation,

        /// <summary>
        /// Indicates the usage is trial issue by the sales force and must be counted as production usage of the software.
        /// </summary>
        Evaluation,

        /// <summary>
        /// Academic entitled i.e. Bentley Student Use seats.
        /// </summary>
        Academic,

        /// <summary>
        /// Indicates that the user is a Practitioner.
        /// </summary>
        Practitioner,

        /// <summary>
        /// Indicates that the user is a Student.
        /// </summary>
        Student,

        /// <summary>
        /// Indicates the usage is non production usage such as bathing, OnOffLighing etc.
        /// </summary>
        [Display(Name = "Non-Production")]
        NonProduction,

        /// <summary>
        /// CheckOut License or Production usage with offline access disabled
        /// </summary>
        [Display(Name = "Production-OfflineDisabled")]
        ProductionOfflineDisabled,

        /// <summary>
        /// Indicates checkout usage of Student Premium Azure licenses with a valid policy.
        /// </summary>
        CFSPolicy,

        /// <summary>
        /// Indicates checkout usage of Student Premium Azure licenses with an expired policy.
        /// </summary>
        CFSNoPolicy,

        /// <summary>
        /// Indicates production style checkout usage has occured due to a failure in the service.
        /// </summary>
        ServerFailSafe,
        // Usage states the licensing service records for its own usages.
        QuickUsage,
        Continuing,
        NOT_AUTHORIZED,
        Migrated,
        CFS,
    }
}

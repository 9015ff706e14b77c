namespace Bentley.Licensing.ActivationWizard.Utils.Model
{
    /// <summary>
    /// Possible activation status.
    /// </summary>
    public enum ActivationStatus
    {
        /// <summary>
        /// Currently working through a service request.
        /// </summary>
        Pending,

        /// <summary>
        /// Service successfully worked through. The requested action completed.
        /// </summary>
        Success,

        /// <summary>
        /// The most recent request failed.
        /// </summary>
        Error
    }
}

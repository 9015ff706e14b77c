namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Describes purpose for which ElementProperty is being checked for
    /// </summary>
    public enum QueryPropertyPurpose
    {
        /// <summary>
        /// Set to -1, so a zero-initialized value means Match.
        /// </summary>
        NotSpecified = -1,

        /// <summary>
        /// Qualifies the ElementProperty to be part of any feature (it should pass the criteria)
        /// </summary>
        Match = 0
    }
}

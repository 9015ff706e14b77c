namespace Bentley.EC.Controls {
    /// <summary>
    /// An enum signifying the purpose for which instances are being located. This information 
    /// can help the implementation prepare for what it expects to happen with the results.
    /// </summary>
    public enum InstanceLocaterPurpose {
        /// <summary>
        /// DisplayCommand finds instances to run commands on; Selection keeps navigation in step
        /// with the selection.
        /// </summary>
        DisplayCommand,
        Selection
    }
}

namespace DistributedProcessingController
{
    /// <summary>
    /// The controller's log name: the Bentley.Logging logger that Bentley.DistributedProcessing's
    /// Log.Ref writes the controller's messages to.
    /// </summary>
    internal static class DPLog
    {
        internal static class Namespaces
        {
            public const string Controller = "Bentley.DistributedProcessing.Controller";
        }
    }
}
